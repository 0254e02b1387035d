public partial class Business_Default
{
    protected global::System.Web.UI.WebControls.Label Label1;
}
