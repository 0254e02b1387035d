<%@ Page Language="C#" MasterPageFile="~/MasterPages/Main.master" CodeFile="~/007_Security/src/Groups.aspx.cs" Inherits="Groups" Title="Groups" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>Groups</h3>
    <asp:Label ID="lblError" runat="server" ForeColor="Red" />
    <asp:Panel ID="pnlGrid" runat="server">
        <asp:Button ID="btnAdd" runat="server" Text="Add Group" OnClick="btnAdd_Click" />
        <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" DataKeyNames="gid"
            OnRowCommand="GridView1_RowCommand" OnRowCreated="GridView1_RowCreated">
            <Columns>
                <asp:BoundField DataField="group_name" HeaderText="Group Name" />
                <asp:BoundField DataField="group_desc" HeaderText="Description" />
                <asp:BoundField DataField="status" HeaderText="Status Code" />
                <asp:BoundField DataField="status_desc" HeaderText="Status" />
                <asp:BoundField DataField="app_status_desc" HeaderText="Approval" />
                <asp:ButtonField CommandName="u" Text="Edit" />
                <asp:ButtonField CommandName="d" Text="Delete" />
                <asp:ButtonField CommandName="vp" Text="Pages" />
                <asp:ButtonField CommandName="vr" Text="Reports" />
                <asp:ButtonField CommandName="approve" Text="Approve" />
                <asp:ButtonField CommandName="decline" Text="Decline" />
            </Columns>
        </asp:GridView>
    </asp:Panel>
    <asp:Panel ID="pnlControls" runat="server">
        <fieldset><legend><asp:Label ID="lbl_addUpdateLegandText" runat="server" /></legend>
        <table>
            <tr><td>Group Name</td><td><asp:TextBox ID="txtGroupName" runat="server" /></td></tr>
            <tr><td>Description</td><td><asp:TextBox ID="txtDesc" runat="server" /></td></tr>
            <tr><td>Status</td><td>
                <asp:RadioButton ID="rdActive" runat="server" GroupName="status" Text="Active" Checked="true" />
                <asp:RadioButton ID="rdInActive" runat="server" GroupName="status" Text="Inactive" />
            </td></tr>
        </table>
        <asp:Button ID="btnSave" runat="server" Text="Save" OnClick="btnSave_Click" />
        <asp:Button ID="btnCancel" runat="server" Text="Cancel" OnClick="btnCancel_Click" />
        </fieldset>
    </asp:Panel>
</asp:Content>
