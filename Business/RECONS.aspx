<%@ Page Language="C#" MasterPageFile="~/MasterPages/Main.master" CodeFile="~/004_Business/src/WebApp/RMS/uat/Business/RECONS.aspx.cs" Inherits="Business_RECONS" Title="Recon Summary" %>
<%@ Register Src="~/UserControls/DatePicker.ascx" TagName="DatePicker" TagPrefix="uc" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>Reconciliation Summary</h3>
    <table>
        <tr>
            <td>Channel</td>
            <td><asp:DropDownList ID="ddlChannels" runat="server" DataTextField="rc_name" DataValueField="rc_code" AutoPostBack="true" OnSelectedIndexChanged="ddlChannels_SelectedIndexChanged" /></td>
            <td>Event</td>
            <td><asp:DropDownList ID="ddlEvents" runat="server" DataTextField="re_name" DataValueField="re_code" AutoPostBack="true" OnSelectedIndexChanged="ddlEvents_SelectedIndexChanged" /></td>
        </tr>
        <tr>
            <td>Event type</td>
            <td><asp:DropDownList ID="ddlEventTypes" runat="server" OnSelectedIndexChanged="ddlEventTypes_SelectedIndexChanged">
                    <asp:ListItem Value="">------ Event Types ------</asp:ListItem>
                    <asp:ListItem Value="ISSUER">Issuer</asp:ListItem>
                    <asp:ListItem Value="ACQUIRER">Acquirer</asp:ListItem>
                </asp:DropDownList></td>
            <td>Settlement date</td>
            <td><uc:DatePicker ID="DatePicker1" runat="server" /></td>
        </tr>
        <tr>
            <td></td>
            <td><asp:Button ID="Button1" runat="server" Text="Search" OnClick="Button1_Click" /></td>
        </tr>
    </table>
    <asp:Panel ID="pnlResult" runat="server" Visible="false">
        <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" DataKeyNames="file_id" OnRowCommand="GridView1_RowCommand" EmptyDataText="No reconciliation found">
            <Columns>
                <asp:BoundField DataField="file_id" HeaderText="Recon" />
                <asp:BoundField DataField="settle_date" HeaderText="Settlement date" />
                <asp:BoundField DataField="recon_type" HeaderText="Recon type" />
                <asp:BoundField DataField="file_no" HeaderText="File" />
                <asp:BoundField DataField="channel" HeaderText="Channel" />
                <asp:BoundField DataField="event" HeaderText="Event" />
                <asp:BoundField DataField="number_of_match" HeaderText="Matched" />
                <asp:BoundField DataField="non_match_recon" HeaderText="Not matched (recon)" />
                <asp:BoundField DataField="non_match_transaction" HeaderText="Not matched (transactions)" />
                <asp:BoundField DataField="duplicate_number" HeaderText="Duplicates" />
                <asp:BoundField DataField="recon_time" HeaderText="Reconciled" />
                <asp:ButtonField CommandName="v" Text="Details" />
            </Columns>
        </asp:GridView>
        Page <asp:DropDownList ID="ddlPages" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlPages_SelectedIndexChanged" />
    </asp:Panel>
    <asp:Panel ID="pnl_finacleDetails" runat="server" Visible="false">
        <table>
            <tr><td>File</td><td><asp:Label ID="lbl_fileNumber_finacle" runat="server" /></td>
                <td>Recon type</td><td><asp:Label ID="lbl_reconType_finacle" runat="server" /></td></tr>
            <tr><td>Channel</td><td><asp:Label ID="lbl_channel_finacle" runat="server" /></td>
                <td>Event</td><td><asp:Label ID="lbl_event_finacle" runat="server" /></td></tr>
            <tr><td>Matched</td><td><asp:Label ID="lbl_matchCount_finacle" runat="server" /></td>
                <td>Amount</td><td><asp:Label ID="lbl_matchAmount_finacle" runat="server" /></td></tr>
            <tr><td>Not matched (recon)</td><td><asp:LinkButton ID="link_nonMatchReconCount_finacle" runat="server" OnClick="link_nonMatchReconCount_finacle_Click" ToolTip="Exist in Master Not in Switch" /></td>
                <td>Amount</td><td><asp:Label ID="lbl_nonMatchReconAmount_finacle" runat="server" /></td></tr>
            <tr><td>Not matched (transactions)</td><td><asp:LinkButton ID="lnk_nonMatchTrxnCount_finacle" runat="server" OnClick="lnk_nonMatchTrxnCount_finacle_Click" ToolTip="Exist in Switch Not in Master" /></td>
                <td>Amount</td><td><asp:Label ID="lbl_nonMatchTrxnAmount_finacle" runat="server" /></td></tr>
            <tr><td>Duplicates</td><td><asp:Label ID="lbl_duplicateNumber_finacle" runat="server" /></td>
                <td>Amount</td><td><asp:Label ID="lbl_duplicateAmount_finacle" runat="server" /></td></tr>
        </table>
    </asp:Panel>
    <asp:Panel ID="pnl_generalDetails" runat="server" Visible="false">
        <table>
            <tr><td>File</td><td><asp:Label ID="lbl_fileNumber" runat="server" /></td>
                <td>Recon type</td><td><asp:Label ID="lbl_reconType" runat="server" /></td></tr>
            <tr><td>Channel</td><td><asp:Label ID="lbl_channel" runat="server" /></td>
                <td>Event</td><td><asp:Label ID="lbl_event" runat="server" /></td></tr>
            <tr><td>Matched</td><td><asp:Label ID="lbl_matchCount" runat="server" /></td>
                <td>Amount</td><td><asp:Label ID="lbl_matchAmount" runat="server" /></td></tr>
            <tr><td>Not matched (recon) <asp:ImageButton ID="imgRecon" runat="server" AlternateText="Open" OnClick="imgRecon_Click" /></td>
                <td><asp:LinkButton ID="link_nonMatchReconCount" runat="server" OnClick="link_nonMatchReconCount_Click" ToolTip="Exist in Master Not in Switch" /></td>
                <td>Amount</td><td><asp:Label ID="lbl_nonMatchReconAmount" runat="server" /></td></tr>
            <tr><td>&nbsp;&nbsp;Credit</td><td><asp:Label ID="lbl_nonMatchReconCountCr" runat="server" /></td>
                <td>Amount</td><td><asp:Label ID="lbl_nonMatchReconAmountCr" runat="server" /></td></tr>
            <tr><td>&nbsp;&nbsp;Debit</td><td><asp:Label ID="lbl_nonMatchReconCountDr" runat="server" /></td>
                <td>Amount</td><td><asp:Label ID="lbl_nonMatchReconAmountDr" runat="server" /></td></tr>
            <tr><td>Not matched (transactions) <asp:ImageButton ID="imgTran" runat="server" AlternateText="Open" OnClick="imgTran_Click" /></td>
                <td><asp:LinkButton ID="lnk_nonMatchTrxnCount" runat="server" OnClick="lnk_nonMatchTrxnCount_Click" ToolTip="Exist in Switch Not in Master" /></td>
                <td>Amount</td><td><asp:Label ID="lbl_nonMatchTrxnAmount" runat="server" /></td></tr>
            <tr><td>&nbsp;&nbsp;Credit</td><td><asp:Label ID="lbl_nonMatchTrxnCountCr" runat="server" /></td>
                <td>Amount</td><td><asp:Label ID="lbl_nonMatchTrxnAmountCr" runat="server" /></td></tr>
            <tr><td>&nbsp;&nbsp;Debit</td><td><asp:Label ID="lbl_nonMatchTrxnCountDr" runat="server" /></td>
                <td>Amount</td><td><asp:Label ID="lbl_nonMatchTrxnAmountDr" runat="server" /></td></tr>
            <tr><td>Duplicates</td><td><asp:Label ID="lbl_duplicateNumber" runat="server" /></td>
                <td>Amount</td><td><asp:Label ID="lbl_duplicateAmount" runat="server" /></td></tr>
            <tr><td>&nbsp;&nbsp;Credit</td><td><asp:Label ID="lbl_duplicateNumberCr" runat="server" /></td>
                <td>Amount</td><td><asp:Label ID="lbl_duplicateAmounCr" runat="server" /></td></tr>
            <tr><td>&nbsp;&nbsp;Debit</td><td><asp:Label ID="lbl_duplicateNumberDr" runat="server" /></td>
                <td>Amount</td><td><asp:Label ID="lbl_duplicateAmounDr" runat="server" /></td></tr>
        </table>
    </asp:Panel>
</asp:Content>
