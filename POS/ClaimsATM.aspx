<%@ Page Language="C#" MasterPageFile="~/MasterPages/Main.master" Inherits="POS_ClaimsATM" EnableEventValidation="false" Title="Claims" %>
<%@ Register Src="~/UserControls/DatePicker.ascx" TagName="DatePicker" TagPrefix="uc1" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>Claims Search</h3>
    <table>
        <tr><td colspan="4">
            <asp:RadioButton ID="rdATM" runat="server" GroupName="product" Text="ATM" Checked="true" AutoPostBack="true" OnCheckedChanged="rdATM_CheckedChanged" />
            <asp:RadioButton ID="rdPOS" runat="server" GroupName="product" Text="POS" AutoPostBack="true" OnCheckedChanged="rdPOS_CheckedChanged" /></td></tr>
        <tr><td>Claim ID *</td><td><asp:TextBox ID="txtClaimID" runat="server" /></td>
            <td>Claims</td><td><asp:RadioButton ID="rdClaimOnUS" runat="server" GroupName="onoff" Text="On-Us" />
                <asp:RadioButton ID="rdClaimOffUs" runat="server" GroupName="onoff" Text="Off-Us" /></td></tr>
        <tr><td>RRN</td><td><asp:TextBox ID="txtReference" runat="server" /></td>
            <td>Card Number *</td><td><asp:TextBox ID="txtCardNumber" runat="server" /></td></tr>
        <tr id="rowATM" runat="server"><td>ATM No. *</td><td><asp:TextBox ID="txtATMNo" runat="server" /></td><td></td><td></td></tr>
        <tr id="rowATM2" runat="server"><td>Client No.</td><td><asp:TextBox ID="txtClientNo" runat="server" /></td><td></td><td></td></tr>
        <tr id="rowPOS" runat="server"><td>Terminal ID</td><td><asp:TextBox ID="txtTermID" runat="server" /></td>
            <td>Retailer ID</td><td><asp:TextBox ID="txtRetailerID" runat="server" /></td></tr>
        <tr id="rowPOS2" runat="server"><td>POS Card Number</td><td><asp:TextBox ID="txtCardPOS" runat="server" /></td><td></td><td></td></tr>
        <tr id="rowPOS3" runat="server"><td colspan="4"><asp:RadioButton ID="rdCH" runat="server" GroupName="mer" Text="Card Holder" Checked="true" />
            <asp:RadioButton ID="rdMER" runat="server" GroupName="mer" Text="Merchant" /></td></tr>
        <tr><td>Claim Status</td><td><asp:DropDownList ID="ddlClaimType" runat="server" DataTextField="status_desc" DataValueField="status_code"
                AutoPostBack="true" OnSelectedIndexChanged="ddlClaimType_SelectedIndexChanged" /></td>
            <td>SAMA Status</td><td><asp:DropDownList ID="ddlSamaStatuses" runat="server" DataTextField="status_desc" DataValueField="status_code" Enabled="false" /></td></tr>
        <tr><td>SAMA Claim Type</td><td><asp:DropDownList ID="ddlClaimType2" runat="server" DataTextField="type_desc" DataValueField="type_code" /></td>
            <td>SAMA Claims</td><td><asp:RadioButton ID="rdOnUs" runat="server" GroupName="samaonus" Text="Our Customers" Enabled="false" />
                <asp:RadioButton ID="rdOther" runat="server" GroupName="samaonus" Text="Other Banks" Enabled="false" /></td></tr>
        <tr><td>Transaction Date From *</td><td><uc1:DatePicker ID="dtTranDateFrom" runat="server" /></td>
            <td>To *</td><td><uc1:DatePicker ID="dtTranDateTo" runat="server" /></td></tr>
        <tr><td>Original Claim ID *</td><td><asp:TextBox ID="txtOrgClaimID" runat="server" /></td>
            <td>Event</td><td><asp:DropDownList ID="ddlEvents" runat="server" DataTextField="event_name" DataValueField="event_id"
                AutoPostBack="true" OnSelectedIndexChanged="ddlEvents_SelectedIndexChanged" /></td></tr>
        <tr><td>SAMA Date From</td><td><uc1:DatePicker ID="dtSamaFromDate" runat="server" /></td>
            <td>ATM Type</td><td><asp:DropDownList ID="ddlATM_Type" runat="server" Enabled="false" AutoPostBack="true" OnSelectedIndexChanged="ddlATM_Type_SelectedIndexChanged">
                <asp:ListItem Value="" Text="------ All ------" /><asp:ListItem Value="009" Text="Dispense" /><asp:ListItem Value="030" Text="Deposit" />
            </asp:DropDownList></td></tr>
        <tr><td>SAMA Date To</td><td><uc1:DatePicker ID="dtSameToDate" runat="server" /></td><td></td><td></td></tr>
    </table>
    <asp:Button ID="btnSearch" runat="server" Text="Search" OnClick="btnSearch_Click" />
    <asp:Button ID="btnGenReport" runat="server" Text="Report" OnClick="btnGenReport_Click" />
    <asp:Button ID="btnAdd" runat="server" Text="Add ATM Claim" OnClick="btnAdd_Click" />
    <asp:Button ID="btnAdd1" runat="server" Text="Add POS Claim" OnClick="btnAdd1_Click" />
    <br /><asp:Label ID="lblError" runat="server" ForeColor="Red" />
    <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" DataKeyNames="claim_id"
        OnRowCommand="GridView1_RowCommand" OnSelectedIndexChanged="GridView1_SelectedIndexChanged">
        <Columns>
            <asp:BoundField DataField="claim_id" HeaderText="Claim ID" />
            <asp:BoundField DataField="org_claim_id" HeaderText="SAMA Claim ID" />
            <asp:BoundField DataField="card_number" HeaderText="Card Number" />
            <asp:BoundField DataField="tran_date" HeaderText="Tran. Date" />
            <asp:BoundField DataField="term_id" HeaderText="Terminal" />
            <asp:BoundField DataField="tran_amount" HeaderText="Tran. Amount" />
            <asp:BoundField DataField="claim_amount" HeaderText="Claim Amount" />
            <asp:BoundField DataField="rrn" HeaderText="RRN" />
            <asp:BoundField DataField="status_desc" HeaderText="Status" />
            <asp:BoundField DataField="sama_status_desc" HeaderText="SAMA Status" />
            <asp:BoundField DataField="event_name" HeaderText="Event" />
            <asp:BoundField DataField="on_off_us" HeaderText="On/Off" />
            <asp:BoundField DataField="active" HeaderText="Active" />
            <asp:ButtonField CommandName="i" Text="Investigate" />
            <asp:ButtonField CommandName="d" Text="Inactivate" />
            <asp:ButtonField CommandName="r" Text="Reset" />
        </Columns>
    </asp:GridView>
    Page <asp:DropDownList ID="ddlPages" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlPages_SelectedIndexChanged" />
</asp:Content>
