<%@ Control Language="C#" Inherits="UserControls_BMenu" %>
<ul class="menu">
    <li>Home<ul>
        <li><a runat="server" href="~/Business/Default.aspx">Home</a></li>
    </ul></li>
    <li>Security administration<ul>
        <li><a runat="server" href="~/Security/Users.aspx">Users</a></li>
        <li><a runat="server" href="~/Security/Groups.aspx">Groups</a></li>
        <li><a runat="server" href="~/Security/Pages.aspx">Pages</a></li>
        <li><a runat="server" href="~/Security/SecurityReports.aspx">SecurityReports</a></li>
        <li><a runat="server" href="~/Business/SetParam.aspx">SetParam</a></li>
        <li><a runat="server" href="~/Admin/sysparams.aspx">sysparams</a></li>
    </ul></li>
    <li>ATM and branches<ul>
        <li><a runat="server" href="~/Business/ATM.aspx">ATM</a></li>
        <li><a runat="server" href="~/Business/ATMCashReconS.aspx">ATMCashReconS</a></li>
        <li><a runat="server" href="~/Business/ManageBranch.aspx">ManageBranch</a></li>
        <li><a runat="server" href="~/Business/ATM_Jard.aspx">ATM_Jard</a></li>
    </ul></li>
    <li>Replenishment and GL entries<ul>
        <li><a runat="server" href="~/Business/Repl_1.aspx">Repl_1</a></li>
        <li><a runat="server" href="~/Business/Repl_2.aspx">Repl_2</a></li>
        <li><a runat="server" href="~/Business/ManualGLEntry.aspx">ManualGLEntry</a></li>
        <li><a runat="server" href="~/Business/GLSetup.aspx">GLSetup</a></li>
        <li><a runat="server" href="~/Business/GLS.aspx">GLS</a></li>
        <li><a runat="server" href="~/Business/GLS1.aspx">GLS1</a></li>
    </ul></li>
    <li>GL posting and maker-checker<ul>
        <li><a runat="server" href="~/Business/GLPosting.aspx">GLPosting</a></li>
        <li><a runat="server" href="~/Business/GENERATE_GL_FILES.aspx">GENERATE_GL_FILES</a></li>
        <li><a runat="server" href="~/Business/GENERATE_GATEWAY.aspx">GENERATE_GATEWAY</a></li>
        <li><a runat="server" href="~/Business/T24Setttl.aspx">T24Setttl</a></li>
        <li><a runat="server" href="~/Business/Checker.aspx">Checker</a></li>
    </ul></li>
    <li>SAMA daily and monthly settlement<ul>
        <li><a runat="server" href="~/Business/DailySettlement.aspx">DailySettlement</a></li>
        <li><a runat="server" href="~/Business/DailySettlementGCC.aspx">DailySettlementGCC</a></li>
        <li><a runat="server" href="~/Business/DiscoveryDailySettlement.aspx">DiscoveryDailySettlement</a></li>
        <li><a runat="server" href="~/Business/MonthlySettlement.aspx">MonthlySettlement</a></li>
    </ul></li>
    <li>Card-scheme settlement and billing<ul>
        <li><a runat="server" href="~/Business/SettlSearch.aspx?cs=Visa">Visa Settlement</a></li>
        <li><a runat="server" href="~/Business/SettlSearch.aspx?cs=Amex">Amex Settlement</a></li>
        <li><a runat="server" href="~/Business/SettlSearch.aspx?cs=MCacq">MCacq Settlement</a></li>
        <li><a runat="server" href="~/Business/SettlSearch.aspx?cs=Maestro">Maestro Settlement</a></li>
        <li><a runat="server" href="~/Business/VisaSettlSearch.aspx">VisaSettlSearch</a></li>
        <li><a runat="server" href="~/Business/CSBilling.aspx">CSBilling</a></li>
        <li><a runat="server" href="~/Business/UpdateVisaBilling.aspx">UpdateVisaBilling</a></li>
    </ul></li>
    <li>Jobs, loading and monitoring<ul>
        <li><a runat="server" href="~/Business/Monitor.aspx">Monitor</a></li>
        <li><a runat="server" href="~/Business/MonitorRecon.aspx">MonitorRecon</a></li>
        <li><a runat="server" href="~/Business/MonitorHistory.aspx">MonitorHistory</a></li>
        <li><a runat="server" href="~/Business/EJHistory.aspx">EJHistory</a></li>
        <li><a runat="server" href="~/Business/FLS.aspx">FLS</a></li>
        <li><a runat="server" href="~/Business/RECONS.aspx">RECONS</a></li>
        <li><a runat="server" href="~/Business/Archive.aspx">Archive</a></li>
        <li><a runat="server" href="~/POS/POSMonitor.aspx">POSMonitor</a></li>
    </ul></li>
    <li>Report launchers<ul>
        <li><a runat="server" href="~/Business/ReconResult.aspx">ReconResult</a></li>
        <li><a runat="server" href="~/POS/ReconResult.aspx">ReconResult</a></li>
        <li><a runat="server" href="~/POS/Slip.aspx">Slip</a></li>
        <li><a runat="server" href="~/POS/SpanExtractor.aspx">SpanExtractor</a></li>
    </ul></li>
    <li>Merchants<ul>
        <li><a runat="server" href="~/Admin/merchantMain.aspx">merchantMain</a></li>
        <li><a runat="server" href="~/Business/AddMerchant.aspx">AddMerchant</a></li>
        <li><a runat="server" href="~/POS/MerchantSettle.aspx">MerchantSettle</a></li>
    </ul></li>
    <li>Claims<ul>
        <li><a runat="server" href="~/POS/ClaimsATM.aspx">ClaimsATM</a></li>
        <li><a runat="server" href="~/POS/ClaimHistory.aspx">ClaimHistory</a></li>
        <li><a runat="server" href="~/POS/ClaimsSummary.aspx">ClaimsSummary</a></li>
        <li><a runat="server" href="~/Business/AutomaticClaims.aspx">AutomaticClaims</a></li>
        <li><a runat="server" href="~/CPS/MD5.aspx">MD5</a></li>
    </ul></li>
    <li><a runat="server" href="~/UserControls/LOVExample.aspx">Card Lookup</a></li>
</ul>
