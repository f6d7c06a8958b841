/*
 * Decides which product edition the caller is licensed for and how long the license lasts. Each
 * edition class supplies a fixed product id, display name and comma-separated product code.
 * EditionLicenseProvider builds an ordered list of edition types: extra EditionBase subclasses
 * found in the assembly come first, then the built-in ones. For each type it reads a static
 * DesignTimeLicense or RunTimeLicense property from LicenseLoader<T>. It keeps the first license
 * that passes its checks or whose trial has expired, and that license then backs GetCurrentEdition
 * and GetDaysLeft. ProductLicense verifies and decodes a signed key of the form data;signature and
 * derives status, message and remaining days from the decoded fields.
 */
namespace GrapeCity.Common
{
  using C1.Util.Licensing;
  using GrapeCity.Common.Resources;
  using System;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Globalization;
  using System.Linq;
  using System.Resources;
  using System.Reflection;
  using System.Text;

    internal class WinFormsEdition : EditionBase
    {
        public override Guid ProductId => new Guid("da3d5d14-691f-4908-aa3c-fd3239734232");

        public override string ProductName => "VelteNor WinForms Edition";

        public override string ProductCode => "S8";
    }

    internal class WpfEdition : EditionBase
    {
        public override Guid ProductId => new Guid("c02c28b7-1c24-4109-8eb3-f99c3905f3f1");

        public override string ProductName => "VelteNor WPF Edition";

        public override string ProductCode => "S6";
    }

    internal class AspNetMvcEdition : EditionBase
    {
        public override Guid ProductId => new Guid("839e1737-f256-46ea-b391-50da451c13a4");

        public override string ProductName => "VelteNor ASP.NET MVC Edition";

        public override string ProductCode => "AH";
    }

    internal class StudioEnterpriseEdition : EditionBase
    {
        public override Guid ProductId => new Guid("331cf6cd-b73c-429f-ba79-fa2f85eebd68");

        public override string ProductName => "VelteNor Studio Enterprise";

        /// <summary>
        /// Holds two codes separated by a comma; LicenseStrategyCheck splits on ',' so an assembly
        /// attribute with either code matches this edition.
        /// </summary>
        public override string ProductCode => "SE,SU";
    }

    internal class WpfEditionJp : EditionBase
    {
        public override Guid ProductId => new Guid("4327EAF8-AA02-40A6-B9F6-3D007C039055");

        public override string ProductName => "VelteNor WPF Edition JP";

        /// <summary>
        /// Uses the same code as WpfEdition, so both pass the product-code check for the same
        /// assemblies; only ProductId tells their keys apart.
        /// </summary>
        public override string ProductCode => "S6";
    }

    internal class WinFormsEditionJp : EditionBase
    {
        public override Guid ProductId => new Guid("1E2DD705-CD7C-42CE-8098-C4717DF794B1");

        public override string ProductName => "VelteNor WinForms Edition JP";

        public override string ProductCode => "S8";
    }

    internal class AspNetMvcEditionJp : EditionBase
    {
        public override Guid ProductId => new Guid("B78FAC6C-CC85-4A78-A08F-FF3556EDFA97");

        public override string ProductName => "VelteNor ASP.NET MVC Edition JP";

        public override string ProductCode => "AH";
    }

    internal class StudioEnterpriseEditionJp : EditionBase
    {
        public override Guid ProductId => new Guid("154B86E3-6B5B-4B2E-ACDC-91D24D249879");

        public override string ProductName => "VelteNor Studio Enterprise JP";

        public override string ProductCode => "SE,SU";
    }

    internal sealed class EditionLicenseProvider : LicenseProviderBase<EditionBase>
  {
    internal delegate void RevalidateHandler();

    /// <summary>
    /// Holds the license chosen by the last GetDesignTimeLicense or GetRunTimeLicense call, or null
    /// when none qualified. GetCurrentEdition allows null, but GetDaysLeft reads it directly, so a
    /// selection must have run first.
    /// </summary>
    private ILicense<EditionBase> _licenseStrategy;
    /// <summary>
    /// Static, so the resource lookup in the constructor runs only while it is still null, normally
    /// on the first instance. An empty string means the lookup ran without finding a match.
    /// </summary>
    private static string __resourcesNamespace;
    private RevalidateHandler _onLicenseValidate;
    /// <summary>
    /// Filled lazily by GetMember, and its order decides which license wins in GetLicenseStrategy.
    /// </summary>
    private List<Type> _licenseStateTypes = null;

