<%@ Page Language="C#" MasterPageFile="~/MasterPages/Main.master" Inherits="Pages" Title="Pages" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>Pages</h3>
    <asp:SqlDataSource ID="SqlDataSource1" runat="server" ProviderName="Npgsql"
        ConnectionString="Host=127.0.0.1;Port=5433;Database=reconss;Username=reconss;Password=reconss"
        SelectCommand="select pid, name_en, description, url, status, mid from pages order by pid"
        InsertCommand="insert into pages (pid, name_en, description, url, mid, status) values (nextval('pages_seq'), nullif(@NAME_EN, ''), nullif(@DESCRIPTION, ''), @URL, nullif(@MID, '')::numeric, @STATUS)"
        UpdateCommand="update pages set name_en = nullif(@NAME_EN, ''), description = nullif(@DESCRIPTION, ''), url = @URL, mid = nullif(@MID, '')::numeric, status = @STATUS where pid = @original_PID::numeric"
        DeleteCommand="delete from pages where pid = @original_PID::numeric">
        <InsertParameters>
            <asp:Parameter Name="NAME_EN" Type="String" ConvertEmptyStringToNull="false" />
            <asp:Parameter Name="DESCRIPTION" Type="String" ConvertEmptyStringToNull="false" />
            <asp:Parameter Name="URL" Type="String" ConvertEmptyStringToNull="false" />
            <asp:Parameter Name="MID" Type="String" ConvertEmptyStringToNull="false" />
            <asp:Parameter Name="STATUS" Type="String" ConvertEmptyStringToNull="false" />
        </InsertParameters>
        <UpdateParameters>
            <asp:Parameter Name="NAME_EN" Type="String" ConvertEmptyStringToNull="false" />
            <asp:Parameter Name="DESCRIPTION" Type="String" ConvertEmptyStringToNull="false" />
            <asp:Parameter Name="URL" Type="String" ConvertEmptyStringToNull="false" />
            <asp:Parameter Name="MID" Type="String" ConvertEmptyStringToNull="false" />
            <asp:Parameter Name="STATUS" Type="String" ConvertEmptyStringToNull="false" />
            <asp:Parameter Name="original_PID" Type="String" ConvertEmptyStringToNull="false" />
        </UpdateParameters>
        <DeleteParameters>
            <asp:Parameter Name="original_PID" Type="String" ConvertEmptyStringToNull="false" />
        </DeleteParameters>
    </asp:SqlDataSource>
    <asp:Panel ID="pnlGrid" runat="server">
        <asp:Button ID="btnAdd" runat="server" Text="Add Page" OnClick="btnAdd_Click" />
        <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" DataKeyNames="pid" DataSourceID="SqlDataSource1"
            AllowPaging="true" PageSize="20" OnRowCommand="GridView1_RowCommand" OnRowCreated="GridView1_RowCreated">
            <Columns>
                <asp:BoundField DataField="name_en" HeaderText="Page Name" />
                <asp:BoundField DataField="description" HeaderText="Description" />
                <asp:BoundField DataField="url" HeaderText="URL" />
                <asp:BoundField DataField="status" HeaderText="Status" />
                <asp:BoundField DataField="mid" HeaderText="Module" />
                <asp:ButtonField CommandName="u" Text="Edit" />
                <asp:ButtonField CommandName="d" Text="Delete" />
            </Columns>
        </asp:GridView>
    </asp:Panel>
    <asp:Panel ID="pnlControls" runat="server" GroupingText="Page">
        <table>
            <tr><td>Page Name</td><td><asp:TextBox ID="txtPageName" runat="server" /></td></tr>
            <tr><td>URL</td><td><asp:TextBox ID="txtURL" runat="server" /></td></tr>
            <tr><td>Description</td><td><asp:TextBox ID="txtDesc" runat="server" /></td></tr>
            <tr><td>Module</td><td><asp:TextBox ID="txtModule" runat="server" /></td></tr>
            <tr><td>Status</td><td>
                <asp:RadioButton ID="rdActive" runat="server" GroupName="status" Text="Active" Checked="true" />
                <asp:RadioButton ID="rdInActive" runat="server" GroupName="status" Text="Inactive" />
            </td></tr>
        </table>
        <asp:Button ID="Button2" runat="server" Text="Save" OnClick="btnSave_Click" />
        <asp:Button ID="Button1" runat="server" Text="Cancel" OnClick="btnCancel_Click" />
    </asp:Panel>
</asp:Content>
