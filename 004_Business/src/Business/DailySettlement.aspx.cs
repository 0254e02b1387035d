/*
 * Runs the daily settlement screen: for a chosen settlement date it loads amounts from stored
 * procedures and shows them beside computed totals and differences. It also lists settlement
 * entries in a grid, drives their deletion and an approval workflow, and opens reports in a new
 * browser window. A search first calls Get_Sama_Summary, which goes through searchSamaFiles and
 * stores the returned status in ViewState["mode"]. Only a result code of 0 lets btn_search_Click
 * go on to the ticket-entry grid and the TLF totals. Every stored procedure call sends
 * Session["uid"], and most read or receive the date text from dtp_filter_sttlDate. The file number
 * that loadResult writes to lbl_File_Number is what the submit, reject and approve buttons later
 * send back.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web.Profile;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.OracleClient;
using System.Drawing;

public partial class Business_DailySettlement : System.Web.UI.Page
{
    private void setParam(int ID, string newValue)
    {
        // Writes one system parameter through a stored procedure, sending the current user id and
        // the fixed language code "EN". Session["uid"] must be present, since calling ToString on
        // a missing entry throws before the command runs. The result code, type and message are
        // bound as outputs, the text ones with 250-character buffers, and this method returns
        // without reading them.
        string _con = Helper.dbConnection();
        OracleConnection _dbConnection = new OracleConnection(_con);
        _dbConnection.Open();
        OracleCommand dbCommand = new OracleCommand();
        dbCommand.Connection = _dbConnection;
        dbCommand.CommandType = System.Data.CommandType.StoredProcedure;
        dbCommand.CommandText = "SYSTEM_PARAM_EDITOR.edit_parameter";
        dbCommand.Parameters.Add("p_current_uid", OracleType.Number).Direction = System.Data.ParameterDirection.Input;        
        dbCommand.Parameters.Add("p_param_id", OracleType.Number).Direction = System.Data.ParameterDirection.Input;
        dbCommand.Parameters.Add("p_new_value", OracleType.VarChar).Direction = System.Data.ParameterDirection.Input;
        dbCommand.Parameters.Add("p_lang", OracleType.VarChar).Direction = System.Data.ParameterDirection.Input;
        dbCommand.Parameters.Add("p_res_code", OracleType.Number).Direction = System.Data.ParameterDirection.Output;
        dbCommand.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = System.Data.ParameterDirection.Output;
        dbCommand.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = System.Data.ParameterDirection.Output;
        dbCommand.Parameters["p_lang"].Value = "EN";
        dbCommand.Parameters["p_current_uid"].Value = Session["uid"].ToString();
        dbCommand.Parameters["p_param_id"].Value = ID;
        dbCommand.Parameters["p_new_value"].Value = newValue;
        dbCommand.ExecuteNonQuery();
        _dbConnection.Close();
    }

    protected void btnClaimReport_Click(object sender, EventArgs e)
    {
        // The picker's date text is expected as yyMMdd. ParseExact with a null provider uses the
        // current culture and throws FormatException on empty or differently shaped text, so in
        // that case nothing is stored and no window is opened.
        string date = dtp_filter_sttlDate.date;
        string date1;
        DateTime date_;
        date_ = DateTime.ParseExact(date, "yyMMdd", null);
        // The second date is the next calendar day in the same format, so month and year ends roll
        // over; for example, the last day of a month becomes the first day of the next.
        date1 = date_.AddDays(1).ToString("yyMMdd");
        // Both parameters are written synchronously before the report window is requested, so the
        // stored values already hold this pair of dates when the browser later loads the report
        // page.
        setParam(310, date);
        setParam(311, date1);
        // Each query value is URL-encoded; the report id and the two dates reach
        // ../Reports/Default.aspx as rpt, p1 and p2.
        String printReq = "rpt=" + "1004" + "&p1=" + HttpUtility.UrlEncode(date) + "&p2=" + HttpUtility.UrlEncode(date1) ;
        // The whole URL is JavaScript-string-encoded before it is placed between single quotes in
        // window.open, which runs in the browser after the postback and opens or reuses the window
        // named Report. Every report button here uses the same type and key "new window", and
        // ScriptManager registers a given type and key only once per response.
        System.Web.UI.ScriptManager.RegisterClientScriptBlock(this, typeof(string), "new window", "window.open('" + HttpUtility.JavaScriptStringEncode("../Reports/Default.aspx?" + printReq) + "','Report')", true);
    }

    protected void btnGenReport_Click(object sender, EventArgs e)
    {
        // Unlike the claim report, this one takes only the selected date and stores no parameters.
        // The date is passed unparsed, so an empty picker still opens the window, with an empty
        // p1.
        string date1 = dtp_filter_sttlDate.date;
        String printReq = "rpt=" + "1002" + "&p1=" + HttpUtility.UrlEncode(date1) ;
        System.Web.UI.ScriptManager.RegisterClientScriptBlock(this, typeof(string), "new window", "window.open('" + HttpUtility.JavaScriptStringEncode("../Reports/Default.aspx?" + printReq) + "','Report')", true);
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        // The result panel, print button and TLF area start hidden on first load and are shown
        // later only by a successful search. On postbacks their visibility is left to the
        // handlers.
        if (!IsPostBack)
        {
            pnl_result.Visible = false;
            btn_print.Visible = false;
            tlfFilesArea.Visible = false;
        }
        //Cant see the amounts 
        lbl_debitPOS_SamaAmount.Attributes.Add("oncontextmenu", "return false;");
        lbl_creditPOS_SamaAmount.Attributes.Add("oncontextmenu", "return false;");
        lbl_debitATM_SamaAmount.Attributes.Add("oncontextmenu", "return false;");
        lbl_creditATM_SamaAmount.Attributes.Add("oncontextmenu", "return false;");
        // Returning false from these browser handlers cancels the context menu and copy events on
        // the four rendered label elements. It changes nothing on the server side.
        lbl_debitPOS_SamaAmount.Attributes.Add("oncopy", "return false;");
        lbl_creditPOS_SamaAmount.Attributes.Add("oncopy", "return false;");
        lbl_debitATM_SamaAmount.Attributes.Add("oncopy", "return false;");
        lbl_creditATM_SamaAmount.Attributes.Add("oncopy", "return false;");
    }

    private Dictionary<string, double> searchSamaFiles(string settlementDate, ref string errorMsg)
    {
        // Collects the procedure's numeric outputs into a dictionary keyed by the output parameter
        // names. p_res_code is added whenever the method returns. The input-summary, reversal and
        // exception amounts are added only when that code is 0, and the bank, difference, fee and
        // flag values only when the returned status is also "1". Callers therefore check a key's
        // presence before using the mode-dependent values.
        Dictionary<string, double> records = new Dictionary<string, double>();
        int resCode;
        string _con = Helper.dbConnection();
        OracleConnection _dbConnection = new OracleConnection(_con);
        _dbConnection.Open();
        OracleCommand dbCommand = new OracleCommand();
        dbCommand.Connection = _dbConnection;
        dbCommand.CommandType = System.Data.CommandType.StoredProcedure;
        dbCommand.CommandText = "SAMA_SETTL_OPERATIONS.GET_SAMA_SETTL_FILES_AMOUNTS";
        // The inputs are the user id, the language and the date text as given. Every other
        // parameter is an output, including the 250-character result type and message buffers.
        dbCommand.Parameters.Add("p_current_uid", OracleType.Number).Direction = System.Data.ParameterDirection.Input;
        dbCommand.Parameters.Add("p_lang", OracleType.VarChar).Direction = System.Data.ParameterDirection.Input;
        dbCommand.Parameters.Add("p_settl_date", OracleType.VarChar).Direction = System.Data.ParameterDirection.Input;
        dbCommand.Parameters.Add("p_sama_atm_credit", OracleType.Number).Direction = System.Data.ParameterDirection.Output;
        dbCommand.Parameters.Add("p_sama_atm_debit", OracleType.Number).Direction = System.Data.ParameterDirection.Output;
        dbCommand.Parameters.Add("p_sama_pos_credit", OracleType.Number).Direction = System.Data.ParameterDirection.Output;
        dbCommand.Parameters.Add("p_sama_pos_debit", OracleType.Number).Direction = System.Data.ParameterDirection.Output;
        dbCommand.Parameters.Add("p_sama_gcc_atm_credit", OracleType.Number).Direction = System.Data.ParameterDirection.Output;
        dbCommand.Parameters.Add("p_sama_gcc_atm_debit", OracleType.Number).Direction = System.Data.ParameterDirection.Output;
        dbCommand.Parameters.Add("p_sama_gcc_atm_credit_FEES", OracleType.Number).Direction = System.Data.ParameterDirection.Output;
        dbCommand.Parameters.Add("p_sama_gcc_atm_debit_FEES", OracleType.Number).Direction = System.Data.ParameterDirection.Output;
        dbCommand.Parameters.Add("p_atm_credit", OracleType.Number).Direction = System.Data.ParameterDirection.Output;
        dbCommand.Parameters.Add("p_atm_debit", OracleType.Number).Direction = System.Data.ParameterDirection.Output;
        dbCommand.Parameters.Add("p_pos_credit", OracleType.Number).Direction = System.Data.ParameterDirection.Output;
        dbCommand.Parameters.Add("p_pos_debit", OracleType.Number).Direction = System.Data.ParameterDirection.Output;
        dbCommand.Parameters.Add("p_gcc_atm_credit", OracleType.Number).Direction = System.Data.ParameterDirection.Output;
        dbCommand.Parameters.Add("p_gcc_atm_debit", OracleType.Number).Direction = System.Data.ParameterDirection.Output;
        dbCommand.Parameters.Add("p_gcc_atm_credit_FEES", OracleType.Number).Direction = System.Data.ParameterDirection.Output;
        dbCommand.Parameters.Add("p_gcc_atm_debit_FEES", OracleType.Number).Direction = System.Data.ParameterDirection.Output;
        dbCommand.Parameters.Add("p_atm_credit_diff", OracleType.Number).Direction = System.Data.ParameterDirection.Output;
        dbCommand.Parameters.Add("p_atm_debit_diff", OracleType.Number).Direction = System.Data.ParameterDirection.Output;
        dbCommand.Parameters.Add("p_pos_credit_diff", OracleType.Number).Direction = System.Data.ParameterDirection.Output;
        dbCommand.Parameters.Add("p_pos_debit_diff", OracleType.Number).Direction = System.Data.ParameterDirection.Output;
        dbCommand.Parameters.Add("p_gcc_atm_credit_diff", OracleType.Number).Direction = System.Data.ParameterDirection.Output;
        dbCommand.Parameters.Add("p_gcc_atm_debit_diff", OracleType.Number).Direction = System.Data.ParameterDirection.Output;
        dbCommand.Parameters.Add("p_gcc_atm_credit_diff_FEES", OracleType.Number).Direction = System.Data.ParameterDirection.Output;
        dbCommand.Parameters.Add("p_gcc_atm_debit_diff_FEES", OracleType.Number).Direction = System.Data.ParameterDirection.Output;
        dbCommand.Parameters.Add("p_is_span_amounts_updatable", OracleType.Number).Direction = System.Data.ParameterDirection.Output;
        dbCommand.Parameters.Add("p_is_gcc_amounts_updatable", OracleType.Number).Direction = System.Data.ParameterDirection.Output;
        dbCommand.Parameters.Add("p_status", OracleType.Number).Direction = System.Data.ParameterDirection.Output;
        dbCommand.Parameters.Add("p_EXTL_CR_ATM_ACQ_AMT", OracleType.Number).Direction = System.Data.ParameterDirection.Output;
        dbCommand.Parameters.Add("p_EXTL_DR_ATM_ISS_AMT", OracleType.Number).Direction = System.Data.ParameterDirection.Output;
        dbCommand.Parameters.Add("p_EXTL_CR_POS_ACQ_AMT", OracleType.Number).Direction = System.Data.ParameterDirection.Output;
        dbCommand.Parameters.Add("p_EXTL_DR_POS_ISS_AMT", OracleType.Number).Direction = System.Data.ParameterDirection.Output;
        
        dbCommand.Parameters.Add("p_EXCEPTION_CR_ATM_ACQ_AMT", OracleType.Number).Direction = System.Data.ParameterDirection.Output;
        dbCommand.Parameters.Add("p_EXCEPTION_DR_ATM_ISS_AMT", OracleType.Number).Direction = System.Data.ParameterDirection.Output;
        dbCommand.Parameters.Add("p_EXCEPTION_DR_POS_ISS_AMT", OracleType.Number).Direction = System.Data.ParameterDirection.Output;
        dbCommand.Parameters.Add("p_EXCEPTION_CR_POS_ACQ_AMT", OracleType.Number).Direction = System.Data.ParameterDirection.Output;

        dbCommand.Parameters.Add("p_sama_Ecom_credit", OracleType.Number).Direction = System.Data.ParameterDirection.Output;
        dbCommand.Parameters.Add("p_sama_Ecom_debit", OracleType.Number).Direction = System.Data.ParameterDirection.Output;
        dbCommand.Parameters.Add("p_Ecom_credit", OracleType.Number).Direction = System.Data.ParameterDirection.Output;
        dbCommand.Parameters.Add("p_Ecom_debit", OracleType.Number).Direction = System.Data.ParameterDirection.Output;
        dbCommand.Parameters.Add("p_Ecom_credit_diff", OracleType.Number).Direction = System.Data.ParameterDirection.Output;
        dbCommand.Parameters.Add("p_Ecom_debit_diff", OracleType.Number).Direction = System.Data.ParameterDirection.Output;

        dbCommand.Parameters.Add("p_res_code", OracleType.Number).Direction = System.Data.ParameterDirection.Output;
        dbCommand.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = System.Data.ParameterDirection.Output;
        dbCommand.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = System.Data.ParameterDirection.Output;
        dbCommand.Parameters["p_current_uid"].Value = Session["uid"].ToString();
        dbCommand.Parameters["p_lang"].Value = "EN";
        dbCommand.Parameters["p_settl_date"].Value = settlementDate;
        // Fill executes the procedure over the already open connection. No cursor parameter is
        // bound, so what matters here is the output parameter values the call leaves on dbCommand.
        OracleDataAdapter Adapter = new OracleDataAdapter(dbCommand);
        DataSet dataSetItems = new DataSet();
        Adapter.Fill(dataSetItems);
        // Output parameter values stay readable on the command after the connection is closed,
        // which the rest of the method relies on.
        _dbConnection.Close();

        // The status is kept in ViewState so that Get_Sama_Summary, which runs after this call in
        // the same request, can choose between its "0" and "1" display branches.
        this.ViewState["mode"] = dbCommand.Parameters["p_status"].Value.ToString();
        // errorMsg is filled from p_res_msg on every call, whether or not the code signals
        // success; Get_Sama_Summary shows it only on failure.
        errorMsg = dbCommand.Parameters["p_res_msg"].Value.ToString();
        // A result code that is null or non-numeric makes int.Parse throw, so no dictionary is
        // returned in that case.
        resCode = int.Parse(dbCommand.Parameters["p_res_code"].Value.ToString());
        records.Add("p_res_code", resCode);

        // Each amount goes through ToString and Double.Parse, so a null output, which converts to
        // an empty string, throws FormatException. Only the four GCC fee fields in the status "1"
        // branch are first replaced with "0" when empty.
        if (resCode == 0)
        {
            //summary of input
            records.Add("p_sama_atm_credit", Double.Parse(dbCommand.Parameters["p_sama_atm_credit"].Value.ToString()));
            records.Add("p_sama_atm_debit", Double.Parse(dbCommand.Parameters["p_sama_atm_debit"].Value.ToString()));
            records.Add("p_sama_pos_credit", Double.Parse(dbCommand.Parameters["p_sama_pos_credit"].Value.ToString()));
            records.Add("p_sama_pos_debit", Double.Parse(dbCommand.Parameters["p_sama_pos_debit"].Value.ToString()));
            records.Add("p_sama_gcc_atm_credit", Double.Parse(dbCommand.Parameters["p_sama_gcc_atm_credit"].Value.ToString()));
            records.Add("p_sama_gcc_atm_debit", Double.Parse(dbCommand.Parameters["p_sama_gcc_atm_debit"].Value.ToString()));

            records.Add("p_sama_Ecom_credit", Double.Parse(dbCommand.Parameters["p_sama_Ecom_credit"].Value.ToString()));
            records.Add("p_sama_Ecom_debit", Double.Parse(dbCommand.Parameters["p_sama_Ecom_debit"].Value.ToString()));

            records.Add("p_sama_gcc_atm_credit_FEES", Double.Parse(dbCommand.Parameters["p_sama_gcc_atm_credit_FEES"].Value.ToString()));
            records.Add("p_sama_gcc_atm_debit_FEES", Double.Parse(dbCommand.Parameters["p_sama_gcc_atm_debit_FEES"].Value.ToString()));

            records.Add("p_EXTL_DR_POS_ISS_AMT", Double.Parse(dbCommand.Parameters["p_EXTL_DR_POS_ISS_AMT"].Value.ToString()));
            records.Add("p_EXTL_CR_POS_ACQ_AMT", Double.Parse(dbCommand.Parameters["p_EXTL_CR_POS_ACQ_AMT"].Value.ToString()));
            records.Add("p_EXTL_DR_ATM_ISS_AMT", Double.Parse(dbCommand.Parameters["p_EXTL_DR_ATM_ISS_AMT"].Value.ToString()));
            records.Add("p_EXTL_CR_ATM_ACQ_AMT", Double.Parse(dbCommand.Parameters["p_EXTL_CR_ATM_ACQ_AMT"].Value.ToString()));

            records.Add("p_EXCEPTION_DR_POS_ISS_AMT", Double.Parse(dbCommand.Parameters["p_EXCEPTION_DR_POS_ISS_AMT"].Value.ToString()));
            records.Add("p_EXCEPTION_CR_POS_ACQ_AMT", Double.Parse(dbCommand.Parameters["p_EXCEPTION_CR_POS_ACQ_AMT"].Value.ToString()));
            records.Add("p_EXCEPTION_DR_ATM_ISS_AMT", Double.Parse(dbCommand.Parameters["p_EXCEPTION_DR_ATM_ISS_AMT"].Value.ToString()));
            records.Add("p_EXCEPTION_CR_ATM_ACQ_AMT", Double.Parse(dbCommand.Parameters["p_EXCEPTION_CR_ATM_ACQ_AMT"].Value.ToString()));

            // Bank, difference and flag values are read only when the status is "1". With any
            // other status these keys are absent from the dictionary.
            if (this.ViewState["mode"].ToString().Equals("1"))
            {
                // bank amounts, debit and credit
                records.Add("p_atm_credit", Double.Parse(dbCommand.Parameters["p_atm_credit"].Value.ToString()));
                records.Add("p_atm_debit", Double.Parse(dbCommand.Parameters["p_atm_debit"].Value.ToString()));
                records.Add("p_pos_credit", Double.Parse(dbCommand.Parameters["p_pos_credit"].Value.ToString()));
                records.Add("p_pos_debit", Double.Parse(dbCommand.Parameters["p_pos_debit"].Value.ToString()));

                records.Add("p_Ecom_credit", Double.Parse(dbCommand.Parameters["p_Ecom_credit"].Value.ToString()));
                records.Add("p_Ecom_debit", Double.Parse(dbCommand.Parameters["p_Ecom_debit"].Value.ToString()));

                records.Add("p_gcc_atm_credit", Double.Parse(dbCommand.Parameters["p_gcc_atm_credit"].Value.ToString()));
                records.Add("p_gcc_atm_debit", Double.Parse(dbCommand.Parameters["p_gcc_atm_debit"].Value.ToString()));
                // An empty fee value is written back to the parameter as "0" so the Double.Parse
                // below yields 0 instead of throwing. For example, an empty credit fee and a debit
                // fee of 12.5 are stored as 0 and 12.5.
                if(dbCommand.Parameters["p_gcc_atm_credit_FEES"].Value.ToString() == "")
                {
                    dbCommand.Parameters["p_gcc_atm_credit_FEES"].Value = "0";
                }
                if (dbCommand.Parameters["p_gcc_atm_debit_FEES"].Value.ToString() == "")
                {
                    dbCommand.Parameters["p_gcc_atm_debit_FEES"].Value = "0";
                }
                records.Add("p_gcc_atm_credit_FEES", Double.Parse(dbCommand.Parameters["p_gcc_atm_credit_FEES"].Value.ToString()));
                records.Add("p_gcc_atm_debit_FEES", Double.Parse(dbCommand.Parameters["p_gcc_atm_debit_FEES"].Value.ToString()));

                // diff amounts debit and credit
                records.Add("p_atm_credit_diff", Double.Parse(dbCommand.Parameters["p_atm_credit_diff"].Value.ToString()));
                records.Add("p_atm_debit_diff", Double.Parse(dbCommand.Parameters["p_atm_debit_diff"].Value.ToString()));
                records.Add("p_pos_credit_diff", Double.Parse(dbCommand.Parameters["p_pos_credit_diff"].Value.ToString()));
                records.Add("p_pos_debit_diff", Double.Parse(dbCommand.Parameters["p_pos_debit_diff"].Value.ToString()));
                records.Add("p_gcc_atm_credit_diff", Double.Parse(dbCommand.Parameters["p_gcc_atm_credit_diff"].Value.ToString()));
                records.Add("p_gcc_atm_debit_diff", Double.Parse(dbCommand.Parameters["p_gcc_atm_debit_diff"].Value.ToString()));

                records.Add("p_Ecom_credit_diff", Double.Parse(dbCommand.Parameters["p_Ecom_credit_diff"].Value.ToString()));
                records.Add("p_Ecom_debit_diff", Double.Parse(dbCommand.Parameters["p_Ecom_debit_diff"].Value.ToString()));

                // The same empty-to-zero replacement is applied to the two GCC fee differences
                // before they are parsed.
                if (dbCommand.Parameters["p_gcc_atm_credit_diff_FEES"].Value.ToString() == "")
                {
                    dbCommand.Parameters["p_gcc_atm_credit_diff_FEES"].Value = "0";
                }
                if (dbCommand.Parameters["p_gcc_atm_debit_diff_FEES"].Value.ToString() == "")
                {
                    dbCommand.Parameters["p_gcc_atm_debit_diff_FEES"].Value = "0";
                }
                records.Add("p_gcc_atm_credit_diff_FEES", Double.Parse(dbCommand.Parameters["p_gcc_atm_credit_diff_FEES"].Value.ToString()));
                records.Add("p_gcc_atm_debit_diff_FEES", Double.Parse(dbCommand.Parameters["p_gcc_atm_debit_diff_FEES"].Value.ToString()));

                records.Add("p_is_span_amounts_updatable", Double.Parse(dbCommand.Parameters["p_is_span_amounts_updatable"].Value.ToString()));
                records.Add("p_is_gcc_amounts_updatable", Double.Parse(dbCommand.Parameters["p_is_gcc_amounts_updatable"].Value.ToString()));
            }
            
        }
        return records;
    }

    private string getNumber(string amount)
    {
        // Removes commas so that text produced by the N2 format, such as "1,250.00", becomes
        // "1250.00" for Convert.ToDecimal. This matches N2 output only under a culture whose group
        // separator is a comma.
        return amount.Replace(",", "");
    }

    protected double Get_Sama_Summary()
    {
        // Gets amounts for the picker's date through searchSamaFiles, fills the labels, and
        // returns the procedure's result code as a double; btn_search_Click treats exactly 0 as
        // success. The mode checks below read the status that searchSamaFiles stored, so they must
        // stay after that call.
        string settlementDate = dtp_filter_sttlDate.date;
        string errorMsg = "";
        double resCode = -1;
        Dictionary<string, double> projectRecord = searchSamaFiles(settlementDate, ref errorMsg);
        // p_res_code is present whenever searchSamaFiles returns, since it is added before any
        // branching.
        resCode = projectRecord["p_res_code"];
        if (resCode == 0)
        {
            pnl_result.Visible = true;
            //summary of input
            lbl_creditATM_SamaAmount.Text = projectRecord["p_sama_atm_credit"].ToString("N2");
            lbl_debitATM_SamaAmount.Text = projectRecord["p_sama_atm_debit"].ToString("N2");
            lbl_creditPOS_SamaAmount.Text = projectRecord["p_sama_pos_credit"].ToString("N2");
            lbl_debitPOS_SamaAmount.Text = projectRecord["p_sama_pos_debit"].ToString("N2");
            lbl_debitECOM_SamaAmount.Text = projectRecord["p_sama_Ecom_debit"].ToString("N2");
            lbl_creditECOM_SamaAmount.Text = projectRecord["p_sama_Ecom_credit"].ToString("N2");
            
            // Reversal and exception amounts are filled in for every successful result and then
            // blanked again below when the status is "0".
            lbl_debitPos_Rvslamt.Text = projectRecord["p_EXTL_DR_POS_ISS_AMT"].ToString("N2");
            lbl_CreditPos_Rvslamt.Text = projectRecord["p_EXTL_CR_POS_ACQ_AMT"].ToString("N2");
            lbl_debitATM_Rvslamt.Text = projectRecord["p_EXTL_DR_ATM_ISS_AMT"].ToString("N2");
            lbl_creditATM_Rvslamt.Text = projectRecord["p_EXTL_CR_ATM_ACQ_AMT"].ToString("N2");     
            
            lbl_DebitPos_Unmtch.Text = projectRecord["p_EXCEPTION_DR_POS_ISS_AMT"].ToString("N2");
            lbl_CreditPos_Unmtch.Text = projectRecord["p_EXCEPTION_CR_POS_ACQ_AMT"].ToString("N2");
            lbl_DebitATM_Unmtch.Text = projectRecord["p_EXCEPTION_DR_ATM_ISS_AMT"].ToString("N2");
            lbl_CreditATM_Unmtch.Text = projectRecord["p_EXCEPTION_CR_ATM_ACQ_AMT"].ToString("N2");

            // The presence of p_pos_debit stands for the whole status "1" key set, because
            // searchSamaFiles adds all bank keys together. Each difference is the bank value minus
            // the matching sama value, so a bank value of 500 against a sama value of 480 shows
            // 20.00.
            if (projectRecord.ContainsKey("p_pos_debit"))
            {
                lbl_debitPOS_diff.Text = (projectRecord["p_pos_debit"] - projectRecord["p_sama_pos_debit"]).ToString("N2");
                lbl_creditPOS_diff.Text = (projectRecord["p_pos_credit"] - projectRecord["p_sama_pos_credit"]).ToString("N2");
                lbl_debitATM_diff.Text = (projectRecord["p_atm_debit"] - projectRecord["p_sama_atm_debit"]).ToString("N2");
                lbl_creditATM_diff.Text = (projectRecord["p_atm_credit"] - projectRecord["p_sama_atm_credit"]).ToString("N2");

                lbl_debitECOM_diff.Text = (projectRecord["p_Ecom_debit"] - projectRecord["p_sama_Ecom_debit"]).ToString("N2");
                lbl_creditECOM_diff.Text = (projectRecord["p_Ecom_credit"] - projectRecord["p_sama_Ecom_credit"]).ToString("N2");
            }

            // total
            lbl_SpanTotal.Text = (projectRecord["p_sama_atm_credit"] + projectRecord["p_sama_pos_credit"] - projectRecord["p_sama_atm_debit"] - projectRecord["p_sama_pos_debit"] + projectRecord["p_sama_Ecom_credit"] - projectRecord["p_sama_Ecom_debit"]).ToString("N2");

            // Status "0" clears every bank, difference, reversal and unmatched label and disables
            // printing. That leaves the sama amounts and the SPAN total set just above, which is
            // credits minus debits across ATM, POS and e-commerce: ATM credit 100, POS credit 50,
            // ATM debit 30, POS debit 20, e-commerce credit 10 and debit 5 give 105.00. A status
            // other than "0" or "1" takes neither branch, so those labels and the print button
            // keep whatever they held before.
            if (this.ViewState["mode"].ToString().Equals("0"))
            {
                lbl_creditECOM_BankAmount.Text = "";
                lbl_debitECOM_BankAmount.Text = "";
                lbl_creditECOM_diff.Text = "";
                lbl_debitECOM_diff.Text = "";
                lbl_debitPOS_diff.Text = "";
                lbl_creditPOS_diff.Text = "";
                lbl_debitATM_diff.Text = "";
                lbl_creditATM_diff.Text = "";
                
                // bank amounts, debit and credit
                lbl_creditATM_BankAmount.Text = "";
                lbl_debitATM_BankAmount.Text = "";
                lbl_creditPOS_BankAmount.Text = "";
                lbl_debitPOS_BankAmount.Text = "";

                // diff amounts debit and credit
                lbl_creditATM_difference.Text = "";
                lbl_creditPOS_difference.Text = "";
                lbl_creditATM_difference.Text = "";
                lbl_creditPOS_difference.Text = "";
                lbl_debitATM_difference.Text = "";
                lbl_debitPOS_difference.Text = "";

                //total Bank ATM POS Difference
                lbl_BankTotal.Text = "";

                // CR DR credit reversal for POS and ATM
                lbl_debitPos_Rvslamt.Text = "";
                lbl_CreditPos_Rvslamt.Text = "";
                lbl_debitATM_Rvslamt.Text = "";
                lbl_creditATM_Rvslamt.Text = "";

                // Unmatched CR DR
                lbl_DebitPos_Unmtch.Text = "";
                lbl_CreditPos_Unmtch.Text = "";
                lbl_DebitATM_Unmtch.Text = "";
                lbl_CreditATM_Unmtch.Text = "";
                // Printing stays disabled until a search returns status "1".
                btn_print.Enabled = false;
            }
            else if (this.ViewState["mode"].ToString().Equals("1"))
            {
                // Status "1" enables printing and shows the bank amounts. The bank total below
                // uses the same credit-minus-debit formula as the SPAN total, applied to the bank
                // values.
                btn_print.Enabled = true;
                // bank amounts, debit and credit
                lbl_creditATM_BankAmount.Text = projectRecord["p_atm_credit"].ToString("N2");
                lbl_debitATM_BankAmount.Text = projectRecord["p_atm_debit"].ToString("N2");
                lbl_creditPOS_BankAmount.Text = projectRecord["p_pos_credit"].ToString("N2");
                lbl_debitPOS_BankAmount.Text = projectRecord["p_pos_debit"].ToString("N2");

                lbl_creditECOM_BankAmount.Text = projectRecord["p_Ecom_credit"].ToString("N2");
                lbl_debitECOM_BankAmount.Text = projectRecord["p_Ecom_debit"].ToString("N2");

                // diff amounts debit and credit
                lbl_creditATM_difference.Text = projectRecord["p_atm_credit_diff"].ToString("N2");
                lbl_creditPOS_difference.Text = projectRecord["p_pos_credit_diff"].ToString("N2");
                lbl_debitATM_difference.Text = projectRecord["p_atm_debit_diff"].ToString("N2");
                lbl_debitPOS_difference.Text = projectRecord["p_pos_debit_diff"].ToString("N2");

                //total Bank ATM POS Difference
                lbl_BankTotal.Text = (projectRecord["p_atm_credit"] + projectRecord["p_pos_credit"] - projectRecord["p_atm_debit"] - projectRecord["p_pos_debit"] + projectRecord["p_Ecom_credit"] - projectRecord["p_Ecom_debit"]).ToString("N2");
            }
            // Net Difference Span minus Bank
            if (lbl_BankTotal.Text != "")
            {
                // Both totals are read back from their N2 label text, so their commas are stripped
                // first. With a bank total of 1,250.00 and a SPAN total of 1,105.00, the net
                // difference is 145.00. The bank total text is empty after status "0", which sends
                // control to the else branch.
                lbl_NetDiffTotal.Text = (Convert.ToDecimal(getNumber(lbl_BankTotal.Text)) - Convert.ToDecimal(getNumber(lbl_SpanTotal.Text))).ToString("N2");
            }
            else
            {
                lbl_NetDiffTotal.Text = "";
            }
        }
        else
        {
            // On a non-zero code only the error label changes here; btn_search_Click hides the
            // result areas.
            lbl_error.Text = errorMsg;
        }
        return resCode;
    }

    private void Get_TLF_Amounts()
    {
        //For Summary CR and DR TRX amounts as in TLF
        string _con = Helper.dbConnection();
        // Reads the TLF totals for the selected date from a cursor output, which Fill turns into
        // Tables[0], holding rows of re_code and tot_amount. It is called only after
        // Get_Sama_Summary returned 0, and it makes tlfFilesArea visible at the end.
        OracleConnection _dbConnection = new OracleConnection(_con);
        _dbConnection.Open();
        OracleCommand dbCommand = new OracleCommand();
        dbCommand.Connection = _dbConnection;
        dbCommand.CommandType = System.Data.CommandType.StoredProcedure;
        dbCommand.CommandText = "GL_SUMMARY_INQUIRER.TLF_GL_TOTALS";
        dbCommand.Parameters.Add("p_current_uid", OracleType.Number).Direction = System.Data.ParameterDirection.Input;
        dbCommand.Parameters.Add("p_settle_date", OracleType.VarChar).Direction = System.Data.ParameterDirection.Input;
        dbCommand.Parameters.Add("p_res_code", OracleType.Number).Direction = System.Data.ParameterDirection.Output;
        dbCommand.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = System.Data.ParameterDirection.Output;
        dbCommand.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = System.Data.ParameterDirection.Output;
        dbCommand.Parameters.Add("p_output", OracleType.Cursor).Direction = System.Data.ParameterDirection.Output;
        
        dbCommand.Parameters["p_settle_date"].Value = dtp_filter_sttlDate.date;
        dbCommand.Parameters["p_current_uid"].Value = Session["uid"].ToString();
        OracleDataAdapter Adapter = new OracleDataAdapter(dbCommand);
        DataSet dataSetItems = new DataSet();
        Adapter.Fill(dataSetItems);

        _dbConnection.Close();
        decimal atm_credit = 0;
        decimal atm_debit = 0;
        decimal pos_credit = 0;
        decimal pos_debit = 0;
        decimal gcc_atm_credit = 0;
        decimal gcc_atm_debit = 0;
        decimal gcc_atm_credit_fees = 0;
        decimal gcc_atm_debit_fees = 0;
        // The labels are set to "0" first, and every one is overwritten after the loop.
        LabelTLF01.Text = LabelTLF02.Text = LabelTLF03.Text = LabelTLF04.Text = LabelTLF05.Text = LabelTLF06.Text = "0";
        // Each recognised re_code assigns its variable rather than adding to it, so if a code
        // appears twice the later row wins. Codes other than 10, 5, 14, 17, 8, 33, 34 and 35 are
        // ignored, and absent codes leave 0. A DBNull tot_amount makes Convert.ToDecimal throw.
        foreach (System.Data.DataRow row in dataSetItems.Tables[0].Rows)
        {
            if (row["re_code"].ToString() == "10")
            {
                atm_credit = Convert.ToDecimal(row["tot_amount"]);
            }
            else if (row["re_code"].ToString() == "5")
            {
                atm_debit = Convert.ToDecimal(row["tot_amount"]);
            }
            else if (row["re_code"].ToString() == "14")
            {
                pos_credit = Convert.ToDecimal(row["tot_amount"]);
            }
            else if (row["re_code"].ToString() == "17")
            {
                pos_debit = Convert.ToDecimal(row["tot_amount"]);
            }
            else if (row["re_code"].ToString() == "8")
            {
                gcc_atm_credit = Convert.ToDecimal(row["tot_amount"]);
            }
            else if (row["re_code"].ToString() == "33")
            {
                gcc_atm_credit_fees = Convert.ToDecimal(row["tot_amount"]);
            }
            else if (row["re_code"].ToString() == "34")
            {
                gcc_atm_debit_fees = Convert.ToDecimal(row["tot_amount"]);
            }
            else if (row["re_code"].ToString() == "35")
            {
                gcc_atm_debit = Convert.ToDecimal(row["tot_amount"]);
            }
        }
        LabelTLF01.Text = atm_credit.ToString("N2");
        LabelTLF02.Text = atm_debit.ToString("N2");
        // Some labels combine two variables: with pos_credit 200 and gcc_atm_credit 40, LabelTLF03
        // shows 240.00.
        LabelTLF03.Text = (pos_credit + gcc_atm_credit).ToString("N2");
        LabelTLF04.Text = (pos_debit + gcc_atm_debit).ToString("N2");
        LabelTLF05.Text = (gcc_atm_debit_fees + gcc_atm_credit_fees).ToString("N2");
        LabelTLF06.Text = (gcc_atm_debit + gcc_atm_credit_fees).ToString("N2");
        // The TLF total adds the ATM and POS credits, subtracts their debits, then adds
        // gcc_atm_debit_fees and subtracts gcc_atm_debit. For example, 100 + 200 - 30 - 50 + 5 -
        // 20 = 205.00.
        LabelTLFTotal.Text = (atm_credit + pos_credit - atm_debit - pos_debit + gcc_atm_debit_fees - gcc_atm_debit).ToString("N2");
        tlfFilesArea.Visible = true;
    }

    protected void btn_search_Click(object sender, EventArgs e)
    {
        // The error label is cleared before each search so that only this search's message can
        // show.
        lbl_error.Text = "";
        // The ticket-entry grid and TLF totals are loaded only after a zero result code. Any other
        // code hides all three result areas, including ones shown by an earlier search.
        if(Get_Sama_Summary()==0)
        {
            Get_SPAN_Ticket_Entry();
            Get_TLF_Amounts();
        }
        else
        {
            pnl_result.Visible = false;
            pnlResult_TicketEntry.Visible = false;
            tlfFilesArea.Visible = false;
        }
    }

    private void Get_SPAN_Ticket_Entry()
    {
        pnlResult_TicketEntry.Visible = true;
        // Requests the first page of 50 rows; the reloads after delete and approval actions ask
        // for 500 rows instead.
        loadResult(50, 1);
    }

    protected void btn_clear_Click(object sender, EventArgs e)
    {
        // Clearing resets the date text and hides the summary panel; the ticket-entry panel and
        // TLF area keep their current visibility.
        dtp_filter_sttlDate.date = "";
        pnl_result.Visible = false;
        pnl_searchCriteria.Enabled = true;
    }
    
    protected void btn_print_Click(object sender, EventArgs e)
    {
       
        // The print report receives the date and the current user id. This button is enabled only
        // after a search that returned status "1".
        String printReq = "rpt=222" + "&p1=" + HttpUtility.UrlEncode(dtp_filter_sttlDate.date) + "&p2=" + HttpUtility.UrlEncode(Session["uid"].ToString());
        System.Web.UI.ScriptManager.RegisterClientScriptBlock(this, typeof(string), "new window", "window.open('" + HttpUtility.JavaScriptStringEncode("../Reports/Default.aspx?" + printReq) + "','Report')", true);
    }

    // hiding the columns 7 and 8 in header and data rows
    protected void GridView1_RowCreated(object sender, GridViewRowEventArgs e)
    {
        // Cells 7 and 8 are hidden only in header and data rows, so footer and pager rows keep
        // them. A hidden cell is not rendered, but its Text stays readable on the server, and
        // GridView1_RowCommand uses that to get the event code and file number.
        if (e.Row.RowType == DataControlRowType.Header || e.Row.RowType == DataControlRowType.DataRow)
        {
            e.Row.Cells[7].Visible = false;
            e.Row.Cells[8].Visible = false;
        }
    }

    // Delete CS entries
    private Boolean Delete_CS_Entry(string event_code, int File_no, ref string error)
    {
        // Deletes one entry by event code and file number and returns true only when the
        // procedure's result code text is exactly "0". The procedure's message is written to error
        // in every case, so callers can show it on failure.
        string _con = Helper.dbConnection();
        OracleConnection _dbConnection = new OracleConnection(_con);
        _dbConnection.Open();
        OracleCommand dbCommand = new OracleCommand();
        dbCommand.Connection = _dbConnection;
        dbCommand.CommandType = System.Data.CommandType.StoredProcedure;
        dbCommand.CommandText = "VISA_SETTL_INFO_EDITOR.Delete_SettlEntry";
        dbCommand.Parameters.Add("p_current_uid", OracleType.Number).Direction = System.Data.ParameterDirection.Input;
        dbCommand.Parameters.Add("p_File_no", OracleType.Number).Direction = System.Data.ParameterDirection.Input;
        dbCommand.Parameters.Add("p_event_code", OracleType.VarChar).Direction = System.Data.ParameterDirection.Input;
        
        dbCommand.Parameters.Add("p_res_code", OracleType.Number).Direction = System.Data.ParameterDirection.Output;
        dbCommand.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = System.Data.ParameterDirection.Output;
        dbCommand.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = System.Data.ParameterDirection.Output;
        dbCommand.Parameters["p_current_uid"].Value = Session["uid"].ToString();
        dbCommand.Parameters["p_File_no"].Value = Convert.ToDecimal(File_no);
        dbCommand.Parameters["p_event_code"].Value = event_code;
        dbCommand.ExecuteNonQuery();
        _dbConnection.Close();
        string Res_Code = dbCommand.Parameters["p_res_code"].Value.ToString();
        error = dbCommand.Parameters["p_res_msg"].Value.ToString();
        if (Res_Code == "0")
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    private void loadResult(int pageSize, int pageNumber)
    {
        //Loading requests grid
        String _con = Helper.dbConnection();
        // Loads one page of SPAN settlement entries for the selected date through a cursor output
        // into Tables[0], binds the grid, and fills the footer totals, the credit-minus-debit
        // label, the file number and the status. Every call site here passes page number 1 and a
        // page size of 50 or 500.
        OracleConnection _dbConnection = new OracleConnection(_con);
        _dbConnection.Open();
        OracleCommand dbCommand = new OracleCommand();
        dbCommand.Connection = _dbConnection;
        dbCommand.CommandType = System.Data.CommandType.StoredProcedure;
        dbCommand.CommandText = "SAMA_SETTL_OPERATIONS.GET_SPAN_SETTL";
        dbCommand.Parameters.Add("p_current_uid", OracleType.Number).Direction = System.Data.ParameterDirection.Input;
        dbCommand.Parameters.Add("p_date", OracleType.VarChar).Direction = System.Data.ParameterDirection.Input;
        dbCommand.Parameters.Add("p_page_size", OracleType.Number).Direction = System.Data.ParameterDirection.Input;
        dbCommand.Parameters.Add("p_page_num", OracleType.Number).Direction = System.Data.ParameterDirection.Input;
        dbCommand.Parameters.Add("p_lang", OracleType.VarChar).Direction = System.Data.ParameterDirection.Input;

        dbCommand.Parameters.Add("p_res_code", OracleType.Number).Direction = System.Data.ParameterDirection.Output;
        dbCommand.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = System.Data.ParameterDirection.Output;
        dbCommand.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = System.Data.ParameterDirection.Output;
        dbCommand.Parameters.Add("p_output", OracleType.Cursor).Direction = System.Data.ParameterDirection.Output;
        dbCommand.Parameters.Add("p_total_pages", OracleType.Number).Direction = System.Data.ParameterDirection.Output;

        dbCommand.Parameters["p_date"].Value = dtp_filter_sttlDate.date;
        dbCommand.Parameters["p_page_size"].Value = pageSize;
        dbCommand.Parameters["p_page_num"].Value = pageNumber;
        dbCommand.Parameters["p_lang"].Value = "EN";
        dbCommand.Parameters["p_current_uid"].Value = Session["uid"].ToString();
        OracleDataAdapter Adapter = new OracleDataAdapter(dbCommand);
        DataSet dataSetItems = new DataSet();
        Adapter.Fill(dataSetItems);
        // p_total_pages must come back numeric; a null value makes int.Parse throw.
        int totalpages = int.Parse(dbCommand.Parameters["p_total_pages"].Value.ToString());
        _dbConnection.Close();

        //Bind grid to the result
        GridView1.DataSource = dataSetItems;
        GridView1.DataBind();
        //Variables Session use for sumbit for approval and create  event
        Session["File_Number"] = "";
        Session["CS_GL_CODE"] = "";
        lbl_CR_DR_Diff.Text = "";
        // calculate total Debit Credit from table
        if (dataSetItems.Tables[0].Rows.Count > 0)
        {
            // Sums every row returned for this page. With debits of 300 and 200 and a credit of
            // 450, the footer shows 500.00 and 450.00 and the difference label shows -50.00.
            decimal Total_DB = dataSetItems.Tables[0].AsEnumerable().Sum(row => row.Field<decimal>("DbAmt"));
            decimal Total_CR = dataSetItems.Tables[0].AsEnumerable().Sum(row => row.Field<decimal>("CRAmt"));
            GridView1.FooterRow.Cells[2].Text = "Total";
            GridView1.FooterRow.Cells[3].HorizontalAlign = HorizontalAlign.Right;
            GridView1.FooterRow.Cells[3].Text = Total_DB.ToString("N2");
            GridView1.FooterRow.Cells[4].HorizontalAlign = HorizontalAlign.Right;
            GridView1.FooterRow.Cells[4].Text = Total_CR.ToString("N2");
            lbl_CR_DR_Diff.Text = (Total_CR - Total_DB).ToString("N2");
            // File number and status are taken from the first row only, and the approval buttons
            // later parse this file number text.
            lbl_File_Number.Text = dataSetItems.Tables[0].Rows[0]["File_Number"].ToString();
            lbl_Status.Text = dataSetItems.Tables[0].Rows[0]["CS_GL_CODE"].ToString();
        }
    }

    protected void GridView1_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        if (e.CommandName.Equals("d"))
        {
            // CommandArgument is parsed as the row index, which is used for both DataKeys and
            // Rows.
            int i = int.Parse(e.CommandArgument.ToString());
            string MyId = GridView1.DataKeys[i].Value.ToString();
            string event_Code = GridView1.Rows[i].Cells[7].Text.ToString();
            // Cells 7 and 8 are hidden by GridView1_RowCreated but still carry the event code and
            // file number. Convert.ToInt16 throws for text that is not a number or lies outside
            // -32768 to 32767.
            int File_num = Convert.ToInt16(GridView1.Rows[i].Cells[8].Text);  // 8 we hid this columns in the grid
            string error = "";

            String eventCode = GridView1.Rows[i].Cells[9].Text.ToString();
            String Modifylevel = GridView1.Rows[i].Cells[10].Text.ToString();
            // Deletion is allowed only when the status text in cell 9 starts with "cancel" or
            // equals "entered", ignoring case, and cell 10 holds "Y" in either case. Every refusal
            // or failure is reported in Lbl_MannualDif without reloading the grid.
            if (eventCode.ToLower().StartsWith("cancel") ||
                 eventCode.ToLower().Equals("entered"))
            {
                if (Modifylevel.ToUpper().Equals("Y"))
                {
                    Boolean Result = Delete_CS_Entry(event_Code, File_num, ref error);
                    if (Result)
                    {
                        Lbl_MannualDif.Text = "Successfuly deleted Entry";
                        // After a successful delete the grid is reloaded with up to 500 rows, so
                        // the rows, footer totals and difference reflect the removal.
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

    private Boolean Approval_Reject_GenerateGl(string settleDate, int file_number, string status)
    {
        // Sends the selected date, the file number and a status code to one procedure shared by
        // the submit, reject and approve buttons, which differ only in the code they pass ("001",
        // "008", "002"). On result "0" the message is shown in dark green and true is returned so
        // the caller reloads the grid. Otherwise the message is shown, false is returned, and the
        // label's colour is left as it was.
        string _con = Helper.dbConnection();
        OracleConnection _dbConnection = new OracleConnection(_con);
        _dbConnection.Open();
        OracleCommand dbCommand = new OracleCommand();
        dbCommand.Connection = _dbConnection;
        dbCommand.CommandType = System.Data.CommandType.StoredProcedure;
        dbCommand.CommandText = "SAMA_SETTL_OPERATIONS.SUBMITFORAPRVL";
        dbCommand.Parameters.Add("p_current_uid", OracleType.Number).Direction = System.Data.ParameterDirection.Input;
        dbCommand.Parameters.Add("p_date", OracleType.VarChar).Direction = System.Data.ParameterDirection.Input;
        dbCommand.Parameters.Add("p_status", OracleType.VarChar).Direction = System.Data.ParameterDirection.Input;
        dbCommand.Parameters.Add("p_file_number", OracleType.Number).Direction = System.Data.ParameterDirection.Input;

        dbCommand.Parameters.Add("p_res_code", OracleType.Number).Direction = System.Data.ParameterDirection.Output;
        dbCommand.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = System.Data.ParameterDirection.Output;
        dbCommand.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = System.Data.ParameterDirection.Output;

        dbCommand.Parameters["p_status"].Value = status;
        dbCommand.Parameters["p_file_number"].Value = file_number;
        dbCommand.Parameters["p_date"].Value = settleDate;
        dbCommand.Parameters["p_current_uid"].Value = Session["uid"].ToString();
        dbCommand.ExecuteNonQuery();
        _dbConnection.Close();
        string resCode = dbCommand.Parameters["p_res_code"].Value.ToString();
        if(resCode == "0")
        {
            lbl_error.ForeColor = Color.DarkGreen;
            lbl_error.Text = dbCommand.Parameters["p_res_msg"].Value.ToString();
            return true;
        }
        else
        {
            lbl_error.Text = dbCommand.Parameters["p_res_msg"].Value.ToString();
            return false;
        }
    }

    protected void ButtonSubmitForApproval_Click(object sender, EventArgs e)
    {
       // lbl_File_Number must hold digits, as set by a loadResult call that found rows; empty or
       // non-numeric text makes Convert.ToInt32 throw before any database call.
       int File_Number = Convert.ToInt32(lbl_File_Number.Text);
       if (Approval_Reject_GenerateGl(dtp_filter_sttlDate.date, File_Number, "001"))
       {
           loadResult(500, 1);
       }
    }

    protected void ButtonRejectForApproval_Click(object sender, EventArgs e)
    {
        // Follows the same flow as submission but with status "008"; the grid is reloaded only on
        // success.
        int File_Number = Convert.ToInt32(lbl_File_Number.Text);
        if(Approval_Reject_GenerateGl(dtp_filter_sttlDate.date, File_Number, "008"))
        {
            loadResult(500, 1);
        }
    }

    protected void bttn_ApproveAndCreateGL(object sender, EventArgs e)
    {
        //Approval and create GL
        int File_Number = Convert.ToInt32(lbl_File_Number.Text);
        // Uses status "002". Like the other two buttons, it reloads up to 500 rows on success so
        // that the new state is visible.
        if (Approval_Reject_GenerateGl(dtp_filter_sttlDate.date, File_Number, "002"))
        {
            loadResult(500, 1);
        }
    }
}
