<%@ Page Language="C#" MasterPageFile="~/MasterPages/Main.master" CodeFile="~/016_Business/src/Business/GLSetup.aspx.cs" Inherits="Business_GLSetup" Title="GL Setup" EnableEventValidation="false" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<h3>GL Account Setup</h3>
<table>
    <tr><td colspan="4">
        <asp:RadioButton ID="rdEvent" runat="server" GroupName="mode" Text="Event" Checked="true" AutoPostBack="true" OnCheckedChanged="rdEvent_CheckedChanged" />
        <asp:RadioButton ID="rdChannel" runat="server" GroupName="mode" Text="Channel" AutoPostBack="true" OnCheckedChanged="rdChannel_CheckedChanged" />
        <asp:RadioButton ID="rdPOS1" runat="server" GroupName="mode" Text="POS Settlement 1" AutoPostBack="true" OnCheckedChanged="rdPOS1_CheckedChanged" />
        <asp:RadioButton ID="rdPOS2" runat="server" GroupName="mode" Text="POS Settlement 2" AutoPostBack="true" OnCheckedChanged="rdPOS2_CheckedChanged" />
    </td></tr>
    <tr id="eventsRow" runat="server"><td>Event</td><td><asp:DropDownList ID="ddlEvents" runat="server" DataTextField="re_name" DataValueField="re_code" /></td>
        <td>Channel Type</td><td><asp:DropDownList ID="ddlType" runat="server" DataTextField="ch_type_name" DataValueField="ch_type" /></td></tr>
    <tr id="channelsRow" runat="server"><td>Channel</td><td colspan="3"><asp:DropDownList ID="ddlChannels" runat="server" DataTextField="rc_name" DataValueField="rc_code" /></td></tr>
</table>
<asp:Button ID="Button1" runat="server" Text="Search" OnClick="Button1_Click" />
<asp:Button ID="btnAdd" runat="server" Text="Add" OnClick="btnAdd_Click" />
<br /><asp:Label ID="lblError" runat="server" ForeColor="Red" />

<asp:Panel ID="pnlResult" runat="server" Visible="false">
    <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" DataKeyNames="ga_code"
        OnRowCommand="GridView1_RowCommand" OnRowCreated="GridView1_RowCreated" OnSelectedIndexChanged="GridView1_SelectedIndexChanged">
        <Columns>
            <asp:BoundField DataField="rc_code" />
            <asp:BoundField DataField="re_code" />
            <asp:BoundField DataField="ga_code" />
            <asp:BoundField DataField="acct_name" HeaderText="Account Name" />
            <asp:BoundField DataField="created_by" />
            <asp:BoundField DataField="create_date" />
            <asp:BoundField DataField="account_number" HeaderText="Account No." />
            <asp:BoundField DataField="match_res" />
            <asp:BoundField DataField="modified_by" />
            <asp:BoundField DataField="modify_date" />
            <asp:BoundField DataField="source_name" HeaderText="Event / Channel" />
            <asp:BoundField DataField="ch_type_name" HeaderText="Channel Type" />
            <asp:BoundField DataField="match_desc" HeaderText="Match Result" />
            <asp:BoundField DataField="gl_posting_req" HeaderText="Posting Required" />
            <asp:ButtonField CommandName="e" Text="Edit" />
            <asp:BoundField DataField="ch_type" />
            <asp:ButtonField CommandName="d" Text="Delete" />
            <asp:ButtonField CommandName="a" Text="Post" />
            <asp:ButtonField CommandName="r" Text="Don't Post" />
        </Columns>
    </asp:GridView>
    Page <asp:DropDownList ID="ddlPages" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlPages_SelectedIndexChanged" />
</asp:Panel>

<asp:Panel ID="pnlControls" runat="server" Visible="false">
    <table>
        <tr id="row1" runat="server"><td colspan="4"><b>New GL account</b></td></tr>
        <tr><td colspan="4">
            <asp:RadioButton ID="rdEvents1" runat="server" GroupName="addmode" Text="Event" AutoPostBack="true" OnCheckedChanged="rdEvents1_CheckedChanged" />
            <asp:RadioButton ID="rdChannels1" runat="server" GroupName="addmode" Text="Channel" AutoPostBack="true" OnCheckedChanged="rdChannels1_CheckedChanged" />
            <asp:RadioButton ID="rdPOS11" runat="server" GroupName="addmode" Text="POS Settlement 1" AutoPostBack="true" OnCheckedChanged="rdPOS11_CheckedChanged" />
            <asp:RadioButton ID="rdPOS22" runat="server" GroupName="addmode" Text="POS Settlement 2" AutoPostBack="true" OnCheckedChanged="rdPOS22_CheckedChanged" />
        </td></tr>
        <tr id="eventsRow1" runat="server"><td>Event</td><td><asp:DropDownList ID="DropDownList1" runat="server" DataTextField="re_name" DataValueField="re_code" /></td>
            <td>Channel Type</td><td><asp:DropDownList ID="ddlType2" runat="server" DataTextField="ch_type_name" DataValueField="ch_type" AutoPostBack="true" OnSelectedIndexChanged="ddlType2_SelectedIndexChanged" />
            Match Result <asp:DropDownList ID="ddlMatchResult" runat="server" DataTextField="match_desc" DataValueField="match_res" /></td></tr>
        <tr id="channelsRow1" runat="server"><td>Channel</td><td colspan="3"><asp:DropDownList ID="DropDownList2" runat="server" DataTextField="rc_name" DataValueField="rc_code" /></td></tr>
        <tr><td>Account No.</td><td><asp:TextBox ID="txtAccount" runat="server" /></td>
            <td>Account Name</td><td><asp:TextBox ID="txtAccountName" runat="server" Width="300" /></td></tr>
    </table>
    <asp:Button ID="btnSave" runat="server" Text="Save" OnClick="btnSave_Click" />
    <asp:Button ID="btnCancel" runat="server" Text="Cancel" OnClick="btnCancel_Click" />
</asp:Panel>
</asp:Content>
