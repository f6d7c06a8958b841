/*
 * Licensing provider that turns the result of a shared external license provider into a
 * LicenseInfo and shows the license dialog. GetLicense and the shorter Validate overloads all
 * reach the four-argument Validate. That overload returns a cached valid result for types of this
 * assembly, approves allowed callers outright, and otherwise maps the external license key text to
 * a status or throws LicenseException. The cached LicenseInfo and the last product key sit in
 * static fields shared by every call. The ShowAboutBox overloads hand an instance to the external
 * provider's dialog, forwarding through reflection to another assembly's ProviderInfo when needed.
 */
using System;
using System.ComponentModel;
using System.Reflection;

namespace C1.Util.Licensing
{
	using System.Security;
	using System.Security.Cryptography;
	using C1.Util.Localization;
    using GrapeCity.Common;
    using System.Linq;

    [System.Reflection.Obfuscation(ApplyToMembers = true, Exclude = true)]
	internal class ProviderInfo : LicenseProvider
	{
        // Runtime licensing for GA products
        // don't create parameter type Type for GC license provider instance performance issue on Designer serialization
        static C1GCWFLicenseProvider gcLicProvider = new C1GCWFLicenseProvider();
        /// <summary>
        /// Holds the key of the last license whose text starts with "Product License". It is empty
        /// during the external GetLicense call and null right after, so it stays null unless the
        /// key was a product key.
        /// </summary>
        static string _gcLicenseKey = null;
        /// <summary>
        /// Last result stored for types of this assembly; it is reused only while IsValid holds,
        /// and after a call it may be null or not valid.
        /// </summary>
        internal static LicenseInfo _gcLicenseInfo = null;

        /// <summary>
        /// context and allowExceptions are not passed on; validation goes through Validate with its
        /// default flags.
        /// </summary>
        public override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions)
		{
			// An instance of the requested type has been created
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
            LicenseInfo licInfo = null;
            // Only types declared in the executing assembly read or write the cache; other types
            // are validated afresh on every call.
            var isC1Type = type != null && type.Assembly.FullName == Assembly.GetExecutingAssembly().FullName;
            if (isC1Type)
            {
                if (_gcLicenseInfo != null && _gcLicenseInfo.IsValid)
                {
                    return _gcLicenseInfo;
                }
            }

            // A list of explicitly allowed callers to whom trial license should not apply.
            if (C1AllowedCallerAttribute.IsAllowedAssembly())
            {
                // no other processing will matter, and there will be no nag ever.
                return new LicenseInfo(type, LicenseStatus.Valid);
            }
            var licenseContext = LicenseManager.CurrentContext;

            string licenseKey = null;
            
            bool allowExceptions = true;
            _gcLicenseKey = string.Empty;
            // Throws LicenseException when no license comes back. Otherwise the key's leading text
            // picks the branch: "Product License" is valid unless it contains "Expired" (then it
            // throws), and "Trial License" maps to Expired or Valid and takes the remaining trial
            // days. Any other key leaves licInfo null, and null is returned.
            License gcLic = gcLicProvider.GetLicense(LicenseManager.CurrentContext, type, instance, allowExceptions);
            _gcLicenseKey = null;
            if (gcLic != null)
            {
                licenseKey = gcLic.LicenseKey;
                if(licenseKey.StartsWith("Product License", StringComparison.Ordinal))
                {
                    _gcLicenseKey = licenseKey;
                    if (licenseKey.Contains("Expired"))
                    {
                        throw new LicenseException(type);
                    }
                    else
                    {
                        licInfo = new LicenseInfo(type, LicenseStatus.Valid);
                    }
                }
                else if(licenseKey.StartsWith("Trial License", StringComparison.Ordinal))
                {
                    if(licenseKey.Contains("Expired"))
                    {
                        licInfo = new LicenseInfo(type, LicenseStatus.Expired);
                    }
                    else
                    {
                        licInfo = new LicenseInfo(type, LicenseStatus.Valid);
                    }
                    // The setter turns 0 into -1 and marks Expired for any value of 0 or less;
                    // e.g. 0 days remaining gives EvaluationDaysLeft -1 and status Expired even
                    // when the key text had no "Expired".
                    licInfo.EvaluationDaysLeft = gcLicProvider.GetTrialDaysRemaining();                       
                }
            }
            else
            {
                throw new LicenseException(type);
            }            

            if (isC1Type)
            {
                // Stored even when licInfo is null or expired, replacing any earlier entry.
                _gcLicenseInfo = licInfo;
            }
			return licInfo;
		}

        internal static void _doBreak()
        {
        }

