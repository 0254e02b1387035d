/*
 * Runs a page that checks how far a settlement date's loaded file has been processed in Oracle,
 * shows a settlement summary grid and a ticket entry grid for that date, and sends difference
 * entries, deletions and approval steps back through stored procedures. Most actions read the date
 * from dtp_filter_sttlDate and run in a fixed order, because each later step reads labels written
 * by an earlier one. Chk_FPStatus picks the branch, MM_Exchg_Limit fills Lbl_Exchg_Limit, and
 * Get_MADA_FileInfo fills lbl_FSResponse and lbl_Settl_File_Number; loadResult and
 * loadMTicketEntry then bind the grids. While GV_Settlement binds, GV_Settlement_RowDataBound
 * works out per-row differences and adds to the page's decimal totals, which loadResult then
 * writes into the footer. The private string fields carry one row's values from the diff command
 * to Process_MADA_Diff_Summary within a single request, and the report buttons open
 * ../Reports/Default.aspx with their parameters in the query string.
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
using System.Drawing;
using System.IO;
using SettlProcessor;
using System.IO.Compression;

public partial class Business_MonthlySettlement : System.Web.UI.Page
{
    /// <summary>
    /// Running subtotals of the settlement amounts in cell 5 and the VAT amounts in cell 8, taken
    /// over the rows bound since the last SPSETSUM row. GV_Settlement_RowDataBound writes them into
    /// that row and then resets them. Like every page field they start at zero on each request,
    /// because ASP.NET builds a new page object for each request.
    /// </summary>
    public decimal spsetsum = 0;
    public decimal spsetvatsum = 0;

    /// <summary>
    /// Totals shared between methods. GV_Settlement_RowDataBound fills the settlement, VAT, net and
    /// difference totals, and loadResult writes them into its footer. The two GET_NET_SETTL_AMT
    /// readers fill the four debit and credit sums, and loadMTicketEntry writes those into its
    /// footer.
    /// </summary>
    public decimal settlsum = 0, vatsum = 0,
                   netsettlsum = 0, netvatsum = 0,
                   settldiff = 0, vatdiff = 0,
                   dbamtsum = 0, cramtsum = 0,
                   vatdbsum = 0, vatcrsum = 0;

    //Members
    private string settl_date = null,
                   file_number = null,
                   settl_category = null,
                   diff_sum_amt = null,
                   amt_sign = null,
                   evnt_code = null,
                   grp_id = null,
                   response = null,
                   Statusresp = null,
                   vat_flag = null;

    /*** Events ***/

    protected void Page_Load(object sender, EventArgs e)
    {
        // Only the first GET hides the result panel. On postbacks the panel keeps whatever
        // visibility earlier handlers gave it, because Visible is stored in view state.
        if (!IsPostBack)
        {
            pnl_result.Visible = false;          
        }
    }

    /// <summary>
    /// Writes newValue into the system parameter with the given ID through
    /// SYSTEM_PARAM_EDITOR.edit_parameter, acting as the user in Session["uid"]. The session value
    /// must be set, or ToString throws a NullReferenceException before the call is made.
    /// </summary>
    private void setParam(int ID, string newValue)
    {
        string ConStr = Helper.dbConnection();
        OracleConnection Conn = new OracleConnection(ConStr);
        Conn.Open();
        OracleCommand objCmd = new OracleCommand();
        objCmd.Connection = Conn;
        objCmd.CommandType = CommandType.StoredProcedure;
        objCmd.CommandText = "SYSTEM_PARAM_EDITOR.edit_parameter";

        objCmd.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        objCmd.Parameters.Add("p_param_id", OracleType.Number).Direction = ParameterDirection.Input;
        objCmd.Parameters.Add("p_new_value", OracleType.VarChar).Direction = ParameterDirection.Input;
        objCmd.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;

        objCmd.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        objCmd.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        objCmd.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;

        objCmd.Parameters["p_lang"].Value = "EN";
        objCmd.Parameters["p_current_uid"].Value = Session["uid"].ToString();
        objCmd.Parameters["p_param_id"].Value = ID;
        objCmd.Parameters["p_new_value"].Value = newValue;


        objCmd.ExecuteNonQuery();

        Conn.Close();
    }

    /// <summary>
    /// Opens report 1010 for the picked date in a window named Report. No date check is made here,
    /// so an empty picker is passed on as an empty p1.
    /// </summary>
    protected void btnSummaryRPT_Click(object sender, EventArgs e)
    {
        string qparam = "";

        string p1 = dtp_filter_sttlDate.date;

        qparam = "rpt=" + "1010" + "&p1=" + p1;

        // JavaScriptStringEncode escapes the query text so that quotes or backslashes in it cannot
        // end the JavaScript string literal inside window.open.
        ScriptManager.RegisterClientScriptBlock(this, typeof(string), "new window", "window.open('../Reports/Default.aspx?" + HttpUtility.JavaScriptStringEncode(qparam) + "','Report')", true);
    }

    /// <summary>
    /// Saves the picked date and the day after it in system parameters 310 and 311, then opens
    /// report 1004 with the same two dates.
    /// </summary>
    protected void btnClaimReport_Click(object sender, EventArgs e)
    {
        string qparam = "";

        string p1 = dtp_filter_sttlDate.date;

        // The empty check must come before ParseExact, which throws a FormatException on empty
        // text.
        if (String.IsNullOrEmpty(p1))
        {
            lbl_error.Text = "Please Enter the Transaction Date";
            return;
        }

        string p2;
        // The date must be exactly yyMMdd. AddDays(1) rolls over month and year ends, so the last
        // day of a month yields the first day of the next month.
        DateTime fileDate = DateTime.ParseExact(p1, "yyMMdd", null);
        p2 = fileDate.AddDays(1).ToString("yyMMdd");

        // Both parameters are written synchronously before the script is registered. If either
        // setParam call throws, no report window is opened.
        setParam(310, p1);
        setParam(311, p2);

        qparam = "rpt=" + "1004" + "&p1=" + p1 + "&p2=" + p2;

        ScriptManager.RegisterClientScriptBlock(this, typeof(string), "new window", "window.open('../Reports/Default.aspx?" + HttpUtility.JavaScriptStringEncode(qparam) + "','Report')", true);
    }

    /// <summary>
    /// Opens report 1005 for the picked date and writes start and end markers to the event log
    /// around the call.
    /// </summary>
    protected void btnGenReport_Click(object sender, EventArgs e)
    {
        ExceptionUtility.LogEvent_Errors(0, "", "btnGenReport_Click", "Start");
        string qparam = "";
        string p1 = dtp_filter_sttlDate.date;

        qparam = "rpt=" + "1005" + "&p1=" + p1;

        ScriptManager.RegisterClientScriptBlock(this, typeof(string), "new window", "window.open('../Reports/Default.aspx?" + HttpUtility.JavaScriptStringEncode(qparam) + "','Report')", true);
        ExceptionUtility.LogEvent_Errors(0, "", "btnGenReport_Click", "End");

    }

    /// <summary>
    /// Removes thousands separators so that a formatted amount can be parsed; for example,
    /// "1,234.50" becomes "1234.50".
    /// </summary>
    private string getNumber(string amount)
    {
        return amount.Replace(",", "");
    }

    /// <summary>
    /// Returns the processing status as text, exactly as ChkFileProcessStatus reports it in
    /// P_PrcStatus for the date in the picker. Callers branch on "0", "1" and "9". On any exception
    /// the message goes to lbl_error and the method returns "EXCEPTION", which none of those
    /// branches match. The result is also kept in Statusresp.
    /// </summary>
    public string Chk_FPStatus(string file_date)
    {
        DataTable dt1 = new DataTable();

        try
        {
            string ConStr = Helper.dbConnection();
            OracleConnection Conn = new OracleConnection(ConStr);
            Conn.Open();
            OracleCommand objCmd = new OracleCommand();
            objCmd.Connection = Conn;
            objCmd.CommandType = CommandType.StoredProcedure;
            objCmd.CommandText = "MADA_PDF_Loader_Processor.ChkFileProcessStatus";

            objCmd.Parameters.Add("P_FILE_DATE", OracleType.VarChar).Direction = ParameterDirection.Input;            

            objCmd.Parameters.Add("P_PrcStatus", OracleType.Number).Direction = ParameterDirection.Output;

            objCmd.Parameters["P_FILE_DATE"].Value = dtp_filter_sttlDate.date;           
          
            objCmd.ExecuteNonQuery();
            Conn.Close();

            // A null output becomes empty text here, which also matches none of the callers'
            // branches.
            Statusresp = objCmd.Parameters["P_PrcStatus"].Value.ToString();
        }
        catch (Exception ex)
        {
            lbl_error.Text = ex.Message;
            Statusresp = "EXCEPTION";
        }
        return Statusresp;
    }

    /// <summary>
    /// Updates the Generate button, loads the ticket entries when the status is "0" or "1", and
    /// then reloads the file info, the settlement summary and the ticket entries once more.
    /// </summary>
    protected void btn_Generate_Click(object sender, EventArgs e)
    {
        ExceptionUtility.LogEvent_Errors(0, "", "btn_Generate_Click", "Start");
        lbl_error.Text = "";
        
        // ProcessButton runs first, so the row binding inside loadResult below can still hide
        // btn_Generate again when any row's status is not "Entered".
        ProcessButton();

        // These early ticket entry loads run before Get_MADA_FileInfo below.
        // Get_TicketEntry_Net_Total therefore uses whatever lbl_Settl_File_Number still holds from
        // an earlier request.
        string Stat = Chk_FPStatus(dtp_filter_sttlDate.date);
        if (Stat == "0")
        {           
            //Load Result
            loadMTicketEntry(500, 1);            
            
        }

        // A second status query. Between the two queries, loadMTicketEntry queries the status
        // again for its own P_FLAG.
        string validation = Chk_FPStatus(dtp_filter_sttlDate.date);
        if (validation == "1")
        {       
            //Load Result
            loadMTicketEntry(500, 1);
        }

        //Load File Details
        Get_MADA_FileInfo();      
        
        //Load Result
        loadResult(500, 1);
        
        // Load Match Status Ticket Entry
        loadMTicketEntry(500, 1);

        ExceptionUtility.LogEvent_Errors(0, "", "btn_Generate_Click", "End");
    }

    /// <summary>
    /// Clear runs first, so grids and panels from the previous search do not stay on screen when
    /// the new search binds nothing.
    /// </summary>
    protected void btnSearch_Click(object sender, EventArgs e)
    {
        Clear();
        Search();
    }


    /// <summary>
    /// Requires a date. It then clears the page, asks the database to reprocess that date's file,
    /// and runs Search to rebind both grids with the reprocessed data.
    /// </summary>
    protected void btn_Reprocess_Click(object sender, EventArgs e)
    {
        if (dtp_filter_sttlDate.date != "")
        {
            Clear();

            ReProcess();

            Search();
        }
        else
        {
            lbl_error.Text = "Please Enter the Transaction Date";
        }
    }
    /// <summary>
    /// Calls REPROCESS_MMPDF for the picked date with an empty file number and shows P_RSP in
    /// lbl_FSResponse. Only the exact text "Successful" counts as success, and that same label is
    /// what loadResult checks before binding. Any other non-empty response is copied into
    /// lbl_error.
    /// </summary>
    public void ReProcess()
    {
        string ConStr = Helper.dbConnection();
        OracleConnection Conn = new OracleConnection(ConStr);
        Conn.Open();
        OracleCommand objCmd = new OracleCommand();
        objCmd.Connection = Conn;
        objCmd.CommandType = CommandType.StoredProcedure;
        objCmd.CommandText = "MADA_PDF_Loader_Processor.REPROCESS_MMPDF";

        objCmd.Parameters.Add("P_FILE_DATE", OracleType.VarChar).Direction = ParameterDirection.Input;
        objCmd.Parameters.Add("P_FILE_NUMBER", OracleType.VarChar).Direction = ParameterDirection.Input;

        objCmd.Parameters.Add("P_RSP", OracleType.VarChar, 250).Direction = ParameterDirection.Output;

        objCmd.Parameters["P_FILE_DATE"].Value = dtp_filter_sttlDate.date;
        objCmd.Parameters["P_FILE_NUMBER"].Value = "";

        objCmd.ExecuteNonQuery();
        Conn.Close();

        // An empty P_RSP leaves lbl_FSResponse as it was, so the Search that follows still depends
        // on the earlier value.
        if (objCmd.Parameters["P_RSP"].Value.ToString() != "")
        {
            lbl_FSResponse.Text = objCmd.Parameters["P_RSP"].Value.ToString();

            if (lbl_FSResponse.Text == "Successful")
            {
                //Load Result
                loadResult(50, 1);
                // The success text is set after loadResult, so it replaces any message such as "No
                // Data Found" that loadResult left in lbl_error.
                lbl_error.ForeColor = System.Drawing.Color.Green;
                lbl_error.Text = "Re-Process Completed Successfully!!";
                                
                // ProcessButton can only show btn_Generate; it never hides it.
                ProcessButton();

            }
            else
            {
                lbl_error.Text = lbl_FSResponse.Text;
            }
        }
    }
    /// <summary>
    /// Shows btn_Generate when the status is "0". Any other status leaves the button as it was,
    /// including any hiding done by GV_Settlement_RowDataBound, so the button's final state depends
    /// on which of the two ran last.
    /// </summary>
    public void ProcessButton()
    {
        string Stat = Chk_FPStatus(dtp_filter_sttlDate.date);
        if (Stat == "0")
        {            
            btn_Generate.Visible = true;
        }
    }
    /// <summary>
    /// Loads everything for the picked date according to its processing status. MM_Exchg_Limit and
    /// Get_MADA_FileInfo must run before loadResult, because row binding parses Lbl_Exchg_Limit as
    /// an integer and loadResult binds only when lbl_FSResponse reads "Successful". Status "9" only
    /// reports that no PDF was loaded, and any other status, including "EXCEPTION", binds nothing.
    /// </summary>
    public void Search()
    {
        ExceptionUtility.LogEvent_Errors(0, "", "btnSearch_Click", "Start Search");
        if (dtp_filter_sttlDate.date != "")
        {
            string Stat = Chk_FPStatus(dtp_filter_sttlDate.date);
            
            // Status "0" loads the summary but not the ticket entries; status "1" below loads
            // both.
            if (Stat == "0")
            {
                MM_Exchg_Limit();

                //Getting File Details
                Get_MADA_FileInfo();

                //Load Result with 1st Entry in the file
                loadResult(500, 1);
                
            }
            else if (Stat == "1")
            {
                MM_Exchg_Limit();

                //Getting File Details
                Get_MADA_FileInfo();
                //Load Result
                loadResult(500, 1);

                loadMTicketEntry(500, 1);                
            }
            else if (Stat == "9")
            {
                lbl_error.Text = "PDF File not Loaded";
            }

            // Runs after the grids are bound, so status "0" shows btn_Generate even if row binding
            // hid it.
            ProcessButton();
        }
        else
        {            

            // Without a date the page is cleared before the message is set, because Clear also
            // empties lbl_error.
            Clear();

            lbl_error.Text = "Please Enter the Transaction Date";
        }
        ExceptionUtility.LogEvent_Errors(0, "", "btnSearch_Click", "End Search");

    }

    /// <summary>
    /// Unbinds both grids, hides both panels and empties lbl_error. The date picker and labels such
    /// as lbl_FSResponse and lbl_File_Number keep their values.
    /// </summary>
    public void Clear()
    {
        //Clear Result Tables
        GV_Settlement.DataSource = null;
        GV_Settlement.DataBind();

        GV_TicketEntry.DataSource = null;
        GV_TicketEntry.DataBind();
        pnl_result.Visible = false;
        pnlResult_TicketEntry.Visible = false;

        lbl_error.Text = "";
    }

    /// <summary>
    /// Unlike Clear, this also empties the date picker, but it leaves lbl_error untouched.
    /// </summary>
    protected void btn_clear_Click(object sender, EventArgs e)
    {
        dtp_filter_sttlDate.date = "";

        pnl_result.Visible = false;
        pnlResult_TicketEntry.Visible = false;


        GV_Settlement.DataSource = null;
        GV_Settlement.DataBind();

        GV_TicketEntry.DataSource = null;
        GV_TicketEntry.DataBind();
    }

    /// <summary>
    /// Opens report 222 with the picked date and the session user id. Session["uid"] must be set,
    /// or ToString throws.
    /// </summary>
    protected void btn_print_Click(object sender, EventArgs e)
    {
        ScriptManager.RegisterClientScriptBlock(this, typeof(string), "new window", "window.open('../Reports/Default.aspx?" + HttpUtility.JavaScriptStringEncode("rpt=222" + "&p1=" + dtp_filter_sttlDate.date + "&p2=" + Session["uid"].ToString()) + "','Report')", true);
    }

    /// <summary>
    /// Hides cells by position, so the indexes must match the column order in the grid markup.
    /// RowCreated is handled here for header and data rows only, which is why loadMTicketEntry
    /// hides footer cells 7 and 8 itself.
    /// </summary>
    protected void GV_TicketEntry_RowCreated(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.Header || e.Row.RowType == DataControlRowType.DataRow)
        {
            e.Row.Cells[7].Visible = false; //file number
            e.Row.Cells[8].Visible = false;//id
        }
    }

    /// <summary>
    /// Hides the settle date, file number, event code and product type columns by position.
    /// GV_Settlement_RowCommand still reads these cells by the same indexes, and loadResult hides
    /// the same four cells in the footer.
    /// </summary>
    protected void GV_Settlement_RowCreated(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.Header || e.Row.RowType == DataControlRowType.DataRow)
        {
            e.Row.Cells[0].Visible = false;//settle date
            e.Row.Cells[1].Visible = false;//file number
            e.Row.Cells[11].Visible = false;//event code
            e.Row.Cells[12].Visible = false;//product type code     
        }
    }

    /// <summary>
    /// Runs once per data row during GV_Settlement.DataBind, in row order, so it depends on rows
    /// arriving grouped. Ordinary rows add to spsetsum and spsetvatsum, and the next SPSETSUM row
    /// receives those subtotals. On SPSETSUM rows it works out the settlement difference in cell 7
    /// and the VAT difference in cell 10, colours the cells, sets the difference buttons and feeds
    /// the footer totals. Amounts are read back from formatted cell text with Convert.ToDecimal,
    /// which accepts the thousands separators that "n2" produces.
    /// </summary>
    protected void GV_Settlement_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            // Cell 14 holds the processing status, and only these three exact texts get a colour.
            if (e.Row.Cells[14].Text == "PROCESSED")
            {
                e.Row.Cells[14].ForeColor = Color.Green;
            }
            else if (e.Row.Cells[14].Text == "N" || e.Row.Cells[14].Text == "NOT PROCESSED")
            {
                e.Row.Cells[14].ForeColor = Color.Red;
            }
            // Example: two ordinary rows with 100.00 and 50.00 in cell 5 and 15.00 and 7.50 in
            // cell 8 leave spsetsum at 150 and spsetvatsum at 22.50 when the next SPSETSUM row
            // arrives.
            if (e.Row.Cells[2].Text != "SPSETSUM")
            {
                spsetsum = spsetsum + Convert.ToDecimal(e.Row.Cells[5].Text);
                spsetvatsum = spsetvatsum + Convert.ToDecimal(e.Row.Cells[8].Text);
            }
            else
            {
                // A zero subtotal leaves the row's own bound text in cell 5. The settlement
                // subtotal is reset on every SPSETSUM row.
                if (spsetsum != 0)
                {
                    e.Row.Cells[5].Text = Convert.ToDecimal(spsetsum).ToString("n2");
                }
                spsetsum = 0;

                // The VAT subtotal is written and reset only on a SPSETSUM row whose cell 3
                // contains "VAT". In the example, the 22.50 passes a non-VAT summary row untouched
                // and lands on the following VAT row.
                if (e.Row.Cells[3].Text.Contains("VAT"))
                {
                    if (spsetvatsum != 0)
                    {
                        e.Row.Cells[8].Text = Convert.ToDecimal(spsetvatsum).ToString("n2");
                    }
                    spsetvatsum = 0;
                }
            }
            // Summary rows are sorted into footer totals by their cell 3 text. AMEX rows are added
            // to settlsum and vatsum, while SPAN CLEARG rows replace netsettlsum or netvatsum, so
            // the last such row bound decides the value.
            if (e.Row.Cells[2].Text == "SPSETSUM")
            {
                if (e.Row.Cells[3].Text.Contains("AMEX"))
                {
                    settlsum = settlsum + Convert.ToDecimal(e.Row.Cells[5].Text);
                    vatsum = vatsum + Convert.ToDecimal(e.Row.Cells[8].Text);
                }
                else if (e.Row.Cells[3].Text.Contains("SPAN CLEARG"))
                {
                    if (e.Row.Cells[3].Text.Contains("VAT"))
                    {
                        netvatsum = Convert.ToDecimal(e.Row.Cells[9].Text);
                    }
                    else
                    {
                        netsettlsum = Convert.ToDecimal(e.Row.Cells[6].Text);
                    }

                }
                // VAT summary rows highlight columns 2, 8, 9 and 10 and clear the settlement
                // columns; non-VAT summary rows do the opposite. AMEX rows then clear all of them.
                if (e.Row.Cells[2].Text == "SPSETSUM" && e.Row.Cells[3].Text.Contains("VAT"))
                {
                    string spspanVat = "#b6dee6";
                    e.Row.Cells[2].BackColor = System.Drawing.ColorTranslator.FromHtml(spspanVat);
                    e.Row.Cells[5].BackColor = System.Drawing.Color.Empty;
                    e.Row.Cells[6].BackColor = System.Drawing.Color.Empty;
                    e.Row.Cells[7].BackColor = System.Drawing.Color.Empty;
                    e.Row.Cells[8].BackColor = System.Drawing.ColorTranslator.FromHtml(spspanVat);
                    e.Row.Cells[9].BackColor = System.Drawing.ColorTranslator.FromHtml(spspanVat);
                    e.Row.Cells[10].BackColor = System.Drawing.ColorTranslator.FromHtml(spspanVat);
                }
                else if (e.Row.Cells[2].Text == "SPSETSUM" && !e.Row.Cells[3].Text.Contains("VAT"))
                {
                    string spPurple = "#dfc8e0";

                    e.Row.Cells[2].BackColor = System.Drawing.ColorTranslator.FromHtml(spPurple);
                    e.Row.Cells[5].BackColor = System.Drawing.ColorTranslator.FromHtml(spPurple);
                    e.Row.Cells[6].BackColor = System.Drawing.ColorTranslator.FromHtml(spPurple);
                    e.Row.Cells[7].BackColor = System.Drawing.ColorTranslator.FromHtml(spPurple);
                    e.Row.Cells[8].BackColor = System.Drawing.Color.Empty;
                    e.Row.Cells[9].BackColor = System.Drawing.Color.Empty;
                    e.Row.Cells[10].BackColor = System.Drawing.Color.Empty;
                }
                if (e.Row.Cells[2].Text == "SPSETSUM" && e.Row.Cells[3].Text.Contains("AMEX"))
                {
                    e.Row.Cells[2].BackColor = System.Drawing.Color.Empty;
                    e.Row.Cells[5].BackColor = System.Drawing.Color.Empty;
                    e.Row.Cells[6].BackColor = System.Drawing.Color.Empty;
                    e.Row.Cells[7].BackColor = System.Drawing.Color.Empty;
                    e.Row.Cells[8].BackColor = System.Drawing.Color.Empty;
                    e.Row.Cells[9].BackColor = System.Drawing.Color.Empty;
                    e.Row.Cells[10].BackColor = System.Drawing.Color.Empty;
                }

                // Differences are computed only when cell 6 is not the exact text "0"; otherwise
                // cells 7 and 10 keep their bound text. The result is the size of the net value
                // minus the size of the amount, so signs do not cancel. For example, cell 6
                // "-1,000.00" and cell 5 "-998.50" give "1.50", and a net smaller than the amount
                // gives a negative difference.
                if (e.Row.Cells[6].Text != "0")
                {
                    if (e.Row.Cells[3].Text.Contains("VAT"))
                    {
                        e.Row.Cells[7].Text = "0.00";
                        e.Row.Cells[10].Text = Convert.ToDecimal(Math.Abs(Convert.ToDecimal(e.Row.Cells[9].Text)) - Math.Abs(Convert.ToDecimal(e.Row.Cells[8].Text))).ToString("n2");
                    }
                    else
                    {
                        e.Row.Cells[7].Text = Convert.ToDecimal(Math.Abs(Convert.ToDecimal(e.Row.Cells[6].Text)) - Math.Abs(Convert.ToDecimal(e.Row.Cells[5].Text))).ToString("n2");
                        e.Row.Cells[10].Text = "0.00";
                    }

                    // A non-zero difference is passed to GetAdjDifference with its sign removed.
                    // "true" means an ADJ Diff Entry with that amount already exists for the date,
                    // so the row is shaded and Chk_Diff is disabled, which stops the diff command
                    // from being posted from this row.
                    if (e.Row.Cells[7].Text != "0.00")
                    {
                        string DiffTest = GetAdjDifference(e.Row.Cells[4].Text, e.Row.Cells[7].Text.Replace("-", ""));
                        if (DiffTest == "true")
                        {
                            string SummaryDiff = "#d9e4bc";
                            e.Row.Cells[2].BackColor = System.Drawing.ColorTranslator.FromHtml(SummaryDiff);
                            e.Row.Cells[5].BackColor = System.Drawing.ColorTranslator.FromHtml(SummaryDiff);
                            e.Row.Cells[6].BackColor = System.Drawing.ColorTranslator.FromHtml(SummaryDiff);
                            e.Row.Cells[7].BackColor = System.Drawing.ColorTranslator.FromHtml(SummaryDiff);
                            ImageButton Chk_Diff = (ImageButton)e.Row.FindControl("Chk_Diff");
                            Chk_Diff.Enabled = false;
                        }
                    }
                    else if (e.Row.Cells[10].Text != "0.00")
                    {
                        // The VAT difference is checked only when the settlement difference reads
                        // "0.00", and a match shades the VAT columns instead.
                        string DiffTest = GetAdjDifference(e.Row.Cells[4].Text, e.Row.Cells[10].Text.Replace("-", ""));
                        if (DiffTest == "true")
                        {
                            string SummaryDiff = "#d9e4bc";
                            e.Row.Cells[2].BackColor = System.Drawing.ColorTranslator.FromHtml(SummaryDiff);
                            e.Row.Cells[8].BackColor = System.Drawing.ColorTranslator.FromHtml(SummaryDiff);
                            e.Row.Cells[9].BackColor = System.Drawing.ColorTranslator.FromHtml(SummaryDiff);
                            e.Row.Cells[10].BackColor = System.Drawing.ColorTranslator.FromHtml(SummaryDiff);
                            ImageButton Chk_Diff = (ImageButton)e.Row.FindControl("Chk_Diff");
                            Chk_Diff.Enabled = false;
                        }
                    }

                }
                // AMEX summary rows never show a settlement difference. This runs after the lookup
                // above, so a computed AMEX difference has already been checked there before it is
                // zeroed.
                if (e.Row.Cells[3].Text.Contains("AMEX"))
                {
                    e.Row.Cells[7].Text = "0.00";
                }

                // Lbl_Exchg_Limit must hold integer text, written by MM_Exchg_Limit in this or an
                // earlier request; otherwise Convert.ToInt32 throws. With a limit of 5, any
                // difference of 5.00 or more and any negative difference turns red, while 4.99
                // keeps its colour.
                if (Convert.ToDecimal(e.Row.Cells[7].Text) < 0 || Convert.ToDecimal(e.Row.Cells[7].Text) >= Convert.ToInt32(Lbl_Exchg_Limit.Text))
                {
                    e.Row.Cells[7].ForeColor = Color.Red;
                }
                if (Convert.ToDecimal(e.Row.Cells[10].Text) < 0 || Convert.ToDecimal(e.Row.Cells[10].Text) >= Convert.ToInt32(Lbl_Exchg_Limit.Text))
                {
                    e.Row.Cells[10].ForeColor = Color.Red;
                }

                // SPAN Adjustment rows never offer either button.
                if (e.Row.Cells[4].Text.Contains("SPAN Adjustment"))
                {
                    ImageButton Chk_Diff = (ImageButton)e.Row.FindControl("Chk_Diff");
                    Chk_Diff.Visible = false;

                    ImageButton RPT_Summary = (ImageButton)e.Row.FindControl("RPT_Summary");
                    RPT_Summary.Visible = false;
                }
                else
                {
                    // Chk_Diff is offered only when one of the two differences is non-zero. The
                    // diff branch of GV_Settlement_RowCommand relies on this, since it sets
                    // diff_sum_amt only from a column that is not "0.00".
                    if (e.Row.Cells[7].Text != "0.00" || e.Row.Cells[10].Text != "0.00")
                    {
                        ImageButton Chk_Diff = (ImageButton)e.Row.FindControl("Chk_Diff");
                        Chk_Diff.Visible = true;

                        ImageButton RPT_Summary = (ImageButton)e.Row.FindControl("RPT_Summary");
                        RPT_Summary.Visible = false;
                    }
                    else
                    {
                        ImageButton Chk_Diff = (ImageButton)e.Row.FindControl("Chk_Diff");
                        Chk_Diff.Visible = false;

                        ImageButton RPT_Summary = (ImageButton)e.Row.FindControl("RPT_Summary");
                        RPT_Summary.Visible = false;
                    }

                    //adding for the failed transactions not allowing for manual difference                
                    if (Convert.ToDecimal(e.Row.Cells[7].Text) >= Convert.ToInt32(Lbl_Exchg_Limit.Text))
                    {
                        // A settlement difference at or above the exchange limit hides Chk_Diff
                        // again. The VAT difference is checked only when the settlement difference
                        // is below the limit, so only differences below the limit stay open for
                        // manual entry.
                        ImageButton Chk_Diff1 = (ImageButton)e.Row.FindControl("Chk_Diff");
                        Chk_Diff1.Visible = false;

                        ImageButton RPT_Summary = (ImageButton)e.Row.FindControl("RPT_Summary");
                        RPT_Summary.Visible = false;
                    }
                    else if (Convert.ToDecimal(e.Row.Cells[10].Text) >= Convert.ToInt32(Lbl_Exchg_Limit.Text))
                    {
                        ImageButton Chk_Diff = (ImageButton)e.Row.FindControl("Chk_Diff");
                        Chk_Diff.Visible = false;
                        ImageButton RPT_Summary = (ImageButton)e.Row.FindControl("RPT_Summary");
                        RPT_Summary.Visible = false;
                    }

                }
            }
            else
            {
                // Ordinary rows add directly to the footer settlement and VAT totals and never
                // show either button.
                settlsum = settlsum + Convert.ToDecimal(e.Row.Cells[5].Text);
                vatsum = vatsum + Convert.ToDecimal(e.Row.Cells[8].Text);
                ImageButton Chk_Diff = (ImageButton)e.Row.FindControl("Chk_Diff");
                Chk_Diff.Visible = false;

                ImageButton RPT_Summary = (ImageButton)e.Row.FindControl("RPT_Summary");
                RPT_Summary.Visible = false;
            }

            // Amount cells are coloured by sign: text containing '-' is red, any other value is
            // green, and the caption texts stay black.
            if (e.Row.Cells[5].Text == "Settl Amount")
            {
                e.Row.Cells[5].ForeColor = Color.Black;
            }
            else if (e.Row.Cells[5].Text.Contains("-"))
            {
                e.Row.Cells[5].ForeColor = Color.Red;
            }
            else
            {
                e.Row.Cells[5].ForeColor = Color.Green;
            }

            if (e.Row.Cells[6].Text == "Net Summary")
            {
                e.Row.Cells[6].ForeColor = Color.Black;
            }
            else if (e.Row.Cells[6].Text.Contains("-"))
            {
                e.Row.Cells[6].ForeColor = Color.Red;
            }
            else
            {
                e.Row.Cells[6].ForeColor = Color.Green;
            }

            if (e.Row.Cells[8].Text == "VAT Amount")
            {
                e.Row.Cells[8].ForeColor = Color.Black;
            }
            else if (e.Row.Cells[8].Text.Contains("-"))
            {
                e.Row.Cells[8].ForeColor = Color.Red;
            }
            else
            {
                e.Row.Cells[8].ForeColor = Color.Green;
            }

            if (e.Row.Cells[9].Text == "VAT Summary")
            {
                e.Row.Cells[9].ForeColor = Color.Black;
            }
            else if (e.Row.Cells[9].Text.Contains("-"))
            {
                e.Row.Cells[9].ForeColor = Color.Red;
            }
            else
            {
                e.Row.Cells[9].ForeColor = Color.Green;
            }

            // SPAN CLEARG rows are shown without differences or highlighting, which overrides
            // everything set above for them. Their net values have already gone into netsettlsum
            // or netvatsum.
            if (e.Row.Cells[3].Text.Contains("SPAN CLEARG"))
            {                
                e.Row.Cells[7].Text = "0.00";
                e.Row.Cells[7].ForeColor = Color.Black;
                e.Row.Cells[10].Text = "0.00";
                e.Row.Cells[10].ForeColor = Color.Black;

                e.Row.Cells[2].BackColor = System.Drawing.Color.Empty;
                e.Row.Cells[5].BackColor = System.Drawing.Color.Empty;
                e.Row.Cells[6].BackColor = System.Drawing.Color.Empty;
                e.Row.Cells[7].BackColor = System.Drawing.Color.Empty;
                e.Row.Cells[8].BackColor = System.Drawing.Color.Empty;
                e.Row.Cells[9].BackColor = System.Drawing.Color.Empty;
                e.Row.Cells[10].BackColor = System.Drawing.Color.Empty;
                ImageButton Chk_Diff = (ImageButton)e.Row.FindControl("Chk_Diff");
                Chk_Diff.Visible = false;

                ImageButton RPT_Summary = (ImageButton)e.Row.FindControl("RPT_Summary");
                RPT_Summary.Visible = false;
            }
            // settldiff and vatdiff add up the absolute differences shown in cells 7 and 10 of
            // every data row, ordinary rows included.
            if (e.Row.Cells[7].Text != "")
            {
                settldiff = settldiff + Math.Abs(Convert.ToDecimal(e.Row.Cells[7].Text));
            }
            if (e.Row.Cells[10].Text != "")
            {
                vatdiff = vatdiff + Math.Abs(Convert.ToDecimal(e.Row.Cells[10].Text));
            }

            // A row whose status is "Entered" has Chk_Diff disabled and its report button hidden.
            // Any other status hides btn_Generate for the whole page, so a single such row is
            // enough to hide it.
            if (e.Row.Cells[14].Text == "Entered")
            {
                ImageButton Chk_Diff = (ImageButton)e.Row.FindControl("Chk_Diff");
                Chk_Diff.Enabled = false;

                ImageButton RPT_Summary = (ImageButton)e.Row.FindControl("RPT_Summary");
                RPT_Summary.Visible = false;
            }
            else
            {
                btn_Generate.Visible = false;
            }
        }
    }

    /// <summary>
    /// Handles the two row buttons. CommandArgument carries the row index in GV_Settlement.Rows, so
    /// both branches read their values by cell position from that row.
    /// </summary>
    protected void GV_Settlement_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        if (e.CommandName.Equals("r"))
        {

            // int.Parse throws if CommandArgument is not a plain row index.
            int index = int.Parse(e.CommandArgument.ToString());

            GridViewRow gr = GV_Settlement.Rows[index];

            string settl_catg = gr.Cells[2].Text;

            string qparam = "";
            ExceptionUtility.LogEvent_Errors(0, "", "MADA " + settl_catg + " Summary Report", "Start");
            // Report 1012 receives the settle date, the file number, the category from cell 2, and
            // the settlement amount from cell 5 exactly as shown, thousands separators included.
            string p1 = gr.Cells[0].Text;
            string p2 = gr.Cells[1].Text;
            string p3 = settl_catg;
            string p4 = gr.Cells[5].Text;


            qparam = "rpt=" + "1012" + "&p1=" + p1 + "&p2=" + p2 + "&p3=" + p3 + "&p4=" + p4;

            ScriptManager.RegisterClientScriptBlock(this, typeof(string), "new window", "window.open('../Reports/Default.aspx?" + HttpUtility.JavaScriptStringEncode(qparam) + "','Report')", true);
            ExceptionUtility.LogEvent_Errors(0, "", "MADA " + settl_catg + " Summary Report", "End");

        }

        else if (e.CommandName.Equals("diff"))
        {
            // Copies the row's values into the page fields that Process_MADA_Diff_Summary reads.
            // Both run in the same request, because page fields do not survive into the next
            // request.
            int RowIndex = int.Parse(e.CommandArgument.ToString());
            GridViewRow row = GV_Settlement.Rows[RowIndex];

            settl_date = row.Cells[0].Text;
            file_number = row.Cells[1].Text;
            // Cell 4 must contain a '-'. The piece between the first and second dash, with leading
            // spaces trimmed, becomes the category, so "X - Y" gives "Y" and "X - Y - Z" gives "Y
            // " with its trailing space.
            settl_category = row.Cells[4].Text.Split('-')[1].TrimStart();
            // The settlement difference is used when both differences are non-zero, and vat_flag
            // records which column supplied the amount.
            if (row.Cells[7].Text != "0.00")
            {
                diff_sum_amt = row.Cells[7].Text;
                vat_flag = "N";
            }
            else if (row.Cells[10].Text != "0.00")
            {
                diff_sum_amt = row.Cells[10].Text;
                vat_flag = "Y";
            }

            // Negative amounts are posted as DR and all others as CR. The amount keeps its '-', so
            // "-1.50" is sent as "-1.50" with sign DR.
            if (diff_sum_amt.Contains("-"))
            {
                amt_sign = "DR";
            }
            else
            {
                amt_sign = "CR";
            }

            evnt_code = row.Cells[11].Text;
            grp_id = row.Cells[12].Text;

            //Calling exchange entry process packages

            Process_MADA_Diff_Summary();


        }

    }


    public void OnConfirm_Click(object sender, EventArgs e)
    {
        lbl_error.Text = "1";

        Response.Redirect("http://www.google.com");
    }

    /// <summary>
    /// Returns "true" when SPAN_SETTLEMENT_SUMMARY has any row for the picked date whose AMOUNT
    /// equals diff_summary and whose narrative contains "ADJ Diff Entry", and "false" otherwise.
    /// settl_category only decides whether the query runs. With an empty category or a zero amount,
    /// no query runs and the method returns whatever the response field last held in this request,
    /// which starts as null.
    /// </summary>
    public string GetAdjDifference(string settl_category, string diff_summary)
    {
        // Convert.ToDecimal runs first, so diff_summary must be numeric text. The callers pass the
        // cell text with its '-' removed.
        if ((settl_category != "") && ((Convert.ToDecimal(diff_summary)) != 0))
        {
            DataTable dt1 = new DataTable();
            string ConStr = Helper.dbConnection();
            OracleConnection Conn = new OracleConnection(ConStr);
            OracleCommand dcmd = new OracleCommand();
            dcmd.CommandText = "SELECT * FROM SPAN_SETTLEMENT_SUMMARY WHERE SETTL_DATE = :p_settl_date AND AMOUNT = :p_amount AND NARRATIVE LIKE '%ADJ Diff Entry%'";
            // Both values are bound as parameters. Commas are removed from the amount, so
            // "1,234.50" is compared as "1234.50".
            dcmd.Parameters.Add("p_settl_date", OracleType.VarChar).Value = (object)dtp_filter_sttlDate.date ?? DBNull.Value;
            dcmd.Parameters.Add("p_amount", OracleType.VarChar).Value = diff_summary.Replace(",", "");
            dcmd.Connection = Conn;
            OracleDataAdapter da = new OracleDataAdapter(dcmd);

            // Fill opens the closed connection itself and closes it again afterwards, which is why
            // Conn.Open is not called here.
            da.Fill(dt1);

            if (dt1.Rows.Count > 0)
            {
                response = "true";
            }
            else
            {
                response = "false";
            }
        }
        return response;
    }

    /// <summary>
    /// Posts the difference captured by the diff command through add_exchangediff_entry, acting as
    /// the session user. The fields from settl_date through vat_flag must have been set in this
    /// request by GV_Settlement_RowCommand. The amount is sent without commas and with its sign,
    /// alongside the DR or CR flag.
    /// </summary>
    private void Process_MADA_Diff_Summary()
    {
        string ConStr = Helper.dbConnection();
        OracleConnection Conn = new OracleConnection(ConStr);
        Conn.Open();
        OracleCommand objCmd = new OracleCommand();
        objCmd.Connection = Conn;
        objCmd.CommandType = CommandType.StoredProcedure;
        objCmd.CommandText = "MADA_PDF_Loader_Processor.add_exchangediff_entry";

        objCmd.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        objCmd.Parameters.Add("P_Settl_Date", OracleType.VarChar).Direction = ParameterDirection.Input;
        objCmd.Parameters.Add("P_File_Number", OracleType.VarChar).Direction = ParameterDirection.Input;
        objCmd.Parameters.Add("P_Evnt_code", OracleType.VarChar).Direction = ParameterDirection.Input;
        objCmd.Parameters.Add("P_Prd_grp_id", OracleType.VarChar).Direction = ParameterDirection.Input;
        objCmd.Parameters.Add("P_Amt", OracleType.VarChar).Direction = ParameterDirection.Input;
        objCmd.Parameters.Add("P_Amt_Sign", OracleType.VarChar).Direction = ParameterDirection.Input;
        objCmd.Parameters.Add("P_Settle_Category", OracleType.VarChar).Direction = ParameterDirection.Input;
        objCmd.Parameters.Add("P_VAT_Flag", OracleType.VarChar).Direction = ParameterDirection.Input;


        objCmd.Parameters.Add("p_res_code", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        objCmd.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        objCmd.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;

        objCmd.Parameters["p_current_uid"].Value = Session["uid"].ToString();
        objCmd.Parameters["P_Settl_Date"].Value = settl_date;
        objCmd.Parameters["P_File_Number"].Value = file_number;
        objCmd.Parameters["P_Evnt_code"].Value = evnt_code;
        objCmd.Parameters["P_Prd_grp_id"].Value = grp_id;
        objCmd.Parameters["P_Amt"].Value = diff_sum_amt.Replace(",", "");
        objCmd.Parameters["P_Amt_Sign"].Value = amt_sign;
        objCmd.Parameters["P_Settle_Category"].Value = settl_category;
        objCmd.Parameters["P_VAT_Flag"].Value = vat_flag;

        objCmd.ExecuteNonQuery();
        Conn.Close();

        // An empty p_res_msg leaves the page unchanged. On "Successful", Search runs before the
        // success text is written, so nothing Search puts into lbl_error replaces the message.
        if (objCmd.Parameters["p_res_msg"].Value.ToString() != "")
        {
            response = objCmd.Parameters["p_res_msg"].Value.ToString();

            if (response == "Successful")
            {
                Search();
                lbl_error.ForeColor = System.Drawing.Color.Green;
                lbl_error.Text = "Process Completed Successfully!!";
            }
            else
            {
                lbl_error.Text = response;
            }
        }
    }
    /// <summary>
    /// Reads the file number and response for the picked date. Both labels are written only when
    /// P_RSP is non-empty; otherwise they keep earlier values. loadResult then reads
    /// lbl_FSResponse, and the net total readers read lbl_Settl_File_Number.
    /// </summary>
    private void Get_MADA_FileInfo()
    {
        string ConStr = Helper.dbConnection();
        OracleConnection Conn = new OracleConnection(ConStr);
        Conn.Open();
        OracleCommand objCmd = new OracleCommand();
        objCmd.Connection = Conn;
        objCmd.CommandType = CommandType.StoredProcedure;
        objCmd.CommandText = "MADA_PDF_Loader_Processor.GET_MM_FileInfo";

        objCmd.Parameters.Add("P_FILE_DATE", OracleType.VarChar).Direction = ParameterDirection.Input;
        
        objCmd.Parameters.Add("P_FILE_NUMBER", OracleType.Number).Direction = ParameterDirection.Output;
        objCmd.Parameters.Add("P_RSP", OracleType.VarChar, 250).Direction = ParameterDirection.Output;

        objCmd.Parameters["P_FILE_DATE"].Value = dtp_filter_sttlDate.date;
        
        objCmd.ExecuteNonQuery();
        Conn.Close();

        if (objCmd.Parameters["P_RSP"].Value.ToString() != "")
        {
            lbl_Settl_File_Number.Text = objCmd.Parameters["P_FILE_NUMBER"].Value.ToString();
            lbl_FSResponse.Text= objCmd.Parameters["P_RSP"].Value.ToString();
        }
    }
    /// <summary>
    /// Generates the MADA settlement file for the picked date into the folder named by the
    /// Gen_settle_location app setting.
    /// </summary>
    protected void ButtonGenerateGL_Click(object sender, EventArgs e)
    {
        string status_code = "";
        string sSetlDate = dtp_filter_sttlDate.date;
        // Parsing and re-formatting confirm the date is exact yyMMdd text. A bad or empty date
        // throws FormatException here, before any file generation starts.
        string settlDate = DateTime.ParseExact(sSetlDate, "yyMMdd", null).ToString("yyMMdd");

        SettlFileGenerator _setlGen = new SettlFileGenerator();

        // The Gen_settle_location key must exist, or ToString throws a NullReferenceException.
        String destPath = ConfigurationManager.AppSettings["Gen_settle_location"].ToString();
        _setlGen.Gen_Settl(destPath, "MADA", settlDate, ref status_code);

    }

    /// <summary>
    /// Calls Delete_SettlEntry with the session user, File_no and event_code. It returns true only
    /// when p_res_code is "0", and it always passes p_res_msg back through error so the caller can
    /// show it.
    /// </summary>
    private bool Delete_CS_Entry(string event_code, int File_no, ref string error)
    {
        string ConStr = Helper.dbConnection();
        OracleConnection Conn = new OracleConnection(ConStr);
        Conn.Open();
        OracleCommand objCmd = new OracleCommand();
        objCmd.Connection = Conn;
        objCmd.CommandType = CommandType.StoredProcedure;
        objCmd.CommandText = "VISA_SETTL_INFO_EDITOR.Delete_SettlEntry";

        objCmd.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;

        objCmd.Parameters.Add("p_File_no", OracleType.Number).Direction = ParameterDirection.Input;
        objCmd.Parameters.Add("p_event_code", OracleType.VarChar).Direction = ParameterDirection.Input;

        objCmd.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        objCmd.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        objCmd.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;

        objCmd.Parameters["p_current_uid"].Value = Session["uid"].ToString();
        // The int is widened to decimal for the Number parameter.
        objCmd.Parameters["p_File_no"].Value = Convert.ToDecimal(File_no);       
        objCmd.Parameters["p_event_code"].Value = event_code;

        objCmd.ExecuteNonQuery();
        Conn.Close();

        string status_code = objCmd.Parameters["p_res_code"].Value.ToString();
        error = objCmd.Parameters["p_res_msg"].Value.ToString();

        if (status_code == "0")
            return true;

        return false;
    }
    /// <summary>
    /// Reads system parameter 320 into Lbl_Exchg_Limit and builds the warning label from it.
    /// Failures are logged and shown, and both labels keep their previous text. Row binding parses
    /// Lbl_Exchg_Limit as an integer, so this has to run before loadResult.
    /// </summary>
    public void MM_Exchg_Limit()
    {
       try
        {
            string ConStr = Helper.dbConnection();
            OracleConnection Conn = new OracleConnection(ConStr);
            Conn.Open();
            OracleCommand objCmd = new OracleCommand();
            objCmd.Connection = Conn;
            objCmd.CommandType = CommandType.Text;
            objCmd.CommandText = "SELECT Lookup_Getter.get_sys_param(320) AS MM_PDF_EXCHG_LIMIT FROM DUAL";
            
            OracleDataAdapter da;
            DataSet oDs = new DataSet();

            da = new OracleDataAdapter(objCmd);
            da.Fill(oDs);

            // With no row the limit falls back to "0". Every non-negative difference then counts
            // as at or above the limit, and negative ones are red anyway, so every difference is
            // coloured red.
            if (oDs.Tables[0].Rows.Count != 0)
            {
                Lbl_Exchg_Limit.Text = oDs.Tables[0].Rows[0]["MM_PDF_EXCHG_LIMIT"].ToString();
                Lbl_Limit_Warning.Text = "Exchange Difference Limit : " + Lbl_Exchg_Limit.Text;
            }
            else
            {
                Lbl_Exchg_Limit.Text = "0";
                Lbl_Limit_Warning.Text = "";
            }
            Conn.Close();
        }
        catch (Exception ex)
        {
            ExceptionUtility.LogException(ex);
            lbl_error.Text = ex.Message;
        }
       
    }

    
    /// <summary>
    /// Binds GV_Settlement with the summary for the picked date and builds its footer from the
    /// totals that GV_Settlement_RowDataBound adds up during DataBind. It binds only when
    /// lbl_FSResponse reads exactly "Successful", so Get_MADA_FileInfo or ReProcess must have set
    /// that label first. Otherwise both grids are cleared and a not-loaded message is shown.
    /// </summary>
    private void loadResult(int pageSize, int pageNumber)
    {
        ExceptionUtility.LogEvent_Errors(0, "", "loadResult", "Start");
        try
        {
            string ConStr = Helper.dbConnection();
            OracleConnection Conn = new OracleConnection(ConStr);
            Conn.Open();
            OracleCommand objCmd = new OracleCommand();
            objCmd.Connection = Conn;
            objCmd.CommandType = CommandType.StoredProcedure;
            objCmd.CommandText = "MADA_PDF_Loader_Processor.Get_MM_Settl_Summary";

            objCmd.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;

            objCmd.Parameters.Add("p_date", OracleType.VarChar).Direction = ParameterDirection.Input;

            objCmd.Parameters.Add("p_page_size", OracleType.Number).Direction = ParameterDirection.Input;
            objCmd.Parameters.Add("p_page_num", OracleType.Number).Direction = ParameterDirection.Input;
            objCmd.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;
            objCmd.Parameters.Add("p_Evnt_Code", OracleType.VarChar).Direction = ParameterDirection.Input;

            objCmd.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
            objCmd.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
            objCmd.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;

            objCmd.Parameters.Add("p_output", OracleType.Cursor).Direction = ParameterDirection.Output;
            objCmd.Parameters.Add("p_total_pages", OracleType.Number).Direction = ParameterDirection.Output;

            objCmd.Parameters["p_date"].Value = dtp_filter_sttlDate.date;

            objCmd.Parameters["p_page_size"].Value = pageSize;
            objCmd.Parameters["p_page_num"].Value = pageNumber;
            objCmd.Parameters["p_lang"].Value = "EN";
            objCmd.Parameters["p_current_uid"].Value = Session["uid"].ToString();
            // OracleString.Null sends SQL NULL for the event code rather than an empty string.
            objCmd.Parameters["p_Evnt_Code"].Value = OracleString.Null;

            OracleDataAdapter da = new OracleDataAdapter(objCmd);
            DataSet oDs = new DataSet();

            da.Fill(oDs);

            // Int32.Parse throws if the procedure returns no page count, and the catch below then
            // shows that error.
            Int32 totalPages = Int32.Parse(objCmd.Parameters["p_total_pages"].Value.ToString());

            Conn.Close();
            if (lbl_FSResponse.Text == "Successful")
            {
                if (oDs.Tables[0].Rows.Count > 0)
                {
                    // The totals are reset just before DataBind because row binding adds to them.
                    // netsettlsum and netvatsum are not reset here, but row binding assigns them
                    // rather than adding to them.
                    settlsum = 0; vatsum = 0; settldiff = 0; vatdiff = 0; spsetsum = 0; spsetvatsum = 0;
                    GV_Settlement.DataSource = oDs;
                    GV_Settlement.DataBind();
                    pnl_result.Visible = true;
                    pnlResult_TicketEntry.Visible = true;


                    // The footer is formatted after DataBind, once every row has added to the
                    // totals. RowCreated does not hide footer cells, so the same four hidden
                    // columns are hidden here to keep the footer aligned.
                    GV_Settlement.FooterRow.BackColor = Color.DarkGray;
                    GV_Settlement.FooterRow.ForeColor = Color.Black;
                    GV_Settlement.FooterRow.Cells[0].Visible = false;
                    GV_Settlement.FooterRow.Cells[1].Visible = false;
                    GV_Settlement.FooterRow.Cells[11].Visible = false;
                    GV_Settlement.FooterRow.Cells[12].Visible = false;

                    GV_Settlement.FooterRow.Cells[4].Text = "Total";
                    GV_Settlement.FooterRow.Cells[4].Font.Bold = true;

                    GV_Settlement.FooterRow.Cells[5].HorizontalAlign = HorizontalAlign.Right;
                    GV_Settlement.FooterRow.Cells[5].Text = settlsum.ToString("N2");

                    GV_Settlement.FooterRow.Cells[6].HorizontalAlign = HorizontalAlign.Right;
                    GV_Settlement.FooterRow.Cells[6].Text = netsettlsum.ToString("N2");
                    GV_Settlement.FooterRow.Cells[7].HorizontalAlign = HorizontalAlign.Right;
                    // The footer differences are net minus settled. For example, netsettlsum
                    // 1,000.00 and settlsum 998.50 give "1.50", and the VAT difference in cell 10
                    // is formed the same way.
                    GV_Settlement.FooterRow.Cells[7].Text = (Convert.ToDecimal(Convert.ToDecimal(netsettlsum) - Convert.ToDecimal(settlsum))).ToString("N2");

                    GV_Settlement.FooterRow.Cells[8].HorizontalAlign = HorizontalAlign.Right;
                    GV_Settlement.FooterRow.Cells[8].Text = vatsum.ToString("N2");
                    GV_Settlement.FooterRow.Cells[9].HorizontalAlign = HorizontalAlign.Right;
                    GV_Settlement.FooterRow.Cells[9].Text = netvatsum.ToString("N2");
                    GV_Settlement.FooterRow.Cells[10].HorizontalAlign = HorizontalAlign.Right;
                    GV_Settlement.FooterRow.Cells[10].Text = (Convert.ToDecimal(Convert.ToDecimal(netvatsum) - Convert.ToDecimal(vatsum))).ToString("N2");

                    if (GV_Settlement.FooterRow.Cells[5].Text.Contains("-"))
                    {
                        GV_Settlement.FooterRow.Cells[5].ForeColor = Color.DarkRed;
                    }
                    else
                    {
                        GV_Settlement.FooterRow.Cells[5].ForeColor = Color.DarkGreen;
                    }

                    if (GV_Settlement.FooterRow.Cells[7].Text.Contains("-"))
                    {
                        GV_Settlement.FooterRow.Cells[7].ForeColor = Color.DarkRed;
                    }
                    else
                    {
                        GV_Settlement.FooterRow.Cells[7].ForeColor = Color.DarkGreen;
                    }

                    if (GV_Settlement.FooterRow.Cells[8].Text.Contains("-"))
                    {
                        GV_Settlement.FooterRow.Cells[8].ForeColor = Color.DarkRed;
                    }
                    else
                    {
                        GV_Settlement.FooterRow.Cells[8].ForeColor = Color.DarkGreen;
                    }
                }
                else
                {
                    lbl_error.Text = "No Data Found";
                }
            }
            else
            {
                //Clear Result Tables
                GV_Settlement.DataSource = null;
                GV_Settlement.DataBind();

                GV_TicketEntry.DataSource = null;
                GV_TicketEntry.DataBind();
                pnl_result.Visible = false;
                pnlResult_TicketEntry.Visible = false;

                lbl_error.Text = "PDF File not Loaded";
            }
        }
        catch (Exception ex)
        {
            ExceptionUtility.LogException(ex);
            lbl_error.Text = ex.Message;
        }

        ExceptionUtility.LogEvent_Errors(0, "", "loadResult", "End");
    }

    /// <summary>
    /// Binds GV_TicketEntry for the picked date. When rows exist, it builds the footer from the net
    /// debit and credit totals that Get_TicketEntry_Net_Total fetches. The first row's File_Number
    /// and CS_GL_CODE fill lbl_File_Number and lbl_Status, and the approval buttons later parse
    /// lbl_File_Number.
    /// </summary>
    private void loadMTicketEntry(int pageSize, int pageNumber)
    {
        try
        {
            string ConStr = Helper.dbConnection();
            OracleConnection Conn = new OracleConnection(ConStr);
            Conn.Open();
            OracleCommand objCmd = new OracleCommand();
            objCmd.Connection = Conn;
            objCmd.CommandType = CommandType.StoredProcedure;
            objCmd.CommandText = "MADA_PDF_Loader_Processor.GET_MM_SETTL_ENTRY";

            objCmd.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
            objCmd.Parameters.Add("p_date", OracleType.VarChar).Direction = ParameterDirection.Input;
            objCmd.Parameters.Add("P_FLAG", OracleType.Number).Direction = ParameterDirection.Input;
            objCmd.Parameters.Add("p_page_size", OracleType.Number).Direction = ParameterDirection.Input;
            objCmd.Parameters.Add("p_page_num", OracleType.Number).Direction = ParameterDirection.Input;
            objCmd.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;

            objCmd.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
            objCmd.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
            objCmd.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;

            objCmd.Parameters.Add("p_output", OracleType.Cursor).Direction = ParameterDirection.Output;
            objCmd.Parameters.Add("p_total_pages", OracleType.Number).Direction = ParameterDirection.Output;

            objCmd.Parameters["p_date"].Value = dtp_filter_sttlDate.date;

            // P_FLAG is the current status taken as an integer, which costs another status query.
            // If the status came back as "EXCEPTION" or empty, Convert.ToInt32 throws and the
            // catch below shows that error.
            objCmd.Parameters["P_FLAG"].Value = Convert.ToInt32(Chk_FPStatus(dtp_filter_sttlDate.date));
            objCmd.Parameters["p_page_size"].Value = pageSize;
            objCmd.Parameters["p_page_num"].Value = pageNumber;
            objCmd.Parameters["p_lang"].Value = "EN";
            objCmd.Parameters["p_current_uid"].Value = Session["uid"].ToString();

            OracleDataAdapter da = new OracleDataAdapter(objCmd);
            DataSet oDs = new DataSet();
            da.Fill(oDs);
            
            Int32 totalPages = Int32.Parse(objCmd.Parameters["p_total_pages"].Value.ToString());

            Conn.Close();

            GV_TicketEntry.DataSource = oDs;
            GV_TicketEntry.DataBind();

            // Both session values are emptied on every load that gets this far, whether or not any
            // rows came back.
            Session["File_Number"] = "";
            Session["CS_GL_CODE"] = "";

            // With no rows the grid is still bound empty, but the panel, the footer and the file
            // labels keep their earlier state.
            if (oDs.Tables[0].Rows.Count > 0)
            {
                pnlResult_TicketEntry.Visible = true;


                GV_TicketEntry.FooterRow.BackColor = Color.DarkGray;
                GV_TicketEntry.FooterRow.ForeColor = Color.Black;
                // The footer uses an HTML line break, so each cell shows the amount total above
                // the VAT total.
                GV_TicketEntry.FooterRow.Cells[0].Text = "Total Amount" +
                                                        "</br>Total VAT Amount";

                GV_TicketEntry.FooterRow.Cells[3].HorizontalAlign = HorizontalAlign.Right;

                // Must run before the footer text below, because it fills dbamtsum, cramtsum,
                // vatdbsum and vatcrsum.
                Get_TicketEntry_Net_Total();

                GV_TicketEntry.FooterRow.Cells[3].Text = dbamtsum.ToString("N2") +
                                                         "</br>" + vatdbsum.ToString("N2");

                GV_TicketEntry.FooterRow.Cells[4].HorizontalAlign = HorizontalAlign.Right;
                GV_TicketEntry.FooterRow.Cells[4].Text = cramtsum.ToString("N2") +
                                                         "</br>" + vatcrsum.ToString("N2");

                GV_TicketEntry.FooterRow.Cells[5].Text = "Amount Difference (CR-DB)";                
                // The difference is credit minus debit. For example, cramtsum 498.00 and dbamtsum
                // 500.00 give -2.00, which is shown in dark red.
                decimal Amt_Diff = cramtsum - dbamtsum;
                GV_TicketEntry.FooterRow.Cells[6].Text = Amt_Diff.ToString("N2");

                if (GV_TicketEntry.FooterRow.Cells[6].Text.Contains("-"))
                {
                    GV_TicketEntry.FooterRow.Cells[6].ForeColor = Color.DarkRed;
                }
                else
                {
                    GV_TicketEntry.FooterRow.Cells[6].ForeColor = Color.DarkGreen;
                }

                // Dark red also marks a difference at or above the exchange limit. With a limit of
                // 5, a difference of 5.00 is red even though it is positive; the limit is parsed
                // again from Lbl_Exchg_Limit.
                if (Amt_Diff >= Convert.ToInt32(Lbl_Exchg_Limit.Text))
                {
                    GV_TicketEntry.FooterRow.Cells[6].ForeColor = Color.DarkRed;
                }
                else if (Convert.ToDecimal(GV_TicketEntry.FooterRow.Cells[6].Text) < 0)
                {
                    GV_TicketEntry.FooterRow.Cells[6].ForeColor = Color.DarkRed;
                }

                // RowCreated hides these two columns only in header and data rows, so the footer
                // needs the same treatment here.
                GV_TicketEntry.FooterRow.Cells[7].Visible = false;
                GV_TicketEntry.FooterRow.Cells[8].Visible = false;

                
                lbl_File_Number.Text = oDs.Tables[0].Rows[0]["File_Number"].ToString();
                lbl_Status.Text = oDs.Tables[0].Rows[0]["CS_GL_CODE"].ToString();

            }
        }
        catch (Exception ex)
        {
            ExceptionUtility.LogException(ex);
            lbl_error.Text = ex.Message;
        }
    }
    protected void GV_TicketEntry_RowDataBound(object sender, GridViewRowEventArgs e)
    {
    }

    /// <summary>
    /// Fills the settlement sums first and then the VAT sums. Both reads use lbl_Settl_File_Number
    /// and the picked date.
    /// </summary>
    public void Get_TicketEntry_Net_Total()
    {
        Get_TicketEntry_Net_STotal();

        Get_TicketEntry_Net_VTotal();
    }

    /// <summary>
    /// Calls GET_NET_SETTL_AMT with type "S" and reads at most the first two rows, putting each
    /// amount into dbamtsum or cramtsum according to its Amt_Sign. A second row with the same sign
    /// overwrites the first, and a sign other than DB or CR is skipped. A sum with no matching row
    /// keeps its previous value, which is zero at the start of a request.
    /// </summary>
    private void Get_TicketEntry_Net_STotal()
    {
        string ConStr = Helper.dbConnection();
        OracleConnection Conn = new OracleConnection(ConStr);
        Conn.Open();
        OracleCommand objCmd = new OracleCommand();
        objCmd.Connection = Conn;
        objCmd.CommandType = CommandType.StoredProcedure;
        objCmd.CommandText = "MADA_PDF_Loader_Processor.GET_NET_SETTL_AMT";

        objCmd.Parameters.Add("P_FILE_NUMBER", OracleType.VarChar).Direction = ParameterDirection.Input;
        objCmd.Parameters.Add("P_SETTL_DATE", OracleType.VarChar).Direction = ParameterDirection.Input;
        objCmd.Parameters.Add("P_SETTL_TYPE", OracleType.VarChar).Direction = ParameterDirection.Input;
        objCmd.Parameters.Add("P_OUTPUT", OracleType.Cursor).Direction = ParameterDirection.Output;

        objCmd.Parameters["P_FILE_NUMBER"].Value = lbl_Settl_File_Number.Text;
        objCmd.Parameters["P_SETTL_DATE"].Value = dtp_filter_sttlDate.date;
        objCmd.Parameters["P_SETTL_TYPE"].Value = "S";
        OracleDataAdapter da = new OracleDataAdapter(objCmd);
        DataSet oDs = new DataSet();

        da.Fill(oDs);

        Conn.Close();

        if (oDs.Tables[0].Rows.Count > 0)
        {
            if (oDs.Tables[0].Rows[0]["Amt_Sign"].ToString() == "DB")
            {
                dbamtsum = Convert.ToDecimal(oDs.Tables[0].Rows[0]["Amt"].ToString());
            }
            else if (oDs.Tables[0].Rows[0]["Amt_Sign"].ToString() == "CR")
            {
                cramtsum = Convert.ToDecimal(oDs.Tables[0].Rows[0]["Amt"].ToString());
            }

            if (oDs.Tables[0].Rows.Count > 1)
            {
                if (oDs.Tables[0].Rows[1]["Amt_Sign"].ToString() == "CR")
                {
                    cramtsum = Convert.ToDecimal(oDs.Tables[0].Rows[1]["Amt"].ToString());
                }
                else if (oDs.Tables[0].Rows[1]["Amt_Sign"].ToString() == "DB")
                {
                    dbamtsum = Convert.ToDecimal(oDs.Tables[0].Rows[1]["Amt"].ToString());
                }
            }
            
        }     
    }

    /// <summary>
    /// Reads the same way as Get_TicketEntry_Net_STotal but with type "V", filling vatdbsum and
    /// vatcrsum instead.
    /// </summary>
    private void Get_TicketEntry_Net_VTotal()
    {
        string ConStr = Helper.dbConnection();
        OracleConnection Conn = new OracleConnection(ConStr);
        Conn.Open();
        OracleCommand objCmd = new OracleCommand();
        objCmd.Connection = Conn;
        objCmd.CommandType = CommandType.StoredProcedure;
        objCmd.CommandText = "MADA_PDF_Loader_Processor.GET_NET_SETTL_AMT";

        objCmd.Parameters.Add("P_FILE_NUMBER", OracleType.VarChar).Direction = ParameterDirection.Input;
        objCmd.Parameters.Add("P_SETTL_DATE", OracleType.VarChar).Direction = ParameterDirection.Input;
        objCmd.Parameters.Add("P_SETTL_TYPE", OracleType.VarChar).Direction = ParameterDirection.Input;
        objCmd.Parameters.Add("P_OUTPUT", OracleType.Cursor).Direction = ParameterDirection.Output;


        objCmd.Parameters["P_FILE_NUMBER"].Value = lbl_Settl_File_Number.Text;
        objCmd.Parameters["P_SETTL_DATE"].Value = dtp_filter_sttlDate.date;
        objCmd.Parameters["P_SETTL_TYPE"].Value = "V";
        OracleDataAdapter da = new OracleDataAdapter(objCmd);
        DataSet oDs = new DataSet();

        da.Fill(oDs);

        Conn.Close();

        if (oDs.Tables[0].Rows.Count > 0)
        {
            if (oDs.Tables[0].Rows[0]["Amt_Sign"].ToString() == "DB")
            {
                vatdbsum = Convert.ToDecimal(oDs.Tables[0].Rows[0]["Amt"].ToString());
            }
            else if (oDs.Tables[0].Rows[0]["Amt_Sign"].ToString() == "CR")
            {
                vatcrsum = Convert.ToDecimal(oDs.Tables[0].Rows[0]["Amt"].ToString());
            }

            if (oDs.Tables[0].Rows.Count > 1)
            {
                if (oDs.Tables[0].Rows[1]["Amt_Sign"].ToString() == "CR")
                {
                    vatcrsum = Convert.ToDecimal(oDs.Tables[0].Rows[1]["Amt"].ToString());
                }
                else if (oDs.Tables[0].Rows[1]["Amt_Sign"].ToString() == "DB")
                {
                    vatdbsum = Convert.ToDecimal(oDs.Tables[0].Rows[1]["Amt"].ToString());
                }
            }
        }
    }

    /// <summary>
    /// Handles the delete command on a ticket entry row, using CommandArgument as the row index.
    /// Cells 7 and 8 are hidden by RowCreated but read here, and cell 8 must be integer text.
    /// Deletion is attempted only when the status in cell 9 starts with "cancel" or equals
    /// "entered", ignoring case, and cell 10 is "Y". Each refusal puts its own message into
    /// lbl_error.
    /// </summary>
    protected void GV_TicketEntry_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        if (e.CommandName.Equals("d"))
        {
            int index = int.Parse(e.CommandArgument.ToString());

            string eventCode = GV_TicketEntry.DataKeys[index].Value.ToString();
            string stlflNo = GV_TicketEntry.Rows[index].Cells[7].Text.ToString();
            int id = Convert.ToInt32(GV_TicketEntry.Rows[index].Cells[8].Text);
            string opResp = "";

            string status = GV_TicketEntry.Rows[index].Cells[9].Text.ToString();
            string evntStat = GV_TicketEntry.Rows[index].Cells[10].Text.ToString();

            if (status.ToLower().StartsWith("cancel") || status.ToLower().Equals("entered"))
            {
                if (evntStat.ToUpper().Equals("Y"))
                {
                    // On success the grid is reloaded before the message is set, since
                    // loadMTicketEntry writes lbl_error only when it fails.
                    bool delok = Delete_CS_Entry(stlflNo, id, ref opResp);

                    if (delok)
                    {
                        loadMTicketEntry(500, 1);
                        lbl_error.ForeColor = Color.DarkGreen;
                        lbl_error.Text = "Successfuly deleted Entry";
                    }
                    else
                    {
                        lbl_error.Text = opResp;
                    }
                }
                else
                {
                    lbl_error.Text = "Deletion Failed - Auto Entry cannot be  deleted";
                }
            }
            else
            {
                lbl_error.Text = "Deletion Failed - Entry can be deleted only when status is Entered/Caneled";
            }
        }
    }

    /// <summary>
    /// Sends the settlement date and file number with a status code through
    /// SAMA_SETTL_OPERATIONS.SUBMITFORAPRVL, acting as the session user. A p_res_code of "0" shows
    /// p_res_msg in dark green and returns true. Any other code shows the message in the label's
    /// current colour and returns false. The three button handlers below differ only in the status
    /// code they pass and in what they do afterwards.
    /// </summary>
    private bool Approval_Reject_GenerateGl(string settleDate, int file_number, string status)
    {
        string ConStr = Helper.dbConnection();
        OracleConnection Conn = new OracleConnection(ConStr);
        Conn.Open();
        OracleCommand objCmd = new OracleCommand();
        objCmd.Connection = Conn;
        objCmd.CommandType = CommandType.StoredProcedure;
        objCmd.CommandText = "SAMA_SETTL_OPERATIONS.SUBMITFORAPRVL";

        objCmd.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;

        objCmd.Parameters.Add("p_date", OracleType.VarChar).Direction = ParameterDirection.Input;
        objCmd.Parameters.Add("p_status", OracleType.VarChar).Direction = ParameterDirection.Input;
        objCmd.Parameters.Add("p_file_number", OracleType.Number).Direction = ParameterDirection.Input;

        objCmd.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        objCmd.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        objCmd.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;

        objCmd.Parameters["p_status"].Value = status;
        objCmd.Parameters["p_file_number"].Value = file_number;

        objCmd.Parameters["p_date"].Value = settleDate;
        objCmd.Parameters["p_current_uid"].Value = Session["uid"].ToString();

        OracleDataAdapter da = new OracleDataAdapter(objCmd);

        objCmd.ExecuteNonQuery();
        Conn.Close();

        string status_code = objCmd.Parameters["p_res_code"].Value.ToString();

        if (status_code == "0")
        {
            lbl_error.ForeColor = Color.DarkGreen;
            lbl_error.Text = objCmd.Parameters["p_res_msg"].Value.ToString();
            return true;
        }
        else
        {
            lbl_error.Text = objCmd.Parameters["p_res_msg"].Value.ToString();
            return false;
        }
        
    }

    /// <summary>
    /// lbl_File_Number must hold integer text written by loadMTicketEntry; an empty label makes
    /// Convert.ToInt32 throw FormatException. On success both grids are reloaded, and btn_Reprocess
    /// is hidden; this handler is the only place that hides it.
    /// </summary>
    protected void ButtonSubmitForApproval_Click(object sender, EventArgs e)
    {
        ExceptionUtility.LogEvent_Errors(0, "", "ButtonSubmitForApproval_Click", "Start");

        int file_number = Convert.ToInt32(lbl_File_Number.Text);

        if (Approval_Reject_GenerateGl(dtp_filter_sttlDate.date, file_number, "001"))
        {
            loadMTicketEntry(500, 1);
            loadResult(500, 1);
            btn_Reprocess.Visible = false;
        }
        ExceptionUtility.LogEvent_Errors(0, "", "ButtonSubmitForApproval_Click", "End");
    }

    /// <summary>
    /// Follows the same flow as submitting but passes status "008", and it does not hide
    /// btn_Reprocess.
    /// </summary>
    protected void ButtonRejectForApproval_Click(object sender, EventArgs e)
    {
        ExceptionUtility.LogEvent_Errors(0, "", "ButtonRejectForApproval_Click", "Start");
        int file_number = Convert.ToInt32(lbl_File_Number.Text);

        if (Approval_Reject_GenerateGl(dtp_filter_sttlDate.date, file_number, "008"))
        {
            loadMTicketEntry(500, 1);
            loadResult(500, 1);
        }
        ExceptionUtility.LogEvent_Errors(0, "", "ButtonRejectForApproval_Click", "End");
    }

    /// <summary>
    /// Follows the same flow with status "002", reloading both grids on success.
    /// </summary>
    protected void bttn_ApproveAndCreateGL(object sender, EventArgs e)
    {
        ExceptionUtility.LogEvent_Errors(0, "", "bttn_ApproveAndCreateGL", "Start");

        int file_number = Convert.ToInt32(lbl_File_Number.Text);

        if (Approval_Reject_GenerateGl(dtp_filter_sttlDate.date, file_number, "002"))
        {
            loadMTicketEntry(500, 1);
            loadResult(500, 1);
        }
        ExceptionUtility.LogEvent_Errors(0, "", "bttn_ApproveAndCreateGL", "End");
    }
}
