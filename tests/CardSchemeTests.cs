/*
 * Drives the card-scheme settlement pages end to end against the database. CsFiles creates
 * settlement files and their transactions under the tests' own file numbers. It later removes them
 * together with every entry, GL row and journal line derived from them, and resets the USD rates
 * that a search overwrites. Searching a file generates sama_settl_entries; submitting, rejecting
 * and approving move those entries between Entered, Submitted, Cancelled and Approved. Approval
 * writes gl_posting_entries with ch_type 9 and the file number as recon_ref.
 */
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

namespace ReconSS.Tests;

// Settlement files of the tests' own (numbers 8xxx, dates of 2024), made and dropped by the tests.
static class CsFiles
{
    // trans: "PURCHASE C USD 100.00; FEE D USD 2.00; ..."
    public static void Make(int no, int rc, int product, string date, string status, string trans)
    {
        // Dropping first lets a file number be reused after an interrupted run. Dates are yymmdd
        // strings, the same form used for settl_date and file_date elsewhere.
        Drop(no);
        Db.Exec($"insert into cs_settl_files (file_number, cs_rc_code, product_id, file_date, file_name, currency, status) values ({no}, {rc}, {product}, '{date}', 'TEST_{no}', 'USD', '{status}')");
        // Each ';'-separated part reads 'type dr_cr currency amount', so 'PURCHASE C USD 100.00'
        // gives tran_type PURCHASE, dr_cr C, currency USD and amount 100.00. Every transaction of
        // a file shares the ARN 'T' plus the file number.
        foreach (var t in trans.Split(';', StringSplitOptions.RemoveEmptyEntries))
        {
            var f = t.Trim().Split(' ');
            Db.Exec($"insert into cs_settl_trans (file_number, tran_type, arn, tran_date, currency, amount, dr_cr) values ({no}, '{f[0]}', 'T{no}', '{date}', '{f[2]}', {f[3]}, '{f[1]}')");
        }
    }

    public static void Drop(int no)
    {
        // Journal lines go first because they are found through the gl_desc of the GL rows deleted
        // right after them; in the other order nothing would match.
        Db.Exec($"delete from cb_journal where narrative in (select gl_desc from gl_posting_entries where ch_type = 9 and recon_ref = '{no}'); " +
                $"delete from gl_posting_entries where ch_type = 9 and recon_ref = '{no}'");
        // cs_settl_files comes last, after every table that carries its file number.
        foreach (var table in new[] { "sama_settl_entries", "cs_settl_trans", "cs_mcacq_cycles", "cs_settl_files" })
            Db.Exec($"delete from {table} where file_number = {no}");
        // A search replaces the USD rates with the host's (3.755 after the first Visa search), so
        // the rates are set back to 3.75 and 3.74 for the next test.
        Db.Exec("update cs_currencies set sell_rate = 3.75, buy_rate = 3.74 where cardscheme_curr_name = 'USD'");
    }

    /// <summary>
    /// Joins the distinct statuses of the file's entries with commas, so a single word such as
    /// 'Submitted' means every entry has that status.
    /// </summary>
    public static string Status(int no) => string.Join(",", Entries(no, "status"));

    public static IEnumerable<string> Entries(int no, string column)
    {
        using var c = new Npgsql.NpgsqlConnection(Db.Live);
        c.Open();
        // column is spliced into the query and may be any expression, such as substr(event_code,
        // 3). The ::text cast lets GetString read numbers as well as text, and the results are
        // distinct and sorted.
        using var cmd = new Npgsql.NpgsqlCommand($"select distinct {column}::text from sama_settl_entries where file_number = {no} order by 1", c);
        using var r = cmd.ExecuteReader();
        var list = new List<string>();
        while (r.Read()) list.Add(r.GetString(0));
        return list;
    }

    public static WebForm Search(string cs, string product, string date)
    {
        var w = WebForm.LoggedIn();
        w.Get("Business/SettlSearch.aspx?cs=" + cs);
        var values = new Dictionary<string, string> { ["txtDate"] = date };
        // A null product leaves ddlProducts out of the post, so the page keeps its own selection.
        if (product != null) values["ddlProducts"] = product;
        w.Post("Button3", values);
        return w;
    }
}

/// <summary>
/// Each test that needs a file makes it with CsFiles and drops it in finally, so entries, GL rows
/// and rates are gone even after a failed assertion.
/// </summary>
public class SettlSearchTests
{
    [Fact]
    public void Open_FromTheMenu_ShowsTheScheme_AndAnUnknownSchemeGoesToLogin()
    {
        var w = WebForm.LoggedIn();
        w.Get("Business/Default.aspx");
        Assert.Contains("SettlSearch.aspx?cs=MCacq", w.Html);
        w.Get("Business/SettlSearch.aspx?cs=MCacq");
        Assert.Contains("MasterCard Acquirer", w.Text);
        Assert.Contains("MasterCard Acquiring", w.Text);
        w.Get("Business/SettlSearch.aspx?cs=Diners");
        // A scheme the page does not know sends the user to the login page.
        Assert.EndsWith("Security/LoginPage.aspx", w.Url.AbsolutePath);
    }

