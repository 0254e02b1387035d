public partial class Business_GLS
{
    protected System.Web.UI.WebControls.Label lblError;
    protected System.Web.UI.WebControls.GridView GridView1;
    protected System.Web.UI.WebControls.Panel pnlGrid;
    protected System.Web.UI.WebControls.GridView GridView2;
    protected System.Web.UI.WebControls.Button Button1;
    protected System.Web.UI.WebControls.Panel pnlChannels;
    protected System.Web.UI.WebControls.DropDownList ddlChannels;
    protected System.Web.UI.WebControls.DropDownList ddlMatchRefNumber;
    protected System.Web.UI.WebControls.Button btnCancel;
    protected System.Web.UI.WebControls.Button btnSave;
    protected System.Web.UI.WebControls.Panel pnlControls;
}
