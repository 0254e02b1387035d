<%@ Page Language="C#" MasterPageFile="~/MasterPages/Main.master" CodeFile="~/015_lanlefen/src/Archive/Presentment_web/Business/T24Setttl.aspx.cs" Inherits="Business_T24Setttl" Title="T24 Settlement" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>T24 Settlement Entries</h3>
    <p>User: <asp:Label ID="Label1" runat="server" /> Date: <asp:Label ID="Label2" runat="server" /> Time: <asp:Label ID="Label3" runat="server" /></p>
    <table>
        <tr>
            <td>Settlement Date (MM-dd-yyyy)</td><td><input type="text" id="txtSettleDate" placeholder="MM-dd-yyyy" /></td>
            <td>Event</td><td><asp:DropDownList ID="ddlEvents" runat="server" DataTextField="re_name" DataValueField="re_code" /></td>
        </tr>
        <tr>
            <td>Debit Account</td><td><input type="text" id="txtDebit" /></td>
            <td>Credit Account</td><td><input type="text" id="txtCredit" /></td>
        </tr>
    </table>
    <input type="button" value="Search" onclick="t24.load(0);" />
    <asp:Button ID="btnSearch" runat="server" Text="Home" OnClick="btnSearch_Click" />
    <div id="t24Message" style="color:red"></div>
    <div id="t24Table"></div>
    <script type="text/javascript">
    // the entries grid: pages of 10 through the page method ListDataAll (the jTable protocol: jtStartIndex, jtPageSize, jtSorting)
    var t24 = {
        size: 10, sorting: "",
        load: function (start) {
            var ddl = document.getElementById("<%= ddlEvents.ClientID %>");
            var body = JSON.stringify({ Settle_Date: document.getElementById("txtSettleDate").value,
                DEBIT_ACCOUNT: document.getElementById("txtDebit").value, CREDIT_ACCOUNT: document.getElementById("txtCredit").value,
                RE_CODE: ddl.value, jtStartIndex: start, jtPageSize: t24.size, jtSorting: t24.sorting });
            var x = new XMLHttpRequest();
            x.open("POST", "T24Setttl.aspx/ListDataAll", true);
            x.setRequestHeader("Content-Type", "application/json; charset=utf-8");
            x.onload = function () { t24.show(JSON.parse(x.responseText).d, start); };
            x.send(body);
        },
        sort: function (col) { t24.sorting = t24.sorting == col + " ASC" ? col + " DESC" : col + " ASC"; t24.load(0); },
        show: function (r, start) {
            document.getElementById("t24Message").innerHTML = r.Result == "OK" ? "" : r.Message;
            if (r.Result != "OK") { document.getElementById("t24Table").innerHTML = ""; return; }
            var h = "<table border='1'><tr><th>Settle Date</th><th><a href='#' onclick='t24.sort(\"DEBIT_ACCOUNT\");return false;'>Debit Account</a></th>"
                + "<th><a href='#' onclick='t24.sort(\"CREDIT_ACCOUNT\");return false;'>Credit Account</a></th>"
                + "<th><a href='#' onclick='t24.sort(\"AMOUNT\");return false;'>Amount</a></th><th>Narrative</th><th>File</th><th>Posted</th><th>Event</th></tr>";
            for (var i = 0; i < r.Records.length; i++) {
                var e = r.Records[i];
                h += "<tr><td>" + e.SETTLE_DATE + "</td><td>" + e.DEBIT_ACCOUNT + "</td><td>" + e.CREDIT_ACCOUNT + "</td><td>" + e.AMOUNT
                    + "</td><td>" + e.NARRATIVE + "</td><td>" + e.FILE_NUMBER + "</td><td>" + e.POSTED_DATE + "</td><td>" + e.RE_CODE + "</td></tr>";
            }
            h += "</table>" + r.TotalRecordCount + " entries ";
            if (start > 0) h += "<a href='#' onclick='t24.load(" + (start - t24.size) + ");return false;'>Previous</a> ";
            if (start + t24.size < r.TotalRecordCount) h += "<a href='#' onclick='t24.load(" + (start + t24.size) + ");return false;'>Next</a>";
            document.getElementById("t24Table").innerHTML = h;
        }
    };
    </script>
</asp:Content>
