using System;
using System.Data;
using System.Data.OracleClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;



public partial class Groups : System.Web.UI.Page
{

    #region Events
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            pnlControls.Visible = false;
            getGroups();
        }
        lblError.Text = "";
    }

    private void getGroups()
    {
        string connstring = Helper.dbConnection();
        OracleConnection conn = new OracleConnection(connstring);
        conn.Open();

        OracleCommand myCommand = new OracleCommand();
        myCommand.Connection = conn;
        myCommand.CommandType = CommandType.StoredProcedure;
        myCommand.CommandText = "SEC_GROUP_MAINTAIN.Get_Sec_Group";

        //Parameters

        // p_current_uid
        myCommand.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;

        // p_gid
        myCommand.Parameters.Add("p_gid", OracleType.Number).Direction = ParameterDirection.Input;

        // p_lang
        myCommand.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;

        //p_res_code
        myCommand.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;

        //p_res_type
        myCommand.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;

        //p_res_msg
        myCommand.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;


        myCommand.Parameters.Add("p_output", OracleType.Cursor).Direction = ParameterDirection.Output;

        myCommand.Parameters["p_lang"].Value = "EN";
        myCommand.Parameters["p_current_uid"].Value = Session["uid"].ToString();
        myCommand.Parameters["p_gid"].Value = OracleNumber.Null;
        

        OracleDataAdapter myDA = new OracleDataAdapter(myCommand);

        DataSet myDS = new DataSet();
        myDA.Fill(myDS);

        conn.Close();

        //COsmetic changes
        GridView1.DataSource = myDS;
        GridView1.DataBind();
    }

    private bool deleteGroup(string groupID, ref string error)
    {
        string connstring = Helper.dbConnection();
        OracleConnection conn = new OracleConnection(connstring);
        conn.Open();
        try
        {

        OracleCommand myCommand = new OracleCommand();
        myCommand.Connection = conn;
        myCommand.CommandType = CommandType.StoredProcedure;
        myCommand.CommandText = "SEC_GROUP_MAINTAIN.Delete_Sec_Group";

        //Parameters

        // p_current_uid
        myCommand.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;

        // p_gid
        myCommand.Parameters.Add("p_gid", OracleType.Number).Direction = ParameterDirection.Input;

        // p_lang
        myCommand.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;

        //p_res_code
        myCommand.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;

        //p_res_type
        myCommand.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;

        //p_res_msg
        myCommand.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;

        myCommand.Parameters["p_gid"].Value = groupID;
        myCommand.Parameters["p_lang"].Value = "EN";
        //get userID
        myCommand.Parameters["p_current_uid"].Value = Session["uid"].ToString();

        myCommand.ExecuteNonQuery();

        conn.Close();

        //COsmetic changes
        string result;

        result = myCommand.Parameters["p_res_code"].Value.ToString();

        error = myCommand.Parameters["p_res_msg"].Value.ToString();



        if (result == "0")
        {
            return true;
        }
        else
        {
            return false;
        }
        }
        finally
        {
            conn.Close();
        }
    }

    private bool canDeleteGroup(string groupID, ref string error)
    {
        string connstring = Helper.dbConnection();
        OracleConnection conn = new OracleConnection(connstring);
        conn.Open();

        OracleCommand myCommand = new OracleCommand();
        myCommand.Connection = conn;
        myCommand.CommandType = CommandType.StoredProcedure;
        myCommand.CommandText = "SEC_GROUP_MAINTAIN.Can_Delete";

        //Parameters

        // p_gid
        myCommand.Parameters.Add("p_gid", OracleType.Number).Direction = ParameterDirection.Input;

        // p_lang
        myCommand.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;

        //p_res_code
        myCommand.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;

        //p_res_type
        myCommand.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;

        //p_res_msg
        myCommand.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;

        myCommand.Parameters["p_gid"].Value = groupID;
        myCommand.Parameters["p_lang"].Value = "EN";

        myCommand.ExecuteNonQuery();

        conn.Close();

        //COsmetic changes
        string result;

        result = myCommand.Parameters["p_res_code"].Value.ToString();

        error = myCommand.Parameters["p_res_msg"].Value.ToString();



        if (result == "0")
        {
            return true;
        }
        else
        {
            return false;
        }
    }


    private bool addGroup(string groupName, string groupDesc, ref string error)
    {
        string connstring = Helper.dbConnection();
        OracleConnection conn = new OracleConnection(connstring);
        conn.Open();
        try
        {

        OracleCommand myCommand = new OracleCommand();
        myCommand.Connection = conn;
        myCommand.CommandType = CommandType.StoredProcedure;
        myCommand.CommandText = "SEC_GROUP_MAINTAIN.Create_Sec_Group";

        //Parameters

        // p_current_uid
        myCommand.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;

        // p_group_name
        myCommand.Parameters.Add("p_group_name", OracleType.VarChar).Direction = ParameterDirection.Input;

        // p_group_desc
        myCommand.Parameters.Add("p_group_desc", OracleType.VarChar).Direction = ParameterDirection.Input;

        // p_lang
        myCommand.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;

        //p_res_code
        myCommand.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;

        //p_res_type
        myCommand.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;

        //p_res_msg
        myCommand.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;

        myCommand.Parameters["p_group_name"].Value = groupName;
        myCommand.Parameters["p_group_desc"].Value = groupDesc;
        myCommand.Parameters["p_lang"].Value = "EN";
        myCommand.Parameters["p_current_uid"].Value = Session["uid"].ToString();

        myCommand.ExecuteNonQuery();

        conn.Close();

        //COsmetic changes
        string result;

        result = myCommand.Parameters["p_res_code"].Value.ToString();

        error = myCommand.Parameters["p_res_msg"].Value.ToString();



        if (result == "0")
        {
            return true;
        }
        else
        {
            return false;
        }
        }
        finally
        {
            conn.Close();
        }


    }

    private bool updateGroup(string groupID, string groupName, string groupDesc, string status, ref string error)
    {
        string connstring = Helper.dbConnection();
        OracleConnection conn = new OracleConnection(connstring);
        conn.Open();
        try
        {

        OracleCommand myCommand = new OracleCommand();
        myCommand.Connection = conn;
        myCommand.CommandType = CommandType.StoredProcedure;
        myCommand.CommandText = "SEC_GROUP_MAINTAIN.Update_Sec_Group";

        //Parameters

        // p_current_uid
        myCommand.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;

        // p_gid
        myCommand.Parameters.Add("p_gid", OracleType.VarChar).Direction = ParameterDirection.Input;

        // p_group_name
        myCommand.Parameters.Add("p_group_name", OracleType.VarChar).Direction = ParameterDirection.Input;

        // p_group_desc
        myCommand.Parameters.Add("p_group_desc", OracleType.VarChar).Direction = ParameterDirection.Input;

        // p_status
        myCommand.Parameters.Add("p_status", OracleType.VarChar).Direction = ParameterDirection.Input;

        // p_lang
        myCommand.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;

        //p_res_code
        myCommand.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;

        //p_res_type
        myCommand.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;

        //p_res_msg
        myCommand.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;

        myCommand.Parameters["p_gid"].Value = groupID;
        myCommand.Parameters["p_group_name"].Value = groupName;
        myCommand.Parameters["p_group_desc"].Value = groupDesc;
        myCommand.Parameters["p_status"].Value = status;
        myCommand.Parameters["p_lang"].Value = "EN";
        myCommand.Parameters["p_current_uid"].Value = Session["uid"].ToString();

        myCommand.ExecuteNonQuery();

        conn.Close();

        //COsmetic changes
        string result;

        result = myCommand.Parameters["p_res_code"].Value.ToString();

        error = myCommand.Parameters["p_res_msg"].Value.ToString();



        if (result == "0")
        {
            return true;
        }
        else
        {
            return false;
        }
        }
        finally
        {
            conn.Close();
        }
    }

    protected void GridView1_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        if (e.CommandName.Equals("d"))
        {
            //delete
            int index = int.Parse(e.CommandArgument.ToString());
            string uid = GridView1.DataKeys[index].Value.ToString();


            string result = "";

            //check if its free to delete or not
            bool a = canDeleteGroup(uid, ref result);
            if (a)
            {
                a = deleteGroup(uid, ref result);
                if (a)
                {
                    lblError.ForeColor = System.Drawing.Color.DarkGreen;
                    lblError.Text = "Group Delete request sent.";
                }
                else
                {
                    lblError.Text = result;
                }
            }
            else
            {
                lblError.Text = result;
            }

            getGroups();
        }
        else if (e.CommandName.Equals("u"))
        {
            //update
            int index = int.Parse(e.CommandArgument.ToString());
            string uid = GridView1.DataKeys[index].Value.ToString();



            ViewState["mode"] = "u";
            lbl_addUpdateLegandText.Text = "Update Group \"" + GridView1.Rows[index].Cells[0].Text + "\"";
            pnlControls.Visible = true;
            pnlGrid.Enabled = false;
            ViewState["uid"] = uid;

            txtGroupName.Text = HttpUtility.HtmlDecode(GridView1.Rows[index].Cells[0].Text.Replace("&nbsp;", ""));
            txtDesc.Text = HttpUtility.HtmlDecode(GridView1.Rows[index].Cells[1].Text.Replace("&nbsp;", ""));
            string status = GridView1.Rows[index].Cells[2].Text;

            if (status.Equals("1"))
            {
                rdActive.Checked = true;
            }
            else
            {
                rdInActive.Checked = true;
            }
        }
        else if (e.CommandName.Equals("vp"))
        {
            //view permissions
            int index = int.Parse(e.CommandArgument.ToString());
            string uid = GridView1.DataKeys[index].Value.ToString();

            Response.Redirect("GroupPermissions.aspx?gid=" + uid + "&GName=" + GridView1.Rows[index].Cells[0].Text);
        }
        else if (e.CommandName.Equals("vr"))
        {
            //view report permissions
            int index = int.Parse(e.CommandArgument.ToString());
            string uid = GridView1.DataKeys[index].Value.ToString();

            Response.Redirect("ReportsGroupPermissions.aspx?gid=" + uid + "&GName=" + GridView1.Rows[index].Cells[0].Text);
        }
        else if (e.CommandName.Equals("approve"))
        {
            //approve
            int index = int.Parse(e.CommandArgument.ToString());
            string uid = GridView1.DataKeys[index].Value.ToString();


            string result = "";

            bool a = approveGroup(uid, ref result);
            if (a)
            {
                lblError.ForeColor = System.Drawing.Color.DarkGreen;
                lblError.Text = "Group status updated";
            }
            else
            {
                lblError.Text = result;
            }

            getGroups();
        }
        else if (e.CommandName.Equals("decline"))
        {
            //decline
            int index = int.Parse(e.CommandArgument.ToString());
            string uid = GridView1.DataKeys[index].Value.ToString();


            string result = "";

            bool a = declineGroup(uid, ref result);
            if (a)
            {
                lblError.ForeColor = System.Drawing.Color.DarkGreen;
                lblError.Text = "Group status updated";
            }
            else
            {
                lblError.Text = result;
            }

            getGroups();
        }
    }


    protected void btnAdd_Click(object sender, EventArgs e)
    {
        ViewState["mode"] = "a";
        lbl_addUpdateLegandText.Text = "Add New Group";
        pnlControls.Visible = true;
        pnlGrid.Enabled = false;
        clearControls();
    }
    protected void btnCancel_Click(object sender, EventArgs e)
    {
        ViewState["mode"] = null;
        ViewState["uid"] = null;
        pnlControls.Visible = false;
        pnlGrid.Enabled = true;
        clearControls();
    }
    protected void btnSave_Click(object sender, EventArgs e)
    {
        try
        {
            string mode = ViewState["mode"].ToString();
            string result = "";
            if (mode.Equals("a"))
            {
                bool a = addGroup(txtGroupName.Text, txtDesc.Text, ref result);
                if (a)
                {
                    lblError.ForeColor = System.Drawing.Color.DarkGreen;
                    lblError.Text = "Group Saved";
                }
                else
                {
                    lblError.Text = result;
                }
            }
            else if (mode.Equals("u"))
            {
                string uid = ViewState["uid"].ToString();
                string status = "";

                if (rdActive.Checked)
                {
                    status = "1";
                }
                else
                {
                    status = "0";
                }
                bool a = updateGroup(uid, txtGroupName.Text, txtDesc.Text, status, ref result);
                if (a)
                {
                    lblError.ForeColor = System.Drawing.Color.DarkGreen;
                    lblError.Text = "Group Saved";
                }
                else
                {
                    lblError.Text = result;
                }
            }

            getGroups();

            ViewState["mode"] = null;
            ViewState["uid"] = null;
            pnlControls.Visible = false;
            pnlGrid.Enabled = true;
            clearControls();
        }
        catch (Exception excep)
        {
            //Oracle error reporting
            //UNIQUE CONSTARINT VIOLATION
            if (excep.Message.Equals("ORA-00001: unique constraint (NCB.SEC_USER_UK) violated\n"))
            {
                setMessage("This group name already exists");
            }
            else
            {
                lblError.Text = excep.Message;
            }

        }

    }

    private void clearControls()
    {
        txtGroupName.Text = "";
        txtDesc.Text = "";
    }
    protected void GridView1_RowCreated(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.Header || e.Row.RowType == DataControlRowType.DataRow)
        {
            e.Row.Cells[2].Visible = false; //adjust your column no
        }
    }
    private void setMessage(string message)
    {
        /* Code to launch an Alert dialog box */
        ClientScript.RegisterClientScriptBlock(typeof(Button), "hello", "alert('" + message + "');", true);//Error message
    }
    #endregion

    #region helper
    private bool approveGroup(string groupID, ref string error)
    {
        string connstring = Helper.dbConnection();
        OracleConnection conn = new OracleConnection(connstring);
        conn.Open();
        try
        {

        OracleCommand myCommand = new OracleCommand();
        myCommand.Connection = conn;
        myCommand.CommandType = CommandType.StoredProcedure;
        myCommand.CommandText = "SEC_GROUP_MAINTAIN.approve_sec_group";

        //Parameters

        // p_current_uid
        myCommand.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;

        // p_gid
        myCommand.Parameters.Add("p_gid", OracleType.Number).Direction = ParameterDirection.Input;

        // p_lang
        myCommand.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;

        //p_res_code
        myCommand.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;

        //p_res_type
        myCommand.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;

        //p_res_msg
        myCommand.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;

        myCommand.Parameters["p_gid"].Value = groupID;
        myCommand.Parameters["p_lang"].Value = "EN";
        //get userID
        myCommand.Parameters["p_current_uid"].Value = Session["uid"].ToString();

        myCommand.ExecuteNonQuery();

        conn.Close();

        //COsmetic changes
        string result;

        result = myCommand.Parameters["p_res_code"].Value.ToString();

        error = myCommand.Parameters["p_res_msg"].Value.ToString();



        if (result == "0")
        {
            return true;
        }
        else
        {
            return false;
        }
        }
        finally
        {
            conn.Close();
        }
    }

    private bool declineGroup(string groupID, ref string error)
    {
        string connstring = Helper.dbConnection();
        OracleConnection conn = new OracleConnection(connstring);
        conn.Open();
        try
        {

        OracleCommand myCommand = new OracleCommand();
        myCommand.Connection = conn;
        myCommand.CommandType = CommandType.StoredProcedure;
        myCommand.CommandText = "SEC_GROUP_MAINTAIN.decline_sec_group";

        //Parameters

        // p_current_uid
        myCommand.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;

        // p_gid
        myCommand.Parameters.Add("p_gid", OracleType.Number).Direction = ParameterDirection.Input;

        // p_lang
        myCommand.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;

        //p_res_code
        myCommand.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;

        //p_res_type
        myCommand.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;

        //p_res_msg
        myCommand.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;

        myCommand.Parameters["p_gid"].Value = groupID;
        myCommand.Parameters["p_lang"].Value = "EN";
        //get userID
        myCommand.Parameters["p_current_uid"].Value = Session["uid"].ToString();

        myCommand.ExecuteNonQuery();

        conn.Close();

        //COsmetic changes
        string result;

        result = myCommand.Parameters["p_res_code"].Value.ToString();

        error = myCommand.Parameters["p_res_msg"].Value.ToString();



        if (result == "0")
        {
            return true;
        }
        else
        {
            return false;
        }
        }
        finally
        {
            conn.Close();
        }
    }
    #endregion
}
