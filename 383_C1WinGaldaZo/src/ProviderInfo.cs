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
			
			// The licence provider returns when the licence is valid and throws LicenseException when it
			// is not.
			bool valid = false;
			try
			{
				C1.Util.Licensing.ProviderInfo.Validate(type, instance);
				valid = true;
			}
			catch (LicenseException ex)
			{
				// Licence exceptions reach the caller, while any other failure counts as
				// unlicensed.
				throw ex;
			}
			catch
			{
			}
			// The OR keeps an earlier success, so a later failed check never clears it.
			_isLicensed |= valid;
		}

		internal static void Validate(Type type, object instance, Assembly callingAsm, string runtimeKey)
		{
			if (_isLicensed && LicenseManager.UsageMode == LicenseUsageMode.Runtime)
				return;

			bool valid = false;
			try
			{
				C1.Util.Licensing.ProviderInfo.Validate(type, instance, callingAsm, runtimeKey);
				valid = true;
			}
			catch (LicenseException ex)
			{
				throw ex;
			}
			catch
			{
			}
			_isLicensed |= valid;
		}
		#endregion

		/// <summary>Shows the about box of the control's product (the designers' About verb).</summary>
		internal static void ShowAboutBox(object instance)
		{
			C1.Util.Licensing.ProviderInfo.ShowAboutBox(instance);
		}
	}
}
