/*
 * Turns a license status and remaining day count into a message and two flags that callers query.
 * Only the evaluation and full valid statuses mark a license usable, and only the evaluation
 * status also asks for the notice. Both query members throw a LicenseException carrying the
 * message when the license is not usable.
 */
using C1Licensing;
using static C1Licensing.LicenseHandler;

namespace C1.Util.Licensing
{
    internal class LicenseInfo
    {
        private readonly string _message;
        private readonly bool _needRenderEvalInfo;
        private readonly bool _availableLicense;

        /// <summary>
        /// Example: EvalValid with 12 days formats 12 into the evaluation message and sets both
        /// flags; ExpiredFull sets only the message, so later queries throw.
        /// </summary>
        public LicenseInfo(LicenseStatus status, int daysRemaining)
        {
            switch (status)
            {
                case LicenseStatus.EvalValid:
                    _message = string.Format(LicenseResources.AppLicenseEvalValid, daysRemaining);
                    _needRenderEvalInfo = true;
                    _availableLicense = true;
                    break;
                case LicenseStatus.ExpiredEval:
                    _message = LicenseResources.AppLicenseExpiredEval;
                    break;
                case LicenseStatus.ExpiredFull:
                    _message = LicenseResources.AppLicenseExpiredFull;
                    break;
                case LicenseStatus.FullValid:
                    _message = string.Format(LicenseResources.AppLicenseFullValid, daysRemaining);
                    _availableLicense = true;
                    break;
                case LicenseStatus.InvalidCertificate:
                    _message = LicenseResources.AppLicenseInvalidCert;
                    break;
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
                // True only for a full valid license, because the evaluation case sets the render
                // flag.
                return !_needRenderEvalInfo;
            }
        }
        public LicenseStatus Status { get; private set; }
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
