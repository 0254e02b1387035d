/*
 * Lists change requests from Oracle stored procedures, shows the detail rows of the one picked,
 * and lets the user approve or decline them. The first load fills three filter dropdowns, and the
 * upper grid (GridView1) is queried with those filters, or by a single change id from the query
 * string. Picking a row stores its id in ViewState["chgID"] and binds its details into the lower
 * grid (GridView2). The approve and cancel buttons then read values back from that grid's cells
 * and send them to the approve and decline procedures. Every database call reads the user id from
 * Session["uid"], and each detail postback needs RowCommand to have set ViewState["chgID"] first.
 */
using System;
using System.Data;
using System.Data.OracleClient;
using System.Web.UI.WebControls;

public partial class Business_Checker : System.Web.UI.Page
{
    /// <summary>
    /// Page_Load runs before the control events of a postback, so clearing lblError here still lets
    /// a button handler set a message for the same response.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            // When chgId is in the query string, the upper grid is bound before the dropdowns are
            // filled. Their SelectedIndex is then -1, so getMakerChecker sends null for every
            // filter and only the id narrows the result.
            if (Request.QueryString["chgId"] != null)
            {
                pnl_filters.Visible = false;
                getMakerChecker();
                btnClose.Visible = true;
            }
            else
            {
                btnClose.Visible = false;
            }

