/*
 * Runs a monitoring page for load jobs. It lists job status from an Oracle stored procedure, lets
 * the user pick a job, file type and date, and starts the job. A job runs either as a database job
 * through a stored procedure or through the EvlevexCSLoader library, depending on how the job's
 * row in application_jobs is configured. The job and file-type drop-downs are rebound in sequence:
 * choosing a load type reloads job names, and choosing a job reloads its file types. A timer
 * repeatedly refreshes the grid. The static start flag and the name of loadJobs' caller decide
 * whether that refresh also rewrites the status label and the Start button.
 */
using System;
using System.Data;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.OracleClient;
using EvlevexCSLoader;
using System.Data.SqlClient;
using System.IO;
using System.Drawing;
using System.Diagnostics;
public partial class Business_Monitor : System.Web.UI.Page
{
    /// <summary>
    /// Selects which job names loadJobNames requests. It is an instance field, so it holds "AA"
    /// again on every request until Load_Type sets it.
    /// </summary>
    public string load_type = "AA";
    /// <summary>
    /// Static, so it is held for the application domain rather than per page instance. It stays
    /// false until a database job is started, and until then timer refreshes update only the grid.
    /// </summary>
    public static bool start = false;
    protected void Page_Load(object sender, EventArgs e)
    {
        // Runs on every request, including timer and control postbacks, before any data is loaded.
        SecurityAgent.AuthenticateArchive();
        if (!IsPostBack)
        {
            loadJobs();
            loadJobNames();
            loadFileTypes();
            // The button stays disabled until a file type, the all-files option or the
            // configuration load type makes a start possible.
            btnStart.Enabled = false;
            start = false;
        }
    }

