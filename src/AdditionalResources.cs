/*
 * Loads a resource assembly from the application's startup folder and reads strings, icons and
 * bitmaps from it by name. The two static fields hold the loaded assembly and the ResourceManager
 * built over its first embedded resource, and every getter shares them. Each getter passes any
 * exception to LogClass.LogException and rethrows it, so the caller still sees the original error.
 */
using System;
using System.Resources;
using System.Reflection;
using System.IO;
using System.Windows.Forms;
using System.Drawing;


namespace QUALERIO.Function
{
    /// <summary>
    /// Static access to text, icons and pictures in QUALERIORes.dll beside the program.
    /// InitAdditionalResources must run before any getter, or the getters fail on a null
    /// _resourceManager, log it and rethrow.
    /// </summary>
    public class AdditionalResources
    {

        private static ResourceManager _resourceManager;
        private static Assembly _resourcesAssembly;
        public static void InitAdditionalResources()
        {
            // Assembly.LoadFile needs an absolute path, so the name is joined to the startup
            // folder rather than left relative to the current directory.
            string absoluteResPath = Path.Combine(Application.StartupPath,"QUALERIORes.dll");
            _resourcesAssembly = Assembly.LoadFile(absoluteResPath);





            if (_resourcesAssembly == null)
                throw new ArgumentNullException("Resources Assembly not found!");

            if (_resourcesAssembly.GetManifestResourceNames().Length == 0)
                throw new ArgumentException("No Resources in additionalresources DLL!");

            // Only the first manifest resource is used, and its last extension is cut off to give
            // the base name that ResourceManager expects: for example "App.Strings.resources"
            // becomes "App.Strings".
            string resourceFileName = _resourcesAssembly.GetManifestResourceNames()[0].Substring(0, _resourcesAssembly.GetManifestResourceNames()[0].LastIndexOf('.'));


            _resourceManager = new ResourceManager(resourceFileName, _resourcesAssembly);





        }

        public static string GetString(string resourceName)
        {
            try
            {
                // An unknown name returns null here instead of throwing, unlike GetIcon and
                // GetBitmap.
                return _resourceManager.GetString(resourceName);
            }
            catch (Exception ex)
            {


                LogClass.LogException(ex);
                throw;
            }
        }
        public static Icon GetIcon(string resourceName)
        {
            try
            {
                // A stored object that is not an Icon fails the cast with InvalidCastException,
                // while a missing name gives null and is rejected below.
                var iconResource = (Icon)_resourceManager.GetObject(resourceName);

                if (iconResource == null)
                    throw new NullReferenceException("No Bitmap exist " + resourceName);

                return iconResource;
            }
            catch (Exception ex)
            {


                LogClass.LogException(ex);
                throw;
            }
        }
        public static Bitmap GetBitmap(string resourceName)
        {
            try
            {
                // The missing-name check works the same way as in GetIcon, and the message
                // includes the requested name.
                var bitmap = (Bitmap)_resourceManager.GetObject(resourceName);

                if (bitmap == null)
                    throw new NullReferenceException("No Bitmap exist " + resourceName);

                return bitmap;
            }
            catch (Exception ex)
            {


                LogClass.LogException(ex);
                throw;
            }
        }
    }
}
