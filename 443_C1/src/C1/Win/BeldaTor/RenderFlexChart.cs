// Written from its callers (371's FlexChartFieldBase.BuildChartBrick and 476's FlexChartBrick, which lay the report's
// chart on its pages) after the XAML library's render objects (446/572: the chart drawn by its DorviRo engine through
// GraphicsRenderEngine, C1.UWP.Document.Chart.Render.cs); in no part for Windows Forms. The render object carries the
// document's chart (ChartObjects.cs); its fragment makes a FlexChart of 549 (C1.Win.FlexChart.4) from it when the page
// is drawn, draws it into a bitmap the size of its content area and lays that on the page, so every surface (screen,
// printer, the raster, PDF, HTML and metafile exports) gets the same picture. FlexChart checks its licence in its
// constructor: where the licence is refused, the fragment shows the refusal in the chart's place, as the report shows
// a field that cannot be rendered (caption, then the reason, in a dashed red frame).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using C1.Win.BeldaTor.FlexChart;
using C1.Win.BeldaTor.Util;
using C1.Win.Interop;
using D = global::DorviRo;
using W = C1.Win.Chart;

namespace C1.Win.BeldaTor
{
    /// <summary>A chart (C1.Win.BeldaTor.FlexChart.ChartBase) drawn by FlexChart in its bounds.</summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class RenderFlexChart : RenderObject
    {
        public override object CreateSame() { return new RenderFlexChart(); }

        /// <summary>The chart drawn.</summary>
        public ChartBase Chart { get; set; }

        /// <summary>Makes the FlexChart that draws the chart (its public constructor, with the licence check).</summary>
        internal Func<W.FlexChart> NewFlexChart { get; set; }

        public override void AssignFrom(object source)
        {
            base.AssignFrom(source);
            var rc = source as RenderFlexChart;
            if (rc != null)
            {
                Chart = rc.Chart;
                NewFlexChart = rc.NewFlexChart;
            }
        }

        /// <summary>
        /// The FlexChart that draws the document's chart, with the chart's type, series and their values, axes,
        /// legend, titles, data labels, options, styles and palette.
        /// </summary>
        internal W.FlexChart CreateFlexChart()
        {
            var model = Chart as FlexChart.Chart;
            if (model == null)
                throw new NotSupportedException("The chart is no FlexChart chart: " + (Chart == null ? "null" : Chart.GetType().Name));
            var chart = NewFlexChart != null ? NewFlexChart() : new W.FlexChart();
            try
            {
                Build(chart, model);
            }
            catch
            {
                chart.Dispose();
                throw;
            }
            return chart;
        }

        internal static void Build(W.FlexChart chart, FlexChart.Chart model)
        {
            chart.BeginUpdate();
            try
            {
                chart.ChartType = model.ChartType;
                chart.Stacking = model.Stacking;
                chart.Rotated = model.Rotated;
                chart.Palette = model.Palette;
                var m = model.PlotMargin;
                chart.PlotMargin = new System.Windows.Forms.Padding(Px(m.Left), Px(m.Top), Px(m.Right), Px(m.Bottom));
                Apply(chart.Header, model.Header);
                Apply(chart.Footer, model.Footer);
                chart.Legend.Position = model.Legend.Position;
                chart.Legend.Title = model.Legend.Title;
                chart.Legend.Orientation = model.Legend.Orientation;
                Apply(chart.Legend.Style, model.Legend.Style);
                Apply(chart.Legend.TitleStyle, model.Legend.TitleStyle);
                Apply(chart.PlotStyle, model.PlotStyle);
                Apply(chart.AxisX, model.AxisX);
                Apply(chart.AxisY, model.AxisY);
                chart.Options.InterpolateNulls = model.Options.InterpolateNulls;
                chart.Options.ClusterSize = new C1.UWP.Chart.ElementSize { SizeType = model.Options.ClusterSize.SizeType, Value = model.Options.ClusterSize.Value };
                chart.Options.BubbleMinSize = model.Options.BubbleMinSize;
                chart.Options.BubbleMaxSize = model.Options.BubbleMaxSize;
                var label = model.DataLabel;
                chart.DataLabel.Content = label.Content;
                chart.DataLabel.Position = string.IsNullOrEmpty(label.Content) ? D.LabelPosition.None : label.Position;
                chart.DataLabel.Border = label.Border;
                chart.DataLabel.ConnectingLine = label.ConnectingLine;
                chart.DataLabel.Offset = Px(label.Offset);
                Apply(chart.DataLabel.Style, label.Style);
                Apply(chart.DataLabel.BorderStyle, label.BorderStyle);

                // the categories: the X labels the series' values stand over, read by the chart through BindingX
                var items = new List<Category>();
                if (model.XItems != null)
                    foreach (var x in model.XItems)
                        items.Add(new Category(x));
                chart.BindingX = items.Count > 0 ? "Value" : null;
                chart.DataSource = items.Count > 0 ? items : null;
                chart.Series.Clear();
                foreach (var s in model.Series)
                    chart.Series.Add(new DocumentSeries(s));
            }
            finally
            {
                chart.EndUpdate();
            }
        }

        static void Apply(W.ChartTitle dst, ChartTitle src)
        {
            dst.Content = src.Content;
            dst.Border = src.Border;
            dst.HorizontalAlignment = (System.Windows.Forms.HorizontalAlignment)Enum.Parse(typeof(System.Windows.Forms.HorizontalAlignment), src.HorizontalAlignment.ToString());
            Apply(dst.Style, src.Style);
            Apply(dst.BorderStyle, src.BorderStyle);
        }

        static void Apply(W.Axis dst, Axis src)
        {
            dst.Origin = src.Origin;
            dst.Min = src.Min;
            dst.Max = src.Max;
            dst.MajorUnit = src.MajorUnit;
            dst.MinorUnit = src.MinorUnit;
            dst.LogBase = src.LogBase;
            dst.LabelAngle = src.LabelAngle;
            dst.Reversed = src.Reversed;
            dst.AxisLine = src.AxisLine;
            dst.Labels = src.Labels;
            dst.MajorGrid = src.MajorGrid;
            dst.MinorGrid = src.MinorGrid;
            dst.Format = src.Format;
            dst.Title = src.Title;
            dst.LabelAlignment = src.LabelAlignment;
            dst.MajorTickMarks = src.MajorTickMarks;
            dst.MinorTickMarks = src.MinorTickMarks;
            dst.Position = src.Position;
            dst.OverlappingLabels = src.OverlappingLabels;
            Apply(dst.Style, src.Style);
            Apply(dst.MajorGridStyle, src.MajorGridStyle);
            Apply(dst.MinorGridStyle, src.MinorGridStyle);
            Apply(dst.TitleStyle, src.TitleStyle);
        }

        /// <summary>A document style onto a chart's: only what the document's style sets (a colour, a font).</summary>
        internal static void Apply(W.ChartStyle dst, ChartStyle src)
        {
            if (src.StrokeColor.HasValue)
                dst.StrokeColor = src.StrokeColor.Value;
            if (src.FillColor.HasValue)
                dst.FillColor = src.FillColor.Value;
            if (src.Font != null)
                dst.Font = src.Font;
            dst.StrokeWidth = (float)ChartBase.ToChartUnits(src.StrokeWidth);
            if (src.StrokePattern != null)
                dst.StrokeDashPattern = Array.ConvertAll(src.StrokePattern, v => (float)v);
        }

        /// <summary>A length in twips as whole pixels at 96 dpi.</summary>
        static int Px(double twips)
        {
            return (int)Math.Round(ChartBase.ToChartUnits(twips));
        }

        /// <summary>A category: the chart reads its label through BindingX ("Value").</summary>
        internal class Category
        {
            public Category(object value) { Value = value; }

            public object Value { get; private set; }
        }

        /// <summary>A FlexChart series over a document series' values (its columns) rather than over bound data.</summary>
        internal class DocumentSeries : W.Series
        {
            readonly FlexChart.Series _series;

            public DocumentSeries(FlexChart.Series series)
            {
                _series = series;
                Name = series.Text;
                ChartType = series.ChartType;
                Visibility = series.Visibility;
                SymbolMarker = series.SymbolMarker;
                SymbolSize = Px(series.SymbolSize);
                Apply(Style, series.Style);
                Apply(AltStyle, series.AltStyle);
                Apply(SymbolStyle, series.SymbolStyle);
            }

            public override double[] GetValues(int dim)
            {
                var columns = _series.Columns;
                return dim >= 0 && dim < columns.Count ? columns[dim].Values : null;
            }

            public override D.DataType GetDataType(int dim)
            {
                var columns = _series.Columns;
                return dim >= 0 && dim < columns.Count ? columns[dim].DataType : D.DataType.Number;
            }
        }
    }

