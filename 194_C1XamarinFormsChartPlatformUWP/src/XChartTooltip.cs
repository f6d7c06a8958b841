/*
 * Applies Forms chart tooltip settings to the UWP chart's existing ToolTip control. ToNative does
 * not create a new tooltip. It updates the chart's own tooltip and returns it.
 */
using Windows.UI.Xaml.Controls;
using C1.UWP.Core;
using C1.Xamarin.Forms.Core.Platform.UWP;
using C1Xamarin = C1.Xamarin.Forms.Chart;
using C1UWPChart = C1.UWP.Chart;
using C1UWPCore = C1.UWP.Core;
using NativePoint = Windows.Foundation.Point;


namespace C1.Xamarin.Forms.Chart.Platform.UWP
{
    internal static class XChartTooltip
    {
        public static ToolTip ToNative(this ChartTooltip XTooltip, C1.UWP.Chart.ChartBase NChart)
        {
            if (XTooltip == null)
            {
                return null;
            }

            // The chart's own ToolTip is reused, so any change made here shows directly on that
            // chart.
            ToolTip toolTip = NChart.ToolTip;
            TooltipPropertyChanged(toolTip, XTooltip, null, NChart);
            return toolTip;
        }

        /// <summary>
        /// Handles three properties: BackgroundColor, IsOpen and Content. A null name copies all
        /// three, and any other name changes nothing.
        /// </summary>
        public static void TooltipPropertyChanged(this ToolTip NTooltip, ChartTooltip XTooltip, string propertyName, C1.UWP.Chart.ChartBase NChart)
        {
            if(propertyName == null || propertyName == "BackgroundColor")
            {
                NTooltip.SetBackgroundColor(XColor.ToNative(XTooltip.BackgroundColor));
            }
            if (propertyName == null || propertyName == "IsOpen")
            {
                NTooltip.IsOpen = XTooltip.IsOpen;
            }
            if (propertyName == null || propertyName == "Content")
            {
                NTooltip.Content = XTooltip.Content;
            }

        }
    }
}
