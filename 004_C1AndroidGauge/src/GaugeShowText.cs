using System.Runtime.CompilerServices;


namespace C1.Android.Gauge
{
	/// <summary>
	/// Specifies values that determine when the value of a gauge is shown.
	/// </summary>
	public enum GaugeShowText
	{
		/// <summary>
		/// Show the text when the gauge is created, and also when the value is changed.
		/// </summary>
		All,

		/// <summary>
		/// Show the text when the gauge is created, and also when the <see cref="C1.Android.Gauge.C1RadialGauge.Value"/>, or <see cref="C1.Android.Gauge.C1RadialGauge.Max"/> of the <see cref="C1.Android.Gauge.C1RadialGauge"/>, or  <see cref="C1.Android.Gauge.C1LinearGauge"/> changes.
		/// </summary>
		MinMax,

		/// <summary>
		/// Show the text when the gauge is created, and also when the <see cref="C1.Android.Gauge.C1RadialGauge.Value"/> changes.
		/// </summary>
		Value,

		/// <summary>
		/// Don't show any text.
		/// </summary>
		None
	}
}
