/*
 * Handles a logout link: clicking it clears all session values and sends script that closes the
 * browser window.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

public class UserControls_logout : System.Web.UI.UserControl
{
    protected LinkButton btnLogout;

    protected void Page_Load(object sender, EventArgs e) { }

    protected void btnLogout_Click(object sender, EventArgs e)
    {
        Session.Clear();

        // The true argument wraps the script in script tags, and the type and key pair stops
        // duplicate registration on the page.
        ScriptManager.RegisterClientScriptBlock(this, typeof(string),
            "new window", "window.close();", true);
    }
}
