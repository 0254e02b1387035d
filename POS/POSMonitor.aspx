<%@ Page Language="C#" MasterPageFile="~/MasterPages/Main.master" Inherits="POS_POSMonitor" Title="POS Settlement Monitor" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>POS Settlement Monitor</h3>
    <asp:UpdatePanel ID="UpdatePanel1" runat="server">
        <ContentTemplate>
            <asp:Timer ID="Timer1" runat="server" Interval="2000" Enabled="false" OnTick="Timer1_Tick" />
            <table>
                <tr>
                    <td>PTLF date</td>
                    <td><asp:DropDownList ID="ddlDates" runat="server" DataTextField="ptlf_desc" DataValueField="ptlf_date" /></td>
                    <td><asp:Button ID="btnExecute" runat="server" Text="Settle next batch" OnClick="btnExecute_Click" /></td>
                </tr>
                <tr>
                    <td>Settled</td>
                    <td><asp:Label ID="lblProgressBar" runat="server" /> %</td>
                </tr>
            </table>
            <asp:Label ID="lblError" runat="server" ForeColor="Red" />
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
