/*
 * Declares a user control whose load handler is empty, so it adds no server-side behavior.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

public class UserControls_BMenu : System.Web.UI.UserControl
{
    protected void Page_Load(object sender, EventArgs e) { }
}
