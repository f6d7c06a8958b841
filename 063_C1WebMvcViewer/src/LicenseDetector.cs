using C1.Util.Licensing;
using System.ComponentModel;

namespace C1.Web.Mvc.Viewer
{
	/// <summary>
	/// Provides a license detection for Wijmo for ASP.NET MVC.
	/// </summary>
	[LicenseProvider]
	[EditorBrowsable(EditorBrowsableState.Never)]
	public sealed class LicenseDetector : BaseLicenseDetector 
    {
		/// <summary>
		/// Public and parameterless, so an instance can be created from the Type returned by
		/// LicenseDetectorType.
		/// </summary>
		public LicenseDetector() {}
	}
}
