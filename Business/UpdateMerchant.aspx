<%@ Page Language="C#" MasterPageFile="~/MasterPages/Main.master" CodeFile="~/008_Business/src/LANVITRA_ecommerce/Business/UpdateMerchant.aspx.cs" Inherits="Business_UpdateMerchant" Title="Update Merchant" %>
<%@ Register Src="~/UserControls/DatePicker.ascx" TagName="DatePicker" TagPrefix="uc" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>Merchant <asp:Label ID="lblClientNo" runat="server" /></h3>
    <asp:Button ID="btnSave" runat="server" Text="Save" OnClick="btnSave_Click" />
    <asp:Button ID="btnSubmit" runat="server" Text="Submit" OnClick="btnSubmit_Click" />
    <asp:Button ID="btnDuplicate" runat="server" Text="Duplicate" OnClick="btnDuplicate_Click" />
    <asp:Button ID="btnHistory" runat="server" Text="Merchant History" OnClick="btnHistory_Click" />
    <asp:Button ID="btnAccHistory" runat="server" Text="Account History" OnClick="btnAccHistory_Click" />
    <br /><asp:Label ID="lblError" runat="server" ForeColor="Red" />
    <asp:Panel ID="pnlDuplicate" runat="server" Visible="False">
        New Account No <asp:TextBox ID="txtNewAcctNo" runat="server" />
        <asp:Button ID="btnSaveDuplicate" runat="server" Text="Duplicate" OnClick="btnSaveDuplicate_Click" />
        <asp:Button ID="btnCancelDuplicate" runat="server" Text="Cancel" OnClick="btnCancelDuplicate_Click" />
    </asp:Panel>

    <h4>General Data</h4>
    <table>
        <tr><td>Client Level</td><td><asp:DropDownList ID="ddlClientLevel" runat="server" DataTextField="description" DataValueField="code" /></td><td>Submitted value</td></tr>
        <tr><td><asp:Label ID="lblMerchantName" runat="server" Text="Merchant Name" /></td><td><asp:TextBox ID="txtRetailName" runat="server" /></td><td><asp:TextBox ID="txtRetailNameOld" runat="server" ReadOnly="True" ForeColor="Blue" /></td></tr>
        <tr><td><asp:Label ID="lblMerchantNameAr" runat="server" Text="Arabic Merchant Name" /></td><td><asp:TextBox ID="txtRetailNameAr" runat="server" /></td><td><asp:TextBox ID="txtRetailNameArOld" runat="server" ReadOnly="True" ForeColor="Blue" /></td></tr>
        <tr><td>Retailer ID</td><td><asp:TextBox ID="txtRetailerID" runat="server" ReadOnly="True" /></td><td></td></tr>
        <tr><td>Registration No</td><td><asp:TextBox ID="txtRegNo" runat="server" /></td><td><asp:TextBox ID="txtRegNoOld" runat="server" ReadOnly="True" ForeColor="Blue" /></td></tr>
        <tr><td>Registration Date</td><td><uc:DatePicker ID="dateRegDate" runat="server" /></td><td><asp:TextBox ID="dateRegDateOld" runat="server" ReadOnly="True" ForeColor="Blue" /></td></tr>
        <tr><td>Legal Form</td><td><asp:TextBox ID="txtLegalForm" runat="server" /></td><td><asp:TextBox ID="txtLegalFormOld" runat="server" ReadOnly="True" ForeColor="Blue" /></td></tr>
        <tr><td>Language</td><td><asp:DropDownList ID="ddlLang" runat="server" DataTextField="description" DataValueField="code" /></td><td><asp:DropDownList ID="ddlLangOld" runat="server" Enabled="False" DataTextField="description" DataValueField="code" /></td></tr>
        <tr><td>Business Class</td><td><asp:DropDownList ID="ddlBusinessClass" runat="server" DataTextField="description" DataValueField="code" /></td><td><asp:DropDownList ID="ddlBusinessClassOld" runat="server" Enabled="False" DataTextField="description" DataValueField="code" /></td></tr>
        <tr><td>City</td><td><asp:DropDownList ID="ddlCity" runat="server" DataTextField="description" DataValueField="code" /></td><td><asp:DropDownList ID="ddlCityOld" runat="server" Enabled="False" DataTextField="description" DataValueField="code" /></td></tr>
        <tr><td>Street</td><td><asp:TextBox ID="txtStreet" runat="server" /></td><td><asp:TextBox ID="txtStreetOld" runat="server" ReadOnly="True" ForeColor="Blue" /></td></tr>
        <tr><td>Product Type</td><td><asp:DropDownList ID="ddlProductType" runat="server" DataTextField="description" DataValueField="code" /></td><td><asp:DropDownList ID="ddlProductTypeOld" runat="server" Enabled="False" DataTextField="description" DataValueField="code" /></td></tr>
        <tr><td>Posting Method</td><td><asp:DropDownList ID="ddlPostingMethod" runat="server" DataTextField="description" DataValueField="code" /></td><td></td></tr>
        <tr><td>Settlement Method</td><td><asp:DropDownList ID="ddlSettlMethod" runat="server" DataTextField="description" DataValueField="code" /></td><td></td></tr>
        <tr><td>Business Unit</td><td><asp:DropDownList ID="ddlBusinessUnit" runat="server" DataTextField="description" DataValueField="code" AutoPostBack="True" OnSelectedIndexChanged="ddlBusinessUnit_SelectedIndexChanged" />
            BU Account <asp:TextBox ID="txtBUAcc" runat="server" ReadOnly="True" /></td><td><asp:DropDownList ID="ddlBusinessUnitOld" runat="server" Enabled="False" DataTextField="description" DataValueField="code" /></td></tr>
        <tr><td>Relationship Officer</td><td><asp:DropDownList ID="ddlRelationshipOfficer" runat="server" DataTextField="description" DataValueField="code" /></td><td><asp:DropDownList ID="ddlRelationshipOfficerOld" runat="server" Enabled="False" DataTextField="description" DataValueField="code" /></td></tr>
        <tr><td>Income Range</td><td><asp:DropDownList ID="ddlIncomeRange" runat="server" DataTextField="description" DataValueField="code" /></td><td><asp:DropDownList ID="ddlIncomeRangeOld" runat="server" Enabled="False" DataTextField="description" DataValueField="code" /></td></tr>
        <tr><td>Manual Application No</td><td><asp:TextBox ID="txtManualAppNo" runat="server" /></td><td><asp:TextBox ID="txtManualAppNoOld" runat="server" ReadOnly="True" ForeColor="Blue" /></td></tr>
        <tr><td>Merchant Contact</td><td><asp:TextBox ID="txtMerchantContact" runat="server" /></td><td><asp:TextBox ID="txtMerchantContactOld" runat="server" ReadOnly="True" ForeColor="Blue" /></td></tr>
        <tr><td>Account No</td><td><asp:TextBox ID="txtAccNoGeneral" runat="server" /></td><td><asp:TextBox ID="txtAccNoGeneralOld" runat="server" ReadOnly="True" ForeColor="Blue" /></td></tr>
        <tr><td><asp:RadioButton ID="rdDynamic" runat="server" GroupName="FeeGroup" Text="Dynamic Group" /></td><td><asp:DropDownList ID="ddlDynamicG" runat="server" DataTextField="description" DataValueField="code" /></td><td><asp:DropDownList ID="ddlDynamicGOld" runat="server" Enabled="False" DataTextField="description" DataValueField="code" /></td></tr>
        <tr><td><asp:RadioButton ID="rdFixed" runat="server" GroupName="FeeGroup" Text="Fixed Group" /></td><td><asp:DropDownList ID="ddlFixedG" runat="server" DataTextField="description" DataValueField="code" /></td><td><asp:DropDownList ID="ddlFixedGOld" runat="server" Enabled="False" DataTextField="description" DataValueField="code" /></td></tr>
    </table>

    <h4>Addresses</h4>
    <asp:GridView ID="gvAddresses" runat="server" AutoGenerateColumns="False" DataKeyNames="ma_code" OnRowCommand="gvAddresses_RowCommand" OnRowDataBound="gvAddresses_RowDataBound" OnRowCreated="gvAddresses_RowCreated">
        <Columns>
            <asp:BoundField DataField="address_category" HeaderText="Category" />
            <asp:BoundField DataField="contact_name" HeaderText="Contact" />
            <asp:BoundField DataField="english_address1" HeaderText="Address" />
            <asp:BoundField DataField="city" HeaderText="City" />
            <asp:ButtonField CommandName="u" Text="Edit" />
            <asp:ButtonField CommandName="d" Text="Delete" />
            <asp:ButtonField CommandName="h" Text="History" />
            <asp:BoundField DataField="rec_flag" />
            <asp:BoundField DataField="status" />
        </Columns>
    </asp:GridView>
    <asp:Button ID="btnAddAddress" runat="server" Text="Add Address" OnClick="btnAddAddress_Click" />
    <asp:Panel ID="pnlAddress" runat="server" Visible="False">
        <table>
            <tr><td>Category</td><td><asp:DropDownList ID="ddlAddressCat" runat="server" DataTextField="description" DataValueField="code" /></td><td><asp:DropDownList ID="ddlAddressCatOld" runat="server" Enabled="False" DataTextField="description" DataValueField="code" /></td></tr>
            <tr><td>Contact Name</td><td><asp:TextBox ID="txtContactname" runat="server" /></td><td><asp:TextBox ID="txtContactnameOld" runat="server" ReadOnly="True" ForeColor="Blue" /></td></tr>
            <tr><td>P.O. Box</td><td><asp:TextBox ID="txtPOBox" runat="server" /></td><td><asp:TextBox ID="txtPOBoxOld" runat="server" ReadOnly="True" ForeColor="Blue" /></td></tr>
            <tr><td>English Address 1</td><td><asp:TextBox ID="txtEngAdd1" runat="server" /></td><td><asp:TextBox ID="txtEngAdd1Old" runat="server" ReadOnly="True" ForeColor="Blue" /></td></tr>
            <tr><td>English Address 2</td><td><asp:TextBox ID="txtEngAdd2" runat="server" /></td><td><asp:TextBox ID="txtEngAdd2Old" runat="server" ReadOnly="True" ForeColor="Blue" /></td></tr>
            <tr><td>English Address 3</td><td><asp:TextBox ID="txtEngAdd3" runat="server" /></td><td><asp:TextBox ID="txtEngAdd3Old" runat="server" ReadOnly="True" ForeColor="Blue" /></td></tr>
            <tr><td>Arabic Address 1</td><td><asp:TextBox ID="txtArabAdd1" runat="server" /></td><td><asp:TextBox ID="txtArabAdd1Old" runat="server" ReadOnly="True" ForeColor="Blue" /></td></tr>
            <tr><td>Arabic Address 2</td><td><asp:TextBox ID="txtArabAdd2" runat="server" /></td><td><asp:TextBox ID="txtArabAdd2Old" runat="server" ReadOnly="True" ForeColor="Blue" /></td></tr>
            <tr><td>Arabic Address 3</td><td><asp:TextBox ID="txtArabAdd3" runat="server" /></td><td><asp:TextBox ID="txtArabAdd3Old" runat="server" ReadOnly="True" ForeColor="Blue" /></td></tr>
            <tr><td>Post Code</td><td><asp:TextBox ID="txtPostCode" runat="server" /></td><td><asp:TextBox ID="txtPostCodeOld" runat="server" ReadOnly="True" ForeColor="Blue" /></td></tr>
            <tr><td>City</td><td><asp:DropDownList ID="ddlAddressCity" runat="server" DataTextField="description" DataValueField="code" /></td><td><asp:DropDownList ID="ddlAddressCityOld" runat="server" Enabled="False" DataTextField="description" DataValueField="code" /></td></tr>
            <tr><td>Work Phone</td><td><asp:TextBox ID="txtTelWork" runat="server" /></td><td><asp:TextBox ID="txtTelWorkOld" runat="server" ReadOnly="True" ForeColor="Blue" /></td></tr>
            <tr><td>Other Phone</td><td><asp:TextBox ID="txtTelOther" runat="server" /></td><td><asp:TextBox ID="txtTelOtherOld" runat="server" ReadOnly="True" ForeColor="Blue" /></td></tr>
            <tr><td>Fax</td><td><asp:TextBox ID="txtFax" runat="server" /></td><td><asp:TextBox ID="txtFaxOld" runat="server" ReadOnly="True" ForeColor="Blue" /></td></tr>
            <tr><td>Mobile</td><td><asp:TextBox ID="txtMobile" runat="server" /></td><td><asp:TextBox ID="txtMobileOld" runat="server" ReadOnly="True" ForeColor="Blue" /></td></tr>
            <tr><td>E-mail</td><td><asp:TextBox ID="txtEmail" runat="server" /></td><td><asp:TextBox ID="txtEmailOld" runat="server" ReadOnly="True" ForeColor="Blue" /></td></tr>
        </table>
        <asp:Button ID="btnSaveAddress" runat="server" Text="Save Address" OnClick="btnSaveAddress_Click" />
        <asp:Button ID="btnCancelAddress" runat="server" Text="Cancel" OnClick="btnCancelAddress_Click" />
    </asp:Panel>

    <h4>Services</h4>
    <asp:GridView ID="gvServices" runat="server" AutoGenerateColumns="False" DataKeyNames="as_code" OnRowCommand="gvServices_RowCommand" OnRowDataBound="gvServices_RowDataBound" OnRowCreated="gvServices_RowCreated">
        <Columns>
            <asp:BoundField DataField="service_name" HeaderText="Service" />
            <asp:BoundField DataField="fee_percent" HeaderText="Merchant %" />
            <asp:BoundField DataField="bank_fee_percent" HeaderText="Bank %" />
            <asp:BoundField DataField="acct_number" HeaderText="Account No" />
            <asp:BoundField DataField="key_entry" HeaderText="Key Entry" />
            <asp:BoundField DataField="status_desc" HeaderText="Status" />
            <asp:ButtonField CommandName="u" Text="Edit" />
            <asp:ButtonField CommandName="d" Text="Disable" />
            <asp:ButtonField CommandName="h" Text="History" />
            <asp:BoundField DataField="rec_flag" />
            <asp:BoundField DataField="status" />
        </Columns>
    </asp:GridView>
    <asp:Button ID="btnAddServices" runat="server" Text="Add Service" OnClick="btnAddServices_Click" />
    <asp:Panel ID="pnlServices" runat="server" Visible="False">
        <table>
            <tr><td>Service</td><td><asp:DropDownList ID="ddlServices" runat="server" DataTextField="description" DataValueField="code" AutoPostBack="True" OnSelectedIndexChanged="ddlServices_SelectedIndexChanged" /></td><td></td></tr>
            <tr><td>Merchant Fee %</td><td><asp:TextBox ID="txtPercentM" runat="server" /> default <asp:Label ID="lblPercent" runat="server" /></td><td><asp:TextBox ID="txtPercentMOld" runat="server" ReadOnly="True" ForeColor="Blue" /></td></tr>
            <tr><td>Bank Fee %</td><td><asp:TextBox ID="txtPercentB" runat="server" /></td><td><asp:TextBox ID="txtPercentBOld" runat="server" ReadOnly="True" ForeColor="Blue" /></td></tr>
            <tr><td>Fee Currency</td><td><asp:DropDownList ID="ddlCurrancy" runat="server" DataTextField="description" DataValueField="code" /></td><td><asp:DropDownList ID="ddlCurrancyOld" runat="server" Enabled="False" DataTextField="description" DataValueField="code" /></td></tr>
            <tr><td>Account No</td><td><asp:TextBox ID="txtAccNo" runat="server" /></td><td><asp:TextBox ID="txtAccNoOld" runat="server" ReadOnly="True" ForeColor="Blue" /></td></tr>
            <tr><td>Key Entry</td><td><asp:CheckBox ID="chkKeyEntry" runat="server" /></td><td><asp:CheckBox ID="chkKeyEntryOld" runat="server" Enabled="False" /></td></tr>
        </table>
        <asp:Button ID="btnSaveService" runat="server" Text="Save Service" OnClick="btnSaveService_Click" />
        <asp:Button ID="btnCancelService" runat="server" Text="Cancel" OnClick="btnCancelService_Click" />
    </asp:Panel>

    <h4>Terminals</h4>
    <asp:GridView ID="gvTerminals" runat="server" AutoGenerateColumns="False" DataKeyNames="dvl_code" OnRowCommand="gvTerminals_RowCommand" OnRowDataBound="gvTerminals_RowDataBound" OnRowCreated="gvTerminals_RowCreated">
        <Columns>
            <asp:BoundField DataField="terminal_id" HeaderText="Terminal" />
            <asp:BoundField DataField="terminal_location" HeaderText="Location" />
            <asp:BoundField DataField="status_desc" HeaderText="Status" />
            <asp:BoundField DataField="installed_date" HeaderText="Installed" />
            <asp:ButtonField CommandName="u" Text="Edit" />
            <asp:ButtonField CommandName="d" Text="Cancel" />
            <asp:ButtonField CommandName="r" Text="Reset" />
            <asp:ButtonField CommandName="asama" Text="SAMA Approve" />
            <asp:ButtonField CommandName="dsama" Text="SAMA Decline" />
            <asp:ButtonField CommandName="asup" Text="Support Approve" />
            <asp:ButtonField CommandName="dsup" Text="Support Decline" />
            <asp:ButtonField CommandName="v" Text="Charges" />
            <asp:ButtonField CommandName="t" Text="Transfer" />
            <asp:ButtonField CommandName="h" Text="History" />
            <asp:BoundField DataField="transfer_to" HeaderText="Transfer To" />
            <asp:BoundField DataField="rec_flag" />
            <asp:BoundField DataField="status" />
        </Columns>
    </asp:GridView>
    Page <asp:DropDownList ID="ddlPages" runat="server" AutoPostBack="True" OnSelectedIndexChanged="ddlPages_SelectedIndexChanged" />
    <asp:Button ID="btnAddTerminal" runat="server" Text="Link Terminal" OnClick="btnAddTerminal_Click" />
    <asp:Panel ID="pnlTerminals" runat="server" Visible="False">
        <table>
            <tr id="firstrow" runat="server"><td>Terminal</td><td><asp:DropDownList ID="ddlTerminals" runat="server" DataTextField="device" DataValueField="terminal_id" />
                Region <asp:DropDownList ID="ddlRegion" runat="server">
                    <asp:ListItem Value="C" Text="Central" /><asp:ListItem Value="W" Text="Western" /><asp:ListItem Value="E" Text="Eastern" />
                </asp:DropDownList></td><td></td></tr>
            <tr><td>Language</td><td><asp:DropDownList ID="DropDownList1" runat="server" DataTextField="description" DataValueField="code" /></td><td><asp:DropDownList ID="DropDownList1Old" runat="server" Enabled="False" DataTextField="description" DataValueField="code" /></td></tr>
            <tr><td>Location</td><td><asp:TextBox ID="txtTerminalLocation" runat="server" /></td><td><asp:TextBox ID="txtTerminalLocationOld" runat="server" ReadOnly="True" ForeColor="Blue" /></td></tr>
            <tr><td>Primary Host Access</td><td><asp:TextBox ID="txtPrimHostAcc" runat="server" /></td><td><asp:TextBox ID="txtPrimHostAccOld" runat="server" ReadOnly="True" ForeColor="Blue" /></td></tr>
            <tr><td>Alternative Host Access</td><td><asp:TextBox ID="txtAltHostAcc" runat="server" /></td><td><asp:TextBox ID="txtAltHostAccOld" runat="server" ReadOnly="True" ForeColor="Blue" /></td></tr>
            <tr><td>Primary Phone No</td><td><asp:TextBox ID="txtPrimPhoneNo" runat="server" /></td><td><asp:TextBox ID="txtPrimPhoneNoOld" runat="server" ReadOnly="True" ForeColor="Blue" /></td></tr>
            <tr><td>Replacement Terminal</td><td><asp:TextBox ID="txtReplacementTerminal" runat="server" /></td><td><asp:TextBox ID="txtReplacementTerminalOld" runat="server" ReadOnly="True" ForeColor="Blue" /></td></tr>
            <tr><td>Status</td><td><asp:DropDownList ID="ddlStatus" runat="server" Enabled="False" DataTextField="description" DataValueField="code" /></td><td></td></tr>
            <tr><td>Installed</td><td><asp:Label ID="lblInstall" runat="server" /></td><td></td></tr>
            <tr><td>SAMA Confirmation</td><td><uc:DatePicker ID="dateSamaConfirm" runat="server" /></td><td></td></tr>
            <tr><td>Terminal Identity</td><td><asp:TextBox ID="txtTerminalIdentityData" runat="server" ReadOnly="True" /></td><td></td></tr>
            <tr id="oldclientrow" runat="server" visible="false"><td>Old Client No</td><td><asp:TextBox ID="txtoldClientID" runat="server" ReadOnly="True" /></td><td></td></tr>
            <tr id="rowVendor" runat="server" visible="false"><td>Vendor Notified</td><td><asp:TextBox ID="txtNotifyDate" runat="server" ReadOnly="True" />
                Responded <asp:TextBox ID="txtResponseDate" runat="server" ReadOnly="True" /></td><td></td></tr>
        </table>
        <asp:Button ID="btnSaveTerminal" runat="server" Text="Save Terminal" OnClick="btnSaveTerminal_Click" />
        <asp:Button ID="btnCancelTerminal" runat="server" Text="Cancel" OnClick="btnCancelTerminal_Click" />
    </asp:Panel>
    <asp:Panel ID="pnlCancel" runat="server" Visible="False">
        Cancel the terminal. Replacement terminal (optional) <asp:TextBox ID="txtNewTerminalID" runat="server" />
        <asp:Button ID="btnSaveReplace" runat="server" Text="Cancel Terminal" OnClick="btnSaveReplace_Click" />
        <asp:Button ID="btnCancelReplace" runat="server" Text="Back" OnClick="btnCancelReplace_Click" />
    </asp:Panel>
    <asp:Panel ID="pnlTransfer" runat="server" Visible="False">
        Transfer to client no <asp:TextBox ID="txtNewClientNo" runat="server" />
        <asp:Button ID="btnSaveTransfer" runat="server" Text="Transfer" OnClick="btnSaveTransfer_Click" />
        <asp:Button ID="btnCancelTransfer" runat="server" Text="Cancel" OnClick="btnCancelTransfer_Click" />
    </asp:Panel>
    <asp:Panel ID="pnlVendor" runat="server" Visible="False">
        Vendor response date <uc:DatePicker ID="dateVendorResponse" runat="server" />
        time (HH:MM) <asp:TextBox ID="txtTimeResponse" runat="server" />
        <asp:Button ID="btnSaveResponse" runat="server" Text="Save Response" OnClick="btnSaveResponse_Click" />
        <asp:Button ID="btnCancelResponse" runat="server" Text="Cancel" OnClick="btnCancelResponse_Click" />
    </asp:Panel>
    <asp:Panel ID="pnlChanrges" runat="server" Visible="False">
        <h4>Terminal Charges</h4>
        <asp:GridView ID="gvTerminalCharges" runat="server" />
        Amount <asp:TextBox ID="txtChargeAmount" runat="server" />
        Reason <asp:DropDownList ID="ddlReason" runat="server" DataTextField="description" DataValueField="code" />
        <asp:Button ID="btnSaveTerminalCharge" runat="server" Text="Add Charge" OnClick="btnSaveTerminalCharge_Click" />
        <asp:Button ID="btnCancelTerminalCharge" runat="server" Text="Close" OnClick="btnCancelTerminalCharge_Click" />
    </asp:Panel>

    <h4>Notes</h4>
    <asp:GridView ID="gvComments" runat="server" />
</asp:Content>
