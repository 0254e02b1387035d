// Stand-in for Crystal Reports (CrystalDecisions.CrystalReports.Engine, .Shared, .Web), a report renderer that can't
// be had here: ReportDocument keeps the report file's name and the parameter values set on it, and
// CrystalReportViewer renders them as HTML. No .rpt file is read or written.
using System;
using System.Collections.Generic;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace CrystalDecisions.Shared
{
    public class ConnectionInfo
    {
        public string ServerName { get; set; }
        public string UserID { get; set; }
        public string Password { get; set; }
    }

    public class TableLogOnInfo
    {
        public TableLogOnInfo() { ConnectionInfo = new ConnectionInfo(); }
        public ConnectionInfo ConnectionInfo { get; set; }
    }
}

namespace CrystalDecisions.CrystalReports.Engine
{
    public class Table
    {
        public CrystalDecisions.Shared.TableLogOnInfo LogOnInfo { get; } = new CrystalDecisions.Shared.TableLogOnInfo();
        /// <summary>
        /// ApplyLogOnInfo ignores its argument here, where Crystal Reports applies the logon to the
        /// table's database connection.
        /// </summary>
        public void ApplyLogOnInfo(CrystalDecisions.Shared.TableLogOnInfo info) { }
        /// <summary>
        /// Always true here, with no connection tried, where the real TestConnectivity checks the
        /// table's logon against its database.
        /// </summary>
        public bool TestConnectivity() { return true; }
    }

    public class Tables : List<Table> { }

    public class Database
    {
        public Tables Tables { get; } = new Tables();
    }

    public class Subreport
    {
        public string Name { get; set; }
    }

    public class Subreports : List<Subreport> { }

    public class ReportDocument : IDisposable
    {
        public string FileName { get; private set; }
        public List<KeyValuePair<string, object>> Parameters { get; } = new List<KeyValuePair<string, object>>();
        public Database Database { get; } = new Database();
        public Subreports Subreports { get; } = new Subreports();

        /// <summary>
        /// Only the name is kept: no .rpt file is opened or checked, unlike the real Load.
        /// </summary>
        public void Load(string fileName) { FileName = fileName; }
        public void Refresh() { }
        public ReportDocument OpenSubreport(string name) { return new ReportDocument { FileName = name }; }

        public void SetParameterValue(string name, object value)
        {
            Parameters.RemoveAll(p => p.Key == name);
            Parameters.Add(new KeyValuePair<string, object>(name, value));
        }

        public void SetParameterValue(string name, object value, string subreportName)
        {
            SetParameterValue(subreportName + ": " + name, value);
        }

        public void Close() { }
        public void Dispose() { }
    }
}

namespace CrystalDecisions.Web
{
    public class CrystalReportViewer : WebControl
    {
        public object ReportSource { get; set; }

        protected override void Render(HtmlTextWriter writer)
        {
            CrystalDecisions.CrystalReports.Engine.ReportDocument report = ReportSource as CrystalDecisions.CrystalReports.Engine.ReportDocument;
            writer.Write("<div id=\"" + ClientID + "\" class=\"report\">");
            if (report != null && report.FileName != null)
            {
                writer.Write("<h3 class=\"report-file\">" + HttpUtility.HtmlEncode(Path.GetFileName(report.FileName)) + "</h3><table class=\"report-parameters\">");
                foreach (KeyValuePair<string, object> p in report.Parameters)
                    writer.Write("<tr><th>" + HttpUtility.HtmlEncode(p.Key) + "</th><td>" + HttpUtility.HtmlEncode(Convert.ToString(p.Value)) + "</td></tr>");
                writer.Write("</table>");
            }
            writer.Write("</div>");
        }
    }
}
