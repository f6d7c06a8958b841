/*
 * Acts as the LicenseProvider for the product's types: GetLicense and the Validate overloads all
 * funnel into one Validate that returns a LicenseRecord. That method first returns a cached
 * licensed record for types of this assembly. Next it returns a licensed record when
 * TrustedAssemblyAttribute finds a trusted caller on the stack, and otherwise it classifies the
 * key from gcLicProvider by its prefix. The about-box methods route to gcLicProvider, reaching by
 * reflection into the assembly that owns a control when needed.
 */
using C1.Util.Licensing;
using System;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Reflection;
using System.Resources;
using System.Security.Cryptography;
using System.Windows.Forms;

namespace C1.Util.Licensing
{
    /// <summary>
    /// This class defines the LicenseProvider responsible for verifying
    /// the C1 licenses.
    /// </summary>
    class ProviderInfo : LicenseProvider
    {
        private static C1LicenseProvider gcLicProvider = new C1LicenseProvider();
        private static string _gcLicenseKey = null;
        /// <summary>
        /// Cache for types of this assembly: written after each full validation of such a type, and
        /// returned while it reports licensed.
        /// </summary>
        internal static LicenseRecord _gcLicenseInfo = null;

        /// <summary>
        /// Gets the license record for the specified type.
        /// </summary>
        /// <param name="context">The current licensing context</param>
        /// <param name="type">The type of the object for which we're licensing.</param>
        /// <param name="instance">The instance of the object for which we're licensing.</param>
        /// <param name="allowExceptions">Do we throw an exception on validation failure?</param>
        /// <returns>A License object that can determine if the object is valid, Nag count, etc.</returns>
        public override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions)
        {
            return Validate(type, instance);
        }

        internal static LicenseRecord Validate(Type type, object instance)
        {
            return Validate(type, instance, true);
        }

        internal static LicenseRecord Validate(Type type, object instance, bool showNagDialog)
        {
            return Validate(type, instance, showNagDialog, true);
        }

        /// <summary>
        /// A key starting with "Product License" gives LIC_OK, but throws LicenseException when it
        /// contains "Expired". A "Trial License" key gives LIC_OK or LIC_DAYS0, with DaysRemaining
        /// taken from gcLicProvider; setting that to zero or less also sets LIC_DAYS0. A null
        /// license throws, and any other key leaves the result null.
        /// </summary>
        internal static LicenseRecord Validate(Type type, object instance, bool showNagDialog, bool useAppDomainTest)
        {
            LicenseRecord licInfo = null;

            bool thisAsm = type != null && (type.Assembly.FullName == System.Reflection.Assembly.GetExecutingAssembly().FullName);
            if (thisAsm && _gcLicenseInfo != null && _gcLicenseInfo.IsLicensed)
            {
                return _gcLicenseInfo;
            }

            if (TrustedAssemblyAttribute.IsCallerTrusted())
            {
                return new LicenseRecord(type, LicStatusTypeStatus.LIC_OK);
            }

            LicenseContext context = LicenseManager.CurrentContext;

            string key = null;
            bool allowExceptions = true;
            // _gcLicenseKey is empty during the provider call, null right after it, and holds the
            // key afterwards only for a product key.
            _gcLicenseKey = string.Empty;
            License license = gcLicProvider.GetLicense(LicenseManager.CurrentContext, type, instance, allowExceptions);
            _gcLicenseKey = null;

            if (license != null)
            {
                key = license.LicenseKey;
                if (key.StartsWith("Product License", StringComparison.Ordinal))
                {
                    _gcLicenseKey = key;
                    if (key.Contains("Expired"))
                        throw new LicenseException(type);
                    licInfo = new LicenseRecord(type, LicStatusTypeStatus.LIC_OK);
                }
                else if (key.StartsWith("Trial License", StringComparison.Ordinal))
                {
                    if (key.Contains("Expired"))
                    {
                        licInfo = new LicenseRecord(type, LicStatusTypeStatus.LIC_DAYS0);
                    }
                    else
                    {
                        licInfo = new LicenseRecord(type, LicStatusTypeStatus.LIC_OK);
                    }
                    licInfo.DaysRemaining = gcLicProvider.RemainingDays();
                }
            }
            else
            {
                throw new LicenseException(type);
            }

            if (thisAsm)
                _gcLicenseInfo = licInfo;

            return licInfo;
        }
        internal static void _doBreak()
        {
        }

