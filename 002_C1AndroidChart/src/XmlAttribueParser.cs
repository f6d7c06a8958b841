/*
 * Reads XML layout attributes into chart views: FlexChart, FlexPie and C1Sunburst. Each public
 * parse method obtains a TypedArray for its styleable group from the context's theme, copies each
 * attribute onto the view's properties and style objects, and recycles the array in a finally
 * block. parseFlexChart hands the same array to the data-label and axis helpers. parseFlexPie
 * first runs parseFlexChartBase over the shared base group and then reads its own group, so
 * wherever the second pass assigns a property it replaces what the first stored. Absent attributes
 * are detected by comparing against sentinel defaults, and numeric typeface-style codes are mapped
 * by createTypefaceStyle.
 */
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Util;
using Android.Views;
using System;
using Java.Lang;

namespace C1.Android.Chart
{

    // parse xml attributes for the pie and chart
    internal class XmlAttribueParser
    {
        /// <summary>
        /// Sentinel passed as the default to every GetColor call in this class. When the returned
        /// color equals it, the attribute counts as absent and the property keeps its current
        /// value. A layout that sets exactly this color value is therefore read as unset.
        /// </summary>
        static Color UndefinedColor = new Color(-1234567890);
        /// <summary>
        /// Family name used for the legend and legend-title styles when their typeface attribute is
        /// missing. The other styles receive whatever GetString returns, which is null for a
        /// missing attribute.
        /// </summary>
        static string DefaultFontFamily = "sans-serif";

        /// <summary>
        /// Applies the FlexChart attribute group to a chart in a fixed order. It handles selection
        /// settings, binding and background, then header and footer, legend title and legend, and
        /// plot style. It then sets chart type, stacking and bubble options. Last come the data
        /// label and both axes, through helpers that read from the same TypedArray before it is
        /// recycled.
        /// </summary>
        public static void parseFlexChart(FlexChart chart, Context context, IAttributeSet attrs)
        {
            // Passing 0 for both the default style attribute and the default style resource means
            // values come only from the attribute set and the current theme. The array holds
            // pooled framework resources, so every path out of this method has to reach the
            // Recycle call in finally.
            TypedArray arr = context.Theme.ObtainStyledAttributes(attrs, Resource.Styleable.FlexChart, 0, 0);
            // Only Java.Lang.Exception is caught, and it is swallowed. A Java exception thrown
            // partway leaves every property set before it in place and skips the rest. Managed
            // exceptions such as NullReferenceException propagate to the caller after finally
            // runs.
            try
            {
                int pval;
                // An absent palette attribute yields 0, which is cast to Palette without a check,
                // so the chart's palette is overwritten even when the layout omits it. C# enum
                // casts do not check range, so an out-of-range integer is stored as is.
                pval = arr.GetInt(Resource.Styleable.FlexChart_FlexChart_palette, 0);
                chart.Palette = (Palette)pval;

                pval = arr.GetInt(Resource.Styleable.FlexChart_FlexChart_selectionMode, 0);
                chart.SelectionMode = (ChartSelectionModeType)pval;

                // -1 doubles as the not-set marker, so only a value other than -1 is applied. An
                // explicit -1 in XML leaves SelectedIndex unchanged, while 0 is applied like any
                // other index.
                pval = arr.GetInt(Resource.Styleable.FlexChart_FlexChart_selectedIndex, -1);
                if (pval != -1)
                {
                    chart.SelectedIndex = pval;
                }

                // The header, footer, legend and plot styles are replaced with fresh ChartStyle
                // objects below. The selection style is different: an existing one is kept, and
                // only the attributes present in XML overwrite its members.
                if (chart.SelectionStyle == null)
                {
                    chart.SelectionStyle = new ChartStyle();
                }

                // The color read is compared with the sentinel. A color set in the layout returns
                // a different value and is stored in Fill, while a missing attribute returns the
                // sentinel itself and Fill is left alone.
                Color cval = arr.GetColor(Resource.Styleable.FlexChart_FlexChart_selectionStyleFill, (int)UndefinedColor);
                if (cval != UndefinedColor)
                {
                    chart.SelectionStyle.Fill = cval;
                }

                cval = arr.GetColor(Resource.Styleable.FlexChart_FlexChart_selectionStyleStroke, (int)UndefinedColor);
                if (cval != UndefinedColor)
                {
                    chart.SelectionStyle.Stroke = cval;
                }

                // GetDimension converts the XML dimension to pixels using the display metrics; at
                // a scaled density of 2, 12sp becomes 24 pixels. The -1 default with a >= 0 test
                // means a missing size is skipped while an explicit 0 is applied.
                float fval = arr.GetDimension(Resource.Styleable.FlexChart_FlexChart_selectionStyleFontSize, -1);
                if (fval >= 0)
                {
                    chart.SelectionStyle.FontSize = fval;
                }

                // Typeface name and style code are read together. FontFamily is assigned even when
                // the name is missing, so it becomes null rather than keeping a previous value. A
                // missing style code falls back to 0, which createTypefaceStyle maps to Normal.
                string sval = arr.GetString(Resource.Styleable.FlexChart_FlexChart_selectionStyleTypeface);
                int ival = arr.GetInteger(Resource.Styleable.FlexChart_FlexChart_selectionStyleTypefaceStyle, 0);
                chart.SelectionStyle.FontFamily = sval;
                chart.SelectionStyle.FontAttributes = createTypefaceStyle(ival);

                // Stroke thickness is read as a plain float with no unit conversion, unlike the
                // font size above. Negative values, including the -1 default, are ignored.
                fval = arr.GetFloat(Resource.Styleable.FlexChart_FlexChart_selectionStyleStrokeThickness, -1);
                if (fval >= 0)
                {
                    chart.SelectionStyle.StrokeThickness = fval;
                }

                // Binding is assigned directly from GetString, so a layout without the attribute
                // sets it to null. LegendToggle is likewise reset to false when missing.
                chart.Binding = arr.GetString(Resource.Styleable.FlexChart_FlexChart_binding);
                chart.LegendToggle = arr.GetBoolean(Resource.Styleable.FlexChart_FlexChart_legendToggle, false);

                // The background color goes through SetBackgroundColor on the view rather than
                // into a style property, and only when the attribute is present.
                cval = arr.GetColor(Resource.Styleable.FlexChart_FlexChart_backgroundColor, (int)UndefinedColor);
                if (cval != UndefinedColor)
                {
                    chart.SetBackgroundColor(cval);
                }

                chart.Header = arr.GetString(Resource.Styleable.FlexChart_FlexChart_header);
                // The gravity integer is cast straight to GravityFlags, defaulting to Center when
                // absent. Combined flag values pass through unchanged.
                chart.HeaderAlignment = (GravityFlags)arr.GetInt(Resource.Styleable.FlexChart_FlexChart_headerFontGravity, (int)GravityFlags.Center);

                // A new ChartStyle replaces any header style the chart already had. Header style
                // values set before this call are discarded even when the layout defines none.
                chart.HeaderStyle = new ChartStyle();

                cval = arr.GetColor(Resource.Styleable.FlexChart_FlexChart_headerStyleStroke, (int)UndefinedColor);
                if (cval != UndefinedColor)
                {
                    chart.HeaderStyle.Stroke = cval;
                }

                fval = arr.GetDimension(Resource.Styleable.FlexChart_FlexChart_headerStyleFontSize, -1);
                if (fval >= 0)
                {
                    // The pixel size is truncated toward zero by the int cast before being stored,
                    // so 31.5 becomes 31. The selection style above keeps the fractional value.
                    chart.HeaderStyle.FontSize = (int)fval;
                }

                sval = arr.GetString(Resource.Styleable.FlexChart_FlexChart_headerStyleTypeface);
                ival = arr.GetInteger(Resource.Styleable.FlexChart_FlexChart_headerStyleTypefaceStyle, 0);
                chart.HeaderStyle.FontFamily = sval;
                chart.HeaderStyle.FontAttributes = createTypefaceStyle(ival);

                chart.Footer = arr.GetString(Resource.Styleable.FlexChart_FlexChart_footer);
                chart.FooterAlignment = (GravityFlags)arr.GetInt(Resource.Styleable.FlexChart_FlexChart_footerFontGravity, (int)GravityFlags.Center);

                chart.FooterStyle = new ChartStyle();

                cval = arr.GetColor(Resource.Styleable.FlexChart_FlexChart_footerStyleStroke, (int)UndefinedColor);
                if (cval != UndefinedColor)
                {
                    chart.FooterStyle.Stroke = cval;
                }

                fval = arr.GetDimension(Resource.Styleable.FlexChart_FlexChart_footerStyleFontSize, -1);
                if (fval >= 0)
                {
                    chart.FooterStyle.FontSize = (int)fval;
                }

                sval = arr.GetString(Resource.Styleable.FlexChart_FlexChart_footerStyleTypeface);
                ival = arr.GetInteger(Resource.Styleable.FlexChart_FlexChart_footerStyleTypefaceStyle, 0);
                chart.FooterStyle.FontFamily = sval;
                chart.FooterStyle.FontAttributes = createTypefaceStyle(ival);

                // LegendTitle is overwritten with null when absent. Its style object is recreated
                // and filled like the header style, with a Fill color and a stroke thickness
                // added.
                chart.LegendTitle = arr.GetString(Resource.Styleable.FlexChart_FlexChart_legendTitle);
                chart.LegendTitleStyle = new ChartStyle();

                cval = arr.GetColor(Resource.Styleable.FlexChart_FlexChart_legendTitleStyleFill, (int)UndefinedColor);
                if (cval != UndefinedColor)
                {
                    chart.LegendTitleStyle.Fill = cval;
                }

                cval = arr.GetColor(Resource.Styleable.FlexChart_FlexChart_legendTitleStyleStroke, (int)UndefinedColor);
                if (cval != UndefinedColor)
                {
                    chart.LegendTitleStyle.Stroke = cval;
                }

                fval = arr.GetDimension(Resource.Styleable.FlexChart_FlexChart_legendTitleStyleFontSize, -1);
                if (fval >= 0)
                {
                    chart.LegendTitleStyle.FontSize = (int)fval;
                }

                // Unlike the other styles, the legend title and legend styles never receive a null
                // family: a missing typeface name is replaced by DefaultFontFamily.
                sval = arr.GetString(Resource.Styleable.FlexChart_FlexChart_legendTitleStyleTypeface);
                if (sval == null)
                {
                    sval = DefaultFontFamily;
                }
                ival = arr.GetInteger(Resource.Styleable.FlexChart_FlexChart_legendTitleStyleTypefaceStyle, 0);
                chart.LegendTitleStyle.FontFamily = sval;
                chart.LegendTitleStyle.FontAttributes = createTypefaceStyle(ival);
                // This stroke thickness is always assigned, with 2 used when the attribute is
                // missing, as for the legend and plot styles below. The selection style instead
                // keeps its value when the attribute is absent.
                chart.LegendTitleStyle.StrokeThickness = arr.GetFloat(Resource.Styleable.FlexChart_FlexChart_legendTitleStyleStrokeThickness, 2);

                chart.LegendStyle = new ChartStyle();

                cval = arr.GetColor(Resource.Styleable.FlexChart_FlexChart_legendStyleFill, (int)UndefinedColor);
                if (cval != UndefinedColor)
                {
                    chart.LegendStyle.Fill = cval;
                }

                cval = arr.GetColor(Resource.Styleable.FlexChart_FlexChart_legendStyleStroke, (int)UndefinedColor);
                if (cval != UndefinedColor)
                {
                    chart.LegendStyle.Stroke = cval;
                }

                fval = arr.GetDimension(Resource.Styleable.FlexChart_FlexChart_legendStyleFontSize, -1);
                if (fval >= 0)
                {
                    chart.LegendStyle.FontSize = (int)fval;
                }

                sval = arr.GetString(Resource.Styleable.FlexChart_FlexChart_legendStyleTypeface);
                if (sval == null)
                {
                    sval = DefaultFontFamily;
                }
                ival = arr.GetInteger(Resource.Styleable.FlexChart_FlexChart_legendStyleTypefaceStyle, 0);
                chart.LegendStyle.FontFamily = sval;
                chart.LegendStyle.FontAttributes = createTypefaceStyle(ival);
                chart.LegendStyle.StrokeThickness = arr.GetFloat(Resource.Styleable.FlexChart_FlexChart_legendStyleStrokeThickness, 2);

                // Position defaults to ChartPositionType.Right and orientation to 0 cast to
                // Orientation. Both are assigned even when the layout leaves them out.
                chart.LegendPosition = (ChartPositionType)arr.GetInteger(Resource.Styleable.FlexChart_FlexChart_legendPosition, (int)ChartPositionType.Right);
                chart.LegendOrientation = (Orientation)arr.GetInteger(Resource.Styleable.FlexChart_FlexChart_legendOrientation, 0);

                chart.PlotStyle = new ChartStyle();

                cval = arr.GetColor(Resource.Styleable.FlexChart_FlexChart_plotStyleFill, (int)UndefinedColor);
                if (cval != UndefinedColor)
                {
                    chart.PlotStyle.Fill = cval;
                }

                cval = arr.GetColor(Resource.Styleable.FlexChart_FlexChart_plotStyleStroke, (int)UndefinedColor);
                if (cval != UndefinedColor)
                {
                    chart.PlotStyle.Stroke = cval;
                }

                // The dimension is truncated to int and then stored back into the float variable,
                // so a fractional pixel size loses its fraction: 15.75 becomes 15. The -1 default
                // survives the cast and is still rejected by the >= 0 test.
                fval = (int)arr.GetDimension(Resource.Styleable.FlexChart_FlexChart_plotStyleFontSize, -1);
                if (fval >= 0)
                {
                    chart.PlotStyle.FontSize = fval;
                }

                sval = arr.GetString(Resource.Styleable.FlexChart_FlexChart_plotStyleTypeface);
                ival = arr.GetInteger(Resource.Styleable.FlexChart_FlexChart_plotStyleTypefaceStyle, 0);
                chart.PlotStyle.FontFamily = sval;
                chart.PlotStyle.FontAttributes = createTypefaceStyle(ival);
                chart.PlotStyle.StrokeThickness = arr.GetFloat(Resource.Styleable.FlexChart_FlexChart_plotStyleStrokeThickness, 2);

                // Chart type and stacking are read as raw integers and cast to their enums. Each
                // defaults to 0 and is always assigned.
                ival = arr.GetInt(Resource.Styleable.FlexChart_FlexChart_chartType, 0);
                chart.ChartType = (ChartType)ival;

                ival = arr.GetInt(Resource.Styleable.FlexChart_FlexChart_stackingType, 0);
                chart.Stacking = (ChartStackingType)ival;

                // Rotated defaults to false and BindingX to null, and both overwrite any existing
                // values.
                chart.Rotated = arr.GetBoolean(Resource.Styleable.FlexChart_FlexChart_rotated, false);

                chart.BindingX = arr.GetString(Resource.Styleable.FlexChart_FlexChart_bindingX);

                // Bubble sizes live on the chart's Options object, which is dereferenced without a
                // null check. -1 marks an absent attribute, so an explicit -1 is ignored while 0
                // or any other integer is applied.
                ival = arr.GetInt(Resource.Styleable.FlexChart_FlexChart_options_bubbleMinSize, -1);
                if (ival != -1)
                {
                    chart.Options.BubbleMinSize = ival;
                }
                ival = arr.GetInt(Resource.Styleable.FlexChart_FlexChart_options_bubbleMaxSize, -1);
                if (ival != -1)
                {
                    chart.Options.BubbleMaxSize = ival;
                }
                ival = arr.GetInt(Resource.Styleable.FlexChart_FlexChart_options_bubbleMaxSize, -1);
                if (ival != -1)
                {
                    chart.Options.ClusterSize.Value = ival;
                }

                // The data-label helper dereferences chart.DataLabel on nearly every line, so it
                // is called only when that object exists. No data label is created here.
                if (chart.DataLabel != null)
                {
                    parseFlexChartDatalabel(chart, arr);
                }

                // The axis helpers run last and share the same array. They write into AxisX and
                // AxisY and their grid styles, which have to be non-null already.
                parseFlexChartAxisX(chart, arr);
                parseFlexChartAxisY(chart, arr);

            }
            catch (Java.Lang.Exception)
            {
            }
            finally
            {
                // Recycling returns the array to the framework pool, and it must not be read
                // afterwards. That is why every helper reading it runs inside the try block.
                arr.Recycle();
            }
        }

