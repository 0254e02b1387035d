using System;
using System.Data;
using System.Configuration;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using System.Data.OracleClient;
using System.Net.Configuration;
using System.Net.Mail;

using System.Security.Principal;
using InternalFundsTransferMsgProcessor;
using EvlevexMQProcessor;

public partial class Business_GLPosting : System.Web.UI.Page
{
    public int SuccessCount;
    public int totalCount;
    public int psdate;
    public string pproduct;
    public string pcurrency;

    protected RadioButton rdEvent;
    protected RadioButton rdChannel;
    protected RadioButton rdATM;
    protected RadioButton rdPOSSET;
    protected RadioButton rdClaims;
    protected RadioButton rdCSSett;
    protected RadioButton rdVisaSett;
    protected RadioButton rdCSBilling;
    protected RadioButton rdAmexSett;
    protected RadioButton rdMcAcq;
    protected RadioButton rdMadaMonthly;
    protected RadioButton rdMaestro;
    protected RadioButton rdDiscover;
    protected HtmlTableRow CSRow;
    protected DropDownList ddlProducts;
    protected HtmlTableRow productRow;
    protected DropDownList ddlCurrency;
    protected DropDownList ddlEvents;
    protected DropDownList ddlType;
    protected HtmlTableRow eventsRow;
    protected DropDownList ddlChannels;
    protected HtmlTableRow channelsRow;
    protected DropDownList ddlAccType;
    protected HtmlTableRow AccTypeRow;
    protected DropDownList ddlBranch;
    protected HtmlTableRow BranchRow;
    protected DropDownList ddlATMType;
    protected HtmlTableRow ATMTypeRow;
    protected TextBox txtATMnumber;
    protected HtmlTableRow ATMNoRow;
    protected TextBox txtClientNo;
    protected TextBox txtTerminalID;
    protected HtmlTableRow POSRow;
    protected TextBox txtCardNo;
    protected TextBox txtTraceID;
    protected HtmlTableRow ClaimRow;
    protected TextBox txtClaimID;
    protected RadioButton rdATMClaim;
    protected RadioButton rdPOSClaim;
    protected RadioButton rdECOMClaim;
    protected HtmlTableRow ClaimRow2;
    protected CheckBox chkApproved;
    protected CheckBox chkSamaApproved;
    protected HtmlTableRow ClaimSamaApprovedRow;
    protected CheckBox chkPosted;
    protected CheckBox chkDeclined;
    protected Label lbl_Date;
    protected UserControls_DatePicker DatePicker1;
    protected Button Button1;
    protected Button BtnPostSelClaim;
    protected Label lblError;
    protected GridView GridView1;
    protected DropDownList ddlPages;
    protected Button btnApproveAll;
    protected Button btnPostAll;
    protected Button btnGenReport;
    protected Panel pnlResult;
    protected Label Label1;
    protected Label Label2;
    protected Label Label3;
    protected Label Label4;
    protected Label lblCashAcc;
    protected HtmlTableRow cashaccrow;
    protected Label Label15;
    protected Label Label21;
    protected Label Label5;
    protected Label Label6;
    protected Label Label13;
    protected Label Label7;
    protected Label Label8;
    protected Label Label18;
    protected Label Label16;
    protected Label Label17;
    protected Label Label19;
    protected Label Label10;
    protected Label Label9;
    protected Label lblSarAmount;
    protected Label Label11;
    protected Label Label12;
    protected Label Label14;
    protected Label Label20;
    protected Label lbl_MW_Resp;
    protected Button btnCancel;
    protected Button btnPrint;
    protected Panel pnlControls;
    protected Label lblGLType;
    protected TextBox txtAmount;
    protected TextBox txtAmountSAR;
    protected TextBox txtAccount;
    protected TextBox txtSettlementAcc;
    protected TextBox txtDrCurrency;
    protected TextBox txtCrCuurency;
    protected Label lbl_Card;
    protected TextBox txtPostingCardNumber;
    protected TextBox txtGLDesc;
    protected Button btnSavePost;
    protected Button btnCancelPost;
    protected Panel pnlPost;

    protected void Page_Load(object sender, EventArgs e)
    {
        btnSavePost.Attributes.Add("onclick", "this.disabled=true;" +
       ClientScript.GetPostBackEventReference(btnSavePost, null) + ";");

        if (!IsPostBack)
        {
            pnlResult.Visible = false;
            pnlControls.Visible = false;
            pnlPost.Visible = true;

            loadCurrency();   //Currency

            loadChannels();
            loadEvents();
            loadAccType();
            loadBranches();
            loadATMTypes();
            loadChannelTypes();

            channelsRow.Visible = false;
            ATMNoRow.Visible = false;
            ATMTypeRow.Visible = false;
            BranchRow.Visible = false;
            POSRow.Visible = false;
            ClaimRow.Visible = false;
            ClaimRow2.Visible = false;
            ClaimSamaApprovedRow.Visible = false;

            btnPostAll.Visible = false;
            btnGenReport.Visible = false;
            pnlPost.Visible = false;
            btnSavePost.Attributes.Add("onclick", "this.disabled=true;" +
       this.GetPostBackEventReference(btnSavePost).ToString());
            rdClaims_CheckedChanged(sender, e);
        }

       

        lblError.Text = "";


        if (Session["PostAllSamaClaim"] == "Y")
        {
            Session["PostAllSamaClaim"] = "Y";
            this.Button1_Click(sender, e);
            this.BtnSelectedApproved_Click(sender, e);
        }
        
            Session["PostAllSamaClaim"] = "N";
        
       


        if (Request.QueryString["product"] != null && Request.QueryString["date"] != null)
        {
            try
            {
                pproduct = Request.QueryString["product"];

                psdate= Convert.ToInt32(Request.QueryString["date"]);
                psdate -= 1;
                                                          
                rdCSSett.Checked = true;
                rdCS_Sett_CC();

                rdVisaSett.Checked = true;
                load_CS_Products();

                ddlProducts.SelectedValue = pproduct;

                if (pproduct == "2" || pproduct == "7" || pproduct == "9")
                {
                    pcurrency = Request.QueryString["currency"];
                    ddlCurrency.SelectedValue = pcurrency;
                }
                DatePicker1.date = Helper.convertDate(psdate.ToString());
                Search();
                BtnSelectedApproved_Click(sender, e);
            }
            catch (Exception ex)
            {
                lblError.Text = ex.Message;
            }
        }
    }

    private void loadChannels()
    {
        string connNetString = Helper.dbConnection();
        OracleConnection conn = new OracleConnection(connNetString);
        conn.Open();

        OracleCommand oraCmd = new OracleCommand();
        oraCmd.Connection = conn;
        oraCmd.CommandType = CommandType.StoredProcedure;
        oraCmd.CommandText = "LOOKUP_GETTER.Get_Recon_Channels";
        oraCmd.Parameters.Add("p_recon_channels", OracleType.Cursor).Direction
            = ParameterDirection.Output;

        OracleDataAdapter adapter = new OracleDataAdapter(oraCmd);
        DataSet ds = new DataSet();
        adapter.Fill(ds);

        ddlChannels.DataSource = ds;
        ddlChannels.DataBind();
        ddlChannels.Items.Insert(0, "------ Channels ------");

        conn.Close();
    }

    private void loadEvents()
    {
        string connNetString = Helper.dbConnection();
        OracleConnection conn = new OracleConnection(connNetString);
        conn.Open();

        OracleCommand oraCmd = new OracleCommand();
        oraCmd.Connection = conn;
        oraCmd.CommandType = CommandType.StoredProcedure;
        oraCmd.CommandText = "LOOKUP_GETTER.Get_Recon_Events";
        oraCmd.Parameters.Add("p_recon_events", OracleType.Cursor).Direction
            = ParameterDirection.Output;

        OracleDataAdapter adapter = new OracleDataAdapter(oraCmd);
        DataSet ds = new DataSet();
        adapter.Fill(ds);

        ddlEvents.DataSource = ds;
        ddlEvents.DataBind();
        ddlEvents.Items.Insert(0, "------ Events ------");
        ddlEvents.Items.Insert(1, new ListItem("ALL Events", "-1"));

        conn.Close();
    }

    private void loadAccType()
    {
        string connNetString = Helper.dbConnection();
        OracleConnection conn = new OracleConnection(connNetString);
        conn.Open();

        OracleCommand oraCmd = new OracleCommand();
        oraCmd.Connection = conn;
        oraCmd.CommandType = CommandType.StoredProcedure;
        oraCmd.CommandText = "LOOKUP_GETTER.Get_Post_Acct_Type";
        oraCmd.Parameters.Add("p_acct_type", OracleType.Cursor).Direction
            = ParameterDirection.Output;

        OracleDataAdapter adapter = new OracleDataAdapter(oraCmd);
        DataSet ds = new DataSet();
        adapter.Fill(ds);

        ddlAccType.DataSource = ds;
        ddlAccType.DataBind();

        conn.Close();
    }

    private void loadBranches()
    {
        string connNetString = Helper.dbConnection();
        OracleConnection conn = new OracleConnection(connNetString);
        conn.Open();

        OracleCommand oraCmd = new OracleCommand();
        oraCmd.Connection = conn;
        oraCmd.CommandType = CommandType.StoredProcedure;
        oraCmd.CommandText = "LOOKUP_GETTER.Get_Branches";
        oraCmd.Parameters.Add("p_lang", OracleType.VarChar)
           .Direction = ParameterDirection.Input;
        oraCmd.Parameters.Add("p_branches", OracleType.Cursor).Direction
            = ParameterDirection.Output;

        oraCmd.Parameters["p_lang"].Value = "EN";

        OracleDataAdapter adapter = new OracleDataAdapter(oraCmd);
        DataSet ds = new DataSet();
        adapter.Fill(ds);

        ddlBranch.DataSource = ds;
        ddlBranch.DataBind();
        ddlBranch.Items.Insert(0, "------ Branches ------");

        conn.Close();
    }

    private void loadATMTypes()
    {
        string connNetString = Helper.dbConnection();
        OracleConnection conn = new OracleConnection(connNetString);
        conn.Open();

        OracleCommand oraCmd = new OracleCommand();
        oraCmd.Connection = conn;
        oraCmd.CommandType = CommandType.StoredProcedure;
        oraCmd.CommandText = "LOOKUP_GETTER.Get_ATM_Types";

        oraCmd.Parameters.Add("p_lang", OracleType.VarChar)
           .Direction = ParameterDirection.Input;

        oraCmd.Parameters.Add("p_types", OracleType.Cursor).Direction
            = ParameterDirection.Output;

        oraCmd.Parameters["p_lang"].Value = "EN";

        OracleDataAdapter adapter = new OracleDataAdapter(oraCmd);
        DataSet ds = new DataSet();
        adapter.Fill(ds);

        ddlATMType.DataSource = ds;
        ddlATMType.DataBind();
        ddlATMType.Items.Insert(0, "------ ATM Type ------");

        conn.Close();
    }

