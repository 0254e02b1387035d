/*
 * Drives the security administration pages end to end through WebForm sessions and checks both the
 * rendered text and the database rows behind them, using Db for setup, assertions and cleanup. The
 * helpers at the top insert users and groups straight into the tables and first delete any row
 * with the same id or name, so a leftover from an interrupted run does not block the insert. Most
 * tests follow one path: log in, open a page, post a button or fire a grid event whose argument is
 * a command plus a row index, then compare the page text and a concatenated column value. Grid row
 * indexes are derived from counts taken in the same order the grid sorts by. Shared rows a test
 * changes, such as system parameters, are put back in finally blocks, and later tests rely on
 * those restored values.
 */
using Xunit;

namespace ReconSS.Tests;

// Security administration: users, groups, page / function / report permissions, pages, security reports,
// system parameters, and the login modes other than DB. Rows of their own: ids 93xx, names starting with TST.
public class SecurityTests
{
    /// <summary>
    /// Convert.ToInt64 turns whatever numeric object Db.Scalar returns into a long, so count
    /// results can be compared with long literals such as 0L.
    /// </summary>
    static long N(string sql) => Convert.ToInt64(Db.Scalar(sql));

    /// <summary>
    /// Creates a user with one group membership. When extra is non-empty it must begin with a comma
    /// and supply values for locked and wrong_tries, which join the column list only then; for
    /// example ", 'Y', 3" gives a locked user with three wrong tries.
    /// </summary>
    static void AddUser(int uid, string id, int gid, string extra = "")
    {
        // Deleting by uid or by user_id lets the insert succeed even if an earlier run left either
        // one behind.
        Db.Exec($"delete from sec_users where uid = {uid} or user_id = '{id}'");
        Db.Exec($"insert into sec_users (uid, user_id, user_name, password, user_tel_no{(extra == "" ? "" : ", locked, wrong_tries")}) " +
                $"values ({uid}, '{id}', 'Test {id}', 'Rshudwru4', '0500'{extra})");
        // Links the user to gid; tests that need the user to reach pages pass a group of their own
        // and grant pages to it.
        Db.Exec($"insert into sec_user_groups values ({uid}, {gid})");
    }

    /// <summary>
    /// appStatus defaults to 1, the value an approve leaves (see Groups_Add_ThenApprove); passing 0
    /// creates a group still pending approval.
    /// </summary>
    static void AddGroup(int gid, string name, int appStatus = 1)
    {
        // The delete matches on gid or on name, so neither a stale id nor a stale name blocks the
        // insert.
        Db.Exec($"delete from sec_groups where gid = {gid} or group_name = '{name}'");
        Db.Exec($"insert into sec_groups (gid, group_name, group_desc, app_status) values ({gid}, '{name}', 'Test group', {appStatus})");
    }

    // The row of a group in the Groups grid (ordered by name).
    static int GroupRow(string name) => (int)N($"select count(*) from sec_groups where group_name < '{name}'");

    /// <summary>
    /// Returns a logged-in session on the Users page after a search by user id, so that grid row 0
    /// is the wanted user. The ids the tests pass are specific enough to match one user.
    /// </summary>
    static WebForm UsersFound(string id)
    {
        var w = WebForm.LoggedIn();
        w.Get("Security/Users.aspx");
        w.Post("btnSearch", new() { ["txtSearchUserID"] = id });
        return w;
    }

    // ---- Users ----

    [Fact]
    public void Users_SearchByIdAndByName()
    {
        var w = WebForm.LoggedIn();
        w.Get("Security/Users.aspx");
        // A partial, lower-case id still matches: "oper" finds OPERATOR1, so the id search is
        // neither exact nor case-sensitive.
        w.Post("btnSearch", new() { ["txtSearchUserID"] = "oper" });
        Assert.Contains("OPERATOR1 Fahad Operator RECONSS 1- OPERATIONS", w.Text);
        Assert.DoesNotContain("AUDITOR1", w.Text);
        // The id box is sent empty so that only the name filter narrows the result.
        w.Post("btnSearch", new() { ["txtSearchUserID"] = "", ["txtSearchUserName"] = "noura" });
        Assert.Contains("AUDITOR1 Noura Auditor", w.Text);
        Assert.DoesNotContain("OPERATOR1", w.Text);
    }

    [Fact]
    public void Users_AddWithGroups()
    {
        // Cleared first so the add is not refused as a duplicate of a row from a previous run.
        Db.Exec("delete from sec_users where user_id = 'TSTADD'");
        var w = WebForm.LoggedIn();
        w.Get("Security/Users.aspx");
        // btnAdd puts the page into an empty entry form before btnSave posts it.
        w.Post("btnAdd");
        w.Post("btnSave", new() { ["txtUserID"] = "tstadd", ["txtUserName"] = "Test Add", ["USER_TEL_NO"] = "0501", ["TEL_EXTEN"] = "7",
                                  [w.Name("chkBoxGroups$1")] = "1" });
        try
        {
            Assert.Contains("User Data Saved", w.Text);
            // The id was entered in lower case; it is saved and listed as upper-case TSTADD.
            Assert.Contains("TSTADD Test Add", w.Text);
            Assert.Equal("Test Add|0501|7|1", Db.Scalar("select user_name || '|' || user_tel_no || '|' || tel_exten || '|' || status from sec_users where user_id = 'TSTADD'"));
            // string_agg ordered by gid gives a stable list whatever order the memberships were
            // inserted in.
            Assert.Equal("1,2", Db.Scalar("select string_agg(gid::text, ',' order by gid) from sec_user_groups join sec_users using (uid) where user_id = 'TSTADD'"));
        }
        finally { Db.Exec("delete from sec_users where user_id = 'TSTADD'"); }
    }

