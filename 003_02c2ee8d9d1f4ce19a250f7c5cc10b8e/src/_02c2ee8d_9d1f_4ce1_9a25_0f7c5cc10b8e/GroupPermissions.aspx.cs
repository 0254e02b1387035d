/*
 * Lets a user manage which reports a permission group may use inside one chosen reports group,
 * through stored procedures in the REPORTS_PERMISSIONS_OPS Oracle package. On the first request it
 * fills the reports-group drop-down and shows the group name from the GName query value. Picking a
 * reports group loads the permitted-reports grid for it and for the group id in the gid query
 * value. Add opens a panel listing that reports group's reports, and Save assigns the chosen one
 * and reloads the grid. The grid's row commands remove, approve or decline a report and reload the
 * grid on success. Every database helper opens its own connection, passes the session uid and the
 * language EN, and reads the result code from p_res_code.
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

public class ReportsGroupPermissions : System.Web.UI.Page
{
    /// <summary>
    /// Shows the group name taken from the GName query value, HTML-encoded on the first request.
    /// </summary>
    protected Literal LiteralGroupName;
    /// <summary>
    /// Shared message line for "not found" notices, validation text, procedure error messages and
    /// success notices; Page_Load blanks it on each request.
    /// </summary>
    protected Label lbl_error;
    protected DropDownList ddl_reportsGroups;
    protected GridView grd_reports;
    protected Button btn_add;
    protected Panel pnlGrid;
    protected DropDownList ddl_reports;
    protected Button btn_Cancel;
    protected Button btn_save;
    protected Panel pnlControls;

    /// <summary>
    /// Clearing lbl_error first means a message lasts only for the request that set it. The
    /// drop-down fill and the hidden panels happen only on the first request, so postbacks keep the
    /// selection and panel state.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        lbl_error.Text = "";
        if (!IsPostBack)
        {
            loadReportsGroups();
            pnlGrid.Visible = false;
            pnlControls.Visible = false;
            // Encoded so the query value is shown as text rather than parsed as markup.
            LiteralGroupName.Text = HttpUtility.HtmlEncode(Request.QueryString["GName"]);

        }

    }

    /// <summary>
    /// Calls GET_REPORTS_GROUPS_LIST and binds the returned cursor to ddl_reportsGroups. Result
    /// code 10 means no groups: the message is shown and the list is left unbound.
    /// </summary>
    private void loadReportsGroups()
    {
        int result;
        String dbString = Helper.dbConnection();
        OracleConnection dbConnection = new OracleConnection(dbString);
        dbConnection.Open();

        OracleCommand oCommand = new OracleCommand();
        oCommand.Connection = dbConnection;
        oCommand.CommandType = CommandType.StoredProcedure;
        oCommand.CommandText = "REPORTS_PERMISSIONS_OPS.GET_REPORTS_GROUPS_LIST";

        // Parameter names and directions must match the procedure's signature, because the
        // provider binds stored-procedure parameters by name.
        oCommand.Parameters.Add("p_current_uid",OracleType.Number).Direction = ParameterDirection.Input;
        oCommand.Parameters.Add("p_lang",OracleType.VarChar).Direction = ParameterDirection.Input;

        oCommand.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        oCommand.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        oCommand.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        // The Cursor output is what the adapter reads rows from; Fill turns it into the first
        // table of the DataSet.
        oCommand.Parameters.Add("p_output", OracleType.Cursor).Direction = ParameterDirection.Output;


        // Needs a uid in session state; if it is absent, ToString throws before the procedure
        // runs.
        oCommand.Parameters["p_current_uid"].Value = Session["uid"].ToString();
        oCommand.Parameters["p_lang"].Value = "EN";

        OracleDataAdapter oAdaptor = new OracleDataAdapter(oCommand);
        DataSet oDataSet = new DataSet();
        // Fill runs the command, so the output parameters hold values only after this line. That
        // is why p_res_code is read afterwards.
        oAdaptor.Fill(oDataSet);
        dbConnection.Close();

        // Only code 10 is handled; any other code goes on to the bind below.
        result = int.Parse(oCommand.Parameters["p_res_code"].Value.ToString());
        if (result == 10)
        {
            lbl_error.Text = "Sorry, No Reports Groups Found...";
            return;
        }


        // With no DataMember set, binding a DataSet uses its first table.
        ddl_reportsGroups.DataSource = oDataSet;
        ddl_reportsGroups.DataBind();
        // The placeholder sits at index 0, so SelectedIndex 0 means no reports group is chosen;
        // ddl_reportsGroups_SelectedIndexChanged checks for this.
        ddl_reportsGroups.Items.Insert(0, "------ Reports Groups ------");

    }

    /// <summary>
    /// Calls GET_PERMITTED_REPORTS_LIST for the pair of reports group and permission group, and
    /// binds the rows to grd_reports. Every grid refresh in this page goes through here, including
    /// paging and the reloads after each change.
    /// </summary>
    private void loadPremittedReports(int reportGroupId,int groupId)
    {
        int result;
        String dbString = Helper.dbConnection();
        OracleConnection dbConnection = new OracleConnection(dbString);
        dbConnection.Open();

        OracleCommand oCommand = new OracleCommand();
        oCommand.Connection = dbConnection;
        oCommand.CommandType = CommandType.StoredProcedure;
        oCommand.CommandText = "REPORTS_PERMISSIONS_OPS.GET_PERMITTED_REPORTS_LIST";

        oCommand.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        oCommand.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;
        oCommand.Parameters.Add("p_group_id", OracleType.Number).Direction = ParameterDirection.Input;
        oCommand.Parameters.Add("p_reports_group_id", OracleType.Number).Direction = ParameterDirection.Input;

        oCommand.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        oCommand.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        oCommand.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        oCommand.Parameters.Add("p_output", OracleType.Cursor).Direction = ParameterDirection.Output;


        oCommand.Parameters["p_current_uid"].Value = Session["uid"].ToString();
        oCommand.Parameters["p_lang"].Value = "EN";

        oCommand.Parameters["p_group_id"].Value = groupId;
        oCommand.Parameters["p_reports_group_id"].Value = reportGroupId;


        OracleDataAdapter oAdaptor = new OracleDataAdapter(oCommand);
        DataSet oDataSet = new DataSet();
        oAdaptor.Fill(oDataSet);
        dbConnection.Close();

        result = int.Parse(oCommand.Parameters["p_res_code"].Value.ToString());
        if (result == 10)
        {
            lbl_error.Text = "Sorry, No Reports Found...";
            // Binding null empties the grid, so rows from an earlier selection do not stay on
            // screen next to the "not found" message.
            grd_reports.DataSource = null;
            grd_reports.DataBind();
            return;
        }


        grd_reports.DataSource = oDataSet;
        grd_reports.DataBind();

    }

    /// <summary>
    /// Calls GET_REPORTS_LIST for one reports group and fills ddl_reports, the list used by the Add
    /// panel.
    /// </summary>
    private void loadReports(int reportGroupId)
    {
        int result;
        String dbString = Helper.dbConnection();
        OracleConnection dbConnection = new OracleConnection(dbString);
        dbConnection.Open();

        OracleCommand oCommand = new OracleCommand();
        oCommand.Connection = dbConnection;
        oCommand.CommandType = CommandType.StoredProcedure;
        oCommand.CommandText = "REPORTS_PERMISSIONS_OPS.GET_REPORTS_LIST";

        oCommand.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        oCommand.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;
        oCommand.Parameters.Add("p_reports_group_id", OracleType.Number).Direction = ParameterDirection.Input;

        oCommand.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        oCommand.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        oCommand.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        oCommand.Parameters.Add("p_output", OracleType.Cursor).Direction = ParameterDirection.Output;


        oCommand.Parameters["p_current_uid"].Value = Session["uid"].ToString();
        oCommand.Parameters["p_lang"].Value = "EN";
        oCommand.Parameters["p_reports_group_id"].Value = reportGroupId;

        OracleDataAdapter oAdaptor = new OracleDataAdapter(oCommand);
        DataSet oDataSet = new DataSet();
        oAdaptor.Fill(oDataSet);
        dbConnection.Close();

        result = int.Parse(oCommand.Parameters["p_res_code"].Value.ToString());
        if (result == 10)
        {
            lbl_error.Text = "Sorry, No Reports Found...";
            // Clearing leaves ddl_reports with no items, so SelectedIndex becomes -1 and
            // btn_save_Click's "<= 0" check rejects a save.
            ddl_reports.Items.Clear();
            return;
        }


        ddl_reports.DataSource = oDataSet;
        ddl_reports.DataBind();
        // The placeholder at index 0 makes an unchanged selection count as no report chosen.
        ddl_reports.Items.Insert(0, "------ Reports ------");

    }

    /// <summary>
    /// Runs ASSIGN_REPORT_TO_GROUP with ExecuteNonQuery, since it returns no cursor. It returns
    /// true only when p_res_code is "0". The message in p_res_msg is always copied to error, so
    /// callers can show it on failure.
    /// </summary>
    private Boolean assignReportToGroup(int reportId, int reportGroupId, int groupId, int status, ref string error)
    {
        String dbString = Helper.dbConnection();
        OracleConnection dbConnection = new OracleConnection(dbString);
        dbConnection.Open();

        OracleCommand oCommand = new OracleCommand();
        oCommand.Connection = dbConnection;
        oCommand.CommandType = CommandType.StoredProcedure;
        oCommand.CommandText = "REPORTS_PERMISSIONS_OPS.ASSIGN_REPORT_TO_GROUP";

        oCommand.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        oCommand.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;
        oCommand.Parameters.Add("p_group_id", OracleType.Number).Direction = ParameterDirection.Input;
        oCommand.Parameters.Add("p_report_id", OracleType.Number).Direction = ParameterDirection.Input;
        oCommand.Parameters.Add("p_reports_group_id", OracleType.Number).Direction = ParameterDirection.Input;
        oCommand.Parameters.Add("p_status", OracleType.Number).Direction = ParameterDirection.Input;

        oCommand.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        oCommand.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        oCommand.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;


        oCommand.Parameters["p_current_uid"].Value = Session["uid"].ToString();
        oCommand.Parameters["p_lang"].Value = "EN";
        oCommand.Parameters["p_group_id"].Value = groupId;
        oCommand.Parameters["p_reports_group_id"].Value = reportGroupId;

        oCommand.Parameters["p_report_id"].Value = reportId;
        oCommand.Parameters["p_status"].Value = status;

        oCommand.ExecuteNonQuery();
        dbConnection.Close();

        // The numeric output is compared through its string form, so only the exact text "0"
        // counts as success.
        string result = oCommand.Parameters["p_res_code"].Value.ToString();
        error = oCommand.Parameters["p_res_msg"].Value.ToString();
        if (result == "0")
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Runs UNASSIGN_REPORT_FROM_GROUP for a report and permission group; no reports-group id is
    /// passed. It reports success and the message the same way as assignReportToGroup.
    /// </summary>
    private Boolean unassignReportFromGroup(int reportId, int groupId, ref string error)
    {
        String dbString = Helper.dbConnection();
        OracleConnection dbConnection = new OracleConnection(dbString);
        dbConnection.Open();

        OracleCommand oCommand = new OracleCommand();
        oCommand.Connection = dbConnection;
        oCommand.CommandType = CommandType.StoredProcedure;
        oCommand.CommandText = "REPORTS_PERMISSIONS_OPS.UNASSIGN_REPORT_FROM_GROUP";

        oCommand.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        oCommand.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;
        oCommand.Parameters.Add("p_group_id", OracleType.Number).Direction = ParameterDirection.Input;
        oCommand.Parameters.Add("p_report_id", OracleType.Number).Direction = ParameterDirection.Input;

        oCommand.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        oCommand.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        oCommand.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;


        oCommand.Parameters["p_current_uid"].Value = Session["uid"].ToString();
        oCommand.Parameters["p_lang"].Value = "EN";
        oCommand.Parameters["p_group_id"].Value = groupId;
        oCommand.Parameters["p_report_id"].Value = reportId;

        oCommand.ExecuteNonQuery();
        dbConnection.Close();

        string result = oCommand.Parameters["p_res_code"].Value.ToString();
        error = oCommand.Parameters["p_res_msg"].Value.ToString();
        if (result == "0")
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Runs UPDATE_PERMITTED_REPORT_STATUS with the given status. It returns true only for result
    /// code "0", and error always receives p_res_msg.
    /// </summary>
    private Boolean updatePermittedReportStatus(int reportId, int groupId, int status, ref string error)
    {
        String dbString = Helper.dbConnection();
        OracleConnection dbConnection = new OracleConnection(dbString);
        dbConnection.Open();

        OracleCommand oCommand = new OracleCommand();
        oCommand.Connection = dbConnection;
        oCommand.CommandType = CommandType.StoredProcedure;
        oCommand.CommandText = "REPORTS_PERMISSIONS_OPS.UPDATE_PERMITTED_REPORT_STATUS";

        oCommand.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        oCommand.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;
        oCommand.Parameters.Add("p_group_id", OracleType.Number).Direction = ParameterDirection.Input;
        oCommand.Parameters.Add("p_report_id", OracleType.Number).Direction = ParameterDirection.Input;
        oCommand.Parameters.Add("p_status", OracleType.Number).Direction = ParameterDirection.Input;

        oCommand.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        oCommand.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        oCommand.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;


        oCommand.Parameters["p_current_uid"].Value = Session["uid"].ToString();
        oCommand.Parameters["p_lang"].Value = "EN";
        oCommand.Parameters["p_group_id"].Value = groupId;
        oCommand.Parameters["p_report_id"].Value = reportId;

        oCommand.Parameters["p_status"].Value = status;

        oCommand.ExecuteNonQuery();
        dbConnection.Close();

        string result = oCommand.Parameters["p_res_code"].Value.ToString();
        error = oCommand.Parameters["p_res_msg"].Value.ToString();
        if (result == "0")
        {
            return true;
        }

        return false;
    }


    /// <summary>
    /// Index 0 is the placeholder, so choosing it hides the grid instead of querying.
    /// </summary>
    protected void ddl_reportsGroups_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (ddl_reportsGroups.SelectedIndex != 0)
        {
            pnlGrid.Visible = true;
            int reportsGroupId = int.Parse(ddl_reportsGroups.SelectedValue);
            // gid must be present and numeric in the query string, or int.Parse throws.
            int groupId = int.Parse(Request.QueryString["gid"].ToString());
            this.loadPremittedReports(reportsGroupId,groupId);
        }
        else
        {
            pnlGrid.Visible = false;
        }
        
    }
    /// <summary>
    /// PageIndex must be set before reloading so the bind shows the new page. The rows are fetched
    /// again from the database, because no result is kept between requests.
    /// </summary>
    protected void grd_reports_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        grd_reports.PageIndex = e.NewPageIndex;
        int reportsGroupId = int.Parse(ddl_reportsGroups.SelectedValue);
        // Request.Params searches the query string, form, cookies and server variables, so gid is
        // found here even if it is not in the query string.
        int groupId = int.Parse(Request.Params["gid"].ToString());
        this.loadPremittedReports(reportsGroupId,groupId);
    }
    protected void btn_Cancel_Click(object sender, EventArgs e)
    {
        pnlControls.Visible = false;
    }
    /// <summary>
    /// Opens the Add panel and loads ddl_reports with the reports of the reports group currently
    /// selected.
    /// </summary>
    protected void btn_add_Click(object sender, EventArgs e)
    {
        pnlControls.Visible = true;
        int reportGroupId = int.Parse(ddl_reportsGroups.SelectedValue.ToString());
        loadReports(reportGroupId);
    }
    protected void btn_save_Click(object sender, EventArgs e)
    {
        // Handles both the placeholder at index 0 and -1, the value when loadReports cleared the
        // list.
        if (ddl_reports.SelectedIndex <= 0)
        {
            lbl_error.Text = "Please select a report...";
            return;
        }
        int reportId = int.Parse(ddl_reports.SelectedValue.ToString());
        int groupId = int.Parse(Request.QueryString["gid"].ToString());
        int reportGroupId = int.Parse(ddl_reportsGroups.SelectedValue.ToString());
        // New assignments are always sent with status 0.
        int status = 0;

        string error = null;
        Boolean result = assignReportToGroup(reportId, reportGroupId, groupId, status, ref error);
        if (!result)
        {
            lbl_error.Text = error;
            return;
        }

        pnlControls.Visible = false;
        // Reload before setting the success text, because a "not found" result inside
        // loadPremittedReports would write lbl_error too.
        loadPremittedReports(reportGroupId, groupId);
        lbl_error.Text = "The Report Added Successfully";
       

    }
    /// <summary>
    /// Handles the grid's d, approve and decline commands. Each one acts on the row's data key,
    /// shows the outcome in lbl_error and reloads the grid on success.
    /// </summary>
    protected void grd_reports_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        // Other commands, such as the grid's own paging commands, return here. Their
        // CommandArgument is not a row index and would fail the int.Parse below.
        if (!e.CommandName.Equals("d") && !e.CommandName.Equals("approve") && !e.CommandName.Equals("decline"))
        {
            return;
        }
        // CommandArgument is the row's index within the current page, and DataKeys is indexed the
        // same way. For example, row 2 maps to DataKeys[2].
        int index = int.Parse(e.CommandArgument.ToString());
        int reportId = int.Parse(grd_reports.DataKeys[index].Value.ToString());
        int groupId = int.Parse(Request.QueryString["gid"].ToString());
        int reportGroupId = int.Parse(ddl_reportsGroups.SelectedValue);
        string error = null;
        if (e.CommandName.Equals("d"))
        {
            Boolean result = unassignReportFromGroup(reportId, groupId,ref error);
            if (result)
            {

                lbl_error.Text = "The request for deletion is sent Succeffully";
                this.loadPremittedReports(reportGroupId, groupId);
            }
            else
            {
                lbl_error.Text = error;
            }
        }
        else if (e.CommandName.Equals("approve"))
        {
            // Action 1 is sent for approve; the decline branch sends 0.
            Boolean result = approveRejectReport(reportId, groupId, 1,ref error);
            if (result)
            {

                lbl_error.Text = "The report's status is updated Successfully...";
                this.loadPremittedReports(reportGroupId, groupId);
            }
            else
            {
                lbl_error.Text = error;
            }
        }
        else if (e.CommandName.Equals("decline"))
        {
            Boolean result = approveRejectReport(reportId, groupId, 0,ref error);
            if (result)
            {

                lbl_error.Text = "The report's status is updated Successfully...";
                this.loadPremittedReports(reportGroupId, groupId);
            }
            else
            {
                lbl_error.Text = error;
            }
        }
    }

    /// <summary>
    /// Runs APPROVE_DECLINE_REPORT with action 1 for approve or 0 for decline. It returns true only
    /// when p_res_code is "0", and error always receives p_res_msg.
    /// </summary>
    private Boolean approveRejectReport(int reportId, int groupId,int action, ref string error)
    {
        String dbString = Helper.dbConnection();
        OracleConnection dbConnection = new OracleConnection(dbString);
        dbConnection.Open();

        OracleCommand oCommand = new OracleCommand();
        oCommand.Connection = dbConnection;
        oCommand.CommandType = CommandType.StoredProcedure;
        oCommand.CommandText = "REPORTS_PERMISSIONS_OPS.APPROVE_DECLINE_REPORT";

        oCommand.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        oCommand.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;
        oCommand.Parameters.Add("p_group_id", OracleType.Number).Direction = ParameterDirection.Input;
        oCommand.Parameters.Add("p_report_id", OracleType.Number).Direction = ParameterDirection.Input;
        oCommand.Parameters.Add("p_action", OracleType.Number).Direction = ParameterDirection.Input;

        oCommand.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        oCommand.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        oCommand.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;


        oCommand.Parameters["p_current_uid"].Value = Session["uid"].ToString();
        oCommand.Parameters["p_lang"].Value = "EN";
        oCommand.Parameters["p_group_id"].Value = groupId;
        oCommand.Parameters["p_report_id"].Value = reportId;

        oCommand.Parameters["p_action"].Value = action;

        oCommand.ExecuteNonQuery();
        dbConnection.Close();

        string result = oCommand.Parameters["p_res_code"].Value.ToString();
        error = oCommand.Parameters["p_res_msg"].Value.ToString();
        if (result == "0")
        {
            return true;
        }

        return false;
    }

}
