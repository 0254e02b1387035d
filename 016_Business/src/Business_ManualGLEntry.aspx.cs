/*
 * Lists ATM replenishment GL records from Oracle stored procedures, pages through them, and
 * approves, rejects or ignores them one at a time. On the first request it fills the status and
 * currency lists and shows page 1 of records with status "007". After that, ViewState["mode"] ("d"
 * for that default listing, "s" after a search) decides which loader serves paging and the refresh
 * after approval. Choosing "a" on a grid row copies that row into the read-only detail panel and
 * stores its status and original date in ViewState, which Approve then reads, so a row must be
 * picked before btnApprove_Click runs. Each database method opens its own connection and treats a
 * p_res_code output of 0 as success, with p_res_msg shown in lblError.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.OracleClient;
using System.Text;
using System.Collections.Generic;
using System.Web.Services;
using AjaxControlToolkit;
using System.Web.Script.Serialization;

public partial class Business_ManualGLEntry : System.Web.UI.Page
{
    /// <summary>
    /// Lookups and the default listing are loaded on the first request only; lblError is cleared on
    /// every request, so a message lasts for a single response.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            // loadStatus runs first so that ddlRecordStatus already holds its items when "007" is
            // selected below.
            loadStatus();
            loadCurrency();

            ddlRecordStatus.SelectedValue = "007";
            // "d" marks the default listing; btnSearch_Click switches it to "s", and
            // ddlPages_SelectedIndexChanged and btnApprove_Click read it to choose between
            // loadATMListOnPageLoad and loadATMList.
            ViewState["mode"] = "d";
            // Loads page 1 with the page size from Helper.gridSize(); loading page 1 also rebuilds
            // ddlPages.
            loadATMListOnPageLoad(Helper.gridSize(), 1);
            // When an onKeyPress handler returns false in the browser, the key is cancelled, so
            // the script function's result decides which keys reach the GL account box.
            txtGLAccountNo.Attributes.Add("onKeyPress", "return KeyPressFuncIsWholeNumber();");


        }
        lblError.Text = "";
    }


    /// <summary>
    /// When the page is opened with atmno in the query string, it hides the master page's menu and
    /// header, fills the detail fields from the query values and shows only the detail controls;
    /// without atmno it shows panel1 and hides the detail controls.
    /// </summary>
    private void loadValues()
    {
        if (Request.QueryString["atmno"] != null)
        {
            Page.Master.FindControl("Menu").Visible = false;
            Page.Master.FindControl("tblHeader").Visible = false;
            txtTerminalID.Text = Request.QueryString["atmno"];
            txtTerminalID.Enabled = false;
            if (Request.QueryString["replDate"] != null)
            {
                txtReplDate.Visible = false;
                dtReplDate.Visible = true;
                // replDate is read as six characters laid out YYMMDD, and the control receives
                // "DD-MM-20YY"; a value shorter than six characters makes Substring throw.
                string dd = Request.QueryString["replDate"].Substring(4, 2);
                string mm = Request.QueryString["replDate"].Substring(2, 2);
                string yy = Request.QueryString["replDate"].Substring(0, 2);
                dtReplDate.date = dd + '-' + mm + '-' + "20" + yy;
            }
            if (Request.QueryString["replTime"] != null)
            {
                txtReplTime.Text = Request.QueryString["replTime"];
            }
            if (Request.QueryString["atmType"] != null)
            {
                ddlReplType.SelectedItem.Text = Request.QueryString["atmType"];
            }
            if (Request.QueryString["replCurrency"] != null)
            {
                ddlCurrency.SelectedItem.Text = Request.QueryString["replCurrency"];
            }
            if (Request.QueryString["glAcctNo"] != null)
            {
                txtGLAccountNo.Text = Request.QueryString["glAcctNo"];
            }
            if (Request.QueryString["openingBalance"] != null)
            {
                txtOpeningBalance.Text = Request.QueryString["openingBalance"];
            }
            if (Request.QueryString["closingBalance"] != null)
            {
                txtClosingBalance.Text = Request.QueryString["closingBalance"];
            }


            // In this query-string mode approval is hidden and the listing panel is swapped for
            // the detail controls.
            btnApprove.Visible = false;
            panel1.Visible = false;
            pnlControls.Visible = true;
        }
        else
        {
            panel1.Visible = true;
            pnlControls.Visible = false;
        }



    }
    /// <summary>
    /// Saves a manual GL entry through atm_summary_viewer.add_manual_gl_entry, using the detail
    /// fields and the session user. It returns true when p_res_code is 0 and passes p_res_msg back
    /// through error whether the call succeeded or not.
    /// </summary>
    private bool addBancsRepl(ref string error)
    {
        string strConnection = Helper.dbConnection();
        OracleConnection connection = new OracleConnection(strConnection);
        connection.Open();
        OracleCommand cmd = new OracleCommand();
        cmd.Connection = connection;
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "atm_summary_viewer.add_manual_gl_entry";
        cmd.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_atm_num", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_repl_date", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_repl_time", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_atm_type", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_repl_cur", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_gl_account", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_opening_balance", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_closing_balance", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;

        // Only the last four characters of the terminal ID are sent, so "ABCD1234" becomes "1234";
        // a terminal ID shorter than four characters makes Substring throw.
        cmd.Parameters["p_atm_num"].Value = txtTerminalID.Text.Substring(txtTerminalID.Text.Length - 4);
        cmd.Parameters["p_repl_date"].Value = dtReplDate.date;
        // Colons are stripped, so "12:45" is sent as "1245".
        cmd.Parameters["p_repl_time"].Value = txtReplTime.Text.Replace(":", "");
        cmd.Parameters["p_atm_type"].Value = ddlReplType.SelectedValue;
        // int.Parse throws a FormatException before the procedure is called if the selected
        // currency value is not an integer.
        cmd.Parameters["p_repl_cur"].Value = int.Parse(ddlCurrency.SelectedValue);
        cmd.Parameters["p_gl_account"].Value = txtGLAccountNo.Text;
        if (getNumber(txtOpeningBalance.Text).Length > 0)
        {
            // The comma-free text from getNumber goes into a Number parameter, so "12,500.75" is
            // sent as "12500.75".
            cmd.Parameters["p_opening_balance"].Value = getNumber(txtOpeningBalance.Text);
        }
        else
        { 
            cmd.Parameters["p_opening_balance"].Value = OracleNumber.Null;
        }
        if (getNumber(txtClosingBalance.Text).Length > 0)
        {
            cmd.Parameters["p_closing_balance"].Value = getNumber(txtClosingBalance.Text);
        }
        else 
        {
            cmd.Parameters["p_closing_balance"].Value = OracleNumber.Null;
        }
        cmd.Parameters["p_lang"].Value = "EN";
        // Session["uid"] must be set; if it is missing, ToString throws before the command runs.
        cmd.Parameters["p_current_uid"].Value = Session["uid"].ToString();
        cmd.ExecuteNonQuery();
        connection.Close();
        // Output parameters can be read after Close because ExecuteNonQuery has already written
        // their values into the parameter objects.
        string res_code = cmd.Parameters["p_res_code"].Value.ToString();
        error = cmd.Parameters["p_res_msg"].Value.ToString();
        if (res_code == "0")
            return true;
        else
            return false;
    }

    /// <summary>
    /// Binds ddlCurrency to the cursor returned by LOOKUP_GETTER.get_repl_curr; a DataSet given as
    /// DataSource with no DataMember binds its first table.
    /// </summary>
    private void loadCurrency()
    {
        string strConnection = Helper.dbConnection();
        OracleConnection connection = new OracleConnection(strConnection);
        connection.Open();
        OracleCommand cmd = new OracleCommand();
        cmd.Connection = connection;
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "LOOKUP_GETTER.get_repl_curr";
        cmd.Parameters.Add("p_repl_curr", OracleType.Cursor).Direction = ParameterDirection.Output;
       
        // The adapter reuses the already open connection, and the output cursor becomes the
        // DataSet's first table.
        OracleDataAdapter adapter = new OracleDataAdapter(cmd);
        DataSet ds = new DataSet();
        adapter.Fill(ds);
        ddlCurrency.DataSource = ds;
        ddlCurrency.DataBind();
        connection.Close();
    }
    /// <summary>
    /// Removes thousands separators so the text can go to a numeric parameter, turning "1,250.50"
    /// into "1250.50"; an empty string becomes "0", and any other text is returned unchanged apart
    /// from the commas.
    /// </summary>
    private string getNumber(string amount)
    {
        if (amount.Length > 0)
            return amount.Replace(",", "");
        else
            return "0";
    }

    protected void btnIgnore_Click(object sender, EventArgs e)
    {

    }
    /// <summary>
    /// Approves the record last loaded into the detail panel and shows the outcome in lblError. It
    /// then hides the panel and reloads page 1 with the loader that matches ViewState["mode"]; on
    /// success it also reveals the link to the cash reconciliation summary.
    /// </summary>
    protected void btnApprove_Click(object sender, EventArgs e)
    {
        string error = "";
        bool res = false;
        
        res = Approve(ref error);
        if (res)
        {
            lblError.ForeColor = System.Drawing.Color.DarkGreen;
            lblError.Text = "Approved Successful";
            lnkAtmCashReconSummary.Visible = true;
        }
        else
        {
            lblError.Text = error;

        }

        // The panel is hidden in both outcomes, so another approval needs a row to be chosen again
        // from the grid.
        pnlControls.Visible = false;
        if (ViewState["mode"].Equals("d"))
        {
            loadATMListOnPageLoad(Helper.gridSize(), 1);
        }
        else
        {
            loadATMList(Helper.gridSize(), 1);
        }
    }
    /// <summary>
    /// Calls atm_summary_viewer.approve_banc_atm_rep for the record shown in the detail panel. It
    /// depends on GridView1_RowCommand having stored ViewState["status"] and ViewState["repl_date"]
    /// first; without them, ToString on the missing entry throws a NullReferenceException. The
    /// result and message follow the same p_res_code convention as addBancsRepl.
    /// </summary>
    private bool Approve(ref string error)
    {
        string strConnection = Helper.dbConnection();
        OracleConnection connection = new OracleConnection(strConnection);
        connection.Open();
        OracleCommand cmd = new OracleCommand();
        cmd.Connection = connection;
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "atm_summary_viewer.approve_banc_atm_rep";
        cmd.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_atm_no", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_repl_date", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_repl_time", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_atm_type", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_repl_cur", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_gl_acct", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_status", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_opening_balance", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_closing_balance", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters["p_status"].Value = ViewState["status"].ToString();
        cmd.Parameters["p_atm_no"].Value = txtTerminalID.Text.Substring(txtTerminalID.Text.Length - 4);
        // The original replenishment date from the hidden grid column is sent, not the date shown
        // in txtReplDate.
        cmd.Parameters["p_repl_date"].Value = ViewState["repl_date"].ToString();
        cmd.Parameters["p_repl_time"].Value = txtReplTime.Text.Replace(":", "");

        // The type code sent to the procedure depends on the visible text of the selected type:
        // text containing "Deposit" sends "030", and any other text sends "009".
        if (ddlReplType.SelectedItem.Text.Contains("Deposit"))
        {
            cmd.Parameters["p_atm_type"].Value = "030";
            ViewState["atm_type"] = "030";
        }
        else
        {
            cmd.Parameters["p_atm_type"].Value = "009";
            ViewState["atm_type"] = "009";
        }
        // This replaces both assignments above, so ViewState["atm_type"], read later by
        // lnkAtmCashReconSummary_Click, holds the list's selected value, while the procedure still
        // receives the code chosen from the text.
        ViewState["atm_type"] = ddlReplType.SelectedItem.Value;
        cmd.Parameters["p_repl_cur"].Value = ddlCurrency.SelectedValue;
        cmd.Parameters["p_gl_acct"].Value = txtGLAccountNo.Text;
        // Unlike addBancsRepl, the balances are always sent as getNumber text, which is "0" when a
        // box is empty.
        cmd.Parameters["p_opening_balance"].Value = getNumber(txtOpeningBalance.Text);
        cmd.Parameters["p_closing_balance"].Value = getNumber(txtClosingBalance.Text);

        cmd.Parameters["p_lang"].Value = "EN";
        cmd.Parameters["p_current_uid"].Value = Session["uid"].ToString();
        cmd.ExecuteNonQuery();
        connection.Close();
        string res_code = cmd.Parameters["p_res_code"].Value.ToString();
        error = cmd.Parameters["p_res_msg"].Value.ToString();

        if (res_code == "0")
            return true;
        else
            return false;
    }
    /// <summary>
    /// Rejects one record by its grid data key through atm_summary_viewer.reject_banc_atm_rep;
    /// index is the key as text and is given to the Number parameter without conversion.
    /// </summary>
    private bool Reject(string index, ref string error)
    {
        string strConnection = Helper.dbConnection();
        OracleConnection connection = new OracleConnection(strConnection);
        connection.Open();
        OracleCommand cmd = new OracleCommand();
        cmd.Connection = connection;
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "atm_summary_viewer.reject_banc_atm_rep";
        cmd.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_bard_id", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;

        cmd.Parameters["p_bard_id"].Value = index;

        cmd.Parameters["p_lang"].Value = "EN";
        cmd.Parameters["p_current_uid"].Value = Session["uid"].ToString();
        cmd.ExecuteNonQuery();
        connection.Close();
        string res_code = cmd.Parameters["p_res_code"].Value.ToString();
        error = cmd.Parameters["p_res_msg"].Value.ToString();
        if (res_code == "0")
            return true;
        else
            return false;
    }
    /// <summary>
    /// Marks one record as ignored through atm_summary_viewer.ignore_gl_entry; index is the grid
    /// data key, and int.Parse throws if it is not an integer.
    /// </summary>
    private bool Ignore(string index, ref string error)
    {
        string strConnection = Helper.dbConnection();
        OracleConnection connection = new OracleConnection(strConnection);
        connection.Open();
        OracleCommand cmd = new OracleCommand();
        cmd.Connection = connection;
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "atm_summary_viewer.ignore_gl_entry";
        cmd.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_bard_id", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;

        cmd.Parameters["p_bard_id"].Value = int.Parse(index);

        cmd.Parameters["p_lang"].Value = "EN";
        cmd.Parameters["p_current_uid"].Value = Session["uid"].ToString();
        cmd.ExecuteNonQuery();
        connection.Close();
        string res_code = cmd.Parameters["p_res_code"].Value.ToString();
        error = cmd.Parameters["p_res_msg"].Value.ToString();
        if (res_code == "0")
            return true;
        else
            return false;
    }
    /// <summary>
    /// When the page was opened with atmno, a startup script closes the browser window; otherwise
    /// only the detail panel is hidden.
    /// </summary>
    protected void btnCancel_Click(object sender, EventArgs e)
    {
        if (Request.QueryString["atmno"] != null)
        {
            ClientScript.RegisterStartupScript(GetType(), "ManualGLEntry", "window.close()",true);
        }
        else
        {
            pnlControls.Visible = false;
        }
    }
    /// <summary>
    /// mode is set to "s" before the date check, so even when the search is refused, later paging
    /// goes through loadATMList with whatever the filter controls hold.
    /// </summary>
    protected void btnSearch_Click(object sender, EventArgs e)
    {
        ViewState["mode"] = "s";
        if (dtSearchReplDate.date.Length > 0)
        {
            loadATMList(Helper.gridSize(), 1);
        }
        else
        {
            lblError.Text = "Please enter Replenishment Date";
        }
    }

    /// <summary>
    /// The page number is the text of the chosen ddlPages item, and that page is loaded by the
    /// loader the current mode names, so the filters of that mode are kept.
    /// </summary>
    protected void ddlPages_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (ViewState["mode"].Equals("s"))
        {
            loadATMList(Helper.gridSize(), int.Parse(ddlPages.SelectedValue));
        }
        else
        {
            loadATMListOnPageLoad(Helper.gridSize(), int.Parse(ddlPages.SelectedValue));
        }
    }
    /// <summary>
    /// Runs ATM_SUMMARY_VIEWER.search_atm_banc_rep with the search controls as filters and binds
    /// the returned cursor to GridView1. Each blank filter is sent as a database null, so the
    /// procedure receives only the filters the user set.
    /// </summary>
    private void loadATMList(int pageSize, int pageNumber)
    {
        string strConnection = Helper.dbConnection();
        OracleConnection connection = new OracleConnection(strConnection);
        connection.Open();
        OracleCommand cmd = new OracleCommand();
        cmd.Connection = connection;
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "ATM_SUMMARY_VIEWER.search_atm_banc_rep";
        cmd.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_repl_date", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_repl_type", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_atm_no", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_rec_status", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_page_size", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_page_num", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;

        cmd.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;

        cmd.Parameters.Add("p_output", OracleType.Cursor).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_total_pages", OracleType.Number).Direction = ParameterDirection.Output;



        if (dtSearchReplDate.date.Length > 0)
            cmd.Parameters["p_repl_date"].Value = dtSearchReplDate.date;
        else
            cmd.Parameters["p_repl_date"].Value = OracleString.Null;

        // A DropDownList that has items always has a selection, so the null branch applies only
        // when the list is empty.
        if (ddlSearchRecordType.SelectedIndex != -1)
            cmd.Parameters["p_repl_type"].Value = ddlSearchRecordType.SelectedValue;
        else
            cmd.Parameters["p_repl_type"].Value = OracleString.Null;

        if (txtATMNo.Text.Trim().Length != 0)
            cmd.Parameters["p_atm_no"].Value = txtATMNo.Text.Trim();
        else
            cmd.Parameters["p_atm_no"].Value = OracleString.Null;

        if (ddlRecordStatus.SelectedIndex != -1)
            cmd.Parameters["p_rec_status"].Value = ddlRecordStatus.SelectedValue;
        else
            cmd.Parameters["p_rec_status"].Value = OracleString.Null;



        cmd.Parameters["p_page_size"].Value = pageSize;
        cmd.Parameters["p_page_num"].Value = pageNumber;
        cmd.Parameters["p_lang"].Value = "EN";
        cmd.Parameters["p_current_uid"].Value = Session["uid"].ToString();

        OracleDataAdapter adapter = new OracleDataAdapter(cmd);
        DataSet ds = new DataSet();
        adapter.Fill(ds);

        // p_total_pages is read after Fill because the adapter runs the command and sets the
        // output parameters then; a null page count would make int.Parse throw.
        int pages = int.Parse(cmd.Parameters["p_total_pages"].Value.ToString());
        connection.Close();
        GridView1.DataSource = ds;
        GridView1.DataBind();
        // The page list is rebuilt only when page 1 is loaded, so moving to a later page keeps the
        // existing list. A total of 3 gives the items "1", "2" and "3", and a total of 0 leaves
        // the list empty.
        if (pageNumber == 1)
        {
            ddlPages.Items.Clear();
            for (int i = 1; i <= pages; i++)
            {
                ddlPages.Items.Add(i.ToString());
            }
        }


    }
    /// <summary>
    /// Uses the same procedure and grid binding as loadATMList but with fixed filters: no date,
    /// type or ATM number, and record status "007", which matches the default selected in
    /// ddlRecordStatus by Page_Load.
    /// </summary>
    private void loadATMListOnPageLoad(int pageSize, int pageNumber)
    {
        string strConnection = Helper.dbConnection();
        OracleConnection connection = new OracleConnection(strConnection);
        connection.Open();
        OracleCommand cmd = new OracleCommand();
        cmd.Connection = connection;
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "ATM_SUMMARY_VIEWER.search_atm_banc_rep";
        cmd.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_repl_date", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_repl_type", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_atm_no", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_rec_status", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_page_size", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_page_num", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;

        cmd.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;

        cmd.Parameters.Add("p_output", OracleType.Cursor).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_total_pages", OracleType.Number).Direction = ParameterDirection.Output;



        cmd.Parameters["p_repl_date"].Value = OracleString.Null;
        cmd.Parameters["p_repl_type"].Value = OracleString.Null;
        cmd.Parameters["p_atm_no"].Value = OracleString.Null;
        cmd.Parameters["p_rec_status"].Value = "007";


        cmd.Parameters["p_page_size"].Value = pageSize;
        cmd.Parameters["p_page_num"].Value = pageNumber;
        cmd.Parameters["p_lang"].Value = "EN";
        cmd.Parameters["p_current_uid"].Value = Session["uid"].ToString();

        OracleDataAdapter adapter = new OracleDataAdapter(cmd);
        DataSet ds = new DataSet();
        adapter.Fill(ds);

        int pages = int.Parse(cmd.Parameters["p_total_pages"].Value.ToString());
        connection.Close();
        GridView1.DataSource = ds;
        GridView1.DataBind();
        if (pageNumber == 1)
        {
            ddlPages.Items.Clear();
            for (int i = 1; i <= pages; i++)
            {
                ddlPages.Items.Add(i.ToString());
            }
        }


    }
    /// <summary>
    /// Fills ddlRecordStatus from the cursor returned by poslookup_getter.get_banc_repl_status.
    /// </summary>
    private void loadStatus()
    {
        string strConnection = Helper.dbConnection();
        OracleConnection connection = new OracleConnection(strConnection);
        connection.Open();
        OracleCommand cmd = new OracleCommand();
        cmd.Connection = connection;
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "poslookup_getter.get_banc_repl_status";
        cmd.Parameters.Add("p_output", OracleType.Cursor).Direction = ParameterDirection.Output;

        OracleDataAdapter adapter = new OracleDataAdapter(cmd);
        DataSet ds = new DataSet();
        adapter.Fill(ds);
        connection.Close();

        ddlRecordStatus.DataSource = ds;
        ddlRecordStatus.DataBind();

    }
    /// <summary>
    /// Loads the opening and closing balances for one ATM number, original replenishment date and
    /// type code into the balance boxes, replacing what they held. Only the first row of the cursor
    /// is used, and an empty result makes Rows[0] throw.
    /// </summary>
    private void loadOpeningClosingAmount(string atmNo, string replDate, string atmType)
    {
        string strConnection = Helper.dbConnection();
        OracleConnection connection = new OracleConnection(strConnection);
        connection.Open();
        OracleCommand cmd = new OracleCommand();
        cmd.Connection = connection;
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "atm_summary_viewer.get_opening_closing_amt";
        cmd.Parameters.Add("p_atm_no", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_repl_date", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_atm_type", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_output", OracleType.Cursor).Direction = ParameterDirection.Output;

        cmd.Parameters["p_atm_no"].Value = atmNo;
        cmd.Parameters["p_repl_date"].Value = replDate;
        cmd.Parameters["p_atm_type"].Value = atmType;

        OracleDataAdapter adapter = new OracleDataAdapter(cmd);
        DataSet ds = new DataSet();
        adapter.Fill(ds);
        connection.Close();

        txtOpeningBalance.Text = ds.Tables[0].Rows[0]["v_opening_balance"].ToString();
        txtClosingBalance.Text = ds.Tables[0].Rows[0]["v_closing_balance"].ToString();

    }
    /// <summary>
    /// Handles the grid's row buttons: "a" loads a row into the detail panel for approval, "d"
    /// rejects it and "i" ignores it. Each command finds its row by treating CommandArgument as a
    /// row index and reads the record id from DataKeys. Other values are read from cells by
    /// position, so these indices must stay in step with the grid's columns and with
    /// GridView1_RowCreated. Every command, recognised or not, ends by reloading page 1 through
    /// loadATMList.
    /// </summary>
    protected void GridView1_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        if (e.CommandName.Equals("a"))
        {
            int index = int.Parse(e.CommandArgument.ToString());

            string bardId = GridView1.DataKeys[index].Value.ToString();

            string atmNum = GridView1.Rows[index].Cells[0].Text.Trim();
            string terId = GridView1.Rows[index].Cells[1].Text.Trim();
            string atmType = GridView1.Rows[index].Cells[2].Text.Trim();
            string replDate = GridView1.Rows[index].Cells[4].Text.Trim();
            string replTime = GridView1.Rows[index].Cells[5].Text.Trim();
            string spotTime = GridView1.Rows[index].Cells[6].Text.Trim();
            string replCur = GridView1.Rows[index].Cells[7].Text.Trim();
            // The status text is compared without regard to case against fixed labels, so a status
            // label that reads differently in the database changes which branch runs.
            string recStatus = GridView1.Rows[index].Cells[8].Text.Trim();
            string glAcctNo = GridView1.Rows[index].Cells[9].Text.Trim();
            // Cells 13 to 18 are the columns hidden by GridView1_RowCreated: ATM number, original
            // date, status, type code, currency id and remarks, which are used for lookups and
            // approval.
            string atmNo = GridView1.Rows[index].Cells[13].Text.Trim();
            string oriReplDate = GridView1.Rows[index].Cells[14].Text.Trim();
            string status = GridView1.Rows[index].Cells[15].Text.Trim();
            string atmTypeCode = GridView1.Rows[index].Cells[16].Text.Trim();
            string repl_curId = GridView1.Rows[index].Cells[17].Text.Trim();
            string remarks = GridView1.Rows[index].Cells[18].Text.Trim();

            // The status is stored before any check, so even a row that is refused replaces the
            // status Approve will send.
            ViewState["status"] = status;

            // Approval continues only when the status is none of auto-entered, approved or
            // rejected; each refused case shows its own message and hides the panel.
            if (!recStatus.ToLower().Equals("auto-entered"))
            {
                if (!recStatus.ToLower().Equals("approved"))
                {
                    if (!recStatus.ToLower().Equals("rejected"))
                    {
                        DisableControls();
                        pnlControls.Visible = true;
                        ViewState["bardId"] = bardId;
                        // Empty grid cells render as "&nbsp;", so that text is treated as an empty
                        // value throughout this block.
                        if (!terId.Equals("&nbsp;"))
                            txtTerminalID.Text = terId;
                        else
                            txtTerminalID.Text = "";
                        if (!replDate.Equals("&nbsp;"))
                            txtReplDate.Text = replDate;
                        else
                            txtReplDate.Text = "";

                        if (!oriReplDate.Equals("&nbsp;"))
                        {
                            ViewState["repl_date"] = oriReplDate;
                        }
                        else
                        {
                            dtReplDate.date = "";
                            ViewState["repl_date"] = "";
                        }
                        if (!replTime.Equals("&nbsp;"))
                            txtReplTime.Text = replTime;
                        else
                            txtReplTime.Text = "";
                        if (!atmType.Equals("&nbsp;"))
                        {
                            // The type list is selected by the hidden type code, not by the type
                            // text shown in the grid.
                            ddlReplType.SelectedValue = atmTypeCode;

                        }
                        else
                            ddlReplType.SelectedIndex = -1;
                        if (!repl_curId.Equals("&nbsp;"))
                        {
                            ddlCurrency.SelectedValue = repl_curId;

                        }
                        else
                            ddlCurrency.SelectedIndex = -1;
                        if (!glAcctNo.Equals("&nbsp;"))
                            txtGLAccountNo.Text = glAcctNo;
                        else
                            txtGLAccountNo.Text = "";

                        // A type shown exactly as "Deposit" hides the retract field; any other
                        // type shows it, filled from the remarks column.
                        if (atmType.Equals("Deposit"))
                        {
                            txtGlRetract.Visible = false;
                            lbl_Retract.Visible = false;
                        }
                        else
                        {
                            txtGlRetract.Visible = true;
                            lbl_Retract.Visible = true;
                            if (!remarks.Equals("&nbsp;"))
                                txtGlRetract.Text = remarks;
                            else
                                txtGlRetract.Text = "";

                        }

                        // The balances come from the database through the hidden ATM number,
                        // original date and type code, not from the grid cells.
                        loadOpeningClosingAmount(atmNo, oriReplDate, atmTypeCode);
                        
                    }
                    else
                    {
                        lblError.Text = "Rejected Entry can't be Approved";
                        pnlControls.Visible = false;
                    }
                }
                else
                {
                    lblError.Text = "Already Approved";
                    pnlControls.Visible = false;
                }
            }
            else
            {
                lblError.Text = "Only Pre-Approved Entry can be Approved";
                pnlControls.Visible = false;
            }
        }

        else if (e.CommandName.Equals("d"))
        {
            int index = int.Parse(e.CommandArgument.ToString());
            string bardId = GridView1.DataKeys[index].Value.ToString();
            string recStatus = GridView1.Rows[index].Cells[8].Text.Trim();

            // Rejection is allowed only for the status pre-approved, compared without regard to
            // case; any other status gets a message and no database call.
            if (recStatus.ToLower().Equals("pre-approved"))
            {
                if (!recStatus.ToLower().Equals("ignored"))
                {
                    if (!recStatus.ToLower().Equals("rejected"))
                    {
                        if (!recStatus.ToLower().Equals("approved"))
                        {
                            string errorRej = "";
                            bool resRej = Reject(bardId, ref errorRej);
                            if (resRej)
                            {
                                lblError.ForeColor = System.Drawing.Color.DarkGreen;
                                lblError.Text = "Rejected Successful";
                            }
                            else
                            {
                                lblError.Text = errorRej;

                            }
                        }
                        else
                        {
                            lblError.Text = "Approved Entry can't be Rejected";

                        }
                    }
                    else
                    {
                        lblError.Text = "Rejected Already";

                    }

                }
                else
                {
                    lblError.Text = "Ignored Entry Can't be Rejected";

                }
            }
            else
            {
                lblError.Text = "Only Pre-Approved Entry can be Rejected";
            }
        }
        else if (e.CommandName.Equals("i"))
        {
            int index = int.Parse(e.CommandArgument.ToString());
            string bardId = GridView1.DataKeys[index].Value.ToString();
            string recStatus = GridView1.Rows[index].Cells[8].Text.Trim();

            // Only auto-entered rows are ignored; any other status falls through with no message.
            if (recStatus.ToLower().Equals("auto-entered"))
            {

                string error = "";
                bool res=Ignore(bardId, ref error);
                if (res)
                {
                    lblError.ForeColor = System.Drawing.Color.DarkGreen;
                    lblError.Text = "Ignored Successful";
                }
                else
                {
                    lblError.Text = error;

                }
            }
        }

        // This call runs after every command, even when the grid showed the default listing, so
        // afterwards the grid shows page 1 filtered by the search controls and ddlPages is
        // rebuilt.
        loadATMList(Helper.gridSize(), 1);

    }
    /// <summary>
    /// Makes the detail fields read-only so that approval uses the values loaded from the row;
    /// txtGlRetract is not among them.
    /// </summary>
    private void DisableControls()
    {
        txtTerminalID.Enabled = false;
        txtReplDate.Enabled = false;
        txtReplTime.Enabled = false;
        ddlReplType.Enabled = false;
        ddlCurrency.Enabled = false;
        txtGLAccountNo.Enabled = false;
        txtOpeningBalance.Enabled = false;
        txtClosingBalance.Enabled = false;

    }
    /// <summary>
    /// Hides columns 13 to 18 in the header and data rows as each row is created; the cells still
    /// exist, so GridView1_RowCommand can read them by the same indices.
    /// </summary>
    protected void GridView1_RowCreated(object sender, GridViewRowEventArgs e)
    {
        if ((e.Row.RowType == DataControlRowType.Header) || (e.Row.RowType == DataControlRowType.DataRow))
        {
            e.Row.Cells[13].Visible = false;
            e.Row.Cells[14].Visible = false;
            e.Row.Cells[15].Visible = false;
            e.Row.Cells[16].Visible = false;
            e.Row.Cells[17].Visible = false;
            e.Row.Cells[18].Visible = false;

        }
    }

    /// <summary>
    /// Page method for an auto-complete lookup of ATM numbers; count is not passed on, so every
    /// match is returned.
    /// </summary>
    [System.Web.Script.Services.ScriptMethod()]
    [System.Web.Services.WebMethod]
    public static List<string> GetCompletionList(string prefixText, int count)
    {
       
        return AutoFillAtmNo(prefixText);
    }
    /// <summary>
    /// Returns the atm_number of each atm_data_table row with status 1 whose number starts with
    /// prefixText. The prefix is a bound parameter, and the trailing '%' is joined to it in SQL.
    /// </summary>
    private static List<string> AutoFillAtmNo(string prefixText)
    {
        string strConnection = Helper.dbConnection();
        OracleConnection connection = new OracleConnection(strConnection);
        connection.Open();

        OracleCommand cmd = new OracleCommand();
        cmd.Connection = connection;
        cmd.CommandType = CommandType.Text;
        cmd.CommandText = "select atm_number from atm_data_table where status=1 and atm_number like :p_prefix || '%' " ;
        cmd.Parameters.Add("p_prefix", OracleType.VarChar).Value = (object)prefixText ?? DBNull.Value;

        List <string> ItemsList = new List<string>();
        OracleDataReader dr = cmd.ExecuteReader();
        while (dr.Read())
        {
            ItemsList.Add(dr["atm_number"].ToString());
        }
        connection.Close();
        return ItemsList;
    }
    protected void txtATMNo_TextChanged(object sender, EventArgs e)
    {

    }
    /// <summary>
    /// Redirects to ATMCashReconS.aspx with the record's original date and the type value kept in
    /// ViewState, giving a query such as "repl_date=A&amp;atm_type=B"; TrimEnd drops the '&amp;'
    /// left by the last Append.
    /// </summary>
    protected void lnkAtmCashReconSummary_Click(object sender, EventArgs e)
    {
        StringBuilder url = new StringBuilder();

        url.Append("repl_date=" + ViewState["repl_date"] + "&");
        url.Append("atm_type=" + ViewState["atm_type"] + "&");
        string newURL = url.ToString();
        newURL = newURL.TrimEnd('&');
        Response.Redirect("ATMCashReconS.aspx?" + newURL);
    }
}
