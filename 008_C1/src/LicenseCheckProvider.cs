using System;
using System.ComponentModel;
using System.Reflection;
using System.Reflection.Emit;
using Microsoft.Win32;
using C1.Util.Licensing;

#region LicenseCheckProvider

/// <summary>
/// License provider for controls that require a design-time license.
/// </summary>
internal class LicenseCheckProvider : LicenseProvider
{
	//--------------------------------------------------------------------
	#region ** fields

	static bool _shownToUser;

	#endregion
	//--------------------------------------------------------------------
	#region ** overrides

	/// <summary>
	/// Returns a license given a LicenseContext, type, and instance.
	/// </summary>
	public override System.ComponentModel.License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions)
	{
		return ResolveLicenseDefault(type, instance);
	}

	#endregion
	//--------------------------------------------------------------------
	#region ** internal stuff

	static internal LicenseResult ResolveLicenseDefault(Type type, object instance)
	{
		return ResolveLicense(type, instance, true);
	}

	static internal LicenseResult ResolveLicense(Type type, object instance, bool allowUserFeedback)
	{
		LicenseContext context = LicenseManager.CurrentContext;
		bool isDesignMode = _IsDesignMode(context);

		LicenseResult license = isDesignMode 
			? LookupLicense(type, context)
			: ResolveLicenseFromKeyLocator(type, context);

		if (!license.Valid)
		{
			if (isDesignMode && context.UsageMode != LicenseUsageMode.Designtime)
			{
				_shownToUser = true;
			}
			if (!isDesignMode && _IsLocalhost(instance))
			{
				_shownToUser = true;
				license.ShowDesignerString = true;
			}

			// don't validate during design mode..
			if (!isDesignMode && !_shownToUser)
			{
				// check for local registry key....
				try
				{
					string licKey = "Software\\VelteNor\\RuntimeLicenseCheck";
					using (RegistryKey rkeyRead = Registry.LocalMachine.OpenSubKey(licKey, false))
					{
						if (rkeyRead != null)
						{
							// the key alone is not enough: a stored license must also be valid
							LicenseResult lic = LookupLicense(type, context);
							if (lic.Valid)
							{
								_shownToUser = true;
							}
						}
					}
				}
				catch
				{
					// ignore any sort of error here...
				}
			}
			if (!license.Valid && !_shownToUser)
			{
				if (allowUserFeedback && Environment.UserInteractive)
				{
					try
					{
						// this may block while the dialog is open
						RecordUsage(type, license, isDesignMode);
						_shownToUser = true;
					}
					catch
					{
						// eat any exceptions; don't show message...
					}
				}
				if (!_shownToUser)
				{
					// throw license with isvalid = false...
					license.ThrowNotSupported = true;
					_shownToUser = true;
				}
			}
		}
		return license;
	}

	/// <summary>
	/// Ensures that a license nag is only shown to the developer once a day.
	/// </summary>
	static internal void RecordUsage(Type type, LicenseResult license, bool isDesignMode)
	{
		string appKeyText = string.Format("nag_{0}", type.Assembly).GetHashCode().ToString();
		string appKeyValue = DateTime.Today.ToShortDateString().GetHashCode().ToString();
		string appKey = appKeyText + appKeyValue;
		string writeKey = "Software\\VelteNor\\UsageData";

		// do nothing if the nag has been shown in the last day...
		if (license.Issues > 0)
		{
			if (string.IsInterned(appKey) != null)
			{
				return;
			}

			try
			{
				using (RegistryKey rkeyRead = Registry.CurrentUser.OpenSubKey(writeKey, false))
				{
					if (rkeyRead != null)
					{
						string appValue = rkeyRead.GetValue(appKeyText) as string;
						if (appValue == appKeyValue)
						{
							return;
						}
					}
				}
			}
			catch
			{
				// eat exceptions...
			}
		}

		ShowUsageAboutForm(type, license, isDesignMode);

		// add new registry key, or overwrite...
		if (isDesignMode)
		{
			string.Intern(appKey);
			try
			{
				using (RegistryKey rkeyWrite = Registry.CurrentUser.CreateSubKey(writeKey))
				{
					if (rkeyWrite != null)
					{
						rkeyWrite.SetValue(appKeyText, appKeyValue);
					}
				}
			}
			catch
			{
				// eat exceptions silently...
			}
		}
	}

	/// <summary>
	/// Creates a license result according to the given key value.
	/// </summary>
	static internal LicenseResult ValidateLicenseKey(Type type, object instance, Assembly asm, string keyValue)
	{
		if (!_HasProductInfoAttributes(asm))
		{
			return new LicenseResult(type, LicenseStatus.None);
		}
		LicenseKey license;
		try
		{
			license = new LicenseKey();
			license._SetLicenseKey(keyValue);
			Assembly a = type.Assembly;
			foreach (C1ProductInfoAttribute attr in a.GetCustomAttributes(typeof(C1.Util.Licensing.C1ProductInfoAttribute), true))
			{
				if (attr.ProductCode == license.ProductCode)
				{
					return new LicenseResult(type, LicenseStatus.Runtime, license);
				}
			}
		}
		catch
		{
		}
		return new LicenseResult(type, LicenseStatus.None);
	}

	/// <summary>
	/// Loads the license key stored for the type and saves it in the passed context.
	/// </summary>
	static internal LicenseResult LookupLicense(Type type, LicenseContext context)
	{
		LicenseKey license = LicenseKey._Load(type);
		if (license == null)
		{
			return new LicenseResult(type, LicenseStatus.None);
		}
		if (license.Locked)
		{
			return new LicenseResult(type, LicenseStatus.Designer, license);
		}
		if (context != null)
		{
			context.SetSavedLicenseKey(type, license.Key);
		}
		return new LicenseResult(type, LicenseStatus.Runtime, license);
	}

	/// <summary>
	/// Gets a license key from the entry assembly or, failing that, from any other loaded assembly.
	/// </summary>
	static internal LicenseResult ResolveLicenseFromKeyLocator(Type type, LicenseContext context)
	{
		Assembly asm = Assembly.GetEntryAssembly();
		string keyValue = LicenseKeyLocator._GetDesignerLicense(context, type, asm);
		if (keyValue == null)
		{
			Assembly[] asms = AppDomain.CurrentDomain.GetAssemblies();
			Array.Reverse(asms);
			foreach (Assembly af in asms)
			{
				if (af is AssemblyBuilder)
				{
					continue; // Don't bother looking in dynamically created code
				}
				keyValue = LicenseKeyLocator._GetDesignerLicense(context, type, af);
				if (keyValue != null)
				{
					break;
				}
			}
		}
		if (keyValue == null)
		{
			return new LicenseResult(type, LicenseStatus.None);
		}
		else
		{
			try
			{
				LicenseKey license = new LicenseKey();
				license._SetLicenseKey(keyValue);
				return new LicenseResult(type, LicenseStatus.Runtime, license);
			}
			catch
			{
				// invalid license key; fall through
			}
			return new LicenseResult(type, LicenseStatus.None);
		}
	}

	/// <summary>
	/// Finds the licensed type of an instance and shows its about box.
	/// </summary>
	/// <param name="obj">The thing you want to launch an about dialog for.</param>
	static internal void ShowAboutForObject(Object obj)
	{
		Type type = FindLicensedType(obj);
		if (type != null)
		{
			_ShowAboutBox(type, null);
		}
	}

	static private void _ShowAboutBox(Type type, LicenseResult license)
	{
		using (AboutForm form = new AboutForm(type, license))
		{
			form.ShowDialog();
		}
	}

	static internal void ShowUsageAboutForm(Type type, LicenseResult license, bool isDesignMode)
	{
		using (AboutForm form = new AboutForm(type, license, isDesignMode))
		{
			form.ShowDialog();
		}
	}

	/// <summary>
	/// Walk the tree to find the C1 class.
	/// </summary>
	/// <param name="obj">What to look at.</param>
	/// <returns>A type, or null.</returns>
	static internal Type FindLicensedType(object obj)
	{
		// walk the class ancestry and see if any of the parent assemblies
		// contain a c1productinfoattribute...
		// this doesn't support full dependency analysis.

		Type t = obj.GetType();

		while (t != null && t != typeof(object))
		{
			if (_HasProductInfoAttributes(t.Assembly))
			{
				return t;
			}
			t = t.BaseType;
		}
		return null;
	}

	/// <summary>
	/// Searches the provided assembly for any c1productinfoattributes.
	/// </summary>
	/// <param name="a">The asm to check.</param>
	/// <returns>True if present.</returns>
	static private bool _HasProductInfoAttributes(Assembly a)
	{
		object[] atts = a.GetCustomAttributes(false);
		foreach (Attribute att in atts)
		{
			if (att.GetType().Name == "C1ProductInfoAttribute")
			{
				return true;
			}
		}
		return false;
	}

	// checks whether the request URL reachable from the instance points to localhost
	static private bool _IsLocalhost(object instance)
	{
		try
		{
			string[] parts = "Context.Request.Url".Split(new[] { '.' });
			BindingFlags bf = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

			foreach (string part in parts)
			{
				if (instance != null)
				{
					PropertyInfo pi = instance.GetType().GetProperty(part, bf);
					if (pi != null)
					{
						instance = pi.GetValue(instance, null);
					}
				}
			}
			if (instance != null)
			{
				string val = instance.ToString();
				return val.StartsWith("http://localhost", StringComparison.OrdinalIgnoreCase);
			}
		}
		catch
		{
		}
		return false;
	}

	static private bool _IsDesignMode(LicenseContext context)
	{
		if (context.UsageMode == LicenseUsageMode.Designtime)
		{
			return true;
		}
		try
		{
			return _IsDevdiv();
		}
		catch
		{
		}
		return false;
	}

	static private bool _IsDevdiv()
	{
		if (System.Environment.Version.Major >= 2)
		{
			AppDomainManager mgr = AppDomain.CurrentDomain.DomainManager;
			if (mgr != null)
			{
				string mgrType = mgr.ToString();
				return
					mgrType.StartsWith("Microsoft.VisualStudio.") &&
					mgrType.EndsWith(".VsAppDomainManager");
			}
		}
		return false;
	}

	#endregion
	//--------------------------------------------------------------------
}

#endregion
