<%@ Page Language="C#" MasterPageFile="~/MasterPages/Main.master" CodeFile="~/007_Security/src/Security/GroupPermissions.aspx.cs" Inherits="GroupPermissions" Title="Group Permissions" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>Pages of the group <asp:Literal ID="LiteralGroupName" runat="server" /></h3>
    <asp:Label ID="lblError" runat="server" ForeColor="Red" />
    <asp:Panel ID="pnlGrid" runat="server">
        <asp:Button ID="btnAdd" runat="server" Text="Add Page" OnClick="btnAdd_Click" />
        <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" DataKeyNames="pid"
            OnRowCommand="GridView1_RowCommand" OnRowCreated="GridView1_RowCreated">
            <Columns>
                <asp:BoundField DataField="name_en" HeaderText="Page" />
                <asp:BoundField DataField="url" HeaderText="URL" />
                <asp:BoundField DataField="app_status_desc" HeaderText="Approval" />
                <asp:ButtonField CommandName="v" Text="Functions" />
                <asp:ButtonField CommandName="d" Text="Delete" />
                <asp:ButtonField CommandName="approve" Text="Approve" />
                <asp:ButtonField CommandName="decline" Text="Decline" />
            </Columns>
        </asp:GridView>
    </asp:Panel>
    <asp:Panel ID="pnlControls" runat="server" GroupingText="Add a page">
        <asp:DropDownList ID="ddlPages" runat="server" DataTextField="name_en" DataValueField="pid" />
        <asp:Button ID="btnSave" runat="server" Text="Save" OnClick="btnSave_Click" />
        <asp:Button ID="btnCancel" runat="server" Text="Cancel" OnClick="btnCancel_Click" />
    </asp:Panel>
    <asp:Panel ID="pnl_pageFunctions" runat="server">
        <fieldset><legend>Functions of <asp:Label ID="lblLegend" runat="server" /></legend>
        <asp:DropDownList ID="ddl_pageFunctions" runat="server" DataTextField="fn_name" DataValueField="fid" />
        <asp:Button ID="btn_AddFnction" runat="server" Text="Add Function" OnClick="btn_AddFnction_Click" />
        <asp:GridView ID="grd_pageFunctions" runat="server" AutoGenerateColumns="false" DataKeyNames="fid"
            OnRowCommand="grd_pageFunctions_RowCommand" EmptyDataText="The group has no function of this page">
            <Columns>
                <asp:BoundField DataField="fn_name" HeaderText="Function" />
                <asp:BoundField DataField="control_name" HeaderText="Control" />
                <asp:BoundField DataField="app_status_desc" HeaderText="Approval" />
                <asp:ButtonField CommandName="del" Text="Delete" />
                <asp:ButtonField CommandName="approve" Text="Approve" />
                <asp:ButtonField CommandName="decline" Text="Decline" />
            </Columns>
        </asp:GridView>
        </fieldset>
    </asp:Panel>
</asp:Content>
