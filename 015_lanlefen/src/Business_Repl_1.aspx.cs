/*
 * Drives an ASP.NET page for searching, viewing, adding and editing ATM replenishment records in
 * an Oracle database, mostly through stored procedures, each call on a connection opened from
 * Helper.dbConnection. The first GET fills the lookup lists and then reads query-string values: it
 * either runs a search at once or opens a single record straight into the editor. Choosing a grid
 * row, or arriving with status 4, fills the editor. That step stores the row id, account number
 * and mode in ViewState and the replenishment time window in Session, and later handlers read them
 * back. Saving takes two steps: btnSave_Click only shows a confirmation panel, and
 * btn_conf_ok_Click validates the input and calls the add or update procedure chosen by the stored
 * mode. Separate panels handle a manual GL entry and a difference GL entry, and both rely on
 * values the editor has already placed on the page.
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
using System.Collections.Generic;


public partial class Business_Repl_1 : System.Web.UI.Page
{


    #region Methods
    /// <summary>
    /// Lookup lists and query-string values load only on the first GET, so postbacks keep the
    /// user's selections in view state. The two confirmation panels and both error labels are reset
    /// on every request. Control event handlers run after Page_Load, so a panel or message that a
    /// handler sets during this postback still shows, while one left from an earlier request is
    /// cleared.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            loadBranches();
            loadStatus();
            loadModifyReasons();
            // loadValues runs after the branch, status and reason lists are filled, because the
            // status-4 path selects values in those lists and needs their items to exist.
            loadValues(sender, e);
            loadCurrency();
        }

        // A confirmation panel therefore stays visible for one response only; the handler that
        // wants it shown sets it visible again later in the same request.
        pnl_confirmation_recon.Visible = false;
        pnl_confirmation_glentry.Visible = false;
        lblError.Text = "";
        lblError1.Text = "";
    }

    /// <summary>
    /// Decides the page's opening state from the query string. With atmno and no status, the search
    /// fields are prefilled from pReplDate, pReplTime, ReplDate and ReplTime, each only when
    /// present, and the search runs at once, so the grid is filled on arrival. With status "4",
    /// ReplDate becomes DatePicker1's date and the record loads directly into the editor. Any other
    /// status value leaves the page as it is. Without atmno, the time row is hidden.
    /// </summary>
    private void loadValues(object sender, EventArgs e)
    {
        if (Request.QueryString["atmno"] != null)
        {
            if (Request.QueryString["status"] == null)
            {
                txtTerminal.Text = Request.QueryString["atmno"];
                if (Request.QueryString["pReplDate"] != null)
                {
                    DatePicker1.date = Request.QueryString["pReplDate"];
                }
                if (Request.QueryString["pReplTime"] != null)
                {
                    txtPrevTime.Text = Request.QueryString["pReplTime"];
                }
                if (Request.QueryString["ReplDate"] != null)
                {
                    DatePicker2.date = Request.QueryString["ReplDate"];
                }
                if (Request.QueryString["ReplTime"] != null)
                {
                    txtTime.Text = Request.QueryString["ReplTime"];
                }
                // Reuses the search button's handler, so the first page of results loads exactly
                // as a manual search would and ddlPages is rebuilt.
                Button1_Click(sender, e);
                row1.Visible = true;
                lblTime.Visible = true;
                txtTime.Visible = true;
            }
            else if (Request.QueryString["status"] == "4")
            {
                if (Request.QueryString["ReplDate"] != null)
                {
                    // getEJMissingReplenishmentData reads DatePicker1.date as the replenishment
                    // date, so it has to be set before that call below.
                    DatePicker1.date = Request.QueryString["ReplDate"];
                }
                // Search and result panels are hidden, so only the editor for this one record is
                // shown.
                pnlSearch.Visible = false;
                pnlResult.Visible = false;

                pnlControls.Visible = true;
                getEJMissingReplenishmentData();
            }
        }
        else
        {
            row1.Visible = false;
            lblTime.Visible = false;
            txtTime.Visible = false;
        }
    }

    /// <summary>
    /// Fills the branch list from LOOKUP_GETTER.Get_Branches in language "EN".
    /// OracleDataAdapter.Fill turns the ref-cursor output parameter into the first table of the
    /// DataSet, and DropDownList1 binds to it. The other lookup loaders below follow the same open,
    /// fill, bind and close pattern.
    /// </summary>
    private void loadBranches()
    {
        string connStr = Helper.dbConnection();
        OracleConnection _cnn = new OracleConnection(connStr);
        _cnn.Open();
        OracleCommand cmd = new OracleCommand();
        cmd.Connection = _cnn;
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "LOOKUP_GETTER.Get_Branches";
        cmd.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_branches", OracleType.Cursor).Direction = ParameterDirection.Output;
        cmd.Parameters["p_lang"].Value = "EN";
        OracleDataAdapter adap = new OracleDataAdapter(cmd);
        DataSet ds = new DataSet();
        adap.Fill(ds);

        DropDownList1.DataSource = ds;
        DropDownList1.DataBind();
        _cnn.Close();
    }

    /// <summary>
    /// Binds one currency result set to two lists. ddlCurrency is what addRepl reads when adding a
    /// record. DropDownList2 is set by GridView1_RowCommand from repl_curr and read by addBancsRepl
    /// for the manual GL entry.
    /// </summary>
    private void loadCurrency()
    {
        string connStr = Helper.dbConnection();
        OracleConnection _cnn = new OracleConnection(connStr);
        _cnn.Open();
        OracleCommand cmd = new OracleCommand();
        cmd.Connection = _cnn;
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "LOOKUP_GETTER.get_repl_curr";
        cmd.Parameters.Add("p_repl_curr", OracleType.Cursor).Direction = ParameterDirection.Output;
        OracleDataAdapter adap = new OracleDataAdapter(cmd);
        DataSet ds = new DataSet();
        adap.Fill(ds);

        ddlCurrency.DataSource = ds;
        ddlCurrency.DataBind();

        DropDownList2.DataSource = ds;
        DropDownList2.DataBind();
        _cnn.Close();
    }


    /// <summary>
    /// ddlStatus has to hold every status_code a loaded record can carry, because both editor fills
    /// select it through SelectedValue, and btnEdit_Click1 selects "020" in it.
    /// </summary>
    private void loadStatus()
    {
        string connStr = Helper.dbConnection();
        OracleConnection _cnn = new OracleConnection(connStr);
        _cnn.Open();
        OracleCommand cmd = new OracleCommand();
        cmd.Connection = _cnn;
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "LOOKUP_GETTER.get_repl_status";
        cmd.Parameters.Add("p_status", OracleType.Cursor).Direction = ParameterDirection.Output;
        OracleDataAdapter adap = new OracleDataAdapter(cmd);
        DataSet ds = new DataSet();
        adap.Fill(ds);

        ddlStatus.DataSource = ds;
        ddlStatus.DataBind();
        _cnn.Close();
    }

    /// <summary>
    /// After binding, a placeholder is inserted at index 0. updateRepl treats index 0 as "no
    /// reason" and sends a database null, and clear() returns the list to this placeholder by
    /// selecting index 0.
    /// </summary>
    private void loadModifyReasons()
    {
        string connStr = Helper.dbConnection();
        OracleConnection _cnn = new OracleConnection(connStr);
        _cnn.Open();
        OracleCommand cmd = new OracleCommand();
        cmd.Connection = _cnn;
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "LOOKUP_GETTER.Get_Repl_Mod_Reasons";
        cmd.Parameters.Add("p_reasons", OracleType.Cursor).Direction = ParameterDirection.Output;
        OracleDataAdapter adap = new OracleDataAdapter(cmd);
        DataSet ds = new DataSet();
        adap.Fill(ds);

        ddlModifyReason.DataSource = ds;
        ddlModifyReason.DataBind();
        ddlModifyReason.Items.Insert(0, "------ Reasons ------");
        _cnn.Close();
    }


    /// <summary>
    /// Runs the paged search for GridView1 using the terminal, previous and current dates and times
    /// from the search panel and the session user id. The procedure returns the page of rows in
    /// p_output and the page count in p_total_pages. That count is parsed with int.Parse, so it
    /// must come back as a whole number.
    /// </summary>
    private void loadResult(int pageSize, int pageNumber)
    {
        string connStr = Helper.dbConnection();
        OracleConnection _cnn = new OracleConnection(connStr);
        _cnn.Open();
        OracleCommand cmd = new OracleCommand();
        cmd.Connection = _cnn;
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "atm_replenishment_editor.get_atm_replenishments";
        cmd.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_atm_num", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_prev_repl_date", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_prev_repl_time", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_repl_date", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_repl_time", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_page_size", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_page_num", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_output", OracleType.Cursor).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_total_pages", OracleType.Number).Direction = ParameterDirection.Output;

        cmd.Parameters["p_atm_num"].Value = txtTerminal.Text;
        cmd.Parameters["p_prev_repl_date"].Value = DatePicker1.date;
        cmd.Parameters["p_prev_repl_time"].Value = txtPrevTime.Text;
        cmd.Parameters["p_repl_date"].Value = DatePicker2.date;
        cmd.Parameters["p_repl_time"].Value = txtTime.Text;
        cmd.Parameters["p_page_size"].Value = pageSize;
        cmd.Parameters["p_page_num"].Value = pageNumber;
        cmd.Parameters["p_lang"].Value = "EN";
        // Session["uid"] must exist for this and every other call that passes p_current_uid, since
        // ToString is called on the stored value.
        cmd.Parameters["p_current_uid"].Value = Session["uid"].ToString();

        OracleDataAdapter adap = new OracleDataAdapter(cmd);
        DataSet ds = new DataSet();
        adap.Fill(ds);

        int totalPages = int.Parse(cmd.Parameters["p_total_pages"].Value.ToString());

        _cnn.Close();

        GridView1.DataSource = ds;
        GridView1.DataBind();

        // The page list is rebuilt only when page 1 is requested. A search with 3 pages fills
        // ddlPages with "1", "2" and "3". Asking later for page 2 keeps that list, so the chosen
        // item stays selected. A zero-page result clears the list and adds nothing.
        if (pageNumber == 1)
        {
            ddlPages.Items.Clear();
            for (int i = 1; i <= totalPages; i++)
            {
                ddlPages.Items.Add(i.ToString());
            }
        }
    }

    /// <summary>
    /// Loads the paged claims grid GridView2 for the search terminal between the given dates and
    /// times, always with record type "009". Callers pass the time window that GridView1_RowCommand
    /// stored in Session.
    /// </summary>
    private void viewClaims(string fromdate, string todate, string fromtime, string totime, int index, int pageSize, int pageNumber)
    {
        string connStr = Helper.dbConnection();
        OracleConnection _cnn = new OracleConnection(connStr);
        _cnn.Open();
        OracleCommand cmd = new OracleCommand();
        cmd.Connection = _cnn;
        cmd.CommandType = CommandType.StoredProcedure;
            cmd.CommandText = "claim_process.get_atm_claims_for_period";
            cmd.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("p_atm_num", OracleType.VarChar).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("p_rec_type", OracleType.VarChar).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("p_from_date", OracleType.VarChar).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("p_to_date", OracleType.VarChar).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("p_from_time", OracleType.VarChar).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("p_to_time", OracleType.VarChar).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("p_page_size", OracleType.Number).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("p_page_num", OracleType.Number).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_output", OracleType.Cursor).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_total_pages", OracleType.Number).Direction = ParameterDirection.Output;

        cmd.Parameters["p_atm_num"].Value = txtTerminal.Text;
        cmd.Parameters["p_rec_type"].Value = "009";
        cmd.Parameters["p_from_date"].Value = fromdate;
        cmd.Parameters["p_to_date"].Value = todate;
        cmd.Parameters["p_from_time"].Value = fromtime;
        cmd.Parameters["p_to_time"].Value = totime;

        cmd.Parameters["p_page_size"].Value = pageSize;
        cmd.Parameters["p_page_num"].Value = pageNumber;
        cmd.Parameters["p_lang"].Value = "EN";
        cmd.Parameters["p_current_uid"].Value = Session["uid"].ToString();

        OracleDataAdapter adap = new OracleDataAdapter(cmd);
        DataSet ds = new DataSet();
        adap.Fill(ds);
        int totalPages = int.Parse(cmd.Parameters["p_total_pages"].Value.ToString());
        _cnn.Close();

        GridView2.DataSource = ds;
        GridView2.DataBind();

        // Same paging rule as loadResult: DropDownList3 is rebuilt only for page 1, so moving
        // between pages through DropDownList3_SelectedIndexChanged keeps the list.
        if (pageNumber == 1)
        {
            DropDownList3.Items.Clear();
            for (int i = 1; i <= totalPages; i++)
            {
                DropDownList3.Items.Add(i.ToString());
            }
        }
    }

    /// <summary>
    /// Loads one record into the editor for the status-4 entry path. It sends atmno, ReplTime,
    /// replCurrency, type, openingBalance and closingBalance from the query string together with
    /// DatePicker1's date. ReplTime, openingBalance and closingBalance must be present because
    /// string methods are called on them. The cursor must return at least one row, since only row 0
    /// is read. After the fields are filled, up to two more procedures run on the same open
    /// connection before it closes.
    /// </summary>
    private void getEJMissingReplenishmentData()
    {
        pnlReadOnly.Visible = true;

        string connStr = Helper.dbConnection();
        OracleConnection _cnn = new OracleConnection(connStr);
        _cnn.Open();
        OracleCommand cmd = new OracleCommand();
        cmd.Connection = _cnn;
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "atm_replenishment_editor.get_replinfo_ejmissing";
        cmd.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_atm_num", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_repl_date", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_repl_time", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_repl_cur", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_atm_type", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_openBal", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_closeBal", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_output", OracleType.Cursor).Direction = ParameterDirection.Output;

        cmd.Parameters["p_atm_num"].Value = Request.QueryString["atmno"];
        cmd.Parameters["p_repl_date"].Value = DatePicker1.date;
        // Colons are removed, so a ReplTime of "14:30:00" is sent as "143000".
        cmd.Parameters["p_repl_time"].Value = Request.QueryString["ReplTime"].Replace(":", "");
        cmd.Parameters["p_repl_cur"].Value = Request.QueryString["replCurrency"];
        cmd.Parameters["p_atm_type"].Value = Request.QueryString["type"];
        // getNumber strips thousands separators, so an openingBalance of "1,250,000" goes to the
        // procedure as "1250000".
        cmd.Parameters["p_openBal"].Value = getNumber(Request.QueryString["openingBalance"]);
        cmd.Parameters["p_closeBal"].Value = getNumber(Request.QueryString["closingBalance"]);
        cmd.Parameters["p_lang"].Value = "EN";
        cmd.Parameters["p_current_uid"].Value = Session["uid"].ToString();

        OracleDataAdapter adap = new OracleDataAdapter(cmd);
        DataSet ds = new DataSet();
        adap.Fill(ds);

        // The row id and account number stored here are what later steps read: btn_conf_ok_Click
        // for the update, addBancsRepl, GetGlEntry and SaveGlEntry for the row id, and
        // btn_confirm_ok_glentry_Click for the account number.
        ViewState["rowid"] = ds.Tables[0].Rows[0]["rid"].ToString();
        ViewState["acctNo"] = ds.Tables[0].Rows[0]["acct_number"].ToString();

        txtEJREPLGLATMDifference.Text = ds.Tables[0].Rows[0]["ej_repl_difference"].ToString();

        string terminal = ds.Tables[0].Rows[0]["terminal_id"].ToString();
        string branch = ds.Tables[0].Rows[0]["branch_code"].ToString();
        // Selecting the branch relies on loadBranches having filled DropDownList1 earlier in
        // Page_Load.
        DropDownList1.SelectedValue = branch;
        txtATMNumberAdd.Text = terminal;

        // On this path the identity fields and currency are locked while both vault amounts stay
        // editable. The grid-row path in GridView1_RowCommand locks the vault amounts as well.
        DropDownList1.Enabled = false;
        txtATMNumberAdd.Enabled = false;
        TextBox5.Enabled = false;
        TextBox7.Enabled = true;
        TextBox8.Enabled = true;

        // Each date goes both to a picker and to a label. btnAdd_Click later hides the labels and
        // shows the pickers for a new record.
        datePrev.date = ds.Tables[0].Rows[0]["prev_replenishment_date"].ToString();
        lblPrevReplDate.Text = ds.Tables[0].Rows[0]["prev_replenishment_date"].ToString();
        txtPreTime.Text = ds.Tables[0].Rows[0]["prev_replenishment_time"].ToString();

        dateCurrent.date = ds.Tables[0].Rows[0]["replenishment_date"].ToString();
        lblReplDate.Text = ds.Tables[0].Rows[0]["replenishment_date"].ToString();
        txtRepTime.Text = ds.Tables[0].Rows[0]["replenishment_time"].ToString();

        TextBox5.Text = ds.Tables[0].Rows[0]["replenishment_currency"].ToString();
        TextBox6.Text = ds.Tables[0].Rows[0]["amount_dispensed"].ToString();
        TextBox7.Text = ds.Tables[0].Rows[0]["amount_frm_vault"].ToString();
        TextBox8.Text = ds.Tables[0].Rows[0]["amount_to_vault"].ToString();

        ddlStatus.SelectedValue = ds.Tables[0].Rows[0]["status_code"].ToString();
        TextBox10.Text = ds.Tables[0].Rows[0]["record_date"].ToString();
        TextBox11.Text = ds.Tables[0].Rows[0]["opening_balance"].ToString();
        TextBox12.Text = ds.Tables[0].Rows[0]["closing_balance"].ToString();

        TextBox11.Enabled = false;
        TextBox12.Enabled = false;

        txtGlDifference.Text = ds.Tables[0].Rows[0]["gl_atm_difference"].ToString();
        TextBox14.Text = ds.Tables[0].Rows[0]["ej_atm_difference"].ToString();
        txtOverAllDiffer.Text = ds.Tables[0].Rows[0]["overall_atm_diff"].ToString();
        TextBox16.Text = ds.Tables[0].Rows[0]["rec_type_code"].ToString();
        TextBox17.Text = ds.Tables[0].Rows[0]["verified_date"].ToString();
        TextBox18.Text = ds.Tables[0].Rows[0]["verified_time"].ToString();
        TextBox19.Text = ds.Tables[0].Rows[0]["sw_amount_dispensed"].ToString();
        TextBox1.Text = ds.Tables[0].Rows[0]["error_description"].ToString();
        TextBox3.Text = ds.Tables[0].Rows[0]["GL_amount_dispensed"].ToString();
        // An empty Modify_Reason leaves the reason list's current selection unchanged.
        if (ds.Tables[0].Rows[0]["Modify_Reason"].ToString().Length > 0)
        {
            ddlModifyReason.SelectedValue = ds.Tables[0].Rows[0]["Modify_Reason"].ToString();
        }
        // Only the exact value "Y" ticks the box. Nothing in this method unticks it, so any other
        // value leaves its previous state.
        if (ds.Tables[0].Rows[0]["from_b24"].ToString() == "Y")
        {
            chkFromBase24.Checked = true;
        }

        lblClAdd.Text = ds.Tables[0].Rows[0]["ej_print_flag"].ToString();
        lblBANCS.Text = ds.Tables[0].Rows[0]["bancs_recon_result"].ToString();

        TextBox20.Text = ds.Tables[0].Rows[0]["b24_amount_dispensed"].ToString();
        TextBox21.Text = ds.Tables[0].Rows[0]["b24_amount_frm_vault"].ToString();
        TextBox22.Text = ds.Tables[0].Rows[0]["b24_amount_to_vault"].ToString();
        txtB24Time.Text = ds.Tables[0].Rows[0]["b24_rpl_time"].ToString();
        txtPrevB24Time.Text = ds.Tables[0].Rows[0]["b24_p_rpl_time"].ToString();
        lblUser.Text = ds.Tables[0].Rows[0]["created_by"].ToString();
        lblUserDate.Text = ds.Tables[0].Rows[0]["create_date"].ToString();

        dateB24Date.date = ds.Tables[0].Rows[0]["b24_rpl_date"].ToString();
        dateB24PrevDate.date = ds.Tables[0].Rows[0]["b24_p_rpl_date"].ToString();

        // Disabling pnlResult keeps the result grid out of use while the editor is open.
        // btnCancel_Click and btn_conf_cancel_Click enable it again. Mode "u" makes
        // btn_conf_ok_Click call updateRepl with the stored row id.
        pnlControls.Visible = true;
        pnlResult.Enabled = false;
        ViewState["mode"] = "u";
        // This window (prev_repl_date to repl_date, prev_repl_time to repl_time) is what
        // DropDownList3_SelectedIndexChanged later passes to viewClaims.
        Session["fromdate"] = ds.Tables[0].Rows[0]["prev_repl_date"].ToString();
        Session["todate"] = ds.Tables[0].Rows[0]["repl_date"].ToString();
        Session["fromtime"] = ds.Tables[0].Rows[0]["prev_repl_time"].ToString();
        Session["totime"] = ds.Tables[0].Rows[0]["repl_time"].ToString();

        // When chkFromBase24 is ticked, the diverted amount shows "NA" and no diverted lookup
        // runs. Otherwise get_atm_diverted fills both diverted amounts from its two output
        // parameters.
        if (chkFromBase24.Checked)
        {
            txtDivertedSAR.Text = "NA";
        }
        else
        {
            cmd = new OracleCommand();
            cmd.Connection = _cnn;
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.CommandText = "atm_replenishment_editor.get_atm_diverted";
            cmd.Parameters.Clear();
            cmd.Parameters.Add("p_atm_id", OracleType.VarChar).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("p_pre_clear_date", OracleType.VarChar).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("p_pre_clear_time", OracleType.VarChar).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("p_msg_date", OracleType.VarChar).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("p_msg_time", OracleType.VarChar).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("p_amount_SAR", OracleType.Number).Direction = ParameterDirection.Output;
            cmd.Parameters.Add("p_amount_USD", OracleType.Number).Direction = ParameterDirection.Output;
            // Only the last four characters of the ATM number are sent, so the number must be at
            // least four characters long. For example, "00001234" is sent as "1234".
            cmd.Parameters["p_atm_id"].Value = txtATMNumberAdd.Text.Substring(txtATMNumberAdd.Text.Length - 4);
            cmd.Parameters["p_pre_clear_date"].Value = datePrev.date; 
            // Times are cut to their first five characters with the colon kept, so "14:30:00"
            // becomes "14:30". An empty time is sent as a database null instead. A non-empty time
            // must be at least five characters long.
            if (txtPreTime.Text.Length > 0)
            {
                cmd.Parameters["p_pre_clear_time"].Value = txtPreTime.Text.Substring(0, 5);
            }
            else
            {
                cmd.Parameters["p_pre_clear_time"].Value = OracleString.Null;
            }
            cmd.Parameters["p_msg_date"].Value = dateCurrent.date;
            if (txtRepTime.Text.Length > 0)
            {
                cmd.Parameters["p_msg_time"].Value = txtRepTime.Text.Substring(0, 5);
            }
            else
            {
                cmd.Parameters["p_msg_time"].Value = OracleString.Null;
            }

            adap = new OracleDataAdapter(cmd);
            ds = new DataSet();
            adap.Fill(ds);
            txtDivertedSAR.Text = cmd.Parameters["p_amount_SAR"].Value.ToString();
            txtDivertedUSD.Text = cmd.Parameters["p_amount_USD"].Value.ToString();
        }

        // The dropped-amount procedure runs whether or not the diverted lookup did, and reuses the
        // still-open connection.
        cmd = new OracleCommand();
        cmd.Connection = _cnn;
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "atm_replenishment_editor.getDebitCreditFinacleDropped";
        cmd.Parameters.Clear();
        cmd.Parameters.Add("p_atm_id", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_pre_clear_date", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_pre_clear_time", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_msg_date", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_msg_time", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_Credit", OracleType.Number).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_Debit", OracleType.Number).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_nonDrop", OracleType.Number).Direction = ParameterDirection.Output;

        cmd.Parameters["p_atm_id"].Value = txtATMNumberAdd.Text;
        cmd.Parameters["p_pre_clear_date"].Value = datePrev.date; 
        // This procedure takes six-digit times without colons. An empty time becomes "000000".
        // "09:15:42" is cut to "09:15", becomes "0915", and gets "00" appended to give "091500",
        // so the seconds sent are always zero.
        if (txtPreTime.Text == "")
        {
            cmd.Parameters["p_pre_clear_time"].Value = "000000";
        }
        else
        {
            cmd.Parameters["p_pre_clear_time"].Value = txtPreTime.Text.Substring(0, 5).Replace(":", "") + "00";
        }
        cmd.Parameters["p_msg_date"].Value = dateCurrent.date;
        if (txtRepTime.Text == "")
        {
            cmd.Parameters["p_msg_time"].Value = "000000";
        }
        else
        {
            cmd.Parameters["p_msg_time"].Value = txtRepTime.Text.Substring(0, 5).Replace(":", "") + "00";
        }

        adap = new OracleDataAdapter(cmd);
        ds = new DataSet();
        adap.Fill(ds);
        txtDebitDrop.Text = cmd.Parameters["p_Credit"].Value.ToString();
        _cnn.Close();

        // Both detail grids are emptied so rows from a previously viewed record are not shown.
        // They are refilled only by btnGetData_Click, ddlChangeReplIndex_SelectedIndexChanged,
        // btnDropGet_Click and ddlDropDetails_SelectedIndexChanged.
        grDropDetails.DataSource = null;
        grFinacleReplDet.DataSource = null;
        grDropDetails.DataSource = null;
        grDropDetails.DataBind();
        grFinacleReplDet.DataSource = null;
        grFinacleReplDet.DataBind();
    }
    /// <summary>
    /// Fills grFinacleReplDet with the paged result of getChannelsReplenishment for the given
    /// window. The terminal filter is the search panel's txtTerminal, not the editor's ATM number.
    /// ddlChangeReplIndex is rebuilt only on page 1, following the same rule as loadResult.
    /// </summary>
    private void getReplenishmentData(string fromdate, string todate, string fromtime, string totime, int pageSize, int pageNumber)
    {
        string connStr = Helper.dbConnection();
        OracleConnection _cnn = new OracleConnection(connStr);
        _cnn.Open();
        OracleCommand cmd = new OracleCommand();
        cmd.Connection = _cnn;
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "atm_replenishment_editor.getChannelsReplenishment";
        cmd.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_atm_id", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_from_date", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_to_date", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_from_time", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_to_time", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_re_code", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_page_size", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_page_num", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_output", OracleType.Cursor).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_total_pages", OracleType.Number).Direction = ParameterDirection.Output;

        cmd.Parameters["p_atm_id"].Value = txtTerminal.Text;
        cmd.Parameters["p_from_date"].Value = fromdate;
        cmd.Parameters["p_to_date"].Value = todate;
        cmd.Parameters["p_from_time"].Value = fromtime;
        cmd.Parameters["p_to_time"].Value = totime;
        // The replenishment type selected in ddlRepType must be an integer string because it is
        // parsed with int.Parse before binding.
        cmd.Parameters["p_re_code"].Value = int.Parse(ddlRepType.SelectedValue);

        cmd.Parameters["p_page_size"].Value = pageSize;
        cmd.Parameters["p_page_num"].Value = pageNumber;
        cmd.Parameters["p_lang"].Value = "EN";
        cmd.Parameters["p_current_uid"].Value = Session["uid"].ToString();

        OracleDataAdapter adap = new OracleDataAdapter(cmd);
        DataSet ds = new DataSet();
        adap.Fill(ds);
        int totalPages = int.Parse(cmd.Parameters["p_total_pages"].Value.ToString());
        _cnn.Close();

        grFinacleReplDet.DataSource = ds;
        grFinacleReplDet.DataBind();

        if (pageNumber == 1)
        {
            ddlChangeReplIndex.Items.Clear();
            for (int i = 1; i <= totalPages; i++)
            {
                ddlChangeReplIndex.Items.Add(i.ToString());
            }
        }
    }


    #endregion Methods

    /// <summary>
    /// Reloads the channel grid at the page the user picked. It uses the editor's B24 date pickers
    /// and times with colons stripped, so "13:05:00" is sent as "130500".
    /// </summary>
    protected void ddlChangeReplIndex_SelectedIndexChanged(object sender, EventArgs e)
    {
        getReplenishmentData(dateB24PrevDate.date.ToString(), dateB24Date.date.ToString(), txtPrevB24Time.Text.Replace(":", ""), txtB24Time.Text.Replace(":", ""), Helper.gridSize(), int.Parse(ddlChangeReplIndex.SelectedValue));
    }


    /// <summary>
    /// Re-queries the drop details at the chosen page, then registers a startup script that calls
    /// the client function showgrid3 on the returned page.
    /// </summary>
    protected void ddlDropDetails_SelectedIndexChanged(object sender, EventArgs e)
    {
        getDropDetails(Helper.gridSize(), int.Parse(ddlDropDetails.SelectedValue));
        this.Page.RegisterStartupScript("showgrid3", "<script language = JavaScript> showgrid3();</script>");
    }


    /// <summary>
    /// While ddlChangeReplIndex is still empty, page 1 is requested, which also fills the list.
    /// Otherwise the page currently selected there is reloaded.
    /// </summary>
    protected void btnGetData_Click(object sender, EventArgs e)
    {
        if(ddlChangeReplIndex.Items.Count < 1)
        {
            getReplenishmentData(dateB24PrevDate.date.ToString(), dateB24Date.date.ToString(), txtPrevB24Time.Text.Replace(":", ""), txtB24Time.Text.Replace(":", ""), Helper.gridSize(), 1);
        }
        else
        {
            getReplenishmentData(dateB24PrevDate.date.ToString(), dateB24Date.date.ToString(), txtPrevB24Time.Text.Replace(":", ""), txtB24Time.Text.Replace(":", ""), Helper.gridSize(), int.Parse(ddlChangeReplIndex.SelectedValue));
        }
        this.Page.RegisterStartupScript("showgrid2", "<script language = JavaScript> showgrid2();</script>");
    }


    /// <summary>
    /// Starts a new search from page 1, which also rebuilds ddlPages. It shows and enables the
    /// result panel and hides the editor. Both detail grids are emptied so rows from an earlier
    /// record do not stay beside the new results.
    /// </summary>
    protected void Button1_Click(object sender, EventArgs e)
    {
        pnlResult.Visible = true;
        pnlControls.Visible = false;
        pnlResult.Enabled = true;
        loadResult(Helper.gridSize(), 1);
        grFinacleReplDet.DataSource = null;
        grFinacleReplDet.DataBind();
        grDropDetails.DataSource = null;
        grDropDetails.DataBind();
    }

    protected void ddlPages_SelectedIndexChanged(object sender, EventArgs e)
    {
        // The selected value is one of the page numbers added by loadResult, which int.Parse turns
        // back into the page to load.
        loadResult(Helper.gridSize(), int.Parse(ddlPages.SelectedValue));
    }

    /// <summary>
    /// Paging the claims grid depends on state left by GridView1_RowCommand: ViewState["index"] and
    /// the four Session time values. Those entries have to exist before this handler runs, because
    /// ToString is called on each.
    /// </summary>
    protected void DropDownList3_SelectedIndexChanged(object sender, EventArgs e)
    {
        int index = int.Parse(ViewState["index"].ToString());
        viewClaims(Session["fromdate"].ToString(), Session["todate"].ToString(), Session["fromtime"].ToString(), Session["totime"].ToString(), index, Helper.gridSize(), int.Parse(DropDownList3.SelectedValue));
        this.Page.RegisterStartupScript("showgrid", "<script language = JavaScript> showgrid();</script>");
    }
    /// <summary>
    /// Opens the editor empty for a new record. clear() wipes the fields, the identity and amount
    /// fields become editable, and the date pickers replace the read-only date labels. The currency
    /// list is shown in place of TextBox5. Mode "a" makes btn_conf_ok_Click call addRepl. The
    /// branch list returns to its first item and the read-only panel is hidden.
    /// </summary>
    protected void btnAdd_Click(object sender, EventArgs e)
    {
        DropDownList1.Enabled = true;
        txtATMNumberAdd.Enabled = true;
        clear();
        lblReplDate.Visible = false;
        lblPrevReplDate.Visible = false;
        datePrev.Visible = true;
        dateCurrent.Visible = true;
        TextBox5.Enabled = true;
        TextBox6.Enabled = true;
        TextBox7.Enabled = true;
        TextBox8.Enabled = true;
        pnlControls.Visible = true;
        pnlResult.Enabled = false;
        ViewState["mode"] = "a";
        DropDownList1.SelectedIndex = 0;
        pnlReadOnly.Visible = false;
        ddlCurrency.Visible = true;
        TextBox5.Visible = false;
    }

    /// <summary>
    /// Handles the grid command "e"; any other command name does nothing. CommandArgument carries
    /// the clicked row's index on the current page. That index selects both the data key, used as
    /// the row id, and the text of the seventh cell, kept as the account number. The row is
    /// reloaded by id through get_repl_by_id and copied into the editor. The claims page, the
    /// diverted amounts and the dropped amounts follow, the last two on the same connection before
    /// it closes.
    /// </summary>
    protected void GridView1_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        if (e.CommandName.Equals("e"))
        {
            pnlReadOnly.Visible = true;
            ddlCurrency.Visible = false;
            TextBox5.Visible = true;
            clear();
            int index = Convert.ToInt32(e.CommandArgument.ToString());
            string rowID = GridView1.DataKeys[index].Value.ToString();
            // A grid cell with no value renders its Text as "&nbsp;". btn_confirm_ok_glentry_Click
            // skips that text when it copies the account number into the GL form.
            string acctNo = GridView1.Rows[index].Cells[6].Text.Trim();
            ViewState["acctNo"] = acctNo;
            string connStr = Helper.dbConnection();
            OracleConnection _cnn = new OracleConnection(connStr);
            _cnn.Open();
            OracleCommand cmd = new OracleCommand();
            cmd.Connection = _cnn;
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.CommandText = "atm_replenishment_editor.get_repl_by_id";
            cmd.Parameters.Add("p_rid", OracleType.VarChar).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("p_output", OracleType.Cursor).Direction = ParameterDirection.Output;

            cmd.Parameters["p_rid"].Value = rowID;
            cmd.Parameters["p_lang"].Value = "EN";

            OracleDataAdapter adap = new OracleDataAdapter(cmd);
            DataSet ds = new DataSet();
            adap.Fill(ds);
            // DropDownList2 takes this record's currency, so the manual GL entry later sends the
            // same currency through addBancsRepl.
            DropDownList2.SelectedValue = ds.Tables[0].Rows[0]["repl_curr"].ToString();
            txtEJREPLGLATMDifference.Text = ds.Tables[0].Rows[0]["ej_repl_difference"].ToString();

            string terminal = ds.Tables[0].Rows[0]["terminal_id"].ToString();
            txtATMNumberAdd.Text = terminal;

            // On this path both vault amounts are locked too. btnEdit_Click1 unlocks TextBox6,
            // TextBox7 and TextBox8 again.
            DropDownList1.Enabled = false;
            txtATMNumberAdd.Enabled = false;
            TextBox5.Enabled = false;
            TextBox7.Enabled = false;
            TextBox8.Enabled = false;

            datePrev.date = ds.Tables[0].Rows[0]["prev_replenishment_date"].ToString();
            lblPrevReplDate.Text = ds.Tables[0].Rows[0]["prev_replenishment_date"].ToString();
            txtPreTime.Text = ds.Tables[0].Rows[0]["prev_replenishment_time"].ToString();

            dateCurrent.date = ds.Tables[0].Rows[0]["replenishment_date"].ToString();
            lblReplDate.Text = ds.Tables[0].Rows[0]["replenishment_date"].ToString();
            txtRepTime.Text = ds.Tables[0].Rows[0]["replenishment_time"].ToString();

            TextBox5.Text = ds.Tables[0].Rows[0]["replenishment_currency"].ToString();
            TextBox6.Text = ds.Tables[0].Rows[0]["amount_dispensed"].ToString();
            TextBox7.Text = ds.Tables[0].Rows[0]["amount_frm_vault"].ToString();
            TextBox8.Text = ds.Tables[0].Rows[0]["amount_to_vault"].ToString();

            ddlStatus.SelectedValue = ds.Tables[0].Rows[0]["status_code"].ToString();
            TextBox10.Text = ds.Tables[0].Rows[0]["record_date"].ToString();
            TextBox11.Text = ds.Tables[0].Rows[0]["opening_balance"].ToString();

            lbl_Disp_A.Text = ds.Tables[0].Rows[0]["disp_a"].ToString();
            lbl_Disp_B.Text = ds.Tables[0].Rows[0]["disp_b"].ToString();
            lbl_Disp_C.Text = ds.Tables[0].Rows[0]["disp_c"].ToString();
            lbl_Disp_D.Text = ds.Tables[0].Rows[0]["disp_d"].ToString();
            lbl_Disp_E.Text = ds.Tables[0].Rows[0]["disp_e"].ToString();

            txt_Disp_A.Text = ds.Tables[0].Rows[0]["tot_disp_a"].ToString();
            txt_Disp_B.Text = ds.Tables[0].Rows[0]["tot_disp_b"].ToString();
            txt_Disp_C.Text = ds.Tables[0].Rows[0]["tot_disp_c"].ToString();
            txt_Disp_D.Text = ds.Tables[0].Rows[0]["tot_disp_d"].ToString();
            txt_Disp_E.Text = ds.Tables[0].Rows[0]["tot_disp_e"].ToString();

            txtGlRetract.Text = ds.Tables[0].Rows[0]["gl_ret_amt"].ToString();
            TextBox12.Text = ds.Tables[0].Rows[0]["closing_balance"].ToString();

            TextBox11.Enabled = false;
            TextBox12.Enabled = false;

            txtGlDifference.Text = ds.Tables[0].Rows[0]["gl_atm_difference"].ToString();
            TextBox14.Text = ds.Tables[0].Rows[0]["ej_atm_difference"].ToString();
            txtOverAllDiffer.Text = ds.Tables[0].Rows[0]["overall_atm_diff"].ToString();
            TextBox16.Text = ds.Tables[0].Rows[0]["rec_type_code"].ToString();
            TextBox17.Text = ds.Tables[0].Rows[0]["verified_date"].ToString();
            TextBox18.Text = ds.Tables[0].Rows[0]["verified_time"].ToString();
            TextBox19.Text = ds.Tables[0].Rows[0]["sw_amount_dispensed"].ToString();
            TextBox1.Text = ds.Tables[0].Rows[0]["error_description"].ToString();
            TextBox3.Text = ds.Tables[0].Rows[0]["GL_amount_dispensed"].ToString();
            // A Modify_Reason of "0" clears the list's selection instead of selecting a value. Any
            // other non-empty value has to match an item loaded by loadModifyReasons.
            if (ds.Tables[0].Rows[0]["Modify_Reason"].ToString().Length > 0)
            {
                if (ds.Tables[0].Rows[0]["Modify_Reason"].ToString().Equals("0"))
                {
                    ddlModifyReason.SelectedIndex = -1;
                }
                else
                {
                    ddlModifyReason.SelectedValue = ds.Tables[0].Rows[0]["Modify_Reason"].ToString();
                }
            }
            if (ds.Tables[0].Rows[0]["from_b24"].ToString() == "Y")
            {
                chkFromBase24.Checked = true;
            }

            lblClAdd.Text = ds.Tables[0].Rows[0]["ej_print_flag"].ToString();
            lblBANCS.Text = ds.Tables[0].Rows[0]["bancs_recon_result"].ToString();

            TextBox20.Text = ds.Tables[0].Rows[0]["b24_amount_dispensed"].ToString();
            TextBox21.Text = ds.Tables[0].Rows[0]["b24_amount_frm_vault"].ToString();
            TextBox22.Text = ds.Tables[0].Rows[0]["b24_amount_to_vault"].ToString();
            txtB24Time.Text = ds.Tables[0].Rows[0]["b24_rpl_time"].ToString();
            txtPrevB24Time.Text = ds.Tables[0].Rows[0]["b24_p_rpl_time"].ToString();
            lblUser.Text = ds.Tables[0].Rows[0]["created_by"].ToString();
            lblUserDate.Text = ds.Tables[0].Rows[0]["create_date"].ToString();

            dateB24Date.date = ds.Tables[0].Rows[0]["b24_rpl_date"].ToString();
            dateB24PrevDate.date = ds.Tables[0].Rows[0]["b24_p_rpl_date"].ToString();

            pnlControls.Visible = true;
            pnlResult.Enabled = false;
            // Mode "u" with this row id routes the save in btn_conf_ok_Click to updateRepl. The
            // stored index is what DropDownList3_SelectedIndexChanged reads back.
            ViewState["mode"] = "u";
            ViewState["rowid"] = rowID;
            ViewState["index"] = index;
            Session["fromdate"] = ds.Tables[0].Rows[0]["prev_repl_date"].ToString();
            Session["todate"] = ds.Tables[0].Rows[0]["repl_date"].ToString();
            Session["fromtime"] = ds.Tables[0].Rows[0]["prev_repl_time"].ToString();
            Session["totime"] = ds.Tables[0].Rows[0]["repl_time"].ToString();
            // Claims are requested from page 1, so DropDownList3 is rebuilt for this record's
            // window.
            viewClaims(Session["fromdate"].ToString(), Session["todate"].ToString(), Session["fromtime"].ToString(), Session["totime"].ToString(), index, Helper.gridSize(), 1);

            if (chkFromBase24.Checked)
            {
                txtDivertedSAR.Text = "NA";
            }
            else
            {
                cmd = new OracleCommand();
                cmd.Connection = _cnn;
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "atm_replenishment_editor.get_atm_diverted";
                cmd.Parameters.Clear();
                cmd.Parameters.Add("p_atm_id", OracleType.VarChar).Direction = ParameterDirection.Input;
                cmd.Parameters.Add("p_pre_clear_date", OracleType.VarChar).Direction = ParameterDirection.Input;
                cmd.Parameters.Add("p_pre_clear_time", OracleType.VarChar).Direction = ParameterDirection.Input;
                cmd.Parameters.Add("p_msg_date", OracleType.VarChar).Direction = ParameterDirection.Input;
                cmd.Parameters.Add("p_msg_time", OracleType.VarChar).Direction = ParameterDirection.Input;
                cmd.Parameters.Add("p_amount_SAR", OracleType.Number).Direction = ParameterDirection.Output;
                cmd.Parameters.Add("p_amount_USD", OracleType.Number).Direction = ParameterDirection.Output;

                // Same rules as the status-4 path: the last four characters of the ATM number, and
                // times cut to five characters or sent as null when empty.
                cmd.Parameters["p_atm_id"].Value = txtATMNumberAdd.Text.Substring(txtATMNumberAdd.Text.Length - 4);
                cmd.Parameters["p_pre_clear_date"].Value = datePrev.date; 
                if (txtPreTime.Text.Length > 0)
                {
                    cmd.Parameters["p_pre_clear_time"].Value = txtPreTime.Text.Substring(0, 5);
                }
                else
                {
                    cmd.Parameters["p_pre_clear_time"].Value = OracleString.Null;
                }

                cmd.Parameters["p_msg_date"].Value = dateCurrent.date;
                if (txtRepTime.Text.Length > 0)
                {
                    cmd.Parameters["p_msg_time"].Value = txtRepTime.Text.Substring(0, 5);
                }
                else
                {
                    cmd.Parameters["p_msg_time"].Value = OracleString.Null;
                }

                adap = new OracleDataAdapter(cmd);
                ds = new DataSet();
                adap.Fill(ds);
                txtDivertedSAR.Text = cmd.Parameters["p_amount_SAR"].Value.ToString();
                txtDivertedUSD.Text = cmd.Parameters["p_amount_USD"].Value.ToString();
            }

            cmd = new OracleCommand();
            cmd.Connection = _cnn;
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.CommandText = "atm_replenishment_editor.getDebitCreditFinacleDropped";
            cmd.Parameters.Clear();
            cmd.Parameters.Add("p_atm_id", OracleType.VarChar).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("p_pre_clear_date", OracleType.VarChar).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("p_pre_clear_time", OracleType.VarChar).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("p_msg_date", OracleType.VarChar).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("p_msg_time", OracleType.VarChar).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("p_Credit", OracleType.Number).Direction = ParameterDirection.Output;
            cmd.Parameters.Add("p_Debit", OracleType.Number).Direction = ParameterDirection.Output;
            cmd.Parameters.Add("p_nonDrop", OracleType.Number).Direction = ParameterDirection.Output;

            cmd.Parameters["p_atm_id"].Value = txtATMNumberAdd.Text;
            cmd.Parameters["p_pre_clear_date"].Value = datePrev.date; 
            // Same six-digit rule as the status-4 path: "" becomes "000000" and "16:45:10" becomes
            // "164500".
            if (txtPreTime.Text == "")
            {
                cmd.Parameters["p_pre_clear_time"].Value = "000000";
            }
            else
            {
                cmd.Parameters["p_pre_clear_time"].Value = txtPreTime.Text.Substring(0, 5).Replace(":", "") + "00";
            }
            cmd.Parameters["p_msg_date"].Value = dateCurrent.date;
            if(txtRepTime.Text == "")
            {
                cmd.Parameters["p_msg_time"].Value = "000000";
            }
            else
            {
                cmd.Parameters["p_msg_time"].Value = txtRepTime.Text.Substring(0,5).Replace(":","")+"00";
            }

            adap = new OracleDataAdapter(cmd);
            ds = new DataSet();
            adap.Fill(ds);
            txtDebitDrop.Text = cmd.Parameters["p_Credit"].Value.ToString();
            _cnn.Close();

            grDropDetails.DataSource = null;
            grFinacleReplDet.DataSource = null;
            grDropDetails.DataSource = null;
            grDropDetails.DataBind();
            grFinacleReplDet.DataSource = null;
            grFinacleReplDet.DataBind();
        }
    }

    /// <summary>
    /// Starts the drop-details query at page 1, so ddlDropDetails is rebuilt when the result has
    /// pages. It then asks the browser to run showgrid3.
    /// </summary>
    protected void btnDropGet_Click(object sender, EventArgs e)
    {
        getDropDetails(Helper.gridSize(), 1);
        this.Page.RegisterStartupScript("showgrid3", "<script language = JavaScript> showgrid3();</script>");
    }

    /// <summary>
    /// Pages through getFinacleDroppedDetails for the editor's ATM number and window, with p_type
    /// taken from ddlDropSelection. Times use the six-digit form without colons, so "" becomes
    /// "000000" and "08:00:59" becomes "080000".
    /// </summary>
    private void getDropDetails(int pageSize, int pageNumber)
    {
        string connStr = Helper.dbConnection();
        OracleConnection _cnn = new OracleConnection(connStr);
        _cnn.Open();
        OracleCommand cmd = new OracleCommand();
        cmd.Connection = _cnn;
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "atm_replenishment_editor.getFinacleDroppedDetails";
        cmd.Parameters.Clear();
        cmd.Parameters.Add("p_current_uid", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_atm_id", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_pre_clear_date", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_pre_clear_time", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_msg_date", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_msg_time", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_page_size", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_page_num", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_output", OracleType.Cursor).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_total_pages", OracleType.Number).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_type", OracleType.Number).Direction = ParameterDirection.Input;

        cmd.Parameters["p_page_size"].Value = pageSize;
        cmd.Parameters["p_page_num"].Value = pageNumber;
        cmd.Parameters["p_lang"].Value = "EN";
        cmd.Parameters["p_current_uid"].Value = Session["uid"].ToString();
        cmd.Parameters["p_atm_id"].Value = txtATMNumberAdd.Text;
        cmd.Parameters["p_pre_clear_date"].Value = datePrev.date; 
        if (txtPreTime.Text == "")
        {
            cmd.Parameters["p_pre_clear_time"].Value = "000000";
        }
        else
        {
            cmd.Parameters["p_pre_clear_time"].Value = txtPreTime.Text.Substring(0, 5).Replace(":", "") + "00";
        }
        cmd.Parameters["p_msg_date"].Value = dateCurrent.date;
        if (txtRepTime.Text == "")
        {
            cmd.Parameters["p_msg_time"].Value = "000000";
        }
        else
        {
            cmd.Parameters["p_msg_time"].Value = txtRepTime.Text.Substring(0, 5).Replace(":", "") + "00";
        }
        cmd.Parameters["p_type"].Value = ddlDropSelection.SelectedValue;

        OracleDataAdapter adap = new OracleDataAdapter(cmd);
        DataSet ds = new DataSet();
        adap = new OracleDataAdapter(cmd);
        ds = new DataSet();
        adap.Fill(ds);

        grDropDetails.DataSource = ds;
        grDropDetails.DataBind();
        int totalPages = int.Parse(cmd.Parameters["p_total_pages"].Value.ToString());
        _cnn.Close();

        // Unlike the other paged loaders, the list is rebuilt only when page 1 reports at least
        // one page. A zero-page result leaves the previous ddlDropDetails items in place, while 2
        // pages yield the items "1" and "2".
        if ((pageNumber == 1) && (totalPages > 0))
        {
            ddlDropDetails.Items.Clear();
            for (int i = 0; i < totalPages; i++)
            {
                ddlDropDetails.Items.Add((i + 1).ToString());
            }
        }
    }

    /// <summary>
    /// Without a status in the query string, the editor closes and the grid is enabled again. With
    /// any status, the page registers a startup script that calls window.close() in the browser.
    /// </summary>
    protected void btnCancel_Click(object sender, EventArgs e)
    {
        if (Request.QueryString["status"] == null)
        {
            pnlControls.Visible = false;
            pnlResult.Enabled = true;
        }
        else
        {
            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "ATM Replenishment", "window.close()", true);
        }
    }

    /// <summary>
    /// No database write happens here. The editor hides and the confirmation panel appears, and
    /// addRepl or updateRepl runs only when btn_conf_ok_Click is pressed. Page_Load hides that
    /// panel on every request, so it is visible only in the response to this click.
    /// </summary>
    protected void btnSave_Click(object sender, EventArgs e)
    {
        pnlControls.Visible = false;
        pnlResult.Enabled = false;
        pnl_confirmation_recon.Visible = true;
    }


    /// <summary>
    /// Inserts a replenishment through add_atm_replenishment using the editor's values. p_rid is
    /// the stored ViewState row id when one exists, otherwise "0". Times lose their colons, so
    /// "06:10:00" becomes "061000". Empty B24 dates go as database nulls. Returns true only when
    /// p_res_code comes back as 0, and the procedure's message is copied into error either way.
    /// </summary>
    private bool addRepl(ref string error)
    {
        string connStr = Helper.dbConnection();
        OracleConnection _cnn = new OracleConnection(connStr);
        _cnn.Open();
        OracleCommand cmd = new OracleCommand();
        cmd.Connection = _cnn;
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "atm_replenishment_editor.add_atm_replenishment";
        cmd.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_rid", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_branch_code", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_atm_num", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_prev_repl_date", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_prev_repl_time", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_repl_date", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_repl_time", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_b24_prepl_date", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_b24_prepl_time", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_b24_repl_date", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_b24_repl_time", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_repl_cur", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_amt_disp", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_amt_frm_vault", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_amt_to_vault", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_record_status", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        if (ViewState["rowid"] != null)
        {
            cmd.Parameters["p_rid"].Value = ViewState["rowid"];
        }
        else
        {
            cmd.Parameters["p_rid"].Value = "0";
        }
        cmd.Parameters["p_branch_code"].Value = DropDownList1.SelectedValue;
        cmd.Parameters["p_atm_num"].Value = txtATMNumberAdd.Text;
        cmd.Parameters["p_prev_repl_date"].Value = datePrev.date;
        cmd.Parameters["p_prev_repl_time"].Value = txtPreTime.Text.Replace(":", "");
        cmd.Parameters["p_repl_date"].Value = dateCurrent.date;
        cmd.Parameters["p_repl_time"].Value = txtRepTime.Text.Replace(":", "");

        if (dateB24PrevDate.date.Length > 0)
        {
            cmd.Parameters["p_b24_prepl_date"].Value = dateB24PrevDate.date;
        }
        else
        {
            cmd.Parameters["p_b24_prepl_date"].Value = OracleString.Null;
        }

        cmd.Parameters["p_b24_prepl_time"].Value = txtPrevB24Time.Text.Replace(":", "");

        if (dateB24Date.date.Length > 0)
        {
            cmd.Parameters["p_b24_repl_date"].Value = dateB24Date.date;
        }
        else
        {
            cmd.Parameters["p_b24_repl_date"].Value = OracleString.Null;
        }
        cmd.Parameters["p_b24_repl_time"].Value = txtB24Time.Text.Replace(":", "");

        // Currency comes from ddlCurrency, the list btnAdd_Click shows, not from TextBox5.
        cmd.Parameters["p_repl_cur"].Value = ddlCurrency.SelectedValue;
        // Each amount is sent without thousands separators, so "25,000" becomes "25000", or as a
        // database null when the field is empty.
        if (getNumber(TextBox6.Text).Length > 0)
        {
            cmd.Parameters["p_amt_disp"].Value = getNumber(TextBox6.Text);
        }
        else
        {
            cmd.Parameters["p_amt_disp"].Value = OracleNumber.Null;
        }

        if (getNumber(TextBox7.Text).Length > 0)
        {
            cmd.Parameters["p_amt_frm_vault"].Value = getNumber(TextBox7.Text);
        }
        else
        {
            cmd.Parameters["p_amt_frm_vault"].Value = OracleNumber.Null;
        }

        if (getNumber(TextBox8.Text).Length > 0)
        {
            cmd.Parameters["p_amt_to_vault"].Value = getNumber(TextBox8.Text);
        }
        else
        {
            cmd.Parameters["p_amt_to_vault"].Value = OracleNumber.Null;
        }

        cmd.Parameters["p_record_status"].Value = ddlStatus.SelectedValue;
        cmd.Parameters["p_lang"].Value = "EN";
        cmd.Parameters["p_current_uid"].Value = Session["uid"].ToString();
        cmd.ExecuteNonQuery();

        _cnn.Close();

        string resultCode = cmd.Parameters["p_res_code"].Value.ToString();
        error = cmd.Parameters["p_res_msg"].Value.ToString();

        if (resultCode == "0")
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Updates the row identified by rowID through update_atm_replenishment. Compared with addRepl,
    /// it sends no branch, ATM number, currency or vault amounts. It adds the opening and closing
    /// balances, the error description and the modify reason. btn_conf_ok_Click calls it only when
    /// a row id is stored and TextBox11 holds an opening balance. Success is a p_res_code of 0.
    /// </summary>
    private bool updateRepl(string rowID, ref string error)
    {
        string connStr = Helper.dbConnection();
        OracleConnection _cnn = new OracleConnection(connStr);
        _cnn.Open();
        OracleCommand cmd = new OracleCommand();
        cmd.Connection = _cnn;
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "atm_replenishment_editor.update_atm_replenishment";
        cmd.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_rid", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_prev_repl_date", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_prev_repl_time", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_repl_date", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_repl_time", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_b24_prepl_date", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_b24_prepl_time", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_b24_repl_date", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_b24_repl_time", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_amt_disp", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_record_status", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_open_bal", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_close_bal", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_error_desc", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_reason", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;

        cmd.Parameters["p_rid"].Value = rowID;

        if (dateB24PrevDate.date.Length > 0)
        {
            cmd.Parameters["p_b24_prepl_date"].Value = dateB24PrevDate.date;
        }
        else
        {
            cmd.Parameters["p_b24_prepl_date"].Value = OracleString.Null;
        }

        cmd.Parameters["p_b24_prepl_time"].Value = txtPrevB24Time.Text.Replace(":", "");

        if (dateB24Date.date.Length > 0)
        {
            cmd.Parameters["p_b24_repl_date"].Value = dateB24Date.date;
        }
        else
        {
            cmd.Parameters["p_b24_repl_date"].Value = OracleString.Null;
        }

        cmd.Parameters["p_b24_repl_time"].Value = txtB24Time.Text.Replace(":", "");

        cmd.Parameters["p_prev_repl_date"].Value = datePrev.date;
        cmd.Parameters["p_repl_date"].Value = dateCurrent.date;
        cmd.Parameters["p_prev_repl_time"].Value = txtPreTime.Text.Replace(":", "");
        cmd.Parameters["p_repl_time"].Value = txtRepTime.Text.Replace(":", "");

        if (getNumber(TextBox6.Text).Length > 0)
        {
            cmd.Parameters["p_amt_disp"].Value = getNumber(TextBox6.Text);
        }
        else
        {
            cmd.Parameters["p_amt_disp"].Value = OracleNumber.Null;
        }

        cmd.Parameters["p_record_status"].Value = ddlStatus.SelectedValue;
        cmd.Parameters["p_open_bal"].Value = getNumber(TextBox11.Text);
        cmd.Parameters["p_close_bal"].Value = getNumber(TextBox12.Text);
        cmd.Parameters["p_error_desc"].Value = TextBox1.Text;
        // Index 0 is the placeholder inserted by loadModifyReasons, so choosing no real reason
        // sends a database null.
        if (ddlModifyReason.SelectedIndex > 0)
        {
            cmd.Parameters["p_reason"].Value = ddlModifyReason.SelectedValue;
        }
        else
        {
            cmd.Parameters["p_reason"].Value = OracleString.Null;
        }

        cmd.Parameters["p_lang"].Value = "EN";
        cmd.Parameters["p_current_uid"].Value = Session["uid"].ToString();
        cmd.ExecuteNonQuery();

        _cnn.Close();

        string resultCode = cmd.Parameters["p_res_code"].Value.ToString();
        error = cmd.Parameters["p_res_msg"].Value.ToString();

        if (resultCode == "0")
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    protected void GridView1_RowCreated(object sender, GridViewRowEventArgs e)
    {
    }

    /// <summary>
    /// Removes thousands separators so formatted amounts can go into Number parameters or double
    /// parsing: "1,250,000.50" becomes "1250000.50". The input must not be null, since Replace is
    /// called on it.
    /// </summary>
    private string getNumber(string amount)
    {
        string rAmount = amount.Replace(",", "");
        return rAmount;
    }

    /// <summary>
    /// Resets the editor's text fields and B24 dates, selects the first status and the reason
    /// placeholder, and unticks chkFromBase24. ViewState mode and row id are not touched here; each
    /// caller sets the mode it needs afterwards.
    /// </summary>
    private void clear()
    {
        datePrev.date = "";
        lblPrevReplDate.Text = "";
        txtPreTime.Text = "";
        dateCurrent.date = "";
        lblReplDate.Text = "";
        txtRepTime.Text = "";
        TextBox5.Text = "";
        TextBox6.Text = "";
        TextBox7.Text = "";
        TextBox8.Text = "";
        ddlStatus.SelectedIndex = 0;
        TextBox10.Text = "";
        TextBox11.Text = "";
        TextBox12.Text = "";
        txtGlDifference.Text = "";
        TextBox14.Text = "";
        txtOverAllDiffer.Text = "";
        TextBox16.Text = "";
        TextBox17.Text = "";
        TextBox18.Text = "";
        TextBox19.Text = "";
        TextBox1.Text = "";
        TextBox3.Text = "";
        ddlModifyReason.SelectedIndex = 0;
        chkFromBase24.Checked = false;
        lblClAdd.Text = "";
        lblBANCS.Text = "";
        TextBox20.Text = "";
        TextBox21.Text = "";
        TextBox22.Text = "";
        txtATMNumberAdd.Text = "";
        lblUser.Text = "";
        lblUserDate.Text = "";

        dateB24PrevDate.date = "";
        dateB24Date.date = "";
        txtB24Time.Text = "";
        txtPrevB24Time.Text = "";
    }
    /// <summary>
    /// Recomputes the overall difference as opening balance minus closing balance minus GL amount
    /// dispensed. The non-short-circuit | parses all three fields, and if any parse fails the
    /// previous difference is kept. For example, 500000 - 120000 - 375000 = 5000, shown as "5,000"
    /// by the "#,##0" format, which also rounds any fraction to whole units.
    /// </summary>
    protected void TextBox11_TextChanged(object sender, EventArgs e)
    {
        double openingBalance, closingBalance, glAmt;
        if (!double.TryParse(TextBox11.Text, out openingBalance) | !double.TryParse(TextBox12.Text, out closingBalance)
            | !double.TryParse(TextBox3.Text, out glAmt))
            return;
        double overAll = openingBalance - closingBalance - glAmt;
        txtOverAllDiffer.Text = overAll.ToString("#,##0");
    }

    /// <summary>
    /// Same calculation as TextBox11_TextChanged, so editing either balance refreshes the
    /// difference. A negative result such as 100 - 300 - 0 shows as "-200".
    /// </summary>
    protected void TextBox12_TextChanged(object sender, EventArgs e)
    {
        double openingBalance, closingBalance, glAmt;
        if (!double.TryParse(TextBox11.Text, out openingBalance) | !double.TryParse(TextBox12.Text, out closingBalance)
            | !double.TryParse(TextBox3.Text, out glAmt))
            return;
        double overAll = openingBalance - closingBalance - glAmt;
        txtOverAllDiffer.Text = overAll.ToString("#,##0");
    }

    protected void btnApprove_Click(object sender, EventArgs e)
    {

    }
    protected void btnReject_Click(object sender, EventArgs e)
    {
    }
    /// <summary>
    /// First step of the manual GL entry. It shows the GL confirmation panel and disables the
    /// search and result panels. btn_confirm_ok_glentry_Click then opens the entry form, and
    /// btn_confirm_cancel_glentry_Click returns to the editor.
    /// </summary>
    protected void btnManualGLEntry_Click(object sender, EventArgs e)
    {
        pnl_confirmation_glentry.Visible = true;
        pnlSearch.Enabled = false;
        pnl_confirmation_recon.Visible = false;
        pnlControls.Visible = false;
        pnlResult.Enabled = false;
    }


    
    /// <summary>
    /// Page method that client script can call for ATM number completion. It returns the full match
    /// list built by AutoFillAtmNo.
    /// </summary>
    [System.Web.Services.WebMethod, System.Web.Script.Services.ScriptMethod]
    public static List<string> GetCompletionList(string prefixText, int count)
    {
        return AutoFillAtmNo(prefixText);
    }

    /// <summary>
    /// Runs plain SQL with a bind variable instead of a stored procedure. It returns the distinct
    /// last four characters of terminal_id for record type "009" rows whose suffix starts with the
    /// typed prefix, so "12" can match "1200" and "1299". A null prefix is bound as DBNull, and
    /// Oracle's NULL || '%' yields '%', which matches every suffix. Being static, it reads nothing
    /// from the page instance.
    /// </summary>
    private static List<string> AutoFillAtmNo(string prefixText)
    {
        string connStr = Helper.dbConnection();
        OracleConnection _cnn = new OracleConnection(connStr);
        _cnn.Open();
        OracleCommand cmd = new OracleCommand();
        cmd.Connection = _cnn;
        cmd.CommandType = CommandType.Text;
        cmd.CommandText = @"select distinct substr(terminal_id,-4) as atm_number 
        from atm_repl_details where record_type='009' and substr(terminal_id,-4) like :prefix || '%' ";
        cmd.Parameters.Add("prefix", OracleType.VarChar).Value = (object)prefixText ?? DBNull.Value;

        List<string> complAcctNo = new List<string>();

        OracleDataReader myReader = cmd.ExecuteReader();
        while (myReader.Read())
        {
            complAcctNo.Add(myReader["atm_number"].ToString());
        }

        _cnn.Close();

        return complAcctNo;
    }
    /// <summary>
    /// Validates and saves after the user confirms. Each of the four time fields must be empty or
    /// exactly eight characters long, such as "14:30:00". A failure reopens the editor with one
    /// shared message. When both replenishment dates are given, a previous date greater than the
    /// current one is rejected. Then the stored mode picks the write. Any exception is caught and
    /// its message shown in lblError.
    /// </summary>
    protected void btn_conf_ok_Click(object sender, EventArgs e)
    {
        pnl_confirmation_recon.Visible = false;
        pnlControls.Visible = false;
        pnlSearch.Enabled = true;
        try
        {
            if (txtPrevB24Time.Text.Length != 0 && txtPrevB24Time.Text.Length != 8)
            {
                lblError.Text = "time fields must be entered correctly";
                pnlControls.Visible = true;
            }
            else if (txtB24Time.Text.Length != 0 && txtB24Time.Text.Length != 8)
            {
                lblError.Text = "time fields must be entered correctly";
                pnlControls.Visible = true;
            }
            else if (txtPreTime.Text.Length != 0 && txtPreTime.Text.Length != 8)
            {
                lblError.Text = "time fields must be entered correctly";
                pnlControls.Visible = true;
            }
            else if (txtRepTime.Text.Length != 0 && txtRepTime.Text.Length != 8)
            {
                lblError.Text = "time fields must be entered correctly";
                pnlControls.Visible = true;
            }
            else
            {

                if ((datePrev.date.Length > 0) && (dateCurrent.date.Length > 0))
                {
                    // Both dates must parse as integers. For example, a previous date 240615
                    // against a current date 240601 is the larger one and is rejected.
                    if (int.Parse(datePrev.date) > int.Parse(dateCurrent.date))
                    {
                        lblError.Text = "Previos Replenishment Date should be less than Replenishment Date";
                        pnlControls.Visible = true;
                    }
                    else
                    {
                        // ViewState["mode"] must have been set by btnAdd_Click, btnEdit_Click1 or
                        // one of the editor fills. If it is missing, ToString throws and the catch
                        // below shows the exception message.
                        string mode = ViewState["mode"].ToString();
                        string error = "";
                        if (mode.Equals("a"))
                        {
                            bool success = addRepl(ref error);
                            if (success)
                            {
                                // A successful save colours the message green and hides btnSave,
                                // so this editor view offers no second submit.
                                lblError.ForeColor = System.Drawing.Color.DarkGreen;
                                lblError.Text = "Replenishment data Saved";
                                pnlControls.Visible = true;
                                btnSave.Visible = false;
                            }
                            else
                            {
                                lblError.Text = error;
                            }
                        }
                        else if (mode.Equals("u"))
                        {
                            string rowID = ViewState["rowid"].ToString();
                            // In update mode, an empty row id falls back to an insert through
                            // addRepl. A present row id requires an opening balance before
                            // updateRepl runs.
                            if (rowID.Length > 0)
                            {
                                if (TextBox11.Text.Length > 0)
                                {
                                    bool success = updateRepl(rowID, ref error);
                                    if (success)
                                    {
                                        lblError.ForeColor = System.Drawing.Color.DarkGreen;
                                        lblError.Text = "Replenishment data Saved";
                                        pnlControls.Visible = true;
                                        btnSave.Visible = false;
                                    }
                                    else
                                    {
                                        lblError.Text = error;
                                        pnlControls.Visible = true;
                                    }
                                }
                                else
                                {
                                    lblError.Text = "Please enter opening balance";
                                    pnlControls.Visible = true;

                                }
                            }
                            else
                            {
                                bool success = addRepl(ref error);
                                if (success)
                                {
                                    lblError.ForeColor = System.Drawing.Color.DarkGreen;
                                    lblError.Text = "Replenishment data Saved";
                                    pnlControls.Visible = true;
                                    btnSave.Visible = false;
                                }
                                else
                                {
                                    lblError.Text = error;
                                    pnlControls.Visible = true;
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Reached when either date is empty. It runs the same mode dispatch as the
                    // branch above, but afterwards it also clears mode and row id and reloads the
                    // grid's first page, which the branch above does not do.
                    string mode = ViewState["mode"].ToString();
                    string error = "";
                    if (mode.Equals("a"))
                    {
                        bool success = addRepl(ref error);
                        if (success)
                        {
                            lblError.ForeColor = System.Drawing.Color.DarkGreen;
                            lblError.Text = "Replenishment data Saved";
                            pnlControls.Visible = true;
                            btnSave.Visible = false;
                        }
                        else
                        {
                            lblError.Text = error;
                            pnlControls.Visible = true;
                        }
                    }
                    else if (mode.Equals("u"))
                    {
                        string rowID = ViewState["rowid"].ToString();
                        if (rowID.Length > 0)
                        {
                            if (TextBox11.Text.Length > 0)
                            {
                                bool success = updateRepl(rowID, ref error);
                                if (success)
                                {
                                    lblError.ForeColor = System.Drawing.Color.DarkGreen;
                                    lblError.Text = "Replenishment data Saved";
                                    pnlControls.Visible = true;
                                    btnSave.Visible = false;
                                }
                                else
                                {
                                    lblError.Text = error;
                                    pnlControls.Visible = true;
                                }
                            }
                            else
                            {
                                lblError.Text = "Please enter opening balance";
                                pnlControls.Visible = true;

                            }
                        }
                        else
                        {
                            bool success = addRepl(ref error);
                            if (success)
                            {
                                lblError.ForeColor = System.Drawing.Color.DarkGreen;
                                lblError.Text = "Replenishment data Saved";
                                pnlControls.Visible = true;
                                btnSave.Visible = false;
                            }
                            else
                            {
                                lblError.Text = error;
                                pnlControls.Visible = true;
                            }
                        }
                    }
                    ViewState["mode"] = null;
                    ViewState["rowid"] = null;
                    // With a status in the query string, the editor stays visible with btnSave
                    // disabled. Otherwise it closes and the grid is enabled again.
                    if (Request.QueryString["status"] == null)
                    {
                        pnlControls.Visible = false;
                        pnlResult.Enabled = true;
                    }
                    else
                    {
                        pnlControls.Visible = true;
                        btnSave.Enabled = false;

                    }
                    // Reloads page 1, so the saved record can appear and ddlPages is rebuilt.
                    loadResult(Helper.gridSize(), 1);
                }
            }
        }
        catch (Exception ez)
        {
            lblError.Text = ez.Message;
        }
    }
    /// <summary>
    /// Abandons the save with nothing written: the confirmation and editor panels hide and the grid
    /// becomes usable again.
    /// </summary>
    protected void btn_conf_cancel_Click(object sender, EventArgs e)
    {
        pnl_confirmation_recon.Visible = false;
        pnlControls.Visible = false;
        pnlResult.Enabled = true;
    }
    /// <summary>
    /// Opens the manual GL entry form, clears its fields and pre-fills them from the editor:
    /// terminal, replenishment date and time, the ViewState account number and both balances. A
    /// value equal to "&amp;nbsp;", the text an empty grid cell renders, is skipped, so that field
    /// stays cleared. The replenishment type is always preset to "009".
    /// </summary>
    protected void btn_confirm_ok_glentry_Click(object sender, EventArgs e)
    {
        pnlManualGlEntry.Visible = true;
        pnl_confirmation_glentry.Visible = false;
        pnlResult.Visible = true;
        pnlControls.Visible = false;
        txtTerminalID.Text = "";
        dtReplDate.date = "";
        txtReplTime.Text = "";
        txtGLAccountNo.Text = "";
        txtOpeningBalance.Text = "";
        txtClosingBalance.Text = "";

        string accountNumber = "";

        string terminalID = txtATMNumberAdd.Text.Trim();
        string branch = DropDownList1.SelectedValue;
        string repl_Date = dateCurrent.date;
        string repl_time = txtRepTime.Text.Trim();

        if (ViewState["acctNo"] != null)
            accountNumber = ViewState["acctNo"].ToString();

        string openingBalance = TextBox11.Text.Trim();
        string closingBalance = TextBox12.Text.Trim();

        if (!(terminalID.Equals("&nbsp;")))
            txtTerminalID.Text = terminalID;
        // The editor date is rearranged for dtReplDate. Characters 0-1 are taken as the year, 2-3
        // as the day and 4-5 as the month, so "240612" becomes "12-06-2024" with "20" put before
        // the year. A non-empty date must therefore be at least six characters long.
        if (!(repl_Date.Equals("&nbsp;")) && repl_Date.Length > 0)
        {
            txtReplDate.Visible = false;
            dtReplDate.Visible = true;
            string month = repl_Date.Substring(4, 2);
            string day = repl_Date.Substring(2, 2);
            string year = repl_Date.Substring(0, 2);
            dtReplDate.date = month + '-' + day + '-' + "20" + year;
        }
        if (!(repl_time.Equals("&nbsp;")))
            txtReplTime.Text = repl_time;
        ddlReplType.SelectedValue = "009";
        if (!(accountNumber.Equals("&nbsp;")))
        { txtGLAccountNo.Text = accountNumber; }
        if (!(openingBalance.Equals("&nbsp;")))
            txtOpeningBalance.Text = openingBalance;
        if (!(closingBalance.Equals("&nbsp;")))
            txtClosingBalance.Text = closingBalance;
    }
    /// <summary>
    /// Returns from the GL confirmation to the editor, with the search and result panels shown and
    /// enabled.
    /// </summary>
    protected void btn_confirm_cancel_glentry_Click(object sender, EventArgs e)
    {
        pnl_confirmation_glentry.Visible = false;
        pnl_confirmation_recon.Visible = false;
        pnlControls.Visible = true;
        pnlResult.Visible = true;
        pnlSearch.Enabled = true;
    }
    /// <summary>
    /// Validates the manual GL form and calls addBancsRepl. Empty balances count as "0" for
    /// validation only, while an empty retract amount is written back as "0" into txtRetract
    /// itself. Checks run in order: the retract amount must parse, then at least one balance must
    /// exceed zero, then date, time and account number must be present. Each failure shows
    /// lblError1, keeps the form open and returns early.
    /// </summary>
    protected void btnSaveManualGlEntry_Click(object sender, EventArgs e)
    {
        string error = "";
        string openingBalance, closingBalance;
        double retractAmount = 0;

        if (txtOpeningBalance.Text.Length == 0)
        {
            openingBalance = "0";
        }
        else
        {
            openingBalance = txtOpeningBalance.Text;
        }
        if (txtClosingBalance.Text.Length == 0)
        {
            closingBalance = "0";
        }
        else
        {
            closingBalance = txtClosingBalance.Text;
        }
        if (txtRetract.Text.Length == 0)
        {
            txtRetract.Text = "0";
        }

        // Commas are removed before parsing, so "1,500" is accepted as 1500, while text such as
        // "abc" stops here with a message.
        if (!double.TryParse(getNumber(txtRetract.Text), out retractAmount))
        {
            lblError1.Visible = true;
            lblError1.Text = "Please Enter correct Retract Amount";
            pnlManualGlEntry.Visible = true;
            pnlControls.Visible = false;
            return;
        }

        // Balances must be numeric once commas are removed, because double.Parse is used here. For
        // example, opening "" and closing "12,500" give 0 and 12500, so this check passes.
        if ((double.Parse(getNumber(openingBalance)) > 0) || (double.Parse(getNumber(closingBalance)) > 0))
        {

            if (dtReplDate.date.Length > 0)
            {
                if (txtReplTime.Text.Length > 0)
                {
                    if (txtGLAccountNo.Text.Length > 0)
                    {
                        // On success, the edit, save and manual-entry buttons are hidden, and
                        // control falls through to close the form and show the editor again.
                        bool success = addBancsRepl(ref error);
                        if (success)
                        {
                            lblError1.ForeColor = System.Drawing.Color.DarkGreen;
                            lblError1.Text = "Manual GL Entry Saved!!";
                            btnEdit.Visible = false;
                            btnSave.Visible = false;
                            btnManualGLEntry.Visible = false;
                        }
                        else
                        {
                            lblError1.Visible = true;
                            lblError1.Text = error;
                            pnlManualGlEntry.Visible = true;
                            pnlControls.Visible = false;
                            return;
                        }
                    }
                    else
                    {
                        lblError1.Visible = true;
                        lblError1.Text = "Please enter Account No.";
                        pnlManualGlEntry.Visible = true;
                        pnlControls.Visible = false;
                        return;
                    }
                }
                else
                {
                    lblError1.Visible = true;
                    lblError1.Text = "Please enter Replenishment Time";
                    pnlManualGlEntry.Visible = true;
                    pnlControls.Visible = false;
                    return;
                }
            }
            else
            {
                lblError1.Visible = true;
                lblError1.Text = "Please enter Replenishment Date";
                pnlManualGlEntry.Visible = true;
                pnlControls.Visible = false;
                return;
            }
        }
        else
        {
            lblError1.Visible = true;
            lblError1.Text = "Either Opening Balance or Closing Balance greater than zero";
            pnlManualGlEntry.Visible = true;
            pnlControls.Visible = false;
            return;
        }

        pnlManualGlEntry.Visible = false;
        pnlControls.Visible = true;
    }
    /// <summary>
    /// Closes the form without writing and re-enables the search and result panels.
    /// </summary>
    protected void btnCancelManualGlEntry_Click(object sender, EventArgs e)
    {
        pnlManualGlEntry.Visible = false;
        pnlSearch.Enabled = true;
        pnlResult.Enabled = true;
    }




    /// <summary>
    /// Writes the manual GL entry through add_manual_gl_entry, linked to the editor's row through
    /// ViewState["rowid"]. It sends the form's date, the time without colons, the type from
    /// ddlReplType and the currency from DropDownList2. Opening, closing and retract amounts lose
    /// their commas, and any that is empty becomes a database null. Returns true only for a
    /// p_res_code of 0, and passes p_res_msg back through error.
    /// </summary>
    private bool addBancsRepl(ref string error)
    {
        string connStr = Helper.dbConnection();
        OracleConnection _cnn = new OracleConnection(connStr);
        _cnn.Open();
        OracleCommand cmd = new OracleCommand();
        cmd.Connection = _cnn;
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "atm_summary_viewer.add_manual_gl_entry";
        cmd.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_rid", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_atm_num", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_repl_date", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_repl_time", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_atm_type", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_repl_cur", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_gl_account", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_opening_balance", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_closing_balance", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_retractAmt", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;

        cmd.Parameters["p_rid"].Value = ViewState["rowid"];
        // Only the last four characters of the terminal are sent, so txtTerminalID must hold at
        // least four characters. For example, "00001234" is sent as "1234".
        cmd.Parameters["p_atm_num"].Value = txtTerminalID.Text.Substring(txtTerminalID.Text.Length - 4);
        cmd.Parameters["p_repl_date"].Value = dtReplDate.date;
        cmd.Parameters["p_repl_time"].Value = txtReplTime.Text.Replace(":", "");
        cmd.Parameters["p_atm_type"].Value = ddlReplType.SelectedValue;


        cmd.Parameters["p_repl_cur"].Value = DropDownList2.SelectedValue;

        cmd.Parameters["p_gl_account"].Value = txtGLAccountNo.Text;

        if (getNumber(txtOpeningBalance.Text).Length > 0)
        {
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

        if (getNumber(txtRetract.Text).Length > 0)
        {
            cmd.Parameters["p_retractAmt"].Value = getNumber(txtRetract.Text);
        }
        else
        {
            cmd.Parameters["p_retractAmt"].Value = OracleNumber.Null;
        }

        cmd.Parameters["p_lang"].Value = "EN";
        cmd.Parameters["p_current_uid"].Value = Session["uid"].ToString();

        cmd.ExecuteNonQuery();

        _cnn.Close();

        string resultCode = cmd.Parameters["p_res_code"].Value.ToString();
        error = cmd.Parameters["p_res_msg"].Value.ToString();

        if (resultCode == "0")
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    /// <summary>
    /// Turns the loaded record into a new insert. Mode becomes "a", so btn_conf_ok_Click calls
    /// addRepl, which still sends the stored ViewState row id. The reason and status are fixed to
    /// "4" and "020" and locked, and the three amount fields are unlocked. The button hides itself
    /// after use.
    /// </summary>
    protected void btnEdit_Click1(object sender, EventArgs e)
    {
        ddlModifyReason.SelectedValue = "4";
        ddlStatus.SelectedValue = "020";
        ViewState["mode"] = "a";
        ddlModifyReason.Enabled = false;
        ddlStatus.Enabled = false;
        TextBox6.Enabled = true;
        TextBox7.Enabled = true;
        TextBox8.Enabled = true;

        btnEdit.Visible = false;
    }
    /// <summary>
    /// Opens the difference GL panel and disables the editor behind it. GetGlEntry then loads the
    /// proposed entry into labels, which SaveGlEntry and DeleteGlEntry read later.
    /// </summary>
    protected void btn_DifferenceGlEntry_Click(object sender, EventArgs e)
    {
        PanelGlEntrySave.Visible = true;
        pnlControls.Enabled = false;
        lblError_PanelGlEntrySave.Text = "";
        GetGlEntry();

    }
    /// <summary>
    /// Save is disabled after one attempt whatever the outcome. btn_GlEntryCancel_Click, or a
    /// GetGlEntry call whose p_Res is "Successful", enables it again.
    /// </summary>
    protected void btn_GlEntrySave_Click(object sender, EventArgs e)
    {
        SaveGlEntry();
        btn_GlEntrySave.Enabled = false;
    }
    protected void btn_GlEntryCancel_Click(object sender, EventArgs e)
    {
        PanelGlEntrySave.Visible = false;
        pnlControls.Enabled = true;
        lblError_PanelGlEntrySave.Text = "";
        btn_GlEntryDelete.Enabled = true;
        btn_GlEntrySave.Enabled = true;
    }
    /// <summary>
    /// Changing the shortage type re-queries the proposed entry, because the selected value is sent
    /// as the sub-account type in GetGlEntry.
    /// </summary>
    protected void ddlShortageType_SelectedIndexChanged(object sender, EventArgs e)
    {
        lblError_PanelGlEntrySave.Text = "";
        GetGlEntry();
    }

    /// <summary>
    /// Creates the GL entry with GenerateGL_ReplEntry from values that GetGlEntry placed in labels,
    /// so GetGlEntry must have run first. The amount label must convert to a decimal. Only the
    /// exact p_Res text compared below turns the message green; any other p_Res text is shown as
    /// the error.
    /// </summary>
    private void SaveGlEntry()
    {
        string connStr = Helper.dbConnection();
        OracleConnection _cnn = new OracleConnection(connStr);
        _cnn.Open();
        OracleCommand cmd = new OracleCommand();
        cmd.Connection = _cnn;
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "atm_summary_viewer.GenerateGL_ReplEntry";
        cmd.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_RID", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_atm_number", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("Posting_for_ReplDate", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("Acct_number", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("settle_account", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("gl_tran_amt", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("GL_Desc", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_Res", OracleType.VarChar, 250).Direction = ParameterDirection.Output;

        cmd.Parameters["p_current_uid"].Value = Session["uid"].ToString();
        cmd.Parameters["p_RID"].Value = ViewState["rowid"];
        // The posting-date label is rearranged from a ten-character form: characters 8-9, then
        // 3-4, then 0-1. So "15/06/2024" becomes "240615".
        cmd.Parameters["Posting_for_ReplDate"].Value = lbl_Posting_for_ReplDate.Text.Substring(8, 2) + lbl_Posting_for_ReplDate.Text.Substring(3, 2) + lbl_Posting_for_ReplDate.Text.Substring(0, 2);
        cmd.Parameters["p_atm_number"].Value = lbl_ATM_NO.Text;
        cmd.Parameters["Acct_number"].Value = lbl_Acct_number.Text;
        cmd.Parameters["settle_account"].Value = lbl_settle_account.Text;
        cmd.Parameters["gl_tran_amt"].Value = System.Convert.ToDecimal(lbl_gl_tran_amt.Text);
        cmd.Parameters["GL_Desc"].Value = txt_GL_Desc.Text;

        cmd.ExecuteNonQuery();

        _cnn.Close();

        String p_Res = cmd.Parameters["p_Res"].Value.ToString();
        if (p_Res == "Sucessful")
        {
            lblError_PanelGlEntrySave.ForeColor = System.Drawing.Color.DarkGreen;
            lblError_PanelGlEntrySave.Text = "Successfully Created Entry";
        }
        else
        {
            lblError_PanelGlEntrySave.Text = p_Res;
        }
    }

    /// <summary>
    /// Loads the proposed GL entry for the current row through GetATMRepl_GL. When lblBANCS reads
    /// "Shortage", a shortage type past index 0 must be selected first, otherwise a message is
    /// shown and nothing is queried. In both outcomes of the p_Res check, row 0 of the cursor fills
    /// the labels, so at least one row has to come back.
    /// </summary>
    private void GetGlEntry()
    {
        if ((lblBANCS.Text == "Shortage") && (ddlShortageType.SelectedIndex < 1))
        {
            lblError_PanelGlEntrySave.Text = "Please Select Shortage Type";
            return;
        }

        string connStr = Helper.dbConnection();
        OracleConnection _cnn = new OracleConnection(connStr);
        _cnn.Open();
        OracleCommand cmd = new OracleCommand();
        cmd.Connection = _cnn;
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "atm_summary_viewer.GetATMRepl_GL";
        cmd.Parameters.Add("p_RID", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_AcctType", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_SubAcctTYpe", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_Res", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_output", OracleType.Cursor).Direction = ParameterDirection.Output;

        cmd.Parameters["p_RID"].Value = ViewState["rowid"];

        // "Overage" sends account type 1 with sub-type 0. "Shortage" sends type 2 with the
        // selected shortage type, which must be an integer string. Any other lblBANCS text leaves
        // both parameters without a value.
        if (lblBANCS.Text == "Overage")
        {
            cmd.Parameters["p_AcctType"].Value = 1;
            cmd.Parameters["p_SubAcctTYpe"].Value = 0;
        }
        else if (lblBANCS.Text == "Shortage")
        {
            cmd.Parameters["p_AcctType"].Value = 2;
            cmd.Parameters["p_SubAcctTYpe"].Value = Convert.ToInt32(ddlShortageType.SelectedValue);
        }

        OracleDataAdapter adap = new OracleDataAdapter(cmd);
        DataSet ds = new DataSet();
        adap = new OracleDataAdapter(cmd);
        ds = new DataSet();
        adap.Fill(ds);

        String p_Res = cmd.Parameters["p_Res"].Value.ToString();
        _cnn.Close();
        // When p_Res is anything other than "Successful", its text is shown and the save button,
        // the shortage list and the description are locked. When it is "Successful", all three
        // become editable.
        if (p_Res != "Successful")
        {
            lblError_PanelGlEntrySave.Text = p_Res;
            btn_GlEntrySave.Enabled = false;
            ddlShortageType.Enabled = false;
            txt_GL_Desc.Enabled = false;
        }
        else
        {
            btn_GlEntrySave.Enabled = true;
            ddlShortageType.Enabled = true;
            txt_GL_Desc.Enabled = true;
        }

        lbl_CreatedDate.Text = ds.Tables[0].Rows[0]["GL_Created_Date"].ToString();
        lbl_Posting_for_ReplDate.Text = ds.Tables[0].Rows[0]["Posting_for_ReplDate"].ToString();
        lbl_Acct_number.Text = ds.Tables[0].Rows[0]["Acct_number"].ToString();
        lbl_settle_account.Text = ds.Tables[0].Rows[0]["settle_account"].ToString();
        lbl_txn_type.Text = ds.Tables[0].Rows[0]["txn_type"].ToString();
        lbl_approved_by.Text = ds.Tables[0].Rows[0]["approved"].ToString();
        lbl_approve_date.Text = ds.Tables[0].Rows[0]["approve_date"].ToString();
        lbl_gl_tran_amt.Text = ds.Tables[0].Rows[0]["gl_tran_amt"].ToString();
        txt_GL_Desc.Text = ds.Tables[0].Rows[0]["GL_Desc"].ToString();
        lbl_POSTED.Text = ds.Tables[0].Rows[0]["POSTED"].ToString();
        lbl_GPE_CODE.Text = ds.Tables[0].Rows[0]["GPE_CODE"].ToString();
        lbl_ATM_NO.Text = ds.Tables[0].Rows[0]["atm_no"].ToString();
    }

    /// <summary>
    /// Deletes the entry identified by lbl_GPE_CODE, which GetGlEntry filled and which must hold an
    /// integer for Convert.ToInt32. On "Successful", the delete button is disabled and the panel
    /// stays open with a green message. Otherwise p_Res is shown.
    /// </summary>
    private void DeleteGlEntry()
    {
        string connStr = Helper.dbConnection();
        OracleConnection _cnn = new OracleConnection(connStr);
        _cnn.Open();
        OracleCommand cmd = new OracleCommand();
        cmd.Connection = _cnn;
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "atm_summary_viewer.DEL_ATMREPLGL";
        cmd.Parameters.Add("p_gpe_code", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_Res", OracleType.VarChar, 250).Direction = ParameterDirection.Output;

        cmd.Parameters["p_gpe_code"].Value = Convert.ToInt32(lbl_GPE_CODE.Text);
        cmd.ExecuteNonQuery();

        _cnn.Close();

        String p_Res = cmd.Parameters["p_Res"].Value.ToString();

        if (p_Res == "Successful")
        {
            lblError_PanelGlEntrySave.ForeColor = System.Drawing.Color.DarkGreen;
            lblError_PanelGlEntrySave.Text = "Successfully Deleted Entry";
            btn_GlEntryDelete.Enabled = false;
            PanelGlEntrySave.Visible = true;
        }
        else
        {
            lblError_PanelGlEntrySave.Text = p_Res;

        }
    }

    /// <summary>
    /// Acts on the entry last loaded by GetGlEntry, through the GPE code held in its label.
    /// </summary>
    protected void btn_GlEntryDelete_Click(object sender, EventArgs e)
    {
        DeleteGlEntry();
    }
}
