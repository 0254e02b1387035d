/*
 * Exercises the merchant pages of the web application end to end: each test seeds rows through the
 * static helper M, drives a logged-in WebForm with Get, Post and Event calls, and checks the page
 * text or markup and the rows read back with Db.Scalar. Seeded merchants use client numbers from
 * 9000 and retailer IDs starting T11. Tests that seed rows through M remove them in a finally
 * block, so a failed assertion still cleans up. Some tests read rows they do not create, such as
 * merchant 1001 and terminal 60010001. Within a test the calls run in order on one WebForm, so
 * each Post or Event acts on the page the previous call left.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace ReconSS.Tests;

// Merchants: merchantMain, AddMerchant, UpdateMerchant, Comment, MerchantSettle.
// The tests make merchants of their own (client numbers from 9000, retailer IDs "T11...") and remove them again.
public class MerchantsTests
{
    // ---- Comment (Business/Comment.aspx, the note popup of UpdateMerchant) ----

    [Fact]
    public void Comment_SavesTheNoteAndCloses_EmptyNoteIsRefused()
    {
        M.Merchant(9001, "T11COMMENT");
        try
        {
            var w = WebForm.LoggedIn();
            // The action query value, URL-encoded here, is shown as the popup's heading and is
            // what the final query expects as act_name of the stored note.
            w.Get("Business/Comment.aspx?clID=9001&action=Update%20Merchant");
            Assert.Contains("Update Merchant", w.Text);
            // An empty note must be refused with a field message before a valid one is accepted.
            w.Post("btnSave", new() { ["txtCardNo"] = "" });
            Assert.Contains("This field can't be blank", w.Text);
            w.Post("btnSave", new() { ["txtCardNo"] = "Documents checked" });
            Assert.Contains("Comment saved", w.Text);
            // On success the response carries a script that closes the popup window.
            Assert.Contains("window.close()", w.Html);
            // The note row must hold the action, the text and creator 1, joined with | so one
            // comparison checks all three.
            Assert.Equal("Update Merchant|Documents checked|1", Db.Scalar(
                "select act_name || '|' || note || '|' || created_by from merchant_reg_notes where client_number = 9001"));
        }
        finally { M.Drop(9001); }
    }

    // ---- merchantMain (merchant_reg_main) ----

    [Fact]
    public void MerchantMain_SearchesByRetailerId_AndPages()
    {
        // Eleven merchants, 9100 to 9110 with retailer IDs T11P00 to T11P10, so one search result
        // spans two grid pages.
        for (int i = 0; i < 11; i++) M.Merchant(9100 + i, $"T11P{i:00}");
        try
        {
            var w = WebForm.LoggedIn();
            w.Get("Admin/merchantMain.aspx");
            // Before any search the grid lists rows of the existing data, such as retailer ID
            // 900001001.
            Assert.Contains("900001001", w.Text);
            // The search text has spaces around it and is only a prefix of the IDs; the test
            // expects it to be trimmed and matched as part of the retailer ID.
            w.Post("Button1", new() { ["txtRetailerID"] = " T11P " });
            Assert.Contains("T11P00", w.Text);
            // With eleven matches the first page holds T11P00 but not T11P10, so the test expects
            // ten rows per page.
            Assert.DoesNotContain("T11P10", w.Text);
            // The search replaces the unfiltered list: the row seen before the search is gone.
            Assert.DoesNotContain("900001001", w.Text);
            // The page-number dropdown gains an option for page 2 once the result needs it.
            Assert.Contains("<option value=\"2\">2</option>", w.Html);
            // Changing the dropdown posts back through its own event, with the chosen page sent as
            // a field.
            w.Event("ddlPages", "", new() { ["ddlPages"] = "2" });
            // Page 2 holds only the eleventh merchant, shown with the name the helper generated.
            Assert.Contains("T11P10 Test Merchant 9110", w.Text);
            Assert.DoesNotContain("T11P00", w.Text);
        }
        finally { for (int i = 0; i < 11; i++) M.Drop(9100 + i); }
    }

    [Fact]
    public void MerchantMain_AddsEditsAndDeletesAMerchant_AddShowsTheAccountAgainAfterAnEdit()
    {
        // This test adds its merchant through the page rather than through M, so it clears a row
        // left by an earlier failed run first; its own delete at the end is its cleanup.
        Db.Exec("delete from merchants where retailer_id = 'T11MAIN'");
        var w = WebForm.LoggedIn();
        w.Get("Admin/merchantMain.aspx");
        // The add form is opened first; btnSave then inserts a new merchant.
        w.Post("btnAdd");
        w.Post("btnSave", new() { ["txtRetailer"] = "T11MAIN", ["txtMerchantName"] = "Main Street Cafe", ["txtAccNo"] = "T11ACC1" });
        Assert.Contains("Merchant saved", w.Text);
        Assert.Equal("Main Street Cafe|T11ACC1", Db.Scalar("select retailer_name || '|' || acct_number from merchants where retailer_id = 'T11MAIN'"));
        // A second add with the same retailer ID is refused by ID, even with another name and
        // account.
        w.Post("btnAdd");
        w.Post("btnSave", new() { ["txtRetailer"] = "T11MAIN", ["txtMerchantName"] = "Twice", ["txtAccNo"] = "T11ACC2" });
        Assert.Contains("Retailer ID T11MAIN already exists", w.Text);

        // Searching narrows the grid to this merchant so that row 0 is the one just added.
        w.Post("Button1", new() { ["txtRetailerID"] = "T11MAIN" });
        // The grid command u on row 0 opens the edit form; in edit mode the account field is not
        // rendered, so its value is null, while the name is loaded from the row.
        w.Event("GridView1", "u$0");
        Assert.Null(w.Value("txtAccNo"));
        Assert.Equal("Main Street Cafe", w.Value("txtMerchantName"));
        // Only the name is posted; the stored account must stay T11ACC1 because the edit form has
        // no account field.
        w.Post("btnSave", new() { ["txtMerchantName"] = "Main Street Coffee" });
        Assert.Contains("Merchant saved", w.Text);
        Assert.Equal("Main Street Coffee|T11ACC1", Db.Scalar("select retailer_name || '|' || acct_number from merchants where retailer_id = 'T11MAIN'"));
        // Opening add after an edit must bring the account field back, empty, so the edit mode
        // does not carry over into the add form.
        w.Post("btnAdd");
        Assert.Equal("", w.Value("txtAccNo"));

        // d on row 0 only asks for confirmation; the row goes when the confirm button is posted.
        w.Event("GridView1", "d$0");
        w.Post("btn_del_Merch_conf_ok");
        // The message carries the deleted merchant's client number, which the page assigned, hence
        // the pattern.
        Assert.Matches("Merchant \\d+ deleted", w.Text);
        Assert.Equal(0L, Db.Scalar("select count(*) from merchants where retailer_id = 'T11MAIN'"));
    }

    [Fact]
    public void MerchantMain_Terminals_AddListDelete_ALinkedTerminalIsRefused_AMerchantWithTerminalsStays()
    {
        // Clearing the device beforehand lets the add below start with no row for T1100002.
        M.Merchant(9002, "T11TERM");
        Db.Exec("delete from devices where terminal_id = 'T1100002'");
        try
        {
            var w = WebForm.LoggedIn();
            w.Get("Admin/merchantMain.aspx");
            w.Post("Button1", new() { ["txtRetailerID"] = "T11TERM" });
            // vt on the merchant row shows its terminals, where the terminal add form lives.
            w.Event("GridView1", "vt$0");
            w.Post("btnAddTerminal");
            // T1100002 has no device row at this point, yet the save is accepted: afterwards the
            // device exists with status L and the link is listed as Installed.
            w.Post("btnSaveTerminal", new() { ["txtTerminalID"] = "T1100002" });
            Assert.Contains("Terminal saved", w.Text);
            Assert.Contains("T1100002 Installed", w.Text);
            Assert.Equal("L", Db.Scalar("select status from devices where terminal_id = 'T1100002'"));
            w.Post("btnAddTerminal");
            // 60010001 is a terminal of the existing data that is already linked, so it is
            // refused.
            w.Post("btnSaveTerminal", new() { ["txtTerminalID"] = "60010001" });
            Assert.Contains("Terminal 60010001 is already linked to a merchant", w.Text);

            // Deleting a merchant that still has a terminal link is refused after confirmation.
            w.Event("GridView1", "d$0");
            w.Post("btn_del_Merch_conf_ok");
            Assert.Contains("Merchant 9002 still has terminals: delete them first", w.Text);

            // Deleting the terminal link removes its device_links row and sets the device back to
            // A, the status free devices carry in these tests.
            w.Event("gvTerminals", "d$0");
            w.Post("btn_del_terminal_conf_ok");
            Assert.DoesNotContain("T1100002 Installed", w.Text);
            Assert.Equal(0L, Db.Scalar("select count(*) from device_links where terminal_id = 'T1100002'"));
            Assert.Equal("A", Db.Scalar("select status from devices where terminal_id = 'T1100002'"));
        }
        finally { M.Drop(9002); Db.Exec("delete from devices where terminal_id = 'T1100002'"); }
    }

    [Fact]
    public void MerchantMain_Services_AddListDelete_ASecondSameServiceIsRefused()
    {
        M.Merchant(9003, "T11SERV");
        // The link is inserted directly with status 004 so the merchant has a terminal row whose
        // services can be opened; only the link row is needed, so no device row is created.
        Db.Exec("insert into device_links (dvl_code, client_number, terminal_id, status) values (nextval('device_links_seq'), 9003, 'T1100003', '004')");
        try
        {
            var w = WebForm.LoggedIn();
            w.Get("Admin/merchantMain.aspx");
            w.Post("Button1", new() { ["txtRetailerID"] = "T11SERV" });
            w.Event("GridView1", "vt$0");
            // v on terminal row 0 shows the service list with its add button.
            w.Event("gvTerminals", "v$0");
            w.Post("btnAddService");
            // Service 002 with an account and a fee; the grid row then reads code, service name,
            // account and fee.
            w.Post("btnSaveService", new() { ["ddlServices"] = "002", ["txtAccountNoService"] = "ACC9003", ["txtMerchantFee"] = "1.25" });
            Assert.Contains("Service saved", w.Text);
            Assert.Contains("002 VISA ACC9003 1.25", w.Text);
            w.Post("btnAddService");
            // The same service again, even with another fee, is refused for this merchant.
            w.Post("btnSaveService", new() { ["ddlServices"] = "002", ["txtAccountNoService"] = "ACC9003", ["txtMerchantFee"] = "1" });
            Assert.Contains("The merchant already has this service", w.Text);

            // The service delete also needs its confirm button, like the merchant and terminal
            // deletes.
            w.Event("gvServices", "d$0");
            w.Post("btn_del_service_conf_ok");
            Assert.DoesNotContain("002 VISA", w.Text);
            Assert.Equal(0L, Db.Scalar("select count(*) from merchant_services where client_number = 9003"));
        }
        finally { M.Drop(9003); }
    }

    // ---- AddMerchant (merchant_reg.add_merchant_details, Inherit_Parent_Merchant) ----

    [Fact]
    public void AddMerchant_RegistersTheMerchantAndOpensItInUpdateMerchant()
    {
        // The client number is assigned by the page, so the test finds the row by its account and
        // clears any leftover on that account first.
        Db.Exec("delete from merchants where acct_number = 'T11ADD1'");
        var w = WebForm.LoggedIn();
        w.Get("Business/AddMerchant.aspx");
        // The registration date defaults to today in dd-MM-yyyy form.
        Assert.Equal(DateTime.Now.ToString("dd-MM-yyyy"), w.Value("txtDate"));
        // The business unit is chosen through its postback before the save, as a user would, and
        // the value reaches the stored row.
        w.Event("ddlBusinessUnit", "", new() { ["ddlBusinessUnit"] = "10" });
        // The date is typed day first, dd-MM-yyyy, and the expected row below holds it in ISO
        // year-month-day order; choosing the dynamic fee group with D2 leaves the fixed group
        // empty.
        w.Post("btnSave", new()
        {
            ["txtRetailName"] = "Olaya Bakery", ["txtRetailNameAr"] = "مخبز العليا", ["txtAccNo"] = "T11ADD1", ["ddlCity"] = "01",
            ["ddlBusinessClass"] = "5812", ["txtManualAppNo"] = "321", [w.Name("txtDate")] = "05-02-2024",
            ["FeeGroup"] = "rdDynamic", ["ddlDynamicG"] = "D2",
        });
        // Read before the try, since the finally block needs the number to drop the new merchant.
        var no = Db.Scalar("select client_number from merchants where acct_number = 'T11ADD1'").ToString();
        try
        {
            // A successful save redirects to UpdateMerchant with the new client number as clID.
            Assert.EndsWith("Business/UpdateMerchant.aspx", w.Url.AbsolutePath);
            Assert.Equal("?clID=" + no, w.Url.Query);
            // The retailer ID is derived from the client number as a 9 followed by the number
            // padded to eight digits, so client 1234 gives 900001234. client_level is 001 though
            // the form never set ddlClientLevel, and coalesce turns the absent fixed group into an
            // empty field.
            Assert.Equal("Olaya Bakery|مخبز العليا|01|10|5812|2024-02-05|321|D2||001|9" + no.PadLeft(8, '0'), Db.Scalar(
                $@"select concat_ws('|', retailer_name, retailer_name_ar, city_code, business_unit, business_class, registration_date,
                   manual_application_number, dynamic_group_code, coalesce(fixed_group_code, ''), client_level, retailer_id)
                   from merchants where client_number = {no}"));
        }
        finally { M.Drop(int.Parse(no)); }
    }

    [Fact]
    public void AddMerchant_NeedsNameAccountCityAndUnit_AndAFreeAccount()
    {
        var w = WebForm.LoggedIn();
        w.Get("Business/AddMerchant.aspx");
        // No city is posted, so the required-fields message appears and nothing is saved.
        w.Post("btnSave", new() { ["txtRetailName"] = "No City", ["txtAccNo"] = "T11ADD2", ["ddlBusinessUnit"] = "10" });
        Assert.Contains("please enter Merchant Name City Name Business Unit", w.Text);
        // 1111222233334444 is the account of existing merchant 1001; a second merchant on it is
        // refused with the owner's number, and the page does not redirect.
        w.Post("btnSave", new() { ["txtRetailName"] = "Same Account", ["txtAccNo"] = "1111222233334444", ["ddlBusinessUnit"] = "10", ["ddlCity"] = "01" });
        Assert.Contains("Account 1111222233334444 is already registered to merchant 1001", w.Text);
        Assert.EndsWith("Business/AddMerchant.aspx", w.Url.AbsolutePath);
    }

    [Fact]
    public void AddMerchant_ChainMemberCopiesItsParent_UnknownParentIsRefused_UnitShowsItsAccount_AccountVerifies()
    {
        var w = WebForm.LoggedIn();
        w.Get("Business/AddMerchant.aspx");
        // Before a chain level is chosen the parent box is not rendered.
        Assert.Null(w.Value("txtParent"));
        w.Event("ddlBusinessUnit", "", new() { ["ddlBusinessUnit"] = "20" });
        // Each business unit shows its own account in txtBUAcc, filled here after the unit
        // postback.
        Assert.Equal("2000200020002", w.Value("txtBUAcc"));
        // Client level 002 shows the parent box, empty, and keeps the retailer fields on the page.
        w.Event("ddlClientLevel", "", new() { ["ddlClientLevel"] = "002" });
        Assert.Contains("Retailer Name", w.Text);
        Assert.Equal("", w.Value("txtParent"));
        // An unknown parent ID is refused.
        w.Post("btnParentData", new() { ["txtParent"] = "999999999" });
        Assert.Contains("Parent ID not valid...", w.Text);
        // A known parent fills name, account, city and fixed fee group from that merchant, and the
        // page names its root.
        w.Post("btnParentData", new() { ["txtParent"] = "900001002" });
        Assert.Contains("Root name: Red Sea Pharmacy", w.Text);
        Assert.Equal("Red Sea Pharmacy", w.Value("txtRetailName"));
        Assert.Equal("5555666677778888", w.Value("txtAccNo"));
        // City and fixed group are checked as the selected values of their dropdowns.
        Assert.Equal("02", w.Fields()[w.Name("ddlCity")]);
        Assert.Equal("F2", w.Fields()[w.Name("ddlFixedG")]);
        // The account verification button reports success for the copied account.
        w.Post("btnMW");
        Assert.Contains("Account Verification Done...", w.Text);
    }

    [Fact]
    public void AddMerchant_ParentWithADynamicFeeGroup_IsCopiedAndSavedWithIt()
    {
        M.Merchant(9004, "T11PAR");
        // The parent gets a dynamic group and no fixed one, and any row left on the test account
        // is cleared, so the copy below must switch the fee group radio to dynamic.
        Db.Exec("update merchants set dynamic_group_code = 'D2', fixed_group_code = null where client_number = 9004; delete from merchants where acct_number = 'T11ADD3'");
        try
        {
            var w = WebForm.LoggedIn();
            w.Get("Business/AddMerchant.aspx");
            w.Event("ddlClientLevel", "", new() { ["ddlClientLevel"] = "002" });
            // The parent is looked up here by its retailer ID T11PAR.
            w.Post("btnParentData", new() { ["txtParent"] = "T11PAR" });
            Assert.Equal("rdDynamic", w.Fields()[w.Name("FeeGroup")]);
            // Only the account is posted; name, city, unit and fee group come from the parent
            // copy, and the saved row keeps D2 with no fixed group.
            w.Post("btnSave", new() { ["txtAccNo"] = "T11ADD3" });
            Assert.Equal("D2|", Db.Scalar("select dynamic_group_code || '|' || coalesce(fixed_group_code, '') from merchants where acct_number = 'T11ADD3'"));
        }
        finally { Db.Exec("delete from merchants where acct_number = 'T11ADD3'"); M.Drop(9004); }
    }

    // ---- UpdateMerchant: general data (merchant_reg) and notes ----

    [Fact]
    public void UpdateMerchant_Open_ShowsTheMerchantItsNotes_AndSubmittedValuesOnlyWhereChanged()
    {
        M.Merchant(9010, "T11UPD0");
        // Name and city are changed after the helper's insert, so they now differ from the values
        // the merchant was created with while account and date do not; a note is added for the
        // notes grid.
        Db.Exec(@"update merchants set retailer_name = 'Renamed Shop', city_code = '02' where client_number = 9010;
            insert into merchant_reg_notes (note_id, client_number, act_name, note, created_by)
            values (nextval('merchant_reg_notes_seq'), 9010, 'Update Merchant', 'Name changed on request', 1)");
        try
        {
            var w = WebForm.LoggedIn();
            w.Get("Business/UpdateMerchant.aspx?clID=9010");
            // The edit boxes show the current values.
            Assert.Equal("Renamed Shop", w.Value("txtRetailName"));
            Assert.Equal("T11UPD0", w.Value("txtRetailerID"));
            Assert.Equal("31-01-2024", w.Value("txtDate"));
            // txtBUAcc shows the account of unit 10, the unit the helper sets.
            Assert.Equal("1000100010001", w.Value("txtBUAcc"));
            // The Old boxes appear only where an earlier value differs from the current one: name
            // and city do, so they are filled; account and date do not, so their boxes are absent.
            Assert.Equal("Test Merchant 9010", w.Value("txtRetailNameOld"));
            Assert.Equal("01", w.Fields()[w.Name("ddlCityOld")]);
            Assert.Null(w.Value("txtAccNoGeneralOld"));
            Assert.Null(w.Value("dateRegDateOld"));
            // The notes grid shows the creator's name for created_by 1, then the action and the
            // note.
            Assert.Contains("System Administrator Update Merchant Name changed on request", w.Text);
        }
        finally { M.Drop(9010); }
    }

    [Fact]
    public void UpdateMerchant_Save_StoresTheGeneralData_NeedsNameAndUnit_UnitShowsItsAccount()
    {
        M.Merchant(9011, "T11UPD1");
        try
        {
            var w = WebForm.LoggedIn();
            w.Get("Business/UpdateMerchant.aspx?clID=9011");
            // An empty name is refused before anything is stored.
            w.Post("btnSave", new() { ["txtRetailName"] = "" });
            Assert.Contains("Merchant Name and Business Unit cannot be empty", w.Text);
            // Changing the unit updates its account box, as on AddMerchant.
            w.Event("ddlBusinessUnit", "", new() { ["ddlBusinessUnit"] = "20" });
            Assert.Equal("2000200020002", w.Value("txtBUAcc"));
            w.Post("btnSave", new()
            {
                ["txtRetailName"] = "Corner Shop", ["txtStreet"] = "Tahlia St", ["ddlCity"] = "02", [w.Name("txtDate")] = "01-03-2024",
                ["FeeGroup"] = "rdDynamic", ["ddlDynamicG"] = "D2", ["txtManualAppNo"] = "",
            });
            Assert.Contains("Merchant saved", w.Text);
            // A save opens the note popup for the Update Merchant action.
            Assert.Contains("window.open('Comment.aspx?clID=9011&action=Update Merchant'", w.Html);
            // Saving keeps status 001; choosing the dynamic group stores D2 and clears the fixed
            // group F1 the helper set, shown as - by coalesce.
            Assert.Equal("Corner Shop|Tahlia St|02|20|2024-03-01|D2|-|001", Db.Scalar(
                @"select concat_ws('|', retailer_name, street, city_code, business_unit, registration_date, dynamic_group_code,
                  coalesce(fixed_group_code, '-'), status) from merchants where client_number = 9011"));
        }
        finally { M.Drop(9011); }
    }

    [Fact]
    public void UpdateMerchant_Submit_NeedsAnAddressAndAService_ThenTheValuesAreTheSubmittedOnes()
    {
        M.Merchant(9012, "T11UPD2");
        // The name now differs from the value the merchant was created with, so the submit has a
        // changed value to take over.
        Db.Exec("update merchants set retailer_name = 'Changed' where client_number = 9012");
        try
        {
            var w = WebForm.LoggedIn();
            w.Get("Business/UpdateMerchant.aspx?clID=9012");
            // Submitting a merchant with no address is refused.
            w.Post("btnSubmit");
            Assert.Contains("The merchant has no address", w.Text);
            // An address and a service are added directly so the second submit can pass; the sums
            // below expect rec_flag 0 on both after it.
            Db.Exec(@"insert into merchant_addresses (ma_code, client_number, english_address1, city) values (nextval('merchant_addresses_seq'), 9012, 'Olaya St', '01');
                insert into merchant_services (as_code, client_number, service_id, acct_number) values (nextval('merchant_services_seq'), 9012, '001', 'ACC9012')");
            w.Post("btnSubmit");
            Assert.Contains("Merchant Submitted", w.Text);
            Assert.Contains("window.open('Comment.aspx?clID=9012&action=Submit Merchant'", w.Html);
            // After the submit the status is 002, the old name equals the current one, and the
            // rec_flag sums over the address and service rows are 0.
            Assert.Equal("002|Changed|0|0", Db.Scalar(@"select concat_ws('|', status, retailer_name_old,
                (select sum(rec_flag) from merchant_addresses where client_number = 9012),
                (select sum(rec_flag) from merchant_services where client_number = 9012)) from merchants where client_number = 9012"));
            // Reloading no longer shows an old name, because old and current now match.
            w.Get("Business/UpdateMerchant.aspx?clID=9012");
            Assert.Null(w.Value("txtRetailNameOld"));
        }
        finally { M.Drop(9012); }
    }

    [Fact]
    public void UpdateMerchant_Duplicate_NeedsANewAccount_ThenOpensTheCopy()
    {
        M.Merchant(9013, "T11UPD3");
        Db.Exec("insert into merchant_services (as_code, client_number, service_id, acct_number) values (nextval('merchant_services_seq'), 9013, '002', 'ACC9013')");
        Db.Exec("delete from merchants where acct_number = 'T11DUP'");
        // Null until the copy exists, so the finally drops the copy only when one was made.
        string copy = null;
        try
        {
            var w = WebForm.LoggedIn();
            w.Get("Business/UpdateMerchant.aspx?clID=9013");
            w.Post("btnDuplicate");
            // The copy needs a new account; an empty one is refused.
            w.Post("btnSaveDuplicate", new() { ["txtNewAcctNo"] = "" });
            Assert.Contains("You have to enter the new Account No", w.Text);
            // The copy is found by its new account after the page has opened it.
            w.Post("btnSaveDuplicate", new() { ["txtNewAcctNo"] = "T11DUP" });
            copy = Db.Scalar("select client_number from merchants where acct_number = 'T11DUP'").ToString();
            // The copy opens in the update page under its own client number.
            Assert.EndsWith("Business/updateMerchant.aspx", w.Url.AbsolutePath);
            Assert.Equal("?clID=" + copy, w.Url.Query);
            Assert.Equal("T11DUP", w.Value("txtAccNoGeneral"));
            // General data such as the name is copied from the original merchant.
            Assert.Equal("Test Merchant 9013", w.Value("txtRetailName"));
            // The original's service is copied onto the new account, shown with key entry No and
            // status Active.
            Assert.Contains("T11DUP No Active", w.Text);
        }
        finally { M.Drop(9013); if (copy != null) M.Drop(int.Parse(copy)); }
    }

    [Fact]
    public void UpdateMerchant_HistoryButtonsOpenTheMerchantAndAccountReports()
    {
        var w = WebForm.LoggedIn();
        w.Get("Business/UpdateMerchant.aspx?clID=1001");
        // Each history button writes a script opening the report page in a window named Report,
        // with a report id and merchant 1001 as p1.
        w.Post("btnHistory");
        Assert.Contains("window.open('../Reports/Default.aspx?rpt=105&p1=1001','Report')", w.Html);
        w.Post("btnAccHistory");
        Assert.Contains("window.open('../Reports/Default.aspx?rpt=109&p1=1001','Report')", w.Html);
    }

    // ---- UpdateMerchant: addresses (MER_ADDRESS_EDITOR) ----

    [Fact]
    public void UpdateMerchant_AddAddress_SavesItAndOpensTheNotePopup_NeedsTheFirstLineAndCity()
    {
        M.Merchant(9020, "T11ADR0");
        try
        {
            var w = WebForm.LoggedIn();
            w.Get("Business/UpdateMerchant.aspx?clID=9020");
            w.Post("btnAddAddress");
            // Only a contact name is posted; the first English line and the city are required.
            w.Post("btnSaveAddress", new() { ["txtContactname"] = "Hind" });
            Assert.Contains("The first English address line and the city are required", w.Text);
            // The add form is opened again after the refusal before the full address is saved.
            w.Post("btnAddAddress");
            // Category 02, city 02 and a fax; the grid row then shows labels for category and city
            // rather than their codes, with an Edit link.
            w.Post("btnSaveAddress", new() { ["ddlAddressCat"] = "02", ["txtContactname"] = "Hind", ["txtEngAdd1"] = "Tahlia St 5", ["ddlAddressCity"] = "02", ["txtFax"] = "0126660000" });
            Assert.Contains("Address data Saved", w.Text);
            Assert.Contains("window.open('Comment.aspx?clID=9020&action=Add Address'", w.Html);
            Assert.Contains("Branch Hind Tahlia St 5 Jeddah Edit", w.Text);
            // Country comes back as 682 though the form never sent one, and rec_flag is 1 for the
            // new row.
            Assert.Equal("02|Hind|Tahlia St 5|02|682|0126660000|1", Db.Scalar(
                "select concat_ws('|', address_category, contact_name, english_address1, city, country, fax, rec_flag) from merchant_addresses where client_number = 9020"));
        }
        finally { M.Drop(9020); }
    }

    [Fact]
    public void UpdateMerchant_EditAddress_ShowsTheSubmittedValuesThatDiffer_IncludingTheFax()
    {
        M.Merchant(9021, "T11ADR1");
        // Only the fax differs between the current and _old columns, so only the fax has an
        // earlier value to show.
        Db.Exec(@"insert into merchant_addresses (ma_code, client_number, address_category, contact_name, english_address1, city, fax, mobile,
            address_category_old, contact_name_old, english_address1_old, city_old, fax_old, mobile_old)
            values (nextval('merchant_addresses_seq'), 9021, '01', 'Ali', 'Olaya St', '01', '0114440000', '0550000000',
            '01', 'Ali', 'Olaya St', '01', '0113330000', '0550000000')");
        try
        {
            var w = WebForm.LoggedIn();
            w.Get("Business/UpdateMerchant.aspx?clID=9021");
            // u on row 0 loads the address into the edit form.
            w.Event("gvAddresses", "u$0");
            Assert.Equal("0114440000", w.Value("txtFax"));
            Assert.Equal("0113330000", w.Value("txtFaxOld"));
            // Mobile equals its old value, so no old mobile box is rendered.
            Assert.Null(w.Value("txtMobileOld"));
            // Contact name and mobile are changed while the fax is not posted; the stored fax must
            // keep its loaded value.
            w.Post("btnSaveAddress", new() { ["txtContactname"] = "Ali Saad", ["txtMobile"] = "0551234567" });
            Assert.Contains("Address data Saved", w.Text);
            Assert.Contains("window.open('Comment.aspx?clID=9021&action=Update Address'", w.Html);
            Assert.Equal("Ali Saad|0551234567|0114440000", Db.Scalar("select concat_ws('|', contact_name, mobile, fax) from merchant_addresses where client_number = 9021"));
            // Reopening shows old values where they now differ, contact and mobile, while the _old
            // columns still hold the values inserted above.
            w.Event("gvAddresses", "u$0");
            Assert.Equal("Ali", w.Value("txtContactnameOld"));
            Assert.Equal("0550000000", w.Value("txtMobileOld"));
        }
        finally { M.Drop(9021); }
    }

    [Fact]
    public void UpdateMerchant_DeleteAddress_RemovesIt_AnAddressAlreadyGoneIsReported()
    {
        M.Merchant(9022, "T11ADR2");
        // Two addresses, so deleting the first leaves one that the grid still lists.
        Db.Exec(@"insert into merchant_addresses (ma_code, client_number, english_address1, city) values (nextval('merchant_addresses_seq'), 9022, 'First St', '01');
            insert into merchant_addresses (ma_code, client_number, english_address1, city) values (nextval('merchant_addresses_seq'), 9022, 'Second St', '01')");
        try
        {
            var w = WebForm.LoggedIn();
            w.Get("Business/UpdateMerchant.aspx?clID=9022");
            // The second address's ma_code is read now, for the message expected at the end.
            var second = Db.Scalar("select ma_code from merchant_addresses where english_address1 = 'Second St' and client_number = 9022");
            // The address delete acts at once, with no confirm step, unlike the deletes in
            // merchantMain.
            w.Event("gvAddresses", "d$0");
            Assert.Contains("Address deleted", w.Text);
            Assert.DoesNotContain("First St", w.Text);
            // The remaining address is removed in the database while the page still shows it as
            // row 0.
            Db.Exec("delete from merchant_addresses where client_number = 9022");
            // Deleting that row then reports the address code and merchant as not found.
            w.Event("gvAddresses", "d$0");
            Assert.Contains($"Address {second} of merchant 9022 not found", w.Text);
        }
        finally { M.Drop(9022); }
    }

    [Fact]
    public void UpdateMerchant_AddressHistoryOpensItsReport()
    {
        var w = WebForm.LoggedIn();
        w.Get("Business/UpdateMerchant.aspx?clID=1001");
        // h on row 0 opens the address history report with that row's code as p1.
        w.Event("gvAddresses", "h$0");
        Assert.Contains("window.open('../Reports/Default.aspx?rpt=106&p1=1','Report')", w.Html);
    }

    // ---- UpdateMerchant: services (merchant_service) ----

    [Fact]
    public void UpdateMerchant_AddService_DefaultsFromTheMerchant_SavesIt_ASecondSameServiceIsRefused()
    {
        M.Merchant(9030, "T11SRV0");
        try
        {
            var w = WebForm.LoggedIn();
            w.Get("Business/UpdateMerchant.aspx?clID=9030");
            // The add form takes the merchant's own account and a merchant fee of 0.
            w.Post("btnAddServices");
            Assert.Equal("ACC9030", w.Value("txtAccNo"));
            Assert.Equal("0", w.Value("txtPercentM"));
            // Picking service 003 posts back and loads that service's default merchant fee.
            w.Event("ddlServices", "", new() { ["ddlServices"] = "003" });
            Assert.Equal("1.5", w.Value("txtPercentM"));
            // Only the bank fee and the key entry box are posted; account and merchant fee stay as
            // the form filled them.
            w.Post("btnSaveService", new() { ["txtPercentB"] = "0.3", ["chkKeyEntry"] = "on" });
            Assert.Contains("Service data Saved", w.Text);
            // The grid row shows service name, fees, account, key entry Yes and status Active.
            Assert.Contains("MasterCard 1.5 0.3 ACC9030 Yes Active", w.Text);
            // The currency 682 is stored without being posted, and the ticked box is stored as 1.
            Assert.Equal("003|1.5|0.3|682|1", Db.Scalar("select concat_ws('|', service_id, fee_percent, bank_fee_percent, fee_curr, key_entry_service) from merchant_services where client_number = 9030"));
            // A second add of service 003 is refused.
            w.Post("btnAddServices");
            w.Event("ddlServices", "", new() { ["ddlServices"] = "003" });
            w.Post("btnSaveService");
            Assert.Contains("The merchant already has this service", w.Text);
        }
        finally { M.Drop(9030); }
    }

    [Fact]
    public void UpdateMerchant_EditService_LoadsItsKeyEntryTickedOrNot_SavesIt_ShowsTheSubmittedValues()
    {
        M.Merchant(9031, "T11SRV1");
        // Two services, 001 without key entry and 002 with it; current and _old columns start
        // equal, so no old boxes show until a save changes something.
        Db.Exec(@"insert into merchant_services (as_code, client_number, service_id, fee_percent, bank_fee_percent, fee_curr, acct_number, key_entry_service,
              fee_percent_old, bank_fee_percent_old, fee_curr_old, acct_number_old, key_entry_service_old)
            values (nextval('merchant_services_seq'), 9031, '001', 0, 0, '682', 'ACC9031', 0, 0, 0, '682', 'ACC9031', 0),
                   (nextval('merchant_services_seq'), 9031, '002', 2, 0.5, '682', 'ACC9031', 1, 2, 0.5, '682', 'ACC9031', 1)");
        try
        {
            var w = WebForm.LoggedIn();
            w.Get("Business/UpdateMerchant.aspx?clID=9031");
            // Row 1 is service 002; the regex takes the first input tag naming chkKeyEntry, and
            // its checked attribute must follow the stored 1.
            w.Event("gvServices", "u$1");
            Assert.Contains("checked", Regex.Match(w.Html, "<input[^>]*chkKeyEntry\"[^>]*>").Value);
            // Row 0, service 001 with key entry 0, must load the box unticked, so the edit form
            // does not keep the tick of the row opened before.
            w.Event("gvServices", "u$0");
            Assert.DoesNotContain("checked", Regex.Match(w.Html, "<input[^>]*chkKeyEntry\"[^>]*>").Value);
            // Bank fee and account change while the box stays unticked, so key_entry_service stays
            // 0 and rec_flag becomes 1.
            w.Post("btnSaveService", new() { ["txtPercentB"] = "0.1", ["txtAccNo"] = "ACC9031B" });
            Assert.Contains("Service data Saved", w.Text);
            Assert.Equal("0.1|ACC9031B|0|1", Db.Scalar("select concat_ws('|', bank_fee_percent, acct_number, key_entry_service, rec_flag) from merchant_services where client_number = 9031 and service_id = '001'"));
            // Bank fee and account now differ from their _old columns, so both old boxes appear;
            // the merchant fee did not change, so its box is absent.
            w.Event("gvServices", "u$0");
            Assert.Equal("0", w.Value("txtPercentBOld"));
            Assert.Equal("ACC9031", w.Value("txtAccNoOld"));
            Assert.Null(w.Value("txtPercentMOld"));
        }
        finally { M.Drop(9031); }
    }

    [Fact]
    public void UpdateMerchant_DisableService_MarksItDisabled_ADisabledOneIsRefused()
    {
        M.Merchant(9032, "T11SRV2");
        Db.Exec("insert into merchant_services (as_code, client_number, service_id, acct_number) values (nextval('merchant_services_seq'), 9032, '002', 'ACC9032')");
        try
        {
            var w = WebForm.LoggedIn();
            w.Get("Business/UpdateMerchant.aspx?clID=9032");
            // d on a service disables it rather than deleting it: status becomes 0, rec_flag 1,
            // and the row stays in the grid as Disabled.
            w.Event("gvServices", "d$0");
            Assert.Contains("Service disabled", w.Text);
            Assert.Contains("ACC9032 No Disabled", w.Text);
            Assert.Equal("0|1", Db.Scalar("select status || '|' || rec_flag from merchant_services where client_number = 9032"));
            // A second disable of the same row is refused as not active.
            w.Event("gvServices", "d$0");
            Assert.Matches("Service \\d+ is not active", w.Text);
        }
        finally { M.Drop(9032); }
    }

    [Fact]
    public void UpdateMerchant_ServiceHistoryOpensItsReport()
    {
        var w = WebForm.LoggedIn();
        w.Get("Business/UpdateMerchant.aspx?clID=1001");
        // h on row 1 opens the service history with that service's code as p1.
        w.Event("gvServices", "h$1");
        Assert.Contains("window.open('../Reports/Default.aspx?rpt=107&p1=2','Report')", w.Html);
    }

    // ---- UpdateMerchant: terminals / device links (MER_DEVICE_LINK_EDITOR, DEVICE_REPOSITORY_EDITOR) ----

    [Fact]
    public void UpdateMerchant_LinkTerminal_LinksAnAvailableDeviceWaitingForSama()
    {
        M.Merchant(9040, "T11TRM0");
        // A free device with status A, so it appears in the terminal dropdown.
        M.Device("T11D0001", "A");
        try
        {
            var w = WebForm.LoggedIn();
            w.Get("Business/UpdateMerchant.aspx?clID=9040");
            w.Post("btnAddTerminal");
            // The dropdown lists the free device by its ID.
            Assert.Contains("T11D0001 -", w.Text);
            // Links the device with region, location and primary host access.
            w.Post("btnSaveTerminal", new() { ["ddlTerminals"] = "T11D0001", ["ddlRegion"] = "W", ["txtTerminalLocation"] = "Front desk", ["txtPrimHostAcc"] = "GPRS" });
            Assert.Contains("Terminal data Saved", w.Text);
            Assert.Contains("T11D0001 Front desk New - waiting for SAMA", w.Text);
            // The new link starts at status 001, shown as waiting for SAMA, and the device turns
            // L.
            Assert.Equal("001|W|Front desk|GPRS|L", Db.Scalar(@"select concat_ws('|', l.status, l.region, l.terminal_location, l.primary_host_access, d.status)
                from device_links l join devices d using (terminal_id) where l.client_number = 9040"));
        }
        finally { M.Drop(9040); }
    }

    [Fact]
    public void UpdateMerchant_LinkTerminal_WithNoDeviceFree_SaysSo()
    {
        M.Merchant(9041, "T11TRM1");
        // Every device with status A is set to Z for this test, so none is free; the finally sets
        // them back to A.
        Db.Exec("update devices set status = 'Z' where status = 'A'");
        try
        {
            var w = WebForm.LoggedIn();
            w.Get("Business/UpdateMerchant.aspx?clID=9041");
            w.Post("btnAddTerminal");
            // Saving with no device available reports it and creates no link; the text checked is
            // what this Post returns.
            Assert.Contains("No Terminals Available Now", w.Post("btnSaveTerminal"));
            Assert.Equal(0L, Db.Scalar("select count(*) from device_links where client_number = 9041"));
        }
        finally { Db.Exec("update devices set status = 'A' where status = 'Z'"); M.Drop(9041); }
    }

    [Fact]
    public void UpdateMerchant_EditTerminal_SavesIt_AndShowsTheSubmittedLocation()
    {
        M.Merchant(9042, "T11TRM2");
        // The helper's link has location Cashier with an equal _old column, so no old location is
        // shown at first.
        M.Link(9042, "T11D0002", "004");
        try
        {
            var w = WebForm.LoggedIn();
            w.Get("Business/UpdateMerchant.aspx?clID=9042");
            w.Event("gvTerminals", "u$0");
            Assert.Equal("Cashier", w.Value("txtTerminalLocation"));
            Assert.Null(w.Value("txtTerminalLocationOld"));
            // DropDownList1 carries the language; AR is stored and rec_flag becomes 1.
            w.Post("btnSaveTerminal", new() { ["txtTerminalLocation"] = "Cashier 2", ["DropDownList1"] = "AR" });
            Assert.Contains("Terminal data Saved", w.Text);
            Assert.Equal("Cashier 2|AR|1", Db.Scalar("select concat_ws('|', terminal_location, language, rec_flag) from device_links where client_number = 9042"));
            w.Event("gvTerminals", "u$0");
            // After the save the location differs from its _old column, so the old box shows
            // Cashier.
            Assert.Equal("Cashier", w.Value("txtTerminalLocationOld"));
        }
        finally { M.Drop(9042); }
    }

    [Fact]
    public void UpdateMerchant_CancelTerminal_FreesItAndLinksTheReplacement_AnUnavailableReplacementIsRefused()
    {
        M.Merchant(9043, "T11TRM3");
        // An installed link to cancel and a free device to replace it.
        M.Link(9043, "T11D0003", "004");
        M.Device("T11D0004", "A");
        try
        {
            var w = WebForm.LoggedIn();
            w.Get("Business/UpdateMerchant.aspx?clID=9043");
            // d on a terminal opens the cancel form, which asks for a replacement terminal.
            w.Event("gvTerminals", "d$0");
            // 60010001 is already linked elsewhere, so it is refused as a replacement.
            w.Post("btnSaveReplace", new() { ["txtNewTerminalID"] = "60010001" });
            Assert.Contains("Replacement terminal 60010001 is not available", w.Text);
            // The cancel form is reopened after the refusal.
            w.Event("gvTerminals", "d$0");
            w.Post("btnSaveReplace", new() { ["txtNewTerminalID"] = "T11D0004" });
            Assert.Contains("Terminal Canceled", w.Text);
            Assert.Contains("window.open('Comment.aspx?clID=9043&action=Cancel Terminal'", w.Html);
            // The old link shows Cancelled and the replacement gets its own link, waiting for
            // SAMA, with the same location.
            Assert.Contains("T11D0003 Cashier Cancelled", w.Text);
            Assert.Contains("T11D0004 Cashier New - waiting for SAMA", w.Text);
            // The cancelled link takes status 006 and names its replacement; its device is freed
            // to A, while the replacement device becomes L.
            Assert.Equal("006|T11D0004|A", Db.Scalar("select concat_ws('|', l.status, l.replacement_term_id, d.status) from device_links l join devices d using (terminal_id) where l.terminal_id = 'T11D0003'"));
            Assert.Equal("L", Db.Scalar("select status from devices where terminal_id = 'T11D0004'"));
        }
        finally { M.Drop(9043); }
    }

    [Fact]
    public void UpdateMerchant_ResetTerminal_StartsADeclinedLinkOver_AnInstalledOneCantBeReset()
    {
        M.Merchant(9044, "T11TRM4");
        // A declined link (003) whose device is free, and an installed one (004).
        M.Link(9044, "T11D0005", "003", "A");
        M.Link(9044, "T11D0006", "004");
        try
        {
            var w = WebForm.LoggedIn();
            w.Get("Business/UpdateMerchant.aspx?clID=9044");
            // Reset starts the declined link over at 001 and takes its device back to L; the popup
            // action is reset with a trailing space.
            w.Event("gvTerminals", "r$0");
            Assert.Contains("reset ok", w.Text);
            Assert.Contains("window.open('Comment.aspx?clID=9044&action=reset '", w.Html);
            Assert.Equal("001|L", Db.Scalar("select l.status || '|' || d.status from device_links l join devices d using (terminal_id) where l.terminal_id = 'T11D0005'"));
            // Row 1 is the installed link, which reset refuses.
            w.Event("gvTerminals", "r$1");
            Assert.Contains("Terminal T11D0006 can't be reset in its status", w.Text);
        }
        finally { M.Drop(9044); }
    }

    [Fact]
    public void UpdateMerchant_TransferTerminal_AsksToMoveItToAnotherMerchant_NotToItsOwn()
    {
        M.Merchant(9045, "T11TRM5");
        M.Merchant(9046, "T11TRM6");
        M.Link(9045, "T11D0007", "004");
        try
        {
            var w = WebForm.LoggedIn();
            w.Get("Business/UpdateMerchant.aspx?clID=9045");
            // t opens the transfer form; naming the merchant that already owns the terminal is
            // refused.
            w.Event("gvTerminals", "t$0");
            w.Post("btnSaveTransfer", new() { ["txtNewClientNo"] = "9045" });
            Assert.Contains("The terminal already belongs to merchant 9045", w.Text);
            w.Event("gvTerminals", "t$0");
            // The target may be given by retailer ID, here that of merchant 9046.
            w.Post("btnSaveTransfer", new() { ["txtNewClientNo"] = "T11TRM6" });
            Assert.Contains("Terminal Transfer is submitted to Supervisor for approval.", w.Text);
            Assert.Contains("window.open('Comment.aspx?clID=9045&action=Transfering Terminal'", w.Html);
            // The transfer waits for approval: the link takes status 007 with transfer_to 9046 and
            // stays with merchant 9045.
            Assert.Equal("007|9046", Db.Scalar("select status || '|' || transfer_to from device_links where client_number = 9045"));
        }
        finally { M.Drop(9045); M.Drop(9046); }
    }

    [Fact]
    public void UpdateMerchant_TerminalHistoryOpensItsReport_AndTheTerminalGridPages()
    {
        M.Merchant(9047, "T11TRM7");
        // Eleven installed links, T11D0010 to T11D0020, one more than a grid page holds in this
        // test.
        for (int i = 10; i < 21; i++) M.Link(9047, $"T11D00{i}", "004");
        try
        {
            var w = WebForm.LoggedIn();
            w.Get("Business/UpdateMerchant.aspx?clID=9047");
            // Page 1 ends at T11D0019; T11D0020 is on page 2.
            Assert.Contains("T11D0019", w.Text);
            Assert.DoesNotContain("T11D0020", w.Text);
            // dvl_code of the last link, which becomes row 0 of page 2 and the p1 of its history
            // report.
            var last = Db.Scalar("select dvl_code from device_links where terminal_id = 'T11D0020'");
            w.Event("ddlPages", "", new() { ["ddlPages"] = "2" });
            Assert.Contains("T11D0020 Cashier Installed", w.Text);
            Assert.DoesNotContain("T11D0010", w.Text);
            // h on row 0 of page 2 uses that row's code, so row indexes count within the shown
            // page.
            w.Event("gvTerminals", "h$0");
            Assert.Contains($"window.open('../Reports/Default.aspx?rpt=108&p1={last}','Report')", w.Html);
        }
        finally { M.Drop(9047); }
    }

    // ---- UpdateMerchant: approvals (SAMA, support / vendor) ----

    [Fact]
    public void UpdateMerchant_SamaApprove_SendsTheTerminalToTheVendor_OnlyOnce()
    {
        M.Merchant(9050, "T11APR0");
        M.Link(9050, "T11D0030", "001");
        try
        {
            var w = WebForm.LoggedIn();
            w.Get("Business/UpdateMerchant.aspx?clID=9050");
            // asama approves: status 002, the SAMA confirm date set to today and a vendor
            // notification time filled.
            w.Event("gvTerminals", "asama$0");
            Assert.Contains("Sama Approved", w.Text);
            Assert.Contains("window.open('Comment.aspx?clID=9050&action=Sama Approved Terminal'", w.Html);
            Assert.Equal("002|t|t", Db.Scalar("select concat_ws('|', status, sama_confirm_date = current_date, vndr_notif_dt is not null) from device_links where client_number = 9050"));
            // A second approval is refused because the link no longer waits for SAMA.
            w.Event("gvTerminals", "asama$0");
            Assert.Contains("Terminal T11D0030 is not waiting for SAMA approval", w.Text);
        }
        finally { M.Drop(9050); }
    }

    [Fact]
    public void UpdateMerchant_SamaDecline_DeclinesTheLinkAndFreesTheDevice()
    {
        M.Merchant(9051, "T11APR1");
        M.Link(9051, "T11D0031", "001");
        try
        {
            var w = WebForm.LoggedIn();
            w.Get("Business/UpdateMerchant.aspx?clID=9051");
            // dsama declines: status 003, and the device goes back to A.
            w.Event("gvTerminals", "dsama$0");
            Assert.Contains("Sama Declined", w.Text);
            Assert.Contains("window.open('Comment.aspx?clID=9051&action=Sama Rejected Terminal'", w.Html);
            Assert.Equal("003|A", Db.Scalar("select l.status || '|' || d.status from device_links l join devices d using (terminal_id) where l.client_number = 9051"));
        }
        finally { M.Drop(9051); }
    }

    [Fact]
    public void UpdateMerchant_SupportApprove_SavesTheVendorResponseAndInstallsTheTerminal_OnlyAfterSama()
    {
        M.Merchant(9052, "T11APR2");
        M.Link(9052, "T11D0032", "001");
        try
        {
            var w = WebForm.LoggedIn();
            w.Get("Business/UpdateMerchant.aspx?clID=9052");
            // asup opens the vendor response form; saving it while the link is still at 001 is
            // refused.
            w.Event("gvTerminals", "asup$0");
            w.Post("btnSaveResponse", new() { [w.Name("dateVendorResponse$txtDate")] = "11-03-2024", ["txtTimeResponse"] = "09:45" });
            Assert.Matches("Terminal link \\d+ is not waiting for the vendor", w.Text);
            // Moving the link to 002, the status a SAMA approval gives, lets the same response be
            // saved.
            Db.Exec("update device_links set status = '002' where client_number = 9052");
            w.Event("gvTerminals", "asup$0");
            w.Post("btnSaveResponse", new() { [w.Name("dateVendorResponse$txtDate")] = "11-03-2024", ["txtTimeResponse"] = "09:45" });
            Assert.Contains("Data saved", w.Text);
            Assert.Contains("window.open('Comment.aspx?clID=9052&action=Support Approved Terminal'", w.Html);
            Assert.Contains("T11D0032 Cashier Installed 11-03-2024", w.Text);
            // Status 004, and the response date and time joined into one timestamp.
            Assert.Equal("004|2024-03-11 09:45:00", Db.Scalar("select status || '|' || vndr_resp_dt from device_links where client_number = 9052"));
        }
        finally { M.Drop(9052); }
    }

    [Fact]
    public void UpdateMerchant_SupportDecline_DeclinesASamaApprovedLink()
    {
        M.Merchant(9053, "T11APR3");
        M.Link(9053, "T11D0033", "002");
        try
        {
            var w = WebForm.LoggedIn();
            w.Get("Business/UpdateMerchant.aspx?clID=9053");
            // dsup declines an approved link: status 005, and the device goes back to A.
            w.Event("gvTerminals", "dsup$0");
            Assert.Contains("Support Declined", w.Text);
            Assert.Contains("window.open('Comment.aspx?clID=9053&action=Support Rejected Terminal'", w.Html);
            Assert.Equal("005|A", Db.Scalar("select l.status || '|' || d.status from device_links l join devices d using (terminal_id) where l.client_number = 9053"));
            // the freed device replaces another terminal; cancelling the declined link then leaves it linked
            M.Link(9053, "T11D0034", "004");
            w.Get("Business/UpdateMerchant.aspx?clID=9053");
            // d on row 1, the newly added link, cancels it with the freed device as replacement,
            // so that device is linked again.
            w.Event("gvTerminals", "d$1");
            w.Post("btnSaveReplace", new() { ["txtNewTerminalID"] = "T11D0033" });
            // The declined link is then cancelled with no replacement; its device now serves the
            // replacement link and must stay L.
            w.Event("gvTerminals", "d$0");
            w.Post("btnSaveReplace", new() { ["txtNewTerminalID"] = "" });
            Assert.Contains("Terminal Canceled", w.Text);
            Assert.Equal("L", Db.Scalar("select status from devices where terminal_id = 'T11D0033'"));
        }
        finally { M.Drop(9053); }
    }

    // ---- UpdateMerchant: terminal charges ----

    [Fact]
    public void UpdateMerchant_ViewCharges_ListsTheTerminalsCharges()
    {
        M.Merchant(9060, "T11CHG0");
        // Link returns the dvl_code, which the charge row needs.
        var dvl = M.Link(9060, "T11D0040", "004");
        Db.Exec($"insert into terminal_charges (chg_code, dvl_code, chg_amt, chg_reason, created_by) values (nextval('terminal_charges_seq'), {dvl}, 75, '1', 1)");
        try
        {
            var w = WebForm.LoggedIn();
            w.Get("Business/UpdateMerchant.aspx?clID=9060");
            // v on a terminal shows its charges.
            w.Event("gvTerminals", "v$0");
            Assert.Contains("Terminal Charges", w.Text);
            // Each charge row reads code, creation time day first, amount, the label of reason
            // code 1 and the creator's name.
            Assert.Matches("\\d+ \\d\\d-\\d\\d-\\d{4} \\d\\d:\\d\\d 75 Rental System Administrator", w.Text);
        }
        finally { M.Drop(9060); }
    }

    [Fact]
    public void UpdateMerchant_AddCharge_SavesIt_NeedsAPositiveAmount()
    {
        M.Merchant(9061, "T11CHG1");
        var dvl = M.Link(9061, "T11D0041", "004");
        try
        {
            var w = WebForm.LoggedIn();
            w.Get("Business/UpdateMerchant.aspx?clID=9061");
            w.Event("gvTerminals", "v$0");
            // A zero amount is refused.
            w.Post("btnSaveTerminalCharge", new() { ["txtChargeAmount"] = "0" });
            Assert.Contains("The charge amount must be greater than zero", w.Text);
            // Reason 2 is shown by its label and stored by its code, with creator 1.
            w.Post("btnSaveTerminalCharge", new() { ["txtChargeAmount"] = "150", ["ddlReason"] = "2" });
            Assert.Contains("Terminal Charge Saved", w.Text);
            Assert.Contains("window.open('Comment.aspx?clID=9061&action=Terminal Charge Added'", w.Html);
            Assert.Contains("150 Lost terminal System Administrator", w.Text);
            Assert.Equal("150|2|1", Db.Scalar($"select concat_ws('|', chg_amt, chg_reason, created_by) from terminal_charges where dvl_code = {dvl}"));
        }
        finally { M.Drop(9061); }
    }

    // ---- MerchantSettle (pos_merch_settl_viewer) ----

    // Merchant 9070's terminal T11S0001 settled on 10-03-2024 (11 services, the first with 12 transactions, the
    // last one only loaded) and on 01-05-2024.
    private static void Settlements()
    {
        M.Merchant(9070, "T11SET0");
        // Two settlement headers for T11S0001, then services S00 to S10 for the first one, each
        // with 2 transactions, gross 80 and net 79, where only S10 (i = 10) has status loaded,
        // then twelve transactions for S00. Transaction i gets a card number ending in i padded to
        // four digits, a time i minutes after 08:00, an amount of 10 + i and auth code 1000
        // followed by i in two digits, so i = 1 gives ...0001, 08:01, 11 and 100001.
        Db.Exec(@"insert into pos_term_settl values ('T11S0001', 9070, date '2024-03-10', '120000', '000007', 23, 900.00, 9.00, 891.00),
                                                   ('T11S0001', 9070, date '2024-05-01', '220000', '000008', 1, 50.00, 0.50, 49.50);
            insert into pos_term_services (pts_code, term_id, settl_date, settl_time, service_id, txn_count, gross_amount, net_amount, status)
            select nextval('pos_term_services_seq'), 'T11S0001', date '2024-03-10', '120000', 'S' || lpad(i::text, 2, '0'), 2, 80, 79,
                   case when i = 10 then 'loaded' else 'settled' end from generate_series(0, 10) i;
            insert into pos_term_service_trx (pts_code, card_no, trx_date, amount, auth_code, rrn)
            select (select pts_code from pos_term_services where term_id = 'T11S0001' and service_id = 'S00'), '588845******00' || lpad(i::text, 2, '0'),
                   timestamp '2024-03-10 08:00' + i * interval '1 minute', 10 + i, '1000' || lpad(i::text, 2, '0'), '0000000000' || lpad(i::text, 2, '0')
            from generate_series(1, 12) i");
    }

    /// <summary>
    /// Opens the settlement page, optionally with a query, and searches merchant 9070 over the
    /// month that holds only the first settlement.
    /// </summary>
    private static WebForm SettlementsOfMarch(string query = "")
    {
        var w = WebForm.LoggedIn();
        w.Get("POS/MerchantSettle.aspx" + query);
        w.Post("btnSearch", new() { ["txtClientNumber"] = "9070", [w.Name("dtFrom$txtDate")] = "01-03-2024", [w.Name("dtTo$txtDate")] = "31-03-2024" });
        return w;
    }

    [Fact]
    public void MerchantSettle_ByMerchant_ListsItsTerminalSettlementsInThePeriod_FromTheButtonOrTheLink_NeedsTheClient()
    {
        Settlements();
        try
        {
            var w = WebForm.LoggedIn();
            // clID fills the client number, and the period defaults to the first of the current
            // month up to today, which leaves the test terminal out of the grid.
            w.Get("POS/MerchantSettle.aspx?clID=9070");
            Assert.Equal("9070", w.Value("txtClientNumber"));
            Assert.Equal("01-" + DateTime.Now.ToString("MM-yyyy"), w.Value("dtFrom$txtDate"));
            Assert.Equal(DateTime.Now.ToString("dd-MM-yyyy"), w.Value("dtTo$txtDate"));
            Assert.Contains("Terminal Settlements", w.Text);
            Assert.DoesNotContain("T11S0001", w.Text);
            // An empty client number is refused.
            w.Post("btnSearch", new() { ["txtClientNumber"] = "" });
            Assert.Contains("Please Enter All Data...", w.Text);
            w = SettlementsOfMarch();
            // A row shows terminal, date, time as HH:mm, transaction count and three amounts with
            // two decimals; the second settlement lies outside the period.
            Assert.Contains("T11S0001 10-03-2024 12:00 23 900.00 9.00 891.00", w.Text);
            Assert.DoesNotContain("01-05-2024", w.Text);
        }
        finally { M.Drop(9070); }
    }

    [Fact]
    public void MerchantSettle_ByTerminal_ListsItsSettlements_ReportsAnEmptyPeriod_NeedsTheTerminal()
    {
        Settlements();
        try
        {
            var w = WebForm.LoggedIn();
            w.Get("POS/MerchantSettle.aspx");
            // Choosing search by terminal posts back through the radio's full name and hides the
            // client number box.
            w.Event("ctl00$ContentPlaceHolder1$rdTerminalNo", "", new() { ["SearchBy"] = "rdTerminalNo" });
            Assert.Null(w.Value("txtClientNumber"));
            // An empty terminal number is refused with the same message as an empty client number.
            w.Post("btnSearch", new() { ["txtTerminalNo"] = "" });
            Assert.Contains("Please Enter All Data...", w.Text);
            // A terminal with no settlement in the period gets a message naming it.
            w.Post("btnSearch", new() { ["txtTerminalNo"] = "T11S0001", [w.Name("dtFrom$txtDate")] = "01-04-2024", [w.Name("dtTo$txtDate")] = "30-04-2024" });
            Assert.Contains("No settlements of terminal T11S0001 in this period", w.Text);
            // A period spanning both settlements lists both rows.
            w.Post("btnSearch", new() { ["txtTerminalNo"] = "T11S0001", [w.Name("dtFrom$txtDate")] = "01-03-2024", [w.Name("dtTo$txtDate")] = "31-05-2024" });
            Assert.Contains("T11S0001 10-03-2024 12:00 23", w.Text);
            Assert.Contains("T11S0001 01-05-2024 22:00 1", w.Text);
        }
        finally { M.Drop(9070); }
    }

    [Fact]
    public void MerchantSettle_Services_ListsTheServicesOfASettlement_AndPages()
    {
        Settlements();
        try
        {
            var w = SettlementsOfMarch();
            // v on settlement row 0 lists its services; with eleven services, S10 falls on page 2.
            w.Event("gvTerminals", "v$0");
            Assert.Contains("Report S00 2 80.00", w.Text);
            Assert.DoesNotContain("Report S10", w.Text);
            // The services grid pages through its own Page$ command.
            w.Event("gvServices", "Page$2");
            Assert.Contains("Report S10 2 80.00", w.Text);
            Assert.DoesNotContain("Report S00", w.Text);
        }
        finally { M.Drop(9070); }
    }

    [Fact]
    public void MerchantSettle_TerminalReportOpensWithTheTerminalDateAndTime()
    {
        Settlements();
        try
        {
            var w = SettlementsOfMarch();
            // p on a settlement opens its report with the terminal, the settlement date as six
            // digits in year-month-day order, and the time as stored.
            w.Event("gvTerminals", "p$0");
            Assert.Contains("window.open('../Reports/Default.aspx?rpt=101&p1=1&p2=T11S0001&p3=240310&p4=120000','Report')", w.Html);
        }
        finally { M.Drop(9070); }
    }

    [Fact]
    public void MerchantSettle_Transactions_ListsAServicesTransactions_AndPages_NotForALoadedService()
    {
        Settlements();
        try
        {
            var w = SettlementsOfMarch();
            w.Event("gvTerminals", "v$0");
            // v on service row 0, S00, lists its twelve transactions; transaction i = 1 shows
            // ...0001, 08:01, 11.00 and auth code 100001.
            w.Event("gvServices", "v$0");
            Assert.Contains("588845******0001 10-03-2024 08:01 11.00 100001", w.Text);
            Assert.DoesNotContain("588845******0011", w.Text);
            // Transaction 11 is on page 2 of the transaction grid, so ten transactions fit a page.
            w.Event("gvTxn", "Page$2");
            Assert.Contains("588845******0011 10-03-2024 08:11 21.00", w.Text);
            // Page 2 of services holds only S10, the loaded one, whose transactions are refused.
            w.Event("gvServices", "Page$2");
            w.Event("gvServices", "v$0");
            Assert.Contains("Can't view transactions for loaded services", w.Text);
        }
        finally { M.Drop(9070); }
    }

    [Fact]
    public void MerchantSettle_ServiceReportOpensWithTheServiceCode()
    {
        Settlements();
        try
        {
            var w = SettlementsOfMarch();
            w.Event("gvTerminals", "v$0");
            w.Event("gvServices", "p$0");
            // The report takes the service's pts_code, read from the database since the sequence
            // assigns it.
            var pts = Db.Scalar("select pts_code from pos_term_services where term_id = 'T11S0001' and service_id = 'S00'");
            Assert.Contains($"window.open('../Reports/Default.aspx?rpt=100&p1=1&p2={pts}','Report')", w.Html);
        }
        finally { M.Drop(9070); }
    }
}

// Rows of the tests' own.
static class M
{
    /// <summary>
    /// Inserts a merchant with fixed test values: level 001, unit 10, city 01, fixed group F1,
    /// status 001, and account ACC plus the number unless acct is given. Drop runs first, so rows
    /// left by an aborted run cannot clash with the insert.
    /// </summary>
    public static void Merchant(int no, string retailerId, string acct = null)
    {
        Drop(no);
        // merchant_reg.keep_submitted runs on the new row in the same batch, right after the
        // insert.
        Db.Exec($@"insert into merchants (client_number, retailer_id, client_level, retailer_name, client_language,
            business_class, city_code, product_type, posting_method, settlement_method, business_unit,
            relationship_officer, registration_date, income_range, acct_number, fixed_group_code, status)
            values ({no}, '{retailerId}', '001', 'Test Merchant {no}', 'EN', '5411', '01', '01', '001', '001', '10',
            '101', date '2024-01-31', '1', '{acct ?? "ACC" + no}', 'F1', '001');
            select merchant_reg.keep_submitted({no});");
    }

    public static void Device(string terminal, string status)
    {
        // Upsert: an existing terminal keeps its row and only takes the new status, so tests can
        // reuse terminal IDs across runs.
        Db.Exec($"insert into devices (terminal_id, model, status) values ('{terminal}', 'Test POS', '{status}') on conflict (terminal_id) do update set status = '{status}'");
    }

    // A link of the merchant to a test device ("T11D..."); returns its dvl_code.
    public static long Link(int no, string terminal, string status, string deviceStatus = "L")
    {
        // The device gets deviceStatus, L by default, before the link that points to it is
        // inserted.
        Device(terminal, deviceStatus);
        // Link rows start with rec_flag 0 and _old location and language equal to the current
        // ones, so the update page shows no earlier values until a save changes them; the
        // returning clause hands back the new dvl_code.
        return Convert.ToInt64(Db.Scalar($@"insert into device_links (dvl_code, client_number, terminal_id, language, terminal_location, status,
            installed_date, rec_flag, terminal_location_old, language_old)
            values (nextval('device_links_seq'), {no}, '{terminal}', 'EN', 'Cashier', '{status}', date '2024-01-31', 0, 'Cashier', 'EN')
            returning dvl_code"));
    }

    public static void Drop(int no)
    {
        // Removes children before parents: devices of the merchant's links are set to A while the
        // links still exist for the subquery, then charges of those links, the links, services,
        // addresses and notes go. Settlement services and their transactions are removed by
        // terminal prefix T11 rather than by merchant, then the merchant's settlement headers and
        // the merchant. Last, every T11D device at status A is deleted, including those just
        // freed.
        Db.Exec($@"update devices set status = 'A' where terminal_id in (select terminal_id from device_links where client_number = {no});
            delete from terminal_charges where dvl_code in (select dvl_code from device_links where client_number = {no});
            delete from device_links where client_number = {no};
            delete from merchant_services where client_number = {no};
            delete from merchant_addresses where client_number = {no};
            delete from merchant_reg_notes where client_number = {no};
            delete from pos_term_service_trx where pts_code in (select pts_code from pos_term_services where term_id like 'T11%');
            delete from pos_term_services where term_id like 'T11%';
            delete from pos_term_settl where client_number = {no};
            delete from merchants where client_number = {no};
            delete from devices where terminal_id like 'T11D%' and status = 'A'");
    }
}
