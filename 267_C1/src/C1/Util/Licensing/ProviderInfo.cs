/*
 * Validates component licenses in a fixed order. It first reuses a cached licensed result for
 * types of this assembly, then accepts trusted callers, and otherwise asks a shared
 * ProductLicenseProvider and turns its license key into a LicenseInfo. Results for this assembly's
 * types are cached in _gcLicenseInfo, which newLicenseStatus also falls back on. The about-box
 * methods forward to the component assembly when the instance comes from elsewhere.
 */
using System;
using System.ComponentModel;
using System.Reflection;

namespace C1.Util.Licensing
{
	/// <summary>
	/// License provider that validates the product and trial licenses of the components.
	/// </summary>
	internal class ProviderInfo : LicenseProvider
	{
		private static ProductLicenseProvider gcLicProvider = new ProductLicenseProvider();
		private static string _gcLicenseKey = null;
		internal static LicenseInfo _gcLicenseInfo = null;

		public override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions)
		{
			return Validate(type, instance);
		}

		internal static LicenseInfo Validate(Type type, object instance)
		{
			return Validate(type, instance, true);
		}

		internal static LicenseInfo Validate(Type type, object instance, bool showNagDialog)
		{
			return Validate(type, instance, showNagDialog, true);
		}

		internal static LicenseInfo Validate(Type type, object instance, bool showNagDialog, bool useAppDomainTest)
		{
			LicenseInfo licenseInfo = null;
			// Only types from this assembly read or write the cache, and a cached result
			// short-circuits only while it is licensed.
			bool isOwnAssembly = type != null && type.Assembly.FullName == Assembly.GetExecutingAssembly().FullName;
			if (isOwnAssembly && _gcLicenseInfo != null && _gcLicenseInfo.IsLicensed)
				return _gcLicenseInfo;

			if (AssemblyTrustAttribute.IsTrustedCaller())
				return new LicenseInfo(type, ItemKind.Default);

			// _gcLicenseKey holds an empty string only while the provider call runs, and
			// afterwards holds the product key when one is found.
			_gcLicenseKey = string.Empty;
			License license = gcLicProvider.GetLicense(LicenseManager.CurrentContext, type, instance, true);
			_gcLicenseKey = null;
			if (license != null)
			{
				string key = license.LicenseKey;
				// Product keys containing "Expired" throw. Trial keys containing it yield Primary
				// and other trial keys yield Default; the trial days then set on the result turn
				// it Primary at zero or below. Keys with neither prefix return null.
				if (key.StartsWith("Product License", StringComparison.Ordinal))
				{
					_gcLicenseKey = key;
					if (key.Contains("Expired"))
						throw new LicenseException(type);
					licenseInfo = new LicenseInfo(type, ItemKind.Default);
				}
				else if (key.StartsWith("Trial License", StringComparison.Ordinal))
				{
					if (key.Contains("Expired"))
						licenseInfo = new LicenseInfo(type, ItemKind.Primary);
					else
						licenseInfo = new LicenseInfo(type, ItemKind.Default);
					licenseInfo.DaysRemaining = gcLicProvider.GetTrialDaysLeft();
				}
			}
			else
			{
				throw new LicenseException(type);
			}

			if (isOwnAssembly)
				_gcLicenseInfo = licenseInfo;
			return licenseInfo;
		}

		internal static void _doBreak()
		{
		}

		internal static void Nag(Type type, LicenseInfo li, bool designTime)
		{
			_ = li.DaysRemaining;
			// Reading DaysRemaining first fixes its lazy value. A result never given days gets 31
			// when licensed, but 30 minus int.MaxValue otherwise, which is negative and throws.
			if ((designTime && li != null && !li.IsLicensed && li.IsExpired) || li.DaysRemaining <= 0)
				throw new LicenseException(li.TargetType);
		}

		internal static LicenseInfo Validate(Type type, object instance, Assembly callingAsm, string runtimeKey)
		{
			_doBreak();
			// Secondary counts as neither licensed nor expired. It is returned unless the calling
			// assembly carries the product attribute and the key has the expected prefix.
			if (!IsC1Assembly(callingAsm) || !runtimeKey.StartsWith("c1v01"))
				return new LicenseInfo(type, ItemKind.Secondary);
			return Validate(type, instance);
		}

		internal static LicenseInfo newLicenseStatus(LicenseInfo licInfo, string licenseKey)
		{
			if (licInfo == null && licenseKey != null)
				licInfo = _gcLicenseInfo;
			return licInfo;
		}

		internal static void ShowAboutBox(object instance)
		{
			if (gcLicProvider.GetDesignTimeLicense() == null && LicenseManager.UsageMode == LicenseUsageMode.Designtime)
			{
				// An instance from another assembly is handed reflectively to the same-named
				// method in the assembly of its nearest base type that carries the product
				// attribute.
				if (Assembly.GetExecutingAssembly() != instance.GetType().Assembly)
				{
					MethodInfo method = GetC1Type(instance).Assembly.GetType("C1.Util.Licensing.ProviderInfo").GetMethod("ShowAboutBox", BindingFlags.Static | BindingFlags.NonPublic, null, new Type[] { typeof(object) }, null);
					method?.Invoke(null, new object[] { instance });
					return;
				}
				if (gcLicProvider.GetDesignTimeLicense() == null && LicenseManager.UsageMode == LicenseUsageMode.Designtime)
					gcLicProvider.GetLicense(LicenseManager.CurrentContext, instance.GetType(), instance, false);
			}
			gcLicProvider.ShowAbout(instance);
		}

		private static void ShowAboutBox(Type type, LicenseInfo licInfo)
		{
			object instance = type.GetConstructor(Type.EmptyTypes).Invoke(new object[0]);
			gcLicProvider.ShowAbout(instance);
		}

		internal static void ShowAboutBox(Type type, LicenseInfo licInfo, bool designTime)
		{
			ShowAboutBox(type, null);
		}

		internal static Type GetC1Type(object instance)
		{
			for (Type t = instance.GetType(); t != null && t != typeof(object); t = t.BaseType)
			{
				if (IsC1Assembly(t.Assembly))
					return t;
			}
			return null;
		}

		private static bool IsC1Assembly(Assembly asm)
		{
			// Matches on the attribute's type name alone, so a class of that name in any namespace
			// counts.
			foreach (object attribute in asm.GetCustomAttributes(false))
			{
				if (attribute.GetType().Name == "C1ProductInfoAttribute")
					return true;
			}
			return false;
		}
	}
}
