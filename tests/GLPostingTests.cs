/*
 * Gl inserts GL entries for the tests' day, removes them along with their journal rows, reads
 * single columns, and drives GLPosting into a mode and a search. GLPostingTests use it to check
 * search, approve, decline, reset, single and selected posting, and the host booking found in
 * cb_journal. Both the constructor and Dispose clean the test rows, so rows left by a failed run
 * don't leak into the next test. Grid commands are postback events whose argument is a letter and
 * the row index, such as a$0. Row checkboxes are named by control id, where ctl02 is the first row
 * and ctl03 the second.
 */
using Xunit;

namespace ReconSS.Tests;

// GL entries of the tests' own day (20-05-2023), on the seeded core-banking accounts
static class Gl
{
    /// <summary>
    /// Day is the SQL form of the date; DayText is the dd-MM-yyyy form typed into the page's date
    /// box.
    /// </summary>
    public const string Day = "2023-05-20", DayText = "20-05-2023";
    /// <summary>
    /// Grid is the grid's full control name for row events; Cp is the content-area prefix used to
    /// raise radio-button postbacks.
    /// </summary>
    public const string Grid = "ctl00$ContentPlaceHolder1$GridView1", Cp = "ctl00$ContentPlaceHolder1$";
    /// <summary>
    /// Dr is the debit account and Cr the default settlement account; a post to Closed gets host
    /// response 115.
    /// </summary>
    public const string Dr = "0103100200300403", Cr = "0103900000000003", Closed = "0109100200300409";

    /// <summary>
    /// Add gives ch_type 9 rc_code 15, product 1 and currency SAR, and every other channel rc_code
    /// 2 with null product and currency. Add(8, 1, "P1") gives claim T6-P1 and description "T6 P1",
    /// which Clean matches. The returned numeric column comes back boxed as a decimal, hence the
    /// cast through decimal to long.
    /// </summary>
    public static long Add(int chType, int approved, string desc, decimal amount = 100m, string settle = Cr, string day = Day) =>
        (long)(decimal)Db.Scalar($@"insert into gl_posting_entries (ch_type, rc_code, product, currency, claim_id, claim_src, gl_date,
            account, settle_acct, gl_type, amount, sar_amount, dr_currency, cr_currency, gl_desc, approved)
            values ({chType}, {(chType == 9 ? 15 : 2)}, {(chType == 9 ? "1" : "null")}, {(chType == 9 ? "'SAR'" : "null")},
            'T6-{desc}', 1, '{day}', '{Dr}', '{settle}', 'Test', {amount}, {amount}, 'SAR', 'SAR', 'T6 {desc}', {approved})
            returning gpe_code");

    public static void Clean()
    {
        Db.Exec("delete from gl_posting_entries where claim_id like 'T6-%'");
        // The host books an entry's description as the journal narrative, so the narrative prefix
        // catches its postings.
        Db.Exec("delete from cb_journal where narrative like 'T6 %'");
    }

    /// <summary>
    /// Returns the raw boxed value, so tests compare with decimals such as 1m or with strings such
    /// as "000".
    /// </summary>
    public static object Field(long gpe, string column) => Db.Scalar($"select {column} from gl_posting_entries where gpe_code = {gpe}");

    // GLPosting in a mode (rdClaims is the default), searched for the tests' day
    public static WebForm Search(string mode = "rdClaims", bool approved = true, Dictionary<string, string> more = null)
    {
        var w = WebForm.LoggedIn();
        w.Get("Business/GLPosting.aspx");
        // Modes other than rdClaims are chosen by raising the radio button's postback with the
        // mode value.
        if (mode != "rdClaims") w.Event(Cp + mode, "", new() { [Cp + "mode"] = mode });
        var values = new Dictionary<string, string> { ["txtDate"] = DayText, ["chkApproved"] = approved ? "on" : "" };
        // Entries in more override the default date and approved filter.
        foreach (var kv in more ?? new()) values[kv.Key] = kv.Value;
        w.Post("Button1", values);
        return w;
    }