    private void loadChannelTypes()
    {
        string connNetString = Helper.dbConnection();
        OracleConnection conn = new OracleConnection(connNetString);
        conn.Open();

        OracleCommand oraCmd = new OracleCommand();
        oraCmd.Connection = conn;
        oraCmd.CommandType = CommandType.StoredProcedure;
        oraCmd.CommandText = "LOOKUP_GETTER.Get_Channel_Types";
        oraCmd.Parameters.Add("p_ch_types", OracleType.Cursor).Direction
            = ParameterDirection.Output;

        OracleDataAdapter adapter = new OracleDataAdapter(oraCmd);
        DataSet ds = new DataSet();
        adapter.Fill(ds);

        ddlType.DataSource = ds;
        ddlType.DataBind();
        ddlType.Items.Insert(0, "------- ALL -------");

        conn.Close();
    }


    private void loadResult(string ChannelID, string EventID, string BranchID, string Approved, string Posted, string Declined, int pageSize, int pageNumber)
    {
        string connNetString = Helper.dbConnection();
        OracleConnection conn = new OracleConnection(connNetString);
        conn.Open();

        OracleCommand oraCmd = new OracleCommand();
        oraCmd.Connection = conn;
        oraCmd.CommandType = CommandType.StoredProcedure;
        oraCmd.CommandText = "GL_POSTING_APPROVER.Get_GL_Entities";

        oraCmd.Parameters.Add("p_current_uid", OracleType.Number)
           .Direction = ParameterDirection.Input;
        oraCmd.Parameters.Add("p_re_code", OracleType.Number)
           .Direction = ParameterDirection.Input;
        oraCmd.Parameters.Add("p_product", OracleType.Number)
           .Direction = ParameterDirection.Input;
        oraCmd.Parameters.Add("p_currency", OracleType.VarChar)
           .Direction = ParameterDirection.Input;
        oraCmd.Parameters.Add("p_rc_code", OracleType.Number)
          .Direction = ParameterDirection.Input;
        oraCmd.Parameters.Add("p_branch", OracleType.VarChar)
            .Direction = ParameterDirection.Input;
        oraCmd.Parameters.Add("p_atm_no", OracleType.VarChar)
            .Direction = ParameterDirection.Input;
        oraCmd.Parameters.Add("p_atm_type", OracleType.VarChar)
            .Direction = ParameterDirection.Input;
        oraCmd.Parameters.Add("p_client_num", OracleType.Number)
            .Direction = ParameterDirection.Input;
        oraCmd.Parameters.Add("p_term_id", OracleType.VarChar)
            .Direction = ParameterDirection.Input;
        oraCmd.Parameters.Add("p_claim_id", OracleType.VarChar)
            .Direction = ParameterDirection.Input;
        oraCmd.Parameters.Add("p_card_no", OracleType.VarChar)
            .Direction = ParameterDirection.Input;
        oraCmd.Parameters.Add("p_trace_id", OracleType.VarChar)
            .Direction = ParameterDirection.Input;
        oraCmd.Parameters.Add("p_approved", OracleType.Number)
           .Direction = ParameterDirection.Input;
        oraCmd.Parameters.Add("p_posted", OracleType.Number)
           .Direction = ParameterDirection.Input;
        oraCmd.Parameters.Add("p_decline", OracleType.Number)
           .Direction = ParameterDirection.Input;
        oraCmd.Parameters.Add("p_date", OracleType.VarChar, 250)
           .Direction = ParameterDirection.Input;
        oraCmd.Parameters.Add("p_acct_type", OracleType.Number)
           .Direction = ParameterDirection.Input;
        oraCmd.Parameters.Add("p_ch_type", OracleType.Number)
           .Direction = ParameterDirection.Input;
        oraCmd.Parameters.Add("p_claim_src", OracleType.Number)
          .Direction = ParameterDirection.Input;
        oraCmd.Parameters.Add("p_page_size", OracleType.Number)
          .Direction = ParameterDirection.Input;
        oraCmd.Parameters.Add("p_page_num", OracleType.Number)
          .Direction = ParameterDirection.Input;
        oraCmd.Parameters.Add("p_lang", OracleType.VarChar)
           .Direction = ParameterDirection.Input;
        oraCmd.Parameters.Add("p_res_code", OracleType.Number)
           .Direction = ParameterDirection.Output;
        oraCmd.Parameters.Add("p_res_type", OracleType.VarChar, 250)
           .Direction = ParameterDirection.Output;
        oraCmd.Parameters.Add("p_res_msg", OracleType.VarChar, 250)
           .Direction = ParameterDirection.Output;
        oraCmd.Parameters.Add("p_output", OracleType.Cursor).Direction
            = ParameterDirection.Output;
        oraCmd.Parameters.Add("p_total_pages", OracleType.Number)
            .Direction = ParameterDirection.Output;

        if (ddlProducts.SelectedIndex != -1)
        {
            oraCmd.Parameters["p_product"].Value = Convert.ToInt32(ddlProducts.SelectedValue);
        }
        else oraCmd.Parameters["p_product"].Value = OracleNumber.Null;

        if (Helper.IsMultiCurrencyProduct_CS(ddlProducts.SelectedValue))
        {
            oraCmd.Parameters["p_currency"].Value = ddlCurrency.SelectedValue;
        }
        else if (rdDiscover.Checked)
        {
            oraCmd.Parameters["p_currency"].Value = "SAR";
        }
        else oraCmd.Parameters["p_currency"].Value = OracleString.Null;

        if (ChannelID.Length != 0)
        {
            oraCmd.Parameters["p_rc_code"].Value = ChannelID;
        }
        else if (rdAmexSett.Checked)
        {
            oraCmd.Parameters["p_rc_code"].Value = 12;
        }
        else if (rdVisaSett.Checked)
        {
            oraCmd.Parameters["p_rc_code"].Value = 15;
        }
        else if (rdMcAcq.Checked)
        {
            oraCmd.Parameters["p_rc_code"].Value = 11;
        }
        else if (rdMaestro.Checked)
        {
            oraCmd.Parameters["p_rc_code"].Value = 7;
        }
        else if (rdDiscover.Checked)
        {
             oraCmd.Parameters["p_rc_code"].Value = 20;
        }
        else if (rdMadaMonthly.Checked)
        {
            oraCmd.Parameters["p_rc_code"].Value = 16;
        }
        else if (rdCSBilling.Checked)
        {
             if (ddlProducts.SelectedValue == "20" || ddlProducts.SelectedValue == "21")
            {

                oraCmd.Parameters["p_rc_code"].Value = 15;
            }
             else if (ddlProducts.SelectedValue == "22")
            {
                oraCmd.Parameters["p_rc_code"].Value = 11;
            }
        }
        else oraCmd.Parameters["p_rc_code"].Value = OracleNumber.Null;

        if (EventID.Length != 0)
        {
            oraCmd.Parameters["p_re_code"].Value = EventID;

        }
        else oraCmd.Parameters["p_re_code"].Value = OracleNumber.Null;

        if (BranchID.Length != 0)
        {
            oraCmd.Parameters["p_branch"].Value = BranchID;
        }
        else oraCmd.Parameters["p_branch"].Value = OracleString.Null;

        if (ddlATMType.SelectedIndex != 0)
        {
            oraCmd.Parameters["p_atm_type"].Value = ddlATMType.SelectedValue;
        }
        else oraCmd.Parameters["p_atm_type"].Value = OracleString.Null;

        if (rdEvent.Checked)
        {
            if (ddlType.SelectedIndex == 0)
            {
                oraCmd.Parameters["p_ch_type"].Value = OracleNumber.Null;
            }
            else oraCmd.Parameters["p_ch_type"].Value = ddlType.SelectedValue;
        }
        if (rdChannel.Checked)
        {
            oraCmd.Parameters["p_ch_type"].Value = "3";
        }

        if (rdATM.Checked)
        {
            oraCmd.Parameters["p_ch_type"].Value = "5";
        }

        if (rdPOSSET.Checked)
        {
            oraCmd.Parameters["p_ch_type"].Value = "6";
        }

        if (rdClaims.Checked)
        {
            oraCmd.Parameters["p_ch_type"].Value = "8";
        }

        if (rdCSSett.Checked)
        {
            oraCmd.Parameters["p_ch_type"].Value = "9";
        }

        if (rdClaims.Checked)
        {
            oraCmd.Parameters["p_card_no"].Value = txtCardNo.Text;
            oraCmd.Parameters["p_trace_id"].Value = txtTraceID.Text;
            oraCmd.Parameters["p_claim_id"].Value = txtClaimID.Text;
        }
        else
        {
            oraCmd.Parameters["p_card_no"].Value = OracleString.Null;
            oraCmd.Parameters["p_trace_id"].Value = OracleString.Null;
            oraCmd.Parameters["p_claim_id"].Value = OracleString.Null;
        }

        if (txtClientNo.Text.Length > 0)
        {
            oraCmd.Parameters["p_client_num"].Value = txtClientNo.Text;
        }
        else oraCmd.Parameters["p_client_num"].Value = OracleNumber.Null;

        if (txtTerminalID.Text.Length > 0)
        {
            oraCmd.Parameters["p_term_id"].Value = txtTerminalID.Text;
        }
        else oraCmd.Parameters["p_term_id"].Value = OracleString.Null;

        if (rdATMClaim.Checked)
        {
            oraCmd.Parameters["p_claim_src"].Value = "1";
        }
        else if (rdPOSClaim.Checked)
        {
            oraCmd.Parameters["p_claim_src"].Value = "2";
        }
        else oraCmd.Parameters["p_claim_src"].Value = "3";



        oraCmd.Parameters["p_acct_type"].Value = ddlAccType.SelectedValue;

        oraCmd.Parameters["p_atm_no"].Value = txtATMnumber.Text;

        oraCmd.Parameters["p_approved"].Value = Approved;
        oraCmd.Parameters["p_posted"].Value = Posted;
        oraCmd.Parameters["p_decline"].Value = Declined;

        if (Session["PostAllSamaClaim"] == "Y")
            oraCmd.Parameters["p_date"].Value = DateTime.Today.ToString("yyMMdd");
        else oraCmd.Parameters["p_date"].Value = DatePicker1.date;

        if (Session["PostAllSamaClaim"] == "Y")
            oraCmd.Parameters["p_current_uid"].Value = "999";
        else oraCmd.Parameters["p_current_uid"].Value = Session["uid"].ToString();

        oraCmd.Parameters["p_page_size"].Value = pageSize;
        oraCmd.Parameters["p_page_num"].Value = pageNumber;
        oraCmd.Parameters["p_lang"].Value = "EN";

        OracleDataAdapter adapter = new OracleDataAdapter(oraCmd);
        DataSet ds = new DataSet();
        adapter.Fill(ds);
        GridView1.PageSize = pageSize;
        int CURPage = int.Parse(oraCmd.Parameters["p_total_pages"].Value.ToString());
        conn.Close();

        GridView1.DataSource = ds;
        GridView1.DataBind();

        //Fill DDL with Maximum Value
        if (pageNumber == 1)
        {
            {
                ddlPages.Items.Clear();
                for (int i = 1; i <= CURPage; i++)
                {
                    ddlPages.Items.Add(i.ToString());
                }
            }
        }
    }

