<%@ Page Language="C#" MasterPageFile="~/MasterPages/Main.master" Inherits="CPS_MD5" Title="CPS MD5" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>CPS Files: MD5 and Publishing</h3>
    <table>
        <tr><td>CPS File</td><td><asp:DropDownList ID="ddlFiles" runat="server" /></td>
            <td><asp:Button ID="btnSearch" runat="server" Text="Generate MD5 and Publish" OnClick="btnSearch_Click" /></td></tr>
        <tr id="links" runat="server"><td>Published</td>
            <td><asp:HyperLink ID="lnkCPS" runat="server" Text="CPS File" Target="_blank" />
                <asp:HyperLink ID="lnkMD5" runat="server" Text="MD5 File" Target="_blank" /></td>
            <td><asp:LinkButton ID="lnkMd5Download" runat="server" Text="" /></td></tr>
        <tr><td>Published CPS File</td><td><asp:DropDownList ID="ddlFiles2" runat="server" /></td>
            <td><asp:Button ID="btnGenLink" runat="server" Text="Link" OnClick="btnGenLink_Click" /></td></tr>
        <tr id="rowLink2" runat="server"><td></td><td><asp:HyperLink ID="lnk2" runat="server" Text="Open the published file" Target="_blank" /></td><td></td></tr>
    </table>
    <asp:Label ID="lblError" runat="server" ForeColor="Red" />
</asp:Content>
