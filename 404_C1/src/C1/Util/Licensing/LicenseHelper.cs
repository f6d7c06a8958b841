/*
 * Validate checks the runtime license for one fixed product, held in _product, whatever type the
 * caller passes. It returns null when the entry assembly is the designer surface. Otherwise it
 * fetches the license data and shows a license dialog, or flags the data for nagging, at most once
 * while _nagged stays set. It caches the data in _gcLicenseInfo and throws LicenseException unless
 * the state is product- or trial-activated. ShowAboutBox shows a dialog from that cached data, so
 * it depends on Validate having run. GetC1Type and IsC1Assembly find the nearest base type whose
 * assembly carries an attribute named C1ProductInfoAttribute.
 */
using System.Linq;
using System;
using System.Reflection;
using System.ComponentModel;
using GrapeCity.Common;

namespace C1.Util.Licensing
{
    internal class LicenseHelper
    {
        /// <summary>
        /// Assigned by Validate just before its final state check, so it holds the latest data even
        /// when that call then throws.
        /// </summary>
        private static ILicenseData<C1Product> _gcLicenseInfo = null;
        /// <summary>
        /// Design-time calls return null, so callers must allow for it; for example, in
        /// TrialActivated state the first interactive call with showNagDialog shows the dialog and
        /// returns the data, and later calls skip the dialog.
        /// </summary>
        internal static ILicenseData<C1Product> Validate(Type type, object instance, bool showNagDialog)
        {
            if(LicenseHelper.IsDesignTime())
                return null;

            ILicenseData<C1Product> licInfo = CheckRunTimeLicense();

            bool valid =
            // not activated => show trial or nag dialogs
                licInfo.State != ActivationState.ProductActivated;
            if (valid && !_nagged)
            {
                if (showNagDialog && Environment.UserInteractive)
                {
                    _nagged = true;
                    ShowLicenseDialogCore(licInfo.Product,licInfo.State,licInfo, instance);
                }
                // Reached when no dialog was shown because showNagDialog is false or the session
                // is not interactive; the data is marked ShouldNag instead, and _nagged still
                // blocks any repeat.
                if(!_nagged)
                {
                    licInfo.ShouldNag = true;
                    _nagged = true;
                }
            }
            
            _gcLicenseInfo = licInfo;
            // Only the two activated states pass; NoLicense, InvalidLicense and both expired
            // states throw after the data has been cached.
            if(licInfo.State != ActivationState.ProductActivated && licInfo.State != ActivationState.TrialActivated)
                throw new LicenseException(type, instance, licInfo.LicenseText);
            return licInfo;   
        }

        /// <summary>
        /// Static, so one dialog or ShouldNag flag serves every caller for the life of the
        /// AppDomain.
        /// </summary>
        static bool _nagged;

        internal static ILicenseData<C1Product> Validate(Type type, object instance)
        {
            return Validate(type, instance, true);
        }

        internal static void _doBreak()
        {
        }

        [System.Reflection.Obfuscation(Exclude = true)]
        internal static void ShowAboutBox(object instance)
        {
            Type mt = GetC1Type(instance);
            if (mt != null)
            {
                ShowAboutBox(mt, _gcLicenseInfo);
            }
        }

        private static void ShowAboutBox(Type type, ILicenseData<C1Product> licInfo)
        {
            ShowLicenseDialogCore(_product, licInfo.State, licInfo);
        }

        internal static void ShowAboutBox(Type type, ILicenseData<C1Product> licInfo, bool designTime)
        {
            ShowLicenseDialogCore(_product, licInfo.State, licInfo);
        }

        /// <summary>
        /// The single product whose code and license every check and dialog in this class uses.
        /// </summary>
        static C1Product _product = new C1WPFProductJP();

        /// <summary>
        /// Builds a WPF dialog from the product and license data and shows it modally, blocking
        /// until it closes.
        /// </summary>
        protected static void ShowLicenseDialogCore(C1Product product, ActivationState state, ILicenseData<C1Product> licenseData, object instance = null)
        {
            WpfLicenseDialog<C1Product> wld = new WpfLicenseDialog<C1Product>(product, licenseData, null);

            wld.ShowDialog();
        }

        /// <summary>
        /// Sets the accepted codes before the lookup. When no license is found, it returns a new
        /// LicenseData built from null, true and DateTime.MinValue, so callers never get null.
        /// </summary>
        private static ILicenseData<C1Product> CheckRunTimeLicense()
        {
            // the codes that license this product: its own code (the product classes have no other list)
            C1GCLicenseManager.ValidProductCodes = _product.C1Code;
            ILicenseData<C1Product> licData = GrapeCity.Common.C1GCLicenseManager.GetRuntimeLicense(_product);

            // 製品キーが存在する
            if (licData != null)
            {
                ActivationState state;
                string errorCode;
                licData.VerifyLicense(out state, out errorCode);
            }
            else
            {
                licData = new LicenseData<C1Product>(null, true, DateTime.MinValue);
            }

            return licData;
        }

        /// <summary>
        /// True only when the entry assembly's name starts with "WpfSurface", ignoring case, and
        /// its public key token, joined as two-digit lowercase hex, equals the fixed string; a null
        /// entry assembly gives false.
        /// </summary>
        static bool IsDesignTime()
        {
            var asm = Assembly.GetEntryAssembly();
            if (asm != null && asm.FullName.StartsWith("WpfSurface", StringComparison.OrdinalIgnoreCase))
            {
                var tokenString = String.Join("",
                    (from b in asm.GetName().GetPublicKeyToken() select b.ToString("x2")));
                if (tokenString.Equals("b03f5f7f11d50a3a"))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Walks from the runtime type up the base types, stopping before object; a user subclass
        /// defined in an app assembly yields the first base type from a qualifying assembly. A null
        /// instance throws NullReferenceException.
        /// </summary>
        internal static Type GetC1Type(object instance)
        {
            for (Type t = instance.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                if (LicenseHelper.IsC1Assembly(t.Assembly))
                    return t;
            }
            return null;
        }

        /// <summary>
        /// Matches on the simple type name only, so an attribute with that name from any namespace
        /// counts.
        /// </summary>
        static bool IsC1Assembly(Assembly asm)
        {
            foreach (var atr in asm.GetCustomAttributes(false))
            {
                if (atr.GetType().Name == "C1ProductInfoAttribute")
                    return true;
            }
            return false;
        }
    }

    /// <summary>
    /// May be applied to classes or assemblies, several times, and is not inherited; it stores the
    /// code and GUID strings unchanged.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Assembly, Inherited = false, AllowMultiple = true)]
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal sealed class C1ProductInfoAttribute : Attribute
    {
        private string _productCode;
        private string _productGUID;

        public C1ProductInfoAttribute(string productCode, string productGUID)
        {
            _productCode = productCode;
            _productGUID = productGUID;
        }

        public string ProductCode
        {
            get { return _productCode; }
        }

        public string ProductGUID
        {
            get { return _productGUID; }
        }

        /// <summary>
        /// Reads only the assembly that contains this class, not the caller's.
        /// </summary>
        public static C1ProductInfoAttribute[] GetProductInfoAttributes()
        {
            Assembly asm = Assembly.GetExecutingAssembly();
            C1ProductInfoAttribute[] attrs = asm.GetCustomAttributes(typeof(C1ProductInfoAttribute), false) as C1ProductInfoAttribute[];
            return attrs;
        }
    }
}
