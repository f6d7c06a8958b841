using System;

using System.ComponentModel;
using System.ComponentModel.Design;
using System.Security;
using System.Diagnostics;
using System.Reflection;
using System.Security.Permissions;

/// <summary>
/// Provides information on whether app runs in design-time environment or not.
/// </summary>
static class DesignTimeDetector
{
	/// <summary>
	/// 1 means there is no designtime.
	/// -1 means there is.
	/// 0 means unknown.
	/// </summary>
	static int _noDesignTime;

	static void Initialize()
	{
		// The result is cached: after the first call the value is 1 or -1 and later calls return
		// at once.
		if (_noDesignTime == 0)
		{
			if (LicenseManager.UsageMode == LicenseUsageMode.Designtime)
			{
				// Early return, so in this case LicenseManager.CurrentContext is left as it is.
				_noDesignTime = -1;
				return;
			}

			// Runtime is assumed until one of the probes below finds a designer or test host.
			_noDesignTime = 1;

			bool runDetected = false;

			// vs's known design host
			runDetected = IsDesignTimeHost();

			if (!runDetected)
			{
				try
				{
					// Each probe runs only if the earlier ones found nothing; exceptions count as
					// not found.
					runDetected = IsProcess_Vs();
				}
				catch { }
			}

			if (!runDetected)
			{
				try
				{
					runDetected = IsAdPm_Vs();
				}
				catch {}
			}

			if (runDetected)
			{
				_noDesignTime = -1;
				try
				{
					// If setting the context fails, the design-time flag still stays -1.
					LicenseManager.CurrentContext = new DesigntimeLicenseContext();
				}
				catch { }
			}
		}
	}

	/// <summary>
	/// Determines whether the current process is a design-time tools process or not.
	/// </summary>
	internal static bool IsDesignTimeHost()
	{
		bool runDetected = false;

		// Assembly.GetEntryAssembly() may return null
		string asmName = Assembly.GetEntryAssembly()?.FullName;
		if (asmName == null)
		{
			// Fallback is the module file name, such as "testhost.exe"; it carries no public key
			// token.
			asmName = Process.GetCurrentProcess()?.MainModule?.ModuleName;
		}
		
		if (!string.IsNullOrEmpty(asmName))
		{
			runDetected =
				MatchesAssembly(asmName, "XDesProc", "b03f5f7f11d50a3a") || // XAML designer process
				MatchesAssembly(asmName, "WpfSurface", "b03f5f7f11d50a3a") || // WPF designer process XAML hosting process
				MatchesAssembly(asmName, "DesignToolsServer", "31bf3856ad364e35") || // WPF designer process data context hosting process
				MatchesAssembly(asmName, "testhost", "b03f5f7f11d50a3a") ||
				MatchesAssembly(asmName, "UserControlTestContainer", "b03f5f7f11d50a3a") ||
				"testhost.exe".Equals(asmName) //VStest host - no strong name
				;
		}

		return runDetected;
	}

	/// <summary>
	/// Determines whether the current app domain is a VS app domain or not.
	/// </summary>
	private static bool IsAdPm_Vs()
	{
		bool ret = false;
		try
		{
			System.AppDomainManager manager = AppDomain.CurrentDomain.DomainManager;
			string domainName = manager?.GetType().Name;
			// Compares only the simple type name; with no domain manager domainName is null and
			// the result is false.
			ret = String.CompareOrdinal(domainName, "VsAppDomainManager") == 0;
		}
		catch { }
		return ret;
	}

	/// <summary>
	/// Determines whether the current process is devenv.exe or not.
	/// </summary>
	private static bool IsProcess_Vs()
	{
		bool ret = false;
		try
		{
			// Substring match, so any process name that contains "devenv" in any case counts.
			ret = Process.GetCurrentProcess().ProcessName.IndexOf("devenv", StringComparison.OrdinalIgnoreCase) > -1;
		}
		catch { }
		return ret;
	}

	internal static bool IsRuntime
	{
		get
		{
			Initialize();

			return _noDesignTime == 1;
		}
	}

	internal static bool IsDesignTime
	{
		get
		{
			Initialize();

			return _noDesignTime == -1;
		}
	}


	/// <summary>
	/// Determines whether an assembly name contains the specified name and public key token.
	/// </summary>
	/// <param name="asmFullName">The assembly name to check.</param>
	/// <param name="name">Assembly name.</param>
	/// <param name="pktoken">Public key token.</param>
	/// <returns>True if a match was found.</returns>
	internal static bool MatchesAssembly(string asmFullName, string name, string pktoken)
	{
		bool ret = false;
		try
		{
			// Prefix and suffix test on a full name such as "XDesProc, ...,
			// PublicKeyToken=b03f5f7f11d50a3a"; a null name throws here and yields false.
			ret = (asmFullName.StartsWith(name, StringComparison.OrdinalIgnoreCase)
				&& asmFullName.EndsWith(pktoken, StringComparison.OrdinalIgnoreCase));
		}
		catch { }
		return ret;
	}
}
