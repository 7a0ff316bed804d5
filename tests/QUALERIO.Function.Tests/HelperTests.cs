/*
 * Exercises the static Helper methods against real temporary folders, the registry, running
 * processes and the application's startup folder. It covers recursive listings and sizes, readable
 * size text and its reverse, remaining-time text, registry and process checks, drive letters, and
 * two registry values that Helper writes or reads. Each test creates the data it reads and removes
 * it at the end, apart from the files under the startup folder.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using QUALERIO.Function.Xml;
using Xunit;

namespace QUALERIO.Function.Tests
{
    public class HelperTests : LibraryTest
    {
        [Fact]
        public void FolderListingGivesFilesWithSizesAndEachFolderAfterItsContents()
        {
            // A GUID folder name keeps runs from colliding with each other or with existing
            // folders.
            string root = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
            string sub = Directory.CreateDirectory(Path.Combine(root, "sub")).FullName;
            File.WriteAllBytes(Path.Combine(root, "a"), new byte[10]);
            File.WriteAllBytes(Path.Combine(sub, "b"), new byte[20]);

            // The order is depth-first, with each folder listed after its own contents, and folder
            // entries carry size 0.
            var expected = new[]
            {
                (Path.Combine(sub, "b"), XmlFileSystemObjectType.File, 20L), (sub, XmlFileSystemObjectType.Folder, 0L),
                (Path.Combine(root, "a"), XmlFileSystemObjectType.File, 10L), (root, XmlFileSystemObjectType.Folder, 0L)
            };
            Assert.Equal(expected, Helper.Helper.GetFilesOfFoldersRecursive(root, true, false).Select(item => (item.Name, item.Type, item.Size)));
            // Only the subfolder is listed, not the root, and its size is its content's 20 bytes.
            Assert.Equal(new[] { (sub, 20L) }, Helper.Helper.GetFoldersOfFoldersRecursive(root).Select(item => (item.Name, item.Size)));
            // With the second argument false the sizes add up to 10 + 20 = 30; with true the same
            // tree gives 0.
            Assert.Equal(30, Helper.Helper.GetDirectorySize(root, false));
            Assert.Equal(0, Helper.Helper.GetDirectorySize(root, true));
            Assert.Equal(20, Helper.Helper.GetFileSize(Path.Combine(sub, "b")));
            // A missing file gives 0 instead of an exception.
            Assert.Equal(0, Helper.Helper.GetFileSize(Path.Combine(sub, "missing")));
            Directory.Delete(root, true);
        }

        [Fact]
        public void ReadableSizeTakesTheLargestUnitAndConvertsBack()
        {
            // Invariant culture fixes the decimal separator as a dot, so the texts match on every
            // machine.
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            // Units are 1024-based: 1536 / 1024 = 1.5 KB, 5L << 29 = 2.5 × 2^30 gives 2.5 GB, and
            // 3L << 40 gives 3 TB.
            var texts = new Dictionary<long, string>
            {
                { 0, "0 Bytes" }, { 512, "512 Bytes" }, { 1536, "1.5 KB" }, { 3L << 20, "3 MB" }, { 5L << 29, "2.5 GB" }, { 3L << 40, "3 TB" }
            };
            foreach (var text in texts)
            {
                Assert.Equal(text.Value, Helper.Helper.GetReadableFileSize(text.Key));
                // Each text must convert back to exactly the byte count it came from.
                Assert.Equal(text.Key, Helper.Helper.ConvertToBytes(text.Value));
            }

            // A number without a unit converts to 0, not 12.
            Assert.Equal(0, Helper.Helper.ConvertToBytes("12"));
        }

        [Fact]
        public void TimeTextShortensWithTheLengthOfTheSpan()
        {
            // A negative span gives the calculating text and zero gives an empty string. 2:01
            // keeps its seconds while 7:30 drops them, and one day and three hours counts as 27
            // hours. Each unit is singular for 1.
            var texts = new Dictionary<TimeSpan, string>
            {
                { TimeSpan.FromSeconds(-1), "Calculating remaining time..." },
                { TimeSpan.Zero, string.Empty },
                { new TimeSpan(0, 0, 45), "45 seconds" },
                { new TimeSpan(0, 2, 1), "2 minutes 1 second" },
                { new TimeSpan(0, 7, 30), "7 minutes" },
                { new TimeSpan(1, 1, 0), "1 hour 1 minute" },
                { new TimeSpan(2, 30, 10), "2 hours 30 minutes" },
                { new TimeSpan(1, 3, 0, 0), "More than 27 hours" }
            };
            foreach (var text in texts)
            {
                Assert.Equal(text.Value, Helper.Helper.GetFormatedTimeString(text.Key));
            }
        }

        [Fact]
        public void SystemChecksReadRegistryProcessesAndApplicationFolder()
        {
            // The test expects IsAnAdministrator to be true exactly when the user name is root.
            Assert.Equal(Environment.UserName == "root", Helper.Helper.IsAnAdministrator);
            Assert.True(Helper.Helper.CheckIfRegKeyExists(UserKey));
            Assert.False(Helper.Helper.CheckIfRegKeyExists(UserKey + @"\Missing"));
            // The short hive name HKCU is not recognised, so this gives false even though the key
            // exists.
            Assert.False(Helper.Helper.CheckIfRegKeyExists(@"HKCU\Software"));
            // An empty name in the list does not stop the current process from being found by its
            // name.
            Assert.True(Helper.Helper.ProcessesFound(new List<string> { string.Empty, Process.GetCurrentProcess().ProcessName }));
            Assert.False(Helper.Helper.ProcessesFound(new List<string> { "no-such-process" }));

            // GetApplicationFile reads a path relative to Application.StartupPath and returns its
            // text; a missing file gives an empty string.
            Directory.CreateDirectory(Path.Combine(Application.StartupPath, "Help"));
            File.WriteAllText(Path.Combine(Application.StartupPath, "Help", "readme.txt"), "help text");
            Assert.Equal("help text", Helper.Helper.GetApplicationFile(@"Help\readme.txt"));
            Assert.Equal(string.Empty, Helper.Helper.GetApplicationFile("missing.txt"));

            // 67 is the character C, giving C:\. Zero and 0x110000, one past the highest Unicode
            // code point, both give an empty string.
            Assert.Equal(@"C:\", Helper.Helper.GetDriveLetterFromCharCode(67));
            Assert.Equal(string.Empty, Helper.Helper.GetDriveLetterFromCharCode(0));
            Assert.Equal(string.Empty, Helper.Helper.GetDriveLetterFromCharCode(0x110000));
        }

        [Fact]
        public void IePrintingHeaderIsClearedAndBlueConIsReadFromTheMachine()
        {
            const string pageSetup = @"HKEY_CURRENT_USER\Software\Microsoft\Internet Explorer\PageSetup";
            // Non-empty header and footer are set first, so that the call can be seen to empty
            // them rather than delete them.
            Registry.SetValue(pageSetup, "header", "&w&bPage &p");
            Registry.SetValue(pageSetup, "footer", "&u&b&d");
            Helper.Helper.SetupHeaderForIePrinting();
            Assert.Equal(string.Empty, Registry.GetValue(pageSetup, "header", null));
            Assert.Equal(string.Empty, Registry.GetValue(pageSetup, "footer", null));
            // LibraryTest clears only the product keys, so this key is removed here.
            Registry.CurrentUser.DeleteSubKeyTree(@"Software\Microsoft\Internet Explorer", false);

            // Yes under HKLM\SYSTEM gives true and No gives false; the value is deleted afterwards
            // for the same reason.
            Registry.SetValue(@"HKEY_LOCAL_MACHINE\SYSTEM", "AmIBlueCon", "Yes");
            Assert.True(Helper.Helper.AmIBlueCon());
            Registry.SetValue(@"HKEY_LOCAL_MACHINE\SYSTEM", "AmIBlueCon", "No");
            Assert.False(Helper.Helper.AmIBlueCon());
            Registry.LocalMachine.OpenSubKey("SYSTEM", true).DeleteValue("AmIBlueCon");
        }
    }
}
