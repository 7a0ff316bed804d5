using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Security.Principal;
using System.Text;
using System.Windows.Forms;

namespace QUALERIO.Function
{
    /// <summary>
    /// Class that holds various constant values that are used in the whole application.
    /// </summary>
    public class Constants
    {
        #region Event
        /// <summary>
        /// Display data for one erase method, copied from the per-method dictionaries. The
        /// constructor indexes each dictionary directly, so a method value missing from any of them
        /// throws KeyNotFoundException.
        /// </summary>
        public struct TMethod
        {
            public readonly string Name;
            public readonly string Description;
            public readonly NativeMethods.ESafeEraseMethode Method;
            public readonly int HelpId;
            public readonly string Cycles;

            /// <summary>
            /// Reads five dictionaries; MethodTranslations, MethodCycles and MethodHelpIds build a
            /// new dictionary on every access, so each TMethod costs three fresh allocations.
            /// </summary>
            public TMethod(NativeMethods.ESafeEraseMethode method)
            {
                Method = method;
                Name = MethodTranslations[method];
                Description = MethodBriefDescriptions[method];
                HelpId = MethodHelpIds[method];
                Cycles = MethodCycles[method];
            }
            public override string ToString()
            {
                return Name;
            }
        }
        /// <summary>
        /// Pairs a display name with its method value so a list or combo box can bind DisplayMember
        /// and ValueMember to the two properties.
        /// </summary>
        public class MethodClass
        {
            public MethodClass(string methodName, NativeMethods.ESafeEraseMethode method)
            {
                MethodDisplayname = methodName;
                MethodValuename = method;
            }

            public string MethodDisplayname { get; set; }

            public NativeMethods.ESafeEraseMethode MethodValuename { get; set; }

            /// <summary>
            /// One entry per method in MethodTranslations. The list follows that dictionary's
            /// enumeration order, which for a freshly filled Dictionary with no removals is the
            /// insertion order there.
            /// </summary>
            public static ArrayList CreateDataSource()
            {
                ArrayList allMethods = new ArrayList();

                foreach (KeyValuePair<NativeMethods.ESafeEraseMethode, string> item in MethodTranslations)
                {
                    allMethods.Add(new MethodClass(item.Value, item.Key));
                }

                return allMethods;
            }
        }

        /// <summary>
        /// Result states of a work item.
        /// </summary>
        internal enum WorkResult
        {
            NONE = 0,
            SUCCESS = 1,
            WARNING = 2,
            ERROR = 3
        }

        /// <summary>
        /// Contains values that will be passed on the command line when starting .exe
        /// </summary>
        public static class CommandLineArgs
        {
            public static bool ReadFromSharedMemory { get; set; }
            public static string StartedFromThisFile { get; set; }
            public static bool RecyclerWiping { get; set; }
            public static bool StartInSilentMode { get; set; }
            public static bool DoAnalyseOnStart { get; set; }

            /// <summary>
            /// Flags are only ever set to true here, never reset, so calling this twice accumulates
            /// options. Matching uses the current culture and ignores case.
            /// </summary>
            public static void FillCommandLineArguments(IEnumerable<string> args)
            {
                FileInfo fi;

                foreach (string arg in args)
                {
                    if (arg.Equals(QUALERIO.Function.Properties.Resources.SilentModeCommandLineArgnument,
                                   StringComparison.CurrentCultureIgnoreCase))
                    {
                        StartInSilentMode = true;
                    }

                    if (arg.Equals(QUALERIO.Function.Properties.Resources.SharedMemoryReadCommandLineArgnument,
                                   StringComparison.CurrentCultureIgnoreCase))
                    {
                        ReadFromSharedMemory = true;
                    }

                    if (arg.Equals(QUALERIO.Function.Properties.Resources.EmptyTrashCommandLineArgument,
                                   StringComparison.CurrentCultureIgnoreCase))
                    {
                        RecyclerWiping = true;
                    }

                    if (arg.Equals(QUALERIO.Function.Properties.Resources.DoAnalyseOnStartCommandLineArgument,
                                   StringComparison.CurrentCultureIgnoreCase))
                    {
                        DoAnalyseOnStart = true;
                    }

                    // Any argument whose full path ends with the delete list extension starts
                    // silent mode and remembers that file. The last such argument wins.
                    if (SettingsClass.EnableDeleteLists)
                    {
                        // FileInfo resolves relative arguments against the current directory. It
                        // throws on arguments that are not valid paths, and that exception is not
                        // caught here.
                        fi = new FileInfo(arg);
                        // Only a path that ends with the extension counts as a match.
                        if (fi.FullName.EndsWith(DeleteListExtention()))
                        {
                            StartInSilentMode = true;
                            StartedFromThisFile = fi.FullName;
                        }
                    }
                }
            }
        }
        #endregion


