/*
 * Sets the shared base for every test class: the constructor resets the registry and static state,
 * and Dispose clears the registry again. Tests run one at a time for the whole assembly, because
 * all of them share the same registry keys, log folder and static fields.
 */
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace QUALERIO.Function.Tests
{
    /// <summary>
    /// Each test starts and ends with empty product keys (user, policies, machine), the log folder
    /// set beside the test exe, and the statics of SettingsClass and Constants forgotten, as in a
    /// new process, so that no test depends on another's order.
    /// </summary>
    public abstract class LibraryTest : IDisposable
    {
        /// <summary>
        /// The user key ends in the major version and the policies key in major.minor plus
        /// Settings. The machine key carries no version.
        /// </summary>
        protected const string UserKey = @"HKEY_CURRENT_USER\Software\Northwind Labs\Shred Suite\12";
        protected const string PoliciesKey = @"HKEY_CURRENT_USER\Software\Policies\Northwind Labs\Shred Suite\12.0\Settings";
        protected const string MachineKey = @"HKEY_LOCAL_MACHINE\Software\Northwind Labs\Shred Suite";
        protected static readonly string LogFolder = Path.Combine(Application.StartupPath, "logs");

        protected LibraryTest()
        {
            // The registry is cleared first and LogDirectory is then set. Caches are cleared after
            // that, so SettingsClass rereads the log folder before the resources are loaded.
            ClearRegistry();
            Registry.SetValue(UserKey, "LogDirectory", LogFolder);
            ClearCaches();
            AdditionalResources.InitAdditionalResources();
        }

        public void Dispose()
        {
            ClearRegistry();
        }

        private static void ClearRegistry()
        {
            // Passing false means a missing key is not an error, so the first test and Dispose
            // both work on a clean registry.
            Registry.CurrentUser.DeleteSubKeyTree(@"Software\Northwind Labs\Shred Suite", false);
            Registry.CurrentUser.DeleteSubKeyTree(@"Software\Policies\Northwind Labs\Shred Suite", false);
            Registry.LocalMachine.DeleteSubKeyTree(@"Software\Northwind Labs\Shred Suite", false);
        }

        protected static void ClearCaches()
        {
            // Every private static field of the three classes that is neither readonly nor const
            // is set to null. Lazily cached values are then loaded again from the registry, as in
            // a new process.
            foreach (Type type in new[] { typeof(SettingsClass), typeof(Constants), typeof(Constants.CommandLineArgs) })
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.NonPublic))
                {
                    if (!field.IsInitOnly && !field.IsLiteral)
                    {
                        field.SetValue(null, null);
                    }
                }
            }
        }

        protected static string ReadLog()
        {
            // The log file is named by today's date in yyyy-MM-dd with no extension.
            string file = Path.Combine(LogFolder, DateTime.Today.ToString("yyyy-MM-dd", CultureInfo.CurrentCulture));
            // FileShare.ReadWrite lets the log be read while the library's writer still holds it
            // open.
            using (var stream = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (var reader = new StreamReader(stream))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
