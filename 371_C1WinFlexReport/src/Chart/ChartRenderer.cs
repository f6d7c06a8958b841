// Written from its caller, ChartField.CreateChartImage (371's ChartField.cs): "Chart.ChartRenderer.RenderAsImage(this,
// width, height)" turns the legacy chart field's model (src/Chart) into a chart of the 2D chart engine
// C1.Win.DorviRo.4 (068_C1Win), evaluated over the field's data, and returns its image; a 3D chart field (its
// VisualizationType Chart3D) is drawn by the 3D engine C1.Win.VeldeRix.4 (234_C1) from its stored data (a grid, an
// irregular grid or point series). No part holds it.
//
// The data: the field's own data source (ChartField.DataSource, a name in the report's DataSources) or else the
// records of the scope the field is rendered in (the report's, or its group's), each record passing
// ChartField.FilterExpression. Each chart group's Chart2DData gives category groups (expressions whose values
// are the categories on the X axis, several joined with " - ") and series, each with its data values (expressions:
// Y, then Y1..Y3 for the engine's high-low, bubble and Gantt charts). With IsForEachRecord, every record makes one
// point (the category's value is its X); otherwise the records are grouped by category and each value expression
// (an aggregate, such as "Avg(Amount)") is evaluated over a category's records, or over all records when there is
// no category group.
//
// The engine's chart is made through its public constructor, which checks the engine's licence: where the licence
// is refused, so is the chart, and the field renders the refusal (ChartField.InternalBuildBrick).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using C1.Win.FlexReport.ScriptEngine;
using D = C1.Win.DorviRo;
using V = C1.Win.VeldeRix;

namespace C1.Win.FlexReport.Chart
{
    internal static class ChartRenderer
    {
        // report lengths are twips; the engine draws in pixels at 96 dpi
        private const double c_TwipsPerPixel = 1440d / 96d;
        private const string c_CategoryDelimiter = " - ";
        // the texts of the report's DevStrings.ChartFieldEvaluateExpressionFailed and ChartFieldGroupingFailed (its
        // resource class looks for WPF's Application, which Mono lacks)
        private const string c_EvaluateFailed = "Unable to evaluate chart field expression {0}.";
        private const string c_GroupingFailed = "Unable to group chart field by expression {0}.";

        /// <summary>
        /// Renders the chart field at the given size (twips) into an image of the field's ImageType.
        /// </summary>
        internal static Image RenderAsImage(ChartField field, double width, double height)
        {
            if (field == null)
                throw new ArgumentNullException("field");
            Size size = new Size(ToPixels(width), ToPixels(height));
            if (field.VisualizationType == ChartVisualizationType.Chart3D)
            {
                using (V.VeldeRix chart3D = new V.VeldeRix())
                {
                    chart3D.Size = size;
                    Build3D(chart3D, field);
                    return GetImage(format => chart3D.GetImage(format, size), field.ImageType);
                }
            }
            using (D.DorviRo chart = new D.DorviRo())
            {
                chart.Size = size;
                Build(chart, field);
                return GetImage(format => chart.GetImage(format, size), field.ImageType);
            }
        }

        /// <summary>
        /// Draws the built chart in the format the field asks for; a metafile that the platform cannot record
        /// (GDI+ on Mono) is drawn as a bitmap.
        /// </summary>
        internal static Image GetImage(Func<ImageFormat, Image> draw, ChartImageType imageType)
        {
            ImageFormat format = ToImageFormat(imageType);
            if (format.Equals(ImageFormat.Emf) || format.Equals(ImageFormat.Wmf))
            {
                try
                {
                    return draw(format);
                }
                catch (Exception ex)
                {
                    if (!(ex is NotImplementedException || ex is NotSupportedException || ex is ArgumentException || ex is System.Runtime.InteropServices.ExternalException))
                        throw;
                    format = ImageFormat.Png;
                }
            }
            return draw(format);
        }

        internal static ImageFormat ToImageFormat(ChartImageType imageType)
        {
            switch (imageType.ToString().ToLowerInvariant())
            {
                case "emf": return ImageFormat.Emf;
                case "wmf": return ImageFormat.Wmf;
                case "jpeg":
                case "jpg": return ImageFormat.Jpeg;
                case "gif": return ImageFormat.Gif;
                case "bmp":
                case "bitmap": return ImageFormat.Bmp;
                case "tiff": return ImageFormat.Tiff;
                default: return ImageFormat.Png;
            }
        }

