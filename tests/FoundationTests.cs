/*
 * Covers the site-wide flow: login through the security banner to home, failed-login logging and
 * lockout, the archive database choice, the page guard and page functions, the menu, the error
 * page, logout, report parameters and the card lookup. Tests drive pages with WebForm sessions and
 * check the final URL, text, HTML or database rows. Several tests change shared rows such as
 * sec_users, sec_group_pages and login_violations. The assembly attribute turns off parallel runs
 * for every test class in the assembly, so those changes cannot overlap another test's.
 */
using System.Text.RegularExpressions;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ReconSS.Tests;

public class FoundationTests
{
    [Fact]
    public void LogIn_AgreeToBanner_ShowsHomeWithUserDateTimeAndVersion()
    {
        var w = new WebForm();
        w.Get("Security/LoginPage.aspx");
        w.Post("btnLogin", new() { ["txtUserID"] = "admin", ["txtPass1"] = "Admin@123" });
        // A correct password lands on the banner first, and home is reached only after agreeing.
        Assert.EndsWith("Security/ExecSecurityBanner.aspx", w.Url.AbsolutePath);
        w.Post("btn_agree");
        Assert.EndsWith("Business/Default.aspx", w.Url.AbsolutePath);
        Assert.Contains("User: System Administrator", w.Text);
        Assert.Contains(DateTime.Now.ToString("dd-MM-yyyy"), w.Text);
        Assert.Matches(@"Time: \d\d:\d\d:\d\d", w.Text);
        // The path goes four levels above the working directory, and the first line of version.txt
        // must appear on home.
        Assert.Contains(File.ReadAllLines("../../../../version.txt")[0], w.Text);
    }

    [Fact]
    public void WrongPassword_ShowsMessageAndLogsViolation()
    {
        // Emptied first so the count below is exactly the one violation this login writes.
        Db.Exec("delete from login_violations");
        var w = new WebForm();
        w.Get("Security/LoginPage.aspx");
        w.Post("btnLogin", new() { ["txtUserID"] = "admin", ["txtPass1"] = "wrong" });
        Assert.Contains("Invalid User ID or Password", w.Text);
        // The user typed 'admin' but the row is found under 'ADMIN', so the id is stored
        // upper-cased.
        Assert.Equal(1L, Db.Scalar("select count(*) from login_violations where user_id = 'ADMIN' and ip_address = '127.0.0.1'"));
        // Resets the counter this wrong password raised, so admin stays clear of the three-failure
        // lock shown in the next test.
        Db.Exec("update sec_users set wrong_tries = 0 where user_id = 'ADMIN'");
    }

    [Fact]
    public void EmptyUserId_IsRefused()
    {
        var w = new WebForm();
        w.Get("Security/LoginPage.aspx");
        w.Post("btnLogin", new() { ["txtPass1"] = "x" });
        Assert.Contains("Please enter a user ID.", w.Text);
    }

    [Fact]
    public void ThirdWrongPassword_LocksTheUser_AndTheLockedLinkShows()
    {
        // Removes a LOCKME left by an earlier run, so the insert does not duplicate it and its
        // failure count starts from zero.
        Db.Exec("delete from sec_users where user_id = 'LOCKME'");
        Db.Exec("insert into sec_users (uid, user_id, user_name, password) values (nextval('sec_users_seq'), 'LOCKME', 'Lock Me', 'DgplqC456')");
        var w = new WebForm();
        w.Get("Security/LoginPage.aspx");
        for (int i = 0; i < 3; i++)
        {
            w.Post("btnLogin", new() { ["txtUserID"] = "lockme", ["txtPass1"] = "bad" });
            Assert.DoesNotContain("HyperLink1", w.Html);
        }
        w.Post("btnLogin", new() { ["txtUserID"] = "lockme", ["txtPass1"] = "Admin@123" });
        Assert.Contains("HyperLink1", w.Html);
        Assert.Contains("locked", w.Text);
        // After the three failures a further login shows the locked link and message, and stays on
        // the login page.
        Assert.EndsWith("LoginPage.aspx", w.Url.AbsolutePath);
    }

    [Fact]
    public void ArchiveMode_UsesTheArchiveConnection()
    {
        Db.Exec("delete from login_violations", Db.Archive);
        Db.Exec("delete from login_violations");
        var w = new WebForm();
        w.Get("Security/LoginPage.aspx");
        w.Post("btnLogin", new() { ["txtUserID"] = "nobody", ["txtPass1"] = "x", ["mode"] = "rdArchive" });
        Assert.Equal(1L, Db.Scalar("select count(*) from login_violations where user_id = 'NOBODY'", Db.Archive));
        // The archive connection got the violation and the default one none, so the mode value
        // picks the connection the violation row goes to.
        Assert.Equal(0L, Db.Scalar("select count(*) from login_violations"));
    }

