/*
 * Shows a claims summary grid that can be drilled into by cell, with paged claim details and
 * client-side charts. A search calls an Oracle summary procedure for the chosen claim direction
 * and binds the result to GridView1. Clicking a summary cell posts back the row and column. The
 * handler stores an aging value and a status code in ViewState, loads the first page of details
 * into GridView2, and selects the row. Selecting a row draws a bar chart of per-row totals and a
 * donut chart of the selected row. The page dropdown reuses the ViewState values, so a cell must
 * be clicked before paging.
 */
using System;
using System.Data.OracleClient;
using System.Data;
using System.Drawing;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

/// <summary>
/// Code-behind page whose protected control fields are matched by name to the server controls
/// declared in the page markup.
/// </summary>
public class ClaimsSummary : System.Web.UI.Page
{
    protected ScriptManager ScriptManager1;
    protected RadioButton rdClaimOnUS;
    protected RadioButton rdClaimOn;
    protected RadioButton rdClaimOff;
    protected Button btnSearch;
    protected Button Button1;
    protected Button Button2;
    protected Label lblError;
    protected GridView GridView1;
    protected LinkButton lnkDummy;
    protected GridView GridView2;
    protected DropDownList ddlPages;
    protected Panel Panel1;
    protected HtmlTable tbl_ClaimSummary;
    protected UpdatePanel UpdatePanel1;

    protected void Page_Load(object sender, EventArgs e)
    {

        // The summary table stays hidden on the first request and is shown on every postback.
        if (!IsPostBack)
        {
            tbl_ClaimSummary.Visible = false;
        }
        else
        {
            tbl_ClaimSummary.Visible = true;

        }
        lblError.Text = "";

        // Runs on every request, so the column layout always matches the radio button checked in
        // the posted form.
        showGridCoumns();
        
    }

