<%@ Page Language="C#" MasterPageFile="~/MasterPages/Main.master" CodeFile="~/015_lanlefen/src/project2/Business_Repl_2.aspx.cs" Inherits="Business_Repl_2" Title="ATM Replenishment (Deposit)" %>
<%@ Register Src="~/UserControls/DatePicker.ascx" TagName="DatePicker" TagPrefix="uc" %>
<%@ Register Assembly="stubs" Namespace="AjaxControlToolkit" TagPrefix="ajaxToolkit" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<h3>ATM Replenishment (Deposit)</h3>
<asp:Label ID="lblError" runat="server" ForeColor="Red" />
<asp:Label ID="lblError1" runat="server" ForeColor="Red" />
<asp:Panel ID="pnlSearch" runat="server">
    <table>
        <tr><td>ATM No.</td><td><asp:TextBox ID="txtTerminal" runat="server" MaxLength="4" />
            <ajaxToolkit:AutoCompleteExtender ID="AutoCompleteExtender1" runat="server" TargetControlID="txtTerminal" ServiceMethod="GetCompletionList" MinimumPrefixLength="1" CompletionSetCount="10" /></td></tr>
        <tr><td>Previous Replenishment Date</td><td><uc:DatePicker ID="DatePicker1" runat="server" /></td>
            <td>Time</td><td><asp:TextBox ID="txtPrevTime" runat="server" placeholder="HH:MM:SS" /></td></tr>
        <tr><td>Replenishment Date</td><td><uc:DatePicker ID="DatePicker2" runat="server" /></td></tr>
        <tr id="row1" runat="server"><td><asp:Label ID="lblTime" runat="server" Text="Replenishment Time" /></td>
            <td><asp:TextBox ID="txtTime" runat="server" /></td></tr>
    </table>
    <asp:Button ID="Button1" runat="server" Text="Search" OnClick="Button1_Click" />
    <asp:Button ID="btnAdd" runat="server" Text="Add" OnClick="btnAdd_Click" />
</asp:Panel>

<asp:Panel ID="pnlResult" runat="server">
    <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" DataKeyNames="rid"
        OnRowCommand="GridView1_RowCommand" OnRowCreated="GridView1_RowCreated">
        <Columns>
            <asp:ButtonField CommandName="e" Text="View" />
            <asp:BoundField DataField="terminal_id" HeaderText="Terminal" />
            <asp:BoundField DataField="prev_replenishment_date" HeaderText="Prev. Repl. Date" />
            <asp:BoundField DataField="prev_replenishment_time" HeaderText="Prev. Repl. Time" />
            <asp:BoundField DataField="replenishment_date" HeaderText="Repl. Date" />
            <asp:BoundField DataField="replenishment_time" HeaderText="Repl. Time" />
            <asp:BoundField DataField="acct_number" HeaderText="GL Account" />
            <asp:BoundField DataField="replenishment_currency" HeaderText="Currency" />
            <asp:BoundField DataField="opening_balance" HeaderText="Opening Balance" />
            <asp:BoundField DataField="closing_balance" HeaderText="Closing Balance" />
            <asp:BoundField DataField="gl_amount_dispensed" HeaderText="GL Deposited" />
            <asp:BoundField DataField="overall_atm_diff" HeaderText="Difference" />
            <asp:BoundField DataField="bancs_recon_result" HeaderText="Result" />
            <asp:BoundField DataField="status_desc" HeaderText="Status" />
        </Columns>
    </asp:GridView>
    Page <asp:DropDownList ID="ddlPages" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlPages_SelectedIndexChanged" />
</asp:Panel>

<asp:Panel ID="pnl_confirmation_recon" runat="server" Visible="false">
    Save the replenishment data?
    <asp:Button ID="btn_conf_ok" runat="server" Text="OK" OnClick="btn_conf_ok_Click" />
    <asp:Button ID="btn_conf_cancel" runat="server" Text="Cancel" OnClick="btn_conf_cancel_Click" />
</asp:Panel>

<asp:Panel ID="pnl_confirmation_glentry" runat="server" Visible="false">
    Enter a manual GL entry for this replenishment?
    <asp:Button ID="btn_confirm_ok_glentry" runat="server" Text="OK" OnClick="btn_confirm_ok_glentry_Click" />
    <asp:Button ID="btn_confirm_cancel_glentry" runat="server" Text="Cancel" OnClick="btn_confirm_cancel_glentry_Click" />
</asp:Panel>

