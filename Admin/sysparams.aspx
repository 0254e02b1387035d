<%@ Page Language="C#" MasterPageFile="~/MasterPages/Main.master" CodeFile="~/016_Business/src/Business/sysparams.aspx.cs" Inherits="sysparams" Title="System Parameters" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>System Parameters</h3>
    <asp:Label ID="lblError" runat="server" ForeColor="Red" />
    <asp:Panel ID="pnlGrid" runat="server">
        <asp:Button ID="btnAdd" runat="server" Text="Add Parameter" OnClick="btnAdd_Click" />
        <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" DataKeyNames="param_id" AllowPaging="true" PageSize="10"
            OnRowCommand="GridView1_RowCommand" OnRowCreated="GridView1_RowCreated" OnPageIndexChanging="GridView1_PageIndexChanging">
            <Columns>
                <asp:BoundField DataField="param_name" HeaderText="Parameter" />
                <asp:BoundField DataField="param_value" HeaderText="Value" />
                <asp:BoundField DataField="param_desc" HeaderText="Description" />
                <asp:BoundField DataField="param_id" HeaderText="ID" />
                <asp:BoundField DataField="param_value_type" HeaderText="Value Type" />
                <asp:BoundField DataField="param_value_lkp" HeaderText="Values" />
                <asp:ButtonField CommandName="u" Text="Edit" />
                <asp:ButtonField CommandName="p" Text="Set Value" />
                <asp:ButtonField CommandName="d" Text="Delete" />
            </Columns>
        </asp:GridView>
    </asp:Panel>
    <asp:Panel ID="pnlControls" runat="server" GroupingText="Parameter">
        <table>
            <tr><td>Name</td><td><asp:TextBox ID="txtName" runat="server" /></td></tr>
            <tr><td>Value Type</td><td><asp:DropDownList ID="ddlRecordType" runat="server">
                <asp:ListItem Value="0" Text="Text" />
                <asp:ListItem Value="1" Text="Yes / No" />
                <asp:ListItem Value="2" Text="List" />
            </asp:DropDownList></td></tr>
            <tr><td>Values (list, ; between)</td><td><asp:TextBox ID="txtDesc" runat="server" /></td></tr>
        </table>
        <asp:Button ID="btnSave" runat="server" Text="Save" OnClick="btnSave_Click" />
        <asp:Button ID="btnCancel" runat="server" Text="Cancel" OnClick="btnCancel_Click" />
    </asp:Panel>
    <asp:Panel ID="pnlCOntrols2" runat="server" GroupingText="Value">
        <asp:TextBox ID="txtValue" runat="server" />
        <asp:CheckBox ID="chkBox" runat="server" Text="Yes" />
        <asp:DropDownList ID="ddlValue" runat="server" />
        <asp:Button ID="btnSaveValue" runat="server" Text="Save" OnClick="btnSaveValue_Click" />
        <asp:Button ID="btnCancelValue" runat="server" Text="Cancel" OnClick="btnCancelValue_Click" />
    </asp:Panel>
</asp:Content>
