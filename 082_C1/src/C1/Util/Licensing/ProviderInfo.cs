using System;
using System.Reflection;
using System.Windows.Forms;
using System.ComponentModel;
#if !NETSTANDARD
#endif

namespace C1.Util.Licensing
{
    /// <summary>
    /// Provides the extensibility for the LicenseManager class to customize the process of
    /// granting design-time and runtime licenses.
    /// </summary>
    internal class ProviderInfo : LicenseProvider
    {
        public override License GetLicense(
          LicenseContext context, Type type, object instance,
          bool allowExceptions)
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

        internal static LicenseInfo Validate(Type type, object instance, bool showNagDialog, bool useAppDomainTest)
        {
            LicenseInfo li = null;
            bool thisAssembly = (type != null && (type.Assembly.FullName == Assembly.GetExecutingAssembly().FullName));
            if (thisAssembly && _gcLicenseInfo != null)
            {
                if (_gcLicenseInfo.IsFullLicense)
                    return _gcLicenseInfo;
            }

            //check for calling products
            if (TrustedAssemblyAttribute.HasTrustedCaller())
                return new LicenseInfo(type, LicenseState.Valid);

            LicenseContext context = LicenseManager.CurrentContext;
            string tk = null;
            bool allowExceptions = true;
            _gcLicenseKey = String.Empty;
            License l = gcLicProvider.GetLicense(LicenseManager.CurrentContext, type, instance, allowExceptions);
            _gcLicenseKey = null;

            if (l != null)
            {
                tk = l.LicenseKey;
                if (tk.StartsWith("Product License", StringComparison.Ordinal))
                {
                    _gcLicenseKey = tk;
                    if (tk.Contains("Expired"))
                        throw new LicenseException(type);
                    li = new LicenseInfo(type, LicenseState.Valid);
                }
                else if (tk.StartsWith("Trial License", StringComparison.Ordinal))
                {
                    li = tk.Contains("Expired") ? new LicenseInfo(type, LicenseState.Expired) : new LicenseInfo(type, LicenseState.Valid);
                    li.DaysRemaining = gcLicProvider.determineTrialModeLicense();
                }
            }
            else
                throw new LicenseException(type);
            if (thisAssembly)
                _gcLicenseInfo = li;
            return li;
        }

        static internal void _doBreak()
        {
        }

        static internal void Nag(Type type, LicenseInfo li, bool designTime)
        {
            bool _doNag = li.DaysRemaining < 0;
            if ((designTime && (li != null) && (!li.IsFullLicense) && li.IsRestricted) ||
                (li.DaysRemaining <= 0))
                throw new LicenseException(li.TargetType);
        }

        static internal LicenseInfo Validate(Type type, object instance, Assembly callingAsm, string runtimeKey)
        {
            _doBreak();
            if (IsC1Assembly(callingAsm) &&
                runtimeKey.StartsWith("c1v01"))
                return Validate(type, instance);
            else
                return new LicenseInfo(type, LicenseState.Invalid);
        }

        static internal LicenseInfo newLicenseStatus(LicenseInfo licInfo, string licenseKey)
        {
            if (licInfo == null && licenseKey != null)
                licInfo = _gcLicenseInfo;
            return licInfo;
        }
        static internal void ShowAboutBox(object instance)
        {
            if (gcLicProvider.GetAuthenticatedLicensee() == null &&
                LicenseManager.UsageMode == LicenseUsageMode.Designtime)
            {
                if (Assembly.GetExecutingAssembly() != instance.GetType().Assembly)
                {
                    Type lsType = GetC1Type(instance).Assembly.GetType(MethodInfo.GetCurrentMethod().DeclaringType.FullName);
                    MethodInfo mi = lsType.GetMethod("ShowAboutBox", BindingFlags.Static | BindingFlags.NonPublic,
                        null, new Type[] { typeof(Object) }, null);
                    mi?.Invoke(null, new object[] { instance });
                    return;
                }
                if (gcLicProvider.GetAuthenticatedLicensee() == null &&
                LicenseManager.UsageMode == LicenseUsageMode.Designtime)
                {
                    gcLicProvider.GetLicense(LicenseManager.CurrentContext, instance.GetType(), instance, false);
                }
            }
            gcLicProvider.ShowAboutBox(instance);
        }
        static private void ShowAboutBox(Type type, LicenseInfo licInfo)
        {
            ConstructorInfo ci = type.GetConstructor(Type.EmptyTypes);
            object o = ci.Invoke(new object[] { });
            gcLicProvider.ShowAboutBox(o);
        }

        static internal void ShowAboutBox(Type type, LicenseInfo licInfo, bool designTime)
        {
            // we don't want to add a nag to the designer anymore.
            ShowAboutBox(type, null);
        }

        static internal Type GetC1Type(object instance)
        {
            Type curType = instance.GetType();
            while (curType != null && curType != typeof(object))
            {
                if (IsC1Assembly(curType.Assembly))
                    return curType;
                curType = curType.BaseType;
            }

            return null;
        }

        static private bool IsC1Assembly(Assembly asm)
        {
            foreach (object o in asm.GetCustomAttributes(false))
            {
                if (o.GetType().Name == typeof(C1ProductInfoAttribute).Name)
                    return true;
            }
            return false;
        }

        static private C1LicenseProvider gcLicProvider = new C1LicenseProvider();
#pragma warning disable 414
        static private string _gcLicenseKey = null;
#pragma warning restore 414
        static internal LicenseInfo _gcLicenseInfo = null;
    }
}

#region class LicenseInfo
internal class LicenseInfo : System.ComponentModel.License
{
    #region ** fields
    internal const int TrialDays = 30;
    private string _key;
    private LicenseState _level;
    private Type _targetType;
    private bool _isVerified;
    private bool _showNag;
    #endregion fields

    #region -------------- LicenseProvider --------------
    public override void Dispose()
    {
    }
    public override string LicenseKey
    {
        get
        {
            return Key;
        }
    }
    #endregion
    internal string Key
    {
        get { return _key; }
        set { _key = value; }
    }
    internal int UsageLimit = int.MaxValue;
    int _daysRemaining = int.MinValue;

    #region constructor
    /// <summary>
    /// Initializes a new instance of the LicenseInfo class.
    /// </summary>
    /// <param name="type">License type.</param>
    /// <param name="state">Validity state.</param>
    internal LicenseInfo(Type type, LicenseState state)
    {
        TargetType = type;
        Level = state;
    }
    #endregion constructor

    #region inner properties
    internal LicenseState Level
    {
        get { return _level; }
        set { _level = value; }
    }

    internal Type TargetType
    {
        get { return _targetType; }
        set { _targetType = value; }
    }

    internal int EffectiveLimit
    {
        get { return (Level != LicenseState.Valid) ? UsageLimit : -1; }
    }

    internal bool IsVerified
    {
        get { return _isVerified; }
        set { _isVerified = value; }
    }

    internal bool IsFullLicense
    {
        get { return Level == LicenseState.Valid; }
    }

    internal bool IsRestricted
    {
        get { return Level == LicenseState.Expired; }
    }

    internal bool ShowNag
    {
        get { return _showNag; }
        set { _showNag = value; }
    }

    internal int DaysRemaining
    {
        get
        {
            if (_daysRemaining == int.MinValue)
                _daysRemaining = TrialDays - this.EffectiveLimit;

            return _daysRemaining;
        }
        set
        {
            _daysRemaining = value;

            if (_daysRemaining <= 0)
            {
                if (_daysRemaining == 0)
                    _daysRemaining = -1;

                Level = LicenseState.Expired;
            }
        }
    }
    #endregion
}
#endregion class LicenseInfo
