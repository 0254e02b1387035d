/*
 * Master page that lets only signed-in users see a content page, and only the parts of it their
 * role allows. Page_Load sends users with no "uid" in session to the login page. It then reduces
 * the request URL to "folder/page". SecurityAgent.authenticateUserPage checks that key for the
 * user, and any error code other than "0" leads to an error page. applySecurity hides each control
 * or grid column named in the returned rows. Page_PreInit runs earlier and sets the uplevel client
 * target.
 */
using System;
using System.Web;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

public partial class MasterPages_Main : System.Web.UI.MasterPage
{
    protected ContentPlaceHolder head;
    protected UserControls_logout Logout1;
    protected Label Label1;
    protected Label Label2;
    protected Label Label3;
    protected Label LabelVersion;
    protected HtmlTable tblHeader;
    protected ContentPlaceHolder ContentPlaceHolder1;
    protected UserControls_BMenu Menu1;
    protected HtmlTable Menu;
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
        if (Session["uid"] == null)
        {
            Response.Redirect("../Security/LoginPage.aspx");
        }

        string err = "";
        string err2 = "";

        string url = Request.Url.ToString();
        url = url.Split('/')[url.Split('/').Length - 2] + "/" + url.Split('/')[url.Split('/').Length - 1];

        if (url.Contains("?"))
        {
            url = url.Substring(0,url.IndexOf('?'));
            // The page key is rewritten only when a query string exists: cs=MC_BILL maps to
            // CSSettlSearch.aspx, and cs=AB maps to ABSettlSearch.aspx.
            if (url.Contains("SettlSearch.aspx")) 
            {
                string target = Request.QueryString["cs"];
                if (target == "VISA_BILL_M" || target == "VISA_BILL_Q" || target == "MC_BILL")
                {
                    url = url.Replace("SettlSearch.aspx", "CSSettlSearch.aspx");
                }
                else
                {
                    url = url.Replace("SettlSearch.aspx", target + "SettlSearch.aspx");
                }
            }
        }

        string user = Session["uid"].ToString();
        DataSet dsPage = new DataSet();

        dsPage = SecurityAgent.authenticateUserPage(user, url,ref err,ref err2);

        // The error code "0" means access was granted.
        if (!err.Equals("0"))
        {
            Response.Redirect("../Business/default.aspx?err=1");
        }
        
        applySecurity(dsPage);
        if (!IsPostBack)
        {
            Label2.Text = DateTime.Now.Date.ToString("dd-MM-yyyy");

            // TimeOfDay prints as "hh:mm:ss.fffffff"; splitting on '.' drops the fractional
            // seconds.
            Label3.Text = DateTime.Now.TimeOfDay.ToString().Split('.')[0];
            Label1.Text = Session["username"].ToString();

            LabelVersion.Text = Helper.Read_Version();
        }

       
    }
    /// <summary>
    /// Column 3 of each row names a control inside ContentPlaceHolder1 to hide.
    /// </summary>
    private void applySecurity(DataSet ds)
    {
        string[] spl;
        string name="";
        if (ds.Tables[0].Rows.Count == 0) return;

        for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
        {
            name = ds.Tables[0].Rows[i][3].ToString();
            // A name starting with G or g has the form "GridId.columnIndex", so "gvList.2" hides
            // column 2 of gvList.
            if (name[0].ToString().ToUpper().Equals("G"))
            {
                spl = name.Split('.');
                GridView grid = (GridView) ContentPlaceHolder1.FindControl(spl[0]);
                grid.Columns[int.Parse(spl[1])].Visible = false;
            }
            else
            {
                ContentPlaceHolder1.FindControl(name).Visible = false;
            }
        }

    }

    protected void Page_PreInit(object sender, EventArgs e)
    {

        if (BrowserCompatibility.IsUplevel)
        {
            Page.ClientTarget = "uplevel";
        }
    }

}
