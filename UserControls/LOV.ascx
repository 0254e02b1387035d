<%@ Control Language="C#" Inherits="UserControls_LOV" %>
<asp:UpdatePanel ID="UpdatePanel1" runat="server">
    <ContentTemplate>
        Card No. <asp:TextBox ID="txtCardNo" runat="server" />
        <asp:ImageButton ID="ImageButton1" runat="server" AlternateText="Search" OnClick="ImageButton1_Click" />
        <div id="Div" runat="server" visible="false">
            <asp:GridView ID="gvCards" runat="server" AutoGenerateColumns="false" DataKeyNames="card_no" AllowPaging="true"
                PageSize="10" OnRowCommand="gvCards_RowCommand" OnPageIndexChanging="GridView1_PageIndexChanging">
                <Columns>
                    <asp:ButtonField CommandName="s" Text="Select" />
                    <asp:BoundField DataField="card_no" HeaderText="Card No." />
                    <asp:BoundField DataField="card_type" HeaderText="Type" />
                    <asp:BoundField DataField="holder_name" HeaderText="Card Holder" />
                </Columns>
            </asp:GridView>
            <asp:Button ID="Button1" runat="server" Text="Close" OnClick="Button1_Click" />
        </div>
    </ContentTemplate>
</asp:UpdatePanel>
