<%@ Page Language="C#" Inherits="ASP.Reports_Default" %>
<%@ Register Assembly="stubs" Namespace="CrystalDecisions.Web" TagPrefix="CR" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Report Details</title></head>
<body>
    <form id="form1" runat="server">
        <CR:CrystalReportViewer ID="CrystalReportViewer1" runat="server" />
    </form>
</body>
</html>
