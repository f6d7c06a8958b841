using System;
using System.ComponentModel;
using System.Reflection;
using System.Security.Cryptography;

namespace C1.Win.GaldaZo
{
	///<summary>Performs license validation for the controls</summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	internal static class ProviderInfo
	{
		/// <summary>
		/// Once set, this flag stays set for the life of the process.
		/// </summary>
		private static bool _isLicensed = false;

		#region Licensing

		internal static void Validate(Type type, object instance)
		{
			// Validation is skipped only at runtime after a success. In design mode, the check
			// runs on every call.
			if (_isLicensed && LicenseManager.UsageMode == LicenseUsageMode.Runtime)
				return;
			
			C1.Util.Licensing.LicenseInfo p = null;
			try
			{
				p = C1.Util.Licensing.ProviderInfo.Validate(type, instance);
			}
			catch (LicenseException ex)
			{
				// Licence exceptions reach the caller, while any other failure counts as
				// unlicensed.
				throw ex;
			}
			catch
			{
				p = new C1.Util.Licensing.LicenseInfo(type, C1.Util.Licensing.LicenseStatus.Unlicensed);
			}
			// The OR keeps an earlier success, so a later failed check never clears it.
			_isLicensed |= p.IsValid;
		}

		internal static void Validate(Type type, object instance, Assembly callingAsm, string runtimeKey)
		{
			if (_isLicensed && LicenseManager.UsageMode == LicenseUsageMode.Runtime)
				return;

			C1.Util.Licensing.LicenseInfo p = null;
			try
			{
				p = C1.Util.Licensing.ProviderInfo.Validate(type, instance, callingAsm, runtimeKey);
			}
			catch (LicenseException ex)
			{
				throw ex;
			}
			catch
			{
				p = new C1.Util.Licensing.LicenseInfo(type, C1.Util.Licensing.LicenseStatus.Unlicensed);
			}
			_isLicensed |= p.IsValid;
		}
		#endregion
	}
}