        #region Constants

        /// <summary>
        /// The quick method if set, <c>null</c> otherwise.
        /// </summary>
        // ReSharper disable once InconsistentNaming
        public static NativeMethods.ESafeEraseMethode? QuickMethod = null;

        /// <summary>
        /// Value of QUALERIO Proffesional Edition.
        /// </summary>
        public const int QUALERIO_PRO_EDITION = 1;
        /// <summary>
        /// Value of QUALERIO Server Edition.
        /// </summary>
        public const int QUALERIO_SRV_EDITION = 2;
        /// <summary>
        /// Value of QUALERIO Workstation Edition.
        /// </summary>
        public const int QUALERIO_WKS_EDITION = 3;
        /// <summary>
        /// If a physical disk could not be found. This is the first int of the
        /// KeyValuePair.
        /// </summary>
        public const int DISKID_NOT_DEFINED = -1;

        /// <summary>
        /// Cached on first access by MethodBriefDescriptions. The strings are resolved in the UI
        /// culture current at that moment and are not refreshed later.
        /// </summary>
        private static Dictionary<NativeMethods.ESafeEraseMethode, string> _methodBriefDescriptions;

        #endregion


        #region Event-Handler
        /// <summary>
        /// Raised after the user has registered this application.
        /// </summary>
        public static event EventHandler<EventArgs> RegistrationData_Changed;
        #endregion


        #region Private data
        /// <summary>
        /// Empty until ProgramDataFolder is first read. After a failed create it holds the intended
        /// path, not the folder that was returned.
        /// </summary>
        private static string _programDataFolder;
        private static Dictionary<WorkResult, string> _workResultStrings;
        private static NativeMethods.REGISTRATIONDATA _registrationData;
        /// <summary>
        /// Zero means "not computed yet", so a computed limit of zero is never cached and is
        /// recomputed on every call.
        /// </summary>
        private static int _maxActionPossibleOneTime;
        #endregion


