/*
 * Tests the T24 settlement page and its ListDataAll page method against three seeded entries. Each
 * test instance seeds the rows in its constructor and deletes them in Dispose, so no test depends
 * on another. The List helper builds the JSON request body with the filters, paging and a fixed
 * debit-account sort.
 */
using Xunit;

namespace ReconSS.Tests;

public class T24SettlementTests : IDisposable
{
    public T24SettlementTests()
    {
        // Removes any 'T6 ' rows left by an aborted run before inserting, so the day's count
        // starts at exactly three.
        Dispose();
        // The settle date is stored as yyyyMMdd, while requests send it as MM-dd-yyyy.
        Db.Exec(@"insert into t24_settlement_entries (settle_date, debit_account, credit_account, amount, narrative, file_number, posted_date, re_code) values
            ('20230520', 'T6DR1', 'T6CR1', '1500000', 'T6 ONE', '001', '20230521', '401'),
            ('20230520', 'T6DR2', 'T6CR1', '250500', 'T6 TWO', '001', '20230521', '201'),
            ('20230520', 'T6DR1', 'T6CR2', '75000', 'T6 THREE', '002', '20230521', '401')");
    }

    public void Dispose() => Db.Exec("delete from t24_settlement_entries where narrative like 'T6 %'");

    /// <summary>
    /// The credit account is always sent empty. With the DEBIT_ACCOUNT ASC sort, the two T6DR1 rows
    /// fill a first page of size 2, and T6DR2 is the row at start index 2.
    /// </summary>
    static string List(WebForm w, string date, string debit = "", string reCode = "", int start = 0, int size = 10) =>
        w.Call("Business/T24Setttl.aspx/ListDataAll", $"{{\"Settle_Date\":\"{date}\",\"DEBIT_ACCOUNT\":\"{debit}\",\"CREDIT_ACCOUNT\":\"\",\"RE_CODE\":\"{reCode}\",\"jtStartIndex\":{start},\"jtPageSize\":{size},\"jtSorting\":\"DEBIT_ACCOUNT ASC\"}}");

    [Fact]
    public void Page_ShowsUserDateTimeAndEvents_AndHomeGoesBack()
    {
        var w = WebForm.LoggedIn();
        w.Get("Business/T24Setttl.aspx");
        Assert.Contains($"User: System Administrator Date: {DateTime.Now:dd-MM-yyyy} Time:", w.Text);
        Assert.Matches("------ All Events ------ .*ATM On-Us Withdrawal", w.Text);
        // Posting btnSearch is expected to redirect to the business home page.
        w.Post("btnSearch");
        Assert.EndsWith("Business/default.aspx", w.Url.AbsolutePath);
    }

    [Fact]
    public void ListDataAll_GivesTheDaysEntries_FilteredSortedAndPaged()
    {
        var w = WebForm.LoggedIn();
        w.Get("Business/T24Setttl.aspx");
        var all = List(w, "05-20-2023", size: 2);
        Assert.Contains("\"Result\":\"OK\"", all);
        Assert.Contains("\"TotalRecordCount\":3", all);
        // The stored 1500000 comes back as 1500, and 75000 as 75 below, so the expected amounts
        // are the stored value divided by 1000.
        Assert.Contains("\"AMOUNT\":\"1500\"", all);
        Assert.DoesNotContain("T6DR2", all);
        Assert.Contains("\"NARRATIVE\":\"T6 TWO\"", List(w, "05-20-2023", start: 2, size: 2));
        var filtered = List(w, "05-20-2023", debit: "T6DR1", reCode: "401");
        Assert.Contains("\"TotalRecordCount\":2", filtered);
        Assert.Contains("\"AMOUNT\":\"75\"", filtered);
        // 20230521 is only the posted date of the seeded rows, so this query finds none.
        Assert.Contains("\"TotalRecordCount\":0", List(w, "05-21-2023"));
    }

    [Fact]
    public void ListDataAll_RefusesAShortDate()
    {
        var w = WebForm.LoggedIn();
        w.Get("Business/T24Setttl.aspx");
        Assert.Contains("\"Message\":\"Please, Enter Valid Date\"", List(w, "5-20-23"));
    }

    [Fact]
    public void Page_WithoutLogin_GoesToTheLoginPage()
    {
        var w = new WebForm();
        w.Get("Business/T24Setttl.aspx");
        Assert.EndsWith("Security/LoginPage.aspx", w.Url.AbsolutePath);
    }
}
