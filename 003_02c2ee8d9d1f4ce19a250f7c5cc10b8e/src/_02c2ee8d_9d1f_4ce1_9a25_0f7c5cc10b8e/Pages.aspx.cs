/*
 * Maintains page records (name, description, URL, status, module) listed in GridView1 and written
 * through SqlDataSource1. Add and the row command u open the edit panel and disable the grid.
 * ViewState "mode" ("a" or "u") tells Save whether to insert or update, and ViewState "uid" holds
 * the key of the row being edited. Save and Cancel both clear that state, hide the panel and
 * re-enable the grid, while the row command d deletes by key at once. Save errors are shown in a
 * browser alert through setMessage.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public class Pages : System.Web.UI.Page
{
    protected GridView GridView1;
    protected Panel pnlGrid;
    protected Button btnAdd;
    protected TextBox txtPageName;
    protected TextBox txtURL;
    protected TextBox txtDesc;
    protected RadioButton rdActive;
    protected RadioButton rdInActive;
    protected TextBox txtModule;
    protected Button Button2;
    protected Button Button1;
    protected Panel pnlControls;
    protected UserControls_Menu Menu1;
    protected SqlDataSource SqlDataSource1;
    protected HtmlForm form1;

    protected void Page_Load(object sender, EventArgs e)
    {

        if (!IsPostBack)
        {
            pnlControls.Visible = false;
             
        }
    }
    /// <summary>
    /// Row commands carry the row index in CommandArgument, and the record key is read from
    /// DataKeys at that index.
    /// </summary>
    protected void GridView1_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        if (e.CommandName.Equals("d"))
        {
            // delete
            int index = int.Parse(e.CommandArgument.ToString());
            string PID = GridView1.DataKeys[index].Value.ToString();

            this.SqlDataSource1.DeleteParameters["original_PID"].DefaultValue = PID;
            this.SqlDataSource1.Delete();

            // Rebinding refreshes the grid so the deleted row disappears on this response.
            this.GridView1.DataBind();

        }
        else if (e.CommandName.Equals("u"))
        {
            // update
            int index = int.Parse(e.CommandArgument.ToString());

            string PID = GridView1.DataKeys[index].Value.ToString();
            // ViewState keeps the mode and key across the postback that follows, where
            // btnSave_Click reads them to choose the update path.
            ViewState["mode"] = "u";
            this.pnlControls.Visible = true;
            this.pnlGrid.Enabled = false;
            ViewState["uid"] = PID;
            // Bound cells hold HTML-encoded text, and empty ones hold "&nbsp;". Stripping "&nbsp;"
            // and then decoding turns "&nbsp;" into "" and "A &amp; B" into "A & B". The columns
            // used here are 0 name, 1 description, 2 URL, 3 status and 4 module.
            this.txtPageName.Text = HttpUtility.HtmlDecode(GridView1.Rows[index].Cells[0].Text.Replace("&nbsp;", ""));
            this.txtURL.Text = HttpUtility.HtmlDecode(GridView1.Rows[index].Cells[2].Text.Replace("&nbsp;", ""));
            this.txtDesc.Text = HttpUtility.HtmlDecode(GridView1.Rows[index].Cells[1].Text.Replace("&nbsp;", ""));
            this.txtModule.Text = HttpUtility.HtmlDecode(GridView1.Rows[index].Cells[4].Text.Replace("&nbsp;", ""));

            // Reads status from cell 3, the column hidden by GridView1_RowCreated. 1 selects
            // Active and any other integer selects Inactive; non-numeric text makes int.Parse
            // throw.
            int status = int.Parse(GridView1.Rows[index].Cells[3].Text);

            if (status == 1)
            {
                this.rdActive.Checked = true;
                this.rdInActive.Checked = false;
            }
            else
            {
                this.rdInActive.Checked = true;
                this.rdActive.Checked = false;
            }
        }

    }
    protected void btnAdd_Click(object sender, EventArgs e)
    {
        ViewState["mode"] = "a";
        this.pnlControls.Visible = true;
        this.pnlGrid.Enabled = false;
       clearControls();
    }
    protected void btnCancel_Click(object sender, EventArgs e)
    {
        ViewState["mode"] = null;
        ViewState["uid"] = null;

        this.pnlControls.Visible = false;
        this.pnlGrid.Enabled = true;
        clearControls();
    }
    /// <summary>
    /// Inserts or updates according to ViewState "mode". If no mode is set,
    /// ViewState["mode"].ToString() throws, and the catch turns that into an alert.
    /// </summary>
    protected void btnSave_Click(object sender, EventArgs e)
    {
        try
        {
            string mode = ViewState["mode"].ToString();
            if (mode.Equals("a"))
            {
                SqlDataSource1.InsertParameters["NAME_EN"].DefaultValue = this.txtPageName.Text;
                SqlDataSource1.InsertParameters["DESCRIPTION"].DefaultValue = this.txtDesc.Text;
                SqlDataSource1.InsertParameters["URL"].DefaultValue = this.txtURL.Text;
                SqlDataSource1.InsertParameters["MID"].DefaultValue = this.txtModule.Text;

                // Status is stored as "1" for Active and "0" otherwise, the same values the edit
                // path reads back from cell 3.
                if (this.rdActive.Checked)
                {
                    SqlDataSource1.InsertParameters["STATUS"].DefaultValue = "1";
                }
                else
                {
                    SqlDataSource1.InsertParameters["STATUS"].DefaultValue = "0";
                }

                this.SqlDataSource1.Insert();


            }
            else if (mode.Equals("u"))
            {

                string uid = ViewState["uid"].ToString();

                this.SqlDataSource1.UpdateParameters["original_PID"].DefaultValue = uid;
                this.SqlDataSource1.UpdateParameters["NAME_EN"].DefaultValue = this.txtPageName.Text;
                this.SqlDataSource1.UpdateParameters["DESCRIPTION"].DefaultValue = this.txtDesc.Text;
                this.SqlDataSource1.UpdateParameters["URL"].DefaultValue = this.txtURL.Text;
                this.SqlDataSource1.UpdateParameters["MID"].DefaultValue = this.txtModule.Text;

                if (this.rdActive.Checked)
                {
                    SqlDataSource1.UpdateParameters["STATUS"].DefaultValue = "1";
                }
                else
                {
                    SqlDataSource1.UpdateParameters["STATUS"].DefaultValue = "0";
                }

                this.SqlDataSource1.Update();
            }

            // The reset runs only when the insert or update did not throw, so after an error the
            // panel stays open with the entered values.
            ViewState["mode"] = null;
            ViewState["uid"] = null;

            this.pnlControls.Visible = false;
            this.pnlGrid.Enabled = true;
            clearControls();


        }
        catch (Exception ex)
        {
            // Only this exact message text, trailing newline included, gets the duplicate notice;
            // any other message goes to the generic branch.
            if (ex.Message.Equals("ORA-00001: unique constraint (FENNERIO.SEC_USER_UK) violated\n"))
            {
                setMessage("This record already exists.");
            }
            else
            {
                // JavaScriptStringEncode escapes quotes and line breaks so the message fits inside
                // the single-quoted alert string built by setMessage.
                setMessage("The page could not be saved: " + HttpUtility.JavaScriptStringEncode(ex.Message));
            }

        }
    }
    /// <summary>
    /// Only the text boxes are reset; the radio buttons keep their last state.
    /// </summary>
    private void clearControls()
    {
        this.txtPageName.Text = "";
        this.txtDesc.Text = "";
        this.txtModule.Text = "";
        this.txtURL.Text = "";
    }
    protected void GridView1_RowCreated(object sender, GridViewRowEventArgs e)
    {
        // Hides column 3 (status) in header and data rows only; other row types, such as the
        // pager, are left alone.
        if (e.Row.RowType == DataControlRowType.Header || e.Row.RowType == DataControlRowType.DataRow)
        {
            // hide the cell on index 3.
            e.Row.Cells[3].Visible = false;
        }
    }
    private void setMessage(string message)
    {
        // The script block is registered under type Button and key "hello", and a second
        // registration with the same pair in one request is ignored. Passing true wraps the code
        // in script tags.
        ClientScript.RegisterClientScriptBlock(typeof(Button), "hello", "alert('" + message + "');", true);
    }
}
