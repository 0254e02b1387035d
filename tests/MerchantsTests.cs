using Xunit;

namespace ReconSS.Tests;

// Merchants (issue 11): merchantMain, AddMerchant, UpdateMerchant, Comment, MerchantSettle.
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
            w.Get("Business/Comment.aspx?clID=9001&action=Update%20Merchant");
            Assert.Contains("Update Merchant", w.Text);
            w.Post("btnSave", new() { ["txtCardNo"] = "" });
            Assert.Contains("This field can't be blank", w.Text);
            w.Post("btnSave", new() { ["txtCardNo"] = "Documents checked" });
            Assert.Contains("Comment saved", w.Text);
            Assert.Contains("window.close()", w.Html);
            Assert.Equal("Update Merchant|Documents checked|1", Db.Scalar(
                "select act_name || '|' || note || '|' || created_by from merchant_reg_notes where client_number = 9001"));
        }
        finally { M.Drop(9001); }
    }
}

// Rows of the tests' own.
static class M
{
    public static void Merchant(int no, string retailerId, string acct = null)
    {
        Drop(no);
        Db.Exec($@"insert into merchants (client_number, retailer_id, client_level, retailer_name, client_language,
            business_class, city_code, product_type, posting_method, settlement_method, business_unit,
            relationship_officer, registration_date, income_range, acct_number, fixed_group_code, status)
            values ({no}, '{retailerId}', '001', 'Test Merchant {no}', 'EN', '5411', '01', '01', '001', '001', '10',
            '101', date '2024-01-31', '1', '{acct ?? "ACC" + no}', 'F1', '001');
            select merchant_reg.keep_submitted({no});");
    }

    public static void Drop(int no)
    {
        Db.Exec($@"update devices set status = 'A' where terminal_id in (select terminal_id from device_links where client_number = {no});
            delete from terminal_charges where dvl_code in (select dvl_code from device_links where client_number = {no});
            delete from device_links where client_number = {no};
            delete from merchant_services where client_number = {no};
            delete from merchant_addresses where client_number = {no};
            delete from merchant_reg_notes where client_number = {no};
            delete from pos_term_service_trx where pts_code in (select pts_code from pos_term_services where term_id like 'T11%');
            delete from pos_term_services where term_id like 'T11%';
            delete from pos_term_settl where client_number = {no};
            delete from merchants where client_number = {no}");
    }
}