    [Fact]
    public void Search_FileToSettle_TakesTheHostRates_AndGeneratesTheEntries()
    {
        // The search changes this file's status from '5' to '1' as it generates the entries.
        CsFiles.Make(8001, 15, 1, "240101", "5", "PURCHASE C USD 1000.00; FEE D USD 10.00; NET D USD 990.00");
        try
        {
            var w = CsFiles.Search("Visa", "1", "01-01-2024");
            Assert.Contains("File: 8001 GL Status: Not Submitted", w.Text);
            Assert.Contains("Visa Purchases", w.Text);
            Assert.Contains("3,755.00", w.Text);                     // 1000 USD at the host's sell rate 3.755
            Assert.Contains("CR - DR Difference: 0.00", w.Text);
            Assert.Equal("3.755000", Db.Scalar("select sell_rate::text from cs_currencies where cardscheme_curr_name = 'USD'"));
            Assert.Equal("1", Db.Scalar("select status from cs_settl_files where file_number = 8001"));
            Assert.Equal(5.26m, Db.Scalar("select dr_amount from sama_settl_entries where file_number = 8001 and event_code = 'V_VAT'"));
        }
        finally { CsFiles.Drop(8001); }
    }

    [Fact]
    public void Search_FileInACurrencyWithoutRate_SaysWhyAndGeneratesNothing()
    {
        // This is an Amex file in JPY, a currency with no exchange rate. The search must stop with
        // a message, leave the status at '5' and write no entries.
        CsFiles.Make(8004, 12, 3, "240106", "5", "PURCHASE C JPY 1000; NET D JPY 1000");
        try
        {
            var b = WebForm.LoggedIn();
            b.Get("Business/SettlSearch.aspx?cs=Amex");
            b.Post("Button3", new() { ["txtDate"] = "06-01-2024" });
            Assert.Contains("No exchange rate of JPY", b.Text);
            Assert.Equal("5", Db.Scalar("select status from cs_settl_files where file_number = 8004"));
            Assert.Equal(0L, Db.Scalar("select count(*) from sama_settl_entries where file_number = 8004"));
        }
        finally { CsFiles.Drop(8004); }
    }

    [Fact]
    public void Search_Mistakes_DateProductAndFilesNotLoaded()
    {
        var w = CsFiles.Search("Visa", "1", "");
        // An empty date is refused, and Maestro on 02-01-2024 has no loaded files.
        Assert.Contains("Please Choose the date", w.Text);
        var b = WebForm.LoggedIn();
        b.Get("Business/SettlSearch.aspx?cs=Maestro");
        b.Post("Button3", new() { ["txtDate"] = "02-01-2024" });
        Assert.Contains("Files not loaded", b.Text);
        // Giving product 4 an rc_code of -11 leaves the MasterCard acquirer page with no product
        // to choose. The finally block restores 11 even if the assertion fails.
        Db.Exec("update cs_products set rc_code = -11 where product_id = 4");
        try
        {
            b.Get("Business/SettlSearch.aspx?cs=MCacq");
            b.Post("Button3", new() { ["txtDate"] = "02-01-2024" });
            Assert.Contains("Please Choose the product", b.Text);
        }
        finally { Db.Exec("update cs_products set rc_code = 11 where product_id = 4"); }
    }

    [Fact]
    public void Transactions_OfAnEntry()
    {
        // The date 09-03-2025 uses seeded data rather than a CsFiles file, and v$0 lists the
        // transactions behind the first entry.
        var w = CsFiles.Search("Visa", "1", "09-03-2025");
        w.Event("GridView1", "v$0");
        Assert.Contains("Transactions of Visa Purchases", w.Text);
        Assert.Contains("74000125068000000001", w.Text);
        Assert.Contains("74000125068000000002", w.Text);
        Assert.DoesNotContain("74000125068000000003", w.Text);   // the refund is another event's
    }

    [Fact]
    public void Delete_OnlyHandMadeEntriesWhileEnteredOrCancelled()
    {
        CsFiles.Make(8002, 15, 1, "240103", "5", "PURCHASE C USD 100.00; NET D USD 100.00");
        try
        {
            var w = CsFiles.Search("Visa", "1", "03-01-2024");
            // Adds a hand-made entry (manual_flag 'Y') that is already Submitted, and Button3
            // searches again so the grid shows it. Rows 0 and 1 are generated entries; row 2 is
            // this one.
            Db.Exec("insert into sama_settl_entries (scheme, prd_id, settl_date, file_number, event_code, event_name, dr_amount, cr_amount, status, manual_flag, cs_rc_code) values ('VISA', 1, '240103', 8002, 'V_DIF', 'Visa Settlement Difference', 5, 0, 'Submitted', 'Y', 15)");
            w.Post("Button3");
            w.Event("GridView1", "d$0");
            Assert.Contains("Deletion Failed - Auto Entry cannot be deleted", w.Text);
            w.Event("GridView1", "d$2");
            Assert.Contains("Deletion Failed - Entry can be deleted only when status is Entered/Caneled", w.Text);
            // Once the entry is Cancelled, the same row may be deleted.
            Db.Exec("update sama_settl_entries set status = 'Cancelled' where file_number = 8002 and manual_flag = 'Y'");
            w.Post("Button3");
            w.Event("GridView1", "d$2");
            Assert.Contains("Successfuly deleted Entry", w.Text);
            Assert.Equal(0L, Db.Scalar("select count(*) from sama_settl_entries where file_number = 8002 and manual_flag = 'Y'"));
        }
        finally { CsFiles.Drop(8002); }
    }

