/*
 * Runs and tracks a database settlement job from one page. On first load, loadDates fills ddlDates
 * from a stored procedure. A button click runs Execute, reads the progress percentage once through
 * getStatus and turns on Timer1. Each later tick calls getStatus again and refreshes the label.
 * Every helper opens its own Oracle connection from Helper.dbConnection and closes it before
 * returning, so no connection is shared between calls.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.OracleClient;

public class POS_POSMonitor : System.Web.UI.Page
{
    protected ScriptManager ScriptManager1;
    protected DropDownList ddlDates;
    protected Button btnExecute;
    protected Label lblError;
    protected Label lblProgressBar;
    protected Timer Timer1;
    protected UpdatePanel UpdatePanel1;

    protected void Page_Load(object sender, EventArgs e)
    {
        // Binding only on the first request keeps the user's choice; rebinding on every postback
        // could reset SelectedValue before the click and tick handlers read it.
        if (!IsPostBack)
        {
            loadDates();
        }
    }
    protected void btnExecute_Click(object sender, EventArgs e)
    {
        string strPercentage = "";
        string strError = "";

        Execute(this.ddlDates.SelectedValue, ref strError);
        lblError.Text = strError;

        getStatus(this.ddlDates.SelectedValue, ref strPercentage);
        this.lblProgressBar.Text = strPercentage.ToString();

        // After this, the timer keeps polling getStatus, and nothing on this page turns it off
        // again.
        Timer1.Enabled = true;
    }
    private void loadDates()
    {
        string connectionString = Helper.dbConnection();
        OracleConnection conn = new OracleConnection(connectionString);

        conn.Open();

        OracleCommand cmd = new OracleCommand();
        cmd.Connection = conn;
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "pos_settelment_monitor.get_ptlf_files";
        // The procedure returns its rows through this output cursor, and the adapter reads that
        // cursor into a table in the DataSet.
        cmd.Parameters.Add("p_output", OracleType.Cursor).Direction = ParameterDirection.Output;

        OracleDataAdapter da = new OracleDataAdapter(cmd);
        DataSet ds = new DataSet();
        da.Fill(ds);

        this.ddlDates.DataSource = ds;
        this.ddlDates.DataBind();

        conn.Close();
    }
    private void getStatus(string date, ref string percent)
    {
        string connectionString = Helper.dbConnection();
        OracleConnection conn = new OracleConnection(connectionString);

        conn.Open();
        try
        {

        OracleCommand cmd = new OracleCommand();
        cmd.Connection = conn;
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "pos_settelment_monitor.display_percent";
        cmd.Parameters.Add("p_date", OracleType.VarChar).Direction = ParameterDirection.Input;
        // Of the three output numbers, only p_percent is read back.
        cmd.Parameters.Add("p_tot_num", OracleType.Number).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_calc_num", OracleType.Number).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_percent", OracleType.Number).Direction = ParameterDirection.Output;

        cmd.Parameters["p_date"].Value = date;
        cmd.ExecuteNonQuery();

        // If the procedure returns a database null, this yields an empty string rather than
        // throwing.
        percent = cmd.Parameters["p_percent"].Value.ToString();
        }
        finally
        {
            // The finally block closes the connection even if the call fails, which matters
            // because this method runs on every timer tick.
            conn.Close();
        }
    }
    private void Execute(string date, ref string error)
    {
        string connectionString = Helper.dbConnection();
        OracleConnection conn = new OracleConnection(connectionString);

        conn.Open();

        OracleCommand cmd = new OracleCommand();
        cmd.Connection = conn;
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "pos_settelment_monitor.execute_next_pos";
        // No parameters are sent, so the date argument never reaches the procedure, and the
        // procedure alone picks what it runs.
        cmd.ExecuteNonQuery();

        conn.Close();
    }
    protected void Timer1_Tick(object sender, EventArgs e)
    {
        string strPercentage = "";
        // Each tick is a partial postback, and the dropdown keeps its selection across it, so the
        // same date is polled each time.
        getStatus(this.ddlDates.SelectedValue, ref strPercentage);
        this.lblProgressBar.Text = strPercentage.ToString();
    }
}
