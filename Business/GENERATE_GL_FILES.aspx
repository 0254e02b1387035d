<%@ Page Language="C#" MasterPageFile="~/MasterPages/Main.master" CodeFile="~/015_lanlefen/src/Business_GENERATE_GL_FILES.aspx.cs" Inherits="Business_GENERATE_GL_FILES" Title="Generate GL Files" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>Generate GL Files</h3>
    <p>
        <asp:Button ID="btnGenReport" runat="server" Text="GL Posting Report" OnClick="btnGenReport_Click" />
        <asp:Button ID="btnPostAll" runat="server" Text="Post All" OnClick="btnPostAll_Click" />
    </p>
    <asp:Label ID="lblError" runat="server" ForeColor="Red" />
    <table>
        <tr><td>File Name</td><td colspan="3"><asp:Label ID="lblFileName" runat="server" /></td></tr>
        <tr><td>Claims GL Amount</td><td><asp:Label ID="lblclaimGlAmount" runat="server" /></td><td>Claims GL Count</td><td><asp:Label ID="lblClaimGlCount" runat="server" /></td></tr>
        <tr><td>ATM GL Amount</td><td><asp:Label ID="lblATMGlAmount" runat="server" /></td><td>ATM GL Count</td><td><asp:Label ID="lblATMGlCount" runat="server" /></td></tr>
        <tr><td>Settlement GL Amount</td><td><asp:Label ID="lblSettGlAmount" runat="server" /></td><td>Settlement GL Count</td><td><asp:Label ID="lblSettGlCount" runat="server" /></td></tr>
    </table>
</asp:Content>
