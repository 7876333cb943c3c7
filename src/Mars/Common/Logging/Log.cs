/*
 * Maps each log level onto System.Diagnostics.Trace, so where messages end up depends on the
 * process's trace listeners. The Format variants leave the formatting to Trace.
 */
using System.Diagnostics;

namespace Mars.Common.Logging
{
    /// <summary>
    /// The program's log, written through System.Diagnostics.Trace.
    /// </summary>
    public static class Log
    {
        public static void Debug(string message)
        {
            // Trace has no debug level, so this writes a plain line under the category DEBUG.
            Trace.WriteLine(message, "DEBUG");
        }

        public static void Info(string message)
        {
            Trace.TraceInformation(message);
        }

        public static void InfoFormat(string format, params object[] args)
        {
            Trace.TraceInformation(format, args);
        }

        public static void Warn(string message)
        {
            Trace.TraceWarning(message);
        }

        public static void WarnFormat(string format, params object[] args)
        {
            Trace.TraceWarning(format, args);
        }

        public static void Error(string message)
        {
            Trace.TraceError(message);
        }

        public static void ErrorFormat(string format, params object[] args)
        {
            Trace.TraceError(format, args);
        }
    }
}
