/*
 * Lists reconciliation jobs and lets the user start one for a chosen channel, event and date. On
 * the first request the jobs grid, the channel list and the event list are filled. After that,
 * postbacks from the controls turn the Start button, the all-events checkbox and the event list on
 * and off. A click on Start checks the date, runs a stored procedure and shows its message, then
 * reloads the grid. A timer also reloads the grid. Every database call sends the current user id
 * from Session["uid"].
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
using System.Data.SqlClient;
using EvlevexCSLoader;
/// <summary>
/// 
/// MONITOR RECONCILIATION JOBs
/// 
/// </summary>
public partial class Business_MonitorRecon : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // Authentication runs on every request, postbacks included, before any list is loaded or
        // any handler runs.
        SecurityAgent.AuthenticateArchive();
        if (!IsPostBack)
        {
            // The three lists are filled only on the first request and rely on view state
            // afterwards. loadChannelEvents reads ddlChannels, so the channels must be bound
            // before it runs.
            loadJobs(); loadChannels(); loadChannelEvents();
            btnStart.Enabled = false;
        }
        // The label is cleared before the event handlers run, so a message set by a handler shows
        // for that one response only.
        lblError.Text = "";
    }
    /// <summary>
    /// Load Jobs
    /// </summary>
    private void loadJobs()
    {
        try
        {
            // Asks Get_Job_Status for jobs of type "R" in language EN for the current user and
            // binds the returned cursor to GridView1. The p_res_* outputs are declared but not
            // read here.
            string connectionString = Helper.dbConnection();
            using (OracleConnection dbConn1 = new OracleConnection(connectionString))
            {
            dbConn1.Open();

            OracleCommand dbProc = new OracleCommand();
            dbProc.Connection = dbConn1;
            dbProc.CommandType = CommandType.StoredProcedure;

            dbProc.CommandText = "APPLICATION_MONITOR.Get_Job_Status";

            dbProc.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
            dbProc.Parameters.Add("p_job_type", OracleType.VarChar).Direction = ParameterDirection.Input;
            dbProc.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;
            dbProc.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
            dbProc.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
            dbProc.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
            dbProc.Parameters.Add("p_output", OracleType.Cursor).Direction = ParameterDirection.Output;
            
            dbProc.Parameters["p_lang"].Value = "EN";
            // Session["uid"] must be present, or ToString throws. Its string value goes into a
            // Number parameter.
            dbProc.Parameters["p_current_uid"].Value = Session["uid"].ToString();
            dbProc.Parameters["p_job_type"].Value = "R";

            OracleDataAdapter dbAdapt = new OracleDataAdapter(dbProc);

            DataSet datSet = new DataSet();
            dbAdapt.Fill(datSet);

            GridView1.DataSource = datSet;
            GridView1.DataBind();
            dbConn1.Close();
            }
        }
        catch (Exception)
        {
        }
        

    }
    private void loadChannels()
    {
        string connectionString = Helper.dbConnection();
        OracleConnection dbConn1 = new OracleConnection(connectionString);
        dbConn1.Open();

        OracleCommand dbProc = new OracleCommand();
        dbProc.Connection = dbConn1;
        dbProc.CommandType = CommandType.StoredProcedure;

        dbProc.CommandText = "LOOKUP_GETTER.Get_Recon_Job_Channels";
        dbProc.Parameters.Add("p_recon_channels", OracleType.Cursor).Direction = ParameterDirection.Output;

        OracleDataAdapter dbAdapt = new OracleDataAdapter(dbProc);

        DataSet datSet = new DataSet();
        dbAdapt.Fill(datSet);
        ddlChannels.DataSource = datSet;
        ddlChannels.DataBind();
        // The placeholder goes in after binding, so real channels start at index 1. Other methods
        // test SelectedIndex > 0 to mean "a channel is chosen".
        ddlChannels.Items.Insert(0, "------ Channels ------");
        dbConn1.Close();
    }
    private void loadChannelEvents()
    {
        // Clearing first means a change of channel never leaves the old channel's events behind.
        // The placeholder is always inserted at index 0, even when no channel is chosen, so index
        // 0 always means "no event".
        ddlEvents.Items.Clear();
        if (ddlChannels.SelectedIndex > 0)
        {
            string connectionString = Helper.dbConnection();
            OracleConnection dbConn1 = new OracleConnection(connectionString);
            dbConn1.Open();
            OracleCommand dbProc = new OracleCommand();
            dbProc.Connection = dbConn1;
            dbProc.CommandType = CommandType.StoredProcedure;

            dbProc.CommandText = "LOOKUP_GETTER.Get_Recon_Events_on_ReconPage";
            dbProc.Parameters.Add("p_rc_code", OracleType.VarChar).Direction = ParameterDirection.Input;
            dbProc.Parameters.Add("p_recon_events", OracleType.Cursor).Direction = ParameterDirection.Output;

            // The selected channel's value is sent as the p_rc_code input.
            dbProc.Parameters["p_rc_code"].Value = ddlChannels.SelectedValue;

            OracleDataAdapter dbAdapt = new OracleDataAdapter(dbProc);

            DataSet datSet = new DataSet();
            dbAdapt.Fill(datSet);

            dbConn1.Close();
            ddlEvents.DataSource = datSet;
            ddlEvents.DataBind();
        }

        ddlEvents.Items.Insert(0, "------ Events ------");
    }
    /// <summary>
    /// Start (Cilck Button)
    /// </summary>
    private bool startJob(ref string error)
    {
        string connectionString = Helper.dbConnection();
        OracleConnection dbConn1 = new OracleConnection(connectionString);
        dbConn1.Open();

        OracleCommand dbProc = new OracleCommand();
        dbProc.Connection = dbConn1;
        dbProc.CommandType = CommandType.StoredProcedure;

        dbProc.CommandText = "APPLICATION_MONITOR.Start_Recon_Job";

        dbProc.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        dbProc.Parameters.Add("p_rc_code", OracleType.VarChar).Direction = ParameterDirection.Input;
        dbProc.Parameters.Add("p_re_code", OracleType.VarChar).Direction = ParameterDirection.Input;
        dbProc.Parameters.Add("p_recon_date", OracleType.VarChar).Direction = ParameterDirection.Input;
        dbProc.Parameters.Add("p_all_events", OracleType.VarChar).Direction = ParameterDirection.Input;
        dbProc.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;
        dbProc.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        dbProc.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        dbProc.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;

        dbProc.Parameters["p_rc_code"].Value = ddlChannels.SelectedValue;
        // The date is sent as the picker's raw string. Its format is not checked here.
        dbProc.Parameters["p_recon_date"].Value = DatePicker1.date;
        // With all events checked, the event code is sent as a database null with flag "Y".
        // Otherwise the chosen event is sent with flag "N".
        if (chkAll.Checked)
        {
            dbProc.Parameters["p_re_code"].Value = OracleString.Null;
            dbProc.Parameters["p_all_events"].Value = "Y";
        }
        else
        {
            dbProc.Parameters["p_re_code"].Value = ddlEvents.SelectedValue;
            dbProc.Parameters["p_all_events"].Value = "N";
        }
        dbProc.Parameters["p_lang"].Value = "EN";
        dbProc.Parameters["p_current_uid"].Value = Session["uid"].ToString();

        dbProc.ExecuteNonQuery();

        dbConn1.Close();

        string responseCode;

        // The output parameters were filled by ExecuteNonQuery, so they can still be read after
        // the connection is closed.
        responseCode = dbProc.Parameters["p_res_code"].Value.ToString();
        error = dbProc.Parameters["p_res_msg"].Value.ToString();
        if (responseCode == "0")
            return true;
        else
            return false;
    }
    protected void btnStart_Click(object sender, EventArgs e)
    {
        // Only an empty date is rejected here. Anything else is passed on to the procedure.
        if (DatePicker1.date.Length == 0)
        {
            lblError.Text = "please enter a date";
            return;
        }
        string error = "";
        bool x = startJob(ref error);
        if (x)
        {
            lblError.Text = "Job Started";
        }
        else
        {
            lblError.Text = error;
        }
        // The grid is reloaded after every attempt, successful or not, so the current job status
        // shows.
        loadJobs();
    }

    protected void ddlChannels_SelectedIndexChanged(object sender, EventArgs e)
    {
        loadChannelEvents();
        // A new channel disables Start and unchecks all-events, so the user has to choose an event
        // or all-events again.
        btnStart.Enabled = false;
        // For channel values "2" and "11" the all-events option is disabled, so one event must be
        // picked.
        if (ddlChannels.SelectedValue.Equals("2") || ddlChannels.SelectedValue.Equals("11"))
        {
            chkAll.Enabled = false;
        }
        else
        {
            chkAll.Enabled = true;
        }
        chkAll.Checked = false;
    }
    protected void ddlEvents_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (ddlEvents.SelectedIndex > 0)
        {
            btnStart.Enabled = true;
        }
        else
        {
            btnStart.Enabled = false;
        }
        // Any change of event clears the date, so it must be entered again, and btnStart_Click
        // rejects an empty one.
        DatePicker1.date = "";
    }
    protected void Timer1_Tick(object sender, EventArgs e)
    {
        // Each tick reloads only the jobs grid. The user's selections are left as they are.
        loadJobs();
    }
    protected void CheckBox1_CheckedChanged(object sender, EventArgs e)
    {
        // Checking all-events disables the event list and enables Start only if a real channel is
        // selected. Unchecking it resets the event list to its placeholder and disables Start
        // until an event is chosen again.
        if (chkAll.Checked)
        {
            ddlEvents.Enabled = false;
            if (ddlChannels.SelectedIndex > 0)
                btnStart.Enabled = true;
        }
        else
        {
            ddlEvents.Enabled = true;
            ddlEvents.SelectedIndex = 0;
            btnStart.Enabled = false;
        }
    }
}
