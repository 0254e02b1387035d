/*
 * Lets a user look up card numbers. The image button shows a panel and fills a grid from a stored
 * procedure, using the typed text as the search value. Picking a row writes that row's key into
 * the text box and hides the panel. The search text is kept in ViewState so that paging reruns the
 * same query.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.OracleClient;

public partial class UserControls_LOV : System.Web.UI.UserControl
{
    protected new System.Web.Profile.DefaultProfile Profile
    {
        get
        {
            return ((System.Web.Profile.DefaultProfile)(this.Context.Profile));
        }
    }

    protected new System.Web.HttpApplication ApplicationInstance
    {
        get
        {
            return this.Context.ApplicationInstance;
        }
    }

    protected void Page_Load(object sender, EventArgs e)
    {

    }

    protected void ImageButton1_Click(object sender, ImageClickEventArgs e)
    {
        Div.Visible = true;
        // Saved so that later page changes query with the searched text rather than the box's
        // current text, which a row selection overwrites.
        this.ViewState["cn"] = this.txtCardNo.Text;


        loadCards(this.ViewState["cn"].ToString());
    }

    protected void Button1_Click(object sender, EventArgs e)
    {
        Div.Visible = false;
    }



    #region PRIVATE METHODS

    private void loadCards(string cardNo)
    {
        string StrCon = Helper.dbConnection();
        OracleConnection conn = new OracleConnection(StrCon);

        conn.Open();
        OracleCommand cmd = new OracleCommand();
        cmd.Connection = conn;

        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "LOOKUP_GETTER.get_card_numbers";

        cmd.Parameters.Add("p_card_no", OracleType.VarChar).Direction = ParameterDirection.Input;
        // OracleDataAdapter.Fill reads the rows of this output ref cursor into the DataSet. The
        // grid binds to the DataSet's first table.
        cmd.Parameters.Add("p_cards", OracleType.Cursor).Direction = ParameterDirection.Output;

        cmd.Parameters["p_card_no"].Value = cardNo;

        OracleDataAdapter ODA = new OracleDataAdapter(cmd);
        DataSet DS = new DataSet();
        ODA.Fill(DS);

        gvCards.DataSource = DS;
        gvCards.DataBind();

        conn.Close();

    }

    #endregion

    protected void gvCards_RowCommand(object sender, GridViewCommandEventArgs e)
    {

        if (e.CommandName.Equals("s"))
        {
            // CommandArgument carries the row's index within the current grid page, which matches
            // DataKeys; for example, the third visible row gives 2.
            int index = Int32.Parse(e.CommandArgument.ToString());
            string cardno = gvCards.DataKeys[index].Value.ToString();
            this.txtCardNo.Text = cardno;
            this.Div.Visible = false;
        }
    }

    protected void GridView1_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        this.gvCards.PageIndex = e.NewPageIndex;
        // The grid has to be refilled for the new page index to show, and the saved text
        // reproduces the same result set.
        loadCards(this.ViewState["cn"].ToString());
    }

    /// <summary>
    /// Returns whatever the text box holds, whether typed or chosen from the grid.
    /// </summary>
    public string getSelectedCardNumber()
    {
        return this.txtCardNo.Text;
    }
}
