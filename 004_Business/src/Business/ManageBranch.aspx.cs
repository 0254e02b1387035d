/*
 * Lists, adds, edits and deletes branch records by calling stored procedures in the Oracle package
 * BRANCH_INFO_EDITOR. A search through Button1 loads page 1 with getBranch, which also rebuilds
 * the ddlPages list. Later reloads use the page chosen in that list. The editing mode is kept in
 * ViewState across postbacks: "a" is set by btnAdd, and "u" is set by the grid's update command
 * along with the branch code. btnSave reads that mode to pick addBranch or updateBranch. The add,
 * update and delete helpers share one pattern: run the procedure, read p_res_code and p_res_msg,
 * and treat "0" as success.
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

public partial class Business_ManageBranch : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
       
        
        if (!IsPostBack)
        {
            pnlControls.Visible = false;
            pnlGrid.Visible = false;
           
            
        }

    }
    /// <summary>
    /// A new search always asks for page 1, so getBranch rebuilds the page list from the new total.
    /// </summary>
    protected void Button1_Click(object sender, EventArgs e)
    {
        lblError.Text = "";
        pnlGrid.Visible = true;
        pnlControls.Visible = false;
        getBranch(Helper.gridSize(), 1);
    }

    /// <summary>
    /// Only the index is stored and the grid is not rebound here; the page of rows shown comes from
    /// getBranch's server-side paging through ddlPages.
    /// </summary>
    protected void GridView1_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        GridView1.PageIndex = e.NewPageIndex;
    }
    protected void GridView1_RowCommand(object sender, GridViewCommandEventArgs e)
    {

        // CommandArgument is the row's index within the rows now rendered, so it indexes DataKeys
        // and Rows for the current page only.
        if (e.CommandName.Equals("d"))
        {
            int selectedRowIndex = Int32.Parse(e.CommandArgument.ToString());
            string branchCode = GridView1.DataKeys[selectedRowIndex].Value.ToString();
            string error = "";
            bool success = false;
            success = deleteBranch(branchCode, ref error);

            if (success)
            {
                lblError.ForeColor = System.Drawing.Color.DarkGreen;
                lblError.Text = "Branch Deleted";
            }
            else
            {
                // On failure the procedure's p_res_msg text is shown, and the label keeps whatever
                // colour it already had.
                lblError.Text = error;
            }

            // The current page is reloaded so the deleted row drops out; unless that page is 1,
            // the page list is kept as it is.
            getBranch(Helper.gridSize(), Int32.Parse(ddlPages.SelectedValue));
        }
        // The mode and key go into ViewState because btnSave runs on a later postback. The search
        // panel is hidden and the grid disabled so that no other row can be picked mid-edit.
        if (e.CommandName.Equals("u"))
        {
            int selectedRowIndex = Int32.Parse(e.CommandArgument.ToString());
            string branchCode = GridView1.DataKeys[selectedRowIndex].Value.ToString();

            ViewState["mode"] = "u";
            pnlControls.Visible = true;
            pnlSearch.Visible = false;
            pnlGrid.Enabled = false;
            ViewState["branchCode"] = branchCode;


            // Bound cells hold HTML-encoded text, and an empty value renders as "&nbsp;", so the
            // entity is stripped before decoding. For example, "A&amp;B" becomes "A&B".
            txtBranchCode1.Text = HttpUtility.HtmlDecode(GridView1.Rows[selectedRowIndex].Cells[0].Text.Replace("&nbsp;", ""));
            txtEnBranch.Text = HttpUtility.HtmlDecode(GridView1.Rows[selectedRowIndex].Cells[1].Text.Replace("&nbsp;", ""));
          
            if (GridView1.Rows[selectedRowIndex].Cells[2].Text == "&nbsp;")
            {
                txtARBranch.Text = "";
            }
            else
            {
                txtARBranch.Text = HttpUtility.HtmlDecode(GridView1.Rows[selectedRowIndex].Cells[2].Text.Replace("&nbsp;", ""));
            }
           
          
            // The code box is read-only in update mode; updateBranch takes the code from
            // ViewState, not from this box.
            txtBranchCode1.ReadOnly = true;
            
        }

    }
    protected void GridView1_RowCreated(object sender, GridViewRowEventArgs e)
    {
        switch (e.Row.RowType)
        {
            case DataControlRowType.DataRow:
                {
                    break;
                }
        }
    }
    /// <summary>
    /// Calls get_branch_info with an optional code filter, the language "EN", and the page size and
    /// number. The returned cursor is filled into a DataSet for the grid, and p_total_pages sizes
    /// the page list.
    /// </summary>
    private void getBranch(int pageSize, int pageNumber)
    {
        OracleConnection con = null;
        try
        {
            string connectionString = Helper.dbConnection();
            con = new OracleConnection(connectionString);
            con.Open();

            OracleCommand cmd = new OracleCommand();
            cmd.Connection = con;

            cmd.CommandType = CommandType.StoredProcedure;
            cmd.CommandText = "BRANCH_INFO_EDITOR.get_branch_info";
            cmd.Parameters.Add("p_branch_code", OracleType.VarChar).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("p_page_size", OracleType.Number).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("p_page_num", OracleType.Number).Direction = ParameterDirection.Input;
            
            cmd.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
            cmd.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
            cmd.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
            cmd.Parameters.Add("p_total_pages", OracleType.Number).Direction = ParameterDirection.Output;
            cmd.Parameters.Add("p_output", OracleType.Cursor).Direction = ParameterDirection.Output;


            // An empty box sends a database null. Text made only of spaces has a nonzero length,
            // so it is sent as a trimmed empty string instead.
            if (txtBranchCode.Text.Length != 0)
            {
                cmd.Parameters["p_branch_code"].Value = txtBranchCode.Text.Trim();
            }
            else
            {
                cmd.Parameters["p_branch_code"].Value = OracleString.Null;
            }
          
            cmd.Parameters["p_lang"].Value = "EN";
            cmd.Parameters["p_page_size"].Value = pageSize;
            cmd.Parameters["p_page_num"].Value = pageNumber;

            OracleDataAdapter adp = new OracleDataAdapter(cmd);
            DataSet ds = new DataSet();
            adp.Fill(ds);
            // Output parameters hold values only after the command has run, so the total is read
            // after Fill.
            int totalPages = Int32.Parse(cmd.Parameters["p_total_pages"].Value.ToString());
            con.Close();
            GridView1.DataSource = ds;
            GridView1.DataBind();
            // The page list is rebuilt only for page 1, so moving between pages keeps the user's
            // selection. A total of 3 yields items "1", "2" and "3"; a total of 0 leaves the list
            // empty.
            if (pageNumber == 1)
            {
                ddlPages.Items.Clear();
                for (int i = 1; i <= totalPages; i++)
                {
                    ddlPages.Items.Add(i.ToString());
                }
            }
        }
        catch (Exception ex)
        {

            // The message is compared exactly, trailing newline included. For this one error the
            // grid is cleared instead of showing the text.
            if (ex.Message.Equals("ORA-24338: statement handle not executed\n"))
            {
                GridView1.DataSource = null;
                GridView1.DataBind();
            }
            else
            {
                lblError.Text = ex.Message;
            }
        }
        finally
        {
            // This covers paths where an exception skipped the earlier Close. Closing a connection
            // that is already closed has no effect in ADO.NET.
            if (con != null)
            {
                con.Close();
            }
        }
    }
    protected void ddlPages_SelectedIndexChanged(object sender, EventArgs e)
    {
        getBranch(Helper.gridSize(), Int32.Parse(ddlPages.SelectedValue));
    }
    /// <summary>
    /// Returns true only when p_res_code comes back as "0". The procedure's p_res_msg is passed
    /// back through error in both cases. Exceptions from opening or executing are not caught here
    /// and reach the caller.
    /// </summary>
    private bool deleteBranch(string branchCode, ref string error)
    {
        string connectionString = Helper.dbConnection();
        OracleConnection con = new OracleConnection(connectionString);
        OracleCommand cmd = new OracleCommand();
        cmd.Connection = con;

        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "BRANCH_INFO_EDITOR.delete_branch_info";

        cmd.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_branch_code", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;

        cmd.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;

        cmd.Parameters["p_branch_code"].Value = branchCode;
        cmd.Parameters["p_lang"].Value = "EN";
        // Session["uid"] must hold a value; otherwise ToString throws before any connection is
        // opened.
        cmd.Parameters["p_current_uid"].Value = Session["uid"].ToString();

        try
        {
            con.Open();
            cmd.ExecuteNonQuery();
        }
        finally
        {
            con.Close();
        }

        // The output values stay on the parameter objects after the connection is closed, so they
        // can be read here.
        string statusCode = cmd.Parameters["p_res_code"].Value.ToString();
        error = cmd.Parameters["p_res_msg"].Value.ToString();

        if (statusCode == "0")
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Follows the same call-and-status pattern as deleteBranch. The Arabic name is bound as
    /// NVarChar, a national character type, while the other text inputs use VarChar.
    /// </summary>
    private bool addBranch(string BranchCode, string enName, string arName, ref string error)
    {
        string connectionString = Helper.dbConnection();
        OracleConnection con = new OracleConnection(connectionString);
        OracleCommand cmd = new OracleCommand();
        cmd.Connection = con;

        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "BRANCH_INFO_EDITOR.add_branch_info";

        cmd.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_branch_code", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_en_branch", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_ar_branch", OracleType.NVarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;

        cmd.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;

        cmd.Parameters["p_branch_code"].Value = BranchCode;
        cmd.Parameters["p_en_branch"].Value = enName;
        cmd.Parameters["p_ar_branch"].Value = arName;
        cmd.Parameters["p_lang"].Value = "EN";
        cmd.Parameters["p_current_uid"].Value = Session["uid"].ToString();

        try
        {
            con.Open();
            cmd.ExecuteNonQuery();
        }
        finally
        {
            con.Close();
        }

        string statusCode = cmd.Parameters["p_res_code"].Value.ToString();
        error = cmd.Parameters["p_res_msg"].Value.ToString();

        if (statusCode == "0")
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// The branch code passed in selects the record, and only the two names are sent as new values.
    /// </summary>
    private bool updateBranch(string branchCode, string enName, string arName, ref string error)
    {
        string connectionString = Helper.dbConnection();
        OracleConnection con = new OracleConnection(connectionString);
        OracleCommand cmd = new OracleCommand();
        cmd.Connection = con;

        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "BRANCH_INFO_EDITOR.Update_Branch_Info";

        cmd.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_branch_code", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_en_branch", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_ar_branch", OracleType.NVarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;

        cmd.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;

        cmd.Parameters["p_branch_code"].Value = branchCode;
        cmd.Parameters["p_en_branch"].Value = enName;
        cmd.Parameters["p_ar_branch"].Value = arName;
        cmd.Parameters["p_lang"].Value = "EN";
        cmd.Parameters["p_current_uid"].Value = Session["uid"].ToString();

        try
        {
            con.Open();
            cmd.ExecuteNonQuery();
        }
        finally
        {
            con.Close();
        }

        string statusCode = cmd.Parameters["p_res_code"].Value.ToString();
        error = cmd.Parameters["p_res_msg"].Value.ToString();

        if (statusCode == "0")
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    /// <summary>
    /// Dispatches on the ViewState mode set by btnAdd or the row command. If no mode is stored,
    /// ToString throws, and the catch below shows the message in lblError.
    /// </summary>
    protected void btnSave_Click(object sender, EventArgs e)
    {
        try
        {
            string mode = ViewState["mode"].ToString();
            string error = "";

            if (mode.Equals("a"))
            {
                bool success = addBranch(txtBranchCode1.Text, txtEnBranch.Text,
                    txtARBranch.Text,  ref error);

                if (success)
                {
                    lblError.ForeColor = System.Drawing.Color.DarkGreen;
                    lblError.Text = "Branch Saved";
                    // After a save the current page is reloaded so the grid shows the change.
                    getBranch(Helper.gridSize(), Int32.Parse(ddlPages.SelectedValue));
                }
                else
                {
                    lblError.Text = error;
                }
            }
            else if (mode.Equals("u"))
            {
                string branchCode = ViewState["branchCode"].ToString();
                bool success = updateBranch(branchCode, txtEnBranch.Text,
                    txtARBranch.Text,  ref error);

                if (success)
                {
                    lblError.ForeColor = System.Drawing.Color.DarkGreen;
                    lblError.Text = "Branch Saved";
                    getBranch(Helper.gridSize(), Int32.Parse(ddlPages.SelectedValue));
                }
                else
                {
                    lblError.Text = error;
                }
            }

            // This reset runs after both success and a failed status, so the edit form closes even
            // when lblError shows an error. It is skipped only when an exception is thrown.
            ViewState["mode"] = null;
            ViewState["statusCode"] = null;
            pnlControls.Visible = false;
            pnlGrid.Visible = true;
            pnlGrid.Enabled = true;
            pnlSearch.Visible = true;
            clearControls();
        }
        catch (Exception ex)
        {
            // Only this exact ORA-00001 text, trailing newline included, becomes a browser alert;
            // every other exception message goes to lblError.
            if (ex.Message.Equals("ORA-00001: unique constraint (FENNERIO.SEC_USER_UK) violated\n"))
            {
                setMessage("This Branch already exists");
            }
            else
            {
                lblError.Text = ex.Message;
            }
        }
    }
    /// <summary>
    /// Leaves edit mode without saving, restores the search panel and re-enables the grid. The
    /// grid's visibility is left unchanged.
    /// </summary>
    protected void btnCancel_Click(object sender, EventArgs e)
    {
        ViewState["mode"] = null;
        ViewState["statusCode"] = null;
        pnlSearch.Visible = true;
        pnlControls.Visible = false;
        pnlGrid.Enabled = true;
        lblError.Text = "";
        clearControls();
    }

    /// <summary>
    /// The message is placed inside a single-quoted JavaScript string. The fixed type and key
    /// "hello" mean that only one such block is registered per request.
    /// </summary>
    private void setMessage(string message)
    {
        ClientScript.RegisterClientScriptBlock(typeof(Button), "hello", "alert('" + message + "');", true);

    }
    /// <summary>
    /// Add mode unlocks the code box, because a new record needs a code. Unlike update mode, the
    /// search panel stays visible.
    /// </summary>
    protected void btnAdd_Click(object sender, EventArgs e)
    {
        ViewState["mode"] = "a";
        txtBranchCode1.ReadOnly = false;
        pnlControls.Visible = true;
        pnlGrid.Enabled = false;
        clearControls();

    }

    /// <summary>
    /// Only the three edit boxes are emptied; the ViewState mode and branch code are cleared by the
    /// callers.
    /// </summary>
    private void clearControls()
    {
        txtBranchCode1.Text = "";
        txtEnBranch.Text = "";
        txtARBranch.Text = "";

    }
}
