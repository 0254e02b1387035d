/*
 * Runs one web page for searching, creating, viewing, editing, closing and deleting ATM records
 * the code calls Jards, along with the captured cards attached to each. Each database call opens a
 * new Oracle connection and runs a stored procedure; all except the card-type lookup are in
 * ATM_JARD_OPERATIONS, pass the session "uid" and "EN", and return a numeric p_res_code that
 * callers mostly compare with 0. The id of the Jard being worked on lives in the jardID control
 * across postbacks. addNewJard and the grid's update command set it, and the save, close, print
 * and captured-card handlers read it. Which denomination boxes can be edited comes first from the
 * ATM's cassette list and is then narrowed by the replenishment currency. Closing requires every
 * still-enabled denomination row to be filled in.
 */
using System;
using System.Collections;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.OracleClient;

public partial class Business_ATM_Jard : System.Web.UI.Page
{
    /// <summary>
    /// On the first request, hides all five panels and fills the card-type drop-down. On later
    /// postbacks the panel visibility and list items are not reset here, so they keep whatever the
    /// previous handler left.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        { 
            pnl_result.Visible = false;
            pnl_jardDetails.Visible = false;
            pnl_capturedCardsGridPnl.Visible = false;
            pnl_addNew.Visible = false;
            pnl_jardDetailsDenos.Visible = false;
            // Runs only on the first request. Calling it on every postback would rebind the list
            // and insert another placeholder item each time.
            loadCardsTypes();
        }
        // Cleared here because ASP.NET runs Page_Load before the click handlers. The label
        // therefore shows only a message set during the current request.
        lbl_error.Text = "";
    }
    /// <summary>
    /// Reads the three filters and resets the page to show only the result grid. Clears the whole
    /// detail form, runs the search, and then shows the add-new panel whatever the search returned.
    /// </summary>
    protected void btn_search_Click(object sender, EventArgs e)
    {
        string atmNumber = txt_atmNumberFilter.Text;
        // Index 0 of the currency filter is treated as "no filter" and sent as an empty string, so
        // the first item in that list has to stay a placeholder rather than a real currency.
        string rplCurrency = ddl_rplCurrency_filter.SelectedIndex != 0 ? ddl_rplCurrency_filter.SelectedValue : "";
        // Removes every dash from the picker's text, so a date written with dashes between its
        // parts reaches the procedure as one run of digits. An empty picker sends an empty string.
        string rplDate = dtp_rplDate.date.Length != 0 ? dtp_rplDate.date.Replace("-", "") : "";
        pnl_result.Visible = true;
        pnl_jardDetails.Visible = false;
        pnl_capturedCardsGridPnl.Visible = false;
        pnl_addNew.Visible = false; 
        pnl_jardDetailsDenos.Visible = false;
        clearAllControls();

        // searchJards binds the grid itself, so this result code is only used to choose a message.
        int res_code= searchJards(atmNumber, rplCurrency, rplDate);
        pnl_addNew.Visible = true;
        // 124 is the only code given a message here. Any other non-zero code leaves lbl_error
        // empty.
        if (res_code == 124) lbl_error.Text = "ERROR: The ATM not defined";

    }

    /// <summary>
    /// Runs SEARCH_JARDS with the three filters, where empty strings mean "not filtered", and fills
    /// a DataSet from the p_output cursor. The output parameters are read only after Fill has run
    /// the procedure. On code 124 the grid is not rebound. Otherwise the first table of the DataSet
    /// becomes its data source.
    /// </summary>
    private int searchJards(string atmNumber, string rplCurrency, string rplDate)
    {
        int res_code;
        string connectionString = Helper.dbConnection();
        OracleConnection con = new OracleConnection(connectionString);
        con.Open();
        OracleCommand cmd = new OracleCommand();
        cmd.Connection = con;
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "ATM_JARD_OPERATIONS.SEARCH_JARDS";
        cmd.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_atm_Number", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_rpl_currency", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_rpl_date", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_output", OracleType.Cursor).Direction = ParameterDirection.Output;

        // Every procedure call here needs Session["uid"] to be set. If it is missing, calling
        // ToString on the null entry throws before the connection is used.
        cmd.Parameters["p_current_uid"].Value = Session["uid"].ToString();
        cmd.Parameters["p_lang"].Value = "EN";
        cmd.Parameters["p_atm_Number"].Value = atmNumber;
        cmd.Parameters["p_rpl_currency"].Value = rplCurrency;
        cmd.Parameters["p_rpl_date"].Value = rplDate;

        OracleDataAdapter ada = new OracleDataAdapter(cmd);
        DataSet ds = new DataSet();
        // Fill is what executes the procedure here. The out parameters, including p_res_code, hold
        // values only after this line.
        ada.Fill(ds);
        con.Close();
        // If the procedure leaves p_res_code null, ToString on DBNull gives an empty string and
        // int.Parse throws a FormatException.
        res_code = int.Parse(cmd.Parameters["p_res_code"].Value.ToString());
        if (res_code != 124)
        {
            grd_jardResult.DataSource = ds;
            grd_jardResult.DataBind();
        }
        return res_code; 
    }

    /// <summary>
    /// Prepares an empty form for a new Jard. It copies the ATM number from the search filter,
    /// shows today as the current replenishment date, unlocks the three basic fields, and looks up
    /// the ATM's previous replenishment date.
    /// </summary>
    protected void btn_addNew_Click(object sender, EventArgs e)
    {
        pnl_addNew.Visible = false;
        pnl_jardDetails.Visible = true;
        btn_addJard.Visible = true;
        btn_cancel_basicDetails.Visible = true;
        txt_atmNumber.Text = txt_atmNumberFilter.Text;
        DateTime dt = DateTime.Now;
        // The format gives a two-digit day, a two-digit month and a four-digit year joined by
        // dashes. This label is for display only; addNewJard does not send it.
        lbl_currentReplDate.Text = String.Format("{0:dd-MM-yyyy}",dt);
        enableJardBasicDetailsControls();
        // getLastRplDate returns the stored date on code 0, "------" on code 9, and an empty
        // string otherwise. btn_addJard_Click later reads the label back and passes it to
        // addNewJard.
        lbl_lastReplDate.Text = getLastRplDate(txt_atmNumber.Text);
        ddl_rplCurrency.SelectedIndex = 0;
        txt_replTime.Text = ""; 
    }
    /// <summary>
    /// Collects the basic fields and calls addNewJard. On success it reveals the denomination
    /// panel, locks the basic fields, and turns off the denomination rows of the other currency. On
    /// failure it shows the procedure's message, clears the form and goes back to the add-new
    /// button.
    /// </summary>
    protected void btn_addJard_Click(object sender, EventArgs e)
    {
        string atmNumber = txt_atmNumber.Text;
        string lastRplDate = lbl_lastReplDate.Text;
        string rplTime = txt_replTime.Text;
        // These three fields become 0 when empty. Any non-numeric or out-of-range text makes
        // int.Parse throw a FormatException or an OverflowException.
        int firstTranNumber = txt_firstTranNo.Text.Length != 0 ? int.Parse(txt_firstTranNo.Text) : 0;
        int lastTranNumber = txt_lastTranNo.Text.Length != 0 ? int.Parse(txt_lastTranNo.Text) : 0;
        int retractAmount = txt_retractAmount.Text.Length != 0 ? int.Parse(txt_retractAmount.Text) : 0;
        string rplCurrency = ddl_rplCurrency.SelectedValue.ToString();
        string errorMsg = "";
        bool res= addNewJard(atmNumber, rplCurrency, lastRplDate, rplTime, firstTranNumber, lastTranNumber, retractAmount, ref errorMsg);
        if (res)
        {
            lbl_error.Text = "New Jard Added Successfully, please fill the other details...";
            pnl_jardDetailsDenos.Visible = true;
            disbleJardBasicDetailsControls();
            // addNewJard has already enabled the rows that match the ATM's cassettes. This narrows
            // them by currency: SAR turns off the 100 USD row, and USD turns off all five SAR
            // rows. Any other currency value leaves both groups as they were.
            if (rplCurrency == "SAR")
            {
                disableUSDControls();
            }
            else if (rplCurrency == "USD")
            {
                disableSARControls();
            }
        }
        else 
        {
            // errorMsg holds the p_res_msg text that addNewJard copied from the procedure.
            lbl_error.Text = errorMsg;
            clearAllControls();
            btn_addNew.Visible = true;
            pnl_jardDetails.Visible = false;
        }
    }
    /// <summary>
    /// Runs ADD_NEW_JARD with the basic details and reads back the new id and the result. On result
    /// "0" it enables the denomination boxes that match the ATM's cassettes and returns true.
    /// Otherwise it returns false, and errorMsg carries the procedure's message in both cases.
    /// </summary>
    private bool addNewJard(string atmNumber, string rplCurrency, string lastRplDate, string rplTime, int firstTranNumber, int lastTranNumber, int retractAmount, ref string errorMsg)
    {
        string connectionString = Helper.dbConnection();
        OracleConnection con = new OracleConnection(connectionString);
        con.Open();
        OracleCommand cmd = new OracleCommand();
        cmd.Connection = con;
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "ATM_JARD_OPERATIONS.ADD_NEW_JARD";
        cmd.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_atm_number", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_last_rpl_date", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_rpl_time", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_first_tran_no", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_last_tran_no", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_retract_amount", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_jard_curreny", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_jard_id", OracleType.Number).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;

        cmd.Parameters["p_current_uid"].Value = Session["uid"].ToString();
        cmd.Parameters["p_lang"].Value = "EN";
        cmd.Parameters["p_atm_number"].Value = atmNumber;
        // Empty text and the "------" marker both go to the procedure as "------". Only a real
        // date is converted by Helper.formatDate_ToDBFormat. For example, when getLastRplDate hit
        // code 9, the label holds "------" and that exact text is sent.
        cmd.Parameters["p_last_rpl_date"].Value = lastRplDate.Length != 0 && lastRplDate!="------" ? Helper.formatDate_ToDBFormat(lastRplDate) : "------";
        cmd.Parameters["p_rpl_time"].Value = Helper.formatTime_toDBFormat(rplTime);
        cmd.Parameters["p_first_tran_no"].Value = firstTranNumber;
        cmd.Parameters["p_last_tran_no"].Value = lastTranNumber;
        cmd.Parameters["p_retract_amount"].Value = retractAmount;
        cmd.Parameters["p_jard_curreny"].Value = rplCurrency;

        // ExecuteNonQuery is enough because this procedure returns no cursor. All its results come
        // back through output parameters.
        cmd.ExecuteNonQuery();
        con.Close();
        // Assigned before the result check, so a failed insert still overwrites the jardID control
        // with whatever p_jard_id came back as. Later save, close, print and card actions all use
        // this value.
        jardID.Value=cmd.Parameters["p_jard_id"].Value.ToString();
        string res_code = cmd.Parameters["p_res_code"].Value.ToString();
        errorMsg = cmd.Parameters["p_res_msg"].Value.ToString();
        // Compares the text of the result code with "0" instead of parsing it, so a null result
        // simply counts as failure here.
        if (res_code == "0")
        {
            // Must run before btn_addJard_Click narrows the rows by currency. That handler only
            // disables rows, so the cassette-based enabling has to come first.
            arrangeAtmCassettes(atmNumber);
            return true; 
        } 
        return false;
    }
    /// <summary>
    /// Runs GET_ATM_CASSETTES_DETAILS and turns its six slot outputs into a list of ATMCassette
    /// objects. A slot becomes an entry only when its value output is non-empty, so the list holds
    /// 0 to 6 items in slot order. Result code 9 returns null instead of a list, and
    /// arrangeAtmCassettes treats that the same as an empty list.
    /// </summary>
    private ArrayList getAtmCassettes(string atmNumber)
    {
        ArrayList ls = new ArrayList();
        int res_code;
        string connectionString = Helper.dbConnection();
        OracleConnection con = new OracleConnection(connectionString);
        con.Open();
        OracleCommand cmd = new OracleCommand();
        cmd.Connection = con;
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "ATM_JARD_OPERATIONS.GET_ATM_CASSETTES_DETAILS";

        cmd.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_atm_Number", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_GID", OracleType.Number).Direction = ParameterDirection.Output;
        // Each currency output is a 3-character buffer, and the face value of each slot comes back
        // as a number.
        cmd.Parameters.Add("p_CASS1_CURR", OracleType.VarChar, 3).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_CASS1_VALUE", OracleType.Number).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_CASS2_CURR", OracleType.VarChar, 3).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_CASS2_VALUE", OracleType.Number).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_CASS3_CURR", OracleType.VarChar, 3).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_CASS3_VALUE", OracleType.Number).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_CASS4_CURR", OracleType.VarChar, 3).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_CASS4_VALUE", OracleType.Number).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_CASS5_CURR", OracleType.VarChar, 3).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_CASS5_VALUE", OracleType.Number).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_CASS6_CURR", OracleType.VarChar, 3).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_CASS6_VALUE", OracleType.Number).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;

        cmd.Parameters["p_current_uid"].Value = Session["uid"].ToString();
        cmd.Parameters["p_lang"].Value = "EN";
        cmd.Parameters["p_atm_Number"].Value = atmNumber;
        OracleDataAdapter ada = new OracleDataAdapter(cmd);
        DataSet ds = new DataSet();
        ada.Fill(ds);
        con.Close();
        res_code = int.Parse(cmd.Parameters["p_res_code"].Value.ToString());
        // Returns before any slot is read, so code 9 never produces a partial list.
        if (res_code == 9) return null;
        ATMCassette obj;
        // A null number output turns into an empty string through ToString, so that slot is
        // skipped. For example, if only slots 1 and 3 have values, the list has two entries: slot
        // 1 first, then slot 3.
        if (cmd.Parameters["p_CASS1_VALUE"].Value.ToString().Length != 0)
        {
            obj=new ATMCassette();
            obj.setValue(int.Parse(cmd.Parameters["p_CASS1_VALUE"].Value.ToString()));
            // Trimmed because arrangeAtmCassettes compares the currency with "SAR" or "USD"
            // exactly, and surrounding spaces would stop the match.
            obj.setCurreny(cmd.Parameters["p_CASS1_CURR"].Value.ToString().Trim());
            ls.Add(obj); 
        }
        if (cmd.Parameters["p_CASS2_VALUE"].Value.ToString().Length != 0) 
        {
            obj = new ATMCassette();
            obj.setValue(int.Parse(cmd.Parameters["p_CASS2_VALUE"].Value.ToString()));
            obj.setCurreny(cmd.Parameters["p_CASS2_CURR"].Value.ToString().Trim());            
            ls.Add(obj);
        }
        if (cmd.Parameters["p_CASS3_VALUE"].Value.ToString().Length != 0)
        {
            obj = new ATMCassette();
            obj.setValue(int.Parse(cmd.Parameters["p_CASS3_VALUE"].Value.ToString()));
            obj.setCurreny(cmd.Parameters["p_CASS3_CURR"].Value.ToString().Trim());
            ls.Add(obj);
        }
        if (cmd.Parameters["p_CASS4_VALUE"].Value.ToString().Length != 0)
        {
            obj = new ATMCassette();
            obj.setValue(int.Parse(cmd.Parameters["p_CASS4_VALUE"].Value.ToString()));
            obj.setCurreny(cmd.Parameters["p_CASS4_CURR"].Value.ToString().Trim());
            ls.Add(obj);
        }
        if (cmd.Parameters["p_CASS5_VALUE"].Value.ToString().Length != 0)
        {
            obj = new ATMCassette();
            obj.setValue(int.Parse(cmd.Parameters["p_CASS5_VALUE"].Value.ToString()));
            obj.setCurreny(cmd.Parameters["p_CASS5_CURR"].Value.ToString().Trim());
            ls.Add(obj);
        }
        if (cmd.Parameters["p_CASS6_VALUE"].Value.ToString().Length != 0)
        {
            obj = new ATMCassette();
            obj.setValue(int.Parse(cmd.Parameters["p_CASS6_VALUE"].Value.ToString()));
            obj.setCurreny(cmd.Parameters["p_CASS6_CURR"].Value.ToString().Trim());
            ls.Add(obj);
        }        
        return ls;
    }
    /// <summary>
    /// Decides which denomination rows can be edited from the ATM's cassettes. With no cassettes,
    /// it enables all 30 boxes. Otherwise it disables and grays every row, then re-enables and
    /// whitens the five boxes of each cassette whose value and currency match a known row. For
    /// example, cassettes of 100 SAR and 500 SAR leave only those ten boxes active. A cassette with
    /// an unlisted pair, such as 50 USD, enables nothing, and a repeated cassette just repeats the
    /// same settings.
    /// </summary>
    private void arrangeAtmCassettes(string atmNumber)
    {
        ArrayList atmCassettes = getAtmCassettes(atmNumber);
        if (atmCassettes == null || atmCassettes.Count == 0)
        {
            // Only the Enabled flags change on this path. Background colours stay as they were, so
            // rows grayed earlier in the page's life stay gray while being editable.
            enableAllCassettes(); 
            return; 
        }
        // The order is needed: everything is locked and grayed first so that the loop below only
        // has to turn rows back on. Skipping these calls would leave rows from an earlier ATM
        // enabled.
        disableAllCassettes();
        makeSARCassettesAsGray();
        makeUSDCassettesAsGray();
        foreach (ATMCassette obj in atmCassettes)
        {
            // Each denomination row has five boxes: dispensed, closing slip, closing physical
            // count, opening EJ and opening physical cash. They are always switched together,
            // which canCloseJard relies on when it checks only the dispensed box.
            if (obj.getValue() == 10 && obj.getCurrency() =="SAR")
            {
                txt_cashDispensed_10SR.Enabled=true;
                txt_closeCashATMSlip_10SR.Enabled = true;
                txt_closePhyCashCount_10SR.Enabled = true;
                txt_opnCashEJ_10SR.Enabled = true;
                txt_opnPhyCash_10SR.Enabled = true;
                txt_cashDispensed_10SR.BackColor = System.Drawing.Color.White;
                txt_closeCashATMSlip_10SR.BackColor = System.Drawing.Color.White;
                txt_closePhyCashCount_10SR.BackColor = System.Drawing.Color.White;
                txt_opnCashEJ_10SR.BackColor = System.Drawing.Color.White;
                txt_opnPhyCash_10SR.BackColor = System.Drawing.Color.White;
                 
            }
            else if (obj.getValue() == 20 && obj.getCurrency() == "SAR")
            {
                txt_cashDispensed_20SR.Enabled = true;
                txt_closeCashATMSlip_20SR.Enabled = true;
                txt_closePhyCashCount_20SR.Enabled = true;
                txt_opnCashEJ_20SR.Enabled = true;
                txt_opnPhyCash_20SR.Enabled = true;
                txt_cashDispensed_20SR.BackColor = System.Drawing.Color.White;
                txt_closeCashATMSlip_20SR.BackColor = System.Drawing.Color.White;
                txt_closePhyCashCount_20SR.BackColor = System.Drawing.Color.White;
                txt_opnCashEJ_20SR.BackColor = System.Drawing.Color.White;
                txt_opnPhyCash_20SR.BackColor = System.Drawing.Color.White; 
            }
            else if (obj.getValue() == 50 && obj.getCurrency() == "SAR")
            {
                txt_cashDispensed_50SR.Enabled = true;
                txt_closeCashATMSlip_50SR.Enabled = true;
                txt_closePhyCashCount_50SR.Enabled = true;
                txt_opnCashEJ_50SR.Enabled = true;
                txt_opnPhyCash_50SR.Enabled = true;
                txt_cashDispensed_50SR.BackColor = System.Drawing.Color.White;
                txt_closeCashATMSlip_50SR.BackColor = System.Drawing.Color.White;
                txt_closePhyCashCount_50SR.BackColor = System.Drawing.Color.White;
                txt_opnCashEJ_50SR.BackColor = System.Drawing.Color.White;
                txt_opnPhyCash_50SR.BackColor = System.Drawing.Color.White; 
            }
            else if (obj.getValue() == 100 && obj.getCurrency() == "SAR")
            {
                txt_cashDispensed_100SR.Enabled = true;
                txt_closeCashATMSlip_100SR.Enabled = true;
                txt_closePhyCashCount_100SR.Enabled = true;
                txt_opnCashEJ_100SR.Enabled = true;
                txt_opnPhyCash_100SR.Enabled = true;
                txt_cashDispensed_100SR.BackColor = System.Drawing.Color.White;
                txt_closeCashATMSlip_100SR.BackColor = System.Drawing.Color.White;
                txt_closePhyCashCount_100SR.BackColor = System.Drawing.Color.White;
                txt_opnCashEJ_100SR.BackColor = System.Drawing.Color.White;
                txt_opnPhyCash_100SR.BackColor = System.Drawing.Color.White; 
            }
            else if (obj.getValue() == 500 && obj.getCurrency() == "SAR")
            {
                txt_cashDispensed_500SR.Enabled = true;
                txt_closeCashATMSlip_500SR.Enabled = true;
                txt_closePhyCashCount_500SR.Enabled = true;
                txt_opnCashEJ_500SR.Enabled = true;
                txt_opnPhyCash_500SR.Enabled = true;
                txt_cashDispensed_500SR.BackColor = System.Drawing.Color.White;
                txt_closeCashATMSlip_500SR.BackColor = System.Drawing.Color.White;
                txt_closePhyCashCount_500SR.BackColor = System.Drawing.Color.White;
                txt_opnCashEJ_500SR.BackColor = System.Drawing.Color.White;
                txt_opnPhyCash_500SR.BackColor = System.Drawing.Color.White; 
            }
            else if (obj.getValue() == 100 && obj.getCurrency() == "USD")
            {
                txt_cashDispensed_100USD.Enabled = true;
                txt_closeCashATMSlip_100USD.Enabled = true;
                txt_closePhyCashCount_100USD.Enabled = true;
                txt_opnCashEJ_100USD.Enabled = true;
                txt_opnPhyCash_100USD.Enabled = true;
                txt_cashDispensed_100USD.BackColor = System.Drawing.Color.White;
                txt_closeCashATMSlip_100USD.BackColor = System.Drawing.Color.White;
                txt_closePhyCashCount_100USD.BackColor = System.Drawing.Color.White;
                txt_opnCashEJ_100USD.BackColor = System.Drawing.Color.White;
                txt_opnPhyCash_100USD.BackColor = System.Drawing.Color.White; 
            }
        }
    }
    /// <summary>
    /// Enables all 30 denomination boxes without changing their colours. It is used when the ATM
    /// has no cassette data at all.
    /// </summary>
    private void enableAllCassettes()
    {
        txt_cashDispensed_10SR.Enabled = true;
        txt_closeCashATMSlip_10SR.Enabled = true;
        txt_closePhyCashCount_10SR.Enabled = true;
        txt_opnCashEJ_10SR.Enabled = true;
        txt_opnPhyCash_10SR.Enabled = true;
        txt_cashDispensed_20SR.Enabled = true;
        txt_closeCashATMSlip_20SR.Enabled = true;
        txt_closePhyCashCount_20SR.Enabled = true;
        txt_opnCashEJ_20SR.Enabled = true;
        txt_opnPhyCash_20SR.Enabled = true;
        txt_cashDispensed_50SR.Enabled = true;
        txt_closeCashATMSlip_50SR.Enabled = true;
        txt_closePhyCashCount_50SR.Enabled = true;
        txt_opnCashEJ_50SR.Enabled = true;
        txt_opnPhyCash_50SR.Enabled = true;
        txt_cashDispensed_100SR.Enabled = true;
        txt_closeCashATMSlip_100SR.Enabled = true;
        txt_closePhyCashCount_100SR.Enabled = true;
        txt_opnCashEJ_100SR.Enabled = true;
        txt_opnPhyCash_100SR.Enabled = true;
        txt_cashDispensed_500SR.Enabled = true;
        txt_closeCashATMSlip_500SR.Enabled = true;
        txt_closePhyCashCount_500SR.Enabled = true;
        txt_opnCashEJ_500SR.Enabled = true;
        txt_opnPhyCash_500SR.Enabled = true;
        txt_cashDispensed_100USD.Enabled = true;
        txt_closeCashATMSlip_100USD.Enabled = true;
        txt_closePhyCashCount_100USD.Enabled = true;
        txt_opnCashEJ_100USD.Enabled = true;
        txt_opnPhyCash_100USD.Enabled = true;
    }
    /// <summary>
    /// Disables all 30 denomination boxes without touching colours or text. The colour change is
    /// done separately by the two gray methods.
    /// </summary>
    private void disableAllCassettes()
    {
        txt_cashDispensed_10SR.Enabled = false;
        txt_closeCashATMSlip_10SR.Enabled = false;
        txt_closePhyCashCount_10SR.Enabled = false;
        txt_opnCashEJ_10SR.Enabled = false;
        txt_opnPhyCash_10SR.Enabled = false;
        txt_cashDispensed_20SR.Enabled = false;
        txt_closeCashATMSlip_20SR.Enabled = false;
        txt_closePhyCashCount_20SR.Enabled = false;
        txt_opnCashEJ_20SR.Enabled = false;
        txt_opnPhyCash_20SR.Enabled = false;
        txt_cashDispensed_50SR.Enabled = false;
        txt_closeCashATMSlip_50SR.Enabled = false;
        txt_closePhyCashCount_50SR.Enabled = false;
        txt_opnCashEJ_50SR.Enabled = false;
        txt_opnPhyCash_50SR.Enabled = false;
        txt_cashDispensed_100SR.Enabled = false;
        txt_closeCashATMSlip_100SR.Enabled = false;
        txt_closePhyCashCount_100SR.Enabled = false;
        txt_opnCashEJ_100SR.Enabled = false;
        txt_opnPhyCash_100SR.Enabled = false;
        txt_cashDispensed_500SR.Enabled = false;
        txt_closeCashATMSlip_500SR.Enabled = false;
        txt_closePhyCashCount_500SR.Enabled = false;
        txt_opnCashEJ_500SR.Enabled = false;
        txt_opnPhyCash_500SR.Enabled = false;
        txt_cashDispensed_100USD.Enabled = false;
        txt_closeCashATMSlip_100USD.Enabled = false;
        txt_closePhyCashCount_100USD.Enabled = false;
        txt_opnCashEJ_100USD.Enabled = false;
        txt_opnPhyCash_100USD.Enabled = false;
    }
    /// <summary>
    /// Disables the 25 SAR boxes (five rows of five) but leaves the USD row alone. Colours do not
    /// change.
    /// </summary>
    private void disableSARControls()
    {
        txt_cashDispensed_10SR.Enabled = false;
        txt_closeCashATMSlip_10SR.Enabled = false;
        txt_closePhyCashCount_10SR.Enabled = false;
        txt_opnCashEJ_10SR.Enabled = false;
        txt_opnPhyCash_10SR.Enabled = false;
        txt_cashDispensed_20SR.Enabled = false;
        txt_closeCashATMSlip_20SR.Enabled = false;
        txt_closePhyCashCount_20SR.Enabled = false;
        txt_opnCashEJ_20SR.Enabled = false;
        txt_opnPhyCash_20SR.Enabled = false;
        txt_cashDispensed_50SR.Enabled = false;
        txt_closeCashATMSlip_50SR.Enabled = false;
        txt_closePhyCashCount_50SR.Enabled = false;
        txt_opnCashEJ_50SR.Enabled = false;
        txt_opnPhyCash_50SR.Enabled = false;
        txt_cashDispensed_100SR.Enabled = false;
        txt_closeCashATMSlip_100SR.Enabled = false;
        txt_closePhyCashCount_100SR.Enabled = false;
        txt_opnCashEJ_100SR.Enabled = false;
        txt_opnPhyCash_100SR.Enabled = false;
        txt_cashDispensed_500SR.Enabled = false;
        txt_closeCashATMSlip_500SR.Enabled = false;
        txt_closePhyCashCount_500SR.Enabled = false;
        txt_opnCashEJ_500SR.Enabled = false;
        txt_opnPhyCash_500SR.Enabled = false;
    }
    /// <summary>
    /// Disables only the five 100 USD boxes. Colours do not change.
    /// </summary>
    private void disableUSDControls()
    {
        txt_cashDispensed_100USD.Enabled = false;
        txt_closeCashATMSlip_100USD.Enabled = false;
        txt_closePhyCashCount_100USD.Enabled = false;
        txt_opnCashEJ_100USD.Enabled = false;
        txt_opnPhyCash_100USD.Enabled = false;
    }
    /// <summary>
    /// Runs GET_LAST_RPL_DATE for one ATM. It returns the date text on code 0, the marker "------"
    /// on code 9, and an empty string on any other code. addNewJard handles both the marker and the
    /// empty string by sending "------".
    /// </summary>
    private string getLastRplDate(string atmNumber)
    {
        int res_code;
        string last_rpl_date = "";
        string connectionString = Helper.dbConnection();
        OracleConnection con = new OracleConnection(connectionString);
        con.Open();
        OracleCommand cmd = new OracleCommand();
        cmd.Connection = con;
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "ATM_JARD_OPERATIONS.GET_LAST_RPL_DATE";

        cmd.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_atm_Number", OracleType.VarChar).Direction = ParameterDirection.Input;
        // The date output is a 10-character buffer.
        cmd.Parameters.Add("p_last_rpl_date", OracleType.VarChar, 10).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;

        cmd.Parameters["p_current_uid"].Value =Session["uid"].ToString();
        cmd.Parameters["p_lang"].Value = "EN";
        cmd.Parameters["p_atm_Number"].Value = atmNumber;
        OracleDataAdapter ada = new OracleDataAdapter(cmd);
        DataSet ds = new DataSet();
        ada.Fill(ds);
        con.Close();
        res_code = int.Parse(cmd.Parameters["p_res_code"].Value.ToString());
        if (res_code == 0)
        {
            last_rpl_date = cmd.Parameters["p_last_rpl_date"].Value.ToString();
        }
        else if (res_code == 9)
        {
            last_rpl_date = "------";
        }
        return last_rpl_date;
    }
    /// <summary>
    /// Fills the card-type drop-down from the LOOKUP_GETTER.GET_SERVICES cursor. This call sends no
    /// user id and reads no result code. It then puts a placeholder item at the top.
    /// </summary>
    private void loadCardsTypes()
    {
        string connectionString = Helper.dbConnection();
        OracleConnection con = new OracleConnection(connectionString);
        con.Open();
        OracleCommand cmd = new OracleCommand();
        cmd.Connection = con;
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "LOOKUP_GETTER.GET_SERVICES";
        cmd.Parameters.Add("p_output", OracleType.Cursor).Direction = ParameterDirection.Output;

        OracleDataAdapter ada = new OracleDataAdapter(cmd);
        DataSet ds = new DataSet();

        ada.Fill(ds);
        
        ddl_capturedCard_cardType.DataSource = ds; 
        ddl_capturedCard_cardType.DataBind();
        // Inserting a plain string makes an item whose value is the same text. Because that text
        // is not a number, int.TryParse in btn_addCard_Click fails on it and the user is asked to
        // pick a type.
        ddl_capturedCard_cardType.Items.Insert(0, "------ Types ------");
        con.Close();
    }
    /// <summary>
    /// Runs ADD_CAPTURED_CARD, passing the Jard id as P_AJT together with the card fields. It
    /// returns the raw result code and puts p_res_msg into errorMsg. btn_addCard_Click treats 0 as
    /// success and 128 as a duplicate card.
    /// </summary>
    private int addCapturedCard(int jardID, string cardNumber, int cardType, string issuerBank, string holderName, ref string errorMsg)
    {
        string connectionString = Helper.dbConnection();
        OracleConnection con = new OracleConnection(connectionString);
        con.Open();
        OracleCommand cmd = new OracleCommand();
        cmd.Connection = con;
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "ATM_JARD_OPERATIONS.ADD_CAPTURED_CARD";

        cmd.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("P_AJT", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("P_CARD_NUMBER", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("P_CARD_TYPE", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("P_ISSUER", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("P_CARDHOLDER_NAME", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters["p_current_uid"].Value = Session["uid"].ToString();
        cmd.Parameters["p_lang"].Value = "EN";
        cmd.Parameters["P_AJT"].Value = jardID;
        cmd.Parameters["P_CARD_NUMBER"].Value = cardNumber;
        cmd.Parameters["P_CARD_TYPE"].Value = cardType;
        cmd.Parameters["P_ISSUER"].Value = issuerBank;
        cmd.Parameters["P_CARDHOLDER_NAME"].Value = holderName;
        cmd.ExecuteNonQuery();
        con.Close();
        int res_code = int.Parse(cmd.Parameters["p_res_code"].Value.ToString());
        errorMsg = cmd.Parameters["p_res_msg"].Value.ToString();
        return res_code;
    }
    /// <summary>
    /// Runs GET_CAPTURED_CARDS for one Jard and binds the cursor to grd_capturedCards whatever
    /// result code comes back. The callers in this page ignore the returned code.
    /// </summary>
    private int loadCapturedCards(int jardID)
    {
        int res_code;
        string connectionString = Helper.dbConnection();
        OracleConnection con = new OracleConnection(connectionString);
        con.Open();
        OracleCommand cmd = new OracleCommand();
        cmd.Connection = con;
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "ATM_JARD_OPERATIONS.GET_CAPTURED_CARDS";

        cmd.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_jard_id", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_output", OracleType.Cursor).Direction = ParameterDirection.Output;

        cmd.Parameters["p_current_uid"].Value = Session["uid"].ToString();
        cmd.Parameters["p_lang"].Value = "EN";
        cmd.Parameters["p_jard_id"].Value = jardID;

        OracleDataAdapter ada = new OracleDataAdapter(cmd);
        DataSet ds = new DataSet();
        ada.Fill(ds);
        con.Close();
        res_code = int.Parse(cmd.Parameters["p_res_code"].Value.ToString());
        grd_capturedCards.DataSource = ds; 
        grd_capturedCards.DataBind(); 
        return res_code;
    }
    /// <summary>
    /// Adds one captured card, as long as the number of cards already in the grid is below the
    /// count typed in txt_capturedCardsNo. For example, with 2 declared and 2 rows shown, the add
    /// is refused. If the count box is empty or not numeric, TryParse leaves 0 and every add is
    /// refused. Only result codes 0 and 128 produce feedback.
    /// </summary>
    protected void btn_addCard_Click(object sender, EventArgs e)
    {
        string errorMsg = "";
        int res_code,current_count;
        string capturedCardNumber = txt_capturedCard_cardNo.Text;
        int cardID;
        // This fails on the placeholder item, whose value is its text, and on any other
        // non-numeric value. In that case nothing is sent to the database.
        if (!int.TryParse(ddl_capturedCard_cardType.SelectedValue, out cardID))
        {
            lbl_capturedCardsError.Text = "Please select the card type.";
            return;
        }
        string issuer = txt_capturedCard_issuerBank.Text;
        string holder = txt_capturedCard_holderName.Text;
        current_count = grd_capturedCards.Rows.Count;
        int capturedCardsNo;
        // The return value is not checked. On failure, capturedCardsNo stays 0, which blocks the
        // add below.
        int.TryParse(txt_capturedCardsNo.Text, out capturedCardsNo);
        if (current_count < capturedCardsNo)
        {
            // jardID must already hold an integer, set either by addNewJard or by the grid's
            // update command. int.Parse throws if it is empty.
            res_code = addCapturedCard(int.Parse(jardID.Value), capturedCardNumber, cardID, issuer, holder, ref errorMsg);
            if (res_code == 0)
            {
                pnl_capturedCardsGridPnl.Visible = true;
                // Rebinding the grid here keeps Rows.Count, which the next add and canCloseJard
                // use as the card count, in step with the database.
                loadCapturedCards(int.Parse(jardID.Value));
                clearCapturedCardsControls();
            }
            else if (res_code == 128) lbl_capturedCardsError.Text = "Sorry, the entered Card is duplicated!";
        }
        else { lbl_capturedCardsError.Text = "Sorry, you can't enter more cards!"; }
    }
    /// <summary>
    /// Resets the four single-card entry fields. The declared count in txt_capturedCardsNo is left
    /// unchanged.
    /// </summary>
    private void clearCapturedCardsControls()
    {
        txt_capturedCard_cardNo.Text = "";
        txt_capturedCard_holderName.Text = "";
        txt_capturedCard_issuerBank.Text = "";
        ddl_capturedCard_cardType.SelectedIndex = 0;
    }
    /// <summary>
    /// Handles the buttons on the search grid. The row's Jard id comes from DataKeys, and the
    /// currency and status come from cells 1 and 5, so the grid's column order must keep those
    /// positions. "u" opens the Jard for editing unless it is closed, "v" opens it read-only, and
    /// "d" deletes it and re-runs the search.
    /// </summary>
    protected void grd_jardResult_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        // ASP.NET also raises RowCommand for paging, with a page number or a word such as "Next"
        // as the argument. That argument is not a row index and would break the parsing below.
        if (e.CommandName == "Page") return;
        int index = int.Parse(e.CommandArgument.ToString());
        int jardID = int.Parse(grd_jardResult.DataKeys[index].Value.ToString());
        String currency = grd_jardResult.Rows[index].Cells[1].Text.ToString();
        String jardStatus = grd_jardResult.Rows[index].Cells[5].Text.ToString();
        if (e.CommandName == "u")
        {
            // Compares the cell's rendered text exactly, so the status column must show "Closed"
            // in exactly that form.
            if (jardStatus.Equals("Closed")) {
                lbl_error.Text = "Sorry, you cant update a closed JARD form.";
            }
            else
            {
                btn_addJard.Visible = true;
                btn_close.Visible = true;
                btn_save.Visible = true;
                btn_cancel_basicDetails.Visible = false;
                pnl_jardDetails.Visible = true;
                pnl_jardDetailsDenos.Visible = true;
                pnl_capturedCardsGridPnl.Visible = true;
                // this.jardID is the page control that later handlers read; the local jardID is
                // the id parsed from the row. The control is set before loading so that save,
                // close and card actions act on this Jard.
                this.jardID.Value = jardID.ToString();
                // Clearing first means that if loadJardDetails gets a non-zero code, which makes
                // it skip filling the controls, the form shows empty fields instead of the
                // previous Jard's values.
                clearAllControls();
                loadJardDetails(jardID);
                btn_addJard.Visible = false;
                disbleJardBasicDetailsControls();
                enableCapturedCardsControls();
                // loadJardDetails has already disabled the other currency's rows. This also grays
                // them. The captured-cards entry panel is shown for SAR and hidden for USD.
                if (currency =="SAR")
                {
                    disableUSDControls(); makeUSDCassettesAsGray();
                    pnl_capturedCards.Visible = true;
                }
                else if (currency == "USD")
                {
                    disableSARControls(); makeSARCassettesAsGray();
                    pnl_capturedCards.Visible = false;
                } 
            }
        }
        // Read-only view. Loading runs first because loadJardDetails re-enables rows from the
        // cassette list. disableAllCassettes and the other disable calls then lock everything, and
        // the save, close and add buttons are hidden.
        if (e.CommandName == "v")
        {
            clearAllControls();
            loadJardDetails(jardID);
            pnl_jardDetails.Visible = true;
            pnl_jardDetailsDenos.Visible = true;
            btn_cancel_basicDetails.Visible = false;
            disableAllCassettes();
            disbleJardBasicDetailsControls();
            disableCapturedCardsControls();
            btn_addJard.Visible = false;
            btn_close.Visible = false;
            btn_save.Visible = false;
            if (currency == "SAR")
            {
                 makeUSDCassettesAsGray();
                pnl_capturedCards.Visible = true;
            }
            else if (currency == "USD")
            {
                makeSARCassettesAsGray();
                pnl_capturedCards.Visible = false;
            }
                
        }
        // Deletes the Jard in this row. The result message goes to lbl_capturedCardsError, not
        // lbl_error.
        if (e.CommandName =="d")
        {
           int result= deleteJard(jardID);
           if (result == 0)
           {
               // Re-running the search handler rebinds the grid with the current filter values and
               // resets the panels and form, so the deleted row disappears.
               btn_search_Click(sender, e);
               lbl_capturedCardsError.Text = "The Selected JARD Form Deleted Successfully...";
           }
           else lbl_capturedCardsError.Text = "An Error occured while trying to delete the selected JARD Form...";
        }

    }
    /// <summary>
    /// Locks the three basic fields plus the first and last transaction numbers and the retract
    /// amount.
    /// </summary>
    private void disbleJardDetailsControls()
    {
        txt_atmNumber.Enabled = false; ddl_rplCurrency.Enabled = false; txt_replTime.Enabled = false;
        txt_firstTranNo.Enabled = false; txt_retractAmount.Enabled = false; txt_lastTranNo.Enabled = false;
    }
    /// <summary>
    /// Locks only the ATM number, currency and time fields. The transaction numbers and retract
    /// amount stay editable for later saves.
    /// </summary>
    private void disbleJardBasicDetailsControls()
    {
        txt_atmNumber.Enabled = false; ddl_rplCurrency.Enabled = false; txt_replTime.Enabled = false;
    }
    /// <summary>
    /// Unlocks the three basic fields that disbleJardBasicDetailsControls locks.
    /// </summary>
    private void enableJardBasicDetailsControls()
    {
        txt_atmNumber.Enabled = true; ddl_rplCurrency.Enabled = true; txt_replTime.Enabled = true;
    }
    /// <summary>
    /// Runs GET_JARD_DETAILS and reads every output into a string; a null number turns into an
    /// empty string. Only when the result code is 0 does it copy them into the form. It then
    /// reapplies cassette-based enabling for the returned ATM number, reloads the captured cards,
    /// and disables the other currency's rows. The result code is returned either way, and callers
    /// here ignore it.
    /// </summary>
    private int loadJardDetails(int jardID)
    {
        int res_code;
        string atm_No,last_repl_date, curr_repl_date , open_cash_10,open_cash_20,open_cash_50,open_cash_100,open_cash_500,open_cash_100_usd,open_cash_tot
            , closing_phy_10,closing_phy_20,closing_phy_50,closing_phy_100,closing_phy_500,closing_phy_100_usd,closing_phy_tot
            , cash_desp_ej_10,cash_desp_ej_20,cash_desp_ej_50,cash_desp_ej_100,cash_desp_ej_500,cash_desp_ej_100_usd,cash_desp_ej_tot
            , open_ej_cash_10,open_ej_cash_20,open_ej_cash_50,open_ej_cash_100,open_ej_cash_500 ,open_ej_cash_100_usd ,open_ej_cash_tot
            , closing_ej_10,closing_ej_20,closing_ej_50,closing_ej_100,closing_ej_500,closing_ej_100_usd,closing_ej_tot
            , difference,sequence_frst_txn,sequence_last_txn,no_of_captured_crd,retract_amount,repl_time,repl_curr;

        string connectionString = Helper.dbConnection();
        OracleConnection con = new OracleConnection(connectionString);
        con.Open();
        OracleCommand cmd = new OracleCommand();
        cmd.Connection = con;
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "ATM_JARD_OPERATIONS.GET_JARD_DETAILS";
        cmd.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_jard_id", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_ajt", OracleType.Number).Direction = ParameterDirection.Output;
        // Buffer sizes for the string outputs: 4 characters for the ATM number, 10 for the two
        // dates and the time, and 3 for the currency.
        cmd.Parameters.Add("p_atm_no", OracleType.VarChar, 4).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_last_repl_date", OracleType.VarChar, 10).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_curr_repl_date", OracleType.VarChar, 10).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_open_cash_10", OracleType.Number).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_open_cash_20", OracleType.Number).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_open_cash_50", OracleType.Number).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_open_cash_100", OracleType.Number).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_open_cash_500", OracleType.Number).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_open_cash_100_usd", OracleType.Number).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_open_cash_tot", OracleType.Number).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_repl_curr", OracleType.VarChar, 3).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_open_ej_cash_10", OracleType.Number).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_open_ej_cash_20", OracleType.Number).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_open_ej_cash_50", OracleType.Number).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_open_ej_cash_100", OracleType.Number).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_open_ej_cash_500", OracleType.Number).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_open_ej_cash_100_usd", OracleType.Number).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_open_ej_cash_tot", OracleType.Number).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_cash_desp_ej_10", OracleType.Number).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_cash_desp_ej_20", OracleType.Number).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_cash_desp_ej_50", OracleType.Number).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_cash_desp_ej_100", OracleType.Number).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_cash_desp_ej_500", OracleType.Number).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_cash_desp_ej_100_usd", OracleType.Number).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_cash_desp_ej_tot", OracleType.Number).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_closing_ej_10", OracleType.Number).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_closing_ej_20", OracleType.Number).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_closing_ej_50", OracleType.Number).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_closing_ej_100", OracleType.Number).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_closing_ej_500", OracleType.Number).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_closing_ej_100_usd", OracleType.Number).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_closing_ej_tot", OracleType.Number).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_closing_phy_10", OracleType.Number).Direction = ParameterDirection.Output;
        // The same spelling of this parameter name is used again where it is read below. Both
        // spots must stay identical, or the read by name will not find the parameter.
        cmd.Parameters.Add("p_clsoing_phy_20", OracleType.Number).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_closing_phy_50", OracleType.Number).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_closing_phy_100", OracleType.Number).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_closing_phy_500", OracleType.Number).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_closing_phy_100_usd", OracleType.Number).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_closing_phy_tot", OracleType.Number).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_difference", OracleType.Number).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_sequence_frst_txn", OracleType.Number).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_sequence_last_txn", OracleType.Number).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_no_of_captured_crd", OracleType.Number).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_retract_amount", OracleType.Number).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_jard_status", OracleType.Number).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_repl_time", OracleType.VarChar, 10).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;

        cmd.Parameters["p_current_uid"].Value = Session["uid"].ToString();
        cmd.Parameters["p_lang"].Value = "EN";
        cmd.Parameters["p_jard_id"].Value = jardID;
        OracleDataAdapter ada = new OracleDataAdapter(cmd);
        DataSet ds = new DataSet();
        ada.Fill(ds);
        con.Close();
        // Every output is read before the result code is checked. On failure these strings are
        // simply not used.
        res_code = int.Parse(cmd.Parameters["p_res_code"].Value.ToString());
        atm_No = cmd.Parameters["p_atm_no"].Value.ToString();
        last_repl_date = cmd.Parameters["p_last_repl_date"].Value.ToString();
        curr_repl_date = cmd.Parameters["p_curr_repl_date"].Value.ToString();
        open_cash_10 = cmd.Parameters["p_open_cash_10"].Value.ToString();
        open_cash_20 = cmd.Parameters["p_open_cash_20"].Value.ToString();
        open_cash_50 = cmd.Parameters["p_open_cash_50"].Value.ToString();
        open_cash_100 = cmd.Parameters["p_open_cash_100"].Value.ToString();
        open_cash_500 = cmd.Parameters["p_open_cash_500"].Value.ToString();
        open_cash_100_usd = cmd.Parameters["p_open_cash_100_usd"].Value.ToString();
        open_cash_tot = cmd.Parameters["p_open_cash_tot"].Value.ToString();
        closing_phy_10 = cmd.Parameters["p_closing_phy_10"].Value.ToString();
        closing_phy_20 = cmd.Parameters["p_clsoing_phy_20"].Value.ToString();
        closing_phy_50 = cmd.Parameters["p_closing_phy_50"].Value.ToString();
        closing_phy_100 = cmd.Parameters["p_closing_phy_100"].Value.ToString();
        closing_phy_500 = cmd.Parameters["p_closing_phy_500"].Value.ToString();
        closing_phy_100_usd = cmd.Parameters["p_closing_phy_100_usd"].Value.ToString();
        closing_phy_tot = cmd.Parameters["p_closing_phy_tot"].Value.ToString();
        cash_desp_ej_10 = cmd.Parameters["p_cash_desp_ej_10"].Value.ToString();
        cash_desp_ej_20 = cmd.Parameters["p_cash_desp_ej_20"].Value.ToString();
        cash_desp_ej_50 = cmd.Parameters["p_cash_desp_ej_50"].Value.ToString();
        cash_desp_ej_100 = cmd.Parameters["p_cash_desp_ej_100"].Value.ToString();
        cash_desp_ej_500 = cmd.Parameters["p_cash_desp_ej_500"].Value.ToString();
        cash_desp_ej_100_usd = cmd.Parameters["p_cash_desp_ej_100_usd"].Value.ToString();
        cash_desp_ej_tot = cmd.Parameters["p_cash_desp_ej_tot"].Value.ToString();
        open_ej_cash_10 =cmd.Parameters["p_open_ej_cash_10"].Value.ToString();
        open_ej_cash_20 =cmd.Parameters["p_open_ej_cash_20"].Value.ToString();
        open_ej_cash_50 =cmd.Parameters["p_open_ej_cash_50"].Value.ToString();
        open_ej_cash_100 =cmd.Parameters["p_open_ej_cash_100"].Value.ToString();
        open_ej_cash_500 =cmd.Parameters["p_open_ej_cash_500"].Value.ToString();
        open_ej_cash_100_usd =cmd.Parameters["p_open_ej_cash_100_usd"].Value.ToString();
        open_ej_cash_tot =cmd.Parameters["p_open_ej_cash_tot"].Value.ToString();
        closing_ej_10 =cmd.Parameters["p_closing_ej_10"].Value.ToString();
        closing_ej_20 =cmd.Parameters["p_closing_ej_20"].Value.ToString();
        closing_ej_50 =cmd.Parameters["p_closing_ej_50"].Value.ToString();
        closing_ej_100 =cmd.Parameters["p_closing_ej_100"].Value.ToString();
        closing_ej_500 =cmd.Parameters["p_closing_ej_500"].Value.ToString();
        closing_ej_100_usd =cmd.Parameters["p_closing_ej_100_usd"].Value.ToString();
        closing_ej_tot = cmd.Parameters["p_closing_ej_tot"].Value.ToString();
        difference = cmd.Parameters["p_difference"].Value.ToString();
        sequence_frst_txn = cmd.Parameters["p_sequence_frst_txn"].Value.ToString();
        sequence_last_txn = cmd.Parameters["p_sequence_last_txn"].Value.ToString();
        no_of_captured_crd = cmd.Parameters["p_no_of_captured_crd"].Value.ToString();
        retract_amount = cmd.Parameters["p_retract_amount"].Value.ToString(); 
        // The status is read and then discarded. The grid handler takes the closed status from the
        // grid cell instead.
        cmd.Parameters["p_jard_status"].Value.ToString();
        repl_time = cmd.Parameters["p_repl_time"].Value.ToString(); 
        repl_curr = cmd.Parameters["p_repl_curr"].Value.ToString(); 
        if (res_code == 0)
        {
            txt_atmNumber.Text = atm_No.ToString();
            lbl_lastReplDate.Text = last_repl_date;
            lbl_currentReplDate.Text = curr_repl_date;
            txt_replTime.Text = repl_time;
            txt_firstTranNo.Text = sequence_frst_txn.ToString();
            txt_lastTranNo.Text = sequence_last_txn.ToString();
            txt_retractAmount.Text = retract_amount.ToString();
            txt_cashDispensed_10SR.Text = cash_desp_ej_10.ToString();
            txt_closeCashATMSlip_10SR.Text = closing_ej_10.ToString();
            txt_closePhyCashCount_10SR.Text = closing_phy_10.ToString();
            txt_opnCashEJ_10SR.Text = open_ej_cash_10.ToString();
            txt_opnPhyCash_10SR.Text = open_cash_10.ToString();
            txt_cashDispensed_20SR.Text = cash_desp_ej_20.ToString();
            txt_closeCashATMSlip_20SR.Text = closing_ej_20.ToString();
            txt_closePhyCashCount_20SR.Text = closing_phy_20.ToString();
            txt_opnCashEJ_20SR.Text = open_ej_cash_20.ToString();
            txt_opnPhyCash_20SR.Text = open_cash_20.ToString();
            txt_cashDispensed_50SR.Text = cash_desp_ej_50.ToString();
            txt_closeCashATMSlip_50SR.Text = closing_ej_50.ToString();
            txt_closePhyCashCount_50SR.Text = closing_phy_50.ToString();
            txt_opnCashEJ_50SR.Text = open_ej_cash_50.ToString();
            txt_opnPhyCash_50SR.Text = open_cash_50.ToString();
            txt_cashDispensed_100SR.Text = cash_desp_ej_100.ToString();
            txt_closeCashATMSlip_100SR.Text = closing_ej_100.ToString();
            txt_closePhyCashCount_100SR.Text = closing_phy_100.ToString();
            txt_opnCashEJ_100SR.Text = open_ej_cash_100.ToString();
            txt_opnPhyCash_100SR.Text = open_cash_100.ToString();
            txt_cashDispensed_500SR.Text = cash_desp_ej_500.ToString();
            txt_closeCashATMSlip_500SR.Text = closing_ej_500.ToString();
            txt_closePhyCashCount_500SR.Text = closing_phy_500.ToString();
            txt_opnCashEJ_500SR.Text = open_ej_cash_500.ToString();
            txt_opnPhyCash_500SR.Text = open_cash_500.ToString();
            txt_cashDispensed_100USD.Text = cash_desp_ej_100_usd.ToString();
            txt_closeCashATMSlip_100USD.Text = closing_ej_100_usd.ToString();
            txt_closePhyCashCount_100USD.Text = closing_phy_100_usd.ToString();
            txt_opnCashEJ_100USD.Text = open_ej_cash_100_usd.ToString();
            txt_opnPhyCash_100USD.Text = open_cash_100_usd.ToString();
            lbl_openEJCashTotal.Text = open_ej_cash_tot.ToString();
            lbl_openPhyCashTotal.Text = open_cash_tot.ToString();
            lbl_dispCashTotal.Text = cash_desp_ej_tot.ToString();
            lbl_closeCashTotal.Text = closing_ej_tot.ToString();
            lbl_closePhyCashTotal.Text = closing_phy_tot.ToString();
            lbl_difference.Text = difference.ToString();
            txt_capturedCardsNo.Text = no_of_captured_crd;
            // Selects the stored currency, which also puts it back into txt_opnPhyCash_TextChanged
            // and btn_addJard-style currency checks on later postbacks.
            ddl_rplCurrency.SelectedValue = repl_curr;
            // Rebuilds the enabled and colour state of the rows from this ATM's cassettes, which
            // overrides whatever state the form had before. The currency-based disabling below
            // then narrows it. The "v" branch of the grid handler disables everything after this.
            arrangeAtmCassettes(atm_No);
            loadCapturedCards(jardID);
            if (repl_curr == "SAR")
            {
                disableUSDControls();
            }
            else if (repl_curr == "USD")
            {
                disableSARControls();
            }

        }
        return res_code;
    }
    /// <summary>
    /// Saves the current form. On success it clears the form and reloads from the database, so the
    /// total and difference labels show the values returned by GET_JARD_DETAILS. Any non-zero code
    /// shows a generic message instead of the procedure's text.
    /// </summary>
    protected void btn_save_Click(object sender, EventArgs e)
    {
        int res_code;
        string errorMsg="";
        res_code = updateJardDetails(ref errorMsg);
        if (res_code == 0)
        {
            lbl_error.Text = "Jard Details Updated Successfully...";
            clearAllControls();
            loadJardDetails(int.Parse(jardID.Value));
        }
        else lbl_error.Text="Sorry, an Error occured !";

    }
    /// <summary>
    /// Runs UPDATE_JARD_Details for the Jard held in the jardID control. It sends the raw text of
    /// all 30 denomination boxes, the transaction numbers, the declared captured-card count and the
    /// retract amount, each as VarChar. Empty or disabled boxes are sent as they stand. It returns
    /// the result code and puts p_res_msg into errorMsg.
    /// </summary>
    private int updateJardDetails(ref string errorMsg)
    {
        int res_code;
        string connectionString = Helper.dbConnection();
        OracleConnection con = new OracleConnection(connectionString);
        con.Open();
        OracleCommand cmd = new OracleCommand();
        cmd.Connection = con;
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "ATM_JARD_OPERATIONS.UPDATE_JARD_Details";

        cmd.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_jard_id", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_open_cash_10", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_open_cash_20", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_open_cash_50", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_open_cash_100", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_open_cash_500", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_open_cash_100_usd", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_open_ej_cash_10", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_open_ej_cash_20", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_open_ej_cash_50", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_open_ej_cash_100", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_open_ej_cash_500", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_open_ej_cash_100_usd", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_cash_desp_ej_10", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_cash_desp_ej_20", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_cash_desp_ej_50", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_cash_desp_ej_100", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_cash_desp_ej_500", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_cash_desp_ej_100_usd", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_closing_ej_10", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_closing_ej_20", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_closing_ej_50", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_closing_ej_100", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_closing_ej_500", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_closing_ej_100_usd", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_closing_phy_10", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_closing_phy_20", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_closing_phy_50", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_closing_phy_100", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_closing_phy_500", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_closing_phy_100_usd", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_sequence_frst_txn", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_sequence_last_txn", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_no_of_captured_crd", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_retract_amount", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;

        cmd.Parameters["p_current_uid"].Value = Session["uid"].ToString();
        cmd.Parameters["p_lang"].Value = "EN";
        // The control's text goes in as it stands, without parsing, into a Number parameter. The
        // provider converts it, so it must be numeric text.
        cmd.Parameters["p_jard_id"].Value = jardID.Value;
        cmd.Parameters["p_open_cash_10"].Value = txt_opnPhyCash_10SR.Text;
        cmd.Parameters["p_open_cash_20"].Value = txt_opnPhyCash_20SR.Text;
        cmd.Parameters["p_open_cash_50"].Value = txt_opnPhyCash_50SR.Text;
        cmd.Parameters["p_open_cash_100"].Value = txt_opnPhyCash_100SR.Text;
        cmd.Parameters["p_open_cash_500"].Value = txt_opnPhyCash_500SR.Text;
        cmd.Parameters["p_open_cash_100_usd"].Value = txt_opnPhyCash_100USD.Text;
        cmd.Parameters["p_open_ej_cash_10"].Value = txt_opnCashEJ_10SR.Text;
        cmd.Parameters["p_open_ej_cash_20"].Value = txt_opnCashEJ_20SR.Text;
        cmd.Parameters["p_open_ej_cash_50"].Value = txt_opnCashEJ_50SR.Text;
        cmd.Parameters["p_open_ej_cash_100"].Value = txt_opnCashEJ_100SR.Text;
        cmd.Parameters["p_open_ej_cash_500"].Value = txt_opnCashEJ_500SR.Text;
        cmd.Parameters["p_open_ej_cash_100_usd"].Value = txt_opnCashEJ_100USD.Text;
        cmd.Parameters["p_cash_desp_ej_10"].Value = txt_cashDispensed_10SR.Text;
        cmd.Parameters["p_cash_desp_ej_20"].Value = txt_cashDispensed_20SR.Text;
        cmd.Parameters["p_cash_desp_ej_50"].Value = txt_cashDispensed_50SR.Text;
        cmd.Parameters["p_cash_desp_ej_100"].Value = txt_cashDispensed_100SR.Text;
        cmd.Parameters["p_cash_desp_ej_500"].Value = txt_cashDispensed_500SR.Text;
        cmd.Parameters["p_cash_desp_ej_100_usd"].Value = txt_cashDispensed_100USD.Text;
        cmd.Parameters["p_closing_ej_10"].Value = txt_closeCashATMSlip_10SR.Text;
        cmd.Parameters["p_closing_ej_20"].Value = txt_closeCashATMSlip_20SR.Text;
        cmd.Parameters["p_closing_ej_50"].Value = txt_closeCashATMSlip_50SR.Text;
        cmd.Parameters["p_closing_ej_100"].Value = txt_closeCashATMSlip_100SR.Text;
        cmd.Parameters["p_closing_ej_500"].Value = txt_closeCashATMSlip_500SR.Text;
        cmd.Parameters["p_closing_ej_100_usd"].Value = txt_closeCashATMSlip_100USD.Text;
        cmd.Parameters["p_closing_phy_10"].Value = txt_closePhyCashCount_10SR.Text;
        cmd.Parameters["p_closing_phy_20"].Value = txt_closePhyCashCount_20SR.Text;
        cmd.Parameters["p_closing_phy_50"].Value = txt_closePhyCashCount_50SR.Text;
        cmd.Parameters["p_closing_phy_100"].Value = txt_closePhyCashCount_100SR.Text;
        cmd.Parameters["p_closing_phy_500"].Value = txt_closePhyCashCount_500SR.Text;
        cmd.Parameters["p_closing_phy_100_usd"].Value = txt_closePhyCashCount_100USD.Text;
        cmd.Parameters["p_sequence_frst_txn"].Value = txt_firstTranNo.Text;
        cmd.Parameters["p_sequence_last_txn"].Value = txt_lastTranNo.Text;
        cmd.Parameters["p_no_of_captured_crd"].Value = txt_capturedCardsNo.Text;
        cmd.Parameters["p_retract_amount"].Value = txt_retractAmount.Text;

        cmd.ExecuteNonQuery();
        con.Close();
        res_code = int.Parse(cmd.Parameters["p_res_code"].Value.ToString());
        errorMsg = cmd.Parameters["p_res_msg"].Value.ToString();
        return res_code;
    }
    /// <summary>
    /// Handles the delete button on the captured-cards grid. The card number is taken from the
    /// grid's DataKeys, so the grid's key field must be the card number. After a successful delete
    /// the grid is rebound, which also lowers the row count used by the add limit and by
    /// canCloseJard.
    /// </summary>
    protected void grd_capturedCards_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        if (e.CommandName == "d")
        {
            string capturedCardNumber;
            int index = int.Parse(e.CommandArgument.ToString());
            capturedCardNumber = grd_capturedCards.DataKeys[index].Value.ToString();
          int result = deleteCapturedCard(int.Parse(jardID.Value), capturedCardNumber);
          if (result == 0)
          {
              loadCapturedCards(int.Parse(jardID.Value.ToString())); 
              lbl_capturedCardsError.Text = "The Selected Card Deleted Successfully...";
          }
          else lbl_capturedCardsError.Text = "An Error occured while trying to delete the selected Card...";
        }
        
    }
    /// <summary>
    /// Runs DELETE_CAPTURED_CARD for the given Jard id and card number and returns the raw result
    /// code, where 0 counts as success for the caller.
    /// </summary>
    private int deleteCapturedCard(int jardID,string cardNumber)
    {
        string connectionString = Helper.dbConnection();
        OracleConnection con = new OracleConnection(connectionString);
        con.Open();
        OracleCommand cmd = new OracleCommand();
        cmd.Connection = con;
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "ATM_JARD_OPERATIONS.DELETE_CAPTURED_CARD";
        cmd.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("P_AJT", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("P_CARD_NUMBER", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters["p_current_uid"].Value = Session["uid"].ToString();
        cmd.Parameters["p_lang"].Value = "EN";
        cmd.Parameters["P_AJT"].Value = jardID;
        cmd.Parameters["P_CARD_NUMBER"].Value = cardNumber;
        cmd.ExecuteNonQuery();
        con.Close();
        int res_code = int.Parse(cmd.Parameters["p_res_code"].Value.ToString());
        return res_code;
    }
    /// <summary>
    /// Recomputes the opening physical cash total when one of those boxes changes. For SAR it
    /// multiplies each count by its face value and adds them up. For example, 3 tens and 2 hundreds
    /// with the other boxes empty give 30 + 200 = 230. For USD and any other selection it writes
    /// fixed text instead of a number.
    /// </summary>
    protected void txt_opnPhyCash_TextChanged(object sender, EventArgs e)
    {
        if (ddl_rplCurrency.SelectedValue == "SAR")
        {
            lbl_openPhyCashTotal.Text = ((parseOrZero(txt_opnPhyCash_10SR.Text)*10)+(parseOrZero(txt_opnPhyCash_20SR.Text)*20)+(parseOrZero(txt_opnPhyCash_50SR.Text)*50)+(parseOrZero(txt_opnPhyCash_100SR.Text)*100)+(parseOrZero(txt_opnPhyCash_500SR.Text)*500)).ToString();
        }
        else if (ddl_rplCurrency.SelectedValue == "USD") lbl_openPhyCashTotal.Text = "USD";
        else lbl_openPhyCashTotal.Text = "ELSE";
    }
    /// <summary>
    /// Turns text into an int, with 0 for empty, non-numeric or out-of-range text. For example, "",
    /// "abc" and "12x" all count as 0 in the total above.
    /// </summary>
    private static int parseOrZero(string text)
    {
        int value;
        return int.TryParse(text, out value) ? value : 0;
    }
    /// <summary>
    /// Empties all 30 denomination boxes and five total labels. It leaves lbl_difference alone, and
    /// it does not change Enabled flags or colours.
    /// </summary>
    private void clearDemosControls()
    {
        txt_cashDispensed_10SR.Text = "";
        txt_closeCashATMSlip_10SR.Text = "";
        txt_closePhyCashCount_10SR.Text = "";
        txt_opnCashEJ_10SR.Text = "";
        txt_opnPhyCash_10SR.Text = "";
        txt_cashDispensed_20SR.Text = "";
        txt_closeCashATMSlip_20SR.Text = "";
        txt_closePhyCashCount_20SR.Text = "";
        txt_opnCashEJ_20SR.Text = "";
        txt_opnPhyCash_20SR.Text = "";
        txt_cashDispensed_50SR.Text = "";
        txt_closeCashATMSlip_50SR.Text = "";
        txt_closePhyCashCount_50SR.Text = "";
        txt_opnCashEJ_50SR.Text = "";
        txt_opnPhyCash_50SR.Text = "";
        txt_cashDispensed_100SR.Text = "";
        txt_closeCashATMSlip_100SR.Text = "";
        txt_closePhyCashCount_100SR.Text = "";
        txt_opnCashEJ_100SR.Text = "";
        txt_opnPhyCash_100SR.Text = "";
        txt_cashDispensed_500SR.Text = "";
        txt_closeCashATMSlip_500SR.Text = "";
        txt_closePhyCashCount_500SR.Text = "";
        txt_opnCashEJ_500SR.Text = "";
        txt_opnPhyCash_500SR.Text = "";
        txt_cashDispensed_100USD.Text = "";
        txt_closeCashATMSlip_100USD.Text = "";
        txt_closePhyCashCount_100USD.Text = "";
        txt_opnCashEJ_100USD.Text = "";
        txt_opnPhyCash_100USD.Text = "";
        lbl_dispCashTotal.Text = "";
        lbl_closeCashTotal.Text = "";
        lbl_closePhyCashTotal.Text = "";
        lbl_openEJCashTotal.Text = "";
        lbl_openPhyCashTotal.Text = "";
    }
    /// <summary>
    /// Resets the denomination boxes, the single-card entry fields and the basic details. It does
    /// not clear txt_capturedCardsNo, lbl_difference, the captured-cards grid or any enabled or
    /// colour state.
    /// </summary>
    private void clearAllControls()
    {
        clearDemosControls();
        clearCapturedCardsControls();
        clearBasicDetailsControls();
    }
    /// <summary>
    /// Empties the basic detail fields and sets the currency list back to its first item. The lock
    /// state of those fields is not changed.
    /// </summary>
    private void clearBasicDetailsControls()
    {
        txt_atmNumber.Text = "";
        ddl_rplCurrency.SelectedIndex = 0;
        txt_replTime.Text = "";
        lbl_lastReplDate.Text = "";
        lbl_currentReplDate.Text = "";
        txt_firstTranNo.Text = "";
        txt_lastTranNo.Text = "";
        txt_retractAmount.Text = "";
    }
    /// <summary>
    /// Runs CLOSE_JARD with P_AJT taken from the page's jardID control. It returns the result code
    /// and puts p_res_msg into errorMsg.
    /// </summary>
    private int closeJard(int jardID,ref string errorMsg)
    {
        string connectionString = Helper.dbConnection();
        OracleConnection con = new OracleConnection(connectionString);
        con.Open();
        OracleCommand cmd = new OracleCommand();
        cmd.Connection = con;
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "ATM_JARD_OPERATIONS.CLOSE_JARD";
        cmd.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("P_AJT", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters["p_current_uid"].Value = Session["uid"].ToString();
        cmd.Parameters["p_lang"].Value = "EN";
        cmd.Parameters["P_AJT"].Value = int.Parse(this.jardID.Value);
        cmd.ExecuteNonQuery();
        con.Close();
        int res_code = int.Parse(cmd.Parameters["p_res_code"].Value.ToString());
        errorMsg = cmd.Parameters["p_res_msg"].Value.ToString();
        return res_code;
    }
    /// <summary>
    /// Closes the current Jard only after canCloseJard passes; when it fails, canCloseJard has
    /// already set lbl_error. On success it locks the denomination rows and basic fields and
    /// disables the add-card, save and cancel buttons. On failure it shows the procedure's message.
    /// </summary>
    protected void btn_close_Click(object sender, EventArgs e)
    {
        int res_code;
        string errorMsg = "";
        if (canCloseJard())
        {
           res_code=closeJard(int.Parse(jardID.Value),ref errorMsg);
           if (res_code == 0)
           {
               lbl_error.Text = "Jard Closed Successfully"; disableAllCassettes();
               disbleJardBasicDetailsControls(); btn_addCard.Enabled = false; btn_save.Enabled = false; btn_cancel.Enabled = false;
           }
           else lbl_error.Text = errorMsg;
        }
    }
    /// <summary>
    /// Checks that the Jard is ready to close. Each denomination row whose dispensed box is enabled
    /// must have all five boxes non-empty; the first incomplete row sets a message and returns
    /// false. If a captured-card count was entered, the grid must hold exactly that many rows. The
    /// result is true only if at least one check passed. With no enabled rows and an empty count,
    /// it returns false and leaves no message.
    /// </summary>
    private bool canCloseJard()
    {
        bool canClose = false;
        // The dispensed box stands for the whole row, because every method that enables or
        // disables a row sets all five boxes together.
        if (txt_cashDispensed_10SR.Enabled)
        {
            if (txt_cashDispensed_10SR.Text.Length != 0 && txt_closeCashATMSlip_10SR.Text.Length != 0 &&
                txt_closePhyCashCount_10SR.Text.Length != 0 && txt_opnCashEJ_10SR.Text.Length != 0 &&
                txt_opnPhyCash_10SR.Text.Length != 0) {
                canClose = true;
            }
            else
            {
                canClose = false;
                lbl_error.Text = "You can't close this JARD from, please enter fill the available Cassettes Details for this ATM.";
                return canClose;
            }
        }
        if (txt_cashDispensed_20SR.Enabled)
        {
            if (txt_cashDispensed_20SR.Text.Length != 0 && txt_closeCashATMSlip_20SR.Text.Length != 0 &&
                  txt_closePhyCashCount_20SR.Text.Length != 0 && txt_opnCashEJ_20SR.Text.Length != 0 &&
                  txt_opnPhyCash_20SR.Text.Length != 0) {
                canClose = true;
            }
            else
            {
                canClose = false;
                lbl_error.Text = "You can't close this JARD from, please enter fill the available Cassettes Details for this ATM.";
                return canClose;
            }
        }
        if (txt_cashDispensed_50SR.Enabled)
        {
            if (txt_cashDispensed_50SR.Text.Length != 0 && txt_closeCashATMSlip_50SR.Text.Length != 0 &&
                  txt_closePhyCashCount_50SR.Text.Length != 0 && txt_opnCashEJ_50SR.Text.Length != 0 &&
                  txt_opnPhyCash_50SR.Text.Length != 0) {
                canClose = true;
            }
            else
            {
                canClose = false;
                lbl_error.Text = "You can't close this JARD from, please enter fill the available Cassettes Details for this ATM.";
                return canClose;
            }
        }
        if (txt_cashDispensed_100SR.Enabled)
        {
            if (txt_cashDispensed_100SR.Text.Length != 0 && txt_closeCashATMSlip_100SR.Text.Length != 0 &&
                  txt_closePhyCashCount_100SR.Text.Length != 0 && txt_opnCashEJ_100SR.Text.Length != 0 &&
                  txt_opnPhyCash_100SR.Text.Length != 0) {
                canClose = true;
            }
            else
            {
                canClose = false;
                lbl_error.Text = "You can't close this JARD from, please enter fill the available Cassettes Details for this ATM.";
                return canClose;
            }
        }
        if (txt_cashDispensed_500SR.Enabled)
        {
            if (txt_cashDispensed_500SR.Text.Length != 0 && txt_closeCashATMSlip_500SR.Text.Length != 0 &&
                  txt_closePhyCashCount_500SR.Text.Length != 0 && txt_opnCashEJ_500SR.Text.Length != 0 &&
                  txt_opnPhyCash_500SR.Text.Length != 0) {
                canClose = true;
            }
            else
            {
                canClose = false;
                lbl_error.Text = "You can't close this JARD from, please enter fill the available Cassettes Details for this ATM.";
                return canClose;
            }
        }
        if (txt_cashDispensed_100USD.Enabled)
        {
            if (txt_cashDispensed_100USD.Text.Length != 0 && txt_closeCashATMSlip_100USD.Text.Length != 0 &&
                  txt_closePhyCashCount_100USD.Text.Length != 0 && txt_opnCashEJ_100USD.Text.Length != 0 &&
                  txt_opnPhyCash_100USD.Text.Length != 0) {
                canClose = true;
            }
            else
            {
                canClose = false;
                lbl_error.Text = "You can't close this JARD from, please enter fill the available Cassettes Details for this ATM.";
                return canClose;
            }
        }
        // For example, with 3 declared and 2 cards in the grid, it refuses with a message. A count
        // that is not numeric makes int.Parse throw here.
        if (txt_capturedCardsNo.Text.Length > 0)
        {
            if (grd_capturedCards.Rows.Count == int.Parse(txt_capturedCardsNo.Text))
            {
                canClose = true;
            }
            else
            {
                canClose = false;
                lbl_error.Text = "You can't close this JARD from, please add the currect Captured Cards Number.";
                return canClose;
            }
        }
        return canClose;
    }
    /// <summary>
    /// Locks the declared count and the four single-card entry fields. It is used for the read-only
    /// view.
    /// </summary>
    private void disableCapturedCardsControls()
    {
        txt_capturedCardsNo.Enabled = false;
        txt_capturedCard_cardNo.Enabled = false;
        txt_capturedCard_holderName.Enabled = false;
        txt_capturedCard_issuerBank.Enabled = false;
        ddl_capturedCard_cardType.Enabled = false;
    }
    /// <summary>
    /// Unlocks the declared count and the four single-card entry fields. It is used when a Jard is
    /// opened for editing.
    /// </summary>
    private void enableCapturedCardsControls()
    {
        txt_capturedCardsNo.Enabled = true;
        txt_capturedCard_cardNo.Enabled = true;
        txt_capturedCard_holderName.Enabled = true;
        txt_capturedCard_issuerBank.Enabled = true;
        ddl_capturedCard_cardType.Enabled = true;
    }
    /// <summary>
    /// Leaves the edit view: it clears the form, hides both detail panels and shows the add-new
    /// button again.
    /// </summary>
    protected void btn_cancel_Click(object sender, EventArgs e)
    {
        clearAllControls();
        pnl_jardDetails.Visible = false; pnl_jardDetailsDenos.Visible = false; btn_addNew.Visible = true;
    }
    /// <summary>
    /// Backs out of creating a new Jard before it is saved. Only the basic fields are cleared, and
    /// the add-new panel is shown again.
    /// </summary>
    protected void btn_cancel_basicDetails_Click(object sender, EventArgs e)
    {
        clearBasicDetailsControls();
        pnl_jardDetails.Visible = false; pnl_addNew.Visible = true;
    }
    /// <summary>
    /// Turns the five 100 USD boxes light gray. Enabled state is changed separately.
    /// </summary>
    private void makeUSDCassettesAsGray()
    {
        txt_cashDispensed_100USD.BackColor = System.Drawing.Color.LightGray;
        txt_closeCashATMSlip_100USD.BackColor = System.Drawing.Color.LightGray;
        txt_closePhyCashCount_100USD.BackColor = System.Drawing.Color.LightGray;
        txt_opnCashEJ_100USD.BackColor = System.Drawing.Color.LightGray;
        txt_opnPhyCash_100USD.BackColor = System.Drawing.Color.LightGray;
    }
    /// <summary>
    /// Turns all 25 SAR boxes light gray. Enabled state is changed separately. arrangeAtmCassettes
    /// later whitens only the rows that match the ATM's cassettes.
    /// </summary>
    private void makeSARCassettesAsGray()
    {
        txt_cashDispensed_10SR.BackColor = System.Drawing.Color.LightGray;
        txt_closeCashATMSlip_10SR.BackColor = System.Drawing.Color.LightGray;
        txt_closePhyCashCount_10SR.BackColor = System.Drawing.Color.LightGray;
        txt_opnCashEJ_10SR.BackColor = System.Drawing.Color.LightGray;
        txt_opnPhyCash_10SR.BackColor = System.Drawing.Color.LightGray;
        txt_cashDispensed_20SR.BackColor = System.Drawing.Color.LightGray;
        txt_closeCashATMSlip_20SR.BackColor = System.Drawing.Color.LightGray;
        txt_closePhyCashCount_20SR.BackColor = System.Drawing.Color.LightGray;
        txt_opnCashEJ_20SR.BackColor = System.Drawing.Color.LightGray;
        txt_opnPhyCash_20SR.BackColor = System.Drawing.Color.LightGray;
        txt_cashDispensed_50SR.BackColor = System.Drawing.Color.LightGray;
        txt_closeCashATMSlip_50SR.BackColor = System.Drawing.Color.LightGray;
        txt_closePhyCashCount_50SR.BackColor = System.Drawing.Color.LightGray;
        txt_opnCashEJ_50SR.BackColor = System.Drawing.Color.LightGray;
        txt_opnPhyCash_50SR.BackColor = System.Drawing.Color.LightGray;
        txt_cashDispensed_100SR.BackColor = System.Drawing.Color.LightGray;
        txt_closeCashATMSlip_100SR.BackColor = System.Drawing.Color.LightGray;
        txt_closePhyCashCount_100SR.BackColor = System.Drawing.Color.LightGray;
        txt_opnCashEJ_100SR.BackColor = System.Drawing.Color.LightGray;
        txt_opnPhyCash_100SR.BackColor = System.Drawing.Color.LightGray;
        txt_cashDispensed_500SR.BackColor = System.Drawing.Color.LightGray;
        txt_closeCashATMSlip_500SR.BackColor = System.Drawing.Color.LightGray;
        txt_closePhyCashCount_500SR.BackColor = System.Drawing.Color.LightGray;
        txt_opnCashEJ_500SR.BackColor = System.Drawing.Color.LightGray;
        txt_opnPhyCash_500SR.BackColor = System.Drawing.Color.LightGray;
    }
    /// <summary>
    /// The new page index must be set before searchJards rebinds, or the grid would show the old
    /// page again. The filters are read again from the controls, so changing them without pressing
    /// search changes what paging shows. The result code is ignored.
    /// </summary>
    protected void grd_jardResult_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        grd_jardResult.PageIndex = e.NewPageIndex;
        string atmNumber = txt_atmNumberFilter.Text;
        string rplCurrency = ddl_rplCurrency_filter.SelectedIndex != 0 ? ddl_rplCurrency_filter.SelectedValue : "";
        string rplDate = dtp_rplDate.date.Length != 0 ? dtp_rplDate.date.Replace("-", "") : "";
        searchJards(atmNumber, rplCurrency, rplDate);
    }

    /// <summary>
    /// Opens the report page in a new window for the current Jard and user. Each value is
    /// URL-encoded for the query string and then JavaScript-encoded because it sits inside a
    /// single-quoted script string. The last argument asks ASP.NET to wrap the code in script tags.
    /// </summary>
    protected void btn_print_Click(object sender, EventArgs e)
    {
        ScriptManager.RegisterClientScriptBlock(this, typeof(string), "new window", "window.open('../Reports/Default.aspx?rpt=223&p1=" + HttpUtility.JavaScriptStringEncode(HttpUtility.UrlEncode(jardID.Value)) + "&p2=" + HttpUtility.JavaScriptStringEncode(HttpUtility.UrlEncode(Session["uid"].ToString())) +"','Report')", true);
    }

    /// <summary>
    /// Runs DELETE_JARD for the given id and returns the raw result code, where 0 counts as success
    /// for the grid's delete command.
    /// </summary>
    private int deleteJard(int jardId)
    {
        string connectionString = Helper.dbConnection();
        OracleConnection con = new OracleConnection(connectionString);
        con.Open();
        OracleCommand cmd = new OracleCommand();
        cmd.Connection = con;
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "ATM_JARD_OPERATIONS.DELETE_JARD";
        cmd.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("P_JARD_ID", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters["p_current_uid"].Value = Session["uid"].ToString();
        cmd.Parameters["p_lang"].Value = "EN";
        cmd.Parameters["P_JARD_ID"].Value = jardId;
        cmd.ExecuteNonQuery();
        con.Close();
        int res_code = int.Parse(cmd.Parameters["p_res_code"].Value.ToString());
        return res_code;

    }
}
