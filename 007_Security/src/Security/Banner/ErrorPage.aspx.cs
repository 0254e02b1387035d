/*
 * Banner page code-behind: loading does nothing, and the agree button redirects the browser to the
 * Business default page one folder up.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.OracleClient;

public partial class ErrorPage : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        
    }

    protected void btn_agree_Click(object sender, EventArgs e)
    {
        Response.Redirect("../Business/Default.aspx");
    }
}