<asp:Panel ID="pnlControls" runat="server" Visible="false">
    <table>
        <tr><td>Branch</td><td><asp:DropDownList ID="DropDownList1" runat="server" DataTextField="branch_name" DataValueField="branch_code" /></td>
            <td>Terminal</td><td><asp:TextBox ID="txtATMNumberAdd" runat="server" /></td></tr>
        <tr><td>Previous Replenishment Date</td><td><uc:DatePicker ID="datePrev" runat="server" /><asp:Label ID="lblPrevReplDate" runat="server" /></td>
            <td>Time</td><td><asp:TextBox ID="txtPreTime" runat="server" placeholder="HH:MM:SS" /></td></tr>
        <tr><td>Replenishment Date</td><td><uc:DatePicker ID="dateCurrent" runat="server" /><asp:Label ID="lblReplDate" runat="server" /></td>
            <td>Time</td><td><asp:TextBox ID="txtRepTime" runat="server" placeholder="HH:MM:SS" /></td></tr>
        <tr><td>B24 Previous Replenishment Date</td><td><uc:DatePicker ID="dateB24PrevDate" runat="server" /></td>
            <td>Time</td><td><asp:TextBox ID="txtPrevB24Time" runat="server" placeholder="HH:MM:SS" /></td></tr>
        <tr><td>B24 Replenishment Date</td><td><uc:DatePicker ID="dateB24Date" runat="server" /></td>
            <td>Time</td><td><asp:TextBox ID="txtB24Time" runat="server" placeholder="HH:MM:SS" /></td></tr>
        <tr><td>Currency</td><td><asp:DropDownList ID="ddlCurrency" runat="server" DataTextField="curr_name" DataValueField="curr_code" />
            <asp:TextBox ID="TextBox5" runat="server" /></td>
            <td>Status</td><td><asp:DropDownList ID="ddlStatus" runat="server" DataTextField="status_desc" DataValueField="status_code" /></td></tr>
        <tr><td>Amount Deposited (EJ)</td><td><asp:TextBox ID="TextBox6" runat="server" /></td>
            <td>GL Amount Deposited</td><td><asp:TextBox ID="TextBox3" runat="server" /></td></tr>
        <tr><td>Amount from Vault</td><td><asp:TextBox ID="TextBox7" runat="server" /></td>
            <td>Amount to Vault</td><td><asp:TextBox ID="TextBox8" runat="server" /></td></tr>
        <tr><td>Opening Balance</td><td><asp:TextBox ID="TextBox11" runat="server" /></td>
            <td>Closing Balance</td><td><asp:TextBox ID="TextBox12" runat="server" /></td></tr>
        <tr><td>Overall Difference</td><td><asp:TextBox ID="TextBox15" runat="server" /></td>
            <td>Result</td><td><asp:Label ID="lblBANCS" runat="server" /></td></tr>
        <tr><td>Modify Reason</td><td><asp:DropDownList ID="ddlModifyReason" runat="server" DataTextField="reason_desc" DataValueField="reason_code" /></td>
            <td>Error Description</td><td><asp:TextBox ID="TextBox1" runat="server" /></td></tr>
        <tr><td>From Base24</td><td><asp:CheckBox ID="chkFromBase24" runat="server" /></td>
            <td>EJ</td><td><asp:Label ID="lblClAdd" runat="server" /></td></tr>
    </table>
    <asp:Panel ID="pnlReadOnly" runat="server">
        <table>
            <tr><td>Record Date</td><td><asp:TextBox ID="TextBox10" runat="server" ReadOnly="true" /></td>
                <td>Record Type</td><td><asp:TextBox ID="TextBox16" runat="server" ReadOnly="true" /></td></tr>
            <tr><td>GL / ATM Difference</td><td><asp:TextBox ID="TextBox13" runat="server" ReadOnly="true" /></td>
                <td>EJ / Switch Difference</td><td><asp:TextBox ID="TextBox14" runat="server" ReadOnly="true" /></td></tr>
            <tr><td>Switch Amount Deposited</td><td><asp:TextBox ID="TextBox19" runat="server" ReadOnly="true" /></td></tr>
            <tr><td>Verified Date</td><td><asp:TextBox ID="TextBox17" runat="server" ReadOnly="true" /></td>
                <td>Verified Time</td><td><asp:TextBox ID="TextBox18" runat="server" ReadOnly="true" /></td></tr>
            <tr><td>B24 Dispensed</td><td><asp:TextBox ID="TextBox20" runat="server" ReadOnly="true" /></td>
                <td>B24 from Vault</td><td><asp:TextBox ID="TextBox21" runat="server" ReadOnly="true" /></td></tr>
            <tr><td>B24 to Vault</td><td><asp:TextBox ID="TextBox22" runat="server" ReadOnly="true" /></td></tr>
            <tr><td>Rejected</td><td><asp:TextBox ID="txtRejected" runat="server" ReadOnly="true" /></td>
                <td>Retracted</td><td><asp:TextBox ID="txtRetracted" runat="server" ReadOnly="true" /></td></tr>
            <tr><td>Entered By</td><td><asp:Label ID="lblUser" runat="server" /> <asp:Label ID="lblUserDate" runat="server" /></td></tr>
        </table>
        <div id="divClaims">
            <b>Claims</b>
            <asp:GridView ID="GridView2" runat="server" />
            Page <asp:DropDownList ID="DropDownList3" runat="server" AutoPostBack="true" OnSelectedIndexChanged="DropDownList3_SelectedIndexChanged" />
        </div>
    </asp:Panel>
    <asp:Button ID="btnSave" runat="server" Text="Save" OnClick="btnSave_Click" />
    <asp:Button ID="btnEdit" runat="server" Text="Edit" OnClick="btnEdit_Click1" />
    <asp:Button ID="btnManualGLEntry" runat="server" Text="Manual GL Entry" OnClick="btnManualGLEntry_Click" />
    <asp:Button ID="btn_DifferenceGlEntry" runat="server" Text="Difference GL Entry" OnClick="btn_DifferenceGlEntry_Click" />
    <asp:Button ID="btnCancel" runat="server" Text="Cancel" OnClick="btnCancel_Click" />
