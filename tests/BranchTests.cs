/*
 * Exercises branch search, paging, add, edit and delete through logged-in page sessions, and
 * checks the rendered text and the branch_info rows behind it. xUnit builds a new instance for
 * each test, so the constructor and Dispose run Cleanup around every test. Search gives each test
 * a fresh session that already shows search results, and the test then drives it with further
 * posts and grid events.
 */
using Xunit;

namespace ReconSS.Tests;

// Business/ManageBranch.aspx: search, add, edit and delete branches.
public class BranchTests : IDisposable
{
    public BranchTests() => Cleanup();
    public void Dispose() => Cleanup();
    /// <summary>
    /// Covers the codes the add, edit and delete tests insert, so a row left by an aborted run
    /// cannot trigger "already exists" or throw off a count.
    /// </summary>
    static void Cleanup() => Db.Exec("delete from branch_info where branch_code in ('9401', '9402', '0940')");

    static WebForm Search(string code)
    {
        var w = WebForm.LoggedIn();
        w.Get("Business/ManageBranch.aspx");
        w.Post("Button1", new() { ["txtBranchCode"] = code });
        return w;
    }

    [Fact]
    public void Search_ByCodeOrAll()
    {
        var w = Search("");
        Assert.Contains("101 Riyadh Main", w.Text);
        Assert.Contains("103 Dammam King Fahad", w.Text);
        w = Search("102");
        Assert.Contains("102 Jeddah Corniche", w.Text);
        Assert.DoesNotContain("Riyadh Main", w.Text);
    }

    [Fact]
    public void Paging_ShowsTheNextPage()
    {
        // {i:00} pads to two digits, giving codes 9500 to 9511 named Paging 0 to Paging 11. The
        // assertions expect the first page to stop at Paging 9 and page 2 to hold Paging 11.
        for (int i = 0; i < 12; i++) Db.Exec($"insert into branch_info (branch_code, en_branch) values ('95{i:00}', 'Paging {i}')");
        try
        {
            var w = Search("95");
            Assert.Contains("Paging 9", w.Text);
            Assert.DoesNotContain("Paging 10", w.Text);
            w.Event("ddlPages", "", new() { ["ddlPages"] = "2" });
            Assert.Contains("Paging 11", w.Text);
            Assert.DoesNotContain("Paging 9 ", w.Text);
        }
        finally { Db.Exec("delete from branch_info where branch_code like '95__'"); }
    }

    [Fact]
    public void Add_SavesTheBranch()
    {
        var w = Search("");
        w.Post("btnAdd");
        w.Post("btnSearch", new() { ["txtBranchCode1"] = "9401", ["txtEnBranch"] = "Khobar Corniche", ["txtARBranch"] = "الخبر" });
        Assert.Contains("Branch Saved", w.Text);
        Assert.Equal("Khobar Corniche الخبر", Db.Scalar("select en_branch || ' ' || ar_branch from branch_info where branch_code = '9401'"));
    }

    [Fact]
    public void Add_ExistingCode_ShowsTheMessage()
    {
        var w = Search("");
        w.Post("btnAdd");
        w.Post("btnSearch", new() { ["txtBranchCode1"] = "101", ["txtEnBranch"] = "Again" });
        Assert.Contains("This Branch already exists", w.Text);
        // The seeded name is unchanged, so the refused add wrote nothing over branch 101.
        Assert.Equal("Riyadh Main", Db.Scalar("select en_branch from branch_info where branch_code = '101'"));
    }

    [Fact]
    public void Edit_KeepsCodeReadOnly_AndSaves()
    {
        Db.Exec("insert into branch_info (branch_code, en_branch, ar_branch) values ('9402', 'Old Name', 'قديم')");
        var w = Search("9402");
        w.Event("GridView1", "u$0");
        // [^>]* keeps both the readonly attribute and the field name inside a single input tag.
        Assert.Matches("<input[^>]*readonly[^>]*txtBranchCode1", w.Html);
        w.Post("btnSearch", new() { ["txtEnBranch"] = "New Name" });
        Assert.Contains("Branch Saved", w.Text);
        Assert.Equal("New Name قديم", Db.Scalar("select en_branch || ' ' || ar_branch from branch_info where branch_code = '9402'"));
        // A code with a leading zero goes through the same edit. The row is read back by the text
        // '0940', so the save must keep the zero.
        Db.Exec("insert into branch_info (branch_code, en_branch) values ('0940', 'Zero Lead')");
        w = Search("0940");
        w.Event("GridView1", "u$0");
        w.Post("btnSearch", new() { ["txtEnBranch"] = "Zero Lead Renamed" });
        Assert.Contains("Branch Saved", w.Text);
        Assert.Equal("Zero Lead Renamed", Db.Scalar("select en_branch from branch_info where branch_code = '0940'"));
    }

    [Fact]
    public void Delete_RemovesTheBranch_ButNotOneWithAtms()
    {
        Db.Exec("insert into branch_info (branch_code, en_branch) values ('9402', 'To Delete')");
        var w = Search("9402");
        w.Event("GridView1", "d$0");
        Assert.Contains("Branch Deleted", w.Text);
        Assert.Equal(0L, Db.Scalar("select count(*) from branch_info where branch_code = '9402'"));
        // Branch 101 is the seeded branch the message names as having ATMs, and the count of 1
        // afterwards shows the refusal left its row in place.
        w = Search("101");
        w.Event("GridView1", "d$0");
        Assert.Contains("This Branch has ATMs and cannot be deleted", w.Text);
        Assert.Equal(1L, Db.Scalar("select count(*) from branch_info where branch_code = '101'"));
    }
}
