/*
 * Tracks whether a component type is licensed by asking LicenseChecker for a LicenseInfo and
 * caching the outcome in two flags that the properties expose. A validator built with a key uses
 * the key-aware check, but only when Validate is also given an assembly; otherwise the plain check
 * runs. Until Validate is called, IsLicensed reports the constructor's value, which is true by
 * default.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using C1.Util.Licensing;

namespace C1.Win.DorviRoBase
{
	/// <summary>
	/// Zusammenfassung für LicenseValidator.
	/// </summary>
	internal class LicenseValidator
	{
		#region Felder -------------------------------------------------------------------------------------
		
		private string licenseKey = "none";
		private bool isLicensed = true;
		private License license = null;
		private bool isRunningAtRuntime = false;

		#endregion

		#region Konstruktoren ------------------------------------------------------------------------------
						
		internal LicenseValidator(){}

		internal LicenseValidator(bool licensed)
		{
			isLicensed = licensed;
		}

		internal LicenseValidator(string key)
		{
			licenseKey = key;
		}

		#endregion

		#region Eigenschaften ------------------------------------------------------------------------------

		internal bool IsLicensed
		{
			get
			{
				return isLicensed;
			}
		}

		internal bool IsRunningAtRuntime
		{
			get
			{
				return isRunningAtRuntime;
			}
		}

		#endregion

		#region Funktionen ---------------------------------------------------------------------------------

		internal void Validate(Type type, object instance)
		{
			this.Validate(type, instance, null);
		}

		internal void Validate(Type type, object instance, Assembly assembly)
		{
			LicenseInfo info = null;

			if (licenseKey == "none"
				|| assembly == null)
			{
				info = LicenseChecker.Validate(type, instance);
			}
			else
			{
				info = LicenseChecker.Validate(type, instance, assembly, licenseKey);
			}
			
			if (info != null)
			{
				// A type counts as licensed when its info is unrestricted, or when it is
				// restricted but valid; a null info below also counts as licensed.
				isLicensed = ! (info.IsRestricted()) || info.IsValid;
				// True only when there is no entry assembly and the license manager is not in
				// design-time mode; a null info leaves this flag unchanged.
				isRunningAtRuntime = ((Assembly.GetEntryAssembly() == null) && ! (LicenseManager.UsageMode == LicenseUsageMode.Designtime));
			}
			else
			{
				isLicensed = true;
			}
		}

		internal string LicenseKey()
		{
			return licenseKey;
		}

		#endregion

		internal void ReleaseLicense()
		{
            if (license != null)
            {
                license.Dispose();
                license = null;
            }
		}
	}
}
