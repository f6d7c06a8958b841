/*
 * Applies a Forms chart tooltip's settings to the native chart's tooltip, either all at once or
 * one property at a time when the Forms side reports a change.
 */
namespace C1.Xamarin.Forms.Chart.Platform.Android
{
	using NChart = global::C1.Android.Chart.ChartBase;
	using NChartTooltip = global::C1.Android.Chart.ChartTooltip;

	using FormsChartTooltip = Xamarin.Forms.Chart.ChartTooltip;
	using XChart = FlexChart;

	static class XChartTooltip
	{
		public static NChartTooltip ToNative(this FormsChartTooltip XTooltip, NChart NChart)
		{
			if (XTooltip == null)
			{
				return null;
			}
			// The chart's existing ToolTip instance is filled in rather than replaced, so the
			// method returns that same native object.
			NChartTooltip tooltip = NChart.ToolTip;
			TooltipPropertyChanged(tooltip, XTooltip, null, NChart);
			return tooltip;
		}

		public static void TooltipPropertyChanged(this NChartTooltip NTooltip, FormsChartTooltip XTooltip, string propertyName, NChart NChart)
		{
			// Passing null as propertyName copies all four properties, and an unrecognised name
			// copies none.
			if (propertyName == null || propertyName == nameof(FormsChartTooltip.IsOpen))
			{
				NTooltip.IsOpen = XTooltip.IsOpen;
			}
			if (propertyName == null || propertyName == nameof(FormsChartTooltip.Content))
			{
				NTooltip.Content = XTooltip.Content;
			}
			if (propertyName == null || propertyName == nameof(FormsChartTooltip.Point))
			{
				// When the Forms point is unset, the native point is cleared (ToNative maps null to null).
				NTooltip.Point = XFlexChart.ToNative(XTooltip.Point);
			}
			if (propertyName == null || propertyName == nameof(FormsChartTooltip.Padding))
			{
				var padding = XTooltip.Padding;
				NTooltip.Padding = ToNative(padding);
			}
		}

		/// <summary>
		/// Copies the edges in left, top, right, bottom order, so a Forms Thickness(4, 8) becomes
		/// C1Thickness(4, 8, 4, 8).
		/// </summary>
		static global::C1.Android.Core.C1Thickness ToNative(global::Xamarin.Forms.Thickness padding)
		{
			return new global::C1.Android.Core.C1Thickness(padding.Left, padding.Top, padding.Right, padding.Bottom);
		}
	}
}
