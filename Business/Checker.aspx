<%@ Page Language="C#" MasterPageFile="~/MasterPages/Main.master" CodeFile="~/015_lanlefen/src/Samples/Business/Checker.aspx.cs" Inherits="Business_Checker" Title="Checker" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>Maker-Checker Requests</h3>
    <asp:Panel ID="pnl_filters" runat="server">
        <table>
            <tr>
                <td>Page</td><td><asp:DropDownList ID="ddlPages" runat="server" DataTextField="name_en" DataValueField="pid" /></td>
                <td>Request Type</td><td><asp:DropDownList ID="ddlRequestType" runat="server" DataTextField="chg_type_desc" DataValueField="chg_type" /></td>
                <td>Status</td><td><asp:DropDownList ID="ddlStatus" runat="server" DataTextField="chg_status_desc" DataValueField="chg_status" /></td>
                <td><asp:Button ID="Button1" runat="server" Text="Search" OnClick="Button1_Click" /></td>
            </tr>
        </table>
    </asp:Panel>
    <asp:Label ID="lblError" runat="server" ForeColor="Red" />
    <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" DataKeyNames="chg_id" AllowPaging="true" PageSize="10"
        OnRowCommand="GridView1_RowCommand" OnRowCreated="GridView1_RowCreated" OnRowDataBound="GridView1_RowDataBound"
        OnPageIndexChanging="GridView1_PageIndexChanging" OnPageIndexChanged="GridView1_PageIndexChanged" EmptyDataText="No requests">
        <Columns>
            <asp:BoundField DataField="chg_id" HeaderText="ID" />
            <asp:BoundField DataField="chg_type_desc" HeaderText="Request Type" />
            <asp:BoundField DataField="page_name" HeaderText="Page" />
            <asp:BoundField DataField="page_id" HeaderText="Page ID" />
            <asp:BoundField DataField="maker_name" HeaderText="Maker" />
            <asp:BoundField DataField="made_on" HeaderText="Made On" />
            <asp:BoundField DataField="checker_name" HeaderText="Checker" />
            <asp:BoundField DataField="checked_on" HeaderText="Checked On" />
            <asp:BoundField DataField="chg_type" HeaderText="Type" />
            <asp:BoundField DataField="chg_status_desc" HeaderText="Status" />
            <asp:BoundField DataField="chg_status" HeaderText="Status Code" />
            <asp:ButtonField CommandName="vd" Text="Details" />
        </Columns>
    </asp:GridView>
    <asp:Panel ID="pnlDetails" runat="server" Visible="false">
        <h4>Request Details</h4>
        <asp:GridView ID="GridView2" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="20"
            OnRowCommand="GridView2_RowCommand" OnRowCreated="GridView2_RowCreated" OnRowDataBound="GridView2_RowDataBound"
            OnPageIndexChanging="GridView2_PageIndexChanging">
            <Columns>
                <asp:BoundField DataField="id" HeaderText="Row" />
                <asp:BoundField DataField="chg_id" HeaderText="Request" />
                <asp:BoundField DataField="chg_type" HeaderText="Type" />
                <asp:BoundField DataField="page_url" HeaderText="Page URL" />
                <asp:BoundField DataField="table_name" HeaderText="Table" />
                <asp:BoundField DataField="column_name" HeaderText="Column" />
                <asp:BoundField DataField="old_value" HeaderText="Old Value" />
                <asp:BoundField DataField="new_value" HeaderText="New Value" />
                <asp:BoundField DataField="old_number" HeaderText="Old Number" />
                <asp:BoundField DataField="new_number" HeaderText="New Number" />
                <asp:BoundField DataField="changed_rec_id" HeaderText="Record" />
                <asp:BoundField DataField="chg_status" HeaderText="Status Code" />
                <asp:BoundField DataField="chg_status_desc" HeaderText="Status" />
                <asp:BoundField DataField="third_party_access" HeaderText="Third Party" />
                <asp:BoundField DataField="checker_notes" HeaderText="Checker Notes" />
                <asp:TemplateField>
                    <HeaderTemplate><asp:LinkButton ID="lnkOpenPage" runat="server" CommandName="vd" CommandArgument="0" Text="Open Page" /></HeaderTemplate>
                </asp:TemplateField>
                <asp:BoundField DataField="page_name" HeaderText="Page" />
            </Columns>
        </asp:GridView>
        Checker Notes<br />
        <asp:TextBox ID="txtCheckerNotes" runat="server" TextMode="MultiLine" Rows="3" Columns="60" />
    </asp:Panel>
    <asp:Panel ID="pnlControls" runat="server" Visible="false">
        <asp:Button ID="btnApprove" runat="server" Text="Approve" OnClick="btnApprove_Click" />
        <asp:Button ID="btnCancel" runat="server" Text="Decline" OnClick="btnCancel_Click" />
        <asp:Button ID="btnCancel1" runat="server" Text="Cancel" OnClick="btnCancel1_Click" />
    </asp:Panel>
    <asp:Button ID="btnClose" runat="server" Text="Close" OnClick="btnClose_Click" OnClientClick="window.close();" />
</asp:Content>
