/*
 * Shows and edits a few system parameters through stored procedures in the Oracle package
 * SYSTEM_PARAM_EDITOR. On the first request the page reads the parameter list into two text boxes
 * and two check boxes, and reads parameter 200 into the login method drop-down. Each button writes
 * one control's value back through setParam under a fixed parameter ID, then shows a message in
 * lblError. Every procedure call passes the user id from Session["uid"]. Reads connect through
 * Helper.dbConnectionLive, while writes use Helper.dbConnection.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.OracleClient;
using DecryptLibrary;
using System.Data;

public class Business_SetParam : System.Web.UI.Page
{
    protected ScriptManager ScriptManager1;
    protected TextBox txtPass;
    protected Button btnSave;
    protected TextBox TextBox1;
    protected Button Button1;
    protected CheckBox CheckBox1;
    protected Button Button2;
    protected CheckBox CheckBox2;
    protected Button Button3;
    protected DropDownList ddlLoginMethod;
    protected Button Button4;
    protected Label lblError;

    protected void Page_Load(object sender, EventArgs e)
    {
        // Called on every request, postbacks included, before any control is filled.
        SecurityAgent.AuthenticateArchive();
        // Loading only on the first request keeps postbacks from replacing what the user typed
        // with database values, since the controls keep their state across postbacks.
        if (!IsPostBack)
        {
            getParams();
            getParamByID("200");
        }
        // Page_Load runs before the button handlers, so the message is cleared here and a click
        // handler can set it again on the same request.
        lblError.Text = ""; 
    }

    private void getParams()
    {
        string theConnection = Helper.dbConnectionLive();
        OracleConnection conn = new OracleConnection(theConnection);
        conn.Open();

        OracleCommand cmd = new OracleCommand();
        cmd.Connection = conn;

        // Set the command text on the command.
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "SYSTEM_PARAM_EDITOR.get_parametes";

        cmd.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_output", OracleType.Cursor).Direction = ParameterDirection.Output;

        cmd.Parameters["p_lang"].Value = "EN";
        // Session["uid"] must be set, because ToString on a missing entry throws a
        // NullReferenceException.
        cmd.Parameters["p_current_uid"].Value = Session["uid"].ToString();

        // Fill the DataSet.
        OracleDataAdapter adapter = new OracleDataAdapter(cmd);
        DataSet ds = new DataSet();
        // The p_output cursor becomes ds.Tables[0].
        adapter.Fill(ds);

        // Rows are read by position, with column 2 holding the value: rows 0 to 3 feed txtPass,
        // TextBox1, CheckBox1 and CheckBox2. The cursor needs at least four rows in that order, or
        // Rows throws an IndexOutOfRangeException.
        txtPass.Text = ds.Tables[0].Rows[0][2].ToString();
        TextBox1.Text = ds.Tables[0].Rows[1][2].ToString();
        string output = ds.Tables[0].Rows[2][2].ToString();
        // Only an exact "Y" sets the box. Any other value, including "y", leaves Checked as it
        // was.
        if (output.Equals("Y"))
        {
            CheckBox1.Checked = true;
        }
        output = ds.Tables[0].Rows[3][2].ToString();
        if (output.Equals("Y"))
        {
            CheckBox2.Checked = true;
        }

        conn.Close();
    }

    private void getParamByID(string ID)
    {
        string theConnection = Helper.dbConnectionLive();
        OracleConnection conn = new OracleConnection(theConnection);
        conn.Open();

        OracleCommand cmd = new OracleCommand();
        cmd.Connection = conn;

        // Set the command text on the command.
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "SYSTEM_PARAM_EDITOR.get_parameter_by_id";

        cmd.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_param_id", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_output", OracleType.Cursor).Direction = ParameterDirection.Output;

        // The string ID is sent into a Number parameter. Page_Load passes "200", the same ID that
        // Button4 saves.
        cmd.Parameters["p_param_id"].Value = ID;
        cmd.Parameters["p_lang"].Value = "EN";
        cmd.Parameters["p_current_uid"].Value = Session["uid"].ToString();

        // Fill the DataSet.
        OracleDataAdapter adapter = new OracleDataAdapter(cmd);
        DataSet ds = new DataSet();
        adapter.Fill(ds);

        // Setting SelectedValue to a value that is not among the drop-down items throws an
        // ArgumentOutOfRangeException.
        ddlLoginMethod.SelectedValue = ds.Tables[0].Rows[0][2].ToString();

        conn.Close();
    }

    private void setParam(int ID)
    {
        // Writes use a different connection helper from the reads above.
        string theConnection = Helper.dbConnection();
        OracleConnection conn = new OracleConnection(theConnection);
        conn.Open();

        OracleCommand cmd = new OracleCommand();
        cmd.Connection = conn;

        // Set the command text on the command.
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "SYSTEM_PARAM_EDITOR.edit_parameter";

        cmd.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_param_id", OracleType.Number).Direction = ParameterDirection.Input;        
        cmd.Parameters.Add("p_new_value", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;

        cmd.Parameters["p_lang"].Value = "EN";
        cmd.Parameters["p_current_uid"].Value = Session["uid"].ToString();
        cmd.Parameters["p_param_id"].Value = ID;

        // The ID picks which control supplies p_new_value: 2 uses txtPass, 4 uses TextBox1, 5 uses
        // CheckBox1, 10 uses CheckBox2 and 200 uses ddlLoginMethod. Any other ID leaves
        // p_new_value with no value.
        if (ID == 2)
        {
            cmd.Parameters["p_new_value"].Value = txtPass.Text;
        }

        if (ID == 4)
        {
            cmd.Parameters["p_new_value"].Value = TextBox1.Text;
        }

        if (ID == 5)
        {
            // Check boxes are stored as "Y" or "N", which matches the "Y" test in getParams. For
            // example, clearing CheckBox1 and clicking Button2 sends ID 5 with "N".
            if (CheckBox1.Checked)
            {
                cmd.Parameters["p_new_value"].Value = "Y";
            }
            else
            {
                cmd.Parameters["p_new_value"].Value = "N";
            }
        }

        if (ID == 10)
        {
            if (CheckBox2.Checked)
            {
                cmd.Parameters["p_new_value"].Value = "Y";
            }
            else
            {
                cmd.Parameters["p_new_value"].Value = "N";
            }
        }

        if (ID == 200)
        {
            cmd.Parameters["p_new_value"].Value = ddlLoginMethod.SelectedValue;
        }        
        
        // The p_res_code, p_res_type and p_res_msg outputs are not read here, so the messages the
        // callers show do not depend on them.
        cmd.ExecuteNonQuery();
        conn.Close();
    }

    protected void btnSave_Click(object sender, EventArgs e)
    {
        // Only an empty box is rejected. Any other text goes to the procedure as typed.
        if (txtPass.Text.Length == 0)
        {
            lblError.Text = "please enter a number";
            return;
        }
        setParam(2);
        lblError.Text = "Password Validity Period saved";
    }
    
    protected void Button1_Click(object sender, EventArgs e)
    {
        if (TextBox1.Text.Length == 0)
        {
            lblError.Text = "please enter a number";
            return;
        }
        setParam(4);
        lblError.Text = "Other Claim Account saved";
    }
    protected void Button2_Click(object sender, EventArgs e)
    {
        // No check is needed here, because a check box always yields either "Y" or "N".
        setParam(5);
        lblError.Text = "Cash Recon Single ON saved";
    }
    protected void Button3_Click(object sender, EventArgs e)
    {
        setParam(10);
        lblError.Text = "Use Current Session saved";
    }
    protected void Button4_Click(object sender, EventArgs e)
    {
        // This saves under ID 200, the same ID that Page_Load reads back into the drop-down.
        setParam(200);
        lblError.Text = "Login Method saved";
    }
}
