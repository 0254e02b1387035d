<%@ Page Language="C#" MasterPageFile="~/MasterPages/Main.master" CodeFile="~/005_01TRANSX/src/ALVITRO_ESupport/Business/ReconResult.aspx.cs" Inherits="Business_ReconResult" Title="Reports" %>
<%@ Register Src="~/UserControls/DatePicker.ascx" TagName="DatePicker" TagPrefix="uc1" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>Reports</h3>
    <table>
        <tr><td>Report</td><td>
            <asp:DropDownList ID="ddlReports" runat="server" AutoPostBack="true" DataTextField="report_name" DataValueField="report_id" OnSelectedIndexChanged="ddlReports_SelectedIndexChanged" /></td></tr>
        <tr id="row1" runat="server"><td colspan="2"><table>
            <tr><td>Channel</td><td><asp:DropDownList ID="ddlChannels" runat="server" AutoPostBack="true" DataTextField="rc_name" DataValueField="rc_code" OnSelectedIndexChanged="ddlChannels_SelectedIndexChanged" /></td>
                <td>Event</td><td><asp:DropDownList ID="ddlEvents" runat="server" AutoPostBack="true" DataTextField="re_name" DataValueField="re_code" OnSelectedIndexChanged="ddlEvents_SelectedIndexChanged" /></td></tr>
            <tr id="Channel_6" runat="server" visible="false"><td>Finacle ATM Event</td><td><asp:DropDownList ID="DropDownList2" runat="server" DataTextField="re_name" DataValueField="re_code" /></td></tr>
            <tr><td>From Date</td><td><uc1:DatePicker ID="dtpFromDateReconResult" runat="server" /></td>
                <td>To Date</td><td><uc1:DatePicker ID="dtpToDateReconResult" runat="server" /></td></tr>
            <tr><td>Transaction Type</td><td>
                <asp:DropDownList ID="ddl_reconTranType" runat="server">
                    <asp:ListItem Value="0" Text="All" />
                    <asp:ListItem Value="D" Text="Debit" />
                    <asp:ListItem Value="C" Text="Credit" />
                </asp:DropDownList></td></tr>
            <tr><td colspan="4">
                <asp:RadioButton ID="rdRecon" runat="server" GroupName="rr" Text="Reconciliation Results" Checked="true" ToolTip="Exist in Master Not in Switch" />
                <asp:RadioButton ID="rdTxn" runat="server" GroupName="rr" Text="Transactions not in Recon Files" ToolTip="Exist in Switch Not in Master" />
                <asp:RadioButton ID="rdMTxn" runat="server" GroupName="rr" Text="Transactions Matched by Master" /></td></tr></table></td></tr>
        <tr id="row3" runat="server"><td colspan="2"><table>
            <tr><td>Date</td><td><uc1:DatePicker ID="DatePicker2" runat="server" /></td>
                <td>Status</td><td><asp:DropDownList ID="ddlRecordStatus" runat="server" DataTextField="status_desc" DataValueField="status_code" /></td></tr></table></td></tr>
        <tr id="row4" runat="server"><td>Date</td><td><uc1:DatePicker ID="DatePicker3" runat="server" /></td></tr>
        <tr id="row5" runat="server"><td colspan="2"></td></tr>
        <tr id="row6" runat="server"><td>Date</td><td><uc1:DatePicker ID="DatePicker6" runat="server" /></td></tr>
        <tr id="row7" runat="server"><td colspan="2"><table>
            <tr><td>Channel</td><td><asp:DropDownList ID="DropDownList1" runat="server" DataTextField="rc_name" DataValueField="rc_code" /></td>
                <td>Date</td><td><uc1:DatePicker ID="DatePicker7" runat="server" /></td></tr></table></td></tr>
        <tr id="row8" runat="server"><td colspan="2"><table>
            <tr><td>Date</td><td><uc1:DatePicker ID="DatePicker8" runat="server" /></td>
                <td>ATM Number</td><td><asp:TextBox ID="txtATMNumber8" runat="server" /></td></tr>
            <tr><td>Destination</td><td>
                <asp:DropDownList ID="ddlDestination8" runat="server">
                    <asp:ListItem Value="1" Text="On-Us" />
                    <asp:ListItem Value="2" Text="Off-Us" />
                </asp:DropDownList></td>
                <td>Scheme</td><td>
                <asp:DropDownList ID="ddlRecordType8" runat="server">
                    <asp:ListItem Value="MADA" Text="mada" />
                    <asp:ListItem Value="VISA" Text="VISA" />
                    <asp:ListItem Value="MC" Text="MasterCard" />
                </asp:DropDownList></td></tr></table></td></tr>
        <tr id="row9" runat="server"><td colspan="2"><table>
            <tr><td>Date</td><td><uc1:DatePicker ID="DatePicker9" runat="server" /></td>
                <td>ATM Number</td><td><asp:TextBox ID="txtATMNumber9" runat="server" /></td></tr></table></td></tr>
        <tr id="row10" runat="server"><td>Date</td><td><uc1:DatePicker ID="DatePicker10" runat="server" /></td></tr>
        <tr id="row11" runat="server"><td>Month</td><td><uc1:DatePicker ID="DatePicker11" runat="server" /></td></tr>
        <tr id="row1111" runat="server"><td>Month</td><td><uc1:DatePicker ID="DatePicker1111" runat="server" /></td></tr>
        <tr id="row12" runat="server"><td colspan="2"><table>
            <tr><td>Date</td><td><uc1:DatePicker ID="DatePicker12" runat="server" /></td></tr>
            <tr><td>Job</td><td><asp:DropDownList ID="ddljobName12" runat="server" DataTextField="job_desc" DataValueField="job_name" /></td>
                <td>Response</td><td>
                <asp:DropDownList ID="ddlResponse12" runat="server">
                    <asp:ListItem Value="A" Text="All" />
                    <asp:ListItem Value="S" Text="Success" />
                    <asp:ListItem Value="F" Text="Failure" />
                </asp:DropDownList></td></tr></table></td></tr>
        <tr id="row13" runat="server"><td colspan="2"><table>
            <tr><td>ATM Type</td><td><asp:DropDownList ID="ddlATMType13" runat="server" DataTextField="type_name" DataValueField="type_code" /></td>
                <td>Date</td><td><uc1:DatePicker ID="DatePicker13" runat="server" /></td></tr></table></td></tr>
        <tr id="row14" runat="server"><td>Date</td><td><uc1:DatePicker ID="DatePicker14" runat="server" /></td></tr>
        <tr id="row15" runat="server"><td colspan="2"><table>
            <tr><td>Event</td><td><asp:DropDownList ID="ddlEvents15" runat="server" DataTextField="re_name" DataValueField="re_code" /></td></tr>
            <tr><td>Date</td><td><uc1:DatePicker ID="DatePicker15" runat="server" /></td>
                <td>Time (HHMM)</td><td><asp:TextBox ID="txtTime15" runat="server" /></td></tr></table></td></tr>
        <tr id="row16" runat="server"><td colspan="2"><table>
            <tr><td>Date</td><td><uc1:DatePicker ID="DatePicker16" runat="server" /></td>
                <td>Record Type</td><td>
                <asp:DropDownList ID="ddlRecordType16" runat="server">
                    <asp:ListItem Value="009" Text="Dispense" />
                    <asp:ListItem Value="030" Text="Deposit" />
                </asp:DropDownList></td></tr></table></td></tr>
        <tr id="row17" runat="server"><td colspan="2"><table>
            <tr><td>Event</td><td><asp:DropDownList ID="ddlEvents17" runat="server" DataTextField="re_name" DataValueField="re_code" /></td></tr>
            <tr><td>Date</td><td><uc1:DatePicker ID="DatePicker17" runat="server" /></td>
                <td>Amount</td><td><asp:TextBox ID="Settl_amt17" runat="server" /></td></tr></table></td></tr>
        <tr id="row18" runat="server"><td colspan="2"><table>
            <tr><td>From Date</td><td><uc1:DatePicker ID="fromDate5" runat="server" /></td><td>To Date</td><td><uc1:DatePicker ID="toDate5" runat="server" /></td></tr>
            <tr><td>Claim Channel</td><td><asp:DropDownList ID="ddlChannels18" runat="server" AutoPostBack="true" DataTextField="description" DataValueField="code" OnSelectedIndexChanged="ddlChannels18_SelectedIndexChanged" /></td>
                <td>Status</td><td><asp:DropDownList ID="ddlStatus18" runat="server" DataTextField="description" DataValueField="code" /></td></tr>
            <tr><td>Claim Type</td><td><asp:DropDownList ID="ddlClaimType18" runat="server" DataTextField="description" DataValueField="code" /></td>
                <td><asp:TextBox ID="Textproduct" runat="server" /></td></tr>
            <tr id="rowOrigin" runat="server"><td>Originator</td><td>
                <asp:DropDownList ID="ddlOrigin" runat="server">
                    <asp:ListItem Value="1" Text="On-Us" />
                    <asp:ListItem Value="0" Text="Off-Us" />
                </asp:DropDownList></td></tr></table></td></tr>
        <tr id="row19" runat="server"><td colspan="2"><table>
            <tr><td colspan="4">
                <asp:RadioButton ID="rdATMCPS" runat="server" GroupName="cps" Text="ATM" Checked="true" />
                <asp:RadioButton ID="rdPOSCPS" runat="server" GroupName="cps" Text="POS" /></td></tr>
            <tr><td>Report</td><td>
                <asp:DropDownList ID="ddlReprotType" runat="server">
                    <asp:ListItem Value="18" Text="CPS Claims" />
                    <asp:ListItem Value="19" Text="CPS Claims Responses" />
                    <asp:ListItem Value="20" Text="CPS Claims Pending" />
                </asp:DropDownList></td>
                <td>Claim Type</td><td>
                <asp:DropDownList ID="ddlCPSClaimType" runat="server">
                    <asp:ListItem Value="" Text="All" />
                    <asp:ListItem Value="C" Text="Credit" />
                    <asp:ListItem Value="D" Text="Debit" />
                </asp:DropDownList></td></tr>
            <tr><td>From Date</td><td><uc1:DatePicker ID="dtFromCPS" runat="server" /></td>
                <td>To Date</td><td><uc1:DatePicker ID="dtToCPS" runat="server" /></td></tr></table></td></tr>
        <tr id="row20" runat="server"><td colspan="2"></td></tr>
        <tr id="row21" runat="server"><td colspan="2"></td></tr>
    </table>
    <table id="tbl_rpt_contraMatched" runat="server">
        <tr><td>Channel</td><td><asp:DropDownList ID="ddl_contraMatched_channels" runat="server" AutoPostBack="true" DataTextField="rc_name" DataValueField="rc_code" OnSelectedIndexChanged="ddl_contraMatched_channels_SelectedIndexChanged" /></td>
            <td>Event</td><td><asp:DropDownList ID="ddl_contraMatched_events" runat="server" AutoPostBack="true" DataTextField="re_name" DataValueField="re_code" OnSelectedIndexChanged="ddl_contraMatched_events_SelectedIndexChanged" /></td></tr>
        <tr><td>Date</td><td><uc1:DatePicker ID="dtp_contraMatched_date" runat="server" /></td></tr>
    </table>
    <table id="tbl_rpt_reconSummary" runat="server">
        <tr><td>Channel</td><td><asp:DropDownList ID="ddl_reconSummary_channels" runat="server" AutoPostBack="true" DataTextField="rc_name" DataValueField="rc_code" OnSelectedIndexChanged="ddl_reconSummary_channels_SelectedIndexChanged" /></td>
            <td>Event</td><td><asp:DropDownList ID="ddl_reconSummary_events" runat="server" AutoPostBack="true" DataTextField="re_name" DataValueField="re_code" OnSelectedIndexChanged="ddl_reconSummary_events_SelectedIndexChanged" /></td></tr>
        <tr><td>Date</td><td><uc1:DatePicker ID="dtp_reconSummary_date" runat="server" /></td></tr>
    </table>
    <table id="tbl_rpt_samaCoreAmount" runat="server">
        <tr><td>Date</td><td><uc1:DatePicker ID="dtp_samaCoreAmount_date" runat="server" /></td>
            <td>Event</td><td><asp:DropDownList ID="ddl_samaCoreAmount_events" runat="server" DataTextField="re_name" DataValueField="re_code" /></td></tr>
        <tr><td>From Time (HH:MM:SS)</td><td><asp:TextBox ID="txt_samaCoreAmount_fromTime" runat="server" /></td>
            <td>To Time (HH:MM:SS)</td><td><asp:TextBox ID="txt_samaCoreAmount_toTime" runat="server" /></td></tr>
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
    <table id="tbl_rpt_SAMA_FINC_SETL" runat="server">
        <tr><td>Date</td><td><uc1:DatePicker ID="dtp_SAMA_FINACLE_DATE" runat="server" /></td>
            <td>Event</td><td>
            <asp:DropDownList ID="ddl_SAMA_FINC_EVENTS" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddl_SAMA_FINC_EVENTS_SelectedIndexChanged">
                <asp:ListItem Value="" Text="----------- Select Event -----------" />
                <asp:ListItem Value="44" Text="A12 vs Switch C6E 002" />
                <asp:ListItem Value="45" Text="A12 vs Virgin Txn 003" />
            </asp:DropDownList></td></tr>
    </table>
    <table id="tblDeposit" runat="server">
        <tr><td>Date</td><td><uc1:DatePicker ID="dtpDeposit" runat="server" /></td>
            <td>ATM ID</td><td><asp:TextBox ID="txtATMID_Deposit" runat="server" /></td></tr>
    </table>
    <table id="tblRetract_Dep" runat="server">
        <tr><td>Date</td><td><uc1:DatePicker ID="dtp_RetracrRep" runat="server" /></td>
            <td>ATM ID</td><td><asp:TextBox ID="txtRetractRep" runat="server" /></td></tr>
    </table>
    <table id="tblClaimByStatus" runat="server">
        <tr><td>From Date</td><td><uc1:DatePicker ID="dtpFromDateClaimStatus" runat="server" /></td>
            <td>To Date</td><td><uc1:DatePicker ID="dtpToDateClaimStatus" runat="server" /></td></tr>
        <tr><td>Status</td><td><asp:DropDownList ID="ddlClaimStatus_1" runat="server" DataTextField="status_desc" DataValueField="status_code" /></td>
            <td>Claim Channel</td><td><asp:DropDownList ID="ddlCLaimType" runat="server" DataTextField="description" DataValueField="code" /></td></tr>
    </table>
    <table id="tblProofAccountReport" runat="server">
        <tr><td>Date</td><td><uc1:DatePicker ID="dtpProof" runat="server" /></td>
            <td>Event</td><td>
            <asp:DropDownList ID="ddlProofAccountReport" runat="server">
                <asp:ListItem Value="11" Text="ATM Switch vs GL" />
                <asp:ListItem Value="12" Text="ATM Switch vs Host" />
                <asp:ListItem Value="52" Text="SPAN Issuer" />
            </asp:DropDownList></td></tr>
    </table>
    <table id="tbl_Gcc_ProofAccountReport" runat="server">
        <tr><td>Date</td><td><uc1:DatePicker ID="dtpGCC_ProofAccount" runat="server" /></td>
            <td>Event</td><td>
            <asp:DropDownList ID="ddlGCC_ProofAccount" runat="server">
                <asp:ListItem Value="11" Text="ATM Switch vs GL" />
                <asp:ListItem Value="12" Text="ATM Switch vs Host" />
            </asp:DropDownList></td></tr>
    </table>
    <table id="tblClaimsProofPeriod" runat="server">
        <tr><td>From Date</td><td><uc1:DatePicker ID="dtpClaimsProof_From" runat="server" /></td>
            <td>To Date</td><td><uc1:DatePicker ID="dtpClaimsProof_To" runat="server" /></td></tr>
        <tr><td>Event</td><td>
            <asp:DropDownList ID="ddlClaimsProofPeriod" runat="server">
                <asp:ListItem Value="11" Text="ATM Switch vs GL" />
                <asp:ListItem Value="12" Text="ATM Switch vs Host" />
                <asp:ListItem Value="52" Text="SPAN Issuer" />
            </asp:DropDownList></td>
            <td>Report</td><td>
            <asp:DropDownList ID="ddlReportType" runat="server">
                <asp:ListItem Value="1" Text="Summary" />
                <asp:ListItem Value="2" Text="Claims Details" />
                <asp:ListItem Value="3" Text="Unmatched Details" />
            </asp:DropDownList></td></tr>
    </table>
    <table id="tblDailySettl" runat="server"><tr><td>Settlement Date</td><td><uc1:DatePicker ID="dtSettlDate" runat="server" /></td></tr></table>
    <table id="tblMissingEJ" runat="server"><tr><td>Date</td><td><uc1:DatePicker ID="EJDate" runat="server" /></td></tr></table>
    <table id="tblSamaBankLoad" runat="server"><tr><td>Load Date</td><td><uc1:DatePicker ID="LoadDate" runat="server" /></td></tr></table>
    <table id="tblGLPostingRejected" runat="server">
        <tr><td>From Date</td><td><uc1:DatePicker ID="dt_GLPosting_From" runat="server" /></td>
            <td>To Date</td><td><uc1:DatePicker ID="dt_GLPosting_To" runat="server" /></td></tr>
        <tr><td colspan="4">
            <asp:RadioButton ID="rd_GLPosting_cl" runat="server" GroupName="glp" Text="Claims" Checked="true" />
            <asp:RadioButton ID="rd_GLPosting_repl" runat="server" GroupName="glp" Text="Replenishments" /></td></tr>
    </table>
    <table id="tblDailyClaimAdvancePayment" runat="server"><tr><td>Date</td><td><uc1:DatePicker ID="dtpDailyClaimAdvancePayment" runat="server" /></td></tr></table>
    <table id="tblClaimWithStatus" runat="server"><tr><td>Date</td><td><uc1:DatePicker ID="dtpClaimWithStatus" runat="server" /></td></tr></table>
    <table id="tblDailyATMSchemewise" runat="server"><tr><td>Date</td><td><uc1:DatePicker ID="dtpDailyATMSchemewise" runat="server" /></td></tr></table>
    <table id="tblatmreplenishment" runat="server"><tr><td>Date</td><td><uc1:DatePicker ID="dtpatmreplenishment" runat="server" /></td></tr></table>
    <table id="tblSpanSettl" runat="server">
        <tr><td>Settlement Date</td><td><uc1:DatePicker ID="dtpSpanSettl" runat="server" /></td>
            <td>Channel</td><td>
            <asp:DropDownList ID="ddlChannelSettl" runat="server">
                <asp:ListItem Value="1" Text="ATM" />
                <asp:ListItem Value="2" Text="POS" />
            </asp:DropDownList></td></tr>
    </table>
    <table id="tblMDSRecon" runat="server"><tr><td>Date</td><td><uc1:DatePicker ID="dtpMDSRecon" runat="server" /></td></tr></table>
    <table id="tblMDSReconNet" runat="server"><tr><td></td></tr></table>
    <table id="tblAMEX" runat="server"><tr><td></td></tr></table>
    <table id="tblGCC" runat="server"><tr><td></td></tr></table>
    <table id="tblATMRecon" runat="server"><tr><td>Date</td><td><uc1:DatePicker ID="dtpATMRecon" runat="server" /></td></tr></table>
    <table id="tblFalseReversal" runat="server">
        <tr><td>From Date</td><td><uc1:DatePicker ID="dtpFromFalseReversal" runat="server" /></td>
            <td>To Date</td><td><uc1:DatePicker ID="dtptoFalseReversal" runat="server" /></td></tr>
    </table>
    <table id="tblBTLTLFSummary" runat="server">
        <tr><td>From Date</td><td><uc1:DatePicker ID="dtpFromBTLTLFSummary" runat="server" /></td>
            <td>To Date</td><td><uc1:DatePicker ID="dtpToBTLTLFSummary" runat="server" /></td></tr>
        <tr><td colspan="4">
            <asp:RadioButton ID="rdbATMBTLTLFSummary" runat="server" GroupName="bts" Text="ATM" Checked="true" />
            <asp:RadioButton ID="rdbPOSBTLTLFSummary" runat="server" GroupName="bts" Text="POS" />
            <asp:RadioButton ID="rdbEcomBTLTLFSummary" runat="server" GroupName="bts" Text="E-Commerce" /></td></tr>
    </table>
    <table id="TBLBTLTLFDETAIL" runat="server">
        <tr><td>From Date</td><td><uc1:DatePicker ID="dtpFrombtltlfdetail" runat="server" /></td>
            <td>To Date</td><td><uc1:DatePicker ID="dtpTobtltlfdetail" runat="server" /></td></tr>
        <tr><td>ATM Acquirer</td><td><asp:RadioButton ID="rdbatmacqbtl" runat="server" GroupName="btd" Text="BTL" Checked="true" /><asp:RadioButton ID="rdbatmacqtlf" runat="server" GroupName="btd" Text="TLF" /></td>
            <td>ATM Issuer</td><td><asp:RadioButton ID="rdbatmissbtl" runat="server" GroupName="btd" Text="BTL" /><asp:RadioButton ID="rdbatmisstlf" runat="server" GroupName="btd" Text="TLF" /></td></tr>
        <tr><td>POS Acquirer</td><td><asp:RadioButton ID="rdbposacqbtal" runat="server" GroupName="btd" Text="BTL" /><asp:RadioButton ID="rdbposacqtlf" runat="server" GroupName="btd" Text="TLF" /></td>
            <td>POS Issuer</td><td><asp:RadioButton ID="rdbposissbtal" runat="server" GroupName="btd" Text="BTL" /><asp:RadioButton ID="rdbposisstlf" runat="server" GroupName="btd" Text="TLF" /></td></tr>
        <tr><td>E-Commerce Acquirer</td><td><asp:RadioButton ID="rdbEcomacqbtal" runat="server" GroupName="btd" Text="BTL" /><asp:RadioButton ID="rdbEcomacqtlf" runat="server" GroupName="btd" Text="TLF" /></td>
            <td>E-Commerce Issuer</td><td><asp:RadioButton ID="rdbEcomissbtal" runat="server" GroupName="btd" Text="BTL" /><asp:RadioButton ID="rdbEcomisstlf" runat="server" GroupName="btd" Text="TLF" /></td></tr>
    </table>
    <table id="tblReplenishment" runat="server">
        <tr><td>From Date</td><td><uc1:DatePicker ID="dtpReplFromDate" runat="server" /></td>
            <td>To Date</td><td><uc1:DatePicker ID="dtpReplToDate" runat="server" /></td></tr>
    </table>
    <table id="tbl_tranDetailRpt" runat="server">
        <tr><td colspan="4">
            <asp:RadioButton ID="rd_Settl_tranDetailRpt" runat="server" GroupName="trd" Text="Settlement (Master)" Checked="true" />
            <asp:RadioButton ID="rd_Channel_tranDetailRpt" runat="server" GroupName="trd" Text="Switch (Channel)" /></td></tr>
        <tr><td>Event</td><td><asp:DropDownList ID="ddlEvent_tranDetailRpt" runat="server" DataTextField="re_name" DataValueField="re_code" /></td></tr>
        <tr><td>Card No.</td><td><asp:TextBox ID="txt_CardNo_tranDetailRpt" runat="server" /></td>
            <td>Terminal ID</td><td><asp:TextBox ID="txt_TerminalID_tranDetailRpt" runat="server" /></td></tr>
        <tr><td>RRN</td><td><asp:TextBox ID="txt_RRN_tranDetailRpt" runat="server" /></td></tr>
        <tr><td>From Date</td><td><uc1:DatePicker ID="dt_tranDetailRpt_from" runat="server" /></td>
            <td>To Date</td><td><uc1:DatePicker ID="dt_tranDetailRpt_to" runat="server" /></td></tr>
    </table>
    <table id="tblCoinDep" runat="server">
        <tr><td>Date</td><td><uc1:DatePicker ID="dtTranCoin" runat="server" /></td>
            <td>Terminal Number</td><td><asp:TextBox ID="txtAtmNoCoin" runat="server" /></td></tr>
    </table>
    <asp:Button ID="btnSearch" runat="server" Text="Search" OnClick="btnSearch_Click" />
    <asp:Label ID="lblError" runat="server" ForeColor="Red" />
</asp:Content>
