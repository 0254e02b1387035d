<%@ Control Language="C#" Inherits="UserControls_Menu" %>
<a runat="server" href="~/Business/Default.aspx">Home</a>
