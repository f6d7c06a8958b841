using System;

namespace C1.Win.TouchToolKit
{
    /// <summary>
    /// Indicates the Os version of the running enveriment
    /// </summary>
    internal static class SystemVersionHelper
    {
        /// <summary>
        /// Each flag is null until its property is first read, then caches the result for the life
        /// of the process.
        /// </summary>
        private static bool? _upToWindows8;
        private static bool? _upToWindows7;
        private static bool? _upToVista;

        /// <summary>
        /// Initializes the <see cref="SystemVersionHelper"/> class.
        /// </summary>
        static SystemVersionHelper()
        {
        }

        /// <summary>
        /// Gets a value indicating whether the current OS is or is higher than WKServer2012
        /// </summary>
        /// <value>
        /// <c>true</c> if [up to windows8]; otherwise, <c>false</c>.
        /// </value>
        public static bool UpToWindows8
        {
            get
            {
                if (_upToWindows8 == null)
                {
                    // Version 6.2 and above counts as true; for example 6.1 compares lower and
                    // yields false.
                    if (Environment.OSVersion.Version >= new Version(6, 2))
                    {
                        _upToWindows8 = true;
                    }
                    else
                    {
                        _upToWindows8 = false;
                    }
                }
                return _upToWindows8.Value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the current OS version is equal or higher than Win2008 R2 or Win7.
        /// </summary>
        /// <value>
        /// <c>true</c> if [up to windows7]; otherwise, <c>false</c>.
        /// </value>
        public static bool UpToWindows7
        {
            get
            {
                if (_upToWindows7 == null)
                {
                    // Version 6.1 and above counts as true, so 6.0 yields false while 6.2 yields
                    // true.
                    if (Environment.OSVersion.Version >= new Version(6, 1))
                    {
                        _upToWindows7 = true;
                    }
                    else
                    {
                        _upToWindows7 = false;
                    }
                }
                return _upToWindows7.Value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the current OS version is equal or higher than WS2008 or Vista.
        /// </summary>
        /// <value>
        /// <c>true</c> if [up to vista]; otherwise, <c>false</c>.
        /// </value>
        public static bool UpToVista
        {
            get
            {
                if (_upToVista == null)
                {
                    // Only the major number is tested, so any 6.x or later version yields true.
                    if (Environment.OSVersion.Version.Major >= 6)
                    {
                        _upToVista = true;
                    }
                    else
                    {
                        _upToVista = false;
                    }
                }
                return _upToVista.Value;
            }
        }
    }
}
