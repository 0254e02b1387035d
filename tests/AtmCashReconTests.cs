/*
 * Drives the ATM cash reconciliation search page as a logged-in user and checks its summary grids,
 * the ATM list behind each summary row, and the popup links those lists open, against the
 * database's replenishments of 10-03-2024. Search posts the date and record type. Grid events then
 * pick rows by their command and index, and Popup reads the opened address out of the page. Tests
 * that change atm_repl_details undo the change in a finally block, so the other tests see the same
 * rows.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace ReconSS.Tests;

// Business/ATMCashReconS.aspx: the replenishments of a day by match, overage and EJ/GL status, and their ATMs.
public class AtmCashReconTests
{
    /// <summary>
    /// The type defaults to empty, which gives the summaries over every record type, as the first
    /// test reads them; the date is posted as dd-MM-yyyy.
    /// </summary>
    static WebForm Search(string type = "")
    {
        var w = WebForm.LoggedIn();
        w.Get("Business/ATMCashReconS.aspx");
        w.Post("Button1", new() { ["txtDate"] = "10-03-2024", ["ddlRecordType"] = type });
        return w;
    }

    /// <summary>
    /// Returns the first quoted argument of the first window.open call in the HTML, or an empty
    /// string when there is none, since a failed Regex match gives empty group values.
    /// </summary>
    static string Popup(WebForm w) => Regex.Match(w.Html, @"window\.open\('([^']*)'").Groups[1].Value;

    [Fact]
    public void Search_ShowsTheThreeSummaries()
    {
        var w = Search();
        // The page text runs the rows of a grid together, so one Contains checks each row's label,
        // count, amounts and View link for several rows at once.
        Assert.Contains("Matched 2 400000 237000 248000 View Unmatched 2 550000 161500 388500", w.Text);
        Assert.Contains("Balanced 2 400000 237000 248000 View Overage 1 300000 101500 198000 View Shortage 1", w.Text);
        // The active ATM count is read from atm_data_table rather than fixed, so the check follows
        // whatever ATMs are active.
        var active = Db.Scalar("select count(*) from atm_data_table where status = 1");
        Assert.Contains($"Active ATMs {active} View Select Replenished ATMs 4 View Select EJ Available, GL Missing 1", w.Text);
        // Type 030 narrows the search to one matched replenishment, and the Unmatched row
        // disappears altogether rather than showing zero.
        w = Search("030");
        Assert.Contains("Matched 1 0 85000 0", w.Text);
        Assert.DoesNotContain("Unmatched", w.Text);
    }

    [Fact]
    public void ChangingTheRecordType_HidesTheResults()
    {
        var w = Search();
        // Posting a new record type without searching again clears the results, so the By Match
        // Status heading is gone.
        w.Event("ddlRecordType", "", new() { ["ddlRecordType"] = "009" });
        Assert.DoesNotContain("By Match Status", w.Text);
    }

    [Fact]
    public void OpenedFromManualGLEntry_SelectsTheTypeAndSearches()
    {
        var w = WebForm.LoggedIn();
        // The query string gives the date as yyMMdd (240310 becomes 10-03-2024) and the type. The
        // page selects both and searches without a button press, and the active ATM count is of
        // that type only.
        w.Get("Business/ATMCashReconS.aspx?repl_date=240310&atm_type=030");
        Assert.Equal("10-03-2024", w.Value("txtDate"));
        Assert.Contains("<option selected=\"selected\" value=\"030\">Deposit</option>", w.Html);
        Assert.Contains("Matched 1 0 85000 0", w.Text);
        Assert.Contains($"Active ATMs {Db.Scalar("select count(*) from atm_data_table where status = 1 and type_code = '030'")}", w.Text);
        w.Get("Business/ATMCashReconS.aspx?repl_date=240310&atm_type=009");
        Assert.Contains("<option selected=\"selected\" value=\"009\">Dispense</option>", w.Html);
        // With type 009 selected, the list still offers the all option.
        Assert.Contains(">------ All ------<", w.Html);
        Assert.Contains($"Active ATMs {Db.Scalar("select count(*) from atm_data_table where status = 1 and type_code = '009'")}", w.Text);
    }

    [Fact]
    public void MatchRow_ListsItsAtms_AndOpensRepl1()
    {
        var w = Search();
        // v$1 is the View of the second match row, Unmatched, whose list shows RSS00102 with its
        // previous and current replenishment dates, times and amount.
        w.Event("GridView1", "v$1");
        Assert.Contains("RSS00102 Dispense 08-03-2024 1100 10-03-2024 1130 198000 Unmatched / Overage", w.Text);
        Assert.Contains("RSS00301", w.Text);
        w.Event("GridView2", "v$0");
        // The Repl_1 address carries the ATM number without its RSS00 prefix (RSS00102 gives
        // 0102), and both replenishments as dd-MM-yyyy plus HHmm.
        Assert.Equal("Repl_1.aspx?atmno=0102&pReplDate=08-03-2024&pReplTime=1100&ReplDate=10-03-2024&ReplTime=1130", Popup(w));
    }

    [Fact]
    public void OverageRow_ListsItsAtms()
    {
        var w = Search();
        // The list is limited to the chosen row's status, so RSS00102, an ATM of another status,
        // must not appear.
        w.Event("GridView3", "v$2");
        Assert.Contains("RSS00301 Dispense", w.Text);
        Assert.DoesNotContain("RSS00102 Dispense", w.Text);
    }

    [Fact]
    public void GlRows_ListTheirAtmsUnderTheirTitles()
    {
        var w = Search();
        (string, string, string)[] lists = {
            ("0", "Active ATM List", "RSS00201 Deposit"), ("1", "Replenished ATM List", "RSS00201 Deposit"),
            ("2", "EJ Availabe, GL Missing ATM List", "RSS00102"), ("3", "EJ Missing, GL Available ATM List", "RSS00301"),
            ("4", "GL MANUAL ENTRY IS APPROVED ATM List", "RSS00301") };
        // Each gvGL row index opens a list under its own title, and one ATM known to be in that
        // list is checked.
        foreach (var (row, title, atm) in lists)
        {
            w.Event("gvGL", "v$" + row);
            Assert.Contains(title, w.Text);
            Assert.Contains(atm, w.Text);
        }
        // Checked only after the last list, the approved manual GL entries.
        Assert.DoesNotContain("RSS00101", w.Text);
    }

    [Fact]
    public void DepositAtm_WithGlAvailableStatus_OpensRepl2WithBalances()
    {
        // Setting ej_flag to N moves the deposit ATM RSS00201 into the EJ Missing, GL Available
        // list (row 3). Its link then goes to Repl_2 with status 4, type, currency and balances;
        // the finally block puts Y back.
        Db.Exec("update atm_repl_details set ej_flag = 'N' where terminal_id = 'RSS00201'");
        try
        {
            var w = Search();
            w.Event("gvGL", "v$3");
            // Grid.Index finds the row holding RSS00201, so the check does not rely on the list's
            // order.
            w.Event("GridView2", "v$" + Grid.Index(w, "RSS00201", "GridView2"));
            Assert.Equal("Repl_2.aspx?atmno=0201&pReplDate=09-03-2024&pReplTime=1300&ReplDate=10-03-2024&ReplTime=1400&status=4&type=Deposit&replCurrency=SAR&openingBalance=0&closingBalance=85000", Popup(w));
        }
        finally { Db.Exec("update atm_repl_details set ej_flag = 'Y' where terminal_id = 'RSS00201'"); }
    }

    [Fact]
    public void AtmListPages()
    {
        // Eleven replenishments, PG4000 to PG4010, on 11-03-2024 fill more than one list page. The
        // first page shows PG4009 but not PG4010, and page 2 the reverse.
        for (int i = 0; i < 11; i++)
            Db.Exec($"insert into atm_repl_details (terminal_id, record_type, repl_date, record_status, recon_status) values ('PG40{i:00}', '009', '2024-03-11', '1', '1')");
        try
        {
            var w = WebForm.LoggedIn();
            w.Get("Business/ATMCashReconS.aspx");
            w.Post("Button1", new() { ["txtDate"] = "11-03-2024" });
            w.Event("GridView1", "v$0");
            Assert.Contains("PG4009", w.Text);
            Assert.DoesNotContain("PG4010", w.Text);
            w.Event("ddlPages", "", new() { ["ddlPages"] = "2" });
            Assert.Contains("PG4010", w.Text);
            Assert.DoesNotContain("PG4009", w.Text);
        }
        finally { Db.Exec("delete from atm_repl_details where terminal_id like 'PG40%'"); }
    }

    [Fact]
    public void SelectingAGlRow_HighlightsIt()
    {
        var w = Search();
        // Select$2 is the grid's select command. The pattern looks for the row whose first cell
        // links Select$2 and whose style carries the highlight colour #A1DCF2.
        w.Event("gvGL", "Select$2");
        Assert.Matches("<tr[^>]*background-color:#A1DCF2[^>]*>\\s*<td><a[^>]*Select\\$2", w.Html);
    }
}
