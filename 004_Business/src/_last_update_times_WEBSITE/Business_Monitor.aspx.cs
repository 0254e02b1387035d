/*
 * An ASP.NET page that shows settlement job status in a grid and the first date returned by the
 * settlement file query, and lets the user start a POS or e-commerce settlement job for a chosen
 * date. Each database method opens its own Oracle connection from Helper.dbConnection, calls one
 * stored procedure in the pos_settelment_monitor package, and closes it. Page_Load fills the grid
 * and date label only on the first request, while the start button and the timer tick reload the
 * grid on postbacks. The job calls send the user id read from Session["uid"].
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.OracleClient;

public partial class Business_Monitor : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // Authentication runs on every request, postbacks included, before any data is loaded.
        SecurityAgent.AuthenticateArchive();
        if (!IsPostBack)
        {
            loadJobs();
            loadDates();
        }
        // Page_Load runs before control events, so a message set by btnStart_Click after this line
        // is kept for that response.
        lblError.Text = "";
    }

    /// <summary>
    /// Fills a DataSet from the cursor returned through p_output and binds it to GridView1; the
    /// result code, type and message outputs are not read.
    /// </summary>
    void loadJobs()
    {
        string dbConnStr = Helper.dbConnection();
        OracleConnection conn = new OracleConnection(dbConnStr);

        conn.Open();

        OracleCommand cmd = new OracleCommand();
        cmd.Connection = conn;
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "pos_settelment_monitor.Get_Job_Status";

        cmd.Parameters.Add("p_current_uid",
            OracleType.Number).Direction = ParameterDirection.Input;

        cmd.Parameters.Add("p_job_type",
            OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_lang",
           OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_res_code",
             OracleType.Number).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_type",
               OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_msg",
             OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_output",
            OracleType.Cursor).Direction = ParameterDirection.Output;

        cmd.Parameters["p_lang"].Value = "EN";
        // A missing session entry makes ToString throw here, before the procedure is called.
        cmd.Parameters["p_current_uid"].Value = Session["uid"].ToString();
        cmd.Parameters["p_job_type"].Value = "SETTL";

        OracleDataAdapter data_adapter = new OracleDataAdapter(cmd);
        DataSet result = new DataSet();

        data_adapter.Fill(result);

        GridView1.DataSource = result;
        GridView1.DataBind();

        conn.Close();
    }

    /// <summary>
    /// Picks the procedure from the rdPOS radio button and passes the DatePicker1 date. The
    /// procedure's message is copied into error whether or not the call succeeds.
    /// </summary>
    bool startJob(ref string error)
    {
        string dbConnStr = Helper.dbConnection();
        OracleConnection conn = new OracleConnection(dbConnStr);

        conn.Open();

        OracleCommand cmd = new OracleCommand();
        cmd.Connection = conn;
        cmd.CommandType = CommandType.StoredProcedure;
        if (rdPOS.Checked)
        {
            cmd.CommandText = "pos_settelment_monitor.start_pos_settl_job";
        }
        else
        {
            cmd.CommandText = "pos_settelment_monitor.start_Ecom_Settl_Job";
        }

        cmd.Parameters.Add("p_current_uid",
            OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_job_name",
          OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_file_date",
           OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_lang",
           OracleType.VarChar).Direction = ParameterDirection.Input;


        cmd.Parameters.Add("p_res_code",
             OracleType.Number).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_type",
               OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_msg",
             OracleType.VarChar, 250).Direction = ParameterDirection.Output;


        cmd.Parameters["p_job_name"].Value = "POS_SETTL";
        cmd.Parameters["p_file_date"].Value = DatePicker1.date;
        cmd.Parameters["p_lang"].Value = "EN";
        cmd.Parameters["p_current_uid"].Value = Session["uid"].ToString();


        cmd.ExecuteNonQuery();

        // The output parameter values stay readable on the command after the connection is closed,
        // because ExecuteNonQuery has already filled them.
        conn.Close();

        string res_code = cmd.Parameters["p_res_code"].Value.ToString();
        error = cmd.Parameters["p_res_msg"].Value.ToString();

        // A result code of 0 gives "0" and true; any other code gives false.
        if (res_code == "0")
        {
            return true;
        }
        else
        {
            return false;
        }
    }


    protected void btnStart_Click(object sender, EventArgs e)
    {
        // The job is started only when a date has been chosen, meaning the date string is
        // non-empty.
        if (DatePicker1.date.Length > 0)
        {
            string error = "";
            bool check = startJob(ref error);

            if (check)
            {
                lblError.Text = "Job Began...";
            }
            else
            {
                lblError.Text = error;
                
            }


            // The grid is reloaded after both success and failure so that the latest job status is
            // shown.
            loadJobs();
                }
        else
        {
            lblError.Text = "You have to choose a date...";
        }
    }
    protected void Timer1_Tick(object sender, EventArgs e)
    {
        loadJobs();
    }

    /// <summary>
    /// Shows the first column of the first returned row in lblDate, or an error message when the
    /// cursor returns no rows.
    /// </summary>
    void loadDates()
    {
        string dbConnStr = Helper.dbConnection();
        OracleConnection conn = new OracleConnection(dbConnStr);

        conn.Open();

        OracleCommand cmd = new OracleCommand();
        cmd.Connection = conn;
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "pos_settelment_monitor.get_ptlf_files";

        cmd.Parameters.Add("p_output",
            OracleType.Cursor).Direction = ParameterDirection.Output;


        OracleDataAdapter data_adapter = new OracleDataAdapter(cmd);
        DataSet result = new DataSet();

        data_adapter.Fill(result);

        if (result.Tables[0].Rows.Count > 0)
        {
            lblDate.Text = result.Tables[0].Rows[0][0].ToString();
        }
        else
        {
            lblError.Text = "No Available dates for settlement job";
        }

        conn.Close();
    }
}
