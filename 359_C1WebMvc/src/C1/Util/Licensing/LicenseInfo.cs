/*
 * Turns a license status and day count into the message and flags that the other licensing code
 * reads. Only EvalValid and FullValid count as available. For every other status, IsValid and
 * NeedRenderEvalInfo throw LicenseException with that status's message, so callers receive the
 * reason through the exception.
 */
namespace C1.Util.Licensing
{
    using System.Dynamic;
    using global::C1Licensing;
    using SmartAssembly.Attributes;

    internal class LicenseInfo
    {
        private readonly string _message;
        private readonly bool _needRenderEvalInfo;
        private readonly bool _availableLicense;

        public LicenseInfo(LicenseHandler.LicenseStatus status, int daysRemaining)
        {
            Status = status;
            // Unknown and any value not listed share the unknown-license message, and both flags
            // stay false except for EvalValid and FullValid.
            switch(status)
            {
                case global::C1Licensing.LicenseHandler.LicenseStatus.EvalValid:
                    _message = string.Format(LicenseResources.AppLicenseEvalValid, daysRemaining);
                    _needRenderEvalInfo = true;
                    _availableLicense = true;
                    break;
                case global::C1Licensing.LicenseHandler.LicenseStatus.ExpiredEval:
                    _message = LicenseResources.AppLicenseExpiredEval;
                    break;
                case global::C1Licensing.LicenseHandler.LicenseStatus.ExpiredFull:
                    _message = LicenseResources.AppLicenseExpiredFull;
                    break;
                case global::C1Licensing.LicenseHandler.LicenseStatus.FullValid:
                    _message = string.Format(LicenseResources.AppLicenseFullValid, daysRemaining);
                    _availableLicense = true;
                    break;
                case global::C1Licensing.LicenseHandler.LicenseStatus.InvalidCertificate:
                    _message = LicenseResources.AppLicenseInvalidCert;
                    break;
                case global::C1Licensing.LicenseHandler.LicenseStatus.Unknown:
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
                    // Something wrong with license
                    throw new LicenseException(_message);
                }
                // EvalValid gives false here and FullValid gives true, so an evaluation license is
                // never reported as valid by this property.
                return !_needRenderEvalInfo;
            }
        }

        public LicenseHandler.LicenseStatus Status { get; private set; }

        public int DaysRemaining { get; private set; }

        public bool NeedRenderEvalInfo()
        {
            if (!_availableLicense)
            {
                // Something wrong with license
                throw new LicenseException(_message);
            }

            // True only for EvalValid; FullValid returns false.
            return _needRenderEvalInfo;
        }
    }
}
