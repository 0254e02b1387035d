/*
 * Shows the current user's job history in a paged grid, read from the
 * APPLICATION_MONITOR.Get_Job_History stored procedure after SecurityAgent.AuthenticateArchive
 * runs on every request. The data is fetched and bound on the first request and fetched again on
 * each page change.
 */
using System;
using System.Data;
using System.Data.OracleClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;


public partial class Business_MonitorHistory : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        SecurityAgent.AuthenticateArchive();
        // Postbacks skip this step, so the grid keeps its rows from view state unless paging
        // rebinds it.
        if (!IsPostBack)
        {
            loadJobs();
        }
    }

    private void loadJobs()
    {
        String connString = Helper.dbConnection();
        OracleConnection conn = new OracleConnection(connString);
        conn.Open();

        OracleCommand oraCmd = new OracleCommand();
        oraCmd.Connection = conn;
        oraCmd.CommandType = CommandType.StoredProcedure;
        oraCmd.CommandText = "APPLICATION_MONITOR.Get_Job_History";

        oraCmd.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        oraCmd.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;
        oraCmd.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        oraCmd.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        oraCmd.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        // Fill reads the result rows from this cursor output into the DataSet.
        oraCmd.Parameters.Add("p_output", OracleType.Cursor).Direction = ParameterDirection.Output;

        oraCmd.Parameters["p_lang"].Value = "EN";
        // Session["uid"] must be set, or ToString throws a NullReferenceException.
        oraCmd.Parameters["p_current_uid"].Value = Session["uid"].ToString();

        OracleDataAdapter oda = new OracleDataAdapter(oraCmd);
        DataSet ds = new DataSet();
        oda.Fill(ds);
        GridView1.DataSource = ds;
        GridView1.DataBind();

        conn.Close();
    }

    
    protected void GridView1_PageIndexChanged(object sender, EventArgs e)
    {

    }

    protected void GridView1_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        // The new index is set before rebinding, so clicking the third pager link shows page index
        // 2.
        GridView1.PageIndex = e.NewPageIndex;
        loadJobs();
    }
}