    /// <summary>
    /// Sets GridView1's visible columns and headers for the selected claim direction. Column 0
    /// always shows, with the header "AgingDays". Columns 1 to 25 are first hidden, then only the
    /// set for the checked radio button is shown. Column 26 is never changed, because RowDataBound
    /// reads its link button. If no radio button is checked, only column 0 stays visible.
    /// </summary>
    private void showGridCoumns()
    {
        GridView1.Columns[0].HeaderText = "AgingDays";
        for (int i = 1; i < 26; i++)
        {
            GridView1.Columns[i].Visible = false;
        }
        // Each branch returns, so when several radio buttons are checked the first match wins.
        if (rdClaimOn.Checked)// On-us
        {
            GridView1.Columns[4].Visible = true; //"Entered".
            GridView1.Columns[6].Visible = true; // PreApproved 
            GridView1.Columns[9].Visible = true; //Approved
            GridView1.Columns[2].Visible = true;  // SAMA Claims
            GridView1.Columns[13].Visible = true; // FinalPosting
            GridView1.Columns[16].Visible = true; // Posted
            GridView1.Columns[21].Visible = true; // SAMA Claims-FinalReject

            GridView1.Columns[4].HeaderText = "Entered<br/>CPS pending";
            GridView1.Columns[6].HeaderText = "Pre-Approved <br/>CPS pending";
            GridView1.Columns[9].HeaderText = "Approved <br/>CPS pending";
            GridView1.Columns[2].HeaderText = "Sent to CPS";
            GridView1.Columns[13].HeaderText = "Closed accepted<br/> Posting pending";
            GridView1.Columns[16].HeaderText = "Closed accepted <br/> Posted";
            GridView1.Columns[21].HeaderText = "Sent to CPS <br/> Closed Rejected";
            return;

        }
        if (rdClaimOff.Checked)// Off-us
        {
            GridView1.Columns[2].Visible = true;//SAMA Claim(Received)
            GridView1.Columns[7].Visible = true; // Prepared OffUS
            GridView1.Columns[8].Visible = true;  // Entered OffUS
            GridView1.Columns[10].Visible = true;  // Approved OffUS
            GridView1.Columns[13].Visible = true;  // FinalPosting
            GridView1.Columns[16].Visible = true; // Posted
            GridView1.Columns[11].Visible = true;  // sama claims-finalReject(Pre)
            GridView1.Columns[24].Visible = true; // SAMA Claims-FinalDeclined


            GridView1.Columns[2].HeaderText = "CPS claim<br/>received";
            GridView1.Columns[7].HeaderText = "Closed Accepted<br/>Pre-Approval pending";
            GridView1.Columns[8].HeaderText = "Closed Rejected <br/>Entered";
            GridView1.Columns[10].HeaderText = "Closed Accepted <br/> Approval pending";
            GridView1.Columns[13].HeaderText = "Closed Accepted <br/> Posting pending";
            GridView1.Columns[16].HeaderText = "Closed Accepted <br/> GL posted";
            GridView1.Columns[11].HeaderText = " Closed Rejected <br/>  Pre approved";
            GridView1.Columns[24].HeaderText = " Closed Rejected <br/>  Declined";
            return;

        }
        if (rdClaimOnUS.Checked)// On-US
        {
            GridView1.Columns[4].Visible = true; //"Entered".
            GridView1.Columns[5].Visible = true; //"Pre-approved -OnUs"
            GridView1.Columns[9].Visible = true;  // Approved
            GridView1.Columns[12].Visible = true;
            GridView1.Columns[22].Visible = true;  // rejected
            GridView1.Columns[23].Visible = true; // declined

            GridView1.Columns[4].HeaderText = "Entered";
            GridView1.Columns[5].HeaderText = "Pre-approved";
            GridView1.Columns[9].HeaderText = "Approved <br/>Posting pending";
            GridView1.Columns[12].HeaderText = "Posted";
            GridView1.Columns[22].HeaderText = "Rejected";
            GridView1.Columns[23].HeaderText = "Declined";
        }
    }
    /// <summary>
    /// Runs a fresh search. It hides the detail panel, rebinds the summary, draws the bar chart,
    /// and clears the selection so no row stays highlighted from an earlier drill-down.
    /// </summary>
    protected void btnSearch_Click(object sender, EventArgs e)
    {
        Panel1.Visible = false;

        loadClaims();
        Button1_Click(sender, e);
        GridView1.SelectedIndex = -1;
    }
    /// <summary>
    /// Calls claim_process.get_claims_summary and binds the returned cursor to GridView1. The flag
    /// is "on", "off" or "on-us", taken in the same order of checks as showGridCoumns. If no radio
    /// button is checked, the flag parameter gets no value.
    /// </summary>
    void loadClaims()
    {

        string mydbConnection = Helper.dbConnection(); ;
        OracleConnection myConnection = new OracleConnection(mydbConnection);
        myConnection.Open();
        OracleCommand cmd = new OracleCommand();
        cmd.Connection = myConnection;
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "claim_process.get_claims_summary";

        cmd.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_on_off_Us_Flag", OracleType.VarChar).Direction = ParameterDirection.Input;    
        cmd.Parameters.Add("p_output", OracleType.Cursor).Direction = ParameterDirection.Output;

        if (rdClaimOn.Checked == true)
        {
            cmd.Parameters["p_on_off_Us_Flag"].Value = "on";
        }
        else if (rdClaimOff.Checked == true)
        {
            cmd.Parameters["p_on_off_Us_Flag"].Value = "off";

        }
        else if (rdClaimOnUS.Checked == true)
        {
            cmd.Parameters["p_on_off_Us_Flag"].Value = "on-us";
        }
     
        // The current user id comes from session state, so Session["uid"] must be set before this
        // page is used.
        cmd.Parameters["p_current_uid"].Value = Session["uid"].ToString();


        OracleDataAdapter ada = new OracleDataAdapter(cmd);
        DataSet ds = new DataSet();
        ada.Fill(ds);
        myConnection.Close();

		    GridView1.DataSource = ds;
        GridView1.DataBind();
        
    }
    /// <summary>
    /// Makes every cell from column 1 onward clickable. It takes the client postback hyperlink of
    /// the link button in cell 26 and puts the column index into its empty event argument. For
    /// example, "javascript:__doPostBack('ctl','')" becomes "javascript:__doPostBack('ctl','3')"
    /// for column 3. GridView1_RowCommand1 then reads that number back as the clicked column.
    /// </summary>
    protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        // apply postback to cells
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
          