    [Fact]
    public void Users_Add_RefusedWithoutIdOrName_OrWhenTheIdIsTaken()
    {
        var w = WebForm.LoggedIn();
        w.Get("Security/Users.aspx");
        w.Post("btnAdd");
        // Only the id is posted, so the save is refused and nothing is written.
        w.Post("btnSave", new() { ["txtUserID"] = "tstnoname" });
        Assert.Contains("Please enter the User ID and the User Name", w.Text);
        w.Post("btnAdd");
        // The duplicate check ignores case: operator1 clashes with the existing OPERATOR1.
        w.Post("btnSave", new() { ["txtUserID"] = "operator1", ["txtUserName"] = "Another" });
        Assert.Contains("User ID OPERATOR1 already exists", w.Text);
        // Confirms that neither refused save left a row.
        Assert.Equal(0L, N("select count(*) from sec_users where user_id = 'TSTNONAME' or user_name = 'Another'"));
    }

    [Fact]
    public void Users_Edit()
    {
        AddUser(9301, "TSTEDIT", 2);
        try
        {
            // tel_exten is set directly because AddUser does not fill it, and the edit form must
            // load it and keep it.
            Db.Exec("update sec_users set tel_exten = '12' where uid = 9301");
            var w = UsersFound("tstedit");
            // The event argument is command u on row 0, which opens the edit form for the searched
            // user.
            w.Event("GridView1", "u$0");
            Assert.Equal("TSTEDIT", w.Value("txtUserID"));
            Assert.Equal("0500|12", w.Value("USER_TEL_NO") + "|" + w.Value("TEL_EXTEN"));
            // TEL_EXTEN is not posted, so the 12 loaded into the form must survive the save; the
            // rdInActive radio gives status 0.
            w.Post("btnSave", new() { ["txtUserName"] = "Test Edited", ["USER_TEL_NO"] = "0509", ["status"] = "rdInActive" });
            Assert.Contains("User Data Saved", w.Text);
            Assert.Equal("Test Edited|0509|12|0", Db.Scalar("select user_name || '|' || user_tel_no || '|' || tel_exten || '|' || status from sec_users where uid = 9301"));
            Assert.Equal(2m, Db.Scalar("select gid from sec_user_groups where uid = 9301"));
        }
        finally { Db.Exec("delete from sec_users where uid = 9301"); }
    }

    [Fact]
    public void Users_Delete_ButNotOneself()
    {
        // There is no finally here because the delete is what is being tested; AddUser clears any
        // leftover on the next run.
        AddUser(9302, "TSTDEL", 2);
        var w = UsersFound("tstdel");
        // d$0 deletes row 0, the single match for tstdel.
        w.Event("GridView1", "d$0");
        Assert.Contains("User Deleted", w.Text);
        Assert.Equal(0L, N("select count(*) from sec_users where uid = 9302"));

        // Searching admin puts the logged-in user's own row first, which makes the next delete a
        // self-delete.
        w.Post("btnSearch", new() { ["txtSearchUserID"] = "admin" });
        w.Event("GridView1", "d$0");
        Assert.Contains("You can not delete your own user", w.Text);
        // The refused self-delete leaves uid 1 in place.
        Assert.Equal(1L, N("select count(*) from sec_users where uid = 1"));
    }

    [Fact]
    public void Users_ResetPassword_UnlocksAndTheUserLogsIn()
    {
        // The extra values make the user locked with three wrong tries, so the reset must unlock
        // it as well.
        AddUser(9303, "TSTPASS", 2, ", 'Y', 3");
        try
        {
            var w = UsersFound("tstpass");
            // r$0 opens the reset-password panel for row 0; Button4 submits TextBox1 as the new
            // password.
            w.Event("GridView1", "r$0");
            // abc has three characters, below the minimum of six, so the password is not changed.
            w.Post("Button4", new() { ["TextBox1"] = "abc" });
            Assert.Contains("The password must be at least 6 characters", w.Text);
            w.Post("Button4", new() { ["TextBox1"] = "New@Pass1" });
            Assert.Contains("Password changed Succesfully.", w.Text);
            // Besides the password column, the reset returns locked to N and wrong_tries to 0.
            Assert.Equal("QhzCSdvv4|N|0", Db.Scalar("select password || '|' || locked || '|' || wrong_tries from sec_users where uid = 9303"));
            // Logging in as the user with the new password shows that the stored value is accepted
            // by the login check.
            var user = WebForm.LoggedIn("tstpass", "New@Pass1");
            Assert.Contains("User: Test TSTPASS", user.Text);
        }
        finally { Db.Exec("delete from sec_users where uid = 9303"); }
    }

    // ---- Groups ----

    [Fact]
    public void Groups_Add_ThenApprove()
    {
        Db.Exec("delete from sec_groups where group_name = 'TST GROUP ADD'");
        try
        {
            var w = WebForm.LoggedIn();
            w.Get("Security/Groups.aspx");
            w.Post("btnAdd");
            w.Post("btnSave", new() { ["txtGroupName"] = "TST GROUP ADD", ["txtDesc"] = "Added by a test" });
            Assert.Contains("Group Saved", w.Text);
            // A new group starts Active but Pending approval, so a checker step must follow before
            // it counts as approved.
            Assert.Contains("TST GROUP ADD Added by a test Active Pending approval", w.Text);
            w.Post("btnAdd");
            // The duplicate name check ignores case.
            w.Post("btnSave", new() { ["txtGroupName"] = "tst group add" });
            Assert.Contains("This group name already exists", w.Text);
            // GroupRow counts names that sort before this one to get its grid row; if four names
            // sort first the argument is approve$4. This relies on every group fitting on one grid
            // page, as no paging event is sent.
            w.Event("GridView1", "approve$" + GroupRow("TST GROUP ADD"));
            Assert.Contains("Group status updated", w.Text);
            Assert.Equal(1m, Db.Scalar("select app_status from sec_groups where group_name = 'TST GROUP ADD'"));
        }
        finally { Db.Exec("delete from sec_groups where group_name = 'TST GROUP ADD'"); }
    }

