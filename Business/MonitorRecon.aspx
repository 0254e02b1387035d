<%@ Page Language="C#" MasterPageFile="~/MasterPages/Main.master" CodeFile="~/015_lanlefen/src/lanlefen/IPNMProject/Business_Sub/Monitor/MonitorRecon.aspx.cs" Inherits="Business_MonitorRecon" Title="Recon Jobs Monitor" %>
<%@ Register Src="~/UserControls/DatePicker.ascx" TagName="DatePicker" TagPrefix="uc" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>Recon Jobs Monitor</h3>
    <asp:UpdatePanel ID="UpdatePanel1" runat="server">
        <ContentTemplate>
            <asp:Timer ID="Timer1" runat="server" Interval="2000" OnTick="Timer1_Tick" />
            <table>
                <tr>
                    <td>Channel</td>
                    <td><asp:DropDownList ID="ddlChannels" runat="server" DataTextField="rc_name" DataValueField="rc_code" AutoPostBack="true" OnSelectedIndexChanged="ddlChannels_SelectedIndexChanged" /></td>
                </tr>
                <tr>
                    <td>Event</td>
                    <td><asp:DropDownList ID="ddlEvents" runat="server" DataTextField="re_name" DataValueField="re_code" AutoPostBack="true" OnSelectedIndexChanged="ddlEvents_SelectedIndexChanged" />
                        <asp:CheckBox ID="chkAll" runat="server" Text="All events" AutoPostBack="true" OnCheckedChanged="CheckBox1_CheckedChanged" /></td>
                </tr>
                <tr>
                    <td>Date</td>
                    <td><uc:DatePicker ID="DatePicker1" runat="server" /></td>
                </tr>
                <tr>
                    <td></td>
                    <td><asp:Button ID="btnStart" runat="server" Text="Start" OnClick="btnStart_Click" /></td>
                </tr>
            </table>
            <asp:Label ID="lblError" runat="server" ForeColor="Red" />
            <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" EmptyDataText="No jobs">
                <Columns>
                    <asp:BoundField DataField="job_name" HeaderText="Job" />
                    <asp:BoundField DataField="job_desc" HeaderText="Description" />
                    <asp:BoundField DataField="run_date" HeaderText="Recon date" />
                    <asp:BoundField DataField="file_type" HeaderText="Event" />
                    <asp:BoundField DataField="status" HeaderText="Status" />
                    <asp:BoundField DataField="start_time" HeaderText="Started" />
                    <asp:BoundField DataField="end_time" HeaderText="Ended" />
                    <asp:BoundField DataField="message" HeaderText="Result" />
                </Columns>
            </asp:GridView>
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