    private void loadJobs()
    {
        OracleConnection dbConn = null;
        try
        {
        string t = Helper.dbConnection();
        dbConn = new OracleConnection(t);
        dbConn.Open();
        OracleCommand dbCommand = new OracleCommand();
        dbCommand.Connection = dbConn;
        dbCommand.CommandType = CommandType.StoredProcedure ;
        dbCommand.CommandText = "APPLICATION_MONITOR.Get_Job_Status";
        dbCommand.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        dbCommand.Parameters.Add("p_job_type", OracleType.VarChar ).Direction = ParameterDirection.Input ;
        dbCommand.Parameters.Add("p_lang", OracleType.VarChar ).Direction = ParameterDirection.Input ;
        dbCommand.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output ;
        dbCommand.Parameters.Add("p_res_type", OracleType.VarChar, 250 ).Direction = ParameterDirection.Output ;
        dbCommand.Parameters.Add("p_res_msg", OracleType.VarChar, 250 ).Direction = ParameterDirection.Output ;
        dbCommand.Parameters.Add("p_output", OracleType.Cursor ).Direction = ParameterDirection.Output ;
        dbCommand.Parameters["p_lang"].Value = "EN";
        // Requires a "uid" value in the session. ToString on a missing entry throws, and the catch
        // below handles that.
        dbCommand.Parameters["p_current_uid"].Value = Session["uid"].ToString();
        dbCommand.Parameters["p_job_type"].Value = "L";
        OracleDataAdapter da = new OracleDataAdapter(dbCommand);
        DataSet ds = new DataSet();
        da.Fill (ds);
        GridView1.DataSource =  ds;
        GridView1.DataBind();
        dbConn.Close();


        StackTrace stackTrace = new StackTrace();
        // Frame 1 is the method that called loadJobs. The label and button are updated only when
        // that caller is Timer1_Tick. A refresh from btnStart_Click therefore keeps the message
        // that method just wrote.
        string root = stackTrace.GetFrame(1).GetMethod().Name;
        string cmp_Str = "Timer1_Tick";

        if (start && root.Contains(cmp_Str))
        {
            // The first row that is STARTED or RUNNING wins and stops the loop. Otherwise every
            // row sets "Job completed" and enables Start. For example, rows COMPLETED, RUNNING end
            // as "Job in Progress..." with Start disabled. An empty result leaves the label and
            // button unchanged.
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                if (dr["Status"].ToString().Equals("STARTED"))
                {
                    lblError.ForeColor = Color.DarkMagenta;
                    lblError.Text = "Job Started";
                    btnStart.Enabled = false;
                    break;
                }
                else if (dr["Status"].ToString().Equals("RUNNING"))
                {
                    lblError.ForeColor = Color.DarkViolet;
                    lblError.Text = "Job in Progress...";
                    btnStart.Enabled = false;
                    break;
                }
                else
                {
                    lblError.ForeColor = Color.DarkGreen;
                    lblError.Text = "Job completed";
                    btnStart.Enabled = true;
                }
            }
        }
        }
        catch (Exception ex)
        {
            // Closes the connection when the failure happens after it was created, for example
            // when Fill or the session lookup throws.
            if (dbConn != null)
                dbConn.Close();
            ExceptionUtility.LogException(ex);
            lblError.Text = "Exception: Please Refer to application Log";
            
        } 

       

    }

    private void loadJobNames()
    {
        string t = Helper.dbConnection();
        OracleConnection dbConn = new OracleConnection(t);
        dbConn.Open();
        OracleCommand dbCommand = new OracleCommand();
        dbCommand.Connection = dbConn;
        dbCommand.CommandType = CommandType.StoredProcedure;
        dbCommand.CommandText = "LOOKUP_GETTER.get_list_jobtype";
        dbCommand.Parameters.Add("p_job_type", OracleType.VarChar).Direction = ParameterDirection.Input;

        dbCommand.Parameters.Add("p_load_type", OracleType.VarChar).Direction = ParameterDirection.Input;

        dbCommand.Parameters.Add("p_jobs", OracleType.Cursor).Direction = ParameterDirection.Output;
        dbCommand.Parameters["p_job_type"].Value = "L";
        // Filters the job list by the load type chosen through the radio buttons: "DLL" for
        // configuration jobs, "AA" otherwise.
        dbCommand.Parameters["p_load_type"].Value = load_type;
        OracleDataAdapter da = new OracleDataAdapter(dbCommand);
        DataSet ds = new DataSet();
        da.Fill(ds);
        ddlJobs.DataSource = ds;
        ddlJobs.DataBind();
        // The placeholder at index 0 means SelectedIndex 0 is "no job selected". btnStart_Click
        // and loadFileTypes rely on this.
        ddlJobs.Items.Insert(0, "------ Job Name ------");
        dbConn.Close();
    }
    private void loadFileTypes()
    {
        ddlFiles.Items.Clear();
        // Queries only for a real job selection. The placeholder is inserted in either case, so
        // the list always has at least one item.
        if (ddlJobs.SelectedIndex > 0)
        {
            string t = Helper.dbConnection();
            OracleConnection dbConn = new OracleConnection(t);
            dbConn.Open();
            OracleCommand dbCommand = new OracleCommand();
            dbCommand.Connection = dbConn;
            dbCommand.CommandType = CommandType.StoredProcedure;
            dbCommand.CommandText = "LOOKUP_GETTER.Get_Job_File_Types";
            dbCommand.Parameters.Add("p_job_name", OracleType.VarChar).Direction  = ParameterDirection.Input ;
            dbCommand.Parameters.Add("p_file_types", OracleType.Cursor ).Direction = ParameterDirection.Output ;
            dbCommand.Parameters["p_job_name"].Value = ddlJobs.SelectedValue  ;
            OracleDataAdapter da = new OracleDataAdapter(dbCommand);
            DataSet ds = new DataSet();
            da.Fill(ds);
            dbConn.Close();
            ddlFiles.DataSource = ds;
            ddlFiles.DataBind();

        }
        // After this insert, a count of 2 means exactly one real file type. Load_File_Type uses
        // that test.
        ddlFiles.Items.Insert(0, "------ File Type ------");
    }

    /// <summary>
    /// Returns true only when the procedure's p_res_code is 0. The error argument receives
    /// p_res_msg in every case, so callers show it only on failure.
    /// </summary>
    private bool startJob(ref string error)
    {
        string t = Helper.dbConnection();
        OracleConnection dbConn = new OracleConnection(t);
        dbConn.Open();
        OracleCommand dbCommand = new OracleCommand();
        dbCommand.Connection = dbConn;
        dbCommand.CommandType = CommandType.StoredProcedure;
        dbCommand.CommandText = "APPLICATION_MONITOR.Start_Load_Job";
        dbCommand.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        dbCommand.Parameters.Add("p_job_name", OracleType.VarChar ).Direction = ParameterDirection.Input;
        dbCommand.Parameters.Add("p_file_date", OracleType.VarChar).Direction = ParameterDirection.Input ;
        dbCommand.Parameters.Add("p_file_type", OracleType.VarChar ).Direction= ParameterDirection.Input;
        dbCommand.Parameters.Add("p_all_files", OracleType.VarChar ).Direction = ParameterDirection.Input;
        dbCommand.Parameters.Add("p_lang", OracleType.VarChar ).Direction= ParameterDirection.Input ;
        dbCommand.Parameters.Add("p_res_code", OracleType.Number ).Direction = ParameterDirection.Output ;
        dbCommand.Parameters.Add("p_res_type", OracleType.VarChar, 250 ).Direction = ParameterDirection.Output ;
        dbCommand.Parameters.Add("p_res_msg", OracleType.VarChar, 250 ).Direction = ParameterDirection.Output ;
        dbCommand.Parameters["p_job_name"].Value = ddlJobs.SelectedValue;
        dbCommand.Parameters["p_file_date"].Value = DatePicker1.date;
        // With all files chosen, the file type is sent as a database null and the all-files flag
        // tells the procedure to load every type.
        if (chkAll.Checked)
        {
            dbCommand.Parameters["p_file_type"].Value = OracleString.Null;
            dbCommand.Parameters["p_all_files"].Value = "Y";
        }
        else
        {
            dbCommand.Parameters["p_file_type"].Value = ddlFiles.SelectedValue;
            dbCommand.Parameters["p_all_files"].Value = "N";
        }
        dbCommand.Parameters["p_lang"].Value = "EN";
        dbCommand.Parameters["p_current_uid"].Value = Session["uid"].ToString();
        dbCommand.ExecuteNonQuery();
        dbConn.Close();
        // Output parameters are read from the command after ExecuteNonQuery. Closing the
        // connection first does not clear them.
        string resCode = dbCommand.Parameters["p_res_code"].Value.ToString();
        error = dbCommand.Parameters["p_res_msg"].Value.ToString();
        if (resCode == "0")
            return true;
        else
            return false;
    }
    /// <summary>
    /// Returns one of three results that callers compare against. It returns the job's "directroy"
    /// value when the first matching row has LOAD_TYPE "DLL", "EXCEPTION" when the query fails
    /// (with the message shown in lblError), and "DBJOB" for every other case, including no
    /// matching row.
    /// </summary>
    public string GetCSName( string job_name)
    {
        DataTable loadsDt = new DataTable();
        try
        {
            string conString = Helper.dbConnection();
            OracleConnection con = new OracleConnection(conString);
            OracleCommand dcmd = new OracleCommand();
            dcmd.CommandText = "select * from application_jobs where job_name = :job_name";
            dcmd.Parameters.AddWithValue("job_name", job_name);
            dcmd.Connection = con;
            OracleDataAdapter loadAdapter = new OracleDataAdapter(dcmd);
            loadAdapter.Fill(loadsDt);
            if (loadsDt.Rows.Count > 0 && (loadsDt.Rows[0]["LOAD_TYPE"] as string) == "DLL")
            {
                return loadsDt.Rows[0]["directroy"] as string;
            }
            else
                return "DBJOB";
        }
        catch (Exception ex)
        {
            lblError.Text = ex.Message;
            return "EXCEPTION";
        }

    }

    protected void btnStart_Click(object sender, EventArgs e)
    {
        ExceptionUtility.LogEvent_Errors(0, "", "btnStart_Click", "Start");
        // Checks run in order: date first, then job. Only the first problem found is reported.
        if (DatePicker1.date.Length == 0)
        {
            lblError.Text = "please enter a date";
        }
        else if (ddlJobs.SelectedIndex == 0)
        {
            lblError.Text = "please select the job";
        }
        else
        {
            ListItem fileType = ddlFiles.SelectedItem;
            string csname = GetCSName(ddlJobs.SelectedValue);

            string soutput = "";
            // GetCSName has already written the error to the label. Returning here skips the grid
            // refresh and the closing "End" log entry.
            if (csname == "EXCEPTION")
                return;
            else if ( csname == "DBJOB")
            {
                // Turns on status reporting for later Timer1_Tick refreshes before the job is even
                // attempted.
                start = true;
                string error = "";
                bool success = startJob(ref error);
                if (success)
                {
                    lblError.ForeColor = Color.DarkGreen;
                    lblError.Text = "Job Started";
                }
                else
                    lblError.Text = error;
            }
            else if (csname.Length > 1)
            {
                try
                {
                    EvlevexCSLoader.EJCSLoader ejSI = new EvlevexCSLoader.EJCSLoader();
                    lblError.ForeColor = Color.DarkGreen;
                    lblError.Text = "Application Running";
                    ExceptionUtility.LogEvent_Errors(0, "", "btnStart_Click", "Before dll Call");
                    // Passes the CSLoader application setting, the chosen date and the job's
                    // directory. The loader's output text replaces the "Application Running"
                    // message.
                    ejSI.Load_CS(System.Configuration.ConfigurationSettings.AppSettings["CSLoader"], DatePicker1.date, csname, out soutput);
                    lblError.Text = soutput;
                    ExceptionUtility.LogEvent_Errors(0, "", "btnStart_Click", "dll Call Response" + soutput);
                }
                catch (Exception ex)
                {
                    ExceptionUtility.LogException(ex);
                    lblError.Text = "Exception: Please Refer to application Log";
                }
            }
            else{
                lblError.Text = "Failed to find relevent job.";
            }

            // Refreshes the grid after any start attempt. Because the caller here is not
            // Timer1_Tick, the label set above is kept.
            loadJobs();
        }
        ExceptionUtility.LogEvent_Errors(0, "", "btnStart_Click", "End");
    }

    public void Load_File_Type()
    {
        // Configuration (DLL) jobs take no file type, so the file-type controls are hidden or
        // disabled instead of loaded.
        if (GetCSName(ddlJobs.SelectedValue) != "DBJOB" || rdtypeConfig.Checked == true)
        {
            LoadAll.Visible = false;
            ddlFiles.Enabled = false;
            return;
        }
        LoadAll.Visible = true;
        ddlFiles.Enabled = true;
        loadFileTypes();
        // Start stays disabled until the user picks a file type or checks all files.
        btnStart.Enabled = false;

        // The placeholder plus one real type gives a count of 2. With only one type, the all-files
        // option adds nothing, so it is disabled.
        if (ddlFiles.Items.Count == 2)  //one file is select one result no need to enable all
        {
            chkAll.Enabled = false;
            ddlFiles.Enabled = true;
           


        }
        else
            chkAll.Enabled = true;

        // Clearing the check keeps it in step with the file list, which was just re-enabled.
        chkAll.Checked = false;
    }

    protected void ddlJobs_SelectedIndexChanged(object sender, EventArgs e)
    {
        Load_File_Type();
        
    }
    protected void rdtypeConfig_CheckedChanged(object sender, EventArgs e)
    {
        // Configuration jobs need no file type, so Start is enabled as soon as this type is
        // picked.
        btnStart.Enabled = true;
        Load_Type();

    }
    protected void rdtypeRegular_CheckedChanged(object sender, EventArgs e)
    {
        Load_Type();
    }
    public void Load_Type()

    {
        // If neither radio button is checked, load_type keeps its "AA" default.
        if (rdtypeConfig.Checked == true)
            load_type = "DLL";
        else if (rdtypeRegular.Checked == true)
            load_type = "AA";
        // Job names must be rebound after load_type is set and before file types are evaluated,
        // because Load_File_Type reads the new job selection.
        loadJobNames();
        Load_File_Type();
    }
    protected void ddlFiles_SelectedIndexChanged(object sender, EventArgs e)
    {
         if (ddlFiles.SelectedIndex > 0)
            btnStart.Enabled = true;
        else
            btnStart.Enabled = false;
        // Clears the date after every file-type change, so the user must enter it again before
        // btnStart_Click accepts the start.
        DatePicker1.date = "";
    }
    protected void Timer1_Tick(object sender, EventArgs e)
    {
        // Being called from this handler is what lets loadJobs update the label and Start button
        // once start is true.
        loadJobs();
    }
    protected void CheckBox1_CheckedChanged(object sender, EventArgs e)
    {
        // Checking all files disables the single-type list and enables Start only when a real job
        // is selected. Unchecking resets the list to its placeholder and disables Start until a
        // type is picked.
        if (chkAll.Checked == true)
        {
            ddlFiles.Enabled = false;

            if (ddlJobs.SelectedIndex > 0)
                btnStart.Enabled = true;
        }
        else
        {
            
            ddlFiles.Enabled = true;
            ddlFiles.SelectedIndex = 0;
            btnStart.Enabled = false;
        }
   
    }
    protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            DataRowView drv = e.Row.DataItem as DataRowView ;
            // Highlights the same two statuses that loadJobs treats as an active job. Every other
            // status gets a transparent background.
            if ( drv["status"].ToString().Equals("RUNNING") || drv["status"].ToString().Equals("STARTED"))
                e.Row.BackColor= Color.LightBlue  ;
            else
                e.Row.BackColor = Color.Transparent ;
        }
    }
}
