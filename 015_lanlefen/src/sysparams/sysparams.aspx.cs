/*
 * Code-behind for an ASP.NET Web Forms page that searches settlement events and edits them. It
 * works through stored procedures in the Oracle package CS_SETTL_INFO_EDITOR. On the first request
 * it loads the currency lookup into both currency dropdowns. Search, grid paging and the page
 * dropdown all call GetCSEvents with the grid size from Helper and a one-based page number. Row
 * command "u" copies that row's cells into the update panel and disables the grid. Save then sends
 * those values through UpdateCSEVent, shows the result message, reloads page one and re-enables
 * the grid.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Data.OracleClient;
public partial class sysparams : System.Web.UI.Page
{
    /// <summary>
    /// The update panel is hidden and the currencies are loaded only on the first request, since
    /// view state keeps the dropdown items across postbacks. lblError is cleared on every request,
    /// so a message lasts for one round trip.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            pnlUpdate.Visible = false;
            loadCurrency();
        }
        lblError.Text = "";
    }
    /// <summary>
    /// The lookup procedure returns a single ref cursor through p_output_cur. The adapter fills it
    /// into the DataSet, and both dropdowns bind to that same DataSet. These items must exist
    /// before GridView1_RowCommand sets SelectedValue from the grid cells.
    /// </summary>
    private void loadCurrency()
    {
        string connStr = Helper.dbConnection();
        using (OracleConnection connection = new OracleConnection(connStr))
        {
            connection.Open();
            OracleCommand command = new OracleCommand();
            command.Connection = connection;
            command.CommandType = CommandType.StoredProcedure;
            command.CommandText = "CS_SETTL_INFO_EDITOR.get_Currency_lookup";  
            command.Parameters.Add("p_output_cur", OracleType.Cursor).Direction = ParameterDirection.Output;

            OracleDataAdapter adpt = new OracleDataAdapter(command);

            DataSet ds = new DataSet();

            adpt.Fill(ds);

            ddlFromCurrency.DataSource = ds;
            ddlFromCurrency.DataBind();

            ddlToCurrency.DataSource = ds;
            ddlToCurrency.DataBind();


            connection.Close();
        }

    }
    /// <summary>
    /// Sends the four search text boxes as filters, plus the page size and a one-based page number,
    /// and binds the returned page of rows to GridView1. The procedure's result code and message
    /// outputs are declared because the procedure expects them, but they are not read here.
    /// </summary>
    private void GetCSEvents(int pageSize, int pageNumber)
    {
        string connStr = Helper.dbConnection();
        using (OracleConnection connection = new OracleConnection(connStr))
        {
            connection.Open();

            //apply on BD and create parameters collection
            OracleCommand command = new OracleCommand();
            command.Connection = connection;
            command.CommandType = CommandType.StoredProcedure;
            // if is text , be sure to set CommandType.Text
            command.CommandType = CommandType.StoredProcedure;
            command.CommandText = "CS_SETTL_INFO_EDITOR.Get_CS_Events";          //adding paramaters to parameters property collection
            command.Parameters.Add("p_EVENT_NAME", OracleType.VarChar).Direction = ParameterDirection.Input;
            command.Parameters.Add("p_NARRATIVE", OracleType.VarChar).Direction = ParameterDirection.Input;
            command.Parameters.Add("p_FROM_ACCONT", OracleType.VarChar).Direction = ParameterDirection.Input;
            command.Parameters.Add("p_TO_ACCONT", OracleType.VarChar).Direction = ParameterDirection.Input;
            command.Parameters.Add("p_page_size", OracleType.Number).Direction = ParameterDirection.Input;
            command.Parameters.Add("p_page_num", OracleType.Number).Direction = ParameterDirection.Input;
            command.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;
            command.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
            command.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
            command.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
            command.Parameters.Add("p_output", OracleType.Cursor).Direction = ParameterDirection.Output;


            //Assign values to parametrs
            command.Parameters["p_EVENT_NAME"].Value = txtSerachEventName.Text;
            command.Parameters["p_NARRATIVE"].Value = txtnarrative.Text;
            command.Parameters["p_FROM_ACCONT"].Value = txtSearchFromAccount.Text;
            command.Parameters["p_TO_ACCONT"].Value = txtSearchToAccount.Text;
            command.Parameters["p_page_size"].Value = pageSize;
            command.Parameters["p_page_num"].Value = pageNumber;
            command.Parameters["p_lang"].Value = "EN";


            OracleDataAdapter adpt = new OracleDataAdapter(command);
            DataSet ds = new DataSet();

            //fill dataset
            adpt.Fill(ds);

           
            // calculate number of pages to show in dropdown list
            int numberOFPages = 0;
            // ROW_COUNT on the first row is taken as the total number of matches, and the page
            // count is its ceiling over pageSize. For example, 45 rows with pageSize 20 gives
            // 2.25, which rounds up to 3 pages. If the returned page holds zero or one row,
            // numberOFPages stays 0.
            if (ds.Tables[0].Rows.Count > 1)
            {
                //calculate number of pages to show in dropdown list
                numberOFPages = int.Parse(Math.Ceiling(Double.Parse(ds.Tables[0].Rows[0]["ROW_COUNT"].ToString()) / pageSize).ToString());
            }



            connection.Close();
            GridView1.DataSource = ds;
            GridView1.DataBind();

            // fill ddpages with number of pages
            if (pageNumber == 1)
            {
                // first time you search going to the page one
                ddlPages.Items.Clear();
                // The page list is rebuilt only when page one is requested. For any other page,
                // the existing items and the user's selection in ddlPages are kept.
                for (int i = 1; i <= numberOFPages; i++)
                {
                    ddlPages.Items.Add(i.ToString());
                }
            }








        }
    }

    /// <summary>
    /// Sends the update form values, the hidden event code and the session user id to
    /// Update_CS_Events. It returns true only when p_res_code comes back as "0". In every case the
    /// procedure's p_res_msg text is written into error for the caller to display.
    /// </summary>
    private bool UpdateCSEVent(ref string error)
    {
        string connStr = Helper.dbConnection();
        using (OracleConnection connection = new OracleConnection(connStr))
        {
            connection.Open();

            //apply on BD and create parameters collection
            OracleCommand command = new OracleCommand();
            command.Connection = connection;
            command.CommandType = CommandType.StoredProcedure;
           
            command.CommandText = "CS_SETTL_INFO_EDITOR.Update_CS_Events";          //adding paramaters to parameters property collection
            command.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
            command.Parameters.Add("p_CS_Evnt_Code", OracleType.VarChar).Direction = ParameterDirection.Input;
            command.Parameters.Add("p_EVENT_NAME", OracleType.VarChar).Direction = ParameterDirection.Input;
            command.Parameters.Add("p_NARRATIVE", OracleType.VarChar).Direction = ParameterDirection.Input;
            command.Parameters.Add("p_FROM_ACCONT", OracleType.VarChar).Direction = ParameterDirection.Input;
            command.Parameters.Add("p_TO_ACCONT", OracleType.VarChar).Direction = ParameterDirection.Input;
            command.Parameters.Add("p_From_Acct_Crncy", OracleType.VarChar).Direction = ParameterDirection.Input;
            command.Parameters.Add("p_To_Acct_Crncy", OracleType.VarChar).Direction = ParameterDirection.Input;
            command.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;
            command.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
            command.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
            command.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;

            //Assign values to parametrs
            command.Parameters["p_CS_Evnt_Code"].Value = txtHiddeneEvenCode.Text; 
            command.Parameters["p_EVENT_NAME"].Value = txtUpdateEventName.Text;
            command.Parameters["p_NARRATIVE"].Value = txtUpdateNarrative.Text; 
            command.Parameters["p_FROM_ACCONT"].Value = txtUpdateFromAccount.Text;
            command.Parameters["p_TO_ACCONT"].Value = txtUpdateToAccount.Text;
            command.Parameters["p_From_Acct_Crncy"].Value = ddlFromCurrency.SelectedValue;
            command.Parameters["p_To_Acct_Crncy"].Value = ddlToCurrency.SelectedValue;
            command.Parameters["p_lang"].Value = "EN"; 
            // Session["uid"] must be set; if it is missing, ToString on null throws, and
            // btnSave_Click's catch handles the exception.
            command.Parameters["p_current_uid"].Value = Session["uid"].ToString() ;
            //Execute no qury
            command.ExecuteNonQuery();

            connection.Close();

            // ExecuteNonQuery has already filled the output parameter objects, so reading them
            // after the connection closes still works.
            string res_code = command.Parameters["p_res_code"].Value.ToString();
            error = command.Parameters["p_res_msg"].Value.ToString();
            if (res_code == "0")
                return true;
            else
                return false;

        }

    }



    /// <summary>
    /// For command "u", CommandArgument is the row index within the current grid page. That index
    /// selects both the data key, which is the event code, and the row whose cells fill the update
    /// panel.
    /// </summary>
    protected void GridView1_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        if (e.CommandName.Equals("u"))
        {
            pnlGrid.Enabled = false;
            pnlUpdate.Visible = true;
            int index = Convert.ToInt32(e.CommandArgument);
            string Id = GridView1.DataKeys[index].Value.ToString();
            ViewState["mode"] = "u";
            pnlUpdate.Visible = true;
            pnlGrid.Enabled = false;

            txtHiddeneEvenCode.Text = Id;
            // Empty cells render as "&nbsp;" and bound text is HTML-encoded. Stripping the entity
            // and then decoding gives back the raw value, or an empty string for an empty cell.
            txtUpdateEventName.Text = HttpUtility.HtmlDecode(GridView1.Rows[index].Cells[1].Text.Replace("&nbsp;", ""));
            txtUpdateNarrative.Text = HttpUtility.HtmlDecode(GridView1.Rows[index].Cells[2].Text.Replace("&nbsp;", ""));
            txtUpdateFromAccount.Text = HttpUtility.HtmlDecode(GridView1.Rows[index].Cells[3].Text.Replace("&nbsp;", ""));
            txtUpdateToAccount.Text = HttpUtility.HtmlDecode(GridView1.Rows[index].Cells[4].Text.Replace("&nbsp;", ""));
            // Cells 5 and 6 are used without decoding, so their text must equal a value loaded
            // into the currency dropdowns.
            ddlFromCurrency.SelectedValue = GridView1.Rows[index].Cells[5].Text;
            ddlToCurrency.SelectedValue = GridView1.Rows[index].Cells[6].Text;






        }
    }


    /// <summary>
    /// Hides the update panel and re-enables the grid without saving. Only the four text boxes are
    /// cleared; the hidden event code and the currency selections keep their values.
    /// </summary>
    protected void btnCancel_Click(object sender, EventArgs e)
    {
        pnlUpdate.Visible = false;
        pnlGrid.Enabled = true;
        clearControls();
    }

    /// <summary>
    /// Page one is reloaded after the update whether it succeeded or failed. This refreshes the
    /// grid and also rebuilds ddlPages. Any exception, including one from the database call, is
    /// logged and its message is shown in lblError.
    /// </summary>
    protected void btnSave_Click(object sender, EventArgs e)
    {
        try
        {
            ExceptionUtility.LogEvent_Errors(0,"","btnSave_Click","Start");
            string error = "";
            bool result;
           
            result = UpdateCSEVent(ref error);
            if (result ==true)
            {
                // The green colour is set only on success. On failure the label keeps whatever
                // colour it already has.
                lblError.ForeColor = System.Drawing.Color.DarkGreen;
                lblError.Text = "Successfully Updated";
            }
            else
            {
                lblError.Text = error;
            }

            GetCSEvents(Helper.gridSize(), 1);

            pnlUpdate.Visible = false;
            pnlGrid.Enabled = true;

            clearControls();
            ExceptionUtility.LogEvent_Errors(0, "", "btnSave_Click", "End");
        }

        catch (Exception ex)
        {
            ExceptionUtility.LogException (ex);
            lblError.Text = ex.Message;
        }


    }
    /// <summary>
    /// A chained assignment that clears the four update text boxes. The hidden event code and the
    /// dropdown selections are not touched.
    /// </summary>
    private void clearControls()
    {
        txtUpdateEventName.Text = txtUpdateFromAccount.Text = txtUpdateToAccount.Text =  txtUpdateNarrative.Text = "";
    }


    protected void GridView1_RowCreated(object sender, GridViewRowEventArgs e)
    {



    }
    private void setMessage( string message)
    {
        // JavaScriptStringEncode escapes quotes and control characters so the message stays inside
        // the alert's string literal. A second registration with the same type and key "hello" in
        // one request is ignored.
        ClientScript.RegisterClientScriptBlock(typeof(Button), "hello", "alert('"+ HttpUtility.JavaScriptStringEncode(message) +"');", true);
    }
    /// <summary>
    /// GridView page indexes start at zero while the procedure's pages start at one, hence the +1.
    /// For example, NewPageIndex 2 requests page 3.
    /// </summary>
    protected void GridView1_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
       
            GridView1.PageIndex = e.NewPageIndex;
            GetCSEvents(Helper.gridSize(), e.NewPageIndex + 1);
       
    
    }
    /// <summary>
    /// A new search always starts at page one, which also rebuilds the page dropdown for the new
    /// result set.
    /// </summary>
    protected void ButtonSearch_Click(object sender, EventArgs e)
    {
        ExceptionUtility.LogEvent_Errors(0, "", "ButtonSearch_Click", "Start");
        GetCSEvents(Helper.gridSize() , 1);
        ExceptionUtility.LogEvent_Errors(0, "", "ButtonSearch_Click", "End");
    }
    protected void ddlPages_SelectedIndexChanged(object sender, EventArgs e)
    {
        // The dropdown items are the page numbers as strings, so the parsed value is already
        // one-based. Choosing "1" rebuilds the list; any other choice keeps it.
        GetCSEvents(Helper.gridSize(), int.Parse(ddlPages.SelectedValue));
    }
}
