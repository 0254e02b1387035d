/*
 * Integration tests for the claims pages: the ATM claim search and its row commands, claim
 * history, the ageing summary, loading and generating automatic claim files, and the MD5 page.
 * Tests seed claims with ids starting CLT through Claim, while file-loaded ones carry org ids
 * starting SCT. They drive a logged-in WebForm with Get, Post and Event, and read results back
 * with the regex helpers Error, Row, RowIndex and Options. Cleanup runs on construction and on
 * disposal and removes those claims, their history, and claim_files rows named TCLAIMS.... Tests
 * that write files delete them in finally blocks.
 */
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

namespace ReconSS.Tests;

// Claims: POS/ClaimsATM, POS/ClaimHistory, ClaimsSummary, Business/AutomaticClaims, CPS/MD5.
// Each test works on claims of its own (ids CLT..., transaction dates in 2031) and files of its own, and removes them.
public class ClaimsTests : IDisposable
{
    /// <summary>
    /// Prefix needed by controls whose posted names must be given in full, such as the date
    /// pickers' inner text boxes and the product radio buttons.
    /// </summary>
    const string P = "ctl00$ContentPlaceHolder1$";
    /// <summary>
    /// Resolved against the current directory. The var/cps folders and stubs/md5.sh are all found
    /// under it.
    /// </summary>
    static readonly string Root = Path.GetFullPath("../../../..");
    /// <summary>
    /// Uploaded claim files are expected in InDir, and generated CPS files in OutDir.
    /// </summary>
    const string InDir = "/home/reconss/claims/in/", OutDir = "/home/reconss/claims/out/";

    public ClaimsTests() => Cleanup();
    public void Dispose() => Cleanup();

