<%@ Page Language="C#" MasterPageFile="~/MasterPages/Main.master" Inherits="Business_FLS" Title="File Loading Summary" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>File Loading Summary</h3>
    <asp:UpdatePanel ID="UpdatePanel1" runat="server">
        <ContentTemplate>
            <asp:Label ID="lbl_error" runat="server" ForeColor="Red" />
            <table>
                <tr>
                    <td>Channel</td>
                    <td><asp:DropDownList ID="ddlChannels" runat="server" DataTextField="rc_name" DataValueField="rc_code" AutoPostBack="true" OnSelectedIndexChanged="ddlChannels_SelectedIndexChanged" /></td>
                </tr>
                <tr id="datesrow" runat="server" visible="false">
                    <td>Date</td>
                    <td><asp:DropDownList ID="ddlDates" runat="server" DataTextField="file_date" DataValueField="file_date" AutoPostBack="true" OnSelectedIndexChanged="ddlDates_SelectedIndexChanged" /></td>
                </tr>
                <tr id="filerow" runat="server" visible="false">
                    <td>File</td>
                    <td><asp:DropDownList ID="ddlFile" runat="server" DataTextField="file_name" DataValueField="file_id" AutoPostBack="true" OnSelectedIndexChanged="ddlFile_SelectedIndexChanged" /></td>
                </tr>
                <tr>
                    <td></td>
                    <td><asp:Button ID="btnSearch" runat="server" Text="Search" Visible="false" OnClick="btnSearch_Click" />
                        <asp:Button ID="btnRevert" runat="server" Text="Revert" Visible="false" OnClick="btnRevert_Click" /></td>
                </tr>
                <tr>
                    <td>Status</td>
                    <td><asp:Label ID="lblstatus" runat="server" /></td>
                </tr>
            </table>
            <asp:Panel ID="pnlResult" runat="server" Visible="false">
                <table>
                    <tr><td>File number</td><td><asp:Label ID="lblFileNumber" runat="server" /></td></tr>
                    <tr><td>Record date</td><td><asp:Label ID="lblRecDate" runat="server" /></td></tr>
                    <tr><td>Start time</td><td><asp:Label ID="lblstime" runat="server" /></td></tr>
                    <tr><td>End time</td><td><asp:Label ID="lblet" runat="server" /></td></tr>
                    <tr><td>Records loaded</td><td><asp:Label ID="lblloaded" runat="server" /></td></tr>
                    <tr><td>Records rejected</td><td><asp:Label ID="lblrejected" runat="server" /></td></tr>
                    <tr><td>Total records</td><td><asp:Label ID="lbltotal" runat="server" /></td></tr>
                </table>
            </asp:Panel>
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
