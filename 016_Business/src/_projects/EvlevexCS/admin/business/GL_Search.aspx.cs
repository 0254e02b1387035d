/*
 * Lets the user pick a channel, an event and a settlement date, then runs a paged stored-procedure
 * search and binds the returned rows to GridView1. On the first request the channel list is filled
 * from the database and the event list is reset to its placeholder. Changing the channel hides the
 * results and reloads the events for that channel. The search button always asks for page 1, which
 * also rebuilds the ddlPages list from the procedure's total page count. Picking a page reruns the
 * same query for that page. Each database call opens its own Oracle connection.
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

public partial class Business_GLS : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // Runs only on the first request, because on postbacks the lists keep their items through
        // view state. loadChannels must run first, since loadEvents reads
        // ddlChannels.SelectedIndex, which here is still the placeholder, so only the events
        // placeholder is added.
        if (!IsPostBack) { loadChannels(); loadEvents(); }
    }
    private void loadChannels()
    {
            String connInfo = Helper.dbConnection();
            OracleConnection conn = new OracleConnection(connInfo);
            conn.Open();
            OracleCommand objCommand = new OracleCommand();
            objCommand.Connection = conn;
            objCommand.CommandType = CommandType.StoredProcedure;
            objCommand.CommandText = "LOOKUP_GETTER.Get_Recon_Channels";
            // The procedure returns its rows through this ref cursor output, and
            // OracleDataAdapter.Fill reads that cursor into the DataSet.
            objCommand.Parameters.Add("p_recon_channels", OracleType.Cursor).Direction = ParameterDirection.Output;
            OracleDataAdapter da = new OracleDataAdapter(objCommand);
            DataSet ds = new DataSet();
            da.Fill(ds);
            ddlChannels.DataSource = ds;
            ddlChannels.DataBind();
            // The placeholder is inserted after DataBind, so the binding does not remove it.
            // Elsewhere, SelectedIndex > 0 means a real channel is chosen.
            ddlChannels.Items.Insert(0, "------ Channels ------");
            conn.Close();
    }
    private void loadEvents()
    {
        // The list is cleared first so events from the previous channel do not stay behind. The
        // placeholder is re-added at the end whether or not a channel is selected.
        ddlEvents.Items.Clear();
        if (ddlChannels.SelectedIndex > 0)
        {
            String connInfo = Helper.dbConnection();
            OracleConnection conn = new OracleConnection(connInfo);
            conn.Open();
            OracleCommand objCommand = new OracleCommand();
            objCommand.Connection = conn;
            objCommand.CommandType = CommandType.StoredProcedure;
            objCommand.CommandText = "LOOKUP_GETTER.Get_Recon_Channel_Events";
            objCommand.Parameters.Add("p_rc_code", OracleType.Number).Direction = ParameterDirection.Input;
            objCommand.Parameters.Add("p_recon_events", OracleType.Cursor).Direction = ParameterDirection.Output;
            objCommand.Parameters["p_rc_code"].Value = ddlChannels.SelectedValue;
            OracleDataAdapter da = new OracleDataAdapter(objCommand);
            DataSet ds = new DataSet();
            da.Fill(ds);
            ddlEvents.DataSource = ds;
            ddlEvents.DataBind();
            conn.Close();
        }
        ddlEvents.Items.Insert(0, "------ Events ------");
        
    }
    private void loadResult(String channelID, String eventID, String date, Int32 pageSize, Int32 pageNumber)
    {
        String connInfo = Helper.dbConnection();
        OracleConnection conn = new OracleConnection(connInfo);
        conn.Open();
        OracleCommand objCommand = new OracleCommand();
        objCommand.Connection = conn;
        objCommand.CommandType = CommandType.StoredProcedure;
        // Which procedure runs depends on ddlChannels directly, not on the channelID argument:
        // value "3" selects the B24 variant, "6" selects the Bancs variant, and any other value
        // selects the general search.
        if (ddlChannels.SelectedValue == "3")
        { objCommand.CommandText = "GL_SUMMARY_INQUIRER.Search_GL_Summary_B24"; }
        else if (ddlChannels.SelectedValue == "6")
        {
            objCommand.CommandText = "GL_SUMMARY_INQUIRER.Search_GL_Summary_Bancs";
        }
        else
        {
            objCommand.CommandText = "GL_SUMMARY_INQUIRER.Search_GL_Summary";
        }
        objCommand.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        // The B24 variant is called without p_channel, so the condition here and the one below
        // must stay the same.
        if (ddlChannels.SelectedValue != "3")
        { objCommand.Parameters.Add("p_channel", OracleType.Number).Direction = ParameterDirection.Input; }
        objCommand.Parameters.Add("p_re_code", OracleType.Number).Direction = ParameterDirection.Input;
        objCommand.Parameters.Add("p_settle_date", OracleType.VarChar).Direction = ParameterDirection.Input;
        objCommand.Parameters.Add("p_page_size", OracleType.Number).Direction = ParameterDirection.Input;
        objCommand.Parameters.Add("p_page_num", OracleType.Number).Direction = ParameterDirection.Input;
        objCommand.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;
        objCommand.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        objCommand.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        objCommand.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        objCommand.Parameters.Add("p_output", OracleType.Cursor).Direction = ParameterDirection.Output;
        objCommand.Parameters.Add("p_total_pages", OracleType.Number).Direction = ParameterDirection.Output;
        objCommand.Parameters["p_re_code"].IsNullable = true;
        if (ddlChannels.SelectedValue != "3")
        {
            // An empty ID means no filter, and it is sent as a database null rather than as an
            // empty string.
            if (channelID.Length != 0)
            { objCommand.Parameters["p_channel"].Value = channelID; }
            else
            { objCommand.Parameters["p_channel"].Value = OracleNumber.Null; }
        }
        if (eventID.Length != 0)
        { objCommand.Parameters["p_re_code"].Value = eventID; }
        else
        { objCommand.Parameters["p_re_code"].Value = OracleNumber.Null; }
        objCommand.Parameters["p_settle_date"].Value = date;
        objCommand.Parameters["p_page_size"].Value = pageSize;
        objCommand.Parameters["p_page_num"].Value = pageNumber;
        objCommand.Parameters["p_lang"].Value = "EN";
        // Session["uid"] must already be set, because calling ToString on a missing entry throws.
        objCommand.Parameters["p_current_uid"].Value = Session["uid"].ToString();
        OracleDataAdapter da = new OracleDataAdapter(objCommand);
        DataSet ds = new DataSet();
        da.Fill(ds);
        // Output parameters can be read once Fill has executed the command. The page count is read
        // before the connection is closed.
        Int32 totalPages = Int32.Parse(objCommand.Parameters["p_total_pages"].Value.ToString());
        conn.Close();
        GridView1.DataSource = ds;
        GridView1.DataBind();
        // The page list is rebuilt only when page 1 is requested, that is, on a new search. When
        // the user picks a later page, the list and its selection stay as they are. For example, a
        // totalPages of 4 gives the items "1" to "4".
        if (pageNumber == 1)
        {
            ddlPages.Items.Clear();
            for (Int32 i = 1; i <= totalPages; i++) { ddlPages.Items.Add(i.ToString()); }
        }
    }
    protected void Button1_Click(object sender, EventArgs e)
    {
        String channelID  = "";
        String eventID = "";
        // Index 0 is the placeholder, so it leaves the ID empty and loadResult sends a null
        // filter.
        if (ddlChannels.SelectedIndex > 0) 
        { channelID = ddlChannels.SelectedValue; }
        if (ddlEvents.SelectedIndex > 0) 
        { eventID = ddlEvents.SelectedValue; }
        pnlResult.Visible = true;
        loadResult(channelID, eventID, DatePicker1.date, Helper.gridSize(), 1);
    }
    protected void ddlPages_SelectedIndexChanged(object sender, EventArgs e)
    {
        String channelID = "";
        String eventID = "";
        if (ddlChannels.SelectedIndex > 0)
        { channelID = ddlChannels.SelectedValue; }
        if (ddlEvents.SelectedIndex > 0)
        { eventID = ddlEvents.SelectedValue; }
        // Page items hold the strings "1" to n, so the selected value parses straight to the page
        // number.
        loadResult(channelID, eventID, DatePicker1.date, Helper.gridSize(), Int32.Parse(ddlPages.SelectedValue));
    }
    protected void ddlChannels_SelectedIndexChanged(object sender, EventArgs e)
    {
        // The visible results belong to the previous channel, so they are hidden until the next
        // search.
        pnlResult.Visible = false;
        loadEvents();
    }
}
