/*
 * ASP.NET page that looks up POS settlement data either for one terminal number over a date range
 * or for all terminals of a client number, then lets the user drill down from terminals to
 * services to transactions. Each level calls a stored procedure in the Oracle package
 * pos_merch_settl_viewer, fills a DataSet from its output cursor and binds it to a grid inside a
 * panel. Showing a level hides the deeper ones. The selected terminal's key, date and time and the
 * selected service code are kept in ViewState so that grid paging can re-run the same query. "p"
 * row commands open a report page in a new browser window, built from the session uid and the
 * row's values.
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


/// <summary>
/// Implementing IRequiresSessionState gives the page session access, which every query needs for
/// Session["uid"].
/// </summary>
public class POS_MerchantSettle : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    protected RadioButton rdTerminalNo;
    protected RadioButton rdMerchants;
    protected TextBox txtTerminalNo;
    protected HtmlTableRow rowAccount;
    protected TextBox txtClientNumber;
    protected HtmlTableRow rowMerchant;
    protected UserControls_DatePicker dtFrom;
    protected UserControls_DatePicker dtTo;
    protected HtmlTableRow rowDates;
    protected Button btnSearch;
    protected Label lblError;
    protected GridView gvTerminals;
    protected Panel pnlTerminals;
    protected GridView gvServices;
    protected Panel pnlServices;
    protected GridView gvTxn;
    protected Panel pnlTxn;

    /// <summary>
    /// Casts the context profile to DefaultProfile, so a profile of any other type throws
    /// InvalidCastException here.
    /// </summary>
    protected System.Web.Profile.DefaultProfile Profile
    {
        get
        {
            return ((System.Web.Profile.DefaultProfile)this.Context.Profile);
        }
    }
    protected System.Web.HttpApplication ApplicationInstance
    {
        get { return this.Context.ApplicationInstance; }
    }
    protected void Page_Load(object sender, EventArgs e)
    {
        // Runs only on the first request. It defaults to client-number mode and fills the date
        // pickers with the first of the current month through today. For example, on day 7 of
        // month 3 they get "01-03-<year>" and "07-03-<year>".
        if (!IsPostBack)
        {
            rowAccount.Visible = false;
            rowMerchant.Visible = true;
            rowDates.Visible = true;

            dtFrom.date = getDayofMonth(1);
            dtTo.date = getDayofMonth(DateTime.Now.Day);

            // A clID query-string value pre-fills the client number and runs the search at once.
            // The search does nothing unless one of the two radio buttons is checked.
            if (Request.QueryString["clID"] != null)
            {
                txtClientNumber.Text = Request.QueryString["clID"];
                btnSearch_Click(sender, e);
            }
        }
        // Page_Load runs before control event handlers, so clearing the label here removes the
        // previous request's message but keeps any message a handler sets later in this request.
        lblError.Text = "";
    }
    /// <summary>
    /// Dispatches on the search mode. Terminal mode needs the terminal number and both dates to be
    /// non-empty. Client mode checks only the client number and passes the dates as they are. If
    /// neither radio is checked, nothing happens.
    /// </summary>
    protected void btnSearch_Click(object sender, EventArgs e)
    {
        if (rdTerminalNo.Checked)
        {
            if (txtTerminalNo.Text.Length > 0 && dtFrom.date.Length > 0 && dtTo.date.Length > 0)
            {
                loadTerminals(txtTerminalNo.Text);
            }
            else
            {
                lblError.Text = "Please Enter All Data...";
            }
        }
        else if (rdMerchants.Checked)
        {
            if (txtClientNumber.Text.Length > 0)
            {
                loadMerchantTerminals(txtClientNumber.Text);
            }
            else
            {
                lblError.Text = "Please Enter All Data...";
            }
        }    
    }

    /// <summary>
    /// Switching mode hides the terminal results from the other mode and shows the input rows for
    /// terminal search.
    /// </summary>
    protected void rdTerminalNo_CheckedChanged(object sender, EventArgs e)
    {
        pnlTerminals.Visible = false;

        rowAccount.Visible = true;
        rowMerchant.Visible = false;
        rowDates.Visible = true;
    }
    protected void rdMerchants_CheckedChanged(object sender, EventArgs e)
    {
        pnlTerminals.Visible = false;

        rowAccount.Visible = false;
        rowMerchant.Visible = true;
        rowDates.Visible = true;
    }

    #region "load Procedures"
    /// <summary>
    /// Loads the terminals of a client over the picker dates through get_client_terms and binds
    /// them to gvTerminals. Unlike loadTerminals, it does not read the result code or message.
    /// </summary>
    private void loadMerchantTerminals(string MerID)
    {
        string connectionString;
        connectionString = Helper.dbConnection();
        OracleConnection con = new OracleConnection(connectionString);
        con.Open();
        OracleCommand cmd = new OracleCommand();
        cmd.Connection = con;

        cmd.CommandType = CommandType.StoredProcedure;

        cmd.CommandText = "pos_merch_settl_viewer.get_client_terms";
        cmd.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_client_no", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_frm_date", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_to_date", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        // Output string parameters get a size of 250 so the provider has room for the returned
        // text.
        cmd.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_output", OracleType.Cursor).Direction = ParameterDirection.Output;

        // The client number goes in as a string to a Number parameter, and the provider does the
        // conversion.
        cmd.Parameters["p_client_no"].Value = MerID;
        cmd.Parameters["p_frm_date"].Value = dtFrom.date;
        cmd.Parameters["p_to_date"].Value = dtTo.date;
        cmd.Parameters["p_lang"].Value = "EN";
        // Throws NullReferenceException if the session holds no uid.
        cmd.Parameters["p_current_uid"].Value = Session["uid"].ToString();

        // Fill runs the procedure, and the ref cursor returned in p_output becomes a table in the
        // DataSet.
        OracleDataAdapter oda = new OracleDataAdapter(cmd);
        DataSet ds = new DataSet();
        oda.Fill(ds);
        con.Close();
        gvTerminals.DataSource = ds;
        gvTerminals.DataBind();

        // A new terminal list makes any shown services and transactions stale, so those panels are
        // hidden.
        pnlTerminals.Visible = true;

        pnlServices.Visible = false;
        pnlTxn.Visible = false;
    }
    /// <summary>
    /// Same flow as loadMerchantTerminals, but it calls get_term_period with a terminal id and
    /// reports the procedure's result.
    /// </summary>
    private void loadTerminals(string termID)
    {
        string connectionString;
        connectionString = Helper.dbConnection();
        OracleConnection con = new OracleConnection(connectionString);
        con.Open();
        OracleCommand cmd = new OracleCommand();
        cmd.Connection = con;

        cmd.CommandType = CommandType.StoredProcedure;

        cmd.CommandText = "pos_merch_settl_viewer.get_term_period";
        cmd.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_term_id", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_frm_date", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_to_date", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_output", OracleType.Cursor).Direction = ParameterDirection.Output;

        cmd.Parameters["p_term_id"].Value = termID;
        cmd.Parameters["p_frm_date"].Value = dtFrom.date;
        cmd.Parameters["p_to_date"].Value = dtTo.date;
        cmd.Parameters["p_lang"].Value = "EN";
        cmd.Parameters["p_current_uid"].Value = Session["uid"].ToString();

        OracleDataAdapter oda = new OracleDataAdapter(cmd);
        DataSet ds = new DataSet();
        oda.Fill(ds);
        con.Close();
        gvTerminals.DataSource = ds;
        gvTerminals.DataBind();

        // Output parameters are only populated after the command has run, so they are read after
        // Fill. For example, a code of "0" leaves the label empty, and any other code shows
        // p_res_msg. The grid is bound in either case.
        string res = cmd.Parameters["p_res_code"].Value.ToString();
        string msge = cmd.Parameters["p_res_msg"].Value.ToString();

        if (!res.Equals("0"))
        {
            lblError.Text = msge;
        }

        pnlTerminals.Visible = true;

        pnlServices.Visible = false;
        pnlTxn.Visible = false;
    }
    /// <summary>
    /// CommandArgument carries the clicked row's index. Cells 9 and 10 hold the settlement date and
    /// time. gvTerminals_RowCreated hides these cells instead of removing them, so their text can
    /// still be read here.
    /// </summary>
    protected void gvTerminals_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        if (e.CommandName.Equals("v"))
        {
            int rowIndex = int.Parse(e.CommandArgument.ToString());
            string termID = gvTerminals.DataKeys[rowIndex].Value.ToString();
            string date = gvTerminals.Rows[rowIndex].Cells[9].Text.ToString();
            string time = gvTerminals.Rows[rowIndex].Cells[10].Text.ToString();

            loadServices(termID, date, time);

            // Saved so that gvServices_PageIndexChanging can re-query the same terminal period on
            // later postbacks.
            this.ViewState["terminalID"] = termID;
            this.ViewState["date"] = date;
            this.ViewState["time"] = time;
        }
        else if (e.CommandName.Equals("p"))
        {
            int rowIndex = int.Parse(e.CommandArgument.ToString());
            string termID = gvTerminals.DataKeys[rowIndex].Value.ToString();
            string date = gvTerminals.Rows[rowIndex].Cells[9].Text.ToString();
            string time = gvTerminals.Rows[rowIndex].Cells[10].Text.ToString();

            string user = Session["uid"].ToString();
            string termId = termID;
            string frmDate = date;
            string toTime = time;
            // Report 101 gets the uid, terminal, date and time, each URL-encoded. The whole URL is
            // then JavaScript-encoded because it sits inside a single-quoted script literal.
            string url = "../Reports/Default.aspx?rpt=101&p1=" + HttpUtility.UrlEncode(user) + "&p2=" + HttpUtility.UrlEncode(termId) + "&p3=" + HttpUtility.UrlEncode(frmDate) + "&p4=" + HttpUtility.UrlEncode(toTime);
            // The window name 'Report' makes repeated prints load into the same browser window.
            ScriptManager.RegisterClientScriptBlock(this, typeof(string), "new window", "window.open('" + HttpUtility.JavaScriptStringEncode(url) + "','Report')", true);
        }
    }
    /// <summary>
    /// Hides cells 9 and 10 in header and data rows only, so the grid must have at least 11
    /// columns. Footer and pager rows are left untouched.
    /// </summary>
    protected void gvTerminals_RowCreated(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.Header || e.Row.RowType == DataControlRowType.DataRow)
        {
            for(int i=9;i <=10;i++)
            {
                e.Row.Cells[i].Visible = false;
            }
        }
    }
    /// <summary>
    /// Loads the services of one terminal settlement, identified by terminal id plus the date and
    /// time taken from the selected terminal row, through Get_Term_Services. Showing a new service
    /// list hides the transaction panel, since it belonged to the earlier service.
    /// </summary>
    private void loadServices(string termID,string date,string time)
    {
        string connectionString;
        connectionString = Helper.dbConnection();
        OracleConnection con = new OracleConnection(connectionString);
        con.Open();
        OracleCommand cmd = new OracleCommand();
        cmd.Connection = con;

        cmd.CommandType = CommandType.StoredProcedure;

        cmd.CommandText = "POS_MERCH_SETTL_VIEWER.Get_Term_Services";
        cmd.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_term_id", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_date", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_time", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_output", OracleType.Cursor).Direction = ParameterDirection.Output;
        
        cmd.Parameters["p_term_id"].Value = termID;
        cmd.Parameters["p_date"].Value = date;
        cmd.Parameters["p_time"].Value = time;
        cmd.Parameters["p_lang"].Value = "EN";
        cmd.Parameters["p_current_uid"].Value = Session["uid"].ToString();

        OracleDataAdapter oda = new OracleDataAdapter(cmd);
        DataSet ds = new DataSet();
        oda.Fill(ds);
        con.Close();
        gvServices.DataSource = ds;
        gvServices.DataBind();

        pnlServices.Visible = true;
        pnlTxn.Visible = false;
    }
    /// <summary>
    /// Loads the transactions of one service by its pts code through Get_Term_Service_Trx and shows
    /// the transaction panel. The result code and message are not read.
    /// </summary>
    private void loadServiceTxn(string ptsCode)
    {
        string connectionString;
        connectionString = Helper.dbConnection();
        OracleConnection con = new OracleConnection(connectionString);
        con.Open();
        OracleCommand cmd = new OracleCommand();
        cmd.Connection = con;

        cmd.CommandType = CommandType.StoredProcedure;

        cmd.CommandText = "POS_MERCH_SETTL_VIEWER.Get_Term_Service_Trx";
        cmd.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_pts_code", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_output", OracleType.Cursor).Direction = ParameterDirection.Output;

        cmd.Parameters["p_pts_code"].Value = ptsCode;
        cmd.Parameters["p_lang"].Value = "EN";
        cmd.Parameters["p_current_uid"].Value = Session["uid"].ToString();

        OracleDataAdapter oda = new OracleDataAdapter(cmd);
        DataSet ds = new DataSet();
        oda.Fill(ds);
        con.Close();
        gvTxn.DataSource = ds;
        gvTxn.DataBind();

        pnlTxn.Visible = true;
    }
    protected void gvServices_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        if (e.CommandName.Equals("v"))
        {
            int rowIndex = int.Parse(e.CommandArgument.ToString());
            string ptsCode = gvServices.DataKeys[rowIndex].Value.ToString();
            // Stored before the status check, so it changes even when the transactions are refused
            // below. gvTxn_PageIndexChanging uses it to re-query.
            this.ViewState["rowID"] = ptsCode;
            // Cell 11 holds the service status. It is compared case-insensitively, so "Loaded" or
            // "LOADED" also block the transaction view and show the message instead.
            string status = gvServices.Rows[rowIndex].Cells[11].Text.ToString();

            if (!status.ToLower().Equals("loaded"))
            {
                loadServiceTxn(ptsCode);
            }
            else
            {
                lblError.Text = "Can't view transactions for loaded services";
            }
        }
        else if (e.CommandName.Equals("p"))
        {
            int rowIndex = int.Parse(e.CommandArgument.ToString());
            string pstCode = gvServices.DataKeys[rowIndex].Value.ToString();

            string user = Session["uid"].ToString();
            string pts = pstCode;
            // Report 100 takes only the uid and the service's pts code from the row's data key.
            string url = "../Reports/Default.aspx?rpt=100&p1=" + HttpUtility.UrlEncode(user) + "&p2=" + HttpUtility.UrlEncode(pts);
            ScriptManager.RegisterClientScriptBlock(this, typeof(string), "new window", "window.open('" + HttpUtility.JavaScriptStringEncode(url) + "','Report')", true);
        }
    }

    #endregion

    /// <summary>
    /// Paging rebinds by running the service query again with the values saved in ViewState. It
    /// throws if no terminal was ever selected, because those entries would be null.
    /// </summary>
    protected void gvServices_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        gvServices.PageIndex = e.NewPageIndex;

        loadServices(this.ViewState["terminalID"].ToString(),
                        this.ViewState["date"].ToString(),
                        this.ViewState["time"].ToString());
    }
    /// <summary>
    /// Same re-query paging as for services, keyed by the last selected pts code in
    /// ViewState["rowID"].
    /// </summary>
    protected void gvTxn_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        gvTxn.PageIndex = e.NewPageIndex;
        
        loadServiceTxn(this.ViewState["rowID"].ToString());
    }
    /// <summary>
    /// Builds a "dd-MM-yyyy" string for the given day in the current month and year. Day and month
    /// below 10 get a leading zero, so day 5 of month 11 gives "05-11-&lt;year&gt;". The day is not
    /// checked against the month's length.
    /// </summary>
    private string getDayofMonth(int pDay)
    {

        string date = "";
        string month = "";
        string year = "";

        if (pDay < 10)
        {
            date = "0" + pDay.ToString();
        }
        else
        {
            date = pDay.ToString();
        }

        if (DateTime.Now.Month < 10)
        {
            month = "0" + DateTime.Now.Month;
        }
        else
        {
            month = DateTime.Now.Month.ToString();
        }

        year = DateTime.Now.Year.ToString();

        string returnedDate;

        returnedDate = date + "-" + month + "-" + year;
        return returnedDate;

    }
}
