<%@ Page Language="C#" MasterPageFile="~/MasterPages/Main.master" Inherits="Business_GLS" Title="Recon Events and Channels" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<h3>Recon Events and Channels</h3>
<asp:Label ID="lblError" runat="server" ForeColor="Red" />
<asp:Panel ID="pnlGrid" runat="server">
    <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" DataKeyNames="re_code" AllowPaging="true" PageSize="10"
        OnRowCommand="GridView1_RowCommand" OnPageIndexChanging="GridView1_PageIndexChanging">
        <Columns>
            <asp:BoundField DataField="re_code" HeaderText="Event" />
            <asp:BoundField DataField="re_name" HeaderText="Name" />
            <asp:BoundField DataField="ch_type_name" HeaderText="Channel Type" />
            <asp:BoundField DataField="channels" HeaderText="Channels" />
            <asp:ButtonField CommandName="v" Text="Channels" />
        </Columns>
    </asp:GridView>
</asp:Panel>
<asp:Panel ID="pnlChannels" runat="server">
    <b>Channels of the event</b>
    <asp:GridView ID="GridView2" runat="server" AutoGenerateColumns="false" DataKeyNames="rc_code" OnRowCommand="GridView2_RowCommand">
        <Columns>
            <asp:BoundField DataField="rc_code" HeaderText="Channel" />
            <asp:BoundField DataField="rc_name" HeaderText="Name" />
            <asp:BoundField DataField="ref_num" HeaderText="Match Reference" />
            <asp:BoundField DataField="created_by" HeaderText="Attached By" />
            <asp:BoundField DataField="create_date" HeaderText="On" />
            <asp:ButtonField CommandName="d" Text="Remove" />
        </Columns>
    </asp:GridView>
    <asp:Button ID="Button1" runat="server" Text="Attach a Channel" OnClick="Button1_Click" />
</asp:Panel>
<asp:Panel ID="pnlControls" runat="server">
    <table>
        <tr><td>Channel</td><td><asp:DropDownList ID="ddlChannels" runat="server" DataTextField="rc_name" DataValueField="rc_code" /></td></tr>
        <tr><td>Match Reference</td><td><asp:DropDownList ID="ddlMatchRefNumber" runat="server">
            <asp:ListItem Value="1" Text="1 (Master)" />
            <asp:ListItem Value="2" Text="2 (Transactions)" />
            <asp:ListItem Value="3" Text="3 (Third side)" />
        </asp:DropDownList></td></tr>
    </table>
    <asp:Button ID="btnSave" runat="server" Text="Save" OnClick="btnSave_Click" />
    <asp:Button ID="btnCancel" runat="server" Text="Cancel" OnClick="btnCancel_Click" />
</asp:Panel>
</asp:Content>
