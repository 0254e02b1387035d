<%@ Page Language="C#" MasterPageFile="~/MasterPages/NoMenuNoSecurity.master" CodeFile="~/007_Security/src/Security/Banner/ErrorPage.aspx.cs" Inherits="ErrorPage" Title="Error" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <p>An error happened while processing your request.</p>
    <asp:Button ID="btn_agree" runat="server" Text="Back to Home" OnClick="btn_agree_Click" />
</asp:Content>
