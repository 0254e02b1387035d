/*
 * Lists ATM and POS claims on a search page. The first request fills four lookup drop-downs from
 * Oracle stored procedures and shows the ATM filter rows. A search checks the filters, then calls
 * loadClaims, which sends every filter, the session user id and a page number to one stored
 * procedure and binds the returned cursor to the grid. The page list reuses loadClaims for later
 * pages, and grid row commands open, inactivate or reset a claim and then reload page 1. A report
 * button packs the same filters into a query string and opens a report page in a new window.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.OracleClient;

public class POS_ClaimsATM : System.Web.UI.Page
{
    protected RadioButton rdATM;
    protected RadioButton rdPOS;
    protected TextBox txtClaimID;
    protected RadioButton rdClaimOnUS;
    protected RadioButton rdClaimOffUs;
    protected TextBox txtReference;
    protected TextBox txtCardNumber;
    protected HtmlTableRow rowATM;
    protected TextBox txtATMNo;
    protected HtmlTableRow rowATM2;
    protected TextBox txtClientNo;
    protected TextBox txtTermID;
    protected HtmlTableRow rowPOS;
    protected TextBox txtRetailerID;
    protected TextBox txtCardPOS;
    protected HtmlTableRow rowPOS2;
    protected RadioButton rdCH;
    protected RadioButton rdMER;
    protected HtmlTableRow rowPOS3;
    /// <summary>
    /// Filled by loadStatus from get_claim_status and sent as c_claim_status; choosing value "301"
    /// enables ddlSamaStatuses and the rdOnUs/rdOther pair.
    /// </summary>
    protected DropDownList ddlClaimType;
    /// <summary>
    /// Its selection is used only while the list is enabled; once ddlClaimType_SelectedIndexChanged
    /// disables it, both loaders send null for the action status.
    /// </summary>
    protected DropDownList ddlSamaStatuses;
    /// <summary>
    /// Filled by loadSamaClaimTypes and sent as p_sama_claim_type when a real entry is picked.
    /// </summary>
    protected DropDownList ddlClaimType2;
    protected RadioButton rdOnUs;
    protected RadioButton rdOther;
    /// <summary>
    /// The picker's date property is text, and the search checks rely on its length, not on a
    /// parsed date.
    /// </summary>
    protected UserControls_DatePicker dtTranDateFrom;
    protected UserControls_DatePicker dtTranDateTo;
    protected TextBox txtOrgClaimID;
    protected DropDownList ddlEvents;
    protected UserControls_DatePicker dtSamaFromDate;
    /// <summary>
    /// Enabled by ddlEvents_SelectedIndexChanged for a fixed set of event ids, but the loaders read
    /// only its index, so a selection is sent whether or not the list is enabled.
    /// </summary>
    protected DropDownList ddlATM_Type;
    protected UserControls_DatePicker dtSameToDate;
    protected Button btnSearch;
    protected Label lblError;
    protected GridView GridView1;
    /// <summary>
    /// Holds page numbers as plain text items "1" to totalPages; loadClaims rebuilds it only on a
    /// page-1 load.
    /// </summary>
    protected DropDownList ddlPages;
    protected Button btnAdd;
    protected Button btnAdd1;

    /// <summary>
    /// Lookup lists are bound only on the first request; postbacks use the items kept from that
    /// request, so rebinding here would replace the user's picks before the click handlers read
    /// them.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            loadStatus();
            loadEvents();
            loadSamaStatuses();
            loadSamaClaimTypes();
            // Calls the ATM handler directly so the first view shows the ATM rows and hides the
            // POS rows and btnAdd1.
            rdATM_CheckedChanged(sender, e);
        }

        // Runs on every request before the postback event handlers, so a message a handler sets
        // shows for that one response only.
        lblError.Text = "";
    }


    /// <summary>
    /// Fills ddlEvents from LOOKUP_GETTER.get_events for product 1; the output cursor becomes the
    /// DataSet's first table, which the list binds to.
    /// </summary>
    void loadEvents()
    {
        ddlEvents.Items.Clear();
        string connection = Helper.dbConnection();
        OracleConnection conn = new OracleConnection(connection);
        conn.Open();

        OracleCommand cmd = new OracleCommand();
        cmd.Connection = conn;
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "LOOKUP_GETTER.get_events";
        cmd.Parameters.Add("p_product", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_recon_events", OracleType.Cursor).Direction = ParameterDirection.Output;


        cmd.Parameters["p_product"].Value = 1;

        OracleDataAdapter ad = new OracleDataAdapter(cmd);
        DataSet ds = new DataSet();
        ad.Fill(ds);

        ddlEvents.DataSource = ds;
        ddlEvents.DataBind();
        conn.Close();

        // Inserted after DataBind so it sits at index 0; loadClaims and loadClaimsReport treat
        // index 0 as no event filter.
        ddlEvents.Items.Insert(0, "------ Events ------");
    }


    /// <summary>
    /// Fills ddlSamaStatuses from the cursor returned by get_claim_samastatus and puts an "All"
    /// entry at index 0, which the loaders map to null.
    /// </summary>
    void loadSamaStatuses()
    {

        string connection = Helper.dbConnection();
        OracleConnection conn = new OracleConnection(connection);
        conn.Open();

        OracleCommand cmd = new OracleCommand();
        cmd.Connection = conn;
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "poslookup_getter.get_claim_samastatus";
        cmd.Parameters.Add("p_output", OracleType.Cursor).Direction = ParameterDirection.Output;

        OracleDataAdapter ad = new OracleDataAdapter(cmd);
        DataSet ds = new DataSet();
        ad.Fill(ds);


        ddlSamaStatuses.DataSource = ds;
        ddlSamaStatuses.DataBind();
        ddlSamaStatuses.Items.Insert(0, "------ All ------");
        conn.Close();
    }



    /// <summary>
    /// Fills ddlClaimType2 from GET_SAMA_CLAIM_TYPES, with an "All" entry at index 0 that the
    /// loaders map to null.
    /// </summary>
    void loadSamaClaimTypes()
    {

        string connection = Helper.dbConnection();
        OracleConnection conn = new OracleConnection(connection);
        conn.Open();

        OracleCommand cmd = new OracleCommand();
        cmd.Connection = conn;
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "lookup_getter.GET_SAMA_CLAIM_TYPES";
        cmd.Parameters.Add("p_output", OracleType.Cursor).Direction = ParameterDirection.Output;

        OracleDataAdapter ad = new OracleDataAdapter(cmd);
        DataSet ds = new DataSet();
        ad.Fill(ds);


        ddlClaimType2.DataSource = ds;
        ddlClaimType2.DataBind();
        ddlClaimType2.Items.Insert(0, "------ All ------");
        conn.Close();
    }



    /// <summary>
    /// Fills ddlClaimType, the claim status list, from get_claim_status, with an "All" placeholder
    /// at index 0.
    /// </summary>
    private void loadStatus()
    {
        string connection = Helper.dbConnection();
        OracleConnection conn = new OracleConnection(connection);
        conn.Open();

        OracleCommand cmd = new OracleCommand();
        cmd.Connection = conn;
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "poslookup_getter.get_claim_status";
        // The output cursor is named p_claim_id here, but it carries the list of claim statuses.
        cmd.Parameters.Add("p_claim_id", OracleType.Cursor).Direction = ParameterDirection.Output;

        OracleDataAdapter ad = new OracleDataAdapter(cmd);
        DataSet ds = new DataSet();
        ad.Fill(ds);


        ddlClaimType.DataSource = ds;
        ddlClaimType.DataBind();
        ddlClaimType.Items.Insert(0, "------ All ------");
        conn.Close();
    }



    protected void btnAdd_Click(object sender, EventArgs e)
    {
        Response.Redirect("AddClaim.aspx?p=1");

    }

    protected void btnAdd1_Click(object sender, EventArgs e)
    {
        Response.Redirect("AddMClaim1.aspx");

    }

    /// <summary>
    /// Searches with page 1 after two checks: a date range needs both ends, and unless ddlClaimType
    /// is "301" with action status "1", at least one key field must be filled.
    /// </summary>
    protected void btnSearch_Click(object sender, EventArgs e)
    {
        // Trimmed values are written back to the boxes because loadClaims reads the boxes directly
        // and maps Length 0 to null, so a box holding only spaces becomes no filter.
        txtClaimID.Text = txtClaimID.Text.Trim();
        txtReference.Text = txtReference.Text.Trim();
        txtCardNumber.Text = txtCardNumber.Text.Trim();
        txtATMNo.Text = txtATMNo.Text.Trim();
        txtOrgClaimID.Text = txtOrgClaimID.Text.Trim();

        // Rejects exactly one filled date: From empty with a To of, say, 10 characters fails,
        // while both empty or both filled pass on to the next check.
        if ((dtTranDateFrom.date.Trim().Equals("") && dtTranDateTo.date.Trim().Length > 3) 
            || (dtTranDateTo.date.Trim().Equals("") && dtTranDateFrom.date.Trim().Length > 3))
        {
            lblError.Text = "Please Enter both (From and To) Date";
        }
        else
        {
            // This pair of selections skips the required-field check, so the search may run with
            // every text box empty.
            if (ddlClaimType.SelectedValue.ToString() == "301" && ddlSamaStatuses.SelectedValue.ToString() == "1")
            {
                loadClaims(Helper.gridSize(), 1);
            }
            else
            {
                // Fails only when all four boxes are empty and neither date is exactly 6
                // characters long; a date of any other length doesn't count as a filled field. The
                // reference box is not part of this check.
                if (txtATMNo.Text.Length == 0 && txtCardNumber.Text.Length == 0 &&
                    txtClaimID.Text.Length == 0 && txtOrgClaimID.Text.Length == 0 && dtTranDateFrom.date.Length != 6 && dtTranDateTo.date.Length != 6)
                {
                    lblError.Text = "Please enter at least one of the marked(*) fields";
                }
                else
                {
                    loadClaims(Helper.gridSize(), 1);
                }

            }
        }
    }

    protected void ddlPages_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Items were added as plain numbers, so the selected value parses straight to the page to
        // fetch; the filter boxes are read again, so edits made since the last search also apply.
        int p = int.Parse(ddlPages.SelectedValue);
        loadClaims(Helper.gridSize(), p);
    }


    /// <summary>
    /// Sends every filter to claim_process.get_atmposclaim_info, with empty boxes and index-0 lists
    /// turned into Oracle nulls. The p_getclaim_atmpos cursor fills the grid and p_total_pages
    /// sizes the page list.
    /// </summary>
    private void loadClaims(int pageSize, int pageNumber)
    {

        string connection = Helper.dbConnection();
        OracleConnection conn = new OracleConnection(connection);
        conn.Open();

        OracleCommand cmd = new OracleCommand();
        cmd.Connection = conn;
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "claim_process.get_atmposclaim_info";
        cmd.Parameters.Add("c_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("c_claim_id", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("c_card_number", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("c_rrn", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_claim_date_from", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_claim_date_To", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_on_off_Us_Flag", OracleType.VarChar).Direction = ParameterDirection.Input;

        cmd.Parameters.Add("c_product", OracleType.Number).Direction = ParameterDirection.Input;

        cmd.Parameters.Add("c_client_number", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("c_retailer_id", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("c_term_id", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("c_claim_status", OracleType.VarChar).Direction = ParameterDirection.Input;

        cmd.Parameters.Add("p_atm_num", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_onus", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_mer_ch", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_org_claim_id", OracleType.VarChar).Direction = ParameterDirection.Input;

        cmd.Parameters.Add("p_EventId", OracleType.VarChar).Direction = ParameterDirection.Input;

        cmd.Parameters.Add("p_claim_action_status", OracleType.VarChar).Direction = ParameterDirection.Input;


        cmd.Parameters.Add("p_page_size", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_page_num", OracleType.Number).Direction = ParameterDirection.Input;

        cmd.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_getclaim_atmpos", OracleType.Cursor).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_total_pages", OracleType.Number).Direction = ParameterDirection.Output;

        // Each text filter follows one rule: a non-empty box is sent as text, an empty one as
        // OracleString.Null.
        if (txtClaimID.Text.Length > 0)
            cmd.Parameters["c_claim_id"].Value = txtClaimID.Text;
        else
            cmd.Parameters["c_claim_id"].Value = OracleString.Null;

        if (txtReference.Text.Length > 0)
            cmd.Parameters["c_rrn"].Value = txtReference.Text;
        else
            cmd.Parameters["c_rrn"].Value = OracleString.Null;

        // Both claim dates are sent as raw text even when empty, unlike the other filters, which
        // become null.
        cmd.Parameters["p_claim_date_from"].Value = dtTranDateFrom.date;
        cmd.Parameters["p_claim_date_To"].Value = dtTranDateTo.date;


        // With neither on/off radio checked, the flag is an empty string rather than null.
        if (rdClaimOnUS.Checked)
            cmd.Parameters["p_on_off_Us_Flag"].Value = "on-us";
        else if (rdClaimOffUs.Checked)
            cmd.Parameters["p_on_off_Us_Flag"].Value = "off-us";
        else
            cmd.Parameters["p_on_off_Us_Flag"].Value = "";

        if (txtClientNo.Text.Length > 0)
            cmd.Parameters["c_client_number"].Value = txtClientNo.Text;
        else
            cmd.Parameters["c_client_number"].Value = OracleString.Null;

        if (txtRetailerID.Text.Length > 0)
            cmd.Parameters["c_retailer_id"].Value = txtRetailerID.Text;
        else
            cmd.Parameters["c_retailer_id"].Value = OracleString.Null;

        if (txtTermID.Text.Length > 0)
            cmd.Parameters["c_term_id"].Value = txtTermID.Text;
        else
            cmd.Parameters["c_term_id"].Value = OracleString.Null;

        if (txtATMNo.Text.Length > 0)
            cmd.Parameters["p_atm_num"].Value = txtATMNo.Text;
        else
            cmd.Parameters["p_atm_num"].Value = OracleString.Null;


        // Product is fixed at 1, the same value loadEvents uses, and p_mer_ch is always null, so
        // rdCH and rdMER do not change this search.
        cmd.Parameters["c_product"].Value = "1";
        cmd.Parameters["p_mer_ch"].Value = OracleNumber.Null;


        if (txtCardNumber.Text.Length > 0)
            cmd.Parameters["c_card_number"].Value = txtCardNumber.Text;
        else
            cmd.Parameters["c_card_number"].Value = OracleString.Null;

        // Index 0 is the inserted placeholder, so it maps to null; the other list filters below
        // use the same rule.
        if (ddlClaimType.SelectedIndex > 0)
            cmd.Parameters["c_claim_status"].Value = ddlClaimType.SelectedValue;
        else
            cmd.Parameters["c_claim_status"].Value = OracleString.Null;

        if (txtOrgClaimID.Text.Length > 0)
            cmd.Parameters["p_org_claim_id"].Value = txtOrgClaimID.Text;
        else
            cmd.Parameters["p_org_claim_id"].Value = OracleString.Null;

        if (ddlEvents.SelectedIndex > 0)
            cmd.Parameters["p_EventId"].Value = ddlEvents.SelectedValue;
        else
            cmd.Parameters["p_EventId"].Value = OracleString.Null;

        // A disabled list sends null even if it still shows a selection, so the action status
        // filters only while the list is enabled.
        if (ddlSamaStatuses.Enabled == false)
            cmd.Parameters["p_claim_action_status"].Value = OracleString.Null;
        else if (ddlSamaStatuses.SelectedIndex > 0)
            cmd.Parameters["p_claim_action_status"].Value = ddlSamaStatuses.SelectedValue;
        else
            cmd.Parameters["p_claim_action_status"].Value = OracleString.Null;

        // p_onus is never null: it is "C" when the radio pair is disabled or rdOnUs is checked,
        // and "S" when the pair is enabled and rdOnUs is not checked, including when neither is
        // checked.
        if (rdOnUs.Enabled == true)
        {
            if (rdOnUs.Checked == true)
                cmd.Parameters["p_onus"].Value = "C";
            else
                cmd.Parameters["p_onus"].Value = "S";
        }
        else
        {
            cmd.Parameters["p_onus"].Value = "C";
        }
    

        cmd.Parameters.Add("p_atmType", OracleType.VarChar).Direction = ParameterDirection.Input;


        if (ddlATM_Type.SelectedIndex > 0)
            cmd.Parameters["p_atmType"].Value = ddlATM_Type.SelectedValue;
        else
            cmd.Parameters["p_atmType"].Value = OracleString.Null;

        cmd.Parameters.Add("p_sama_from_date", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_sama_to_date", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_sama_claim_type", OracleType.VarChar).Direction = ParameterDirection.Input;


        // The two date pickers are checked on their own, so one end may be sent while the other is
        // null.
        if (dtSamaFromDate.date.Length > 0)
            cmd.Parameters["p_sama_from_date"].Value = dtSamaFromDate.date;
        else
            cmd.Parameters["p_sama_from_date"].Value = OracleString.Null;

        if (dtSameToDate.date.Length > 0)
            cmd.Parameters["p_sama_to_date"].Value = dtSameToDate.date;
        else
            cmd.Parameters["p_sama_to_date"].Value = OracleString.Null;

        if (ddlClaimType2.SelectedIndex > 0)
            cmd.Parameters["p_sama_claim_type"].Value = ddlClaimType2.SelectedValue;
        else
            cmd.Parameters["p_sama_claim_type"].Value = OracleString.Null;

        cmd.Parameters["p_page_size"].Value = pageSize;
        cmd.Parameters["p_page_num"].Value = pageNumber;

        cmd.Parameters["p_lang"].Value = "EN";
        // Session["uid"] must be set; calling ToString on a missing entry throws before the
        // procedure runs.
        cmd.Parameters["c_current_uid"].Value = Session["uid"].ToString();

        OracleDataAdapter ad = new OracleDataAdapter(cmd);
        DataSet ds = new DataSet();
        // Fill runs the procedure and reads the cursor, which also fills the output parameters
        // read next.
        ad.Fill(ds);

        // A null page total would turn into empty text here and make int.Parse throw.
        int totalPages = int.Parse(cmd.Parameters["p_total_pages"].Value.ToString());

        conn.Close();

        GridView1.DataSource = ds;
        GridView1.DataBind();

        // Only a page-1 load rebuilds the list, so picking page 3 keeps the items and that
        // selection; a total of 4 gives items "1" to "4", and a total of 0 leaves the list empty.
        if (pageNumber == 1)
        {
            ddlPages.Items.Clear();
            for (int i = 1; i <= totalPages; i++)
            {
                ddlPages.Items.Add(i.ToString());
            }
        }
    }


    /// <summary>
    /// CommandArgument is parsed as a row index into DataKeys to get the claim id; "i" opens the
    /// claim, "d" inactivates it and "r" resets it.
    /// </summary>
    protected void GridView1_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        if (e.CommandName.Equals("i"))
        {
            int index = int.Parse(e.CommandArgument.ToString());
            string id = GridView1.DataKeys[index].Value.ToString();

            // The id is escaped for a JavaScript string before it goes inside the window.open
            // literal, and the script runs when the response loads.
            ScriptManager.RegisterClientScriptBlock(this, typeof(string), "new window", "window.open('InvestigateClaim.aspx?clID=" + HttpUtility.JavaScriptStringEncode(id) + "','Redirect')", true);

        }
        else if (e.CommandName.Equals("d"))
        {
            int index = int.Parse(e.CommandArgument.ToString());
            string id = GridView1.DataKeys[index].Value.ToString();

            string error = "";

            // error receives the procedure's message in both cases, but it is shown only on
            // failure, when the label keeps its existing colour.
            bool del = Delete(id, ref error);

            if (del)
            {
                lblError.ForeColor = System.Drawing.Color.DarkGreen;
                lblError.Text = "Claim Inactivated Successful";
            }
            else
                lblError.Text = error;

        }
        else if (e.CommandName.Equals("r"))
        {
            int index = int.Parse(e.CommandArgument.ToString());
            string id = GridView1.DataKeys[index].Value.ToString();

            string error = "";

            bool del = Reset(id, ref error);

            if (del)
            {
                lblError.ForeColor = System.Drawing.Color.DarkGreen;
                lblError.Text = "Claim Reset Successful";
            }
            else
                lblError.Text = error;

        }

        // Each command, including an unknown name, reloads page 1 with the current filter boxes,
        // which also rebuilds ddlPages.
        loadClaims(Helper.gridSize(), 1);

    }



    /// <summary>
    /// Inactivates one claim through claim_process.inactive_claim_info; the index parameter holds
    /// the claim id, and success means p_res_code reads "0".
    /// </summary>
    private bool Delete(string index, ref string error)
    {

        string connection = Helper.dbConnection();
        OracleConnection conn = new OracleConnection(connection);
        conn.Open();

        OracleCommand cmd = new OracleCommand();
        cmd.Connection = conn;
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "claim_process.inactive_claim_info";
        cmd.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_claim_id", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;

        cmd.Parameters["p_claim_id"].Value = index;
        cmd.Parameters["p_lang"].Value = "EN";
        cmd.Parameters["p_current_uid"].Value = Session["uid"].ToString();

        cmd.ExecuteNonQuery();
        conn.Close();

        // Output parameters keep their values after Close, so they are read here; a null code
        // reads as empty text and counts as failure.
        string resCode = cmd.Parameters["p_res_code"].Value.ToString();
        error = cmd.Parameters["p_res_msg"].Value.ToString();




        if (resCode == "0")
            return true;
        else
            return false;

    }

    /// <summary>
    /// Resets one claim through resetclm_to_orgclmstatus, using the same parameters and result
    /// rules as Delete: "0" in p_res_code is success, and p_res_msg goes to error.
    /// </summary>
    private bool Reset(string index, ref string error)
    {

        string connection = Helper.dbConnection();
        OracleConnection conn = new OracleConnection(connection);
        conn.Open();

        OracleCommand cmd = new OracleCommand();
        cmd.Connection = conn;
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "claim_process.resetclm_to_orgclmstatus";
        cmd.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_claim_id", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;

        cmd.Parameters["p_claim_id"].Value = index;
        cmd.Parameters["p_lang"].Value = "EN";
        cmd.Parameters["p_current_uid"].Value = Session["uid"].ToString();

        cmd.ExecuteNonQuery();
        conn.Close();

        string resCode = cmd.Parameters["p_res_code"].Value.ToString();
        error = cmd.Parameters["p_res_msg"].Value.ToString();




        if (resCode == "0")
            return true;
        else
            return false;

    }

    /// <summary>
    /// Shows the two ATM rows and hides the three POS rows and btnAdd1; Page_Load also calls it on
    /// the first request.
    /// </summary>
    protected void rdATM_CheckedChanged(object sender, EventArgs e)
    {
        rowATM.Visible = true;
        rowATM2.Visible = true;
        rowPOS.Visible = false;
        rowPOS2.Visible = false;
        rowPOS3.Visible = false;

        btnAdd1.Visible = false;
    }

    /// <summary>
    /// Mirror of the ATM handler: shows the POS rows and btnAdd1 and hides the ATM rows. Hidden
    /// boxes are still read by the loaders.
    /// </summary>
    protected void rdPOS_CheckedChanged(object sender, EventArgs e)
    {
        rowATM.Visible = false;
        rowATM2.Visible = false;
        rowPOS.Visible = true;
        rowPOS2.Visible = true;
        rowPOS3.Visible = true;

        btnAdd1.Visible = true;

    }

    /// <summary>
    /// Asks CLAIM_SECURITY.get_auth_user_claim about one claim, passing the session uid as both the
    /// current and the checked user; it returns true only when p_out_auth_user is exactly "1".
    /// </summary>
    private bool authenticateUser(string claimID)
    {

        string connection = Helper.dbConnection();
        OracleConnection conn = new OracleConnection(connection);
        conn.Open();

        OracleCommand cmd = new OracleCommand();
        cmd.Connection = conn;
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "CLAIM_SECURITY.get_auth_user_claim";
        cmd.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_claim_id", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_user_id", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_out_auth_user", OracleType.VarChar, 250).Direction = ParameterDirection.Output;


        cmd.Parameters["p_claim_id"].Value = claimID;
        cmd.Parameters["p_user_id"].Value = Session["uid"].ToString();
        cmd.Parameters["p_lang"].Value = "EN";
        cmd.Parameters["p_current_uid"].Value = Session["uid"].ToString();

        cmd.ExecuteNonQuery();
        conn.Close();

        string authUser = cmd.Parameters["p_out_auth_user"].Value.ToString();




        if (authUser == "1")
            return true;
        else
            return false;

    }

    protected void GridView1_SelectedIndexChanged(object sender, EventArgs e)
    {

    }

    /// <summary>
    /// Value "301" enables the action status list and the rdOnUs/rdOther pair. Any other value
    /// disables them, which makes the loaders send a null action status and "C" for p_onus.
    /// </summary>
    protected void ddlClaimType_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (ddlClaimType.SelectedValue == "301")
        {
            ddlSamaStatuses.Enabled = true;
            rdOnUs.Enabled = true;
            rdOther.Enabled = true;
        }
        else
        {
            ddlSamaStatuses.Enabled = false;
            rdOnUs.Enabled = false;
            rdOther.Enabled = false;
        }
    }

    /// <summary>
    /// A fixed set of event ids enables ddlATM_Type; the placeholder and every other id disable it.
    /// </summary>
    protected void ddlEvents_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (ddlEvents.SelectedValue == "4"
            || ddlEvents.SelectedValue == "10"
            || ddlEvents.SelectedValue == "12"
            || ddlEvents.SelectedValue == "13"
            || ddlEvents.SelectedValue == "111"
            || ddlEvents.SelectedValue == "112"
            || ddlEvents.SelectedValue == "113"
            || ddlEvents.SelectedValue == "114"
            || ddlEvents.SelectedValue == "115")
            ddlATM_Type.Enabled = true;
        else
            ddlATM_Type.Enabled = false;
    }

    protected void ddlATM_Type_SelectedIndexChanged(object sender, EventArgs e)
    {

    }


    /// <summary>
    /// Uses the same trimming and the same "301"/"1" exception as btnSearch_Click, but has no
    /// date-pair check, and a date never counts as a filled field here.
    /// </summary>
    protected void btnGenReport_Click(object sender, EventArgs e)
    {
        txtClaimID.Text = txtClaimID.Text.Trim();
        txtReference.Text = txtReference.Text.Trim();
        txtCardNumber.Text = txtCardNumber.Text.Trim();
        txtATMNo.Text = txtATMNo.Text.Trim();
        txtOrgClaimID.Text = txtOrgClaimID.Text.Trim();

       

        if (ddlClaimType.SelectedValue.ToString() == "301" && ddlSamaStatuses.SelectedValue.ToString() == "1")
        {
            loadClaimsReport();
        }
        else
        {
            if (txtATMNo.Text.Length == 0 && txtCardNumber.Text.Length == 0 &&
                txtClaimID.Text.Length == 0 && txtOrgClaimID.Text.Length == 0)
            {
                lblError.Text = "please enter at least one of the marked fields";
            }
            else
            {
                loadClaimsReport();
            }

        }


    }

    /// <summary>
    /// Collects the same filters as loadClaims into strings for the report page. Values not read
    /// from the form keep their starting values: an empty p_claim_date, p_mer_ch of -1, page size
    /// and number of 0, and p_lang "EN".
    /// </summary>
    private void loadClaimsReport()
    {

        string c_current_uid = "";
        string c_claim_id = "";
        string c_card_number = "";
        string c_rrn = "";
        string p_claim_date = "";
        string c_product = "";
        string c_client_number = "";
        string c_retailer_id = "";
        string c_term_id = "";
        string c_claim_status = "";
        string p_atm_num = "";
        string p_onus = "";
        int p_mer_ch = -1;
        string p_org_claim_id = "";
        string p_EventId = "";
        string p_claim_action_status = "";
        string p_atmType = "";
        string p_sama_from_date = "";
        string p_sama_to_date = "";
        string p_sama_claim_type = "";
        int p_page_size = 0;
        int p_page_num = 0;
        string p_lang = "EN";



        if (txtClaimID.Text.Length > 0)
            c_claim_id = txtClaimID.Text;
        else
            c_claim_id = null;

        if (txtReference.Text.Length > 0)
            c_rrn = txtReference.Text;
        else
            c_rrn = null;

        if (txtClientNo.Text.Length > 0)
            c_client_number = txtClientNo.Text;
        else
            c_client_number = null;

        if (txtRetailerID.Text.Length > 0)
            c_retailer_id = txtRetailerID.Text;
        else
            c_retailer_id = null;

        if (txtTermID.Text.Length > 0)
            c_term_id = txtTermID.Text;
        else
            c_term_id = null;

        if (txtATMNo.Text.Length > 0)
            p_atm_num = txtATMNo.Text;
        else
            p_atm_num = null;


        c_product = "1";

       

        if (txtCardNumber.Text.Length > 0)
            c_card_number = txtCardNumber.Text;
        else
            c_card_number = null;

        if (ddlClaimType.SelectedIndex > 0)
            c_claim_status = ddlClaimType.SelectedValue;
        else
            c_claim_status = null;

        if (txtOrgClaimID.Text.Length > 0)
            p_org_claim_id = txtOrgClaimID.Text;
        else
            p_org_claim_id = null;

        if (ddlEvents.SelectedIndex > 0)
            p_EventId = ddlEvents.SelectedValue;
        else
            p_EventId = null;

        if (ddlSamaStatuses.Enabled == false)
            p_claim_action_status = null;
        else if (ddlSamaStatuses.SelectedIndex > 0)
            p_claim_action_status = ddlSamaStatuses.SelectedValue;
        else
            p_claim_action_status = null;

        if (rdOnUs.Enabled == true)
        {
            if (rdOnUs.Checked == true)
                p_onus = "C";
            else
                p_onus = "S";
        }
        else
        {
            p_onus = "C";
        }

        if (ddlATM_Type.SelectedIndex > 0)
            p_atmType = ddlATM_Type.SelectedValue;
        else
            p_atmType = null;

        if (dtSamaFromDate.date.Length > 0)
            p_sama_from_date = dtSamaFromDate.date;
        else
            p_sama_from_date = null;

        if (dtSameToDate.date.Length > 0)
            p_sama_to_date = dtSameToDate.date;
        else
            p_sama_to_date = null;

        if (ddlClaimType2.SelectedIndex > 0)
            p_sama_claim_type = ddlClaimType2.SelectedValue;
        else
            p_sama_claim_type = null;

       
        c_current_uid = Session["uid"].ToString();

        // A null filter adds nothing to the string, so an unset filter arrives as an empty
        // parameter; for example, only claim id X gives "&c_claim_id=X&c_card_number=&c_rrn=&...".
        string url = "rpt=506" +
            "&c_current_uid=" + c_current_uid +
            "&c_claim_id=" + c_claim_id +
            "&c_card_number=" + c_card_number +
            "&c_rrn=" + c_rrn +
            "&p_claim_date=" + p_claim_date +
            "&c_product=" + c_product +
            "&c_client_number=" + c_client_number +
            "&c_retailer_id=" + c_retailer_id +
            "&c_term_id=" + c_term_id +
            "&c_claim_status=" + c_claim_status +
            "&p_atm_num=" + p_atm_num +
            "&p_onus=" + p_onus +
            "&p_mer_ch=" + p_mer_ch +
            "&p_org_claim_id=" + p_org_claim_id +
            "&p_EventId=" + p_EventId +
            "&p_claim_action_status=" + p_claim_action_status +
            "&p_atmType=" + p_atmType +
            "&p_sama_from_date=" + p_sama_from_date +
            "&p_sama_to_date=" + p_sama_to_date +
            "&p_sama_claim_type=" + p_sama_claim_type +
            "&p_page_size=" + p_page_size +
            "&p_page_num=" + p_page_num +
            "&p_lang=" + p_lang;

        // The query is escaped for the script string literal, and naming the window "Report" lets
        // later clicks load into that same window.
        ScriptManager.RegisterClientScriptBlock(this, typeof(string), "new window", "window.open('../Reports/Default.aspx?" + HttpUtility.JavaScriptStringEncode(url) + "','Report')", true);
    }
}
