/*
 * Lets a user open one card scheme's settlement file, filtered by product, currency and date, and
 * then view, adjust, approve, reprocess and report its ledger entries through Oracle stored
 * procedures. SetReCodeAndCS runs at the start of each request: it reads the "cs" and "fdate"
 * query values and maps the scheme to selected_RC_code, which most procedure calls send as
 * p_cs_Rc_Code. Search is the main path. It asks the database for the file's processing status and
 * number, may refresh exchange rates over a message queue and generate entries, and then fills the
 * entries grid and the VAT grid. Product "17" switches to a separate fee flow with its own grid,
 * CSV upload, manual entry and approval calls. ViewState carries the file number, the entry
 * status, the selected detail row and the uploaded file path between postbacks, and several
 * handlers need an earlier Search to have stored them.
 */
using System;
using System.Data;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.OracleClient;
using System.Linq;
using System.IO;

public partial class SettlSearch : System.Web.UI.Page
{
    /// <summary>
    /// A new page object is built for every request, so this field and the next two are empty until
    /// SetReCodeAndCS fills them in Page_Load. Event handlers run after Page_Load, so they can rely
    /// on these values.
    /// </summary>
    public string selectedCardScheme;
    /// <summary>
    /// Settlement date taken from the "fdate" query value. Page_Load uses it only for the three
    /// billing schemes, converting it with Helper.convertDate into dt_SettleDate before the
    /// automatic Search.
    /// </summary>
    public string selectedfdate;
    /// <summary>
    /// Numeric scheme code sent to the procedures as p_cs_Rc_Code. Several schemes share a code:
    /// "Visa", "VISA_BILL_M" and "VISA_BILL_Q" all give 15, and "MCacq" and "MC_BILL" both give 11.
    /// </summary>
    public int selected_RC_code;
    public decimal dPageTotal;
    /// <summary>
    /// Derives the scheme, the optional date, the page title and the scheme code from the query
    /// string. It also hides btnReprocess for the billing schemes. Any scheme value it does not
    /// recognise logs the user out.
    /// </summary>
    public void SetReCodeAndCS()
    {
        // The comparisons are against the empty string only. When "cs" is present, its value is
        // copied into selectedCardScheme even if "fdate" is absent. In that case selectedfdate
        // takes whatever the query string returns for the missing key.
        if ((Request.QueryString["cs"] != "") && (Request.QueryString["fdate"] != ""))
        {
            selectedCardScheme = Request.QueryString["cs"];
            selectedfdate = Request.QueryString["fdate"];
        }
        else if (Request.QueryString["cs"] != "")
        {
            selectedCardScheme = Request.QueryString["cs"];
        }
        // The if-chain maps each scheme name to a title and a code. For example, "Maestro" sets
        // the title "Maestro Settlements" and the code 7. The comparisons are case-sensitive, so
        // "visa" falls through to the else branch.
        if (selectedCardScheme == "Amex")
        {
            lblTitle.Text = "Amex Settlements";
            selected_RC_code = 12;
        }
        else if (selectedCardScheme == "MCacq")
        {
            lblTitle.Text = "MasterCard Acquirer";
            selected_RC_code = 11;
        }
        else if (selectedCardScheme == "Maestro")
        {
            lblTitle.Text = "Maestro Settlements";
            selected_RC_code = 7;
        }
        else if (selectedCardScheme == "Visa")
        {
            selected_RC_code = 15;
            lblTitle.Text = "Visa Settlements";
        }
        else if ((selectedCardScheme == "VISA_BILL_M") || (selectedCardScheme == "VISA_BILL_Q"))
        {
            selected_RC_code = 15;
            lblTitle.Text = "Visa Billing Settlements";
            // The billing schemes (VISA_BILL_M, VISA_BILL_Q, MC_BILL) hide the reprocess button,
            // so btnReprocess_Click is reached only for the other schemes.
            btnReprocess.Visible = false;
        }
        else if (selectedCardScheme == "MC_BILL")
        {
            lblTitle.Text = "MasterCard Settlements";
            selected_RC_code = 11;
            btnReprocess.Visible = false;
        }
        else
        {
            // A missing or unknown scheme clears the whole session and sends the user to the login
            // page. Response.Redirect with a single argument ends the current response, so the
            // rest of Page_Load does not run.
            Session.Clear();
            Response.Redirect("../Security/LoginPage.aspx");
        }
    }

