<%@ Page Language="C#" MasterPageFile="~/MasterPages/Main.master" Inherits="Business_GLPosting" Title="GL Posting" %>
<%@ Register Src="~/UserControls/DatePicker.ascx" TagName="DatePicker" TagPrefix="uc" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>GL Posting</h3>
    <table>
        <tr>
            <td colspan="4">
                <asp:RadioButton ID="rdEvent" runat="server" GroupName="mode" Text="Event" AutoPostBack="true" OnCheckedChanged="rdEvent_CheckedChanged" />
                <asp:RadioButton ID="rdChannel" runat="server" GroupName="mode" Text="Channel" AutoPostBack="true" OnCheckedChanged="rdChannel_CheckedChanged" />
                <asp:RadioButton ID="rdATM" runat="server" GroupName="mode" Text="ATM" AutoPostBack="true" OnCheckedChanged="rdATM_CheckedChanged" />
                <asp:RadioButton ID="rdPOSSET" runat="server" GroupName="mode" Text="POS Settlement" AutoPostBack="true" OnCheckedChanged="rdPOSSET_CheckedChanged" />
                <asp:RadioButton ID="rdClaims" runat="server" GroupName="mode" Text="Claims" Checked="true" AutoPostBack="true" OnCheckedChanged="rdClaims_CheckedChanged" />
                <asp:RadioButton ID="rdCSSett" runat="server" GroupName="mode" Text="Card Scheme Settlement" AutoPostBack="true" OnCheckedChanged="rdCS_Sett_CheckedChanged" />
            </td>
        </tr>
        <tr id="CSRow" runat="server">
            <td>Card Scheme</td>
            <td colspan="3">
                <asp:RadioButton ID="rdVisaSett" runat="server" GroupName="cs" Text="Visa" AutoPostBack="true" OnCheckedChanged="rdcsGrp_CheckedChanged" />
                <asp:RadioButton ID="rdAmexSett" runat="server" GroupName="cs" Text="Amex" AutoPostBack="true" OnCheckedChanged="rdcsGrp_CheckedChanged" />
                <asp:RadioButton ID="rdMcAcq" runat="server" GroupName="cs" Text="MC Acquiring" AutoPostBack="true" OnCheckedChanged="rdcsGrp_CheckedChanged" />
                <asp:RadioButton ID="rdMaestro" runat="server" GroupName="cs" Text="Maestro" AutoPostBack="true" OnCheckedChanged="rdcsGrp_CheckedChanged" />
                <asp:RadioButton ID="rdDiscover" runat="server" GroupName="cs" Text="Discover" AutoPostBack="true" OnCheckedChanged="rdcsGrp_CheckedChanged" />
                <asp:RadioButton ID="rdMadaMonthly" runat="server" GroupName="cs" Text="Mada Monthly" AutoPostBack="true" OnCheckedChanged="rdcsGrp_CheckedChanged" />
                <asp:RadioButton ID="rdCSBilling" runat="server" GroupName="cs" Text="CS Billing" AutoPostBack="true" OnCheckedChanged="rdCSBilling_CheckedChanged" />
            </td>
        </tr>
        <tr id="productRow" runat="server">
            <td>Product</td><td><asp:DropDownList ID="ddlProducts" runat="server" DataTextField="product_name" DataValueField="product_id" /></td>
            <td>Currency</td><td><asp:DropDownList ID="ddlCurrency" runat="server" DataTextField="curr_name" DataValueField="curr_name" /></td>
        </tr>
        <tr id="eventsRow" runat="server">
            <td>Event</td><td><asp:DropDownList ID="ddlEvents" runat="server" DataTextField="re_name" DataValueField="re_code" AutoPostBack="true" OnSelectedIndexChanged="ddlEvents_SelectedIndexChanged" /></td>
            <td>Channel Type</td><td><asp:DropDownList ID="ddlType" runat="server" DataTextField="ch_type_name" DataValueField="ch_type" /></td>
        </tr>
        <tr id="channelsRow" runat="server">
            <td>Channel</td><td colspan="3"><asp:DropDownList ID="ddlChannels" runat="server" DataTextField="rc_name" DataValueField="rc_code" AutoPostBack="true" OnSelectedIndexChanged="ddlChannels_SelectedIndexChanged" /></td>
        </tr>
        <tr id="AccTypeRow" runat="server">
            <td>Account Type</td><td colspan="3"><asp:DropDownList ID="ddlAccType" runat="server" DataTextField="acct_type_name" DataValueField="acct_type" /></td>
        </tr>
        <tr id="BranchRow" runat="server">
            <td>Branch</td><td colspan="3"><asp:DropDownList ID="ddlBranch" runat="server" DataTextField="branch_name" DataValueField="branch_code" /></td>
        </tr>
        <tr id="ATMTypeRow" runat="server">
            <td>ATM Type</td><td colspan="3"><asp:DropDownList ID="ddlATMType" runat="server" DataTextField="type_name" DataValueField="type_code" /></td>
        </tr>
        <tr id="ATMNoRow" runat="server">
            <td>ATM Number</td><td colspan="3"><asp:TextBox ID="txtATMnumber" runat="server" MaxLength="4" /></td>
        </tr>
        <tr id="POSRow" runat="server">
            <td>Client No.</td><td><asp:TextBox ID="txtClientNo" runat="server" /></td>
            <td>Terminal ID</td><td><asp:TextBox ID="txtTerminalID" runat="server" /></td>
        </tr>
        <tr id="ClaimRow" runat="server">
            <td>Card No.</td><td><asp:TextBox ID="txtCardNo" runat="server" /></td>
            <td>Trace ID</td><td><asp:TextBox ID="txtTraceID" runat="server" /></td>
            <td>Claim ID</td><td><asp:TextBox ID="txtClaimID" runat="server" /></td>
        </tr>
        <tr id="ClaimRow2" runat="server">
            <td>Claim Source</td>
            <td colspan="3">
                <asp:RadioButton ID="rdATMClaim" runat="server" GroupName="claimsrc" Text="ATM" Checked="true" />
                <asp:RadioButton ID="rdPOSClaim" runat="server" GroupName="claimsrc" Text="POS" />
                <asp:RadioButton ID="rdECOMClaim" runat="server" GroupName="claimsrc" Text="E-Commerce" />
            </td>
        </tr>
        <tr id="ClaimSamaApprovedRow" runat="server">
            <td colspan="4"><asp:CheckBox ID="chkSamaApproved" runat="server" Text="SAMA Approved" /></td>
        </tr>
        <tr>
            <td colspan="4">
                <asp:CheckBox ID="chkApproved" runat="server" Text="Approved" />
                <asp:CheckBox ID="chkPosted" runat="server" Text="Posted" />
                <asp:CheckBox ID="chkDeclined" runat="server" Text="Declined" />
            </td>
        </tr>
        <tr>
            <td><asp:Label ID="lbl_Date" runat="server" Text="Date" /></td>
            <td colspan="3"><uc:DatePicker ID="DatePicker1" runat="server" /></td>
        </tr>
        <tr>
            <td colspan="4">
                <asp:Button ID="Button1" runat="server" Text="Search" OnClick="Button1_Click" />
                <asp:Button ID="BtnPostSelClaim" runat="server" Text="Post Selected" OnClick="BtnSelectedApproved_Click" />
            </td>
        </tr>
    </table>
    <asp:Label ID="lblError" runat="server" ForeColor="Red" />
    <asp:Panel ID="pnlResult" runat="server">
        <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" DataKeyNames="gpe_code"
            OnRowCommand="GridView1_RowCommand" OnRowCreated="GridView1_RowCreated" OnSelectedIndexChanged="GridView1_SelectedIndexChanged">
            <Columns>
                <asp:TemplateField HeaderText="Select"><ItemTemplate><asp:CheckBox ID="chkRow" runat="server" /></ItemTemplate></asp:TemplateField>
                <asp:BoundField DataField="recon_date" HeaderText="Recon Date" />
                <asp:BoundField DataField="md" HeaderText="MD" />
                <asp:BoundField DataField="account" HeaderText="Account" />
                <asp:BoundField DataField="entry_name" HeaderText="Event / Channel" />
                <asp:BoundField DataField="atm_no" HeaderText="ATM" />
                <asp:BoundField DataField="gl_type" HeaderText="GL Type" />
                <asp:BoundField DataField="posted" HeaderText="Posted" />
                <asp:BoundField DataField="approved" HeaderText="Approved" />
                <asp:BoundField DataField="declined" HeaderText="Declined" />
                <asp:BoundField DataField="amount" HeaderText="Amount" />
                <asp:BoundField DataField="ch_type_name" HeaderText="Channel Type" />
                <asp:BoundField DataField="re_name" HeaderText="Event" />
                <asp:ButtonField CommandName="v" Text="Details" />
                <asp:ButtonField CommandName="a" Text="Approve" />
                <asp:ButtonField CommandName="r" Text="Reset" />
                <asp:ButtonField CommandName="print" Text="Print" />
                <asp:ButtonField CommandName="d" Text="Decline" />
                <asp:BoundField DataField="tx_amount" HeaderText="TX" />
                <asp:BoundField DataField="fees" HeaderText="Fees" />
                <asp:BoundField DataField="atm_fees" HeaderText="ATM Fees" />
                <asp:BoundField DataField="rv" HeaderText="RV" />
                <asp:BoundField DataField="sale_load" HeaderText="Sale Load" />
                <asp:BoundField DataField="atm_cash" HeaderText="ATM Cash" />
                <asp:BoundField DataField="claim_amount" HeaderText="Claim Amount" />
                <asp:BoundField DataField="cb_timer_fees" HeaderText="CB Timer Fees" />
                <asp:BoundField DataField="cb_timer_vat" HeaderText="CB Timer VAT" />
                <asp:BoundField DataField="net_fees" HeaderText="Net Fees" />
                <asp:BoundField DataField="vat" HeaderText="VAT" />
                <asp:BoundField DataField="tax" HeaderText="Tax" />
                <asp:BoundField DataField="settle_acct" HeaderText="Settlement Account" />
                <asp:BoundField DataField="post_status" HeaderText="Post Status" />
                <asp:ButtonField CommandName="p" Text="Post" />
                <asp:BoundField DataField="gl_desc" HeaderText="GL Description" />
                <asp:BoundField DataField="adj_timer_fees" HeaderText="Adj Timer Fees" />
                <asp:BoundField DataField="approved_on" HeaderText="Approved On" />
                <asp:BoundField DataField="posting_card_no" HeaderText="Card" />
                <asp:BoundField DataField="uniq_id" HeaderText="Unique ID" />
                <asp:BoundField DataField="mw_resp" HeaderText="MW Response" />
                <asp:BoundField DataField="sar_amount" HeaderText="SAR Amount" />
                <asp:BoundField DataField="dr_currency" HeaderText="Dr Currency" />
                <asp:BoundField DataField="cr_currency" HeaderText="Cr Currency" />
            </Columns>
        </asp:GridView>
        Page <asp:DropDownList ID="ddlPages" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlPages_SelectedIndexChanged" />
        <asp:Button ID="btnApproveAll" runat="server" Text="Approve All" OnClick="btnApproveAll_Click" />
        <asp:Button ID="btnPostAll" runat="server" Text="Post All" OnClick="btnPostAll_Click" />
        <asp:Button ID="btnGenReport" runat="server" Text="GL Report" OnClick="btnGenReport_Click" />
    </asp:Panel>
    <asp:Panel ID="pnlControls" runat="server">
        <h4>GL Entry Details</h4>
        <table>
            <tr><td>Recon</td><td><asp:Label ID="Label12" runat="server" /></td><td>MD</td><td><asp:Label ID="Label11" runat="server" /></td></tr>
            <tr><td>Account</td><td><asp:Label ID="Label3" runat="server" /></td><td>Settlement Account</td><td><asp:Label ID="Label4" runat="server" /></td></tr>
            <tr id="cashaccrow" runat="server"><td>Cash Account</td><td colspan="3"><asp:Label ID="lblCashAcc" runat="server" /></td></tr>
            <tr><td>GL Type</td><td><asp:Label ID="Label15" runat="server" /></td><td>Adj Timer Fees</td><td><asp:Label ID="Label21" runat="server" /></td></tr>
            <tr><td>Posted</td><td><asp:Label ID="Label5" runat="server" /></td><td>Approved</td><td><asp:Label ID="Label7" runat="server" /></td></tr>
            <tr><td>Declined</td><td><asp:Label ID="Label16" runat="server" /></td><td>Amount</td><td><asp:Label ID="Label9" runat="server" /></td></tr>
            <tr><td>SAR Amount</td><td><asp:Label ID="lblSarAmount" runat="server" /></td><td>TX</td><td><asp:Label ID="Label1" runat="server" /></td></tr>
            <tr><td>Fees</td><td><asp:Label ID="Label2" runat="server" /></td><td>ATM Fees</td><td><asp:Label ID="Label6" runat="server" /></td></tr>
            <tr><td>RV</td><td><asp:Label ID="Label8" runat="server" /></td><td>Sale Load</td><td><asp:Label ID="Label10" runat="server" /></td></tr>
            <tr><td>CB Timer Fees</td><td><asp:Label ID="Label17" runat="server" /></td><td>CB Timer VAT</td><td><asp:Label ID="Label14" runat="server" /></td></tr>
            <tr><td>Net Fees</td><td><asp:Label ID="Label13" runat="server" /></td><td>VAT</td><td><asp:Label ID="Label18" runat="server" /></td></tr>
            <tr><td>Tax</td><td><asp:Label ID="Label19" runat="server" /></td><td>Adj Amount</td><td><asp:Label ID="Label20" runat="server" /></td></tr>
            <tr><td>MW Response</td><td colspan="3"><asp:Label ID="lbl_MW_Resp" runat="server" /></td></tr>
        </table>
        <asp:Button ID="btnCancel" runat="server" Text="Close" OnClick="btnCancel_Click" />
        <asp:Button ID="btnPrint" runat="server" Text="Print" OnClientClick="window.print(); return false;" />
    </asp:Panel>
    <asp:Panel ID="pnlPost" runat="server">
        <h4>Post GL Entry <asp:Label ID="lblGLType" runat="server" /></h4>
        <table>
            <tr><td>Amount</td><td><asp:TextBox ID="txtAmount" runat="server" ReadOnly="true" /></td><td>SAR Amount</td><td><asp:TextBox ID="txtAmountSAR" runat="server" ReadOnly="true" /></td></tr>
            <tr><td>Debit Account</td><td><asp:TextBox ID="txtAccount" runat="server" /></td><td>Credit Account</td><td><asp:TextBox ID="txtSettlementAcc" runat="server" /></td></tr>
            <tr><td>Debit Currency</td><td><asp:TextBox ID="txtDrCurrency" runat="server" /></td><td>Credit Currency</td><td><asp:TextBox ID="txtCrCuurency" runat="server" /></td></tr>
            <tr><td><asp:Label ID="lbl_Card" runat="server" Text="Card Number" /></td><td colspan="3"><asp:TextBox ID="txtPostingCardNumber" runat="server" /></td></tr>
            <tr><td>Description</td><td colspan="3"><asp:TextBox ID="txtGLDesc" runat="server" Width="400" /></td></tr>
        </table>
        <asp:Button ID="btnSavePost" runat="server" Text="Post" OnClick="btnSavePost_Click" />
        <asp:Button ID="btnCancelPost" runat="server" Text="Cancel" OnClick="btnCancelPost_Click" />
    </asp:Panel>
</asp:Content>
