<%@ Page Language="C#" MasterPageFile="~/MasterPages/Main.master" Inherits="Business_Default" Title="Home" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>Welcome to ReconSS</h3>
    <asp:Label ID="Label1" runat="server" ForeColor="Red" />
</asp:Content>
