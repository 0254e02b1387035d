/*
 * Shows one ATM's stored configuration in a read-only-style form when the page is opened with
 * PageID 3, the ATM identified by the "id" query value. Page_Load fills the branch, ATM type and
 * ATM group drop-down lists from Oracle lookup procedures first. Then getATMS runs the ATM info
 * procedure for that terminal and copies the single matching row into the lists, text boxes and
 * labels. Each helper opens its own connection, runs one stored procedure, binds or reads the
 * result and closes the connection. None of them shares state beyond the page's controls and the
 * session uid.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.SessionState;

using System.Data.OracleClient;

public partial class Business_ViewConfiguration : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {

        // The form is filled only on the first request, so that on a postback the values the user
        // sees or changed come back from view state instead of being reloaded.
        if (!IsPostBack)
        {
            btnClose.Attributes.Add("onclick", "closeWindow();"); ;
            // Int32.Parse throws if PageID or Status is missing from the query string or is not a
            // number, so the page needs both present and numeric.
            int PageID = Int32.Parse(Request.QueryString["PageID"]);
            String ID = Request.QueryString["id"];
            int status = Int32.Parse(Request.QueryString["Status"]);
            // PageID picks which panel the page shows; only 3 (the ATM panel) has a branch here,
            // so any other number leaves every panel as declared in the markup.
            switch (PageID)
            {
                case 3:
                    pnlATM.Visible = true;
                    // The three lookup lists must be bound before getATMS, because loadResult sets
                    // SelectedValue on them, and setting a value that is not yet among a list's
                    // items throws.
                    loadBranches();
                    loadATMTypes();
                    loadATMGroups();
                    getATMS(ID);
                    break;
            }
        }
    }

    /// <summary>
    /// Binds the ATM group list from the first table that the procedure's output cursor fills.
    /// </summary>
    private void loadATMGroups()
    {
        String strConnection = Helper.dbConnection();
        OracleConnection connection = new OracleConnection(strConnection);
        connection.Open();
        OracleCommand cmd = new OracleCommand();
        cmd.Connection = connection;
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "LOOKUP_GETTER.get_atm_groups";
        cmd.Parameters.Add("p_atm_groups", OracleType.Cursor).Direction = ParameterDirection.Output;

        OracleDataAdapter da = new OracleDataAdapter(cmd);
        DataSet ds = new DataSet();
        da.Fill(ds);
        ddlATMGroup.DataSource = ds;
        ddlATMGroup.DataBind();
        // The placeholder is inserted after DataBind, because binding replaces the item list and
        // would drop it; it ends up as item 0, ahead of every group.
        ddlATMGroup.Items.Insert(0, "------ Groups ------");
        connection.Close();
    }
    /// <summary>
    /// Fills DropDownList1 with branches in English ("EN") from the branch lookup cursor;
    /// loadResult later selects the ATM's branch_code in this list.
    /// </summary>
    private void loadBranches()
    {
        String strConnection = Helper.dbConnection();
        OracleConnection connection = new OracleConnection(strConnection);
        connection.Open();
        OracleCommand cmd = new OracleCommand();
        cmd.Connection = connection;
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "LOOKUP_GETTER.Get_Branches";

        cmd.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_branches", OracleType.Cursor).Direction = ParameterDirection.Output;
        cmd.Parameters["p_lang"].Value = "EN";
        OracleDataAdapter da = new OracleDataAdapter(cmd);
        DataSet ds = new DataSet();
        da.Fill(ds);
        DropDownList1.DataSource = ds;
        DropDownList1.DataBind();
        connection.Close();
    }
    /// <summary>
    /// Fills DropDownList3 with English ATM types; loadResult later selects the row's type_code in
    /// it.
    /// </summary>
    private void loadATMTypes()
    {
        String strConnection = Helper.dbConnection();
        OracleConnection connection = new OracleConnection(strConnection);
        connection.Open();
        OracleCommand cmd = new OracleCommand();
        cmd.Connection = connection;
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "LOOKUP_GETTER.Get_ATM_Types";

        cmd.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_types", OracleType.Cursor).Direction = ParameterDirection.Output;
        cmd.Parameters["p_lang"].Value = "EN";
        OracleDataAdapter da = new OracleDataAdapter(cmd);
        DataSet ds = new DataSet();
        da.Fill(ds);
        DropDownList3.DataSource = ds;
        DropDownList3.DataBind();
        connection.Close();
    }

    /// <summary>
    /// Asks for the first page of results, with the page size taken from Helper.gridSize(),
    /// filtered by the given terminal number.
    /// </summary>
    private void getATMS(String EventID)
    {
        loadResult(EventID, Helper.gridSize() , 1);
    }
    /// <summary>
    /// Runs the ATM info query with only the terminal number as a filter and, if exactly one row
    /// comes back, copies its fields into the form.
    /// </summary>
    private void loadResult(String terminalID ,int pageSize , int pageNumber)
    {
        String strConnection = Helper.dbConnection();
        OracleConnection connection = new OracleConnection(strConnection);
        connection.Open();
        OracleCommand cmd = new OracleCommand();
        cmd.Connection = connection;
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "ATM_INFO_EDITOR.Get_ATM_Info";
        cmd.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_branch_code", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_atm_number", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_atm_type", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_page_size", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_page_num", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_output", OracleType.Cursor).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_total_pages", OracleType.Number).Direction = ParameterDirection.Output;
        // Branch and type are sent as Oracle NULL so that only the terminal number narrows the
        // search.
        cmd.Parameters["p_branch_code"].Value = OracleString.Null;
        // Trim removes surrounding spaces from the id taken from the query string, so " 123 " is
        // sent as "123".
        cmd.Parameters["p_atm_number"].Value = terminalID.Trim();
        cmd.Parameters["p_atm_type"].Value = OracleString.Null;
        cmd.Parameters["p_page_size"].Value = pageSize;
        cmd.Parameters["p_page_num"].Value = pageNumber;
        cmd.Parameters["p_lang"].Value = "EN";
        // The caller's user id comes from the session; ToString throws if "uid" is not set, so the
        // user must already have a session with that key.
        cmd.Parameters["p_current_uid"].Value = Session["uid"].ToString();
        OracleDataAdapter da = new OracleDataAdapter(cmd);
        DataSet ds = new DataSet();
        da.Fill(ds);

        // Output parameters are read only after Fill has run the command; the page count is parsed
        // here but nothing further uses it in this method.
        int totalPages = int.Parse(cmd.Parameters["p_total_pages"].Value.ToString());
        connection.Close();


        // With zero rows or more than one, nothing is copied and the form keeps the unselected
        // lookup lists from Page_Load.
        if (ds.Tables[0].Rows.Count == 1)
        {
            DropDownList1.SelectedValue = ds.Tables[0].Rows[0]["branch_code"].ToString();
            txtTerminalID.Text = ds.Tables[0].Rows[0]["term_id"].ToString();
            // The terminal id box is locked once it shows an existing ATM, so the key of the
            // record on screen cannot be typed over.
            txtTerminalID.Enabled = false;
            DropDownList3.SelectedValue = ds.Tables[0].Rows[0]["type_code"].ToString();
            ddlATMGroup.SelectedValue = ds.Tables[0].Rows[0]["atm_group"].ToString();
            String overageActNumber = ds.Tables[0].Rows[0]["overage_acct_number"].ToString();
            String shortageActNumber = ds.Tables[0].Rows[0]["shortage_acct_number"].ToString();
            String cashActNumber = ds.Tables[0].Rows[0]["cash_acct_number"].ToString();
            String overageDepActNumber = ds.Tables[0].Rows[0]["overage_dep_acct_number"].ToString();
            String shortageDepActNumber = ds.Tables[0].Rows[0]["shortage_dep_acct_number"].ToString();
            String cashDepActNumber = ds.Tables[0].Rows[0]["cash_dep_acct_number"].ToString();
            // attachedFileID holds the modified_by column and analysisCode holds modify_date; they
            // end up in lblUser and lblDate.
            String attachedFileID = ds.Tables[0].Rows[0]["modified_by"].ToString();
            String analysisCode = ds.Tables[0].Rows[0]["modify_date"].ToString();

            // Each field that equals the literal "&nbsp;" is shown as an empty box or label; any
            // other value, including an empty string, is copied as is.
            if (!overageActNumber.Equals("&nbsp;"))
            {
                TextBox1.Text = overageActNumber;
            }
            else
            { 
                TextBox1.Text = "";
            }
            if (!shortageActNumber.Equals("&nbsp;"))
            {
                TextBox2.Text = shortageActNumber;
            }
            else 
            { 
                TextBox2.Text = "";
            }
            if (!cashActNumber.Equals("&nbsp;"))
            {
                TextBox3.Text = cashActNumber;
            }
            else
            {
                TextBox3.Text = "";
            }
            if (!overageDepActNumber.Equals("&nbsp;"))
            {
                TextBox4.Text = overageDepActNumber;
            }
            else
            {
                TextBox4.Text = "";
            }
            if (!shortageDepActNumber.Equals("&nbsp;"))
            {
                TextBox5.Text = shortageDepActNumber;
            }
            else
            {
                TextBox5.Text = "";
            }
            if (!cashDepActNumber.Equals("&nbsp;"))
            {
                TextBox6.Text = cashDepActNumber;
            }
            else 
            { 
                TextBox6.Text = "";
            }
            if (!attachedFileID.Equals("&nbsp;"))
            {
                lblUser.Text = attachedFileID;
            }
            else
            {
                lblUser.Text = "";
            }
            if (!analysisCode.Equals("&nbsp;"))
            {
                lblDate.Text = analysisCode;
            }
            else 
            {
                lblDate.Text = "";
            }
        }
    }



}
