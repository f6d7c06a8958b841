/*
 * Converts chart series between the Xamarin.Forms chart model and the UWP native chart. ToNative
 * builds a native series attached to the native chart, then copies every mapped property by
 * calling SeriesPropertyChanged with a null property name. The same method can be called again
 * with one property's name to copy only that value. FromNative goes the other way but copies only
 * the bindings, chart type, visibility and series name. Y axes are shared by object identity, so a
 * series reuses the native Y axis already built for an earlier series that has the same Forms
 * axis.
 */
using System;


using Xamarin.Forms;
using Xamarin.Forms.Platform.UWP;

using XElement = C1.Xamarin.Forms.Chart;
using NElement = C1.UWP.Chart;

namespace C1.Xamarin.Forms.Chart.Platform.UWP
{
    internal static class XSeries
    {
        public static NElement.ChartSeries ToNative(this ChartSeries XSeries, NElement.FlexChart NChart)
        {
            if (XSeries == null)
            {
                return null;
            }
            else
            {
                NElement.ChartSeries series = new NElement.ChartSeries
                {
                        Chart = NChart
                };

                // A null name copies every property. The AxisY step reads XSeries.Chart.Series, so
                // XSeries must already belong to a chart by this point.
                SeriesPropertyChanged(series, XSeries, null, NChart);
                return series;
            }
        }

        public static ChartSeries FromNative(this NElement.ChartSeries NSeries, FlexChart XChart)
        {
            if (NSeries == null)
            {
                return null;
            }
            else
            {
                // Styles, symbols, items source and axes are not copied back into the Forms
                // series.
                ChartSeries xSeries = new ChartSeries()
                {
                    Chart = XChart,  
                    Binding = NSeries.Binding,
                    BindingX = NSeries.BindingX,
                    ChartType = XFlexChart.FromNative(NSeries.ChartType),
                    Visibility = XFlexChart.FromNative(NSeries.Visibility),
                    SeriesName = NSeries.SeriesName,
                };

                return xSeries;
            }            
        }

        public static void SeriesPropertyChanged(this NElement.ChartSeries NSeries, ChartSeries XSeries, string propertyName, NElement.FlexChart NChart)
        {
            // Each block runs either for a null name (a full copy) or only for its own name. An
            // unrecognised name changes nothing.
            if (propertyName == null || propertyName == "Binding")
            {
                NSeries.Binding = XSeries.Binding;
            }

            if (propertyName == null || propertyName == "BindingX")
            {
                NSeries.BindingX = XSeries.BindingX;
            }

            if (propertyName == null || propertyName == "ItemsSource")
            {
                NSeries.ItemsSource = XSeries.ItemsSource;
            }

            if (propertyName == null || propertyName == "Style")
            {
                NSeries.Style = XChartStyle.ToNative(XSeries.Style);
            }

            if (propertyName == null || propertyName == "AltStyle")
            {
                NSeries.AltStyle = XChartStyle.ToNative(XSeries.AltStyle);
            }

            if (propertyName == null || propertyName == "SymbolStyle")
            {
                NSeries.SymbolStyle = XChartStyle.ToNative(XSeries.SymbolStyle);
            }

            if (propertyName == null || propertyName == "ChartType")
            {
                NSeries.ChartType = XFlexChart.ToNative(XSeries.ChartType);
            }

            if (propertyName == null || propertyName == "Visibility")
            {
                NSeries.Visibility = XFlexChart.ToNative(XSeries.Visibility);
            }

            if (propertyName == null || propertyName == "ChartMarkerType")
            {
                NSeries.SymbolMarker = XFlexChart.ToNative(XSeries.SymbolMarker);
            }

            if (propertyName == null || propertyName == "SymbolSize")
            {
                NSeries.SymbolSize = XSeries.SymbolSize;
            }

            if (propertyName == null || propertyName == "SeriesName")
            {
                NSeries.SeriesName = XSeries.SeriesName;
            }

            if (propertyName == null || propertyName == "AxisX")
            {
                NSeries.AxisX = XAxis.ToNative(XSeries.AxisX, NChart);
            }

            if (propertyName == null || propertyName == "AxisY")
            {
                ConvertAxisYToNative(NSeries, XSeries, NChart);
            }
        }

        /// <summary>
        /// When XSeries.AxisY is null, the native series keeps whatever Y axis it already has.
        /// </summary>
        private static void ConvertAxisYToNative(NElement.ChartSeries NSeries, ChartSeries XSeries, NElement.FlexChart NChart)
        {
            if (XSeries.AxisY != null)
            {
                int index = -1;
                int seriesIndex = XSeries.Chart.Series.IndexOf(XSeries);
                // Only series placed before this one are searched. For example, if series 2 has
                // the same AxisY object as series 0, index becomes 0 and the native axis is
                // reused. A series at position 0, or one whose axis matches no earlier series,
                // gets a new native axis.
                if (seriesIndex > 0)
                {
                    for (int i = 0; i < seriesIndex; i++)
                    {
                        ChartSeries localSeries = (ChartSeries)XSeries.Chart.Series[i];
                        if (object.ReferenceEquals(XSeries.AxisY, localSeries.AxisY))
                        {
                            index = i;
                            break;
                        }
                    }
                }

                if (index == -1)
                {
                    NSeries.AxisY = XAxis.ToNative(XSeries.AxisY, NChart);
                }
                else
                {
                    // This relies on NChart.Series holding the converted series in the same order
                    // as the Forms chart, with every earlier one already added.
                    NElement.ChartSeries localSeries = NChart.Series[index];
                    NSeries.AxisY = localSeries.AxisY;
                }
            }
        }
    }
}
