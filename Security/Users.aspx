<%@ Page Language="C#" MasterPageFile="~/MasterPages/Main.master" CodeFile="~/007_Security/src/Controls/Security/Users.aspx.cs" Inherits="Security_Users" Title="Users" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>Users</h3>
    <asp:Panel ID="pnl_filters" runat="server">
        User ID <asp:TextBox ID="txtSearchUserID" runat="server" />
        User Name <asp:TextBox ID="txtSearchUserName" runat="server" />
        <asp:Button ID="btnSearch" runat="server" Text="Search" OnClick="btnSearch_Click" />
        <asp:Button ID="btnAdd" runat="server" Text="Add User" OnClick="btnAdd_Click" />
    </asp:Panel>
    <asp:Label ID="lblError" runat="server" ForeColor="Red" />
    <asp:Panel ID="pnlGrid" runat="server">
        <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" DataKeyNames="uid" AllowPaging="true" PageSize="10"
            OnRowCommand="GridView1_RowCommand" OnRowCreated="GridView1_RowCreated" OnPageIndexChanging="GridView1_PageIndexChanging"
            EmptyDataText="No Data Found">
            <Columns>
                <asp:BoundField DataField="uid" HeaderText="UID" />
                <asp:BoundField DataField="user_id" HeaderText="User ID" />
                <asp:BoundField DataField="user_name" HeaderText="User Name" />
                <asp:BoundField DataField="pass_date" HeaderText="Password Date" />
                <asp:BoundField DataField="created_by" HeaderText="Created By" />
                <asp:BoundField DataField="created_on" HeaderText="Created On" />
                <asp:BoundField DataField="wrong_tries" HeaderText="Wrong Tries" />
                <asp:BoundField DataField="groups" HeaderText="Groups" />
                <asp:BoundField DataField="user_tel_no" HeaderText="Tel No" />
                <asp:BoundField DataField="tel_exten" HeaderText="Ext" />
                <asp:BoundField DataField="status_desc" HeaderText="Status" />
                <asp:BoundField DataField="locked" HeaderText="Locked" />
                <asp:BoundField DataField="super_user" HeaderText="Super" />
                <asp:BoundField DataField="status" HeaderText="Status Code" />
                <asp:ButtonField CommandName="u" Text="Edit" />
                <asp:ButtonField CommandName="d" Text="Delete" />
                <asp:ButtonField CommandName="r" Text="Reset Password" />
            </Columns>
        </asp:GridView>
    </asp:Panel>
    <asp:Panel ID="pnlControls" runat="server" GroupingText="User">
        <table>
            <tr><td>User ID</td><td><asp:TextBox ID="txtUserID" runat="server" /></td></tr>
            <tr><td>User Name</td><td><asp:TextBox ID="txtUserName" runat="server" /></td></tr>
            <tr><td>Tel No</td><td><asp:TextBox ID="USER_TEL_NO" runat="server" /></td></tr>
            <tr><td>Extension</td><td><asp:TextBox ID="TEL_EXTEN" runat="server" /></td></tr>
            <tr><td>Status</td><td>
                <asp:RadioButton ID="rdActive" runat="server" GroupName="status" Text="Active" Checked="true" />
                <asp:RadioButton ID="rdInActive" runat="server" GroupName="status" Text="Inactive" />
            </td></tr>
            <tr><td>Super User</td><td><asp:CheckBox ID="chkSuper" runat="server" /></td></tr>
            <tr><td>Groups</td><td><asp:CheckBoxList ID="chkBoxGroups" runat="server" DataTextField="group_name" DataValueField="gid" /></td></tr>
        </table>
        <asp:Button ID="btnSave" runat="server" Text="Save" OnClick="btnSave_Click" />
        <asp:Button ID="btnCancel" runat="server" Text="Cancel" OnClick="btnCancel_Click" />
    </asp:Panel>
    <asp:Panel ID="pnlPassword" runat="server" GroupingText="Reset Password">
        New Password <asp:TextBox ID="TextBox1" runat="server" TextMode="Password" />
        <asp:Button ID="Button4" runat="server" Text="Change Password" OnClick="Button4_Click" />
        <asp:Button ID="Button3" runat="server" Text="Cancel" OnClick="Button3_Click" />
    </asp:Panel>
</asp:Content>
