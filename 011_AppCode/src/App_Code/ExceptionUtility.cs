/*
 * Appends diagnostic entries to per-user daily text logs in the folder named by the ErrorLog app
 * setting. Both logging methods build the same file name from the session's uid, or BeforeLogin
 * when none is set, plus a ddMMyy stamp. They then either append to that file or create it.
 * LogEvent_Errors writes one comma-separated event line and discards any failure, while
 * LogException writes a multi-line exception block and lets file errors reach the caller. Both
 * read HttpContext.Current, so they need a live request with session state.
 */
using System;
using System.Web;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Configuration;

/// <summary>
/// Simple exception handling and logging helpers writing to daily log files.
/// </summary>
public sealed class ExceptionUtility
{
    // the constructor is private to make sure the object is created via a controlled behaviour.
    // the default constructor is overriden but left empty as we dont want it to do anything specific right now.
    private ExceptionUtility()
    { }


    /// <summary>
    /// Writes one line of time, URL, user, function, procedure, parameters and status to the
    /// current user's file for today.
    /// </summary>
    public static void LogEvent_Errors(int status, string procedure, string function, string parameters)
    {
        // The setting is joined to the file name with no separator added, so it must end with a
        // path separator.
        string sLogDir = ConfigurationManager.AppSettings["ErrorLog"].ToString();
        string User = "";
        string currSessionId = "";
        // Without a uid, the user field reads null and entries go to the shared BeforeLogin file.
        // Once logged in, the uid serves as both the user field and the file prefix.
        if (HttpContext.Current.Session["uid"] == null)
        {
            User = "null";
            currSessionId = "BeforeLogin";
        }
        else
        {
            currSessionId = User = HttpContext.Current.Session["uid"].ToString();
        }

        // For uid 42 this yields the setting, then 42_ErrorLog_, then the six-digit day, month and
        // year, so each user gets one file per day.
        sLogDir = sLogDir + currSessionId + "_ErrorLog_" + DateTime.Now.ToString("ddMMyy") + ".txt";
        StreamWriter swLog;
        // Any error inside this block, including a null parameters value, is caught and discarded.
        try
        {
            if (File.Exists(sLogDir))
            {
                using (StreamWriter SW = new StreamWriter(sLogDir, true))
                {
                    // Commas inside parameters would split the comma-separated entry, so they
                    // become colons, and existing colons first become dashes to keep the two
                    // apart: a:1,b:2 becomes a-1:b-2. A value that already holds a dash is written
                    // unchanged.
                    if (!parameters.Contains('-'))
                    {
                        // This must run before the comma replacement, or the new colons would turn
                        // into dashes as well.
                        parameters=parameters.Replace(':', '-');

                        parameters= parameters.Replace(',', ':');
                    }
                   
                    SW.WriteLine(DateTime.Now.ToLongTimeString() + ", " + HttpContext.Current.Request.Url.ToString() + ", " +
                            User + ", " + function + ", " + procedure + ", " + parameters + ", " + status);

                    SW.Dispose();
                    SW.Close();
                }
            }
            else
            {
                // Create a file to write to. 
                swLog = File.CreateText(sLogDir);
                // The first entry of a new file has no procedure field, and its parameters are
                // written unchanged.
                swLog.WriteLine(DateTime.Now.ToLongTimeString() + ", " + HttpContext.Current.Request.Url.ToString() + ", " +
                        User + ", " + function + ", " + parameters + ", " + status);

                swLog.Dispose();
                swLog.Close();
            }
        }
        catch (Exception)
        {
            // ignore the error
        }
    }



