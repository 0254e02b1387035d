<%@ Page Language="C#" MasterPageFile="~/MasterPages/Main.master" CodeFile="~/004_Business/src/Business/ATMCashReconS.aspx.cs" Inherits="Business_ATMCashReconS" Title="ATM Cash Recon" %>
<%@ Register Src="~/UserControls/DatePicker.ascx" TagName="DatePicker" TagPrefix="uc1" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>ATM Cash Reconciliation Summary</h3>
    <table>
        <tr><td>Replenishment Date</td><td><uc1:DatePicker ID="DatePicker1" runat="server" /></td></tr>
        <tr><td>Record Type</td><td>
            <asp:DropDownList ID="ddlRecordType" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlRecordType_SelectedIndexChanged">
                <asp:ListItem Value="" Text="------ All ------" />
                <asp:ListItem Value="009" Text="Dispense" />
                <asp:ListItem Value="030" Text="Deposit" />
            </asp:DropDownList></td></tr>
    </table>
    <asp:Button ID="Button1" runat="server" Text="Search" OnClick="Button1_Click" />
    <asp:Panel ID="pnlResult" runat="server" Visible="false">
        <h4>By Match Status</h4>
        <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" DataKeyNames="status" OnRowCommand="GridView1_RowCommand">
            <Columns>
                <asp:BoundField DataField="status_desc" HeaderText="Match Status" />
                <asp:BoundField DataField="atm_count" HeaderText="ATMs" />
                <asp:BoundField DataField="opening_balance" HeaderText="Opening Balance" />
                <asp:BoundField DataField="closing_balance" HeaderText="Closing Balance" />
                <asp:BoundField DataField="amount_dispensed" HeaderText="Dispensed" />
                <asp:ButtonField CommandName="v" Text="View" />
            </Columns>
        </asp:GridView>
        <h4>By Overage / Shortage</h4>
        <asp:GridView ID="GridView3" runat="server" AutoGenerateColumns="false" DataKeyNames="status" OnRowCommand="GridView3_RowCommand">
            <Columns>
                <asp:BoundField DataField="status_desc" HeaderText="Cash Status" />
                <asp:BoundField DataField="atm_count" HeaderText="ATMs" />
                <asp:BoundField DataField="opening_balance" HeaderText="Opening Balance" />
                <asp:BoundField DataField="closing_balance" HeaderText="Closing Balance" />
                <asp:BoundField DataField="amount_dispensed" HeaderText="Dispensed" />
                <asp:ButtonField CommandName="v" Text="View" />
            </Columns>
        </asp:GridView>
        <h4>EJ and GL</h4>
        <asp:GridView ID="gvGL" runat="server" AutoGenerateColumns="false" DataKeyNames="status" OnRowCommand="gvGL_RowCommand"
            OnSelectedIndexChanged="gvGL_SelectedIndexChanged">
            <Columns>
                <asp:ButtonField CommandName="Select" Text="Select" />
                <asp:BoundField DataField="status_desc" HeaderText="Status" />
                <asp:BoundField DataField="atm_count" HeaderText="ATMs" />
                <asp:ButtonField CommandName="v" Text="View" />
            </Columns>
        </asp:GridView>
    </asp:Panel>
    <asp:Panel ID="pnlBR" runat="server" Visible="false">
        <h4><asp:Label ID="lblATMList" runat="server" /></h4>
        <asp:GridView ID="GridView2" runat="server" AutoGenerateColumns="false" OnRowCommand="GridView2_RowCommand" OnRowCreated="GridView2_RowCreated">
            <Columns>
                <asp:ButtonField CommandName="v" Text="View" />
                <asp:BoundField DataField="terminal_id" HeaderText="ATM" />
                <asp:BoundField DataField="rec_type" HeaderText="Record Type" />
                <asp:BoundField DataField="prev_repl_date" HeaderText="Prev. Repl. Date" />
                <asp:BoundField DataField="prev_repl_time" HeaderText="Prev. Repl. Time" />
                <asp:BoundField DataField="repl_date" HeaderText="Repl. Date" />
                <asp:BoundField DataField="repl_time" HeaderText="Repl. Time" />
                <asp:BoundField DataField="amount_dispensed" HeaderText="Dispensed" />
                <asp:BoundField DataField="opening_balance" HeaderText="Opening Balance" />
                <asp:BoundField DataField="closing_balance" HeaderText="Closing Balance" />
                <asp:BoundField DataField="row_count" HeaderText="Rows" />
                <asp:BoundField DataField="status_desc" HeaderText="Status" />
                <asp:BoundField DataField="repl_curr" HeaderText="Currency" />
            </Columns>
        </asp:GridView>
        Page <asp:DropDownList ID="ddlPages" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlPages_SelectedIndexChanged" />
        <asp:Button ID="btnCancel" runat="server" Text="Close" OnClick="btnCancel_Click" />
    </asp:Panel>
</asp:Content>
