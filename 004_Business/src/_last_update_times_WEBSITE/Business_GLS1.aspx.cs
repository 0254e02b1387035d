/*
 * Adds a BIN for a bank code through the BANK_LKP_EDITOR.Add_Bank_BIN procedure and reports the
 * outcome in lblError, in dark green on success.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.OracleClient;
using System.Drawing;

public partial class Business_GLS1 : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {

    }
    protected void btnSave_Click(object sender, EventArgs e)
    {
        // Both text boxes must be non-empty before the database is called; text made only of
        // spaces still passes this check.
        if (txtBankBin.Text.Length > 0 && txtBankCode.Text.Length > 0)
        {
            string error = "";
            bool check = addBR(ref error);

            if (check)
            {
                // Only the success path changes the label colour.
                lblError.ForeColor = System.Drawing.Color.DarkGreen;
                lblError.Text = "Bank saved";
            }
            else
                lblError.Text = error;
        }
        else
            lblError.Text = "please enter the Bank Code and the Bank name.";
    }

    /// <summary>
    /// Opens its own connection and sends the session uid, bank code, BIN and "EN". Returns true
    /// only when p_res_code reads "0", and copies p_res_msg into error either way. The try/finally
    /// covers only ExecuteNonQuery.
    /// </summary>
    bool addBR(ref string error)
    {
        string dbConnStr = Helper.dbConnection();
        OracleConnection conn = new OracleConnection(dbConnStr);

        conn.Open();
        OracleCommand cmd = new OracleCommand();
        cmd.Connection = conn;
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "BANK_LKP_EDITOR.Add_Bank_BIN";

        cmd.Parameters.Add("p_current_uid",
            OracleType.Number).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_bank_code",
            OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_bin",
            OracleType.VarChar).Direction = ParameterDirection.Input;
        cmd.Parameters.Add("p_lang",
           OracleType.VarChar).Direction = ParameterDirection.Input;

        cmd.Parameters.Add("p_res_code",
            OracleType.Number).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_type",
            OracleType.VarChar, 250).Direction = ParameterDirection.Output;
        cmd.Parameters.Add("p_res_msg",
            OracleType.VarChar, 250).Direction = ParameterDirection.Output;

        cmd.Parameters["p_lang"].Value = "EN";
        cmd.Parameters["p_current_uid"].Value = Session["uid"].ToString();
        cmd.Parameters["p_bank_code"].Value = txtBankCode.Text;
        cmd.Parameters["p_bin"].Value = txtBankBin.Text;

        try
        {
            cmd.ExecuteNonQuery();
        }
        finally
        {
            conn.Close();
        }

        // The output parameters are read after Close; their values were already filled in when
        // ExecuteNonQuery returned.
        string res_code = cmd.Parameters["p_res_code"].Value.ToString();
        error = cmd.Parameters["p_res_msg"].Value.ToString();

        if (res_code == "0")
        {
            return true;
        }
        else
        {
            return false;
        }
    }
}
