<%@ Page Language="C#" MasterPageFile="~/MasterPages/NoMenuNoSecurity.master" CodeFile="~/003_02c2ee8d9d1f4ce19a250f7c5cc10b8e/src/UI/Security/LoginPage.aspx.cs" Inherits="Security_LoginPage" Title="Login" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <table>
        <tr id="rowuser" runat="server"><td>User ID</td><td><asp:TextBox ID="txtUserID" runat="server" /></td></tr>
        <tr id="rowpass" runat="server"><td>Password</td><td><asp:TextBox ID="txtPass1" runat="server" TextMode="Password" /></td></tr>
        <tr><td>Mode</td><td>
            <asp:RadioButton ID="rdLive" runat="server" GroupName="mode" Text="Live" Checked="true" />
            <asp:RadioButton ID="rdArchive" runat="server" GroupName="mode" Text="Archive" />
        </td></tr>
        <tr id="loginbutton" runat="server"><td></td><td><asp:Button ID="btnLogin" runat="server" Text="Login" OnClick="btnLogin_Click" /></td></tr>
    </table>
    <asp:Label ID="lblError" runat="server" ForeColor="Red" />
    <asp:HyperLink ID="HyperLink1" runat="server" NavigateUrl="~/Security/LoginPage.aspx" Text="Your user is locked: ask the service desk to unlock it." />
    <p><asp:Label ID="lbl_securityBanner" runat="server" /></p>
</asp:Content>
