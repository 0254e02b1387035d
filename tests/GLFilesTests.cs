/*
 * Drives GENERATE_GL_FILES and GENERATE_GATEWAY through their report and Post All steps. The tests
 * compare the totals and counts shown on each page with sums taken from the database before
 * posting, and check the written file content and the entries left unposted. The constructor
 * records which entries were already pending so that Dispose can unpost exactly those, removes the
 * files created by user 1, and cleans the test rows.
 */
using Xunit;

namespace ReconSS.Tests;

// GENERATE_GL_FILES and GENERATE_GATEWAY post every approved, unposted entry into a GW56 file; the entries they take
// (the tests' own and any seeded ones) are put back as they were afterwards.
public class GLFilesTests : IDisposable
{
    /// <summary>
    /// A comma-separated list of the gpe_code values that were pending before the test, spliced
    /// into Dispose's in-list.
    /// </summary>
    private readonly string pending;

    public GLFilesTests()
    {
        Gl.Clean();
        // The coalesce to '0' keeps the in-list syntactically valid when no entry is pending.
        pending = (string)Db.Scalar("select coalesce(string_agg(gpe_code::text, ','), '0') from gl_posting_entries where approved <> 0 and declined = 0 and posted = 0");
    }

    public void Dispose()
    {
        Db.Exec($"update gl_posting_entries set posted = 0, post_status = null, posted_by = null, posted_on = null, gl_file = null, mw_resp = null where gpe_code in ({pending})");
        Db.Exec("delete from gl_files where created_by = 1");
        Gl.Clean();
    }

    /// <summary>
    /// Sums over every pending entry, not just the test's own, because Post All takes seeded
    /// entries too; 450.25 renders as "450.25" and 3000 as "3000.00", matching the page.
    /// </summary>
    private static string Sum(string where) => ((decimal)Db.Scalar($"select coalesce(sum(amount), 0) from gl_posting_entries where approved <> 0 and declined = 0 and posted = 0 and {where}")).ToString("0.00");

    [Fact]
    public void GLFiles_ReportThenPostAll_WritesTheFileWithTheAmountsAndCounts()
    {
        var claim = Gl.Add(8, 1, "G1", 120m);
        Gl.Add(5, 1, "G2", 3000m);
        Gl.Add(6, 1, "G3", 450.25m);
        Gl.Add(6, 0, "G4", 10m);
        // The totals must be read before posting, since posted rows drop out of the posted = 0
        // filter.
        string claims = Sum("ch_type = 8"), atm = Sum("ch_type = 5"), settl = Sum("ch_type not in (5, 8)");
        var w = WebForm.LoggedIn();
        w.Get("Business/GENERATE_GL_FILES.aspx");
        // Post All stays disabled until the report has been generated.
        Assert.Matches("btnPostAll\"[^>]*disabled", w.Html);
        w.Post("btnGenReport");
        // Report 503 opens with today's date as yyMMdd and p2=0.
        Assert.Contains($"window.open('../Reports/Default.aspx?rpt=503&p1={DateTime.Now:yyMMdd}&p2=0','Report')", w.Html);
        Assert.DoesNotMatch("btnPostAll\"[^>]*disabled", w.Html);
        w.Post("btnPostAll");
        Assert.Contains("Post Successful", w.Text);
        var file = (string)Gl.Field(claim, "gl_file");
        Assert.Contains($"File Name {file}", w.Text);
        Assert.Contains($"Claims GL Amount {claims}", w.Text);
        Assert.Contains($"ATM GL Amount {atm}", w.Text);
        Assert.Contains($"Settlement GL Amount {settl}", w.Text);
        // The G3 line carries the debit account, the settlement account, the amount, the currency
        // and the description.
        Assert.Contains("|0103100200300403|0103900000000003|450.25|SAR|T6 G3", (string)Db.Scalar($"select content from gl_files where file_name = '{file}'"));
        // G4 was added unapproved, so posting leaves it untouched.
        Assert.Equal(0L, Db.Scalar("select count(*) from gl_posting_entries where claim_id = 'T6-G4' and posted = 1"));

        w.Post("btnPostAll");
        // The second Post All finds nothing left, because the first one marked every pending entry
        // posted.
        Assert.Contains("No approved GL entries to post", w.Text);
    }

    [Fact]
    public void Gateway_ReportThenPostAll_WritesThePOSFile_OrSaysThereIsNone()
    {
        var a = Gl.Add(6, 1, "W1", 700m);
        Gl.Add(8, 1, "W2", 5m);
        string amount = Sum("ch_type = 6");
        // The count is read before posting for the same reason as the amount.
        long count = (long)Db.Scalar("select count(*) from gl_posting_entries where approved <> 0 and declined = 0 and posted = 0 and ch_type = 6");
        var w = WebForm.LoggedIn();
        w.Get("Business/GENERATE_GATEWAY.aspx");
        w.Post("btnGenReport");
        Assert.Contains($"window.open('../Reports/Default.aspx?rpt=515&p1={DateTime.Now:yyMMdd}&p2=0','Report')", w.Html);
        w.Post("btnPostAll");
        Assert.Contains("Post Successful", w.Text);
        Assert.Contains($"File Name {Gl.Field(a, "gl_file")} POS Settlement Amount {amount} POS Settlement Count {count}", w.Text);
        // The gateway takes only ch_type 6, so the ch_type 8 entry stays unposted.
        Assert.Equal(0L, Db.Scalar("select count(*) from gl_posting_entries where claim_id = 'T6-W2' and posted = 1"));
        w.Post("btnPostAll");
        Assert.Contains("No approved POS settlement entries to post", w.Text);
    }
}
