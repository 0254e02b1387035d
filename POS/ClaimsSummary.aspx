<%@ Page Language="C#" MasterPageFile="~/MasterPages/Main.master" Inherits="ClaimsSummary" EnableEventValidation="false" Title="Claims Summary" %>
<asp:Content ContentPlaceHolderID="head" runat="server">
    <script type="text/javascript" src="../jquery/jquery.min.js"></script>
    <script type="text/javascript" src="../stubs/RGraph.js"></script>
</asp:Content>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>Claims Ageing Summary</h3>
    <asp:RadioButton ID="rdClaimOn" runat="server" GroupName="onoff" Text="On-us (our cards, other banks)" Checked="true" />
    <asp:RadioButton ID="rdClaimOff" runat="server" GroupName="onoff" Text="Off-us (other banks' cards)" />
    <asp:RadioButton ID="rdClaimOnUS" runat="server" GroupName="onoff" Text="On-US" />
    <asp:Button ID="btnSearch" runat="server" Text="Search" OnClick="btnSearch_Click" />
    <asp:Button ID="Button1" runat="server" Text="Bar Chart" OnClick="Button1_Click" />
    <asp:Button ID="Button2" runat="server" Text="Row Chart" OnClick="Button2_Click" />
    <br /><asp:Label ID="lblError" runat="server" ForeColor="Red" />
    <table id="tbl_ClaimSummary" runat="server">
        <tr><td>
            <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" OnRowDataBound="GridView1_RowDataBound"
                OnRowCommand="GridView1_RowCommand1" OnSelectedIndexChanged="GridView1_SelectedIndexChanged">
                <Columns>
                <asp:BoundField DataField="aging_days" HeaderText="AgingDays" />
                <asp:BoundField DataField="col1" HeaderText="1" />
                <asp:BoundField DataField="col2" HeaderText="2" />
                <asp:BoundField DataField="col3" HeaderText="3" />
                <asp:BoundField DataField="col4" HeaderText="4" />
                <asp:BoundField DataField="col5" HeaderText="5" />
                <asp:BoundField DataField="col6" HeaderText="6" />
                <asp:BoundField DataField="col7" HeaderText="7" />
                <asp:BoundField DataField="col8" HeaderText="8" />
                <asp:BoundField DataField="col9" HeaderText="9" />
                <asp:BoundField DataField="col10" HeaderText="10" />
                <asp:BoundField DataField="col11" HeaderText="11" />
                <asp:BoundField DataField="col12" HeaderText="12" />
                <asp:BoundField DataField="col13" HeaderText="13" />
                <asp:BoundField DataField="col14" HeaderText="14" />
                <asp:BoundField DataField="col15" HeaderText="15" />
                <asp:BoundField DataField="col16" HeaderText="16" />
                <asp:BoundField DataField="col17" HeaderText="17" />
                <asp:BoundField DataField="col18" HeaderText="18" />
                <asp:BoundField DataField="col19" HeaderText="19" />
                <asp:BoundField DataField="col20" HeaderText="20" />
                <asp:BoundField DataField="col21" HeaderText="21" />
                <asp:BoundField DataField="col22" HeaderText="22" />
                <asp:BoundField DataField="col23" HeaderText="23" />
                <asp:BoundField DataField="col24" HeaderText="24" />
                <asp:BoundField DataField="col25" HeaderText="25" />
                <asp:ButtonField ButtonType="Link" CommandName="ColumnClick" Text="" />
                </Columns>
            </asp:GridView>
            <asp:LinkButton ID="lnkDummy" runat="server" />
        </td></tr>
        <tr><td><canvas id="cvs" width="600" height="250"></canvas> <canvas id="cvs1" width="400" height="250"></canvas></td></tr>
    </table>
    <asp:UpdatePanel ID="UpdatePanel1" runat="server">
        <ContentTemplate>
            <asp:Panel ID="Panel1" runat="server" Visible="false">
                <asp:GridView ID="GridView2" runat="server" AutoGenerateColumns="false">
                    <Columns>
                        <asp:BoundField DataField="claim_id" HeaderText="Claim ID" />
                        <asp:BoundField DataField="org_claim_id" HeaderText="SAMA Claim ID" />
                        <asp:BoundField DataField="card_number" HeaderText="Card Number" />
                        <asp:BoundField DataField="tran_date" HeaderText="Tran. Date" />
                        <asp:BoundField DataField="term_id" HeaderText="Terminal" />
                        <asp:BoundField DataField="claim_amount" HeaderText="Claim Amount" />
                        <asp:BoundField DataField="status_desc" HeaderText="Status" />
                        <asp:BoundField DataField="sama_status_desc" HeaderText="SAMA Status" />
                        <asp:BoundField DataField="age_days" HeaderText="Age (days)" />
                    </Columns>
                </asp:GridView>
                Page <asp:DropDownList ID="ddlPages" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlPages_SelectedIndexChanged" />
            </asp:Panel>
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
