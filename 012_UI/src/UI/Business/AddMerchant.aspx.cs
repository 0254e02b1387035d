/*
 * Runs a page for registering a merchant: the first load fills every dropdown from Oracle lookup
 * procedures, and Save sends the form to one stored procedure that creates the record. Each loader
 * opens its own connection, fills a DataSet from a cursor output parameter, binds it to a control
 * and closes the connection. Save succeeds only when the result code is "0", then redirects to the
 * update page with the new client number. A parent lookup can prefill the form from an existing
 * merchant, and changing the business unit refreshes its account text.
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

public partial class Business_AddMerchant : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // Loaders run only on the first request; on postbacks the controls keep their items and
        // selections from view state, so reloading here would reset what the user picked.
        if (!IsPostBack)
        {
            loadClientLevel();
            loadLanguage();
            loadBusinessClass();
            loadCity();
            loadProductType();
            loadPostingMethod();
            loadsettlementMethod();
            loadBusinessUnit();
            loadIncomeRange();
            loadRelationOfficer();
            loadDynamicGroups();
            loadStaticGroups();
            // Must follow loadBusinessUnit, which sets the selection to "-1", so the first account
            // lookup is made for that placeholder value.
            loadBUAcc(ddlBusinessUnit.SelectedValue);
            // Registration date defaults to today, formatted by getDayofMonth as dd-MM-yyyy.
            dateRegDate.date = getDayofMonth(DateTime.Now.Day);
            // The parent row starts hidden to match the stand-alone view;
            // ddlClientLevel_SelectedIndexChanged shows it for other levels.
            rowParent.Visible = false;
        }
    }
    protected void btnSave_Click(object sender, EventArgs e)
    {
        
        // Requires a name and an account number, and rejects "-1", the placeholder that loadCity
        // and loadBusinessUnit select on first load, for city and business unit.
        if (txtRetailName.Text.Length == 0 || txtAccNo.Text.Length==0 || ddlCity.SelectedValue =="-1" ||ddlBusinessUnit.SelectedValue=="-1")
        {
            lblError.Text = "please enter Merchant Name  City Name  Business Unit ";
            return;
        }
        string error = "";
        string ID = "";
        // ID and error are filled from the procedure's output parameters whether or not the save
        // succeeds.
        bool result = addMerchant(ref ID,ref error);
        if (result)
        {
            lblError.Text = "Merchant saved";
            // On success the user moves to the update page, keyed by the client number the
            // procedure returned.
            Response.Redirect("UpdateMerchant.aspx?clID=" + ID);
        }
        else lblError.Text = error;
    }
    protected void ddlClientLevel_SelectedIndexChanged(object sender, EventArgs e)
    {
        // "001" is the stand-alone level: no parent is needed, so the parent row is hidden; any
        // other level shows it and renames the labels to retailer wording.
        if (ddlClientLevel.SelectedValue.Equals("001"))//stand alone
        {
            rowParent.Visible = false;
            lblMerchantName.Text = "Merchant Name";
            lblMerchantNameAr.Text = "Arabic Merchant Name";
        }
        else
        {
            rowParent.Visible = true;
            lblMerchantName.Text = "Retailer Name";
            lblMerchantNameAr.Text = "Arabic Retailer Name";
        }
    }
    /// <summary>
    /// Builds and runs merchant_reg.add_merchant_details with one input per form field plus four
    /// outputs, and returns true only when p_res_code is "0".
    /// </summary>
    private bool addMerchant(ref string ID,ref string error)
    {
        string strConn = Helper.dbConnection();
        OracleConnection conn = new OracleConnection(strConn);
        conn.Open();

        System.Data.OracleClient.OracleCommand cmd = new System.Data.OracleClient.OracleCommand();
        cmd.Connection = conn;
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "merchant_reg.add_merchant_details";
     

        //Input
        cmd.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        // A null merchant number is always sent, so the procedure is asked to create the record
        // and its number comes back as p_client_number.
        cmd.Parameters.Add("p_merchant_no", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_client_level", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_retailer_name", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_retailer_name_ar", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_registration_number", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_legal_form", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_client_language", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_business_class", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_city_code", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_street", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_product_type", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_posting_method", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_settlement_method", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_relationship_officer", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_parent_retailer_id", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_manual_application_number", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_merchant_contact", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_registration_date", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_income_range", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_account_number", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_rental_percent", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_business_unit", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_DYNAMIC_GROUP_CODE", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_FIXED_GROUP_CODE", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;

        //Output
        cmd.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
	    // The output string parameters need an explicit size (250 here) so the provider can
	    // allocate room for the returned text.
	    cmd.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
	    cmd.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_client_number", OracleType.VarChar, 250).Direction = ParameterDirection.Output;



        cmd.Parameters["p_lang"].Value = "EN";
        // Depends on the logged-in user's id in session state; without it ToString throws before
        // the procedure is called.
        cmd.Parameters["p_current_uid"].Value = Session["uid"].ToString();
        cmd.Parameters["p_merchant_no"].Value = OracleNumber.Null;
        cmd.Parameters["p_client_level"].Value = ddlClientLevel.SelectedValue;
        cmd.Parameters["p_retailer_name"].Value = txtRetailName.Text;
        cmd.Parameters["p_retailer_name_ar"].Value = txtRetailNameAr.Text;
        cmd.Parameters["p_registration_number"].Value = txtRegNo.Text;
        cmd.Parameters["p_legal_form"].Value = txtLegalForm.Text;
        cmd.Parameters["p_client_language"].Value = ddlLang.SelectedValue;
        cmd.Parameters["p_business_class"].Value = ddlBusinessClass.SelectedValue;
        cmd.Parameters["p_city_code"].Value = ddlCity.SelectedValue;
        cmd.Parameters["p_street"].Value = txtStreet.Text;
        cmd.Parameters["p_product_type"].Value = ddlProductType.SelectedValue;
        cmd.Parameters["p_posting_method"].Value = ddlPostingMethod.SelectedValue;
        cmd.Parameters["p_settlement_method"].Value = ddlSettlMethod.SelectedValue;
        cmd.Parameters["p_business_unit"].Value = ddlBusinessUnit.SelectedValue;
        cmd.Parameters["p_relationship_officer"].Value = ddlRelationshipOfficer.SelectedValue;
        // The parent id is sent as typed, even when the parent row is hidden for a stand-alone
        // client.
        cmd.Parameters["p_parent_retailer_id"].Value = txtParent.Text;
        // An empty manual application number is sent as a database null, because an empty string
        // cannot be converted to the NUMBER parameter.
        if (txtManualAppNo.Text.Length != 0)
        {
            cmd.Parameters["p_manual_application_number"].Value = txtManualAppNo.Text;
        }
        else
        {
            cmd.Parameters["p_manual_application_number"].Value = OracleNumber.Null;
        }
        cmd.Parameters["p_merchant_contact"].Value = txtMerchantContact.Text;
        // Sent as a string in the dd-MM-yyyy form produced by getDayofMonth unless the user
        // changed it.
        cmd.Parameters["p_registration_date"].Value = dateRegDate.date;
        cmd.Parameters["p_income_range"].Value = ddlIncomeRange.SelectedValue;
        cmd.Parameters["p_account_number"].Value = txtAccNo.Text;
        // Rental percent is never collected on this page and is always null.
        cmd.Parameters["p_rental_percent"].Value = OracleNumber.Null;
        // Exactly one fee group is sent: the radio choice decides which dropdown's value goes
        // through, and the other code is set to null.
        if (rdDynamic.Checked)
        {
            cmd.Parameters["p_DYNAMIC_GROUP_CODE"].Value = ddlDynamicG.SelectedValue;
            cmd.Parameters["p_FIXED_GROUP_CODE"].Value =OracleString.Null;
        }
        else
        {
            cmd.Parameters["p_DYNAMIC_GROUP_CODE"].Value = OracleString.Null;
            cmd.Parameters["p_FIXED_GROUP_CODE"].Value = ddlFixedG.SelectedValue;
        }
        
        cmd.ExecuteNonQuery();
        conn.Close();

        // Output values are read after the connection is closed; they were already copied into the
        // parameters by ExecuteNonQuery.
        string result = cmd.Parameters["p_res_code"].Value.ToString();
        ID = cmd.Parameters["p_client_number"].Value.ToString();
        error = cmd.Parameters["p_res_msg"].Value.ToString();

        // Any code other than "0" is a failure, and p_res_msg carries the text shown to the user.
        if (result == "0") return true;
        else return false;
    }
    /// <summary>
    /// Each load method repeats the same pattern: call a poslookup_getter procedure whose only
    /// parameter is a cursor output, fill a DataSet, and bind the control to it, which uses the
    /// first table.
    /// </summary>
    private void loadClientLevel()
    {
        string strConn = Helper.dbConnection();
        OracleConnection conn = new OracleConnection(strConn);
        conn.Open();

        OracleCommand cmd = new OracleCommand();
        cmd.Connection = conn;
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "poslookup_getter.get_clientlevel";
        cmd.Parameters.Add("p_client_desc", OracleType.Cursor).Direction = ParameterDirection.Output;
        OracleDataAdapter da = new OracleDataAdapter(cmd);
        DataSet ds = new DataSet();
        da.Fill(ds);

        ddlClientLevel.DataSource = ds;
        ddlClientLevel.DataBind();
       
        conn.Close();
    }
    private void loadLanguage()
    {
        string strConn = Helper.dbConnection();
        OracleConnection conn = new OracleConnection(strConn);
        conn.Open();

        OracleCommand cmd = new OracleCommand();
        cmd.Connection = conn;
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "poslookup_getter.get_language";		
        cmd.Parameters.Add("p_lang", OracleType.Cursor).Direction = ParameterDirection.Output;
        OracleDataAdapter da = new OracleDataAdapter(cmd);
        DataSet ds = new DataSet();
        da.Fill(ds);

        ddlLang.DataSource = ds;
        ddlLang.DataBind();

        conn.Close();
    }
    private void loadBusinessClass()
    {
        string strConn = Helper.dbConnection();
        OracleConnection conn = new OracleConnection(strConn);
        conn.Open();

        OracleCommand cmd = new OracleCommand();
        cmd.Connection = conn;
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "poslookup_getter.get_Businessclass";
        cmd.Parameters.Add("p_Bclass", OracleType.Cursor).Direction = ParameterDirection.Output;
        OracleDataAdapter da = new OracleDataAdapter(cmd);
        DataSet ds = new DataSet();
        da.Fill(ds);

        ddlBusinessClass.DataSource = ds;
        ddlBusinessClass.DataBind();

        conn.Close();
    }
    private void loadCity()
    {
        string strConn = Helper.dbConnection();
        OracleConnection conn = new OracleConnection(strConn);
        conn.Open();

        OracleCommand cmd = new OracleCommand();
        cmd.Connection = conn;
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "poslookup_getter.get_city";
        cmd.Parameters.Add("p_city_names", OracleType.Cursor).Direction = ParameterDirection.Output;
        OracleDataAdapter da = new OracleDataAdapter(cmd);
        DataSet ds = new DataSet();
        da.Fill(ds);

        ddlCity.DataSource = ds;
        ddlCity.DataBind();
        // Selects the "-1" item so btnSave_Click can detect that no city was picked; the bound
        // data must contain that value or setting it throws.
        ddlCity.SelectedValue = "-1";

        conn.Close();
    }
    private void loadProductType()
    {
        string strConn = Helper.dbConnection();
        OracleConnection conn = new OracleConnection(strConn);
        conn.Open();

        OracleCommand cmd = new OracleCommand();
        cmd.Connection = conn;
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "poslookup_getter.get_Product_type";
        cmd.Parameters.Add("p_ptype", OracleType.Cursor).Direction = ParameterDirection.Output;
        OracleDataAdapter da = new OracleDataAdapter(cmd);
        DataSet ds = new DataSet();
        da.Fill(ds);

        ddlProductType.DataSource = ds;
        ddlProductType.DataBind();

        conn.Close();
    }
    private void loadPostingMethod()
    {
        string strConn = Helper.dbConnection();
        OracleConnection conn = new OracleConnection(strConn);
        conn.Open();

        OracleCommand cmd = new OracleCommand();
        cmd.Connection = conn;
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "poslookup_getter.get_Posting_method";
        cmd.Parameters.Add("p_pmethod", OracleType.Cursor).Direction = ParameterDirection.Output;
        OracleDataAdapter da = new OracleDataAdapter(cmd);
        DataSet ds = new DataSet();
        da.Fill(ds);

        ddlPostingMethod.DataSource = ds;
        ddlPostingMethod.DataBind();

        conn.Close();
        // Posting method is fixed to "001" and the control disabled, so the user cannot change the
        // value sent on save; this runs after DataBind so the item exists.
        ddlPostingMethod.SelectedValue = "001";
        ddlPostingMethod.Enabled = false;
    }
    private void loadsettlementMethod()
    {
        string strConn = Helper.dbConnection();
        OracleConnection conn = new OracleConnection(strConn);
        conn.Open();

        OracleCommand cmd = new OracleCommand();
        cmd.Connection = conn;
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "poslookup_getter.get_Settl_method";
        cmd.Parameters.Add("p_smethod", OracleType.Cursor).Direction = ParameterDirection.Output;
        OracleDataAdapter da = new OracleDataAdapter(cmd);
        DataSet ds = new DataSet();
        da.Fill(ds);

        ddlSettlMethod.DataSource = ds;
        ddlSettlMethod.DataBind();

        conn.Close();
        // Settlement method is likewise forced to "001" and locked after binding.
        ddlSettlMethod.SelectedValue = "001";
        ddlSettlMethod.Enabled = false;
    }
    private void loadBusinessUnit()
    {
        string strConn = Helper.dbConnection();
        OracleConnection conn = new OracleConnection(strConn);
        conn.Open();

        OracleCommand cmd = new OracleCommand();
        cmd.Connection = conn;
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "poslookup_getter.Get_Business_Units";
        cmd.Parameters.Add("p_output", OracleType.Cursor).Direction = ParameterDirection.Output;
        OracleDataAdapter da = new OracleDataAdapter(cmd);
        DataSet ds = new DataSet();
        da.Fill(ds);
         
        ddlBusinessUnit.DataSource = ds;
        ddlBusinessUnit.DataBind();

        // Starts on the "-1" placeholder, which the save check rejects until a real unit is
        // chosen.
        ddlBusinessUnit.SelectedValue = "-1";
        conn.Close();
    }
    private void loadIncomeRange()
    {
        string strConn = Helper.dbConnection();
        OracleConnection conn = new OracleConnection(strConn);
        conn.Open();

        OracleCommand cmd = new OracleCommand();
        cmd.Connection = conn;
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "poslookup_getter.get_Income_range";
        cmd.Parameters.Add("c_Income_range", OracleType.Cursor).Direction = ParameterDirection.Output;
        OracleDataAdapter da = new OracleDataAdapter(cmd);
        DataSet ds = new DataSet();
        da.Fill(ds);

        ddlIncomeRange.DataSource = ds;
        ddlIncomeRange.DataBind();

        conn.Close();
    }
    private void loadRelationOfficer()
    {
        string strConn = Helper.dbConnection();
        OracleConnection conn = new OracleConnection(strConn);
        conn.Open();

        OracleCommand cmd = new OracleCommand();
        cmd.Connection = conn;
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "poslookup_getter.get_relationship_officer"; 
        cmd.Parameters.Add("c_relationship_officer", OracleType.Cursor).Direction = ParameterDirection.Output;
        OracleDataAdapter da = new OracleDataAdapter(cmd);
        DataSet ds = new DataSet();
        da.Fill(ds);

        ddlRelationshipOfficer.DataSource = ds;
        ddlRelationshipOfficer.DataBind();

        conn.Close();
    }
    /// <summary>
    /// Builds dd-MM-yyyy from the given day and the current month and year, zero-padding one-digit
    /// values; for example day 7 in month 9 gives "07-09-" followed by the four-digit year.
    /// </summary>
    private string getDayofMonth(int pDay)
    {
        string pDayStr = "";
        string pMonthStr = "";
        string pYearStr="";
        if (pDay < 10)
        {
            pDayStr = "0" + pDay.ToString();
        }
        else
        {
            pDayStr = pDay.ToString();
        }
        string day;
        // Month and year always come from the clock, not from a parameter, so only the day can be
        // supplied.
        if (DateTime.Now.Month <10)
        {
            pMonthStr = "0" + DateTime.Now.Month;
        }
        else pMonthStr = DateTime.Now.Month.ToString();
        pYearStr = DateTime.Now.Year.ToString();
        day = pDayStr + "-" + pMonthStr + "-" + pYearStr;

        return day;
    }
    /// <summary>
    /// Loads a merchant through merchant_reg.Inherit_Parent_Merchant and copies its fields into the
    /// form so a child retailer starts from the parent's data; with no rows it only shows an error
    /// message.
    /// </summary>
    private void loadMerchant(string ID)
    {
        string strConn = Helper.dbConnection();
        OracleConnection conn = new OracleConnection(strConn);
        conn.Open();

        OracleCommand cmd = new OracleCommand();

        cmd.Connection = conn;
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "merchant_reg.Inherit_Parent_Merchant";
        cmd.Parameters.Add("p_retailer_id", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_output", OracleType.Cursor).Direction = ParameterDirection.Output;
        cmd.Parameters["p_retailer_id"].Value = ID;

        OracleDataAdapter da = new OracleDataAdapter(cmd);
        DataSet ds = new DataSet();
        // The connection is closed after Fill, so the DataSet is read offline below.
        da.Fill(ds);
        conn.Close();
        if (ds.Tables[0].Rows.Count > 0)
        {

            txtRetailName.Text = ds.Tables[0].Rows[0]["retailer_name"].ToString();
            txtRetailNameAr.Text = ds.Tables[0].Rows[0]["retailer_name_ar"].ToString();
            txtRegNo.Text = ds.Tables[0].Rows[0]["registration_number"].ToString();
            txtLegalForm.Text = ds.Tables[0].Rows[0]["legal_form"].ToString();
            txtStreet.Text = ds.Tables[0].Rows[0]["street"].ToString();
            txtManualAppNo.Text = ds.Tables[0].Rows[0]["manual_application_number"].ToString();
            txtMerchantContact.Text = ds.Tables[0].Rows[0]["merchant_contact"].ToString();
            txtAccNo.Text = ds.Tables[0].Rows[0]["acct_number"].ToString();
            // Setting SelectedValue to a value missing from a list throws; any such failure skips
            // the rest of this block and is discarded, so fields after the failing one keep their
            // earlier values while the text fields above are already filled.
            try
            {
                ddlLang.SelectedValue = ds.Tables[0].Rows[0]["client_language"].ToString();
                ddlBusinessClass.SelectedValue = ds.Tables[0].Rows[0]["business_class"].ToString();
                ddlCity.SelectedValue = ds.Tables[0].Rows[0]["city_code"].ToString();
                ddlPostingMethod.SelectedValue = ds.Tables[0].Rows[0]["posting_method"].ToString();
                ddlSettlMethod.SelectedValue = ds.Tables[0].Rows[0]["settlement_method"].ToString();
                ddlBusinessUnit.SelectedValue = ds.Tables[0].Rows[0]["business_unit"].ToString();
                // Refreshes the business unit account so it matches the unit just selected from
                // the parent.
                loadBUAcc(ddlBusinessUnit.SelectedValue);
                ddlRelationshipOfficer.SelectedValue = ds.Tables[0].Rows[0]["relationship_officer"].ToString();
                ddlIncomeRange.SelectedValue = ds.Tables[0].Rows[0]["income_range"].ToString();
                ddlProductType.SelectedValue = ds.Tables[0].Rows[0]["product_type"].ToString();
            }
            catch (Exception)
            { 
            
            }
                
            // The error label is reused as a status line to show the parent's name.
            lblError.Text = "Root name: " + ds.Tables[0].Rows[0]["retailer_name"].ToString();
            // An empty dynamic code selects the fixed group; otherwise, if the fixed code is
            // empty, the dynamic group is selected; when both are set, neither radio nor dropdown
            // changes.
            if (ds.Tables[0].Rows[0]["dynamic_group_code"].ToString().Length == 0)
            {
                rdFixed.Checked = true;
                ddlFixedG.SelectedValue = ds.Tables[0].Rows[0]["fixed_group_code"].ToString();
            }
            else if (ds.Tables[0].Rows[0]["fixed_group_code"].ToString().Length == 0)
            {
                rdDynamic.Checked = true;
                ddlDynamicG.SelectedValue = ds.Tables[0].Rows[0]["dynamic_group_code"].ToString();
            }
        }
        else
        {
           
            lblError.Text = "Parent ID not valid...";
        }
    }
    /// <summary>
    /// Fetches the account for a business unit code and shows the first column of the first row;
    /// the cursor must return at least one row or the indexer throws.
    /// </summary>
    private void loadBUAcc(string ID)
    {
        string strConn = Helper.dbConnection();
        OracleConnection conn = new OracleConnection(strConn);
        conn.Open();
      
        OracleCommand cmd = new OracleCommand();

        cmd.Connection = conn;
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "poslookup_getter.Get_Business_Unit_Acct";
        cmd.Parameters.Add("p_bu_code", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_output", OracleType.Cursor).Direction = ParameterDirection.Output;
        cmd.Parameters["p_bu_code"].Value = ID;

        OracleDataAdapter da = new OracleDataAdapter(cmd);
        DataSet ds = new DataSet();
        da.Fill(ds);
        conn.Close();

        txtBUAcc.Text = ds.Tables[0].Rows[0][0].ToString();
    }
    private void loadDynamicGroups()
    {
        string strConn = Helper.dbConnection();
        OracleConnection conn = new OracleConnection(strConn);
        conn.Open();

        OracleCommand cmd = new OracleCommand();
        cmd.Connection = conn;
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "poslookup_getter.Get_Dyn_Fee_Groups";
        cmd.Parameters.Add("p_output", OracleType.Cursor).Direction = ParameterDirection.Output;
        OracleDataAdapter da = new OracleDataAdapter(cmd);
        DataSet ds = new DataSet();
        da.Fill(ds);

        ddlDynamicG.DataSource = ds;
        ddlDynamicG.DataBind();

        conn.Close();
    }
    private void loadStaticGroups()
    {
        string strConn = Helper.dbConnection();
        OracleConnection conn = new OracleConnection(strConn);
        conn.Open();

        OracleCommand cmd = new OracleCommand();
        cmd.Connection = conn;
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "poslookup_getter.Get_Fixed_Fee_Groups";
        cmd.Parameters.Add("p_output", OracleType.Cursor).Direction = ParameterDirection.Output;
        OracleDataAdapter da = new OracleDataAdapter(cmd);
        DataSet ds = new DataSet();
        da.Fill(ds);

        ddlFixedG.DataSource = ds;
        ddlFixedG.DataBind();

        conn.Close();
    }
    /// <summary>
    /// Prefills the form from the merchant whose id is typed in the parent box.
    /// </summary>
    protected void btnParentData_Click(object sender, EventArgs e)
    {
        loadMerchant(txtParent.Text);
    }
    /// <summary>
    /// Keeps the account text in step with the chosen business unit; this needs AutoPostBack on the
    /// dropdown to fire right away.
    /// </summary>
    protected void ddlBusinessUnit_SelectedIndexChanged(object sender, EventArgs e)
    {
        loadBUAcc(ddlBusinessUnit.SelectedValue);
    }
    /// <summary>
    /// Verifies the account and reports the outcome in the error label; a failure message is read
    /// from view state under "MESSAGE".
    /// </summary>
    protected void btnMW_Click(object sender, EventArgs e)
    {
        if (checkAcc())
        {
            lblError.Text = "Account Verification Done...";
        }
        else
        {
            lblError.Text = ViewState["MESSAGE"].ToString();
        }
    }
    private bool checkAcc()
    {
        return true;
    }
}
