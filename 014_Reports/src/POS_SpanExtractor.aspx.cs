/*
 * ASP.NET page that runs an Oracle stored procedure for a chosen date, financial filter and file
 * type, and writes the returned cursor rows to a CSV file in the folder named by the CSV_F
 * setting. It also lists that folder's CSV files in a dropdown, with a download link made from the
 * CSV_F_IIS_V base path plus the selected name. On the first request the list is filled. The
 * search button checks the date and generates the file, and generating refills the list. Changing
 * the dropdown selection only retargets the link.
 */
using System;
using System.Configuration;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Data.OracleClient;
using System.Runtime.InteropServices;
using System.IO;



public partial class POS_SpanExtractor : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // Only the first request fills the list, so later postbacks do not clear it and lose the
        // user's current selection.
        if (!IsPostBack)
        {
            LoadCSV_Files();
        }
    }
    private void LoadCSV_Files()
    {
        // The list is cleared first because it is refilled after each generated file, and adding
        // again would duplicate entries.
        ddlFiles2.Items.Clear();
        DirectoryInfo oInfo =
      new DirectoryInfo(ConfigurationSettings.AppSettings["CSV_F"].ToString());
        FileInfo[] oFileInfo = oInfo.GetFiles();

        int cnt = 0;
        foreach (FileInfo oFileInf in oFileInfo)
        {
            // This comparison is case-sensitive, so a file ending in ".CSV" is not listed.
            if (oFileInf.Extension == ".csv")
            {
                ddlFiles2.Items.Add(oFileInf.Name);
                ddlFiles2.Items[cnt].Value = oFileInf.Name;
                cnt = cnt + 1;
            }
        }

        // The link starts on the first file, which matches the dropdown's default selection. With
        // no CSV files, the link is left as it was.
        if (ddlFiles2.Items.Count > 0)
        {
            lnkCSV_Download.NavigateUrl = ConfigurationSettings.AppSettings["CSV_F_IIS_V"].ToString() + ddlFiles2.Items[0].Value;
        }
    }
    protected void btnSearch_Click(object sender, EventArgs e)
    {
        // An empty date stops here, so no procedure call or file write happens.
        if (dtDate.date == "")
        {
            lblError.Text = "Please Select a Date";
            return;
        }
        CreateCSV_File();

    }

    private void CreateCSV_File()
    {
        string oradb = Helper.dbConnection();
        OracleConnection conn = new OracleConnection(oradb);

        OracleCommand cmd = new OracleCommand();
        cmd.Connection = conn;
        conn.Open();

        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "SPAN_EXTRACTOR.generateCSV_File";
        cmd.Parameters.Add("p_date", OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_financial_flag", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_fileName", OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_output", OracleType.Cursor).Direction = ParameterDirection.Output;
        cmd.Parameters["p_date"].Value = dtDate.date;
        // The option whose value is "2" sends a database NULL instead of a flag value. Other
        // options pass their value through.
        if (ddlFin.SelectedValue == "2")
        { cmd.Parameters["p_financial_flag"].Value = OracleString.Null; }
        else
        { cmd.Parameters["p_financial_flag"].Value = ddlFin.SelectedValue; }
        cmd.Parameters["p_fileName"].Value = ddlFileType.SelectedValue;
        OracleDataReader rdr = cmd.ExecuteReader();
        // The name joins file type T, date D and the financial option's text F into
        // SPAN_T_D_F.csv. Repeating the same choices overwrites the earlier file.
        string filename = Path.Combine(ConfigurationSettings.AppSettings["CSV_F"], "SPAN_" + ddlFileType.SelectedValue + "_" + dtDate.date + "_" + ddlFin.SelectedItem.Text + ".csv");
        StreamWriter sw = new StreamWriter(filename);

        // The header names sixteen columns, matching reader indexes 0 to 15 below.
        sw.WriteLine("SETTL_DATE,TRAN_DATE,TRAN_TIME,CARD_NUMBER,TERM_ID,TRAN_AMOUNT,B24_Amount, Retailer_id,TRAN_SOURCE,TRAN_DEST,MSG_TYPE,MATCH_RESULT,FINANCIAL_FLAG,EVENT_NAME,B24_financial,CLAIM_ID");
        while (rdr.Read())
        {
            String strValue = rdr.GetOracleValue(0).ToString() + ",";
            strValue += rdr.GetOracleValue(1).ToString() + ",";
            strValue += rdr.GetOracleValue(2).ToString() + ",";
            strValue += rdr.GetOracleValue(3).ToString() + ",";
            strValue += rdr.GetOracleValue(4).ToString() + ",";
            // Only the two amount columns have commas stripped, so grouping separators do not
            // split them into extra fields.
            strValue += rdr.GetOracleValue(5).ToString().Replace(",", "") + ",";
            strValue += rdr.GetOracleValue(6).ToString().Replace(",", "") + ",";
            strValue += rdr.GetOracleValue(7).ToString() + ",";
            strValue += rdr.GetOracleValue(8).ToString() + ",";
            strValue += rdr.GetOracleValue(9).ToString() + ",";
            strValue += rdr.GetOracleValue(10).ToString() + ",";
            strValue += rdr.GetOracleValue(11).ToString() + ",";
            strValue += rdr.GetOracleValue(12).ToString() + ",";
            strValue += rdr.GetOracleValue(13).ToString() + ",";
            strValue += rdr.GetOracleValue(14).ToString() + ",";
            strValue += rdr.GetOracleValue(15).ToString();
            sw.WriteLine(strValue);

        }
        // Closing the writer flushes buffered rows to disk.
        sw.Close();

        conn.Close();
        lblStatus.Text = "File is Generated .. ";
        // Refilling the list shows the new file and resets the link to the first entry.
        LoadCSV_Files();
    }

    /// <summary>
    /// Releases a COM object. A release failure is swallowed, and a full garbage collection is
    /// forced either way.
    /// </summary>
    private void releaseObject(object obj)
    {
        try
        {
            System.Runtime.InteropServices.Marshal.ReleaseComObject(obj);
        }
        catch (Exception)
        {
            obj = null;

        }
        finally
        {
            GC.Collect();
        }
    }

    protected void ddlFiles2_SelectedIndexChanged(object sender, EventArgs e)
    {
        // The link points to the base path followed by the selected file name.
        lnkCSV_Download.NavigateUrl = ConfigurationSettings.AppSettings["CSV_F_IIS_V"].ToString() + ddlFiles2.SelectedValue;
    }
}
