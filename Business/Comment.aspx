<%@ Page Language="C#" MasterPageFile="~/MasterPages/Main.master" CodeFile="~/012_UI/src/POS_Comment.aspx.cs" Inherits="POS_Comment" Title="Merchant Note" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>Merchant Note</h3>
    <table>
        <tr><td>Action</td><td><asp:Label ID="Label2" runat="server" /></td></tr>
        <tr><td>Client No</td><td><asp:Label ID="Label4" runat="server" /></td></tr>
        <tr><td>Note</td><td><asp:TextBox ID="txtCardNo" runat="server" TextMode="MultiLine" Rows="4" Columns="60" /></td></tr>
        <tr><td></td><td><asp:Button ID="btnSave" runat="server" Text="Save" OnClick="btnSave_Click" /></td></tr>
    </table>
    <asp:Label ID="lblError" runat="server" ForeColor="Red" />
</asp:Content>