        /// <summary>
        /// Copies data-label attributes onto chart.DataLabel: the border flag, a freshly created
        /// border style, the connecting line, offset and position, and a freshly created text
        /// style. Callers must ensure DataLabel is non-null.
        /// </summary>
        static void parseFlexChartDatalabel(FlexChart chart, TypedArray arr)
        {
            chart.DataLabel.Border = arr.GetBoolean(Resource.Styleable.FlexChart_FlexChart_datalabel_border, false);
            chart.DataLabel.BorderStyle = new ChartStyle();

            Color cval = arr.GetColor(Resource.Styleable.FlexChart_FlexChart_datalabel_borderColor, (int)UndefinedColor);
            if (cval != UndefinedColor)
            {
                chart.DataLabel.BorderStyle.Stroke = cval;
            }

            // Here only the exact value -1 counts as absent, so a negative thickness such as -2
            // written in XML is passed through. The font sizes use >= 0 checks instead.
            float fval = arr.GetFloat(Resource.Styleable.FlexChart_FlexChart_datalabel_borderThickness, -1);
            if (fval != -1)
            {
                chart.DataLabel.BorderStyle.StrokeThickness = fval;
            }

            chart.DataLabel.ConnectingLine = arr.GetBoolean(Resource.Styleable.FlexChart_FlexChart_datalabel_connectingLine, false);
            // Offset is read with GetInteger and applied even when missing, so it resets to 0.
            // Position likewise falls back to the enum value for 0.
            chart.DataLabel.Offset = arr.GetInteger(Resource.Styleable.FlexChart_FlexChart_datalabel_offset, 0);
            chart.DataLabel.Position = (ChartLabelPosition)arr.GetInt(Resource.Styleable.FlexChart_FlexChart_datalabel_position, 0);

            chart.DataLabel.Style = new ChartStyle();

            cval = arr.GetColor(Resource.Styleable.FlexChart_FlexChart_datalabel_styleFill, (int)UndefinedColor);
            if (cval != UndefinedColor)
            {
                chart.DataLabel.Style.Fill = cval;
            }

            cval = arr.GetColor(Resource.Styleable.FlexChart_FlexChart_datalabel_styleStroke, (int)UndefinedColor);
            if (cval != UndefinedColor)
            {
                chart.DataLabel.Style.Stroke = cval;
            }

            // The pixel size is truncated to int before the test. A missing attribute gives -1 and
            // is skipped, while a size under one pixel, such as 0.6, becomes 0 and is applied.
            int ival = (int)arr.GetDimension(Resource.Styleable.FlexChart_FlexChart_datalabel_styleFontSize, -1);
            if (ival >= 0)
            {
                chart.DataLabel.Style.FontSize = ival;
            }

            string sval = arr.GetString(Resource.Styleable.FlexChart_FlexChart_datalabel_styleTypeface);
            chart.DataLabel.Style.FontFamily = sval;

            // tfid is the raw style code from the layout, and a missing attribute gives 0.
            int tfid = arr.GetInteger(Resource.Styleable.FlexChart_FlexChart_datalabel_styleTypefaceStyle, 0);
            chart.DataLabel.Style.FontAttributes = createTypefaceStyle(tfid);

            fval = arr.GetFloat(Resource.Styleable.FlexChart_FlexChart_datalabel_styleStrokeThickness, -1);
            if (fval != -1)
            {
                chart.DataLabel.Style.StrokeThickness = fval;
            }
        }