    /// <summary>
    /// A chart's fragment: the chart drawn by FlexChart into its content area, or, where FlexChart refuses (its licence)
    /// or the chart cannot be built, the reason in its place.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class RenderFlexChartFragment : RenderFragment
    {
        // the report's text for a chart field that cannot be rendered (its DevStrings.FlexChartCanNotRender)
        internal const string CanNotRender = "FlexChart cannot be rendered: {0}.";

        public RenderFlexChartFragment(RenderFlexChart renderObject) : base(renderObject) { }

        public override RenderFragment CreateSame() { return new RenderFlexChartFragment(RenderObject); }

        public new RenderFlexChart RenderObject { get { return (RenderFlexChart)base.RenderObject; } }

        protected override void DrawContent(C1Graphics graphics, Rect boundsPx, UnitTypeEnum units, IC1HighlightingManager highlightingManager)
        {
            var content = GetContentBounds();
            var c = graphics.ToPixels(content, units);
            var r = new Rect(boundsPx.X + c.X, boundsPx.Y + c.Y, c.Width, c.Height);
            // the chart is laid out at 96 dpi (its fonts and lines in pixels) and drawn at the surface's resolution, up
            // to four times finer
            int w = (int)Math.Round(Unit.Convert(content.Width, units, 96d)), h = (int)Math.Round(Unit.Convert(content.Height, units, 96d));
            if (w <= 0 || h <= 0 || r.Width <= 0 || r.Height <= 0 || RenderObject.Chart == null)
                return;
            double scale = Math.Max(1, Math.Min(4, r.Width / w));
            System.Drawing.Bitmap image;
            try
            {
                image = DrawChart(w, h, scale);
            }
            catch (Exception ex)
            {
                DrawRefusal(graphics, r, ex);
                return;
            }
            using (image)
                graphics.DrawImage(image, r);
        }

        /// <summary>
        /// The chart drawn by FlexChart at the given size (pixels at 96 dpi) into a bitmap of that size times the scale.
        /// </summary>
        internal System.Drawing.Bitmap DrawChart(int width, int height, double scale = 1)
        {
            using (var chart = RenderObject.CreateFlexChart())
            {
                var back = RenderObject.Style.BackColor;
                chart.BackColor = back.A == 255 ? back : Color.White;
                var bmp = new System.Drawing.Bitmap((int)Math.Ceiling(width * scale), (int)Math.Ceiling(height * scale));
                try
                {
                    using (var g = Graphics.FromImage(bmp))
                    {
                        g.ScaleTransform((float)scale, (float)scale);
                        chart.DrawChart(g, new System.Drawing.Size(width, height));
                    }
                }
                catch
                {
                    bmp.Dispose();
                    throw;
                }
                return bmp;
            }
        }

        /// <summary>The reason the chart is not drawn, as the report shows a field it cannot render.</summary>
        void DrawRefusal(C1Graphics graphics, Rect r, Exception ex)
        {
            var reason = ex is System.Reflection.TargetInvocationException && ex.InnerException != null ? ex.InnerException : ex;
            graphics.DrawRectangle(r, Color.Red, 1, DashStyle.Dash);
            using (var region = graphics.CreateClipRegion(r))
            using (graphics.SetClip(region))
            using (var caption = new System.Drawing.Font("Arial", 12))
            using (var text = new System.Drawing.Font("Arial", 10))
            {
                graphics.DrawString(string.Format(CanNotRender, RenderObject.Name), caption, Color.Black, r.X + 2, r.Y + 2);
                graphics.DrawString(reason.Message, text, Color.Red, r.X + 2, r.Y + 2 + caption.GetHeight() * graphics.DpiY / 96 * 1.2);
            }
        }
    }
}