        /// <summary>
        /// Sets the engine's chart from the field's model and the field's data.
        /// </summary>
        internal static void Build(D.DorviRo chart, ChartField field)
        {
            chart.UseGrayscale = field.UseGrayscale;
            D.ColorGeneration theme = Map(field.ColorGeneration, D.ColorGeneration.Standard);
            chart.ColorGeneration = (int)theme < 0 ? D.ColorGeneration.Standard : theme;
            ApplyStyle(chart.Style, field.DefaultStyle);
            ApplyTitle(chart.Header, field.Header);
            ApplyTitle(chart.Footer, field.Footer);
            ApplyLegend(chart.Legend, field.Legend);
            ApplyArea(chart.ChartArea, field.ChartArea2D);
            ApplyStyle(chart.ChartLabels.DefaultLabelStyle, field.DefaultLabelStyle);
            ApplyLabelArrangement(chart.ChartLabels, field.ChartLabels);

            Chart2DGroup[] groups = { field.ChartGroups2D.Group0, field.ChartGroups2D.Group1 };
            var seriesColors = new SeriesColors(field);
            for (int g = 0; g < groups.Length; g++)
            {
                D.ChartGroup engineGroup = g == 0 ? chart.ChartGroups.Group0 : chart.ChartGroups.Group1;
                Chart2DGroup group = groups[g];
                if (group == null || engineGroup == null)
                    continue;
                EvaluatedData data = Evaluate(field, group.ChartData);
                ApplyGroup(chart, g, engineGroup, group, data, seriesColors, field.ChartArea2D.AxisX);
            }
        }

        #region the data

        /// <summary>
        /// The chart group's data evaluated over the records: the categories (one per point) and, for each series,
        /// the points of each of its data values.
        /// </summary>
        internal class EvaluatedData
        {
            public readonly List<object> Categories = new List<object>();
            public readonly List<List<double>[]> Series = new List<List<double>[]>();

            public int PointCount { get { return Categories.Count; } }
        }

        /// <summary>
        /// Evaluates a chart group's series over the field's records.
        /// </summary>
        internal static EvaluatedData Evaluate(ChartField field, Chart2DData chartData)
        {
            var result = new EvaluatedData();
            if (chartData == null || chartData.SeriesValues.Count == 0)
                return result;

            BraneLia report = field.ParentReport;
            ReportScriptContext sc = report.ScriptContext;

            DataSource ds = null;
            if (!string.IsNullOrEmpty(field.DataSource))
            {
                ds = report.DataSources.FindByName(field.DataSource);
                if (ds == null)
                    throw new Exception(string.Format("The data source '{0}' of the chart field '{1}' is not found.", field.DataSource, field.Name));
                ds.Open(null);
            }
            try
            {
                int bookmark = -1;
                if (ds != null)
                    report.PushDataScope(new DataHandlerDataScope(ds.DataHandler, ds, ds.Name));
                else
                    bookmark = report.CurrentDataScope.DataHandler.GetBookmark();
                try
                {
                    // parse everything in the data's scope (names bind to its fields) before reading any record,
                    // so a bad expression stops the chart at once
                    ExpressionInfo filter = null;
                    if (!string.IsNullOrEmpty(field.FilterExpression))
                        filter = Parse(sc, field.FilterExpression, c_EvaluateFailed);
                    var categories = new List<ExpressionInfo>();
                    foreach (var categoryGroup in chartData.CategoryGroups)
                        if (!string.IsNullOrEmpty(categoryGroup.ValueExpression))
                            categories.Add(Parse(sc, categoryGroup.ValueExpression, c_GroupingFailed));
                    var values = new List<ExpressionInfo[]>();
                    foreach (ChartDataSeries series in chartData.SeriesValues)
                    {
                        var exprs = new ExpressionInfo[series.DataValues.Count];
                        for (int j = 0; j < exprs.Length; j++)
                        {
                            string expr = series.DataValues[j].ValueExpression;
                            exprs[j] = string.IsNullOrEmpty(expr) ? null : Parse(sc, expr, c_EvaluateFailed);
                        }
                        values.Add(exprs);
                        var lists = new List<double>[exprs.Length];
                        for (int j = 0; j < lists.Length; j++)
                            lists[j] = new List<double>();
                        result.Series.Add(lists);
                    }
                    DataHandler dh = report.CurrentDataScope.DataHandler;
                    Walk(sc, dh, field, filter, categories, values, chartData.IsForEachRecord, result);
                }
                finally
                {
                    if (ds != null)
                        report.PopDataScope();
                    else
                        report.CurrentDataScope.DataHandler.SetBookmark(bookmark);
                }
            }
            finally
            {
                if (ds != null)
                    ds.Close();
            }
            return result;
        }

        private static ExpressionInfo Parse(ReportScriptContext sc, string expression, string message)
        {
            ExpressionInfo info = sc.Parse(expression);
            if (info == null)
                throw new Exception(string.Format(message, expression));
            return info;
        }