        /// <summary>
        /// Callers pass the raw code returned by GetInteger with 0 as the default, so a missing
        /// attribute ends up as Normal. For example, a code of 3 yields BoldItalic. Unrecognised
        /// codes such as 5 or -1 fall to the default branch instead of throwing.
        /// </summary>
        static TypefaceStyle createTypefaceStyle(int id)
        {
            switch (id)
            {
                case 0: return TypefaceStyle.Normal;
                case 1: return TypefaceStyle.Bold;
                case 2: return TypefaceStyle.Italic;
                case 3: return TypefaceStyle.BoldItalic;
                default: return TypefaceStyle.Normal;
            }
        }

        /// <summary>
        /// Copies X-axis attributes from the FlexChart array onto chart.AxisX, and each value type
        /// has its own absence rule. Max and Min accept any number because NaN is their default.
        /// LogBase, MajorUnit, MinorUnit and Origin need a strictly positive value. Grid strokes
        /// are written into the existing grid style objects, while TitleStyle and Style are
        /// replaced by new ChartStyle instances.
        /// </summary>
        static void parseFlexChartAxisX(FlexChart chart, TypedArray arr)
        {
            // AxisLine defaults to true, so the line is shown unless the layout sets false. This
            // and the other unconditional assignments reset the axis on every call.
            chart.AxisX.AxisLine = arr.GetBoolean(Resource.Styleable.FlexChart_FlexChart_axisX_line, true);

            // -1 means absent, so only a supplied type replaces the axis's current AxisType.
            int ival = arr.GetInt(Resource.Styleable.FlexChart_FlexChart_axisX_type, -1);
            if (ival != -1)
            {
                chart.AxisX.AxisType = (AxisType)ival;
            }

            chart.AxisX.Format = arr.GetString(Resource.Styleable.FlexChart_FlexChart_axisX_format);

            ival = arr.GetInt(Resource.Styleable.FlexChart_FlexChart_axisX_labelAlignment, -1);
            if (ival != -1)
            {
                chart.AxisX.LabelAlignment = (AxisLabelAlignment)ival;
            }

            chart.AxisX.LabelAngle = arr.GetFloat(Resource.Styleable.FlexChart_FlexChart_axisX_labelAngle, 0);

            // NaN as the default makes a missing attribute fail the > 0 test, because every
            // comparison with NaN is false. Zero and negative bases are also skipped, so only a
            // positive base such as 10 or 2 is applied.
            float fval = arr.GetFloat(Resource.Styleable.FlexChart_FlexChart_axisX_logBase, float.NaN);
            if (fval > 0)
            {
                chart.AxisX.LogBase = fval;
            }

            // NaN is used here instead of -1 because a negative or zero bound is a valid value. A
            // max of -5 is applied, and only a missing attribute, which returns NaN, is skipped.
            fval = arr.GetFloat(Resource.Styleable.FlexChart_FlexChart_axisX_max, float.NaN);
            if (!float.IsNaN(fval))
            {
                chart.AxisX.Max = fval;
            }

            fval = arr.GetFloat(Resource.Styleable.FlexChart_FlexChart_axisX_min, float.NaN);
            if (!float.IsNaN(fval))
            {
                chart.AxisX.Min = fval;
            }

            // MajorGrid defaults to false on the X axis, while the Y axis defaults to true. The
            // tick-mark enum is read as 1 when absent here and as 0 on the Y axis.
            chart.AxisX.MajorGrid = arr.GetBoolean(Resource.Styleable.FlexChart_FlexChart_axisX_majorGridVisible, false);
            chart.AxisX.MajorTickMarks = (ChartTickMarkType)arr.GetInt(Resource.Styleable.FlexChart_FlexChart_axisX_majorTickMark, 1);

            // A unit must be strictly positive. Both the -1 default and an explicit 0 leave
            // MajorUnit unchanged.
            fval = arr.GetFloat(Resource.Styleable.FlexChart_FlexChart_axisX_majorUnit, -1);
            if (fval > 0)
            {
                chart.AxisX.MajorUnit = fval;
            }

            // Grid stroke values are written into the axis's existing MajorGridStyle, which is not
            // recreated here. Styles set elsewhere therefore survive, and the object must already
            // exist.
            Color cval = arr.GetColor(Resource.Styleable.FlexChart_FlexChart_axisX_majorGridStyleStroke, (int)UndefinedColor);
            if (cval != UndefinedColor)
            {
                chart.AxisX.MajorGridStyle.Stroke = cval;
            }

            // This float holds the grid thickness. Only exactly -1 counts as absent, so 0 and
            // other negatives are applied.
            float sval = arr.GetFloat(Resource.Styleable.FlexChart_FlexChart_axisX_majorGridStyleStrokeThickness, -1);
            if (sval != -1)
            {
                chart.AxisX.MajorGridStyle.StrokeThickness = sval;
            }

            chart.AxisX.MinorGrid = arr.GetBoolean(Resource.Styleable.FlexChart_FlexChart_axisX_minorGridVisible, false);
            chart.AxisX.MinorTickMarks = (ChartTickMarkType)arr.GetInt(Resource.Styleable.FlexChart_FlexChart_axisX_minorTickMark, 0);

            fval = arr.GetFloat(Resource.Styleable.FlexChart_FlexChart_axisX_minorUnit, -1);
            if (fval > 0)
            {
                chart.AxisX.MinorUnit = fval;
            }

            cval = arr.GetColor(Resource.Styleable.FlexChart_FlexChart_axisX_minorGridStyleStroke, (int)UndefinedColor);
            if (cval != UndefinedColor)
            {
                chart.AxisX.MinorGridStyle.Stroke = cval;
            }

            sval = arr.GetFloat(Resource.Styleable.FlexChart_FlexChart_axisX_minorGridStyleStrokeThickness, -1);
            if (sval != -1)
            {
                chart.AxisX.MinorGridStyle.StrokeThickness = sval;
            }

            // Origin is applied only when strictly positive. An origin of 0 or a negative origin
            // written in XML leaves the axis's current Origin in place.
            fval = arr.GetFloat(Resource.Styleable.FlexChart_FlexChart_axisX_origin, -1);
            if (fval > 0)
            {
                chart.AxisX.Origin = fval;
            }

            // The overlapping-label setting is always assigned and resets to the enum value for 0
            // when the attribute is missing.
            chart.AxisX.OverlappingLabels = (ChartOverlappingLabels)arr.GetInt(Resource.Styleable.FlexChart_FlexChart_axisX_overlappingLabels, 0);

            ival = arr.GetInt(Resource.Styleable.FlexChart_FlexChart_axisX_position, -1);
            if (ival != -1)
            {
                chart.AxisX.Position = (ChartPositionType)ival;
            }

            chart.AxisX.Reversed = arr.GetBoolean(Resource.Styleable.FlexChart_FlexChart_axisX_reversed, false);
            // Title is overwritten with null when absent, and TitleStyle is rebuilt from scratch
            // just below.
            chart.AxisX.Title = arr.GetString(Resource.Styleable.FlexChart_FlexChart_axisX_title);

            chart.AxisX.TitleStyle = new ChartStyle();

            cval = arr.GetColor(Resource.Styleable.FlexChart_FlexChart_axisX_titleStyleFill, (int)UndefinedColor);
            if (cval != UndefinedColor)
            {
                chart.AxisX.TitleStyle.Fill = cval;
            }

            cval = arr.GetColor(Resource.Styleable.FlexChart_FlexChart_axisX_titleStyleStroke, (int)UndefinedColor);
            if (cval != UndefinedColor)
            {
                chart.AxisX.TitleStyle.Stroke = cval;
            }

            // The title font size keeps its fractional pixel value, while the axis label style
            // size below is truncated to int first.
            float fontSize = arr.GetDimension(Resource.Styleable.FlexChart_FlexChart_axisX_titleStyleFontSize, -1);
            if (fontSize >= 0)
            {
                chart.AxisX.TitleStyle.FontSize = fontSize;
            }

            string typeface = arr.GetString(Resource.Styleable.FlexChart_FlexChart_axisX_titleStyleTypeface);
            int typefaceStyle = arr.GetInteger(Resource.Styleable.FlexChart_FlexChart_axisX_titleStyleTypefaceStyle, 0);
            chart.AxisX.TitleStyle.FontFamily = typeface;
            chart.AxisX.TitleStyle.FontAttributes = createTypefaceStyle(typefaceStyle);

            sval = arr.GetFloat(Resource.Styleable.FlexChart_FlexChart_axisX_titleStyleStrokeThickness, -1);
            if (sval != -1)
            {
                chart.AxisX.TitleStyle.StrokeThickness = sval;
            }

            chart.AxisX.Style = new ChartStyle();

            cval = arr.GetColor(Resource.Styleable.FlexChart_FlexChart_axisX_styleFill, (int)UndefinedColor);
            if (cval != UndefinedColor)
            {
                chart.AxisX.Style.Fill = cval;
            }

            cval = arr.GetColor(Resource.Styleable.FlexChart_FlexChart_axisX_styleStroke, (int)UndefinedColor);
            if (cval != UndefinedColor)
            {
                chart.AxisX.Style.Stroke = cval;
            }

            // Truncation happens before the >= 0 test, so 13.9 pixels becomes 13. The result is
            // stored back as a float.
            fontSize = (int)arr.GetDimension(Resource.Styleable.FlexChart_FlexChart_axisX_styleFontSize, -1);
            if (fontSize >= 0)
            {
                chart.AxisX.Style.FontSize = fontSize;
            }

            // The label typeface name is null when absent, and the style code goes through the
            // same mapping as every other style.
            typeface = arr.GetString(Resource.Styleable.FlexChart_FlexChart_axisX_styleTypeface);

            typefaceStyle = arr.GetInteger(Resource.Styleable.FlexChart_FlexChart_axisX_styleTypefaceStyle, 0);
            chart.AxisX.Style.FontFamily = typeface;
            chart.AxisX.Style.FontAttributes = createTypefaceStyle(typefaceStyle);

            sval = arr.GetFloat(Resource.Styleable.FlexChart_FlexChart_axisX_styleStrokeThickness, -1);
            if (sval != -1)
            {
                chart.AxisX.Style.StrokeThickness = sval;
            }
        }

