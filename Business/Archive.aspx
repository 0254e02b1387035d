<%@ Page Language="C#" MasterPageFile="~/MasterPages/Main.master" CodeFile="~/016_Business/src/_projects/EvlevexCS/admin/business/archive.aspx.cs" Inherits="Business_Archive" Title="Archive" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>Archive</h3>
    <asp:UpdatePanel ID="UpdatePanel1" runat="server">
        <ContentTemplate>
            <asp:Timer ID="Timer1" runat="server" Interval="10000" OnTick="Timer1_Tick" />
            <table>
                <tr>
                    <td>Number of days kept</td>
                    <td><asp:TextBox ID="txtDays" runat="server" /></td>
                    <td><asp:Button ID="btnSave" runat="server" Text="Save" OnClick="btnSave_Click" /></td>
                </tr>
                <tr>
                    <td>Records to archive (estimate)</td>
                    <td><asp:TextBox ID="txtRecords" runat="server" ReadOnly="true" /></td>
                    <td><asp:Button ID="btnArchive" runat="server" Text="Archive now" OnClick="btnArchive_Click" /></td>
                </tr>
                <tr>
                    <td>Archive schedule</td>
                    <td colspan="2"><asp:Button ID="btnEnable" runat="server" Text="Enable" OnClick="btnEnable_Click" />
                        <asp:Button ID="btnDisable" runat="server" Text="Disable" OnClick="btnDisable_Click" /></td>
                </tr>
            </table>
            <asp:Label ID="lblError" runat="server" ForeColor="Red" />
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
