/*
 * Picks a license record by reflecting over product types in its own assembly, reading the static
 * design-time or run-time license property of GcLicenseManager<T> for each, and ranking what comes
 * back. GetLicenseManagerMemberInfo builds and caches the product type list, filtered by
 * ValidProductCodes, which must be set before the first call. IsValidLicense judges one record by
 * activation state, product code and edition. GetValidLicenseData and GetRuntimeLicense walk the
 * records in list order, and each chooses one by its own fallback rules.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace GrapeCity.Common
{
    internal static class C1GCLicenseManager
    {
        /// <summary>
        /// Comma- or semicolon-separated codes. They are read both when the type list is first
        /// cached and on every validity check, so a null value throws in either place.
        /// </summary>
        internal static string ValidProductCodes { get; set; }

        /// <summary>
        /// Returns true only for an activated product or trial whose edition is non-empty and whose
        /// product code is allowed. The state is always passed back out, even when the result is
        /// false, so callers can rank records that fail.
        /// </summary>
        private static bool IsValidLicense(ILicenseData<C1Product> licenseData, out ActivationState state)
        {
            bool isActivated = false;
            state = licenseData.State;
            var edition = licenseData.Edition;
            if (state == ActivationState.ProductActivated || state == ActivationState.TrialActivated)
            {
                if (!string.IsNullOrEmpty(edition))
                {
                    // Allowed codes are upper-cased and split on commas and semicolons, while the
                    // product's C1Code is only split on commas, so a match must be exact against
                    // the code as the product stores it.
                    if (!ValidProductCodes.ToUpperInvariant().Split(",;".ToCharArray()).Any(p => licenseData.Product.C1Code.Split(',').Contains(p)))
                    {
                        return false;
                    }
                    // A trial flag, or "Trial" anywhere in the edition, accepts the record with no
                    // version check.
                    if (licenseData.Trial || edition.IndexOf("Trial", StringComparison.OrdinalIgnoreCase) > -1)
                    {
                        isActivated = true;
                    }
                    else
                    {
                        if (edition.StartsWith("v", StringComparison.OrdinalIgnoreCase))
                        {
                            var year = 0;
                            var season = 0;
                            // Substring throws if the edition is shorter than seven characters.
                            // For example, if year parses as 2023 and season as 3, the limit is
                            // (2023 + 1) * 10 + 3 = 20243, and the record is valid only when the
                            // product's build number is at most 20243.
                            if (int.TryParse(edition.Substring(1, 4), out year) && int.TryParse(edition.Substring(6, 1), out season))
                            {
                                isActivated = licenseData.Product.Version.Build <= ((year + 1) * 10 + season);
                            }
                        }
                    }
                }
            }
            return isActivated;
        }
        internal static void doGCBreak(string breakPhrase = null)
        {
        }

        internal static ILicenseData<C1Product> GetNoLicenseData(C1Product prod, bool isRuntime)
        {
            return new ExNoLicenseData<C1Product>(prod, isRuntime);
        }

        /// <summary>
        /// These types are always added to the list, so they come after any other C1Product
        /// subclass found in the assembly, and that order decides which record the loops see first.
        /// </summary>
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
        /// Filled once on the first lookup and reused afterwards, so later changes to
        /// ValidProductCodes do not change which products are searched.
        /// </summary>
        static List<Type> prodTypes = null;

        private static MemberInfo[] GetLicenseManagerMemberInfo(string memberName)
        {
            if (prodTypes == null)
            {
                var asmbly = typeof(C1GCLicenseManager).GetTypeInfo().Assembly;
                Type[] types = null;
                try
                {
                    types = asmbly.GetTypes();
                }
                catch (ReflectionTypeLoadException ex)
                {
                    // If some types fail to load, it keeps the ones that did load rather than
                    // failing the whole lookup.
                    types = ex.Types.Where(t => t != null).ToArray();
                }
                prodTypes = (new List<Type>(types.Where(p => p.IsSubclassOf(typeof(C1Product)) && !studioProducts.Contains(p))));
                prodTypes.AddRange(studioProducts);
                var productCodes = ValidProductCodes.Split((",;").ToCharArray());
                // Each candidate is instantiated through its parameterless constructor only to
                // read C1Code. Unlike the check in IsValidLicense, the codes here are not
                // upper-cased.
                prodTypes = prodTypes.Where(p =>
                    productCodes.Any(pc =>
                        (Activator.CreateInstance(p) as C1Product).C1Code.Split(',').Contains(pc))).ToList();
            }

            var licMgrType = typeof(GcLicenseManager<>);
            var members = new MemberInfo[prodTypes.Count];
            for (var i = 0; i < prodTypes.Count; i++)
            {
                // It takes the first public static member with that name on the closed generic
                // type, and the indexing throws if there is none.
                var last = licMgrType.MakeGenericType(prodTypes[i]).GetMember(memberName, BindingFlags.Static | BindingFlags.Public);
                members[i] = last[0];
            }
            return members;
        }
        /// <summary>
        /// Returns the first valid record. Failing that, it returns the first trial-expired record
        /// met. Otherwise it keeps the product-activated or product-expired record whose
        /// LicenseText sorts highest by ordinal comparison. It returns null if none of these apply.
        /// </summary>
        private static ILicenseData<C1Product> GetValidLicenseData(string licensePropertyName)
        {
            ILicenseData<C1Product> licData = null;
            foreach (var memberInfo in GetLicenseManagerMemberInfo(licensePropertyName))
            {
                var tmpLicenseData = ((PropertyInfo)memberInfo).GetValue(null) as ILicenseData<C1Product>;
                ActivationState state;
                if (IsValidLicense(tmpLicenseData, out state))
                {
                    licData = tmpLicenseData;
                    break;
                }
                else
                {
                    if (state == ActivationState.ProductActivated || state == ActivationState.ProductExpired)
                    {
                        if (licData == null || (string.CompareOrdinal(licData.LicenseText, tmpLicenseData.LicenseText) < 0))
                        {
                            // An activated record that failed validation is wrapped in
                            // ExLicenseData, while an expired one is kept as is.
                            licData = state == ActivationState.ProductActivated ? new ExLicenseData<C1Product>(tmpLicenseData) : tmpLicenseData;
                        }
                    }
                    if (state == ActivationState.TrialExpired)
                    {
                        licData = tmpLicenseData;
                        break;
                    }
                }
            }
            return licData;
        }

        internal static ILicenseData<C1Product> GetDesigntimeLicense()
        {
            return GetValidLicenseData("DesignTimeLicense");
        }

        internal static ILicenseData<C1Product> GetRuntimeLicense()
        {
            return GetValidLicenseData("RunTimeLicense");
        }
        internal static ILicenseData<C1Product> GetRuntimeLicense(C1Product product)
        {
            ILicenseData<C1Product> downloadedLicenseData = null;
            foreach (var memberInfo in GetLicenseManagerMemberInfo("RunTimeLicense"))
            {
                var tmpLicenseData = ((PropertyInfo)memberInfo).GetValue(null) as ILicenseData<C1Product>;

                // The first record for the same product is remembered as a fallback.
                if (downloadedLicenseData == null && tmpLicenseData.Product.Equals(product))
                {
                    downloadedLicenseData = tmpLicenseData;//製品は同じ
                }
                ActivationState state;
                // A valid trial or an expired trial replaces the fallback, so the last one met
                // wins, unless a valid product-activated record returns first.
                if (IsValidLicense(tmpLicenseData, out state) || state == ActivationState.TrialExpired)
                {
                    if (state == ActivationState.ProductActivated)
                    {
                        return tmpLicenseData;
                    }
                    else
                    {
                        downloadedLicenseData = tmpLicenseData;
                    }
                }
            }
            if (downloadedLicenseData == null)
            {
                //どれもあってないのでライセンスなしをつくる
                downloadedLicenseData = GetNoLicenseData(product, true);
            }
            else
            {
                // A valid product-activated record returns early and unwrapped, so this wrap only
                // applies to a fallback whose activation did not pass IsValidLicense.
                if (downloadedLicenseData.State == ActivationState.ProductActivated)
                {
                    downloadedLicenseData = new ExLicenseData<C1Product>(downloadedLicenseData);
                }
            }
            return downloadedLicenseData;
        }
    }
}
