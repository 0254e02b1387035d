using System.Text.RegularExpressions;
using Xunit;

namespace ReconSS.Tests;

// The report launchers: Business/ReconResult (reports group 2), POS/ReconResult (group 3), POS/Slip, POS/SpanExtractor.
public class ReportsTests
{
    static readonly string Root = Path.GetFullPath("../../../..");

    static string Popup(WebForm w) => WebUtilityDecode(Regex.Match(w.Html, @"window\.open\('\.\./Reports/Default\.aspx\?([^']*)'").Groups[1].Value);
    static string WebUtilityDecode(string s) => System.Net.WebUtility.UrlDecode(s);

    // ---- POS/Slip ----

    [Fact]
    public void Slip_PrintsThePaySlipOfTheClaim()
    {
        var w = WebForm.LoggedIn();
        w.Get("POS/Slip.aspx?clID=CL24030011");
        Assert.Equal("CL24030011", w.Value("txtClaimID"));
        w.Post("btnSearch", new() { ["txtMerchantName"] = "Al Noor Stores", ["txtATTN"] = "Mr. Saleh", ["txtAccountNo"] = "SA0380000000608010167519" });
        Assert.Equal($"rpt=102&p1=Al Noor Stores&p2={DateTime.Now:yyMMdd}&p3=CL24030011&p4=Mr. Saleh&p5=SA0380000000608010167519", Popup(w));
        w.Get("Reports/Default.aspx?rpt=102&p1=Al+Noor+Stores&p3=CL24030011");
        Assert.Contains("RptPaySlip.rpt", w.Text);
    }

    [Fact]
    public void Slip_NeedsTheMerchantAndTheAccount()
    {
        var w = WebForm.LoggedIn();
        w.Get("POS/Slip.aspx?clID=CL24030011");
        w.Post("btnSearch", new() { ["txtMerchantName"] = "", ["txtAccountNo"] = "" });
        Assert.Equal("", Popup(w));
        Assert.Contains("please enter the merchant name", w.Text);
    }

    // ---- POS/SpanExtractor ----

    [Fact]
    public void SpanExtractor_GeneratesTheCsvIntoTheListedFolder_AndLinksIt()
    {
        var folder = Path.Combine(Root, "var/csv");
        Directory.CreateDirectory(folder);
        var file = Path.Combine(folder, "SPAN_ACQ_240310_Financial.csv");
        File.Delete(file);
        try
        {
            var w = WebForm.LoggedIn();
            w.Get("POS/SpanExtractor.aspx");
            w.Post("btnSearch", new() { ["txtDate"] = "10-03-2024", ["ddlFin"] = "Y", ["ddlFileType"] = "ACQ" });
            Assert.Contains("File is Generated ..", w.Text);
            Assert.Contains(">SPAN_ACQ_240310_Financial.csv</option>", w.Html);
            var lines = File.ReadAllLines(file);
            Assert.Equal(3, lines.Length);   // the header and the two financial acquirer rows; 1,250.00 without its comma
            Assert.Equal("10-03-2024,09-03-2024,101502,4847830011112222,POS00123,1250.00,1250.00,800100200,SPAN,B24,0210,MATCHED,Y,SPAN Acquirer,Y,", lines[1]);
            Assert.EndsWith("89.50,95.50,800100200,SPAN,B24,0210,AMOUNT DIFF,Y,SPAN Acquirer,Y,CL24030011", lines[2]);
            w.Event("ddlFiles2", "", new() { ["ddlFiles2"] = "SPAN_ACQ_240310_Financial.csv" });
            var href = Regex.Match(w.Html, "lnkCSV_Download\" href=\"([^\"]*)\"").Groups[1].Value;
            Assert.Equal("/ReconSS/var/csv/SPAN_ACQ_240310_Financial.csv", href);
            w.Get("var/csv/SPAN_ACQ_240310_Financial.csv");
            Assert.StartsWith("SETTL_DATE,TRAN_DATE", w.Html);
        }
        finally { File.Delete(file); }
    }

    [Fact]
    public void SpanExtractor_AllFlags_AndNoDate()
    {
        var folder = Path.Combine(Root, "var/csv");
        Directory.CreateDirectory(folder);
        var file = Path.Combine(folder, "SPAN_ACQ_240310_All.csv");
        try
        {
            var w = WebForm.LoggedIn();
            w.Get("POS/SpanExtractor.aspx");
            w.Post("btnSearch", new() { ["txtDate"] = "", ["ddlFin"] = "2" });
            Assert.Contains("Please Select a Date", w.Text);
            Assert.False(File.Exists(file));
            w.Post("btnSearch", new() { ["txtDate"] = "10-03-2024", ["ddlFin"] = "2", ["ddlFileType"] = "ACQ" });
            Assert.Equal(4, File.ReadAllLines(file).Length);   // financial or not
        }
        finally { File.Delete(file); }
    }

