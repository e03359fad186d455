using System;
using System.IO;
using System.Web;

namespace FT.GenericBL
{
    // Appends errors to Logs/ErrorLog_yyyyMMdd.txt under App_Data (the temp folder outside a site).
    public static class ErrorLog
    {
        public static void WriteLog(string pageName, string methodName, bool stackTraceStatus, Exception ex)
        {
            try
            {
                string root = HttpRuntime.AppDomainAppPath != null ? Path.Combine(HttpRuntime.AppDomainAppPath, "App_Data") : Path.GetTempPath();
                string folder = Path.Combine(root, "Logs");
                Directory.CreateDirectory(folder);
                string text = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + pageName + " " + methodName + ": " + ex.Message
                    + (stackTraceStatus ? Environment.NewLine + ex.StackTrace : "") + Environment.NewLine;
                File.AppendAllText(Path.Combine(folder, "ErrorLog_" + DateTime.Now.ToString("yyyyMMdd") + ".txt"), text);
            }
            catch (IOException)
            {
                // A log that cannot be written must not break the page that reports the error.
            }
        }
    }
}
