/*
 * Loads the read-only view page for one ATM and checks that the dropdowns, text boxes, audit line
 * and close script reflect its stored configuration, and that an unknown id leaves the fields
 * blank. The tests seed nothing, so they rely on rows already in the database for ATM 0102 and on
 * there being none for 9999.
 */
using Xunit;

namespace ReconSS.Tests;

// Business/ViewConfiguration.aspx?PageID=3&id=<ATM>&Status=<n>: one ATM's configuration, read-only.
public class ViewConfigurationTests
{
    [Fact]
    public void ShowsTheAtmConfiguration_ReadOnly()
    {
        var w = WebForm.LoggedIn();
        w.Get("Business/ViewConfiguration.aspx?PageID=3&id=0102&Status=1");
        Assert.Contains("<option selected=\"selected\" value=\"101\">Riyadh Main", w.Html);
        Assert.Contains("<option selected=\"selected\" value=\"009\">Dispense", w.Html);
        Assert.Contains("<option selected=\"selected\" value=\"2\">SAR and USD", w.Html);
        // Each of these three expected values ends with the requested id 0102.
        Assert.Equal("RSS00102", w.Value("txtTerminalID"));
        Assert.Equal("1010000102", w.Value("TextBox1"));
        Assert.Equal("1060000102", w.Value("TextBox6"));
        Assert.Contains("Modified By ADMIN Modify Date 01-03-2024 09:05", w.Text);
        Assert.Matches("<input[^>]*TextBox3[^>]*disabled", w.Html);
        Assert.Contains("closeWindow();", w.Html);
    }

    [Fact]
    public void UnknownAtm_FillsNothing()
    {
        var w = WebForm.LoggedIn();
        // An id with no configuration row yields empty inputs rather than an error page.
        w.Get("Business/ViewConfiguration.aspx?PageID=3&id=9999&Status=1");
        Assert.Equal("", w.Value("txtTerminalID"));
        Assert.Equal("", w.Value("TextBox1"));
    }
}
