/*
 * Opens a report for the current day in a separate browser window and then lets the user post
 * general-ledger files through one stored procedure. On success the procedure's output counts,
 * amounts and file name are shown in labels. The Post button starts disabled on first load and is
 * only enabled after Generate Report has been clicked, so a report has always been opened in the
 * page's life before posting.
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
public partial class Business_GENERATE_GL_FILES : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            // Only on the first request, so the enabled states set by the click handlers persist
            // across postbacks through view state.
            btnGenReport.Enabled = true;
            btnPostAll.Enabled   = false;
        }
    }
    protected void btnGenReport_Click(object sender, EventArgs e)
    {
        btnPostAll.Enabled = true;
        // Two-digit year, month and day give a six-character date string.
        string date   = DateTime.Now.ToString("yyMMdd");
        string client = "0";
        // Produces a query string of the form rpt=503&p1=<yyMMdd>&p2=0.
        string vartwo = "rpt="+503+"&p1="+date+"&p2="+client;
        // Because the window is given the name 'Report', repeated clicks load the report into that
        // same named window rather than opening new ones.
        ScriptManager.RegisterClientScriptBlock(this, typeof(string), "new window", "window.open('../Reports/Default.aspx?" + vartwo + "','Report')", true);
    }
    protected void btnPostAll_Click(object sender, EventArgs e)
    {
        string error = "";
        // PostAll writes the procedure's result text into error, which is shown only when posting
        // fails.
        bool success = PostAll( ref error);
        if (success)
        {
            lblError.Text = "Post Successful";
        }
        else
            lblError.Text = error;
    }
    /// <summary>
    /// Returns true only when the procedure's v_res output is exactly "Successful"; error always
    /// receives v_res, and the result labels are filled only on success.
    /// </summary>
    private bool PostAll(ref string error)
    {
        string t = Helper.dbConnection();
        OracleConnection dbConn = new OracleConnection(t);
        dbConn.Open();
        OracleCommand dbCommand = new OracleCommand();
        dbCommand.Connection  = dbConn;
        dbCommand.CommandType = CommandType.StoredProcedure;
        dbCommand.CommandText = "GENERATE_GL_FILE.GW56_files";
        

        dbCommand.Parameters.Add("p_file_dir", OracleType.VarChar ).Direction   = ParameterDirection.Input;
        dbCommand.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        dbCommand.Parameters.Add("p_settl_cnt", OracleType.Number).Direction = ParameterDirection.Output;
        dbCommand.Parameters.Add("p_settl_amt",OracleType.Number).Direction = ParameterDirection.Output;     
        dbCommand.Parameters.Add("p_claim_amt", OracleType.Number).Direction = ParameterDirection.Output;
        dbCommand.Parameters.Add("p_claim_cnt", OracleType.Number).Direction = ParameterDirection.Output;
        dbCommand.Parameters.Add("p_atm_gl_amt", OracleType.Number).Direction = ParameterDirection.Output;
        dbCommand.Parameters.Add("p_atm_gl_cnt", OracleType.Number).Direction = ParameterDirection.Output;          
        dbCommand.Parameters.Add("p_file_name", OracleType.VarChar, 250 ).Direction  = ParameterDirection.Output;
        dbCommand.Parameters.Add("v_res", OracleType.VarChar, 250 ).Direction = ParameterDirection.Output ;
        // Session must hold "uid"; if it is missing, ToString throws before the procedure runs.
        dbCommand.Parameters["p_current_uid"].Value = Session["uid"].ToString();
        dbCommand.Parameters["p_file_dir"].Value    = "OUTPUT";
        dbCommand.ExecuteNonQuery();
        dbConn.Close();
        // Output values stay on the parameter objects after execution, so they can be read once
        // the connection is closed.
        string resCode = dbCommand.Parameters["v_res"].Value.ToString();
        error = resCode;
        

        if (resCode == "Successful")
        {
            lblFileName.Text     = dbCommand.Parameters["p_file_name"].Value.ToString();
            lblclaimGlAmount.Text= dbCommand.Parameters["p_claim_amt"].Value.ToString();
            lblClaimGlCount.Text = dbCommand.Parameters["p_claim_cnt"].Value.ToString();
            lblATMGlAmount.Text  = dbCommand.Parameters["p_atm_gl_amt"].Value.ToString();
            lblATMGlCount.Text   = dbCommand.Parameters["p_atm_gl_cnt"].Value.ToString();
            lblSettGlAmount.Text = dbCommand.Parameters["p_settl_amt"].Value.ToString();
            lblSettGlCount.Text  = dbCommand.Parameters["p_settl_cnt"].Value.ToString();
            return true;
        }
        else
            return false;
    }
}