</asp:Panel>

<asp:Panel ID="pnlManualGlEntry" runat="server" Visible="false">
    <b>Manual GL Entry</b>
    <table>
        <tr><td>Terminal</td><td><asp:TextBox ID="txtTerminalID" runat="server" /></td></tr>
        <tr><td>Replenishment Date</td><td><asp:TextBox ID="txtReplDate" runat="server" /><uc:DatePicker ID="dtReplDate" runat="server" /></td></tr>
        <tr><td>Replenishment Time</td><td><asp:TextBox ID="txtReplTime" runat="server" /></td></tr>
        <tr><td>ATM Type</td><td><asp:DropDownList ID="ddlReplType" runat="server">
            <asp:ListItem Value="009" Text="Dispense" />
            <asp:ListItem Value="030" Text="Deposit" />
        </asp:DropDownList></td></tr>
        <tr><td>Currency</td><td><asp:DropDownList ID="DropDownList2" runat="server" DataTextField="curr_name" DataValueField="curr_code" /></td></tr>
        <tr><td>GL Account No.</td><td><asp:TextBox ID="txtGLAccountNo" runat="server" /></td></tr>
        <tr><td>Opening Balance</td><td><asp:TextBox ID="txtOpeningBalance" runat="server" /></td></tr>
        <tr><td>Closing Balance</td><td><asp:TextBox ID="txtClosingBalance" runat="server" /></td></tr>
    </table>
    <asp:Button ID="btnSaveManualGlEntry" runat="server" Text="Save" OnClick="btnSaveManualGlEntry_Click" />
    <asp:Button ID="btnCancelManualGlEntry" runat="server" Text="Cancel" OnClick="btnCancelManualGlEntry_Click" />
</asp:Panel>

<asp:Panel ID="PanelGlEntrySave" runat="server" Visible="false">
    <b>Difference GL Entry</b>
    <table>
        <tr><td>Shortage Type</td><td><asp:DropDownList ID="ddlShortageType" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlShortageType_SelectedIndexChanged">
            <asp:ListItem Value="0" Text="------ Shortage Type ------" />
            <asp:ListItem Value="1" Text="Customer Shortage" />
            <asp:ListItem Value="2" Text="Cash in Transit Shortage" />
        </asp:DropDownList></td></tr>
        <tr><td>ATM No.</td><td><asp:Label ID="lbl_ATM_NO" runat="server" /></td></tr>
        <tr><td>Created</td><td><asp:Label ID="lbl_CreatedDate" runat="server" /></td></tr>
        <tr><td>Posting for Replenishment Date</td><td><asp:Label ID="lbl_Posting_for_ReplDate" runat="server" /></td></tr>
        <tr><td>ATM Account</td><td><asp:Label ID="lbl_Acct_number" runat="server" /></td></tr>
        <tr><td>Settlement Account</td><td><asp:Label ID="lbl_settle_account" runat="server" /></td></tr>
        <tr><td>Transaction Type</td><td><asp:Label ID="lbl_txn_type" runat="server" /></td></tr>
        <tr><td>Amount</td><td><asp:Label ID="lbl_gl_tran_amt" runat="server" /></td></tr>
        <tr><td>Description</td><td><asp:TextBox ID="txt_GL_Desc" runat="server" Width="400" /></td></tr>
        <tr><td>Approved By</td><td><asp:Label ID="lbl_approved_by" runat="server" /> <asp:Label ID="lbl_approve_date" runat="server" /></td></tr>
        <tr><td>Posted</td><td><asp:Label ID="lbl_POSTED" runat="server" /></td></tr>
        <tr><td>Entry No.</td><td><asp:Label ID="lbl_GPE_CODE" runat="server" /></td></tr>
    </table>
    <asp:Label ID="lblError_PanelGlEntrySave" runat="server" ForeColor="Red" />
    <asp:Button ID="btn_GlEntrySave" runat="server" Text="Create Entry" OnClick="btn_GlEntrySave_Click" />
    <asp:Button ID="btn_GlEntryDelete" runat="server" Text="Delete Entry" OnClick="btn_GlEntryDelete_Click" />
    <asp:Button ID="btn_GlEntryCancel" runat="server" Text="Close" OnClick="btn_GlEntryCancel_Click" />
</asp:Panel>
</asp:Content>
