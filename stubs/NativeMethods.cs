// Stand-in for the interop class of the product's native erase engine, which can't be had here.
// It holds only the members that the library calls: the erase methods, the registration data, the
// installed edition (read from the installation's registry value) and the engine's drive count.
using System;
using System.IO;
using System.Linq;
using Microsoft.Win32;

namespace QUALERIO.Function
{
    public static class NativeMethods
    {
        public enum ESafeEraseMethode
        {
            semZeros,
            semRandom,
            semNsa3,
            semBsi,
            semNsa7,
            semGutmann
        }

        /// <summary>
        /// Registration data of the installation; the default value is not registered.
        /// </summary>
        public struct REGISTRATIONDATA
        {
            public bool IsRegistered;
        }

        /// <summary>
        /// The edition that the installation records in the value "Edition" under the per-machine
        /// publisher key; missing or unparsable gives the Pro edition.
        /// </summary>
        public static int GetInstalledProductEdition()
        {
            object edition = Registry.GetValue(@"HKEY_LOCAL_MACHINE\Software\" + Constants.PublisherRegistryPath, "Edition", null);
            return int.TryParse(Convert.ToString(edition), out int value) ? value : Constants.QUALERIO_PRO_EDITION;
        }

        public class EAL
        {
            public static EAL Instance { get; } = new EAL();

            /// <summary>
            /// The number of ready fixed drives of this machine.
            /// </summary>
            public int GetMaxActionPossible()
            {
                return DriveInfo.GetDrives().Count(drive => drive.DriveType == DriveType.Fixed && drive.IsReady);
            }
        }
    }
}
