/*
 * Maps a license status to a message and two flags: whether any license is available, and whether
 * the evaluation banner is needed.
 */
using C1.Util.Licensing;

namespace C1.Util.Licensing
{
  using System.ComponentModel;
  using C1Licensing;

  class LicenseInfo
  {
    private readonly string _message;
    private readonly bool _needRenderEvalInfo;
    private readonly bool _availableLicense;

    public LicenseInfo(LicenseHandler.LicenseStatus status, int daysRemaining)
    {
      Status = status;
      // Only EvalValid and FullValid set the available flag. Every other status leaves it false,
      // so IsValid and NeedRenderEvalInfo throw with the message chosen here.
      switch (status)
      {
        case LicenseHandler.LicenseStatus.EvalValid:
          _message = string.Format(LicenseResources.AppLicenseEvalValid, daysRemaining);
          _needRenderEvalInfo = true;
          _availableLicense = true;
          break;
        case LicenseHandler.LicenseStatus.ExpiredEval:
          _message = LicenseResources.AppLicenseExpiredEval;
          break;
        case LicenseHandler.LicenseStatus.ExpiredFull:
          _message = LicenseResources.AppLicenseExpiredFull;
          break;
        case LicenseHandler.LicenseStatus.FullValid:
          _message = string.Format(LicenseResources.AppLicenseFullValid, daysRemaining);
          _availableLicense = true;
          break;
        case LicenseHandler.LicenseStatus.InvalidCertificate:
          _message = LicenseResources.AppLicenseInvalidCert;
          break;
        case LicenseHandler.LicenseStatus.Unknown:
        default:
          _message = LicenseResources.AppLicenseUnknown;
          break;
      }
    }

    internal bool IsValid
    {
      get
      {
        if (!_availableLicense)
        {
          throw new LicenseException(_message);
        }
        // Returns true only for FullValid, because EvalValid also sets the banner flag.
        return !_needRenderEvalInfo;
      }
    }

    public LicenseHandler.LicenseStatus Status { get; private set; }

    public int DaysRemaining { get; private set; }

    public bool NeedRenderEvalInfo()
    {
      if (!_availableLicense)
      {
        throw new LicenseException(_message);
      }
      return _needRenderEvalInfo;
    }

  }
}
