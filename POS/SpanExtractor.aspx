<%@ Page Language="C#" MasterPageFile="~/MasterPages/Main.master" CodeFile="~/014_Reports/src/POS_SpanExtractor.aspx.cs" Inherits="POS_SpanExtractor" Title="SPAN Extractor" %>
<%@ Register Src="~/UserControls/DatePicker.ascx" TagName="DatePicker" TagPrefix="uc1" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>SPAN Extractor</h3>
    <table>
        <tr><td>Settlement Date</td><td><uc1:DatePicker ID="dtDate" runat="server" /></td></tr>
        <tr><td>Financial</td><td>
            <asp:DropDownList ID="ddlFin" runat="server">
                <asp:ListItem Value="2" Text="All" />
                <asp:ListItem Value="Y" Text="Financial" />
                <asp:ListItem Value="N" Text="NonFinancial" />
            </asp:DropDownList></td></tr>
        <tr><td>File Type</td><td>
            <asp:DropDownList ID="ddlFileType" runat="server">
                <asp:ListItem Value="ACQ" Text="Acquirer" />
                <asp:ListItem Value="ISS" Text="Issuer" />
            </asp:DropDownList></td></tr>
    </table>
    <asp:Button ID="btnSearch" runat="server" Text="Generate" OnClick="btnSearch_Click" />
    <asp:Label ID="lblError" runat="server" ForeColor="Red" />
    <asp:Label ID="lblStatus" runat="server" ForeColor="DarkGreen" />
    <h4>Extracts</h4>
    <asp:DropDownList ID="ddlFiles2" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlFiles2_SelectedIndexChanged" />
    <asp:HyperLink ID="lnkCSV_Download" runat="server" Text="Download" />
</asp:Content>
