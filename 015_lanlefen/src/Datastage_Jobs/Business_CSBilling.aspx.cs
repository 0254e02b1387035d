/*
 * Lets a user pick a card-scheme billing product and a date, upload its billing file, pass it to
 * an external loader, and then review loaded files and settlement totals. Choosing a scheme fills
 * hidden text boxes with the product's job parameters from the database. Later lookups read those
 * boxes, the date picker and the dropdown instead of taking arguments. Search and upload both end
 * in loadFLSummary, which reads the processing log to decide whether to offer a summary upload, a
 * quarterly breakdown upload, or nothing. Viewing a loaded file runs Response_Settlements, which
 * fetches the file number first and then fills the USD and SAR grids, totals and conversion rate.
 * State that must last across postbacks lives in labels such as LblFLStatus, LblLSettlements and
 * LblFileNumber, because instance fields start at their defaults on every request.
 */
using System;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.IO;
using System.Data.OracleClient;

public partial class Business_CSBilling : System.Web.UI.Page
{
    //Global Variables
    public static bool start;
    /// <summary>
    /// Set by loadFLSummary to 1 when summary rows exist and the log status is "002", and to 0 when
    /// rows exist with another status; Search reads it straight afterwards. As an instance field it
    /// starts at 0 on each request, so a search that finds no rows leaves 0 and the upload controls
    /// are shown.
    /// </summary>
    public int status;
    /// <summary>
    /// fname is the file-name prefix sent to GET_CS_BILL_FileInfo together with ftype;
    /// GetFileNumber sets "VISA_BILL_" with M or Q, and GetQBFileNumber sets "VISA_BILL_" with QB.
    /// </summary>
    public String fname;
    public String ftype; //Visa: Q -Quarterly M - Monthly, QB - Breakdown
    /// <summary>
    /// Set from txtfilentype in the "d" row command just before the search URL is built.
    /// </summary>
    public String cardscheme;
    /// <summary>
    /// Processing status of the scheme's summary file for the chosen date, filled by
    /// FileUploadingStatus or VerifyFileUploadingStatus; loadFLSummary treats "002" as processed,
    /// and it is "" when no log row matches.
    /// </summary>
    public string fustatus;
    /// <summary>
    /// Filled together by QB_FileUploadingStatus from the first matching breakdown log row, or both
    /// set to "" when there is none; BreakdownFileResults filters on qb_fileno and loadFLSummary
    /// checks qb_fustatus for "002".
    /// </summary>
    public string qb_fileno, qb_fustatus; //QB_Breakdown

    //File Data
    public String flcode;
    public String fltype;
    /// <summary>
    /// Code and description (with flcode above) copied by GetFileLookup from
    /// lkp_file_process_types; GetFPStatus uses the code as File_Type and the description as a
    /// FILE_NAME prefix.
    /// </summary>
    public String fldesc;

