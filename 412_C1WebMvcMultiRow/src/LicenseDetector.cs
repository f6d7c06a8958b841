/*
 * Marks the MultiRow assembly for license checking; MultiRow<T> returns this type from
 * LicenseDetectorType.
 */
using System.ComponentModel;
using C1.Util.Licensing;


namespace C1.Web.Mvc.MultiRow
{
	#region LicenseDetector
#pragma warning disable 1591
	[EditorBrowsable(EditorBrowsableState.Never)]
	[LicenseProvider]
	public sealed class LicenseDetector : BaseLicenseDetector
	{
	}
#pragma warning restore 1591
	#endregion
}
