<%@ Page Language="C#" MasterPageFile="~/MasterPages/Main.master" Inherits="Business_SetParam" Title="System Parameters" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>System Parameters</h3>
    <table>
        <tr><td>Password Validity Period (days)</td><td><asp:TextBox ID="txtPass" runat="server" /></td>
            <td><asp:Button ID="btnSave" runat="server" Text="Save" OnClick="btnSave_Click" /></td></tr>
        <tr><td>Other Claim Account</td><td><asp:TextBox ID="TextBox1" runat="server" /></td>
            <td><asp:Button ID="Button1" runat="server" Text="Save" OnClick="Button1_Click" /></td></tr>
        <tr><td>Cash Recon Single ON</td><td><asp:CheckBox ID="CheckBox1" runat="server" /></td>
            <td><asp:Button ID="Button2" runat="server" Text="Save" OnClick="Button2_Click" /></td></tr>
        <tr><td>Use Current Session</td><td><asp:CheckBox ID="CheckBox2" runat="server" /></td>
            <td><asp:Button ID="Button3" runat="server" Text="Save" OnClick="Button3_Click" /></td></tr>
        <tr><td>Login Method</td><td>
            <asp:DropDownList ID="ddlLoginMethod" runat="server">
                <asp:ListItem Value="DB" Text="Database" />
                <asp:ListItem Value="AU" Text="Windows (domain) user" />
                <asp:ListItem Value="AD" Text="Active Directory (LDAP)" />
            </asp:DropDownList></td>
            <td><asp:Button ID="Button4" runat="server" Text="Save" OnClick="Button4_Click" /></td></tr>
    </table>
    <asp:Label ID="lblError" runat="server" ForeColor="Red" />
</asp:Content>
