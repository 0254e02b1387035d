/*
 * Searches Visa billing channel key records by channel name and keys, pages through the results
 * and edits one record. The search calls Get_VB_CHNL_KEYS with a page size and page number, and it
 * rebuilds the page list from a ROW_COUNT column only for page 1. The "u" row command copies the
 * row into hidden boxes, which hold the original values, and into editable controls. It then shows
 * the update panel and disables the grid panel. Saving looks up the record ID from the originals,
 * updates the record with the edited values and reloads page 1.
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
using EvlevexCSLoader;

/// <summary>
/// 
/// TO EDIT VISA BILLING CHANNEL KEYS
/// 
/// </summary>
public partial class UpdateVisaBilling : System.Web.UI.Page
{
    /// <summary>
    /// Set by Get_VB_ChannelKeys_ID and read by Update_VB_ChannelKeys within one request. Page
    /// fields are not kept across postbacks.
    /// </summary>
    public string pid, response;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            // The edit panel stays hidden until a row is chosen for update.
            pnlUpdate.Visible = false; 
            loadChannel();
        }
        lblError.Text = "";
       
    }
    /// <summary>
    /// LOAD CHANNEL NAMES
    /// </summary>
    private void loadChannel()
    {
        // Binds the same channel-name cursor to both the search list and the edit list, so both
        // offer the same names.
        string connectionString = Helper.dbConnection();
        OracleConnection dbConn1 = new OracleConnection(connectionString);
        dbConn1.Open();

        OracleCommand dbProc = new OracleCommand();
        dbProc.Connection = dbConn1;
        dbProc.CommandType = CommandType.StoredProcedure;

        dbProc.CommandText = "CS_SETTL_INFO_EDITOR.Get_VB_CHNL_NAME";
        dbProc.Parameters.Add("p_output_cur", OracleType.Cursor).Direction = ParameterDirection.Output;
        OracleDataAdapter dbAdapt = new OracleDataAdapter(dbProc);

        DataSet datSet = new DataSet();
        dbAdapt.Fill(datSet);
        ddlchname.DataSource = datSet;
        ddlchname.DataBind();
        ddlUpdatechname.DataSource = datSet;
        ddlUpdatechname.DataBind();
        dbConn1.Close();

    }
    /// <summary>
    /// LOAD CHANNELS KEYS FROM SETTLEMENT
    /// </summary>
    private void Get_VB_ChannelKeys(int pageSize, int pageNumber)
    {
        // Searches with the selected channel name and the keys text, one page at a time, with page
        // numbers starting at 1.
        string connectionString = Helper.dbConnection();
        OracleConnection dbConn1 = new OracleConnection(connectionString);
        dbConn1.Open();

        OracleCommand dbProc = new OracleCommand();
        dbProc.Connection = dbConn1;
        dbProc.CommandType = CommandType.StoredProcedure;

        dbProc.CommandType = CommandType.StoredProcedure;

        dbProc.CommandText = "CS_SETTL_INFO_EDITOR.Get_VB_CHNL_KEYS";

        dbProc.Parameters.Add("p_CHANNEL_NAME", OracleType.VarChar).Direction = ParameterDirection.Input;
        dbProc.Parameters.Add("p_CHANNEL_KEYS", OracleType.VarChar).Direction = ParameterDirection.Input;
        dbProc.Parameters.Add("p_page_size", OracleType.Number).Direction = ParameterDirection.Input;
        dbProc.Parameters.Add("p_page_num", OracleType.Number).Direction = ParameterDirection.Input;
        dbProc.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;
        dbProc.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        dbProc.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        dbProc.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        dbProc.Parameters.Add("p_output", OracleType.Cursor).Direction = ParameterDirection.Output;


        dbProc.Parameters["p_CHANNEL_NAME"].Value = ddlchname.SelectedValue;
        dbProc.Parameters["p_CHANNEL_KEYS"].Value = txtchkeys.Text;
        dbProc.Parameters["p_page_size"].Value = pageSize;
        dbProc.Parameters["p_page_num"].Value = pageNumber;
        dbProc.Parameters["p_lang"].Value = "EN";

        OracleDataAdapter dbAdapt = new OracleDataAdapter(dbProc);

        DataSet datSet = new DataSet();
        dbAdapt.Fill(datSet);
        int numberOfPages = 0;
        // ROW_COUNT in the first row is taken as the total number of matches. For example, 45
        // matches with a page size of 20 give 45/20 = 2.25, which rounds up to 3 pages. With no
        // rows the page count stays 0 and the page list ends up empty.
        if (datSet.Tables[0].Rows.Count > 0)
        {
            numberOfPages = int.Parse(Math.Ceiling((Double.Parse(datSet.Tables[0].Rows[0]["ROW_COUNT"].ToString()) / pageSize)).ToString());

        }
        dbConn1.Close();
        GridView1.DataSource = datSet;
        GridView1.DataBind();
        // The page list is rebuilt only for page 1, so choosing another page keeps the list and
        // its current selection.
        if (pageNumber == 1)
        {
            ddlPages.Items.Clear();
            for (int i = 1; i <= numberOfPages; i++)
                ddlPages.Items.Add(i.ToString());
        }
    }
    /// <summary>
    /// GET RECORD ID FROM SETTLEMENT (IN ORDER TO UPDATE)
    /// </summary>
    private void Get_VB_ChannelKeys_ID()
    {
        // Looks up the record ID from the original values saved in the hidden boxes when the row
        // was chosen, not from the edited values. The results go into the pid and response fields
        // rather than a return value.
        string connectionString = Helper.dbConnection();
        OracleConnection dbConn1 = new OracleConnection(connectionString);
        dbConn1.Open();

        OracleCommand dbProc = new OracleCommand();
        dbProc.Connection = dbConn1;
        dbProc.CommandType = CommandType.StoredProcedure;

        dbProc.CommandType = CommandType.StoredProcedure;

        dbProc.CommandText = "CS_SETTL_INFO_EDITOR.GET_VB_CHNL_KEYS_ID";
        dbProc.Parameters.Add("p_VB_CHNL_CODE", OracleType.VarChar).Direction = ParameterDirection.Input;
        dbProc.Parameters.Add("p_CHANNEL_NAME", OracleType.VarChar).Direction = ParameterDirection.Input;
        dbProc.Parameters.Add("p_CHANNEL_KEYS", OracleType.VarChar).Direction = ParameterDirection.Input;
        dbProc.Parameters.Add("p_CHANNEL_TYPE", OracleType.VarChar).Direction = ParameterDirection.Input;
        dbProc.Parameters.Add("P_ID", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        dbProc.Parameters.Add("P_RSP", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        
        dbProc.Parameters["p_VB_CHNL_CODE"].Value = txtHiddenChannelCode.Text;
        dbProc.Parameters["p_CHANNEL_NAME"].Value = txtHiddenchname.Text;
        dbProc.Parameters["p_CHANNEL_KEYS"].Value = txtHiddenchkeys.Text;
        dbProc.Parameters["p_CHANNEL_TYPE"].Value = txtHiddenBillType.Text;

        
        dbProc.ExecuteNonQuery();

        dbConn1.Close();

        pid = dbProc.Parameters["P_ID"].Value.ToString();
        response = dbProc.Parameters["P_RSP"].Value.ToString();

       

    }
    /// <summary>
    /// UPDATE CHANNEL KEYS
    /// </summary>
    /// <returns>results</returns>
    private bool Update_VB_ChannelKeys(ref string error)
    {
        string connectionString = Helper.dbConnection();
        OracleConnection dbConn1 = new OracleConnection(connectionString);
        dbConn1.Open();

        OracleCommand dbProc = new OracleCommand();
        dbProc.Connection = dbConn1;
        dbProc.CommandType = CommandType.StoredProcedure;

        dbProc.CommandText = "CS_SETTL_INFO_EDITOR.Update_VB_CHNL_KEYS";
        dbProc.Parameters.Add("P_ID", OracleType.VarChar).Direction = ParameterDirection.Input;
        dbProc.Parameters.Add("p_VB_CHNL_CODE", OracleType.Number).Direction = ParameterDirection.Input;
        dbProc.Parameters.Add("p_CHANNEL_NAME", OracleType.VarChar).Direction = ParameterDirection.Input;
        dbProc.Parameters.Add("p_CHANNEL_KEYS", OracleType.VarChar).Direction = ParameterDirection.Input;
        dbProc.Parameters.Add("p_CHANNEL_TYPE", OracleType.VarChar).Direction = ParameterDirection.Input;
        dbProc.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;
        dbProc.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        dbProc.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        dbProc.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        dbProc.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;

        // The ID lookup must run before P_ID is filled. If its response is not "Successful", an
        // empty ID is sent and the lookup's response is written to lblError.
        Get_VB_ChannelKeys_ID();

        if (response == "Successful")
        {
            dbProc.Parameters["P_ID"].Value = pid;
        }
        else
        {
            dbProc.Parameters["P_ID"].Value = "";
            lblError.Text = response;
        }
        dbProc.Parameters["p_VB_CHNL_CODE"].Value = txtUpdateChannelCode.Text;
        dbProc.Parameters["p_CHANNEL_NAME"].Value = ddlUpdatechname.SelectedValue;
        dbProc.Parameters["p_CHANNEL_KEYS"].Value = txtUpdatechkeys.Text;
        dbProc.Parameters["p_CHANNEL_TYPE"].Value = txtUpdateBillType.Text;
        dbProc.Parameters["p_lang"].Value = "EN";
        dbProc.Parameters["p_current_uid"].Value = Session["uid"].ToString();
        
        dbProc.ExecuteNonQuery();

        dbConn1.Close();

        string responseCode;

        // Success means p_res_code reads "0". The message is handed back through error either way.
        responseCode = dbProc.Parameters["p_res_code"].Value.ToString();
        error = dbProc.Parameters["p_res_msg"].Value.ToString();
        if (responseCode == "0")
            return true;
        else
            return false;
    }
    /// <summary>
    ///  Edit Grid View
    /// </summary>
    protected void GridView1_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        // Only the "u" command is handled. CommandArgument holds the row's index within the
        // current grid page and is used for both DataKeys and Rows.
        if (e.CommandName.Equals("u"))
        {
            pnlGrid.Enabled = false;
            pnlUpdate.Visible = true;
            int index = int.Parse(e.CommandArgument.ToString());
            string id = GridView1.DataKeys[index].Value.ToString();
            ViewState["mode"] = "u";

            pnlUpdate.Visible = true;
            pnlGrid.Enabled = false;

            // The hidden boxes keep the row's original values for the later ID lookup, and the
            // update controls below get the same values for editing.
            txtHiddenChannelCode.Text = id;
            // The grid HTML-encodes cell text and renders empty cells as &nbsp;, so that marker is
            // removed before decoding. Cell 0 is the hidden column; cells 1 to 3 feed the bill
            // type, channel name and keys.
            txtHiddenBillType.Text = HttpUtility.HtmlDecode(GridView1.Rows[index].Cells[1].Text.Replace("&nbsp;", ""));
            txtHiddenchname.Text = HttpUtility.HtmlDecode(GridView1.Rows[index].Cells[2].Text.Replace("&nbsp;", ""));
            txtHiddenchkeys.Text =GridView1.Rows[index].Cells[3].Text;

            txtUpdateChannelCode.Text =id;
            txtUpdateBillType.Text = HttpUtility.HtmlDecode(GridView1.Rows[index].Cells[1].Text.Replace("&nbsp;", ""));
            // The row's channel name must be one of the edit list's values, because DropDownList
            // throws when SelectedValue matches no item.
            ddlUpdatechname.SelectedValue = GridView1.Rows[index].Cells[2].Text;
            txtUpdatechkeys.Text = HttpUtility.HtmlDecode(GridView1.Rows[index].Cells[3].Text.Replace("&nbsp;", ""));
            
        }
    }
    /// <summary>
    /// CANCEL BUTTON IN EDIT MODE
    /// </summary>
    protected void btnCancel_Click(object sender, EventArgs e)
    {
        // Hides the edit panel, re-enables the grid and clears the edit controls without saving.
        pnlUpdate.Visible = false;
        pnlGrid.Enabled = true;
        clearControls();
    }
    /// <summary>
    /// SAVE UPDATED KEYS
    /// </summary>
    protected void btnSave_Click(object sender, EventArgs e)
    {
        // Runs the update and shows either success in dark green or the procedure's message. It
        // then reloads page 1, which rebuilds the page list, and closes the edit panel. An
        // exception is logged and its message shown, and the panel is left as it was.
        try
        {
            ExceptionUtility.LogEvent_Errors(0, "", "btnSave_Click", "Start");
            string error = "";
            bool x = Update_VB_ChannelKeys(ref error);
            if (x)
            {
                lblError.ForeColor = System.Drawing.Color.DarkGreen;
                lblError.Text = "Successfully Updated";
            }
            else
            {
                lblError.Text = error;
            }
            Get_VB_ChannelKeys(Helper.gridSize(), 1);
            pnlUpdate.Visible = false;
            pnlGrid.Enabled = true;
            clearControls();
            ExceptionUtility.LogEvent_Errors(0, "", "btnSave_Click", "End");
        }
        catch (Exception EX)
        {
            ExceptionUtility.LogException(EX);
            lblError.Text = EX.Message;
        }
    }
    private void clearControls()
    {
        // Empties the edit text boxes and rebinds both channel lists from the database.
        txtUpdateChannelCode.Text = "";
        txtUpdateBillType.Text = "" ;
        txtUpdatechkeys.Text ="";
        loadChannel();//CHNAME

    }
    protected void GridView1_RowCreated(object sender, GridViewRowEventArgs e)
    {
        // Hides cell 0 in the header and data rows. The cell still exists, so other code still
        // counts it in cell indexes.
        if (e.Row.RowType == DataControlRowType.Header || e.Row.RowType == DataControlRowType.DataRow)
        {
            e.Row.Cells[0].Visible = false;
        }
    }
    private void setMessage(string message)
    {
        ClientScript.RegisterClientScriptBlock(typeof(Button), "hello", "alert('" + message + "');", true);
        return;
    }

   

    protected void GridView1_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        // The grid's page index is set, but the rows shown come from the page picked in ddlPages,
        // because paging is done by the procedure.
        GridView1.PageIndex = e.NewPageIndex;
        Get_VB_ChannelKeys(Helper.gridSize(), int.Parse(ddlPages.SelectedValue));
    }
    protected void ButtonSearch_Click(object sender, EventArgs e)
    {
        ExceptionUtility.LogEvent_Errors(0, "", "ButtonSearch_Click", "Start");
        // A new search always starts at page 1, which rebuilds the page list.
        Get_VB_ChannelKeys(Helper.gridSize(), 1);
        ExceptionUtility.LogEvent_Errors(0, "", "ButtonSearch_Click", "End");
    }
    protected void ddlPages_SelectedIndexChanged(object sender, EventArgs e)
    {
       
        // Loads the page picked in the page list. Picking page 1 rebuilds the list, and any other
        // page keeps it.
        Get_VB_ChannelKeys(Helper.gridSize(), int.Parse(ddlPages.SelectedValue));
       
    }
}
