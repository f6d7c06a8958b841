/*
 * Defines the licensable product identities and a cached detector that tells whether the code runs
 * in a designer or at run time. C1Product supplies defaults and reads its version from the
 * assembly that contains this code. Each subclass supplies a fixed Guid, a display name and a code
 * string, and several classes share one code while differing in Guid. C1LicenseUsageMode works out
 * the usage mode once, on the first read of IsRunTime or IsDesignTime. As a side effect, it may
 * switch the license manager to a design-time context.
 */
namespace GrapeCity.Common
{
    using System;
    using System.Reflection;
    using System.Security.Cryptography;
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Windows.Forms;

    /// <summary>
    /// Base product with an empty Guid, an empty name and a null code until a subclass overrides
    /// them.
    /// </summary>
    internal class C1Product : Product
    {
        #region Overrides of Product
        /// <summary>
        /// Gets a unique identifier for this product.
        /// </summary>
        /// <value></value>
        public override Guid Guid
        {
            get { return Guid.Empty; }
        }

        /// <summary>
        /// Gets the name of this product.
        /// </summary>
        /// <value></value>
        public override string Name
        {
            get { return String.Empty; }
        }

        /// <summary>
        /// Gets this product's version.
        /// </summary>
        /// <value></value>
        public override Version Version
        {
            get
            {
                // GetExecutingAssembly returns the assembly holding this code, so every product
                // subclass reports that assembly's version, not the caller's.
                Assembly thisAssembly = Assembly.GetExecutingAssembly();
                return thisAssembly.GetName().Version;
            }
        }
        #endregion

        /// <summary>
        /// The base returns null, and subclasses return either one code or a comma-separated list.
        /// </summary>
        public virtual string C1Code
        {
            get
            {
                return null;
            }
        }
    }

    // The product types. Each must return a unique guid.
    // Note! These guids must not change EVER!
    internal class C1WPFProduct : C1Product
    {
        public override Guid Guid
        {
            // A new Guid is parsed on each read. The parsed values compare equal, so callers can
            // compare products by value.
            get { return new Guid("c02c28b7-1c24-4109-8eb3-f99c3905f3f1"); }
        }

        public override string Name
        {
            get { return "VelteNor WPF Edition"; }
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
            get { return new Guid("da3d5d14-691f-4908-aa3c-fd3239734232"); }
        }

        public override string Name
        {
            get { return "VelteNor WinForms Edition"; }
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
            get { return new Guid("839e1737-f256-46ea-b391-50da451c13a4"); }
        }

        public override string Name
        {
            get { return "VelteNor ASP.NET MVC Edition"; }
        }

        public override string C1Code
        {
            get
            {
                return "AH";
            }
        }
    }

    internal class C1AspNetWebFormsProduct : C1Product
    {
        public override Guid Guid
        {
            get { return new Guid("66129dc3-6206-4481-af49-00d38c22db2d"); }
        }

        public override string Name
        {
            get { return "VelteNor ASP.NET WebForms Edition"; }
        }

        public override string C1Code
        {
            get
            {
                return "S9,AW";
            }
        }
    }

    internal class C1WinUIProduct : C1Product
    {
        public override Guid Guid
        {
            get { return new Guid("2a3824b1-d97d-4084-9803-135f20af54e6"); }
        }

        public override string Name
        {
            get { return "VelteNor WinUI Edition"; }
        }

        public override string C1Code
        {
            get
            {
                return "WU";
            }
        }
    }

    internal class C1SEProduct : C1Product
    {
        public override Guid Guid
        {
            get { return new Guid("331cf6cd-b73c-429f-ba79-fa2f85eebd68"); }
        }

        public override string Name
        {
            get { return "VelteNor Studio Enterprise"; }
        }

        public override string C1Code
        {
            get
            {
                return "SE,SU";
            }
        }
    }

    internal class C1WinFormsDataServices : C1Product
    {
        public override Guid Guid
        {
            get { return new Guid("44f06ce6-f604-4c52-9e69-a00cf1af27fb"); }
        }

        public override string Name
        {
            get { return "VelteNor WinForms Data Services Edition"; }
        }

        public override string C1Code
        {
            get
            {
                return "WD";
            }
        }
    }

    // JP V2 Product
    internal class C1WPFProductJP : C1Product
    {
        public override Guid Guid
        {
            get { return new Guid("4327EAF8-AA02-40A6-B9F6-3D007C039055"); }
        }

        public override string Name
        {
            get { return "VelteNor WPF Edition JP"; }
        }

        public override string C1Code
        {
            get
            {
                // Shares its code with the matching class above, so only the Guid and name tell
                // the two apart.
                return "S6";
            }
        }
    }

    internal class C1WinformProductJP : C1Product
    {
        public override Guid Guid
        {
            get { return new Guid("1E2DD705-CD7C-42CE-8098-C4717DF794B1"); }
        }

        public override string Name
        {
            get { return "VelteNor WinForms Edition JP"; }
        }

        public override string C1Code
        {
            get
            {
                return "S8";
            }
        }
    }

    internal class C1AspNetProductJP : C1Product
    {
        public override Guid Guid
        {
            get { return new Guid("B78FAC6C-CC85-4A78-A08F-FF3556EDFA97"); }
        }

