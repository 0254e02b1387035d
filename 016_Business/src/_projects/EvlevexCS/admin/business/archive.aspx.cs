/*
 * Admin page for database archiving settings, driven entirely by procedures in the archive_db
 * package. On first load it reads three numeric archive parameters: the first fills txtDays, the
 * second is kept in ViewState as the smallest allowed day count, and the third fills txtRecords.
 * Saving checks the entered days against that minimum, writes them back, runs the estimate
 * procedure and re-reads the parameters so the fields show current values. The other buttons
 * enable or disable the archive schedule or start an archive run. Each database call opens its own
 * connection from Helper.dbConnectionLive and closes it when done.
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

public partial class Business_Archive : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // Authentication runs before any database read, on every request including postbacks.
        SecurityAgent.AuthenticateArchive();
        // Loading only on the first request keeps a value the user typed into txtDays across
        // postbacks, and ViewState["min"] stays available for btnSave_Click.
        if (!IsPostBack)
        {
            getNumberOfDays();
            loadJobs();
        }
        // Click handlers run after Page_Load, so a message they set is shown for that response and
        // cleared on the next request.
        lblError.Text = "";
    }
    private void loadJobs()
    {
    }
    private void getEstimate()
    {
        String connInfo = Helper.dbConnectionLive();
        OracleConnection conn = new OracleConnection(connInfo);
        conn.Open();
        OracleCommand objCommand = new OracleCommand();
        objCommand.Connection = conn;
        objCommand.CommandType = CommandType.StoredProcedure;
        objCommand.CommandText = "archive_db.estimate_num_recs";
        objCommand.Parameters.Add("recs_num", OracleType.Number).Direction = ParameterDirection.Output;
        objCommand.ExecuteNonQuery();
        conn.Close();
    }
    private void getNumberOfDays()
    {
        String connInfo = Helper.dbConnectionLive();
        OracleConnection conn = new OracleConnection(connInfo);
        conn.Open();
        OracleCommand objCommand = new OracleCommand();
        objCommand.Connection = conn;
        objCommand.CommandType = CommandType.StoredProcedure;
        objCommand.CommandText = "archive_db.get_archive_par";
        objCommand.Parameters.Add("par1", OracleType.Number).Direction = ParameterDirection.Output;
        objCommand.Parameters.Add("par2", OracleType.Number).Direction = ParameterDirection.Output;
        objCommand.Parameters.Add("par3", OracleType.Number).Direction = ParameterDirection.Output;
        // Fill executes the procedure; the three output parameters hold their values once it
        // returns, and the DataSet itself is not used.
        OracleDataAdapter da = new OracleDataAdapter(objCommand);
        DataSet ds= new DataSet();
        da.Fill(ds);
        String par1 = objCommand.Parameters["par1"].Value.ToString();
        // Storing the minimum in ViewState lets btnSave_Click validate without another database
        // round trip.
        this.ViewState["min"] = objCommand.Parameters["par2"].Value.ToString();
        String par3 = objCommand.Parameters["par3"].Value.ToString();
        conn.Close();
        txtDays.Text = par1;
        txtRecords.Text = par3;
    }
    private void setNumberOfDays()
    {
        String connInfo = Helper.dbConnectionLive();
        OracleConnection conn = new OracleConnection(connInfo);
        conn.Open();
        OracleCommand objCommand = new OracleCommand();
        objCommand.Connection = conn;
        objCommand.CommandType = CommandType.StoredProcedure;
        objCommand.CommandText = "archive_db.update_archive_par";
        // The raw txtDays text is passed; btnSave_Click has already checked that it parses as an
        // Int32 and is not below the minimum.
        objCommand.Parameters.Add("par2", OracleType.Number).Direction = ParameterDirection.Input;
        objCommand.Parameters["par2"].Value = txtDays.Text;
        objCommand.ExecuteNonQuery();
        conn.Close();
    }
    private void startArchive()
    {
        String connInfo = Helper.dbConnectionLive();
        OracleConnection conn = new OracleConnection(connInfo);
        conn.Open();
        OracleCommand objCommand = new OracleCommand();
        objCommand.Connection = conn;
        objCommand.CommandType = CommandType.StoredProcedure;
        objCommand.CommandText = "archive_db.start_archive_process";
        objCommand.ExecuteNonQuery();
        conn.Close();
    }
    protected void btnSave_Click(object sender, EventArgs e)
    {
        if (txtDays.Text.Length == 0) { lblError.Text = "please enter a number"; return; }
        Int32 numDays;
        if (!Int32.TryParse(txtDays.Text, out numDays)) { lblError.Text = "please enter a number"; return; }
        // ViewState["min"] is set by getNumberOfDays on the first load.
        Int32 min = Int32.Parse(this.ViewState["min"].ToString());
        // The check is strictly less-than: with min 30, an entry of 20 shows "Number of days must
        // be bigger than : 30" and saves nothing, while 30 is accepted.
        if (numDays < min) { lblError.Text = "Number of days must be bigger than : " + min; return; }
        setNumberOfDays();
        lblError.Text = "Number of days saved";
        // The estimate procedure runs after the save, and getNumberOfDays then refreshes txtDays,
        // txtRecords and the stored minimum.
        getEstimate();
        getNumberOfDays();
    }
    protected void btnEnable_Click(object sender, EventArgs e)
    {
        enableArchive();
    }
    protected void btnDisable_Click(object sender, EventArgs e)
    { 
        disableArchive();
    }
    protected void btnArchive_Click(object sender, EventArgs e)
    {
        startArchive();
        lblError.Text = "Arhive started";
    }
    protected void Timer1_Tick(object sender, EventArgs e)
    {
        loadJobs();
    }
    /// <summary>
    /// Calls a parameterless procedure; enableArchive and disableArchive differ only in the
    /// procedure name.
    /// </summary>
    private void enableArchive()
    {
        String connInfo = Helper.dbConnectionLive();
        OracleConnection conn = new OracleConnection(connInfo);
        conn.Open();
        OracleCommand objCommand = new OracleCommand();
        objCommand.Connection = conn;
        objCommand.CommandType = CommandType.StoredProcedure;
        objCommand.CommandText = "archive_db.enable_Archive_schedule";
        objCommand.ExecuteNonQuery();
        conn.Close();
    }
    private void disableArchive()
    {
        String connInfo = Helper.dbConnectionLive();
        OracleConnection conn = new OracleConnection(connInfo);
        conn.Open();
        OracleCommand objCommand = new OracleCommand();
        objCommand.Connection = conn;
        objCommand.CommandType = CommandType.StoredProcedure;
        objCommand.CommandText = "archive_db.disable_Archive_schedule";
        objCommand.ExecuteNonQuery();
        conn.Close();
    }
}
