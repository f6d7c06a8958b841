using System.Web;
using System.Web.UI;
using System.Drawing.Design;
using System.Runtime.CompilerServices;

namespace C1.Shared.Design.C1Gauge
{
	/// <summary>
	/// Defines how the color of a value element fades from its center to its borders.
	/// </summary>
	public enum C1GaugeValueColorFalloff
	{
		/// <summary>
		/// The color and its opacity will be constant.
		/// </summary>
		None,
		/// <summary>
		/// The color of the element will change smoothly from its center to borders where it becomes transparent.
		/// </summary>
		Linear,
		/// <summary>
		/// The color of the element will change smoothly from its center to borders where it becomes transparent. The transition between points can be pictured as a curve.
		/// </summary>
		Smooth,
		/// <summary>
		/// The color of the element will change sharply from its center to borders where it becomes transparent.
		/// </summary>
		Sharp
	}
}
