/*
 * Each subclass instance computes its license result once, in its constructor. A beta build is
 * checked against an expiry derived from a fixed version string, and any other build is passed to
 * ProviderInfo.Validate with the concrete runtime type.
 */
namespace C1.Util.Licensing
{
  using System;
  using System.ComponentModel;
  using C1Licensing;

  /// <summary>
  /// Provides support of C1 license validation.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  public abstract class BaseLicenseDetector
  {    
    protected BaseLicenseDetector()
    {
      var type = GetType();
      if (IsBeta)
      {
        // TimeSpan.Days truncates toward zero, so this throws only once the expiry is at least one
        // whole day in the past.
        if (BetaExpiredDate.Subtract(DateTime.Now).Days < 0)
        {
          throw new LicenseException(LicenseResources.AppLicenseExpiredFull);
        }
        LicenseInfo = new LicenseInfo(LicenseHandler.LicenseStatus.FullValid, 0);
        return;
      }
      LicenseInfo = Validate(type);
    }
    
    private LicenseInfo Validate(Type type)
    {
      return ProviderInfo.Validate(type);
    }

    DateTime? _betaExpiredDate;
    internal DateTime BetaExpiredDate
    {
      get
      {
        if (!_betaExpiredDate.HasValue)
        {
          string[] ver = "1.0.20172.105".Split('.');
          string betaVer = ver[2];
          int year = Int32.Parse(betaVer.Substring(0, 4));
          int numOfHalfYears = Int32.Parse(betaVer.Substring(4));
          // The third version field splits into a four-digit year and a count N, and month 4N-1 is
          // used; N=1 gives March 15, N=2 gives July 15, and six months are then added.
          int month = 4 * numOfHalfYears - 1;
          DateTime d = new DateTime(year, month, 15);
          _betaExpiredDate = d.AddMonths(6);
        }
        return _betaExpiredDate.Value;
      }
    }

    internal LicenseInfo LicenseInfo { get; private set; }

    [SmartAssembly.Attributes.DoNotObfuscate]
    internal virtual bool IsBeta
    {
      get { return false; }
    }
  }
}
