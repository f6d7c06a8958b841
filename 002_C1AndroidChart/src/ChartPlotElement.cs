/*
 * Holds optional style settings and a content view for one plotted chart element.
 */
using System;
using Android.Graphics;
using Android.Views;

namespace C1.Android.Chart
{
    public class ChartPlotElement
    {
        public ChartPlotElement()
        {
            // NaN marks these values as unset, so they differ from a real zero, just as null does
            // for the colors.
            BorderWidth = double.NaN;
            SymbolBorderWidth = double.NaN;
            Opacity = double.NaN;
        }

        public View Content { get; set; }

        public Color? BorderColor { get; set; }

        public Double BorderWidth { get; set; }

        public Color? Color { get; set; }

        public Double Opacity { get; set; }

        public Color? SymbolBorderColor { get; set; }

        public Double SymbolBorderWidth { get; set; }
    }
}
