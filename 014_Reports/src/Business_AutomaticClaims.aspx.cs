/*
 * Lists claim (CPS) files for a date range, has a stored procedure restore the chosen one, copies
 * the remote output over SFTP into the local MD5EXEPATH folder, and sends files from that folder
 * to the browser, optionally with an MD5 companion made by an external program. Only Button1_Click
 * fills the dropdown, and every later action reads its SelectedValue, so a list must be loaded and
 * an item chosen first. Local paths are built as MD5EXEPATH plus the selected name, so that
 * setting must end with a directory separator, and isPlainFileName is checked before each such
 * use.
 */
using System;
using System.Collections;
using System.Configuration;
using System.Data;
using System.Web;
using System.Data.OracleClient;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.IO;
using System.Diagnostics;
using DecryptLibrary;
using Renci.SshNet;
using System.Collections.Generic;
using Renci.SshNet.Sftp;

public partial class Business_AutomaticClaims : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
        }
    }
    private void loadCPSFilesList()
    {
        // Clearing first makes a second search replace the list rather than append to it.
        ddlCPSPFiles.Items.Clear();

        string conn = Helper.dbConnection();
        OracleConnection oracleConn = new OracleConnection(conn);
        oracleConn.Open();
        OracleCommand cmd = new OracleCommand();
        cmd.Connection = oracleConn;
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "samaclaims.Search_CPSFilesList";
        cmd.Parameters.Add("p_From_Date", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_To_Date", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_CPSFilesList", OracleType.Cursor).Direction = ParameterDirection.Output;

        // The picker values are passed to the procedure as strings, and it does the date filtering
        // itself.
        cmd.Parameters["p_From_Date"].Value = DatePickerFrom.date;
        cmd.Parameters["p_To_Date"].Value = DatePickerTo.date;

        OracleDataAdapter oradapter = new OracleDataAdapter(cmd);
        DataSet ds = new DataSet();
        // The output cursor becomes the first table of the DataSet, and that table is what the
        // dropdown binds to, since no DataMember is set.
        oradapter.Fill(ds);

        this.ddlCPSPFiles.DataSource = ds;
        this.ddlCPSPFiles.DataBind();
        oracleConn.Close();
    }

    private string getDir()
    {
        string conn = Helper.dbConnection();
        OracleConnection oracleConn = new OracleConnection(conn);
        oracleConn.Open();
        OracleCommand cmd = new OracleCommand();
        cmd.Connection = oracleConn;
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "poslookup_getter.get_claim_dir";
        // An output VarChar parameter needs an explicit size; a directory longer than 250
        // characters would not fit.
        cmd.Parameters.Add("p_dir", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.ExecuteNonQuery();
        oracleConn.Close();
        // The output value stays on the parameter after the connection is closed, so reading it
        // here still works.
        string dire = cmd.Parameters["p_dir"].Value.ToString();
        return dire;
      
    }
    /// <summary>
    /// Returns the remote directory that downLoadFileFromSFTP lists and copies from.
    /// </summary>
    private string getVirtualDir()
    {
        string conn = Helper.dbConnection();
        OracleConnection oracleConn = new OracleConnection(conn);
        oracleConn.Open();
        OracleCommand cmd = new OracleCommand();
        cmd.Connection = oracleConn;
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "poslookup_getter.get_claim_dir_out";
        cmd.Parameters.Add("p_dir", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.ExecuteNonQuery();
        oracleConn.Close();
        string dire = cmd.Parameters["p_dir"].Value.ToString();
        return dire;
    }

    private void Re_Generate_CPS()
    {
        string Err = "";
        string conn = Helper.dbConnection();
        OracleConnection oracleConn = new OracleConnection(conn);
        oracleConn.Open();
        OracleCommand cmd = new OracleCommand();
        cmd.Connection = oracleConn;
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "samaclaims.Restoration_CPS_File";
        cmd.Parameters.Add("p_current_uid", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_PON_POFF_file_name", OracleType.VarChar).Direction = ParameterDirection.Input;
        // The procedure reports success or failure through these three outputs rather than by
        // throwing.
        cmd.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;

        // Session["uid"] must be set; without it ToString throws before the procedure runs.
        cmd.Parameters["p_current_uid"].Value = Session["uid"].ToString();
        cmd.Parameters["p_lang"].Value = "EN";
        cmd.Parameters["p_PON_POFF_file_name"].Value = ddlCPSPFiles.SelectedValue;

        cmd.ExecuteNonQuery();
        oracleConn.Close();
        string Code = cmd.Parameters["p_res_code"].Value.ToString();

        lblError.ForeColor = System.Drawing.Color.DarkGreen;
        // Shows the procedure's own message first; every branch below overwrites it with a fixed
        // text or an SFTP error.
        lblError.Text = cmd.Parameters["p_res_msg"].Value.ToString();

        string fileName = ddlCPSPFiles.SelectedValue;
        // Only a code of "0" counts as success; any other code, even with a message, ends as "no
        // claims are generated".
        if (Code == "0")
        {
            // The name is checked before it is joined to the local folder, so it cannot add
            // directory parts to the path.
            if (fileName.Trim().Length > 0 && isPlainFileName(fileName))
            {
                lblError.ForeColor = System.Drawing.Color.DarkGreen;
                lblError.Text = "Generating Completed";
                string dir = System.Configuration.ConfigurationManager.AppSettings["MD5EXEPATH"];

                // Copies every file in the remote directory that is not already present locally,
                // not just the selected one.
                if (downLoadFileFromSFTP(ref Err))
                {
                    FileInfo[] directories;
                    directories = new DirectoryInfo(System.Configuration.ConfigurationManager.AppSettings["MD5EXEPATH"]).GetFiles("*.cps");
                    foreach (FileInfo file in directories)
                    {
                        // Leaves only the selected .cps file in the folder; the comparison is
                        // case-sensitive, and delete failures such as a locked file are ignored so
                        // the loop goes on.
                        if (!file.Name.Equals(fileName))
                        {
                            try
                            {
                                file.Delete();
                            }
                            catch (Exception)
                            { }
                        }
                    }
                    byte[] allBytes, updatedBytes;
                    if (fileName.Trim().Length > 0)
                    {
                        allBytes = File.ReadAllBytes(dir + fileName);
                        // Drops the final byte: a 120-byte file is rewritten as 119 bytes, while
                        // files of 0 or 1 byte are left unchanged.
                        if (allBytes.Length > 1)
                        {
                            updatedBytes = new byte[allBytes.Length - 1];
                            Array.Copy(allBytes, updatedBytes, allBytes.Length - 1);
                            File.WriteAllBytes(dir + fileName, updatedBytes);
                        }
                    }
                    lblError.ForeColor = System.Drawing.Color.DarkGreen;
                    lblError.Text = "Generated";
                }
                else
                    lblError.Text = Err;
            }
            else
                lblError.Text = "no claims are generated";
        }
        else
            lblError.Text = "no claims are generated";
    }

    /// <summary>
    /// Runs the MD5EXE program on the selected file and, if its output appears, sends that output
    /// as a download.
    /// </summary>
    private void generate_MDS()
    {
        string mdsFileName;
        string dir = System.Configuration.ConfigurationManager.AppSettings["MD5EXEPATH"];
        string fullPath = System.Configuration.ConfigurationManager.AppSettings["MD5EXE"];
        if (!isPlainFileName(ddlCPSPFiles.SelectedValue))
        {
            lblError.Text = "MD5 File is not generated..";
            return;
        }
        // The program is given only the file name, so it is expected to work in the MD5EXEPATH
        // folder where the output is looked for.
        Process.Start(fullPath, ddlCPSPFiles.SelectedValue);
        // A fixed two-second wait stands in for waiting on the process; slower runs end in the
        // "not generated" message.
        System.Threading.Thread.Sleep(2000);
        // The output name puts "-MD5" before the last four characters, so "PONC1.cps" becomes
        // "PONC1-MD5.cps"; a name shorter than four characters makes Insert throw.
        if (File.Exists(dir + ddlCPSPFiles.SelectedValue.Insert(ddlCPSPFiles.SelectedValue.Length - 4, "-MD5")))
        {
            // The source .cps file is deleted once its MD5 file exists, so a later download of the
            // same name will not find it.
            File.Delete(dir + ddlCPSPFiles.SelectedValue);
            mdsFileName = ddlCPSPFiles.SelectedValue.Insert(ddlCPSPFiles.SelectedValue.Length - 4, "-MD5");
            Response.AppendHeader("Content-Disposition", "attachment; filename=" + mdsFileName);
            Response.TransmitFile(dir + mdsFileName);
            // Response.End stops the request here, so nothing after the file is written to the
            // response.
            Response.End();
        }
        else
        {
            lblError.Text = "MD5 File is not generated..";
        }
    }
    protected void btnGenerate_Click(object sender, EventArgs e)
    {
        Re_Generate_CPS();
    }
    protected void writeCPS(string key)
    {
        try
        {
          StreamWriter file = new StreamWriter(@"C:\GALDATEC\Galdatec_Recon\MD5\PONC20140907144442_md5.cps"); 
      
           file.WriteLine(key);
           file.Close();
        }
        catch (Exception e)
        {
                Console.WriteLine("Exception: " + e.Message);
        }
    }
    /// <summary>
    /// Returns the first space-separated token of the file's first line, for example "abc123" from
    /// "abc123 file.cps"; a missing or empty file ends in the catch and returns "".
    /// </summary>
    protected string readCPS()
    {
        try
        {
            System.IO.StreamReader f = new System.IO.StreamReader(@"C:\GALDATEC\Galdatec_Recon\MD5\PONC20140907144442_md5.cps");
            string key = f.ReadLine();
            string[] values = key.Split(' ');
            f.Close();
            return values[0];

        }
        catch (Exception e)
        {

            return "";
        }
    }

    /// <summary>
    /// Moves the MD5 output and then the source file from the CPS_P folder to CPS_P_IIS once the
    /// external program has produced them.
    /// </summary>
    protected void RunMD5(string fileName)
    {
        try
        {
              string FullPath = ConfigurationSettings.AppSettings["MD5EXE"];
              System.Diagnostics.Process md5Process = System.Diagnostics.Process.Start(FullPath,fileName );      
            bool Flage = true;
            string MD5FileName;
            // Each move is tried, then retried after the process exits; a failure after exit is
            // rethrown to the outer catch, so each file gets at most two attempts.
            while (Flage == true)
            {
                try
                {
                    MD5FileName = fileName.Insert(fileName.Length - 4, "-MD5");
                    // These paths are joined with "\\", unlike the MD5EXEPATH paths elsewhere, so
                    // CPS_P and CPS_P_IIS must not end with a separator.
                    System.IO.File.Move(ConfigurationSettings.AppSettings["CPS_P"] + "\\" + MD5FileName, ConfigurationSettings.AppSettings["CPS_P_IIS"] + "\\" + MD5FileName);
                    Flage = false;
                }
                catch (Exception e)
                {
                    if (md5Process.HasExited)
                        throw;
                    md5Process.WaitForExit();
                }
            }
            Flage = true;
            while (Flage == true)
            {
                try
                {
                    System.IO.File.Move(ConfigurationSettings.AppSettings["CPS_P"] + "\\" + fileName, ConfigurationSettings.AppSettings["CPS_P_IIS"] + "\\" + fileName);
                    Flage = false;
                }
                catch (Exception e)
                {
                    if (md5Process.HasExited)
                        throw;
                    md5Process.WaitForExit();
                }
            }

        }
        catch(Exception e)
        {
            // Any failure in either move, including one rethrown from a retry loop, ends here with
            // this message.
            lblError.Text = "File Not Generated. Error happened during the execution of the MD5 exe";
        }
    }

    private bool downLoadFileFromSFTP(ref string error)
    {
        ExceptionUtility.LogEvent_Errors(0, "", "downLoadFileFromSFTP", "Start");
        string host = System.Configuration.ConfigurationManager.AppSettings["SFTPServer"];
        string username;
        string pwd;
        
        // Only the exact value "NO" reads plain credentials; any other value, including a missing
        // key, sends both through DecryptData.
        if (System.Configuration.ConfigurationSettings.AppSettings["SFTP_Encrypt"] == "NO")
        {
            username = System.Configuration.ConfigurationSettings.AppSettings["SFTPUserName"];
            pwd = System.Configuration.ConfigurationSettings.AppSettings["SFTPPwd"];
        }
        else
        {
            username = DecryptLibrary.DecryptLibrary.DecryptData(System.Configuration.ConfigurationSettings.AppSettings["SFTPUserName"]);
            pwd = DecryptLibrary.DecryptLibrary.DecryptData(System.Configuration.ConfigurationSettings.AppSettings["SFTPPwd"]);
        }
        string sftpDir = getVirtualDir();
        string localDir = System.Configuration.ConfigurationManager.AppSettings["MD5EXEPATH"];

        try
        {
            List<AuthenticationMethod> authenticationMethods = new List<AuthenticationMethod>();
            authenticationMethods.Add(new PasswordAuthenticationMethod(username, pwd));
            // The port is fixed at 22; only the host comes from configuration.
            ConnectionInfo connectionInfo = new ConnectionInfo(host, 22, username, authenticationMethods.ToArray());
            using (var sftp = new SftpClient(connectionInfo))
            {
                // The handler is attached before Connect so the host key check runs during the
                // handshake.
                sftp.HostKeyReceived += Helper.checkSftpHostKey;
                sftp.Connect();
                ExceptionUtility.LogEvent_Errors(0, "", "downLoadFileFromSFTP", "Connected");
                IEnumerable<Renci.SshNet.Sftp.SftpFile> files = sftp.ListDirectory(sftpDir);

                foreach (SftpFile file in files)
                {
                    // Skips the directory entries and a "Processed" entry; every other name is
                    // treated as a file to copy.
                    if (file.Name != "." && file.Name != ".." && file.Name != "Processed")
                    {
                        if (!File.Exists(localDir + "/" + file.Name))
                        {
                            // FileMode.Create would overwrite, but the existence check above means
                            // only new names reach this point.
                            using (Stream fileStream = new FileStream(localDir + file.Name, FileMode.Create))
                            {
                                sftp.DownloadFile(file.FullName, fileStream);
                                ExceptionUtility.LogEvent_Errors(0, "", "downLoadFileFromSFTP", "Downloaded: " + file.FullName);
                                // A short pause follows each download, so a large directory adds
                                // 100 ms per copied file.
                                System.Threading.Thread.Sleep(100);
                            }
                        }
                        else
                            ExceptionUtility.LogEvent_Errors(0, "", "downLoadFileFromSFTP", "File Already Exist: " + file.FullName);
                    }
                }
                sftp.Disconnect();
            }

            ExceptionUtility.LogEvent_Errors(0, "", "downLoadFileFromSFTP", "End");
            return true;
        }
        catch (Exception sftpException)
        {
            // The error is only set on failure; a null InnerException adds nothing to the message.
            error = sftpException.Message + sftpException.InnerException;
            ExceptionUtility.LogException(sftpException);
            return false;
        }
    }



    protected void btnGeneratemd5_Click(object sender, EventArgs e)
    {
        generate_MDS();
    }

    protected void ddlFiles_SelectedIndexChanged(object sender, EventArgs e)
    {
    }

    /// <summary>
    /// Accepts a bare file name only: null, empty, "." and "..", and any name with a character from
    /// GetInvalidFileNameChars (which includes path separators on Windows) are rejected, while
    /// "..cps" passes.
    /// </summary>
    private static bool isPlainFileName(string fileName)
    {
        return !string.IsNullOrEmpty(fileName)
            && fileName.IndexOfAny(Path.GetInvalidFileNameChars()) < 0
            && fileName != "."
            && fileName != "..";
    }

    protected void btnDownload_Click(object sender, EventArgs e)
    {
        string dir = System.Configuration.ConfigurationManager.AppSettings["MD5EXEPATH"];
        if (!isPlainFileName(ddlCPSPFiles.SelectedValue))
        {
            lblError.Text = "File not found";
            return;
        }
        // Sends the file from MD5EXEPATH without checking that it exists, so a name removed by
        // generate_MDS makes TransmitFile fail.
        Response.AppendHeader("Content-Disposition", "attachment; filename=" + ddlCPSPFiles.SelectedValue);
        Response.TransmitFile(dir + ddlCPSPFiles.SelectedValue);
        Response.End();
    }

    protected void Button1_Click(object sender, EventArgs e)
    {
        // This is the only place the dropdown is filled, using the two date pickers.
        loadCPSFilesList();
    }
}
