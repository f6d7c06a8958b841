/*
 * Converts a Forms ChartStyle into a native UWP ChartStyle and copies individual style changes
 * across. Colors go through XColor. Font settings are rebuilt together through a C1Font, so style
 * and weight come from a single font conversion.
 */
using C1.UWP.Chart;
using C1.Xamarin.Forms.Core;
using C1.Xamarin.Forms.Core.Platform.UWP;
using Xamarin.Forms;
using NFontStyle = Windows.UI.Text.FontStyle;
using NFontWeight = Windows.UI.Text.FontWeight;
using NFontFamily = Windows.UI.Xaml.Media.FontFamily;

namespace C1.Xamarin.Forms.Chart.Platform.UWP
{
    internal static class XChartStyle
    {
        internal static C1.UWP.Chart.ChartBase NChartBase;

        public static C1.UWP.Chart.ChartStyle ToNative(this ChartStyle XChartStyle)
        {
            if (XChartStyle == null)
            {
                return null;
            }

            C1.UWP.Chart.ChartStyle cStyle = new C1.UWP.Chart.ChartStyle();
            // Passing a null property name copies every style property into the new native style.
            ChartStylePropertyChanged(XChartStyle, cStyle, null);
            return cStyle;
        }

        public static void ChartStylePropertyChanged(this ChartStyle XStyle, C1.UWP.Chart.ChartStyle NStyle, string propertyName)
        {
            if(propertyName == null || propertyName == "StrokeDashArray")
            {
                NStyle.StrokeDashArray = XStyle.StrokeDashArray;
            }
            if (propertyName == null || propertyName == "Stroke")
            {
                NStyle.Stroke = XColor.ToNative(XStyle.Stroke);
            }
            if (propertyName == null || propertyName == "Fill")
            {
                NStyle.Fill = XColor.ToNative(XStyle.Fill);
            }
            if (propertyName == null || propertyName == "StrokeThickness")
            {
                NStyle.StrokeThickness = XStyle.StrokeThickness;
            }
            // Any one of the three font properties triggers a rebuild of size, style, weight and
            // family together. Style and weight both depend on the combined font.
            if (propertyName == null || propertyName == "FontFamily" ||propertyName == "FontSize" || propertyName == "FontAttributes")
            {
                NStyle.FontSize = XStyle.FontSize;
                // The lambdas read XStyle when the font asks for the values, so the conversion
                // sees the style's current font settings.
                C1Font c1Font = new C1Font(() => XStyle.FontSize, () => XStyle.FontFamily, () => XStyle.FontAttributes);
                C1.UWP.Core.C1Font uc1Font = XFont.ToNative(c1Font);

                NStyle.FontStyle = uc1Font.FontStyle;
                NStyle.FontWeight = uc1Font.FontWeight;
                // A null family leaves the native style's existing FontFamily unchanged rather
                // than clearing it.
                if (c1Font.FontFamily != null)
                {
                    NStyle.FontFamily = new NFontFamily(c1Font.FontFamily);
                }

            }
        }
    }
}