    /// <summary>
    /// Scheme resolution has to come first, because the authentication call and every later handler
    /// read the fields it sets. The dropdowns are filled only on the first request; after that,
    /// postbacks keep their items and selections through view state.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        SetReCodeAndCS();
        SecurityAgent.AuthenticateArchive();
        if (!IsPostBack)
        {
            if (selectedCardScheme == "Visa")
            {
                // Visa needs both product and currency lists, because its products can be
                // multi-currency. MCacq below loads only products, and its currency parameters are
                // then sent as null unless Helper marks the product as multi-currency.
                loadProducts(selected_RC_code);
                loadCurrency();
            }
            if (selectedCardScheme == "MCacq")
            {
                loadProducts(selected_RC_code);
            }
            if (selectedCardScheme == "VISA_BILL_M")
            {
                // SelectedValue is set before loadProducts binds the list. A ListControl keeps a
                // value set before binding and applies it during DataBind, so the list opens on
                // product "20". Search then runs straight away with the converted date, so the
                // user sees results without pressing Search.
                ddlProducts.SelectedValue = "20";
                dt_SettleDate.date = Helper.convertDate(selectedfdate.ToString()); ;
                loadProducts(selected_RC_code);
                loadCurrency();
                Search();
            }
            if (selectedCardScheme == "VISA_BILL_Q")
            {
                // Same automatic flow as VISA_BILL_M, but it preselects product "21".
                ddlProducts.SelectedValue = "21";
                dt_SettleDate.date = Helper.convertDate(selectedfdate.ToString());
                loadProducts(selected_RC_code);
                loadCurrency();
                Search();
            }

            if (selectedCardScheme == "MC_BILL")
            {
                // MC_BILL preselects product "22" and skips loadCurrency, then searches at once.
                ddlProducts.SelectedValue = "22";
                dt_SettleDate.date = Helper.convertDate(selectedfdate.ToString());
                loadProducts(selected_RC_code);
                Search();
            }
        }
    }

    /// <summary>
    /// Hides cells 7, 8 and 10 of the entries grid in header and data rows. GridView1_RowCommand
    /// still reads those same positions for the event code, file number and event flag, so moving
    /// columns in the markup breaks deletion and detail views. The footer row is not handled here,
    /// so loadResult hides it separately.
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
    /// Hide not used cols
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void GridView3_RowCreated(object sender, GridViewRowEventArgs e)
    {
        // Hides cell 6 of the fee grid. GridView3_RowCommand reads that position as the file
        // number for deletion.
        if (e.Row.RowType == DataControlRowType.Header || e.Row.RowType == DataControlRowType.DataRow)
        {
            e.Row.Cells[6].Visible = false;
        }


    }


    /// <summary>
    /// Hide not used cols
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void GridViewVAT_RowCreated(object sender, GridViewRowEventArgs e)
    {
        // Uses the same column layout as GridView1: cell 7 holds the event code that
        // GridViewVAT_RowCommand passes to loadDetails.
        if (e.Row.RowType == DataControlRowType.Header || e.Row.RowType == DataControlRowType.DataRow)
        {
            e.Row.Cells[7].Visible = false;
            e.Row.Cells[8].Visible = false;
            e.Row.Cells[10].Visible = false;
        }
    }
    /// <summary>
    /// Fills ddlCurrency from a currency lookup cursor. The procedure depends on the product, so
    /// this runs again whenever ddlProducts changes.
    /// </summary>
    private void loadCurrency()
    {
        string DBConnectionString = Helper.dbConnection();
        OracleConnection myConnection = new OracleConnection(DBConnectionString);
        myConnection.Open();
        OracleCommand myCommand = new OracleCommand();
        myCommand.Connection = myConnection;
        myCommand.CommandType = CommandType.StoredProcedure;
        // Product "17" is the fee product throughout the page, and it uses a fee-specific currency
        // lookup.
        if (ddlProducts.SelectedValue == "17")
        {
            myCommand.CommandText = "CS_SETTL_INFO_EDITOR.get_Currency_lookup_Fees";
        }
        else
        {
            myCommand.CommandText = "CS_SETTL_INFO_EDITOR.get_Currency_lookup";
        }
        // The output cursor parameter is what OracleDataAdapter.Fill turns into the first table of
        // the DataSet. The dropdown binds to that table by default.
        myCommand.Parameters.Add("p_output_cur", OracleType.Cursor).Direction = ParameterDirection.Output;

        OracleDataAdapter adapter = new OracleDataAdapter(myCommand);
        DataSet dsUserList_1 = new DataSet();
        adapter.Fill(dsUserList_1);
        ddlCurrency.DataSource = dsUserList_1;
        ddlCurrency.DataBind();
        myConnection.Close();
    }

    /// <summary>
    /// Fills ddlProducts for the given scheme code. The billing schemes and the other schemes use
    /// different lookup procedures. The bound item values are what the rest of the page sends as
    /// p_product or P_Product.
    /// </summary>
    private void loadProducts(int cs_RC_Code)
    {

        string DBConnectionString = Helper.dbConnection();
        OracleConnection myConnection = new OracleConnection(DBConnectionString);
        myConnection.Open();
        OracleCommand myCommand = new OracleCommand();
        myCommand.Connection = myConnection;
        myCommand.CommandType = CommandType.StoredProcedure;

        if ((selectedCardScheme == "VISA_BILL_M") || (selectedCardScheme == "VISA_BILL_Q") || selectedCardScheme == "MC_BILL")
        {
            myCommand.CommandText = "CS_SETTL_INFO_EDITOR.Get_CS_Product_Lookup";
        }
        else
        {
            myCommand.CommandText = "CS_SETTL_INFO_EDITOR.get_product_lookup";
        }

        myCommand.Parameters.Add("p_cs_Rc_Code", OracleType.Number).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_output_cur", OracleType.Cursor).Direction = ParameterDirection.Output;
        // The scheme code is the only input. Both lookup procedures return their result through
        // p_output_cur.
        myCommand.Parameters["p_cs_Rc_Code"].Value = cs_RC_Code;

        OracleDataAdapter adapter = new OracleDataAdapter(myCommand);
        DataSet dsUserList_1 = new DataSet();
        adapter.Fill(dsUserList_1);
        ddlProducts.DataSource = dsUserList_1;
        ddlProducts.DataBind();
        myConnection.Close();
    }

    /// <summary>
    /// Loads the scheme's events for the current product and currency. It binds the same result to
    /// two lists: ddl_CS_EventList feeds manual difference entries, and ddlAccountFee feeds manual
    /// fee entries.
    /// </summary>
    private void load_CS_Events(int cs_RC_Code)
    {

        string DBConnectionString = Helper.dbConnection();
        OracleConnection myConnection = new OracleConnection(DBConnectionString);
        myConnection.Open();
        OracleCommand myCommand = new OracleCommand();
        myCommand.Connection = myConnection;
        myCommand.CommandType = CommandType.StoredProcedure;
        myCommand.CommandText = "CS_SETTL_INFO_EDITOR.get_cs_Event";
        myCommand.Parameters.Add("p_product", OracleType.Number).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_currency", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_cs_Rc_Code", OracleType.Number).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_output_cur", OracleType.Cursor).Direction = ParameterDirection.Output;
        myCommand.Parameters["p_cs_Rc_Code"].Value = cs_RC_Code;


        // The check is SelectedIndex rather than SelectedValue. With no selection, the procedure
        // receives a typed Oracle null for the product instead of an empty string. The same
        // pattern is repeated in most calls below.
        if (ddlProducts.SelectedIndex != -1)
        {
            myCommand.Parameters["p_product"].Value = ddlProducts.SelectedValue;
        }
        else
        {
            myCommand.Parameters["p_product"].Value = OracleNumber.Null;
        }

        // Currency is sent only for products that Helper.IsMultiCurrencyProduct_CS accepts. For
        // any other product the procedure gets a null currency, even if ddlCurrency has a value.
        if (Helper.IsMultiCurrencyProduct_CS(ddlProducts.SelectedValue))
        {
            myCommand.Parameters["p_currency"].Value = ddlCurrency.SelectedValue;
        }
        else
        {
            myCommand.Parameters["p_currency"].Value = OracleString.Null;
        }

        OracleDataAdapter adapter = new OracleDataAdapter(myCommand);
        DataSet dsUserList_1 = new DataSet();
        adapter.Fill(dsUserList_1);
        ddl_CS_EventList.DataSource = dsUserList_1;
        ddl_CS_EventList.DataBind();
        ddlAccountFee.DataSource = dsUserList_1;
        ddlAccountFee.DataBind();
        myConnection.Close();
    }


    /// <summary>
    /// Search has its own try/catch. This wrapper logs through ExceptionUtility and shows a generic
    /// message if anything escapes it.
    /// </summary>
    protected void ButtonSearch_Click(object sender, EventArgs e)
    {
        try
        {
            Search();
        }
        catch (Exception ex)
        {
            ExceptionUtility.LogException(ex);
            lblError.Text = "Exception: Please Refer to application Log";
        }
    }

    /// <summary>
    /// Rebuilds every result panel from the current product, currency and date. First it hides all
    /// panels. Then it branches on product "17" (fee flow) or, for the other products, on the file
    /// status that getFileStatusandFileNumber returns. Page_Load, the Search button and a completed
    /// fee upload all call it.
    /// </summary>
    public void Search()
    {
        try
        {
            // The start and end markers are logged under the name ButtonSearch_Click, even when
            // Search is reached from Page_Load or the upload handler.
            ExceptionUtility.LogEvent_Errors(0, "", "ButtonSearch_Click", "Start Search");
            lblError.Text = "";
            Lbl_MannualDif.Text = "";
            lbl_CR_DR_Diff.Text = "";
            pnlAddMannualDiff.Visible = false;
            int filenumber = 0;
            // PanelMcAcq is re-enabled here because bttn_ProcessdMcAcqSettlementCycle disables it
            // after processing. Each new search therefore starts with an editable cycle list.
            PanelMcAcq.Enabled = true;
            PanelMcAcq.Visible = false;
            pnlBR.Visible = false;
            pnlResult.Visible = false;
            pnlAddFee.Visible = false;
            pnlUploadFees.Visible = false;
            pnlResultFees.Visible = false;
            pnlUploadFees.Visible = false;
            // The fee product skips the product and date checks and the status lookup. It loads
            // events for the fee dropdown and then the fee grid, and it hides the general summary
            // report button.
            if (ddlProducts.SelectedValue == "17")
            {
                btnGenSumReport.Visible = false;
                load_CS_Events(selected_RC_code);
                loadResultFees();
            }
            else
            {
                btnGenSumReport.Visible = true;
                // Only Visa and MCacq require an explicit product choice. The billing schemes have
                // one preselected by Page_Load, and other schemes go on with a null product.
                if ((selectedCardScheme == "Visa" || selectedCardScheme == "MCacq") && ddlProducts.SelectedIndex == -1)
                {
                    lblError.Text = "Please Choose the product";
                }
                else if (dt_SettleDate.date.Length == 0)
                {
                    // An empty date string stops the search before any database status call.
                    lblError.Text = "Please Choose the date";
                }
                else
                {
                    load_CS_Events(selected_RC_code);
                    // Besides returning the status, this stores the file number in
                    // ViewState["filenumber"]. processVatEntrie and btnMCSumReport_Click read that
                    // value later.
                    string fileStatus = getFileStatusandFileNumber(out filenumber);
                    //***************** For Vat Entries
                    if (selectedCardScheme == "MC_BILL" && fileStatus == "0")
                    {
                        // MC_BILL with status "0" runs entry processing first and shows its
                        // response text, then loads both grids. Status "0" matches none of the
                        // branches below for MC_BILL, so nothing more happens.
                        lblError.Text = processVatEntrie();
                        pnlResult.Visible = true;
                        loadResult(500, 1);
                    }
                    else if (selectedCardScheme == "VISA_BILL_M" || selectedCardScheme == "VISA_BILL_Q")
                    {
                        // The Visa billing schemes load the grids whatever the status. If the
                        // status is also "1", the branch below calls loadResult a second time with
                        // the same arguments.
                        pnlResult.Visible = true;
                        loadResult(500, 1);
                    }
                    //*****************
                    if (selectedCardScheme == "MCacq" && fileStatus == "0")
                    {
                        // MCacq with status "0" shows the settlement cycle panel instead of the
                        // entries grid. The user then processes cycles through
                        // bttn_ProcessdMcAcqSettlementCycle.
                        PanelMcAcq.Visible = true;
                        Get_MCACQ_ManualGLEntry(filenumber);
                    }
                    else if (fileStatus == "1")
                    {
                        // Status "1" shows the existing entries directly.
                        pnlResult.Visible = true;
                        loadResult(500, 1);
                    }
                    else if (fileStatus == "5")
                    {
                        // Status "5" generates the entries during this request. Button3 is
                        // disabled in orange for the duration and restored to dark blue before the
                        // page renders.
                        Button3.Enabled = false;
                        Button3.ForeColor = System.Drawing.Color.Orange;
                        lblError.Text = "Settlement entries generation is in Progress";
                        // For Visa, every currency returned by getCurrencies gets a fresh exchange
                        // rate through callMQ before the entries are generated. Three currencies
                        // mean three queue round trips and three rate updates.
                        if (selectedCardScheme == "Visa")
                        {
                            DataSet dataSetCurrency = getCurrencies();
                            for (int i = 0; i < dataSetCurrency.Tables[0].Rows.Count; i++)
                            {
                                ExceptionUtility.LogEvent_Errors(0, "", "ButtonSearch_Click", selectedCardScheme + " - Generating the Settlement entries for Currency : " + dataSetCurrency.Tables[0].Rows[i]["CARDSCHEME_CURR_NAME"].ToString());
                                callMQ(dataSetCurrency.Tables[0].Rows[i]["CARDSCHEME_CURR_NAME"].ToString(), dataSetCurrency.Tables[0].Rows[i]["EXCHG_ACCOUNT_NUMBER"].ToString());
                            }
                        }
                        // The processing procedure returns a text response. Only the exact string
                        // "Successful" clears the label and goes on to show the grids. Any other
                        // text stays in lblError, and the early return also skips the "End Search"
                        // log line.
                        lblError.Text = processVatEntrie();
                        Button3.Enabled = true;
                        Button3.ForeColor = System.Drawing.Color.DarkBlue;
                        if (lblError.Text.Equals("Successful"))
                        {
                            lblError.Text = "";
                        }
                        else return;
                        pnlResult.Visible = true;
                        loadResult(500, 1);
                    }
                    else if (fileStatus == "9")
                    {
                        // Status "9" only shows a message. Any status not handled above leaves all
                        // result panels hidden with no message.
                        lblError.Text = "Files not loaded";
                    }
                }
                ExceptionUtility.LogEvent_Errors(0, "", "ButtonSearch_Click", "End Search");
            }
        }
        catch (Exception ex)
        {
            ExceptionUtility.LogException(ex);
            lblError.Text = "Exception: Please Refer to application Log";
        }
    }
    /// <summary>
    /// Lists the MCacq settlement cycles of the given file in gvMcAcq, limited to the first page of
    /// ten rows. Each row carries the file number in cell 1 and the cycle in cell 3, which the
    /// cycle processing handler reads back.
    /// </summary>
    private void Get_MCACQ_ManualGLEntry(int FileNumber)
    {
        string DBConnectionString = Helper.dbConnection();
        OracleConnection myConnection = new OracleConnection(DBConnectionString);
        myConnection.Open();
        OracleCommand myCommand = new OracleCommand();
        myCommand.Connection = myConnection;
        myCommand.CommandType = CommandType.StoredProcedure;

        myCommand.CommandText = "CS_SETTL_INFO_EDITOR.Get_MCACQ_ManualGLEntry";

        myCommand.Parameters.Add("p_cs_Rc_Code", OracleType.Number).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("P_Product", OracleType.Number).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("P_File_Number", OracleType.Number).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_page_size", OracleType.Number).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_page_num", OracleType.Number).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;

        myCommand.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        myCommand.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        myCommand.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        myCommand.Parameters.Add("p_output", OracleType.Cursor).Direction = ParameterDirection.Output;

        myCommand.Parameters.Add("p_total_pages", OracleType.Number).Direction = ParameterDirection.Output;

        myCommand.Parameters["p_cs_Rc_Code"].Value = selected_RC_code;
        myCommand.Parameters["P_File_Number"].Value = FileNumber;
        // Session["uid"] must exist. If it is missing, ToString throws and the caller's catch
        // shows the generic error.
        myCommand.Parameters["p_current_uid"].Value = Session["uid"].ToString();
        if (ddlProducts.SelectedIndex != -1)
        {
            myCommand.Parameters["P_Product"].Value = ddlProducts.SelectedValue;
        }
        else
        {
            myCommand.Parameters["P_Product"].Value = OracleNumber.Null;
        }

        myCommand.Parameters["p_page_size"].Value = 10;
        myCommand.Parameters["p_page_num"].Value = 1;
        myCommand.Parameters["p_lang"].Value = "EN";


        OracleDataAdapter adapter = new OracleDataAdapter(myCommand);

        DataSet dsUserList_1 = new DataSet();

        adapter.Fill(dsUserList_1);

        // The total page count has to come back as a number. A null output becomes an empty string
        // and int.Parse throws. The value is not used any further here.
        int intTotalPages = int.Parse(myCommand.Parameters["p_total_pages"].Value.ToString());

        myConnection.Close();
        gvMcAcq.DataSource = dsUserList_1;
        gvMcAcq.DataBind();
    }
    /// <summary>
    /// Loads the regular entries (flag "E") into GridView1, then the VAT entries (flag "V") into
    /// GridViewVAT. The order matters because both calls write ViewState["status"], so the VAT
    /// grid's value wins whenever it has rows.
    /// </summary>
    private void loadResult(int pageSize, int pageNumber)
    {
        loadResult(pageSize, pageNumber, "E");
        loadResult(pageSize, pageNumber, "V");
    }
    /// <summary>
    /// Calls Get_CS_Settl for one entry kind and binds the first table to the grid for that kind.
    /// For "E" it also fills the footer totals, the credit minus debit difference, the file number
    /// and the status labels that the approval and manual-entry handlers read.
    /// </summary>
    private void loadResult(int pageSize, int pageNumber, string VAT_ENT_FLAG)
    {
        string DBConnectionString = Helper.dbConnection();
        OracleConnection myConnection = new OracleConnection(DBConnectionString);
        myConnection.Open();
        OracleCommand myCommand = new OracleCommand();
        myCommand.Connection = myConnection;
        myCommand.CommandType = CommandType.StoredProcedure;
        myCommand.CommandText = "CS_SETTL_INFO_EDITOR.Get_CS_Settl";
        myCommand.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_product", OracleType.Number).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_currency", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_date", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_page_size", OracleType.Number).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_page_num", OracleType.Number).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;
        // The single E/V flag travels in p_Evnt_Code. The same procedure serves both grids.
        myCommand.Parameters.Add("p_Evnt_Code", OracleType.VarChar).Direction = ParameterDirection.Input;

        myCommand.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        myCommand.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        myCommand.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        myCommand.Parameters.Add("p_output", OracleType.Cursor).Direction = ParameterDirection.Output;

        myCommand.Parameters.Add("p_total_pages", OracleType.Number).Direction = ParameterDirection.Output;

        myCommand.Parameters.Add("p_cs_Rc_Code", OracleType.Number).Direction = ParameterDirection.Input;
        myCommand.Parameters["p_cs_Rc_Code"].Value = selected_RC_code;
        myCommand.Parameters["p_Evnt_Code"].Value = VAT_ENT_FLAG;

        if (ddlProducts.SelectedIndex != -1)
        {
            myCommand.Parameters["p_product"].Value = ddlProducts.SelectedValue;
        }
        else
        {
            myCommand.Parameters["p_product"].Value = OracleNumber.Null;
        }

        if (Helper.IsMultiCurrencyProduct_CS(ddlProducts.SelectedValue))
        {
            myCommand.Parameters["p_currency"].Value = ddlCurrency.SelectedValue;
        }
        else
        {
            myCommand.Parameters["p_currency"].Value = OracleString.Null;
        }

        // The date is sent exactly as dt_SettleDate holds it. Approval_Reject_GenerateGl and the
        // detail report add "20" in front, but this call does not.
        String cs_works_date = dt_SettleDate.date;
        myCommand.Parameters["p_date"].Value = cs_works_date;

        myCommand.Parameters["p_page_size"].Value = pageSize;
        myCommand.Parameters["p_page_num"].Value = pageNumber;
        myCommand.Parameters["p_lang"].Value = "EN";
        myCommand.Parameters["p_current_uid"].Value = Session["uid"].ToString();
        OracleDataAdapter adapter = new OracleDataAdapter(myCommand);

        DataSet dsUserList_1 = new DataSet();

        adapter.Fill(dsUserList_1);

        int intTotalPages = int.Parse(myCommand.Parameters["p_total_pages"].Value.ToString());

        myConnection.Close();
        if (VAT_ENT_FLAG == "E")
        {
            GridView1.DataSource = dsUserList_1;
            GridView1.DataBind();
            // The session values are reset to empty strings each time the entries grid loads.
            Session["File_Number"] = "";
            Session["CS_GL_CODE"] = "";
            if (dsUserList_1.Tables[0].Rows.Count > 0)
            {

                // Field<decimal> throws if any DbAmt or CRAmt value is null or not a decimal.
                // Example: DbAmt values 100.50 and 20.00 sum to 120.50, and CRAmt values 70.25 and
                // 50.25 also sum to 120.50.
                decimal sumDB = dsUserList_1.Tables[0].AsEnumerable().Sum(row => row.Field<decimal>("DbAmt"));
                decimal sumCR = dsUserList_1.Tables[0].AsEnumerable().Sum(row => row.Field<decimal>("CRAmt"));
                GridView1.FooterRow.Cells[4].Text = "Total";
                GridView1.FooterRow.Cells[5].HorizontalAlign = HorizontalAlign.Right;
                GridView1.FooterRow.Cells[5].Text = sumDB.ToString("N2");
                GridView1.FooterRow.Cells[6].HorizontalAlign = HorizontalAlign.Right;
                GridView1.FooterRow.Cells[6].Text = sumCR.ToString("N2");
                // The difference is credit minus debit, formatted with two decimals and group
                // separators. With the totals above it is 0.00; debits 1200 against credits 1250
                // give 50.00.
                lbl_CR_DR_Diff.Text = (sumCR - sumDB).ToString("N2");
                // File number and status are taken from the first row only, which assumes that all
                // rows of one search share them. lbl_File_Number then feeds Convert.ToInt32 in the
                // approval, manual entry and fee handlers.
                lbl_File_Number.Text = dsUserList_1.Tables[0].Rows[0]["File_Number"].ToString();
                lbl_Status.Text = dsUserList_1.Tables[0].Rows[0]["CS_GL_CODE"].ToString();
                // ViewState["status"] is what btnReprocess_Click sends as p_Status. It holds the
                // status of the last non-empty grid loaded.
                ViewState["status"] = dsUserList_1.Tables[0].Rows[0]["CS_GL_Code"].ToString();
                // RowCreated handles only header and data rows, so the footer's cells 7, 8 and 10
                // are hidden here to keep the footer aligned with the other rows.
                GridView1.FooterRow.Cells[7].Visible = false;
                GridView1.FooterRow.Cells[8].Visible = false;
                GridView1.FooterRow.Cells[10].Visible = false;
            }
        }
        else
        {

            GridViewVAT.DataSource = dsUserList_1;
            GridViewVAT.DataBind();
            if (dsUserList_1.Tables[0].Rows.Count > 0)
            {
                // When VAT rows exist, their status replaces the one stored by the "E" call just
                // before.
                ViewState["status"] = dsUserList_1.Tables[0].Rows[0]["CS_GL_Code"].ToString();
                GridViewVAT.FooterRow.Cells[7].Visible = false;
                GridViewVAT.FooterRow.Cells[8].Visible = false;
                GridViewVAT.FooterRow.Cells[10].Visible = false;
            }
        }
    }
    /// <summary>
    /// Fee product flow: loads the fee entries for the selected product, currency and date into
    /// GridView3, limited to one page of ten rows. It reads the procedure's result code to choose
    /// between showing the file labels and offering a CSV upload.
    /// </summary>
    private void loadResultFees()
    {

        string DBConnectionString = Helper.dbConnection();
        OracleConnection myConnection = new OracleConnection(DBConnectionString);
        myConnection.Open();
        OracleCommand myCommand = new OracleCommand();
        myCommand.Connection = myConnection;
        myCommand.CommandType = CommandType.StoredProcedure;
        myCommand.CommandText = "CS_SETTL_INFO_EDITOR.GET_SwiftFees_SETTL";
        myCommand.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("P_Prd_id", OracleType.Number).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_currency", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_date", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_page_size", OracleType.Number).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_page_num", OracleType.Number).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        myCommand.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        myCommand.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        myCommand.Parameters.Add("p_output", OracleType.Cursor).Direction = ParameterDirection.Output;
        myCommand.Parameters.Add("p_total_pages", OracleType.Number).Direction = ParameterDirection.Output;
        // Unlike the other calls, product and currency are passed straight from the dropdowns,
        // with no null fallback and no multi-currency check.
        myCommand.Parameters["P_Prd_id"].Value = ddlProducts.SelectedValue;
        myCommand.Parameters["p_currency"].Value = ddlCurrency.SelectedValue;
        String cs_works_date = dt_SettleDate.date;
        myCommand.Parameters["p_date"].Value = cs_works_date;

        myCommand.Parameters["p_page_size"].Value = 10;
        myCommand.Parameters["p_page_num"].Value = 1;
        myCommand.Parameters["p_lang"].Value = "EN";

        myCommand.Parameters["p_current_uid"].Value = Session["uid"].ToString();
        OracleDataAdapter adapter = new OracleDataAdapter(myCommand);
        DataSet dsUserList_1 = new DataSet();

        adapter.Fill(dsUserList_1);
        myConnection.Close();

        // The output parameters keep their values after the connection closes, so the result code
        // and message are read once Fill has finished.
        String res = myCommand.Parameters["p_res_code"].Value.ToString();
        String nessage = myCommand.Parameters["p_res_msg"].Value.ToString();

        GridView3.DataSource = dsUserList_1;
        GridView3.DataBind();
        pnlResultFees.Visible = true;
        // A zero result code is taken to mean that at least one row exists. The file number and
        // status labels come from the first fee row.
        if (res == "0")
        {
            lbl_File_Number.Text = dsUserList_1.Tables[0].Rows[0]["File_Number"].ToString();
            lbl_Status.Text = dsUserList_1.Tables[0].Rows[0]["CS_GL_CODE"].ToString();
        }
        else
        {
            // Any other code shows the procedure's message and opens the upload panel, so fees can
            // be loaded from a CSV for this date.
            lblError.Text = nessage;
            pnlUploadFees.Visible = true;
        }
    }
    /// <summary>
    /// on View for VAT events
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void GridViewVAT_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        // Handles the view command on a VAT row. With a ButtonField, CommandArgument is the row
        // index, so the same index addresses both DataKeys and Rows. The row key and the hidden
        // event code are saved in ViewState so that ddlPages2 can page the details later.
        Lbl_MannualDif.Text = "";
        if (e.CommandName.Equals("v"))
        {
            int commandArgumentID = int.Parse(e.CommandArgument.ToString());
            String rowID = GridViewVAT.DataKeys[commandArgumentID].Value.ToString();
            lbl_Detail.Text = GridViewVAT.Rows[commandArgumentID].Cells[0].Text.ToString();
            pnlBR.Visible = true;
            this.Page.SetFocus(lbl_Detail.ClientID);
            ViewState["rowID"] = rowID;
            // Cell 7 is hidden by GridViewVAT_RowCreated but still holds the event code that the
            // detail procedure needs.
            String evnt_code = GridViewVAT.Rows[commandArgumentID].Cells[7].Text.ToString();
            ViewState["evnt_code"] = evnt_code;
            // The details start at page 1, which also rebuilds the page dropdown. The page size
            // comes from Helper.gridSize.
            loadDetails(rowID, evnt_code, Helper.gridSize(), 1);
            //scroll window
            ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "text", "scrollWin()", true);
        }

    }
    /// <summary>
    /// Hides the file number column of the cycle grid. bttn_ProcessdMcAcqSettlementCycle still
    /// reads it from cell 1.
    /// </summary>
    protected void gvMcAcq_RowCreated(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.Header || e.Row.RowType == DataControlRowType.DataRow)
        {
            e.Row.Cells[1].Visible = false;
        }
    }

    /// <summary>
    /// Two commands are handled. "v" shows the transaction details of an entry and hides rowBttn;
    /// btnCancel_Click shows it again. "d" deletes an entry, but only if its status and event flag
    /// allow it.
    /// </summary>
    protected void GridView1_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        Lbl_MannualDif.Text = "";
        if (e.CommandName.Equals("v"))
        {
            int commandArgumentID = int.Parse(e.CommandArgument.ToString());
            String rowID = GridView1.DataKeys[commandArgumentID].Value.ToString();
            lbl_Detail.Text = GridView1.Rows[commandArgumentID].Cells[0].Text.ToString();
            pnlBR.Visible = true;
            this.Page.SetFocus(lbl_Detail.ClientID);
            ViewState["rowID"] = rowID;
            String evnt_code = GridView1.Rows[commandArgumentID].Cells[7].Text.ToString();
            ViewState["evnt_code"] = evnt_code;
            loadDetails(rowID, evnt_code, Helper.gridSize(), 1);


            // The row action buttons stay hidden while the detail panel is open.
            rowBttn.Visible = false;
            //scroll window
            ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "text", "scrollWin()", true);
        }
        if (e.CommandName.Equals("d"))
        {
            int commandArgumentID = int.Parse(e.CommandArgument.ToString());
            String rowID = GridView1.DataKeys[commandArgumentID].Value.ToString();
            String sEvnt_code = GridView1.Rows[commandArgumentID].Cells[7].Text.ToString();
            // Convert.ToInt16 accepts only values from -32768 to 32767, so a larger file number in
            // cell 8 throws instead of being widened to int.
            int nFile_no = Convert.ToInt16(GridView1.Rows[commandArgumentID].Cells[8].Text);
            String errors = "";

            String sGlCode = GridView1.Rows[commandArgumentID].Cells[9].Text.ToString();
            String event_flag = GridView1.Rows[commandArgumentID].Cells[10].Text.ToString();


            // The status check ignores case. Any status starting with "cancel" (for example
            // "Cancelled") or equal to "entered" (for example "ENTERED") may be deleted;
            // "Approved" is refused.
            if (sGlCode.ToLower().StartsWith("cancel") || sGlCode.ToLower().Equals("entered"))
            {
                // Only rows whose hidden flag cell is "Y" can be deleted. Other rows get the auto
                // entry message.
                if (event_flag.ToUpper().Equals("Y"))
                {
                    Boolean bDel = Delete_CS_Entry(sEvnt_code, nFile_no, ref errors);
                    if (bDel)
                    {
                        Lbl_MannualDif.Text = "Successfuly deleted Entry";
                        // After a successful delete, both grids reload so that the totals and the
                        // difference label match the remaining entries.
                        loadResult(500, 1);
                    }
                    else
                    {
                        Lbl_MannualDif.Text = errors;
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
    /// Deletes one entry by event code and file number through Delete_SettlEntry, leaving
    /// P_CST_CODE null. Delete_Fee_Entry calls the same procedure the other way round: CST code
    /// set, event code null. Returns true only when p_res_code is "0", and passes the procedure's
    /// message back through error in both cases.
    /// </summary>
    private Boolean Delete_CS_Entry(String event_code, int File_no, ref String error)
    {
        string DBConnectionString = Helper.dbConnection();
        OracleConnection myConnection = new OracleConnection(DBConnectionString);
        myConnection.Open();
        OracleCommand myCommand = new OracleCommand();
        myCommand.Connection = myConnection;
        myCommand.CommandType = CommandType.StoredProcedure;
        myCommand.CommandText = "CS_SETTL_INFO_EDITOR.Delete_SettlEntry";
        myCommand.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_File_no", OracleType.Number).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_event_code", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("P_Product", OracleType.Number).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_cs_Rc_Code", OracleType.Number).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("P_CST_CODE", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        myCommand.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        myCommand.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;

        myCommand.Parameters["p_current_uid"].Value = Session["uid"].ToString();
        myCommand.Parameters["p_File_no"].Value = Convert.ToDecimal(File_no);
        myCommand.Parameters["p_event_code"].Value = event_code;
        myCommand.Parameters["P_CST_CODE"].Value = OracleString.Null;
        myCommand.Parameters["p_cs_Rc_Code"].Value = selected_RC_code;
        if (ddlProducts.SelectedIndex != -1)
        {
            myCommand.Parameters["p_product"].Value = ddlProducts.SelectedValue;
        }
        else
        {
            myCommand.Parameters["p_product"].Value = OracleNumber.Null;
        }
        // ExecuteNonQuery fills the output parameters. They stay readable after Close, which is
        // why the result is read afterwards.
        myCommand.ExecuteNonQuery();
        myConnection.Close();
        String res = myCommand.Parameters["p_res_code"].Value.ToString();
        error = myCommand.Parameters["p_res_msg"].Value.ToString();

        if (res == "0")
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Load Cs details and group them in the bottom of the page
    /// </summary>
    /// <param name="rowID"></param>
    /// <param name="evnt_code"></param>

    private void loadDetails(String rowID, String evnt_code, int pageSize, int pageNumber)
    {

        // Loads one page of transactions for the chosen entry row and event code into GridView2.
        // When the first page is requested, it also rebuilds ddlPages2 from the total page count.
        string DBConnectionString = Helper.dbConnection();
        OracleConnection myConnection = new OracleConnection(DBConnectionString);
        myConnection.Open();
        OracleCommand myCommand = new OracleCommand();
        myCommand.Connection = myConnection;
        myCommand.CommandType = CommandType.StoredProcedure;
        myCommand.CommandText = "CS_SETTL_INFO_EDITOR.get_cs_settl_trans";
        myCommand.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_csr_code", OracleType.Number).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_page_size", OracleType.Number).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_page_num", OracleType.Number).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_evnt_code", OracleType.VarChar).Direction = ParameterDirection.Input;

        myCommand.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        myCommand.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        myCommand.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        myCommand.Parameters.Add("p_output", OracleType.Cursor).Direction = ParameterDirection.Output;

        myCommand.Parameters.Add("p_total_pages", OracleType.Number).Direction = ParameterDirection.Output;

        // rowID is the DataKeys value of the clicked grid row, sent as p_csr_code.
        myCommand.Parameters["p_csr_code"].Value = rowID;
        myCommand.Parameters["p_page_size"].Value = pageSize;
        myCommand.Parameters["p_page_num"].Value = pageNumber;

        myCommand.Parameters["p_lang"].Value = "EN";
        myCommand.Parameters["p_evnt_code"].Value = evnt_code;
        myCommand.Parameters["p_current_uid"].Value = Session["uid"].ToString();

        OracleDataAdapter adapter = new OracleDataAdapter(myCommand);

        DataSet dsUserList_1 = new DataSet();

        adapter.Fill(dsUserList_1);

        int intTotalPages = int.Parse(myCommand.Parameters["p_total_pages"].Value.ToString());

        myConnection.Close();
        GridView2.DataSource = dsUserList_1;
        GridView2.DataBind();
        // The page list is rebuilt only for page 1, so changing pages keeps the user's selection.
        // A total of 3 gives the items "1", "2" and "3"; a total of 0 leaves the list empty.
        if (pageNumber == 1)
        {
            ddlPages2.Items.Clear();
            for (int i = 1; i <= intTotalPages; i++)
            {
                ddlPages2.Items.Add(i.ToString());
            }
        }
    }
    /// <summary>
    /// Reads the row key and event code that a view command stored in ViewState. If no view command
    /// has run in this page's lifetime, ToString on the missing value throws.
    /// </summary>
    protected void ddlPages2_SelectedIndexChanged(object sender, EventArgs e)
    {
        String rowID = ViewState["rowID"].ToString();
        String evnt_code = ViewState["evnt_code"].ToString();
        loadDetails(rowID, evnt_code, Helper.gridSize(), int.Parse(ddlPages2.SelectedValue));
    }
    /// <summary>
    /// Closes the detail panel, restores the row buttons, and reloads only the VAT grid.
    /// </summary>
    protected void btnCancel_Click(object sender, EventArgs e)
    {
        pnlBR.Visible = false;
        rowBttn.Visible = true;
        loadResult(500, 1, "V");
    }
    ///<summary>
    /// To approve and generate GL, Reject and force reject and default case
    /// flag operation interface to Flag based on buttun
    ///</summary>
    ///<param name="settleDate"> SettlmentDate</param>
    ///<param name="status">Char based on the case</param>
    private Boolean Approval_Reject_GenerateGl(String settleDate, int file_number, String status)
    {
        // Sends the chosen status code for the current file to SubmitForApprvl. The submit, reject
        // and approve handlers pass "001", "008" and "002". The outcome message goes to lblError,
        // shown green on success. The callers ignore the returned bool and reload the grids either
        // way.
        string DBConnectionString = Helper.dbConnection();
        OracleConnection myConnection = new OracleConnection(DBConnectionString);
        myConnection.Open();
        OracleCommand myCommand = new OracleCommand();
        myCommand.Connection = myConnection;
        myCommand.CommandType = CommandType.StoredProcedure;
        myCommand.CommandText = "CS_SETTL_INFO_EDITOR.SubmitForApprvl";
        myCommand.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_product", OracleType.Number).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_currency", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_date", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_status", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_file_number", OracleType.Number).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        myCommand.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        myCommand.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        myCommand.Parameters.Add("p_cs_Rc_Code", OracleType.Number).Direction = ParameterDirection.Input;

        myCommand.Parameters["p_cs_Rc_Code"].Value = selected_RC_code;
        myCommand.Parameters["p_status"].Value = status;

        if (ddlProducts.SelectedIndex != -1)
        {
            myCommand.Parameters["p_product"].Value = ddlProducts.SelectedValue;
        }
        else
        {
            myCommand.Parameters["p_product"].Value = OracleNumber.Null;
        }

        if (Helper.IsMultiCurrencyProduct_CS(ddlProducts.SelectedValue))
        {
            myCommand.Parameters["p_currency"].Value = ddlCurrency.SelectedValue;
        }
        else
        {
            myCommand.Parameters["p_currency"].Value = OracleString.Null;
        }
        myCommand.Parameters["p_file_number"].Value = file_number;
        // "20" is prefixed to whatever string dt_SettleDate holds. The fee variant
        // Approval_Reject_GenerateGlFee sends the date unchanged.
        myCommand.Parameters["p_date"].Value = "20" + settleDate;
        myCommand.Parameters["p_current_uid"].Value = Session["uid"].ToString();
        OracleDataAdapter adapter = new OracleDataAdapter(myCommand);
        myCommand.ExecuteNonQuery();
        myConnection.Close();
        String res = myCommand.Parameters["p_res_code"].Value.ToString();
        // Only the success path changes the label colour. A failure message keeps whatever colour
        // lblError already has.
        if (res == "0")
        {
            lblError.ForeColor = System.Drawing.Color.DarkGreen;
            lblError.Text = myCommand.Parameters["p_res_msg"].Value.ToString();
            return true;
        }
        else
            lblError.Text = myCommand.Parameters["p_res_msg"].Value.ToString();
        return false;
    }


    /// <summary>
    /// Shows the narrative, accounts and settlement currency of an event in the manual difference
    /// panel. The labels are cleared first, so an event with no details row shows blanks rather
    /// than the previous event's values.
    /// </summary>
    protected void ShowMannualGL(String event_code)
    {
        string DBConnectionString = Helper.dbConnection();
        OracleConnection myConnection = new OracleConnection(DBConnectionString);
        myConnection.Open();
        OracleCommand myCommand = new OracleCommand();
        myCommand.Connection = myConnection;
        myCommand.CommandType = CommandType.StoredProcedure;
        myCommand.CommandText = "CS_SETTL_INFO_EDITOR.get_cs_Event_Details";

        myCommand.Parameters.Add("P_Evnt_code", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_output_cur", OracleType.Cursor).Direction = ParameterDirection.Output;

        myCommand.Parameters["P_Evnt_code"].Value = event_code;

        OracleDataAdapter adapter = new OracleDataAdapter(myCommand);
        DataSet dsUserList_1 = new DataSet();
        adapter.Fill(dsUserList_1);
        myConnection.Close();
        lbl_Narr.Text = lbl_FromAcct.Text = lbl_ToAcct.Text = lbl_Sett_Curr.Text = "";
        if (dsUserList_1.Tables[0].Rows.Count >= 1)
        {
            lbl_Narr.Text = dsUserList_1.Tables[0].Rows[0]["Narrative"].ToString();
            lbl_FromAcct.Text = dsUserList_1.Tables[0].Rows[0]["From_Account"].ToString();
            lbl_ToAcct.Text = dsUserList_1.Tables[0].Rows[0]["To_Account"].ToString();
            lbl_Sett_Curr.Text = dsUserList_1.Tables[0].Rows[0]["Settl_Currency"].ToString();
        }
    }

    /// <summary>
    /// Adds one manual GL entry for the difference between debits and credits. The amount, sign,
    /// file number and date come from the caller, and the SWIFT reference comes from txtRefNum. On
    /// success the procedure's own message is shown; on failure a fixed text replaces it.
    /// </summary>
    private Boolean SaveMannualDifference(String Evnt_code, decimal Amount, String Amount_Sign, int File_Nmber, String Settl_Date)
    {
        string DBConnectionString = Helper.dbConnection();
        OracleConnection myConnection = new OracleConnection(DBConnectionString);
        myConnection.Open();
        OracleCommand myCommand = new OracleCommand();
        myCommand.Connection = myConnection;
        myCommand.CommandType = CommandType.StoredProcedure;
        myCommand.CommandText = "CS_SETTL_INFO_EDITOR.AddManualGLEntry";
        myCommand.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("P_Product", OracleType.Number).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("P_Evnt_code", OracleType.VarChar).Direction = ParameterDirection.Input;
        // P_Amt is declared here as VarChar and given a decimal. SaveMannualDifferenceFee declares
        // the same parameter as Number.
        myCommand.Parameters.Add("P_Amt", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("P_Amt_Sign", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("P_File_Number", OracleType.Number).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("P_Settl_Date", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("P_Swift_RefNum", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        myCommand.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        myCommand.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        myCommand.Parameters.Add("p_cs_Rc_Code", OracleType.Number).Direction = ParameterDirection.Input;
        myCommand.Parameters["p_cs_Rc_Code"].Value = selected_RC_code;
        myCommand.Parameters["p_current_uid"].Value = Session["uid"].ToString();
        if (ddlProducts.SelectedIndex != -1)
        {
            myCommand.Parameters["p_product"].Value = Convert.ToInt32(ddlProducts.SelectedValue);
        }
        else
        {
            myCommand.Parameters["p_product"].Value = OracleNumber.Null;
        }
        myCommand.Parameters["P_Swift_RefNum"].Value = txtRefNum.Text;
        myCommand.Parameters["P_Evnt_code"].Value = Evnt_code;
        myCommand.Parameters["P_Amt"].Value = Amount;
        myCommand.Parameters["P_Amt_Sign"].Value = Amount_Sign;
        myCommand.Parameters["p_file_number"].Value = File_Nmber;
        myCommand.Parameters["P_Settl_Date"].Value = Settl_Date;


        myCommand.ExecuteNonQuery();
        myConnection.Close();
        String res = myCommand.Parameters["p_res_code"].Value.ToString();
        // Success is p_res_code "0". Any other code shows a generic failure text; the procedure's
        // message is not displayed.
        if (res == "0")
        {
            Lbl_MannualDif.Text = myCommand.Parameters["p_res_msg"].Value.ToString();
            return true;
        }
        Lbl_MannualDif.Text = "Failed to Complete Request.";
        return false;
    }

    /// <summary>
    /// Saves a manual difference entry after checking the amount. "12.5" passes. "0", "-3" and
    /// "abc" are refused with "Enter Valid Amount" before any database call.
    /// </summary>
    protected void btnSavePost_Click(object sender, EventArgs e)
    {
        decimal td = 0;
        if (!(decimal.TryParse(txtAmount.Text.ToString(), out td)) || td <= 0)
        {
            Lbl_MannualDif.Text = "Enter Valid Amount"; return;
        }
        else
            Lbl_MannualDif.Text = "";
        // lbl_File_Number must hold an integer, set by an earlier loadResult. The GL sign comes
        // from ddlGLtype, and the event comes from ddl_CS_EventList.
        if (SaveMannualDifference(ddl_CS_EventList.SelectedValue, Convert.ToDecimal(txtAmount.Text), ddlGLtype.SelectedValue, Convert.ToInt32(lbl_File_Number.Text), dt_SettleDate.date))
        {
            // The save button is disabled after success so the same entry cannot be posted twice.
            // Opening the panel again through bttn_AddDiff_Click re-enables it.
            btnSavePost.Enabled = false;
            pnlAddMannualDiff.Visible = false;
            //show balance
            loadResult(500, 1);
        }
    }
    /// <summary>
    /// Hides the manual entry panel without saving and re-enables the save button for the next
    /// time.
    /// </summary>
    protected void btnCancelPost_Click(object sender, EventArgs e)
    {
        pnlAddMannualDiff.Visible = false;
        btnSavePost.Enabled = true;
    }
    /// <summary>
    /// Submits the current file with status "001". Afterwards both grids reload so the status
    /// column reflects the change.
    /// </summary>
    protected void ButtonSubmitForApproval_Click(object sender, EventArgs e)
    {
        ExceptionUtility.LogEvent_Errors(0, "", "ButtonSubmitForApproval_Click", "Start");
        int file_number = Convert.ToInt32(lbl_File_Number.Text);
        Approval_Reject_GenerateGl(dt_SettleDate.date, file_number, "001");
        loadResult(500, 1);
        ExceptionUtility.LogEvent_Errors(0, "", "ButtonSubmitForApproval_Click", "End");
    }
    /// <summary>
    /// Runs the reprocess procedure for the current product, currency, date and status. For Visa it
    /// first refreshes all exchange rates through callMQ, exactly as Search does for status "5".
    /// The whole handler sits inside one try/catch, so a queue or database failure shows the
    /// generic error.
    /// </summary>
    protected void btnReprocess_Click(object sender, EventArgs e)
    {
        try
        {
            ExceptionUtility.LogEvent_Errors(0, "", "btnReprocess_Click", "Start");
            if (selectedCardScheme == "Visa")
            {
                DataSet dataSetCurrency = getCurrencies();
                for (int i = 0; i < dataSetCurrency.Tables[0].Rows.Count; i++)
                    callMQ(dataSetCurrency.Tables[0].Rows[i]["CARDSCHEME_CURR_NAME"].ToString(), dataSetCurrency.Tables[0].Rows[i]["EXCHG_ACCOUNT_NUMBER"].ToString());
            }
            string DBConnectionString = Helper.dbConnection();
            OracleConnection myConnection = new OracleConnection(DBConnectionString);
            myConnection.Open();
            OracleCommand myCommand = new OracleCommand();
            myCommand.Connection = myConnection;
            myCommand.CommandType = CommandType.StoredProcedure;
            myCommand.CommandText = "CS_SETTL_INTERFACE.REPROCESS_SETTLEMENT_ENTRIES";
            myCommand.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
            myCommand.Parameters.Add("P_Product", OracleType.Number).Direction = ParameterDirection.Input;
            myCommand.Parameters.Add("p_Currency", OracleType.VarChar).Direction = ParameterDirection.Input;
            myCommand.Parameters.Add("P_Settl_Date", OracleType.VarChar).Direction = ParameterDirection.Input;
            myCommand.Parameters.Add("p_Status", OracleType.VarChar).Direction = ParameterDirection.Input;
            myCommand.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;
            myCommand.Parameters.Add("p_Rsp", OracleType.VarChar, 2500).Direction = ParameterDirection.Output;
            myCommand.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
            myCommand.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
            myCommand.Parameters.Add("p_res_msg", OracleType.VarChar, 25000).Direction = ParameterDirection.Output;
            myCommand.Parameters.Add("p_cs_Rc_Code", OracleType.Number).Direction = ParameterDirection.Input;
            myCommand.Parameters["p_cs_Rc_Code"].Value = selected_RC_code;
            myCommand.Parameters["p_current_uid"].Value = Session["uid"].ToString();
            myCommand.Parameters["P_Settl_Date"].Value = dt_SettleDate.date;
            // The status sent is the one stored by the last loadResult. Without an earlier search
            // that stored it, ToString on the missing ViewState value throws into the catch.
            myCommand.Parameters["p_Status"].Value = ViewState["status"].ToString();
            myCommand.Parameters["p_lang"].Value = "en";
            if (ddlProducts.SelectedIndex != -1)
            {
                myCommand.Parameters["p_product"].Value = ddlProducts.SelectedValue;
            }
            else
            {
                myCommand.Parameters["p_product"].Value = OracleNumber.Null;
            }


            if (Helper.IsMultiCurrencyProduct_CS(ddlProducts.SelectedValue))
            {
                myCommand.Parameters["p_currency"].Value = ddlCurrency.SelectedValue;
            }
            else
            {
                myCommand.Parameters["p_currency"].Value = OracleString.Null;
            }

            myCommand.ExecuteNonQuery();
            myConnection.Close();
            String res = myCommand.Parameters["p_res_code"].Value.ToString();
            // On success, Visa reloads its product and currency lists, and every scheme reloads
            // the event lists. The message from the procedure then goes to Lbl_MannualDif.
            if (res == "0")
            {
                if (selectedCardScheme == "Visa")
                {
                    loadProducts(selected_RC_code);
                    loadCurrency();
                }
                load_CS_Events(selected_RC_code);
                Lbl_MannualDif.Text = myCommand.Parameters["p_res_msg"].Value.ToString();
            }
            else
                Lbl_MannualDif.Text = "Failed to Complete Requeset: " + myCommand.Parameters["p_res_msg"].Value.ToString();
            ExceptionUtility.LogEvent_Errors(0, "", "btnReprocess_Click", "End");
        }
        catch (Exception ex)
        {
            ExceptionUtility.LogException(ex);
            lblError.Text = "Exception: Please Refer to application Log";
        }
    }

    /// <summary>
    /// Opens the manual difference panel and shows the details of the currently selected event.
    /// </summary>
    protected void bttn_AddDiff_Click(object sender, EventArgs e)
    {
        try
        {
            ExceptionUtility.LogEvent_Errors(0, "", "bttn_AddDiff_Click", "Start");
            pnlAddMannualDiff.Visible = true;
            btnSavePost.Enabled = true;
            Lbl_MannualDif.Text = "";
            ShowMannualGL(ddl_CS_EventList.SelectedValue);
            ExceptionUtility.LogEvent_Errors(0, "", "bttn_AddDiff_Click", "End");
        }
        catch (Exception ex)
        {
            ExceptionUtility.LogException(ex);
            lblError.Text = "Exception: Please Refer to application Log";
        }
    }
    /// <summary>
    /// (bttn_Reject) to Reject means initial reject
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void ButtonRejectForApproval_Click(object sender, EventArgs e)
    {
        // Rejects the current file by sending status "008", then reloads both grids.
        ExceptionUtility.LogEvent_Errors(0, "", "ButtonRejectForApproval_Click", "Start");
        int file_number = Convert.ToInt32(lbl_File_Number.Text);
        Approval_Reject_GenerateGl(dt_SettleDate.date, file_number, "008");
        loadResult(500, 1);
        ExceptionUtility.LogEvent_Errors(0, "", "ButtonRejectForApproval_Click", "End");
    }
    /// <summary>
    /// (bttn_Approve) Approve and create GL means final approval..!
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void bttn_ApproveAndCreateGL(object sender, EventArgs e)
    {
        // Approves the current file by sending status "002", then reloads both grids.
        ExceptionUtility.LogEvent_Errors(0, "", "bttn_ApproveAndCreateGL", "Start");
        int file_number = Convert.ToInt32(lbl_File_Number.Text);
        Approval_Reject_GenerateGl(dt_SettleDate.date, file_number, "002");
        loadResult(500, 1);
        ExceptionUtility.LogEvent_Errors(0, "", "bttn_ApproveAndCreateGL", "End");
    }
    /// <summary>
    /// Refreshes the event details whenever a different event is chosen for the manual entry.
    /// </summary>
    protected void ddl_CS_EventList_SelectedIndexChanged(object sender, EventArgs e)
    {
        ShowMannualGL(ddl_CS_EventList.SelectedValue);
    }

    /// <summary>
    /// Opens the detail report in a new browser window, passing the settings as query values. For
    /// example, Visa product 5 with a single-currency product gives
    /// rpt=10011&amp;p1=20&lt;date&gt;&amp;p2=5&amp;p3=&amp;p4=15&amp;p5=Visa. p3 stays empty
    /// unless the product is multi-currency.
    /// </summary>
    protected void btnGenDtlReport_Click(object sender, EventArgs e)
    {
        ExceptionUtility.LogEvent_Errors(0, "", "btnGenDtlReport_Click", "Start");
        string cs_works_date = "20" + dt_SettleDate.date;
        string product = ddlProducts.SelectedValue;
        string curr = "";
        if (Helper.IsMultiCurrencyProduct_CS(ddlProducts.SelectedValue))
        {
            curr = ddlCurrency.SelectedValue;
        }
        // The fee product "17" uses report 10012 instead of 10011.
        string cs_rpt_code = "10011";
        if (ddlProducts.SelectedValue == "17")
        {
            cs_rpt_code = "10012";
        }
        string qry = "rpt=" + cs_rpt_code + "&p1=" + cs_works_date + "&p2=" + product + "&p3=" + curr + "&p4=" + selected_RC_code + "&p5=" + selectedCardScheme;
        // The script is registered through ScriptManager so the window also opens after partial
        // postbacks. The key "new window" is reused by every report button.
        System.Web.UI.ScriptManager.RegisterClientScriptBlock(this, typeof(string), "new window", "window.open('../Reports/Default.aspx?" + qry + "','Report')", true);
        ExceptionUtility.LogEvent_Errors(0, "", "btnGenDtlReport_Click", "End");
    }

    /// <summary>
    /// Opens report 1003 for the settlement date only, with "20" prefixed like the detail report.
    /// </summary>
    protected void btnGenSumReport_Click(object sender, EventArgs e)
    {
        string cs_works_date = "20" + dt_SettleDate.date;
        string qry = "rpt=1003&p1=" + cs_works_date;
        System.Web.UI.ScriptManager.RegisterClientScriptBlock(this, typeof(string), "new window", "window.open('../Reports/Default.aspx?" + qry + "','Report')", true);
    }

    /// <summary>
    /// Opens report 1007 for the date as stored (no "20" prefix) and the file number that the last
    /// Search kept in ViewState. Without a prior Search, ToString on the missing value throws.
    /// </summary>
    protected void btnMCSumReport_Click(object sender, EventArgs e)
    {
        string cs_works_date = dt_SettleDate.date;
        string filenumber = ViewState["filenumber"].ToString();
        string qry = "rpt=1007&p1=" + cs_works_date + "&p2=" + filenumber;
        System.Web.UI.ScriptManager.RegisterClientScriptBlock(this, typeof(string), "new window", "window.open('../Reports/Default.aspx?" + qry + "','Report')", true);
    }


    /// <summary>
    /// Asks ChkFileProcessStatus for the status and number of the file behind the current date,
    /// product and scheme. The fileNumber out value and the ViewState copy carry the number to
    /// later steps. Search acts on the statuses "0", "1", "5" and "9".
    /// </summary>
    private String getFileStatusandFileNumber(out int fileNumber)
    {
        string DBConnectionString = Helper.dbConnection();
        OracleConnection myConnection = new OracleConnection(DBConnectionString);
        myConnection.Open();
        OracleCommand myCommand = new OracleCommand();
        myCommand.Connection = myConnection;
        myCommand.CommandType = CommandType.StoredProcedure;
        myCommand.CommandText = "CS_SETTL_INTERFACE.ChkFileProcessStatus";
        myCommand.Parameters.Add("P_FILE_DATE", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("P_Product", OracleType.Number).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("P_PrcStatus", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        myCommand.Parameters.Add("P_FileNumber", OracleType.Number).Direction = ParameterDirection.Output;
        myCommand.Parameters.Add("P_Cs_Rc_Code", OracleType.Number).Direction = ParameterDirection.Input;
        myCommand.Parameters["p_cs_Rc_Code"].Value = selected_RC_code;
        if (ddlProducts.SelectedIndex != -1)
        {
            myCommand.Parameters["P_Product"].Value = ddlProducts.SelectedValue;
        }
        else
        {
            myCommand.Parameters["p_product"].Value = OracleNumber.Null;
        }
        myCommand.Parameters["P_FILE_DATE"].Value = dt_SettleDate.date;

        myCommand.ExecuteNonQuery();
        myConnection.Close();

        String fileStatus = myCommand.Parameters["P_PrcStatus"].Value.ToString();
        // Convert.ToInt32 on a database null throws, so the procedure has to return a file number
        // even when no file is loaded.
        fileNumber = Convert.ToInt32(myCommand.Parameters["P_FileNumber"].Value);
        ViewState["filenumber"] = fileNumber.ToString();
        return fileStatus;
    }
    //Call the Request Single Exchange Rate MQ message from Swift in order to get the Exchange Rates for the all posible curreiences
    private void callMQ(String currency, string account)
    {
        // Requests one exchange rate for a currency and account over the message queue and saves
        // the rates it gets back. The queue and credential settings come from the application
        // settings; the user name, password and connection string are decrypted first. The queue
        // settings are re-read on every call, once per currency.
        ExceptionUtility.LogEvent_Errors(0, "", "callMQ", "Start");
        string queueManager = System.Configuration.ConfigurationManager.AppSettings["QMgrName"];
        string responeTimeOut = System.Configuration.ConfigurationManager.AppSettings["TimeOut"];
        string sendQueue = System.Configuration.ConfigurationManager.AppSettings["SendQName"];
        string receiveQueue = System.Configuration.ConfigurationManager.AppSettings["RecieveQName"];
        string channel = System.Configuration.ConfigurationManager.AppSettings["Channel"];
        string host = System.Configuration.ConfigurationManager.AppSettings["Host"];
        string port = System.Configuration.ConfigurationManager.AppSettings["Port"];
        string username = DecryptLibrary.DecryptLibrary.DecryptData(System.Configuration.ConfigurationManager.AppSettings["UserName"]);
        string password = DecryptLibrary.DecryptLibrary.DecryptData(System.Configuration.ConfigurationManager.AppSettings["Password"]);
        string connectionString = DecryptLibrary.DecryptLibrary.DecryptData(System.Configuration.ConfigurationSettings.AppSettings["DBConnection"]);
        string mwlog = System.Configuration.ConfigurationManager.AppSettings["MWLOG"];
        string ExchgRateCurFlg = System.Configuration.ConfigurationManager.AppSettings["ExchgRateCurFlg"];
        SingleRateRequestMsgProcessor.SingleRateRequestMsgProcessorCls singlerate;
        // The message session id joins the user id and the ASP.NET session id. If Session["uid"]
        // is not a string, the as cast gives null, which concatenates as empty.
        string sessionid = (Session["uid"] as string) + HttpContext.Current.Session.SessionID;
        EjadaMQProcessor.EjadaMQProcessorCls mqprocessor = new EjadaMQProcessor.EjadaMQProcessorCls(queueManager, sendQueue, receiveQueue, channel, host, port, username, password, mwlog, sessionid);
        singlerate = new SingleRateRequestMsgProcessor.SingleRateRequestMsgProcessorCls(connectionString, mwlog);

        // Fixed literal values fill the message along with "SAR" as the source currency, the
        // target currency, the ExchgRateCurFlg setting and the account.
        string sR = singlerate.BuildMsg("NORLEDOR  ", ExchgRateCurFlg, "SAR", currency, "100", "123456", account);
        string sP = mqprocessor.ProcessMessage(sR, "60000", false);
        string curr, rate1 = "", rate2, rate3, rate4, rate5, sellrate, dt;
        // The parse step returns a response code and splits the reply into five rates, a sell rate
        // and a date. The response code is only written to the log.
        string result = singlerate.ParseRespCode(sP, out curr, out rate1, out rate2, out rate3, out rate4, out rate5, out sellrate, out dt);
        ExceptionUtility.LogEvent_Errors(0, "", "callMQ", "MQ Response:" + result);

        // rate2 is stored as the sell rate and rate4 as the buy rate. The update runs whatever
        // response code was logged just before.
        updateExchangeRate(currency, rate2, rate4);
        ExceptionUtility.LogEvent_Errors(0, "", "callMQ", "End");
    }

    //Retrives the currencie appear in Visa files 
    private DataSet getCurrencies()
    {
        // Returns the currency table used for exchange rate refreshes. Callers read its
        // CARDSCHEME_CURR_NAME and EXCHG_ACCOUNT_NUMBER columns from the first table.
        string DBConnectionString = Helper.dbConnection();
        OracleConnection myConnection = new OracleConnection(DBConnectionString);
        myConnection.Open();
        OracleCommand myCommand = new OracleCommand();
        myCommand.Connection = myConnection;
        myCommand.CommandType = CommandType.StoredProcedure;
        myCommand.CommandText = "CS_SETTL_INTERFACE.Get_All_Curr_Rec";
        myCommand.Parameters.Add("P_Curr_Rec", OracleType.Cursor).Direction = ParameterDirection.Output;
        OracleDataAdapter adapter = new OracleDataAdapter(myCommand);
        DataSet dsUserList_1 = new DataSet();
        adapter.Fill(dsUserList_1);
        myConnection.Close();
        return dsUserList_1;
    }
    //Update the exchange rate
    private void updateExchangeRate(String Currency, String sellRate, String buyRate)
    {
        // Stores the sell and buy rates for one currency, passing them on as strings exactly as
        // the parser returned them. The P_FLAG output is not read.
        string DBConnectionString = Helper.dbConnection();
        OracleConnection myConnection = new OracleConnection(DBConnectionString);
        myConnection.Open();
        OracleCommand myCommand = new OracleCommand();
        myCommand.Connection = myConnection;
        myCommand.CommandType = CommandType.StoredProcedure;

        myCommand.CommandText = "CS_SETTL_INTERFACE.UpdtExChgRate";

        myCommand.Parameters.Add("P_CurCode", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("P_sellRate", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("P_buyRate", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("P_FLAG", OracleType.Number).Direction = ParameterDirection.Output;

        myCommand.Parameters["P_CurCode"].Value = Currency;
        myCommand.Parameters["P_sellRate"].Value = sellRate;
        myCommand.Parameters["P_buyRate"].Value = buyRate;

        myCommand.ExecuteNonQuery();
        myConnection.Close();
    }
    /// <summary>
    /// Processes one MCacq settlement cycle of a file and returns the procedure's text response,
    /// which the caller shows in the grid row. The scheme code is fixed at 11, the same value that
    /// SetReCodeAndCS assigns to "MCacq". It sets lblError to "Processed" in green whatever the
    /// response says.
    /// </summary>
    private String process_McAcq_SettleAmt(int filenumber, String cycle)
    {
        string DBConnectionString = Helper.dbConnection();
        OracleConnection myConnection = new OracleConnection(DBConnectionString);
        myConnection.Open();
        OracleCommand myCommand = new OracleCommand();
        myCommand.Connection = myConnection;
        myCommand.CommandType = CommandType.StoredProcedure;

        myCommand.CommandText = "CS_SETTL_INTERFACE.PROCESS_SetMCACQ_SettlAmt";
        myCommand.Parameters.Add("P_FILE_NUMBER", OracleType.Number).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("P_CS_RC_Code", OracleType.Number).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("P_Product", OracleType.Number).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("P_Settl_CycleNo", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("P_Status", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        myCommand.Parameters.Add("P_RSP", OracleType.VarChar, 250).Direction = ParameterDirection.Output;

        myCommand.Parameters["P_FILE_NUMBER"].Value = filenumber;
        myCommand.Parameters["P_Settl_CycleNo"].Value = cycle;
        myCommand.Parameters["P_CS_RC_Code"].Value = 11;
        if (ddlProducts.SelectedIndex != -1)
        {
            myCommand.Parameters["P_Product"].Value = ddlProducts.SelectedValue;
        }
        else
        {
            myCommand.Parameters["P_Product"].Value = OracleNumber.Null;
        }

        myCommand.ExecuteNonQuery();
        myConnection.Close();

        string fileStatus = myCommand.Parameters["P_Status"].Value.ToString();

        string res = "";

        // The caller treats a response starting with "Exp" as a failure and shows it in red.
        res = myCommand.Parameters["P_RSP"].Value.ToString();

        lblError.ForeColor = System.Drawing.Color.DarkGreen;
        lblError.Text = "Processed";
        return res;
    }

    // Responsible of Processing Vat Entries
    private String processVatEntrie()
    {
        // Generates the settlement entries for the file whose number Search stored in ViewState
        // and returns the procedure's P_RSP text. Search compares it with "Successful". If the
        // ViewState value is missing, Convert.ToInt32 on null gives file number 0.
        string DBConnectionString = Helper.dbConnection();
        OracleConnection myConnection = new OracleConnection(DBConnectionString);
        myConnection.Open();
        OracleCommand myCommand = new OracleCommand();
        myCommand.Connection = myConnection;
        myCommand.CommandType = CommandType.StoredProcedure;

        myCommand.CommandText = "CS_SETTL_INTERFACE.process_cs_settlement_entries";
        myCommand.Parameters.Add("P_FILE_NUMBER", OracleType.Number).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_cs_Rc_Code", OracleType.Number).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("P_Product", OracleType.Number).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("P_RSP", OracleType.VarChar, 2500).Direction = ParameterDirection.Output;

        myCommand.Parameters["P_FILE_NUMBER"].Value = Convert.ToInt32(ViewState["filenumber"]);
        myCommand.Parameters["p_cs_Rc_Code"].Value = selected_RC_code;
        if (ddlProducts.SelectedIndex != -1)
        {
            myCommand.Parameters["P_Product"].Value = ddlProducts.SelectedValue;
        }
        else
        {
            myCommand.Parameters["p_product"].Value = OracleNumber.Null;
        }

        myCommand.ExecuteNonQuery();
        myConnection.Close();

        string res = myCommand.Parameters["P_RSP"].Value.ToString();
        return res;
    }


    /// <summary>
    /// Processes each checked cycle row of gvMcAcq one at a time and writes the result text into
    /// cell 5 of that row. Afterwards the panel is disabled so the same selection is not processed
    /// again; the next Search enables it.
    /// </summary>
    protected void bttn_ProcessdMcAcqSettlementCycle(object sender, EventArgs e)
    {
        int filenumber = 0;
        String cycle = "";
        String res = "";
        for (int i = 0; i < gvMcAcq.Rows.Count; i++)
        {
            // The checkbox is looked up by the ID "chkRow" inside cell 0. Each row must contain
            // it, or the cast gives null.
            CheckBox cb = gvMcAcq.Rows[i].Cells[0].FindControl("chkRow") as CheckBox;
            if (cb.Checked)
            {
                filenumber = Convert.ToInt32(gvMcAcq.Rows[i].Cells[1].Text);
                cycle = gvMcAcq.Rows[i].Cells[3].Text;
                res = process_McAcq_SettleAmt(filenumber, cycle);
                // Substring(0, 3) needs a response of at least three characters. For example,
                // "ExpNo rows" turns red and shows "No rows". Replace removes every "Exp" in the
                // text, not just the prefix.
                if (res.Substring(0, 3).Equals("Exp"))
                {
                    gvMcAcq.Rows[i].Cells[5].ForeColor = System.Drawing.Color.Red;
                    res = res.Replace("Exp", "");
                }
                else
                    gvMcAcq.Rows[i].Cells[5].ForeColor = System.Drawing.Color.Green;

                gvMcAcq.Rows[i].Cells[5].Text = res;
            }
        }
        PanelMcAcq.Enabled = false;
    }

    /// <summary>
    /// Opens report 10432 for the Amex code "12", the date as stored, and the user id. These go in
    /// p1, p3 and p4; p2 is not sent.
    /// </summary>
    protected void btnGenAmexSumReport_Click(object sender, EventArgs e)
    {
        string cs_rc_id = "12";
        string cs_works_date = dt_SettleDate.date;
        string uid = Session["uid"].ToString();
        System.Web.UI.ScriptManager.RegisterClientScriptBlock(this, typeof(string), "new window", "window.open('../Reports/Default.aspx?" +
                         "rpt=10432&p1=" + cs_rc_id + "&p3=" + cs_works_date + "&p4=" + uid + "','Report')", true);
    }
    /// <summary>
    /// Same as the Amex report, but with report 10433 and code "7", the code that SetReCodeAndCS
    /// assigns to "Maestro".
    /// </summary>
    protected void btnGenMDSSumReport_Click(object sender, EventArgs e)
    {
        string cs_rc_id = "7";
        string cs_works_date = dt_SettleDate.date;
        string uid = Session["uid"].ToString();
        System.Web.UI.ScriptManager.RegisterClientScriptBlock(this, typeof(string), "new window", "window.open('../Reports/Default.aspx?" +
                         "rpt=10433&p1=" + cs_rc_id + "&p3=" + cs_works_date + "&p4=" + uid + "','Report')", true);
    }

    //// Upload Fess To Cs_Files
    protected void btnUpload_Click(object sender, EventArgs e)
    {
        // Saves an uploaded fee CSV into the UploadedFiles folder and records its path in
        // ViewState for btnUpload1_Click to process. Names with more than one period or a non-csv
        // extension are refused. For example, "fees.v1.csv" has two periods and is rejected, while
        // "Fees.CSV" passes the case-insensitive check.
        if (FileUpload1.HasFile)
        {
            string filename = FileUpload1.FileName;
            char period = '.';
            int periodCounter = 0;
            //Verify that the file does not contain multiple periods
            foreach (char c in filename)
            {
                if (c == period)
                    periodCounter++;
            }
            if (periodCounter > 1)
            {
                lblError.Text = "File contains more than one extension"; return;
            }

            // Get file extension of the uploaded file

            string fileExt = System.IO.Path.GetExtension(FileUpload1.FileName).TrimStart('.');
            if (!(fileExt.ToLower().Equals("csv")))
            {
                lblError.Text = "File extension not supported"; return;
            }

            // Remove all the spaces from file name
            string removeSpace = FileUpload1.FileName;
            // Every space is removed from the stored name, so "swift fees.csv" is saved as
            // "swiftfees.csv".
            removeSpace = removeSpace.Replace(" ", "");



            // Folder path where the file must be copied to
            string folderPath = Server.MapPath("../UploadedFiles");

            // Complete path where file must be saved
            string fullPath = Path.Combine(folderPath, removeSpace);

            string fileprocess = fullPath.Substring(0, fullPath.Length - 4) + "_processed.csv";
            // Verify whether the file already exists. If file exists then do not upload
            if (!System.IO.File.Exists(fullPath))
            {
                // An existing file of the same name is never overwritten. Only a new name is
                // saved.
                try
                {
                    //if file does not exist save the file
                    FileUpload1.SaveAs(fullPath);
                    lblError.ForeColor = System.Drawing.Color.DarkGreen;
                    lblError.Text = "File uploaded!";
                    // The upload streams are closed after saving, and in finally if the save
                    // failed.
                    FileUpload1.FileContent.Close();
                }
                catch (Exception Ex)
                {
                    lblError.Text = Ex.Message;
                }
                finally
                {
                    FileUpload1.PostedFile.InputStream.Dispose();
                }
            }
            else
                lblError.Text = "File already uploaded!";

            // The path is recorded even when the file already existed. Processing then works on
            // that existing file.
            ViewState["filename"] = fullPath;
        }
        else
        {
            lblError.Text = "Please choose a file";
        }
    }


    /// <summary>
    /// Parses the uploaded CSV, then renames it with a "_processed" suffix. The rename happens
    /// whatever the parse result, so a file can be processed only once under its original name. A
    /// fresh Search follows only when every row succeeded.
    /// </summary>
    protected void btnUpload1_Click(object sender, EventArgs e)
    {

        try
        {
            if (ViewState["filename"] != null)
            {
                lblError.Text = excelParsing(ViewState["filename"].ToString());
                // Four characters are cut from the end, which assumes a ".csv" extension. For
                // example, ".../fees.csv" becomes ".../fees_processed.csv". File.Move throws if
                // that target already exists, and the message is shown in lblError.
                string fileprocess = ViewState["filename"].ToString().Substring(0, ViewState["filename"].ToString().Length - 4) + "_processed.csv";
                System.IO.File.Move(ViewState["filename"].ToString(), fileprocess);
                // This exact string appears only when no row error was collected. Any error text
                // comes before it and makes the comparison fail.
                if (lblError.Text == "File Processing Completed")
                {
                    Search();
                }
            }
            else
            {
                lblError.Text = "Please choose a file";
            }
        }
        catch (Exception ex)
        {
            lblError.Text = ex.Message;
        }
    }

    /// <summary>
    /// Excell Parser to parse the CSV file 
    /// </summary>
    /// <param name="fullpath"></param>
    public string excelParsing(string fullpath)
    {
        // Reads the fee CSV line by line and returns the collected error text followed by a
        // completion marker. The first data row opens a fee job and receives its file number.
        // Every row is inserted against that number, and the job is closed with the last row's
        // date and the row count.
        using (StreamReader Reader = new StreamReader(fullpath))
        {
            String error = "";

            string fileNumber = "";
            string contentErrors = "";
            string currency = "";
            string narrations = "";
            String period = "";
            int rowCounter = 0;

            // The first line is skipped as a header.
            Reader.ReadLine();
            while (!Reader.EndOfStream)
            {   //Read each line from the file and parse it to the corresponding fields based on the tag.
                String readString = Reader.ReadLine();
                // Fields are split on every comma, with no quote handling. The columns are 0 date,
                // 1 currency, 2 fee, 3 narration. A line with fewer than four fields throws, and
                // the caller shows the exception message.
                String[] readedValues = readString.Split(',');

                // DateTime.Parse uses the server culture. The date is reduced to yyMMdd and sent
                // as the file date of each row.
                DateTime dtm = DateTime.Parse(readedValues[0]);
                period = dtm.ToString("yyMMdd");

                if (rowCounter == 0)
                {
                    // A failure to start the job stops processing at once and returns only the
                    // procedure's message. No rows are inserted.
                    bool bStart = startFeesJob(period, ref error, ref fileNumber);
                    if (!bStart)
                    {
                        contentErrors = error;
                        return contentErrors;
                    }
                }
                currency = readedValues[1].ToString();
                string strFee = readedValues[2].ToString();

                narrations = readedValues[3].ToString();

                // decimal.Parse throws on a fee value that is not a number. Insert failures do not
                // stop the loop; each one adds its message and a "<br>" break.
                bool bOk = insertFee(period, decimal.Parse(strFee), currency, narrations, fileNumber, ref error);
                if (!bOk)
                {
                    contentErrors = contentErrors + error + "<br>";
                }
                rowCounter++;
            }
            // With only a header line, no job is started. endFeesJob then receives an empty date,
            // an empty file number and a count of 0.
            bool bEnd = endFeesJob(period, ref error, fileNumber, rowCounter);
            if (!bEnd)
            {
                contentErrors = contentErrors + error + "<br>";
                return contentErrors;
            }
            contentErrors = contentErrors + "File Processing Completed";
            return contentErrors;
        }
    }

    //log swift fee start
    private Boolean startFeesJob(String date, ref String error, ref String fileNumber)
    {
        // Opens a fee job through Log_SWIFT_FEES with operation type 1 and a null file number and
        // count. P_FileNumber is input-output, so the procedure returns the new file number
        // through it.
        string DBConnectionString = Helper.dbConnection();
        OracleConnection myConnection = new OracleConnection(DBConnectionString);
        myConnection.Open();
        OracleCommand myCommand = new OracleCommand();
        myCommand.Connection = myConnection;
        myCommand.CommandType = CommandType.StoredProcedure;

        myCommand.CommandText = "CS_SETTL_INFO_EDITOR.Log_SWIFT_FEES";

        myCommand.Parameters.Add("P_Current_Uid", OracleType.Number).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("P_File_Date", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("P_Oper_Type", OracleType.Number).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("P_Lang", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("P_FileNumber", OracleType.Number).Direction = ParameterDirection.InputOutput;
        myCommand.Parameters.Add("P_RecCnt", OracleType.Number).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        myCommand.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        myCommand.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;

        myCommand.Parameters["p_current_uid"].Value = Session["uid"].ToString();
        myCommand.Parameters["P_FileNumber"].Value = OracleNumber.Null;
        myCommand.Parameters["P_File_Date"].Value = date;
        myCommand.Parameters["P_RecCnt"].Value = OracleNumber.Null;
        myCommand.Parameters["P_Oper_Type"].Value = 1;
        myCommand.Parameters["P_Lang"].Value = "en";
        myCommand.ExecuteNonQuery();
        myConnection.Close();

        String res = myCommand.Parameters["p_res_code"].Value.ToString();
        error = myCommand.Parameters["p_res_msg"].Value.ToString();
        fileNumber = myCommand.Parameters["P_FileNumber"].Value.ToString();
        // True only for result code "0". The message and file number are passed back in both
        // cases.
        if (res == "0")
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    //Log swift fee end
    private Boolean endFeesJob(String date, ref String error, String fileNumber, int rowCount)
    {
        // Closes the fee job through the same procedure with operation type 2, the file number
        // from startFeesJob, and the number of rows read.
        string DBConnectionString = Helper.dbConnection();
        OracleConnection myConnection = new OracleConnection(DBConnectionString);
        myConnection.Open();
        OracleCommand myCommand = new OracleCommand();
        myCommand.Connection = myConnection;
        myCommand.CommandType = CommandType.StoredProcedure;

        myCommand.CommandText = "CS_SETTL_INFO_EDITOR.Log_SWIFT_FEES";

        myCommand.Parameters.Add("P_Current_Uid", OracleType.Number).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("P_File_Date", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("P_Oper_Type", OracleType.Number).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("P_Lang", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("P_FileNumber", OracleType.Number).Direction = ParameterDirection.InputOutput;
        myCommand.Parameters.Add("P_RecCnt", OracleType.Number).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        myCommand.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        myCommand.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;

        myCommand.Parameters["p_current_uid"].Value = Session["uid"].ToString();
        myCommand.Parameters["P_FileNumber"].Value = fileNumber;
        myCommand.Parameters["P_File_Date"].Value = date;
        myCommand.Parameters["P_RecCnt"].Value = rowCount;
        myCommand.Parameters["P_Oper_Type"].Value = 2;
        myCommand.Parameters["P_Lang"].Value = "en";
        myCommand.ExecuteNonQuery();
        myConnection.Close();

        String res = myCommand.Parameters["p_res_code"].Value.ToString();
        error = myCommand.Parameters["p_res_msg"].Value.ToString();
        if (res == "0")
        {
            return true;
        }
        else
        {
            return false;
        }

    }

    //Insert a fee against a curency
    private Boolean insertFee(String date, decimal fee, String currency, String nar, String fileNumber, ref String error)
    {
        // Inserts one fee row for a currency under the job's file number. The sign is always "DB",
        // and the CSV narration is sent as P_Swift_RefNum.
        string DBConnectionString = Helper.dbConnection();
        OracleConnection myConnection = new OracleConnection(DBConnectionString);
        myConnection.Open();
        OracleCommand myCommand = new OracleCommand();
        myCommand.Connection = myConnection;
        myCommand.CommandType = CommandType.StoredProcedure;

        myCommand.CommandText = "CS_SETTL_INFO_EDITOR.Process_SWIFT_FEES";

        myCommand.Parameters.Add("P_Current_Uid", OracleType.Number).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("P_File_Date", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("P_FileNumber", OracleType.Number).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("P_Swift_Curr", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("P_Swift_Fees", OracleType.Number).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("P_Swift_RefNum", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("P_Amt_Sign", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("P_Lang", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        myCommand.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        myCommand.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;

        myCommand.Parameters["p_current_uid"].Value = Session["uid"].ToString();
        myCommand.Parameters["P_File_Date"].Value = date;
        myCommand.Parameters["P_FileNumber"].Value = fileNumber;
        myCommand.Parameters["P_Swift_Curr"].Value = currency;
        myCommand.Parameters["P_Swift_Fees"].Value = fee;
        myCommand.Parameters["P_Swift_RefNum"].Value = nar;
        myCommand.Parameters["P_Amt_Sign"].Value = "DB";
        myCommand.Parameters["P_Lang"].Value = "en";


        myCommand.ExecuteNonQuery();
        myConnection.Close();

        String res = myCommand.Parameters["p_res_code"].Value.ToString();
        error = myCommand.Parameters["p_res_msg"].Value.ToString();
        if (res == "0")
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// The currency lookup procedure depends on whether product "17" is chosen, so the list is
    /// rebuilt on every product change.
    /// </summary>
    protected void ddlProducts_SelectedIndexChanged(object sender, EventArgs e)
    {
        loadCurrency();
    }

    protected void ddlAccountFee_SelectedIndexChanged(object sender, EventArgs e)
    {
        ShowMannualGLFee(ddlAccountFee.SelectedValue);
    }

    /// <summary>
    /// Fee counterpart of ShowMannualGL: the same procedure fills the fee panel's labels. They are
    /// cleared first so an event with no details shows blanks.
    /// </summary>
    protected void ShowMannualGLFee(String event_code)
    {
        string DBConnectionString = Helper.dbConnection();
        OracleConnection myConnection = new OracleConnection(DBConnectionString);
        myConnection.Open();
        OracleCommand myCommand = new OracleCommand();
        myCommand.Connection = myConnection;
        myCommand.CommandType = CommandType.StoredProcedure;
        myCommand.CommandText = "CS_SETTL_INFO_EDITOR.get_cs_Event_Details";

        myCommand.Parameters.Add("P_Evnt_code", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_output_cur", OracleType.Cursor).Direction = ParameterDirection.Output;

        myCommand.Parameters["P_Evnt_code"].Value = event_code;

        OracleDataAdapter adapter = new OracleDataAdapter(myCommand);
        DataSet dsUserList_1 = new DataSet();
        adapter.Fill(dsUserList_1);
        myConnection.Close();
        lblNarFee.Text = lblDBAccountFee.Text = lblCRAccountFee.Text = lblSettleCurFee.Text = "";
        if (dsUserList_1.Tables[0].Rows.Count >= 1)
        {
            lblNarFee.Text = dsUserList_1.Tables[0].Rows[0]["Narrative"].ToString();
            lblDBAccountFee.Text = dsUserList_1.Tables[0].Rows[0]["From_Account"].ToString();
            lblCRAccountFee.Text = dsUserList_1.Tables[0].Rows[0]["To_Account"].ToString();
            lblSettleCurFee.Text = dsUserList_1.Tables[0].Rows[0]["Settl_Currency"].ToString();
        }
    }

    /// <summary>
    /// Opens the manual fee panel and shows the selected fee event's details. Its log lines use the
    /// name bttn_AddDiff_Click.
    /// </summary>
    protected void Button7_Click(object sender, EventArgs e)
    {
        try
        {
            ExceptionUtility.LogEvent_Errors(0, "", "bttn_AddDiff_Click", "Start");
            pnlAddFee.Visible = true;
            Button6.Enabled = true;
            Lbl_MannualDif.Text = "";
            ShowMannualGLFee(ddlAccountFee.SelectedValue);
            ExceptionUtility.LogEvent_Errors(0, "", "bttn_AddDiff_Click", "End");
        }
        catch (Exception ex)
        {
            ExceptionUtility.LogException(ex);
            lblError.Text = "Exception: Please Refer to application Log";
        }
    }
    /// <summary>
    /// Saves a manual fee entry after the same positive-amount check used by btnSavePost_Click, but
    /// errors go to lblError. The sign comes from DropDownList2. On success the panel closes and
    /// the fee grid reloads.
    /// </summary>
    protected void Button6_Click(object sender, EventArgs e)
    {
        decimal td = 0;
        if (!(decimal.TryParse(txtAmountFee.Text.ToString(), out td)) || td <= 0)
        {
            lblError.Text = "Enter Valid Amount"; return;
        }
        else
            lblError.Text = "";
        if (SaveMannualDifferenceFee(ddlAccountFee.SelectedValue, Convert.ToDecimal(txtAmountFee.Text), DropDownList2.SelectedValue, Convert.ToInt32(lbl_File_Number.Text), dt_SettleDate.date))
        {
            Button6.Enabled = false;
            pnlAddFee.Visible = false;
            //show balance
            loadResultFees();
        }
    }
    /// <summary>
    /// Adds a manual GL entry for the fee product through the same procedure as
    /// SaveMannualDifference, with P_Amt as Number. Unlike that method, it shows the procedure's
    /// message on failure too.
    /// </summary>
    private Boolean SaveMannualDifferenceFee(String Evnt_code, decimal Amount, String Amount_Sign, int File_Nmber, String Settl_Date)
    {
        string DBConnectionString = Helper.dbConnection();
        OracleConnection myConnection = new OracleConnection(DBConnectionString);
        myConnection.Open();
        OracleCommand myCommand = new OracleCommand();
        myCommand.Connection = myConnection;
        myCommand.CommandType = CommandType.StoredProcedure;
        myCommand.CommandText = "CS_SETTL_INFO_EDITOR.AddManualGLEntry";
        myCommand.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("P_Evnt_code", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("P_Product", OracleType.Number).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("P_Amt", OracleType.Number).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("P_Amt_Sign", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("P_File_Number", OracleType.Number).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("P_Settl_Date", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("P_Swift_RefNum", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        myCommand.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        myCommand.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        myCommand.Parameters.Add("p_cs_Rc_Code", OracleType.Number).Direction = ParameterDirection.Input;
        myCommand.Parameters["p_cs_Rc_Code"].Value = selected_RC_code;
        myCommand.Parameters["p_current_uid"].Value = Session["uid"].ToString();
        if (ddlProducts.SelectedIndex != -1)
        {
            myCommand.Parameters["p_product"].Value = Convert.ToInt32(ddlProducts.SelectedValue);
        }
        else
        {
            myCommand.Parameters["p_product"].Value = OracleNumber.Null;
        }
        myCommand.Parameters["P_Swift_RefNum"].Value = txtRefNum.Text;
        myCommand.Parameters["P_Amt"].Value = Amount;
        myCommand.Parameters["P_Amt_Sign"].Value = Amount_Sign;
        myCommand.Parameters["p_file_number"].Value = File_Nmber;
        myCommand.Parameters["P_Settl_Date"].Value = Settl_Date;
        // The event code is read from ddlAccountFee instead of the Evnt_code argument. The only
        // caller passes that same selection, so both give the same value.
        myCommand.Parameters["P_Evnt_code"].Value = ddlAccountFee.SelectedValue;

        myCommand.ExecuteNonQuery();
        myConnection.Close();
        String res = myCommand.Parameters["p_res_code"].Value.ToString();
        if (res == "0")
        {
            lblError.ForeColor = System.Drawing.Color.DarkGreen;
            lblError.Text = myCommand.Parameters["p_res_msg"].Value.ToString();
            return true;
        }
    
        lblError.Text = myCommand.Parameters["p_res_msg"].Value.ToString();
        return false;
    }
    /// <summary>
    /// Hides the manual fee panel and re-enables its save button.
    /// </summary>
    protected void Button5_Click(object sender, EventArgs e)
    {
        pnlAddFee.Visible = false;
        Button6.Enabled = true;
    }
    //delete row command for fees
    protected void GridView3_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        // Deletes a fee entry by its DataKeys value, which is sent as the CST code. It applies the
        // same status rule as GridView1 (starts with "cancel" or equals "entered") but has no
        // event flag check. The file number comes from hidden cell 6 and the status from cell 7.
        Lbl_MannualDif.Text = "";
        if (e.CommandName.Equals("d"))
        {
            int commandArgumentID = int.Parse(e.CommandArgument.ToString());
            String rowID = GridView3.DataKeys[commandArgumentID].Value.ToString();
            String sFile_no = GridView3.Rows[commandArgumentID].Cells[6].Text;
            String errors = "";

            String sGlCode = GridView3.Rows[commandArgumentID].Cells[7].Text.ToString();
            if (sGlCode.ToLower().StartsWith("cancel") || sGlCode.ToLower().Equals("entered"))
            {
                Boolean bDel = Delete_Fee_Entry(rowID, sFile_no, ref errors);
                if (bDel)
                {
                    lblError.ForeColor = System.Drawing.Color.DarkGreen;
                    lblError.Text = "Successfuly deleted Entry";
                    loadResultFees();
                }
                else
                {
                    lblError.Text = errors;
                }
            }
            else
            {
                lblError.Text = "Deletion Failed - Entry can be deleted only when status is Entered/Caneled";
            }

        }
    }

    /// <summary>
    /// Removes one fee row through Delete_SettlEntry, identified by CST code with a null event
    /// code. The product is sent as the selected value, with no null fallback. Returns true only
    /// for result code "0".
    /// </summary>
    private Boolean Delete_Fee_Entry(String cstCode, String File_no, ref String error)
    {
        string DBConnectionString = Helper.dbConnection();
        OracleConnection myConnection = new OracleConnection(DBConnectionString);
        myConnection.Open();
        OracleCommand myCommand = new OracleCommand();
        myCommand.Connection = myConnection;
        myCommand.CommandType = CommandType.StoredProcedure;
        myCommand.CommandText = "CS_SETTL_INFO_EDITOR.Delete_SettlEntry";
        myCommand.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_Event_code", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("P_Product", OracleType.Number).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_cs_Rc_Code", OracleType.Number).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("P_CST_CODE", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_File_No", OracleType.Number).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        myCommand.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        myCommand.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;

        myCommand.Parameters["p_current_uid"].Value = Session["uid"].ToString();
        myCommand.Parameters["p_File_no"].Value = File_no;
        myCommand.Parameters["P_CST_CODE"].Value = cstCode;
        myCommand.Parameters["p_Event_code"].Value = OracleString.Null;
        myCommand.Parameters["p_cs_Rc_Code"].Value = selected_RC_code;
        myCommand.Parameters["P_Product"].Value = ddlProducts.SelectedValue;
        myCommand.ExecuteNonQuery();
        myConnection.Close();
        String res = myCommand.Parameters["p_res_code"].Value.ToString();
        error = myCommand.Parameters["p_res_msg"].Value.ToString();
        if (res == "0")
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Submits the fee file with status "001" and reloads the fee grid. The log lines use the name
    /// ButtonSubmitForApproval_Click, as do Button9 and Button10.
    /// </summary>
    protected void Button8_Click(object sender, EventArgs e)
    {
        ExceptionUtility.LogEvent_Errors(0, "", "ButtonSubmitForApproval_Click", "Start");
        int file_number = Convert.ToInt32(lbl_File_Number.Text);
        Approval_Reject_GenerateGlFee(dt_SettleDate.date, file_number, "001");
        loadResultFees();
        ExceptionUtility.LogEvent_Errors(0, "", "ButtonSubmitForApproval_Click", "End");
    }


    /// <summary>
    /// Fee counterpart of Approval_Reject_GenerateGl. It calls Swift_SubmitForApprvl with the given
    /// status, and the date is sent without the "20" prefix. Success turns lblError green and shows
    /// the procedure's message; failure shows the message in the current colour.
    /// </summary>
    private Boolean Approval_Reject_GenerateGlFee(String settleDate, int file_number, String status)
    {

        string DBConnectionString = Helper.dbConnection();
        OracleConnection myConnection = new OracleConnection(DBConnectionString);
        myConnection.Open();
        OracleCommand myCommand = new OracleCommand();
        myCommand.Connection = myConnection;
        myCommand.CommandType = CommandType.StoredProcedure;
        myCommand.CommandText = "CS_SETTL_INFO_EDITOR.Swift_SubmitForApprvl";
        myCommand.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_product", OracleType.Number).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_cs_Rc_Code", OracleType.Number).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_currency", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_date", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_status", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_File_Number", OracleType.Number).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        myCommand.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        myCommand.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;

        myCommand.Parameters["p_cs_Rc_Code"].Value = selected_RC_code;
        myCommand.Parameters["p_status"].Value = status;

        if (ddlProducts.SelectedIndex != -1)
        {
            myCommand.Parameters["p_product"].Value = ddlProducts.SelectedValue;
        }
        else
        {
            myCommand.Parameters["p_product"].Value = OracleNumber.Null;
        }

        if (Helper.IsMultiCurrencyProduct_CS(ddlProducts.SelectedValue))
        {
            myCommand.Parameters["p_currency"].Value = ddlCurrency.SelectedValue;
        }
        else
        {
            myCommand.Parameters["p_currency"].Value = OracleString.Null;
        }
        myCommand.Parameters["p_file_number"].Value = file_number;
        myCommand.Parameters["p_date"].Value = settleDate;
        myCommand.Parameters["p_current_uid"].Value = Session["uid"].ToString();
        OracleDataAdapter adapter = new OracleDataAdapter(myCommand);
        myCommand.ExecuteNonQuery();
        myConnection.Close();
        String res = myCommand.Parameters["p_res_code"].Value.ToString();
        if (res == "0")
        {
            lblError.ForeColor = System.Drawing.Color.DarkGreen;
            lblError.Text = myCommand.Parameters["p_res_msg"].Value.ToString();
            return true;
        }
        else
            lblError.Text = myCommand.Parameters["p_res_msg"].Value.ToString();
        return false;
    }
    /// <summary>
    /// Sends fee status "002", the code bttn_ApproveAndCreateGL uses for entries, then reloads the
    /// fee grid.
    /// </summary>
    protected void Button9_Click(object sender, EventArgs e)
    {
        ExceptionUtility.LogEvent_Errors(0, "", "ButtonSubmitForApproval_Click", "Start");
        int file_number = Convert.ToInt32(lbl_File_Number.Text);
        Approval_Reject_GenerateGlFee(dt_SettleDate.date, file_number, "002");
        loadResultFees();
        ExceptionUtility.LogEvent_Errors(0, "", "ButtonSubmitForApproval_Click", "End");
    }
    /// <summary>
    /// Sends fee status "008", the code ButtonRejectForApproval_Click uses for entries, then
    /// reloads the fee grid.
    /// </summary>
    protected void Button10_Click(object sender, EventArgs e)
    {
        ExceptionUtility.LogEvent_Errors(0, "", "ButtonSubmitForApproval_Click", "Start");
        int file_number = Convert.ToInt32(lbl_File_Number.Text);
        Approval_Reject_GenerateGlFee(dt_SettleDate.date, file_number, "008");
        loadResultFees();
        ExceptionUtility.LogEvent_Errors(0, "", "ButtonSubmitForApproval_Click", "End");
    }
    /// <summary>
    /// Uses the index of the newly selected row as GridView3's page index and rebinds. This handler
    /// does not call loadResultFees, so the rebind uses whatever data source the grid has during
    /// this request.
    /// </summary>
    protected void GridView3_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
    {
        GridView3.PageIndex = e.NewSelectedIndex;
        GridView3.DataBind();
    }

}