    [Fact]
    public void ManualDifference_BalancesTheEntries_ThenSubmitRejectApproveCreateTheGl()
    {
        CsFiles.Make(8003, 15, 1, "240104", "5", "PURCHASE C USD 100.00; NET D USD 98.00");
        try
        {
            var w = CsFiles.Search("Visa", "1", "04-01-2024");
            // 100.00 USD credit and 98.00 USD debit at 3.755 give 375.50 and 367.99, a gap of
            // 7.51. That gap blocks submission until a difference entry is added.
            Assert.Contains("CR - DR Difference: 7.51", w.Text);
            w.Post("ButtonSubmitForApproval");
            Assert.Contains("Entries of file 8003 are not balanced (difference 7.51)", w.Text);
            w.Post("bttn_AddDiff");
            // A negative amount is refused; 7.51 posted as a debit to V_DIF then balances the
            // file.
            w.Post("btnSavePost", new() { ["txtAmount"] = "-3" });
            Assert.Contains("Enter Valid Amount", w.Text);
            w.Post("btnSavePost", new() { ["ddl_CS_EventList"] = "V_DIF", ["txtAmount"] = "7.51", ["ddlGLtype"] = "DB" });
            Assert.Contains("Entry added: Visa Settlement Difference DB 7.51", w.Text);
            Assert.Contains("CR - DR Difference: 0.00", w.Text);

            w.Post("ButtonSubmitForApproval");
            // The three entries are the purchase, the net and the manual difference.
            Assert.Contains("3 entries of file 8003 submitted for approval", w.Text);
            Assert.Equal("Submitted", CsFiles.Status(8003));
            // Reprocessing is refused while entries wait for approval. It is allowed once a
            // rejection has cancelled them, and the entries must then be submitted again before
            // approval.
            w.Post("btnReprocess");
            Assert.Contains("Failed to Complete Requeset: Entries of file 8003 are Pending Approval", w.Text);
            w.Post("ButtonRejectForApproval");
            Assert.Equal("Cancelled", CsFiles.Status(8003));
            w.Post("btnReprocess");
            Assert.Contains("Settlement entries of file 8003 regenerated", w.Text);
            w.Post("ButtonSubmitForApproval");
            w.Post("bttn_Approve");
            Assert.Contains("3 entries of file 8003 approved: GL entries created", w.Text);
            Assert.Contains("GL Status: GL Created", w.Text);
            // There is one GL row per entry, ordered by amount: 375.50, 367.99 and 7.51, each
            // against the same settlement account.
            Assert.Equal("0103900000000003>0104900000000004 375.50,0104100200300404>0104900000000004 367.99,0104600000000001>0104900000000004 7.51",
                Db.Scalar("select string_agg(account || '>' || settle_acct || ' ' || amount, ',' order by amount desc) from gl_posting_entries where ch_type = 9 and rc_code = 15 and product = 1 and gl_date = '2024-01-04' and recon_ref = '8003'"));
            // The GL side then approves and posts the Visa entries of that date, and Gl.Booked
            // must count exactly one for reference 8003.
            Assert.Contains("Visa No No No 375.50", Gl.ApproveAndPostCardScheme("rdVisaSett", "1", "04-01-2024"));
            Assert.Equal(1L, Gl.Booked("8003"));
        }
        finally { CsFiles.Drop(8003); }
    }

    [Fact]
    public void MultiCurrencyFile_SubmitDifferenceAndApprove_ActOnTheChosenCurrency()
    {
        // The USD lines balance (100 C, 100 D), while the GBP lines differ by 1 GBP, shown as
        // 4.80. Each currency is therefore submitted, balanced and approved separately.
        CsFiles.Make(8005, 15, 2, "240107", "5", "PURCHASE C USD 100.00; NET D USD 100.00; PURCHASE C GBP 10.00; NET D GBP 9.00");
        try
        {
            var w = WebForm.LoggedIn();
            w.Get("Business/SettlSearch.aspx?cs=Visa");
            // Choosing the product is its own postback before the search, as a real selection
            // would be.
            w.Event("ddlProducts", "", new() { ["ddlProducts"] = "2" });
            w.Post("Button3", new() { ["ddlCurrency"] = "USD", ["txtDate"] = "07-01-2024" });
            Assert.Contains("CR - DR Difference: 0.00", w.Text);
            w.Post("ButtonSubmitForApproval");
            Assert.Contains("2 entries of file 8005 submitted for approval", w.Text);
            // Submitting USD leaves the GBP entries Not Submitted, and they must be balanced on
            // their own.
            w.Post("Button3", new() { ["ddlCurrency"] = "GBP" });
            Assert.Contains("File: 8005 GL Status: Not Submitted", w.Text);
            w.Post("ButtonSubmitForApproval");
            Assert.Contains("Entries of file 8005 are not balanced (difference 4.80)", w.Text);
            w.Post("bttn_AddDiff");
            w.Post("btnSavePost", new() { ["ddl_CS_EventList"] = "V_DIF_GBP", ["txtAmount"] = "4.80", ["ddlGLtype"] = "DB" });
            Assert.Contains("CR - DR Difference: 0.00", w.Text);
            // Approving with USD chosen must leave GBP alone. GL rows exist only in USD, and the
            // three GBP entries (purchase, net and difference, where a null currency counts as
            // GBP) stay Entered.
            w.Post("Button3", new() { ["ddlCurrency"] = "USD" });
            w.Post("bttn_Approve");
            Assert.Contains("2 entries of file 8005 approved: GL entries created", w.Text);
            Assert.Contains("CR - DR Difference: 0.00", w.Text);
            Assert.Equal("USD", Db.Scalar("select string_agg(distinct currency, ',') from gl_posting_entries where ch_type = 9 and recon_ref = '8005'"));
            Assert.Equal("GBP Entered 3", Db.Scalar("select string_agg(distinct currency || ' ' || status, ',') || ' ' || count(*) from sama_settl_entries where file_number = 8005 and coalesce(currency, 'GBP') = 'GBP'"));
        }
        finally { CsFiles.Drop(8005); }
    }