        /// <summary>
        /// Mirrors parseFlexChartAxisX for chart.AxisY using the Y attribute indices. The
        /// differences are the defaults for MajorGrid, true here, and MajorTickMarks, 0 here. A
        /// change to one axis method usually needs the same change in the other.
        /// </summary>
        static void parseFlexChartAxisY(FlexChart chart, TypedArray arr)
        {
            chart.AxisY.AxisLine = arr.GetBoolean(Resource.Styleable.FlexChart_FlexChart_axisY_line, true);

            int ival = arr.GetInt(Resource.Styleable.FlexChart_FlexChart_axisY_type, -1);
            if (ival != -1)
            {
                chart.AxisY.AxisType = (AxisType)ival;
            }

            chart.AxisY.Format = arr.GetString(Resource.Styleable.FlexChart_FlexChart_axisY_format);

            ival = arr.GetInt(Resource.Styleable.FlexChart_FlexChart_axisY_labelAlignment, -1);
            if (ival != -1)
            {
                chart.AxisY.LabelAlignment = (AxisLabelAlignment)ival;
            }

            chart.AxisY.LabelAngle = arr.GetFloat(Resource.Styleable.FlexChart_FlexChart_axisY_labelAngle, 0);

            float fval = arr.GetFloat(Resource.Styleable.FlexChart_FlexChart_axisY_logBase, float.NaN);
            if (fval > 0)
            {
                chart.AxisY.LogBase = fval;
            }

            fval = arr.GetFloat(Resource.Styleable.FlexChart_FlexChart_axisY_max, float.NaN);
            if (!float.IsNaN(fval))
            {
                chart.AxisY.Max = fval;
            }

            fval = arr.GetFloat(Resource.Styleable.FlexChart_FlexChart_axisY_min, float.NaN);
            if (!float.IsNaN(fval))
            {
                chart.AxisY.Min = fval;
            }

            // The Y axis shows its major grid unless the layout sets false, the reverse of the
            // X-axis default.
            chart.AxisY.MajorGrid = arr.GetBoolean(Resource.Styleable.FlexChart_FlexChart_axisY_majorGridVisible, true);
            chart.AxisY.MajorTickMarks = (ChartTickMarkType)arr.GetInt(Resource.Styleable.FlexChart_FlexChart_axisY_majorTickMark, 0);
            fval = arr.GetFloat(Resource.Styleable.FlexChart_FlexChart_axisY_majorUnit, -1);
            if (fval > 0)
            {
                chart.AxisY.MajorUnit = fval;
            }

            // As on the X axis, grid colors and thicknesses go into the existing grid style
            // objects rather than new ones.
            Color cval = arr.GetColor(Resource.Styleable.FlexChart_FlexChart_axisY_majorGridStyleStroke, (int)UndefinedColor);
            if (cval != UndefinedColor)
            {
                chart.AxisY.MajorGridStyle.Stroke = cval;
            }

            float sval = arr.GetFloat(Resource.Styleable.FlexChart_FlexChart_axisY_majorGridStyleStrokeThickness, -1);
            if (sval != -1)
            {
                chart.AxisY.MajorGridStyle.StrokeThickness = sval;
            }

            chart.AxisY.MinorGrid = arr.GetBoolean(Resource.Styleable.FlexChart_FlexChart_axisY_minorGridVisible, false);

            chart.AxisY.MinorTickMarks = (ChartTickMarkType)arr.GetInt(Resource.Styleable.FlexChart_FlexChart_axisY_minorTickMark, 0);
            fval = arr.GetFloat(Resource.Styleable.FlexChart_FlexChart_axisY_minorUnit, -1);
            if (fval > 0)
            {
                chart.AxisY.MinorUnit = fval;
            }

            cval = arr.GetColor(Resource.Styleable.FlexChart_FlexChart_axisY_minorGridStyleStroke, (int)UndefinedColor);
            if (cval != UndefinedColor)
            {
                chart.AxisY.MinorGridStyle.Stroke = cval;
            }

            sval = arr.GetFloat(Resource.Styleable.FlexChart_FlexChart_axisY_minorGridStyleStrokeThickness, -1);
            if (sval != -1)
            {
                chart.AxisY.MinorGridStyle.StrokeThickness = sval;
            }

            // Only a strictly positive origin is applied, so 0 or a negative value leaves
            // AxisY.Origin as it was.
            fval = arr.GetFloat(Resource.Styleable.FlexChart_FlexChart_axisY_origin, -1);
            if (fval > 0)
            {
                chart.AxisY.Origin = fval;
            }

            chart.AxisY.OverlappingLabels = (ChartOverlappingLabels)arr.GetInt(Resource.Styleable.FlexChart_FlexChart_axisY_overlappingLabels, 0);

            ival = arr.GetInt(Resource.Styleable.FlexChart_FlexChart_axisY_position, -1);
            if (ival != -1)
            {
                chart.AxisY.Position = (ChartPositionType)ival;
            }

            chart.AxisY.Reversed = arr.GetBoolean(Resource.Styleable.FlexChart_FlexChart_axisY_reversed, false);
            chart.AxisY.Title = arr.GetString(Resource.Styleable.FlexChart_FlexChart_axisY_title);

            // TitleStyle and Style are replaced with fresh objects. Any Y-axis title or label
            // styling set before parsing is lost, whether or not the layout defines these
            // attributes.
            chart.AxisY.TitleStyle = new ChartStyle();

            cval = arr.GetColor(Resource.Styleable.FlexChart_FlexChart_axisY_titleStyleFill, (int)UndefinedColor);
            if (cval != UndefinedColor)
            {
                chart.AxisY.TitleStyle.Fill = cval;
            }

            cval = arr.GetColor(Resource.Styleable.FlexChart_FlexChart_axisY_titleStyleStroke, (int)UndefinedColor);
            if (cval != UndefinedColor)
            {
                chart.AxisY.TitleStyle.Stroke = cval;
            }

            float fontSize = arr.GetDimension(Resource.Styleable.FlexChart_FlexChart_axisY_titleStyleFontSize, -1);
            if (fontSize >= 0)
            {
                chart.AxisY.TitleStyle.FontSize = fontSize;
            }

            string typeface = arr.GetString(Resource.Styleable.FlexChart_FlexChart_axisY_titleStyleTypeface);
            int typefaceStyle = arr.GetInteger(Resource.Styleable.FlexChart_FlexChart_axisY_titleStyleTypefaceStyle, 0);
            chart.AxisY.TitleStyle.FontFamily = typeface;
            chart.AxisY.TitleStyle.FontAttributes = createTypefaceStyle(typefaceStyle);

            sval = arr.GetFloat(Resource.Styleable.FlexChart_FlexChart_axisY_titleStyleStrokeThickness, -1);
            if (sval != -1)
            {
                chart.AxisY.TitleStyle.StrokeThickness = sval;
            }

            chart.AxisY.Style = new ChartStyle();
            cval = arr.GetColor(Resource.Styleable.FlexChart_FlexChart_axisY_styleFill, (int)UndefinedColor);
            if (cval != UndefinedColor)
            {
                chart.AxisY.Style.Fill = cval;
            }

            cval = arr.GetColor(Resource.Styleable.FlexChart_FlexChart_axisY_styleStroke, (int)UndefinedColor);
            if (cval != UndefinedColor)
            {
                chart.AxisY.Style.Stroke = cval;
            }

            // Truncated to whole pixels before the check, like the X-axis label style.
            fontSize = (int)arr.GetDimension(Resource.Styleable.FlexChart_FlexChart_axisY_styleFontSize, -1);
            if (fontSize >= 0)
            {
                chart.AxisY.Style.FontSize = fontSize;
            }

            typeface = arr.GetString(Resource.Styleable.FlexChart_FlexChart_axisY_styleTypeface);
            typefaceStyle = arr.GetInteger(Resource.Styleable.FlexChart_FlexChart_axisY_styleTypefaceStyle, 0);
            chart.AxisY.Style.FontFamily = typeface;
            chart.AxisY.Style.FontAttributes = createTypefaceStyle(typefaceStyle);

            sval = arr.GetFloat(Resource.Styleable.FlexChart_FlexChart_axisY_styleStrokeThickness, -1);
            if (sval != -1)
            {
                chart.AxisY.Style.StrokeThickness = sval;
            }
        }

