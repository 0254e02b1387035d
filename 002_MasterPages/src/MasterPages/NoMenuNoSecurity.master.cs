/*
 * Master page with no menu and no access check; it sets the uplevel client target when
 * BrowserCompatibility reports an uplevel browser, doing so in both PreInit and Load.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

public partial class MasterPages_NoMenuNoSecurity : System.Web.UI.MasterPage
{
    protected ContentPlaceHolder head;
    protected Label Label1;
    protected ContentPlaceHolder ContentPlaceHolder1;
    protected HtmlForm form1;

    protected System.Web.Profile.DefaultProfile Profile
    {
        get { return (System.Web.Profile.DefaultProfile)Context.Profile; }
    }
    protected HttpApplication ApplicationInstance
    {
        get { return Context.ApplicationInstance; }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        if (BrowserCompatibility.IsUplevel)
        {
            Page.ClientTarget = "uplevel";
        }
    }

    /// <summary>
    /// PreInit fires before Load, so the client target is set here before the page's controls are
    /// built.
    /// </summary>
    protected void Page_PreInit(object sender, EventArgs e)
    {

        if (BrowserCompatibility.IsUplevel)
        {
            Page.ClientTarget = "uplevel";
        }
    }
}
