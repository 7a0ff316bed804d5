/*
 * Reports whether Firefox is installed by scanning the configured program list for an entry named
 * "Mozilla Firefox", matched case-insensitively, and looking up its installation folder.
 */
using QUALERIO.Function.Xml;
using System;

namespace QUALERIO.Function.Helper
{
    public class FireFoxHelper
    {

        public static bool CheckIfFirefoxIsInstalled()
        {
            var xmlPrograms = XmlPrograms.GetAllXmlPrograms();
            foreach (var program in xmlPrograms.XmlProgram)
            {
                if (program.Name.Equals("Mozilla Firefox", StringComparison.InvariantCultureIgnoreCase))
                {
                    // The detected major version is ignored; only the folder and the success flag
                    // decide the result.
                    XmlPrograms.GetProgramInstallationFolder(program.Name, program.ExecutableName, program.MajorVersionNumber, program.UninstallRegistryPublisher, out string installationFolder, out int? majorVersionNumber, out bool installationSuccessful);
                    if (!string.IsNullOrEmpty(installationFolder))
                    {
                        //Lässt sich ein MajorVersion finden und gibt es auch eine ausführbare Datei
                        if (installationSuccessful)
                        {
                            return true;
                        }
                    }
                }
            }
            // Reached when no entry matches or every matching entry lacks a folder or success.
            return false;
        }

    }
}