    // ---- POS/ReconResult (reports group 3) ----

    const string P = "ctl00$ContentPlaceHolder1$";
    static string D(string picker) => P + picker + "$txtDate";
    static string Error(WebForm w) => System.Net.WebUtility.HtmlDecode(Regex.Match(w.Html, "_lblError\"[^>]*>([^<]*)<").Groups[1].Value);

    static WebForm Report(string page, string report)
    {
        var w = WebForm.LoggedIn();
        w.Get(page);
        w.Event("ddlReports", "", new() { ["ddlReports"] = report });
        return w;
    }

    static Dictionary<string, string> Values(string pairs)
    {
        var d = new Dictionary<string, string>();
        foreach (var pair in pairs.Split(';', StringSplitOptions.RemoveEmptyEntries))
        {
            var kv = pair.Split('=', 2);
            d[kv[0].StartsWith("@") ? D(kv[0][1..]) : kv[0]] = kv[1];
        }
        return d;
    }

    [Fact]
    public void PosReconResult_ListsTheGroupsReports_AndShowsTheChosenOnesFields()
    {
        var w = WebForm.LoggedIn();
        w.Get("POS/ReconResult.aspx");
        Assert.Contains("<option value=\"21\">POS Transactions by Terminal</option>", w.Html);
        Assert.Contains("<option value=\"100\">Card Scheme Settlement GL Posting</option>", w.Html);
        Assert.DoesNotContain(">Reconciliation Results<", w.Html);
        Assert.DoesNotContain("txtTerminalID1", w.Html);
        w.Event("ddlReports", "", new() { ["ddlReports"] = "21" });
        Assert.Contains("txtTerminalID1", w.Html);
        Assert.DoesNotContain("txtClientNo12", w.Html);
    }

    [Fact]
    public void ReconResult_WithoutPermittedReports_GoesBackToTheHomePage()
    {
        Db.Exec("update group_reports set rg_id = 93 where gid = 1 and rg_id = 3");
        try
        {
            var w = WebForm.LoggedIn();
            w.Get("POS/ReconResult.aspx");
            Assert.EndsWith("Business/default.aspx", w.Url.AbsolutePath);
            Assert.Equal("?err=1", w.Url.Query);
        }
        finally { Db.Exec("update group_reports set rg_id = 3 where gid = 1 and rg_id = 93"); }
    }

    [Theory]
    [InlineData("21", "@fromDate1=01-03-2024;@toDate1=10-03-2024;txtTerminalID1=POS00123", "rpt=201&p1=240301&p2=POS00123&p3=240310")]
    [InlineData("22", "@DatePicker2=10-03-2024;txtTerminalID2=POS00123;txtTime2=101500", "rpt=202&p1=240310&p2=POS00123&p3=101500")]
    [InlineData("23", "@fromDate3=01-03-2024;@toDate3=10-03-2024;txtTerminalID3=POS00123", "rpt=203&p1=240301&p2=POS00123&p3=240310")]
    [InlineData("24", "@DatePicker4=10-03-2024;txtTerminalID4=POS00123;txtTime4=120000", "rpt=204&p1=240310&p2=POS00123&p3=120000")]
    [InlineData("25", "@fromDate5=01-03-2024;@toDate5=10-03-2024;ddlChannels5=002;ddlStatus5=2;ddlClaimType5=P02", "rpt=205&p2=002&p3=2&p4=240301&p5=240310&p6=&p7=1&p8=P02")]
    [InlineData("26", "@procDate7=10-03-2024;ddlChType7=2;txtuserid=ADMIN", "rpt=207&p1=2&p2=240310&p3=ADMIN")]
    [InlineData("28", "@settlDate12=10-03-2024;txtClientNo12=800100200", "rpt=212&p1=800100200&p2=240310")]
    [InlineData("29", "txtAccNo14=SA0380000000608010167519;@dateFrom14=01-03-2024;@dateTo14=10-03-2024", "rpt=214&p1=SA0380000000608010167519&p2=240301&p3=240310")]
    [InlineData("30", "@DatePicker15=10-03-2024;txtClientNo15=800100200", "rpt=215&p1=240310&p2=800100200")]
    [InlineData("31", "User_ID=ADMIN;@FromDate16=01-03-2024;@Todate16=10-03-2024;fromtime=080000;totime=170000", "rpt=216&p1=ADMIN&p2=240301&p3=240310&p4=080000&p5=170000")]
    [InlineData("32", "ddlType19=002", "rpt=219&p1=002&p2=2")]
    [InlineData("33", "@ddlClaimDate20=10-03-2024", "rpt=220&p1=240310&p2=2")]
    [InlineData("34", "ddlType21=003", "rpt=221&p1=003&p2=2")]
    [InlineData("46", "@dtp_claimsNoAction_fromDate=01-03-2024;@dtp_claimsNoAction_toDate=10-03-2024", "rpt=1046&p1=20240301&p2=20240310&p3=1")]
    [InlineData("48", "txt_debitedClaims_acctNumber=SA03;@dtp_debitedClaims_fromDate=01-03-2024;@dtp_debitedClaims_toDate=10-03-2024", "rpt=1048&p1=SA03&p2=240301&p3=240310&p4=1")]
    [InlineData("58", "@dtpProof=01-03-2024;ddlProofAccountReport=51", "rpt=510&p1=240301&p2=51&p3=01-03-2024&p4=29-02-24")]
    [InlineData("61", "@dtpClaimsProof_From=01-03-2024;@dtpClaimsProof_To=10-03-2024;ddlClaimsProofPeriod=21;ddlReportType=2", "rpt=513&p1=240301&p2=240310&p3=21&p4=01-03-2024&p5=10-03-2024&p6=2")]
    [InlineData("101", "ddtype=SR;@rMCBS_sdate=10-03-2024", "rpt=1008&p1=240310")]
    [InlineData("101", "ddtype=DR;@rMCBS_sdate=10-03-2024", "rpt=1009&p1=20240310&p2=MC BILL&p3=11")]
    [InlineData("112", "@VSettldate=10-03-2024;ddVisaCTFrpt=N", "rpt=1017&p1=240310&p2=N")]
    public void PosReconResult_OpensTheReport(string report, string values, string url)
    {
        var w = Report("POS/ReconResult.aspx", report);
        w.Post("btnSearch", Values(values));
        Assert.Equal(url, Popup(w));
        Assert.Equal("", Error(w));
    }

