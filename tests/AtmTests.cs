/*
 * Drives the ATM group page as a logged-in user and checks both the grid it renders and the
 * maker_checker rows that each request writes. The constructor inserts group 9001, and Dispose
 * removes it together with every request for it, so each test starts from the same state. Grid
 * finds a row's HTML and its position, so that commands such as e$, d$ and vm$ reach the right
 * row. Adds, edits and deletes are queued as chg_type 0, 1 and 2.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace ReconSS.Tests;

// Business/ATM.aspx: ATM groups, changed through maker-checker.
public class AtmTests : IDisposable
{
    const string Sent = "Your request has been sent to Checker user for Approval";

    public AtmTests()
    {
        // Cleanup runs first so that rows left by an aborted run cannot clash with gid 9001.
        // Cassettes 682/50 and 840/100 appear in the grid as SAR 50 and USD 100.
        Cleanup();
        Db.Exec("insert into atm_group_tbl (gid, group_name, cass1_curr, cass1_value, cass2_curr, cass2_value) values (9001, 'T4 Group', 682, 50, 840, 100)");
    }

    public void Dispose() => Cleanup();

    static void Cleanup()
    {
        // Added groups have no gid yet, so their requests are found by a new_value that starts
        // with 'T4 '.
        Db.Exec("delete from maker_checker where changed_rec_id = '9001' or new_value like 'T4 %'");
        Db.Exec("delete from atm_group_tbl where gid = 9001");
    }

    static WebForm Open()
    {
        var w = WebForm.LoggedIn();
        w.Get("Business/ATM.aspx");
        return w;
    }

    [Fact]
    public void ListsGroups_PendingRowOnlyOffersItsRequest()
    {
        // A pending group (app_status 0) must offer only the view-request command, while a seeded
        // group still offers edit.
        Db.Exec("update atm_group_tbl set app_status = 0 where gid = 9001");
        var w = Open();
        Assert.Contains("T4 Group SAR 50 USD 100", w.Text);
        var row = Grid.Row(w, "T4 Group");
        Assert.Contains("vm$", row);
        Assert.DoesNotContain("e$", row);
        Assert.DoesNotContain("d$", row);
        Assert.Contains("e$", Grid.Row(w, "SAR Standard"));
    }

    [Fact]
    public void RequestNewGroup_WritesFourteenRowsUnderOneChangeId()
    {
        var w = Open();
        w.Post("btnAdd");
        w.Post("btnSave", new() { ["txtName"] = "T4 New", ["ddlCass1"] = "682", ["txtCass1Value"] = "100", ["ddlCass2"] = "840", ["txtCass2Value"] = "100" });
        Assert.Contains(Sent, w.Text);
        var chg = Db.Scalar("select chg_id from maker_checker where new_value = 'T4 New'");
        Assert.Equal(14L, Db.Scalar($"select count(*) from maker_checker where chg_id = {chg} and chg_type = 0 and chg_status = 0 and table_name = 'atm_group_tbl' and page_id = 14"));
        // Currency columns keep the currency name in new_value and its numeric code in new_number.
        Assert.Equal(840m, Db.Scalar($"select new_number from maker_checker where chg_id = {chg} and column_name = 'CASS2_CURR' and new_value = 'USD'"));
        Db.Exec($"delete from maker_checker where chg_id = {chg}");
    }

    [Fact]
    public void RequestEdit_OneRowPerChangedField_AndMarksGroupPending()
    {
        var w = Open();
        w.Event("GridView1", "e$" + Grid.Index(w, "T4 Group"));
        Assert.Equal("T4 Group", w.Value("txtName"));
        // Two changed fields give two chg_type 1 rows, each holding the old and the new value, and
        // the group itself turns pending.
        w.Post("btnSave", new() { ["txtCass1Value"] = "500", ["ddlCass2"] = "682" });
        Assert.Contains(Sent, w.Text);
        Assert.Equal(2L, Db.Scalar("select count(*) from maker_checker where changed_rec_id = '9001' and chg_type = 1"));
        Assert.Equal("50>500", Db.Scalar("select old_value || '>' || new_value from maker_checker where changed_rec_id = '9001' and column_name = 'CASS1_VALUE'"));
        Assert.Equal("USD>SAR 840>682", Db.Scalar("select old_value || '>' || new_value || ' ' || old_number || '>' || new_number from maker_checker where changed_rec_id = '9001' and column_name = 'CASS2_CURR'"));
        Assert.Equal(0m, Db.Scalar("select app_status from atm_group_tbl where gid = 9001"));
    }

    [Fact]
    public void EditWithNothingChanged_MakesNoRequest()
    {
        var w = Open();
        w.Event("GridView1", "e$" + Grid.Index(w, "T4 Group"));
        w.Post("btnSave");
        Assert.DoesNotContain(Sent, w.Text);
        Assert.Equal(0L, Db.Scalar("select count(*) from maker_checker where changed_rec_id = '9001'"));
    }

    [Fact]
    public void RequestDelete_AfterConfirmation()
    {
        var w = Open();
        w.Event("GridView1", "d$" + Grid.Index(w, "T4 Group"));
        Assert.Contains("Are you sure", w.Text);
        // The request is written only after the confirmation's OK button is posted.
        w.Post("btn_conf_ok");
        Assert.Contains(Sent, w.Text);
        Assert.Equal("GID 9001", Db.Scalar("select column_name || ' ' || old_value from maker_checker where changed_rec_id = '9001' and chg_type = 2"));
    }

    [Fact]
    public void ViewPendingChange_OpensCheckerWithLatestChangeId()
    {
        Db.Exec("update atm_group_tbl set app_status = 0 where gid = 9001");
        // 90002 is both the higher id and the only one with chg_status 0, and the view command
        // must open that one.
        Db.Exec("insert into maker_checker (chg_id, chg_type, table_name, column_name, changed_rec_id, chg_status) values (90001, 1, 'atm_group_tbl', 'CASS1_VALUE', '9001', 1), (90002, 1, 'atm_group_tbl', 'CASS1_VALUE', '9001', 0)");
        var w = Open();
        w.Event("GridView1", "vm$" + Grid.Index(w, "T4 Group"));
        Assert.EndsWith("Business/Checker.aspx?chgId=90002", w.Url.PathAndQuery);
    }
}

// Rows of the grids on the page, as rendered.
public static class Grid
{
    public static string[] Rows(WebForm w, string grid = "GridView1")
    {
        // The id only has to contain the grid name, since ASP.NET prefixes client ids. Singleline
        // lets .*? span lines, and the lazy match ends at the first closing table tag.
        var table = Regex.Match(w.Html, "<table[^>]*id=\"[^\"]*" + grid + "\".*?</table>", RegexOptions.Singleline).Value;
        // Skip(1) drops the header row, so index 0 is the first data row, which is the row
        // argument that e$, d$ and vm$ expect in these tests.
        return Regex.Matches(table, "<tr.*?</tr>", RegexOptions.Singleline).Select(m => m.Value).Skip(1).ToArray();
    }

    /// <summary>
    /// The whole cell text between tags is matched, so 'T4' alone would not find 'T4 Group'. No
    /// match gives -1, and Row then throws.
    /// </summary>
    public static int Index(WebForm w, string text, string grid = "GridView1") =>
        Array.FindIndex(Rows(w, grid), r => r.Contains(">" + text + "<"));

    public static string Row(WebForm w, string text, string grid = "GridView1") => Rows(w, grid)[Index(w, text, grid)];
}