        /// <summary>
        /// Applies the shared FlexChartBase attribute group to any ChartBase, using the same rules
        /// as parseFlexChart. It covers palette, selection, binding, background, header, footer,
        /// legend and plot styles, but no chart type, axis or data-label settings. parseFlexPie
        /// calls it before reading its own group.
        /// </summary>
        static void parseFlexChartBase(ChartBase chart, Context context, IAttributeSet attrs)
        {
            // This array is obtained and recycled inside this method, separately from the one
            // parseFlexPie obtains afterwards.
            TypedArray arr = context.Theme.ObtainStyledAttributes(attrs, Resource.Styleable.FlexChartBase, 0, 0);
            try
            {
                // The palette is assigned even when absent, falling back to the enum value for 0.
                int pval = arr.GetInt(Resource.Styleable.FlexChartBase_c1_palette, 0);
                chart.Palette = (Palette)pval;

                pval = arr.GetInt(Resource.Styleable.FlexChartBase_c1_selectionMode, 0);
                chart.SelectionMode = (ChartSelectionModeType)pval;

                pval = arr.GetInt(Resource.Styleable.FlexChartBase_c1_selectedIndex, -1);
                if (pval != -1)
                {
                    chart.SelectedIndex = pval;
                }

                // The selection style is created only if missing, so values already set on an
                // existing style survive where the layout is silent.
                if (chart.SelectionStyle == null)
                {
                    chart.SelectionStyle = new ChartStyle();
                }

                Color cval = arr.GetColor(Resource.Styleable.FlexChartBase_c1_selectionStyleFill, (int)UndefinedColor);
                if (cval != UndefinedColor)
                {
                    chart.SelectionStyle.Fill = cval;
                }

                cval = arr.GetColor(Resource.Styleable.FlexChartBase_c1_selectionStyleStroke, (int)UndefinedColor);
                if (cval != UndefinedColor)
                {
                    chart.SelectionStyle.Stroke = cval;
                }

                float fval = arr.GetDimension(Resource.Styleable.FlexChartBase_c1_selectionStyleFontSize, -1);
                if (fval >= 0)
                {
                    chart.SelectionStyle.FontSize = fval;
                }

                string sval = arr.GetString(Resource.Styleable.FlexChartBase_c1_selectionStyleTypeface);
                int ival = arr.GetInteger(Resource.Styleable.FlexChartBase_c1_selectionStyleTypefaceStyle, 0);
                chart.SelectionStyle.FontFamily = sval;
                chart.SelectionStyle.FontAttributes = createTypefaceStyle(ival);

                fval = arr.GetFloat(Resource.Styleable.FlexChartBase_c1_selectionStyleStrokeThickness, -1);
                if (fval >= 0)
                {
                    chart.SelectionStyle.StrokeThickness = fval;
                }

                // Binding and LegendToggle are assigned unconditionally, becoming null and false
                // when the layout omits them.
                chart.Binding = arr.GetString(Resource.Styleable.FlexChartBase_c1_binding);
                chart.LegendToggle = arr.GetBoolean(Resource.Styleable.FlexChartBase_c1_legendToggle, false);

                cval = arr.GetColor(Resource.Styleable.FlexChartBase_c1_backgroundColor, (int)UndefinedColor);
                if (cval != UndefinedColor)
                {
                    chart.SetBackgroundColor(cval);
                }

                chart.Header = arr.GetString(Resource.Styleable.FlexChartBase_c1_header);
                chart.HeaderAlignment = (GravityFlags)arr.GetInt(Resource.Styleable.FlexChartBase_c1_headerFontGravity, (int)GravityFlags.Center);

                // From here on each style is a new ChartStyle, filled only from attributes present
                // in this group.
                chart.HeaderStyle = new ChartStyle();

                cval = arr.GetColor(Resource.Styleable.FlexChartBase_c1_headerStyleStroke, (int)UndefinedColor);
                if (cval != UndefinedColor)
                {
                    chart.HeaderStyle.Stroke = cval;
                }

                fval = arr.GetDimension(Resource.Styleable.FlexChartBase_c1_headerStyleFontSize, -1);
                if (fval >= 0)
                {
                    chart.HeaderStyle.FontSize = (int)fval;
                }

                sval = arr.GetString(Resource.Styleable.FlexChartBase_c1_headerStyleTypeface);
                ival = arr.GetInteger(Resource.Styleable.FlexChartBase_c1_headerStyleTypefaceStyle, 0);
                chart.HeaderStyle.FontFamily = sval;
                chart.HeaderStyle.FontAttributes = createTypefaceStyle(ival);

                chart.Footer = arr.GetString(Resource.Styleable.FlexChartBase_c1_footer);
                chart.FooterAlignment = (GravityFlags)arr.GetInt(Resource.Styleable.FlexChartBase_c1_footerFontGravity, (int)GravityFlags.Center);

                chart.FooterStyle = new ChartStyle();

                cval = arr.GetColor(Resource.Styleable.FlexChartBase_c1_footerStyleStroke, (int)UndefinedColor);
                if (cval != UndefinedColor)
                {
                    chart.FooterStyle.Stroke = cval;
                }

                fval = arr.GetDimension(Resource.Styleable.FlexChartBase_c1_footerStyleFontSize, -1);
                if (fval >= 0)
                {
                    chart.FooterStyle.FontSize = (int)fval;
                }

                sval = arr.GetString(Resource.Styleable.FlexChartBase_c1_footerStyleTypeface);
                ival = arr.GetInteger(Resource.Styleable.FlexChartBase_c1_footerStyleTypefaceStyle, 0);
                chart.FooterStyle.FontFamily = sval;
                chart.FooterStyle.FontAttributes = createTypefaceStyle(ival);

                chart.LegendTitle = arr.GetString(Resource.Styleable.FlexChartBase_c1_legendTitle);
                chart.LegendTitleStyle = new ChartStyle();

                cval = arr.GetColor(Resource.Styleable.FlexChartBase_c1_legendTitleStyleFill, (int)UndefinedColor);
                if (cval != UndefinedColor)
                {
                    chart.LegendTitleStyle.Fill = cval;
                }


                cval = arr.GetColor(Resource.Styleable.FlexChartBase_c1_legendTitleStyleStroke, (int)UndefinedColor);
                if (cval != UndefinedColor)
                {
                    chart.LegendTitleStyle.Stroke = cval;
                }

                fval = arr.GetDimension(Resource.Styleable.FlexChartBase_c1_legendTitleStyleFontSize, -1);
                if (fval >= 0)
                {
                    chart.LegendTitleStyle.FontSize = (int)fval;
                }

                // A missing legend-title typeface falls back to DefaultFontFamily, as in
                // parseFlexChart.
                sval = arr.GetString(Resource.Styleable.FlexChartBase_c1_legendTitleStyleTypeface);
                if (sval == null)
                {
                    sval = DefaultFontFamily;
                }
                ival = arr.GetInteger(Resource.Styleable.FlexChartBase_c1_legendTitleStyleTypefaceStyle, 0);
                chart.LegendTitleStyle.FontFamily = sval;
                chart.LegendTitleStyle.FontAttributes = createTypefaceStyle(ival);
                chart.LegendTitleStyle.StrokeThickness = arr.GetFloat(Resource.Styleable.FlexChartBase_c1_legendTitleStyleStrokeThickness, 2);

                chart.LegendStyle = new ChartStyle();

                cval = arr.GetColor(Resource.Styleable.FlexChartBase_c1_legendStyleFill, (int)UndefinedColor);
                if (cval != UndefinedColor)
                {
                    chart.LegendStyle.Fill = cval;
                }

                cval = arr.GetColor(Resource.Styleable.FlexChartBase_c1_legendStyleStroke, (int)UndefinedColor);
                if (cval != UndefinedColor)
                {
                    chart.LegendStyle.Stroke = cval;
                }

                fval = arr.GetDimension(Resource.Styleable.FlexChartBase_c1_legendStyleFontSize, -1);
                if (fval >= 0)
                {
                    chart.LegendStyle.FontSize = (int)fval;
                }

                sval = arr.GetString(Resource.Styleable.FlexChartBase_c1_legendStyleTypeface);
                if (sval == null)
                {
                    sval = DefaultFontFamily;
                }
                ival = arr.GetInteger(Resource.Styleable.FlexChartBase_c1_legendStyleTypefaceStyle, 0);
                chart.LegendStyle.FontFamily = sval;
                chart.LegendStyle.FontAttributes = createTypefaceStyle(ival);
                chart.LegendStyle.StrokeThickness = arr.GetFloat(Resource.Styleable.FlexChartBase_c1_legendStyleStrokeThickness, 2);

                // Position defaults to Right and orientation to 0, and both are applied even when
                // absent.
                chart.LegendPosition = (ChartPositionType)arr.GetInteger(Resource.Styleable.FlexChartBase_c1_legendPosition, (int)ChartPositionType.Right);
                chart.LegendOrientation = (Orientation)arr.GetInteger(Resource.Styleable.FlexChartBase_c1_legendOrientation, 0);

                chart.PlotStyle = new ChartStyle();

                cval = arr.GetColor(Resource.Styleable.FlexChartBase_c1_plotStyleFill, (int)UndefinedColor);
                if (cval != UndefinedColor)
                {
                    chart.PlotStyle.Fill = cval;
                }

                cval = arr.GetColor(Resource.Styleable.FlexChartBase_c1_plotStyleStroke, (int)UndefinedColor);
                if (cval != UndefinedColor)
                {
                    chart.PlotStyle.Stroke = cval;
                }

                // The pixel size is truncated, so 20.4 becomes 20. The -1 default still fails the
                // >= 0 test after the cast.
                fval = (int)arr.GetDimension(Resource.Styleable.FlexChartBase_c1_plotStyleFontSize, -1);
                if (fval >= 0)
                {
                    chart.PlotStyle.FontSize = fval;
                }

                sval = arr.GetString(Resource.Styleable.FlexChartBase_c1_plotStyleTypeface);
                ival = arr.GetInteger(Resource.Styleable.FlexChartBase_c1_plotStyleTypefaceStyle, 0);
                chart.PlotStyle.FontFamily = sval;
                chart.PlotStyle.FontAttributes = createTypefaceStyle(ival);
                chart.PlotStyle.StrokeThickness = arr.GetFloat(Resource.Styleable.FlexChartBase_c1_plotStyleStrokeThickness, 2);

            }
            catch (Java.Lang.Exception)
            {

            }
            finally
            {
                // Recycled before returning, so after this call parseFlexPie works only with its
                // own array.
                arr.Recycle();
            }
        }

