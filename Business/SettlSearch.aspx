<%@ Page Language="C#" MasterPageFile="~/MasterPages/Main.master" CodeFile="~/004_Business/src/logs/reconapp/Settlement_UI/SettlementFiles/SettlSearch.aspx.cs" Inherits="SettlSearch" Title="Card-Scheme Settlement" %>
<%@ Register Src="~/UserControls/DatePicker.ascx" TagName="DatePicker" TagPrefix="uc" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <script type="text/javascript">function scrollWin() { window.scrollTo(0, document.body.scrollHeight); }</script>
    <h3><asp:Label ID="lblTitle" runat="server" /></h3>
    <table>
        <tr><td>Product</td><td><asp:DropDownList ID="ddlProducts" runat="server" DataTextField="product_name" DataValueField="product_id"
                AutoPostBack="true" OnSelectedIndexChanged="ddlProducts_SelectedIndexChanged" /></td></tr>
        <tr><td>Currency</td><td><asp:DropDownList ID="ddlCurrency" runat="server" DataTextField="cardscheme_curr_name" DataValueField="cardscheme_curr_name" /></td></tr>
        <tr><td>Settlement Date</td><td><uc:DatePicker ID="dt_SettleDate" runat="server" /></td></tr>
    </table>
    <asp:Button ID="Button3" runat="server" Text="Search" OnClick="ButtonSearch_Click" />
    <asp:Label ID="lblError" runat="server" ForeColor="Red" />
    <asp:Label ID="Lbl_MannualDif" runat="server" ForeColor="Red" />

    <asp:Panel ID="PanelMcAcq" runat="server" Visible="false">
        <h4>MasterCard Acquirer Settlement Cycles</h4>
        <asp:GridView ID="gvMcAcq" runat="server" AutoGenerateColumns="false" OnRowCreated="gvMcAcq_RowCreated">
            <Columns>
                <asp:TemplateField><ItemTemplate><asp:CheckBox ID="chkRow" runat="server" /></ItemTemplate></asp:TemplateField>
                <asp:BoundField DataField="file_number" HeaderText="File" />
                <asp:BoundField DataField="settl_date" HeaderText="Settlement Date" />
                <asp:BoundField DataField="cycle_no" HeaderText="Cycle" />
                <asp:BoundField DataField="amount" HeaderText="Amount" />
                <asp:BoundField DataField="result" HeaderText="Result" />
            </Columns>
        </asp:GridView>
        <asp:Button ID="bttn_ProcessCycles" runat="server" Text="Process Selected Cycles" OnClick="bttn_ProcessdMcAcqSettlementCycle" />
    </asp:Panel>

    <asp:Panel ID="pnlResult" runat="server" Visible="false">
        File: <asp:Label ID="lbl_File_Number" runat="server" /> &nbsp; GL Status: <asp:Label ID="lbl_Status" runat="server" />
        &nbsp; CR - DR Difference: <asp:Label ID="lbl_CR_DR_Diff" runat="server" />
        <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" DataKeyNames="entry_id" ShowFooter="true"
            OnRowCommand="GridView1_RowCommand" OnRowCreated="GridView1_RowCreated">
            <Columns>
                <asp:BoundField DataField="event_name" HeaderText="Event" />
                <asp:BoundField DataField="gl_account" HeaderText="From Account" />
                <asp:BoundField DataField="to_account" HeaderText="To Account" />
                <asp:BoundField DataField="currency" HeaderText="Currency" />
                <asp:BoundField DataField="narrative" HeaderText="Narrative" />
                <asp:BoundField DataField="dbamt" HeaderText="Debit (SAR)" DataFormatString="{0:N2}" />
                <asp:BoundField DataField="cramt" HeaderText="Credit (SAR)" DataFormatString="{0:N2}" />
                <asp:BoundField DataField="event_code" HeaderText="Event Code" />
                <asp:BoundField DataField="file_number" HeaderText="File" />
                <asp:BoundField DataField="status" HeaderText="Status" />
                <asp:BoundField DataField="manual_flag" HeaderText="Manual" />
                <asp:ButtonField CommandName="v" Text="Transactions" />
                <asp:ButtonField CommandName="d" Text="Delete" />
            </Columns>
        </asp:GridView>
        <h4>VAT Entries</h4>
        <asp:GridView ID="GridViewVAT" runat="server" AutoGenerateColumns="false" DataKeyNames="entry_id" ShowFooter="true"
            OnRowCommand="GridViewVAT_RowCommand" OnRowCreated="GridViewVAT_RowCreated">
            <Columns>
                <asp:BoundField DataField="event_name" HeaderText="Event" />
                <asp:BoundField DataField="gl_account" HeaderText="From Account" />
                <asp:BoundField DataField="to_account" HeaderText="To Account" />
                <asp:BoundField DataField="currency" HeaderText="Currency" />
                <asp:BoundField DataField="narrative" HeaderText="Narrative" />
                <asp:BoundField DataField="dbamt" HeaderText="Debit (SAR)" DataFormatString="{0:N2}" />
                <asp:BoundField DataField="cramt" HeaderText="Credit (SAR)" DataFormatString="{0:N2}" />
                <asp:BoundField DataField="event_code" HeaderText="Event Code" />
                <asp:BoundField DataField="file_number" HeaderText="File" />
                <asp:BoundField DataField="status" HeaderText="Status" />
                <asp:BoundField DataField="manual_flag" HeaderText="Manual" />
                <asp:ButtonField CommandName="v" Text="Transactions" />
            </Columns>
        </asp:GridView>
        <asp:Panel ID="rowBttn" runat="server">
            <asp:Button ID="bttn_AddDiff" runat="server" Text="Add Manual Difference" OnClick="bttn_AddDiff_Click" />
            <asp:Button ID="ButtonSubmitForApproval" runat="server" Text="Submit for Approval" OnClick="ButtonSubmitForApproval_Click" />
            <asp:Button ID="ButtonRejectForApproval" runat="server" Text="Reject" OnClick="ButtonRejectForApproval_Click" />
            <asp:Button ID="bttn_Approve" runat="server" Text="Approve and Create GL" OnClick="bttn_ApproveAndCreateGL" />
            <asp:Button ID="btnReprocess" runat="server" Text="Reprocess" OnClick="btnReprocess_Click" />
            <asp:Button ID="btnMCSumReport" runat="server" Text="MasterCard Summary Report" OnClick="btnMCSumReport_Click" />
            <asp:Button ID="btnGenAmexSumReport" runat="server" Text="Amex Summary Report" OnClick="btnGenAmexSumReport_Click" />
            <asp:Button ID="btnGenMDSSumReport" runat="server" Text="Maestro Summary Report" OnClick="btnGenMDSSumReport_Click" />
        </asp:Panel>
    </asp:Panel>
    <div>
        <asp:Button ID="btnGenDtlReport" runat="server" Text="Detail Report" OnClick="btnGenDtlReport_Click" />
        <asp:Button ID="btnGenSumReport" runat="server" Text="Summary Report" OnClick="btnGenSumReport_Click" />
    </div>

    <asp:Panel ID="pnlAddMannualDiff" runat="server" Visible="false">
        <h4>Manual GL Difference</h4>
        <table>
            <tr><td>Event</td><td><asp:DropDownList ID="ddl_CS_EventList" runat="server" DataTextField="event_name" DataValueField="event_code"
                AutoPostBack="true" OnSelectedIndexChanged="ddl_CS_EventList_SelectedIndexChanged" /></td></tr>
            <tr><td>Narrative</td><td><asp:Label ID="lbl_Narr" runat="server" /></td></tr>
            <tr><td>From Account</td><td><asp:Label ID="lbl_FromAcct" runat="server" /></td></tr>
            <tr><td>To Account</td><td><asp:Label ID="lbl_ToAcct" runat="server" /></td></tr>
            <tr><td>Settlement Currency</td><td><asp:Label ID="lbl_Sett_Curr" runat="server" /></td></tr>
            <tr><td>Amount</td><td><asp:TextBox ID="txtAmount" runat="server" />
                <asp:DropDownList ID="ddlGLtype" runat="server"><asp:ListItem Text="Debit" Value="DB" /><asp:ListItem Text="Credit" Value="CR" /></asp:DropDownList></td></tr>
            <tr><td>Reference</td><td><asp:TextBox ID="txtRefNum" runat="server" /></td></tr>
        </table>
        <asp:Button ID="btnSavePost" runat="server" Text="Save" OnClick="btnSavePost_Click" />
        <asp:Button ID="btnCancelPost" runat="server" Text="Cancel" OnClick="btnCancelPost_Click" />
    </asp:Panel>

    <asp:Panel ID="pnlResultFees" runat="server" Visible="false">
        <h4>SWIFT Fees</h4>
        <asp:GridView ID="GridView3" runat="server" AutoGenerateColumns="false" DataKeyNames="cst_code"
            OnRowCommand="GridView3_RowCommand" OnRowCreated="GridView3_RowCreated" OnSelectedIndexChanging="GridView3_SelectedIndexChanging">
            <Columns>
                <asp:BoundField DataField="event_name" HeaderText="Event" />
                <asp:BoundField DataField="currency" HeaderText="Currency" />
                <asp:BoundField DataField="dbamt" HeaderText="Debit" DataFormatString="{0:N2}" />
                <asp:BoundField DataField="cramt" HeaderText="Credit" DataFormatString="{0:N2}" />
                <asp:BoundField DataField="swift_ref" HeaderText="SWIFT Reference" />
                <asp:BoundField DataField="narrative" HeaderText="Narrative" />
                <asp:BoundField DataField="file_number" HeaderText="File" />
                <asp:BoundField DataField="status" HeaderText="Status" />
                <asp:ButtonField CommandName="d" Text="Delete" />
            </Columns>
        </asp:GridView>
        <asp:Button ID="Button7" runat="server" Text="Add Fee" OnClick="Button7_Click" />
        <asp:Button ID="Button8" runat="server" Text="Submit for Approval" OnClick="Button8_Click" />
        <asp:Button ID="Button9" runat="server" Text="Approve and Create GL" OnClick="Button9_Click" />
        <asp:Button ID="Button10" runat="server" Text="Reject" OnClick="Button10_Click" />
    </asp:Panel>

    <asp:Panel ID="pnlAddFee" runat="server" Visible="false">
        <h4>Add SWIFT Fee</h4>
        <table>
            <tr><td>Fee Event</td><td><asp:DropDownList ID="ddlAccountFee" runat="server" DataTextField="event_name" DataValueField="event_code"
                AutoPostBack="true" OnSelectedIndexChanged="ddlAccountFee_SelectedIndexChanged" /></td></tr>
            <tr><td>Narrative</td><td><asp:Label ID="lblNarFee" runat="server" /></td></tr>
            <tr><td>Debit Account</td><td><asp:Label ID="lblDBAccountFee" runat="server" /></td></tr>
            <tr><td>Credit Account</td><td><asp:Label ID="lblCRAccountFee" runat="server" /></td></tr>
            <tr><td>Settlement Currency</td><td><asp:Label ID="lblSettleCurFee" runat="server" /></td></tr>
            <tr><td>Amount</td><td><asp:TextBox ID="txtAmountFee" runat="server" />
                <asp:DropDownList ID="DropDownList2" runat="server"><asp:ListItem Text="Debit" Value="DB" /><asp:ListItem Text="Credit" Value="CR" /></asp:DropDownList></td></tr>
        </table>
        <asp:Button ID="Button6" runat="server" Text="Save" OnClick="Button6_Click" />
        <asp:Button ID="Button5" runat="server" Text="Cancel" OnClick="Button5_Click" />
    </asp:Panel>

    <asp:Panel ID="pnlUploadFees" runat="server" Visible="false">
        <h4>SWIFT Fees File (date, currency, fee, narration)</h4>
        <asp:FileUpload ID="FileUpload1" runat="server" />
        <asp:Button ID="btnUpload" runat="server" Text="Upload" OnClick="btnUpload_Click" />
        <asp:Button ID="btnUpload1" runat="server" Text="Process File" OnClick="btnUpload1_Click" />
    </asp:Panel>

    <asp:Panel ID="pnlBR" runat="server" Visible="false">
        <h4>Transactions of <asp:Label ID="lbl_Detail" runat="server" /></h4>
        <asp:GridView ID="GridView2" runat="server" AutoGenerateColumns="true" />
        Page <asp:DropDownList ID="ddlPages2" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlPages2_SelectedIndexChanged" />
        <asp:Button ID="btnCancel" runat="server" Text="Close" OnClick="btnCancel_Click" />
    </asp:Panel>
</asp:Content>
