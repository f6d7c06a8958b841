using C1.Util.Licensing;
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Windows.Forms.VisualStyles;

namespace C1.Util.Licensing
{
    /// <summary>
    /// License provider whose state is all static, so the cached result and key are shared by every
    /// caller in the AppDomain.
    /// </summary>
    internal class ProviderInfo : LicenseProvider
    {
        private static ProductLicenseProvider gcLicProvider = new ProductLicenseProvider();

        private static string _gcLicenseKey = null;
        internal static LicenseInfo _gcLicenseInfo = null;

        /// <summary>
        /// allowExceptions is ignored: a missing license or an expired product license throws
        /// either way.
        /// </summary>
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

        /// <summary>
        /// The result is cached only for types from this assembly, and the cache is reused only
        /// while Full, so any other level is checked again on every call.
        /// </summary>
        internal static LicenseInfo Validate(Type type, object instance, bool showNagDialog, bool useAppDomainTest)
        {
            LicenseInfo licInfo = null;
            var requestFromThisAssembly = type != null && type.Assembly.FullName
                == Assembly.GetExecutingAssembly().FullName;
            if (requestFromThisAssembly && _gcLicenseInfo != null && _gcLicenseInfo.IsFull)
            {
                return _gcLicenseInfo;
            }
            // Approved calling assemblies get Full without consulting the provider or touching the
            // cache.
            if (LicenseCheckAttribute.IsCallerApproved())
            {
                return new LicenseInfo(type, LicenseLevel.Full);
            }
            var licCtx = LicenseManager.CurrentContext;
            var licenseKey = "";
            var instanceIsNotNull = true;
            _gcLicenseKey = string.Empty;

            var lic = gcLicProvider.GetLicense(LicenseManager.CurrentContext, type, instance, instanceIsNotNull);
            _gcLicenseKey = null;

            // No license throws. A key with neither prefix leaves licInfo null, and null is
            // returned and, for this assembly, cached.
            if (lic != null)
            {
                licenseKey = lic.LicenseKey;
                // An expired product license throws, while an expired trial returns an Expired
                // level instead.
                if (licenseKey.StartsWith("Product License", System.StringComparison.Ordinal))
                {
                    _gcLicenseKey = licenseKey;
                    if (licenseKey.Contains("Expired"))
                    {
                        throw new LicenseException(type);
                    }
                    else
                    {
                        licInfo = new LicenseInfo(type, LicenseLevel.Full);
                    }
                }
                else if (licenseKey.StartsWith("Trial License", StringComparison.Ordinal))
                {
                    if (licenseKey.Contains("Expired"))
                    {
                        licInfo = new LicenseInfo(type, LicenseLevel.Expired);
                    }
                    else
                    {
                        licInfo = new LicenseInfo(type, LicenseLevel.Full);
                    }
                    // The DaysLeft setter downgrades the level to Expired when the value is zero
                    // or below.
                    licInfo.DaysLeft = gcLicProvider.d();
                }
            }
            else
            {
                throw new LicenseException(type);
            }
            if (requestFromThisAssembly)
            {
                _gcLicenseInfo = licInfo;
            }
            return licInfo;
        }

        internal static void _doBreak()
        {
        }

        internal static void Nag(Type type, LicenseInfo li, bool designTime)
        {
            var expires = li.DaysLeft;
            // Throws at design time for an expired non-full license, and at any time when DaysLeft
            // is zero or less.
            if ((designTime
               && li != null
               && (!li.IsFull) && li.IsExpired)
               || li.DaysLeft <= 0)
            {
                throw new LicenseException(li.TargetType);
            }
        }

        internal static LicenseInfo Validate(Type type, object instance, Assembly callingAsm, string runtimeKey)
        {
            // Only a calling assembly carrying C1ProductInfoAttribute with a key of the expected
            // prefix gets a real check; anything else gets Invalid without throwing.
            _doBreak();
            // check for public key
            if (!IsC1Assembly(callingAsm) || !runtimeKey.StartsWith("c1v01"))
            {
                return new LicenseInfo(type, LicenseLevel.Invalid);
            }
            else
            {
                return ProviderInfo.Validate(type, instance);
            }
        }

        internal static LicenseInfo newLicenseStatus(LicenseInfo licInfo, string licenseKey)
        {
            if (licInfo == null && licenseKey != null)
            {
                licInfo = _gcLicenseInfo;
            }
            return licInfo;
        }

        internal static void ShowAboutBox(object instance)
        {
            if (gcLicProvider.c() == null && LicenseManager.UsageMode == LicenseUsageMode.Designtime)
            {
                // Instances from another assembly are forwarded by reflection to the ProviderInfo
                // in the assembly of their nearest marked base type. If that method is not found,
                // nothing happens.
                if (Assembly.GetExecutingAssembly() != instance.GetType().Assembly)
                {
                    GetC1Type(instance).Assembly.GetType("C1.Util.Licensing.ProviderInfo")
                        .GetMethod("ShowAboutBox", BindingFlags.Static | BindingFlags.NonPublic, null, new Type[] { typeof(object) }, null)
                        ?.Invoke(null, new object[] { instance });
                    return;
                }

                if (gcLicProvider.c() == null && LicenseManager.UsageMode == LicenseUsageMode.Designtime)
                {
                    gcLicProvider.GetLicense(LicenseManager.CurrentContext, instance.GetType(), instance, false);
                }
            }
            gcLicProvider.b(instance);
        }

        /// <summary>
        /// type must have a public parameterless constructor.
        /// </summary>
        private static void ShowAboutBox(Type type, LicenseInfo licInfo)
        {
            object newInstance = type.GetConstructor(Type.EmptyTypes).Invoke(new object[0]);
            gcLicProvider.b(newInstance);
        }
        internal static void ShowAboutBox(Type type, LicenseInfo licInfo, bool designTime)
        {
            ShowAboutBox(type, null);
        }

        /// <summary>
        /// Returns the most derived type whose assembly carries the product attribute, or null when
        /// none does. object itself is never checked.
        /// </summary>
        internal static Type GetC1Type(object instance)
        {
            var type = instance.GetType();
            while (type != null && type != typeof(object))
            {
                if (IsC1Assembly(type.Assembly))
                {
                    return type;
                }
                type = type.BaseType;
            }
            return null;
        }

        /// <summary>
        /// Matches by type name rather than type identity, so a copy of the internal attribute
        /// compiled into another assembly still counts. Only assembly-level attributes are
        /// inspected.
        /// </summary>
        private static bool IsC1Assembly(Assembly asm)
        {
            foreach (var attr in asm.GetCustomAttributes(false))
            {
                if (attr.GetType().Name == nameof(C1ProductInfoAttribute))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