        /// <summary>
        /// Throws LicenseException at design time for an expired license, and at any time when
        /// EvaluationDaysLeft is 0 or less; otherwise returns without effect.
        /// </summary>
        internal static void Nag(Type type, LicenseInfo li, bool designTime)
        {
            var evalDaysLeft = li.EvaluationDaysLeft;
            if ((designTime && li != null && !li.IsValid && li.IsExpired) || li.EvaluationDaysLeft <= 0)
            {
                throw new LicenseException(li.Type);
            }
        }

        /// <summary>
        /// Accepts runtime validation only when callingAsm carries C1ProductInfoAttribute and
        /// runtimeKey starts with "c1v01". Either failure gives an Unlicensed LicenseInfo without
        /// consulting the external provider. Key text beyond the prefix is not examined.
        /// </summary>
        internal static LicenseInfo Validate(Type type, object instance, Assembly callingAsm, string runtimeKey)
        {
            _doBreak();
            // Runtime licensing of C1 components is permissible only from C1 Assemblies. Do not remove this check.
            if (!IsC1Assembly(callingAsm)                       // for quick evaluation
                || !runtimeKey.StartsWith("c1v01"))              // runtime licensing with c1v01 provider key
            {
                return new LicenseInfo(type, LicenseStatus.Unlicensed);
            }
            // Above demand is permissible. 
            // Now validate according to type. 
			return Validate(type, instance);
		}

        // This function is to be used with discretion.
        internal static LicenseInfo newLicenseStatus(LicenseInfo licInfo, string licenseKey)
        {
            // Only a null licInfo with a non-null key falls back to the cache, which may itself be
            // null; otherwise licInfo comes back unchanged.
            if (licInfo == null && licenseKey != null)
            {
                licInfo = _gcLicenseInfo;
            }
            return licInfo;
        }

        /// <summary>
        /// Shows the external license dialog for instance. At design time with no licensed product,
        /// an instance from another assembly is forwarded by reflection to
        /// ProviderInfo.ShowAboutBox(object) in the assembly of its first base type that carries
        /// C1ProductInfoAttribute. This copy then returns, and if that method is not found nothing
        /// is shown.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true)]
        internal static void ShowAboutBox(object instance)
        {
            // Designtime show about exception avoidance.
            if (gcLicProvider.GetLicensedProduct() == null &&
                                LicenseManager.UsageMode == LicenseUsageMode.Designtime)
            {
                // Compares assemblies rather than types, so a subclass defined in user code also
                // takes the forwarding path.
                if (Assembly.GetExecutingAssembly() != instance.GetType().Assembly)
                {
                    // Call to C1ProviderInfo.ShowAboutBox from an external instance.
                    Type t = GetC1Type(instance);
                    t.Assembly.GetType("C1.Util.Licensing.ProviderInfo").GetMethod("ShowAboutBox",
                                                              BindingFlags.NonPublic | BindingFlags.Static,
                                                              null, new Type[] { typeof(object) }, null)
                                ?.Invoke(
                                                      null, new object[] { instance });
                    return;
                }
                else if (gcLicProvider.GetLicensedProduct() == null &&
                                LicenseManager.UsageMode == LicenseUsageMode.Designtime)
                {
                    // Just change usage-mode so that the designtime licensing know it.
                    gcLicProvider.GetLicense(LicenseManager.CurrentContext, instance.GetType(), instance, false);
                }
            }
            // Reached for instances from this assembly, and whenever a product is licensed or the
            // mode is not design time.
            gcLicProvider.ShowLicenseDialog(instance);
        }

        /// <summary>
        /// Builds a fresh instance through the type's public parameterless constructor and passes
        /// it to the dialog; the dialog sees that new instance, not any existing one.
        /// </summary>
        private static void ShowAboutBox(Type type, LicenseInfo licInfo)
        {
            // Emulate neutrality
            object c1obj = type.GetConstructor(Type.EmptyTypes).Invoke(new object[] { });
            gcLicProvider.ShowLicenseDialog(c1obj);
            return;
        }

        internal static void ShowAboutBox(Type type, LicenseInfo licInfo, bool designTime)
        {
            ShowAboutBox(type, null);
        }

        /// <summary>
        /// Walks from the instance's runtime type up the base chain, stopping before System.Object,
        /// and returns the first type whose assembly carries C1ProductInfoAttribute, or null when
        /// none does.
        /// </summary>
        internal static Type GetC1Type(object instance)
        {
            for (Type t = instance.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                if (IsC1Assembly(t.Assembly))
                    return t;
            }
            return null;
        }

        /// <summary>
        /// Matches by the attribute's type name rather than by type identity, so an attribute named
        /// C1ProductInfoAttribute from any assembly counts.
        /// </summary>
        private static bool IsC1Assembly(Assembly asm)
        {
            foreach (object attr in asm.GetCustomAttributes(false))
            {
                if (attr.GetType().Name == nameof(C1ProductInfoAttribute))
                    return true;
            }
            return false;
        }
	}
}
