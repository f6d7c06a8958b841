using System.ComponentModel;
using C1.Util.Licensing;

namespace C1.Web.Mvc.Finance
{
    /// <exclude/>
    [LicenseProvider]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public sealed class LicenseDetector : BaseLicenseDetector
    {
    }
}
