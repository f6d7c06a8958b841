/*
 * Reports whether the running operating system is at least a given Windows version, comparing
 * Environment.OSVersion against fixed version numbers. Each property works out its answer on first
 * read, keeps it in a nullable field and returns the kept value on later reads.
 */
using System;

namespace C1.Win.TouchToolKit
{
    static class SystemVersionHelper
    {
        /// <summary>
        /// Null until UpToWindows8 is first read.
        /// </summary>
        static bool? _upToWindow8;
        public static bool UpToWindows8
        {
            get
            {
                if (!_upToWindow8.HasValue)
                {
                    // Version 6.2 or higher counts; for example 6.1 gives false here, while
                    // UpToWindows7 gives true for it.
                    if (System.Environment.OSVersion.Version >= new Version(6, 2))
                    {
                        _upToWindow8 = true;
                    }
                    else
                    {
                        _upToWindow8 = false;
                    }
                }
                return _upToWindow8.Value;
            }
        }
        static bool? _upToWindow7;
        public static bool UpToWindows7
        {
            get
            {
                if (!_upToWindow7.HasValue)
                {
                    // Compares major and minor, so 6.0 gives false and 6.1 or 10.0 give true.
                    if (System.Environment.OSVersion.Version >= new Version(6, 1))
                    {
                        _upToWindow7 = true;
                    }
                    else
                    {
                        _upToWindow7 = false;
                    }
                }
                return _upToWindow7.Value;
            }
        }

        static bool? _upToVista;
        public static bool UpToVista
        {
            get
            {
                if (!_upToVista.HasValue)
                {
                    // Only the major number is checked, so any 6.x or later gives true.
                    if (System.Environment.OSVersion.Version.Major >= 6)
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
