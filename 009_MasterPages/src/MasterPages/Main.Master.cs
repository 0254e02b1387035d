/*
 * Master page that checks page access: visitors with no "uid" session value go to login, and the
 * last two URL path segments, without the query string, are passed as the page key to
 * SecurityAgent.authenticateUserPage. An err other than "0" sends the user to the business default
 * page; the returned rows go to applySecurity, which hides the listed controls in
 * ContentPlaceHolder1.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;

using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

public partial class MasterPages_Main : System.Web.UI.MasterPage
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (this.Session["uid"] == null)
        {
            this.Response.Redirect("../Security/LoginPage.aspx");
        }


        string[] ss;
        string err = "";
        string msg = "";

        string url = this.Request.Url.ToString();

        ss = url.Split(new char[1] { '/' });
        string str1 = "";

        // A URL ending in /Business/Orders.aspx?id=3 gives Business/Orders.aspx?id=3 before the
        // query is cut off.
        str1 = ss[ss.Length - 2] + "/" + ss[ss.Length - 1];

        // Take out page params
        if (str1.Contains("?"))
        {
            str1 = str1.Substring(0, str1.IndexOf('?'));
        }

        string uid = this.Session["uid"].ToString();
        DataSet ds = SecurityAgent.authenticateUserPage(uid, str1, ref err, ref msg);


        // invalid access to the page
        if (!err.Equals("0"))
        {
            this.Response.Redirect("../Business/default.aspx?err=1");
        }

        // to hide restricted controls
        this.applySecurity(ds);

        if (!IsPostBack)
        {
            Label2.Text = DateTime.Now.Date.ToString("dd-MM-yyyy");
            Label3.Text = DateTime.Now.TimeOfDay.ToString().Split('.')[0];
            Label1.Text = this.Session["username"].ToString();
        }

    }


    private void applySecurity(DataSet ds)
    {
        string str1 = "";

        if (ds.Tables[0].Rows.Count == 0) { return; }

        for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
        {
            str1 = ds.Tables[0].Rows[i][3].ToString(); // column_name

            string[] sss;
            // A value starting with G in either case is read as GridName.ColumnIndex, so Grid1.2
            // hides column 2 of Grid1; any other value is a control ID.
            if (str1[0].ToString().ToUpper().Equals("G"))
            { // Grids - hiding grid columns

                sss = str1.Split('.'); // Splitting into two strings
                GridView g = (GridView)ContentPlaceHolder1.FindControl(sss[0]); // Find the grid

                g.Columns[int.Parse(sss[1])].Visible = false;
            }
            else
            {
                ContentPlaceHolder1.FindControl(str1).Visible = false;
            }

        }


    }
    
}
