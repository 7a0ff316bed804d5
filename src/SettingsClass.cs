/*
 * Reads and writes the application's persistent settings as string values in the Windows registry,
 * and exposes each one as a typed static property. Most getters follow one pattern. They return a
 * cached field if it is loaded. Otherwise they read the value, substitute a default when it is
 * absent, parse it and cache the result. Setters update the cache and write the string form.
 * Per-user settings live under a versioned HKEY_CURRENT_USER key, a few machine-wide ones under
 * HKEY_LOCAL_MACHINE, and policy values under a Policies key that this class only reads. The
 * properties reach the registry only through the ReadFromRegistry and WriteToRegistry helpers,
 * which log and swallow the registry exceptions they catch.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Security;
using QUALERIO.Function.Helper;
using QUALERIO.Function.Properties;
using Microsoft.Win32;

namespace QUALERIO.Function
{
    /// <summary>
    /// Represents the settings. Allows a controled access for the persistent Registry settings.
    /// </summary>
    public static class SettingsClass
    {
        #region Private fields
        /// <summary>
        /// Nullable caches, where null means the value has not been loaded yet. Getters fill them
        /// only after reading a non-empty registry value. An absent value is therefore read again
        /// on every get until a setter stores one.
        /// </summary>
        private static bool? _anonymizeReports;
        private static bool? _eraseClusterTips;
        private static bool? _eraseFreeSpace;
        private static bool? _eraseMftRecords;
        /// <summary>
        /// String caches treat both null and empty as "not loaded". A cached empty string is never
        /// served from the cache and is read from the registry again each time.
        /// </summary>
        private static string? _language;
        private static string _affiliateId;
        private static string _logDirectory;
        private static DateTime? _lastExecutionTime;
        private static int? _maxActionPossibleOneTime;
        private static bool? _logGui;
        private static bool? _startLiveUpdateOnStart;
        private static bool? _enableDeleteLists;
        private static bool? _policyAllowDriveErase;
        private static bool? _policyAllowFreespaceWiping;
        private static bool? _policyAllowTotalErase;
        private static bool? _policyAllowVolumeErase;
        private static string _cbLockVolume;
        /// <summary>
        /// Both enum caches stay null while no value has been parsed. When the policy value is
        /// absent or unparsable, _policyStdMethod is read again on each access.
        /// </summary>
        private static NativeMethods.ESafeEraseMethode? _policyStdMethod;
        private static NativeMethods.ESafeEraseMethode? _stdMethod;
        private static string _reportsFolder;
        private static bool? _doNotShowSSDWarningAgain;
        private static DateTime? _lastAnalysisDateTime;
        private static string _lastAnalysisResultString;
        private static string _lastAnalysisAdditionalErrorMessage;



        #endregion

        /// <summary>
        /// Stores the last execution time as local time.
        /// </summary>
        public static DateTime LastExecutionTime
        {
            get
            {
                if (_lastExecutionTime.HasValue)
                {
                    return _lastExecutionTime.Value;
                }
                // Once a stored value parses, the time is cached for the rest of the process, so
                // later registry edits are not seen. An absent value returns DateTime.MinValue
                // without caching.
                string lastExecutionTimeString = ReadFromRegistry(Resources.LastExecutionTimeRegKeyName, false);
                if (string.IsNullOrEmpty(lastExecutionTimeString))
                {
                    return DateTime.MinValue;
                }
                // TryParse uses the current culture, which matches the setter's format. Text that
                // cannot be parsed leaves the out value at DateTime.MinValue, and that value is
                // then cached.
                DateTime.TryParse(lastExecutionTimeString, out var lastExecutionTime);
                _lastExecutionTime = lastExecutionTime;
                return lastExecutionTime;
            }
            set
            {
                _lastExecutionTime = value;
                // The stored text depends on the current culture, so the getter can only parse it
                // back reliably under a culture with the same date format.
                WriteToRegistry(Resources.LastExecutionTimeRegKeyName, value.ToString(CultureInfo.CurrentCulture));
            }
        }

        /// <summary> Maximum number of possible exclusive executions of external dependencies of eraser actions.
        /// If lesser than 0 any time the user starts an eraser action, dependencies must be checked during execution, which takes some time.
        /// If greater than zero the user can start eraser actions directly, instead.
        /// </summary>
        public static int MaxActionPossibleOneTime
        {
            get
            {
                if (_maxActionPossibleOneTime.HasValue)
                {
                    return _maxActionPossibleOneTime.Value;
                }
                string maxActionPossibleOneTimeRegKeyString = ReadFromRegistry(Resources.MaxActionPossibleOneTimeRegKey, false);
                if (string.IsNullOrEmpty(maxActionPossibleOneTimeRegKeyString))
                {
                    // -1 is the default for an absent value and is not cached, so the registry is
                    // read again on the next get.
                    return -1;
                }
                // Text that fails to parse becomes 0, and 0 is cached.
                int.TryParse(maxActionPossibleOneTimeRegKeyString, out var maxActionPossibleOneTimeRegKeyResult);
                // Values above 16 are clamped, so a stored "20" yields and caches 16. Negative
                // values such as "-3" pass through unchanged.
                if (maxActionPossibleOneTimeRegKeyResult > 16)
                {
                    _maxActionPossibleOneTime = 16;
                    return 16;
                }
                _maxActionPossibleOneTime = maxActionPossibleOneTimeRegKeyResult;
                return maxActionPossibleOneTimeRegKeyResult;
            }
        }

        /// <summary>
        /// The default reports location is a "Reports" subfolder of the documents folder path from
        /// Constants. It is recomputed on each access.
        /// </summary>
        private static string DefaultReportFolderPath => Path.Combine(Constants.PathToSafeErasesMyDocumentsFolder, "Reports");

        /// <summary> Path the folder to hold the Reports.
        /// </summary>
        public static string ReportsFolder
        {
            get
            {
                if (!string.IsNullOrEmpty(_reportsFolder))
                {
                    return _reportsFolder;
                }
                string reportFolder = ReadFromRegistry(Resources.ReportsFolderPath, false);
                // When no path is stored, the default is used and cached but not written back to
                // the registry.
                if (string.IsNullOrEmpty(reportFolder))
                {
                    reportFolder = DefaultReportFolderPath;
                }
                _reportsFolder = reportFolder;
                return _reportsFolder;
            }
            set
            {
                _reportsFolder = value;
                // A null value makes Registry.SetValue throw ArgumentNullException.
                // WriteToRegistry catches and logs it as an ArgumentException, but the cache has
                // already been set to null.
                WriteToRegistry(Resources.ReportsFolderPath, value);
            }
        }

        /// <summary> Configures the behavior when a volume is locked for eraser cb actions.
        /// </summary>
        public static string CbLockVolume
        {
            get
            {
                if (!string.IsNullOrEmpty(_cbLockVolume))
                {
                    return _cbLockVolume;
                }

                string cbLockVolume = ReadFromRegistry(Resources.CbLockVolume, false);
                // An absent value falls back to the localized Strings.AlwaysAsk text, which is
                // cached but not persisted.
                if (string.IsNullOrEmpty(cbLockVolume))
                {
                    cbLockVolume = Strings.AlwaysAsk;
                }
                _cbLockVolume = cbLockVolume;
                return _cbLockVolume;
            }
            set
            {
                _cbLockVolume = value;
                WriteToRegistry(Resources.CbLockVolume, value);
            }
        }
        /// <summary> Whether to show a user location and name on the reports
        /// </summary>
        public static bool ShowLocationAndSignatureOnReports
        {
            get
            {
                // This value is not cached, so every get reads the registry. When the value is
                // absent, "false" is written back, so the default is persisted on the first read.
                string show_location_and_signature_on_reports_string = ReadFromRegistry(Resources.ShowLocationAndSignatureOnReportsKey, false);
                if (string.IsNullOrEmpty(show_location_and_signature_on_reports_string))
                {
                    show_location_and_signature_on_reports_string = "false";
                    WriteToRegistry(Resources.ShowLocationAndSignatureOnReportsKey, show_location_and_signature_on_reports_string);
                }

                // bool.TryParse ignores case, so the setter's "True"/"False" parse back correctly.
                // Any other text yields false.
                bool.TryParse(show_location_and_signature_on_reports_string,
                    out var show_location_and_signature_on_reports);

                return show_location_and_signature_on_reports;
            }
            set
            {
                WriteToRegistry(Resources.ShowLocationAndSignatureOnReportsKey, value.ToString());
            }
        }
        /// <summary> Whether to include the undeletable internet file location trash containers in the analyse dialog
        /// </summary>
        public static bool AnalyseForUndeletedInternetFiles
        {
            get
            {
                // Same uncached read-and-persist-default pattern as
                // ShowLocationAndSignatureOnReports, with "true" as the default.
                string unerased_files_string = ReadFromRegistry(Resources.AnalyseForUndeletedInternetFilesRegKey, false);
                if (string.IsNullOrEmpty(unerased_files_string))
                {
                    unerased_files_string = "true";
                    WriteToRegistry(Resources.AnalyseForUndeletedInternetFilesRegKey, unerased_files_string);
                }

                bool.TryParse(unerased_files_string, out var unerased_files);

                return unerased_files;
            }
            set
            {
                WriteToRegistry(Resources.AnalyseForUndeletedInternetFilesRegKey, value.ToString());
            }
        }
        /// <summary> Whether to include the undeletable Windows file location trash containers in the analyse dialog
        /// </summary>
        public static bool AnalyseForUndeletedWindowsAndAppFiles
        {
            get
            {
                // Same uncached pattern as above, with "true" written back when the value is
                // absent.
                string unerased_files_string = ReadFromRegistry(Resources.AnalyseForUndeletedWindowsFilesRegKey, false);
                if (string.IsNullOrEmpty(unerased_files_string))
                {
                    unerased_files_string = "true";
                    WriteToRegistry(Resources.AnalyseForUndeletedWindowsFilesRegKey, unerased_files_string);
                }

                bool.TryParse(unerased_files_string, out var unerased_files);

                return unerased_files;
            }
            set
            {
                WriteToRegistry(Resources.AnalyseForUndeletedWindowsFilesRegKey, value.ToString());
            }
        }

        /// <summary> Whether to analyse folder with files that may contain passwords or online forms
        /// </summary>
        public static bool AnalysePasswordAndFormularFiles
        {
            get
            {
                // Same uncached pattern as above, defaulting to and persisting "true".
                string analyse_password_string = ReadFromRegistry(Resources.AnalysePasswordAndFormularFilesRegKey, false);
                if (string.IsNullOrEmpty(analyse_password_string))
                {
                    analyse_password_string = "true";
                    WriteToRegistry(Resources.AnalysePasswordAndFormularFilesRegKey, analyse_password_string);
                }

                bool.TryParse(analyse_password_string, out var analyse_password);

                return analyse_password;
            }
            set
            {
                WriteToRegistry(Resources.AnalysePasswordAndFormularFilesRegKey, value.ToString());
            }
        }

        /// <summary>
        /// Analysing specific applications like favorites in Mozilla, Chrome, Opera etc.
        /// </summary>
        public static bool AnalyseSiteSpecificData
        {
            get
            {
                // Same uncached pattern as above, defaulting to and persisting "false".
                string str = ReadFromRegistry(Resources.AnalyseSiteSpecificDataRegKey, false);
                if (string.IsNullOrEmpty(str))
                {
                    str = "false";
                    WriteToRegistry(Resources.AnalyseSiteSpecificDataRegKey, str);
                }

                bool.TryParse(str, out var result);

                return result;
            }
            set
            {
                WriteToRegistry(Resources.AnalyseSiteSpecificDataRegKey, value.ToString());
            }
        }

        /// <summary>
        /// Uncached flag stored under AnalyseFavoritesRegKey. It follows the same read-and-persist
        /// pattern, defaulting to "false".
        /// </summary>
        public static bool AnalyseBrowserFavorites
        {
            get
            {
                string str = ReadFromRegistry(Resources.AnalyseFavoritesRegKey, false);
                if (string.IsNullOrEmpty(str))
                {
                    str = "false";
                    WriteToRegistry(Resources.AnalyseFavoritesRegKey, str);
                }

                bool.TryParse(str, out var result);

                return result;
            }
            set
            {
                WriteToRegistry(Resources.AnalyseFavoritesRegKey, value.ToString());
            }
        }

        /// <summary>
        /// Determine whether to analyse for unerased files on the Fixed HardDrives.
        /// This option can be set only when the process is running admin level permissions.
        /// </summary>
        public static AnalyseUnerasedFilesSettingState GetAnalyseSettingForUnsafeDeletedFiles()
        {
            string str = ReadFromRegistry(Resources.AnalyseForUnsafeDeletedFilesRegKey, false);
            if (string.IsNullOrEmpty(str))
            {
                // An absent value counts as true but, unlike the property getters above, is not
                // written back. Unparsable text gives false.
                str = "true";
            }

            bool.TryParse(str, out var result);

            // Traces: a stored "true" read as administrator gives both flags (value 3). As a
            // non-administrator it gives only ANALYSE_SCAN_IS_SET_TRUE (1). A stored "false" read
            // as administrator gives only ANALYSE_SCAN_ENABLED (2), and as a non-administrator
            // gives 0.
            var setting = default(AnalyseUnerasedFilesSettingState);
            if (result)
            {
                setting = AnalyseUnerasedFilesSettingState.ANALYSE_SCAN_IS_SET_TRUE;
            }
            // ANALYSE_SCAN_ENABLED does not depend on the stored value. It mirrors the
            // administrator check that SetAnalyseSettingForUnsafeDeletedFiles uses before writing.
            if (Helper.Helper.IsAnAdministrator)
            {
                setting |= AnalyseUnerasedFilesSettingState.ANALYSE_SCAN_ENABLED;
            }
            return setting;
        }

        /// <summary>
        /// Determine whether to analyse for unerased files on the Fixed HardDrives.
        /// This option can be set only when the process is running admin level permissions.
        /// </summary>
        public static void SetAnalyseSettingForUnsafeDeletedFiles(bool newValue)
        {
            // Calls from a non-administrator process are ignored: nothing is written and nothing
            // is logged.
            if (Helper.Helper.IsAnAdministrator)
            {
                WriteToRegistry(Resources.AnalyseForUnsafeDeletedFilesRegKey, newValue.ToString());
            }
        }

        /// <summary> Whether to anonymize reports
        /// </summary>
        public static bool AnonymizeReports
        {
            get
            {
                if (_anonymizeReports.HasValue)
                {
                    return _anonymizeReports.Value;
                }
                string anonymizeReportsString = ReadFromRegistry(Resources.AnonymizeReportsKeyName, false);
                if (string.IsNullOrEmpty(anonymizeReportsString))
                {
                    // An absent value returns false without caching. A later setter call, or a
                    // value stored in the registry, fills the cache.
                    return false;
                }
                bool.TryParse(anonymizeReportsString, out var anonymizeReports);
                _anonymizeReports = anonymizeReports;
                return anonymizeReports;
            }
            set
            {
                _anonymizeReports = value;
                WriteToRegistry(Resources.AnonymizeReportsKeyName, value.ToString());
            }
        }

        /// <summary>
        /// This setting denotes the maximum number of FoundUnerased saved in a Analysis report fore every Harddrive
        /// </summary>
        public static int MaxNumberOfFoundUneraserFilesPerDriveSavedInReport
        {
            get
            {
                // Uncached. An absent value returns 10000 without persisting it, and unparsable
                // text returns 0.
                string numberString = ReadFromRegistry(Resources.MaxNumberOfFoundUneraserFilesPerDriveSavedInReportRegKey, false);
                if (string.IsNullOrEmpty(numberString))
                {
                    return 10000;
                }
                int.TryParse(numberString, out var number);
                return number;
            }
            set
            {
                WriteToRegistry(Resources.MaxNumberOfFoundUneraserFilesPerDriveSavedInReportRegKey, value.ToString());
            }
        }

        /// <summary> Whether to remove NTFS MFT records of deleted files.
        /// </summary>
        public static bool EraseMFTRecords
        {
            get
            {
                if (_eraseMftRecords.HasValue)
                {
                    return _eraseMftRecords.Value;
                }
                string eraseMftRecordsString = ReadFromRegistry(Resources.EraseMFTRecordsRegKeyName, false);
                if (string.IsNullOrEmpty(eraseMftRecordsString))
                {
                    // An absent value defaults to true, which is neither cached nor persisted.
                    return true;
                }
                bool.TryParse(eraseMftRecordsString, out var eraseMftRecords);
                _eraseMftRecords = eraseMftRecords;
                return eraseMftRecords;
            }
            set
            {
                _eraseMftRecords = value;
                WriteToRegistry(Resources.EraseMFTRecordsRegKeyName, value.ToString());
            }
        }

        /// <summary> Whether to remove ClusterTips of files which are only sparsley known
        /// </summary>
        public static bool EraseClusterTips
        {
            get
            {
                if (_eraseClusterTips.HasValue)
                {
                    return _eraseClusterTips.Value;
                }
                string eraseClusterTipsString = ReadFromRegistry(Resources.EraseClusterTipsRegKeyName, false);
                if (string.IsNullOrEmpty(eraseClusterTipsString))
                {
                    // The default depends on the system. When ntdll.dll in the system directory
                    // reports product major version 6 and the OS version's minor number is 1, the
                    // default is false; otherwise it is true. This default is not cached, so the
                    // file-version lookup repeats on each get while no value is stored.
                    var fv = FileVersionInfo.GetVersionInfo(Path.Combine(Environment.SystemDirectory, "ntdll.dll"));
                    if (fv is not null && fv.ProductMajorPart == 6 && Environment.OSVersion.Version.Minor == 1)
                    {
                        return false;
                    }
                    return true;
                }
                bool.TryParse(eraseClusterTipsString, out var eraseClusterTips);
                _eraseClusterTips = eraseClusterTips;
                return eraseClusterTips;
            }
            set
            {
                _eraseClusterTips = value;
                WriteToRegistry(Resources.EraseClusterTipsRegKeyName, value.ToString());
            }
        }

        /// <summary>
        /// Do not show the warning against erasing files on SSD's again.
        /// </summary>
        public static void SetDoNotShowWarningAgain(bool newValue)
        {
            // Goes through the property setter so that the cache and the registry are updated
            // together. The bool parameter matches SetBoolSettingDelegate.
            DoNotShowSSDWarningAgain = newValue;
        }

        /// <summary> Whether the warning against erasing files on SSD's is not shown again
        /// </summary>
        public static bool DoNotShowSSDWarningAgain
        {
            get
            {
                if (_doNotShowSSDWarningAgain.HasValue)
                {
                    return _doNotShowSSDWarningAgain.Value;
                }
                string str = ReadFromRegistry(Resources.DoNotShowSSDWarningAgainRegKeyName, false);
                if (string.IsNullOrEmpty(str))
                {
                    // An absent value means the warning is still shown (false). This result is not
                    // cached.
                    return false;
                }
                bool.TryParse(str, out var result);
                _doNotShowSSDWarningAgain = result;
                return result;
            }
            set
            {
                _doNotShowSSDWarningAgain = value;
                WriteToRegistry(Resources.DoNotShowSSDWarningAgainRegKeyName, value.ToString());
            }
        }

        /// <summary> Whether to erase the free disk space.
        /// </summary>
        public static bool EraseFreeSpace
        {
            get
            {
                if (_eraseFreeSpace.HasValue)
                {
                    return _eraseFreeSpace.Value;
                }
                string eraseFreeSpaceString = ReadFromRegistry(Resources.EraseFreeSpaceRegKeyName, false);
                if (string.IsNullOrEmpty(eraseFreeSpaceString))
                {
                    // An absent value defaults to true without caching.
                    return true;
                }
                bool.TryParse(eraseFreeSpaceString, out var eraseFreeSpace);
                _eraseFreeSpace = eraseFreeSpace;
                return eraseFreeSpace;
            }
            set
            {
                _eraseFreeSpace = value;
                WriteToRegistry(Resources.EraseFreeSpaceRegKeyName, value.ToString());
            }
        }

        /// <summary>
        /// Stores the state of the last analysis
        /// </summary>
        public static int LastAnalysisState
        {
            get
            {
                // Uncached. An absent value is persisted as "-1" and returned as -1, while
                // unparsable text gives 0.
                string str = ReadFromRegistry(Resources.LastAnalysisStateRegKey, false);
                if (string.IsNullOrEmpty(str))
                {
                    str = (-1).ToString();
                    WriteToRegistry(Resources.LastAnalysisStateRegKey, str);
                }
                int.TryParse(str, out var ivalue);
                return ivalue;
            }
            set
            {
                WriteToRegistry(Resources.LastAnalysisStateRegKey, value.ToString());
            }
        }

        /// <summary>
        /// Stores the last analysis time as local time.
        /// </summary>
        public static DateTime LastAnalysisDateTime
        {
            get
            {
                if (_lastAnalysisDateTime.HasValue)
                {
                    return _lastAnalysisDateTime.Value;
                }
                string str = ReadFromRegistry(Resources.LastAnalysisDateTimeRegKey, false);
                if (string.IsNullOrEmpty(str))
                {
                    return DateTime.MinValue;
                }
                // Parses with the current culture, like LastExecutionTime, and caches
                // DateTime.MinValue when the text cannot be parsed.
                DateTime.TryParse(str, out var result);
                _lastAnalysisDateTime = result;
                return result;
            }
            set
            {
                _lastAnalysisDateTime = value;
                WriteToRegistry(Resources.LastAnalysisDateTimeRegKey, value.ToString(CultureInfo.CurrentCulture));
            }
        }

        /// <summary>
        /// Stores the result of the last analysis
        /// </summary>
        public static string? LastAnalysisResultString
        {
            get
            {
                if (!string.IsNullOrEmpty(_lastAnalysisResultString))
                {
                    return _lastAnalysisResultString;
                }
                string str = ReadFromRegistry(Resources.LastAnalysisResultStringRegKey, false);
                if (string.IsNullOrEmpty(str))
                {
                    // An absent value becomes an empty string. Because the cache check treats
                    // empty as not loaded, it is read from the registry again on each get.
                    str = string.Empty;
                }
                _lastAnalysisResultString = str;
                return str;
            }
            set
            {
                _lastAnalysisResultString = value;
                WriteToRegistry(Resources.LastAnalysisResultStringRegKey, value);
            }
        }

        /// <summary>
        /// Stores the additional result message of the last analysis
        /// </summary>
        public static string? LastAnalysisAdditionalErrorMessage
        {
            get
            {
                if (!string.IsNullOrEmpty(_lastAnalysisAdditionalErrorMessage))
                {
                    return _lastAnalysisAdditionalErrorMessage;
                }
                string message = ReadFromRegistry(Resources.LastAnalysisAdditionalErrorMessageRegKey, false);
                if (string.IsNullOrEmpty(message))
                {
                    // Same as LastAnalysisResultString: an empty message is never served from the
                    // cache.
                    message = string.Empty;
                }
                _lastAnalysisAdditionalErrorMessage = message;
                return message;
            }
            set
            {
                _lastAnalysisAdditionalErrorMessage = value;
                WriteToRegistry(Resources.LastAnalysisAdditionalErrorMessageRegKey, value);
            }
        }

        /// <summary>
        /// Stores the report path of the last analysis
        /// </summary>
        public static string LastAnalysisReportPath
        {
            get
            {
                // Uncached. Each get reads the registry and maps an absent value to an empty
                // string without writing it.
                string reportPath = ReadFromRegistry(Resources.LastAnalysisReportPathRegKey, false);
                if (string.IsNullOrEmpty(reportPath))
                {
                    reportPath = string.Empty;
                }
                return reportPath;
            }
            set
            {
                WriteToRegistry(Resources.LastAnalysisReportPathRegKey, value);
            }
        }

        /// <summary>
        /// Stores the number of recent DeleteLists.
        /// </summary>
        private static int NumberOfRecentDeleteLists
        {
            get
            {
                // Uncached. An absent count is persisted as "5". Unparsable text gives 0, which
                // makes both slot loops below run zero times.
                string numberString = ReadFromRegistry(Resources.NumberOfRecentDeleteListsRegKey, false);
                if (string.IsNullOrEmpty(numberString))
                {
                    numberString = "5";
                    WriteToRegistry(Resources.NumberOfRecentDeleteListsRegKey, numberString);
                }
                int.TryParse(numberString, out var number);
                return number;
            }
        }

        /// <summary>
        /// Returns the most recent DeleteLists that exits
        /// </summary>
        public static List<string> RecentDeleteListsFiles
        {
            get
            {
                var recentFiles = new List<string>();

                int numberOfRecentDeleteLists = NumberOfRecentDeleteLists;

                // Slots are numbered from 0 up to NumberOfRecentDeleteLists - 1, and each value
                // name is the base name with the index appended. Entries that are empty, do not end
                // with the extension or point to missing files are skipped, so the list can be
                // shorter than the slot count.
                for (int i = 0; i < numberOfRecentDeleteLists; i++)
                {
                    string registryKeyName = string.Format("{0}{1}", Resources.DeleteListFilePathRegKey, i);
                    string path = ReadFromRegistry(registryKeyName, false);
                    // File.Exists is checked on every read, so a deleted list file drops out of
                    // this result while its registry slot keeps the old path.
                    if (!string.IsNullOrEmpty(path) && 
                        path.EndsWith(Constants.DeleteListExtention()) && 
                        File.Exists(path))
                    {
                        recentFiles.Add(path);
                    }
                }
                return recentFiles;
            }
        }

        /// <summary>
        /// Add a DeleteListFile to the RecentDeleteListsFiles
        /// </summary>
        public static string AddFileToRecentDeleteListsFiles
        {
            set
            {
                // The duplicate check uses RecentDeleteListsFiles, which holds only existing files
                // with the extension. It compares with exact, case-sensitive string equality.
                if (RecentDeleteListsFiles.Contains(value))
                {
                    return;
                }

                int numberOfRecentDeleteLists = NumberOfRecentDeleteLists;

                string newPath = value;

                // Inserts at slot 0 and pushes each existing entry down one slot until an empty
                // slot takes the last one. Trace with 5 slots holding A, B and three empties,
                // adding C: slot 0 gets C (carrying A), slot 1 gets A (carrying B), and slot 2 is
                // empty so it gets B and the loop returns, giving C, A, B.
                for (int i = 0; i < numberOfRecentDeleteLists; i++)
                {
                    string registryKeyName = string.Format("{0}{1}", Resources.DeleteListFilePathRegKey, i);
                    string oldValue = ReadFromRegistry(registryKeyName, false);
                    if (string.IsNullOrEmpty(oldValue))
                    {
                        WriteToRegistry(registryKeyName, newPath);
                        return;
                    }

                    WriteToRegistry(registryKeyName, newPath);

                    // When every slot is full, the value carried out of the last slot is never
                    // written, so the oldest entry is dropped. Stale paths to missing files still
                    // occupy slots and are shifted like the others.
                    newPath = oldValue;
                }
            }
        }

        /// <summary> Language for eraser client
        /// </summary>
        public static string Language
        {
            get
            {
                if (!string.IsNullOrEmpty(_language))
                {
                    return _language;
                }
                // Reads and writes both use the per-machine key, like LogGui. The fallback is "de".
                string language = ReadFromRegistry(HKLMRegistryPath, Resources.LanguageRegKeyname, false);
                if (string.IsNullOrEmpty(language))
                {
                    language = "de";
                }
                _language = language;
                return language;
            }
            set
            {
                _language = value;
                // The write targets HKEY_LOCAL_MACHINE. If it fails for lack of rights, the
                // exception is only logged, but the cached value has already changed for this
                // process.
                WriteToRegistry(HKLMRegistryPath, Resources.LanguageRegKeyname, value);
            }
        }

        public static bool LogGui
        {
            get
            {
                if (_logGui.HasValue)
                {
                    return _logGui.Value;
                }
                // Read from the per-machine versioned path. An absent value returns false without
                // caching.
                string logGuiString = ReadFromRegistry(HKLMRegistryPath, Resources.LogGuiRegKeyname, false);
                if (string.IsNullOrEmpty(logGuiString))
                {
                    return false;
                }
                bool.TryParse(logGuiString, out var logGui);
                _logGui = logGui;
                return logGui;
            }
            set
            {
                _logGui = value;
                // As with Language, the cache changes even if the per-machine write fails and is
                // only logged.
                WriteToRegistry(HKLMRegistryPath, Resources.LogGuiRegKeyname, value.ToString());
            }
        }

        public static string LogDirectory
        {
            get
            {
                if (!string.IsNullOrEmpty(_logDirectory))
                {
                    return _logDirectory;
                }
                // Read-only here, from the per-user key. When nothing is stored, the default log
                // folder from Constants is cached but not persisted.
                string logDirectory = ReadFromRegistry(Resources.LogDirectoryKeyname, false);
                if (string.IsNullOrEmpty(logDirectory))
                {
                    logDirectory = Constants.PathToSafeErasesDefaultLogFolder;
                }
                _logDirectory = logDirectory;
                return logDirectory;
            }
        }

        public static bool StartLiveUpdateOnStart
        {
            get
            {
                if (_startLiveUpdateOnStart.HasValue)
                {
                    return _startLiveUpdateOnStart.Value;
                }
                string startLiveUpdateOnStartString = ReadFromRegistry(Resources.StartLiveUpdateOnStartRegKeyname, false);
                if (string.IsNullOrEmpty(startLiveUpdateOnStartString))
                {
                    // An absent value defaults to true without caching.
                    return true;
                }
                bool.TryParse(startLiveUpdateOnStartString, out var startLiveUpdateOnStart);
                _startLiveUpdateOnStart = startLiveUpdateOnStart;
                return startLiveUpdateOnStart;
            }
            set
            {
                _startLiveUpdateOnStart = value;
                WriteToRegistry(Resources.StartLiveUpdateOnStartRegKeyname, value.ToString());
            }
        }

        public static bool EnableDeleteLists
        {
            get
            {
                if (_enableDeleteLists.HasValue)
                {
                    return _enableDeleteLists.Value;
                }
                string enableDeleteListsString = ReadFromRegistry(Resources.EnableDeleteListsRegKeyname, false);
                if (string.IsNullOrEmpty(enableDeleteListsString))
                {
                    // For an absent value, the setter is called, which caches false and persists
                    // "False". Later reads are then served from the cache.
                    EnableDeleteLists = false;
                    return false;
                }
                bool.TryParse(enableDeleteListsString, out var enableDeleteLists);
                _enableDeleteLists = enableDeleteLists;
                return enableDeleteLists;
            }
            set
            {
                _enableDeleteLists = value;
                WriteToRegistry(Resources.EnableDeleteListsRegKeyname, value.ToString());
            }
        }

        public static NativeMethods.ESafeEraseMethode StdMethod
        {
            get
            {
                if (_stdMethod.HasValue)
                {
                    return _stdMethod.Value;
                }
                // A policy value takes precedence over the user's stored value and is copied into
                // the _stdMethod cache. Once _stdMethod is filled, by either the getter or the
                // setter, it is returned without consulting the policy again.
                var stdMethod = Policy_StdSafeEraseMethod;
                if (stdMethod.HasValue)
                {
                    _stdMethod = stdMethod;
                    return _stdMethod.Value;
                }
                string stdMethodString = ReadFromRegistry(Resources.StdMethodRegKeyName, false);
                if (string.IsNullOrEmpty(stdMethodString))
                {
                    // With no policy and no stored value, the result is semRandom, which is not
                    // cached.
                    return NativeMethods.ESafeEraseMethode.semRandom;
                }
                // Enum.Parse accepts the member names the setter writes, and numeric strings too.
                // Text matching neither throws ArgumentException out of this getter, because
                // nothing here catches it.
                var eSafeEraseMethode = (NativeMethods.ESafeEraseMethode)Enum.Parse(typeof(NativeMethods.ESafeEraseMethode), stdMethodString);
                _stdMethod = eSafeEraseMethode;
                return eSafeEraseMethode;
            }
            set
            {
                _stdMethod = value;
                // Stores the member name; for example, semRandom is stored as "semRandom", which
                // the getter parses back.
                WriteToRegistry(Resources.StdMethodRegKeyName, value.ToString());
            }
        }

        /// <summary> Affiliate Id
        /// </summary>
        public static string? AffiliateId
        {
            get
            {
                if (!string.IsNullOrEmpty(_affiliateId))
                {
                    return _affiliateId;
                }
                // Read from the HKLM key without the version segment. There is no default, so an
                // absent value stays empty and is read again on each get.
                _affiliateId = ReadFromRegistry(HKLMRegistryPathWithoutMajorVersion, Resources.AffiliateIDRegKeyName, false);
                return _affiliateId;
            }
        }

        /// <summary> Whether a total erase is allowed
        /// </summary>
        public static bool Policy_Allow_TotalErase
        {
            get
            {
                if (_policyAllowTotalErase.HasValue)
                {
                    return _policyAllowTotalErase.Value;
                }
                // Policy values come from the Policies key under HKEY_CURRENT_USER and can only be
                // read here. An absent policy allows the action (true, not cached). An unparsable
                // policy yields false and is cached, which blocks the action.
                string totalEraseString = ReadFromRegistry(Resources.Policy_Allow_TotalEraseRegKeyName, true);
                if (string.IsNullOrEmpty(totalEraseString))
                {
                    return true;
                }
                bool.TryParse(totalEraseString, out var totalEraseAllowed);
                _policyAllowTotalErase = totalEraseAllowed;
                return totalEraseAllowed;
            }
        }

        /// <summary> Whether a drive erase is allowed
        /// </summary>
        public static bool Policy_AllowDriveErase
        {
            get
            {
                if (_policyAllowDriveErase.HasValue)
                {
                    return _policyAllowDriveErase.Value;
                }
                // Same policy pattern as Policy_Allow_TotalErase: absent allows, unparsable
                // blocks.
                string driveEraseString = ReadFromRegistry(Resources.Policy_Allow_DriveEraseRegKeyName, true);
                if (string.IsNullOrEmpty(driveEraseString))
                {
                    return true;
                }
                bool.TryParse(driveEraseString, out var driveEraseAllowed);
                _policyAllowDriveErase = driveEraseAllowed;
                return driveEraseAllowed;
            }
        }

        /// <summary> Whether a volume erase is allowed
        /// </summary>
        public static bool Policy_AllowVolumeErase
        {
            get
            {
                if (_policyAllowVolumeErase.HasValue)
                {
                    return _policyAllowVolumeErase.Value;
                }
                // Same policy pattern as Policy_Allow_TotalErase.
                string volumeEraseString = ReadFromRegistry(Resources.Policy_Allow_VolumeEraseRegKeyName, true);
                if (string.IsNullOrEmpty(volumeEraseString))
                {
                    return true;
                }
                bool.TryParse(volumeEraseString, out var volumeEraseAllowed);
                _policyAllowVolumeErase = volumeEraseAllowed;
                return volumeEraseAllowed;
            }
        }

        /// <summary> Whether the free space wiping is allowed
        /// </summary>
        public static bool Policy_AllowFreeSpaceWiping
        {
            get
            {
                if (_policyAllowFreespaceWiping.HasValue)
                {
                    return _policyAllowFreespaceWiping.Value;
                }
                // Same policy pattern as Policy_Allow_TotalErase.
                string freeSpaceWipingString = ReadFromRegistry(Resources.Policy_Allow_FreeSpaceWipingRegKeyName, true);
                if (string.IsNullOrEmpty(freeSpaceWipingString))
                {
                    return true;
                }
                bool.TryParse(freeSpaceWipingString, out var freeSpaceWiping);
                _policyAllowFreespaceWiping = freeSpaceWiping;
                return freeSpaceWiping;
            }
        }

        /// <summary> Enforce to a specific erase method (only for drive erases and volume erases).
        /// </summary>
        public static NativeMethods.ESafeEraseMethode? Policy_StdSafeEraseMethod
        {
            get
            {
                if (_policyStdMethod.HasValue)
                {
                    return _policyStdMethod;
                }
                string stdMethodString = ReadFromRegistry(Resources.Policy_DefaultSecurityMethodRegKeyName, true);
                if (string.IsNullOrEmpty(stdMethodString))
                {
                    // An absent policy returns null, meaning no method is enforced, and StdMethod
                    // then falls back to the user's setting.
                    return null;
                }
                try
                {
                    _policyStdMethod = (NativeMethods.ESafeEraseMethode)Enum.Parse(typeof(NativeMethods.ESafeEraseMethode), stdMethodString);
                }
                catch (ArgumentException argumentException)
                {
                    // An unknown name is logged and also returns null. The cache stays empty, so
                    // the read and parse are retried on the next access.
                    LogClass.LogException(argumentException);
                }
                return _policyStdMethod;
            }
        }

        /// <summary>
        /// Built on every access. RegistryKey.ToString gives the root name, so this yields
        /// HKEY_CURRENT_USER\Software\&lt;publisher path&gt;\&lt;major version&gt;.
        /// </summary>
        static string HKCURegistryPath => string.Format(
                CultureInfo.CurrentCulture,
                @"{0}\{1}\{2}\{3}",
                Registry.CurrentUser,
                "Software",
                Constants.PublisherRegistryPath,
                Constants.MajorAssemblyVersion);

        /// <summary>
        /// The machine-wide versioned path is the HKLM base path plus a backslash and the major
        /// version.
        /// </summary>
        static string HKLMRegistryPath => HKLMRegistryPathWithoutMajorVersion + @"\" + Constants.MajorAssemblyVersion;

        /// <summary>
        /// HKEY_LOCAL_MACHINE\Software\&lt;publisher path&gt; with no version segment. Of the
        /// properties, only AffiliateId reads it directly.
        /// </summary>
        static string HKLMRegistryPathWithoutMajorVersion => string.Format(
                CultureInfo.CurrentCulture,
                @"{0}\{1}\{2}",
                Registry.LocalMachine,
                "Software",
                Constants.PublisherRegistryPath);

        /// <summary>
        /// The Policies key appends ".0" to the major version. If MajorAssemblyVersion were 3, this
        /// segment would be "3.0", whereas HKCURegistryPath would use "3" alone.
        /// </summary>
        static string RegistryPoliciesPath => string.Format(
                CultureInfo.CurrentCulture,
                @"{0}\{1}\{2}\{3}\{4}.0\{5}",
                Registry.CurrentUser,
                "Software",
                "Policies",
                Constants.PublisherRegistryPath,
                Constants.MajorAssemblyVersion,
                "Settings");

        #region Help Functions for the Registry
        private static string? ReadFromRegistry(string valueName, bool readFromPoliciesKey)
        {
            // Per-user read. When readFromPoliciesKey is true, the call is still redirected to the
            // Policies key.
            return ReadFromRegistry(HKCURegistryPath, valueName, readFromPoliciesKey);
        }

        internal static string? ReadFromRegistry(string path, string valueName, bool readFromPoliciesKey)
        {
            try
            {
                // readFromPoliciesKey overrides path entirely. Registry.GetValue returns null when
                // the key does not exist, and the supplied string.Empty when only the value is
                // missing, so both arrive as an empty string, which the getters treat as absent.
                // Non-string values are converted with ToString; for example, a DWORD of 1 arrives
                // as "1", which bool.TryParse rejects, so it reads as false.
                object value = readFromPoliciesKey ? Registry.GetValue(RegistryPoliciesPath, valueName, string.Empty) : Registry.GetValue(path, valueName, string.Empty);
                return value == null ? string.Empty : value.ToString();
            }
            catch (SecurityException exception)
            {
                // Security, I/O and argument failures are logged and reported as an empty string,
                // so the calling getter falls back to its default.
                LogClass.LogException(exception);
                return string.Empty;
            }
            catch (IOException exception)
            {
                LogClass.LogException(exception);
                return string.Empty;
            }
            catch (ArgumentException exception)
            {
                LogClass.LogException(exception);
                return string.Empty;
            }
        }

        private static void WriteToRegistry(string valueName, string valueData)
        {
            try
            {
                // Registry.SetValue creates the per-user key if needed and stores the text as a
                // string value.
                Registry.SetValue(HKCURegistryPath, valueName, valueData);
            }
            catch (ArgumentException argumentException)
            {
                // Failures are logged and swallowed, so callers cannot tell that a write failed.
                // Exceptions not caught here propagate to the property setter.
                LogClass.LogException(argumentException);
            }
            catch (SecurityException securityException)
            {
                LogClass.LogException(securityException);
            }
            catch (UnauthorizedAccessException unauthorizedAccessException)
            {
                LogClass.LogException(unauthorizedAccessException);
            }
        }

        private static void WriteToRegistry(string path, string valueName, string valueData)
        {
            try
            {
                // Always writes to HKLMRegistryPath. Writing under HKEY_LOCAL_MACHINE usually
                // needs elevated rights, and the resulting UnauthorizedAccessException or
                // SecurityException is only logged.
                Registry.SetValue(HKLMRegistryPath, valueName, valueData);
            }
            catch (ArgumentException argumentException)
            {
                LogClass.LogException(argumentException);
            }
            catch (SecurityException securityException)
            {
                LogClass.LogException(securityException);
            }
            catch (UnauthorizedAccessException unauthorizedAccessException)
            {
                LogClass.LogException(unauthorizedAccessException);
            }
        }
        #endregion

        /// <summary>
        /// Bit flags that GetAnalyseSettingForUnsafeDeletedFiles combines. The default value 0
        /// means neither flag is set, and 3 means both are.
        /// </summary>
        [Flags]
        public enum AnalyseUnerasedFilesSettingState
        {
            ANALYSE_SCAN_IS_SET_TRUE = 1,
            ANALYSE_SCAN_ENABLED = 2
        }

        /// <summary>
        /// Matches methods that take a single bool, such as SetDoNotShowWarningAgain and
        /// SetAnalyseSettingForUnsafeDeletedFiles.
        /// </summary>
        public delegate void SetBoolSettingDelegate(bool newState);
    }
}