    // GLPosting's card-scheme settlement mode, a scheme (rdVisaSett, rdMadaMonthly, ...), its product and a date: lists
    // the new entries, approves the first and posts it through the host (Post Selected: the mode hides the row's Post);
    // answers the listing's text
    public static string ApproveAndPostCardScheme(string scheme, string product, string date)
    {
        var w = WebForm.LoggedIn();
        w.Get("Business/GLPosting.aspx");
        w.Event(Cp + "rdCSSett", "", new() { [Cp + "mode"] = "rdCSSett" });
        w.Event(Cp + scheme, "", new() { [Cp + "cs"] = scheme });
        w.Post("Button1", new() { ["ddlProducts"] = product, ["txtDate"] = date, ["chkApproved"] = "" });
        var listed = w.Text;
        // The first search lists unapproved rows, and a$0 approves the first of them.
        w.Event(Grid, "a$0");
        // Searching again with the approved filter keeps the approved entry at row 0 for the post.
        w.Post("Button1", new() { ["chkApproved"] = "on" });
        // The ctl02 checkbox is the first row's.
        w.Post("BtnPostSelClaim", new() { [Grid + "$ctl02$chkRow"] = "on" });
        Assert.Contains("Total GL Entries (1) Posted (1) Rejected (0)", w.Text);
        return listed;
    }

    // the posted card-scheme GL entries of a settlement file that the host booked from their account to their settlement account
    public static object Booked(string file) => Db.Scalar($@"select count(*) from gl_posting_entries g join cb_journal j on j.dr_account = g.account
        and j.cr_account = g.settle_acct and j.amount = g.amount and j.narrative = g.gl_desc where g.ch_type = 9 and g.recon_ref = '{file}' and g.posted = 1");
}

public class GLPostingTests : IDisposable
{
    /// <summary>
    /// Both constructor and Dispose remove T6 rows, so each test starts and leaves without them.
    /// </summary>
    public GLPostingTests() => Gl.Clean();
    public void Dispose() => Gl.Clean();

    [Fact]
    public void Search_ShowsTheDaysEntriesOfTheMode_WithPostedApprovedDeclined()
    {
        Gl.Add(8, 1, "S1", 250.5m);
        Gl.Add(6, 1, "S2", 999m);
        var w = Gl.Search();
        Assert.Contains("20-05-2023", w.Text);
        // The columns read posted, approved, declined and then the amount with two decimals.
        Assert.Contains("T6-S1 No Yes No 250.50", w.Text);
        // The ch_type 6 entry doesn't belong to the default claims mode, so its amount isn't
        // shown.
        Assert.DoesNotContain("999.00", w.Text);
    }

    [Fact]
    public void Search_RefusesMissingChannelEventOrDate()
    {
        var w = WebForm.LoggedIn();
        w.Get("Business/GLPosting.aspx");
        w.Post("Button1");
        Assert.Contains("You must enter either approved date or claim id", w.Text);
        w.Event(Gl.Cp + "rdChannel", "", new() { [Gl.Cp + "mode"] = "rdChannel" });
        w.Post("Button1", new() { ["txtDate"] = Gl.DayText });
        Assert.Contains("You must choose a Channel", w.Text);
        w.Post("Button1", new() { ["ddlChannels"] = "2", ["txtDate"] = "" });
        Assert.Contains("You must enter date", w.Text);
        w.Event(Gl.Cp + "rdEvent", "", new() { [Gl.Cp + "mode"] = "rdEvent" });
        w.Post("Button1", new() { ["txtDate"] = Gl.DayText });
        Assert.Contains("You must choose an Event", w.Text);
    }

