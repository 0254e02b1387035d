/*
 * Exercises the job, load, monitoring and archive pages end to end. Tests seed rows or files named
 * with T9, drive a page through WebForm, check both the rendered text and the database, and remove
 * their data in finally blocks so failures do not leak into other tests. Long-running jobs are
 * followed by posting the page's timer repeatedly through TickUntil. Dates are relative to today
 * through Day: dd-MM-yyyy for text boxes, yyyy-MM-dd for dropdown values and timestamps. Seeded
 * tests use distinct day offsets to keep their data apart, while RECONS, Archive and POSMonitor
 * also read rows already in the database.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace ReconSS.Tests;

// Jobs, loading and monitoring: Monitor, MonitorRecon, MonitorHistory, EJHistory, FLS, RECONS, Archive, POSMonitor.
public class JobsTests
{
    /// <summary>
    /// Full unique name of Timer1; posting it stands in for the browser's periodic refresh on the
    /// monitor pages.
    /// </summary>
    const string Timer = "ctl00$ContentPlaceHolder1$Timer1";

    /// <summary>
    /// Returns the date daysAgo days before today in the given format; for example, Day(1,
    /// "yyyy-MM-dd") gives yesterday in year-month-day order.
    /// </summary>
    static string Day(int daysAgo, string format = "dd-MM-yyyy") => DateTime.Today.AddDays(-daysAgo).ToString(format);

    // Ticks the monitor's timer until the text holds `until`; returns every text seen.
    static string TickUntil(WebForm w, string until)
    {
        var seen = "";
        // Runs at most 30 ticks 300 ms apart, about nine seconds. The loop tests the accumulated
        // text, so a status shown on one tick and replaced on the next still counts. It returns
        // without failing when the text never appears, leaving the caller's assert to fail.
        for (int i = 0; i < 30 && !seen.Contains(until); i++)
        {
            Thread.Sleep(300);
            w.Event(Timer);
            seen += w.Text;
        }
        return seen;
    }

    static void CleanLoads(string like)
    {
        // Deletes child rows first: transactions belonging to the matching loads, then the loads,
        // then the pending incoming files. The argument is a SQL LIKE pattern such as "T9_%",
        // written straight into each statement.
        Db.Exec($"delete from channel_transactions where file_id in (select file_id from loaded_files where file_name like '{like}')");
        Db.Exec($"delete from loaded_files where file_name like '{like}'");
        Db.Exec($"delete from incoming_files where file_name like '{like}'");
    }

    [Fact]
    public void Monitor_StartLoadJob_TicksShowStartedInProgressCompleted_AndTheFileIsLoaded()
    {
        // The E'' string turns \n into real newlines. The header H|9901 gives the file number,
        // followed by two full detail lines and one truncated line, which should yield 2 loaded, 1
        // rejected and 3 total.
        Db.Exec($"insert into incoming_files values ('T9_POS_SW.txt', 'POS_SW', current_date - 30, E'H|9901\\nD|8001|4000123412341234|POS00011|10.00|D\\nD|8002|4000123412341234|POS00011|20.00|C\\nD|broken\\n')");
        try
        {
            var w = WebForm.LoggedIn();
            w.Get("Business/Monitor.aspx");
            w.Event("ddlJobs", "", new() { ["ddlJobs"] = "POS_LOAD" });
            w.Event("ddlFiles", "", new() { ["ddlFiles"] = "POS_SW" });
            // The posted date matches the incoming file's date, 30 days back.
            w.Post("btnStart", new() { ["txtDate"] = Day(30) });
            Assert.Contains("Job Started", w.Text);
            var seen = TickUntil(w, "Job completed");
            Assert.Contains("Job in Progress...", seen);
            Assert.Contains("Job completed", seen);
            Assert.Contains("1 file(s) loaded: 2 records, 1 rejected", w.Text);
            // Concatenates file number, loaded, rejected and total into one string so a single
            // scalar checks all four; '002' is the status the FLS tests show as Completed.
            Assert.Equal("9901 2 1 3", Db.Scalar("select file_number || ' ' || records_loaded || ' ' || records_rejected || ' ' || total_records from loaded_files where file_name = 'T9_POS_SW.txt' and processing_status = '002'"));
            // The 10.00 D and 20.00 C records sum to 30.00, so amounts are stored unsigned
            // whatever their D/C flag.
            Assert.Equal(30.00m, Db.Scalar("select sum(amount) from channel_transactions t join loaded_files l using (file_id) where l.file_name = 'T9_POS_SW.txt'"));
        }
        finally
        {
            CleanLoads("T9_%");
            Db.Exec("delete from job_runs where job_name = 'POS_LOAD'");
        }
    }

    [Fact]
    public void Monitor_Mistakes_NoDate_NoJob_NoFilesForAllTypes()
    {
        var w = WebForm.LoggedIn();
        w.Get("Business/Monitor.aspx");
        w.Event("ddlJobs", "", new() { ["ddlJobs"] = "FINACLE_LOAD" });
        w.Event("ddlFiles", "", new() { ["ddlFiles"] = "FIN_A12" });
        // No date is posted, so the start is refused before any job runs.
        w.Post("btnStart");
        Assert.Contains("please enter a date", w.Text);
        w.Event("chkAll", "", new() { ["chkAll"] = "on" });
        // aspNetDisabled is the class ASP.NET adds to disabled controls; ticking chkAll disables
        // the single-file list.
        Assert.Contains("aspNetDisabled", Regex.Match(w.Html, "<select[^>]*ddlFiles[^>]*>").Value);
        w.Post("btnStart", new() { ["chkAll"] = "on", ["txtDate"] = Day(31) });
        Assert.Contains("No files to load for " + Day(31), w.Text);
        // A run that finds no files leaves no job_runs row.
        Assert.Equal(0L, Db.Scalar("select count(*) from job_runs where job_name = 'FINACLE_LOAD'"));
        // The configuration radio posts under the group name LoadType and swaps ddlJobs to the
        // configuration jobs, EJ_LOADER among them.
        w.Event("ctl00$ContentPlaceHolder1$rdtypeConfig", "", new() { ["LoadType"] = "rdtypeConfig" });
        Assert.Contains("EJ_LOADER", w.Html);
        w.Post("btnStart", new() { ["txtDate"] = Day(1) });
        Assert.Contains("please select the job", w.Text);
    }

    [Fact]
    public void Monitor_ConfigurationJob_RunsTheCSLoader_OrShowsTheException()
    {
        // Resolves from the test output folder, four levels up, to the drop folder the
        // configuration loader reads.
        var folder = Path.GetFullPath("../../../../var/csloader/EJ");
        Directory.CreateDirectory(folder);
        // One line with a terminal, two timestamps and the count 42 asserted below, plus one
        // unparsable line, giving 1 loaded and 1 rejected.
        var line = $"ATM00901|{Day(1, "yyyy-MM-dd")} 00:00:00|{Day(3, "yyyy-MM-dd")} 09:00:00|42\nnot a run\n";
        try
        {
            File.WriteAllText(Path.Combine(folder, "T9_EJ.txt"), line);
            var w = WebForm.LoggedIn();
            w.Get("Business/Monitor.aspx");
            w.Event("ctl00$ContentPlaceHolder1$rdtypeConfig", "", new() { ["LoadType"] = "rdtypeConfig" });
            // LoadType is sent with every post so the page stays in configuration mode.
            w.Event("ddlJobs", "", new() { ["ddlJobs"] = "EJ_LOADER", ["LoadType"] = "rdtypeConfig" });
            w.Post("btnStart", new() { ["txtDate"] = Day(1), ["LoadType"] = "rdtypeConfig" });
            Assert.Contains("Process Completed Successfully!!", w.Text);
            Assert.Equal(42m, Db.Scalar("select txn_count from ej_runs where term_id = 'ATM00901' and file_name = 'T9_EJ.txt'"));
            // The loader takes the file out of the drop folder after loading. The cleanup still
            // searches subfolders for any name ending in T9_EJ.txt.
            Assert.False(File.Exists(Path.Combine(folder, "T9_EJ.txt")));
            Assert.Contains("T9_EJ.txt: 1 EJ runs loaded, 1 rejected", w.Text);

            File.WriteAllText(Path.Combine(folder, "T9_EJ.txt"), line);
            // An impossible calendar date makes the run fail, and the page shows only a generic
            // pointer to the log.
            w.Post("btnStart", new() { ["txtDate"] = "31-02-2024", ["LoadType"] = "rdtypeConfig" });
            Assert.Contains("Exception: Please Refer to application Log", w.Text);
        }
        finally
        {
            foreach (var f in Directory.GetFiles(folder, "*T9_EJ.txt", SearchOption.AllDirectories)) File.Delete(f);
            Db.Exec("delete from ej_runs where term_id = 'ATM00901'");
            Db.Exec("delete from job_runs where job_name = 'EJ_LOADER'");
        }
    }

    // POS (channel 2), 40 days ago: settlement 8101 10 D, 8102 20 D; switch 8101 10 D, 8103 5 C twice.
    static void SeedPosRecon()
    {
        Db.Exec("insert into loaded_files (file_id, file_name, file_type, rc_code, record_date, file_number, processing_status) values " +
                "(9901, 'T9_POS_SET.txt', 'POS_SET', 2, current_date - 40, 'T9S', '002'), (9902, 'T9_POS_SW.txt', 'POS_SW', 2, current_date - 40, 'T9W', '002')");
        Db.Exec("insert into channel_transactions (file_id, rc_code, file_type, tran_date, rrn, amount, dr_cr) values " +
                "(9901, 2, 'POS_SET', current_date - 40, '8101', 10, 'D'), (9901, 2, 'POS_SET', current_date - 40, '8102', 20, 'D'), " +
                "(9902, 2, 'POS_SW', current_date - 40, '8101', 10, 'D'), (9902, 2, 'POS_SW', current_date - 40, '8103', 5, 'C'), (9902, 2, 'POS_SW', current_date - 40, '8103', 5, 'C')");
    }

    [Fact]
    public void MonitorRecon_StartReconJob_MatchesTheRecordsAndSumsThemUp()
    {
        // Both seeded files are named with T9_, so CleanLoads in the finally block removes them
        // and their transactions.
        SeedPosRecon();
        try
        {
            var w = WebForm.LoggedIn();
            w.Get("Business/MonitorRecon.aspx");
            w.Event("ddlChannels", "", new() { ["ddlChannels"] = "2" });
            // Once a channel is chosen, the all-events box renders disabled.
            Assert.Contains("disabled", Regex.Match(w.Html, "<input[^>]*chkAll[^>]*>").Value);
            w.Event("ddlEvents", "", new() { ["ddlEvents"] = "21" });
            w.Post("btnStart", new() { ["txtDate"] = Day(40) });
            Assert.Contains("Job Started", w.Text);
            Assert.Contains("STARTED", w.Text);
            Assert.Contains("1 event(s) reconciled", TickUntil(w, "1 event(s) reconciled"));
            // Traced from the seed: 8101 is in both files, giving 1 match of 10.00. 8102 is only
            // in settlement, giving 1 non-match recon of 20.00 debit. 8103 is only in the switch,
            // giving 1 non-match transaction of 5.00 credit, and its second copy counts as 1
            // duplicate of 5.00. file_no is the switch file's number, T9W.
            Assert.Equal("T9W 1 10.00 1 20.00 1 5.00 1 5.00", Db.Scalar("select file_no || ' ' || number_of_match || ' ' || matched_amount || ' ' || non_match_recon || ' ' || " +
                "non_match_recon_amount_dr || ' ' || non_match_transaction || ' ' || non_match_tran_amount_cr || ' ' || duplicate_number || ' ' || duplicate_amount_cr " +
                "from recon_summary where rc_code = 2 and re_code = 21 and settle_date = current_date - 40"));
        }
        finally
        {
            // Results reference the summary's recon_id, so they are deleted before the summary
            // rows.
            Db.Exec("delete from recon_results where recon_id in (select recon_id from recon_summary where settle_date = current_date - 40)");
            Db.Exec("delete from recon_summary where settle_date = current_date - 40");
            CleanLoads("T9_%");
            Db.Exec("delete from job_runs where job_name = 'POS_RECON'");
        }
    }

    [Fact]
    public void MonitorRecon_AllEvents_NeedsADate_AndLoadedFiles()
    {
        var w = WebForm.LoggedIn();
        w.Get("Business/MonitorRecon.aspx");
        w.Event("ddlChannels", "", new() { ["ddlChannels"] = "1" });
        w.Event("chkAll", "", new() { ["chkAll"] = "on" });
        // Ticking chkAll disables the single-event list.
        Assert.Contains("aspNetDisabled", Regex.Match(w.Html, "<select[^>]*ddlEvents[^>]*>").Value);
        w.Post("btnStart", new() { ["chkAll"] = "on" });
        Assert.Contains("please enter a date", w.Text);
        w.Post("btnStart", new() { ["chkAll"] = "on", ["txtDate"] = Day(41) });
        // Nothing is loaded for channel 1 on that day, so the run is refused before starting.
        Assert.Contains("No files loaded for " + Day(41), w.Text);
    }

    [Fact]
    public void MonitorHistory_ListsTheRunsNewestFirst_InPages()
    {
        // Eleven runs start 1 to 11 minutes ahead of now, so run 11 is newest and sorts first. At
        // ten rows a page, page 1 holds runs 11 down to 2 and page 2 holds run 1.
        Db.Exec("insert into job_runs (job_name, job_type, run_date, status, start_time, end_time, message) " +
                "select 'T9_JOB', 'L', current_date, 'COMPLETED', now() + i * interval '1 minute', now() + i * interval '1 minute', 'T9 run ' || i from generate_series(1, 11) i");
        try
        {
            var w = WebForm.LoggedIn();
            w.Get("Business/MonitorHistory.aspx");
            Assert.Contains("T9 run 11", w.Text);
            Assert.Contains("T9 run 2", w.Text);
            // The trailing space keeps "T9 run 1" from matching runs 10 and 11.
            Assert.DoesNotContain("T9 run 1 ", w.Text);
            w.Event("GridView1", "Page$2");
            Assert.Contains("T9 run 1 ", w.Text);
            Assert.DoesNotContain("T9 run 2", w.Text);
        }
        finally
        {
            Db.Exec("delete from job_runs where job_name = 'T9_JOB'");
        }
    }

    [Fact]
    public void EJHistory_RunsOfAnATM_InPages_CorrectTheReplenishmentDate()
    {
        // For i = 1..11: cut-off i days back at midnight, replenishment the day before at 09:00,
        // count 10 + i. T9_EJ_1 is the newest run.
        Db.Exec("insert into ej_runs (term_id, lastrun_cutoff, lastrun_replenishment, txn_count, file_name) " +
                "select 'ATM00902', current_date - i, current_date - i - 1 + time '09:00', 10 + i, 'T9_EJ_' || i from generate_series(1, 11) i");
        try
        {
            var w = WebForm.LoggedIn();
            w.Get("Business/EJHistory.aspx");
            // The lowercase terminal id still finds the runs, so the search ignores case.
            w.Post("Button1", new() { ["txtATM"] = "atm00902" });
            Assert.Contains("T9_EJ_10", w.Text);
            Assert.DoesNotContain("T9_EJ_11", w.Text);
            // Paging goes through the ddlPages dropdown rather than grid page links; page 2 holds
            // the oldest run, T9_EJ_11.
            w.Event("ddlPages", "", new() { ["ddlPages"] = "2" });
            Assert.Contains("T9_EJ_11", w.Text);
            w.Post("Button1", new() { ["txtATM"] = "ATM00902" });
            w.Event("GridView1", "e$0");
            // Row 0 is T9_EJ_1, whose cut-off is yesterday at midnight.
            Assert.Equal(Day(1, "yyyy-MM-dd") + " 00:00:00", w.Value("txtCutOff"));
            w.Post("btnSave", new() { ["txtRepl"] = Day(1, "yyyy-MM-dd") + " 10:00:00" });
            // 10:00 yesterday is after the midnight cut-off, so the save is refused.
            Assert.Contains("The replenishment date must be before the cut-off", w.Text);
            w.Event("GridView1", "e$0");
            w.Post("btnSave", new() { ["txtRepl"] = Day(2, "yyyy-MM-dd") + " 14:30:00" });
            Assert.Contains("Transaction saved", w.Text);
            // 14:30 two days back is before the cut-off, and the stored timestamp reads back equal
            // to that moment.
            Assert.Equal(DateTime.Today.AddDays(-2).AddHours(14.5), Db.Scalar("select lastrun_replenishment from ej_runs where file_name = 'T9_EJ_1'"));
            w.Event("GridView1", "e$0");
            w.Post("btnCancel");
            // After cancel the field is not in the page at all, so Value returns null.
            Assert.Null(w.Value("txtRepl"));
        }
        finally
        {
            Db.Exec("delete from ej_runs where term_id = 'ATM00902'");
        }
    }

    [Fact]
    public void FLS_FindALoadedFile_ItsSummary_AndRevertIt()
    {
        // A completed load ('002') with 2 loaded, 1 rejected and 3 total, matching the two
        // transactions seeded next.
        Db.Exec("insert into loaded_files (file_id, file_name, file_type, rc_code, record_date, file_number, proc_start_time, proc_end_time, processing_status, records_loaded, records_rejected, total_records) " +
                "values (9911, 'T9_FIN_A12.txt', 'FIN_A12', 6, current_date - 50, 'T9-1', now(), now(), '002', 2, 1, 3)");
        Db.Exec("insert into channel_transactions (file_id, rc_code, file_type, tran_date, rrn, amount, dr_cr) values " +
                "(9911, 6, 'FIN_A12', current_date - 50, '5001', 1, 'D'), (9911, 6, 'FIN_A12', current_date - 50, '5002', 2, 'D')");
        try
        {
            var w = WebForm.LoggedIn();
            w.Get("Business/FLS.aspx");
            w.Event("ddlChannels", "", new() { ["ddlChannels"] = "6" });
            // Dropdown values use yyyy-MM-dd, while the summary text shows dd-MM-yyyy.
            w.Event("ddlDates", "", new() { ["ddlDates"] = Day(50, "yyyy-MM-dd") });
            w.Event("ddlFile", "", new() { ["ddlFile"] = "9911" });
            w.Post("btnSearch");
            Assert.Contains("Status Completed File number T9-1 Record date " + Day(50), w.Text);
            Assert.Contains("Records loaded 2 Records rejected 1 Total records 3", w.Text);
            w.Post("btnRevert");
            Assert.Contains("File T9-1 Reverted Successfully..", w.Text);
            // Reverting marks the load '003' and removes all its transactions.
            Assert.Equal("003", Db.Scalar("select processing_status from loaded_files where file_id = 9911"));
            Assert.Equal(0L, Db.Scalar("select count(*) from channel_transactions where file_id = 9911"));
        }
        finally
        {
            CleanLoads("T9_%");
        }
    }

    [Fact]
    public void FLS_MasterChannelFiles_NoRevertWhereTheChannelForbids_InProcessFileNotReverted()
    {
        // 9912 is a master file (master_flag 'Y') of channel 3; 9913 is a channel-1 load still at
        // status '001'.
        Db.Exec("insert into loaded_files (file_id, file_name, file_type, rc_code, master_flag, record_date, file_number, processing_status) values " +
                "(9912, 'T9_MC_IPM.ipm', 'MC_IPM', 3, 'Y', current_date - 51, 'T9-2', '002'), (9913, 'T9_ATM_SW.txt', 'ATM_SW', 1, 'N', current_date - 51, 'T9-3', '001')");
        try
        {
            var w = WebForm.LoggedIn();
            w.Get("Business/FLS.aspx");
            w.Event("ddlChannels", "", new() { ["ddlChannels"] = "3" });
            w.Event("ddlDates", "", new() { ["ddlDates"] = Day(51, "yyyy-MM-dd") });
            w.Event("ddlFile", "", new() { ["ddlFile"] = "9912" });
            w.Post("btnSearch");
            Assert.Contains("File number T9-2", w.Text);
            // No revert button is rendered for this file, so Value returns null.
            Assert.Null(w.Value("btnRevert"));

            w.Event("ddlChannels", "", new() { ["ddlChannels"] = "1" });
            w.Event("ddlDates", "", new() { ["ddlDates"] = Day(51, "yyyy-MM-dd") });
            w.Event("ddlFile", "", new() { ["ddlFile"] = "9913" });
            w.Post("btnSearch");
            Assert.Contains("Status In Process", w.Text);
            w.Post("btnRevert");
            Assert.Contains("File T9-3 is still in process", w.Text);
            // The refusal leaves the status at '001'.
            Assert.Equal("001", Db.Scalar("select processing_status from loaded_files where file_id = 9913"));
        }
        finally
        {
            CleanLoads("T9_%");
        }
    }

    [Fact]
    public void RECONS_SummaryOfAChannel_ItsDetails_AndTheDrillDownLinks()
    {
        var w = WebForm.LoggedIn();
        w.Get("Business/RECONS.aspx");
        // Reads recon summaries already present for two days back; this first search uses
        // whichever channel the list opens with.
        w.Post("Button1", new() { ["txtDate"] = Day(2) });
        w.Event("GridView1", "v$0");
        Assert.Contains("Matched 2 Amount 300.00", w.Text);
        w.Event("ddlChannels", "", new() { ["ddlChannels"] = "1" });
        w.Post("Button1", new() { ["txtDate"] = Day(2) });
        Assert.Contains(Day(2) + " AUTOMATIC 0410 ATM ATM Switch vs GL 2 2 2 1", w.Text);
        w.Event("GridView1", "v$0");
        Assert.Contains("Matched 2 Amount 300.00", w.Text);
        Assert.Contains("Credit 1 Amount 75.00 Debit 1 Amount 50.00", w.Text);
        Assert.Contains("Duplicates 1 Amount 300.00", w.Text);
        // The count links and the image do not navigate. They register a window.open script for
        // ReconResult.aspx, with Type=1 from the non-match recon link and Type=2 from the
        // transaction image.
        w.Event("link_nonMatchReconCount");
        Assert.Contains($"window.open('ReconResult.aspx?channel=1&event=11&filedate={Day(2)}&Type=1&eventType=0", w.Html);
        w.Image("imgTran");
        Assert.Contains($"window.open('ReconResult.aspx?channel=1&event=11&filedate={Day(2)}&Type=2&eventType=0", w.Html);
    }

    [Fact]
    public void RECONS_FinaclePanelForChannel6_AndTheEventTypeFilter()
    {
        // One channel-6 summary for event 44, 60 days back, with 7 matches worth 700.
        Db.Exec("insert into recon_summary (rc_code, re_code, settle_date, recon_type, file_no, number_of_match, matched_amount, non_match_recon, non_match_transaction) " +
                "values (6, 44, current_date - 60, 'AUTOMATIC', 'T9-FIN', 7, 700, 1, 0)");
        try
        {
            var w = WebForm.LoggedIn();
            w.Get("Business/RECONS.aspx");
            w.Event("ddlChannels", "", new() { ["ddlChannels"] = "6" });
            w.Post("Button1", new() { ["txtDate"] = Day(60), ["ddlEventTypes"] = "ACQUIRER" });
            // The event-type filter goes with the search: ACQUIRER finds nothing for event 44,
            // while ISSUER finds it.
            Assert.Contains("No reconciliation found", w.Text);
            w.Post("Button1", new() { ["txtDate"] = Day(60), ["ddlEventTypes"] = "ISSUER" });
            w.Event("GridView1", "v$0");
            Assert.Contains("Channel Finacle Event A12 vs Switch C6E 002 Matched 7 Amount 700.00", w.Text);
            // The channel-6 panel has no credit/debit lines.
            Assert.DoesNotContain("Credit", w.Text);
        }
        finally
        {
            Db.Exec("delete from recon_summary where file_no = 'T9-FIN'");
        }
    }

    [Fact]
    public void Archive_Settings_SaveDays_AndArchiveTheOlderRows()
    {
        try
        {
            var w = WebForm.LoggedIn();
            w.Get("Business/Archive.aspx");
            // The page opens with 90 days kept and an estimate of 4 rows.
            Assert.Equal("90", w.Value("txtDays"));
            Assert.Equal("4", w.Value("txtRecords"));
            w.Post("btnSave", new() { ["txtDays"] = "" });
            Assert.Contains("please enter a number", w.Text);
            w.Post("btnSave", new() { ["txtDays"] = "sixty" });
            Assert.Contains("please enter a number", w.Text);
            w.Post("btnSave", new() { ["txtDays"] = "29" });
            // 29 is refused with the limit named in the message.
            Assert.Contains("Number of days must be bigger than : 30", w.Text);
            // One extra row 70 days old, beyond the 60-day limit saved next, so the estimate rises
            // from 4 to 5.
            Db.Exec("insert into channel_transactions (file_id, rc_code, file_type, tran_date, rrn, amount, dr_cr) values (9920, 1, 'ATM_SW', current_date - 70, 'T9A', 1, 'D')");
            w.Post("btnSave", new() { ["txtDays"] = "60" });
            Assert.Contains("Number of days saved", w.Text);
            Assert.Equal("5", w.Value("txtRecords"));
            w.Post("btnArchive");
            Assert.Contains("Arhive started", w.Text);
            Assert.Equal(0L, Db.Scalar("select count(*) from channel_transactions where tran_date < current_date - 60"));
            // Three transaction rows move, yet records_moved is 5, so that count covers more than
            // channel_transactions.
            Assert.Equal(3L, Db.Scalar("select count(*) from arch_channel_transactions"));
            Assert.Equal(5m, Db.Scalar("select records_moved from archive_runs"));
        }
        finally
        {
            // Puts the archived rows back except the test's own T9A row, then empties the archive
            // tables and run log and deletes T9A. Finally it restores 90 days with no estimate, so
            // later runs see the same starting values.
            Db.Exec("insert into channel_transactions select * from arch_channel_transactions where rrn <> 'T9A'");
            Db.Exec("insert into job_runs select * from arch_job_runs");
            Db.Exec("insert into ej_runs select * from arch_ej_runs");
            Db.Exec("delete from arch_channel_transactions; delete from arch_job_runs; delete from arch_ej_runs; delete from archive_runs");
            Db.Exec("delete from channel_transactions where rrn = 'T9A'");
            Db.Exec("update archive_par set days_kept = 90, est_records = null");
        }
    }

    [Fact]
    public void Archive_ScheduleOnAndOff()
    {
        var w = WebForm.LoggedIn();
        w.Get("Business/Archive.aspx");
        w.Post("btnEnable");
        // Each button only flips archive_par.schedule_enabled, read back as "Y" or "N".
        Assert.Equal("Y", Db.Scalar("select schedule_enabled from archive_par"));
        w.Post("btnDisable");
        Assert.Equal("N", Db.Scalar("select schedule_enabled from archive_par"));
    }

    [Fact]
    public void POSMonitor_SettlesTheNextPendingDate_AndShowsThePercentOfTheChosenOne()
    {
        try
        {
            var w = WebForm.LoggedIn();
            w.Get("POS/POSMonitor.aspx");
            // The date two days back starts as the pending date.
            Assert.Contains(Day(2) + " (pending)", w.Text);
            // Yesterday is chosen, but the run settles the pending date two days back. The chosen
            // date still shows 0 % settled, and the timer is switched on, as its serialized
            // "enabled":true shows.
            w.Post("btnExecute", new() { ["ddlDates"] = Day(1, "yyyy-MM-dd") });
            Assert.Contains("Settled 0 %", w.Text);
            Assert.Contains("\"enabled\":true", w.Html);
            Assert.Equal("S", Db.Scalar("select status from ptlf_files where ptlf_date = current_date - 2"));
            // Merchant M0001's batch for the settled date totals 100.00.
            Assert.Equal(100.00m, Db.Scalar("select total_amount from pos_settlement_batches where ptlf_date = current_date - 2 and merchant_id = 'M0001'"));
            w.Event(Timer, "", new() { ["ddlDates"] = Day(2, "yyyy-MM-dd") });
            // Ticking the timer with the settled date chosen shows it fully settled.
            Assert.Contains("Settled 100 %", w.Text);
        }
        finally
        {
            // Undoes the settlement: deletes the batches, marks the transactions unsettled and
            // returns the file to 'P' with no settled_on date.
            Db.Exec("delete from pos_settlement_batches where ptlf_date = current_date - 2");
            Db.Exec("update ptlf_transactions set settled = 'N' where ptlf_date = current_date - 2");
            Db.Exec("update ptlf_files set status = 'P', settled_on = null where ptlf_date = current_date - 2");
        }
    }
}
