// Stand-in for EvlevexMQProcessor.dll, the client of the bank's MQ queue manager and the core-banking host behind it,
// which can't be had here. ProcessMessage puts the request on the "queue" (a line in the MWLOG folder) and answers as
// the host would, from the request and the project's database (core_banking.* in Database/packages/core_banking.sql):
//   IFT|ref|branch|dr acct|cr acct|amount|SAR amount|dr cur|cr cur|desc 1|desc 2|rate flag|channel  -> a transfer
//   IFTD|ref|dr acct|cr acct|amount|dr cur|desc 1                                                 -> a doubt inquiry
// The answer is  <type>R|ref|response code|journal no|text  ("000" is success); anything else: code "030" (format).
using System;
using System.Configuration;
using System.IO;
using Npgsql;

namespace EvlevexMQProcessor
{
    public class EvlevexMQProcessorCls
    {
        private readonly string qMgrName, sendQName, recieveQName, mwLog, uniqMsgID;

        public EvlevexMQProcessorCls(string QMgrName, string SendQName, string RecieveQName, string Channel, string Host,
            string Port, string UserName, string Password, string MWLog, string uniqMsgID)
        {
            qMgrName = QMgrName; sendQName = SendQName; recieveQName = RecieveQName; mwLog = MWLog; this.uniqMsgID = uniqMsgID;
        }

        public string ProcessMessage(string request, string TimeOut, bool isDoubt)
        {
            Log("PUT " + qMgrName + "/" + sendQName + " [" + uniqMsgID + "]" + (isDoubt ? " (doubt)" : "") + ": " + request);
            string response = Answer(request ?? "");
            Log("GET " + qMgrName + "/" + recieveQName + " [" + uniqMsgID + "]: " + response);
            return response;
        }

        private static string Answer(string request)
        {
            string[] f = request.Split('|');
            string type = f[0];
            try
            {
                string sql;
                if (type == "IFT" && f.Length >= 13)
                    sql = "select * from core_banking.transfer(@ref, @dr, @cr, @amt, @cur, @desc)";
                else if (type == "IFTD" && f.Length >= 7)
                    sql = "select * from core_banking.inquire(@ref, @dr, @cr, @amt, @cur, @desc)";
                else
                    return type + "R|" + (f.Length > 1 ? f[1] : "") + "|030||Format error";
                bool doubt = type == "IFTD";
                using (NpgsqlConnection conn = new NpgsqlConnection(DecryptLibrary.DecryptLibrary.DecryptData(ConfigurationManager.AppSettings["DBConnection"])))
                using (NpgsqlCommand cmd = new NpgsqlCommand(sql, conn))
                {
                    conn.Open();
                    cmd.Parameters.AddWithValue("ref", f[1]);
                    cmd.Parameters.AddWithValue("dr", doubt ? f[2] : f[3]);
                    cmd.Parameters.AddWithValue("cr", doubt ? f[3] : f[4]);
                    cmd.Parameters.AddWithValue("amt", decimal.Parse(doubt ? f[4] : f[5]) / 100m);
                    cmd.Parameters.AddWithValue("cur", doubt ? f[5] : f[7]);
                    cmd.Parameters.AddWithValue("desc", (doubt ? f[6] : f[9]).Trim());
                    using (NpgsqlDataReader r = cmd.ExecuteReader())
                    {
                        r.Read();
                        return type + "R|" + f[1] + "|" + r["p_resp_code"] + "|" + r["p_journal_no"] + "|" + r["p_resp_text"];
                    }
                }
            }
            catch (FormatException)
            {
                return type + "R|" + f[1] + "|030||Format error";
            }
        }

        private void Log(string text)
        {
            try
            {
                Directory.CreateDirectory(mwLog);
                File.AppendAllText(Path.Combine(mwLog, "MQ_" + DateTime.Now.ToString("yyyyMMdd") + ".log"),
                    DateTime.Now.ToString("HH:mm:ss ") + text + Environment.NewLine);
            }
            catch (Exception) { }
        }
    }
}