    /// <summary>
    /// Authentication runs on every request, postbacks included, before any handler. The dropdown
    /// is bound only on the first request, because its items and selection are carried across
    /// postbacks by view state.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        SecurityAgent.AuthenticateArchive();
        if (!IsPostBack)
        {
            LoadCardScheme();
            start = false;
        }
    }
    
    #region Search functions
    /// <summary>
    /// The stored procedure returns a ref cursor through p_output_PRD, which the adapter reads into
    /// the DataSet's first table for binding. The placeholder at index 0 is why every handler
    /// treats SelectedIndex 0 as "no scheme chosen".
    /// </summary>
    private void LoadCardScheme()
    {
        String oradb = Helper.dbConnection();

        OracleConnection conn = new OracleConnection(oradb);
        conn.Open();
        // 1.  create a command object identifying the stored procedure 
        OracleCommand cmd = new OracleCommand();
        cmd.Connection = conn;
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "CS_SETTL_INFO_EDITOR.Get_CSBILL_Product_Lookup";

        cmd.Parameters.Add("p_output_PRD", OracleType.Cursor).Direction = ParameterDirection.Output;



        OracleDataAdapter da = new OracleDataAdapter(cmd);
        DataSet ds = new DataSet();

        da.Fill(ds);

        ddlCScheme.DataSource = ds;
        ddlCScheme.DataBind();
        // Inserted after DataBind so that binding does not replace it; it pushes every real scheme
        // down one index.
        ddlCScheme.Items.Insert(0, "------ Card Scheme ------");
        conn.Close();
    }
    #endregion

    #region event handlers
    /// <summary>
    /// A new date clears every result grid and message before searching again, so grids from the
    /// previous date never stay next to the new ones.
    /// </summary>
    protected void txtscsdate_TextChanged(object sender, EventArgs e)
    {
        Clear();
        Search();
    }

    protected void btnSearch_Click(object sender, EventArgs e)
    {
        Clear();
        Search();
    }

    /// <summary>
    /// Empties the error text, the settlements-loaded flag, all three result grids with their
    /// panels, and LblQBFProcess, but keeps the scheme, date and upload controls. Resetting
    /// LblLSettlements to "" makes the next "v" row command fetch settlements again instead of only
    /// reshowing the panel.
    /// </summary>
    public void Clear()
    {
        lbl_error.Text = "";
        LblLSettlements.Text = "";

        GV_FileLS.DataSource = null;
        GV_FileLS.DataBind();
        pnl_FLSResults.Visible = false;

        GV_BFileLS.DataSource = null;
        GV_BFileLS.DataBind();
        pnl_BreakdownFR.Visible = false;

        GV_Settlements_USD.DataSource = null;
        GV_Settlements_USD.DataBind();

        GV_Settlements_SAR.DataSource = null;
        GV_Settlements_SAR.DataBind();
        pnlSettlements.Visible = false;

        LblQBFProcess.Text = "";
    }

    /// <summary>
    /// Returns the form to its starting state: placeholder scheme, empty date, upload controls
    /// hidden, grids and panels emptied. It does not touch lbl_error or LblLSettlements, which
    /// Clear does reset.
    /// </summary>
    protected void btnReset_Click(object sender, EventArgs e)
    {
        ExceptionUtility.LogEvent_Errors(0, "", "btnReset_Click", "Start Reset");

        ddlCScheme.SelectedIndex = 0;
        dtp_scsdate.date = "";
        fu_label.Visible = false;
        fileupload.Visible = false;
        btnUpload.Visible = false;

        GV_FileLS.DataSource = null;
        GV_FileLS.DataBind();
        pnl_FLSResults.Visible = false;

        GV_BFileLS.DataSource = null;
        GV_BFileLS.DataBind();
        pnl_BreakdownFR.Visible = false;

        GV_Settlements_USD.DataSource = null;
        GV_Settlements_USD.DataBind();

        GV_Settlements_SAR.DataSource = null;
        GV_Settlements_SAR.DataBind();
        pnlSettlements.Visible = false;

        LblQBFProcess.Text = "";

        ExceptionUtility.LogEvent_Errors(0, "", "btnReset_Click", "End Reset");
    }

    /// <summary>
    /// Needs a scheme other than the placeholder and a non-empty date; otherwise it only sets an
    /// error message. loadFLSummary sets status and LblFLStatus, and the branches below choose the
    /// upload controls from them.
    /// </summary>
    public void Search()
    {
        ExceptionUtility.LogEvent_Errors(0, "", "btnSearch_Click", "Start Search");

        if (ddlCScheme.SelectedIndex != 0)
        {
            if (dtp_scsdate.date != "")
            {
                loadFLSummary();

                // status 1 with LblFLStatus empty means a processed summary with no breakdown
                // step, so the upload is hidden. status 0 covers rows with another status or no
                // rows at all, so a summary upload is offered. status 1 with LblFLStatus "1" is
                // the quarterly breakdown stage, and neither branch changes the controls
                // loadFLSummary already set.
                if (status == 1 && LblFLStatus.Text == "")
                {
                    fu_label.Visible = false;
                    fileupload.Visible = false;
                    btnUpload.Visible = false;
                }
                else if (status == 0)
                {
                    Lbl_FileName.Text = "Choose File:";
                    fu_label.Visible = true;
                    fileupload.Visible = true;
                    btnUpload.Visible = true;
                }
            }
            else
            {
                lbl_error.Text = "Please Choose the Date";
            }
        }
        else
        {
            lbl_error.Text = "Please Choose a Card Scheme";
        }

        ExceptionUtility.LogEvent_Errors(0, "", "btnSearch_Click", "End Search");
    }

    /// <summary>
    /// Checks the scheme, the date and whether a file is present, in that order, each with its own
    /// message. The name must contain exactly one dot and end in .csv or .xls. The match is exact,
    /// so ".CSV" is refused. Accepted files go to the summary loader when LblFLStatus is "", or to
    /// the breakdown loader when it is "1"; with any other value nothing is loaded.
    /// </summary>
    protected void btnUpload_Click(object sender, EventArgs e)
    {
        ExceptionUtility.LogEvent_Errors(0, "", "btnUpload_Click", "Start File Loading");

        if (ddlCScheme.SelectedIndex != 0)
        {
            if (dtp_scsdate.date != "")
            {
                if (FileUpload1.HasFile)
                {
                    try
                    {
                        string[] allowedExtensions = { "csv", "xls" };

                        string fileExtension = System.IO.Path.GetExtension(FileUpload1.PostedFile.FileName);
                        bool isValidFile = false;

                        // Splitting on '.' counts the name parts. "bill.csv" gives 2 and passes,
                        // while "bill.xls.csv" gives 3 and is refused before the extension test.
                        int fnsplit = FileUpload1.FileName.Split('.').Length;
                        if (fnsplit > 2)
                        {
                            lbl_error.Text = "Uploaded file has more than one extension. Please check the file and upload again"; return;
                        }

                        for (int i = 0; i < allowedExtensions.Length; i++)
                        {
                            if (fileExtension == "." + allowedExtensions[i])
                            {
                                isValidFile = true;
                                break;
                            }
                        }
                        if (!isValidFile)
                        {
                            lbl_error.Text = "Invalid File. Please upload a File with extension " + String.Join(" / ", allowedExtensions);
                        }
                        else
                        {
                            if (LblFLStatus.Text == "")
                            {
                                loadFiles();
                            }
                            else if (LblFLStatus.Text == "1")
                            {
                                loadBreakdownFiles();
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Catches exceptions from either loader path that escape that path's own
                        // handlers, logs them and shows their message.
                        ExceptionUtility.LogException(ex);
                        lbl_error.Text = ex.Message;
                    }
                    
               }
                else
                {
                    lbl_error.Text = "Please Choose a File";
                }
            }
            else
            {
                lbl_error.Text = "Please Choose the Date";
            }
        }
        else
        {
            lbl_error.Text = "Please Choose a Card Scheme";
        }

        ExceptionUtility.LogEvent_Errors(0, "", "btnUpload_Click", "End File Loading");
    }

    /// <summary>
    /// Choosing the placeholder does nothing. Otherwise GetJobName must run before Search, because
    /// loadFLSummary and the status queries read txtfilentype and txtjobname, which GetJobName
    /// fills.
    /// </summary>
    protected void ddlCScheme_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (ddlCScheme.SelectedIndex != 0)
        {
            Clear();
            GetJobName();
            Search();
        }
    }

    #endregion
    
    #region Function to load Hidden Job Related Parameters
    /// <summary>
    /// Calls List_CSBill_PrdJobName with the selected scheme value and copies the product id,
    /// file-name type and job name into hidden text boxes. Each output is copied only when
    /// non-empty, so an empty output leaves that box's earlier text, possibly from a previously
    /// chosen scheme.
    /// </summary>
    public void GetJobName()
    {
        try
        {
            String oradb = Helper.dbConnection();

            OracleConnection conn = new OracleConnection(oradb);
            conn.Open();
            // 1.  create a command object identifying the stored procedure 
            OracleCommand cmd = new OracleCommand();
            cmd.Connection = conn;
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.CommandText = "CS_SETTL_INFO_EDITOR.List_CSBill_PrdJobName";

            // 2. define parameters used in command object
            cmd.Parameters.Add("P_PrdName", OracleType.VarChar).Direction = ParameterDirection.Input;

            cmd.Parameters.Add("P_PrdID", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
            cmd.Parameters.Add("P_Filename_Type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
            cmd.Parameters.Add("P_Prd_Job_name", OracleType.VarChar, 250).Direction = ParameterDirection.Output;

            cmd.Parameters["P_PrdName"].Value = ddlCScheme.SelectedValue;
            cmd.ExecuteNonQuery();

            if (cmd.Parameters["P_PrdID"].Value.ToString() != "")
            { txtproductid.Text = cmd.Parameters["P_PrdID"].Value.ToString(); }
            if (cmd.Parameters["P_Filename_Type"].Value.ToString() != "")
            { txtfilentype.Text = cmd.Parameters["P_Filename_Type"].Value.ToString(); }
            if (cmd.Parameters["P_Prd_Job_name"].Value.ToString() != "")
            { txtjobname.Text = cmd.Parameters["P_Prd_Job_name"].Value.ToString(); }

            conn.Close();

        }
        catch (Exception ex)
        {
            ExceptionUtility.LogException(ex);
            lbl_error.Text = ex.Message;
        }
    }
    #endregion

    #region File Loading
    //Summary files
    private void loadFiles()
    {
        // GetCSName yields the loader directory for the current job, "DBJOB" or "EXCEPTION". The
        // upload is saved under the CSLoader_Files setting joined with that name before any check
        // on it. The external loader is then called with the CSLoader setting, the chosen date and
        // the same name.
        String loadFile;

        loadFile = GetCSName(ddlCScheme.SelectedValue);
        ExceptionUtility.LogEvent_Errors(0, "", "btnUpload_Click", "Load '" + loadFile + "' File");

        string StrFolderpath = Path.Combine(ConfigurationSettings.AppSettings["CSLoader_Files"], loadFile);

        //Save Uploaded File
        FileUpload1.SaveAs(Path.Combine(StrFolderpath, Path.GetFileName(FileUpload1.PostedFile.FileName)));

        String errresult = "";

        // The length test passes for a directory name and also for "DBJOB" and "EXCEPTION"; only
        // an empty or one-character name reaches the "Failed to find" message.
        if (loadFile.Length > 1)
        {
            try
            {
                EvlevexCSLoader.EJCSLoader objCSLoader = new EvlevexCSLoader.EJCSLoader();
                ExceptionUtility.LogEvent_Errors(0, "", "btnStart_Click", "Before dll Call");
                objCSLoader.Load_CS(ConfigurationSettings.AppSettings["CSLoader"], dtp_scsdate.date, loadFile, out errresult);

                // The backup-folder message is shown as the same green success text. Any other
                // loader message is shown exactly as returned.
                if (errresult == "Process Completed Successfully!!" || errresult == "Unable to Move Files to Backup folder!")
                {
                    lbl_error.ForeColor = System.Drawing.Color.DarkGreen;
                    lbl_error.Text = "Process Completed Successfully!!";
                }
                else
                {
                    lbl_error.Text = errresult;
                }

                ExceptionUtility.LogEvent_Errors(0, "", "btnStart_Click", "dll Call Response" + errresult);
            }
            catch (Exception ex)
            {
                ExceptionUtility.LogException(ex);
                lbl_error.Text = "Exception: Please Refer to application Log";
            }
        }
        else
        {
            lbl_error.Text = "Failed to find relevent Job";
        }

        // The summary grid is reloaded whatever the loader returned, even after an exception, so
        // the grid shows the log state the loader left.
        loadFLSummary();

        ExceptionUtility.LogEvent_Errors(0, "", "btnUpload_Click", "End '" + loadFile + "' File");
    }

    //Breakdown files
    private void loadBreakdownFiles()
    {
        // The loader name is fixed to "VISA_BILL_QB" while the file is saved in the "VISA_BILL_Q"
        // folder under CSLoader_Files, so this path does not go through GetCSName. The outer catch
        // covers failures in the save and in the logging around it.
        try
        {
            string loadFile = "VISA_BILL_QB";
            ExceptionUtility.LogEvent_Errors(0, "", "btnUpload_Click", "Load '" + loadFile + "' File");

            string folder_path = Path.Combine(ConfigurationSettings.AppSettings["CSLoader_Files"], "VISA_BILL_Q");

            string file_path = Path.Combine(folder_path, Path.GetFileName(FileUpload1.PostedFile.FileName));
            //Save Uploaded File
            FileUpload1.SaveAs(file_path);

            String errresult = "";

            if (loadFile.Length > 1)
            {
                try
                {
                    EvlevexCSLoader.EJCSLoader objCSLoader = new EvlevexCSLoader.EJCSLoader();
                    ExceptionUtility.LogEvent_Errors(0, "", "btnStart_Click", "Before dll Call");
                    objCSLoader.Load_CS(ConfigurationSettings.AppSettings["CSLoader"], dtp_scsdate.date, loadFile, out errresult);

                    // Breakdown rows are shown first, and the panel is then forced visible even if
                    // BreakdownFileResults found none and hid it. loadFLSummary then refreshes the
                    // summary grid and may run BreakdownFileResults again if the breakdown is
                    // logged as "002".
                    BreakdownFileResults();
                    pnl_BreakdownFR.Visible = true;
                    loadFLSummary();

                    if (errresult == "Process Completed Successfully!!" || errresult == "Unable to Move Files to Backup folder!")
                    {
                        lbl_error.ForeColor = System.Drawing.Color.DarkGreen;
                        lbl_error.Text = "Process Completed Successfully!!";
                    }
                    else
                    {
                        lbl_error.Text = errresult;
                    }

                    ExceptionUtility.LogEvent_Errors(0, "", "btnStart_Click", "dll Call Response" + errresult);
                }
                catch (Exception ex)
                {
                    ExceptionUtility.LogException(ex);
                    lbl_error.Text = "Exception: Please Refer to application Log";
                }
            }
            else
            {
                lbl_error.Text = "Failed to find relevent Job";
            }

            ExceptionUtility.LogEvent_Errors(0, "", "btnUpload_Click", "End '" + loadFile + "' File");
        }
        catch (Exception ex)
        {
            ExceptionUtility.LogException(ex);
            lbl_error.Text = ex.Message;
        }
    }

    //Breakdown results
    private void BreakdownFileResults()
    {
        // Reads the Cardschemes_Tran_VisaQBrk rows for qb_fileno, sending "" when
        // QB_FileUploadingStatus has not set it in this request. Rows whose upper-cased
        // CARD_TYPE_1 contains "CARD" anywhere are left out, so "Debit card" is dropped and
        // "CLASSIC" is kept.
        try
        {
            string oradb = Helper.dbConnection();
            System.Data.OracleClient.OracleConnection conn = new System.Data.OracleClient.OracleConnection(oradb);
            conn.Open();

            System.Data.OracleClient.OracleCommand cmd = new System.Data.OracleClient.OracleCommand();
            cmd.Connection = conn;
            cmd.CommandType = CommandType.Text;
            cmd.CommandText = "SELECT * FROM Cardschemes_Tran_VisaQBrk WHERE FILE_NUMBER = :file_number AND UPPER(CARD_TYPE_1) NOT LIKE '%CARD%'";
            cmd.Parameters.AddWithValue("file_number", qb_fileno ?? "");

            OracleDataAdapter da = new OracleDataAdapter(cmd);

            DataSet ds = new DataSet();
            da.Fill(ds);

            // With rows, the grid is bound and the panel shown. With none, the panel is hidden and
            // the grid is not rebound, so it keeps what it last held.
            if (ds.Tables[0].Rows.Count != 0)
            {
                pnl_BreakdownFR.Visible = true;
                GV_BFileLS.DataSource = ds;
                GV_BFileLS.DataBind();
            }
            else
            {
                pnl_BreakdownFR.Visible = false;
            }
            // Columns 1 and 8 are hidden in both cases. These indexes need the grid markup to
            // declare at least nine columns; a shorter list throws into the catch below.
            GV_BFileLS.Columns[1].Visible = false;
            GV_BFileLS.Columns[8].Visible = false;

            conn.Close();
        }
        catch (Exception ex)
        {
            ExceptionUtility.LogException(ex);
            lbl_error.Text = ex.Message;
        }
    }
    
    /// <summary>
    /// Runs the breakdown processing for the current date through Fill_VisaBilling_QB_Recs.
    /// </summary>
    protected void btnProcess_Click(object sender, EventArgs e)
    {
        Fill_VisaBilling_QB_Recs();
    }

    //Get Job Name
    public String GetCSName(String job_name)
    {
        // Reads application_jobs for the job named in txtjobname, as filled by GetJobName; the
        // job_name argument is not used in the query. The adapter opens and closes the connection
        // itself. If the first row's LOAD_TYPE is "DLL", the method returns that row's directroy
        // value, or null when the column holds a database null. Any other load type, or no row,
        // returns "DBJOB". An exception shows its message and returns "EXCEPTION".
        DataTable rdt = new DataTable();
        try
        {
            String oradb = Helper.dbConnection();
            OracleConnection conn = new OracleConnection(oradb);

            OracleCommand sqlcmd = new OracleCommand();
            sqlcmd.CommandText = "select * from application_jobs where job_name = :job_name";
            sqlcmd.Parameters.AddWithValue("job_name", txtjobname.Text);
            sqlcmd.Connection = conn;

            OracleDataAdapter dap = new OracleDataAdapter(sqlcmd);
            dap.Fill(rdt);

            if (rdt.Rows.Count > 0)
            {
                if (((rdt.Rows[0]["LOAD_TYPE"]) as string) == "DLL")
                    return (rdt.Rows[0]["directroy"] as string);
                else return "DBJOB";
            }
            else return "DBJOB";
        }
        catch (Exception ex)
        {
            ExceptionUtility.LogException(ex);
            lbl_error.Text = ex.Message;
            return "EXCEPTION";
        }
    }
    #endregion

    #region get file processing details
    /// <summary>
    /// Looks up the file process type whose LFPT_FILENAME_TYPE equals GetCSName's result, so a DLL
    /// job matches by its directory name and other jobs match by "DBJOB". The first row supplies
    /// flcode and fldesc, no row sets both to "", and an exception leaves them as they were.
    /// </summary>
    public void GetFileLookup()
    {
        DataTable rdt1 = new DataTable();
        try
        {
            String oradb = Helper.dbConnection();
            OracleConnection conn = new OracleConnection(oradb);

            OracleCommand sqlcmd = new OracleCommand();
            sqlcmd.CommandText = "select * from lkp_file_process_types where LFPT_FILENAME_TYPE = :filename_type";
            sqlcmd.Parameters.AddWithValue("filename_type", GetCSName(txtjobname.Text) ?? "");
            sqlcmd.Connection = conn;

            OracleDataAdapter dap = new OracleDataAdapter(sqlcmd);
            dap.Fill(rdt1);

            if (rdt1.Rows.Count > 0)
            {
                flcode = rdt1.Rows[0]["LFPT_CODE"].ToString();
                fldesc = rdt1.Rows[0]["LFPT_CODE_DESCRIPTION"].ToString();
            }
            else
            {
                flcode = "";
                fldesc = "";
            }
        }
        catch (Exception ex)
        {
            ExceptionUtility.LogException(ex);
            lbl_error.Text = ex.Message;
        }

    }

    /// <summary>
    /// Needs GetFileLookup first, for flcode and fldesc. The log query matches the file type, the
    /// date as FILE_ID, and names beginning with fldesc. Only the first row returned counts: status
    /// "002" hides btnGenerate, and any other status or no row shows it. This visibility is
    /// separate from btnGenerate.Enabled, which ConvertionRate and btnGenerate_Click set.
    /// </summary>
    public void GetFPStatus()
    {
        GetFileLookup();

        DataTable rdt = new DataTable();
        try
        {
            String oradb = Helper.dbConnection();
            OracleConnection conn = new OracleConnection(oradb);

            OracleCommand sqlcmd = new OracleCommand();
            sqlcmd.CommandText = "select * from File_Process_Log where File_Type = :file_type AND FILE_ID = :file_id AND FILE_NAME LIKE :file_name || '%'";
            sqlcmd.Parameters.AddWithValue("file_type", flcode ?? "");
            sqlcmd.Parameters.AddWithValue("file_id", dtp_scsdate.date);
            sqlcmd.Parameters.AddWithValue("file_name", fldesc ?? "");
            sqlcmd.Connection = conn;

            OracleDataAdapter dap = new OracleDataAdapter(sqlcmd);
            dap.Fill(rdt);

            if (rdt.Rows.Count > 0)
            {
                if (rdt.Rows[0]["PROCESSING_STATUS"].ToString() == "002")
                {
                    btnGenerate.Visible = false;
                }
                else
                {
                    btnGenerate.Visible = true;
                }
            }
            else
            {
                btnGenerate.Visible = true;
            }
        }
        catch (Exception ex)
        {
            ExceptionUtility.LogException(ex);
            lbl_error.Text = ex.Message;
        }
    }
    #endregion

    #region Start Job

    /// <summary>
    /// Calls APPLICATION_MONITOR.Start_Load_Job with the job name from txtjobname, the chosen date,
    /// language "EN" and the user id from Session["uid"]; that entry must be present, or ToString
    /// throws. Output values can still be read from the parameters after the connection closes.
    /// p_res_msg goes to the error reference, and only a p_res_code of "0" returns true.
    /// </summary>
    private bool startJob(ref string error)
    {
        // 
        // Using PL/SQL proceduree start the job
        //
        String oradb = Helper.dbConnection();

        OracleConnection conn = new OracleConnection(oradb);
        conn.Open();
        // 1.  create a command object identifying the stored procedure 
        OracleCommand cmd = new OracleCommand();
        cmd.Connection = conn;
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "APPLICATION_MONITOR.Start_Load_Job";

        // 2. define parameters used in command object
        cmd.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_job_name", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_file_date", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_file_type", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_all_files", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;


        //// 3. add parameter values and 
        ////    execute command
        cmd.Parameters["p_job_name"].Value = txtjobname.Text;
        cmd.Parameters["p_file_date"].Value = dtp_scsdate.date;
        cmd.Parameters["p_file_type"].Value = OracleString.Null;
        cmd.Parameters["p_all_files"].Value = "Y";
        cmd.Parameters["p_file_type"].Value = "";
        cmd.Parameters["p_all_files"].Value = "N";
        cmd.Parameters["p_lang"].Value = "EN";
        cmd.Parameters["p_current_uid"].Value = Session["uid"].ToString();        
        cmd.ExecuteNonQuery();



        // 5. close connection
        conn.Close();

        String _0kNOk = cmd.Parameters["p_res_code"].Value.ToString();
        error = cmd.Parameters["p_res_msg"].Value.ToString();
        if (_0kNOk.Equals("0"))
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    #endregion

    #region Gridview Functions
    /// <summary>
    /// "v" shows settlements. The first time, when LblLSettlements is not "1", it fetches them
    /// through Response_Settlements, sets Generate's visibility and marks them loaded. It then
    /// rebinds the summary grid so that GV_FileLS_RowDataBound enables each row's details button.
    /// Later "v" clicks only show the panel again, with no query. "vb" switches to the breakdown
    /// panel without any query.
    /// </summary>
    protected void GV_FileLS_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        if (e.CommandName.Equals("v"))
        {
            LblQBFProcess.Text = "";

            if (LblLSettlements.Text == "1")
            {
                pnlSettlements.Visible = true;
                pnl_BreakdownFR.Visible = false;
            }
            else
            {
                Response_Settlements();
                GetFPStatus();
                pnlSettlements.Visible = true;
                pnl_BreakdownFR.Visible = false;
                LblLSettlements.Text = "1";
                loadFLSummary();
            }
        }

        if (e.CommandName.Equals("vb"))
        {
            pnl_BreakdownFR.Visible = true;
            pnlSettlements.Visible = false;
        }

        if (e.CommandName.Equals("d"))
        {
            // CommandArgument holds the row index, which picks that row's data key. Helper.getDate
            // turns the key into the date sent to SettlSearch.aspx, together with the hidden
            // file-name type, in a new window.
            int index = Convert.ToInt32(e.CommandArgument.ToString());
            String date;
            date = Helper.getDate(GV_FileLS.DataKeys[index].Value.ToString());

            cardscheme = txtfilentype.Text;

            ScriptManager.RegisterClientScriptBlock((Page)this, typeof(string), "new window", "window.open('SettlSearch.aspx?cs=" + QueryArg(cardscheme) + "&fdate=" + QueryArg(date) + "','Redirect')", true);
        }
    }

    /// <summary>
    /// "r" builds report parameters from the date, LblFileNumber and the clicked row's first cell.
    /// Only the two Visa schemes map to report ids, 1013 for monthly and 1014 for quarterly. Any
    /// other scheme opens nothing but still logs the start and end.
    /// </summary>
    protected void GV_Settlements_SAR_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        if (e.CommandName.Equals("r"))
        {
            ExceptionUtility.LogEvent_Errors(0, "", "btnGenReport_Click", "Start");

            int index = Convert.ToInt32(e.CommandArgument.ToString());

            GridViewRow row = GV_Settlements_SAR.Rows[index];
            string file_date = dtp_scsdate.date;
            string file_number = LblFileNumber.Text;
            string card_type = row.Cells[0].Text;

            if (ddlCScheme.SelectedValue == "VISA BILL MONTHLY")
            {                
                string parms = "rpt=" + "1013" + // 1013 - Monthly
                                "&p1=" + QueryArg(file_date) +
                                "&p2=" + QueryArg(file_number) +
                                "&p3=" + QueryArg(card_type);

                ScriptManager.RegisterClientScriptBlock((Page)this, typeof(string), "new window", "window.open('../Reports/Default.aspx?" + parms + "','Report')", true);
            }
            else if (ddlCScheme.SelectedValue == "VISA BILL QUARD")
            {
                string parms = "rpt=" + "1014" +  // 1014 - Quarterly
                                "&p1=" + QueryArg(file_date) +
                                "&p2=" + QueryArg(file_number) +
                                "&p3=" + QueryArg(card_type);

                ScriptManager.RegisterClientScriptBlock((Page)this, typeof(string), "new window", "window.open('../Reports/Default.aspx?" + parms + "','Report')", true);
            }
            
            ExceptionUtility.LogEvent_Errors(0, "", "btnGenReport_Click", "End");
        }
    }

    /// <summary>
    /// Hides cells 1 and 2 in header and data rows as each row is created. loadFLSummary hides the
    /// same footer cells after binding, so every row keeps the same width.
    /// </summary>
    protected void GV_FileLS_RowCreated(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.Header || e.Row.RowType == DataControlRowType.DataRow)
        {
            e.Row.Cells[1].Visible = false;
            e.Row.Cells[2].Visible = false;
        }
    }

    /// <summary>
    /// The button rules apply in order, and each later rule overrides the earlier ones. MC BILL
    /// rows hide the summary and breakdown buttons. Other schemes show summary and enable details
    /// only once LblLSettlements is "1". A "Failed" status then hides summary and breakdown and
    /// disables details. Last, a name containing "VISA_BILL_QB_" shows only the breakdown button,
    /// so a failed breakdown row still shows it.
    /// </summary>
    protected void GV_FileLS_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            if (ddlCScheme.SelectedValue == "MC BILL")
            {
                ((Button)e.Row.FindControl("btn_summary")).Visible = false;
                ((Button)e.Row.FindControl("btn_breakdown")).Visible = false;
            }
            else
            {
                ((Button)e.Row.FindControl("btn_summary")).Visible = true;
                ((Button)e.Row.FindControl("btn_details")).Enabled = false;
                ((Button)e.Row.FindControl("btn_breakdown")).Visible = false;
                if(LblLSettlements.Text == "1")
                {
                    ((Button)e.Row.FindControl("btn_details")).Enabled = true;
                }
            }

            if (e.Row.Cells[5].Text == "Failed")
            {
                ((Button)e.Row.FindControl("btn_summary")).Visible = false;
                ((Button)e.Row.FindControl("btn_details")).Enabled = false;
                ((Button)e.Row.FindControl("btn_breakdown")).Visible = false;
            }

            if (e.Row.Cells[0].Text.Contains("VISA_BILL_QB_"))
            {
                ((Button)e.Row.FindControl("btn_breakdown")).Visible = true;
                ((Button)e.Row.FindControl("btn_summary")).Visible = false;
                ((Button)e.Row.FindControl("btn_details")).Visible = false;
            }

            // Status colour: "Successful" is green, "Status" is black, and any other text,
            // "Failed" included, is red.
            if (e.Row.Cells[5].Text == "Successful")
            {
                e.Row.Cells[5].ForeColor = System.Drawing.Color.Green;
            }
            else if (e.Row.Cells[5].Text == "Status")
            {
                e.Row.Cells[5].ForeColor = System.Drawing.Color.Black;
            }
            else
            {
                e.Row.Cells[5].ForeColor = System.Drawing.Color.Red;
            }
        }
    }

    /// <summary>
    /// When the grid has rows, its header is moved into a thead section. The guard keeps away from
    /// HeaderRow, which can be null when nothing was bound.
    /// </summary>
    protected void GV_FileLS_PreRender(object sender, EventArgs e)
    {
        if (GV_FileLS.Rows.Count > 0)
        {
            GV_FileLS.UseAccessibleHeader = true;
            GV_FileLS.HeaderRow.TableSection = TableRowSection.TableHeader;
        }
    }

    /// <summary>
    /// Same header handling for the breakdown grid.
    /// </summary>
    protected void GV_BFileLS_PreRender(object sender, EventArgs e)
    {
        if (GV_BFileLS.Rows.Count > 0)
        {
            GV_BFileLS.UseAccessibleHeader = true;
            GV_BFileLS.HeaderRow.TableSection = TableRowSection.TableHeader;
        }
    }

    /// <summary>
    /// Cleans amount cells 3 to 7. Spaces and HTML-encoded quote marks are removed first; then an
    /// empty cell, which renders as "&amp;nbsp;", or a lone "-" becomes "0.00". For example,
    /// "&amp;quot; 1,250.00&amp;quot;" becomes "1,250.00". Removing spaces first leaves
    /// "&amp;nbsp;" intact, since it contains no spaces.
    /// </summary>
    protected void GV_BFileLS_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            e.Row.Cells[3].Text = e.Row.Cells[3].Text.Replace(" ", "").Replace("&quot;", "");
            e.Row.Cells[4].Text = e.Row.Cells[4].Text.Replace(" ", "").Replace("&quot;", "");
            e.Row.Cells[5].Text = e.Row.Cells[5].Text.Replace(" ", "").Replace("&quot;", "");
            e.Row.Cells[6].Text = e.Row.Cells[6].Text.Replace(" ", "").Replace("&quot;", "");
            e.Row.Cells[7].Text = e.Row.Cells[7].Text.Replace(" ", "").Replace("&quot;", "");

            if (e.Row.Cells[3].Text == "&nbsp;" || e.Row.Cells[3].Text == "-")
            {
                e.Row.Cells[3].Text = "0.00";
            }

            if (e.Row.Cells[4].Text == "&nbsp;" || e.Row.Cells[4].Text == "-")
            {
                e.Row.Cells[4].Text = "0.00";
            }

            if (e.Row.Cells[5].Text == "&nbsp;" || e.Row.Cells[5].Text == "-")
            {
                e.Row.Cells[5].Text = "0.00";
            }

            if (e.Row.Cells[6].Text == "&nbsp;" || e.Row.Cells[6].Text == "-")
            {
                e.Row.Cells[6].Text = "0.00";
            }

            if (e.Row.Cells[7].Text == "&nbsp;" || e.Row.Cells[7].Text == "-")
            {
                e.Row.Cells[7].Text = "0.00";
            }

        }
    }

    /// <summary>
    /// For the quarterly Visa scheme only, a card type of "GENERAL" is shown as "VISA ACQUIRING";
    /// only the displayed cell changes.
    /// </summary>
    protected void GV_Settlements_USD_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            if (ddlCScheme.SelectedValue == "VISA BILL QUARD")
            {
                if (e.Row.Cells[0].Text == "GENERAL")
                {
                    e.Row.Cells[0].Text = "VISA ACQUIRING";
                }
            }
        }
    }

    /// <summary>
    /// Same relabelling as the USD grid, applied to the SAR grid.
    /// </summary>
    protected void GV_Settlements_SAR_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            if (ddlCScheme.SelectedValue == "VISA BILL QUARD")
            {
                if (e.Row.Cells[0].Text == "GENERAL")
                {
                    e.Row.Cells[0].Text = "VISA ACQUIRING";
                }
            }
        }
    }
    #endregion

    protected void ddlPages_SelectedIndexChanged(object sender, EventArgs e)
    {

    }

    #region Status Modules (FileUploadingStatus)
    //status check
    public void FileUploadingStatus()
    {
        // First looks for a log row in status 002 whose File_Id contains the hidden file-name type
        // followed by at least one more character, because '_' in LIKE matches any single
        // character. For type "ABC", "XABC1" matches but "ABC" alone does not. A match sets
        // fustatus to "002"; with no match, VerifyFileUploadingStatus repeats the search without
        // the status filter.
        DataTable rdt = new DataTable();
        try
        {
            String oradb = Helper.dbConnection();
            OracleConnection conn = new OracleConnection(oradb);

            OracleCommand sqlcmd = new OracleCommand();
            sqlcmd.CommandText = "select * from channels_process_log where File_Id Like '%' || :file_type || '_%' AND File_Date = :file_date AND PROCESSING_STATUS = 002";
            sqlcmd.Parameters.AddWithValue("file_type", txtfilentype.Text);
            sqlcmd.Parameters.AddWithValue("file_date", dtp_scsdate.date);
            sqlcmd.Connection = conn;

            OracleDataAdapter dap = new OracleDataAdapter(sqlcmd);
            dap.Fill(rdt);

            if (rdt.Rows.Count > 0)
            {
                fustatus = rdt.Rows[0]["PROCESSING_STATUS"].ToString();
            }
            else
            {
                VerifyFileUploadingStatus();
            }
        }
        catch (Exception ex)
        {
            ExceptionUtility.LogException(ex);
            lbl_error.Text = ex.Message;
        }
    }

    /// <summary>
    /// Same match on file-name type and date, at any status, and the first returned row's status
    /// goes into fustatus. No row sets fustatus to "" and clears LblFLStatus, which ends
    /// breakdown-upload mode in btnUpload_Click.
    /// </summary>
    public void VerifyFileUploadingStatus()
    {
        DataTable rdt = new DataTable();
        try
        {
            String oradb = Helper.dbConnection();
            OracleConnection conn = new OracleConnection(oradb);

            OracleCommand sqlcmd = new OracleCommand();
            sqlcmd.CommandText = "select * from channels_process_log where File_Id Like '%' || :file_type || '_%' AND File_Date = :file_date";
            sqlcmd.Parameters.AddWithValue("file_type", txtfilentype.Text);
            sqlcmd.Parameters.AddWithValue("file_date", dtp_scsdate.date);

            sqlcmd.Connection = conn;

            OracleDataAdapter dap = new OracleDataAdapter(sqlcmd);
            dap.Fill(rdt);

            if (rdt.Rows.Count > 0)
            {
                fustatus = rdt.Rows[0]["PROCESSING_STATUS"].ToString();
            }
            else
            {
                fustatus = "";
                LblFLStatus.Text = "";
            }
        }
        catch (Exception ex)
        {
            ExceptionUtility.LogException(ex);
            lbl_error.Text = ex.Message;
        }
    }
    
    /// <summary>
    /// Breakdown files are found by a fixed File_Id prefix and the date, not by the hidden
    /// file-name type; the underscores in that prefix also act as single-character wildcards.
    /// </summary>
    public void QB_FileUploadingStatus()
    {
        DataTable rdt = new DataTable();
        try
        {
            String oradb = Helper.dbConnection();
            OracleConnection conn = new OracleConnection(oradb);

            OracleCommand sqlcmd = new OracleCommand();
            sqlcmd.CommandText = "select * from channels_process_log where File_Id Like'VISA_BILL_QB_%' AND File_Date = :file_date";
            sqlcmd.Parameters.AddWithValue("file_date", dtp_scsdate.date);

            sqlcmd.Connection = conn;

            OracleDataAdapter dap = new OracleDataAdapter(sqlcmd);
            dap.Fill(rdt);

            if (rdt.Rows.Count > 0)
            {
                qb_fileno = rdt.Rows[0]["FILE_NUMBER"].ToString();
                qb_fustatus = rdt.Rows[0]["PROCESSING_STATUS"].ToString();
            }
            else
            {
                qb_fileno = "";
                qb_fustatus = "";
            }
        }
        catch (Exception ex)
        {
            ExceptionUtility.LogException(ex);
            lbl_error.Text = ex.Message;
        }
    }
    #endregion

    #region LOAD: Summary Results
    /// <summary>
    /// FileUploadingStatus runs first, so fustatus is known when the grid data returns. The
    /// procedure is chosen by scheme: both Visa schemes share one and MC BILL has its own. Each
    /// takes the hidden file-name type and the date and returns a cursor.
    /// </summary>
    private void loadFLSummary()
    {
        FileUploadingStatus(); //Check for file uploading status

        try
        {
            //Get Data from DB
            String oradb = Helper.dbConnection();
            OracleConnection conn = new OracleConnection(oradb);
            conn.Open();

            OracleCommand cmd = new OracleCommand();
            cmd.Connection = conn;
            cmd.CommandType = CommandType.StoredProcedure;

            if (ddlCScheme.SelectedValue == "VISA BILL MONTHLY" || ddlCScheme.SelectedValue == "VISA BILL QUARD")
            {
                cmd.CommandText = "FILE_LOADING_SUMMARY.Get_VisaBill_Files_gv";
            }
            else if (ddlCScheme.SelectedValue == "MC BILL")
            {
                cmd.CommandText = "FILE_LOADING_SUMMARY.Get_MCBill_Files_gv";
            }

            cmd.Parameters.Add("P_FileName", OracleType.VarChar).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("p_date", OracleType.VarChar).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("p_output", OracleType.Cursor).Direction = ParameterDirection.Output;

            cmd.Parameters["P_FileName"].Value = txtfilentype.Text;
            cmd.Parameters["p_date"].Value = dtp_scsdate.date;

            OracleDataAdapter da = new OracleDataAdapter(cmd);
            DataSet ds = new DataSet();

            da.Fill(ds);

            pnl_FLSResults.Visible = true;
            GV_FileLS.DataSource = ds;
            GV_FileLS.DataBind();

            // With rows, a status of "002" sets status to 1. For the quarterly scheme it then
            // switches the upload to breakdown mode, with LblFLStatus "1", and checks the
            // breakdown log. A breakdown already at "002" shows its rows and hides the upload
            // again. Any other summary status sets status to 0.
            if (ds.Tables[0].Rows.Count > 0)
            {
                if (fustatus == "002")
                {
                    status = 1;
                    if (ddlCScheme.SelectedValue == "VISA BILL QUARD")
                    {
                        LblFLStatus.Text = "1";
                        Lbl_FileName.Text = "Choose Breakdown File:";
                        fu_label.Visible = true;
                        fileupload.Visible = true;
                        btnUpload.Visible = true;
                        
                        QB_FileUploadingStatus();

                        if (qb_fustatus == "002")
                        {
                            BreakdownFileResults();
                            fu_label.Visible = false;
                            fileupload.Visible = false;
                            btnUpload.Visible = false;
                        }
                    }
                }
                else
                {
                    status = 0;
                }

                // Footer cells 1 and 2 are hidden here to match the header and data cells that
                // GV_FileLS_RowCreated hides.
                GV_FileLS.FooterRow.Cells[1].Visible = false;
                GV_FileLS.FooterRow.Cells[2].Visible = false;
            }
            else
            {
                //Reset Response if nothing is Found
                pnlSettlements.Visible = false;

                // With no summary rows, the settlement panel and grids are emptied so totals for
                // another date do not stay on screen.
                GV_Settlements_USD.DataSource = null;
                GV_Settlements_USD.DataBind();

                GV_Settlements_SAR.DataSource = null;
                GV_Settlements_SAR.DataBind();
            }

            conn.Close();
        }
        catch (Exception ex)
        {
            ExceptionUtility.LogException(ex);
            lbl_error.Text = ex.Message;
        }
    }
    #endregion

    #region Response_Settlements
    /// <summary>
    /// GetFileNumber must run first, because RS_USD, RS_SAR, the net totals and ConvertionRate all
    /// filter on LblFileNumber. RS_SAR runs last and sets pnlSettlements from its own row count, so
    /// the SAR result decides whether the panel ends up visible.
    /// </summary>
    private void Response_Settlements()
    {
        GetFileNumber(); //Update File Number
        RS_USD();
        RS_SAR();
    }

    //Get File Number
    private void GetFileNumber()
    {
        // Monthly Visa asks GET_CS_BILL_FileInfo for type M, and quarterly Visa, or LblQBFProcess
        // "1", asks for type Q, each with prefix "VISA_BILL_" and the chosen date. The net-amount
        // caption is set to match. The returned number is copied to LblFileNumber only when
        // non-empty, so an empty result keeps the label's earlier number.
        try
        {
            String oradb = Helper.dbConnection();

            if (ddlCScheme.SelectedValue == "VISA BILL MONTHLY")
            {
                fname = "VISA_BILL_";
                ftype = "M";
                LblNetTitle.Text = "Monthly Net Settlement SAR Amount";
            }
            else if (ddlCScheme.SelectedValue == "VISA BILL QUARD" || LblQBFProcess.Text == "1")
            {
                fname = "VISA_BILL_";
                ftype = "Q";
                LblNetTitle.Text = "Quartely Net Settlement SAR Amount";
            }

            OracleConnection conn = new OracleConnection(oradb);
            conn.Open();

            OracleCommand cmd = new OracleCommand();
            cmd.Connection = conn;
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.CommandText = "File_Loader_Processor.GET_CS_BILL_FileInfo";

            cmd.Parameters.Add("P_FileName", OracleType.VarChar).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("P_FileType", OracleType.VarChar).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("P_FILE_DATE", OracleType.VarChar).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("P_FILE_NUMBER", OracleType.Number).Direction = ParameterDirection.Output;

            cmd.Parameters["P_FileName"].Value = fname;
            cmd.Parameters["P_FileType"].Value = ftype;
            cmd.Parameters["P_FILE_DATE"].Value = dtp_scsdate.date;

            cmd.ExecuteNonQuery();

            if (cmd.Parameters["P_FILE_NUMBER"].Value.ToString() != "")
            {
                LblFileNumber.Text = cmd.Parameters["P_FILE_NUMBER"].Value.ToString();
            }

            conn.Close();
        }
        catch (Exception ex)
        {
            ExceptionUtility.LogException(ex);
            lbl_error.Text = ex.Message;
        }
    }
    #endregion

    #region USD Settlements
    /// <summary>
    /// The first CTE takes each USD row for the date and file number. The second sums the ATM, POS
    /// and general amounts per card type, with NVL counting nulls as 0, and the join gives every
    /// row its card type's total. Two rows of one type, (10, 5, null) and (1, 1, 1), both show
    /// TOTAL 18.
    /// </summary>
    private void RS_USD()
    {
        try
        {
            String oradb = Helper.dbConnection();
            System.Data.OracleClient.OracleConnection conn = new System.Data.OracleClient.OracleConnection(oradb);
            conn.Open();

            System.Data.OracleClient.OracleCommand cmd = new System.Data.OracleClient.OracleCommand();
            cmd.Connection = conn;
            cmd.CommandType = CommandType.Text;

            cmd.CommandText = "WITH Settlemets_cte1 AS(SELECT /*+PARALLEL(32)*/ CARD_TYPE, ATM_USD_AMOUNT, POS_USD_AMOUNT, GENERAL_USD_AMOUNT FROM Pvt_Vc_Bill_USDTotal_V WHERE FILE_DATE = :file_date AND FILE_NUMBER = :file_number)" +
                                                            ", Settlemets_cte2 AS(SELECT CARD_TYPE, SUM(NVL(ATM_USD_AMOUNT,0) + NVL(POS_USD_AMOUNT,0) + NVL(GENERAL_USD_AMOUNT,0)) AS TOTAL FROM Settlemets_cte1 GROUP BY CARD_TYPE)" +
                                                            " SELECT cte1.CARD_TYPE, cte1.ATM_USD_AMOUNT, cte1.POS_USD_AMOUNT, cte1.GENERAL_USD_AMOUNT, cte2.TOTAL FROM Settlemets_cte1 cte1 INNER JOIN Settlemets_cte2 cte2 ON cte1.CARD_TYPE = cte2.CARD_TYPE ORDER BY cte2.CARD_TYPE ASC";
            cmd.Parameters.AddWithValue("file_date", dtp_scsdate.date);
            cmd.Parameters.AddWithValue("file_number", LblFileNumber.Text);

            OracleDataAdapter da = new OracleDataAdapter(cmd);
            DataSet ds = new DataSet();

            da.Fill(ds);

            // This visibility is overwritten by RS_SAR, which runs next in Response_Settlements.
            if (ds.Tables[0].Rows.Count != 0)
            {
                pnlSettlements.Visible = true;
            }
            else
            {
                pnlSettlements.Visible = false;
            }
            GV_Settlements_USD.DataSource = ds;
            GV_Settlements_USD.DataBind();

            // The net total comes from a separate query over the same rows, not from the DataSet
            // just bound.
            GetNTotal_USD();
            conn.Close();
        }
        catch (Exception ex)
        {
            ExceptionUtility.LogException(ex);
            lbl_error.Text = ex.Message;
        }
    }
    #endregion

    #region SAR Settlements
    /// <summary>
    /// Same query shape as RS_USD, over the SAR view and its SAR amounts. After binding, it fills
    /// the SAR net total and then the conversion rate and amount, which also depend on
    /// LblFileNumber.
    /// </summary>
    private void RS_SAR()
    {
        try
        {
            String oradb = Helper.dbConnection();
            System.Data.OracleClient.OracleConnection conn = new System.Data.OracleClient.OracleConnection(oradb);
            conn.Open();

            System.Data.OracleClient.OracleCommand cmd = new System.Data.OracleClient.OracleCommand();
            cmd.Connection = conn;
            cmd.CommandType = CommandType.Text;

            cmd.CommandText = "WITH Settlemets_cte1 AS(SELECT /*+PARALLEL(32)*/ CARD_TYPE, ATM_SAR_AMOUNT, POS_SAR_AMOUNT, GENERAL_SAR_AMOUNT FROM Pvt_Vc_Bill_SARTotal_V WHERE FILE_DATE = :file_date AND FILE_NUMBER = :file_number)" +
                                                            ", Settlemets_cte2 AS(SELECT CARD_TYPE, SUM(NVL(ATM_SAR_AMOUNT,0) + NVL(POS_SAR_AMOUNT,0) + NVL(GENERAL_SAR_AMOUNT,0)) AS TOTAL FROM Settlemets_cte1 GROUP BY CARD_TYPE)" +
                                                            " SELECT cte1.CARD_TYPE, cte1.ATM_SAR_AMOUNT, cte1.POS_SAR_AMOUNT, cte1.GENERAL_SAR_AMOUNT, cte2.TOTAL FROM Settlemets_cte1 cte1 INNER JOIN Settlemets_cte2 cte2 ON cte1.CARD_TYPE = cte2.CARD_TYPE ORDER BY cte2.CARD_TYPE ASC";
            cmd.Parameters.AddWithValue("file_date", dtp_scsdate.date);
            cmd.Parameters.AddWithValue("file_number", LblFileNumber.Text);


            OracleDataAdapter da = new OracleDataAdapter(cmd);
            DataSet ds = new DataSet();

            da.Fill(ds);

            if (ds.Tables[0].Rows.Count != 0)
            {
                pnlSettlements.Visible = true;
            }
            else
            {
                pnlSettlements.Visible = false;
            }
            GV_Settlements_SAR.DataSource = ds;
            GV_Settlements_SAR.DataBind();

            GetNTotal_SAR();
            ConvertionRate();
            conn.Close();
        }
        catch (Exception ex)
        {
            ExceptionUtility.LogException(ex);
            lbl_error.Text = ex.Message;
        }
    }
    #endregion

    #region get Net -Total --> USD, SAR
    /// <summary>
    /// Reuses the per-card-type totals and adds them into one value. SUM over no rows still returns
    /// one row holding NULL, which reads as "" and shows "0.00". Otherwise N2 gives two decimals
    /// with group separators, for example 1234.5 becomes "1,234.50" under an English culture.
    /// </summary>
    public void GetNTotal_USD()
    {
        DataTable rdt = new DataTable();
        try
        {
            String oradb = Helper.dbConnection();
            OracleConnection conn = new OracleConnection(oradb);

            OracleCommand sqlcmd = new OracleCommand();
            sqlcmd.CommandText = "WITH Settlemets_cte1 AS(SELECT /*+PARALLEL(32)*/ CARD_TYPE, ATM_USD_AMOUNT, POS_USD_AMOUNT, GENERAL_USD_AMOUNT FROM Pvt_Vc_Bill_USDTotal_V WHERE FILE_DATE = :file_date AND FILE_NUMBER = :file_number)" +
                                                            ", Settlemets_cte2 AS(SELECT CARD_TYPE, SUM(NVL(ATM_USD_AMOUNT,0) + NVL(POS_USD_AMOUNT,0) + NVL(GENERAL_USD_AMOUNT,0)) AS TOTAL FROM Settlemets_cte1 GROUP BY CARD_TYPE)" +
                                                            " SELECT SUM(cte2.TOTAL) AS TOTAL FROM Settlemets_cte2 cte2";
            sqlcmd.Parameters.AddWithValue("file_date", dtp_scsdate.date);
            sqlcmd.Parameters.AddWithValue("file_number", LblFileNumber.Text);
            sqlcmd.Connection = conn;

            OracleDataAdapter dap = new OracleDataAdapter(sqlcmd);
            dap.Fill(rdt);

            if (rdt.Rows.Count > 0)
            {
                if (rdt.Rows[0]["TOTAL"].ToString() != "")
                {
                    Double dTotal = Convert.ToDouble(rdt.Rows[0]["TOTAL"]);
                    lblNetTotal_USD.Text = (dTotal).ToString("N2"); 
                }
                else
                {
                    lblNetTotal_USD.Text = "0.00";
                }
            }
        }
        catch (Exception ex)
        {
            ExceptionUtility.LogException(ex);
            lbl_error.Text = ex.Message;
        }
    }

    /// <summary>
    /// Same calculation over the SAR view, written to lblNetTotal_SAR.
    /// </summary>
    public void GetNTotal_SAR()
    {
        DataTable rdt = new DataTable();
        try
        {
            String oradb = Helper.dbConnection();
            OracleConnection conn = new OracleConnection(oradb);

            OracleCommand sqlcmd = new OracleCommand();
            sqlcmd.CommandText = "WITH Settlemets_cte1 AS(SELECT /*+PARALLEL(32)*/ CARD_TYPE, ATM_SAR_AMOUNT, POS_SAR_AMOUNT, GENERAL_SAR_AMOUNT FROM Pvt_Vc_Bill_SARTotal_V WHERE FILE_DATE = :file_date AND FILE_NUMBER = :file_number)" +
                                                            ", Settlemets_cte2 AS(SELECT CARD_TYPE, SUM(NVL(ATM_SAR_AMOUNT,0) + NVL(POS_SAR_AMOUNT,0) + NVL(GENERAL_SAR_AMOUNT,0)) AS TOTAL FROM Settlemets_cte1 GROUP BY CARD_TYPE)" +
                                                            " SELECT SUM(cte2.TOTAL) AS TOTAL FROM Settlemets_cte2 cte2";
            sqlcmd.Parameters.AddWithValue("file_date", dtp_scsdate.date);
            sqlcmd.Parameters.AddWithValue("file_number", LblFileNumber.Text);
            sqlcmd.Connection = conn;

            OracleDataAdapter dap = new OracleDataAdapter(sqlcmd);
            dap.Fill(rdt);

            if (rdt.Rows.Count > 0)
            {
                if (rdt.Rows[0]["TOTAL"].ToString() != "")
                {
                    Double dTotal = Convert.ToDouble(rdt.Rows[0]["TOTAL"]);
                    lblNetTotal_SAR.Text = (dTotal).ToString("N2");
                }
                else
                {
                    lblNetTotal_SAR.Text = "0.00";
                }
            }
        }
        catch (Exception ex)
        {
            ExceptionUtility.LogException(ex);
            lbl_error.Text = ex.Message;
        }
    }
    #endregion

    #region get Amount and Rates
    /// <summary>
    /// GET_VCBILL_Amt takes the date, GetCSName's result and LblFileNumber, and returns a SAR rate
    /// and a SAR amount. An empty rate hides its row. The amount is shown with two decimals, or its
    /// row is hidden when empty.
    /// </summary>
    private void ConvertionRate()
    {
        try
        {
            String oradb = Helper.dbConnection();

            OracleConnection conn = new OracleConnection(oradb);
            conn.Open();
            // 1.  create a command object identifying the stored procedure 
            OracleCommand cmd = new OracleCommand();
            cmd.Connection = conn;
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.CommandText = "CS_SETTL_INTERFACE.GET_VCBILL_Amt";

            // 2. define parameters used in command object
            cmd.Parameters.Add("P_FILE_DATE", OracleType.VarChar).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("P_FILENAME", OracleType.VarChar).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("P_FILE_NUMBER", OracleType.Number).Direction = ParameterDirection.Input;

            cmd.Parameters.Add("P_SAR_RATE", OracleType.Number).Direction = ParameterDirection.Output;
            cmd.Parameters.Add("P_SAR_AMT", OracleType.Number).Direction = ParameterDirection.Output;

            cmd.Parameters["P_FILE_DATE"].Value = dtp_scsdate.date;
            cmd.Parameters["P_FILENAME"].Value = GetCSName(ddlCScheme.SelectedValue);
            cmd.Parameters["P_FILE_NUMBER"].Value = LblFileNumber.Text;
            cmd.ExecuteNonQuery();

            conn.Close();

            if (cmd.Parameters["P_SAR_RATE"].Value.ToString() != "")
            { Lbl_SARRate.Text = cmd.Parameters["P_SAR_RATE"].Value.ToString(); }
            else
            { SA_RRate.Visible = false; }

            // Generate is disabled when the rate is empty or converts to an integer of zero or
            // less. The empty test comes first, so Convert.ToInt32 is never given a database null.
            // Any exception hides both the rate and amount rows.
            if (cmd.Parameters["P_SAR_RATE"].Value.ToString() == "" || Convert.ToInt32(cmd.Parameters["P_SAR_RATE"].Value) <= 0)
                btnGenerate.Enabled = false;            

            if (cmd.Parameters["P_SAR_AMT"].Value.ToString() != "")
            { Lbl_VBAmount.Text = Convert.ToDouble(cmd.Parameters["P_SAR_AMT"].Value).ToString("N2"); }
            else
            { VB_Amount.Visible = false; }
        }
        catch (Exception ex)
        {
            SA_RRate.Visible = false;
            VB_Amount.Visible = false;
            ExceptionUtility.LogException(ex);
            lbl_error.Text = ex.Message;
        }
    }
    #endregion

    #region Response_Settlements_SAR_btnGenerateClick
    /// <summary>
    /// Maps the Visa scheme to VISA_BILL_M or VISA_BILL_Q; any other scheme sends an empty code.
    /// The button is disabled before SettlSearch.aspx opens in a new window with that code and the
    /// date.
    /// </summary>
    protected void btnGenerate_Click(object sender, EventArgs e)
    {
        String date = dtp_scsdate.date;
        string cs = "";

        if (ddlCScheme.SelectedValue == "VISA BILL MONTHLY")
        {
            cs = "VISA_BILL_M";
        }
        else if (ddlCScheme.SelectedValue == "VISA BILL QUARD")
        {
            cs = "VISA_BILL_Q";
        }

        btnGenerate.Enabled = false;

        ScriptManager.RegisterClientScriptBlock((Page)this, typeof(string), "new window", "window.open('SettlSearch.aspx?cs=" + QueryArg(cs) + "&fdate=" + QueryArg(date) + "','Redirect')", true);
    }

    /// <summary>
    /// Percent-encodes the value for the query string, then escapes the result for a single-quoted
    /// script literal. For example, "A&amp;B" becomes "A%26B", and any quote the first step leaves
    /// is escaped by the second. Null is treated as "".
    /// </summary>
    private static string QueryArg(string value)
    {
        return HttpUtility.JavaScriptStringEncode(Uri.EscapeDataString(value ?? ""));
    }
    #endregion

    #region Update Breakdown File
    /// <summary>
    /// Calls the same file-number procedure as GetFileNumber with type QB and writes the result to
    /// LblQBFNumber. It also leaves fname and ftype holding the breakdown values for the rest of
    /// the request.
    /// </summary>
    public void GetQBFileNumber()
    {
        try
        {
            String oradb = Helper.dbConnection();

            fname = "VISA_BILL_";
            ftype = "QB";

            OracleConnection conn = new OracleConnection(oradb);
            conn.Open();

            OracleCommand cmd = new OracleCommand();
            cmd.Connection = conn;
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.CommandText = "File_Loader_Processor.GET_CS_BILL_FileInfo";

            cmd.Parameters.Add("P_FileName", OracleType.VarChar).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("P_FileType", OracleType.VarChar).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("P_FILE_DATE", OracleType.VarChar).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("P_FILE_NUMBER", OracleType.Number).Direction = ParameterDirection.Output;

            cmd.Parameters["P_FileName"].Value = fname;
            cmd.Parameters["P_FileType"].Value = ftype;
            cmd.Parameters["P_FILE_DATE"].Value = dtp_scsdate.date;

            cmd.ExecuteNonQuery();

            if (cmd.Parameters["P_FILE_NUMBER"].Value.ToString() != "")
            {
                LblQBFNumber.Text = cmd.Parameters["P_FILE_NUMBER"].Value.ToString();
            }

            conn.Close();
        }
        catch (Exception ex)
        {
            ExceptionUtility.LogException(ex);
            lbl_error.Text = ex.Message;
        }
    }

    /// <summary>
    /// Fetches the breakdown file number first, because the processing procedure reads it from
    /// LblQBFNumber. Success is recognised only by the exact message "Successful"; settlements are
    /// then shown and loaded at most once, as in the "v" row command. Any other message, or an
    /// exception, keeps the breakdown panel in front and shows the message.
    /// </summary>
    public void Fill_VisaBilling_QB_Recs()
    {
        try
        {
            GetQBFileNumber();

            String oradb = Helper.dbConnection();

            OracleConnection conn = new OracleConnection(oradb);
            conn.Open();

            OracleCommand cmd = new OracleCommand();
            cmd.Connection = conn;
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.CommandText = "File_Loader_Processor.Fill_VisaBilling_QB_Recs";

            cmd.Parameters.Add("P_File_Number", OracleType.Number).Direction = ParameterDirection.Input;

            cmd.Parameters.Add("P_Res_Code", OracleType.Number).Direction = ParameterDirection.Output;
            cmd.Parameters.Add("P_Res_Type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
            cmd.Parameters.Add("P_Res_Msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;

            cmd.Parameters["P_File_Number"].Value = LblQBFNumber.Text;

            cmd.ExecuteNonQuery();

            if (cmd.Parameters["P_Res_Msg"].Value.ToString() == "Successful")
            {
                if (LblLSettlements.Text == "1")
                {
                    pnlSettlements.Visible = true;
                    pnl_BreakdownFR.Visible = false;
                }
                else
                {
                    Response_Settlements();
                    GetFPStatus();
                    pnlSettlements.Visible = true;
                    pnl_BreakdownFR.Visible = false;
                    LblLSettlements.Text = "1";
                }
            }
            else
            {
                pnl_BreakdownFR.Visible = true;
                pnlSettlements.Visible = false;
                lbl_error.Text = cmd.Parameters["P_Res_Msg"].Value.ToString();
            }
            conn.Close();
        }
        catch (Exception ex)
        {
            pnl_BreakdownFR.Visible = true;
            pnlSettlements.Visible = false;
            ExceptionUtility.LogException(ex);
            lbl_error.Text = ex.Message;
        }
    }
    #endregion
}