    [Fact]
    public void Groups_Edit()
    {
        AddGroup(9301, "TST GROUP EDIT");
        try
        {
            var w = WebForm.LoggedIn();
            w.Get("Security/Groups.aspx");
            // Command u opens the edit form, whose heading quotes the group name.
            w.Event("GridView1", "u$" + GroupRow("TST GROUP EDIT"));
            Assert.Contains("Update Group \"TST GROUP EDIT\"", w.Text);
            // Only the description and the status radio are posted; the name stays as loaded.
            w.Post("btnSave", new() { ["txtDesc"] = "Edited", ["status"] = "rdInActive" });
            Assert.Contains("Group Saved", w.Text);
            Assert.Equal("TST GROUP EDIT|Edited|0", Db.Scalar("select group_name || '|' || group_desc || '|' || status from sec_groups where gid = 9301"));
            // A value containing & is set directly to check that opening the form and saving it
            // unchanged keeps R&D and does not store an HTML-escaped form of it.
            Db.Exec("update sec_groups set group_desc = 'R&D' where gid = 9301");
            // Reloading the page makes the grid and the form read the new description.
            w.Get("Security/Groups.aspx");
            w.Event("GridView1", "u$" + GroupRow("TST GROUP EDIT"));
            w.Post("btnSave");
            Assert.Equal("R&D", Db.Scalar("select group_desc from sec_groups where gid = 9301"));
        }
        finally { Db.Exec("delete from sec_groups where gid = 9301"); }
    }

    [Fact]
    public void Groups_Delete_AfterCanDelete_IsARequestTheCheckerApproves()
    {
        AddGroup(9302, "TST GROUP DEL");
        // Gives the group a report grant so the final approve can be shown to remove it together
        // with the group; on conflict do nothing keeps a rerun from failing on an existing row.
        Db.Exec("insert into group_reports (gid, report_id, rg_id, status) values (9302, 3, 2, 1) on conflict do nothing");
        try
        {
            var w = WebForm.LoggedIn();
            w.Get("Security/Groups.aspx");
            // Group 2 has members, so its delete is refused with the member count.
            w.Event("GridView1", "d$" + GroupRow("RECONSS 1- OPERATIONS"));
            Assert.Contains("The group has 2 user(s) and can not be deleted", w.Text);
            w.Event("GridView1", "d$" + GroupRow("TST GROUP DEL"));
            // For an unused group, delete only raises a request: the row stays, marked Pending
            // deletion, until a checker approves.
            Assert.Contains("Group Delete request sent.", w.Text);
            Assert.Contains("TST GROUP DEL Test group Active Pending deletion", w.Text);
            w.Event("GridView1", "d$" + GroupRow("TST GROUP DEL"));
            // A second request while one is pending is refused.
            Assert.Contains("A delete request for this group is already pending", w.Text);
            // Declining a pending deletion returns app_status to 1 and keeps the group.
            w.Event("GridView1", "decline$" + GroupRow("TST GROUP DEL"));
            Assert.Equal(1m, Db.Scalar("select app_status from sec_groups where gid = 9302"));
            // A fresh request that is then approved removes the group and its group_reports rows.
            w.Event("GridView1", "d$" + GroupRow("TST GROUP DEL"));
            w.Event("GridView1", "approve$" + GroupRow("TST GROUP DEL"));
            Assert.Contains("Group status updated", w.Text);
            Assert.Equal(0L, N("select count(*) from sec_groups where gid = 9302"));
            Assert.Equal(0L, N("select count(*) from group_reports where gid = 9302"));
        }
        finally { Db.Exec("delete from sec_groups where gid = 9302; delete from group_reports where gid = 9302"); }
    }

    [Fact]
    public void Groups_Decline_OnlyWhatIsPending()
    {
        // appStatus 0 makes the new group pending approval from the start.
        AddGroup(9303, "TST GROUP DECL", 0);
        try
        {
            var w = WebForm.LoggedIn();
            w.Get("Security/Groups.aspx");
            // Declining a pending new group keeps the row and shows it as Declined.
            w.Event("GridView1", "decline$" + GroupRow("TST GROUP DECL"));
            Assert.Contains("Group status updated", w.Text);
            Assert.Contains("TST GROUP DECL Test group Active Declined", w.Text);
            // A declined group has nothing pending, so a second decline is refused.
            w.Event("GridView1", "decline$" + GroupRow("TST GROUP DECL"));
            Assert.Contains("Nothing is pending approval for this group", w.Text);
        }
        finally { Db.Exec("delete from sec_groups where gid = 9303"); }
    }

