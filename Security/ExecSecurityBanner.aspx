<%@ Page Language="C#" MasterPageFile="~/MasterPages/NoMenuNoSecurity.master" CodeFile="~/007_Security/src/Security/Banner/ExecSecurityBanner.aspx.cs" Inherits="Security_ExecSecurityBanner" Title="Security Banner" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <p>This is a Controlled Access Application and only Authorized Users are Permitted. By continuing to use or access
       this application, you signify that you are an authorized user and consent to monitoring.</p>
    <asp:Button ID="btn_agree" runat="server" Text="I Agree" OnClick="btn_agree_Click" />
</asp:Content>
