/*
 * Reconciles settlement amounts for a chosen settlement date and an ATM or POS choice, calling
 * Oracle stored procedures and showing the results in labels and two grids. Search runs the
 * summary lookup first. When its result code is 0, the ticket entry grids and the TLF totals are
 * loaded. When it is 265, a PDF upload area appears, and a successful upload runs Search again.
 * Grid row commands delete manual entries, and three buttons submit, reject or approve the loaded
 * file number, each reloading the grids afterwards. The date picker value, the ATM/POS radio
 * buttons and Session["uid"] are read by most calls, so they must be set before any search or
 * action.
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
using System.Collections.Generic;
using SettlProcessor;



public partial class Business_DiscoveryDailySettlement : System.Web.UI.Page
{

    /// <summary>
    /// Job key that GetCSName and GetXmlPath bind into their application_jobs query.
    /// </summary>
    public string JobName = "LOAD_MADADGN_WIN";

    /// <summary>
    /// On the first request, hides the summary panel, the print button and the TLF area. On
    /// postbacks their visibility is whatever the handlers last set, carried in view state.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            pnl_result.Visible = false;
            btn_print.Visible = false;
            tlfFilesArea.Visible = false;
        }
    }


    protected void btnSearch_Click(object sender, EventArgs e)
    {
        // Clear runs first so that a failing search doesn't leave grids or summary figures from an
        // earlier date on screen.
        Clear();
        Search();

    }


    /// <summary>
    /// The summary result code decides the rest. On 0, the upload controls are hidden and the
    /// ticket entries and TLF totals are loaded. On any other code, the result panels are hidden,
    /// while the upload controls keep the state the summary method gave them, so code 265 leaves
    /// them visible. An empty date only sets an error message and calls no procedure.
    /// </summary>
    public void Search()
    {
        if (dtp_filter_sttlDate.date != "")
        {
            double result = Get_Sama_Summary();
            if (result == 0)
            {
                Lbl_FileName.Visible = false;
                FileUpload1.Visible = false;
                btnUpload.Visible = false;
                // Ticket entries load before TLF totals; both read the same date picker and
                // ATM/POS choice, and both make the ticket entry panel visible.
                Get_SPAN_Ticket_Entry();
                Get_TLF_Amounts();


            }
            else
            {
                pnl_result.Visible = false;
                pnlResult_TicketEntry.Visible = false;
                pnlResult_VAT.Visible = false;
                tlfFilesArea.Visible = false;
            }
        }
        else
        {
            lbl_error.Text = "Please Enter the Transaction Date";
        }
    }

    /// <summary>
    /// Gets the summary dictionary and copies nine amounts into labels, taking the ATM keys or the
    /// POS keys depending on rdATM. Each amount is formatted with N2, so 1234.5 shows as 1,234.50
    /// in a culture that groups with commas. A nonzero code shows the procedure's message instead,
    /// and the returned code also drives the upload controls.
    /// </summary>
    protected double Get_Sama_Summary()
    {
        string settlementDate = dtp_filter_sttlDate.date;

        string returnMessage = "";
        double mProcResult = -1;



        Dictionary<string, double> dicResult = searchSamaFiles(settlementDate, ref returnMessage);
        // p_res_code is the only key the dictionary always holds; the amount keys exist only when
        // it is 0, which is why the label block is guarded by the same test.
        mProcResult = dicResult["p_res_code"];

        if (mProcResult == 0)
        {
            pnl_result.Visible = true;

            // Both ATM and POS amounts are in the dictionary on success, but only the chosen
            // product's nine are shown.
            if (rdATM.Checked == true)
            {
                lblgccpdfdebit.Text = dicResult["P_PDF_ATMISS_Settl_Amt"].ToString("N2");
                lblgccpdfcredit.Text = dicResult["P_PDF_ATMACQ_Settl_Amt"].ToString("N2");
                lblgccbankdebit.Text = dicResult["P_Switch_ATMISS_Settl_Amt"].ToString("N2");
                lblgccbankcredit.Text = dicResult["P_Switch_ATMACQ_Settl_Amt"].ToString("N2");
                lbldebitdiff.Text = dicResult["P_DGN_ATM_ISS_DIFF_Amt"].ToString("N2");
                lblcreditdiff.Text = dicResult["P_DGN_ATM_ACQ_DIFF_Amt"].ToString("N2");
                lblgccpdftotal.Text = dicResult["P_NET_PDF_ATM_CR_DR_AMT"].ToString("N2");
                lblgccbanktotal.Text = dicResult["P_NET_Switch_ATM_CR_DR_AMT"].ToString("N2");
                lblnetdiff.Text = dicResult["P_NET_ATM_DIFF_PDF_SWITCH_AMT"].ToString("N2");
            }
            else
            {
                lblgccpdfdebit.Text = dicResult["P_PDF_POSISS_Settl_Amt"].ToString("N2");
                lblgccpdfcredit.Text = dicResult["P_PDF_POSACQ_Settl_Amt"].ToString("N2");
                lblgccbankdebit.Text = dicResult["P_Switch_POSISS_Settl_Amt"].ToString("N2");
                lblgccbankcredit.Text = dicResult["P_Switch_POSACQ_Settl_Amt"].ToString("N2");
                lbldebitdiff.Text = dicResult["P_DGN_POS_ISS_DIFF_Amt"].ToString("N2");
                lblcreditdiff.Text = dicResult["P_DGN_POS_ACQ_DIFF_Amt"].ToString("N2");
                lblgccpdftotal.Text = dicResult["P_NET_PDF_POS_CR_DR_AMT"].ToString("N2");
                lblgccbanktotal.Text = dicResult["P_NET_Switch_POS_CR_DR_AMT"].ToString("N2");
                lblnetdiff.Text = dicResult["P_NET_POS_DIFF_PDF_SWITCH_AMT"].ToString("N2");
            }




        }
        else
        {
            lbl_error.Text = returnMessage;
        }



        // 265 is the only code that shows the upload controls; every other code, 0 included, hides
        // them and blanks the file label.
        if (mProcResult == 265)
        {
            Lbl_FileName.Visible = true;
            FileUpload1.Visible = true;
            btnUpload.Visible = true;
            Lbl_FileName.Text = "Choose File:";


        }
        else
        {
            Lbl_FileName.Text = "";
            Lbl_FileName.Visible = false;
            FileUpload1.Visible = false;
            btnUpload.Visible = false;
        }


        return mProcResult;
    }

    /// <summary>
    /// Calls GET_DGN_SETTL_PDF_AMOUNTS with the user id, "EN", the date and a product id, then
    /// reads its output parameters into a dictionary keyed by parameter name. errorMsg receives
    /// p_res_msg whatever the result code.
    /// </summary>
    private Dictionary<string, double> searchSamaFiles(string settlementDate, ref string errorMsg)
    {
        Dictionary<string, double> result = new Dictionary<string, double>();
        int processStatus;

        string connString = Helper.dbConnection();

        OracleConnection oraConn = new OracleConnection(connString);
        oraConn.Open();
        OracleCommand oraCmd = new OracleCommand();
        oraCmd.Connection = oraConn;

        oraCmd.CommandType = CommandType.StoredProcedure;
        oraCmd.CommandText = "SAMA_SETTL_OPERATIONS.GET_DGN_SETTL_PDF_AMOUNTS";


        oraCmd.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;


        oraCmd.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;
        oraCmd.Parameters.Add("p_settl_date", OracleType.VarChar).Direction = ParameterDirection.Input;

        oraCmd.Parameters.Add("P_Product_Id", OracleType.Number).Direction = ParameterDirection.Input;
        // Eighteen numeric outputs: settlement, difference and net amounts for ATM and POS, each
        // read back under its own name below.
        oraCmd.Parameters.Add("P_Switch_ATMACQ_Settl_Amt", OracleType.Number).Direction = ParameterDirection.Output;
        oraCmd.Parameters.Add("P_Switch_ATMISS_Settl_Amt", OracleType.Number).Direction = ParameterDirection.Output;
        oraCmd.Parameters.Add("P_Switch_POSACQ_Settl_Amt", OracleType.Number).Direction = ParameterDirection.Output;
        oraCmd.Parameters.Add("P_Switch_POSISS_Settl_Amt", OracleType.Number).Direction = ParameterDirection.Output;
        oraCmd.Parameters.Add("P_PDF_ATMACQ_Settl_Amt", OracleType.Number).Direction = ParameterDirection.Output;
        oraCmd.Parameters.Add("P_PDF_ATMISS_Settl_Amt", OracleType.Number).Direction = ParameterDirection.Output;
        oraCmd.Parameters.Add("P_PDF_POSACQ_Settl_Amt", OracleType.Number).Direction = ParameterDirection.Output;
        oraCmd.Parameters.Add("P_PDF_POSISS_Settl_Amt", OracleType.Number).Direction = ParameterDirection.Output;
        oraCmd.Parameters.Add("P_DGN_ATM_ACQ_DIFF_Amt", OracleType.Number).Direction = ParameterDirection.Output;
        oraCmd.Parameters.Add("P_DGN_ATM_ISS_DIFF_Amt", OracleType.Number).Direction = ParameterDirection.Output;
        oraCmd.Parameters.Add("P_DGN_POS_ACQ_DIFF_Amt", OracleType.Number).Direction = ParameterDirection.Output;
        oraCmd.Parameters.Add("P_DGN_POS_ISS_DIFF_Amt", OracleType.Number).Direction = ParameterDirection.Output;
        oraCmd.Parameters.Add("P_NET_PDF_ATM_CR_DR_AMT", OracleType.Number).Direction = ParameterDirection.Output;
        oraCmd.Parameters.Add("P_NET_Switch_ATM_CR_DR_AMT", OracleType.Number).Direction = ParameterDirection.Output;
        oraCmd.Parameters.Add("P_NET_ATM_DIFF_PDF_SWITCH_AMT", OracleType.Number).Direction = ParameterDirection.Output;
        oraCmd.Parameters.Add("P_NET_PDF_POS_CR_DR_AMT", OracleType.Number).Direction = ParameterDirection.Output;
        oraCmd.Parameters.Add("P_NET_Switch_POS_CR_DR_AMT", OracleType.Number).Direction = ParameterDirection.Output;
        oraCmd.Parameters.Add("P_NET_POS_DIFF_PDF_SWITCH_AMT", OracleType.Number).Direction = ParameterDirection.Output;

        oraCmd.Parameters.Add("p_status", OracleType.Number).Direction = ParameterDirection.Output;
        oraCmd.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        // Varchar outputs are given a size of 250 so the provider can allocate a buffer for the
        // returned text.
        oraCmd.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        oraCmd.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;



        // Session["uid"] must be set; if it is missing, ToString on null throws before the
        // procedure is called.
        oraCmd.Parameters["p_current_uid"].Value = Session["uid"].ToString();
        oraCmd.Parameters["p_lang"].Value = "EN";
        oraCmd.Parameters["p_settl_date"].Value = settlementDate;
        // Product id 1 is sent when ATM is checked, 2 otherwise.
        oraCmd.Parameters["P_Product_Id"].Value = rdATM.Checked == true ? 1 : 2;

        OracleDataAdapter oda = new OracleDataAdapter(oraCmd);
        DataSet ds = new DataSet();
        // Filling through the adapter executes the procedure and populates the output parameters
        // read below.
        oda.Fill(ds);

        oraConn.Close();

        // Keeps p_status in view state under "mode" so it survives postbacks.
        this.ViewState["mode"] = oraCmd.Parameters["p_status"].Value.ToString();
        errorMsg = oraCmd.Parameters["p_res_msg"].Value.ToString();
        // A null result code comes back as an empty string, which makes int.Parse throw a
        // FormatException out to the calling button handler.
        processStatus = int.Parse(oraCmd.Parameters["p_res_code"].Value.ToString());
        result.Add("p_res_code", processStatus);

        // On failure the dictionary holds only p_res_code. On success, each amount goes through
        // its string form and double.Parse, so a null amount would throw here.
        if (processStatus == 0)
        {
            result.Add("P_Switch_ATMACQ_Settl_Amt", double.Parse(oraCmd.Parameters["P_Switch_ATMACQ_Settl_Amt"].Value.ToString()));
            result.Add("P_Switch_ATMISS_Settl_Amt", double.Parse(oraCmd.Parameters["P_Switch_ATMISS_Settl_Amt"].Value.ToString()));
            result.Add("P_Switch_POSACQ_Settl_Amt", double.Parse(oraCmd.Parameters["P_Switch_POSACQ_Settl_Amt"].Value.ToString()));
            result.Add("P_Switch_POSISS_Settl_Amt", double.Parse(oraCmd.Parameters["P_Switch_POSISS_Settl_Amt"].Value.ToString()));
            result.Add("P_PDF_ATMACQ_Settl_Amt", double.Parse(oraCmd.Parameters["P_PDF_ATMACQ_Settl_Amt"].Value.ToString()));
            result.Add("P_PDF_ATMISS_Settl_Amt", double.Parse(oraCmd.Parameters["P_PDF_ATMISS_Settl_Amt"].Value.ToString()));
            result.Add("P_PDF_POSACQ_Settl_Amt", double.Parse(oraCmd.Parameters["P_PDF_POSACQ_Settl_Amt"].Value.ToString()));
            result.Add("P_PDF_POSISS_Settl_Amt", double.Parse(oraCmd.Parameters["P_PDF_POSISS_Settl_Amt"].Value.ToString()));
            result.Add("P_DGN_ATM_ACQ_DIFF_Amt", double.Parse(oraCmd.Parameters["P_DGN_ATM_ACQ_DIFF_Amt"].Value.ToString()));
            result.Add("P_DGN_ATM_ISS_DIFF_Amt", double.Parse(oraCmd.Parameters["P_DGN_ATM_ISS_DIFF_Amt"].Value.ToString()));
            result.Add("P_DGN_POS_ACQ_DIFF_Amt", double.Parse(oraCmd.Parameters["P_DGN_POS_ACQ_DIFF_Amt"].Value.ToString()));
            result.Add("P_DGN_POS_ISS_DIFF_Amt", double.Parse(oraCmd.Parameters["P_DGN_POS_ISS_DIFF_Amt"].Value.ToString()));
            result.Add("P_NET_PDF_ATM_CR_DR_AMT", double.Parse(oraCmd.Parameters["P_NET_PDF_ATM_CR_DR_AMT"].Value.ToString()));
            result.Add("P_NET_Switch_ATM_CR_DR_AMT", double.Parse(oraCmd.Parameters["P_NET_Switch_ATM_CR_DR_AMT"].Value.ToString()));
            result.Add("P_NET_ATM_DIFF_PDF_SWITCH_AMT", double.Parse(oraCmd.Parameters["P_NET_ATM_DIFF_PDF_SWITCH_AMT"].Value.ToString()));
            result.Add("P_NET_PDF_POS_CR_DR_AMT", double.Parse(oraCmd.Parameters["P_NET_PDF_POS_CR_DR_AMT"].Value.ToString()));
            result.Add("P_NET_Switch_POS_CR_DR_AMT", double.Parse(oraCmd.Parameters["P_NET_Switch_POS_CR_DR_AMT"].Value.ToString()));
            result.Add("P_NET_POS_DIFF_PDF_SWITCH_AMT", double.Parse(oraCmd.Parameters["P_NET_POS_DIFF_PDF_SWITCH_AMT"].Value.ToString()));
        }
        return result;

    }

    /// <summary>
    /// Calls DGN_TLF_GL_TOTALS for the date and product id (1 or 2 from rdATM), then sums
    /// tot_amount from the returned cursor by re_code. When rdPOS is checked, code 42 adds to
    /// credit and 45 to debit; otherwise, 41 adds to credit and 44 to debit. Rows with other codes
    /// are skipped. For example, credit 1,000.00 and debit 250.00 show a total of 750.00.
    /// </summary>
    private void Get_TLF_Amounts()
    {
        string connString = Helper.dbConnection();

        OracleConnection oraConn = new OracleConnection(connString);
        oraConn.Open();
        OracleCommand oraCmd = new OracleCommand();
        oraCmd.Connection = oraConn;

        oraCmd.CommandType = CommandType.StoredProcedure;
        oraCmd.CommandText = "GL_SUMMARY_INQUIRER.DGN_TLF_GL_TOTALS";

        oraCmd.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        oraCmd.Parameters.Add("p_settle_date", OracleType.VarChar).Direction = ParameterDirection.Input;
        oraCmd.Parameters.Add("P_Product_Id", OracleType.Number).Direction = ParameterDirection.Input;

        oraCmd.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        oraCmd.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        oraCmd.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        oraCmd.Parameters.Add("p_output", OracleType.Cursor).Direction = ParameterDirection.Output;

        oraCmd.Parameters["p_settle_date"].Value = dtp_filter_sttlDate.date;
        oraCmd.Parameters["p_current_uid"].Value = Session["uid"].ToString();
        oraCmd.Parameters["P_Product_Id"].Value = rdATM.Checked == true ? 1 : 2;
        OracleDataAdapter oda = new OracleDataAdapter(oraCmd);
        DataSet ds = new DataSet();
        oda.Fill(ds);
        oraConn.Close();

        // Sums are kept as decimal so repeated additions of currency amounts carry no binary
        // rounding error.
        decimal deb_amt = 0;
        decimal cred_amt = 0;



        // Tables[0] is the p_output cursor; an empty cursor leaves both sums at 0, so every label
        // shows 0.00.
        foreach (DataRow dr in ds.Tables[0].Rows)
        {
            if (rdPOS.Checked == true)
            {
                if (dr["re_code"].ToString() == "45")
                {
                    deb_amt += Convert.ToDecimal(dr["tot_amount"]);
                }
                if (dr["re_code"].ToString() == "42")
                {
                    cred_amt += Convert.ToDecimal(dr["tot_amount"]);
                }

            }
            else
            {
                if (dr["re_code"].ToString() == "44")
                {
                    deb_amt += Convert.ToDecimal(dr["tot_amount"]);
                }
                if (dr["re_code"].ToString() == "41")
                {
                    cred_amt += Convert.ToDecimal(dr["tot_amount"]);
                }

            }
        }

        LabelTLF05.Text = cred_amt.ToString("N2");
        LabelTLF06.Text = deb_amt.ToString("N2");
        // The net total is credit minus debit, so it is negative when debits exceed credits.
        LabelTLFTotal.Text = (cred_amt - deb_amt).ToString("N2");
        tlfFilesArea.Visible = true;
        pnlResult_TicketEntry.Visible = true;
    }

    /// <summary>
    /// Shows the ticket entry and VAT panels and loads page 1 with 50 rows; reloads after row
    /// deletes and approval actions ask for 500 rows instead.
    /// </summary>
    private void Get_SPAN_Ticket_Entry()
    {
        pnlResult_TicketEntry.Visible = true;
        pnlResult_VAT.Visible = true;
        loadResult(50, 1);
    }

 

    /// <summary>
    /// Calls GET_DGN_SETTL for the date with product id 24 for ATM or 25 otherwise, plus the page
    /// size and number. It binds the same table twice: rows whose Event_name has no VAT go to
    /// GridView1, and rows that contain VAT go to GridView3. It then fills the file number and
    /// status labels from the first row.
    /// </summary>
    private void loadResult(int pageSize, int pageNumber)
    {
        string connString = Helper.dbConnection();

        OracleConnection oraConn = new OracleConnection(connString);
        oraConn.Open();
        OracleCommand oraCmd = new OracleCommand();
        oraCmd.Connection = oraConn;

        oraCmd.CommandType = CommandType.StoredProcedure;
        oraCmd.CommandText = "SAMA_SETTL_OPERATIONS.GET_DGN_SETTL";


        oraCmd.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        oraCmd.Parameters.Add("p_date", OracleType.VarChar).Direction = ParameterDirection.Input;
        oraCmd.Parameters.Add("P_Prd_id", OracleType.VarChar).Direction = ParameterDirection.Input;

        oraCmd.Parameters.Add("p_page_size", OracleType.Number).Direction = ParameterDirection.Input;
        oraCmd.Parameters.Add("p_page_num", OracleType.Number).Direction = ParameterDirection.Input;
        oraCmd.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;


        oraCmd.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        oraCmd.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        oraCmd.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        oraCmd.Parameters.Add("p_output", OracleType.Cursor).Direction = ParameterDirection.Output;

        oraCmd.Parameters.Add("p_total_pages", OracleType.Number).Direction = ParameterDirection.Output;


        oraCmd.Parameters["p_date"].Value = dtp_filter_sttlDate.date;
        oraCmd.Parameters["P_Prd_id"].Value = rdATM.Checked == true ? 24 : 25;
        oraCmd.Parameters["p_page_size"].Value = pageSize;
        oraCmd.Parameters["p_page_num"].Value = pageNumber;
        oraCmd.Parameters["p_lang"].Value = "EN";
        oraCmd.Parameters["p_current_uid"].Value = Session["uid"].ToString();



        OracleDataAdapter oda = new OracleDataAdapter(oraCmd);
        DataSet ds = new DataSet();
        oda.Fill(ds);

        int total_pages = int.Parse(oraCmd.Parameters["p_total_pages"].Value.ToString());

        oraConn.Close();

      
        // The LIKE patterns match VAT anywhere in Event_name; DataTable comparisons ignore case
        // unless the table's CaseSensitive is set.
        string filter1 = "Event_name not like '%VAT%'";
        string filter2 = "Event_name like '%VAT%'";


        // Each grid is bound before the filter changes, because DataBind reads the table's
        // DefaultView at that moment; swapping the order would put the VAT rows in both grids.
        ds.Tables[0].DefaultView.RowFilter = filter1;
        GridView1.DataSource = ds.Tables[0];
        GridView1.DataBind();
        ds.Tables[0].DefaultView.RowFilter = filter2;
        GridView3.DataSource = ds.Tables[0];
        GridView3.DataBind();

        // Both session keys are blanked on every load; the values shown come from the table's
        // first row instead.
        Session["File_Number"] = "";
        Session["CS_GL_CODE"] = "";

        // The header labels come from the first row of the unfiltered table. An empty result
        // leaves lbl_File_Number with its earlier text, which the approval buttons then parse.
        if (ds.Tables[0].Rows.Count > 0)
        {
            lbl_File_Number.Text = ds.Tables[0].Rows[0]["File_Number"].ToString();
            lbl_Status.Text = ds.Tables[0].Rows[0]["CS_GL_CODE"].ToString();

            if (GridView1.Rows.Count > 0)
            {
                // Footer cells 7 and 8 are hidden to match the header and data cells hidden in the
                // RowCreated handlers, so the columns stay aligned.
                GridView1.FooterRow.Cells[7].Visible = false;
                GridView1.FooterRow.Cells[8].Visible = false;
            }
            if (GridView3.Rows.Count > 0)
            {
                GridView3.FooterRow.Cells[7].Visible = false;
                GridView3.FooterRow.Cells[8].Visible = false;
            }
        }
    }

    /// <summary>
    /// Writes newValue to the system parameter with the given id through edit_parameter, in
    /// English, as the current session user.
    /// </summary>
    private void setParam(int ID, string newValue)
    {

        string connString = Helper.dbConnection();
        OracleConnection oraConn = new OracleConnection(connString);
        oraConn.Open();
        OracleCommand oraCmd = new OracleCommand();
        oraCmd.Connection = oraConn;

        oraCmd.CommandType = CommandType.StoredProcedure;
        oraCmd.CommandText = "SYSTEM_PARAM_EDITOR.edit_parameter";
        oraCmd.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        oraCmd.Parameters.Add("p_param_id", OracleType.Number).Direction = ParameterDirection.Input;
        oraCmd.Parameters.Add("p_new_value", OracleType.VarChar).Direction = ParameterDirection.Input;


        oraCmd.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;
        oraCmd.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        oraCmd.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        oraCmd.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;

        oraCmd.Parameters["p_lang"].Value = "EN";
        oraCmd.Parameters["p_current_uid"].Value = Session["uid"].ToString();
        oraCmd.Parameters["p_param_id"].Value = ID;
        oraCmd.Parameters["p_new_value"].Value = newValue;
        oraCmd.ExecuteNonQuery();

        oraConn.Close();
    }

    protected void btnClaimReport_Click(object sender, EventArgs e)
    {
        string date1 = dtp_filter_sttlDate.date;
        // The date picker value must be in yyMMdd form; ParseExact throws on an empty or
        // differently shaped value. AddDays works on the parsed DateTime, so the last day of a
        // month rolls over to the first of the next month.
        DateTime d = DateTime.ParseExact(date1, "yyMMdd", null);
        string date2 = d.AddDays(1).ToString("yyMMdd");



        // Both dates are stored as system parameters 310 and 311 before the report script is
        // registered, and they are also passed as p1 and p2 in the report URL.
        setParam(310, date1);
        setParam(311, date2);

        string reportname = "rpt=1004&p1=" + date1 + "&p2=" + date2;
        // The script is keyed by typeof(string) and "new window"; a second block registered under
        // the same key in one request is ignored.
        ScriptManager.RegisterClientScriptBlock(this, typeof(string), "new window",
       "window.open('../Reports/Default.aspx?" + reportname + "','Report')", true);

    }
    protected void btnGenReport_Click(object sender, EventArgs e)
    {
        string date1 = dtp_filter_sttlDate.date;
        string POSATM;
        // Uses the same 24/25 product ids that loadResult sends.
        if (rdATM.Checked == true)
        {
            POSATM = "24";
        }
        else
        {
            POSATM = "25";
        }



        string reportname = "rpt=1011&p1=" + date1 + "&p2=" + POSATM;
        ScriptManager.RegisterClientScriptBlock(this, typeof(string), "new window",
       "window.open('../Reports/Default.aspx?" + reportname + "','Report')", true);

    }
    /// <summary>
    /// Hiding only stops cells 7 and 8 from rendering; they stay in each row's Cells collection,
    /// which is where GridView1_RowCommand reads them.
    /// </summary>
    protected void GridView1_RowCreated(object sender, GridViewRowEventArgs e)
    {
       
        
        
        if (e.Row.RowType == DataControlRowType.Header || e.Row.RowType == DataControlRowType.DataRow)
        {
            e.Row.Cells[7].Visible = false;
            e.Row.Cells[8].Visible = false;
        }

    }

    protected void GridView3_RowCreated(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.Header || e.Row.RowType == DataControlRowType.DataRow)
        {
            e.Row.Cells[7].Visible = false;
            e.Row.Cells[8].Visible = false;
        }

    }
    /// <summary>
    /// Strips grouping commas, so "1,234.50" becomes "1234.50".
    /// </summary>
    private string getNumber(string amount)
    {
        return amount.Replace(",", "");
    }

    /// <summary>
    /// Resets the error text, empties both grids and hides the summary and VAT panels. It leaves
    /// the ticket entry panel, the TLF area and the upload controls for Search to set.
    /// </summary>
    public void Clear()
    {
        lbl_error.Text = "";
        GridView1.DataSource = null;
        GridView1.DataBind();
        pnl_result.Visible = false;
        GridView3.DataSource = null;
        GridView3.DataBind();
        pnlResult_VAT.Visible = false;


    }

    protected void btn_clear_Click(object sender, EventArgs e)
    {
        // Blanking the date first means a later Search reports the missing date instead of
        // querying.
        dtp_filter_sttlDate.date = "";
        Clear();
    }
    protected void btn_print_Click(object sender, EventArgs e)
    {
        // Opens report 222 with the date and the session user id; a missing Session["uid"] throws
        // before the script is registered.
        ScriptManager.RegisterClientScriptBlock(this, typeof(string), "new window",
"window.open('../Reports/Default.aspx?rpt=222&p1=" + dtp_filter_sttlDate.date + "&p2=" + Session["uid"].ToString() + "','Report')", true);
    }

    /// <summary>
    /// Deletes one entry, identified by file number and event code, through Delete_SettlEntry.
    /// Returns true only when p_res_code is "0", and puts p_res_msg into error in every case. The
    /// output values stay on the command after the connection is closed, so they are read then.
    /// </summary>
    private bool Delete_CS_Entry(string event_code, int File_no, ref string error)
    {

        string connString = Helper.dbConnection();
        OracleConnection oraConn = new OracleConnection(connString);
        oraConn.Open();
        OracleCommand oraCmd = new OracleCommand();
        oraCmd.Connection = oraConn;

        oraCmd.CommandType = CommandType.StoredProcedure;
        oraCmd.CommandText = "VISA_SETTL_INFO_EDITOR.Delete_SettlEntry";
        oraCmd.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        oraCmd.Parameters.Add("p_File_no", OracleType.Number).Direction = ParameterDirection.Input;
        oraCmd.Parameters.Add("p_event_code", OracleType.VarChar).Direction = ParameterDirection.Input;

        oraCmd.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        oraCmd.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        oraCmd.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;



        oraCmd.Parameters["p_current_uid"].Value = Session["uid"].ToString();

        oraCmd.Parameters["p_File_no"].Value = Convert.ToDecimal(File_no);

        oraCmd.Parameters["p_event_code"].Value = event_code;

        oraCmd.ExecuteNonQuery();

        oraConn.Close();

        string strReturn = oraCmd.Parameters["p_res_code"].Value.ToString();
        error = oraCmd.Parameters["p_res_msg"].Value.ToString();


        if (strReturn == "0")
        {
            return true;
        }
        else return false;
    }
    #region Ticket_Entry
    /// <summary>
    /// Handles the "d" command. The row index comes from CommandArgument, and cells 7 to 10 of that
    /// row give the event code, file number, status and manual flag. A delete goes ahead only when
    /// the status starts with "cancel" or equals "entered" (any case) and the manual flag is Y.
    /// Each refusal path writes its own message to Lbl_MannualDif.
    /// </summary>
    protected void GridView1_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        if (e.CommandName.Equals("d"))
        {
            int index = Int32.Parse(e.CommandArgument.ToString());
            GridView1.DataKeys[index].Value.ToString();
            string event_code = GridView1.Rows[index].Cells[7].Text.ToString();
            // Convert.ToInt16 throws an OverflowException for file numbers above 32767 and a
            // FormatException for non-numeric cell text.
            int File_no = Convert.ToInt16(GridView1.Rows[index].Cells[8].Text);
            string err = "";





            string eventstatus = GridView1.Rows[index].Cells[9].Text.ToString();
            string isManual = GridView1.Rows[index].Cells[10].Text.ToString();





            // Lower-casing makes the status test ignore case, so "Cancelled" and "ENTERED" both
            // pass.
            if ((eventstatus.ToLower().StartsWith("cancel") || (eventstatus.ToLower().Equals("entered"))))
            {
                if (isManual.ToUpper().Equals("Y"))
                {
                    // A successful delete reloads the grids with 500 rows, so the removed entry
                    // disappears; a failed one leaves the grids as they were.
                    bool success = Delete_CS_Entry(event_code, File_no, ref err);
                    if (success)
                    {
                        Lbl_MannualDif.Text = "Successfuly deleted Entry";
                        loadResult(500, 1);
                    }
                    else
                    {
                        Lbl_MannualDif.Text = err;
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
    #endregion
    /// <summary>
    /// Sends the date, file number and a status code to SUBMITFORAPRVL; the submit, reject and
    /// approve buttons pass "001", "008" and "002". Shows p_res_msg in lbl_error, in dark green on
    /// success, and returns whether p_res_code is "0". On failure the label keeps whatever colour
    /// it already had.
    /// </summary>
    private bool Approval_Reject_GenerateGl(string settleDate, int file_number, string status)
    {
        string connString = Helper.dbConnection();


        OracleConnection oraConn = new OracleConnection(connString);
        oraConn.Open();
        OracleCommand oraCmd = new OracleCommand();
        oraCmd.Connection = oraConn;



        oraCmd.CommandType = CommandType.StoredProcedure;
        oraCmd.CommandText = "SAMA_SETTL_OPERATIONS.SUBMITFORAPRVL";
        oraCmd.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        oraCmd.Parameters.Add("p_date", OracleType.VarChar).Direction = ParameterDirection.Input;
        oraCmd.Parameters.Add("p_status", OracleType.VarChar).Direction = ParameterDirection.Input;
        oraCmd.Parameters.Add("p_file_number", OracleType.Number).Direction = ParameterDirection.Input;

        oraCmd.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        oraCmd.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        oraCmd.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;

        oraCmd.Parameters["p_status"].Value = status;
        oraCmd.Parameters["p_file_number"].Value = file_number;
        oraCmd.Parameters["p_date"].Value = settleDate;
        oraCmd.Parameters["p_current_uid"].Value = Session["uid"].ToString();

        OracleDataAdapter oda = new OracleDataAdapter(oraCmd);

        oraCmd.ExecuteNonQuery();

        oraConn.Close();

        string err = oraCmd.Parameters["p_res_code"].Value.ToString();

        if (err == "0")
        {
            lbl_error.ForeColor = System.Drawing.Color.DarkGreen;
            lbl_error.Text = oraCmd.Parameters["p_res_msg"].Value.ToString();
            return true;
        }
        else
        {
            lbl_error.Text = oraCmd.Parameters["p_res_msg"].Value.ToString();
            return false;
        }
    }

    protected void ButtonSubmitForApproval_Click(object sender, EventArgs e)
    {
        // The file number comes from lbl_File_Number, which loadResult fills from the first row.
        // Convert.ToInt32 throws on an empty or non-numeric label, so a search returning rows must
        // come first.
        int FN = Convert.ToInt32(lbl_File_Number.Text.ToString());
        if (Approval_Reject_GenerateGl(dtp_filter_sttlDate.date, FN, "001"))
        {
            // The grids reload only when the procedure succeeds, so a failure leaves the previous
            // rows on screen with the error message.
            loadResult(500, 1);
        }
    }
    protected void ButtonRejectForApproval_Click(object sender, EventArgs e)
    {
        int FN = Convert.ToInt32(lbl_File_Number.Text.ToString());
        // Same flow as submit, with status "008".
        if (Approval_Reject_GenerateGl(dtp_filter_sttlDate.date, FN, "008"))
        {
            loadResult(500, 1);
        }

    }
    protected void bttn_ApproveAndCreateGL(object sender, EventArgs e)
    {
        int FN = Convert.ToInt32(lbl_File_Number.Text.ToString());
        // Same flow as submit, with status "002".
        if (Approval_Reject_GenerateGl(dtp_filter_sttlDate.date, FN, "002"))
        {
            loadResult(500, 1);
        }
    }
    #region csLoader
    /// <summary>
    /// Looks up the application_jobs row for the JobName field. Returns its directroy column when
    /// LOAD_TYPE is DLL, and "DBJOB" when no row matches or the type differs. After logging any
    /// error and showing its message, it returns "EXCEPTION". The connection is passed closed, so
    /// Fill opens and closes it.
    /// </summary>
    public string GetCSName(string job_name)
    {
        DataTable rusultSet = new DataTable();
        try
        {
            string oraConn = Helper.dbConnection();
            OracleConnection conn = new OracleConnection(oraConn);

            OracleCommand oraCmd = new OracleCommand();

            oraCmd.CommandText = "select * from application_jobs where job_name = :job_name";
            oraCmd.Parameters.Add("job_name", OracleType.VarChar).Value = JobName;
            oraCmd.Connection = conn;

            OracleDataAdapter oda = new OracleDataAdapter(oraCmd);

            oda.Fill(rusultSet);


            // The "as string" cast yields null for a DB null, so a null LOAD_TYPE falls through to
            // "DBJOB", and a null directroy makes the method return null.
            if (rusultSet.Rows.Count > 0 && (rusultSet.Rows[0]["LOAD_TYPE"] as string) == "DLL")
            {
                return rusultSet.Rows[0]["directroy"] as string;
            }

            return "DBJOB";


        }

        catch (Exception ex)
        {
            ExceptionUtility.LogException(ex);
            lbl_error.Text = ex.Message;
            return "EXCEPTION";
        }
    }
    #endregion
    /// <summary>
    /// Runs the same application_jobs query as GetCSName and follows the same "DBJOB" and
    /// "EXCEPTION" returns, but yields the XML_DIRECTORY column for DLL jobs.
    /// </summary>
    public string GetXmlPath(string job_name)
    {
        DataTable rusultSet = new DataTable();
        try
        {
            string oraConn = Helper.dbConnection();
            OracleConnection conn = new OracleConnection(oraConn);

            OracleCommand oraCmd = new OracleCommand();

            oraCmd.CommandText = "select * from application_jobs where job_name = :job_name";
            oraCmd.Parameters.Add("job_name", OracleType.VarChar).Value = JobName;
            oraCmd.Connection = conn;

            OracleDataAdapter oda = new OracleDataAdapter(oraCmd);
             

            oda.Fill(rusultSet);


            if (rusultSet.Rows.Count > 0 && (rusultSet.Rows[0]["LOAD_TYPE"] as string) == "DLL")
            {
                return rusultSet.Rows[0]["XML_DIRECTORY"] as string;
            }

            return "DBJOB";


        }

        catch (Exception ex)
        {
            ExceptionUtility.LogException(ex);
            lbl_error.Text = ex.Message;
            return "EXCEPTION";
        }
    }
    /// <summary>
    /// Checks in order that a date is set, ATM or POS is chosen, a file is posted, the name has one
    /// dot at most, and the extension is exactly .pdf; only then does it call loadFiles. Each
    /// failed check writes its own message to lbl_error, and exceptions from loading are logged and
    /// shown there too.
    /// </summary>
    protected void btnUpload_Click(object sender, EventArgs e)
    {

        ExceptionUtility.LogEvent_Errors(0, "", "btnUpload_Click", "Start File Loading");
        if (dtp_filter_sttlDate.date != "")
        {
            if (rdATM.Checked || rdPOS.Checked)
            {
                if (FileUpload1.HasFile)
                {
                    try
                    {
                        string[] validFileTypes = { "pdf" };
                        string ext = System.IO.Path.GetExtension(FileUpload1.PostedFile.FileName);
                        bool isValidFile = false;
                        // Counting parts split on '.' rejects names like report.v2.pdf, which
                        // splits into 3 parts, while report.pdf gives 2 and passes.
                        int p = FileUpload1.FileName.Split('.').Length;
                        if (p > 2)
                        {
                            lbl_error.Text = "Uploaded file has more than one extension. Please check the file and upload again"; return;

                        }
                        for (int i = 0; i < validFileTypes.Length; i++)
                        {
                            // GetExtension keeps the leading dot, and the comparison is
                            // case-sensitive, so report.PDF is refused.
                            if (ext == "." + validFileTypes[i])
                            {
                                isValidFile = true;
                                break;
                            }
                        }
                        if (!isValidFile)
                        {

                            lbl_error.Text = "Invalid File. Please upload a File with extension " +
                                               string.Join(" / ", validFileTypes);
                        }
                        else
                        {
                            loadFiles();
                        }

                    }
                    catch (Exception ex)
                    {
                        ExceptionUtility.LogException(ex);
                        lbl_error.Text = ex.Message;
                    }
                }
                else
                {
                    lbl_error.Text = "Please Choose a File";
                }
            }
            else
            {

                lbl_error.Text = "Please Choose the ATM / POS";
            }
        }
        else
        {
            lbl_error.Text = "Please Choose the Settlement Date";
        }
        ExceptionUtility.LogEvent_Errors(0, "", "btnUpload_Click", "End File Loading");
    }
    /// <summary>
    /// Reads the loader name and the XML sub-folder from application_jobs, saves the upload under
    /// the CSLoader_Files setting joined with that sub-folder, then passes the CSLoader setting,
    /// the date and the name to the external loader. The local JobName hides the field, so the
    /// field is reached through this.
    /// </summary>
    private void loadFiles()
    {
        string JobName = GetCSName(this.JobName);
        string xmlPath = GetXmlPath(this.JobName);

        ExceptionUtility.LogEvent_Errors(0, "", "btnUpload_Click", "Load '" + JobName + "' File");
        string path1 = System.IO.Path.Combine(ConfigurationSettings.AppSettings["CSLoader_Files"], xmlPath);
        // The file is saved before the job name is checked, so it stays on disk even when no job
        // is found or the loader fails.
        FileUpload1.SaveAs(System.IO.Path.Combine(path1, System.IO.Path.GetFileName(FileUpload1.PostedFile.FileName)));
        string ret = "";
        // "DBJOB" and "EXCEPTION" both pass this length test; only a name of zero or one character
        // reaches the "Failed to find relevent Job" message.
        if (JobName.Length > 1)
        {
            try
            {
                EvlevexCSLoader.EJCSLoader call = new EvlevexCSLoader.EJCSLoader();

                ExceptionUtility.LogEvent_Errors(0, "", "btnStart_Click", "Before dll Call");
                call.Load_CS(ConfigurationSettings.AppSettings["CSLoader"], dtp_filter_sttlDate.date, JobName, out ret);

                // Only this exact text counts as success; Search then runs again, so the summary
                // reflects the loaded file and the upload controls follow the new result code.
                if (ret == "Process Completed Successfully!!")
                {
                    lbl_error.ForeColor = System.Drawing.Color.DarkGreen;
                    lbl_error.Text = ret;
                    Search();
                }
                else
                {
                    lbl_error.Text = ret;
                }

                ExceptionUtility.LogEvent_Errors(0, "", "btnStart_Click", "dll Call Response " + ret);
            }
            catch (Exception ex)
            {
                // Loader exceptions are logged and replaced by a generic message, while the
                // end-of-load event below is still logged.
                ExceptionUtility.LogException(ex);
                lbl_error.Text = "Exception: Please Refer to application Log";
            }
        }
        else
        {
            lbl_error.Text = "Failed to find relevent Job";
        }
        ExceptionUtility.LogEvent_Errors(0, "", "btnUpload_Click", "End '" + JobName + "' File");
    }
}
