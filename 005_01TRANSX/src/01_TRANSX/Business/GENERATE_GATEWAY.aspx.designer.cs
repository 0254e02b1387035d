using System.Web.UI.WebControls;

public partial class Business_GENERATE_GATEWAY
{
    protected Label label1;
    protected Button btnGenReport;
    protected Label label2;
    protected Button btnPostAll;
    protected Label lblError;
    protected Panel pnl_searchCriteria;
    protected Label lblFileName;
    protected Label lblPOSSettlementCount;
    protected Label lblPOSSettlementAmount;
    protected Panel pnl_result;
}
