<%@ Page Language="C#" MasterPageFile="~/MasterPages/Main.master" Inherits="Business_ManageBranch" Title="Branches" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>Branches</h3>
    <asp:Panel ID="pnlSearch" runat="server">
        <asp:Label ID="Label1" runat="server" Text="Branch Code" />
        <asp:TextBox ID="txtBranchCode" runat="server" />
        <asp:Button ID="Button1" runat="server" Text="Search" OnClick="Button1_Click" />
        <asp:Button ID="btnAdd" runat="server" Text="Add Branch" OnClick="btnAdd_Click" />
    </asp:Panel>
    <asp:Label ID="lblError" runat="server" ForeColor="Red" />
    <asp:Panel ID="pnlGrid" runat="server">
        <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" DataKeyNames="branch_code"
            OnRowCommand="GridView1_RowCommand" OnRowCreated="GridView1_RowCreated" OnPageIndexChanging="GridView1_PageIndexChanging">
            <Columns>
                <asp:BoundField DataField="branch_code" HeaderText="Branch Code" />
                <asp:BoundField DataField="en_branch" HeaderText="English Name" />
                <asp:BoundField DataField="ar_branch" HeaderText="Arabic Name" />
                <asp:ButtonField CommandName="u" Text="Edit" />
                <asp:ButtonField CommandName="d" Text="Delete" />
            </Columns>
        </asp:GridView>
        Page <asp:DropDownList ID="ddlPages" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlPages_SelectedIndexChanged" />
    </asp:Panel>
    <asp:Panel ID="pnlControls" runat="server">
        <table>
            <tr><td>Branch Code</td><td><asp:TextBox ID="txtBranchCode1" runat="server" /></td></tr>
            <tr><td>English Name</td><td><asp:TextBox ID="txtEnBranch" runat="server" /></td></tr>
            <tr><td>Arabic Name</td><td><asp:TextBox ID="txtARBranch" runat="server" /></td></tr>
        </table>
        <asp:Button ID="btnSearch" runat="server" Text="Save" OnClick="btnSave_Click" />
        <asp:Button ID="Button2" runat="server" Text="Cancel" OnClick="btnCancel_Click" />
    </asp:Panel>
</asp:Content>
