/*
 * Checks how SettingsClass keeps its values in the per-user registry key. Every setting must
 * survive ClearCaches, which makes the next read act as in a new process. It also covers the
 * defaults for missing values and which of them are written back, the clamp on parallel actions,
 * and policy values under the policies key that restrict or override settings. The order of recent
 * delete lists and the flags of the analyse setting complete it.
 */
using System;
using System.IO;
using Microsoft.Win32;
using Xunit;
using Method = QUALERIO.Function.NativeMethods.ESafeEraseMethode;
using State = QUALERIO.Function.SettingsClass.AnalyseUnerasedFilesSettingState;

namespace QUALERIO.Function.Tests
{
    public class SettingsTests : LibraryTest
    {
        [Fact]
        public void EverySettingIsStoredAndReadBackByTheNextProcess()
        {
            var time = new DateTime(2026, 12, 14, 10, 30, 15);
            SettingsClass.LastExecutionTime = time;
            SettingsClass.ReportsFolder = "/reports";
            SettingsClass.CbLockVolume = "Lock";
            SettingsClass.ShowLocationAndSignatureOnReports = true;
            SettingsClass.AnalyseForUndeletedInternetFiles = false;
            SettingsClass.AnalyseForUndeletedWindowsAndAppFiles = false;
            SettingsClass.AnalysePasswordAndFormularFiles = false;
            SettingsClass.AnalyseSiteSpecificData = true;
            SettingsClass.AnalyseBrowserFavorites = true;
            SettingsClass.AnonymizeReports = true;
            SettingsClass.MaxNumberOfFoundUneraserFilesPerDriveSavedInReport = 50;
            SettingsClass.EraseMFTRecords = false;
            SettingsClass.EraseClusterTips = false;
            SettingsClass.SetDoNotShowWarningAgain(true);
            SettingsClass.EraseFreeSpace = false;
            SettingsClass.LastAnalysisState = 2;
            SettingsClass.LastAnalysisDateTime = time;
            SettingsClass.LastAnalysisResultString = "3 found";
            SettingsClass.LastAnalysisAdditionalErrorMessage = "drive locked";
            SettingsClass.LastAnalysisReportPath = "/reports/last.html";
            SettingsClass.LogGui = true;
            SettingsClass.StartLiveUpdateOnStart = false;
            SettingsClass.EnableDeleteLists = true;
            SettingsClass.StdMethod = Method.semGutmann;
            SettingsClass.Language = "en";
            // Language is also read back before the caches are cleared.
            Assert.Equal("en", SettingsClass.Language);
            // These two are written straight to the registry, since the test sets neither through
            // SettingsClass: the affiliate id comes from the machine key, the action count from
            // the user key.
            Registry.SetValue(MachineKey, "AffiliateID", "partner-7");
            Registry.SetValue(UserKey, "MaxActionPossibleOneTime", "3");

            // Each read below must now come from the registry, not from a cached static.
            ClearCaches();

            Assert.Equal(time, SettingsClass.LastExecutionTime);
            Assert.Equal("/reports", SettingsClass.ReportsFolder);
            Assert.Equal("Lock", SettingsClass.CbLockVolume);
            Assert.True(SettingsClass.ShowLocationAndSignatureOnReports);
            Assert.False(SettingsClass.AnalyseForUndeletedInternetFiles);
            Assert.False(SettingsClass.AnalyseForUndeletedWindowsAndAppFiles);
            Assert.False(SettingsClass.AnalysePasswordAndFormularFiles);
            Assert.True(SettingsClass.AnalyseSiteSpecificData);
            Assert.True(SettingsClass.AnalyseBrowserFavorites);
            Assert.True(SettingsClass.AnonymizeReports);
            Assert.Equal(50, SettingsClass.MaxNumberOfFoundUneraserFilesPerDriveSavedInReport);
            Assert.False(SettingsClass.EraseMFTRecords);
            Assert.False(SettingsClass.EraseClusterTips);
            // The value set through SetDoNotShowWarningAgain is read back through
            // DoNotShowSSDWarningAgain.
            Assert.True(SettingsClass.DoNotShowSSDWarningAgain);
            Assert.False(SettingsClass.EraseFreeSpace);
            Assert.Equal(2, SettingsClass.LastAnalysisState);
            Assert.Equal(time, SettingsClass.LastAnalysisDateTime);
            Assert.Equal("3 found", SettingsClass.LastAnalysisResultString);
            Assert.Equal("drive locked", SettingsClass.LastAnalysisAdditionalErrorMessage);
            Assert.Equal("/reports/last.html", SettingsClass.LastAnalysisReportPath);
            Assert.True(SettingsClass.LogGui);
            Assert.False(SettingsClass.StartLiveUpdateOnStart);
            Assert.True(SettingsClass.EnableDeleteLists);
            Assert.Equal(Method.semGutmann, SettingsClass.StdMethod);
            Assert.Equal("en", SettingsClass.Language);
            Assert.Equal("partner-7", SettingsClass.AffiliateId);
            // LogDirectory is the folder that the LibraryTest constructor stored.
            Assert.Equal(LogFolder, SettingsClass.LogDirectory);
            Assert.Equal(3, SettingsClass.MaxActionPossibleOneTime);
        }

