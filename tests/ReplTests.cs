/*
 * Drives the dispense (Repl_1) and deposit (Repl_2) replenishment pages: search and open, add,
 * update, edit as new, manual and difference GL entries, autocomplete, and the page opened with
 * query-string values. Open is the usual entry point; it searches by ATM and date and raises the
 * grid's row event. AddRepl inserts a replenishment straight into atm_repl_details and returns its
 * rid, which later assertions and GL references ('RPL' plus rid) use. Tests that write call
 * Cleanup for their terminal before and after, and Cleanup only touches rows dated from its from
 * date on, so the seeded April 2024 rows survive.
 */
using Xunit;

namespace ReconSS.Tests;

// Replenishment pages (Business/Repl_1.aspx dispense, Business/Repl_2.aspx deposit). Seeded: ATMs 0401 (RSS00401,
// dispense) and 0402 (RSS00402, deposit) with replenishments and ATM claims in April 2024; the tests add their own in 2025.
public class ReplTests
{
    /// <summary>
    /// Fields inside the date picker controls are posted under this prefix plus their control path,
    /// while other fields are given by their short ids.
    /// </summary>
    const string P = "ctl00$ContentPlaceHolder1$";

    // Searches the page for an ATM and a replenishment date (dd-MM-yyyy) and opens the first row.
    static WebForm Open(string page, string atm, string replDate)
    {
        var w = WebForm.LoggedIn();
        w.Get(page);
        w.Post("Button1", new() { ["txtTerminal"] = atm, [P + "DatePicker2$txtDate"] = replDate });
        w.Event("GridView1", "e$0");
        return w;
    }

    /// <summary>
    /// prev_repl_date is set seven days before date by subtracting an integer from the date. gl
    /// fills both amount_dispensed and gl_amount_dispensed, and each inserted row gets branch 101,
    /// SAR, record status '2', recon status '1' and status '010'. Amounts are spliced in as text,
    /// so "null" leaves a balance empty. The (decimal) cast unboxes the returned rid, which must
    /// therefore arrive as a boxed decimal, before it is narrowed to long.
    /// </summary>
    static long AddRepl(string terminal, string type, string date, string time, string opening, string closing, string gl) =>
        (long)(decimal)Db.Scalar($@"insert into atm_repl_details (terminal_id, branch_code, record_type, prev_repl_date, prev_repl_time,
            repl_date, repl_time, repl_curr, opening_balance, closing_balance, amount_dispensed, gl_amount_dispensed,
            record_status, recon_status, status_code, created_by) values ('{terminal}', '101', '{type}', date '{date}' - 7, '0800',
            '{date}', '{time}', 'SAR', {opening}, {closing}, {gl}, {gl}, '2', '1', '010', 1) returning rid");

    static void Cleanup(string terminal, string from = "2025-01-01")
    {
        // Runs first because recon_ref is 'RPL' plus the rid of a replenishment row. Once the
        // third statement removes those rows, this subquery would find nothing and the postings
        // would stay.
        Db.Exec($"delete from gl_posting_entries where recon_ref in (select 'RPL' || rid from atm_repl_details where terminal_id = '{terminal}' and repl_date >= '{from}')");
        // This table keys ATMs by the last four characters, so right('RSS00401', 4) gives '0401'.
        Db.Exec($"delete from banc_atm_repl_data where atm_no = right('{terminal}', 4) and repl_date >= '{from}'");
        Db.Exec($"delete from atm_repl_details where terminal_id = '{terminal}' and repl_date >= '{from}'");
    }

