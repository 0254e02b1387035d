<%@ Page Language="C#" MasterPageFile="~/MasterPages/Main.master" CodeFile="~/012_UI/src/UI/Business/AddMerchant.aspx.cs" Inherits="Business_AddMerchant" Title="Add Merchant" EnableEventValidation="false" %>
<%@ Register Src="~/UserControls/DatePicker.ascx" TagName="DatePicker" TagPrefix="uc" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>Add Merchant</h3>
    <table>
        <tr><td>Client Level</td><td><asp:DropDownList ID="ddlClientLevel" runat="server" DataTextField="description" DataValueField="code" AutoPostBack="True" OnSelectedIndexChanged="ddlClientLevel_SelectedIndexChanged" /></td></tr>
        <tr id="rowParent" runat="server"><td>Parent Retailer ID</td><td><asp:TextBox ID="txtParent" runat="server" />
            <asp:Button ID="btnParentData" runat="server" Text="Get Parent Data" OnClick="btnParentData_Click" /></td></tr>
        <tr><td><asp:Label ID="lblMerchantName" runat="server" Text="Merchant Name" /></td><td><asp:TextBox ID="txtRetailName" runat="server" /></td></tr>
        <tr><td><asp:Label ID="lblMerchantNameAr" runat="server" Text="Arabic Merchant Name" /></td><td><asp:TextBox ID="txtRetailNameAr" runat="server" /></td></tr>
        <tr><td>Registration No</td><td><asp:TextBox ID="txtRegNo" runat="server" /></td></tr>
        <tr><td>Registration Date</td><td><uc:DatePicker ID="dateRegDate" runat="server" /></td></tr>
        <tr><td>Legal Form</td><td><asp:TextBox ID="txtLegalForm" runat="server" /></td></tr>
        <tr><td>Language</td><td><asp:DropDownList ID="ddlLang" runat="server" DataTextField="description" DataValueField="code" /></td></tr>
        <tr><td>Business Class</td><td><asp:DropDownList ID="ddlBusinessClass" runat="server" DataTextField="description" DataValueField="code" /></td></tr>
        <tr><td>City</td><td><asp:DropDownList ID="ddlCity" runat="server" DataTextField="description" DataValueField="code" /></td></tr>
        <tr><td>Street</td><td><asp:TextBox ID="txtStreet" runat="server" /></td></tr>
        <tr><td>Product Type</td><td><asp:DropDownList ID="ddlProductType" runat="server" DataTextField="description" DataValueField="code" /></td></tr>
        <tr><td>Posting Method</td><td><asp:DropDownList ID="ddlPostingMethod" runat="server" DataTextField="description" DataValueField="code" /></td></tr>
        <tr><td>Settlement Method</td><td><asp:DropDownList ID="ddlSettlMethod" runat="server" DataTextField="description" DataValueField="code" /></td></tr>
        <tr><td>Business Unit</td><td><asp:DropDownList ID="ddlBusinessUnit" runat="server" DataTextField="description" DataValueField="code" AutoPostBack="True" OnSelectedIndexChanged="ddlBusinessUnit_SelectedIndexChanged" />
            BU Account <asp:TextBox ID="txtBUAcc" runat="server" ReadOnly="True" /></td></tr>
        <tr><td>Relationship Officer</td><td><asp:DropDownList ID="ddlRelationshipOfficer" runat="server" DataTextField="description" DataValueField="code" /></td></tr>
        <tr><td>Income Range</td><td><asp:DropDownList ID="ddlIncomeRange" runat="server" DataTextField="description" DataValueField="code" /></td></tr>
        <tr><td>Manual Application No</td><td><asp:TextBox ID="txtManualAppNo" runat="server" /></td></tr>
        <tr><td>Merchant Contact</td><td><asp:TextBox ID="txtMerchantContact" runat="server" /></td></tr>
        <tr><td>Account No</td><td><asp:TextBox ID="txtAccNo" runat="server" />
            <asp:Button ID="btnMW" runat="server" Text="Verify Account" OnClick="btnMW_Click" /></td></tr>
        <tr><td>Fee Group</td><td>
            <asp:RadioButton ID="rdDynamic" runat="server" GroupName="FeeGroup" Text="Dynamic" />
            <asp:DropDownList ID="ddlDynamicG" runat="server" DataTextField="description" DataValueField="code" />
            <asp:RadioButton ID="rdFixed" runat="server" GroupName="FeeGroup" Text="Fixed" />
            <asp:DropDownList ID="ddlFixedG" runat="server" DataTextField="description" DataValueField="code" /></td></tr>
    </table>
    <asp:Button ID="btnSave" runat="server" Text="Save" OnClick="btnSave_Click" />
    <asp:Label ID="lblError" runat="server" ForeColor="Red" />
</asp:Content>
