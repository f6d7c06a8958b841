/*
 * Extension tests that decide whether a GaugeShowText setting shows min/max labels or value text;
 * All enables both.
 */
using Windows.UI.Xaml.Media;

namespace C1.UWP.Gauge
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
