<%@ Page Language="C#" MasterPageFile="~/MasterPages/Main.master" CodeFile="~/015_lanlefen/src/Business_Monitor.aspx.cs" Inherits="Business_Monitor" Title="Load Jobs Monitor" %>
<%@ Register Src="~/UserControls/DatePicker.ascx" TagName="DatePicker" TagPrefix="uc" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>Load Jobs Monitor</h3>
    <asp:UpdatePanel ID="UpdatePanel1" runat="server">
        <ContentTemplate>
            <asp:Timer ID="Timer1" runat="server" Interval="2000" OnTick="Timer1_Tick" />
            <table>
                <tr>
                    <td>Load type</td>
                    <td>
                        <asp:RadioButton ID="rdtypeRegular" runat="server" GroupName="LoadType" Text="Regular" Checked="true" AutoPostBack="true" OnCheckedChanged="rdtypeRegular_CheckedChanged" />
                        <asp:RadioButton ID="rdtypeConfig" runat="server" GroupName="LoadType" Text="Configuration (CS loader)" AutoPostBack="true" OnCheckedChanged="rdtypeConfig_CheckedChanged" />
                    </td>
                </tr>
                <tr>
                    <td>Job</td>
                    <td><asp:DropDownList ID="ddlJobs" runat="server" DataTextField="job_desc" DataValueField="job_name" AutoPostBack="true" OnSelectedIndexChanged="ddlJobs_SelectedIndexChanged" /></td>
                </tr>
                <tr>
                    <td>File type</td>
                    <td><asp:DropDownList ID="ddlFiles" runat="server" DataTextField="file_type_desc" DataValueField="file_type" AutoPostBack="true" OnSelectedIndexChanged="ddlFiles_SelectedIndexChanged" />
                        <asp:Panel ID="LoadAll" runat="server" style="display:inline">
                            <asp:CheckBox ID="chkAll" runat="server" Text="All files" AutoPostBack="true" OnCheckedChanged="CheckBox1_CheckedChanged" />
                        </asp:Panel>
                    </td>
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
            <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" OnRowDataBound="GridView1_RowDataBound" EmptyDataText="No jobs">
                <Columns>
                    <asp:BoundField DataField="job_name" HeaderText="Job" />
                    <asp:BoundField DataField="job_desc" HeaderText="Description" />
                    <asp:BoundField DataField="run_date" HeaderText="File date" />
                    <asp:BoundField DataField="file_type" HeaderText="File type" />
                    <asp:BoundField DataField="status" HeaderText="Status" />
                    <asp:BoundField DataField="start_time" HeaderText="Started" />
                    <asp:BoundField DataField="end_time" HeaderText="Ended" />
                    <asp:BoundField DataField="records" HeaderText="Records" />
                    <asp:BoundField DataField="message" HeaderText="Result" />
                </Columns>
            </asp:GridView>
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
