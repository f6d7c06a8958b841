/*
 * License provider that decides whether a type may be used, built on one shared C1LicenseProvider
 * and a cached result for types of this assembly. Validate returns the cached result while it is
 * still valid, then accepts trusted callers, and otherwise asks the provider and maps the text
 * prefix of the returned license key to a LicenseResult. It throws LicenseException when no
 * license is found or when a product license has expired. GetLicense turns those exceptions into
 * an Unlicensed result, the runtime-key overload adds checks on the calling assembly and the key
 * prefix, and the about-box helpers route display to the product assembly that owns the component.
 * LicenseResult holds status, type and a lazily derived count of remaining trial days whose setter
 * can mark the license expired.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Reflection;
using C1.Util.Licensing;

#region LicenseProvider

namespace C1.Util.Licensing
{
    /// <summary>
    /// The tools use this class to coordinate the licensing result of the Provider class.
    /// </summary>
    internal class LicenseDisplay : LicenseProvider
    {
        /// <summary>
        /// The LicenseManager entry point; context and allowExceptions are not passed on, so
        /// failures surface as LicenseException whatever allowExceptions says.
        /// </summary>
        public override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions)
        {
            return Validate(type, instance);
        }

        #region Implementation

        internal static LicenseResult Validate(Type type, object instance)
        {
            return Validate(type, instance, true);
        }

        internal static LicenseResult Validate(Type type, object instance, bool showNagDialog)
        {
            return Validate(type, instance, showNagDialog, true);
        }

        internal static LicenseResult Validate(Type type, object instance, bool showNagDialog, bool useAppDomainTest)
        {
            LicenseResult result = null;

            // Only types declared in this very assembly read and fill the cached result; types
            // from other assemblies are validated fresh on every call.
            bool isC1 = (type != null && type.Assembly.FullName == Assembly.GetExecutingAssembly().FullName);
            if (isC1)
            {
                if (_gcLicenseInfo != null && _gcLicenseInfo.IsValid())
                    return _gcLicenseInfo;
            }

            // Checked before the provider, so a trusted caller gets a fresh Valid result even
            // without any license, and that result is not cached.
            if (TrustedAssemblyAttribute.IsCallerTrusted())
            {
                return new LicenseResult(type, LicenseStatus.Valid);
            }

            LicenseContext ctx = LicenseManager.CurrentContext;

            string LicState = null;
            bool recursiveCheck = true;
            // The key field is cleared around the provider call and set again only when a product
            // license is found.
            _gcLicenseKey = string.Empty;

            //Obtain license
            License lic = gcLicProvider.GetLicense(LicenseManager.CurrentContext, type, instance, recursiveCheck);

            _gcLicenseKey = null;

            if (lic != null)
            {
                LicState = lic.LicenseKey;

                // Key prefixes are compared ordinally; an expired product license throws, whereas
                // an expired trial license returns an Expired result.
                if (LicState.StartsWith("Product License", StringComparison.Ordinal))
                {
                    _gcLicenseKey = LicState;
                    if (LicState.Contains("Expired"))
                        throw new LicenseException(type);

                    result = new LicenseResult(type, LicenseStatus.Valid);
                }
                else if (LicState.StartsWith("Trial License", StringComparison.Ordinal))
                {
                    if (LicState.Contains("Expired"))
                        result = new LicenseResult(type, LicenseStatus.Expired);
                    else
                        result = new LicenseResult(type, LicenseStatus.Valid);
                    // Assigning a RemainingDays of zero or less also switches the result to
                    // Expired, even when the key text did not say it had expired.
                    result.RemainingDays = gcLicProvider.RemainingDays();
                }
            }
            else //license not found
            {
                // Any null license throws, for any type, trusted callers excepted.
                throw new LicenseException(type);
            }

            // Caches whatever was produced, including null for an unrecognised key prefix; the
            // first check skips a null or non-valid cache.
            if (isC1)
            {
                _gcLicenseInfo = result;
            }

            return result;
        }
        /// <summary>
        /// The license of a type: an invalid one when none is found.
        /// </summary>
        internal static LicenseResult GetLicense(Type type, object instance)
        {
            try
            {
                // Validates with the nag flag off; only LicenseException is caught, and any other
                // exception propagates.
                LicenseResult result = Validate(type, instance, false);
                if (result != null)
                    return result;
            }
            catch (LicenseException)
            {
            }
            return new LicenseResult(type, LicenseStatus.Unlicensed);
        }

        internal static LicenseResult CheckRuntimeLicense(Type type, object instance)
        {
            return Validate(type, instance);
        }

        internal static LicenseResult CheckRuntimeLicense(Type type, object instance, Assembly callingAsm, string runtimeKey)
        {
            return Validate(type, instance, callingAsm, runtimeKey);
        }

        internal static void Display(object instance)
        {
            ShowAboutBox(instance);
        }

        internal static void _doBreak()
        {
        }
        internal static void Nag(Type type, LicenseResult li, bool designTime)
        {
            int remDays = li.RemainingDays;
            // Throws at design time when the result is Expired, and at any time when RemainingDays
            // is zero or less. A Valid result has Days -1, so RemainingDays is 30 - (-1) = 31 and
            // passes; an Unlicensed one has Days int.MaxValue, giving 30 - 2147483647 =
            // -2147483617, so it throws.
            if ((designTime && ((li != null) && (!li.IsValid() && li.IsExpired))) || (li.RemainingDays <= 0))
                throw new LicenseException(li.LicensedType);
        }

        /// <summary>
        /// Tell if a given runtimeKey is valid for a class type.
        /// </summary>
        internal static LicenseResult Validate(Type type, object instance, Assembly callingAsm, string runtimeKey)
        {
            _doBreak();

            //Check from other than C1 assembly
            bool isC1 = IsC1Assembly(callingAsm);
            // runtimeKey must not be null, since StartsWith is called on it directly.
            bool isC1Runtime = runtimeKey.StartsWith("c1v01");

            // The calling assembly must carry the product attribute and the key must have the
            // prefix; otherwise Unlicensed is returned without consulting the provider.
            if (!isC1 || !isC1Runtime)
            {
                return new LicenseResult(type, LicenseStatus.Unlicensed);
            }
            else
            {
                return Validate(type, instance);
            }
        }
        #endregion

        #region Public methods and properties

        internal static LicenseResult newLicenseStatus(LicenseResult licInfo, string licenseKey)
        {
            // With no LicenseResult but a key present, this falls back to the cached result, which
            // can itself be null.
            if (licInfo == null && licenseKey != null)
                licInfo = _gcLicenseInfo;
            return licInfo;
        }

        #endregion

        internal static void ShowAboutBox(object instance)
        {
            // The redirect and the explicit license request happen only at design time while the
            // provider holds no key; in every other case the about box is shown directly.
            if (gcLicProvider.GetLicenseKey() == null && LicenseManager.UsageMode == LicenseUsageMode.Designtime)
            {
                var executingAssembly = Assembly.GetExecutingAssembly();
                // When the component's type comes from another assembly, display is delegated by
                // reflection to the non-public static ShowAboutBox(object) on the ProviderInfo
                // type in the assembly of the first product base type, and this method then
                // returns.
                if (executingAssembly != instance.GetType().Assembly)
                {
                    var type = GetC1Type(instance);
                    var otherAsm = type.Assembly;
                    var aboutMethod = otherAsm.GetType("C1.Util.Licensing.ProviderInfo").GetMethod("ShowAboutBox", BindingFlags.NonPublic | BindingFlags.Static, null, new[] { typeof(object) }, null);
                    aboutMethod?.Invoke(null, new[] { instance });
                    return;
                }

                if (gcLicProvider.GetLicenseKey() == null && LicenseManager.UsageMode == LicenseUsageMode.Designtime)
                {
                    gcLicProvider.GetLicense(LicenseManager.CurrentContext, instance.GetType(), instance, false);
                }
            }

            gcLicProvider.ShowAboutBox(instance);
        }

        static private void ShowAboutBox(Type type, LicenseResult licInfo)
        {
            // Requires a public parameterless constructor; the instance is created only so it can
            // be passed to the provider's about box.
            var instance = type.GetConstructor(Type.EmptyTypes).Invoke(new object[0]);
            gcLicProvider.ShowAboutBox(instance);
        }

        internal static void ShowAboutBox(Type type, LicenseResult licInfo, bool designTime)
        {
            ShowAboutBox(type, null);
        }

        internal static Type GetC1Type(object instance)
        {
            // Walks from the instance's own type up the base chain and stops before object, so a
            // user subclass of a product type returns that product type; the result is null when
            // no type in the chain comes from a product assembly.
            for (Type type = instance.GetType(); type != null && type != typeof(object); type = type.BaseType)
            {
                if (IsC1Assembly(type.Assembly))
                    return type;
            }

            return null;
        }

        static bool IsC1Assembly(Assembly asm)
        {
            foreach (var o in asm.GetCustomAttributes(false))
            {
                // Matched by simple type name, so any attribute named C1ProductInfoAttribute
                // counts, whatever its namespace or assembly.
                if (o.GetType().Name == "C1ProductInfoAttribute")
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// One provider instance shared by every method of this class.
        /// </summary>
        private static C1LicenseProvider gcLicProvider = new C1LicenseProvider();
        private static string _gcLicenseKey = null;
        /// <summary>
        /// Cached result for this assembly's types; being internal, it can also be read or
        /// reassigned by other code in the assembly.
        /// </summary>
        internal static LicenseResult _gcLicenseInfo = null;
    }
}

#endregion

#region LicenseResult

/// <summary>
/// 许可证的信息
/// </summary>
internal class LicenseResult : System.ComponentModel.License
{
    /// <summary>
    /// 试用天数赋予30天
    /// </summary>
    internal const int TrialDays = 30;

    #region Instance variables

    private LicenseStatus _licMode;

    //The specified type in the LicenseResult object
    private Type _type;

    //Indicate if design time
    private bool _designTime;

    private bool _locked;

    #endregion Instance variables

    /// <summary>
    /// dispose the object and raise the disposed event
    /// </summary>
    public override void Dispose()
    {
        // nothing to dispose here
    }

    public override string LicenseKey
    {
        get { return this.Key; }
    }

    internal string Key { get; set; }

    /// <summary>
    /// Days reports this value for any non-valid status; with the default int.MaxValue,
    /// RemainingDays for such a result comes out far below zero.
    /// </summary>
    internal int MaxDays = int.MaxValue;
    /// <summary>
    /// int.MinValue marks RemainingDays as not yet computed.
    /// </summary>
    private int _trailDate = int.MinValue;

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="type"></param>
    /// <param name="status"></param>
    internal LicenseResult(Type type, LicenseStatus status)
    {
        LicensedType = type;
        this.Status = status;
    }

    /// <summary>
    /// The license status.
    /// </summary>
    internal LicenseStatus Status
    {
        get { return _licMode; }
        set { _licMode = value; }
    }

    /// <summary>
    /// The LicensedType which is licensed in LicenseResult object.
    /// </summary>
    internal Type LicensedType
    {
        get { return _type; }
        set { _type = value; }
    }
    /// <summary>
    /// The days of the license; -1 for a valid license.
    /// </summary>
    internal int Days
    {
        get
        {
            if (Status != LicenseStatus.Valid)
                return MaxDays;
            return -1;
        }
    }

    /// <summary>
    /// In ide
    /// </summary>
    internal bool IsDesignTime
    {
        get { return _designTime; }
        set { _designTime = value; }
    }

    /// <summary>
    /// A valid license.
    /// </summary>
    internal bool IsValid()
    {
        return (Status == LicenseStatus.Valid);
    }

    /// <summary>
    /// A valid runtime license.
    /// </summary>
    internal bool IsRuntimeOk()
    {
        return IsValid();
    }
    /// <summary>
    /// Limit function and expires.
    /// </summary>
    internal bool IsExpired
    {
        get { return Status == LicenseStatus.Expired; }
    }

    internal bool IsLocked
    {
        get { return _locked; }
        set { _locked = value; }
    }

    /// <summary>
    /// Remain days for test days.
    /// </summary>
    internal int RemainingDays
    {
        get
        {
            // Computed once, on the first read, from the status at that moment: Valid gives 30 -
            // (-1) = 31, and any other status with the default MaxDays gives a large negative
            // number. Later status changes do not recompute it.
            if (_trailDate == int.MinValue)
            {
                _trailDate = TrialDays - Days;
            }
            return _trailDate;
        }
        set
        {
            _trailDate = value;
            // Zero or less marks the license Expired, and zero itself is stored as -1; so setting
            // 0 reads back -1, while setting 5 leaves the status unchanged.
            if (_trailDate <= 0)
            {
                if(_trailDate==0)
                {
                    _trailDate = -1;
                }
                Status = LicenseStatus.Expired;
            }
        }
    }
}
#endregion