    public void Search()
    {
        txtATMnumber.Text = txtATMnumber.Text.Trim();
        txtClientNo.Text = txtClientNo.Text.Trim();
        txtTerminalID.Text = txtTerminalID.Text.Trim();
        txtCardNo.Text = txtCardNo.Text.Trim();
        txtTraceID.Text = txtTraceID.Text.Trim();
        txtClaimID.Text = txtClaimID.Text.Trim();

        pnlResult.Visible = false;
        if (ddlChannels.SelectedIndex == 0 && rdChannel.Checked == true)
        {
            lblError.Text = "You must choose a Channel";
        }

        else if (ddlEvents.SelectedIndex == 0 && rdEvent.Checked == true)
        {
            lblError.Text = "You must choose an Event";
        }

        else if (rdClaims.Checked)
        {
            if (DatePicker1.date.Length == 0 && txtClaimID.Text.Length == 0 && Session["PostAllSamaClaim"] != "Y")
            {
                lblError.Text = "You must enter either approved date or claim id";
            }
            else
            {
                getSetup();
            }
        }
        else if (!rdClaims.Checked)
        {
            if (DatePicker1.date.Length == 0)
            {
                lblError.Text = "You must enter date";
            }
            else
            {
                getSetup();
            }
        }
        else getSetup();

        pnlControls.Visible = false;
        pnlPost.Visible = false;

    }


    protected void Button1_Click(object sender, EventArgs e)
    {
        Search();
    }

    private void getSetup()
    {
        string channelID = "";
        string eventID = "";
        string branch = "";
        string app = "";
        string posted = "";
        string declined = "";

        if (ddlChannels.SelectedIndex > 0)
            channelID = ddlChannels.SelectedValue;

        if (ddlEvents.SelectedIndex > 0)
            eventID = ddlEvents.SelectedValue;

        if (ddlBranch.SelectedIndex > 0)
            branch = ddlBranch.SelectedValue;

        if (chkApproved.Checked)
            app = "1";
        else app = "0";

        if (chkPosted.Checked)
            posted = "1";
        else posted = "0";

        if (chkDeclined.Checked)
            declined = "1";
        else declined = "0";

        {
            pnlResult.Visible = true;
            pnlControls.Visible = false;
            pnlResult.Enabled = true;
            GridView1.Columns[11].Visible = true;
            GridView1.Columns[12].Visible = true;

            if (rdATM.Checked == true)
            {
                GridView1.Columns[4].Visible = false;
                GridView1.Columns[5].Visible = true;
            }
            else
            {
                GridView1.Columns[5].Visible = false;
                GridView1.Columns[4].Visible = true;
            }

            if (Session["PostAllSamaClaim"] == "Y" || chkSamaApproved.Checked)
            {
                loadResult(channelID, eventID, branch, "9", posted, declined, 2000, 1);
            }
            else
            {
                loadResult(channelID, eventID, branch, app, posted, declined, Helper.gridSize("GlPage"), 1);
            }
            if (rdEvent.Checked == false)
            {
                GridView1.Columns[11].Visible = false;
                GridView1.Columns[12].Visible = false;
            }

            if (rdPOSSET.Checked == true)
            {
                if (txtClientNo.Text.Length == 0)
                    btnApproveAll.Visible = true;
                else btnApproveAll.Visible = false;
            }
            else
                btnApproveAll.Visible = false;
        }
    }

    protected void ddlPages_SelectedIndexChanged(object sender, EventArgs e)
    {

        string channelID = "";
        string eventID = "";
        string branch = "";
        string app = "";
        string posted = "";
        string declined = "";

        if (ddlChannels.SelectedIndex > 0)
            channelID = ddlChannels.SelectedValue;

        if (ddlEvents.SelectedIndex > 0)
            eventID = ddlEvents.SelectedValue;

        if (ddlBranch.SelectedIndex > 0)
            branch = ddlBranch.SelectedValue;

        if (chkApproved.Checked)
            app = "1";
        else app = "0";

        if (chkPosted.Checked)
            posted = "1";
        else posted = "0";

        if (chkDeclined.Checked)
            declined = "1";
        else declined = "0";

        {
            if (Session["PostAllSamaClaim"] == "Y" || chkSamaApproved.Checked)
            {
                loadResult(channelID, eventID, branch, "9", posted, declined, Helper.gridSize("GlPage"), Convert.ToInt32(ddlPages.SelectedValue));
            }
            else
            {
                loadResult(channelID, eventID, branch, app, posted, declined, Helper.gridSize("GlPage"), Convert.ToInt32(ddlPages.SelectedValue));
            }
            pnlControls.Visible = false;
            pnlPost.Visible = false;
        }
    }

    protected void GridView1_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        if (e.CommandName.Equals("a")) //approve
        {
            int index = Int32.Parse(e.CommandArgument.ToString());
            string pKey = GridView1.DataKeys[index].Value.ToString();
            ViewState["index"] = index;

            string posted = GridView1.Rows[index].Cells[8].Text.ToString();
            string declined = GridView1.Rows[index].Cells[7].Text.ToString();
            string error = "";


            if (posted.ToLower().Equals("no"))
            {
                if (!declined.ToLower().Equals("yes"))
                {
                    bool retVal = this.Approve(pKey, ref error);
                    if (retVal)
                    {
                        lblError.ForeColor = System.Drawing.Color.DarkGreen;
                        lblError.Text = "Entity Approved";
                    }
                    else
                    {
                        lblError.Text = error;
                    }
                }
                else
                {
                    lblError.Text = "Entry is already approved";
                }
            }
            else
            {
                lblError.Text = "Cannot approve a declined entry";
            }
        }

        else if (e.CommandName.Equals("d")) //Decline
        {
            int index = Int32.Parse(e.CommandArgument.ToString());
            string pKey = GridView1.DataKeys[index].Value.ToString();
            string error = "";

            string posted = GridView1.Rows[index].Cells[8].Text.ToString();
            string declined = GridView1.Rows[index].Cells[9].Text.ToString();

            if (posted.ToLower().Equals("no"))
            {
                if (!declined.ToLower().Equals("yes"))
                {
                    bool retVal = this.Decline(pKey, ref error);
                    if (retVal)
                    {
                        lblError.ForeColor = System.Drawing.Color.DarkGreen;
                        lblError.Text = "Entity Declined";
                    }
                    else
                    {
                        lblError.Text = error;
                    }
                }
                else
                {
                    lblError.Text = "Entry already declined";
                }
            }
            else
            {
                lblError.Text = "Cannot decline an approved entry";
            }
        }

        else if (e.CommandName.Equals("p")) // Post
        {
            if (rdCSSett.Enabled)
            {
                lbl_Card.Visible = false;
                txtPostingCardNumber.Visible = false;
            }
            else
            {
                lbl_Card.Visible = true;
                txtPostingCardNumber.Visible = true;
            }

            pnlResult.Enabled = false;

            int index = Int32.Parse(e.CommandArgument.ToString());
            ViewState["index"] = index;

            string Account = GridView1.Rows[index].Cells[3].Text.ToString();
            string Amount = GridView1.Rows[index].Cells[10].Text.ToString();
            Amount = (Math.Round(double.Parse(Amount), 2) + .0001).ToString();
            Amount = Amount.Substring(0, Amount.Length - 2);

            string posted = GridView1.Rows[index].Cells[8].Text.ToString().Replace("&nbsp;", "");
            string declined = GridView1.Rows[index].Cells[7].Text.ToString().Replace("&nbsp;", "");
            string sacc = GridView1.Rows[index].Cells[30].Text.ToString().Replace("&nbsp;", "");
            string pcardnumber = GridView1.Rows[index].Cells[36].Text.ToString().Replace("&nbsp;", "");
            string gldesc = GridView1.Rows[index].Cells[33].Text.ToString().Replace("&nbsp;", "");
            string msaAmt = GridView1.Rows[index].Cells[39].Text.ToString().Replace("&nbsp;", "");
            msaAmt = (Math.Round(double.Parse(msaAmt), 2) + .0001).ToString();
            msaAmt = msaAmt.Substring(0, msaAmt.Length - 2);
            string cDrCur = GridView1.Rows[index].Cells[40].Text.ToString().Replace("&nbsp;", "");
            string cCrCur = GridView1.Rows[index].Cells[41].Text.ToString().Replace("&nbsp;", "");
            ViewState["uniq_ID"] = GridView1.Rows[index].Cells[37].Text.ToString();

            if (posted.ToLower().Equals("yes") && declined.ToLower().Equals("no"))
            {
                string pKey = GridView1.DataKeys[index].Value.ToString();
                string glType = GridView1.Rows[index].Cells[6].Text.ToString();
                string retVal = "";
                if (Can_Post(pKey, ref retVal))
                {
                    txtDrCurrency.Text = cDrCur;
                    txtCrCuurency.Text = cCrCur;

                    txtAccount.Text = Account;
                    txtAmount.Text = Amount;
                    txtAmountSAR.Text = msaAmt;

                    txtSettlementAcc.Text = sacc;
                    txtPostingCardNumber.Text = pcardnumber;

                    txtGLDesc.Text = gldesc;

                    if (!glType.Equals("&nbsp;"))
                        lblGLType.Text = glType;
                    else lblGLType.Text = "";
                    pnlPost.Visible = true;
                }
                else
                {
                    lblError.Text = retVal;
                }
            }
            else
            {
                if (declined.ToLower().Equals("yes"))
                {
                    lblError.Text = "Cannot post an already posted entry";
                }
                if (posted.ToLower().Equals("no"))
                {
                    lblError.Text = "Cannot post an entry until it is approved";
                }
            }
        }
        else if (e.CommandName.Equals("print"))
        {
            int index = Int32.Parse(e.CommandArgument.ToString());
            string pKey = GridView1.DataKeys[index].Value.ToString();

            ScriptManager.RegisterClientScriptBlock(this,
 typeof(string), "new window", "window.open('PrintGL.aspx?id=" +
pKey + "','Report')", true);
        }

