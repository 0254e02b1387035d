/*
 * Implements a claim-history search page that pages through claims from stored procedures and
 * shows one claim's details with its amended fields highlighted. On first load it fills the status
 * filter, shows the ATM row set, and, if a clID query value is present, fills the claim ID box and
 * runs page 1 of the search at once. Search, paging and the initial query-string search all go
 * through loadClaims. A grid row's "v" command passes the row's key and its hidden amendment-date
 * cell to loadClaimHistoryDetails. That method shows the first returned row and, when exactly two
 * rows come back, compares it with the second and marks the fields that differ.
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
using System.Diagnostics;
using System.Drawing;

public partial class POS_ClaimHistory : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // The setup runs only on the first request; the status list and page list keep their items
        // across postbacks instead of being rebuilt and losing the user's selection.
        if (!IsPostBack)
        {
            loadStatus();
            // The handler is called directly rather than by a radio event, so that the first
            // render shows the ATM row and hides both POS rows.
            rdATM_CheckedChanged(sender, e);
            String claimID = Request.QueryString["clID"];
            if (!String.IsNullOrWhiteSpace(claimID))
            {
                txtClaimID.Text = claimID;
                // Page 1 is requested so that loadClaims also rebuilds the page-number list for
                // this result set.
                loadClaims(Helper.gridSize(), 1);
            }

        }
    }

    /// <summary>
    /// Fills the status drop-down from the get_claim_status procedure's output cursor. Binding a
    /// DataSet binds its first table. Any exception is caught here and the page still renders.
    /// </summary>
    private void loadStatus()
    {
        try

        {
            String strConnection = Helper.dbConnection();
            OracleConnection mycon = new OracleConnection(strConnection);
            mycon.Open();

            OracleCommand cmd = new OracleCommand();
            cmd.Connection = mycon;
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.CommandText = "poslookup_getter.get_claim_status";
            // The ref cursor is returned through this output parameter, and the adapter reads it
            // when Fill runs the command.
            cmd.Parameters.Add("p_claim_id", OracleType.Cursor).Direction = ParameterDirection.Output;

            OracleDataAdapter da = new OracleDataAdapter(cmd);
            DataSet ds = new DataSet();
            da.Fill(ds);
            ddlClaimType.DataSource = ds;
            ddlClaimType.DataBind();
            // The "All" entry is inserted after binding so that it sits at index 0. loadClaims
            // reads index 0 as "no status filter".
            ddlClaimType.Items.Insert(0, "------ All ------");
            // The connection is closed only on the success path, after Fill has read the cursor.
            mycon.Close();
        }
        catch (Exception ex)
        {

        }
    }

    /// <summary>
    /// Trims the three filter boxes in place, so the trimmed text is both sent and shown back to
    /// the user. It then always restarts at page 1, which rebuilds the page list.
    /// </summary>
    protected void btnSearch_Click(object sender, EventArgs e)
    {
        txtClaimID.Text = txtClaimID.Text.Trim();
        txtReference.Text = txtReference.Text.Trim();
        txtCardNumber.Text = txtCardNumber.Text.Trim();
        loadClaims(Helper.gridSize(), 1);
    }

    protected void ddlPages_SelectedIndexChanged(object sender, EventArgs e)
    {
        // The page items are the strings "1" to "N" added by loadClaims, so parsing the selected
        // value gives the page number to request. Any page other than 1 leaves the list as it is.
        loadClaims(Helper.gridSize(), Int32.Parse(ddlPages.SelectedValue));

    }

    /// <summary>
    /// Runs the paged get_claim_history procedure with the current filter controls, the session
    /// user and the given page, then binds the first returned table to the grid. pageSize comes
    /// from Helper.gridSize() and pageNumber starts at 1. Only a request for page 1 rebuilds
    /// ddlPages, so moving to page 2 keeps the list and its selection.
    /// </summary>
    private void loadClaims(int pageSize, int pageNumber)
    {
        try
        {
            // store the method name
            StackTrace ss = new StackTrace();
            // Frame 0 is loadClaims itself, so frame 1 names its caller, such as Page_Load or
            // btnSearch_Click.
            String currentPage = ss.GetFrame(1).GetMethod().Name;

            String strConnection = Helper.dbConnection();
            OracleConnection mycon = new OracleConnection(strConnection);
            mycon.Open();

            OracleCommand cmd = new OracleCommand();
            cmd.Connection = mycon;
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.CommandText = "claim_history.get_claim_history";
            // All parameters are declared first and given values by name further down, so a
            // parameter's position here must match the procedure's signature, not the order of the
            // assignments.
            cmd.Parameters.Add("c_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("c_claim_id", OracleType.VarChar).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("c_card_number", OracleType.VarChar).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("c_claim_date", OracleType.VarChar).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("c_claim_status", OracleType.VarChar).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("c_rrn", OracleType.VarChar).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("p_page_size", OracleType.Number).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("p_page_num", OracleType.Number).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
            cmd.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
            cmd.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
            cmd.Parameters.Add("p_out_claim_hist", OracleType.Cursor).Direction = ParameterDirection.Output;
            // The total page count returns as an output parameter beside the cursor and is read
            // after Fill.
            cmd.Parameters.Add("p_total_pages", OracleType.Number).Direction = ParameterDirection.Output;
            cmd.Parameters["c_claim_id"].Value = txtClaimID.Text;
            cmd.Parameters["c_card_number"].Value = txtCardNumber.Text;
            // dtTranDate is a page control, and its date property is passed as the claim-date
            // filter string.
            cmd.Parameters["c_claim_date"].Value = dtTranDate.date;
            // Index 0 is the inserted "All" item, so only a real status selection is sent.
            // Otherwise the status parameter is given a database null.
            if (ddlClaimType.SelectedIndex > 0)
            {
                cmd.Parameters["c_claim_status"].Value = ddlClaimType.SelectedValue;
            }
            else
            {
                cmd.Parameters["c_claim_status"].Value = OracleString.Null;
            }

            // The reference text is trimmed again here, because paging calls reach this method
            // without going through btnSearch_Click.
            cmd.Parameters["c_rrn"].Value = txtReference.Text.Trim();
            cmd.Parameters["p_page_size"].Value = pageSize;
            cmd.Parameters["p_page_num"].Value = pageNumber;
            cmd.Parameters["p_lang"].Value = "EN";
            // The uid must be in session state, and its string form is passed into the numeric
            // parameter.
            cmd.Parameters["c_current_uid"].Value = Session["uid"].ToString();
            OracleDataAdapter da = new OracleDataAdapter(cmd);
            DataSet ds = new DataSet();
            da.Fill(ds);
            // Output parameter values are available once Fill has executed the command. The value
            // is parsed from its string form.
            int totalpages = Int32.Parse(cmd.Parameters["p_total_pages"].Value.ToString());
            mycon.Close();
            GridView1.DataSource = ds;
            GridView1.DataBind();
            // Example: if page 1 returns a total of 3, the list becomes "1", "2" and "3". A total
            // of 0 leaves it empty.
            if (pageNumber == 1)
            {
                ddlPages.Items.Clear();
                for (int i = 1; i <= totalpages; i++)
                {
                    ddlPages.Items.Add(i.ToString());
                }
            }
        }
        catch (Exception ex)
        {
            // On any failure the grid is bound to null so no stale rows remain. The page list is
            // cleared only when a fresh search (page 1) failed.
            GridView1.DataSource = null;
            GridView1.DataBind();
            if (pageNumber == 1)
            {
                ddlPages.Items.Clear();
            }
            // The fixed key "loadClaimsError" registers the alert script once per response.
            ClientScript.RegisterStartupScript(GetType(), "loadClaimsError", "alert('Unable to load claims. Please try again.');", true);
        }

    }

    /// <summary>
    /// Shows the ATM filter row and hides both POS rows. Page_Load also calls it directly on first
    /// load.
    /// </summary>
    protected void rdATM_CheckedChanged(object sender, EventArgs e)
    {
        rowATM.Visible = true;
        rowPOS.Visible = false;
        rowPOS2.Visible = false;
    }

    /// <summary>
    /// Does the reverse of rdATM_CheckedChanged: both POS rows become visible together and the ATM
    /// row is hidden.
    /// </summary>
    protected void rdPOS_CheckedChanged(object sender, EventArgs e)
    {
        rowATM.Visible = false;
        rowPOS.Visible = true;
        rowPOS2.Visible = true;
    }

    protected void GridView1_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        // Only the "v" command is handled, and other command names do nothing here.
        if (e.CommandName.Equals("v"))
        {
            pnlClaim.Visible = true;
            // The command argument is read as the row's index and used for both DataKeys and Rows,
            // so both must follow the same row order.
            int id = Int32.Parse(e.CommandArgument.ToString());
            string claimID = GridView1.DataKeys[id].Value.ToString();
            // The text of column 11 is the last amendment date. GridView1_RowCreated hides that
            // column from view, but its text is still read here to pick the version to show.
            string lastAmendmentDate = GridView1.Rows[id].Cells[11].Text.Trim();
            loadClaimHistoryDetails(claimID, lastAmendmentDate);

        }
    }

    protected void btnCancel_Click(object sender, EventArgs e)
    {
        // Only hides the details panel. The labels keep their values and highlights until the next
        // detail load resets them.
        pnlClaim.Visible = false;
    }

    /// <summary>
    /// Loads one claim version by claim ID and amendment date and fills the panel's labels from the
    /// first returned row. When exactly two rows come back, the second row's values are compared
    /// with the first, and each value label that differs gets a dark gray background. For some
    /// fields, a current value that is blank also makes its caption label ("...1") bold. At least
    /// one row must be returned, since row 0 is read without a check.
    /// </summary>
    private void loadClaimHistoryDetails(String claimID, String lastAmendmentDate)
    {
        // These hold the second row's values. They start empty and are filled and compared only
        // when two rows are returned.
        String dbFromAccountDesc = "";
        String dbToAccountDesc = "";
        String dbNewRRN = "";
        String dbLastAmendmentDate = "";
        String dbNoteText = "";
        String dbClaimStatus = "";
        String dbMessageText = "";
        String dbSAMAStatus = "";
        String dbCreditIssuer = "";
        String dbCreditAcquirer = "";
        String dbDebitIssuer = "";
        String dbDebitAcquirer = "";
        String dbClaimType = "";
        String dbSAMAFileID = "";
        String dbSAMAClaimID = "";
        String dbCardNumber = "";
        String dbTransactionDate = "";
        String dbTransactionTime = "";
        String dbTerminalID = "";
        String dbTransactionCurrency = "";
        String dbTransactionAmount = "";
        String dbProcessCode = "";
        String dbTraceID = "";
        String dbAuthorizationCode = "";
        String dbRRN = "";
        String dbFinancialFlasg = "";
        String dbClaimSource = "";
        String dbClaimCurrency = "";
        String dbClaimAmount = "";
        String dbONUSFileID = "";
        String dbIssuerBank = "";
        String dbAcquirerBank = "";

        String strConnection = Helper.dbConnection();
        OracleConnection mycon = new OracleConnection(strConnection);
        mycon.Open();

        // get the claim details
        OracleCommand cmd = new OracleCommand();
        cmd.Connection = mycon;
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "CLAIM_HISTORY.get_claim_history_details";
        cmd.Parameters.Add("p_claim_id", OracleType.VarChar).Direction = ParameterDirection.Input;
        // The amendment date arrives as the grid cell's text and is handed to a DateTime
        // parameter, so the provider does the conversion.
        cmd.Parameters.Add("p_last_amendment_date", OracleType.DateTime).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_outputclaim", OracleType.Cursor).Direction = ParameterDirection.Output;
        cmd.Parameters["p_claim_id"].Value = claimID;
        cmd.Parameters["p_last_amendment_date"].Value = lastAmendmentDate;
        OracleDataAdapter da = new OracleDataAdapter(cmd);
        DataSet ds = new DataSet();
        da.Fill(ds);
        mycon.Close();

        //initialize the labels' colors
        lblClaimStatus.BackColor = Color.Transparent;
        // Label properties persist between postbacks, so without this reset the highlights from a
        // previously viewed claim would remain on the next one.
        lblLastAmendmentDate.BackColor = Color.Transparent;
        lblNoteText.BackColor = Color.Transparent;
        lblFromAccount.BackColor = Color.Transparent;
        lblToAccount.BackColor = Color.Transparent;
        lblNewRRN.BackColor = Color.Transparent;
        lblMessageText.BackColor = Color.Transparent;
        lblSAMAStatus.BackColor = Color.Transparent;
        lblCreditIssuer.BackColor = Color.Transparent;
        lblCreditAquirer.BackColor = Color.Transparent;
        lblDebitIssuer.BackColor = Color.Transparent;
        lblDebitAcquirer.BackColor = Color.Transparent;
        lblClaimType.BackColor = Color.Transparent;
        lblSAMAFileID.BackColor = Color.Transparent;
        lblSamaClaimId.BackColor = Color.Transparent;
        lblCardNo.BackColor = Color.Transparent;
        lblTransactionDate.BackColor = Color.Transparent;
        lblTransactionTime.BackColor = Color.Transparent;
        lblTerminalID.BackColor = Color.Transparent;
        lblTransactionCurrency.BackColor = Color.Transparent;
        lblTransactionAmount.BackColor = Color.Transparent;
        lblProcessCode.BackColor = Color.Transparent;
        lblTraceID.BackColor = Color.Transparent;
        lblAuthorizationCode.BackColor = Color.Transparent;
        lbl_RRN.BackColor = Color.Transparent;
        lblFinancialFlag.BackColor = Color.Transparent;
        lblClaimSource.BackColor = Color.Transparent;
        lblClaimCurrency.BackColor = Color.Transparent;
        lblClaimAmount.BackColor = Color.Transparent;
        lblOnUsFileID.BackColor = Color.Transparent;
        lblIssuerBank.BackColor = Color.Transparent;
        lblAcquirerBank.BackColor = Color.Transparent;

        //initialize the labels' boldness
        lblMessageText1.Font.Bold = false;
        // Bold is reset for the same reason. It is set again below only for fields whose current
        // value is blank and differs from the previous one.
        lblSamaClaimId1.Font.Bold = false;
        lblClaimStatus1.Font.Bold = false;
        lblTransactionAmount1.Font.Bold = false;
        lblClaimType1.Font.Bold = false;
        lblClaimAmount1.Font.Bold = false;
        lblSAMAFileID1.Font.Bold = false;
        lblOnUsFileID1.Font.Bold = false;
        lblNoteText.Font.Bold = false;
        lblSAMAStatus.Font.Bold = false;
        lblFromAccount.Font.Bold = false;
        lblToAccount.Font.Bold = false;
        lblNewRRN.Font.Bold = false;
        lblCreditIssuer.Font.Bold = false;
        lblCreditAquirer.Font.Bold = false;
        lblDebitIssuer.Font.Bold = false;
        lblDebitAcquirer.Font.Bold = false;

        // results count = 2, then amendement has been done.
        int recordsCount = ds.Tables[0].Rows.Count;


        //Get the latest values from the database
        lblClaim.Text = claimID;
        // Row 0 is treated as the latest version of the claim, and every label is filled from it
        // before any comparison.
        lblSamaClaimId.Text = ds.Tables[0].Rows[0]["org_claim_id"].ToString();
        lblClaimStatus.Text = ds.Tables[0].Rows[0]["claim_status"].ToString();
        // This label takes the last_modified_by column, and that column is also the one compared
        // below under the amendment-date name.
        lblLastAmendmentDate.Text = ds.Tables[0].Rows[0]["last_modified_by"].ToString();
        lblCardNo.Text = ds.Tables[0].Rows[0]["card_number"].ToString();
        lblTransactionDate.Text = ds.Tables[0].Rows[0]["tran_date"].ToString();
        lblTransactionTime.Text = ds.Tables[0].Rows[0]["tran_time"].ToString();
        lblTerminalID.Text = ds.Tables[0].Rows[0]["term_id"].ToString();
        lblTransactionCurrency.Text = ds.Tables[0].Rows[0]["tran_curr"].ToString();
        lblTransactionAmount.Text = ds.Tables[0].Rows[0]["tran_amount"].ToString();
        lblProcessCode.Text = ds.Tables[0].Rows[0]["pcode"].ToString();
        lblTraceID.Text = ds.Tables[0].Rows[0]["trace_id"].ToString();
        lblAuthorizationCode.Text = ds.Tables[0].Rows[0]["auth_code"].ToString();
        lbl_RRN.Text = ds.Tables[0].Rows[0]["rrn"].ToString();
        lblFinancialFlag.Text = ds.Tables[0].Rows[0]["financial_flag"].ToString();
        lblClaimSource.Text = ds.Tables[0].Rows[0]["claim_source"].ToString();
        lblClaimType.Text = ds.Tables[0].Rows[0]["claim_type"].ToString();
        lblClaimCurrency.Text = ds.Tables[0].Rows[0]["claim_curr"].ToString();
        lblClaimAmount.Text = ds.Tables[0].Rows[0]["claim_amount"].ToString();
        lblSAMAFileID.Text = ds.Tables[0].Rows[0]["sama_file_id"].ToString();
        lblOnUsFileID.Text = ds.Tables[0].Rows[0]["onus_file_id"].ToString();
        lblIssuerBank.Text = ds.Tables[0].Rows[0]["issuer_bank_code"].ToString();
        lblAcquirerBank.Text = ds.Tables[0].Rows[0]["ACQUIRER_BANK_CODE"].ToString();
        lblMessageText.Text = ds.Tables[0].Rows[0]["message_text"].ToString();
        lblNoteText.Text = ds.Tables[0].Rows[0]["note_text"].ToString();
        // Parent claim, client number, product and event are shown but are not part of the
        // comparison below.
        lblParentClaimID.Text = ds.Tables[0].Rows[0]["parent_claim_id"].ToString();
        lblClientNumber.Text = ds.Tables[0].Rows[0]["client_number"].ToString();
        lblSAMAStatus.Text = ds.Tables[0].Rows[0]["sama_status"].ToString();
        lblProduct.Text = ds.Tables[0].Rows[0]["product_desc"].ToString();
        lblEventCode.Text= ds.Tables[0].Rows[0]["event"].ToString();
        lblFromAccount.Text = ds.Tables[0].Rows[0]["from_acct_desc"].ToString();
        lblToAccount.Text = ds.Tables[0].Rows[0]["to_acct_desc"].ToString();
        lblNewRRN.Text = ds.Tables[0].Rows[0]["new_rrn"].ToString();
        lblCreditIssuer.Text = ds.Tables[0].Rows[0]["credit_issuer"].ToString();
        lblCreditAquirer.Text = ds.Tables[0].Rows[0]["credit_acquirer"].ToString();
        lblDebitIssuer.Text = ds.Tables[0].Rows[0]["debit_issuer"].ToString();
        lblDebitAcquirer.Text = ds.Tables[0].Rows[0]["debit_acquirer"].ToString();
        //Get the previous values from the database set before amendment, if exits
        if (recordsCount == 2)
        {
            // Only a count of exactly two triggers the comparison. With one row, or with three or
            // more, nothing is highlighted.
            dbFromAccountDesc = ds.Tables[0].Rows[1]["from_acct_desc"].ToString();
            dbToAccountDesc = ds.Tables[0].Rows[1]["to_acct_desc"].ToString();
            dbNewRRN = ds.Tables[0].Rows[1]["new_rrn"].ToString();
            dbLastAmendmentDate = ds.Tables[0].Rows[1]["last_modified_by"].ToString();
            dbNoteText = ds.Tables[0].Rows[1]["note_text"].ToString();
            dbClaimStatus = ds.Tables[0].Rows[1]["claim_status"].ToString();
            dbMessageText = ds.Tables[0].Rows[1]["message_text"].ToString();
            dbSAMAStatus = ds.Tables[0].Rows[1]["sama_status"].ToString();
            dbCreditIssuer = ds.Tables[0].Rows[1]["credit_issuer"].ToString();
            dbCreditAcquirer = ds.Tables[0].Rows[1]["credit_acquirer"].ToString();
            dbDebitIssuer = ds.Tables[0].Rows[1]["debit_issuer"].ToString();
            dbDebitAcquirer = ds.Tables[0].Rows[1]["debit_acquirer"].ToString();
            dbClaimType = ds.Tables[0].Rows[1]["claim_type"].ToString();
            dbSAMAFileID = ds.Tables[0].Rows[1]["sama_file_id"].ToString();
            dbSAMAClaimID = ds.Tables[0].Rows[1]["org_claim_id"].ToString();
            dbCardNumber = ds.Tables[0].Rows[1]["card_number"].ToString();
            dbTransactionDate = ds.Tables[0].Rows[1]["tran_date"].ToString();
            dbTransactionTime = ds.Tables[0].Rows[1]["tran_time"].ToString();
            dbTerminalID = ds.Tables[0].Rows[1]["term_id"].ToString();
            dbTransactionCurrency = ds.Tables[0].Rows[1]["tran_curr"].ToString();
            dbTransactionAmount = ds.Tables[0].Rows[1]["tran_amount"].ToString();
            dbProcessCode = ds.Tables[0].Rows[1]["pcode"].ToString();
            dbTraceID = ds.Tables[0].Rows[1]["trace_id"].ToString();
            dbAuthorizationCode = ds.Tables[0].Rows[1]["auth_code"].ToString();
            dbRRN = ds.Tables[0].Rows[1]["rrn"].ToString();
            dbFinancialFlasg = ds.Tables[0].Rows[1]["financial_flag"].ToString();
            dbClaimSource = ds.Tables[0].Rows[1]["claim_source"].ToString();
            dbClaimCurrency = ds.Tables[0].Rows[1]["claim_curr"].ToString();
            dbClaimAmount = ds.Tables[0].Rows[1]["claim_amount"].ToString();
            dbONUSFileID = ds.Tables[0].Rows[1]["onus_file_id"].ToString();
            dbAcquirerBank = ds.Tables[0].Rows[1]["ACQUIRER_BANK_CODE"].ToString();
            dbIssuerBank = ds.Tables[0].Rows[1]["issuer_bank_code"].ToString();
            // comparison between the set before and after amendment, and highlight the changed values
            if (!dbFromAccountDesc.Equals(lblFromAccount.Text))
            {
                lblFromAccount.BackColor = Color.DarkGray;
                // When the new value is blank the gray label has no text, so bolding the caption
                // still marks the row. For example, a previous value "X" and a current "" gives a
                // gray lblFromAccount and a bold lblFromAccount1.
                if (lblFromAccount.Text.Trim().Length == 0)
                {
                    lblFromAccount1.Font.Bold = true;
                }
            }
            if (!dbToAccountDesc.Equals(lblToAccount.Text))
            {
                lblToAccount.BackColor = Color.DarkGray;
                if (lblToAccount.Text.Trim().Length == 0)
                {
                    lblToAccount1.Font.Bold = true;
                }
            }
            if (!dbNewRRN.Equals(lblNewRRN.Text))
            {
                lblNewRRN.BackColor = Color.DarkGray;
                if (lblNewRRN.Text.Trim().Length == 0)
                {
                    lblNewRRN1.Font.Bold = true;
                }
            }
            // The amendment-date field only gets a background highlight. It has no caption-bold
            // step.
            if (!dbLastAmendmentDate.Equals(lblLastAmendmentDate.Text))
            {
                lblLastAmendmentDate.BackColor = Color.DarkGray;
            }
            if (!dbNoteText.Equals(lblNoteText.Text))
            {
                lblNoteText.BackColor = Color.DarkGray;
                if (lblNoteText.Text.Trim().Length == 0)
                {
                    lblNoteText1.Font.Bold = true;
                }
            }

            // Status, like card number, date, time, terminal, currency, process code, trace,
            // authorization, RRN, financial flag, source, claim currency and the two bank codes,
            // is only shaded, with no bold step.
            if (!dbClaimStatus.Equals(lblClaimStatus.Text))
            {
                lblClaimStatus.BackColor = Color.DarkGray;
            }
            if (!dbMessageText.Equals(lblMessageText.Text))
            {
                lblMessageText.BackColor = Color.DarkGray;
                if (lblMessageText.Text.Trim().Length == 0)
                {
                    lblMessageText1.Font.Bold = true;
                }
            }
            if (!dbSAMAStatus.Equals(lblSAMAStatus.Text))
            {
                lblSAMAStatus.BackColor = Color.DarkGray;
                if (lblSAMAStatus.Text.Trim().Length == 0)
                {
                    lblSAMAStatus1.Font.Bold = true;
                }
            }
            if (!dbCreditIssuer.Equals(lblCreditIssuer.Text))
            {
                lblCreditIssuer.BackColor = Color.DarkGray;
                if (lblCreditIssuer.Text.Trim().Length == 0)
                {
                    lblCreditIssuer1.Font.Bold = true;
                }
            }
            if (!dbCreditAcquirer.Equals(lblCreditAquirer.Text))
            {
                lblCreditAquirer.BackColor = Color.DarkGray;
                if (lblCreditAquirer.Text.Trim().Length == 0)
                {
                    lblCreditAcquirer1.Font.Bold = true;
                }
            }
            if (!dbDebitIssuer.Equals(lblDebitIssuer.Text))
            {
                lblDebitIssuer.BackColor = Color.DarkGray;
                if (lblDebitIssuer.Text.Trim().Length == 0)
                {
                    lblDebitIssuer1.Font.Bold = true;
                }
            }
            if (!dbDebitAcquirer.Equals(lblDebitAcquirer.Text))
            {
                lblDebitAcquirer.BackColor = Color.DarkGray;
                if (lblDebitAcquirer.Text.Trim().Length == 0)
                {
                    lblDebitAcquirer1.Font.Bold = true;
                }
            }
            if (!dbClaimType.Equals(lblClaimType.Text))
            {
                lblClaimType.BackColor = Color.DarkGray;
                if (lblClaimType.Text.Trim().Length == 0)
                {
                    lblClaimType1.Font.Bold = true;
                }
            }
            if (!dbSAMAFileID.Equals(lblSAMAFileID.Text))
            {
                lblSAMAFileID.BackColor = Color.DarkGray;
                if (lblSAMAFileID.Text.Trim().Length == 0)
                {
                    lblSAMAFileID1.Font.Bold = true;
                }
            }
            if (!dbSAMAClaimID.Equals(lblSamaClaimId.Text))
            {
                lblSamaClaimId.BackColor = Color.DarkGray;
                if (lblSamaClaimId.Text.Trim().Length == 0)
                {
                    lblSamaClaimId1.Font.Bold = true;
                }
            }
            if (!dbCardNumber.Equals(lblCardNo.Text))
            {
                lblCardNo.BackColor = Color.DarkGray;
            }
            if (!dbTransactionTime.Equals(lblTransactionTime.Text))
            {
                lblTransactionTime.BackColor = Color.DarkGray;
            }
            if (!dbTransactionDate.Equals(lblTransactionDate.Text))
            {
                lblTransactionDate.BackColor = Color.DarkGray;
            }
            if (!dbTerminalID.Equals(lblTerminalID.Text))
            {
                lblTerminalID.BackColor = Color.DarkGray;
            }
            if (!dbTransactionCurrency.Equals(lblTransactionCurrency.Text))
            {
                lblTransactionCurrency.BackColor = Color.DarkGray;
            }
            // The transaction amount and the claim amount both use the bold-caption step when
            // their current value is blank.
            if (!dbTransactionAmount.Equals(lblTransactionAmount.Text))
            {
                lblTransactionAmount.BackColor = Color.DarkGray;
                if (lblTransactionAmount.Text.Trim().Length == 0)
                {
                    lblTransactionAmount1.Font.Bold = true;
                }
            }
            if (!dbProcessCode.Equals(lblProcessCode.Text))
            {
                lblProcessCode.BackColor = Color.DarkGray;
            }
            if (!dbTraceID.Equals(lblTraceID.Text))
            {
                lblTraceID.BackColor = Color.DarkGray;
            }
            if (!dbAuthorizationCode.Equals(lblAuthorizationCode.Text))
            {
                lblAuthorizationCode.BackColor = Color.DarkGray;
            }
            if (!dbRRN.Equals(lbl_RRN.Text))
            {
                lbl_RRN.BackColor = Color.DarkGray;
            }
            if (!dbFinancialFlasg.Equals(lblFinancialFlag.Text))
            {
                lblFinancialFlag.BackColor = Color.DarkGray;
            }
            if (!dbClaimSource.Equals(lblClaimSource.Text))
            {
                lblClaimSource.BackColor = Color.DarkGray;
            }
            if (!dbClaimCurrency.Equals(lblClaimCurrency.Text))
            {
                lblClaimCurrency.BackColor = Color.DarkGray;
            }
            if (!dbClaimAmount.Equals(lblClaimAmount.Text))
            {
                lblClaimAmount.BackColor = Color.DarkGray;
                if (lblClaimAmount.Text.Trim().Length == 0)
                {
                    lblClaimAmount1.Font.Bold = true;
                }
            }
            if (!dbONUSFileID.Equals(lblOnUsFileID.Text))
            {
                lblOnUsFileID.BackColor = Color.DarkGray;
                if (lblOnUsFileID.Text.Trim().Length == 0)
                {
                    lblOnUsFileID1.Font.Bold = true;
                }
            }
            // The bank codes are compared by their raw codes from the two rows, not by any
            // description.
            if (!dbIssuerBank.Equals(lblIssuerBank.Text))
            {
                lblIssuerBank.BackColor = Color.DarkGray;
            }
            if (!dbAcquirerBank.Equals(lblAcquirerBank.Text))
            {
                lblAcquirerBank.BackColor = Color.DarkGray;

            }
        }
    }

    /// <summary>
    /// Fires for each row as the grid creates it, including when rows are rebuilt on postback, so
    /// the hidden column stays hidden on every request.
    /// </summary>
    protected void GridView1_RowCreated(object sender, GridViewRowEventArgs e)
    {
        //hide the last amendment date column from the gridview
        if (e.Row.RowType == DataControlRowType.DataRow || e.Row.RowType == DataControlRowType.Header)
        {
            // Hiding the cell in both header and data rows keeps the headings aligned with the
            // data. Footer and pager rows are left unchanged.
            e.Row.Cells[11].Visible = false;
        }

    }
}
