/*
 * Manages ATM cassette groups, each holding a name and up to six currency/amount pairs, through
 * Oracle stored procedures. Saves and deletes from the page do not change the groups table
 * directly; each one is queued as maker-checker change records that a checker user approves.
 * Page_Load resolves page_id and table_name on every request, and UpdateMakerChecker reads both
 * later, so Page_Load must run before any handler that saves. The grid's row commands fill the
 * edit form, open the checker view or raise a delete confirmation. The ViewState keys mode, rowid
 * and selectedGroupID carry that choice from one postback to the next, and btnSave_Click and
 * btn_conf_ok_Click write one record per column under an id taken from loadChgID.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Data.OracleClient;

public partial class Business_ATM : System.Web.UI.Page 
{
    /// <summary>
    /// Table name sent as p_table_name with every maker-checker record. Page_Load reassigns it on
    /// every request, so this initializer only holds before Page_Load runs.
    /// </summary>
    public string table_name = "";

    /// <summary>
    /// Runs before the click and grid handlers on every request, so page_id and table_name are
    /// always set by the time UpdateMakerChecker reads them.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        table_name = "atm_group_tbl";
        // Keeps the second and third path segments as the page lookup key. For a path
        // /app/Business/ATM.aspx, Split gives "", "app", "Business" and "ATM.aspx", and url
        // becomes Business/ATM.aspx. A path with fewer than three slashes makes parts[3] throw
        // IndexOutOfRangeException.
        url = System.Web.HttpContext.Current.Request.Url.AbsolutePath;
        string[] parts = url.Split('/');
        url = parts[2] + "/" + parts[3];
        // page_id is recomputed on every request, not kept in ViewState, so each postback makes
        // one extra database round trip.
        page_id = loadPageIDs(url);

        // Dropdowns and grid are bound only on the first request. Binding them again on a postback
        // here would replace the user's dropdown choices before btnSave_Click reads them.
        if (!IsPostBack)
        {   
            loadCurrency();
            loadGroups();
            pnl_confirmation.Visible = false;
        }
    }
    /// <summary>
    /// Page key from lookup_getter.get_pages. UpdateMakerChecker sends it as p_page_id.
    /// </summary>
    public int page_id;
    /// <summary>
    /// Working copy of the request path. Page_Load trims it to two segments before the lookup.
    /// </summary>
    private string url = "";

    /// <summary>
    /// Fills a DataSet from the p_pages cursor and returns the pid column of the first row. If no
    /// row comes back, Rows[0] throws; a non-numeric pid throws FormatException. Neither exception
    /// is caught here or in Page_Load.
    /// </summary>
    private int loadPageIDs(string URL)
    {

        string connectionString = Helper.dbConnection();
        OracleConnection conn = new OracleConnection(connectionString);
        conn.Open();

        OracleCommand cmd = new OracleCommand();
        cmd.Connection = conn;
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "lookup_getter.get_pages";

        cmd.Parameters.Add("p_url", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_pages", OracleType.Cursor).Direction = ParameterDirection.Output;

        cmd.Parameters["p_url"].Value = URL;


        OracleDataAdapter ad = new OracleDataAdapter(cmd);
        DataSet ds = new DataSet();

        ad.Fill(ds);
        conn.Close();

        return int.Parse(ds.Tables[0].Rows[0]["pid"].ToString());


    }

    /// <summary>
    /// Calls get_chg_id, which has only an output number. The caller writes every column record of
    /// one save or delete under the returned id, which groups them into a single change.
    /// </summary>
    private int loadChgID()
    {
        string connectionString = Helper.dbConnection();
        OracleConnection conn = new OracleConnection(connectionString);
        conn.Open();

        OracleCommand cmd = new OracleCommand();
        cmd.Connection = conn;
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "maker_checker_editor.get_chg_id";


        cmd.Parameters.Add("p_chg_id", OracleType.Number).Direction = ParameterDirection.Output;
        cmd.ExecuteNonQuery();

        conn.Close();

        // The output value is read after Close because output parameter values stay on the command
        // object once the call has run.
        int chgID = int.Parse(cmd.Parameters["p_chg_id"].Value.ToString());

        conn.Close();

        return chgID;
    }

    /// <summary>
    /// Looks up the change id stored for a group id by calling get_max_chg_id. Any exception,
    /// including a failed connection, gives 0 instead.
    /// </summary>
    private int loadMaxChgID(string atm_number)
    {

        try
        {
            string connectionString = Helper.dbConnection();
            OracleConnection conn = new OracleConnection(connectionString);
            conn.Open();

            OracleCommand cmd = new OracleCommand();
            cmd.Connection = conn;
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.CommandText = "maker_checker_editor.get_max_chg_id";


            cmd.Parameters.Add("p_changed_rec_id", OracleType.VarChar).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("p_chg_id", OracleType.Number).Direction = ParameterDirection.Output;

            cmd.Parameters["p_changed_rec_id"].Value = atm_number;

            cmd.ExecuteNonQuery();
            conn.Close();

            // When the procedure returns a null number, Value.ToString() is "" and int.Parse
            // throws FormatException. The catch below turns that into 0.
            int chgID = int.Parse(cmd.Parameters["p_chg_id"].Value.ToString());

            conn.Close();

            return chgID;
        }
        catch (Exception)
        {
            // The RowCommand "vm" branch redirects with this value, so a failed lookup still
            // navigates, with chgId=0.
            return 0;
        }


    }

    /// <summary>
    /// Runs one cursor query and binds the same DataSet to all six cassette dropdowns. Every
    /// cassette therefore offers the same currency entries in the same order.
    /// </summary>
    private void loadCurrency()
    {

        string connectionString = Helper.dbConnection();
        OracleConnection conn = new OracleConnection(connectionString);
        conn.Open();

        OracleCommand cmd = new OracleCommand();
        cmd.Connection = conn;
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "LOOKUP_GETTER.get_curr";

        cmd.Parameters.Add("p_repl_curr", OracleType.Cursor).Direction = ParameterDirection.Output;

        OracleDataAdapter ad = new OracleDataAdapter(cmd);
        DataSet ds = new DataSet();

        ad.Fill(ds);

        // DataBind copies the rows into each list's items, so the six lists can hold different
        // selections even though they share a source.
        this.ddlCass1.DataSource = ds;
        this.ddlCass1.DataBind();

        this.ddlCass2.DataSource = ds;
        this.ddlCass2.DataBind();

        this.ddlCass3.DataSource = ds;
        this.ddlCass3.DataBind();

        this.ddlCass4.DataSource = ds;
        this.ddlCass4.DataBind();

        this.ddlCass5.DataSource = ds;
        this.ddlCass5.DataBind();

        this.ddlCass6.DataSource = ds;
        this.ddlCass6.DataBind();

        conn.Close();
    }



    /// <summary>
    /// Lists every group by passing a null p_gid. Called on first load, after saves, after the
    /// delete confirmation and on paging, so the grid is refreshed from the database each time.
    /// </summary>
    private void loadGroups()
    {


        string connectionString = Helper.dbConnection();
        OracleConnection conn = new OracleConnection(connectionString);
        conn.Open();

        OracleCommand cmd = new OracleCommand();
        cmd.Connection = conn;
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "ATM_GROUP_EDITOR.get_atm_groups";

        cmd.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_gid", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;

        cmd.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_output", OracleType.Cursor).Direction = ParameterDirection.Output;

        // A null gid asks get_atm_groups for all groups; loadGroupsDetails passes a specific gid
        // to the same procedure.
        cmd.Parameters["p_gid"].Value = OracleNumber.Null;
        cmd.Parameters["p_lang"].Value = "EN";
        // Needs Session uid to be set. If it is missing, ToString throws NullReferenceException
        // before any database call.
        cmd.Parameters["p_current_uid"].Value = Session["uid"].ToString();



        OracleDataAdapter ad = new OracleDataAdapter(cmd);
        DataSet ds = new DataSet();
        ad.Fill(ds);

        conn.Close();

        // The p_res_code and p_res_msg outputs are not inspected here. Only the cursor rows reach
        // the grid.
        GridView1.DataSource = ds;
        GridView1.DataBind();

    }

    /// <summary>
    /// Calls the same procedure as loadGroups, but for one gid, and returns the raw DataSet.
    /// btnSave_Click reads the first row of Tables[0] as the stored values to compare against the
    /// form.
    /// </summary>
    private DataSet loadGroupsDetails(int gid)
    {
        string connectionString = Helper.dbConnection();
        OracleConnection conn = new OracleConnection(connectionString);
        conn.Open();

        OracleCommand cmd = new OracleCommand();
        cmd.Connection = conn;
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "ATM_GROUP_EDITOR.get_atm_groups";

        cmd.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_gid", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;

        cmd.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_output", OracleType.Cursor).Direction = ParameterDirection.Output;

        cmd.Parameters["p_gid"].Value = gid;
        cmd.Parameters["p_lang"].Value = "EN";
        cmd.Parameters["p_current_uid"].Value = Session["uid"].ToString();



        OracleDataAdapter ad = new OracleDataAdapter(cmd);
        DataSet ds = new DataSet();
        ad.Fill(ds);

        conn.Close();

        return ds;
    }

    /// <summary>
    /// Opens the form in add mode and disables the grid panel while editing. The text boxes and
    /// dropdowns are not cleared, so values left from an earlier edit stay filled in.
    /// </summary>
    protected void btnAdd_Click(object sender, EventArgs e)
    {
        this.pnlControls.Visible = true;
        this.pnlResult.Enabled = false;
        this.ViewState["mode"] = "a";
    }

    /// <summary>
    /// Three commands share this handler: e fills the edit form, vm opens the checker page and d
    /// asks for delete confirmation. For each one, CommandArgument is the row index within the
    /// current grid page, and DataKeys at that index gives the group id.
    /// </summary>
    protected void GridView1_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        if (e.CommandName.Equals("e"))
        {
            int index = int.Parse(e.CommandArgument.ToString());
            string rowID = GridView1.DataKeys[index].Value.ToString();

            // GridView renders an empty cell as &nbsp;, so removing that text turns a blank cell
            // into an empty string in the text box.
            this.txtName.Text = (GridView1.Rows[index].Cells[0].Text.ToString()).Replace("&nbsp;", "");


            // Cassette amounts sit in the even cells 2 to 12 and currency keys in cells 18 to 23.
            // These indexes must stay in step with the grid's column order.
            this.txtCass1Value.Text = (GridView1.Rows[index].Cells[2].Text.ToString()).Replace("&nbsp;", "");
            this.txtCass2Value.Text = (GridView1.Rows[index].Cells[4].Text.ToString()).Replace("&nbsp;", "");
            this.txtCass3Value.Text = (GridView1.Rows[index].Cells[6].Text.ToString()).Replace("&nbsp;", "");
            this.txtCass4Value.Text = (GridView1.Rows[index].Cells[8].Text.ToString()).Replace("&nbsp;", "");
            this.txtCass5Value.Text = (GridView1.Rows[index].Cells[10].Text.ToString()).Replace("&nbsp;", "");
            this.txtCass6Value.Text = (GridView1.Rows[index].Cells[12].Text.ToString()).Replace("&nbsp;", "");


            // A currency is selected only when the key cell is non-blank and not 0; otherwise the
            // dropdown keeps whatever selection it already had. A key that is not among the list's
            // values makes SelectedValue throw ArgumentOutOfRangeException.
            if (GridView1.Rows[index].Cells[18].Text.ToString().Replace("&nbsp;", "").Length > 0 && !GridView1.Rows[index].Cells[18].Text.ToString().Replace("&nbsp;", "").Equals("0"))
            {
                this.ddlCass1.SelectedValue = GridView1.Rows[index].Cells[18].Text.ToString();
            }

            if (GridView1.Rows[index].Cells[19].Text.ToString().Replace("&nbsp;", "").Length > 0 && !GridView1.Rows[index].Cells[19].Text.ToString().Replace("&nbsp;", "").Equals("0"))
            {
                this.ddlCass2.SelectedValue = GridView1.Rows[index].Cells[19].Text.ToString();
            }

            if (GridView1.Rows[index].Cells[20].Text.ToString().Replace("&nbsp;", "").Length > 0 && !GridView1.Rows[index].Cells[20].Text.ToString().Replace("&nbsp;", "").Equals("0"))
            {
                this.ddlCass3.SelectedValue = GridView1.Rows[index].Cells[20].Text.ToString();
            }

            if (GridView1.Rows[index].Cells[21].Text.ToString().Replace("&nbsp;", "").Length > 0 && !GridView1.Rows[index].Cells[21].Text.ToString().Replace("&nbsp;", "").Equals("0"))
            {
                this.ddlCass4.SelectedValue = GridView1.Rows[index].Cells[21].Text.ToString();
            }

            if (GridView1.Rows[index].Cells[22].Text.ToString().Replace("&nbsp;", "").Length > 0 && !GridView1.Rows[index].Cells[22].Text.ToString().Replace("&nbsp;", "").Equals("0"))
            {
                this.ddlCass5.SelectedValue = GridView1.Rows[index].Cells[22].Text.ToString();
            }

            if (GridView1.Rows[index].Cells[23].Text.ToString().Replace("&nbsp;", "").Length > 0 && !GridView1.Rows[index].Cells[23].Text.ToString().Replace("&nbsp;", "").Equals("0"))
            {
                this.ddlCass6.SelectedValue = GridView1.Rows[index].Cells[23].Text.ToString();
            }

            // Opens the form and locks the grid. mode u and rowid tell btnSave_Click to diff
            // against this group.
            pnlControls.Visible = true;
            pnlResult.Enabled = false;
            this.ViewState["mode"] = "u";
            this.ViewState["rowid"] = rowID;

           
            
        }
        // This test is a separate if from the e test above, but the command names differ, so at
        // most one branch runs per command.
        if (e.CommandName.Equals("vm"))
        {
            this.pnlControls.Visible = false;

            int index = int.Parse(e.CommandArgument.ToString());
            string rowID = GridView1.DataKeys[index].Value.ToString();

            // loadMaxChgID returns 0 on any failure, so the redirect happens even when no change
            // id was found.
            int chgID = loadMaxChgID(rowID);
            Response.Redirect("Checker.aspx?chgId=" + chgID);


        }
        else if (e.CommandName.Equals("d"))
        {
            // Delete only records the group id and swaps the grid for the confirmation panel. The
            // change record is written in btn_conf_ok_Click.
            int index = int.Parse(e.CommandArgument.ToString());
            string rowID = GridView1.DataKeys[index].Value.ToString();

            this.ViewState["selectedGroupID"] = rowID;
            this.pnlResult.Visible = false;
            this.pnl_confirmation.Visible = true;

            
        }
    }
    /// <summary>
    /// Hides the form and re-enables the grid. mode and rowid stay in ViewState until the next add
    /// or edit overwrites them.
    /// </summary>
    protected void btnCancel_Click(object sender, EventArgs e)
    {
        this.pnlControls.Visible = false;
        this.pnlResult.Enabled = true;
    }


    /// <summary>
    /// Turns the form into maker-checker records. Add mode writes every column; update mode writes
    /// only the columns that differ from the stored group. Nothing in the groups table itself is
    /// changed here.
    /// </summary>
    protected void btnSave_Click(object sender, EventArgs e)
    {
        try
        {
            // If ViewState holds no mode, ToString throws NullReferenceException, which the catch
            // at the end shows in lblError.
            string mode = this.ViewState["mode"].ToString();
            string name = this.txtName.Text;


            string cass1CurrNo;
            string cass1Curr;
            string cass1Value;

            // A cassette counts as used only when its amount text is non-empty. In that case the
            // currency key comes from SelectedValue and the display text from SelectedItem. A
            // blank amount sets all three strings to "" and ignores the dropdown.
            if (this.txtCass1Value.Text.Length != 0)
            {
                cass1CurrNo = this.ddlCass1.SelectedValue;
                cass1Curr = this.ddlCass1.SelectedItem.Text;
                // The emptiness test checks the untrimmed text, but the stored value is trimmed,
                // so an amount of only spaces passes the test and is stored as "".
                cass1Value = txtCass1Value.Text.Trim();
            }
            else
            {
                cass1CurrNo = "";
                cass1Curr = "";
                cass1Value = "";
            }


            string cass2CurrNo;
            string cass2Curr;
            string cass2Value;

            if (this.txtCass2Value.Text.Length != 0)
            {
                cass2CurrNo = this.ddlCass2.SelectedValue;
                cass2Curr = this.ddlCass2.SelectedItem.Text;
                cass2Value = txtCass2Value.Text.Trim();
            }
            else
            {
                cass2CurrNo = "";
                cass2Curr = "";
                cass2Value = "";
            }

            string cass3CurrNo;
            string cass3Curr;
            string cass3Value;

            if (this.txtCass3Value.Text.Length != 0)
            {
                cass3CurrNo = this.ddlCass3.SelectedValue;
                cass3Curr = this.ddlCass3.SelectedItem.Text;
                cass3Value = txtCass3Value.Text.Trim();
            }
            else
            {
                cass3CurrNo = "";
                cass3Curr = "";
                cass3Value = "";
            }

            string cass4CurrNo;
            string cass4Curr;
            string cass4Value;

            if (this.txtCass4Value.Text.Length != 0)
            {
                cass4CurrNo = this.ddlCass4.SelectedValue;
                cass4Curr = this.ddlCass4.SelectedItem.Text;
                cass4Value = txtCass4Value.Text.Trim();
            }
            else
            {
                cass4CurrNo = "";
                cass4Curr = "";
                cass4Value = "";
            }

            string cass5CurrNo;
            string cass5Curr;
            string cass5Value;

            if (this.txtCass5Value.Text.Length != 0)
            {
                cass5CurrNo = this.ddlCass5.SelectedValue;
                cass5Curr = this.ddlCass5.SelectedItem.Text;
                cass5Value = txtCass5Value.Text.Trim();
            }
            else
            {
                cass5CurrNo = "";
                cass5Curr = "";
                cass5Value = "";
            }

            string cass6CurrNo;
            string cass6Curr;
            string cass6Value;

            if (this.txtCass6Value.Text.Length != 0)
            {
                cass6CurrNo = this.ddlCass6.SelectedValue;
                cass6Curr = this.ddlCass6.SelectedItem.Text;
                cass6Value = txtCass6Value.Text.Trim();
            }
            else
            {
                cass6CurrNo = "";
                cass6Curr = "";
                cass6Value = "";
            }



            // These hold the stored group's values. They are filled only in update mode, when
            // loadGroupsDetails returns a row.
            string old_name, old_cass1_curr_value, old_cass1_curr, old_cass1_value, old_cass2_curr_value, old_cass2_curr,
            old_cass2_value, old_cass3_curr_value, old_cass3_curr,
            old_cass3_value, old_cass4_curr_value, old_cass4_curr,
            old_cass4_value, old_cass5_curr_value, old_cass5_curr,
            old_cass5_value, old_cass6_curr_value, old_cass6_curr,
            old_cass6_value;
            string error = "";


            // Add mode writes 14 records under one change id: GROUP_NAME, STATUS set to 1, then a
            // CURR and a VALUE record for each of the six cassettes. All use change type 0 and an
            // empty record key because the group has no id yet.
            if (mode.Equals("a"))
            {
                int chgID = loadChgID();
                bool updateSatus = false;

                // Each call is checked right away. On failure the message is shown and the method
                // returns before the grid reload and form reset, so the form stays open. Records
                // already written under chgID are not undone by this method.
                updateSatus = UpdateMakerChecker(chgID, "", "GROUP_NAME", "", name, "", "", 0, ref error);
                if (!updateSatus)
                { lblError.Text = error; return; }

                updateSatus = UpdateMakerChecker(chgID, "", "STATUS", "", "1", "", "", 0, ref error);
                if (!updateSatus)
                { lblError.Text = error; return; }

                // CURR records carry the currency display text as the new value and the currency
                // key as the new number. For an unused cassette both are "", which
                // UpdateMakerChecker sends as a null number.
                updateSatus = UpdateMakerChecker(chgID, "", "CASS1_CURR", "", cass1Curr, "", cass1CurrNo, 0, ref error);
                if (!updateSatus)
                { lblError.Text = error; return; }

                updateSatus = UpdateMakerChecker(chgID, "", "CASS1_VALUE", "", cass1Value, "", "", 0, ref error);
                if (!updateSatus)
                { lblError.Text = error; return; }

                updateSatus = UpdateMakerChecker(chgID, "", "CASS2_CURR", "", cass2Curr, "", cass2CurrNo, 0, ref error);
                if (!updateSatus)
                { lblError.Text = error; return; }

                updateSatus = UpdateMakerChecker(chgID, "", "CASS2_VALUE", "", cass2Value, "", "", 0, ref error);
                if (!updateSatus)
                { lblError.Text = error; return; }

                updateSatus = UpdateMakerChecker(chgID, "", "CASS3_CURR", "", cass3Curr, "", cass3CurrNo, 0, ref error);
                if (!updateSatus)
                { lblError.Text = error; return; }

                updateSatus = UpdateMakerChecker(chgID, "", "CASS3_VALUE", "", cass3Value, "", "", 0, ref error);
                if (!updateSatus)
                { lblError.Text = error; return; }

                updateSatus = UpdateMakerChecker(chgID, "", "CASS4_CURR", "", cass4Curr, "", cass4CurrNo, 0, ref error);
                if (!updateSatus)
                { lblError.Text = error; return; }

                updateSatus = UpdateMakerChecker(chgID, "", "CASS4_VALUE", "", cass4Value, "", "", 0, ref error);
                if (!updateSatus)
                { lblError.Text = error; return; }

                updateSatus = UpdateMakerChecker(chgID, "", "CASS5_CURR", "", cass5Curr, "", cass5CurrNo, 0, ref error);
                if (!updateSatus)
                { lblError.Text = error; return; }

                updateSatus = UpdateMakerChecker(chgID, "", "CASS5_VALUE", "", cass5Value, "", "", 0, ref error);
                if (!updateSatus)
                { lblError.Text = error; return; }

                updateSatus = UpdateMakerChecker(chgID, "", "CASS6_CURR", "", cass6Curr, "", cass6CurrNo, 0, ref error);
                if (!updateSatus)
                { lblError.Text = error; return; }

                updateSatus = UpdateMakerChecker(chgID, "", "CASS6_VALUE", "", cass6Value, "", "", 0, ref error);
                if (!updateSatus)
                { lblError.Text = error; return; }

                lblError.Text = "Your request has been sent to Checker user for Approval";
            }
            else if (mode.Equals("u"))
            {


                // rowid was stored by the e grid command. loadGroupsDetails needs it as an int, so
                // int.Parse throws on a non-numeric key and the catch reports it.
                string rowID = this.ViewState["rowid"].ToString();
                // loadChgID is called before the diff, so it runs even when no column has changed.
                int chgID = loadChgID();
                bool noChange = false;

                DataSet temp = loadGroupsDetails(int.Parse(rowID));

                // If the group no longer exists, no records are written and no message is set.
                // Execution falls through to the reset below.
                if (temp.Tables[0].Rows.Count > 0)
                {
                    old_name = temp.Tables[0].Rows[0]["GROUP_NAME"].ToString();
                    old_cass1_curr_value = temp.Tables[0].Rows[0]["CASS1_CURR_VALUE"].ToString();
                    old_cass1_curr = temp.Tables[0].Rows[0]["CASS1_CURR"].ToString();
                    old_cass1_value = temp.Tables[0].Rows[0]["CASS1_VALUE"].ToString();
                    old_cass2_curr_value = temp.Tables[0].Rows[0]["CASS2_CURR_VALUE"].ToString();
                    old_cass2_curr = temp.Tables[0].Rows[0]["CASS2_CURR"].ToString();
                    old_cass2_value = temp.Tables[0].Rows[0]["CASS2_VALUE"].ToString();
                    old_cass3_curr_value = temp.Tables[0].Rows[0]["CASS3_CURR_VALUE"].ToString();
                    old_cass3_curr = temp.Tables[0].Rows[0]["CASS3_CURR"].ToString();
                    old_cass3_value = temp.Tables[0].Rows[0]["CASS3_VALUE"].ToString();
                    old_cass4_curr_value = temp.Tables[0].Rows[0]["CASS4_CURR_VALUE"].ToString();
                    old_cass4_curr = temp.Tables[0].Rows[0]["CASS4_CURR"].ToString();
                    old_cass4_value = temp.Tables[0].Rows[0]["CASS4_VALUE"].ToString();
                    old_cass5_curr_value = temp.Tables[0].Rows[0]["CASS5_CURR_VALUE"].ToString();
                    old_cass5_curr = temp.Tables[0].Rows[0]["CASS5_CURR"].ToString();
                    old_cass5_value = temp.Tables[0].Rows[0]["CASS5_VALUE"].ToString();
                    old_cass6_curr_value = temp.Tables[0].Rows[0]["CASS6_CURR_VALUE"].ToString();
                    old_cass6_curr = temp.Tables[0].Rows[0]["CASS6_CURR"].ToString();
                    old_cass6_value = temp.Tables[0].Rows[0]["CASS6_VALUE"].ToString();

                    // Compares currency keys against CASS*_CURR_VALUE and amounts against
                    // CASS*_VALUE as strings. A stored null becomes "" through ToString, so an
                    // unused cassette left blank counts as unchanged. A stored 100 against a typed
                    // 100.0 counts as changed.
                    if (
                   name == old_name &&
                   cass1CurrNo == old_cass1_curr_value &&
                   cass1Value == old_cass1_value &&
                   cass2CurrNo == old_cass2_curr_value &&
                   cass2Value == old_cass2_value &&
                   cass3CurrNo == old_cass3_curr_value &&
                   cass3Value == old_cass3_value &&
                   cass4CurrNo == old_cass4_curr_value &&
                   cass4Value == old_cass4_value &&
                   cass5CurrNo == old_cass5_curr_value &&
                   cass5Value == old_cass5_value &&
                   cass6CurrNo == old_cass6_curr_value &&
                   cass6Value == old_cass6_value)
                    {
                        // When every field matches, no record and no message are written, and the
                        // form closes through the reset below.
                        noChange = true;
                    }

                    if (!noChange)
                    {

                        bool updateSatus = false;


                        // Each differing field gets one record of change type 1, keyed by rowID,
                        // with both the old and the new value, so the checker sees the before and
                        // after for that column alone.
                        if (name != old_name)
                        {
                            updateSatus = UpdateMakerChecker(chgID, rowID, "GROUP_NAME", old_name, name, "", "", 1, ref error);
                            if (!updateSatus)
                            { lblError.Text = error; return; }
                        }

                        if (cass1CurrNo != old_cass1_curr_value)
                        {
                            // For currency changes the stored and new display texts go in the
                            // value parameters, and the stored and new currency keys go in the
                            // number parameters.
                            updateSatus = UpdateMakerChecker(chgID, rowID, "CASS1_CURR", old_cass1_curr, cass1Curr, old_cass1_curr_value, cass1CurrNo, 1, ref error);
                            if (!updateSatus)
                            { lblError.Text = error; return; }
                        }

                        if (cass1Value != old_cass1_value)
                        {
                            updateSatus = UpdateMakerChecker(chgID, rowID, "CASS1_VALUE", old_cass1_value, cass1Value, "", "", 1, ref error);
                            if (!updateSatus)
                            { lblError.Text = error; return; }
                        }

                        if (cass2CurrNo != old_cass2_curr_value)
                        {
                            updateSatus = UpdateMakerChecker(chgID, rowID, "CASS2_CURR", old_cass2_curr, cass2Curr, old_cass2_curr_value, cass2CurrNo, 1, ref error);
                            if (!updateSatus)
                            { lblError.Text = error; return; }
                        }

                        if (cass2Value != old_cass2_value)
                        {
                            updateSatus = UpdateMakerChecker(chgID, rowID, "CASS2_VALUE", old_cass2_value, cass2Value, "", "", 1, ref error);
                            if (!updateSatus)
                            { lblError.Text = error; return; }
                        }

                        if (cass3CurrNo != old_cass3_curr_value)
                        {
                            updateSatus = UpdateMakerChecker(chgID, rowID, "CASS3_CURR", old_cass3_curr, cass3Curr, old_cass3_curr_value, cass3CurrNo, 1, ref error);
                            if (!updateSatus)
                            { lblError.Text = error; return; }
                        }

                        if (cass3Value != old_cass3_value)
                        {
                            updateSatus = UpdateMakerChecker(chgID, rowID, "CASS3_VALUE", old_cass3_value, cass3Value, "", "", 1, ref error);
                            if (!updateSatus)
                            { lblError.Text = error; return; }
                        }

                        if (cass4CurrNo != old_cass4_curr_value)
                        {
                            updateSatus = UpdateMakerChecker(chgID, rowID, "CASS4_CURR", old_cass4_curr, cass4Curr, old_cass4_curr_value, cass4CurrNo, 1, ref error);
                            if (!updateSatus)
                            { lblError.Text = error; return; }
                        }

                        if (cass4Value != old_cass4_value)
                        {
                            updateSatus = UpdateMakerChecker(chgID, rowID, "CASS4_VALUE", old_cass4_value, cass4Value, "", "", 1, ref error);
                            if (!updateSatus)
                            { lblError.Text = error; return; }
                        }

                        if (cass5CurrNo != old_cass5_curr_value)
                        {
                            updateSatus = UpdateMakerChecker(chgID, rowID, "CASS5_CURR", old_cass5_curr, cass5Curr, old_cass5_curr_value, cass5CurrNo, 1, ref error);
                            if (!updateSatus)
                            { lblError.Text = error; return; }
                        }

                        if (cass5Value != old_cass5_value)
                        {
                            updateSatus = UpdateMakerChecker(chgID, rowID, "CASS5_VALUE", old_cass5_value, cass5Value, "", "", 1, ref error);
                            if (!updateSatus)
                            { lblError.Text = error; return; }
                        }

                        if (cass6CurrNo != old_cass6_curr_value)
                        {
                            updateSatus = UpdateMakerChecker(chgID, rowID, "CASS6_CURR", old_cass6_curr, cass6Curr, old_cass6_curr_value, cass6CurrNo, 1, ref error);
                            if (!updateSatus)
                            { lblError.Text = error; return; }
                        }

                        if (cass6Value != old_cass6_value)
                        {
                            updateSatus = UpdateMakerChecker(chgID, rowID, "CASS6_VALUE", old_cass6_value, cass6Value, "", "", 1, ref error);
                            if (!updateSatus)
                            { lblError.Text = error; return; }
                        }
                        // Set only when at least one record was written. The no-change path leaves
                        // lblError as it was.
                        lblError.Text = "Your request has been sent to Checker user for Approval";
                    }

                }
            }

            // Reached after a completed add, an update with or without changes, or a missing
            // group. It reloads the grid, clears the edit state and closes the form.
            loadGroups();
            this.ViewState["mode"] = null;
            this.ViewState["rowid"] = null;
            this.pnlControls.Visible = false;
            this.pnlResult.Enabled = true;
        }
        catch (Exception ex)
        {
            // Any exception from the lookups, parsing or database calls ends up here. The form
            // stays open with the exception message, and records already written under chgID
            // remain.
            lblError.Text = ex.Message;
        }



    }

    /// <summary>
    /// Inserts a group directly through add_atm_group, using the current form values. A blank
    /// amount sends nulls for both that cassette's currency and amount. Returns true only when
    /// p_res_code is 0.
    /// </summary>
    private bool addGroup(ref string error)
    {
        string connectionString = Helper.dbConnection();
        OracleConnection conn = new OracleConnection(connectionString);
        conn.Open();

        OracleCommand cmd = new OracleCommand();
        cmd.Connection = conn;
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "ATM_GROUP_EDITOR.add_atm_group";

        cmd.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_GROUP_NAME", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_CASS1_CURR", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_CASS1_VALUE", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_CASS2_CURR", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_CASS2_VALUE", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_CASS3_CURR", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_CASS3_VALUE", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_CASS4_CURR", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_CASS4_VALUE", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_CASS5_CURR", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_CASS5_VALUE", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_CASS6_CURR", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_CASS6_VALUE", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;

        cmd.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;

        cmd.Parameters["p_GROUP_NAME"].Value = this.txtName.Text;
        // The amount box alone decides whether a cassette is sent. Its dropdown value is used only
        // when the amount is non-blank, the same rule btnSave_Click follows.
        if (txtCass1Value.Text.Length == 0)
        {
            cmd.Parameters["p_CASS1_CURR"].Value = OracleNumber.Null;
            cmd.Parameters["p_CASS1_VALUE"].Value = OracleNumber.Null;
        }
        else
        {
            cmd.Parameters["p_CASS1_CURR"].Value = this.ddlCass1.SelectedValue;
            cmd.Parameters["p_CASS1_VALUE"].Value = this.txtCass1Value.Text;
        }
        if (txtCass2Value.Text.Length == 0)
        {
            cmd.Parameters["p_CASS2_CURR"].Value = OracleNumber.Null;
            cmd.Parameters["p_CASS2_VALUE"].Value = OracleNumber.Null;
        }
        else
        {
            cmd.Parameters["p_CASS2_CURR"].Value = this.ddlCass2.SelectedValue;
            cmd.Parameters["p_CASS2_VALUE"].Value = this.txtCass2Value.Text;
        }
        if (txtCass3Value.Text.Length == 0)
        {
            cmd.Parameters["p_CASS3_CURR"].Value = OracleNumber.Null;
            cmd.Parameters["p_CASS3_VALUE"].Value = OracleNumber.Null;
        }
        else
        {
            cmd.Parameters["p_CASS3_CURR"].Value = this.ddlCass3.SelectedValue;
            cmd.Parameters["p_CASS3_VALUE"].Value = this.txtCass3Value.Text;
        }
        if (txtCass4Value.Text.Length == 0)
        {
            cmd.Parameters["p_CASS4_CURR"].Value = OracleNumber.Null;
            cmd.Parameters["p_CASS4_VALUE"].Value = OracleNumber.Null;
        }
        else
        {
            cmd.Parameters["p_CASS4_CURR"].Value = this.ddlCass4.SelectedValue;
            cmd.Parameters["p_CASS4_VALUE"].Value = this.txtCass4Value.Text;
        }
        if (txtCass5Value.Text.Length == 0)
        {
            cmd.Parameters["p_CASS5_CURR"].Value = OracleNumber.Null;
            cmd.Parameters["p_CASS5_VALUE"].Value = OracleNumber.Null;
        }
        else
        {
            cmd.Parameters["p_CASS5_CURR"].Value = this.ddlCass5.SelectedValue;
            cmd.Parameters["p_CASS5_VALUE"].Value = this.txtCass5Value.Text;
        }
        if (txtCass6Value.Text.Length == 0)
        {
            cmd.Parameters["p_CASS6_CURR"].Value = OracleNumber.Null;
            cmd.Parameters["p_CASS6_VALUE"].Value = OracleNumber.Null;
        }
        else
        {
            cmd.Parameters["p_CASS6_CURR"].Value = this.ddlCass6.SelectedValue;
            cmd.Parameters["p_CASS6_VALUE"].Value = this.txtCass6Value.Text;
        }



        cmd.Parameters["p_lang"].Value = "EN";
        // Session uid is read here, so a missing session makes ToString throw before
        // ExecuteNonQuery, and nothing is caught inside this method.
        cmd.Parameters["p_current_uid"].Value = Session["uid"].ToString();


        cmd.ExecuteNonQuery();
        conn.Close();

        // error always receives p_res_msg, whether the call succeeded or failed. Success is
        // decided only by comparing the code text with 0.
        string code = cmd.Parameters["p_res_code"].Value.ToString();
        error = cmd.Parameters["p_res_msg"].Value.ToString();

        if (code == "0")
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Same parameter building as addGroup, plus p_gid to select the group. The procedure is
    /// update_atm_group. Blank amounts again send null currency and amount, and success means
    /// p_res_code is 0.
    /// </summary>
    private bool updateGroup(string rowID, ref string error)
    {
        string connectionString = Helper.dbConnection();
        OracleConnection conn = new OracleConnection(connectionString);
        conn.Open();

        OracleCommand cmd = new OracleCommand();
        cmd.Connection = conn;
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "ATM_GROUP_EDITOR.update_atm_group";

        cmd.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_gid", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_GROUP_NAME", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_CASS1_CURR", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_CASS1_VALUE", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_CASS2_CURR", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_CASS2_VALUE", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_CASS3_CURR", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_CASS3_VALUE", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_CASS4_CURR", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_CASS4_VALUE", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_CASS5_CURR", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_CASS5_VALUE", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_CASS6_CURR", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_CASS6_VALUE", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;

        cmd.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;

        // The gid is passed as the raw string. The Number parameter converts it when the command
        // runs.
        cmd.Parameters["p_gid"].Value = rowID;
        cmd.Parameters["p_GROUP_NAME"].Value = this.txtName.Text;
        if (txtCass1Value.Text.Length == 0)
        {
            cmd.Parameters["p_CASS1_CURR"].Value = OracleNumber.Null;
            cmd.Parameters["p_CASS1_VALUE"].Value = OracleNumber.Null;
        }
        else
        {
            cmd.Parameters["p_CASS1_CURR"].Value = this.ddlCass1.SelectedValue;
            cmd.Parameters["p_CASS1_VALUE"].Value = this.txtCass1Value.Text;
        }
        if (txtCass2Value.Text.Length == 0)
        {
            cmd.Parameters["p_CASS2_CURR"].Value = OracleNumber.Null;
            cmd.Parameters["p_CASS2_VALUE"].Value = OracleNumber.Null;
        }
        else
        {
            cmd.Parameters["p_CASS2_CURR"].Value = this.ddlCass2.SelectedValue;
            cmd.Parameters["p_CASS2_VALUE"].Value = this.txtCass2Value.Text;
        }
        if (txtCass3Value.Text.Length == 0)
        {
            cmd.Parameters["p_CASS3_CURR"].Value = OracleNumber.Null;
            cmd.Parameters["p_CASS3_VALUE"].Value = OracleNumber.Null;
        }
        else
        {
            cmd.Parameters["p_CASS3_CURR"].Value = this.ddlCass3.SelectedValue;
            cmd.Parameters["p_CASS3_VALUE"].Value = this.txtCass3Value.Text;
        }
        if (txtCass4Value.Text.Length == 0)
        {
            cmd.Parameters["p_CASS4_CURR"].Value = OracleNumber.Null;
            cmd.Parameters["p_CASS4_VALUE"].Value = OracleNumber.Null;
        }
        else
        {
            cmd.Parameters["p_CASS4_CURR"].Value = this.ddlCass4.SelectedValue;
            cmd.Parameters["p_CASS4_VALUE"].Value = this.txtCass4Value.Text;
        }
        if (txtCass5Value.Text.Length == 0)
        {
            cmd.Parameters["p_CASS5_CURR"].Value = OracleNumber.Null;
            cmd.Parameters["p_CASS5_VALUE"].Value = OracleNumber.Null;
        }
        else
        {
            cmd.Parameters["p_CASS5_CURR"].Value = this.ddlCass5.SelectedValue;
            cmd.Parameters["p_CASS5_VALUE"].Value = this.txtCass5Value.Text;
        }
        if (txtCass6Value.Text.Length == 0)
        {
            cmd.Parameters["p_CASS6_CURR"].Value = OracleNumber.Null;
            cmd.Parameters["p_CASS6_VALUE"].Value = OracleNumber.Null;
        }
        else
        {
            cmd.Parameters["p_CASS6_CURR"].Value = this.ddlCass6.SelectedValue;
            cmd.Parameters["p_CASS6_VALUE"].Value = this.txtCass6Value.Text;
        }



        cmd.Parameters["p_lang"].Value = "EN";
        cmd.Parameters["p_current_uid"].Value = Session["uid"].ToString();


        cmd.ExecuteNonQuery();
        conn.Close();

        string code = cmd.Parameters["p_res_code"].Value.ToString();
        error = cmd.Parameters["p_res_msg"].Value.ToString();

        if (code == "0")
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Removes the group with the given gid through delete_atm_group. Returns true only when
    /// p_res_code is 0, and error receives p_res_msg in both cases.
    /// </summary>
    private bool deleteGroup(string GID, ref string error)
    {
        string connectionString = Helper.dbConnection();
        OracleConnection conn = new OracleConnection(connectionString);
        conn.Open();

        OracleCommand cmd = new OracleCommand();
        cmd.Connection = conn;
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "ATM_GROUP_EDITOR.delete_atm_group";

        cmd.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_gid", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;

        cmd.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;

        cmd.Parameters["p_gid"].Value = GID;
        cmd.Parameters["p_lang"].Value = "EN";
        cmd.Parameters["p_current_uid"].Value = Session["uid"].ToString();


        cmd.ExecuteNonQuery();
        conn.Close();

        string code = cmd.Parameters["p_res_code"].Value.ToString();
        error = cmd.Parameters["p_res_msg"].Value.ToString();

        if (code == "0")
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    /// <summary>
    /// Hides cells 9 to 13 and 18 to 23. It runs for both header and data rows, so headers stay
    /// aligned with data. Because RowCreated also fires when rows are rebuilt on postback, the
    /// cells stay hidden then as well.
    /// </summary>
    protected void GridView1_RowCreated(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.Header || e.Row.RowType == DataControlRowType.DataRow)
        {
            e.Row.Cells[9].Visible = false;
            e.Row.Cells[10].Visible = false;
            e.Row.Cells[11].Visible = false;
            e.Row.Cells[12].Visible = false;
            e.Row.Cells[13].Visible = false;
            e.Row.Cells[18].Visible = false;
            e.Row.Cells[19].Visible = false;
            e.Row.Cells[20].Visible = false;
            e.Row.Cells[21].Visible = false;
            e.Row.Cells[22].Visible = false;
            e.Row.Cells[23].Visible = false;
        }
    }
    /// <summary>
    /// The grid is bound only in code, so a page change needs the new PageIndex set first and then
    /// loadGroups called again to show those rows.
    /// </summary>
    protected void GridView1_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        this.GridView1.PageIndex = e.NewPageIndex;
        loadGroups();
    }

    #region confirmation Dialog
    /// <summary>
    /// Queues the delete as one record: column GID, change type 2, with the group id as both the
    /// record key and the old value and an empty new value. The grid is restored and reloaded
    /// whether the call succeeds or fails.
    /// </summary>
    protected void btn_conf_ok_Click(object sender, EventArgs e)
    {
        // selectedGroupID is stored by the d grid command. Without it ToString throws, and this
        // handler has no catch.
        string rowID = this.ViewState["selectedGroupID"].ToString();
        this.ViewState["mode"] = "d";

        string error = "";
        int chgID = loadChgID();
        bool updateSatus = false;

        // If UpdateMakerChecker hits an exception it returns false without setting error, so
        // lblError is set to the empty string declared above.
        updateSatus = UpdateMakerChecker(chgID, rowID, "GID", rowID, "", "", "", 2, ref error);
        if (updateSatus)
        {
            lblError.Text = "Your request has been sent to Checker user for Approval";
        }
        else
        {
            lblError.Text = error;

        }

        this.pnlResult.Visible = true;
        this.pnl_confirmation.Visible = false;

        this.loadGroups();
    }







    /// <summary>
    /// Swaps the confirmation panel back to the grid without writing anything. selectedGroupID
    /// stays in ViewState until the next delete command replaces it.
    /// </summary>
    protected void btn_conf_cancel_Click(object sender, EventArgs e)
    {
        this.pnlResult.Visible = true;
        this.pnl_confirmation.Visible = false;


    }
    #endregion
    /// <summary>
    /// Enables or disables action cells according to app_status: 0 enables cell 15 and disables 16
    /// and 17, and any other value does the reverse. A null app_status arrives as DBNull, and
    /// Convert.ToInt16 throws InvalidCastException on it.
    /// </summary>
    protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            int approveStaus = Convert.ToInt16(DataBinder.Eval(e.Row.DataItem, "app_status"));
            if (approveStaus == 0)
            {
                e.Row.Cells[15].Enabled = true; e.Row.Cells[16].Enabled = false; e.Row.Cells[17].Enabled = false;
            }
            else
            {
                e.Row.Cells[15].Enabled = false; e.Row.Cells[16].Enabled = true; e.Row.Cells[17].Enabled = true;
            }


        }
    }


    /// <summary>
    /// Writes one column-level change through Add_Maker_Checker. The current user is the maker; the
    /// checker id, both dates and the checker notes are null, and the status is 0. Change type 0 is
    /// used for adds, 1 for updates and 2 for deletes. Returns true only when p_res_code is 0.
    /// </summary>
    private bool UpdateMakerChecker(int chgId, string pkey, string columnName, string oldValue, string newValue, string oldValueNo, string NewValueNo, int chgType, ref string error)
    {
        try
        {
            string connectionString = Helper.dbConnection();
            OracleConnection conn = new OracleConnection(connectionString);
            conn.Open();

            OracleCommand cmd = new OracleCommand();
            cmd.Connection = conn;
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.CommandText = "MAKER_CHECKER_EDITOR.Add_Maker_Checker";

            cmd.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("p_chg_id", OracleType.Number).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("p_chg_type", OracleType.Number).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("p_page_id", OracleType.Number).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("p_table_name", OracleType.VarChar).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("p_column_name", OracleType.VarChar).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("p_old_value", OracleType.VarChar).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("p_new_value", OracleType.VarChar).Direction = ParameterDirection.Input;

            cmd.Parameters.Add("p_maker_id", OracleType.Number).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("p_made_on_date", OracleType.DateTime).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("p_checker_id", OracleType.Number).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("p_checked_on_date", OracleType.DateTime).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("p_changed_rec_id", OracleType.VarChar).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("p_chg_status", OracleType.Number).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("p_checker_notes", OracleType.VarChar).Direction = ParameterDirection.Input;

            cmd.Parameters.Add("p_old_number", OracleType.Number).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("p_new_number", OracleType.Number).Direction = ParameterDirection.Input;

            cmd.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
            cmd.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
            cmd.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;

            cmd.Parameters["p_current_uid"].Value = Session["uid"].ToString();
            // page_id and table_name come from Page_Load on the same request, so every record from
            // this page carries the same page and table.
            cmd.Parameters["p_page_id"].Value = page_id;
            cmd.Parameters["p_table_name"].Value = table_name;
            cmd.Parameters["p_chg_id"].Value = chgId;
            cmd.Parameters["p_chg_type"].Value = chgType;
            cmd.Parameters["p_column_name"].Value = columnName;
            cmd.Parameters["p_new_value"].Value = newValue;
            cmd.Parameters["p_old_value"].Value = oldValue;

            cmd.Parameters["p_maker_id"].Value = Session["uid"].ToString();
            cmd.Parameters["p_made_on_date"].Value = OracleDateTime.Null;
            cmd.Parameters["p_checker_id"].Value = OracleNumber.Null;
            cmd.Parameters["p_checked_on_date"].Value = OracleDateTime.Null;
            // pkey is the group id for updates and deletes, and "" for adds because the group has
            // no id yet.
            cmd.Parameters["p_changed_rec_id"].Value = pkey;
            cmd.Parameters["p_chg_status"].Value = 0;
            cmd.Parameters["p_checker_notes"].Value = OracleString.Null;

            // Blank or whitespace-only number strings become a null number. Otherwise the string
            // is sent as is and converted by the Number parameter. For example, an unused
            // cassette's "" becomes a null, and a currency key such as "3" is sent as 3.
            if (oldValueNo.Trim() == "")
            {
                cmd.Parameters["p_old_number"].Value = OracleNumber.Null;
            }
            else
            {
                cmd.Parameters["p_old_number"].Value = oldValueNo;
            }

            if (NewValueNo.Trim() == "")
            {
                cmd.Parameters["p_new_number"].Value = OracleNumber.Null;
            }
            else
            {
                cmd.Parameters["p_new_number"].Value = NewValueNo;
            }

            cmd.Parameters["p_lang"].Value = "EN";



            cmd.ExecuteNonQuery();

            conn.Close();

            string code = cmd.Parameters["p_res_code"].Value.ToString();
            // error is overwritten with p_res_msg on every completed call, including successful
            // ones.
            error = cmd.Parameters["p_res_msg"].Value.ToString();

            if (code == "0")
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        catch (Exception)
        {
            // Any exception, from opening the connection to converting a parameter, returns false
            // and leaves error exactly as the caller passed it in.
            return false;
        }
    }
}
