using System.Drawing.Design;

namespace C1.Shared.Design.C1Gauge
{
	/// <summary>
	/// Defines the anti-aliasing mode used when drawing ranges.
	/// </summary>
	public enum C1GaugeRangeAntiAliasing
	{
		/// <summary>
		/// Smoothing is not applied.
		/// </summary>
		None,
		/// <summary>
		/// Fast, low-quality smoothing.
		/// </summary>
		LowQuality,
		/// <summary>
		/// Slow, high-quality smoothing.
		/// </summary>
		HighQuality
	}
}
