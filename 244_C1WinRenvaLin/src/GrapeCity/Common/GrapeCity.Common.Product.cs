/*
 * Works out, once per process, whether code runs at design time or run time, and gives each
 * product edition a fixed identity. C1Product holds the defaults (empty Guid and name, null code,
 * version of the executing assembly), and the three subclasses override Guid, Name and C1Code with
 * constants. C1LicenseUsageMode keeps its verdict in a static int. The first read of IsRunTime or
 * IsDesignTime runs setUsageMode, which asks LicenseManager first and runs three host checks only
 * when it reports run time. After that the cached value is returned unchanged.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Diagnostics;
using System.Linq;
using System.Reflection;

namespace GrapeCity.Common
{
	internal class C1Product : Product
    {
        public override Guid Guid
        {
            get
            {
                return Guid.Empty;
            }
        }

        public override string Name
        {
            get
            {
                return string.Empty;
            }
        }

        public override Version Version
        {
            get
            {
                // The version is read from the assembly holding this code, so every subclass
                // reports the same version because none of them overrides it.
                return Assembly.GetExecutingAssembly().GetName().Version;
            }
        }

        public virtual string C1Code
        {
            get 
            {
                // The base class returns null, meaning no code; each edition subclass returns its
                // own fixed string.
                return null;
            }
        }
	}

    internal static class C1LicenseUsageMode
    {
        /// <summary>
        /// 0 - not inited, -1 - DesignTime, 1 - RunTime
        /// </summary>
        private static int usageMode = 0;

        private static void setUsageMode()
        {
            // Only the first call does any work. After it, usageMode is -1 or 1 and this block is
            // skipped.
            if (usageMode == 0)
            {
                if (LicenseManager.UsageMode == LicenseUsageMode.Designtime)
                {
                    usageMode = -1;
                }
                else
                {
                    // Run time is assumed first, and the checks below can only turn it into design
                    // time.
                    usageMode = 1;
                    bool bDesigntime = false;

                    // The checks run in order and stop at the first one that finds design time. An
                    // exception inside any check is swallowed and counts as false.
                    bDesigntime = IsDesignerEntryAssembly();

                    if (!bDesigntime)
                    {
                        try
                        {
                            bDesigntime = DevEnvDesignTime();
                        }
                        catch { }
                    }

                    if (!bDesigntime)
                    {
                        try
                        {
                            bDesigntime = AppDomainDesignTime();
                        }
                        catch { }
                    }

                    if (bDesigntime)
                    {
                        usageMode = -1;

                        try
                        {
                            // Setting this context makes later LicenseManager checks use
                            // design-time rules. If it throws, the error is ignored and usageMode
                            // stays -1.
                            LicenseManager.CurrentContext = new DesigntimeLicenseContext();
                        }
                        catch { }
                    }
                }
            }
        }

        /// <summary>
        /// Determines whether the entry assembly of the current AppDomain is 
        /// defined in a tool assembly loaded by the IDE.
        /// If that is the case, then the designer instance is created by 
        /// the Visual Studio IDE (devenv.exe).
        /// </summary>
        internal static bool IsDesignerEntryAssembly()
        {
            // Matches on the start of the full assembly name and its end, which in a full name
            // holds the public key token. For example, a name that starts with "testhost" and ends
            // with the given token matches, in any letter case.
            bool IsAssembly(string asmFullName, string name, string pktoken)
            {
                bool matches = false;
                try
                {
                    matches = asmFullName.StartsWith(name, StringComparison.OrdinalIgnoreCase) &&
                        asmFullName.EndsWith(pktoken, StringComparison.OrdinalIgnoreCase);
                }
                catch { }
                return matches;
            }

            bool rval = false;

            // In runtime, the current entry assembly is the executable assembly |
            // testhost.exe (when running from Visual Studio) | vs_host.exe (when running from VSIX deployment)
            string asmName = Assembly.GetEntryAssembly()?.FullName;

            // GetEntryAssembly can return null, for example when the entry point is unmanaged. The
            // null-conditional then leaves asmName null, and the result stays false.
            if (!string.IsNullOrEmpty(asmName))
            {
                rval = 
                    IsAssembly(asmName, "XDesProc", "b03f5f7f11d50a3a") ||
                    IsAssembly(asmName, "WpfSurface", "b03f5f7f11d50a3a") ||
                    IsAssembly(asmName, "DesignToolsServer", "31bf3856ad364e35") ||
                    IsAssembly(asmName, "testhost", "b03f5f7f11d50a3a") ||
                    IsAssembly(asmName, "UserControlTestContainer", "b03f5f7f11d50a3a");
            }

            return rval;
        }

        private static bool AppDomainDesignTime()
        {
            bool rval = false;

            try
            {
                // When DomainManager is null, the type name passed to CompareOrdinal is null,
                // which compares unequal, so the result stays false.
                rval = string.CompareOrdinal(AppDomain.CurrentDomain.DomainManager?.GetType().Name, "VsAppDomainManager") == 0;
            }
            catch { }

            return rval;
        }

        private static bool DevEnvDesignTime()
        {
            bool rval = false;
            try
            {
                // Any process whose name contains this text, in any letter case, counts as design
                // time.
                rval = Process.GetCurrentProcess().ProcessName.IndexOf("devenv", StringComparison.OrdinalIgnoreCase) > -1;
            }
            catch { }

            return rval;

        }

        internal static bool IsRunTime
        {
            get
            {
                setUsageMode();
                // Both properties run the same cached detection, so after the first read exactly
                // one of them is true.
                return usageMode == 1;
            }
        }

        internal static bool IsDesignTime
        {
            get
            {
                setUsageMode();
                return usageMode == -1;
            }
        }

    }

    internal class C1WPFProduct : C1Product
    {
        public override Guid Guid
        {
            get
            {
                return new Guid("c02c28b7-1c24-4109-8eb3-f99c3905f3f1");
            }
        }

        public override string Name
        {
            get
            {
                return "VelteNor WPF Edition";
            }
        }

        public override string C1Code
        {
            get
            {
                return "S6";
            }
        }
    }

    internal class C1WinformProduct : C1Product
    {
        public override Guid Guid
        {
            get
            {
                return new Guid("da3d5d14-691f-4908-aa3c-fd3239734232");
            }
        }

        public override string Name
        {
            get
            {
                return "VelteNor WinForms Edition";
            }
        }

        public override string C1Code
        {
            get
            {
                return "S8";
            }
        }
    }

    internal class C1AspNetProduct : C1Product
    {
        public override Guid Guid
        {
            get
            {
                return new Guid("839e1737-f256-46ea-b391-50da451c13a4");
            }
        }

        public override string Name
        {
            get
            {
                return "VelteNor ASP.NET MVC Edition";
            }
        }

        public override string C1Code
        {
            get
            {
                return "AH";
            }
        }
    }
}
