/*
 * Translates the Xamarin.Forms chart model (series, styles, axes, options and data labels) into
 * the native Android chart objects, and translates native hit-test results back. Each ToNative
 * method creates a native object, or takes one the native chart already owns, and then calls the
 * matching PropertyChanged method with a null property name, which copies every mapped property.
 * The same PropertyChanged methods, given one property name, copy only that property, so they can
 * carry a single change later. The conversions nest: series convert their styles and axes, and
 * axes and data labels convert their styles through XChartStyle. The Y-axis sharing for a series
 * reads earlier series from the native chart, so series must be converted in their Forms order.
 */
using System;
using Xamarin.Forms;
using C1.Android.Chart;
using C1.Android.Core;
using C1.Xamarin.Forms.Core.Platform.Android;
using C1.Xamarin.Forms.Core;
using C1Font = C1.Xamarin.Forms.Core.C1Font;

namespace C1.Xamarin.Forms.Chart.Platform.Android
{
    /// <summary>
    /// Converts Forms series to native series and back, and copies single property changes onto an
    /// existing native series.
    /// </summary>
    internal static class XSeries
    {
        /// <summary>
        /// Converts XamarinForms series object to native object.
        /// </summary>
        /// <param name="XSeries">The series.</param>
        /// <param name="NChart">The chart object.</param>
        /// <returns>The native object.</returns>
        public static C1.Android.Chart.ChartSeries ToNative(this ChartSeries XSeries, C1.Android.Chart.FlexChart NChart)
        {
            // A null Forms series gives a null native series, so callers can pass an unset series
            // without checking.
            if (XSeries == null)
            {
                return null;
            }

            C1.Android.Chart.ChartSeries series = null;
            // Only a Histogram gets a native Histogram; every other series is wrapped in a
            // ChartSeriesRenderer built around the Forms series. The BinWidth cast in
            // SeriesPropertyChanged depends on this pairing.
            if (XSeries is Histogram)
            {
                series = new C1.Android.Chart.Histogram();
            }
            else
            {
                series = new ChartSeriesRenderer(XSeries);
            }

            // The owning chart is set before the full property copy, and the same NChart is handed
            // on for the axis conversions.
            series.Chart = NChart;
            SeriesPropertyChanged(series, XSeries, null, NChart);

            return series;
        }

        /// <summary>
        /// Builds a plain ChartSeries, even for a native Histogram, and carries back only bindings,
        /// chart type, visibility and name. Styles, axes, ItemsSource and symbol settings are not
        /// copied.
        /// </summary>
        public static ChartSeries FromNative(this C1.Android.Chart.ChartSeries NSeries, FlexChart XChart)
        {
            if (NSeries == null)
            {
                return null;
            }

            ChartSeries series = new ChartSeries();

            series.Chart = XChart;

            series.Binding = NSeries.Binding;
            series.BindingX = NSeries.BindingX;
            series.ChartType = NSeries.ChartType.FromNative();
            series.Visibility = NSeries.Visibility.FromNative();
            series.SeriesName = NSeries.SeriesName;

            return series;
        }

        /// <summary>
        /// A null propertyName copies every property below; any other name copies only the property
        /// with that key, and an unknown name copies nothing. The symbol marker is matched under
        /// the key "ChartMarkerType".
        /// </summary>
        public static void SeriesPropertyChanged(this C1.Android.Chart.ChartSeries NSeries, ChartSeries XSeries, string propertyName, C1.Android.Chart.FlexChart NChart)
        {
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
                // Each style conversion makes a new native ChartStyle with its own bindings, so a
                // style change replaces the native style object.
                NSeries.Style = XSeries.Style.ToNative();
            }
            if (propertyName == null || propertyName == "AltStyle")
            {
                NSeries.AltStyle = XSeries.AltStyle.ToNative();
            }
            if (propertyName == null || propertyName == "SymbolStyle")
            {
                NSeries.SymbolStyle = XSeries.SymbolStyle.ToNative();
            }
            if (propertyName == null || propertyName == "ChartType")
            {
                NSeries.ChartType = XSeries.ChartType.ToNative();
            }
            if (propertyName == null || propertyName == "Visibility")
            {
                NSeries.Visibility = XSeries.Visibility.ToNative();
            }
            if (propertyName == null || propertyName == "ChartMarkerType")
            {
                NSeries.SymbolMarker = XSeries.SymbolMarker.ToNative();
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
                // A new native X axis is built each time this runs, and it is linked back to this
                // series so that it knows its owner. A null Forms axis leaves the native AxisX
                // null.
                NSeries.AxisX = XAxis.ToNative(XSeries.AxisX, NChart);
                if (NSeries.AxisX != null)
                {
                    NSeries.AxisX.Series = NSeries;
                }
            }