        private static void Walk(ReportScriptContext sc, DataHandler dh, ChartField field, ExpressionInfo filter,
            List<ExpressionInfo> categories, List<ExpressionInfo[]> values, bool forEachRecord, EvaluatedData result)
        {
            // the records of each category, in the order the categories first appear
            var keys = new List<object>();
            var records = new List<BookmarkList>();

            dh.MoveFirst();
            while (!dh.EOF())
            {
                if (filter == null || sc.Evaluate(filter.Expression, false))
                {
                    object key = CategoryValue(sc, categories);
                    if (forEachRecord)
                    {
                        result.Categories.Add(categories.Count == 0 ? (object)(result.Categories.Count + 1) : key);
                        AddValues(sc, values, result);
                    }
                    else
                    {
                        int index = keys.FindIndex(k => AreEqual(k, key));
                        if (index < 0)
                        {
                            index = keys.Count;
                            keys.Add(key);
                            records.Add(new BookmarkList());
                        }
                        records[index].Add(dh.GetBookmark());
                    }
                }
                dh.MoveNext();
            }

            if (forEachRecord)
                return;

            // the value expressions (aggregates) over each category's records
            for (int i = 0; i < keys.Count; i++)
            {
                var node = new GroupNode(new GroupNodeList());
                node.Value = keys[i];
                node.List = records[i];
                var scope = new GroupDataScope(field, field.Name, node, dh);
                sc.PushDataScope(scope);
                try
                {
                    // the scope's cursor on the category's first record, as a group's section sees it
                    scope.DataHandler.MoveFirst();
                    dh.SetBookmark(records[i][0]);
                    result.Categories.Add(keys[i]);
                    AddValues(sc, values, result);
                }
                finally
                {
                    sc.PopDataScope();
                }
            }
        }

        private static object CategoryValue(ReportScriptContext sc, List<ExpressionInfo> categories)
        {
            if (categories.Count == 0)
                return null;
            object first = Evaluate(sc, categories[0].Expression);
            if (categories.Count == 1)
                return first;
            string text = sc.ValueToString(first);
            for (int i = 1; i < categories.Count; i++)
                text += c_CategoryDelimiter + sc.ValueToString(Evaluate(sc, categories[i].Expression));
            return text;
        }

        private static void AddValues(ReportScriptContext sc, List<ExpressionInfo[]> values, EvaluatedData result)
        {
            for (int i = 0; i < values.Count; i++)
                for (int j = 0; j < values[i].Length; j++)
                    result.Series[i][j].Add(values[i][j] == null ? double.NaN : ToDouble(Evaluate(sc, values[i][j].Expression)));
        }

        private static object Evaluate(ReportScriptContext sc, Expression expression)
        {
            object v;
            if (!sc.Evaluate(expression, null, out v))
                v = null;
            return v;
        }

        private static bool AreEqual(object a, object b)
        {
            if (a == null || a is DBNull)
                return b == null || b is DBNull;
            return a.Equals(b);
        }

