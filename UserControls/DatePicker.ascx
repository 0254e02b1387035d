<%@ Control Language="C#" Inherits="UserControls_DatePicker" %>
<table id="dateTable" runat="server"><tr><td><input type="text" id="txtDate" runat="server" placeholder="dd-MM-yyyy" /></td></tr></table>
