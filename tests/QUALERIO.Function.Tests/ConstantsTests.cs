/*
 * Checks Constants, AdditionalResources and BaseTask against the fresh registry and static state
 * that LibraryTest sets up before each test. It covers resource lookups, product names that follow
 * the machine's Edition value, version strings, the erase-method catalogue and command-line
 * parsing. It also covers the registration-change event, folder paths and the number of parallel
 * actions. Where a test changes a registry value that a cached static has already read, it calls
 * ClearCaches so that the next read goes back to the registry.
 */
using System;
using System.IO;
using System.Linq;
using Microsoft.Win32;
using QUALERIO.Function.Task;
using Xunit;
using Method = QUALERIO.Function.NativeMethods.ESafeEraseMethode;

namespace QUALERIO.Function.Tests
{
    public class ConstantsTests : LibraryTest
    {
        [Fact]
        public void ResourceLibraryGivesTextIconAndBitmap()
        {
            Assert.Equal("Workstation", AdditionalResources.GetString("WorkstationEdition"));
            Assert.Equal(16, AdditionalResources.GetIcon("PlaceholderIcon").Width);
            Assert.Equal(16, AdditionalResources.GetBitmap("PlaceholderBitmap").Height);
        }

        [Fact]
        public void UnknownResourceGivesNullTextButALoggedErrorForIconAndBitmap()
        {
            Assert.Null(AdditionalResources.GetString("NoSuchEntry"));
            // An unknown icon or bitmap name throws instead of returning null as GetString does,
            // and asking for a bitmap entry as an icon throws InvalidCastException.
            Assert.Throws<NullReferenceException>(() => AdditionalResources.GetIcon("NoSuchIcon"));
            Assert.Throws<NullReferenceException>(() => AdditionalResources.GetBitmap("NoSuchBitmap"));
            Assert.Throws<InvalidCastException>(() => AdditionalResources.GetIcon("PlaceholderBitmap"));
            // The failed icon lookup must leave its name in today's log file, read through
            // LibraryTest.ReadLog.
            Assert.Contains("NoSuchIcon", ReadLog());
        }

        [Fact]
        public void ProductNamesShowTheInstalledEdition()
        {
            // With no Edition value under the machine key, GetInstalledProductEdition falls back
            // to the Pro edition, so only the edition-qualified name carries the professional
            // suffix.
            Assert.Equal("Shred Suite", Constants.ProductName);
            Assert.Equal("Shred Suite", Constants.ProductNameForMnemonicLabels);
            Assert.Equal("Shred Suite", Constants.ProductNameForDoubleMnemonicLabels);
            Assert.Equal("Shred Suite", Constants.ProductNameStripped);
            Assert.Equal("Shred Suite Professional", Constants.ProductNameWithEdition);
            // No ClearCaches runs between these reads, so the test expects ProductNameWithEdition
            // to read the Edition value again each time: 3 gives the workstation name and 2 the
            // server name.
            Registry.SetValue(MachineKey, "Edition", "3");
            Assert.Equal("Shred Suite Workstation", Constants.ProductNameWithEdition);
            Registry.SetValue(MachineKey, "Edition", "2");
            Assert.Equal("Shred Suite Server", Constants.ProductNameWithEdition);
        }

        [Fact]
        public void VersionsComeFromTheLibrarysFileVersion()
        {
            // The three numeric parts are the first three fields of the file version; the fourth
            // field is not compared.
            Assert.Equal("12.0.1.0", Constants.AssemblyFileVersion);
            Assert.Equal(new uint[] { 12, 0, 1 },
                         new[] { Constants.MajorAssemblyVersion, Constants.MinorAssemblyVersion, Constants.BuildAssemblyVersion });
            // Product names the test assembly here, whereas RetrieveProduct on the library's own
            // assembly gives the product name, and a null assembly gives an empty string instead
            // of throwing.
            Assert.Equal("QUALERIO.Function.Tests", Constants.Product);
            Assert.Equal("Shred Suite", Constants.RetrieveProduct(typeof(Constants).Assembly));
            Assert.Equal(string.Empty, Constants.RetrieveProduct(null));
        }

        [Fact]
        public void MethodCatalogueDescribesEachMethod()
        {
            // A TMethod gathers name, pass count, help id and the brief description from
            // MethodBriefDescriptions for one enum value.
            var gutmann = new Constants.TMethod(Method.semGutmann);
            Assert.Equal("Highest security (35 passes)", gutmann.Name);
            Assert.Equal("35 passes", gutmann.Cycles);
            Assert.Equal(11, gutmann.HelpId);
            Assert.Equal(Constants.MethodBriefDescriptions[Method.semGutmann], gutmann.Description);

            // CreateDataSource returns a non-generic collection, hence the Cast; it lists all six
            // methods in enum declaration order.
            var dataSource = Constants.MethodClass.CreateDataSource().Cast<Constants.MethodClass>().ToList();
            Assert.Equal(new[] { Method.semZeros, Method.semRandom, Method.semNsa3, Method.semBsi, Method.semNsa7, Method.semGutmann },
                         dataSource.Select(item => item.MethodValuename).ToArray());
            Assert.Equal("Overwrite with zeros", dataSource[0].MethodDisplayname);
            Assert.Equal("1 pass", Constants.MethodCycles[Method.semRandom]);
            Assert.Equal("Lowest security (random data)", Constants.GetMethodTranslationSafe(Method.semRandom));
            // An undefined enum value such as 99 gives an empty string rather than throwing.
            Assert.Equal(string.Empty, Constants.GetMethodTranslationSafe((Method)99));
        }