            // The type test guards the cast below. It assumes that ToNative made a native
            // Histogram for any Forms Histogram.
            if (XSeries is Histogram)
            {
                if (propertyName == null || propertyName == "BinWidth")
                {
                    ((C1.Android.Chart.Histogram)NSeries).BinWidth = ((Histogram)XSeries).BinWidth;
                }
            }

            if (propertyName == null || propertyName == "AxisY")
            {
                // The Y axis is handled last and may reuse another series' native axis rather than
                // build a new one.
                ConvertAxisYToNative(NSeries, XSeries, NChart);
                if (NSeries.AxisY != null)
                {
                    NSeries.AxisY.Series = NSeries;
                }
            }
        }




        /// <summary>
        /// Keeps one native Y axis per shared Forms axis. It scans the series that come before this
        /// one in the Forms chart and looks for the first whose AxisY matches this series' AxisY by
        /// ==. If one matches, it reuses the native axis of the series at the same index in
        /// NChart.Series. For example, if series 0 and 2 share axis A, converting series 2 checks i
        /// = 0, finds a match and takes NChart.Series[0].AxisY. When AxisY is null, the native
        /// AxisY is left as it was.
        /// </summary>
        private static void ConvertAxisYToNative(C1.Android.Chart.ChartSeries NSeries, ChartSeries XSeries, C1.Android.Chart.FlexChart NChart)
        {
            if (XSeries.AxisY != null)
            {
                int index = -1;

                // IndexOf gives -1 for a series not in the list and 0 for the first series. In
                // both cases the loop is skipped and a fresh axis is made.
                int currentSeriesIndex = XSeries.Chart.Series.IndexOf(XSeries);
                if (currentSeriesIndex > 0)
                {
                    for (int i = 0; i < currentSeriesIndex; i++)
                    {
                        ChartSeries series = (ChartSeries)(XSeries.Chart.Series[i]);
                        if (XSeries.AxisY == series.AxisY)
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
                    // This relies on the native chart's series list having the same order as the
                    // Forms list, with the earlier series already converted and present at that
                    // index.
                    C1.Android.Chart.ChartSeries NChartSeries = (C1.Android.Chart.ChartSeries)NChart.Series[index];
                    NSeries.AxisY = NChartSeries.AxisY;
                }
            }
        }
    }

    /// <summary>
    /// Converts Forms chart styles into bound native styles.
    /// </summary>
    internal static class XChartStyle
    {
        /// <summary>
        /// A single static chart shared by all styles. Whatever chart was assigned last is the one
        /// every style refresh invalidates.
        /// </summary>
        internal static C1.Android.Chart.ChartBase NChartBase = null;

