/*
 * Tests the checker's actions on manual replenishment GL entries. Each test inserts rows through
 * Entry, finds them with Search, opens row 0 with a GridView1 command and checks the message and
 * the stored rec_status. From the assertions, 001 entries are auto-entered, 007 pre-approved, 002
 * approved, 003 rejected and 004 ignored, and only 007 entries may be approved or rejected.
 * Cleanup removes every row dated on or after the tests' first replenishment date, both before and
 * after the tests that insert.
 */
using Xunit;

namespace ReconSS.Tests;

// Business/ManualGLEntry.aspx: the checker's page of the manual (BaNCS) GL entries of replenishments.
public class ManualGLEntryTests
{
    const string P = "ctl00$ContentPlaceHolder1$";

    /// <summary>
    /// All columns but ATM number, type, date and status are fixed; the closing balance 95000 is
    /// what the opened form shows.
    /// </summary>
    static void Entry(string atm, string type, string date, string status) => Db.Exec($@"insert into banc_atm_repl_data (atm_no,
        atm_type, repl_date, repl_time, spot_time, repl_cur, gl_account, opening_balance, closing_balance, rec_status, created_by)
        values ('{atm}', '{type}', '{date}', '093000', '094500', 682, '1060000402', 1000, 95000, '{status}', 1)");

    static void Cleanup() => Db.Exec("delete from banc_atm_repl_data where repl_date >= '2025-06-01'");

    // Searches by date and status (and opens nothing).
    static WebForm Search(string date, string status, string type = "")
    {
        var w = WebForm.LoggedIn();
        w.Get("Business/ManualGLEntry.aspx");
        // The date box sits inside the dtSearchReplDate control, so it is posted under its full
        // unique name.
        w.Post("btnSearch", new() { [P + "dtSearchReplDate$txtDate"] = date, ["ddlRecordStatus"] = status, ["ddlSearchRecordType"] = type });
        return w;
    }

    [Fact]
    public void Load_ListsThePreApprovedEntries_AndTheSearchNeedsADate()
    {
        var w = WebForm.LoggedIn();
        w.Get("Business/ManualGLEntry.aspx");
        // On first load the grid lists pre-approved entries and not auto-entered ones.
        Assert.Contains("Pre-Approved 1030000401", w.Text);
        Assert.DoesNotContain("Auto-Entered 1060000402", w.Text);
        w.Post("btnSearch");
        Assert.Contains("Please enter Replenishment Date", w.Text);
        w.Post("btnSearch", new() { [P + "dtSearchReplDate$txtDate"] = "08-04-2024", ["ddlRecordStatus"] = "001", ["ddlSearchRecordType"] = "030", ["txtATMNo"] = "0402" });
        Assert.Contains("Auto-Entered 1060000402", w.Text);
        // Only text after the grid's "GL Account" header is checked, so labels elsewhere on the
        // page do not count.
        Assert.DoesNotContain("Pre-Approved", w.Text.Substring(w.Text.IndexOf("GL Account")));
    }

    [Fact]
    public void Approve_ADepositEntry_ThenTheLinkOpensTheCashReconSummaryOfItsDateAndType()
    {
        Cleanup();
        Entry("0402", "030", "2025-06-01", "007");
        var w = Search("01-06-2025", "007");
        w.Event("GridView1", "a$0");
        // Opening the row fills the form; ATM 0402 shows as terminal RSS00402.
        Assert.Equal("RSS00402", w.Value("txtTerminalID"));
        Assert.Equal("95000", w.Value("txtClosingBalance"));
        // The dropdown's current value is read through Fields, keyed by the full name that Name
        // returns.
        Assert.Equal("030", w.Fields()[w.Name("ddlReplType")]);
        w.Post("btnApprove");
        Assert.Contains("Approved Successful", w.Text);
        Assert.Equal(1L, Db.Scalar("select count(*) from banc_atm_repl_data where repl_date = '2025-06-01' and rec_status = '002' and checked_by = 1"));
        w.Event("lnkAtmCashReconSummary");
        // The link redirects with the replenishment date as six digits in year-month-day order,
        // plus the ATM type.
        Assert.EndsWith("ATMCashReconS.aspx?repl_date=250601&atm_type=030", w.Url.PathAndQuery);
        Cleanup();
    }

    [Fact]
    public void Approve_IsRefusedForAutoEnteredApprovedAndRejectedEntries()
    {
        Cleanup();
        Entry("0402", "030", "2025-06-02", "001");
        Entry("0402", "030", "2025-06-02", "002");
        Entry("0402", "030", "2025-06-02", "003");
        var w = Search("02-06-2025", "001");
        w.Event("GridView1", "a$0");
        Assert.Contains("Only Pre-Approved Entry can be Approved", w.Text);
        w = Search("02-06-2025", "002");
        w.Event("GridView1", "a$0");
        Assert.Contains("Already Approved", w.Text);
        w = Search("02-06-2025", "003");
        w.Event("GridView1", "a$0");
        Assert.Contains("Rejected Entry can't be Approved", w.Text);
        // A refused approve leaves the form closed, so the terminal field is absent.
        Assert.Null(w.Value("txtTerminalID"));
        Cleanup();
    }

    [Fact]
    public void Reject_OnlyAPreApprovedEntry_AndIgnore_AnAutoEnteredOne()
    {
        Cleanup();
        Entry("0401", "009", "2025-06-03", "007");
        Entry("0402", "030", "2025-06-03", "001");
        var w = Search("03-06-2025", "001");
        w.Event("GridView1", "d$0");
        Assert.Contains("Only Pre-Approved Entry can be Rejected", w.Text);
        // i$0 ignores the auto-entered entry that reject refused, moving it to 004.
        w.Event("GridView1", "i$0");
        Assert.Contains("Ignored Successful", w.Text);
        w = Search("03-06-2025", "007");
        w.Event("GridView1", "d$0");
        Assert.Contains("Rejected Successful", w.Text);
        Assert.Equal("003", Db.Scalar("select rec_status from banc_atm_repl_data where repl_date = '2025-06-03' and atm_no = '0401'"));
        Assert.Equal("004", Db.Scalar("select rec_status from banc_atm_repl_data where repl_date = '2025-06-03' and atm_no = '0402'"));
        Cleanup();
    }

    [Fact]
    public void AutocompleteAndCancel()
    {
        var w = WebForm.LoggedIn();
        // The __acx query calls the page's autocomplete for ATM numbers starting with 04, at most
        // 10, and the response body is a JSON array.
        w.Get("Business/ManualGLEntry.aspx?__acx=" + Uri.EscapeDataString(P + "AutoCompleteExtender1") + "&prefixText=04&count=10");
        Assert.Equal("[\"0401\",\"0402\"]", w.Html);
        w.Get("Business/ManualGLEntry.aspx");
        // Without a search the grid already lists an entry, so row 0 can be opened.
        w.Event("GridView1", "a$0");
        Assert.NotNull(w.Value("txtTerminalID"));
        w.Post("btnCancel");
        // Cancel closes the form, so the terminal field disappears.
        Assert.Null(w.Value("txtTerminalID"));
    }
}