    [Theory]
    [InlineData("21", "@fromDate1=01-03-2024", "please enter a date")]
    [InlineData("22", "txtTime2=101500", "please enter a date and time")]
    [InlineData("24", "@DatePicker4=10-03-2024", "please enter a date and time")]
    [InlineData("25", "@fromDate5=01-03-2024", "please enter a date")]
    [InlineData("26", "txtuserid=ADMIN", "please enter a date")]
    [InlineData("28", "txtClientNo12=800100200", "please enter a date")]
    [InlineData("29", "@dateFrom14=01-03-2024;@dateTo14=10-03-2024", "please enter all fields")]
    [InlineData("30", "@DatePicker15=10-03-2024", "please enter All fields")]
    [InlineData("31", "@FromDate16=01-03-2024;@Todate16=10-03-2024", "please enter All fields")]
    [InlineData("42", "", "Please select a date.")]
    [InlineData("42", "@dtp_contraMatched_date=10-03-2024", "Please select Channel and Event.")]
    [InlineData("46", "@dtp_claimsNoAction_fromDate=01-03-2024", "Please select a period.")]
    [InlineData("48", "@dtp_debitedClaims_fromDate=01-03-2024;@dtp_debitedClaims_toDate=10-03-2024", "Please enter an account number.")]
    [InlineData("48", "txt_debitedClaims_acctNumber=SA03;@dtp_debitedClaims_fromDate=01-03-2024", "Please select a period.")]
    [InlineData("58", "", " Please enter a date")]
    [InlineData("61", "@dtpClaimsProof_To=10-03-2024", " Please enter From date")]
    [InlineData("61", "@dtpClaimsProof_From=01-03-2024", " Please enter To date")]
    [InlineData("100", "@date100From=01-02-2024", "please enter a date")]
    public void PosReconResult_RefusesMissingFields(string report, string values, string message)
    {
        var w = Report("POS/ReconResult.aspx", report);
        w.Post("btnSearch", Values(values));
        Assert.Equal(message, Error(w));
        Assert.Equal("", Popup(w));
    }

    [Fact]
    public void PosReconResult_SpanClaimsOpenWithStatus301AndTheOriginator()
    {
        var w = Report("POS/ReconResult.aspx", "25");
        Assert.DoesNotContain("ddlOrigin", w.Html);
        w.Event("ddlChannels5", "", new() { ["ddlChannels5"] = "003" });
        Assert.Contains("ddlOrigin", w.Html);
        w.Post("btnSearch", Values("@fromDate5=01-03-2024;@toDate5=10-03-2024;ddlStatus5=1;ddlOrigin=0"));
        Assert.Equal("rpt=205&p2=003&p3=301&p4=240301&p5=240310&p6=&p7=0&p8=", Popup(w));
    }

