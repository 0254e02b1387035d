using System.Text.RegularExpressions;
using Xunit;

namespace ReconSS.Tests;

// The report launchers: Business/ReconResult (reports group 2), POS/ReconResult (group 3), POS/Slip, POS/SpanExtractor.
public class ReportsTests
{
    static readonly string Root = Path.GetFullPath("../../../..");

    static string Popup(WebForm w) => WebUtilityDecode(Regex.Match(w.Html, @"window\.open\('\.\./Reports/Default\.aspx\?([^']*)'").Groups[1].Value);
    static string WebUtilityDecode(string s) => System.Net.WebUtility.UrlDecode(s);

    // ---- POS/Slip ----

    [Fact]
    public void Slip_PrintsThePaySlipOfTheClaim()
    {
        var w = WebForm.LoggedIn();
        w.Get("POS/Slip.aspx?clID=CL24030011");
        Assert.Equal("CL24030011", w.Value("txtClaimID"));
        w.Post("btnSearch", new() { ["txtMerchantName"] = "Al Noor Stores", ["txtATTN"] = "Mr. Saleh", ["txtAccountNo"] = "SA0380000000608010167519" });
        Assert.Equal($"rpt=102&p1=Al Noor Stores&p2={DateTime.Now:yyMMdd}&p3=CL24030011&p4=Mr. Saleh&p5=SA0380000000608010167519", Popup(w));
        w.Get("Reports/Default.aspx?rpt=102&p1=Al+Noor+Stores&p3=CL24030011");
        Assert.Contains("RptPaySlip.rpt", w.Text);
    }

    [Fact]
    public void Slip_NeedsTheMerchantAndTheAccount()
    {
        var w = WebForm.LoggedIn();
        w.Get("POS/Slip.aspx?clID=CL24030011");
        w.Post("btnSearch", new() { ["txtMerchantName"] = "", ["txtAccountNo"] = "" });
        Assert.Equal("", Popup(w));
        Assert.Contains("please enter the merchant name", w.Text);
    }

    // ---- POS/SpanExtractor ----

    [Fact]
    public void SpanExtractor_GeneratesTheCsvIntoTheListedFolder_AndLinksIt()
    {
        var folder = Path.Combine(Root, "var/csv");
        Directory.CreateDirectory(folder);
        var file = Path.Combine(folder, "SPAN_ACQ_240310_Financial.csv");
        File.Delete(file);
        try
        {
            var w = WebForm.LoggedIn();
            w.Get("POS/SpanExtractor.aspx");
            w.Post("btnSearch", new() { ["txtDate"] = "10-03-2024", ["ddlFin"] = "Y", ["ddlFileType"] = "ACQ" });
            Assert.Contains("File is Generated ..", w.Text);
            Assert.Contains(">SPAN_ACQ_240310_Financial.csv</option>", w.Html);
            var lines = File.ReadAllLines(file);
            Assert.Equal(3, lines.Length);   // the header and the two financial acquirer rows; 1,250.00 without its comma
            Assert.Equal("10-03-2024,09-03-2024,101502,4847830011112222,POS00123,1250.00,1250.00,800100200,SPAN,B24,0210,MATCHED,Y,SPAN Acquirer,Y,", lines[1]);
            Assert.EndsWith("89.50,95.50,800100200,SPAN,B24,0210,AMOUNT DIFF,Y,SPAN Acquirer,Y,CL24030011", lines[2]);
            w.Event("ddlFiles2", "", new() { ["ddlFiles2"] = "SPAN_ACQ_240310_Financial.csv" });
            var href = Regex.Match(w.Html, "lnkCSV_Download\" href=\"([^\"]*)\"").Groups[1].Value;
            Assert.Equal("/ReconSS/var/csv/SPAN_ACQ_240310_Financial.csv", href);
            w.Get("var/csv/SPAN_ACQ_240310_Financial.csv");
            Assert.StartsWith("SETTL_DATE,TRAN_DATE", w.Html);
        }
        finally { File.Delete(file); }
    }

    [Fact]
    public void SpanExtractor_AllFlags_AndNoDate()
    {
        var folder = Path.Combine(Root, "var/csv");
        Directory.CreateDirectory(folder);
        var file = Path.Combine(folder, "SPAN_ACQ_240310_All.csv");
        try
        {
            var w = WebForm.LoggedIn();
            w.Get("POS/SpanExtractor.aspx");
            w.Post("btnSearch", new() { ["txtDate"] = "", ["ddlFin"] = "2" });
            Assert.Contains("Please Select a Date", w.Text);
            Assert.False(File.Exists(file));
            w.Post("btnSearch", new() { ["txtDate"] = "10-03-2024", ["ddlFin"] = "2", ["ddlFileType"] = "ACQ" });
            Assert.Equal(4, File.ReadAllLines(file).Length);   // financial or not
        }
        finally { File.Delete(file); }
    }
}