        /// <summary>
        /// Reads a text-array attribute and parses each entry with Color.ParseColor into ARGB
        /// integers, keeping the same order. A missing attribute returns null rather than an empty
        /// array, so callers have to check for null. An entry ParseColor cannot read makes the call
        /// throw.
        /// </summary>
        static int[] getResourceColorArray(Context context, TypedArray array, int resourceId)
        {
            string[] stringResources = array.GetTextArray(resourceId);
            int[] result = null;
            if (stringResources != null)
            {
                result = new int[stringResources.Length];
                for (int i = 0; i < stringResources.Length; i++)
                {
                    // An entry such as "#FF0000" becomes the integer for opaque red. The cast
                    // turns the Color struct into that packed value.
                    result[i] = (int)Color.ParseColor(stringResources[i]);
                }
            }
            return result;
        }

        /// <summary>
        /// Configures a FlexPie in two passes over the same attribute set: first the shared base
        /// group, then the FlexPie group. The FlexPie group supplies pie geometry values and then
        /// reads palette, selection, binding, background, header, footer, legend and plot
        /// attributes a second time. Many of those second-pass assignments are unconditional or
        /// recreate style objects, so their values win over the first pass.
        /// </summary>
        public static void parseFlexPie(FlexPie pie, Context context, IAttributeSet attrs)
        {
            // This has to run before the FlexPie array is read. Swapping the order would let the
            // base group overwrite the pie's own settings.
            parseFlexChartBase(pie, context, attrs);

            // A separate array for the FlexPie group, recycled in this method's finally block.
            TypedArray arr = context.Theme.ObtainStyledAttributes(attrs, Resource.Styleable.FlexPie, 0, 0);
            try
            {
                // BindingName is replaced only when present, so a name set before parsing survives
                // a layout that omits it.
                string sval = arr.GetString(Resource.Styleable.FlexPie_FlexPie_bindingName);
                if (sval != null)
                {
                    pie.BindingName = sval;
                }

                // Reversed defaults to false and is always assigned.
                pie.Reversed = arr.GetBoolean(Resource.Styleable.FlexPie_FlexPie_reversed, false);

                // Geometry values use -1 as the absent marker and need a strictly positive number,
                // so an explicit 0 is ignored. An offset of 0 in XML leaves Offset as it was.
                float fval = arr.GetFloat(Resource.Styleable.FlexPie_FlexPie_offset, -1);
                if (fval > 0)
                {
                    pie.Offset = fval;
                }

                fval = arr.GetFloat(Resource.Styleable.FlexPie_FlexPie_innerRadius, -1);
                if (fval > 0)
                {
                    pie.InnerRadius = fval;
                }

                // StartAngle follows the same positive-only rule, so a start angle of 0 or a
                // negative angle from XML is not applied.
                fval = arr.GetFloat(Resource.Styleable.FlexPie_FlexPie_startAngle, -1);
                if (fval > 0)
                {
                    pie.StartAngle = fval;
                }

                fval = arr.GetFloat(Resource.Styleable.FlexPie_FlexPie_selectedItemOffset, -1);
                if (fval > 0)
                {
                    pie.SelectedItemOffset = fval;
                }

                // The selected-item position is cast to ChartPositionType only when it is not -1.
                int ipval = arr.GetInt(Resource.Styleable.FlexPie_FlexPie_selectedItemPosition, -1);
                if (ipval != -1)
                {
                    pie.SelectedItemPosition = (ChartPositionType)ipval;
                }

                // Palette is read again from the FlexPie group and assigned even when absent. In
                // that case it replaces the value the base pass stored with the enum value for 0.
                int pval = arr.GetInt(Resource.Styleable.FlexPie_FlexPie_palette, 0);
                pie.Palette = (Palette)pval;


                // The base pass normally creates the selection style already, so this keeps that
                // object and layers the FlexPie selection attributes on top.
                if (pie.SelectionStyle == null)
                {
                    pie.SelectionStyle = new ChartStyle();
                }

                Color cval = arr.GetColor(Resource.Styleable.FlexPie_FlexPie_selectionStyleFill, (int)UndefinedColor);
                if (cval != UndefinedColor)
                {
                    pie.SelectionStyle.Fill = cval;
                }

                cval = arr.GetColor(Resource.Styleable.FlexPie_FlexPie_selectionStyleStroke, (int)UndefinedColor);
                if (cval != UndefinedColor)
                {
                    pie.SelectionStyle.Stroke = cval;
                }

                float sfval = arr.GetDimension(Resource.Styleable.FlexPie_FlexPie_selectionStyleFontSize, -1);
                if (sfval >= 0)
                {
                    pie.SelectionStyle.FontSize = sfval;
                }

                sval = arr.GetString(Resource.Styleable.FlexPie_FlexPie_selectionStyleTypeface);
                int sival = arr.GetInteger(Resource.Styleable.FlexPie_FlexPie_selectionStyleTypefaceStyle, 0);
                pie.SelectionStyle.FontFamily = sval;
                pie.SelectionStyle.FontAttributes = createTypefaceStyle(sival);

                float ssval = arr.GetFloat(Resource.Styleable.FlexPie_FlexPie_selectionStyleStrokeThickness, -1);
                if (ssval >= 0)
                {
                    pie.SelectionStyle.StrokeThickness = ssval;
                }


                // Unlike BindingName, Binding is assigned unconditionally. A binding read by the
                // base pass is replaced with null when the FlexPie group lacks it.
                pie.Binding = arr.GetString(Resource.Styleable.FlexPie_FlexPie_binding);

                cval = arr.GetColor(Resource.Styleable.FlexPie_FlexPie_backgroundColor, (int)UndefinedColor);
                if (cval != UndefinedColor)
                {
                    pie.SetBackgroundColor(cval);
                }

                // Header and footer text and alignment are reassigned from this group, regardless
                // of what the base pass read.
                pie.Header = arr.GetString(Resource.Styleable.FlexPie_FlexPie_header);
                pie.HeaderAlignment = (GravityFlags)arr.GetInt(Resource.Styleable.FlexPie_FlexPie_headerFontGravity, (int)GravityFlags.Center);

                // Recreating the style discards the header style built by parseFlexChartBase, so
                // only FlexPie attributes decide its final members.
                pie.HeaderStyle = new ChartStyle();

                cval = arr.GetColor(Resource.Styleable.FlexPie_FlexPie_headerStyleStroke, (int)UndefinedColor);
                if (cval != UndefinedColor)
                {
                    pie.HeaderStyle.Stroke = cval;
                }

                sfval = arr.GetDimension(Resource.Styleable.FlexPie_FlexPie_headerStyleFontSize, -1);
                if (sfval >= 0)
                {
                    pie.HeaderStyle.FontSize = (int)sfval;
                }

                sval = arr.GetString(Resource.Styleable.FlexPie_FlexPie_headerStyleTypeface);
                sival = arr.GetInteger(Resource.Styleable.FlexPie_FlexPie_headerStyleTypefaceStyle, 0);
                pie.HeaderStyle.FontFamily = sval;
                pie.HeaderStyle.FontAttributes = createTypefaceStyle(sival);

                pie.Footer = arr.GetString(Resource.Styleable.FlexPie_FlexPie_footer);
                pie.FooterAlignment = (GravityFlags)arr.GetInt(Resource.Styleable.FlexPie_FlexPie_footerFontGravity, (int)GravityFlags.Center);

                pie.FooterStyle = new ChartStyle();

                cval = arr.GetColor(Resource.Styleable.FlexPie_FlexPie_footerStyleStroke, (int)UndefinedColor);
                if (cval != UndefinedColor)
                {
                    pie.FooterStyle.Stroke = cval;
                }

                sfval = arr.GetDimension(Resource.Styleable.FlexPie_FlexPie_footerStyleFontSize, -1);
                if (sfval >= 0)
                {
                    pie.FooterStyle.FontSize = (int)sfval;
                }

                sval = arr.GetString(Resource.Styleable.FlexPie_FlexPie_footerStyleTypeface);
                sival = arr.GetInteger(Resource.Styleable.FlexPie_FlexPie_footerStyleTypefaceStyle, 0);
                pie.FooterStyle.FontFamily = sval;
                pie.FooterStyle.FontAttributes = createTypefaceStyle(sival);

                pie.LegendTitle = arr.GetString(Resource.Styleable.FlexPie_FlexPie_legendTitle);
                pie.LegendTitleStyle = new ChartStyle();

                cval = arr.GetColor(Resource.Styleable.FlexPie_FlexPie_legendTitleStyleFill, (int)UndefinedColor);
                if (cval != UndefinedColor)
                {
                    pie.LegendTitleStyle.Fill = cval;
                }

                cval = arr.GetColor(Resource.Styleable.FlexPie_FlexPie_legendTitleStyleStroke, (int)UndefinedColor);
                if (cval != UndefinedColor)
                {
                    pie.LegendTitleStyle.Stroke = cval;
                }

                sfval = arr.GetDimension(Resource.Styleable.FlexPie_FlexPie_legendTitleStyleFontSize, -1);
                if (sfval >= 0)
                {
                    pie.LegendTitleStyle.FontSize = (int)sfval;
                }

                // Legend typefaces again fall back to DefaultFontFamily when missing.
                sval = arr.GetString(Resource.Styleable.FlexPie_FlexPie_legendTitleStyleTypeface);

                if (sval == null)
                {
                    sval = DefaultFontFamily;
                }
                sival = arr.GetInteger(Resource.Styleable.FlexPie_FlexPie_legendTitleStyleTypefaceStyle, 0);
                pie.LegendTitleStyle.FontFamily = sval;
                pie.LegendTitleStyle.FontAttributes = createTypefaceStyle(sival);
                pie.LegendTitleStyle.StrokeThickness = arr.GetFloat(Resource.Styleable.FlexPie_FlexPie_legendTitleStyleStrokeThickness, 2);

                pie.LegendStyle = new ChartStyle();

                cval = arr.GetColor(Resource.Styleable.FlexPie_FlexPie_legendStyleFill, (int)UndefinedColor);
                if (cval != UndefinedColor)
                {
                    pie.LegendStyle.Fill = cval;
                }

                cval = arr.GetColor(Resource.Styleable.FlexPie_FlexPie_legendStyleStroke, (int)UndefinedColor);
                if (cval != UndefinedColor)
                {
                    pie.LegendStyle.Stroke = cval;
                }

                sfval = arr.GetDimension(Resource.Styleable.FlexPie_FlexPie_legendStyleFontSize, -1);
                if (sfval >= 0)
                {
                    pie.LegendStyle.FontSize = (int)sfval;
                }

                sval = arr.GetString(Resource.Styleable.FlexPie_FlexPie_legendStyleTypeface);
                if (sval == null)
                {
                    sval = DefaultFontFamily;
                }
                sival = arr.GetInteger(Resource.Styleable.FlexPie_FlexPie_legendStyleTypefaceStyle, 0);
                pie.LegendStyle.FontFamily = sval;
                pie.LegendStyle.FontAttributes = createTypefaceStyle(sival);
                pie.LegendStyle.StrokeThickness = arr.GetFloat(Resource.Styleable.FlexPie_FlexPie_legendStyleStrokeThickness, 2);

                // Legend position and orientation from this group override the base pass,
                // defaulting to Right and 0.
                pie.LegendPosition = (ChartPositionType)arr.GetInteger(Resource.Styleable.FlexPie_FlexPie_legendPosition, (int)ChartPositionType.Right);
                pie.LegendOrientation = (Orientation)arr.GetInteger(Resource.Styleable.FlexPie_FlexPie_legendOrientation, 0);

                pie.PlotStyle = new ChartStyle();

                cval = arr.GetColor(Resource.Styleable.FlexPie_FlexPie_plotStyleFill, (int)UndefinedColor);
                if (cval != UndefinedColor)
                {
                    pie.PlotStyle.Fill = cval;
                }

                cval = arr.GetColor(Resource.Styleable.FlexPie_FlexPie_plotStyleStroke, (int)UndefinedColor);
                if (cval != UndefinedColor)
                {
                    pie.PlotStyle.Stroke = cval;
                }

                // Truncated to whole pixels before the check, like the other plot-style reads.
                sfval = (int)arr.GetDimension(Resource.Styleable.FlexPie_FlexPie_plotStyleFontSize, -1);
                if (sfval >= 0)
                {
                    pie.PlotStyle.FontSize = sfval;
                }

                sval = arr.GetString(Resource.Styleable.FlexPie_FlexPie_plotStyleTypeface);
                sival = arr.GetInteger(Resource.Styleable.FlexPie_FlexPie_plotStyleTypefaceStyle, 0);
                pie.PlotStyle.FontFamily = sval;
                pie.PlotStyle.FontAttributes = createTypefaceStyle(sival);
                pie.PlotStyle.StrokeThickness = arr.GetFloat(Resource.Styleable.FlexPie_FlexPie_plotStyleStrokeThickness, 2);

            }
            catch (Java.Lang.Exception)
            {

            }
            finally
            {
                // Recycles only the FlexPie array; the base array was already recycled inside
                // parseFlexChartBase.
                arr.Recycle();
            }


        }

