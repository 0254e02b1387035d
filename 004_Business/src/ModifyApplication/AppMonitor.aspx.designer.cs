public partial class Business_MonitorHistory
{
    protected global::System.Web.UI.WebControls.Label Label1;

    protected global::System.Web.UI.WebControls.GridView GridView1;
}
