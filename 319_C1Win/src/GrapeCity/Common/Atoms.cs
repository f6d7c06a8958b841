/*
 * Defines the product identities that licenses are checked against, and a WinForms license
 * provider that searches several product types for a usable license. Product instances count as
 * equal when their Guids match. The provider builds its list of product types on first use:
 * subclasses of C1Product found in the executing assembly come first, then the eight built-in
 * ones. For each type it reads a static member of GcLicenseManager<T> by reflection and keeps the
 * first license that matches this assembly or is an expired trial. That choice is stored in
 * staticData, which GetLicensedProduct and GetTrialDaysRemaining report on, so those two return
 * null or 0 until a lookup has run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace GrapeCity.Common
{
    /// <summary>
    /// Base for license product identities; Equals and GetHashCode both rest on Guid alone, so they
    /// agree.
    /// </summary>
    internal abstract class Product
    {
        protected Product()
        { }

        public abstract Guid Guid { get; }
        public abstract string Name { get; }
        public abstract Version Version { get; }

        public virtual bool AllowLicenseInLibrary { get { return false; } }

        public override bool Equals(object obj)
        {
            var o = obj as Product;
            // Null or a non-Product gives false; instances of different subclasses with the same
            // Guid compare equal.
            return o != null && Guid == o.Guid;
        }
        public override int GetHashCode()
        {
            return Guid.GetHashCode();
        }
    }

    /// <summary>
    /// Each product class builds a new Guid from the same literal on every read, so separate
    /// instances still compare equal through Product.Equals.
    /// </summary>
    internal class C1WPFProduct : GrapeCity.Common.C1Product
    {
        public override Guid Guid
        {
            get { return new Guid("c02c28b7-1c24-4109-8eb3-f99c3905f3f1"); }
        }

        public override string Name
        {
            get { return "VelteNor WPF Edition"; }
        }

        /// <summary>
        /// Code matched against the ProductCode values of this assembly's product info attributes
        /// in IsGCVSProductMatched.
        /// </summary>
        public override string C1Code
        {
            get
            {
                return "S6";
            }
        }
    }
    internal class C1WinformProduct : GrapeCity.Common.C1Product
    {
        public override Guid Guid
        {
            get { return new Guid("da3d5d14-691f-4908-aa3c-fd3239734232"); }
        }

        public override string Name
        {
            get { return "VelteNor WinForms Edition"; }
        }

        public override string C1Code
        {
            get
            {
                return "S8";
            }
        }
    }
    internal class C1AspNetProduct : GrapeCity.Common.C1Product
    {
        public override Guid Guid
        {
            get { return new Guid("839e1737-f256-46ea-b391-50da451c13a4"); }
        }

        public override string Name
        {
            get { return "VelteNor ASP.NET MVC Edition"; }
        }

        public override string C1Code
        {
            get
            {
                return "AH";
            }
        }
    }
    internal class C1SEProduct : GrapeCity.Common.C1Product
    {
        public override Guid Guid
        {
            get { return new Guid("331cf6cd-b73c-429f-ba79-fa2f85eebd68"); }
        }

        public override string Name
        {
            get { return "VelteNor Studio Enterprise"; }
        }

        public override string C1Code
        {
            get
            {
                // Two codes separated by a comma; IsGCVSProductMatched splits on commas, so either
                // code can match.
                return "SE,SU";
            }
        }
    }

    /// <summary>
    /// Shares its C1Code with C1WPFProduct but has its own Guid, so license payloads and Equals
    /// keep the two apart.
    /// </summary>
    internal class C1WPFProductJP : GrapeCity.Common.C1Product
    {
        public override Guid Guid
        {
            get { return new Guid("4327EAF8-AA02-40A6-B9F6-3D007C039055"); }
        }

        public override string Name
        {
            get { return "VelteNor WPF Edition JP"; }
        }

        public override string C1Code
        {
            get
            {
                return "S6";
            }
        }
    }
    internal class C1WinformProductJP : GrapeCity.Common.C1Product
    {
        public override Guid Guid
        {
            get { return new Guid("1E2DD705-CD7C-42CE-8098-C4717DF794B1"); }
        }

        public override string Name
        {
            get { return "VelteNor WinForms Edition JP"; }
        }

        public override string C1Code
        {
            get
            {
                return "S8";
            }
        }
    }
    internal class C1AspNetProductJP : GrapeCity.Common.C1Product
    {
        public override Guid Guid
        {
            get { return new Guid("B78FAC6C-CC85-4A78-A08F-FF3556EDFA97"); }
        }

        public override string Name
        {
            get { return "VelteNor ASP.NET MVC Edition JP"; }
        }

        public override string C1Code
        {
            get
            {
                return "AH";
            }
        }
    }
    internal class C1SEProductJP : GrapeCity.Common.C1Product
    {
        public override Guid Guid
        {
            get { return new Guid("154B86E3-6B5B-4B2E-ACDC-91D24D249879"); }
        }

        public override string Name
        {
            get { return "VelteNor Studio Enterprise JP"; }
        }

        public override string C1Code
        {
            get
            {
                return "SE,SU";
            }
        }
    }

    internal sealed class C1GCWFLicenseProvider : WinFormLicenseProvider<C1Product>
    {
        /// <summary>
        /// Callback installed by SetAboutBox and run by ShowAboutBox; when none is set,
        /// ShowAboutBox does nothing.
        /// </summary>
        internal delegate void DisplayAboutBox();
        /// <summary>
        /// License chosen by the most recent GetLicenses call, or null when none matched or no
        /// lookup has run yet.
        /// </summary>
        ILicenseData<C1Product> staticData;

        /// <summary>
        /// Shared by all instances: null means the resource search has not run, and empty means it
        /// ran and found nothing.
        /// </summary>
        static String ResourceName;

        DisplayAboutBox _dlgAbout;
        C1.Util.Licensing.C1ProductInfoAttribute[] myProductInfos = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(C1.Util.Licensing.C1ProductInfoAttribute)) as C1.Util.Licensing.C1ProductInfoAttribute[];

        /// <summary>
        /// Types that are always probed, in this order, after any extra C1Product subclasses found
        /// by reflection.
        /// </summary>
        private Type[] _staticDefaultSupportedProductTypes = new[] { typeof(C1WPFProduct), typeof(C1WinformProduct), typeof(C1AspNetProduct), typeof(C1WPFProductJP), typeof(C1WinformProductJP), typeof(C1AspNetProductJP), typeof(C1SEProductJP), typeof(C1SEProduct) };
        /// <summary>
        /// Filled lazily by GetMembers and then reused for the lifetime of this instance.
        /// </summary>
        private List<Type> _staticSupportedProductTypes;

        public C1GCWFLicenseProvider()
        {
            // Only the first construction in the process searches; every later instance sees a
            // non-null value, even an empty one.
            if (ResourceName == null)
            {
                // Set to empty before the search so that a failed search is not repeated.
                ResourceName = string.Empty;
                var names = Assembly.GetExecutingAssembly().GetManifestResourceNames().Where(p => p.EndsWith("GCLicensing.Resources.LicenseResource.resources", StringComparison.OrdinalIgnoreCase));
                if (names != null && names.Count() > 0)
                {
                    // The first matching name wins; removing the .resources suffix gives the base
                    // name that ResourceManager expects, e.g. a name ending in
                    // Resources.LicenseResource.resources keeps its Resources segment because
                    // Replace is case-sensitive.
                    ResourceName = names.ElementAt(0).Replace(".resources", "");
                    // Points the shared license text resources at this assembly's copy of them.
                    GrapeCity.Common.Resources.LicenseResource.ResourceManager = new System.Resources.ResourceManager(ResourceName, Assembly.GetExecutingAssembly());
                }
            }
        }

        internal void SetAboutBox(DisplayAboutBox aboutBox)
        {
            _dlgAbout = aboutBox;
        }

        protected override void ShowAboutBox()
        {
            if (_dlgAbout != null)
                _dlgAbout();
        }

        internal C1Product GetLicensedProduct()
        {
            return staticData?.Product;
        }

        internal int GetTrialDaysRemaining()
        {
            // Returns 0 when there is no license and for every state except an active trial,
            // including an expired trial.
            if (staticData == null || staticData.State != ActivationState.TrialActivated)
                return 0;
            return staticData.GetLeftDays();
        }

        /// <summary>
        /// Accepts only a license that has an edition, is activated as a product or a trial, whose
        /// product codes include one of this assembly's codes, and that is a trial or has an
        /// edition version covering the product's build.
        /// </summary>
        bool IsGCVSProductMatched(ILicenseData<C1Product> data)
        {
            var staticProd = data as ILicenseData<C1Product>;
            bool canUse = false;
            // An empty edition rejects the license before its state is read.
            if (!string.IsNullOrEmpty(staticProd.Edition))
            {
                ActivationState state = staticProd.State;
                if (state == ActivationState.ProductActivated || state == ActivationState.TrialActivated)
                {
                    // check whether is to verify product prefix
                    if (!myProductInfos.Any(p => data.Product.C1Code.Split(',').Contains(p.ProductCode)))
                        return false;

                    string gcVersion = staticProd.Edition;
                    // A trial flag, or the word Trial anywhere in the edition in any case, accepts
                    // the license with no version check.
                    if (staticProd.Trial || gcVersion.IndexOf("Trial", StringComparison.OrdinalIgnoreCase) > -1)//Trial
                        canUse = true;
                    else if (gcVersion.StartsWith("v", StringComparison.OrdinalIgnoreCase))
                    {
                        int year = 0; int single = 0;
                        // Reads four characters after the v as a year and the character at index 6
                        // as a single digit; for v2023.1 this gives year 2023 and single 1. An
                        // edition shorter than seven characters makes Substring throw.
                        if (int.TryParse(gcVersion.Substring(1, 4), out year) && int.TryParse(gcVersion.Substring(6, 1), out single))
                        {
                            // The highest allowed build is (year+1)*10+single, so for v2023.1 the
                            // limit is 2024*10+1 = 20241, and build 20241 passes while 20242
                            // fails.
                            canUse = staticProd.Product.Version.Build <= (year + 1) * 10 + single;
                        }
                    }
                }
            }
            return canUse;
        }

        /// <summary>
        /// Returns one member per supported product type, in list order, taken from
        /// GcLicenseManager&lt;T&gt; closed over that type, looking only at public static members.
        /// </summary>
        MemberInfo[] GetMembers(string memberName)
        {
            if (_staticSupportedProductTypes == null)
            {
                // If reading the assembly's types fails, the list falls back to the built-in types
                // alone.
                try
                {
                    _staticSupportedProductTypes = new List<Type>(
                        Assembly.GetExecutingAssembly().GetTypes().Where(p => IsProductType(p)));
                }
                catch { _staticSupportedProductTypes = new List<Type>(); }
                // IsProductType excludes the built-in types from the reflected set, so each type
                // appears only once after AddRange.
                _staticSupportedProductTypes.AddRange(_staticDefaultSupportedProductTypes);
            }

            var licenseManagerType = typeof(GcLicenseManager<>);
            var members = new MemberInfo[_staticSupportedProductTypes.Count];
            for (var i = 0; i < _staticSupportedProductTypes.Count; i++)
            {
                var licenseManagerGenericType = licenseManagerType.MakeGenericType(_staticSupportedProductTypes[i]);
                var foundMembers = licenseManagerGenericType.GetMember(memberName, BindingFlags.Public | BindingFlags.Static);
                // Takes the first match; a name that is absent gives an empty array, and the index
                // then throws.
                members[i] = foundMembers[0];
            }
            return members;
        }

        /// <summary>
        /// Walks the products in GetMembers order and stops at the first license that passes
        /// IsGCVSProductMatched or is an expired trial; the result, or null, replaces staticData.
        /// </summary>
        ILicenseData<C1Product> GetLicenses(string propName)
        {
            object obj = null;
            ILicenseData<C1Product> booleanObj = null;
            // The foreach casts each member to PropertyInfo, so the name must refer to a property.
            foreach (PropertyInfo fieldInfo in GetMembers(propName))
            {
                // The property is static, so the instance argument is null.
                var staticProd = fieldInfo.GetValue(obj) as ILicenseData<C1Product>;
                if (IsGCVSProductMatched(staticProd))
                {
                    booleanObj = staticProd;
                    break;
                }
                else if (staticProd.State == ActivationState.TrialExpired)
                {
                    booleanObj = staticProd;
                    break;
                }
            }

            staticData = booleanObj;

            return booleanObj;
        }

        protected override ILicenseData<C1Product> GetDesignTimeLicenseCore()
        {
            return GetLicenses("DesignTimeLicense");
        }

        protected override ILicenseData<C1Product> GetRuntimeLicenseCore()
        {
            return GetLicenses("RunTimeLicense");
        }

        /// <summary>
        /// Passes the context to the WriteLicenseContextProp static property of every supported
        /// product's license manager, not just the matched one.
        /// </summary>
        protected override void WriteLicenseContext(System.ComponentModel.LicenseContext context)
        {
            foreach (PropertyInfo fieldInfo in GetMembers("WriteLicenseContextProp"))
            {
                fieldInfo.SetValue(null, context);
            }
        }

        /// <summary>
        /// True for C1Product subclasses other than the eight built-in types.
        /// </summary>
        bool IsProductType(Type t)
        {
            return t.IsSubclassOf(typeof(C1Product)) && !_staticDefaultSupportedProductTypes.Contains(t);
        }
    }
}
