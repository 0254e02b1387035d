<%@ Page Language="C#" MasterPageFile="~/MasterPages/Main.master" CodeFile="~/004_Business/src/_last_update_times_WEBSITE/Business_GLS1.aspx.cs" Inherits="Business_GLS1" Title="Bank BINs" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<h3>Bank BINs</h3>
<table>
    <tr><td>Bank Code</td><td><asp:TextBox ID="txtBankCode" runat="server" MaxLength="10" /></td></tr>
    <tr><td>BIN</td><td><asp:TextBox ID="txtBankBin" runat="server" MaxLength="11" /></td></tr>
</table>
<asp:Button ID="btnSave" runat="server" Text="Save" OnClick="btnSave_Click" />
<asp:Label ID="lblError" runat="server" ForeColor="Red" />
</asp:Content>
