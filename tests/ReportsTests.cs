/*
 * Drives the report-launcher pages through a logged-in WebForm session and checks, for each report
 * choice, either the query string the page hands to the Reports/Default.aspx popup or the error
 * label it shows instead. Each test opens a page and usually picks a report with a ddlReports
 * change event. It may then fire further dropdown events that fill dependent lists, and finally
 * posts btnSearch with the form values that Values builds. Popup and Error read the outcome back
 * out of the returned HTML, so an empty string from either means nothing was launched or no
 * message was shown. Some tests change rows or files through Db or the file system first and undo
 * them in a finally block, so later tests see the seeded state again.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace ReconSS.Tests;

// The report launchers: Business/ReconResult (reports group 2), POS/ReconResult (group 3), POS/Slip, POS/SpanExtractor.
public class ReportsTests
{
    /// <summary>
    /// Four levels up from the working directory; the CSV tests join var/csv to it, so the folder
    /// they read must be the one the site writes to and serves from.
    /// </summary>
    static readonly string Root = Path.GetFullPath("../../../..");

    /// <summary>
    /// Captures the query string of the first window.open call to ../Reports/Default.aspx and
    /// URL-decodes it, so expected values can be written with plain spaces and colons. With no such
    /// call, the failed match yields an empty group, which is how the refusal tests assert that no
    /// report was opened.
    /// </summary>
    static string Popup(WebForm w) => WebUtilityDecode(Regex.Match(w.Html, @"window\.open\('\.\./Reports/Default\.aspx\?([^']*)'").Groups[1].Value);
    /// <summary>
    /// UrlDecode also turns '+' into a space, matching how the page encodes blanks in parameters.
    /// </summary>
    static string WebUtilityDecode(string s) => System.Net.WebUtility.UrlDecode(s);

    // ---- POS/Slip ----

    [Fact]
    public void Slip_PrintsThePaySlipOfTheClaim()
    {
        var w = WebForm.LoggedIn();
        // The clID query value prefills the claim box, which the next line checks before anything
        // is posted.
        w.Get("POS/Slip.aspx?clID=CL24030011");
        Assert.Equal("CL24030011", w.Value("txtClaimID"));
        w.Post("btnSearch", new() { ["txtMerchantName"] = "Al Noor Stores", ["txtATTN"] = "Mr. Saleh", ["txtAccountNo"] = "SA0380000000608010167519" });
        // The expected p2 is today's date as yyMMdd, so the slip carries the day it is printed
        // rather than a date taken from the claim; p3 is the claim from the query string.
        Assert.Equal($"rpt=102&p1=Al Noor Stores&p2={DateTime.Now:yyMMdd}&p3=CL24030011&p4=Mr. Saleh&p5=SA0380000000608010167519", Popup(w));
        // Opening the report page directly with rpt=102 shows which report file that launch number
        // loads; '+' in the query stands for spaces.
        w.Get("Reports/Default.aspx?rpt=102&p1=Al+Noor+Stores&p3=CL24030011");
        Assert.Contains("RptPaySlip.rpt", w.Text);
    }

    [Fact]
    public void Slip_NeedsTheMerchantAndTheAccount()
    {
        var w = WebForm.LoggedIn();
        w.Get("POS/Slip.aspx?clID=CL24030011");
        // Blank merchant and account boxes must be refused before any popup script is written.
        w.Post("btnSearch", new() { ["txtMerchantName"] = "", ["txtAccountNo"] = "" });
        Assert.Equal("", Popup(w));
        Assert.Contains("please enter the merchant name", w.Text);
    }

    // ---- POS/SpanExtractor ----

    [Fact]
    public void SpanExtractor_GeneratesTheCsvIntoTheListedFolder_AndLinksIt()
    {
        var folder = Path.Combine(Root, "var/csv");
        // CreateDirectory does nothing when the folder already exists, so this only guards a fresh
        // checkout.
        Directory.CreateDirectory(folder);
        var file = Path.Combine(folder, "SPAN_ACQ_240310_Financial.csv");
        // Removes a file left by an earlier run so the reads below see only what this post writes;
        // File.Delete does not throw when the file is absent.
        File.Delete(file);
        try
        {
            var w = WebForm.LoggedIn();
            w.Get("POS/SpanExtractor.aspx");
            // ddlFin Y limits the output to financial rows and ddlFileType ACQ picks the acquirer
            // file; the file name is built from the type, the date as yyMMdd and the financial
            // choice.
            w.Post("btnSearch", new() { ["txtDate"] = "10-03-2024", ["ddlFin"] = "Y", ["ddlFileType"] = "ACQ" });
            Assert.Contains("File is Generated ..", w.Text);
            // The new file must also be offered in the page's file list, which is filled from the
            // same folder.
            Assert.Contains(">SPAN_ACQ_240310_Financial.csv</option>", w.Html);
            var lines = File.ReadAllLines(file);
            Assert.Equal(3, lines.Length);   // the header and the two financial acquirer rows; 1,250.00 without its comma
            // The first data row follows the header's column order, with amounts unformatted and
            // an empty last field because that row has no claim.
            Assert.Equal("10-03-2024,09-03-2024,101502,4847830011112222,POS00123,1250.00,1250.00,800100200,SPAN,B24,0210,MATCHED,Y,SPAN Acquirer,Y,", lines[1]);
            // The second row differs in its amounts and status and carries the claim ID in the
            // last field, so claim data is joined into the extract.
            Assert.EndsWith("89.50,95.50,800100200,SPAN,B24,0210,AMOUNT DIFF,Y,SPAN Acquirer,Y,CL24030011", lines[2]);
            // Selecting the file in ddlFiles2 is what sets the download link's href.
            w.Event("ddlFiles2", "", new() { ["ddlFiles2"] = "SPAN_ACQ_240310_Financial.csv" });
            var href = Regex.Match(w.Html, "lnkCSV_Download\" href=\"([^\"]*)\"").Groups[1].Value;
            // The href starts with the application's virtual path, /ReconSS, not with the physical
            // folder.
            Assert.Equal("/ReconSS/var/csv/SPAN_ACQ_240310_Financial.csv", href);
            // Fetching that path through the site proves the folder is served; the body begins
            // with the header's first two columns.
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
        // There is no delete before the try, so the File.Exists check below relies on this name
        // being absent when the test starts.
        var file = Path.Combine(folder, "SPAN_ACQ_240310_All.csv");
        try
        {
            var w = WebForm.LoggedIn();
            w.Get("POS/SpanExtractor.aspx");
            // The date check runs before anything is written, so the refused post must leave no
            // file behind.
            w.Post("btnSearch", new() { ["txtDate"] = "", ["ddlFin"] = "2" });
            Assert.Contains("Please Select a Date", w.Text);
            Assert.False(File.Exists(file));
            // ddlFin 2 keeps rows whatever their financial flag, and the file name ends in _All
            // instead of _Financial.
            w.Post("btnSearch", new() { ["txtDate"] = "10-03-2024", ["ddlFin"] = "2", ["ddlFileType"] = "ACQ" });
            Assert.Equal(4, File.ReadAllLines(file).Length);   // financial or not
        }
        finally { File.Delete(file); }
    }

    // ---- POS/ReconResult (reports group 3) ----

    const string P = "ctl00$ContentPlaceHolder1$";
    /// <summary>
    /// Turns a picker name into its date textbox's posted name: D("fromDate1") gives
    /// ctl00$ContentPlaceHolder1$fromDate1$txtDate, the name the content page gives the nested
    /// control.
    /// </summary>
    static string D(string picker) => P + picker + "$txtDate";
    /// <summary>
    /// Reads the text of the element whose id ends in _lblError and HTML-decodes it, so messages
    /// containing &amp; compare as written; a missing label and an empty one both give "".
    /// </summary>
    static string Error(WebForm w) => System.Net.WebUtility.HtmlDecode(Regex.Match(w.Html, "_lblError\"[^>]*>([^<]*)<").Groups[1].Value);

    /// <summary>
    /// Every report test starts here: a new logged-in session, the page, then a ddlReports change
    /// event so the chosen report's fields are rendered before anything is posted.
    /// </summary>
    static WebForm Report(string page, string report)
    {
        var w = WebForm.LoggedIn();
        w.Get(page);
        w.Event("ddlReports", "", new() { ["ddlReports"] = report });
        return w;
    }

    /// <summary>
    /// Builds posted form values from "name=value;name=value". A name starting with @ is a date
    /// picker and is rewritten through D, and other names are posted as given. Empty input gives an
    /// empty map, so btnSearch goes out with no extra values. Every pair needs an '=', and a
    /// repeated name keeps its last value.
    /// </summary>
    static Dictionary<string, string> Values(string pairs)
    {
        var d = new Dictionary<string, string>();
        foreach (var pair in pairs.Split(';', StringSplitOptions.RemoveEmptyEntries))
        {
            // The limit of 2 keeps any further '=' inside the value instead of splitting it again.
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
        // Reports of group 3 are listed with their report IDs as option values.
        Assert.Contains("<option value=\"21\">POS Transactions by Terminal</option>", w.Html);
        Assert.Contains("<option value=\"100\">Card Scheme Settlement GL Posting</option>", w.Html);
        // A report of the Business group must not appear in this group's list.
        Assert.DoesNotContain(">Reconciliation Results<", w.Html);
        // A report's fields are not rendered until that report is picked; picking 21 shows its
        // terminal box but not report 28's client box.
        Assert.DoesNotContain("txtTerminalID1", w.Html);
        w.Event("ddlReports", "", new() { ["ddlReports"] = "21" });
        Assert.Contains("txtTerminalID1", w.Html);
        Assert.DoesNotContain("txtClientNo12", w.Html);
    }

    [Fact]
    public void ReconResult_WithoutPermittedReports_GoesBackToTheHomePage()
    {
        // Moves group 1's link to reports group 3 to an unused ID so the page finds no permitted
        // report; the finally block moves it back, since every other POS test depends on that
        // link.
        Db.Exec("update group_reports set rg_id = 93 where gid = 1 and rg_id = 3");
        try
        {
            var w = WebForm.LoggedIn();
            w.Get("POS/ReconResult.aspx");
            // Instead of rendering an empty list, the page redirects to the Business home page
            // with err=1.
            Assert.EndsWith("Business/default.aspx", w.Url.AbsolutePath);
            Assert.Equal("?err=1", w.Url.Query);
        }
        finally { Db.Exec("update group_reports set rg_id = 3 where gid = 1 and rg_id = 93"); }
    }

    /// <summary>
    /// Each row gives the chosen report, the values to post and the exact popup query expected.
    /// Dates posted as dd-MM-yyyy come out as yyMMdd for most reports and yyyyMMdd for a few, such
    /// as 46, and several launch numbers differ from the report IDs, for example 29 opens rpt=214.
    /// Report 101 opens 1008 or 1009 depending on ddtype, and 58 adds the chosen date and the day
    /// before it in dd-MM-yy as p3 and p4.
    /// </summary>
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
        // A successful launch must also leave the error label empty.
        Assert.Equal("", Error(w));
    }

    /// <summary>
    /// Each row posts a form with one or more required fields left out; the message is compared
    /// exactly, leading spaces and case included, and no popup may open. Some reports check their
    /// fields in order, so 48 complains about the account before the period, and 61 names whichever
    /// end of the range is blank.
    /// </summary>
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
        // ddlOrigin is not rendered until a channel is chosen.
        Assert.DoesNotContain("ddlOrigin", w.Html);
        // Channel 003 is the choice that brings in the originator list.
        w.Event("ddlChannels5", "", new() { ["ddlChannels5"] = "003" });
        Assert.Contains("ddlOrigin", w.Html);
        w.Post("btnSearch", Values("@fromDate5=01-03-2024;@toDate5=10-03-2024;ddlStatus5=1;ddlOrigin=0"));
        // For this channel, status 1 is sent as 301, ddlOrigin's 0 replaces the usual 1 in p7, and
        // p8 is empty because no claim type was posted.
        Assert.Equal("rpt=205&p2=003&p3=301&p4=240301&p5=240310&p6=&p7=0&p8=", Popup(w));
    }

    [Fact]
    public void PosReconResult_SettlementByEvent_ListsTheChannelsEvents()
    {
        var w = Report("POS/ReconResult.aspx", "27");
        // The date alone is refused because neither a channel nor an event has been chosen yet.
        w.Post("btnSearch", Values("@settlDate11=10-03-2024"));
        Assert.Equal("please select the channel & Event", Error(w));
        // Choosing channel 6 fills ddlEvents11 with that channel's events only, so events of other
        // channels must be absent.
        w.Event("ddlChannels11", "", new() { ["ddlChannels11"] = "6" });
        Assert.Contains("<option value=\"45\">A12 vs Virgin Txn 003</option>", w.Html);
        Assert.DoesNotContain("POS Switch vs Settlement", w.Html);
        w.Post("btnSearch", Values("@settlDate11=10-03-2024"));
        // With a channel but no event, the message narrows to the event.
        Assert.Equal("please select an Event", Error(w));
        w.Post("btnSearch", Values("@settlDate11=10-03-2024;ddlEvents11=45;ddlFinancial=N"));
        // p1 is the event, p2 the date as yyMMdd and p3 the ddlFinancial choice.
        Assert.Equal("rpt=211&p1=45&p2=240310&p3=N", Popup(w));
    }

    [Fact]
    public void PosReconResult_ContraMatched_SearchWaitsForTheEvent()
    {
        var w = Report("POS/ReconResult.aspx", "42");
        // The events list is rendered disabled until a channel is chosen.
        Assert.Contains("disabled", Regex.Match(w.Html, "<select[^>]*ddl_contraMatched_events[^>]*>").Value, StringComparison.OrdinalIgnoreCase);
        w.Event("ddl_contraMatched_channels", "", new() { ["ddl_contraMatched_channels"] = "6" });
        // After the channel is chosen, search stays disabled until an event is picked too.
        Assert.Contains("disabled", Regex.Match(w.Html, "<input[^>]*btnSearch[^>]*>").Value, StringComparison.OrdinalIgnoreCase);
        Assert.Contains("<option value=\"44\">A12 vs Switch C6E 002</option>", w.Html);
        w.Event("ddl_contraMatched_events", "", new() { ["ddl_contraMatched_events"] = "44" });
        Assert.DoesNotContain("disabled", Regex.Match(w.Html, "<input[^>]*btnSearch[^>]*>").Value, StringComparison.OrdinalIgnoreCase);
        w.Post("btnSearch", Values("@dtp_contraMatched_date=10-03-2024;ddl_contraMatched_events=44"));
        // p1 is the channel chosen earlier through a change event, not a value in this post.
        Assert.Equal("rpt=1041&p1=6&p2=44&p3=240310&p4=1", Popup(w));
    }

    [Fact]
    public void PosReconResult_UnmatchedTerminalRecon()
    {
        // POS report 63, beside Business' report 63 (Missing EJ)
        var w = Report("POS/ReconResult.aspx", "63");
        // Report 63 is selected under its own name on this page.
        Assert.Contains("<option selected=\"selected\" value=\"63\">Unmatched Terminal Recon</option>", w.Html);
        // A Terminal ID of only spaces counts as missing.
        w.Post("btnSearch", Values("@dtUnmatchTerminalRecon=10-03-2024;TextBoxTerm_ID=  "));
        Assert.Equal("Please select a Date and Terminal ID", Error(w));
        w.Post("btnSearch", Values("@dtUnmatchTerminalRecon=10-03-2024;TextBoxTerm_ID=POS00123"));
        Assert.Equal("rpt=1054&p1=240310&p2=POS00123&p3=1", Popup(w));
    }

    [Fact]
    public void PosReconResult_CardSchemeGlPosting_PreparesTheEntriesThenOpens9000()
    {
        // entries of its own (other tests post the seeded ones)
        Db.Exec("insert into gl_posting_entries (ch_type, rc_code, product, currency, gl_date, account, gl_type, amount, approved, posted, post_status) values " +
            "(9, 12, 3, 'SAR', '2023-02-05', '1100200300', 'AMEX SETTLEMENT', 18250.40, 1, 1, 'P'), (9, 12, 3, 'SAR', '2023-02-06', '1100200300', 'AMEX SETTLEMENT', 9120.00, 1, 0, 'F')");
        try
        {
            // The inserted entries lie in a past period so that the sums below include only them.
            var w = Report("POS/ReconResult.aspx", "100");
            // Picking channel 12 fills ddlProduct100 with that channel's products only.
            w.Event("ddlChannel100", "", new() { ["ddlChannel100"] = "12" });
            Assert.Contains("<option value=\"3\">Amex Acquiring</option>", w.Html);
            Assert.DoesNotContain("MasterCard Acquiring", w.Html);
            // This post copies the matching entries into cs_glpost_rpt before opening report 9000;
            // p2 is a text label of the chosen range and p3 the product's name.
            w.Post("btnSearch", Values("@date100From=01-02-2023;@date100To=28-02-2023;ddlProduct100=3"));
            Assert.Equal("rpt=9000&p1=AMEX&p2=From:01-02-2023 To:28-02-2023&p3=Amex Acquiring", Popup(w));
            // Both inserted entries for channel 12 and product 3 are copied whether posted or
            // failed: 18250.40 + 9120.00 = 27370.40.
            Assert.Equal(27370.40m, Db.Scalar("select sum(amount) from cs_glpost_rpt where rc_code = 12 and product = 3"));
            // A post_status of F is written out as Failed in the report table.
            Assert.Equal("Failed", Db.Scalar("select post_status from cs_glpost_rpt where gl_date = '2023-02-06'"));
            // A range of about two months is over the 30-day limit, so it is refused and nothing
            // opens.
            w.Post("btnSearch", Values("@date100From=01-01-2024;@date100To=29-02-2024;ddlProduct100=ALL"));
            Assert.Equal("Date range can't be more than 30 days", Error(w));
            Assert.Equal("", Popup(w));
            // A ten-day range is within the limit, but with no entries in it the page shows this
            // message instead of opening an empty report.
            w.Post("btnSearch", Values("@date100From=01-03-2024;@date100To=10-03-2024"));
            Assert.Equal("No card scheme settlement GL entries for this channel and period", Error(w));
        }
        finally { Db.Exec("delete from gl_posting_entries where ch_type = 9 and rc_code = 12 and gl_date between '2023-02-05' and '2023-02-06'"); }
    }

    // ---- Business/ReconResult (reports group 2) ----

    const string B = "Business/ReconResult.aspx";

    [Fact]
    public void BusinessReconResult_ListsTheGroupsReports_AndEnablesSearchForTheChosenOne()
    {
        var w = WebForm.LoggedIn();
        w.Get(B);
        // The Business page lists the reports of group 2 and none of group 3.
        Assert.Contains("<option value=\"81\">Transaction Detail</option>", w.Html);
        Assert.DoesNotContain(">POS Transactions by Terminal<", w.Html);
        // Search stays disabled until a report is picked.
        Assert.Contains("disabled", Regex.Match(w.Html, "<input[^>]*btnSearch[^>]*>").Value, StringComparison.OrdinalIgnoreCase);
        // Picking 54 renders its ATM box, not report 55's, and enables search.
        w.Event("ddlReports", "", new() { ["ddlReports"] = "54" });
        Assert.Contains("txtATMID_Deposit", w.Html);
        Assert.DoesNotContain("txtRetractRep", w.Html);
        Assert.DoesNotContain("disabled", Regex.Match(w.Html, "<input[^>]*btnSearch[^>]*>").Value, StringComparison.OrdinalIgnoreCase);
    }

    [Fact]
    public void BusinessReconResult_ReconResults_ChannelThenEvent_ThenTheReportOfTheChoice()
    {
        // For report 1, search stays disabled until both a channel and an event are chosen.
        var w = Report(B, "1");
        Assert.Contains("disabled", Regex.Match(w.Html, "<input[^>]*btnSearch[^>]*>").Value, StringComparison.OrdinalIgnoreCase);
        w.Event("ddlChannels", "", new() { ["ddlChannels"] = "1" });
        // Channel 1 fills ddlEvents with its own events.
        Assert.Contains("<option value=\"12\">ATM Switch vs Host</option>", w.Html);
        w.Event("ddlEvents", "", new() { ["ddlEvents"] = "12" });
        Assert.DoesNotContain("disabled", Regex.Match(w.Html, "<input[^>]*btnSearch[^>]*>").Value, StringComparison.OrdinalIgnoreCase);
        // The label checked in the other report 1 test is not shown for this event.
        Assert.DoesNotContain("Finacle ATM Event", w.Text);
        var dates = "@dtpFromDateReconResult=09-03-2024;@dtpToDateReconResult=10-03-2024;";
        // A transaction type gives rpt=1 with p4 D; p5 and p6 carry the channel and event names,
        // and p8 is 2.
        w.Post("btnSearch", Values(dates + "ddl_reconTranType=D"));
        Assert.Equal("rpt=1&p1=1&p2=12&p3=240309&p4=D&p5=ATM&p6=ATM Switch vs Host&p7=240310&p8=2", Popup(w));
        // The rdTxn radio switches the launch to rpt=2 with the same leading values.
        w.Post("btnSearch", Values(dates + "rr=rdTxn"));
        Assert.StartsWith("rpt=2&p1=1&p2=12&p3=240309", Popup(w));
        // rdMTxn changes only p8, from 2 to 1.
        w.Post("btnSearch", Values(dates + "rr=rdMTxn"));
        Assert.EndsWith("&p8=1", Popup(w));
        // A from-date three days before the to-date exceeds the two-day limit.
        w.Post("btnSearch", Values("@dtpFromDateReconResult=07-03-2024;@dtpToDateReconResult=10-03-2024;rr=rdRecon"));
        Assert.Equal("Date range should not exceed more than 2 days", Error(w));
        // An empty to-date is refused as a missing date.
        w.Post("btnSearch", Values("@dtpFromDateReconResult=07-03-2024;@dtpToDateReconResult="));
        Assert.Equal("please enter a date", Error(w));
    }

    [Fact]
    public void BusinessReconResult_ReconResults_FinacleOpens1015And1016()
    {
        var w = Report(B, "1");
        // Posting with no channel or event is refused before any date check.
        w.Post("btnSearch");
        Assert.Equal("Select Channel and Event", Error(w));
        w.Event("ddlChannels", "", new() { ["ddlChannels"] = "6" });
        w.Event("ddlEvents", "", new() { ["ddlEvents"] = "45" });
        // Event 45 shows the extra event label and a radio title naming both sides of the event.
        Assert.Contains("Finacle ATM Event", w.Text);
        Assert.Contains("title=\"Exist in A12 Not in Virgin Txn 003\"", w.Html);
        var dates = "@dtpFromDateReconResult=09-03-2024;@dtpToDateReconResult=10-03-2024;";
        w.Post("btnSearch", Values(dates + "rr=rdRecon"));
        // Event 45 opens 1015 for rdRecon and 1016 for rdTxn instead of 1 and 2; p4 is 0 and p5 is
        // a fixed label rather than a channel name.
        Assert.Equal("rpt=1015&p1=6&p2=45&p3=240309&p4=0&p5=Finacle&p6=A12 vs Virgin Txn 003&p7=240310&p8=2", Popup(w));
        w.Post("btnSearch", Values(dates + "rr=rdTxn"));
        Assert.StartsWith("rpt=1016&p1=6&p2=45", Popup(w));
    }

    /// <summary>
    /// These rows follow the POS rows but target group 2. Dates become yyMMdd, or yyyyMMdd for 18
    /// and 45, and report 44 strips the colons from its times, so 08:00:00 becomes 080000. Report
    /// 17 reuses the fromDate5 and toDate5 pickers with its own channel list and adds channel and
    /// status names as p9 and p10. Radios choose the launch or a parameter: glp picks 1057 or
    /// 10571, bts and btd set p4, and trd makes p2 C instead of M.
    /// </summary>
    [Theory]
    [InlineData("2", "@DatePicker2=10-03-2024;ddlRecordStatus=030", "rpt=3&p1=240310&p2=030")]
    [InlineData("4", "@DatePicker6=10-03-2024", "rpt=6&p1=240310")]
    [InlineData("5", "@DatePicker7=10-03-2024", "rpt=7&p1=6&p2=240310")]
    [InlineData("6", "@DatePicker8=10-03-2024;txtATMNumber8=0102;ddlDestination8=2;ddlRecordType8=VISA", "rpt=8&p1=240310&p2=0102&p3=2&p4=VISA")]
    [InlineData("7", "@DatePicker9=10-03-2024;txtATMNumber9=0102", "rpt=9&p1=240310&p2=0102")]
    [InlineData("8", "@DatePicker10=10-03-2024", "rpt=10&p1=240310")]
    [InlineData("9", "@DatePicker11=01-03-2024", "rpt=11&p1=240301")]
    [InlineData("10", "@DatePicker1111=01-03-2024", "rpt=1111&p1=240301")]
    [InlineData("11", "@DatePicker12=10-03-2024;ddljobName12=ATM_LOAD;ddlResponse12=F", "rpt=12&p1=240310&p2=ATM_LOAD&p3=F")]
    [InlineData("12", "@DatePicker13=10-03-2024;ddlATMType13=030", "rpt=13&p1=030&p2=240310")]
    [InlineData("13", "@DatePicker14=10-03-2024", "rpt=14&p1=240310")]
    [InlineData("14", "@DatePicker15=10-03-2024;ddlEvents15=21;txtTime15=1015", "rpt=15&p1=21&p2=240310&p3=1015")]
    [InlineData("15", "@DatePicker16=10-03-2024;ddlRecordType16=030", "rpt=16&p1=240310&p2=030")]
    [InlineData("16", "@DatePicker17=10-03-2024;ddlEvents17=52;Settl_amt17=1500.50", "rpt=17&p1=52&p2=240310&p3=1500.50")]
    [InlineData("17", "@fromDate5=01-03-2024;@toDate5=10-03-2024;ddlChannels18=001;ddlStatus18=2;ddlClaimType18=A02", "rpt=205&p2=001&p3=2&p4=240301&p5=240310&p6=&p7=1&p8=A02&p9=ATM&p10=Closed")]
    [InlineData("18", "@dtFromCPS=01-03-2024;@dtToCPS=10-03-2024;ddlReprotType=18", "rpt=219&p1=20240301&p2=20240310&p3=1&p4=")]
    [InlineData("18", "@dtFromCPS=01-03-2024;@dtToCPS=10-03-2024;cps=rdPOSCPS;ddlReprotType=19;ddlCPSClaimType=C", "rpt=220&p1=20240301&p2=20240310&p3=2&p4=C")]
    [InlineData("18", "@dtFromCPS=01-03-2024;@dtToCPS=10-03-2024;ddlReprotType=20", "rpt=221&p1=20240301&p2=20240310&p3=1&p4=")]
    [InlineData("44", "@dtp_samaCoreAmount_date=10-03-2024;txt_samaCoreAmount_fromTime=08:00:00;txt_samaCoreAmount_toTime=17:30:00;ddl_samaCoreAmount_events=44", "rpt=1044&p1=240310&p2=080000&p3=173000&p4=44&p5=1")]
    [InlineData("45", "@dtp_claimsNoAction_fromDate=01-03-2024;@dtp_claimsNoAction_toDate=10-03-2024", "rpt=1045&p1=20240301&p2=20240310&p3=1")]
    [InlineData("47", "txt_debitedClaims_acctNumber=SA03;@dtp_debitedClaims_fromDate=01-03-2024;@dtp_debitedClaims_toDate=10-03-2024", "rpt=1047&p1=SA03&p2=240301&p3=240310&p4=1")]
    [InlineData("54", "@dtpDeposit=10-03-2024;txtATMID_Deposit=0201", "rpt=504&p1=1&p2=240310&p3=0201")]
    [InlineData("55", "@dtp_RetracrRep=10-03-2024", "rpt=505&p1=1&p2=240310&p3=")]
    [InlineData("56", "@dtpFromDateClaimStatus=01-03-2024;@dtpToDateClaimStatus=10-03-2024;ddlClaimStatus_1=003;ddlCLaimType=004", "rpt=508&p1=240301&p2=240310&p3=003&p4=E")]
    [InlineData("56", "@dtpFromDateClaimStatus=01-03-2024;@dtpToDateClaimStatus=10-03-2024", "rpt=508&p1=240301&p2=240310&p3=0&p4=0")]
    [InlineData("57", "@dtpProof=01-03-2024;ddlProofAccountReport=12", "rpt=509&p1=240301&p2=12&p3=01-03-2024&p4=29-02-24")]
    [InlineData("59", "@dtpGCC_ProofAccount=01-03-2024;ddlGCC_ProofAccount=11", "rpt=511&p1=240301&p2=11&p3=01-03-2024&p4=29-02-24")]
    [InlineData("60", "@dtpClaimsProof_From=01-03-2024;@dtpClaimsProof_To=10-03-2024;ddlClaimsProofPeriod=52;ddlReportType=3", "rpt=512&p1=240301&p2=240310&p3=52&p4=01-03-2024&p5=10-03-2024&p6=3")]
    [InlineData("62", "@dtSettlDate=10-03-2024", "rpt=1053&p1=240310&p2=1")]
    [InlineData("63", "@EJDate=10-03-2024", "rpt=1055&p1=240310&p2=1")]
    [InlineData("64", "@LoadDate=10-03-2024", "rpt=1056&p1=240310&p2=1")]
    [InlineData("65", "@dt_GLPosting_From=01-03-2024;@dt_GLPosting_To=10-03-2024", "rpt=1057&p1=1&p2=240301&p3=240310&p4=240310")]
    [InlineData("65", "@dt_GLPosting_From=01-03-2024;@dt_GLPosting_To=10-03-2024;glp=rd_GLPosting_repl", "rpt=10571&p1=1&p2=240301&p3=240310&p4=240310")]
    [InlineData("66", "@dtpDailyClaimAdvancePayment=10-03-2024", "rpt=1058&p1=1&p2=240310")]
    [InlineData("67", "@dtpClaimWithStatus=10-03-2024", "rpt=1059&p1=1&p2=240310")]
    [InlineData("68", "@dtpDailyATMSchemewise=10-03-2024", "rpt=1060&p1=1&p2=240310")]
    [InlineData("69", "@dtpatmreplenishment=10-03-2024", "rpt=1061&p1=1&p2=240310")]
    [InlineData("70", "@dtpSpanSettl=10-03-2024;ddlChannelSettl=2", "rpt=1062&p1=1&p2=240310&p3=POS")]
    [InlineData("72", "@dtpMDSRecon=10-03-2024", "rpt=1064&p1=1&p2=240310")]
    [InlineData("76", "@dtpATMRecon=10-03-2024", "rpt=1068&p1=1&p2=240310")]
    [InlineData("77", "@dtpFromFalseReversal=01-03-2024;@dtptoFalseReversal=10-03-2024", "rpt=1069&p1=1&p2=240301&p3=240310")]
    [InlineData("78", "@dtpFromBTLTLFSummary=01-03-2024;@dtpToBTLTLFSummary=10-03-2024;bts=rdbPOSBTLTLFSummary", "rpt=1070&p1=1&p2=240301&p3=240310&p4=2")]
    [InlineData("78", "@dtpFromBTLTLFSummary=01-03-2024;bts=rdbEcomBTLTLFSummary", "rpt=1070&p1=1&p2=240301&p3=&p4=3")]
    [InlineData("79", "@dtpFrombtltlfdetail=01-03-2024;@dtpTobtltlfdetail=10-03-2024;btd=rdbEcomissbtal", "rpt=1071&p1=1&p2=240301&p3=240310&p4=11")]
    [InlineData("79", "@dtpFrombtltlfdetail=01-03-2024;@dtpTobtltlfdetail=10-03-2024;btd=rdbatmisstlf", "rpt=1071&p1=1&p2=240301&p3=240310&p4=4")]
    [InlineData("80", "@dtpReplFromDate=01-03-2024;@dtpReplToDate=10-03-2024", "rpt=1072&p1=1&p2=240301&p3=240310")]
    [InlineData("81", "@dt_tranDetailRpt_from=01-03-2024;@dt_tranDetailRpt_to=10-03-2024;trd=rd_Channel_tranDetailRpt;ddlEvent_tranDetailRpt=12;txt_RRN_tranDetailRpt=2002", "rpt=8100&p1=1&p2=C&p3=12&p4=&p5=&p6=2002&p7=240301&p8=240310")]
    [InlineData("81", "@dt_tranDetailRpt_from=01-03-2024;@dt_tranDetailRpt_to=10-03-2024;ddlEvent_tranDetailRpt=11;txt_CardNo_tranDetailRpt=4000123412341234", "rpt=8100&p1=1&p2=M&p3=11&p4=4000123412341234&p5=&p6=&p7=240301&p8=240310")]
    public void BusinessReconResult_OpensTheReport(string report, string values, string url)
    {
        var w = Report(B, report);
        w.Post("btnSearch", Values(values));
        Assert.Equal(url, Popup(w));
        // Report 56 sends claim type 004 as E and 0 for both lists when nothing is chosen; 78 with
        // no to-date leaves p3 empty.
        Assert.Equal("", Error(w));
    }

    /// <summary>
    /// Each row leaves out or mistypes a field. Fields are checked in order: report 7 asks for the
    /// date before the ATM number, and 56 for the From date before the To date. An amount such as
    /// 1,5x or a time without colons such as 0800 is refused as invalid rather than missing, and
    /// report 95 wants the full terminal number, so 0901 is refused where ATM00901 is accepted
    /// below.
    /// </summary>
    [Theory]
    [InlineData("2", "ddlRecordStatus=030", "please enter a date")]
    [InlineData("6", "@DatePicker8=10-03-2024", "please enter the ATM number")]
    [InlineData("7", "txtATMNumber9=0102", "please enter a date")]
    [InlineData("7", "@DatePicker9=10-03-2024", "please enter the ATM number")]
    [InlineData("14", "@DatePicker15=10-03-2024", "please enter time")]
    [InlineData("16", "@DatePicker17=10-03-2024", "please enter an amount")]
    [InlineData("16", "@DatePicker17=10-03-2024;Settl_amt17=1,5x", "please enter a valid amount")]
    [InlineData("17", "@fromDate5=01-03-2024", "please enter a date")]
    [InlineData("18", "@dtFromCPS=01-03-2024", "Please select the Date")]
    [InlineData("41", "", "Please select a date.")]
    [InlineData("44", "", "Please select a date.")]
    [InlineData("44", "@dtp_samaCoreAmount_date=10-03-2024;txt_samaCoreAmount_fromTime=0800;txt_samaCoreAmount_toTime=17:30:00", "Please enter a valid time format eg.HH:MM:SS ...")]
    [InlineData("45", "@dtp_claimsNoAction_toDate=10-03-2024", "Please select a period.")]
    [InlineData("47", "@dtp_debitedClaims_fromDate=01-03-2024;@dtp_debitedClaims_toDate=10-03-2024", "Please enter an account number.")]
    [InlineData("47", "txt_debitedClaims_acctNumber=SA03;@dtp_debitedClaims_toDate=10-03-2024", "Please select a period.")]
    [InlineData("54", "txtATMID_Deposit=0201", "please enter a date ")]
    [InlineData("55", "", "please enter a date ")]
    [InlineData("56", "@dtpToDateClaimStatus=10-03-2024", "please enter From date")]
    [InlineData("56", "@dtpFromDateClaimStatus=01-03-2024", "please enter To date")]
    [InlineData("57", "", " Please enter a date")]
    [InlineData("59", "", " Please enter a date")]
    [InlineData("60", "@dtpClaimsProof_To=10-03-2024", " Please enter From date")]
    [InlineData("60", "@dtpClaimsProof_From=01-03-2024", " Please enter To date")]
    [InlineData("62", "", "Please select a Date.")]
    [InlineData("65", "", "Please select a Date.")]
    [InlineData("70", "", "Please select a Date.")]
    [InlineData("79", "", "Please select a Date.")]
    [InlineData("81", "txt_TerminalID_tranDetailRpt=ATM00102", "Please select a Date.")]
    [InlineData("81", "@dt_tranDetailRpt_from=01-03-2024", "Enter at least one of the field. Card No. or RRN or Terminal ID")]
    [InlineData("95", "@dtTranCoin=10-03-2024;txtAtmNoCoin=0901", "Please select date & Enter complete Terminal Number")]
    public void BusinessReconResult_RefusesMissingFields(string report, string values, string message)
    {
        var w = Report(B, report);
        w.Post("btnSearch", Values(values));
        Assert.Equal(message, Error(w));
        Assert.Equal("", Popup(w));
    }

    /// <summary>
    /// These reports have no launch of their own: posting, even with a date, opens nothing and
    /// shows no error.
    /// </summary>
    [Theory]
    [InlineData("19")]
    [InlineData("20")]
    [InlineData("53")]
    [InlineData("73")]
    public void BusinessReconResult_ReportsWithoutALaunch_OpenNothing(string report)
    {
        var w = Report(B, report);
        w.Post("btnSearch", Values("@dtp_SAMA_FINACLE_DATE=10-03-2024"));
        Assert.Equal("", Popup(w));
        Assert.Equal("", Error(w));
    }

    [Fact]
    public void BusinessReconResult_ClaimReports_Open4()
    {
        // report 3 is the security area's row (02_seed_security.sql); made here when that area is not loaded
        var made = Db.Exec("insert into reports values (3, 'Claim Reports', 2) on conflict do nothing");
        // made is the number of rows the insert affected, 0 when report 3 already exists, so the
        // finally block deletes the row only when this test created it.
        try
        {
            var w = Report(B, "3");
            // Posting with no date is refused first.
            w.Post("btnSearch");
            Assert.Equal("please enter a date", Error(w));
            w.Post("btnSearch", Values("@DatePicker3=10-03-2024"));
            // Report 3 launches rpt=4 with the date as yyMMdd.
            Assert.Equal("rpt=4&p1=240310", Popup(w));
        }
        finally { if (made == 1) Db.Exec("delete from reports where report_id = 3"); }
    }

    [Fact]
    public void BusinessReconResult_SpanClaimsByChannel_ShowTheOriginator()
    {
        var w = Report(B, "17");
        Assert.DoesNotContain("ddlOrigin", w.Html);
        // Channel 003 brings in ddlOrigin here as it does on the POS page.
        w.Event("ddlChannels18", "", new() { ["ddlChannels18"] = "003" });
        Assert.Contains("ddlOrigin", w.Html);
        w.Post("btnSearch", Values("@fromDate5=01-03-2024;@toDate5=10-03-2024;ddlStatus18=1;ddlOrigin=0"));
        // Unlike the POS page, status 1 stays 1 here; p9 and p10 add the channel and status names.
        Assert.Equal("rpt=205&p2=003&p3=1&p4=240301&p5=240310&p6=&p7=0&p8=&p9=SPAN&p10=Open", Popup(w));
    }

    [Fact]
    public void BusinessReconResult_ContraMatched_OffersTheEventsOfReconciledChannels()
    {
        var w = Report(B, "41");
        // Channel 12 has no reconciliation job, so its event is left out of the list.
        w.Event("ddl_contraMatched_channels", "", new() { ["ddl_contraMatched_channels"] = "12" });
        Assert.DoesNotContain("AMEX Acquiring vs Switch", w.Html);   // no recon job for AMEX
        w.Event("ddl_contraMatched_channels", "", new() { ["ddl_contraMatched_channels"] = "1" });
        Assert.Contains("<option value=\"11\">ATM Switch vs GL</option>", w.Html);
        // Search stays disabled until an event is chosen.
        Assert.Contains("disabled", Regex.Match(w.Html, "<input[^>]*btnSearch[^>]*>").Value, StringComparison.OrdinalIgnoreCase);
        w.Event("ddl_contraMatched_events", "", new() { ["ddl_contraMatched_events"] = "11" });
        w.Post("btnSearch", Values("@dtp_contraMatched_date=10-03-2024"));
        // Only the date is posted; the channel and event reach the query from the earlier change
        // events.
        Assert.Equal("rpt=1041&p1=1&p2=11&p3=240310&p4=1", Popup(w));
    }

    [Fact]
    public void BusinessReconResult_ReconSummary_ReportPerChannel()
    {
        var w = Report(B, "43");
        // Without a channel, the summary is refused before the date is looked at.
        w.Post("btnSearch", Values("@dtp_reconSummary_date=10-03-2024"));
        Assert.Equal("Please Select a Channel", Error(w));
        w.Event("ddl_reconSummary_channels", "", new() { ["ddl_reconSummary_channels"] = "2" });
        w.Post("btnSearch", Values("@dtp_reconSummary_date=10-03-2024"));
        Assert.Equal("Please Select an Event", Error(w));
        w.Event("ddl_reconSummary_events", "", new() { ["ddl_reconSummary_events"] = "21" });
        // An empty date is checked only after the channel and event.
        w.Post("btnSearch", Values("@dtp_reconSummary_date="));
        Assert.Equal("Please select a date.", Error(w));
        w.Post("btnSearch", Values("@dtp_reconSummary_date=10-03-2024"));
        // Channel 2 opens 10430, and the loop below checks that channels 6 and 12 get their own
        // launch numbers.
        Assert.Equal("rpt=10430&p1=2&p2=21&p3=240310&p4=1", Popup(w));
        foreach (var (channel, ev, url) in new[] { ("6", "45", "rpt=10431&p1=6&p2=45&p3=240310&p4=1"), ("12", "121", "rpt=10432&p1=12&p2=121&p3=240310&p4=1") })
        {
            // The channel event reloads the events list, so the event chosen next must belong to
            // the new channel.
            w.Event("ddl_reconSummary_channels", "", new() { ["ddl_reconSummary_channels"] = channel });
            w.Event("ddl_reconSummary_events", "", new() { ["ddl_reconSummary_events"] = ev });
            w.Post("btnSearch", Values("@dtp_reconSummary_date=10-03-2024"));
            Assert.Equal(url, Popup(w));
        }
        w.Event("ddl_reconSummary_channels", "", new() { ["ddl_reconSummary_channels"] = "7" });   // Commerce: no event
        // With channel 7, search is enabled without any event, and p2 is left out of the query.
        Assert.DoesNotContain("disabled", Regex.Match(w.Html, "<input[^>]*btnSearch[^>]*>").Value, StringComparison.OrdinalIgnoreCase);
        w.Post("btnSearch", Values("@dtp_reconSummary_date=10-03-2024"));
        Assert.Equal("rpt=10433&p1=7&p3=240310&p4=1", Popup(w));
    }

    [Fact]
    public void BusinessReconResult_SamaCoreAmount_OffersAllAndTheFinacleEvents()
    {
        var w = Report(B, "44");
        // Singleline lets .*? run across line breaks, so the whole select element with its options
        // is captured.
        var list = Regex.Match(w.Html, "<select[^>]*ddl_samaCoreAmount_events.*?</select>", RegexOptions.Singleline).Value;
        Assert.Contains("<option value=\"0\">All Events</option>", list);
        Assert.Contains(">A12 vs Virgin Txn 003<", list);
        // Only the All entry and the matching events are offered; the ATM events are left out.
        Assert.DoesNotContain("ATM Switch", list);
    }

    [Fact]
    public void BusinessReconResult_CoinDepositExceptions_PreparesTheAtmsExceptionsThenOpens950()
    {
        // A day five days back from today, formatted dd-MM-yyyy for the picker and yyyy-MM-dd for
        // the query on the same value.
        var day = DateTime.Today.AddDays(-5);
        var w = Report(B, "95");
        w.Post("btnSearch", Values($"@dtTranCoin={day:dd-MM-yyyy};txtAtmNoCoin=ATM00901"));
        Assert.Equal("rpt=950&p1=System Administrator", Popup(w));   // the user's name
        // The count comes back as a long. The post writes two exceptions for that ATM and day, one
        // whose amount differs from the host and one missing from the host.
        Assert.Equal(2L, Db.Scalar($"select count(*) from dep_txn_exception_rpt where terminal_id = 'ATM00901' and tran_date = '{day:yyyy-MM-dd}'"));
        Assert.Equal("Amount differs from the host", Db.Scalar("select exception from dep_txn_exception_rpt where rrn = 'D91002'"));
        Assert.Equal("Not in the host", Db.Scalar("select exception from dep_txn_exception_rpt where rrn = 'D91003'"));
    }
}