        /// <summary>
        /// Throws when DaysRemaining is zero or less, or at design time when the record is
        /// unlicensed and expired; otherwise it returns quietly.
        /// </summary>
        internal static void Nag(Type type, LicenseRecord li, bool designTime)
        {
            if ((designTime && li != null && !li.IsLicensed && li.IsExpired) || li.DaysRemaining <= 0)
            {
                throw new LicenseException(li.LicensedType);
            }
        }

        internal static LicenseRecord Validate(Type type, object instance, Assembly callingAsm, string runtimeKey)
        {
            _doBreak();
            // Gives LIC_BADSIG unless the calling assembly carries a C1ProductInfoAttribute-named
            // attribute and the runtime key starts with "c1v01"; an accepted call is validated
            // like any other.
            if (!IsC1Assembly(callingAsm) || runtimeKey.StartsWith("c1v01") == false)
            {
                return new LicenseRecord(type, LicStatusTypeStatus.LIC_BADSIG);
            }
            return Validate(type, instance);
        }

        /// <summary>
        /// Falls back to the cached record when no record is given but a key is.
        /// </summary>
        internal static LicenseRecord newLicenseStatus(LicenseRecord licInfo, string licenseKey)
        {
            if (licInfo == null && licenseKey != null)
            {
                licInfo = _gcLicenseInfo;
            }
            return licInfo;
        }

        /// <summary>
        /// At design time with no key, an instance from another assembly is handed to the
        /// ProviderInfo of the assembly declaring its nearest product base type. That ProviderInfo
        /// is invoked through reflection, and nothing is shown if its method is not found. Inside
        /// this assembly, a license is requested without exceptions before the about box is shown.
        /// </summary>
        internal static void ShowAboutBox(object instance)
        {
            if (gcLicProvider.GetLicenseKey() == null && LicenseManager.UsageMode == LicenseUsageMode.Designtime)
            {
                if (Assembly.GetExecutingAssembly() != instance.GetType().Assembly)
                {
                    Type realC1Type = GetC1Type(instance);

                    realC1Type.Assembly.GetType("C1.Util.Licensing.ProviderInfo")
                        .GetMethod("ShowAboutBox"
                        , BindingFlags.Static | BindingFlags.NonPublic
                        , null, new Type[] { typeof(object) }, null)?.Invoke(null, new object[] { instance });
                    return;
                }
                if (gcLicProvider.GetLicenseKey() == null && LicenseManager.UsageMode == LicenseUsageMode.Designtime)
                {
                    gcLicProvider.GetLicense(LicenseManager.CurrentContext, instance.GetType(), instance, false);
                }
            }
            gcLicProvider.ShowAboutBox(instance);
        }

        private static void ShowAboutBox(Type type, LicenseRecord licInfo)
        {
            // The type needs a public parameterless constructor, because the about box is shown
            // for an instance.
            object instance = type.GetConstructor(Type.EmptyTypes).Invoke(new object[] { });
            gcLicProvider.ShowAboutBox(instance);

        }

        internal static void ShowAboutBox(Type type, LicenseRecord licInfo, bool designTime)
        {
            ShowAboutBox(type, null);
        }

        /// <summary>
        /// Gets the nearest type in the hierarchy of the instance that comes from a C1 assembly.
        /// </summary>
        internal static Type GetC1Type(object instance)
        {
            // Walks base types up to, but not including, object, and returns null when no type in
            // the chain comes from a product assembly.
            Type type = instance.GetType();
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
        /// Matches on the attribute's simple type name, so the result does not depend on which
        /// assembly declares the attribute type.
        /// </summary>
        private static bool IsC1Assembly(Assembly asm)
        {
            foreach (Attribute attr in asm.GetCustomAttributes(false))
            {
                if (attr.GetType().Name == "C1ProductInfoAttribute")
                {
                    return true;
                }
            }
            return false;
        }
    }
}