    [Fact]
    public void Groups_OpenThePagesAndReportsPermissions()
    {
        var w = WebForm.LoggedIn();
        w.Get("Security/Groups.aspx");
        // Command vp opens the group's page permissions and carries the gid in the query string.
        w.Event("GridView1", "vp$" + GroupRow("RECONSS 1- OPERATIONS"));
        Assert.EndsWith("Security/GroupPermissions.aspx", w.Url.AbsolutePath);
        Assert.Contains("gid=2", w.Url.Query);
        Assert.Contains("Pages of the group RECONSS 1- OPERATIONS", w.Text);
        Assert.Contains("Security_SecurityReports Security/SecurityReports.aspx Approved", w.Text);
        w.Get("Security/Groups.aspx");
        // Command vr opens the group's report permissions in the same way.
        w.Event("GridView1", "vr$" + GroupRow("RECONSS 1- OPERATIONS"));
        Assert.EndsWith("Security/ReportsGroupPermissions.aspx", w.Url.AbsolutePath);
        Assert.Contains("Reports of the group RECONSS 1- OPERATIONS", w.Text);
    }

    // ---- GroupPermissions ----

    [Fact]
    public void GroupPermissions_AddPage_Approve_Remove_Decline()
    {
        AddGroup(9310, "TST PERM");
        try
        {
            var w = WebForm.LoggedIn();
            // The page takes gid and GName from the query string; %20 encodes the space in the
            // name.
            w.Get("Security/GroupPermissions.aspx?gid=9310&GName=TST%20PERM");
            w.Post("btnAdd");
            // Page 6 is Security/Users.aspx, as the grid row checked next shows.
            w.Post("btnSave", new() { ["ddlPages"] = "6" });
            Assert.Contains("Page Added", w.Text);
            Assert.Contains("Security_Users Security/Users.aspx Pending approval", w.Text);
            // Row 0 is the group's only page.
            w.Event("GridView1", "approve$0");
            Assert.Contains("Page status updated", w.Text);
            Assert.Equal(1m, Db.Scalar("select app_status from sec_group_pages where gid = 9310 and pid = 6"));
            // Deleting an approved page only raises a request: app_status becomes 3 (shown as
            // Pending deletion) and the row stays.
            w.Event("GridView1", "d$0");
            Assert.Contains("Page Permission Deleted", w.Text);
            Assert.Equal(3m, Db.Scalar("select app_status from sec_group_pages where gid = 9310 and pid = 6"));
            // Declining that request puts app_status back to 1.
            w.Event("GridView1", "decline$0");
            Assert.Equal(1m, Db.Scalar("select app_status from sec_group_pages where gid = 9310 and pid = 6"));
            // Once nothing is pending, approve is refused.
            w.Event("GridView1", "approve$0");
            Assert.Contains("Nothing is pending approval for this page", w.Text);
        }
        finally { Db.Exec("delete from sec_groups where gid = 9310"); }
    }

    [Fact]
    public void GroupPermissions_PageFunctions_Add_Approve_Delete_Decline()
    {
        AddGroup(9311, "TST FUNC");
        // The group gets page 6 directly so the test can move straight to its functions.
        Db.Exec("insert into sec_group_pages (gid, pid) values (9311, 6)");
        try
        {
            var w = WebForm.LoggedIn();
            w.Get("Security/GroupPermissions.aspx?gid=9311&GName=TST%20FUNC");
            // Command v opens the function list of the group's only page.
            w.Event("GridView1", "v$0");
            Assert.Contains("Functions of Security_Users", w.Text);
            // Function 101 is the page's Add user button, btnAdd, and is added as pending
            // approval.
            w.Post("btn_AddFnction", new() { ["ddl_pageFunctions"] = "101" });
            Assert.Contains("The Function added successfully", w.Text);
            Assert.Contains("Add user btnAdd Pending approval", w.Text);
            // Adding the same function twice is refused.
            w.Post("btn_AddFnction", new() { ["ddl_pageFunctions"] = "101" });
            Assert.Contains("The group already has this function", w.Text);
            w.Event("grd_pageFunctions", "approve$0");
            Assert.Contains("Add user btnAdd Approved", w.Text);
            // This grid uses del, not d, as its delete command; the function becomes Pending
            // deletion.
            w.Event("grd_pageFunctions", "del$0");
            Assert.Contains("Add user btnAdd Pending deletion", w.Text);
            // Declining the deletion restores app_status 1.
            w.Event("grd_pageFunctions", "decline$0");
            Assert.Equal(1m, Db.Scalar("select app_status from sec_group_page_functions where gid = 9311 and fid = 101"));
        }
        finally { Db.Exec("delete from sec_groups where gid = 9311"); }
    }

    // ---- ReportsGroupPermissions ----

    [Fact]
    public void ReportsGroupPermissions_List_Assign_Approve_Unassign()
    {
        AddGroup(9320, "TST REPORTS");
        try
        {
            var w = WebForm.LoggedIn();
            w.Get("Security/ReportsGroupPermissions.aspx?gid=9320&GName=TST%20REPORTS");
            // An event with an empty argument and a new dropdown value acts as the dropdown's
            // change postback, here selecting reports group 2.
            w.Event("ddl_reportsGroups", "", new() { ["ddl_reportsGroups"] = "2" });
            Assert.Contains("Sorry, No Reports Found...", w.Text);
            w.Post("btn_add");
            // Report 3 (ATM Summary) is assigned as pending approval.
            w.Post("btn_save", new() { ["ddl_reports"] = "3" });
            Assert.Contains("The Report Added Successfully", w.Text);
            Assert.Contains("ATM Summary Pending approval", w.Text);
            w.Event("grd_reports", "approve$0");
            Assert.Contains("The report's status is updated Successfully...", w.Text);
            // The grant's status column becomes 1 on approval.
            Assert.Equal(1m, Db.Scalar("select status from group_reports where gid = 9320 and report_id = 3"));
            // Deleting an approved grant only marks it Pending deletion.
            w.Event("grd_reports", "d$0");
            Assert.Contains("The request for deletion is sent Succeffully", w.Text);
            Assert.Contains("ATM Summary Pending deletion", w.Text);
            // Approving a pending deletion removes the row entirely.
            w.Event("grd_reports", "approve$0");
            Assert.Equal(0L, N("select count(*) from group_reports where gid = 9320"));
        }
        finally { Db.Exec("delete from sec_groups where gid = 9320; delete from group_reports where gid = 9320"); }
    }

