/*
 * Code-behind for a page that edits one merchant, identified by the clID query-string value,
 * together with its addresses, applied services, linked terminals, terminal charges and
 * registration notes. Every database call is an Oracle stored procedure: lookup procedures fill
 * the drop-down lists on first load, get procedures fill the form and grids, and action procedures
 * return p_res_code, where "0" means success, plus a p_res_msg that is shown in lblError. Beside
 * most edited fields sits an "Old" control that holds the previous value and is visible only when
 * that value differs from the current one. The address, service and terminal panels share
 * ViewState["mode"] ("a" add, "u" update) and ViewState["rowid"]; grid row commands set them, and
 * the panel save and cancel handlers read and clear them. Many successful changes then open
 * Comment.aspx in a pop-up through a registered client script.
 */
using System;
using System.Data;
using System.Data.OracleClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class Business_UpdateMerchant : System.Web.UI.Page
{
    /// <summary>
    /// Does all of its set-up only on the first request. On postbacks no procedure is called here,
    /// so list items, selections and grid contents come back from view state and the values the
    /// user has just changed reach the click handlers untouched.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
    
        if (!IsPostBack)
        {
            // The lookup lists are bound before loadMerchant runs because it assigns SelectedValue
            // on almost all of them, and a selection can only point at an item that is already in
            // the list.
            loadClientLevel();
            loadLanguage();
            loadBusinessClass();
            loadCity();
            loadProductType();
            loadPostingMethod();
            loadsettlementMethod();
            loadBusinessUnit();
            loadServices();
            loadTerminals();
            loadCurrancy();
            loadIncomeRange();
            loadRelationOfficer();
            loadAddressCategory();
            loadTerminalStatus();
            loadChargeReason();
            loadComments();
            loadDynamicGroups();
            loadStaticGroups();
            // clID is the client number for the whole page; every other handler reads it again
            // from Request.QueryString, so it has to stay in the URL across postbacks.
            string clientNumber = Request.QueryString["clID"];
            lblClientNo.Text = clientNumber;
            loadMerchant(clientNumber);
            // Addresses and services load page 1 with the page size from Helper.gridSize(); the
            // terminal call below also builds the ddlPages selector, because that happens on page
            // 1.
            loadMerchantAddresses(clientNumber, Helper.gridSize(), 1);
            loadMerchantServices(clientNumber, Helper.gridSize(), 1);
            loadMerchantTerminals(clientNumber, Helper.gridSize(), 1);
            // Runs after loadMerchant so ddlBusinessUnit already holds the merchant's unit; the
            // account it fetches replaces the bu_acct value that loadMerchant put in txtBUAcc.
            loadBUAcc(ddlBusinessUnit.SelectedValue);
        }
    }
    /// <summary>
    /// Saves the merchant header fields. Only the two checks below run on this side; every other
    /// rule is left to merchant_reg.update_merchant_info, whose p_res_msg is shown when it does not
    /// return code 0.
    /// </summary>
    protected void btnSave_Click(object sender, EventArgs e)
    {
        // An empty retailer name or a business unit value of "-1" stops the save before any
        // database call, and the message explains which fields are required.
        if ((txtRetailName.Text.Length == 0) ||(ddlBusinessUnit.SelectedValue=="-1"))
        {
            lblError.Text = "Merchant Name and Business Unit cannot be empty";
            return;
        }
        string error = "";
        string clientNo = Request.QueryString["clID"];
        // error is filled from p_res_msg whether or not the call succeeded; it is only displayed
        // on the failure branch.
        bool result = updateMerchant(ref error);
        if (result)
        {
            lblError.Text = "Merchant saved";
            // The client number passes through scriptUrlValue before it is spliced into the script
            // text, so characters such as & or a quote cannot cut the URL value or the JavaScript
            // string short.
            ScriptManager.RegisterClientScriptBlock(this, typeof(string), "new window",
                "window.open('Comment.aspx?clID=" + scriptUrlValue(clientNo)
                + "&action=Update Merchant','MerchantComment','status=1,width=700,height=250')", true);
        }
        else
        {
            lblError.Text = error;
        }
    }
    /// <summary>
    /// Calls merchant_reg.update_merchant_info with every header field of the form and returns true
    /// only when p_res_code comes back as 0. Text boxes and list selections are passed as strings
    /// even where the parameter is a Number, so conversion is left to the provider.
    /// </summary>
    private bool updateMerchant(ref string error)
    {
        string strCon = Helper.dbConnection();

        OracleConnection myCon = new OracleConnection(strCon);
        myCon.Open();

        OracleCommand myCommand = new OracleCommand();
        myCommand.Connection = myCon;
        myCommand.CommandType = CommandType.StoredProcedure;
        myCommand.CommandText = "merchant_reg.update_merchant_info";
        // Parameters are first declared by name with their Oracle type and direction, then given
        // values further down by the same name, so both lists must change together when a
        // parameter is added or renamed.
        myCommand.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_client_no", OracleType.Number).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_retailer_name", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_retailer_name_ar", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_registration_number", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_legal_form", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_client_language", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_business_class", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_city_code", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_street", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_product_type", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_posting_method", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_settlement_method", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_business_unit", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_relationship_officer", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_manual_application_number", OracleType.Number).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_merchant_contact", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_registration_date", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_income_range", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_rental_percent", OracleType.Number).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_DYNAMIC_GROUP_CODE", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_FIXED_GROUP_CODE", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_acct_number", OracleType.VarChar).Direction = ParameterDirection.Input;
        
        myCommand.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;
        // These three outputs are shared by every action procedure on this page: p_res_code is
        // compared with "0", p_res_msg becomes the error text, and p_res_type is not read
        // anywhere. The size 250 is the buffer reserved for each returned string.
        myCommand.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        myCommand.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        myCommand.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;


        // p_lang is set to "EN" in every call on this page.
        myCommand.Parameters["p_lang"].Value = "EN";
        // Session["uid"] must be set before any save; if it is missing, ToString throws a
        // NullReferenceException before anything is sent.
        myCommand.Parameters["p_current_uid"].Value = Session["uid"].ToString();
        // The client number comes from the query string, not from lblClientNo, so the form cannot
        // change which merchant is updated.
        myCommand.Parameters["p_client_no"].Value = Request.QueryString["clID"];
        myCommand.Parameters["p_retailer_name"].Value = txtRetailName.Text;
        myCommand.Parameters["p_retailer_name_ar"].Value = txtRetailNameAr.Text;
        myCommand.Parameters["p_registration_number"].Value = txtRegNo.Text;
        myCommand.Parameters["p_legal_form"].Value = txtLegalForm.Text;
        // Drop-down values go through as the list's SelectedValue, which loadMerchant set from the
        // stored codes, so an untouched list sends back the code it loaded.
        myCommand.Parameters["p_client_language"].Value = ddlLang.SelectedValue;
        myCommand.Parameters["p_business_class"].Value = ddlBusinessClass.SelectedValue;
        myCommand.Parameters["p_city_code"].Value = ddlCity.SelectedValue;
        myCommand.Parameters["p_street"].Value = txtStreet.Text;
        myCommand.Parameters["p_product_type"].Value = ddlProductType.SelectedValue;
        myCommand.Parameters["p_posting_method"].Value = ddlPostingMethod.SelectedValue;
        myCommand.Parameters["p_settlement_method"].Value = ddlSettlMethod.SelectedValue;
        myCommand.Parameters["p_business_unit"].Value = ddlBusinessUnit.SelectedValue;
        myCommand.Parameters["p_relationship_officer"].Value = ddlRelationshipOfficer.SelectedValue;
        myCommand.Parameters["p_manual_application_number"].Value = txtManualAppNo.Text;
        myCommand.Parameters["p_merchant_contact"].Value = txtMerchantContact.Text; ;
        // dateRegDate.date supplies the registration date as text for a VarChar parameter; its
        // format is whatever that date control produces.
        myCommand.Parameters["p_registration_date"].Value = dateRegDate.date;
        myCommand.Parameters["p_income_range"].Value = ddlIncomeRange.SelectedValue;
        // The rental percent is always sent as a database NULL from this page; OracleNumber.Null
        // makes the provider send NULL instead of a value.
        myCommand.Parameters["p_rental_percent"].Value = OracleNumber.Null;
        // Exactly one fee group code is sent: the code from the list of the checked radio button,
        // with the other parameter set to OracleString.Null. With rdDynamic checked and
        // ddlDynamicG on some code, p_DYNAMIC_GROUP_CODE gets that code and p_FIXED_GROUP_CODE
        // gets NULL; whenever rdDynamic is unchecked, including when neither button is checked,
        // the fixed list's value is sent instead.
        if (rdDynamic.Checked)
        {
            myCommand.Parameters["p_DYNAMIC_GROUP_CODE"].Value = ddlDynamicG.SelectedValue;
            myCommand.Parameters["p_FIXED_GROUP_CODE"].Value = OracleString.Null;
        }
        else
        {
            myCommand.Parameters["p_DYNAMIC_GROUP_CODE"].Value = OracleString.Null;
            myCommand.Parameters["p_FIXED_GROUP_CODE"].Value = ddlFixedG.SelectedValue;
        }

        // The general account number typed in txtAccNoGeneral is also what btnAddServices_Click
        // copies into a new service's account box.
        myCommand.Parameters["p_acct_number"].Value = txtAccNoGeneral.Text;
        

        // ExecuteNonQuery runs the procedure; the output values are read after Close because they
        // are already stored on the parameter objects.
        myCommand.ExecuteNonQuery();
        myCon.Close();

        string p_res_code = myCommand.Parameters["p_res_code"].Value.ToString();
        error = myCommand.Parameters["p_res_msg"].Value.ToString();
        // The NUMBER output is converted to text and compared with "0"; any other code, or a
        // DBNull that ToString turns into an empty string, counts as failure.
        if (p_res_code == "0")
        {
            return true;
        }
        return false;

    }
    /// <summary>
    /// Loads one merchant through merchant_reg.get_merchant_by_id and copies its row into the form,
    /// then fills each "Old" control from the matching *_old column and shows it only where it
    /// differs from the current value. Row 0 of the first table is read without a check, so a
    /// client number with no row makes Rows[0] throw instead of leaving an empty form.
    /// </summary>
    private void loadMerchant(string ID)
    {
        string strCon = Helper.dbConnection();

        OracleConnection myCon = new OracleConnection(strCon);
        myCon.Open();

        OracleCommand myCommand = new OracleCommand();
        myCommand.Connection = myCon;
        myCommand.CommandType = CommandType.StoredProcedure;
        myCommand.CommandText = "merchant_reg.get_merchant_by_id";
        myCommand.Parameters.Add("p_client_number", OracleType.VarChar).Direction = ParameterDirection.Input;
        // The row comes back through a REF CURSOR output; OracleDataAdapter.Fill reads that cursor
        // into ds.Tables[0].
        myCommand.Parameters.Add("p_output", OracleType.Cursor).Direction = ParameterDirection.Output;
        myCommand.Parameters["p_client_number"].Value = ID;

        OracleDataAdapter adp = new OracleDataAdapter(myCommand);
        DataSet ds = new DataSet();
        // The connection is already open, so Fill uses it and leaves it open; the explicit Close
        // below ends it.
        adp.Fill(ds);

        myCon.Close();

        // The client level is shown but locked, and its value only chooses the wording of the two
        // name labels below.
        ddlClientLevel.SelectedValue = ds.Tables[0].Rows[0]["client_level"].ToString();
        ddlClientLevel.Enabled = false;
        // A level of "001" gives the Merchant wording; any other value, including an empty one,
        // gives the Retailer wording.
        if (ddlClientLevel.SelectedValue.Equals("001"))
        {
            lblMerchantName.Text = "Merchant Name";
            lblMerchantNameAr.Text = "Arabic Merchant Name";
        }
        else
        {
            lblMerchantName.Text = "Retailer Name";
            lblMerchantNameAr.Text = "Arabic Retailer Name";
        }
        txtRetailName.Text = ds.Tables[0].Rows[0]["retailer_name"].ToString();
        txtRetailNameAr.Text = ds.Tables[0].Rows[0]["retailer_name_ar"].ToString();
        txtRegNo.Text = ds.Tables[0].Rows[0]["registration_number"].ToString();
        txtLegalForm.Text = ds.Tables[0].Rows[0]["legal_form"].ToString();
        ddlLang.SelectedValue = ds.Tables[0].Rows[0]["client_language"].ToString();
        ddlBusinessClass.SelectedValue = ds.Tables[0].Rows[0]["business_class"].ToString();
        ddlCity.SelectedValue = ds.Tables[0].Rows[0]["city_code"].ToString();
        txtStreet.Text = ds.Tables[0].Rows[0]["street"].ToString();
        ddlProductType.SelectedValue = ds.Tables[0].Rows[0]["product_type"].ToString();
        ddlPostingMethod.SelectedValue = ds.Tables[0].Rows[0]["posting_method"].ToString();
        ddlSettlMethod.SelectedValue = ds.Tables[0].Rows[0]["settlement_method"].ToString();
        // The merchant's business unit selected here is the value Page_Load then passes to
        // loadBUAcc.
        ddlBusinessUnit.SelectedValue = ds.Tables[0].Rows[0]["business_unit"].ToString();
        ddlRelationshipOfficer.SelectedValue = ds.Tables[0].Rows[0]["relationship_officer"].ToString();
        txtRetailerID.Text = ds.Tables[0].Rows[0]["retailer_id"].ToString();
        txtManualAppNo.Text = ds.Tables[0].Rows[0]["manual_application_number"].ToString();
        txtMerchantContact.Text = ds.Tables[0].Rows[0]["merchant_contact"].ToString();
        dateRegDate.date = ds.Tables[0].Rows[0]["registration_date"].ToString();
        ddlIncomeRange.SelectedValue = ds.Tables[0].Rows[0]["income_range"].ToString();

        txtAccNoGeneral.Text = ds.Tables[0].Rows[0]["acct_number"].ToString();
        // This bu_acct value is replaced right after by loadBUAcc in Page_Load, which reads the
        // account for the selected unit.
        txtBUAcc.Text = ds.Tables[0].Rows[0]["bu_acct"].ToString();

        // The group codes decide which radio button is checked: the dynamic code wins when both
        // are present, and when both are empty neither the lists nor the radio buttons are
        // changed.
        string dynGroup = ds.Tables[0].Rows[0]["dynamic_group_code"].ToString();
        string fixGroup = ds.Tables[0].Rows[0]["fixed_group_code"].ToString();
        if (dynGroup.Length > 0)
        {

            ddlDynamicG.SelectedValue = dynGroup;
            rdDynamic.Checked = true;
        }
        else if (fixGroup.Length > 0)
        {
            ddlFixedG.SelectedValue = fixGroup;
            rdFixed.Checked = true;
        }

        // The category commission is kept in view state under "cat_com" because it is needed on
        // later postbacks, when btnAddServices_Click and ddlServices_SelectedIndexChanged use it
        // as the default merchant fee percent.
        this.ViewState["cat_com"] = ds.Tables[0].Rows[0]["cat_commision"].ToString();
        // From here each previous value from a *_old column is compared with the value just
        // loaded; the Old control is hidden when they match and shown when they differ. For
        // example, an old account "100" against a current "200" shows txtAccNoGeneralOld holding
        // "100", while "200" against "200" hides it.
        txtAccNoGeneralOld.Text = ds.Tables[0].Rows[0]["acct_number_old"].ToString();
        if (txtAccNoGeneralOld.Text == txtAccNoGeneral.Text)
        {
            txtAccNoGeneralOld.Visible = false;
        }
        else
        {
            txtAccNoGeneralOld.Visible = true;
        }

        txtRetailNameOld.Text = ds.Tables[0].Rows[0]["retailer_name_old"].ToString();
        if (txtRetailNameOld.Text == txtRetailName.Text)
        {
            txtRetailNameOld.Visible = false;
        }
        else
        {
            txtRetailNameOld.Visible = true;
        }


        txtRetailNameArOld.Text = ds.Tables[0].Rows[0]["retailer_name_ar_old"].ToString();
        if (txtRetailNameArOld.Text == txtRetailNameAr.Text)
        {
            txtRetailNameArOld.Visible = false;
        }
        else
        {
            txtRetailNameArOld.Visible = true;
        }
        txtLegalFormOld.Text = ds.Tables[0].Rows[0]["legal_form_old"].ToString();
        if (txtLegalFormOld.Text == txtLegalForm.Text)
        {
            txtLegalFormOld.Visible = false;
        }
        else
        {
            txtLegalFormOld.Visible = true;
        }

        txtLegalFormOld.Text = ds.Tables[0].Rows[0]["legal_form_old"].ToString();
        if (txtLegalFormOld.Text == txtLegalForm.Text)
        {
            txtLegalFormOld.Visible = false;
        }
        else
        {
            txtLegalFormOld.Visible = true;
        }

        // Drop-down pairs are compared by SelectedIndex rather than by value. This works because
        // each Old list is bound to the same data set as its current list in the lookup loaders,
        // so equal indexes mean equal codes.
        ddlLangOld.SelectedValue = ds.Tables[0].Rows[0]["client_language_old"].ToString();
        if (ddlLangOld.SelectedIndex == ddlLang.SelectedIndex)
        {
            ddlLangOld.Visible = false;
        }
        else
        {
            ddlLangOld.Visible = true;
        }

        ddlBusinessClassOld.SelectedValue = ds.Tables[0].Rows[0]["business_class_old"].ToString();
        if (ddlBusinessClassOld.SelectedIndex == ddlBusinessClass.SelectedIndex)
        {
            ddlBusinessClassOld.Visible = false;
        }
        else
        {
            ddlBusinessClassOld.Visible = true;
        }

        ddlCityOld.SelectedValue = ds.Tables[0].Rows[0]["city_code_old"].ToString();
        if (ddlCityOld.SelectedIndex == ddlCity.SelectedIndex)
        {
            ddlCityOld.Visible = false;
        }
        else
        {
            ddlCityOld.Visible = true;
        }

        txtStreetOld.Text = ds.Tables[0].Rows[0]["street_old"].ToString();
        if (txtStreetOld.Text == txtStreet.Text)
        {
            txtStreetOld.Visible = false;
        }
        else
        {
            txtStreetOld.Visible = true;
        }

        ddlProductTypeOld.SelectedValue = ds.Tables[0].Rows[0]["product_type_old"].ToString();
        if (ddlProductTypeOld.SelectedIndex == ddlProductType.SelectedIndex)
        {
            ddlProductTypeOld.Visible = false;
        }
        else
        {
            ddlProductTypeOld.Visible = true;
        }

        ddlDynamicGOld.SelectedValue = ds.Tables[0].Rows[0]["dynamic_group_code_old"].ToString();
        if (ddlDynamicGOld.SelectedIndex == ddlDynamicG.SelectedIndex)
        {
            ddlDynamicGOld.Visible = false;
        }
        else
        {
            ddlDynamicGOld.Visible = true;
        }

        ddlFixedGOld.SelectedValue = ds.Tables[0].Rows[0]["fixed_group_code_old"].ToString();
        if (ddlFixedGOld.SelectedIndex == ddlFixedG.SelectedIndex)
        {
            ddlFixedGOld.Visible = false;
        }
        else
        {
            ddlFixedGOld.Visible = true;
        }

        ddlBusinessUnitOld.SelectedValue = ds.Tables[0].Rows[0]["business_unit_old"].ToString();
        if (ddlBusinessUnitOld.SelectedIndex == ddlBusinessUnit.SelectedIndex)
        {
            ddlBusinessUnitOld.Visible = false;
        }
        else
        {
            ddlBusinessUnitOld.Visible = true;
        }

        ddlIncomeRangeOld.SelectedValue = ds.Tables[0].Rows[0]["income_range_old"].ToString();
        if (ddlIncomeRangeOld.SelectedIndex == ddlIncomeRange.SelectedIndex)
        {
            ddlIncomeRangeOld.Visible = false;
        }
        else
        {
            ddlIncomeRangeOld.Visible = true;
        }

        ddlRelationshipOfficerOld.SelectedValue = ds.Tables[0].Rows[0]["relationship_officer_old"].ToString();
        if (ddlRelationshipOfficerOld.SelectedIndex == ddlRelationshipOfficer.SelectedIndex)
        {
            ddlRelationshipOfficerOld.Visible = false;
        }
        else
        {
            ddlRelationshipOfficerOld.Visible = true;
        }

        txtManualAppNoOld.Text = ds.Tables[0].Rows[0]["manual_application_number_old"].ToString();
        if (txtManualAppNoOld.Text == txtManualAppNo.Text)
        {
            txtManualAppNoOld.Visible = false;
        }
        else
        {
            txtManualAppNoOld.Visible = true;
        }


        txtMerchantContactOld.Text = ds.Tables[0].Rows[0]["merchant_contact_old"].ToString();
        if (txtMerchantContactOld.Text == txtMerchantContact.Text)
        {
            txtMerchantContactOld.Visible = false;
        }
        else
        {
            txtMerchantContactOld.Visible = true;
        }

        // The date pair is compared with dateRegDate.FormatedDate rather than .date, so the
        // registration_date_old text has to arrive in that formatted form for an unchanged date to
        // hide dateRegDateOld.
        dateRegDateOld.Text = ds.Tables[0].Rows[0]["registration_date_old"].ToString();
        if (dateRegDateOld.Text == dateRegDate.FormatedDate)
        {
            dateRegDateOld.Visible = false;
        }
        else
        {
            dateRegDateOld.Visible = true;
        }

        txtRegNoOld.Text = ds.Tables[0].Rows[0]["registration_number_old"].ToString();
        if (txtRegNoOld.Text == txtRegNo.Text)
        {
            txtRegNoOld.Visible = false;
        }
        else
        {
            txtRegNoOld.Visible = true;
        }


    }
    /// <summary>
    /// Fetches one page of the merchant's addresses from MER_ADDRESS_EDITOR.Get_Merchant_Addresses
    /// and binds it to gvAddresses. The address cursor is the first table of the data set, which a
    /// GridView bound to a DataSet uses by default.
    /// </summary>
    private void loadMerchantAddresses(string MerID, int pageSize, int pageNumber)
    {
        string strCon = Helper.dbConnection();

        OracleConnection myCon = new OracleConnection(strCon);
        myCon.Open();

        OracleCommand myCommand = new OracleCommand();
        myCommand.Connection = myCon;
        myCommand.CommandType = CommandType.StoredProcedure;
        myCommand.CommandText = "MER_ADDRESS_EDITOR.Get_Merchant_Addresses";
        myCommand.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_client_no", OracleType.Number).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_page_size", OracleType.Number).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_page_num", OracleType.Number).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        myCommand.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        myCommand.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        myCommand.Parameters.Add("p_outputaddr", OracleType.Cursor).Direction = ParameterDirection.Output;
        myCommand.Parameters.Add("p_total_pages", OracleType.Number).Direction = ParameterDirection.Output;


        // The client number is passed as given; it is always the clID query value at every call
        // site on this page.
        myCommand.Parameters["p_client_no"].Value = MerID;
        myCommand.Parameters["p_page_size"].Value = pageSize;
        myCommand.Parameters["p_page_num"].Value = pageNumber;
        myCommand.Parameters["p_lang"].Value = "EN";
        myCommand.Parameters["p_current_uid"].Value = Session["uid"].ToString();

        OracleDataAdapter adp = new OracleDataAdapter(myCommand);
        DataSet ds = new DataSet();
        adp.Fill(ds);
        int totalPages = int.Parse(myCommand.Parameters["p_total_pages"].Value.ToString());
        myCon.Close();

        gvAddresses.DataSource = ds;
        gvAddresses.DataBind();

    }
    /// <summary>
    /// Follows the same paging call shape as loadMerchantAddresses, against
    /// merchant_service.get_appl_service, and feeds gvServices; gvServices_RowDataBound then
    /// colours each row from its rec_flag and status columns.
    /// </summary>
    private void loadMerchantServices(string MerID, int pageSize, int pageNumber)
    {
        string strCon = Helper.dbConnection();

        OracleConnection myCon = new OracleConnection(strCon);
        myCon.Open();

        OracleCommand myCommand = new OracleCommand();
        myCommand.Connection = myCon;
        myCommand.CommandType = CommandType.StoredProcedure;
        myCommand.CommandText = "merchant_service.get_appl_service";
        myCommand.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_client_no", OracleType.Number).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_page_size", OracleType.Number).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_page_num", OracleType.Number).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        myCommand.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        myCommand.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        myCommand.Parameters.Add("p_output", OracleType.Cursor).Direction = ParameterDirection.Output;
        myCommand.Parameters.Add("p_total_pages", OracleType.Number).Direction = ParameterDirection.Output;


        myCommand.Parameters["p_client_no"].Value = MerID;
        myCommand.Parameters["p_page_size"].Value = pageSize;
        myCommand.Parameters["p_page_num"].Value = pageNumber;
        myCommand.Parameters["p_lang"].Value = "EN";
        myCommand.Parameters["p_current_uid"].Value = Session["uid"].ToString();

        OracleDataAdapter adp = new OracleDataAdapter(myCommand);
        DataSet ds = new DataSet();
        adp.Fill(ds);
        int totalPages = int.Parse(myCommand.Parameters["p_total_pages"].Value.ToString());
        myCon.Close();

        gvServices.DataSource = ds;
        gvServices.DataBind();
    }
    /// <summary>
    /// Loads one page of device links for the merchant into gvTerminals and, when the page is 1,
    /// rebuilds the ddlPages selector from the p_total_pages output.
    /// </summary>
    private void loadMerchantTerminals(string MerID, int pageSize, int pageNumber)
    {
        string strCon = Helper.dbConnection();

        OracleConnection myCon = new OracleConnection(strCon);
        myCon.Open();

        OracleCommand myCommand = new OracleCommand();
        myCommand.Connection = myCon;
        myCommand.CommandType = CommandType.StoredProcedure;
        myCommand.CommandText = "MER_DEVICE_LINK_EDITOR.Get_Client_Device_Links";
        myCommand.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_client_no", OracleType.Number).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_page_size", OracleType.Number).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_page_num", OracleType.Number).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        myCommand.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        myCommand.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        myCommand.Parameters.Add("p_outputdevicelink", OracleType.Cursor).Direction = ParameterDirection.Output;
        myCommand.Parameters.Add("p_total_pages", OracleType.Number).Direction = ParameterDirection.Output;


        myCommand.Parameters["p_client_no"].Value = MerID;
        myCommand.Parameters["p_page_size"].Value = pageSize;
        myCommand.Parameters["p_page_num"].Value = pageNumber;
        myCommand.Parameters["p_lang"].Value = "EN";
        myCommand.Parameters["p_current_uid"].Value = Session["uid"].ToString();

        OracleDataAdapter adp = new OracleDataAdapter(myCommand);
        DataSet ds = new DataSet();
        adp.Fill(ds);
        // p_total_pages is parsed as an int; a NULL output would become an empty string and make
        // int.Parse throw.
        int totalPages = int.Parse(myCommand.Parameters["p_total_pages"].Value.ToString());
        myCon.Close();

        gvTerminals.DataSource = ds;
        gvTerminals.DataBind();
        // The selector is rebuilt only for page 1, so picking another page keeps its items and
        // selection. With p_total_pages = 3 the list becomes "1", "2", "3"; with 0 it is left
        // empty. Every terminal save handler reloads page 1, which resets the selector to its
        // first entry.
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
    /// Runs when the business unit selection changes and refreshes the unit account box to match
    /// the new unit.
    /// </summary>
    protected void ddlBusinessUnit_SelectedIndexChanged(object sender, EventArgs e)
    {
        loadBUAcc(ddlBusinessUnit.SelectedValue);
    }
    /// <summary>
    /// Reads the account for one business unit from poslookup_getter.Get_Business_Unit_Acct and
    /// shows the first column of the first returned row. A unit code that returns no row makes
    /// Rows[0] throw, so the lookup has to return a row for every value the list can hold.
    /// </summary>
    private void loadBUAcc(string ID)
    {
        string strCon = Helper.dbConnection();

        OracleConnection myCon = new OracleConnection(strCon);
        myCon.Open();

        OracleCommand myCommand = new OracleCommand();
        myCommand.Connection = myCon;
        myCommand.CommandType = CommandType.StoredProcedure;
        myCommand.CommandText = "poslookup_getter.Get_Business_Unit_Acct";
        myCommand.Parameters.Add("p_bu_code", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_output", OracleType.Cursor).Direction = ParameterDirection.Output;
        myCommand.Parameters["p_bu_code"].Value = ID;
       

        OracleDataAdapter adp = new OracleDataAdapter(myCommand);
        DataSet ds = new DataSet();
        adp.Fill(ds);
        myCon.Close();

        txtBUAcc.Text = ds.Tables[0].Rows[0][0].ToString();     

    }
    /// <summary>
    /// Reloads the terminal grid at the chosen page; because that number is passed instead of 1,
    /// ddlPages keeps its items and the user's selection.
    /// </summary>
    protected void ddlPages_SelectedIndexChanged(object sender, EventArgs e)
    {
        loadMerchantTerminals(Request.QueryString["clID"], Helper.gridSize(), int.Parse(ddlPages.SelectedValue));
    }
    /// <summary>
    /// Binds the registration notes of the client in the query string to gvComments. Binding
    /// happens before Close here, which makes no difference because Fill has already copied the
    /// rows into the data set.
    /// </summary>
    private void loadComments()
    {
        string strCon = Helper.dbConnection();

        OracleConnection myCon = new OracleConnection(strCon);
        myCon.Open();

        OracleCommand myCommand = new OracleCommand();
        myCommand.Connection = myCon;
        myCommand.CommandType = CommandType.StoredProcedure;
        myCommand.CommandText = "MERCHANT_REG_NOTE_EDITOR.Display_Reg_Notes";
        myCommand.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_client_no", OracleType.Number).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        myCommand.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        myCommand.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        myCommand.Parameters.Add("p_output", OracleType.Cursor).Direction = ParameterDirection.Output;


        myCommand.Parameters["p_current_uid"].Value = Session["uid"].ToString();
        myCommand.Parameters["p_client_no"].Value = Request.QueryString["clID"];
        myCommand.Parameters["p_lang"].Value = "EN";


        OracleDataAdapter adp = new OracleDataAdapter(myCommand);
        DataSet ds = new DataSet();
        adp.Fill(ds);
        gvComments.DataSource = ds;
        gvComments.DataBind();

        myCon.Close();
    }
    /// <summary>
    /// Both dynamic fee group lists are bound to one data set, so the current and Old lists have
    /// the same items at the same indexes, which loadMerchant's SelectedIndex comparison depends
    /// on.
    /// </summary>
    private void loadDynamicGroups()
    {
        string strCon = Helper.dbConnection();

        OracleConnection myCon = new OracleConnection(strCon);
        myCon.Open();

        OracleCommand myCommand = new OracleCommand();
        myCommand.Connection = myCon;
        myCommand.CommandType = CommandType.StoredProcedure;
        myCommand.CommandText = "poslookup_getter.Get_Dyn_Fee_Groups";

        myCommand.Parameters.Add("p_output", OracleType.Cursor).Direction = ParameterDirection.Output;

        OracleDataAdapter adp = new OracleDataAdapter(myCommand);
        DataSet ds = new DataSet();
        adp.Fill(ds);

        ddlDynamicG.DataSource = ds;
        ddlDynamicG.DataBind();

        ddlDynamicGOld.DataSource = ds;
        ddlDynamicGOld.DataBind();

        myCon.Close();

    }
    /// <summary>
    /// Same as loadDynamicGroups for the fixed fee group pair, used by the rdFixed branch in
    /// updateMerchant.
    /// </summary>
    private void loadStaticGroups()
    {
        string strCon = Helper.dbConnection();

        OracleConnection myCon = new OracleConnection(strCon);
        myCon.Open();

        OracleCommand myCommand = new OracleCommand();
        myCommand.Connection = myCon;
        myCommand.CommandType = CommandType.StoredProcedure;
        myCommand.CommandText = "poslookup_getter.Get_Fixed_Fee_Groups";

        myCommand.Parameters.Add("p_output", OracleType.Cursor).Direction = ParameterDirection.Output;

        OracleDataAdapter adp = new OracleDataAdapter(myCommand);
        DataSet ds = new DataSet();
        adp.Fill(ds);

        myCon.Close();

        ddlFixedG.DataSource = ds;
        ddlFixedG.DataBind();

        ddlFixedGOld.DataSource = ds;
        ddlFixedGOld.DataBind();

    }
    /// <summary>
    /// Binds the client level list; loadMerchant later selects the merchant's level and disables
    /// the list.
    /// </summary>
    private void loadClientLevel()
    {
        string strCon = Helper.dbConnection();

        OracleConnection myCon = new OracleConnection(strCon);
        myCon.Open();

        OracleCommand myCommand = new OracleCommand();
        myCommand.Connection = myCon;
        myCommand.CommandType = CommandType.StoredProcedure;
        myCommand.CommandText = "poslookup_getter.get_clientlevel";

        myCommand.Parameters.Add("p_client_desc", OracleType.Cursor).Direction = ParameterDirection.Output;


        OracleDataAdapter adp = new OracleDataAdapter(myCommand);
        DataSet ds = new DataSet();
        adp.Fill(ds);

        ddlClientLevel.DataSource = ds;
        ddlClientLevel.DataBind();

        myCon.Close();


    }
    /// <summary>
    /// One language data set feeds four lists: the merchant language pair ddlLang and ddlLangOld,
    /// and the terminal language pair DropDownList1 and DropDownList1Old that addTerminal,
    /// updateTerminal and loadTerminalByID use.
    /// </summary>
    private void loadLanguage()
    {
        string strCon = Helper.dbConnection();

        OracleConnection myCon = new OracleConnection(strCon);
        myCon.Open();

        OracleCommand myCommand = new OracleCommand();
        myCommand.Connection = myCon;
        myCommand.CommandType = CommandType.StoredProcedure;
        myCommand.CommandText = "poslookup_getter.get_language";

        myCommand.Parameters.Add("p_lang", OracleType.Cursor).Direction = ParameterDirection.Output;


        OracleDataAdapter adp = new OracleDataAdapter(myCommand);
        DataSet ds = new DataSet();
        adp.Fill(ds);

        ddlLang.DataSource = ds;
        ddlLang.DataBind();

        ddlLangOld.DataSource = ds;
        ddlLangOld.DataBind();


        DropDownList1.DataSource = ds;
        DropDownList1.DataBind();

        DropDownList1Old.DataSource = ds;
        DropDownList1Old.DataBind();

        myCon.Close();


    }
    /// <summary>
    /// The business class pair shares one data set for the index comparison in loadMerchant.
    /// </summary>
    private void loadBusinessClass()
    {
        string strCon = Helper.dbConnection();

        OracleConnection myCon = new OracleConnection(strCon);
        myCon.Open();

        OracleCommand myCommand = new OracleCommand();
        myCommand.Connection = myCon;
        myCommand.CommandType = CommandType.StoredProcedure;
        myCommand.CommandText = "poslookup_getter.get_Businessclass";

        myCommand.Parameters.Add("p_Bclass", OracleType.Cursor).Direction = ParameterDirection.Output;


        OracleDataAdapter adp = new OracleDataAdapter(myCommand);
        DataSet ds = new DataSet();
        adp.Fill(ds);

        ddlBusinessClass.DataSource = ds;
        ddlBusinessClass.DataBind();

        ddlBusinessClassOld.DataSource = ds;
        ddlBusinessClassOld.DataBind();

        myCon.Close();


    }
    /// <summary>
    /// The city data set feeds the merchant city pair and the address city pair, so a city code
    /// selects the same entry in the header form and in the address panel.
    /// </summary>
    private void loadCity()
    {
        string strCon = Helper.dbConnection();

        OracleConnection myCon = new OracleConnection(strCon);
        myCon.Open();

        OracleCommand myCommand = new OracleCommand();
        myCommand.Connection = myCon;
        myCommand.CommandType = CommandType.StoredProcedure;
        myCommand.CommandText = "poslookup_getter.get_city";

        myCommand.Parameters.Add("p_city_names", OracleType.Cursor).Direction = ParameterDirection.Output;


        OracleDataAdapter adp = new OracleDataAdapter(myCommand);
        DataSet ds = new DataSet();
        adp.Fill(ds);

        ddlCity.DataSource = ds;
        ddlCity.DataBind();

        ddlCityOld.DataSource = ds;
        ddlCityOld.DataBind();

        ddlAddressCity.DataSource = ds;
        ddlAddressCity.DataBind();

        ddlAddressCityOld.DataSource = ds;
        ddlAddressCityOld.DataBind();
        myCon.Close();


    }
    /// <summary>
    /// The product type pair shares one data set for the index comparison in loadMerchant.
    /// </summary>
    private void loadProductType()
    {
        string strCon = Helper.dbConnection();

        OracleConnection myCon = new OracleConnection(strCon);
        myCon.Open();

        OracleCommand myCommand = new OracleCommand();
        myCommand.Connection = myCon;
        myCommand.CommandType = CommandType.StoredProcedure;
        myCommand.CommandText = "poslookup_getter.get_Product_type";

        myCommand.Parameters.Add("p_ptype", OracleType.Cursor).Direction = ParameterDirection.Output;


        OracleDataAdapter adp = new OracleDataAdapter(myCommand);
        DataSet ds = new DataSet();
        adp.Fill(ds);

        ddlProductType.DataSource = ds;
        ddlProductType.DataBind();

        ddlProductTypeOld.DataSource = ds;
        ddlProductTypeOld.DataBind();

        myCon.Close();


    }
    /// <summary>
    /// The posting method list is disabled after binding; loadMerchant selects the merchant's
    /// method, and with the list locked updateMerchant sends back that loaded value.
    /// </summary>
    private void loadPostingMethod()
    {
        string strCon = Helper.dbConnection();

        OracleConnection myCon = new OracleConnection(strCon);
        myCon.Open();

        OracleCommand myCommand = new OracleCommand();
        myCommand.Connection = myCon;
        myCommand.CommandType = CommandType.StoredProcedure;
        myCommand.CommandText = "poslookup_getter.get_Posting_method";

        myCommand.Parameters.Add("p_pmethod", OracleType.Cursor).Direction = ParameterDirection.Output;


        OracleDataAdapter adp = new OracleDataAdapter(myCommand);
        DataSet ds = new DataSet();
        adp.Fill(ds);

        ddlPostingMethod.DataSource = ds;
        ddlPostingMethod.DataBind();
        myCon.Close();
        ddlPostingMethod.Enabled = false;


    }
    /// <summary>
    /// Like loadPostingMethod, the settlement method list is locked after binding, so the value
    /// loadMerchant selects is the one updateMerchant sends.
    /// </summary>
    private void loadsettlementMethod()
    {
        string strCon = Helper.dbConnection();

        OracleConnection myCon = new OracleConnection(strCon);
        myCon.Open();

        OracleCommand myCommand = new OracleCommand();
        myCommand.Connection = myCon;
        myCommand.CommandType = CommandType.StoredProcedure;
        myCommand.CommandText = "poslookup_getter.get_Settl_method";

        myCommand.Parameters.Add("p_smethod", OracleType.Cursor).Direction = ParameterDirection.Output;


        OracleDataAdapter adp = new OracleDataAdapter(myCommand);
        DataSet ds = new DataSet();
        adp.Fill(ds);

        ddlSettlMethod.DataSource = ds;
        ddlSettlMethod.DataBind();
        myCon.Close();
        ddlSettlMethod.Enabled = false;


    }
    /// <summary>
    /// Both unit lists share one data set; the current list's selection drives loadBUAcc and is
    /// checked against "-1" in btnSave_Click.
    /// </summary>
    private void loadBusinessUnit()
    {
        string strCon = Helper.dbConnection();

        OracleConnection myCon = new OracleConnection(strCon);
        myCon.Open();

        OracleCommand myCommand = new OracleCommand();
        myCommand.Connection = myCon;
        myCommand.CommandType = CommandType.StoredProcedure;
        myCommand.CommandText = "poslookup_getter.Get_Business_Units";

        myCommand.Parameters.Add("p_output", OracleType.Cursor).Direction = ParameterDirection.Output;


        OracleDataAdapter adp = new OracleDataAdapter(myCommand);
        DataSet ds = new DataSet();
        adp.Fill(ds);

        ddlBusinessUnit.DataSource = ds;
        ddlBusinessUnit.DataBind();

        ddlBusinessUnitOld.DataSource = ds;
        ddlBusinessUnitOld.DataBind();

        myCon.Close();


    }
    /// <summary>
    /// Fills the service picker of the service panel; the value "001" is treated specially there,
    /// defaulting the merchant percent to 0.
    /// </summary>
    private void loadServices()
    {
        string strCon = Helper.dbConnection();

        OracleConnection myCon = new OracleConnection(strCon);
        myCon.Open();

        OracleCommand myCommand = new OracleCommand();
        myCommand.Connection = myCon;
        myCommand.CommandType = CommandType.StoredProcedure;
        myCommand.CommandText = "poslookup_getter.Get_MerServices";

        myCommand.Parameters.Add("p_ServiceName", OracleType.Cursor).Direction = ParameterDirection.Output;


        OracleDataAdapter adp = new OracleDataAdapter(myCommand);
        DataSet ds = new DataSet();
        adp.Fill(ds);
        
        ddlServices.DataSource = ds;
        ddlServices.DataBind();

        myCon.Close();


    }
    /// <summary>
    /// Lists the devices returned by DEVICE_REPOSITORY_EDITOR.Get_Available_Device_List for the
    /// add-terminal picker. btnAddTerminal_Click calls this again so the choices are current when
    /// the panel opens, and btnSaveTerminal_Click does not add when the list is empty.
    /// </summary>
    private void loadTerminals()
    {
        string strCon = Helper.dbConnection();

        OracleConnection myCon = new OracleConnection(strCon);
        myCon.Open();

        OracleCommand myCommand = new OracleCommand();
        myCommand.Connection = myCon;
        myCommand.CommandType = CommandType.StoredProcedure;
        myCommand.CommandText = "DEVICE_REPOSITORY_EDITOR.Get_Available_Device_List";


        myCommand.Parameters.Add("p_output", OracleType.Cursor).Direction = ParameterDirection.Output;


        OracleDataAdapter adp = new OracleDataAdapter(myCommand);
        DataSet ds = new DataSet();
        adp.Fill(ds);

        ddlTerminals.DataSource = ds;
        ddlTerminals.DataBind();

        myCon.Close();
    }
    /// <summary>
    /// Currency pair for the service panel; addService and updateService send the current selection
    /// as p_fee_curr.
    /// </summary>
    private void loadCurrancy()
    {
        string strCon = Helper.dbConnection();

        OracleConnection myCon = new OracleConnection(strCon);
        myCon.Open();

        OracleCommand myCommand = new OracleCommand();
        myCommand.Connection = myCon;
        myCommand.CommandType = CommandType.StoredProcedure;
        myCommand.CommandText = "poslookup_getter.get_Merch_Currency";

        myCommand.Parameters.Add("c_merchant_currency", OracleType.Cursor).Direction = ParameterDirection.Output;


        OracleDataAdapter adp = new OracleDataAdapter(myCommand);
        DataSet ds = new DataSet();
        adp.Fill(ds);

        ddlCurrancy.DataSource = ds;
        ddlCurrancy.DataBind();

        ddlCurrancyOld.DataSource = ds;
        ddlCurrancyOld.DataBind();

        myCon.Close();


    }
    /// <summary>
    /// The income range pair shares one data set for the index comparison in loadMerchant.
    /// </summary>
    private void loadIncomeRange()
    {
        string strCon = Helper.dbConnection();

        OracleConnection myCon = new OracleConnection(strCon);
        myCon.Open();

        OracleCommand myCommand = new OracleCommand();
        myCommand.Connection = myCon;
        myCommand.CommandType = CommandType.StoredProcedure;
        myCommand.CommandText = "poslookup_getter.get_Income_range";

        myCommand.Parameters.Add("c_Income_range", OracleType.Cursor).Direction = ParameterDirection.Output;


        OracleDataAdapter adp = new OracleDataAdapter(myCommand);
        DataSet ds = new DataSet();
        adp.Fill(ds);

        ddlIncomeRange.DataSource = ds;
        ddlIncomeRange.DataBind();

        ddlIncomeRangeOld.DataSource = ds;
        ddlIncomeRangeOld.DataBind();

        myCon.Close();


    }
    /// <summary>
    /// The relationship officer pair shares one data set for the index comparison in loadMerchant.
    /// </summary>
    private void loadRelationOfficer()
    {
        string strCon = Helper.dbConnection();

        OracleConnection myCon = new OracleConnection(strCon);
        myCon.Open();

        OracleCommand myCommand = new OracleCommand();
        myCommand.Connection = myCon;
        myCommand.CommandType = CommandType.StoredProcedure;
        myCommand.CommandText = "poslookup_getter.get_relationship_officer";

        myCommand.Parameters.Add("c_relationship_officer", OracleType.Cursor).Direction = ParameterDirection.Output;


        OracleDataAdapter adp = new OracleDataAdapter(myCommand);
        DataSet ds = new DataSet();
        adp.Fill(ds);

        ddlRelationshipOfficer.DataSource = ds;
        ddlRelationshipOfficer.DataBind();

        ddlRelationshipOfficerOld.DataSource = ds;
        ddlRelationshipOfficerOld.DataBind();

        myCon.Close();


    }

    /// <summary>
    /// Address category pair for the address panel; loadAddressByID selects both and compares them
    /// by index.
    /// </summary>
    private void loadAddressCategory()
    {
        string strCon = Helper.dbConnection();

        OracleConnection myCon = new OracleConnection(strCon);
        myCon.Open();

        OracleCommand myCommand = new OracleCommand();
        myCommand.Connection = myCon;
        myCommand.CommandType = CommandType.StoredProcedure;
        myCommand.CommandText = "poslookup_getter.get_address_category";

        myCommand.Parameters.Add("c_address_category", OracleType.Cursor).Direction = ParameterDirection.Output;


        OracleDataAdapter adp = new OracleDataAdapter(myCommand);
        DataSet ds = new DataSet();
        adp.Fill(ds);

        ddlAddressCat.DataSource = ds;
        ddlAddressCat.DataBind();

        ddlAddressCatOld.DataSource = ds;
        ddlAddressCatOld.DataBind();

        myCon.Close();


    }
    /// <summary>
    /// Terminal status list; btnAddTerminal_Click preselects "001" and loadTerminalByID selects the
    /// stored status.
    /// </summary>
    private void loadTerminalStatus()
    {
        string strCon = Helper.dbConnection();

        OracleConnection myCon = new OracleConnection(strCon);
        myCon.Open();

        OracleCommand myCommand = new OracleCommand();
        myCommand.Connection = myCon;
        myCommand.CommandType = CommandType.StoredProcedure;
        myCommand.CommandText = "poslookup_getter.get_terminal_status";

        myCommand.Parameters.Add("c_terminal_status", OracleType.Cursor).Direction = ParameterDirection.Output;


        OracleDataAdapter adp = new OracleDataAdapter(myCommand);
        DataSet ds = new DataSet();
        adp.Fill(ds);

        ddlStatus.DataSource = ds;
        ddlStatus.DataBind();

        myCon.Close();


    }
    /// <summary>
    /// Charge reasons for the terminal charges panel; addTerminalCharge sends the selected value as
    /// p_chg_reason.
    /// </summary>
    private void loadChargeReason()
    {
        string strCon = Helper.dbConnection();

        OracleConnection myCon = new OracleConnection(strCon);
        myCon.Open();

        OracleCommand myCommand = new OracleCommand();
        myCommand.Connection = myCon;
        myCommand.CommandType = CommandType.StoredProcedure;
        myCommand.CommandText = "poslookup_getter.Get_Charge_Reasons";

        myCommand.Parameters.Add("p_output", OracleType.Cursor).Direction = ParameterDirection.Output;


        OracleDataAdapter adp = new OracleDataAdapter(myCommand);
        DataSet ds = new DataSet();
        adp.Fill(ds);

        ddlReason.DataSource = ds;
        ddlReason.DataBind();

        myCon.Close();


    }
    /// <summary>
    /// Opens the address panel in add mode. Every Old control of the panel is hidden because a new
    /// address has no previous values to compare.
    /// </summary>
    protected void btnAddAddress_Click(object sender, EventArgs e)
    {
        pnlAddress.Visible = true;
        this.ViewState["mode"] = "a";

        txtContactnameOld.Visible = false;
        txtPOBoxOld.Visible = false;
        txtEngAdd1Old.Visible = false;
        txtEngAdd2Old.Visible = false;
        txtEngAdd3Old.Visible = false;
        txtArabAdd1Old.Visible = false;
        txtArabAdd2Old.Visible = false;
        txtArabAdd3Old.Visible = false;
        txtPostCodeOld.Visible = false;
        txtTelWorkOld.Visible = false;
        txtTelOtherOld.Visible = false;
        txtFaxOld.Visible = false;
        txtMobileOld.Visible = false;
        txtEmailOld.Visible = false;

        ddlAddressCityOld.Visible = false;
        ddlAddressCatOld.Visible = false;


    }
    /// <summary>
    /// Closing the panel clears the mode so a later save cannot act on it; the stored key is left
    /// and is replaced by the next row command that needs one.
    /// </summary>
    protected void btnCancelAddress_Click(object sender, EventArgs e)
    {
        pnlAddress.Visible = false;
        this.ViewState["mode"] = null;
    }
    /// <summary>
    /// Saves the address panel according to ViewState["mode"]: "a" adds an address for the client
    /// in the query string, "u" updates the address whose key the grid's edit command stored in
    /// ViewState["rowid"]. After either mode, success or not, the grid reloads at page 1, both view
    /// state keys are cleared and the panel closes.
    /// </summary>
    protected void btnSaveAddress_Click(object sender, EventArgs e)
    {
        try
        {
            // With no mode stored, for example after the panel was cancelled, ToString throws and
            // control goes straight to the catch, skipping the reload and the panel close.
            string mode = this.ViewState["mode"].ToString();
            string error = "";
            if (mode.Equals("a"))// Insert Mode
            {
                string clientNo = Request.QueryString["clID"];
                bool result = addAddress(clientNo, ref error);
                if (result)
                {
                    lblError.Text = "Address data Saved";
                    ScriptManager.RegisterClientScriptBlock(this, typeof(string), "new window",
                "window.open('Comment.aspx?clID=" + scriptUrlValue(clientNo)
                + "&action=Add Address','MerchantComment','status=1,width=700,height=250')", true);
                }
                else
                {
                    lblError.Text = error;
                }
            }
            else if (mode.Equals("u"))// Update Mode
            {
                string clientNo = Request.QueryString["clID"];
                string rowid = this.ViewState["rowid"].ToString();
                // updateAddress receives the stored address key, not the client number, and passes
                // it on as p_ma_code.
                bool result = updateAddress(rowid, ref error);
                if (result)
                {
                    lblError.Text = "Address data Saved";
                     ScriptManager.RegisterClientScriptBlock(this, typeof(string), "new window",
                "window.open('Comment.aspx?clID=" + scriptUrlValue(clientNo)
                + "&action=Update Address','MerchantComment','status=1,width=700,height=250')", true);
                }
                else
                {
                    lblError.Text = error;
                }
            }
            // These steps run for both modes and after a failed save too, so the panel closes
            // while the error text stays in lblError.
            loadMerchantAddresses(Request.QueryString["clID"], Helper.gridSize(), 1);
            this.ViewState["mode"] = null;
            this.ViewState["rowid"] = null;
            pnlAddress.Visible = false;
        }//try
        catch (Exception)
        {
        }

    }
    /// <summary>
    /// Inserts an address through MER_ADDRESS_EDITOR.Add_Merchant_Address from every field of the
    /// address panel. p_record_type, p_effective_date and p_country are fixed literals on this
    /// page, and updateAddress sends the same three literals.
    /// </summary>
    private bool addAddress(string clientNo, ref string error)
    {
        string strCon = Helper.dbConnection();

        OracleConnection myCon = new OracleConnection(strCon);
        myCon.Open();

        OracleCommand myCommand = new OracleCommand();
        myCommand.Connection = myCon;
        myCommand.CommandType = CommandType.StoredProcedure;
        myCommand.CommandText = "MER_ADDRESS_EDITOR.Add_Merchant_Address";
        myCommand.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_client_no", OracleType.Number).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_record_type", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_effective_date", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_address_category", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_contact_name", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_po_box", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_english_address1", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_english_address2", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_english_address3", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_arabic_address1", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_arabic_address2", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_arabic_address3", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_post_code", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_city", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_country", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_tel_work", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_tel_other", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_fax", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_mobile", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_email_address", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        myCommand.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        myCommand.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;

        myCommand.Parameters["p_lang"].Value = "EN";
        myCommand.Parameters["p_current_uid"].Value = Session["uid"].ToString();
        myCommand.Parameters["p_client_no"].Value = clientNo;
        myCommand.Parameters["p_record_type"].Value = "111";
        myCommand.Parameters["p_effective_date"].Value = "090909";
        myCommand.Parameters["p_address_category"].Value = ddlAddressCat.SelectedValue;
        myCommand.Parameters["p_contact_name"].Value = txtContactname.Text;
        myCommand.Parameters["p_po_box"].Value = txtPOBox.Text;
        myCommand.Parameters["p_english_address1"].Value = txtEngAdd1.Text;
        myCommand.Parameters["p_english_address2"].Value = txtEngAdd2.Text;
        myCommand.Parameters["p_english_address3"].Value = txtEngAdd3.Text;
        myCommand.Parameters["p_arabic_address1"].Value = txtArabAdd1.Text;
        myCommand.Parameters["p_arabic_address2"].Value = txtArabAdd2.Text;
        myCommand.Parameters["p_arabic_address3"].Value = txtArabAdd3.Text;
        myCommand.Parameters["p_post_code"].Value = txtPostCode.Text;
        myCommand.Parameters["p_city"].Value = ddlAddressCity.SelectedValue;
        myCommand.Parameters["p_country"].Value = "682";
        myCommand.Parameters["p_tel_work"].Value = txtTelWork.Text;
        myCommand.Parameters["p_tel_other"].Value = txtTelOther.Text;
        myCommand.Parameters["p_fax"].Value = txtFax.Text;
        myCommand.Parameters["p_mobile"].Value = txtMobile.Text;
        myCommand.Parameters["p_email_address"].Value = txtEmail.Text;

        myCommand.ExecuteNonQuery();
        myCon.Close();

        string p_res_code = myCommand.Parameters["p_res_code"].Value.ToString();
        error = myCommand.Parameters["p_res_msg"].Value.ToString();
        if (p_res_code == "0")
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Updates an existing address. The first argument, though named clientNo, holds the address
    /// key from ViewState["rowid"] and goes to p_ma_code; the field list and fixed literals match
    /// addAddress.
    /// </summary>
    private bool updateAddress(string clientNo, ref string error)
    {
        string strCon = Helper.dbConnection();

        OracleConnection myCon = new OracleConnection(strCon);
        myCon.Open();

        OracleCommand myCommand = new OracleCommand();
        myCommand.Connection = myCon;
        myCommand.CommandType = CommandType.StoredProcedure;
        myCommand.CommandText = "MER_ADDRESS_EDITOR.Update_Merchant_Address";
        myCommand.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_ma_code", OracleType.Number).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_record_type", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_effective_date", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_address_category", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_contact_name", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_po_box", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_english_address1", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_english_address2", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_english_address3", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_arabic_address1", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_arabic_address2", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_arabic_address3", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_post_code", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_city", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_country", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_tel_work", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_tel_other", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_fax", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_mobile", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_email_address", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        myCommand.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        myCommand.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;

        myCommand.Parameters["p_lang"].Value = "EN";
        myCommand.Parameters["p_current_uid"].Value = Session["uid"].ToString();
        myCommand.Parameters["p_ma_code"].Value = clientNo;
        myCommand.Parameters["p_record_type"].Value = "111";
        myCommand.Parameters["p_effective_date"].Value = "090909";
        myCommand.Parameters["p_address_category"].Value = ddlAddressCat.SelectedValue;
        myCommand.Parameters["p_contact_name"].Value = txtContactname.Text;
        myCommand.Parameters["p_po_box"].Value = txtPOBox.Text;
        myCommand.Parameters["p_english_address1"].Value = txtEngAdd1.Text;
        myCommand.Parameters["p_english_address2"].Value = txtEngAdd2.Text;
        myCommand.Parameters["p_english_address3"].Value = txtEngAdd3.Text;
        myCommand.Parameters["p_arabic_address1"].Value = txtArabAdd1.Text;
        myCommand.Parameters["p_arabic_address2"].Value = txtArabAdd2.Text;
        myCommand.Parameters["p_arabic_address3"].Value = txtArabAdd3.Text;
        myCommand.Parameters["p_post_code"].Value = txtPostCode.Text;
        myCommand.Parameters["p_city"].Value = ddlAddressCity.SelectedValue;
        myCommand.Parameters["p_country"].Value = "682";
        myCommand.Parameters["p_tel_work"].Value = txtTelWork.Text;
        myCommand.Parameters["p_tel_other"].Value = txtTelOther.Text;
        myCommand.Parameters["p_fax"].Value = txtFax.Text;
        myCommand.Parameters["p_mobile"].Value = txtMobile.Text;
        myCommand.Parameters["p_email_address"].Value = txtEmail.Text;

        myCommand.ExecuteNonQuery();
        myCon.Close();

        string p_res_code = myCommand.Parameters["p_res_code"].Value.ToString();
        error = myCommand.Parameters["p_res_msg"].Value.ToString();
        if (p_res_code == "0")
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Fills the address panel from MER_ADDRESS_EDITOR.Get_Merchant_Address_by_id, opens it, and
    /// shows each Old control only where its *_old column differs from the current value. Row 0 is
    /// read without a check, so the key must name an existing address, as a key taken from the
    /// grid's DataKeys does.
    /// </summary>
    private void loadAddressByID(string addressID)
    {
        string strCon = Helper.dbConnection();

        OracleConnection myCon = new OracleConnection(strCon);
        myCon.Open();

        OracleCommand myCommand = new OracleCommand();
        myCommand.Connection = myCon;
        myCommand.CommandType = CommandType.StoredProcedure;
        myCommand.CommandText = "MER_ADDRESS_EDITOR.Get_Merchant_Address_by_id";
        myCommand.Parameters.Add("p_ma_code", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_output", OracleType.Cursor).Direction = ParameterDirection.Output;

        myCommand.Parameters["p_ma_code"].Value = addressID;



        OracleDataAdapter adp = new OracleDataAdapter(myCommand);
        DataSet ds = new DataSet();
        adp.Fill(ds);

        myCon.Close();




        txtContactname.Text = ds.Tables[0].Rows[0]["contact_name"].ToString();
        txtPOBox.Text = ds.Tables[0].Rows[0]["po_box"].ToString();
        txtEngAdd1.Text = ds.Tables[0].Rows[0]["english_address1"].ToString();
        txtEngAdd2.Text = ds.Tables[0].Rows[0]["english_address2"].ToString();
        txtEngAdd3.Text = ds.Tables[0].Rows[0]["english_address3"].ToString();
        txtArabAdd1.Text = ds.Tables[0].Rows[0]["arabic_address1"].ToString();
        txtArabAdd2.Text = ds.Tables[0].Rows[0]["arabic_address2"].ToString();
        txtArabAdd3.Text = ds.Tables[0].Rows[0]["arabic_address3"].ToString();
        txtPostCode.Text = ds.Tables[0].Rows[0]["post_code"].ToString();
        // City and category are selected by value, so ddlAddressCity and ddlAddressCat must
        // already hold the items bound by loadCity and loadAddressCategory on first load.
        ddlAddressCity.SelectedValue = ds.Tables[0].Rows[0]["city"].ToString();
        txtTelWork.Text = ds.Tables[0].Rows[0]["tel_work"].ToString();
        txtTelOther.Text = ds.Tables[0].Rows[0]["tel_other"].ToString();
        txtFax.Text = ds.Tables[0].Rows[0]["fax"].ToString();
        txtMobile.Text = ds.Tables[0].Rows[0]["mobile"].ToString();
        txtEmail.Text = ds.Tables[0].Rows[0]["email_address"].ToString();
        ddlAddressCat.SelectedValue = ds.Tables[0].Rows[0]["address_category"].ToString();
        pnlAddress.Visible = true;

        // Each text field follows the same rule as in loadMerchant: equal old and current text
        // hides the Old box, different text shows it with the old value.
        txtContactnameOld.Text = ds.Tables[0].Rows[0]["contact_name_old"].ToString();
        if (txtContactnameOld.Text == txtContactname.Text)
        {
            txtContactnameOld.Visible = false;
        }
        else
        {
            txtContactnameOld.Visible = true;
        }

        txtPOBoxOld.Text = ds.Tables[0].Rows[0]["po_box_old"].ToString();
        if (txtPOBoxOld.Text == txtPOBox.Text)
        {
            txtPOBoxOld.Visible = false;
        }
        else
        {
            txtPOBoxOld.Visible = true;
        }

        txtEngAdd1Old.Text = ds.Tables[0].Rows[0]["english_address1_old"].ToString();
        if (txtEngAdd1Old.Text == txtEngAdd1.Text)
        {
            txtEngAdd1Old.Visible = false;
        }
        else
        {
            txtEngAdd1Old.Visible = true;
        }

        txtEngAdd2Old.Text = ds.Tables[0].Rows[0]["english_address2_old"].ToString();
        if (txtEngAdd2Old.Text == txtEngAdd2.Text)
        {
            txtEngAdd2Old.Visible = false;
        }
        else
        {
            txtEngAdd2Old.Visible = true;
        }

        txtEngAdd3Old.Text = ds.Tables[0].Rows[0]["english_address3_old"].ToString();
        if (txtEngAdd3Old.Text == txtEngAdd3.Text)
        {
            txtEngAdd3Old.Visible = false;
        }
        else
        {
            txtEngAdd3Old.Visible = true;
        }

        txtArabAdd1Old.Text = ds.Tables[0].Rows[0]["arabic_address1_old"].ToString();
        if (txtArabAdd1Old.Text == txtArabAdd1.Text)
        {
            txtArabAdd1Old.Visible = false;
        }
        else
        {
            txtArabAdd1Old.Visible = true;
        }

        txtArabAdd2Old.Text = ds.Tables[0].Rows[0]["arabic_address2_old"].ToString();
        if (txtArabAdd2Old.Text == txtArabAdd2.Text)
        {
            txtArabAdd2Old.Visible = false;
        }
        else
        {
            txtArabAdd2Old.Visible = true;
        }

        txtArabAdd3Old.Text = ds.Tables[0].Rows[0]["arabic_address3_old"].ToString();
        if (txtArabAdd3Old.Text == txtArabAdd3.Text)
        {
            txtArabAdd3Old.Visible = false;
        }
        else
        {
            txtArabAdd3Old.Visible = true;
        }

        txtPostCodeOld.Text = ds.Tables[0].Rows[0]["post_code_old"].ToString();
        if (txtPostCodeOld.Text == txtPostCode.Text)
        {
            txtPostCodeOld.Visible = false;
        }
        else
        {
            txtPostCodeOld.Visible = true;
        }

        txtTelWorkOld.Text = ds.Tables[0].Rows[0]["tel_work_old"].ToString();
        if (txtTelWorkOld.Text == txtTelWork.Text)
        {
            txtTelWorkOld.Visible = false;
        }
        else
        {
            txtTelWorkOld.Visible = true;
        }

        txtTelOtherOld.Text = ds.Tables[0].Rows[0]["tel_other_old"].ToString();
        if (txtTelOtherOld.Text == txtTelOther.Text)
        {
            txtTelOtherOld.Visible = false;
        }
        else
        {
            txtTelOtherOld.Visible = true;
        }


        txtFaxOld.Text = ds.Tables[0].Rows[0]["fax_old"].ToString();
        if (txtFaxOld.Text == txtFax.Text)
        {
            txtFaxOld.Visible = false;
        }
        else
        {
            txtFaxOld.Visible = true;
        }

        txtMobileOld.Text = ds.Tables[0].Rows[0]["mobile_old"].ToString();
        if (txtMobileOld.Text == txtMobile.Text)
        {
            txtMobileOld.Visible = false;
        }
        else
        {
            txtMobileOld.Visible = true;
        }

        txtEmailOld.Text = ds.Tables[0].Rows[0]["email_address_old"].ToString();
        if (txtEmailOld.Text == txtEmail.Text)
        {
            txtEmailOld.Visible = false;
        }
        else
        {
            txtEmailOld.Visible = true;
        }

        // The city pair is compared by SelectedIndex, which works because both lists were bound to
        // the same city data set.
        ddlAddressCityOld.SelectedValue = ds.Tables[0].Rows[0]["city_old"].ToString();
        if (ddlAddressCityOld.SelectedIndex == ddlAddressCity.SelectedIndex)
        {
            ddlAddressCityOld.Visible = false;
        }
        else
        {
            ddlAddressCityOld.Visible = true;
        }

        ddlAddressCatOld.SelectedValue = ds.Tables[0].Rows[0]["address_category_old"].ToString();
        if (ddlAddressCatOld.SelectedIndex == ddlAddressCat.SelectedIndex)
        {
            ddlAddressCatOld.Visible = false;
        }
        else
        {
            ddlAddressCatOld.Visible = true;
        }
    }
    /// <summary>
    /// Deletes one address by its key through MER_ADDRESS_EDITOR.Delete_Merchant_Address; the
    /// client number from the query string is sent along with it.
    /// </summary>
    private bool deleteAddress(string addressID, ref string error)
    {
        string strCon = Helper.dbConnection();

        OracleConnection myCon = new OracleConnection(strCon);
        myCon.Open();

        OracleCommand myCommand = new OracleCommand();
        myCommand.Connection = myCon;
        myCommand.CommandType = CommandType.StoredProcedure;
        myCommand.CommandText = "MER_ADDRESS_EDITOR.Delete_Merchant_Address";
        myCommand.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_client_no", OracleType.Number).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_ma_code", OracleType.Number).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        myCommand.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        myCommand.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;



        myCommand.Parameters["p_ma_code"].Value = addressID;
        myCommand.Parameters["p_client_no"].Value = Request.QueryString["clID"];
        myCommand.Parameters["p_lang"].Value = "EN";
        myCommand.Parameters["p_current_uid"].Value = Session["uid"].ToString();

        myCommand.ExecuteNonQuery();
        myCon.Close();

        string p_res_code = myCommand.Parameters["p_res_code"].Value.ToString();
        error = myCommand.Parameters["p_res_msg"].Value.ToString();
        if (p_res_code == "0")
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Handles the address grid's row buttons. CommandArgument carries the row's index on the
    /// current page, used to pick that row's key from DataKeys. "u" loads the address into the
    /// panel and stores mode and key, "h" opens a report for the address, and "d" deletes it and
    /// reloads.
    /// </summary>
    protected void gvAddresses_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        if (e.CommandName.Equals("u"))//Edit
        {
            int index = Int32.Parse(e.CommandArgument.ToString());
            // The key read from DataKeys also becomes ViewState["rowid"], which
            // btnSaveAddress_Click reads in update mode.
            string ADDRESS_ID = gvAddresses.DataKeys[index].Value.ToString();
            loadAddressByID(ADDRESS_ID);
            // mode and key are stored only after loadAddressByID returns, so a failed load leaves
            // the previous values in place.
            this.ViewState["mode"] = "u";
            this.ViewState["rowid"] = ADDRESS_ID;
        }
        if (e.CommandName.Equals("h"))//History
        {
            int index = Int32.Parse(e.CommandArgument.ToString());
            string ADDRESS_ID = gvAddresses.DataKeys[index].Value.ToString();
            // The address key is passed through scriptUrlValue before it goes into the report URL
            // as p1.
            ScriptManager.RegisterClientScriptBlock(this, typeof(string), "new window",
                "window.open('../Reports/Default.aspx?rpt=106&p1=" + scriptUrlValue(ADDRESS_ID) + "','Report')", true);
        }
        if (e.CommandName.Equals("d"))
        {
            int index = Int32.Parse(e.CommandArgument.ToString());
            string ADDRESS_ID = gvAddresses.DataKeys[index].Value.ToString();
            string error = "";
            bool result = deleteAddress(ADDRESS_ID, ref error);
            if (result)
            {
                lblError.Text = "Address deleted";

            }
            else
            {
                lblError.Text = error;
            }
            // Reloads page 1 after both success and failure so the grid shows the database state
            // either way.
            loadMerchantAddresses(Request.QueryString["clID"], Helper.gridSize(), 1);
        }
    }
    /// <summary>
    /// Colours data rows from rec_flag and status, both parsed as int. rec_flag 1 gives Tan when
    /// status is 1 and SkyBlue for any other status; any other flag keeps the default colour. For
    /// example, flag 1 with status 2 gives SkyBlue, and flag 0 with status 1 gives no colour. A
    /// NULL in either column becomes an empty string and makes int.Parse throw.
    /// </summary>
    protected void gvAddresses_RowDataBound(object sender, GridViewRowEventArgs e)
    {

        if (e.Row.RowType == DataControlRowType.DataRow)
        {

            int flag = int.Parse(DataBinder.Eval(e.Row.DataItem, "rec_flag").ToString());
            int status = int.Parse(DataBinder.Eval(e.Row.DataItem, "status").ToString());
            if (flag == 1)
            {
                if (status == 1)
                {
                    e.Row.BackColor = System.Drawing.Color.Tan;

                }
                else
                {
                    e.Row.BackColor = System.Drawing.Color.SkyBlue;
                }
            }
        }
    }
    /// <summary>
    /// Hides the cells at index 7 and 8 in the header and in each data row, so headings stay lined
    /// up with the data; footer and pager rows are not touched. The indexes follow the grid's
    /// column order and must move with it.
    /// </summary>
    protected void gvAddresses_RowCreated(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.Header ||
                e.Row.RowType == DataControlRowType.DataRow)
        {
            e.Row.Cells[7].Visible = false;
            e.Row.Cells[8].Visible = false;

        }
    }
    /// <summary>
    /// Opens the service panel in add mode with defaults: the account from the merchant's general
    /// account box, a bank percent of 0, and a merchant percent of 0 for service "001" or the
    /// stored cat_com value for any other. For example, with cat_com "2.5" and a service other than
    /// "001" selected, txtPercentM and lblPercent both show 2.5.
    /// </summary>
    protected void btnAddServices_Click(object sender, EventArgs e)
    {
        pnlServices.Visible = true;
        this.ViewState["mode"] = "a";
        txtAccNo.Text = txtAccNoGeneral.Text;
        txtPercentB.Text = "0";
        // This first assignment is overwritten below once txtPercentM holds its default.
        lblPercent.Text = txtPercentM.Text;
        // ViewState["cat_com"] is written only by loadMerchant on first load, so it must still be
        // in view state when this postback arrives; otherwise the ToString in the else branch
        // throws.
        if (ddlServices.SelectedValue == "001")
        {
            txtPercentM.Text = "0";
            lblPercent.Text = txtPercentM.Text;
        }
        else { txtPercentM.Text = this.ViewState["cat_com"].ToString(); ; }
        lblPercent.Text = txtPercentM.Text;
        // The picker is re-enabled because the edit path leaves it disabled.
        ddlServices.Enabled = true;
        ddlCurrancyOld.Visible = false;
        txtPercentMOld.Visible = false;
        txtPercentBOld.Visible = false;
        txtAccNoOld.Visible = false;
        chkKeyEntryOld.Visible = false;

    }
    /// <summary>
    /// Reapplies the default percent rule whenever the chosen service changes, so each change
    /// overwrites any merchant percent typed before it.
    /// </summary>
    protected void ddlServices_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (ddlServices.SelectedValue == "001")
        {
            txtPercentM.Text = "0";
            lblPercent.Text = txtPercentM.Text;
        }
        else { txtPercentM.Text = this.ViewState["cat_com"].ToString(); ; }
        lblPercent.Text = txtPercentM.Text;
    }
    protected void btnCancelService_Click(object sender, EventArgs e)
    {
        pnlServices.Visible = false;
        this.ViewState["mode"] = null;
    }
    /// <summary>
    /// Mirrors btnSaveAddress_Click for services: "a" adds with the client number, "u" updates the
    /// applied service whose key is in ViewState["rowid"]. Any exception, including a missing mode,
    /// is reported with a generic message instead of p_res_msg.
    /// </summary>
    protected void btnSaveService_Click(object sender, EventArgs e)
    {
        try
        {
            string mode = this.ViewState["mode"].ToString();
            string error = "";
            if (mode.Equals("a"))// Insert Mode
            {
                string clientNo = Request.QueryString["clID"];
                bool result = addService(clientNo, ref error);
                if (result)
                {
                    lblError.Text = "Service data Saved";
                }
                else
                {
                    lblError.Text = error;
                }
            }
            else if (mode.Equals("u"))// Update Mode
            {
                // The stored key identifies the applied service record, which updateService sends
                // as p_as_code.
                string rowid = this.ViewState["rowid"].ToString();
                bool result = updateService(rowid, ref error);
                if (result)
                {
                    lblError.Text = "Service data Saved";
                }
                else
                {
                    lblError.Text = error;
                }
            }
            // Runs after success or failure alike: page 1 reloaded, mode and key cleared, panel
            // closed.
            loadMerchantServices(Request.QueryString["clID"], Helper.gridSize(), 1);
            this.ViewState["mode"] = null;
            this.ViewState["rowid"] = null;
            pnlServices.Visible = false;
        }//try
        catch (Exception)
        {
            lblError.Text = "Service data could not be saved";
        }

    }
    /// <summary>
    /// Adds a service through merchant_service.add_merchant_appl_service. The percent text boxes
    /// are passed to Number parameters as text, so they must hold values the provider can convert;
    /// p_fee_base and p_fee_rule are fixed at "1" on this page.
    /// </summary>
    private bool addService(string clientNo, ref string error)
    {
        string strCon = Helper.dbConnection();

        OracleConnection myCon = new OracleConnection(strCon);
        myCon.Open();

        OracleCommand myCommand = new OracleCommand();
        myCommand.Connection = myCon;
        myCommand.CommandType = CommandType.StoredProcedure;
        myCommand.CommandText = "merchant_service.add_merchant_appl_service";
        myCommand.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_client_no", OracleType.Number).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_service_id", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_fees_percent", OracleType.Number).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_fee_base", OracleType.Number).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_fee_curr", OracleType.Number).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_fee_rule", OracleType.Number).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_bank_fee_percent", OracleType.Number).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_acct_number", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_key_entry", OracleType.Number).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        myCommand.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        myCommand.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;


        myCommand.Parameters["p_lang"].Value = "EN";
        myCommand.Parameters["p_current_uid"].Value = Session["uid"].ToString();
        myCommand.Parameters["p_client_no"].Value = clientNo;
        myCommand.Parameters["p_service_id"].Value = ddlServices.SelectedValue;
        myCommand.Parameters["p_fees_percent"].Value = txtPercentM.Text;
        myCommand.Parameters["p_bank_fee_percent"].Value = txtPercentB.Text;
        myCommand.Parameters["p_fee_base"].Value = "1";
        myCommand.Parameters["p_fee_curr"].Value = ddlCurrancy.SelectedValue;
        myCommand.Parameters["p_fee_rule"].Value = "1";
        myCommand.Parameters["p_acct_number"].Value = txtAccNo.Text;
        // The check box becomes "1" or "0" for the numeric p_key_entry parameter; updateService
        // does the same.
        if (chkKeyEntry.Checked)
        {
            myCommand.Parameters["p_key_entry"].Value = "1";
        }
        else
        {
            myCommand.Parameters["p_key_entry"].Value = "0";
        }

        myCommand.ExecuteNonQuery();
        myCon.Close();

        string p_res_code = myCommand.Parameters["p_res_code"].Value.ToString();
        error = myCommand.Parameters["p_res_msg"].Value.ToString();
        if (p_res_code == "0")
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Updates an applied service identified by p_as_code. The service id is not sent, so a change
    /// in ddlServices has no effect on an update.
    /// </summary>
    private bool updateService(string serviceID, ref string error)
    {
        string strCon = Helper.dbConnection();

        OracleConnection myCon = new OracleConnection(strCon);
        myCon.Open();

        OracleCommand myCommand = new OracleCommand();
        myCommand.Connection = myCon;
        myCommand.CommandType = CommandType.StoredProcedure;
        myCommand.CommandText = "merchant_service.update_appl_service";
        myCommand.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_as_code", OracleType.Number).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_fee_percent", OracleType.Number).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_bank_fee_percent", OracleType.Number).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_fee_base", OracleType.Number).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_fee_curr", OracleType.Number).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_fee_rule", OracleType.Number).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_acct_number", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_key_entry", OracleType.Number).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        myCommand.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        myCommand.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;


        myCommand.Parameters["p_lang"].Value = "EN";
        myCommand.Parameters["p_current_uid"].Value = Session["uid"].ToString();
        myCommand.Parameters["p_as_code"].Value = serviceID;
        myCommand.Parameters["p_fee_percent"].Value = txtPercentM.Text;
        myCommand.Parameters["p_bank_fee_percent"].Value = txtPercentB.Text;
        myCommand.Parameters["p_fee_base"].Value = "1";
        myCommand.Parameters["p_fee_curr"].Value = ddlCurrancy.SelectedValue;
        myCommand.Parameters["p_fee_rule"].Value = "1";
        myCommand.Parameters["p_acct_number"].Value = txtAccNo.Text;
        if (chkKeyEntry.Checked)
        {
            myCommand.Parameters["p_key_entry"].Value = "1";
        }
        else
        {
            myCommand.Parameters["p_key_entry"].Value = "0";
        }

        myCommand.ExecuteNonQuery();
        myCon.Close();
        // The picker is disabled here regardless of the result code, before that code is read.
        ddlServices.Enabled = false;

        string p_res_code = myCommand.Parameters["p_res_code"].Value.ToString();
        error = myCommand.Parameters["p_res_msg"].Value.ToString();
        if (p_res_code == "0")
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Fills the service panel from merchant_service.get_appl_serv_by_id, opens it, and sets the
    /// Old controls. lblPercent shows the record's def_fee_percent here, not the cat_com default
    /// used when adding.
    /// </summary>
    private void loadServiceByID(string serviceID)
    {
        string strCon = Helper.dbConnection();

        OracleConnection myCon = new OracleConnection(strCon);
        myCon.Open();

        OracleCommand myCommand = new OracleCommand();
        myCommand.Connection = myCon;
        myCommand.CommandType = CommandType.StoredProcedure;
        myCommand.CommandText = "merchant_service.get_appl_serv_by_id";
        myCommand.Parameters.Add("p_as_code", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_output", OracleType.Cursor).Direction = ParameterDirection.Output;

        myCommand.Parameters["p_as_code"].Value = serviceID;



        OracleDataAdapter adp = new OracleDataAdapter(myCommand);
        DataSet ds = new DataSet();
        adp.Fill(ds);

        myCon.Close();


        ddlServices.SelectedValue = ds.Tables[0].Rows[0]["service_id"].ToString();
        txtPercentM.Text = ds.Tables[0].Rows[0]["fee_percent"].ToString();
        txtPercentB.Text = ds.Tables[0].Rows[0]["bank_fee_percent"].ToString();
        lblPercent.Text = ds.Tables[0].Rows[0]["def_fee_percent"].ToString();
        ddlCurrancy.SelectedValue = ds.Tables[0].Rows[0]["fee_curr"].ToString();
        txtAccNo.Text = ds.Tables[0].Rows[0]["acct_number"].ToString();
        // The key-entry box is cleared first and then checked only for the string "1", so NULL or
        // any other value leaves it unchecked.
        chkKeyEntry.Checked = false;
        if (ds.Tables[0].Rows[0]["key_entry_service"].ToString().Equals("1"))
        {
            chkKeyEntry.Checked = true;
        }
        pnlServices.Visible = true;

        // The currency pair is compared by SelectedIndex; both lists were bound to the same data
        // set in loadCurrancy.
        ddlCurrancyOld.SelectedValue = ds.Tables[0].Rows[0]["fee_curr_old"].ToString();
        if (ddlCurrancy.SelectedIndex == ddlCurrancyOld.SelectedIndex)
        {
            ddlCurrancyOld.Visible = false;
        }
        else
        {
            ddlCurrancyOld.Visible = true;
        }

        txtPercentMOld.Text = ds.Tables[0].Rows[0]["fee_percent_old"].ToString();
        if (txtPercentMOld.Text == txtPercentM.Text)
        {
            txtPercentMOld.Visible = false;
        }
        else
        {
            txtPercentMOld.Visible = true;
        }

        txtPercentBOld.Text = ds.Tables[0].Rows[0]["bank_fee_percent_old"].ToString();
        if (txtPercentBOld.Text == txtPercentB.Text)
        {
            txtPercentBOld.Visible = false;
        }
        else
        {
            txtPercentBOld.Visible = true;
        }

        txtAccNoOld.Text = ds.Tables[0].Rows[0]["acct_number_old"].ToString();
        if (txtAccNoOld.Text == txtAccNo.Text)
        {
            txtAccNoOld.Visible = false;
        }
        else
        {
            txtAccNoOld.Visible = true;
        }
        chkKeyEntryOld.Checked = false;
        if (ds.Tables[0].Rows[0]["key_entry_service_old"].ToString().Equals("1"))
        {
            chkKeyEntryOld.Checked = true;
        }

        // Visibility of the old key-entry box compares the raw column strings rather than the
        // check states, so "0" against an empty string counts as a change even though both leave
        // the boxes unchecked.
        if (ds.Tables[0].Rows[0]["key_entry_service_old"].ToString() == ds.Tables[0].Rows[0]["key_entry_service"].ToString())
        {
            chkKeyEntryOld.Visible = false;
        }
        else
        {
            chkKeyEntryOld.Visible = true;
        }
    }
    /// <summary>
    /// Same row-command pattern as the address grid: "u" loads the service into the panel, stores
    /// mode and key and locks the picker, "h" opens a report for the service, and "d" calls
    /// deleteService and reloads page 1.
    /// </summary>
    protected void gvServices_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        if (e.CommandName.Equals("u"))//Edit
        {
            int index = Int32.Parse(e.CommandArgument.ToString());
            string serviceID = gvServices.DataKeys[index].Value.ToString();
            loadServiceByID(serviceID);
            this.ViewState["mode"] = "u";
            this.ViewState["rowid"] = serviceID;
            // Locking the picker keeps it on the loaded service while editing;
            // btnAddServices_Click unlocks it again.
            ddlServices.Enabled = false;
        }
        if (e.CommandName.Equals("h"))//History
        {
            int index = Int32.Parse(e.CommandArgument.ToString());
            string serviceID = gvServices.DataKeys[index].Value.ToString();
            ScriptManager.RegisterClientScriptBlock(this, typeof(string), "new window",
                "window.open('../Reports/Default.aspx?rpt=107&p1=" + scriptUrlValue(serviceID) + "','Report')", true);
        }
        if (e.CommandName.Equals("d"))//Delete
        {
            int index = Int32.Parse(e.CommandArgument.ToString());
            string serviceID = gvServices.DataKeys[index].Value.ToString();
            string error = "";
            bool result = deleteService(serviceID, ref error);
            if (result)
            {
                lblError.Text = "Service disabled";

            }
            else
            {
                lblError.Text = error;
            }
            loadMerchantServices(Request.QueryString["clID"], Helper.gridSize(), 1);
        }
    }
    /// <summary>
    /// Calls merchant_service.Disable_appl_service with the applied service key; on success the
    /// grid handler reports "Service disabled".
    /// </summary>
    private bool deleteService(string serviceID, ref string error)
    {
        string strCon = Helper.dbConnection();

        OracleConnection myCon = new OracleConnection(strCon);
        myCon.Open();

        OracleCommand myCommand = new OracleCommand();
        myCommand.Connection = myCon;
        myCommand.CommandType = CommandType.StoredProcedure;
        myCommand.CommandText = "merchant_service.Disable_appl_service";
        myCommand.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_as_code", OracleType.Number).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        myCommand.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        myCommand.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;



        myCommand.Parameters["p_as_code"].Value = serviceID;
        myCommand.Parameters["p_lang"].Value = "EN";
        myCommand.Parameters["p_current_uid"].Value = Session["uid"].ToString();

        myCommand.ExecuteNonQuery();
        myCon.Close();

        string p_res_code = myCommand.Parameters["p_res_code"].Value.ToString();
        error = myCommand.Parameters["p_res_msg"].Value.ToString();
        if (p_res_code == "0")
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Same colouring rule as the address grid: rec_flag 1 with status 1 is Tan, rec_flag 1 with
    /// any other status is SkyBlue, and NULLs make int.Parse throw.
    /// </summary>
    protected void gvServices_RowDataBound(object sender, GridViewRowEventArgs e)
    {

        if (e.Row.RowType == DataControlRowType.DataRow)
        {

            int flag = int.Parse(DataBinder.Eval(e.Row.DataItem, "rec_flag").ToString());
            int status = int.Parse(DataBinder.Eval(e.Row.DataItem, "status").ToString());
            if (flag == 1)
            {
                if (status == 1)
                {
                    e.Row.BackColor = System.Drawing.Color.Tan;

                }
                else
                {
                    e.Row.BackColor = System.Drawing.Color.SkyBlue;
                }
            }
        }
    }
    /// <summary>
    /// Hides the cells at index 9 and 10 in the header and each data row of the services grid; the
    /// indexes must follow its column order.
    /// </summary>
    protected void gvServices_RowCreated(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.Header ||
                e.Row.RowType == DataControlRowType.DataRow)
        {
            e.Row.Cells[9].Visible = false;
            e.Row.Cells[10].Visible = false;

        }
    }
    /// <summary>
    /// Opens the terminal panel in add mode: the device picker row is shown, the status defaults to
    /// "001", the available devices are reloaded, and the vendor row and Old controls are hidden
    /// because a new link has no history.
    /// </summary>
    protected void btnAddTerminal_Click(object sender, EventArgs e)
    {
        pnlTerminals.Visible = true;
        this.ViewState["mode"] = "a";
        firstrow.Visible = true;
        ddlStatus.SelectedValue = "001";
        loadTerminals();
        rowVendor.Visible = false;

        txtTerminalLocationOld.Visible = false;
        txtPrimHostAccOld.Visible = false;
        txtAltHostAccOld.Visible = false;
        txtPrimPhoneNoOld.Visible = false;
        txtReplacementTerminalOld.Visible = false;
        DropDownList1Old.Visible = false;
    }
    protected void btnCancelTerminal_Click(object sender, EventArgs e)
    {
        pnlTerminals.Visible = false;
        this.ViewState["mode"] = null;
    }
    /// <summary>
    /// Saves the terminal panel by mode like the other panels. Adding also needs ddlTerminals to
    /// hold at least one device; otherwise only the message is set, while the panel still closes
    /// and the grid still reloads.
    /// </summary>
    protected void btnSaveTerminal_Click(object sender, EventArgs e)
    {
        try
        {
            string mode = this.ViewState["mode"].ToString();
            string error = "";
            if (mode.Equals("a"))// Insert Mode
            {
                // An empty device list means there is nothing to link, so addTerminal is not
                // called at all.
                if (ddlTerminals.Items.Count > 0)
                {
                    string clientNo = Request.QueryString["clID"];
                    bool result = addTerminal(clientNo, ref error);
                    if (result)
                    {
                        lblError.Text = "Terminal data Saved";
                    }
                    else
                    {
                        lblError.Text = error;
                    }
                }
                else
                {
                    lblError.Text = "No Terminals Available Now";
                    
                }
            }
            else if (mode.Equals("u"))// Update Mode
            {
                string rowid = this.ViewState["rowid"].ToString();
                bool result = updateTerminal(rowid, ref error);
                if (result)
                {
                    lblError.Text = "Terminal data Saved";
                }
                else
                {
                    lblError.Text = error;
                }
            }
            // Reloading page 1 also rebuilds ddlPages inside loadMerchantTerminals.
            loadMerchantTerminals(Request.QueryString["clID"], Helper.gridSize(), 1);
            this.ViewState["mode"] = null;
            this.ViewState["rowid"] = null;
            pnlTerminals.Visible = false;
        }//try
        catch (Exception)
        {
        }

    }
    /// <summary>
    /// Links the device chosen in ddlTerminals to the client through
    /// MER_DEVICE_LINK_EDITOR.Add_Client_Device_Link, together with the region, the terminal
    /// language from DropDownList1, the location, both host access values and the phone number.
    /// </summary>
    private bool addTerminal(string clientNo, ref string error)
    {
        string strCon = Helper.dbConnection();

        OracleConnection myCon = new OracleConnection(strCon);
        myCon.Open();

        OracleCommand myCommand = new OracleCommand();
        myCommand.Connection = myCon;
        myCommand.CommandType = CommandType.StoredProcedure;
        myCommand.CommandText = "MER_DEVICE_LINK_EDITOR.Add_Client_Device_Link";
        myCommand.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_client_no", OracleType.Number).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_terminal_id", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_region", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_language", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_terminal_location", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_primary_host_access", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_alternative_host_access", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_primary_phone_number", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        myCommand.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        myCommand.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;


        myCommand.Parameters["p_lang"].Value = "EN";
        myCommand.Parameters["p_current_uid"].Value = Session["uid"].ToString();
        myCommand.Parameters["p_client_no"].Value = clientNo;
        myCommand.Parameters["p_terminal_id"].Value = ddlTerminals.SelectedValue;
        myCommand.Parameters["p_region"].Value = ddlRegion.SelectedValue;
        myCommand.Parameters["p_language"].Value = DropDownList1.SelectedValue;
        myCommand.Parameters["p_terminal_location"].Value = txtTerminalLocation.Text;
        myCommand.Parameters["p_primary_host_access"].Value = txtPrimHostAcc.Text;
        myCommand.Parameters["p_alternative_host_access"].Value = txtAltHostAcc.Text;
        myCommand.Parameters["p_primary_phone_number"].Value = txtPrimPhoneNo.Text;


        myCommand.ExecuteNonQuery();
        myCon.Close();

        string p_res_code = myCommand.Parameters["p_res_code"].Value.ToString();
        error = myCommand.Parameters["p_res_msg"].Value.ToString();
        if (p_res_code == "0")
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Updates a device link identified by p_dvl_code. Device and region are not sent; only the
    /// editable fields and the replacement terminal id from txtReplacementTerminal are.
    /// </summary>
    private bool updateTerminal(string terminalID, ref string error)
    {
        string strCon = Helper.dbConnection();

        OracleConnection myCon = new OracleConnection(strCon);
        myCon.Open();

        OracleCommand myCommand = new OracleCommand();
        myCommand.Connection = myCon;
        myCommand.CommandType = CommandType.StoredProcedure;
        myCommand.CommandText = "MER_DEVICE_LINK_EDITOR.Update_Client_Device_Link";
        myCommand.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_dvl_code", OracleType.Number).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_language", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_terminal_location", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_primary_host_access", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_alternative_host_access", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_primary_phone_number", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_replace_term_id", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        myCommand.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        myCommand.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;


        myCommand.Parameters["p_lang"].Value = "EN";
        myCommand.Parameters["p_current_uid"].Value = Session["uid"].ToString();
        myCommand.Parameters["p_dvl_code"].Value = terminalID;
        myCommand.Parameters["p_language"].Value = DropDownList1.SelectedValue;
        myCommand.Parameters["p_terminal_location"].Value = txtTerminalLocation.Text;
        myCommand.Parameters["p_primary_host_access"].Value = txtPrimHostAcc.Text;
        myCommand.Parameters["p_alternative_host_access"].Value = txtAltHostAcc.Text;
        myCommand.Parameters["p_primary_phone_number"].Value = txtPrimPhoneNo.Text;
        myCommand.Parameters["p_replace_term_id"].Value = txtReplacementTerminal.Text;

        myCommand.ExecuteNonQuery();
        myCon.Close();

        string p_res_code = myCommand.Parameters["p_res_code"].Value.ToString();
        error = myCommand.Parameters["p_res_msg"].Value.ToString();
        if (p_res_code == "0")
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Fills the terminal panel for an existing link: install and confirmation dates, identity
    /// data, language, location, host access, phone, status, old client number, replacement id and
    /// vendor dates. It then shows the vendor and old-client rows and the panel, and sets each Old
    /// control by the usual compare rule.
    /// </summary>
    private void loadTerminalByID(string terminalID)
    {
        string strCon = Helper.dbConnection();

        OracleConnection myCon = new OracleConnection(strCon);
        myCon.Open();

        OracleCommand myCommand = new OracleCommand();
        myCommand.Connection = myCon;
        myCommand.CommandType = CommandType.StoredProcedure;
        myCommand.CommandText = "MER_DEVICE_LINK_EDITOR.get_device_link_by_id";
        myCommand.Parameters.Add("p_dvl_code", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_output", OracleType.Cursor).Direction = ParameterDirection.Output;

        myCommand.Parameters["p_dvl_code"].Value = terminalID;



        OracleDataAdapter adp = new OracleDataAdapter(myCommand);
        DataSet ds = new DataSet();
        adp.Fill(ds);

        myCon.Close();

        lblInstall.Text = ds.Tables[0].Rows[0]["installed_date"].ToString();
        dateSamaConfirm.date = ds.Tables[0].Rows[0]["sama_confirm_date"].ToString();
        txtTerminalIdentityData.Text = ds.Tables[0].Rows[0]["terminal_identity_data"].ToString();
        DropDownList1.SelectedValue = ds.Tables[0].Rows[0]["LANGUAGE"].ToString();
        txtTerminalLocation.Text = ds.Tables[0].Rows[0]["terminal_location"].ToString();
        txtPrimHostAcc.Text = ds.Tables[0].Rows[0]["primary_host_access"].ToString();
        txtAltHostAcc.Text = ds.Tables[0].Rows[0]["alternative_host_access"].ToString();
        txtPrimPhoneNo.Text = ds.Tables[0].Rows[0]["primary_phone_number"].ToString();

        ddlStatus.SelectedValue = ds.Tables[0].Rows[0]["status"].ToString();
        txtoldClientID.Text = ds.Tables[0].Rows[0]["old_client_number"].ToString();
        txtReplacementTerminal.Text = ds.Tables[0].Rows[0]["replacement_term_id"].ToString();
        txtNotifyDate.Text = ds.Tables[0].Rows[0]["vndr_notif_dt"].ToString();
        txtResponseDate.Text = ds.Tables[0].Rows[0]["vndr_resp_dt"].ToString();
        rowVendor.Visible = true;
        oldclientrow.Visible = true;

        pnlTerminals.Visible = true;

        txtTerminalLocationOld.Text = ds.Tables[0].Rows[0]["terminal_location_old"].ToString();
        if (txtTerminalLocationOld.Text == txtTerminalLocation.Text)
        {
            txtTerminalLocationOld.Visible = false;
        }
        else
        {
            txtTerminalLocationOld.Visible = true;
        }

        txtPrimHostAccOld.Text = ds.Tables[0].Rows[0]["primary_host_access_old"].ToString();
        if (txtPrimHostAccOld.Text == txtPrimHostAcc.Text)
        {
            txtPrimHostAccOld.Visible = false;
        }
        else
        {
            txtPrimHostAccOld.Visible = true;
        }

        txtAltHostAccOld.Text = ds.Tables[0].Rows[0]["alternative_host_access_old"].ToString();
        if (txtAltHostAccOld.Text == txtAltHostAcc.Text)
        {
            txtAltHostAccOld.Visible = false;
        }
        else
        {
            txtAltHostAccOld.Visible = true;
        }

        txtPrimPhoneNoOld.Text = ds.Tables[0].Rows[0]["primary_phone_number_old"].ToString();
        if (txtPrimPhoneNoOld.Text == txtPrimPhoneNo.Text)
        {
            txtPrimPhoneNoOld.Visible = false;
        }
        else
        {
            txtPrimPhoneNoOld.Visible = true;
        }

        txtReplacementTerminalOld.Text = ds.Tables[0].Rows[0]["replacement_term_id_old"].ToString();
        if (txtReplacementTerminalOld.Text == txtReplacementTerminal.Text)
        {
            txtReplacementTerminalOld.Visible = false;
        }
        else
        {
            txtReplacementTerminalOld.Visible = true;
        }

        DropDownList1Old.SelectedValue = ds.Tables[0].Rows[0]["LANGUAGE_old"].ToString();
        // The language pair is compared by index; both lists were bound to the same data set in
        // loadLanguage.
        if (DropDownList1Old.SelectedIndex == DropDownList1.SelectedIndex)
        {
            DropDownList1Old.Visible = false;
        }
        else
        {
            DropDownList1Old.Visible = true;
        }
    }
    /// <summary>
    /// Dispatches the terminal grid's row buttons by CommandName. "r", "asama", "dsama" and "dsup"
    /// act at once and reload page 1 on success; "d", "asup" and "t" only store the link key in
    /// ViewState["rowid"] and open a panel whose save button finishes the job, and "v" shows the
    /// charges panel. Each branch is a separate if, but a command has one name, so at most one
    /// branch runs.
    /// </summary>
    protected void gvTerminals_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        if (e.CommandName.Equals("u"))//Edit
        {
            int index = Int32.Parse(e.CommandArgument.ToString());
            string TERMINAL_ID = gvTerminals.DataKeys[index].Value.ToString();
            loadTerminalByID(TERMINAL_ID);
            this.ViewState["mode"] = "u";
            this.ViewState["rowid"] = TERMINAL_ID;
            // Hides the device picker row because updateTerminal does not change the device of an
            // existing link.
            firstrow.Visible = false;

        }

        if (e.CommandName.Equals("h"))//History
        {
            int index = Int32.Parse(e.CommandArgument.ToString());
            string TERMINAL_ID = gvTerminals.DataKeys[index].Value.ToString();
            ScriptManager.RegisterClientScriptBlock(this, typeof(string), "new window",
                "window.open('../Reports/Default.aspx?rpt=108&p1=" + scriptUrlValue(TERMINAL_ID) + "','Report')", true);
        }
        // Cancelling needs a replacement terminal id, so this only stores the key and opens
        // pnlCancel; btnSaveReplace_Click does the cancel.
        if (e.CommandName.Equals("d"))// Cancel
        {
            int index = Int32.Parse(e.CommandArgument.ToString());
            string PAGELINK_ID = gvTerminals.DataKeys[index].Value.ToString();
            this.ViewState["rowid"] = PAGELINK_ID;
            pnlCancel.Visible = true;
        }
        // Reset acts immediately; on success the grid returns to page 1 and the comment pop-up
        // opens with action "reset ".
        if (e.CommandName.Equals("r"))//Reset
        {
            int index = Int32.Parse(e.CommandArgument.ToString());
            string TERMID = gvTerminals.DataKeys[index].Value.ToString();
            string error = "";
            bool result = reset(TERMID, ref error);
            if (result)
            {
                lblError.Text = "reset ok";
                loadMerchantTerminals(Request.QueryString["clID"], Helper.gridSize(), 1);
                ScriptManager.RegisterClientScriptBlock(this, typeof(string), "new window",
                "window.open('Comment.aspx?clID=" + scriptUrlValue(Request.QueryString["clID"])
            + "&action=reset ','MerchantComment','status=1,width=700,height=250')", true);
            }
            else
            {
                lblError.Text = error;
            }

        }
        if (e.CommandName.Equals("asama"))//Approve
        {
            int index = Int32.Parse(e.CommandArgument.ToString());
            string TERMID = gvTerminals.DataKeys[index].Value.ToString();
            string error = "";
            bool result = ApproveSama(TERMID, ref error);
            if (result)
            {
                lblError.Text = "Sama Approved";
                loadMerchantTerminals(Request.QueryString["clID"], Helper.gridSize(), 1);
                ScriptManager.RegisterClientScriptBlock(this, typeof(string), "new window",
                "window.open('Comment.aspx?clID=" + scriptUrlValue(Request.QueryString["clID"])
            + "&action=Sama Approved Terminal','MerchantComment','status=1,width=700,height=250')", true);
            }
            else
            {
                lblError.Text = error;
            }

        }
        if (e.CommandName.Equals("dsama"))//decline
        {
            int index = Int32.Parse(e.CommandArgument.ToString());
            string TERMID = gvTerminals.DataKeys[index].Value.ToString();
            string error = "";
            bool result = DeclineSama(TERMID, ref error);
            if (result)
            {
                lblError.Text = "Sama Declined";
                loadMerchantTerminals(Request.QueryString["clID"], Helper.gridSize(), 1);
                ScriptManager.RegisterClientScriptBlock(this, typeof(string), "new window",
                "window.open('Comment.aspx?clID=" + scriptUrlValue(Request.QueryString["clID"])
            + "&action=Sama Rejected Terminal','MerchantComment','status=1,width=700,height=250')", true);
            }
            else
            {
                lblError.Text = error;
            }

        }
        // Approving support goes through the vendor response panel; btnSaveResponse_Click later
        // sends the response date and time for the stored key.
        if (e.CommandName.Equals("asup"))//approve support
        {
            int index = Int32.Parse(e.CommandArgument.ToString());
            string TERMID = gvTerminals.DataKeys[index].Value.ToString();
            this.ViewState["rowid"] = TERMID;
            pnlVendor.Visible = true;

        }
        if (e.CommandName.Equals("dsup"))//decline support
        {
            int index = Int32.Parse(e.CommandArgument.ToString());
            string TERMID = gvTerminals.DataKeys[index].Value.ToString();
            string error = "";
            bool result = DeclineSupport(TERMID, ref error);
            if (result)
            {
                lblError.Text = "Support Declined";
                loadMerchantTerminals(Request.QueryString["clID"], Helper.gridSize(), 1);
                ScriptManager.RegisterClientScriptBlock(this, typeof(string), "new window",
                "window.open('Comment.aspx?clID=" + scriptUrlValue(Request.QueryString["clID"])
            + "&action=Support Rejected Terminal','MerchantComment','status=1,width=700,height=250')", true);
            }
            else
            {
                lblError.Text = error;
            }

        }
        // Shows the charges of the link and keeps its key for btnSaveTerminalCharge_Click.
        if (e.CommandName.Equals("v")) // view charges
        {
            int index = Int32.Parse(e.CommandArgument.ToString());
            string TERMID = gvTerminals.DataKeys[index].Value.ToString();
            loadTerminalCharges(TERMID);
            this.ViewState["rowid"] = TERMID;


        }
        // Transfer only stores the key and opens pnlTransfer; btnSaveTransfer_Click sends the new
        // client number.
        if (e.CommandName.Equals("t")) // transfer
        {
            int index = Int32.Parse(e.CommandArgument.ToString());
            string TERMID = gvTerminals.DataKeys[index].Value.ToString();

            this.ViewState["rowid"] = TERMID;
            pnlTransfer.Visible = true;

        }
    }
    /// <summary>
    /// Hides the cells at index 15 and 16 in the header and each data row of the terminal grid; the
    /// indexes must follow its column order.
    /// </summary>
    protected void gvTerminals_RowCreated(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.Header ||
                e.Row.RowType == DataControlRowType.DataRow)
        {
            e.Row.Cells[15].Visible = false;
            e.Row.Cells[16].Visible = false;

        }
    }
    /// <summary>
    /// Sends the link key to MER_DEVICE_LINK_EDITOR.approve_sama. The parameter named index holds
    /// the key read from DataKeys, not a row index, and goes to p_dvl_code.
    /// </summary>
    private bool ApproveSama(string index, ref string error)
    {
        string strCon = Helper.dbConnection();

        OracleConnection myCon = new OracleConnection(strCon);
        myCon.Open();

        OracleCommand myCommand = new OracleCommand();
        myCommand.Connection = myCon;
        myCommand.CommandType = CommandType.StoredProcedure;
        myCommand.CommandText = "MER_DEVICE_LINK_EDITOR.approve_sama";
        myCommand.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_dvl_code", OracleType.Number).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        myCommand.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        myCommand.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;

        myCommand.Parameters["p_dvl_code"].Value = index;
        myCommand.Parameters["p_lang"].Value = "EN";
        myCommand.Parameters["p_current_uid"].Value = Session["uid"].ToString();

        myCommand.ExecuteNonQuery();
        myCon.Close();

        string p_res_code = myCommand.Parameters["p_res_code"].Value.ToString();
        error = myCommand.Parameters["p_res_msg"].Value.ToString();
        if (p_res_code == "0")
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Same call shape as ApproveSama, against reset_client_device_link.
    /// </summary>
    private bool reset(string index, ref string error)
    {
        string strCon = Helper.dbConnection();

        OracleConnection myCon = new OracleConnection(strCon);
        myCon.Open();

        OracleCommand myCommand = new OracleCommand();
        myCommand.Connection = myCon;
        myCommand.CommandType = CommandType.StoredProcedure;
        myCommand.CommandText = "MER_DEVICE_LINK_EDITOR.reset_client_device_link";
        myCommand.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_dvl_code", OracleType.Number).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        myCommand.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        myCommand.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;

        myCommand.Parameters["p_dvl_code"].Value = index;
        myCommand.Parameters["p_lang"].Value = "EN";
        myCommand.Parameters["p_current_uid"].Value = Session["uid"].ToString();

        myCommand.ExecuteNonQuery();
        myCon.Close();

        string p_res_code = myCommand.Parameters["p_res_code"].Value.ToString();
        error = myCommand.Parameters["p_res_msg"].Value.ToString();
        if (p_res_code == "0")
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Same call shape as ApproveSama, against decline_sama.
    /// </summary>
    private bool DeclineSama(string index, ref string error)
    {
        string strCon = Helper.dbConnection();

        OracleConnection myCon = new OracleConnection(strCon);
        myCon.Open();

        OracleCommand myCommand = new OracleCommand();
        myCommand.Connection = myCon;
        myCommand.CommandType = CommandType.StoredProcedure;
        myCommand.CommandText = "MER_DEVICE_LINK_EDITOR.decline_sama";
        myCommand.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_dvl_code", OracleType.Number).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        myCommand.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        myCommand.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;

        myCommand.Parameters["p_dvl_code"].Value = index;
        myCommand.Parameters["p_lang"].Value = "EN";
        myCommand.Parameters["p_current_uid"].Value = Session["uid"].ToString();

        myCommand.ExecuteNonQuery();
        myCon.Close();

        string p_res_code = myCommand.Parameters["p_res_code"].Value.ToString();
        error = myCommand.Parameters["p_res_msg"].Value.ToString();
        if (p_res_code == "0")
        {
            return true;
        }
        return false;
    }
    private bool ApproveSupport(string index, ref string error)
    {
        string strCon = Helper.dbConnection();

        OracleConnection myCon = new OracleConnection(strCon);
        myCon.Open();

        OracleCommand myCommand = new OracleCommand();
        myCommand.Connection = myCon;
        myCommand.CommandType = CommandType.StoredProcedure;
        myCommand.CommandText = "MER_DEVICE_LINK_EDITOR.approve_support";
        myCommand.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_dvl_code", OracleType.Number).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        myCommand.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        myCommand.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;

        myCommand.Parameters["p_dvl_code"].Value = index;
        myCommand.Parameters["p_lang"].Value = "EN";
        myCommand.Parameters["p_current_uid"].Value = Session["uid"].ToString();

        myCommand.ExecuteNonQuery();
        myCon.Close();

        string p_res_code = myCommand.Parameters["p_res_code"].Value.ToString();
        error = myCommand.Parameters["p_res_msg"].Value.ToString();
        if (p_res_code == "0")
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Same call shape as ApproveSama, against decline_support; the grid calls it directly with no
    /// panel.
    /// </summary>
    private bool DeclineSupport(string index, ref string error)
    {
        string strCon = Helper.dbConnection();

        OracleConnection myCon = new OracleConnection(strCon);
        myCon.Open();

        OracleCommand myCommand = new OracleCommand();
        myCommand.Connection = myCon;
        myCommand.CommandType = CommandType.StoredProcedure;
        myCommand.CommandText = "MER_DEVICE_LINK_EDITOR.decline_support";
        myCommand.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_dvl_code", OracleType.Number).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        myCommand.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        myCommand.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;

        myCommand.Parameters["p_dvl_code"].Value = index;
        myCommand.Parameters["p_lang"].Value = "EN";
        myCommand.Parameters["p_current_uid"].Value = Session["uid"].ToString();

        myCommand.ExecuteNonQuery();
        myCon.Close();

        string p_res_code = myCommand.Parameters["p_res_code"].Value.ToString();
        error = myCommand.Parameters["p_res_msg"].Value.ToString();
        if (p_res_code == "0")
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Cancels a link through Cancel_Client_Device_Link and passes txtNewTerminalID from the cancel
    /// panel as p_replace_term, so that box is read when btnSaveReplace_Click runs.
    /// </summary>
    private bool cancelTerminal(string index, ref string error)
    {
        string strCon = Helper.dbConnection();

        OracleConnection myCon = new OracleConnection(strCon);
        myCon.Open();

        OracleCommand myCommand = new OracleCommand();
        myCommand.Connection = myCon;
        myCommand.CommandType = CommandType.StoredProcedure;
        myCommand.CommandText = "MER_DEVICE_LINK_EDITOR.Cancel_Client_Device_Link";
        myCommand.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_dvl_code", OracleType.Number).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_replace_term", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        myCommand.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        myCommand.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;

        myCommand.Parameters["p_dvl_code"].Value = index;
        myCommand.Parameters["p_replace_term"].Value = txtNewTerminalID.Text;
        myCommand.Parameters["p_lang"].Value = "EN";
        myCommand.Parameters["p_current_uid"].Value = Session["uid"].ToString();

        myCommand.ExecuteNonQuery();
        myCon.Close();

        string p_res_code = myCommand.Parameters["p_res_code"].Value.ToString();
        error = myCommand.Parameters["p_res_msg"].Value.ToString();
        if (p_res_code == "0")
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Binds the charges of one link, taken from the first returned table, to gvTerminalCharges and
    /// opens the charges panel. The grid's "v" command calls it, and btnSaveTerminalCharge_Click
    /// calls it again after each save.
    /// </summary>
    private void loadTerminalCharges(string ID)
    {
        string strCon = Helper.dbConnection();

        OracleConnection myCon = new OracleConnection(strCon);
        myCon.Open();

        OracleCommand myCommand = new OracleCommand();
        myCommand.Connection = myCon;
        myCommand.CommandType = CommandType.StoredProcedure;
        myCommand.CommandText = "MER_DEVICE_LINK_EDITOR.Display_Term_Charges";
        myCommand.Parameters.Add("p_dvl_code", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_output", OracleType.Cursor).Direction = ParameterDirection.Output;

        myCommand.Parameters["p_dvl_code"].Value = ID;



        OracleDataAdapter adp = new OracleDataAdapter(myCommand);
        DataSet ds = new DataSet();
        adp.Fill(ds);

        myCon.Close();

        gvTerminalCharges.DataSource = ds.Tables[0];
        gvTerminalCharges.DataBind();
        pnlChanrges.Visible = true;

    }
    /// <summary>
    /// Closes the charges panel; only mode is cleared, so ViewState["rowid"] keeps the link key
    /// until another command replaces it.
    /// </summary>
    protected void btnCancelTerminalCharge_Click(object sender, EventArgs e)
    {
        pnlChanrges.Visible = false;
        this.ViewState["mode"] = null;
    }
    /// <summary>
    /// Adds a charge to the link stored by the "v" command and reloads that link's charges whether
    /// or not the save worked, leaving the panel open for further entries. ViewState["rowid"] must
    /// be set before this runs, or ToString throws.
    /// </summary>
    protected void btnSaveTerminalCharge_Click(object sender, EventArgs e)
    {

        string error = "";
        string rowid = this.ViewState["rowid"].ToString();
        bool result = addTerminalCharge(rowid, ref error);
        if (result)
        {
            lblError.Text = "Terminal Charge Saved";
            ScriptManager.RegisterClientScriptBlock(this, typeof(string), "new window",
            "window.open('Comment.aspx?clID=" + scriptUrlValue(Request.QueryString["clID"])
            + "&action=Terminal Charge Added','MerchantComment','status=1,width=700,height=250')", true);
        }
        else
        {
            lblError.Text = error;
        }

        loadTerminalCharges(rowid);

    }
    /// <summary>
    /// Sends the amount text and the reason code as Number parameters to Add_Term_Charge, so
    /// txtChargeAmount must hold numeric text.
    /// </summary>
    private bool addTerminalCharge(string terID, ref string error)
    {
        string strCon = Helper.dbConnection();

        OracleConnection myCon = new OracleConnection(strCon);
        myCon.Open();

        OracleCommand myCommand = new OracleCommand();
        myCommand.Connection = myCon;
        myCommand.CommandType = CommandType.StoredProcedure;
        myCommand.CommandText = "MER_DEVICE_LINK_EDITOR.Add_Term_Charge";
        myCommand.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_dvl_code", OracleType.Number).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_chg_amt", OracleType.Number).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_chg_reason", OracleType.Number).Direction = ParameterDirection.Input;

        myCommand.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        myCommand.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        myCommand.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;

        myCommand.Parameters["p_lang"].Value = "EN";
        myCommand.Parameters["p_current_uid"].Value = Session["uid"].ToString();
        myCommand.Parameters["p_dvl_code"].Value = terID;
        myCommand.Parameters["p_chg_amt"].Value = txtChargeAmount.Text;
        myCommand.Parameters["p_chg_reason"].Value = ddlReason.SelectedValue;


        myCommand.ExecuteNonQuery();
        myCon.Close();

        string p_res_code = myCommand.Parameters["p_res_code"].Value.ToString();
        error = myCommand.Parameters["p_res_msg"].Value.ToString();
        if (p_res_code == "0")
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Closes the transfer panel and clears only the mode.
    /// </summary>
    protected void btnCancelTransfer_Click(object sender, EventArgs e)
    {
        pnlTransfer.Visible = false;
        this.ViewState["mode"] = null;
    }
    /// <summary>
    /// Submits a transfer of the stored link to the client number typed in txtNewClientNo. The
    /// terminal grid is not reloaded here, and the success message states the transfer goes to a
    /// supervisor for approval.
    /// </summary>
    protected void btnSaveTransfer_Click(object sender, EventArgs e)
    {

        string error = "";
        string rowid = this.ViewState["rowid"].ToString();
        bool result = transferTerminal(rowid, ref error);
        if (result)
        {
            lblError.Text = "Terminal Transfer is submitted to Supervisor for approval.";
            ScriptManager.RegisterClientScriptBlock(this, typeof(string), "new window",
            "window.open('Comment.aspx?clID=" + scriptUrlValue(Request.QueryString["clID"])
            + "&action=Transfering Terminal','MerchantComment','status=1,width=700,height=250')", true);
        }
        else
        {
            lblError.Text = error;
        }
        pnlTransfer.Visible = false;
    }
    /// <summary>
    /// Passes the link key and txtNewClientNo as p_new_retailed_id to Transfer_Client_Device_Link.
    /// </summary>
    private bool transferTerminal(string terID, ref string error)
    {
        string strCon = Helper.dbConnection();

        OracleConnection myCon = new OracleConnection(strCon);
        myCon.Open();

        OracleCommand myCommand = new OracleCommand();
        myCommand.Connection = myCon;
        myCommand.CommandType = CommandType.StoredProcedure;
        myCommand.CommandText = "MER_DEVICE_LINK_EDITOR.Transfer_Client_Device_Link";
        myCommand.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_dvl_code", OracleType.Number).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_new_retailed_id", OracleType.VarChar).Direction = ParameterDirection.Input;

        myCommand.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        myCommand.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        myCommand.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;

        myCommand.Parameters["p_lang"].Value = "EN";
        myCommand.Parameters["p_current_uid"].Value = Session["uid"].ToString();
        myCommand.Parameters["p_dvl_code"].Value = terID;
        myCommand.Parameters["p_new_retailed_id"].Value = txtNewClientNo.Text;



        myCommand.ExecuteNonQuery();
        myCon.Close();

        string p_res_code = myCommand.Parameters["p_res_code"].Value.ToString();
        error = myCommand.Parameters["p_res_msg"].Value.ToString();
        if (p_res_code == "0")
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Closes the cancel panel and clears only the mode.
    /// </summary>
    protected void btnCancelReplace_Click(object sender, EventArgs e)
    {
        pnlCancel.Visible = false;
        this.ViewState["mode"] = null;
    }
    /// <summary>
    /// Finishes the grid's "d" command: cancels the stored link with the replacement id from the
    /// panel, reloads page 1 and opens the comment pop-up on success, and closes the panel either
    /// way.
    /// </summary>
    protected void btnSaveReplace_Click(object sender, EventArgs e)
    {

        string error = "";
        string rowid = this.ViewState["rowid"].ToString();
        bool result = cancelTerminal(rowid, ref error);
        if (result)
        {
            lblError.Text = "Terminal Canceled";
            loadMerchantTerminals(Request.QueryString["clID"], Helper.gridSize(), 1);
            ScriptManager.RegisterClientScriptBlock(this, typeof(string), "new window",
                "window.open('Comment.aspx?clID=" + scriptUrlValue(Request.QueryString["clID"])
            + "&action=Cancel Terminal','MerchantComment','status=1,width=700,height=250')", true);
        }
        else
        {
            lblError.Text = error;
        }
        pnlCancel.Visible = false;
    }
    /// <summary>
    /// Finishes the grid's "asup" command: records the vendor response for the stored link, and on
    /// success reloads the grid and opens the comment pop-up with action "Support Approved
    /// Terminal".
    /// </summary>
    protected void btnSaveResponse_Click(object sender, EventArgs e)
    {

        string error = "";
        string rowid = "";
        rowid = this.ViewState["rowid"].ToString();
        bool result = UpdateVendorResponse(rowid, ref error);
        if (result)
        {
            lblError.Text = "Data saved";
            loadMerchantTerminals(Request.QueryString["clID"], Helper.gridSize(), 1);
            ScriptManager.RegisterClientScriptBlock(this, typeof(string), "new window",
                "window.open('Comment.aspx?clID=" + scriptUrlValue(Request.QueryString["clID"])
            + "&action=Support Approved Terminal','MerchantComment','status=1,width=700,height=250')", true);
        }
        else
        {
            lblError.Text = error;
        }
        pnlVendor.Visible = false;
    }
    /// <summary>
    /// Hides the vendor panel without clearing mode or the stored key.
    /// </summary>
    protected void btnCancelResponse_Click(object sender, EventArgs e)
    {
        pnlVendor.Visible = false;


    }
    /// <summary>
    /// Sends the date from dateVendorResponse and the time text from txtTimeResponse, both as
    /// VarChar, to DEVICE_VENDOR_NOTIFIER.Update_vendor_response; no format check is made on this
    /// side.
    /// </summary>
    private bool UpdateVendorResponse(string ID, ref string error)
    {
        string strCon = Helper.dbConnection();

        OracleConnection myCon = new OracleConnection(strCon);
        myCon.Open();

        OracleCommand myCommand = new OracleCommand();
        myCommand.Connection = myCon;
        myCommand.CommandType = CommandType.StoredProcedure;
        myCommand.CommandText = "DEVICE_VENDOR_NOTIFIER.Update_vendor_response";
        myCommand.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_dvl_code", OracleType.Number).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_date", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_time", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        myCommand.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        myCommand.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;

        myCommand.Parameters["p_lang"].Value = "EN";
        myCommand.Parameters["p_current_uid"].Value = Session["uid"].ToString();
        myCommand.Parameters["p_dvl_code"].Value = ID;
        myCommand.Parameters["p_date"].Value = dateVendorResponse.date;
        myCommand.Parameters["p_time"].Value = txtTimeResponse.Text;
        myCommand.ExecuteNonQuery();
        myCon.Close();

        string p_res_code = myCommand.Parameters["p_res_code"].Value.ToString();
        error = myCommand.Parameters["p_res_msg"].Value.ToString();
        if (p_res_code == "0")
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Terminal rows compare status as a string: only rec_flag 1 with status exactly "001" turns
    /// Tan, and every other row keeps the default colour; there is no SkyBlue case here.
    /// </summary>
    protected void gvTerminals_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            int flag = int.Parse(DataBinder.Eval(e.Row.DataItem, "rec_flag").ToString());
            string status = DataBinder.Eval(e.Row.DataItem, "status").ToString();
            if (flag == 1)
            {
                if (status.Equals("001"))
                {
                    e.Row.BackColor = System.Drawing.Color.Tan;

                }
            }
        }
    }
    /// <summary>
    /// Submits the merchant through merchant_reg.Validate_Mer_Submit; the procedure's message is
    /// shown whenever the code is not 0.
    /// </summary>
    protected void btnSubmit_Click(object sender, EventArgs e)
    {
        string error = "";
        string clientNo = Request.QueryString["clID"];
        bool result = submit(clientNo, ref error);
        if (result)
        {
            lblError.Text = "Merchant Submitted";
            ScriptManager.RegisterClientScriptBlock(this, typeof(string), "new window",
                "window.open('Comment.aspx?clID=" + scriptUrlValue(clientNo)
            + "&action=Submit Merchant','MerchantComment','status=1,width=700,height=250')", true);
        }
        else
        {
            lblError.Text = error;
        }
    }
    /// <summary>
    /// Passes the user id and client number to Validate_Mer_Submit and returns true only for result
    /// code 0.
    /// </summary>
    private bool submit(string clientNo, ref string error)
    {
        string strCon = Helper.dbConnection();

        OracleConnection myCon = new OracleConnection(strCon);
        myCon.Open();

        OracleCommand myCommand = new OracleCommand();
        myCommand.Connection = myCon;
        myCommand.CommandType = CommandType.StoredProcedure;
        myCommand.CommandText = "merchant_reg.Validate_Mer_Submit";

        myCommand.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_client_number", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        myCommand.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        myCommand.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;


        myCommand.Parameters["p_lang"].Value = "EN";
        myCommand.Parameters["p_current_uid"].Value = Session["uid"].ToString();
        myCommand.Parameters["p_client_number"].Value = clientNo;


        myCommand.ExecuteNonQuery();
        myCon.Close();

        string p_res_code = myCommand.Parameters["p_res_code"].Value.ToString();
        error = myCommand.Parameters["p_res_msg"].Value.ToString();
        if (p_res_code == "0")
        {
            return true;
        }
        return false;
    }
    private string getDayofMonth(int pDay)
    {
        string strDay = "";
        string strMont = "";
        string strYear = "";
        if (pDay < 10)
        {
            strDay = "0" + pDay.ToString();
        }
        else
        {
            strDay = pDay.ToString();
        }
        if (DateTime.Now.Month < 10) { strMont = "0" + DateTime.Now.Month.ToString(); }
        else
        { strMont = DateTime.Now.Month.ToString(); }
        strYear = DateTime.Now.Year.ToString();

        string date = strDay + '-' + strMont + '-' + strYear;
        return date;
    }

    /// <summary>
    /// Only shows the duplicate panel; btnSaveDuplicate_Click does the work.
    /// </summary>
    protected void btnDuplicate_Click(object sender, EventArgs e)
    {
        pnlDuplicate.Visible = true;
    }
    /// <summary>
    /// Copies the merchant to a new record under the account number in txtNewAcctNo, which must not
    /// be empty. On success the browser is sent to this page with the new client number, so
    /// Page_Load runs its first-load path for the copy.
    /// </summary>
    protected void btnSaveDuplicate_Click(object sender, EventArgs e)
    {
        if (txtNewAcctNo.Text.Length > 0)
        {
            string error = "";
            string newClientNo = ""; ;
            string clientNo = Request.QueryString["clID"];
            bool result = duplicate(clientNo, ref newClientNo, ref error);
            if (result)
            {
                lblError.Text = "Merchant Submitted";
                // Response.Redirect with one argument ends this response, so the new page's output
                // takes the place of this page and its label text.
                Response.Redirect("updateMerchant.aspx?clID=" + newClientNo);
            }
            else
            {
                lblError.Text = error;
            }
        }
        else
        {
            lblError.Text = "You have to enter the new Account No";
        }
    }
    protected void btnCancelDuplicate_Click(object sender, EventArgs e)
    {
        pnlDuplicate.Visible = false;
    }
    /// <summary>
    /// Calls merchant_reg.Duplicate_Merchant and returns the new client number through cID, read
    /// from p_new_client_no whether or not the call succeeded; the caller only uses it on the
    /// success path.
    /// </summary>
    private bool duplicate(string clientNo, ref string cID, ref string error)
    {
        string strCon = Helper.dbConnection();

        OracleConnection myCon = new OracleConnection(strCon);
        myCon.Open();

        OracleCommand myCommand = new OracleCommand();
        myCommand.Connection = myCon;
        myCommand.CommandType = CommandType.StoredProcedure;
        myCommand.CommandText = "merchant_reg.Duplicate_Merchant";

        myCommand.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_client_number", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_new_acct_no", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        myCommand.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        myCommand.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        myCommand.Parameters.Add("p_new_client_no", OracleType.VarChar, 250).Direction = ParameterDirection.Output;


        myCommand.Parameters["p_lang"].Value = "EN";
        myCommand.Parameters["p_current_uid"].Value = Session["uid"].ToString();
        myCommand.Parameters["p_client_number"].Value = clientNo;
        myCommand.Parameters["p_new_acct_no"].Value = txtNewAcctNo.Text;


        myCommand.ExecuteNonQuery();
        myCon.Close();

        string p_res_code = myCommand.Parameters["p_res_code"].Value.ToString();
        error = myCommand.Parameters["p_res_msg"].Value.ToString();
        cID = myCommand.Parameters["p_new_client_no"].Value.ToString();
        if (p_res_code == "0")
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Opens a report for the client in a browser window named Report; because the name is reused,
    /// later reports load into that same window.
    /// </summary>
    protected void btnHistory_Click(object sender, EventArgs e)
    {
        string clientNo = Request.QueryString["clID"];
        ScriptManager.RegisterClientScriptBlock(this, typeof(string), "new window",
                "window.open('../Reports/Default.aspx?rpt=105&p1=" + scriptUrlValue(clientNo) + "','Report')", true);
    }
    /// <summary>
    /// Opens another report for the client in the same named Report window.
    /// </summary>
    protected void btnAccHistory_Click(object sender, EventArgs e)
    {
        string clientNo = Request.QueryString["clID"];
        ScriptManager.RegisterClientScriptBlock(this, typeof(string), "new window",
                "window.open('../Reports/Default.aspx?rpt=109&p1=" + scriptUrlValue(clientNo) + "','Report')", true);
    }
    /// <summary>
    /// Prepares a value for a URL query string that sits inside a JavaScript string literal:
    /// UrlEncode first keeps characters such as &amp; and spaces from splitting the query, then
    /// JavaScriptStringEncode escapes anything left that could end the script literal. For example,
    /// "12&amp;3" becomes "12%263" and a space becomes "+".
    /// </summary>
    private static string scriptUrlValue(string value)
    {
        return HttpUtility.JavaScriptStringEncode(HttpUtility.UrlEncode(value));
    }
    protected void gvTerminals_SelectedIndexChanged(object sender, EventArgs e)
    {

    }
}
