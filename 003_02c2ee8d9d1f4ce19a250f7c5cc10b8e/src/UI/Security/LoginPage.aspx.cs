/*
 * Code-behind for the sign-in page, which authenticates a user and, on success, stores the user's
 * id and name in session state and redirects to the banner page. A configuration value read on
 * every request picks one of three sign-in paths. For "AU", the Windows identity of the request is
 * used without a typed password. For "DB", a user ID and password are checked by an Oracle stored
 * procedure. For any other value, a directory bind checks the password and the account must
 * already exist in the application database. The remaining methods wrap single stored-procedure
 * calls or directory searches used by these paths.
 */
using System;
using System.Collections;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.Linq;
using System.Web.SessionState;
using System.DirectoryServices;
using System.Data.OracleClient;
using System.Text;

public partial class Security_LoginPage : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    /// <summary>
    /// Sign-in path selector, filled from parameter "200" in Page_Load. It must be reloaded on
    /// every request, postbacks included, because a new page instance is created per request and
    /// this field starts empty each time.
    /// </summary>
    private String LM = "";

    protected void Page_Load(object sender, EventArgs e)
    {
        // Hidden on every load; only a result code of 4 from either LoginUser overload makes it
        // visible again for the current response.
        this.HyperLink1.Visible = false;

        if (!this.IsPostBack)
        {
            // Appending the application's bin folder to the PATH environment variable puts it on
            // the search path for the whole worker process. The Contains check keeps later first
            // loads from appending it again; Windows treats "path" and "Path" as the same
            // variable.
            String strPath = Environment.GetEnvironmentVariable("path") ?? "";
            String binPath = AppDomain.CurrentDomain.BaseDirectory + "/bin";
            if (!strPath.Contains(binPath))
            {
                strPath = strPath + ";" + binPath + ";";
            }
            Environment.SetEnvironmentVariable("Path", strPath);

            Helper.Read_APP_VersionNo();
            txtUserID.Focus();
            lbl_securityBanner.Text = "- This is a Controlled Access Application and only Authorized Users are Permitted. <br />- If you are not authorized to access thie service, please EXIT now. Unauthorized users may be subject to legal prosecution.<br />- By continuing to use or access this application, the user signifies that they are an authorized user and consents to monitoring.";
        }
        LM = Helper.getParamByID("200");
        // In this mode the sign-in runs during every load, including the postback from the login
        // button. Page_Load runs before the click handler, so the session is already filled when
        // btnLogin_Click redirects.
        if (LM.Equals("AU"))
        {
            this.LoginActiveUser();
        }
    }




    /// <summary>
    /// Checks a user ID and password through the stored procedure and returns true only for result
    /// code "0". On that code it writes Session["uid"] and Session["username"] from the output
    /// parameters. The procedure's message is always copied into error, whatever the code. Code "4"
    /// also shows HyperLink1 before returning false.
    /// </summary>
    private bool LoginUser(String userName, String password, ref String error)
    {
        string connStr = Helper.dbConnection();
        OracleConnection olc = new OracleConnection(connStr);
        olc.Open();
        OracleCommand olcmd = new OracleCommand();
        olcmd.Connection = olc;
        olcmd.CommandType = CommandType.StoredProcedure;
        olcmd.CommandText = "sec_authenticate.authenticate_user_login";

        olcmd.Parameters.Add("p_user_id", OracleType.VarChar).Direction = ParameterDirection.Input;
        olcmd.Parameters.Add("p_password", OracleType.VarChar).Direction = ParameterDirection.Input;
        olcmd.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;
        olcmd.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        olcmd.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        olcmd.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        olcmd.Parameters.Add("p_output", OracleType.Number).Direction = ParameterDirection.Output;
        olcmd.Parameters.Add("p_output1", OracleType.VarChar, 250).Direction = ParameterDirection.Output;

        olcmd.Parameters["p_lang"].Value = "EN";
        olcmd.Parameters["p_user_id"].Value = userName;
        // The password is passed through Helper.DecPassword before it goes to the procedure, not
        // through the private DecPassword of this page.
        olcmd.Parameters["p_password"].Value = Helper.DecPassword(password);
        olcmd.ExecuteNonQuery();
        olc.Close();
        // Output parameters can be read after the connection is closed, because ExecuteNonQuery
        // has already filled them. A database null turns into an empty string through ToString.
        String uid = olcmd.Parameters["p_output"].Value.ToString();
        String username = olcmd.Parameters["p_output1"].Value.ToString();
        String res_code = olcmd.Parameters["p_res_code"].Value.ToString();
        error = olcmd.Parameters["p_res_msg"].Value.ToString();
        if (res_code == "0")
        {
            Session["uid"] = uid;
            Session["username"] = username;
            return (true);
        }
        else if (res_code == "4")
        {
            this.HyperLink1.Visible = true;
            return (false);
        }
        return (false);

    }

    /// <summary>
    /// Same flow and result codes as the password overload, but it calls the procedure variant that
    /// takes only the user ID. It is used when identity was already settled by Windows
    /// authentication or a directory bind.
    /// </summary>
    private bool LoginUser(String userName, ref String error)
    {
        string connStr = Helper.dbConnection();
        OracleConnection olc = new OracleConnection(connStr);
        olc.Open();
        OracleCommand olcmd = new OracleCommand();
        olcmd.Connection = olc;
        olcmd.CommandType = CommandType.StoredProcedure;
        olcmd.CommandText = "sec_authenticate.authenticate_user_login_AU";

        olcmd.Parameters.Add("p_user_id", OracleType.VarChar).Direction = ParameterDirection.Input;
        olcmd.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;
        olcmd.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        olcmd.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        olcmd.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        olcmd.Parameters.Add("p_output", OracleType.Number).Direction = ParameterDirection.Output;
        olcmd.Parameters.Add("p_output1", OracleType.VarChar, 250).Direction = ParameterDirection.Output;

        olcmd.Parameters["p_lang"].Value = "EN";
        olcmd.Parameters["p_user_id"].Value = userName;
        olcmd.ExecuteNonQuery();
        olc.Close();
        String uid = olcmd.Parameters["p_output"].Value.ToString();
        String username = olcmd.Parameters["p_output1"].Value.ToString();
        String res_code = olcmd.Parameters["p_res_code"].Value.ToString();
        error = olcmd.Parameters["p_res_msg"].Value.ToString();
        if (res_code == "0")
        {
            Session["uid"] = uid;
            Session["username"] = username;
            return (true);
        }
        else if (res_code == "4")
        {
            this.HyperLink1.Visible = true;
            return (false);
        }
        return (false);

    }

    /// <summary>
    /// Handles the login button. A missing user ID is rejected unless the mode is "AU". setMode
    /// records the chosen data mode in session for every path. A successful login redirects;
    /// Response.Redirect ends the response at that point, so nothing after it runs.
    /// </summary>
    protected void btnLogin_Click(object sender, EventArgs e)
    {
        String error = "";
        String clientIPAddess = Request.ServerVariables["REMOTE_ADDR"].ToString();
        // In "AU" mode the user fields are hidden by LoginActiveUser, so an empty ID is expected
        // there and is not an error.
        if (!LM.Equals("AU") && txtUserID.Text.Equals(""))
        {
            lblError.Text = "Please enter a user ID.";
            return;
        }
        this.setMode();
        if (!(LM.Equals("AU")))
        {
            bool res = false;
            if (LM.Equals("DB"))
            {
               // The ID is upper-cased before it is checked and before it is logged, so a
               // violation entry uses the same form as a successful lookup.
               res = this.LoginUser(txtUserID.Text.ToUpper(), txtPass1.Text, ref error);
                if (res)
                {
            
                    Response.Redirect("../Security/ExecSecurityBanner.aspx");
                }
                else
                {
                    this.lblError.Text = error;
                    this.txtPass1.Focus();
                    lbl_securityBanner.Text = "- If you have forgotten you sign-on or password please contact service Desk.- This is a monitored system and only Authorized Users are Permitted. <br />- If you are not authorized to access thie service, please EXIT now. Unauthorized users may be subject to legal prosecution.";
                    // Each failed attempt records the entered ID and the client's REMOTE_ADDR
                    // through logUserLoginViolation.
                    logUserLoginViolation(txtUserID.Text.ToUpper(), clientIPAddess);
                }
            }
            else
            {
                 // Any mode other than "DB" and "AU" reaches this directory check, which binds
                 // with the typed credentials.
                 res = this.LoginActiveDirectoryWithoutGroups(txtUserID.Text.ToUpper(), txtPass1.Text, ref error);
                if (res)
                {
            
                    Response.Redirect("../Security/ExecSecurityBanner.aspx");
                }
                else
                {
                    lbl_securityBanner.Text = "- If you have forgotten you sign-on or password please contact service Desk.- This is a monitored system and only Authorized Users are Permitted. <br />- If you are not authorized to access thie service, please EXIT now. Unauthorized users may be subject to legal prosecution.";
                    lblError.Text = error;
                     this.txtPass1.Focus();
                    logUserLoginViolation(txtUserID.Text.ToUpper(), clientIPAddess);
                 
                }
            }
            
        }
        else
      {
        // In "AU" mode authentication already happened in Page_Load. The click only moves on,
        // whatever that earlier result was.
        Response.Redirect("../Security/ExecSecurityBanner.aspx");
          }
        
    }

   

    /// <summary>
    /// Shifts each character's ASCII code up by 3 (15 - 12). For example, "AB" (65, 66) becomes
    /// "DE" (68, 69). An empty string returns an empty string.
    /// </summary>
    private string DecPassword(string pass)
    {
        string sVal = "";
        string sData = "";
        int asciiVal;
        for (int i = 0; i < pass.Length; i++)
        {
            sVal = pass.Substring(i, 1);
            asciiVal = System.Text.Encoding.ASCII.GetBytes(sVal)[0];
            asciiVal = asciiVal + 15 - 12;
            sData += System.Convert.ToString(System.Convert.ToChar(asciiVal));
        }
        return sData;
    }

    /// <summary>
    /// Stores "l" or "a" in Session["mode"] from the radio buttons. If neither is checked, any
    /// earlier session value is left as it was.
    /// </summary>
    private void setMode()
    {
        if (rdLive.Checked)
        {
            Session["mode"] = "l";
        }
        else if (rdArchive.Checked)
        {
            Session["mode"] = "a";
        }

    }

    /// <summary>
    /// Signs in the Windows user of the request without a password. It hides the ID and password
    /// rows, and shows the login button only on success so the user can pick a mode and continue.
    /// </summary>
    private void LoginActiveUser()
    {
        rowuser.Visible = false;
        rowpass.Visible = false;
        String outErrorMessage = "";
        String loginAs = this.Context.User.Identity.Name.ToString();
        int i = loginAs.IndexOf("\\");
        if (i >= 0 && loginAs.Substring(0, i).Equals(ConfigurationSettings.AppSettings["DOMAIN"]))
        {
            String uid = loginAs.Substring(i + 1, loginAs.Length - i - 1);
            String error = "";
            this.setMode();
            // Unlike the button paths, the extracted ID is passed without upper-casing.
            bool res = this.LoginUser(uid, ref error);
            if (res)
            {

                this.loginbutton.Visible = true;
                this.lblError.Text = "Please select application mode";
            }
            else
            {
                loginbutton.Visible = false;
                this.lblError.Text = error;
            }
        }
        else
        {
            this.lblError.Text = "Not a domain user ! <br>Please login with your domain user to be able to access this application";
            this.loginbutton.Visible = false;
        }

    }

    /// <summary>
    /// First proves the password by binding to the directory; a bind or lookup failure returns
    /// false with the exception message already in error. The account must then exist in the
    /// application database before the password-free LoginUser overload fills the session.
    /// </summary>
    private Boolean LoginActiveDirectoryWithoutGroups(String userName, String password, ref String error)
    {
        ActiveDirectoryUser adu = getUserDetails_FromAD(userName, password, ref error);
        if (adu != null)
        {
            if (isExistedUser(adu.getUserId()))
            {
                return (this.LoginUser(adu.getUserId().ToUpper(), ref error));
            }
            else
            {
                error = "Sorry your User ID is not register in ReconSS System.";
                return (false);
            }


        }
        return (false);
    }

    /// <summary>
    /// Directory sign-in that also maps the user's directory groups onto application groups. The
    /// first group known to the database is chosen. The user is added or assigned to it, flagged as
    /// super when it equals Constants.AMINS_GROUP_NAME, and then the session is filled through
    /// LoginUser.
    /// </summary>
    private Boolean LoginActiveDirectory(String userName, String password, ref String error)
    {
        ActiveDirectoryUser adu = getUserDetails_FromAD(userName, password, ref error);
        if (adu != null)
        {
            bool res = false;
            Boolean isExist = false;
            Boolean isSuper = false;
            ArrayList groups = getUserGroups(userName, password);
            if (groups == null)
            {
                res = false;
                error = "Sorry your Department is NOT authorized to use this application.";
            }
            else
            {
                res = true;
                IEnumerator groupsEnum = groups.GetEnumerator();
                String group = "";
                // Stops at the first group that isExistedGroup accepts, so group keeps that name
                // after the loop. If none matches, res keeps the last group's false result.
                // getUserGroups returns null rather than an empty list, so the loop always runs at
                // least once.
                while (groupsEnum.MoveNext())
                {
                    group = (String)groupsEnum.Current;
                    res = isExistedGroup(group);
                    if (res)
                    {
                        break;
                    }
                }
                if (res)
                {
                    isSuper = group == Constants.AMINS_GROUP_NAME ? true : false;
                    isExist = isExistedUser(adu.getUserId());
                    // Non-short-circuit & is harmless here because both flags are already computed
                    // bools. Exactly one of the four branches applies.
                    if (isExist & isSuper)
                    {
                        if (!(isUserAssignedToThisGroup(adu.getUserId(), group)))
                        {
                            assignUserToGroup(adu.getUserId(), group, true);
                        }

                    }
                    else if (isExist & !isSuper)
                    {
                        if (!(isUserAssignedToThisGroup(adu.getUserId(), group)))
                        {
                            assignUserToGroup(adu.getUserId(), group, false);
                        }

                    }
                    else if ((!isExist) & isSuper)
                    {
                        addUser(adu.getUserId(), adu.getUserName(), group, true, ref error);
                    }
                    else if ((!isExist) & (!isSuper))
                    {
                        addUser(adu.getUserId(), adu.getUserName(), group, false, ref error);
                    }

                    // The boolean from this call is not used; the method's result is the group
                    // check in res, and a login failure shows up only in error and in the session
                    // left unset.
                    this.LoginUser(adu.getUserId(), ref error);
                }
                else
                {
                    error = "Sorry your Department is NOT authorized to use this application.";
                }

            }
            return (res);
        }
        return (false);
    }

    /// <summary>
    /// Records a failed sign-in by passing the entered user ID and client IP address to the audit
    /// procedure.
    /// </summary>
    private void logUserLoginViolation(String enteredUserId, String clientIPAddess)
    {
        string connStr = Helper.dbConnection();
        OracleConnection olc = new OracleConnection(connStr);
        olc.Open();
        OracleCommand olcmd = new OracleCommand();
        olcmd.Connection = olc;
        olcmd.CommandType = CommandType.StoredProcedure;
        olcmd.CommandText = "USER_AUDITOR.LOG_LOGIN_VIOLATION";
        olcmd.Parameters.Add("P_USER_ID", OracleType.VarChar).Direction = ParameterDirection.Input;
        olcmd.Parameters.Add("P_IP_ADDRESS", OracleType.VarChar).Direction = ParameterDirection.Input;

        olcmd.Parameters["P_USER_ID"].Value = enteredUserId;
        olcmd.Parameters["P_IP_ADDRESS"].Value = clientIPAddess;
        olcmd.ExecuteNonQuery();
        olc.Close();

    }

    /// <summary>
    /// Escapes a value for use inside an LDAP search filter. Backslash, asterisk, both parentheses
    /// and NUL become a backslash plus two hex digits; for example, "a*b" becomes "a\2ab". All
    /// other characters are copied unchanged, and null is returned as null.
    /// </summary>
    private static String escapeLdapFilterValue(String value)
    {
        if (value == null)
        {
            return (value);
        }
        StringBuilder sb = new StringBuilder();
        foreach (char ch in value)
        {
            switch (ch)
            {
                case '\\': sb.Append("\\5c"); break;
                case '*': sb.Append("\\2a"); break;
                case '(': sb.Append("\\28"); break;
                case ')': sb.Append("\\29"); break;
                case '\0': sb.Append("\\00"); break;
                default: sb.Append(ch); break;
            }
        }
        return (sb.ToString());
    }


    /// <summary>
    /// this methode will return a groups inwhich the user is assigned
    /// </summary>
    private ArrayList getUserGroups(String userName, String password)
    {
        // Searches the directory at parameter "201" as the user and strips each memberOf
        // distinguished name to its first CN. For example, "CN=Finance,OU=Groups,DC=x" has
        // everything from the first comma removed, leaving "CN=Finance", which becomes "Finance".
        ArrayList alGroups = new ArrayList();
        String path = Helper.getParamByID("201");
        String uid = userName;
        DirectoryEntry entry = new DirectoryEntry(path, uid, password);
        DirectorySearcher Searcher = new DirectorySearcher(entry);

        Searcher.Filter = ("(SAMAccountName=" + escapeLdapFilterValue(userName) + ")");
        Searcher.PropertiesToLoad.Add("memberOf");
        SearchResult result;
        try
        {
            result = Searcher.FindOne();
            int propertyCount;
            propertyCount = result.Properties["memberOf"].Count;
            // Having no groups returns null, the same result as a failed search, so callers treat
            // both as "not authorized".
            if (propertyCount == 0)
            {
                return (null);
            }
            else
            {
                String dn;
                int equalsIndex;
                for (int propertyCounter = 0; propertyCounter < propertyCount; propertyCounter++)
                {
                    dn = (String)result.Properties["memberOf"][propertyCounter];
                    // A value with no comma makes IndexOf return -1 and Remove throw. That
                    // exception is caught below, and the whole result becomes null.
                    dn = dn.Remove(dn.IndexOf(","));
                    dn = dn.Replace("CN=", "");
                    alGroups.Add(dn);
                }
            }
        }
        catch (Exception)
        {
            return (null);
        }
        return (alGroups);
    }

    /// <summary>
    /// this methode check is the group is existed or not
    /// </summary>
    private Boolean isExistedGroup(String groupName)
    {
        // Asks the database whether an application group with this name exists. Only an output
        // value of 1 counts as true.
        bool res = false;
        string connStr = Helper.dbConnection();
        OracleConnection olc = new OracleConnection(connStr);
        olc.Open();
        OracleCommand olcmd = new OracleCommand();
        olcmd.Connection = olc;
        olcmd.CommandType = CommandType.StoredProcedure;
        olcmd.CommandText = "SEC_GROUP_MAINTAIN.IS_EXISTED";
        olcmd.Parameters.Add("p_group_name", OracleType.VarChar).Direction = ParameterDirection.Input;
        olcmd.Parameters.Add("p_is_existed", OracleType.Number).Direction = ParameterDirection.Output;
        olcmd.Parameters["p_group_name"].Value = groupName;

        // Filling a DataSet through the adapter is what runs the procedure here; only the output
        // parameter is used afterwards. int.Parse throws FormatException if the procedure leaves
        // the output null.
        OracleDataAdapter odap = new OracleDataAdapter(olcmd);
        DataSet ds = new DataSet();
        odap.Fill(ds);
        olc.Close();

        res = int.Parse(olcmd.Parameters["p_is_existed"].Value.ToString()) == 1 ? true : false;
        return (res);

    }

    /// <summary>
    /// this methode will chcek the user if it is existed.
    /// </summary>
    private Boolean isExistedUser(String userId)
    {
        // Same pattern as isExistedGroup, for a user ID: true only when the procedure returns 1.
        bool res = false;
        string connStr = Helper.dbConnection();
        OracleConnection olc = new OracleConnection(connStr);
        olc.Open();
        OracleCommand olcmd = new OracleCommand();
        olcmd.Connection = olc;
        olcmd.CommandType = CommandType.StoredProcedure;
        olcmd.CommandText = "sec_user_maintain.IS_USER_EXSITED";
        olcmd.Parameters.Add("P_USER_ID", OracleType.VarChar).Direction = ParameterDirection.Input;
        olcmd.Parameters.Add("P_IS_EXISTED", OracleType.Number).Direction = ParameterDirection.Output;
        olcmd.Parameters["P_USER_ID"].Value = userId;

        OracleDataAdapter odap = new OracleDataAdapter(olcmd);
        DataSet ds = new DataSet();
        odap.Fill(ds);
        olc.Close();

        res = int.Parse(olcmd.Parameters["P_IS_EXISTED"].Value.ToString()) == 1 ? true : false;

        return (res);

    }

    /// <summary>
    /// Same pattern, reporting whether the user is already linked to the named group; only an
    /// output value of 1 counts as true.
    /// </summary>
    private Boolean isUserAssignedToThisGroup(String userId, String groupName)
    {
        bool res = false;
        string connStr = Helper.dbConnection();
        OracleConnection olc = new OracleConnection(connStr);
        olc.Open();
        OracleCommand olcmd = new OracleCommand();
        olcmd.Connection = olc;
        olcmd.CommandType = CommandType.StoredProcedure;
        olcmd.CommandText = "sec_user_maintain.IS_USER_ASSIGNED_THIS_GROUP";
        olcmd.Parameters.Add("P_USER_ID", OracleType.VarChar).Direction = ParameterDirection.Input;
        olcmd.Parameters.Add("P_GROUP_NAME", OracleType.VarChar).Direction = ParameterDirection.Input;
        olcmd.Parameters.Add("P_IS_ASSIGNED", OracleType.Number).Direction = ParameterDirection.Output;
        olcmd.Parameters["P_USER_ID"].Value = userId;
        olcmd.Parameters["P_GROUP_NAME"].Value = groupName;


        OracleDataAdapter odap = new OracleDataAdapter(olcmd);
        DataSet ds = new DataSet();
        odap.Fill(ds);
        olc.Close();
        res = int.Parse(olcmd.Parameters["P_IS_ASSIGNED"].Value.ToString()) == 1 ? true : false;
        return (res);
    }

    /// <summary>
    /// Links an existing user to a group, passing the super flag as 1 or 0.
    /// </summary>
    private void assignUserToGroup(String userId, String groupName, Boolean isSuper)
    {
        string connStr = Helper.dbConnection();
        OracleConnection olc = new OracleConnection(connStr);
        olc.Open();
        OracleCommand olcmd = new OracleCommand();
        olcmd.Connection = olc;
        olcmd.CommandType = CommandType.StoredProcedure;
        olcmd.CommandText = "sec_user_maintain.ASSIGN_USER_TO_GROUP";
        olcmd.Parameters.Add("P_USER_ID", OracleType.VarChar).Direction = ParameterDirection.Input;
        olcmd.Parameters.Add("P_GROUP_NAME", OracleType.VarChar).Direction = ParameterDirection.Input;
        olcmd.Parameters.Add("P_IS_SUPER", OracleType.Number).Direction = ParameterDirection.Input;
        olcmd.Parameters["P_USER_ID"].Value = userId;
        olcmd.Parameters["P_GROUP_NAME"].Value = groupName;
        olcmd.Parameters["P_IS_SUPER"].Value = isSuper ? 1 : 0;

        olcmd.ExecuteNonQuery();
        olc.Close();

    }

    /// <summary>
    /// Binds to the directory at parameter "201" with the given credentials and builds an
    /// ActiveDirectoryUser whose name is "givenname sn". Any failure is logged and returns null,
    /// with the exception text in error: a bad password, an account not found, or a missing name
    /// attribute.
    /// </summary>
    private ActiveDirectoryUser getUserDetails_FromAD(String userName, String password, ref String error)
    {
        String path = Helper.getParamByID("201");
        String uid = userName;
        DirectoryEntry entry = new DirectoryEntry(path, uid, password);
        try
        {
            // Reading NativeObject forces the bind to happen now, so bad credentials throw here
            // inside the try block rather than later.
            Object nativeObject = entry.NativeObject;
            DirectorySearcher Searcher = new DirectorySearcher(entry);

            Searcher.Filter = ("(SAMAccountName=" + escapeLdapFilterValue(userName) + ")");
            Searcher.PropertiesToLoad.Add("cn");
            Searcher.PropertiesToLoad.Add("givenname");
            Searcher.PropertiesToLoad.Add("sn");
            Searcher.PropertiesToLoad.Add("sn");

            Helper.writeLog("Start Searching for " + uid + path);
            SearchResult result = Searcher.FindOne();
            Helper.writeLog("End Successful Searching");
            
            ActiveDirectoryUser adu = new ActiveDirectoryUser();
            adu.setUserId(userName);
            // The name is read from the entry behind the search result, not from the loaded
            // properties. A missing givenname or sn makes Value null and ToString throw, which
            // ends in the catch.
            adu.setUserName(result.GetDirectoryEntry().Properties["givenname"].Value.ToString() + " " + result.GetDirectoryEntry().Properties["sn"].Value.ToString());

            return (adu);
        }
        catch (Exception ex)
        {
            error = ex.Message;
            Helper.writeLog(error);
            return (null);
        }
    }
    
    /// <summary>
    /// Adds a user to the application with a group and super flag. It returns true only for result
    /// code "0" and always copies the procedure's message into error.
    /// </summary>
    private bool addUser(String userId, String userName, String groupName, Boolean isSuper, ref String error)
    {
        string connStr = Helper.dbConnection();
        OracleConnection olc = new OracleConnection(connStr);
        olc.Open();
        OracleCommand olcmd = new OracleCommand();
        olcmd.Connection = olc;
        olcmd.CommandType = CommandType.StoredProcedure;

        olcmd.CommandText = "sec_user_maintain.ADD_APPROVED_USER";
        olcmd.Parameters.Add("P_USER_ID", OracleType.Number).Direction = ParameterDirection.Input;
        olcmd.Parameters.Add("P_USER_NAME", OracleType.VarChar).Direction = ParameterDirection.Input;
        olcmd.Parameters.Add("P_GROUP_NAME", OracleType.VarChar).Direction = ParameterDirection.Input;
        olcmd.Parameters.Add("P_IS_SUPER", OracleType.Number).Direction = ParameterDirection.Input;
        olcmd.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        olcmd.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        olcmd.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;

        olcmd.Parameters["P_USER_ID"].Value = userId;
        olcmd.Parameters["P_USER_NAME"].Value = userName;
        olcmd.Parameters["P_GROUP_NAME"].Value = groupName;
        olcmd.Parameters["P_IS_SUPER"].Value = isSuper ? 1 : 0;

        olcmd.ExecuteNonQuery();
        olc.Close();
        String res_code = olcmd.Parameters["p_res_code"].Value.ToString();
        error = olcmd.Parameters["p_res_msg"].Value.ToString();
        if (res_code == "0")
        {
            return (true);
        }
        else
        {
            return (false);
        }
    }
}
