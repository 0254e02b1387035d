/*
 * Master page that sends visitors with no "uid" session value to the login page and, on first
 * load, shows the current date, time and session username.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;

using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

public partial class MasterPages_Default : System.Web.UI.MasterPage
{

    protected void Page_Load(object sender, EventArgs e)
    {

        if (this.Session["uid"] == null)
        {
            this.Response.Redirect("../Security/LoginPage.aspx");
        }


        if (!IsPostBack)
        {
            Label2.Text = DateTime.Now.Date.ToString("dd-MM-yyyy");
            // TimeOfDay prints as hh:mm:ss plus a fraction, so 14:05:09.1234567 becomes 14:05:09.
            Label3.Text = DateTime.Now.TimeOfDay.ToString().Split('.')[0];
            Label1.Text = this.Session["username"].ToString();
        }
    }
    protected void Page_PreInit(object sender, EventArgs e)
    {
    }
}