        else if (e.CommandName.Equals("v")) //Record Row Details
        {
            pnlControls.Visible = true;

            int index = Int32.Parse(e.CommandArgument.ToString());
            string pKey = GridView1.DataKeys[index].Value.ToString();
            string MD = GridView1.Rows[index].Cells[2].Text.ToString();
            string Recon = GridView1.Rows[index].Cells[1].Text.ToString();
            string acc = GridView1.Rows[index].Cells[3].Text.ToString();
            string SAcc = GridView1.Rows[index].Cells[30].Text.ToString();
            string glType = GridView1.Rows[index].Cells[6].Text.ToString();
            string posted = GridView1.Rows[index].Cells[7].Text.ToString();
            string declined = GridView1.Rows[index].Cells[8].Text.ToString();
            string appdate = GridView1.Rows[index].Cells[9].Text.ToString();
            string amtaed = GridView1.Rows[index].Cells[10].Text.ToString();
            string TX = GridView1.Rows[index].Cells[18].Text.ToString();
            string Fees = GridView1.Rows[index].Cells[19].Text.ToString();
            string ATMFees = GridView1.Rows[index].Cells[20].Text.ToString();
            string RV = GridView1.Rows[index].Cells[21].Text.ToString();
            string SaleLoad = GridView1.Rows[index].Cells[22].Text.ToString();
            string ATMCash = GridView1.Rows[index].Cells[23].Text.ToString();
            string ClaimAmount = GridView1.Rows[index].Cells[24].Text.ToString();
            string CBTimerFees = GridView1.Rows[index].Cells[25].Text.ToString();
            string CBTimerVat = GridView1.Rows[index].Cells[26].Text.ToString();
            string NetFees = GridView1.Rows[index].Cells[27].Text.ToString();
            string Vat = GridView1.Rows[index].Cells[28].Text.ToString();
            string Tax = GridView1.Rows[index].Cells[29].Text.ToString();
            string CashAcc = GridView1.Rows[index].Cells[30].Text.ToString();
            string AdjAmount = GridView1.Rows[index].Cells[33].Text.ToString();
            string AdjTimerFees = GridView1.Rows[index].Cells[34].Text.ToString();
            string MWResp = GridView1.Rows[index].Cells[38].Text.ToString();
            string msaAmt = GridView1.Rows[index].Cells[39].Text.ToString();

            if (!MWResp.Equals("&nbsp;"))
            {
                if (MWResp.Length > 150)
                {
                    MWResp = MWResp.Substring(0, 150) + "</br>" + MWResp.Substring(151);
                }
                if (MWResp.Length > 300)
                {
                    MWResp = MWResp.Substring(0, 300) + "</br>" + MWResp.Substring(301);
                }
                lbl_MW_Resp.Text = MWResp;
            }
            else lbl_MW_Resp.Text = "";

            if (!TX.Equals("&nbsp;"))
                Label1.Text = TX;
            else Label1.Text = "";

            if (!AdjTimerFees.Equals("&nbsp;"))
                Label21.Text = AdjTimerFees;
            else Label21.Text = "";

            if (!Fees.Equals("&nbsp;"))
                Label2.Text = Fees;
            else Label2.Text = "";

            if (!acc.Equals("&nbsp;"))
                Label3.Text = acc;
            else Label3.Text = "";

            if (!SAcc.Equals("&nbsp;"))
                Label4.Text = SAcc;
            else Label4.Text = "";

            if (!glType.Equals("&nbsp;"))
                Label15.Text = glType;
            else Label15.Text = "";

            if (!posted.Equals("&nbsp;"))
                Label5.Text = posted;
            else Label5.Text = "";

            if (!ATMFees.Equals("&nbsp;"))
                Label6.Text = ATMFees;
            else Label6.Text = "";

            if (!declined.Equals("&nbsp;"))
                Label7.Text = declined;
            else Label7.Text = "";

            if (!RV.Equals("&nbsp;"))
                Label8.Text = RV;
            else Label8.Text = "";

            if (!amtaed.Equals("&nbsp;"))
                Label9.Text = amtaed;
            else Label9.Text = "";

            if (!msaAmt.Equals("&nbsp;"))
                lblSarAmount.Text = msaAmt;
            else lblSarAmount.Text = "";

            if (!SaleLoad.Equals("&nbsp;"))
                Label10.Text = SaleLoad;
            else Label10.Text = "";

            if (!MD.Equals("&nbsp;"))
                Label11.Text = MD;
            else Label11.Text = "";

            if (!Recon.Equals("&nbsp;"))
                Label12.Text = Recon;
            else Label12.Text = "";

            if (!appdate.Equals("&nbsp;"))
                Label16.Text = appdate;
            else Label16.Text = "";

            if (!CBTimerFees.Equals("&nbsp;"))
                Label17.Text = CBTimerFees;
            else Label17.Text = "";

            if (!CBTimerVat.Equals("&nbsp;"))
                Label14.Text = CBTimerVat;
            else Label14.Text = "";

            if (!NetFees.Equals("&nbsp;"))
                Label13.Text = NetFees;
            else Label13.Text = "";

            if (!Vat.Equals("&nbsp;"))
                Label18.Text = Vat;
            else Label18.Text = "";

            if (!Tax.Equals("&nbsp;"))
                Label19.Text = Tax;
            else Label19.Text = "";

            if (!AdjAmount.Equals("&nbsp;"))
                Label20.Text = AdjAmount;
            else Label20.Text = "";

            if (rdATM.Checked == true && chkPosted.Checked == true)
            {
                if (!CashAcc.Equals("&nbsp;"))
                    lblCashAcc.Text = CashAcc;
                cashaccrow.Visible = true;
            }
            else cashaccrow.Visible = false;
            return;
        }

        else if (e.CommandName.Equals("r")) //Reset
        {
            if (!rdClaims.Checked)
            {
                int index = Int32.Parse(e.CommandArgument.ToString());
                string pKey = GridView1.DataKeys[index].Value.ToString();
                string error = "";
                string retVal = "";
                if (Can_Reset(pKey, ref retVal))
                {
                    bool res = Reset(pKey, ref error);
                    if (res)
                    {
                        lblError.ForeColor = System.Drawing.Color.DarkGreen;
                        lblError.Text = "Entity Reset Successful";
                    }
                    else
                    {
                        lblError.Text = error;
                    }
                }
                else
                {
                    lblError.Text = retVal;
                }
            }
            else
            {
                int index = Int32.Parse(e.CommandArgument.ToString());
                string pKey = GridView1.DataKeys[index].Value.ToString();
                string error = "";
                string retVal = "";
                if (Can_Reset(pKey, ref retVal))
                {
                    bool res = Reset_Claim(pKey, ref error);
                    if (res)
                    {
                        lblError.ForeColor = System.Drawing.Color.DarkGreen;
                        lblError.Text = "Entity Reset Successful";
                    }
                    else
                    {
                        lblError.Text = error;
                    }
                }
                else
                {
                    lblError.Text = retVal;
                }
            }

        }

