/*
 * Shows ATM replenishment reconciliation summaries for a date and an optional record type, and
 * drills from them into paged ATM lists. Button1_Click fills three summary grids from three
 * procedures. A "v" command on one of them stores a flag (1 match, 2 overage, 3 general) and a
 * status key in ViewState, then calls loadATMList to fill GridView2 and the page list. Page
 * changes and GridView2_RowCreated read that same flag and status pair, so ViewState must be set
 * before any list is bound. A "v" command on a list row builds a query string from its cells and
 * opens a detail page chosen by record type.
 */
using System;
using System.Data;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.OracleClient;
using System.Drawing;
using System.Drawing.Imaging;

public partial class Business_ATMCashReconS : System.Web.UI.Page
{
    /// <summary>
    /// The preset from the query string runs only on the first request. On postbacks the controls
    /// keep their own state.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            loadValues(sender, e);
        }
    }

    /// <summary>
    /// Runs the search straight away when both repl_date and atm_type are in the query string. The
    /// date's characters 0–1 are the year, 2–3 the month and 4–5 the day, and they are rebuilt as
    /// "dd-mm-20yy" for the picker. Substring throws if repl_date is shorter than six characters.
    /// atm_type "009" selects 009, and any other value selects "030".
    /// </summary>
    private void loadValues(object sender, EventArgs e)
    {

        if ((Request.QueryString["repl_date"] != null) && ((Request.QueryString["atm_type"] != null)))
        {
            string dd = Request.QueryString["repl_date"].Substring(4, 2);
            string mm = Request.QueryString["repl_date"].Substring(2, 2);
            string yy = Request.QueryString["repl_date"].Substring(0, 2);
            DatePicker1.date = dd + "-" + mm + "-20" + yy;
            if (Request.QueryString["atm_type"] == "009")
            {
                ddlRecordType.SelectedValue = "009";
            }
            else
            {
                ddlRecordType.SelectedValue = "030";
            }
            // Calls the search handler directly, so the page opens with results as if the button
            // had been pressed.
            Button1_Click(sender, e);
        }
    }

    /// <summary>
    /// Binds the match summary to GridView1, using the same input shape as the other two summary
    /// loaders. Only the p_output cursor is bound, and the result code and message outputs are not
    /// read here.
    /// </summary>
    private void loadResult()
    {

        string connectionString = Helper.dbConnection();
        OracleConnection myConnection = new OracleConnection(connectionString);
        myConnection.Open();
        OracleCommand myCommand = new OracleCommand();
        myCommand.Connection = myConnection;
        myCommand.CommandType = CommandType.StoredProcedure;
        myCommand.CommandText = "ATM_SUMMARY_VIEWER.Get_ATM_Summary_by_Match";
        // input parameters
        myCommand.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_repl_date", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_repl_type", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;

        // return parameters
        myCommand.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        myCommand.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        myCommand.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        myCommand.Parameters.Add("p_output", OracleType.Cursor).Direction = ParameterDirection.Output;

        myCommand.Parameters["p_repl_date"].Value = DatePicker1.date;
        // When the first dropdown item (index 0) is selected, a database NULL is sent instead of a
        // record type, so the procedure receives no type value.
        if (ddlRecordType.SelectedIndex > 0)
        {
            myCommand.Parameters["p_repl_type"].Value = ddlRecordType.SelectedValue;
        }
        else
        {
            myCommand.Parameters["p_repl_type"].Value = OracleString.Null;
        }

        myCommand.Parameters["p_lang"].Value = "EN";
        // Session["uid"] must be set, or ToString throws before the query runs.
        myCommand.Parameters["p_current_uid"].Value = Session["uid"].ToString();

        OracleDataAdapter objAdapter = new OracleDataAdapter(myCommand);
        DataSet dtSet = new DataSet();
        objAdapter.Fill(dtSet);

        myConnection.Close();
        GridView1.DataSource = dtSet;
        GridView1.DataBind();

    }

    /// <summary>
    /// Binds the overage summary to GridView3. Its parameters match loadResult, including the NULL
    /// record type for index 0.
    /// </summary>
    private void loadResult1()
    {

        string connectionString = Helper.dbConnection();
        OracleConnection myConnection = new OracleConnection(connectionString);
        myConnection.Open();
        OracleCommand myCommand = new OracleCommand();
        myCommand.Connection = myConnection;
        myCommand.CommandType = CommandType.StoredProcedure;
        myCommand.CommandText = "ATM_SUMMARY_VIEWER.Get_ATM_Summary_by_Overage";
        // input parameters
        myCommand.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_repl_date", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_repl_type", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;

        // return parameters
        myCommand.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        myCommand.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        myCommand.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        myCommand.Parameters.Add("p_output", OracleType.Cursor).Direction = ParameterDirection.Output;

        myCommand.Parameters["p_repl_date"].Value = DatePicker1.date;
        if (ddlRecordType.SelectedIndex > 0)
        {
            myCommand.Parameters["p_repl_type"].Value = ddlRecordType.SelectedValue;
        }
        else
        {
            myCommand.Parameters["p_repl_type"].Value = OracleString.Null;
        }

        myCommand.Parameters["p_lang"].Value = "EN";
        myCommand.Parameters["p_current_uid"].Value = Session["uid"].ToString();

        OracleDataAdapter objAdapter = new OracleDataAdapter(myCommand);
        DataSet dtSet = new DataSet();
        objAdapter.Fill(dtSet);

        myConnection.Close();
        GridView3.DataSource = dtSet;
        GridView3.DataBind();

    }

    /// <summary>
    /// Binds the general summary to gvGL. Its status keys drive the flag 3 drill-down.
    /// </summary>
    private void loadResult2()
    {

        string connectionString = Helper.dbConnection();
        OracleConnection myConnection = new OracleConnection(connectionString);
        myConnection.Open();
        OracleCommand myCommand = new OracleCommand();
        myCommand.Connection = myConnection;
        myCommand.CommandType = CommandType.StoredProcedure;
        myCommand.CommandText = "ATM_SUMMARY_VIEWER.get_atm_summary";
        // input parameters
        myCommand.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_repl_date", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_repl_type", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;

        // return parameters
        myCommand.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        myCommand.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        myCommand.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        myCommand.Parameters.Add("p_output", OracleType.Cursor).Direction = ParameterDirection.Output;

        myCommand.Parameters["p_repl_date"].Value = DatePicker1.date;
        if (ddlRecordType.SelectedIndex > 0)
        {
            myCommand.Parameters["p_repl_type"].Value = ddlRecordType.SelectedValue;
        }
        else
        {
            myCommand.Parameters["p_repl_type"].Value = OracleString.Null;
        }

        myCommand.Parameters["p_lang"].Value = "EN";
        myCommand.Parameters["p_current_uid"].Value = Session["uid"].ToString();

        OracleDataAdapter objAdapter = new OracleDataAdapter(myCommand);
        DataSet dtSet = new DataSet();
        objAdapter.Fill(dtSet);

        myConnection.Close();
        gvGL.DataSource = dtSet;
        gvGL.DataBind();

    }


    /// <summary>
    /// Hides the drill-down panel so no list from an earlier search stays on screen. The three
    /// loaders then run one after another, each opening and closing its own connection.
    /// </summary>
    protected void Button1_Click(object sender, EventArgs e)
    {
        pnlResult.Visible = true;
        pnlBR.Visible = false;

        loadResult();
        loadResult1();
        loadResult2();
    }

    /// <summary>
    /// The clicked row's DataKey is the status passed to the match list procedure. Flag 1 is stored
    /// before binding because GridView2_RowCreated reads it while rows are created. The status is
    /// stored afterwards, which works because RowCreated reads the status only for flag 3.
    /// </summary>
    protected void GridView1_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        if (e.CommandName.Equals("v"))
        {
            lblATMList.Text = "";
            int rIndex = int.Parse(e.CommandArgument.ToString());
            string status = GridView1.DataKeys[rIndex].Value.ToString();
            pnlBR.Visible = true;
            ViewState["flag"] = 1;
            loadATMList(1, status, Helper.gridSize(), 1);
            ViewState["status"] = status;
        }
    }

    /// <summary>
    /// This is the same drill-down as GridView1's, but flag 2 selects the overage list procedure
    /// and its p_recon_status parameter.
    /// </summary>
    protected void GridView3_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        if (e.CommandName.Equals("v"))
        {
            lblATMList.Text = "";
            int rIndex = int.Parse(e.CommandArgument.ToString());
            string status = GridView3.DataKeys[rIndex].Value.ToString();
            pnlBR.Visible = true;
            ViewState["flag"] = 2;
            loadATMList(2, status, Helper.gridSize(), 1);
            ViewState["status"] = status;
        }
    }

    /// <summary>
    /// Flags 1 and 2 pick fixed procedures. Flag 3 picks one of five procedures by status "1" to
    /// "5". Only flag 1 sends the status as p_record_status, and the other flags use
    /// p_recon_status. The page size and page number are passed through, so the database returns
    /// just the requested page, along with p_total_pages.
    /// </summary>
    private void loadATMList(int flag, string status, int pageSize, int pageNumber)
    {

        string connectionString = Helper.dbConnection();
        OracleConnection myConnection = new OracleConnection(connectionString);
        myConnection.Open();
        OracleCommand myCommand = new OracleCommand();
        myCommand.Connection = myConnection;
        myCommand.CommandType = CommandType.StoredProcedure;
        if (flag == 1)
        {
            myCommand.CommandText = "ATM_SUMMARY_VIEWER.Get_ATM_List_by_Match";
        }
        else if (flag == 2)
        {
            myCommand.CommandText = "ATM_SUMMARY_VIEWER.Get_ATM_List_by_Overage";
        }
        else
        {
            switch (status)
            {
                case "1":
                    myCommand.CommandText = "ATM_SUMMARY_VIEWER.get_active_atm_list";
                    break;
                case "2":
                    myCommand.CommandText = "ATM_SUMMARY_VIEWER.get_replenished_atm_list";
                    break;
                case "3":
                    myCommand.CommandText = "ATM_SUMMARY_VIEWER.get_atm_EJ_Avl_GL_Miss";
                    break;
                case "4":
                    myCommand.CommandText = "ATM_SUMMARY_VIEWER.get_atm_EJ_Miss_GL_Avl";
                    break;
                case "5":
                    myCommand.CommandText = "ATM_SUMMARY_VIEWER.get_atm_gl_entry_approved";
                    break;
            }
        }


        // input parameters
        myCommand.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_repl_date", OracleType.VarChar).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_repl_type", OracleType.VarChar).Direction = ParameterDirection.Input;
        if (flag == 1)
        {
            myCommand.Parameters.Add("p_record_status", OracleType.VarChar).Direction = ParameterDirection.Input;
        }
        else
        {
            myCommand.Parameters.Add("p_recon_status", OracleType.VarChar).Direction = ParameterDirection.Input;
        }
        myCommand.Parameters.Add("p_page_size", OracleType.Number).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_page_num", OracleType.Number).Direction = ParameterDirection.Input;
        myCommand.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;

        // return parameters
        myCommand.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        myCommand.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        myCommand.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        myCommand.Parameters.Add("p_output", OracleType.Cursor).Direction = ParameterDirection.Output;
        myCommand.Parameters.Add("p_total_pages", OracleType.Number).Direction = ParameterDirection.Output;


        myCommand.Parameters["p_repl_date"].Value = DatePicker1.date;
        if (ddlRecordType.SelectedIndex > 0)
        {
            myCommand.Parameters["p_repl_type"].Value = ddlRecordType.SelectedValue;
        }
        else
        {
            myCommand.Parameters["p_repl_type"].Value = OracleString.Null;
        }
        if (flag == 1)
        {
            myCommand.Parameters["p_record_status"].Value = status;
        }
        else
        {
            myCommand.Parameters["p_recon_status"].Value = status;
        }
        myCommand.Parameters["p_page_size"].Value = pageSize;
        myCommand.Parameters["p_page_num"].Value = pageNumber;
        myCommand.Parameters["p_lang"].Value = "EN";
        myCommand.Parameters["p_current_uid"].Value = Session["uid"].ToString();

        OracleDataAdapter objAdapter = new OracleDataAdapter(myCommand);
        DataSet dtSet = new DataSet();
        objAdapter.Fill(dtSet);
        int pageCount = int.Parse(myCommand.Parameters["p_total_pages"].Value.ToString());
        // A total of -1 means the procedure gave no page count. It is then derived from the first
        // row's ROW_COUNT: for example, 45 rows at a page size of 20 gives ceiling(2.25) = 3
        // pages. If there are no rows, pageCount stays -1 and the page list gets no items.
        if (pageCount == -1 && dtSet.Tables[0].Rows.Count > 0)
        {
            // Math.Ceiling returns a double, so it is turned into a string and parsed back to an
            // int.
            pageCount = int.Parse(Math.Ceiling(double.Parse(dtSet.Tables[0].Rows[0]["ROW_COUNT"].ToString())
                / pageSize).ToString());
        }

        myConnection.Close();
        GridView2.DataSource = dtSet;
        GridView2.DataBind();

        // The page list is rebuilt only when page 1 is loaded, which is every new drill-down.
        // Loading a later page keeps the existing items and the user's selection.
        if (pageNumber == 1)
        {
            ddlPages.Items.Clear();
            for (int i = 1; i <= pageCount; i++)
            {
                ddlPages.Items.Add(i.ToString());
            }
        }

    }


    /// <summary>
    /// Reuses the flag and status saved by the last drill-down to fetch the chosen page. ViewState
    /// must already hold both values, or ToString throws.
    /// </summary>
    protected void ddlPages_SelectedIndexChanged(object sender, EventArgs e)
    {
        string status = ViewState["status"].ToString();
        int flag = int.Parse(ViewState["flag"].ToString());
        loadATMList(flag, status, Helper.gridSize(), int.Parse(ddlPages.SelectedValue));
    }
    /// <summary>
    /// Hides only the list panel. The summary grids stay as they are.
    /// </summary>
    protected void btnCancel_Click(object sender, EventArgs e)
    {
        pnlBR.Visible = false;
    }
    /// <summary>
    /// Reads the row by cell position: 1 ATM number, 2 record type, 3–4 previous replenishment date
    /// and time, 5–6 replenishment date and time, 8–9 opening and closing balances, 12 currency.
    /// Cells rendered as "&amp;nbsp;" are left out of the query string. The status, type, currency
    /// and balances are added only when the stored status is "4".
    /// </summary>
    protected void GridView2_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        if (e.CommandName.Equals("v"))
        {
            int rIndex = int.Parse(e.CommandArgument.ToString());
            string atm_no = GridView2.Rows[rIndex].Cells[1].Text;
            string rec_type = GridView2.Rows[rIndex].Cells[2].Text;
            string pReplDate = GridView2.Rows[rIndex].Cells[3].Text;
            string pReplTime = GridView2.Rows[rIndex].Cells[4].Text;
            string ReplDate = GridView2.Rows[rIndex].Cells[5].Text;
            string ReplTime = GridView2.Rows[rIndex].Cells[6].Text;
            string openingBalance = GridView2.Rows[rIndex].Cells[8].Text;
            string closingBalance = GridView2.Rows[rIndex].Cells[9].Text;
            string replCurrency = GridView2.Rows[rIndex].Cells[12].Text;
            StringBuilder b = new StringBuilder();
            if (!atm_no.Equals("&nbsp;"))
            {
                // Only the last four characters of the ATM number are passed on. Substring throws
                // if the cell text is shorter than four characters.
                atm_no = atm_no.Substring(atm_no.Length - 4);
                b.Append("atmno=" + atm_no + "&");
            }
            if (!pReplDate.Equals("&nbsp;"))
            {
                b.Append("pReplDate=" + pReplDate + "&");
            }
            if (!pReplTime.Equals("&nbsp;"))
            {
                b.Append("pReplTime=" + pReplTime + "&");
            }
            if (!ReplDate.Equals("&nbsp;"))
            {
                b.Append("ReplDate=" + ReplDate + "&");
            }
            if (!ReplTime.Equals("&nbsp;"))
            {
                b.Append("ReplTime=" + ReplTime + "&");
            }
            if (ViewState["status"].Equals("4"))
            {
                b.Append("status=" + ViewState["status"] + "&");
                if (!rec_type.Equals("&nbsp;"))
                {
                    b.Append("type=" + rec_type + "&");
                }
                if (!replCurrency.Equals("&nbsp;"))
                {
                    b.Append("replCurrency=" + replCurrency + "&");
                }
                if (!openingBalance.Equals("&nbsp;"))
                {
                    b.Append("openingBalance=" + openingBalance + "&");
                }
                if (!closingBalance.Equals("&nbsp;"))
                {
                    b.Append("closingBalance=" + closingBalance + "&");
                }
            }
            string parameter = b.ToString();
            // Every field is appended with a trailing "&", so the last one is trimmed. For
            // example, "atmno=1234&ReplDate=x&" becomes "atmno=1234&ReplDate=x".
            parameter = parameter.TrimEnd(new char[] { '&' });
            // "Dispense" opens Repl_1.aspx and "Deposit" opens Repl_2.aspx. Any other record type
            // registers no script, so no window opens.
            if (rec_type.Equals("Dispense"))
            {
                ScriptManager.RegisterClientScriptBlock(this, typeof(string), "new window", "window.open('Repl_1.aspx?" + parameter + "','Replineshment')", true);
            }
            else if (rec_type.Equals("Deposit"))
            {
                ScriptManager.RegisterClientScriptBlock(this, typeof(string), "new window", "window.open('Repl_2.aspx?" + parameter + "','Replineshment')", true);
            }
        }
    }
    /// <summary>
    /// Runs for every header and data row each time rows are created, including when they are
    /// rebuilt on postback, so column visibility is reapplied each time. Cells 10 and 12 are hidden
    /// in every case. ViewState["flag"] must be set before GridView2 creates any row.
    /// </summary>
    protected void GridView2_RowCreated(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.Header
               || e.Row.RowType == DataControlRowType.DataRow)
        {
            e.Row.Cells[10].Visible = false;
            e.Row.Cells[12].Visible = false;
            // For flag 3, the status chooses the columns. Status 1 hides cells 3–9 and 11.
            // Statuses 2, 3 and 5 show cells 3–6, 8, 9 and 11. Status 4 is the same except that
            // cells 3 and 4 are hidden. Cells 8 and 9 are first shown, and then each case sets
            // them again.
            if (ViewState["flag"].ToString() == "3")
            {
                e.Row.Cells[8].Visible = true;
                e.Row.Cells[9].Visible = true;
                switch (ViewState["status"].ToString())
                {
                    case "1":
                        e.Row.Cells[3].Visible = false;
                        e.Row.Cells[4].Visible = false;
                        e.Row.Cells[5].Visible = false;
                        e.Row.Cells[6].Visible = false;
                        e.Row.Cells[7].Visible = false;
                        e.Row.Cells[8].Visible = false;
                        e.Row.Cells[9].Visible = false;
                        e.Row.Cells[11].Visible = false;
                        break;
                    case "2":
                        e.Row.Cells[3].Visible = true;
                        e.Row.Cells[4].Visible = true;
                        e.Row.Cells[5].Visible = true;
                        e.Row.Cells[6].Visible = true;
                        e.Row.Cells[7].Visible = false;
                        e.Row.Cells[8].Visible = true;
                        e.Row.Cells[9].Visible = true;
                        e.Row.Cells[11].Visible = true;
                        break;
                    case "3":
                        e.Row.Cells[3].Visible = true;
                        e.Row.Cells[4].Visible = true;
                        e.Row.Cells[5].Visible = true;
                        e.Row.Cells[6].Visible = true;
                        e.Row.Cells[7].Visible = false;
                        e.Row.Cells[8].Visible = true;
                        e.Row.Cells[9].Visible = true;
                        e.Row.Cells[11].Visible = true;
                        break;
                    case "4":
                        e.Row.Cells[3].Visible = false;
                        e.Row.Cells[4].Visible = false;
                        e.Row.Cells[5].Visible = true;
                        e.Row.Cells[6].Visible = true;
                        e.Row.Cells[7].Visible = false;
                        e.Row.Cells[8].Visible = true;
                        e.Row.Cells[9].Visible = true;
                        e.Row.Cells[11].Visible = true;
                        break;
                    case "5":
                        e.Row.Cells[3].Visible = true;
                        e.Row.Cells[4].Visible = true;
                        e.Row.Cells[5].Visible = true;
                        e.Row.Cells[6].Visible = true;
                        e.Row.Cells[7].Visible = false;
                        e.Row.Cells[8].Visible = true;
                        e.Row.Cells[9].Visible = true;
                        e.Row.Cells[11].Visible = true;
                        break;
                }
            }
            else
            {
                // For flags 1 and 2, the balance cells 8–9 are hidden. Cells 3–7 and 11 keep the
                // visibility they were created with.
                e.Row.Cells[8].Visible = false;
                e.Row.Cells[9].Visible = false;
                e.Row.Cells[10].Visible = false;
            }
        }
    }
    /// <summary>
    /// Changing the record type hides the results until the search runs again, so the grids never
    /// show data for a type other than the one selected.
    /// </summary>
    protected void ddlRecordType_SelectedIndexChanged(object sender, EventArgs e)
    {
        pnlResult.Visible = false;
    }
    /// <summary>
    /// The status is stored in ViewState before loadATMList because, for flag 3,
    /// GridView2_RowCreated reads it while binding. The heading is chosen from the status, and the
    /// final else covers "5" and any other value.
    /// </summary>
    protected void gvGL_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        if (e.CommandName.Equals("v"))
        {
            ViewState["status"] = "";
            lblATMList.Text = "";
            int rIndex = int.Parse(e.CommandArgument.ToString());
            string status = gvGL.DataKeys[rIndex].Value.ToString();
            lblATMList.Visible = true;
            lblATMList.Text = "";
            if (status.Equals("1"))
            {
                lblATMList.Text = "Active ATM List";
            }
            else if (status.Equals("2"))
            {
                lblATMList.Text = "Replenished ATM List";
            }
            else if (status.Equals("3"))
            {
                lblATMList.Text = "EJ Availabe, GL Missing ATM List";
            }
            else if (status.Equals("4"))
            {
                lblATMList.Text = "EJ Missing, GL Available ATM List";
            }
            else
            {
                lblATMList.Text = "GL MANUAL ENTRY IS APPROVED ATM List";
            }
            pnlBR.Visible = true;
            ViewState["flag"] = 3;
            ViewState["status"] = status;
            loadATMList(3, status, Helper.gridSize(), 1);
        }
    }
    /// <summary>
    /// Highlights the selected summary row in light blue and resets every other row to white. Each
    /// selection change repaints all rows.
    /// </summary>
    protected void gvGL_SelectedIndexChanged(object sender, EventArgs e)
    {
        foreach (GridViewRow row in gvGL.Rows)
        {
            if (row.RowIndex == gvGL.SelectedIndex)
            {
                row.BackColor = ColorTranslator.FromHtml("#A1DCF2");
            }
            else
            {
                row.BackColor = ColorTranslator.FromHtml("#FFFFFF");
            }
        }
    }
}