        /// <summary>
        /// A number or a date (as an OLE date) is a value; anything else (null, text that is no number) a hole.
        /// </summary>
        internal static double ToDouble(object v)
        {
            if (v == null || v is DBNull)
                return double.NaN;
            if (v is DateTime)
                return ((DateTime)v).ToOADate();
            if (v is bool)
                return (bool)v ? 1 : 0;
            if (v is string)
            {
                double d;
                return double.TryParse((string)v, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? d : double.NaN;
            }
            if (v is IConvertible)
            {
                try { return Convert.ToDouble(v, CultureInfo.InvariantCulture); }
                catch (FormatException) { }
                catch (InvalidCastException) { }
            }
            return double.NaN;
        }

        #endregion

        #region chart groups and series

        private static bool IsNumericCategories(EvaluatedData data)
        {
            foreach (object c in data.Categories)
                if (double.IsNaN(ToDouble(c)) || c is string)
                    return false;
            return data.Categories.Count > 0;
        }

        private static bool IsXYType(D.Chart2DTypeEnum type)
        {
            return type == D.Chart2DTypeEnum.XYPlot || type == D.Chart2DTypeEnum.Bubble || type == D.Chart2DTypeEnum.Step
                || type == D.Chart2DTypeEnum.Polar;
        }

        private static void ApplyGroup(D.DorviRo chart, int groupIndex, D.ChartGroup eg, Chart2DGroup group, EvaluatedData data,
            SeriesColors colors, Chart2DAxis modelAxisX)
        {
            D.Chart2DTypeEnum type = Map(group.ChartType, D.Chart2DTypeEnum.XYPlot);
            eg.ChartType = type;
            eg.Visible = group.Visible;
            eg.Stacked = group.Stacked;
            eg.Is100Percent = group.Is100Percent;
            eg.LegendReversed = group.LegendReversed;
            eg.Use3D = group.Use3D;
            eg.ShowOutline = group.ShowOutline;

            eg.Pie.Start = (int)Math.Round((double)group.Pie.Start);
            eg.Pie.InnerRadius = (int)Math.Round((double)group.Pie.InnerRadius);
            eg.Radar.Filled = group.Radar.Filled;
            eg.Radar.Degrees = group.Radar.Degrees;
            eg.Radar.Start = group.Radar.Start;
            eg.Polar.Degrees = group.Polar.Degrees;
            eg.Polar.Start = group.Polar.Start;
            eg.Polar.PiRatioAnnotations = group.Polar.PiRatioAnnotation;
            eg.Bar.ClusterOverlap = group.Bar.ClusterOverlap;
            eg.Bar.ClusterWidth = group.Bar.ClusterWidth;

            var seriesList = eg.ChartData.SeriesList;
            if (data.Series.Count == 0 || data.PointCount == 0)
                return;

            if (type == D.Chart2DTypeEnum.Pie)
            {
                // a pie's slices are the engine's series: one slice a category, one pie a model series
                ChartDataSeries first = group.ChartData.SeriesValues[0];
                for (int k = 0; k < data.PointCount; k++)
                {
                    D.ChartDataSeries slice = seriesList.AddNewSeries();
                    var y = new double[data.Series.Count];
                    for (int i = 0; i < y.Length; i++)
                        y[i] = data.Series[i][0].Count > k ? data.Series[i][0][k] : double.NaN;
                    slice.Y.CopyDataIn(Holes(y, eg.ChartData.Hole));
                    slice.X.CopyDataIn(Indexes(y.Length));
                    slice.Label = CategoryText(data.Categories[k]);
                    ApplySeriesStyle(slice, first, colors.Next(), group);
                    ApplyDataLabels(chart, groupIndex, seriesList.Count - 1, first, data, k, new[] { y[0] }, Total(data.Series[0][0]));
                }
                return;
            }

            bool numeric = IsXYType(type) && IsNumericCategories(data);
            double[] x = new double[data.PointCount];
            for (int k = 0; k < x.Length; k++)
                x[k] = numeric ? ToDouble(data.Categories[k]) : k + 1;
            if (!numeric && groupIndex == 0 && modelAxisX.AnnoMethod == Chart2DAnnotationMethod.Values)
            {
                // the categories name the points on the X axis
                D.Axis axisX = chart.ChartArea.AxisX;
                axisX.AnnoMethod = D.AnnotationMethodEnum.ValueLabels;
                axisX.ValueLabels.Clear();
                for (int k = 0; k < x.Length; k++)
                {
                    D.ValueLabel vl = axisX.ValueLabels.AddNewLabel();
                    vl.NumericValue = x[k];
                    vl.Text = CategoryText(data.Categories[k]);
                }
            }

            for (int i = 0; i < data.Series.Count; i++)
            {
                ChartDataSeries model = group.ChartData.SeriesValues[i];
                List<double>[] points = data.Series[i];
                D.ChartDataSeries s = seriesList.AddNewSeries();
                s.X.CopyDataIn(x);
                D.ChartDataArray[] ys = { s.Y, s.Y1, s.Y2, s.Y3 };
                for (int j = 0; j < points.Length && j < ys.Length; j++)
                    ys[j].CopyDataIn(Holes(points[j].ToArray(), eg.ChartData.Hole));
                s.Label = SeriesText(model);
                ApplySeriesStyle(s, model, colors.Next(), group);
                if (points.Length > 0)
                    ApplyDataLabels(chart, groupIndex, seriesList.Count - 1, model, data, -1, points[0].ToArray(), Total(points[0]));
            }
        }

        private static double[] Holes(double[] values, double hole)
        {
            for (int i = 0; i < values.Length; i++)
                if (double.IsNaN(values[i]))
                    values[i] = hole;
            return values;
        }

        private static double[] Indexes(int count)
        {
            var x = new double[count];
            for (int i = 0; i < count; i++)
                x[i] = i + 1;
            return x;
        }

        private static double Total(List<double> values)
        {
            double total = 0;
            foreach (double v in values)
                if (!double.IsNaN(v))
                    total += v;
            return total;
        }

        private static string CategoryText(object category)
        {
            if (category == null || category is DBNull)
                return string.Empty;
            if (category is IFormattable)
                return ((IFormattable)category).ToString(null, CultureInfo.CurrentCulture);
            return category.ToString();
        }

        private static string SeriesText(ChartDataSeries model)
        {
            if (model.Label != null)
                return model.Label;
            if (model.DataValues.Count > 0)
                return string.IsNullOrEmpty(model.DataValues[0].Name) ? model.DataValues[0].ValueExpression : model.DataValues[0].Name;
            return string.Empty;
        }

        private static void ApplySeriesStyle(D.ChartDataSeries s, ChartDataSeries model, Color auto, Chart2DGroup group)
        {
            s.Display = Map(model.Display, s.Display);
            s.LegendEntry = model.LegendEntry;
            s.FitType = Map(model.FitType, s.FitType);
            s.Offset = model.Offset;

            ChartLineStyle line = model.LineStyle;
            if (IsSet(line.Color) || IsSet(auto))
                s.LineStyle.Color = IsSet(line.Color) ? line.Color : auto;
            s.LineStyle.Pattern = Map(line.Pattern, s.LineStyle.Pattern);
            s.LineStyle.Thickness = Math.Max(1, ToPixels(line.Thickness));

            ChartSymbolStyle symbol = model.SymbolStyle;
            if (IsSet(symbol.Color) || IsSet(auto))
                s.SymbolStyle.Color = IsSet(symbol.Color) ? symbol.Color : auto;
            if (IsSet(symbol.OutlineColor))
                s.SymbolStyle.OutlineColor = symbol.OutlineColor;
            s.SymbolStyle.OutlineWidth = ToPixels(symbol.OutlineWidth);
            s.SymbolStyle.Shape = Map(symbol.Shape, s.SymbolStyle.Shape);
            s.SymbolStyle.Size = ToPixels(symbol.Size);

            ChartFillStyle fill = model.FillStyle;
            s.FillStyle.FillType = Map(fill.FillType, s.FillStyle.FillType);
            if (IsSet(fill.Color1) || IsSet(auto))
                s.FillStyle.Color1 = IsSet(fill.Color1) ? fill.Color1 : auto;
            if (IsSet(fill.Color2))
                s.FillStyle.Color2 = fill.Color2;
            s.FillStyle.GradientStyle = Map(fill.GradientStyle, s.FillStyle.GradientStyle);
            s.FillStyle.HatchStyle = Map(fill.HatchStyle, s.FillStyle.HatchStyle);
            s.FillStyle.Alpha = fill.Alpha;
        }

        /// <summary>
        /// A series' data label becomes an engine label on each of its points (or on the given point), its text's
        /// tags replaced: {#YVAL} the value, {#TEXT} the point's category, {%YVAL} its share of the series' total,
        /// {#XVAL} the point's X.
        /// </summary>
        private static void ApplyDataLabels(D.DorviRo chart, int groupIndex, int seriesIndex, ChartDataSeries model,
            EvaluatedData data, int category, double[] values, double total)
        {
            ChartDataLabel label = model.DataLabel;
            if (!label.Visible || string.IsNullOrEmpty(label.Text))
                return;
            int filter = Math.Max(1, label.Filter);
            for (int p = 0; p < values.Length; p += filter)
            {
                if (double.IsNaN(values[p]))
                    continue;
                int k = category >= 0 ? category : p;
                string text = label.Text
                    .Replace("{#YVAL}", values[p].ToString("G", CultureInfo.CurrentCulture))
                    .Replace("{#XVAL}", (k + 1).ToString(CultureInfo.CurrentCulture))
                    .Replace("{#TEXT}", k < data.Categories.Count ? CategoryText(data.Categories[k]) : string.Empty)
                    .Replace("{%YVAL}", total == 0 ? string.Empty : (values[p] / total).ToString("P0", CultureInfo.CurrentCulture));
                D.Label l = chart.ChartLabels.LabelsCollection.AddNewLabel();
                l.Text = text;
                l.AttachMethod = D.AttachMethodEnum.DataIndex;
                l.AttachMethodData.GroupIndex = groupIndex;
                l.AttachMethodData.SeriesIndex = seriesIndex;
                l.AttachMethodData.PointIndex = p;
                l.Compass = Map(label.Compass, l.Compass);
                l.Offset = ToPixels(label.Offset);
                l.Connected = label.Connected;
                ApplyStyle(l.Style, label.Style);
                l.Visible = true;
            }
        }

        /// <summary>
        /// The colours of series whose styles set none: the field's palette (ColorGeneration Palette), else the
        /// field's DataColor for the first series and the engine's theme colours (the chart's ColorGeneration) for
        /// the others (Color.Empty: the colour the engine gave the new series).
        /// </summary>
        private class SeriesColors
        {
            private readonly List<Color> _palette = new List<Color>();
            private readonly Color _dataColor;
            private int _next;

            public SeriesColors(ChartField field)
            {
                _dataColor = field.DataColor;
                if (field.ColorGeneration == ChartColorGeneration.Palette && !string.IsNullOrEmpty(field.Palette))
                {
                    foreach (string part in field.Palette.Split(';', ',', '|'))
                    {
                        Color c;
                        if (TryParseColor(part.Trim(), out c))
                            _palette.Add(c);
                    }
                }
            }

            public Color Next()
            {
                int i = _next++;
                if (_palette.Count > 0)
                    return _palette[i % _palette.Count];
                return i == 0 ? _dataColor : Color.Empty;
            }
        }

        internal static bool TryParseColor(string text, out Color color)
        {
            color = Color.Empty;
            if (string.IsNullOrEmpty(text))
                return false;
            try
            {
                int argb;
                if (text.StartsWith("0x", StringComparison.OrdinalIgnoreCase)
                    && int.TryParse(text.Substring(2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out argb))
                    color = Color.FromArgb(argb);
                else
                    color = ColorTranslator.FromHtml(text);
            }
            catch (Exception)
            {
                return false;
            }
            return !color.IsEmpty;
        }

        #endregion

        #region titles, legend, area, axes, styles

        private static void ApplyTitle(D.Title title, ChartTitle model)
        {
            title.Visible = model.Visible;
            title.Text = model.Text;
            title.Compass = Map(model.Compass, title.Compass);
            var image = model.Image as Image;
            if (image != null)
                title.Image = image;
            ApplyStyle(title.Style, model.Style);
        }

        private static void ApplyLegend(D.Legend legend, ChartLegend model)
        {
            legend.Visible = model.Visible;
            legend.Text = model.Text;
            legend.Compass = Map(model.Compass, legend.Compass);
            legend.Orientation = Map(model.Orientation, legend.Orientation);
            legend.Reversed = model.Legend2DReversed;
            ApplyStyle(legend.Style, model.Style);
        }

        private static void ApplyArea(D.Area area, Chart2DArea model)
        {
            area.Visible = model.Visible;
            area.Inverted = model.Inverted;
            ApplyStyle(area.Style, model.Style);
            ApplyAxis(area.AxisX, model.AxisX);
            ApplyAxis(area.AxisY, model.AxisY);
            ApplyAxis(area.AxisY2, model.AxisY2);

            Chart2DPlotArea plot = model.PlotArea;
            D.PlotArea ep = area.PlotArea;
            ep.Boxed = plot.Boxed;
            ep.Opaque = plot.Opaque;
            if (IsSet(plot.BackColor))
                ep.BackColor = plot.BackColor;
            if (IsSet(plot.BackColor2))
                ep.BackColor2 = plot.BackColor2;
            if (IsSet(plot.ForeColor))
                ep.ForeColor = plot.ForeColor;
            ep.GradientStyle = Map(plot.GradientStyle, ep.GradientStyle);
            ep.HatchStyle = Map(plot.HatchStyle, ep.HatchStyle);
            ep.View3D.Depth = plot.View3D.Depth;
            ep.View3D.Elevation = plot.View3D.Elevation;
            ep.View3D.Rotation = plot.View3D.Rotation;
            ep.View3D.Shading = Map(plot.View3D.Shading, ep.View3D.Shading);
        }

        private static void ApplyAxis(D.Axis axis, Chart2DAxis model)
        {
            ApplyScale(axis, model);
            axis.Text = model.Title;
            axis.Reversed = model.Reversed;
            axis.AutoOrigin = model.AutoOrigin;
            if (!model.AutoOrigin)
                axis.Origin = model.Origin;
            axis.IsLogarithmic = model.IsLogarithmic;
            axis.LogarithmicBase = model.LogarithmicBase;
            axis.AnnoMethod = Map(model.AnnoMethod, axis.AnnoMethod);
            axis.AnnotationRotation = model.AnnoRotation;
            axis.Compass = Map(model.Compass, axis.Compass);
            axis.OnTop = model.OnTop;
            axis.Thickness = Math.Max(0, ToPixels(model.Thickness));
            axis.TickMajor = Map(model.TickMajor, axis.TickMajor);
            axis.TickMinor = Map(model.TickMinor, axis.TickMinor);
            axis.TickLabels = Map(model.TickLabels, axis.TickLabels);
            axis.Rotation = Map(model.Rotation, axis.Rotation);
            if (IsSet(model.ForeColor))
                axis.ForeColor = model.ForeColor;
            Font font = model.Font == null ? null : model.Font.Font;
            if (font != null)
                axis.Font = font;
            ApplyGrid(axis.GridMajor, model.GridMajor);
            ApplyGrid(axis.GridMinor, model.GridMinor);
        }

        /// <summary>
        /// An axis' visibility, scale and annotation format: a 2D (C1.Win.DorviRo.Axis) or 3D (C1.Win.VeldeRix.Chart3DAxis)
        /// engine axis, which name these members alike.
        /// </summary>
        private static void ApplyScale(dynamic axis, ChartAxis model)
        {
            axis.Visible = model.Visible;
            axis.AutoMin = model.AutoMin;
            if (!model.AutoMin)
                axis.Min = model.Min;
            axis.AutoMax = model.AutoMax;
            if (!model.AutoMax)
                axis.Max = model.Max;
            axis.AutoMajor = model.AutoMajor;
            if (!model.AutoMajor)
                axis.UnitMajor = model.UnitMajor;
            axis.AutoMinor = model.AutoMinor;
            if (!model.AutoMinor)
                axis.UnitMinor = model.UnitMinor;
            axis.AnnoFormat = Map(model.AnnoFormat, axis.AnnoFormat);
            if (!string.IsNullOrEmpty(model.AnnoFormatString))
                axis.AnnoFormatString = model.AnnoFormatString;
        }

        private static void ApplyGrid(D.ChartGridStyle grid, Chart2DGridStyle model)
        {
            grid.Visible = model.Visible;
            grid.AutoSpace = model.AutoSpacing;
            if (!model.AutoSpacing)
                grid.Spacing = model.Spacing;
        }

        private static void ApplyLabelArrangement(D.ChartLabels labels, ChartLabels model)
        {
            ChartAutoLabelArrangement arrange = model.AutoArrangement;
            labels.AutoArrangement.Method = Map(arrange.Method, labels.AutoArrangement.Method);
            labels.AutoArrangement.Options = Map(arrange.Options, labels.AutoArrangement.Options);
        }

        /// <summary>
        /// Copies a model style (its own values, or those it inherits) to an engine style: the 2D engine's
        /// C1.Win.DorviRo.Style or the 3D engine's C1.Win.VeldeRix.Style, which have the same members.
        /// </summary>
        private static void ApplyStyle(dynamic style, ChartStyle model)
        {
            if (model == null)
                return;
            if (!model.BackColor.IsEmpty)
                style.BackColor = model.BackColor;
            if (!model.BackColor2.IsEmpty)
                style.BackColor2 = model.BackColor2;
            if (!model.ForeColor.IsEmpty)
                style.ForeColor = model.ForeColor;
            Font font = model.Font == null ? null : model.Font.Font;
            if (font != null)
                style.Font = font;
            style.Opaque = model.Opaque;
            style.Autowrap = model.Autowrap;
            style.GradientStyle = Map(model.GradientStyle, style.GradientStyle);
            style.HatchStyle = Map(model.HatchStyle, style.HatchStyle);
            style.HorizontalAlignment = Map(model.HorizontalAlignment, style.HorizontalAlignment);
            style.VerticalAlignment = Map(model.VerticalAlignment, style.VerticalAlignment);
            style.ImageAlignment = Map(model.ImageAlignment, style.ImageAlignment);
            style.Rotation = Map(model.Rotation, style.Rotation);

            ChartBorder border = model.Border;
            if (border != null)
            {
                style.Border.BorderStyle = Map(border.BorderStyle, style.Border.BorderStyle);
                if (IsSet(border.Color))
                    style.Border.Color = border.Color;
                style.Border.Thickness = Math.Max(0, ToPixels(border.Thickness));
            }
        }

        #endregion

        #region 3D

        /// <summary>
        /// Sets the 3D engine's chart from the field's 3D model: the first chart group's type and data (the stored grid
        /// of values laid out as the data's layout says: a regular grid from its origins and steps, an irregular one
        /// from its origins and each row's and column's step, or the stored point series), its bars, contours,
        /// elevation and surface; the area's view and axes; titles, legend and styles.
        /// </summary>
        internal static void Build3D(V.VeldeRix chart, ChartField field)
        {
            chart.UseGrayscale = field.UseGrayscale;
            chart.UseAntiAliasedGraphics = field.UseAntiAliasedGraphics;
            chart.UseAntiAliasedText = field.UseAntiAliasedText;
            ApplyStyle(chart.Style, field.DefaultStyle);
            ApplyTitle3D(chart.Header, field.Header);
            ApplyTitle3D(chart.Footer, field.Footer);
            ChartLegend legend = field.Legend;
            chart.Legend.Visible = legend.Visible;
            chart.Legend.Compass = Map(legend.Compass, chart.Legend.Compass);
            chart.Legend.Orientation = Map(legend.Orientation, chart.Legend.Orientation);
            chart.Legend.Type = Map(legend.Legend3DType, chart.Legend.Type);
            chart.Legend.Separator = Map(legend.Legend3DSeparator, chart.Legend.Separator);
            if (!string.IsNullOrEmpty(legend.Legend3DFormatString))
                chart.Legend.FormatString = legend.Legend3DFormatString;
            ApplyStyle(chart.Legend.Style, legend.Style);

            Chart3DArea area = field.ChartArea3D;
            ApplyStyle(chart.ChartArea.Style, area.Style);
            ApplyAxis3D(chart.ChartArea.AxisX, area.AxisX);
            ApplyAxis3D(chart.ChartArea.AxisY, area.AxisY);
            ApplyAxis3D(chart.ChartArea.AxisZ, area.AxisZ);
            Chart3DView view = area.View;
            V.Chart3DView ev = chart.ChartArea.View;
            ev.RotationX = view.RotationX;
            ev.RotationY = view.RotationY;
            ev.RotationZ = view.RotationZ;
            ev.Perspective = view.Perspective;
            ev.ViewportScale = view.ViewportScale;
            ev.ViewportHorizontalShift = view.ViewportHorizontalShift;
            ev.ViewportVerticalShift = view.ViewportVerticalShift;
            ev.XScale = view.XScale;
            ev.YScale = view.YScale;
            ev.AutoFit = view.AutoFit;
            ev.Boxed = view.Boxed;
            if (IsSet(view.BackColor))
                ev.BackColor = view.BackColor;
            if (IsSet(view.ForeColor))
                ev.ForeColor = view.ForeColor;
            ev.Ceiling.IsContoured = view.Ceiling.IsContoured;
            ev.Ceiling.IsZoned = view.Ceiling.IsZoned;
            ev.Floor.IsContoured = view.Floor.IsContoured;
            ev.Floor.IsZoned = view.Floor.IsZoned;

            Chart3DGroup group = field.ChartGroups3D.Group0;
            V.Chart3DGroup eg = chart.ChartGroups[0];
            eg.ChartType = Map(group.ChartType, eg.ChartType);
            Chart3DContour contour = group.Contour;
            eg.Contour.IsContoured = contour.IsContoured;
            eg.Contour.IsZoned = contour.IsZoned;
            eg.Contour.ContourMethod = Map(contour.ContourMethod, eg.Contour.ContourMethod);
            eg.Contour.ZoneMethod = Map(contour.ZoneMethod, eg.Contour.ZoneMethod);
            Chart3DBar bar = group.Bar;
            eg.Bar.ColumnWidth = bar.ColumnWidth;
            eg.Bar.RowWidth = bar.RowWidth;
            eg.Bar.Origin = bar.Origin;
            eg.Bar.ColumnFormat = Map(bar.ColumnFormat, eg.Bar.ColumnFormat);
            eg.Bar.RowFormat = Map(bar.RowFormat, eg.Bar.RowFormat);
            Chart3DElevation elevation = group.Elevation;
            eg.Elevation.DropLines = elevation.DropLines;
            eg.Elevation.IsMeshed = elevation.IsMeshed;
            eg.Elevation.IsShaded = elevation.IsShaded;
            eg.Elevation.Transparency = elevation.Transparency;
            if (IsSet(elevation.MeshTopColor))
                eg.Elevation.MeshTopColor = elevation.MeshTopColor;
            if (IsSet(elevation.MeshBottomColor))
                eg.Elevation.MeshBottomColor = elevation.MeshBottomColor;
            if (IsSet(elevation.ShadedTopColor))
                eg.Elevation.ShadedTopColor = elevation.ShadedTopColor;
            if (IsSet(elevation.ShadedBottomColor))
                eg.Elevation.ShadedBottomColor = elevation.ShadedBottomColor;
            Chart3DSurface surface = group.Surface;
            eg.Surface.IsRowMeshShowing = surface.IsRowMeshShowing;
            eg.Surface.IsColumnMeshShowing = surface.IsColumnMeshShowing;
            eg.Surface.RowMeshFilter = Math.Max(1, surface.RowMeshFilter);
            eg.Surface.ColumnMeshFilter = Math.Max(1, surface.ColumnMeshFilter);

            V.Chart3DDataSet set = DataSet3D((Chart3DData)group.ChartData);
            if (set != null)
                eg.ChartData.Set = set;
            if (set != null && contour.NumLevels > 0)
                eg.Contour.NumLevels = contour.NumLevels;
        }

        /// <summary>
        /// The engine's data set for the model's data: its layout over the stored values.
        /// </summary>
        internal static V.Chart3DDataSet DataSet3D(Chart3DData data)
        {
            Chart3DUnboundData stored = data.UnboundData;
            if (data.Layout == Chart3DDataLayout.PointData)
            {
                var points = new V.Chart3DDataSetPoint();
                foreach (Chart3DPointSeries series in stored.PointSet.SeriesCollection)
                {
                    var s = new V.Chart3DPointSeries();
                    var list = new List<V.Chart3DPoint>();
                    foreach (Chart3DPoint p in series.Points)
                        list.Add(new V.Chart3DPoint(p.X, p.Y, p.Z));
                    s.Points = list.ToArray();
                    points.SeriesCollection.Add(s);
                }
                return points.SeriesCollection.Count == 0 ? null : points;
            }

            double[,] z = stored.GridSet.Values;
            if (z == null || z.Length == 0)
                return null;
            if (data.Layout == Chart3DDataLayout.IrGridData)
            {
                Chart3DIrGridData ir = data.IrGridData;
                return new V.Chart3DDataSetIrGrid(Steps(ir.ColumnOrigin, ir.ColumnDeltaArray, z.GetLength(0)),
                    Steps(ir.RowOrigin, ir.RowDeltaArray, z.GetLength(1)), z);
            }
            Chart3DGridData grid = data.GridData;
            return new V.Chart3DDataSetGrid(grid.ColumnOrigin, grid.RowOrigin, grid.ColumnDelta, grid.RowDelta, z);
        }

        // an irregular grid's coordinates: the origin, then each step (a missing step is 1)
        private static double[] Steps(double origin, double[] deltas, int count)
        {
            var values = new double[count];
            for (int i = 0; i < count; i++)
                values[i] = i == 0 ? origin : values[i - 1] + (deltas != null && i - 1 < deltas.Length ? deltas[i - 1] : 1);
            return values;
        }

        private static void ApplyTitle3D(V.Title title, ChartTitle model)
        {
            title.Visible = model.Visible;
            title.Text = model.Text;
            title.Compass = Map(model.Compass, title.Compass);
            ApplyStyle(title.Style, model.Style);
        }

        private static void ApplyAxis3D(V.Chart3DAxis axis, Chart3DAxis model)
        {
            ApplyScale(axis, model);
            axis.Title = model.Title;
            axis.AnnoMethod = Map(model.AnnoMethod, axis.AnnoMethod);
            axis.AnnoPosition = Map(model.AnnoPosition, axis.AnnoPosition);
            axis.AnnoRotated = model.AnnoRotated;
            axis.MajorGrid.IsOnXYPlane = model.MajorGrid.IsOnXYPlane;
            axis.MajorGrid.IsOnXZPlane = model.MajorGrid.IsOnXZPlane;
            axis.MajorGrid.IsOnYZPlane = model.MajorGrid.IsOnYZPlane;
        }

        #endregion

        #region helpers

        internal static int ToPixels(double twips)
        {
            return (int)Math.Round(twips / c_TwipsPerPixel);
        }

        private static bool IsSet(Color c)
        {
            return !c.IsEmpty && c.A != 0;
        }

        /// <summary>
        /// The model's enums name the engine's members (a flags value its members joined): an engine value of the
        /// same name, else the given one.
        /// </summary>
        internal static T Map<T>(Enum value, T otherwise) where T : struct
        {
            T result;
            if (value == null || !Enum.TryParse(value.ToString(), out result))
                return otherwise;
            // a name the engine lacks parses only as a number: not an engine value (unless the enum is flags)
            return Enum.IsDefined(typeof(T), result) || IsFlags(typeof(T)) ? result : otherwise;
        }

        private static bool IsFlags(Type t)
        {
            return t.IsDefined(typeof(FlagsAttribute), false);
        }

        #endregion
    }
}