            loadPages();
            loadRequestTypes();
            loadStatus();
        }

        // Runs on every request, so a message lasts only for the response that set it.
        lblError.Text = "";
    }

    /// <summary>
    /// Binds the first table of the cursor's result to ddlPages. It then puts a placeholder at
    /// index 0, which getMakerChecker reads as "no page filter". The dropdowns for request types
    /// and status below are filled the same way.
    /// </summary>
    private void loadPages()
    {
        String strConnString = Helper.dbConnection();

        OracleConnection conn = new OracleConnection(strConnString);

        conn.Open();

        OracleCommand objCmd = new OracleCommand();


        objCmd.Connection = conn;
        objCmd.CommandType = CommandType.StoredProcedure;
        objCmd.CommandText = "LOOKUP_GETTER.get_configuration_pages";
        objCmd.Parameters.Add("p_pages", OracleType.Cursor).Direction = ParameterDirection.Output;

        OracleDataAdapter adap = new OracleDataAdapter(objCmd);
        DataSet ds = new DataSet();
        // OracleDataAdapter.Fill opens the result of the output cursor parameter and loads it as
        // Tables[0].
        adap.Fill(ds);
        ddlPages.DataSource = ds;
        ddlPages.DataBind();
        ddlPages.Items.Insert(0, "------ Pages ------");

        conn.Close();
    }

    /// <summary>
    /// Returns true only if a row for tableName has a column_name equal to the upper-cased
    /// columnName and a data_type containing "VARCHAR2". For example, "name" matches column_name
    /// "NAME " after trimming. A column that is not found gives false, and btnApprove then writes
    /// its value without quotes.
    /// </summary>
    private Boolean CheckVarchar(String tableName, String columnName)
    {
        String dataType = "";
        Boolean isVarchar = false;

        String strConnString = Helper.dbConnection();

        OracleConnection conn = new OracleConnection(strConnString);

        conn.Open();

        OracleCommand objCmd = new OracleCommand();

        objCmd.Connection = conn;
        objCmd.CommandType = CommandType.StoredProcedure;
        objCmd.CommandText = "LOOKUP_GETTER.get_column_names";
        objCmd.Parameters.Add("p_table_name", OracleType.VarChar).Direction = ParameterDirection.Input;
        objCmd.Parameters.Add("p_columns", OracleType.Cursor).Direction = ParameterDirection.Output;
        objCmd.Parameters["p_table_name"].Value = tableName;

        OracleDataAdapter adap = new OracleDataAdapter(objCmd);
        DataSet dsTb = new DataSet();
        adap.Fill(dsTb);

        conn.Close();

        // Tables[0] is read with no guard, so a fill that yields no table throws here, and no
        // catch in this method handles it.
        if (dsTb.Tables[0].Rows.Count > 0)
        {
            for (int i = 0; i < dsTb.Tables[0].Rows.Count; i++)
            {
                if (dsTb.Tables[0].Rows[i]["column_name"].ToString().Trim() == columnName.ToUpper())
                {
                    dataType = dsTb.Tables[0].Rows[i]["data_type"].ToString();
                    // The test is Contains, not equality, so any data_type string holding
                    // "VARCHAR2" counts.
                    if (dataType.Contains("VARCHAR2"))
                    {
                        isVarchar = true;
                    }
                }
            }
        }

        return isVarchar;
    }

    private void loadRequestTypes()
    {
        String strConnString = Helper.dbConnection();

        OracleConnection conn = new OracleConnection(strConnString);

        conn.Open();

        OracleCommand objCmd = new OracleCommand();


        objCmd.Connection = conn;
        objCmd.CommandType = CommandType.StoredProcedure;
        objCmd.CommandText = "LOOKUP_GETTER.get_change_type";
        objCmd.Parameters.Add("p_chg_types", OracleType.Cursor).Direction = ParameterDirection.Output;

        OracleDataAdapter adap = new OracleDataAdapter(objCmd);
        DataSet ds = new DataSet();
        adap.Fill(ds);
        ddlRequestType.DataSource = ds;
        ddlRequestType.DataBind();
        ddlRequestType.Items.Insert(0, "------ Request Types ------");

        conn.Close();
    }

    private void loadStatus()
    {
        String strConnString = Helper.dbConnection();

        OracleConnection conn = new OracleConnection(strConnString);

        conn.Open();

        OracleCommand objCmd = new OracleCommand();


        objCmd.Connection = conn;
        objCmd.CommandType = CommandType.StoredProcedure;
        objCmd.CommandText = "LOOKUP_GETTER.get_change_status";
        objCmd.Parameters.Add("p_chg_status", OracleType.Cursor).Direction = ParameterDirection.Output;

        OracleDataAdapter adap = new OracleDataAdapter(objCmd);
        DataSet ds = new DataSet();
        adap.Fill(ds);
        ddlStatus.DataSource = ds;
        ddlStatus.DataBind();
        ddlStatus.Items.Insert(0, "------ Status ------");

        conn.Close();
    }

    /// <summary>
    /// Fills GridView1 from the master procedure. The change id comes from the query string, and
    /// page, request type and status come from the dropdowns. Index 0 (the placeholder) and -1 (no
    /// items) both map to OracleNumber.Null. The procedure's result code and message outputs are
    /// not read. Any exception, including a missing Session["uid"] or a non-numeric chgId, leaves
    /// the grid bound to nothing.
    /// </summary>
    private void getMakerChecker()
    {
        try
        {
            String strConnString = Helper.dbConnection();

            OracleConnection conn = new OracleConnection(strConnString);

            conn.Open();

            OracleCommand objCmd = new OracleCommand();


            objCmd.Connection = conn;
            objCmd.CommandType = CommandType.StoredProcedure;
            objCmd.CommandText = "MAKER_CHECKER_EDITOR.Get_Maker_Checker_Master";

            objCmd.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
            objCmd.Parameters.Add("p_chg_id", OracleType.Number).Direction = ParameterDirection.Input;
            objCmd.Parameters.Add("p_page_id", OracleType.Number).Direction = ParameterDirection.Input;
            objCmd.Parameters.Add("p_chg_type", OracleType.Number).Direction = ParameterDirection.Input;
            objCmd.Parameters.Add("p_chg_status", OracleType.Number).Direction = ParameterDirection.Input;
            objCmd.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;
            objCmd.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
            objCmd.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
            objCmd.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
            objCmd.Parameters.Add("p_output", OracleType.Cursor).Direction = ParameterDirection.Output;


            if (Request.QueryString["chgId"] == null)
            {
                objCmd.Parameters["p_chg_id"].Value = OracleNumber.Null;
            }
            else
            {
                // int.Parse throws on a non-numeric value, and the catch below turns that into an
                // empty grid.
                objCmd.Parameters["p_chg_id"].Value = int.Parse(Request.QueryString["chgId"]);
            }


            if (ddlPages.SelectedIndex == 0 || ddlPages.SelectedIndex == -1)
            {
                objCmd.Parameters["p_page_id"].Value = OracleNumber.Null;
            }
            else
            {
                // SelectedValue is passed as a string into a Number parameter, so the provider
                // must convert it.
                objCmd.Parameters["p_page_id"].Value = ddlPages.SelectedValue;
            }
            if (ddlRequestType.SelectedIndex == 0 || ddlRequestType.SelectedIndex == -1)
            {
                objCmd.Parameters["p_chg_type"].Value = OracleNumber.Null;
            }
            else
            {
                objCmd.Parameters["p_chg_type"].Value = ddlRequestType.SelectedValue;
            }
            if (ddlStatus.SelectedIndex == 0 || ddlStatus.SelectedIndex == -1)
            {
                objCmd.Parameters["p_chg_status"].Value = OracleNumber.Null;
            }
            else
            {
                objCmd.Parameters["p_chg_status"].Value = ddlStatus.SelectedValue;
            }

            objCmd.Parameters["p_lang"].Value = "EN";
            objCmd.Parameters["p_current_uid"].Value = Session["uid"].ToString();


            OracleDataAdapter adap = new OracleDataAdapter(objCmd);
            DataSet ds = new DataSet();
            adap.Fill(ds);

            conn.Close();

            GridView1.DataSource = ds;
            GridView1.DataBind();
        }
        catch (Exception)
        {
            GridView1.DataSource = null;
            GridView1.DataBind();
        }
    }

    /// <summary>
    /// Binds the detail rows of one change to GridView2. Pass paging false when code must walk
    /// every row: GridView.Rows holds only the current page when paging is on, and btnApprove
    /// depends on this.
    /// </summary>
    private void getMakerCheckerDetails(int chgId, Boolean paging)
    {
        try
        {
            ViewState["count"] = null;
            String strConnString = Helper.dbConnection();

            OracleConnection conn = new OracleConnection(strConnString);

            conn.Open();

            OracleCommand objCmd = new OracleCommand();


            objCmd.Connection = conn;
            objCmd.CommandType = CommandType.StoredProcedure;
            objCmd.CommandText = "MAKER_CHECKER_EDITOR.Get_Maker_Checker_Detail";

            objCmd.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
            objCmd.Parameters.Add("p_chg_id", OracleType.Number).Direction = ParameterDirection.Input;
            objCmd.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;
            objCmd.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
            objCmd.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
            objCmd.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
            objCmd.Parameters.Add("p_output", OracleType.Cursor).Direction = ParameterDirection.Output;


            objCmd.Parameters["p_chg_id"].Value = chgId;

            objCmd.Parameters["p_lang"].Value = "EN";
            objCmd.Parameters["p_current_uid"].Value = Session["uid"].ToString();


            OracleDataAdapter adap = new OracleDataAdapter(objCmd);
            DataSet ds = new DataSet();
            adap.Fill(ds);

            conn.Close();

            // DataBind raises GridView2_RowDataBound for each row, which blanks "&nbsp;" cells
            // before any handler reads cell text.
            GridView2.DataSource = ds;
            GridView2.AllowPaging = paging;
            GridView2.DataBind();

            // The stored checker notes come from the first detail row. They replace the text box
            // only when they are not blank, so a user's typed notes can be overwritten here. With
            // zero rows, Rows[0] throws and the catch clears the grid.
            if (ds.Tables[0].Rows[0]["checker_notes"].ToString().Trim().Length > 0)
            {
                txtCheckerNotes.Text = ds.Tables[0].Rows[0]["checker_notes"].ToString();
            }
        }
        catch (Exception)
        {
            GridView2.DataSource = null;
            GridView2.DataBind();
        }

    }
    /// <summary>
    /// Calls the decline procedure for one detail row and returns true only when p_res_code comes
    /// back as "0". The procedure's message is always copied into error, even on success. Checker
    /// notes are read straight from txtCheckerNotes.
    /// </summary>
    private Boolean decline(int chgId, String tableName, String columnName,
                             String oldValue, String changedRecId, int chgType, ref string error)
    {
        String strConnString = Helper.dbConnection();

        OracleConnection conn = new OracleConnection(strConnString);

        conn.Open();

        OracleCommand objCmd = new OracleCommand();


        objCmd.Connection = conn;
        objCmd.CommandType = CommandType.StoredProcedure;
        objCmd.CommandText = "MAKER_CHECKER_EDITOR.decline_maker_checker";

        objCmd.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        objCmd.Parameters.Add("p_chg_id", OracleType.Number).Direction = ParameterDirection.Input;
        objCmd.Parameters.Add("p_table_name", OracleType.VarChar).Direction = ParameterDirection.Input;
        objCmd.Parameters.Add("p_column_name", OracleType.VarChar).Direction = ParameterDirection.Input;
        objCmd.Parameters.Add("p_old_value", OracleType.VarChar).Direction = ParameterDirection.Input;
        objCmd.Parameters.Add("p_changed_rec_id", OracleType.VarChar).Direction = ParameterDirection.Input;
        objCmd.Parameters.Add("p_chg_type", OracleType.Number).Direction = ParameterDirection.Input;
        objCmd.Parameters.Add("p_checker_notes", OracleType.VarChar).Direction = ParameterDirection.Input;
        objCmd.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;
        objCmd.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        objCmd.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        objCmd.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;

        objCmd.Parameters["p_chg_id"].Value = chgId;
        objCmd.Parameters["p_table_name"].Value = tableName;
        objCmd.Parameters["p_column_name"].Value = columnName;
        objCmd.Parameters["p_old_value"].Value = oldValue;
        objCmd.Parameters["p_changed_rec_id"].Value = changedRecId;
        objCmd.Parameters["p_chg_type"].Value = chgType;
        objCmd.Parameters["p_checker_notes"].Value = txtCheckerNotes.Text;
        objCmd.Parameters["p_lang"].Value = "EN";
        objCmd.Parameters["p_current_uid"].Value = Session["uid"].ToString();


        objCmd.ExecuteNonQuery();

        conn.Close();

        // If the output is DBNull, ToString gives an empty string, so the result counts as a
        // failure.
        String resCode = objCmd.Parameters["p_res_code"].Value.ToString();
        error = objCmd.Parameters["p_res_msg"].Value.ToString();

        if (resCode == "0")
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Same call shape as decline, except that it sends newValue and takes the notes from
    /// ViewState["checkerNotes"]. btnApprove saves the typed notes there before
    /// getMakerCheckerDetails can overwrite txtCheckerNotes with the stored ones. callers pass a
    /// single column and value, or comma-joined lists of columns and values built by btnApprove.
    /// </summary>
    private Boolean approve(int chgId, String tableName, String columnName,
           String newValue, String changedRecId, int chgType, ref string error)
    {
        String strConnString = Helper.dbConnection();

        OracleConnection conn = new OracleConnection(strConnString);

        conn.Open();

        OracleCommand objCmd = new OracleCommand();


        objCmd.Connection = conn;
        objCmd.CommandType = CommandType.StoredProcedure;
        objCmd.CommandText = "MAKER_CHECKER_EDITOR.approve_maker_checker";

        objCmd.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        objCmd.Parameters.Add("p_chg_id", OracleType.Number).Direction = ParameterDirection.Input;
        objCmd.Parameters.Add("p_table_name", OracleType.VarChar).Direction = ParameterDirection.Input;
        objCmd.Parameters.Add("p_column_name", OracleType.VarChar).Direction = ParameterDirection.Input;
        objCmd.Parameters.Add("p_new_value", OracleType.VarChar).Direction = ParameterDirection.Input;
        objCmd.Parameters.Add("p_changed_rec_id", OracleType.VarChar).Direction = ParameterDirection.Input;
        objCmd.Parameters.Add("p_chg_type", OracleType.Number).Direction = ParameterDirection.Input;
        objCmd.Parameters.Add("p_checker_notes", OracleType.VarChar).Direction = ParameterDirection.Input;
        objCmd.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;
        objCmd.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        objCmd.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        objCmd.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;

        objCmd.Parameters["p_chg_id"].Value = chgId;
        objCmd.Parameters["p_table_name"].Value = tableName;
        objCmd.Parameters["p_column_name"].Value = columnName;
        objCmd.Parameters["p_new_value"].Value = newValue;
        objCmd.Parameters["p_changed_rec_id"].Value = changedRecId;
        objCmd.Parameters["p_chg_type"].Value = chgType;
        objCmd.Parameters["p_checker_notes"].Value = ViewState["checkerNotes"];
        objCmd.Parameters["p_lang"].Value = "EN";
        objCmd.Parameters["p_current_uid"].Value = Session["uid"].ToString();


        objCmd.ExecuteNonQuery();

        conn.Close();

        String resCode = objCmd.Parameters["p_res_code"].Value.ToString();
        error = objCmd.Parameters["p_res_msg"].Value.ToString();

        if (resCode == "0")
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Handles the row button of the upper grid. It saves the change id for later postbacks
    /// (approve, cancel, detail paging), binds the details with paging on, and shows or hides the
    /// action buttons from the hidden status cell.
    /// </summary>
    protected void GridView1_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        if (e.CommandName.Equals("vd"))
        {
            txtCheckerNotes.Text = "";

            pnlControls.Visible = true;
            pnlDetails.Visible = true;

            // CommandArgument holds the index of the row on the current page, so DataKeys and Rows
            // are indexed with the same number.
            int rowIndex = int.Parse(e.CommandArgument.ToString());
            int chgID = int.Parse(GridView1.DataKeys[rowIndex].Value.ToString());

            ViewState["chgID"] = chgID;

            getMakerCheckerDetails(chgID, true);

            // The QueryString lookup ignores case, so this is the same key Page_Load tests. Opened
            // by id, the page shows the details but not the action panel.
            if (Request.QueryString["chgID"] != null)
            {
                pnlControls.Visible = false;
            }


            // Cell 10 is hidden by GridView1_RowCreated but still holds its text. Values 1 or 2
            // hide approve and both cancel buttons, and any other value shows them. A non-numeric
            // cell throws here.
            if (int.Parse(GridView1.Rows[rowIndex].Cells[10].Text) == 1 ||
                int.Parse(GridView1.Rows[rowIndex].Cells[10].Text) == 2)
            {
                btnApprove.Visible = false;
                btnCancel.Visible = false;
                btnCancel1.Visible = false;
            }
            else
            {
                btnApprove.Visible = true;
                btnCancel.Visible = true;
                btnCancel1.Visible = true;
            }
        }
    }

    /// <summary>
    /// Hides cells in the header and data rows alike so the columns stay aligned. The cells stay in
    /// the row, so their Text can still be read, as RowCommand does with cell 10.
    /// </summary>
    protected void GridView1_RowCreated(object sender, GridViewRowEventArgs e)
    {
        if ((e.Row.RowType == DataControlRowType.Header) || (e.Row.RowType == DataControlRowType.DataRow))
        {
            e.Row.Cells[0].Visible = false;
            e.Row.Cells[3].Visible = false;
            e.Row.Cells[8].Visible = false;
            e.Row.Cells[10].Visible = false;
        }
    }

    protected void GridView1_PageIndexChanged(object sender, EventArgs e)
    {
    }

    /// <summary>
    /// Sets the new page and then queries again with the current filter dropdowns, because the grid
    /// keeps no data source between requests.
    /// </summary>
    protected void GridView1_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        GridView1.PageIndex = e.NewPageIndex;
        getMakerChecker();

    }

    protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
    {
    }

    /// <summary>
    /// Queries again with whatever the filter dropdowns now hold.
    /// </summary>
    protected void Button1_Click(object sender, EventArgs e)
    {
        getMakerChecker();

    }
    /// <summary>
    /// Rebinds every detail row of the stored change with paging off, then walks GridView2.Rows.
    /// Rows whose status cell is non-zero are approved one by one, stopping at the first failure.
    /// When the last row read has status 0, values are gathered into comma-separated column and
    /// value lists. These are grouped by table under the names p, g and b for the "GL Setup" and
    /// "Add Bank" pages, and into one flat list for every page. After the loop, chgType picks which
    /// lists are sent in one approve call each.
    /// </summary>
    protected void btnApprove_Click(object sender, EventArgs e)
    {
        String error = "";
        Boolean bApprove = false;
        Boolean isVarchar = false;
        int chgId = 0;
        int chgType = 0;
        int chgStatus = 0;

        String pageName = "";
        String tableName = "";
        String columnName = "";
        String oldValue = "";
        String newValue = "";
        String changedRecId = "";

        String pTableName = "";
        String gTableName = "";
        String bTableName = "";

        String pChangedRecId = "";
        String gChangedRecId = "";
        String bChangedRecId = "";

        String pColumns = "";
        String pValues = "";

        String gColumns = "";
        String gValues = "";

        String bColumns = "";
        String bValues = "";

        String changedRecIds = "";
        String values = "";

        // Saved before getMakerCheckerDetails, which may replace txtCheckerNotes.Text with the
        // stored notes.
        ViewState["checkerNotes"] = txtCheckerNotes.Text;

        // Assumes ViewState["chgID"] was set by GridView1_RowCommand. Without it, the unboxing
        // cast throws.
        getMakerCheckerDetails((int)ViewState["chgID"], false);

        foreach (GridViewRow row in GridView2.Rows)
        {
            chgId = int.Parse(row.Cells[1].Text);
            chgType = int.Parse(row.Cells[2].Text);

            // The cell 3 text is replaced by cell 16 a few lines down, so the page-name checks
            // below compare against cell 16.
            pageName = row.Cells[3].Text;
            tableName = row.Cells[4].Text.Trim();
            columnName = row.Cells[5].Text.Trim();

            oldValue = row.Cells[7].Text.Trim();
            newValue = row.Cells[9].Text.Trim();
            changedRecId = row.Cells[10].Text;

            chgStatus = int.Parse(row.Cells[11].Text);

            pageName = row.Cells[16].Text;

            // An empty new value falls back to the old value (cell 7). Empty cells are already
            // blank here because GridView2_RowDataBound turned "&nbsp;" into an empty string.
            if (newValue.Length == 0)
            {
                newValue = oldValue;
            }

            // Makes one database call per detail row to decide whether the value must be quoted.
            isVarchar = CheckVarchar(tableName, columnName);

            // Gathers the column names from cell 5, not record ids. The final else branch passes
            // this list as the column argument.
            changedRecIds = changedRecIds + row.Cells[5].Text + ",";

            if (pageName.Equals("GL Setup"))
            {
                if (tableName == "gl_acct_table")
                {
                    pTableName = tableName;
                    pChangedRecId = changedRecId;

                    pColumns = pColumns + row.Cells[5].Text + ",";

                    if (isVarchar)
                    {
                        // Quotes text values and doubles embedded single quotes. For example,
                        // O'Neil becomes 'O''Neil', with a trailing comma that is trimmed later.
                        pValues = pValues + "'" + newValue.Replace("'", "''") + "',";
                    }
                    else
                    {
                        // This is reached only when both the new and old value cells were empty.
                        // The value then becomes the text of OracleNumber.Null, and that text is
                        // also what approve receives below for this row.
                        if (newValue == String.Empty)
                        {
                            newValue = OracleNumber.Null.ToString();
                        }

                        pValues = pValues + newValue + ",";
                    }
                }
                else
                {
                    gTableName = tableName;
                    gChangedRecId = changedRecId;

                    gColumns = gColumns + row.Cells[5].Text + ",";

                    if (isVarchar)
                    {
                        gValues = gValues + "'" + newValue.Replace("'", "''") + "',";
                    }
                    else
                    {
                        if (newValue == String.Empty)
                        {
                            newValue = OracleNumber.Null.ToString();
                        }

                        gValues = gValues + newValue + ",";
                    }
                }
            }
            // Not an else-if, so a row can pass both page checks only in the sense that each is
            // tested. In practice a row's single page name selects at most one of the grouped
            // blocks.
            if (pageName.Equals("Add Bank"))
            {
                if (tableName == "span")
                {
                    pTableName = tableName;
                    pChangedRecId = changedRecId;

                    pColumns = pColumns + row.Cells[5].Text + ",";

                    if (isVarchar)
                    {
                        pValues = pValues + "'" + newValue.Replace("'", "''") + "',";
                    }
                    else
                    {
                        if (newValue == String.Empty)
                        {
                            newValue = OracleNumber.Null.ToString();
                        }

                        pValues = pValues + newValue + ",";
                    }
                }
                else if (tableName == "lkp_bank_bin")
                {
                    gTableName = tableName;
                    gChangedRecId = changedRecId;

                    gColumns = gColumns + row.Cells[5].Text + ",";

                    if (isVarchar)
                    {
                        gValues = gValues + "'" + newValue.Replace("'", "''") + "',";
                    }
                    else
                    {
                        if (newValue == String.Empty)
                        {
                            newValue = OracleNumber.Null.ToString();
                        }

                        gValues = gValues + newValue + ",";
                    }
                }
                else
                {
                    bTableName = tableName;
                    bChangedRecId = changedRecId;

                    bColumns = bColumns + row.Cells[5].Text + ",";

                    if (isVarchar)
                    {
                        bValues = bValues + "'" + newValue.Replace("'", "''") + "',";
                    }
                    else
                    {
                        if (newValue == String.Empty)
                        {
                            newValue = OracleNumber.Null.ToString();
                        }

                        bValues = bValues + newValue + ",";
                    }
                }
            }

            // Every row, on any page, also adds to the flat values list. For a varchar NAME of
            // O'Neil and a numeric AMOUNT of 5, this gives "'O''Neil',5" after trimming.
            if (isVarchar)
            {
                values = values + "'" + newValue.Replace("'", "''") + "',";
            }
            else
            {
                if (newValue == String.Empty)
                {
                    newValue = OracleNumber.Null.ToString();
                }

                values = values + newValue + ",";
            }

            // Non-zero status rows are approved here one at a time. chgStatus is what approve
            // receives as its chgType argument.
            if (chgStatus != 0)
            {
                bApprove = approve(chgId, tableName, columnName, newValue, changedRecId, chgStatus, ref error);
                if (!bApprove)
                {
                    break;
                }
            }
        }

        // chgStatus and chgType hold the values from the last row read. The grouped path runs only
        // when that row's status is 0.
        if (chgStatus == 0)
        {
            pColumns = pColumns.TrimEnd(',');
            pValues = pValues.TrimEnd(',');
            gColumns = gColumns.TrimEnd(',');
            gValues = gValues.TrimEnd(',');
            bColumns = bColumns.TrimEnd(',');
            bValues = bValues.TrimEnd(',');
            changedRecIds = changedRecIds.TrimEnd(',');
            values = values.TrimEnd(',');

            // For chgType 14, two calls are made: the p lists, then the g lists. A
            // unique-constraint message ends the handler early with both panels hidden. Any other
            // failure is shown and the next call still runs.
            if (chgType == 14)
            {
                bApprove = approve(chgId, pTableName, pColumns, pValues, pChangedRecId, chgStatus, ref error);
                if (!bApprove)
                {
                    lblError.Text = error;

                    if (error.Contains("Exception - ORA-00001: unique constraint"))
                    {
                        lblError.Text = "Please note this record already exists";
                        pnlDetails.Visible = false;
                        pnlControls.Visible = false;
                        return;
                    }
                }
                bApprove = approve(chgId, gTableName, gColumns, gValues, gChangedRecId, chgStatus, ref error);
                if (!bApprove)
                {
                    lblError.Text = error;

                    if (error.Contains("Exception - ORA-00001: unique constraint"))
                    {
                        lblError.Text = "Please note this record already exists";
                        pnlDetails.Visible = false;
                        pnlControls.Visible = false;
                        return;
                    }
                }

            }
            else if (chgType == 1)
            {
                bApprove = approve(chgId, pTableName, pColumns, pValues, pChangedRecId, chgStatus, ref error);
                if (!bApprove)
                {
                    lblError.Text = error;

                    if (error.Contains("Exception - ORA-00001: unique constraint"))
                    {
                        lblError.Text = "Please note this record already exists";
                        pnlDetails.Visible = false;
                        pnlControls.Visible = false;
                        return;
                    }
                }

                bApprove = approve(chgId, gTableName, gColumns, gValues, gChangedRecId, chgStatus, ref error);
                if (!bApprove)
                {
                    lblError.Text = error;

                    if (error.Contains("Exception - ORA-00001: unique constraint"))
                    {
                        lblError.Text = "Please note this record already exists";
                        pnlDetails.Visible = false;
                        pnlControls.Visible = false;
                        return;
                    }
                }

                bApprove = approve(chgId, bTableName, bColumns, bValues, bChangedRecId, chgStatus, ref error);
                if (!bApprove)
                {
                    lblError.Text = error;

                    if (error.Contains("Exception - ORA-00001: unique constraint"))
                    {
                        lblError.Text = "Please note this record already exists";
                        pnlDetails.Visible = false;
                        pnlControls.Visible = false;
                        return;
                    }
                }
            }
            else
            {
                // Any other type sends the flat lists in one call, using the last row's table name
                // and record id.
                bApprove = approve(chgId, tableName, changedRecIds, values, changedRecId, chgStatus, ref error);
                if (!bApprove)
                {
                    lblError.Text = error;

                    if (error.Contains("Exception - ORA-00001: unique constraint"))
                    {
                        lblError.Text = "Please note this record already exists";
                        pnlDetails.Visible = false;
                        pnlControls.Visible = false;
                        return;
                    }
                }
            }
        }

        // bApprove reflects only the last approve call made. If no call ran (no rows, or a
        // non-zero status loop that never started), it stays false and the error text stays empty.
        if (bApprove)
        {
            lblError.Text = "Your request has been processed successfully";
        }
        else
        {
            lblError.Text = error;

            if (error.Contains("Exception - ORA-00001: unique constraint"))
            {
                lblError.Text = "Entered " + columnName + " exists";
            }
        }

        // Rebinds the details with paging back on, then hides both panels and refreshes the upper
        // grid so the new status shows.
        getMakerCheckerDetails(chgId, true);

        txtCheckerNotes.Text = "";

        pnlControls.Visible = false;
        pnlDetails.Visible = false;


        getMakerChecker();

    }

    /// <summary>
    /// Declines the detail rows GridView2 currently holds, one at a time, stopping at the first
    /// failure with its message. Each success sets "Request rejected". The columns read here differ
    /// from btnApprove: old value from cell 6, new value from cell 8, and the type from cell 11.
    /// </summary>
    protected void btnCancel_Click(object sender, EventArgs e)
    {
        String error = "";

        int chgId = 0;
        int chgType = 0;

        String tableName = "";
        String columnName = "";
        String oldValue = "";

        String newValue = "";

        String changedRecId = "";

        Boolean bDecline = false;

        foreach (GridViewRow row in GridView2.Rows)
        {

            chgId = int.Parse(row.Cells[1].Text.Trim());
            tableName = row.Cells[4].Text.Trim();
            columnName = row.Cells[5].Text.Trim();
            oldValue = row.Cells[6].Text.Trim();
            newValue = row.Cells[8].Text.Trim();

            // An empty new value falls back to the old value, and the result is what decline
            // receives as oldValue.
            if (newValue.Length == 0)
            {
                newValue = oldValue;
            }

            changedRecId = row.Cells[10].Text;

            chgType = int.Parse(row.Cells[11].Text);

            bDecline = decline(chgId, tableName, columnName, newValue, changedRecId, chgType, ref error);
            if (bDecline)
            {
                lblError.Text = "Request rejected";
            }
            else
            {
                lblError.Text = error;
                break;
            }

            // Rebinds the details after each successful decline, using that row's change id.
            getMakerCheckerDetails(chgId, true);
        }

        txtCheckerNotes.Text = "";

        pnlControls.Visible = false;
        pnlDetails.Visible = false;

        getMakerChecker();
    }
    /// <summary>
    /// Hides the id, type, page, new-value, status, access and page-name columns. Their cells stay
    /// in each row, so btnApprove, btnCancel and GridView2_RowCommand can still read them.
    /// </summary>
    protected void GridView2_RowCreated(object sender, GridViewRowEventArgs e)
    {
        if ((e.Row.RowType == DataControlRowType.Header) || (e.Row.RowType == DataControlRowType.DataRow))
        {
            e.Row.Cells[0].Visible = false;
            e.Row.Cells[2].Visible = false;
            e.Row.Cells[3].Visible = false;
            e.Row.Cells[8].Visible = false;
            e.Row.Cells[9].Visible = false;
            e.Row.Cells[11].Visible = false;
            e.Row.Cells[13].Visible = false;
            e.Row.Cells[16].Visible = false;
        }
    }

    /// <summary>
    /// Only hides the panels. No database call is made and the saved ViewState id stays as it was.
    /// </summary>
    protected void btnCancel1_Click(object sender, EventArgs e)
    {
        pnlControls.Visible = false;
        pnlDetails.Visible = false;
    }

    /// <summary>
    /// Opens the page named in cell 3 in a new browser window. It puts the changed record id from
    /// cell 10 in Session["eventID"] for that page to read. The page is the part after the first
    /// '/'. For example, "Setup/Bank.aspx" opens "Bank.aspx". A value without '/' throws an
    /// IndexOutOfRangeException at splitPage[1].
    /// </summary>
    protected void GridView2_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        if (e.CommandName.Contains("vd"))
        {
            Session["eventID"] = null;

            int rowIndex = int.Parse(e.CommandArgument.ToString());
            String pageName = GridView2.Rows[rowIndex].Cells[3].Text;
            String[] splitPage = pageName.Split('/');

            pageName = splitPage[1];

            Session["eventID"] = GridView2.Rows[rowIndex].Cells[10].Text;

            // RegisterStartupScript with addScriptTags false expects the script tags to be in the
            // string, so they are written here.
            String str_script = "<script language='javascript'>window.open('" + pageName + "');</script>";
            ClientScript.RegisterStartupScript(this.GetType(), "", str_script, false);
        }
    }

    /// <summary>
    /// Turns cells that GridView rendered as "&amp;nbsp;" into empty strings, so later Trim and
    /// Length checks on cell text see blanks as empty. It then sets whether the row's action cell
    /// (15) is enabled.
    /// </summary>
    protected void GridView2_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                if (e.Row.Cells[i].Text.Length == 0 || e.Row.Cells[i].Text.Equals("&nbsp;") || e.Row.Cells[i].Text.Equals("") || e.Row.Cells[i].Text.Equals(String.Empty))
                {
                    e.Row.Cells[i].Text = String.Empty;
                }
            }

            // Both cells must hold integers. A cell blanked by the loop above makes int.Parse
            // throw.
            int chgStatus = int.Parse(e.Row.Cells[11].Text);

            int thirdPartyAccess = int.Parse(e.Row.Cells[13].Text);

            if (chgStatus == 0 || chgStatus == 1)
            {
                e.Row.Cells[15].Enabled = false;
            }
            else
            {
                e.Row.Cells[15].Enabled = true;
            }

            // This check sets Enabled in both branches and runs after the status check, so cell 13
            // alone decides the final state of cell 15. 0 enables it and anything else disables
            // it.
            if (thirdPartyAccess == 0)
            {
                e.Row.Cells[15].Enabled = true;
            }
            else
            {
                e.Row.Cells[15].Enabled = false;
            }


        }
    }
    protected void btnClose_Click(object sender, EventArgs e)
    {
    }



    /// <summary>
    /// Rebinds the details for the id saved by GridView1_RowCommand, with paging on, so the grid
    /// shows the new page.
    /// </summary>
    protected void GridView2_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {

        GridView2.PageIndex = e.NewPageIndex;
        getMakerCheckerDetails((int)ViewState["chgID"], true);
    }
}
