/*
 * Integration tests for the maker-checker approval page. Each test writes pending maker_checker
 * rows with change ids of 990000 or more through Request. It opens the first grid row's details
 * with Details, then approves or declines, and checks both the page text and the database. Clean
 * runs in the constructor and again in Dispose, so every test starts and ends without those change
 * ids, the gid 990 group, groups named 'T6 ...' and branch T6X. Status folds one change's rows
 * into a single status string.
 */
using Xunit;

namespace ReconSS.Tests;

// Requests as Business/ATM.aspx makes them (one maker_checker row per changed column), with the tests' own change ids
public class CheckerTests : IDisposable
{
    /// <summary>
    /// Grid is the posted name that grid events target. Done is the message every approval test
    /// expects after btnApprove.
    /// </summary>
    const string Grid = "ctl00$ContentPlaceHolder1$GridView1", Done = "Your request has been processed successfully";

    public CheckerTests() => Clean();
    public void Dispose() => Clean();

    /// <summary>
    /// The deletes are keyed to the test data alone: change ids from 990000 upward, group 990 or
    /// names starting 'T6 ', and branch T6X.
    /// </summary>
    static void Clean()
    {
        Db.Exec("delete from maker_checker where chg_id >= 990000");
        Db.Exec("delete from atm_group_tbl where gid = 990 or group_name like 'T6 %'");
        Db.Exec("delete from branch_info where branch_code = 'T6X'");
    }

    // rows: (column, old text, new text, old number, new number)
    static void Request(int chgId, int type, string table, string recId, params (string col, string oldV, string newV, string oldN, string newN)[] rows)
    {
        foreach (var r in rows)
            Db.Exec($@"insert into maker_checker (chg_id, chg_type, page_id, table_name, column_name, old_value, new_value, maker_id,
                changed_rec_id, chg_status, old_number, new_number) values ({chgId}, {type}, 14, '{table}', '{r.col}', '{r.oldV}',
                '{r.newV}', 1, '{recId}', 0, {r.oldN ?? "null"}, {r.newN ?? "null"})");
    }

    /// <summary>
    /// Seeds group 990 with app_status 0. The update and decline tests both expect app_status 1
    /// after the checker acts.
    /// </summary>
    static void Group() => Db.Exec("insert into atm_group_tbl (gid, group_name, cass1_curr, cass1_value, app_status) values (990, 'T6 Group', 682, 100, 0)");

    /// <summary>
    /// Logs in, loads the checker page and posts Button1 with the optional filters. It then fires
    /// command vd$0 on the grid, which opens the details of the first listed row.
    /// </summary>
    static WebForm Details(Dictionary<string, string> filters = null)
    {
        var w = WebForm.LoggedIn();
        w.Get("Business/Checker.aspx");
        w.Post("Button1", filters);
        w.Event(Grid, "vd$0");
        return w;
    }

    /// <summary>
    /// string_agg of the distinct statuses gives "1" only when every row of the change has status
    /// 1. Mixed rows would give a list such as "0,1".
    /// </summary>
    static string Status(int chgId) => (string)Db.Scalar($"select string_agg(distinct chg_status::text, ',') from maker_checker where chg_id = {chgId}");

    [Fact]
    public void Search_ByPageTypeAndStatus_ListsTheMatchingRequests()
    {
        Request(990001, 0, "atm_group_tbl", "", ("GROUP_NAME", "", "T6 New", null, null));
        Request(990002, 2, "atm_group_tbl", "990", ("GID", "990", "", null, null));
        var w = WebForm.LoggedIn();
        w.Get("Business/Checker.aspx");
        Assert.Contains("Business_ATM", w.Text);
        // Page 14 is listed as Business_ATM. With type 2 and status 0, only the delete request
        // 990002 is expected; the add request 990001 must be filtered out.
        w.Post("Button1", new() { ["ddlPages"] = "14", ["ddlRequestType"] = "2", ["ddlStatus"] = "0" });
        Assert.Contains("Delete Business_ATM System Administrator", w.Text);
        Assert.DoesNotContain("Add Business_ATM", w.Text);
    }

