/*
 * Lets a user browse and edit GL setup records held in Oracle through stored procedures in the
 * LOOKUP_GETTER and GL_SETUP_EDITOR packages. On the first request the lookup dropdowns are
 * filled. The user then picks a search mode with the rdChannel, rdEvent, rdPOS1 or rdPOS2 radios,
 * and Button1_Click passes through getSetup into loadResult, which binds one page of rows to
 * GridView1. Row commands, btnAdd_Click and btnSave_Click change records, using ViewState["mode"]
 * and ViewState["rowid"] to carry the editor state between postbacks. Every database method opens
 * its own connection, and each write method reports success only when p_res_code comes back as
 * "0".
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

public partial class Business_GLSetup : System.Web.UI.Page
{
    /// <summary>
    /// Authentication runs on every request, postbacks included. The lookups load only on the first
    /// request and rely on view state to keep their items after that. loadMatchResult must run
    /// after loadChannelTypes, because it reads ddlType2.SelectedValue, which is empty until
    /// ddlType2 is bound.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        SecurityAgent.AuthenticateArchive();
        if (!IsPostBack)
        {
            loadChannels();
            loadEvents();
            loadChannelTypes();
            loadMatchResult();
            channelsRow.Visible = false;
            channelsRow1.Visible = false;
        }
        // This runs before any click handler, so a message set by a handler shows only for the
        // request that set it.
        lblError.Text = "";
    }

    /// <summary>
    /// Fills ddlMatchResult with the match results for the channel type currently selected in
    /// ddlType2, so it must be called again whenever ddlType2 is bound, copied or changed. Unlike
    /// the channel and event lists, it gets no placeholder item.
    /// </summary>
    private void loadMatchResult()
    {
        string strConnection = Helper.dbConnection();
        OracleConnection conn = new OracleConnection(strConnection);
        conn.Open();

        OracleCommand cmd = new OracleCommand();
        cmd.Connection = conn;
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "LOOKUP_GETTER.Get_Match_Result";
        cmd.Parameters.Add("p_ch_type", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_match_res", OracleType.Cursor).Direction = ParameterDirection.Output;

        cmd.Parameters["p_ch_type"].Value = ddlType2.SelectedValue;

        OracleDataAdapter adapter = new OracleDataAdapter(cmd);
        DataSet ds = new DataSet();
        adapter.Fill(ds);

        ddlMatchResult.DataSource = ds;
        ddlMatchResult.DataBind();

        conn.Close();
    }

    /// <summary>
    /// One result set feeds two lists: ddlChannels in the search area and DropDownList2 in the
    /// editor. Because both get the same items in the same order, btnAdd_Click can copy
    /// SelectedIndex from one list to the other.
    /// </summary>
    private void loadChannels()
    {
        string strConnection = Helper.dbConnection();
        OracleConnection conn = new OracleConnection(strConnection);
        conn.Open();

        OracleCommand cmd = new OracleCommand();
        cmd.Connection = conn;
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "LOOKUP_GETTER.Get_Recon_Channels";
        cmd.Parameters.Add("p_recon_channels", OracleType.Cursor).Direction = ParameterDirection.Output;

        OracleDataAdapter adapter = new OracleDataAdapter(cmd);
        DataSet ds = new DataSet();
        adapter.Fill(ds);

        ddlChannels.DataSource = ds;
        ddlChannels.DataBind();

        DropDownList2.DataSource = ds;
        DropDownList2.DataBind();

        // The placeholder is inserted after binding because binding would otherwise clear it. It
        // occupies index 0, which Button1_Click treats as "nothing chosen".
        ddlChannels.Items.Insert(0, "------ Channels ------");
        DropDownList2.Items.Insert(0, "------ Channels ------");

        conn.Close();
    }

    /// <summary>
    /// Binds the same event list to ddlEvents for searching and to DropDownList1 for the editor,
    /// each with a placeholder at index 0, so their indexes line up.
    /// </summary>
    private void loadEvents()
    {
        string strConnection = Helper.dbConnection();
        OracleConnection conn = new OracleConnection(strConnection);
        conn.Open();

        OracleCommand cmd = new OracleCommand();
        cmd.Connection = conn;
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "LOOKUP_GETTER.Get_Recon_Events";
        cmd.Parameters.Add("p_recon_events", OracleType.Cursor).Direction = ParameterDirection.Output;

        OracleDataAdapter adapter = new OracleDataAdapter(cmd);
        DataSet ds = new DataSet();
        adapter.Fill(ds);

        ddlEvents.DataSource = ds;
        ddlEvents.DataBind();

        DropDownList1.DataSource = ds;
        DropDownList1.DataBind();

        ddlEvents.Items.Insert(0, "------ Events ------");
        DropDownList1.Items.Insert(0, "------ Events ------");

        conn.Close();
    }
	
	/// <summary>
	/// ddlType drives event searches and ddlType2 drives the editor. Both are bound from one result
	/// set, so btnAdd_Click can copy the index from one to the other.
	/// </summary>
	private void loadChannelTypes()
    {
        string strConnection = Helper.dbConnection();
        OracleConnection conn = new OracleConnection(strConnection);
        conn.Open();

        OracleCommand cmd = new OracleCommand();
        cmd.Connection = conn;
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "LOOKUP_GETTER.get_gsetup_channel_types";
        cmd.Parameters.Add("p_ch_types", OracleType.Cursor).Direction = ParameterDirection.Output;

        OracleDataAdapter adapter = new OracleDataAdapter(cmd);
        DataSet ds = new DataSet();
        adapter.Fill(ds);

        ddlType.DataSource = ds;
        ddlType.DataBind();
		
		ddlType2.DataSource = ds;
        ddlType2.DataBind();
        
        conn.Close();
    }

    /// <summary>
    /// Fetches one page of GL setup rows into GridView1. The search radio that is checked decides
    /// which filters are sent. Channel searches, with rdChannel or rdPOS1, send a channel code and
    /// a fixed type. An event search sends the event code with the type from ddlType. rdPOS2 sends
    /// only its fixed type. The procedure also returns the total page count through p_total_pages.
    /// </summary>
    private void loadResult(string ChannelID, string EventID, int pageSize, int pageNumber)
    {
        string strConnection = Helper.dbConnection();
        OracleConnection conn = new OracleConnection(strConnection);
        conn.Open();

        OracleCommand cmd = new OracleCommand();
        cmd.Connection = conn;
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "GL_SETUP_EDITOR.Get_GL_Setup_Info";
        
        cmd.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_re_code", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_rc_code", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_ch_type", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_page_size", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_page_num", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_output", OracleType.Cursor).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_total_pages", OracleType.Number).Direction = ParameterDirection.Output;

        //channel
        if (rdChannel.Checked)
        {
            // For example, with rdChannel checked and ChannelID "12", the call sends p_rc_code 12,
            // p_ch_type 3 and a null p_re_code.
            cmd.Parameters["p_rc_code"].Value = ChannelID;
            cmd.Parameters["p_ch_type"].Value = "3";
            cmd.Parameters["p_re_code"].Value = OracleNumber.Null;
        }
        //event
        if (rdEvent.Checked)
        {
            cmd.Parameters["p_re_code"].Value = EventID;
            // Only event searches take the channel type from the user; the other modes send a
            // fixed value.
            cmd.Parameters["p_ch_type"].Value = ddlType.SelectedValue;
            cmd.Parameters["p_rc_code"].Value = OracleNumber.Null;
        }
        //pos1
        if (rdPOS1.Checked)
        {
            cmd.Parameters["p_rc_code"].Value = ChannelID;
            cmd.Parameters["p_ch_type"].Value = "6";
            cmd.Parameters["p_re_code"].Value = OracleNumber.Null;
        }
        //pos2
        if (rdPOS2.Checked)
        {
            // In this mode no channel or event code is sent, which is why Button1_Click asks for
            // no selection here.
            cmd.Parameters["p_rc_code"].Value = OracleNumber.Null;
            cmd.Parameters["p_ch_type"].Value = "7";
            cmd.Parameters["p_re_code"].Value = OracleNumber.Null;
        }

        cmd.Parameters["p_page_size"].Value = pageSize;  
        cmd.Parameters["p_page_num"].Value = pageNumber;
        cmd.Parameters["p_lang"].Value = "EN";
        // The current user id comes from the session.
        cmd.Parameters["p_current_uid"].Value =Session["uid"].ToString();

        OracleDataAdapter adapter = new OracleDataAdapter(cmd);
        DataSet ds = new DataSet();

        adapter.Fill(ds); // call to database
        // The output parameter can be read once Fill has run the procedure. If it comes back null,
        // ToString gives an empty string and int.Parse throws.
        int totalPages = int.Parse(cmd.Parameters["p_total_pages"].Value.ToString());

        conn.Close();
        GridView1.DataSource = ds;
        GridView1.DataBind();

        // add pages
        if (pageNumber == 1)
        {
            // The pager is rebuilt only when the first page is requested, so moving to another
            // page keeps the list and the user's choice. For example, totalPages 3 gives the items
            // "1", "2" and "3", and 0 leaves the list empty.
            ddlPages.Items.Clear();
            for (int i = 1; i <= totalPages; i++)
            {
                ddlPages.Items.Add(i.ToString());
            }
        }
    }

    /// <summary>
    /// Index 0 is the placeholder inserted by loadChannels and loadEvents, so a search is refused
    /// until a real channel or event is chosen. rdPOS1 also searches by ddlChannels. rdPOS2 needs
    /// no selection.
    /// </summary>
    protected void Button1_Click(object sender, EventArgs e)
    {
        if (ddlChannels.SelectedIndex == 0 && rdChannel.Checked)
        {
            lblError.Text = "You must choose a Channel";
            return;
        }
        if (ddlEvents.SelectedIndex == 0 && rdEvent.Checked)
        {
            lblError.Text = "You must choose an Event";
            return;
        }
        if (ddlChannels.SelectedIndex == 0 && rdPOS1.Checked)
        {
            lblError.Text = "You must choose an Channel";
            return;
        }
            pnlResult.Visible = true;
            getSetup();
    }

    /// <summary>
    /// Reads the search selection and reloads the grid from page 1, which also rebuilds ddlPages. A
    /// channel id is taken for rdChannel and rdPOS1. For any other mode the event id is taken, and
    /// loadResult ignores it for rdPOS2. After each change the grid is reloaded here, and
    /// pnlControls is always hidden as part of that.
    /// </summary>
    private void getSetup()
    {
        //get current IDs
        string cID = "";
        string eID = "";

        if (rdChannel.Checked || rdPOS1.Checked)
        {
            cID = ddlChannels.SelectedValue;
        }
        else
        {
            eID = ddlEvents.SelectedValue;
        }

        pnlResult.Visible = true;
        pnlControls.Visible = false;
        pnlResult.Enabled = true;
        loadResult(cID, eID, Helper.gridSize(), 1);
    }

    /// <summary>
    /// Repeats getSetup's selection logic but loads the page chosen in ddlPages. The item text is
    /// the page number, so "3" loads page 3. Any page other than 1 leaves the pager list as it is.
    /// </summary>
    protected void ddlPages_SelectedIndexChanged(object sender, EventArgs e)
    {
        //get current IDs
        string cID = "";
        string eID = "";

        if (rdChannel.Checked || rdPOS1.Checked)
        {
            cID = ddlChannels.SelectedValue;
        }
        else
        {
            eID = ddlEvents.SelectedValue;
        }

        # region display results
        pnlResult.Visible = true;
        pnlControls.Visible = false;
        pnlResult.Enabled = true;
        loadResult(cID, eID, Helper.gridSize(), int.Parse(ddlPages.SelectedValue)); 
        #endregion
    }

    /// <summary>
    /// Opens the editor in add mode with the current search choices copied in, so a new record
    /// starts with the same mode, event, channel and type as the search. Copying SelectedIndex
    /// works because the paired lists were bound from the same data. loadMatchResult then refreshes
    /// the match results for the copied type.
    /// </summary>
    protected void btnAdd_Click(object sender, EventArgs e)
    {
        txtAccount.Enabled = true;
        pnlControls.Visible = true;
        pnlResult.Enabled = false;
        // btnSave_Click reads "a" and routes the save to addGL.
        ViewState["mode"] = "a";
        row1.Visible = false;
        rdChannels1.Checked = rdChannel.Checked;
        rdEvents1.Checked = rdEvent.Checked;
        rdPOS11.Checked = rdPOS1.Checked;
        DropDownList1.SelectedIndex = ddlEvents.SelectedIndex;
        DropDownList2.SelectedIndex = ddlChannels.SelectedIndex;  
		ddlType2.SelectedIndex = ddlType.SelectedIndex;
        loadMatchResult();
        
         // Shows the channel selector for channel and rdPOS11 entries and the event selector for
         // event entries. Any other case hides both.
         if (rdChannels1.Checked || rdPOS11.Checked)
        {
            eventsRow1.Visible = false;
            channelsRow1.Visible = true;
        }
         else if (rdEvents1.Checked)
        {
            eventsRow1.Visible = true;
            channelsRow1.Visible = false;
        }
         else
        {
            eventsRow1.Visible = false;
            channelsRow1.Visible = false;
        }
    }

    /// <summary>
    /// CommandArgument carries the index of the clicked grid row. "a" and "r" set the posting flag
    /// to "1" and "0", "e" loads the row into the editor, and "d" deletes the row by its data key.
    /// Every command except "e" then falls through to getSetup, which reloads the grid and hides
    /// the editor again.
    /// </summary>
    protected void GridView1_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        pnlControls.Visible = true;
        switch (e.CommandName)
        {
            case "a": //post yes
                {
                    int index = int.Parse(e.CommandArgument.ToString());
                    string msg = "";
                    if (GLPostingRequired("1",index,ref msg))
                    {
                        lblError.Text = "Record Updated";
                    }
                    else
                        lblError.Text = msg;
                } break;

            case "r": //post not
                {
                    int index = int.Parse(e.CommandArgument.ToString());
                    string msg = "";
                    if (GLPostingRequired("0",index, ref msg))
                    {
                        lblError.Text = "Record Updated";
                    }
                    else
                        lblError.Text = msg;
                } break;

            case "e": //edit
                {
                    pnlControls.Visible = true;
                    pnlResult.Enabled = false;

                    //get hidden values
                    int index = int.Parse(e.CommandArgument.ToString());
                    // The row's data key serves as the record id that updateGL and deleteGL send
                    // as p_ga_code.
                    string rowID = GridView1.DataKeys[index].Value.ToString();
                    string e_id = GridView1.Rows[index].Cells[1].Text.ToString();
                    string ch_id = GridView1.Rows[index].Cells[0].Text.ToString();
                    string account = GridView1.Rows[index].Cells[6].Text.ToString();
                    string mr = GridView1.Rows[index].Cells[7].Text.ToString();
                    string an = GridView1.Rows[index].Cells[3].Text.ToString();
                    string chType = GridView1.Rows[index].Cells[15].Text.ToString();

                    // An empty grid cell renders as "&nbsp;". Skipping such cells avoids setting a
                    // value the list lacks, since DropDownList throws on an unknown SelectedValue.
                    if (!e_id.Equals("&nbsp;"))
                        DropDownList1.SelectedValue = e_id;
                    if (!ch_id.Equals("&nbsp;"))
                    DropDownList2.SelectedValue = ch_id;

                    // Match result and channel type are loaded only for event searches. The match
                    // result list depends on ddlType2, so it is rebound before the row's value is
                    // selected.
                    if (rdEvent.Checked)
                    {
                        if (!chType.Equals("&nbsp;"))
                            ddlType2.SelectedValue = chType;
                        loadMatchResult();
                        ddlMatchResult.SelectedValue = mr;
                    }

                    txtAccount.Text = account;
                    txtAccountName.Text = an;
                    // btnSave_Click reads "u" and sends this row id to updateGL. updateGL sends
                    // only the id, account name and account number, so the selections filled above
                    // are not saved by an update.
                    ViewState["mode"] = "u"; 
                    ViewState["rowid"] = rowID; 
                    #region hide/visible of events/channels
                    row1.Visible = false;
                    eventsRow1.Visible = false;
                    channelsRow1.Visible = false;
                    #endregion
                } return;

            case "d": //delete
                {
                    //get hidden values
                    int index = int.Parse(e.CommandArgument.ToString());
                    string rowID = GridView1.DataKeys[index].Value.ToString();

                    string msg = "";
                    if (deleteGL(rowID, ref msg))
                    {
                        lblError.Text = "Record Deleted";
                    }
                    else
                        lblError.Text = msg;
                } break;

            default: break;
        }

        // Reloads from page 1 so the grid shows the effect of the posting change or the deletion.
        getSetup();
    }

    /// <summary>
    /// Closes the editor without saving and re-enables the grid.
    /// </summary>
    protected void btnCancel_Click(object sender, EventArgs e)
    {
        pnlControls.Visible = false;
        pnlResult.Enabled = true;
    }

    /// <summary>
    /// Routes the save by ViewState["mode"], which is "a" from btnAdd_Click or "u" from an edit. If
    /// no mode is set, or the database call throws, the exception message is shown in lblError
    /// instead.
    /// </summary>
    protected void btnSave_Click(object sender, EventArgs e)
    {
        try
        {
            string mode = ViewState["mode"].ToString();
            string msg = "";

            if (mode.Equals("a"))
            {
                if (addGL(ref msg))
                {
                    lblError.Text = "GL data Saved";
                }
                else
                    lblError.Text = msg;
            }
            else if (mode.Equals("u"))
            {
                string rowID = ViewState["rowid"].ToString();
                if (updateGL(rowID, ref msg))
                {
                    lblError.Text = "GL data Saved";
                }
                else
                    lblError.Text = msg;
            }

            // The grid reloads whether or not the save succeeded. The mode and row id are then
            // cleared, so another save requires opening the editor again.
            getSetup();
            ViewState["mode"] = null;
            ViewState["rowid"] = null;
            pnlControls.Visible = false;
            pnlResult.Enabled = true;

        }
        catch (Exception ex)
        {
            lblError.Text = ex.Message;
        }
    }
    /// <summary>
    /// Hides the code and key columns in header and data rows alike, so the visible headers stay
    /// aligned with the cells below them. Other handlers read cells 0, 1, 3, 6, 7 and 15 by
    /// position, so the column order in the grid must not change.
    /// </summary>
    protected void GridView1_RowCreated(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.Header || e.Row.RowType == DataControlRowType.DataRow)
        {
            e.Row.Cells[0].Visible = false;
            e.Row.Cells[1].Visible = false;
            e.Row.Cells[2].Visible = false;
            e.Row.Cells[4].Visible = false;
            e.Row.Cells[5].Visible = false;
            e.Row.Cells[7].Visible = false;
            e.Row.Cells[8].Visible = false;
            e.Row.Cells[9].Visible = false;
            e.Row.Cells[15].Visible = false;
        }
    }
    /// <summary>
    /// Sets the posting flag, "1" or "0", for the record shown in grid row index. The record is
    /// identified by its event code, channel code, match result and channel type, read from cells
    /// 1, 0, 7 and 15. Returns true when p_res_code is "0". In either case error receives
    /// p_res_msg.
    /// </summary>
    private bool GLPostingRequired(string postingRequired, int index,ref string error)
    {
        string strConnection = Helper.dbConnection();
        OracleConnection conn = new OracleConnection(strConnection);
        conn.Open();

        OracleCommand cmd = new OracleCommand();
        cmd.Connection = conn;
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "GL_SETUP_EDITOR.Update_GL_Posting";

        cmd.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_re_code", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_rc_code", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_match_res", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_gl_posting_req", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_ch_type", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;

        // An empty cell, "&nbsp;", is sent as a database null rather than as literal text.
        if (GridView1.Rows[index].Cells[1].Text != "&nbsp;")
        {
            cmd.Parameters["p_re_code"].Value = GridView1.Rows[index].Cells[1].Text;
        }
        else
        {
            cmd.Parameters["p_re_code"].Value = OracleString.Null;
        }

        if (GridView1.Rows[index].Cells[0].Text != "&nbsp;")
        {
            cmd.Parameters["p_rc_code"].Value = GridView1.Rows[index].Cells[0].Text;
        }
        else
        {
            cmd.Parameters["p_rc_code"].Value = OracleString.Null;
        }

        
        cmd.Parameters["p_match_res"].Value = GridView1.Rows[index].Cells[7].Text;
        cmd.Parameters["p_gl_posting_req"].Value = postingRequired;
        cmd.Parameters["p_ch_type"].Value = GridView1.Rows[index].Cells[15].Text;
        cmd.Parameters["p_lang"].Value = "EN";
        cmd.Parameters["p_current_uid"].Value = Session["uid"].ToString();

        cmd.ExecuteNonQuery();
        conn.Close();

        // The output values stay on the parameter objects, so they can still be read after the
        // connection is closed.
        string result = cmd.Parameters["p_res_code"].Value.ToString();
        error = cmd.Parameters["p_res_msg"].Value.ToString();
        if (result == "0")
        {
            return true;
        }
        else
            return false;
    }

    /// <summary>
    /// Updates the account number and account name of the record whose key is rowID, taking the
    /// values from the editor text boxes. Success is p_res_code "0", and error receives p_res_msg.
    /// </summary>
    private bool updateGL(string rowID, ref string error)
    {
        string strConnection = Helper.dbConnection();
        OracleConnection conn = new OracleConnection(strConnection);
        conn.Open();

        OracleCommand cmd = new OracleCommand();
        cmd.Connection = conn;
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "GL_SETUP_EDITOR.Edit_GL_Setup_Info";

        cmd.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_ga_code", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_acct_name", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_account_number", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;

     
        cmd.Parameters["p_ga_code"].Value = rowID;
        cmd.Parameters["p_acct_name"].Value = txtAccountName.Text;
        cmd.Parameters["p_account_number"].Value = txtAccount.Text;
        cmd.Parameters["p_lang"].Value = "EN";
        cmd.Parameters["p_current_uid"].Value = Session["uid"].ToString();

        cmd.ExecuteNonQuery();
        conn.Close();

        string result = cmd.Parameters["p_res_code"].Value.ToString();
        error = cmd.Parameters["p_res_msg"].Value.ToString();
        if (result == "0")
        {
            return true;
        }
        else
            return false;
    }
    /// <summary>
    /// Creates a record from the editor. The checked editor radio decides which codes are sent. For
    /// example, with rdChannels1 checked and DropDownList2 value "12", the call sends p_rc_code 12,
    /// p_ch_type 3, and null event and match result. Event entries send the event code, the type
    /// from ddlType2 and the match result from ddlMatchResult. rdPOS22 sends only type 7.
    /// </summary>
    private bool addGL(ref string error)
    {
        string strConnection = Helper.dbConnection();
        OracleConnection conn = new OracleConnection(strConnection);
        conn.Open();

        OracleCommand cmd = new OracleCommand();
        cmd.Connection = conn;
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "GL_SETUP_EDITOR.Add_GL_Account";

        cmd.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_acct_no", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_re_code", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_rc_code", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_acct_name", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_match_res", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_ch_type", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;

        if (rdEvents1.Checked )
        {
            cmd.Parameters["p_re_code"].Value = DropDownList1.SelectedValue;
            cmd.Parameters["p_ch_type"].Value = ddlType2.SelectedValue;
            cmd.Parameters["p_match_res"].Value = ddlMatchResult.SelectedValue;
			cmd.Parameters["p_rc_code"].Value = OracleString.Null;
        }
        if (rdChannels1.Checked )
        {
            cmd.Parameters["p_re_code"].Value = OracleString.Null;
            cmd.Parameters["p_ch_type"].Value = "3";
            cmd.Parameters["p_match_res"].Value = OracleString.Null;
            cmd.Parameters["p_rc_code"].Value = DropDownList2.SelectedValue;
        }
        if (rdPOS11.Checked)
        {
            cmd.Parameters["p_re_code"].Value = OracleString.Null;
            cmd.Parameters["p_ch_type"].Value = "6";
            cmd.Parameters["p_match_res"].Value = OracleString.Null;
            cmd.Parameters["p_rc_code"].Value = DropDownList2.SelectedValue;
        }
        if (rdPOS22.Checked)
        {
            cmd.Parameters["p_re_code"].Value = OracleString.Null;
            cmd.Parameters["p_ch_type"].Value = "7";
            cmd.Parameters["p_match_res"].Value = OracleString.Null;
            cmd.Parameters["p_rc_code"].Value = OracleString.Null;
        }
        cmd.Parameters["p_acct_no"].Value = txtAccount.Text;
        cmd.Parameters["p_acct_name"].Value = txtAccountName.Text;
        cmd.Parameters["p_lang"].Value = "EN";
        cmd.Parameters["p_current_uid"].Value = Session["uid"].ToString();
        cmd.ExecuteNonQuery();
        conn.Close();

        string result = cmd.Parameters["p_res_code"].Value.ToString();
        error = cmd.Parameters["p_res_msg"].Value.ToString();
        if (result == "0")
        {
            return true;
        }
        else
            return false;
    }

    /// <summary>
    /// Deletes the record whose grid data key is rowID and reports success as p_res_code "0", with
    /// p_res_msg passed back through error.
    /// </summary>
    private bool deleteGL(string rowID, ref string error)
    {
        string strConnection = Helper.dbConnection();
        OracleConnection conn = new OracleConnection(strConnection);
        conn.Open();

        OracleCommand cmd = new OracleCommand();
        cmd.Connection = conn;
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "GL_SETUP_EDITOR.Delete_GL_Account";

        cmd.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_ga_code", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        
        cmd.Parameters["p_ga_code"].Value = rowID;
        cmd.Parameters["p_lang"].Value = "EN";
        cmd.Parameters["p_current_uid"].Value = Session["uid"].ToString();

        cmd.ExecuteNonQuery();
        conn.Close();

        string result = cmd.Parameters["p_res_code"].Value.ToString();
        error = cmd.Parameters["p_res_msg"].Value.ToString();
        if (result == "0")
        {
            return true;
        }
        else
            return false;
    }

    /// <summary>
    /// Switching the search mode shows the matching selector row and hides the results and editor,
    /// so a grid from the previous mode is not left on screen.
    /// </summary>
    protected void rdEvent_CheckedChanged(object sender, EventArgs e)
    {
        eventsRow.Visible = true;
        channelsRow.Visible = false;
        pnlResult.Visible = false;
        pnlControls.Visible = false;
    }
    protected void rdChannel_CheckedChanged(object sender, EventArgs e)
    {
        eventsRow.Visible = false;
        channelsRow.Visible = true;
        pnlResult.Visible = false;
        pnlControls.Visible = false;
    }
    protected void rdPOS1_CheckedChanged(object sender, EventArgs e)
    {
        eventsRow.Visible = false;
        channelsRow.Visible = true;
        pnlResult.Visible = false;
        pnlControls.Visible = false;
    }
    /// <summary>
    /// Shows neither selector, since this mode searches without a channel or event, and leaves the
    /// panels as they are.
    /// </summary>
    protected void rdPOS2_CheckedChanged(object sender, EventArgs e)
    {
        eventsRow.Visible = false;
        channelsRow.Visible = false;
    }
    /// <summary>
    /// The editor radios only toggle the editor's selector rows; the chosen mode is read later by
    /// addGL.
    /// </summary>
    protected void rdEvents1_CheckedChanged(object sender, EventArgs e)
    {
        eventsRow1.Visible = true;
        channelsRow1.Visible = false;
    }
    protected void rdChannels1_CheckedChanged(object sender, EventArgs e)
    {
        eventsRow1.Visible = false;
        channelsRow1.Visible = true;
    }
    protected void rdPOS11_CheckedChanged(object sender, EventArgs e)
    {
        eventsRow1.Visible = false;
        channelsRow1.Visible = true;
    }
    protected void rdPOS22_CheckedChanged(object sender, EventArgs e)
    {
        eventsRow1.Visible = false;
        channelsRow1.Visible = false;
    }
    protected void GridView1_SelectedIndexChanged(object sender, EventArgs e)
    {

    }

   
    /// <summary>
    /// Rebinds the match results whenever the editor's channel type changes, because the list
    /// depends on ddlType2.
    /// </summary>
    protected void ddlType2_SelectedIndexChanged(object sender, EventArgs e)
    {
        loadMatchResult();
    }
}
