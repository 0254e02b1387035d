/*
 * Guards each content page that uses this master by checking the session, then asking
 * SecurityAgent which controls the user may not see on the current page. Page_Load sends users
 * with no "uid" in session to the login page. It then builds a "folder/page" key from the request
 * URL and looks up that key's auth rows. Any error code other than "0" sends the user to the
 * business default page. Otherwise applySecurity hides each listed control or grid column inside
 * ContentPlaceHolder1.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Profile;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Web.Security;


public partial class MasterPages_Main : System.Web.UI.MasterPage
{

    protected DefaultProfile Profile
    {
        get { return (DefaultProfile)this.Context.Profile; }
    }

    protected HttpApplication ApplicationInstance
    {
        get { return this.Context.ApplicationInstance; }
    }


    protected void Page_Load(object sender, EventArgs e)
    {
        if (BrowserCompatibility.IsUplevel)
        {
            this.Page.ClientTarget = "uplevel";
        }


        if (Session["uid"] == null)
        {
            Response.Redirect("../Security/LoginPage.aspx");
        }

        string[] URLfilterNameArr;
        string errcd = "";
        string errmsg = "";
        String urlFilterName = Request.Url.ToString();
        URLfilterNameArr = urlFilterName.Split('/');
        // Keeps only the last two URL segments, so ".../Sales/Orders.aspx?id=5" becomes
        // "Sales/Orders.aspx?id=5" before the query is stripped.
        urlFilterName = URLfilterNameArr[URLfilterNameArr.Length - 2] + '/' + URLfilterNameArr[URLfilterNameArr.Length - 1];
        if(urlFilterName.Contains("?"))
        {
            urlFilterName = urlFilterName.Substring(0,urlFilterName.IndexOf('?'));
        }

          string userid = Session["uid"].ToString();

        DataSet dsAuthKeys = new DataSet();
        dsAuthKeys = SecurityAgent.authenticateUserPage(userid, urlFilterName, ref errcd, ref errmsg);
        if (!errcd.Equals("0"))
        {
            Response.Redirect("../Business/default.aspx?err=1");
        }

        applySecurity(dsAuthKeys);

    }

    private void applySecurity(DataSet ds)
    {
        String authKey = "";


        // An empty result table means nothing on the page is hidden.
        if (ds.Tables[0].Rows.Count == 0)
        {
            return;
        }


        for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
        {
            // Column index 3 of each row holds the control key.
            authKey = ds.Tables[0].Rows[i][3].ToString();
            if (authKey[0].ToString().ToUpper().Equals("G"))
            {
                // A key such as "gvItems.2" hides column index 2 of the grid with the ID
                // "gvItems".
                String[] temp = authKey.Split('.');
                GridView grid = (GridView)ContentPlaceHolder1.FindControl(temp[0]);
                grid.Columns[int.Parse(temp[1])].Visible = false;
            }
            else
            {
              ContentPlaceHolder1.FindControl(authKey).Visible = false;
            }

        }
    }

    protected void Page_PreInit(object sender, EventArgs e)
    {
        if (BrowserCompatibility.IsUplevel)
        {
            this.Page.ClientTarget = "uplevel";
        }
    }

    
}
