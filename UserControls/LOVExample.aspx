<%@ Page Language="C#" MasterPageFile="~/MasterPages/Main.master" Title="Card Lookup" %>
<%-- The example page of the card-number lookup control (LOV.ascx): no page of this site hosts it yet. --%>
<%@ Register Src="~/UserControls/LOV.ascx" TagName="LOV" TagPrefix="uc" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <uc:LOV ID="LOV1" runat="server" />
</asp:Content>
