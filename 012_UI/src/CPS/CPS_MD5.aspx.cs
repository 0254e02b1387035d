/*
 * Lists .CPS files from the configured CPS_P folder and from a CPS_FILES folder next to this
 * page's directory. For a file picked from the first list, it runs the executable named by MD5EXE
 * on it. It then moves both the file and its "-MD5" companion into the CPS_P_IIS folder and shows
 * links to both. Page_Load fills both dropdowns only on the first request. btnSearch_Click does
 * the work and then refills them, and btnGenLink_Click only builds a link for a file picked from
 * the second list.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Configuration;
using System.IO;

public class CPS_MD5 : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
    {
    protected System.Web.UI.WebControls.DropDownList ddlFiles;
    protected System.Web.UI.WebControls.Button btnSearch;
    protected System.Web.UI.WebControls.HyperLink lnkCPS;
    protected System.Web.UI.WebControls.HyperLink lnkMD5;
    protected System.Web.UI.WebControls.LinkButton lnkMd5Download;
    protected System.Web.UI.HtmlControls.HtmlTableRow links;
    protected System.Web.UI.WebControls.Label lblError;
    protected System.Web.UI.WebControls.DropDownList ddlFiles2;
    protected System.Web.UI.WebControls.Button btnGenLink;
    protected System.Web.UI.WebControls.HyperLink lnk2;
    protected System.Web.UI.HtmlControls.HtmlTableRow rowLink2;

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
            // Filling the lists only on the first request keeps the user's selection across
            // postbacks, since reloading would clear it.
            if (!IsPostBack)
            {
                loadFiles();
                loadFiles2();
                // The link row stays hidden until a generation succeeds.
                links.Visible = false;
            }
        }
        protected void btnSearch_Click(object sender, EventArgs e)
        {
            try
            {
                String salarypath = ConfigurationSettings.AppSettings["MD5EXE"];
                // Waiting for the process to exit makes sure the "-MD5" file exists before the
                // moves below run.
                System.Diagnostics.Process.Start(ConfigurationSettings.AppSettings["MD5EXE"], ddlFiles.SelectedValue).WaitForExit();
                lblError.Text = "MD5 file generated successfully";
                Boolean j = true;
                while (j == true)
                {
                    try
                    {
                        // Inserting "-MD5" four characters before the end puts it ahead of the
                        // ".CPS" extension: "report.CPS" has length 10, so the insert at index 6
                        // gives "report-MD5.CPS".
                        ddlFiles.SelectedValue.Insert((ddlFiles.SelectedValue.Length) - 4, "-MD5");
                        String cps_p = ConfigurationSettings.AppSettings["CPS_P"];
                        String cps_p_iis = ConfigurationSettings.AppSettings["CPS_P_IIS"];
                        // The MD5 file moves first. Any exception is rethrown to the outer catch,
                        // so the source file is left in place and the links stay hidden.
                        File.Move(Path.Combine(ConfigurationSettings.AppSettings["CPS_P"], ddlFiles.SelectedValue.Insert((ddlFiles.SelectedValue.Length) - 4, "-MD5")), Path.Combine(ConfigurationSettings.AppSettings["CPS_P_IIS"], ddlFiles.SelectedValue.Insert((ddlFiles.SelectedValue.Length) - 4, "-MD5")));
                        j = false;
                    }
                    catch (Exception ex)
                    {
                        throw;
                    }
                }
              j = true;
                while (j == true)
                {
                    try
                    {
                        File.Move(Path.Combine(ConfigurationSettings.AppSettings["CPS_P"], ddlFiles.SelectedValue), Path.Combine(ConfigurationSettings.AppSettings["CPS_P_IIS"], ddlFiles.SelectedValue));

                        j = false;
                    }
                    catch (Exception ex)
                    {
                        throw;
                    }
                }
             
          
                // The URLs are plain string concatenation, so CPS_P_IIS_V must end with a path
                // separator.
                lnkCPS.NavigateUrl = ConfigurationSettings.AppSettings["CPS_P_IIS_V"] + ddlFiles.SelectedValue;
                lnkMD5.NavigateUrl = ConfigurationSettings.AppSettings["CPS_P_IIS_V"] + ddlFiles.SelectedValue.Insert((ddlFiles.SelectedValue.Length) - 4, "-MD5");
                links.Visible = true;
                // Reloading after the moves drops the moved file from ddlFiles.
                loadFiles();
                loadFiles2();
            }
           
            catch (Exception ex)
            {
                // Any failure inside the try shows this message, including failures in the file
                // moves.
                lblError.Text = "File Not Generated. Error happened during the execution of the MD5 exe";
            }
        }
       
        private void loadFiles()
        {


            ddlFiles.Items.Clear();

            // GetFiles throws if the configured folder is missing, and nothing here catches that.
            System.IO.DirectoryInfo rootDir = new System.IO.DirectoryInfo(ConfigurationSettings.AppSettings["CPS_P"]);
            System.IO.FileInfo[] files = rootDir.GetFiles("*.CPS");

            foreach (System.IO.FileInfo file in files)
            {
                ddlFiles.Items.Add(file.Name);
            }
        }
        private void loadFiles2()
        {

          
            ddlFiles2.Items.Clear();

            // MapPath resolves "../CPS_FILES" relative to this page's directory.
            System.IO.DirectoryInfo rootDir = new System.IO.DirectoryInfo(Server.MapPath("../CPS_FILES"));
            System.IO.FileInfo[] files = rootDir.GetFiles("*.CPS");

            foreach (System.IO.FileInfo file in files)
            {
                ddlFiles2.Items.Add(file.Name);
            }
        }
        protected void btnGenLink_Click(object sender, EventArgs e)
        {

            // The link uses the same virtual base as btnSearch_Click, so it only works for files
            // that are also served from there.
            lnk2.NavigateUrl = ConfigurationSettings.AppSettings["CPS_P_IIS_V"] + ddlFiles2.SelectedValue;
        }
     }
