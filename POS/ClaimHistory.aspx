<%@ Page Language="C#" MasterPageFile="~/MasterPages/Main.master" CodeFile="~/012_UI/src/POS_ClaimHistory.aspx.cs" Inherits="POS_ClaimHistory" Title="Claim History" %>
<%@ Register Src="~/UserControls/DatePicker.ascx" TagName="DatePicker" TagPrefix="uc1" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>Claim History</h3>
    <table>
        <tr><td colspan="4">
            <asp:RadioButton ID="rdATM" runat="server" GroupName="product" Text="ATM" Checked="true" AutoPostBack="true" OnCheckedChanged="rdATM_CheckedChanged" />
            <asp:RadioButton ID="rdPOS" runat="server" GroupName="product" Text="POS" AutoPostBack="true" OnCheckedChanged="rdPOS_CheckedChanged" /></td></tr>
        <tr><td>Claim ID</td><td><asp:TextBox ID="txtClaimID" runat="server" /></td>
            <td>Card Number</td><td><asp:TextBox ID="txtCardNumber" runat="server" /></td></tr>
        <tr><td>Transaction Date</td><td><uc1:DatePicker ID="dtTranDate" runat="server" /></td>
            <td>Claim Status</td><td><asp:DropDownList ID="ddlClaimType" runat="server" DataTextField="status_desc" DataValueField="status_code" /></td></tr>
        <tr><td>RRN</td><td><asp:TextBox ID="txtReference" runat="server" /></td><td></td><td></td></tr>
        <tr id="rowATM" runat="server"><td>ATM No.</td><td><asp:TextBox ID="txtATMNo" runat="server" /></td><td></td><td></td></tr>
        <tr id="rowPOS" runat="server"><td>Terminal ID</td><td><asp:TextBox ID="txtTermID" runat="server" /></td>
            <td>Retailer ID</td><td><asp:TextBox ID="txtRetailerID" runat="server" /></td></tr>
        <tr id="rowPOS2" runat="server"><td>Merchant Card Number</td><td><asp:TextBox ID="txtCardPOS" runat="server" /></td><td></td><td></td></tr>
    </table>
    <asp:Button ID="btnSearch" runat="server" Text="Search" OnClick="btnSearch_Click" />
    <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" DataKeyNames="claim_id"
        OnRowCommand="GridView1_RowCommand" OnRowCreated="GridView1_RowCreated">
        <Columns>
            <asp:ButtonField CommandName="v" Text="View" />
            <asp:BoundField DataField="claim_id" HeaderText="Claim ID" />
            <asp:BoundField DataField="org_claim_id" HeaderText="SAMA Claim ID" />
            <asp:BoundField DataField="card_number" HeaderText="Card Number" />
            <asp:BoundField DataField="tran_date" HeaderText="Tran. Date" />
            <asp:BoundField DataField="term_id" HeaderText="Terminal" />
            <asp:BoundField DataField="claim_amount" HeaderText="Claim Amount" />
            <asp:BoundField DataField="rrn" HeaderText="RRN" />
            <asp:BoundField DataField="status_desc" HeaderText="Status" />
            <asp:BoundField DataField="sama_status_desc" HeaderText="SAMA Status" />
            <asp:BoundField DataField="modified_by" HeaderText="Modified By" />
            <asp:BoundField DataField="amend_date" HeaderText="Amendment Date" />
        </Columns>
    </asp:GridView>
    Page <asp:DropDownList ID="ddlPages" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlPages_SelectedIndexChanged" />
    <asp:Panel ID="pnlClaim" runat="server" Visible="false">
        <h4>Claim Details (changed values greyed)</h4>
        <table>
            <tr><td>Claim ID</td><td><asp:Label ID="lblClaim" runat="server" /></td><td><asp:Label ID="lblSamaClaimId1" runat="server" Text="SAMA Claim ID" /></td><td><asp:Label ID="lblSamaClaimId" runat="server" /></td></tr>
            <tr><td>Parent Claim ID</td><td><asp:Label ID="lblParentClaimID" runat="server" /></td><td><asp:Label ID="lblClaimStatus1" runat="server" Text="Claim Status" /></td><td><asp:Label ID="lblClaimStatus" runat="server" /></td></tr>
            <tr><td><asp:Label ID="lblSAMAStatus1" runat="server" Text="SAMA Status" /></td><td><asp:Label ID="lblSAMAStatus" runat="server" /></td><td>Last Amended By</td><td><asp:Label ID="lblLastAmendmentDate" runat="server" /></td></tr>
            <tr><td>Product</td><td><asp:Label ID="lblProduct" runat="server" /></td><td>Event</td><td><asp:Label ID="lblEventCode" runat="server" /></td></tr>
            <tr><td>Claim Source</td><td><asp:Label ID="lblClaimSource" runat="server" /></td><td><asp:Label ID="lblClaimType1" runat="server" Text="Claim Type" /></td><td><asp:Label ID="lblClaimType" runat="server" /></td></tr>
            <tr><td>Claim Currency</td><td><asp:Label ID="lblClaimCurrency" runat="server" /></td><td><asp:Label ID="lblClaimAmount1" runat="server" Text="Claim Amount" /></td><td><asp:Label ID="lblClaimAmount" runat="server" /></td></tr>
            <tr><td>Client Number</td><td><asp:Label ID="lblClientNumber" runat="server" /></td><td>Card Number</td><td><asp:Label ID="lblCardNo" runat="server" /></td></tr>
            <tr><td>Transaction Date</td><td><asp:Label ID="lblTransactionDate" runat="server" /></td><td>Transaction Time</td><td><asp:Label ID="lblTransactionTime" runat="server" /></td></tr>
            <tr><td>Terminal ID</td><td><asp:Label ID="lblTerminalID" runat="server" /></td><td>Transaction Currency</td><td><asp:Label ID="lblTransactionCurrency" runat="server" /></td></tr>
            <tr><td><asp:Label ID="lblTransactionAmount1" runat="server" Text="Transaction Amount" /></td><td><asp:Label ID="lblTransactionAmount" runat="server" /></td><td>Process Code</td><td><asp:Label ID="lblProcessCode" runat="server" /></td></tr>
            <tr><td>Trace ID</td><td><asp:Label ID="lblTraceID" runat="server" /></td><td>Authorization Code</td><td><asp:Label ID="lblAuthorizationCode" runat="server" /></td></tr>
            <tr><td>RRN</td><td><asp:Label ID="lbl_RRN" runat="server" /></td><td>Financial Flag</td><td><asp:Label ID="lblFinancialFlag" runat="server" /></td></tr>
            <tr><td><asp:Label ID="lblSAMAFileID1" runat="server" Text="SAMA File ID" /></td><td><asp:Label ID="lblSAMAFileID" runat="server" /></td><td><asp:Label ID="lblOnUsFileID1" runat="server" Text="On-Us File ID" /></td><td><asp:Label ID="lblOnUsFileID" runat="server" /></td></tr>
            <tr><td>Issuer Bank</td><td><asp:Label ID="lblIssuerBank" runat="server" /></td><td>Acquirer Bank</td><td><asp:Label ID="lblAcquirerBank" runat="server" /></td></tr>
            <tr><td><asp:Label ID="lblMessageText1" runat="server" Text="Message Text" /></td><td><asp:Label ID="lblMessageText" runat="server" /></td><td><asp:Label ID="lblNoteText1" runat="server" Text="Note Text" /></td><td><asp:Label ID="lblNoteText" runat="server" /></td></tr>
            <tr><td><asp:Label ID="lblFromAccount1" runat="server" Text="From Account" /></td><td><asp:Label ID="lblFromAccount" runat="server" /></td><td><asp:Label ID="lblToAccount1" runat="server" Text="To Account" /></td><td><asp:Label ID="lblToAccount" runat="server" /></td></tr>
            <tr><td><asp:Label ID="lblNewRRN1" runat="server" Text="New RRN" /></td><td><asp:Label ID="lblNewRRN" runat="server" /></td><td><asp:Label ID="lblCreditIssuer1" runat="server" Text="Credit Issuer" /></td><td><asp:Label ID="lblCreditIssuer" runat="server" /></td></tr>
            <tr><td><asp:Label ID="lblCreditAcquirer1" runat="server" Text="Credit Acquirer" /></td><td><asp:Label ID="lblCreditAquirer" runat="server" /></td><td><asp:Label ID="lblDebitIssuer1" runat="server" Text="Debit Issuer" /></td><td><asp:Label ID="lblDebitIssuer" runat="server" /></td></tr>
            <tr><td><asp:Label ID="lblDebitAcquirer1" runat="server" Text="Debit Acquirer" /></td><td><asp:Label ID="lblDebitAcquirer" runat="server" /></td></tr>
        </table>
        <asp:Button ID="btnCancel" runat="server" Text="Close" OnClick="btnCancel_Click" />
    </asp:Panel>
</asp:Content>
