<%@ Page Language="C#" MasterPageFile="~/MasterPages/Main.master" CodeFile="~/016_Business/src/Business/Monthly_Settlement/Business_MonthlySettlement.aspx.cs" Inherits="Business_MonthlySettlement" Title="MADA Monthly Settlement" %>
<%@ Register Src="~/UserControls/DatePicker.ascx" TagName="DatePicker" TagPrefix="uc" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>MADA Monthly Settlement</h3>
    <table>
        <tr>
            <td>Settlement Date</td>
            <td><uc:DatePicker ID="dtp_filter_sttlDate" runat="server" /></td>
            <td>
                <asp:Button ID="btnSearch" runat="server" Text="Search" OnClick="btnSearch_Click" />
                <asp:Button ID="btn_clear" runat="server" Text="Clear" OnClick="btn_clear_Click" />
                <asp:Button ID="btn_Reprocess" runat="server" Text="Re-Process PDF" OnClick="btn_Reprocess_Click" />
                <asp:Button ID="btn_Generate" runat="server" Text="Generate Entries" Visible="false" OnClick="btn_Generate_Click" />
            </td>
        </tr>
        <tr>
            <td colspan="3">
                <asp:Button ID="btnSummaryRPT" runat="server" Text="Summary Report" OnClick="btnSummaryRPT_Click" />
                <asp:Button ID="btnClaimReport" runat="server" Text="Claims Report" OnClick="btnClaimReport_Click" />
                <asp:Button ID="btnGenReport" runat="server" Text="MADA Settlement Report" OnClick="btnGenReport_Click" />
                <asp:Button ID="btn_print" runat="server" Text="Print" OnClick="btn_print_Click" />
            </td>
        </tr>
    </table>
    <asp:Label ID="lbl_error" runat="server" ForeColor="Red" />
    <br />File: <asp:Label ID="lbl_Settl_File_Number" runat="server" /> <asp:Label ID="lbl_FSResponse" runat="server" />
    <asp:Label ID="Lbl_Exchg_Limit" runat="server" Visible="false" />
    <asp:Label ID="Lbl_Limit_Warning" runat="server" />
    <asp:Panel ID="pnl_result" runat="server">
        <asp:GridView ID="GV_Settlement" runat="server" AutoGenerateColumns="false" ShowFooter="true"
            OnRowCreated="GV_Settlement_RowCreated" OnRowDataBound="GV_Settlement_RowDataBound" OnRowCommand="GV_Settlement_RowCommand">
            <Columns>
                <asp:BoundField DataField="settl_date" HeaderText="Date" />
                <asp:BoundField DataField="file_number" HeaderText="File Number" />
                <asp:BoundField DataField="settl_category" HeaderText="Category" />
                <asp:BoundField DataField="description" HeaderText="Description" />
                <asp:BoundField DataField="event_desc" HeaderText="Event" />
                <asp:BoundField DataField="settl_amount" HeaderText="Settl Amount" />
                <asp:BoundField DataField="net_summary" HeaderText="Net Summary" />
                <asp:BoundField DataField="settl_diff" HeaderText="Difference" />
                <asp:BoundField DataField="vat_amount" HeaderText="VAT Amount" />
                <asp:BoundField DataField="vat_summary" HeaderText="VAT Summary" />
                <asp:BoundField DataField="vat_diff" HeaderText="VAT Difference" />
                <asp:BoundField DataField="event_code" HeaderText="Event Code" />
                <asp:BoundField DataField="prd_grp_id" HeaderText="Product Group" />
                <asp:TemplateField HeaderText="Action">
                    <ItemTemplate>
                        <asp:ImageButton ID="Chk_Diff" runat="server" CommandName="diff" CommandArgument='<%# Container.DataItemIndex %>' AlternateText="Post Difference" />
                        <asp:ImageButton ID="RPT_Summary" runat="server" CommandName="r" CommandArgument='<%# Container.DataItemIndex %>' AlternateText="Report" />
                    </ItemTemplate>
                </asp:TemplateField>
                <asp:BoundField DataField="status" HeaderText="Status" />
            </Columns>
        </asp:GridView>
    </asp:Panel>
    <asp:Panel ID="pnlResult_TicketEntry" runat="server" Visible="false">
        <h4>Settlement Entries</h4>
        File Number: <asp:Label ID="lbl_File_Number" runat="server" />
        Status: <asp:Label ID="lbl_Status" runat="server" />
        <asp:GridView ID="GV_TicketEntry" runat="server" AutoGenerateColumns="false" ShowFooter="true" DataKeyNames="entry_id"
            OnRowCreated="GV_TicketEntry_RowCreated" OnRowDataBound="GV_TicketEntry_RowDataBound" OnRowCommand="GV_TicketEntry_RowCommand">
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
        <asp:Button ID="ButtonGenerateGL" runat="server" Text="Generate Settlement File" OnClick="ButtonGenerateGL_Click" />
    </asp:Panel>
</asp:Content>
