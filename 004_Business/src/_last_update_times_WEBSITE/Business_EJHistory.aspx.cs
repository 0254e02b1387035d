/*
 * Looks up the run history for one ATM number through a stored procedure, binds one page of it to
 * GridView1, and fills ddlPages with page numbers when page 1 is loaded. Button1 starts a search
 * at page 1, and ddlPages moves to another page; both re-read txtATM. The "e" row command copies a
 * row's terminal id and dates into pnlBR. Save then passes those values to a second procedure that
 * updates the replenishment date. Both calls send the session uid and the language "EN".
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

public partial class Business_EJHistory : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
    }
    /// <summary>
    /// Runs the history query for pageNumber and binds the cursor returned in p_output to
    /// GridView1. Callers count pages from 1. p_total_pages must come back as a whole number, or
    /// int.Parse throws before the grid is bound.
    /// </summary>
    void loadResult(string ATMno, int pageSize, int pageNumber)
    {
        string dbConnStr = Helper.dbConnection();
        OracleConnection conn = new OracleConnection(dbConnStr);
        try
        {
        conn.Open();
        OracleCommand cmd = new OracleCommand();
        cmd.Connection = conn;
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "EJ_RUN_HISTORY_VIEWER.Get_EJ_Runs";

        cmd.Parameters.Add("p_current_uid",
            OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_atm_num",
            OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_page_size",
            OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_page_num",
            OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_lang",
           OracleType.VarChar).Direction = ParameterDirection.Input;

        cmd.Parameters.Add("p_res_code",
            OracleType.Number).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_type",
            OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_msg",
            OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_output",
            OracleType.Cursor).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_total_pages",
            OracleType.Number).Direction = ParameterDirection.Output;

        cmd.Parameters["p_atm_num"].Value = ATMno;
        cmd.Parameters["p_page_size"].Value = pageSize;
        cmd.Parameters["p_page_num"].Value = pageNumber;
        cmd.Parameters["p_lang"].Value = "EN";
        // Needs a uid in the session; if it is missing, ToString throws before the procedure runs,
        // and the finally block still closes the connection.
        cmd.Parameters["p_current_uid"].Value = Session["uid"].ToString();


        OracleDataAdapter da = new OracleDataAdapter(cmd);
        DataSet ds = new DataSet();

        // Fill runs the procedure and copies the cursor rows into the DataSet; p_total_pages can
        // only be read after this call.
        da.Fill(ds);

        int total_pages = int.Parse(cmd.Parameters["p_total_pages"].Value.ToString());
        conn.Close();

        GridView1.DataSource = ds;
        GridView1.DataBind();

        // Only page 1 rebuilds the page list, so paging through ddlPages keeps its items and
        // selection. For example, total_pages 3 gives the items "1", "2" and "3", and 0 leaves the
        // list empty.
        if (pageNumber == 1)
        {
            ddlPages.Items.Clear();
            for (int i = 1; i <= total_pages; i++)
            {
                ddlPages.Items.Add(i.ToString());
            }
        }
        }
        finally
        {
            conn.Close();
        }
    }
    protected void Button1_Click(object sender, EventArgs e)
    {
        // A new search always starts at page 1 so the page list is rebuilt for the ATM number now
        // in txtATM.
        loadResult(txtATM.Text, Helper.gridSize(), 1);
        pnlResult.Visible = true;
    }
    protected void ddlPages_SelectedIndexChanged(object sender, EventArgs e)
    {
        // The edit panel is hidden because its values came from a row of the page being replaced.
        pnlBR.Visible = false;
        loadResult(txtATM.Text, Helper.gridSize(), int.Parse(ddlPages.SelectedValue));
    }
    protected void GridView1_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        // Only the "e" command is handled. CommandArgument carries the row index within the
        // current page, and it is used both for DataKeys and for Rows.
        if (e.CommandName.Equals("e"))
        {
            int index = int.Parse(e.CommandArgument.ToString());
            string term_id = GridView1.DataKeys[index].Value.ToString();
            // Cells 1 and 2 are read as rendered text, so saveBR receives the dates in whatever
            // format the grid displayed.
            string cut_off = GridView1.Rows[index].Cells[1].Text;
            string repl_date = GridView1.Rows[index].Cells[2].Text;

            pnlBR.Visible = true;
            pnlBR.Enabled = true;

            txtTerminal.Text = term_id;
            txtCutOff.Text = cut_off;
            txtRepl.Text = repl_date;

            // TextBox1 keeps the row's replenishment date as loaded, while txtRepl holds whatever
            // is in it when Save is clicked. saveBR sends the first as p_lastrun_replenishment and
            // the second as p_new_repl_date.
            TextBox1.Text = repl_date;

        }
    }
    protected void btnCancel_Click(object sender, EventArgs e)
    {
        pnlBR.Visible = false;
    }
    protected void btnSave_Click(object sender, EventArgs e)
    {

        string error = "";
        bool check = saveBR(ref error);


        if (check)
        {
            lblError.ForeColor = System.Drawing.Color.DarkGreen;
            lblError.Text = "Transaction saved";
        }
        else
            lblError.Text = error;


        // The panel closes after Save whether the update succeeded or not. On failure lblError
        // shows the procedure's p_res_msg, and the colour is changed only on success.
        pnlBR.Visible = false;
    }

    /// <summary>
    /// Sends the terminal id, cut-off and both replenishment dates from the edit panel as text into
    /// DateTime parameters. Returns true only when p_res_code converts to the string "0". error
    /// receives p_res_msg on success too.
    /// </summary>
    bool saveBR(ref string error)
    {
        string dbConnStr = Helper.dbConnection();
        OracleConnection conn = new OracleConnection(dbConnStr);
        try
        {
        conn.Open();
        OracleCommand cmd = new OracleCommand();
        cmd.Connection = conn;
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "EJ_RUN_HISTORY_VIEWER.Update_EJ_Repl_date";

        cmd.Parameters.Add("p_current_uid",
            OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_term_id",
            OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_lastrun_cutoff",
            OracleType.DateTime).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_lastrun_replenishment",
            OracleType.DateTime).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_new_repl_date",
            OracleType.DateTime).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_lang",
           OracleType.VarChar).Direction = ParameterDirection.Input;

        cmd.Parameters.Add("p_res_code",
            OracleType.Number).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_type",
            OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_msg",
            OracleType.VarChar, 250).Direction = ParameterDirection.Output;


        cmd.Parameters["p_term_id"].Value = txtTerminal.Text;
        cmd.Parameters["p_lastrun_cutoff"].Value = txtCutOff.Text;
        cmd.Parameters["p_lastrun_replenishment"].Value = TextBox1.Text;
        cmd.Parameters["p_new_repl_date"].Value = txtRepl.Text;
        cmd.Parameters["p_lang"].Value = "EN";
        cmd.Parameters["p_current_uid"].Value = Session["uid"].ToString();


        cmd.ExecuteNonQuery();

        conn.Close();

        string res_code = cmd.Parameters["p_res_code"].Value.ToString();
        error = cmd.Parameters["p_res_msg"].Value.ToString();

        if (res_code == "0")
        {
            return true;
        }
        else
        {
            return false;
        }
        }
        finally
        {
            conn.Close();
        }
    }
}