        [Fact]
        public void CommandLineSwitchesMatchInAnyCase()
        {
            // Switches match regardless of letter case, and without a file argument
            // StartedFromThisFile stays null.
            Constants.CommandLineArgs.FillCommandLineArguments(new[] { "/SILENT", "/SharedMemory", "/emptyTrash", "/Analyse" });

            Assert.True(Constants.CommandLineArgs.StartInSilentMode);
            Assert.True(Constants.CommandLineArgs.ReadFromSharedMemory);
            Assert.True(Constants.CommandLineArgs.RecyclerWiping);
            Assert.True(Constants.CommandLineArgs.DoAnalyseOnStart);
            Assert.Null(Constants.CommandLineArgs.StartedFromThisFile);
        }

        [Fact]
        public void DeleteListFileStartsSilentModeOnlyWhileDeleteListsAreEnabled()
        {
            // The file is never created, so a path with the delete-list extension counts without
            // existing on disk. While EnableDeleteLists has its default false, the argument is
            // ignored.
            string deleteList = Path.Combine(Path.GetTempPath(), "weekly.se");
            Constants.CommandLineArgs.FillCommandLineArguments(new[] { deleteList });
            Assert.False(Constants.CommandLineArgs.StartInSilentMode);
            Assert.Null(Constants.CommandLineArgs.StartedFromThisFile);

            // Once delete lists are enabled, the same argument turns on silent mode and is kept as
            // StartedFromThisFile.
            SettingsClass.EnableDeleteLists = true;
            Constants.CommandLineArgs.FillCommandLineArguments(new[] { deleteList });
            Assert.True(Constants.CommandLineArgs.StartInSilentMode);
            Assert.Equal(deleteList, Constants.CommandLineArgs.StartedFromThisFile);
        }

        [Fact]
        public void RegistrationChangeUpdatesEveryTaskBeforeTheEvent()
        {
            // Each new BaseTask adds itself to AllTasks and starts disabled, because the default
            // registration data is not registered.
            var tasks = new[] { new BaseTask(), new BaseTask() };
            Assert.All(tasks, task => Assert.Contains(task, BaseTask.AllTasks.Values));
            Assert.All(tasks, task => Assert.False(task.Enabled));
            bool[] seenByHandler = null;
            // The handler copies the Enabled states at the moment the event is raised. Its result
            // therefore shows whether every task was updated before the event fired.
            Constants.RegistrationData_Changed += (sender, e) => seenByHandler = tasks.Select(task => task.Enabled).ToArray();

            Constants.RegistrationData = new NativeMethods.REGISTRATIONDATA { IsRegistered = true };
            Assert.Equal(new[] { true, true }, seenByHandler);
            // Assigning the default struct makes the data unregistered again, and the handler then
            // sees both tasks disabled.
            Constants.RegistrationData = default(NativeMethods.REGISTRATIONDATA);
            Assert.Equal(new[] { false, false }, seenByHandler);
        }

        [Fact]
        public void FoldersAndPathsUseThePublisherPathAndMajorVersion()
        {
            // The ProgramData folder uses the publisher path and the major.minor version, 12.0.
            // The My Documents path uses only the major version, 12, and the default log folder
            // ends with a backslash.
            string programData = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                                              @"Northwind Labs\Shred Suite", "12.0");
            Assert.Equal(programData, Constants.ProgramDataFolder);
            // Reading ProgramDataFolder is expected to leave the folder on disk.
            Assert.True(Directory.Exists(programData));
            Assert.Equal(Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\Northwind Labs\Shred Suite\12",
                         Constants.PathToSafeErasesMyDocumentsFolder);
            Assert.Equal(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\Northwind Labs\Shred Suite\12.0\",
                         Constants.PathToSafeErasesDefaultLogFolder);
            Assert.Equal(".se", Constants.DeleteListExtention());
            Assert.Equal(@"Northwind Labs\Shred Suite", Constants.PublisherRegistryPath);
        }

        [Fact]
        public void ParallelActionsAreOneForProElseTheSettingOrTheEnginesDriveCount()
        {
            // With no Edition value the Pro edition applies, and the answer is 1 whatever the
            // stored setting of 4 says.
            Registry.SetValue(UserKey, "MaxActionPossibleOneTime", "4");
            Assert.Equal(1, Constants.GetMaxActionPossibleOneTime());

            // Caches are cleared so that the edition and the setting are read again; with edition
            // 2 the stored 4 is returned.
            ClearCaches();
            Registry.SetValue(MachineKey, "Edition", "2");
            Assert.Equal(4, Constants.GetMaxActionPossibleOneTime());

            ClearCaches();
            // With the value deleted, SettingsClass gives -1, and the count falls back to the
            // engine's number of ready fixed drives.
            Registry.CurrentUser.OpenSubKey(@"Software\Northwind Labs\Shred Suite\12", true).DeleteValue("MaxActionPossibleOneTime");
            Assert.Equal(NativeMethods.EAL.Instance.GetMaxActionPossible(), Constants.GetMaxActionPossibleOneTime());
        }
    }
}
