/*
 * Runs an ASP.NET page that lists events in GridView1, shows the channels attached to a chosen
 * event in GridView2, and attaches or removes channels through Oracle stored procedures. The first
 * load fills the event grid and the channel dropdown. A "v" row command stores the chosen event
 * key in ViewState["eid"], and both the "d" row command and btnSave_Click read that key, so an
 * event must be selected first. Each database helper opens its own connection and binds
 * Session["uid"] as the current user. The edit helpers treat a p_res_code of "0" as success.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Data.OracleClient;

public partial class Business_GLS : System.Web.UI.Page
{

    protected void Page_Load(object sender, EventArgs e)
    {
        // The authentication call comes before the IsPostBack check, so it runs on every request,
        // postbacks included.
        SecurityAgent.AuthenticateArchive();
        // Data is bound only on the first request; later handlers rebind just the controls they
        // change.
        if (!IsPostBack)
        {

            loadEvents();

            pnlChannels.Visible = false;
            // This overload takes no argument and fills ddlChannels, not GridView2; the channels
            // grid stays hidden until an event is picked.
            loadChannels();
            pnlControls.Visible = false;
        }
    }

    /// <summary>
    /// Calls Get_Recon_Event and binds the rows from its p_output cursor to GridView1; the
    /// p_res_code, p_res_type and p_res_msg outputs are declared but never read here.
    /// </summary>
    private void loadEvents()
    {
        // Declare DB Specific Variables

        //Connection string to connect to the Database
        string connectionString = Helper.dbConnection();
        OracleConnection con = new OracleConnection(connectionString);


        con.Open();

        OracleCommand cmd = new OracleCommand();
        cmd.Connection = con;
        cmd.CommandType = CommandType.StoredProcedure;

        //Package and Stored Procedure Name
        cmd.CommandText = "RECON_EVENT_EDITOR.Get_Recon_Event";

        //Input parameters
        cmd.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_re_code", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;

        //Output parameters
        cmd.Parameters.Add("p_res_code", OracleType.Number).Direction = System.Data.ParameterDirection.Output;
        cmd.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = System.Data.ParameterDirection.Output;
        cmd.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = System.Data.ParameterDirection.Output;
        cmd.Parameters.Add("p_output", OracleType.Cursor).Direction = System.Data.ParameterDirection.Output;


        //Binding Input Parameter Values
        cmd.Parameters["p_lang"].Value = "EN";
        // If the session has no "uid" entry, ToString throws NullReferenceException before any
        // call is made. The string is bound to a Number-typed parameter.
        cmd.Parameters["p_current_uid"].Value = Session["uid"].ToString();
        // No event code is supplied; the parameter is sent as a database NULL.
        cmd.Parameters["p_re_code"].Value = OracleNumber.Null;

        OracleDataAdapter adapter = new OracleDataAdapter(cmd);
        DataSet data = new DataSet();
        // Fill runs the procedure, and the adapter reads its rows from the cursor output
        // parameter.
        adapter.Fill(data);

        GridView1.DataSource = data;
        GridView1.DataBind();

        con.Close();
    }

    /// <summary>
    /// The argument is bound to p_re_code; callers pass the event key held in ViewState["eid"].
    /// </summary>
    private void loadChannels(string Uid)
    {
        // Declare DB Specific Variables

        //Connection string to connect to the Database
        string connectionString = Helper.dbConnection();
        OracleConnection con = new OracleConnection(connectionString);


        con.Open();

        OracleCommand cmd = new OracleCommand();
        cmd.Connection = con;
        cmd.CommandType = CommandType.StoredProcedure;

        //Package and Stored Procedure Name
        cmd.CommandText = "RECON_EVENT_EDITOR.Get_Event_Channels";

        //Input parameters
        cmd.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_re_code", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;

        //Output parameters
        cmd.Parameters.Add("p_res_code", OracleType.Number).Direction = System.Data.ParameterDirection.Output;
        cmd.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = System.Data.ParameterDirection.Output;
        cmd.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = System.Data.ParameterDirection.Output;
        cmd.Parameters.Add("p_output", OracleType.Cursor).Direction = System.Data.ParameterDirection.Output;


        //Binding Input Parameter Values
        cmd.Parameters["p_lang"].Value = "EN";
        cmd.Parameters["p_current_uid"].Value = Session["uid"].ToString();
        cmd.Parameters["p_re_code"].Value = Uid;

        OracleDataAdapter adapter = new OracleDataAdapter(cmd);
        DataSet data = new DataSet();
        adapter.Fill(data);

        // Rebinding replaces whatever GridView2 showed for a previously selected event.
        GridView2.DataSource = data;
        GridView2.DataBind();

        con.Close();
    }

    /// <summary>
    /// LOOKUP_GETTER.Get_Recon_Channels declares only the cursor output, so unlike the other calls
    /// no user id or language is sent.
    /// </summary>
    private void loadChannels()
    {
        // Declare DB Specific Variables

        //Connection string to connect to the Database
        string connectionString = Helper.dbConnection();
        OracleConnection con = new OracleConnection(connectionString);


        con.Open();

        OracleCommand cmd = new OracleCommand();
        cmd.Connection = con;
        cmd.CommandType = CommandType.StoredProcedure;

        //Package and Stored Procedure Name
        cmd.CommandText = "LOOKUP_GETTER.Get_Recon_Channels";


        //Output cursor parameters
        cmd.Parameters.Add("p_recon_channels", OracleType.Cursor).Direction = System.Data.ParameterDirection.Output;


        OracleDataAdapter adapter = new OracleDataAdapter(cmd);
        DataSet data = new DataSet();
        adapter.Fill(data);

        ddlChannels.DataSource = data;
        ddlChannels.DataBind();

        // The placeholder is inserted after DataBind so binding does not clear it. Insert(int,
        // string) gives the item the same text and value, so if it stays selected, btnSave_Click
        // passes this text as the channel id.
        ddlChannels.Items.Insert(0, "------ Channels ------");
        
        con.Close();
    }
    protected void GridView1_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        if (e.CommandName.Equals("v"))
        {
            // CommandArgument is the row index within the current page. For example, clicking the
            // third visible row gives "2", and DataKeys[2] holds that row's event key.
            int r = int.Parse(e.CommandArgument.ToString());

            string EventID = GridView1.DataKeys[r].Value.ToString();
            // Later postbacks read the event from ViewState. If it was never set,
            // ViewState["eid"].ToString() in those handlers throws NullReferenceException.
            this.ViewState["eid"] = EventID;
            
            loadChannels(EventID);
           
            // The panel is shown only after the grid is bound, so it appears already filled.
            pnlChannels.Visible = true;
        }
    }
    /// <summary>
    /// Handles the "d" command, which detaches the clicked channel from the event stored in
    /// ViewState.
    /// </summary>
    protected void GridView2_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        if (e.CommandName.Equals("d"))
        {
            int r = int.Parse(e.CommandArgument.ToString());

            string channelId = GridView2.DataKeys[r].Value.ToString();
            string eventId = this.ViewState["eid"].ToString();
            // removeChannel always overwrites this with p_res_msg, on success as well as on
            // failure.
            string error = "";

            bool jobDone = removeChannel(eventId, channelId, ref error);

            if(jobDone)
            {
                // The failure branch below sets only the text, so the label keeps whatever colour
                // it already has.
                lblError.ForeColor = System.Drawing.Color.DarkGreen;
                lblError.Text = "Channel Removed";
            }
            else
            {
                lblError.Text = error;
            }

            // The channel list is reloaded whether or not the removal succeeded.
            loadChannels(eventId);
        }
    }

    protected void GridView1_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        // The grid has no stored data source, so the new page index must be set before loadEvents
        // rebinds it.
        GridView1.PageIndex = e.NewPageIndex;
        loadEvents();
    }
    protected void Button1_Click(object sender, EventArgs e)
    {
        // Disabling both grid panels while the add controls are open stops the selected event from
        // changing before Save.
        pnlControls.Visible = true;
        pnlChannels.Enabled = false;
        pnlGrid.Enabled = false;
    }
    protected void btnCancel_Click(object sender, EventArgs e)
    {
        // Reverses exactly the panel state that Button1_Click set.
        pnlControls.Visible = false;
        pnlChannels.Enabled = true;
        pnlGrid.Enabled = true;
    }
    protected void btnSave_Click(object sender, EventArgs e)
    {
        string eventId = this.ViewState["eid"].ToString();
        // This may be the placeholder item inserted in loadChannels(). The match reference passed
        // below is the selected value of ddlMatchRefNumber.
        string channelId = ddlChannels.SelectedValue;

        string error = "";

        bool jobDone = attachChannel(eventId, channelId,ddlMatchRefNumber.SelectedValue, ref error);

        if (jobDone)
        {
            lblError.ForeColor = System.Drawing.Color.DarkGreen;
            lblError.Text = "Channel Attached";
        }
        else
        {
            lblError.Text = error;
        }

        // The same panel reset as btnCancel_Click runs after every save attempt, successful or
        // not, and the channel grid is then reloaded.
        pnlControls.Visible = false;
        pnlChannels.Enabled = true;
        pnlGrid.Enabled = true;
        loadChannels(eventId);
    }

    /// <summary>
    /// Get the change id to be used by the maker checker when this changes are made
    /// </summary>
    private int loadChgID()
    {
        //GET CONNECTION STRING
        string connectionString = Helper.dbConnection();

        OracleConnection conn = new OracleConnection(connectionString);
        conn.Open();
        OracleCommand cm = new OracleCommand();
        cm.Connection = conn;
        cm.CommandType = System.Data.CommandType.StoredProcedure;
        // get_chg_id returns only a numeric output parameter and no row set, so ExecuteNonQuery is
        // enough.
        cm.CommandText = "maker_checker_editor.get_chg_id";
        cm.Parameters.Add("p_chg_id", OracleType.Number).Direction = System.Data.ParameterDirection.Output;


        cm.ExecuteNonQuery();
        conn.Close();
        // The output value stays on the parameter after the connection closes. A NULL result
        // converts to an empty string, and int.Parse then throws FormatException.
        int chgID = int.Parse(cm.Parameters["p_chg_id"].Value.ToString());


        conn.Close();
        return chgID;
    }

    /// <summary>
    /// Get the maximum change id to be used by the maker checker when recording the previous data used for the changes made
    /// </summary>
    private int loadMaxChgID(string atm_number)
    {
        // Any exception, whether from the connection, the call or int.Parse, is caught and returns
        // 0, so callers cannot tell a failure from a real result of 0.
        try
        {
            //GET CONNECTION STRING
            string connectionString = Helper.dbConnection();

            OracleConnection conn = new OracleConnection(connectionString);
            conn.Open();
            OracleCommand cm = new OracleCommand();
            cm.Connection = conn;
            cm.CommandType = System.Data.CommandType.StoredProcedure;
            cm.CommandText = "maker_checker_editor.get_max_chg_id";
            cm.Parameters.Add("p_changed_rec_id", OracleType.VarChar).Direction = System.Data.ParameterDirection.Input;
            cm.Parameters.Add("p_chg_id", OracleType.Number).Direction = System.Data.ParameterDirection.Output;
            // The argument is sent as a VarChar record id to get_max_chg_id.
            cm.Parameters["p_changed_rec_id"].Value = atm_number;


            cm.ExecuteNonQuery();
            conn.Close();
            int chgID = int.Parse(cm.Parameters["p_chg_id"].Value.ToString());


            conn.Close();
            return chgID;
        }
        catch (Exception)
        {
            return 0;
        }
    }

    /// <summary>
    /// Sends action "A" to Edit_Event_Channels with the event, channel and match reference. It
    /// returns true only when p_res_code comes back as "0", and it returns the procedure's message
    /// through error.
    /// </summary>
    private bool attachChannel(string eventID, string channelID, string refNumber, ref string error)
    {
        // Declare DB Specific Variables

        //Connection string to connect to the Database
        string connectionString = Helper.dbConnection();
        OracleConnection con = new OracleConnection(connectionString);


        // Create and Execute DB Specific objects


        // Open the database connection
        con.Open();

        //Create Oracle Command Object
        OracleCommand cmd = new OracleCommand();
        cmd.Connection = con;
        cmd.CommandType = CommandType.StoredProcedure;

        //Package and Stored Procedure Name
        cmd.CommandText = "RECON_EVENT_EDITOR.Edit_Event_Channels";

        //Input parameters
        cmd.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_re_code", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_rc_code", OracleType.Number).Direction = ParameterDirection.Input;
        // refNumber arrives as a string from the dropdown and is bound to a Number-typed
        // parameter.
        cmd.Parameters.Add("p_ref_num", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_action", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;

        //Output parameters
        cmd.Parameters.Add("p_res_code", OracleType.Number).Direction = System.Data.ParameterDirection.Output;
        cmd.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = System.Data.ParameterDirection.Output;
        cmd.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = System.Data.ParameterDirection.Output;

        //Binding Input Parameter Values
        cmd.Parameters["p_re_code"].Value = eventID;
        cmd.Parameters["p_rc_code"].Value = channelID;
        cmd.Parameters["p_ref_num"].Value = refNumber;
        // "A" is the action code this page uses for attaching; removeChannel calls the same
        // procedure with "D".
        cmd.Parameters["p_action"].Value = "A";
        cmd.Parameters["p_lang"].Value = "EN";
        cmd.Parameters["p_current_uid"].Value = Session["uid"].ToString();

        //Execute Stored Procedure
        cmd.ExecuteNonQuery();

        //Close Connection to database
        con.Close();

        // Outputs are read after the connection is closed; the values remain on the parameter
        // objects. p_res_type is not used.
        string code = cmd.Parameters["p_res_code"].Value.ToString();
        error = cmd.Parameters["p_res_msg"].Value.ToString();
        // The comparison is on the string form. A code of 0 gives "0" and true; any other code
        // gives false, and so does NULL, which converts to an empty string.
        if (code == "0")
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Calls the same procedure as attachChannel but with action "D". It follows the same "0"
    /// success rule and fills error from p_res_msg.
    /// </summary>
    private bool removeChannel(string eventID,string channelID, ref string error)
    {
        // Declare DB Specific Variables

        //Connection string to connect to the Database
        string connectionString = Helper.dbConnection();
        OracleConnection con = new OracleConnection(connectionString);


        // Create and Execute DB Specific objects


        // Open the database connection
        con.Open();

        //Create Oracle Command Object
        OracleCommand cmd = new OracleCommand();
        cmd.Connection = con;
        cmd.CommandType = CommandType.StoredProcedure;

        //Package and Stored Procedure Name
        cmd.CommandText = "RECON_EVENT_EDITOR.Edit_Event_Channels";

        //Input parameters
        cmd.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_re_code", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_rc_code", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_ref_num", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_action", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;

        //Output parameters
        cmd.Parameters.Add("p_res_code", OracleType.Number).Direction = System.Data.ParameterDirection.Output;
        cmd.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = System.Data.ParameterDirection.Output;
        cmd.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = System.Data.ParameterDirection.Output;

        //Binding Input Parameter Values
        cmd.Parameters["p_re_code"].Value = eventID;
        cmd.Parameters["p_rc_code"].Value = channelID;
        // Removal sends no match reference; the parameter goes as a database NULL.
        cmd.Parameters["p_ref_num"].Value = OracleNumber.Null;
        cmd.Parameters["p_action"].Value = "D";
        cmd.Parameters["p_lang"].Value = "EN";
        cmd.Parameters["p_current_uid"].Value = Session["uid"].ToString();

        //Execute Stored Procedure
        cmd.ExecuteNonQuery();

        //Close Connection to database
        con.Close();

        string code = cmd.Parameters["p_res_code"].Value.ToString();
        error = cmd.Parameters["p_res_msg"].Value.ToString();
        // Only the exact string "0" counts as success; for example, a code of 1 gives "1" and
        // returns false with p_res_msg in error.
        if (code == "0")
        {
            return true;
        }
        return false;
    }
}