    [Fact]
    public void ApproveAdd_InsertsTheNewGroup()
    {
        // CASS1_CURR carries both the text USD and the number 840. The check below expects
        // cass1_curr = 840, so the number is what gets inserted. The empty CASS2_CURR is expected
        // to end up null.
        Request(990003, 0, "atm_group_tbl", "", ("GROUP_NAME", "", "T6 Added", null, null), ("STATUS", "", "1", null, null),
            ("CASS1_CURR", "", "USD", null, "840"), ("CASS1_VALUE", "", "100", null, null), ("CASS2_CURR", "", "", null, null));
        var w = Details();
        Assert.Contains("990003 atm_group_tbl GROUP_NAME T6 Added Pending", w.Text);
        w.Post("btnApprove", new() { ["txtCheckerNotes"] = "fine" });
        Assert.Contains(Done, w.Text);
        Assert.Equal(1L, Db.Scalar("select count(*) from atm_group_tbl where group_name = 'T6 Added' and status = '1' and cass1_curr = 840 and cass1_value = 100 and cass2_curr is null"));
        Assert.Equal("1", Status(990003));
        Assert.Equal("fine", Db.Scalar("select min(checker_notes) from maker_checker where chg_id = 990003"));
    }

    [Fact]
    public void ApproveUpdateAndDelete_ApplyToTheRow()
    {
        Group();
        Request(990004, 1, "atm_group_tbl", "990", ("GROUP_NAME", "T6 Group", "T6 Renamed", null, null), ("CASS1_CURR", "SAR", "USD", "682", "840"));
        var w = Details();
        w.Post("btnApprove");
        Assert.Contains(Done, w.Text);
        Assert.Equal(1L, Db.Scalar("select count(*) from atm_group_tbl where gid = 990 and group_name = 'T6 Renamed' and cass1_curr = 840 and app_status = 1"));
        // A delete request for the same row, approved after the update above has already been
        // applied.
        Request(990005, 2, "atm_group_tbl", "990", ("GID", "990", "", null, null));
        w = Details();
        w.Post("btnApprove");
        Assert.Contains(Done, w.Text);
        Assert.Equal(0L, Db.Scalar("select count(*) from atm_group_tbl where gid = 990"));
        Assert.Equal("1", Status(990005));
    }

    [Fact]
    public void Decline_RejectsTheRequest_AndLeavesTheRow()
    {
        Group();
        Request(990006, 1, "atm_group_tbl", "990", ("GROUP_NAME", "T6 Group", "T6 Other", null, null));
        var w = Details();
        // btnCancel declines: the change goes to status "2", and the group keeps its name.
        w.Post("btnCancel", new() { ["txtCheckerNotes"] = "no" });
        Assert.Contains("Request rejected", w.Text);
        Assert.Equal("2", Status(990006));
        Assert.Equal(1L, Db.Scalar("select count(*) from atm_group_tbl where gid = 990 and group_name = 'T6 Group' and app_status = 1"));
        // Reopening a declined request must show no approve button.
        w.Event(Grid, "vd$0");
        Assert.DoesNotContain("btnApprove", w.Html);
    }

    [Fact]
    public void ApproveAdd_OfAnExistingKey_SaysTheRecordExists()
    {
        // Branch code 101 is expected to exist already, so approval is refused and the request
        // stays at status "0".
        Request(990007, 0, "branch_info", "", ("BRANCH_CODE", "", "101", null, null), ("EN_BRANCH", "", "T6 Branch", null, null));
        var w = Details();
        w.Post("btnApprove");
        Assert.Contains("Please note this record already exists", w.Text);
        Assert.Equal("0", Status(990007));
    }

    [Fact]
    public void ChangeIdInTheAddress_ShowsThatRequestReadOnly_AndOpensItsPage()
    {
        Request(990008, 1, "atm_group_tbl", "990", ("GROUP_NAME", "T6 Group", "T6 Seen", null, null));
        Request(990009, 0, "atm_group_tbl", "", ("GROUP_NAME", "", "T6 Not Shown", null, null));
        var w = WebForm.LoggedIn();
        // With chgId in the query string the search controls are left out, and the grid lists only
        // that change. Request 990009 is therefore never shown.
        w.Get("Business/Checker.aspx?chgId=990008");
        Assert.DoesNotContain("ddlStatus", w.Html);
        w.Event(Grid, "vd$0");
        Assert.Contains("990008 atm_group_tbl GROUP_NAME T6 Group T6 Seen 990 Pending", w.Text);
        Assert.DoesNotContain("T6 Not Shown", w.Text);
        Assert.DoesNotContain("btnApprove", w.Html);
        Assert.Contains("btnClose", w.Html);
        // lnkOpenPage opens the page the request belongs to; page 14 here opens ATM.aspx.
        w.Event("lnkOpenPage");
        Assert.Contains("window.open('ATM.aspx');", w.Html);
    }
}
