/*
 * Builds and updates a native gauge range from a Forms GaugeRange. ToNative creates an empty
 * native range and calls RangePropertyChanged with a null name, which copies all eight properties.
 * Passing one property name copies only that property, and an unrecognized name copies nothing.
 */
using C1.Xamarin.Forms.Core.Platform.Android;
using AX = C1.Android.Gauge;
using XF = C1.Xamarin.Forms.Core;

namespace C1.Xamarin.Forms.Gauge.Platform.Android
{
    internal static class RangeExtensions
    {
        public static AX.GaugeRange ToNative(this GaugeRange gaugeRange)
        {
            var result = new AX.GaugeRange();
            RangePropertyChanged(result, gaugeRange, null);
            return result;
        }

        public static void RangePropertyChanged(this AX.GaugeRange range, GaugeRange gaugeRange, string propertyName)
        {
            if (propertyName == null || propertyName == "BorderColor")
            {
                range.BorderColor = gaugeRange.BorderColor.ToNative();
            }
            if (propertyName == null || propertyName == "BorderWidth")
            {
                // The width is truncated to an integer, so a border width of 1.7 becomes 1.
                range.BorderWidth = (int)gaugeRange.BorderWidth;
            }
            if (propertyName == null || propertyName == "Color")
            {
                range.Color = gaugeRange.Color.ToNative();
            }
            if (propertyName == null || propertyName == "Max")
            {
                // Max and Min are narrowed from double to float and copied separately, so a single
                // change event updates only one bound.
                range.Max = (float)gaugeRange.Max;
            }
            if (propertyName == null || propertyName == "Min")
            {
                range.Min = (float)gaugeRange.Min;
            }
            if (propertyName == null || propertyName == "Name")
            {
                range.Name = gaugeRange.Name;
            }
            if (propertyName == null || propertyName == "Thickness")
            {
                range.Thickness = (float)gaugeRange.Thickness;
            }
            if (propertyName == null || propertyName == "BorderDashes")
            {
                range.BorderDashes = gaugeRange.BorderDashes;
            }

        }
    }
}
