/*
 * Lists currency exchange rates from a stored-procedure cursor in GridView1 and lets the user edit
 * one rate at a time. Choosing the "u" command on a row copies that row's cells into the text
 * boxes, records the mode in ViewState, shows the edit panel and disables the grid panel. Save
 * calls updateXERate while the mode is "u" and shows the outcome in lblError. Both Save and Cancel
 * then clear the mode, hide the editor and re-enable the grid, and Save also reloads the rates.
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


public partial class sysparams : System.Web.UI.Page
{
    /// <summary>
    /// Page_Load runs before the postback's control events, so clearing lblError here leaves only a
    /// message set by this request's Save handler.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            pnlControls.Visible = false;
            getExchangeRates();
        }
        lblError.Text = "";
    }
    
    /// <summary>
    /// Fills a DataSet from the p_output ref cursor and binds it to GridView1. It runs on first
    /// load, after every Save attempt and on every page change, because the grid is always rebound
    /// from fresh data.
    /// </summary>
    private void getExchangeRates()
    {
        string connectionString = Helper.dbConnection();
        OracleConnection myConnection = new OracleConnection(connectionString);
        myConnection.Open();
        OracleCommand myCommand = new OracleCommand();
        myCommand.Connection = myConnection;
        myCommand.CommandType = CommandType.StoredProcedure;
        myCommand.CommandText = "VISA_SETTL_INFO_EDITOR.get_currency_exchange";
        myCommand.Parameters.Add("p_output", OracleType.Cursor).Direction = ParameterDirection.Output;
        OracleDataAdapter objAdapter = new OracleDataAdapter(myCommand);
        DataSet dtSet = new DataSet();
        objAdapter.Fill(dtSet);
        myConnection.Close();
        GridView1.DataSource = dtSet;
        GridView1.DataBind();
    }

    /// <summary>
    /// Sends the currency code and rate exactly as typed, as text, with the session user id and
    /// "EN". Returns true only when p_res_code reads "0". The procedure's p_res_msg is passed back
    /// through error in both cases, but the caller shows it only on failure.
    /// </summary>
    private bool updateXERate(ref string error)
    {
        string connectionString = Helper.dbConnection();
        OracleConnection myConnection = new OracleConnection(connectionString);
        myConnection.Open();
        OracleCommand myCommand = new OracleCommand();
        myCommand.Connection = myConnection;
        myCommand.CommandType = CommandType.StoredProcedure;
        myCommand.CommandText = "VISA_SETTL_INFO_EDITOR.Update_Currency_Exchange";
        // input parameters
        myCommand.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_Curr_Code", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_Curr_Xe", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;

        // return parameters
        myCommand.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        myCommand.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        myCommand.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;

        myCommand.Parameters["p_Curr_Code"].Value = txtCurrCode.Text;
        myCommand.Parameters["p_Curr_Xe"].Value = txtXERate.Text;

        myCommand.Parameters["p_lang"].Value = "EN";
        // This needs Session["uid"] to be set. If it is missing, ToString throws, and
        // btnSave_Click's catch shows its generic message instead.
        myCommand.Parameters["p_current_uid"].Value = Session["uid"].ToString();
        myCommand.ExecuteNonQuery();

        myConnection.Close();
        // ExecuteNonQuery has already filled the output parameters, so they can still be read
        // after the connection is closed.
        string result = myCommand.Parameters["p_res_code"].Value.ToString();
        error = myCommand.Parameters["p_res_msg"].Value.ToString();
        if (result.Equals("0")) return true;
        else return false;
    }

    /// <summary>
    /// CommandArgument is parsed as the clicked row's index within the page shown, and that index
    /// is used for both DataKeys and Rows. Cells 0, 1 and 2 hold code, name and rate. An empty cell
    /// renders as "&amp;nbsp;", which is stripped to "", and HtmlDecode undoes the cell's encoding,
    /// so "A&amp;amp;B" becomes "A&amp;B".
    /// </summary>
    protected void GridView1_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        if (e.CommandName.Equals("u"))
        {
            int rIndex = int.Parse(e.CommandArgument.ToString());
            string uid = GridView1.DataKeys[rIndex].Value.ToString();
            ViewState["mode"] = "u";
            pnlControls.Visible = true;
            // Disabling the grid stops another row from being picked mid-edit. Save or Cancel
            // re-enables it.
            pnlGrid.Enabled = false;
            ViewState["uid"] = uid;
            txtCurrCode.Text = HttpUtility.HtmlDecode(GridView1.Rows[rIndex].Cells[0].Text.Replace("&nbsp;", ""));
            txtCurrName.Text = HttpUtility.HtmlDecode(GridView1.Rows[rIndex].Cells[1].Text.Replace("&nbsp;", ""));
            txtXERate.Text = HttpUtility.HtmlDecode(GridView1.Rows[rIndex].Cells[2].Text.Replace("&nbsp;", ""));
        }
    }
    protected void btnCancel_Click(object sender, EventArgs e)
    {
        ViewState["mode"] = null;
        ViewState["uid"] = null;
        pnlControls.Visible = false;
        pnlGrid.Enabled = true;
        clearControls();

    }
    /// <summary>
    /// If ViewState["mode"] is null, ToString throws into the catch, so the generic message appears
    /// and the editor stays open. Any mode other than "u" skips the update but still refreshes and
    /// resets.
    /// </summary>
    protected void btnSave_Click(object sender, EventArgs e)
    {
        try
        {
            string mode = ViewState["mode"].ToString();
            string error = "";
            // check mode use update procedure
            if (mode.Equals("u"))
            {
                if (updateXERate(ref error))
                {
                    lblError.ForeColor = System.Drawing.Color.DarkGreen;
                    lblError.Text = "Exchange Rate Updated";
                }
                else
                {
                    lblError.Text = error;
                }
            }
            // The grid is reloaded whether the update succeeded or failed, so it shows the stored
            // values.
            getExchangeRates();
            ViewState["mode"] = null;
            ViewState["uid"] = null;
            pnlControls.Visible = false;
            pnlGrid.Enabled = true;
            clearControls();

        }
        catch (Exception)
        {
            lblError.Text = "Exchange Rate could not be saved";
        }
    }

    private void clearControls()
    {
        txtCurrCode.Text = "";
        txtCurrName.Text = "";
        txtXERate.Text = "";
    }
    protected void GridView1_RowCreated(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.Header
            || e.Row.RowType == DataControlRowType.DataRow)
        {
        }
    }
    private void setMessage(string message)
    {
        ClientScript.RegisterClientScriptBlock(typeof(Button), "hello", "alert('" + message + "');", true);
    }
    protected void GridView1_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        // Setting PageIndex alone shows nothing new, because the grid holds no data between
        // requests, so the rates are fetched again.
        GridView1.PageIndex = e.NewPageIndex;
        getExchangeRates();
    }
}
