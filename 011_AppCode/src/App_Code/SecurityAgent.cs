/*
 * Guards pages with the session and the database. AuthenticateArchive turns users away by session
 * mode alone, while authenticateUserPage asks the SEC_AUTHENTICATE package whether a user may open
 * a page and hands back its result code, message and cursor rows. Both need Session["mode"]:
 * without it, each ends in a redirect to the default page, the second through Helper.dbConnection.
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
using DecryptLibrary;


public class SecurityAgent
{
	public SecurityAgent()
	{
		
	}
    /*Authenticates the designated pages for Archivist role*/
    public static string AuthenticateArchive()
    {
        // Mode "a" is sent back to the default page with err=1 and a missing mode to the plain
        // default page; any other mode passes with no action, and the returned empty string
        // carries no result.
        if (HttpContext.Current.Session["mode"] != null)
        {
            string sessionUserMode = HttpContext.Current.Session["mode"].ToString();
            if (sessionUserMode.Equals("a"))
            {

                HttpContext.Current.Response.Redirect("../Business/default.aspx?err=1");
            }
        }
        else
        {
            HttpContext.Current.Response.Redirect("../Business/Default.aspx");

        }

        return "";
    }

    /// <summary>
    /// Calls SEC_AUTHENTICATE.Authenticate_User_Page with the user id bound to the numeric
    /// p_current_uid and language EN. The p_output cursor fills the returned DataSet, and the
    /// p_res_code and p_res_msg outputs are copied into response and message as text, still
    /// readable on the command after the connection closes.
    /// </summary>
    public static DataSet authenticateUserPage(string userID, string pageURL, ref string response, ref string message)
    {
        string str;

        str = Helper.dbConnection();

        OracleConnection conn = new OracleConnection(str);
        conn.Open();

        OracleCommand cmd = new OracleCommand();
        cmd.Connection = conn;
        cmd.CommandType = CommandType.StoredProcedure;

        cmd.CommandText = "SEC_AUTHENTICATE.Authenticate_User_Page";
        cmd.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_page_url", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_output", OracleType.Cursor).Direction = ParameterDirection.Output;

        cmd.Parameters["p_page_url"].Value = pageURL;
        cmd.Parameters["p_lang"].Value = "EN";
        cmd.Parameters["p_current_uid"].Value = userID;
        OracleDataAdapter da = new OracleDataAdapter(cmd);
        DataSet ds = new DataSet();
        da.Fill(ds);
        conn.Close();

        response = cmd.Parameters["p_res_code"].Value.ToString();
        message = cmd.Parameters["p_res_msg"].Value.ToString();

        return ds;
    }
}
