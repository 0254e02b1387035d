// Stand-in for InternalFundsTransferMsgProcessor.dll, the bank's builder and parser of internal funds-transfer messages
// for the core-banking host, which can't be had here. BuildMsg builds the transfer request from its arguments, with a
// reference drawn from the database (sequence ift_msg_seq); BuildDoubtMsg builds the inquiry "was that transfer
// booked?" for the last request; ParseRespCode / ParseRespCodeDoubt read the response code of an answer
// (see EvlevexMQProcessor.cs for the layouts). Each message built is written to the MWLOG folder.
using System;
using System.IO;
using Npgsql;

namespace InternalFundsTransferMsgProcessor
{
    public class InternalFundsTransferMsgProcessorCls
    {
        private readonly string connString, mwLog;
        private string reference, drAcct, crAcct, amount, drCur, desc1;

        public InternalFundsTransferMsgProcessorCls(string connString, string MWLog)
        {
            this.connString = connString; mwLog = MWLog;
        }

        public string BuildMsg(string branch, string debitAcct, string creditAcct, string amount, string sarAmount,
            string drCurrency, string crCurrency, string txnDesc1, string txnDesc2, string exchangeRateFlag, string channel)
        {
            using (NpgsqlConnection conn = new NpgsqlConnection(connString))
            using (NpgsqlCommand cmd = new NpgsqlCommand("select nextval('ift_msg_seq')", conn))
            {
                conn.Open();
                reference = "IFT" + DateTime.Now.ToString("yyMMdd") + Convert.ToInt64(cmd.ExecuteScalar()).ToString("D8");
            }
            drAcct = debitAcct; crAcct = creditAcct; this.amount = amount; drCur = drCurrency; desc1 = Clean(txnDesc1);
            string msg = string.Join("|", new[] { "IFT", reference, branch, debitAcct, creditAcct, amount, sarAmount,
                drCurrency, crCurrency, desc1, Clean(txnDesc2), exchangeRateFlag, channel });
            Log("Build: " + msg);
            return msg;
        }

        public string BuildDoubtMsg()
        {
            string msg = string.Join("|", new[] { "IFTD", reference, drAcct, crAcct, amount, drCur, desc1 });
            Log("Build doubt: " + msg);
            return msg;
        }

        public string ParseRespCode(string response) { return Field(response, "IFTR"); }

        public string ParseRespCodeDoubt(string response) { return Field(response, "IFTDR"); }

        private static string Field(string response, string type)
        {
            string[] f = (response ?? "").Split('|');
            return f.Length >= 3 && f[0] == type ? f[2] : "999";
        }

        private static string Clean(string s) { return (s ?? "").Replace("|", " "); }

        private void Log(string text)
        {
            try
            {
                Directory.CreateDirectory(mwLog);
                File.AppendAllText(Path.Combine(mwLog, "IFT_" + DateTime.Now.ToString("yyyyMMdd") + ".log"),
                    DateTime.Now.ToString("HH:mm:ss ") + text + Environment.NewLine);
            }
            catch (Exception) { }
        }
    }
}
