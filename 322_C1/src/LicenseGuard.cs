/*
 * Validates a type's license through ProviderInfo, in two overloads that differ only in the
 * provider assembly and name they pass. A static flag remembers whether any returned record had
 * IsNagSuppressed set; once it is set, later calls at runtime return at once.
 */
using System;
using System.Reflection;
using System.ComponentModel;

using C1.Util.Licensing;

// LicenseGuard
#region LicenseGuard

internal static class LicenseGuard
{
	private static bool _showWarning;

	internal static void ValidateLicense( Type type, Object instance )
	{
		if( _showWarning &&
			LicenseManager.UsageMode == LicenseUsageMode.Runtime )
			return;

		LicenseRecord pi = null;

		try
		{
			pi = ProviderInfo.Validate( type, instance );
		}
		catch( LicenseException lexc )
		{
			// A LicenseException reaches the caller, while any other failure is replaced by a
			// record built for the executing assembly.
			throw lexc;
		}
		catch
		{
			pi = new LicenseRecord( type, Assembly.GetExecutingAssembly() );
		}

		// The |= keeps the flag true once any call has seen a suppressed record.
		_showWarning |= pi.IsNagSuppressed;
	}

	internal static void ValidateLicense( Type licensee, Object instance, Assembly providerAssembly, string providerName )
	{
		if( _showWarning &&
			LicenseManager.UsageMode == LicenseUsageMode.Runtime )
			return;

		LicenseRecord pi = null;

		try
		{
			pi = ProviderInfo.Validate( licensee, instance,  providerAssembly, providerName );
		}
		catch( LicenseException lexc )
		{
			throw lexc;
		}
		catch
		{
			pi = new LicenseRecord( licensee, Assembly.GetExecutingAssembly() );
		}

		_showWarning |= pi.IsNagSuppressed;
	}
}
#endregion
