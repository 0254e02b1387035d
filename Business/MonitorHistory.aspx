<%@ Page Language="C#" MasterPageFile="~/MasterPages/Main.master" Inherits="Business_MonitorHistory" Title="Jobs History" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>Jobs History</h3>
    <asp:Label ID="Label1" runat="server" />
    <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="10"
        OnPageIndexChanging="GridView1_PageIndexChanging" OnPageIndexChanged="GridView1_PageIndexChanged" EmptyDataText="No job runs">
        <Columns>
            <asp:BoundField DataField="run_id" HeaderText="Run" />
            <asp:BoundField DataField="job_name" HeaderText="Job" />
            <asp:BoundField DataField="job_type" HeaderText="Type" />
            <asp:BoundField DataField="run_date" HeaderText="Date" />
            <asp:BoundField DataField="file_type" HeaderText="File type / event" />
            <asp:BoundField DataField="status" HeaderText="Status" />
            <asp:BoundField DataField="start_time" HeaderText="Started" />
            <asp:BoundField DataField="end_time" HeaderText="Ended" />
            <asp:BoundField DataField="records" HeaderText="Records" />
            <asp:BoundField DataField="message" HeaderText="Result" />
            <asp:BoundField DataField="started_by" HeaderText="Started by" />
        </Columns>
    </asp:GridView>
</asp:Content>