    /// <summary>
    /// Holds the product-info attributes on the executing assembly; LicenseStrategyCheck requires
    /// one of their codes to appear in the edition's ProductCode.
    /// </summary>
    private readonly C1ProductInfoAttribute[] _productInfo = Attribute.GetCustomAttributes(Assembly.GetExecutingAssembly(), typeof(C1ProductInfoAttribute)) as C1ProductInfoAttribute[];

    /// <summary>
    /// These types are appended after the discovered ones, so editions defined elsewhere in the
    /// assembly are tried first. IsLicenseStateType skips these types so they are not listed twice.
    /// </summary>
    private readonly Type[] _builtinLicenseStateTypes = new Type[]
    {
      typeof(WpfEdition),
      typeof(WinFormsEdition),
      typeof(AspNetMvcEdition),
      typeof(WpfEditionJp),
      typeof(WinFormsEditionJp),
      typeof(AspNetMvcEditionJp),
      typeof(StudioEnterpriseEditionJp),
      typeof(StudioEnterpriseEdition)
    };

    public EditionLicenseProvider()
    {
      if (__resourcesNamespace == null)
      {
        // Setting the field before searching marks the lookup as done even when no resource
        // matches.
        __resourcesNamespace = string.Empty;

        var resNames = from n in Assembly.GetExecutingAssembly().GetManifestResourceNames()
                       where n.EndsWith("BriviNo.Resources.LicenseResource.resources", StringComparison.OrdinalIgnoreCase)
                       select n;

        if ((resNames != null) && (resNames.Count() > 0))
        {
          // Only the first match is registered. The '.resources' suffix is removed to give the
          // base name that ResourceManager expects.
          __resourcesNamespace = resNames.ElementAt(0).Replace(".resources", "");
          LicenseResources.AddResource(new ResourceManager(__resourcesNamespace, Assembly.GetExecutingAssembly()));
        }
      }
    }

    internal void SetRevalidateHandler(RevalidateHandler handler)
    {
      _onLicenseValidate = handler;
    }

    protected override void Revalidate()
    {
      // Calls the handler set by SetRevalidateHandler, or does nothing if none was set.
      if (_onLicenseValidate != null)
      {
        _onLicenseValidate();
      }
    }

    internal EditionBase GetCurrentEdition()
    {
      return (_licenseStrategy == null) ? null : _licenseStrategy.GetState();
    }

    internal int GetDaysLeft()
    {
      // Returns 0 for any state other than Trial, including Licensed. Only trials report a
      // remaining day count.
      if (_licenseStrategy.State != LicenseStatus.Trial)
      {
        return 0;
      }

      return _licenseStrategy.RemainingDays();
    }

    /// <summary>
    /// Accepts a license only when it has a key and is Licensed or Trial, and its edition code
    /// matches an assembly attribute. It must also be a trial or carry a version-stamped key that
    /// covers this build.
    /// </summary>
    private bool LicenseStrategyCheck(ILicense<EditionBase> info)
    {
      bool result = false;
      if (!string.IsNullOrEmpty(info.ProductKey))
      {
        var state = info.State;
        if (state == LicenseStatus.Licensed || state == LicenseStatus.Trial)
        {
          // Example: edition code 'SE,SU' splits into {SE, SU}, so an assembly attribute with code
          // SU passes.
          if (!this._productInfo.Any(attr => info.GetState().ProductCode.Split(',').Contains(attr.ProductCode)))
          {
            return false;
          }
          // ProductKey returns the decoded license's product-name field, not the raw key text.
          var pk = info.ProductKey;
          // A trial, or any text containing 'Trial' in any case, is accepted without a version
          // check.
          if (info.IsTrial || pk.IndexOf("Trial", StringComparison.OrdinalIgnoreCase) > -1)
          {
            result = true;
          }
          else if (pk.StartsWith("v", StringComparison.OrdinalIgnoreCase))
          {
            var year = 0;
            var semi = 0;
            // Expects 'v', then four digits at positions 1–4 and one digit at position 6; position
            // 5 is not read. Text shorter than seven characters makes Substring throw.
            if (int.TryParse(pk.Substring(1, 4), out year) && int.TryParse(pk.Substring(6, 1), out semi))
            {
              // The build number must not exceed (year + 1) * 10 + semi. For example, year 2023
              // and semi 2 allow builds up to 20242, compared against EditionBase.ProductVersion.
              result = info.GetState().ProductVersion.Build <= (((year + 1) * 10) + semi);
            }
          }
        }
      }
      return result;
    }

