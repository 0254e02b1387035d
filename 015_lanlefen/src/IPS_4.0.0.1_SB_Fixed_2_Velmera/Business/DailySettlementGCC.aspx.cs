/*
 * Code-behind for a settlement-date reconciliation page. A search first calls an Oracle stored
 * procedure for summary amounts, and only when it returns result code 0 does it go on to load
 * ticket entries, TLF totals and a per-network breakdown into labels and grids. Each query opens
 * its own connection from Helper.dbConnection, passes the user id from Session["uid"], and takes
 * the date from dtp_filter_sttlDate, with the ATM/POS radio choice mapped to a product id. Grid
 * row commands and the approval buttons write back through further procedures and, on success,
 * reload the entries grid. Report buttons open ../Reports/Default.aspx in a new window with a
 * report number and encoded parameters.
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
using System.Drawing;
using System.Collections.Generic;
using System.Linq;

public partial class Business_DailySettlementGCC : System.Web.UI.Page
{
    
    /// <summary>
    /// On the first request only, the result panel, print button and TLF area start hidden; on
    /// postbacks their visibility is left to whatever the handlers set.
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
    /// <summary>
    /// Runs the summary first and loads the other three sections only when it reports result code
    /// 0. Any other code hides the summary, ticket-entry and TLF panels so figures from an earlier
    /// search are not left showing beside the new error.
    /// </summary>
    protected void btn_search_Click(object sender, EventArgs e)
    {
        // Clears the previous message before the new search can write one.
        lbl_error.Text = "";
        if (Get_Sama_Summary() == 0)
        {
            {
                Get_SPAN_Ticket_Entry();
                Get_TLF_Amounts();
                loadCountries();
            }
        }
        else
        {
            pnl_result.Visible = false;
            pnlResult_TicketEntry.Visible = false;
            tlfFilesArea.Visible = false;
        }
        
    }
    /// <summary>
    /// Fills the nine summary labels from the dictionary built by searchSamaFiles, choosing the ATM
    /// or POS set of keys by rdATM, and returns the procedure's result code. The amount keys exist
    /// only when that code is 0, so they are read only inside that branch; otherwise the
    /// procedure's message goes to lbl_error.
    /// </summary>
    protected double Get_Sama_Summary()
    {
        string settlementDate = this.dtp_filter_sttlDate.date;
        string errorMsg = "";
        double res_code = -1;
        Dictionary<string, double> dicAmounts =  searchSamaFiles(settlementDate, ref errorMsg);

        // searchSamaFiles adds p_res_code before any condition, so this lookup always finds its
        // key.
        res_code = dicAmounts["p_res_code"];
        if (res_code == 0)
        {
            pnl_result.Visible = true;
            if (rdATM.Checked)
            {
                // "N2" formats with group separators and two decimals in the current culture, e.g.
                // 1234.5 shows as 1,234.50.
                lblgccpdfdebit.Text = dicAmounts["P_PDF_ATMISS_Settl_Amt"].ToString("N2");
                lblgccpdfcredit.Text = dicAmounts["P_PDF_ATMACQ_Settl_Amt"].ToString("N2");
                lblgccbankdebit.Text = dicAmounts["P_Switch_ATMISS_Settl_Amt"].ToString("N2");
                lblgccbankcredit.Text = dicAmounts["P_Switch_ATMACQ_Settl_Amt"].ToString("N2");

                lbldebitdiff.Text = dicAmounts["P_GCC_ATM_ISS_DIFF_Amt"].ToString("N2");
                lblcreditdiff.Text = dicAmounts["P_GCC_ATM_ACQ_DIFF_Amt"].ToString("N2");
                lblgccpdftotal.Text = dicAmounts["P_NET_PDF_ATM_CR_DR_AMT"].ToString("N2");
                lblgccbanktotal.Text = dicAmounts["P_NET_Switch_ATM_CR_DR_AMT"].ToString("N2");
                lblnetdiff.Text = dicAmounts["P_NET_ATM_DIFF_PDF_SWITCH_AMT"].ToString("N2");
            }
            else
            {
                // Any state where rdATM is not checked shows the POS amounts, matching product id
                // 2 sent by searchSamaFiles.
                lblgccpdfdebit.Text = dicAmounts["P_PDF_POSISS_Settl_Amt"].ToString("N2");
                lblgccpdfcredit.Text = dicAmounts["P_PDF_POSACQ_Settl_Amt"].ToString("N2");
                lblgccbankdebit.Text = dicAmounts["P_Switch_POSISS_Settl_Amt"].ToString("N2");
                lblgccbankcredit.Text = dicAmounts["P_Switch_POSACQ_Settl_Amt"].ToString("N2");

                lbldebitdiff.Text = dicAmounts["P_GCC_POS_ISS_DIFF_Amt"].ToString("N2");
                lblcreditdiff.Text = dicAmounts["P_GCC_POS_ACQ_DIFF_Amt"].ToString("N2");
                lblgccpdftotal.Text = dicAmounts["P_NET_PDF_POS_CR_DR_AMT"].ToString("N2");
                lblgccbanktotal.Text = dicAmounts["P_NET_Switch_POS_CR_DR_AMT"].ToString("N2");
                lblnetdiff.Text = dicAmounts["P_NET_POS_DIFF_PDF_SWITCH_AMT"].ToString("N2");
            }
        }
        else
        {
            lbl_error.Text = errorMsg;
        }
        return res_code;
    }

    /// <summary>
    /// Calls the amounts procedure with the session user, a fixed "EN" language, the date and a
    /// product id, and returns the output parameters keyed by their own parameter names. The result
    /// code is always added; the eighteen amounts are added only when it is 0.
    /// </summary>
    private Dictionary<string,double> searchSamaFiles(string settlementDate, ref string errorMsg)
    {
        Dictionary<string, double> dic = new Dictionary<string, double>();
        int res_code;
        string conStr = Helper.dbConnection();
        OracleConnection conn = new OracleConnection(conStr);
        conn.Open();
        OracleCommand cmm = new OracleCommand();
        cmm.Connection = conn;
        cmm.CommandType = CommandType.StoredProcedure;
        cmm.CommandText = "SAMA_SETTL_OPERATIONS.get_gcc_settl_pdf_amounts";
        cmm.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        cmm.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;

        cmm.Parameters.Add("p_settl_date", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmm.Parameters.Add("P_Product_Id", OracleType.Number).Direction = ParameterDirection.Input;

        cmm.Parameters.Add("P_Switch_ATMACQ_Settl_Amt", OracleType.Number).Direction = ParameterDirection.Output;
        cmm.Parameters.Add("P_Switch_ATMISS_Settl_Amt", OracleType.Number).Direction = ParameterDirection.Output;
        cmm.Parameters.Add("P_Switch_POSACQ_Settl_Amt", OracleType.Number).Direction = ParameterDirection.Output;
        cmm.Parameters.Add("P_Switch_POSISS_Settl_Amt", OracleType.Number).Direction = ParameterDirection.Output;

        cmm.Parameters.Add("P_PDF_ATMACQ_Settl_Amt", OracleType.Number).Direction = ParameterDirection.Output;
        cmm.Parameters.Add("P_PDF_ATMISS_Settl_Amt", OracleType.Number).Direction = ParameterDirection.Output;
        cmm.Parameters.Add("P_PDF_POSACQ_Settl_Amt", OracleType.Number).Direction = ParameterDirection.Output;
        cmm.Parameters.Add("P_PDF_POSISS_Settl_Amt", OracleType.Number).Direction = ParameterDirection.Output;

        cmm.Parameters.Add("P_GCC_ATM_ACQ_DIFF_Amt", OracleType.Number).Direction = ParameterDirection.Output;
        cmm.Parameters.Add("P_GCC_ATM_ISS_DIFF_Amt", OracleType.Number).Direction = ParameterDirection.Output;
        cmm.Parameters.Add("P_GCC_POS_ACQ_DIFF_Amt", OracleType.Number).Direction = ParameterDirection.Output;
        cmm.Parameters.Add("P_GCC_POS_ISS_DIFF_Amt", OracleType.Number).Direction = ParameterDirection.Output;

        cmm.Parameters.Add("P_NET_PDF_ATM_CR_DR_AMT", OracleType.Number).Direction = ParameterDirection.Output;
        cmm.Parameters.Add("P_NET_Switch_ATM_CR_DR_AMT", OracleType.Number).Direction = ParameterDirection.Output;
        cmm.Parameters.Add("P_NET_ATM_DIFF_PDF_SWITCH_AMT", OracleType.Number).Direction = ParameterDirection.Output;
        cmm.Parameters.Add("P_NET_PDF_POS_CR_DR_AMT", OracleType.Number).Direction = ParameterDirection.Output;
        cmm.Parameters.Add("P_NET_Switch_POS_CR_DR_AMT", OracleType.Number).Direction = ParameterDirection.Output;
        cmm.Parameters.Add("P_NET_POS_DIFF_PDF_SWITCH_AMT", OracleType.Number).Direction = ParameterDirection.Output;

        cmm.Parameters.Add("p_status", OracleType.Number).Direction = ParameterDirection.Output;
        cmm.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        // 250 sets the buffer size for the returned text outputs.
        cmm.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmm.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        // Session["uid"] must hold a value; ToString on a missing entry throws
        // NullReferenceException.
        cmm.Parameters["p_current_uid"].Value = Session["uid"].ToString();
        cmm.Parameters["p_lang"].Value = "EN";
        cmm.Parameters["p_settl_date"].Value = settlementDate;
        // Product id 1 when rdATM is checked, 2 otherwise; loadResult sends 13 or 14 for the same
        // choice.
        cmm.Parameters["P_Product_Id"].Value = rdATM.Checked ? 1 : 2;
        OracleDataAdapter da = new OracleDataAdapter(cmm);
        DataSet ds = new DataSet();
        // Fill executes the procedure, and output parameter values are available only after it
        // returns, which is why every read below comes after this call.
        da.Fill(ds);
        conn.Close();
        // p_status is kept in ViewState["mode"] so it survives to later postbacks of this page.
        ViewState["mode"] = cmm.Parameters["p_status"].Value.ToString();
        errorMsg = cmm.Parameters["p_res_msg"].Value.ToString();
        // int.Parse throws on an empty or fractional code; the integer is then stored as a double
        // in the dictionary.
        res_code = int.Parse(cmm.Parameters["p_res_code"].Value.ToString());
        dic.Add("p_res_code", res_code);
        if (res_code == 0)
        {
            // A DBNull output turns into "" through ToString, and double.Parse throws
            // FormatException on it.
            dic.Add("P_Switch_ATMACQ_Settl_Amt", double.Parse(cmm.Parameters["P_Switch_ATMACQ_Settl_Amt"].Value.ToString()));
            dic.Add("P_Switch_ATMISS_Settl_Amt", double.Parse(cmm.Parameters["P_Switch_ATMISS_Settl_Amt"].Value.ToString()));
            dic.Add("P_Switch_POSACQ_Settl_Amt", double.Parse(cmm.Parameters["P_Switch_POSACQ_Settl_Amt"].Value.ToString()));
            dic.Add("P_Switch_POSISS_Settl_Amt", double.Parse(cmm.Parameters["P_Switch_POSISS_Settl_Amt"].Value.ToString()));


            dic.Add("P_PDF_ATMACQ_Settl_Amt", double.Parse(cmm.Parameters["P_PDF_ATMACQ_Settl_Amt"].Value.ToString()));
            dic.Add("P_PDF_ATMISS_Settl_Amt", double.Parse(cmm.Parameters["P_PDF_ATMISS_Settl_Amt"].Value.ToString()));
            dic.Add("P_PDF_POSACQ_Settl_Amt", double.Parse(cmm.Parameters["P_PDF_POSACQ_Settl_Amt"].Value.ToString()));
            dic.Add("P_PDF_POSISS_Settl_Amt", double.Parse(cmm.Parameters["P_PDF_POSISS_Settl_Amt"].Value.ToString()));
            

            dic.Add("P_GCC_ATM_ACQ_DIFF_Amt", double.Parse(cmm.Parameters["P_GCC_ATM_ACQ_DIFF_Amt"].Value.ToString()));
            dic.Add("P_GCC_ATM_ISS_DIFF_Amt", double.Parse(cmm.Parameters["P_GCC_ATM_ISS_DIFF_Amt"].Value.ToString()));
            dic.Add("P_GCC_POS_ACQ_DIFF_Amt", double.Parse(cmm.Parameters["P_GCC_POS_ACQ_DIFF_Amt"].Value.ToString()));
            dic.Add("P_GCC_POS_ISS_DIFF_Amt", double.Parse(cmm.Parameters["P_GCC_POS_ISS_DIFF_Amt"].Value.ToString()));

            dic.Add("P_NET_PDF_ATM_CR_DR_AMT", double.Parse(cmm.Parameters["P_NET_PDF_ATM_CR_DR_AMT"].Value.ToString()));
            dic.Add("P_NET_Switch_ATM_CR_DR_AMT", double.Parse(cmm.Parameters["P_NET_Switch_ATM_CR_DR_AMT"].Value.ToString()));
            dic.Add("P_NET_ATM_DIFF_PDF_SWITCH_AMT", double.Parse(cmm.Parameters["P_NET_ATM_DIFF_PDF_SWITCH_AMT"].Value.ToString()));
            dic.Add("P_NET_PDF_POS_CR_DR_AMT", double.Parse(cmm.Parameters["P_NET_PDF_POS_CR_DR_AMT"].Value.ToString()));
            dic.Add("P_NET_Switch_POS_CR_DR_AMT", double.Parse(cmm.Parameters["P_NET_Switch_POS_CR_DR_AMT"].Value.ToString()));
            dic.Add("P_NET_POS_DIFF_PDF_SWITCH_AMT", double.Parse(cmm.Parameters["P_NET_POS_DIFF_PDF_SWITCH_AMT"].Value.ToString()));

        }
        return dic;
    }

    /// <summary>
    /// Sums the TLF totals for the date and product into a debit and a credit figure chosen by
    /// re_code, then shows credit, debit and their difference. Codes are compared as strings, so
    /// "66" matches but "066" does not, and rows with any other code are ignored.
    /// </summary>
    private void Get_TLF_Amounts()
    {
        string conStr = Helper.dbConnection();
        OracleConnection conn = new OracleConnection(conStr);
        conn.Open();
        OracleCommand cmm = new OracleCommand();
        cmm.Connection = conn;
        cmm.CommandType = CommandType.StoredProcedure;
        cmm.CommandText = "GL_SUMMARY_INQUIRER.GCC_TLF_GL_TOTALS"; 
        cmm.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        cmm.Parameters.Add("p_settle_date", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmm.Parameters.Add("P_Product_Id", OracleType.Number).Direction = ParameterDirection.Input;

        cmm.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        cmm.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmm.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;

        cmm.Parameters.Add("p_output", OracleType.Cursor).Direction = ParameterDirection.Output;

        cmm.Parameters["p_settle_date"].Value = dtp_filter_sttlDate.date;
        cmm.Parameters["p_current_uid"].Value = Session["uid"].ToString();
        cmm.Parameters["P_Product_Id"].Value = rdATM.Checked ? 1 : 2;
        OracleDataAdapter da = new OracleDataAdapter(cmm);
        DataSet ds = new DataSet();
        da.Fill(ds);

        conn.Close();
        decimal D05 = 0;
        decimal C05 = 0;


        foreach (DataRow dr in ds.Tables[0].Rows)
        {
            // The branch keys on rdPOS: when it is checked, codes 66–70 add to D05 and 116–120 to
            // C05; otherwise codes 61–65 and 111–115 are used.
            if (rdPOS.Checked)
            {

                if (dr["re_code"].ToString() == "66" || dr["re_code"].ToString() == "67" || dr["re_code"].ToString() == "68" || dr["re_code"].ToString() == "69" || dr["re_code"].ToString() == "70")
                {
                    // Convert.ToDecimal throws if a matched row's tot_amount is DBNull.
                    D05 = D05 + Convert.ToDecimal(dr["tot_amount"]);
                }
                if (dr["re_code"].ToString() == "116" || dr["re_code"].ToString() == "117" || dr["re_code"].ToString() == "118" || dr["re_code"].ToString() == "119" || dr["re_code"].ToString() == "120")
                {
                    C05 = C05 + Convert.ToDecimal(dr["tot_amount"]);
                }
            }
            else
            {
                if (dr["re_code"].ToString() == "61" || dr["re_code"].ToString() == "62" || dr["re_code"].ToString() == "63" || dr["re_code"].ToString() == "64" || dr["re_code"].ToString() == "65")
                {
                    D05 = D05 + Convert.ToDecimal(dr["tot_amount"]);
                }
                if (dr["re_code"].ToString() == "111" || dr["re_code"].ToString() == "112" || dr["re_code"].ToString() == "113" || dr["re_code"].ToString() == "114" || dr["re_code"].ToString() == "115")
                {
                    C05 = C05 + Convert.ToDecimal(dr["tot_amount"]);
                }
            }
        }

        // LabelTLF05 shows the credit sum, LabelTLF06 the debit sum, and the total is credit minus
        // debit. For example, C05 1500 and D05 400 give 1,100.00, and a larger D05 gives a
        // negative total.
        LabelTLF05.Text = C05.ToString("N2");
        LabelTLF06.Text = D05.ToString("N2");
        LabelTLFTotal.Text = (C05 - D05).ToString("N2");
        tlfFilesArea.Visible = true;
    }

    /// <summary>
    /// Shows the ticket-entry panel and loads its first page of 50 rows; the refreshes after edits
    /// elsewhere in this class ask for 500 instead.
    /// </summary>
    private void Get_SPAN_Ticket_Entry()
    {
        pnlResult_TicketEntry.Visible = true;
        loadResult(50, 1);
    }

    /// <summary>
    /// Loads settlement entries for the date, with product id 13 for ATM and 14 otherwise, and
    /// splits one result table between two grids by event name. It also shows the file number and
    /// CS_GL_CODE of the first row; the approval buttons later read that file number back from
    /// lbl_File_Number.
    /// </summary>
    private void loadResult( int pageSize, int pageNumber)
    {
        string conStr = Helper.dbConnection();
        OracleConnection conn = new OracleConnection(conStr);
        conn.Open();
        OracleCommand cmm = new OracleCommand();
        cmm.Connection = conn;
        cmm.CommandType = CommandType.StoredProcedure;
        cmm.CommandText = "SAMA_SETTL_OPERATIONS.GET_GCC_SETTL";
        cmm.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        cmm.Parameters.Add("p_date", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmm.Parameters.Add("P_Prd_id", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmm.Parameters.Add("p_page_size", OracleType.Number).Direction = ParameterDirection.Input;
        cmm.Parameters.Add("p_page_num", OracleType.Number).Direction = ParameterDirection.Input;
        cmm.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmm.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        cmm.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmm.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmm.Parameters.Add("p_output", OracleType.Cursor).Direction = ParameterDirection.Output;
        cmm.Parameters.Add("p_total_pages", OracleType.Number).Direction = ParameterDirection.Output;
        cmm.Parameters["p_date"].Value = this.dtp_filter_sttlDate.date;
        cmm.Parameters["P_Prd_id"].Value = rdATM.Checked ? 13 : 14;
        cmm.Parameters["p_page_size"].Value = pageSize;
        cmm.Parameters["p_page_num"].Value = pageNumber;
        cmm.Parameters["p_lang"].Value = "EN";
        cmm.Parameters["p_current_uid"].Value = Session["uid"].ToString();
        OracleDataAdapter da = new OracleDataAdapter(cmm);
        DataSet ds = new DataSet();
        da.Fill(ds);
        int totalPages = int.Parse(cmm.Parameters["p_total_pages"].Value.ToString());
        conn.Close();
        
        string filer1 = "Event_name not like '%VAT%'";
        string filer2 = "Event_name like '%VAT%'";

        // Both grids bind to the same table, whose DefaultView carries the filter. Binding each
        // grid straight after setting its filter gives GridView1 the rows whose Event_name lacks
        // "VAT" and GridView3 the rows containing it.
        ds.Tables[0].DefaultView.RowFilter = filer1;
        GridView1.DataSource = ds.Tables[0];
        GridView1.DataBind();
        ds.Tables[0].DefaultView.RowFilter = filer2;
        GridView3.DataSource = ds.Tables[0];
        GridView3.DataBind();


        // These session keys are reset to empty strings on every load, not removed.
        Session["File_Number"] = "";
        Session["CS_GL_CODE"] = "";
        lbl_CR_DR_Diff.Text = "";
        // Rows.Count reads the table itself, which the VAT filter still set on the view does not
        // reduce. With no rows, lbl_File_Number and lbl_Status keep their previous text.
        if (ds.Tables[0].Rows.Count > 0)
        {
            lbl_File_Number.Text =  ds.Tables[0].Rows[0]["File_Number"].ToString();
            lbl_Status.Text = ds.Tables[0].Rows[0]["CS_GL_CODE"].ToString();
        }
    }
    
    /// <summary>
    /// Updates one system parameter by id through the editor procedure with "EN" and the session
    /// user. The result code and message outputs are not read, so the caller carries on whatever
    /// the procedure reports.
    /// </summary>
    private void setParam(int ID, string newValue)
    {
        string conStr = Helper.dbConnection();
        OracleConnection conn = new OracleConnection(conStr);
        conn.Open();
        OracleCommand cmm = new OracleCommand();
        cmm.Connection = conn;
        cmm.CommandType = CommandType.StoredProcedure;
        cmm.CommandText = "SYSTEM_PARAM_EDITOR.edit_parameter";
        cmm.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        cmm.Parameters.Add("p_param_id", OracleType.Number).Direction = ParameterDirection.Input;

        cmm.Parameters.Add("p_new_value", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmm.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;

        cmm.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        cmm.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmm.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmm.Parameters["p_lang"].Value = "EN";
        cmm.Parameters["p_current_uid"].Value = Session["uid"].ToString();
        cmm.Parameters["p_param_id"].Value = ID;

        cmm.Parameters["p_new_value"].Value = newValue;
        cmm.ExecuteNonQuery();
        conn.Close();
    }
    /// <summary>
    /// Takes the settlement date in yyMMdd form, computes the following day, stores the two as
    /// parameters 310 and 311, then opens report 1004 with both. ParseExact throws FormatException
    /// unless the picker value is six digits in that pattern; AddDays rolls over month and year
    /// ends, so the last day of a month gives the first day of the next.
    /// </summary>
    protected void btnClaimReport_Click(object sender, EventArgs e)
    {
        string date1 = this.dtp_filter_sttlDate.date;
        DateTime dt  = DateTime.ParseExact(date1,"yyMMdd",null);
        string date2 = dt.AddDays(1).ToString("yyMMdd");
        setParam(310, date1);
        setParam(311, date2);
        // UrlEncode escapes each value for the query string, and JavaScriptStringEncode then
        // escapes the whole string for the single-quoted literal passed to window.open.
        string querryStrimg = "rpt=1004&p1=" + HttpUtility.UrlEncode(date1) + "&p2=" + HttpUtility.UrlEncode(date2);
        ScriptManager.RegisterClientScriptBlock(this, typeof(string), "new window", "window.open('../Reports/Default.aspx?" + HttpUtility.JavaScriptStringEncode(querryStrimg) + "','Report')", true);
    }

    /// <summary>
    /// Opens report 9001 when rdATM is checked and 9002 otherwise, with only the date as p1.
    /// </summary>
    protected void btnGenReport_Click(object sender, EventArgs e)
    {
        string date1 = this.dtp_filter_sttlDate.date;
        if (rdATM.Checked)
        {
          string  querryStrimg = "rpt=9001&p1=" + HttpUtility.UrlEncode(date1);
            ScriptManager.RegisterClientScriptBlock(this, typeof(string), "new window", "window.open('../Reports/Default.aspx?" + HttpUtility.JavaScriptStringEncode(querryStrimg) + "','Report')", true);
        }
        else
        {
            string querryStrimg = "rpt=9002&p1=" + HttpUtility.UrlEncode(date1);
            ScriptManager.RegisterClientScriptBlock(this, typeof(string), "new window", "window.open('../Reports/Default.aspx?" + HttpUtility.JavaScriptStringEncode(querryStrimg) + "','Report')", true);
        }
    }

    /// <summary>
    /// Strips thousands separators, e.g. "1,234.50" becomes "1234.50"; a null amount throws
    /// NullReferenceException.
    /// </summary>
    private string getNumber(string amount)
    {
        return amount.Replace(",","");
    }

    /// <summary>
    /// Resets the date and re-enables the criteria panel but hides only the summary panel; the
    /// ticket-entry, TLF and network sections keep their last visibility.
    /// </summary>
    protected void btn_clear_Click(object sender, EventArgs e)
    {
        this.dtp_filter_sttlDate.date = "";
        pnl_result.Visible = false;
        this.pnl_searchCriteria.Enabled = true;
    }

    /// <summary>
    /// Opens report 222 with the date and the session user id as its two parameters.
    /// </summary>
    protected void btn_print_Click(object sender, EventArgs e)
    {
        string querryStrimg = "rpt=222&p1=" + HttpUtility.UrlEncode(this.dtp_filter_sttlDate.date) + "&p2=" + HttpUtility.UrlEncode(Session["uid"].ToString());
        ScriptManager.RegisterClientScriptBlock(this, typeof(string), "new window", "window.open('../Reports/Default.aspx?" + HttpUtility.JavaScriptStringEncode(querryStrimg) + "','Report')", true);
    }

    /// <summary>
    /// Hides the cells at indexes 7 and 8 in header and data rows, leaving footer and pager rows as
    /// they are. GridView1_RowCommand reads the event code and file number from these same
    /// positions, so the grid's column order must keep them there.
    /// </summary>
    protected void GridView1_RowCreated(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.Header || e.Row.RowType == DataControlRowType.DataRow)
        {
            e.Row.Cells[7].Visible = false;
            e.Row.Cells[8].Visible = false;
        }
    }

    /// <summary>
    /// Applies the same hiding at indexes 7 and 8 to GridView3's header and data rows.
    /// </summary>
    protected void GridView3_RowCreated(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.Header || e.Row.RowType == DataControlRowType.DataRow)
        {
            e.Row.Cells[7].Visible = false;
            e.Row.Cells[8].Visible = false;
        }
    }

    /// <summary>
    /// Deletes one settlement entry by event code and file number. It returns true only when the
    /// procedure's result code is the string "0", and passes the procedure's message out through
    /// error in both cases.
    /// </summary>
    private bool Delete_CS_Entry(string event_code, int File_no,ref string error)
    {
        string conStr = Helper.dbConnection();
        OracleConnection conn = new OracleConnection(conStr);
        conn.Open();
        OracleCommand cmm = new OracleCommand();
        cmm.Connection = conn;
        cmm.CommandType = CommandType.StoredProcedure;
        cmm.CommandText = "VISA_SETTL_INFO_EDITOR.Delete_SettlEntry";
        cmm.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        cmm.Parameters.Add("p_File_no", OracleType.Number).Direction = ParameterDirection.Input;
        cmm.Parameters.Add("p_event_code", OracleType.VarChar).Direction = ParameterDirection.Input;

        cmm.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        cmm.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmm.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmm.Parameters["p_current_uid"].Value = Session["uid"].ToString();

        // The int is converted to decimal to match the Number parameter type.
        cmm.Parameters["p_File_no"].Value = Convert.ToDecimal(File_no);
        cmm.Parameters["p_event_code"].Value = event_code ;
        
        cmm.ExecuteNonQuery();
        conn.Close();

        // Output values stay readable on the command after its connection is closed.
        string res_code = cmm.Parameters["p_res_code"].Value.ToString();
        error = cmm.Parameters["p_res_msg"].Value.ToString();

        if (res_code == "0")
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Handles the "d" command by reading the clicked row's key, event code, file number, event
    /// name and manual-entry flag by cell index. It deletes only when the name starts with "cancel"
    /// or equals "entered" and the flag is "Y". For example, "Cancelled" with "Y" is deleted,
    /// "Entered" with "N" reports that auto entries cannot be deleted, and "Approved" is refused
    /// outright. Every outcome message goes to Lbl_MannualDif.
    /// </summary>
    protected void GridView1_RowCommand(object sender, GridViewCommandEventArgs e)
    {

        if (e.CommandName.Equals("d"))
        {
            // CommandArgument carries the row's index on the current page, used for both DataKeys
            // and Rows.
            int index = int.Parse(e.CommandArgument.ToString());
            string id = GridView1.DataKeys[index].Value.ToString();
            string Event_code = GridView1.Rows[index].Cells[7].Text.ToString();
            // Convert.ToInt16 throws OverflowException for values above 32767 and FormatException
            // for non-numeric cell text.
            int File_no = Convert.ToInt16(GridView1.Rows[index].Cells[8].Text);
            string error = "";

            string Event_name = GridView1.Rows[index].Cells[9].Text.ToString();
            string ManualEntry = GridView1.Rows[index].Cells[10].Text.ToString();
            // Lower-casing first makes both name checks case-insensitive, and ToUpper does the
            // same for the "Y" flag.
            if (Event_name.ToLower().StartsWith("cancel") || Event_name.ToLower().Equals("entered"))
            {
                if(ManualEntry.ToUpper().Equals("Y"))
                {
                    bool IsSuccess = Delete_CS_Entry(Event_code , File_no, ref error);
                    if (IsSuccess)
                    {
                        Lbl_MannualDif.Text = "Successfuly deleted Entry";
                        // Reloads with page size 500 so the grids and file number reflect the
                        // deletion.
                        loadResult(500, 1);
                    }
                    else
                    {
                        Lbl_MannualDif.Text = error;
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
    /// Sends a status code for the date and file number to the approval procedure. On result "0" it
    /// shows the procedure's message in dark green and returns true; otherwise it shows the message
    /// and returns false.
    /// </summary>
    private bool Approval_Reject_GenerateGl(string settleDate,int file_number ,string status)
    {
        
        string conStr = Helper.dbConnection();
        OracleConnection conn = new OracleConnection(conStr);
        conn.Open();
        OracleCommand cmm = new OracleCommand();
        cmm.Connection = conn;
        cmm.CommandType = CommandType.StoredProcedure;
        cmm.CommandText = "SAMA_SETTL_OPERATIONS.SUBMITFORAPRVL";
        cmm.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        cmm.Parameters.Add("p_date", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmm.Parameters.Add("p_status", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmm.Parameters.Add("p_file_number", OracleType.Number).Direction = ParameterDirection.Input;
 
        cmm.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        cmm.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmm.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmm.Parameters["p_status"].Value = status;
        cmm.Parameters["p_file_number"].Value = file_number;
        cmm.Parameters["p_date"].Value = settleDate;
        cmm.Parameters["p_current_uid"].Value = Session["uid"].ToString();
        OracleDataAdapter da = new OracleDataAdapter(cmm);
        // ExecuteNonQuery runs the procedure, and the outputs are read from the command once it
        // returns.
        cmm.ExecuteNonQuery();
        conn.Close();

        
        string res_code = cmm.Parameters["p_res_code"].Value.ToString();
        if(res_code == "0" )
        {
            lbl_error.ForeColor = Color.DarkGreen;
            lbl_error.Text = cmm.Parameters["p_res_msg"].Value.ToString();
            return true;
        }
        else
        {
            lbl_error.Text = cmm.Parameters["p_res_msg"].Value.ToString();
            return false;
        }        
    }

    /// <summary>
    /// Reads the file number that loadResult put in lbl_File_Number and submits status "001"; on
    /// success the entries reload at page size 500. Convert.ToInt32 throws if the label is empty or
    /// non-numeric.
    /// </summary>
    protected void ButtonSubmitForApproval_Click(object sender, EventArgs e)
    {
        int file_number = Convert.ToInt32(lbl_File_Number.Text);
        if (Approval_Reject_GenerateGl(dtp_filter_sttlDate.date, file_number, "001"))
        {
            loadResult(500, 1);
        }
    }
    /// <summary>
    /// Same flow as submit, with status "008".
    /// </summary>
    protected void ButtonRejectForApproval_Click(object sender, EventArgs e)
    {
        int file_number = Convert.ToInt32(lbl_File_Number.Text);
        if (Approval_Reject_GenerateGl(dtp_filter_sttlDate.date, file_number, "008"))
        {
            loadResult(500, 1);
        }
    }
    /// <summary>
    /// Same flow as submit, with status "002".
    /// </summary>
    protected void bttn_ApproveAndCreateGL(object sender, EventArgs e)
    {
        int file_number = Convert.ToInt32(lbl_File_Number.Text);
        if (Approval_Reject_GenerateGl(dtp_filter_sttlDate.date, file_number, "002"))
        {
            loadResult(500, 1);
        }
    }

    /// <summary>
    /// Loads per-network rows for the date and product into GridView2 and, when there are rows,
    /// writes column totals into its footer. Acquirer goes to cell 1 and Issuer to cell 2, whatever
    /// order they are summed in, and Field&lt;decimal&gt; throws if any summed value is DBNull.
    /// </summary>
    private void loadCountries()
    {
        string conStr = Helper.dbConnection();
        OracleConnection conn = new OracleConnection(conStr);
        conn.Open();
        OracleCommand cmm = new OracleCommand();
        cmm.Connection = conn;
        cmm.CommandType = CommandType.StoredProcedure;
        cmm.CommandText = "SAMA_SETTL_OPERATIONS.Info_By_GCCNET";
        cmm.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        cmm.Parameters.Add("P_Settl_Date", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmm.Parameters.Add("P_Product_Id", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmm.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmm.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        cmm.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmm.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmm.Parameters.Add("p_output", OracleType.Cursor).Direction = ParameterDirection.Output;
        cmm.Parameters["P_Settl_Date"].Value = this.dtp_filter_sttlDate.date;
        cmm.Parameters["P_Product_Id"].Value = rdATM.Checked ? 1 : 2;
        cmm.Parameters["p_lang"].Value = "EN";
        cmm.Parameters["p_current_uid"].Value = Session["uid"].ToString();
        OracleDataAdapter da = new OracleDataAdapter(cmm);
        DataSet ds = new DataSet();
        da.Fill(ds);
        conn.Close();
        // Binding a DataSet uses its first table, which is the same table the footer totals are
        // summed from.
        GridView2.DataSource = ds;
        GridView2.DataBind();

        if (ds.Tables[0].Rows.Count > 0)
        {
            decimal Issuer = ds.Tables[0].AsEnumerable().Sum(row => row.Field<decimal>("Issuer"));
            decimal Acquirer = ds.Tables[0].AsEnumerable().Sum(row => row.Field<decimal>("Acquirer"));
            decimal Net_Total = ds.Tables[0].AsEnumerable().Sum(row => row.Field<decimal>("Net_Total"));
            // The footer row is created by DataBind, so these writes have to come after it.
            GridView2.FooterRow.Cells[0].Text = "Total";
            GridView2.FooterRow.Cells[1].HorizontalAlign = HorizontalAlign.Right;
            GridView2.FooterRow.Cells[1].Text = Acquirer.ToString("N2");
            GridView2.FooterRow.Cells[2].HorizontalAlign = HorizontalAlign.Right;
            GridView2.FooterRow.Cells[2].Text = Issuer.ToString("N2");
            GridView2.FooterRow.Cells[3].HorizontalAlign = HorizontalAlign.Right;
            GridView2.FooterRow.Cells[3].Text = Net_Total.ToString("N2");
        }

        
    }
    

    /// <summary>
    /// Replaces GridView2's content with the first page of ten "ACQ" rows for the date and product.
    /// It writes no footer totals after binding.
    /// </summary>
    protected void imagebutton2_Click(object sender, ImageClickEventArgs e)
    {
        string conStr = Helper.dbConnection();
        OracleConnection conn = new OracleConnection(conStr);
        conn.Open();
        OracleCommand cmm = new OracleCommand();
        cmm.Connection = conn;
        cmm.CommandType = CommandType.StoredProcedure;
        cmm.CommandText = "SAMA_SETTL_OPERATIONS.SETTLInfo_By_GCCNET";
        cmm.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        cmm.Parameters.Add("P_Settl_Date", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmm.Parameters.Add("P_AcqOrISS", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmm.Parameters.Add("P_Product_Id", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmm.Parameters.Add("p_page_size", OracleType.Number).Direction = ParameterDirection.Input;
        cmm.Parameters.Add("p_page_num", OracleType.Number).Direction = ParameterDirection.Input;
        cmm.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmm.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        cmm.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmm.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmm.Parameters.Add("p_output", OracleType.Cursor).Direction = ParameterDirection.Output;
        cmm.Parameters.Add("p_total_pages", OracleType.Number).Direction = ParameterDirection.Output;
        cmm.Parameters["P_Settl_Date"].Value = this.dtp_filter_sttlDate.date;
        cmm.Parameters["P_Product_Id"].Value = rdATM.Checked ? 1 : 2;
        cmm.Parameters["P_AcqOrISS"].Value = "ACQ";
        cmm.Parameters["p_page_size"].Value = 10;
        cmm.Parameters["p_page_num"].Value = 1;
        cmm.Parameters["p_lang"].Value = "EN";
        cmm.Parameters["p_current_uid"].Value = Session["uid"].ToString();
        OracleDataAdapter da = new OracleDataAdapter(cmm);
        DataSet ds = new DataSet();
        da.Fill(ds);
        int totalPages = int.Parse(cmm.Parameters["p_total_pages"].Value.ToString());
        conn.Close();
        GridView2.DataSource = ds;
        GridView2.DataBind();

        
        
    }


}
