/*
 * Lets an operator search, add, edit, delete and reset passwords for security users, using Oracle
 * stored procedures in sec_user_maintain and SEC_GROUP_MAINTAIN. A search binds the group
 * checklist and the user grid. Grid row commands, or the add button, open an edit panel or a
 * password panel, and save or submit sends the form to the matching procedure. Across postbacks
 * the page keeps ViewState "mode" ("a" for add, "u" for edit or reset) and ViewState "uid" (the
 * selected row's data key), and every call sends Session["uid"] as p_current_uid. Each data method
 * opens its own connection and treats p_res_code "0" as success, showing p_res_msg in lblError
 * otherwise.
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
using System.Security.Cryptography;

public partial class Security_Users : System.Web.UI.Page
{
    /// <summary>
    /// On the first request all three panels are hidden, so the grid only appears after a search or
    /// a save. lblError is cleared on every request because event handlers run after Page_Load, so
    /// only the message set by the current postback is shown.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            this.pnlGrid.Visible = false;
            pnlControls.Visible = false;
            pnlPassword.Visible = false;
         
        }
        lblError.Text = "";
    }

    /// <summary>
    /// Binds GridView1 to the cursor returned by get_sec_user, filtered by the two search boxes.
    /// Every exception is caught, but only an ORA-24338 message clears the grid and shows "No Data
    /// Found". Any other failure leaves the grid as it was and shows no message.
    /// </summary>
    private void getUsers()
    {
        try
        {
            string strConn = Helper.dbConnection();
            OracleConnection conn = new OracleConnection(strConn);
            conn.Open();

            OracleCommand cmd = new OracleCommand();
            cmd.Connection = conn;
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.CommandText = "sec_user_maintain.get_sec_user";
            cmd.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("p_user_id", OracleType.VarChar).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("p_user_name", OracleType.VarChar).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
            cmd.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
            cmd.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
            cmd.Parameters.Add("p_output", OracleType.Cursor).Direction = ParameterDirection.Output;

            // Empty or whitespace-only input is sent as a database null rather than an empty
            // string: for example "  " trims to length 0, so p_user_id becomes OracleString.Null.
            if (txtSearchUserID.Text.Trim().Length == 0)
            {
                cmd.Parameters["p_user_id"].Value = OracleString.Null;
            }
            else
            {
                cmd.Parameters["p_user_id"].Value = txtSearchUserID.Text.Trim();
            }
            if (txtSearchUserName.Text.Trim().Length == 0)
            {
                cmd.Parameters["p_user_name"].Value = OracleString.Null;
            }
            else
            {
                cmd.Parameters["p_user_name"].Value = txtSearchUserName.Text.Trim();
            }

            cmd.Parameters["p_lang"].Value = "EN";
            // Session["uid"] must be set by the time this runs; if it is missing, ToString throws
            // and the catch below swallows the error.
            cmd.Parameters["p_current_uid"].Value = Session["uid"].ToString(); ;

            OracleDataAdapter ad = new OracleDataAdapter(cmd);
            DataSet ds = new DataSet();
            // Fill reads the p_output ref cursor into a table of ds; binding a DataSet to a
            // GridView uses its first table.
            ad.Fill(ds);
            conn.Close();
            GridView1.DataSource = ds;
            GridView1.DataBind();
        }
        catch (Exception ee)
        {
            // This is a substring match on the provider's message text, so it depends on the exact
            // Oracle error wording.
            if (ee.Message.Contains("ORA-24338: statement handle not executed")) //could be data is empty
            {
                this.GridView1.DataSource = null;
                this.GridView1.DataBind();
                lblError.Text = "No Data Found";
            }

            return;
        }

    }

    /// <summary>
    /// Binds chkBoxGroups to the groups returned by Get_Sec_Group. There is no try/catch here, so a
    /// database error propagates to btnAdd_Click or btnSearch_Click.
    /// </summary>
    private void getGroups()
    {

        string strConn = Helper.dbConnection();
        OracleConnection conn = new OracleConnection(strConn);
        conn.Open();
        OracleCommand cmd = new OracleCommand();
        cmd.Connection = conn;
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "SEC_GROUP_MAINTAIN.Get_Sec_Group";
        cmd.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_gid", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_output", OracleType.Cursor).Direction = ParameterDirection.Output;

        cmd.Parameters["p_lang"].Value = "EN";
        cmd.Parameters["p_current_uid"].Value = Session["uid"].ToString(); ;
        // p_gid is sent as a database null instead of a specific group id.
        cmd.Parameters["p_gid"].Value = OracleNumber.Null;

        OracleDataAdapter ad = new OracleDataAdapter(cmd);
        DataSet ds = new DataSet();
        ad.Fill(ds);
        conn.Close();

        // The item values bound here are what the edit path compares, as plain strings, against
        // the ids returned by GetUserGroups.
        this.chkBoxGroups.DataSource = ds;
        this.chkBoxGroups.DataBind();

    }

    /// <summary>
    /// Handles the three grid commands: "d" deletes, "u" opens the edit panel and "r" opens the
    /// password panel. CommandArgument is parsed as a row index on the current page and used for
    /// both DataKeys and Rows.
    /// </summary>
    protected void GridView1_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        if (e.CommandName.Equals("d"))
        {
            int rID = Int32.Parse(e.CommandArgument.ToString());
            string userID = this.GridView1.DataKeys[rID].Value.ToString();
            string error = "";
            // The row's data key is the numeric user id that delete_sec_user receives as p_uid.
            bool res = deleteUser(userID, ref error);
            if (res == true)
            {
                lblError.ForeColor = System.Drawing.Color.DarkGreen;
                lblError.Text = "User Deleted";
            }
            else
            {
                this.lblError.Text = error;
            }
            // Reloads the grid whether or not the delete succeeded, so the list matches the
            // database.
            getUsers();
        }

        else if (e.CommandName.Equals("u"))
        {
            int rID = Int32.Parse(e.CommandArgument.ToString());
            string tmpUID = this.GridView1.DataKeys[rID].Value.ToString();
            // Save reads mode "u" to call updateUser, which takes the user to update from
            // ViewState["uid"] and not from the text box.
            this.ViewState["mode"] = "u";
            this.pnlControls.Visible = true;
            this.pnlGrid.Enabled = false;
            this.ViewState["uid"] = tmpUID;

            // Grid cells hold HTML-encoded text, and empty cells render as "&nbsp;". Stripping
            // that and decoding gives the raw value, e.g. "&nbsp;" becomes "" and "A&amp;B"
            // becomes "A&B". Cells 1, 2, 8, 9, 12 and 13 are positional, so reordering grid
            // columns changes what is read here.
            this.txtUserID.Text = HttpUtility.HtmlDecode(this.GridView1.Rows[rID].Cells[1].Text.Replace("&nbsp;", ""));
            this.txtUserName.Text = HttpUtility.HtmlDecode(this.GridView1.Rows[rID].Cells[2].Text.Replace("&nbsp;", ""));
            this.USER_TEL_NO.Text = HttpUtility.HtmlDecode(this.GridView1.Rows[rID].Cells[8].Text.Replace("&nbsp;", ""));
            this.TEL_EXTEN.Text = HttpUtility.HtmlDecode(this.GridView1.Rows[rID].Cells[9].Text.Replace("&nbsp;", ""));
            string tempGroups;
            // GetUserGroups returns the user's group ids separated by colons, e.g. "3:7" splits to
            // ["3","7"]; ids with no matching checkbox are ignored.
            tempGroups = GetUserGroups(txtUserID.Text);
            string[] gIDs = tempGroups.Split(':');
            foreach (string item in gIDs)
            {
                if (chkBoxGroups.Items.FindByValue(item) != null)
                {
                    chkBoxGroups.SelectedValue = item;
                }
            }

            // Marks every matching checkbox, so a user in several groups shows all of them
            // checked. Setting SelectedValue on a list control selects a single item.
            foreach (string it in gIDs)
            {
                foreach (ListItem item in this.chkBoxGroups.Items)
                {
                    if (it.Equals(item.Value))
                    {
                        item.Selected = true;
                    }
                }
            }

            // The status cell must hold an integer: 1 selects Active and any other number selects
            // Inactive.
            int status = Int32.Parse(this.GridView1.Rows[rID].Cells[13].Text);
            if (status == 1)
            {
                this.rdActive.Checked = true;
            }
            else
            {
                this.rdInActive.Checked = true;
            }
            // The user id is locked while editing because updateUser never sends it; the row is
            // identified by the numeric uid in ViewState.
            this.txtUserID.Enabled = false;
            // The super-user flag is compared as cell text, so only exactly "1" checks the box.
            string tempSuper = this.GridView1.Rows[rID].Cells[12].Text;
            if (tempSuper == "1")
            {
                this.chkSuper.Checked = true;
            }
            else
            {
                this.chkSuper.Checked = false;
            }

        }
        else if (e.CommandName.Equals("r"))
        {
            // Password reset reuses mode "u" and stores the row key in ViewState["uid"], which
            // ChangePassword reads as p_user_id. The edit panel stays hidden.
            int rID = Int32.Parse(e.CommandArgument.ToString());
            string tmpUID = this.GridView1.DataKeys[rID].Value.ToString();
            this.ViewState["mode"] = "u";
            this.pnlPassword.Visible = true;
            this.pnlGrid.Enabled = false;
            this.ViewState["uid"] = tmpUID;
           
        }

    }

    /// <summary>
    /// Starts add mode: locks the grid and filters and rebinds the group list.
    /// </summary>
    protected void btnAdd_Click(object sender, EventArgs e)
    {
        this.ViewState["mode"] = "a";
        this.pnlControls.Visible = true;
        this.pnlGrid.Enabled = false;
        this.pnl_filters.Enabled = false;
        getGroups();
        // Runs after getGroups, so its SelectedIndex of 0 applies to the freshly bound list and
        // the first group starts checked.
        clearControls();
        this.txtUserID.Enabled = true;

    }
    /// <summary>
    /// Leaves add or edit mode without saving, dropping the stored mode and uid so a later save
    /// cannot reuse them.
    /// </summary>
    protected void btnCancel_Click(object sender, EventArgs e)
    {
        this.ViewState["mode"] = null;
        this.ViewState["uid"] = null;
        this.pnlControls.Visible = false;
        this.pnlGrid.Enabled = true;
        this.pnl_filters.Enabled = true;
        clearControls();
    }
    /// <summary>
    /// Dispatches on ViewState["mode"]. If no mode is stored, ToString throws and the catch shows
    /// the exception message.
    /// </summary>
    protected void btnSave_Click(object sender, EventArgs e)
    {
        try
        {
            string mode = this.ViewState["mode"].ToString();
            string error = "";
            if (mode.Equals("a"))
            {

                bool result = addUser(ref error);
                if (result == true)
                {
                    lblError.ForeColor = System.Drawing.Color.DarkGreen;
                    lblError.Text = "User Data Saved";
                }
                else
                {
                    this.lblError.Text = error;
                }

            }

            else if (mode.Equals("u"))
            {
                string UID = this.ViewState["uid"].ToString();
                bool result = updateUser(ref error);
                if (result == true)
                {
                    lblError.ForeColor = System.Drawing.Color.DarkGreen;
                    lblError.Text = "User Data Saved";
                }
                else
                {
                    this.lblError.Text = error;
                }
            }

            // Runs after both add and edit, whatever the result: the grid is reloaded and the form
            // is closed and cleared, so a failed save also closes the form and shows only the
            // error text.
            getUsers();
            this.ViewState["mode"] = null;
            this.ViewState["uid"] = null;
            this.pnlControls.Visible = false;
            this.pnlGrid.Enabled = true;
            this.pnl_filters.Enabled = true;
            this.pnlGrid.Visible = true;
            clearControls();

        }
        catch (Exception ex)
        {
            // Database errors thrown from addUser or updateUser surface here as their raw message;
            // the form then stays open.
            this.lblError.Text = ex.Message;
        }
    }

    /// <summary>
    /// Hides columns 0, 3, 4, 5, 6, 11, 12 and 13 in both header and data rows. Hiding only stops
    /// them being rendered; RowCommand still reads cells 12 and 13, so those columns must stay in
    /// the grid.
    /// </summary>
    protected void GridView1_RowCreated(object sender, GridViewRowEventArgs e)
    {
        if ((e.Row.RowType == DataControlRowType.Header) || (e.Row.RowType == DataControlRowType.DataRow))
        {
            e.Row.Cells[0].Visible = false;
            e.Row.Cells[3].Visible = false;
            e.Row.Cells[4].Visible = false;
            e.Row.Cells[5].Visible = false;
            e.Row.Cells[6].Visible = false;
            e.Row.Cells[12].Visible = false;
            e.Row.Cells[13].Visible = false;
            e.Row.Cells[11].Visible = false;
        }
    }
    /// <summary>
    /// Sends the form to create_sec_user. The user id is uppercased before sending. Returns true
    /// only when p_res_code is "0", and always passes p_res_msg back through error.
    /// </summary>
    private bool addUser(ref string error)
    {


        string strConn = Helper.dbConnection();
        OracleConnection conn = new OracleConnection(strConn);
        conn.Open();

        OracleCommand cmd = new OracleCommand();
        cmd.Connection = conn;
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "sec_user_maintain.create_sec_user";
        cmd.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_user_id", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_user_name", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_super_user", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_status", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_USER_TEL_NO", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_TEL_EXTEN", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_gid", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;

        cmd.Parameters["p_user_id"].Value = txtUserID.Text.ToUpper();
        cmd.Parameters["p_user_name"].Value = txtUserName.Text;
        cmd.Parameters["p_USER_TEL_NO"].Value = USER_TEL_NO.Text;
        cmd.Parameters["p_TEL_EXTEN"].Value = TEL_EXTEN.Text;

        // Builds a comma-separated list in reverse item order: with items "2" and "5" checked, gid
        // goes "2," then "5,2,", and TrimEnd gives "5,2". With nothing checked an empty string is
        // sent.
        string gid = "";
        foreach (ListItem item in this.chkBoxGroups.Items)
        {
            if (item.Selected == true)
            {
                gid = item.Value + "," + gid;
            }
        }

        cmd.Parameters["p_gid"].Value = gid.TrimEnd(',');


        cmd.Parameters["p_lang"].Value = "EN";
        cmd.Parameters["p_current_uid"].Value = Session["uid"].ToString(); ;

        if (this.chkSuper.Checked == true)
        {
            // The flags go as the strings "1" or "0" into Number parameters, for the provider to
            // convert.
            cmd.Parameters["p_super_user"].Value = "1";
        }
        else
        {
            cmd.Parameters["p_super_user"].Value = "0";
        }


        if (this.rdActive.Checked == true)
        {
            cmd.Parameters["p_status"].Value = "1";
        }
        else
        {
            cmd.Parameters["p_status"].Value = "0";
        }


        // Output parameter values stay on the command after the connection closes, so they are
        // read after Close.
        cmd.ExecuteNonQuery();
        conn.Close();
        string tmpresult = cmd.Parameters["p_res_code"].Value.ToString();
        error = cmd.Parameters["p_res_msg"].Value.ToString();

        if (tmpresult == "0")
        {
            return true;
        }
        else
        {
            return false;
        }

    }

    /// <summary>
    /// Sends the edit form to Update_Sec_User, identifying the user by ViewState["uid"].
    /// Int32.Parse throws if that value is missing or not numeric. Groups, super flag and status
    /// are encoded as in addUser, but the flags are sent as ints.
    /// </summary>
    private bool updateUser(ref string error)
    {

        string strConn = Helper.dbConnection();
        OracleConnection conn = new OracleConnection(strConn);
        conn.Open();

        OracleCommand cmd = new OracleCommand();
        cmd.Connection = conn;
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "SEC_USER_MAINTAIN.Update_Sec_User";
        cmd.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_uid", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_user_name", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_super_user", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_USER_TEL_NO", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_TEL_EXTEN", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_gid", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_status", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;



        string currentID = this.ViewState["uid"].ToString();



        cmd.Parameters["p_uid"].Value = Int32.Parse(currentID);
        cmd.Parameters["p_user_name"].Value = this.txtUserName.Text;
        cmd.Parameters["p_USER_TEL_NO"].Value = USER_TEL_NO.Text;
        cmd.Parameters["p_TEL_EXTEN"].Value = TEL_EXTEN.Text;
        int tmpStatus;
        if (rdActive.Checked == true) { tmpStatus = 1; } else { tmpStatus = 0; }

        if (this.chkSuper.Checked)
        {
            cmd.Parameters["p_super_user"].Value = 1;
        }
        else
        {
            cmd.Parameters["p_super_user"].Value = 0;
        }
        cmd.Parameters["p_status"].Value = tmpStatus;


        string gid = "";
        foreach (ListItem item in this.chkBoxGroups.Items)
        {
            if (item.Selected == true)
            {
                gid = item.Value + "," + gid;
            }
        }
        cmd.Parameters["p_gid"].Value = gid.TrimEnd(',');



        cmd.Parameters["p_lang"].Value = "EN";

        cmd.Parameters["p_current_uid"].Value = Session["uid"].ToString(); ;



        cmd.ExecuteNonQuery();
        conn.Close();
        string tmpresult = cmd.Parameters["p_res_code"].Value.ToString();
        error = cmd.Parameters["p_res_msg"].Value.ToString();

        if (tmpresult == "0")
        {
            return true;
        }
        else
        {
            return false;
        }

    }

    /// <summary>
    /// Resets the add/edit fields. SelectedIndex 0 clears the other group selections and checks the
    /// first group. The status radio buttons are left as they are.
    /// </summary>
    private void clearControls()
    {
        this.txtUserID.Text = "";
        this.txtUserName.Text = "";
        this.USER_TEL_NO.Text = "";
        this.TEL_EXTEN.Text = "";
        this.chkBoxGroups.SelectedIndex = 0;
        this.chkSuper.Checked = false;
    }
    /// <summary>
    /// Paging rebinds from the database using the current text of the search boxes, not the filters
    /// from the original search.
    /// </summary>
    protected void GridView1_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        GridView1.PageIndex = e.NewPageIndex;
        getUsers();
    }
    /// <summary>
    /// Submits the password reset. On failure the panel stays open with the message, so the user
    /// can retry.
    /// </summary>
    protected void Button4_Click(object sender, EventArgs e)
    {
        string error = "";
        bool result = ChangePassword(ref error);
        if (result == true)
        {
            pnlPassword.Visible = false;
            pnlGrid.Enabled = true;
            lblError.ForeColor = System.Drawing.Color.DarkGreen;
            lblError.Text = "Password changed Succesfully. ";
        }
        else
        {
            this.lblError.Text = error;
        }


    }
    /// <summary>
    /// Closes the password panel without calling the database.
    /// </summary>
    protected void Button3_Click(object sender, EventArgs e)
    {
        pnlPassword.Visible = false;
        pnlGrid.Enabled = true;
    }

    /// <summary>
    /// Returns the group ids for a user id as one colon-separated string, at most 250 characters.
    /// No result code is read. A database null converts to "", which splits to [""] and matches no
    /// checkbox.
    /// </summary>
    private string GetUserGroups(string p_user_id)
    {


        string strConn = Helper.dbConnection();
        OracleConnection conn = new OracleConnection(strConn);
        conn.Open();

        OracleCommand cmd = new OracleCommand();
        cmd.Connection = conn;
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "SEC_USER_MAINTAIN.get_sec_multiGroups";
        cmd.Parameters.Add("p_user_id", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_Multi_Groups", OracleType.VarChar, 250).Direction = ParameterDirection.Output;



        cmd.Parameters["p_user_id"].Value = p_user_id;

        cmd.ExecuteNonQuery();
        conn.Close();
        string tmpresult = cmd.Parameters["p_Multi_Groups"].Value.ToString();


        return tmpresult;



    }
    /// <summary>
    /// Deletes the user whose grid data key is given. The key is passed as a string into the Number
    /// parameter p_uid. Success is p_res_code "0", and p_res_msg is returned through error.
    /// </summary>
    private bool deleteUser(string UserID, ref string error)
    {


        string strConn = Helper.dbConnection();
        OracleConnection conn = new OracleConnection(strConn);
        conn.Open();

        OracleCommand cmd = new OracleCommand();
        cmd.Connection = conn;
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "sec_user_maintain.delete_sec_user";
        cmd.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_uid", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;


        cmd.Parameters["p_uid"].Value = UserID;
        cmd.Parameters["p_lang"].Value = "EN";
        cmd.Parameters["p_current_uid"].Value = Session["uid"].ToString(); ;

        cmd.ExecuteNonQuery();
        conn.Close();
        string tmpresult = cmd.Parameters["p_res_code"].Value.ToString();
        error = cmd.Parameters["p_res_msg"].Value.ToString();

        if (tmpresult == "0")
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Calls Reset_Password for the user stored in ViewState["uid"] by the "r" command. The text in
    /// TextBox1 is passed through Helper.DecPassword, and that result is sent as p_new_pass.
    /// </summary>
    private bool ChangePassword(ref string error)
    {
        string strConn = Helper.dbConnection();
        OracleConnection conn = new OracleConnection(strConn);
        conn.Open();

        OracleCommand cmd = new OracleCommand();
        cmd.Connection = conn;
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "SEC_USER_MAINTAIN.Reset_Password";
        cmd.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_user_id", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_new_pass", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;


        cmd.Parameters["p_lang"].Value = "EN";
        cmd.Parameters["p_current_uid"].Value = Session["uid"].ToString(); ;
        cmd.Parameters["p_user_id"].Value = this.ViewState["uid"].ToString();
        cmd.Parameters["p_new_pass"].Value = Helper.DecPassword(TextBox1.Text);

        cmd.ExecuteNonQuery();
        conn.Close();
        string tmpresult = cmd.Parameters["p_res_code"].Value.ToString();
        error = cmd.Parameters["p_res_msg"].Value.ToString();

        if (tmpresult == "0")
        {
            return true;
        }
        else
        {
            return false;
        }

    }

    /// <summary>
    /// Binds the groups before the users so the checklist is populated when a row is later opened
    /// for editing.
    /// </summary>
    protected void btnSearch_Click(object sender, EventArgs e)
    {
        this.pnlGrid.Visible = true;
        getGroups();
        getUsers();
    }

}
