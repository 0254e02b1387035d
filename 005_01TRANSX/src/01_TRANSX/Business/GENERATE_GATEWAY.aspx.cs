/*
 * Drives a two-step flow: first show a report in a new browser window, then post. On first load
 * only the report button is enabled, and generating the report enables posting. Posting runs the
 * Oracle procedure GENERATE_GL_FILE.GW56_pos_files with the session user id and a fixed directory
 * name. When the procedure returns "Successful", the page shows the file name, settlement amount
 * and settlement count it returned; otherwise the returned text is shown as the error.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.OracleClient;

public partial class Business_GENERATE_GATEWAY : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // Runs only on the first request, so later postbacks keep the button states set by the
        // click handlers.
        if (!IsPostBack)
        {

            btnGenReport.Enabled = true;
            btnPostAll.Enabled = false;
        }
    }
    protected void btnGenReport_Click(object sender, EventArgs e)
    {
        btnPostAll.Enabled = true;

        string sp_date, ep_date;

        // The "yyMMdd" format yields six digits: two each for year, month and day.
        sp_date = DateTime.Now.ToString("yyMMdd");
        ep_date = "0";

        String myloc;

        // Builds a query string such as "rpt=515&p1=" followed by the six date digits and "&p2=0".
        myloc = "rpt=515&p1=" + sp_date + "&p2=" + ep_date;

        // The fixed window name 'Report' makes repeated clicks load into the same named window.
        ScriptManager.RegisterClientScriptBlock(this, typeof(string), "new window", "window.open('../Reports/Default.aspx?" + myloc + "','Report')", true);
    }
    protected void btnPostAll_Click(object sender, EventArgs e)
    {
        string error="";
        // The procedure's message is written into error only when the post fails.
        bool retVal = PostAll(ref error);
        if (retVal == true)
        {
            lblError.Text = "Post Successful";
        }
        else
        {
            lblError.Text = error;
        }

    }

    bool PostAll(ref string error)
    {
        string myCon = Helper.dbConnection();
        OracleConnection myconn = new OracleConnection(myCon);
        myconn.Open();
        OracleCommand mycomm = new OracleCommand();

        mycomm.Connection = myconn;
        mycomm.CommandType = CommandType.StoredProcedure;
        mycomm.CommandText = "GENERATE_GL_FILE.GW56_pos_files";

        mycomm.Parameters.Add("p_file_dir", System.Data.OracleClient.OracleType.VarChar).Direction = ParameterDirection.Input;
        mycomm.Parameters.Add("p_current_uid", System.Data.OracleClient.OracleType.Number).Direction = ParameterDirection.Input;
        mycomm.Parameters.Add("p_pos_settl_cnt", System.Data.OracleClient.OracleType.Number).Direction = ParameterDirection.Output;
        mycomm.Parameters.Add("p_pos_settl_amt", System.Data.OracleClient.OracleType.Number).Direction = ParameterDirection.Output;
        mycomm.Parameters.Add("p_file_name", System.Data.OracleClient.OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        mycomm.Parameters.Add("v_res", System.Data.OracleClient.OracleType.VarChar, 250).Direction = ParameterDirection.Output;

        // Session["uid"] must be set, or calling ToString on the missing entry throws.
        mycomm.Parameters["p_current_uid"].Value = Session["uid"].ToString();
        mycomm.Parameters["p_file_dir"].Value = "OUTPUT";


        mycomm.ExecuteNonQuery();
        myconn.Close();

        // The output values stay in the parameter objects after the connection closes. Only the
        // exact, case-sensitive text "Successful" counts as success.
        string xres = mycomm.Parameters["v_res"].Value.ToString();

        // result is okay
        if (xres == "Successful")
        {
            lblFileName.Text = mycomm.Parameters["p_file_name"].Value.ToString();
            lblPOSSettlementAmount.Text = mycomm.Parameters["p_pos_settl_amt"].Value.ToString();
            lblPOSSettlementCount.Text = mycomm.Parameters["p_pos_settl_cnt"].Value.ToString();

            return true;
        }
        
        // result is not okay
        error = xres;
        return false;
    }
}