        public override string Name
        {
            get { return "VelteNor ASP.NET MVC Edition JP"; }
        }

        public override string C1Code
        {
            get
            {
                return "AH";
            }
        }
    }

    internal class C1AspNetWebFormsProductJP : C1Product
    {
        public override Guid Guid
        {
            get { return new Guid("b874b8f2-1dae-4095-9c10-a4494c370216"); }
        }

        public override string Name
        {
            get { return "VelteNor ASP.NET Web Forms Edition JP"; }
        }

        public override string C1Code
        {
            get
            {
                return "S9,AW";
            }
        }
    }

    internal class C1WinUIProductJP : C1Product
    {
        public override Guid Guid
        {
            get { return new Guid("7f8926f2-7304-4284-8fe2-b0c0874bdd6b"); }
        }

        public override string Name
        {
            get { return "VelteNor WinUI Edition JP"; }
        }

        public override string C1Code
        {
            get
            {
                return "WU";
            }
        }
    }

    internal class C1SEProductJP : C1Product
    {
        public override Guid Guid
        {
            get { return new Guid("154B86E3-6B5B-4B2E-ACDC-91D24D249879"); }
        }

        public override string Name
        {
            get { return "VelteNor Studio Enterprise JP"; }
        }

        public override string C1Code
        {
            get
            {
                return "SE,SU";
            }
        }
    }

    internal static class C1LicenseUsageMode
	{
		/// <summary>
		/// Cached mode: 0 means not yet determined, 1 means run time and -1 means design time.
		/// </summary>
		private static int usageMode = 0;

		private static void setUsageMode()
		{
			// Detection runs only once. After that the cached value is returned, even if the
			// license manager's mode changes later.
			if (usageMode == 0)
			{
				// The license manager's own design-time flag settles the mode at once and skips
				// the probes.
				if (LicenseManager.UsageMode == LicenseUsageMode.Designtime)
				{
					usageMode = -1;
				}
				else
				{
					// Run time is the starting guess. Each probe below runs only when the earlier
					// ones found no designer, and an exception from a probe is swallowed and
					// counts as false.
					usageMode = 1; // assume Runtime UsageMode

				bool desiTime = false;

				desiTime = IsDesignerEntryAssembly();
				if (!desiTime)
				{
					try
					{
						desiTime = DevEnvDesignTime();
					}
					catch
					{
					}
				}
				if (!desiTime)
				{
					try
					{
						desiTime = AppDomainDesignTime();
					}
					catch
					{
					}
				}

				if (desiTime)
				{
					usageMode = -1;
					try
					{
						// Later LicenseManager calls use this design-time context. If setting it
						// fails, the mode still stays at design time.
						LicenseManager.CurrentContext = new DesigntimeLicenseContext();
					}
					catch
					{
					}
				}
			}
			}
		}

		internal static bool IsDesignerEntryAssembly()
		{
			// True when the full name starts with the given name and ends with the given public
			// key token, both compared case-insensitively. Because a full name ends with its
			// token, an unsigned assembly, whose token is null, never matches. Any exception
			// yields false.
			bool isAssembly(string asmFullName, string name, string pktoken)
			{
				bool result = false;
				try
				{
					result = asmFullName.StartsWith(name, StringComparison.OrdinalIgnoreCase) &&
						asmFullName.EndsWith(pktoken, StringComparison.OrdinalIgnoreCase);
				}
				catch
				{
				}

				return result;
			}

			bool ret = false;

			// GetEntryAssembly can return null, for example when managed code is hosted from
			// unmanaged code, and then no name is tested.
			string entryAssemName = Assembly.GetEntryAssembly()?.FullName;
			if (!string.IsNullOrEmpty(entryAssemName))
			{
				// Example: an entry assembly whose name starts with a listed prefix but is signed
				// with a different key, or is unsigned, does not count as a designer host.
				ret = isAssembly(entryAssemName, "XDesProc", "b03f5f7f11d50a3a")
					|| isAssembly(entryAssemName, "WpfSurface", "b03f5f7f11d50a3a")
					|| isAssembly(entryAssemName, "DesignToolsServer", "31bf3856ad364e35")
					|| isAssembly(entryAssemName, "testhost", "b03f5f7f11d50a3a")
					|| isAssembly(entryAssemName, "UserControlTestContainer", "b03f5f7f11d50a3a");
			}

			return ret;
		}

		private static bool AppDomainDesignTime()
		{
			bool ret = false;
			try
			{
				// Without a domain manager the type name is null, so CompareOrdinal returns
				// nonzero and the result is false.
				ret = string.CompareOrdinal(AppDomain.CurrentDomain.DomainManager?.GetType().Name, "VsAppDomainManager") == 0;
			}
			catch
			{
			}
			return ret;
		}

		private static bool DevEnvDesignTime()
		{
			bool ret = false;
			try
			{
				// This is a substring match, so any process whose name merely contains the listed
				// text also counts.
				ret = Process.GetCurrentProcess().ProcessName.IndexOf("devenv", StringComparison.OrdinalIgnoreCase) > -1;
			}
			catch
			{
			}
			return ret;
		}

		internal static bool IsRunTime
		{
			get
			{
				// Each read runs detection first. Once it has run, exactly one of IsRunTime and
				// IsDesignTime is true.
				setUsageMode();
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
}
