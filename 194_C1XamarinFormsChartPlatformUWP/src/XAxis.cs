/*
 * Converts Xamarin.Forms chart axes into native UWP chart axes and copies property changes across.
 * ToNative creates a native axis attached to the given chart and fills it by calling
 * AxisPropertyChanged with a null name. Later, a single property name updates just that property.
 * Enum-like values are mapped through XFlexChart.ToNative and styles through XChartStyle.ToNative.
 * All other values are assigned directly.
 */
using ScrollViewer = Windows.UI.Xaml.Controls.ScrollViewer;
using Windows.Foundation;
using C1.UWP.Chart;

namespace C1.Xamarin.Forms.Chart.Platform.UWP
{
    internal static class XAxis
    {
        /// <summary>
        /// Returns null for a null Xamarin.Forms axis, so callers can pass an unset axis straight
        /// through.
        /// </summary>
        public static C1.UWP.Chart.ChartAxis ToNative(this C1.Xamarin.Forms.Chart.ChartAxis XAxis, C1.UWP.Chart.FlexChart NChart)
        {
            if (XAxis == null) { return null; }

            // The chart is set before any property is copied, so every assignment below is made on
            // an axis already attached to its chart.
            C1.UWP.Chart.ChartAxis NAxis = new C1.UWP.Chart.ChartAxis()
            {
                Chart = NChart
            };

            // A null property name makes every branch below run, giving the new axis a full copy
            // of the Xamarin.Forms axis.
            NAxis.AxisPropertyChanged(XAxis, null);
            return NAxis;
        }

