/*
 * Loads, generates and hashes claim files using an Oracle database, an SFTP server and an external
 * MD5 tool. On the first request, Page_Load fills ddlFiles from a database cursor and ddlCPSPFiles
 * from the local *.CPS files that lack the -MD5 suffix. An upload is saved to a temporary file
 * under UploadedFiles, then sent by SFTP to the directory that get_claim_dir returns and made
 * writable by an SSH chmod. Generation calls gensamaclaims, downloads the results from
 * get_claim_dir_out into MD5EXEPATH, prunes other .CPS files, trims one byte from each generated
 * file and refreshes the list. Each database helper opens its own connection per call.
 */
using System;
using System.Collections.Generic;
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

using System.Diagnostics;
using Renci.SshNet;


public partial class Business_AutomaticClaims : System.Web.UI.Page
{
   protected void Page_Load(object sender, EventArgs e)
   {
      // The dropdowns are filled only on the first request; after generation, btnGenerate_Click
      // refreshes the CPS list itself.
      if (!IsPostBack)
      {
         try
         {
            loadFiles();
            loadCPSFilesList();
         }
         catch (Exception ex)
         {
            // If loadFiles throws, loadCPSFilesList never runs, so both lists stay empty and only
            // the first error's message is shown.
            lblError.Text = ex.Message;

         }
      }
   }

   private void loadCPSFilesList()
   {
      ddlCPSPFiles.Items.Clear();
      DirectoryInfo DI = new DirectoryInfo(ConfigurationSettings.AppSettings["MD5EXEPATH"]);
      FileInfo[] MyFile = DI.GetFiles("*.CPS");

      foreach (FileInfo fi in MyFile)
      {

         // Substring(Length - 8) keeps the last eight characters, which is exactly the length of
         // "-MD5.CPS", so this is a suffix test. "ABC-MD5.CPS" is hidden and "ABC.CPS" is listed.
         // The test is case-sensitive, unlike the GetFiles pattern.
         if (!fi.Name.Substring(fi.Name.Length - 8).Contains("-MD5.CPS"))
         {

            ddlCPSPFiles.Items.Add(fi.Name);
         }
      }
   }
   private void loadFiles()
   {
      string strConnection = Helper.dbConnection();
      OracleConnection conn = new OracleConnection(strConnection);
      conn.Open();
      OracleCommand cmd = new OracleCommand();
      cmd.Connection = conn;
      cmd.CommandType = CommandType.StoredProcedure;
      cmd.CommandText = "poslookup_getter.get_dir_files";
      // The procedure returns a ref cursor through this output parameter, and the adapter turns it
      // into a table for the dropdown to bind to.
      cmd.Parameters.Add("p_dir_list", OracleType.Cursor).Direction = ParameterDirection.Output;
      OracleDataAdapter adp = new OracleDataAdapter(cmd);
      DataSet ds = new DataSet();
      adp.Fill(ds);
      ddlFiles.DataSource = ds;
      ddlFiles.DataBind();
      conn.Close();
   }

