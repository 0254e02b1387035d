/*
 * Drives the three GL setup pages through the WebForm helper and checks both the page messages and
 * the rows left in the database. Each test logs in afresh, so page state such as the chosen search
 * mode lasts only within one test, carrying across its posts. Tests that write remove their own
 * rows first and again at the end, so leftovers from an aborted run cannot cause duplicate
 * refusals. These rows are accounts starting with 29, the channels of event 401, and one BIN.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace ReconSS.Tests;

// GL setup pages: Business/GLSetup.aspx (GL accounts), Business/GLS.aspx (the channels of recon events),
// Business/GLS1.aspx (bank BINs).
public class GLSetupTests
{
    /// <summary>
    /// Prefix ASP.NET gives controls inside ContentPlaceHolder1. Radio-button posts need the full
    /// unique name, so mode changes pass P plus the control name, while other fields go by their
    /// short names.
    /// </summary>
    const string P = "ctl00$ContentPlaceHolder1$";

    /// <summary>
    /// Captures the text between the lblError element's opening tag and the next '&lt;'. When the
    /// label is absent, the failed match yields an empty string rather than throwing.
    /// </summary>
    static string Message(WebForm w) => Regex.Match(w.Html, "id=\"[^\"]*lblError\"[^>]*>([^<]*)<").Groups[1].Value;

    [Fact]
    public void GLSetup_SearchNeedsAChannelOrAnEvent_AndListsTheAccounts()
    {
        var w = WebForm.LoggedIn();
        w.Get("Business/GLSetup.aspx");
        w.Post("Button1");
        // The page starts in event mode, so an empty search asks for an event; each later mode
        // switch changes which selection the same button demands.
        Assert.Equal("You must choose an Event", Message(w));
        w.Event(P + "rdChannel", "", new() { [P + "mode"] = "rdChannel" });
        w.Post("Button1");
        Assert.Equal("You must choose a Channel", Message(w));
        w.Event(P + "rdPOS1", "", new() { [P + "mode"] = "rdPOS1" });
        w.Post("Button1");
        Assert.Equal("You must choose an Channel", Message(w));
        w.Post("Button1", new() { ["ddlChannels"] = "2" });
        Assert.Contains("2060000002", w.Text);
        w.Event(P + "rdEvent", "", new() { [P + "mode"] = "rdEvent" });
        // Switching back to event mode and searching replaces the grid, which is why the channel-2
        // account must be gone afterwards.
        w.Post("Button1", new() { ["ddlEvents"] = "101", ["ddlType"] = "5" });
        Assert.Contains("ATM On-Us Overage 2010000101", w.Text);
        Assert.DoesNotContain("2060000002", w.Text);
    }

    [Fact]
    public void GLSetup_AddForAnEventAChannelAndPos2_ThenEditPostingAndDelete()
    {
        // Every account this test creates starts with 29, so this pattern clears anything an
        // earlier aborted run left behind.
        Db.Exec("delete from gl_setup where account_number like '29%'");
        var w = WebForm.LoggedIn();
        w.Get("Business/GLSetup.aspx");
        w.Post("Button1", new() { ["ddlEvents"] = "102", ["ddlType"] = "5" });
        w.Post("btnAdd");
        // Choosing type 2 rebuilds the match-result list, and "Unmatched Host" appears only after
        // that change.
        w.Event("ddlType2", "", new() { ["ddlType2"] = "2" });
        Assert.Contains("Unmatched Host", w.Text);
        w.Post("btnSave", new() { ["ddlMatchResult"] = "3", ["txtAccount"] = "2990000001", ["txtAccountName"] = "Off-Us host suspense" });
        Assert.Equal("GL data Saved", Message(w));
        // An event entry stores the event, the channel type and the match result but leaves
        // rc_code null.
        Assert.Equal(1L, Db.Scalar("select count(*) from gl_setup where account_number = '2990000001' and ch_type = 2 and re_code = 102 and match_res = 3 and rc_code is null"));

        w.Event(P + "rdChannel", "", new() { [P + "mode"] = "rdChannel" });
        w.Post("Button1", new() { ["ddlChannels"] = "7" });
        w.Post("btnAdd");
        w.Post("btnSave", new() { ["txtAccount"] = "2990000002", ["txtAccountName"] = "Maestro settlement" });
        Assert.Equal("GL data Saved", Message(w));
        Assert.Contains("2990000002", w.Text);
        w.Post("btnAdd");
        // Same channel and account as the row just saved, so the page refuses it instead of adding
        // a second row.
        w.Post("btnSave", new() { ["txtAccount"] = "2990000002" });
        Assert.Equal("A GL account is already set up for this selection", Message(w));

        w.Event(P + "rdPOS2", "", new() { [P + "mode"] = "rdPOS2" });
        w.Post("btnAdd");
        // In POS2 mode the add form has its own radio group, addmode. The saved row carries
        // channel type 7 with both rc_code and re_code null.
        w.Post("btnSave", new() { [P + "addmode"] = "rdPOS22", ["txtAccount"] = "2990000003", ["txtAccountName"] = "POS 2" });
        Assert.Equal("GL data Saved", Message(w));
        Assert.Equal(1L, Db.Scalar("select count(*) from gl_setup where account_number = '2990000003' and ch_type = 7 and rc_code is null and re_code is null"));
        w.Post("Button1");
        Assert.Contains("2990000003", w.Text);
        // A POS2 search lists only rows without channel and event codes, so the channel-7 account
        // stays out.
        Assert.DoesNotContain("2990000002", w.Text);

        w.Event(P + "rdChannel", "", new() { [P + "mode"] = "rdChannel" });
        w.Post("Button1", new() { ["ddlChannels"] = "7" });
        // Grid command arguments are a command letter and a row index: e edits, r and a set
        // gl_posting_req to "0" and "1", and d deletes. Row 0 is the account saved above, as the
        // next assert checks.
        w.Event("GridView1", "e$0");
        Assert.Equal("2990000002", w.Value("txtAccount"));
        w.Post("btnSave", new() { ["txtAccount"] = "2990000004", ["txtAccountName"] = "Maestro settlement 2" });
        Assert.Equal("GL data Saved", Message(w));
        w.Event("GridView1", "r$0");
        Assert.Equal("Record Updated", Message(w));
        // gl_posting_req is read back as a string, so the expected values are "0" and "1", not
        // numbers.
        Assert.Equal("0", Db.Scalar("select gl_posting_req from gl_setup where account_number = '2990000004' and acct_name = 'Maestro settlement 2'"));
        w.Event("GridView1", "a$0");
        Assert.Equal("1", Db.Scalar("select gl_posting_req from gl_setup where account_number = '2990000004'"));
        w.Event("GridView1", "d$0");
        Assert.Equal("Record Deleted", Message(w));
        Assert.Equal(0L, Db.Scalar("select count(*) from gl_setup where account_number = '2990000004'"));
        Db.Exec("delete from gl_setup where account_number like '29%'");
    }

    [Fact]
    public void GLS_ListsTheEvents_AttachesAndRemovesAChannel()
    {
        Db.Exec("delete from recon_event_channels where re_code = 401");
        var w = WebForm.LoggedIn();
        w.Get("Business/GLS.aspx");
        // Events are assumed to be listed by code, ten per grid page. With before = 23, event 401
        // sits on page 3 (23 / 10 + 1) at row 3 (23 % 10). Under ten, the first page already holds
        // it and no paging event is sent.
        var before = Convert.ToInt32(Db.Scalar("select count(*) from recon_events where re_code < 401"));
        if (before >= 10) w.Event("GridView1", "Page$" + (before / 10 + 1));
        Assert.Contains("401 Visa Settlement", w.Text);
        w.Event("GridView1", "v$" + before % 10);
        w.Post("Button1");
        w.Post("btnSave", new() { ["ddlChannels"] = "15", ["ddlMatchRefNumber"] = "1" });
        Assert.Equal("Channel Attached", Message(w));
        Assert.Contains("15 Visa 1", w.Text);
        w.Post("Button1");
        w.Post("btnSave", new() { ["ddlChannels"] = "15", ["ddlMatchRefNumber"] = "2" });
        // A second attach of channel 15 is refused even with a different match reference, so the
        // duplicate check is on the channel alone.
        Assert.Equal("The Channel is already attached to the Event", Message(w));
        w.Event("GridView2", "d$0");
        Assert.Equal("Channel Removed", Message(w));
        Assert.Equal(0L, Db.Scalar("select count(*) from recon_event_channels where re_code = 401"));
    }

    [Fact]
    public void GLS1_SavesABankBin_AndNeedsBoth()
    {
        Db.Exec("delete from bank_bins where bin = '41112222'");
        var w = WebForm.LoggedIn();
        w.Get("Business/GLS1.aspx");
        w.Post("btnSave", new() { ["txtBankCode"] = "20" });
        // Only the bank code is sent, so the page rejects the missing BIN with its fixed message.
        Assert.Equal("please enter the Bank Code and the Bank name.", Message(w));
        w.Post("btnSave", new() { ["txtBankCode"] = "20", ["txtBankBin"] = "41112222" });
        Assert.Equal("Bank saved", Message(w));
        Assert.Equal("20", Db.Scalar("select bank_code from bank_bins where bin = '41112222'"));
        w.Post("btnSave", new() { ["txtBankCode"] = "30", ["txtBankBin"] = "41112222" });
        // The refusal names the bank that already owns the BIN.
        Assert.Equal("BIN 41112222 is already defined for bank 20", Message(w));
        Db.Exec("delete from bank_bins where bin = '41112222'");
    }
}