        #region Getter / Setter
        /// <summary>
        /// Built once on first access. Later culture changes do not affect the cached Warning and
        /// Error texts.
        /// </summary>
        internal static Dictionary<WorkResult, string> WorkResultStrings
        {
            get
            {
                if (_workResultStrings != null)
                {
                    return _workResultStrings;
                }

                // The initializers are lazy so this will not happen very often
                // ReSharper disable once UseObjectOrCollectionInitializer
                _workResultStrings = new Dictionary<WorkResult, string>
                                         {
                                             {WorkResult.NONE, string.Empty},
                                             {WorkResult.SUCCESS, "OK"},
                                             {WorkResult.WARNING, Strings.Warning},
                                             {WorkResult.ERROR, Strings.Error}
                                         };

                return _workResultStrings;
            }
        }
        /// <summary>
        /// This set the registration data.
        /// Please also notify other processes by using the SharedMemory class.
        /// </summary>
        public static NativeMethods.REGISTRATIONDATA RegistrationData
        {
            get
            {
                return _registrationData;
            }
            // Every known task recomputes its enabled state before the event fires, so handlers
            // see tasks already updated. Only this process is told; other processes are not
            // notified here.
            set
            {
                _registrationData = value;
                foreach (KeyValuePair<Guid, Function.Task.BaseTask> item in Function.Task.BaseTask.AllTasks)
                {
                    item.Value.UpdateEnabledState();
                }

                // Raise the RegistrationData_Changed event
                if (RegistrationData_Changed != null)
                {
                    // Raised with a null sender because the event is static.
                    RegistrationData_Changed(null, EventArgs.Empty);
                }
            }
        }
        /// <summary>
        /// Returns the version of this assembly by reading the
        /// AssemblyFileVersionAttribute if posible. Otherwiese
        /// 1.0.0.0 will be returned.
        /// </summary>
        public static string AssemblyFileVersion
        {
            // Reads the attribute from the assembly that defines Strings. That is not necessarily
            // the entry assembly.
            get
            {
                Assembly thisAssembly = Assembly.GetAssembly(typeof(Strings));

                object[] attributes = thisAssembly.GetCustomAttributes(typeof(AssemblyFileVersionAttribute), false);
                AssemblyFileVersionAttribute assemblyFileVersionAttribute = null;
                if (attributes.Length > 0)
                {
                    assemblyFileVersionAttribute = attributes[0] as AssemblyFileVersionAttribute;
                }

                if (assemblyFileVersionAttribute != null)
                {
                    return assemblyFileVersionAttribute.Version;
                }

                return new Version(1, 0).ToString();
            }
        }
        /// <summary>
        /// Returns the build version number from the AssemblyFileVersionAttribute if
        /// possible, zero otherwise.
        /// </summary>
        public static uint BuildAssemblyVersion
        {
            get
            {
                Assembly thisAssembly = Assembly.GetAssembly(typeof(Strings));

                object[] attributes = thisAssembly.GetCustomAttributes(typeof(AssemblyFileVersionAttribute), false);
                AssemblyFileVersionAttribute assemblyFileVersionAttribute = null;
                if (attributes.Length > 0)
                {
                    assemblyFileVersionAttribute = attributes[0] as AssemblyFileVersionAttribute;
                }

                if (assemblyFileVersionAttribute != null)
                {
                    string fileVersion = assemblyFileVersionAttribute.Version;
                    string[] fileVersionparts = fileVersion.Split('.');

                    // A version without a third part, such as "12.0", gives zero. A part above
                    // 65535 or a non-number throws in Convert.ToUInt16.
                    if (fileVersionparts.Length > 2)
                    {
                        return Convert.ToUInt16(fileVersionparts[2]);
                    }
                }

                return 0;
            }
        }
        /// <summary>
        /// This is an ordinary dictionary that can be easy
        /// filled into listboxes or combobox as datasource.
        /// </summary>
        public static Dictionary<NativeMethods.ESafeEraseMethode, string>
            MethodTranslations
        {
            // Returns a new dictionary on every read, so callers may change their copy freely. It
            // is also the list of methods that CreateDataSource offers.
            get
            {
                Dictionary<NativeMethods.ESafeEraseMethode, string> methodTranslations =
                    new Dictionary<NativeMethods.ESafeEraseMethode, string>
                        {
                            {NativeMethods.ESafeEraseMethode.semZeros,Strings.OverwriteWithZeros},
                            {NativeMethods.ESafeEraseMethode.semRandom, Strings.LowestSecurity},
                            {NativeMethods.ESafeEraseMethode.semNsa3, Strings.LowSecurity},
                            {NativeMethods.ESafeEraseMethode.semBsi, Strings.MediumSecurity},
                            {NativeMethods.ESafeEraseMethode.semNsa7, Strings.HighSecurity},
                            {NativeMethods.ESafeEraseMethode.semGutmann, Strings.HighestSecurity}
                        };

                return methodTranslations;
            }
        }
        /// <summary>
        /// This is an ordinary dictionary that can be easy
        /// filled into listboxes or combobox as datasource.
        /// </summary>
        public static Dictionary<NativeMethods.ESafeEraseMethode, string> MethodCycles
        {
            get
            {
                Dictionary<NativeMethods.ESafeEraseMethode, string> methodCycles =
                    new Dictionary<NativeMethods.ESafeEraseMethode, string>
                        {
                            {NativeMethods.ESafeEraseMethode.semZeros,Strings.OneCycle},
                            {NativeMethods.ESafeEraseMethode.semRandom, Strings.OneCycle},
                            {NativeMethods.ESafeEraseMethode.semNsa3, Strings.ThreeCycles},
                            {NativeMethods.ESafeEraseMethode.semBsi, Strings.SixCycles},
                            {NativeMethods.ESafeEraseMethode.semNsa7, Strings.SevenCycles},
                            {NativeMethods.ESafeEraseMethode.semGutmann, Strings.ThirtyFiveCycles}
                        };

                return methodCycles;
            }
        }
        /// <summary>
        /// This is an ordinary dictionary that can be easy
        /// filled into listboxes or combobox as datasource.
        /// </summary>
        public static Dictionary<NativeMethods.ESafeEraseMethode, string> MethodBriefDescriptions
        {
            // Unlike MethodTranslations and MethodCycles, this dictionary is cached and shared, so
            // changes made by a caller affect every later reader.
            get
            {
                if (_methodBriefDescriptions != null)
                {
                    return _methodBriefDescriptions;
                }

                _methodBriefDescriptions = new Dictionary<NativeMethods.ESafeEraseMethode, string>
                    {
                        {NativeMethods.ESafeEraseMethode.semZeros,Strings.OverwriteWithZerosBriefDescription},
                        {NativeMethods.ESafeEraseMethode.semRandom, Strings.LowestSecurityBriefDescription},
                        {NativeMethods.ESafeEraseMethode.semNsa3, Strings.LowSecurityBriefDescription},
                        {NativeMethods.ESafeEraseMethode.semBsi, Strings.MediumSecurityBriefDescription},
                        {NativeMethods.ESafeEraseMethode.semNsa7, Strings.HighSecurityBriefDescription},
                        {NativeMethods.ESafeEraseMethode.semGutmann, Strings.HighestSecurityBriefDescription}
                    };

                return _methodBriefDescriptions;
            }
        }

