using System.ComponentModel;
using C1.Util.Licensing;

namespace C1.Web.Mvc.Sheet
{
    /// <summary>
    /// Detects the license of the FlexSheet controls.
    /// </summary>
    [LicenseProvider]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public sealed class LicenseDetector : BaseLicenseDetector
    {
        /// <summary>
        /// Initializes a new instance of <see cref="LicenseDetector"/> class.
        /// </summary>
        public LicenseDetector() { }
    }
}
