/*
 * Loads the library's additional resources and parses the arguments into
 * Constants.CommandLineArgs. It then prints the parsed switches, the product name with its edition
 * and version, and one line per erase method. Last, each argument that names an existing folder
 * gets its recursive file count and total size.
 */
using System;
using System.IO;
using System.Linq;
using QUALERIO.Function;
using QUALERIO.Function.Helper;
using QUALERIO.Function.Xml;

/// <summary>
/// A short example of a program that starts the library and uses its calls.
/// </summary>
internal static class Example
{
    private static void Main(string[] args)
    {
        AdditionalResources.InitAdditionalResources();
        Constants.CommandLineArgs.FillCommandLineArguments(args);
        Console.WriteLine("Silent mode: {0}, shared memory: {1}, empty trash: {2}, analyse on start: {3}",
                          Constants.CommandLineArgs.StartInSilentMode, Constants.CommandLineArgs.ReadFromSharedMemory,
                          Constants.CommandLineArgs.RecyclerWiping, Constants.CommandLineArgs.DoAnalyseOnStart);
        if (Constants.CommandLineArgs.StartedFromThisFile != null)
        {
            Console.WriteLine("Delete list: {0}", Constants.CommandLineArgs.StartedFromThisFile);
        }

        Console.WriteLine("{0}, version {1}", Constants.ProductNameWithEdition, Constants.AssemblyFileVersion);

        // Each key of MethodTranslations becomes a TMethod. The method equal to
        // SettingsClass.StdMethod, which a policy value can override, is marked with an asterisk.
        foreach (NativeMethods.ESafeEraseMethode method in Constants.MethodTranslations.Keys)
        {
            var tMethod = new Constants.TMethod(method);
            Console.WriteLine("{0} {1}, {2}: {3}", method == SettingsClass.StdMethod ? "*" : " ",
                              tMethod.Name, tMethod.Cycles, tMethod.Description);
        }

        foreach (string folder in args.Where(Directory.Exists))
        {
            // The listing also holds folder entries, so only File entries are counted; a tree with
            // one file in the root and one in a subfolder counts 2.
            int fileCount = Helper.GetFilesOfFoldersRecursive(folder, false, false)
                                  .Count(item => item.Type == XmlFileSystemObjectType.File);
            Console.WriteLine("{0}: {1} files, {2}", folder, fileCount,
                              Helper.GetReadableFileSize(Helper.GetDirectorySize(folder, false)));
        }
    }
}
