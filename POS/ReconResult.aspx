<%@ Page Language="C#" MasterPageFile="~/MasterPages/Main.master" CodeFile="~/014_Reports/src/POS/Reports/POS_ReconResult.aspx.cs" Inherits="POS_ReconResult" Title="POS Reports" %>
<%@ Register Src="~/UserControls/DatePicker.ascx" TagName="DatePicker" TagPrefix="uc1" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>POS Reports</h3>
    <table>
        <tr><td>Report</td><td>
            <asp:DropDownList ID="ddlReports" runat="server" AutoPostBack="true" DataTextField="report_name" DataValueField="report_id" OnSelectedIndexChanged="ddlReports_SelectedIndexChanged" /></td></tr>
        <tr id="row1" runat="server"><td colspan="2"><table>
            <tr><td>From Date</td><td><uc1:DatePicker ID="fromDate1" runat="server" /></td><td>To Date</td><td><uc1:DatePicker ID="toDate1" runat="server" /></td></tr>
            <tr><td>Terminal ID</td><td><asp:TextBox ID="txtTerminalID1" runat="server" /></td></tr></table></td></tr>
        <tr id="row2" runat="server"><td colspan="2"><table>
            <tr><td>Date</td><td><uc1:DatePicker ID="DatePicker2" runat="server" /></td><td>Time (HHMMSS)</td><td><asp:TextBox ID="txtTime2" runat="server" /></td></tr>
            <tr><td>Terminal ID</td><td><asp:TextBox ID="txtTerminalID2" runat="server" /></td></tr></table></td></tr>
        <tr id="row3" runat="server"><td colspan="2"><table>
            <tr><td>From Date</td><td><uc1:DatePicker ID="fromDate3" runat="server" /></td><td>To Date</td><td><uc1:DatePicker ID="toDate3" runat="server" /></td></tr>
            <tr><td>Terminal ID</td><td><asp:TextBox ID="txtTerminalID3" runat="server" /></td></tr></table></td></tr>
        <tr id="row4" runat="server"><td colspan="2"><table>
            <tr><td>Date</td><td><uc1:DatePicker ID="DatePicker4" runat="server" /></td><td>Time (HHMMSS)</td><td><asp:TextBox ID="txtTime4" runat="server" /></td></tr>
            <tr><td>Terminal ID</td><td><asp:TextBox ID="txtTerminalID4" runat="server" /></td></tr></table></td></tr>
        <tr id="row5" runat="server"><td colspan="2"><table>
            <tr><td>From Date</td><td><uc1:DatePicker ID="fromDate5" runat="server" /></td><td>To Date</td><td><uc1:DatePicker ID="toDate5" runat="server" /></td></tr>
            <tr><td>Claim Channel</td><td><asp:DropDownList ID="ddlChannels5" runat="server" AutoPostBack="true" DataTextField="description" DataValueField="code" OnSelectedIndexChanged="ddlChannels5_SelectedIndexChanged" /></td>
                <td>Status</td><td><asp:DropDownList ID="ddlStatus5" runat="server" DataTextField="description" DataValueField="code" /></td></tr>
            <tr><td>Claim Type</td><td><asp:DropDownList ID="ddlClaimType5" runat="server" DataTextField="description" DataValueField="code" /></td>
                <td><asp:TextBox ID="Textproduct" runat="server" /></td></tr>
            <tr id="rowOrigin" runat="server"><td>Originator</td><td>
                <asp:DropDownList ID="ddlOrigin" runat="server">
                    <asp:ListItem Value="1" Text="On-Us" />
                    <asp:ListItem Value="0" Text="Off-Us" />
                </asp:DropDownList></td></tr></table></td></tr>
        <tr id="row6" runat="server"><td>SAMA Status</td><td><asp:DropDownList ID="ddlStatus6" runat="server" DataTextField="status_desc" DataValueField="status_code" /></td></tr>
        <tr id="row7" runat="server"><td colspan="2"><table>
            <tr><td>Channel Type</td><td><asp:DropDownList ID="ddlChType7" runat="server" DataTextField="description" DataValueField="code" /></td>
                <td>Processing Date</td><td><uc1:DatePicker ID="procDate7" runat="server" /></td></tr>
            <tr><td>User ID</td><td><asp:TextBox ID="txtuserid" runat="server" /></td></tr></table></td></tr>
        <tr id="row8" runat="server"><td>Merchant Status</td><td><asp:DropDownList ID="ddlStatus8" runat="server" DataTextField="description" DataValueField="code" /></td></tr>
        <tr id="row9" runat="server"><td>Terminal Status</td><td><asp:DropDownList ID="ddlStatus9" runat="server" DataTextField="description" DataValueField="code" /></td></tr>
        <tr id="row10" runat="server"><td colspan="2"></td></tr>
        <tr id="row11" runat="server"><td colspan="2"><table>
            <tr><td>Settlement Date</td><td><uc1:DatePicker ID="settlDate11" runat="server" /></td></tr>
            <tr><td>Channel</td><td><asp:DropDownList ID="ddlChannels11" runat="server" AutoPostBack="true" DataTextField="rc_name" DataValueField="rc_code" OnSelectedIndexChanged="ddlChannels11_SelectedIndexChanged" /></td>
                <td>Event</td><td><asp:DropDownList ID="ddlEvents11" runat="server" DataTextField="re_name" DataValueField="re_code" /></td></tr>
            <tr><td>Financial</td><td>
                <asp:DropDownList ID="ddlFinancial" runat="server">
                    <asp:ListItem Value="Y" Text="Financial" />
                    <asp:ListItem Value="N" Text="Non Financial" />
                </asp:DropDownList></td></tr></table></td></tr>
        <tr id="row12" runat="server"><td colspan="2"><table>
            <tr><td>Settlement Date</td><td><uc1:DatePicker ID="settlDate12" runat="server" /></td><td>Client No.</td><td><asp:TextBox ID="txtClientNo12" runat="server" /></td></tr></table></td></tr>
        <tr id="row13" runat="server"><td colspan="2"></td></tr>
        <tr id="row14" runat="server"><td colspan="2"><table>
            <tr><td>Account No.</td><td><asp:TextBox ID="txtAccNo14" runat="server" /></td></tr>
            <tr><td>From Date</td><td><uc1:DatePicker ID="dateFrom14" runat="server" /></td><td>To Date</td><td><uc1:DatePicker ID="dateTo14" runat="server" /></td></tr></table></td></tr>
        <tr id="row15" runat="server"><td colspan="2"><table>
            <tr><td>Date</td><td><uc1:DatePicker ID="DatePicker15" runat="server" /></td><td>Client No.</td><td><asp:TextBox ID="txtClientNo15" runat="server" /></td></tr></table></td></tr>
        <tr id="row16" runat="server"><td colspan="2"><table>
            <tr><td>User ID</td><td><asp:TextBox ID="User_ID" runat="server" /></td></tr>
            <tr><td>From Date</td><td><uc1:DatePicker ID="FromDate16" runat="server" /></td><td>From Time</td><td><asp:TextBox ID="fromtime" runat="server" /></td></tr>
            <tr><td>To Date</td><td><uc1:DatePicker ID="Todate16" runat="server" /></td><td>To Time</td><td><asp:TextBox ID="totime" runat="server" /></td></tr></table></td></tr>
        <tr id="row17" runat="server"><td colspan="2"></td></tr>
        <tr id="row19" runat="server"><td>Type</td><td>
            <asp:DropDownList ID="ddlType19" runat="server">
                <asp:ListItem Value="001" Text="ATM" />
                <asp:ListItem Value="002" Text="POS" />
                <asp:ListItem Value="003" Text="SPAN" />
            </asp:DropDownList></td></tr>
        <tr id="row20" runat="server"><td>Claim Date</td><td><uc1:DatePicker ID="ddlClaimDate20" runat="server" /></td></tr>
        <tr id="row21" runat="server"><td>Type</td><td>
            <asp:DropDownList ID="ddlType21" runat="server">
                <asp:ListItem Value="001" Text="ATM" />
                <asp:ListItem Value="002" Text="POS" />
                <asp:ListItem Value="003" Text="SPAN" />
            </asp:DropDownList></td></tr>
        <tr id="row30" runat="server"><td>Service</td><td><asp:DropDownList ID="ddlServices" runat="server" DataTextField="description" DataValueField="code" /></td></tr>
        <tr id="row100" runat="server"><td colspan="2"><table>
            <tr><td>Channel</td><td>
                <asp:DropDownList ID="ddlChannel100" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlChannel100_SelectedIndexChanged">
                    <asp:ListItem Value="11" Text="MasterCard" />
                    <asp:ListItem Value="12" Text="AMEX" />
                    <asp:ListItem Value="15" Text="VISA" />
                </asp:DropDownList></td>
                <td>Product</td><td><asp:DropDownList ID="ddlProduct100" runat="server" DataTextField="product_name" DataValueField="product_id" /></td></tr>
            <tr><td>From Date</td><td><uc1:DatePicker ID="date100From" runat="server" /></td><td>To Date</td><td><uc1:DatePicker ID="date100To" runat="server" /></td></tr></table></td></tr>
        <tr id="rMCBS" runat="server"><td colspan="2"><table>
            <tr><td>Report</td><td>
                <asp:DropDownList ID="ddtype" runat="server">
                    <asp:ListItem Value="SR" Text="Summary Report" />
                    <asp:ListItem Value="DR" Text="Detail Report" />
                </asp:DropDownList></td>
                <td>Date</td><td><uc1:DatePicker ID="rMCBS_sdate" runat="server" /></td></tr></table></td></tr>
        <tr id="VisaCTF" runat="server"><td colspan="2"><table>
            <tr><td>Settlement Date</td><td><uc1:DatePicker ID="VSettldate" runat="server" /></td>
                <td>Report</td><td>
                <asp:DropDownList ID="ddVisaCTFrpt" runat="server">
                    <asp:ListItem Value="Y" Text="Financial" />
                    <asp:ListItem Value="N" Text="Non Financial" />
                </asp:DropDownList></td></tr></table></td></tr>
    </table>
    <table id="tbl_rpt_contraMatched" runat="server">
        <tr><td>Channel</td><td><asp:DropDownList ID="ddl_contraMatched_channels" runat="server" AutoPostBack="true" DataTextField="rc_name" DataValueField="rc_code" OnSelectedIndexChanged="ddl_contraMatched_channels_SelectedIndexChanged" /></td>
            <td>Event</td><td><asp:DropDownList ID="ddl_contraMatched_events" runat="server" AutoPostBack="true" DataTextField="re_name" DataValueField="re_code" OnSelectedIndexChanged="ddl_contraMatched_events_SelectedIndexChanged" /></td></tr>
        <tr><td>Date</td><td><uc1:DatePicker ID="dtp_contraMatched_date" runat="server" /></td></tr>
    </table>
    <table id="tbl_rpt_claimsNoAction" runat="server">
        <tr><td>From Date</td><td><uc1:DatePicker ID="dtp_claimsNoAction_fromDate" runat="server" /></td>
            <td>To Date</td><td><uc1:DatePicker ID="dtp_claimsNoAction_toDate" runat="server" /></td></tr>
    </table>
    <table id="tbl_rpt_debitedClaims" runat="server">
        <tr><td>Account No.</td><td><asp:TextBox ID="txt_debitedClaims_acctNumber" runat="server" /></td></tr>
        <tr><td>From Date</td><td><uc1:DatePicker ID="dtp_debitedClaims_fromDate" runat="server" /></td>
            <td>To Date</td><td><uc1:DatePicker ID="dtp_debitedClaims_toDate" runat="server" /></td></tr>
    </table>
    <table id="tblProofAccountReport" runat="server">
        <tr><td>Date</td><td><uc1:DatePicker ID="dtpProof" runat="server" /></td>
            <td>Event</td><td>
            <asp:DropDownList ID="ddlProofAccountReport" runat="server">
                <asp:ListItem Value="21" Text="POS" />
                <asp:ListItem Value="51" Text="SPAN Acquirer" />
            </asp:DropDownList></td></tr>
    </table>
    <table id="tblClaimsProofPeriod" runat="server">
        <tr><td>From Date</td><td><uc1:DatePicker ID="dtpClaimsProof_From" runat="server" /></td>
            <td>To Date</td><td><uc1:DatePicker ID="dtpClaimsProof_To" runat="server" /></td></tr>
        <tr><td>Event</td><td>
            <asp:DropDownList ID="ddlClaimsProofPeriod" runat="server">
                <asp:ListItem Value="21" Text="POS" />
                <asp:ListItem Value="51" Text="SPAN Acquirer" />
            </asp:DropDownList></td>
            <td>Report</td><td>
            <asp:DropDownList ID="ddlReportType" runat="server">
                <asp:ListItem Value="1" Text="Summary" />
                <asp:ListItem Value="2" Text="Claims Details" />
                <asp:ListItem Value="3" Text="Unmatched Details" />
            </asp:DropDownList></td></tr>
    </table>
    <table id="tblUnmatchTerminalRecon" runat="server">
        <tr><td>Recon Date</td><td><uc1:DatePicker ID="dtUnmatchTerminalRecon" runat="server" /></td>
            <td>Terminal ID</td><td><asp:TextBox ID="TextBoxTerm_ID" runat="server" /></td></tr>
    </table>
    <asp:Button ID="btnSearch" runat="server" Text="Search" OnClick="btnSearch_Click" />
    <asp:Label ID="lblError" runat="server" ForeColor="Red" />
</asp:Content>
