/*
 * Shows a not-authorized message in the page's only label when the query string has an err key
 * with any value, and clears the label otherwise.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Data.OracleClient;
using EvlevexMQProcessor;
using DecryptLibrary;

public partial class Business_Default : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (Request.QueryString["err"] != null)
        {
            Label1.Text = "You are not Authorized to enter this page";
        }
        else
        {
            Label1.Text = "";
        }
    }
        
}
