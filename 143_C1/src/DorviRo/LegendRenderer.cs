/*
 * Measures and draws a chart legend, and records where each entry landed so that a point can be
 * mapped back to an entry. GetDesiredSize runs first: it sorts the legend items into groups by
 * each item's legend group name, measures every group with the same wrapping rules the drawing
 * uses, and keeps the groups in groupDataList. Render then lays out the title, each group's header
 * and the group's items inside the given rectangle, drawing a symbol or image plus text for each
 * item through DrawLegendItem. Render clears groupDataList when it finishes, so each grouped
 * Render needs a fresh GetDesiredSize before it. Item names, counts, styles and images come from
 * the series, or from pie or tree-map labels when the chart is not an IChart; HitTest searches the
 * rectangles that Render stored in _areas.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using SmartAssembly.Attributes;

namespace DorviRo
{
    [DoNotObfuscateType]
    internal class LegendRenderer
    {
        #region Constants

        /// <summary>
        /// Default size of the symbol box drawn before each item's text; an item's image source may
        /// replace it with a size of its own.
        /// </summary>
        private const double LEGEND_ITEM_WIDTH = 10.0;
        private const double LEGEND_ITEM_HEIGHT = LEGEND_ITEM_WIDTH;
        /// <summary>
        /// Horizontal space left before the symbol and again between the symbol and the text, so
        /// text starts at the item's left edge plus the symbol width plus 8.
        /// </summary>
        private const double LEGEND_ITEM_MARGIN = 4;
        #endregion //Constants

        #region Fields

        /// <summary>
        /// Supplies the title, position, orientation, wrapping mode and maximum item width, and is
        /// cast to IStyleProvider for the Title, GroupHeader and default styles.
        /// </summary>
        private ILegend _legend;
        /// <summary>
        /// Held as the base interface; the Chart, PieChart and TreeMap properties cast it and yield
        /// null when it is not that kind, which decides where items come from.
        /// </summary>
        private IChartBase _chart;
        /// <summary>
        /// Hit rectangles filled by Render and searched by HitTest; a slot stays null when no item
        /// was placed at that index.
        /// </summary>
        private List<_Rect?> _areas = new List<_Rect?>();
        /// <summary>
        /// Set by the four-argument GetDesiredSize, read by both Render overloads and reset to null
        /// at the end of grouped rendering; null means everything is drawn as one ungrouped block.
        /// </summary>
        List<GroupData> groupDataList;

        /// <summary>
        /// One legend group: its header text, its measured size and the series that have at least
        /// one item in it. Gap is the space placed between neighbouring groups, both when measuring
        /// and when rendering.
        /// </summary>
        private class GroupData
        {
            public string Name;
            public _Size Size;
            public IList<ISeries> ChartSeries;
            public const double Gap = 10; // distance between group

            public GroupData(string name)
            {
                this.Name = name;
                this.Size = new _Size(0, 0);
                this.ChartSeries = new List<ISeries>();
            }
        }
        #endregion //Fields

        #region Ctor

        public LegendRenderer(IChartBase chart, ILegend legend)
        {
            this._chart = chart;
            this._legend = legend;
        }
        #endregion //Ctor

        #region Properties

        protected IChart Chart
        {
            get { return _chart as IChart; }
        }

        private IPieChart PieChart
        {
            get { return _chart as IPieChart; }
        }

        private ITreeMap TreeMap
        {
            get { return _chart as ITreeMap; }
        }

        /// <summary>
        /// True when the first series is a funnel, or when that series has no type of its own (or
        /// there are no series) and the chart type is funnel. In funnel mode each x item becomes
        /// its own legend entry.
        /// </summary>
        private bool IsFunnelChart
        {
            get
            {
                if (this.Chart.Series.Count == 0)
                    return this.Chart.ChartType == ChartType.Funnel;
                var chartType = this.Chart.Series[0].ChartType;
                if (chartType == ChartType.Funnel)
                    return true;
                return !chartType.HasValue && this.Chart.ChartType == ChartType.Funnel;
            }
        }
        #endregion //Properties

        #region Methods
        /// <summary>
        /// Returns the whole legend size for w by h of space. Example, vertical legend, title 20
        /// high after the 1.1 factor, two groups measured 40 and 30 high: 40 + 10 + 30 + 10, minus
        /// the trailing gap, gives 80, plus 20 for the title makes 100; the width is the widest of
        /// the groups and the title.
        /// </summary>
        public _Size GetDesiredSize(IRenderEngine engine, double w, double h)
        {
            var chartSeries = this.Chart == null ? null : this.Chart.Series;
            this.groupDataList = null;
            _Size sz = new _Size(0, 0);
            _Size titleSize = new _Size();

            var title = _legend.Title;
            if (!string.IsNullOrEmpty(title))
            {
                var style = ((IStyleProvider)_legend).GetStyle("Title");
                engine.SetFont(style.Font);
                titleSize = engine.MeasureString(title);
                // The title height gets 10% extra as spacing; Render advances by the same factor,
                // so measuring and drawing agree.
                titleSize.Height *= 1.1;
            }

            if (chartSeries != null && chartSeries.Count > 0)
            {
                this.groupDataList = new List<GroupData>();
                GroupData gd = null;
                // iterate over the series and find the set of requested group names
                for (var j = 0; j < chartSeries.Count; j++)
                {
                    // Only series shown fully or only in the legend take part, and an item counts
                    // when it has a name or an image, the same test the measuring and rendering
                    // loops apply.
                    if (chartSeries[j].Visibility == SeriesVisibility.Visible || chartSeries[j].Visibility == SeriesVisibility.Legend)
                    {
                        var n = this.GetItemsCount(chartSeries[j]);
                        _Size imgSz;
                        for (var i = 0; i < n; i++)
                        {
                            if (!string.IsNullOrEmpty(this.GetItemName(chartSeries[j], i)) || this.GetItemImageSource(chartSeries[j], i, out imgSz) != null)
                            {
                                string groupName = chartSeries[j].GetLegendItemGroup(i);
                                // A group is created the first time its name is seen, and a series
                                // is listed once per group even when several of its items belong
                                // there.
                                gd = this.groupDataList.FirstOrDefault(g => g.Name == groupName);
                                if (gd == null)
                                {
                                    gd = new GroupData(groupName);
                                    if (string.IsNullOrEmpty(groupName))
                                        this.groupDataList.Insert(0, gd); // ungrouped items are at the beginning
                                    else
                                        this.groupDataList.Add(gd);
                                }
                                if (!gd.ChartSeries.Contains(chartSeries[j]))
                                {
                                    gd.ChartSeries.Add(chartSeries[j]);
                                }
                            }
                        }
                    }
                }
                // A lone unnamed group is dropped, so the legend is measured as one plain block.
                // When no item qualified, the list is empty and the size stays zero here.
                if (this.groupDataList.Count == 1 && string.IsNullOrEmpty(gd.Name)) // no need to render group when only one entry and it has no name
                    this.groupDataList = null;
                if (this.groupDataList != null && this.groupDataList.Count >= 1)
                {
                    sz = new _Size(0, 0);
                    // Groups stack along the legend's axis: top to bottom for Left and Right, side
                    // by side otherwise. The space handed to later groups shrinks by what earlier
                    // groups used, so those groups may wrap sooner.
                    var pos = GetPosition(w, h);
                    var isVertical = pos == Position.Left || pos == Position.Right;
                    foreach (var data in groupDataList)
                    {
                        data.Size = GetDesiredSize(engine, w, h, data.ChartSeries, data.Name);
                        if (isVertical)
                        {
                            h -= data.Size.Height;
                            sz.Height += data.Size.Height + GroupData.Gap;
                            sz.Width = Math.Max(sz.Width, data.Size.Width);
                        }
                        else
                        {
                            w -= data.Size.Width;
                            sz.Width += data.Size.Width + GroupData.Gap;
                            sz.Height = Math.Max(sz.Height, data.Size.Height);
                        }
                    }
                    // Each group added a trailing Gap; the one after the last group is taken off.
                    if (isVertical)
                        sz.Height -= GroupData.Gap;
                    else
                        sz.Width -= GroupData.Gap;
                }
            }
            // Zero width means no groups were kept or they measured empty, so all series are
            // measured together with no group name.
            if (sz.Width == 0)
                sz = GetDesiredSize(engine, w, h, chartSeries, null);

            sz.Height += titleSize.Height;
            sz.Width = Math.Max(sz.Width, titleSize.Width);

            return sz;
        }

        /// <summary>
        /// Measures the items of chartSeries that belong to groupName, plus the group header. Items
        /// flow down columns when the orientation is vertical (set explicitly, or Auto with a Left
        /// or Right position) and across rows otherwise, wrapping when the next item would pass h
        /// or w. Render's layout loop follows the same rules.
        /// </summary>
        public _Size GetDesiredSize(IRenderEngine engine, double w, double h, IList<ISeries> chartSeries, string groupName)
        {
            // The default legend style supplies the item font used for every measured item.
            var style = ((IStyleProvider)_legend).GetStyle(null);
            var pos = GetPosition(w, h);
            var isVertical = pos == Position.Left || pos == Position.Right;

            // The empty group name is for all items that don't
            // belong to  any group. When there are other groups
            // we use a non-empty value to render these items.
            if (string.IsNullOrEmpty(groupName) && this.groupDataList != null && this.groupDataList.Count > 1 && !isVertical)
                groupName = " ";
            _Size groupSize = new _Size();
            if (!string.IsNullOrEmpty(groupName))
            {
                var groupStyle = ((IStyleProvider)_legend).GetStyle("GroupHeader");
                engine.SetFont(groupStyle.Font);
                groupSize = engine.MeasureString(groupName);
                groupSize.Height *= 1.1;
            }


            var sz = new _Size(0, 0);
            // A null series list means one pass with a null series, in which the items come from
            // pie or tree-map labels.
            var n = chartSeries == null ? 1 : chartSeries.Count;
            double curw = 0, curh = 0;
            var orientation = _legend.Orientation;
            bool isVert = orientation == Orientation.Vertical ||
                (orientation == Orientation.Auto && (pos == Position.Left || pos == Position.Right));

            for (var k = 0; k < n; k++)
            {
                ISeries ser = chartSeries == null ? null : chartSeries[k];
                var num = GetItemsCount(ser);
                for (var i = 0; i < num; i++)
                {

                    SeriesVisibility visibility = GetItemVisibility(ser);
                    string name = GetItemName(ser, i);
                    string itemGroupName = GetItemGroupName(ser, i);
                    _Size imgSz;
                    object image = GetItemImageSource(ser, i, out imgSz);

                    // Makes a null and an empty group name compare equal when this is the
                    // ungrouped block.
                    if (string.IsNullOrEmpty(itemGroupName) && string.IsNullOrEmpty(groupName))
                        itemGroupName = groupName;
                    if (!string.IsNullOrEmpty(name) || image != null)
                    {
                        // Items of other groups and items of Hidden or Plot series take no space.
                        if (string.Compare(itemGroupName, groupName) == 0 && visibility != SeriesVisibility.Hidden && visibility != SeriesVisibility.Plot)
                        {
                            engine.SetFont(style.Font);
                            var szCur = MeasureLegendItem(engine, name, imgSz);
                            // Example: h = 50 and items 22 high. The first two stack to 44, and
                            // the third would reach 66, so the first column closes: its width is
                            // added to sz.Width, sz.Height keeps the tallest column, and the new
                            // column starts at 22.
                            if (isVert)
                            {
                                if (curh + szCur.Height > h)
                                {
                                    sz.Width += curw;
                                    curw = 0;
                                    if (sz.Height < curh)
                                        sz.Height = curh;
                                    curh = 0;
                                    curh += szCur.Height;
                                }
                                else
                                    curh += szCur.Height;
                                if (curw < szCur.Width)
                                    curw = szCur.Width;
                            }
                            else
                            {
                                // Row mode mirrors the column case: a full row adds its height to
                                // sz.Height, sz.Width keeps the widest row, and the item that did
                                // not fit starts the next row.
                                if (curw + szCur.Width > w)
                                {
                                    sz.Height += curh;
                                    curh = 0;
                                    if (sz.Width < curw)
                                        sz.Width = curw;
                                    curw = 0;
                                    curw += szCur.Width;
                                }
                                else
                                    curw += szCur.Width;
                                if (curh < szCur.Height)
                                    curh = szCur.Height;
                            }
                        }
                    }
                    
                }
            }

            // Closes the last column or row, which never passed through the wrapping branch.
            if (isVert)
            {
                if (sz.Height < curh)
                    sz.Height = curh;
                sz.Width += curw;
            }
            else
            {
                if (sz.Width < curw)
                    sz.Width = curw;
                sz.Height += curh;
            }

            sz.Height += groupSize.Height;
            sz.Width = Math.Max(sz.Width, groupSize.Width);
            return sz;
        }

        /// <summary>
        /// Draws the legend in rect, using the groups left by GetDesiredSize. The title is drawn at
        /// the rectangle's horizontal middle, and the rectangle then shrinks from the top by the
        /// title height times 1.1.
        /// </summary>
        public void Render(IRenderEngine engine, Position pos, _Rect rect)
        {
            this._areas.Clear();
            var title = _legend.Title;
            if (!string.IsNullOrEmpty(title))
            {
                var style = ((IStyleProvider)_legend).GetStyle("Title");
                engine.SetFont(style.Font);
                engine.SetFill(style.Stroke);
                var titleSize = engine.MeasureString(title);
                RenderUtils.RenderText(engine, title, new _Point(rect.Left + .5 * rect.Width, rect.Top));
                rect.Top += titleSize.Height * 1.1;
                rect.Height -= titleSize.Height * 1.1;
            }
            // _areas gets one null slot per series, or per pie or tree-map label, so HitTest
            // indexes exist before any items are placed.
            var chartSeries = this.Chart == null ? null : this.Chart.Series;
            var n = chartSeries == null ? this.GetItemsCount(null) : chartSeries.Count;
            for (var i = 0; i < n; i++)
            {
                this._areas.Add(null);
            }
            if (this.groupDataList != null && this.groupDataList.Count > 0)
            {
                var vertical = pos == Position.Left || pos == Position.Right;
                foreach (var gd in this.groupDataList)
                {
                    // Each group gets a box of its measured size at the current corner; the corner
                    // then moves by that size plus Gap, downward for Left and Right and rightward
                    // otherwise.
                    _Rect r = new _Rect(rect.Left, rect.Top, gd.Size.Width, gd.Size.Height);
                    this.Render(engine, pos, r, gd.ChartSeries, gd.Name);
                    if (vertical)
                        rect.Top += r.Height + GroupData.Gap;
                    else
                        rect.Left += r.Width + GroupData.Gap;
                }
                // After this, a Render that is not preceded by a new GetDesiredSize draws
                // everything as one ungrouped block.
                this.groupDataList = null;
            }
            else
            {
                Render(engine, pos, rect, chartSeries, null);
            }
        }

        /// <summary>
        /// Draws the items of one group from rect's top-left corner with the same filters and
        /// wrapping as the measuring overload, draws the group header above them, and records each
        /// item's rectangle in _areas.
        /// </summary>
        public void Render(IRenderEngine engine, Position pos, _Rect rect, IList<ISeries> chartSeries, string groupName)
        {
            _Style style = ((IStyleProvider)_legend).GetStyle(null);
            _Point pt = new _Point(rect.Left, rect.Top);
            bool vertical = pos == Position.Left || pos == Position.Right;
            // Uses the same blank header as measuring, so the space reserved there is filled here.
            if (string.IsNullOrEmpty(groupName) && this.groupDataList != null && this.groupDataList.Count > 1 && !vertical)
                groupName = " ";
            if (!string.IsNullOrEmpty(groupName))
            {
                _Style groupStyle = ((IStyleProvider)_legend).GetStyle("GroupHeader");
                engine.SetFont(groupStyle.Font);
                var fill = groupStyle.Stroke;
                // The header is drawn at half opacity when no series in the group is fully
                // Visible, for instance when all of them are legend-only.
                if (chartSeries.FirstOrDefault(cs => cs.Visibility == SeriesVisibility.Visible) == null)
                    fill = engine.SetOpacity(fill, 0.5);
                engine.SetFill(fill);
                var sz = engine.MeasureString(groupName);
                RenderUtils.RenderText(engine, groupName, new _Point(rect.Left + .5 * rect.Width, rect.Top));
                pt.Y += sz.Height * 1.1;
            }
            var n = chartSeries == null ? 1 : chartSeries.Count;

            // ptCur keeps the top-left of the item area; wrapping returns pt to its Y for a new
            // column or to its X for a new row.
            _Point ptCur = pt.Clone();
            double curw = 0, curh = 0;
            var orientation = _legend.Orientation;
            bool isVert = orientation == Orientation.Vertical ||
                (orientation == Orientation.Auto && (pos == Position.Left || pos == Position.Right));

            // Reversed walks the series from last to first; items within one series keep their
            // order.
            var reversed = _chart.Legend.Reversed;
            for (var k = reversed ? n - 1 : 0; reversed ? 0 <= k : k < n; k = reversed ? k - 1 : k + 1)
            {
                ISeries ser = chartSeries == null ? null : chartSeries[k];
                var num = GetItemsCount(ser);
                var visibility = GetItemVisibility(ser);
                for (var i = 0; i < num; i++)
                {
                    string name = GetItemName(ser, i);
                    string itemGroupName = GetItemGroupName(ser, i);
                    _Size imgSz;
                    object image = GetItemImageSource(ser, i, out imgSz);

                    if (string.IsNullOrEmpty(itemGroupName) && string.IsNullOrEmpty(groupName))
                        itemGroupName = groupName;
                    if (!string.IsNullOrEmpty(name) || image != null)
                    {
                        if (string.Compare(itemGroupName, groupName) == 0 && visibility != SeriesVisibility.Hidden && visibility != SeriesVisibility.Plot)
                        {
                            engine.SetFont(style.Font);
                            var szCur = MeasureLegendItem(engine, name, imgSz);
                            if (isVert)
                            {
                                // The 1-unit tolerance stops rounding differences between measure
                                // and draw from starting a spurious new column; the limit is the
                                // rectangle's bottom, below the title and group header.
                                if (pt.Y + szCur.Height - (rect.Top + rect.Height) > 1)
                                {
                                    pt.Y = ptCur.Y;
                                    pt.X += curw;
                                    curw = 0;
                                }
                            }
                            else
                            {
                                // Row wrap: when the item's right edge would pass the area's right
                                // edge by more than 1, a new row starts one row-height lower.
                                if (pt.X + szCur.Width - (ptCur.X + rect.Width) > 1)
                                {
                                    pt.X = ptCur.X;
                                    pt.Y += curh;
                                    curh = 0;
                                }
                            }
                            var r = new _Rect(pt.X, pt.Y, szCur.Width, szCur.Height);
                            if (visibility == SeriesVisibility.Legend || visibility == SeriesVisibility.Visible)
                                this.DrawLegendItem(engine, ser, i, r);
                            // Slot for HitTest: the item index for label-driven legends or for
                            // series with several items, otherwise the series' position in the
                            // chart's Series list. The list grows with null slots when that index
                            // is past its end.
                            int n2 = ser == null || num > 1 ? i : this.Chart.Series.IndexOf(ser);
                            if (n2 >= this._areas.Count)
                            {
                                for (var l = this._areas.Count; l <= n2; l++)
                                {
                                    this._areas.Add(null);
                                }
                            }
                            this._areas[n2] = r;
                            if (isVert)
                            {
                                pt.Y += szCur.Height;
                                if (curw < szCur.Width)
                                    curw = szCur.Width;
                            }
                            else
                            {
                                pt.X += szCur.Width;
                                if (curh < szCur.Height)
                                    curh = szCur.Height;
                            }
                        }
                    }
                }
                // Resets the fill after each series so the next one does not inherit it.
                engine.SetFill(null);
            }
        }

        /// <summary>
        /// Auto chooses Bottom when the space is taller than it is wide and Right otherwise; for
        /// example w = 300, h = 400 gives Bottom.
        /// </summary>
        public Position GetPosition(double w, double h)
        {
            var pos = this._legend.Position;
            if (pos == Position.Auto)
                pos = w < h ? Position.Bottom : Position.Right;
            return pos;
        }

        /// <summary>
        /// Returns the first slot whose rectangle contains pt, or -1 when none does or nothing has
        /// been rendered yet.
        /// </summary>
        public int HitTest(_Point pt)
        {
            for (var i = 0; i < this._areas.Count; i++)
            {
                var r = this._areas[i];
                if (r != null)
                {
                    if (r.Value.Contains(pt.X, pt.Y))
                    {
                        return i;
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// Funnel series count one entry per chart x item, falling back to the length of the
        /// series' first value array and then to 1. Other series report their own legend length.
        /// Without a series, the pie or tree-map label count is used, or 0 when there are none.
        /// </summary>
        private int GetItemsCount(ISeries ser)
        {
            if (ser != null)
            {
                if (IsFunnelChart)
                {
                    var xItems = this.Chart.GetXItems();
                    if (xItems != null)
                        return xItems.Count;
                    var values = ser.GetValues(0);
                    if (values != null)
                        return values.Length;
                    return 1;
                }
                return ser.GetLegendItemLength();
            }
            if (PieChart != null)
            {
                var labels = PieChart.GetLegendLabels();
                return labels == null ? 0 : labels.Length;
            }
            if (TreeMap != null)
            {
                var labels = TreeMap.GetLegendLabels();
                return labels == null ? 0 : labels.Length;
            }
            return 0;
        }

        /// <summary>
        /// Funnel items are named by their x item. Without x items, the series' BindingX member of
        /// item i is read from a DataRowView column, where a failing lookup yields null, or from a
        /// property by reflection; the series name is the last fallback.
        /// </summary>
        private string GetItemName(ISeries ser, int i)
        {
            if (ser != null)
            {
                if (IsFunnelChart)
                {
                    var xItems = this.Chart.GetXItems();
                    if (xItems != null)
                        return xItems[i].ToString();
                    var item = ser.GetItem(i);
                    object val = null;
                    var rowView = item as DataRowView;
                    if (rowView != null)
                    {
                        try
                        {
                            val = rowView[ser.BindingX];
                        }
                        catch
                        {
                            val = null;
                        }
                    }
                    else if (item != null)
                    {
                        var pi = item.GetType().GetProperty(ser.BindingX);
                        if (pi != null)
                            val = pi.GetValue(item, null);
                    }
                    if (val != null)
                        return val.ToString();
                    return ser.Name;
                }
                return ser.GetLegendItemName(i);
            }
            if (PieChart != null)
                return PieChart.GetLegendLabels()[i];
            if (TreeMap != null)
                return TreeMap.GetLegendLabels()[i];
            return null;
        }

        private string GetItemGroupName(ISeries ser, int i)
        {
            if (ser != null)
                return ser.GetLegendItemGroup(i);
            return null;
        }

        /// <summary>
        /// The size starts as the default 10 by 10 symbol and the series may change it through the
        /// ref parameter; a null series never has an image.
        /// </summary>
        private object GetItemImageSource(ISeries ser, int i, out _Size size)
        {
            size = new _Size(LEGEND_ITEM_WIDTH, LEGEND_ITEM_HEIGHT);
            if (ser != null)
                return ser.GetLegendItemImageSource(i, ref size);
            return null;
        }

        /// <summary>
        /// The series type falls back to the chart type, and symbol types with a zero symbol size
        /// are drawn as plain lines. With no IChart, the item is drawn as a column box.
        /// </summary>
        protected virtual ChartType GetItemChartType(ISeries ser)
        {
            var chart = this.Chart;
            if (chart != null)
            {
                var chartType = ser.ChartType;
                if (!chartType.HasValue)
                    chartType = chart.ChartType;
                if (ser.SymbolSize == 0 &&
                    (chartType == ChartType.LineSymbols || chartType == ChartType.SplineSymbols || chartType == ChartType.StepSymbols))
                    chartType = ChartType.Line;
                return chartType.Value;
            }
            return ChartType.Column;
        }

        /// <summary>
        /// Style for one item's symbol. Series selection lays the chart's Selected style over the
        /// item style; for pie charts in point mode, the Selected style replaces it at the selected
        /// index, which a sunburst first maps to its root index.
        /// </summary>
        private _Style GetItemStyle(ISeries ser, int i)
        {
            _Style style = null;
            var chart = this.Chart;
            if (chart != null)
            {
                style = IsFunnelChart ? ((IStyleProvider)ser).GetStyle(null) : ser.GetLegendItemStyle(i);
                if (IsFunnelChart)
                {
                    if (style != null && style.Fill == null)
                        style.Fill = this.Chart.GetColor(i);
                    i = 0;
                }
                if (chart.SelectionMode == ChartSelectionMode.Series && !(ser is IWaterfall) && (object)ser == (object)chart.SelectedSeries)
                {
                    var selectedStyle = ((IStyleProvider)_chart).GetStyle("Selected");
                    if (selectedStyle != null)
                        style = selectedStyle.Combine(style);
                }
            }
            else
            {
                var pieChart = _chart as IPieChart;
                if (pieChart != null)
                {
                    var selectedIndex = pieChart.SelectedIndex;
                    var sunburst = pieChart as ISunburst;
                    if (sunburst != null)
                    {
                        var treeItem = sunburst.GetTreeItem(selectedIndex);
                        selectedIndex = treeItem != null ? treeItem.RootIndex : -1;
                    }
                    if (pieChart.SelectionMode == ChartSelectionMode.Point && i == selectedIndex)
                    {
                        var selectedStyle = ((IStyleProvider)_chart).GetStyle("Selected");
                        if (selectedStyle != null)
                            style = selectedStyle;
                    }
                }
            }
            // A missing fill comes from the chart palette, by item index for pie or tree map and
            // by series index otherwise. The stroke takes the full colour, and the fill is set to
            // 70% opacity.
            if (style == null)
                style = new _Style() { StrokeThickness = 1 };
            if (style.Fill == null)
            {
                if (chart == null)
                    style.Fill = _chart.GetColor(i);
                else
                {
                    var index = chart.Series.IndexOf(ser);
                    style.Fill = chart.GetColor(index);
                }
                if (style.Stroke == null)
                    style.Stroke = style.Fill;
                style.Fill = RenderUtils.SetOpacity(style.Fill, 0.7);
            }
            return style;
        }

        private SeriesVisibility GetItemVisibility(ISeries ser)
        {
            if (ser != null)
                return ser.Visibility;
            return SeriesVisibility.Visible;
        }

        private SymbolMarker GetItemMarker(ISeries series)
        {
            if (series != null)
                return series.SymbolMarker;
            return SymbolMarker.Box;
        }

        private _Size MeasureLegendItem(IRenderEngine engine, string name)
        {
            var sz = new _Size(LEGEND_ITEM_WIDTH, LEGEND_ITEM_HEIGHT);
            return MeasureLegendItem(engine, name, sz);
        }

        /// <summary>
        /// Item size is the symbol width plus the text width plus 12, and the taller of symbol and
        /// text plus 8. Example: a 10 by 10 symbol and text 40 by 14 give 62 by 22; with no name
        /// the size is 22 by 18. Truncate caps the text width at ItemMaxWidth, and other wrapping
        /// modes measure within that width, so the text may take several lines.
        /// </summary>
        private _Size MeasureLegendItem(IRenderEngine engine, string name, _Size sz)
        {
            if (!string.IsNullOrEmpty(name))
            {
                _Size textSize;
                if (_legend.TextWrapping == TextWrapping.None || _legend.ItemMaxWidth == 0)
                    textSize = engine.MeasureString(name);
                else if (_legend.TextWrapping == TextWrapping.Truncate)
                {
                    textSize = engine.MeasureString(name);
                    textSize.Width = Math.Min(textSize.Width, (double)_legend.ItemMaxWidth);
                }
                else
                    textSize = engine.MeasureString(name, new _Size(_legend.ItemMaxWidth, double.PositiveInfinity));
                sz.Width += textSize.Width;
                if (sz.Height < textSize.Height)
                    sz.Height = textSize.Height;
            }
            sz.Width += 12;
            sz.Height += 8;
            return sz;
        }

        /// <summary>
        /// Draws one item: the symbol or image at rect.Left + 4, centred vertically, then the name
        /// at rect.Left plus the symbol width plus 8. Legend-only items have their fill, stroke and
        /// text at half opacity.
        /// </summary>
        private void DrawLegendItem(IRenderEngine engine, ISeries ser, int i, _Rect rect)
        {
            var chartType = GetItemChartType(ser);
            engine.SetStrokeThickness(1);
            double margin = LEGEND_ITEM_MARGIN;
            var legendStyle = ((IStyleProvider)_legend).GetStyle(null);
            var style = GetItemStyle(ser, i);
            object fill = style.Fill;
            object stroke = style.Stroke;
            object textFill = legendStyle.Stroke;
            var visibility = GetItemVisibility(ser);
            if (visibility == SeriesVisibility.Legend)
            {
                fill = engine.SetOpacity(fill, 0.5);
                stroke = engine.SetOpacity(stroke, 0.5);
                textFill = engine.SetOpacity(textFill, 0.5);
            }
            engine.SetFill(fill);
            engine.SetStroke(stroke);
            engine.SetStrokeThickness(1);
            engine.SetStrokePattern(style.StrokePattern);

            _Size imgSz;
            object image = GetItemImageSource(ser, i, out imgSz);
            double yc = rect.Top + 0.5 * rect.Height;
            double w = imgSz.Width;
            double h = imgSz.Height;
            if (image != null)
            {
                engine.DrawImage(image, rect.Left + margin, yc - 0.5 * h, w, h);
            }
            else
            {
                // Filled chart types get a box, scatter and bubble get a dot or box by marker,
                // line types get a horizontal line, and symbol-line types get a marker with a line
                // through it; any other type draws no symbol.
                switch (chartType)
                {
                    case ChartType.Area:
                    case ChartType.SplineArea:
                    case ChartType.StepArea:
                    case ChartType.Column:
                    case ChartType.Bar:
                    case ChartType.Funnel:
                    case ChartType.Histogram:
                    case ChartType.RangedHistogram:
                    case ChartType.Candlestick:
                        engine.DrawRect(rect.Left + margin, yc - 0.5 * h, w, h);
                        break;
                    case ChartType.Scatter:
                    case ChartType.Bubble:
                        {
                            // The marker radius is 30% of the symbol size, so a 10 by 10 symbol
                            // gives a 6 by 6 marker centred on the symbol.
                            double rx = 0.3 * w;
                            double ry = 0.3 * h;
                            var marker = GetItemMarker(ser);
                            if (marker == SymbolMarker.Dot)
                                engine.DrawEllipse(rect.Left + 0.5 * w + margin, yc, rx, ry);
                            else if (marker == SymbolMarker.Box)
                                engine.DrawRect(rect.Left + margin + 0.5 * w - rx, yc - ry, 2 * rx, 2 * ry);
                            break;
                        }
                    case ChartType.Line:
                    case ChartType.Spline:
                    case ChartType.Step:
                    case ChartType.HighLowOpenClose:
                        // Line thickness is capped at 10 so wide series lines stay within the
                        // item.
                        engine.SetStrokeThickness(style.StrokeThickness < 10 ? style.StrokeThickness : 10);
                        engine.DrawLine(rect.Left + margin, yc, rect.Left + w + margin, yc);
                        break;
                    case ChartType.LineSymbols:
                    case ChartType.SplineSymbols:
                    case ChartType.StepSymbols:
                        {
                            double rx = 0.3 * w;
                            double ry = 0.3 * h;
                            if (GetItemMarker(ser) == SymbolMarker.Box)
                                engine.DrawRect(rect.Left + margin + 0.5 * w - rx, yc - ry, 2 * rx, 2 * ry);
                            else
                                engine.DrawEllipse(rect.Left + 0.5 * w + margin, yc, rx, ry);
                            engine.SetStrokeThickness(style.StrokeThickness < 10 ? style.StrokeThickness : 10);
                            engine.DrawLine(rect.Left + margin, yc, rect.Left + w + margin, yc);
                            break;
                        }
                }
            }

            var name = GetItemName(ser, i);
            if (!string.IsNullOrEmpty(name))
            {
                engine.SetFill(textFill);
                if (_legend.TextWrapping == TextWrapping.None || _legend.ItemMaxWidth == 0)
                {
                    RenderUtils.RenderText(engine, name, new _Point(rect.Left + w + 2 * margin, yc), 0, 1, null, null, null);
                }
                else
                {
                    // For wrapped or truncated text, the text box starts half the height of a
                    // one-character item below the item top and is ItemMaxWidth wide; Truncate
                    // limits it to the height of one line.
                    var itemSz = MeasureLegendItem(engine, "0", imgSz);
                    var textRect = new _Rect(rect.Left + w + 2 * margin, rect.Top + 0.5 * itemSz.Height, _legend.ItemMaxWidth, rect.Height);
                    if (_legend.TextWrapping == TextWrapping.Truncate)
                        textRect.Height = engine.MeasureString("0").Height;
                    RenderUtils.RenderText(engine, name, textRect, 0, 1, null, null, null, _legend.TextWrapping);
                }
            }
            if (visibility == SeriesVisibility.Legend)
            {
                fill = engine.SetOpacity(fill, 1);
                stroke = engine.SetOpacity(stroke, 1);
                textFill = engine.SetOpacity(textFill, 1);
            }
        }
        #endregion //Methods
    }
}
