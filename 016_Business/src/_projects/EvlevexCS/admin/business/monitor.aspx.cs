/*
 * Monitoring page for revert jobs of job type "D", backed by the APPLICATION_MONITOR and
 * LOOKUP_GETTER packages. The first load fills a status grid, a job-name list, a channel list and
 * an event list. Each list starts with a placeholder item at index 0, which the start handler
 * treats as "nothing chosen". Choosing a channel reloads its events. Starting a job validates the
 * selections and date, calls Start_Revert_Job with the current session user, shows the returned
 * message and reloads the grid. The timer reloads the grid as well.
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

public partial class Business_Monitor : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // Authentication runs before any lookup or job call.
        SecurityAgent.AuthenticateArchive();
        if (!IsPostBack)
        {
            loadJobs();
            loadJobNames();
            loadChannels();
            loadChannelEvents();
        }
        // Click handlers run after Page_Load, so a message they set shows for that response and is
        // cleared on the next request.
        lblError.Text = "";
    }
    private void loadJobs()
    {
        String connInfo = Helper.dbConnection();
        OracleConnection conn = new OracleConnection(connInfo);
        conn.Open();
        OracleCommand objCommand = new OracleCommand();
        objCommand.Connection = conn;
        objCommand.CommandType = CommandType.StoredProcedure;
        objCommand.CommandText = "APPLICATION_MONITOR.Get_Job_Status";
        // Parameter names and order follow the procedure's signature; of the outputs, only the
        // cursor is read here and bound to the grid.
        objCommand.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        objCommand.Parameters.Add("p_job_type", OracleType.VarChar).Direction = ParameterDirection.Input;
        objCommand.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;
        objCommand.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        objCommand.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        objCommand.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        objCommand.Parameters.Add("p_output", OracleType.Cursor).Direction = ParameterDirection.Output;
        objCommand.Parameters["p_lang"].Value = "EN";
        // Session["uid"] must be set, because ToString is called on it directly.
        objCommand.Parameters["p_current_uid"].Value = Session["uid"].ToString();
        // Job type "D" matches the filter used by loadJobNames, so the grid and the job list cover
        // the same jobs.
        objCommand.Parameters["p_job_type"].Value = "D";
        OracleDataAdapter da = new OracleDataAdapter(objCommand);
        DataSet ds = new DataSet();
        // Fill executes the procedure and reads the returned ref cursor into the first table of
        // the DataSet.
        da.Fill(ds);
        GridView1.DataSource = ds;
        GridView1.DataBind();
        conn.Close();
    }
    private void loadJobNames()
    {
        String connInfo = Helper.dbConnection();
        OracleConnection conn = new OracleConnection(connInfo);
        conn.Open();
        OracleCommand objCommand = new OracleCommand();
        objCommand.Connection = conn;
        objCommand.CommandType = CommandType.StoredProcedure;
        objCommand.CommandText = "LOOKUP_GETTER.Get_Job_Names";
        objCommand.Parameters.Add("p_job_type", OracleType.VarChar).Direction = ParameterDirection.Input;
        objCommand.Parameters.Add("p_jobs", OracleType.Cursor).Direction = ParameterDirection.Output;
        objCommand.Parameters["p_job_type"].Value = "D";
        OracleDataAdapter da = new OracleDataAdapter(objCommand);
        DataSet ds = new DataSet();
        da.Fill(ds);
        ddlJobs.DataSource = ds;
        ddlJobs.DataBind();
        // The placeholder is inserted after DataBind so it sits at index 0; btnStart_Click treats
        // index 0 as no job chosen.
        ddlJobs.Items.Insert(0, "------ Job Name ------");
        conn.Close();

    }

    private void loadChannels()
    {
        String connInfo = Helper.dbConnection();
        OracleConnection conn = new OracleConnection(connInfo);
        conn.Open();
        OracleCommand objCommand = new OracleCommand();
        objCommand.Connection = conn;
        objCommand.CommandType = CommandType.StoredProcedure;
        objCommand.CommandText = "LOOKUP_GETTER.Get_Recon_Job_Channels";
        objCommand.Parameters.Add("p_recon_channels", OracleType.Cursor).Direction = ParameterDirection.Output;
        OracleDataAdapter da = new OracleDataAdapter(objCommand);
        DataSet ds = new DataSet();
        da.Fill(ds);
        ddlChannels.DataSource = ds;
        ddlChannels.DataBind();
        // This placeholder at index 0 is what loadChannelEvents and btnStart_Click test against.
        ddlChannels.Items.Insert(0, "------ Channels ------");
        conn.Close();
    }
    private void loadChannelEvents()
    {
        // Clearing first keeps events of a previously chosen channel from staying in the list.
        ddlEvents.Items.Clear();
        // Index 0 is the placeholder, so events are queried only for a real channel; on the first
        // load nothing is selected and the list ends up holding only the placeholder.
        if (ddlChannels.SelectedIndex > 0)
        {
            String connInfo = Helper.dbConnection();
            OracleConnection conn = new OracleConnection(connInfo);
            conn.Open();
            OracleCommand objCommand = new OracleCommand();
            objCommand.Connection = conn;
            objCommand.CommandType = CommandType.StoredProcedure;
            objCommand.CommandText = "LOOKUP_GETTER.Get_Recon_Job_Channel_Events";
            objCommand.Parameters.Add("p_rc_code", OracleType.VarChar).Direction = ParameterDirection.Input;
            objCommand.Parameters.Add("p_recon_events", OracleType.Cursor).Direction = ParameterDirection.Output;
            // The selected channel's value is sent as the channel code that filters the events.
            objCommand.Parameters["p_rc_code"].Value = ddlChannels.SelectedValue;
            OracleDataAdapter da = new OracleDataAdapter(objCommand);
            DataSet ds = new DataSet();
            da.Fill(ds);
            conn.Close();
            ddlEvents.DataSource = ds;
            ddlEvents.DataBind();
        }
        ddlEvents.Items.Insert(0, "------ Events ------");
    }
    /// <summary>
    /// Returns true only when the procedure's result code is "0"; in every case the procedure's
    /// message is written to error for the caller to display.
    /// </summary>
    private Boolean startJob(ref String error)
    {
        String connInfo = Helper.dbConnection();
        OracleConnection conn = new OracleConnection(connInfo);
        conn.Open();
        OracleCommand objCommand = new OracleCommand();
        objCommand.Connection = conn;
        objCommand.CommandType = CommandType.StoredProcedure;
        objCommand.CommandText = "APPLICATION_MONITOR.Start_Revert_Job";
        objCommand.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        objCommand.Parameters.Add("p_job_name", OracleType.VarChar).Direction = ParameterDirection.Input;
        objCommand.Parameters.Add("p_rc_code", OracleType.VarChar).Direction = ParameterDirection.Input;
        objCommand.Parameters.Add("p_re_code", OracleType.VarChar).Direction = ParameterDirection.Input;
        objCommand.Parameters.Add("p_recon_date", OracleType.VarChar).Direction = ParameterDirection.Input;
        objCommand.Parameters.Add("p_all_events", OracleType.VarChar).Direction = ParameterDirection.Input;
        objCommand.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;
        objCommand.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        objCommand.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        objCommand.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        objCommand.Parameters["p_job_name"].Value = ddlJobs.SelectedValue;
        // DatePicker1.date is passed as text, and btnStart_Click has already checked that it is
        // not empty.
        objCommand.Parameters["p_recon_date"].Value = DatePicker1.date;
        objCommand.Parameters["p_rc_code"].Value = ddlChannels.SelectedValue;
        objCommand.Parameters["p_re_code"].Value = ddlEvents.SelectedValue;
        // A null value is sent for the all-events flag, since a single event from ddlEvents is
        // always passed.
        objCommand.Parameters["p_all_events"].Value = OracleString.Null;
        objCommand.Parameters["p_lang"].Value = "EN";
        objCommand.Parameters["p_current_uid"].Value = Session["uid"].ToString();
        objCommand.ExecuteNonQuery();
        conn.Close();
        // Outputs are read after the connection is closed; the values were already placed in the
        // parameters when ExecuteNonQuery returned.
        String resp = objCommand.Parameters["p_res_code"].Value.ToString();
        error = objCommand.Parameters["p_res_msg"].Value.ToString();
        if (resp == "0")
        { return true; }
        else
        { return false; }
    }
    protected void btnStart_Click(object sender, EventArgs e)
    {
        // Each check tests for the placeholder at index 0, so the user is told about the first
        // unselected item in job, channel, event order.
        if (ddlJobs.SelectedIndex == 0) { lblError.Text = "please choose a job"; return; }
        if (ddlChannels.SelectedIndex == 0) { lblError.Text = "please choose a channel"; return; }
        if (ddlEvents.SelectedIndex == 0) { lblError.Text = "please choose an event"; return; }
        if (DatePicker1.date.Length == 0) { lblError.Text = "please enter a date"; return; }
        String error = "";
        Boolean result = startJob(ref  error);
        if (result)
        { lblError.Text = "Job Reverting Began..."; }
        else
        { lblError.Text = error; }
        // The grid is reloaded whether the start succeeded or failed, so it reflects the job
        // status after the attempt.
        loadJobs();
    }
    protected void Timer1_Tick(object sender, EventArgs e)
    {
        loadJobs();
    }
    protected void ddlChannels_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Rebinding resets the event selection to the placeholder, so an event must be chosen
        // again after each channel change.
        loadChannelEvents();
    }
}