    [Fact]
    public void OpenBilling_FromCSBilling_SearchesTheDateAtOnce()
    {
        // Product 20 holds billing files. The cs and fdate parameters make the page search that
        // date as it opens, and 100.00 USD at 3.75 shows as 375.00. The billing view has no
        // reprocess button.
        CsFiles.Make(8010, 15, 20, "240201", "5", "NET C USD 100.00");
        Db.Exec("insert into cs_bill_records (file_number, file_date, bill_type, card_type, description, channel, usd_amount) values (8010, '240201', 'M', 'CLASSIC', 'ATM CASH FEE', 'ATM', 100.00)");
        try
        {
            var w = WebForm.LoggedIn();
            w.Get("Business/SettlSearch.aspx?cs=VISA_BILL_M&fdate=240201");
            Assert.Contains("Visa Billing Settlements", w.Text);
            Assert.Contains("File: 8010", w.Text);
            Assert.Contains("Visa Monthly Billing ATM", w.Text);
            Assert.Contains("375.00", w.Text);
            Assert.DoesNotContain("btnReprocess", w.Html);
            Assert.Equal(1L, Db.Scalar("select count(*) from file_process_log where file_type = 'VBM' and file_id = '240201' and processing_status = '002'"));
        }
        finally
        {
            // The billing records and the process log are removed before the file itself.
            Db.Exec("delete from cs_bill_records where file_number = 8010; delete from file_process_log where file_id = '240201'");
            CsFiles.Drop(8010);
        }
    }

    [Fact]
    public void McAcquirerCycles_SetTheNet_ThenTheEntriesAreGenerated()
    {
        // A MasterCard acquirer file with status '0' and two settlement cycles of 150.00 and 50.00
        // USD, together 200.00, the same as the purchase.
        CsFiles.Make(8020, 11, 4, "240105", "0", "PURCHASE C USD 200.00");
        Db.Exec("insert into cs_mcacq_cycles (file_number, cycle_no, settl_date, currency, amount) values (8020, '01', '240105', 'USD', 150.00), (8020, '02', '240105', 'USD', 50.00)");
        try
        {
            var b = WebForm.LoggedIn();
            b.Get("Business/SettlSearch.aspx?cs=MCacq");
            b.Post("Button3", new() { ["txtDate"] = "05-01-2024" });
            Assert.Contains("MasterCard Acquirer Settlement Cycles", b.Text);
            // Ticks both cycle rows' checkboxes by their generated names. Processing them sets the
            // net and moves the file to status '5', after which a new search generates the
            // entries.
            b.Post("bttn_ProcessCycles", new() { [b.Name("ctl02$chkRow")] = "on", [b.Name("ctl03$chkRow")] = "on" });
            Assert.Contains("Cycle 01: 150.00 USD set", b.Text);
            Assert.Contains("Cycle 02: 50.00 USD set", b.Text);
            Assert.Equal("5", Db.Scalar("select status from cs_settl_files where file_number = 8020"));
            b.Post("Button3");
            Assert.Contains("MasterCard Net Settlement", b.Text);
            Assert.Contains("CR - DR Difference: 0.00", b.Text);
            // The distinct event codes, without their two-letter prefix, must be exactly NET and
            // PUR.
            Assert.Equal("NET_PUR", string.Join("_", CsFiles.Entries(8020, "substr(event_code, 3)")));
        }
        finally { CsFiles.Drop(8020); }
    }

    [Fact]
    public void SwiftFees_AddDeleteSubmitRejectApprove()
    {
        var w = WebForm.LoggedIn();
        // Product 17 is the SWIFT fees product, with seeded file 7006 dated 10-03-2025. The
        // finally block therefore restores that file's entries to Entered instead of dropping the
        // file.
        w.Get("Business/SettlSearch.aspx?cs=Visa");
        w.Event("ddlProducts", "", new() { ["ddlProducts"] = "17" });
        w.Post("Button3", new() { ["ddlCurrency"] = "USD", ["txtDate"] = "10-03-2025" });
        Assert.Contains("FT25069AB123", w.Text);
        // Button7 opens the fee form and Button6 saves it; a non-numeric amount is refused.
        w.Post("Button7");
        w.Post("Button6", new() { ["txtAmountFee"] = "x" });
        Assert.Contains("Enter Valid Amount", w.Text);
        w.Post("Button6", new() { ["ddlAccountFee"] = "SF_USD", ["txtAmountFee"] = "7.25", ["DropDownList2"] = "DB" });
        Assert.Contains("Entry added: SWIFT Fees USD DB 7.25", w.Text);
        // d$2 deletes the fee just added, the third row after the two seeded entries.
        w.Event("GridView3", "d$2");
        Assert.Contains("Successfuly deleted Entry", w.Text);
        try
        {
            // Button8, Button10 and Button9 submit, reject and approve the fee entries.
            w.Post("Button8");
            Assert.Contains("2 entries of file 7006 submitted for approval", w.Text);
            w.Event("GridView3", "d$0");
            Assert.Contains("Deletion Failed - Entry can be deleted only when status is Entered/Caneled", w.Text);
            w.Post("Button10");
            Assert.Equal("Cancelled", CsFiles.Status(7006));
            w.Post("Button8");
            w.Post("Button9");
            Assert.Contains("2 entries of file 7006 approved: GL entries created", w.Text);
            Assert.Equal("0104500000000001>0104100200300404 USD 47.50", Db.Scalar("select string_agg(distinct account || '>' || settle_acct || ' ' || currency, ',') || ' ' || sum(amount) from gl_posting_entries where ch_type = 9 and recon_ref = '7006'"));
        }
        finally
        {
            Db.Exec("delete from gl_posting_entries where ch_type = 9 and recon_ref = '7006'; update sama_settl_entries set status = 'Entered', submitted_by = null, approved_by = null where file_number = 7006");
        }
    }

