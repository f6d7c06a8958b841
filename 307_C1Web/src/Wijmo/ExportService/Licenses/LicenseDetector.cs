/*
 * Holds one design-time license validation result, taken once in the constructor, and exposes its
 * status, validity, expiry and evaluation-day counters.
 */
using C1.Util.Licensing;
using System.ComponentModel;

namespace C1.Web.Wijmo.ExportService.Licenses
{
  [System.ComponentModel.LicenseProvider(typeof(System.ComponentModel.LicenseProvider))]
  class LicenseDetector: System.ComponentModel.Component
  {
    private readonly LicenseInfo _licInfo;
    public LicenseDetector()
    {
      try
      {
        _licInfo = ProviderInfo.ValidateDesigntime(typeof(LicenseDetector), null);
      }
      catch
      {
        // If validation throws, the result is recorded as unlicensed instead, so construction
        // itself does not fail.
        _licInfo = new LicenseInfo(typeof(LicenseDetector), LicenseStatus.Unlicensed);        
      }
    }

    public bool HasLicense()
    {
      // Any status other than Unlicensed counts as having a license, even when that license is
      // invalid or expired.
      return _licInfo.LicenseStatus != LicenseStatus.Unlicensed;
    }

    public bool IsExpired()
    {
      return _licInfo.IsExpired;
    }

    public bool IsValid()
    {
      return _licInfo.IsValid;
    }

    public int EvaluationDaysLeft()
    {
      return _licInfo.EvaluationDaysLeft;
    }

    public int EvaluationDaysElapsed()
    {
      return _licInfo.EvaluationDaysElapsed;
    }
  }
}
