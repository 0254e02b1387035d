<%@ Page Language="C#" MasterPageFile="~/MasterPages/Main.master" CodeFile="~/012_UI/src/SELBENIX/POSLookup/Business/AutomaticClaims.aspx.cs" Inherits="Business_AutomaticClaims" Title="Automatic Claims" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>SAMA Claim Files</h3>
    <table>
        <tr><td>Claims File (.cps)</td><td><asp:FileUpload ID="FileUpload1" runat="server" /></td>
            <td><asp:Button ID="btnUpload" runat="server" Text="Upload" OnClick="btnUpload_Click" /></td></tr>
        <tr><td>Claim Files</td><td><asp:DropDownList ID="ddlFiles" runat="server" DataTextField="file_name" DataValueField="file_name"
                OnSelectedIndexChanged="ddlFiles_SelectedIndexChanged" /></td>
            <td><asp:Button ID="btnLoad" runat="server" Text="Load Claims" OnClick="btnLoad_Click" /></td></tr>
        <tr><td>CPS Files</td><td><asp:Button ID="btnGenerate" runat="server" Text="Generate CPS Files" OnClick="btnGenerate_Click" /></td><td></td></tr>
        <tr><td>Generated CPS Files</td><td><asp:DropDownList ID="ddlCPSPFiles" runat="server" /></td>
            <td><asp:Button ID="btnGeneratemd5" runat="server" Text="Generate MD5 and Download" OnClick="btnGeneratemd5_Click" />
                <asp:Button ID="btnDownload" runat="server" Text="Download" OnClick="btnDownload_Click" /></td></tr>
    </table>
    <asp:Label ID="lblError" runat="server" ForeColor="Red" />
</asp:Content>