    [Fact]
    public void FeeFile_UploadAndProcess_LoadsTheFees()
    {
        // UploadedFiles lies four folders above the test run's directory, and the finally block
        // removes every file there whose name contains 'cstestfees'.
        string folder = Path.GetFullPath("../../../../UploadedFiles");
        var b = WebForm.LoggedIn();
        b.Get("Business/SettlSearch.aspx?cs=Visa");
        b.Event("ddlProducts", "", new() { ["ddlProducts"] = "17" });
        b.Post("Button3", new() { ["ddlCurrency"] = "GBP", ["txtDate"] = "01-02-2024" });
        Assert.Contains("No SWIFT fees of 240201 in GBP: upload the fees file", b.Text);
        try
        {
            b.Post("btnUpload");
            Assert.Contains("Please choose a file", b.Text);
            // Each name is refused for its own reason: first for the dot before the extension,
            // then for the .txt extension.
            b.Post("btnUpload", null, ("FileUpload1", "fees.2024.csv", "x"));
            Assert.Contains("File contains more than one extension", b.Text);
            b.Post("btnUpload", null, ("FileUpload1", "fees.txt", "x"));
            Assert.Contains("File extension not supported", b.Text);
            string csv = "date,currency,fee,narration\n2024-02-01,GBP,15.00,FT24032GB001\n2024-02-01,GBP,4.50,FT24032GB002\n";
            // Two GBP fees of 15.00 and 4.50 for 2024-02-01, and a second upload under the same
            // name is refused. Once btnUpload1 processes it, the saved file loses its spaces and
            // gains a _processed suffix, and the debits total 19.50.
            b.Post("btnUpload", null, ("FileUpload1", "cs test fees.csv", csv));
            Assert.Contains("File uploaded!", b.Text);
            b.Post("btnUpload", null, ("FileUpload1", "cs test fees.csv", csv));
            Assert.Contains("File already uploaded!", b.Text);
            b.Post("btnUpload1");
            Assert.Contains("FT24032GB002", b.Text);
            Assert.Equal(19.50m, Db.Scalar("select sum(dr_amount) from sama_settl_entries where prd_id = 17 and settl_date = '240201' and currency = 'GBP'"));
            Assert.Equal("COMPLETED", Db.Scalar("select status from cs_swift_fee_files where file_date = '240201'"));
            Assert.Contains(Directory.GetFiles(folder), f => f.ToLower().EndsWith("cstestfees_processed.csv"));
        }
        finally
        {
            Db.Exec("delete from sama_settl_entries where prd_id = 17 and settl_date = '240201'; delete from cs_settl_files where product_id = 17 and file_date = '240201'; delete from cs_swift_fee_files where file_date = '240201'");
            foreach (var f in Directory.GetFiles(folder).Where(f => f.ToLower().Contains("cstestfees"))) File.Delete(f);
        }
    }

    [Fact]
    public void Reports_OpenTheReportPage()
    {
        var w = CsFiles.Search("Visa", "1", "09-03-2025");
        w.Post("btnGenDtlReport");
        // Reports open through window.open. The detail and summary reports take the date as
        // 20250309, while the later three summaries take 250309.
        Assert.Contains("window.open('../Reports/Default.aspx?rpt=10011&p1=20250309&p2=1&p3=&p4=15&p5=Visa','Report')", w.Html);
        w.Post("btnGenSumReport");
        Assert.Contains("rpt=1003&p1=20250309", w.Html);
        w.Post("btnMCSumReport");
        Assert.Contains("rpt=1007&p1=250309&p2=7001", w.Html);
        w.Post("btnGenAmexSumReport");
        Assert.Contains("rpt=10432&p1=12&p3=250309&p4=1", w.Html);
        w.Post("btnGenMDSSumReport");
        Assert.Contains("rpt=10433&p1=7&p3=250309&p4=1", w.Html);

        w.Event("ddlProducts", "", new() { ["ddlProducts"] = "17" });      // the SWIFT fees' detail report
        w.Post("Button3", new() { ["ddlCurrency"] = "USD", ["txtDate"] = "10-03-2025" });
        w.Post("btnGenDtlReport");
        Assert.Contains("window.open('../Reports/Default.aspx?rpt=10012&p1=20250310&p2=17&p3=USD&p4=15&p5=Visa','Report')", w.Html);
    }
}

public class VisaSettlSearchTests
{
    /// <summary>
    /// Searches product 1 on the Visa-only page, with the date given as dd-MM-yyyy.
    /// </summary>
    private static WebForm Search(string date)
    {
        var w = WebForm.LoggedIn();
        w.Get("Business/VisaSettlSearch.aspx");
        w.Post("Button1", new() { ["ddlProducts"] = "1", ["txtDate"] = date });
        return w;
    }

