// Stand-in for EjadaMQProcessor.dll, the MQ client of the bank's queue manager and the core-banking host behind it
// (which can't be had here). ProcessMessage writes the request and its answer to the MWLOG folder and answers a
// single-rate request (stubs/SingleRateRequestMsgProcessor.cs) from the host's rates table (cb_exchange_rates).
using System;
using System.Configuration;
using System.Globalization;
using System.IO;
using Npgsql;

namespace EjadaMQProcessor
{
    public class EjadaMQProcessorCls
    {
        private readonly string queueManager, sendQueue, mwLog, sessionId;

        public EjadaMQProcessorCls(string qMgrName, string sendQName, string receiveQName, string channel, string host, string port,
            string user, string password, string mwLog, string sessionId)
        {
            queueManager = qMgrName; sendQueue = sendQName; this.mwLog = mwLog; this.sessionId = sessionId;
        }

        public string ProcessMessage(string request, string timeOut, bool persistent)
        {
            Log("REQ " + queueManager + "/" + sendQueue + " " + request);
            string answer = Answer(request ?? "");
            Log("RSP " + answer);
            return answer;
        }

        // RATEREQ|bank|flag|base|currency|amount|reference|account  ->  RATERSP|code|currency|sell|mid|buy|amount in base|date|reference
        private static string Answer(string request)
        {
            string[] f = request.Split('|');
            if (f.Length < 8 || f[0] != "RATEREQ") return "RATERSP|96|||||||";
            string currency = f[4].Trim(), reference = f[6].Trim();
            decimal amount;
            decimal.TryParse(f[5], NumberStyles.Number, CultureInfo.InvariantCulture, out amount);
            string connection = DecryptLibrary.DecryptLibrary.DecryptData(ConfigurationManager.AppSettings["DBConnection"]);
            using (NpgsqlConnection conn = new NpgsqlConnection(connection))
            {
                conn.Open();
                using (NpgsqlCommand cmd = new NpgsqlCommand("select sell_rate, coalesce(mid_rate, (sell_rate + buy_rate) / 2), buy_rate, rate_date from cb_exchange_rates where currency = @c", conn))
                {
                    cmd.Parameters.AddWithValue("c", currency);
                    using (NpgsqlDataReader r = cmd.ExecuteReader())
                    {
                        if (!r.Read()) return "RATERSP|53|" + currency + "||||||" + reference;
                        decimal sell = r.GetDecimal(0), mid = r.GetDecimal(1), buy = r.GetDecimal(2);
                        return string.Join("|", new string[] { "RATERSP", "00", currency, Text(sell), Text(mid), Text(buy),
                            Text(Math.Round(amount * sell, 2)), r.GetDateTime(3).ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture), reference });
                    }
                }
            }
        }

        private static string Text(decimal d) { return d.ToString("0.######", CultureInfo.InvariantCulture); }

        private void Log(string line)
        {
            try
            {
                Directory.CreateDirectory(mwLog);
                File.AppendAllText(Path.Combine(mwLog, "MQ_" + DateTime.Now.ToString("yyyyMMdd") + ".log"),
                    DateTime.Now.ToString("HH:mm:ss ") + sessionId + " " + line + Environment.NewLine);
            }
            catch (Exception) { }
        }
    }
}
