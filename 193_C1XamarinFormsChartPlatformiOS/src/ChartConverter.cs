/*
 * Converts the Xamarin.Forms chart model (series, styles, axes, options and data labels) into
 * native iOS chart objects, keeps them in step, and turns native hit-test results back into Forms
 * objects. Each ToNative creates the native object, or reuses the chart's own data label, and then
 * calls the matching PropertyChanged method with a null name to copy every property. Later callers
 * pass one property name so that only that member is copied again. Enum and color mappings are
 * delegated to XFlexChart and XColor. Style conversion also sets up two-way bindings and redraws
 * whichever chart is stored in the shared NChartBase field.
 */
using System;
using CoreText;
using UIKit;
using C1.iOS.Chart;
using C1.iOS.Core;
using XColor = C1.Xamarin.Forms.Core.Platform.iOS.XColor;

namespace C1.Xamarin.Forms.Chart.Platform.iOS
{
    internal static class XSeries
    {
        /// <summary>
        /// Builds a native series already attached to NChart, so that axis conversion can reach the
        /// native chart, then runs a full property sync. A null Forms series maps to null rather
        /// than throwing.
        /// </summary>
        public static C1.iOS.Chart.ChartSeries ToNative(this ChartSeries XSeries, C1.iOS.Chart.FlexChart NChart)
        {
            if (XSeries == null)
            {
                return null;
            }

            var series = new C1.iOS.Chart.ChartSeries() { Chart = NChart };
            SeriesPropertyChanged(series, XSeries, null, NChart);
            return series;
        }

        /// <summary>
        /// Creates a new Forms series rather than finding an existing one, and copies only
        /// bindings, chart type, visibility and name. Styles, axes and items source are not carried
        /// back.
        /// </summary>
        public static ChartSeries FromNative(this C1.iOS.Chart.ChartSeries NSeries, FlexChart XChart)
        {
            if (NSeries == null)
            {
                return null;
            }
            return new ChartSeries
            {
                Chart = XChart,
                Binding = NSeries.Binding,
                BindingX = NSeries.BindingX,
                ChartType = XFlexChart.FromNative(NSeries.ChartType),
                Visibility = XFlexChart.FromNative(NSeries.Visibility),
                SeriesName = NSeries.SeriesName,
            };
        }

