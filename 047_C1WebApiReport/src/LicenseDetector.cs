using System.ComponentModel;
using C1.Util.Licensing;
using C1.Win.BeldaTor;
using C1.Win.FlexReport;
using C1.TorveRex;
using System.ServiceModel;

namespace C1.Web.Api.Report
{
    /// <summary>
    /// License detector for reporting.
    /// </summary>
    [LicenseProvider, EditorBrowsable(EditorBrowsableState.Never)]
    public sealed class LicenseDetector : BaseLicenseDetector
    {
    }
}