        /// <summary>
        /// A null propertyName copies all 27 properties. A name that matches a bindable property's
        /// PropertyName copies only that one. Any other name changes nothing.
        /// </summary>
        public static void AxisPropertyChanged(this C1.UWP.Chart.ChartAxis NAxis, C1.Xamarin.Forms.Chart.ChartAxis XAxis, string propertyName)
        {
            #region Axis Properties

            // Each check compares against the Xamarin.Forms bindable property's registered name,
            // so the argument must be the name raised by its property change event.
            if (propertyName == null || propertyName == C1.Xamarin.Forms.Chart.ChartAxis.AxisTypeProperty.PropertyName)
            {
                // Axis type goes through the enum mapping, unlike Title, Labels and Origin, which
                // are assigned as they are.
                NAxis.AxisType = XFlexChart.ToNative(XAxis.AxisType);
            }

            if (propertyName == null || propertyName == C1.Xamarin.Forms.Chart.ChartAxis.TitleProperty.PropertyName)
            {
                NAxis.Title = XAxis.Title;
            }

            if (propertyName == null || propertyName == C1.Xamarin.Forms.Chart.ChartAxis.LabelsProperty.PropertyName)
            {
                NAxis.Labels = XAxis.Labels;
            }

            if (propertyName == null || propertyName == C1.Xamarin.Forms.Chart.ChartAxis.PositionProperty.PropertyName)
            {
                NAxis.Position = XFlexChart.ToNative(XAxis.Position);
            }

            if (propertyName == null || propertyName == C1.Xamarin.Forms.Chart.ChartAxis.OriginProperty.PropertyName)
            {
                NAxis.Origin = XAxis.Origin;
            }

            if (propertyName == null || propertyName == C1.Xamarin.Forms.Chart.ChartAxis.ScaleProperty.PropertyName)
            {
                NAxis.Scale = XAxis.Scale;
            }

            if (propertyName == null || propertyName == C1.Xamarin.Forms.Chart.ChartAxis.DisplayedRangeProperty.PropertyName)
            {
                // DisplayedRange and ScrollPosition are handled separately, so a change to one
                // leaves the other as the native axis has it.
                NAxis.DisplayedRange = XAxis.DisplayedRange;
            }

            if (propertyName == null || propertyName == C1.Xamarin.Forms.Chart.ChartAxis.ScrollPositionProperty.PropertyName)
            {
                NAxis.ScrollPosition = XAxis.ScrollPosition;
            }

            if (propertyName == null || propertyName == C1.Xamarin.Forms.Chart.ChartAxis.ReversedProperty.PropertyName)
            {
                NAxis.Reversed = XAxis.Reversed;
            }

            if (propertyName == null || propertyName == C1.Xamarin.Forms.Chart.ChartAxis.LabelAngleProperty.PropertyName)
            {
                NAxis.LabelAngle = XAxis.LabelAngle;
            }

            if (propertyName == null || propertyName == C1.Xamarin.Forms.Chart.ChartAxis.FormatProperty.PropertyName)
            {
                NAxis.Format = XAxis.Format;
            }

            if (propertyName == null || propertyName == C1.Xamarin.Forms.Chart.ChartAxis.MajorTickMarksProperty.PropertyName)
            {
                // Tick mark settings for major and minor ticks are mapped to native values in the
                // same way. The grid and unit values between them are copied directly.
                NAxis.MajorTickMarks = XFlexChart.ToNative(XAxis.MajorTickMarks);
            }

            if (propertyName == null || propertyName == C1.Xamarin.Forms.Chart.ChartAxis.MajorGridProperty.PropertyName)
            {
                NAxis.MajorGrid = XAxis.MajorGrid;
            }

            if (propertyName == null || propertyName == C1.Xamarin.Forms.Chart.ChartAxis.MajorUnitProperty.PropertyName)
            {
                NAxis.MajorUnit = XAxis.MajorUnit;
            }

            if (propertyName == null || propertyName == C1.Xamarin.Forms.Chart.ChartAxis.MinorTickMarksProperty.PropertyName)
            {
                NAxis.MinorTickMarks = XFlexChart.ToNative(XAxis.MinorTickMarks);
            }

            if (propertyName == null || propertyName == C1.Xamarin.Forms.Chart.ChartAxis.MinorGridProperty.PropertyName)
            {
                NAxis.MinorGrid = XAxis.MinorGrid;
            }

            if (propertyName == null || propertyName == C1.Xamarin.Forms.Chart.ChartAxis.MinorUnitProperty.PropertyName)
            {
                NAxis.MinorUnit = XAxis.MinorUnit;
            }

            if (propertyName == null || propertyName == C1.Xamarin.Forms.Chart.ChartAxis.AxisLineProperty.PropertyName)
            {
                NAxis.AxisLine = XAxis.AxisLine;
            }

            if (propertyName == null || propertyName == C1.Xamarin.Forms.Chart.ChartAxis.MinProperty.PropertyName)
            {
                // Min and Max each have their own check, so changing one limit leaves the other
                // untouched. With a null name, both are applied in this order.
                NAxis.Min = XAxis.Min;
            }

            if (propertyName == null || propertyName == C1.Xamarin.Forms.Chart.ChartAxis.MaxProperty.PropertyName)
            {
                NAxis.Max = XAxis.Max;
            }

            if (propertyName == null || propertyName == C1.Xamarin.Forms.Chart.ChartAxis.LogBaseProperty.PropertyName)
            {
                NAxis.LogBase = XAxis.LogBase;
            }

            if (propertyName == null || propertyName == C1.Xamarin.Forms.Chart.ChartAxis.LabelAlignmentProperty.PropertyName)
            {
                NAxis.LabelAlignment = XFlexChart.ToNative(XAxis.LabelAlignment);
            }

            if (propertyName == null || propertyName == C1.Xamarin.Forms.Chart.ChartAxis.StyleProperty.PropertyName)
            {
                // Each style branch replaces the native style with the result of
                // XChartStyle.ToNative. A change inside a style only reaches the native axis if
                // this method is called with that style's property name or with null.
                NAxis.Style = XChartStyle.ToNative(XAxis.Style);
            }

            if (propertyName == null || propertyName == C1.Xamarin.Forms.Chart.ChartAxis.TitleStyleProperty.PropertyName)
            {
                NAxis.TitleStyle = XChartStyle.ToNative(XAxis.TitleStyle);
            }

            if (propertyName == null || propertyName == C1.Xamarin.Forms.Chart.ChartAxis.MajorGridStyleProperty.PropertyName)
            {
                NAxis.MajorGridStyle = XChartStyle.ToNative(XAxis.MajorGridStyle);
            }

            if (propertyName == null || propertyName == C1.Xamarin.Forms.Chart.ChartAxis.MinorGridStyleProperty.PropertyName)
            {
                NAxis.MinorGridStyle = XChartStyle.ToNative(XAxis.MinorGridStyle);
            }

            if (propertyName == null || propertyName == C1.Xamarin.Forms.Chart.ChartAxis.OverlappingLabelsProperty.PropertyName)
            {
                // This is the last property copied when the name is null. Overlapping-label
                // handling is mapped to its native value like the other enum-like settings.
                NAxis.OverlappingLabels = XFlexChart.ToNative(XAxis.OverlappingLabels);
            }

            #endregion Axis Properties
        }
    }
}