    [Fact]
    public void Approve_ThenApproveAgainOrDecline_IsRefused()
    {
        var gpe = Gl.Add(8, 0, "A1");
        var w = Gl.Search(approved: false);
        w.Event(Gl.Grid, "a$0");
        Assert.Contains("Entity Approved", w.Text);
        Assert.Equal(1m, Gl.Field(gpe, "approved"));
        // approved_by records 1, the user id the logged-in session acts under.
        Assert.Equal(1m, Gl.Field(gpe, "approved_by"));
        // Searching again with the approved filter keeps A1 at row 0.
        w.Post("Button1", new() { ["chkApproved"] = "on" });
        w.Event(Gl.Grid, "a$0");
        Assert.Contains("Cannot approve a declined entry", w.Text);   // the code's words for an approved entry
        w.Event(Gl.Grid, "d$0");
        Assert.Contains("Cannot decline an approved entry", w.Text);
        Assert.Equal(0m, Gl.Field(gpe, "declined"));
    }

    [Fact]
    public void Decline_ThenDeclineAgainOrPost_IsRefused_AndResetMakesItNew()
    {
        var gpe = Gl.Add(8, 0, "D1");
        var w = Gl.Search(approved: false);
        w.Event(Gl.Grid, "d$0");
        Assert.Contains("Entity Declined", w.Text);
        Assert.Equal(1m, Gl.Field(gpe, "declined"));
        // The declined filter is needed to list the entry again once it is declined.
        w.Post("Button1", new() { ["chkDeclined"] = "on" });
        Assert.Contains("T6-D1 No No Yes", w.Text);
        w.Event(Gl.Grid, "d$0");
        Assert.Contains("Entry already declined", w.Text);
        w.Event(Gl.Grid, "r$0");
        Assert.Contains("Entity Reset Successful", w.Text);
        Assert.Equal(0m, Gl.Field(gpe, "declined"));
        // After the reset, the entry is new again, so clearing the filter lists it.
        w.Post("Button1", new() { ["chkDeclined"] = "" });
        w.Event(Gl.Grid, "p$0");
        Assert.Contains("Cannot post an entry until it is approved", w.Text);
    }

    [Fact]
    public void Post_BooksTheTransferOverMQ_AndMarksTheEntryPosted()
    {
        var gpe = Gl.Add(8, 1, "P1", 1234.5m);
        var w = Gl.Search();
        w.Event(Gl.Grid, "p$0");
        // The post form opens filled from the entry, with the amount formatted as 1234.50.
        Assert.Equal(Gl.Dr, w.Value("txtAccount"));
        Assert.Equal("1234.50", w.Value("txtAmount"));
        w.Post("btnSavePost");
        Assert.Contains($"Posted Successfully - GPE_CODE: {gpe} - GL Desc. T6 P1", w.Text);
        Assert.Equal(1m, Gl.Field(gpe, "posted"));
        // Response code 000 marks a successful host booking.
        Assert.Equal("000", Gl.Field(gpe, "mw_resp"));
        Assert.Equal(1234.5m, Db.Scalar($"select amount from cb_journal where narrative = 'T6 P1' and dr_account = '{Gl.Dr}' and cr_account = '{Gl.Cr}'"));
        // Max picks the log whose name sorts last, which is the newest only while the names sort
        // by time.
        Assert.Contains("T6 P1", File.ReadAllText(Directory.GetFiles("../../../../var/mwlog", "MQ_*.log").Max()));
        w.Post("Button1", new() { ["chkPosted"] = "on" });
        w.Event(Gl.Grid, "p$0");
        Assert.Contains("Cannot post an already posted entry", w.Text);
    }

    [Fact]
    public void Post_ToAClosedAccount_IsRecordedAsFailed()
    {
        var gpe = Gl.Add(8, 1, "F1");
        var w = Gl.Search();
        w.Event(Gl.Grid, "p$0");
        // Overriding the settlement account with the closed account makes the host answer 115, so
        // the entry stays unposted with status F.
        w.Post("btnSavePost", new() { ["txtSettlementAcc"] = Gl.Closed });
        Assert.Contains($"Posting Failed. Check MW Response - GPE_CODE: {gpe}", w.Text);
        Assert.Equal(0m, Gl.Field(gpe, "posted"));
        Assert.Equal("F", Gl.Field(gpe, "post_status"));
        Assert.Equal("115", Gl.Field(gpe, "mw_resp"));
    }

