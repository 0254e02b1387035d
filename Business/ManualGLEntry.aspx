<%@ Page Language="C#" MasterPageFile="~/MasterPages/Main.master" CodeFile="~/016_Business/src/Business_ManualGLEntry.aspx.cs" Inherits="Business_ManualGLEntry" Title="Manual GL Entries" %>
<%@ Register Src="~/UserControls/DatePicker.ascx" TagName="DatePicker" TagPrefix="uc" %>
<%@ Register Assembly="stubs" Namespace="AjaxControlToolkit" TagPrefix="ajaxToolkit" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<script type="text/javascript">
    function KeyPressFuncIsWholeNumber() { var k = window.event ? window.event.keyCode : 0; return k >= 48 && k <= 57; }
</script>
<h3>Manual GL Entries</h3>
<asp:Panel ID="panel1" runat="server">
    <table>
        <tr><td>Replenishment Date</td><td><uc:DatePicker ID="dtSearchReplDate" runat="server" /></td>
            <td>ATM Type</td><td><asp:DropDownList ID="ddlSearchRecordType" runat="server">
                <asp:ListItem Value="" Text="All" />
                <asp:ListItem Value="009" Text="Dispense" />
                <asp:ListItem Value="030" Text="Deposit" />
            </asp:DropDownList></td></tr>
        <tr><td>ATM No.</td><td><asp:TextBox ID="txtATMNo" runat="server" MaxLength="4" />
            <ajaxToolkit:AutoCompleteExtender ID="AutoCompleteExtender1" runat="server" TargetControlID="txtATMNo" ServiceMethod="GetCompletionList" MinimumPrefixLength="1" CompletionSetCount="10" /></td>
            <td>Status</td><td><asp:DropDownList ID="ddlRecordStatus" runat="server" DataTextField="status_desc" DataValueField="status_code" /></td></tr>
    </table>
    <asp:Button ID="btnSearch" runat="server" Text="Search" OnClick="btnSearch_Click" />
</asp:Panel>
<asp:Label ID="lblError" runat="server" ForeColor="Red" />
<asp:LinkButton ID="lnkAtmCashReconSummary" runat="server" Text="ATM Cash Recon Summary" Visible="false" OnClick="lnkAtmCashReconSummary_Click" />
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" DataKeyNames="bard_id"
    OnRowCommand="GridView1_RowCommand" OnRowCreated="GridView1_RowCreated">
    <Columns>
        <asp:BoundField DataField="atm_num" HeaderText="ATM No." />
        <asp:BoundField DataField="terminal_id" HeaderText="Terminal" />
        <asp:BoundField DataField="atm_type" HeaderText="ATM Type" />
        <asp:BoundField DataField="branch" HeaderText="Branch" />
        <asp:BoundField DataField="repl_date" HeaderText="Repl. Date" />
        <asp:BoundField DataField="repl_time" HeaderText="Repl. Time" />
        <asp:BoundField DataField="spot_time" HeaderText="Entry Time" />
        <asp:BoundField DataField="repl_currency" HeaderText="Currency" />
        <asp:BoundField DataField="rec_status" HeaderText="Status" />
        <asp:BoundField DataField="gl_account" HeaderText="GL Account" />
        <asp:ButtonField CommandName="a" Text="Approve" />
        <asp:ButtonField CommandName="d" Text="Reject" />
        <asp:ButtonField CommandName="i" Text="Ignore" />
        <asp:BoundField DataField="atm_no" />
        <asp:BoundField DataField="ori_repl_date" />
        <asp:BoundField DataField="status_code" />
        <asp:BoundField DataField="atm_type_code" />
        <asp:BoundField DataField="repl_cur_id" />
        <asp:BoundField DataField="remarks" />
    </Columns>
</asp:GridView>
Page <asp:DropDownList ID="ddlPages" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlPages_SelectedIndexChanged" />

<asp:Panel ID="pnlControls" runat="server" Visible="false">
    <table>
        <tr><td>Terminal</td><td><asp:TextBox ID="txtTerminalID" runat="server" /></td></tr>
        <tr><td>Replenishment Date</td><td><asp:TextBox ID="txtReplDate" runat="server" /><uc:DatePicker ID="dtReplDate" runat="server" Visible="false" /></td></tr>
        <tr><td>Replenishment Time</td><td><asp:TextBox ID="txtReplTime" runat="server" /></td></tr>
        <tr><td>ATM Type</td><td><asp:DropDownList ID="ddlReplType" runat="server">
            <asp:ListItem Value="009" Text="Dispense" />
            <asp:ListItem Value="030" Text="Deposit" />
        </asp:DropDownList></td></tr>
        <tr><td>Currency</td><td><asp:DropDownList ID="ddlCurrency" runat="server" DataTextField="curr_name" DataValueField="curr_code" /></td></tr>
        <tr><td>GL Account No.</td><td><asp:TextBox ID="txtGLAccountNo" runat="server" /></td></tr>
        <tr><td>Opening Balance</td><td><asp:TextBox ID="txtOpeningBalance" runat="server" /></td></tr>
        <tr><td>Closing Balance</td><td><asp:TextBox ID="txtClosingBalance" runat="server" /></td></tr>
        <tr><td><asp:Label ID="lbl_Retract" runat="server" Text="Retract Amount" /></td><td><asp:TextBox ID="txtGlRetract" runat="server" /></td></tr>
    </table>
    <asp:Button ID="btnApprove" runat="server" Text="Approve" OnClick="btnApprove_Click" />
    <asp:Button ID="btnCancel" runat="server" Text="Cancel" OnClick="btnCancel_Click" />
</asp:Panel>
</asp:Content>