		public static C1.Android.Chart.ChartStyle ToNative(this ChartStyle XChartStyle)
        {
            if (XChartStyle == null)
            {
                return null;
            }

            C1.Android.Chart.ChartStyle style = new C1.Android.Chart.ChartStyle();
            // The values are copied once before the bindings are set, so the native style starts
            // in step with the Forms style. The bindings then carry later changes across, and
            // colours and font attributes go through converters.
            ChartStylePropertyChanged(XChartStyle, style, null);

            style.SetBinding(C1.Android.Chart.ChartStyle.FillProperty, XChartStyle, p => p.Fill, converter: new DelegateConverter(value =>
            {
                return ((Color)value).ToNative();
            }));
            style.SetBinding(C1.Android.Chart.ChartStyle.StrokeProperty, XChartStyle, p => p.Stroke, converter: new DelegateConverter(value =>
            {
                return ((Color)value).ToNative();
            }));

            style.SetBinding(C1.Android.Chart.ChartStyle.FontFamilyProperty, XChartStyle, p => p.FontFamily);
            style.SetBinding(C1.Android.Chart.ChartStyle.FontAttributesProperty, XChartStyle, p => p.FontAttributes,
                converter: new DelegateConverter(value => ((FontAttributes)value).ToNative()));
            style.SetBinding(C1.Android.Chart.ChartStyle.FontSizeProperty, XChartStyle, p => p.FontSize);
            style.SetBinding(C1.Android.Chart.ChartStyle.StrokeDashArrayProperty, XChartStyle, p => p.StrokeDashArray);
            style.SetBinding(C1.Android.Chart.ChartStyle.StrokeThicknessProperty, XChartStyle, p => p.StrokeThickness);

            // NChartBase is read when the event fires, not when the style is created, so a chart
            // assigned later still gets redrawn.
            style.RefreshStyleProperty += (sender, e) =>
            {
                if (NChartBase != null)
                {
                    NChartBase.Invalidate();
                }
            };

            return style;
        }

        /// <summary>
        /// Copies one named property, or all of them when propertyName is null, from a Forms style
        /// onto a native style.
        /// </summary>
        public static void ChartStylePropertyChanged(this ChartStyle XStyle, C1.Android.Chart.ChartStyle NStyle, string propertyName)
        {
            if (propertyName == null || propertyName == "StrokeDashArray")
            {
                NStyle.StrokeDashArray = XStyle.StrokeDashArray;
            }
            if (propertyName == null || propertyName == "Stroke")
            {
                NStyle.Stroke = XStyle.Stroke.ToNative();
            }
            if (propertyName == null || propertyName == "Fill")
            {
                NStyle.Fill = XStyle.Fill.ToNative();
            }
            if (propertyName == null || propertyName == "StrokeThickness")
            {
                NStyle.StrokeThickness = XStyle.StrokeThickness;
            }
            // A change to any of the three font keys rewrites size, family and attributes
            // together, so the native font never mixes old and new parts.
            if (propertyName == null || propertyName == "FontFamily" ||
                propertyName == "FontSize" ||
                propertyName == "FontAttributes")
            {
                NStyle.FontSize = XStyle.FontSize;
                var font = new C1Font(() => { return XStyle.FontSize; }, () => { return XStyle.FontFamily; }, () => { return XStyle.FontAttributes; });
                NStyle.FontFamily = XStyle.FontFamily;
                NStyle.FontAttributes = XStyle.FontAttributes.ToNative();
            }
        }
    }

    /// <summary>
    /// Converts Forms axes into new native axes.
    /// </summary>
    internal static class XAxis
    {
        /// <summary>
        /// Every call makes a distinct native axis. Sharing between series is handled by
        /// XSeries.ConvertAxisYToNative, not here.
        /// </summary>
        public static C1.Android.Chart.ChartAxis ToNative(this ChartAxis XAxis, C1.Android.Chart.FlexChart NChart)
        {
            if (XAxis == null)
            {
                return null;
            }

            C1.Android.Chart.ChartAxis axis = new C1.Android.Chart.ChartAxis();

            axis.Chart = NChart;
            AxisPropertyChanged(axis, XAxis, null);

            return axis;
        }