    /// <summary>
    /// For each edition type, in list order, returns the public static member of that name on
    /// LicenseLoader&lt;edition&gt;. results[0] assumes every such closed type declares the member.
    /// </summary>
    private MemberInfo[] GetMember(string name)
    {
      if (_licenseStateTypes == null)
      {
        try
        {
          // GetTypes can throw when some types fail to load. The catch then leaves only the
          // built-in types.
          _licenseStateTypes = Assembly.GetExecutingAssembly().GetTypes().Where(IsLicenseStateType).ToList();
        }
        catch
        {
          _licenseStateTypes = new List<Type>();
        }
        _licenseStateTypes.AddRange(_builtinLicenseStateTypes);
      }
      // The open generic definition; MakeGenericType closes it once per edition type.
      Type type = typeof(LicenseLoader<>);

      var members = new MemberInfo[_licenseStateTypes.Count];
      for (var i = 0; i < _licenseStateTypes.Count; i++)
      {
        Type specificType = type.MakeGenericType(_licenseStateTypes[i]);
        MemberInfo[] results = specificType.GetMember(name, BindingFlags.Static | BindingFlags.Public);
        members[i] = results[0];
      }
      return members;
    }

    /// <summary>
    /// Walks the editions in order and stops at the first license that passes LicenseStrategyCheck
    /// or is TrialExpired. An expired trial found before a valid license therefore wins. The
    /// result, possibly null, becomes the current license.
    /// </summary>
    private ILicense<EditionBase> GetLicenseStrategy(string name)
    {
      ILicense<EditionBase> res = null;
      foreach (var member in GetMember(name))
      {
        var t = ((PropertyInfo)member).GetValue(null) as ILicense<EditionBase>;
        if (LicenseStrategyCheck(t))
        {
          res = t;
          break;
        }
        else if(t.State == LicenseStatus.TrialExpired)
        {
          res = t;
          break;
        }
      }
      _licenseStrategy = res;
      return res;
    }

    protected override ILicense<EditionBase> GetDesignTimeLicense()
    {
      return GetLicenseStrategy("DesignTimeLicense");
    }

    protected override ILicense<EditionBase> GetRunTimeLicense()
    {
      return GetLicenseStrategy("RunTimeLicense");
    }

    protected override void WriteLicenseContext(LicenseContext context)
    {
      // Pushes the context into the WriteLicenseContextProp static property of every
      // LicenseLoader<edition>, using the same type list as license lookup.
      foreach (var member in GetMember("WriteLicenseContextProp"))
      {
        ((PropertyInfo)member).SetValue(null, context);
      }
    }

    private bool IsLicenseStateType(Type t)
    {
      // Selects EditionBase subclasses that are not already in the built-in list.
      return t.IsSubclassOf(typeof(EditionBase)) ? !_builtinLicenseStateTypes.Contains(t) : false;
    }
  }

