/*
 * Chooses which license record applies by reflecting over GcLicenseManager<T> for each candidate
 * product type and reading its static DesignTimeLicense or RunTimeLicense property.
 * ValidProductCodes must be set before the first lookup. It filters the candidate types, which are
 * computed once and cached, and it also limits which records IsValidLicense accepts. Candidates
 * are the executing assembly's C1Product subclasses plus the fixed studio list, kept only if their
 * C1Code shares a code with ValidProductCodes. The lookup order decides which record wins.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace GrapeCity.Common
{
    static class C1GCLicenseManager
	{
        /// <summary>
        /// Codes are separated by ',' or ';'. IsValidLicense compares an uppercased copy, while
        /// GetLicenseManagerMemberInfo compares the text as given.
        /// </summary>
        internal static string ValidProductCodes { get; set; }

        /// <summary>
        /// A record is valid only if it is product- or trial-activated, has a non-empty Edition and
        /// shares a product code with ValidProductCodes. Trial records pass. Otherwise an edition
        /// of the form "vYYYY?P" passes when Build &lt;= (YYYY + 1) * 10 + P; e.g. "v2023 2" allows
        /// builds up to 20242. A "v" edition shorter than seven characters makes Substring throw.
        /// </summary>
        private static bool IsValidLicense(ILicenseData<C1Product> licenseData)
        {
            bool bValid = false;
            if (licenseData.State == ActivationState.ProductActivated || licenseData.State == ActivationState.TrialActivated)
            {
                if (!string.IsNullOrEmpty(licenseData.Edition))
                {
                    if (!ValidProductCodes.ToUpperInvariant().Split(",;".ToCharArray()).Any(p => licenseData.Product.C1Code.Split(',').Contains(p)))
                    {
                        return false;
                    }

                    string edition = licenseData.Edition;
                    if (licenseData.Trial || edition.IndexOf("Trial", StringComparison.OrdinalIgnoreCase) > -1)
                    {
                        bValid = true;
                    }
                    else if (edition.StartsWith("v", StringComparison.OrdinalIgnoreCase))
                    {
                        int year, month;
                        if (int.TryParse(edition.Substring(1, 4), out year) && int.TryParse(edition.Substring(6, 1), out month))
                        {
                            bValid = licenseData.Product.Version.Build <= (year + 1) * 10 + month;
                        }
                    }
                }
            }
            return bValid;
        }

		#region internal methods
		internal static void doGCBreak(string breakPhrase = null)
		{
		}
		internal static ILicenseData<C1Product> GetNoLicenseData(C1Product prod, bool isRuntime)
		{
			return new ExNoLicenseData<C1Product>(prod, isRuntime);
		}

		/// <summary>
		/// Studio types are appended after the discovered subclasses, so discovered types are
		/// checked first.
		/// </summary>
		static Type[] studioProducts = new Type[] { typeof(C1WPFProduct), typeof(C1WinformProduct), typeof(C1XamarinProduct), typeof(C1IOSProduct)
			, typeof(C1AndroidProduct), typeof(C1UWPProduct), typeof(C1BlazorProduct), typeof(C1AspNetProduct), typeof(C1AspNetWebFormsProduct)
			, typeof(C1WinUIProduct), typeof(C1DataServicesProduct), typeof(C1WPFProductJP), typeof(C1WinformProductJP), typeof(C1XamarinProductJP)
			, typeof(C1IOSProductJP), typeof(C1AndroidProductJP), typeof(C1UWPProductJP), typeof(C1BlazorProductJP), typeof(C1AspNetProductJP)
			, typeof(C1AspNetWebFormsProductJP), typeof(C1WinUIProductJP), typeof(C1SEProductJP), typeof(C1SEProduct)};
		/// <summary>
		/// Stays null until the first call to GetLicenseManagerMemberInfo fills it; afterwards the
		/// filtered list is reused.
		/// </summary>
		static List<Type> prodTypes = null;

		static MemberInfo[] GetLicenseManagerMemberInfo(string memberName)
		{
            if (prodTypes == null)
            {
                Assembly asm = null;
                asm = Assembly.GetExecutingAssembly();
                Type[] allTypes = null;
                try
                {
                    allTypes = asm.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    // If some types fail to load, the ones that did load are still used.
                    allTypes = e.Types.Where(t => t != null).ToArray();
                }

                prodTypes = new List<Type>(allTypes.Where(p => p.IsSubclassOf(typeof(C1Product)) && !studioProducts.Contains(p)));
                prodTypes.AddRange(studioProducts);
                var productCodes = ValidProductCodes.Split(",;".ToCharArray());
                // Each candidate is created through its parameterless constructor just to read
                // C1Code. A type without such a constructor, or one whose C1Code is null, makes
                // this throw.
                prodTypes = prodTypes.Where(p => productCodes.Any(pc => (p.GetConstructor(new Type[] { }).Invoke(null) as C1Product).C1Code.Split(',').Contains(pc))).ToList();
			}

			Type lmType = typeof(GcLicenseManager<>);
			var mis = new MemberInfo[prodTypes.Count];
			for (int i = 0; i < prodTypes.Count; i++)
			{
				// Takes the first public static member of that name on the closed generic type, in
				// the same order as prodTypes.
				var mems = lmType.MakeGenericType(prodTypes[i]).GetMember(memberName, BindingFlags.Public | BindingFlags.Static);
				mis[i] = mems[0];
			}
			return mis;
		}

		/// <summary>
		/// Returns the first record that is valid, or a design-time record whose trial has expired,
		/// so expired trials still surface at design time. Returns null if none qualifies.
		/// </summary>
		private static ILicenseData<C1Product> GetValidLicenseData(string licensePropertyName)
		{
			var mis = GetLicenseManagerMemberInfo(licensePropertyName);
			foreach (var mi in mis)
			{
				var lic = (mi as PropertyInfo).GetValue(null) as ILicenseData<C1Product>;
				if (IsValidLicense(lic) || lic != null && !lic.IsRuntime && (lic.State == ActivationState.TrialExpired))
				{
					return lic;
				}
			}

			return null;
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
		/// Starts from the requested product's own record, but any valid or trial-expired record
		/// replaces it. A later such record replaces an earlier one, and the search stops at the
		/// first ProductActivated record. The result is null if the product is not among the
		/// candidates and nothing qualifies.
		/// </summary>
		internal static ILicenseData<C1Product> GetRuntimeLicense(C1Product product)
		{
			var mis = GetLicenseManagerMemberInfo("RunTimeLicense");

			ILicenseData<C1Product> lic = null;
			foreach (var mi in mis)
			{
				var lic2 = (mi as PropertyInfo).GetValue(null) as ILicenseData<C1Product>;
				if (lic == null && lic2.Product.Equals(product))
				{
					lic = lic2;
				}

				if (IsValidLicense(lic2) || (lic2.State == ActivationState.TrialExpired))
				{
					lic = lic2;
					if (lic2.State == ActivationState.ProductActivated)
					{
						break;
					}
				}
			}

			return lic;
		}
		#endregion
	}
}
