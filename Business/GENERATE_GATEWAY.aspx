<%@ Page Language="C#" MasterPageFile="~/MasterPages/Main.master" Inherits="Business_GENERATE_GATEWAY" Title="Generate Gateway File" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>Generate POS Gateway File</h3>
    <asp:Panel ID="pnl_searchCriteria" runat="server">
        <asp:Label ID="label1" runat="server" Text="1. Review today's POS settlement report" />
        <asp:Button ID="btnGenReport" runat="server" Text="Gateway Report" OnClick="btnGenReport_Click" /><br />
        <asp:Label ID="label2" runat="server" Text="2. Post the POS settlement entries to the gateway file" />
        <asp:Button ID="btnPostAll" runat="server" Text="Post All" OnClick="btnPostAll_Click" />
    </asp:Panel>
    <asp:Label ID="lblError" runat="server" ForeColor="Red" />
    <asp:Panel ID="pnl_result" runat="server">
        <table>
            <tr><td>File Name</td><td><asp:Label ID="lblFileName" runat="server" /></td></tr>
            <tr><td>POS Settlement Amount</td><td><asp:Label ID="lblPOSSettlementAmount" runat="server" /></td></tr>
            <tr><td>POS Settlement Count</td><td><asp:Label ID="lblPOSSettlementCount" runat="server" /></td></tr>
        </table>
    </asp:Panel>
</asp:Content>
