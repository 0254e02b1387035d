<%@ Page Language="C#" MasterPageFile="~/MasterPages/Main.master" Inherits="Business_ATM_Jard" Title="ATM JARD" %>
<%@ Register Src="~/UserControls/DatePicker.ascx" TagName="DatePicker" TagPrefix="uc1" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>ATM JARD Forms</h3>
    <asp:HiddenField ID="jardID" runat="server" />
    <table>
        <tr><td>ATM Number</td><td><asp:TextBox ID="txt_atmNumberFilter" runat="server" /></td>
            <td>Currency</td><td><asp:DropDownList ID="ddl_rplCurrency_filter" runat="server">
                <asp:ListItem Value="" Text="------ All ------" /><asp:ListItem Value="SAR" /><asp:ListItem Value="USD" /></asp:DropDownList></td>
            <td>Replenishment Date</td><td><uc1:DatePicker ID="dtp_rplDate" runat="server" /></td>
            <td><asp:Button ID="btn_search" runat="server" Text="Search" OnClick="btn_search_Click" /></td></tr>
    </table>
    <asp:Label ID="lbl_error" runat="server" ForeColor="Red" /><br />
    <asp:Label ID="lbl_capturedCardsError" runat="server" ForeColor="Red" />
    <asp:Panel ID="pnl_result" runat="server">
        <asp:GridView ID="grd_jardResult" runat="server" AutoGenerateColumns="false" DataKeyNames="ajt" AllowPaging="true" PageSize="10"
            OnRowCommand="grd_jardResult_RowCommand" OnPageIndexChanging="grd_jardResult_PageIndexChanging">
            <Columns>
                <asp:BoundField DataField="ajt" HeaderText="JARD No." />
                <asp:BoundField DataField="repl_curr" HeaderText="Currency" />
                <asp:BoundField DataField="atm_no" HeaderText="ATM" />
                <asp:BoundField DataField="last_repl_date" HeaderText="Last Repl. Date" />
                <asp:BoundField DataField="curr_repl_date" HeaderText="Repl. Date" />
                <asp:BoundField DataField="jard_status" HeaderText="Status" />
                <asp:ButtonField CommandName="u" Text="Edit" />
                <asp:ButtonField CommandName="v" Text="View" />
                <asp:ButtonField CommandName="d" Text="Delete" />
            </Columns>
        </asp:GridView>
    </asp:Panel>
    <asp:Panel ID="pnl_addNew" runat="server">
        <asp:Button ID="btn_addNew" runat="server" Text="Add New JARD" OnClick="btn_addNew_Click" />
    </asp:Panel>
    <asp:Panel ID="pnl_jardDetails" runat="server">
        <table>
            <tr><td>ATM Number</td><td><asp:TextBox ID="txt_atmNumber" runat="server" /></td>
                <td>Currency</td><td><asp:DropDownList ID="ddl_rplCurrency" runat="server"><asp:ListItem Value="SAR" /><asp:ListItem Value="USD" /></asp:DropDownList></td></tr>
            <tr><td>Last Replenishment Date</td><td><asp:Label ID="lbl_lastReplDate" runat="server" /></td>
                <td>Current Replenishment Date</td><td><asp:Label ID="lbl_currentReplDate" runat="server" /></td></tr>
            <tr><td>Replenishment Time (HH:MM)</td><td><asp:TextBox ID="txt_replTime" runat="server" /></td>
                <td>Retract Amount</td><td><asp:TextBox ID="txt_retractAmount" runat="server" /></td></tr>
            <tr><td>First Transaction No.</td><td><asp:TextBox ID="txt_firstTranNo" runat="server" /></td>
                <td>Last Transaction No.</td><td><asp:TextBox ID="txt_lastTranNo" runat="server" /></td></tr>
        </table>
        <asp:Button ID="btn_addJard" runat="server" Text="Add JARD" OnClick="btn_addJard_Click" />
        <asp:Button ID="btn_cancel_basicDetails" runat="server" Text="Cancel" OnClick="btn_cancel_basicDetails_Click" />
    </asp:Panel>
    <asp:Panel ID="pnl_jardDetailsDenos" runat="server">
        <table>
            <tr><th></th><th>10 SAR</th><th>20 SAR</th><th>50 SAR</th><th>100 SAR</th><th>500 SAR</th><th>100 USD</th><th>Total</th></tr>
            <tr><td>Opening Physical Cash</td><td><asp:TextBox ID="txt_opnPhyCash_10SR" runat="server" Width="70" AutoPostBack="true" OnTextChanged="txt_opnPhyCash_TextChanged" /></td><td><asp:TextBox ID="txt_opnPhyCash_20SR" runat="server" Width="70" AutoPostBack="true" OnTextChanged="txt_opnPhyCash_TextChanged" /></td><td><asp:TextBox ID="txt_opnPhyCash_50SR" runat="server" Width="70" AutoPostBack="true" OnTextChanged="txt_opnPhyCash_TextChanged" /></td><td><asp:TextBox ID="txt_opnPhyCash_100SR" runat="server" Width="70" AutoPostBack="true" OnTextChanged="txt_opnPhyCash_TextChanged" /></td><td><asp:TextBox ID="txt_opnPhyCash_500SR" runat="server" Width="70" AutoPostBack="true" OnTextChanged="txt_opnPhyCash_TextChanged" /></td><td><asp:TextBox ID="txt_opnPhyCash_100USD" runat="server" Width="70" /></td><td><asp:Label ID="lbl_openPhyCashTotal" runat="server" /></td></tr>
            <tr><td>Opening Cash (EJ)</td><td><asp:TextBox ID="txt_opnCashEJ_10SR" runat="server" Width="70" /></td><td><asp:TextBox ID="txt_opnCashEJ_20SR" runat="server" Width="70" /></td><td><asp:TextBox ID="txt_opnCashEJ_50SR" runat="server" Width="70" /></td><td><asp:TextBox ID="txt_opnCashEJ_100SR" runat="server" Width="70" /></td><td><asp:TextBox ID="txt_opnCashEJ_500SR" runat="server" Width="70" /></td><td><asp:TextBox ID="txt_opnCashEJ_100USD" runat="server" Width="70" /></td><td><asp:Label ID="lbl_openEJCashTotal" runat="server" /></td></tr>
            <tr><td>Cash Dispensed (EJ)</td><td><asp:TextBox ID="txt_cashDispensed_10SR" runat="server" Width="70" /></td><td><asp:TextBox ID="txt_cashDispensed_20SR" runat="server" Width="70" /></td><td><asp:TextBox ID="txt_cashDispensed_50SR" runat="server" Width="70" /></td><td><asp:TextBox ID="txt_cashDispensed_100SR" runat="server" Width="70" /></td><td><asp:TextBox ID="txt_cashDispensed_500SR" runat="server" Width="70" /></td><td><asp:TextBox ID="txt_cashDispensed_100USD" runat="server" Width="70" /></td><td><asp:Label ID="lbl_dispCashTotal" runat="server" /></td></tr>
            <tr><td>Closing Cash (ATM Slip)</td><td><asp:TextBox ID="txt_closeCashATMSlip_10SR" runat="server" Width="70" /></td><td><asp:TextBox ID="txt_closeCashATMSlip_20SR" runat="server" Width="70" /></td><td><asp:TextBox ID="txt_closeCashATMSlip_50SR" runat="server" Width="70" /></td><td><asp:TextBox ID="txt_closeCashATMSlip_100SR" runat="server" Width="70" /></td><td><asp:TextBox ID="txt_closeCashATMSlip_500SR" runat="server" Width="70" /></td><td><asp:TextBox ID="txt_closeCashATMSlip_100USD" runat="server" Width="70" /></td><td><asp:Label ID="lbl_closeCashTotal" runat="server" /></td></tr>
            <tr><td>Closing Physical Cash Count</td><td><asp:TextBox ID="txt_closePhyCashCount_10SR" runat="server" Width="70" /></td><td><asp:TextBox ID="txt_closePhyCashCount_20SR" runat="server" Width="70" /></td><td><asp:TextBox ID="txt_closePhyCashCount_50SR" runat="server" Width="70" /></td><td><asp:TextBox ID="txt_closePhyCashCount_100SR" runat="server" Width="70" /></td><td><asp:TextBox ID="txt_closePhyCashCount_500SR" runat="server" Width="70" /></td><td><asp:TextBox ID="txt_closePhyCashCount_100USD" runat="server" Width="70" /></td><td><asp:Label ID="lbl_closePhyCashTotal" runat="server" /></td></tr>
            <tr><td>Difference</td><td colspan="7"><asp:Label ID="lbl_difference" runat="server" /></td></tr>
        </table>
        <asp:Panel ID="pnl_capturedCards" runat="server">
            <h4>Captured Cards</h4>
            Number of Captured Cards <asp:TextBox ID="txt_capturedCardsNo" runat="server" /><br />
            Card Number <asp:TextBox ID="txt_capturedCard_cardNo" runat="server" />
            Type <asp:DropDownList ID="ddl_capturedCard_cardType" runat="server" DataTextField="service_name" DataValueField="service_id" />
            Issuer Bank <asp:TextBox ID="txt_capturedCard_issuerBank" runat="server" />
            Card Holder <asp:TextBox ID="txt_capturedCard_holderName" runat="server" />
            <asp:Button ID="btn_addCard" runat="server" Text="Add Card" OnClick="btn_addCard_Click" />
            <asp:Panel ID="pnl_capturedCardsGridPnl" runat="server">
                <asp:GridView ID="grd_capturedCards" runat="server" AutoGenerateColumns="false" DataKeyNames="card_number" OnRowCommand="grd_capturedCards_RowCommand">
                    <Columns>
                        <asp:BoundField DataField="card_number" HeaderText="Card Number" />
                        <asp:BoundField DataField="card_type" HeaderText="Type" />
                        <asp:BoundField DataField="issuer" HeaderText="Issuer" />
                        <asp:BoundField DataField="cardholder_name" HeaderText="Card Holder" />
                        <asp:ButtonField CommandName="d" Text="Delete" />
                    </Columns>
                </asp:GridView>
            </asp:Panel>
        </asp:Panel>
        <asp:Button ID="btn_save" runat="server" Text="Save" OnClick="btn_save_Click" />
        <asp:Button ID="btn_close" runat="server" Text="Close JARD" OnClick="btn_close_Click" />
        <asp:Button ID="btn_print" runat="server" Text="Print" OnClick="btn_print_Click" />
        <asp:Button ID="btn_cancel" runat="server" Text="Cancel" OnClick="btn_cancel_Click" />
    </asp:Panel>
</asp:Content>