    [Fact]
    public void Search_GeneratesTheDaysEntries_ThenTransactionsAndDelete()
    {
        CsFiles.Make(8030, 15, 1, "240110", "5", "PURCHASE C USD 100.00; REFUND D USD 20.00; NET D USD 80.00");
        try
        {
            // 100.00 USD at 3.755 shows as 375.50, and v$1, the second row, lists the purchase
            // transaction with ARN T8030.
            var w = Search("10-01-2024");
            Assert.Contains("File: 8030 GL Status: Not Submitted", w.Text);
            Assert.Contains("375.50", w.Text);
            w.Event("GridView1", "v$1");
            Assert.Contains("Transactions of Visa Purchases", w.Text);
            Assert.Contains("T8030 240110 USD 100.00 C", w.Text);
            w.Post("btnCancel");
            w.Event("GridView1", "d$0");
            Assert.Contains("Deletion Failed - Auto Entry cannot be deleted", w.Text);
            // An Approved manual entry becomes row 3, after the generated purchase, refund and net
            // entries. It can be deleted only after its status is set to Entered.
            Db.Exec("insert into sama_settl_entries (scheme, prd_id, settl_date, file_number, event_code, event_name, dr_amount, cr_amount, status, manual_flag, cs_rc_code) values ('VISA', 1, '240110', 8030, 'V_DIF', 'Visa Settlement Difference', 1, 0, 'Approved', 'Y', 15)");
            w.Post("Button1");
            w.Event("GridView1", "d$3");
            Assert.Contains("Deletion Failed - Entry can be deleted only when status is Entered/Caneled", w.Text);
            Db.Exec("update sama_settl_entries set status = 'Entered' where file_number = 8030 and manual_flag = 'Y'");
            w.Post("Button1");
            w.Event("GridView1", "d$3");
            Assert.Contains("Successfuly deleted Entry", w.Text);
            Assert.Equal(0L, Db.Scalar("select count(*) from sama_settl_entries where file_number = 8030 and manual_flag = 'Y'"));
        }
        finally { CsFiles.Drop(8030); }
    }

    [Fact]
    public void ManualDifference_Submit_Reject_Reprocess_Approve()
    {
        CsFiles.Make(8031, 15, 1, "240111", "5", "PURCHASE C USD 10.00; NET D USD 9.00");
        try
        {
            var w = Search("11-01-2024");
            // 10.00 at 3.755 is 37.55 and 9.00 at 3.755 is 33.795, shown as 33.80, which leaves
            // 3.75.
            Assert.Contains("CR - DR Difference: 3.75", w.Text);
            w.Post("bttn_AddDiff");
            w.Post("btnSavePost", new() { ["txtAmount"] = "" });
            Assert.Contains("Enter Valid Amount", w.Text);
            w.Post("btnSavePost", new() { ["ddl_CS_EventList"] = "V_DIF", ["txtAmount"] = "3.75", ["ddlGLtype"] = "DB" });
            Assert.Contains("CR - DR Difference: 0.00", w.Text);
            w.Post("ButtonSubmitForApproval");
            Assert.Contains("3 entries of file 8031 submitted for approval", w.Text);
            w.Post("ButtonRejectForApproval");
            Assert.Contains("3 entries of file 8031 rejected", w.Text);
            w.Post("btnReprocess");
            Assert.Contains("Settlement entries of file 8031 regenerated", w.Text);
            w.Post("ButtonSubmitForApproval");
            // Reprocessing fails while the entries are Submitted. Approval then marks them
            // Approved and writes three GL rows.
            w.Post("btnReprocess");
            Assert.Contains("Failed to Complete Requeset.", w.Text);
            w.Post("bttn_Approve");
            Assert.Equal("Approved", CsFiles.Status(8031));
            Assert.Equal(3L, Db.Scalar("select count(*) from gl_posting_entries where ch_type = 9 and recon_ref = '8031' and account <> settle_acct"));
        }
        finally { CsFiles.Drop(8031); }
    }

    [Fact]
    public void Mistakes_AndReports()
    {
        var w = Search("");
        Assert.Contains("Please Choose the date", w.Text);
        w = Search("12-01-2024");
        Assert.Contains("Files not loaded", w.Text);
        // The report buttons work with the date posted alongside, even after a search that found
        // no files.
        w.Post("btnGenDtlReport", new() { ["txtDate"] = "09-03-2025" });
        Assert.Contains("window.open('../Reports/Default.aspx?rpt=1001&p1=20250309&p2=1&p3=','Report')", w.Html);
        w.Post("btnGenSumReport");
        Assert.Contains("rpt=1003&p1=20250309'", w.Html);
    }
}

public class CSBillingTests
{
    /// <summary>
    /// The subquery reads channels_process_log, so that table is emptied only after every table
    /// keyed by its file numbers. Bill records and the file log are found by date instead.
    /// </summary>
    private static void Drop(string date)
    {
        string files = $"(select file_number from channels_process_log where file_date = '{date}')";
        Db.Exec($"delete from sama_settl_entries where file_number in {files}; delete from cs_settl_trans where file_number in {files}; " +
                $"delete from cs_settl_files where file_number in {files}; delete from cs_visa_bill_totals where file_number in {files}; " +
                $"delete from cardschemes_tran_visaqbrk where file_number in {files}; delete from cs_bill_records where file_date = '{date}'; " +
                $"delete from channels_process_log where file_date = '{date}'; delete from file_process_log where file_id = '{date}'");
    }

    private static WebForm Open(string scheme, string date)
    {
        var b = WebForm.LoggedIn();
        b.Get("Business/CSBilling.aspx");
        // The scheme is chosen through its own postback first, and then the date is searched.
        b.Event("ddlCScheme", "", new() { ["ddlCScheme"] = scheme });
        b.Post("btnSearch", new() { ["txtDate"] = date });
        return b;
    }