    [Fact]
    public void PageGuard_NoSessionGoesToLogin_UnpermittedPageToDefault_FunctionsHidden()
    {
        var w = WebForm.LoggedIn();
        // the pages the guard's ../ links once sent out of the site, and one more
        foreach (var page in new[] { "UserControls/LOVExample.aspx", "Admin/sysparams.aspx", "Admin/merchantMain.aspx",
                     "POS/ClaimsSummary.aspx", "Business/UpdateVisaBilling.aspx" })
        {
            var anonymous = new WebForm();
            anonymous.Get(page);
            Assert.EndsWith("/ReconSS/Security/LoginPage.aspx", anonymous.Url.AbsolutePath);
            // Switches the page off in sec_group_pages. The finally block switches it back, so the
            // menu test and later pages still reach it.
            Db.Exec($"update sec_group_pages set app_status = 0 where pid = (select pid from pages where url = '{page}')");
            try
            {
                w.Get(page);
                // EndsWith is case-sensitive, so the guard must redirect to this lower-case
                // default.aspx, not the Default.aspx the login flow reaches.
                Assert.EndsWith("/ReconSS/Business/default.aspx", w.Url.AbsolutePath);
                Assert.Contains("You are not Authorized to enter this page", w.Text);
            }
            finally
            {
                Db.Exec($"update sec_group_pages set app_status = 1 where pid = (select pid from pages where url = '{page}')");
            }
        }

        // Function 9001 ties control LOV1 to the lookup page. While it exists but no group holds
        // it, the card box stays hidden, and granting it to group 1 shows the box.
        Db.Exec("insert into sec_page_functions values (9001, (select pid from pages where url = 'UserControls/LOVExample.aspx'), 'Card lookup', 'LOV1')");
        try
        {
            w.Get("UserControls/LOVExample.aspx");
            Assert.DoesNotContain("txtCardNo", w.Html);
            // The insert-select copies pid and fid from the function row, so the grant matches it
            // exactly.
            Db.Exec("insert into sec_group_page_functions (gid, pid, fid) select 1, pid, fid from sec_page_functions where fid = 9001");
            w.Get("UserControls/LOVExample.aspx");
            Assert.Contains("txtCardNo", w.Html);
        }
        finally
        {
            Db.Exec("delete from sec_page_functions where fid = 9001");
        }
    }

    [Fact]
    public void Menu_LinksOnlyPagesThatOpenBare_EachOpens_AsUtf8()
    {
        var w = WebForm.LoggedIn();
        var home = w.Url;
        // Singleline lets . cross newlines, and the greedy .* runs to the last </ul>, so nested
        // submenu lists fall inside the match.
        var menu = Regex.Match(w.Html, "<ul class=\"menu\">.*</ul>", RegexOptions.Singleline).Value;
        var links = Regex.Matches(menu, "href=\"([^\"]+)\"").Select(m => m.Groups[1].Value).ToList();
        Assert.DoesNotContain(links, l => l.Contains("GroupPermissions") || l.Contains("UpdateMerchant") || l.Contains("Comment") || l.Contains("ViewConfiguration"));
        Assert.Contains("../Admin/sysparams.aspx", links);
        foreach (var link in links)
        {
            // Links are relative, such as ../Admin/sysparams.aspx, so each is resolved against the
            // home URL before it is opened.
            w.Get(new Uri(home, link).AbsoluteUri);
            Assert.DoesNotContain("Server Error", w.Html);
            Assert.DoesNotContain("not Authorized", w.Text);
        }
        // A new HttpClient carries no session cookie and follows redirects by default, so the
        // charset checked is that of whatever page the request ends on.
        var answer = new HttpClient().GetAsync(WebForm.Site + "Business/ManageBranch.aspx").Result;
        Assert.Equal("utf-8", answer.Content.Headers.ContentType.CharSet);
    }

    [Fact]
    public void ErrorPage_GoesBackHome()
    {
        var w = WebForm.LoggedIn();
        w.Get("Security/ErrorPage.aspx");
        w.Post("btn_agree");
        Assert.EndsWith("Business/Default.aspx", w.Url.AbsolutePath);
    }

    [Fact]
    public void LogOut_ClearsTheSession()
    {
        var w = WebForm.LoggedIn();
        // Logout is raised as a postback event, not a button post.
        w.Event("btnLogout");
        w.Get("Business/Default.aspx");
        Assert.EndsWith("Security/LoginPage.aspx", w.Url.AbsolutePath);
    }

    [Fact]
    public void Report_RendersFileAndParameters()
    {
        var w = WebForm.LoggedIn();
        w.Get("Reports/Default.aspx?rpt=3&p1=251201&p2=2");
        Assert.Contains("RptATMSumViewer.rpt", w.Text);
        // The p1 and p2 values reach the report as p_repl_date and p_record_status.
        Assert.Contains("p_repl_date 251201", w.Text);
        Assert.Contains("p_record_status 2", w.Text);
        w.Get("Reports/Default.aspx?rpt=223&p1=77&p2=1");
        Assert.Contains("AtmJard.rpt", w.Text);
        // For report 223, p1 goes to the subreport CapturedReports.rpt as P_JARD_ID.
        Assert.Contains("CapturedReports.rpt: P_JARD_ID 77", w.Text);
        w.Get("Reports/Default.aspx?rpt=513&p1=240301&p2=240310&p3=21&p6=2");
        Assert.Contains("Pool_Account_Proof_POS_Claims_Details.rpt", w.Text);
    }

    [Fact]
    public void CardLookup_ListsMatchingCards_AndPutsTheChosenOneInTheBox()
    {
        var w = WebForm.LoggedIn();
        w.Get("UserControls/LOVExample.aspx");
        // Of the seeded cards, the two containing 1234 are listed, and 5200567856785678, which
        // does not contain it, is not.
        w.Image("ImageButton1", new() { ["txtCardNo"] = "1234" });
        Assert.Contains("4000123412341234", w.Text);
        Assert.Contains("4000123499998888", w.Text);
        Assert.DoesNotContain("5200567856785678", w.Text);
        w.Event("gvCards", "s$1");
        // s$1 picks the second listed card, 4000123499998888. It lands in txtCardNo and the list
        // closes.
        Assert.Equal("4000123499998888", w.Value("txtCardNo"));
        Assert.DoesNotContain("Card Holder", w.Text);
    }
}
