using System;
using System.Collections.Generic;
#if WINFORMS
using C1.Win.FlexReport.ScriptEngine;
using C1.Win.BeldaTor.Serialization;
using Series = C1.Win.FlexReport.FlexChart.Series;
using C1.Win.BeldaTor;
// the plot margin is the document library's Thickness (twips)
using Thickness = C1.Win.Interop.Thickness;
using DocumentChart = C1.Win.BeldaTor.FlexChart;
using DocumentUtils = C1.Win.BeldaTor.Utils;
#else
using C1.Xaml.FlexReport.ScriptEngine;
using Windows.UI.Xaml;
using C1.Xaml.Document.Serialization;
using Series = C1.Xaml.FlexReport.FlexChart.Series;
using C1.Xaml.Document;
using DocumentChart = C1.Xaml.Document.FlexChart;
using DocumentUtils = C1.Xaml.Document.Utils;
#endif
using DorviRo;
using System.ComponentModel;

#if WINFORMS
namespace C1.Win.FlexReport
#else
namespace C1.Xaml.FlexReport
#endif
{
    public class FlexChartField : FlexChartFieldBase
    {
        /// <summary>
        /// Constant defining default PlotMargin.
        /// </summary>
        static readonly Thickness c_DefPlotMargin = new Thickness();
        private const bool c_DefRotated = false;
        private const Stacking c_DefStacking = Stacking.None;
        private const ChartType c_DefChartType = ChartType.Column;

        private FlexChart.DataGroupCollection _categoryGroups;
        private FlexChart.DataGroupCollection _seriesGroups;
        private FlexChart.SeriesCollection _series;
        private string _xLabelExpression;
        private FlexChart.Axis _axisX;
        private FlexChart.Axis _axisY;
        private FlexChart.DataLabel _dataLabel;
        private FlexChart.ChartOptions _options;
        private Thickness _plotMargin;
        private bool _rotated;
        private Stacking _stacking;
        private ChartType _chartType;

        #region Reporting - Draw FlexChartField
        internal const string c_SeriesLabelsDelimiter = " - ";
        internal const string c_CategoryLabelsDelimiter = " - ";

        private class ChartData
        {
            public List<object> DataSource = new List<object>();
            public List<FieldSeriesData> SeriesData = new List<FieldSeriesData>();
        }

        private class SeriesColumn
        {
            public DataType? DataType;
            public List<double> Values = new List<double>();
        }

        private class FieldSeriesData
        {
            public Series FieldSeries;
            public List<ChartSeriesData> ChartSerieses = new List<ChartSeriesData>();
        }

        private class ChartSeriesData
        {
            public DocumentChart.Series Series;
            public object[] Values;
            public SortInfo[] Sorting;
            public List<SeriesColumn> Columns = new List<SeriesColumn>();

            public class SortInfo
            {
                public SortEnum Sort;
                public object Value;
            }
        }

        private abstract class ChartSeriesBuilder
        {
            // A C# identifier begins with a letter or underscore and can contain letters, underscores and digits.
            static bool IsIdentStartChar(char c)
            {
                return c == '_' || Char.IsLetter(c);
            }
            static bool IsIdentChar(char c)
            {
                return c == '_' || c == '.' || Char.IsLetterOrDigit(c);
            }

            public List<Series> FieldSeries = new List<Series>();
            public abstract void Build(FlexChartField field, ChartData data, bool buildChartDataSource);
            /// <summary>
            /// Derives a default series name from the Y expression. Examples: "Sum(Amount)" gives
            /// "Sum", and "=Order.Total * 2" gives "Order.Total" because dots are kept. "123" gives
            /// null because a digit cannot start a name. A bracketed expression is returned
            /// unbracketed.
            /// </summary>
            protected string GetSeriesTextFromYExpression(string yExpression)
            {
                if (string.IsNullOrEmpty(yExpression))
                    return null;
                if (StringParser.IsBracket(yExpression))
                    return StringParser.Unbracket(yExpression);
                int pos = 0;
                while (pos < yExpression.Length && !IsIdentStartChar(yExpression[pos]))
                    ++pos;
                if (pos >= yExpression.Length)
                    return null;
                int startPos = pos;
                while (pos < yExpression.Length && IsIdentChar(yExpression[pos]))
                    ++pos;
                return yExpression.Substring(startPos, pos - startPos);
            }

            protected class CompiledExpressions
            {
                public class SeriesExpressionsInfo
                {
                    public ExpressionInfo X;
                    public ExpressionInfo[] Y;
                }

                public ExpressionInfo DataLabelExpression;
                public List<SeriesExpressionsInfo> SeriesExpressions;

                /// <summary>
                /// All expressions are parsed before any record is read, so a bad expression throws
                /// before any data is added. The message names the expression and the series, and
                /// for Y expressions also the index.
                /// </summary>
                public CompiledExpressions(
                    ReportScriptContext sc,
                    List<Series> FieldSeries,
                    string dataLabelExpression)
                {
                    SeriesExpressions = new List<SeriesExpressionsInfo>();

                    if (!string.IsNullOrEmpty(dataLabelExpression))
                    {
                        DataLabelExpression = sc.Parse(dataLabelExpression);
                        if (DataLabelExpression == null)
                            throw new Exception(string.Format(Strings.FlexChartFieldInvalidDataLabelExpression, dataLabelExpression));
                    }

                    for (int i = 0; i < FieldSeries.Count; ++i)
                    {
                        var fs = FieldSeries[i];
                        ExpressionInfo xExpr = null;
                        if (!string.IsNullOrEmpty(fs.XExpression))
                        {
                            xExpr = sc.Parse(fs.XExpression);
                            if (xExpr == null)
                                throw new Exception(string.Format(Strings.FlexChartFieldInvalidSeriesXExpression, fs.XExpression, fs.Name));
                        }
                        var yExpr = new ExpressionInfo[fs.YExpressions.Length];
                        for (int j = 0; j < yExpr.Length; ++j)
                        {
                            yExpr[j] = sc.Parse(fs.YExpressions[j]);
                            if (yExpr[j] == null)
                                throw new Exception(string.Format(Strings.FlexChartFieldInvalidSeriesYExpression, fs.YExpressions[j], j, fs.Name));
                        }
                        SeriesExpressions.Add(new SeriesExpressionsInfo { X = xExpr, Y = yExpr });
                    }
                }
            }

            /// <summary>
            /// Null stays null, dates are kept and numbers become double. Anything else becomes its
            /// text form from the script context.
            /// </summary>
            protected static object GetXLabelValue(ReportScriptContextBase sc, object v)
            {
                if (DocumentUtils.IsNull(v))
                    return null;
                if (v is DateTime)
                    return v;
                if (DocumentUtils.IsNumber(v))
                    return DocumentUtils.AsNumber(v);
                return sc.ValueToString(v);
            }

            /// <summary>
            /// The first date or number seen fixes the column's DataType, and later values of
            /// another kind do not change it. Dates are stored as OLE Automation dates. Null, text
            /// and failed evaluations become NaN, which leaves a gap in the series.
            /// </summary>
            private static void AddSeriesValue(ReportScriptContextBase sc, object v, SeriesColumn seriesColumn)
            {
                double dv;
                if (v is DateTime)
                {
                    if (!seriesColumn.DataType.HasValue)
                        seriesColumn.DataType = DataType.Date;
                    dv = ((DateTime)v).ToOADate();
                }
                else
                    if (DocumentUtils.IsNumber(v))
                {
                    if (!seriesColumn.DataType.HasValue)
                        seriesColumn.DataType = DataType.Number;
                    dv = DocumentUtils.AsNumber(v);
                }
                else
                    dv = Double.NaN;
                seriesColumn.Values.Add(dv);
            }

            protected static void AddSeriesValue(ReportScriptContextBase sc, Expression expression, SeriesColumn seriesColumn)
            {
                object v;
                if (!sc.Evaluate(expression, null, out v))
                    v = null;
                AddSeriesValue(sc, v, seriesColumn);
            }

            protected static void AddSeriesValue(ReportScriptContextBase sc, string expression, SeriesColumn seriesColumn)
            {
                object v;
                if (!sc.Evaluate(expression, null, out v))
                    v = null;
                AddSeriesValue(sc, v, seriesColumn);
            }
        }

        abstract class DataHandlerBuilder : ChartSeriesBuilder
        {
            protected void Build(FlexChartField field, DataHandler dh, ChartData data, bool buildChartDataSource)
            {
                // The walk always starts at the first record and reads every record up to EOF.
                dh.MoveFirst();

                var sc = field.ParentReport.ScriptContext;
                var compiledExpressions = new CompiledExpressions(
                    sc, 
                    FieldSeries,
                    buildChartDataSource ? field.XLabelExpression : null);

                // data.SeriesData may already hold entries from an earlier builder, so this
                // builder's entries start at index seriesCount.
                int seriesCount = data.SeriesData.Count;
                for (int i = 0; i < FieldSeries.Count; ++i)
                {
                    var fs = FieldSeries[i];
                    var cExpressions = compiledExpressions.SeriesExpressions[i];
                    var fsData = new FieldSeriesData();
                    fsData.FieldSeries = fs;
                    var csData = new ChartSeriesData();
                    csData.Series = new DocumentChart.Series();
#if !WINFORMS
                    csData.Series.TrendLineCalculator = (fs as FlexChart.TrendLine)?.TrendLineCalculator;
#endif
                    csData.Series.Hyperlink = fs.Hyperlink.Build();
                    csData.Series.Text = fs.Label.Value;
                    if (string.IsNullOrEmpty(csData.Series.Text))
                        csData.Series.Text = GetSeriesTextFromYExpression(fs.YExpression);
                    // Column 0 holds the first Y value and column 1 is the X slot, filled only when
                    // the series has an X expression. Columns for the extra Y values follow.
                    csData.Columns.Add(new SeriesColumn());
                    csData.Columns.Add(new SeriesColumn());
                    for (int j = 1; j < cExpressions.Y.Length; ++j)
                        csData.Columns.Add(new SeriesColumn());
                    fs.CopyTo(csData.Series);
                    fsData.ChartSerieses.Add(csData);
                    data.SeriesData.Add(fsData);
                }

                while (!dh.EOF())
                {
                    if (compiledExpressions.DataLabelExpression != null)
                    {
                        object v;
                        sc.Evaluate(compiledExpressions.DataLabelExpression.Expression, null, out v);
                        data.DataSource.Add(GetXLabelValue(sc, v));
                    }
                    for (int i = 0; i < FieldSeries.Count; ++i)
                    {
                        var cExpressions = compiledExpressions.SeriesExpressions[i];
                        // Each record adds one value to every column of the single chart series
                        // built above for field series i.
                        ChartSeriesData csData = data.SeriesData[seriesCount + i].ChartSerieses[0];
                        if (cExpressions.X != null)
                            AddSeriesValue(sc, cExpressions.X.Expression, csData.Columns[1]);

                        AddSeriesValue(sc, cExpressions.Y[0].Expression, csData.Columns[0]);
                        for (int j = 1; j < cExpressions.Y.Length; ++j)
                            AddSeriesValue(sc, cExpressions.Y[j].Expression, csData.Columns[j + 1]);
                    }
                    dh.MoveNext();
                }
            }
        }

        class ParentDataScopeBuilder : DataHandlerBuilder
        {
            public override void Build(FlexChartField field, ChartData data, bool buildChartDataSource)
            {
                var dh = field.ParentReport.CurrentDataScope.DataHandler;
                // The holder spans the whole walk, which moves the shared parent handler from the
                // first record to EOF.
                using (new BookmarkHolder(dh))
                {
                    Build(field, dh, data, buildChartDataSource);
                }
            }
        }

        class DataSourceBuilder : DataHandlerBuilder
        {
            public DataSource DataSource;

            public override void Build(FlexChartField field, ChartData data, bool buildChartDataSource)
            {
                var report = field.ParentReport;
                // Open and Close are paired through the outer finally, and the pushed scope is
                // popped before Close runs.
                DataSource.Open(null);

                try
                {
                    DataScope scope = new DataHandlerDataScope(DataSource.DataHandler, DataSource, DataSource.Name);
                    report.PushDataScope(scope);

                    try
                    {
                        Build(field, scope.DataHandler, data, buildChartDataSource);
                    }
                    finally
                    {
                        report.PopDataScope();
                    }
                }
                finally
                {
                    DataSource.Close();
                }
            }
        }

        class AggregateBuilder : ChartSeriesBuilder
        {
            ChartData _data;
            FlexChartField _field;
            DataHandler _baseDataHandler;
            BraneLia _report;
            ReportScriptContextBase _scriptContext;

            /// <summary>
            /// Category groups come first, then series groups, and ProcessGroup relies on this
            /// order. An empty sort expression falls back to the group expression.
            /// </summary>
            GroupDefList GetGroupDefList()
            {
                GroupDefList groupDefs = new GroupDefList();
                foreach (var group in _field.CategoryGroups)
                {
                    groupDefs.Add(new GroupDef()
                    {
                        Source = group,
                        GroupName = group.Name,
                        Expression = group.GroupExpression,
                        Sorting = group.Sort,
                        SortExpression = string.IsNullOrEmpty(group.SortExpression) ? group.GroupExpression : group.SortExpression,
                        FilterExpression = group.FilterExpression,
                        FilterOutValue = group.FilterOutName
                    });
                }

                foreach (var group in _field.SeriesGroups)
                {
                    groupDefs.Add(new GroupDef()
                    {
                        Source = group,
                        GroupName = group.Name,
                        Expression = group.GroupExpression,
                        Sorting = group.Sort,
                        SortExpression = string.IsNullOrEmpty(group.SortExpression) ? group.GroupExpression : group.SortExpression,
                        FilterExpression = group.FilterExpression,
                        FilterOutValue = group.FilterOutName
                    });
                }
                return groupDefs;
            }

            /// <summary>
            /// Returns the first chart series whose Values equal groupValues starting at index, or
            /// null when none match. A series with no values matches at once.
            /// </summary>
            ChartSeriesData FindChartSeries(List<ChartSeriesData> chartSerieses, object[] groupValues, int index)
            {
                foreach (var chartSeries in chartSerieses)
                {
                    int j = 0;
                    for (j = 0; j < chartSeries.Values.Length; ++j)
                        if (!DocumentUtils.AreObjectsEqual(chartSeries.Values[j], groupValues[index + j]))
                            break;
                    if (j >= chartSeries.Values.Length)
                        return chartSeries;
                }
                return null;
            }

            /// <summary>
            /// Orders chart series by their series-group sort values, outermost group first, and
            /// skips levels whose Sort is None. Ties return 0. List.Sort is not stable, so tied
            /// series may change order. Both sides are expected to have Sorting arrays of the same
            /// length.
            /// </summary>
            class ChartSeriesesComparer : IComparer<ChartSeriesData>
            {
                public ReportScriptContextBase ScriptContext;

                public int Compare(ChartSeriesData x, ChartSeriesData y)
                {
                    for (int i = 0; i < x.Sorting.Length; ++i)
                    {
                        if (x.Sorting[i].Sort != SortEnum.NoSort)
                        {
                            int c = ScriptContext.ScriptEngine.Compare(x.Sorting[i].Value, y.Sorting[i].Value);
                            if (c != 0)
                            {
                                if (x.Sorting[i].Sort == SortEnum.Descending)
                                    c = -c;
                                return c;
                            }
                        }
                    }
                    return 0;
                }
            }

            void ProcessGroup(int groupIndex, GroupNode groupNode, object[] groupValues, ChartSeriesData.SortInfo[] sortInfo)
            {
                FlexChart.DataGroup dataGroup;
                // groupIndex counts the category levels first and then the series levels, the same
                // order GetGroupDefList uses.
                if (groupIndex < _field.CategoryGroups.Count)
                    dataGroup = _field.CategoryGroups[groupIndex];
                else
                    dataGroup = _field.SeriesGroups[groupIndex - _field.CategoryGroups.Count];

                // Every pushed scope is popped in the finally block, even when evaluation throws.
                var scope = new GroupDataScope(dataGroup, dataGroup.Name, groupNode, _baseDataHandler);
                _scriptContext.PushDataScope(scope);

                try
                {
                    groupValues[groupIndex] = groupNode.Value;
                    sortInfo[groupIndex] = new ChartSeriesData.SortInfo
                    {
                        Value = groupNode.SortExpressionValue,
                        Sort = dataGroup.Sort
                    };

                    // The category label is added when the walk reaches the last category level,
                    // before it descends into series groups. The leaves below therefore already
                    // see it in DataSource when they compute their index. With no series groups
                    // this level is also the leaf, and the label is still added before the values.
                    // With no category groups this branch never runs, and Build adds a single
                    // label instead.
                    if (groupIndex == _field.CategoryGroups.Count - 1)
                    {
                        if (string.IsNullOrEmpty(_field.XLabelExpression))
                        {
                            string label = _scriptContext.ValueToString(groupValues[0]);
                            for (int i = 1; i < _field.CategoryGroups.Count; ++i)
                                label += c_CategoryLabelsDelimiter + _scriptContext.ValueToString(groupValues[i]);
                            // Levels are joined with " - ", e.g. "East" and "North" give "East -
                            // North".
                            _data.DataSource.Add(GetXLabelValue(_scriptContext, label));
                        }
                        else
                        {
                            // Positions the base handler on the group's first record so the label
                            // expression is evaluated there.
                            _baseDataHandler.SetBookmark(groupNode.List.GetFirstRecord());
                            object v;
                            _scriptContext.Evaluate(_field.XLabelExpression, String.Empty, out v);
                            // The result is converted to text first, so labels from this path are
                            // always strings.
                            _data.DataSource.Add(GetXLabelValue(_scriptContext, _scriptContext.ValueToString(v)));
                        }
                    }

                    // Leaf level: adds one value per field series for this category and
                    // series-group combination.
                    if (groupIndex == _field.CategoryGroups.Count + _field.SeriesGroups.Count - 1)
                    {
                        // Positions the base handler on the group's first record before the Y
                        // expressions are evaluated in this group's scope.
                        _baseDataHandler.SetBookmark(groupNode.List.GetFirstRecord());

                        // Find/Create FieldSeriesData
                        for (int i = 0; i < FieldSeries.Count; ++i)
                        {
                            var fs = FieldSeries[i];
                            FieldSeriesData fsData = _data.SeriesData.Find((item) => item.FieldSeries == fs);
                            if (fsData == null)
                            {
                                fsData = new FieldSeriesData();
                                fsData.FieldSeries = fs;
                                _data.SeriesData.Add(fsData);
                            }

                            fs.ResetState();
                            var seriesText = fs.Label.Value;
                            // Series-group values start after the category slots. A combination
                            // already seen under an earlier category reuses its chart series, so
                            // each combination becomes one chart series across all categories.
                            // With no series groups every leaf matches the first chart series.
                            var csData = FindChartSeries(fsData.ChartSerieses, groupValues, _field.CategoryGroups.Count);

                            if (csData == null)
                            {
                                csData = new ChartSeriesData();
                                // groupValues and sortInfo are reused for the whole walk, so the
                                // series-group part is copied here.
                                var values = new object[_field.SeriesGroups.Count];
                                var svals = new ChartSeriesData.SortInfo[_field.SeriesGroups.Count];
                                for (int j = 0; j < values.Length; ++j)
                                {
                                    values[j] = groupValues[j + _field.CategoryGroups.Count];
                                    svals[j] = sortInfo[j + _field.CategoryGroups.Count];
                                }

                                csData.Values = values;
                                csData.Sorting = svals;
                                csData.Series = new DocumentChart.Series();
#if !WINFORMS
                                csData.Series.TrendLineCalculator = (fs as FlexChart.TrendLine)?.TrendLineCalculator;
#endif

                                if (string.IsNullOrEmpty(seriesText))
                                {
                                    if (_field.SeriesGroups.Count > 0)
                                    {
                                        seriesText = _scriptContext.ValueToString(groupValues[_field.CategoryGroups.Count]);
                                        for (int j = _field.CategoryGroups.Count + 1; j < groupValues.Length; ++j)
                                            seriesText += c_SeriesLabelsDelimiter + _scriptContext.ValueToString(groupValues[j]);
                                    }
                                    if (string.IsNullOrEmpty(seriesText))
                                        seriesText = GetSeriesTextFromYExpression(fs.YExpression);
                                }

                                csData.Series.Hyperlink = fs.Hyperlink.Build();
                                fs.CopyTo(csData.Series);
                                csData.Series.Text = seriesText;
                                csData.Columns.Add(new SeriesColumn());
                                // Column 1 is the X slot. It is typed as a number but never filled
                                // in this builder, so it reaches the chart with null values.
                                csData.Columns.Add(new SeriesColumn() { DataType = DataType.Number });
                                for (int j = 1; j < fs.YExpressions.Length; ++j)
                                    csData.Columns.Add(new SeriesColumn());
                                fsData.ChartSerieses.Add(csData);
                            }

                            // Pads skipped categories with NaN so that value k of this series
                            // lines up with XItems entry k. DataSource already holds the current
                            // category's label, so Count - 1 is that category's index. Example:
                            // categories A, B and C, and a series combination that has records
                            // only in A and C. When C is reached the column holds 1 value, so one
                            // NaN is added for B and C's value lands at index 2. Categories after
                            // the last one with data are not padded. Column 1 is not padded
                            // because this builder never fills it.
                            while (csData.Columns[0].Values.Count < _data.DataSource.Count - 1)
                            {
                                csData.Columns[0].Values.Add(double.NaN);
                                for (int j = 1; j < fs.YExpressions.Length; ++j)
                                    csData.Columns[j + 1].Values.Add(double.NaN);
                            }

                            AddSeriesValue(_scriptContext, fs.YExpressions[0], csData.Columns[0]);
                            for (int j = 1; j < fs.YExpressions.Length; ++j)
                                AddSeriesValue(_scriptContext, fs.YExpressions[j], csData.Columns[j + 1]);
                        }
                    }
                    else
                    {
                        var childLists = (GroupNodeList)groupNode.List;
                        for (int i = 0; i < childLists.Count; ++i)
                            ProcessGroup(groupIndex + 1, childLists[i], groupValues, sortInfo);
                    }
                }
                finally
                {
                    _scriptContext.PopDataScope();
                }
            }

            public override void Build(FlexChartField field, ChartData data, bool buildDataLabels)
            {
                _data = data;
                _field = field;
                _report = _field.ParentReport;
                DataSource ds = _field.GetDataSource();

                if (ds != null)
                    ds.Open(null);
                try
                {
                    // Without its own data source the field groups the parent scope's handler and
                    // moves its position. The position is saved here and restored in the finally
                    // block.
                    int bookmark = -1;
                    if (ds != null)
                    {
                        DataScope scope = new DataHandlerDataScope(ds.DataHandler, ds, ds.Name);
                        _report.PushDataScope(scope);
                    }
                    else
                        bookmark = _report.CurrentDataScope.DataHandler.GetBookmark();

                    try
                    {
                        _scriptContext = _report.ScriptContext;
                        _baseDataHandler = _report.CurrentDataScope.DataHandler;

                        GroupDefList groupDefs = GetGroupDefList();
                        GroupNodeList list = _baseDataHandler.Group(groupDefs, _scriptContext);
                        // When grouping yields no nodes, no labels or series are added, and
                        // BuildFlexChart later skips these series.
                        if (list != null && list.Count > 0)
                        {
                            // With no category groups every point shares one X position, and that
                            // position's label is null.
                            if (_field.CategoryGroups.Count <= 0)
                                _data.DataSource.Add(GetXLabelValue(_scriptContext, null));
                            object[] groupValues = new object[groupDefs.Count];
                            ChartSeriesData.SortInfo[] sortInfo = new ChartSeriesData.SortInfo[groupDefs.Count];
                            for (int i = 0; i < list.Count; ++i)
                                ProcessGroup(0, list[i], groupValues, sortInfo);

                            var comparer = new ChartSeriesesComparer { ScriptContext = _scriptContext };
                            // Each field series' chart series are sorted separately. Categories
                            // are not reordered here.
                            foreach (var fd in _data.SeriesData)
                                fd.ChartSerieses.Sort(comparer);
                        }
                    }
                    finally
                    {
                        if (ds != null)
                            _report.PopDataScope();
                        else
                            _report.CurrentDataScope.DataHandler.SetBookmark(bookmark);
                    }
                }
                finally
                {
                    if (ds != null)
                        ds.Close();
                }
            }
        }

        /// <summary>
        /// Series bound to the same data source share one builder, so that source is opened and
        /// walked once. The casts to object make the match compare references.
        /// </summary>
        private void AddDataSourceBuilder(ref List<DataSourceBuilder> dataSourceBuilders, DataSource dataSource, Series fieldSeries)
        {
            if (dataSourceBuilders == null)
                dataSourceBuilders = new List<DataSourceBuilder>();
            var builder = dataSourceBuilders.Find((item) => (object)item.DataSource == (object)dataSource);
            if (builder == null)
            {
                builder = new DataSourceBuilder() { DataSource = dataSource };
                dataSourceBuilders.Add(builder);
            }
            builder.FieldSeries.Add(fieldSeries);
        }

        /// <summary>
        /// Routes each series to a builder. A grouped series with no data source name and no X
        /// expression is aggregated. A series with a named data source goes to that source's
        /// builder. Any other series uses the field's own data source, or the parent scope when the
        /// field has none. A series with no Y expressions, or with an unknown data source name,
        /// throws.
        /// </summary>
        private ChartData BuildChartData()
        {
            AggregateBuilder aggregateBuilder = null;
            ParentDataScopeBuilder parentScopeBuilder = null;
            List<DataSourceBuilder> dataSourceBuilders = null;
            bool grouped = CategoryGroups.Count > 0 || SeriesGroups.Count > 0;

            foreach (var fs in _series)
            {
                if (!fs.HasYExpressions)
                    throw new Exception(string.Format(Strings.FlexChartSeriesYExpressionsNotSpecified, fs.Name));

                // A series with an X expression is never aggregated, even when groups are defined.
                if (grouped && string.IsNullOrEmpty(fs.DataSourceName) && string.IsNullOrEmpty(fs.XExpression))
                {
                    if (aggregateBuilder == null)
                        aggregateBuilder = new AggregateBuilder();
                    aggregateBuilder.FieldSeries.Add(fs);
                }
                else if (!string.IsNullOrEmpty(fs.DataSourceName))
                {
                    DataSource ds = ParentReport.DataSources.FindByName(fs.DataSourceName);
                    if (ds == null)
                        throw new Exception(string.Format(Strings.FlexChartSeriesDataSourceNotFound, fs.DataSourceName, fs.Name));
                    AddDataSourceBuilder(ref dataSourceBuilders, ds, fs);
                }
                else
                {
                    DataSource ds = GetDataSource();
                    if (ds != null)
                        AddDataSourceBuilder(ref dataSourceBuilders, ds, fs);
                    else
                    {
                        if (parentScopeBuilder == null)
                            parentScopeBuilder = new ParentDataScopeBuilder();
                        parentScopeBuilder.FieldSeries.Add(fs);
                    }
                }
            }

            // Builder order matters. The aggregate builder runs first because its final sort walks
            // every entry of data.SeriesData, and only aggregate entries carry Sorting. Only the
            // first builder that runs is told to fill the X labels, so XItems comes from a single
            // source.
            var data = new ChartData();
            if (aggregateBuilder != null)
                aggregateBuilder.Build(this, data, true);
            if (parentScopeBuilder != null)
                parentScopeBuilder.Build(this, data, aggregateBuilder == null);
            if (dataSourceBuilders != null)
            {
                bool buildChartDataSource = aggregateBuilder == null && parentScopeBuilder == null;
                foreach (var builder in dataSourceBuilders)
                {
                    builder.Build(this, data, buildChartDataSource);
                    buildChartDataSource = false;
                }
            }
            return data;
        }

        internal override void BuildChartVisualProps(DocumentChart.ChartBase dst)
        {
            base.BuildChartVisualProps(dst);
            var chart = (DocumentChart.Chart)dst;
            AxisX.CopyTo(chart.AxisX);
            AxisY.CopyTo(chart.AxisY);
            Options.CopyTo(chart.Options);
            DataLabel.CopyTo(chart.DataLabel);
            chart.PlotMargin = PlotMargin;
            chart.Stacking = _stacking;
            chart.Rotated = _rotated;
            chart.ChartType = _chartType;
        }

        /// <summary>
        /// Chart series are added in the order of the Series collection, not in builder order.
        /// Within one field series they keep the sorted order. A field series that received no data
        /// is skipped.
        /// </summary>
        protected override DocumentChart.ChartBase BuildFlexChart()
        {
            ChartData data = BuildChartData();
            var chart = new DocumentChart.Chart();
            chart.XItems = data.DataSource;
            chart.Series.Clear();
            foreach (var fs in Series)
            {
                FieldSeriesData fsData = data.SeriesData.Find((item) => item.FieldSeries == fs);
                if (fsData == null)
                    continue;
                foreach (var csData in fsData.ChartSerieses)
                {
                    chart.Series.Add(csData.Series);
                    foreach (var column in csData.Columns)
                    {
                        var seriesColumn = new DocumentChart.SeriesColumn();
                        seriesColumn.DataType = column.DataType.HasValue ? column.DataType.Value : DataType.Number;
                        // An empty column reaches the chart as null rather than an empty array. A
                        // column that never saw a typed value is treated as Number.
                        seriesColumn.Values = column.Values.Count > 0 ? column.Values.ToArray() : null;
                        csData.Series.Columns.Add(seriesColumn);
                    }
#if WINFORMS
                    // the document chart has no trend line calculator: a trend line's columns get the fitted curve
                    (fs as FlexChart.TrendLine)?.ApplyFit(csData.Series);
#endif
                }
            }
            BuildChartVisualProps(chart);
            return chart;
        }
        #endregion

        #region FlexChart Document Object
        /// <summary>
        /// Creates new instance of FlexChartField.
        /// </summary>
        public FlexChartField()
        {
            // Each collection and sub-object is given this field as its owner.
            _categoryGroups = new FlexChart.DataGroupCollection() { Owner = this };
            _seriesGroups = new FlexChart.DataGroupCollection() { Owner = this };
            _series = new FlexChart.SeriesCollection() { Owner = this };
            _axisX = new FlexChart.AxisX(this);
            _axisY = new FlexChart.AxisY(this);
            _dataLabel = new FlexChart.DataLabel(this);
            _options = new FlexChart.ChartOptions(this);
            _plotMargin = c_DefPlotMargin;
        }

        /// <summary>
        /// Returns a value indicating whether the value of <see cref="XLabelExpression"/> should be serialized.
        /// </summary>
        /// <returns>Returns <c>true</c> if <see cref="XLabelExpression"/> should be serialized.</returns>
        internal bool ShouldSerializeXLabelExpression()
        {
            return !string.IsNullOrEmpty(_xLabelExpression);
        }

        /// <summary>
        /// Resets the value of <see cref="XLabelExpression"/> property to its default value.
        /// </summary>
        internal void ResetXLabelExpression()
        {
            _xLabelExpression = null;
        }

        /// <summary>
        /// Returns <b>true</b> if <see cref="CategoryGroups"/> should be serialized.
        /// </summary>
        /// <returns><b>True</b> if <see cref="CategoryGroups"/> should be serialized.</returns>
        internal bool ShouldSerializeCategoryGroups()
        {
            return _categoryGroups.Count > 0;
        }

        /// <summary>
        /// Returns <b>true</b> if <see cref="SeriesGroups"/> should be serialized.
        /// </summary>
        /// <returns><b>True</b> if <see cref="SeriesGroups"/> should be serialized.</returns>
        internal bool ShouldSerializeSeriesGroups()
        {
            return _seriesGroups.Count > 0;
        }

        /// <summary>
        /// Returns <b>true</b> if <see cref="Series"/> should be serialized.
        /// </summary>
        /// <returns><b>True</b> if <see cref="Series"/> should be serialized.</returns>
        internal bool ShouldSerializeSeries()
        {
            return _series.Count > 0;
        }

        /// <summary>
        /// Returns a value indicating whether the value of <see cref="AxisX"/> should be serialized.
        /// </summary>
        /// <returns>Returns <c>true</c> if <see cref="AxisX"/> should be serialized.</returns>
        internal bool ShouldSerializeAxisX()
        {
            return _axisX.ShouldSerialize();
        }

        /// <summary>
        /// Resets the value of <see cref="AxisX"/> object to its default value.
        /// </summary>
        internal void ResetAxisX()
        {
            _axisX.Reset();
        }

        /// <summary>
        /// Returns a value indicating whether the value of <see cref="AxisY"/> should be serialized.
        /// </summary>
        /// <returns>Returns <c>true</c> if <see cref="AxisY"/> should be serialized.</returns>
        internal bool ShouldSerializeAxisY()
        {
            return _axisY.ShouldSerialize();
        }

        /// <summary>
        /// Resets the value of <see cref="AxisY"/> object to its default value.
        /// </summary>
        internal void ResetAxisY()
        {
            _axisY.Reset();
        }

        /// <summary>
        /// Returns a value indicating whether the value of <see cref="DataLabel"/> should be serialized.
        /// </summary>
        /// <returns>Returns <c>true</c> if <see cref="DataLabel"/> should be serialized.</returns>
        internal bool ShouldSerializeDataLabel()
        {
            return _dataLabel.ShouldSerialize();
        }

        /// <summary>
        /// Resets the value of <see cref="DataLabel"/> object to its default value.
        /// </summary>
        internal void ResetDataLabel()
        {
            _dataLabel.Reset();
        }

        /// <summary>
        /// Returns a value indicating whether the value of <see cref="Options"/> should be serialized.
        /// </summary>
        /// <returns>Returns <c>true</c> if <see cref="Options"/> should be serialized.</returns>
        internal bool ShouldSerializeOptions()
        {
            return _options.ShouldSerialize();
        }

        /// <summary>
        /// Resets the value of <see cref="Options"/> object to its default value.
        /// </summary>
        internal void ResetOptions()
        {
            _options.Reset();
        }

        /// <summary>
        /// Returns a value indicating whether the value of <see cref="PlotMargin"/> should be serialized.
        /// </summary>
        /// <returns>Returns <c>true</c> if <see cref="PlotMargin"/> should be serialized.</returns>
        internal bool ShouldSerializePlotMargin()
        {
            // The default margin is an all-zero Thickness. The margin is serialized only when it
            // differs from that.
            return _plotMargin != c_DefPlotMargin;
        }

        /// <summary>
        /// Resets the value of <see cref="PlotMargin"/> property to its default value.
        /// </summary>
        internal void ResetPlotMargin()
        {
            _plotMargin = c_DefPlotMargin;
        }
        #endregion Serialization

        internal override IC1PropsTable GetPropsTable() { return s_PropsTable; }

        #region Moved from PageCore

        internal override void AfterRender()
        {
            base.AfterRender();
            foreach (var series in _series)
            {
                series.AfterRender();
            }
        }

        /// <summary>
        /// Resets any internal state data after rendering.
        /// </summary>
        internal override void ResetState()
        {
            base.ResetState();
            foreach (var series in _series)
                series.ResetState();
        }
        #endregion

        #region Sinchronization with DocumentObject

        /// <summary>
        /// For internal use. Creates empty object of the same type.
        /// </summary>
        /// <returns>Empty object of the same type.</returns>
        protected internal override ReportObject CreateSame()
        {
            return new FlexChartField();
        }

        /// <summary>
        /// Assigns the document object to another one.
        /// </summary>
        /// <param name="source">Object to assigns from.</param>
        /// <param name="assignName">True if Name property has to be assigned.</param>
        public override void AssignFrom(ReportObject source, bool assignName)
        {
            base.AssignFrom(source, assignName);
            var src = source as FlexChartField;
            if (src == null)
                return;

            // When the source is not a FlexChartField, only the base properties are copied.
            _categoryGroups.AssignFrom(src._categoryGroups);
            _seriesGroups.AssignFrom(src.SeriesGroups);
            _series.AssignFrom(src._series);
            _xLabelExpression = src._xLabelExpression;
            _axisX.AssignFrom(src._axisX);
            _axisY.AssignFrom(src._axisY);
            _dataLabel.AssignFrom(src._dataLabel);
            _options.AssignFrom(src._options);
            _plotMargin = src._plotMargin;
            _rotated = src._rotated;
            _stacking = src._stacking;
            _chartType = src._chartType;
        }

        #endregion Sinchronization with DocumentObject
        #region Public Properties

        /// <summary>
        /// Gets the collection of <see cref="DataGroup"/> defined for the category axis.
        /// </summary>
        /// <seealso cref="SeriesGroups"/>
        public FlexChart.DataGroupCollection CategoryGroups
        {
            get
            {
                return _categoryGroups;
            }
        }

        /// <summary>
        /// Gets the collection of <see cref="DataGroup"/> defined for the series.
        /// </summary>
        /// <seealso cref="CategoryGroups"/>
        public FlexChart.DataGroupCollection SeriesGroups
        {
            get
            {
                return _seriesGroups;
            }
        }

        /// <summary>
        /// Gets the collection of <see cref="Series"/> objects defined for the chart.
        /// </summary>
        /// <seealso cref="DataSourceName"/>
        /// <seealso cref="XExpression"/>
        /// <seealso cref="YExpressions"/>
        public FlexChart.SeriesCollection Series
        {
            get
            {
                return _series;
            }
        }

        /// <summary>
        /// Gets or sets the expression to be used as category axis labels, overriding grouping.
        /// </summary>
        public string XLabelExpression
        {
            get { return _xLabelExpression; }
            set
            {
                if (_xLabelExpression == value)
                    return;
                _xLabelExpression = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets the <see cref="FlexChart.Axis"/> object that represents chart's X axis.
        /// </summary>
        public FlexChart.Axis AxisX
        {
            get { return _axisX; }
        }

        /// <summary>
        /// Gets the <see cref="FlexChart.Axis"/> object that represents chart's Y axis.
        /// </summary>
        public FlexChart.Axis AxisY
        {
            get { return _axisY; }
        }

        /// <summary>
        /// Gets the <see cref="FlexChart.DataLabel"/> object for rendering data labels on data points.
        /// </summary>
        public FlexChart.DataLabel DataLabel
        {
            get { return _dataLabel; }
        }

        /// <summary>
        /// Gets the <see cref="FlexChart.ChartOptions"/> object.
        /// </summary>
        public FlexChart.ChartOptions Options
        {
            get { return _options; }
        }

        /// <summary>
        /// Gets or sets the distance between the plot area and control's edges.
        /// </summary>
        public Thickness PlotMargin
        {
            get { return _plotMargin; }
            set
            {
                if (_plotMargin == value)
                    return;
                _plotMargin = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the chart is rotated.
        /// </summary>
        [DefaultValue(c_DefRotated)]
        public bool Rotated
        {
            get { return _rotated; }
            set
            {
                if (_rotated == value)
                    return;
                _rotated = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets a value that determines whether to show individual series stacked, side-by-side, or not.
        /// </summary>
        /// <remarks>
        /// This property determines whether series are stacked on top of each other, 
        /// side-by-side, or by overlaying each other (the default setting).
        /// </remarks>
        [DefaultValue(c_DefStacking)]
        public virtual Stacking Stacking
        {
            get { return _stacking; }
            set
            {
                if (_stacking == value)
                    return;
                _stacking = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to override default <see cref="ChartType"/> for displaying the chart.
        /// </summary>
        /// <remarks>
        /// Override the default chart type (<see cref="ChartType.Column"/>), in case of a single chart type for all of the series.
        /// To override it, use the property <see cref="ChartType"/> for every series. 
        /// </remarks>
        [DefaultValue(c_DefChartType)]
        public ChartType ChartType
        {
            get { return _chartType; }
            set
            {
                if (_chartType == value)
                    return;
                _chartType = value;
                OnPropertyChanged();
            }
        }
        #endregion

        #region Serialization
        internal class PropsTable<T> : FlexChartFieldBase.PropsTable<FlexChartField> where T : FlexChartField
        {
            #region Serialization constants

            const string c_CategoryGroups = "CategoryGroups";
            const string c_SeriesGroups = "SeriesGroups";
            const string c_Series = "Series";
            const string c_XLabelExpression = "XLabelExpression";
            const string c_AxisX = "AxisX";
            const string c_AxisY = "AxisY";
            const string c_DataLabel = "DataLabel";
            const string c_Options = "Options";
            const string c_PlotMargin = "PlotMargin";
            const string c_Rotated = "Rotated";
            const string c_Stacking = "Stacking";
            const string c_ChartType = "ChartType";
            #endregion Serialization constants

            public PropsTable()
            {
                // Readers fill the collections and objects this field already owns rather than
                // replacing them, so owner links set in the constructor stay in place.
                RegisterProp(
                   c_CategoryGroups,
                   (w, o) => { if (o.ShouldSerializeCategoryGroups()) w.WriteCollection(c_CategoryGroups, o._categoryGroups, false, false, false, true); },
                   (r, o) => { r.ReadCollection(o._categoryGroups, null); });

                RegisterProp(
                   c_SeriesGroups,
                   (w, o) => { if (o.ShouldSerializeSeriesGroups()) w.WriteCollection(c_SeriesGroups, o._seriesGroups, false, false, false, true); },
                   (r, o) => { r.ReadCollection(o._seriesGroups, null); });

                RegisterProp(
                   c_Series,
                   (w, o) => { if (o.ShouldSerializeSeries()) w.WriteCollection(c_Series, o._series, false, false, false, true); },
                   (r, o) => { r.ReadCollection(o._series, null); });

                RegisterProp(
                   c_XLabelExpression,
                   (w, o) => { w.WriteIfNotNullOrEmpty(c_XLabelExpression, o._xLabelExpression); },
                   (r, o) => { o._xLabelExpression = r.ReadString(); });

                RegisterProp(
                   c_AxisX,
                   (w, o) => { if (o.ShouldSerializeAxisX()) w.WriteObject(c_AxisX, o._axisX); },
                   (r, o) => { r.ReadObject(o._axisX, null); });

                RegisterProp(
                   c_AxisY,
                   (w, o) => { if (o.ShouldSerializeAxisY()) w.WriteObject(c_AxisY, o._axisY); },
                   (r, o) => { r.ReadObject(o._axisY, null); });

                RegisterProp(
                   c_DataLabel,
                   (w, o) => { if (o.ShouldSerializeDataLabel()) w.WriteObject(c_DataLabel, o._dataLabel); },
                   (r, o) => { r.ReadObject(o._dataLabel, null); });

                RegisterProp(
                   c_Options,
                   (w, o) => { if (o.ShouldSerializeOptions()) w.WriteObject(c_Options, o._options); },
                   (r, o) => { r.ReadObject(o._options, null); });

                // The default value is passed to the writers for the margin and the enum and bool
                // properties below.
                RegisterProp(
                   c_PlotMargin,
                   (w, o) => { w.WriteThickness(c_PlotMargin, o._plotMargin, c_DefPlotMargin); },
                   (r, o) => { o._plotMargin = r.ReadThickness(); });

                RegisterProp(
                   c_Rotated,
                   (w, o) => { w.WriteBool(c_Rotated, o._rotated, c_DefRotated); },
                   (r, o) => { o._rotated = r.ReadBool(); });

                RegisterProp(
                   c_Stacking,
                   (w, o) => { w.WriteEnum(c_Stacking, o._stacking, c_DefStacking); },
                   (r, o) => { o._stacking = r.ReadEnum<Stacking>(); });

                RegisterProp(
                   c_ChartType,
                   (w, o) => { w.WriteEnum(c_ChartType, o._chartType, c_DefChartType); },
                   (r, o) => { o._chartType = r.ReadEnum<ChartType>(); });
            }

        }

        private static readonly PropsTable<FlexChartField> s_PropsTable = new PropsTable<FlexChartField>();
        #endregion
    }
}
