/*
 * Decides which license to report by reading, through reflection, the license data held by
 * GcLicenseManager closed over each known product type. GetLicenseManagerMemberInfo finds the
 * C1Product subclasses once, filters them by ValidProductCodes and caches them in prodTypes.
 * GetValidLicenseData and GetRuntimeLicense then read the named static property for each type in
 * that order and rank the results with IsValidLicense. ValidProductCodes must be set before the
 * first lookup, and changing it later does not refilter the cache.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Numerics;
using System.Reflection;

namespace GrapeCity.Common
{
    /// <summary>
    /// Gets license data from every single license manager 
    /// </summary>
    internal static class C1GCLicenseManager
    {
        internal static void doGCBreak(string breakPhrase = null) { }

        // all VelteNor 5.0 products
        static Type[] studioProducts = new Type[] {
            typeof(C1WPFProduct),
            typeof(C1WinformProduct),
            typeof(C1XamarinProduct),
            typeof(C1IOSProduct),
            typeof(C1AndroidProduct),
            typeof(C1UWPProduct),
            typeof(C1BlazorProduct),
            typeof(C1AspNetProduct),
            typeof(C1AspNetWebFormsProduct),
            typeof(C1WinUIProduct),
            typeof(C1DataServicesProduct),
            typeof(C1WinFormsDataServices),
            typeof(C1WPFProductJP),
            typeof(C1WinformProductJP),
            typeof(C1XamarinProductJP),
            typeof(C1IOSProductJP),
            typeof(C1AndroidProductJP),
            typeof(C1UWPProductJP),
            typeof(C1BlazorProductJP),
            typeof(C1AspNetProductJP),
            typeof(C1AspNetWebFormsProductJP),
            typeof(C1WinUIProductJP),
            typeof(C1SEProductJP),
            typeof(C1SEProduct)
        };
        /// <summary>
        /// Filled on the first lookup and never cleared, so its contents and order stay fixed for
        /// the process; types found by scanning come before the studioProducts entries.
        /// </summary>
        static List<Type> prodTypes = null;
        /// <summary>
        /// Codes are separated by commas or semicolons. The value is read without a null check, so
        /// null throws on first use.
        /// </summary>
        internal static string ValidProductCodes { get; set; }

        /// <summary>
        /// Sets state from the data before any check, so callers get it even when this returns
        /// false. Only activated or trial-activated data with an edition can pass. One of the
        /// product's comma-separated codes must also equal one of the upper-cased valid codes:
        /// "se;ds" gives SE and DS, which matches the code "SE,SU".
        /// </summary>
        private static bool IsValidLicense(ILicenseData<C1Product> licenseData, out ActivationState state)
        {
            bool isValidLicense = false;
            state = licenseData.State;
            var edition = licenseData.Edition;
            if ((state == ActivationState.ProductActivated ||
                state == ActivationState.TrialActivated) &&
                !string.IsNullOrEmpty(edition))
            {
                var Products = ValidProductCodes.ToUpperInvariant().Split(",;".ToArray());
                if (!Products.Any(p => licenseData.Product.C1Code.Split(',').Contains(p))) return false;
                // A trial flag, or an edition containing Trial in any case, is accepted with no
                // version limit.
                if (licenseData.Trial || (edition.IndexOf("Trial", StringComparison.OrdinalIgnoreCase) > -1))
                {
                    isValidLicense = true;
                }
                else if (edition.StartsWith("v", StringComparison.OrdinalIgnoreCase))
                {
                    int year = 0, version = 0;
                    // Characters 1 to 4 are read as a year and character 6 as a digit, and an
                    // edition shorter than seven characters makes Substring throw. For 2023 and 2
                    // the limit is (2023+1)*10+2 = 20242, so build 20241 passes and 20250 fails. A
                    // non-numeric part leaves the license invalid.
                    if (int.TryParse(edition.Substring(1, 4), out year) &&
                        int.TryParse(edition.Substring(6, 1), out version))
                    {
                        var v = licenseData.Product.Version.Build;
                        isValidLicense = (v <= (year + 1) * 10 + version);
                    }
                }
            }
            return isValidLicense;
        }

        /// <summary>
        /// Returns, in prodTypes order, the public static member named memberName from each closed
        /// GcLicenseManager type. The member must exist, or indexing the lookup result throws.
        /// </summary>
        private static MemberInfo[] GetLicenseManagerMemberInfo(string memberName)
        {
            if (prodTypes == null)
            {
                var allAssm = Assembly.GetExecutingAssembly();

                Type[] allTypes = null;
                try
                {
                    allTypes = allAssm.GetTypes();
                }
                catch (ReflectionTypeLoadException ex)
                {
                    // If some types fail to load, discovery keeps the ones that loaded instead of
                    // stopping.
                    allTypes = ex.Types.Where(t => t != null).ToArray();
                }
                // IsSubclassOf is false for C1Product itself, so the base is left out. Listed
                // types are skipped here so that appending them next adds no duplicates.
                prodTypes = new List<Type>(allTypes.Where(p => p.IsSubclassOf(typeof(C1Product)) && !studioProducts.Contains(p)));
                prodTypes.AddRange(studioProducts);

                var productCodes = ValidProductCodes.Split(",;".ToArray());

                // Each type is instantiated to read its code, so it needs a public parameterless
                // constructor and a non-null C1Code. The codes are not upper-cased here, so unlike
                // IsValidLicense this match is case-sensitive.
                prodTypes = prodTypes.Where(p => productCodes.Any(pc => (p.GetConstructor(new Type[0]).Invoke(null) as C1Product).C1Code.Split(',').Contains(pc))).ToList();
            }
            var licManagerType = typeof(GcLicenseManager<>);
            var memberInfo = new MemberInfo[prodTypes.Count];
            for (int i = 0; i < prodTypes.Count; i++)
            {
                var tmpType = licManagerType.MakeGenericType(prodTypes[i]);
                var mInfo = tmpType.GetMember(memberName, BindingFlags.Static | BindingFlags.Public);
                memberInfo[i] = mInfo[0];
            }

            return memberInfo;
        }

        /// <summary>
        /// Returns the first license in list order that IsValidLicense accepts, or the first
        /// trial-expired one. Failing that, it returns the activated or product-expired license
        /// whose LicenseText sorts highest ordinally, or null if none qualifies.
        /// </summary>
        private static ILicenseData<C1Product> GetValidLicenseData(string licensePropertyName)
        {
            ILicenseData<C1Product> retLicdata = null;
            var mbrInfo = GetLicenseManagerMemberInfo(licensePropertyName);
            foreach (PropertyInfo p in mbrInfo)
            {
                var licenseData = p.GetValue(null, null) as ILicenseData<C1Product>;
                ActivationState state;

                if (IsValidLicense(licenseData, out state))
                {
                    retLicdata = licenseData;
                    break;
                }
                else if (state == ActivationState.ProductActivated ||
                         state == ActivationState.ProductExpired)
                {
                    if (retLicdata == null ||
                        string.CompareOrdinal(retLicdata.LicenseText,
                                              licenseData.LicenseText) < 0)
                    {
                        // An activated but rejected license is wrapped so that it reports
                        // ProductExpired. Later comparisons then use the wrapper's fixed text.
                        retLicdata = (state == ActivationState.ProductActivated) ? new ExLicenseData<C1Product>(licenseData) : licenseData;
                    }
                }
                else if (state == ActivationState.TrialExpired)
                {
                    retLicdata = licenseData;
                    break;
                }
            }
            return retLicdata;
        }

        internal static ILicenseData<C1Product> GetNoLicenseData(C1Product prod, bool isRuntime)
        {
            return new ExNoLicenseData<C1Product>(prod, isRuntime);
        }

        internal static ILicenseData<C1Product> GetDesigntimeLicense()
        {
            return GetValidLicenseData("DesignTimeLicense");
        }

        internal static ILicenseData<C1Product> GetRuntimeLicense()
        {
            return GetValidLicenseData("RunTimeLicense");
        }

        /// <summary>
        /// Starts from the license whose product has the same Guid as product. Any accepted or
        /// trial-expired license replaces it, and an accepted activated one is returned at once.
        /// </summary>
        internal static ILicenseData<C1Product> GetRuntimeLicense(C1Product product)
        {
            var mbrInfo = GetLicenseManagerMemberInfo("RunTimeLicense");
            ILicenseData<C1Product> retLicdata = null;
            foreach (PropertyInfo p in mbrInfo)
            {
                var licenseData = p.GetValue(null, null) as ILicenseData<C1Product>;

                if (retLicdata == null && licenseData.Product.Equals(product))
                {
                    retLicdata = licenseData;
                }
                ActivationState state;

                if (IsValidLicense(licenseData, out state) || state == ActivationState.TrialExpired)
                {
                    if (state == ActivationState.ProductActivated) return licenseData;
                    retLicdata = licenseData;
                }
            }

            if (retLicdata == null)
            {
                // With no match at all, reports NoLicense for the given product, marked as runtime
                // data.
                retLicdata = GetNoLicenseData(product, true);
            }
            else if (retLicdata.State == ActivationState.ProductActivated)
            {
                // An activated state can only reach this point if it was rejected, so it is
                // reported as expired.
                retLicdata = new ExLicenseData<C1Product>(retLicdata);
            }
            return retLicdata;
        }
    }
}