            LinkButton tmpControl = (LinkButton)e.Row.Cells[26].Controls[0];
            string tmpPostBackEvent = base.ClientScript.GetPostBackClientHyperlink(tmpControl, "");
            for (int j = 1; j < e.Row.Cells.Count; j++)
            {
              
                // Length - 2 is the position just before the closing "')", which is between the
                // two quotes of the empty argument.
                string tmpLink = tmpPostBackEvent.Insert(tmpPostBackEvent.Length - 2, j.ToString());
                e.Row.Cells[j].Attributes["onclick"] = tmpLink;
                e.Row.Cells[j].Attributes["style"] += "cursor:pointer;";
            }
        }
    }
    /// <summary>
    /// Highlights the selected row and resets all other rows to white with a tooltip, then redraws
    /// both charts. Button2_Click indexes Rows with SelectedIndex, so a row must be selected before
    /// this runs.
    /// </summary>
    protected void GridView1_SelectedIndexChanged(object sender, EventArgs e)
    {
        foreach (GridViewRow r in GridView1.Rows)
        {
            if (r.RowIndex == GridView1.SelectedIndex)
            {
                r.BackColor = System.Drawing.ColorTranslator.FromHtml("#A1DCF2");
                r.ToolTip = string.Empty;
            }
            else
            {
                r.BackColor = System.Drawing.ColorTranslator.FromHtml("#FFFFFF");
                r.ToolTip = "Click to select this row.";
            }
        }

        Button2_Click(sender, e);
    }

    /// <summary>
    /// Builds a 3D bar chart script with one bar per summary row and registers it with its own
    /// script tags. Labels come from cell 0. Each bar is the sum of that row's cells that parse as
    /// integers.
    /// </summary>
    protected void Button1_Click(object sender, EventArgs e)
    {
        string categories = "[";

        for (int r = 0; r < GridView1.Rows.Count; r++)
        {
            // Each aging label is wrapped in single quotes to form a JavaScript string array, and
            // the trailing comma is removed afterwards.
            categories += "'" + GridView1.Rows[r].Cells[0].Text + "',";
            
        }

        categories = categories.Substring(0, categories.Length - 1) + "]";
       
        List<string> ary = new List<string>();
        for (int r = 0; r < GridView1.Rows.Count; r++)
        {
            string data = "[";
          

            int _r = 0, _v, _s;
            // Cells that are not whole numbers, such as "&nbsp;", are skipped. For example, cells
            // "3", "&nbsp;" and "5" give a row value of [8].
            for (int c = 1; c < GridView1.Rows[r].Cells.Count; c++)
            {
                _s = 0;
                if (int.TryParse(GridView1.Rows[r].Cells[c].Text, out _s))
                {
                    _r = _r + int.Parse(GridView1.Rows[r].Cells[c].Text);

                }
            }

            data += _r.ToString() + "]";
            ary.Add(data);
           
        }
        string dataset = "[";
        foreach (string a in ary)
        {
            dataset = dataset + a + ",";
        }

        // The result is an array of one-element arrays, for example [[8],[2]], which RGraph draws
        // as one bar per row.
        dataset = dataset.Substring(0, dataset.Length - 1) + "]";


        string script = " <script>$(document).ready(function () { var data = " + dataset + "; var bar = new RGraph.Bar({ id: 'cvs', data: data, options: { textSize: 12, colors: ['Gradient(#ccf:#33f)'], labels: " + categories + ", numyticks: 5, ylabelsCount: 5, gutterLeft: 35, variant: '3d', labelsAbove: true, labelsAboveDecimals: 0, strokestyle: 'transparent', hmarginGrouped: 0, shadow: false, gutterBottom: 120, noaxes: true, } }).wave(); }); </script>";

        // The script is registered with ScriptManager, so it is also emitted after partial
        // postbacks inside the UpdatePanel.
        ScriptManager.RegisterClientScriptBlock(this, typeof(string), "new window", script, false);


    }

    /// <summary>
    /// Builds the same bar chart script as Button1_Click, but calls draw() instead of wave(). It
    /// also adds a donut pie for the selected row. Both scripts go out in one block, and
    /// ScriptManager adds the script tags.
    /// </summary>
    protected void Button2_Click(object sender, EventArgs e)
    {
        string categories = "[";
       
        for (int r = 0; r < GridView1.Rows.Count; r++)
        {
            categories += "'" + GridView1.Rows[r].Cells[0].Text + "',";

        }

        categories = categories.Substring(0, categories.Length - 1) + "]";

        List<string> ary = new List<string>();
        for (int r = 0; r < GridView1.Rows.Count; r++)
        {
            string data = "[";
           

            int _r = 0, _v, _s;
            for (int c = 1; c < GridView1.Rows[r].Cells.Count; c++)
            {
                _s = 0;
                if (int.TryParse(GridView1.Rows[r].Cells[c].Text, out _s))
                {
                    _r = _r + int.Parse(GridView1.Rows[r].Cells[c].Text);

                }
            }

            data += _r.ToString() + "]";
            ary.Add(data);

        }
        string dataset = "[";
        foreach (string a in ary)
        {
            dataset = dataset + a + ",";
        }

        dataset = dataset.Substring(0, dataset.Length - 1) + "]";


        string script = "$(document).ready(function () { var data = " + dataset + "; var bar = new RGraph.Bar({ id: 'cvs', data: data, options: { textSize: 12, colors: ['Gradient(#ccf:#33f)'], labels: " + categories + ", numyticks: 5, ylabelsCount: 5, gutterLeft: 35, variant: '3d', labelsAbove: true, labelsAboveDecimals: 0, strokestyle: 'transparent', hmarginGrouped: 0, shadow: false, gutterBottom: 120, noaxes: true, } }).draw();}); ";


      
        
        string data1 = "[";
        string labels = "[";
        // Only non-"0" cells of the selected row become pie slices. Each slice label is its column
        // header, with <br/> turned into a space and apostrophes escaped so the header stays a
        // valid quoted JavaScript string.
        for (int c = 1; c < GridView1.Rows[GridView1.SelectedIndex].Cells.Count; c++)
        {
          

            if (GridView1.Rows[GridView1.SelectedIndex].Cells[c].Text != "0")
              {    
                // Cell text is inserted into the script as it stands, without parsing.
                data1 += GridView1.Rows[GridView1.SelectedIndex].Cells[c].Text + ",";
                
                    labels += "'" + GridView1.Columns[c].HeaderText.Replace("<br/>", " ").Replace("'", "\\'") + "',";
              
            }
        }
      
                data1 = data1.Substring(0, data1.Length - 1) + "]";
                labels = labels.Substring(0, labels.Length - 1) + "]";
   
       
        string script1 = " $(document).ready(function () { var pie = new RGraph.Pie({ id: 'cvs1', data: " + data1 + ", options: { shadow: true, shadowOffsetx: 0, shadowOffsety: 5, shadowColor: '#aaa', radius: 50, variant: 'donut3d', labels: " + labels + ", labelsSticks: true, labelsSticksLength: 15 } }).draw(); });  ";

        ScriptManager.RegisterClientScriptBlock(this, typeof(string), "new window", (script + script1), true);


    }

    /// <summary>
    /// Handles a cell click for drill-down. The command argument gives the row index, and the
    /// posted event argument gives the column index inserted by RowDataBound. The handler resets
    /// all cell colours, marks the clicked row in blue and the clicked cell in WhiteSmoke, and
    /// stores the aging value and the status code for that column in ViewState. It then loads page
    /// 1 of the details and selects the row so the charts are redrawn.
    /// </summary>
    protected void GridView1_RowCommand1(object sender, GridViewCommandEventArgs e)
    {
        if (e.CommandName.ToString() == "ColumnClick")
        {
            foreach (GridViewRow r in GridView1.Rows)
            {
                if (r.RowType == DataControlRowType.DataRow)
                {
                    for (int i = 0; i < r.Cells.Count; i++)
                    {
                        
                        r.Cells[i].Attributes["style"] = "background-color:White;";
                    }
                }
            }

            int index = Convert.ToInt32(e.CommandArgument.ToString());

            // postEventArgumentID is the Page constant naming the __EVENTARGUMENT form field,
            // which holds the number written into the cell's onclick.
            int clicked_col = Convert.ToInt32(Request.Form[postEventArgumentID].ToString());


            for (int i = 0; i < GridView1.Columns.Count; i++)
            {
                GridView1.Rows[index].Cells[i].Attributes["style"] = "background-color:" + System.Drawing.Color.CornflowerBlue.Name + ";";
            }
            GridView1.Rows[index].Cells[clicked_col].Attributes["style"] = "background-color:" + System.Drawing.Color.WhiteSmoke.Name + ";";
          

            // The "+" is removed so the value can be passed as a number; for example, "90+"
            // becomes "90".
            this.ViewState["Aging_days"] = GridView1.Rows[index].Cells[0].Text.Replace("+", "");

            // Maps the clicked column index to the status code string sent to the detail
            // procedure. A column with no case, such as 25, keeps the status from the previous
            // click.
            switch (clicked_col)
            {
                case 1:
                    this.ViewState["status"] = "0000";
                    break;
                case 2:
                    this.ViewState["status"] = "3011";
                    break;
                case 3:
                    this.ViewState["status"] = "0030";
                    break;
                case 4:
                    this.ViewState["status"] = "0001";
                    break;
                case 5:
                    this.ViewState["status"] = "0070";
                    break;
                case 6:
                    this.ViewState["status"] = "0071";
                    break;
                case 7:
                    this.ViewState["status"] = "0002";
                    break;
                case 8:
                    this.ViewState["status"] = "0003";
                    break;
                case 9:
                    this.ViewState["status"] = "0030";
                    break;
                case 10:
                    this.ViewState["status"] = "0072";
                    break;
                case 11:
                    this.ViewState["status"] = "0073";
                    break;
                case 12:
                    this.ViewState["status"] = "0040";
                    break;
                case 13:
                    this.ViewState["status"] = "0032";
                    break;
                case 14:
                    this.ViewState["status"] = "0033";
                    break;
                case 15:
                    this.ViewState["status"] = "0041";
                    break;
                case 16:
                    this.ViewState["status"] = "0042";
                    break;
                case 17:
                    this.ViewState["status"] = "0043";
                    break;
                case 18:
                    this.ViewState["status"] = "0071";
                    break;
                case 19:
                    this.ViewState["status"] = "0031";
                    break;
                case 20:
                    this.ViewState["status"] = "3012";
                    break;
                case 21:
                    this.ViewState["status"] = "3013";
                    break;
                case 22:
                    this.ViewState["status"] = "0020";
                    break;
                case 23:
                    this.ViewState["status"] = "0050";
                    break;
                case 24:
                    this.ViewState["status"] = "0053";
                    break;

            }
            Panel1.Visible = true;
            // Every new cell click starts at page 1, which also rebuilds the page list.
            loadClaims(10, 1);

            GridView1.SelectedIndex = index;
            GridView1_SelectedIndexChanged(sender, e);
           
        }
    }


    /// <summary>
    /// Loads one page of claim details into GridView2 from claim_process.get_cl_sum_dtl. It uses
    /// the aging days and status saved in ViewState by the last cell click, together with the
    /// current direction flag. The result code, type and message outputs are declared but not read
    /// here.
    /// </summary>
    void loadClaims(int pageSize, int pageNumber)
    {

        string mydbConnection = Helper.dbConnection(); ;
        OracleConnection myConnection = new OracleConnection(mydbConnection);
        myConnection.Open();
        OracleCommand cmd = new OracleCommand();
        cmd.Connection = myConnection;
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "claim_process.get_cl_sum_dtl";

        cmd.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;

        cmd.Parameters.Add("p_Aging_days", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_claim_status", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_on_off_Us_Flag", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_page_size", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_page_num", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        // Variable-length output parameters need a size; 250 is the buffer given to the provider.
        cmd.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;

        cmd.Parameters.Add("p_output", OracleType.Cursor).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_total_pages", OracleType.Number).Direction = ParameterDirection.Output;

        cmd.Parameters["p_Aging_days"].Value = this.ViewState["Aging_days"];
        cmd.Parameters["p_claim_status"].Value = this.ViewState["status"];

        if (rdClaimOn.Checked == true)
        {
            cmd.Parameters["p_on_off_Us_Flag"].Value = "on";
        }
        else if (rdClaimOff.Checked == true)
        {
            cmd.Parameters["p_on_off_Us_Flag"].Value = "off";

        }
        else if (rdClaimOnUS.Checked == true)
        {
            cmd.Parameters["p_on_off_Us_Flag"].Value = "on-us";
        }


        cmd.Parameters["p_page_size"].Value = pageSize;
        cmd.Parameters["p_page_num"].Value = pageNumber;
        cmd.Parameters["p_lang"].Value = "EN";
        cmd.Parameters["p_current_uid"].Value = Session["uid"].ToString();
        OracleDataAdapter ada = new OracleDataAdapter(cmd);
        DataSet ds = new System.Data.DataSet();
        ada.Fill(ds);
        // A total of -1 makes the page count come from the ROW_COUNT column of the first result
        // row. For example, ROW_COUNT 23 with pageSize 10 gives ceiling(2.3) = 3 pages. With no
        // rows the count stays -1, and the list is left empty.
        int pages = int.Parse(cmd.Parameters["p_total_pages"].Value.ToString());
        if (pages == -1)
        {
            if (ds.Tables[0].Rows.Count > 0)
            {
                pages = int.Parse(Math.Ceiling((double.Parse(ds.Tables[0].Rows[0]["ROW_COUNT"].ToString()) / pageSize)).ToString());
            }
        }
        // The connection stays open until after the output parameters are read, since Fill runs
        // first and the total page count is read from the command afterwards.
        myConnection.Close();
        GridView2.DataSource = ds;
        GridView2.DataBind();

        // The page list is rebuilt only for page 1. Choosing a later page therefore keeps the
        // existing list and its selection.
        if (pageNumber == 1)
        {

        ddlPages.Items.Clear();
        for (int i = 1; i <= pages; i++)
        {
            ddlPages.Items.Add(i.ToString());
        }
        }
    }

    /// <summary>
    /// Loads the chosen page with the fixed page size of 10, reusing the ViewState filters from the
    /// last cell click.
    /// </summary>
    protected void ddlPages_SelectedIndexChanged(object sender, EventArgs e)
    {
        loadClaims(10, int.Parse(ddlPages.SelectedValue));
    }
}
