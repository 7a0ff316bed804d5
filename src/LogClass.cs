using System;
using System.Globalization;

namespace QUALERIO.Function
{
    /// <summary>
    /// Writes exceptions to the day's log file that TraceLog opens in SettingsClass.LogDirectory.
    /// </summary>
    public static class LogClass
    {
        /// <summary>
        /// Writes the time and the exception, then flushes so the line is on disk at once.
        /// </summary>
        public static void LogException(Exception ex)
        {
            TraceLog._textWriter.WriteLine(string.Format(CultureInfo.CurrentCulture, "{0}: {1}", DateTime.Now, ex));
            TraceLog._textWriter.Flush();
        }
    }
}