    [Fact]
    public void ReportsGroupPermissions_DeclineAndRefusals()
    {
        AddGroup(9321, "TST REPORTS D");
        // Report 223 is granted in reports group 2 with status 0, still pending approval.
        Db.Exec("delete from group_reports where gid = 9321; insert into group_reports (gid, report_id, rg_id, status) values (9321, 223, 2, 0)");
        try
        {
            var w = WebForm.LoggedIn();
            w.Get("Security/ReportsGroupPermissions.aspx?gid=9321&GName=TST");
            w.Event("ddl_reportsGroups", "", new() { ["ddl_reportsGroups"] = "2" });
            Assert.Contains("ATM JARD Pending approval", w.Text);
            // A grant that is not approved cannot be deleted.
            w.Event("grd_reports", "d$0");
            Assert.Contains("The report is not approved for this group, nothing to delete", w.Text);
            w.Post("btn_add");
            // Assigning a report that is already there is refused, even while its grant is only
            // pending.
            w.Post("btn_save", new() { ["ddl_reports"] = "223" });
            Assert.Contains("The report is already assigned to this group", w.Text);
            // Declining a pending grant deletes the row instead of keeping it as declined.
            w.Event("grd_reports", "decline$0");
            Assert.Equal(0L, N("select count(*) from group_reports where gid = 9321"));

            // Grants every report of reports group 2 with an id up to 11, enough rows that the
            // grid needs a second page.
            Db.Exec("insert into group_reports (gid, report_id, rg_id, status) select 9321, report_id, 2, 1 from reports where rg_id = 2 and report_id <= 11");
            // Switching to group 3 and back rebinds the grid with the rows just inserted, starting
            // from page 1.
            w.Event("ddl_reportsGroups", "", new() { ["ddl_reportsGroups"] = "3" });
            w.Event("ddl_reportsGroups", "", new() { ["ddl_reportsGroups"] = "2" });
            // Html is checked instead of Text so the match must end at the cell boundary.
            Assert.DoesNotContain("Job and System Manager</td>", w.Html);
            // Page$2 shows the second grid page, where that report appears.
            w.Event("grd_reports", "Page$2");
            Assert.Contains("Job and System Manager</td>", w.Html);
            // Switching to group 3, which has no grants here, must leave none of group 2's rows on
            // screen.
            w.Event("ddl_reportsGroups", "", new() { ["ddl_reportsGroups"] = "3" });
            Assert.Contains("Sorry, No Reports Found...", w.Text);
            Assert.DoesNotContain("Job and System Manager</td>", w.Html);
        }
        finally { Db.Exec("delete from sec_groups where gid = 9321; delete from group_reports where gid = 9321"); }
    }

    [Fact]
    public void ReportsGroupPermissions_AReportNumberIsGrantedPerReportsGroup_AndTheGroupRunsIt()
    {
        // The user belongs to a group of its own that gets the two pages it needs and report 63
        // already granted in reports group 2.
        AddGroup(9322, "TST REPORTS 63");
        AddUser(9322, "TSTREP63", 9322);
        Db.Exec("insert into sec_group_pages (gid, pid) select 9322, pid from pages where url in ('Business/Default.aspx', 'POS/ReconResult.aspx');" +
                "delete from group_reports where gid = 9322; insert into group_reports (gid, report_id, rg_id, status) values (9322, 63, 2, 1)");
        try
        {
            var w = WebForm.LoggedIn();
            w.Get("Security/ReportsGroupPermissions.aspx?gid=9322&GName=TST");
            // Selects reports group 3 before assigning the same report number there.
            w.Event("ddl_reportsGroups", "", new() { ["ddl_reportsGroups"] = "3" });
            w.Post("btn_add");
            // Report 63 is not refused as a duplicate here because grants are kept per reports
            // group as well as per report.
            w.Post("btn_save", new() { ["ddl_reports"] = "63" });
            Assert.Contains("Unmatched Terminal Recon Pending approval", w.Text);
            w.Event("grd_reports", "approve$0");
            Assert.Contains("Unmatched Terminal Recon Approved", w.Text);
            // Two rows now exist, one each for reports groups 2 and 3, and both are approved.
            Assert.Equal("2:1|3:1", Db.Scalar("select string_agg(rg_id || ':' || status, '|' order by rg_id) from group_reports where gid = 9322"));
            var user = WebForm.LoggedIn("tstrep63", "Operator1");
            user.Get("POS/ReconResult.aspx");
            // The report appears as an option on ReconResult for the group's user.
            Assert.Contains("<option value=\"63\">Unmatched Terminal Recon</option>", user.Html);
        }
        finally { Db.Exec("delete from sec_users where uid = 9322; delete from sec_groups where gid = 9322; delete from group_reports where gid = 9322"); }
    }

    [Fact]
    public void ReportsGroupPermissions_NoReportsGroups_SaysSo()
    {
        // Copies reports_groups aside and empties it so the page finds no reports groups; the
        // finally puts the rows back and drops the copy.
        Db.Exec("create table tst_reports_groups as select * from reports_groups; delete from reports_groups");
        try
        {
            var w = WebForm.LoggedIn();
            w.Get("Security/ReportsGroupPermissions.aspx?gid=2&GName=X");
            Assert.Contains("Sorry, No Reports Groups Found...", w.Text);
        }
        finally { Db.Exec("insert into reports_groups select * from tst_reports_groups; drop table tst_reports_groups"); }
    }

