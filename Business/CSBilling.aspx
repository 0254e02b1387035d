<%@ Page Language="C#" MasterPageFile="~/MasterPages/Main.master" CodeFile="~/015_lanlefen/src/Datastage_Jobs/Business_CSBilling.aspx.cs" Inherits="Business_CSBilling" Title="Card-Scheme Billing" %>
<%@ Register Src="~/UserControls/DatePicker.ascx" TagName="DatePicker" TagPrefix="uc" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>Card-Scheme Billing</h3>
    <table>
        <tr><td>Card Scheme</td><td><asp:DropDownList ID="ddlCScheme" runat="server" DataTextField="product_name" DataValueField="product_name"
                AutoPostBack="true" OnSelectedIndexChanged="ddlCScheme_SelectedIndexChanged" /></td></tr>
        <tr><td>Settlement Date</td><td><uc:DatePicker ID="dtp_scsdate" runat="server" /></td></tr>
    </table>
    <asp:Button ID="btnSearch" runat="server" Text="Search" OnClick="btnSearch_Click" />
    <asp:Button ID="btnReset" runat="server" Text="Reset" OnClick="btnReset_Click" />
    <div style="display:none">
        <asp:TextBox ID="txtproductid" runat="server" /><asp:TextBox ID="txtfilentype" runat="server" /><asp:TextBox ID="txtjobname" runat="server" />
        <asp:Label ID="LblFLStatus" runat="server" /><asp:Label ID="LblLSettlements" runat="server" /><asp:Label ID="LblQBFProcess" runat="server" />
        <asp:Label ID="LblQBFNumber" runat="server" />
    </div>
    <br /><asp:Label ID="lbl_error" runat="server" ForeColor="Red" />
    <asp:Panel ID="fu_label" runat="server" Visible="false"><asp:Label ID="Lbl_FileName" runat="server" Text="Choose File:" /></asp:Panel>
    <asp:Panel ID="fileupload" runat="server" Visible="false"><asp:FileUpload ID="FileUpload1" runat="server" /></asp:Panel>
    <asp:Button ID="btnUpload" runat="server" Text="Upload" OnClick="btnUpload_Click" Visible="false" />

    <asp:Panel ID="pnl_FLSResults" runat="server" Visible="false">
        <h4>Loaded Files</h4>
        <asp:GridView ID="GV_FileLS" runat="server" AutoGenerateColumns="false" DataKeyNames="file_date" ShowFooter="true"
            OnRowCommand="GV_FileLS_RowCommand" OnRowCreated="GV_FileLS_RowCreated" OnRowDataBound="GV_FileLS_RowDataBound" OnPreRender="GV_FileLS_PreRender">
            <Columns>
                <asp:BoundField DataField="file_name" HeaderText="File" />
                <asp:BoundField DataField="file_id" HeaderText="File Id" />
                <asp:BoundField DataField="file_number" HeaderText="File Number" />
                <asp:BoundField DataField="file_date" HeaderText="File Date" />
                <asp:BoundField DataField="total_records" HeaderText="Records" />
                <asp:BoundField DataField="status" HeaderText="Status" />
                <asp:TemplateField>
                    <ItemTemplate>
                        <asp:Button ID="btn_summary" runat="server" Text="Settlement" CommandName="v" />
                        <asp:Button ID="btn_details" runat="server" Text="Settlement Entries" CommandName="d" CommandArgument='<%# Container.DataItemIndex %>' />
                        <asp:Button ID="btn_breakdown" runat="server" Text="Breakdown" CommandName="vb" />
                    </ItemTemplate>
                </asp:TemplateField>
            </Columns>
        </asp:GridView>
    </asp:Panel>

    <asp:Panel ID="pnl_BreakdownFR" runat="server" Visible="false">
        <h4>Quarterly Breakdown</h4>
        <asp:GridView ID="GV_BFileLS" runat="server" AutoGenerateColumns="false" OnRowDataBound="GV_BFileLS_RowDataBound" OnPreRender="GV_BFileLS_PreRender">
            <Columns>
                <asp:BoundField DataField="card_type_1" HeaderText="Card Type" />
                <asp:BoundField DataField="file_number" HeaderText="File Number" />
                <asp:BoundField DataField="description" HeaderText="Description" />
                <asp:BoundField DataField="atm_amount" HeaderText="ATM" />
                <asp:BoundField DataField="pos_amount" HeaderText="POS" />
                <asp:BoundField DataField="general_amount" HeaderText="General" />
                <asp:BoundField DataField="other_amount" HeaderText="Other" />
                <asp:BoundField DataField="total_amount" HeaderText="Total" />
                <asp:BoundField DataField="id" HeaderText="Id" />
            </Columns>
        </asp:GridView>
        <asp:Button ID="btnProcess" runat="server" Text="Process Breakdown" OnClick="btnProcess_Click" />
    </asp:Panel>

    <asp:Panel ID="pnlSettlements" runat="server" Visible="false">
        <h4><asp:Label ID="LblNetTitle" runat="server" /> &nbsp; File <asp:Label ID="LblFileNumber" runat="server" /></h4>
        USD
        <asp:GridView ID="GV_Settlements_USD" runat="server" AutoGenerateColumns="false" OnRowDataBound="GV_Settlements_USD_RowDataBound">
            <Columns>
                <asp:BoundField DataField="card_type" HeaderText="Card Type" />
                <asp:BoundField DataField="atm_usd_amount" HeaderText="ATM" DataFormatString="{0:N2}" />
                <asp:BoundField DataField="pos_usd_amount" HeaderText="POS" DataFormatString="{0:N2}" />
                <asp:BoundField DataField="general_usd_amount" HeaderText="General" DataFormatString="{0:N2}" />
                <asp:BoundField DataField="total" HeaderText="Total" DataFormatString="{0:N2}" />
            </Columns>
        </asp:GridView>
        Net Total USD: <asp:Label ID="lblNetTotal_USD" runat="server" />
        <br />SAR
        <asp:GridView ID="GV_Settlements_SAR" runat="server" AutoGenerateColumns="false" OnRowDataBound="GV_Settlements_SAR_RowDataBound"
            OnRowCommand="GV_Settlements_SAR_RowCommand">
            <Columns>
                <asp:BoundField DataField="card_type" HeaderText="Card Type" />
                <asp:BoundField DataField="atm_sar_amount" HeaderText="ATM" DataFormatString="{0:N2}" />
                <asp:BoundField DataField="pos_sar_amount" HeaderText="POS" DataFormatString="{0:N2}" />
                <asp:BoundField DataField="general_sar_amount" HeaderText="General" DataFormatString="{0:N2}" />
                <asp:BoundField DataField="total" HeaderText="Total" DataFormatString="{0:N2}" />
                <asp:ButtonField CommandName="r" Text="Report" />
            </Columns>
        </asp:GridView>
        Net Total SAR: <asp:Label ID="lblNetTotal_SAR" runat="server" />
        <asp:Panel ID="SA_RRate" runat="server">SAR Rate: <asp:Label ID="Lbl_SARRate" runat="server" /></asp:Panel>
        <asp:Panel ID="VB_Amount" runat="server">Billing Amount (SAR): <asp:Label ID="Lbl_VBAmount" runat="server" /></asp:Panel>
        <asp:Button ID="btnGenerate" runat="server" Text="Generate Settlement Entries" OnClick="btnGenerate_Click" />
    </asp:Panel>
</asp:Content>
