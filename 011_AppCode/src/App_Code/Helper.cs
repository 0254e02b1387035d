/*
 * Shared helpers for an ASP.NET web application that works through Oracle stored procedures.
 * Connection strings come from app settings and pass through DecryptLibrary. dbConnection chooses
 * the live or the DBA setting from the session "mode" value, while dbConnectionLive always uses
 * the live one. Most data methods follow one pattern: open an OracleConnection, call a procedure,
 * fill a DataSet, close, then read a cursor row or an output parameter. System parameters are
 * cached in the session after their first lookup, so callers need a current HttpContext with
 * session state. T24SettlementCls filters, sorts and pages settlement rows in memory;
 * Validate_Manager matches input against a regex stored per ID; SFTPSender writes a WinSCP script
 * and runs the configured executable; the other classes hold plain values.
 */
using System;
using System.Data;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text;
using System.Data.OracleClient;
using System.Text.RegularExpressions;
using System.IO;
using System.Globalization;
using System.Collections.Generic;

using DecryptLibrary;
using System.Diagnostics;
using System.Linq;
using System.Web.Hosting;


public class Helper
{
    /// <summary>
    /// Keeps this default text until Read_APP_VersionNo or Read_Version reads version.txt; being
    /// static, one successful read serves every later request in the process.
    /// </summary>
    public static string App_Version = "No Version File Found";

    public Helper()
    {
    }

    /// <summary>
    /// Turns the text into UTF-16 bytes (Encoding.Unicode) and then Base64, so "AB" becomes the
    /// bytes 41 00 42 00 and then "QQBCAA=="; any exception, such as a null argument, yields "-1".
    /// </summary>
    public static string EncryptData(string txtData)
    {
        try
        {
            byte[] encploed = System.Text.Encoding.Unicode.GetBytes(txtData);
            string encnpoedData = Convert.ToBase64String(encploed);
            return encnpoedData;
        }
        catch (Exception e)
        {
            return "-1";
        }
    }
    /// <summary>
    /// Reverses EncryptData: Base64 to bytes, then bytes read as UTF-16; input that is not valid
    /// Base64 makes FromBase64String throw, and the method returns "-1".
    /// </summary>
    public static string DecryptData(string encryptedData)
    {
        try
        {
            byte[] Dnpoed = Convert.FromBase64String(encryptedData);
            string decData = System.Text.Encoding.Unicode.GetString(Dnpoed);
            return decData;
        }
        catch (Exception E)
        {
            return "-1";

        }
    }

    /// <summary>
    /// Rearranges by position only: "ab-cd-efgh" gives "gh" + "cd" + "ab" = "ghcdab"; input shorter
    /// than 10 characters gives "", and characters after index 9 are ignored.
    /// </summary>
    public static string getDate(string text)
    {

        if (text.Length < 10)
        {

            return "";
        }
        else
        {

            string returnValue = text.Substring(8, 2) + text.Substring(3, 2) + text.Substring(0, 2);

            return returnValue;

        }

    }
    /// <summary>
    /// The inverse of getDate: "ghcdab" gives "ab-cd-20gh"; Substring(4) keeps everything from
    /// index 4, so a longer input carries its tail into the first part, and input shorter than 6
    /// gives "".
    /// </summary>
    public static string convertDate(string text)
    {

        if (text.Length < 6)
        {

            return "";
        }
        else
        {
            string returnValue = text.Substring(4) + "-" + text.Substring(2, 2) + "-20" + text.Substring(0, 2);

            return returnValue;
        }
    }

