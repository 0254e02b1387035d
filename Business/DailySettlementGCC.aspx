<%@ Page Language="C#" MasterPageFile="~/MasterPages/Main.master" CodeFile="~/015_lanlefen/src/IPS_4.0.0.1_SB_Fixed_2_Velmera/Business/DailySettlementGCC.aspx.cs" Inherits="Business_DailySettlementGCC" Title="GCC Daily Settlement" %>
<%@ Register Src="~/UserControls/DatePicker.ascx" TagName="DatePicker" TagPrefix="uc" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>GCC Daily Settlement</h3>
    <asp:Panel ID="pnl_searchCriteria" runat="server">
        <table>
            <tr>
                <td>Settlement Date</td>
                <td><uc:DatePicker ID="dtp_filter_sttlDate" runat="server" /></td>
                <td><asp:RadioButton ID="rdATM" runat="server" GroupName="product" Text="ATM" Checked="true" />
                    <asp:RadioButton ID="rdPOS" runat="server" GroupName="product" Text="POS" /></td>
                <td>
                    <asp:Button ID="btn_search" runat="server" Text="Search" OnClick="btn_search_Click" />
                    <asp:Button ID="btn_clear" runat="server" Text="Clear" OnClick="btn_clear_Click" />
                    <asp:Button ID="btnClaimReport" runat="server" Text="Claims Report" OnClick="btnClaimReport_Click" />
                    <asp:Button ID="btnGenReport" runat="server" Text="GCC Settlement Report" OnClick="btnGenReport_Click" />
                    <asp:Button ID="btn_print" runat="server" Text="Print" OnClick="btn_print_Click" />
                </td>
            </tr>
        </table>
    </asp:Panel>
    <asp:Label ID="lbl_error" runat="server" ForeColor="Red" />
    <asp:Panel ID="pnl_result" runat="server">
        <table border="1" cellpadding="3">
            <tr><th></th><th>PDF</th><th>Switch</th><th>Difference</th></tr>
            <tr><td>Issuer (Debit)</td><td><asp:Label ID="lblgccpdfdebit" runat="server" /></td>
                <td><asp:Label ID="lblgccbankdebit" runat="server" /></td><td><asp:Label ID="lbldebitdiff" runat="server" /></td></tr>
            <tr><td>Acquirer (Credit)</td><td><asp:Label ID="lblgccpdfcredit" runat="server" /></td>
                <td><asp:Label ID="lblgccbankcredit" runat="server" /></td><td><asp:Label ID="lblcreditdiff" runat="server" /></td></tr>
            <tr><td>Net (CR - DR)</td><td><asp:Label ID="lblgccpdftotal" runat="server" /></td>
                <td><asp:Label ID="lblgccbanktotal" runat="server" /></td><td><asp:Label ID="lblnetdiff" runat="server" /></td></tr>
        </table>
        <h4>GCC Network Settlement <asp:ImageButton ID="imagebutton2" runat="server" AlternateText="Acquirer view" OnClick="imagebutton2_Click" /></h4>
        <asp:GridView ID="GridView2" runat="server" AutoGenerateColumns="true" ShowFooter="true" />
    </asp:Panel>
    <asp:Panel ID="tlfFilesArea" runat="server">
        <h4>TLF Totals</h4>
        Credit: <asp:Label ID="LabelTLF05" runat="server" />
        Debit: <asp:Label ID="LabelTLF06" runat="server" />
        Total: <asp:Label ID="LabelTLFTotal" runat="server" />
    </asp:Panel>
    <asp:Panel ID="pnlResult_TicketEntry" runat="server" Visible="false">
        <h4>Settlement Entries</h4>
        File Number: <asp:Label ID="lbl_File_Number" runat="server" />
        Status: <asp:Label ID="lbl_Status" runat="server" />
        CR - DR: <asp:Label ID="lbl_CR_DR_Diff" runat="server" />
        <br /><asp:Label ID="Lbl_MannualDif" runat="server" ForeColor="Red" />
        <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" ShowFooter="true" DataKeyNames="entry_id"
            OnRowCreated="GridView1_RowCreated" OnRowCommand="GridView1_RowCommand">
            <Columns>
                <asp:ButtonField CommandName="d" Text="Delete" />
                <asp:BoundField DataField="settl_date" HeaderText="Date" />
                <asp:BoundField DataField="event_name" HeaderText="Event" />
                <asp:BoundField DataField="dbamt" HeaderText="Debit" DataFormatString="{0:N2}" />
                <asp:BoundField DataField="cramt" HeaderText="Credit" DataFormatString="{0:N2}" />
                <asp:BoundField DataField="gl_account" HeaderText="GL Account" />
                <asp:BoundField DataField="narrative" HeaderText="Narrative" />
                <asp:BoundField DataField="event_code" HeaderText="Event Code" />
                <asp:BoundField DataField="file_number" HeaderText="File Number" />
                <asp:BoundField DataField="status" HeaderText="Status" />
                <asp:BoundField DataField="manual_flag" HeaderText="Manual" />
            </Columns>
        </asp:GridView>
        <asp:Button ID="ButtonSubmitForApproval" runat="server" Text="Submit for Approval" OnClick="ButtonSubmitForApproval_Click" />
        <asp:Button ID="ButtonRejectForApproval" runat="server" Text="Reject" OnClick="ButtonRejectForApproval_Click" />
        <asp:Button ID="ButtonApproveAndCreateGL" runat="server" Text="Approve and Create GL" OnClick="bttn_ApproveAndCreateGL" />
    </asp:Panel>
        <h4>VAT Entries</h4>
        <asp:GridView ID="GridView3" runat="server" AutoGenerateColumns="false" ShowFooter="true" DataKeyNames="entry_id"
            OnRowCreated="GridView3_RowCreated">
            <Columns>
                <asp:BoundField DataField="entry_id" HeaderText="Entry" />
                <asp:BoundField DataField="settl_date" HeaderText="Date" />
                <asp:BoundField DataField="event_name" HeaderText="Event" />
                <asp:BoundField DataField="dbamt" HeaderText="Debit" DataFormatString="{0:N2}" />
                <asp:BoundField DataField="cramt" HeaderText="Credit" DataFormatString="{0:N2}" />
                <asp:BoundField DataField="gl_account" HeaderText="GL Account" />
                <asp:BoundField DataField="narrative" HeaderText="Narrative" />
                <asp:BoundField DataField="event_code" HeaderText="Event Code" />
                <asp:BoundField DataField="file_number" HeaderText="File Number" />
                <asp:BoundField DataField="status" HeaderText="Status" />
                <asp:BoundField DataField="manual_flag" HeaderText="Manual" />
            </Columns>
        </asp:GridView>
</asp:Content>
