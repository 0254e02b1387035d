<%@ Page Language="C#" MasterPageFile="~/MasterPages/Main.master" CodeFile="~/012_UI/src/Admin/merchantMain.aspx.cs" Inherits="merchantMain" Title="Merchants" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>Merchants</h3>
    <asp:Panel ID="pnl_filters" runat="server">
        Retailer ID <asp:TextBox ID="txtRetailerID" runat="server" />
        <asp:Button ID="Button1" runat="server" Text="Search" OnClick="Button1_Click" />
        <asp:Button ID="btnAdd" runat="server" Text="Add Merchant" OnClick="btnAdd_Click" />
    </asp:Panel>
    <asp:Label ID="lblError" runat="server" ForeColor="Red" />
    <asp:Panel ID="pnlResult" runat="server">
        <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="False" DataKeyNames="client_number" OnRowCommand="GridView1_RowCommand">
            <Columns>
                <asp:BoundField DataField="retailer_id" HeaderText="Retailer ID" />
                <asp:BoundField DataField="retailer_name" HeaderText="Merchant Name" />
                <asp:BoundField DataField="acct_number" HeaderText="Account No" />
                <asp:BoundField DataField="client_number" HeaderText="Client No" />
                <asp:ButtonField CommandName="u" Text="Edit" />
                <asp:ButtonField CommandName="vt" Text="Terminals" />
                <asp:ButtonField CommandName="d" Text="Delete" />
            </Columns>
        </asp:GridView>
        Page <asp:DropDownList ID="ddlPages" runat="server" AutoPostBack="True" OnSelectedIndexChanged="ddlPages_SelectedIndexChanged" />
    </asp:Panel>
    <asp:Panel ID="pnlControls" runat="server" Visible="False">
        <table>
            <tr><td>Retailer ID</td><td><asp:TextBox ID="txtRetailer" runat="server" /></td></tr>
            <tr><td>Merchant Name</td><td><asp:TextBox ID="txtMerchantName" runat="server" /></td></tr>
            <tr><td>Account No</td><td><asp:TextBox ID="txtAccNo" runat="server" /></td></tr>
        </table>
        <asp:Button ID="btnSave" runat="server" Text="Save" OnClick="btnSave_Click" />
        <asp:Button ID="btnCancel" runat="server" Text="Cancel" OnClick="btnCancel_Click" />
    </asp:Panel>
    <asp:Panel ID="pnl_del_Merchant_confirmation" runat="server" Visible="False">
        Delete this merchant?
        <asp:Button ID="btn_del_Merch_conf_ok" runat="server" Text="Yes" OnClick="btn_del_Merch_conf_ok_Click" />
        <asp:Button ID="btn_del_Merch_conf_cancel" runat="server" Text="No" OnClick="btn_del_Merch_conf_cancel_Click" />
    </asp:Panel>
    <asp:Panel ID="pnlTerminals" runat="server" Visible="False">
        <h4>Terminals</h4>
        <asp:GridView ID="gvTerminals" runat="server" AutoGenerateColumns="False" DataKeyNames="terminal_id" OnRowCommand="gvTerminals_RowCommand">
            <Columns>
                <asp:BoundField DataField="terminal_id" HeaderText="Terminal ID" />
                <asp:BoundField DataField="status" HeaderText="Status" />
                <asp:BoundField DataField="terminal_location" HeaderText="Location" />
                <asp:BoundField DataField="installed_date" HeaderText="Installed" />
                <asp:ButtonField CommandName="v" Text="Services" />
                <asp:ButtonField CommandName="d" Text="Delete" />
            </Columns>
        </asp:GridView>
        <asp:Button ID="btnAddTerminal" runat="server" Text="Add Terminal" OnClick="btnAddTerminal_Click" />
    </asp:Panel>
    <asp:Panel ID="pnlControlTerminal" runat="server" Visible="False">
        Terminal ID <asp:TextBox ID="txtTerminalID" runat="server" />
        <asp:Button ID="btnSaveTerminal" runat="server" Text="Save" OnClick="btnSaveTerminal_Click" />
        <asp:Button ID="btnCancelTerminal" runat="server" Text="Cancel" OnClick="btnCancelTerminal_Click" />
    </asp:Panel>
    <asp:Panel ID="pnl_del_terminal_confirmation" runat="server" Visible="False">
        Delete this terminal?
        <asp:Button ID="btn_del_terminal_conf_ok" runat="server" Text="Yes" OnClick="btn_del_terminal_conf_ok_Click" />
        <asp:Button ID="btn_del_terminal_conf_cancel" runat="server" Text="No" OnClick="btn_del_terminal_conf_cancel_Click" />
    </asp:Panel>
    <asp:Panel ID="pnlServices" runat="server" Visible="False">
        <h4>Services</h4>
        <asp:GridView ID="gvServices" runat="server" AutoGenerateColumns="False" DataKeyNames="service_id" OnRowCommand="gvServices_RowCommand">
            <Columns>
                <asp:BoundField DataField="service_id" HeaderText="Service" />
                <asp:BoundField DataField="service_name" HeaderText="Name" />
                <asp:BoundField DataField="acct_number" HeaderText="Account No" />
                <asp:BoundField DataField="fee_percent" HeaderText="Merchant Fee %" />
                <asp:ButtonField CommandName="d" Text="Delete" />
            </Columns>
        </asp:GridView>
        <asp:Button ID="btnAddService" runat="server" Text="Add Service" OnClick="btnAddService_Click" />
    </asp:Panel>
    <asp:Panel ID="pnlControlServices" runat="server" Visible="False">
        <table>
            <tr><td>Service</td><td><asp:DropDownList ID="ddlServices" runat="server" DataTextField="description" DataValueField="code" /></td></tr>
            <tr><td>Account No</td><td><asp:TextBox ID="txtAccountNoService" runat="server" /></td></tr>
            <tr><td>Merchant Fee %</td><td><asp:TextBox ID="txtMerchantFee" runat="server" /></td></tr>
        </table>
        <asp:Button ID="btnSaveService" runat="server" Text="Save" OnClick="btnSaveService_Click" />
        <asp:Button ID="btnCancelService" runat="server" Text="Cancel" OnClick="btnCancelService_Click" />
    </asp:Panel>
    <asp:Panel ID="pnl_del_service_confirmation" runat="server" Visible="False">
        Delete this service?
        <asp:Button ID="btn_del_service_conf_ok" runat="server" Text="Yes" OnClick="btn_del_service_conf_ok_Click" />
        <asp:Button ID="btn_del_service_conf_cancel" runat="server" Text="No" OnClick="btn_del_service_conf_cancel_Click" />
    </asp:Panel>
</asp:Content>