    /// <summary>
    /// Reads system parameter 14 once per session through getParamByID and then serves it from
    /// Session["VAT_RATE"]; Convert.ToDecimal parses with the current culture.
    /// </summary>
    public static decimal Get_VAT_Rate()
    {
        if (HttpContext.Current.Session["VAT_RATE"] == null)
        {

            HttpContext.Current.Session["VAT_RATE"] = getParamByID("14");// do the vat rate system parameter id  

        }
        return Convert.ToDecimal(HttpContext.Current.Session["VAT_RATE"]);
    }
    /// <summary>
    /// Parameter 315 wraps each product code in parentheses, so with "(P1)(P2)" the product "P2"
    /// matches and "P" does not; the list is read once and then kept in the session.
    /// </summary>
    public static bool IsMultiCurrencyProduct_CS(string product)
    {
        string productMultiCurrency_Product_Code = "";
        if (HttpContext.Current.Session["MultiCurrency_Products"] == null)
        {
            HttpContext.Current.Session["MultiCurrency_Products"] = productMultiCurrency_Product_Code = getParamByID("315");
        }
        else
        {
            productMultiCurrency_Product_Code = HttpContext.Current.Session["MultiCurrency_Products"] as string;
        }
        if (productMultiCurrency_Product_Code.Contains("(" + product + ")"))
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Calls SYSTEM_PARAM_EDITOR.get_parameter_by_id on the live connection with user 1 and
    /// language EN, and takes the third column (index 2) of the first cursor row; with no row,
    /// Rows[0] throws and the exception reaches the caller.
    /// </summary>
    public static string getParamByID(string ID)
    {
        string paramValue = "";

        string dbConn;


        dbConn = dbConnectionLive();

        OracleConnection conn = new OracleConnection(dbConn);
        conn.Open();

        OracleCommand cmd = new OracleCommand();
        cmd.Connection = conn;
        cmd.CommandType = CommandType.StoredProcedure;

        cmd.CommandText = "SYSTEM_PARAM_EDITOR.get_parameter_by_id";

        cmd.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_param_id", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        // Fill turns this cursor into ds.Tables[0]; the p_res_* outputs are not read.
        cmd.Parameters.Add("p_output", OracleType.Cursor).Direction = ParameterDirection.Output;

        cmd.Parameters["p_param_id"].Value = ID;
        cmd.Parameters["p_lang"].Value = "EN";
        cmd.Parameters["p_current_uid"].Value = "1";

        OracleDataAdapter da = new OracleDataAdapter(cmd);


        DataSet ds = new DataSet();

        da.Fill(ds);

        paramValue = ds.Tables[0].Rows[0][2].ToString();

        conn.Close();

        return paramValue;
    }
    /// <summary>
    /// Ignores the session mode, so it works without a session, as getDBdir and getParamByID use
    /// it.
    /// </summary>
    public static string dbConnectionLive()
    {
        string _dbConnectionLive;
        _dbConnectionLive = DecryptLibrary.DecryptLibrary.DecryptData(System.Configuration.ConfigurationSettings.AppSettings["DBConnection"]);

        return _dbConnectionLive;
    }

    /*Trusts an SFTP server only when its host key has the MD5 fingerprint that the SFTPHostKey setting ends with (as WinSCP's -hostkey takes it)*/
    public static void checkSftpHostKey(object sender, Renci.SshNet.Common.HostKeyEventArgs e)
    {
        // BitConverter gives "AB-CD-..."; replacing '-' and lowering gives "ab:cd:...", so the
        // setting must end with the fingerprint in lower-case hex separated by colons.
        e.CanTrust = ConfigurationManager.AppSettings["SFTPHostKey"].EndsWith(BitConverter.ToString(e.FingerPrint).Replace('-', ':').ToLower());
    }

    /// <summary>
    /// A session mode of "l" selects the DBConnection setting, any other value selects
    /// DBAConnection, and a missing mode sends the user to the business default page.
    /// </summary>
    public static string dbConnection()
    {
        string _dbConnection;

        if (HttpContext.Current.Session["mode"] != null)
    
    	{
            string sessionUserMode = HttpContext.Current.Session["mode"].ToString();
            
            if (sessionUserMode.Equals("l"))
            {
                //live mode
                _dbConnection = DecryptLibrary.DecryptLibrary.DecryptData(System.Configuration.ConfigurationSettings.AppSettings["DBConnection"]);

            }
            else
            {
                //maintenance mode
                _dbConnection = DecryptLibrary.DecryptLibrary.DecryptData(System.Configuration.ConfigurationSettings.AppSettings["DBAConnection"]);

           }

			return _dbConnection;
        }
        else
         {
          	// Response.Redirect(string) ends the response by default, so the empty string is
          	// returned only if execution continues past it.
          	HttpContext.Current.Response.Redirect("../Business/Default.aspx");

          	return "";
        }

        
       
    }




    /// <summary>
    /// Throws if the gridsize setting is missing or not an integer.
    /// </summary>
    public static int gridSize()
    {
        int _gridSize = int.Parse(System.Configuration.ConfigurationSettings.AppSettings["gridsize"]);


        return _gridSize;
    }
    /// <summary>
    /// Reads "gridsize_" + pageName, so "Users" reads gridsize_Users; any failure, including a
    /// missing key, falls back to the global gridsize.
    /// </summary>
    public static int gridSize(String pageName)
    {
        int _gridSize;
        try
        {
            _gridSize = int.Parse(System.Configuration.ConfigurationSettings.AppSettings["gridsize_" + pageName]);
        }
        catch (Exception e)
        {
            _gridSize = Helper.gridSize();
        }


        return _gridSize;
    }

    /// <summary>
    /// Adds 15 and subtracts 12, shifting each character up by 3, so "abc" becomes "def";
    /// Encoding.ASCII first turns a non-ASCII character into '?' (63), which then becomes 'B' (66).
    /// </summary>
    public static string DecPassword(String pass)
    {
        String s = "";
        String dec_pass = "";
        int offset = 12;
        int numberCode;

        for (int i = 0; i < pass.Length; i++)
        {
            s = pass.Substring(i, 1);
            numberCode = Encoding.ASCII.GetBytes(s)[0] + 15 - offset; //has been encoded by a 12index offset and plus 15 
            dec_pass += Convert.ToString(Convert.ToChar(numberCode));
        }

        return dec_pass;
    }

    /// <summary>
    /// Appends one line to a per-user, per-day file under the MWLOG directory; every exception,
    /// such as a missing setting or a locked file, is swallowed.
    /// </summary>
    public static void writeMWLog(String text)
    {
        try
        {
            String filepath = System.Configuration.ConfigurationSettings.AppSettings["MWLOG"];


            // The year followed by the zero-padded month and day gives a yyyyMMdd stamp, so one
            // file per day.
            String dateString = DateTime.Now.Year + DateTime.Now.Month.ToString().PadLeft(2, '0') + DateTime.Now.Day.ToString().PadLeft(2, '0');

            String userPrefix = "";
            // Requests without Session["uid"] all share the NoAuthUser file.
            if (HttpContext.Current.Session["uid"] == null)
            {
                userPrefix = "NoAuthUser";

            }
            else
            {
                userPrefix = HttpContext.Current.Session["uid"].ToString();
            }

            filepath = filepath + "\\" + userPrefix + "_MQ_MSG_FE_" + dateString + ".log";


            // File.AppendText creates the file if it does not exist yet.
            StreamWriter w = File.AppendText(filepath);
            w.WriteLine(text);
            w.Close();
        }
        catch (Exception e) { }
    }

    /// <summary>
    /// Stores the first line of version.txt from the application root in App_Version; on failure it
    /// only writes to the console and leaves App_Version unchanged, while an empty file makes
    /// ReadLine return null.
    /// </summary>
    public static void Read_APP_VersionNo()
    {
        try
        {
            using (StreamReader sr = new StreamReader(HostingEnvironment.ApplicationPhysicalPath + "version.txt"))
            {
                String line = sr.ReadLine();
                Console.WriteLine(line);
                App_Version = line;
            }
        }
        catch (Exception e)
        {
            Console.WriteLine("The file could not be read:");
            Console.WriteLine(e.Message);
        }
    }

    /// <summary>
    /// Re-reads the file on every call like Read_APP_VersionNo, then returns App_Version, which is
    /// the default or last good value when the read fails.
    /// </summary>
    public static String Read_Version()
    {
        try
        {
            using (StreamReader sr = new StreamReader(HostingEnvironment.ApplicationPhysicalPath + "version.txt"))
            {
                String line = sr.ReadLine();
                Console.WriteLine(line);
                App_Version = line;
            }
        }
        catch (Exception e)
        {
            Console.WriteLine("The file could not be read:");
            Console.WriteLine(e.Message);
        }

        return App_Version;
    }

    /// <summary>
    /// Unlike writeMWLog, exceptions reach the caller; lines go to AppLog\Application_yyyyMMdd.log.
    /// </summary>
    public static void writeLog(String text)
    {
        String filepath = System.Configuration.ConfigurationSettings.AppSettings["AppLog"];

        String dateString = DateTime.Now.Year + DateTime.Now.Month.ToString().PadLeft(2, '0') + DateTime.Now.Day.ToString().PadLeft(2, '0');


        filepath = filepath + "\\Application_" + dateString + ".log";


        StreamWriter w = File.AppendText(filepath);
        w.WriteLine(text);
        w.Close();
    }
    public static string formatDate_ToDBFormat(string dateValue)
    {
        // Converts a day-month-year string to yyMMdd, dropping the century; input not exactly in
        // dd-MM-yyyy form throws FormatException.
        return DateTime.ParseExact(dateValue, "dd-MM-yyyy", CultureInfo.InvariantCulture).ToString("yyMMdd");
    }
    public static string formatTime_toDBFormat(string timeValue)
    {
        // Strips the colons, so "09:05" becomes "0905".
        return timeValue.Replace(":", "");
    }

    /// <summary>
    /// Uses the session-based dbConnection, so the live or DBA database is chosen by mode.
    /// </summary>
    public static int getCurrentUserGroup(int userId)
    {
        // current group that the user attatched to 

        int userGroup;

        string str;

        str = dbConnection();

        OracleConnection conn = new OracleConnection(str);
        conn.Open();

        OracleCommand cmd = new OracleCommand();
        cmd.Connection = conn;
        cmd.CommandType = CommandType.StoredProcedure;

        cmd.CommandText = "lookup_getter.GET_USER_GROUP";
        cmd.Parameters.Add("p_user_id", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_group_id", OracleType.Number).Direction = ParameterDirection.Output;
        cmd.Parameters["p_user_id"].Value = userId;

        OracleDataAdapter da = new OracleDataAdapter(cmd);
        DataSet ds = new DataSet();
        // Fill executes the procedure even though it returns no cursor; the result comes only from
        // the output parameter.
        da.Fill(ds);
        conn.Close();

        // The output value was set during Fill, so reading it after Close works; a null or DBNull
        // output becomes "" and Int32.Parse throws FormatException.
        userGroup = Int32.Parse(cmd.Parameters["p_group_id"].Value.ToString());

        return userGroup;

    }

    public static string getEventType(int eventId)
    {
        string eventType;

        string str;

        str = dbConnection();

        OracleConnection conn = new OracleConnection(str);
        conn.Open();

        OracleCommand cmd = new OracleCommand();
        cmd.Connection = conn;
        cmd.CommandType = CommandType.StoredProcedure;

        cmd.CommandText = "RECON_EVENT_EDITOR.GET_EVENT_TYPE";
        cmd.Parameters.Add("P_RE_CODE", OracleType.Number).Direction = ParameterDirection.Input;
        // The event type output is sized to at most 3 characters.
        cmd.Parameters.Add("P_RE_TYPE", OracleType.VarChar, 3).Direction = ParameterDirection.Output;
        cmd.Parameters["P_RE_CODE"].Value = eventId;

        OracleDataAdapter da = new OracleDataAdapter(cmd);
        DataSet ds = new DataSet();
        da.Fill(ds);
        conn.Close();

        eventType = cmd.Parameters["P_RE_TYPE"].Value.ToString();

        return eventType;

    }




}



public class T24SettlementCls
{


    /// <summary>
    /// Loads every entry for Settle_Date from the database, then filters by RE_CODE, debit and
    /// credit account, sorts and pages in memory, reporting the filtered total through
    /// FilterListCount.
    /// </summary>
    public static IList<Gl_Settlement_Entries> load_T24_Settlement_Enties(string Settle_Date, string DEBIT_ACCOUNT, string CREDIT_ACCOUNT, string RE_CODE, int startIndex, int count, string jtSorting, out int FilterListCount)
    {

        string str;

        str = Helper.dbConnection();

        OracleConnection conn = new OracleConnection(str);
        conn.Open();

        OracleCommand cmd = new OracleCommand();
        cmd.Connection = conn;
        cmd.CommandType = CommandType.StoredProcedure;

        cmd.CommandText = "Generate_T24_Settlement.Get_T24_Settlement_Entries";
        cmd.Parameters.Add("P_Settlement_Date", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("P_Settlement_Entries", OracleType.Cursor).Direction = ParameterDirection.Output;

        cmd.Parameters["P_Settlement_Date"].Value = Settle_Date;
        OracleDataAdapter da = new OracleDataAdapter(cmd);
        DataSet ds = new DataSet();
        da.Fill(ds);
        conn.Close();

        IList<Gl_Settlement_Entries> _Gl_Settlement_EntriesList = new List<Gl_Settlement_Entries>();
        Gl_Settlement_Entries _Entry;

        foreach (DataRow row in ds.Tables[0].Rows)
        {
            _Entry = new Gl_Settlement_Entries();


            // The as-cast gives null for DBNull or any non-string column value, so such fields
            // become "" instead of throwing.
            _Entry.AMOUNT = row["AMOUNT"] as string ?? string.Empty;
            if (!string.IsNullOrWhiteSpace(_Entry.AMOUNT))
            {
                //the amount should devided by 1000 
                //as it has to be every 3 digits is a thousend  ex 010=> 010000
                _Entry.AMOUNT = Convert.ToString(Convert.ToDecimal(_Entry.AMOUNT) / 1000);
            }

            _Entry.CREDIT_ACCOUNT = row["CREDIT_ACCOUNT"] as string ?? string.Empty;
            _Entry.DEBIT_ACCOUNT = row["DEBIT_ACCOUNT"] as string ?? string.Empty;
            _Entry.SETTLE_DATE = row["SETTLE_DATE"] as string ?? string.Empty;
            _Entry.FILE_NUMBER = row["FILE_NUMBER"] as string ?? string.Empty;
            _Entry.NARRATIVE = row["NARRATIVE"] as string ?? string.Empty;
            _Entry.POSTED_DATE = row["POSTED_DATE"] as string ?? string.Empty;
            _Entry.RE_CODE = row["RE_CODE"] as string ?? string.Empty;

            _Gl_Settlement_EntriesList.Add(_Entry);

        }


        IEnumerable<Gl_Settlement_Entries> query = _Gl_Settlement_EntriesList;
        // Each filter is an exact, case-sensitive match and is skipped when its argument is blank.
        if (!string.IsNullOrWhiteSpace(RE_CODE))
        {
            query = query.Where(p => p.RE_CODE == RE_CODE);
        }
        if (!string.IsNullOrWhiteSpace(DEBIT_ACCOUNT))
        {
            query = query.Where(p => p.DEBIT_ACCOUNT == DEBIT_ACCOUNT);
        }
        if (!string.IsNullOrWhiteSpace(CREDIT_ACCOUNT))
        {
            query = query.Where(p => p.CREDIT_ACCOUNT == CREDIT_ACCOUNT);
        }

        // Only these six sort keys are recognised; any other value keeps the database order.
        // Values are compared as strings, so an AMOUNT of "10" sorts before "9".
        if (!string.IsNullOrWhiteSpace(jtSorting))
        {
            switch (jtSorting)
            {
                case "AMOUNT ASC":
                    query = query.OrderBy(S => S.AMOUNT);
                    break;
                case "AMOUNT DESC":
                    query = query.OrderByDescending(S => S.AMOUNT);
                    break;
                case "DEBIT_ACCOUNT ASC":
                    query = query.OrderBy(S => S.DEBIT_ACCOUNT);
                    break;
                case "DEBIT_ACCOUNT DESC":
                    query = query.OrderByDescending(S => S.DEBIT_ACCOUNT);
                    break;
                case "CREDIT_ACCOUNT ASC":
                    query = query.OrderBy(S => S.CREDIT_ACCOUNT);
                    break;
                case "CREDIT_ACCOUNT DESC":
                    query = query.OrderByDescending(S => S.CREDIT_ACCOUNT);
                    break;

            }
        }

        // Counts all filtered rows before paging, giving the total for the grid.
        FilterListCount = query.ToList().Count;

        // A count of zero or less returns every filtered row without paging.
        if (count <= 0)
            return query.ToList();


        // With startIndex 20 and count 10, rows 21 to 30 of the filtered, sorted list are
        // returned.
        return query.Skip(startIndex).Take(count).ToList();


    }



}

/// <summary>
/// Plain string record for one settlement row; AMOUNT already holds the value divided by 1000.
/// </summary>
public class Gl_Settlement_Entries
{
    public string SETTLE_DATE;
    public string CREDIT_ACCOUNT;
    public string DEBIT_ACCOUNT;
    public string AMOUNT;
    public string NARRATIVE;
    public string FILE_NUMBER;
    public string RE_CODE;
    public string POSTED_DATE;
}


public class Lookup
{
    //this function retruns Contenetment types 
    public static DataSet lkp_Get_ETT()
    {


        string str;
        str = Helper.dbConnection();

        OracleConnection conn = new OracleConnection(str);
        conn.Open();

        OracleCommand cmd = new OracleCommand();

        cmd.Connection = conn;
        cmd.CommandType = CommandType.StoredProcedure;

        cmd.CommandText = "LOOKUP_GETTER.Get_ETT";

        // The only parameter is this cursor, which Fill turns into ds.Tables[0]; the caller
        // receives the DataSet after the connection is closed.
        cmd.Parameters.Add("p_ETT", OracleType.Cursor).Direction = ParameterDirection.Output;


        OracleDataAdapter da = new OracleDataAdapter(cmd);
        DataSet ds = new DataSet();
        da.Fill(ds);
        conn.Close();

        return ds;
    }
}



 public class Validate_Manager
{
    public Validate_Manager()
    {
    }
    //this function validate the data 
    //input : input as a string,  ID as integer
    public static bool Validate_Data(string input,int ID)
    {

        // Reads the row for ID from Validate_Regex_Manager and applies its REGEX column to input.
        // IsMatch succeeds on a match anywhere unless the pattern is anchored, so "[0-9]+" accepts
        // "ab1". A missing row, database error, null input or invalid pattern all give false.
        DataTable data = new DataTable();
        try
        {
           string str ;
            str = Helper.dbConnection();

            OracleConnection conn = new OracleConnection(str);
            OracleCommand cmd = new OracleCommand();
            // ID is an int, so only its digits enter the query text.
            cmd.CommandText = "select * from Validate_Regex_Manager where ID  =" + ID;
            cmd.Connection = conn;

            // The connection is never opened here because Fill opens a closed connection itself
            // and closes it again.
            OracleDataAdapter adpter = new OracleDataAdapter(cmd);
            adpter.Fill(data);

            if (data.Rows.Count > 0)
              return  Regex.IsMatch(input,data.Rows[0]["REGEX"].ToString());
            return false;

        }
        catch (Exception ex )
        {
            return false ;
        }


    }

    //this function validate data and sets the result and error message return statement to true if no error returned from db 
   public static bool Validate_Data_Message(string input, int ID, out string ErrorMesage)
    {

        // Same lookup as Validate_Data, but ErrorMesage carries the exception message on failure;
        // false with an empty message means no row or no match.
        DataTable data = new DataTable();
        try
        {
            string str;
            str = Helper.dbConnection();



            OracleConnection conn = new OracleConnection(str);
            OracleCommand cmd = new OracleCommand();
            cmd.CommandText = "select * from Validate_Regex_Manager where ID  =" + ID;
            cmd.Connection = conn;

             OracleDataAdapter adpter = new OracleDataAdapter(cmd);
             ErrorMesage = "";
             adpter.Fill(data);
            

            if (data.Rows.Count > 0)
            {
                ErrorMesage = "";
                return  Regex.IsMatch(input, data.Rows[0]["REGEX"].ToString());
            }
            return false;

        }
        catch (Exception ex)
        {
            ErrorMesage = ex.Message;
            
            return false;
        }


    }

}
/// <summary>
/// Wraps one file transfer: the constructor reads settings, RemotePath (and LocalPath for
/// downloads) must be set, then SftpUpload or SftpDownload writes a script and runs it.
/// </summary>
public class SFTPSender
    {

        /// <summary>
        /// Holds the directory returned by the database, not the name passed to the RemotePath
        /// setter.
        /// </summary>
        private String _RemotePath;
        private String _fileName;
        private String _SftpString;
        private String _LocalPath;
        private String _ProcessedPath;
        private string _iniFileName;

        public SFTPSender(String fileName)
        {
            _fileName = fileName;
            
                                            
            // A missing setting makes ToString throw NullReferenceException, so construction fails
            // without SFTPUserName, SFTPServer, SFTPHostKey, SFTPPrivateKey, ProcessedDir or
            // SFTPINIFileName.
            _SftpString = this.SFTP_Details();
            _ProcessedPath=System.Configuration.ConfigurationManager.AppSettings["ProcessedDir"].ToString();

            _iniFileName = System.Configuration.ConfigurationManager.AppSettings["SFTPINIFileName"].ToString();
        
        }

        public String RemotePath
        {
            // Each assignment queries the database, turning a directory name into the stored
            // remote path.
            set { _RemotePath = getDBdir(value); }
        }

        public String FileName
        {
            set { _fileName = value; }
        }

        public String LocalPath
        {
            // Used only by SftpDownload and joined directly to the file name, so it needs a
            // trailing separator.
            set { _LocalPath = value; }
        }


        private String SFTP_Details()
        {
            String username = System.Configuration.ConfigurationManager.AppSettings["SFTPUserName"].ToString();
            String server = System.Configuration.ConfigurationManager.AppSettings["SFTPServer"].ToString();
            String hostKey = System.Configuration.ConfigurationManager.AppSettings["SFTPHostKey"].ToString();
            String privateKey = System.Configuration.ConfigurationManager.AppSettings["SFTPPrivateKey"].ToString();

            // session URL for the WinSCP open command, with host key and private key
            return "sftp://" + username + "@"
                + server + " -hostkey=\\\"" + hostKey + "\\\" -privatekey="
                + privateKey;
        }

        /// <summary>
        /// Runs SYSTEM_PARAM_EDITOR.getRemoteDirForSFTP on the live connection with user 0 and
        /// language EN; the path comes from the p_res_msg output, and p_res_type is not checked.
        /// </summary>
        private String getDBdir(String strParam)
        {

            string dbConn = Helper.dbConnectionLive(); // return the live  database connection 

            OracleConnection conn = new OracleConnection(dbConn);
            conn.Open();

            OracleCommand cmd = new OracleCommand();
            cmd.Connection = conn;
            cmd.CommandType = CommandType.StoredProcedure;

            // call  procdedure 
            cmd.CommandText = "SYSTEM_PARAM_EDITOR.getRemoteDirForSFTP";

            cmd.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("p_Dir_Name", OracleType.VarChar, 250).Direction = ParameterDirection.Input;
            cmd.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
            cmd.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;


            cmd.Parameters["p_Dir_Name"].Value = strParam;
            cmd.Parameters["p_lang"].Value = "EN";
            cmd.Parameters["p_current_uid"].Value = "0";

            // ExecuteNonQuery is enough because the procedure returns only output parameters.
            cmd.ExecuteNonQuery();
            conn.Close();

            String remotePath = cmd.Parameters["p_res_msg"].Value.ToString();  // return the value that contains the directory

            return remotePath;


        }

        /// <summary>
        /// Writes a script that sets batch options, opens the session from SFTP_Details, runs the
        /// two commands and exits, then returns its path. The name uses hh, a 12-hour clock, and
        /// File.CreateText replaces any file with the same name.
        /// </summary>
        private String WriteScript(String command1, string command2)
        {
                // generate script file with file name as current date + time
                // script file used to login persistantly to sftp server
                String _ScripPath = ConfigurationManager.AppSettings["SFTPLOG"].ToString() + "SFTP_" + DateTime.Now.ToString("yyyyMMddhhmmss") + ".txt";

                // Create a script text file
                StreamWriter _Write = File.CreateText(_ScripPath);
               


                // abort the batch on any error

                _Write.WriteLine("option batch abort");
                //For an automatic script, you will want to specify the -confirm switch
                _Write.WriteLine("option confirm off");
                //To specify transfer mode as ascii
                _Write.WriteLine("option transfer ascii");
                // open connection to the server
                _Write.WriteLine("open " + this._SftpString);

                // Because batch abort is on, command2 runs only if command1 succeeded.
                _Write.WriteLine(command1);
                // Upload passes an empty second command, which writes a blank line.
                _Write.WriteLine(command2);

                // write exit command to close the sftp connnection

                _Write.WriteLine("exit");
                _Write.Close();


            return _ScripPath;
        }


        public Boolean SftpUpload(ref String error)
        {
            // The log file shares the script's timestamp, so both files from one run sit side by
            // side in the SFTPLOG directory.
            String _SftpLogPath = ConfigurationManager.AppSettings["SFTPLOG"].ToString() + "SFTP_" + DateTime.Now.ToString("yyyyMMddhhmmss") + ".log";

            // The put sends the local _fileName into the remote directory with mode 775 and
            // without keeping the file time; RemotePath must be set first.
            String ScripPath = WriteScript("put -permissions=775 -nopreservetime  " + this._fileName + " " + this._RemotePath , ""); // for Uploading


            try
            {
                // fire the command to invoke sftp
                System.Diagnostics.Process _process = new System.Diagnostics.Process();
                _process.StartInfo.FileName =  System.Configuration.ConfigurationManager.AppSettings["SFTPFileName"].ToString();  
                
                // Passes the ini file, the generated script and the log path as the executable's
                // switches.
                _process.StartInfo.Arguments = "/ini=\"" + this._iniFileName + "\" /SCRIPT=\"" + ScripPath + "\" /LOG=\"" + _SftpLogPath + "\"";

                _process.StartInfo.UseShellExecute = false;
                _process.StartInfo.RedirectStandardInput = true;
                _process.StartInfo.RedirectStandardOutput = true;
                _process.StartInfo.CreateNoWindow = true;

                _process.Start();
                // Reading all standard output before waiting keeps the child from blocking on a
                // full output pipe.
                _process.StandardOutput.ReadToEnd();

                // Spins until the process exits so that ExitCode can be read.
                do
                {

                } while (!_process.HasExited);

                // A non-zero exit returns false and leaves the local file in place.
                if (_process.ExitCode != 0)
                {
                    error = "Exit code:" + _process.ExitCode;
                    return false;
                }

                
                // The local file is deleted only after a zero exit code, or in the catch block
                // below.
                File.Delete(this._fileName);
                
                return true;

            }
            catch (Exception exc)
            {
                error = "Msg:" + exc.Message + Environment.NewLine + "Inner Excepion:" + exc.InnerException + Environment.NewLine + "Source :" + exc.Source;
                // Any exception, such as a failed start, also removes the local file before
                // returning false.
                File.Delete(this._fileName);
                return false;
            }
        }


        public Boolean SftpDownload(ref String error)
        {
            String _SftpLogPath = ConfigurationManager.AppSettings["SFTPLOG"].ToString() + "SFTP_" + DateTime.Now.ToString("yyyyMMddhhmmss") + ".log";
            // With RemotePath "/out/", file "a.txt" and LocalPath "C:\in\", this becomes "get
            // /out/a.txt C:\in\a.txt"; all parts are joined with no separator added.
            String downloadCommand= "get " + this._RemotePath  + this._fileName + " " + this._LocalPath + this._fileName;                    
            // After the get, the remote file is moved into ProcessedDir on the server, so the same
            // file is not fetched again.
            String ScripPath = this.WriteScript(downloadCommand, "mv "+ this._RemotePath  + this._fileName + " " + this._ProcessedPath + this._fileName); // for downloading

            try
            {
                    // fire the command to invoke sftp
                    System.Diagnostics.Process _process = new System.Diagnostics.Process();
                    _process.StartInfo.FileName = System.Configuration.ConfigurationManager.AppSettings["SFTPFileName"].ToString();
                    _process.StartInfo.Arguments = "/ini=\"" + this._iniFileName + "\" /SCRIPT=\"" + ScripPath + "\" /LOG=\"" + _SftpLogPath + "\"";
                    _process.StartInfo.UseShellExecute = false;
                    _process.StartInfo.RedirectStandardInput = true;
                    _process.StartInfo.RedirectStandardOutput = true;
                    _process.StartInfo.CreateNoWindow = true;

                    _process.Start();
                    _process.StandardOutput.ReadToEnd();
                    
                    do
                    {

                    } while (!_process.HasExited);

                    if (_process.ExitCode != 0)
                    {
                        error = "Exit code:" + _process.ExitCode;
                        return false;
                    }
                    
                    // Success keeps the downloaded local file; nothing is deleted on this path.
                    return true;
                  
            }
            catch (Exception exc)
            {
                error = "Msg:" + exc.Message + Environment.NewLine + "Inner Excepion:" + exc.InnerException + Environment.NewLine + "Source :" + exc.Source;
                return false;
            }
        }

    }
/// <summary>
/// Plain holder for a cassette's group ID, value and currency, set and read through paired methods.
/// </summary>
public class ATMCassette
{
    private int groupID;
    private int value;
    private string currency;

    public void setGroupID(int groupID)
    {
        this.groupID = groupID;
    }
    public int getGroupID()
    {
        return groupID;
    }
    public void setValue(int value)
    {
        this.value = value;
    }
    public int getValue()
    {
        return value;
    }
    public void setCurreny(string currency)
    {
        this.currency = currency;
    }
    public string getCurrency()
    {
        return currency;
    }

}
