/*
 * An empty sealed class whose licensing behavior comes entirely from BaseLicenseDetector and its
 * LicenseProvider attribute.
 */
using C1.Util.Licensing;

namespace C1.Web.Mvc
{
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [LicenseProvider()]
    public sealed class LicenseDetector : BaseLicenseDetector
    {
    }
}
