<%@ Control Language="C#" Inherits="UserControls_logout" %>
<asp:LinkButton ID="btnLogout" runat="server" Text="Logout" OnClick="btnLogout_Click" />
