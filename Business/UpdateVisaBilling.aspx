<%@ Page Language="C#" MasterPageFile="~/MasterPages/Main.master" CodeFile="~/015_lanlefen/src/lanlefen/IPNMProject/UpdateVisaBilling.aspx.cs" Inherits="UpdateVisaBilling" Title="Visa Billing Channel Keys" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>Visa Billing Channel Keys</h3>
    <asp:Label ID="lblError" runat="server" ForeColor="Red" />
    <asp:Panel ID="pnlGrid" runat="server">
        <table>
            <tr><td>Channel</td><td><asp:DropDownList ID="ddlchname" runat="server" DataTextField="channel_name" DataValueField="channel_name" /></td></tr>
            <tr><td>Keys</td><td><asp:TextBox ID="txtchkeys" runat="server" /></td></tr>
        </table>
        <asp:Button ID="ButtonSearch" runat="server" Text="Search" OnClick="ButtonSearch_Click" />
        <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" DataKeyNames="vb_chnl_code" AllowPaging="true" PageSize="10"
            OnRowCommand="GridView1_RowCommand" OnRowCreated="GridView1_RowCreated" OnPageIndexChanging="GridView1_PageIndexChanging">
            <Columns>
                <asp:BoundField DataField="vb_chnl_code" HeaderText="Code" />
                <asp:BoundField DataField="channel_type" HeaderText="Bill Type" />
                <asp:BoundField DataField="channel_name" HeaderText="Channel" />
                <asp:BoundField DataField="channel_keys" HeaderText="Keys" />
                <asp:ButtonField CommandName="u" Text="Edit" />
            </Columns>
        </asp:GridView>
        Page <asp:DropDownList ID="ddlPages" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlPages_SelectedIndexChanged" />
    </asp:Panel>
    <asp:Panel ID="pnlUpdate" runat="server">
        <div style="display:none">
            <asp:TextBox ID="txtHiddenChannelCode" runat="server" /><asp:TextBox ID="txtHiddenBillType" runat="server" />
            <asp:TextBox ID="txtHiddenchname" runat="server" /><asp:TextBox ID="txtHiddenchkeys" runat="server" />
        </div>
        <table>
            <tr><td>Code</td><td><asp:TextBox ID="txtUpdateChannelCode" runat="server" /></td></tr>
            <tr><td>Bill Type</td><td><asp:TextBox ID="txtUpdateBillType" runat="server" /></td></tr>
            <tr><td>Channel</td><td><asp:DropDownList ID="ddlUpdatechname" runat="server" DataTextField="channel_name" DataValueField="channel_name" /></td></tr>
            <tr><td>Keys</td><td><asp:TextBox ID="txtUpdatechkeys" runat="server" /></td></tr>
        </table>
        <asp:Button ID="btnSave" runat="server" Text="Save" OnClick="btnSave_Click" />
        <asp:Button ID="btnCancel" runat="server" Text="Cancel" OnClick="btnCancel_Click" />
    </asp:Panel>
</asp:Content>
