/*
 * Static helpers for the wiping code: a cached administrator check, registry and process lookups,
 * reading a text file beside the executable, and walks of the file system. The walks collect sizes
 * or build lists of Function.Xml.XmlFileSystemObject entries, using GetFilesOfFolder and
 * GetFoldersOfFolder so that an unreadable folder is logged and skipped rather than ending the
 * walk. GetReadableFileSize and ConvertToBytes turn byte counts into unit strings and back, using
 * the same resource multipliers and Strings abbreviations. GetFormatedTimeString builds a duration
 * text from the AddHours, AddMinutes and AddSeconds pieces. The only state shared between calls is
 * the cached administrator flag.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Security.Principal;
using System.Windows.Forms;
using Microsoft.Win32;

namespace QUALERIO.Function.Helper
{
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling",
        Justification = "Class has not to many dependencies.")]
    public static class Helper
    {
        #region IsAdmin

        /// <summary>
        /// Null until IsAnAdministrator is first read, then holds the answer for the rest of the
        /// process.
        /// </summary>
        private static bool? _isAdministrator;

        /// <summary>
        /// This pures function will check, if the current user has admin rights.
        /// </summary>
        public static bool IsAnAdministrator
        {
            get
            {
                // The role check runs once; every later read returns the cached value.
                if (_isAdministrator == null)
                {
                    WindowsIdentity user = WindowsIdentity.GetCurrent();
                    WindowsPrincipal principal = new WindowsPrincipal(user);
                    _isAdministrator = principal.IsInRole(WindowsBuiltInRole.Administrator);
                }

                return _isAdministrator.Value;
            }
        }

        #endregion

        /// <summary>
        /// Will verify the existense of the given registry key.
        /// </summary>
        /// <param name="keyName">The key to check</param>
        /// <returns>True if existing, false else...</returns>
        
        public static bool CheckIfRegKeyExists(string keyName)
        {
            // Null or empty names count as not existing, so no registry call is made.
            if (string.IsNullOrEmpty(keyName))
            {
                return false;
            }

            if (keyName.Contains("HKEY_LOCAL_MACHINE"))
            {
                // The hive name plus the following backslash is stripped, e.g.
                // "HKEY_LOCAL_MACHINE\SOFTWARE\X" becomes "SOFTWARE\X". This assumes the key
                // starts with the hive name, because Contains only checks presence.
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(keyName.Remove(0, "HKEY_LOCAL_MACHINE".Length + 1)))
                {
                    return key != null;
                }
            }

            // Same stripping as for the local machine hive. Contains is case sensitive, so a lower
            // case hive name matches neither branch.
            if (keyName.Contains("HKEY_CURRENT_USER"))
            {
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(keyName.Remove(0, "HKEY_CURRENT_USER".Length + 1)))
                {
                    return key != null;
                }
            }
            
            // Keys under any other hive, or with no hive prefix, report false without being
            // checked.
            return false;
        }

        /// <summary>
        /// Returns true as soon as one of the given process names has a running process. Names go
        /// to Process.GetProcessesByName and are matched without an extension.
        /// </summary>
        public static bool ProcessesFound(List<string> processNames)
        {
            if (processNames == null || processNames.Count == 0)
            {
                return false;
            }

            // An exception while enumerating ends the search with false, even if a later name in
            // the list would have matched.
            try
            {
                // ReSharper disable once LoopCanBeConvertedToQuery
                foreach (string name in processNames)
                {
                    // Null or empty entries are skipped rather than passed to the process lookup.
                    if (string.IsNullOrEmpty(name))
                    {
                        continue;
                    }

                    Process[] processes = Process.GetProcessesByName(name);
                    if (processes.Length > 0)
                    {
                        return true;
                    }
                }
            }
                // ReSharper disable once EmptyGeneralCatchClause
            catch (Exception)
            {
            }

            return false;
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification = "Everything unexpected has to be catched.")]
        public static string GetApplicationFile(string path)
        {
            // Reads the whole text of a file given relative to the application's startup folder. A
            // missing or unreadable file gives the empty string, which looks the same as an empty
            // file.
            string result;
            try
            {
                string fileName = string.Format(CultureInfo.InvariantCulture, "{0}\\{1}",
                                                Application.StartupPath,
                                                path);
                using (StreamReader sr = new StreamReader(fileName))
                {
                    result = sr.ReadToEnd();
                }
            }
            catch (Exception)
            {
                return string.Empty;
            }

            return result;
        }

        /// <summary>
        /// Sums the byte lengths of the files in path and, through recursion, in all its
        /// subfolders. When the flag is true the method returns 0 at once without reading the path;
        /// the recursive calls pass the same flag, so below the first call it is always false.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Could not be reduced.")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification = "Everything unexpected has to be catched.")]
        public static long GetDirectorySize(string path, bool doNotResolveReparsePointTarget)
        {
            // Ignore links ...
            if (doNotResolveReparsePointTarget)
            {
                return 0;
            }

            long returnWert;
            try
            {
                // File sizes inside
                string[] filenames = Directory.GetFiles(path, "*.*", SearchOption.TopDirectoryOnly);

                long dirSize = 0;
                foreach (string filename in filenames)
                {
                    FileInfo fi = new FileInfo(filename);
                    dirSize += fi.Length;
                }
                // Directory sizes on one level
                DirectoryInfo parentDir = new DirectoryInfo(path);
                // Files directly inside a reparse point folder were already counted above; only
                // its subfolders are left out here.
                if ((parentDir.Attributes & FileAttributes.ReparsePoint) != FileAttributes.ReparsePoint)
                {
                    DirectoryInfo[] dirs = parentDir.GetDirectories("*.*", SearchOption.TopDirectoryOnly);
                    foreach (DirectoryInfo di in dirs)
                    {
                        // Each recursive call catches its own exceptions, so a failing subfolder
                        // adds 0 while its siblings are still counted.
                        dirSize += GetDirectorySize(di.FullName, doNotResolveReparsePointTarget);
                    }
                }

                returnWert = dirSize;
            }
            catch (Exception ex)
            {
                LogClass.LogException(ex);
                returnWert = 0;
            }

            return returnWert;
        }

        /// <summary>
        /// Turns a Unicode code point into a root path, for example 67 becomes "C:\". Zero gives
        /// the empty string, and a value that is not a valid code point is logged and also gives
        /// the empty string.
        /// </summary>
        public static string GetDriveLetterFromCharCode(int code)
        {
            if (code == 0)
            {
                return String.Empty;
            }
            try
            {
                return String.Format("{0}:\\", Char.ConvertFromUtf32(code));
            }
            catch (ArgumentOutOfRangeException exception)
            {
                LogClass.LogException(exception);
                return String.Empty;
            }
        }

        /// <summary>
        /// Lists every file below folderName, children before their parent: the files of each
        /// subfolder and that subfolder come first, then the folder's own files, then the folder
        /// itself when includeFolder is true.
        /// </summary>
        public static List<Function.Xml.XmlFileSystemObject> GetFilesOfFoldersRecursive(string folderName,
                                                                                        bool includeFolder,
                                                                                        bool resolveReparsePoints)
        {
            List<Function.Xml.XmlFileSystemObject> returnList =
                new List<Function.Xml.XmlFileSystemObject>();

            DirectoryInfo parentDir = new DirectoryInfo(folderName);
            // The starting folder is walked when it is not a reparse point, or when
            // resolveReparsePoints asks to walk it anyway.
            if ((parentDir.Attributes & FileAttributes.ReparsePoint) != FileAttributes.ReparsePoint ||
                resolveReparsePoints)
            {
                foreach (var dir in GetFoldersOfFolder(parentDir))
                {
                    // Subfolders that are reparse points are skipped completely and do not appear
                    // in the list. Recursive calls always include the subfolder entry and never
                    // follow reparse points.
                    if ((dir.Attributes & FileAttributes.ReparsePoint) != FileAttributes.ReparsePoint)
                        returnList.AddRange(GetFilesOfFoldersRecursive(dir.FullName, true, false));
                }

                var filenames = GetFilesOfFolder(folderName);
                foreach (string filename in filenames)
                {
                    returnList.Add(new Function.Xml.XmlFileSystemObject(filename,
                                                                        Function.Xml.XmlFileSystemObjectType.File,
                                                                        Helper.GetFileSize(filename)));
                }
            }

            // The folder entry is added even if its contents were not walked, and it records
            // whether the folder is a reparse point.
            if (includeFolder)
            {
                returnList.Add(new Function.Xml.XmlFileSystemObject(folderName,
                                                              Function.Xml.XmlFileSystemObjectType.Folder){IsReparsePoint = (parentDir.Attributes & FileAttributes.ReparsePoint) == FileAttributes.ReparsePoint});
            }

            return returnList;
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification = "Everything unexpected has to be catched.")]
        public static long GetFileSize(string fileName)
        {
            try
            {
                FileInfo f = new FileInfo(fileName);
                return f.Length;
            }
            catch (Exception)
            {
                //This could actually fail because the file does not exist.
                //No harm, just return a size of zero.
            }
            return 0;
        }

        /// <summary>
        /// Lists every folder below parentFolderName at all depths, each with its total size. A
        /// folder's size already includes its subfolders, so the sizes of nested entries overlap.
        /// Errors from GetDirectories are not caught here.
        /// </summary>
        public static List<Function.Xml.XmlFileSystemObject> GetFoldersOfFoldersRecursive(string parentFolderName)
        {
            List<Function.Xml.XmlFileSystemObject> returnList = new List<Function.Xml.XmlFileSystemObject>();

            DirectoryInfo parentDir = new DirectoryInfo(parentFolderName);

            // Get all folders with recursion
            foreach (DirectoryInfo d in parentDir.GetDirectories("*.*", SearchOption.AllDirectories))
            {
                // Passing false means each folder is actually measured instead of reported as 0.
                Function.Xml.XmlFileSystemObject item = new Function.Xml.XmlFileSystemObject(d.FullName, Function.Xml.XmlFileSystemObjectType.Folder)
                {
                    Size = GetDirectorySize(d.FullName, false)
                };
                returnList.Add(item);
            }

            return returnList;
        }

        /// <summary>
        /// Clears the header and footer that Internet Explorer prints
        /// on HTML output, by emptying the values in its page setup registry key.
        /// </summary>
        public static void SetupHeaderForIePrinting()
        {
            try
            {
                // Opened with write access, because the header and footer values are overwritten.
                RegistryKey writeHeadlines = Registry.CurrentUser.OpenSubKey("Software\\Microsoft\\Internet Explorer\\PageSetup", true);

                if (writeHeadlines == null)
                {
                    // When the user key is missing, the key is looked up again under the user hive
                    // and then under the local machine hive. Any failure, including no key being
                    // found, is caught below and nothing is changed.
                    writeHeadlines = Registry.CurrentUser.OpenSubKey("Software\\Microsoft\\Internet Explorer\\PageSetup", true) ??
                                     Registry.LocalMachine.OpenSubKey("Software\\Microsoft\\Internet Explorer\\PageSetup", true);
                }

                // ReSharper disable once PossibleNullReferenceException
                writeHeadlines.SetValue("header", string.Empty);
                writeHeadlines.SetValue("footer", string.Empty);
                writeHeadlines.Close();
            }
            // ReSharper disable once EmptyGeneralCatchClause
            catch (Exception)
            {
            }
        }

        #region Private Methods

        /// <summary>
        /// Lists the files directly in the folder. Any error is logged and an empty array is
        /// returned, so the caller simply finds no files.
        /// </summary>
        private static string[] GetFilesOfFolder(string folderPath)
        {
            try
            {
                return Directory.GetFiles(folderPath);
            }
            catch (Exception ex)
            {
                LogClass.LogException(ex);
                return new string[0];
            }
        }

        /// <summary>
        /// Lists the direct subfolders. Any error is logged and an empty array is returned, so the
        /// recursive walk goes on with the other folders.
        /// </summary>
        private static DirectoryInfo[] GetFoldersOfFolder(DirectoryInfo parentDir)
        {
            try
            {
                return parentDir.GetDirectories();
            }
            catch (Exception ex)
            {
                LogClass.LogException(ex);
                return new DirectoryInfo[0];
            }
        }

        /// <summary>
        /// This function formats the specified size in a human readable form.
        /// </summary>
        /// <param name="byteCount">Size in bytes</param>
        /// <returns>Human readable size as string with bytes/KB/MB/GB/TB</returns>
        public static string GetReadableFileSize(long byteCount)
        {
            // Default: 0 Bytes
            string result = string.Format("0 {0}", Strings.BytesAbbreviation);

            // Units are tested from largest to smallest, so the first threshold reached picks the
            // unit. Zero and negative counts keep the default text.
            if (byteCount >= (Convert.ToInt64(QUALERIO.Function.Properties.Resources.TeraByteToBytesMultiplicator)))
            {
                // The "##.##" format shows at most two decimals and drops trailing zeros, so a
                // quotient of 1.5 prints as "1.5" and a quotient of 2 prints as "2".
                result = String.Format("{0:##.##} {1}",
                                       (float)byteCount / Convert.ToInt64(QUALERIO.Function.Properties.Resources.TeraByteToBytesMultiplicator),
                                       Strings.TerabytesAbbreviation);
            }
            else if (byteCount >= (Convert.ToInt64(QUALERIO.Function.Properties.Resources.GigaByteToBytesMultiplicator)))
            {
                result = String.Format("{0:##.##} {1}",
                                       (float)byteCount / Convert.ToInt64(QUALERIO.Function.Properties.Resources.GigaByteToBytesMultiplicator),
                                       Strings.GigabytesAbbreviation);
            }
            else if (byteCount >= (Convert.ToInt64(QUALERIO.Function.Properties.Resources.MegaByteToBytesMultiplicator)))
            {
                result = String.Format("{0:##.##} {1}",
                                       (float)byteCount / Convert.ToInt64(QUALERIO.Function.Properties.Resources.MegaByteToBytesMultiplicator),
                                       Strings.MegabytesAbbreviation);
            }
            else if (byteCount >= (Convert.ToInt64(QUALERIO.Function.Properties.Resources.KiloByteToBytesMultiplicator)))
            {
                result = String.Format("{0:##.##} {1}",
                                       (float)byteCount / Convert.ToInt64(QUALERIO.Function.Properties.Resources.KiloByteToBytesMultiplicator),
                                       Strings.KilobytesAbbreviation);
            }
            else if ((byteCount > 0) && (byteCount < (Convert.ToInt64(QUALERIO.Function.Properties.Resources.KiloByteToBytesMultiplicator))))
            {
                // Counts below one kilobyte are printed as whole bytes without a decimal part.
                result = String.Format("{0} {1}",
                                       byteCount,
                                       Strings.BytesAbbreviation);
            }

            return result;
        }

        /// <summary>
        /// Parses a text such as GetReadableFileSize produces back into a byte count. sizeString
        /// must not be null, and the number is parsed with the current culture, so the decimal
        /// separator must match it. A text that contains no known unit abbreviation gives 0.
        /// </summary>
        public static long ConvertToBytes(string sizeString)
        {
            double returnValue = 0;

            // Units are checked from largest to smallest, and only the first abbreviation found in
            // the text is used.
            if (sizeString.Contains(Strings.TerabytesAbbreviation))
            {
                // The text is cut at the first character that occurs anywhere in the abbreviation,
                // and the number before it is then parsed.
                sizeString = sizeString.Remove(sizeString.IndexOfAny(Strings.TerabytesAbbreviation.ToCharArray()));
                sizeString = sizeString.Trim();
                returnValue = Convert.ToDouble(sizeString);
                returnValue *= (Convert.ToInt64(QUALERIO.Function.Properties.Resources.TeraByteToBytesMultiplicator));
            }
            else if (sizeString.Contains(Strings.GigabytesAbbreviation))
            {
                sizeString = sizeString.Remove(sizeString.IndexOfAny(Strings.GigabytesAbbreviation.ToCharArray()));
                sizeString = sizeString.Trim();
                returnValue = Convert.ToDouble(sizeString);
                returnValue *= (Convert.ToInt64(QUALERIO.Function.Properties.Resources.GigaByteToBytesMultiplicator));
            }
            else if (sizeString.Contains(Strings.MegabytesAbbreviation))
            {
                sizeString = sizeString.Remove(sizeString.IndexOfAny(Strings.MegabytesAbbreviation.ToCharArray()));
                sizeString = sizeString.Trim();
                returnValue = Convert.ToDouble(sizeString);
                returnValue *= (Convert.ToInt64(QUALERIO.Function.Properties.Resources.MegaByteToBytesMultiplicator));
            }
            else if (sizeString.Contains(Strings.KilobytesAbbreviation))
            {
                sizeString = sizeString.Remove(sizeString.IndexOfAny(Strings.KilobytesAbbreviation.ToCharArray()));
                sizeString = sizeString.Trim();
                returnValue = Convert.ToDouble(sizeString);
                returnValue *= (Convert.ToInt64(QUALERIO.Function.Properties.Resources.KiloByteToBytesMultiplicator));
            }
            else if (sizeString.Contains(Strings.BytesAbbreviation))
            {
                sizeString = sizeString.Remove(sizeString.IndexOfAny(Strings.BytesAbbreviation.ToCharArray()));
                sizeString = sizeString.Trim();
                returnValue = Convert.ToDouble(sizeString);
            }

            // The double is rounded to the nearest whole number of bytes.
            return Convert.ToInt64(returnValue);
        }

        /// <summary>
        /// Converts a timespan to a string.
        /// </summary>
        /// <param name="time">The timespan which will be shown as string.</param>
        public static string GetFormatedTimeString(TimeSpan time)
        {
            string retVal = string.Empty;

            // A negative span has no meaningful remaining time, so the "calculating" text is shown
            // instead.
            if (time.Ticks < 0)
            {
                return Strings.CalculatingRemainingTime;
            }

            // Spans above the configured number of hours show only the total hours, for example 1
            // day and 3 hours gives 27.
            if (time > new TimeSpan(Convert.ToInt32(QUALERIO.Function.Properties.Resources.CutMinutesAndSecondsIfMoreHoursAs), 0, 0))
            {
                //// if longer than the configured hours use only string 'more than x h'
                return String.Format(Strings.MoreAsHours, time.Days * 24 + time.Hours);
            }

            // From one hour up to the configured limit, hours and minutes are shown and seconds
            // are dropped.
            if (time >= new TimeSpan(1, 0, 0))
            {
                //// if at least an hour (and not longer than the configured hours) showing h m
                retVal += AddHours(time);
                retVal += AddMinutes(time);
                return retVal.Trim();
            }

            // At or above the configured number of minutes only the minutes are shown. The Minutes
            // > 0 test keeps out spans whose minute component is 0.
            if (time >= new TimeSpan(0, Convert.ToInt32(QUALERIO.Function.Properties.Resources.CutSecondsIfMoreMinutesAs), 0)
                && (time.Minutes > 0))
            {
                //// if longer than the configured minutes showing m
                retVal = AddMinutes(time);
                return retVal.Trim();
            }

            // From one minute up to the configured minutes limit, minutes and seconds are shown,
            // for example 2 minutes 5 seconds.
            if (time >= new TimeSpan(0, 1, 0)
                && (time.Minutes > 0))
            {
                //// if longer as minute showing m s
                retVal += AddMinutes(time);
                retVal += AddSeconds(time);
                return retVal.Trim();
            }

            // Spans under one minute show only seconds. Under one second the result is the empty
            // string.
            if (time.Seconds > 0)
            {
                //// if shorter as a minut showing only seconds
                retVal = AddSeconds(time);
            }

            return retVal.Trim();
        }
        #endregion

        #region Addhelpers

        /// <summary>
        /// Uses the Hours component only, which runs from 0 to 23. One hour has its own text; 0
        /// gives the empty string.
        /// </summary>
        private static string AddHours(TimeSpan ts)
        {
            string retVal = string.Empty;
            if (ts.Hours > 0)
            {
                retVal = ts.Hours > 1 ? string.Format(Strings.MoreHoursTimeFormat, ts.Hours) : Strings.OneHourTimeFormat;
            }
            return retVal;
        }

        private static string AddMinutes(TimeSpan ts)
        {
            string retVal = string.Empty;

            if (ts.Minutes > 0)
            {
                retVal = ts.Minutes > 1 ? string.Format(Strings.MoreMinutesTimeFormat, ts.Minutes) : Strings.OneMinuteTimeFormat;
            }

            return retVal;
        }

        private static string AddSeconds(TimeSpan ts)
        {
            string retVal = string.Empty;

            if (ts.Seconds > 0)
            {
                retVal = ts.Seconds > 1 ? String.Format(Strings.MoreSecondsTimeFormat, ts.Seconds) : Strings.OneSecondTimeFormat;
            }
            return retVal;
        }
        #endregion

        /// <summary>
        /// Returns true only when the SYSTEM key under the local machine hive holds a string value
        /// AmIBlueCon equal to "Yes".
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "False positive.")]
        public static bool AmIBlueCon()
        {
            RegistryKey reg = Registry.LocalMachine.OpenSubKey("SYSTEM");
            if (reg == null)
            {
                return false;
            }

            using (reg)
            {
                // A missing value or a value that is not a string becomes null through the as
                // cast. The comparison is exact and case sensitive, so only "Yes" gives true.
                return reg.GetValue("AmIBlueCon") as string == "Yes";
            }
        }
    }
}