   private string getDir()
   {
      string strConnection = Helper.dbConnection();
      OracleConnection conn = new OracleConnection(strConnection);
      conn.Open();
      OracleCommand cmd = new OracleCommand();
      cmd.Connection = conn;
      cmd.CommandType = CommandType.StoredProcedure;
      cmd.CommandText = "poslookup_getter.get_claim_dir";
      cmd.Parameters.Add("p_dir", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
      cmd.ExecuteNonQuery();
      conn.Close();

      // The output value is read after the connection is closed; it stays on the parameter object
      // once ExecuteNonQuery has run.
      string dir = cmd.Parameters["p_dir"].Value.ToString();

      return dir;
   }

   private string getVirtualDir()
   {
      string strConnection = Helper.dbConnection();
      OracleConnection conn = new OracleConnection(strConnection);
      conn.Open();
      OracleCommand cmd = new OracleCommand();
      cmd.Connection = conn;
      cmd.CommandType = CommandType.StoredProcedure;
      cmd.CommandText = "poslookup_getter.get_claim_dir_out";
      cmd.Parameters.Add("p_dir", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
      cmd.ExecuteNonQuery();
      conn.Close();

      string dir = cmd.Parameters["p_dir"].Value.ToString();

      return dir;
   }

   protected void btnLoad_Click(object sender, EventArgs e)
   {
      // The load runs only when the database listed at least one file, and it uses whichever file
      // is selected.
      if (ddlFiles.Items.Count > 0)
      {
         load();
         // If load throws, this flag is never set and the GLPosting window is not opened, because
         // the exception leaves the handler first.
         Session["PostAllSamaClaim"] = "Y";
         ScriptManager.RegisterClientScriptBlock(this, typeof(string), "new window", "window.open('../Business/GLPosting.aspx','Redirect')", true);

      }
      else
      {
         lblError.Text = "There are no files";
      }
   }
   private void load()
   {
      string strConnection = Helper.dbConnection();
      OracleConnection conn = new OracleConnection(strConnection);
      conn.Open();
      OracleCommand cmd = new OracleCommand();
      cmd.Connection = conn;
      cmd.CommandType = CommandType.StoredProcedure;
      cmd.CommandText = "samaclaims.loadsamaclaims";
      cmd.Parameters.Add("filepath", OracleType.VarChar).Direction = ParameterDirection.Input;
      cmd.Parameters.Add("filename", OracleType.VarChar).Direction = ParameterDirection.Input;
      // filepath gets a fixed name string rather than a file system path; only the file name comes
      // from the user's selection.
      cmd.Parameters["filepath"].Value = "CLAIM_FILES_DIR";
      cmd.Parameters["filename"].Value = ddlFiles.SelectedValue;
      cmd.ExecuteNonQuery();
      conn.Close();
      lblError.ForeColor = System.Drawing.Color.DarkGreen;
      lblError.Text = "loading Completed";
   }
   private void generate_CPS()
   {
      string filename = "";

      string strConnection = Helper.dbConnection();
      OracleConnection conn = new OracleConnection(strConnection);
      conn.Open();
      OracleCommand cmd = new OracleCommand();
      cmd.Connection = conn;
      cmd.CommandType = CommandType.StoredProcedure;
      cmd.CommandText = "samaclaims.gensamaclaims";
      cmd.Parameters.Add("filepath", OracleType.VarChar).Direction = ParameterDirection.Input;
      cmd.Parameters.Add("p_ONfile_name", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
      cmd.Parameters.Add("p_OFFfile_name", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
      cmd.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
      // As in load, the fixed string is passed unchanged; the procedure returns the two file names
      // and a result code.
      cmd.Parameters["filepath"].Value = "RECONSS_CPS_OUT";
      cmd.ExecuteNonQuery();
      conn.Close();

      string res_code = cmd.Parameters["p_res_code"].Value.ToString();
      string ONfile_name = cmd.Parameters["p_ONfile_name"].Value.ToString();
      string OFFfile_name = cmd.Parameters["p_OFFfile_name"].Value.ToString();

      // A successful run needs result code "0" and at least one non-blank file name; every other
      // case shows "no claims are generated".
      if (res_code == "0")
      {
         if (ONfile_name.Trim().Length != 0 || OFFfile_name.Trim().Length != 0)
         {

            lblError.ForeColor = System.Drawing.Color.DarkGreen;
            lblError.Text = "Generating Completed";
            string md5Dir = ConfigurationManager.AppSettings["MD5EXEPATH"];

            if (downLoadFileFromSFTP(ref filename))
            {
               // Delete all files from the MD5 directory except the generated ones
               DirectoryInfo DI = new DirectoryInfo(ConfigurationManager.AppSettings["MD5EXEPATH"]);
               // The prune runs after the download, so every .CPS file in MD5EXEPATH is deleted
               // except the two names just returned, including older -MD5 files. Failed deletes
               // are ignored.
               FileInfo[] MyFile = DI.GetFiles("*.CPS");

               foreach (FileInfo fi in MyFile)
               {
                  if (!fi.Name.Equals(ONfile_name) && !fi.Name.Equals(OFFfile_name))
                  {
                     try
                     {
                        fi.Delete();
                     }
                     catch (Exception ex1)
                     {

                     }

                  }

               }

               if (ONfile_name.Trim().Length != 0)
               {

                  byte[] bytes, bytesNew;
                  // The directory and the file name are joined with no separator, so MD5EXEPATH
                  // must end with one.
                  bytes = System.IO.File.ReadAllBytes(md5Dir + ONfile_name);
                  // The file loses its final byte: a 1000-byte file is rewritten as 999 bytes.
                  // Files of zero or one byte are left as they are.
                  if (bytes.Length > 1)
                  {
                     bytesNew = new byte[bytes.Length - 1];
                     System.Array.Copy(bytes, bytesNew, bytes.Length - 1);
                     System.IO.File.WriteAllBytes(md5Dir + ONfile_name, bytesNew);
                  }

               }
               if (OFFfile_name.Trim().Length != 0)
               {

                  byte[] bytes, bytesNew;
                  // This trims the OFF file in the same way; both trims run only when their name
                  // is non-blank.
                  bytes = System.IO.File.ReadAllBytes(md5Dir + OFFfile_name);
                  if (bytes.Length > 1)
                  {
                     bytesNew = new byte[bytes.Length - 1];
                     System.Array.Copy(bytes, bytesNew, bytes.Length - 1);
                     System.IO.File.WriteAllBytes(md5Dir + OFFfile_name, bytesNew);
                  }

               }

               lblError.ForeColor = System.Drawing.Color.DarkGreen;
               lblError.Text = "Generated";
            }
            else
            {
               lblError.Text = filename;
            }


         }
         else
         {
            lblError.Text = "no claims are generated";
         }
      }
      else
      {
         lblError.Text = "no claims are generated";
      }

   }
   private void generate_MDS()
   {
      string filename;
      string destPath = System.Configuration.ConfigurationManager.AppSettings["MD5EXEPATH"];
      string md5exe = System.Configuration.ConfigurationManager.AppSettings["MD5EXE"];


      // The tool is started with the bare file name and is not waited on. The fixed two-second
      // sleep is the only pause before its output is checked.
      Process.Start(md5exe, ddlCPSPFiles.SelectedValue);
      System.Threading.Thread.Sleep(2000);
      // Insert at Length - 4 puts "-MD5" before the extension, so "ABC.CPS" becomes "ABC-MD5.CPS".
      if (File.Exists(destPath + (ddlCPSPFiles.SelectedValue).Insert(ddlCPSPFiles.SelectedValue.Length - 4, "-MD5")))
      {
         // Once the hashed copy exists, the source file is deleted and the copy is streamed as an
         // attachment. Response.End stops the rest of the page from running.
         File.Delete(destPath + ddlCPSPFiles.SelectedValue);
         filename = (ddlCPSPFiles.SelectedValue).Insert(ddlCPSPFiles.SelectedValue.Length - 4, "-MD5");
         Response.AppendHeader("Content-Disposition", "attachment; filename=" + filename);
         Response.TransmitFile(destPath + filename);
         Response.End();
      }
      else
      {
         lblError.Text = "MD5 File is not generated..";
      }


   }

   protected void btnGenerate_Click(object sender, EventArgs e)
   {

      generate_CPS();
      // The list is rebuilt so that newly downloaded files appear and pruned ones disappear.
      loadCPSFilesList();
   }


   /// <summary>
   /// Overwrites a fixed file with key as its only line; an error is only written to the console.
   /// </summary>
   protected void writeCPS(string key)
   {

      try
      {

         // Create a new file     
         System.IO.StreamWriter sw = new System.IO.StreamWriter(@"C:\GALDATEC\Galdatec_Recon\MD5\PONC20140907144442_md5.cps");
         sw.WriteLine(key);
         // Close the file
         sw.Close();


      }
      catch (Exception e)
      {
         Console.WriteLine("Exception: " + e.Message);
      }
   }
   protected string readCPS()
   {
      try
      {
         //Pass the file path and file name to the StreamReader constructor
         StreamReader sr = new StreamReader(@"C:\GALDATEC\Galdatec_Recon\MD5\PONC20140907144442_md5.cps");


         //Read the first line of text
         string line = sr.ReadLine();
         // This returns the first space-separated token of the first line, so "abc123 file.cps"
         // gives "abc123". An empty file makes ReadLine return null, Split then throws, and the
         // catch returns "".
         string[] words = line.Split(' ');
         //close the file
         sr.Close();


         return words[0];
      }
      catch
      {
         return "";
      }

   }




   /// <summary>
   /// Runs the MD5 tool and waits for it to finish, then moves the -MD5 copy and then the original
   /// from CPS_P to CPS_P_IIS.
   /// </summary>
   protected void RunMD5(string fileName)
   {
      try
      {
         string MD5File;
         String md5exe = System.Configuration.ConfigurationSettings.AppSettings["MD5EXE"];
         System.Diagnostics.Process md5Process = System.Diagnostics.Process.Start(md5exe, fileName);
         if (md5Process != null)
         {
            md5Process.WaitForExit();
         }

         bool x = true;



         // Each loop body runs once: success clears x, and any exception is rethrown to the outer
         // catch. A failed first move therefore leaves the original unmoved.
         while (x)
         {
            try
            {
               MD5File = fileName.Insert(fileName.Length - 4, "-MD5");
               File.Move(System.Configuration.ConfigurationSettings.AppSettings["CPS_P"] + "\\" + MD5File, System.Configuration.ConfigurationSettings.AppSettings["CPS_P_IIS"] + "\\" + MD5File);
               x = false;
            }
            catch (Exception ex1)
            {
               throw;
            }
         }
         x = true;
         while (x)
         {
            try
            {
               System.IO.File.Move(System.Configuration.ConfigurationSettings.AppSettings["CPS_P"] + "\\" + fileName, System.Configuration.ConfigurationSettings.AppSettings["CPS_P_IIS"] + "\\" + fileName);
               x = false;

            }
            catch (Exception ex)
            {
               throw;
            }
         }




      }
      catch (Exception ex)
      {
         lblError.Text = "File Not Generated. Error happened during the execution of the MD5 exe";

      }


   }

   protected void btnUpload_Click(object sender, EventArgs e)
   {
      String strErrorMsg = "";

      if (FileUpload1.HasFile)
      {
         // GetExtension includes the dot, so Substring(1) strips it. The comparison ignores case,
         // so "claims.CPS" is accepted.
         string ext = Path.GetExtension(FileUpload1.FileName).Substring(1);
         if (!ext.ToLower().Equals("cps"))
         {

            lblError.Text = "File extension not supported";
         }
         else
         {
            if (uploadFileToSFTP(ref strErrorMsg))
            {
               // The file list is reloaded from the database so that the newly uploaded file can
               // be chosen.
               loadFiles();

               lblError.ForeColor = System.Drawing.Color.DarkGreen;
               lblError.Text = "Successfully Uploaded";
            }
            else
            {
               // When the temporary file already exists, uploadFileToSFTP returns false without
               // setting a message, so the label is cleared.
               lblError.Text = strErrorMsg;
            }
         }
      }
      else
      {
         lblError.Text = "Please choose a file";
      }
   }
   /// <summary>
   /// Saves the upload under UploadedFiles with its spaces removed, then moves it into
   /// CPS_InComing. It returns false with no message if the temporary file already exists.
   /// </summary>
   private bool CpyFileToUnix(ref string error)
   {
      string FilePath = System.Configuration.ConfigurationManager.AppSettings["CPS_InComing"];

      try
      {
         String UploadingDir = Server.MapPath("../UploadedFiles") + "\\";
         string SavePath = UploadingDir + FileUpload1.FileName.Replace(" ", "");
         if (!System.IO.File.Exists(SavePath))
         {
            FileUpload1.SaveAs(SavePath);
            System.IO.File.Move(SavePath, FilePath + "\\" + FileUpload1.FileName.Replace(" ", ""));
            return true;
         }
         else
         {
            return false;
         }

      }
      catch (Exception ex)
      {
         error = ex.Message;
         return false;
      }

   }

   private bool uploadFileToSFTP(ref string error)
   {
      ExceptionUtility.LogEvent_Errors(0, "", "uploadFileToSFTP", "Start");

      string FilePath = System.Configuration.ConfigurationManager.AppSettings["SFTPServer"];
      string userName, pwd;
      // Only the exact value "NO" uses the configured credentials as they are; any other value,
      // including a missing one, sends them through DecryptData.
      if (System.Configuration.ConfigurationSettings.AppSettings["SFTP_Encrypt"] == "NO")
      {
         userName = System.Configuration.ConfigurationSettings.AppSettings["SFTPUserName"];
         pwd = System.Configuration.ConfigurationSettings.AppSettings["SFTPPwd"];
      }
      else
      {
         userName = DecryptLibrary.DecryptLibrary.DecryptData(System.Configuration.ConfigurationSettings.AppSettings["SFTPUserName"]);
         pwd = DecryptLibrary.DecryptLibrary.DecryptData(System.Configuration.ConfigurationSettings.AppSettings["SFTPPwd"]);
         ExceptionUtility.LogEvent_Errors(0, "", "uploadFileToSFTP", "sftp:" + userName.Substring(0, 3));
      }


      string SavePath = null;
      try
      {

         String UploadingDir = Server.MapPath("../UploadedFiles") + "\\";
         // Spaces are stripped from the name, so "my claims.cps" is stored and uploaded as
         // "myclaims.cps".
         string fileName = FileUpload1.FileName.Replace(" ", "");
         SavePath = Path.Combine(Server.MapPath("../UploadedFiles"), fileName);

         // An existing temporary file with the same name makes the method return false at once,
         // before any SFTP work.
         if (!System.IO.File.Exists(SavePath))
         {
            FileUpload1.SaveAs(SavePath);

            ExceptionUtility.LogEvent_Errors(0, "", "uploadFileToSFTP", "File Save as " + SavePath);

            // If the directory lookup throws, the catch below records the error and deletes the
            // temporary file.
            string strDirPath = getDir();
            #region sftp
            List<AuthenticationMethod> authenticationMethods = new List<AuthenticationMethod>();

            authenticationMethods.Add(new PasswordAuthenticationMethod(userName, pwd));

            Renci.SshNet.ConnectionInfo connNew = new Renci.SshNet.ConnectionInfo(FilePath, 22, userName, authenticationMethods.ToArray());

            using (Renci.SshNet.SftpClient scp = new Renci.SshNet.SftpClient(connNew))
            {
               // Host keys are checked by the shared Helper handler before Connect completes, for
               // both the SFTP session and the SSH session.
               scp.HostKeyReceived += Helper.checkSftpHostKey;
               scp.Connect();
               Console.WriteLine("");

               ExceptionUtility.LogEvent_Errors(0, "", "uploadFileToSFTP", "SftpClient Successfully Connected");

               scp.ChangeDirectory(strDirPath);
               using (System.IO.FileStream sourcefile = System.IO.File.OpenRead(SavePath))
               {
                  // The third argument allows an existing remote file of the same name to be
                  // overwritten.
                  scp.UploadFile(sourcefile, fileName, true);

                  ExceptionUtility.LogEvent_Errors(0, "", "uploadFileToSFTP", fileName + " Uploaded");
               }
               scp.Disconnect();
            }

            using (Renci.SshNet.SshClient ssh = new Renci.SshNet.SshClient(connNew))
            {
               ssh.HostKeyReceived += Helper.checkSftpHostKey;
               ssh.Connect();
               // The directory and the name are joined directly, so the directory from
               // get_claim_dir must end with "/". Each single quote is replaced with the '\''
               // sequence so the whole path stays one shell argument.
               Renci.SshNet.SshCommand cmd = ssh.RunCommand(@"chmod 777 '" + (strDirPath + fileName).Replace("'", "'\\''") + "'");

               ExceptionUtility.LogEvent_Errors(0, "", "uploadFileToSFTP", fileName + " Permission granted");


               string getres = cmd.Result;
               ssh.Disconnect();
            }
            #endregion sftp

            // The temporary copy is removed only after both remote steps succeed; the catch
            // removes it on failure.
            File.Delete(SavePath);

            ExceptionUtility.LogEvent_Errors(0, "", "uploadFileToSFTP", "End");
            return true;
         }
         else
         {
            return false;
         }

      }
      catch (Exception ex)
      {
         error = ex.Message;
         ExceptionUtility.LogException(ex);
         if (SavePath != null && File.Exists(SavePath))
         {
            File.Delete(SavePath);
         }
         return false;

      }

   }
   private bool downLoadFileFromSFTP(ref string error)
   {
      ExceptionUtility.LogEvent_Errors(0, "", "downLoadFileFromSFTP", "Start");

      string FilePath = System.Configuration.ConfigurationManager.AppSettings["SFTPServer"];
      string userName, pwd;
      if (System.Configuration.ConfigurationSettings.AppSettings["SFTP_Encrypt"] == "NO")
      {
         userName = System.Configuration.ConfigurationSettings.AppSettings["SFTPUserName"];
         pwd = System.Configuration.ConfigurationSettings.AppSettings["SFTPPwd"];
      }
      else
      {
         userName = DecryptLibrary.DecryptLibrary.DecryptData(System.Configuration.ConfigurationSettings.AppSettings["SFTPUserName"]);
         pwd = DecryptLibrary.DecryptLibrary.DecryptData(System.Configuration.ConfigurationSettings.AppSettings["SFTPPwd"]);
      }

      // This lookup is outside the try, so a database error here reaches generate_CPS as an
      // exception instead of returning false.
      string strDirPath = getVirtualDir();
      string sourcedirpath = System.Configuration.ConfigurationManager.AppSettings["MD5EXEPATH"];

      try
      {

         #region sftp
         List<AuthenticationMethod> authenticationMethods = new List<AuthenticationMethod>();

         authenticationMethods.Add(new PasswordAuthenticationMethod(userName, pwd));

         Renci.SshNet.ConnectionInfo connNew = new Renci.SshNet.ConnectionInfo(FilePath, 22, userName, authenticationMethods.ToArray());

         using (Renci.SshNet.SftpClient scp = new Renci.SshNet.SftpClient(connNew))
         {
            scp.HostKeyReceived += Helper.checkSftpHostKey;
            scp.Connect();
            ExceptionUtility.LogEvent_Errors(0, "", "downLoadFileFromSFTP", "Connected");
            var files = scp.ListDirectory(strDirPath);
            foreach (var item in files)
            {
               // Entries named ".", ".." and "Processed" are skipped; every other entry is
               // downloaded as a file.
               if (item.Name != "." && item.Name != ".." && item.Name != "Processed")
               {
                  if (!System.IO.File.Exists(sourcedirpath + "/" + item.Name))
                  {
                     // Unlike the existence check above, the local path joins the directory and
                     // the name with no separator.
                     using (var fileStream = new FileStream(sourcedirpath + item.Name, FileMode.Create))
                     {
                        scp.DownloadFile(item.FullName, fileStream);
                        ExceptionUtility.LogEvent_Errors(0, "", "downLoadFileFromSFTP", "Downloaded: " + item.FullName);
                        System.Threading.Thread.Sleep(100);
                     }

                  }
                  else
                  {
                     ExceptionUtility.LogEvent_Errors(0, "", "downLoadFileFromSFTP", "File Already Exist: " + item.FullName);
                  }
               }
            }
            scp.Disconnect();


         }

         #endregion 

         ExceptionUtility.LogEvent_Errors(0, "", "downLoadFileFromSFTP", "End");

         return true;
      }
      catch (Exception ex)
      {
         // The message is combined with the inner exception's text; when there is no inner
         // exception, the null adds nothing.
         error = ex.Message + ex.InnerException;
         ExceptionUtility.LogException(ex);
         return false;

      }

   }
   private void uploadFile()
   {


      // Saves the upload straight into CPS_D with spaces removed and refuses a name that already
      // exists there.
      string SilverFilePath = System.Configuration.ConfigurationSettings.AppSettings["CPS_D"];


      if (File.Exists(SilverFilePath + FileUpload1.FileName.Replace(" ", "")))
      {
         lblError.Text = "file already exists";
      }
      else
      {

         FileUpload1.SaveAs(SilverFilePath + FileUpload1.FileName.Replace(" ", ""));

         lblError.ForeColor = System.Drawing.Color.DarkGreen;
         lblError.Text = "CPS File Uploaded...";
      }

   }

   protected void btnGeneratemd5_Click(object sender, EventArgs e)
   {
      generate_MDS();
   }
   protected void ddlFiles_SelectedIndexChanged(object sender, EventArgs e)
   {

   }



   protected void btnDownload_Click(object sender, EventArgs e)
   {

      string path = ConfigurationManager.AppSettings["MD5EXEPATH"];
      // The selected local file is streamed as an attachment, and Response.End stops further page
      // processing.
      Response.AppendHeader("Content-Disposition", "attachment; filename=" + ddlCPSPFiles.SelectedValue);
      Response.TransmitFile(path + ddlCPSPFiles.SelectedValue);
      Response.End();

   }
}
