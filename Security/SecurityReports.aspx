<%@ Page Language="C#" MasterPageFile="~/MasterPages/Main.master" CodeFile="~/003_02c2ee8d9d1f4ce19a250f7c5cc10b8e/src/Security/SecurityReports.aspx.cs" Inherits="Security_SecurityReports" Title="Security Reports" %>
<%@ Register Src="~/UserControls/DatePicker.ascx" TagName="DatePicker" TagPrefix="uc" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>Security Reports</h3>
    Report
    <asp:DropDownList ID="ddl_reports" runat="server" AutoPostBack="true" DataTextField="report_name" DataValueField="report_id"
        OnSelectedIndexChanged="ddl_reports_SelectedIndexChanged" />
    <table id="tbl_rpt_userProfile" runat="server">
        <tr><td>Group</td><td><asp:DropDownList ID="ddl_userProfile_userGroup" runat="server" DataTextField="group_name" DataValueField="gid" /></td></tr>
    </table>
    <table id="tbl_rpt_userActivities" runat="server">
        <tr><td>User ID</td><td><asp:TextBox ID="txt_userActivities_userId" runat="server" /></td></tr>
        <tr><td>From Date</td><td><uc:DatePicker ID="dtp_userActivities_fromDate" runat="server" /></td></tr>
        <tr><td>To Date</td><td><uc:DatePicker ID="dtp_userActivities_toDate" runat="server" /></td></tr>
    </table>
    <table id="tbl_rpt_userViolations" runat="server">
        <tr><td>User ID</td><td><asp:TextBox ID="txt_userViolations_userId" runat="server" /></td></tr>
        <tr><td>From Date</td><td><uc:DatePicker ID="dtp_userViolations_fromDate" runat="server" /></td></tr>
        <tr><td>To Date</td><td><uc:DatePicker ID="dtp_userViolations_toDate" runat="server" /></td></tr>
    </table>
    <asp:Button ID="btn_execute" runat="server" Text="Execute" OnClick="btn_execute_Click" />
    <asp:Label ID="lbl_error" runat="server" ForeColor="Red" />
</asp:Content>
