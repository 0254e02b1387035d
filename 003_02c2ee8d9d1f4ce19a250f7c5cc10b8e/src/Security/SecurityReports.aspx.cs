/*
 * Lets a signed-in user pick one of the security reports allowed for their group, fill in that
 * report's parameters and open it in a separate browser window. On the first request it fills the
 * reports list (report group 1, filtered by the user's group) and the groups list from Oracle
 * stored procedures, and hides every parameter table. Choosing a report shows the matching
 * parameter table and enables the execute button. Executing checks the inputs and registers a
 * client script that opens ../Reports/Default.aspx with an rpt code and p1–p4 query values.
 * Session "uid" is read by every database call and by most report URLs.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.DirectoryServices;
using System.Data.OracleClient;

public partial class Security_SecurityReports : System.Web.UI.Page
{

    protected void Page_Load(object sender, EventArgs e)
    {
        // Every later step parses Session["uid"], so a missing session goes to the login page;
        // Response.Redirect ends the response by default, so the code below does not run.
        if (Session["uid"] == null)
        {
            Response.Redirect("../Security/LoginPage.aspx");
        }
        // The group id is used only to filter the reports list on the first request.
        int gid = Helper.getCurrentUserGroup(Int32.Parse(Session["uid"].ToString()));


        // Binding only on the first request stops postbacks from rebinding the dropdowns and
        // resetting the user's choices.
        if (!IsPostBack)
        {

            // The button stays disabled until a real report is chosen.
            btn_execute.Enabled = false;

            this.tbl_rpt_userProfile.Visible = false;
            this.tbl_rpt_userActivities.Visible = false;
            this.tbl_rpt_userViolations.Visible = false;

            loadPremittedReports(1, gid);
            loadGroups();



        }

        // Page_Load runs before the click handler, so clearing here leaves only messages set
        // during the current postback.
        this.lbl_error.Text = "";
    }

    /// <summary>
    /// Runs a stored procedure with the user id, language "EN", the user's group and the report
    /// group, and binds its cursor to ddl_reports. A placeholder is then inserted at index 0, and
    /// the rest of the page treats index 0 as "no report chosen".
    /// </summary>
    private void loadPremittedReports(int reportGroupId, int groupId)
    {


        int resCode;
        String dbStr = Helper.dbConnection();
        OracleConnection OracleCon = new OracleConnection(dbStr);
        OracleCon.Open();
        OracleCommand OracleCmd = new OracleCommand();
        OracleCmd.Connection = OracleCon;
        OracleCmd.CommandType = CommandType.StoredProcedure;
        OracleCmd.CommandText = "REPORTS_PERMISSIONS_OPS.GET_ACTIVE_PERMITTED_REPORTS";
        OracleCmd.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        OracleCmd.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;
        OracleCmd.Parameters.Add("p_group_id", OracleType.Number).Direction = ParameterDirection.Input;
        OracleCmd.Parameters.Add("p_reports_group_id", OracleType.Number).Direction = ParameterDirection.Input;
        // The VarChar outputs get a size of 250 so the provider can hold the returned text.
        OracleCmd.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        OracleCmd.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        OracleCmd.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        OracleCmd.Parameters.Add("p_output", OracleType.Cursor).Direction = ParameterDirection.Output;
        OracleCmd.Parameters["p_current_uid"].Value = Session["uid"].ToString();
        OracleCmd.Parameters["p_lang"].Value = "EN";
        OracleCmd.Parameters["p_group_id"].Value = groupId;
        OracleCmd.Parameters["p_reports_group_id"].Value = reportGroupId;
        OracleDataAdapter OracleDataAdapter = new OracleDataAdapter(OracleCmd);
        DataSet OracleDataSet = new DataSet();
        OracleDataAdapter.Fill(OracleDataSet);

        // Output parameters are read from the command after Close, once Fill has run the
        // procedure.
        OracleCon.Close();

        resCode = Int32.Parse(OracleCmd.Parameters["p_res_code"].Value.ToString());
        // Result code 9 skips the binding and sends the user to the business default page with
        // err=1.
        if (resCode == 9)
        {
            Response.Redirect("../Business/default.aspx?err=1");
            return;
        }

        ddl_reports.DataSource = OracleDataSet;
        ddl_reports.DataBind();
        // Inserting a string gives an item whose text and value are both the placeholder, which
        // matches no report case.
        ddl_reports.Items.Insert(0, "------ Reports ------");
    }


    /// <summary>
    /// Fills the groups dropdown from Get_Sec_Group and adds a placeholder at index 0. Reports 49
    /// and 52 read it.
    /// </summary>
    private void loadGroups()
    {

        String dbStr = Helper.dbConnection();
        OracleConnection OracleCon = new OracleConnection(dbStr);
        OracleCon.Open();
        OracleCommand OracleCmd = new OracleCommand();
        OracleCmd.Connection = OracleCon;
        OracleCmd.CommandType = CommandType.StoredProcedure;
        OracleCmd.CommandText = "SEC_GROUP_MAINTAIN.Get_Sec_Group";


        OracleCmd.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        OracleCmd.Parameters.Add("p_gid", OracleType.Number).Direction = ParameterDirection.Input;
        OracleCmd.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;
        OracleCmd.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        OracleCmd.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        OracleCmd.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        OracleCmd.Parameters.Add("p_output", OracleType.Cursor).Direction = ParameterDirection.Output;

        OracleCmd.Parameters["p_lang"].Value = "EN";
        OracleCmd.Parameters["p_current_uid"].Value = Session["uid"].ToString();
        // OracleNumber.Null sends SQL NULL for the group id instead of a number.
        OracleCmd.Parameters["p_gid"].Value = OracleNumber.Null;
        OracleDataAdapter OracleDataAdapter = new OracleDataAdapter(OracleCmd);
        DataSet OracleDataSet = new DataSet();
        OracleDataAdapter.Fill(OracleDataSet);
        OracleCon.Close();

        ddl_userProfile_userGroup.DataSource = OracleDataSet;
        ddl_userProfile_userGroup.DataBind();
        ddl_userProfile_userGroup.Items.Insert(0, "------ Groups ------");

    }




    protected void ddl_reports_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Updating the visible table before the button state keeps the form in step with the new
        // selection.
        hide();
        if (ddl_reports.SelectedIndex == 0)
        {
            btn_execute.Enabled = false;
        }
        else
        {
            btn_execute.Enabled = true;
        }
    }

    /// <summary>
    /// Hides all three parameter tables, then shows the one for the selected value; the placeholder
    /// or any unlisted value leaves all hidden. For example, "52" shows the same user-profile table
    /// as "49", since both read the groups dropdown.
    /// </summary>
    private void hide()
    {
        tbl_rpt_userProfile.Visible = false;
        tbl_rpt_userActivities.Visible = false;
        tbl_rpt_userViolations.Visible = false;

        switch (ddl_reports.SelectedValue)
        {
            case "49":
                tbl_rpt_userProfile.Visible = true;
                break;
            case "50":
                tbl_rpt_userActivities.Visible = true;
                break;
            case "51":
                tbl_rpt_userViolations.Visible = true;
                break;
            case "52":
                tbl_rpt_userProfile.Visible = true;
                break;
        }
    }

    protected void ddl_userProfile_userGroup_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Index 0 is the placeholder, whose value is not a number, so Int32.Parse would throw on
        // it.
        if (ddl_userProfile_userGroup.SelectedIndex == 0) return;
        int gid = Int32.Parse(ddl_userProfile_userGroup.SelectedValue);
    }



    /// <summary>
    /// Each case checks its inputs, builds a report URL and registers a script under the fixed key
    /// "new window" that opens it in a window named 'Report'. Values go into a single-quoted
    /// JavaScript string, so typed text is passed through JavaScriptStringEncode first.
    /// </summary>
    protected void btn_execute_Click(object sender, EventArgs e)
    {
        String rpt = ddl_reports.SelectedValue;
        switch (rpt)
        {

            // Report 49 needs a group: p1 is the session user id and p2 the selected group id.
            case "49":
                if (ddl_userProfile_userGroup.SelectedIndex == 0)
                {
                    this.lbl_error.Text = "Please select a specific Group and User.";

                }
                else
                {
                    String currentUser = Session["uid"].ToString();
                    String userGroup = ddl_userProfile_userGroup.SelectedValue;
                    ScriptManager.RegisterClientScriptBlock(this, typeof(string), "new window", "window.open('../Reports/Default.aspx?rpt=1049&p1=" + currentUser + "&p2=" + userGroup + "','Report')", true);
                }
                break;
            case "50":
                String userId = txt_userActivities_userId.Text;
                String uaFromDate = dtp_userActivities_fromDate.date;
                String uaToDate = dtp_userActivities_toDate.date;

                // Report 50 requires a user id and both dates; the user id is checked first, so
                // with all three empty only the user id message is shown.
                if (userId.Length == 0)
                {
                    this.lbl_error.Text = "Please enter a valid User ID Value.";
                }
                else if (uaFromDate.Length == 0 || uaToDate.Length == 0)
                {
                    this.lbl_error.Text = "Please Select ALL Dates.";
                }
                else
                {

                    String uId = HttpUtility.JavaScriptStringEncode(userId);
                    String fromDate = HttpUtility.JavaScriptStringEncode(uaFromDate);
                    String toDate = HttpUtility.JavaScriptStringEncode(uaToDate);
                    ScriptManager.RegisterClientScriptBlock(this, typeof(string), "new window", "window.open('../Reports/Default.aspx?rpt=1050&p1=" + uId + "&p2=" + fromDate + "&p3=" + toDate + "','Report')", true);
                }
                break;
            case "51":
                String uvUserId = txt_userViolations_userId.Text;
                String uvFromDate = dtp_userViolations_fromDate.date;
                String uvToDate = dtp_userViolations_toDate.date;
                String loginUser = Session["uid"].ToString();
                // For report 51 every filter is optional; a blank one is sent as the literal text
                // "null". For example, an empty user id with both dates set gives
                // p2=null&p3=<from>&p4=<to>, and p1 is always the logged-in user.
                String f_uvUserId = ""; String f_uvFromDate = ""; String f_uvToDate = "";
                if (uvUserId.Length == 0)
                {
                    f_uvUserId = "null";
                }
                else
                {
                    f_uvUserId = HttpUtility.JavaScriptStringEncode(uvUserId);
                }

                if (uvFromDate.Length == 0)
                {
                    f_uvFromDate = "null";
                }
                else
                {
                    f_uvFromDate = HttpUtility.JavaScriptStringEncode(uvFromDate);
                }

                if (uvToDate.Length == 0)
                {
                    f_uvToDate = "null";
                }
                else
                {
                    f_uvToDate = HttpUtility.JavaScriptStringEncode(uvToDate);
                }

                ScriptManager.RegisterClientScriptBlock(this, typeof(string), "new window", "window.open('../Reports/Default.aspx?rpt=1051&p1=" + loginUser + "&p2=" + f_uvUserId + "&p3=" + f_uvFromDate + "&p4=" + f_uvToDate + "','Report')", true);
                break;
            // Report 52 needs a group like report 49 and also passes the group's display text as
            // p3; the return leaves the handler before any URL is built.
            case "52":
                if (ddl_userProfile_userGroup.SelectedIndex == 0)
                {
                    this.lbl_error.Text = "Please select a specific Group and User.";
                    return;
                }

                String a_loggedUser = Session["uid"].ToString();
                String a_group = ddl_userProfile_userGroup.SelectedValue;
                // The group name comes from the dropdown text, not from a fixed list, so it is
                // encoded before it goes into the script.
                String a_groupName = HttpUtility.JavaScriptStringEncode(ddl_userProfile_userGroup.SelectedItem.Text);
                ScriptManager.RegisterClientScriptBlock(this, typeof(string), "new window", "window.open('../Reports/Default.aspx?rpt=1052&p1=" + a_loggedUser + "&p2=" + a_group + "&p3=" + a_groupName + "','Report')", true);
                break;
        }
    }
}
