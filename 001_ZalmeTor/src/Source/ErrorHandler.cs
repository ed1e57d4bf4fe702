/*
 * Writes exception details and messages to a log file and can also show them through NotifyCenter.
 * Each entry is appended to LogFileName as UTF-16 text, under a timestamp header line. When a
 * debugger is attached, the exception's full ToString text is logged, including its stack trace;
 * otherwise only its message is logged. Log writes only while a debugger is attached, and
 * LogCustom writes the raw text with no header.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;

namespace ZalmeTor.Source
{
    public static class ErrorHandler
    {
        /// <summary>
        /// A relative name, so the file is created in the process's current working directory.
        /// </summary>
        public static string LogFileName = "Log.txt";

        public static void Handle(this Exception Error, bool ShowMessage = true)
        {
            // The exception message is passed to NotifyCenter as a lookup key, so it is shown as
            // is unless the language dictionary maps it.
            if (ShowMessage)
                NotifyCenter.Show(Error.Message);

            if (Debugger.IsAttached)
                File.AppendAllText(LogFileName, "-------------------------------  " + DateTime.Now.ToString("yyyy-MM-dd   HH:mm:ss") + "  -------------------------------\r\nResult : " + Error.HResult + "\r\n\r\n" + Error.ToString() + "\r\n\r\n", Encoding.Unicode);
            else
                File.AppendAllText(LogFileName, "-------------------------------  " + DateTime.Now.ToString("yyyy-MM-dd   HH:mm:ss") + "  -------------------------------\r\nResult : " + Error.HResult + "\r\n\r\n" + Error.Message + "\r\n\r\n", Encoding.Unicode);
        }

        /// <summary>
        /// The dialog shows the given message, but the log still records the exception itself.
        /// </summary>
        public static void HandleCustomMessage(this Exception Error, string Message = "")
        {
            NotifyCenter.Show(Message);
            if (Debugger.IsAttached)
                File.AppendAllText(LogFileName, "-------------------------------  " + DateTime.Now.ToString("yyyy-MM-dd   HH:mm:ss") + "  -------------------------------\r\nResult : " + Error.HResult + "\r\n\r\n" + Error.ToString() + "\r\n\r\n", Encoding.Unicode);
            else
                File.AppendAllText(LogFileName, "-------------------------------  " + DateTime.Now.ToString("yyyy-MM-dd   HH:mm:ss") + "  -------------------------------\r\nResult : " + Error.HResult + "\r\n\r\n" + Error.Message + "\r\n\r\n", Encoding.Unicode);
        }
        public static void HandleCustomLog(this Exception Error, string Message = "")
        {

            // Without a debugger, the exception is left out and only the caller's message is
            // logged after the "Result :" label.
            if (Debugger.IsAttached)
                File.AppendAllText(LogFileName, "-------------------------------  " + DateTime.Now.ToString("yyyy-MM-dd   HH:mm:ss") + "  -------------------------------\r\nResult : " + Error.HResult + "\r\n\r\n" + Error.ToString() + "\r\n\r\n", Encoding.Unicode);
            else
                File.AppendAllText(LogFileName, "-------------------------------  " + DateTime.Now.ToString("yyyy-MM-dd   HH:mm:ss") + "  -------------------------------\r\nResult : " + Message + "\r\n\r\n", Encoding.Unicode);
        }

        public static void Log(string Message)
        {
            if (Debugger.IsAttached)
                File.AppendAllText(LogFileName, "-------------------------------  " + DateTime.Now.ToString("yyyy-MM-dd   HH:mm:ss") + "  -------------------------------\r\n\r\n" + Message + "\r\n\r\n", Encoding.Unicode);
        }
        /// <summary>
        /// Unlike the other writers, this one ignores the debugger state and writes no timestamp
        /// header.
        /// </summary>
        public static void LogCustom(string Message)
        {
            File.AppendAllText(LogFileName, Message + "\r\n\r\n", Encoding.Unicode);
        }
    }
}