    // ---- Pages ----

    [Fact]
    public void Pages_Add_Edit_Delete()
    {
        Db.Exec("delete from pages where url = 'Business/TstPage.aspx'");
        var w = WebForm.LoggedIn();
        w.Get("Security/Pages.aspx");
        w.Post("btnAdd");
        // Button2 is this page's save; the module value 3 is stored in mid.
        w.Post("Button2", new() { ["txtPageName"] = "Tst Page", ["txtURL"] = "Business/TstPage.aspx", ["txtDesc"] = "A test page", ["txtModule"] = "3" });
        try
        {
            // A new page is saved with status 1.
            Assert.Equal("Tst Page|A test page|3|1", Db.Scalar("select name_en || '|' || description || '|' || mid || '|' || status from pages where url = 'Business/TstPage.aspx'"));
            // rank is the number of pages with a smaller pid, i.e. the zero-based position in the
            // pid-ordered grid of 20 rows a page; rank 45 gives Page$3 and row 5.
            long rank = N("select count(*) from pages where pid < (select pid from pages where url = 'Business/TstPage.aspx')");
            w.Event("GridView1", "Page$" + (rank / 20 + 1));
            Assert.Contains("Tst Page A test page Business/TstPage.aspx 3", w.Text);
            // rank % 20 is the row index on the grid page just shown.
            w.Event("GridView1", "u$" + rank % 20);
            Assert.Equal("Business/TstPage.aspx", w.Value("txtURL"));
            w.Post("Button2", new() { ["txtDesc"] = "Edited", ["txtModule"] = "", ["status"] = "rdInActive" });
            Assert.Equal("Tst Page|Edited||0", Db.Scalar("select name_en || '|' || description || '|' || coalesce(mid::text, '') || '|' || status from pages where url = 'Business/TstPage.aspx'"));
            // The delete takes effect straight away, with no approval step.
            w.Event("GridView1", "d$" + rank % 20);
            Assert.Equal(0L, N("select count(*) from pages where url = 'Business/TstPage.aspx'"));
            Assert.DoesNotContain("TstPage", w.Text);
        }
        finally { Db.Exec("delete from pages where url = 'Business/TstPage.aspx'"); }
    }

    // ---- SecurityReports ----

    [Fact]
    public void SecurityReports_GroupReports_NeedAGroup_ThenOpen1049And1052()
    {
        var w = WebForm.LoggedIn();
        w.Get("Security/SecurityReports.aspx");
        // The report dropdown lists the four security reports.
        Assert.Contains("Group Details User Activities User Violations Group Activity", w.Text);
        w.Event("ddl_reports", "", new() { ["ddl_reports"] = "52" });
        w.Post("btn_execute");
        // Report 52 is refused without a specific group selected.
        Assert.Contains("Please select a specific Group and User.", w.Text);
        w.Event("ddl_reports", "", new() { ["ddl_reports"] = "49" });
        w.Post("btn_execute");
        // Report 49 is refused in the same way.
        Assert.Contains("Please select a specific Group and User.", w.Text);
        // Once group 2 is selected, report 49 opens the viewer with rpt=1049 and the gid as p2.
        w.Post("btn_execute", new() { ["ddl_userProfile_userGroup"] = "2" });
        Assert.Contains("window.open('../Reports/Default.aspx?rpt=1049&p1=1&p2=2','Report')", w.Html);
        // Switching to report 52 keeps the group selection, and its URL adds the group name as p3.
        w.Event("ddl_reports", "", new() { ["ddl_reports"] = "52" });
        w.Post("btn_execute");
        Assert.Contains("window.open('../Reports/Default.aspx?rpt=1052&p1=1&p2=2&p3=RECONSS 1- OPERATIONS','Report')", w.Html);
    }

    [Fact]
    public void SecurityReports_UserActivities_NeedUserAndDates_UserViolations_DoNot()
    {
        var w = WebForm.LoggedIn();
        w.Get("Security/SecurityReports.aspx");
        w.Event("ddl_reports", "", new() { ["ddl_reports"] = "50" });
        w.Post("btn_execute");
        // A user id is needed before the dates are checked.
        Assert.Contains("Please enter a valid User ID Value.", w.Text);
        // Only the from date is given, so the dates check fails; w.Name gives the full field name
        // of the date box.
        w.Post("btn_execute", new() { ["txt_userActivities_userId"] = "OPERATOR1", [w.Name("dtp_userActivities_fromDate$txtDate")] = "01-12-2025" });
        Assert.Contains("Please Select ALL Dates.", w.Text);
        w.Post("btn_execute", new() { [w.Name("dtp_userActivities_toDate$txtDate")] = "10-12-2025" });
        // Dates entered as day-month-year are passed as two-digit year, month and day in p2 and
        // p3.
        Assert.Contains("window.open('../Reports/Default.aspx?rpt=1050&p1=OPERATOR1&p2=251201&p3=251210','Report')", w.Html);
        w.Event("ddl_reports", "", new() { ["ddl_reports"] = "51" });
        w.Post("btn_execute");
        // Report 51 needs no inputs; its unused parameters are sent as the text null.
        Assert.Contains("window.open('../Reports/Default.aspx?rpt=1051&p1=1&p2=null&p3=null&p4=null','Report')", w.Html);
        // Opening the viewer URL directly shows the report file and its parameter names bound to
        // the query values.
        w.Get("Reports/Default.aspx?rpt=1050&p1=OPERATOR1&p2=251201&p3=251210");
        Assert.Contains("User_Activities_Report.rpt P_USER_ID OPERATOR1 P_FROM_DATE 251201 P_TO_DATE 251210", w.Text);
    }