        [Fact]
        public void MissingSettingsGiveDefaultsAndSomeAreWrittenBack()
        {
            // LogDirectory is removed so that its default can be checked as well.
            Registry.CurrentUser.OpenSubKey(@"Software\Northwind Labs\Shred Suite\12", true).DeleteValue("LogDirectory");

            Assert.False(SettingsClass.ShowLocationAndSignatureOnReports);
            Assert.True(SettingsClass.AnalyseForUndeletedInternetFiles);
            Assert.True(SettingsClass.AnalyseForUndeletedWindowsAndAppFiles);
            Assert.True(SettingsClass.AnalysePasswordAndFormularFiles);
            Assert.False(SettingsClass.AnalyseSiteSpecificData);
            Assert.False(SettingsClass.AnalyseBrowserFavorites);
            Assert.Equal(-1, SettingsClass.LastAnalysisState);
            Assert.False(SettingsClass.EnableDeleteLists);
            Assert.Empty(SettingsClass.RecentDeleteListsFiles);
            // Reading these properties writes their defaults back. Some registry names differ from
            // the property names, and EnableDeleteLists is stored as False with a capital. Reading
            // RecentDeleteListsFiles stores NumberOfRecentDeleteLists as 5.
            foreach (var (name, written) in new[]
                     {
                         ("ShowLocationAndSignatureOnReports", "false"), ("AnalyseForUndeletedInternetFiles", "true"),
                         ("AnalyseForUndeletedWindowsFiles", "true"), ("AnalysePasswordAndFormularFiles", "true"),
                         ("AnalyseSiteSpecificData", "false"), ("AnalyseFavorites", "false"), ("LastAnalysisState", "-1"),
                         ("EnableDeleteLists", "False"), ("NumberOfRecentDeleteLists", "5")
                     })
            {
                Assert.Equal(written, Registry.GetValue(UserKey, name, null));
            }

            // The remaining defaults are returned without being written; the loop at the end
            // checks four of them.
            Assert.Equal(DateTime.MinValue, SettingsClass.LastExecutionTime);
            Assert.Equal(-1, SettingsClass.MaxActionPossibleOneTime);
            // Reports default to a Reports folder under the My Documents path, the language to de
            // and the method to semRandom.
            Assert.Equal(Path.Combine(Constants.PathToSafeErasesMyDocumentsFolder, "Reports"), SettingsClass.ReportsFolder);
            Assert.Equal("Always ask", SettingsClass.CbLockVolume);
            Assert.False(SettingsClass.AnonymizeReports);
            Assert.Equal(10000, SettingsClass.MaxNumberOfFoundUneraserFilesPerDriveSavedInReport);
            Assert.True(SettingsClass.EraseMFTRecords);
            Assert.False(SettingsClass.DoNotShowSSDWarningAgain);
            Assert.True(SettingsClass.EraseFreeSpace);
            Assert.Equal(DateTime.MinValue, SettingsClass.LastAnalysisDateTime);
            Assert.Equal(string.Empty, SettingsClass.LastAnalysisResultString);
            Assert.Equal(string.Empty, SettingsClass.LastAnalysisAdditionalErrorMessage);
            Assert.Equal(string.Empty, SettingsClass.LastAnalysisReportPath);
            Assert.Equal("de", SettingsClass.Language);
            Assert.False(SettingsClass.LogGui);
            Assert.True(SettingsClass.StartLiveUpdateOnStart);
            Assert.Equal(Method.semRandom, SettingsClass.StdMethod);
            Assert.Equal(string.Empty, SettingsClass.AffiliateId);
            Assert.Equal(Constants.PathToSafeErasesDefaultLogFolder, SettingsClass.LogDirectory);
            foreach (string name in new[] { "MaxActionPossibleOneTime", "StdMethod", "ReportsFolder", "EraseMFTRecords" })
            {
                Assert.Null(Registry.GetValue(UserKey, name, null));
            }
        }

        [Fact]
        public void StoredParallelActionsAreClampedToSixteen()
        {
            // A stored 17 is clamped to 16.
            Registry.SetValue(UserKey, "MaxActionPossibleOneTime", "17");
            Assert.Equal(16, SettingsClass.MaxActionPossibleOneTime);
        }

