/*
 * Wraps the shared licensing validator for this assembly and keeps one static flag, used by both
 * overloads, that records whether any check has succeeded.
 */
using C1.Util.Licensing;
using System;
using System.ComponentModel;
using System.Reflection;

namespace C1.Win.CalviNix
{
	internal static class ProviderInfo
	{
		/// <summary>
		/// Once a check returns a valid license this flag is never cleared, so later runtime-mode
		/// calls return at once without validating again.
		/// </summary>
		private static bool _isLicensed;

		internal static void Validate( Type type, object instance )
		{
			if( _isLicensed && LicenseManager.UsageMode == LicenseUsageMode.Runtime )
				return;

			LicenseInfo info = null;
			try
			{
				// A LicenseException passes through to the caller; any other failure is recorded
				// as an unlicensed result instead of propagating.
				info = global::C1.Util.Licensing.ProviderInfo.Validate( type, instance );
			}
			catch( LicenseException ex )
			{ throw ex; }
			catch
			{ info = new LicenseInfo( type, LicenseStatus.Unlicensed ); }

			_isLicensed |= info.IsValid;			
		}

		internal static void Validate( Type type, object instance, Assembly callingAsm, string runtimeKey )
		{
			if( _isLicensed && LicenseManager.UsageMode == LicenseUsageMode.Runtime )
				return;

			LicenseInfo info = null;
			try
			{
				info = global::C1.Util.Licensing.ProviderInfo.Validate( type, instance, callingAsm, runtimeKey );
			}
			catch( LicenseException ex )
			{ throw ex; }
			catch
			{ info = new LicenseInfo( type, LicenseStatus.Unlicensed ); }

			_isLicensed |= info.IsValid;

		}
	}
}