    /// <summary>
    /// The implementation of a license strategy.
    /// </summary>
    /// <typeparam name="TState">Specifies the type of a license state.</typeparam>
    internal class ProductLicense<TState> : ILicense<TState>
      where TState : ProductInfoBase, new()
    {
      /// <summary>
      /// Each of these fields is set once by the constructor through private setters.
      /// </summary>
      private string _licenseKey;
      private bool _isActivated;
      private DateTime _activationDate;

      #region ILicense<TState> 멤버
      /// <summary>
      /// Every read re-decodes and re-verifies the key through EvaluateStatus. StatusMessage
      /// repeats that work separately.
      /// </summary>
      public LicenseStatus CurrentStatus
      {
        get
        {
          LicenseStatus state;
          string msg;
          this.EvaluateStatus(out state, out msg);
          return state;
        }
      }

      LicenseStatus ILicense<TState>.State
      {
        get { return this.CurrentStatus; }
      }

      public string StatusMessage
      {
        get
        {
          LicenseStatus state;
          string msg;
          this.EvaluateStatus(out state, out msg);
          return msg;
        }
      }

      /// <summary>
      /// Falls back to false, empty string or similar defaults when the key does not decode for
      /// this edition.
      /// </summary>
      public bool IsTrial
      {
        get
        {
          var info = this.GetInfo();
          return info == null ? false : info.IsTrial;
        }
      }

      public string ProductKey
      {
        get
        {
          var info = this.GetInfo();
          return info == null ? string.Empty : info.ProductName;
        }
      }

      public string ProductVersion
      {
        get
        {
          var info = this.GetInfo();
          return info == null ? string.Empty : info.ProductVersion;
        }
      }

      public string EditionCode
      {
        get
        {
          var info = this.GetInfo();
          return info == null ? string.Empty : info.EditionCode;
        }
      }

      public string LicenseOwner
      {
        get
        {
          var info = this.GetInfo();
          return info == null ? string.Empty : info.OwnerName;
        }
      }

      public string HostName
      {
        get
        {
          var info = GetInfo();
          if (info == null)
          {
            return string.Empty;
          }

          // An unbound license reports the current machine name, so machine comparisons always
          // succeed for it.
          if (info.IsUnbound)
          {
            return Environment.MachineName;
          }

          return info.MachineName;
        }
      }

      string ILicense<TState>.MachineName
      {
        get { return this.HostName; }
      }

      public ProductLicense(string licenseKey, bool isActivated, DateTime activationDate)
      {
        this.LicenseKey = licenseKey;
        this.IsActivated = isActivated;
        this.ActivationDate = activationDate;
      }
      #endregion

      /// <summary>
      /// 라이선스 키값을 가져옵니다.
      /// </summary>
      public string LicenseKey { get { return this._licenseKey; } private set { this._licenseKey = value; } }

      public bool IsActivated { get { return this._isActivated; } private set { this._isActivated = value; } }

      public DateTime ActivationDate { get { return this._activationDate; } private set { this._activationDate = value; } }

      /// <summary>
      /// Each read constructs a new TState, so GetState hands out a fresh edition instance every
      /// time.
      /// </summary>
      public TState CreateEdition
      {
        get { return new TState(); }
      }

      TState ILicense<TState>.GetState()
      {
        return this.CreateEdition;
      }

      /// <summary>
      /// The checks run in this order. An empty key gives Unlicensed. A key that does not decode,
      /// or carries another product id, gives Invalid. A key that is not activated, bound to a
      /// machine and issued for another machine also gives Invalid. Otherwise a negative
      /// RemainingDays marks the trial or product license as expired.
      /// </summary>
      public void EvaluateStatus(out LicenseStatus state, out string message)
      {
        TState licenseState = new TState();
        if (string.IsNullOrEmpty(LicenseKey))
        {
          state = LicenseStatus.Unlicensed;
          message = "No License";
          return;
        }

        var info = GetInfo();
        if (info == null || info.ProductId != licenseState.ProductId)
        {
          state = LicenseStatus.Invalid;
          message = "Invalid License";
          return;
        }

        if (!IsActivated && !info.IsUnbound && info.MachineName != Environment.MachineName)
        {
          state = LicenseStatus.Invalid;
          message = "Invalid License";
          return;
        }

        var days = RemainingDays();

        var expired = days < 0;
        // int.MaxValue means no limit, so no day count is appended; for example, 12 gives " (12
        // days left)".
        var info2 = days == int.MaxValue ? "" : string.Format(CultureInfo.InvariantCulture, " ({0} days left)", days);
        if (info.IsTrial)
        {
          state = expired ? LicenseStatus.TrialExpired : LicenseStatus.Trial;
          message = expired ? "Trial License, Expired" : "Trial License, Activated" + info2;
          return;
        }

        state = expired ? LicenseStatus.Expired : LicenseStatus.Licensed;
        message = expired ? "Product License, Expired" : "Product License, Activated" + info2;
      }

      private class LicenseData
      {
        public Guid ProductId { get; set; }
        public string OwnerName { get; set; }
        public string MachineName { get; set; }
        public bool IsUnbound { get; set; }
        public int StartDay { get; set; }
        public bool IsTrial { get; set; }
        public int DurationDays { get; set; }
        public int TrialDays { get; set; }
        public string ProductName { get; set; }
        public string ProductVersion { get; set; }
        public string EditionCode { get; set; }
      }

#region Util
      /// <summary>
      /// Returns null when the key is empty, malformed, fails the signature check, cannot be
      /// parsed, or belongs to another edition's product id.
      /// </summary>
      private LicenseData GetInfo()
      {
        var info = DecodeLicenseKey(LicenseKey);
        if (info == null)
        {
          return null;             // no license
        }

        if (info.ProductId != CreateEdition.ProductId)
        {
          return null;        // invalid license        
        }
        return info;
      }

      private static LicenseData DecodeLicenseKey(string licenseKey)
      {
        if (string.IsNullOrEmpty(licenseKey))
        {
          return null;
        }

        // The key must be data;signature; any other number of ';'-separated parts is rejected.
        var parts = licenseKey.Split(';');
        if (parts.Length != 2)
        {
          return null;
        }

        // The signature is checked over the raw data text before any field is decoded.
        if (!LicenseCrypto.VerifySignature(parts[0], parts[1]))
        {
          return null;
        }

        try
        {
          return ParseLicenseData(parts[0]);
        }
        catch
        {
          return null;
        }
      }

      private static LicenseData ParseLicenseData(string data)
      {
        if (string.IsNullOrEmpty(data))
        {
          return null;
        }

        // Requires exactly 11 comma-separated fields, each Base64Url-encoded UTF-8, in the order
        // assigned below.
        var fields = data.Split(',');
        if (fields.Length != 11)
        {
          return null;
        }

        return new LicenseData
        {
          ProductId = Guid.Parse(DecodeField(fields[0])),
          OwnerName = DecodeField(fields[1]),
          MachineName = DecodeField(fields[2]),
          IsUnbound = bool.Parse(DecodeField(fields[3])),
          StartDay = int.Parse(DecodeField(fields[4]), CultureInfo.InvariantCulture),
          IsTrial = bool.Parse(DecodeField(fields[5])),
          DurationDays = int.Parse(DecodeField(fields[6]), CultureInfo.InvariantCulture),
          TrialDays = int.Parse(DecodeField(fields[7]), CultureInfo.InvariantCulture),
          ProductName = DecodeField(fields[8]),
          ProductVersion = DecodeField(fields[9]),
          EditionCode = DecodeField(fields[10])
        };
      }

      private static string DecodeField(string value)
      {
        // An empty field decodes to an empty string instead of going through Base64 decoding.
        if (string.IsNullOrEmpty(value))
        {
          return string.Empty;
        }

        return Encoding.UTF8.GetString(LicenseCrypto.DecodeBase64Url(value));
      }

      /// <summary>
      /// Turns a date and a day value into days left from today. The result is -1 when the date is
      /// later than tomorrow, and int.MaxValue when days is 0, meaning no limit. A positive days
      /// value is an absolute day number. A negative one is a duration added to the date; for
      /// example, -30 with a date ten days ago gives 20.
      /// </summary>
      private static int ToInternalDay(DateTime date, int days)
      {
        if (date > DateTime.Today.AddDays(1))
        {
          return -1;
        }

        if (days == 0)
        {
          return Int32.MaxValue;
        }

        if (days > 0)
        {
          return (FromInternalDay(days) - DateTime.Today).Days;
        }

        return (date + TimeSpan.FromDays(-days) - DateTime.Today).Days;
      }

      private static DateTime FromInternalDay(int days)
      {
        // Day numbers count from this base date; for example, day 10 is ten days after it.
        return (new DateTime(2000, 1, 1) + TimeSpan.FromDays(days));
      }

      /// <summary>
      /// An activated license measures from ExpirationDate using TrialDays; otherwise it measures
      /// from ValidationDate using DurationDays. Returns -1 when the key does not decode, which
      /// EvaluateStatus treats as expired.
      /// </summary>
      public int RemainingDays()
      {
        var info = GetInfo();
        if (info == null)
        {
          return -1;
        }

        return ToInternalDay(IsActivated ? ExpirationDate(info) : ValidationDate(info), IsActivated ? info.TrialDays : info.DurationDays);
      }

      /// <summary>
      /// A positive DurationDays is an absolute end day, and a negative one is a length added to
      /// StartDay. Unbound keys or a zero duration keep MaxValue. The result is the earlier of that
      /// date and ActivationDate.
      /// </summary>
      private DateTime ExpirationDate(LicenseData info)
      {
        var exp = DateTime.MaxValue;
        if (!info.IsUnbound)
        {
          if (info.DurationDays > 0)
          {
            exp = FromInternalDay(info.DurationDays);
          }
          else if (info.DurationDays < 0)
          {
            exp = FromInternalDay(info.StartDay) + TimeSpan.FromDays(-info.DurationDays);
          }
        }

        return exp > ActivationDate ? ActivationDate : exp;
      }

      /// <summary>
      /// For an unbound key, an ActivationDate after the start day and before year 2050 replaces
      /// the start day.
      /// </summary>
      private DateTime ValidationDate(LicenseData info)
      {
        var date = FromInternalDay(info.StartDay);
        if (info.IsUnbound && ActivationDate > date && ActivationDate.Year < 2050)
        {
          return ActivationDate;
        }
        return date;
      }
  #endregion
  }
}