        /// <summary>
        /// Configures a C1Sunburst from its own attribute group in a single pass. It reads binding
        /// names and child path, pie geometry, palette, selection style, background, header,
        /// footer, legend and plot styles. There is no base-group pass. Binding, BindingName and
        /// ChildItemsPath are replaced only when present, while the header, footer and legend text
        /// are always reassigned.
        /// </summary>
        public static void parseSunburst(C1Sunburst sunburst, Context context, IAttributeSet attrs)
        {
            // Obtained with no default style, like the other parse methods, and recycled in
            // finally.
            TypedArray arr = context.Theme.ObtainStyledAttributes(attrs, Resource.Styleable.C1Sunburst, 0, 0);
            try
            {
                // Both binding strings are replaced only when present, so values set on the
                // sunburst before parsing survive a layout that omits them.
                string sval = arr.GetString(Resource.Styleable.C1Sunburst_Sunburst_binding);
                if (sval != null)
                {
                    sunburst.Binding = sval;
                }
                sval = arr.GetString(Resource.Styleable.C1Sunburst_Sunburst_bindingName);
                if (sval != null)
                {
                    sunburst.BindingName = sval;
                }

                // Geometry values are applied only when strictly positive, so 0 or negative
                // numbers written in XML leave the current values in place.
                float fval = arr.GetFloat(Resource.Styleable.C1Sunburst_Sunburst_offset, -1);
                if (fval > 0)
                {
                    sunburst.Offset = fval;
                }

                fval = arr.GetFloat(Resource.Styleable.C1Sunburst_Sunburst_innerRadius, -1);
                if (fval > 0)
                {
                    sunburst.InnerRadius = fval;
                }

                fval = arr.GetFloat(Resource.Styleable.C1Sunburst_Sunburst_startAngle, -1);
                if (fval > 0)
                {
                    sunburst.StartAngle = fval;
                }

                fval = arr.GetFloat(Resource.Styleable.C1Sunburst_Sunburst_selectedItemOffset, -1);
                if (fval > 0)
                {
                    sunburst.SelectedItemOffset = fval;
                }

                int ipval = arr.GetInt(Resource.Styleable.C1Sunburst_Sunburst_selectedItemPosition, -1);
                if (ipval != -1)
                {
                    sunburst.SelectedItemPosition = (ChartPositionType)ipval;
                }

                // ChildItemsPath is set only when present, so a missing attribute leaves the
                // existing path untouched.
                sval = arr.GetString(Resource.Styleable.C1Sunburst_Sunburst_childItemsPath);
                if (sval != null)
                {
                    sunburst.ChildItemsPath = sval;
                }

                // Palette is always assigned, to the enum value for 0 when absent.
                int pval = arr.GetInt(Resource.Styleable.C1Sunburst_Sunburst_palette, 0);
                sunburst.Palette = (Palette)pval;

                // The selection style is kept if it already exists and created otherwise, then
                // filled field by field from attributes that are present.
                if (sunburst.SelectionStyle == null)
                {
                    sunburst.SelectionStyle = new ChartStyle();
                }

                Color cval = arr.GetColor(Resource.Styleable.C1Sunburst_Sunburst_selectionStyleFill, (int)UndefinedColor);
                if (cval != UndefinedColor)
                {
                    sunburst.SelectionStyle.Fill = cval;
                }

                cval = arr.GetColor(Resource.Styleable.C1Sunburst_Sunburst_selectionStyleStroke, (int)UndefinedColor);
                if (cval != UndefinedColor)
                {
                    sunburst.SelectionStyle.Stroke = cval;
                }

                // The selection font size keeps its fractional pixel value; a missing attribute
                // returns -1 and is skipped.
                float sfval = arr.GetDimension(Resource.Styleable.C1Sunburst_Sunburst_selectionStyleFontSize, -1);
                if (sfval >= 0)
                {
                    sunburst.SelectionStyle.FontSize = sfval;
                }

                sval = arr.GetString(Resource.Styleable.C1Sunburst_Sunburst_selectionStyleTypeface);
                int ival = arr.GetInteger(Resource.Styleable.C1Sunburst_Sunburst_selectionStyleTypefaceStyle, 0);
                sunburst.SelectionStyle.FontFamily = sval;
                sunburst.SelectionStyle.FontAttributes = createTypefaceStyle(ival);

                float ssval = arr.GetFloat(Resource.Styleable.C1Sunburst_Sunburst_selectionStyleStrokeThickness, -1);
                if (ssval >= 0)
                {
                    sunburst.SelectionStyle.StrokeThickness = ssval;
                }

                // The background color is applied to the view itself, and only when present.
                cval = arr.GetColor(Resource.Styleable.C1Sunburst_Sunburst_backgroundColor, (int)UndefinedColor);
                if (cval != UndefinedColor)
                {
                    sunburst.SetBackgroundColor(cval);
                }

                // Header text becomes null when absent, and the alignment resets to Center.
                sunburst.Header = arr.GetString(Resource.Styleable.C1Sunburst_Sunburst_header);
                sunburst.HeaderAlignment = (GravityFlags)arr.GetInt(Resource.Styleable.C1Sunburst_Sunburst_headerFontGravity, (int)GravityFlags.Center);

                sunburst.HeaderStyle = new ChartStyle();

                cval = arr.GetColor(Resource.Styleable.C1Sunburst_Sunburst_headerStyleStroke, (int)UndefinedColor);
                if (cval != UndefinedColor)
                {
                    sunburst.HeaderStyle.Stroke = cval;
                }

                sfval = arr.GetDimension(Resource.Styleable.C1Sunburst_Sunburst_headerStyleFontSize, -1);
                if (sfval >= 0)
                {
                    sunburst.HeaderStyle.FontSize = (int)sfval;
                }

                sval = arr.GetString(Resource.Styleable.C1Sunburst_Sunburst_headerStyleTypeface);
                ival = arr.GetInteger(Resource.Styleable.C1Sunburst_Sunburst_headerStyleTypefaceStyle, 0);
                sunburst.HeaderStyle.FontFamily = sval;
                sunburst.HeaderStyle.FontAttributes = createTypefaceStyle(ival);

                sunburst.Footer = arr.GetString(Resource.Styleable.C1Sunburst_Sunburst_footer);
                sunburst.FooterAlignment = (GravityFlags)arr.GetInt(Resource.Styleable.C1Sunburst_Sunburst_footerFontGravity, (int)GravityFlags.Center);

                sunburst.FooterStyle = new ChartStyle();

                cval = arr.GetColor(Resource.Styleable.C1Sunburst_Sunburst_footerStyleStroke, (int)UndefinedColor);
                if (cval != UndefinedColor)
                {
                    sunburst.FooterStyle.Stroke = cval;
                }

                sfval = arr.GetDimension(Resource.Styleable.C1Sunburst_Sunburst_footerStyleFontSize, -1);
                if (sfval >= 0)
                {
                    sunburst.FooterStyle.FontSize = (int)sfval;
                }


                sval = arr.GetString(Resource.Styleable.C1Sunburst_Sunburst_footerStyleTypeface);
                ival = arr.GetInteger(Resource.Styleable.C1Sunburst_Sunburst_footerStyleTypefaceStyle, 0);
                sunburst.FooterStyle.FontFamily = sval;
                sunburst.FooterStyle.FontAttributes = createTypefaceStyle(ival);

                sunburst.LegendTitle = arr.GetString(Resource.Styleable.C1Sunburst_Sunburst_legendTitle);

                sunburst.LegendTitleStyle = new ChartStyle();

                cval = arr.GetColor(Resource.Styleable.C1Sunburst_Sunburst_legendTitleStyleFill, (int)UndefinedColor);
                if (cval != UndefinedColor)
                {
                    sunburst.LegendTitleStyle.Fill = cval;
                }

                cval = arr.GetColor(Resource.Styleable.C1Sunburst_Sunburst_legendTitleStyleStroke, (int)UndefinedColor);
                if (cval != UndefinedColor)
                {
                    sunburst.LegendTitleStyle.Stroke = cval;
                }

                sfval = arr.GetDimension(Resource.Styleable.C1Sunburst_Sunburst_legendTitleStyleFontSize, -1);
                if (sfval >= 0)
                {
                    sunburst.LegendTitleStyle.FontSize = (int)sfval;
                }

                // A missing legend-title typeface falls back to DefaultFontFamily.
                sval = arr.GetString(Resource.Styleable.C1Sunburst_Sunburst_legendTitleStyleTypeface);

                if (sval == null)
                {
                    sval = DefaultFontFamily;
                }
                ival = arr.GetInteger(Resource.Styleable.C1Sunburst_Sunburst_legendTitleStyleTypefaceStyle, 0);
                sunburst.LegendTitleStyle.FontFamily = sval;
                sunburst.LegendTitleStyle.FontAttributes = createTypefaceStyle(ival);
                // The legend title stroke thickness falls back to 2 when missing and is always
                // assigned.
                sunburst.LegendTitleStyle.StrokeThickness = arr.GetFloat(Resource.Styleable.C1Sunburst_Sunburst_legendTitleStyleStrokeThickness, 2);

                sunburst.LegendStyle = new ChartStyle();

                cval = arr.GetColor(Resource.Styleable.C1Sunburst_Sunburst_legendStyleFill, (int)UndefinedColor);
                if (cval != UndefinedColor)
                {
                    sunburst.LegendStyle.Fill = cval;
                }

                cval = arr.GetColor(Resource.Styleable.C1Sunburst_Sunburst_legendStyleStroke, (int)UndefinedColor);
                if (cval != UndefinedColor)
                {
                    sunburst.LegendStyle.Stroke = cval;
                }

                sfval = arr.GetDimension(Resource.Styleable.C1Sunburst_Sunburst_legendStyleFontSize, -1);
                if (sfval >= 0)
                {
                    sunburst.LegendStyle.FontSize = (int)sfval;
                }

                sval = arr.GetString(Resource.Styleable.C1Sunburst_Sunburst_legendStyleTypeface);
                if (sval == null)
                {
                    sval = DefaultFontFamily;
                }
                ival = arr.GetInteger(Resource.Styleable.C1Sunburst_Sunburst_legendStyleTypefaceStyle, 0);
                sunburst.LegendStyle.FontFamily = sval;
                sunburst.LegendStyle.FontAttributes = createTypefaceStyle(ival);
                sunburst.LegendStyle.StrokeThickness = arr.GetFloat(Resource.Styleable.C1Sunburst_Sunburst_legendStyleStrokeThickness, 2);

                // Legend layout defaults to Right and orientation to 0, and both are always
                // assigned.
                sunburst.LegendPosition = (ChartPositionType)arr.GetInteger(Resource.Styleable.C1Sunburst_Sunburst_legendPosition, (int)ChartPositionType.Right);
                sunburst.LegendOrientation = (Orientation)arr.GetInteger(Resource.Styleable.C1Sunburst_Sunburst_legendOrientation, 0);

                sunburst.PlotStyle = new ChartStyle();

                cval = arr.GetColor(Resource.Styleable.C1Sunburst_Sunburst_plotStyleFill, (int)UndefinedColor);
                if (cval != UndefinedColor)
                {
                    sunburst.PlotStyle.Fill = cval;
                }

                cval = arr.GetColor(Resource.Styleable.C1Sunburst_Sunburst_plotStyleStroke, (int)UndefinedColor);
                if (cval != UndefinedColor)
                {
                    sunburst.PlotStyle.Stroke = cval;
                }

                // Truncated to int before the test, so 18.9 pixels becomes 18.
                sfval = (int)arr.GetDimension(Resource.Styleable.C1Sunburst_Sunburst_plotStyleFontSize, -1);
                if (sfval >= 0)
                {
                    sunburst.PlotStyle.FontSize = sfval;
                }

                sval = arr.GetString(Resource.Styleable.C1Sunburst_Sunburst_plotStyleTypeface);
                ival = arr.GetInteger(Resource.Styleable.C1Sunburst_Sunburst_plotStyleTypefaceStyle, 0);
                sunburst.PlotStyle.FontFamily = sval;
                sunburst.PlotStyle.FontAttributes = createTypefaceStyle(ival);
                sunburst.PlotStyle.StrokeThickness = arr.GetFloat(Resource.Styleable.C1Sunburst_Sunburst_plotStyleStrokeThickness, 2);

            }
            catch (Java.Lang.Exception)
            {

            }
            finally
            {
                // Recycled on every exit path, including after a swallowed Java exception.
                arr.Recycle();
            }


        }
    }
}
