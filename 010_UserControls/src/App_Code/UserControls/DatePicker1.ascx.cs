/*
 * Pairs a text input with a table to form a date entry control. The getters return either the raw
 * text or a reordered short form of it. The load handler copies the width property into the table
 * style, and hides the table when the width is "0".
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

public class UserControls_DatePicker1 : System.Web.UI.UserControl
{
    protected HtmlInputText txtDate;
    protected HtmlTable dateTable;

    private string pWidth = "";

    public string width
    {
        get
        {
            return pWidth;
        }
        set
        {
            pWidth = value;
        }
    }
    /// <summary>
    /// Gives client script the rendered id of the input element.
    /// </summary>
    public string TextBoxClientID
    {
        get
        {
            return txtDate.ClientID;
        }

    }
    public string date
    {
        get
        {
            string _date = "";
            // Inputs under ten characters return empty instead of failing in Substring.
            if (txtDate.Value.Length >= 10)
            {
                // Concatenates positions 8-9, 3-4 and 0-1; for example, "AB/CD/EFGH" gives
                // "GHCDAB".
                _date = txtDate.Value.Substring(8, 2) + txtDate.Value.Substring(3, 2) + txtDate.Value.Substring(0, 2);

            }
            return _date;


        }
        set
        {
            // Writes the text as given; only the getter rearranges it.
            txtDate.Value = value;
        }
    }
    public string FormatedDate
    {
        get
        {
            string _date = "";
            if (txtDate.Value.Length > 0)
            {
                _date = txtDate.Value;

            }
            return _date;


        }
        set
        {
            txtDate.Value = value;
        }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        // Applied on every load; the width must be set before this handler to affect the output.
        dateTable.Style["width"] = pWidth;

        // The exact value "0" removes the table from rendering instead of sizing it.
        if (pWidth == "0")
        {
            dateTable.Visible = false;
        }
    }
}
