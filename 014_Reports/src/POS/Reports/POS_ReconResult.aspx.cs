/*
 * Serves a report-selection page for POS reconciliation reports. It fills its dropdowns from
 * Oracle stored procedures and shows only the input panel for the report chosen in ddlReports. On
 * Search it checks that panel's inputs and registers a script that opens ../Reports/Default.aspx
 * with an rpt code and p1..pN query values. Each lookup loader opens its own OracleConnection,
 * fills a DataSet from one procedure's cursor output and binds it to a control, often inserting a
 * placeholder at index 0 that later checks read as nothing chosen. Lookups load only when the
 * request is not a postback, while hide() re-applies panel visibility on every request, and report
 * 100 first needs a settlement posting procedure to return success.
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
using Renci.SshNet;

/// <summary>
/// Page for generating POS ReconResult Reports
/// </summary>
public partial class POS_ReconResult : System.Web.UI.Page
{
	protected void Page_Load(object sender, EventArgs e)
	{
		
		// Without a uid in session the user is sent to the login page. Response.Redirect with one
		// argument ends the response, so the int.Parse below never runs on a null session value.
		if(Session["uid"] == null)
			{
				Response.Redirect("../Security/LoginPage.aspx");
			}
		// The group id feeds the permitted-reports lookup, which limits the report list to what
		// this user's group may see.
		int  groupId = Helper.getCurrentUserGroup(int.Parse(Session["uid"].ToString()));
		// Lookup lists are bound only on the first request. On postbacks the controls keep the
		// items they already hold, so the user's selections are not overwritten by a rebind.
		if (!IsPostBack)
		{
			// Runs before the other lookups because a result code of 9 redirects away, so an
			// unauthorised user never triggers the rest of the queries.
			loadPremittedReports(3,groupId); // First item 3 is POSReconResult
			
			loadChannels();
			loadEvents();
			loadStatus5();
			loadStatus6();
			loadChType();
			loadStatus8();
			loadStatus9();
			// One query fills both the recon-channel dropdown used by report 27 and the
			// contra-matched channel dropdown used by report 42.
			loadChannels11();
			loadServices(); // Suspense GL services
			loadClaimType5();

			Textproduct.Visible = false;
			// Called directly to set rowOrigin's starting visibility for the channel selected
			// after binding, because no change event fires on the first load.
			ddlChannels5_SelectedIndexChanged(sender, e);

			ddlType20_SelectedIndexChanged(sender, e);

			// The product list depends on ddlChannel100's current selection, so it is loaded here
			// and again whenever that channel changes.
			loadCSProducts();
			// The report 42 event list stays disabled until a channel other than the placeholder
			// is chosen.
			ddl_contraMatched_events.Enabled = false;
		}

		// Cleared before any control event runs. ASP.NET raises handlers such as btnSearch_Click
		// after Page_Load, so any message they set is the one that reaches the browser.
		lblError.Text = "";
		// Runs on every request, postback or not, so only the panel of the currently selected
		// report is rendered.
		hide();
	}//Page_Load

	//Permitted Reports Newly  ---- LOAD Permitted reports
	private void loadPremittedReports(int reportGroupId,int groupId)
	{

		// Asks the permissions package for the reports that this user and group may see within
		// report group reportGroupId. The uid comes from session and the language is fixed to EN.
		string connStr = Helper.dbConnection();
		OracleConnection conn = new OracleConnection(connStr);
		conn.Open();

		OracleCommand cmd = new OracleCommand();
		cmd.Connection = conn;

		cmd.CommandType = CommandType.StoredProcedure;
		cmd.CommandText = "REPORTS_PERMISSIONS_OPS.GET_ACTIVE_PERMITTED_REPORTS";
		cmd.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
		cmd.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;
		cmd.Parameters.Add("p_group_id", OracleType.Number).Direction = ParameterDirection.Input;
		cmd.Parameters.Add("p_reports_group_id", OracleType.Number).Direction = ParameterDirection.Input;
		cmd.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
		cmd.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
		cmd.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
		// The report rows come back through this ref cursor, and the three p_res_ values report
		// the outcome of the call.
		cmd.Parameters.Add("p_output", OracleType.Cursor).Direction = ParameterDirection.Output;

		// Set values for input parameters
		cmd.Parameters["p_current_uid"].Value = Session["uid"].ToString();
		cmd.Parameters["p_lang"].Value = "EN";
		cmd.Parameters["p_group_id"].Value = groupId;
		cmd.Parameters["p_reports_group_id"].Value = reportGroupId;

		// Execute
		OracleDataAdapter adapter = new OracleDataAdapter(cmd);
		DataSet ds = new DataSet();
		// Fill executes the procedure and populates the output parameters, so p_res_code can still
		// be read from the command after the connection is closed.
		adapter.Fill(ds);
		conn.Close();
		
		// A DBNull code becomes an empty string here, and int.Parse throws on it.
		int res = int.Parse(cmd.Parameters["p_res_code"].Value.ToString());

		if (res == 9)
		{/*9  un-autohrized */
			// Redirect ends the response, so the list below is never bound for an unauthorised
			// user.
			Response.Redirect("../Business/default.aspx?err=1");
		}

		ddlReports.DataSource = ds;
		ddlReports.DataBind();
		// The placeholder is inserted after DataBind so that binding does not remove it. Index 0
		// therefore means no report, and its text matches none of the values tested in
		// btnSearch_Click or hide().
		ddlReports.Items.Insert(0, "------ Reports ------");
	}//LoadPermittedReports

	//Load Service for GL Suspense Accounts - 13-May-2014
	private void loadServices()
	{
		string connStr = Helper.dbConnection();
		OracleConnection conn = new OracleConnection(connStr);
		conn.Open();
		OracleCommand cmd = new OracleCommand();
		cmd.Connection = conn;
		cmd.CommandType = CommandType.StoredProcedure;
		cmd.CommandText = "poslookup_getter.get_merservices_DailyReport";
		// Cursor parameter names differ between procedures (p_servicename here, p_output
		// elsewhere). Each name must match what its procedure declares, because parameters are
		// bound by name.
		cmd.Parameters.Add("p_servicename", OracleType.Cursor).Direction = ParameterDirection.Output;
		OracleDataAdapter adapter = new OracleDataAdapter(cmd);
		DataSet ds = new DataSet();
		adapter.Fill(ds);
		ddlServices.DataSource = ds;
		ddlServices.DataBind();


		conn.Close();
	}

	//load Channel claims 20-08-2012 for reducing Claim Recon Reports
	private void loadChannels()
	{
		string connStr = Helper.dbConnection();
		OracleConnection conn = new OracleConnection(connStr);
		conn.Open();
		OracleCommand cmd = new OracleCommand();
		cmd.Connection = conn;
		cmd.CommandType = CommandType.StoredProcedure;
		cmd.CommandText = "poslookup_getter.get_claimchanneltype";
		cmd.Parameters.Add("p_output", OracleType.Cursor).Direction = ParameterDirection.Output;
		OracleDataAdapter adapter = new OracleDataAdapter(cmd);
		DataSet ds = new DataSet();
		adapter.Fill(ds);
		// Feeds report 25's channel choice. Its value decides both rowOrigin's visibility and the
		// status substitution in btnSearch_Click.
		ddlChannels5.DataSource = ds;
		ddlChannels5.DataBind();


		conn.Close();
	}//load Channel

	//load Event 20-08-2012 for Recon RPTS
	private void loadEvents()
	{
		string connStr = Helper.dbConnection();
		OracleConnection conn = new OracleConnection(connStr);
		conn.Open();
		OracleCommand cmd = new OracleCommand();
		cmd.Connection = conn;
		cmd.CommandType = CommandType.StoredProcedure;
		cmd.CommandText = "poslookup_getter.get_pos_recon_events";
		cmd.Parameters.Add("p_output", OracleType.Cursor).Direction = ParameterDirection.Output;
		OracleDataAdapter adapter = new OracleDataAdapter(cmd);
		DataSet ds = new DataSet();
		adapter.Fill(ds);
		

		conn.Close();
	}//loadEvents

	//Load status 25-08-2012 For Recon RPTS
	private void loadStatus5()
	{
		string connStr = Helper.dbConnection();
		OracleConnection conn = new OracleConnection(connStr);
		conn.Open();
		OracleCommand cmd = new OracleCommand();
		cmd.Connection = conn;
		cmd.CommandType = CommandType.StoredProcedure;
		cmd.CommandText = "poslookup_getter.rprt_grpclaimstatus";
		cmd.Parameters.Add("p_output", OracleType.Cursor).Direction = ParameterDirection.Output;
		OracleDataAdapter adapter = new OracleDataAdapter(cmd);
		DataSet ds = new DataSet();
		adapter.Fill(ds);
		conn.Close();
		// Report 25 sends this selection as p3, unless btnSearch_Click replaces it for channel
		// 003.
		ddlStatus5.DataSource = ds;
		ddlStatus5.DataBind();

	}//LoadStatus05
	
	//Load Status 26-08-2012 for Recon RPTS
  private void loadStatus6()
	{
	string connStr = Helper.dbConnection();
		   OracleConnection conn = new OracleConnection(connStr);
		   conn.Open();
		   OracleCommand cmd = new OracleCommand();
		   cmd.Connection = conn;
		   cmd.CommandType = CommandType.StoredProcedure;
		   cmd.CommandText = "poslookup_getter.get_claim_SAMAStatus";
		   cmd.Parameters.Add( "p_output" , OracleType.Cursor ).Direction = ParameterDirection.Output;
		   OracleDataAdapter adapter = new OracleDataAdapter( cmd );
    
		   DataSet ds = new System.Data.DataSet();
    
		   adapter.Fill( ds );
		   conn.Close();
		   ddlStatus6.DataSource = ds;
		   ddlStatus6.DataBind();
	}

	//load Satus 25-08-2012 for Recon RPTS
	private void loadStatus5_SAMA()
	{
	string connStr = Helper.dbConnection();
		   OracleConnection conn = new OracleConnection(connStr);
		   conn.Open();
		   OracleCommand cmd = new OracleCommand();
		   cmd.Connection = conn;
		   cmd.CommandType = CommandType.StoredProcedure;
		   cmd.CommandText = "poslookup_getter.get_claim_SAMAStatus";
		   cmd.Parameters.Add( "p_output" , OracleType.Cursor ).Direction = ParameterDirection.Output;
		   OracleDataAdapter adapter = new OracleDataAdapter( cmd );
		   DataSet ds = new System.Data.DataSet();
		   adapter.Fill(ds);
		   conn.Close();
		   ddlStatus5.DataSource = ds;
		   ddlStatus5.DataBind();
	}//LoadStatus05

	//load Ch Type 26-08-2012 for RPTS
	private void loadChType()
	{
		string connStr = Helper.dbConnection();
		OracleConnection conn = new OracleConnection(connStr);
		conn.Open();
		OracleCommand cmd = new OracleCommand();
		cmd.Connection = conn;
		cmd.CommandType = CommandType.StoredProcedure;
		cmd.CommandText = "poslookup_getter.get_rpt_channel_types";
		cmd.Parameters.Add("p_output", OracleType.Cursor).Direction = ParameterDirection.Output;
		OracleDataAdapter adapter = new OracleDataAdapter(cmd);
		DataSet ds = new DataSet();
		adapter.Fill(ds);
		conn.Close();
		// Supplies p1 for report 26.
		ddlChType7.DataSource = ds;
		ddlChType7.DataBind();

	}//loadChType

	//load status8 26-08-2012 FOR RPTS
	private void loadStatus8()
	{
		string connStr = Helper.dbConnection();
		OracleConnection conn = new OracleConnection(connStr);
		conn.Open();
		OracleCommand cmd = new OracleCommand();
		cmd.Connection = conn;
		cmd.CommandType = CommandType.StoredProcedure;
		cmd.CommandText = "poslookup_getter.get_posmerchant_status";
		// The cursor here is named c_merchant_status, and loadStatus9 uses c_terminal_status. Both
		// must match their procedures' declarations.
		cmd.Parameters.Add("c_merchant_status", OracleType.Cursor).Direction = ParameterDirection.Output;
		OracleDataAdapter adapter = new OracleDataAdapter(cmd);
		DataSet ds = new DataSet();
		adapter.Fill(ds);
		conn.Close();

		ddlStatus8.DataSource = ds;
		ddlStatus8.DataBind();

	}//loadStatus8
	
	//load status9 26-08-2012 for RPTS
	private void loadStatus9()
	{
		string connStr = Helper.dbConnection();
		OracleConnection conn = new OracleConnection(connStr);
		conn.Open();
		OracleCommand cmd = new OracleCommand();
		cmd.Connection = conn;
		cmd.CommandType = CommandType.StoredProcedure;
		cmd.CommandText = "poslookup_getter.get_terminal_status";
		cmd.Parameters.Add("c_terminal_status", OracleType.Cursor).Direction = ParameterDirection.Output;
		OracleDataAdapter adapter = new OracleDataAdapter(cmd);
		DataSet ds = new DataSet();
		adapter.Fill(ds);
		conn.Close();

		ddlStatus9.DataSource = ds;
		ddlStatus9.DataBind();

	}//LoadStatus9

	//FOR RPTS
	private void loadChannels11()
	{
		string connStr = Helper.dbConnection();
		OracleConnection conn = new OracleConnection(connStr);
		conn.Open();
		OracleCommand cmd = new OracleCommand();
		cmd.Connection = conn;
		cmd.CommandType = CommandType.StoredProcedure;
		cmd.CommandText = "LOOKUP_GETTER.get_recon_job_channels_rpt";
		cmd.Parameters.Add("p_recon_channels", OracleType.Cursor).Direction = ParameterDirection.Output;
		OracleDataAdapter adapter = new OracleDataAdapter(cmd);
		DataSet ds = new DataSet();
		adapter.Fill(ds);
		ddlChannels11.DataSource = ds;
		ddlChannels11.DataBind();

		// The same DataSet is bound to both dropdowns, and each gets its own placeholder
		// afterwards. Index 0 then means no channel in both the report 27 and report 42 checks.
		ddl_contraMatched_channels.DataSource = ds;
		ddl_contraMatched_channels.DataBind();
		ddl_contraMatched_channels.Items.Insert(0, "------ Channels ------");

		ddlChannels11.Items.Insert(0, "------ Channels ------");

		conn.Close();
	}

	/// <summary>
	/// Returns the events of one recon channel instead of binding them, so that report 27's and
	/// report 42's event dropdowns can share it. The connection is closed here after Fill, before
	/// the DataSet is handed back.
	/// </summary>
	private DataSet loadChannelEvents11(string selectedChannelId)
	{

		string connStr = Helper.dbConnection();
		OracleConnection conn = new OracleConnection(connStr);
		conn.Open();
		OracleCommand cmd = new OracleCommand();
		cmd.Connection = conn;
		cmd.CommandType = CommandType.StoredProcedure;
		cmd.CommandText = "LOOKUP_GETTER.Get_Recon_Channel_Events";
		cmd.Parameters.Add("p_rc_code", OracleType.VarChar).Direction = ParameterDirection.Input;
		cmd.Parameters.Add("p_recon_events", OracleType.Cursor).Direction = ParameterDirection.Output;

		cmd.Parameters["p_rc_code"].Value = selectedChannelId;


		OracleDataAdapter adapter = new OracleDataAdapter(cmd);
		DataSet ds = new DataSet();
		adapter.Fill(ds);
		conn.Close();
		return ds;
	}

	//LoadClaimType - Added - 20-08-2012 for RECON Reports
	private void loadClaimType5()
	{
		string connStr = Helper.dbConnection();
		OracleConnection conn = new OracleConnection(connStr);
		conn.Open();
		OracleCommand cmd = new OracleCommand();
		cmd.Connection = conn;
		cmd.CommandType = CommandType.StoredProcedure;
		cmd.CommandText = "poslookup_getter.get_claimtype";
		cmd.Parameters.Add("p_product", OracleType.Number).Direction = ParameterDirection.Input;
		cmd.Parameters.Add("p_output", OracleType.Cursor).Direction = ParameterDirection.Output;
		// The claim-type list is always requested for product 2.
		cmd.Parameters["p_product"].Value = "2";
		OracleDataAdapter adapter = new OracleDataAdapter(cmd);
		DataSet ds = new DataSet();
		adapter.Fill(ds);
		ddlClaimType5.DataSource = ds;
		ddlClaimType5.DataBind();
		// Report 25 treats this index-0 placeholder as no filter and sends an empty p8.
		ddlClaimType5.Items.Insert(0, "------ All ------");

		conn.Close();
	}//LoadClaimType

	private void loadFileNames()
	{
	}

	// Encodes a report parameter value for the query string inside the window.open script literal
	private static string urlParam(string value)
	{
		// UrlEncode runs first so that &, = and spaces cannot split the query string (a space
		// becomes + and & becomes %26). JavaScriptStringEncode then escapes quotes and backslashes
		// so the value cannot end the single-quoted window.open argument.
		return HttpUtility.JavaScriptStringEncode(HttpUtility.UrlEncode(value));
	}

	//Department and Date - 20-08-2012 for RECON
	protected void ddlChannels11_SelectedIndexChanged(object sender, EventArgs e)
	{
		// Events are cleared first, so choosing the placeholder channel leaves the event list
		// empty instead of showing the previous channel's events.
		ddlEvents11.Items.Clear();
		if (ddlChannels11.SelectedIndex > 0)
		{
			// The value is parsed as an int, which throws on non-numeric text and drops leading
			// zeros; for example, a value of 007 is passed on as 7.
			int id = int.Parse(ddlChannels11.SelectedValue.ToString());
			ddlEvents11.DataSource = loadChannelEvents11(id.ToString());
			ddlEvents11.DataBind();
			// Report 27's "please select an Event" check looks for this placeholder at index 0.
			ddlEvents11.Items.Insert(0, "------Event-----");
		}




	}
	
	//19-03-2013 cssSettlement
	private bool cssSettlement(ref string error)
	{
		// Runs the settlement GL posting procedure for report 100 with the chosen channel, product
		// and raw from/to picker dates. It returns true only when p_res_code is 0, and error
		// receives p_res_msg whether the call succeeds or not.
		string connStr = Helper.dbConnection();
		OracleConnection conn = new System.Data.OracleClient.OracleConnection(connStr);
		conn.Open();

		OracleCommand cmd = new OracleCommand();
		cmd.Connection = conn;
		cmd.CommandType = CommandType.StoredProcedure;
		cmd.CommandText = "gl_posting_approver.CSSettlement_GlPOST_Rpt";

		//Parameter 
		cmd.Parameters.Add("P_Product", OracleType.Number).Direction = ParameterDirection.Input;
		cmd.Parameters.Add("p_rc_code", OracleType.VarChar).Direction = ParameterDirection.Input;
		cmd.Parameters.Add("P_FromDate", OracleType.VarChar).Direction = ParameterDirection.Input;
		cmd.Parameters.Add("P_ToDate", OracleType.VarChar).Direction = ParameterDirection.Input;

		//OutPut Parameter
		cmd.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
		cmd.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
		cmd.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;

		// Index 0 is the ALL entry that loadCSProducts inserts. It is sent as a database null, not
		// as the text ALL.
		if (ddlProduct100.SelectedIndex == 0)
		{
			cmd.Parameters["P_Product"].Value = OracleNumber.Null;
		}
		else
			cmd.Parameters["P_Product"].Value = ddlProduct100.SelectedValue;

		//Set Values
		cmd.Parameters["p_rc_code"].Value = ddlChannel100.SelectedValue;
		cmd.Parameters["P_FromDate"].Value = date100From.date;
		cmd.Parameters["P_ToDate"].Value = date100To.date;

		//Execute
		cmd.ExecuteNonQuery();
		conn.Close();

		// Output values stay readable on the command after Close. A null code turns into an empty
		// string, which is not "0" and so counts as failure.
		string res = cmd.Parameters["p_res_code"].Value.ToString();
		error = cmd.Parameters["p_res_msg"].Value.ToString();
		if (res == "0")
		{
			return true;
		}
		else
		{
			return false;
		}
	}

	// Search Button - Clicks - METHOD, Written - 20-08-2012 for RECON Reports
	protected void btnSearch_Click(object sender, EventArgs e)
	{
		// Each block below tests ddlReports.SelectedValue against a different value, so at most
		// one block runs. Every successful block registers a script that opens Default.aspx in a
		// window named Report, so a later report reuses that same window.
		if (ddlReports.SelectedValue == "100")
		{
			if (date100From.date.Length == 0 || date100To.date.Length == 0)
			{
				lblError.Text = "please enter a date";
			}
			else
			{
				string error = "";
				// A failed posting stops the click here with the procedure's message, and no
				// report window opens.
				if (!cssSettlement(ref error))
				{
					lblError.Text = error;
					return;
				}

				string rcCode = ddlChannel100.SelectedValue;
				string fromDate = date100From.date;
				string toDate = date100To.date;

				// The picker value is read as yyMMdd: the first two digits plus 2000 give the
				// year, followed by month and day. Text shorter than six characters makes
				// Substring throw.
				DateTime date1 = new DateTime(int.Parse(date100From.date.Substring(0, 2)) + 2000, int.Parse(date100From.date.Substring(2, 2)), int.Parse(date100From.date.Substring(4, 2)));

				DateTime date2 = new DateTime(int.Parse(date100To.date.Substring(0, 2)) + 2000, int.Parse(date100To.date.Substring(2, 2)), int.Parse(date100To.date.Substring(4, 2)));

				// The limit applies to the difference, so a 30-day span passes and a 31-day span
				// is refused. A To date earlier than From gives a negative span, which is not over
				// 30.
				TimeSpan diff = date2 - date1;
				if (diff.TotalDays > 30)
				{
					lblError.Text = "Date range can't be more than 30 days";

				}
				else
				{
					// p1 and p3 carry the display texts of the channel and product, not their
					// values. p2 is a From/To label built from the pickers' formatted dates.
					ScriptManager.RegisterClientScriptBlock(this, typeof(string), "new window", "window.open('../Reports/Default.aspx?rpt=9000&p1=" + urlParam(ddlChannel100.SelectedItem.Text) + "&p2=" + urlParam("From:" + date100From.FormatedDate + " To:" + date100To.FormatedDate) + "&p3=" + urlParam(ddlProduct100.SelectedItem.Text) + "','Report')", true);
				}
			}
		}
		if (ddlReports.SelectedValue == "101")
		{
			// SR passes the six-digit picker date unchanged. DR prefixes 20 to form an eight-digit
			// date and adds a fixed product type and channel code.
			if (ddtype.SelectedValue == "SR")
			{
				string sDate = rMCBS_sdate.date;
				String rpt = "rpt=1008&p1=" + urlParam(sDate);
				ScriptManager.RegisterClientScriptBlock(this, typeof(string), "new window", "window.open('../Reports/Default.aspx?" + rpt + "','Report')", true);
			}
			else if (ddtype.SelectedValue == "DR")
			{
				String sDate = "20" + rMCBS_sdate.date;
				String pdType = "MC BILL";
				String chCode = "11";
				String rpt = "rpt=1009&p1=" + urlParam(sDate) + "&p2=" + urlParam(pdType) + "&p3=" + urlParam(chCode);
				ScriptManager.RegisterClientScriptBlock(this, typeof(string), "new window", "window.open('../Reports/Default.aspx?" + rpt + "','Report')", true);
			}
		}
		// Reports 21 and 23 send the start date as p1, the terminal ID as p2 and the end date as
		// p3. Only the dates are checked, so the terminal ID may be empty.
		if (ddlReports.SelectedValue == "21")	//ori 1
		{
			if (fromDate1.date.Length == 0 || toDate1.date.Length == 0)
			{
				lblError.Text = "please enter a date";
			}
			else
			{
				string sDate = fromDate1.date;
				string eDate = toDate1.date;
				string tID = txtTerminalID1.Text;
				ScriptManager.RegisterClientScriptBlock(this, typeof(string), "new window", "window.open('../Reports/Default.aspx?rpt=201&p1=" + urlParam(sDate) + "&p2=" + urlParam(tID) + "&p3=" + urlParam(eDate) + "','Report')", true);
			}
		}

		if (ddlReports.SelectedValue == "22")	//ori 2
		{
			// Only the date is checked here, and the terminal ID and time are sent even when they
			// are empty.
			if (DatePicker2.date.Length == 0)
			{
				lblError.Text = "please enter a date and time";
			}
			else
			{
				string currDate1 = DatePicker2.date;
				string tID1 = txtTerminalID2.Text;
				string time = txtTime2.Text;

				ScriptManager.RegisterClientScriptBlock(this, typeof(string), "new window", "window.open('../Reports/Default.aspx?rpt=202&p1=" + urlParam(currDate1) + "&p2=" + urlParam(tID1) + "&p3=" + urlParam(time) + "','Report')", true);
			}
		}
		if (ddlReports.SelectedValue == "23")	//ori 3
		{
			if (fromDate3.date.Length == 0 || toDate3.date.Length == 0)
			{
				lblError.Text = "please enter a date";
			}
			else
			{
				string sDate2 = fromDate3.date;
				string eDate2 = toDate3.date;
				string tID2 = txtTerminalID3.Text;

				ScriptManager.RegisterClientScriptBlock(this, typeof(string), "new window", "window.open('../Reports/Default.aspx?rpt=203&p1=" + urlParam(sDate2) + "&p2=" + urlParam(tID2) + "&p3=" + urlParam(eDate2) + "','Report')", true);
			}
		}

		if (ddlReports.SelectedValue == "24")	//ori 4
		{
			if (DatePicker4.date.Length == 0 || txtTime4.Text.Length == 0)
			{
				lblError.Text = "please enter a date and time";
			}
			else
			{
				string date = DatePicker4.date;
				string tID = txtTerminalID4.Text;
				string time = "235959";
				if (txtTime4.Text.Length > 0)
					time = txtTime4.Text;

				ScriptManager.RegisterClientScriptBlock(this, typeof(string), "new window", "window.open('../Reports/Default.aspx?rpt=204&p1=" + urlParam(date) + "&p2=" + urlParam(tID) + "&p3=" + urlParam(time) + "','Report')", true);
			}
		}

		if (ddlReports.SelectedValue == "25")	//ori 5
		{
			if (fromDate5.date.Length == 0 || toDate5.date.Length == 0)
			{
				lblError.Text = "please enter a date";
			}
			else
			{
				string C, Status;
				C = "";
				// For channel 003 together with status 1, the status sent becomes 301. Every other
				// combination sends the selected status unchanged.
				if (ddlChannels5.SelectedValue == "003" && ddlStatus5.SelectedValue == "1")
				{
					C = ddlChannels5.SelectedValue;
					Status = "301";//301; EST 2 FEB
				}
				else
				{
					C = ddlChannels5.SelectedValue;
					Status = ddlStatus5.SelectedValue;
				}
				string fDate = fromDate5.date;
				string lDate = toDate5.date;
				string product = Textproduct.Text;
				string originator = ddlOrigin.SelectedValue;
				string claimType = "";
				// Index 0 is the All placeholder from loadClaimType5, so no selection leaves
				// claimType empty.
				if (ddlClaimType5.SelectedIndex > 0) { claimType = ddlClaimType5.SelectedValue; }
				ScriptManager.RegisterClientScriptBlock(this, typeof(string), "new window", "window.open('../Reports/Default.aspx?rpt=205&p2=" + urlParam(C) + "&p3=" + urlParam(Status) + "&p4=" + urlParam(fDate) + "&p5=" + urlParam(lDate) + "&p6=" + urlParam(product) + "&p7=" + urlParam(originator) + "&p8=" + urlParam(claimType) + "','Report')", true);
			}
		}
		if (ddlReports.SelectedValue == "26")	//ori 6
		{
			if (procDate7.date.Length == 0)
			{
				lblError.Text = "please enter a date";
			}
			else
			{
				//rpt=207p1=Channeltypep2=Processdatep3=Userid
				string chType = ddlChType7.SelectedValue;
				string prDate = procDate7.date;
				string userId = txtuserid.Text;
				ScriptManager.RegisterClientScriptBlock(this, typeof(string), "new window", "window.open('../Reports/Default.aspx?rpt=207&p1=" + urlParam(chType) + "&p2=" + urlParam(prDate) + "&p3=" + urlParam(userId) + "','Report')", true);
			}
		}

		if (ddlReports.SelectedValue == "27")	//ori 7
		{
			// The checks run in order (date, then channel, then event), so only the first missing
			// input is reported.
			if (settlDate11.date.Length == 0)
			{
				lblError.Text = "please enter a date";
			}
			else if (ddlChannels11.SelectedIndex == 0)
			{
				lblError.Text = "please select the channel & Event";
			}
			else if (ddlEvents11.SelectedIndex == 0)
			{
				lblError.Text = "please select an Event";
			}
			else
			{
				//rpt=211p1=eventp2=Settldatep3=finanical
				string C = ddlEvents11.SelectedValue;
				string S = settlDate11.date;
				string F = ddlFinancial.SelectedValue;

				ScriptManager.RegisterClientScriptBlock(this, typeof(string), "new window", "window.open('../Reports/Default.aspx?rpt=211&p1=" + urlParam(C) + "&p2=" + urlParam(S) + "&p3=" + urlParam(F) + "','Report')", true);
			}
		}

		if (ddlReports.SelectedValue == "28")	//ori 8
		{
			if (settlDate12.date.Length == 0)
			{
				lblError.Text = "please enter a date";
			}
			else
			{
				string C = txtClientNo12.Text;
				string S = settlDate12.date;

				ScriptManager.RegisterClientScriptBlock(this, typeof(string), "new window", "window.open('../Reports/Default.aspx?rpt=212&p1=" + urlParam(C) + "&p2=" + urlParam(S) + "','Report')", true);
			}
		}
		//rpt=214&p1=accountno&p2=datefrom&p3=dateto		
		if (ddlReports.SelectedValue == "29")	//ori 9
		{
			// All three inputs are required, and a single message covers any that are missing.
			if (txtAccNo14.Text.Length == 0 || dateFrom14.date.Length == 0 || dateTo14.date.Length == 0)
			{
				lblError.Text = "please enter all fields";
			}
			else
			{

				string C = txtAccNo14.Text;
				string S = dateFrom14.date;
				string F = dateTo14.date;

				ScriptManager.RegisterClientScriptBlock(this, typeof(string), "new window", "window.open('../Reports/Default.aspx?rpt=214&p1=" + urlParam(C) + "&p2=" + urlParam(S) + "&p3=" + urlParam(F) + "','Report')", true);
			}
		}

		if (ddlReports.SelectedValue == "30")	//ori 10
		{
			if (DatePicker15.date.Length == 0 || txtClientNo15.Text.Length == 0)
			{
				lblError.Text = "please enter All fields";
			}
			else
			{
				string currDate1 = DatePicker15.date;
				string cNo = txtClientNo15.Text;

				ScriptManager.RegisterClientScriptBlock(this, typeof(string), "new window", "window.open('../Reports/Default.aspx?rpt=215&p1=" + urlParam(currDate1) + "&p2=" + urlParam(cNo) + "','Report')", true);
			}
		}

		if (ddlReports.SelectedValue == "31")	//ori 11 - User Wise
		{
			// User and both dates are required. The from and to times are optional and are sent as
			// typed.
			if (FromDate16.date.Length == 0 || Todate16.date.Length == 0 || User_ID.Text.Length == 0)
			{
				lblError.Text = "please enter All fields";
			}
			else
			{
				string user = User_ID.Text;
				string fDate = FromDate16.date;
				string tDate = Todate16.date;
				string fTime = fromtime.Text;
				string tTime = totime.Text;
				ScriptManager.RegisterClientScriptBlock(this, typeof(string), "new window", "window.open('../Reports/Default.aspx?rpt=216&p1=" + urlParam(user) + "&p2=" + urlParam(fDate) + "&p3=" + urlParam(tDate) + "&p4=" + urlParam(fTime) + "&p5=" + urlParam(tTime) + "','Report')", true);
			}
		}

		// Reports 32, 33 and 34 skip validation and send a fixed p2 of 2 next to their single
		// input.
		if (ddlReports.SelectedValue == "32")	//ori 12 - User Wise (With Out Date)
		{
			string C = ddlType19.SelectedValue;
			string G = "2";
			ScriptManager.RegisterClientScriptBlock(this, typeof(string), "new window", "window.open('../Reports/Default.aspx?rpt=219&p1=" + urlParam(C) + "&p2=" + urlParam(G) + "','Report')", true);
		}

		if (ddlReports.SelectedValue == "33")	//ori 13 - UnMatched Claims - User Wise
		{
			string C = ddlClaimDate20.date;
			string G = "2";
			ScriptManager.RegisterClientScriptBlock(this, typeof(string), "new window", "window.open('../Reports/Default.aspx?rpt=220&p1=" + urlParam(C) + "&p2=" + urlParam(G) + "','Report')", true);
		}

		if (ddlReports.SelectedValue == "34")	//ori 14 - Disputed Report
		{
			string C = ddlType21.SelectedValue;
			string G = "2";
			ScriptManager.RegisterClientScriptBlock(this, typeof(string), "new window", "window.open('../Reports/Default.aspx?rpt=221&p1=" + urlParam(C) + "&p2=" + urlParam(G) + "','Report')", true);
		}
		if (ddlReports.SelectedValue == "42") 
		{
			// The date is checked first, then that both channel and event are past their
			// placeholders. The signed-in uid is sent as p4.
			if (dtp_contraMatched_date.date != null && dtp_contraMatched_date.date.Length != 0)
			{
				if (ddl_contraMatched_channels.SelectedIndex > 0 && ddl_contraMatched_events.SelectedIndex > 0)
				{
					string channel = ddl_contraMatched_channels.SelectedValue;
					string eventCode = ddl_contraMatched_events.SelectedValue;
					string date_contraMatched_selectedDate = dtp_contraMatched_date.date;
					string date_contraMatched_uid = Session["uid"].ToString();
					ScriptManager.RegisterClientScriptBlock(this, typeof(string), "new window", "window.open('../Reports/Default.aspx?rpt=1041&p1=" + urlParam(channel) + "&p2=" + urlParam(eventCode) + "&p3=" + urlParam(date_contraMatched_selectedDate) + "&p4=" + urlParam(date_contraMatched_uid) + "','Report')", true);
				}
				else
				{
					lblError.Text = "Please select Channel and Event.";
					
				}
			}
			else
			{
				lblError.Text = "Please select a date.";
			}
		}
		if (ddlReports.SelectedValue == "46")
		{
			string dateFrom = dtp_claimsNoAction_fromDate.date;
			string dateTo = dtp_claimsNoAction_toDate.date;
			if (dateFrom.Length != 0 && dateTo.Length != 0)
			{
				// ParseExact converts the six-digit yyMMdd picker value to eight-digit yyyyMMdd
				// and throws FormatException if the value has any other shape.
				dateFrom = DateTime.ParseExact(dtp_claimsNoAction_fromDate.date, "yyMMdd", null).ToString("yyyyMMdd");
				dateTo = DateTime.ParseExact(dtp_claimsNoAction_toDate.date, "yyMMdd", null).ToString("yyyyMMdd");
				string claimsNoAction_selectedDateFrom = dateFrom;
				string claimsNoAction_selectedDateTo = dateTo;
				string claimsNoAction_uid = Session["uid"].ToString();
				ScriptManager.RegisterClientScriptBlock(this, typeof(string), "new window", "window.open('../Reports/Default.aspx?rpt=1046&p1=" + urlParam(claimsNoAction_selectedDateFrom) + "&p2=" + urlParam(claimsNoAction_selectedDateTo) + "&p3=" + urlParam(claimsNoAction_uid) + "','Report')", true);
			}
			else
			{
				lblError.Text = "Please select a period.";
			
			}
		}
		if (ddlReports.SelectedValue == "48")
		{
			string dateFrom_debitedClaims = dtp_debitedClaims_fromDate.date;
			string dateTo_debitedClaims = dtp_debitedClaims_toDate.date;
			string acctNumber = txt_debitedClaims_acctNumber.Text;
			if (acctNumber.Length != 0 && dateFrom_debitedClaims.Length != 0 && dateTo_debitedClaims.Length != 0)
			{
				
				String debitedClaims_accNumber = acctNumber;
				String debitedClaims_dateFrom = dateFrom_debitedClaims;
				String debitedClaims_dateTo = dateTo_debitedClaims;
				String debitedClaims_uid = Session["uid"].ToString();
				ScriptManager.RegisterClientScriptBlock(this, typeof(string), "new window", "window.open('../Reports/Default.aspx?rpt=1048&p1=" + urlParam(debitedClaims_accNumber) + "&p2=" + urlParam(debitedClaims_dateFrom) + "&p3=" + urlParam(debitedClaims_dateTo) + "&p4=" + urlParam(debitedClaims_uid) + "','Report')", true);
			}
			else
			{
				// When several inputs are missing, the account number message takes priority over
				// the period message.
				if (acctNumber.Length == 0)
				{
					lblError.Text = "Please enter an account number.";
				}
				else if(dateFrom_debitedClaims.Length == 0 || dateTo_debitedClaims.Length == 0)
				{
					lblError.Text = "Please select a period.";
				}

			}
		}
		if (ddlReports.SelectedValue == "58")
		{
			
			if (dtpProof.date.Length == 0 )
			{
				lblError.Text = " Please enter a date";
			}
			else
			{
				
				string dateTime = dtpProof.date;
				string formatedDate = dtpProof.FormatedDate;
				// The two digits are used directly as the year, and the dd-MM-yy format below
				// gives the same two digits back. funcDate is therefore the day before the picked
				// date, and a first of the month rolls back to the previous month's last day.
				DateTime date = new DateTime(int.Parse( dateTime.Substring(0, 2)), int.Parse( dateTime.Substring(2, 2)) , int.Parse( dateTime.Substring(4, 2)));
				date = date.AddDays(-1);
				string funcDate = date.ToString("dd-MM-yy");
				string typeVal = ddlProofAccountReport.SelectedValue;
				// p1 is the raw picker value, p3 its formatted text and p4 the previous day
				// computed above.
				ScriptManager.RegisterClientScriptBlock(this, typeof(string), "new window", "window.open('../Reports/Default.aspx?rpt=510&p1=" + urlParam(dateTime) + "&p2=" + urlParam(typeVal) + "&p3=" + urlParam(formatedDate) + "&p4=" + urlParam(funcDate) + "','Report')", true);
			}
		}
		if (ddlReports.SelectedValue == "61")
		{

			// From and To are checked separately so that the message names whichever one is
			// missing.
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

				string fromDate_ = dtpClaimsProof_From.date;
				string toDate_ = dtpClaimsProof_To.date;
				string clProofPer = ddlClaimsProofPeriod.SelectedValue;
				string fromFormatedDate_ = dtpClaimsProof_From.FormatedDate;
				string toFormatedDate_ = dtpClaimsProof_To.FormatedDate;
				string reportType = ddlReportType.SelectedValue;
				ScriptManager.RegisterClientScriptBlock(this, typeof(string), "new window", "window.open('../Reports/Default.aspx?rpt=513&p1=" + urlParam(fromDate_) + "&p2=" + urlParam(toDate_) + "&p3=" + urlParam(clProofPer) + "&p4=" + urlParam(fromFormatedDate_) + "&p5=" + urlParam(toFormatedDate_) + "&p6=" + urlParam(reportType) + "','Report')", true);
			}
		}
		if (ddlReports.SelectedValue == "63")
		{
			string reconDate = dtUnmatchTerminalRecon.date;
			// The terminal ID is trimmed, so input made only of spaces counts as missing.
			string term_ID = TextBoxTerm_ID.Text.Trim();
			if (reconDate.Length != 0 && !String.IsNullOrWhiteSpace(term_ID))
			{

				String unmatchedTerm_reconDate = reconDate;
				String unmatchedTerm_term_ID = term_ID;
				String unmatchedTerm_uid = Session["uid"].ToString();
				ScriptManager.RegisterClientScriptBlock(this, typeof(string), "new window", "window.open('../Reports/Default.aspx?rpt=1054&p1=" + urlParam(unmatchedTerm_reconDate) + "&p2=" + urlParam(unmatchedTerm_term_ID) + "&p3=" + urlParam(unmatchedTerm_uid) + "','Report')", true);
			}
			else
			{
				lblError.Text = "Please select a Date and Terminal ID";  
			}
		}
		if (ddlReports.SelectedValue == "112")
		{

			// Report 112 is sent without validation, so an empty settlement date goes through as
			// an empty p1.
			string sDate = VSettldate.date;
			string reportType = ddVisaCTFrpt.SelectedValue;
			String rpt = "rpt=1017&p1=" + urlParam(sDate) + "&p2=" + urlParam(reportType);
			ScriptManager.RegisterClientScriptBlock(this, typeof(string), "new window", "window.open('../Reports/Default.aspx?" + rpt + "','Report')", true);
		}
	}//Search Button - Onclicks
	protected void ddlReports_SelectedIndexChanged(object sender, EventArgs e)
	{
		// Re-enables Search, which the report 42 channel and event handlers may have disabled,
		// then shows the new report's panel.
		btnSearch.Enabled = true;
		hide();
	}


	private void hide()
	{
		// Every panel is hidden first, and the switch below then shows the one for the selected
		// report. At most one panel is visible, and the placeholder falls to default and shows
		// none.
		row1.Visible = false;
		row2.Visible = false;
		row3.Visible = false;
		row4.Visible = false;
		rMCBS.Visible = false;
		row5.Visible = false;
		row6.Visible = false;
		row7.Visible = false;
		row8.Visible = false;
		row9.Visible = false;
		row10.Visible = false;
		row11.Visible = false;
		row12.Visible = false;
		row13.Visible = false;
		row14.Visible = false;
		row15.Visible = false;
		row16.Visible = false;
		row17.Visible = false;
		row19.Visible = false;
		row20.Visible = false;
		row21.Visible = false;
		
		row30.Visible = false;
		row100.Visible = false;
		VisaCTF.Visible = false;
		//new 04-01-2017
		tbl_rpt_contraMatched.Visible = false;
		tbl_rpt_claimsNoAction.Visible = false;
		tbl_rpt_debitedClaims.Visible = false;

		tblProofAccountReport.Visible = false;

		// new - jan 2018 - claims proof within period
		tblClaimsProofPeriod.Visible = false;

        // new - jan 2018 - unmatch erminal Recon
        tblUnmatchTerminalRecon.Visible = false;
		
	// Report values do not map to row numbers in sequence; for example, 26 shows row7 and 27 shows
	// row11. Each case must show the panel holding the controls that the matching btnSearch_Click
	// block reads.
	switch(ddlReports.SelectedValue)
	{
		default:
			break;
		case "21":
			row1.Visible = true;
			break;
		case "22":
			row2.Visible = true;
			break;
		case "23":
			row3.Visible = true;
			break;
		case "24":
			row4.Visible = true;
			break;
		case "25":
			row5.Visible = true;
			break;
		case "26":
			row7.Visible = true;
			break;
		case "27":
			row11.Visible = true;
			break;
		case "28":
			row12.Visible  = true;
			break;
		case "29":
			row14.Visible = true;
			break;
		case "30":
			row15.Visible = true;
			break;
		case "31":
			row16.Visible = true;
			break;
		case "32":
			row19.Visible = true;
			break;
		case "33":
			row20.Visible = true;
			break;
		case "34":
			row21.Visible = true;
			break;
		case "42":
			tbl_rpt_contraMatched.Visible = true;
			break;
		case "46":
			tbl_rpt_claimsNoAction.Visible = true;
			break;
		case "48":
			tbl_rpt_debitedClaims.Visible = true;
			break;
		case "58":
			tblProofAccountReport.Visible = true;
			break;
		case "61":
			tblClaimsProofPeriod.Visible = true;
			break;
        case "63":
            tblUnmatchTerminalRecon.Visible = true;
            break;
		case "100":
				row100.Visible = true;
				break;
		case "101":
			rMCBS.Visible = true;
			break;
		case "112":
			VisaCTF.Visible = true;
			break;
		}
	}


	//Event Calls - Written - 20-08-2012 for RECON
	//ChannelId - CHANGED
	protected void ddlChannels5_SelectedIndexChanged(object sender, EventArgs e)
	{
		// The origin row appears only for channel 003, the same channel value that can trigger
		// report 25's status substitution.
		if (ddlChannels5.SelectedValue.Equals("003"))
		{
			rowOrigin.Visible = true;
		}
		else
		{
			rowOrigin.Visible = false;
		}
	}

	//FileType
	protected void ddlType20_SelectedIndexChanged(object sender, EventArgs e)
	{
		loadFileNames();
	}

	protected void ddl_contraMatched_channels_SelectedIndexChanged(object sender, EventArgs e)
	{
		// Search stays disabled until a real event is chosen.
		// ddl_contraMatched_events_SelectedIndexChanged or a change of report enables it again.
		btnSearch.Enabled = false;

		//load Events only if channel no is seclected else <All>


		string channelID = ddl_contraMatched_channels.SelectedValue;
		// Index 0 is the channel placeholder, and choosing it empties and disables the event list.
		if (ddl_contraMatched_channels.SelectedIndex > 0)
        {
			ddl_contraMatched_events.DataSource = loadChannelEvents11(channelID);

			ddl_contraMatched_events.DataBind();
			// This placeholder at index 0 is what report 42's check and the events handler treat
			// as no event.
			ddl_contraMatched_events.Items.Insert(0, "----------- Select Event -----------");//Select Event
			ddl_contraMatched_events.Enabled = true;
		} else
		{//All is selected
			ddl_contraMatched_events.Enabled = false;
			ddl_contraMatched_events.Items.Clear();
		}
	}

	protected void ddl_contraMatched_events_SelectedIndexChanged(object sender, EventArgs e)
	{
		// Only an event past the placeholder enables Search.
		if (ddl_contraMatched_events.SelectedIndex > 0)
		{
			btnSearch.Enabled = true;
		} else
			btnSearch.Enabled = false;
	}

	protected void ddlChannel100_SelectedIndexChanged(object sender, EventArgs e)
	{
		// Changing the channel rebuilds the product list for that channel.
		loadCSProducts();

	}

	private void loadCSProducts()
	{
		// Reads the channel currently selected in ddlChannel100, so the result follows whatever
		// that control holds when this runs.
		string channel = ddlChannel100.SelectedValue;

		string connStr = Helper.dbConnection();
		OracleConnection conn = new OracleConnection(connStr);
		conn.Open();

		OracleCommand cmd = new OracleCommand();
		cmd.Connection = conn;
		cmd.CommandType = CommandType.StoredProcedure;
		cmd.CommandText = "CS_SETTL_INFO_EDITOR.Get_CS_Channel_products";
		cmd.Parameters.Add("p_channel", OracleType.VarChar).Direction = ParameterDirection.Input;
		cmd.Parameters.Add("p_output", OracleType.Cursor).Direction = ParameterDirection.Output;

		cmd.Parameters["p_channel"].Value = channel;

		OracleDataAdapter adapter = new OracleDataAdapter(cmd);
		DataSet ds = new DataSet();
		adapter.Fill(ds);
		ddlProduct100.DataSource = ds;
		ddlProduct100.DataBind();
		// ALL at index 0 is what cssSettlement sends as a null product, and report 100 passes it
		// as the p3 text.
		ddlProduct100.Items.Insert(0, "ALL");
		conn.Close();
	}
}//POS_ReconResult
