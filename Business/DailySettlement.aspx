<%@ Page Language="C#" MasterPageFile="~/MasterPages/Main.master" CodeFile="~/004_Business/src/Business/DailySettlement.aspx.cs" Inherits="Business_DailySettlement" Title="SAMA Daily Settlement" %>
<%@ Register Src="~/UserControls/DatePicker.ascx" TagName="DatePicker" TagPrefix="uc" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>SAMA Daily Settlement</h3>
    <asp:Panel ID="pnl_searchCriteria" runat="server">
        <table>
            <tr>
                <td>Settlement Date</td>
                <td><uc:DatePicker ID="dtp_filter_sttlDate" runat="server" /></td>
                <td>
                    <asp:Button ID="btn_search" runat="server" Text="Search" OnClick="btn_search_Click" />
                    <asp:Button ID="btn_clear" runat="server" Text="Clear" OnClick="btn_clear_Click" />
                    <asp:Button ID="btnClaimReport" runat="server" Text="Claims Report" OnClick="btnClaimReport_Click" />
                    <asp:Button ID="btnGenReport" runat="server" Text="SPAN Settlement Report" OnClick="btnGenReport_Click" />
                    <asp:Button ID="btn_print" runat="server" Text="Print" OnClick="btn_print_Click" />
                </td>
            </tr>
        </table>
    </asp:Panel>
    <asp:Label ID="lbl_error" runat="server" ForeColor="Red" />
    <asp:Panel ID="pnl_result" runat="server">
        <table border="1" cellpadding="3">
            <tr><th></th><th>SAMA Amount</th><th>Bank Amount</th><th>Bank - SAMA</th><th>Difference</th><th>Reversals</th><th>Unmatched</th></tr>
            <tr><td>ATM Credit</td>
                <td><asp:Label ID="lbl_creditATM_SamaAmount" runat="server" /></td>
                <td><asp:Label ID="lbl_creditATM_BankAmount" runat="server" /></td>
                <td><asp:Label ID="lbl_creditATM_diff" runat="server" /></td>
                <td><asp:Label ID="lbl_creditATM_difference" runat="server" /></td>
                <td><asp:Label ID="lbl_creditATM_Rvslamt" runat="server" /></td>
                <td><asp:Label ID="lbl_CreditATM_Unmtch" runat="server" /></td></tr>
            <tr><td>ATM Debit</td>
                <td><asp:Label ID="lbl_debitATM_SamaAmount" runat="server" /></td>
                <td><asp:Label ID="lbl_debitATM_BankAmount" runat="server" /></td>
                <td><asp:Label ID="lbl_debitATM_diff" runat="server" /></td>
                <td><asp:Label ID="lbl_debitATM_difference" runat="server" /></td>
                <td><asp:Label ID="lbl_debitATM_Rvslamt" runat="server" /></td>
                <td><asp:Label ID="lbl_DebitATM_Unmtch" runat="server" /></td></tr>
            <tr><td>POS Credit</td>
                <td><asp:Label ID="lbl_creditPOS_SamaAmount" runat="server" /></td>
                <td><asp:Label ID="lbl_creditPOS_BankAmount" runat="server" /></td>
                <td><asp:Label ID="lbl_creditPOS_diff" runat="server" /></td>
                <td><asp:Label ID="lbl_creditPOS_difference" runat="server" /></td>
                <td><asp:Label ID="lbl_CreditPos_Rvslamt" runat="server" /></td>
                <td><asp:Label ID="lbl_CreditPos_Unmtch" runat="server" /></td></tr>
            <tr><td>POS Debit</td>
                <td><asp:Label ID="lbl_debitPOS_SamaAmount" runat="server" /></td>
                <td><asp:Label ID="lbl_debitPOS_BankAmount" runat="server" /></td>
                <td><asp:Label ID="lbl_debitPOS_diff" runat="server" /></td>
                <td><asp:Label ID="lbl_debitPOS_difference" runat="server" /></td>
                <td><asp:Label ID="lbl_debitPos_Rvslamt" runat="server" /></td>
                <td><asp:Label ID="lbl_DebitPos_Unmtch" runat="server" /></td></tr>
            <tr><td>ECOM Credit</td>
                <td><asp:Label ID="lbl_creditECOM_SamaAmount" runat="server" /></td>
                <td><asp:Label ID="lbl_creditECOM_BankAmount" runat="server" /></td>
                <td><asp:Label ID="lbl_creditECOM_diff" runat="server" /></td>
                <td></td><td></td><td></td></tr>
            <tr><td>ECOM Debit</td>
                <td><asp:Label ID="lbl_debitECOM_SamaAmount" runat="server" /></td>
                <td><asp:Label ID="lbl_debitECOM_BankAmount" runat="server" /></td>
                <td><asp:Label ID="lbl_debitECOM_diff" runat="server" /></td>
                <td></td><td></td><td></td></tr>
            <tr><td>Total (CR - DR)</td>
                <td>SPAN: <asp:Label ID="lbl_SpanTotal" runat="server" /></td>
                <td>Bank: <asp:Label ID="lbl_BankTotal" runat="server" /></td>
                <td>Net: <asp:Label ID="lbl_NetDiffTotal" runat="server" /></td>
                <td></td><td></td><td></td></tr>
        </table>
    </asp:Panel>
    <asp:Panel ID="tlfFilesArea" runat="server">
        <h4>TLF Totals</h4>
        <table border="1" cellpadding="3">
            <tr><td>ATM Credit</td><td><asp:Label ID="LabelTLF01" runat="server" /></td>
                <td>ATM Debit</td><td><asp:Label ID="LabelTLF02" runat="server" /></td></tr>
            <tr><td>POS Credit</td><td><asp:Label ID="LabelTLF03" runat="server" /></td>
                <td>POS Debit</td><td><asp:Label ID="LabelTLF04" runat="server" /></td></tr>
            <tr><td>GCC Fees</td><td><asp:Label ID="LabelTLF05" runat="server" /></td>
                <td>GCC ATM Debit</td><td><asp:Label ID="LabelTLF06" runat="server" /></td></tr>
            <tr><td>Total</td><td colspan="3"><asp:Label ID="LabelTLFTotal" runat="server" /></td></tr>
        </table>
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
</asp:Content>
