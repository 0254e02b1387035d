/*
 * Admin page for browsing, adding, editing and deleting merchants, plus the terminals and services
 * linked to a chosen merchant, all through Oracle stored procedures. Every data helper opens its
 * own connection and binds parameters by name. Each sends the session's "uid" and the language
 * "EN", and the write helpers turn p_res_code and p_res_msg into a bool and an error text. Grid
 * row commands store the chosen keys in ViewState ("mode", "rowid", "termid" and the "selected…ID"
 * entries), and later postbacks read them back. A merchant row command must therefore run before
 * any terminal or service handler that reads "rowid". Panels are shown and hidden in groups so
 * that only the form or confirmation in use is visible.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using DecryptLibrary;
using System.Data.OracleClient;

public partial class merchantMain : System.Web.UI.Page
{
    /// <summary>
    /// On the first request this loads page 1 of merchants for the current filter, fills the
    /// service dropdown and hides the three delete confirmations. lblError is cleared on every
    /// request, and event handlers run after Page_Load, so a message they set shows for that
    /// response only.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {

        if (!IsPostBack)
        {


            // Page 1 is passed so that loadMerchants also builds the page dropdown.
            loadMerchants(txtRetailerID.Text, Helper.gridSize(), 1);
            loadServices();
            pnl_del_service_confirmation.Visible = false;
            pnl_del_terminal_confirmation.Visible = false;
            pnl_del_Merchant_confirmation.Visible = false;
        }
        lblError.Text = "";
    }

    /// <summary>
    /// Runs a search: it trims the filter, reloads from page 1 and rebuilds the page list. It hides
    /// the edit form and the terminal and service panels, since the merchant they belonged to may
    /// not be in the new results.
    /// </summary>
    protected void Button1_Click(object sender, EventArgs e)
    {
        // The trimmed text is written back to the box because loadMerchants reads the filter from
        // txtRetailerID itself.
        txtRetailerID.Text = txtRetailerID.Text.Trim();
        loadMerchants(txtRetailerID.Text, Helper.gridSize(), 1);
        pnlResult.Enabled = true;
        pnlControls.Visible = false;
        pnlTerminals.Visible = false;
        pnlControlTerminal.Visible = false;
        pnlServices.Visible = false;
        pnlControlServices.Visible = false;
    }

    /// <summary>
    /// Shows another page of the same search. Picking "3" passes 3 as pageNumber, and any value
    /// other than 1 leaves the dropdown and its selection as they are.
    /// </summary>
    protected void ddlPages_SelectedIndexChanged(object sender, EventArgs e)
    {
        txtRetailerID.Text = txtRetailerID.Text.Trim();
        loadMerchants(txtRetailerID.Text, Helper.gridSize(), Int32.Parse(ddlPages.SelectedValue));
    }

    /// <summary>
    /// Handles the merchant grid buttons. CommandArgument is the row index on the current grid
    /// page, and DataKeys at that index gives the merchant key. "u" opens the edit form filled from
    /// the row, "vt" lists the merchant's terminals and "d" asks for delete confirmation. Each
    /// branch stores the key as "rowid" and the command name as "mode", which btnSave_Click then
    /// dispatches on.
    /// </summary>
    protected void GridView1_RowCommand(object sender, GridViewCommandEventArgs e)
    {

        if (e.CommandName.Equals("u"))
        {
            int rowID = Int32.Parse(e.CommandArgument.ToString());
            string key = GridView1.DataKeys[rowID].Value.ToString();
            pnlControls.Visible = true;
            // "rowid" is the merchant key that the terminal and service handlers read on later
            // postbacks.
            ViewState["rowid"] = key;
            ViewState["mode"] = e.CommandName.ToString();
            // Cell 0 is copied into the retailer box and cell 1 into the name box, so the grid
            // column order must match.
            txtRetailer.Text = GridView1.Rows[rowID].Cells[0].Text.ToString();
            txtMerchantName.Text = GridView1.Rows[rowID].Cells[1].Text.ToString();
            // The account number box is hidden and emptied because update_merchant sends a null
            // account number instead of this box's text.
            txtAccNo.Visible = false;
            txtAccNo.Text = null;
            pnlTerminals.Visible = false;
            pnlControlTerminal.Visible = false;
            pnlServices.Visible = false;
            pnlControlServices.Visible = false;
        }

        else if (e.CommandName.Equals("vt"))
        {

            int rowID = Int32.Parse(e.CommandArgument.ToString());
            string key = GridView1.DataKeys[rowID].Value.ToString();
            pnlTerminals.Visible = true;
            ViewState["rowid"] = key;
            ViewState["mode"] = e.CommandName.ToString();

            // Loads the terminals before the other panels are hidden. The service panels are
            // hidden because they belonged to a terminal of the previously chosen merchant.
            loadTerminals(key);
            pnlControls.Visible = false;
            pnlControlTerminal.Visible = false;
            pnlServices.Visible = false;
            pnlControlServices.Visible = false;
        }
        else if (e.CommandName.Equals("d"))
        {
            int rowID = Int32.Parse(e.CommandArgument.ToString());
            string key = GridView1.DataKeys[rowID].Value.ToString();
            ViewState["rowid"] = key;
            ViewState["mode"] = e.CommandName.ToString();
            // The key is also stored apart from "rowid" so the confirm handler deletes the
            // merchant picked here even if "rowid" changes first.
            ViewState["selectedMerchID"] = key;
            pnl_del_Merchant_confirmation.Visible = true;
        }
    }

    /// <summary>
    /// Closes the merchant edit form without saving and re-enables the result panel.
    /// </summary>
    protected void btnCancel_Click(object sender, EventArgs e)
    {

        pnlControls.Visible = false;
        pnlResult.Enabled = true;

    }

    /// <summary>
    /// Saves the merchant form. Mode "a" adds a merchant and mode "u" updates the one in "rowid".
    /// "mode" must have been set by btnAdd_Click or a row command first. Any other mode calls
    /// neither helper, but the grid is still reloaded and the form closed.
    /// </summary>
    protected void btnSave_Click(object sender, EventArgs e)
    {
        string mode = ViewState["mode"].ToString();
        string error = "";

        if (mode.Equals("a"))
        {
            // On failure, error holds p_res_msg from the procedure, which is shown as is.
            bool blnValidated = add_merchant(ref error);
            if (blnValidated == true)
            {
                lblError.Text = "Merchant saved";
            }
            else
            {
                lblError.Text = error;
            }
        }

        else if (mode.Equals("u"))
        {
            string rowId = ViewState["rowid"].ToString();

            bool blnValidated = update_merchant(rowId, ref error);
            if (blnValidated == true)
            {
                lblError.Text = "Merchant saved";
            }
            else
            {
                lblError.Text = error;
            }
        }

        // Reloads from page 1 whichever page was shown, so the page list is rebuilt in case an
        // added merchant changed the page count.
        loadMerchants(txtRetailerID.Text, Helper.gridSize(), 1);
        pnlControls.Visible = false;
    }

    protected void btnAdd_Click(object sender, EventArgs e)
    {
        pnlControls.Visible = true;
        ViewState["mode"] = "a";
        txtAccNo.Visible = true;
        txtAccNo.Text = "";
        txtMerchantName.Text = "";
        txtRetailer.Text = "";
        pnlTerminals.Visible = false;
        pnlControlTerminal.Visible = false;
        pnlServices.Visible = false;
        pnlControlServices.Visible = false;
    }

    /// <summary>
    /// Calls get_merchants and binds its cursor to GridView1. The procedure returns one page of
    /// rows in p_output and the page count in p_total_pages. The retailer filter sent is the
    /// current text of txtRetailerID. p_res_code is not read here.
    /// </summary>
    private void loadMerchants(string retailer_id, int pageSize, int pageNumber)
    {

        string connectionString = Helper.dbConnection();
        OracleConnection dbConn = new OracleConnection(connectionString);
        dbConn.Open();
        OracleCommand dbCmd = new OracleCommand();
        dbCmd.Connection = dbConn;

        dbCmd.CommandType = CommandType.StoredProcedure;
        dbCmd.CommandText = "merchant_reg_main.get_merchants";
        dbCmd.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        dbCmd.Parameters.Add("p_retailer_id", OracleType.VarChar).Direction = ParameterDirection.Input;
        dbCmd.Parameters.Add("p_page_size", OracleType.Number).Direction = ParameterDirection.Input;
        dbCmd.Parameters.Add("p_page_num", OracleType.Number).Direction = ParameterDirection.Input;
        dbCmd.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;
        dbCmd.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        dbCmd.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        dbCmd.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        // The cursor output is what OracleDataAdapter.Fill turns into the DataSet's table.
        dbCmd.Parameters.Add("p_output", OracleType.Cursor).Direction = ParameterDirection.Output;
        dbCmd.Parameters.Add("p_total_pages", OracleType.Number).Direction = ParameterDirection.Output;

        dbCmd.Parameters["p_retailer_id"].Value = txtRetailerID.Text;
        dbCmd.Parameters["p_page_size"].Value = pageSize;
        dbCmd.Parameters["p_page_num"].Value = pageNumber;
        dbCmd.Parameters["p_lang"].Value = "EN";
        // Session["uid"] must exist, or ToString fails. Every procedure on this page receives it
        // as p_current_uid.
        dbCmd.Parameters["p_current_uid"].Value = Session["uid"].ToString();

        OracleDataAdapter da = new OracleDataAdapter(dbCmd);
        DataSet ds = new DataSet();
        da.Fill(ds);

        // This is read after Fill because output parameters only get values once the command has
        // run. Its text must parse as an int.
        int totalPages = Int32.Parse(dbCmd.Parameters["p_total_pages"].Value.ToString());

        dbConn.Close();

        GridView1.DataSource = ds;
        GridView1.DataBind();


        // The page list is rebuilt only for page 1. If totalPages is 4, the items become "1" to
        // "4". If it is 0, the list is left empty. Moving to a later page keeps the list and its
        // current selection.
        if (pageNumber == 1)
        {
            ddlPages.Items.Clear();
            for (int counter = 1; counter <= totalPages; counter++)
            {
                ddlPages.Items.Add(counter.ToString());
            }
        }

    }

    /// <summary>
    /// Inserts a merchant from the edit form: the name, the retailer id and the account number. It
    /// returns true only when p_res_code reads exactly "0". p_res_msg is copied into error in every
    /// case, so on failure the caller can show the procedure's own message.
    /// </summary>
    private bool add_merchant(ref string error)
    {
        string connectionString = Helper.dbConnection();
        OracleConnection dbConn = new OracleConnection(connectionString);

        dbConn.Open();
        OracleCommand dbCmd = new OracleCommand();
        dbCmd.Connection = dbConn;
        dbCmd.CommandType = CommandType.StoredProcedure;
        dbCmd.CommandText = "merchant_reg_main.add_merchant";
        dbCmd.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        dbCmd.Parameters.Add("p_retailer_name", OracleType.VarChar).Direction = ParameterDirection.Input;
        dbCmd.Parameters.Add("p_retailer_id", OracleType.VarChar).Direction = ParameterDirection.Input;
        dbCmd.Parameters.Add("p_account_number", OracleType.VarChar).Direction = ParameterDirection.Input;
        dbCmd.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;
        dbCmd.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        dbCmd.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        dbCmd.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;

        dbCmd.Parameters["p_lang"].Value = "EN";
        dbCmd.Parameters["p_current_uid"].Value = Session["uid"].ToString();
        dbCmd.Parameters["p_retailer_name"].Value = txtMerchantName.Text;
        dbCmd.Parameters["p_retailer_id"].Value = txtRetailer.Text;
        dbCmd.Parameters["p_account_number"].Value = txtAccNo.Text;
        // This runs inside the open connection, and the output values stay on the parameter
        // objects after Close, which is why they are read afterwards.
        dbCmd.ExecuteNonQuery();

        dbConn.Close();


        string retVal = dbCmd.Parameters["p_res_code"].Value.ToString();
        error = dbCmd.Parameters["p_res_msg"].Value.ToString();

        if (retVal == "0")
        {
            return true;
        }
        else
        {
            return false;
        }






    }

    /// <summary>
    /// Updates the merchant whose key is ID, sent as p_client_number, with the name and retailer id
    /// from the form. The result handling is the same as in add_merchant.
    /// </summary>
    private bool update_merchant(string ID, ref string error)
    {
        string connectionString = Helper.dbConnection();
        OracleConnection dbConn = new OracleConnection(connectionString);

        dbConn.Open();
        OracleCommand dbCmd = new OracleCommand();
        dbCmd.Connection = dbConn;
        dbCmd.CommandType = CommandType.StoredProcedure;
        dbCmd.CommandText = "merchant_reg_main.update_merchant";
        dbCmd.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        dbCmd.Parameters.Add("p_client_number", OracleType.VarChar).Direction = ParameterDirection.Input;
        dbCmd.Parameters.Add("p_retailer_name", OracleType.VarChar).Direction = ParameterDirection.Input;
        dbCmd.Parameters.Add("p_retailer_id", OracleType.VarChar).Direction = ParameterDirection.Input;
        dbCmd.Parameters.Add("p_account_number", OracleType.VarChar).Direction = ParameterDirection.Input;
        dbCmd.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;
        dbCmd.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        dbCmd.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        dbCmd.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;

        dbCmd.Parameters["p_lang"].Value = "EN";
        dbCmd.Parameters["p_current_uid"].Value = Session["uid"].ToString();
        dbCmd.Parameters["p_client_number"].Value = ID; ;
        dbCmd.Parameters["p_retailer_name"].Value = txtMerchantName.Text;
        dbCmd.Parameters["p_retailer_id"].Value = txtRetailer.Text;
        // OracleString.Null sends a database null, so this call never supplies an account number.
        dbCmd.Parameters["p_account_number"].Value = OracleString.Null;
        dbCmd.ExecuteNonQuery();

        dbConn.Close();


        string retVal = dbCmd.Parameters["p_res_code"].Value.ToString();
        error = dbCmd.Parameters["p_res_msg"].Value.ToString();

        if (retVal == "0")
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Fetches the terminals of the merchant whose key is clientNumber and binds them to
    /// gvTerminals. The result code is not checked, so the grid shows whatever the cursor returns,
    /// which may be no rows.
    /// </summary>
    private void loadTerminals(string clientNumber)
    {

        string connectionString = Helper.dbConnection();
        OracleConnection dbConn = new OracleConnection(connectionString);
        dbConn.Open();
        OracleCommand dbCmd = new OracleCommand();
        dbCmd.Connection = dbConn;

        dbCmd.CommandType = CommandType.StoredProcedure;
        dbCmd.CommandText = "merchant_reg_main.get_TERMINALs";
        dbCmd.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        dbCmd.Parameters.Add("p_client_number", OracleType.VarChar).Direction = ParameterDirection.Input;
        dbCmd.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;
        dbCmd.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        dbCmd.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        dbCmd.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        dbCmd.Parameters.Add("p_output", OracleType.Cursor).Direction = ParameterDirection.Output;

        dbCmd.Parameters["p_client_number"].Value = clientNumber;
        dbCmd.Parameters["p_lang"].Value = "EN";
        dbCmd.Parameters["p_current_uid"].Value = Session["uid"].ToString();

        OracleDataAdapter da = new OracleDataAdapter(dbCmd);
        DataSet ds = new DataSet();
        da.Fill(ds);



        dbConn.Close();

        gvTerminals.DataSource = ds;
        gvTerminals.DataBind();
    }

    /// <summary>
    /// Links the terminal id typed in txtTerminalID to the merchant key clientNumber. It returns
    /// true only for result code "0" and puts p_res_msg into error.
    /// </summary>
    private bool addTerminal(string clientNumber, ref string error)
    {

        string connectionString = Helper.dbConnection();
        OracleConnection dbConn = new OracleConnection(connectionString);

        dbConn.Open();
        OracleCommand dbCmd = new OracleCommand();
        dbCmd.Connection = dbConn;

        dbCmd.CommandType = CommandType.StoredProcedure;
        dbCmd.CommandText = "merchant_reg_main.add_Terminal";
        dbCmd.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        dbCmd.Parameters.Add("p_client_number", OracleType.VarChar).Direction = ParameterDirection.Input;
        dbCmd.Parameters.Add("p_Terminal_id", OracleType.VarChar).Direction = ParameterDirection.Input;
        dbCmd.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;
        dbCmd.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        dbCmd.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        dbCmd.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;

        dbCmd.Parameters["p_lang"].Value = "EN";
        dbCmd.Parameters["p_current_uid"].Value = Session["uid"].ToString();
        dbCmd.Parameters["p_client_number"].Value = clientNumber;
        dbCmd.Parameters["p_Terminal_id"].Value = txtTerminalID.Text;
        dbCmd.ExecuteNonQuery();

        dbConn.Close();


        string retVal = dbCmd.Parameters["p_res_code"].Value.ToString();
        error = dbCmd.Parameters["p_res_msg"].Value.ToString();

        if (retVal == "0")
        {
            return true;
        }
        else
        {
            return false;
        }






    }

    /// <summary>
    /// Deletes a terminal by its key alone, with no merchant key sent. It returns true only for
    /// result code "0", and error receives p_res_msg.
    /// </summary>
    private bool deleteTerminal(string terminalID, ref string error)
    {

        string connectionString = Helper.dbConnection();
        OracleConnection dbConn = new OracleConnection(connectionString);

        dbConn.Open();
        OracleCommand dbCmd = new OracleCommand();
        dbCmd.Connection = dbConn;

        dbCmd.CommandType = CommandType.StoredProcedure;
        dbCmd.CommandText = "merchant_reg_main.delete_Terminal";
        dbCmd.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        dbCmd.Parameters.Add("p_Terminal_id", OracleType.VarChar).Direction = ParameterDirection.Input;
        dbCmd.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;
        dbCmd.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        dbCmd.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        dbCmd.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;

        dbCmd.Parameters["p_lang"].Value = "EN";
        dbCmd.Parameters["p_current_uid"].Value = Session["uid"].ToString();
        dbCmd.Parameters["p_Terminal_id"].Value = terminalID;
        dbCmd.ExecuteNonQuery();

        dbConn.Close();


        string retVal = dbCmd.Parameters["p_res_code"].Value.ToString();
        error = dbCmd.Parameters["p_res_msg"].Value.ToString();

        if (retVal == "0")
        {
            return true;
        }
        else
        {
            return false;
        }






    }

    /// <summary>
    /// Closes the new-terminal form without saving.
    /// </summary>
    protected void btnCancelTerminal_Click(object sender, EventArgs e)
    {
        pnlControlTerminal.Visible = false;
        pnlResult.Enabled = true;
    }

    /// <summary>
    /// Adds a terminal to the merchant in "rowid" and shows either "Terminal saved" or the
    /// procedure's message. The terminal grid is reloaded on failure too, so it always reflects the
    /// database.
    /// </summary>
    protected void btnSaveTerminal_Click(object sender, EventArgs e)
    {
        string error = "";
        string rowId = ViewState["rowid"].ToString();

        bool blnValidated = addTerminal(rowId, ref error);
        if (blnValidated == true)
        {
            lblError.Text = "Terminal saved";
        }
        else
        {
            lblError.Text = error;
        }
        loadTerminals(rowId);
        pnlControlTerminal.Visible = false;
    }

    /// <summary>
    /// Opens an empty new-terminal form. The service panels are hidden because they show a terminal
    /// selection that no longer applies.
    /// </summary>
    protected void btnAddTerminal_Click(object sender, EventArgs e)
    {
        pnlControlTerminal.Visible = true;
        txtTerminalID.Text = "";
        pnlServices.Visible = false;
        pnlControlServices.Visible = false;
    }

    /// <summary>
    /// Handles terminal grid buttons, using the row index in CommandArgument to read the terminal
    /// key from DataKeys. "d" stores the key and shows only the delete confirmation. "v" stores it
    /// as "termid" and lists services.
    /// </summary>
    protected void gvTerminals_RowCommand(object sender, GridViewCommandEventArgs e)
    {

        if (e.CommandName.Equals("d"))
        {
            int rowID = Int32.Parse(e.CommandArgument.ToString());
            string key = gvTerminals.DataKeys[rowID].Value.ToString();
            ViewState["selectedTerminalID"] = key;
            pnl_del_terminal_confirmation.Visible = true;
            // Hiding the result, filter, terminal and service panels leaves only the confirmation
            // on screen. The cancel and ok handlers show them again.
            pnlResult.Visible = false;
            pnl_filters.Visible = false;
            pnlTerminals.Visible = false;
            pnlServices.Visible = false;

        }
        else if (e.CommandName.Equals("v"))
        {

            int rowID = Int32.Parse(e.CommandArgument.ToString());
            string key = gvTerminals.DataKeys[rowID].Value.ToString();
            pnlServices.Visible = true;
            ViewState["termid"] = key;

            // Services are fetched by the merchant key in "rowid", not by the terminal key.
            // "rowid" must parse as an int, or Int32.Parse throws.
            loadServices(Int32.Parse(ViewState["rowid"].ToString()));
            pnlControlTerminal.Visible = false;
            pnlControlServices.Visible = false;


        }
    }

    /// <summary>
    /// Fills ddlServices from the Get_MerServices cursor, which takes no inputs and has no result
    /// code. Its selected value is what addService sends as p_service_id. It runs on first load and
    /// after a merchant delete.
    /// </summary>
    private void loadServices()
    {

        string connectionString = Helper.dbConnection();
        OracleConnection dbConn = new OracleConnection(connectionString);
        dbConn.Open();
        OracleCommand dbCmd = new OracleCommand();
        dbCmd.Connection = dbConn;

        dbCmd.CommandType = CommandType.StoredProcedure;
        dbCmd.CommandText = "poslookup_getter.Get_MerServices"; ;

        dbCmd.Parameters.Add("p_ServiceName", OracleType.Cursor).Direction = ParameterDirection.Output;
        OracleDataAdapter da = new OracleDataAdapter(dbCmd);
        DataSet ds = new DataSet();
        da.Fill(ds);

        ddlServices.DataSource = ds;
        ddlServices.DataBind();

        dbConn.Close();


    }

    /// <summary>
    /// Fetches the services recorded for a merchant number and binds them to gvServices. The number
    /// is sent as an Oracle Number, so callers parse "rowid" to int first.
    /// </summary>
    private void loadServices(int clientNumber)
    {

        string connectionString = Helper.dbConnection();
        OracleConnection dbConn = new OracleConnection(connectionString);
        dbConn.Open();
        OracleCommand dbCmd = new OracleCommand();
        dbCmd.Connection = dbConn;

        dbCmd.CommandType = CommandType.StoredProcedure;
        dbCmd.CommandText = "merchant_reg_main.get_services";
        dbCmd.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        dbCmd.Parameters.Add("p_client_num", OracleType.Number).Direction = ParameterDirection.Input;
        dbCmd.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;
        dbCmd.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        dbCmd.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        dbCmd.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        dbCmd.Parameters.Add("p_output", OracleType.Cursor).Direction = ParameterDirection.Output;

        dbCmd.Parameters["p_client_num"].Value = clientNumber;
        dbCmd.Parameters["p_lang"].Value = "EN";
        dbCmd.Parameters["p_current_uid"].Value = Session["uid"].ToString();

        OracleDataAdapter da = new OracleDataAdapter(dbCmd);
        DataSet ds = new DataSet();
        da.Fill(ds);



        dbConn.Close();

        gvServices.DataSource = ds;
        gvServices.DataBind();

    }

    /// <summary>
    /// Adds a service to the merchant in "rowid" using the dropdown's service, the account number
    /// box and the merchant fee. The fee is checked before the command runs. Otherwise it returns
    /// true only for result code "0", with p_res_msg in error.
    /// </summary>
    private bool addService(ref string error)
    {

        string connectionString = Helper.dbConnection();
        OracleConnection dbConn = new OracleConnection(connectionString);

        dbConn.Open();
        OracleCommand dbCmd = new OracleCommand();
        dbCmd.Connection = dbConn;

        dbCmd.CommandType = CommandType.StoredProcedure;
        dbCmd.CommandText = "merchant_reg_main.ADD_Service";
        dbCmd.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        dbCmd.Parameters.Add("p_client_num", OracleType.Number).Direction = ParameterDirection.Input;
        dbCmd.Parameters.Add("p_service_id", OracleType.VarChar).Direction = ParameterDirection.Input;
        dbCmd.Parameters.Add("p_acct_no", OracleType.VarChar).Direction = ParameterDirection.Input;
        dbCmd.Parameters.Add("p_merchant_fee", OracleType.Number).Direction = ParameterDirection.Input;
        dbCmd.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;
        dbCmd.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        dbCmd.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        dbCmd.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;

        dbCmd.Parameters["p_lang"].Value = "EN";
        dbCmd.Parameters["p_current_uid"].Value = Session["uid"].ToString();
        // The client number comes from ViewState, not from a parameter, so a merchant row command
        // must have run earlier in the session's page state.
        dbCmd.Parameters["p_client_num"].Value = ViewState["rowid"].ToString();
        dbCmd.Parameters["p_service_id"].Value = ddlServices.SelectedValue;
        dbCmd.Parameters["p_acct_no"].Value = txtAccountNoService.Text;
        decimal merchantFee;
        // TryParse uses the current culture. "2.50" gives 2.50 under a culture with a dot decimal
        // separator, and text like "abc" fails.
        if (!Decimal.TryParse(txtMerchantFee.Text, out merchantFee))
        {
            // The connection is closed here because this return skips the Close further down.
            dbConn.Close();
            error = "Invalid merchant fee";
            return false;
        }
        dbCmd.Parameters["p_merchant_fee"].Value = merchantFee;
        dbCmd.ExecuteNonQuery();

        dbConn.Close();


        string retVal = dbCmd.Parameters["p_res_code"].Value.ToString();
        error = dbCmd.Parameters["p_res_msg"].Value.ToString();

        if (retVal == "0")
        {
            return true;
        }
        else
        {
            return false;
        }






    }

    /// <summary>
    /// Removes a service from a merchant. The int clientNumber is assigned to a VarChar parameter
    /// and serviceID comes from the service grid's data key. It returns true only for result code
    /// "0".
    /// </summary>
    private bool deleteService(string serviceID, int clientNumber, ref string error)
    {

        string connectionString = Helper.dbConnection();
        OracleConnection dbConn = new OracleConnection(connectionString);

        dbConn.Open();
        OracleCommand dbCmd = new OracleCommand();
        dbCmd.Connection = dbConn;

        dbCmd.CommandType = CommandType.StoredProcedure;
        dbCmd.CommandText = "merchant_reg_main.delete_Service";
        dbCmd.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        dbCmd.Parameters.Add("p_client_num", OracleType.VarChar).Direction = ParameterDirection.Input;
        dbCmd.Parameters.Add("p_service_id", OracleType.VarChar).Direction = ParameterDirection.Input;
        dbCmd.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;
        dbCmd.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        dbCmd.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        dbCmd.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;

        dbCmd.Parameters["p_lang"].Value = "EN";
        dbCmd.Parameters["p_current_uid"].Value = Session["uid"].ToString();
        dbCmd.Parameters["p_client_num"].Value = clientNumber;
        dbCmd.Parameters["p_service_id"].Value = serviceID;
        dbCmd.ExecuteNonQuery();

        dbConn.Close();


        string retVal = dbCmd.Parameters["p_res_code"].Value.ToString();
        error = dbCmd.Parameters["p_res_msg"].Value.ToString();

        if (retVal == "0")
        {
            return true;
        }
        else
        {
            return false;
        }






    }

    /// <summary>
    /// Closes the add-service form and clears its fee and account boxes so the next open starts
    /// empty.
    /// </summary>
    protected void btnCancelService_Click(object sender, EventArgs e)
    {
        pnlControlServices.Visible = false;
        txtMerchantFee.Text = "";
        txtAccountNoService.Text = "";
    }

    /// <summary>
    /// Adds the service through addService and shows either "Service saved" or the error, such as
    /// the fee message. The service grid is then reloaded for the merchant in "rowid".
    /// </summary>
    protected void btnSaveService_Click(object sender, EventArgs e)
    {
        string error = "";
        // This reads "termid", which a "v" command on the terminal grid must have set, or ToString
        // fails on a missing entry.
        string clientNumber = ViewState["termid"].ToString();

        bool blnValidated = addService(ref error);
        if (blnValidated == true)
        {
            lblError.Text = "Service saved";
        }
        else
        {
            lblError.Text = error;
        }
        loadServices(Int32.Parse(ViewState["rowid"].ToString()));
        pnlControlServices.Visible = false;
    }

    /// <summary>
    /// Opens the add-service form with empty fee and account boxes. The dropdown keeps its last
    /// selection.
    /// </summary>
    protected void btnAddService_Click(object sender, EventArgs e)
    {
        pnlControlServices.Visible = true;
        txtAccountNoService.Text = "";
        txtMerchantFee.Text = "";
    }

    /// <summary>
    /// Stores the clicked service's key for the confirmation step. Only the "d" command is handled,
    /// and like the terminal delete, it hides everything but the confirmation panel.
    /// </summary>
    protected void gvServices_RowCommand(object sender, GridViewCommandEventArgs e)
    {

        if (e.CommandName.Equals("d"))
        {
            int rowID = Int32.Parse(e.CommandArgument.ToString());
            string key = gvServices.DataKeys[rowID].Value.ToString();
            ViewState["selectedServiceID"] = key;
            pnl_del_service_confirmation.Visible = true;
            pnlResult.Visible = false;
            pnl_filters.Visible = false;
            pnlTerminals.Visible = false;
            pnlServices.Visible = false;

        }


    }

    /// <summary>
    /// Deletes the stored service for the merchant in "rowid". The bool result and error are not
    /// used, so the reloaded grid is the only sign of the outcome. It then shows again the panels
    /// that gvServices_RowCommand hid.
    /// </summary>
    protected void btn_del_service_conf_ok_Click(object sender, EventArgs e)
    {
        string error = "";
        string serviceId = ViewState["selectedServiceID"].ToString();
        deleteService(serviceId, Int32.Parse(ViewState["rowid"].ToString()), ref error);
        loadServices(Int32.Parse(ViewState["rowid"].ToString()));
        pnl_del_service_confirmation.Visible = false;
        pnlResult.Visible = true;
        pnl_filters.Visible = true;
        pnlTerminals.Visible = true;
        pnlServices.Visible = true;
    }

    /// <summary>
    /// Discards the service deletion and shows again the four panels hidden when it was requested.
    /// </summary>
    protected void btn_del_service_conf_cancel_Click(object sender, EventArgs e)
    {
        pnl_del_service_confirmation.Visible = false;
        pnlResult.Visible = true;
        pnl_filters.Visible = true;
        pnlTerminals.Visible = true;
        pnlServices.Visible = true;
    }

    /// <summary>
    /// Discards the terminal deletion and shows again the panels hidden when it was requested.
    /// </summary>
    protected void btn_del_terminal_conf_cancel_Click(object sender, EventArgs e)
    {
        pnl_del_terminal_confirmation.Visible = false;
        pnlResult.Visible = true;
        pnl_filters.Visible = true;
        pnlTerminals.Visible = true;
    }

    /// <summary>
    /// Deletes the stored terminal and reloads the terminals of the merchant in "rowid". The result
    /// is not shown, and the hidden panels are made visible again.
    /// </summary>
    protected void btn_del_terminal_conf_ok_Click(object sender, EventArgs e)
    {
        string error = "";
        string terminalId = ViewState["selectedTerminalID"].ToString();
        deleteTerminal(terminalId, ref error);
        loadTerminals(ViewState["rowid"].ToString());
        pnl_del_terminal_confirmation.Visible = false;
        pnlResult.Visible = true;
        pnl_filters.Visible = true;
        pnlTerminals.Visible = true;
    }

    /// <summary>
    /// Deletes the merchant whose key is clientNumber, sent as VarChar p_client_num. It returns
    /// true only for result code "0" and puts p_res_msg into error.
    /// </summary>
    private bool DeleteMerchant(string clientNumber, ref string error)
    {

        string connectionString = Helper.dbConnection();
        OracleConnection dbConn = new OracleConnection(connectionString);

        dbConn.Open();
        OracleCommand dbCmd = new OracleCommand();
        dbCmd.Connection = dbConn;

        dbCmd.CommandType = CommandType.StoredProcedure;
        dbCmd.CommandText = "merchant_reg_main.delete_Merchant";
        dbCmd.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        dbCmd.Parameters.Add("p_client_num", OracleType.VarChar).Direction = ParameterDirection.Input;
        dbCmd.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;
        dbCmd.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        dbCmd.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        dbCmd.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;

        dbCmd.Parameters["p_lang"].Value = "EN";
        dbCmd.Parameters["p_current_uid"].Value = Session["uid"].ToString();
        dbCmd.Parameters["p_client_num"].Value = clientNumber;

        dbCmd.ExecuteNonQuery();

        dbConn.Close();


        string retVal = dbCmd.Parameters["p_res_code"].Value.ToString();
        error = dbCmd.Parameters["p_res_msg"].Value.ToString();

        if (retVal == "0")
        {
            return true;
        }
        else
        {
            return false;
        }






    }

    /// <summary>
    /// Hides the merchant delete confirmation. Nothing else was hidden when it was shown, so
    /// nothing needs restoring.
    /// </summary>
    protected void btn_del_Merch_conf_cancel_Click(object sender, EventArgs e)
    {
        pnl_del_Merchant_confirmation.Visible = false;
    }

    /// <summary>
    /// Deletes the merchant stored under "selectedMerchID" and shows p_res_msg whatever the
    /// outcome. It then reloads page 1 of the grid, which rebuilds the page list, and refills the
    /// service dropdown.
    /// </summary>
    protected void btn_del_Merch_conf_ok_Click(object sender, EventArgs e)
    {
        string error = "";
        string ClientNumber = ViewState["selectedMerchID"].ToString();
        DeleteMerchant(ClientNumber, ref error);
        lblError.Text = error;
        loadMerchants(txtRetailerID.Text, Helper.gridSize(),1);
        loadServices();
        pnl_del_Merchant_confirmation.Visible = false;
    }
}
