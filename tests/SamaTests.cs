/*
 * Drives the SAMA daily, GCC daily, Discovery daily and monthly settlement pages against rows
 * inserted straight into their source tables. Daily, Entries, Network and Monthly each insert one
 * kind of source data under a YYMMDD settlement key. Clean deletes that key from every table those
 * helpers or the pages write, including GL postings and journal lines. Search opens a page in a
 * logged-in session and posts a dd-MM-yyyy date, and Label, Report and Status read the results
 * back from the rendered HTML and from sama_settl_entries. Each test wraps its inserts or
 * parameter changes in try/finally, so the cleanup runs even when an assertion fails.
 */
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

namespace ReconSS.Tests;

// SAMA daily and monthly settlement: DailySettlement, DailySettlementGCC, DiscoveryDailySettlement,
// MonthlySettlement. Each test works on settlement dates of its own (2030) and removes their rows afterwards.
public class SamaTests
{
    /// <summary>
    /// Source and product pairs set up each comparison: ATM debit is 800 on SAMA against 810 on
    /// BANK, POS credit is 500 against 490, and ECOM matches. The EXTL and EXCEPTION rows feed the
    /// reversal and unmatched labels.
    /// </summary>
    static void Daily(string d)
    {
        Db.Exec($@"insert into sama_settl_amounts (settl_date, source, product, credit, debit) values
            ('{d}', 'SAMA', 'ATM', 1000, 800), ('{d}', 'SAMA', 'POS', 500, 300), ('{d}', 'SAMA', 'ECOM', 100, 50),
            ('{d}', 'BANK', 'ATM', 1000, 810), ('{d}', 'BANK', 'POS', 490, 300), ('{d}', 'BANK', 'ECOM', 100, 50),
            ('{d}', 'EXTL', 'ATM', 7, 9), ('{d}', 'EXCEPTION', 'POS', 11, 0);
          insert into tlf_gl_totals values ('{d}', 10, 1000), ('{d}', 5, 810), ('{d}', 14, 490), ('{d}', 17, 300),
            ('{d}', 111, 600), ('{d}', 61, 350), ('{d}', 41, 700), ('{d}', 44, 420)");
    }

    // entries of a file: two generated, a VAT one, a hand-made one (T09) and a submitted hand-made one (T08)
    static void Entries(string scheme, string prd, string d, int file) => Db.Exec($@"insert into sama_settl_entries
        (scheme, prd_id, settl_date, file_number, event_code, event_name, gl_account, dr_amount, cr_amount, status, manual_flag) values
        ('{scheme}', {prd}, '{d}', {file}, 'T01', 'Test Acquirer Settlement', '1990001', 0, 1000, 'Entered', 'N'),
        ('{scheme}', {prd}, '{d}', {file}, 'T02', 'Test Issuer Settlement', '1990002', 400, 0, 'Entered', 'N'),
        ('{scheme}', {prd}, '{d}', {file}, 'T03', 'Test Fees VAT', '1990003', 15, 0, 'Entered', 'N'),
        ('{scheme}', {prd}, '{d}', {file}, 'T08', 'Test Submitted Adjustment', '1990008', 5, 0, 'Submitted', 'Y'),
        ('{scheme}', {prd}, '{d}', {file}, 'T09', 'Test Manual Adjustment', '1990009', 25, 0, 'Entered', 'Y')");

    /// <summary>
    /// ATM issuer amounts differ, 350 in the PDF against 340 from the switch, while acquirer and
    /// POS amounts match on both sides.
    /// </summary>
    static void Network(string network, string d) => Db.Exec($@"insert into network_settl_amounts (network, settl_date, source, product, acq_amount, iss_amount) values
        ('{network}', '{d}', 'PDF', 'ATM', 600, 350), ('{network}', '{d}', 'SWITCH', 'ATM', 600, 340),
        ('{network}', '{d}', 'PDF', 'POS', 200, 100), ('{network}', '{d}', 'SWITCH', 'POS', 200, 100)");

    // a MADA monthly PDF, loaded: two detail lines and their summary line (difference 12.50, under the limit of 100)
    static void Monthly(string d, int file) => Db.Exec($@"insert into mm_pdf_files (file_date, file_number, status) values ('{d}', {file}, 0);
        insert into span_settlement_summary (settl_date, file_number, seq, settl_category, description, event_desc, amount, net_summary, vat_amount, vat_summary, event_code, prd_grp_id, gl_account, status) values
        ('{d}', {file}, 1, 'ATMACQ', 'MADA ATM ACQUIRER', 'ATM Acquirer - ATM', 1000, 0, 0, 0, 'TM1', '1', '0101900000000001', 'NOT PROCESSED'),
        ('{d}', {file}, 2, 'ATMISS', 'MADA ATM ISSUER', 'ATM Issuer - ATM', -400, 0, 0, 0, 'TM2', '1', '0103900000000003', 'NOT PROCESSED'),
        ('{d}', {file}, 3, 'SPSETSUM', 'MADA ATM NET SETTLEMENT', 'ATM Net Settlement - ATM', 600, 612.50, 0, 0, 'TM3', '1', '0104900000000004', 'NOT PROCESSED')");

    /// <summary>
    /// cb_journal goes first because its rows are found through the narratives of that day's
    /// ch_type 9 postings, which the next statement deletes. to_date turns a key such as 300101
    /// into the posting date.
    /// </summary>
    static void Clean(string d) => Db.Exec($@"delete from sama_settl_amounts where settl_date = '{d}';
        delete from network_settl_amounts where settl_date = '{d}'; delete from gcc_net_settl where settl_date = '{d}';
        delete from tlf_gl_totals where settle_date = '{d}';
        delete from cb_journal where narrative in (select gl_desc from gl_posting_entries where ch_type = 9 and gl_date = to_date('{d}', 'YYMMDD'));
        delete from gl_posting_entries where ch_type = 9 and gl_date = to_date('{d}', 'YYMMDD');
        delete from sama_settl_entries where settl_date = '{d}'; delete from span_settlement_summary where settl_date = '{d}';
        delete from mm_pdf_files where file_date = '{d}'");

    /// <summary>
    /// Posts only the date unless a product is given. The button defaults to btn_search, and pages
    /// with another search button pass their own.
    /// </summary>
    static WebForm Search(string page, string date, string button = "btn_search", string product = null)
    {
        var w = WebForm.LoggedIn();
        w.Get("Business/" + page);
        w.Post(button, product == null ? new() { ["txtDate"] = date } : new() { ["txtDate"] = date, ["product"] = product });
        return w;
    }

    /// <summary>
    /// Matches the element whose id ends in _ plus the given id, as container-prefixed ASP.NET ids
    /// do, and takes its text up to the first tag; HtmlDecode turns entities back. With no match
    /// Groups[1].Value is "", so an expected "" holds for an empty label and a missing one alike.
    /// </summary>
    static string Label(WebForm w, string id) =>
        WebUtility.HtmlDecode(Regex.Match(w.Html, "id=\"[^\"]*_" + id + "\"[^>]*>([^<]*)<").Groups[1].Value);

    /// <summary>
    /// Returns the query string of the window.open call to the report page, or "" when the page
    /// wrote none.
    /// </summary>
    static string Report(WebForm w) => Regex.Match(w.Html, @"window\.open\('\.\./Reports/Default\.aspx\?([^']*)'").Groups[1].Value;

    /// <summary>
    /// as string turns both a null and a DBNull result into null, so a date and event code with no
    /// rows left give null.
    /// </summary>
    static string Status(string d, string code) => Db.Scalar($"select string_agg(status, ',') from sama_settl_entries where settl_date = '{d}' and event_code = '{code}'") as string;

    /// <summary>
    /// Four levels above the working directory; the var/csloader and var/settlement folders under
    /// it are the ones the upload and file tests check.
    /// </summary>
    static readonly string Root = Path.GetFullPath("../../../..");

    [Fact]
    public void DailySettlement_Search_ShowsSamaBankDifferencesEntriesAndTlfTotals()
    {
        try
        {
            // Entries takes the product id as SQL text, so "null" leaves prd_id empty for SPAN.
            Daily("300101"); Entries("SPAN", "null", "300101", 9101);
            var w = Search("DailySettlement.aspx", "01-01-2030");
            Assert.Equal("800.00", Label(w, "lbl_debitATM_SamaAmount"));
            Assert.Equal("810.00", Label(w, "lbl_debitATM_BankAmount"));
            // Worked: 810 from BANK minus 800 from SAMA is 10.00, and the POS credit difference
            // below is 490 minus 500.
            Assert.Equal("10.00", Label(w, "lbl_debitATM_difference"));
            Assert.Equal("-10.00", Label(w, "lbl_creditPOS_diff"));
            Assert.Equal("9.00", Label(w, "lbl_debitATM_Rvslamt"));
            Assert.Equal("11.00", Label(w, "lbl_CreditPos_Unmtch"));
            // 450 is the SAMA credits 1000 + 500 + 100 less the debits 800 + 300 + 50.
            Assert.Equal("450.00", Label(w, "lbl_SpanTotal"));
            // -20.00 equals the credit difference -10 less the debit difference 10.
            Assert.Equal("-20.00", Label(w, "lbl_NetDiffTotal"));
            Assert.Equal("9101", Label(w, "lbl_File_Number"));
            // Four entries are Entered and one Submitted, and the status reads Pending Approval.
            Assert.Equal("Pending Approval", Label(w, "lbl_Status"));
            // 555 is the credit 1000 less the four debits 400 + 15 + 5 + 25.
            Assert.Equal("555.00", Label(w, "lbl_CR_DR_Diff"));
            // 380 equals 1000 - 810 + 490 - 300, the first four tlf_gl_totals amounts.
            Assert.Equal("380.00", Label(w, "LabelTLFTotal"));
            Assert.Contains("Test Manual Adjustment", w.Text);
        }
        finally { Clean("300101"); }
    }

    [Fact]
    public void DailySettlement_Search_BankSideMissingOrNoFile()
    {
        try
        {
            // This day has only the SAMA ATM row, so the bank and difference labels stay empty.
            Db.Exec("insert into sama_settl_amounts values ('300102', 'SAMA', 'ATM', 70, 20)");
            Daily("300112");
            Db.Exec("insert into tlf_gl_totals values ('300112', 8, 40), ('300112', 35, 25)");
            var w = Search("DailySettlement.aspx", "12-01-2030");
            Assert.Equal("-10.00", Label(w, "lbl_creditPOS_diff"));
            // 325 equals 300 + 25, the amounts inserted with 17 and 35 for that day.
            Assert.Equal("325.00", Label(w, "LabelTLF04"));
            w.Post("btn_search", new() { ["txtDate"] = "02-01-2030" });
            Assert.Equal("70.00", Label(w, "lbl_creditATM_SamaAmount"));
            Assert.Equal("", Label(w, "lbl_creditATM_BankAmount"));
            Assert.Equal("", Label(w, "lbl_creditPOS_diff"));
            Assert.Equal("", Label(w, "lbl_NetDiffTotal"));
            w.Post("btn_search", new() { ["txtDate"] = "03-01-2030" });
            // A key with no rows at all gives the message and no amounts table.
            Assert.Equal("No SAMA settlement file loaded for 300103", Label(w, "lbl_error"));
            Assert.DoesNotContain("lbl_creditATM_SamaAmount", w.Html);
        }
        finally { Clean("300102"); Clean("300112"); }
    }

    [Fact]
    public void DailySettlement_DeleteEntry_OnlyHandMadeEnteredOrCancelled()
    {
        try
        {
            Daily("300104"); Entries("SPAN", "null", "300104", 9104);
            var w = Search("DailySettlement.aspx", "04-01-2030");
            // Row 3 is the Submitted T08 and row 4 the Entered T09, as the messages and the Status
            // check show, while row 0 is a generated one.
            w.Event("GridView1", "d$0");
            Assert.Equal("Deletion Failed - Auto Entry cannot be  deleted", Label(w, "Lbl_MannualDif"));
            w.Event("GridView1", "d$3");
            Assert.Equal("Deletion Failed - Entry can be deleted only when status is Entered/Caneled", Label(w, "Lbl_MannualDif"));
            w.Event("GridView1", "d$4");
            Assert.Equal("Successfuly deleted Entry", Label(w, "Lbl_MannualDif"));
            Assert.Null(Status("300104", "T09"));
            Assert.DoesNotContain("Test Manual Adjustment", w.Text);
        }
        finally { Clean("300104"); }
    }

    [Fact]
    public void DailySettlement_SubmitRejectApprove_MoveTheEntriesAndCreateTheGl()
    {
        try
        {
            Daily("300105"); Entries("SPAN", "null", "300105", 9105);
            var w = Search("DailySettlement.aspx", "05-01-2030");
            w.Post("ButtonSubmitForApproval");
            // The count is four because T08 was already Submitted. The reject then cancels all
            // five, the resubmit covers them all, and the approval takes five.
            Assert.Equal("4 entries submitted for approval", Label(w, "lbl_error"));
            Assert.Equal("Submitted", Status("300105", "T01"));
            w.Post("ButtonRejectForApproval");
            Assert.Equal("5 entries rejected", Label(w, "lbl_error"));
            Assert.Equal("Cancelled", Status("300105", "T01"));
            w.Post("ButtonSubmitForApproval");
            w.Post("ButtonApproveAndCreateGL");
            Assert.Equal("5 entries approved, GL created", Label(w, "lbl_error"));
            Assert.Equal("GL Created", Label(w, "lbl_Status"));
            w.Post("ButtonApproveAndCreateGL");
            // A second approval finds nothing pending for file 9105.
            Assert.Equal("No entries pending approval for file 9105", Label(w, "lbl_error"));
        }
        finally { Clean("300105"); }
    }

    [Fact]
    public void DailySettlement_Reports_ClaimsSetsItsDateParameters_AndClearEmptiesTheDate()
    {
        var old = Db.Scalar("select param_value from system_parameters where param_id = 310");
        try
        {
            var w = Search("DailySettlement.aspx", "31-12-2030", "btnClaimReport");
            // Worked: 31-12-2030 gives p1 301231 and p2 310101, the next day across the year end,
            // and both are also stored in parameters 310 and 311.
            Assert.Equal("rpt=1004&p1=301231&p2=310101", Report(w));
            Assert.Equal("301231", Db.Scalar("select param_value from system_parameters where param_id = 310"));
            Assert.Equal("310101", Db.Scalar("select param_value from system_parameters where param_id = 311"));
            w.Post("btnGenReport");
            Assert.Equal("rpt=1002&p1=301231", Report(w));
            w.Post("btn_clear");
            Assert.Equal("", w.Value("txtDate"));
        }
        finally { Db.Exec($"update system_parameters set param_value = '{old}' where param_id in (310, 311)"); }
    }

    [Fact]
    public void Gcc_Search_ComparesPdfAndSwitch_ShowsEntriesVatCountriesAndTlf_ThenPos()
    {
        try
        {
            Network("GCC", "300106"); Daily("300106"); Entries("GCC", "13", "300106", 9106);
            Db.Exec(@"insert into gcc_net_settl values ('300106', 1, 'UAE', 'Bank A', 2, 400, 1, 200), ('300106', 1, 'UAE', 'Bank B', 1, 50, 1, 100),
                ('300106', 1, 'OMAN', 'Bank C', 1, 150, 1, 50)");
            var w = Search("DailySettlementGCC.aspx", "06-01-2030");
            Assert.Equal("350.00", Label(w, "lblgccpdfdebit"));
            Assert.Equal("340.00", Label(w, "lblgccbankdebit"));
            // The debit difference 10.00 is PDF 350 less switch 340, and the net difference -10.00
            // comes with equal acquirer amounts.
            Assert.Equal("10.00", Label(w, "lbldebitdiff"));
            Assert.Equal("-10.00", Label(w, "lblnetdiff"));
            // 250 is 600 - 350, the amounts inserted with 111 and 61.
            Assert.Equal("250.00", Label(w, "LabelTLFTotal"));
            Assert.Equal("9106", Label(w, "lbl_File_Number"));
            // Country totals sum gcc_net_settl: UAE 400 + 50 = 450 and 200 + 100 = 300, net 150.
            // Adding OMAN's 150 and 50 gives totals of 600, 350 and 250.
            Assert.Matches("UAE 450.00 300.00 150.00 .*Total 600.00 350.00 250.00", w.Text);
            // Takes everything from the first GridView3 on, so the VAT entry must appear there and
            // the issuer entry must not.
            var vat = w.Html.Substring(w.Html.IndexOf("GridView3"));
            Assert.Contains("Test Fees VAT", vat);
            Assert.DoesNotContain("Test Issuer Settlement", vat);
            // Switching to POS shows PDF issuer 100 and drops the ATM VAT entry.
            w.Post("btn_search", new() { ["product"] = "rdPOS" });
            Assert.Equal("100.00", Label(w, "lblgccpdfdebit"));
            Assert.DoesNotContain("Test Fees VAT", w.Text);
        }
        finally { Clean("300106"); }
    }

    [Fact]
    public void Gcc_AcquirerView_ListsTheMemberBanks()
    {
        try
        {
            Network("GCC", "300107");
            Db.Exec("insert into gcc_net_settl values ('300107', 1, 'QATAR', 'Bank Q', 3, 600, 2, 350)");
            var w = Search("DailySettlementGCC.aspx", "07-01-2030");
            w.Image("imagebutton2");
            Assert.Contains("QATAR Bank Q 3 600.00", w.Text);
        }
        finally { Clean("300107"); }
    }

    [Fact]
    public void Gcc_NoPdf_ShowsTheMessage_DeleteSubmitApprove_AndReportPerProduct()
    {
        try
        {
            var w = Search("DailySettlementGCC.aspx", "08-01-2030");
            // Before any network rows exist, the page names the missing PDF.
            Assert.Equal("GCC ATM settlement PDF not loaded for 300108", Label(w, "lbl_error"));
            Network("GCC", "300108"); Entries("GCC", "13", "300108", 9108);
            // Searching again uses the date the page kept from the first post.
            w.Post("btn_search");
            w.Event("GridView1", "d$3");
            Assert.Equal("Successfuly deleted Entry", Label(w, "Lbl_MannualDif"));
            w.Post("ButtonSubmitForApproval");
            w.Post("ButtonApproveAndCreateGL");
            Assert.Equal("Approved", Status("300108", "T03"));
            w.Post("btnGenReport");
            // The report id follows the product: 9001 for ATM and 9002 for POS, each with the key
            // as p1.
            Assert.Equal("rpt=9001&p1=300108", Report(w));
            w.Post("btnGenReport", new() { ["product"] = "rdPOS" });
            Assert.Equal("rpt=9002&p1=300108", Report(w));
        }
        finally { Clean("300108"); }
    }

    [Fact]
    public void Discovery_Search_ComparesPdfAndSwitch_WithEntriesAndTlf_EmptyDateRefused()
    {
        try
        {
            Network("DGN", "300109"); Daily("300109"); Entries("DGN", "24", "300109", 9109);
            var w = Search("DiscoveryDailySettlement.aspx", "", "btnSearch");
            // With an empty date the search stops at this message.
            Assert.Equal("Please Enter the Transaction Date", Label(w, "lbl_error"));
            w.Post("btnSearch", new() { ["txtDate"] = "09-01-2030", ["product"] = "rdATM" });
            Assert.Equal("600.00", Label(w, "lblgccpdfcredit"));
            // Discovery compares the same PDF and switch rows: acquirer 600 on both, issuer 350
            // against 340.
            Assert.Equal("10.00", Label(w, "lbldebitdiff"));
            // 280 is 700 - 420, the amounts inserted with 41 and 44.
            Assert.Equal("280.00", Label(w, "LabelTLFTotal"));
            Assert.Equal("9109", Label(w, "lbl_File_Number"));
            // The upload control is absent once the PDF rows are there.
            Assert.DoesNotContain("FileUpload1", w.Html);
            w.Event("GridView1", "d$3");
            Assert.Equal("Successfuly deleted Entry", Label(w, "Lbl_MannualDif"));
            w.Post("ButtonSubmitForApproval");
            Assert.Equal("Submitted", Status("300109", "T01"));
            w.Post("btnGenReport", new() { ["product"] = "rdPOS" });
            // The POS report is 1011 with 25 as p2.
            Assert.Equal("rpt=1011&p1=300109&p2=25", Report(w));
        }
        finally { Clean("300109"); }
    }

    /// <summary>
    /// A minimal PDF whose text lines carry the settlement date and four amounts; the upload test
    /// reads back ATM acquirer 1,250.00 and issuer 340.00.
    /// </summary>
    static readonly string Pdf = "%PDF-1.4\n1 0 obj << /Type /Page >> endobj\nstream\nBT (DISCOVER SETTLEMENT REPORT) Tj ET\n" +
        "BT (SETTLEMENT DATE: 10/01/2030) Tj ET\nBT (ATM ACQUIRER SETTLEMENT AMOUNT SAR 1,250.00) Tj ET\n" +
        "BT (ATM ISSUER SETTLEMENT AMOUNT SAR 340.00) Tj ET\nBT (POS ACQUIRER SETTLEMENT AMOUNT SAR 200.00) Tj ET\n" +
        "BT (POS ISSUER SETTLEMENT AMOUNT SAR 100.00) Tj ET\nendstream\n%%EOF\n";

    [Fact]
    public void Discovery_UploadPdf_LoadsItsAmountsAndSearchesAgain()
    {
        // The upload folder must exist before posting and be empty after a load.
        var folder = Path.Combine(Root, "var/csloader/MADADGN");
        Directory.CreateDirectory(folder);
        try
        {
            Network("DGN", "300110");
            // Dropping the PDF rows leaves only the switch side, which gives the not-loaded
            // message and the upload control.
            Db.Exec("delete from network_settl_amounts where settl_date = '300110' and source = 'PDF'");
            var w = Search("DiscoveryDailySettlement.aspx", "10-01-2030", "btnSearch", "rdATM");
            Assert.Equal("DGN ATM settlement PDF not loaded for 300110. Please upload it", Label(w, "lbl_error"));
            Assert.Contains("Choose File:", w.Text);
            // The tuple gives field, file name and content, and the file name carries the same key
            // as the selected date.
            w.Post("btnUpload", null, ("FileUpload1", "DGN_300110.pdf", Pdf));
            Assert.Equal("Process Completed Successfully!!", Label(w, "lbl_error"));
            Assert.Equal("1,250.00", Label(w, "lblgccpdfcredit"));
            // 1,250 + 340 = 1590, the two ATM amounts of the PDF.
            Assert.Equal(1590m, Db.Scalar("select sum(acq_amount + iss_amount) from network_settl_amounts where settl_date = '300110' and source = 'PDF' and product = 'ATM'"));
            // The folder is empty again, so the uploaded file is not left behind after the load.
            Assert.Empty(Directory.GetFiles(folder));
        }
        finally { Clean("300110"); }
    }

    [Fact]
    public void Discovery_UploadMistakes_AreRefusedBeforeLoading_AndTheLoadersAnswerShows()
    {
        var folder = Path.Combine(Root, "var/csloader/MADADGN");
        Directory.CreateDirectory(folder);
        try
        {
            Network("DGN", "300111");
            Db.Exec("delete from network_settl_amounts where settl_date = '300111' and source = 'PDF'");
            var w = Search("DiscoveryDailySettlement.aspx", "11-01-2030", "btnSearch", "rdATM");
            // The checks are met in a fixed order: date, product, file, extension, double
            // extension, then the date in the file name.
            w.Post("btnUpload", new() { ["txtDate"] = "" }, ("FileUpload1", "DGN.pdf", Pdf));
            Assert.Equal("Please Choose the Settlement Date", Label(w, "lbl_error"));
            w.Post("btnUpload", new() { ["txtDate"] = "11-01-2030", ["product"] = null }, ("FileUpload1", "DGN.pdf", Pdf));
            Assert.Equal("Please Choose the ATM / POS", Label(w, "lbl_error"));
            w.Post("btnUpload", new() { ["product"] = "rdATM" }, ("FileUpload1", "", ""));
            Assert.Equal("Please Choose a File", Label(w, "lbl_error"));
            w.Post("btnUpload", null, ("FileUpload1", "DGN.txt", Pdf));
            Assert.Equal("Invalid File. Please upload a File with extension pdf", Label(w, "lbl_error"));
            w.Post("btnUpload", null, ("FileUpload1", "DGN.exe.pdf", Pdf));
            Assert.Equal("Uploaded file has more than one extension. Please check the file and upload again", Label(w, "lbl_error"));
            // None of the refusals so far wrote a file into the folder.
            Assert.Empty(Directory.GetFiles(folder));
            w.Post("btnUpload", null, ("FileUpload1", "DGN_300110.pdf", Pdf));
            // The file name's key 300110 differs from the selected date, so nothing is loaded.
            Assert.Equal("DGN_300110.pdf is the settlement of 300110, not of 300111", Label(w, "lbl_error"));
            Assert.Equal(0L, Db.Scalar("select count(*) from network_settl_amounts where settl_date = '300111' and source = 'PDF'"));
        }
        finally
        {
            Clean("300111");
            // Removes any file the refused uploads left behind.
            foreach (var f in Directory.GetFiles(folder)) File.Delete(f);
        }
    }

    [Fact]
    public void Monthly_Search_PdfNotLoaded_NoLines_EmptyDate_AndTheSummaryWithItsDifference()
    {
        try
        {
            Monthly("300131", 9131);
            // This key has a file row but no summary lines, giving No Data Found, while 29-01-2030
            // has no file row and gives PDF File not Loaded.
            Db.Exec("insert into mm_pdf_files (file_date, file_number) values ('300130', 9130)");
            var w = Search("MonthlySettlement.aspx", "", "btnSearch");
            Assert.Equal("Please Enter the Transaction Date", Label(w, "lbl_error"));
            // The claim report refuses an empty date with the same message.
            w.Post("btnClaimReport");
            Assert.Equal("Please Enter the Transaction Date", Label(w, "lbl_error"));
            w.Post("btnSearch", new() { ["txtDate"] = "29-01-2030" });
            Assert.Equal("PDF File not Loaded", Label(w, "lbl_error"));
            w.Post("btnSearch", new() { ["txtDate"] = "30-01-2030" });
            Assert.Equal("No Data Found", Label(w, "lbl_error"));
            w.Post("btnSearch", new() { ["txtDate"] = "31-01-2030" });
            Assert.Equal("9131", Label(w, "lbl_Settl_File_Number"));
            Assert.Equal("Exchange Difference Limit : 100", Label(w, "Lbl_Limit_Warning"));
            // Worked: net_summary 612.50 less amount 600 is the difference 12.50.
            Assert.Contains("SPSETSUM MADA ATM NET SETTLEMENT ATM Net Settlement - ATM 600.00 612.50 12.50", w.Text);
            Assert.Contains("Total 600.00", w.Text);
            // The Generate button is offered once the lines are loaded.
            Assert.NotNull(w.Value("btn_Generate"));
        }
        finally { Clean("300131"); Clean("300130"); }
    }

    [Fact]
    public void Monthly_PostExchangeDifference_AddsTheAdjEntryAndLocksTheLine()
    {
        try
        {
            Monthly("300201", 9201);
            var w = Search("MonthlySettlement.aspx", "01-02-2030", "btnSearch");
            // Chk_Diff posts the 12.50 as an ADJ line and as an entry under event code TM3X, after
            // which the image button renders disabled.
            w.Image("Chk_Diff");
            Assert.Equal("Process Completed Successfully!!", Label(w, "lbl_error"));
            Assert.Equal(12.50m, Db.Scalar("select amount from span_settlement_summary where settl_date = '300201' and narrative = 'ADJ Diff Entry - ATM'"));
            Assert.Equal("Entered", Status("300201", "TM3X"));
            Assert.Matches("name=\"[^\"]*Chk_Diff\"[^>]*class=\"aspNetDisabled\"", w.Html);
        }
        finally { Clean("300201"); }
    }

    [Fact]
    public void Monthly_Generate_ThenReprocess_MakeAndUndoTheEntries()
    {
        try
        {
            Monthly("300202", 9202);
            var w = Search("MonthlySettlement.aspx", "02-02-2030", "btnSearch");
            w.Post("btn_Generate");
            // Generate moves the file status from 0 to 1 and creates the TM1 entry; reprocess
            // below sets it back to 0 and removes the entries.
            Assert.Equal(1m, Db.Scalar("select status from mm_pdf_files where file_date = '300202'"));
            Assert.Equal("Entered", Status("300202", "TM1"));
            Assert.Equal("9202", Label(w, "lbl_File_Number"));
            // 600 is the credit 1000 less the debit 400.
            Assert.Contains("Amount Difference (CR-DB) 600.00", w.Text);
            w.Post("btn_Reprocess");
            Assert.Equal("Re-Process Completed Successfully!!", Label(w, "lbl_error"));
            Assert.Null(Status("300202", "TM1"));
            Assert.Equal(0m, Db.Scalar("select status from mm_pdf_files where file_date = '300202'"));
            w.Post("btn_Reprocess", new() { ["txtDate"] = "" });
            // Reprocess with no date stops at the date message.
            Assert.Equal("Please Enter the Transaction Date", Label(w, "lbl_error"));
        }
        finally { Clean("300202"); }
    }

    [Fact]
    public void Monthly_DeleteSubmitApprove_ThenTheSettlementFile()
    {
        var file = Path.Combine(Root, "var/settlement/MADA_SETTL_300203.txt");
        try
        {
            Monthly("300203", 9203);
            var w = Search("MonthlySettlement.aspx", "03-02-2030", "btnSearch");
            w.Image("Chk_Diff");
            w.Post("btn_Generate");
            // Row 1 of the ticket grid is a generated entry, so it cannot be deleted.
            w.Event("GV_TicketEntry", "d$1");
            Assert.Equal("Deletion Failed - Auto Entry cannot be  deleted", Label(w, "lbl_error"));
            w.Post("ButtonSubmitForApproval");
            // The three entries match the three GL lines below, carrying 1000, 400 and 12.50.
            Assert.Equal("3 entries submitted for approval", Label(w, "lbl_error"));
            w.Post("ButtonApproveAndCreateGL");
            Assert.Equal("3 entries approved, GL created", Label(w, "lbl_error"));
            // Ordering by amount descending fixes the joined string as 1000.00, 400.00 and 12.50,
            // with 0110900000000016 on one side of each.
            Assert.Equal("0110900000000016>0101900000000001 1000.00,0103900000000003>0110900000000016 400.00,0110900000000016>0104900000000004 12.50",
                Db.Scalar("select string_agg(account || '>' || settle_acct || ' ' || amount, ',' order by amount desc) from gl_posting_entries where ch_type = 9 and rc_code = 16 and product = 8 and recon_ref = '9203'"));
            Assert.Contains("Mada Monthly No No No", Gl.ApproveAndPostCardScheme("rdMadaMonthly", "8", "03-02-2030"));
            Assert.Equal(1L, Gl.Booked("9203"));
            // Deleted first so the lines read below come from this generate and not from an
            // earlier run.
            File.Delete(file);
            w.Post("ButtonGenerateGL");
            var lines = File.ReadAllLines(file);
            Assert.StartsWith("H|MADA|300203|", lines[0]);
            // The trailer counts three lines. 1012.50 is 1000.00 + 12.50, the lines where
            // 0110900000000016 is the account, and 400.00 is the line where it is the settle
            // account.
            Assert.Equal("T|3|400.00|1012.50", lines[^1]);
        }
        finally { Clean("300203"); File.Delete(file); }
    }

    [Fact]
    public void Monthly_Reports()
    {
        var old = Db.Scalar("select param_value from system_parameters where param_id = 310");
        try
        {
            var w = Search("MonthlySettlement.aspx", "28-02-2030", "btnSummaryRPT");
            Assert.Equal("rpt=1010&p1=300228", Report(w));
            w.Post("btnClaimReport");
            // 01-03-2030 follows 28-02-2030 because 2030 is not a leap year, giving p2 300301.
            Assert.Equal("rpt=1004&p1=300228&p2=300301", Report(w));
            Assert.Equal("300301", Db.Scalar("select param_value from system_parameters where param_id = 311"));
            w.Post("btnGenReport");
            Assert.Equal("rpt=1005&p1=300228", Report(w));
            w.Post("btn_print");
            // Print sends report 222 with 1 as p2.
            Assert.Equal("rpt=222&p1=300228&p2=1", Report(w));
        }
        finally { Db.Exec($"update system_parameters set param_value = '{old}' where param_id in (310, 311)"); }
    }
}
