/*
 * Serves a reconciliation summary search page over Oracle stored procedures. Page_Load fills the
 * channel list and then the event list that depends on it, and those lists plus the event-type
 * list and the date picker supply the filters that Button1_Click and ddlPages_SelectedIndexChanged
 * pass to loadResult, which binds one page of summary rows to the grid. A grid row command maps
 * the row's channel and event names back to their codes through the drop-down lists, then fills
 * one of two detail panels from a per-file procedure. The detail loaders and the row command store
 * the channel, event and settlement date in ViewState, and the link and image handlers read them
 * to open ReconResult.aspx in a new browser window.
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
using System.Web.Configuration;
using System.Data.SqlClient;

public partial class Business_RECONS : System.Web.UI.Page
{
    /// <summary>
    /// Fills the filter lists only on the first request; on postbacks the lists keep their items
    /// and selections from view state.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        // loadChannels must run before loadEvents, because loadEvents reads
        // ddlChannels.SelectedIndex to decide whether to query at all.
        if (!IsPostBack)
        {
            loadChannels();
            loadEvents();
        }
    }

    /// <summary>
    /// Binds the channel list from the ref cursor returned by LOOKUP_GETTER.Get_Recon_Job_Channels,
    /// then puts a placeholder item at index 0.
    /// </summary>
    private void loadChannels()
    {
        String conn = Helper.dbConnection();
        OracleConnection con = new OracleConnection(conn);
        con.Open();

        OracleCommand cmd = new OracleCommand();

        cmd.Connection = con;
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "LOOKUP_GETTER.Get_Recon_Job_Channels";

        // A cursor output parameter is how the procedure returns its rows; OracleDataAdapter.Fill
        // runs the procedure and reads that cursor into a table of the DataSet.
        cmd.Parameters.Add("p_recon_channels", OracleType.Cursor).Direction = ParameterDirection.Output;

        OracleDataAdapter da = new OracleDataAdapter(cmd);
        DataSet ds = new DataSet();
        da.Fill(ds);

        ddlChannels.DataSource = ds;
        ddlChannels.DataBind();
        // Index 0 is the placeholder, so every handler that checks SelectedIndex > 0 treats index
        // 0 as "no channel chosen".
        ddlChannels.Items.Insert(0, "------ Channels ------");
        con.Close();

    }



    /// <summary>
    /// Rebuilds the event list for the selected channel. With no channel chosen it queries nothing
    /// and leaves only the placeholder, so the list is never empty.
    /// </summary>
    private void loadEvents()
    {
        ddlEvents.Items.Clear();

        // The channel's SelectedValue is its code, and it goes to the numeric p_rc_code parameter
        // of Get_Recon_Channel_Events.
        if (ddlChannels.SelectedIndex > 0)
        {


            String conn = Helper.dbConnection();
            OracleConnection con = new OracleConnection(conn);
            con.Open();

            OracleCommand cmd = new OracleCommand();

            cmd.Connection = con;
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.CommandText = "LOOKUP_GETTER.Get_Recon_Channel_Events";

            cmd.Parameters.Add("p_rc_code", OracleType.Number).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("p_recon_events", OracleType.Cursor).Direction = ParameterDirection.Output;
            cmd.Parameters["p_rc_code"].Value = ddlChannels.SelectedValue;

            OracleDataAdapter da = new OracleDataAdapter(cmd);
            DataSet ds = new DataSet();
            da.Fill(ds);

            ddlEvents.DataSource = ds;
            ddlEvents.DataBind();
            con.Close();

         
        }

        // The placeholder is inserted after binding, whether or not a query ran, so index 0 always
        // means "no event chosen".
        ddlEvents.Items.Insert(0, "------ Events ------");
    }
    /// <summary>
    /// Runs RECON_SUMMARY_INQUIRER.Search_Recon_Summary for one page and binds the rows to
    /// GridView1. Empty channel, event or event-type strings are sent as typed Oracle nulls instead
    /// of empty values. The page list is rebuilt only when page 1 is requested.
    /// </summary>
    private void loadResult(string channelID, string eventID, string eventType, string date, int pageSize, int pageNumber)
    {
        String conn = Helper.dbConnection();
        OracleConnection con = new OracleConnection(conn);
        con.Open();


        OracleCommand cmd = new OracleCommand();

        cmd.Connection = con;
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "RECON_SUMMARY_INQUIRER.Search_Recon_Summary";

        cmd.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_channel", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_re_code", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_re_type", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_settle_date", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_page_size", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_page_num", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;

        cmd.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_output", OracleType.Cursor).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_total_pages", OracleType.Number).Direction = ParameterDirection.Output;

        cmd.Parameters["p_re_code"].IsNullable = true;


        // The callers pass "" when a list is on its placeholder, so an empty string here stands
        // for "no filter value chosen".
        if (channelID.Length != 0)
        {
            cmd.Parameters["p_channel"].Value = channelID;
        }
        else
        {
            cmd.Parameters["p_channel"].Value = OracleNumber.Null;
        }

        if (eventID.Length != 0)
        {
            cmd.Parameters["p_re_code"].Value = eventID;
        }
        else
        {
            cmd.Parameters["p_re_code"].Value = OracleNumber.Null;
        }


        if (eventType.Length != 0)
        {
            cmd.Parameters["p_re_type"].Value = eventType;
        }
        else
        {
            cmd.Parameters["p_re_type"].Value = OracleString.Null;
        }

        // The date string from DatePicker1 is passed as it is, and page size and number go through
        // unchanged.
        cmd.Parameters["p_settle_date"].Value = date;
        cmd.Parameters["p_page_size"].Value = pageSize;
        cmd.Parameters["p_page_num"].Value = pageNumber;
        // Session["uid"] must be set before this runs, because ToString is called on it directly.
        cmd.Parameters["p_current_uid"].Value = Session["uid"].ToString();
        cmd.Parameters["p_lang"].Value = "EN";


        OracleDataAdapter da = new OracleDataAdapter(cmd);
        DataSet ds = new DataSet();
        da.Fill(ds);
        // Output parameters are filled only after the procedure has run, so the total page count
        // is read after Fill. A null or non-numeric value makes int.Parse throw.
        int pageCount = int.Parse(cmd.Parameters["p_total_pages"].Value.ToString());
        con.Close();

        GridView1.DataSource = ds;
        GridView1.DataBind();

        // Paging to page 2 or later keeps the existing page list, and with it the user's current
        // selection. A new search always starts at page 1, so the list matches the new result: a
        // total of 3 gives items "1", "2" and "3", and a total of 0 leaves the list empty.
        if (pageNumber == 1)
        {
            //to refresh the page numbers drop down list
            ddlPages.Items.Clear();
            for (int i = 1; i <= pageCount; i++)
            {
                ddlPages.Items.Add(i.ToString());
            }
        }
    }


    /// <summary>
    /// Fills the labels and links in pnl_finacleDetails from GET_FINACLE_FILE_DETAILS for one file
    /// and event. All figures come back as output parameters, and the labels change only when
    /// p_res_code is 0.
    /// </summary>
    private void loadFinacleFileDetails(string fileNumber, int eventId)
    {
        int resultCode;
        String conn = Helper.dbConnection();
        OracleConnection con = new OracleConnection(conn);
        con.Open();


        OracleCommand cmd = new OracleCommand();

        cmd.Connection = con;
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "recon_summary_inquirer.GET_FINACLE_FILE_DETAILS";

        cmd.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_file_id", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_event_id", OracleType.Number).Direction = ParameterDirection.Input;

        cmd.Parameters.Add("p_FILE_NO", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_RECON_TYPE", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_rc_code", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_CHANNEL", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_re_code", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_EVENT", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_NUMBER_OF_MATCH", OracleType.VarChar, 250).Direction = ParameterDirection.Output;

        cmd.Parameters.Add("p_NON_MATCH_RECON", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_NON_MATCH_TRANSACTION", OracleType.VarChar, 250).Direction = ParameterDirection.Output;

        cmd.Parameters.Add("p_MATCHED_AMOUNT", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_NON_MATCHED_RECON_AMOUNT", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_NON_MATCH_TRAN_AMOUNT", OracleType.VarChar, 250).Direction = ParameterDirection.Output;

        cmd.Parameters.Add("p_DUPLICATE_NUMBER", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_DUPLICATE_AMOUNT", OracleType.VarChar, 250).Direction = ParameterDirection.Output;

        cmd.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;


        cmd.Parameters["p_current_uid"].Value = Session["uid"].ToString();
        cmd.Parameters["p_lang"].Value = "EN";
        cmd.Parameters["p_file_id"].Value = fileNumber;
        cmd.Parameters["p_event_id"].Value = eventId;
        

        OracleDataAdapter da = new OracleDataAdapter(cmd);
        DataSet ds = new DataSet();
        da.Fill(ds);
        
        con.Close();

        // p_res_code is read after the connection is closed, because the output values stay on the
        // parameter objects. With a non-zero code every label keeps its earlier text.
        resultCode = Int32.Parse(cmd.Parameters["p_res_code"].Value.ToString());
        if (resultCode == 0)
        {
            
            lbl_fileNumber_finacle.Text = cmd.Parameters["p_file_id"].Value.ToString();
            lbl_reconType_finacle.Text = cmd.Parameters["p_RECON_TYPE"].Value.ToString();
            // The channel and event codes returned here, not the display names, are kept in
            // ViewState for the ReconResult.aspx links opened by the click handlers.
            ViewState["channel"] = cmd.Parameters["p_rc_code"].Value.ToString();
            lbl_channel_finacle.Text = cmd.Parameters["p_CHANNEL"].Value.ToString();
            ViewState["event"] = cmd.Parameters["p_re_code"].Value.ToString();
            lbl_event_finacle.Text = cmd.Parameters["p_EVENT"].Value.ToString();
            lbl_matchCount_finacle.Text = cmd.Parameters["p_NUMBER_OF_MATCH"].Value.ToString();

            lbl_matchAmount_finacle.Text = cmd.Parameters["p_MATCHED_AMOUNT"].Value.ToString();

            // These two counts are link controls, and their click handlers parse this text as an
            // integer before opening the result window.
            link_nonMatchReconCount_finacle.Text = cmd.Parameters["p_NON_MATCH_RECON"].Value.ToString();
            lbl_nonMatchReconAmount_finacle.Text = cmd.Parameters["p_NON_MATCHED_RECON_AMOUNT"].Value.ToString();

        
            lnk_nonMatchTrxnCount_finacle.Text = cmd.Parameters["p_NON_MATCH_TRANSACTION"].Value.ToString();
            lbl_nonMatchTrxnAmount_finacle.Text = cmd.Parameters["p_NON_MATCH_TRAN_AMOUNT"].Value.ToString();

            lbl_duplicateNumber_finacle.Text = cmd.Parameters["p_DUPLICATE_NUMBER"].Value.ToString();
            lbl_duplicateAmount_finacle.Text = cmd.Parameters["p_DUPLICATE_AMOUNT"].Value.ToString();
        
        }

    
    
    }
    /// <summary>
    /// Works like loadFinacleFileDetails but calls GET_GENERAL_FILES_DETAILS and fills
    /// pnl_generalDetails. On top of the shared totals it also reads credit (_CR) and debit (_DR)
    /// breakdowns of the non-matched and duplicate figures.
    /// </summary>
    private void loadGeneralsFilesDetails(string fileNumber, int eventId)
    {
        int resultCode;
        String conn = Helper.dbConnection();
        OracleConnection con = new OracleConnection(conn);
        con.Open();


        OracleCommand cmd = new OracleCommand();

        cmd.Connection = con;
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "recon_summary_inquirer.GET_GENERAL_FILES_DETAILS";

        cmd.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_file_id", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_event_id", OracleType.Number).Direction = ParameterDirection.Input;

        cmd.Parameters.Add("p_FILE_NO", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_RECON_TYPE", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_rc_code", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_CHANNEL", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_re_code", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_EVENT", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_NUMBER_OF_MATCH", OracleType.VarChar, 250).Direction = ParameterDirection.Output;

        cmd.Parameters.Add("p_NON_MATCH_RECON", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_NON_MATCH_TRANSACTION", OracleType.VarChar, 250).Direction = ParameterDirection.Output;

        cmd.Parameters.Add("p_MATCHED_AMOUNT", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_NON_MATCHED_RECON_AMOUNT", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_NON_MATCH_TRAN_AMOUNT", OracleType.VarChar, 250).Direction = ParameterDirection.Output;

        cmd.Parameters.Add("p_DUPLICATE_NUMBER", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_DUPLICATE_AMOUNT", OracleType.VarChar, 250).Direction = ParameterDirection.Output;

        // The _CR and _DR outputs are split counts and amounts, and each one is shown only in its
        // own label.
        cmd.Parameters.Add("p_NON_MATCH_RECON_CR", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_NON_MATCH_TRANSACTION_CR", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_DUPLICATE_NUMBER_CR", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_NON_MATCHED_RECON_AMOUNT_CR", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_NON_MATCH_TRAN_AMOUNT_CR", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_DUPLICATE_AMOUNT_CR", OracleType.VarChar, 250).Direction = ParameterDirection.Output;

		cmd.Parameters.Add("p_NON_MATCH_RECON_DR", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_NON_MATCH_TRANSACTION_DR", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_DUPLICATE_NUMBER_DR", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_NON_MATCHED_RECON_AMOUNT_DR", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_NON_MATCH_TRAN_AMOUNT_DR", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_DUPLICATE_AMOUNT_DR", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        
        
        cmd.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;


        cmd.Parameters["p_current_uid"].Value = Session["uid"].ToString();
        cmd.Parameters["p_lang"].Value = "EN";
        cmd.Parameters["p_file_id"].Value = fileNumber;
        cmd.Parameters["p_event_id"].Value = eventId;


        OracleDataAdapter da = new OracleDataAdapter(cmd);
        DataSet ds = new DataSet();
        da.Fill(ds);
        
        con.Close();

        // Labels, ViewState codes and underline styles are updated only for a result code of 0.
        // Any other code leaves the panel showing what it held before.
        resultCode = Int32.Parse(cmd.Parameters["p_res_code"].Value.ToString());
        if (resultCode == 0)
        {
            lbl_fileNumber.Text = cmd.Parameters["p_file_id"].Value.ToString();
            lbl_reconType.Text = cmd.Parameters["p_RECON_TYPE"].Value.ToString();
            ViewState["channel"] = cmd.Parameters["p_rc_code"].Value.ToString();
            lbl_channel.Text = cmd.Parameters["p_CHANNEL"].Value.ToString();
            ViewState["event"] = cmd.Parameters["p_re_code"].Value.ToString();
            lbl_event.Text = cmd.Parameters["p_EVENT"].Value.ToString();
            lbl_matchCount.Text = cmd.Parameters["p_NUMBER_OF_MATCH"].Value.ToString();
            lbl_matchAmount.Text = cmd.Parameters["p_MATCHED_AMOUNT"].Value.ToString();


            link_nonMatchReconCount.Text = cmd.Parameters["p_NON_MATCH_RECON"].Value.ToString();
			// A count above zero is underlined so it looks clickable;
			// link_nonMatchReconCount_Click opens a window only for counts above zero as well.
			// This Int32.Parse is not guarded, so an empty or non-numeric count throws.
			if (Int32.Parse(cmd.Parameters["p_NON_MATCH_RECON"].Value.ToString()) > 0)
            {
                link_nonMatchReconCount.Font.Underline = true;
            }
            else
            {
                link_nonMatchReconCount.Font.Underline = false;
            }


            lbl_nonMatchReconAmount.Text = cmd.Parameters["p_NON_MATCHED_RECON_AMOUNT"].Value.ToString();
            
            lnk_nonMatchTrxnCount.Text = cmd.Parameters["p_NON_MATCH_TRANSACTION"].Value.ToString();
            // An empty transaction count skips the parse and leaves the underline as it was; for
            // example "" skips, "0" removes the underline and "5" adds it.
            if(lnk_nonMatchTrxnCount.Text != "")
            {
                if (Int32.Parse(cmd.Parameters["p_NON_MATCH_TRANSACTION"].Value.ToString()) > 0)
                {
                    lnk_nonMatchTrxnCount.Font.Underline = true;
                }
                else
                {
                    lnk_nonMatchTrxnCount.Font.Underline = false;
                }
            }
            




            
            lbl_nonMatchTrxnAmount.Text = cmd.Parameters["p_NON_MATCH_TRAN_AMOUNT"].Value.ToString();

            lbl_duplicateNumber.Text = cmd.Parameters["p_DUPLICATE_NUMBER"].Value.ToString();
            lbl_duplicateAmount.Text = cmd.Parameters["p_DUPLICATE_AMOUNT"].Value.ToString();

            lbl_nonMatchReconCountCr.Text = cmd.Parameters["p_NON_MATCH_RECON_CR"].Value.ToString();
            lbl_nonMatchReconAmountCr.Text = cmd.Parameters["p_NON_MATCHED_RECON_AMOUNT_CR"].Value.ToString();

            lbl_nonMatchReconCountDr.Text = cmd.Parameters["p_NON_MATCH_RECON_DR"].Value.ToString();
            lbl_nonMatchReconAmountDr.Text = cmd.Parameters["p_NON_MATCHED_RECON_AMOUNT_DR"].Value.ToString();

            lbl_nonMatchTrxnCountCr.Text = cmd.Parameters["p_NON_MATCH_TRANSACTION_CR"].Value.ToString();
            lbl_nonMatchTrxnAmountCr.Text = cmd.Parameters["p_NON_MATCH_TRAN_AMOUNT_CR"].Value.ToString();

            lbl_nonMatchTrxnCountDr.Text = cmd.Parameters["p_NON_MATCH_TRANSACTION_DR"].Value.ToString();
            lbl_nonMatchTrxnAmountDr.Text = cmd.Parameters["p_NON_MATCH_TRAN_AMOUNT_DR"].Value.ToString();

            lbl_duplicateNumberCr.Text = cmd.Parameters["p_DUPLICATE_NUMBER_CR"].Value.ToString();
            lbl_duplicateAmounCr.Text= cmd.Parameters["p_DUPLICATE_AMOUNT_CR"].Value.ToString();
            lbl_duplicateNumberDr.Text = cmd.Parameters["p_DUPLICATE_NUMBER_DR"].Value.ToString();
            lbl_duplicateAmounDr.Text = cmd.Parameters["p_DUPLICATE_AMOUNT_DR"].Value.ToString();
        }



    }



    /// <summary>
    /// Starts a new search: hides both detail panels, turns each list on its placeholder into an
    /// empty filter, and loads page 1 with the page size from Helper.gridSize.
    /// </summary>
    protected void Button1_Click(object sender, EventArgs e)
    {
        string channelID = "";
        string eventID = "";
        string eventType = "";

        pnl_finacleDetails.Visible = false;
        pnl_generalDetails.Visible = false;
        
        // An index of 0 is the placeholder item, so channelID stays "" and loadResult sends a null
        // channel.
        if (ddlChannels.SelectedIndex > 0)
        {
            channelID = ddlChannels.SelectedValue;
        }

        if (ddlEvents.SelectedIndex > 0)
        {
            eventID = ddlEvents.SelectedValue;
        }


        if (ddlEventTypes.SelectedIndex > 0)
        {
            eventType = ddlEventTypes.SelectedValue;
        }

        pnlResult.Visible = true;
        // Column 0 is visible while the grid is bound and is hidden again before the page renders.
        // GridView1_RowCommand uses the same show-then-hide step around its cell reads.
        GridView1.Columns[0].Visible = true;
		
        // Page number 1 makes loadResult rebuild ddlPages for this result set.
        loadResult(channelID, eventID, eventType, DatePicker1.date, Helper.gridSize(), 1);
		
		GridView1.Columns[0].Visible = false;

    }
    /// <summary>
    /// Reloads the grid for the page chosen in ddlPages, using the filters as they are now selected
    /// in the lists rather than those of the original search.
    /// </summary>
    protected void ddlPages_SelectedIndexChanged(object sender, EventArgs e)
    {
        string channelID = "";
        string eventID = "";
        string eventType = "";

        pnl_generalDetails.Visible = false;
        pnl_finacleDetails.Visible = false;


        if (ddlChannels.SelectedIndex > 0)
        {
            channelID = ddlChannels.SelectedValue;
        }

        if (ddlEvents.SelectedIndex > 0)
        {
            eventID = ddlEvents.SelectedValue;
        }


        if (ddlEventTypes.SelectedIndex > 0)
        {
            eventType = ddlEventTypes.SelectedValue;
        }

        // The page list holds plain numbers, so SelectedValue parses directly. Choosing page 1
        // also rebuilds the page list, and the rebuilt list selects page 1 again.
        loadResult(channelID, eventID, eventType, DatePicker1.date, Helper.gridSize(), int.Parse(ddlPages.SelectedValue));

    }
    /// <summary>
    /// A new channel makes the grid and both detail panels out of date, so they are hidden and the
    /// event list is rebuilt for the new channel, which also resets the event choice.
    /// </summary>
    protected void ddlChannels_SelectedIndexChanged(object sender, EventArgs e)
    {
        pnlResult.Visible = false;
        pnl_finacleDetails.Visible = false;
        pnl_generalDetails.Visible = false;


        loadEvents();
    }
    /// <summary>
    /// Turns a grid row back into the channel and event codes that the detail procedures need. It
    /// does this by looking up the row's channel name (cell 4) and event name (cell 5) by text in
    /// the filter lists. Only the "v" command then shows a detail panel.
    /// </summary>
    protected void GridView1_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        string cmdName = e.CommandName.ToString();

        // The command argument is taken as the row's index within the grid page, and it is used to
        // index both Rows and DataKeys.
        int RowInd = int.Parse(e.CommandArgument.ToString());

        // The channel code comes from the channel list, not from the grid. A cell text that
        // matches no list item gives a null item, and the next line then throws.
        ListItem channelItem = ddlChannels.Items.FindByText(GridView1.Rows[RowInd].Cells[4].Text.ToString());
        int channelID =  int.Parse(channelItem.Value.ToString());

       
        // The file number comes from the grid's data key for this row, not from a visible cell.
        string fileNumber = GridView1.DataKeys[RowInd].Value.ToString();

        GridView1.Columns[0].Visible = true;
        // With a channel selected, the event list already holds that channel's events, so the
        // event name can be found in it directly.
        ListItem eventItem = ddlEvents.Items.FindByText(GridView1.Rows[RowInd].Cells[5].Text.ToString());
        // With no channel selected, the event list holds only the placeholder. The row's channel
        // is selected for a moment and its events are loaded so the event name can be found. The
        // placeholder and an events list with only the placeholder are then restored, so the
        // user's filters look unchanged.
        if (ddlChannels.SelectedIndex == 0)
        {
            ddlChannels.SelectedIndex = ddlChannels.Items.IndexOf(channelItem);
            loadEvents();
            eventItem = ddlEvents.Items.FindByText(GridView1.Rows[RowInd].Cells[5].Text.ToString());
            ddlChannels.SelectedIndex = 0;
            loadEvents();
        }
        // As with the channel, an event name that is not in the list leaves eventItem null and
        // this parse throws.
        int eventId =  int.Parse(eventItem.Value.ToString());

        GridView1.Columns[0].Visible = false;

        if (cmdName.Equals("v"))
        {
            int index = Int32.Parse(e.CommandArgument.ToString());
            GridViewRow row = GridView1.Rows[index];
            
            
            // The settlement date in cell 1 is stored for the ReconResult.aspx links, beside the
            // channel and event that the detail loaders store.
            ViewState["SettlDate"] = row.Cells[1].Text;


            // Channel code 6 is shown in pnl_finacleDetails and every other channel in
            // pnl_generalDetails. Only the chosen panel is made visible before it is filled.
            if (channelID == 6)
            {
                pnl_finacleDetails.Visible = true;

                loadFinacleFileDetails(fileNumber, eventId);
            }
            else
            {
                pnl_generalDetails.Visible = true;

                loadGeneralsFilesDetails(fileNumber, eventId);
            }
        }
    }

    /// <summary>
    /// Hides the grid and both panels when the event changes, and sets the tooltips on the two
    /// links in pnl_finacleDetails.
    /// </summary>
    protected void ddlEvents_SelectedIndexChanged(object sender, EventArgs e)
    {
        pnlResult.Visible = false;
        pnl_finacleDetails.Visible = false;
        pnl_generalDetails.Visible = false;
        // The codes are compared as strings. Channel "6" with event "44" gets the first pair of
        // tooltips, and any channel other than "6" gets the second pair. Channel "6" with any
        // other event keeps whatever tooltips the links already had.
        if(ddlChannels.SelectedValue == "6")
        {
            if(ddlEvents.SelectedValue == "44")
            {
                link_nonMatchReconCount_finacle.ToolTip = "Exist in A12 Not in Switch C6E 002";
                lnk_nonMatchTrxnCount_finacle.ToolTip = "Exist in Switch C6E 002 Not in A12";
            }
        }
        else
        {
            link_nonMatchReconCount_finacle.ToolTip = "Exist in Master Not in Switch";
            lnk_nonMatchTrxnCount_finacle.ToolTip = "Exist in Switch Not in Master";
        }
    }
   
    protected void ddlEventTypes_SelectedIndexChanged(object sender, EventArgs e)
    {

    }
    /// <summary>
    /// Opens ReconResult.aspx with Type=1 in a window named Redirect. Channel, event and date come
    /// from ViewState, so they hold the last values stored by a row command and detail load, or are
    /// empty if none has run.
    /// </summary>
    protected void imgRecon_Click(object sender, ImageClickEventArgs e)
    {
        // eventType is the selected index of ddlEventTypes, not its value, so the placeholder
        // sends 0.
        ScriptManager.RegisterClientScriptBlock(Page, typeof(string), "new window",
        "window.open('ReconResult.aspx?channel=" + ViewState["channel"] + "&event=" + ViewState["event"] + "&filedate=" + ViewState["SettlDate"] + "&Type=1&eventType=" + ddlEventTypes.SelectedIndex + " ','Redirect')", true);
    }
    /// <summary>
    /// Same as imgRecon_Click except that it passes Type=2.
    /// </summary>
    protected void imgTran_Click(object sender, ImageClickEventArgs e)
    {
        ScriptManager.RegisterClientScriptBlock(Page, typeof(string), "new window",
        "window.open('ReconResult.aspx?channel=" + ViewState["channel"] + "&event=" + ViewState["event"] + "&filedate=" + ViewState["SettlDate"] + "&Type=2&eventType=" + ddlEventTypes.SelectedIndex + "  ','Redirect')", true);
    }
    /// <summary>
    /// Opens the Type=1 result in a sized pop-up window only when the count shown on the link is
    /// above zero. The text must be a valid integer, because Int32.Parse throws on "" or on
    /// non-numeric text.
    /// </summary>
    protected void link_nonMatchReconCount_Click(object sender, EventArgs e)
    {
        if (Int32.Parse(link_nonMatchReconCount.Text) > 0)
        {
            ScriptManager.RegisterClientScriptBlock(Page, typeof(string), "new window",
            "window.open('ReconResult.aspx?channel=" + ViewState["channel"] + "&event=" + ViewState["event"] + "&filedate=" + ViewState["SettlDate"] + "&Type=1&eventType=" + ddlEventTypes.SelectedIndex + " ','popWindow','toolbar=0,scrollbars=1,location=0,statusbar=1,menubar=0,resizable=0,width=810,height=1000,left=300,top=75')", true);
        }

    }
    /// <summary>
    /// Same as link_nonMatchReconCount_Click but sends Type=2 and opens a wider window, based on
    /// the transaction count link.
    /// </summary>
    protected void lnk_nonMatchTrxnCount_Click(object sender, EventArgs e)
    {

        if (Int32.Parse(lnk_nonMatchTrxnCount.Text) > 0)
        {
            ScriptManager.RegisterClientScriptBlock(Page, typeof(string), "new window",
            "window.open('ReconResult.aspx?channel=" + ViewState["channel"] + "&event=" + ViewState["event"] + "&filedate=" + ViewState["SettlDate"] + "&Type=2&eventType=" + ddlEventTypes.SelectedIndex + "  ','popWindow','toolbar=0,scrollbars=1,location=0,statusbar=1,menubar=0,resizable=0,width=1000,height=1000,left=350,top=75')", true);
        }

    }
    /// <summary>
    /// Same as link_nonMatchReconCount_Click but reads the count from
    /// link_nonMatchReconCount_finacle. ViewState holds the codes stored by loadFinacleFileDetails.
    /// </summary>
    protected void link_nonMatchReconCount_finacle_Click(object sender, EventArgs e)
    {
        if (Int32.Parse(link_nonMatchReconCount_finacle.Text) > 0)
        {
            ScriptManager.RegisterClientScriptBlock(Page, typeof(string), "new window",
            "window.open('ReconResult.aspx?channel=" + ViewState["channel"] + "&event=" + ViewState["event"] + "&filedate=" + ViewState["SettlDate"] + "&Type=1&eventType=" + ddlEventTypes.SelectedIndex + " ','popWindow','toolbar=0,scrollbars=1,location=0,statusbar=1,menubar=0,resizable=0,width=810,height=1000,left=300,top=75')", true);
        }
    }
    /// <summary>
    /// Same as lnk_nonMatchTrxnCount_Click but reads the count from lnk_nonMatchTrxnCount_finacle,
    /// and opens the Type=2 result only for a count above zero.
    /// </summary>
    protected void lnk_nonMatchTrxnCount_finacle_Click(object sender, EventArgs e)
    {

        if (Int32.Parse(lnk_nonMatchTrxnCount_finacle.Text) > 0)
        {
            ScriptManager.RegisterClientScriptBlock(Page, typeof(string), "new window",
            "window.open('ReconResult.aspx?channel=" + ViewState["channel"] + "&event=" + ViewState["event"] + "&filedate=" + ViewState["SettlDate"] + "&Type=2&eventType=" + ddlEventTypes.SelectedIndex + "  ','popWindow','toolbar=0,scrollbars=1,location=0,statusbar=1,menubar=0,resizable=0,width=1000,height=1000,left=350,top=75')", true);
        }

    }

}
