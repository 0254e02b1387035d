/*
 * Drives a report selection page. On first load it fills the report list and many lookup
 * drop-downs from Oracle stored procedures, opening one connection per call. The value chosen in
 * ddlReports controls two things: hide(), which shows only the input row or table for that report,
 * and btnSearch_Click, which checks those inputs. When they pass, btnSearch_Click registers a
 * client script that opens ../Reports/Default.aspx in a window named Report, with a numeric rpt id
 * and positional p1..pN query values. Channel handlers rebind event lists and switch the search
 * button so it stays off until the required choices are made. A session uid is required on every
 * request and is sent to procedures and in many report URLs.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Data.OracleClient;

public partial class Business_ReconResult : System.Web.UI.Page
{
    /// <summary>
    /// Runs on every request before any control event handler. hide() here therefore already sees
    /// the report restored from the posted form, and the click and selection handlers run after it.
    /// The lookup lists are bound only inside the first-load block, not queried again on postbacks.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        // With no uid in session the user is sent to the login page. Response.Redirect with a
        // single argument ends the response, so the int.Parse below is not reached in that case.
        if (Session["uid"] == null)
        {
            Response.Redirect("../Security/LoginPage.aspx");
        }
        // The group id is worked out on every request, but only the first-load report list uses
        // it.
        int gid = Helper.getCurrentUserGroup(int.Parse(Session["uid"].ToString()));
        if (!IsPostBack)
        {
            // The report group id 2 and the user's group id go to the permission procedure
            // together with the session uid. They decide which entries ddlReports offers.
            loadPremittedReports(2, gid);
            loadChannels();
            loadChannels18();
            loadStatus18();
            loadStatus();
            // The search button starts disabled. ddlReports_SelectedIndexChanged and the channel
            // and event handlers turn it on once the needed selections exist.
            btnSearch.Enabled = false;
            loadEvents();
            loadSpanEvents();
            loadJobNames();
            loadEventsActive();
            loadATMTypes();
            loadVendorList();
            // loadSpanEvents runs a second time here and rebinds ddlEvents17 with the same
            // procedure result.
            loadSpanEvents();
            loadClaimType18();
            loadClaimStatus();
            loadClaimTypes();
            // These handlers are called directly so dependent controls start in the state that
            // matches each list's first bound item. For ddlChannels18 this sets rowOrigin
            // visibility before any user choice.
            ddlChannels18_SelectedIndexChanged(sender, e);
            ddlType20_SelectedIndexChanged(sender, e);
            Textproduct.Visible = false;
            // The transaction type list stays disabled until ddlChannels_SelectedIndexChanged sees
            // a channel other than 6.
            ddl_reconTranType.Enabled = false;

            // The events list for report 41 stays disabled until
            // ddl_contraMatched_channels_SelectedIndexChanged binds it for a chosen channel.
            ddl_contraMatched_events.Enabled = false;

            loadEvents_SamaCoreAmountRpt(); // Loads only events of switch channel
        }
        // Cleared on every request, so a validation message set by btnSearch_Click shows only on
        // the postback that produced it. Click handlers run after Page_Load and write it again
        // when needed.
        lblError.Text = "";
        // Re-applied on each request so only the selected report's inputs are visible.
        // ddlReports_SelectedIndexChanged calls it again after a report change.
        hide();
    }

    /// <summary>
    /// Fills ddlReports with the reports the permission procedure returns for the session user. It
    /// passes the language EN, the group id and the report group id, then reads three result
    /// outputs and a cursor. Only the result code is inspected; the type and message outputs are
    /// declared but not read here.
    /// </summary>
    private void loadPremittedReports(int reportGroupId, int groupId)
    {
        int resCode;
        string dbConn = Helper.dbConnection();
        OracleConnection conn = new OracleConnection(dbConn);
        conn.Open();
        OracleCommand comm = new OracleCommand();
        comm.Connection = conn;
        comm.CommandType = CommandType.StoredProcedure;
        comm.CommandText = "REPORTS_PERMISSIONS_OPS.GET_ACTIVE_PERMITTED_REPORTS";

        comm.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        comm.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;
        comm.Parameters.Add("p_group_id", OracleType.Number).Direction = ParameterDirection.Input;
        comm.Parameters.Add("p_reports_group_id", OracleType.Number).Direction = ParameterDirection.Input;
        comm.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        comm.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        comm.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        comm.Parameters.Add("p_output", OracleType.Cursor).Direction = ParameterDirection.Output;
        // The uid is passed as a string into a Number parameter, so the provider converts it. A
        // non-numeric session value would fail at Fill.
        comm.Parameters["p_current_uid"].Value = Session["uid"].ToString();
        comm.Parameters["p_lang"].Value = "EN";
        comm.Parameters["p_group_id"].Value = groupId;
        comm.Parameters["p_reports_group_id"].Value = reportGroupId;

        OracleDataAdapter da = new OracleDataAdapter(comm);
        DataSet ds = new DataSet();
        da.Fill(ds);
        conn.Close();
        // Output parameter values exist only after Fill has executed the procedure. The parse
        // assumes the procedure always sets a numeric result code.
        resCode = int.Parse(comm.Parameters["p_res_code"].Value.ToString());

        // Result code 9 sends the user to default.aspx with err=1, and the report list is left
        // unbound.
        if (resCode == 9)
        {
            Response.Redirect("../Business/default.aspx?err=1");
            return;

        }
        ddlReports.DataSource = ds;
        ddlReports.DataBind();
        // Items.Insert with a string makes an item whose value equals its text. While this
        // placeholder is selected, SelectedValue matches none of the report ids tested in
        // btnSearch_Click or hide(), so no inputs show and the click does nothing.
        ddlReports.Items.Insert(0, "------ Reports ------");

	
    }
    /// <summary>
    /// Binds a single channel cursor result to four lists. Each list keeps its own Items copy, so a
    /// placeholder inserted into one does not shift the indexes of another. Some of the lists get a
    /// placeholder and one does not.
    /// </summary>
    private void loadChannels()
    {

        string dbConn = Helper.dbConnection();
        OracleConnection conn = new OracleConnection(dbConn);
        conn.Open();
        OracleCommand comm = new OracleCommand();
        comm.Connection = conn;
        comm.CommandType = CommandType.StoredProcedure;
        comm.CommandText = "LOOKUP_GETTER.get_recon_job_channels_rpt";
        comm.Parameters.Add("p_recon_channels", OracleType.Cursor).Direction = ParameterDirection.Output;

        OracleDataAdapter da = new OracleDataAdapter(comm);
        DataSet ds = new DataSet();
        da.Fill(ds);

        ddlChannels.DataSource = ds;
        ddlChannels.DataBind();

        DropDownList1.DataSource = ds;
        DropDownList1.DataBind();
        // The list is fixed to the item with value 6 and disabled, so report 5 always sends that
        // channel. A cursor without an item valued 6 would make this assignment throw.
        DropDownList1.SelectedValue = "6";
        DropDownList1.Enabled = false;

        ddl_contraMatched_channels.DataSource = ds;
        ddl_contraMatched_channels.DataBind();
        // The channel handlers for reports 41 and 43 treat index 0 as "no channel". They depend on
        // this placeholder being the first item.
        ddl_contraMatched_channels.Items.Insert(0, "------ Channels ------");

        ddl_reconSummary_channels.DataSource = ds;
        ddl_reconSummary_channels.DataBind();
        ddl_reconSummary_channels.Items.Insert(0, "------ Channels ------");

        // The placeholder for ddlChannels is inserted after binding.
        // ddlChannels_SelectedIndexChanged and btnSearch_Click treat index 0 as "nothing chosen".
        ddlChannels.Items.Insert(0, "------ Channels ------");
        conn.Close();
    }

    /// <summary>
    /// Returns the event rows for one channel code from Get_Recon_Channel_Events. It differs from
    /// loadChannelEvents only in the procedure it calls. The callers that use it are ddlEvents and
    /// the report 43 event list; the DataSet is returned unbound so each caller adds its own
    /// placeholder.
    /// </summary>
    private DataSet loadChannelEvents_IncludeCommerce(String selectedChannelId)
    {
        string dbConn = Helper.dbConnection();
        OracleConnection conn = new OracleConnection(dbConn);
        conn.Open();
        OracleCommand comm = new OracleCommand();
        comm.Connection = conn;
        comm.CommandType = CommandType.StoredProcedure;
        comm.CommandText = "LOOKUP_GETTER.Get_Recon_Channel_Events";
        comm.Parameters.Add("p_rc_code", OracleType.VarChar).Direction = ParameterDirection.Input;
        comm.Parameters.Add("p_recon_events", OracleType.Cursor).Direction = ParameterDirection.Output;
        comm.Parameters["p_rc_code"].Value = selectedChannelId;

        OracleDataAdapter da = new OracleDataAdapter(comm);
        DataSet ds = new DataSet();
        da.Fill(ds);


        conn.Close();
        return (ds);
    }
 
    /// <summary>
    /// Returns the event rows for one channel code from Get_Recon_Job_Channel_Events. It is used
    /// for the report 41 event list and, with the fixed code 6, for the report 44 event list.
    /// </summary>
    private DataSet loadChannelEvents(String selectedChannelId)
    {
        string dbConn = Helper.dbConnection();
        OracleConnection conn = new OracleConnection(dbConn);
        conn.Open();
        OracleCommand comm = new OracleCommand();
        comm.Connection = conn;
        comm.CommandType = CommandType.StoredProcedure;
        comm.CommandText = "LOOKUP_GETTER.Get_Recon_Job_Channel_Events";
        comm.Parameters.Add("p_rc_code", OracleType.VarChar).Direction = ParameterDirection.Input;
        comm.Parameters.Add("p_recon_events", OracleType.Cursor).Direction = ParameterDirection.Output;
        comm.Parameters["p_rc_code"].Value = selectedChannelId;

        OracleDataAdapter da = new OracleDataAdapter(comm);
        DataSet ds = new DataSet();
        da.Fill(ds);


        conn.Close();
        return (ds);
    }

    /// <summary>
    /// Binds DropDownList2 with no placeholder, so its first event row is preselected.
    /// </summary>
    private void loadEvents()
    {

        string dbConn = Helper.dbConnection();
        OracleConnection conn = new OracleConnection(dbConn);
        conn.Open();
        OracleCommand comm = new OracleCommand();
        comm.Connection = conn;
        comm.CommandType = CommandType.StoredProcedure;
        comm.CommandText = "LOOKUP_GETTER.Get_Recon_Events_FENNERIO_ATM";
        comm.Parameters.Add("p_recon_events", OracleType.Cursor).Direction = ParameterDirection.Output;

        OracleDataAdapter da = new OracleDataAdapter(comm);
        DataSet ds = new DataSet();
        da.Fill(ds);

        conn.Close();

        DropDownList2.DataSource = ds;
        DropDownList2.DataBind();
    }
    /// <summary>
    /// Fills the event list read by report 16; with no placeholder, the first row is always a real
    /// event.
    /// </summary>
    private void loadSpanEvents()
    {
        string dbConn = Helper.dbConnection();
        OracleConnection conn = new OracleConnection(dbConn);
        conn.Open();
        OracleCommand comm = new OracleCommand();
        comm.Connection = conn;
        comm.CommandType = CommandType.StoredProcedure;
        comm.CommandText = "LOOKUP_GETTER.Get_Span_Events";
        comm.Parameters.Add("p_output", OracleType.Cursor).Direction = ParameterDirection.Output;

        OracleDataAdapter da = new OracleDataAdapter(comm);
        DataSet ds = new DataSet();
        da.Fill(ds);

        conn.Close();

        ddlEvents17.DataSource = ds;
        ddlEvents17.DataBind();
    }
    /// <summary>
    /// One cursor result feeds the event lists of report 14 and report 81. Neither gets a
    /// placeholder, so each sends a real event id by default.
    /// </summary>
    private void loadEventsActive()
    {

        string dbConn = Helper.dbConnection();
        OracleConnection conn = new OracleConnection(dbConn);
        conn.Open();
        OracleCommand comm = new OracleCommand();
        comm.Connection = conn;
        comm.CommandType = CommandType.StoredProcedure;
        comm.CommandText = "non_match_tran_reports.Get_Recon_Events_Active";
        comm.Parameters.Add("p_recon_events", OracleType.Cursor).Direction = ParameterDirection.Output;

        OracleDataAdapter da = new OracleDataAdapter(comm);
        DataSet ds = new DataSet();
        da.Fill(ds);

        ddlEvents15.DataSource = ds;
        ddlEvents15.DataBind();

        ddlEvent_tranDetailRpt.DataSource = ds;
        ddlEvent_tranDetailRpt.DataBind();
        conn.Close();
     }

    /// <summary>
    /// Fills the record status list for report 2. Its "All Status" placeholder at index 0 makes
    /// btnSearch_Click send an empty status.
    /// </summary>
    private void loadStatus()
    {

        string dbConn = Helper.dbConnection();
        OracleConnection conn = new OracleConnection(dbConn);
        conn.Open();
        OracleCommand comm = new OracleCommand();
        comm.Connection = conn;
        comm.CommandType = CommandType.StoredProcedure;
        comm.CommandText = "LOOKUP_GETTER.get_repl_status";
        comm.Parameters.Add("p_status", OracleType.Cursor).Direction = ParameterDirection.Output;

        OracleDataAdapter da = new OracleDataAdapter(comm);
        DataSet ds = new DataSet();
        da.Fill(ds);

        ddlRecordStatus.DataSource = ds;
        ddlRecordStatus.DataBind();
        ddlRecordStatus.Items.Insert(0, "------ All Status ------");

        conn.Close();

    }

    /// <summary>
    /// Requests only job names of type L for the report 11 job list.
    /// </summary>
    private void loadJobNames()
    {
        string dbConn = Helper.dbConnection();
        OracleConnection conn = new OracleConnection(dbConn);
        conn.Open();
        OracleCommand comm = new OracleCommand();
        comm.Connection = conn;
        comm.CommandType = CommandType.StoredProcedure;
        comm.CommandText = "LOOKUP_GETTER.Get_Job_Names";
        comm.Parameters.Add("p_job_type", OracleType.VarChar).Direction = ParameterDirection.Input;
        comm.Parameters.Add("p_jobs", OracleType.Cursor).Direction = ParameterDirection.Output;
        comm.Parameters["p_job_type"].Value = "L";
        OracleDataAdapter da = new OracleDataAdapter(comm);
        DataSet ds = new DataSet();
        da.Fill(ds);
        ddljobName12.DataSource = ds;
        ddljobName12.DataBind();

        conn.Close();

    }

    /// <summary>
    /// Loads ATM types in English for report 12. No placeholder is added, so a type is always sent.
    /// </summary>
    private void loadATMTypes()
    {
        string dbConn = Helper.dbConnection();
        OracleConnection conn = new OracleConnection(dbConn);
        conn.Open();
        OracleCommand comm = new OracleCommand();
        comm.Connection = conn;
        comm.CommandType = CommandType.StoredProcedure;
        comm.CommandText = "LOOKUP_GETTER.Get_ATM_BAL_Types";
        comm.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;
        comm.Parameters.Add("p_types", OracleType.Cursor).Direction = ParameterDirection.Output;
        comm.Parameters["p_lang"].Value = "EN";
        OracleDataAdapter da = new OracleDataAdapter(comm);
        DataSet ds = new DataSet();
        da.Fill(ds);
        ddlATMType13.DataSource = ds;
        ddlATMType13.DataBind();

        conn.Close();
    }

    /// <summary>
    /// Fills the claim type list for report 56. btnSearch_Click maps the codes 001 to 005 from this
    /// list to single letters, and the placeholder at index 0 to 0.
    /// </summary>
    private void loadClaimTypes()
    {
        string dbConn = Helper.dbConnection();
        OracleConnection conn = new OracleConnection(dbConn);
        conn.Open();
        OracleCommand comm = new OracleCommand();
        comm.Connection = conn;
        comm.CommandType = CommandType.StoredProcedure;
        comm.CommandText = "poslookup_getter.get_claimchannel";
        comm.Parameters.Add("p_output", OracleType.Cursor).Direction = ParameterDirection.Output;
        OracleDataAdapter da = new OracleDataAdapter(comm);
        DataSet ds = new DataSet();
        da.Fill(ds);
        ddlCLaimType.DataSource = ds;
        ddlCLaimType.DataBind();
        ddlCLaimType.Items.Insert(0, "------ All ------");

        conn.Close();
    }

    /// <summary>
    /// The status cursor is returned through an output parameter named p_claim_id. It fills the
    /// status list for report 56, where index 0 ("All") is sent as 0.
    /// </summary>
    private void loadClaimStatus()
    {
        string dbConn = Helper.dbConnection();
        OracleConnection conn = new OracleConnection(dbConn);
        conn.Open();
        OracleCommand comm = new OracleCommand();
        comm.Connection = conn;
        comm.CommandType = CommandType.StoredProcedure;
        comm.CommandText = "poslookup_getter.get_claim_status";
        comm.Parameters.Add("p_claim_id", OracleType.Cursor).Direction = ParameterDirection.Output;

        OracleDataAdapter da = new OracleDataAdapter(comm);
        DataSet ds = new DataSet();
        da.Fill(ds);
        ddlClaimStatus_1.DataSource = ds;
        ddlClaimStatus_1.DataBind();
        ddlClaimStatus_1.Items.Insert(0, "------ All ------");

        conn.Close();
    }

    private void loadVendorList()
    {
        string dbConn = Helper.dbConnection();
        OracleConnection conn = new OracleConnection(dbConn);
        conn.Open();
        OracleCommand comm = new OracleCommand();
        comm.Connection = conn;
        comm.CommandType = CommandType.StoredProcedure;
        comm.CommandText = "poslookup_getter.Get_Vendors_List";
        comm.Parameters.Add("p_output", OracleType.Cursor).Direction = ParameterDirection.Output;
        OracleDataAdapter da = new OracleDataAdapter(comm);
        DataSet ds = new DataSet();
        da.Fill(ds);
        conn.Close();
    }

    /// <summary>
    /// Claim channels for report 17 are bound with no placeholder.
    /// ddlChannels18_SelectedIndexChanged shows rowOrigin only when the value is 003.
    /// </summary>
    private void loadChannels18()
    {

        string dbConn = Helper.dbConnection();
        OracleConnection conn = new OracleConnection(dbConn);
        conn.Open();
        OracleCommand comm = new OracleCommand();
        comm.Connection = conn;
        comm.CommandType = CommandType.StoredProcedure;
        comm.CommandText = "poslookup_getter.get_claimchanneltype";
        comm.Parameters.Add("p_output", OracleType.Cursor).Direction = ParameterDirection.Output;
        OracleDataAdapter da = new OracleDataAdapter(comm);
        DataSet ds = new DataSet();
        da.Fill(ds);

        ddlChannels18.DataSource = ds;
        ddlChannels18.DataBind();
        conn.Close();
    }

    /// <summary>
    /// Fills the claim status list for report 17; both its value and its display text go into the
    /// report URL.
    /// </summary>
    private void loadStatus18()
    {

        string dbConn = Helper.dbConnection();
        OracleConnection conn = new OracleConnection(dbConn);
        conn.Open();
        OracleCommand comm = new OracleCommand();
        comm.Connection = conn;
        comm.CommandType = CommandType.StoredProcedure;
        comm.CommandText = "poslookup_getter.rprt_grpclaimstatus";
        comm.Parameters.Add("p_output", OracleType.Cursor).Direction = ParameterDirection.Output;
        OracleDataAdapter da = new OracleDataAdapter(comm);
        DataSet ds = new DataSet();
        da.Fill(ds);

        ddlStatus18.DataSource = ds;
        ddlStatus18.DataBind();
        conn.Close();
    }

    /// <summary>
    /// Fetches claim types for product 1 into the report 17 list. The placeholder at index 0
    /// becomes an empty claim type in the URL.
    /// </summary>
    private void loadClaimType18()
    {
        string dbConn = Helper.dbConnection();
        OracleConnection conn = new OracleConnection(dbConn);
        conn.Open();
        OracleCommand comm = new OracleCommand();
        comm.Connection = conn;
        comm.CommandType = CommandType.StoredProcedure;
        comm.CommandText = "poslookup_getter.get_claimtype";
        comm.Parameters.Add("p_product", OracleType.Number).Direction = ParameterDirection.Input;
        comm.Parameters.Add("p_output", OracleType.Cursor).Direction = ParameterDirection.Output;

        comm.Parameters["p_product"].Value = "1";

        OracleDataAdapter da = new OracleDataAdapter(comm);
        DataSet ds = new DataSet();
        da.Fill(ds);
        ddlClaimType18.DataSource = ds;
        ddlClaimType18.DataBind();
        ddlClaimType18.Items.Insert(0, "------ All ------");

        conn.Close();
    }
    
    private void loadFileNames()
    {
    }
    /// <summary>
    /// Rebinds the report 1 event list for the newly chosen channel. It disables search until an
    /// event is picked, and enables the transaction type list except for channel 6. Choosing the
    /// placeholder (index 0) changes nothing, so the previous events and button state remain.
    /// </summary>
    protected void ddlChannels_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (ddlChannels.SelectedIndex != 0)
        {
            // The placeholder is excluded above, so the selected value is a channel code that is
            // expected to be numeric; a non-numeric code would throw here.
            int rc = int.Parse(ddlChannels.SelectedValue.ToString());
            // Clearing before binding drops the previous channel's events and the old placeholder,
            // so exactly one placeholder sits at index 0 afterwards.
            ddlEvents.Items.Clear();


            if (ddlChannels.SelectedIndex > 0)
            {

                ddlEvents.DataSource = loadChannelEvents_IncludeCommerce(rc.ToString());
                ddlEvents.DataBind();
                ddlEvents.Items.Insert(0, "-----Select Event-----");
            }
            btnSearch.Enabled = false;

            if (rc == 6)
                ddl_reconTranType.Enabled = false;
            else
                ddl_reconTranType.Enabled = true;
 
        }
    }

    /// <summary>
    /// Sets the report 1 radio button tooltips to describe which side each comparison covers, and
    /// shows the Channel_6 block only for channel 6. Inside channel 6, events other than 44 and 45
    /// keep whatever tooltips were set before. Search is enabled only when a real event (index
    /// above 0) is selected.
    /// </summary>
    protected void ddlEvents_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (ddlChannels.SelectedValue == "6")
        {

            Channel_6.Visible = true;
            if (ddlEvents.SelectedValue == "44")
            {

                rdRecon.ToolTip = "Exist in A12 Not in Switch C6E 002";
                rdTxn.ToolTip = "Exist in Switch C6E 002 Not in A12";
            }
            else if (ddlEvents.SelectedValue == "45")
            {
                rdRecon.ToolTip = "Exist in A12 Not in Virgin Txn 003";
                rdTxn.ToolTip = "Exist in Virgin Txn 003 Not in A12";
            }
        }
        else
        {
            Channel_6.Visible = false;
            rdRecon.ToolTip = "Exist in Master Not in Switch";
            rdTxn.ToolTip = "Exist in Switch Not in Master";
 

        }
        if (ddlEvents.SelectedIndex > 0)
        {
            btnSearch.Enabled = true;
        }
        else
        {
            btnSearch.Enabled = false;
        }
    }
    /// <summary>
    /// Handles the search click. There is one block per report id, keyed on
    /// ddlReports.SelectedValue, and since only one value is selected at most one block acts. A
    /// block either writes a message to lblError, or registers a script that opens the report
    /// window with query values built from its inputs. Every registration uses the same type and
    /// key, and only the selected report's block registers one.
    /// </summary>
    protected void btnSearch_Click(object sender, EventArgs e)
    {

        if (ddlReports.SelectedValue.Equals("1"))
        {
            // Index 0 in either list is the placeholder, so both must hold real selections before
            // dates are checked.
            if (ddlChannels.SelectedIndex != 0 && ddlEvents.SelectedIndex != 0)
            {
                if (dtpFromDateReconResult.date.Length == 0 || dtpToDateReconResult.date.Length == 0)
                {
                    lblError.Text = "please enter a date";
                }
                else
                {
                    // Helper.convertDate is expected to return dd-MM-yyyy text. Any other shape
                    // makes ParseExact throw rather than show a message.
                    DateTime start = Convert.ToDateTime(DateTime.ParseExact(Helper.convertDate(dtpFromDateReconResult.date), "dd-MM-yyyy", System.Globalization.CultureInfo.InvariantCulture));
                    DateTime end = Convert.ToDateTime(DateTime.ParseExact(Helper.convertDate(dtpToDateReconResult.date), "dd-MM-yyyy", System.Globalization.CultureInfo.InvariantCulture));
                    TimeSpan dif = end - start;
                    double days = dif.TotalDays;
                    // Spans of 0, 1 or 2 days pass; for example 01-03-2024 to 03-03-2024 gives 2.0
                    // and is accepted, while to 04-03-2024 gives 3.0 and shows the error. An end
                    // date before the start gives a negative span, which also passes this test.
                    if (days < 3)
                    {

                        string rc = ddlChannels.SelectedValue;
                        string ev = ddlEvents.SelectedValue;
                        string sd = dtpFromDateReconResult.date;
                        string ed = dtpToDateReconResult.date;
                        // The selected value is sent even when the list is disabled for channel 6;
                        // the list keeps its last selection in that case.
                        string transType = ddl_reconTranType.SelectedValue.ToString();
                        string rcName = ddlChannels.SelectedItem.Text;
                        string eventName = ddlEvents.SelectedItem.Text;

                        // The three radio buttons pick the report. Reconciliation results and
                        // master-matched transactions share rpt 1 (1015 for channel 6) and differ
                        // only in p8, 2 versus 1. The remaining option uses rpt 2 (1016 for
                        // channel 6) and sends no p8. If none is checked, no window opens and no
                        // message is shown.
                        if (rdRecon.Checked)
                        {
                            //Reconciliation results
                            int rpt2 = 2;
                            // Channel 6 reports go to separate rpt ids with the same parameters.
                            // The raw dates from the pickers are sent, not the parsed DateTime
                            // values.
                            if (rc == "6")
                            {
                                ScriptManager.RegisterClientScriptBlock(this, typeof(string), "new window", "window.open('../Reports/Default.aspx?rpt=1015" + "&p1=" + rc + "&p2=" + ev + "&p3=" + sd + "&p4=" + transType + "&p5=" + rcName + "&p6=" + eventName + "&p7=" + ed + "&p8=" + rpt2 + "','Report')", true);

                            }
                            else
                            {
                                ScriptManager.RegisterClientScriptBlock(this, typeof(string), "new window", "window.open('../Reports/Default.aspx?rpt=1" + "&p1=" + rc + "&p2=" + ev + "&p3=" + sd + "&p4=" + transType + "&p5=" + rcName + "&p6=" + eventName + "&p7=" + ed + "&p8=" + rpt2 + "','Report')", true);

                            }
                        }
                        //Transactions not in Recon Files
                        else if (rdTxn.Checked)
                        {
                            if (rc == "6")
                            {
                                ScriptManager.RegisterClientScriptBlock(this, typeof(string), "new window", "window.open('../Reports/Default.aspx?rpt=1016" + "&p1=" + rc + "&p2=" + ev + "&p3=" + sd + "&p4=" + transType + "&p5=" + rcName + "&p6=" + eventName + "&p7=" + ed + "','Report')", true);
                            }
                            else
                            {
                                ScriptManager.RegisterClientScriptBlock(this, typeof(string), "new window", "window.open('../Reports/Default.aspx?rpt=2" + "&p1=" + rc + "&p2=" + ev + "&p3=" + sd + "&p4=" + transType + "&p5=" + rcName + "&p6=" + eventName + "&p7=" + ed + "','Report')", true);

                            }
                        }
                        //Transaction Matched by Master
                        else if (rdMTxn.Checked)
                        {
                            int rpt2 = 1;
                            if (rc == "6")
                            {
                                ScriptManager.RegisterClientScriptBlock(this, typeof(string), "new window", "window.open('../Reports/Default.aspx?rpt=1015" + "&p1=" + rc + "&p2=" + ev + "&p3=" + sd + "&p4=" + transType + "&p5=" + rcName + "&p6=" + eventName + "&p7=" + ed + "&p8=" + rpt2 + "','Report')", true);

                            }
                            else
                            {
                                ScriptManager.RegisterClientScriptBlock(this, typeof(string), "new window", "window.open('../Reports/Default.aspx?rpt=1" + "&p1=" + rc + "&p2=" + ev + "&p3=" + sd + "&p4=" + transType + "&p5=" + rcName + "&p6=" + eventName + "&p7=" + ed + "&p8=" + rpt2 + "','Report')", true);

                            }
                        }
                    }
                    else
                    {
                        lblError.Text = "Date range should not exceed more than 2 days";
                    }
                }
            }
            else
            {
                lblError.Text = "Select Channel and Event";
            }
        }

        //Atm activity report
        if (ddlReports.SelectedValue.Equals("2"))
        {
            if (DatePicker2.date.Length == 0)
            {
                lblError.Text = "please enter a date";
            }
            else
            {
                string date = DatePicker2.date;
                string status = "";
                // Index 0 is the "All Status" placeholder; leaving status empty sends p2 with no
                // value.
                if (ddlRecordStatus.SelectedIndex > 0) { 
                    status = ddlRecordStatus.SelectedValue;
                }
                ScriptManager.RegisterClientScriptBlock(this, typeof(string), "new window", "window.open('../Reports/Default.aspx?rpt=3&p1=" + date + "&p2="+status+"','Report')", true);
            }
        }

        //Claim Reports
        if (ddlReports.SelectedValue.Equals("3"))
        {
            if (DatePicker3.date.Length == 0)
            {
                lblError.Text = "please enter a date";
            }
            else
            {
                string date = DatePicker3.date;
                ScriptManager.RegisterClientScriptBlock(this, typeof(string), "new window", "window.open('../Reports/Default.aspx?rpt=4&p1=" + date + "','Report')", true);
            }
        }

        //Claims Disputes Reports
        if (ddlReports.SelectedValue.Equals("4"))
        {
            if (DatePicker6.date.Length == 0)
            {
                lblError.Text = "please enter a date";
            }
            else
            {
                string date = DatePicker6.date;
                ScriptManager.RegisterClientScriptBlock(this, typeof(string), "new window", "window.open('../Reports/Default.aspx?rpt=6&p1=" + date + "','Report')", true);
            }
        }

        //Settlement Production Reports
        if (ddlReports.SelectedValue.Equals("5"))
        {
            if (DatePicker7.date.Length == 0)
            {
                lblError.Text = "please enter a date";
            }
            else
            {
                // The channel is always 6, because loadChannels fixes and disables this list.
                string channel = DropDownList1.SelectedValue;
                string date = DatePicker7.date;
                ScriptManager.RegisterClientScriptBlock(this, typeof(string), "new window", "window.open('../Reports/Default.aspx?rpt=7&p1=" + channel + "&p2=" + date + "','Report')", true);
            }
        }

        //High Capacity ATM Reports
        if (ddlReports.SelectedValue.Equals("6"))
        {
            if (DatePicker8.date.Length == 0)
            {
                lblError.Text = "please enter a date";
            }
            else if (txtATMNumber8.Text.Length == 0)
            {
                lblError.Text = "please enter the ATM number";
            }
            else
            {
                string date = DatePicker8.date;
                // The ATM number is URL-encoded for the query string, then escaped for the
                // single-quoted JavaScript literal that wraps the URL. This order keeps percent
                // sequences intact inside the script.
                string ATMNumber = HttpUtility.JavaScriptStringEncode(HttpUtility.UrlEncode(txtATMNumber8.Text));
                string destination = ddlDestination8.SelectedValue;
                string scheme = ddlRecordType8.SelectedValue;
                ScriptManager.RegisterClientScriptBlock(this, typeof(string), "new window", "window.open('../Reports/Default.aspx?rpt=8&p1=" + date + "&p2=" + ATMNumber + "&p3=" + destination + "&p4=" + scheme + "','Report')", true);
            }
        }

        //ATM IPB Trans Reports
        if (ddlReports.SelectedValue.Equals("7"))
        {
            if (DatePicker9.date.Length == 0)
            {
                lblError.Text = "please enter a date";
            }
            else if (txtATMNumber9.Text.Length == 0)
            {
                lblError.Text = "please enter the ATM number";
            }
            else
            {
                string date = DatePicker9.date;
                string ATMNumber = txtATMNumber9.Text;
                ScriptManager.RegisterClientScriptBlock(this, typeof(string), "new window", "window.open('../Reports/Default.aspx?rpt=9&p1=" + date + "&p2=" + ATMNumber + "','Report')", true);
            }
        }

        //Socket Messages Reports
        if (ddlReports.SelectedValue.Equals("8"))
        {
            if (DatePicker10.date.Length == 0)
            {
                lblError.Text = "please enter a date";

            }
            else
            {
                string date = DatePicker10.date;
                ScriptManager.RegisterClientScriptBlock(this, typeof(string), "new window", "window.open('../Reports/Default.aspx?rpt=10&p1=" + date + "','Report')", true);
            }
        }

        //Trans Month Reports
        if (ddlReports.SelectedValue.Equals("9"))
        {
            if (DatePicker11.date.Length == 0)
            {
                lblError.Text = "please enter a date";

            }
            else
            {
                string date = DatePicker11.date;
                ScriptManager.RegisterClientScriptBlock(this, typeof(string), "new window", "window.open('../Reports/Default.aspx?rpt=11&p1=" + date + "','Report')", true);
            }
        }

        //Max Trans Month Reports
        if (ddlReports.SelectedValue.Equals("10"))
        {
            if (DatePicker1111.date.Length == 0)
            {
                lblError.Text = "please enter a date";
            }
            else
            {
                string date = DatePicker1111.date;
                ScriptManager.RegisterClientScriptBlock(this, typeof(string), "new window", "window.open('../Reports/Default.aspx?rpt=1111&p1=" + date + "','Report')", true);
            }
        }

        //Job and System Manager Reports
        if (ddlReports.SelectedValue.Equals("11"))
        {
            if (DatePicker12.date.Length == 0)
            {
                lblError.Text = "please enter a date";
            }
            else
            {
                string date = DatePicker12.date;
                string jobName = ddljobName12.SelectedValue;
                string response = ddlResponse12.SelectedValue;
                ScriptManager.RegisterClientScriptBlock(this, typeof(string), "new window", "window.open('../Reports/Default.aspx?rpt=12&p1=" + date + "&p2=" + jobName + "&p3=" + response + "','Report')", true);
            }
        }

        //Active ATM Report
        if (ddlReports.SelectedValue.Equals("12"))
        {
            if (DatePicker13.date.Length == 0)
            {
                lblError.Text = "please enter a date";

            }
            else
            {
                string atmtype = ddlATMType13.SelectedValue;
                string date = DatePicker13.date;
                ScriptManager.RegisterClientScriptBlock(this, typeof(string), "new window", "window.open('../Reports/Default.aspx?rpt=13&p1=" + atmtype + "&p2=" + date + "','Report')", true);
            }
        }

        //Replenishment Trans Report
        if (ddlReports.SelectedValue.Equals("13"))
        {
            if (DatePicker14.date.Length == 0)
            {
                lblError.Text = "please enter a date";

            }
            else
            {
                string date = DatePicker14.date;
                ScriptManager.RegisterClientScriptBlock(this, typeof(string), "new window", "window.open('../Reports/Default.aspx?rpt=14&p1=" + date + "','Report')", true);
            }
        }

        //Max Trans Min Report
        if (ddlReports.SelectedValue.Equals("14"))
        {
            if (DatePicker15.date.Length == 0)
            {
                lblError.Text = "please enter a date";
            }
            else if (txtTime15.Text.Length == 0)
            {
                lblError.Text = "please enter time";
            }
            else
            {
                // @event is used because event is a C# keyword.
                string @event = ddlEvents15.SelectedValue;
                string date = DatePicker15.date;
                string time = txtTime15.Text;
                ScriptManager.RegisterClientScriptBlock(this, typeof(string), "new window", "window.open('../Reports/Default.aspx?rpt=15&p1=" + @event + "&p2=" + date + "&p3=" + time + "','Report')", true);
            }
        }

        //Member Message REport
        if (ddlReports.SelectedValue.Equals("15"))
        {
            if (DatePicker16.date.Length == 0)
            {
                lblError.Text = "please enter a date";

            }
            else
            {
                string date = DatePicker16.date;
                string recordType = ddlRecordType16.SelectedValue;
                ScriptManager.RegisterClientScriptBlock(this, typeof(string), "new window", "window.open('../Reports/Default.aspx?rpt=16&p1=" + date + "&p2=" + recordType + "','Report')", true);
            }
        }

        //Settlement Amount Report
        if (ddlReports.SelectedValue.Equals("16"))
        {
            // The amount must parse as a double under the current culture. The text as typed, not
            // parsedAmount, is what goes into p3.
            double parsedAmount;
            if (DatePicker17.date.Length == 0)
            {
                lblError.Text = "please enter a date";
            }
            else if (Settl_amt17.Text.Length == 0)
            {
                lblError.Text = "please enter an amount";
            }
            else if (!double.TryParse(Settl_amt17.Text, out parsedAmount))
            {
                lblError.Text = "please enter a valid amount";
            }
            else
            {
                string @event = ddlEvents17.SelectedValue;
                string date = DatePicker17.date;
                string amount = Settl_amt17.Text;
                ScriptManager.RegisterClientScriptBlock(this, typeof(string), "new window", "window.open('../Reports/Default.aspx?rpt=17&p1=" + @event + "&p2=" + date + "&p3=" + amount + "','Report')", true);
            }
        }

        //CLAIMS BY STATUS REPORT

        if (ddlReports.SelectedValue.Equals("56"))
        {

            if (dtpFromDateClaimStatus.date.Length == 0)
            {
                lblError.Text = "please enter From date";
            }
            else if (dtpToDateClaimStatus.date.Length == 0)
            {
                lblError.Text = "please enter To date";
            }
            else
            {
                string d1 = dtpFromDateClaimStatus.date;
                string d2 = dtpToDateClaimStatus.date;
                string STATUS_ID = "";
                string CLAIM_TYPE_ID = "";
                // Index 0 is the "All" placeholder, which is sent as status 0.
                if (ddlClaimStatus_1.SelectedIndex > 0)
                    STATUS_ID= ddlClaimStatus_1.SelectedValue;
                else
                    STATUS_ID = "0";
                
                
                // Claim type codes become letters: 001 gives C, 002 M, 003 A, 004 E, 005 S. The
                // placeholder is sent as 0, and any other bound code leaves p4 empty.
                if (ddlCLaimType.SelectedIndex > 0)
                {
                    if (ddlCLaimType.SelectedValue == "001")
                        CLAIM_TYPE_ID = "C";
                    else if (ddlCLaimType.SelectedValue == "002")
                        CLAIM_TYPE_ID = "M";
                    else if (ddlCLaimType.SelectedValue == "003")
                        CLAIM_TYPE_ID = "A";
                    else if (ddlCLaimType.SelectedValue == "004")
                        CLAIM_TYPE_ID = "E";
                    else if (ddlCLaimType.SelectedValue == "005")
                        CLAIM_TYPE_ID = "S";
                }
                else
                    CLAIM_TYPE_ID = "0";

                ScriptManager.RegisterClientScriptBlock(this, typeof(string), "new window", "window.open('../Reports/Default.aspx?rpt=508&p1=" + d1 + "&p2=" + d2 + "&p3=" + STATUS_ID + "&p4=" + CLAIM_TYPE_ID + "','Report')", true);

            }
        }

        //PROOF ACCOUNT REPORT
        if (ddlReports.SelectedValue.Equals("57"))
        {
            if (dtpProof.date.Length == 0)
            {
                lblError.Text = " Please enter a date";

            }
            else
            {
                // Besides the raw date, the picker's FormatedDate is sent as p3. A balance date
                // one day earlier goes as p4, in dd-MM-yy form.
                string d_f = dtpProof.date;
                string a_n = ddlProofAccountReport.SelectedValue;
                string a_f = dtpProof.FormatedDate;
                // The raw date is read as two-digit year, month and day, so "240310" builds year
                // 24, month 3, day 10. One day back, that formats as "09-03-24". A value shorter
                // than six digits or with a bad month or day throws here.
                DateTime dtCurrent = new DateTime(int.Parse(d_f.Substring(0, 2)), int.Parse(d_f.Substring(2, 2)), int.Parse(d_f.Substring(4, 2)));
                dtCurrent = dtCurrent.AddDays(-1);
                string bal_date = dtCurrent.ToString("dd-MM-yy");

                ScriptManager.RegisterClientScriptBlock(this, typeof(string), "new window", "window.open('../Reports/Default.aspx?rpt=509&p1=" + d_f + "&p2=" + a_n + "&p3=" + a_f + "&p4=" + bal_date + "','Report')", true);

            }
        }

        //GCC PROOF ACCOUNT REPORT
        if (ddlReports.SelectedValue.Equals("59"))
        {
            if (dtpGCC_ProofAccount.date.Length == 0)
            {
                lblError.Text = " Please enter a date";
            }
            else
            {
                string d_f = dtpGCC_ProofAccount.date;
                string a_n = ddlGCC_ProofAccount.SelectedValue;
                string a_f = dtpGCC_ProofAccount.FormatedDate;
                // The same one-day-back derivation as report 57, here applied to this report's own
                // picker and account list before opening rpt 511.
                DateTime dtCurrent = new DateTime(int.Parse(d_f.Substring(0, 2)), int.Parse(d_f.Substring(2, 2)), int.Parse(d_f.Substring(4, 2)));
                dtCurrent = dtCurrent.AddDays(-1);
                string bal_date = dtCurrent.ToString("dd-MM-yy");


                ScriptManager.RegisterClientScriptBlock(this, typeof(string), "new window", "window.open('../Reports/Default.aspx?rpt=511&p1=" + d_f + "&p2=" + a_n + "&p3=" + a_f + "&p4=" + bal_date + "','Report')", true);
            }
        }

        //Claims Proof Period Report
        if (ddlReports.SelectedValue.Equals("60"))
        {
            if (dtpClaimsProof_From.date.Length == 0)
            {
                lblError.Text = " Please enter From date";
            }
            else if (dtpClaimsProof_To.date.Length == 0)
            {
                lblError.Text = " Please enter To date";
            }
            else
            {
                // Both the raw picker dates (p1, p2) and their FormatedDate forms (p4, p5) are
                // sent, together with the period flag and the report type.
                string d_f = dtpClaimsProof_From.date;
                string t_f = dtpClaimsProof_To.date;
               
                string flag = ddlClaimsProofPeriod.SelectedValue;
                string from = dtpClaimsProof_From.FormatedDate;
                string to = dtpClaimsProof_To.FormatedDate;

                string report_type = ddlReportType.SelectedValue;

                ScriptManager.RegisterClientScriptBlock(this, typeof(string), "new window", "window.open('../Reports/Default.aspx?rpt=512&p1=" + d_f + "&p2=" + t_f + "&p3=" + flag + "&p4=" + from + "&p5=" + to + "&p6=" + report_type + "','Report')", true);

            }
        }


        // Both dates are needed. The URL for rpt 205 starts at p2, because no p1 is built.
        if (ddlReports.SelectedValue.Equals("17"))
        {
            if (fromDate5.date.Length == 0 || toDate5.date.Length == 0)
            {
                lblError.Text = "please enter a date";

            }
            else
            {
                string claimChannel = ddlChannels18.SelectedValue;
                string claimStatus = ddlStatus18.SelectedValue;
                string fromDate = fromDate5.date;
                string toDate = toDate5.date;
                // Textproduct is hidden on first load, but its current text is still sent as p6,
                // empty unless it has been set.
                string pan = Textproduct.Text;
                // The origin value is sent whether or not rowOrigin is visible;
                // ddlChannels18_SelectedIndexChanged shows that row only for channel 003.
                string origin = ddlOrigin.SelectedValue;
                string claimType = "";
                if (ddlClaimType18.SelectedIndex > 0)
                {
                    claimType = ddlClaimType18.SelectedValue;
                }
                string claimName = ddlChannels18.SelectedItem.Text;
                string statusName = ddlStatus18.SelectedItem.Text;
                ScriptManager.RegisterClientScriptBlock(this, typeof(string), "new window", "window.open('../Reports/Default.aspx?rpt=205&p2=" + claimChannel + "&p3=" + claimStatus + "&p4=" + fromDate + "&p5=" + toDate + "&p6=" + pan + "&p7=" + origin + "&p8=" + claimType + "&p9=" + claimName + "&p10=" + statusName + "','Report')", true);
            }
        }

        if (ddlReports.SelectedValue.Equals("18"))
        {
            string fromDate = "";
            string toDate = "";
            string chanel = "";
            string claimType = "";
            // ATM is sent as channel 1; any other state of the radio pair sends 2.
            if (rdATMCPS.Checked)
            {
                chanel = "1";
            }
            else
            {
                chanel = "2";
            }
            claimType = ddlCPSClaimType.SelectedValue;
            // Each date needs at least two characters. The century prefix turns a picker value
            // such as "240315" into "20240315".
            if (dtFromCPS.date.Length > 1 && dtToCPS.date.Length > 1)
            {
                fromDate = "20" + dtFromCPS.date;
                toDate = "20" + dtToCPS.date;
            }
            else
            {
                lblError.Text = "Please select the Date";
                return;
            }

            // The sub-report list picks rpt 219, 220 or 221 with identical parameters. Any other
            // value opens nothing, and the method has already passed every other report block.
            if (ddlReprotType.SelectedValue == "18")
            {
                ScriptManager.RegisterClientScriptBlock(this, typeof(string), "new window", "window.open('../Reports/Default.aspx?rpt=219&p1=" + fromDate + "&p2=" + toDate + "&p3=" + chanel + "&p4=" + claimType + "','Report')", true);
                return;
            }
            else if (ddlReprotType.SelectedValue == "19")
            {
                ScriptManager.RegisterClientScriptBlock(this, typeof(string), "new window", "window.open('../Reports/Default.aspx?rpt=220&p1=" + fromDate + "&p2=" + toDate + "&p3=" + chanel + "&p4=" + claimType + "','Report')", true);
                return;
            }
            else if (ddlReprotType.SelectedValue == "20")
            {
                ScriptManager.RegisterClientScriptBlock(this, typeof(string), "new window", "window.open('../Reports/Default.aspx?rpt=221&p1=" + fromDate + "&p2=" + toDate + "&p3=" + chanel + "&p4=" + claimType + "','Report')", true);
                return;
            }
        }
        // The date is checked for null as well as empty. Channel and event are taken as selected,
        // because the search button is enabled only after an event is chosen.
        if (ddlReports.SelectedValue.Equals("41"))
        {
            if (dtp_contraMatched_date.date != null && dtp_contraMatched_date.date.Length != 0)
            {
                string channel = ddl_contraMatched_channels.SelectedValue;
                string @event = ddl_contraMatched_events.SelectedValue;
                string date = dtp_contraMatched_date.date;
                string uid = Session["uid"].ToString();
                ScriptManager.RegisterClientScriptBlock(this, typeof(string), "new window", "window.open('../Reports/Default.aspx?rpt=1041" + "&p1=" + channel + "&p2=" + @event + "&p3=" + date + "&p4=" + uid + "','Report')", true);
            }

            else
                lblError.Text = "Please select a date.";
        }

        // Report 43 validates its selections in order, so only the first missing one is reported.
        // Channel 7 needs no event, matching ddl_reconSummary_channels_SelectedIndexChanged, which
        // disables the event list for it.
        if (ddlReports.SelectedValue.Equals("43"))
        {
            string channel = ddl_reconSummary_channels.SelectedValue;
            string @event = ddl_reconSummary_events.SelectedValue;
            string date = dtp_reconSummary_date.date;

            if (ddl_reconSummary_channels.SelectedIndex == 0)
                lblError.Text = "Please Select a Channel";
            else if (ddl_reconSummary_events.SelectedIndex == 0 && !ddl_reconSummary_channels.SelectedValue.Equals("7"))
                lblError.Text = "Please Select an Event";
            else if (date.Length == 0)
                lblError.Text = "Please select a date.";
            else
            {
                string c = channel;
                string evnt = @event;
                string d = date;
                string uid = Session["uid"].ToString();

                // The channel picks the rpt id: 6 gives 10431, 12 gives 10432, 7 gives 10433 and
                // sends no event, and every other channel gives 10430.
                if (c.Equals("6"))
                {
                    ScriptManager.RegisterClientScriptBlock(this, typeof(string), "new window", "window.open('../Reports/Default.aspx?rpt=10431" + "&p1=" + c + "&p2=" + evnt + "&p3=" + d + "&p4=" + uid + "','Report')", true);
                }
                else if (c.Equals("12"))
                {
                    ScriptManager.RegisterClientScriptBlock(this, typeof(string), "new window", "window.open('../Reports/Default.aspx?rpt=10432" + "&p1=" + c + "&p2=" + evnt + "&p3=" + d + "&p4=" + uid + "','Report')", true);
                }
                else if (c.Equals("7"))
                {
                    ScriptManager.RegisterClientScriptBlock(this, typeof(string), "new window", "window.open('../Reports/Default.aspx?rpt=10433" + "&p1=" + c + "&p3=" + d + "&p4=" + uid + "','Report')", true);
                }
                else
                {
                    ScriptManager.RegisterClientScriptBlock(this, typeof(string), "new window", "window.open('../Reports/Default.aspx?rpt=10430" + "&p1=" + c + "&p2=" + evnt + "&p3=" + d + "&p4=" + uid + "','Report')", true);
                }
            }
        }

        // Report 44 needs a date and two times that match the pattern. When either time is blank,
        // nothing opens and no message is set.
        if (ddlReports.SelectedValue.Equals("44"))
        {
            if (dtp_samaCoreAmount_date.date != null && dtp_samaCoreAmount_date.date.Length != 0)
            {
                string toTime = txt_samaCoreAmount_toTime.Text;
                string fromTime = txt_samaCoreAmount_fromTime.Text;
                // The pattern accepts one or two hour digits and two-digit minutes and seconds,
                // such as "9:05:00". Only the start is anchored, so characters after a matching
                // prefix do not cause a rejection.
                System.Text.RegularExpressions.Regex reg = new System.Text.RegularExpressions.Regex(@"^(\d{1,2}):(\d{2}):(\d{2})");
                if (toTime.Trim() != "" && fromTime.Trim() != "")
                {
                    if (reg.IsMatch(fromTime) && reg.IsMatch(toTime) )
                    {
                        string date = dtp_samaCoreAmount_date.date;
                        // Both times are converted by Helper.formatTime_toDBFormat before going
                        // into the URL. The event value may be "0" for the All Events item added
                        // by loadEvents_SamaCoreAmountRpt.
                        string fTime = Helper.formatTime_toDBFormat(fromTime);
                        string tTime =  Helper.formatTime_toDBFormat(toTime);
                        string evnt = ddl_samaCoreAmount_events.SelectedValue;
                        string uid = Session["uid"].ToString();
                        ScriptManager.RegisterClientScriptBlock(this, typeof(string), "new window", "window.open('../Reports/Default.aspx?rpt=1044&p1=" + date + "&p2=" + fTime + "&p3=" + tTime+"&p4=" + evnt+"&p5=" + uid + "','Report')", true);
                    }
                    else
                    {
                        lblError.Text = "Please enter a valid time format eg.HH:MM:SS ...";
                    } 
                }          
            }
            else
                lblError.Text = "Please select a date.";
        }

        // Both dates are required.
        if(ddlReports.SelectedValue.Equals("45"))
        {
            string fromDate = dtp_claimsNoAction_fromDate.date;
            string toDate = dtp_claimsNoAction_toDate.date;

            if (fromDate.Length != 0 && toDate.Length != 0)
            {
                // The pickers here are read as yyMMdd and widened to yyyyMMdd, so "240315" becomes
                // "20240315". A value in another shape makes ParseExact throw.
                fromDate = System.DateTime.ParseExact(dtp_claimsNoAction_fromDate.date, "yyMMdd", null).ToString("yyyyMMdd");
                toDate = System.DateTime.ParseExact(dtp_claimsNoAction_toDate.date, "yyMMdd", null).ToString("yyyyMMdd");

                string fDate = fromDate;
                string tDate = toDate;
                string uid = Session["uid"].ToString();
                ScriptManager.RegisterClientScriptBlock(this, typeof(string), "new window", "window.open('../Reports/Default.aspx?rpt=1045&p1=" + fDate + "&p2=" + tDate + "&p3=" + uid + "','Report')", true);
            }
            else
                lblError.Text = "Please select a period.";
        }//45 rpt_id The_New_Claimsmatched_NoAction_Report

        // Account number, from date and to date are all required. When more than one is missing,
        // the account number message takes priority.
        if(ddlReports.SelectedValue.Equals("47"))
        {
            string fromDate = dtp_debitedClaims_fromDate.date;
            string toDate = dtp_debitedClaims_toDate.date;
            string acctNo = txt_debitedClaims_acctNumber.Text;
            if (acctNo.Length != 0 && fromDate.Length != 0 && toDate.Length != 0)
            {
               string acctNumber = acctNo;
               string fDate = fromDate;
               string tDate = toDate;
               string uid = Session["uid"].ToString();
               ScriptManager.RegisterClientScriptBlock(this, typeof(string), "new window", "window.open('../Reports/Default.aspx?rpt=1047&p1=" + acctNumber + "&p2=" + fDate + "&p3=" + tDate +"&p4=" + uid + "','Report')", true);
            }
            else if (acctNo.Length == 0)
                lblError.Text = "Please enter an account number.";
            else if (fromDate.Length == 0 || toDate.Length == 0)
                lblError.Text = "Please select a period.";
        }

        // A date is required and the ATM id is optional; an empty box sends p3 with no value.
        if (ddlReports.SelectedValue.Equals("54"))
        {
            if (dtpDeposit.date.Length == 0)
                lblError.Text = "please enter a date ";
            else
            {
                string uid = Session["uid"].ToString();
                string SETRLDATE = dtpDeposit.date;
                string ATM_ID = "";
                if (txtATMID_Deposit.Text.Length == 0)
                    ATM_ID = "";
                else
                    ATM_ID = txtATMID_Deposit.Text;

                ScriptManager.RegisterClientScriptBlock(this, typeof(string), "new window", "window.open('../Reports/Default.aspx?rpt=504&p1=" + uid + "&p2=" + SETRLDATE + "&p3=" + ATM_ID + "','Report')", true);
            }
        
        }

        // This has the same shape as report 54, but with its own picker and ATM box, and it opens
        // rpt 505.
        if (ddlReports.SelectedValue.Equals("55"))
        {
            if (dtp_RetracrRep.date.Length == 0)
                lblError.Text = "please enter a date ";
            else
            {
                string uid = Session["uid"].ToString();
                string SETRL_DATE = dtp_RetracrRep.date;
                string ATM_ID = "";
                if (txtRetractRep.Text.Length == 0)
                    ATM_ID = "";
                else
                    ATM_ID = txtRetractRep.Text;

                ScriptManager.RegisterClientScriptBlock(this, typeof(string), "new window", "window.open('../Reports/Default.aspx?rpt=505&p1=" + uid + "&p2=" + SETRL_DATE + "&p3=" + ATM_ID + "','Report')", true);
            }

        }

        // A settlement date is required. The uid follows it as p2.
        if (ddlReports.SelectedValue.Equals("62"))
        {
            string d1 = dtSettlDate.date;
            if (d1.Length != 0)
            {
                string f_date = d1;
                string uid = Session["uid"].ToString();
                ScriptManager.RegisterClientScriptBlock(this, typeof(string), "new window", "window.open('../Reports/Default.aspx?rpt=1053&p1=" + f_date + "&p2=" + uid + "','Report')", true);
            }
            else
                lblError.Text = "Please select a Date.";
        }

        // A date is required. This report sends the date first and the uid second, unlike reports
        // 65 to 79, which send the uid first.
        if (ddlReports.SelectedValue.Equals("63"))
        {
            string d1 = EJDate.date;
            if (d1.Length != 0)
            {
                string d_f = d1;
                string u = Session["uid"].ToString();
                ScriptManager.RegisterClientScriptBlock(this, typeof(string), "new window", "window.open('../Reports/Default.aspx?rpt=1055&p1=" + d_f + "&p2=" + u + "','Report')", true);
            }
            else
                lblError.Text = "Please select a Date.";
        }

        // This has the same date-then-uid parameter order as report 63, and it opens rpt 1056.
        if (ddlReports.SelectedValue.Equals("64"))
        {
            string d1 = LoadDate.date;
            if (d1.Length != 0)
            {
                string d_f = d1;
                string u = Session["uid"].ToString();
                ScriptManager.RegisterClientScriptBlock(this, typeof(string), "new window", "window.open('../Reports/Default.aspx?rpt=1056&p1=" + d_f + "&p2=" + u + "','Report')", true);
            }
            else
                lblError.Text = "Please select a Date.";
        }

        // The block goes ahead when at least one of the two dates is filled, so the other one may
        // be sent empty.
        if (ddlReports.SelectedValue.Equals("65"))
        {
            string d1 = dt_GLPosting_From.date;
            string d2 = dt_GLPosting_To.date;
            if (d1.Length != 0 || d2.Length != 0)
            {
                string u = Session["uid"].ToString();
                string d_f = d1;
                string d_t = d2;
                // The radio button picks rpt 1057 or 10571. Both send the to date twice, as p3 and
                // p4.
                if (rd_GLPosting_cl.Checked)
                {
                    ScriptManager.RegisterClientScriptBlock(this, typeof(string), "new window", "window.open('../Reports/Default.aspx?rpt=1057&p1=" + u + "&p2=" + d_f + "&p3=" + d_t + "&p4=" + d_t + "','Report')", true);
                }
                else
                {
                    ScriptManager.RegisterClientScriptBlock(this, typeof(string), "new window", "window.open('../Reports/Default.aspx?rpt=10571&p1=" + u + "&p2=" + d_f + "&p3=" + d_t + "&p4=" + d_t + "','Report')", true);
                }
            }
            else
                lblError.Text = "Please select a Date.";
        }
        // A date is required. The uid goes first as p1 and the date as p2; reports 67, 68, 69 and
        // 72 use the same order.
        if (ddlReports.SelectedValue.Equals("66"))
        {
            string d1 = dtpDailyClaimAdvancePayment.date;
            if (d1.Length != 0)
            {
                string d_f = d1;
                string u = Session["uid"].ToString();
                ScriptManager.RegisterClientScriptBlock(this, typeof(string), "new window", "window.open('../Reports/Default.aspx?rpt=1058&p1=" + u + "&p2=" + d_f + "','Report')", true);
            }
            else
                lblError.Text = "Please select a Date.";
        }
        if (ddlReports.SelectedValue.Equals("67"))
        {
            string d1 = dtpClaimWithStatus.date;
            if (d1.Length != 0)
            {
                string d_f = d1;
                string u = Session["uid"].ToString();
                ScriptManager.RegisterClientScriptBlock(this, typeof(string), "new window", "window.open('../Reports/Default.aspx?rpt=1059&p1=" + u + "&p2=" + d_f + "','Report')", true);
            }
            else
                lblError.Text = "Please select a Date.";
        }
        if (ddlReports.SelectedValue.Equals("68"))
        {
            string d1 = dtpDailyATMSchemewise.date;
            if (d1.Length != 0)
            {
                string d_f = d1;
                string u = Session["uid"].ToString();
                ScriptManager.RegisterClientScriptBlock(this, typeof(string), "new window", "window.open('../Reports/Default.aspx?rpt=1060&p1=" + u + "&p2=" + d_f + "','Report')", true);
            }
            else
                lblError.Text = "Please select a Date.";
        }
        if (ddlReports.SelectedValue.Equals("69"))
        {
            string d1 = dtpatmreplenishment.date;
            if (d1.Length != 0)
            {
                string d_f = d1;
                string u = Session["uid"].ToString();
                ScriptManager.RegisterClientScriptBlock(this, typeof(string), "new window", "window.open('../Reports/Default.aspx?rpt=1061&p1=" + u + "&p2=" + d_f + "','Report')", true);
            }
            else
                lblError.Text = "Please select a Date.";
        }
        // The channel's display text, not its value, is sent as p3. The selected item is read
        // before the date check, so an empty list would throw even when only the date is missing.
        if (ddlReports.SelectedValue.Equals("70"))
        {
            string d1 = dtpSpanSettl.date;
            string channelName = ddlChannelSettl.SelectedItem.Text;
            if (d1.Length != 0)
            {
                string d_f = d1;
                string u = Session["uid"].ToString();
                string cc = channelName;
                ScriptManager.RegisterClientScriptBlock(this, typeof(string), "new window", "window.open('../Reports/Default.aspx?rpt=1062&p1=" + u + "&p2=" + d_f + "&p3=" + cc + "','Report')", true);
            }
            else
                lblError.Text = "Please select a Date.";
        }

        if (ddlReports.SelectedValue.Equals("72"))
        {
            string d1 = dtpMDSRecon.date;
            if (d1.Length != 0)
            {
                string d_f = d1;
                string u = Session["uid"].ToString();
                ScriptManager.RegisterClientScriptBlock(this, typeof(string), "new window", "window.open('../Reports/Default.aspx?rpt=1064&p1=" + u + "&p2=" + d_f + "','Report')", true);
            }
            else
                lblError.Text = "Please select a Date.";
        }

        if (ddlReports.SelectedValue.Equals("73"))
        {

        }


        if (ddlReports.SelectedValue.Equals("74"))
        {

        }

        if (ddlReports.SelectedValue.Equals("75"))
        {

        }
        // A date is required, and the uid and date are sent in that order to rpt 1068.
        if (ddlReports.SelectedValue.Equals("76"))
        {
            string d1 = dtpATMRecon.date;
            if (d1.Length != 0)
            {
                string d_f = d1;
                string u = Session["uid"].ToString();
                ScriptManager.RegisterClientScriptBlock(this, typeof(string), "new window", "window.open('../Reports/Default.aspx?rpt=1068&p1=" + u + "&p2=" + d_f + "','Report')", true);
            }
            else
                lblError.Text = "Please select a Date.";
        }
        // As with report 65, one filled date is enough to open the report.
        if (ddlReports.SelectedValue.Equals("77"))
        {
            string d1 = dtpFromFalseReversal.date;
            string d2 = dtptoFalseReversal.date;
            if (d1.Length != 0 || d2.Length != 0)
            {
                string u = Session["uid"].ToString();
                string d_f = d1;
                string d_t = d2;
                ScriptManager.RegisterClientScriptBlock(this, typeof(string), "new window", "window.open('../Reports/Default.aspx?rpt=1069&p1=" + u + "&p2=" + d_f + "&p3=" + d_t + "','Report')", true);
            }
            else
                lblError.Text = "Please select a Date.";
        }

        // As with report 65, one filled date is enough. The channel is 1 for ATM and 2 for POS; 3
        // covers every other case, including no radio checked.
        if (ddlReports.SelectedValue.Equals("78"))
        {
            string d1 = dtpFromBTLTLFSummary.date;
            string d2 = dtpToBTLTLFSummary.date;
            if (d1.Length != 0 || d2.Length != 0)
            {
                string u = Session["uid"].ToString();
                string d_f = d1;
                string d_t = d2;
                int channel = 0;
                if (rdbATMBTLTLFSummary.Checked)
                    channel = 1;
                else if (rdbPOSBTLTLFSummary.Checked)
                    channel = 2;
                else
                    channel = 3;

                ScriptManager.RegisterClientScriptBlock(this, typeof(string), "new window", "window.open('../Reports/Default.aspx?rpt=1070&p1=" + u + "&p2=" + d_f + "&p3=" + d_t + "&p4=" + channel + "','Report')", true);
            }
            else
                lblError.Text = "Please select a Date.";
        }

        // One filled date is enough here too. The channel code starts at 0 and is then set from
        // twelve radio buttons in six pairs.
        if (ddlReports.SelectedValue.Equals("79"))
        {
            string d1 = dtpFrombtltlfdetail.date;
            string d2 = dtpTobtltlfdetail.date;
            if (d1.Length != 0 || d2.Length != 0)
            {
                string u = Session["uid"].ToString();
                string d_f = d1;
                string d_t = d2;
                int channel = 0;
                // The pairs are tested in sequence, and a later checked button overwrites an
                // earlier result. With none checked, the code stays 0. For example, with only the
                // POS acquirer TLF button checked, the code ends as 6.
                if (rdbatmacqbtl.Checked)
                    channel = 1;
                else if (rdbatmacqtlf.Checked)
                    channel = 2;

                if (rdbatmissbtl.Checked)
                    channel = 3;
                else if (rdbatmisstlf.Checked)
                    channel = 4;

                if (rdbposacqbtal.Checked)
                    channel = 5;
                else if (rdbposacqtlf.Checked)
                    channel = 6;

                if (rdbposissbtal.Checked)
                    channel = 7;
                else if (rdbposisstlf.Checked)
                    channel = 8;

                if (rdbEcomacqbtal.Checked)
                    channel = 9;
                else if (rdbEcomacqtlf.Checked)
                    channel = 10;
                if (rdbEcomissbtal.Checked)
                    channel = 11;
                else if (rdbEcomisstlf.Checked)
                    channel = 12;

                ScriptManager.RegisterClientScriptBlock(this, typeof(string), "new window", "window.open('../Reports/Default.aspx?rpt=1071&p1=" + u + "&p2=" + d_f + "&p3=" + d_t + "&p4=" + channel + "','Report')", true);
            }
            else
                lblError.Text = "Please select a Date.";
        }
        // From here on, the blocks for 80, 81 and 95 form one else-if chain. Since SelectedValue
        // holds a single value, the chain acts the same as separate tests.
        if (ddlReports.SelectedValue.Equals("80"))
        {
            string d1 = dtpReplFromDate.date;
            string d2 = dtpReplToDate.date;
            if (d1.Length != 0 || d2.Length != 0)
            {
                string u = Session["uid"].ToString();
                string d_f = d1;
                string d_t = d2;                

                ScriptManager.RegisterClientScriptBlock(this, typeof(string), "new window", "window.open('../Reports/Default.aspx?rpt=1072&p1=" + u + "&p2=" + d_f + "&p3=" + d_t + "','Report')", true);
            }
            else
                lblError.Text = "Please select a Date.";
        }
        else if (ddlReports.SelectedValue.Equals("81"))
        {
            // The type is M unless the channel radio is checked, in which case it is C.
            string d1 = dt_tranDetailRpt_from.date;
            string d2 = dt_tranDetailRpt_to.date;
            string type = "M";
            if (rd_Channel_tranDetailRpt.Checked == true)
                type = "C";

            string eventId = ddlEvent_tranDetailRpt.SelectedValue;
            string cardNo = txt_CardNo_tranDetailRpt.Text;
            string termId = txt_TerminalID_tranDetailRpt.Text;
            string RRN = txt_RRN_tranDetailRpt.Text;
            // At least one of card number, terminal id and RRN must be given before dates are
            // checked. After that, either date alone is enough.
            if (cardNo.Length == 0 && termId.Length == 0 && RRN.Length == 0)
                lblError.Text = "Enter at least one of the field. Card No. or RRN or Terminal ID";
            else if (d1.Length != 0 || d2.Length != 0)
            {
                string uid = Session["uid"].ToString();
                string switchOrSettl = type;
                string event_id = eventId;
                // Each free-text field is URL-encoded and then escaped for the JavaScript string
                // literal that carries the URL, in that order.
                string CardNo = HttpUtility.JavaScriptStringEncode(HttpUtility.UrlEncode(cardNo));
                string TermID = HttpUtility.JavaScriptStringEncode(HttpUtility.UrlEncode(termId));
                string RRN_no = HttpUtility.JavaScriptStringEncode(HttpUtility.UrlEncode(RRN));


                string d_f = d1;
                string d_t = d2;
                ScriptManager.RegisterClientScriptBlock(this, typeof(string), "new window", "window.open('../Reports/Default.aspx?rpt=8100&p1=" + uid + "&p2=" + switchOrSettl + "&p3=" + event_id + "&p4=" + CardNo + "&p5=" + TermID + "&p6=" + RRN_no + "&p7=" + d_f + "&p8=" + d_t +"','Report')", true);
            }
            else
                lblError.Text = "Please select a Date.";
        }

        else if (ddlReports.SelectedValue.Equals("95"))
        {
       
            // Needs a date and a terminal number of at least eight characters.
            if (dtTranCoin.date.Length > 0 && txtAtmNoCoin.Text.Length >= 8)
            {
                // This branch reads the username session value, not uid. It is sent as the only
                // report parameter.
                string userId = Session["username"].ToString();

                // The procedure runs to completion on this request before the script is
                // registered. The report window is opened only after the procedure has returned,
                // and an exception here means no window opens.
                CreateRptForDepExcepTxn(dtTranCoin.date, txtAtmNoCoin.Text);

                ScriptManager.RegisterClientScriptBlock(this, typeof(string), "new window", "window.open('../Reports/Default.aspx?rpt=950&p1=" + userId + "','Report')", true);

            }
            else
            {
                lblError.Text = "Please select date & Enter complete Terminal Number";
            }
        
        }
                      
    }//btnSearch_Click

    private void samaFinacle_Settelment()
    {
        string dbConn = Helper.dbConnection();
        OracleConnection conn = new OracleConnection(dbConn);
        conn.Open();
        OracleCommand comm = new OracleCommand();
        comm.Connection = conn;
        comm.CommandType = CommandType.StoredProcedure;
        comm.CommandText = "operation_reports.REPORT_SAMA_Finacle_Settlement";

        comm.Parameters.Add("p_uid", OracleType.Number).Direction = ParameterDirection.Input;
        comm.Parameters.Add("p_settl_date", OracleType.VarChar).Direction = ParameterDirection.Input;
        comm.Parameters.Add("p_event", OracleType.VarChar).Direction = ParameterDirection.Input;
        comm.Parameters.Add("p_res", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        comm.Parameters["p_uid"].Value = Session["uid"].ToString();
        comm.Parameters["p_settl_date"].Value = dtp_SAMA_FINACLE_DATE.date;
        comm.Parameters["p_event"].Value = ddl_SAMA_FINC_EVENTS.SelectedValue;

        OracleDataAdapter da = new OracleDataAdapter(comm);
        DataSet ds = new DataSet();
        da.Fill(ds);
        conn.Close();
    }

    /// <summary>
    /// When the report changes, the input rows are switched to match. Report 1 starts with search
    /// disabled, since it still needs a channel and an event; every other report enables search at
    /// once.
    /// </summary>
    protected void ddlReports_SelectedIndexChanged(object sender, EventArgs e)
    {
       
        hide();
        if (ddlReports.SelectedValue.Equals("1"))
        {
            btnSearch.Enabled = false;
        }
        else
            btnSearch.Enabled = true;
    }
    /// <summary>
    /// Hides every report input row and table, then shows the single one that belongs to the
    /// selected report. A new report needs its control added both here and to the switch, and a
    /// matching block in btnSearch_Click.
    /// </summary>
    private void hide()
    {
        row1.Visible = false;
        row3.Visible = false;
        row4.Visible = false;
        row5.Visible = false;
        row6.Visible = false;
        row7.Visible = false;
        row8.Visible = false;
        row9.Visible = false;
        row10.Visible = false;
        row11.Visible = false;
        row1111.Visible = false;
        row12.Visible = false;
        row13.Visible = false;
        row14.Visible = false;
        row15.Visible = false;
        row16.Visible = false;
        row17.Visible = false;
        row18.Visible = false;
        row19.Visible = false;
        row20.Visible = false;
        row21.Visible = false;
        tbl_rpt_contraMatched.Visible = false;
        tbl_rpt_reconSummary.Visible = false;
        tbl_rpt_samaCoreAmount.Visible = false;
        tbl_rpt_claimsNoAction.Visible = false;
        tbl_rpt_debitedClaims.Visible = false;
        tbl_rpt_SAMA_FINC_SETL.Visible = false;
        tblDeposit.Visible = false;
        tblRetract_Dep.Visible = false;
        tblClaimByStatus.Visible = false;
        tblProofAccountReport.Visible = false;
        tbl_Gcc_ProofAccountReport.Visible = false;
        tblClaimsProofPeriod.Visible = false;
        tblDailySettl.Visible = false;
        tblMissingEJ.Visible = false;
        tblSamaBankLoad.Visible = false;
        tblGLPostingRejected.Visible = false;
        tblDailyClaimAdvancePayment.Visible = false;
        tblClaimWithStatus.Visible = false;
        tblDailyATMSchemewise.Visible = false;
        tblatmreplenishment.Visible = false;
        tblSpanSettl.Visible = false;

        tblMDSRecon.Visible = false;
        tblMDSReconNet.Visible = false;
        tblAMEX.Visible = false;
        tblGCC.Visible = false;
        tblATMRecon.Visible = false;
        tblFalseReversal.Visible = false;
        tblBTLTLFSummary.Visible = false;
        TBLBTLTLFDETAIL.Visible = false;
        tblReplenishment.Visible = false;
        tbl_tranDetailRpt.Visible = false;
        tblCoinDep.Visible = false;
        // Report ids do not map one-to-one onto row numbers; for example 2 shows row3 and 4 shows
        // row6. The placeholder and unlisted values fall through, so everything stays hidden.
        switch (ddlReports.SelectedValue)
        {
            case "1":
                row1.Visible = true;
                break;
            case "2":
                row3.Visible = true;
                break;
            case "3":
                row4.Visible = true;
                break;
            case "4":
                row6.Visible = true;
                break;
            case "5":
                row7.Visible = true;
                break;
            case "6":
                row8.Visible = true;
                break;
            case "7":
                row9.Visible = true;
                break;
            case "8":
                row10.Visible = true;
                break;
            case "9":
                row11.Visible = true;
                break;
            case "10":
                row1111.Visible = true;
                break;
            case "11":
                row12.Visible = true;
                break;
            case "12":
                row13.Visible = true;
                break;
            case "13":
                row14.Visible = true;
                break;
            case "14":
                row15.Visible = true;
                break;
            case "15":
                row16.Visible = true;
                break;
            case "16":
                row17.Visible = true;
                break;
            case "17":
                row18.Visible = true;
                break;
            case "18":
                row19.Visible = true;
                break;
            case "19":
                row20.Visible = true;
                break;
            case "20":
                row21.Visible = true;
                break;
            case "41":
                tbl_rpt_contraMatched.Visible = true;
                break;
            case "43":
                tbl_rpt_reconSummary.Visible = true;
                break;
            case "44":
                tbl_rpt_samaCoreAmount.Visible = true;
                break;
            case "45":
                tbl_rpt_claimsNoAction.Visible = true;
                break;
            case "47":
                tbl_rpt_debitedClaims.Visible = true;
                break;
            case "53":
                tbl_rpt_SAMA_FINC_SETL.Visible = true;
                break;
            case "54":
                tblDeposit.Visible = true;
                break;
            case "55":
                tblRetract_Dep.Visible = true;
                break;
            case "56":
                tblClaimByStatus.Visible = true;
                break;
            case "57":
                tblProofAccountReport.Visible = true;
                break;
            case "59":
                tbl_Gcc_ProofAccountReport.Visible = true;
                break;
            case "60":
                tblClaimsProofPeriod.Visible = true;
                break;
            case "62":
                tblDailySettl.Visible = true;
                break;
            case "63":
                tblMissingEJ.Visible = true;
                break;
            case "64":
                tblSamaBankLoad.Visible = true;
                break;
            case "65":
                tblGLPostingRejected.Visible = true;
                break;
            case "66":
                tblDailyClaimAdvancePayment.Visible = true;
                break;
            case "67":
                tblClaimWithStatus.Visible = true;
                break;
            case "68":
                tblDailyATMSchemewise.Visible = true;
                break;
            case "69":
                tblatmreplenishment.Visible = true;
                break;
            case "70":
                tblSpanSettl.Visible = true;
                break;
            case "72":
                tblMDSRecon.Visible = true;
                break;
            case "73":
                tblMDSReconNet.Visible = true;
                break;
            case "74":
                tblAMEX.Visible = true;
                break;
            case "75":
                tblGCC.Visible = true;
                break;
            case "76":
                tblATMRecon.Visible = true;
                break;
            case "77":
                tblFalseReversal.Visible = true;
                break;
            case "78":
                tblBTLTLFSummary.Visible = true;
                break;
            case "79":
                TBLBTLTLFDETAIL.Visible = true;
                break;
            case "80":
                tblReplenishment.Visible = true;
                break;
            case "81":
                tbl_tranDetailRpt.Visible = true;
                break;
            case "95":
                tblCoinDep.Visible = true;
                break;
        }
    }
    /// <summary>
    /// Shows the origin row only for claim channel 003. Page_Load calls this once on first load, so
    /// the row matches the initially bound item.
    /// </summary>
    protected void ddlChannels18_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (ddlChannels18.SelectedValue.Equals("003"))
        {
            rowOrigin.Visible = true;
        }
        else
        {
            rowOrigin.Visible = false;
        }
    }
    protected void ddlType20_SelectedIndexChanged(object sender, EventArgs e)
    {
        loadFileNames();

    }

    /// <summary>
    /// Runs the exception procedure for one date and terminal with ExecuteNonQuery; no result is
    /// read back. Report 95 calls it just before opening rpt 950.
    /// </summary>
    private void CreateRptForDepExcepTxn(string date, string atmNo)
    {
        string dbConn = Helper.dbConnection();
        OracleConnection conn = new OracleConnection(dbConn);
        conn.Open();
        OracleCommand comm = new OracleCommand();
        comm.Connection = conn;
        comm.CommandType = CommandType.StoredProcedure;
        comm.CommandText = "replinshiment_reports.Report_Dep_Txn_Exception";

        comm.Parameters.Add("p_date", OracleType.VarChar).Direction = ParameterDirection.Input;
        comm.Parameters.Add("p_Terminal", OracleType.VarChar).Direction = ParameterDirection.Input;

        comm.Parameters["p_date"].Value = date;
        comm.Parameters["p_Terminal"].Value = atmNo;

        comm.ExecuteNonQuery();
        conn.Close();
    }
    /// <summary>
    /// Any change to the report 41 channel disables search first. It is turned back on only when an
    /// event is picked in ddl_contraMatched_events_SelectedIndexChanged.
    /// </summary>
    protected void ddl_contraMatched_channels_SelectedIndexChanged(object sender, EventArgs e)
    {
        btnSearch.Enabled = false;

        string channel = ddl_contraMatched_channels.SelectedValue;
        if (ddl_contraMatched_channels.SelectedIndex > 0)
        {
            // DataBind replaces the previous channel's events before the placeholder is inserted,
            // so index 0 is always the placeholder.
            ddl_contraMatched_events.DataSource = loadChannelEvents(channel);
            ddl_contraMatched_events.DataBind();
            ddl_contraMatched_events.Items.Insert(0, "----------- Select Event -----------");
            ddl_contraMatched_events.Enabled = true; ;
        }
        else 
        {
            // Choosing the placeholder channel empties and disables the event list, so no stale
            // events remain selectable.
            ddl_contraMatched_events.Enabled = false;
            ddl_contraMatched_events.Items.Clear();
        }

    }//ddl_contraMatched_channels_SelectedIndexChanged

    /// <summary>
    /// Search becomes available only for a real event (index above 0); re-selecting the placeholder
    /// disables it again.
    /// </summary>
    protected void ddl_contraMatched_events_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (ddl_contraMatched_events.SelectedIndex > 0)
            btnSearch.Enabled = true;
        else
            btnSearch.Enabled = false;
    }

    /// <summary>
    /// Rebinds the report 43 event list for the chosen channel and disables search until an event
    /// is picked, except for channel 7.
    /// </summary>
    protected void ddl_reconSummary_channels_SelectedIndexChanged(object sender, EventArgs e)
    {
        btnSearch.Enabled = false;

        string channel = ddl_reconSummary_channels.SelectedValue;
        if (ddl_reconSummary_channels.SelectedIndex > 0)
        {
            ddl_reconSummary_events.DataSource = loadChannelEvents_IncludeCommerce(channel);
            ddl_reconSummary_events.DataBind();
            ddl_reconSummary_events.Items.Insert(0, "----------- Select Event -----------");
            ddl_reconSummary_events.Enabled = true; ;
        }
        else
        {
            ddl_reconSummary_events.Enabled = false;
            ddl_reconSummary_events.Items.Clear();
        }

        if (ddl_reconSummary_channels.SelectedValue.Equals("7")) // for 'Commerce'
        { 
            // For channel 7 the events were still bound above, but the list is disabled and search
            // enabled at once. This matches btnSearch_Click, which skips the event check and sends
            // no event for that channel.
            ddl_reconSummary_events.Enabled = false;
            btnSearch.Enabled = true;
        }
    }//ddl_reconSummary_channels_SelectedIndexChanged

    /// <summary>
    /// Search follows the event selection here: index 0 disables it and any real event enables it.
    /// </summary>
    protected void ddl_reconSummary_events_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (ddl_reconSummary_events.SelectedIndex > 0)
            btnSearch.Enabled = true;
        else
            btnSearch.Enabled = false;
    }

    /// <summary>
    /// Fills the report 44 event list from the events of channel code 6.
    /// </summary>
    private void loadEvents_SamaCoreAmountRpt()
    {
        ddl_samaCoreAmount_events.DataSource = loadChannelEvents("6");
        ddl_samaCoreAmount_events.DataBind();

        // Unlike the other placeholders, this first item has the explicit value "0", so choosing
        // it sends p4=0 to the report.
        ListItem allItem = new ListItem("All Events", "0");
        ddl_samaCoreAmount_events.Items.Insert(0, allItem);
    }

    /// <summary>
    /// The search button follows the selection in ddl_SAMA_FINC_EVENTS: index 0 disables it and any
    /// later item enables it.
    /// </summary>
    protected void ddl_SAMA_FINC_EVENTS_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (ddl_SAMA_FINC_EVENTS.SelectedIndex > 0)
            btnSearch.Enabled = true;
        else
            btnSearch.Enabled = false;
    }
    
}