    public static void LogException(Exception exc)
    {

        // Thread-abort messages, which ASP.NET raises on redirects and response ends, and one
        // database message are skipped and leave no entry.
        if (!exc.Message.Contains("Thread was being aborted.") &&
            !exc.Message.Contains("ORA-24338: statement handle not executed\n"))
        {
            string sLogDir = ConfigurationManager.AppSettings["ErrorLog"].ToString();
            string currSessionId = "";
            if (HttpContext.Current.Session["uid"] == null)
            {

                currSessionId = "BeforeLogin";
            }
            else
            {
                currSessionId = HttpContext.Current.Session["uid"].ToString();
            }
            sLogDir = sLogDir + currSessionId + "_ErrorLog_" + DateTime.Now.ToString("ddMMyy") + ".txt";
            // Make an entry in the log.
            if (File.Exists(sLogDir))
            {
                // Appended entries open with a Start banner and a line holding the time, URL and
                // uid. The stack trace is written here and again after the exception details.
                using (StreamWriter SW = new StreamWriter(sLogDir, true))
                {
                    SW.WriteLine("-----------------Start-------------------" + DateTime.Now);
                    SW.WriteLine(DateTime.Now.ToLongTimeString() + ", " + HttpContext.Current.Request.Url + ", " +
                        HttpContext.Current.Session["uid"]);

                    SW.WriteLine(exc.StackTrace);
                    if (exc.InnerException != null)
                    {
                        SW.Write("Inner Exception Type- ");
                        SW.WriteLine(exc.InnerException.GetType().ToString());
                        SW.Write("Inner Exception- ");
                        SW.WriteLine(exc.InnerException.Message);
                        SW.Write("Inner Source- ");
                        SW.WriteLine(exc.InnerException.Source);
                        if (exc.InnerException.StackTrace != null)
                        {
                            SW.Write("Inner Stack Trace- ");
                            SW.WriteLine(exc.InnerException.StackTrace);
                        }
                    }
                    SW.Write("Exception Type- ");
                    SW.WriteLine(exc.GetType().ToString());
                    SW.WriteLine("Exception- " + exc.Message);
                    SW.WriteLine("Source- " + exc.Source);
                    SW.WriteLine("Stack Trace- ");
                    if (exc.StackTrace != null)
                    {
                        SW.WriteLine(exc.StackTrace);//added on 29 Nov 2014,to catch the error trace of Prod server                                                             
                        // Rebuilding the trace with file information lets frame 0, the throwing
                        // method, report its source line. The line reads 0 when no symbol file is
                        // available.
                        StackTrace st = new StackTrace(exc, true);
                        StackFrame frame = st.GetFrame(0);
                        int line = frame.GetFileLineNumber();
                        SW.WriteLine("Line Number- " + line);
                        SW.WriteLine();
                    }
                    SW.WriteLine("----------------End---------------" + DateTime.Now);
                    SW.Dispose();
                    SW.Close();
                }
            }
            else
            {
                // Create a file to write to. 
                StreamWriter sw = File.CreateText(sLogDir);
                // A newly created file gets neither the Start banner nor the URL and uid line, and
                // no line number.
                if (exc.InnerException != null)
                {
                    sw.Write("Inner Exception Type- ");
                    sw.WriteLine(exc.InnerException.GetType().ToString());
                    sw.Write("Inner Exception- ");
                    sw.WriteLine(exc.InnerException.Message);
                    sw.Write("Inner Source- ");
                    sw.WriteLine(exc.InnerException.Source);
                    if (exc.InnerException.StackTrace != null)
                    {
                        sw.Write("Inner Stack Trace- ");
                        sw.WriteLine(exc.InnerException.StackTrace);
                    }
                }
                sw.Write("Exception Type- ");
                sw.WriteLine(exc.GetType().ToString());
                sw.WriteLine("Exception- " + exc.Message);
                sw.WriteLine("Source- " + exc.Source);
                sw.WriteLine("Stack Trace- ");
                if (exc.StackTrace != null)
                {
                    sw.WriteLine(exc.StackTrace);//added on 29 Nov 2014,to catch the error trace of Prod server
                    sw.WriteLine();
                }
                sw.WriteLine("----------------End---------------" + DateTime.Now);
                sw.Dispose();
                sw.Close();
            }
        }
    }
    /// <summary>
    /// Opens the file for reading with FileShare.None. Any failure, including a missing file or
    /// denied access, returns true, so true does not only mean that another process holds the file.
    /// </summary>
    public bool CheckIfFileIsBeingUsed(string fileName)
    {
        bool ckreturn = false;
        //Adding error handling to avoid pop up in case the given file is already in use on same share.
        try
        {
            using (File.Open(fileName, FileMode.Open, FileAccess.Read, FileShare.None))
            {
            }
        }
        catch (Exception)
        {
            ckreturn = true;
        }
        return ckreturn;
    }
}
