/*
 * Base for license detector types: constructing one validates the license of the concrete subclass
 * and keeps the result for later checks.
 */
using System;
using System.ComponentModel;

namespace C1.Util.Licensing
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class BaseLicenseDetector
    {
        internal LicenseInfo LicenseInfo { get; private set; }

        protected BaseLicenseDetector(Type licenseDetectorType)
        {
            LicenseInfo = ProviderInfo.Validate(licenseDetectorType);
        }
    }
}
