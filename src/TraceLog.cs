/*
 * Once, when the class is first used, adds a listener that sends all Trace output to a file named
 * after the current date in the configured log directory.
 */
#region

using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;

#endregion

namespace QUALERIO.Function
{
    internal static class TraceLog
    {
        #region Variables

        /// <summary>
        /// The date is fixed when the type initializes, so a long-running process keeps writing to
        /// its first day's file.
        /// </summary>
        internal static TextWriterTraceListener _textWriter = InitTextWriter();

        #endregion

        #region Private Procedures

        private static TextWriterTraceListener InitTextWriter()
        {
            string path = SettingsClass.LogDirectory;

            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

            // The file name is only the date, with no extension.
            string fileName = DateTime.Today.ToString("yyyy-MM-dd", CultureInfo.CurrentCulture);
            string filePath = Path.Combine(path, fileName);
            _textWriter = new TextWriterTraceListener(filePath);
            // The listener is registered in the process-wide Trace.Listeners collection.
            Trace.Listeners.Add(_textWriter);
            return _textWriter;
        }

        #endregion
    }
}