    [Fact]
    public void PickSchemeAndSearch_ThenSettlementReportEntriesAndReset()
    {
        var w = WebForm.LoggedIn();
        w.Get("Business/CSBilling.aspx");
        w.Post("btnSearch");
        Assert.Contains("Please Choose a Card Scheme", w.Text);
        // Choosing the scheme fills txtfilentype with the file prefix and asks for a date.
        w.Event("ddlCScheme", "", new() { ["ddlCScheme"] = "VISA BILL MONTHLY" });
        Assert.Contains("Please Choose the Date", w.Text);
        Assert.Equal("VISA_BILL_M", w.Value("txtfilentype"));
        w.Post("btnSearch", new() { ["txtDate"] = "01-02-2025" });
        Assert.Contains("VISA_BILL_M_250201.csv 01-02-2025 4 Successful", w.Text);
        w.Post("btn_summary");
        Assert.Contains("GOLD 300.00 500.00 800.00", w.Text);
        // 1,450.00 × 3.75 = 5,437.50, the SAR billing amount checked below.
        Assert.Contains("Net Total USD: 1,450.00", w.Text);
        Assert.Contains("GOLD 1,125.00 1,875.00 3,000.00", w.Text);   // at the USD rate 3.75
        Assert.Contains("Billing Amount (SAR): 5,437.50", w.Text);
        // r$1 opens the report for the second SAR row, GOLD.
        w.Event("GV_Settlements_SAR", "r$1");
        Assert.Contains("window.open('../Reports/Default.aspx?rpt=1013&p1=250201&p2=7010&p3=GOLD','Report')", w.Html);
        w.Post("btn_details");
        // Both the details and the generate buttons open the settlement page for the same scheme
        // and date.
        Assert.Contains("window.open('SettlSearch.aspx?cs=VISA_BILL_M&fdate=250201','Redirect')", w.Html);
        w.Post("btnGenerate");
        Assert.Contains("window.open('SettlSearch.aspx?cs=VISA_BILL_M&fdate=250201','Redirect')", w.Html);
        w.Post("btnReset");
        Assert.DoesNotContain("VISA_BILL_M_250201.csv", w.Text);
        Assert.Equal("", w.Value("txtDate"));
    }

    [Fact]
    public void UploadMonthly_LoadsTheBillingLines_AndRefusesWrongFiles()
    {
        Drop("240301");
        try
        {
            var b = Open("VISA BILL MONTHLY", "01-03-2024");
            Assert.Contains("Choose File:", b.Text);
            b.Post("btnUpload");
            Assert.Contains("Please Choose a File", b.Text);
            b.Post("btnUpload", null, ("FileUpload1", "bill.2024.csv", "x"));
            Assert.Contains("Uploaded file has more than one extension. Please check the file and upload again", b.Text);
            b.Post("btnUpload", null, ("FileUpload1", "bill.txt", "x"));
            Assert.Contains("Invalid File. Please upload a File with extension csv / xls", b.Text);
            // The second line has a non-numeric amount, so the whole file is refused; the next
            // name brings a valid file of three lines.
            b.Post("btnUpload", null, ("FileUpload1", "VISA_BILL_M_240301_v1.csv", "CARD_TYPE,DESCRIPTION,USD_AMOUNT\nCLASSIC,ATM CASH FEE,abc\n"));
            Assert.Contains("VISA_BILL_M_240301_v1.csv line 2: card type, description and USD amount expected", b.Text);
            b.Post("btnUpload", null, ("FileUpload1", "VISA_BILL_M_240301_v2.csv",       // the refused file is not read again
                "CARD_TYPE,DESCRIPTION,USD_AMOUNT\nCLASSIC,ATM CASH FEE,10.00\nGOLD,POS MERCHANT FEE,20.00\nGOLD,MEMBERSHIP FEE,5.00\n"));
            Assert.Contains("Process Completed Successfully!!", b.Text);
            Assert.Contains("VISA_BILL_M_240301_v2.csv 01-03-2024 3 Successful", b.Text);
            // Channels come from the descriptions: ATM CASH FEE gives ATM and POS MERCHANT FEE
            // gives POS. MEMBERSHIP FEE matches no key and gives GENERAL.
            Assert.Equal("ATM,GENERAL,POS", Db.Scalar("select string_agg(channel, ',' order by channel) from cs_bill_records where file_date = '240301'"));
            Assert.Equal("5", Db.Scalar("select status from cs_settl_files where product_id = 20 and file_date = '240301'"));
        }
        finally { Drop("240301"); }
    }

    [Fact]
    public void Quarterly_BreakdownUpload_AndProcess_MustMatchTheQuarterlyTotals()
    {
        Drop("240331");
        try
        {
            var b = Open("VISA BILL QUARD", "31-03-2024");
            // The quarterly totals file comes first (ATM 50.00, POS 70.00), and a new search then
            // asks for the breakdown file.
            b.Post("btnUpload", null, ("FileUpload1", "VISA_BILL_Q_240331.csv", "DESCRIPTION,USD_AMOUNT\nATM CASH FEES,50.00\nPOS MERCHANT FEES,70.00\n"));
            Assert.Contains("Process Completed Successfully!!", b.Text);
            b.Post("btnSearch");
            Assert.Contains("Choose Breakdown File:", b.Text);
            // Breakdown rows: CLASSIC has 30.00 ATM and 40.00 POS, and GOLD has 20.00 and 30.00.
            // The quoted ' 30.00 ' is read as 30.00 and '-' as 0.00.
            b.Post("btnUpload", null, ("FileUpload1", "VISA_BILL_QB_240331.csv",
                "CARD TYPE,DESCRIPTION,ATM,POS,GENERAL,OTHER,TOTAL\nCLASSIC,Q1,\" 30.00 \",40.00,-,-,70.00\nGOLD,Q1,20.00,30.00,-,-,50.00\n"));
            Assert.Contains("CLASSIC Q1 30.00 40.00 0.00 0.00 70.00", b.Text);
            // Raising the POS total to 71 makes the breakdown's 40.00 + 30.00 = 70.00 disagree, so
            // processing is refused until the total is set back to 70.
            Db.Exec("update cs_visa_bill_totals set usd_amount = 71 where channel = 'POS' and file_number in (select file_number from channels_process_log where file_id = 'VISA_BILL_Q_240331')");
            b.Post("btnProcess");
            Assert.Contains("Breakdown POS total 70.00 does not match the quarterly file 71.00", b.Text);
            Db.Exec("update cs_visa_bill_totals set usd_amount = 70 where channel = 'POS' and file_number in (select file_number from channels_process_log where file_id = 'VISA_BILL_Q_240331')");
            b.Post("btnProcess");
            Assert.Contains("Quartely Net Settlement SAR Amount", b.Text);
            Assert.Contains("GOLD 20.00 30.00 50.00", b.Text);
            // 50.00 ATM plus 70.00 POS gives the net of 120.00.
            Assert.Contains("Net Total USD: 120.00", b.Text);
            b.Post("btn_breakdown");
            Assert.Contains("Quarterly Breakdown", b.Text);
            Assert.DoesNotContain("Net Total USD", b.Text);
        }
        finally { Drop("240331"); }
    }