        if (!e.CommandName.Equals("p"))
        {
            if (ddlChannels.SelectedIndex == 0 && rdChannel.Checked == true)
            {
                lblError.Text = "You must choose a Channel";
            }

            else if (ddlEvents.SelectedIndex == 0 && rdEvent.Checked == true)
            {
                lblError.Text = "You must choose an Event";
            }

            else getSetup();
        }
    }

    protected void btnCancel_Click(object sender, EventArgs e)
    {
        pnlControls.Visible = false;
    }

    protected void GridView1_RowCreated(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.Header || e.Row.RowType == DataControlRowType.DataRow)
        {
            for (int i = 18; i <= 31; i++)
                e.Row.Cells[i].Visible = false;

            e.Row.Cells[6].Visible = false;
            e.Row.Cells[33].Visible = false;
            e.Row.Cells[34].Visible = false;
            e.Row.Cells[35].Visible = false;
            e.Row.Cells[36].Visible = false;
            e.Row.Cells[37].Visible = false;
            e.Row.Cells[38].Visible = false;
            e.Row.Cells[39].Visible = false;
            e.Row.Cells[40].Visible = false;
            e.Row.Cells[41].Visible = false;

            if (rdCSSett.Checked)
            {
                e.Row.Cells[1].Visible = false;
                e.Row.Cells[2].Visible = false;
                e.Row.Cells[15].Visible = false;
                e.Row.Cells[16].Visible = false;
                e.Row.Cells[32].Visible = false;
            }
        }
    }

    private bool Approve(string index, ref string error)
    {
        string connNetString = Helper.dbConnection();
        OracleConnection conn = new OracleConnection(connNetString);
        conn.Open();

        OracleCommand oraCmd = new OracleCommand();
        oraCmd.Connection = conn;
        oraCmd.CommandType = CommandType.StoredProcedure;
        oraCmd.CommandText = "GL_POSTING_APPROVER.Approve_GL_Entity";

        oraCmd.Parameters.Add("p_current_uid", OracleType.Number)
           .Direction = ParameterDirection.Input;
        oraCmd.Parameters.Add("p_gpe_code", OracleType.Number)
           .Direction = ParameterDirection.Input;
        oraCmd.Parameters.Add("p_lang", OracleType.VarChar)
           .Direction = ParameterDirection.Input;
        oraCmd.Parameters.Add("p_res_code", OracleType.Number)
           .Direction = ParameterDirection.Output;
        oraCmd.Parameters.Add("p_res_type", OracleType.VarChar, 250)
           .Direction = ParameterDirection.Output;
        oraCmd.Parameters.Add("p_res_msg", OracleType.VarChar, 250)
           .Direction = ParameterDirection.Output;

        oraCmd.Parameters["p_gpe_code"].Value = index;

        oraCmd.Parameters["p_lang"].Value = "EN";

        oraCmd.Parameters["p_current_uid"].Value = Session["uid"].ToString();

        oraCmd.ExecuteNonQuery();

        conn.Close();
        string result = oraCmd.Parameters["p_res_code"].Value.ToString();
        error = oraCmd.Parameters["p_res_msg"].Value.ToString();

        if (result == "0")
        {
            return true;
        }
        else return false;
    }

    private bool Decline(string index, ref string error)
    {
        string connNetString = Helper.dbConnection();
        OracleConnection conn = new OracleConnection(connNetString);
        conn.Open();

        OracleCommand oraCmd = new OracleCommand();
        oraCmd.Connection = conn;
        oraCmd.CommandType = CommandType.StoredProcedure;
        oraCmd.CommandText = "GL_POSTING_APPROVER.Decline_GL_Entity";

        oraCmd.Parameters.Add("p_current_uid", OracleType.Number)
           .Direction = ParameterDirection.Input;
        oraCmd.Parameters.Add("p_gpe_code", OracleType.Number)
           .Direction = ParameterDirection.Input;
        oraCmd.Parameters.Add("p_lang", OracleType.VarChar)
           .Direction = ParameterDirection.Input;
        oraCmd.Parameters.Add("p_res_code", OracleType.Number)
           .Direction = ParameterDirection.Output;
        oraCmd.Parameters.Add("p_res_type", OracleType.VarChar, 250)
           .Direction = ParameterDirection.Output;
        oraCmd.Parameters.Add("p_res_msg", OracleType.VarChar, 250)
           .Direction = ParameterDirection.Output;

        oraCmd.Parameters["p_gpe_code"].Value = index;

        oraCmd.Parameters["p_lang"].Value = "EN";

        oraCmd.Parameters["p_current_uid"].Value = Session["uid"].ToString();

        oraCmd.ExecuteNonQuery();

        conn.Close();
        string result = oraCmd.Parameters["p_res_code"].Value.ToString();
        error = oraCmd.Parameters["p_res_msg"].Value.ToString();

        if (result == "0")
        {
            return true;
        }
        else return false;
    }

    private bool Post(string index, string SettleAcct, string Desc, ref string error)
    {
        string connNetString = Helper.dbConnection();
        OracleConnection conn = new OracleConnection(connNetString);
        conn.Open();

        OracleCommand oraCmd = new OracleCommand();
        oraCmd.Connection = conn;
        oraCmd.CommandType = CommandType.StoredProcedure;
        oraCmd.CommandText = "GL_POSTING_APPROVER.Post_GL_Entity";

        oraCmd.Parameters.Add("p_current_uid", OracleType.Number)
           .Direction = ParameterDirection.Input;
        oraCmd.Parameters.Add("p_gpe_code", OracleType.Number)
           .Direction = ParameterDirection.Input;
        oraCmd.Parameters.Add("p_mw_journal_ref", OracleType.VarChar)
           .Direction = ParameterDirection.Input;
        oraCmd.Parameters.Add("p_mw_resp", OracleType.VarChar)
           .Direction = ParameterDirection.Input;
        oraCmd.Parameters.Add("p_settle_acct", OracleType.VarChar)
           .Direction = ParameterDirection.Input;
        oraCmd.Parameters.Add("p_gl_desc", OracleType.VarChar)
          .Direction = ParameterDirection.Input;
        oraCmd.Parameters.Add("p_lang", OracleType.VarChar)
           .Direction = ParameterDirection.Input;
        oraCmd.Parameters.Add("p_res_code", OracleType.Number)
           .Direction = ParameterDirection.Output;
        oraCmd.Parameters.Add("p_res_type", OracleType.VarChar, 250)
           .Direction = ParameterDirection.Output;
        oraCmd.Parameters.Add("p_res_msg", OracleType.VarChar, 250)
           .Direction = ParameterDirection.Output;

        oraCmd.Parameters["p_gpe_code"].Value = index;
        if (ViewState["p_mw_journal_ref"] != null)
        {
            oraCmd.Parameters["p_mw_journal_ref"].Value = ViewState["JID"].ToString();
        }
        else oraCmd.Parameters["p_mw_journal_ref"].Value = OracleString.Null;
        if (ViewState["MESSAGE"] != null)
        {
            oraCmd.Parameters["p_mw_resp"].Value = ViewState["MESSAGE"].ToString();
        }
        else oraCmd.Parameters["p_mw_resp"].Value = OracleString.Null;
        oraCmd.Parameters["p_settle_acct"].Value = SettleAcct;
        oraCmd.Parameters["p_gl_desc"].Value = Desc;
        oraCmd.Parameters["p_lang"].Value = "EN";

        if (Session["PostAllSamaClaim"] == "Y")
            oraCmd.Parameters["p_current_uid"].Value = "999";
        else oraCmd.Parameters["p_current_uid"].Value = Session["uid"].ToString();

        oraCmd.ExecuteNonQuery();

        conn.Close();
        string result = oraCmd.Parameters["p_res_code"].Value.ToString();
        error = oraCmd.Parameters["p_res_msg"].Value.ToString();

        if (result == "0")
        {
            return true;
        }
        else return false;
    }

    private bool PostBegin(string index, ref string error)
    {
        string connNetString = Helper.dbConnection();
        OracleConnection conn = new OracleConnection(connNetString);
        conn.Open();

        OracleCommand oraCmd = new OracleCommand();
        oraCmd.Connection = conn;
        oraCmd.CommandType = CommandType.StoredProcedure;
        oraCmd.CommandText = "GL_POSTING_APPROVER.begin_post_gl";

        oraCmd.Parameters.Add("p_current_uid", OracleType.Number)
           .Direction = ParameterDirection.Input;
        oraCmd.Parameters.Add("p_gpe_code", OracleType.Number)
           .Direction = ParameterDirection.Input;
        oraCmd.Parameters.Add("p_lang", OracleType.VarChar)
           .Direction = ParameterDirection.Input;
        oraCmd.Parameters.Add("p_res_code", OracleType.Number)
           .Direction = ParameterDirection.Output;
        oraCmd.Parameters.Add("p_res_type", OracleType.VarChar, 250)
           .Direction = ParameterDirection.Output;
        oraCmd.Parameters.Add("p_res_msg", OracleType.VarChar, 250)
           .Direction = ParameterDirection.Output;

        oraCmd.Parameters["p_gpe_code"].Value = index;

        oraCmd.Parameters["p_lang"].Value = "EN";

        oraCmd.Parameters["p_current_uid"].Value = Session["uid"].ToString();

        oraCmd.ExecuteNonQuery();

        conn.Close();
        string result = oraCmd.Parameters["p_res_code"].Value.ToString();
        error = oraCmd.Parameters["p_res_msg"].Value.ToString();

        if (result == "0")
        {
            return true;
        }
        else return false;
    }

    private bool PostFailed(string index, string SettleAcct, string Desc, ref string error)
    {
        string connNetString = Helper.dbConnection();
        OracleConnection conn = new OracleConnection(connNetString);
        conn.Open();

        OracleCommand oraCmd = new OracleCommand();
        oraCmd.Connection = conn;
        oraCmd.CommandType = CommandType.StoredProcedure;
        oraCmd.CommandText = "GL_POSTING_APPROVER.post_gl_failed";

        oraCmd.Parameters.Add("p_current_uid", OracleType.Number)
           .Direction = ParameterDirection.Input;
        oraCmd.Parameters.Add("p_gpe_code", OracleType.Number)
           .Direction = ParameterDirection.Input;
        oraCmd.Parameters.Add("p_mw_resp", OracleType.VarChar)
           .Direction = ParameterDirection.Input;
        oraCmd.Parameters.Add("p_settle_acct", OracleType.VarChar)
           .Direction = ParameterDirection.Input;
        oraCmd.Parameters.Add("p_gl_desc", OracleType.VarChar)
          .Direction = ParameterDirection.Input;
        oraCmd.Parameters.Add("p_lang", OracleType.VarChar)
           .Direction = ParameterDirection.Input;
        oraCmd.Parameters.Add("p_res_code", OracleType.Number)
           .Direction = ParameterDirection.Output;
        oraCmd.Parameters.Add("p_res_type", OracleType.VarChar, 250)
           .Direction = ParameterDirection.Output;
        oraCmd.Parameters.Add("p_res_msg", OracleType.VarChar, 250)
           .Direction = ParameterDirection.Output;

        oraCmd.Parameters["p_gpe_code"].Value = index;

        oraCmd.Parameters["p_mw_resp"].Value = ViewState["MESSAGE"].ToString();

        oraCmd.Parameters["p_settle_acct"].Value = SettleAcct;
        oraCmd.Parameters["p_gl_desc"].Value = Desc;
        oraCmd.Parameters["p_lang"].Value = "EN";

        if (Session["PostAllSamaClaim"] == "Y")
            oraCmd.Parameters["p_current_uid"].Value = "999";
        else oraCmd.Parameters["p_current_uid"].Value = Session["uid"].ToString();

        oraCmd.ExecuteNonQuery();

        conn.Close();
        string result = oraCmd.Parameters["p_res_code"].Value.ToString();
        error = oraCmd.Parameters["p_res_msg"].Value.ToString();

        if (result == "0")
        {
            return true;
        }
        else return false;
    }

    private bool Reset(string index, ref string error)
    {
        string connNetString = Helper.dbConnection();
        OracleConnection conn = new OracleConnection(connNetString);
        conn.Open();

        OracleCommand oraCmd = new OracleCommand();
        oraCmd.Connection = conn;
        oraCmd.CommandType = CommandType.StoredProcedure;
        oraCmd.CommandText = "GL_POSTING_APPROVER.Reset_GL_Entity";

        oraCmd.Parameters.Add("p_current_uid", OracleType.Number)
           .Direction = ParameterDirection.Input;
        oraCmd.Parameters.Add("p_gpe_code", OracleType.Number)
           .Direction = ParameterDirection.Input;
        oraCmd.Parameters.Add("p_lang", OracleType.VarChar)
           .Direction = ParameterDirection.Input;
        oraCmd.Parameters.Add("p_res_code", OracleType.Number)
           .Direction = ParameterDirection.Output;
        oraCmd.Parameters.Add("p_res_type", OracleType.VarChar, 250)
           .Direction = ParameterDirection.Output;
        oraCmd.Parameters.Add("p_res_msg", OracleType.VarChar, 250)
           .Direction = ParameterDirection.Output;

        oraCmd.Parameters["p_gpe_code"].Value = index;

        oraCmd.Parameters["p_lang"].Value = "EN";

        oraCmd.Parameters["p_current_uid"].Value = Session["uid"].ToString();

        oraCmd.ExecuteNonQuery();

        conn.Close();
        string result = oraCmd.Parameters["p_res_code"].Value.ToString();
        error = oraCmd.Parameters["p_res_msg"].Value.ToString();

        if (result == "0")
        {
            return true;
        }
        else return false;
    }

    private bool Reset_Claim(string index, ref string error)
    {
        string connNetString = Helper.dbConnection();
        OracleConnection conn = new OracleConnection(connNetString);
        conn.Open();

        OracleCommand oraCmd = new OracleCommand();
        oraCmd.Connection = conn;
        oraCmd.CommandType = CommandType.StoredProcedure;
        oraCmd.CommandText = "GL_POSTING_APPROVER.reset_claim";

        oraCmd.Parameters.Add("p_current_uid", OracleType.Number)
           .Direction = ParameterDirection.Input;
        oraCmd.Parameters.Add("p_gpe_code", OracleType.Number)
           .Direction = ParameterDirection.Input;
        oraCmd.Parameters.Add("p_lang", OracleType.VarChar)
           .Direction = ParameterDirection.Input;
        oraCmd.Parameters.Add("p_res_code", OracleType.Number)
           .Direction = ParameterDirection.Output;
        oraCmd.Parameters.Add("p_res_type", OracleType.VarChar, 250)
           .Direction = ParameterDirection.Output;
        oraCmd.Parameters.Add("p_res_msg", OracleType.VarChar, 250)
           .Direction = ParameterDirection.Output;

        oraCmd.Parameters["p_gpe_code"].Value = index;

        oraCmd.Parameters["p_lang"].Value = "EN";

        oraCmd.Parameters["p_current_uid"].Value = Session["uid"].ToString();

        oraCmd.ExecuteNonQuery();

        conn.Close();
        string result = oraCmd.Parameters["p_res_code"].Value.ToString();
        error = oraCmd.Parameters["p_res_msg"].Value.ToString();

        if (result == "0")
        {
            return true;
        }
        else return false;
    }

    private bool postGL(string Type, string Account, string Amount, string Desc)
    {
        string Certificate = ConfigurationSettings.AppSettings["MWCertificate"];

        string request = "";
        string response = "";

        Helper.writeMWLog("Request (" + DateTime.Now + "): " + request);

        /*****************************Handling Result********************************************* */
        if (response.Contains("OK"))
        {
            /*****************************Successful Response***************************************** */
            System.Xml.XmlDocument result = new System.Xml.XmlDocument();
            result.LoadXml(response);
            System.Xml.XmlNode node = result.SelectSingleNode("/OK");
            string JID = node.Attributes["Journal"].InnerText;
            ViewState["JID"] = JID;
            ViewState["MESSAGE"] = "successful";
            Helper.writeMWLog("Response (" + DateTime.Now + "): " + response);
            return true;
        }
        else
        if (response.Contains("ERR"))
        {
            /*****************************Failure Response******************************************* */
            System.Xml.XmlDocument result = new System.Xml.XmlDocument();
            result.LoadXml(response);
            System.Xml.XmlNode node = result.SelectSingleNode("/ERR");
            string errCode = node.Attributes["Desc"].InnerText;
            string nativeErr = node.Attributes["NativeErr"].InnerText;
            string nativeDesc = node.Attributes["NativeDesc"].InnerText;
            ViewState["MESSAGE"] = errCode + " " + nativeErr + " " + nativeDesc;
            Helper.writeMWLog("Response (" + DateTime.Now + "): " + response);
            return false;
        }
        return false;
    }

    private bool postGLTR(string Type, string Account, string settleAcc, string Amount, string Desc)
    {
        string Certificate = ConfigurationSettings.AppSettings["MWCertificate"];

        string request = "";
        string response = "";

        Helper.writeMWLog("Request (" + DateTime.Now + "): " + request);

        /*****************************Handling Result********************************************* */
        if (response.Contains("OK"))
        {
            /*****************************Successful Response***************************************** */
            System.Xml.XmlDocument result = new System.Xml.XmlDocument();
            result.LoadXml(response);
            System.Xml.XmlNode node = result.SelectSingleNode("/OK");
            string JID = node.Attributes["Journal"].InnerText;
            ViewState["JID"] = JID;
            ViewState["MESSAGE"] = "successful";
            Helper.writeMWLog("Response (" + DateTime.Now + "): " + response);
            return true;
        }
        else
        if (response.Contains("ERR"))
        {
            /*****************************Failure Response******************************************* */
            System.Xml.XmlDocument result = new System.Xml.XmlDocument();
            result.LoadXml(response);
            System.Xml.XmlNode node = result.SelectSingleNode("/ERR");
            string errCode = node.Attributes["System"].InnerText + " - " + node.Attributes["NativeErr"].InnerText + " : " + node.Attributes["Desc"].InnerText + " ( "
                + node.Attributes["NativeDesc"].InnerText + " ) ";

            ViewState["MESSAGE"] = errCode;
            Helper.writeMWLog("Response (" + DateTime.Now + "): " + response);
            return false;
        }
        return false;
    }

    private string InternalFundTransfer(ref string error)
    {
        try
        {
            string request;
            string response;
            string respcode;

            //get EJADAMW parameters

            string QMgrName = ConfigurationManager.AppSettings["QMgrName"];
            string TimeOut = ConfigurationManager.AppSettings["TimeOut"];
            string SendQName = ConfigurationManager.AppSettings["SendQName"];
            string RecieveQName = ConfigurationManager.AppSettings["RecieveQName"];
            string Channel = ConfigurationManager.AppSettings["Channel"];
            string HostName = ConfigurationManager.AppSettings["Host"];
            string Port = ConfigurationManager.AppSettings["Port"];
            string UserName = DecryptLibrary.DecryptLibrary.DecryptData(ConfigurationManager.AppSettings["UserName"]);
            string Password = DecryptLibrary.DecryptLibrary.DecryptData(ConfigurationManager.AppSettings["Password"]);

            string connString = DecryptLibrary.DecryptLibrary.DecryptData(ConfigurationSettings.AppSettings["DBConnection"]);
            string MWLog = ConfigurationManager.AppSettings["MWLOG"];
            string exchangeRateFlag = ConfigurationManager.AppSettings["FndTrnfrExchgRateFlg"];
            string drCurrency = this.txtDrCurrency.Text;
            string crCurency = this.txtCrCuurency.Text;

            if (string.IsNullOrEmpty(drCurrency))
                drCurrency = "SAR";

            if (string.IsNullOrEmpty(crCurency))
                crCurency = "SAR";


            //Build Message
            InternalFundsTransferMsgProcessorCls msgProcessor = new InternalFundsTransferMsgProcessorCls(connString, MWLog);

            string txndesc = txtGLDesc.Text;
            string txndesc2 = "".PadLeft(35, ' ');

            if (txtGLDesc.Text.Length > 35)
            {
                txndesc = txtGLDesc.Text.Substring(0, 35);
                txndesc2 = txtGLDesc.Text.Substring(35);
            }

            request = msgProcessor.BuildMsg(txtAccount.Text.Substring(4, 6),
                                                txtAccount.Text,
                                                txtSettlementAcc.Text,
                                                txtAmount.Text.Replace(".", ""),
                                                txtAmountSAR.Text.Replace(".", ""),
                                                drCurrency,
                                                crCurency,
                                                txndesc,
                                                txndesc2,
                                                exchangeRateFlag,
                                                "B");

            Helper.writeMWLog("Result:" + request);



            //do MQ transaction
            string uniqMsgID = (Session["uid"] as string) + System.Web.HttpContext.Current.Session.SessionID;
            EvlevexMQProcessorCls mqProcessor = new EvlevexMQProcessorCls(QMgrName, SendQName, RecieveQName, Channel, HostName, Port, UserName, Password, MWLog, uniqMsgID);
            Helper.writeMWLog("QMgrName :" + QMgrName + ", SendQName : " + SendQName + ", RecieveQName : " + RecieveQName + ", Channel: " + HostName + ", Port: " + Port + ",User: " + UserName);

            response = mqProcessor.ProcessMessage(request, TimeOut, false);

            Helper.writeMWLog("Message Recieved :" + response);

            //get respone code

            respcode = msgProcessor.ParseRespCode(response);
            Helper.writeMWLog("Response Code :" + respcode);

            string respcodeDoubt = "";

            if (!respcode.Trim().Equals("000"))
            {
                request = msgProcessor.BuildDoubtMsg();
                response = mqProcessor.ProcessMessage(request, TimeOut, true);
                Helper.writeMWLog(" Doubt Message Recieved :" + response);
                respcodeDoubt = msgProcessor.ParseRespCodeDoubt(response);
                Helper.writeMWLog("Doubt Response Code :" + respcodeDoubt);
            }

            ViewState["JID"] = null;

            if (!respcodeDoubt.Equals("000"))
            {
                ViewState["MESSAGE"] = respcode.Trim();
                error = "Posting Failed. Check MW Response";
            }
            else
            {
                respcode = respcodeDoubt;
                ViewState["MESSAGE"] = "Successfull without Reference Number";
                error = "Successful";
            }

            return respcode.Trim();

        }
        catch (Exception ex)
        {
            Helper.writeMWLog("Exception:   " + ex.Message);
            ViewState["JID"] = null;
            ViewState["MESSAGE"] = "Failed..";
            return ex.Message;
        }

    }

    protected void btnSavePost_Click(object sender, EventArgs e)
    {
        if (ViewState["PostAll"] as string != "Y")
        {
            lblError.Text = "";
        }

        lblError.Visible = true;

        string error = "";
        int index = Int32.Parse(ViewState["index"].ToString());
        string pKey = GridView1.DataKeys[index].Value.ToString();
        string settleAcc = txtSettlementAcc.Text;
        string glDesc = txtGLDesc.Text;

        bool retVal = this.PostBegin(pKey, ref error);
        if (retVal)
        {
            string responsecode = InternalFundTransfer(ref error);

            if (!responsecode.Equals("000"))
            {
                lblError.Text += error + " - GPE_CODE: " + pKey + " - GL Desc. " + txtGLDesc.Text + "</br>";
                retVal = this.PostFailed(pKey, settleAcc, glDesc, ref error);
                if (!retVal)
                {
                    lblError.Text += error + " - GPE_CODE: " + pKey + " - GL Desc. " + txtGLDesc.Text + "</br>";
                }

            }
            else
            {
                retVal = this.Post(pKey, settleAcc, glDesc, ref error);
                if (retVal)
                {
                    if (ViewState["PostAll"] as string != "Y")
                    {
                        getSetup();
                    }
                    pnlPost.Visible = false;
                    lblError.ForeColor = System.Drawing.Color.DarkGreen;
                    lblError.Text += "Posted Successfully - GPE_CODE: " + pKey + " - GL Desc. " + txtGLDesc.Text + "</br>";
                    SuccessCount += 1;
                }
                else
                {
                    lblError.Text += error + "- GPE_CODE:" + pKey + " - GL Desc. " + txtGLDesc.Text + "</br>";
                }
            }
        }
        else lblError.Text += error + "- GPE_CODE:" + pKey + " - GL Desc. " + txtGLDesc.Text + "</br>";
    }

    protected void btnCancelPost_Click(object sender, EventArgs e)
    {
        pnlResult.Enabled = true;
        pnlPost.Visible = false;
    }

    protected void GridView1_SelectedIndexChanged(object sender, EventArgs e)
    {

    }

    protected void rdEvent_CheckedChanged(object sender, EventArgs e)
    {
        productRow.Visible = false;
        CSRow.Visible = false;

        pnlResult.Visible = false;
        pnlControls.Visible = false;

        channelsRow.Visible = false;
        ATMNoRow.Visible = false;
        ATMTypeRow.Visible = false;
        BranchRow.Visible = false;
        POSRow.Visible = false;
        ClaimRow.Visible = false;
        ClaimRow2.Visible = false;
        ClaimSamaApprovedRow.Visible = false;

        eventsRow.Visible = true;
        AccTypeRow.Visible = true;

        ddlEvents.SelectedIndex = 0;
        ddlChannels.SelectedIndex = 0;
        ddlATMType.SelectedIndex = 0;
        ddlBranch.SelectedIndex = 0;

        txtATMnumber.Text = "";
        txtClientNo.Text = "";
        txtCardNo.Text = "";
        txtTraceID.Text = "";
        txtTerminalID.Text = "";
    }

    protected void rdChannel_CheckedChanged(object sender, EventArgs e)
    {
        lbl_Date.Text = "Date";

        productRow.Visible = false;
        CSRow.Visible = false;
        productRow.Visible = false;

        pnlResult.Visible = false;
        pnlControls.Visible = false;

        ATMNoRow.Visible = false;
        ATMTypeRow.Visible = false;
        eventsRow.Visible = false;
        BranchRow.Visible = false;
        POSRow.Visible = false;
        ClaimRow.Visible = false;
        ClaimRow2.Visible = false;
        ClaimSamaApprovedRow.Visible = false;

        channelsRow.Visible = true;
        AccTypeRow.Visible = true;

        ddlEvents.SelectedIndex = 0;
        ddlChannels.SelectedIndex = 0;
        ddlATMType.SelectedIndex = 0;
        ddlBranch.SelectedIndex = 0;

        txtATMnumber.Text = "";
        txtClientNo.Text = "";
        txtCardNo.Text = "";
        txtTraceID.Text = "";
        txtTerminalID.Text = "";
    }

    protected void rdATM_CheckedChanged(object sender, EventArgs e)
    {
        lbl_Date.Text = "Replenishment Date";

        productRow.Visible = false;
        CSRow.Visible = false;

        pnlResult.Visible = false;
        pnlControls.Visible = false;

        eventsRow.Visible = false;
        channelsRow.Visible = false;
        AccTypeRow.Visible = false;
        POSRow.Visible = false;
        ClaimRow.Visible = false;
        ClaimRow2.Visible = false;

        ATMNoRow.Visible = true;
        ATMTypeRow.Visible = true;
        BranchRow.Visible = true;

        ddlEvents.SelectedIndex = 0;
        ddlChannels.SelectedIndex = 0;
        ddlATMType.SelectedIndex = 0;
        ddlBranch.SelectedIndex = 0;

        txtATMnumber.Text = "";

        txtClientNo.Text = "";
        txtCardNo.Text = "";
        txtTraceID.Text = "";
        txtTerminalID.Text = "";
    }

    protected void rdPOSSET_CheckedChanged(object sender, EventArgs e)
    {
        productRow.Visible = false;
        CSRow.Visible = false;

        pnlResult.Visible = false;
        pnlControls.Visible = false;

        eventsRow.Visible = false;
        channelsRow.Visible = false;
        AccTypeRow.Visible = false;
        ATMNoRow.Visible = false;
        ATMTypeRow.Visible = false;
        BranchRow.Visible = false;
        ClaimRow.Visible = false;
        ClaimRow2.Visible = false;
        ClaimSamaApprovedRow.Visible = false;

        POSRow.Visible = true;

        ddlEvents.SelectedIndex = 0;
        ddlChannels.SelectedIndex = 0;
        ddlATMType.SelectedIndex = 0;
        ddlBranch.SelectedIndex = 0;

        txtATMnumber.Text = "";
        txtClientNo.Text = "";
        txtCardNo.Text = "";
        txtTraceID.Text = "";
        txtTerminalID.Text = "";
    }

    protected void rdPOSRENT_CheckedChanged(object sender, EventArgs e)
    {
        productRow.Visible = false;
        CSRow.Visible = false;

        eventsRow.Visible = false;
        channelsRow.Visible = false;
        AccTypeRow.Visible = false;
        ATMNoRow.Visible = false;
        ATMTypeRow.Visible = false;
        BranchRow.Visible = false;
        ClaimRow.Visible = false;
        ClaimRow2.Visible = false;
        ClaimSamaApprovedRow.Visible = false;

        POSRow.Visible = true;

        ddlEvents.SelectedIndex = 0;
        ddlChannels.SelectedIndex = 0;
        ddlATMType.SelectedIndex = 0;
        ddlBranch.SelectedIndex = 0;

        txtATMnumber.Text = "";
        txtClientNo.Text = "";
        txtCardNo.Text = "";
        txtTraceID.Text = "";
        txtTerminalID.Text = "";
    }

    protected void rdClaims_CheckedChanged(object sender, EventArgs e)
    {
        lbl_Date.Text = "Approved Date";

        productRow.Visible = false;
        CSRow.Visible = false;

        pnlResult.Visible = false;
        pnlControls.Visible = false;

        eventsRow.Visible = false;
        channelsRow.Visible = false;
        AccTypeRow.Visible = false;
        ATMNoRow.Visible = false;
        ATMTypeRow.Visible = false;
        BranchRow.Visible = false;
        POSRow.Visible = false;

        ClaimRow.Visible = true;
        ClaimRow2.Visible = true;
        ClaimSamaApprovedRow.Visible = true;

        ddlEvents.SelectedIndex = 0;
        ddlChannels.SelectedIndex = 0;
        ddlATMType.SelectedIndex = 0;
        ddlBranch.SelectedIndex = 0;

        txtATMnumber.Text = "";
        txtClientNo.Text = "";
        txtCardNo.Text = "";
        txtTraceID.Text = "";
        txtTerminalID.Text = "";
        chkApproved.Checked = true;
    }

    protected void rdCS_Sett_CheckedChanged(object sender, EventArgs e)
    {
        rdCS_Sett_CC();
    }

    public void rdCS_Sett_CC()
    {
        lbl_Date.Text = "Settlement Date";

        pnlResult.Visible = false;
        pnlControls.Visible = false;

        eventsRow.Visible = false;
        channelsRow.Visible = false;
        AccTypeRow.Visible = false;
        POSRow.Visible = false;
        ClaimRow.Visible = false;
        ClaimRow2.Visible = false;
        ATMNoRow.Visible = false;
        ATMTypeRow.Visible = false;
        BranchRow.Visible = false;
        ATMNoRow.Visible = false;
        ATMTypeRow.Visible = false;
        BranchRow.Visible = false;
        POSRow.Visible = false;
        ClaimRow.Visible = false;
        ClaimRow2.Visible = false;
        ClaimSamaApprovedRow.Visible = false;

        CSRow.Visible = true;
        productRow.Visible = true;
        chkApproved.Checked = true;
    }

    private bool Can_Post(string index, ref string error)
    {
        string connNetString = Helper.dbConnection();
        OracleConnection conn = new OracleConnection(connNetString);
        conn.Open();

        OracleCommand oraCmd = new OracleCommand();
        oraCmd.Connection = conn;
        oraCmd.CommandType = CommandType.StoredProcedure;
        oraCmd.CommandText = "GL_POSTING_APPROVER.Can_Post";

        oraCmd.Parameters.Add("p_current_uid", OracleType.Number)
           .Direction = ParameterDirection.Input;
        oraCmd.Parameters.Add("p_gpe_code", OracleType.Number)
           .Direction = ParameterDirection.Input;
        oraCmd.Parameters.Add("p_lang", OracleType.VarChar)
           .Direction = ParameterDirection.Input;
        oraCmd.Parameters.Add("p_res_code", OracleType.Number)
           .Direction = ParameterDirection.Output;
        oraCmd.Parameters.Add("p_res_type", OracleType.VarChar, 250)
           .Direction = ParameterDirection.Output;
        oraCmd.Parameters.Add("p_res_msg", OracleType.VarChar, 250)
           .Direction = ParameterDirection.Output;

        oraCmd.Parameters["p_gpe_code"].Value = index;

        oraCmd.Parameters["p_lang"].Value = "EN";

        oraCmd.Parameters["p_current_uid"].Value = Session["uid"].ToString();

        oraCmd.ExecuteNonQuery();

        conn.Close();
        string result = oraCmd.Parameters["p_res_code"].Value.ToString();
        error = oraCmd.Parameters["p_res_msg"].Value.ToString();

        if (result == "0")
        {
            return true;
        }
        else return false;
    }

    private bool Can_Reset(string index, ref string error)
    {
        string connNetString = Helper.dbConnection();
        OracleConnection conn = new OracleConnection(connNetString);
        conn.Open();

        OracleCommand oraCmd = new OracleCommand();
        oraCmd.Connection = conn;
        oraCmd.CommandType = CommandType.StoredProcedure;
        oraCmd.CommandText = "GL_POSTING_APPROVER.Can_Reset";

        oraCmd.Parameters.Add("p_current_uid", OracleType.Number)
           .Direction = ParameterDirection.Input;
        oraCmd.Parameters.Add("p_gpe_code", OracleType.Number)
           .Direction = ParameterDirection.Input;
        oraCmd.Parameters.Add("p_lang", OracleType.VarChar)
           .Direction = ParameterDirection.Input;
        oraCmd.Parameters.Add("p_res_code", OracleType.Number)
           .Direction = ParameterDirection.Output;
        oraCmd.Parameters.Add("p_res_type", OracleType.VarChar, 250)
           .Direction = ParameterDirection.Output;
        oraCmd.Parameters.Add("p_res_msg", OracleType.VarChar, 250)
           .Direction = ParameterDirection.Output;

        oraCmd.Parameters["p_gpe_code"].Value = index;

        oraCmd.Parameters["p_lang"].Value = "EN";

        oraCmd.Parameters["p_current_uid"].Value = Session["uid"].ToString();

        oraCmd.ExecuteNonQuery();

        conn.Close();
        string result = oraCmd.Parameters["p_res_code"].Value.ToString();
        error = oraCmd.Parameters["p_res_msg"].Value.ToString();

        if (result == "0")
        {
            return true;
        }
        else return false;
    }

    protected void btnApproveAll_Click(object sender, EventArgs e)
    {
        string error = "";
        bool res = this.ApproveAll(ref error);
        if (res)
        {
            lblError.ForeColor = System.Drawing.Color.DarkGreen;
            lblError.Text = "Approve Successful";
            getSetup();
        }
        else
        {
            lblError.Text = error;
        }
    }

    protected void btnPostAll_Click(object sender, EventArgs e)
    {
        string error = "";
        bool res = this.PostAll(ref error);
        if (res)
        {
            lblError.ForeColor = System.Drawing.Color.DarkGreen;
            lblError.Text = "Post Successful";
            getSetup();
            btnPostAll.Visible = false;
            btnGenReport.Visible = false;
        }
        else
        {
            lblError.Text = error;
        }
    }

    private bool ApproveAll(ref string error)
    {
        string connNetString = Helper.dbConnection();
        OracleConnection conn = new OracleConnection(connNetString);
        conn.Open();

        OracleCommand oraCmd = new OracleCommand();
        oraCmd.Connection = conn;
        oraCmd.CommandType = CommandType.StoredProcedure;
        oraCmd.CommandText = "GL_POSTING_APPROVER.Approve_All";

        oraCmd.Parameters.Add("p_current_uid", OracleType.Number)
           .Direction = ParameterDirection.Input;
        oraCmd.Parameters.Add("p_date", OracleType.VarChar)
           .Direction = ParameterDirection.Input;
        oraCmd.Parameters.Add("p_ch_type", OracleType.Number)
           .Direction = ParameterDirection.Input;
        oraCmd.Parameters.Add("p_lang", OracleType.VarChar)
           .Direction = ParameterDirection.Input;
        oraCmd.Parameters.Add("p_res_code", OracleType.Number)
           .Direction = ParameterDirection.Output;
        oraCmd.Parameters.Add("p_res_type", OracleType.VarChar, 250)
           .Direction = ParameterDirection.Output;
        oraCmd.Parameters.Add("p_res_msg", OracleType.VarChar, 250)
           .Direction = ParameterDirection.Output;

        oraCmd.Parameters["p_date"].Value = DatePicker1.date;

        oraCmd.Parameters["p_lang"].Value = "EN";

        oraCmd.Parameters["p_current_uid"].Value = Session["uid"].ToString();

        if (rdPOSSET.Checked)
        {
            oraCmd.Parameters["p_ch_type"].Value = "6";
        }

        oraCmd.ExecuteNonQuery();

        conn.Close();
        string result = oraCmd.Parameters["p_res_code"].Value.ToString();
        error = oraCmd.Parameters["p_res_msg"].Value.ToString();

        if (result == "0")
        {
            return true;
        }
        else return false;
    }

    private bool PostAll(ref string error)
    {
        string connNetString = Helper.dbConnection();
        OracleConnection conn = new OracleConnection(connNetString);
        conn.Open();

        OracleCommand oraCmd = new OracleCommand();
        oraCmd.Connection = conn;
        oraCmd.CommandType = CommandType.StoredProcedure;
        oraCmd.CommandText = "GENERATE_GL_FILE.GW56_files";

        oraCmd.Parameters.Add("p_file_dir", OracleType.VarChar)
           .Direction = ParameterDirection.Input;
        oraCmd.Parameters.Add("p_date", OracleType.VarChar)
           .Direction = ParameterDirection.Input;
        oraCmd.Parameters.Add("p_channel_type", OracleType.Number)
           .Direction = ParameterDirection.Input;
        oraCmd.Parameters.Add("p_current_uid", OracleType.Number)
           .Direction = ParameterDirection.Input;
        oraCmd.Parameters.Add("v_res", OracleType.VarChar, 250)
           .Direction = ParameterDirection.Output;

        oraCmd.Parameters["p_current_uid"].Value = Session["uid"].ToString();
        oraCmd.Parameters["p_date"].Value = DatePicker1.date;

        if (rdClaims.Checked)
        {
            oraCmd.Parameters["p_channel_type"].Value = 8;
        }

        else if (rdATM.Checked)
        {
            oraCmd.Parameters["p_channel_type"].Value = 5;
        }

        else if (rdChannel.Checked)
        {
            oraCmd.Parameters["p_channel_type"].Value = 3;
        }

        else if (rdEvent.Checked)
        {
            oraCmd.Parameters["p_channel_type"].Value = 2;
        }

        else if (rdPOSSET.Checked)
        {
            oraCmd.Parameters["p_channel_type"].Value = 6;
        }

        oraCmd.Parameters["p_file_dir"].Value = "OUTPUT";

        oraCmd.ExecuteNonQuery();

        conn.Close();

        string result = oraCmd.Parameters["v_res"].Value.ToString();

        if (result == "Successful")
        {
            return true;
        }
        else return false;
    }

    protected void btnGenReport_Click(object sender, EventArgs e)
    {
        string date = DatePicker1.date;
        string channeltype = "";

        if (rdClaims.Checked == true)
        {
            channeltype = "8";
        }

        else if (rdATM.Checked == true)
        {
            channeltype = "5";
        }

        else if (rdChannel.Checked == true)
        {
            channeltype = "3";
        }

        else if (rdEvent.Checked == true)
        {
            channeltype = "2";
        }

        else if (rdPOSSET.Checked == true)
        {
            channeltype = "6";
        }

        string ss = "rpt=503&p1=" + date + "&p2=" + channeltype + "";

        ScriptManager.RegisterClientScriptBlock(this,
         typeof(string), "new window", "window.open('../Reports/Default.aspx?" + ss + "','Report')", true);
    }

    protected void ddlEvents_SelectedIndexChanged(object sender, EventArgs e)
    {
        pnlResult.Visible = false;
        pnlControls.Visible = false;
    }


    protected void ddlChannels_SelectedIndexChanged(object sender, EventArgs e)
    {
        pnlResult.Visible = false;
        pnlControls.Visible = false;
    }

    protected void BtnSelectedApproved_Click(object sender, EventArgs e)
    {

        if (GridView1.Rows.Count < 1)
        {
            lblError.Text = "There is no Claim to post, use Search button to load Claim";
            return;
        }


        SuccessCount = 0;
        totalCount = 0;
        bool flag = false;
        CheckBox chkRow;
        foreach (GridViewRow row in GridView1.Rows)
        {
            if (row.RowType == DataControlRowType.DataRow)
            {

                chkRow = (row.Cells[0].FindControl("chkRow") as CheckBox);
                if (chkRow.Checked || Session["PostAllSamaClaim"] == "Y" || Session["ApproveAndCreateGL"] == "Y")
                {
                    flag = true;
                    totalCount++;
                }

            }
        }

        if (!flag)
        {
            lblError.Text = "There is no selected Claim to post, Kindly select one or more claims";
            return;
        }



        ViewState["PostAll"] = "Y";
        int index = 0;
        for (int currentRow = 0; currentRow < GridView1.Rows.Count; currentRow++)
        {
            chkRow = (GridView1.Rows[currentRow].Cells[0].FindControl("chkRow") as CheckBox);
            if (chkRow.Checked || Session["PostAllSamaClaim"] == "Y" || Session["ApproveAndCreateGL"] == "Y")
            {

                index = currentRow;

                ViewState["index"] = index;

                string Account = GridView1.Rows[index].Cells[3].Text.ToString();
                string Amount = GridView1.Rows[index].Cells[10].Text.ToString();
                Amount = (Math.Round(double.Parse(Amount), 2) + .0001).ToString();
                Amount = Amount.Substring(0, Amount.Length - 2);

                string posted = GridView1.Rows[index].Cells[8].Text.ToString().Replace("&nbsp;", "");
                string declined = GridView1.Rows[index].Cells[7].Text.ToString().Replace("&nbsp;", "");
                string sacc = GridView1.Rows[index].Cells[30].Text.ToString().Replace("&nbsp;", "");
                string pcardnumber = GridView1.Rows[index].Cells[36].Text.ToString().Replace("&nbsp;", "");
                string gldesc = GridView1.Rows[index].Cells[33].Text.ToString().Replace("&nbsp;", "");

                ViewState["uniq_ID"] = GridView1.Rows[index].Cells[37].Text.ToString();

                string msaAmt = GridView1.Rows[index].Cells[39].Text.ToString().Replace("&nbsp;", "");
                msaAmt = (Math.Round(double.Parse(msaAmt), 2) + .0001).ToString();
                msaAmt = msaAmt.Substring(0, msaAmt.Length - 2);

                string cDrCur = GridView1.Rows[index].Cells[40].Text.ToString().Replace("&nbsp;", "");
                string cCrCur = GridView1.Rows[index].Cells[41].Text.ToString().Replace("&nbsp;", "");

                if (posted.ToLower().Equals("yes") && declined.ToLower().Equals("no"))
                {
                    string pKey = GridView1.DataKeys[index].Value.ToString();
                    string glType = GridView1.Rows[index].Cells[6].Text.ToString();
                    string retVal = "";

                    if (Can_Post(pKey, ref retVal))
                    {

                        txtDrCurrency.Text = cDrCur;                   
                        txtCrCuurency.Text = cCrCur;


                        txtAccount.Text = Account;
                        txtAmount.Text = Amount;
                        txtAmountSAR.Text = msaAmt;
                        txtSettlementAcc.Text = sacc;
                        txtPostingCardNumber.Text = pcardnumber;
                        txtGLDesc.Text = gldesc;
                        if (!glType.Equals("&nbsp;"))
                            lblGLType.Text = glType;
                        else lblGLType.Text = "";

                        btnSavePost_Click(sender, e);
                    }
                    else
                    {
                        lblError.Text += retVal + "- GPE CODE" + pKey;
                    }
                }
                else
                {
                    if (declined.ToLower().Equals("yes"))
                    {
                        lblError.Text += "Cannot post an already posted entry - GPE CODE" + index;
                    }
                    if (posted.ToLower().Equals("no"))
                    {
                        lblError.Text += "Cannot post an entry until it is approved - GPE CODE" + index;
                    }
                }
                System.Threading.Thread.Sleep(3000);
            }

        }

        getSetup();

        lblError.Text += "<br/>Total GL Entries (" + totalCount + ") Posted (" + SuccessCount + ") Rejected (" + (totalCount - SuccessCount) + ")";
        ViewState["PostAll"] = "N";
    }

    private void load_CS_Products()
    {
        string connNetString = Helper.dbConnection();
        OracleConnection conn = new OracleConnection(connNetString);
        conn.Open();

        OracleCommand oraCmd = new OracleCommand();
        oraCmd.Connection = conn;
        oraCmd.CommandType = CommandType.StoredProcedure;
        oraCmd.CommandText = "CS_SETTL_INFO_EDITOR.get_product_lookup";

        oraCmd.Parameters.Add("p_cs_Rc_Code", OracleType.Number).Direction = ParameterDirection.Input;
        oraCmd.Parameters.Add("p_output_cur", OracleType.Cursor).Direction = ParameterDirection.Output;


        if (rdVisaSett.Checked)
        {
            oraCmd.Parameters["p_cs_Rc_Code"].Value = 15;
        }
        else if (rdAmexSett.Checked)
        {
            oraCmd.Parameters["p_cs_Rc_Code"].Value = 12;
        }
        else if (rdMcAcq.Checked)
        {
            oraCmd.Parameters["p_cs_Rc_Code"].Value = 11;
        }
        else if (rdMaestro.Checked)
        {
            oraCmd.Parameters["p_cs_Rc_Code"].Value = 7;

        }
        else if (rdDiscover.Checked)
        {
            oraCmd.Parameters["p_cs_Rc_Code"].Value = 20;

        }
        else if (rdMadaMonthly.Checked)
        {
            oraCmd.Parameters["p_cs_Rc_Code"].Value = 16;
        }
        else
        {
            oraCmd.Parameters["p_cs_Rc_Code"].Value = 0;
        }


        OracleDataAdapter adapter = new OracleDataAdapter(oraCmd);
        DataSet ds = new DataSet();
        adapter.Fill(ds);

        ddlProducts.DataSource = ds;
        ddlProducts.DataBind();

        conn.Close();

    }

    private void loadCurrency()
    {
        string connNetString = Helper.dbConnection();
        OracleConnection conn = new OracleConnection(connNetString);
        conn.Open();

        OracleCommand oraCmd = new OracleCommand();
        oraCmd.Connection = conn;
        oraCmd.CommandType = CommandType.StoredProcedure;
        oraCmd.CommandText = "VISA_SETTL_INFO_EDITOR.get_Currency_lookup";

        oraCmd.Parameters.Add("p_output_cur", OracleType.Cursor).Direction = ParameterDirection.Output;


        OracleDataAdapter adapter = new OracleDataAdapter(oraCmd);
        DataSet ds = new DataSet();
        adapter.Fill(ds);

        ddlCurrency.DataSource = ds;
        ddlCurrency.DataBind();

        conn.Close();

    }

    protected void rdcsGrp_CheckedChanged(object sender, EventArgs e)
    {
        load_CS_Products();
    }

    private void LoadCardScheme()
    {

        string connNetString = Helper.dbConnection();
        OracleConnection conn = new OracleConnection(connNetString);
        conn.Open();

        OracleCommand oraCmd = new OracleCommand();
        oraCmd.Connection = conn;
        oraCmd.CommandType = CommandType.StoredProcedure;
        oraCmd.CommandText = "CS_SETTL_INFO_EDITOR.Get_CSBILL_Product_Lookup";


        oraCmd.Parameters.Add("p_output_PRD", OracleType.Cursor).Direction = ParameterDirection.Output;



        OracleDataAdapter adapter = new OracleDataAdapter(oraCmd);
        DataSet ds = new DataSet();
        adapter.Fill(ds);

        ddlProducts.DataSource = ds;
        ddlProducts.DataBind();

        conn.Close();

    }
    protected void rdCSBilling_CheckedChanged(object sender, EventArgs e)
    {
        LoadCardScheme();
    }
}
