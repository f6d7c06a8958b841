using System;
using System.Linq;
using C1.Xamarin.Forms.Core.Platform.iOS;
using Xamarin.Forms;
using Xamarin.Forms.Platform.iOS;
using UIKit;
using C1.iOS.Chart;

namespace C1.Xamarin.Forms.Chart.Platform.iOS
{
    static class XChartTooltip
    {

        /// <summary>
        /// Converts <see cref="ChartTooltip"/> xamarin tooltip to iOS tooltip.
        /// </summary>
        /// <param name="NChart">Platform implementation of the Chart.</param>
        /// <param name="XTooltip">Xamarin tooltip object.</param>
        /// <returns>iOS platform tooltip object.</returns>
        public static C1.iOS.Chart.ChartTooltip ToNative(this ChartTooltip XTooltip, C1.iOS.Chart.ChartBase NChart)
        {
            // A null Forms tooltip maps to null and leaves the chart's native tooltip untouched.
            if (XTooltip == null)
            {
                return null;
            }
            // The chart's existing native tooltip is reused and filled in, not replaced with a new
            // one.
            var NTooltip = NChart.ToolTip;
            // A null property name copies every supported property once.
            TooltipPropertyChanged(NTooltip, XTooltip, null, NChart);
            return NTooltip;
        }

        /// <summary>
        /// Called to update the NativeTooltip properties.
        /// </summary>
        /// <param name="NTooltip">Platform implementation of tooltip.</param>
        /// <param name="XTooltip">Xamarin tooltip object to retrieve properties from.</param>
        /// <param name="propertyName">Property which was changed in the Xamarin tooltip. If null all supported properties will be updated.</param>
        public static void TooltipPropertyChanged(this C1.iOS.Chart.ChartTooltip NTooltip, ChartTooltip XTooltip, string propertyName, C1.iOS.Chart.ChartBase NChart)
        {
            // Each block runs for a full sync (null name) or for the one property that changed.
            if (propertyName == null || propertyName == nameof(XTooltip.BackgroundColor))
            {
                NTooltip.BackgroundColor = XColor.ToNative(XTooltip.BackgroundColor);
            }
            if (propertyName == null || propertyName == nameof(XTooltip.IsOpen))
            {
                NTooltip.IsOpen = XTooltip.IsOpen;
            }
            if (propertyName == null || propertyName == nameof(XTooltip.Content))
            {
                NTooltip.Content = XTooltip.Content;
            }
            if (propertyName == null || propertyName == nameof(XTooltip.Point))
            {
                // When the Forms point is unset, the native point is cleared (ToNative maps null to null).
                NTooltip.Point = XFlexChart.ToNative(XTooltip.Point);
            }
            if (propertyName == null || propertyName == nameof(XTooltip.Padding))
            {
                NTooltip.Padding = ToNative(XTooltip.Padding);
            }
        }

        static UIEdgeInsets ToNative(Thickness padding)
        {
            // UIEdgeInsets takes top, left, bottom, right, while Thickness is left, top, right,
            // bottom, so the fields are reordered. For example, Thickness(1,2,3,4) becomes insets
            // (2,1,4,3).
            return new UIEdgeInsets((nfloat)padding.Top, (nfloat)padding.Left, (nfloat)padding.Bottom, (nfloat)padding.Right);
        }
    }
}
