/*
 * Resolves a license by trying LicenseResolver<> for each product type the assembly knows, using
 * reflection, and keeps the first candidate that passes the product-code and version checks or is
 * an expired trial. The constructor points LicenseText at an embedded resource once per process,
 * tracked by the static resourceName. FindLicenseMembers builds and caches the type list, and
 * LoadLicense reads the named static property for each type and stores the result in
 * currentLicense, which GetCurrentLicense and GetDaysRemaining read later. SetLicenseContext
 * writes the context into every type's resolver, and LaunchLicenseManager forwards the dialog's
 * request to the handler given to SetActivationHandler.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Resources;
using C1.Util.Licensing;
using GrapeCity.Common.Resources;

namespace GrapeCity.Common
{
	internal sealed class ComponentLicenseProvider : DialogLicenseProvider<ProductBase>
	{
		/// <summary>
		/// Set by LoadLicense; null until a lookup has run, or when no candidate qualified.
		/// </summary>
		private ILicenseState<ProductBase> currentLicense;

		/// <summary>
		/// Static so the resource search runs once per process; the empty string means the search
		/// ran and found nothing, so later instances skip it.
		/// </summary>
		private static string resourceName;

		private ComponentLicenseProvider.ActivationHandler activationHandler;

		private List<Type> productTypes;

		/// <summary>
		/// Product-info attributes on this assembly; IsAcceptable requires a license's product
		/// codes to include at least one of their codes.
		/// </summary>
		private C1ProductInfoAttribute[] productAttributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(C1ProductInfoAttribute)) as C1ProductInfoAttribute[];

		/// <summary>
		/// Built-in product types, appended after any custom types found by reflection, so
		/// LoadLicense tries custom types first.
		/// </summary>
		private Type[] knownProductTypes = new Type[]
		{
			typeof(WpfProduct),
			typeof(WinFormsProduct),
			typeof(MvcProduct),
			typeof(WpfJpProduct),
			typeof(WinFormsJpProduct),
			typeof(MvcJpProduct),
			typeof(StudioEnterpriseJpProduct),
			typeof(StudioEnterpriseProduct)
		};

		public ComponentLicenseProvider()
		{
			if (resourceName == null)
			{
				// Set before searching so that a search that finds nothing is not repeated.
				resourceName = string.Empty;
				IEnumerable<string> enumerable = from x in Assembly.GetExecutingAssembly().GetManifestResourceNames()
				where x.EndsWith("BriviNo.Resources.LicenseResource.resources", StringComparison.OrdinalIgnoreCase)
				select x;
				if (enumerable != null && enumerable.Count<string>() > 0)
				{
					// The suffix is removed because ResourceManager takes the base name without
					// ".resources".
					resourceName = enumerable.ElementAt(0).Replace(".resources", "");
					LicenseText.SetResourceManager(new ResourceManager(resourceName, Assembly.GetExecutingAssembly()));
				}
			}
		}

		internal void SetActivationHandler(ComponentLicenseProvider.ActivationHandler handler)
		{
			activationHandler = handler;
		}

		protected override void LaunchLicenseManager()
		{
			if (activationHandler != null)
			{
				activationHandler();
			}
		}

		internal ProductBase GetCurrentLicense()
		{
			ILicenseState<ProductBase> license = this.currentLicense;
			if (license == null)
			{
				return null;
			}
			return license.GetProductInfo();
		}

		/// <summary>
		/// Only an activated trial reports its days left; every other kind gives 0. It reads
		/// currentLicense, so a license must be loaded first.
		/// </summary>
		internal int GetDaysRemaining()
		{
			if (LicenseKind.TrialActivated != this.currentLicense.GetLicenseKind())
			{
				return 0;
			}
			return this.currentLicense.GetDaysLeft();
		}

		/// <summary>
		/// A license qualifies when it has a licensee, is Activated or TrialActivated, and shares a
		/// product code with this assembly's attributes. It must also be a trial, or have a
		/// licensee that encodes a version covering this build.
		/// </summary>
		private bool IsAcceptable(ILicenseState<ProductBase> license)
		{
			bool result = false;
			if (!string.IsNullOrEmpty(license.GetLicensee()))
			{
				LicenseKind kind = license.GetLicenseKind();
				if (kind == LicenseKind.Activated || kind == LicenseKind.TrialActivated)
				{
					// The license's codes are split on commas, so a product code of "SE,SU"
					// matches an attribute code of "SU".
					if (!productAttributes.Any((C1ProductInfoAttribute x) => license.GetProductInfo().ProductCode().Split(new char[]
					{
						','
					}).Contains(x.ProductCode)))
					{
						return false;
					}
					string text = license.GetLicensee();
					if (license.IsTrialLicense() || text.IndexOf("Trial", StringComparison.OrdinalIgnoreCase) > -1)
					{
						result = true;
					}
					else if (text.StartsWith("v", StringComparison.OrdinalIgnoreCase))
					{
						int year;
						int release;
						// Characters 1 to 4 are read as a year and character 6 as a release. For
						// example "v2023 3" gives a limit of (2023 + 1) * 10 + 3 = 20243, and the
						// license passes when the assembly's build number is at most 20243.
						if (int.TryParse(text.Substring(1, 4), out year) && int.TryParse(text.Substring(6, 1), out release))
						{
							result = (license.GetProductInfo().ProductVersion().Build <= (year + 1) * 10 + release);
						}
					}
				}
			}
			return result;
		}

		private MemberInfo[] FindLicenseMembers(string memberName)
		{
			// The list is filled once per instance; if GetTypes throws, only the built-in types
			// are used.
			if (productTypes == null)
			{
				try
				{
					productTypes = new List<Type>(from t in Assembly.GetExecutingAssembly().GetTypes()
					where this.IsCustomProductType(t)
					select t);
				}
				catch
				{
					productTypes = new List<Type>();
				}
				productTypes.AddRange(this.knownProductTypes);
			}
			Type resolverType = typeof(LicenseResolver<>);
			// The result is parallel to productTypes: one member per type, in the same order.
			MemberInfo[] array = new MemberInfo[productTypes.Count];
			for (int i = 0; i < productTypes.Count; i++)
			{
				// Closes LicenseResolver<> over each product type and takes its public static
				// member with the given name.
				MemberInfo[] members = resolverType.MakeGenericType(new Type[]
				{
					productTypes[i]
				}).GetMember(memberName, BindingFlags.Static | BindingFlags.Public);
				array[i] = members[0];
			}
			return array;
		}

		/// <summary>
		/// Tries each type's resolver in order and stops at the first acceptable license or the
		/// first expired trial. The result, or null, replaces currentLicense.
		/// </summary>
		private ILicenseState<ProductBase> LoadLicense(string memberName)
		{
			ILicenseState<ProductBase> found = null;
			foreach (MemberInfo memberInfo in this.FindLicenseMembers(memberName))
			{
				PropertyInfo propertyInfo = (PropertyInfo)memberInfo;
				ILicenseState<ProductBase> candidate = propertyInfo.GetValue(null) as ILicenseState<ProductBase>;
				if (this.IsAcceptable(candidate))
				{
					found = candidate;
					break;
				}
				// An expired trial is kept so that the caller can report the expiry rather than
				// finding no license at all.
				if (candidate.GetLicenseKind() == LicenseKind.TrialExpired)
				{
					found = candidate;
					break;
				}
			}
			this.currentLicense = found;
			return found;
		}

		protected override ILicenseState<ProductBase> GetDesignTimeLicense()
		{
			return this.LoadLicense("DesignTimeLicense");
		}

		protected override ILicenseState<ProductBase> GetRunTimeLicense()
		{
			return this.LoadLicense("RunTimeLicense");
		}

		/// <summary>
		/// Writes the context into every product type's resolver, not only the one whose license
		/// was chosen.
		/// </summary>
		protected override void SetLicenseContext(LicenseContext context)
		{
			foreach (MemberInfo memberInfo in this.FindLicenseMembers("WriteLicenseContextProp"))
			{
				PropertyInfo propertyInfo = (PropertyInfo)memberInfo;
				propertyInfo.SetValue(null, context);
			}
		}

		/// <summary>
		/// True for ProductBase subclasses that are not among the built-in types.
		/// </summary>
		private bool IsCustomProductType(Type type)
		{
			return type.IsSubclassOf(typeof(ProductBase)) && !knownProductTypes.Contains(type);
		}

		internal delegate void ActivationHandler();
	}
}
