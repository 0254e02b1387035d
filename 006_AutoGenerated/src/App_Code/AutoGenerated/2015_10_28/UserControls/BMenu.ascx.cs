/*
 * Code-behind for a user control with an empty page load. Its two properties hide the inherited
 * ones: one returns the request's profile cast to DefaultProfile, the other returns the request's
 * HttpApplication.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class UserControls_BMenu : System.Web.UI.UserControl {
    /// <summary>
    /// The explicit cast fails at runtime if the context holds a profile of another type.
    /// </summary>
    protected new System.Web.Profile.DefaultProfile Profile {
        get {
            return ((System.Web.Profile.DefaultProfile)(this.Context.Profile));
        }
    }
    
    protected new System.Web.HttpApplication ApplicationInstance {
        get {
            return this.Context.ApplicationInstance;
        }
    }
    
    protected void Page_Load(object sender, EventArgs e) {
        
    }
}