    [Fact]
    public void McBilling_Upload_ThenItsSettlementEntries()
    {
        Drop("240305");
        try
        {
            var b = Open("MC BILL", "05-03-2024");
            b.Post("btnUpload", null, ("FileUpload1", "MC_BILL_240305.csv", "CARD_TYPE,DESCRIPTION,USD_AMOUNT\nSTANDARD,ATM CASH FEE,40.00\nSTANDARD,POS MERCHANT FEE,60.00\n"));
            Assert.Contains("MC_BILL_240305.csv 05-03-2024 2 Successful", b.Text);
            b.Post("btn_details");
            Assert.Contains("window.open('SettlSearch.aspx?cs=MC_BILL&fdate=240305','Redirect')", b.Html);
            var w = WebForm.LoggedIn();
            w.Get("Business/SettlSearch.aspx?cs=MC_BILL&fdate=240305");
            Assert.Contains("MasterCard Settlements", w.Text);
            Assert.Contains("Successful", w.Text);
            Assert.Contains("MasterCard Billing Payable", w.Text);
            // 40.00 + 60.00 = 100.00 USD, which at 3.75 gives 375.00 on both sides.
            Assert.Contains("Total 375.00 375.00", w.Text);
        }
        finally { Drop("240305"); }
    }
}

public class UpdateVisaBillingTests
{
    [Fact]
    public void SearchKeys_ThenEdit_SavesThem()
    {
        var w = WebForm.LoggedIn();
        w.Get("Business/UpdateVisaBilling.aspx");
        // Searching channel ATM for 'cash' finds one monthly and one quarterly key row and no
        // merchant rows.
        w.Post("ButtonSearch", new() { ["ddlchname"] = "ATM", ["txtchkeys"] = "cash" });
        Assert.Contains("M ATM ATM,CASH Edit", w.Text);
        Assert.Contains("Q ATM ATM,CASH Edit", w.Text);
        Assert.DoesNotContain("MERCHANT", w.Text);
        w.Event("GridView1", "u$1");
        // u$1 edits the quarterly row, id 4.
        Assert.Equal("4", w.Value("txtUpdateChannelCode"));
        Assert.Equal("Q", w.Value("txtUpdateBillType"));
        try
        {
            // Keys entered in lower case are stored in upper case, with updated_by set. The
            // finally block restores the keys and clears the audit columns.
            w.Post("btnSave", new() { ["txtUpdatechkeys"] = "atm,cash,withdrawal" });
            Assert.Contains("Successfully Updated", w.Text);
            Assert.Contains("Q ATM ATM,CASH,WITHDRAWAL Edit", w.Text);
            Assert.Equal("ATM,CASH,WITHDRAWAL", Db.Scalar("select channel_keys from vb_chnl_keys where id = 4"));
            Assert.Equal(1m, Db.Scalar("select updated_by from vb_chnl_keys where id = 4"));

            w.Event("GridView1", "u$1");
            // Empty keys, and a bill type other than M or Q, are each refused with their own
            // message.
            w.Post("btnSave", new() { ["txtUpdatechkeys"] = "", ["txtUpdateBillType"] = "Q" });
            Assert.Contains("Enter the channel keys", w.Text);
            w.Event("GridView1", "u$1");
            w.Post("btnSave", new() { ["txtUpdatechkeys"] = "ATM", ["txtUpdateBillType"] = "X" });
            Assert.Contains("Bill type must be M or Q", w.Text);
        }
        finally { Db.Exec("update vb_chnl_keys set channel_keys = 'ATM,CASH', updated_by = null, updated_on = null where id = 4"); }
    }

    [Fact]
    public void ChannelKeys_PutTheBillingLinesIntoTheirChannels()
    {
        // bill_channel maps a description to a channel through the keys of the bill type, and a
        // description that matches no key falls to GENERAL. Adding ANNUAL to row 1's keys moves
        // ANNUAL FEE to ATM.
        Assert.Equal("POS", Db.Scalar("select cs_loader.bill_channel('M', 'ECOM MERCHANT ASSESSMENT')"));
        Assert.Equal("GENERAL", Db.Scalar("select cs_loader.bill_channel('M', 'ANNUAL FEE')"));
        Db.Exec("update vb_chnl_keys set channel_keys = 'ATM,CASH,ANNUAL' where id = 1");
        try { Assert.Equal("ATM", Db.Scalar("select cs_loader.bill_channel('M', 'ANNUAL FEE')")); }
        finally { Db.Exec("update vb_chnl_keys set channel_keys = 'ATM,CASH' where id = 1"); }
    }
}