        /// <summary>
        /// Property keys are the Forms bindable properties' PropertyName values, so they follow the
        /// Forms property definitions instead of hard-coded strings.
        /// </summary>
        public static void AxisPropertyChanged(this C1.Android.Chart.ChartAxis NAxis, ChartAxis XAxis, string propertyName)
        {
            if (propertyName == null || propertyName == ChartAxis.AxisTypeProperty.PropertyName)
            {
                NAxis.AxisType = XAxis.AxisType.ToNative();
            }
            if (propertyName == null || propertyName == ChartAxis.TitleProperty.PropertyName)
            {
                NAxis.Title = XAxis.Title;
            }
            if (propertyName == null || propertyName == ChartAxis.LabelsProperty.PropertyName)
            {
                NAxis.Labels = XAxis.Labels;
            }
            if (propertyName == null || propertyName == ChartAxis.PositionProperty.PropertyName)
            {
                NAxis.Position = XAxis.Position.ToNative();
            }
            if (propertyName == null || propertyName == ChartAxis.OriginProperty.PropertyName)
            {
                NAxis.Origin = XAxis.Origin;
            }
            if (propertyName == null || propertyName == ChartAxis.ScaleProperty.PropertyName)
            {
                NAxis.Scale = XAxis.Scale;
            }
            if (propertyName == null || propertyName == ChartAxis.DisplayedRangeProperty.PropertyName)
            {
                NAxis.DisplayedRange = XAxis.DisplayedRange;
            }
            if (propertyName == null || propertyName == ChartAxis.ScrollPositionProperty.PropertyName)
            {
                NAxis.ScrollPosition = XAxis.ScrollPosition;
            }
            if (propertyName == null || propertyName == ChartAxis.ReversedProperty.PropertyName)
            {
                NAxis.Reversed = XAxis.Reversed;
            }
            if (propertyName == null || propertyName == ChartAxis.LabelAngleProperty.PropertyName)
            {
                NAxis.LabelAngle = XAxis.LabelAngle;
            }
            if (propertyName == null || propertyName == ChartAxis.FormatProperty.PropertyName)
            {
                NAxis.Format = XAxis.Format;
            }
            if (propertyName == null || propertyName == ChartAxis.MajorTickMarksProperty.PropertyName)
            {
                NAxis.MajorTickMarks = XAxis.MajorTickMarks.ToNative();
            }
            if (propertyName == null || propertyName == ChartAxis.MajorGridProperty.PropertyName)
            {
                NAxis.MajorGrid = XAxis.MajorGrid;
            }
            if (propertyName == null || propertyName == ChartAxis.MajorUnitProperty.PropertyName)
            {
                NAxis.MajorUnit = XAxis.MajorUnit;
            }
            if (propertyName == null || propertyName == ChartAxis.MinorTickMarksProperty.PropertyName)
            {
                NAxis.MinorTickMarks = XAxis.MinorTickMarks.ToNative();
            }
            if (propertyName == null || propertyName == ChartAxis.MinorGridProperty.PropertyName)
            {
                NAxis.MinorGrid = XAxis.MinorGrid;
            }
            if (propertyName == null || propertyName == ChartAxis.MinorUnitProperty.PropertyName)
            {
                NAxis.MinorUnit = XAxis.MinorUnit;
            }
            if (propertyName == null || propertyName == ChartAxis.AxisLineProperty.PropertyName)
            {
                NAxis.AxisLine = XAxis.AxisLine;
            }
            if (propertyName == null || propertyName == ChartAxis.MinProperty.PropertyName)
            {
                NAxis.Min = XAxis.Min;
            }
            if (propertyName == null || propertyName == ChartAxis.MaxProperty.PropertyName)
            {
                NAxis.Max = XAxis.Max;
            }
            if (propertyName == null || propertyName == ChartAxis.LogBaseProperty.PropertyName)
            {
                NAxis.LogBase = XAxis.LogBase;
            }
            if (propertyName == null || propertyName == ChartAxis.LabelAlignmentProperty.PropertyName)
            {
                NAxis.LabelAlignment = XAxis.LabelAlignment.ToNative();
            }
            // All four axis styles go through XChartStyle.ToNative, so each one arrives as a new
            // bound native style, or null when the Forms style is null.
            if (propertyName == null || propertyName == ChartAxis.StyleProperty.PropertyName)
            {
                NAxis.Style = XAxis.Style.ToNative();
            }
            if (propertyName == null || propertyName == ChartAxis.TitleStyleProperty.PropertyName)
            {
                NAxis.TitleStyle = XAxis.TitleStyle.ToNative();
            }
            if (propertyName == null || propertyName == ChartAxis.MajorGridStyleProperty.PropertyName)
            {
                NAxis.MajorGridStyle = XAxis.MajorGridStyle.ToNative();
            }
            if (propertyName == null || propertyName == ChartAxis.MinorGridStyleProperty.PropertyName)
            {
                NAxis.MinorGridStyle = XAxis.MinorGridStyle.ToNative();
            }
            if (propertyName == null || propertyName == ChartAxis.OverlappingLabelsProperty.PropertyName)
            {
                NAxis.OverlappingLabels = XAxis.OverlappingLabels.ToNative();
            }
        }
    }

