using System;
using System.Reflection;
using System.ComponentModel;

namespace C1.Win.DorviRoBase
{
	/// <summary>
	/// The class provides components with license attributes.
	/// </summary>
	internal class LicenseChecker
	{
		/// <summary>
		/// Holds a license released by Release.
		/// </summary>
		private License _license;
		private bool _needLicense = true;
		private bool _designTime;
		private string _productName = "none";

		/// <summary>
		/// Constructor.
		/// </summary>
		internal LicenseChecker()
		{
		}
		/// <summary>
		/// Constructor.
		/// For using in trial mode.
		/// </summary>
		internal LicenseChecker(bool needLicense)
		{
			_needLicense = needLicense;
		}
		/// <summary>
		/// Constructor.
		/// For using outside of Chart OCX.
		/// </summary>
		internal LicenseChecker(string productName)
		{
			_productName = productName;
		}

		/// <summary>
		/// Mark control as in trial mode if true.
		/// </summary>
		internal bool IsLicensed
		{
			get { return _needLicense; }
		}
		internal bool IsRuntimeRestricted
		{
			get { return _designTime; }
		}
		
		internal void Validate(Type type, object obj)
		{
			ValidateWithAssembly(type, obj, null);
		}
		internal void ValidateWithAssembly(Type type, object obj, Assembly assembly)
		{
			C1.Util.Licensing.LicenseResult k = null;
			// Without a product name or assembly, validation uses only the type and instance.
			if (_productName == "none" || null == assembly)
			{
				k = C1.Util.Licensing.LicenseProvider.Validate(type, obj);
			}
			else
			{
				// When the given assembly is this one, licensing is skipped and the component is
				// marked as restricted.
				if (assembly != null && assembly.Equals(Assembly.GetExecutingAssembly()))
				{
                    _needLicense = false;
					_designTime = true;
					return;
				}
				k = C1.Util.Licensing.LicenseProvider.Validate(type, obj, assembly, _productName);
			}
			if (k != null)
			{
				// A valid result from a bad install still counts as needing a license.
				_needLicense = !k.IsValid() || k.IsBadInstall();
				// Restricted when there is no entry assembly, as when hosted by a server, and the
				// component is not in design mode.
				_designTime = Assembly.GetEntryAssembly() == null && LicenseManager.UsageMode != LicenseUsageMode.Designtime;
			}
			else
				_needLicense = true;
		}
		internal string LicenseKey
		{
			get { return _productName; }
		}

		internal void Release()
		{
			if (_license != null)
			{
				_license.Dispose();
				_license = null;
			}
		}
	}
}
