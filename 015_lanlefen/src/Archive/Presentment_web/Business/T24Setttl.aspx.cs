/*
 * Serves a settlement-entries page that needs a logged-in, authorized user, fills an events
 * drop-down on first load, and answers paged AJAX queries. Page_Load and ListDataAll each run the
 * same SecurityAgent check on the last two URL segments, because the static web method never
 * passes through Page_Load. ListDataAll turns the incoming date into yyyyMMdd and hands all
 * filters to T24SettlementCls, returning an object whose Result field is "OK" or "ERROR".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Data.OleDb;
using System.Data.OracleClient;
using System.Web.Services;
using System.Threading;

public partial class Business_T24Setttl : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (Session["uid"] == null)
        {
            // The single-argument Redirect ends the response, so the Session["uid"].ToString()
            // below never sees null.
            Response.Redirect("../Security/LoginPage.aspx");
        }
        string sRedirectURL = "";
        string sAttributeValue = "";

        string[] ss = Request.Url.ToString().Split('/');
        // The page key is the last two URL segments, e.g. ".../Business/T24Setttl.aspx?x=1"
        // becomes "Business/T24Setttl.aspx" once the query is stripped below.
        string strPagename = ss[ss.Length - 2] + "/" + ss[ss.Length - 1];
        if (strPagename.Contains("?"))
        {
            strPagename = strPagename.Substring(0, strPagename.IndexOf('?'));
        }
        string userID = Session["uid"].ToString();
        DataSet dsRole = new System.Data.DataSet();
        SecurityAgent.authenticateUserPage(userID, strPagename, ref sRedirectURL, ref sAttributeValue);
        // Access is granted only when authenticateUserPage sets sRedirectURL to "0".
        if (!sRedirectURL.Equals("0"))
        {
            Response.Redirect("../Business/default.aspx?err=1");
        }


            if (!IsPostBack)
            {
                loadEvents();
                Label2.Text = DateTime.Now.Date.ToString("dd-MM-yyyy");
                // TimeOfDay prints as "14:05:33.1234567", and splitting on '.' keeps "14:05:33".
                Label3.Text = DateTime.Now.TimeOfDay.ToString().Split('.')[0];
                Label1.Text = Session["username"].ToString();
            }
        
    }

    private void loadEvents()
    {
        string connection = Helper.dbConnection();
        OracleConnection conn = new OracleConnection(connection);
        conn.Open();

        OracleCommand cmd = new OracleCommand();
        cmd.Connection = conn;
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "LOOKUP_GETTER.Get_Recon_Events";
        // The procedure returns its rows through this output cursor, which the adapter reads into
        // the DataSet.
        cmd.Parameters.Add("p_recon_events", OracleType.Cursor).Direction = ParameterDirection.Output;
        OracleDataAdapter adapter = new OracleDataAdapter(cmd);
        DataSet ds = new DataSet();
        adapter.Fill(ds);
        ddlEvents.DataSource = ds;
        ddlEvents.DataBind();
        // Inserted after DataBind, which would otherwise drop it; the empty value stands for no
        // event filter.
        ddlEvents.Items.Insert(0, new ListItem("------ All Events ------", ""));
        conn.Close();
    }



    [WebMethod(EnableSession = true)]
    public static object ListDataAll(string Settle_Date, string DEBIT_ACCOUNT, string CREDIT_ACCOUNT, string RE_CODE, int jtStartIndex, int jtPageSize, string jtSorting)
    {
        try
        {
            int TotalRecourds = 0;

            HttpContext ctx = HttpContext.Current;
            string sRedirectURL = "";
            string sAttributeValue = "";
            if (ctx.Session["uid"] != null)
            {
                // FilePath has no query string, so no '?' stripping is needed here.
                string[] ps = ctx.Request.FilePath.Split('/');
                SecurityAgent.authenticateUserPage(ctx.Session["uid"].ToString(), ps[ps.Length - 2] + "/" + ps[ps.Length - 1], ref sRedirectURL, ref sAttributeValue);
            }
            if (ctx.Session["uid"] == null || !sRedirectURL.Equals("0"))
            {
                return new
                {
                    Result = "ERROR",
                    Message = "Access denied"
                };
            }

            // The substrings below read positions up to 9, so shorter input would throw.
            if (Settle_Date.Length < 10)
            {
                return new
                {
                    Result = "ERROR",
                    Message = "Please, Enter Valid Date"
                };
            }

            // Expects MM/dd/yyyy: "03/15/2024" becomes "2024"+"03"+"15" = "20240315".
            Settle_Date = Settle_Date.Substring(6, 4) + Settle_Date.Substring(0, 2) + Settle_Date.Substring(3, 2);

            IList<Gl_Settlement_Entries> ItemsList = T24SettlementCls.load_T24_Settlement_Enties(Settle_Date, DEBIT_ACCOUNT, CREDIT_ACCOUNT, RE_CODE, jtStartIndex, jtPageSize, jtSorting, out TotalRecourds);

            if (TotalRecourds == 0)
            {
                // Waits one second before returning an empty result.
                Thread.Sleep(1000);
            }
            return new
            {
                Result = "OK",
                Records = ItemsList,
                TotalRecordCount = TotalRecourds
            };
        }
        catch (Exception ex)
        {

            // Any failure, including bad substrings or data errors, comes back as an ERROR result
            // with the exception text.
            return new
            {
                Result = "ERROR",
                Message = ex.Message
            };
        }
    }

    protected void btnSearch_Click(object sender, EventArgs e)
    {
        Response.Redirect("../Business/default.aspx");
    }



}