    [Fact]
    public void PosReconResult_SettlementByEvent_ListsTheChannelsEvents()
    {
        var w = Report("POS/ReconResult.aspx", "27");
        w.Post("btnSearch", Values("@settlDate11=10-03-2024"));
        Assert.Equal("please select the channel & Event", Error(w));
        w.Event("ddlChannels11", "", new() { ["ddlChannels11"] = "6" });
        Assert.Contains("<option value=\"45\">A12 vs Virgin Txn 003</option>", w.Html);
        Assert.DoesNotContain("POS Switch vs Settlement", w.Html);
        w.Post("btnSearch", Values("@settlDate11=10-03-2024"));
        Assert.Equal("please select an Event", Error(w));
        w.Post("btnSearch", Values("@settlDate11=10-03-2024;ddlEvents11=45;ddlFinancial=N"));
        Assert.Equal("rpt=211&p1=45&p2=240310&p3=N", Popup(w));
    }

    [Fact]
    public void PosReconResult_ContraMatched_SearchWaitsForTheEvent()
    {
        var w = Report("POS/ReconResult.aspx", "42");
        Assert.Contains("disabled", Regex.Match(w.Html, "<select[^>]*ddl_contraMatched_events[^>]*>").Value, StringComparison.OrdinalIgnoreCase);
        w.Event("ddl_contraMatched_channels", "", new() { ["ddl_contraMatched_channels"] = "6" });
        Assert.Contains("disabled", Regex.Match(w.Html, "<input[^>]*btnSearch[^>]*>").Value, StringComparison.OrdinalIgnoreCase);
        Assert.Contains("<option value=\"44\">A12 vs Switch C6E 002</option>", w.Html);
        w.Event("ddl_contraMatched_events", "", new() { ["ddl_contraMatched_events"] = "44" });
        Assert.DoesNotContain("disabled", Regex.Match(w.Html, "<input[^>]*btnSearch[^>]*>").Value, StringComparison.OrdinalIgnoreCase);
        w.Post("btnSearch", Values("@dtp_contraMatched_date=10-03-2024;ddl_contraMatched_events=44"));
        Assert.Equal("rpt=1041&p1=6&p2=44&p3=240310&p4=1", Popup(w));
    }

    [Fact]
    public void PosReconResult_UnmatchedTerminalRecon()
    {
        // report 63 is held in one reports group at a time: the seed gives it to Business/ReconResult
        Db.Exec("update group_reports set rg_id = 3 where gid = 1 and report_id = 63");
        try
        {
            var w = Report("POS/ReconResult.aspx", "63");
            w.Post("btnSearch", Values("@dtUnmatchTerminalRecon=10-03-2024;TextBoxTerm_ID=  "));
            Assert.Equal("Please select a Date and Terminal ID", Error(w));
            w.Post("btnSearch", Values("@dtUnmatchTerminalRecon=10-03-2024;TextBoxTerm_ID=POS00123"));
            Assert.Equal("rpt=1054&p1=240310&p2=POS00123&p3=1", Popup(w));
        }
        finally { Db.Exec("update group_reports set rg_id = 2 where gid = 1 and report_id = 63"); }
    }

    [Fact]
    public void PosReconResult_CardSchemeGlPosting_PreparesTheEntriesThenOpens9000()
    {
        var w = Report("POS/ReconResult.aspx", "100");
        w.Event("ddlChannel100", "", new() { ["ddlChannel100"] = "12" });
        Assert.Contains("<option value=\"3\">Amex Acquiring</option>", w.Html);
        Assert.DoesNotContain("MasterCard Acquiring", w.Html);
        w.Post("btnSearch", Values("@date100From=01-02-2024;@date100To=29-02-2024;ddlProduct100=3"));
        Assert.Equal("rpt=9000&p1=AMEX&p2=From:01-02-2024 To:29-02-2024&p3=Amex Acquiring", Popup(w));
        Assert.Equal(27370.40m, Db.Scalar("select sum(amount) from cs_glpost_rpt where rc_code = 12 and product = 3"));
        Assert.Equal("Failed", Db.Scalar("select post_status from cs_glpost_rpt where gl_date = '2024-02-06'"));
        w.Post("btnSearch", Values("@date100From=01-01-2024;@date100To=29-02-2024;ddlProduct100=ALL"));
        Assert.Equal("Date range can't be more than 30 days", Error(w));
        Assert.Equal("", Popup(w));
        w.Post("btnSearch", Values("@date100From=01-03-2024;@date100To=10-03-2024"));
        Assert.Equal("No card scheme settlement GL entries for this channel and period", Error(w));
    }
}