        [Fact]
        public void PoliciesAllowUntilTheyAreSetToFalse()
        {
            // Each Allow policy is true while its value is absent, and without a policy method the
            // result is null.
            Assert.True(SettingsClass.Policy_Allow_TotalErase);
            Assert.True(SettingsClass.Policy_AllowDriveErase);
            Assert.True(SettingsClass.Policy_AllowVolumeErase);
            Assert.True(SettingsClass.Policy_AllowFreeSpaceWiping);
            Assert.Null(SettingsClass.Policy_StdSafeEraseMethod);

            foreach (string name in new[] { "AllowTotalErase", "AllowDriveErase", "AllowVolumeErase", "AllowFreeSpaceWiping" })
            {
                // The string False turns each of them off.
                Registry.SetValue(PoliciesKey, name, "False");
            }

            Assert.False(SettingsClass.Policy_Allow_TotalErase);
            Assert.False(SettingsClass.Policy_AllowDriveErase);
            Assert.False(SettingsClass.Policy_AllowVolumeErase);
            Assert.False(SettingsClass.Policy_AllowFreeSpaceWiping);
        }

        [Fact]
        public void PolicyMethodTakesPrecedenceOverTheUsersMethod()
        {
            // The user's choice is stored and the caches cleared before the policy value is
            // written, so StdMethod has to prefer the policy when it reads again.
            SettingsClass.StdMethod = Method.semZeros;
            ClearCaches();
            Registry.SetValue(PoliciesKey, "DefaultSecurityMethod", "semBsi");

            Assert.Equal(Method.semBsi, SettingsClass.Policy_StdSafeEraseMethod);
            Assert.Equal(Method.semBsi, SettingsClass.StdMethod);
        }

        [Fact]
        public void UnparsablePolicyMethodIsLoggedAndIgnored()
        {
            SettingsClass.StdMethod = Method.semNsa7;
            ClearCaches();
            // The GUID makes the value unique, so the log check can only match this run's entry in
            // the day's shared log.
            string policy = "NoSuchMethod" + Guid.NewGuid().ToString("N");
            Registry.SetValue(PoliciesKey, "DefaultSecurityMethod", policy);

            Assert.Null(SettingsClass.Policy_StdSafeEraseMethod);
            // The unparsable policy is ignored and the user's stored semNsa7 is kept.
            Assert.Equal(Method.semNsa7, SettingsClass.StdMethod);
            Assert.Contains(policy, ReadLog());
        }

        [Fact]
        public void AddedDeleteListComesFirstAndTheOthersMoveDown()
        {
            string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
            string[] lists = { "a.se", "b.se", "c.se" };
            for (int i = 0; i < lists.Length; i++)
            {
                lists[i] = Path.Combine(folder, lists[i]);
                File.WriteAllText(lists[i], string.Empty);
            }

            // Adding b, a, c gives c, a, b, with each new file placed first. Adding a again leaves
            // the list unchanged, without a duplicate and without moving a.
            SettingsClass.AddFileToRecentDeleteListsFiles = lists[1];
            SettingsClass.AddFileToRecentDeleteListsFiles = lists[0];
            SettingsClass.AddFileToRecentDeleteListsFiles = lists[2];
            SettingsClass.AddFileToRecentDeleteListsFiles = lists[0];

            Assert.Equal(new[] { lists[2], lists[0], lists[1] }, SettingsClass.RecentDeleteListsFiles);
            Directory.Delete(folder, true);
        }

        [Fact]
        public void AnalyseSettingIsOnUntilAnAdministratorTurnsItOff()
        {
            // ANALYSE_SCAN_ENABLED is present only when running as an administrator, and the
            // default includes ANALYSE_SCAN_IS_SET_TRUE.
            State admin = Helper.Helper.IsAnAdministrator ? State.ANALYSE_SCAN_ENABLED : 0;
            Assert.Equal(State.ANALYSE_SCAN_IS_SET_TRUE | admin, SettingsClass.GetAnalyseSettingForUnsafeDeletedFiles());

            // Setting false clears ANALYSE_SCAN_IS_SET_TRUE only for an administrator; for anyone
            // else the flag stays set.
            SettingsClass.SetAnalyseSettingForUnsafeDeletedFiles(false);
            State stored = Helper.Helper.IsAnAdministrator ? 0 : State.ANALYSE_SCAN_IS_SET_TRUE;
            Assert.Equal(stored | admin, SettingsClass.GetAnalyseSettingForUnsafeDeletedFiles());
        }
    }
}
