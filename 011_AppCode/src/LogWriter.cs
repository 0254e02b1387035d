/*
 * Wraps one writer that creates or overwrites the given file. Callers write lines, then call
 * CloseWriter to release the file.
 */
using System.IO;

public class LogWriter
{
    private StreamWriter _writer;

    public LogWriter(string logFile)
    {
        _writer = File.CreateText(logFile);
    }

    public void WriteLine(string logLine)
    {
        _writer.WriteLine(logLine);
    }

    public void CloseWriter()
    {
        _writer.Close();
    }
}
