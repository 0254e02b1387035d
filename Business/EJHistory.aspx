<%@ Page Language="C#" MasterPageFile="~/MasterPages/Main.master" CodeFile="~/004_Business/src/_last_update_times_WEBSITE/Business_EJHistory.aspx.cs" Inherits="Business_EJHistory" Title="EJ History" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>EJ Runs History</h3>
    <table>
        <tr>
            <td>ATM</td>
            <td><asp:TextBox ID="txtATM" runat="server" /></td>
            <td><asp:Button ID="Button1" runat="server" Text="Search" OnClick="Button1_Click" /></td>
        </tr>
    </table>
    <asp:Label ID="lblError" runat="server" ForeColor="Red" />
    <asp:Panel ID="pnlResult" runat="server" Visible="false">
        <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" DataKeyNames="term_id" OnRowCommand="GridView1_RowCommand" EmptyDataText="No EJ runs">
            <Columns>
                <asp:BoundField DataField="term_id" HeaderText="ATM" />
                <asp:BoundField DataField="lastrun_cutoff" HeaderText="Last run cut-off" />
                <asp:BoundField DataField="lastrun_replenishment" HeaderText="Replenishment date" />
                <asp:BoundField DataField="txn_count" HeaderText="Transactions" />
                <asp:BoundField DataField="ej_date" HeaderText="EJ date" />
                <asp:BoundField DataField="file_name" HeaderText="File" />
                <asp:ButtonField CommandName="e" Text="Edit" />
            </Columns>
        </asp:GridView>
        Page <asp:DropDownList ID="ddlPages" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlPages_SelectedIndexChanged" />
    </asp:Panel>
    <asp:Panel ID="pnlBR" runat="server" Visible="false">
        <table>
            <tr><td>ATM</td><td><asp:TextBox ID="txtTerminal" runat="server" ReadOnly="true" /></td></tr>
            <tr><td>Cut-off</td><td><asp:TextBox ID="txtCutOff" runat="server" ReadOnly="true" /></td></tr>
            <tr><td>Replenishment date</td><td><asp:TextBox ID="txtRepl" runat="server" /> (yyyy-MM-dd HH:mm:ss)
                <asp:TextBox ID="TextBox1" runat="server" style="display:none" /></td></tr>
            <tr><td></td><td><asp:Button ID="btnSave" runat="server" Text="Save" OnClick="btnSave_Click" />
                <asp:Button ID="btnCancel" runat="server" Text="Cancel" OnClick="btnCancel_Click" /></td></tr>
        </table>
    </asp:Panel>
</asp:Content>