    /// <summary>
    /// Converts Forms chart options into native options tied to a chart.
    /// </summary>
    internal static class XChartOptions
    {
        public static C1.Android.Chart.ChartOptions ToNative(this ChartOptions XOptions, C1.Android.Chart.FlexChart NChart)
        {
            if (XOptions == null)
            {
                return null;
            }

            C1.Android.Chart.ChartOptions options = new C1.Android.Chart.ChartOptions();

            options.Chart = NChart;
            ChartOptionsPropertyChanged(options, XOptions, null);

            return options;
        }

        /// <summary>
        /// A null propertyName copies all four options; ClusterSize is the only one that needs a
        /// type conversion.
        /// </summary>
        public static void ChartOptionsPropertyChanged(this C1.Android.Chart.ChartOptions NOptions, ChartOptions XOptions, string propertyName)
        {
            if (propertyName == null || propertyName == "InterpolateNulls")
            {
                NOptions.InterpolateNulls = XOptions.InterpolateNulls;
            }
            if (propertyName == null || propertyName == "ClusterSize")
            {
                NOptions.ClusterSize = XOptions.ClusterSize.ToNative();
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

    /// <summary>
    /// Copies Forms data label settings onto the data label objects the native charts already own.
    /// </summary>
    internal static class XDataLabel
    {
        /// <summary>
        /// No label is created here: the chart's existing DataLabel is configured and returned, so
        /// NChart must not be null. The TreeMap and FlexChart overloads behave the same way.
        /// </summary>
        public static C1.Android.Chart.ChartDataLabel ToNative(this ChartDataLabel XLabel, C1.Android.Chart.C1TreeMap NChart)
        {
            if (XLabel == null)
            {
                return null;
            }

            DataLabelPropertyChanged(NChart.DataLabel, XLabel, null);

            return NChart.DataLabel;
        }

        public static C1.Android.Chart.ChartDataLabel ToNative(this ChartDataLabel XLabel, C1.Android.Chart.FlexChart NChart)
        {
            if (XLabel == null)
            {
                return null;
            }

            DataLabelPropertyChanged(NChart.DataLabel, XLabel, null);

            return NChart.DataLabel;
        }

        /// <summary>
        /// Copies the chart-label-specific properties and then every base label property. Because
        /// the base call passes null, it recopies all base properties whatever propertyName was
        /// given.
        /// </summary>
        public static void DataLabelPropertyChanged(this C1.Android.Chart.ChartDataLabel NLabel, ChartDataLabel XLabel, string propertyName)
        {
            if (propertyName == null || propertyName == ChartDataLabel.PositionProperty.PropertyName)
            {
                NLabel.Position = XLabel.Position.ToNative();
            }
            // Content is copied on every call, whatever the property name.
            NLabel.Content = XLabel.Content;
            if (propertyName == null || propertyName == ChartDataLabel.OverlappingProperty.PropertyName)
            {
                NLabel.Overlapping = XLabel.Overlapping.ToNative();
            }
            if (propertyName == null || propertyName == ChartDataLabel.OverlappingOptionsProperty.PropertyName)
            {
                NLabel.OverlappingOptions = XLabel.OverlappingOptions.ToNative();
            }
            if (propertyName == null || propertyName == ChartDataLabel.MaxAutoLabelsProperty.PropertyName)
            {
                // NaN leaves the native MaxAutoLabels unchanged, so an unset Forms value does not
                // overwrite the native one.
                if (!double.IsNaN(XLabel.MaxAutoLabels))
                {
                    NLabel.MaxAutoLabels = XLabel.MaxAutoLabels;
                }
            }
            if (propertyName == null || propertyName == ChartDataLabel.AngleProperty.PropertyName)
            {
                // Angle follows the same rule: a NaN Forms angle keeps the native angle.
                if (!double.IsNaN(XLabel.Angle))
                {
                    NLabel.Angle = XLabel.Angle;
                }
            }
            if (propertyName == null || propertyName == ChartDataLabel.ContentOptionsProperty.PropertyName)
            {
                NLabel.ContentOptions = XLabel.ContentOptions.ToNative();
            }
            if (propertyName == null || propertyName == ChartDataLabel.MaxLinesProperty.PropertyName)
            {
                NLabel.MaxLines = XLabel.MaxLines;
            }
            if (propertyName == null || propertyName == ChartDataLabel.MaxWidthProperty.PropertyName)
            {
                NLabel.MaxWidth = XLabel.MaxWidth;
            }

            // Passing null here means base properties such as Style and Border are converted
            // again, and their native styles rebuilt, on every call.
            DataLabelBasePropertyChanged(NLabel, XLabel, null);
        }

        /// <summary>
        /// Configures the pie's existing DataLabel in place and returns that same object.
        /// </summary>
        public static C1.Android.Chart.PieDataLabel ToNative(this PieDataLabel XLabel, C1.Android.Chart.FlexPie NPie)
        {
            if (XLabel == null)
            {
                return null;
            }

            PieDataLabelPropertyChanged(NPie.DataLabel, XLabel, null);

            return NPie.DataLabel;
        }

        /// <summary>
        /// Copies position and overlapping for pie labels, then all base label properties, since
        /// null is passed to the base method.
        /// </summary>
        public static void PieDataLabelPropertyChanged(this C1.Android.Chart.PieDataLabel NLabel, PieDataLabel XLabel, string propertyName)
        {
            if (propertyName == null || propertyName == PieDataLabel.PositionProperty.PropertyName)
            {
                NLabel.Position = XLabel.Position.ToNative();
            }
            if (propertyName == null || propertyName == PieDataLabel.OverlappingProperty.PropertyName)
            {
                NLabel.Overlapping = XLabel.Overlapping.ToNative();
            }

            DataLabelBasePropertyChanged(NLabel, XLabel, null);
        }

        /// <summary>
        /// Handles the properties common to chart and pie labels. Style and BorderStyle become new
        /// native styles through XChartStyle.
        /// </summary>
        public static void DataLabelBasePropertyChanged(this C1.Android.Chart.DataLabelBase NLabel, DataLabelBase XLabel, string propertyName)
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
                NLabel.Style = XLabel.Style.ToNative();
            }
            if (propertyName == null || propertyName == DataLabelBase.BorderStyleProperty.PropertyName)
            {
                NLabel.BorderStyle = XLabel.BorderStyle.ToNative();
            }
        }
    }

