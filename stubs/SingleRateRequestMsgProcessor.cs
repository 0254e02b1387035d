// Stand-in for SingleRateRequestMsgProcessor.dll, which builds and parses the core-banking host's single exchange-rate
// messages (the host can't be had here): the request a stubs/EjadaMQProcessor.cs answers, and its answer's fields.
using System;
using System.IO;

namespace SingleRateRequestMsgProcessor
{
    public class SingleRateRequestMsgProcessorCls
    {
        private readonly string mwLog;

        public SingleRateRequestMsgProcessorCls(string dbConnection, string mwLog) { this.mwLog = mwLog; }

        // RATEREQ|bank|flag|base currency|currency|amount|reference|account
        public string BuildMsg(string bank, string rateFlag, string baseCurrency, string currency, string amount, string reference, string account)
        {
            return string.Join("|", new string[] { "RATEREQ", (bank ?? "").Trim(), rateFlag, baseCurrency, currency, amount, reference, account });
        }

        // RATERSP|code|currency|sell|mid|buy|amount in base|date|reference: code, reference, sell, mid, buy, amount, date
        public void ParseRespCode(string answer, out string resultCode, out string recNo, out string exRate, out string param1,
            out string param2, out string param3, out string param4)
        {
            string[] f = Fields(answer);
            resultCode = f[1]; recNo = f[8]; exRate = f[3]; param1 = f[4]; param2 = f[5]; param3 = f[6]; param4 = f[7];
        }

        // currency, mid, sell, mid, buy, amount in base, sell, date; answers the code and its meaning
        public string ParseRespCode(string answer, out string currency, out string rate1, out string rate2, out string rate3,
            out string rate4, out string rate5, out string sellRate, out string date)
        {
            string[] f = Fields(answer);
            currency = f[2]; rate1 = f[4]; rate2 = f[3]; rate3 = f[4]; rate4 = f[5]; rate5 = f[6]; sellRate = f[3]; date = f[7];
            string meaning = f[1] == "00" ? "Successful" : f[1] == "53" ? "No rate for currency " + currency : "Invalid message";
            return f[1] + " " + meaning;
        }

        private static string[] Fields(string answer)
        {
            string[] f = (answer ?? "").Split('|');
            if (f.Length < 9) Array.Resize(ref f, 9);
            for (int i = 0; i < f.Length; i++) f[i] = f[i] ?? "";
            return f;
        }
    }
}