    [Fact]
    public void Repl1_SearchAndOpen_ShowsTheRecordItsClaimsDivertedAndFinacleDropped()
    {
        var w = Open("Business/Repl_1.aspx", "0401", "08-04-2024");
        Assert.Equal("RSS00401", w.Value("txtATMNumberAdd"));
        Assert.Equal("10:00:00", w.Value("txtRepTime"));
        Assert.Equal("500", w.Value("txtOverAllDiffer"));
        Assert.Contains("Overage", w.Text);
        Assert.Equal("1500", w.Value("txtDivertedSAR"));
        Assert.Equal("100", w.Value("txtDivertedUSD"));
        Assert.Equal("2500", w.Value("txtDebitDrop"));
        Assert.Contains("CL000107 RSS00401 03-04-2024 16:10:00 4000123412341234 400.00 Entered", w.Text);   // the claim of 03-04-2024
        Assert.DoesNotContain("5200567856785678", w.Text);  // the one of 10-04-2024 is outside the period
    }

    [Fact]
    public void Repl1_ChannelReplenishmentsAndDroppedTransactions()
    {
        var w = Open("Business/Repl_1.aspx", "0401", "08-04-2024");
        // Type 2 lists the B24 records and leaves out the FIN ones.
        w.Post("btnGetData", new() { ["ddlRepType"] = "2" });
        Assert.Contains("B24-55001", w.Text);
        Assert.DoesNotContain("FIN-77001", w.Text);
        w.Post("btnDropGet", new() { ["ddlDropSelection"] = "2" });
        Assert.Contains("FN0003", w.Text);
        Assert.DoesNotContain("FN0001", w.Text);
    }