        /// <summary>
        /// A null propertyName copies every property, while a non-null name copies only the block
        /// whose string matches exactly; an unknown name copies nothing. SymbolMarker is copied
        /// only for the name "ChartMarkerType" or for null. AxisX and AxisY are only read here, so
        /// XSeries must not be null.
        /// </summary>
        public static void SeriesPropertyChanged(this C1.iOS.Chart.ChartSeries NSeries, ChartSeries XSeries, string propertyName, C1.iOS.Chart.FlexChart NChart)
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
                // Each call builds a fresh native axis bound to NChart, so a series whose AxisX
                // object is also used by another series still gets its own native axis here.
                NSeries.AxisX = XSeries.AxisX.ToNative(NChart);
            }
            if (propertyName == null || propertyName == "AxisY")
            {
                ConvertAxisYToNative(NSeries, XSeries, NChart);
            }
        }

        /// <summary>
        /// Shares one native Y axis among series that use the same Forms axis object, comparing by
        /// reference. When AxisY is null the native series keeps whatever axis it already had.
        /// </summary>
        private static void ConvertAxisYToNative(C1.iOS.Chart.ChartSeries NSeries, ChartSeries XSeries, C1.iOS.Chart.FlexChart NChart)
        {
            if (XSeries.AxisY != null)
            {
                var duplicatedAxis = -1;
                // Only earlier series are searched, so the first series using an axis creates the
                // native axis and later ones reuse it. An index of 0 or -1, meaning the series is
                // first or not in the list, skips the search.
                var index = XSeries.Chart.Series.IndexOf(XSeries);
                if (index > 0)
                {
                    for (int i = 0; i < index; i++)
                    {
                        var series = (ChartSeries)XSeries.Chart.Series[i];
                        if (XSeries.AxisY == series.AxisY)
                        {
                            duplicatedAxis = i;
                            break;
                        }
                    }
                }

                // Example: series 0 and 2 both use axis A. For series 2 the loop stops at i = 0,
                // so it takes NChart.Series[0].AxisY instead of building a second native axis.
                if (duplicatedAxis == -1)
                {
                    NSeries.AxisY = XSeries.AxisY.ToNative(NChart);
                }
                else
                {
                    // Assumes the native series list has the same order as the Forms series list,
                    // so that the matching index names the native series that owns the shared
                    // axis.
                    var NSeriesWithSameAxis = NChart.Series[duplicatedAxis];
                    NSeries.AxisY = NSeriesWithSameAxis.AxisY;
                }
            }
        }
    }


    internal static class XChartStyle
    {
        /// <summary>
        /// Shared by every style this class creates; each RefreshStyleProperty handler redraws only
        /// the chart stored here when the event fires, not the chart the style belongs to.
        /// </summary>
        internal static C1.iOS.Chart.ChartBase NChartBase;

        public static C1.iOS.Chart.ChartStyle ToNative(this ChartStyle XChartStyle)
        {
            if (XChartStyle == null)
            {
                return null;
            }

            var style = new C1.iOS.Chart.ChartStyle();
            // Copies all values once before binding, so the native style is already filled in
            // before any change notification arrives.
            XChartStyle.ChartStylePropertyChanged(style, null);

            // Color and font properties need converters to UIKit types, while FontSize,
            // StrokeDashArray and StrokeThickness bind straight through with a null converter.
            style.SetBinding<ChartStyle>(C1.iOS.Chart.ChartStyle.FillProperty, XChartStyle, x => x.Fill, new DelegateConverter(value => XColor.ToNative((global::Xamarin.Forms.Color)value, null)), true, BindingMode.TwoWay);
            style.SetBinding<ChartStyle>(C1.iOS.Chart.ChartStyle.StrokeProperty, XChartStyle, x => x.Stroke, new DelegateConverter(value => XColor.ToNative((global::Xamarin.Forms.Color)value, null)), true, BindingMode.TwoWay);
            // The converter ignores the value it is passed and reads FontAttributes from the
            // captured Forms style.
            style.SetBinding<ChartStyle>(C1.iOS.Chart.ChartStyle.FontAttributesProperty, XChartStyle, x => x.FontAttributes, new DelegateConverter(value => GetIOSFontAttr(XChartStyle.FontAttributes)), true, BindingMode.TwoWay);
            style.SetBinding<ChartStyle>(C1.iOS.Chart.ChartStyle.FontFamilyProperty, XChartStyle, x => x.FontFamily, new DelegateConverter(value => ((string)value).GetIOSFont(XChartStyle)), true, BindingMode.TwoWay);
            style.SetBinding<ChartStyle>(C1.iOS.Chart.ChartStyle.FontSizeProperty, XChartStyle, x => x.FontSize, null, true, BindingMode.TwoWay);
            style.SetBinding<ChartStyle>(C1.iOS.Chart.ChartStyle.StrokeDashArrayProperty, XChartStyle, x => x.StrokeDashArray, null, true, BindingMode.TwoWay);
            style.SetBinding<ChartStyle>(C1.iOS.Chart.ChartStyle.StrokeThicknessProperty, XChartStyle, x => x.StrokeThickness, null, true, BindingMode.TwoWay);
            // The handler captures only the static field, so it finds the chart stored there at
            // the time the event fires.
            style.RefreshStyleProperty += (sender, e) => {
                if (NChartBase != null)
                {
                    NChartBase.Invalidate();
                }
            };
            return style;
        }

        /// <summary>
        /// Without a family the result is the system font, with a fallback size of 15 when FontSize
        /// is zero or negative: FontSize 0 gives a 15 pt system font. With a family the descriptor
        /// is built from that name and the raw FontSize is passed with no fallback.
        /// </summary>
        internal static UIFont GetIOSFont(this string fontFamily, ChartStyle xChartStyle)
        {
            var descriptor = new UIFontDescriptor();
            var nFont = UIFont.SystemFontOfSize(xChartStyle.FontSize > 0 ? (nfloat)xChartStyle.FontSize : 15);
            if (!string.IsNullOrWhiteSpace(fontFamily))
            {
                descriptor = descriptor.CreateWithFamily(fontFamily);
                nFont = UIFont.FromDescriptor(descriptor, (nfloat)xChartStyle.FontSize);
            }
            return nFont;
        }
        /// <summary>
        /// Matches whole values only. None, Italic, Bold and Bold|Italic map to the matching
        /// traits, and any other combination falls through to no traits.
        /// </summary>
        internal static CTFontSymbolicTraits GetIOSFontAttr(global::Xamarin.Forms.FontAttributes fontAttributes)
        {
            if (fontAttributes == global::Xamarin.Forms.FontAttributes.None)
            {
                return (CTFontSymbolicTraits)0;
            }
            else if (fontAttributes == global::Xamarin.Forms.FontAttributes.Italic)
            {
                return CTFontSymbolicTraits.Italic;
            }
            else if (fontAttributes == global::Xamarin.Forms.FontAttributes.Bold)
            {
                return CTFontSymbolicTraits.Bold;
            }
            else if (fontAttributes == (global::Xamarin.Forms.FontAttributes.Italic | global::Xamarin.Forms.FontAttributes.Bold))
            {
                return CTFontSymbolicTraits.Italic | CTFontSymbolicTraits.Bold;
            }
            return (CTFontSymbolicTraits)0;
        }
        
        /// <summary>
        /// A null propertyName copies everything, and each named property copies only its own
        /// value. A font-related name enters the shared font block, whose inner checks choose what
        /// is copied again.
        /// </summary>
        public static void ChartStylePropertyChanged(this ChartStyle XStyle, C1.iOS.Chart.ChartStyle NStyle, string propertyName)
        {
            if (propertyName == null || propertyName == "StrokeDashArray")
            {
                NStyle.StrokeDashArray = XStyle.StrokeDashArray;
            }
            if (propertyName == null || propertyName == "Stroke")
            {
                NStyle.Stroke = XColor.ToNative(XStyle.Stroke, null);
            }
            if (propertyName == null || propertyName == "Fill")
            {
                NStyle.Fill = XColor.ToNative(XStyle.Fill, null);
            }
            if (propertyName == null || propertyName == "StrokeThickness")
            {
                NStyle.StrokeThickness = XStyle.StrokeThickness;
            }
            if (propertyName == null || propertyName == "FontFamily" || propertyName == "FontSize" || propertyName == "FontAttributes")
            {
                // FontSize is copied for any of the three font names, so a FontAttributes change
                // only refreshes the size here. The attributes themselves reach the native style
                // through the binding set up in ToNative.
                NStyle.FontSize = XStyle.FontSize;

                var xFont = new C1.Xamarin.Forms.Core.C1Font(() => XStyle.FontSize, () => XStyle.FontFamily, () => XStyle.FontAttributes);
                if (propertyName == null || propertyName == "FontSize")
                {
                    NStyle.FontSize = XStyle.FontSize;
                }
                if (propertyName == null || propertyName == "FontFamily")
                {
                    // The font is rebuilt from the family together with the current FontSize, so
                    // the size given to the native font follows the Forms style at the time of
                    // this call.
                    NStyle.FontFamily = XStyle.FontFamily.GetIOSFont(XStyle);
                }
                if (propertyName == null || propertyName == "Stroke")
                {
                    NStyle.Stroke = XColor.ToNative(XStyle.Stroke, null);
                }
            }
        }
    }

    internal static class XAxis
    {
        /// <summary>
        /// Like the series conversion, a null Forms axis maps to null, and the new native axis is
        /// attached to NChart before the full copy.
        /// </summary>
        public static C1.iOS.Chart.ChartAxis ToNative(this ChartAxis XAxis, C1.iOS.Chart.FlexChart NChart)
        {
            if (XAxis == null)
            {
                return null;
            }
            var axis = new C1.iOS.Chart.ChartAxis() { Chart = NChart };
            axis.AxisPropertyChanged(XAxis, null);
            return axis;
        }

        public static void AxisPropertyChanged(this C1.iOS.Chart.ChartAxis NAxis, ChartAxis XAxis, string propertyName)
        {
            // Property names come from each BindableProperty's PropertyName rather than string
            // literals, so they follow the Forms property definitions.
            if (propertyName == null || propertyName == ChartAxis.AxisTypeProperty.PropertyName)
            {
                NAxis.AxisType = XFlexChart.ToNative(XAxis.AxisType);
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
                NAxis.Position = XFlexChart.ToNative(XAxis.Position);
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
                NAxis.MajorTickMarks = XFlexChart.ToNative(XAxis.MajorTickMarks);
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
                NAxis.MinorTickMarks = XFlexChart.ToNative(XAxis.MinorTickMarks);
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
                NAxis.LabelAlignment = XFlexChart.ToNative(XAxis.LabelAlignment);
            }
            if (propertyName == null || propertyName == ChartAxis.StyleProperty.PropertyName)
            {
                // Each style change builds a new native ChartStyle with its own bindings rather
                // than updating the old one.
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
                NAxis.OverlappingLabels = XFlexChart.ToNative(XAxis.OverlappingLabels);
            }
        }
    }

    internal static class XChartOptions
    {
        /// <summary>
        /// Creates native options attached to NChart and copies all four values. ClusterSize needs
        /// an enum mapping, while the other values are copied as they are.
        /// </summary>
        public static C1.iOS.Chart.ChartOptions ToNative(this ChartOptions XOptions, C1.iOS.Chart.FlexChart NChart)
        {
            if (XOptions == null)
            {
                return null;
            }
            var options = new C1.iOS.Chart.ChartOptions() { Chart = NChart };
            options.ChartOptionsPropertyChanged(XOptions, null);
            return options;
        }

        public static void ChartOptionsPropertyChanged(this C1.iOS.Chart.ChartOptions NOptions, ChartOptions XOptions, string propertyName)
        {
            if (propertyName == null || propertyName == "InterpolateNulls")
            {
                NOptions.InterpolateNulls = XOptions.InterpolateNulls;
            }
            if (propertyName == null || propertyName == "ClusterSize")
            {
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

    internal static class XDataLabel
    {
        /// <summary>
        /// Does not create a label. It updates the data label the native chart already owns and
        /// returns it, so NChart and its DataLabel must already exist.
        /// </summary>
        public static C1.iOS.Chart.ChartDataLabel ToNative(this ChartDataLabel XLabel, C1.iOS.Chart.FlexChart NChart)
        {
            if (XLabel == null)
            {
                return null;
            }
            NChart.DataLabel.DataLabelPropertyChanged(XLabel, null);

            return NChart.DataLabel;
        }
        /// <summary>
        /// Only Position depends on propertyName. Content is copied on every call, and the base
        /// sync always runs with a null name, so any change copies all base properties again and
        /// builds new native styles.
        /// </summary>
        public static void DataLabelPropertyChanged(this C1.iOS.Chart.ChartDataLabel NLabel, ChartDataLabel XLabel, string propertyName)
        {
            if (propertyName == null || propertyName == ChartDataLabel.PositionProperty.PropertyName)
            {
                NLabel.Position = XFlexChart.ToNative(XLabel.Position);
            }
            NLabel.Content = XLabel.Content;
            NLabel.DataLabelBasePropertyChanged(XLabel, null);
        }

        /// <summary>
        /// Pie counterpart of the chart data label conversion: it updates and returns the FlexPie's
        /// existing DataLabel instead of building a new one.
        /// </summary>
        public static C1.iOS.Chart.PieDataLabel ToNative(this PieDataLabel XLabel, C1.iOS.Chart.FlexPie NPie)
        {
            if (XLabel == null)
            {
                return null;
            }
            NPie.DataLabel.PieDataLabelPropertyChanged(XLabel, null);

            return NPie.DataLabel;
        }
        /// <summary>
        /// Position is the only pie-specific property. The base sync then runs with a null name, so
        /// every call also copies content, border, connecting line, offset and both styles.
        /// </summary>
        public static void PieDataLabelPropertyChanged(this C1.iOS.Chart.PieDataLabel NLabel, PieDataLabel XLabel, string propertyName)
        {
            if (propertyName == null || propertyName == PieDataLabel.PositionProperty.PropertyName)
            {
                NLabel.Position = XFlexChart.ToNative(XLabel.Position);
            }
            NLabel.DataLabelBasePropertyChanged(XLabel, null);
        }

        /// <summary>
        /// Shared by chart and pie labels. Style and BorderStyle each go through ChartStyle
        /// conversion, producing new bound native styles every time they are copied.
        /// </summary>
        public static void DataLabelBasePropertyChanged(this C1.iOS.Chart.DataLabelBase NLabel, DataLabelBase XLabel, string propertyName)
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
    internal static class XHitTestInfo
    {
        /// <summary>
        /// Produces a Forms hit-test result tied to XBase. When the hit element is None, the result
        /// carries only that element type and the other fields are left unset.
        /// </summary>
        public static ChartHitTestInfo FromNative(this C1.Android.Chart.ChartHitTestInfo NInfo, ChartBase XBase)
        {
            if (NInfo == null)
            {
                return null;
            }
            ChartHitTestInfo XInfo = new ChartHitTestInfo(XBase);
            XInfo.ChartElement = XFlexChart.FromNative(NInfo.ChartElement);
            if (XInfo.ChartElement != ChartElementType.None)
            {
                // A native series converts into a new Forms series, and that requires XBase to be
                // a FlexChart. The name is copied separately because FromNative does not set Name.
                var series = (C1.iOS.Chart.ChartSeries)NInfo.Series;
                if (series != null)
                {
                    XInfo.Series = series.FromNative((FlexChart)XBase);
                    if (XInfo.Series != null)
                    {
                        XInfo.Series.Name = NInfo.Series.Name;
                    }
                }
                XInfo.PointIndex = NInfo.PointIndex;
                XInfo.Distance = NInfo.Distance;
                XInfo.Item = NInfo.Item;

                // A point index of -1 means no data point was hit, so X and Y keep their defaults
                // and only the index, distance and item are copied.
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
