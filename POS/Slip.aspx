<%@ Page Language="C#" MasterPageFile="~/MasterPages/Main.master" CodeFile="~/012_UI/src/UI/Business/POS_Slip.aspx.cs" Inherits="POS_Slip" Title="Pay Slip" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>Pay Slip</h3>
    <table>
        <tr><td>Merchant Name</td><td><asp:TextBox ID="txtMerchantName" runat="server" />
            <asp:RequiredFieldValidator ID="rfvMerchantName" runat="server" ControlToValidate="txtMerchantName" ErrorMessage="please enter the merchant name" Display="Dynamic" /></td></tr>
        <tr><td>Claim ID</td><td><asp:TextBox ID="txtClaimID" runat="server" /></td></tr>
        <tr><td>ATTN</td><td><asp:TextBox ID="txtATTN" runat="server" /></td></tr>
        <tr><td>Account No.</td><td><asp:TextBox ID="txtAccountNo" runat="server" />
            <asp:RequiredFieldValidator ID="rfvAccountNo" runat="server" ControlToValidate="txtAccountNo" ErrorMessage="please enter the account number" Display="Dynamic" /></td></tr>
    </table>
    <asp:Button ID="btnSearch" runat="server" Text="Print" OnClick="btnSearch_Click" />
    <asp:Button ID="btnCancel" runat="server" Text="Cancel" OnClick="btnCancel_Click" CausesValidation="false" />
</asp:Content>
