/*
 * An ASP.NET page that lets a user pick a reconciliation channel, then a date, then a file, and
 * shows that file's loading summary with an option to revert it. Each dropdown change fills the
 * next list and hides the later controls and the result panel, so earlier choices drive what later
 * handlers read. Every lookup calls an Oracle stored procedure on a new connection from
 * Helper.dbConnection, and channel IDs 3 and 13 select the master-procedure variants. Search fills
 * the result labels, turns the raw status code into text, and reads the channel's revert flag to
 * decide whether the revert button appears. Revert sends the current selections and the displayed
 * file number back to a stored procedure.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data;
using System.Data.OracleClient;
using DecryptLibrary;

public class Business_FLS : System.Web.UI.Page
{
    /// <summary>
    /// Set only in btnSearch_Click and read right after it. As a plain page field it is not kept
    /// between requests.
    /// </summary>
    public string rflag;

    protected ScriptManager ScriptManager1;
    protected Label lbl_error;
    protected DropDownList ddlChannels;
    protected DropDownList ddlDates;
    protected HtmlTableRow datesrow;
    protected DropDownList ddlFile;
    protected HtmlTableRow filerow;
    protected Button btnSearch;
    protected Button btnRevert;
    protected Label lblstime;
    protected Label lblet;
    protected Label lblstatus;
    protected Label lblRecDate;
    protected Label lblloaded;
    protected Label lblrejected;
    protected Label lbltotal;
    protected Label lblFileNumber;
    protected Panel pnlResult;
    protected UpdatePanel UpdatePanel1;

    protected void Page_Load(object sender, EventArgs e)
    {
        // The channel list is bound only on the first request. Rebinding on a postback would reset
        // the list and lose the chosen channel before the change handlers run.
        if (!IsPostBack)
        {
            loadChannels();
        }
    }

    /// <summary>
    /// Fills ddlChannels from the cursor that Get_Recon_Channels returns, bound through the
    /// DataSet's first table. The change handlers read SelectedValue with int.Parse, so channel
    /// values must be whole numbers.
    /// </summary>
    private void loadChannels()
    {
        string p_connection = Helper.dbConnection();
        OracleConnection conn = new OracleConnection(p_connection);
        conn.Open();

        OracleCommand cmd = new OracleCommand();
        cmd.Connection = conn;
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "LOOKUP_GETTER.Get_Recon_Channels";
        cmd.Parameters.Add("p_recon_channels", OracleType.Cursor).Direction = ParameterDirection.Output;

        OracleDataAdapter adapter = new OracleDataAdapter(cmd);
        DataSet ChannelsDataSet = new DataSet();
        adapter.Fill(ChannelsDataSet);

        ddlChannels.DataSource = ChannelsDataSet;
        ddlChannels.DataBind();

        // Index 0 is a placeholder. Each SelectedIndexChanged handler treats index 0 as "nothing
        // chosen".
        ddlChannels.Items.Insert(0, "------ Channels ------");
        conn.Close();
    }

    private void loadDates(int channelID)
    {
        string p_connection = Helper.dbConnection();
        OracleConnection conn = new OracleConnection(p_connection);
        conn.Open();

        OracleCommand cmd = new OracleCommand();
        cmd.Connection = conn;
        cmd.CommandType = CommandType.StoredProcedure;

        // The same 3-or-13 test appears again in loadFiles and loadResult. All three must agree,
        // or dates, files and summaries would come from different procedure families.
        if (channelID == 3 || channelID == 13) // Master Channel
        {
            cmd.CommandText = "FILE_LOADING_SUMMARY.Get_Master_Dates";
        }
        else
        {
            cmd.CommandText = "FILE_LOADING_SUMMARY.Get_Channel_Dates";
        }

        cmd.Parameters.Add("p_channel", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_dates", OracleType.Cursor).Direction = ParameterDirection.Output;

        cmd.Parameters["p_channel"].Value = channelID;

        OracleDataAdapter adapter = new OracleDataAdapter(cmd);
        DataSet myDataSet = new DataSet();
        adapter.Fill(myDataSet);

        ddlDates.DataSource = myDataSet;
        ddlDates.DataBind();
        conn.Close();

        // The placeholder is added after DataBind because binding clears the existing items, so an
        // earlier insert would be lost.
        ddlDates.Items.Insert(0, "------ Dates ------");
    }

    /// <summary>
    /// The caller passes the date with every dash removed, so a value of the form YYYY-MM-DD
    /// arrives here as YYYYMMDD.
    /// </summary>
    private void loadFiles(int channelID, string date)
    {
        string p_connection = Helper.dbConnection();
        OracleConnection conn = new OracleConnection(p_connection);
        conn.Open();

        OracleCommand cmd = new OracleCommand();
        cmd.Connection = conn;
        cmd.CommandType = CommandType.StoredProcedure;

        if (channelID == 3 || channelID == 13) // Master Channel
        {
            cmd.CommandText = "FILE_LOADING_SUMMARY.Get_Master_Files";
        }
        else
        {
            cmd.CommandText = "FILE_LOADING_SUMMARY.Get_Channel_Files";
        }

        cmd.Parameters.Add("p_channel", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_date", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_files", OracleType.Cursor).Direction = ParameterDirection.Output;

        cmd.Parameters["p_channel"].Value = channelID;
        cmd.Parameters["p_date"].Value = date;

        OracleDataAdapter adapter = new OracleDataAdapter(cmd);
        DataSet myDataSet = new DataSet();
        adapter.Fill(myDataSet);

        ddlFile.DataSource = myDataSet;
        ddlFile.DataBind();
        conn.Close();

        ddlFile.Items.Insert(0, "------ Files ------");
    }

    private void loadResult(int channelID, string fileID)
    {
        string p_connection = Helper.dbConnection();
        OracleConnection conn = new OracleConnection(p_connection);
        conn.Open();

        OracleCommand cmd = new OracleCommand();
        cmd.Connection = conn;
        cmd.CommandType = CommandType.StoredProcedure;

        if (channelID == 3 || channelID == 13) // Master Channel
        {
            cmd.CommandText = "FILE_LOADING_SUMMARY.Get_Master_File_Summary";
        }
        else
        {
            cmd.CommandText = "FILE_LOADING_SUMMARY.Get_Channel_File_Summary";
        }

        cmd.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_file_id", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_output", OracleType.Cursor).Direction = ParameterDirection.Output;

        cmd.Parameters["p_file_id"].Value = fileID;
        cmd.Parameters["p_lang"].Value = "EN";
        // Session["uid"] must be set before this runs. If it is missing, ToString throws a
        // NullReferenceException and the search fails.
        cmd.Parameters["p_current_uid"].Value = Session["uid"].ToString();

        OracleDataAdapter adapter = new OracleDataAdapter(cmd);
        DataSet myDataSet = new DataSet();
        adapter.Fill(myDataSet);
        conn.Close();

        // Output parameters are read after Fill has run the procedure. Their values stay on the
        // command object after the connection is closed.
        string resCode = cmd.Parameters["p_res_code"].Value.ToString();
        // A non-zero result code, a missing table or an empty table shows the procedure's message
        // and hides the panel. After this early return, btnSearch_Click still runs changestatus
        // and the revert-flag lookup.
        if (resCode != "0" || myDataSet.Tables.Count == 0 || myDataSet.Tables[0].Rows.Count == 0)
        {
            lbl_error.Text = cmd.Parameters["p_res_msg"].Value.ToString();
            pnlResult.Visible = false;
            return;
        }

        // Only the first row of the cursor is shown. Any further rows are ignored.
        lblstime.Text = myDataSet.Tables[0].Rows[0]["proc_start_time"].ToString();
        lblet.Text = myDataSet.Tables[0].Rows[0]["proc_end_time"].ToString();
        lblstatus.Text = myDataSet.Tables[0].Rows[0]["processing_status"].ToString();
        lblloaded.Text = myDataSet.Tables[0].Rows[0]["records_loaded"].ToString();
        lblrejected.Text = myDataSet.Tables[0].Rows[0]["records_rejected"].ToString();
        lbltotal.Text = myDataSet.Tables[0].Rows[0]["total_records"].ToString();
        lblRecDate.Text = myDataSet.Tables[0].Rows[0]["record_Date"].ToString();
        lblFileNumber.Text = myDataSet.Tables[0].Rows[0]["file_number"].ToString();
    }

    protected void ddlChannels_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Picking a real channel reloads the dates and hides the file row and both buttons. This
        // keeps stale files from an earlier channel from being searched or reverted.
        if (ddlChannels.SelectedIndex != 0)
        {
            loadDates(int.Parse(ddlChannels.SelectedValue));
            datesrow.Visible = true;
            filerow.Visible = false;
            btnSearch.Visible = false;
            btnRevert.Visible = false;
        }
        else
        {
            datesrow.Visible = false;
            filerow.Visible = false;
            btnSearch.Visible = false;
            btnRevert.Visible = false;
        }
        pnlResult.Visible = false;
    }

    protected void ddlDates_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (ddlDates.SelectedIndex != 0)
        {
            // The dashes are stripped only for this lookup. RevertFile later sends
            // ddlDates.SelectedValue unchanged.
            loadFiles(int.Parse(ddlChannels.SelectedValue), ddlDates.SelectedValue.Replace("-", ""));
            filerow.Visible = true;
            btnSearch.Visible = false;
            btnRevert.Visible = false;
        }
        else
        {
            filerow.Visible = false;
            btnSearch.Visible = false;
            btnRevert.Visible = false;
        }
        pnlResult.Visible = false;
    }

    protected void ddlFile_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (ddlFile.SelectedIndex != 0)
        {
            btnSearch.Visible = true;
        }
        else
        {
            btnSearch.Visible = false;
        }
        pnlResult.Visible = false;
    }

    /// <summary>
    /// The panel is shown first, and loadResult may hide it again on failure. changestatus must run
    /// after loadResult because it reads the raw status code that loadResult writes into lblstatus.
    /// </summary>
    protected void btnSearch_Click(object sender, EventArgs e)
    {
        pnlResult.Visible = true;
        loadResult(int.Parse(ddlChannels.SelectedValue), ddlFile.SelectedValue);
        changestatus();
        // Only an exact "Y" shows the revert button. "N", null and "EXCEPTION" all hide it.
        rflag = GetRevertFlag(ddlChannels.SelectedValue);

        if (rflag == "Y") {
            btnRevert.Visible = true;
        }
        else
        {
        btnRevert.Visible = false;
      }
    }
    /// <summary>
    /// Looks up the channel row by code with a bound parameter. Because the connection is never
    /// opened here, Fill opens and closes it itself.
    /// </summary>
    public string GetRevertFlag(string rc_code)
    {

        DataTable dt = new DataTable();
        try
        {
            string p_connection = Helper.dbConnection();
            OracleConnection conn = new OracleConnection(p_connection);
            OracleCommand cmd = new OracleCommand();
            cmd.CommandText = "select * from recon_channel where rc_code = :rc_code";
            cmd.Parameters.Add("rc_code", OracleType.VarChar).Value = (object)rc_code ?? DBNull.Value;
            cmd.Connection = conn;
            OracleDataAdapter ad = new OracleDataAdapter(cmd);
            ad.Fill(dt);
            if (dt.Rows.Count > 0)
            {
                // The "as string" cast returns null when revert_flag is DBNull or not a string,
                // and btnSearch_Click treats null as "not Y". Only the first matching row is used.
                return dt.Rows[0]["revert_flag"] as string;
            }
            else
            {
                // An unknown channel code counts as not revertible.
                return "N";
            }


        }
        catch (Exception ex)
        {
            // Any failure is logged and its message shown in lbl_error. The sentinel "EXCEPTION"
            // is then returned, which hides the revert button.
            ExceptionUtility.LogException(ex);
            lbl_error.Text = ex.Message;
            return "EXCEPTION";
        }
    }

    /// <summary>
    /// Exceptions thrown by RevertFile, such as a missing session uid or a database error, land in
    /// the catch below and appear in lbl_error instead of the status label.
    /// </summary>
    protected void btnRevert_Click(object sender, EventArgs e)
    {
        try
        {
            string error = "";

            bool flag = RevertFile(ref error);

            if (flag == true)
            {
                // On success, the status label reports the file number that the last search
                // displayed.
                lblstatus.Text = "File " + lblFileNumber.Text + " Reverted Successfully..";
                pnlResult.Visible = false;
            }
            else
            {
                lblstatus.Text = error;
                pnlResult.Visible = true;
            }
        }
        catch (Exception ex)
        {
            lbl_error.Text = ex.Message;
        }
    }

    /// <summary>
    /// Maps the raw processing_status code to display text. "001" becomes "In Process", and any
    /// other text becomes "Completed", including whatever the label still held if loadResult
    /// returned early.
    /// </summary>
    private void changestatus()
    {
        string status = lblstatus.Text;
        if (status.Equals("001"))
        {
            lblstatus.Text = "In Process";
        }
        else
        {
            lblstatus.Text = "Completed";
        }
    }

    /// <summary>
    /// Builds the revert request entirely from the current control state. lblFileNumber is filled
    /// only by a successful search, so a search must come before any revert.
    /// </summary>
    private bool RevertFile(ref string error)
    {
        string p_connection = Helper.dbConnection();
        OracleConnection conn = new OracleConnection(p_connection);
        conn.Open();

        OracleCommand cmd = new OracleCommand();
        cmd.Connection = conn;
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "FILE_LOADING_SUMMARY.Revert_Process";

        cmd.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        // The channel goes out here as VarChar text, while the summary and lookup procedures
        // receive it as a Number.
        cmd.Parameters.Add("p_channel", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_file_date", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_file_id", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_file_number", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;

        cmd.Parameters["p_channel"].Value = ddlChannels.SelectedValue;
        cmd.Parameters["p_file_id"].Value = ddlFile.SelectedValue;
        cmd.Parameters["p_file_number"].Value = lblFileNumber.Text;
        // This date keeps its dashes, unlike the value that loadFiles receives.
        cmd.Parameters["p_file_date"].Value = ddlDates.SelectedValue;
        cmd.Parameters["p_lang"].Value = "EN";
        cmd.Parameters["p_current_uid"].Value = Session["uid"].ToString();

        // ExecuteNonQuery returns only after the procedure has run, so the output parameters are
        // filled before they are read below.
        cmd.ExecuteNonQuery();
        conn.Close();

        string value = cmd.Parameters["p_res_code"].Value.ToString();
        // error receives the procedure's message whether or not the revert succeeded. The method
        // returns true only when the result code text is exactly "0".
        error = cmd.Parameters["p_res_msg"].Value.ToString();

        if (value == "0")
            return true;
        else
            return false;
    }
}
