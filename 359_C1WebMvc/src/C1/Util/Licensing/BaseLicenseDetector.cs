/*
 * Base for per-product license checks; constructing a subclass settles its LicenseInfo once. Beta
 * builds pass until a date derived from a fixed version string. Other builds are validated by
 * ProviderInfo against the subclass's runtime type.
 */
using System;
using System.ComponentModel;
using SmartAssembly.Attributes;

namespace C1.Util.Licensing
{
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public abstract class BaseLicenseDetector
    {
        protected BaseLicenseDetector()
        {
            var type = GetType();
            // IsBeta is virtual and read inside the base constructor, so an override runs before
            // the subclass constructor body.
            if (IsBeta)
            {
                // TimeSpan.Days truncates toward zero, so the exception comes only once a full day
                // has passed since the date.
                var daysRemaining = (BetaExpiredDate - DateTime.Now).Days;
                if (daysRemaining < 0)
                {
                    throw new LicenseException(LicenseResources.AppLicenseExpiredFull);
                }
                LicenseInfo = new LicenseInfo(global::C1Licensing.LicenseHandler.LicenseStatus.FullValid, 0);
            }
            else
            {
                LicenseInfo = Validate(type);
            }
        }
      
        LicenseInfo Validate(Type type)
        {
            return ProviderInfo.Validate(type);
        }

        internal LicenseInfo LicenseInfo { get; private set; }

        private DateTime? _betaExpiredDate;
        internal DateTime BetaExpiredDate
        {
            get
            {
                if (!_betaExpiredDate.HasValue)
                {
                    var versionPart = "3.0.20222.340".Split('.')[2];
                    var yearPart = Convert.ToInt32(versionPart.Substring(0, 4));
                    var yearOffsetPart = Convert.ToInt32(versionPart.Substring(4));
                    // The third version part reads as YYYYN, where N of 2 gives month 4*2-1 = 7,
                    // and the result is the 15th of that month plus six months; any N outside 1 to
                    // 3 gives a month outside 1 to 12, which DateTime rejects.
                    var monthPart = 4 * yearOffsetPart - 1;
                    _betaExpiredDate = new DateTime(yearPart, monthPart, 15).AddMonths(6);
                }

                return _betaExpiredDate.Value;
            }
        }

        [DoNotObfuscate]
        internal virtual bool IsBeta { get; }
    }
}
