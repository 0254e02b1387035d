<%@ Page Language="C#" MasterPageFile="~/MasterPages/Main.master" CodeFile="~/004_Business/src/Business/ATM.aspx.cs" Inherits="Business_ATM" Title="ATM Groups" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>ATM Groups</h3>
    <asp:Label ID="lblError" runat="server" ForeColor="Red" />
    <asp:Panel ID="pnlResult" runat="server">
        <asp:Button ID="btnAdd" runat="server" Text="Add Group" OnClick="btnAdd_Click" />
        <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" DataKeyNames="gid" AllowPaging="true" PageSize="10"
            OnRowCommand="GridView1_RowCommand" OnRowCreated="GridView1_RowCreated" OnRowDataBound="GridView1_RowDataBound"
            OnPageIndexChanging="GridView1_PageIndexChanging">
            <Columns>
                <asp:BoundField DataField="group_name" HeaderText="Group" />
                <asp:BoundField DataField="cass1_curr" HeaderText="Cass1 Curr" />
                <asp:BoundField DataField="cass1_value" HeaderText="Cass1 Value" />
                <asp:BoundField DataField="cass2_curr" HeaderText="Cass2 Curr" />
                <asp:BoundField DataField="cass2_value" HeaderText="Cass2 Value" />
                <asp:BoundField DataField="cass3_curr" HeaderText="Cass3 Curr" />
                <asp:BoundField DataField="cass3_value" HeaderText="Cass3 Value" />
                <asp:BoundField DataField="cass4_curr" HeaderText="Cass4 Curr" />
                <asp:BoundField DataField="cass4_value" HeaderText="Cass4 Value" />
                <asp:BoundField DataField="cass5_curr" HeaderText="Cass5 Curr" />
                <asp:BoundField DataField="cass5_value" HeaderText="Cass5 Value" />
                <asp:BoundField DataField="cass6_curr" HeaderText="Cass6 Curr" />
                <asp:BoundField DataField="cass6_value" HeaderText="Cass6 Value" />
                <asp:BoundField DataField="status" HeaderText="Status" />
                <asp:BoundField DataField="app_status_desc" HeaderText="Approval" />
                <asp:ButtonField CommandName="vm" Text="View Request" />
                <asp:ButtonField CommandName="e" Text="Edit" />
                <asp:ButtonField CommandName="d" Text="Delete" />
                <asp:BoundField DataField="cass1_curr_value" HeaderText="Cass1 Curr No" />
                <asp:BoundField DataField="cass2_curr_value" HeaderText="Cass2 Curr No" />
                <asp:BoundField DataField="cass3_curr_value" HeaderText="Cass3 Curr No" />
                <asp:BoundField DataField="cass4_curr_value" HeaderText="Cass4 Curr No" />
                <asp:BoundField DataField="cass5_curr_value" HeaderText="Cass5 Curr No" />
                <asp:BoundField DataField="cass6_curr_value" HeaderText="Cass6 Curr No" />
            </Columns>
        </asp:GridView>
    </asp:Panel>
    <asp:Panel ID="pnlControls" runat="server" Visible="false">
        <table>
        <tr><td>Group Name</td><td colspan="2"><asp:TextBox ID="txtName" runat="server" /></td></tr>
        <tr><th></th><th>Currency</th><th>Value</th></tr>
        <tr><td>Cassette 1</td><td><asp:DropDownList ID="ddlCass1" runat="server" DataTextField="curr_name" DataValueField="curr_code" /></td>
            <td><asp:TextBox ID="txtCass1Value" runat="server" /></td></tr>
        <tr><td>Cassette 2</td><td><asp:DropDownList ID="ddlCass2" runat="server" DataTextField="curr_name" DataValueField="curr_code" /></td>
            <td><asp:TextBox ID="txtCass2Value" runat="server" /></td></tr>
        <tr><td>Cassette 3</td><td><asp:DropDownList ID="ddlCass3" runat="server" DataTextField="curr_name" DataValueField="curr_code" /></td>
            <td><asp:TextBox ID="txtCass3Value" runat="server" /></td></tr>
        <tr><td>Cassette 4</td><td><asp:DropDownList ID="ddlCass4" runat="server" DataTextField="curr_name" DataValueField="curr_code" /></td>
            <td><asp:TextBox ID="txtCass4Value" runat="server" /></td></tr>
        <tr><td>Cassette 5</td><td><asp:DropDownList ID="ddlCass5" runat="server" DataTextField="curr_name" DataValueField="curr_code" /></td>
            <td><asp:TextBox ID="txtCass5Value" runat="server" /></td></tr>
        <tr><td>Cassette 6</td><td><asp:DropDownList ID="ddlCass6" runat="server" DataTextField="curr_name" DataValueField="curr_code" /></td>
            <td><asp:TextBox ID="txtCass6Value" runat="server" /></td></tr>
        </table>
        <asp:Button ID="btnSave" runat="server" Text="Save" OnClick="btnSave_Click" />
        <asp:Button ID="btnCancel" runat="server" Text="Cancel" OnClick="btnCancel_Click" />
    </asp:Panel>
    <asp:Panel ID="pnl_confirmation" runat="server">
        Are you sure you want to delete the selected group?
        <asp:Button ID="btn_conf_ok" runat="server" Text="OK" OnClick="btn_conf_ok_Click" />
        <asp:Button ID="btn_conf_cancel" runat="server" Text="Cancel" OnClick="btn_conf_cancel_Click" />
    </asp:Panel>
</asp:Content>
