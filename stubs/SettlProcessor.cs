// Stand-in for SettlProcessor.dll, the bank's settlement file generator, which can't be had here.
// Gen_Settl writes a scheme's settlement file for a date (yyMMdd) from the database: the approved settlement entries of
// that scheme and date (sama_settl_entries), one line each, between a header and a trailer with the count and totals,
// into <destPath>/<scheme>_SETTL_<date>.txt. status_code: "0" written, "1" nothing approved to settle, "2" failed.
using System;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Text;
using Npgsql;

namespace SettlProcessor
{
    public class SettlFileGenerator
    {
        public void Gen_Settl(string destPath, string scheme, string date, ref string status_code)
        {
            try
            {
                string connection = DecryptLibrary.DecryptLibrary.DecryptData(ConfigurationManager.AppSettings["DBConnection"]);
                StringBuilder lines = new StringBuilder();
                int count = 0;
                decimal debit = 0, credit = 0;
                using (NpgsqlConnection conn = new NpgsqlConnection(connection))
                {
                    conn.Open();
                    using (NpgsqlCommand cmd = new NpgsqlCommand(
                        "select file_number, event_code, gl_account, dr_amount, cr_amount, coalesce(narrative, event_name) from sama_settl_entries " +
                        "where scheme = @s and settl_date = @d and status = 'Approved' order by entry_id", conn))
                    {
                        cmd.Parameters.AddWithValue("s", scheme);
                        cmd.Parameters.AddWithValue("d", date);
                        using (NpgsqlDataReader r = cmd.ExecuteReader())
                        {
                            while (r.Read())
                            {
                                decimal dr = r.GetDecimal(3), cr = r.GetDecimal(4);
                                lines.AppendLine(string.Join("|", "D", r.GetValue(0).ToString(), r.GetString(1), r.IsDBNull(2) ? "" : r.GetString(2),
                                    dr != 0 ? "DR" : "CR", (dr != 0 ? dr : cr).ToString("0.00", CultureInfo.InvariantCulture), r.IsDBNull(5) ? "" : r.GetString(5)));
                                debit += dr; credit += cr; count++;
                            }
                        }
                    }
                }
                if (count == 0) { status_code = "1"; return; }
                Directory.CreateDirectory(destPath);
                string file = Path.Combine(destPath, scheme + "_SETTL_" + date + ".txt");
                File.WriteAllText(file, "H|" + scheme + "|" + date + "|" + DateTime.Now.ToString("yyyyMMddHHmmss") + Environment.NewLine + lines +
                    "T|" + count + "|" + debit.ToString("0.00", CultureInfo.InvariantCulture) + "|" + credit.ToString("0.00", CultureInfo.InvariantCulture) + Environment.NewLine);
                status_code = "0";
            }
            catch (Exception)
            {
                status_code = "2";
            }
        }
    }
}
