/*
 * Exercises the JARD page, where the cash counts of an ATM replenishment are entered per cassette
 * denomination and currency: search, add, edit, view, delete, close, captured cards, a total and
 * print. OpenJard inserts an open form of ATM 0301 with a fixed id from 94001 up, a different id
 * for each test. Edit searches ATM 0301 and raises a grid command on the row holding that id.
 * Cleanup removes every form of ATMs 0102 and 0301 with their cards, which leaves ATM 0101's
 * closed form for the search tests.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace ReconSS.Tests;

// Business/ATM_Jard.aspx: JARD forms (the cash count of an ATM replenishment) and their captured cards.
public class AtmJardTests : IDisposable
{
    const string Sar = "txt_opnPhyCash_10SR txt_opnPhyCash_20SR txt_opnPhyCash_50SR txt_opnPhyCash_100SR txt_opnPhyCash_500SR";

    /// <summary>
    /// xUnit builds a new instance for each test, so this cleanup runs before every test and
    /// Dispose after it, clearing rows left even by a test that failed midway.
    /// </summary>
    public AtmJardTests() => Cleanup();
    public void Dispose() => Cleanup();

    static void Cleanup()
    {
        // Cards go first because they are found through their forms' ajt; once the forms are
        // deleted, this query could no longer reach their cards.
        Db.Exec("delete from atm_jard_cards where ajt in (select ajt from atm_jard where atm_no in ('0102', '0301'))");
        Db.Exec("delete from atm_jard where atm_no in ('0102', '0301')");
    }

    // An open JARD form of ATM 0301 (cassettes 10, 20, 50, 100, 500 SAR), every box filled.
    static void OpenJard(int id, int cards = 0) => Db.Exec($@"insert into atm_jard (ajt, atm_no, last_repl_date, curr_repl_date, repl_time, repl_curr,
        open_cash_10, open_cash_20, open_cash_50, open_cash_100, open_cash_500, open_ej_cash_10, open_ej_cash_20, open_ej_cash_50, open_ej_cash_100, open_ej_cash_500,
        cash_desp_ej_10, cash_desp_ej_20, cash_desp_ej_50, cash_desp_ej_100, cash_desp_ej_500, closing_ej_10, closing_ej_20, closing_ej_50, closing_ej_100, closing_ej_500,
        closing_phy_10, closing_phy_20, closing_phy_50, closing_phy_100, closing_phy_500, sequence_frst_txn, sequence_last_txn, no_of_captured_crd, retract_amount)
        values ({id}, '0301', '240306', '2024-03-10', '0845', 'SAR', 100, 100, 100, 100, 100, 100, 100, 100, 100, 100,
        10, 10, 10, 10, 10, 90, 90, 90, 90, 90, 90, 90, 90, 90, 89, 7001, 7100, {cards}, 0)");

    static WebForm Search(string atm, Dictionary<string, string> more = null)
    {
        var w = WebForm.LoggedIn();
        w.Get("Business/ATM_Jard.aspx");
        // The ATM box is set after more is copied, so it overrides any value that more holds for
        // it.
        var values = new Dictionary<string, string>(more ?? new()) { ["txt_atmNumberFilter"] = atm };
        w.Post("btn_search", values);
        return w;
    }

    static WebForm Edit(int id, string command = "u")
    {
        var w = Search("0301");
        // u edits the form and v views it; the row index comes from Grid.Index, so other forms
        // listed for ATM 0301 don't shift it.
        w.Event("grd_jardResult", command + "$" + Grid.Index(w, id.ToString(), "grd_jardResult"));
        return w;
    }

    [Fact]
    public void Search_ByAtmCurrencyAndDate()
    {
        var w = Search("0101");
        // A row reads: form id, currency, ATM, last and current replenishment dates, status, and
        // its three commands.
        Assert.Contains("1 SAR 0101 07-03-2024 10-03-2024 Closed Edit View Delete", w.Text);
        Assert.Contains("Add New JARD", w.Html);
        w = Search("0101", new() { ["ddl_rplCurrency_filter"] = "USD" });
        Assert.DoesNotContain("07-03-2024", w.Text);
        // An empty ATM box with a date finds forms of any ATM by replenishment date; 11-03-2024
        // finds none for ATM 0101.
        w = Search("", new() { ["txtDate"] = "10-03-2024" });
        Assert.Contains("1 SAR 0101", w.Text);
        w = Search("", new() { ["txtDate"] = "11-03-2024" });
        Assert.DoesNotContain("1 SAR 0101", w.Text);
    }

    [Fact]
    public void Search_UnknownAtm_ShowsTheError()
    {
        var w = Search("9999");
        Assert.Contains("ERROR: The ATM not defined", w.Text);
    }

    [Fact]
    public void Add_OpensOnlyTheAtmsDenominations()
    {
        var w = Search("0102");
        // Add New fills in the ATM number, a last replenishment date of 10-03-2024 and today as
        // the current date.
        w.Post("btn_addNew");
        Assert.Equal("0102", w.Value("txt_atmNumber"));
        Assert.Contains("Last Replenishment Date 10-03-2024 Current Replenishment Date " + DateTime.Now.ToString("dd-MM-yyyy"), w.Text);
        w.Post("btn_addJard", new() { ["txt_replTime"] = "10:30", ["txt_firstTranNo"] = "100", ["txt_lastTranNo"] = "250", ["txt_retractAmount"] = "200", ["ddl_rplCurrency"] = "SAR" });
        Assert.Contains("New Jard Added Successfully, please fill the other details...", w.Text);
        // concat_ws joins the stored fields: the last date as yyMMdd, the time without its colon,
        // first and last transaction numbers, retract amount, currency and status 0, which is an
        // open form.
        Assert.Equal("240310 1030 100 250 200 SAR 0", Db.Scalar("select concat_ws(' ', last_repl_date, repl_time, sequence_frst_txn, sequence_last_txn, retract_amount, repl_curr, jard_status) from atm_jard where atm_no = '0102'"));
        Assert.Equal(Db.Scalar("select ajt from atm_jard where atm_no = '0102'").ToString(), w.Value("jardID"));
        // Only the denominations of ATM 0102 are enabled: its 100 and 500 SAR boxes take input,
        // while the 10, 20 and 50 SAR boxes and the 100 USD box are disabled.
        foreach (var box in new[] { "txt_opnPhyCash_100SR", "txt_cashDispensed_500SR", "txt_closePhyCashCount_100SR" })
            Assert.DoesNotMatch("<input[^>]*" + box + "\"[^>]*disabled", w.Html);
        foreach (var box in new[] { "txt_opnPhyCash_10SR", "txt_cashDispensed_20SR", "txt_closePhyCashCount_50SR", "txt_opnCashEJ_100USD" })
            Assert.Matches("<input[^>]*" + box + "\"[^>]*disabled", w.Html);
    }

    [Fact]
    public void Add_WrongTime_ShowsTheMessage()
    {
        var w = Search("0102");
        w.Post("btn_addNew");
        // 25:99 fails the HH:MM check, and nothing is inserted for ATM 0102.
        w.Post("btn_addJard", new() { ["txt_replTime"] = "25:99", ["ddl_rplCurrency"] = "SAR" });
        Assert.Contains("Please enter the replenishment time as HH:MM", w.Text);
        Assert.Equal(0L, Db.Scalar("select count(*) from atm_jard where atm_no = '0102'"));
    }

    [Fact]
    public void Edit_SavesTheCounts()
    {
        OpenJard(94001);
        var w = Edit(94001);
        // OpenJard stores 100 of each note as opening cash. The difference of -500 is the 500 SAR
        // closing physical count, 89, against its closing EJ count, 90: one note short. Saving 90
        // brings it to 0, and the change of the 10 SAR dispensed count from 10 to 12 leaves it at
        // 0.
        Assert.Equal("100", w.Value("txt_opnPhyCash_50SR"));
        Assert.Contains("Difference -500", w.Text);
        w.Post("btn_save", new() { ["txt_closePhyCashCount_500SR"] = "90", ["txt_cashDispensed_10SR"] = "12" });
        Assert.Contains("Jard Details Updated Successfully...", w.Text);
        Assert.Equal("90 12", Db.Scalar("select closing_phy_500 || ' ' || cash_desp_ej_10 from atm_jard where ajt = 94001"));
        Assert.Contains("Difference 0", w.Text);
    }

    [Fact]
    public void Edit_Errors_ClosedFormAndBadInput()
    {
        var w = Search("0101");
        // u$0 is the first row, ATM 0101's closed form, which the page refuses to edit.
        w.Event("grd_jardResult", "u$0");
        Assert.Contains("Sorry, you cant update a closed JARD form.", w.Text);
        OpenJard(94002);
        w = Edit(94002);
        // Non-numeric input fails the whole save, so closing_ej_10 keeps OpenJard's 90.
        w.Post("btn_save", new() { ["txt_closeCashATMSlip_10SR"] = "ten" });
        Assert.Contains("Sorry, an Error occured !", w.Text);
        Assert.Equal(90m, Db.Scalar("select closing_ej_10 from atm_jard where ajt = 94002"));
    }

    [Fact]
    public void View_IsReadOnly()
    {
        OpenJard(94003);
        // v opens the same form read-only: the boxes are filled but disabled, and neither Save nor
        // Close is rendered.
        var w = Edit(94003, "v");
        Assert.Equal("7001", w.Value("txt_firstTranNo"));
        Assert.Equal("90", w.Value("txt_closeCashATMSlip_20SR"));
        Assert.Matches("<input[^>]*txt_closeCashATMSlip_20SR\"[^>]*disabled", w.Html);
        Assert.DoesNotContain("btn_save", w.Html);
        Assert.DoesNotContain("btn_close", w.Html);
    }

    [Fact]
    public void Delete_RemovesTheForm_OrShowsTheError()
    {
        OpenJard(94004);
        OpenJard(94005);
        var w = Search("0301");
        // The second delete targets a row still shown after its form was removed directly from the
        // table, so it fails with the error message.
        w.Event("grd_jardResult", "d$" + Grid.Index(w, "94004", "grd_jardResult"));
        Assert.Contains("The Selected JARD Form Deleted Successfully...", w.Text);
        Assert.Equal(0L, Db.Scalar("select count(*) from atm_jard where ajt = 94004"));
        Db.Exec("delete from atm_jard where ajt = 94005");
        w.Event("grd_jardResult", "d$" + Grid.Index(w, "94005", "grd_jardResult"));
        Assert.Contains("An Error occured while trying to delete the selected JARD Form...", w.Text);
    }

    [Fact]
    public void CapturedCards_AddRefuseDuplicateAndExtra_Delete()
    {
        // cards: 2 sets no_of_captured_crd. The same card number twice is refused as a duplicate,
        // a second distinct card is stored, and a third is refused as one too many. Card type 2
        // shows as VISA.
        OpenJard(94006, cards: 2);
        var w = Edit(94006);
        var card = new Dictionary<string, string> { ["txt_capturedCard_cardNo"] = "4000123412341234", ["ddl_capturedCard_cardType"] = "2",
            ["txt_capturedCard_issuerBank"] = "Other Bank", ["txt_capturedCard_holderName"] = "AHMED ALI" };
        w.Post("btn_addCard", card);
        Assert.Contains("4000123412341234 VISA Other Bank AHMED ALI Delete", w.Text);
        w.Post("btn_addCard", card);
        Assert.Contains("Sorry, the entered Card is duplicated!", w.Text);
        card["txt_capturedCard_cardNo"] = "5200567856785678";
        w.Post("btn_addCard", card);
        card["txt_capturedCard_cardNo"] = "5200000000000001";
        w.Post("btn_addCard", card);
        Assert.Contains("Sorry, you can't enter more cards!", w.Text);
        Assert.Equal(2L, Db.Scalar("select count(*) from atm_jard_cards where ajt = 94006"));
        // d$0 deletes the first card listed, leaving 5200567856785678. After the table is emptied
        // directly, deleting the row still shown gives the error.
        w.Event("grd_capturedCards", "d$0");
        Assert.Contains("The Selected Card Deleted Successfully...", w.Text);
        Assert.Equal("5200567856785678", Db.Scalar("select string_agg(card_number, ',') from atm_jard_cards where ajt = 94006"));
        Db.Exec("delete from atm_jard_cards where ajt = 94006");
        w.Event("grd_capturedCards", "d$0");
        Assert.Contains("An Error occured while trying to delete the selected Card...", w.Text);
    }

    [Fact]
    public void Close_ClosesACompleteForm()
    {
        OpenJard(94007);
        var w = Edit(94007);
        // Every box is filled by OpenJard and no captured cards are expected, so Close succeeds
        // and sets jard_status to 1.
        w.Post("btn_close");
        Assert.Contains("Jard Closed Successfully", w.Text);
        Assert.Equal(1m, Db.Scalar("select jard_status from atm_jard where ajt = 94007"));
    }

    [Fact]
    public void Close_Refused_EmptyBoxOrCardsMissing()
    {
        OpenJard(94008, cards: 1);
        var w = Edit(94008);
        // An empty cassette box blocks closing. Once it is refilled, the form still can't close,
        // because one captured card is expected and none is entered, so the status stays 0.
        w.Post("btn_close", new() { ["txt_closePhyCashCount_20SR"] = "" });
        Assert.Contains("You can't close this JARD from, please enter fill the available Cassettes Details for this ATM.", w.Text);
        w.Post("btn_close", new() { ["txt_closePhyCashCount_20SR"] = "90" });
        Assert.Contains("You can't close this JARD from, please add the currect Captured Cards Number.", w.Text);
        Assert.Equal(0m, Db.Scalar("select jard_status from atm_jard where ajt = 94008"));
    }

    [Fact]
    public void OpeningPhysicalCash_SarTotal()
    {
        OpenJard(94009);
        var w = Edit(94009);
        // Raising the 500 SAR box's event recalculates the total from the posted note counts: 1×10
        // + 2×20 + 3×50 + 4×100 + 5×500 = 10 + 40 + 150 + 400 + 2500 = 3100.
        w.Event("txt_opnPhyCash_500SR", "", new() { ["txt_opnPhyCash_10SR"] = "1", ["txt_opnPhyCash_20SR"] = "2", ["txt_opnPhyCash_50SR"] = "3",
            ["txt_opnPhyCash_100SR"] = "4", ["txt_opnPhyCash_500SR"] = "5" });
        Assert.Matches("lbl_openPhyCashTotal\">3100<", w.Html);
    }

    [Fact]
    public void Print_OpensReport223()
    {
        OpenJard(94010);
        var w = Edit(94010);
        // Print opens report 223 in a window named Report, with the form id as p1 and 1 as p2.
        w.Post("btn_print");
        Assert.Contains("window.open('../Reports/Default.aspx?rpt=223&p1=94010&p2=1','Report')", w.Html);
    }
}
