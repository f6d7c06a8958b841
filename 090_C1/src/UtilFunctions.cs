/*
 * Holds fixed link strings and decides, once per process, whether the code runs at design time or
 * at run time, caching the answer in a static field. IsRuntime and IsDesignTime both run the check
 * lazily on first read, and later reads return the cached state. The check treats any of these as
 * design time: the license manager's design-time mode, a known designer or test host entry
 * assembly, an IDE process name, or the IDE's app domain manager. In those host-based cases it
 * also switches the license context to a design-time one.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;

internal static class VelteNorLinks
{
	public static string GetStartedUrl
	{
		get
		{
			return "https://developer.vendor.example/get-started/";
		}
	}

	public static string GetStartedLink
	{
		get
		{
			return "https://developer.vendor.example/get-started/";
		}
	}

	public static string FaqUrl
	{
		get
		{
			return "https://developer.vendor.example/sales/faq/";
		}
	}

	public static string PricingUrl
	{
		get
		{
			return "http://developer.vendor.example/pricing";
		}
	}
	public static string OnlineLicenseDocsUrl
	{
		get
		{
			return "http://developer.vendor.example/docs/license/online-license/overview.html";
		}
	}
}
internal static class LicenseChecker
{

	static int _invalid = 0; // not checked yet: 0=not checked; 1=runtime; -1=design
	// check if we are at design time
	static void CheckDesignTime()
	{
		// The check runs only while the state is still 0, so its result, including any switch of
		// the license context, is fixed after the first call.
		if (_invalid == 0)
		{
			if (LicenseManager.UsageMode == LicenseUsageMode.Designtime)
			{
				_invalid = -1;
				return;
			}
			// Run time is assumed first and is overwritten only if one of the host checks below
			// matches.
			_invalid = 1;

			bool runtime = false;
			// check the host assembly first, then the Visual Studio process and finally the app domain manager
			runtime = IsTestHost();
			if (!runtime)
			{
				try
				{
					runtime = IsInVisualStudio();
				}
				catch { }
			}

			if (!runtime)
			{
				try
				{
					runtime = DesigntimeLicenseContext();
				}
				catch { }
			}

			if (runtime)
			{
				_invalid = -1; // design-time
				try
				{
					LicenseManager.CurrentContext = new System.ComponentModel.Design.DesigntimeLicenseContext();
				}
				catch { }
			}
		}
	}

	internal static bool IsTestHost()
	{
		bool result = false;
		var asmFullName = System.Reflection.Assembly.GetEntryAssembly()?.FullName;
		// With no managed entry assembly, the main module's file name is tested instead, so a bare
		// module name such as testhost.exe can then match.
		if (asmFullName == null)
		{
			asmFullName = System.Diagnostics.Process.GetCurrentProcess()?.MainModule?.ModuleName;
		}

		if (!string.IsNullOrEmpty(asmFullName))
		{
			result = MatchesAssemblyName(asmFullName, "XDesProc", "b03f5f7f11d50a3a") ||
					 MatchesAssemblyName(asmFullName, "WpfSurface", "b03f5f7f11d50a3a") ||
					 MatchesAssemblyName(asmFullName, "DesignToolsServer", "31bf3856ad364e35") ||
					 MatchesAssemblyName(asmFullName, "testhost", "b03f5f7f11d50a3a") ||
					 MatchesAssemblyName(asmFullName, "UserControlTestContainer", "b03f5f7f11d50a3a") ||
					 "testhost.exe".Equals(asmFullName);
		}

		return result;
	}

	internal static bool MatchesAssemblyName(string asmFullName, string name, string pktoken)
	{
		var result = false;
		try
		{
			// A match needs both the name as a prefix and the token as a suffix, compared ignoring
			// case; any exception yields false.
			result = asmFullName.StartsWith(name, StringComparison.OrdinalIgnoreCase) &&
					 asmFullName.EndsWith(pktoken, StringComparison.OrdinalIgnoreCase);
		}
		catch { }
		return result;
	}

	private static bool DesigntimeLicenseContext()
	{
		var result = false;
		try
		{
			result = (AppDomain.CurrentDomain.DomainManager?.GetType().Name == "VsAppDomainManager");
		}
		catch
		{
		}
		return result;
	}

	private static bool IsInVisualStudio()
	{
		var result = false;
		try
		{
			var pname = Process.GetCurrentProcess().ProcessName;
			result = pname.IndexOf("devenv", StringComparison.OrdinalIgnoreCase) > -1; // full framework running in VS
		}
		catch
		{
		}
		return result;
	}

	internal static bool IsRuntime
	{
		get
		{
			CheckDesignTime();
			return _invalid == 1;
		}
	}

	internal static bool IsDesignTime
	{
		get
		{
			CheckDesignTime();
			return _invalid == -1;
		}
	}
}