    [Fact]
    public void Repl1_Add_ChecksTimesAndDateOrder_ThenSaves()
    {
        Cleanup("RSS00401");
        var w = WebForm.LoggedIn();
        w.Get("Business/Repl_1.aspx");
        w.Post("btnAdd");
        var form = new Dictionary<string, string>
        {
            ["DropDownList1"] = "101", ["txtATMNumberAdd"] = "RSS00401", [P + "datePrev$txtDate"] = "05-01-2025",
            ["txtPreTime"] = "09:30", [P + "dateCurrent$txtDate"] = "12-01-2025", ["txtRepTime"] = "10:15:00",
            ["ddlCurrency"] = "682", ["TextBox6"] = "250000", ["TextBox7"] = "300000", ["TextBox8"] = "0", ["ddlStatus"] = "010",
        };
        // This first save is refused because txtPreTime is 09:30 without seconds, while txtRepTime
        // carries them.
        w.Post("btnSave", form);
        // Every save is confirmed with btn_conf_ok before the page gives its answer.
        w.Post("btn_conf_ok");
        Assert.Contains("time fields must be entered correctly", w.Text);
        form["txtPreTime"] = "09:30:00";
        // With the time now complete, the previous date is set after the current one to reach the
        // date-order check.
        form[P + "datePrev$txtDate"] = "13-01-2025";
        w.Post("btnSave", form);
        w.Post("btn_conf_ok");
        Assert.Contains("Previos Replenishment Date should be less than Replenishment Date", w.Text);
        form[P + "datePrev$txtDate"] = "05-01-2025";
        w.Post("btnSave", form);
        w.Post("btn_conf_ok");
        Assert.Contains("Replenishment data Saved", w.Text);
        // Worked conversion: 10:15:00 is stored as repl_time '1015', 12-01-2025 becomes the date
        // 2025-01-12, and TextBox6 supplies the dispensed 250000.
        Assert.Equal(1L, Db.Scalar(@"select count(*) from atm_repl_details where terminal_id = 'RSS00401' and repl_date = '2025-01-12'
            and repl_time = '1015' and prev_repl_date = '2025-01-05' and amount_dispensed = 250000 and status_code = '010'"));
        Cleanup("RSS00401");
    }

    [Fact]
    public void Repl1_Update_NeedsOpeningBalance_ThenSavesAndRecomputesTheResult()
    {
        Cleanup("RSS00401");
        // Opening balance is inserted as null, so the save below must stop at the opening-balance
        // check.
        var rid = AddRepl("RSS00401", "009", "2025-02-10", "1000", "null", "100000", "200000");
        var w = Open("Business/Repl_1.aspx", "0401", "10-02-2025");
        // Raising the TextBox12 change event puts 99000 into the form before the save.
        w.Event("TextBox12", "", new() { ["TextBox12"] = "99000" });
        w.Post("btnSave");
        w.Post("btn_conf_ok");
        Assert.Contains("Please enter opening balance", w.Text);

        // The balance is set in the table and the record reopened, so the page reads 300000 as its
        // opening balance.
        Db.Exec($"update atm_repl_details set opening_balance = 300000 where rid = {rid}");
        w = Open("Business/Repl_1.aspx", "0401", "10-02-2025");
        w.Post("btnSave", new() { ["TextBox12"] = "99000", ["TextBox1"] = "Recounted" });
        w.Post("btn_conf_ok");
        Assert.Contains("Replenishment data Saved", w.Text);
        Assert.Equal("1,000", w.Value("txtOverAllDiffer"));   // TextBox12_TextChanged: 300000 - 99000 - 200000
        // The save writes TextBox12 as closing_balance and TextBox1 as error_description, and
        // moves recon_status from the '1' that AddRepl set to '2'.
        Assert.Equal(1L, Db.Scalar($"select count(*) from atm_repl_details where rid = {rid} and closing_balance = 99000 and recon_status = '2' and error_description = 'Recounted'"));
        Cleanup("RSS00401");
    }

    [Fact]
    public void Repl1_EditAsNew_ReentersTheRecordAndSupersedesTheOld()
    {
        Cleanup("RSS00401");
        var rid = AddRepl("RSS00401", "009", "2025-03-10", "1000", "300000", "100000", "200000");
        Db.Exec($"update atm_repl_details set ej_flag = 'N' where rid = {rid}");
        var w = Open("Business/Repl_1.aspx", "0401", "10-03-2025");
        w.Post("btnEdit");
        // Edit as new starts the copy with status 020, read here from the posted form values.
        Assert.Equal("020", w.Fields()[w.Name("ddlStatus")]);
        w.Post("btnSave", new() { ["TextBox6"] = "199000" });
        w.Post("btn_conf_ok");
        Assert.Contains("Replenishment data Saved", w.Text);
        // The original is marked 090. A child row whose parent_rid points at it carries the new
        // amount, status 020, modify reason 4, and the original's opening balance and currency.
        Assert.Equal("090", Db.Scalar($"select status_code from atm_repl_details where rid = {rid}"));
        Assert.Equal(1L, Db.Scalar($@"select count(*) from atm_repl_details where parent_rid = {rid} and amount_dispensed = 199000
            and status_code = '020' and modify_reason = '4' and opening_balance = 300000 and repl_curr = 'SAR'"));
        // the superseded one counts nowhere on the cash recon summary, nor takes the checker's approval of a manual GL entry
        Db.Exec(@"insert into banc_atm_repl_data (atm_no, atm_type, repl_date, repl_time, repl_cur, gl_account, opening_balance,
            closing_balance, rec_status, created_by) values ('0401', '009', '2025-03-10', '100000', 682, '1030000401', 300000, 100000, '007', 1)");
        // The status-007 banc_atm_repl_data row inserted just above is what the Manual GL Entry
        // search finds, and a$0 followed by btnApprove approves it.
        w.Get("Business/ManualGLEntry.aspx");
        w.Post("btnSearch", new() { [P + "dtSearchReplDate$txtDate"] = "10-03-2025", ["ddlRecordStatus"] = "007" });
        w.Event("GridView1", "a$0");
        w.Post("btnApprove");
        // string_agg over every row of that ATM and date gives exactly "020", so the approval
        // marked only the child; had the 090 row been marked too, the result would hold both
        // codes.
        Assert.Equal("020", Db.Scalar("select string_agg(status_code, ',') from atm_repl_details where terminal_id = 'RSS00401' and repl_date = '2025-03-10' and gl_manual_status = 'A'"));
        w.Get("Business/ATMCashReconS.aspx");
        w.Post("Button1", new() { ["txtDate"] = "10-03-2025", ["ddlRecordType"] = "009" });
        // The summary row uses the child's dispensed 199000, not the superseded 200000, beside
        // opening 300000 and closing 100000.
        Assert.Contains("Unmatched 1 300000 100000 199000", w.Text);
        Assert.Contains("Replenished ATMs 1 View Select EJ Available, GL Missing 0 View Select EJ Missing, GL Available 0 View Select GL Manual Entry Approved 1", w.Text);
        w.Event("gvGL", "v$1");
        // Split returns one more piece than there are occurrences, so 2 pieces means the text
        // appears once; a listed superseded row would make 3.
        Assert.Equal(2, w.Text.Split("RSS00401 Dispense").Length);     // listed once among the replenished ATMs
        Cleanup("RSS00401");
    }

    [Fact]
    public void Repl1_ManualGlEntry_ChecksItsFields_ThenSavesAPreApprovedEntry()
    {
        Cleanup("RSS00401");
        var rid = AddRepl("RSS00401", "009", "2025-04-10", "1000", "300000", "100000", "200000");
        var w = Open("Business/Repl_1.aspx", "0401", "10-04-2025");
        w.Post("btnManualGLEntry");
        // After confirming, the GL form opens filled with the record's terminal and date.
        w.Post("btn_confirm_ok_glentry");
        Assert.Equal("RSS00401", w.Value("txtTerminalID"));
        Assert.Equal("10-04-2025", w.Value("dtReplDate$txtDate"));
        // Each post sends only the field under check, and the checks come in a fixed order:
        // retract amount, balances, date, time, account.
        w.Post("btnSaveManualGlEntry", new() { ["txtRetract"] = "1x" });
        Assert.Contains("Please Enter correct Retract Amount", w.Text);
        w.Post("btnSaveManualGlEntry", new() { ["txtRetract"] = "50", ["txtOpeningBalance"] = "0", ["txtClosingBalance"] = "" });
        Assert.Contains("Either Opening Balance or Closing Balance greater than zero", w.Text);
        w.Post("btnSaveManualGlEntry", new() { ["txtOpeningBalance"] = "300000", [P + "dtReplDate$txtDate"] = "" });
        Assert.Contains("Please enter Replenishment Date", w.Text);
        w.Post("btnSaveManualGlEntry", new() { [P + "dtReplDate$txtDate"] = "10-04-2025", ["txtReplTime"] = "" });
        Assert.Contains("Please enter Replenishment Time", w.Text);
        w.Post("btnSaveManualGlEntry", new() { ["txtReplTime"] = "10:00:00", ["txtGLAccountNo"] = "" });
        Assert.Contains("Please enter Account No.", w.Text);
        w.Post("btnSaveManualGlEntry", new() { ["txtGLAccountNo"] = "1030000401" });
        Assert.Contains("Manual GL Entry Saved!!", w.Text);
        // The saved row takes the replenishment's rid, atm_no '0401', the record type as atm_type,
        // 10:00:00 as the six-digit '100000', and currency 682 from the dropdown.
        Assert.Equal(1L, Db.Scalar($@"select count(*) from banc_atm_repl_data where rid = {rid} and atm_no = '0401' and atm_type = '009'
            and repl_date = '2025-04-10' and repl_time = '100000' and repl_cur = 682 and opening_balance = 300000 and retract_amt = 50
            and rec_status = '007'"));
        Cleanup("RSS00401");
    }

    [Fact]
    public void Repl1_DifferenceGlEntry_NeedsAShortageType_ThenCreatesAndDeletes()
    {
        Cleanup("RSS00401");
        // Worked shortage: opening 300000 minus closing 100000 minus GL 200800 is -800, an 800
        // shortage.
        var rid = AddRepl("RSS00401", "009", "2025-05-10", "1000", "300000", "100000", "200800");
        var w = Open("Business/Repl_1.aspx", "0401", "10-05-2025");
        w.Post("btn_DifferenceGlEntry");
        Assert.Contains("Please Select Shortage Type", w.Text);
        w.Event("ddlShortageType", "", new() { ["ddlShortageType"] = "1" });
        Assert.Contains("1020000401", w.Text);   // the ATM's shortage account
        w.Post("btn_GlEntrySave", new() { ["txt_GL_Desc"] = "Shortage 0401" });
        Assert.Contains("Successfully Created Entry", w.Text);
        // The entry carries 'RPL' plus rid, the same link Cleanup removes by, and starts
        // unapproved.
        Assert.Equal(1L, Db.Scalar($@"select count(*) from gl_posting_entries where recon_ref = 'RPL{rid}' and ch_type = 5
            and gl_type = 'ATM Shortage' and amount = 800 and settle_acct = '1020000401' and account = '1030000401'
            and gl_desc = 'Shortage 0401' and gl_date = '2025-05-10' and approved = 0"));
        w.Post("btn_GlEntryCancel");
        // Reopening the dialog on an existing entry reports it instead of making a second one, and
        // the delete then removes it.
        w.Post("btn_DifferenceGlEntry");
        Assert.Contains("GL Entry already created", w.Text);
        w.Post("btn_GlEntryDelete");
        Assert.Contains("Successfully Deleted Entry", w.Text);
        Assert.Equal(0L, Db.Scalar($"select count(*) from gl_posting_entries where recon_ref = 'RPL{rid}'"));
        Cleanup("RSS00401");
    }

    [Fact]
    public void Repl1_BalancesChanged_ComputeTheOverallDifference()
    {
        var w = WebForm.LoggedIn();
        w.Get("Business/Repl_1.aspx");
        w.Post("btnAdd");
        // Worked: TextBox11 400000 minus TextBox12 248000 minus TextBox3 150000 is 2000, shown as
        // 2,000.
        w.Event("TextBox12", "", new() { ["TextBox3"] = "150000", ["TextBox11"] = "400000", ["TextBox12"] = "248000" });
        Assert.Equal("2,000", w.Value("txtOverAllDiffer"));
    }

    [Fact]
    public void Repl1_AutocompleteListsTheAtmNumbers_AsTheUserTypes()
    {
        var w = WebForm.LoggedIn();
        w.Get("Business/Repl_1.aspx");
        Assert.Contains("<datalist", w.Html);
        // The extender is named by its full escaped id in __acx. The answer is a JSON list holding
        // only 0401, while the same query on the deposit page returns only 0402.
        w.Get("Business/Repl_1.aspx?__acx=" + Uri.EscapeDataString(P + "AutoCompleteExtender1") + "&prefixText=04&count=10");
        Assert.Equal("[\"0401\"]", w.Html);
    }

    [Fact]
    public void Repl1_FromAtmCashReconS_SearchesOrOpensTheEjMissingRecord()
    {
        var w = WebForm.LoggedIn();
        // The previous and current dates bound the search, so the 15-04-2024 row shows and the
        // 22-04-2024 one does not.
        w.Get("Business/Repl_1.aspx?atmno=0401&pReplDate=08-04-2024&pReplTime=10:00:00&ReplDate=15-04-2024&ReplTime=11:00:00");
        Assert.Contains("15-04-2024", w.Text);
        Assert.DoesNotContain("22-04-2024", w.Text);
        // status=4 with type and balances opens the record form instead, filled from the query;
        // openingBalance lands in TextBox11.
        w.Get("Business/Repl_1.aspx?atmno=0401&ReplDate=22-04-2024&ReplTime=09:30&status=4&type=Dispense&replCurrency=SAR&openingBalance=420000&closingBalance=180000");
        Assert.Equal("RSS00401", w.Value("txtATMNumberAdd"));
        Assert.Equal("420000", w.Value("TextBox11"));
        Assert.Contains("EJ Missing", w.Text);
        Assert.Null(w.Value("txtTerminal"));     // the search is hidden
        w.Post("btnCancel");
        // Opened this way, cancel answers with a script that closes the window.
        Assert.Contains("window.close()", w.Html);
    }

    [Fact]
    public void Repl2_SearchAndOpen_ShowsTheRecordWithRejectedAndRetracted()
    {
        var w = Open("Business/Repl_2.aspx", "0402", "08-04-2024");
        Assert.Equal("RSS00402", w.Value("txtATMNumberAdd"));
        Assert.Equal("1000", w.Value("TextBox15"));
        Assert.Equal("400", w.Value("txtRejected"));
        Assert.Equal("650", w.Value("txtRetracted"));
        Assert.Contains("CL000109 RSS00402 02-04-2024 10:05:00 4000123499998888 1000.00 SAMA Claim (CPS)", w.Text);   // SAMA's, no ATM type
    }

    [Fact]
    public void Repl2_Add_ChecksTheDates_ThenSaves_AndUpdateNeedsTheOpeningBalance()
    {
        Cleanup("RSS00402");
        var w = WebForm.LoggedIn();
        w.Get("Business/Repl_2.aspx");
        w.Post("btnAdd");
        var form = new Dictionary<string, string>
        {
            ["DropDownList1"] = "102", ["txtATMNumberAdd"] = "RSS00402", [P + "datePrev$txtDate"] = "20-01-2025",
            ["txtPreTime"] = "08:00:00", [P + "dateCurrent$txtDate"] = "15-01-2025", ["txtRepTime"] = "9:00",
            ["ddlCurrency"] = "682", ["TextBox6"] = "80000", ["ddlStatus"] = "010",
        };
        // txtRepTime 9:00 has a one-digit hour and no seconds, so the time check fires before the
        // date order is looked at.
        w.Post("btnSave", form);
        w.Post("btn_conf_ok");
        Assert.Contains("time fields must be entered correctly", w.Text);
        form["txtRepTime"] = "09:00:00";
        w.Post("btnSave", form);
        w.Post("btn_conf_ok");
        Assert.Contains("Previos Replenishment Date should be less than Replenishment Date", w.Text);
        form[P + "dateCurrent$txtDate"] = "27-01-2025";
        w.Post("btnSave", form);
        w.Post("btn_conf_ok");
        Assert.Contains("Replenishment data Saved", w.Text);
        // The deposit page stores record_type '030', takes the branch from DropDownList1, and
        // stores 09:00:00 as '0900'.
        Assert.Equal(1L, Db.Scalar(@"select count(*) from atm_repl_details where terminal_id = 'RSS00402' and record_type = '030'
            and repl_date = '2025-01-27' and repl_time = '0900' and amount_dispensed = 80000 and branch_code = '102'"));

        w = Open("Business/Repl_2.aspx", "0402", "27-01-2025");
        w.Post("btnSave");
        w.Post("btn_conf_ok");
        // The added row has no opening balance, so an update of it is refused.
        Assert.Contains("Please enter opening balance", w.Text);
        Cleanup("RSS00402");
    }

    [Fact]
    public void Repl2_Update_EditAsNew_AndManualGlEntry()
    {
        Cleanup("RSS00402");
        var rid = AddRepl("RSS00402", "030", "2025-02-10", "0900", "1000", "91000", "89000");
        var w = Open("Business/Repl_2.aspx", "0402", "10-02-2025");
        w.Post("btnSave", new() { ["TextBox6"] = "90000" });
        w.Post("btn_conf_ok");
        Assert.Contains("Replenishment data Saved", w.Text);
        Assert.Equal(90000m, Db.Scalar($"select amount_dispensed from atm_repl_details where rid = {rid}"));

        w = Open("Business/Repl_2.aspx", "0402", "10-02-2025");
        w.Post("btnEdit");
        w.Post("btnSave", new() { ["TextBox6"] = "89500" });
        w.Post("btn_conf_ok");
        Assert.Contains("Replenishment data Saved", w.Text);
        Assert.Equal(1L, Db.Scalar($"select count(*) from atm_repl_details where parent_rid = {rid} and amount_dispensed = 89500 and status_code = '020'"));

        w = Open("Business/Repl_2.aspx", "0402", "10-02-2025");
        w.Post("btnManualGLEntry");
        w.Post("btn_confirm_ok_glentry");
        // The GL form on this page carries the deposit record type 030.
        Assert.Equal("030", w.Fields()[w.Name("ddlReplType")]);
        w.Post("btnSaveManualGlEntry", new() { ["txtOpeningBalance"] = "", ["txtClosingBalance"] = "" });
        Assert.Contains("Either Opening Balance or Closing Balance greater than zero", w.Text);
        w.Post("btnSaveManualGlEntry", new() { ["txtClosingBalance"] = "91000", ["txtGLAccountNo"] = "" });
        Assert.Contains("Please enter Account No.", w.Text);
        w.Post("btnSaveManualGlEntry", new() { ["txtGLAccountNo"] = "1060000402" });
        Assert.Contains("Manual GL Entry Saved!!", w.Text);
        // No retract amount was posted here, and the row keeps retract_amt null rather than zero.
        Assert.Equal(1L, Db.Scalar(@"select count(*) from banc_atm_repl_data where atm_no = '0402' and atm_type = '030'
            and repl_date = '2025-02-10' and closing_balance = 91000 and retract_amt is null and rec_status = '007'"));
        Cleanup("RSS00402");
    }

    [Fact]
    public void Repl2_DifferenceGlEntry_OfAnOverage_CreatesAndDeletes()
    {
        Cleanup("RSS00402");
        // Worked overage: closing 90000 minus opening 0 minus GL 89000 is 1000, the amount
        // asserted below.
        var rid = AddRepl("RSS00402", "030", "2025-03-10", "0900", "0", "90000", "89000");
        var w = Open("Business/Repl_2.aspx", "0402", "10-03-2025");
        // There is no shortage-type step here: the overage account shows at once, and the save
        // needs no description.
        w.Post("btn_DifferenceGlEntry");
        Assert.Contains("1040000402", w.Text);   // the ATM's deposit overage account
        w.Post("btn_GlEntrySave");
        Assert.Contains("Successfully Created Entry", w.Text);
        Assert.Equal(1L, Db.Scalar($"select count(*) from gl_posting_entries where recon_ref = 'RPL{rid}' and gl_type = 'ATM Overage' and amount = 1000 and settle_acct = '1040000402'"));
        w.Post("btn_GlEntryCancel");
        w.Post("btn_DifferenceGlEntry");
        w.Post("btn_GlEntryDelete");
        Assert.Contains("Successfully Deleted Entry", w.Text);
        Cleanup("RSS00402");
    }

    [Fact]
    public void Repl2_AutocompleteAndTheEjMissingRecord()
    {
        var w = WebForm.LoggedIn();
        w.Get("Business/Repl_2.aspx?__acx=" + Uri.EscapeDataString(P + "AutoCompleteExtender1") + "&prefixText=04&count=10");
        Assert.Equal("[\"0402\"]", w.Html);
        w.Get("Business/Repl_2.aspx?atmno=0402&ReplDate=08-04-2024&ReplTime=09:00&status=4&type=Deposit&replCurrency=SAR&openingBalance=0&closingBalance=120000");
        Assert.Equal("RSS00402", w.Value("txtATMNumberAdd"));
        Assert.Equal("250", w.Value("txtRetracted"));
        w.Post("btnCancel");
        Assert.Contains("window.close()", w.Html);
    }
}
