/*
 * Extension helpers turn a GaugeShowText setting into two yes/no checks, where All passes both the
 * MinMax and the Value check.
 */
namespace C1.iOS.Gauge
{
	internal static class GaugeShowTextEx
	{
		public static bool ShowMinMax(this GaugeShowText showText)
		{
			return showText == GaugeShowText.MinMax || showText == GaugeShowText.All;
		}

		public static bool ShowValue(this GaugeShowText showText)
		{
			return showText == GaugeShowText.Value || showText == GaugeShowText.All;
		}
	}
}
