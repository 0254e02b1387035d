<%@ Page Language="C#" MasterPageFile="~/MasterPages/Main.master" Inherits="ReportsGroupPermissions" Title="Reports Group Permissions" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>Reports of the group <asp:Literal ID="LiteralGroupName" runat="server" /></h3>
    Reports Group
    <asp:DropDownList ID="ddl_reportsGroups" runat="server" AutoPostBack="true" DataTextField="rg_name" DataValueField="rg_id"
        OnSelectedIndexChanged="ddl_reportsGroups_SelectedIndexChanged" />
    <br /><asp:Label ID="lbl_error" runat="server" ForeColor="Red" />
    <asp:Panel ID="pnlGrid" runat="server">
        <asp:Button ID="btn_add" runat="server" Text="Add Report" OnClick="btn_add_Click" />
        <asp:GridView ID="grd_reports" runat="server" AutoGenerateColumns="false" DataKeyNames="report_id" AllowPaging="true" PageSize="10"
            OnRowCommand="grd_reports_RowCommand" OnPageIndexChanging="grd_reports_PageIndexChanging">
            <Columns>
                <asp:BoundField DataField="report_name" HeaderText="Report" />
                <asp:BoundField DataField="status_desc" HeaderText="Approval" />
                <asp:ButtonField CommandName="d" Text="Delete" />
                <asp:ButtonField CommandName="approve" Text="Approve" />
                <asp:ButtonField CommandName="decline" Text="Decline" />
            </Columns>
        </asp:GridView>
    </asp:Panel>
    <asp:Panel ID="pnlControls" runat="server" GroupingText="Add a report">
        <asp:DropDownList ID="ddl_reports" runat="server" DataTextField="report_name" DataValueField="report_id" />
        <asp:Button ID="btn_save" runat="server" Text="Save" OnClick="btn_save_Click" />
        <asp:Button ID="btn_Cancel" runat="server" Text="Cancel" OnClick="btn_Cancel_Click" />
    </asp:Panel>
</asp:Content>