    [Fact]
    public void SecurityReports_AGroupWithoutSecurityReports_IsNotAuthorized()
    {
        // The group has the SecurityReports page but no security report grants.
        AddGroup(9330, "TST NO REPORTS");
        AddUser(9330, "TSTNOREP", 9330);
        Db.Exec("insert into sec_group_pages (gid, pid) select 9330, pid from pages where url in ('Business/Default.aspx', 'Security/SecurityReports.aspx')");
        try
        {
            var w = WebForm.LoggedIn("tstnorep", "Operator1");
            w.Get("Security/SecurityReports.aspx");
            // The user is sent to the default page with the not-authorized message instead of
            // seeing the reports page.
            Assert.EndsWith("Business/default.aspx", w.Url.AbsolutePath);
            Assert.Contains("You are not Authorized to enter this page", w.Text);
        }
        finally { Db.Exec("delete from sec_users where uid = 9330; delete from sec_groups where gid = 9330"); }
    }

    // ---- SetParam ----

    [Fact]
    public void SetParam_ShowsAndSavesEachParameter()
    {
        var w = WebForm.LoggedIn();
        w.Get("Business/SetParam.aspx");
        try
        {
            // The starting values match what the finally block restores: 90, 0 and DB.
            Assert.Equal("90", w.Value("txtPass"));
            Assert.Equal("0", w.Value("TextBox1"));
            Assert.Contains("<option selected=\"selected\" value=\"DB\">", w.Html);
            // Each parameter has its own save button, so each post saves only its own field.
            w.Post("btnSave", new() { ["txtPass"] = "45" });
            Assert.Contains("Password Validity Period saved", w.Text);
            w.Post("Button1", new() { ["TextBox1"] = "1234500001" });
            Assert.Contains("Other Claim Account saved", w.Text);
            // A checkbox posted as on is stored as Y.
            w.Post("Button2", new() { ["CheckBox1"] = "on" });
            Assert.Contains("Cash Recon Single ON saved", w.Text);
            w.Post("Button3", new() { ["CheckBox2"] = "on" });
            Assert.Contains("Use Current Session saved", w.Text);
            w.Post("Button4", new() { ["ddlLoginMethod"] = "AD" });
            Assert.Contains("Login Method saved", w.Text);
            // string_agg by param_id puts the five saved values in id order.
            Assert.Equal("45|1234500001|Y|Y|AD", Db.Scalar("select string_agg(param_value, '|' order by param_id) from system_parameters where param_id in (2, 4, 5, 10, 200)"));
            w.Get("Business/SetParam.aspx");
            // Reloading shows the saved login method as the selected option.
            Assert.Contains("<option selected=\"selected\" value=\"AD\">", w.Html);
        }
        finally
        {
            // Restores param 2 to 90, 4 to 0 and 200 to DB, and the two checkbox parameters to N,
            // so later tests see the usual values.
            Db.Exec("update system_parameters set param_value = case param_id when 2 then '90' when 4 then '0' when 200 then 'DB' else 'N' end where param_id in (2, 4, 5, 10, 200)");
        }
    }

    [Fact]
    public void SetParam_EmptyNumber_IsRefused()
    {
        var w = WebForm.LoggedIn();
        w.Get("Business/SetParam.aspx");
        // An empty number is refused on both numeric fields.
        w.Post("btnSave", new() { ["txtPass"] = "" });
        Assert.Contains("please enter a number", w.Text);
        w.Post("Button1", new() { ["TextBox1"] = "" });
        Assert.Contains("please enter a number", w.Text);
        // Both parameters keep the values restored by SetParam_ShowsAndSavesEachParameter.
        Assert.Equal("90|0", Db.Scalar("select string_agg(param_value, '|' order by param_id) from system_parameters where param_id in (2, 4)"));
    }

    [Fact]
    public void ArchiveModeUser_OpeningALiveOnlyPage_GoesToDefaultNotAuthorized()
    {
        // live holds SetParam open in normal mode.
        var live = WebForm.LoggedIn();
        live.Get("Business/SetParam.aspx");
        // Tab opens a second view on the same session, so the archive login below also changes the
        // session that live uses.
        var w = live.Tab();
        w.Get("Security/LoginPage.aspx");
        // The rdArchive mode logs in to archive mode; btn_agree completes the login.
        w.Post("btnLogin", new() { ["txtUserID"] = "admin", ["txtPass1"] = "Admin@123", ["mode"] = "rdArchive" });
        w.Post("btn_agree");
        w.Get("Business/SetParam.aspx");
        Assert.EndsWith("Business/default.aspx", w.Url.AbsolutePath);
        // The redirect carries err=1.
        Assert.Equal("?err=1", w.Url.Query);
        Assert.Contains("You are not Authorized to enter this page", w.Text);
        // the page opened before the session went to archive mode saves nothing now either
        live.Post("btnSave", new() { ["txtPass"] = "46" });
        Assert.Equal("?err=1", live.Url.Query);
        // Db.Archive reads the archive database, where param 2 still holds 90.
        Assert.Equal("90", Db.Scalar("select param_value from system_parameters where param_id = 2", Db.Archive));
    }

    // ---- sysparams ----

