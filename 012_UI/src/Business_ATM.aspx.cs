/*
 * Lets a user search, page through, add, edit and delete ATM records, and each action calls an
 * Oracle stored procedure over a new connection. On the first request, the branch and type lookups
 * fill both the search filter lists and the edit form lists. A search reads the filters and calls
 * loadResult for page 1, which also rebuilds the page selector; other pages go through ddlPages
 * with the filters currently on the form. A grid row command either copies a row into the edit
 * form, storing mode "u" and the row key in ViewState, or deletes the row at once. btnAdd_Click
 * sets mode "a", and btnSave_Click acts on the stored mode before refreshing the search.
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

public partial class Business_ATM : System.Web.UI.Page
{
    /// <summary>
    /// Lookups are bound only on the first request, because rebinding the lists on every postback
    /// would reset the items the user has selected.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            loadBranches();
            loadATMTypes();
        }
    }
    /// <summary>
    /// Calls LOOKUP_GETTER.Get_Branches and binds the same rows to the search list ddlChannels and
    /// the edit list DropDownList1. Only ddlChannels gets a placeholder at index 0, so search code
    /// treats index 0 as "no branch filter", while the edit list starts on the first real branch.
    /// </summary>
    private void loadBranches()
    {
        string cnString = Helper.dbConnection();
        OracleConnection cn = new OracleConnection(cnString);
        cn.Open();
        OracleCommand cmd = new OracleCommand();
        cmd.Connection = cn;
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "LOOKUP_GETTER.Get_Branches";

        cmd.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;
        // The ref cursor output parameter is what the OracleDataAdapter reads rows from; the
        // command has no SELECT text of its own.
        cmd.Parameters.Add("p_branches", OracleType.Cursor).Direction = ParameterDirection.Output;

        cmd.Parameters["p_lang"].Value = "EN";

        OracleDataAdapter da = new OracleDataAdapter(cmd);
        DataSet ds = new DataSet();
        da.Fill(ds);

        ddlChannels.DataSource = ds;
        ddlChannels.DataBind();

        DropDownList1.DataSource = ds;
        DropDownList1.DataBind();

        // The placeholder is inserted after DataBind so the binding does not discard it. It shifts
        // every branch down by one, which is why getATMS tests SelectedIndex > 0.
        ddlChannels.Items.Insert(0, "------ Branches ------");

        cn.Close();
    }
    /// <summary>
    /// Follows the same pattern as loadBranches for ATM types: ddlType is the search list and gets
    /// a placeholder, while DropDownList3 is the edit form list and gets none.
    /// </summary>
    private void loadATMTypes()
    {
        string cnString = Helper.dbConnection();
        OracleConnection cn = new OracleConnection(cnString);
        cn.Open();
        OracleCommand cmd = new OracleCommand();
        cmd.Connection = cn;
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "LOOKUP_GETTER.Get_ATM_Types";

        cmd.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_types", OracleType.Cursor).Direction = ParameterDirection.Output;

        cmd.Parameters["p_lang"].Value = "EN";

        OracleDataAdapter da = new OracleDataAdapter(cmd);
        DataSet ds = new DataSet();
        da.Fill(ds);

        ddlType.DataSource = ds;
        ddlType.DataBind();

        DropDownList3.DataSource = ds;
        DropDownList3.DataBind();

        ddlType.Items.Insert(0, "------ Types ------");

        cn.Close();
    }
    /// <summary>
    /// Runs ATM_INFO_EDITOR.Get_ATM_Info for one page of results and binds it to GridView1. When
    /// the page number is 1, it also rebuilds ddlPages from the page count the procedure returns.
    /// </summary>
    private void loadResult(string branchID, string terminalID, string type, int pageSize, int pageNumber)
    {
        string cnString = Helper.dbConnection();
        OracleConnection cn = new OracleConnection(cnString);
        cn.Open();

        OracleCommand cmd = new OracleCommand();
        cmd.Connection = cn;
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "ATM_INFO_EDITOR.Get_ATM_Info";

        cmd.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_branch_code", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_atm_number", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_atm_type", OracleType.VarChar).Direction = ParameterDirection.Input;

        cmd.Parameters.Add("p_page_size", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_page_num", OracleType.Number).Direction = ParameterDirection.Input;

        cmd.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;

        // The procedure also returns a result code, type and message, but this method reads only
        // p_total_pages. The VarChar outputs are given a size of 250 as the buffer for the
        // returned text.
        cmd.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_output", OracleType.Cursor).Direction = ParameterDirection.Output;

        cmd.Parameters.Add("p_total_pages", OracleType.Number).Direction = ParameterDirection.Output;

        // An empty filter is sent as OracleString.Null, not as an empty string. For example, with
        // no branch chosen and terminal "1234", p_branch_code is NULL and p_atm_number is '1234'.
        if (branchID.Length != 0)
        {
            cmd.Parameters["p_branch_code"].Value = branchID;
        }
        else
        {
            cmd.Parameters["p_branch_code"].Value = OracleString.Null;
        }

        if (terminalID.Length != 0)
        {
            cmd.Parameters["p_atm_number"].Value = terminalID;
        }
        else
        {
            cmd.Parameters["p_atm_number"].Value = OracleString.Null;
        }

        if (type.Length != 0)
        {
            cmd.Parameters["p_atm_type"].Value = type;
        }
        else
        {
            cmd.Parameters["p_atm_type"].Value = OracleString.Null;
        }

        cmd.Parameters["p_page_size"].Value = pageSize;
        cmd.Parameters["p_page_num"].Value = pageNumber;

        cmd.Parameters["p_lang"].Value = "EN";
        // Session["uid"] must be set before this runs; a missing value makes ToString throw.
        cmd.Parameters["p_current_uid"].Value = Session["uid"].ToString();




        OracleDataAdapter da = new OracleDataAdapter(cmd);
        DataSet ds = new DataSet();
        // Fill executes the procedure, and output parameters such as p_total_pages hold their
        // values only after this call, which is why the page count is read afterwards.
        da.Fill(ds);

        int totalPages = int.Parse(cmd.Parameters["p_total_pages"].Value.ToString());

        cn.Close();
        GridView1.DataSource = ds;
        GridView1.DataBind();

        // ddlPages is rebuilt only for page 1, which is a new search; for other pages it keeps its
        // entries and the user's selection. For example, totalPages = 3 yields items "1", "2",
        // "3", and totalPages = 0 leaves the list empty.
        if (pageNumber == 1)
        {
            ddlPages.Items.Clear();
            for (int i = 1; i <= totalPages; i++)
            {
                ddlPages.Items.Add(i.ToString());
            }
        }
    }
    protected void Button1_Click(object sender, EventArgs e)
    {
        getATMS();
    }
    /// <summary>
    /// Collects the search filters from the form, switches to the results view and loads page 1. A
    /// placeholder selection (index 0) becomes an empty string and so a NULL filter in loadResult.
    /// The terminal text is passed as typed, so an empty box means no terminal filter. Saves and
    /// deletes also call this method to refresh the grid.
    /// </summary>
    private void getATMS()
    {
        string branchID = "";
        string terminalID = "";
        string type = "";
        


        if(ddlChannels.SelectedIndex>0){
            branchID = ddlChannels.SelectedValue;
        }
        terminalID = txtATMnumber.Text;

        if (ddlType.SelectedIndex > 0)
        {
            type = ddlType.SelectedValue;
        }

        // Showing the results hides the edit panel that btnAdd_Click and the Edit row command
        // open, and re-enables the grid they disable.
        pnlResult.Visible = true;
        pnlControls.Visible = false;
        pnlResult.Enabled = true;
        loadResult(branchID, terminalID, type,Helper.gridSize(),1);



    }
    /// <summary>
    /// Reads the filters again from the current form controls, not from the last search, and loads
    /// the chosen page. loadResult leaves ddlPages as it is unless page 1 is chosen.
    /// </summary>
    protected void ddlPages_SelectedIndexChanged(object sender, EventArgs e)
    {
        string branchID = "";
        string terminalID = "";
        string type = "";



        if (ddlChannels.SelectedIndex > 0)
        {
            branchID = ddlChannels.SelectedValue;
        }
        terminalID = txtATMnumber.Text;

        if (ddlType.SelectedIndex > 0)
        {
            type = ddlType.SelectedValue;
        }

        loadResult(branchID, terminalID, type, Helper.gridSize(), int.Parse(ddlPages.SelectedValue));
    }
    /// <summary>
    /// Opens the edit panel in add mode. The terminal ID box becomes editable, the results panel is
    /// disabled while editing, and ViewState["mode"] = "a" tells btnSave_Click to call addATM.
    /// DropDownList1 has no placeholder, so index 0 preselects the first real branch; DropDownList3
    /// keeps its current selection.
    /// </summary>
    protected void btnAdd_Click(object sender, EventArgs e)
    {
        DropDownList1.Enabled = true;
        DropDownList3.Enabled = true;
        txtTerminalID.Enabled = true;
        pnlControls.Visible = true;
        pnlResult.Enabled = false;
        this.ViewState["mode"] = "a";

        DropDownList1.SelectedIndex = 0;

        TextBox1.Text = "";
        TextBox2.Text = "";
        TextBox3.Text = "";
        TextBox4.Text = "";
        TextBox5.Text = "";
        TextBox6.Text = "";
    }
    /// <summary>
    /// Handles the grid's "e" (edit) and "d" (delete) commands. CommandArgument holds the row
    /// index, and DataKeys supplies the row's key, which the update and delete procedures later
    /// receive as p_atm_number.
    /// </summary>
    protected void GridView1_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        if (e.CommandName.Equals("e"))
        {
            // Get RowIndex
            int index = int.Parse(e.CommandArgument.ToString());

            string rowID = GridView1.DataKeys[index].Value.ToString();

            // Cells are read by position, so these indexes must match the column order and the
            // hidden positions in GridView1_RowCreated. Cell 0 is the branch, 2 the ATM number, 3
            // the type, 5 to 10 the six accounts, and 11 and 12 the creator and creation date.
            string atmID = GridView1.Rows[index].Cells[2].Text.ToString();
            string branchCode = GridView1.Rows[index].Cells[0].Text.ToString();
            string type = GridView1.Rows[index].Cells[3].Text.ToString();

            string overageAcct = GridView1.Rows[index].Cells[5].Text.ToString();
            string shortageAcct = GridView1.Rows[index].Cells[6].Text.ToString();
            string cashAcct = GridView1.Rows[index].Cells[7].Text.ToString();

            string overageDepAcct = GridView1.Rows[index].Cells[8].Text.ToString();
            string shortageDepAcct = GridView1.Rows[index].Cells[9].Text.ToString();
            string cashDepAcct = GridView1.Rows[index].Cells[10].Text.ToString();

            string crby = GridView1.Rows[index].Cells[11].Text.ToString();
            string crdate = GridView1.Rows[index].Cells[12].Text.ToString();

            // Setting SelectedValue to a value that is not in the list throws, so the branch and
            // type shown in the row must exist among the lookups loaded on the first request.
            DropDownList1.SelectedValue = branchCode;
            txtTerminalID.Text = atmID;
            // The terminal ID is locked in edit mode; updateATM sends the stored row key, not this
            // box.
            txtTerminalID.Enabled = false;
            DropDownList3.SelectedValue = type;

            // A bound field with no value renders as "&nbsp;", so that text is mapped back to an
            // empty box; without this, saving would send the literal entity as an account value.
            if (!overageAcct.Equals("&nbsp;"))
            {
                TextBox1.Text = overageAcct;
            }
            else
            {
                TextBox1.Text = "";
            }

            if (!shortageAcct.Equals("&nbsp;"))
            {
                TextBox2.Text = shortageAcct;
            }
            else
            {
                TextBox2.Text = "";
            }

            if (!cashAcct.Equals("&nbsp;"))
            {
                TextBox3.Text = cashAcct;
            }
            else
            {
                TextBox3.Text = "";
            }

            if (!overageDepAcct.Equals("&nbsp;"))
            {
                TextBox4.Text = overageDepAcct;
            }
            else
            {
                TextBox4.Text = "";
            }

            if (!shortageDepAcct.Equals("&nbsp;"))
            {
                TextBox5.Text = shortageDepAcct;
            }
            else
            {
                TextBox5.Text = "";
            }

            if (!cashDepAcct.Equals("&nbsp;"))
            {
                TextBox6.Text = cashDepAcct;
            }
            else
            {
                TextBox6.Text = "";
            }

            if (!crby.Equals("&nbsp;"))
            {
                lblUser.Text = crby;
            }
            else
            {
                lblUser.Text = "";
            }

            if (!crdate.Equals("&nbsp;"))
            {
                lblDate.Text = crdate;
            }
            else
            {
                lblDate.Text = "";
            }

            pnlControls.Visible = true;
            pnlResult.Enabled = false;
            // The mode and row key are kept in ViewState across the postback until btnSave_Click
            // clears them.
            this.ViewState["mode"] = "u";
            this.ViewState["rowid"] = rowID;

        }
        else if (e.CommandName.Equals("d"))
        {
            // Get RowIndex
            int index = int.Parse(e.CommandArgument.ToString());


            string rowID = GridView1.DataKeys[index].Value.ToString();

            string error = "";

            // deleteATM reports success through p_res_code; on failure, the procedure's message is
            // shown. getATMS then reloads page 1 and closes any open edit panel.
            bool result = deleteATM(rowID, ref error);
            if(result)
            {
                lblError.Text = "ATM deleted";
            }
            else
            {
                lblError.Text = error;
            }
            getATMS();

        }
    }
    /// <summary>
    /// Closes the editor without saving. The ViewState mode and rowid are left as they are, and the
    /// next Add or Edit overwrites them.
    /// </summary>
    protected void btnCancel_Click(object sender, EventArgs e)
    {
        pnlControls.Visible = false;
        pnlResult.Enabled = true;
    }
    /// <summary>
    /// Acts on the mode set by btnAdd_Click ("a") or by the Edit row command ("u"). Any exception,
    /// such as a missing mode in ViewState or a database error, shows the generic message and skips
    /// the refresh and reset steps below, so the editor stays open.
    /// </summary>
    protected void btnSave_Click(object sender, EventArgs e)
    {
        try
        {
            string mode = this.ViewState["mode"].ToString();
            string error = "";
            if (mode.Equals("a"))
            {
                bool result = addATM(ref error);
                if (result)
                {
                    lblError.Text = "ATM data Saved";
                }
                else
                {
                    lblError.Text = error;
                }
            }


            else if (mode.Equals("u"))
            {

                string rowID = this.ViewState["rowid"].ToString();
                bool result = updateATM(rowID, ref error);
                if (result)
                {
                    lblError.Text = "ATM data Saved";
                }
                else
                {
                    lblError.Text = error;
                }
            }
            // The refresh runs after a completed call whether or not the procedure reported
            // success. Clearing the mode afterwards means a second Save without a new Add or Edit
            // throws on ToString and ends in the catch.
            getATMS();
            this.ViewState["mode"] = null;
            this.ViewState["rowid"] = null;
            pnlControls.Visible = false;
            pnlResult.Enabled = true;
        }
        catch (Exception)
        {
            lblError.Text = "ATM data not saved";

        }

    }
    /// <summary>
    /// Inserts an ATM from the edit form through ATM_INFO_EDITOR.Add_ATM. It returns true only when
    /// p_res_code is "0", and error receives p_res_msg in every completed call, including a
    /// successful one.
    /// </summary>
    private bool addATM(ref string error)
    {
        string cnString = Helper.dbConnection();
        OracleConnection cn = new OracleConnection(cnString);
        cn.Open();

        OracleCommand cmd = new OracleCommand();
        cmd.Connection = cn;
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "ATM_INFO_EDITOR.Add_ATM";

        cmd.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_branch_code", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_terminal_id", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_atm_number", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_atm_type", OracleType.VarChar).Direction = ParameterDirection.Input;

        cmd.Parameters.Add("p_overage_acct", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_shortage_acct", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_cash_acct", OracleType.VarChar).Direction = ParameterDirection.Input;

        cmd.Parameters.Add("p_overage_dep_acct", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_shortage_dep_acct", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_cash_dep_acct", OracleType.VarChar).Direction = ParameterDirection.Input;

        cmd.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;

        cmd.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;

        cmd.Parameters["p_branch_code"].Value = DropDownList1.SelectedValue;
        cmd.Parameters["p_terminal_id"].Value = txtTerminalID.Text;
        // The ATM number is the last four characters of the terminal ID; for example, "00051234"
        // gives "1234". A terminal ID shorter than four characters makes Substring throw, and
        // btnSave_Click catches that.
        cmd.Parameters["p_atm_number"].Value = txtTerminalID.Text.Substring(txtTerminalID.Text.Length - 4);
        cmd.Parameters["p_atm_type"].Value = DropDownList3.SelectedValue;

        cmd.Parameters["p_overage_acct"].Value = TextBox1.Text;
        cmd.Parameters["p_shortage_acct"].Value = TextBox2.Text;
        cmd.Parameters["p_cash_acct"].Value = TextBox3.Text;

        cmd.Parameters["p_overage_dep_acct"].Value = TextBox4.Text;
        cmd.Parameters["p_shortage_dep_acct"].Value = TextBox5.Text;
        cmd.Parameters["p_cash_dep_acct"].Value = TextBox6.Text;

        cmd.Parameters["p_lang"].Value = "EN";
        cmd.Parameters["p_current_uid"].Value = Session["uid"].ToString();

        // Output parameters are read after the connection is closed, because their values stay on
        // the parameter objects.
        cmd.ExecuteNonQuery();
        cn.Close();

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
    /// Updates through ATM_INFO_EDITOR.update_atm_info, using the grid row key from ViewState as
    /// p_atm_number; the terminal ID box is not sent. Result handling is the same as in addATM.
    /// </summary>
    private bool updateATM(string rowID, ref string error)
    {
        string cnString = Helper.dbConnection();
        OracleConnection cn = new OracleConnection(cnString);
        cn.Open();

        OracleCommand cmd = new OracleCommand();
        cmd.Connection = cn;
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "ATM_INFO_EDITOR.update_atm_info";

        cmd.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_atm_number", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_branch_code", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_atm_type", OracleType.VarChar).Direction = ParameterDirection.Input;

        cmd.Parameters.Add("p_overage_acct", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_shortage_acct", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_cash_acct", OracleType.VarChar).Direction = ParameterDirection.Input;

        cmd.Parameters.Add("p_overage_dep_acct", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_shortage_dep_acct", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_cash_dep_acct", OracleType.VarChar).Direction = ParameterDirection.Input;

        cmd.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;

        cmd.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;

        cmd.Parameters["p_atm_number"].Value = rowID;
        cmd.Parameters["p_branch_code"].Value = DropDownList1.SelectedValue;
        cmd.Parameters["p_atm_type"].Value = DropDownList3.SelectedValue;

        cmd.Parameters["p_overage_acct"].Value = TextBox1.Text;
        cmd.Parameters["p_shortage_acct"].Value = TextBox2.Text;
        cmd.Parameters["p_cash_acct"].Value = TextBox3.Text;

        cmd.Parameters["p_overage_dep_acct"].Value = TextBox4.Text;
        cmd.Parameters["p_shortage_dep_acct"].Value = TextBox5.Text;
        cmd.Parameters["p_cash_dep_acct"].Value = TextBox6.Text;

        cmd.Parameters["p_lang"].Value = "EN";
        cmd.Parameters["p_current_uid"].Value = Session["uid"].ToString();

        cmd.ExecuteNonQuery();
        cn.Close();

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
    /// Deletes through ATM_INFO_EDITOR.Delete_ATM, passing the grid row key as p_atm_number. It
    /// returns true only when p_res_code is "0", and error receives p_res_msg.
    /// </summary>
    private bool deleteATM(string atmID, ref string error)
    {
        string cnString = Helper.dbConnection();
        OracleConnection cn = new OracleConnection(cnString);
        cn.Open();

        OracleCommand cmd = new OracleCommand();
        cmd.Connection = cn;
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "ATM_INFO_EDITOR.Delete_ATM";

        cmd.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_atm_number", OracleType.VarChar).Direction = ParameterDirection.Input;
        

        cmd.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;

        cmd.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;

        cmd.Parameters["p_atm_number"].Value = atmID;
        

        cmd.Parameters["p_lang"].Value = "EN";
        cmd.Parameters["p_current_uid"].Value = Session["uid"].ToString();

        cmd.ExecuteNonQuery();
        cn.Close();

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
    /// Hides the type, account, creator and date columns in header and data rows so the grid shows
    /// only the remaining columns. The Edit command reads these same positions, so changing the
    /// column layout means changing both methods.
    /// </summary>
    protected void GridView1_RowCreated(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.Header || e.Row.RowType == DataControlRowType.DataRow)
        {
            e.Row.Cells[3].Visible = false;

            e.Row.Cells[5].Visible = false;
            e.Row.Cells[6].Visible = false;
            e.Row.Cells[7].Visible = false;

            e.Row.Cells[8].Visible = false;
            e.Row.Cells[9].Visible = false;
            e.Row.Cells[10].Visible = false;

            e.Row.Cells[11].Visible = false;
            e.Row.Cells[12].Visible = false;

        }
    }
}