    /// <summary>
    /// Maps native hit-test results back into the Forms model.
    /// </summary>
    internal static class XHitTestInfo
    {
        /// <summary>
        /// Returns null for a null result. Otherwise it fills in the element type and, unless that
        /// type is None, the series, point and position details.
        /// </summary>
        public static ChartHitTestInfo FromNative(this C1.Android.Chart.ChartHitTestInfo NInfo, ChartBase XBase)
        {
            if (NInfo == null)
            {
                return null;
            }

            ChartHitTestInfo XInfo = new ChartHitTestInfo(XBase);
            XInfo.ChartElement = NInfo.ChartElement.FromNative();
            // For ChartElementType.None only the element is set, and every other field keeps its
            // default.
            if (XInfo.ChartElement != ChartElementType.None)
            {
                C1.Android.Chart.ChartSeries NChartSeries = (C1.Android.Chart.ChartSeries)NInfo.Series;
                if (NChartSeries != null)
                {
                    // The cast requires XBase to be a FlexChart whenever a series was hit. The
                    // series returned is a new lightweight copy, not the original Forms series.
                    XInfo.Series = NChartSeries.FromNative((FlexChart)XBase);
                    if (XInfo.Series != null)
                    {
                        // The name is copied separately because FromNative only carries
                        // SeriesName.
                        XInfo.Series.Name = NInfo.Series.Name;
                    }
                }
                XInfo.PointIndex = NInfo.PointIndex;
                XInfo.Distance = NInfo.Distance;
                XInfo.Item = NInfo.Item;

                // A point index of -1 means no data point was hit, so X and Y keep their defaults.
                if (NInfo.PointIndex != -1)
                {
                    XInfo.X = NInfo.X;
                    XInfo.Y = NInfo.Y;
                }
            }
            return XInfo;
        }
    }
}
