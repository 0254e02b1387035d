<%@ Page Language="C#" MasterPageFile="~/MasterPages/Main.master" CodeFile="~/016_Business/src/App_Code/Pages/Business_ViewConfiguration.aspx.cs" Inherits="Business_ViewConfiguration" Title="View Configuration" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <script type="text/javascript">function closeWindow() { window.close(); }</script>
    <h3>ATM Configuration</h3>
    <asp:Panel ID="pnlATM" runat="server" Visible="false" Enabled="false">
        <table>
            <tr><td>Branch</td><td><asp:DropDownList ID="DropDownList1" runat="server" DataTextField="branch_name" DataValueField="branch_code" /></td></tr>
            <tr><td>Terminal ID</td><td><asp:TextBox ID="txtTerminalID" runat="server" /></td></tr>
            <tr><td>ATM Type</td><td><asp:DropDownList ID="DropDownList3" runat="server" DataTextField="type_name" DataValueField="type_code" /></td></tr>
            <tr><td>ATM Group</td><td><asp:DropDownList ID="ddlATMGroup" runat="server" DataTextField="group_name" DataValueField="gid" /></td></tr>
            <tr><td>Overage Account</td><td><asp:TextBox ID="TextBox1" runat="server" /></td></tr>
            <tr><td>Shortage Account</td><td><asp:TextBox ID="TextBox2" runat="server" /></td></tr>
            <tr><td>Cash Account</td><td><asp:TextBox ID="TextBox3" runat="server" /></td></tr>
            <tr><td>Overage Deposit Account</td><td><asp:TextBox ID="TextBox4" runat="server" /></td></tr>
            <tr><td>Shortage Deposit Account</td><td><asp:TextBox ID="TextBox5" runat="server" /></td></tr>
            <tr><td>Cash Deposit Account</td><td><asp:TextBox ID="TextBox6" runat="server" /></td></tr>
            <tr><td>Modified By</td><td><asp:Label ID="lblUser" runat="server" /></td></tr>
            <tr><td>Modify Date</td><td><asp:Label ID="lblDate" runat="server" /></td></tr>
        </table>
    </asp:Panel>
    <asp:Button ID="btnClose" runat="server" Text="Close" />
</asp:Content>
