/*
 * Collects a free-text note about a client and stores it through
 * MERCHANT_REG_NOTE_EDITOR.Add_Reg_Note. The client number and action name come from the query
 * string. On success, the page closes the browser window it runs in.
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

public partial class POS_Comment : System.Web.UI.Page
{
  

  protected void Page_Load(object sender, EventArgs e)
  {
      if (!IsPostBack)
      {


          // The values are HTML-encoded only for display in the labels; addComment reads the raw
          // query string again.
          Label2.Text = HttpUtility.HtmlEncode(Request.QueryString["action"]);
          Label4.Text = HttpUtility.HtmlEncode(Request.QueryString["clID"]);



      }

  }
  /// <summary>
  /// A blank note is rejected before any database call is made.
  /// </summary>
  protected void btnSave_Click(object sender, EventArgs e)
  {
      if(txtCardNo.Text.Length==0){
      lblError.Text="This field can't be blank";
      return;
      }
      string error = "";
            bool result = addComment(ref error);
            if (result)
            {
                lblError.Text = "Comment saved";
                // The registered script closes the window on the client once the postback response
                // loads.
                ScriptManager.RegisterClientScriptBlock(this, typeof(string), "new window", "window.close();", true);
                return;
            }
            else{
            lblError.Text = error;
            }
                      
      
  }
  private bool addComment(ref string error)
  {
      string cnString = Helper.dbConnection();
      OracleConnection cn = new OracleConnection(cnString);
      cn.Open();

      OracleCommand cmd = new OracleCommand();
      cmd.Connection = cn;
      cmd.CommandType = CommandType.StoredProcedure;
      cmd.CommandText = "MERCHANT_REG_NOTE_EDITOR.Add_Reg_Note";

      cmd.Parameters.Add("p_current_uid", OracleType.Number).Direction = ParameterDirection.Input;
      cmd.Parameters.Add("p_client_no", OracleType.Number).Direction = ParameterDirection.Input;
      cmd.Parameters.Add("p_act_name", OracleType.VarChar).Direction = ParameterDirection.Input;
      cmd.Parameters.Add("p_note", OracleType.VarChar).Direction = ParameterDirection.Input;

      cmd.Parameters.Add("p_lang", OracleType.VarChar).Direction = ParameterDirection.Input;

      cmd.Parameters.Add("p_res_code", OracleType.Number).Direction = ParameterDirection.Output;
      cmd.Parameters.Add("p_res_type", OracleType.VarChar, 250).Direction = ParameterDirection.Output;
      cmd.Parameters.Add("p_res_msg", OracleType.VarChar, 250).Direction = ParameterDirection.Output;

      cmd.Parameters["p_lang"].Value = "EN";
      cmd.Parameters["p_current_uid"].Value = Session["uid"].ToString();
      // clID is bound to a Number parameter, so a non-numeric value makes the call fail.
      cmd.Parameters["p_client_no"].Value = Request.QueryString["clID"];
      cmd.Parameters["p_act_name"].Value = Request.QueryString["action"];
      cmd.Parameters["p_note"].Value = txtCardNo.Text;

      // The finally block closes the connection even if the procedure call throws; the exception
      // still propagates to btnSave_Click.
      try
      {
      cmd.ExecuteNonQuery();
      }
      finally
      {
      cn.Close();
      }

      string code = cmd.Parameters["p_res_code"].Value.ToString();
      error = cmd.Parameters["p_res_msg"].Value.ToString();
      if (code == "0")
      {
          return true;
      }
      else
      {
          return false;
      }
  }
}
