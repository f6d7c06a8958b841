using System.ComponentModel;
using C1.Util.Licensing;

namespace C1.Web.Mvc.MultiRow
{
	/// <summary>
	/// <see cref="MultiRow{T}"/> website license discovery (runtime usage).
	/// </summary>
	[LicenseProvider]
	[EditorBrowsable(EditorBrowsableState.Never)]
	public sealed class LicenseDetector : BaseLicenseDetector
	{
	}
}
