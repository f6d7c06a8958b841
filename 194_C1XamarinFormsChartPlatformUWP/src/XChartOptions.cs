/*
 * Creates native UWP chart options from the Forms ChartOptions and copies changed option values
 * onto them. A null property name copies all four options, and a specific name copies only that
 * option.
 */
using C1.UWP.Chart;
using NChartOptions = C1.UWP.Chart.ChartOptions;

namespace C1.Xamarin.Forms.Chart.Platform.UWP
{
    internal static class XChartOptions
    {
        public static NChartOptions ToNative(this ChartOptions XOptions, C1.UWP.Chart.FlexChart NChart)
        {
            if (XOptions == null)
            {
                return null;
            }

            // The native options are bound to the target chart first. Passing a null name then
            // copies every option in a single pass.
            NChartOptions options = new NChartOptions { Chart = NChart };
            ChartOptionsPropertyChanged(options, XOptions, null);
            return options;
        }

        public static void ChartOptionsPropertyChanged(this C1.UWP.Chart.ChartOptions NOptions, ChartOptions XOptions, string propertyName)
        {
            if(propertyName == null || propertyName == "InterpolateNulls")
            {
                NOptions.InterpolateNulls = XOptions.InterpolateNulls;
            }
            if (propertyName == null || propertyName == "ClusterSize")
            {
                // ClusterSize is the only option that needs a type conversion, done through
                // XFlexChart.ToNative. The other options are assigned directly.
                NOptions.ClusterSize = XFlexChart.ToNative(XOptions.ClusterSize);
            }
            if (propertyName == null || propertyName == "BubbleMinSize")
            {
                NOptions.BubbleMinSize = XOptions.BubbleMinSize;
            }
            if (propertyName == null || propertyName == "BubbleMaxSize")
            {
                NOptions.BubbleMaxSize = XOptions.BubbleMaxSize;
            }
        }
    }

}
