/*
 * Lets a user list, add, redefine, delete and set the value of system parameters kept in Oracle
 * through the system_param_editor procedures. GridView1 shows the parameters; its row commands
 * either delete at once or open one of two edit panels and switch off the grid. ViewState keys
 * "mode", "uid" and "type" carry which edit is running and which row it targets from the click
 * that opens a panel to the save button that ends it. Every write procedure reports back through
 * p_res_code and p_res_msg; a code of "0" counts as success. After each save or delete the grid is
 * reloaded and the panels are reset.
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

public partial class sysparams : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            // Both edit panels start hidden, and only the grid is filled on first load; later
            // requests keep the grid rows from view state.
            pnlControls.Visible = false;
            pnlCOntrols2.Visible = false;
            getParams();

        }
        // The message label is cleared on every request, so a result message shows only on the
        // response that produced it.
        lblError.Text = "";
    }

    /// <summary>
    /// Loads every parameter visible to the session user in English and binds the cursor result to
    /// GridView1. It is called after every change and on paging, so the grid always reflects the
    /// database after an action.
    /// </summary>
    private void getParams()
    {
        String strConnection = Helper.dbConnection();
        OracleConnection connection = new OracleConnection(strConnection);
        connection.Open();
        OracleCommand cmd = new OracleCommand();
        cmd.Connection = connection;
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "system_param_editor.get_parametes";
        cmd.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        
        cmd.Parameters.Add("p_output", OracleType.Cursor).Direction = ParameterDirection.Output;
        


        cmd.Parameters["p_lang"].Value = "EN";
        // The session uid is required; ToString throws if "uid" is missing from the session.
        cmd.Parameters["p_current_uid"].Value = Session["uid"].ToString();

        OracleDataAdapter da = new OracleDataAdapter(cmd);
        DataSet ds = new DataSet();
        da.Fill(ds);
        connection.Close();

        GridView1.DataSource = ds;
        GridView1.DataBind();
    }
    /// <summary>
    /// Deletes one parameter by id and reports success as a bool, with the procedure's message
    /// passed back through error whatever the outcome.
    /// </summary>
    private bool deleteParameter(String paramID, ref String error)
    {
        String strConnection = Helper.dbConnection();
        OracleConnection connection = new OracleConnection(strConnection);
        connection.Open();
        OracleCommand cmd = new OracleCommand();
        cmd.Connection = connection;
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "system_param_editor.delete_parameter";
        cmd.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_param_id", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters["p_param_id"].Value = paramID;
        cmd.Parameters["p_lang"].Value = "EN";
        cmd.Parameters["p_current_uid"].Value = Session["uid"].ToString();
        // ExecuteNonQuery fills the output parameters; they stay readable on the command after the
        // connection is closed.
        cmd.ExecuteNonQuery();
        connection.Close();

        String resCode = cmd.Parameters["p_res_code"].Value.ToString();
        error = cmd.Parameters["p_res_msg"].Value.ToString();

        // The result code is compared as text, so only a code whose string form is exactly "0"
        // counts as success; a null code gives "" and counts as failure.
        if (resCode == "0")
        {
            return true;
        }
        else {
            return false;
        }
    }

    /// <summary>
    /// Creates a parameter from the edit panel: txtName gives the name, ddlRecordType the value
    /// type and txtDesc the lookup text that a list-type parameter splits into choices.
    /// </summary>
    private bool addParameter(ref String error)
    {
        String strConnection = Helper.dbConnection();
        OracleConnection connection = new OracleConnection(strConnection);
        connection.Open();
        OracleCommand cmd = new OracleCommand();
        cmd.Connection = connection;
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "system_param_editor.add_parameter";
        cmd.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_param_name", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_param_value_type", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_param_value_lkp", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters["p_param_name"].Value = txtName.Text;
        cmd.Parameters["p_param_value_type"].Value = ddlRecordType.SelectedValue;
        cmd.Parameters["p_param_value_lkp"].Value = txtDesc.Text;
        cmd.Parameters["p_lang"].Value = "EN";
        cmd.Parameters["p_current_uid"].Value = Session["uid"].ToString();


        cmd.ExecuteNonQuery();
        connection.Close();

        String resCode = cmd.Parameters["p_res_code"].Value.ToString();
        error = cmd.Parameters["p_res_msg"].Value.ToString();

        if (resCode == "0")
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Changes an existing parameter's name, value type and lookup text, taken from the same panel
    /// controls as addParameter, for the id saved in ViewState.
    /// </summary>
    private bool updateParameter(String paramID , ref String error)
    {
        String strConnection = Helper.dbConnection();
        OracleConnection connection = new OracleConnection(strConnection);
        connection.Open();
        OracleCommand cmd = new OracleCommand();
        cmd.Connection = connection;
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "system_param_editor.update_parameter_def";
        cmd.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_param_id", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_param_name", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_param_value_type", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_param_value_lkp", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters["p_param_id"].Value = paramID;
        cmd.Parameters["p_param_name"].Value = txtName.Text;
        cmd.Parameters["p_param_value_type"].Value = ddlRecordType.SelectedValue;
        cmd.Parameters["p_param_value_lkp"].Value = txtDesc.Text;
        cmd.Parameters["p_lang"].Value = "EN";
        cmd.Parameters["p_current_uid"].Value = Session["uid"].ToString();


        cmd.ExecuteNonQuery();
        connection.Close();

        String resCode = cmd.Parameters["p_res_code"].Value.ToString();
        error = cmd.Parameters["p_res_msg"].Value.ToString();

        if (resCode == "0")
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Stores a new value for one parameter; the caller builds value from whichever input matched
    /// the parameter type (text, "Y"/"N", or a lookup choice).
    /// </summary>
    private bool updateParameterValue(String paramID, String value , ref String error)
    {
        String strConnection = Helper.dbConnection();
        OracleConnection connection = new OracleConnection(strConnection);
        connection.Open();
        OracleCommand cmd = new OracleCommand();
        cmd.Connection = connection;
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "system_param_editor.edit_parameter";
        cmd.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_param_id", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_new_value", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters["p_param_id"].Value = paramID;
        cmd.Parameters["p_new_value"].Value = value;
        
    cmd.Parameters["p_lang"].Value = "EN";
        cmd.Parameters["p_current_uid"].Value = Session["uid"].ToString();


        cmd.ExecuteNonQuery();
        connection.Close();

        String resCode = cmd.Parameters["p_res_code"].Value.ToString();
        error = cmd.Parameters["p_res_msg"].Value.ToString();

        if (resCode == "0")
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Handles the grid's row buttons: "d" deletes, "u" opens the definition panel, "p" opens the
    /// value panel. Each reads the row index from CommandArgument and the parameter id from
    /// DataKeys.
    /// </summary>
    protected void GridView1_RowCommand(Object sender, GridViewCommandEventArgs e)
    {
        if (e.CommandName.Equals("d"))
        {
            int rowIndex = int.Parse(e.CommandArgument.ToString());
            // DataKeys uses the grid's current page, so the index must be the row's position on
            // the shown page, as GridView supplies it.
            String eventID = GridView1.DataKeys[rowIndex].Value.ToString();

            String error = "";
            bool deleteState = deleteParameter(eventID, ref error);
            if (deleteState)
            {
                lblError.ForeColor = System.Drawing.Color.DarkGreen;
                lblError.Text = "Parameter Deleted";
            }
            else
            {
                lblError.Text = error;
            }
            // The grid is reloaded whether or not the delete worked, so the row set always matches
            // the database.
            getParams();
        }
        else if(e.CommandName.Equals("u")){
            // Update mode: the id goes into ViewState so btnSave_Click can send it after the
            // postback, and the grid is disabled until save or cancel.
            int rowIndex = int.Parse(e.CommandArgument.ToString());
            String paramID = GridView1.DataKeys[rowIndex].Value.ToString();
            this.ViewState["mode"] = "u";
            //show panels
            pnlControls.Visible = true;
            pnlGrid.Enabled = false;
            this.ViewState["uid"] = paramID;
            //FILL VALUES
            txtName.Text = HttpUtility.HtmlDecode(GridView1.Rows[rowIndex].Cells[0].Text.Replace("&nbsp;", ""));
            txtDesc.Text = GridView1.Rows[rowIndex].Cells[5].Text.Replace("&nbsp;", "");
            // Cell 4 holds the value type and cell 5 the lookup text; RowCreated hides both from
            // view, but their text is still read here.
            ddlRecordType.SelectedValue = GridView1.Rows[rowIndex].Cells[4].Text;
        }
        else if (e.CommandName.Equals("p"))
        {
            // Value mode: the parameter's type from cell 4 decides which single input is shown,
            // and is kept in ViewState["type"] so btnSaveValue_Click reads the matching control.
            int rowIndex = int.Parse(e.CommandArgument.ToString());
            String eventID = GridView1.DataKeys[rowIndex].Value.ToString();
            //show panels
            pnlCOntrols2.Visible = true;
            pnlGrid.Enabled = false;
            this.ViewState["uid"] = eventID;
            String type = GridView1.Rows[rowIndex].Cells[4].Text;

            this.ViewState["type"] = type;
            // Type "0" is free text, edited in txtValue with the current value from cell 1
            // decoded.
            if (type.Equals("0"))
            {
                txtValue.Visible = true;
                ddlValue.Visible = false;
                chkBox.Visible = false;
                txtValue.Text = HttpUtility.HtmlDecode(GridView1.Rows[rowIndex].Cells[1].Text.Replace("&nbsp;", ""));
            }
            else if(type.Equals("1"))
            {
                // Type "1" is a yes/no flag shown as a checkbox, checked only when the stored
                // value is exactly "Y".
                txtValue.Visible = false;
                ddlValue.Visible = false;
                chkBox.Visible = true;
                String state = GridView1.Rows[rowIndex].Cells[1].Text;
                if(state.Equals("Y"))
                {
                    chkBox.Checked = true;
                }
                else
                {
                    chkBox.Checked = false;
                }
            }
            else if(type.Equals("2"))
            {
                // Type "2" offers a fixed list: the lookup text in cell 5 is split on ';', so
                // "LOW;MID;HIGH" gives three items, each used as both text and value.
                txtValue.Visible = false;
                ddlValue.Visible = true;
                chkBox.Visible = false;
                String lkps = GridView1.Rows[rowIndex].Cells[5].Text;
                string[] lkpsList = lkps.Split(';');
                // Clearing first stops choices from an earlier parameter from staying in the list.
                ddlValue.Items.Clear();
                foreach (string lkp in lkpsList)
                {
                    ddlValue.Items.Add(new ListItem(lkp, lkp));
                }

                // Setting a value not among the items throws; the catch leaves the list on its
                // first item, so a stored value outside the lookup list still opens the panel.
                try
                {
                    ddlValue.SelectedValue = GridView1.Rows[rowIndex].Cells[1].Text;
                }
                catch (Exception ex)
                { 
                }
            }

            // The name, lookup text and type are copied into the definition controls here too,
            // although that panel is not opened for this command.
            txtName.Text = HttpUtility.HtmlDecode(GridView1.Rows[rowIndex].Cells[0].Text.Replace("&nbsp;", ""));
            txtDesc.Text = GridView1.Rows[rowIndex].Cells[5].Text.Replace("&nbsp;", "");
            ddlRecordType.SelectedValue = GridView1.Rows[rowIndex].Cells[4].Text;
        }
    }


    /// <summary>
    /// Starts add mode with empty name and lookup boxes and locks the grid until the panel is saved
    /// or cancelled.
    /// </summary>
    protected void btnAdd_Click(Object sender, EventArgs e)
    {
        this.ViewState["mode"] = "a";
        //show panels
        pnlControls.Visible = true;
        pnlGrid.Enabled = false;
        //clear controls
        clearControls();
    }
    /// <summary>
    /// Leaves add or update mode without saving, dropping the mode and id and giving the grid back.
    /// </summary>
    protected void btnCancel_Click(Object sender, EventArgs e)
    {
        this.ViewState["mode"] = null;
        this.ViewState["uid"] = null;
        //show panels
        pnlControls.Visible = false;
        pnlGrid.Enabled = true;
        //clear controls
        clearControls();
    }
    /// <summary>
    /// Saves the definition panel by calling add or update by the mode stored when the panel
    /// opened. Any exception, including a missing mode, is shown in lblError and leaves the panel
    /// as it was.
    /// </summary>
    protected void btnSave_Click(Object sender, EventArgs e)
    {
        try
        {
            // With no mode in ViewState, ToString throws and the catch below shows the exception
            // message.
            String mode = this.ViewState["mode"].ToString();
            String error = "";
            if (mode.Equals("a"))
            {
                bool addState = addParameter(ref error);
                if (addState)
                {
                    lblError.ForeColor = System.Drawing.Color.DarkGreen;
                    lblError.Text = "Parameter Saved";
                }
                else
                {
                    lblError.Text = error;
                }
            }
            else if (mode.Equals("u"))
            {
                // The id stored by the "u" row command is needed here; without it ToString throws
                // and the catch reports it.
                String paramID = this.ViewState["uid"].ToString();

                bool updState = updateParameter(paramID , ref error);
                if (updState)
                {
                    lblError.ForeColor = System.Drawing.Color.DarkGreen;
                    lblError.Text = "Parameter Saved";
                }
                else
                {
                    lblError.Text = error;
                }
            }
            // After a save attempt, whether it worked or not, the grid is reloaded, the mode and
            // id are cleared and the panel is closed; a failure message stays visible in lblError.
            getParams();
            this.ViewState["mode"] = null;
            this.ViewState["uid"] = null;
            //show panels
            pnlControls.Visible = false;
            pnlGrid.Enabled = true;
            //clear controls
            clearControls();
        }
        catch (Exception ex)
        {
            lblError.Text = ex.Message;
        }

    }

    /// <summary>
    /// Closes the value panel without saving; ViewState "type" and "uid" are left as they were and
    /// are overwritten by the next "p" command.
    /// </summary>
    protected void btnCancelValue_Click(Object sender, EventArgs e)
    {
        pnlCOntrols2.Visible = false;
        pnlGrid.Enabled = true;
        clearControls();
    }
    /// <summary>
    /// Saves a parameter value: builds it from the input that the stored type selects, sends it
    /// with the stored id, then reloads the grid and closes the panel.
    /// </summary>
    protected void btnSaveValue_Click(Object sender, EventArgs e)
    {
        try
        {
            // With no stored type, ToString throws and the catch shows the message; a type other
            // than "0", "1" or "2" sends an empty value.
            String type = this.ViewState["type"].ToString();
            String error = "";
            String value = "";
            if (type.Equals("0"))
            {
                value = txtValue.Text;
            }
            else if (type.Equals("1"))
            {
                // The checkbox state is stored as "Y" or "N", the same letters the "p" command
                // reads back to set it.
                if (chkBox.Checked)
                {
                    value = "Y";
                }
                else 
                {
                    value = "N";
                
                }
            }
            else if (type.Equals("2"))
            {
                value = ddlValue.SelectedValue;
            }
            String paramID = this.ViewState["uid"].ToString();

            bool compState = updateParameterValue(paramID , value , ref error);
            if (compState)
            {
                lblError.ForeColor = System.Drawing.Color.DarkGreen;
                lblError.Text = "Parameter Saved";
            }
            else
            {
                lblError.Text = error;
            }
            getParams();
            this.ViewState["type"] = null;
            this.ViewState["uid"] = null;
            //show panels
            pnlCOntrols2.Visible = false;
            pnlGrid.Enabled = true;
            //clear controls
            clearControls();
        }
        catch (Exception ex)
        {
            lblError.Text = ex.Message;
        }

    }

    /// <summary>
    /// Only the name and lookup boxes are reset; txtValue, chkBox and the type list keep their last
    /// state until the next edit fills them.
    /// </summary>
    private void clearControls()
    {
        txtName.Text = "";
        txtDesc.Text = "";
    }

    /// <summary>
    /// Hides the type and lookup columns in both the header and data rows, so they stay in the grid
    /// for the row commands to read but are not shown.
    /// </summary>
    protected void GridView1_RowCreated(Object sender, GridViewRowEventArgs e)
    {
        if ((e.Row.RowType == DataControlRowType.Header) || (e.Row.RowType == DataControlRowType.DataRow))
        {
            e.Row.Cells[4].Visible = false;
            e.Row.Cells[5].Visible = false;
        }
    }

    /// <summary>
    /// Registers a script block under the key "hello" that pops up the message as a browser alert
    /// when the page loads.
    /// </summary>
    private void setMessage(String message)
    {
        ClientScript.RegisterClientScriptBlock(typeof(Button), "hello",
            "alert('" + message + "');", true);
    }
    /// <summary>
    /// Paging needs a rebind: the new index is set first, then getParams reloads the data so the
    /// grid shows that page.
    /// </summary>
    protected void GridView1_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        GridView1.PageIndex = e.NewPageIndex;
        getParams();
    }

}