    [Fact]
    public void Sysparams_Add_Edit_SetValue_Delete()
    {
        Db.Exec("delete from system_parameters where param_name = 'TST Footer'");
        var w = WebForm.LoggedIn();
        w.Get("Admin/sysparams.aspx");
        w.Post("btnAdd");
        // Record type 2 is a list: txtDesc holds the allowed values separated by ;, and the first
        // one, Bank, becomes the value.
        w.Post("btnSave", new() { ["txtName"] = "TST Footer", ["ddlRecordType"] = "2", ["txtDesc"] = "Bank;Branch" });
        try
        {
            Assert.Contains("Parameter Saved", w.Text);
            Assert.Equal("Bank|2|Bank;Branch", Db.Scalar("select param_value || '|' || param_value_type || '|' || param_value_lkp from system_parameters where param_name = 'TST Footer'"));
            // The grid shows 10 rows a page: rank 23 gives Page$3 and row $3, and the page switch
            // is skipped while rank is below 10.
            long rank = N("select count(*) from system_parameters where param_id < (select param_id from system_parameters where param_name = 'TST Footer')");
            string row = "$" + rank % 10;
            if (rank >= 10) w.Event("GridView1", "Page$" + (rank / 10 + 1));
            // Command u opens the parameter for editing.
            w.Event("GridView1", "u" + row);
            Assert.Equal("TST Footer", w.Value("txtName"));
            // The list gains a third value, None.
            w.Post("btnSave", new() { ["txtDesc"] = "Bank;Branch;None" });
            Assert.Contains("Parameter Saved", w.Text);
            // Command p opens the set-value form, whose dropdown now offers None.
            w.Event("GridView1", "p" + row);
            Assert.Contains("<option value=\"None\">None</option>", w.Html);
            w.Post("btnSaveValue", new() { ["ddlValue"] = "None" });
            Assert.Contains("Parameter Saved", w.Text);
            Assert.Equal("None|Bank;Branch;None", Db.Scalar("select param_value || '|' || param_value_lkp from system_parameters where param_name = 'TST Footer'"));
            w.Event("GridView1", "d" + row);
            Assert.Contains("Parameter Deleted", w.Text);
            Assert.Equal(0L, N("select count(*) from system_parameters where param_name = 'TST Footer'"));
        }
        finally { Db.Exec("delete from system_parameters where param_name = 'TST Footer'"); }
    }

    [Fact]
    public void Sysparams_SetATextValue_AndTheRefusals()
    {
        var w = WebForm.LoggedIn();
        w.Get("Admin/sysparams.aspx");
        try
        {
            // Row 0 is param 2, whose value 90 is shown in txtValue.
            w.Event("GridView1", "p$0");
            Assert.Equal("90", w.Value("txtValue"));
            w.Post("btnSaveValue", new() { ["txtValue"] = "30" });
            Assert.Contains("Parameter Saved", w.Text);
            Assert.Equal("30", Db.Scalar("select param_value from system_parameters where param_id = 2"));
            // A parameter the system uses is refused on delete, and the message names its id.
            w.Event("GridView1", "d$0");
            Assert.Contains("Parameter 2 is used by the system and can not be deleted", w.Text);
            w.Post("btnAdd");
            // A list parameter without values is refused and nothing is saved.
            w.Post("btnSave", new() { ["txtName"] = "TST List", ["ddlRecordType"] = "2" });
            Assert.Contains("A list parameter needs its values (separated by ;)", w.Text);
            Assert.Equal(0L, N("select count(*) from system_parameters where param_name = 'TST List'"));
        }
        finally { Db.Exec("update system_parameters set param_value = '90' where param_id = 2"); }
    }

    // ---- LoginPage, other modes ----

    [Fact]
    public void Login_ActiveUserMode_WithoutADomainUser_IsRefused()
    {
        // In AU mode the login page needs a domain user; a plain request has none, so it shows the
        // message and no login button.
        Db.Exec("update system_parameters set param_value = 'AU' where param_id = 200");
        try
        {
            // A new WebForm is not logged in.
            var w = new WebForm();
            w.Get("Security/LoginPage.aspx");
            Assert.Contains("Not a domain user ! <br>Please login with your domain user to be able to access this application", w.Html);
            Assert.DoesNotContain("btnLogin", w.Html);
        }
        finally { Db.Exec("update system_parameters set param_value = 'DB' where param_id = 200"); }
    }

    // Login mode neither AU nor DB: LDAP through System.DirectoryServices. Mono's DirectoryEntry.NativeObject is not
    // implemented, so the bind the page forces with it fails before any directory is asked: its message shows and the
    // violation is logged, as for any LDAP error.
    [Fact]
    public void Login_LdapMode_ShowsTheLdapErrorAndLogsAViolation()
    {
        Db.Exec("update system_parameters set param_value = 'AD' where param_id = 200; delete from login_violations where user_id = 'TSTLDAP'");
        try
        {
            var w = new WebForm();
            w.Get("Security/LoginPage.aspx");
            w.Post("btnLogin", new() { ["txtUserID"] = "tstldap", ["txtPass1"] = "Ldap@123" });
            // The failed LDAP login stays on the login page.
            Assert.EndsWith("Security/LoginPage.aspx", w.Url.AbsolutePath);
            Assert.Contains("The method or operation is not implemented.", w.Text);
            // One violation is logged under the id in upper case, TSTLDAP.
            Assert.Equal(1L, N("select count(*) from login_violations where user_id = 'TSTLDAP'"));
        }
        finally { Db.Exec("update system_parameters set param_value = 'DB' where param_id = 200; delete from login_violations where user_id = 'TSTLDAP'"); }
    }
}
