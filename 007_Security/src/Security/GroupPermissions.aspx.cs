/*
 * Maintains which pages a security group may use, and which functions it holds within each page,
 * with add, delete, approve and decline actions. The group id comes from the gid query string on
 * every request and the acting user from Session["uid"]. Every change goes to a stored procedure
 * in the SEC_GROUP_MAINTAIN package, which reports success as result code 0 along with a message.
 * GridView1 lists the group's pages and ddlPages the pages it does not have yet. A row's view
 * command stores its page id in ViewState, so the function panel's dropdown, grid and handlers
 * work on that page. After each change the affected list is reloaded from the database rather than
 * edited in place.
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

public partial class GroupPermissions : System.Web.UI.Page
{
    /// <summary>
    /// Runs before any control event handler on a postback, so clearing lblError here means each
    /// handler's message shows for one response only. On the first request it hides both edit
    /// panels and fills the grid and the dropdown; later postbacks keep their bound data through
    /// view state.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            pnlControls.Visible = false;
            pnl_pageFunctions.Visible = false;
            // GName is display text from the query string and is HTML-encoded before going into
            // the literal; the group id used in queries comes separately from gid.
            LiteralGroupName.Text = HttpUtility.HtmlEncode(Request.QueryString["GName"]);
            getGroupPages();
            getPages();
        }
        lblError.Text = "";
    }

    /// <summary>
    /// Fills ddlPages with the pages the group in the gid query string does not have yet, read from
    /// a ref cursor output of get_group_unassigned_pages. The adapter turns the cursor into the
    /// DataSet's first table, and the dropdown binds to that table.
    /// </summary>
    private void getPages()
    {
        string connString = Helper.dbConnection();
        using (OracleConnection conn = new OracleConnection(connString))
        {
        conn.Open();

        OracleCommand cmd = new OracleCommand();
        cmd.Connection = conn;
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "sec_group_maintain.get_group_unassigned_pages";
        cmd.Parameters.Add("p_gid", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_pages", OracleType.Cursor).Direction = ParameterDirection.Output;

        // p_gid is read from the query string on each call, so the group stays the same across
        // postbacks only while the URL keeps it.
        cmd.Parameters["p_gid"].Value = Request.QueryString["gid"];
        // Language is fixed at EN in every call in this class that takes p_lang.
        cmd.Parameters["p_lang"].Value = "EN";

        OracleDataAdapter da = new OracleDataAdapter(cmd);
        DataSet ds = new DataSet();
        da.Fill(ds);

        // Closing before binding works because the DataSet holds a disconnected copy of the rows;
        // disposing at the end of the using block would also close it.
        conn.Close();

        ddlPages.DataSource = ds;
        ddlPages.DataBind();
        }
    }

    /// <summary>
    /// Loads the group's currently assigned pages into GridView1 from get_group_pages, with the
    /// same gid and EN inputs as getPages. It is called again after every page-level change, so the
    /// membership and status shown in the grid come from the database.
    /// </summary>
    private void getGroupPages()
    {
        string connString = Helper.dbConnection();
        using (OracleConnection conn = new OracleConnection(connString))
        {
        conn.Open();

        OracleCommand cmd = new OracleCommand();
        cmd.Connection = conn;
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "SEC_GROUP_MAINTAIN.get_group_pages";
        cmd.Parameters.Add("p_gid", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_grp_pages", OracleType.Cursor).Direction = ParameterDirection.Output;

        cmd.Parameters["p_lang"].Value = "EN";
        cmd.Parameters["p_gid"].Value = Request.QueryString["gid"];        

        OracleDataAdapter da = new OracleDataAdapter(cmd);
        DataSet ds = new DataSet();
        da.Fill(ds);

        conn.Close();

        // The DataKeys this bind creates hold each row's page id, which GridView1_RowCommand looks
        // up by row index.
        GridView1.DataSource = ds;
        GridView1.DataBind();

       
        }
    }

    /// <summary>
    /// Removes one page from the group by calling assign_group_pages. Returns true only when
    /// p_res_code reads exactly "0"; error receives p_res_msg in either case, so callers show it
    /// only on failure. Session["uid"] must be set, because its ToString result is sent as the
    /// acting user.
    /// </summary>
    private bool deletePage(string pageID, ref string error)
    {
        string connString = Helper.dbConnection();
        using (OracleConnection conn = new OracleConnection(connString))
        {
        conn.Open();

        OracleCommand cmd = new OracleCommand();
        cmd.Connection = conn;
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "SEC_GROUP_MAINTAIN.assign_group_pages";
        cmd.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_gid", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_pid", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_action", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_add_fn_list", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_del_fn_list", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;

        cmd.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;

        cmd.Parameters["p_gid"].Value = Request.QueryString["gid"];
        cmd.Parameters["p_pid"].Value = pageID;
        // D selects removal in assign_group_pages; addPage passes A to the same procedure.
        cmd.Parameters["p_action"].Value = "D";
        // No function-level changes accompany the page change, so both lists go as database NULL
        // rather than as empty strings.
        cmd.Parameters["p_add_fn_list"].Value = OracleString.Null;
        cmd.Parameters["p_del_fn_list"].Value = OracleString.Null;
        cmd.Parameters["p_lang"].Value = "EN";
        cmd.Parameters["p_current_uid"].Value = Session["uid"].ToString();

        // Output parameters keep their values in the parameter collection after the connection
        // closes, which is why they can be read after Close.
        cmd.ExecuteNonQuery();
        conn.Close();

        string res_code = cmd.Parameters["p_res_code"].Value.ToString();
        error = cmd.Parameters["p_res_msg"].Value.ToString();
        // The Number output is compared as text: a code of 0 passes, and any other code, including
        // an empty value, returns false.
        if (res_code == "0")
        {
            return true;
        }
        else
        {
            return false;
        }
        }
    }

    /// <summary>
    /// Same call as deletePage with action A, adding the page given by pageID (the selected
    /// ddlPages value) to the group. Returns true on code "0" and always copies the procedure's
    /// message into error.
    /// </summary>
    private bool addPage(string pageID, ref string error)
    {
        string connString = Helper.dbConnection();
        using (OracleConnection conn = new OracleConnection(connString))
        {
        conn.Open();

        OracleCommand cmd = new OracleCommand();
        cmd.Connection = conn;
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "SEC_GROUP_MAINTAIN.assign_group_pages";
        cmd.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_gid", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_pid", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_action", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_add_fn_list", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_del_fn_list", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;

        cmd.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;

        cmd.Parameters["p_gid"].Value = Request.QueryString["gid"];
        cmd.Parameters["p_pid"].Value = pageID;
        cmd.Parameters["p_action"].Value = "A";
        cmd.Parameters["p_add_fn_list"].Value = OracleString.Null;
        cmd.Parameters["p_del_fn_list"].Value = OracleString.Null;
        cmd.Parameters["p_lang"].Value = "EN";
        cmd.Parameters["p_current_uid"].Value = Session["uid"].ToString();

        cmd.ExecuteNonQuery();
        conn.Close();

        string res_code = cmd.Parameters["p_res_code"].Value.ToString();
        error = cmd.Parameters["p_res_msg"].Value.ToString();
        if (res_code == "0")
        {
            return true;
        }
        else
        {
            return false;
        }
        }
    }
    /// <summary>
    /// Handles the four command names from GridView1 rows. Each parses CommandArgument as the row
    /// index and reads the page id from DataKeys at that index, so the buttons must pass the row
    /// index as their argument. Delete, approve and decline rebind only the grid, so ddlPages keeps
    /// its old items until getPages runs again.
    /// </summary>
    protected void GridView1_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        if (e.CommandName.Equals("d"))
        {
            // An argument of "2", for example, selects the third row and its key in DataKeys.
            int row = int.Parse(e.CommandArgument.ToString());
            string pageID = GridView1.DataKeys[row].Value.ToString();
            string error = "";
            bool success = deletePage(pageID, ref error);
            if (success)
            {
                lblError.Text = "Page Permission Deleted";
            }
            else
            {
                lblError.Text = error;
            }
            getGroupPages();
        }
        else if (e.CommandName.Equals("v"))
        {
            int row = int.Parse(e.CommandArgument.ToString());
            string pageID = GridView1.DataKeys[row].Value.ToString();
            // The page name shown above the function panel is taken from the row's first cell as
            // rendered text.
            string pageName = GridView1.Rows[row].Cells[0].Text;
            pnl_pageFunctions.Visible = true;
            getPageFunctions(pageID);
            getGroupPageFunctions(pageID);
            // Storing the page id in ViewState lets the later add-function and function-grid
            // postbacks work on this page; both read ViewState["pid"], so this command must have
            // run first.
            ViewState["pid"] = pageID;
            lblLegend.Text = pageName;
        }
        else if (e.CommandName.Equals("approve"))
        {
            int row = int.Parse(e.CommandArgument.ToString());
            string pageID = GridView1.DataKeys[row].Value.ToString();
            string error = "";
            bool success = approvePage(pageID, ref error);
            if (success)
            {
                lblError.Text = "Page status updated";
            }
            else
            {
                lblError.Text = error;
            }
            getGroupPages();
            
        }
        else if (e.CommandName.Equals("decline"))
        {
            int row = int.Parse(e.CommandArgument.ToString());
            string pageID = GridView1.DataKeys[row].Value.ToString();
            string error = "";
            bool success = declinePage(pageID, ref error);
            if (success)
            {
                lblError.Text = "Page status updated";
            }
            else
            {
                lblError.Text = error;
            }
            getGroupPages();          
        }
    }
    /// <summary>
    /// Shows the add panel and disables the page grid so its row commands cannot fire until the add
    /// is saved or cancelled.
    /// </summary>
    protected void btnAdd_Click(object sender, EventArgs e)
    {
        pnlControls.Visible = true;
        pnlGrid.Enabled = false;
    }
    protected void btnCancel_Click(object sender, EventArgs e)
    {
        pnlControls.Visible = false;
        pnlGrid.Enabled = true;
    }
    /// <summary>
    /// Assigns the page selected in ddlPages, then reloads both the grid and the dropdown so the
    /// new page moves from one list to the other. The grid is restored whatever the result.
    /// </summary>
    protected void btnSave_Click(object sender, EventArgs e)
    {
        string error="";
        bool success = addPage(ddlPages.SelectedValue,ref error);
        if (success)
        {
            lblError.Text = "Page Added";
        }
        else
        {
            lblError.Text = error;
        }
        // Both reloads run even when the add failed, so the lists always show what the database
        // currently holds.
        getGroupPages();
        getPages();
        pnlControls.Visible = false;
        pnlGrid.Enabled = true;
    }
    protected void GridView1_RowCreated(object sender, GridViewRowEventArgs e)
    {
    }

    /// <summary>
    /// Fills ddl_pageFunctions with the functions returned by sec_module_core.get_page_functions.
    /// The only input it is given is the page id, with no group id or language.
    /// </summary>
    private void getPageFunctions(string PID)
    {
        string connString = Helper.dbConnection();
        OracleConnection conn = new OracleConnection(connString);
        conn.Open();

        OracleCommand cmd = new OracleCommand();
        cmd.Connection = conn;
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "sec_module_core.get_page_functions";
       
        cmd.Parameters.Add("p_pid", OracleType.Number).Direction = ParameterDirection.Input;
       
        cmd.Parameters.Add("p_page_fns", OracleType.Cursor).Direction = ParameterDirection.Output;
        
        cmd.Parameters["p_pid"].Value = PID;
        
        OracleDataAdapter da = new OracleDataAdapter(cmd);
        DataSet ds = new DataSet();
        da.Fill(ds);

        conn.Close();

        ddl_pageFunctions.DataSource = ds;
        ddl_pageFunctions.DataBind();
    }

    /// <summary>
    /// Loads the functions the group holds on page PID into grd_pageFunctions, using the gid query
    /// string for the group. It is called when a page is viewed and after each function change,
    /// always with the page being shown.
    /// </summary>
    private void getGroupPageFunctions(string PID)
    {
        string connString = Helper.dbConnection();
        using (OracleConnection conn = new OracleConnection(connString))
        {
        conn.Open();

        OracleCommand cmd = new OracleCommand();
        cmd.Connection = conn;
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "sec_group_maintain.get_all_group_page_functions";
        cmd.Parameters.Add("p_gid", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_pid", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_functions", OracleType.Cursor).Direction = ParameterDirection.Output;
        cmd.Parameters["p_pid"].Value = PID;
        cmd.Parameters["p_gid"].Value = Request.QueryString["gid"];

        OracleDataAdapter da = new OracleDataAdapter(cmd);
        DataSet ds = new DataSet();
        da.Fill(ds);

        conn.Close();

        grd_pageFunctions.DataSource = ds;
        grd_pageFunctions.DataBind();
        }
    }


    /// <summary>
    /// Calls approve_sec_page for the group and page, with the acting user taken from the session.
    /// Returns true only for result code "0" and hands back p_res_msg in error either way.
    /// </summary>
    private bool approvePage(string pageID, ref string error)
    {
        string connString = Helper.dbConnection();
        using (OracleConnection conn = new OracleConnection(connString))
        {
        conn.Open();

        OracleCommand cmd = new OracleCommand();
        cmd.Connection = conn;
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "SEC_GROUP_MAINTAIN.approve_sec_page";
        cmd.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_gid", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_pid", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;

        cmd.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;

        cmd.Parameters["p_gid"].Value = Request.QueryString["gid"];
        cmd.Parameters["p_pid"].Value = pageID;
        cmd.Parameters["p_lang"].Value = "EN";
        cmd.Parameters["p_current_uid"].Value = Session["uid"].ToString();

        cmd.ExecuteNonQuery();
        conn.Close();

        string res_code = cmd.Parameters["p_res_code"].Value.ToString();
        error = cmd.Parameters["p_res_msg"].Value.ToString();
        if (res_code == "0")
        {
            return true;
        }
        else
        {
            return false;
        }
        }
    }

    /// <summary>
    /// Counterpart of approvePage that calls decline_sec_page with the same inputs and the same
    /// result handling.
    /// </summary>
    private bool declinePage(string pageID, ref string error)
    {
        string connString = Helper.dbConnection();
        using (OracleConnection conn = new OracleConnection(connString))
        {
        conn.Open();

        OracleCommand cmd = new OracleCommand();
        cmd.Connection = conn;
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "SEC_GROUP_MAINTAIN.decline_sec_page";
        cmd.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_gid", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_pid", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;

        cmd.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;

        cmd.Parameters["p_gid"].Value = Request.QueryString["gid"];
        cmd.Parameters["p_pid"].Value = pageID;
        cmd.Parameters["p_lang"].Value = "EN";
        cmd.Parameters["p_current_uid"].Value = Session["uid"].ToString();

        cmd.ExecuteNonQuery();
        conn.Close();

        string res_code = cmd.Parameters["p_res_code"].Value.ToString();
        error = cmd.Parameters["p_res_msg"].Value.ToString();
        if (res_code == "0")
        {
            return true;
        }
        else
        {
            return false;
        }
        }
    }


    /// <summary>
    /// Grants functionId on pageId to groupId through add_group_page_function. It returns the
    /// numeric result code itself rather than a flag, with p_res_msg copied into erroMsg. int.Parse
    /// assumes p_res_code comes back as an integer.
    /// </summary>
    private int addFunction(string groupId, string pageId, string functionId, ref string erroMsg)
    {
        string connString = Helper.dbConnection();
        using (OracleConnection conn = new OracleConnection(connString))
        {
        conn.Open();

        OracleCommand cmd = new OracleCommand();
        cmd.Connection = conn;
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "SEC_GROUP_MAINTAIN.add_group_page_function";
        cmd.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_gid", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_pid", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_fid", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;

        cmd.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;

        cmd.Parameters["p_gid"].Value = groupId;
        cmd.Parameters["p_pid"].Value = pageId;
        cmd.Parameters["p_fid"].Value = functionId;
        cmd.Parameters["p_lang"].Value = "EN";
        cmd.Parameters["p_current_uid"].Value = Session["uid"].ToString();

        cmd.ExecuteNonQuery();
        conn.Close();

        string res_code = cmd.Parameters["p_res_code"].Value.ToString();
        erroMsg = cmd.Parameters["p_res_msg"].Value.ToString();

        return int.Parse(res_code);

      
        }
    }
    /// <summary>
    /// Adds the function chosen in ddl_pageFunctions to the page currently shown in the function
    /// panel. ViewState["pid"] is set only by the view command in GridView1, so this button relies
    /// on a page having been viewed first. The function grid is reloaded only on code 0; any other
    /// code shows the procedure's message.
    /// </summary>
    protected void btn_AddFnction_Click(object sender, EventArgs e)
    {
        string groupId = Request.QueryString["gid"];
        string pageId = ViewState["pid"].ToString();
        string functionId = ddl_pageFunctions.SelectedValue.ToString();

        string errorMsg = "";

        int res = addFunction(groupId, pageId, functionId, ref errorMsg);

        if (res == 0)
        {
            lblError.Text = "The Function added successfully";
            getGroupPageFunctions(ViewState["pid"].ToString());
        }
        else
        {
            lblError.Text = errorMsg;
        }
    }
    /// <summary>
    /// Dispatches the del, approve and decline commands from the function grid. The row index is
    /// parsed and the function id looked up before the command name is checked, so every command on
    /// this grid must carry an integer row index. Only failures set lblError, which otherwise stays
    /// as Page_Load cleared it, and the grid is rebound after any command.
    /// </summary>
    protected void grd_pageFunctions_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        string command = e.CommandName;
        int rowIndex = int.Parse(e.CommandArgument.ToString());

        string functionId = grd_pageFunctions.DataKeys[rowIndex].Value.ToString();
        string groupId = Request.QueryString["gid"];
        string pageId = ViewState["pid"].ToString();
        
        string errorMsg = "";
        int res;
        if (command.Equals("del"))
        {
            res = deleteFunction(groupId, pageId, functionId, ref errorMsg);
            if (res != 0)
            { 
                lblError.Text = errorMsg;
            }
        }
        else if (command.Equals("approve"))
        {
            res = approveFunction(groupId, pageId, functionId, ref errorMsg);
            if (res != 0)
            {
                lblError.Text = errorMsg;
            }
        }
        else if (command.Equals("decline"))
        {
            res = declineFunction(groupId, pageId, functionId, ref errorMsg);
            if (res != 0)
            {
                lblError.Text = errorMsg;
            }    
        }
        // Rebinding uses pageId from ViewState, the page whose functions are on screen.
        getGroupPageFunctions(pageId);
        
        
    }


    /// <summary>
    /// Removes the function from the group's page via delete_function. Returns the procedure's
    /// result code, which the caller treats as success when it is 0, and puts its message in
    /// errorMsg.
    /// </summary>
    private int deleteFunction(string groupId, string pageId, string functionId, ref string errorMsg)
    {

        string connString = Helper.dbConnection();
        using (OracleConnection conn = new OracleConnection(connString))
        {
        conn.Open();

        OracleCommand cmd = new OracleCommand();
        cmd.Connection = conn;
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "SEC_GROUP_MAINTAIN.delete_function";
        cmd.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_gid", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_pid", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_fid", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;

        cmd.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;

        cmd.Parameters["p_gid"].Value = groupId;
        cmd.Parameters["p_pid"].Value = pageId;
        cmd.Parameters["p_fid"].Value = functionId;
        cmd.Parameters["p_lang"].Value = "EN";
        cmd.Parameters["p_current_uid"].Value = Session["uid"].ToString();

        cmd.ExecuteNonQuery();
        conn.Close();

        string res_code = cmd.Parameters["p_res_code"].Value.ToString();
        errorMsg = cmd.Parameters["p_res_msg"].Value.ToString();

        return int.Parse(res_code);

        }
    }

    /// <summary>
    /// Declines the function for the group's page via decline_sec_function; the parameters and
    /// result handling match deleteFunction and approveFunction.
    /// </summary>
    private int declineFunction(string groupId, string pageId, string functionId, ref string errorMsg)
    {
        string connString = Helper.dbConnection();
        using (OracleConnection conn = new OracleConnection(connString))
        {
        conn.Open();

        OracleCommand cmd = new OracleCommand();
        cmd.Connection = conn;
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "SEC_GROUP_MAINTAIN.decline_sec_function";

        cmd.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_gid", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_pid", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_fid", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;

        cmd.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;

        cmd.Parameters["p_gid"].Value = groupId;
        cmd.Parameters["p_pid"].Value = pageId;
        cmd.Parameters["p_fid"].Value = functionId;
        cmd.Parameters["p_lang"].Value = "EN";
        cmd.Parameters["p_current_uid"].Value = Session["uid"].ToString();

        cmd.ExecuteNonQuery();
        conn.Close();

        string res_code = cmd.Parameters["p_res_code"].Value.ToString();
        errorMsg = cmd.Parameters["p_res_msg"].Value.ToString();

        return int.Parse(res_code);
 
 
 
        }
    }

    /// <summary>
    /// Approves the function for the group's page via approve_sec_function, returning the integer
    /// result code and setting errorMsg to p_res_msg.
    /// </summary>
    private int approveFunction(string groupId, string pageId, string functionId, ref string errorMsg)
    {
        string connString = Helper.dbConnection();
        using (OracleConnection conn = new OracleConnection(connString))
        {
        conn.Open();

        OracleCommand cmd = new OracleCommand();
        cmd.Connection = conn;
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "SEC_GROUP_MAINTAIN.approve_sec_function";
        cmd.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_gid", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_pid", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_fid", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;

        cmd.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;

        cmd.Parameters["p_gid"].Value = groupId;
        cmd.Parameters["p_pid"].Value = pageId;
        cmd.Parameters["p_fid"].Value = functionId;
        cmd.Parameters["p_lang"].Value = "EN";
        cmd.Parameters["p_current_uid"].Value = Session["uid"].ToString();

        cmd.ExecuteNonQuery();
        conn.Close();

        string res_code = cmd.Parameters["p_res_code"].Value.ToString();
        errorMsg = cmd.Parameters["p_res_msg"].Value.ToString();

        return int.Parse(res_code);
        }
    }
}
