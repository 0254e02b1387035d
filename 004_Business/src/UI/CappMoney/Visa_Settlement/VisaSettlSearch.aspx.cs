/*
 * Drives a settlement search page: the user picks a product, currency and settlement date, and the
 * page shows the matching entries and acts on them through Oracle stored procedures. A search
 * first asks the database for the file's processing status. For one status it refreshes exchange
 * rates over a message queue and processes the entries for the file before loading both result
 * grids. Picking a row loads its transactions into a paged detail grid. The selected row key,
 * event code, file number and status are kept in ViewState between postbacks. Later actions
 * (paging, reprocessing, manual entries, approval steps, deletion, reports) reuse those saved
 * values and the file number shown on the page.
 */
using System;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.OracleClient;
using System.Globalization;
using DecryptLibrary;
using EjadaMQProcessor;
using SingleRateRequestMsgProcessor;

public partial class VisaSettlSearch : System.Web.UI.Page
{

    protected void Page_Load(object sender, EventArgs e)
    {
        // Runs on every request, postbacks included, before any lookup or grid work happens.
        SecurityAgent.AuthenticateArchive();
        // The lookups are bound only on the first request, so postbacks keep the user's current
        // product, currency and event selections instead of rebinding the lists.
        if (!IsPostBack)
        {
            loadProducts();
            loadCurrency();
            load_CS_Events();

        }
    }
    /// <summary>
    /// Hides columns 7, 8 and 10 on header and data rows but not the footer. GridView1_RowCommand
    /// still reads those cells (event code, file number, entry flag), so the columns must stay in
    /// the grid definition even though users never see them.
    /// </summary>
    protected void GridView1_RowCreated(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.Header || e.Row.RowType == DataControlRowType.DataRow)
        {
            e.Row.Cells[7].Visible = false;
            e.Row.Cells[8].Visible = false;
            e.Row.Cells[10].Visible = false;
        }
    }

    /// <summary>
    /// Hides the same columns as GridView1_RowCreated. GridViewVAT_RowCommand reads cell 7 of this
    /// grid as the event code.
    /// </summary>
    protected void GridViewVAT_RowCreated(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.Header || e.Row.RowType == DataControlRowType.DataRow)
        {
            e.Row.Cells[7].Visible = false;
            e.Row.Cells[8].Visible = false;
            e.Row.Cells[10].Visible = false;
        }
    }
    /// <summary>
    /// Fills the currency dropdown from a stored procedure that returns one output cursor. The
    /// cursor becomes the first table of the DataSet, and that DataSet is the list's data source.
    /// </summary>
    private void loadCurrency()
    {
        string connectionString = Helper.dbConnection();
        OracleConnection oraCon = new OracleConnection(connectionString);
        oraCon.Open();
        OracleCommand cmd = new OracleCommand();
        cmd.Connection = oraCon;
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "VISA_SETTL_INFO_EDITOR.get_Currency_lookup";
        cmd.Parameters.Add("p_output_cur", OracleType.Cursor).Direction = ParameterDirection.Output;

        OracleDataAdapter mtda = new OracleDataAdapter(cmd);
        DataSet ds = new DataSet();
        mtda.Fill(ds);
        ddlCurrency.DataSource = ds;
        ddlCurrency.DataBind();

        oraCon.Close();
    }
    /// <summary>
    /// Fills the product dropdown the same way. Its selected value is later compared with "2" to
    /// decide whether a currency is sent.
    /// </summary>
    private void loadProducts()
    {
        string connectionString = Helper.dbConnection();
        OracleConnection oraCon = new OracleConnection(connectionString);
        oraCon.Open();
        OracleCommand cmd = new OracleCommand();
        cmd.Connection = oraCon;
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "VISA_SETTL_INFO_EDITOR.get_product_lookup";
        cmd.Parameters.Add("p_output_cur", OracleType.Cursor).Direction = ParameterDirection.Output;

        OracleDataAdapter mtda = new OracleDataAdapter(cmd);
        DataSet ds = new DataSet();
        mtda.Fill(ds);
        ddlProducts.DataSource = ds;
        ddlProducts.DataBind();

        oraCon.Close();
    }

    /// <summary>
    /// Fills the event list used by the manual-entry panel. ShowMannualGL and SaveMannualDifference
    /// take its selected value as the event code.
    /// </summary>
    private void load_CS_Events()
    {
        string connectionString = Helper.dbConnection();
        OracleConnection oraCon = new OracleConnection(connectionString);
        oraCon.Open();
        OracleCommand cmd = new OracleCommand();
        cmd.Connection = oraCon;
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "VISA_SETTL_INFO_EDITOR.get_cs_Event";
        cmd.Parameters.Add("p_output_cur", OracleType.Cursor).Direction = ParameterDirection.Output;

        OracleDataAdapter mtda = new OracleDataAdapter(cmd);
        DataSet ds = new DataSet();
        mtda.Fill(ds);
        ddl_CS_EventList.DataSource = ds;
        ddl_CS_EventList.DataBind();


        oraCon.Close();

    }
    /// <summary>
    /// Handles the search. It clears the three message labels so text from an earlier action does
    /// not remain. It then validates the inputs and branches on the file status returned for the
    /// chosen date.
    /// </summary>
    protected void Button1_Click(object sender, EventArgs e)
    {
        lblError.Text = "";
        Lbl_MannualDif.Text = "";
        lbl_CR_DR_Diff.Text = "";

        // SelectedIndex is -1 only when the product list has no selected item, for example when
        // the lookup returned no rows.
        if (ddlProducts.SelectedIndex == -1)
        {
            lblError.Text = "Please Choose the product";
            return;
        }
        if (dt_SettleDate.date.Length == 0)
        {
            lblError.Text = "Please Choose the date";
            return;
        }

        // getFileStatus also stores the file number in ViewState["filenumber"]. processVatEntrie
        // below reads that value, so this call must come first.
        string FileStatus = getFileStatus();

        // The three checks are separate ifs, but the status can match at most one of them. Any
        // other status leaves the panels and grids as they were, with only the cleared labels
        // changed.
        if (FileStatus == "1")
        {
            pnlResult.Visible = true;
            pnlBR.Visible = false;
            loadResult(500, 1);
        }
        if (FileStatus == "5")
        {
            // Exchange rates are refreshed for every currency row before the entries are
            // processed, so that processing runs against the updated rates.
            DataSet dsCurrency = getCurrencies();
            for (int i = 0; i < dsCurrency.Tables[0].Rows.Count; i++)
            {
                callMQ(dsCurrency.Tables[0].Rows[i]["CARDSCHEME_CURR_NAME"].ToString(), dsCurrency.Tables[0].Rows[i]["EXCHG_ACCOUNT_NUMBER"].ToString());
            }
            processVatEntrie();
            pnlResult.Visible = true;
            pnlBR.Visible = false;
            loadResult(500, 1);
        }
        if (FileStatus == "9")
        {
            // Even when the files are not loaded, the result panel is shown and both grids are
            // queried, so whatever the database returns for the date is still displayed under the
            // error message.
            lblError.Text = "Files not loaded";
            pnlResult.Visible = true;
            pnlBR.Visible = false;;
            loadResult(500, 1);
        }


    }
    /// <summary>
    /// Loads both result grids: flag "E" binds GridView1 and flag "V" binds GridViewVAT. The order
    /// matters because both calls write ViewState["status"]. When the second grid has rows, its
    /// first row's value is the one that remains.
    /// </summary>
    private void loadResult(int pageSize, int pageNumber)
    {
        loadResult(pageSize, pageNumber, "E");
        loadResult(pageSize, pageNumber, "V");
    }
    /// <summary>
    /// Loads one page of settlement rows for the chosen product and date. The flag value goes to
    /// the procedure as the event code and also picks the target grid: "E" binds GridView1, and any
    /// other value binds GridViewVAT.
    /// </summary>
    private void loadResult(int pageSize, int pageNumber, string VAT_ENT_FLAG)
    {
        string connectionString = Helper.dbConnection();
        OracleConnection oraCon = new OracleConnection(connectionString);
        oraCon.Open();
        OracleCommand cmd = new OracleCommand();
        cmd.Connection = oraCon;
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "VISA_SETTL_INFO_EDITOR.get_visa_settl";
        cmd.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_product", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_currency", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_date", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_page_size", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_page_num", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_Evnt_Code", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_output", OracleType.Cursor).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_total_pages", OracleType.Number).Direction = ParameterDirection.Output;

        cmd.Parameters["p_product"].Value = ddlProducts.SelectedValue;
        cmd.Parameters["p_Evnt_Code"].Value = VAT_ENT_FLAG;
        // A currency is sent only for product "2". Every other product sends a database null, so
        // the procedure is not filtered by currency.
        if (ddlProducts.SelectedValue == "2")
        {
            cmd.Parameters["p_currency"].Value = ddlCurrency.SelectedValue;
        }
        else
        {
            cmd.Parameters["p_currency"].Value = OracleString.Null;
        }
        string date = dt_SettleDate.date;
        cmd.Parameters["p_date"].Value = date;
        cmd.Parameters["p_page_size"].Value = pageSize;
        cmd.Parameters["p_page_num"].Value = pageNumber;
        cmd.Parameters["p_lang"].Value = "EN";
        // The user id comes from session state. The call needs Session["uid"] to be set, because
        // ToString on a missing entry throws.
        cmd.Parameters["p_current_uid"].Value = Session["uid"].ToString();


        OracleDataAdapter da = new OracleDataAdapter(cmd);
        DataSet ds = new DataSet();
        da.Fill(ds);

        int total_pages = int.Parse(cmd.Parameters["p_total_pages"].Value.ToString());

        oraCon.Close();

        // Only the "E" grid gets footer totals, the file number and the status label. These values
        // feed later actions such as saving a manual entry and the approval buttons.
        if (VAT_ENT_FLAG == "E")
        {
            GridView1.DataSource = ds;
            GridView1.DataBind();
            // These session values are blanked on every "E" load. When the result has rows, the
            // values read from the first row go to labels and ViewState, not back into session.
            Session["File_Number"] = "";
            Session["CS_GL_CODE"] = "";
            if (ds.Tables[0].Rows.Count > 0)
            {


                // Sums every row's debit and credit amounts. For example, debits 100.00 and 250.50
                // give a footer of 350.50. With credits totalling 400.00, the difference label
                // shows 49.50, computed as credit minus debit.
                Decimal sumDbAmt = ds.Tables[0].AsEnumerable().Sum(row => row.Field<Decimal>("DbAmt"));
                Decimal sumCrAmt = ds.Tables[0].AsEnumerable().Sum(row => row.Field<Decimal>("CRAmt"));
                GridView1.FooterRow.Cells[4].Text = "Total";
                GridView1.FooterRow.Cells[5].HorizontalAlign = HorizontalAlign.Right;
                GridView1.FooterRow.Cells[5].Text = sumDbAmt.ToString("N2");
                GridView1.FooterRow.Cells[6].HorizontalAlign = HorizontalAlign.Right;
                GridView1.FooterRow.Cells[6].Text = sumCrAmt.ToString("N2");
                lbl_CR_DR_Diff.Text = (sumCrAmt - sumDbAmt).ToString("N2");

                // File number and status come from the first row only, so all rows of a result are
                // expected to share them. ButtonSubmitForApproval_Click and btnSavePost_Click
                // parse this label as an integer.
                lbl_File_Number.Text = ds.Tables[0].Rows[0]["File_Number"].ToString();
                lbl_Status.Text = ds.Tables[0].Rows[0]["CS_GL_CODE"].ToString();
                ViewState["status"] = ds.Tables[0].Rows[0]["CS_GL_Code"].ToString();

            }
        }
        else
        {
            if (ds.Tables[0].Rows.Count > 0)
            {


                // This overwrites the status saved by the "E" load. btnReprocess_Click sends the
                // saved value, so the result grid's status wins when it has rows.
                ViewState["status"] = ds.Tables[0].Rows[0]["CS_GL_Code"].ToString();


            }
            GridViewVAT.DataSource = ds;
            GridViewVAT.DataBind();
        }


    }

    /// <summary>
    /// Opens the detail panel for a row of the second grid. The command argument is the row index,
    /// and that index is used for both DataKeys and Rows.
    /// </summary>
    protected void GridViewVAT_RowCommand(Object sender, GridViewCommandEventArgs e)
    {
        Lbl_MannualDif.Text = "";
        if (e.CommandName.Equals("v"))
        {
            int index = int.Parse(e.CommandArgument.ToString());
            string key = GridViewVAT.DataKeys[index].Value.ToString();
            lbl_Detail.Text = GridViewVAT.Rows[index].Cells[0].Text.ToString();
            pnlBR.Visible = true;
            this.Page.SetFocus(lbl_Detail.ClientID);
            // The row key and event code are saved in ViewState so that
            // ddlPages2_SelectedIndexChanged can request further pages of the same detail on later
            // postbacks.
            ViewState["rowID"] = key;
            string evnt_code = GridViewVAT.Rows[index].Cells[7].Text.ToString();
            ViewState["evnt_code"] = evnt_code;
            loadDetails(key, evnt_code, Helper.gridSize(), 1);

            // Registers a startup call to the page's scrollWin script so the browser moves to the
            // detail panel after the postback.
            System.Web.UI.ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "text", "scrollWin()", true);
        }
    }
    /// <summary>
    /// Handles two commands on the main grid: "v" shows a row's details and "d" deletes a manual
    /// entry. Both read the hidden cells 7 to 10 of the clicked row.
    /// </summary>
    protected void GridView1_RowCommand(Object sender, GridViewCommandEventArgs e)
    {
        Lbl_MannualDif.Text = "";
        if (e.CommandName.Equals("v"))
        {
            int index = int.Parse(e.CommandArgument.ToString());
            string key = GridView1.DataKeys[index].Value.ToString();
            lbl_Detail.Text = GridView1.Rows[index].Cells[0].Text.ToString();
            pnlBR.Visible = true;
            this.Page.SetFocus(lbl_Detail.ClientID);
            ViewState["rowID"] = key;
            string evnt_code = GridView1.Rows[index].Cells[7].Text.ToString();
            ViewState["evnt_code"] = evnt_code;
            loadDetails(key, evnt_code, Helper.gridSize(), 1);
            // Reloads only the grid matching this row's event code, using loadResult's flag rule:
            // "E" rebinds GridView1, and any other code rebinds GridViewVAT filtered by that code.
            // The action button row is hidden until btnCancel_Click shows it again.
            loadResult(500, 1, evnt_code);
            rowBttn.Visible = false;
            System.Web.UI.ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "text", "scrollWin()", true);

        }
        else if (e.CommandName.Equals("d"))
        {
            int index = int.Parse(e.CommandArgument.ToString());
            string key = GridView1.DataKeys[index].Value.ToString();
            string evnt_code = GridView1.Rows[index].Cells[7].Text.ToString();
            // The file number is read from hidden cell 8 as a 16-bit integer, so values above
            // 32767 cannot be converted here.
            int File_no = Convert.ToInt16(GridView1.Rows[index].Cells[8].Text);
            string errorMsg = "";
            string cs_status = GridView1.Rows[index].Cells[9].Text.ToString();
            string CS_status = GridView1.Rows[index].Cells[10].Text.ToString();

            // Two checks must both pass before deletion. Cell 9 must start with "cancel" or equal
            // "entered" (case-insensitive), and cell 10 must be "Y" in either case. Otherwise a
            // specific failure message is shown and nothing is sent to the database.
            if ((cs_status.ToLower().StartsWith("cancel")) || cs_status.ToLower().Equals("entered"))
            {

                if (CS_status.ToUpper().Equals("Y"))
                {
                    // On success both grids are reloaded so the deleted entry disappears. On
                    // failure the procedure's message is shown instead.
                    bool Success = Delete_CS_Entry(evnt_code, File_no, ref errorMsg);
                    if (Success)
                    {
                        Lbl_MannualDif.Text = "Successfuly deleted Entry";
                        loadResult(500, 1);
                    }
                    else
                    {
                        Lbl_MannualDif.Text = errorMsg;
                    }
                }
                else
                {
                    Lbl_MannualDif.Text = "Deletion Failed - Auto Entry cannot be  deleted";
                }

            }
            else
            {
                Lbl_MannualDif.Text = "Deletion Failed - Entry can be deleted only when status is Entered/Caneled";

            }

        }
    }
    /// <summary>
    /// Calls the delete procedure and treats a result code of "0" as success. The procedure's
    /// message is copied to the ref parameter whatever the outcome, and the caller shows it only on
    /// failure.
    /// </summary>
    private bool Delete_CS_Entry(string event_code, int File_no, ref string error)
    {
        bool Result;
        string connectionString = Helper.dbConnection();
        OracleConnection oraCon = new OracleConnection(connectionString);
        oraCon.Open();
        OracleCommand cmd = new OracleCommand();
        cmd.Connection = oraCon;
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "VISA_SETTL_INFO_EDITOR.Delete_SettlEntry";
        cmd.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_File_no", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_event_code", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters["p_current_uid"].Value = Session["uid"].ToString();
        cmd.Parameters["p_File_no"].Value = Convert.ToDecimal(File_no);
        cmd.Parameters["p_event_code"].Value = event_code;

        // Output parameters are read after the connection is closed. Their values stay on the
        // command object, so closing first does not lose them.
        cmd.ExecuteNonQuery();
        oraCon.Close();
        string result = cmd.Parameters["p_res_code"].Value.ToString();
        error = cmd.Parameters["p_res_msg"].Value.ToString();
        if (result == "0")
        {
            Result = true;
        }
        else
        {

            Result = false;
        }

        return Result;

    }
    /// <summary>
    /// Loads one page of transaction rows for the selected settlement row and event code into
    /// GridView2. The page dropdown is rebuilt only when page 1 is loaded.
    /// </summary>
    private void loadDetails(string rowID, string evnt_code, int pageSize, int pageNumber)
    {
        string connectionString = Helper.dbConnection();
        OracleConnection oraCon = new OracleConnection(connectionString);
        oraCon.Open();
        OracleCommand cmd = new OracleCommand();
        cmd.Connection = oraCon;
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "VISA_SETTL_INFO_EDITOR.get_visa_settl_trans";
        cmd.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_csr_code", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_page_size", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_page_num", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_evnt_code", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_output", OracleType.Cursor).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_total_pages", OracleType.Number).Direction = ParameterDirection.Output;
        cmd.Parameters["p_csr_code"].Value = rowID;
        cmd.Parameters["p_page_size"].Value = pageSize;
        cmd.Parameters["p_page_num"].Value = pageNumber;
        cmd.Parameters["p_lang"].Value = "EN";
        cmd.Parameters["p_evnt_code"].Value = evnt_code;
        cmd.Parameters["p_current_uid"].Value = Session["uid"].ToString();


        OracleDataAdapter da = new OracleDataAdapter(cmd);
        DataSet ds = new DataSet();
        da.Fill(ds);

        int total_pages = int.Parse(cmd.Parameters["p_total_pages"].Value.ToString());

        oraCon.Close();
        GridView2.DataSource = ds;
        GridView2.DataBind();
        // Rebuilding only on page 1 keeps the user's choice in ddlPages2 when a later page is
        // requested. For example, a total of 3 pages gives the items "1", "2" and "3".
        if (pageNumber == 1)
        {
            ddlPages2.Items.Clear();
            for (int i = 1; i <= total_pages; i++)
            {
                ddlPages2.Items.Add(i.ToString());
            }
        }
    }
    /// <summary>
    /// Requests the chosen detail page. It relies on ViewState["rowID"] and ViewState["evnt_code"]
    /// set by one of the row-command handlers; without them ToString throws.
    /// </summary>
    protected void ddlPages2_SelectedIndexChanged(object sender, EventArgs e)
    {
        string key = ViewState["rowID"].ToString();
        string evnt_code = ViewState["evnt_code"].ToString();
        loadDetails(key, evnt_code, Helper.gridSize(), int.Parse(ddlPages2.SelectedValue));


    }
    /// <summary>
    /// Closes the detail panel and shows the action button row again. It then rebinds only the "V"
    /// grid, leaving GridView1 as it was.
    /// </summary>
    protected void btnCancel_Click(object sender, EventArgs e)
    {
        pnlBR.Visible = false;
        rowBttn.Visible = true;
        loadResult(500, 1, "V");


    }
    /// <summary>
    /// Sends an approval-workflow status code for the current product, date and file number. The
    /// three approval buttons differ only in the status string they pass. The procedure's message
    /// is written to lblError on success and on failure alike.
    /// </summary>
    private bool Approval_Reject_GenerateGl(int product, string Currency_code, string settleDate, int file_number, string status)
    {
        bool result;
        string connectionString = Helper.dbConnection();
        OracleConnection oraCon = new OracleConnection(connectionString);
        oraCon.Open();

        OracleCommand cmd = new OracleCommand();
        cmd.Connection = oraCon;
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "VISA_SETTL_INFO_EDITOR.SubmitForApprvl";
        cmd.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_product", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_currency", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_date", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_status", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_file_number", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters["p_status"].Value = status;
        cmd.Parameters["p_product"].Value = product;

        // As in loadResult, a currency is sent only for product 2. Here the other products get an
        // empty string rather than a database null.
        if (product == 2)
        {
            cmd.Parameters["p_currency"].Value = Currency_code;

        }
        else
        {
            cmd.Parameters["p_currency"].Value = "";
        }
        cmd.Parameters["p_file_number"].Value = file_number;
        // The date is sent with "20" in front of the picker value. loadResult, getFileStatus and
        // SaveMannualDifference send the picker value unchanged.
        cmd.Parameters["p_date"].Value = "20" + settleDate;
        cmd.Parameters["p_current_uid"].Value = Session["uid"].ToString();
        OracleDataAdapter da = new OracleDataAdapter(cmd);

        cmd.ExecuteNonQuery();

        oraCon.Close();

        string result1 = cmd.Parameters["p_res_code"].Value.ToString();

        if (result1 == "0")
        {
            lblError.Text = cmd.Parameters["p_res_msg"].Value.ToString();
            result = true;

        }
        else
        {
            lblError.Text = cmd.Parameters["p_res_msg"].Value.ToString();
            result = false;

        }

        return result;


    }
    /// <summary>
    /// Shows the narrative, from and to accounts, and settlement currency configured for an event
    /// code, taken from the first row returned.
    /// </summary>
    protected void ShowMannualGL(string event_code)
    {
        string connectionString = Helper.dbConnection();
        OracleConnection oraCon = new OracleConnection(connectionString);
        oraCon.Open();
        OracleCommand cmd = new OracleCommand();
        cmd.Connection = oraCon;
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "VISA_SETTL_INFO_EDITOR.get_cs_Event_Details";
        cmd.Parameters.Add("P_Evnt_code", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_output_cur", OracleType.Cursor).Direction = ParameterDirection.Output;
        cmd.Parameters["P_Evnt_code"].Value = event_code;
        OracleDataAdapter mtda = new OracleDataAdapter(cmd);
        DataSet ds = new DataSet();
        mtda.Fill(ds);

        oraCon.Close();
        // The labels are cleared first so that an event with no configuration shows blanks instead
        // of the previous event's details.
        lbl_Narr.Text = lbl_FromAcct.Text = lbl_ToAcct.Text = lbl_Sett_Curr.Text = "";
        if (ds.Tables[0].Rows.Count >= 1)
        {
            lbl_Narr.Text = ds.Tables[0].Rows[0]["Narrative"].ToString();
            lbl_FromAcct.Text = ds.Tables[0].Rows[0]["From_Account"].ToString();
            lbl_ToAcct.Text = ds.Tables[0].Rows[0]["To_Account"].ToString();
            lbl_Sett_Curr.Text = ds.Tables[0].Rows[0]["Settl_Currency"].ToString();

        }

    }

    /// <summary>
    /// Adds a manual entry for an event, product, amount, sign, file number and settlement date. On
    /// success the procedure's message is shown; on failure a fixed message is shown instead.
    /// </summary>
    private bool SaveMannualDifference(string Evnt_code, int product, decimal Amount, string Amount_Sign, int File_Nmber, string Settl_Date)
    {
        bool result;
        string connectionString = Helper.dbConnection();
        OracleConnection oraCon = new OracleConnection(connectionString);
        oraCon.Open();

        OracleCommand cmd = new OracleCommand();
        cmd.Connection = oraCon;
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "VISA_SETTL_INFO_EDITOR.AddManualGLEntry";
        cmd.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("P_Product", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("P_Evnt_code", OracleType.VarChar).Direction = ParameterDirection.Input;       
        cmd.Parameters.Add("P_Amt", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("P_Amt_Sign", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("P_File_Number", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("P_Settl_Date", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters["p_current_uid"].Value = Session["uid"].ToString();
        cmd.Parameters["p_product"].Value = product;
        cmd.Parameters["P_Evnt_code"].Value = Evnt_code;
        // The decimal amount is assigned to a VarChar parameter, so the provider converts it to
        // text before the call.
        cmd.Parameters["P_Amt"].Value = Amount;
        cmd.Parameters["P_Amt_Sign"].Value = Amount_Sign;
        cmd.Parameters["p_file_number"].Value = File_Nmber;
        cmd.Parameters["P_Settl_Date"].Value = Settl_Date;


        cmd.ExecuteNonQuery();

        oraCon.Close();

        string result1 = cmd.Parameters["p_res_code"].Value.ToString();
        if (result1 == "0")
        {
            Lbl_MannualDif.Text = cmd.Parameters["p_res_msg"].Value.ToString();
            result = true;
        }
        else
        {
            Lbl_MannualDif.Text = "Failed to Complete Request.";
            result = false;

        }
        return result;

    }
    /// <summary>
    /// Validates and saves a manual entry. The amount must parse as a decimal greater than zero:
    /// "12.50" is accepted, while "0", "-5" and "abc" are rejected with a message.
    /// </summary>
    protected void btnSavePost_Click(object sender, EventArgs e)
    { decimal amt = new decimal();
    if (!Decimal.TryParse(txtAmount.Text.ToString(), out amt) || amt <= 0)
    {
        Lbl_MannualDif.Text = "Enter Valid Amount";
        return;
    }
    Lbl_MannualDif.Text = "";
    // The file number comes from the label filled by the last "E" grid load. The date is the
    // unmodified picker value, and the sign comes from ddlGLtype.
    bool result = SaveMannualDifference(ddl_CS_EventList.SelectedValue, Convert.ToInt32(ddlProducts.SelectedValue), Convert.ToDecimal(txtAmount.Text), ddlGLtype.SelectedValue, Convert.ToInt32(lbl_File_Number.Text), dt_SettleDate.date);
    // Only a successful save disables the save button, hides the panel and reloads both grids. A
    // failure leaves the panel open so the user can correct the amount and retry.
    if (result)
    {
        btnSavePost.Enabled = false;
        pnlAddMannualDiff.Visible = false;
        loadResult(500, 1);
    }

    }
    /// <summary>
    /// Hides the manual-entry panel and re-enables save so the panel is usable the next time it
    /// opens.
    /// </summary>
    protected void btnCancelPost_Click(object sender, EventArgs e)
    {
        pnlAddMannualDiff.Visible = false;
        btnSavePost.Enabled = true;
    }
    /// <summary>
    /// Sends status "001" for the file shown in lbl_File_Number. Both grids are then reloaded
    /// whatever the outcome, so they show the state the procedure left behind.
    /// </summary>
    protected void ButtonSubmitForApproval_Click(object sender, EventArgs e)
    {
        int File_Number = Convert.ToInt32(lbl_File_Number.Text);
        bool result;
        result = Approval_Reject_GenerateGl(Convert.ToInt32(ddlProducts.SelectedValue), ddlCurrency.SelectedValue, dt_SettleDate.date, File_Number, "001");
        loadResult(500, 1);
    }
    /// <summary>
    /// Refreshes exchange rates for every currency and then asks the database to reprocess the
    /// entries for the chosen product, currency and date. The status sent is the one saved by the
    /// last loadResult, so a search must have run first.
    /// </summary>
    protected void btnReprocess_Click(object sender, EventArgs e)
    {
        DataSet dsCurrency = getCurrencies();
        for (int i = 0; i < dsCurrency.Tables[0].Rows.Count; i++)
        {
            callMQ(dsCurrency.Tables[0].Rows[i]["CARDSCHEME_CURR_NAME"].ToString(), dsCurrency.Tables[0].Rows[i]["EXCHG_ACCOUNT_NUMBER"].ToString());
        }
        string connectionString = Helper.dbConnection();

        OracleConnection oraCon = new OracleConnection(connectionString);
        oraCon.Open();

        OracleCommand cmd = new OracleCommand();
        cmd.Connection = oraCon;
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "VISA_SETTL_INTERFACE.REPROCESS_SETTLEMENT_ENTRIES";
        cmd.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("P_Product", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_Currency", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("P_Settl_Date", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_Status", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_Rsp", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters["p_current_uid"].Value = Session["uid"].ToString();
        cmd.Parameters["p_product"].Value = ddlProducts.SelectedValue;
        // Unlike the other calls, this one sends the selected currency whatever the product.
        cmd.Parameters["p_Currency"].Value = ddlCurrency.SelectedValue;
        cmd.Parameters["P_Settl_Date"].Value = dt_SettleDate.date;
        cmd.Parameters["p_Status"].Value = ViewState["status"].ToString();
        cmd.Parameters["p_lang"].Value = "en";

        cmd.ExecuteNonQuery();

        oraCon.Close();

        string result = cmd.Parameters["p_res_code"].Value.ToString();

        // On success the three lookup dropdowns are reloaded and the procedure's message is shown.
        // On failure a fixed message is shown and the lists are left unchanged.
        if (result == "0")
        {
            loadProducts();
            loadCurrency();
            load_CS_Events();
            Lbl_MannualDif.Text = cmd.Parameters["p_res_msg"].Value.ToString();


        }
        else
        {
            Lbl_MannualDif.Text = "Failed to Complete Requeset.";

        }
    }
    /// <summary>
    /// Opens the manual-entry panel with save enabled and fills its labels for the currently
    /// selected event.
    /// </summary>
    protected void bttn_AddDiff_Click(object sender, EventArgs e)
    {
        pnlAddMannualDiff.Visible = true;
        btnSavePost.Enabled = true;
        Lbl_MannualDif.Text = "";
        ShowMannualGL(ddl_CS_EventList.SelectedValue);
    }
    /// <summary>
    /// Same flow as ButtonSubmitForApproval_Click, but sends status "008".
    /// </summary>
    protected void ButtonRejectForApproval_Click(object sender, EventArgs e)
    {
        int File_Number = Convert.ToInt32(lbl_File_Number.Text);
        bool result;
        result = Approval_Reject_GenerateGl(Convert.ToInt32(ddlProducts.SelectedValue), ddlCurrency.SelectedValue, dt_SettleDate.date, File_Number, "008");
        loadResult(500, 1);
    }
    /// <summary>
    /// Same flow as ButtonSubmitForApproval_Click, but sends status "002".
    /// </summary>
    protected void bttn_ApproveAndCreateGL(object sender, EventArgs e)
    {
        int File_Number = Convert.ToInt32(lbl_File_Number.Text);
        bool result;
        result = Approval_Reject_GenerateGl(Convert.ToInt32(ddlProducts.SelectedValue), ddlCurrency.SelectedValue, dt_SettleDate.date, File_Number, "002");
        loadResult(500, 1);
    }
    /// <summary>
    /// Keeps the manual-entry labels in step with the event chosen in the list.
    /// </summary>
    protected void ddl_CS_EventList_SelectedIndexChanged(object sender, EventArgs e)
    {
        ShowMannualGL(ddl_CS_EventList.SelectedValue);
    }

    /// <summary>
    /// Opens the detail report in a browser window named 'Report'. The date gets the "20" prefix,
    /// and the currency is sent only for product "2", otherwise empty.
    /// </summary>
    protected void btnGenDtlReport_Click(object sender, EventArgs e)
    {

        string date = "20" + dt_SettleDate.date;
        string product = ddlProducts.SelectedValue;
        string currency = "";
        if (ddlProducts.SelectedValue == "2")
        {
            currency = ddlCurrency.SelectedValue;
        }
        // Each query value is URL-encoded so characters in the date or selections cannot break the
        // query string.
        string url = "rpt=1001&p1=" + HttpUtility.UrlEncode(date) + "&p2=" + HttpUtility.UrlEncode(product) + "&p3=" + HttpUtility.UrlEncode(currency);

        // The URL is JavaScript-string-encoded because it is placed inside single quotes in the
        // window.open call. Reusing the window name makes repeated clicks load into the same
        // window.
        ScriptManager.RegisterClientScriptBlock(this, typeof(string), "new window", "window.open('" + HttpUtility.JavaScriptStringEncode("../Reports/Default.aspx?" + url) + "','Report')", true);

    }
    /// <summary>
    /// Opens the summary report, which takes only the prefixed date, in the same named window as
    /// the detail report.
    /// </summary>
    protected void btnGenSumReport_Click(object sender, EventArgs e)
    {

        string date = "20" + dt_SettleDate.date;
        string url = "rpt=1003&p1=" + HttpUtility.UrlEncode(date);

        ScriptManager.RegisterClientScriptBlock(this, typeof(string), "new window", "window.open('" + HttpUtility.JavaScriptStringEncode("../Reports/Default.aspx?" + url) + "','Report')", true);

    }
    
    /// <summary>
    /// Returns the processing status for the chosen date as text and saves the output file number
    /// in ViewState. processVatEntrie reads that file number, including on a later postback.
    /// </summary>
    private string getFileStatus()
    {
        string FileStatus;
        string connectionString = Helper.dbConnection();
        OracleConnection oraCon = new OracleConnection(connectionString);
        oraCon.Open();
        OracleCommand cmd = new OracleCommand();
        cmd.Connection = oraCon;
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "VISA_SETTL_INTERFACE.ChkFileProcessStatus";
        cmd.Parameters.Add("P_FILE_DATE", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("P_PrcStatus", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("P_FileNumber", OracleType.Number).Direction = ParameterDirection.Output;
        cmd.Parameters["P_FILE_DATE"].Value = dt_SettleDate.date;
        cmd.ExecuteNonQuery();
        oraCon.Close();
        FileStatus = cmd.Parameters["P_PrcStatus"].Value.ToString();
        ViewState["filenumber"] = cmd.Parameters["P_FileNumber"].Value.ToString();

        return FileStatus;
    }
    /// <summary>
    /// Requests one exchange rate over the message queue and stores it when the reply carries a
    /// usable rate. Queue settings come from appSettings, and the user name, password and database
    /// connection are decrypted from there first.
    /// </summary>
    private void callMQ(string currency, string account)
    {
        string QmngrName = System.Configuration.ConfigurationManager.AppSettings["QMgrName"];
        string TimeOut = System.Configuration.ConfigurationManager.AppSettings["TimeOut"];
        string sendQueueName = System.Configuration.ConfigurationManager.AppSettings["SendQName"];
        string rcvQueueName = System.Configuration.ConfigurationManager.AppSettings["RecieveQName"];
        string Channel = System.Configuration.ConfigurationManager.AppSettings["Channel"];
        string Host = System.Configuration.ConfigurationManager.AppSettings["Host"];
        string Port = System.Configuration.ConfigurationManager.AppSettings["Port"];
        string User = DecryptLibrary.DecryptLibrary.DecryptData(System.Configuration.ConfigurationManager.AppSettings["UserName"]);
        string Pasword = DecryptLibrary.DecryptLibrary.DecryptData(System.Configuration.ConfigurationManager.AppSettings["Password"]);

        string dbConn = DecryptLibrary.DecryptLibrary.DecryptData(ConfigurationSettings.AppSettings["DBConnection"]);
        string mwLOG = System.Configuration.ConfigurationManager.AppSettings["MWLOG"];
        string CurrencyFlag = System.Configuration.ConfigurationManager.AppSettings["ExchgRateCurFlg"];

        SingleRateRequestMsgProcessor.SingleRateRequestMsgProcessorCls s1;
        // The session key joins the user id with the ASP.NET session id. A null uid adds nothing
        // to the concatenation, leaving just the session id.
        String sessionId = (Session["uid"] as string) + System.Web.HttpContext.Current.Session.SessionID;
        EjadaMQProcessor.EjadaMQProcessorCls m1 = new EjadaMQProcessorCls(QmngrName, sendQueueName, rcvQueueName, Channel, Host, Port, User, Pasword, mwLOG, sessionId);
        s1 = new SingleRateRequestMsgProcessor.SingleRateRequestMsgProcessorCls(dbConn, mwLOG);
        // Builds the request message from fixed literals, the configured currency flag, the target
        // currency and the account number of the currency row.
        string input = s1.BuildMsg("BANKX ", CurrencyFlag, "SAR", currency, "100", "123456", account);
        string mqOutput = m1.ProcessMessage(input, "60000", false);
        string resultCode;
        string recNo;
        string exRate;
        string param1;
        string param2;
        string param3;
        string param4; 
        // An empty or null reply ends the call without touching the stored rate.
        if (string.IsNullOrEmpty(mqOutput))
        {
            return;
        }
        s1.ParseRespCode(mqOutput, out resultCode, out recNo, out exRate, out param1, out param2, out param3, out param4);
        decimal parsedRate;
        // The rate must parse with invariant culture and be greater than zero. For example, "3.75"
        // is stored, while "0", "" and "n/a" leave the existing rate unchanged.
        if (!decimal.TryParse(exRate, NumberStyles.Number, CultureInfo.InvariantCulture, out parsedRate) || parsedRate <= 0)
        {
            return;
        }
        // The parsed rate goes in as the sell rate and the reply's second extra field as the buy
        // rate. Both are passed as the original strings, not the parsed value.
        updateExchangeRate(currency, exRate, param2);
    }
    /// <summary>
    /// Returns every currency record as a DataSet. Callers read CARDSCHEME_CURR_NAME and
    /// EXCHG_ACCOUNT_NUMBER from each row of its first table.
    /// </summary>
    private DataSet getCurrencies()
    {

        string connectionString = Helper.dbConnection();
        OracleConnection oraCon = new OracleConnection(connectionString);
        oraCon.Open();
        OracleCommand cmd = new OracleCommand();
        cmd.Connection = oraCon;
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "VISA_SETTL_INTERFACE.Get_All_Curr_Rec";
        cmd.Parameters.Add("P_Curr_Rec", OracleType.Cursor).Direction = ParameterDirection.Output;
        OracleDataAdapter mtda = new OracleDataAdapter(cmd);
        DataSet ds = new DataSet();
        mtda.Fill(ds);
        oraCon.Close();

        return ds;



    }
    /// <summary>
    /// Writes a currency's sell and buy rates through a stored procedure. Both rates are passed as
    /// text.
    /// </summary>
    private void updateExchangeRate(string Currency, string sellRate, string buyRate)
    {
        string connectionString = Helper.dbConnection();
        OracleConnection oraCon = new OracleConnection(connectionString);
        oraCon.Open();
        OracleCommand cmd = new OracleCommand();
        cmd.Connection = oraCon;
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "VISA_SETTL_INTERFACE.UpdtExChgRate";
        cmd.Parameters.Add("P_CurCode", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("P_sellRate", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("P_buyRate", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("P_FLAG", OracleType.Number).Direction = ParameterDirection.Output;
        cmd.Parameters["P_CurCode"].Value = Currency;
        cmd.Parameters["P_sellRate"].Value = sellRate;
        cmd.Parameters["P_buyRate"].Value = buyRate;
        cmd.ExecuteNonQuery();


        oraCon.Close();


    }
    /// <summary>
    /// Processes the entries for the file number saved by getFileStatus. It throws if that
    /// ViewState entry was never set, so it must follow a status check.
    /// </summary>
    private void processVatEntrie()
    { 
    string connectionString = Helper.dbConnection();
    OracleConnection oraCon = new OracleConnection(connectionString);
    oraCon.Open();
    OracleCommand cmd = new OracleCommand();
    cmd.Connection = oraCon;
    cmd.CommandType = CommandType.StoredProcedure;
    cmd.CommandText = "VISA_SETTL_INTERFACE.PROCESS_CS_SETTLEMENT_ENTRIES";
    cmd.Parameters.Add("P_FILE_NUMBER", OracleType.VarChar).Direction = ParameterDirection.Input;
    cmd.Parameters.Add("P_RSP", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
    cmd.Parameters["P_FILE_NUMBER"].Value = ViewState["filenumber"].ToString();

    cmd.ExecuteNonQuery();

    oraCon.Close();

   
}
}