    [Fact]
    public void Post_ThatTheDoubtInquiryFindsBooked_IsRecordedAsPosted()
    {
        var gpe = Gl.Add(8, 1, "B1", 75m);
        // A journal row with the same accounts, amount and narrative already exists, so the
        // inquiry treats the transfer as booked and no second row is written.
        Db.Exec($"insert into cb_journal (msg_ref, dr_account, cr_account, amount, currency, narrative) values ('EARLIER', '{Gl.Dr}', '{Gl.Cr}', 75, 'SAR', 'T6 B1')");
        var w = Gl.Search();
        w.Event(Gl.Grid, "p$0");
        w.Post("btnSavePost");
        Assert.Contains($"Posted Successfully - GPE_CODE: {gpe}", w.Text);
        Assert.Equal("Successfull without Reference Number", Gl.Field(gpe, "mw_resp"));
        Assert.Equal(1L, Db.Scalar("select count(*) from cb_journal where narrative = 'T6 B1'"));
    }

    [Fact]
    public void Details_ShowTheEntry()
    {
        Gl.Add(8, 1, "V1", 42m);
        var w = Gl.Search();
        w.Event(Gl.Grid, "v$0");
        Assert.Contains($"Account {Gl.Dr} Settlement Account {Gl.Cr}", w.Text);
        Assert.Contains("Posted No Approved Yes", w.Text);
        w.Post("btnCancel");
        Assert.DoesNotContain("GL Entry Details", w.Text);
    }

    [Fact]
    public void ApproveAll_ApprovesTheDaysPOSSettlementEntries()
    {
        var a = Gl.Add(6, 0, "AA1");
        var b = Gl.Add(6, 0, "AA2");
        // rdPOSSET lists the day's POS settlement entries for Approve All.
        var w = Gl.Search("rdPOSSET", approved: false);
        w.Post("btnApproveAll");
        Assert.Contains("Approve Successful", w.Text);
        Assert.Equal(1m, Gl.Field(a, "approved"));
        Assert.Equal(1m, Gl.Field(b, "approved"));
    }

    [Fact]
    public void PostSelected_PostsTheCheckedRows_AndKeepsEachRowsMessage()
    {
        var w = WebForm.LoggedIn();
        w.Get("Business/GLPosting.aspx");
        // With no search done the grid is empty, which gives a different message from an empty
        // selection.
        w.Post("BtnPostSelClaim");
        Assert.Contains("There is no Claim to post, use Search button to load Claim", w.Text);
        var a = Gl.Add(8, 1, "M1");
        var b = Gl.Add(8, 1, "M2");
        Gl.Add(8, 1, "M3");
        w = Gl.Search();
        w.Post("BtnPostSelClaim");
        Assert.Contains("There is no selected Claim to post, Kindly select one or more claims", w.Text);
        // Rows 0 and 1 are M1 and M2, so M3 is left unposted.
        w.Post("BtnPostSelClaim", new() { [Gl.Grid + "$ctl02$chkRow"] = "on", [Gl.Grid + "$ctl03$chkRow"] = "on" });
        Assert.Contains($"Posted Successfully - GPE_CODE: {a}", w.Text);
        Assert.Contains($"Posted Successfully - GPE_CODE: {b}", w.Text);
        Assert.Contains("Total GL Entries (2) Posted (2) Rejected (0)", w.Text);
        Assert.Equal(2L, Db.Scalar("select count(*) from gl_posting_entries where claim_id like 'T6-M%' and posted = 1"));
    }

    [Fact]
    public void ProductAndDateInTheAddress_SearchTheVisaProductOfTheDayBefore()
    {
        Gl.Add(9, 1, "Q1", 5000m);
        var w = WebForm.LoggedIn();
        // Product 1 with date 230521 searches the day before, 20-05-2023, where the ch_type 9
        // entry lies.
        w.Get("Business/GLPosting.aspx?product=1&date=230521");
        Assert.Contains($"{Gl.Dr} Visa No Yes No 5000.00", w.Text);
        Assert.Contains("There is no selected Claim to post, Kindly select one or more claims", w.Text);
    }
}
