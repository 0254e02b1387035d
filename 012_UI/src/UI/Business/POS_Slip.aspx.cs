/*
 * Takes slip details from the form and opens report 102 in a new browser window, with the claim id
 * prefilled from the query string and today's date as yyMMdd.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class POS_Slip : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            txtClaimID.Text = Request.QueryString["clID"];
        }
    }
    protected void btnSearch_Click(object sender, EventArgs e)
    {
        if (Page.IsValid)
        {
            string mName= txtMerchantName.Text;
            string tDate = DateTime.Now.ToString("yyMMdd");
            string cID = txtClaimID.Text;
            string aTTN = txtATTN.Text;
            string acc = txtAccountNo.Text;
            
            // Each value is URL-encoded, then escaped for a single-quoted JavaScript string, so
            // quotes or ampersands cannot break the window.open call.
            string str = "window.open('../Reports/Default.aspx?rpt=102&p1=" + urlParam(mName) + "&p2=" + urlParam(tDate) + "&p3=" + urlParam(cID) + "&p4=" + urlParam(aTTN) + "&p5=" + urlParam(acc) + "','Report')";
            ScriptManager.RegisterClientScriptBlock(this, typeof(string), "new window", str, true);
        }
    }
    protected void btnCancel_Click(object sender, EventArgs e)
    {

    }
    /// <summary>
    /// UrlEncode runs first so the query string stays valid; JavaScriptStringEncode then escapes
    /// what is left for the script literal.
    /// </summary>
    private static string urlParam(string value)
    {
        return HttpUtility.JavaScriptStringEncode(HttpUtility.UrlEncode(value));
    }
}