        /// <summary>
        /// This is an ordinary dictionary that can be easy
        /// filled into listboxes or combobox as datasource.
        /// </summary>
        public static Dictionary<NativeMethods.ESafeEraseMethode, int> MethodHelpIds
        {
            get
            {
                // Every method maps to the same help id 11.
                Dictionary<NativeMethods.ESafeEraseMethode, int> methodHelpIds =
                    new Dictionary<NativeMethods.ESafeEraseMethode, int>
                        {
                            {NativeMethods.ESafeEraseMethode.semZeros,11},
                            {NativeMethods.ESafeEraseMethode.semRandom, 11},
                            {NativeMethods.ESafeEraseMethode.semNsa3, 11},
                            {NativeMethods.ESafeEraseMethode.semBsi, 11},
                            {NativeMethods.ESafeEraseMethode.semNsa7, 11},
                            {NativeMethods.ESafeEraseMethode.semGutmann, 11}
                        };

                return methodHelpIds;
            }
        }
        /// <summary>
        /// Returns the file extension of delete lists.
        /// </summary>
        public static string DeleteListExtention()
        {
            return Properties.Resources.DeleteListExtention;
        }
        /// <summary>
        /// Returns the registry path of the publisher.
        /// </summary>
        public static string PublisherRegistryPath
        {
            get
            {
                return Properties.Resources.PublisherRegistryPath;
            }
        }
        /// <summary>
        /// Returns the major version number from the AssemblyFileVersionAttribute if
        /// possible, 1 otherwise.
        /// </summary>
        public static uint MajorAssemblyVersion
        {
            get
            {
                Assembly thisAssembly = Assembly.GetAssembly(typeof(Strings));

                object[] attributes = thisAssembly.GetCustomAttributes(typeof(AssemblyFileVersionAttribute), false);
                AssemblyFileVersionAttribute assemblyFileVersionAttribute = null;
                if (attributes.Length > 0)
                {
                    assemblyFileVersionAttribute = attributes[0] as AssemblyFileVersionAttribute;
                }

                if (assemblyFileVersionAttribute != null)
                {
                    string fileVersion = assemblyFileVersionAttribute.Version;
                    string[] fileVersionparts = fileVersion.Split('.');

                    if (fileVersionparts.Length > 1)
                    {
                        return Convert.ToUInt16(fileVersionparts[0]);
                    }
                }

                return 1;
            }
        }
        /// <summary>
        /// Returns the minor version number from the AssemblyFileVersionAttribute if
        /// possible, zero otherwise.
        /// </summary>
        public static uint MinorAssemblyVersion
        {
            get
            {
                Assembly thisAssembly = Assembly.GetAssembly(typeof(Strings));

                object[] attributes = thisAssembly.GetCustomAttributes(typeof(AssemblyFileVersionAttribute), false);
                AssemblyFileVersionAttribute assemblyFileVersionAttribute = null;
                if (attributes.Length > 0)
                {
                    assemblyFileVersionAttribute = attributes[0] as AssemblyFileVersionAttribute;
                }

                if (assemblyFileVersionAttribute != null)
                {
                    string fileVersion = assemblyFileVersionAttribute.Version;
                    string[] fileVersionparts = fileVersion.Split('.');

                    if (fileVersionparts.Length > 1)
                    {
                        return Convert.ToUInt16(fileVersionparts[1]);
                    }
                }

                return 0;
            }
        }
        /// <summary>
        /// Returns the path to the last generated html report.
        /// This path is in the program data folder.
        /// </summary>
        public static string PathToLastAnalyserReport
        {
            get
            {
                // The file name is the current user's SID, so each Windows user gets their own
                // report in the shared folder.
                return string.Format(@"{0}\{1}.html", ProgramDataFolder,
                                     WindowsIdentity.GetCurrent().User);
            }
        }
        /// <summary>
        /// Returns the current user delete list path. This path is in the program data folder.
        /// </summary>
        public static string PathToUserDeleteListFile
        {
            get
            {
                // Per-user delete list named by SID, e.g.
                // "<ProgramDataFolder>\S-1-5-21-...-1001.se".
                return string.Format(@"{0}\{1}.se", ProgramDataFolder,
                                     WindowsIdentity.GetCurrent().User);
            }
        }
        /// <summary>
        /// Returns the path to the log folder in the user's documents folder.
        /// </summary>
        public static string PathToSafeErasesMyDocumentsFolder
        {
            get
            {
                // The last segment is the bare major number, e.g. "12". ProgramDataFolder uses
                // "12.0" instead.
                return string.Format(@"{0}\{1}\{2}", Environment.GetFolderPath(Environment.SpecialFolder.Personal),
                                     AdditionalResources.GetString(QUALERIO.Function.Properties.Resources.PublisherProgramDataPath),
                                     MajorAssemblyVersion);
            }
        }
        /// <summary>
        /// Returns the path to the safe erases default log folder.
        /// </summary>
        public static string PathToSafeErasesDefaultLogFolder
        {
            get
            {
                return string.Format(@"{0}\Northwind Labs\Shred Suite\{1}.0\",
                                     Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                                     MajorAssemblyVersion);
            }
        }
        /// <summary>
        /// Returns the path to the clean delete list file, that will be created on first load.
        /// This path is in the program data folder.
        /// </summary>
        public static string PathToCleanDeleteListFile
        {
            // Same SID naming as the user delete list, with a "_cleanList" suffix.
            get
            {
                return string.Format(@"{0}\{1}_cleanList.se", ProgramDataFolder,
                                     WindowsIdentity.GetCurrent().User);
            }
        }
        /// <summary>
        /// Returns the product atribute version of the assembling assembly.
        /// </summary>
        public static string Product
        {
            get
            {
                // Uses the entry assembly. That is null when unmanaged code starts the process,
                // which yields an empty string.
                return RetrieveProduct(Assembly.GetEntryAssembly());
            }
        }
        /// <summary>
        /// The product name as shown to the user.
        /// </summary>
        public static string ProductName
        {
            get
            {
                return AdditionalResources.GetString(QUALERIO.Function.Properties.Resources.ProductName);
            }
        }
        /// <summary>
        /// The product name for labels whose text is escaped twice.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "double",
            Justification = "Referres to pressing two times of the same button")]
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes",
            Justification = "Is replaced")]
        public static string ProductNameForDoubleMnemonicLabels
        {
            get
            {
                // In label text "&&" shows a literal "&". Inserting "&&" before the first "&"
                // turns one ampersand into three, e.g. "A&B" becomes "A&&&B". Only the first
                // ampersand is handled.
                string productName = ProductName;
                int mnemonicPos = productName.IndexOf("&", StringComparison.Ordinal);
                if (mnemonicPos > -1)
                {
                    productName = productName.Insert(mnemonicPos, "&&");
                }

                return productName;
            }
        }
        /// <summary>
        /// The product name for labels that use mnemonics.
        /// </summary>
        public static string ProductNameForMnemonicLabels
        {
            get
            {
                // Doubles the first ampersand, e.g. "A&B" becomes "A&&B". The label then shows
                // "A&B" instead of underlining B.
                string productName = ProductName;
                int mnemonicPos = productName.IndexOf("&", StringComparison.Ordinal);
                if (mnemonicPos > -1)
                {
                    productName = productName.Insert(mnemonicPos, "&");
                }

                return productName;
            }
        }
        /// <summary>
        /// The product name without ampersands.
        /// </summary>
        public static string ProductNameStripped
        {
            get
            {
                StringBuilder value = new StringBuilder(ProductName);
                value.Replace("&", String.Empty);

                return value.ToString();
            }
        }
        /// <summary>
        /// The product name followed by the installed edition.
        /// </summary>
        public static string ProductNameWithEdition
        {
            get
            {
                string strEdition;
                // Any edition value other than Pro or Workstation, including unknown ones, is
                // shown as the server edition.
                if (NativeMethods.GetInstalledProductEdition() == QUALERIO_PRO_EDITION)
                {
                    strEdition = AdditionalResources.GetString("ProfessionalEdition");
                }
                else
                {
                    strEdition = NativeMethods.GetInstalledProductEdition() == QUALERIO_WKS_EDITION
                                     ? AdditionalResources.GetString("WorkstationEdition")
                                     : AdditionalResources.GetString("ServerEdition");
                }

                return string.Format(@"{0} {1}", AdditionalResources.GetString(QUALERIO.Function.Properties.Resources.ProductName), strEdition);
            }
        }
        /// <summary>
        /// Returns the versioned publisher directory in the
        /// All Users Application Data folder. If it cannot be created,
        /// the All Users Application Data folder itself is returned.
        /// </summary>
        public static string ProgramDataFolder
        {
            get
            {
                // After the first read, even a failed one, the cached path is returned and the
                // folder is never checked or created again.
                if (!string.IsNullOrEmpty(_programDataFolder))
                {
                    return _programDataFolder;
                }

                string appData = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);

                string fileName = Path.Combine(appData, AdditionalResources.GetString(QUALERIO.Function.Properties.Resources.PublisherProgramDataPath));
                // Versioned subfolder such as "12.0", formatted with invariant culture so the
                // folder name is the same in every locale.
                fileName = Path.Combine(fileName,
                                        string.Format(CultureInfo.InvariantCulture, "{0}.0", MajorAssemblyVersion));
                // 248 characters is the classic .NET Framework directory length limit. Paths of
                // 248 or more are cut to 245 characters, which can split a folder name.
                if (fileName.Length > 247)
                {
                    // Directory too long
                    fileName = fileName.Substring(0, 245);
                }

                if (!Directory.Exists(fileName))
                {
                    try
                    {
                        Directory.CreateDirectory(fileName);
                    }
                    catch (Exception ex)
                    {
                        // After a failed create, this call and every later call return appData.
                        LogClass.LogException(ex);
                        // Set to something not null to prevent too many creating try's
                        _programDataFolder = appData;
                        return appData;
                    }
                }

                _programDataFolder = fileName;
                return fileName;
            }
        }
        #endregion


        #region Methods

        /// <summary>
        /// Returns the ProductAttribute of an assembly - may be empty.
        /// </summary>
        /// <param name="assemblyToCheck">If <c>null</c> the empty string will be
        /// returned.</param>
        public static string RetrieveProduct(Assembly assemblyToCheck)
        {
            if (assemblyToCheck == null)
            {
                return String.Empty;
            }

            // Direct cast of the attribute. An assembly without AssemblyProductAttribute throws
            // NullReferenceException here.
            return ((AssemblyProductAttribute)
                    Attribute.GetCustomAttribute(assemblyToCheck, typeof(AssemblyProductAttribute))).Product;
        }
        /// <summary>
        /// Resolves the value of the given method to the translated value.
        /// Empty string if not found.
        /// </summary>
        public static string GetMethodTranslationSafe(NativeMethods.ESafeEraseMethode methodToTranslate)
        {
            // Two reads of MethodTranslations build two separate dictionaries.
            if (MethodTranslations.ContainsKey(methodToTranslate))
            {
                return MethodTranslations[methodToTranslate];
            }

            return string.Empty;
        }
        /// <summary>
        /// Returns the MaxActionPossibleOneTime as int or the value of
        /// the eal - or 1 if in the Pro-Edition.
        /// </summary>
        public static int GetMaxActionPossibleOneTime()
        {
            if (_maxActionPossibleOneTime != 0)
            {
                return _maxActionPossibleOneTime;
            }

            // Pro is always limited to one action at a time. Other editions take the settings
            // value, where -1 asks the EAL for the real count.
            if (NativeMethods.GetInstalledProductEdition() == QUALERIO_PRO_EDITION)
            {
                _maxActionPossibleOneTime = 1;
            }
            else
            {
                _maxActionPossibleOneTime = SettingsClass.MaxActionPossibleOneTime;

                // -1 calls the eal to get real available drives
                if (_maxActionPossibleOneTime == -1)
                {
                    // If the EAL returns 0, nothing is cached, so the EAL is asked again on the
                    // next call.
                    _maxActionPossibleOneTime = NativeMethods.EAL.Instance.GetMaxActionPossible();
                }
            }

            return _maxActionPossibleOneTime;
        }
        #endregion
    }
}
