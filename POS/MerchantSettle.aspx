<%@ Page Language="C#" MasterPageFile="~/MasterPages/Main.master" Inherits="POS_MerchantSettle" Title="Merchant Settlement" %>
<%@ Register Src="~/UserControls/DatePicker.ascx" TagName="DatePicker" TagPrefix="uc" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>Merchant Settlement</h3>
    <asp:RadioButton ID="rdMerchants" runat="server" GroupName="SearchBy" Text="By merchant" Checked="True" AutoPostBack="True" OnCheckedChanged="rdMerchants_CheckedChanged" />
    <asp:RadioButton ID="rdTerminalNo" runat="server" GroupName="SearchBy" Text="By terminal" AutoPostBack="True" OnCheckedChanged="rdTerminalNo_CheckedChanged" />
    <table>
        <tr id="rowMerchant" runat="server"><td>Client No</td><td><asp:TextBox ID="txtClientNumber" runat="server" /></td></tr>
        <tr id="rowAccount" runat="server"><td>Terminal No</td><td><asp:TextBox ID="txtTerminalNo" runat="server" /></td></tr>
        <tr id="rowDates" runat="server"><td>From</td><td><uc:DatePicker ID="dtFrom" runat="server" /> To <uc:DatePicker ID="dtTo" runat="server" /></td></tr>
    </table>
    <asp:Button ID="btnSearch" runat="server" Text="Search" OnClick="btnSearch_Click" />
    <asp:Label ID="lblError" runat="server" ForeColor="Red" />
    <asp:Panel ID="pnlTerminals" runat="server" Visible="False">
        <h4>Terminal Settlements</h4>
        <asp:GridView ID="gvTerminals" runat="server" AutoGenerateColumns="False" DataKeyNames="term_id" OnRowCommand="gvTerminals_RowCommand" OnRowCreated="gvTerminals_RowCreated">
            <Columns>
                <asp:ButtonField CommandName="v" Text="Services" />
                <asp:ButtonField CommandName="p" Text="Report" />
                <asp:BoundField DataField="term_id" HeaderText="Terminal" />
                <asp:BoundField DataField="settl_day" HeaderText="Date" />
                <asp:BoundField DataField="settl_at" HeaderText="Time" />
                <asp:BoundField DataField="txn_count" HeaderText="Transactions" />
                <asp:BoundField DataField="gross_amount" HeaderText="Gross" />
                <asp:BoundField DataField="fee_amount" HeaderText="Fees" />
                <asp:BoundField DataField="net_amount" HeaderText="Net" />
                <asp:BoundField DataField="settl_date" />
                <asp:BoundField DataField="settl_time" />
            </Columns>
        </asp:GridView>
    </asp:Panel>
    <asp:Panel ID="pnlServices" runat="server" Visible="False">
        <h4>Services</h4>
        <asp:GridView ID="gvServices" runat="server" AutoGenerateColumns="False" DataKeyNames="pts_code" AllowPaging="True" PageSize="10" OnRowCommand="gvServices_RowCommand" OnPageIndexChanging="gvServices_PageIndexChanging">
            <Columns>
                <asp:ButtonField CommandName="v" Text="Transactions" />
                <asp:ButtonField CommandName="p" Text="Report" />
                <asp:BoundField DataField="service_id" HeaderText="Service" />
                <asp:BoundField DataField="service_name" HeaderText="Name" />
                <asp:BoundField DataField="txn_count" HeaderText="Transactions" />
                <asp:BoundField DataField="gross_amount" HeaderText="Gross" />
                <asp:BoundField DataField="merchant_fee" HeaderText="Merchant Fee" />
                <asp:BoundField DataField="bank_fee" HeaderText="Bank Fee" />
                <asp:BoundField DataField="net_amount" HeaderText="Net" />
                <asp:BoundField DataField="acct_number" HeaderText="Account No" />
                <asp:BoundField DataField="pts_code" HeaderText="Code" />
                <asp:BoundField DataField="status" HeaderText="Status" />
            </Columns>
        </asp:GridView>
    </asp:Panel>
    <asp:Panel ID="pnlTxn" runat="server" Visible="False">
        <h4>Transactions</h4>
        <asp:GridView ID="gvTxn" runat="server" AllowPaging="True" PageSize="10" OnPageIndexChanging="gvTxn_PageIndexChanging" />
    </asp:Panel>
</asp:Content>
