/*
 * Pushes Forms data-label settings onto the data label already owned by a native FlexChart or
 * FlexPie. Chart-specific position is set first, then the shared label properties are handled by
 * DataLabelBasePropertyChanged. Style and border style are converted through XChartStyle.ToNative.
 */
using C1.UWP.Chart;

namespace C1.Xamarin.Forms.Chart.Platform.UWP
{
    internal static class XDataLabel
    {
        public static C1.UWP.Chart.ChartDataLabel ToNative(this ChartDataLabel XLabel,C1.UWP.Chart.FlexChart NChart)
        {
            if (XLabel == null)
            {
                return null;
            }

            // The chart's existing DataLabel is updated in place and returned, not replaced.
            DataLabelPropertyChanged(NChart.DataLabel, XLabel, null);
            return NChart.DataLabel;
        }
        public static void DataLabelPropertyChanged(this C1.UWP.Chart.ChartDataLabel NLabel, ChartDataLabel XLabel, string propertyName)
        {
            if(propertyName == null || propertyName == ChartDataLabel.PositionProperty.PropertyName)
            {
                NLabel.Position = XFlexChart.ToNative(XLabel.Position);
            }

            // Content is copied whatever propertyName is. The base call then passes null, so every
            // shared property, both styles included, is recopied on each change.
            NLabel.Content = XLabel.Content;
            DataLabelBasePropertyChanged(NLabel, XLabel, null);
        }


        public static C1.UWP.Chart.PieDataLabel ToNative(this PieDataLabel XLabel, C1.UWP.Chart.FlexPie NPie)
        {
            if (XLabel == null)
            {
                return null;
            }

            PieDataLabelPropertyChanged(NPie.DataLabel, XLabel, null);
            return NPie.DataLabel;
        }

        public static void PieDataLabelPropertyChanged(this C1.UWP.Chart.PieDataLabel NLabel, PieDataLabel XLabel, string propertyName)
        {
            if(propertyName == null || propertyName == PieDataLabel.PositionProperty.PropertyName)
            {
                NLabel.Position = XFlexChart.ToNative(XLabel.Position);
            }
            // As with chart labels, the base call passes null. Every shared property is therefore
            // refreshed on any pie label change, not just the named one.
            DataLabelBasePropertyChanged(NLabel, XLabel, null);
        }

        /// <summary>
        /// A null name copies all six shared properties, and a matching property name copies only
        /// that one.
        /// </summary>
        public static void DataLabelBasePropertyChanged(this C1.UWP.Chart.DataLabelBase NLabel, DataLabelBase XLabel, string propertyName)
        {
            if (propertyName == null || propertyName == DataLabelBase.ContentProperty.PropertyName)
            {
                NLabel.Content = XLabel.Content;
            }
            if (propertyName == null || propertyName == DataLabelBase.BorderProperty.PropertyName)
            {
                NLabel.Border = XLabel.Border;
            }
            if (propertyName == null || propertyName == DataLabelBase.ConnectingLineProperty.PropertyName)
            {
                NLabel.ConnectingLine = XLabel.ConnectingLine;
            }
            if (propertyName == null || propertyName == DataLabelBase.OffsetProperty.PropertyName)
            {
                NLabel.Offset = XLabel.Offset;
            }
            if (propertyName == null || propertyName == DataLabelBase.StyleProperty.PropertyName)
            {
                // Each call builds a new native ChartStyle. A null Forms style gives a null native
                // style, because XChartStyle.ToNative returns null for null input.
                NLabel.Style = XLabel.Style.ToNative();
            }
            if (propertyName == null || propertyName == DataLabelBase.BorderStyleProperty.PropertyName)
            {
                NLabel.BorderStyle = XLabel.BorderStyle.ToNative();
            }
        }
    }
}
