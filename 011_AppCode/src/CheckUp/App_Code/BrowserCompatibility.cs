/*
 * Reports whether the current request comes from a browser whose lowercased user agent contains
 * one of the names in the private UpLevel enum: chrome, firefox or safari.
 */
using System;
using System.Web;

public static class BrowserCompatibility
{
    public static bool IsUplevel
    {
        get
        {
            bool result = false;
            try
            {
                // Having no HTTP context, or any exception such as a missing user agent, yields
                // false.
                if (HttpContext.Current == null) { return result; }
                string userAgent = HttpContext.Current.Request.UserAgent.ToLower();
                foreach (UpLevel x in Enum.GetValues(typeof(UpLevel)))
                {
                    if (userAgent.Contains(x.ToString()))
                    {
                        result = true; break;
                    }
                }
                return result;
            }
            catch { return result; }
        }
    }

    private enum UpLevel
    {
        chrome,
        firefox,
        safari
    }
}