    /// <summary>
    /// Deletes by id prefix in claims_hist and claims, and by name prefix in claim_files, so any
    /// row a test created through Claim or a loaded file is caught.
    /// </summary>
    static void Cleanup() => Db.Exec(@"delete from claims_hist where claim_id like 'CLT%' or org_claim_id like 'SCT%';
        delete from claims where claim_id like 'CLT%' or org_claim_id like 'SCT%'; delete from claim_files where file_name like 'TCLAIMS%'");

    // a claim of the tests' own: on-us ATM, transaction in January 2031, raised `age` days ago
    static void Claim(string id, string onOff = "on-us", string status = "000", string org = "000", string sama = "0",
        int age = 3, string card = "4847830000000001", string date = "2031-01-10") => Db.Exec($@"insert into claims
        (claim_id, org_claim_id, product, on_off_us, claim_status, org_claim_status, sama_status, event_id, claim_source,
         claim_type, claim_curr, claim_amount, card_number, tran_date, tran_time, term_id, tran_amount, rrn, claim_date, last_modified_by)
        values ('{id}', null, 1, '{onOff}', '{status}', '{org}', '{sama}', 4, 'Branch', 'Cash Not Dispensed', 'SAR', 250,
         '{card}', '{date}', '101010', '00019999', 250, '31011{id.Substring(3)}', now() - interval '{age} days', 1)");

    /// <summary>
    /// Returns the HTML-decoded text of the first element whose id ends in _lblError. When nothing
    /// matches, Groups[1].Value is the empty string.
    /// </summary>
    static string Error(WebForm w) => WebUtility.HtmlDecode(Regex.Match(w.Html, "id=\"[^\"]*_lblError\"[^>]*>([^<]*)<").Groups[1].Value);

    /// <summary>
    /// A fresh logged-in session that has already loaded the page, so each caller starts from a
    /// GET.
    /// </summary>
    static WebForm Open(string page)
    {
        var w = WebForm.LoggedIn();
        w.Get(page);
        return w;
    }

    // the row of the grid that holds text, with its command links
    static string Row(WebForm w, string text) => Regex.Match(w.Html, "<tr[^>]*>(?:(?!</tr>).)*" + Regex.Escape(text) + ".*?</tr>", RegexOptions.Singleline).Value;

    /// <summary>
    /// Row yields the first &lt;tr&gt; containing text with no &lt;/tr&gt; in between, up to the
    /// next &lt;/tr&gt;. RowIndex then reads the number after command$ in that row, so "d$3" gives
    /// 3. int.Parse throws when the row has no such link, which fails the test.
    /// </summary>
    static int RowIndex(WebForm w, string command, string text) => int.Parse(Regex.Match(Row(w, text), command + @"\$(\d+)").Groups[1].Value);

    /// <summary>
    /// Takes the first &lt;select&gt; at or after the first mention of list and returns its option
    /// values in order, HTML-decoded. The result is an empty array when no option is found.
    /// </summary>
    static string[] Options(WebForm w, string list) => Regex.Matches(Regex.Match(w.Html, "<select[^>]*" + list + ".*?</select>", RegexOptions.Singleline).Value,
        "<option[^>]*value=\"([^\"]*)\"").Select(m => WebUtility.HtmlDecode(m.Groups[1].Value)).ToArray();

    // ---------------------------------------------------------------- POS/ClaimsATM

    [Fact]
    public void ClaimsAtm_SearchByTransactionDates_ListsTheClaimsPaged()
    {
        // Eleven claims, CLT101 to CLT111, raised 3 to 13 days ago. Claim builds each rrn as
        // '31011' plus the id minus its first three characters, so CLT101 has rrn 31011101. The
        // test expects ten rows on page 1 and CLT111 alone on page 2.
        for (int i = 1; i <= 11; i++) Claim("CLT1" + i.ToString("00"), age: 2 + i);
        var w = Open("POS/ClaimsATM.aspx");
        w.Post("btnSearch", new() { [P + "dtTranDateFrom$txtDate"] = "01-01-2031", [P + "dtTranDateTo$txtDate"] = "31-01-2031" });
        Assert.Contains("CLT101 4847830000000001 10-01-2031 00019999 250.00 250.00 31011101 Entered No CPS Action ATM On-Us Withdrawal on-us Y", w.Text);
        Assert.DoesNotContain("CLT111", w.Text);
        Assert.Equal(new[] { "1", "2" }, Options(w, "ddlPages"));
        w.Event("ddlPages", "", new() { ["ddlPages"] = "2" });
        Assert.Contains("CLT111", w.Text);
        Assert.DoesNotContain("CLT101 ", w.Text);
    }

    [Fact]
    public void ClaimsAtm_SearchChecks_BothDates_AndAMarkedField()
    {
        var w = Open("POS/ClaimsATM.aspx");
        // Only the From date is sent, so the pair check is expected to fire before anything is
        // listed.
        w.Post("btnSearch", new() { [P + "dtTranDateFrom$txtDate"] = "01-01-2031" });
        Assert.Equal("Please Enter both (From and To) Date", Error(w));
        // The reference alone is not a marked field: the search is refused, and no result rows are
        // shown.
        w.Post("btnSearch", new() { [P + "dtTranDateFrom$txtDate"] = "", ["txtReference"] = "31011101" });
        Assert.Equal("Please enter at least one of the marked(*) fields", Error(w));
        Assert.DoesNotContain("Investigate", w.Text);
    }

    [Fact]
    public void ClaimsAtm_Inactivate_MarksTheClaimInactive_ASecondTimeIsRefused()
    {
        Claim("CLT201");
        var w = Open("POS/ClaimsATM.aspx");
        w.Post("btnSearch", new() { ["txtClaimID"] = "CLT201" });
        // Command d inactivates a claim. Anchoring on "CLT201</td>" picks the row whose id cell is
        // exactly CLT201.
        w.Event("GridView1", "d$" + RowIndex(w, "d", "CLT201</td>"));
        Assert.Equal("Claim Inactivated Successful", Error(w));
        Assert.Equal("N", Db.Scalar("select active from claims where claim_id = 'CLT201'"));
        Assert.Contains("on-us N", w.Text);
        // The row is looked up again after the postback, because the grid was redrawn.
        w.Event("GridView1", "d$" + RowIndex(w, "d", "CLT201</td>"));
        Assert.Equal("Claim CLT201 is already inactive", Error(w));
    }

    [Fact]
    public void ClaimsAtm_Reset_PutsTheOriginalStatusBack_ASecondTimeIsRefused()
    {
        Claim("CLT301", status: "003", org: "000");
        var w = Open("POS/ClaimsATM.aspx");
        // The id is typed in lower case, and the claim is still expected to be found.
        w.Post("btnSearch", new() { ["txtClaimID"] = "clt301" });
        Assert.Contains("CLT301", w.Text);
        // Command r copies org_claim_status back into claim_status, here turning "003" into "000".
        w.Event("GridView1", "r$" + RowIndex(w, "r", "CLT301</td>"));
        Assert.Equal("Claim Reset Successful", Error(w));
        Assert.Equal("000", Db.Scalar("select claim_status from claims where claim_id = 'CLT301'"));
        w.Event("GridView1", "r$" + RowIndex(w, "r", "CLT301</td>"));
        Assert.Equal("Claim CLT301 is already in its original status", Error(w));
    }

    [Fact]
    public void ClaimsAtm_Status301_EnablesSamaFields_PendingSamaClaimsNeedNoMarkedField()
    {
        // Both claims are pending with sama_status 1: CLT401 is off-us and CLT402 on-us.
        Claim("CLT401", onOff: "off", status: "301", org: "301", sama: "1");
        Claim("CLT402", onOff: "on", status: "301", org: "301", sama: "1");
        var w = Open("POS/ClaimsATM.aspx");
        // The sama status list starts disabled, and choosing claim type 301 enables it along with
        // the on-us radio.
        Assert.Matches("<select[^>]*ddlSamaStatuses\"[^>]*[dD]isabled", w.Html);
        w.Event("ddlClaimType", "", new() { ["ddlClaimType"] = "301" });
        Assert.DoesNotMatch("<select[^>]*ddlSamaStatuses\"[^>]*[dD]isabled", w.Html);
        Assert.DoesNotMatch("<input[^>]*rdOnUs\"[^>]*disabled", w.Html);
        // With a sama status chosen no marked field is needed. The default lists off-us claims
        // only, and selecting rdOnUs lists on-us claims only.
        w.Post("btnSearch", new() { ["ddlSamaStatuses"] = "1" });
        Assert.Contains("CLT401", w.Text);                       // SAMA's claims (Other Banks)
        Assert.DoesNotContain("CLT402", w.Text);
        w.Post("btnSearch", new() { ["ddlSamaStatuses"] = "1", ["samaonus"] = "rdOnUs" });
        Assert.Contains("CLT402", w.Text);                       // our customers' claims
        Assert.DoesNotContain("CLT401", w.Text);
    }

    [Fact]
    public void ClaimsAtm_Filters_PosRows_AndAtmTypeForItsEvents()
    {
        var w = Open("POS/ClaimsATM.aspx");
        Assert.Contains("txtATMNo", w.Html);
        Assert.DoesNotContain("txtRetailerID", w.Html);
        Assert.DoesNotContain("btnAdd1", w.Html);
        // The product radio's event target carries P, while its posted value is rdPOS or rdATM.
        // The ATM and POS filter boxes swap with it.
        w.Event(P + "rdPOS", "", new() { ["product"] = "rdPOS" });
        Assert.Contains("txtRetailerID", w.Html);
        Assert.Contains("btnAdd1", w.Html);
        Assert.DoesNotContain("txtATMNo", w.Html);
        w.Event(P + "rdATM", "", new() { ["product"] = "rdATM" });
        Assert.Contains("txtATMNo", w.Html);
        // ddlATM_Type is enabled only while event 10 is selected; choosing event 20 disables it
        // again.
        Assert.Matches("<select[^>]*ddlATM_Type\"[^>]*[dD]isabled", w.Html);
        w.Event("ddlEvents", "", new() { ["ddlEvents"] = "10" });
        Assert.DoesNotMatch("<select[^>]*ddlATM_Type\"[^>]*[dD]isabled", w.Html);
        w.Event("ddlEvents", "", new() { ["ddlEvents"] = "20" });
        Assert.Matches("<select[^>]*ddlATM_Type\"[^>]*[dD]isabled", w.Html);
    }

    [Fact]
    public void ClaimsAtm_Report_OpensRpt506WithTheFilters_OnlyWithAMarkedField()
    {
        var w = Open("POS/ClaimsATM.aspx");
        // As in search, the reference alone is not enough to open the report.
        w.Post("btnGenReport", new() { ["txtReference"] = "31011101" });
        Assert.Equal("please enter at least one of the marked fields", Error(w));
        // The card number is sent with spaces and is expected trimmed in the URL. The reference
        // from the refused post is expected to still be in the form, and it shows up as c_rrn.
        w.Post("btnGenReport", new() { ["txtCardNumber"] = " 4847830000000001 ", ["ddlEvents"] = "4" });
        var url = Regex.Match(w.Html, @"window\.open\('\.\./Reports/Default\.aspx\?([^']*)','Report'\)").Groups[1].Value;
        Assert.StartsWith("rpt=506&c_current_uid=1&c_claim_id=&c_card_number=4847830000000001&c_rrn=31011101&", url);
        Assert.Contains("&c_product=1&", url);
        Assert.Contains("&p_onus=C&p_mer_ch=-1&", url);
        Assert.Contains("&p_EventId=4&", url);
        Assert.EndsWith("&p_lang=EN", url);
    }

    // ---------------------------------------------------------------- POS/ClaimHistory

    [Fact]
    public void ClaimHistory_ByClaimId_ListsItsVersions_DetailsGreyTheChanges()
    {
        Claim("CLT501");
        // A second version of the claim with a new status and note. clock_timestamp is the time at
        // execution.
        Db.Exec("update claims set claim_status = '003', note_text = 'Journal checked', last_modified_date = clock_timestamp() where claim_id = 'CLT501'");
        var w = Open("POS/ClaimHistory.aspx?clID=CLT501");
        // Two history rows are expected: the updated version, then the original Entered one.
        Assert.Contains("View CLT501 4847830000000001 10-01-2031 00019999 250.00 31011501 Approved No CPS Action System Administrator", w.Text);
        Assert.Contains("View CLT501 4847830000000001 10-01-2031 00019999 250.00 31011501 Entered", w.Text);
        Assert.DoesNotMatch(@"\d{4}-\d\d-\d\d \d\d:\d\d:\d\d\.\d+", w.Text);      // the amendment date column is hidden
        // Viewing the updated version greys the fields that differ from the version before it,
        // here status and note, and leaves the unchanged card number plain.
        w.Event("GridView1", "v$" + RowIndex(w, "v", "Approved</td>"));
        Assert.Contains("Claim ID CLT501", w.Text);
        Assert.Matches("lblClaimStatus\" style=\"[^\"]*DarkGray[^\"]*\">Approved<", w.Html);
        Assert.Matches("lblNoteText\" style=\"[^\"]*DarkGray[^\"]*\">Journal checked<", w.Html);
        Assert.DoesNotMatch("lblCardNo\" style=\"[^\"]*DarkGray", w.Html);
        w.Post("btnCancel");
        Assert.DoesNotContain("Claim ID CLT501", w.Text);
        // The first version has nothing before it to compare with, so nothing is greyed.
        w.Event("GridView1", "v$" + RowIndex(w, "v", "Entered</td>"));             // the first version: nothing before it
        Assert.DoesNotContain("DarkGray", w.Html);
    }

    [Fact]
    public void ClaimHistory_SearchByCardAndDate_AndTheAtmPosRows()
    {
        Claim("CLT601", card: "4847830000000601", date: "2031-01-15");
        Claim("CLT602", card: "4847830000000601", date: "2031-01-16");
        var w = Open("POS/ClaimHistory.aspx");
        // The card matches both claims, and the transaction date narrows the result to CLT602.
        w.Post("btnSearch", new() { ["txtCardNumber"] = "4847830000000601", [P + "dtTranDate$txtDate"] = "16-01-2031" });
        Assert.Contains("CLT602", w.Text);
        Assert.DoesNotContain("CLT601", w.Text);
        Assert.DoesNotContain("txtRetailerID", w.Html);
        w.Event(P + "rdPOS", "", new() { ["product"] = "rdPOS" });
        Assert.Contains("txtRetailerID", w.Html);
        Assert.DoesNotContain("txtATMNo", w.Html);
    }

    // ---------------------------------------------------------------- ClaimsSummary

    [Fact]
    public void ClaimsSummary_Search_CountsPerAgeingBucket_WithTheBarChart()
    {
        // Raised 100 days ago, so all three fall in the 61+ bucket.
        for (int i = 1; i <= 3; i++) Claim("CLT70" + i, onOff: "on", sama: "1", age: 100);
        // Counts every matching claim in the database, not just the test's own, because the
        // summary counts them all. status and sama_status concatenated give '0001' for "000" +
        // "1".
        long entered = (long)Db.Scalar("select count(*) from claims where active = 'Y' and on_off_us = 'on' and claim_status || sama_status = '0001' and current_date - claim_date::date >= 61");
        var w = Open("POS/ClaimsSummary.aspx");
        Assert.DoesNotContain("AgingDays", w.Text);
        w.Post("btnSearch", new() { ["onoff"] = "rdClaimOn" });
        Assert.Contains("AgingDays Sent to CPS Entered CPS pending Pre-Approved CPS pending Approved CPS pending Closed accepted Posting pending", w.Text);
        // Strips tags and collapses whitespace, so the row reads "61+ n1 n2 ...". Index 1 is Sent
        // to CPS, and index 2 is Entered CPS pending.
        var row = Regex.Replace(Regex.Replace(Row(w, ">61+<"), "<[^>]+>", " "), @"\s+", " ").Trim();
        Assert.StartsWith("61+ ", row);
        Assert.Equal(entered.ToString(), row.Split(' ')[2]);                   // the 2nd shown column: Entered, CPS pending
        Assert.Contains("new RGraph.Bar({ id: 'cvs'", w.Html);
        Assert.Contains("labels: ['0','8','16','31','61+']", w.Html);
    }

    [Fact]
    public void ClaimsSummary_CellClick_ListsItsClaimsPaged_AndDrawsTheRowsDonut()
    {
        for (int i = 1; i <= 11; i++) Claim("CLT8" + i.ToString("00"), onOff: "on", sama: "1", age: 100 + i);
        var w = Open("POS/ClaimsSummary.aspx");
        w.Post("btnSearch", new() { ["onoff"] = "rdClaimOn" });
        // Reads the postback target from the first __doPostBack link in the 61+ row, where &#39;
        // is the encoded quote around it.
        var link = Regex.Match(Row(w, ">61+<"), @"__doPostBack\(&#39;([^&]+)&#39;").Groups[1].Value;
        w.Event(link, "4");                                                   // column 4: Entered, CPS pending (0001)
        Assert.Contains("CLT811", w.Text);
        // Counts an id followed by a 16-digit card number, expecting ten claims on page 1 of the
        // eleven.
        Assert.Equal(10, Regex.Matches(w.Text, @"CL\w+ +\d{16}").Count);
        Assert.Equal(new[] { "1", "2" }, Options(w, "ddlPages"));
        Assert.Contains("new RGraph.Pie({ id: 'cvs1'", w.Html);
        Assert.Contains("labels: ['Entered CPS pending',", w.Html);
        w.Event("ddlPages", "", new() { ["ddlPages"] = "2" });
        Assert.Contains("CLT801", w.Text);
    }

    // ---------------------------------------------------------------- Business/AutomaticClaims

    const string ClaimsFile = "H|20310120\n" +
        "D|SCT0001|CND|10|5297410000000001|20310118|101010|00010123|600.00|311812340001|45|80|Cash not dispensed\n" +
        "D|SCT0002|DUP|12|5297410000000002|20310117|111111|00010124|120.50|311712340002|65|80|Duplicate debit\n" +
        "D|a line that does not parse\nT|3\n";

    /// <summary>
    /// The file holds one header, two parsable D lines, one D line that does not parse and a
    /// trailer. Loading it should make two claims and reject one.
    /// </summary>
    [Fact]
    public void AutomaticClaims_UploadAndLoad_MakesSamaClaims_AndOpensGLPosting()
    {
        try
        {
            var w = Open("Business/AutomaticClaims.aspx");
            // The upload is named with a space, and the stored file is expected without it.
            w.Post("btnUpload", null, ("FileUpload1", "TCLAIMS 0120.cps", ClaimsFile));
            Assert.Equal("Successfully Uploaded", Error(w));
            Assert.True(File.Exists(InDir + "TCLAIMS0120.cps"));
            Assert.Contains("TCLAIMS0120.cps", Options(w, "ddlFiles"));
            // Loading is expected to move the file into the Processed subfolder and link to GL
            // posting. The first D line should become an off-us claim of 600.00, taking its
            // sama_date from the header and its sama_file_id from the file name.
            w.Post("btnLoad", new() { ["ddlFiles"] = "TCLAIMS0120.cps" });
            Assert.Equal("loading Completed", Error(w));
            Assert.Contains("window.open('../Business/GLPosting.aspx','Redirect')", w.Html);
            Assert.Equal("301 1 off 600.00 2031-01-20 TCLAIMS0120.cps", Db.Scalar("select claim_status || ' ' || sama_status || ' ' || on_off_us || ' ' || claim_amount || ' ' || sama_date || ' ' || sama_file_id from claims where org_claim_id = 'SCT0001'"));
            Assert.Equal("2 1", Db.Scalar("select claims_count || ' ' || rejected_count from claim_files where file_name = 'TCLAIMS0120.cps'"));
            Assert.False(File.Exists(InDir + "TCLAIMS0120.cps"));
            Assert.True(File.Exists(InDir + "Processed/TCLAIMS0120.cps"));
            w.Get("Business/GLPosting.aspx");
            Assert.Contains("Total GL Entries (2) Posted (2) Rejected (0)", w.Text);
            // Both loaded claims are expected to have a GL entry with approved 9 and posted 1.
            Assert.Equal(2L, Db.Scalar("select count(*) from gl_posting_entries g join claims c on c.claim_id = g.claim_id where c.sama_file_id = 'TCLAIMS0120.cps' and g.approved = 9 and g.posted = 1"));
        }
        finally { File.Delete(InDir + "TCLAIMS0120.cps"); File.Delete(InDir + "Processed/TCLAIMS0120.cps"); }
    }

    [Fact]
    public void AutomaticClaims_UploadChecks_AFile_ItsExtension_LoadWithNoFiles()
    {
        var w = Open("Business/AutomaticClaims.aspx");
        // Posting with no file attached is refused first, and a .txt upload is refused without
        // being saved.
        w.Post("btnUpload");
        Assert.Equal("Please choose a file", Error(w));
        w.Post("btnUpload", null, ("FileUpload1", "TCLAIMS.txt", ClaimsFile));
        Assert.Equal("File extension not supported", Error(w));
        Assert.False(File.Exists(InDir + "TCLAIMS.txt"));
        // The "no files" message can only be expected when the file list is empty, so the check is
        // skipped otherwise.
        if (Options(w, "ddlFiles").Length == 0)
        {
            w.Post("btnLoad");
            Assert.Equal("There are no files", Error(w));
        }
    }

    [Fact]
    public void AutomaticClaims_Generate_FetchesTheOnOffFilesWithoutTheirLastByte_ThenNothingMore()
    {
        // CLT901 is on-us with sama 1 and CLT902 is off-us with sama 3, so each one lands in a
        // different generated file.
        Claim("CLT901", onOff: "on", sama: "1");
        Db.Exec("insert into claims (claim_id, org_claim_id, product, on_off_us, claim_status, org_claim_status, sama_status, claim_amount, rrn) values ('CLT902', 'SCT0902', 1, 'off', '301', '301', '3', 80, '31011902')");
        // Generation picks every claim in the database that fits this same predicate. before
        // records each one's id and status so finally can undo the change.
        var before = Db.Scalar("select string_agg(claim_id || ':' || claim_status, ',') from claims where onus_file_id is null and ((on_off_us = 'on' and sama_status = '1') or (on_off_us = 'off' and sama_status in ('2', '3')))") as string;
        string on = null, off = null;
        try
        {
            var w = Open("Business/AutomaticClaims.aspx");
            w.Post("btnGenerate");
            Assert.Equal("Generated", Error(w));
            on = Db.Scalar("select onus_file_id from claims where claim_id = 'CLT901'") as string;
            off = Db.Scalar("select onus_file_id from claims where claim_id = 'CLT902'") as string;
            // One on-us file named PONC and one off-us file named POFFC, each followed by 14
            // digits and .CPS.
            Assert.Matches(@"^PONC\d{14}\.CPS$", on);
            Assert.Matches(@"^POFFC\d{14}\.CPS$", off);
            Assert.Equal("301", Db.Scalar("select claim_status from claims where claim_id = 'CLT901'"));
            var md5 = Path.Combine(Root, "var/cps/md5/");
            // The md5 folder copy must equal the out file with its trailing newlines removed.
            Assert.Equal(File.ReadAllText(OutDir + on).TrimEnd('\n'), File.ReadAllText(md5 + on));
            Assert.Contains("D|CLT901|", File.ReadAllText(md5 + on));
            Assert.Contains("D|SCT0902|CLT902|R|80.00|31011902\nT|", File.ReadAllText(md5 + off));
            Assert.Equal(new[] { on, off }.OrderBy(x => x), Options(w, "ddlCPSPFiles").OrderBy(x => x));
            // The claims now have an onus_file_id, so a second run finds nothing to generate.
            w.Post("btnGenerate");
            Assert.Equal("no claims are generated", Error(w));
        }
        finally
        {
            // Only names that were set are cleaned, since a failed assertion can leave on or off
            // null.
            foreach (var f in new[] { on, off }.Where(f => f != null))
            {
                File.Delete(OutDir + f); File.Delete(Path.Combine(Root, "var/cps/md5", f));
                Db.Exec($"delete from claim_files where file_name = '{f}'");
            }
            // Each entry is "id:status". A null before becomes an empty string and restores
            // nothing.
            foreach (var c in (before ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries))
                Db.Exec($"update claims set onus_file_id = null, claim_status = '{c.Split(':')[1]}' where claim_id = '{c.Split(':')[0]}'");
        }
    }

    [Fact]
    public void AutomaticClaims_Download_SendsTheCpsFile_Md5_SendsItsMd5File()
    {
        var md5 = Path.Combine(Root, "var/cps/md5/");
        File.WriteAllText(md5 + "TCLAIMS0201.CPS", "H|ON|20310201\nT|0");
        File.WriteAllText(md5 + "TCLAIMS0202.CPS", "H|ON|20310202\nT|0");
        try
        {
            var w = Open("Business/AutomaticClaims.aspx");
            Assert.Contains("TCLAIMS0201.CPS", Options(w, "ddlCPSPFiles"));
            w.Post("btnDownload", new() { ["ddlCPSPFiles"] = "TCLAIMS0201.CPS" });
            // The download is expected as an attachment named after the chosen file, with its
            // exact content.
            Assert.Contains("filename=TCLAIMS0201.CPS", w.Disposition);
            Assert.Equal("H|ON|20310201\nT|0", w.Download);
            // The MD5 file is one line: 32 lowercase hex digits, two spaces, the file name and a
            // newline. The CPS file itself is expected to be gone from the folder afterwards.
            w.Post("btnGeneratemd5", new() { ["ddlCPSPFiles"] = "TCLAIMS0201.CPS" });
            Assert.Contains("filename=TCLAIMS0201-MD5.CPS", w.Disposition);
            Assert.Matches("^[0-9a-f]{32}  TCLAIMS0201.CPS\n$", w.Download);
            Assert.False(File.Exists(md5 + "TCLAIMS0201.CPS"));
            w.Get("Business/AutomaticClaims.aspx");
            Assert.DoesNotContain("TCLAIMS0201-MD5.CPS", Options(w, "ddlCPSPFiles"));   // the MD5 file is no CPS file to pick
            // The file is still listed in the dropdown, but MD5 generation for it must fail.
            File.Delete(md5 + "TCLAIMS0202.CPS");                                // gone before the MD5 program runs
            w.Post("btnGeneratemd5", new() { ["ddlCPSPFiles"] = "TCLAIMS0202.CPS" });
            Assert.Equal("MD5 File is not generated..", Error(w));
        }
        finally
        {
            foreach (var f in new[] { "TCLAIMS0201.CPS", "TCLAIMS0201-MD5.CPS", "TCLAIMS0202.CPS" }) File.Delete(md5 + f);
        }
    }

    // ---------------------------------------------------------------- CPS/MD5

    [Fact]
    public void CpsMd5_WritesTheMd5File_PublishesBothFiles_AndLinksAPublishedOne()
    {
        // Files to publish are read from p, and the CPS file and its MD5 file are expected in
        // published.
        string p = Path.Combine(Root, "var/cps/p/"), pub = Path.Combine(Root, "var/cps/published/");
        File.WriteAllText(p + "TCLAIMS0301.CPS", "H|ON|20310301\nT|0");
        try
        {
            var w = Open("CPS/MD5.aspx");
            Assert.Contains("TCLAIMS0301.CPS", Options(w, "ddlFiles"));
            // No CPS link is shown until an MD5 file has been generated.
            Assert.DoesNotContain("lnkCPS", w.Html);
            w.Post("btnSearch", new() { ["ddlFiles"] = "TCLAIMS0301.CPS" });
            Assert.Equal("MD5 file generated successfully", Error(w));
            Assert.Contains("href=\"/ReconSS/var/cps/published/TCLAIMS0301.CPS\"", w.Html);
            Assert.Contains("href=\"/ReconSS/var/cps/published/TCLAIMS0301-MD5.CPS\"", w.Html);
            Assert.False(File.Exists(p + "TCLAIMS0301.CPS"));
            Assert.Matches("^[0-9a-f]{32}  TCLAIMS0301.CPS\n$", File.ReadAllText(pub + "TCLAIMS0301-MD5.CPS"));
            // The second list reads the published folder, so the new MD5 file is expected in it.
            Assert.Contains("TCLAIMS0301-MD5.CPS", Options(w, "ddlFiles2"));      // ../CPS_FILES: the published folder
            w.Post("btnGenLink", new() { ["ddlFiles2"] = "TCLAIMS0301.CPS" });
            Assert.Matches("lnk2\" href=\"/ReconSS/var/cps/published/TCLAIMS0301.CPS\"", w.Html);
            // Get returns the response body, so the published file is expected to be served with
            // its content unchanged.
            Assert.Equal("H|ON|20310301\nT|0", w.Get("var/cps/published/TCLAIMS0301.CPS"));
        }
        finally
        {
            foreach (var f in new[] { p + "TCLAIMS0301.CPS", pub + "TCLAIMS0301.CPS", pub + "TCLAIMS0301-MD5.CPS" }) File.Delete(f);
        }
    }

    [Fact]
    [System.Runtime.Versioning.UnsupportedOSPlatform("windows")]
    public void CpsMd5_Md5ProgramCannotRun_ShowsTheError()
    {
        string p = Path.Combine(Root, "var/cps/p/"), exe = Path.Combine(Root, "stubs/md5.sh");
        File.WriteAllText(p + "TCLAIMS0302.CPS", "T|0");
        // The current mode is kept so finally can restore the stub's execute bits.
        var mode = File.GetUnixFileMode(exe);
        try
        {
            var w = Open("CPS/MD5.aspx");
            // Execute bits are cleared only after the page has loaded, so the file is already in
            // the list when the stub can no longer run.
            File.SetUnixFileMode(exe, mode & ~(UnixFileMode.UserExecute | UnixFileMode.GroupExecute | UnixFileMode.OtherExecute));
            w.Post("btnSearch", new() { ["ddlFiles"] = "TCLAIMS0302.CPS" });
            Assert.Equal("File Not Generated. Error happened during the execution of the MD5 exe", Error(w));
            // The source file stays in p when generation fails.
            Assert.True(File.Exists(p + "TCLAIMS0302.CPS"));
        }
        finally
        {
            File.SetUnixFileMode(exe, mode);
            File.Delete(p + "TCLAIMS0302.CPS");
        }
    }
}
