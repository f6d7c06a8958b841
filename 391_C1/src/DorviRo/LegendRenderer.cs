/*
 * Measures and draws a chart legend, which may be split into named groups, and records where each
 * entry was drawn so a point can be mapped back to a series or item. The public GetDesiredSize
 * builds the group list, measures the title, each group and each item, and leaves groupDataList,
 * heights and needScroll in fields. The public Render then relies on that state. It draws the
 * title, then each group, or all series in one pass, through the per-group Render. The per-group
 * Render walks items in the same order and with the same skip rules as measurement and counts
 * entries for vertical scrolling. RenderScrollBar and GetScrollPosition turn those counts into
 * scroll bar state, and HitTest reads the rectangles stored in _areas.
 */
using DorviRo.Extended;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;


namespace DorviRo
{
    /// <summary>
    /// Represents Legend Renderer class, which draws a certain Legend.
    /// </summary>
    internal class LegendRenderer
    {
        #region ** class private

        /// <summary>
        /// One legend group: its name, the size measured for it, and the series that contribute at
        /// least one named or image item to it.
        /// </summary>
        private class GroupData
        {
            public string Name;
            /// <summary>
            /// Filled in by the outer GetDesiredSize and reused by Render as the width and height
            /// of the rectangle the group is drawn in.
            /// </summary>
            public _Size Size;
            /// <summary>
            /// A series is added at most once, even when several of its items belong to this group.
            /// </summary>
            public IList<ISeries> ChartSeries; 
            /// <summary>
            /// Extra spacing stored in front of every group header entry in heights except the very
            /// first entry; the layout code uses the literal 10 for the same spacing between
            /// groups.
            /// </summary>
            public const double Gap = 10d;

            public GroupData(string name) {
                Name = name;
                Size = new _Size(0d, 0d);
                ChartSeries = new List<ISeries>();
            }
        }

        #endregion ** class private

        #region ** fields

        protected ILegend _legend;
        protected IChartBase _chart;
        /// <summary>
        /// Hit rectangles in the index order HitTest reports; a slot stays null when nothing was
        /// recorded for that index or the item was scrolled out of view.
        /// </summary>
        private List<_Rect?> _areas = new List<_Rect?>();
        /// <summary>
        /// Number of entries (group headers and vertically stacked items) whose running height
        /// still fitted into rc.Height during the last Render; one less becomes the scroll bar
        /// large change.
        /// </summary>
        private int npage;
        /// <summary>
        /// Count of entries walked so far in the current Render pass, running on across groups;
        /// entries whose count is below the scroll position are not drawn.
        /// </summary>
        private int current;
        /// <summary>
        /// Running sum of entry heights in the current Render pass, compared with rc.Height to
        /// count npage.
        /// </summary>
        private int th;
        /// <summary>
        /// Legend area below the title, fixed at the start of Render and used to place the scroll
        /// bar and to stop items drawn past its bottom.
        /// </summary>
        private _Rect rc;
        /// <summary>
        /// Set by RenderScrollBar and read by GetScrollPosition to decide when the scroll position
        /// must be clamped.
        /// </summary>
        private int largeChange;
        /// <summary>
        /// Set by the most recent inner GetDesiredSize call; true only with vertical scroll bars,
        /// vertically stacked items and content taller than the height measured against.
        /// </summary>
        private bool needScroll;
        /// <summary>
        /// Heights of measured entries in layout order: each group header, plus Gap when it is not
        /// the first entry, and, in vertical layouts only, each item. GetScrollPosition sums these
        /// from the end.
        /// </summary>
        private List<int> heights = new List<int>();
        /// <summary>
        /// Null when the items form no groups beyond a single unnamed one; measurement and Render
        /// then handle every series in one pass.
        /// </summary>
        private List<GroupData> groupDataList;

        /// <summary>
        /// Default icon box in pixels; a series can replace it through GetLegendItemImageSource.
        /// </summary>
        const double LEGEND_ITEM_WIDTH = 10;
        const double LEGEND_ITEM_HEIGHT = 10;
        /// <summary>
        /// Spacing around the icon; MeasureLegendItem adds it three times across (before the icon,
        /// between icon and text, after the text) and twice down.
        /// </summary>
        const double LEGEND_ITEM_MARGIN = 4;

        #endregion //** fields

        #region ** ctor

        /// <summary>
        /// Creates new instance of the <see cref="LegendRenderer" /> class.
        /// </summary>
        /// <param name="chart"></param>
        /// <param name="legend"></param>
        public LegendRenderer(IChartBase chart, ILegend legend)
        {
            _chart = chart;
            _legend = legend;
        }

        #endregion ** ctor

        #region ** properties

        /// <summary>
        /// Specifies a visibility of scroll bars in legend
        /// </summary>
        protected virtual LegendScrollBars ScrollBars
        {
            get
            {
                // Legends that do not implement IScrollableLegend report no scroll bars, so they
                // never scroll.
                var sl = _legend as IScrollableLegend;
                if (sl == null)
                {
                    return LegendScrollBars.None;
                }
                return sl.ScrollBars;
            }
        }

        /// <summary>
        /// Specifies a scroll bar size in legend
        /// </summary>
        private _Size ScrollBarSize
        {
            get
            {
                var sl = _legend as IScrollableLegend;
                if (sl == null)
                {
                    // A 12 by 12 fallback is used when the legend cannot supply its own scroll bar
                    // size.
                    return new _Size(12d, 12d);
                }
                return sl.ScrollBarSize;
            }
        }

        /// <summary>
        /// Legend rectangle
        /// </summary>
        internal _Rect Rect
        {
            // Returns the area set by the last Render call, below the title.
            get { return rc; }
        }

        #endregion properties

        #region Methods

        /// <summary>
        /// Returns a desired size of the legend.
        /// </summary>
        /// <param name="engine"></param>
        /// <param name="w">Width of window that own plot area.</param>
        /// <param name="h">Height of window that own plot area.</param>
        /// <returns></returns>
        public virtual _Size GetDesiredSize(IRenderEngine engine, double w, double h)
        {
            // Chart is null when the chart is not an IChart (the pie and tree map paths), so
            // series stays null and the ungrouped pass reads labels from those charts instead.
            var series = Chart == null ? null : Chart.Series;
            // Grouping state and heights are rebuilt on every measurement so Render works from
            // this layout only.
            groupDataList = null;
            var sizeDesired = new _Size(0, 0);
            heights.Clear();

            // Measure title
            _Size sizeTitle = new _Size();
            String title = _legend.Title;
            if (!string.IsNullOrEmpty(title))
            {
                var titleStyle = ((IStyleProvider)_legend).GetStyle("Title");
                engine.SetFont(titleStyle.Font);
                sizeTitle = engine.MeasureString(title);
                // The 10% extra matches the amount Render moves down below the title.
                sizeTitle.Height *= 1.1;
            }

            if (series != null && series.Count > 0)
            {
                groupDataList = new List<GroupData>();
                GroupData currentGroup = null;
                for (int i = 0; i < series.Count; i++)
                {
                    if (series[i].Visibility == SeriesVisibility.Visible ||
                        series[i].Visibility == SeriesVisibility.Legend)
                    {
                        int count = GetItemsCount(series[i]);
                        _Size size;
                        // measure legend item.
                        for (int j = 0; j < count; j++)
                        {
                            // Items with neither text nor image take no space and do not create a
                            // group.
                            if(string.IsNullOrEmpty(GetItemName(series[i], j)) && GetItemImageSource(series[i], j, out size) == null)
                            {
                                continue;
                            }

                            var groupName = series[i].GetLegendItemGroup(j);
                            currentGroup = groupDataList.FirstOrDefault((gd) => gd.Name == groupName);
                            if (currentGroup == null)
                            {
                                currentGroup = new GroupData(groupName);
                                // The unnamed group is kept first so its items lead the legend;
                                // named groups follow in the order their first item appears.
                                if (string.IsNullOrEmpty(groupName))
                                {
                                    groupDataList.Insert(0, currentGroup);
                                }
                                else
                                {
                                    groupDataList.Add(currentGroup);
                                }
                            }
                            if (!currentGroup.ChartSeries.Contains(series[i]))
                            {
                                currentGroup.ChartSeries.Add(series[i]);
                            }
                        }
                    }
                }

                // Only one group means default group, will not render legend with groups
                if (groupDataList.Count == 1 && string.IsNullOrEmpty(currentGroup.Name))
                {
                    // Clearing the list sends both measurement and Render down the ungrouped path.
                    groupDataList = null;
                }

                // With no group legend style will be the same as before
                if (groupDataList != null && groupDataList.Count >= 1)
                {
                    sizeDesired = new _Size(0, 0);
                    var pos = GetPosition(w, h);
                    // Here horizontal means the legend sits left or right of the plot, so groups
                    // stack top to bottom; otherwise groups sit side by side.
                    bool horizontal = pos == Position.Left || pos == Position.Right;

                    // The total counts series per group, so a series that appears in two groups
                    // counts twice; it is the denominator for sharing out height.
                    int count = 0;
                    foreach (var item in groupDataList) {
                        count += item.ChartSeries.Count;
                    }

                    foreach (var item in groupDataList)
                    {
                        // Beside the plot with no scroll bars, each group gets a slice of the
                        // height in proportion to its series count, minus 20 and never under 10.
                        // Example: h = 400 and a group holding 1 of 4 counted series gets 400 * 1
                        // / 4 - 20 = 80.
                        if (horizontal && (_legend as IScrollableLegend)?.ScrollBars == LegendScrollBars.None)
                        {
                            var height = Math.Max(10, (h * item.ChartSeries.Count / count) - 20);
                            item.Size = GetDesiredSize(engine, w, height, item.ChartSeries, item.Name);
                            sizeDesired.Height += item.Size.Height + 10;
                            sizeDesired.Width = Math.Max(sizeDesired.Width, item.Size.Width);
                        }
                        else
                        {
                            // Each group is measured against what earlier groups left over; the
                            // remaining h or w shrinks by the extent the group used.
                            item.Size = GetDesiredSize(engine, w, h, item.ChartSeries, item.Name);
                            if (horizontal)
                            {
                                h -= item.Size.Height;
                                // The 10 added after every group is the gap between groups; the
                                // last one is taken back after the loop.
                                sizeDesired.Height += item.Size.Height + 10;
                                sizeDesired.Width = Math.Max(sizeDesired.Width, item.Size.Width);
                            }
                            else
                            {
                                w -= item.Size.Width;
                                // Side-by-side groups add widths and keep the tallest group as the
                                // height.
                                sizeDesired.Width += item.Size.Width + 10;
                                sizeDesired.Height = Math.Max(sizeDesired.Height, item.Size.Height);
                            }
                        }
                    }

                    // Exactly one trailing gap is removed, along the axis the groups were stacked
                    // on.
                    if (horizontal)
                    {
                        // Remove redundant gap
                        sizeDesired.Height -= 10;
                    }
                    else
                    {
                        // Remove redundant gap
                        sizeDesired.Width -= 10;
                    }
                }
            }

            // Without group
            if (sizeDesired.Width == 0)
            {
                // Reached when there are no groups, no series, or the groups measured to zero
                // width; a null series list makes the inner call walk pie or tree map labels once.
                sizeDesired = GetDesiredSize(engine, w, h, series, null);
            }

            // Add certain title size
            sizeDesired.Height += sizeTitle.Height;
            // The title sits above everything, so its height adds and its width only matters when
            // it is wider than the items.
            sizeDesired.Width = Math.Max(sizeDesired.Width, sizeTitle.Width);

            // needScroll holds the result of the most recent inner GetDesiredSize call; when set,
            // room for the scroll bar is added on the right.
            if (needScroll)
            {
                sizeDesired.Width += ScrollBarSize.Width;
            }
            return sizeDesired;
        }

        /// <summary>
        /// Return a desired size of the legend while it is 'Left' or 'Right'.
        /// Or a desired size of the legend while it is 'Top' or 'Bottom' when orientation is horizontal.
        /// Or a desired size of the legend while it is 'Top' or 'Bottom' when orientation is vertical.
        /// </summary>
        /// <param name="engine"></param>
        /// <param name="w">Width of window that own plot area.</param>
        /// <param name="h">Height of window that own plot area.</param>
        /// <param name="chartSeries">Indicates the chart series need to be rendered.</param>
        /// <param name="groupName">Indicates the group name of legend item.</param>
        /// <returns></returns>
        public _Size GetDesiredSize(IRenderEngine engine, double w, double h, IList<ISeries> chartSeries, String groupName)
        {
            // Default legend style; its font is used to measure every item.
            var lStyle = ((IStyleProvider)_legend).GetStyle(null);

            var pos = GetPosition(w, h);
            bool horizontal = pos == Position.Left || pos == Position.Right;
            // When the legend is above or below the plot and several groups sit side by side, the
            // unnamed group gets a blank header so its items start at the same height as those
            // under the neighbouring headers.
            if (string.IsNullOrEmpty(groupName) && groupDataList != null && groupDataList.Count > 1 && !horizontal)
            {
                // Keep a gap on the left side to show group header of right group
                groupName = " ";
            }

            // Measure group header
            _Size sizeGroupHeader = new _Size();
            if (!string.IsNullOrEmpty(groupName))
            {
                var groupHeaderStyle = ((IStyleProvider)_legend).GetStyle("GroupHeader");
                engine.SetFont(groupHeaderStyle.Font);
                sizeGroupHeader = engine.MeasureString(groupName);
                sizeGroupHeader.Height *= 1.1;

                // Each header after the first entry also carries the group gap, matching the
                // spacing Render adds between groups.
                if (heights.Count > 0)
                {
                    heights.Add((int)(sizeGroupHeader.Height + GroupData.Gap));
                }
                else
                {
                    heights.Add((int)sizeGroupHeader.Height);
                }
            }

            // measure chart series.
            _Size sizeLegend = new _Size();
            // A null list means one pass with a null series, which makes the item helpers read pie
            // or tree map labels.
            int seriesCount = chartSeries == null ? 1 : chartSeries.Count;
            double proMaxW = 0d;
            double proMaxH = 0d;
            var orientation = ((ILegend)_legend).Orientation;
            // Vertical means items flow down in columns; otherwise they flow across in rows.
            bool vertical = orientation == Orientation.Vertical || 
                            (orientation == Orientation.Auto && 
                             (pos == Position.Left || pos == Position.Right));
            for (int si = 0; si < seriesCount; si++)
            {
                var ser = chartSeries == null ? null : chartSeries[si];
                int count = GetItemsCount(ser);
                for (int i = 0; i < count; i++)
                {
                    var visible = GetItemVisibility(ser);
                    var name = GetItemName(ser, i);
                    var gName = GetItemGroupName(ser, i);
                    _Size size;
                    var icoSrc = GetItemImageSource(ser, i, out size);

                    // Treats null and empty group names alike so the comparison below matches
                    // items to the unnamed group.
                    if (string.IsNullOrEmpty(gName) && string.IsNullOrEmpty(groupName))
                    {
                        gName = groupName;
                    }

                    // One series may have multiple item in legend.
                    // Each item will be rendered as a squire and right side with a text.
                    if (string.IsNullOrEmpty(name) && icoSrc == null)
                    {
                        continue;
                    }
                    // The series visibility should be checked.
                    // the group name of legend item should be the same as target.
                    if (string.Compare(gName, groupName, false) != 0 ||
                        visible == SeriesVisibility.Hidden || visible == SeriesVisibility.Plot)
                    {
                        continue;
                    }

                    engine.SetFont(lStyle.Font);
                    var itemSz = MeasureLegendItem(engine, name, size);
                    if (vertical)
                    {
                        // Without vertical scroll bars, an item that would push the current column
                        // past h starts a new column: the finished column's width is added and its
                        // height kept if it is the tallest. Example: h = 50 and items 20 high, the
                        // third item (60 > 50) opens a second column. With vertical scroll bars
                        // the column keeps growing.
                        if (ScrollBars != LegendScrollBars.Vertical && proMaxH + itemSz.Height > h)
                        {
                            sizeLegend.Width = sizeLegend.Width + proMaxW;
                            proMaxW = 0;
                            if (sizeLegend.Height < proMaxH)
                            {
                                sizeLegend.Height = proMaxH;
                            }
                            proMaxH = 0;
                            proMaxH += itemSz.Height;
                        }
                        else
                        {
                            proMaxH += itemSz.Height;
                        }
                        // Only vertical layouts record item heights, since only they scroll.
                        heights.Add((int)itemSz.Height);
                        if (proMaxW < itemSz.Width)
                        {
                            proMaxW = itemSz.Width;
                        }
                    }
                    else
                    {
                        // Rows wrap the same way when the running width would pass w: the row
                        // height is added and the widest row is kept.
                        if (proMaxW + itemSz.Width > w)
                        {
                            sizeLegend.Height = sizeLegend.Height + proMaxH;
                            proMaxH = 0;
                            if (sizeLegend.Width < proMaxW)
                            {
                                sizeLegend.Width = proMaxW;
                            }
                            proMaxW = 0;
                            proMaxW += itemSz.Width;
                        }
                        else
                        {
                            proMaxW += itemSz.Width;
                        }

                        if (proMaxH < itemSz.Height)
                        {
                            proMaxH = itemSz.Height;
                        }
                    }
                }
            }

            // Folds the last open column or row into the totals.
            if (vertical)
            {
                if (sizeLegend.Height < proMaxH)
                {
                    sizeLegend.Height = proMaxH;
                }
                sizeLegend.Width += proMaxW;
            }
            else
            {
                if (sizeLegend.Width < proMaxW)
                {
                    sizeLegend.Width = proMaxW;
                }
                sizeLegend.Height += proMaxH;
            }

            // The group header sits above the items and widens the group if it is wider than them.
            sizeLegend.Height += sizeGroupHeader.Height;
            sizeLegend.Width = Math.Max(sizeLegend.Width, sizeGroupHeader.Width);
            // This flag makes the outer GetDesiredSize add the scroll bar width and makes Render
            // stack groups from where drawing actually stopped.
            needScroll = (ScrollBars == LegendScrollBars.Vertical & vertical) && sizeLegend.Height > h;
            return sizeLegend;
        }

        /// <summary>
        /// Renders the legend.
        /// </summary>
        /// <param name="engine"></param>
        /// <param name="pos"></param>
        /// <param name="rect"></param>
        public virtual void Render(IRenderEngine engine, Position pos, _Rect rect)
        {
            // Hit areas are rebuilt on every render; with the legend hidden, the scroll bar is
            // hidden and nothing is recorded, so HitTest returns -1.
            _areas.Clear();
            if (pos == Position.None)
            {
                RenderScrollBar(false);
                return;
            }

            // Everything drawn below is clipped to the legend rectangle until ResetClip.
            engine.SetClipRect(rect);
            // Render title
            String title = _legend.Title;
            if (!string.IsNullOrEmpty(title))
            {
                var titleStyle = ((IStyleProvider)_legend).GetStyle("Title");
                engine.SetFont(titleStyle.Font);
                engine.SetFill(titleStyle.Stroke);

                _Size sizeTitle = engine.MeasureString(title);
                // The title is anchored at the horizontal centre of the top edge; rect.Top then
                // moves down by the same 1.1 factor used while measuring.
                RenderUtils.RenderText(engine, title,
                    new _Point(rect.Left + 0.5 * rect.Width, rect.Top), 1, 0, null, null, null);
                rect.Top += sizeTitle.Height * 1.1;
            }

            // Render chart series.
            var series = Chart == null? null : Chart.Series;
            // Pre-sizes _areas with one null slot per series, or per pie or tree map label, so
            // HitTest indices line up; the per-group Render can extend it further.
            int seriesCount = series != null? series.Count : GetItemsCount(null);
            for (int i = 0; i < seriesCount; ++i)
            {
                _areas.Add(null);
            }


            // rc is fixed below the title and the paging counters are reset once here, so they
            // keep counting across all groups.
            rc = new _Rect(rect.Left, rect.Top, rect.Width, rect.Height);
            current = npage = th = 0;
            bool horizontal = pos == Position.Left || pos == Position.Right;
            if (groupDataList != null && groupDataList.Count > 0)
            {
                foreach (var item in groupDataList)
                {
                    // Each group is drawn in a rectangle of its measured size at the current
                    // corner.
                    var rct = new _Rect(rect.Left, rect.Top, item.Size.Width, item.Size.Height);
                    // Beside the plot with vertical scrolling, the group takes the full width so
                    // the scroll bar can sit at the right edge of rc.
                    if (horizontal && ScrollBars == LegendScrollBars.Vertical)
                    {
                        rct.Width = rect.Width;
                    }
                    var style = Render(engine, pos, rct, item.ChartSeries, item.Name);
                    if (horizontal)
                    {
                        // When scrolling, the next group starts where the previous one stopped
                        // drawing, so entries scrolled out of view take no room. The 10 gap is
                        // added only when drawing has moved below rc.Top, and th counts it either
                        // way.
                        if (needScroll)
                        {
                            //ignore the first group gap
                            if (style.Y > rc.Top)
                            {
                                style.Y += 10;
                            }
                            rect.Top = style.Y;
                            th += 10;
                        }
                        else
                        {
                            // Without scrolling, groups stack by their measured heights plus the
                            // same 10 gap used in measurement.
                            rect.Top += rct.Height + 10;
                        }
                    }
                    else
                    {
                        // Legends above or below the plot place groups side by side.
                        rect.Left += rct.Width + 10;
                    }
                }
                RenderScrollBar(needScroll);
                ResetClip(engine);
            }
            else
            {
                // Ungrouped pass over all series, or over pie or tree map labels when series is
                // null.
                Render(engine, pos, rect, series, null);
                RenderScrollBar(needScroll);
                ResetClip(engine);
            }
        }

        /// <summary>
        /// Clears the clip set at the start of Render; any exception from the engine here is
        /// swallowed so rendering still completes.
        /// </summary>
        private void ResetClip(IRenderEngine engine)
        {
            // ignore invalid rects.
            try { engine.SetClipRect(null); } catch{ }
        }

        /// <summary>
        /// Shows or hides the legend's scroll bar from the counts gathered during Render.
        /// largeChange is one less than the entries that fitted on the first page. When show is
        /// false or no entry fitted (npage 0 gives -1), the bar is hidden and largeChange is reset
        /// to 0. Legends without scrolling support are left untouched.
        /// </summary>
        private void RenderScrollBar(bool show)
        {
            var sl = _legend as IScrollableLegend;
            if (sl == null)
            {
                return;
            }
            largeChange = npage - 1;
            if (show && largeChange >= 0)
            {
                var barWidth = ScrollBarSize.Width;
                // The bar fills rc's right edge at full height and receives 0, the number of
                // entries walked, and the large change.
                sl.ShowScrollBar(new _Rect(rc.Right - barWidth, rc.Top, barWidth, rc.Height), 0,
                    current, largeChange);
            }
            else
            {
                largeChange = 0;
                sl.HideScrollBar();
            }
            
        }

        /// <summary>
        /// Returns the index of the first entry to draw. The raw position comes from the scrollable
        /// legend, and it is 0 for other legends or for a horizontal orientation.
        /// </summary>
        private int GetScrollPosition()
        {
            // Only support vertical orientation
            int currentScroll = (_legend is IScrollableLegend) && _legend.Orientation != Orientation.Horizontal 
                               ? ((IScrollableLegend)_legend).ScrollPosition : 0;
            // A position beyond heights.Count - largeChange + 1 is clamped to the first entry of
            // the last full page. Example: heights 20, 22, 22, 22, rc.Height 50, largeChange 1 and
            // position 5 (> 4); summing from the end gives 22, 44, then 66 > 50 at index 1, so the
            // result is 2 and entries 2 and 3 show.
            if (currentScroll > (heights.Count - largeChange + 1))
            {
                int sum = 0;
                currentScroll = heights.Count - 1;
                // Walks heights backwards and adds them up until the sum passes the visible
                // height; the index reached there sets the clamped position.
                for (; currentScroll >= 0; currentScroll--)
                {
                    sum += heights[currentScroll];
                    if (sum > rc.Height)
                    {
                        currentScroll += 1;
                        break;
                    }

                }
            }
            // If every height fits, the loop runs past the front and leaves -1, which lets every
            // entry draw.
            return currentScroll;
        }

        /// <summary>
        /// Render the legend.
        /// </summary>
        /// <param name="engine"></param>
        /// <param name="pos"></param>
        /// <param name="rect"></param>
        /// <param name="chartSeries">Indicates the chart series need to be rendered.</param>
        /// <param name="groupName">Indicates the group name of legend item.</param>
        public _Point Render(IRenderEngine engine, Position pos, _Rect rect,
            IList<ISeries> chartSeries, String groupName)
        {
            var lStyle = ((IStyleProvider)_legend).GetStyle(null);

            // The next entry goes at drawPos; it is returned so the caller can continue the next
            // group below it.
            _Point drawPos = new _Point(rect.Left, rect.Top);
            bool horizontal = pos == Position.Left || pos == Position.Right;
            if (string.IsNullOrEmpty(groupName) && groupDataList != null && groupDataList.Count > 1 && !horizontal)
            {
                // Keep a gap on the left side to show group header of right group
                groupName = " ";
            }

            // Read once per group and compared with the current counter that runs across groups.
            int currentScroll = GetScrollPosition();

            // Render group header
            if (!string.IsNullOrEmpty(groupName))
            {
                var groupHeaderStyle = ((IStyleProvider)_legend).GetStyle("GroupHeader");
                engine.SetFont(groupHeaderStyle.Font);
                var groupFill = groupHeaderStyle.Stroke;
                // Groups only hold Visible or legend-only series, so a group with no Visible
                // series gets a half-transparent header.
                if (chartSeries.FirstOrDefault((cs) => cs.Visibility == SeriesVisibility.Visible) == null)
                {
                    engine.SetFill(engine.SetOpacity(groupFill, 0.5));
                }
                else
                {
                    engine.SetFill(groupFill);
                }
                _Size sizeGroupHeader = engine.MeasureString(groupName);
                // The header is drawn and moves drawPos only when it is not scrolled off; it is
                // counted in th, npage and current either way, in step with the entries in
                // heights.
                if (current >= currentScroll)
                {
                    RenderUtils.RenderText(engine, groupName,
                        new _Point(rect.Left + 0.5 * rect.Width, rect.Top), 1, 0, null, null, null);
                    drawPos.Y += sizeGroupHeader.Height * 1.1;
                }
                th += (int)(sizeGroupHeader.Height * 1.1);
                if (th <= rc.Height)
                {
                    npage++;
                }
                current++;
            }

            // Render chart series.
            int seriesCount = chartSeries == null ? 1 : chartSeries.Count;
            // Copy of the group origin; columns and rows wrap back to it.
            var onePoint = drawPos.Clone();

            double proMaxW = 0;
            double proMaxH = 0;
            var orientation = ((ILegend)_legend).Orientation;
            bool vertical = orientation == Orientation.Vertical ||
                            (orientation == Orientation.Auto &&
                             (pos == Position.Left || pos == Position.Right));
            // Reversal flips the series order. Pie and tree map labels all come from one null
            // series, so for them the item order is flipped instead.
            bool reverseItem = GetReversed();
            bool isPieOrTreeMap = reverseItem && (PieChart != null || TreeMap != null);
            for (int si = reverseItem? seriesCount - 1 : 0; reverseItem? si >= 0 : si < seriesCount; si = reverseItem? si - 1 : si + 1)
            {
                var ser = chartSeries == null ? null : chartSeries[si];
                int count = GetItemsCount(ser);
                var visible = GetItemVisibility(ser);
                for (int i = 0; i < count; i++)
                {
                    // itemIndex is the item's real position, used for its name, image, style and
                    // hit area.
                    int itemIndex = isPieOrTreeMap ? count - i - 1 : i;
                    var name = GetItemName(ser, itemIndex);
                    var gName = GetItemGroupName(ser, itemIndex);
                    _Size size;
                    var icoSrc = GetItemImageSource(ser, itemIndex, out size);

                    if (string.IsNullOrEmpty(gName) && string.IsNullOrEmpty(groupName))
                    {
                        gName = groupName;
                    }

                    if (string.IsNullOrEmpty(name) && icoSrc == null)
                    {
                        continue;
                    }

                    // The series visibility should be checked.
                    // the group name of legend item should be the same as target.
                    if (string.Compare(gName, groupName, false) != 0 ||
                        visible == SeriesVisibility.Hidden || visible == SeriesVisibility.Plot)
                    {
                        continue;
                    }

                    engine.SetFont(lStyle.Font);
                    // One series may have multiple item in legend.
                    // Each item will be rendered as a squire and right side with a text.
                    var itemSz = MeasureLegendItem(engine, name, size);
                    if (vertical)
                    {
                        // Mirrors measurement: without vertical scroll bars, an item ending more
                        // than 1 pixel below the rectangle starts a new column, offset by the
                        // widest item so far. The 1-pixel tolerance absorbs rounding.
                        if (ScrollBars != LegendScrollBars.Vertical && drawPos.Y + itemSz.Height - (onePoint.Y + rect.Height) > 1)
                        {
                            drawPos.Y = onePoint.Y;
                            drawPos.X += proMaxW;
                            proMaxW = 0;
                        }
                    }
                    else
                    {
                        // Not draw beyond boundary of rect.
                        // We'll never break an item in the middle of the rect.
                        if (drawPos.X + itemSz.Width - (onePoint.X + rect.Width) > 1)
                        {
                            // Back to the left edge and down by the tallest item of the finished
                            // row.
                            drawPos.X = onePoint.X;
                            drawPos.Y += proMaxH;
                            proMaxH = 0;
                        }
                    }

                    var itemRect = new _Rect(drawPos.X, drawPos.Y, itemSz.Width, itemSz.Height);
                    // True means the item's rectangle is stored for hit testing; it turns false
                    // only for items scrolled out of view.
                    bool skip = true;
                    // Skip invisible item.
                    if (visible == SeriesVisibility.Legend ||
                        visible == SeriesVisibility.Visible)
                    {
                        if (vertical)
                        {
                            // Items before the scroll position are not drawn and drawPos is pulled
                            // back, so after the step below the next item lands in the same place.
                            // Items whose bottom passes rc.Bottom by more than 1 are counted but
                            // not drawn.
                            if(current >= currentScroll)
                            {
                                if (itemRect.Bottom <= rc.Bottom + 1)
                                {
                                    DrawLegendItem(engine, ser, itemIndex, itemRect);
                                }
                            }
                            else
                            {
                                // Items scrolled out of view are not stored.
                                skip = false;
                                drawPos.Y -= itemSz.Height;
                            }
                            // th, npage and current count items in the same order as heights, so
                            // scroll positions index the same entries.
                            th += (int)itemSz.Height;
                            if (th <= rc.Height)
                            {
                                npage++;
                            }
                            current++;
                        }
                        else
                        {
                            // Horizontal layouts do not scroll, so every item is drawn.
                            DrawLegendItem(engine, ser, itemIndex, itemRect);
                        }
                    }

                    // Restore area.
                    // the ser may be null, the itemIndex can be used.
                    int areaIndex = ser == null || count > 1 ? itemIndex : this.Chart.Series.IndexOf(ser);
                    // Areas are keyed by item index for pie or tree map labels and for multi-item
                    // series, otherwise by the series' position in Chart.Series, so HitTest
                    // returns one kind or the other. _areas grows with nulls when an index passes
                    // its end.
                    if (areaIndex >= _areas.Count)
                    {
                        for (int addIx = _areas.Count; addIx <= areaIndex; ++addIx)
                        {
                            _areas.Add(null);
                        }
                    }
                    if (skip)
                    {
                        _areas[areaIndex] = itemRect;
                    }

                    // Vertical layouts move down and track the widest item for the next column;
                    // horizontal layouts move right and track the tallest item for the next row.
                    if (vertical)
                    {
                        drawPos.Y += itemSz.Height;
                        if (proMaxW < itemSz.Width)
                        {
                            proMaxW = itemSz.Width;
                        }
                    }
                    else
                    {
                        drawPos.X += itemSz.Width;
                        if (proMaxH < itemSz.Height)
                        {
                            proMaxH = itemSz.Height;
                        }
                    }
                }

                // Clear formatting that has affected the subsequent text.
                engine.SetFill(null);
            }
            // After scrolled-off items, this is where visible drawing stopped, which the caller
            // uses as the next group's top.
            return drawPos;
        }

        /// <summary>
        /// Convert Position property 'Auto' to right position.
        /// </summary>
        /// <param name="w"></param>
        /// <param name="h"></param>
        /// <returns></returns>
        public Position GetPosition(double w, double h)
        {
            Position pos = ((ILegend)_legend).Position;
            if (pos == Position.Auto)
            {
                // Auto picks Bottom for tall windows and Right otherwise. Example: w = 300, h =
                // 500 gives Bottom; w = 500, h = 300 gives Right.
                pos = (w < h) ? Position.Bottom : Position.Right;
            }
            return pos;
        }

        /// <summary>
        /// Hit test, return to which Series of data.
        /// 1. If the pt in rect of a series or it's legend item, return the series.
        /// 2. Otherwise return -1.
        /// </summary>
        /// <param name="pt"></param>
        /// <returns></returns>
        public int HitTest(_Point pt)
        {
            // Returns the first stored index whose rectangle contains the point. It is an item or
            // series index as recorded by the per-group Render, or -1.
            var areas = this._areas;
            for (int i = 0; i < _areas.Count; ++i)
            {
                var rect = areas[i];
                if (rect == null)
                {
                    continue;
                }
                // Null slots were skipped above, so Value is safe to read.
                if (rect.Value.Contains(pt.X, pt.Y))
                {
                    return i;
                }
            }
            return -1;
        }

        #endregion Methods

        #region ** private

        protected IChart Chart
        {
            // Null for charts that are not IChart; the item helpers then take their pie or tree
            // map branches.
            get { return _chart as IChart; }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        private IPieChart PieChart
        {
            get { return _chart as IPieChart; }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        private ITreeMap TreeMap
        {
            get { return _chart as ITreeMap; }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        private bool IsFunnelChart
        {
            get
            {
                // With no series the chart type decides; otherwise the first series decides, and
                // the chart type is used when that series has no type of its own.
                if (this.Chart.Series.Count == 0)
                    return this.Chart.ChartType == ChartType.Funnel;
                return this.Chart.Series[0].ChartType == ChartType.Funnel || 
                    (!this.Chart.Series[0].ChartType.HasValue && this.Chart.ChartType == ChartType.Funnel);
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        private int GetItemsCount(ISeries ser)
        {
            // For funnels each x item is one legend entry; without x items, the length of the
            // series' first value vector is used, and 1 when that is missing.
            if (ser != null)
            {
                if (IsFunnelChart)
                {
                    var ListXItems = this.Chart.GetXItems();
                    if (ListXItems != null)
                    {
                        return ListXItems.Count;
                    }

                    var vector = ser.GetValues(0);
                    if (vector != null)
                    {
                        return vector.Length;
                    }

                    return 1;
                }
                // Other series report their own legend item count.
                return ser.GetLegendItemLength();
            }
            // A null series is the pie or tree map path: one entry per label, 0 when there are
            // none.
            if (PieChart != null)
            {
                var arr = PieChart.GetLegendLabels();
                return arr == null ? 0 : arr.Length;
            }
            if (TreeMap != null)
            {
                var arr = TreeMap.GetLegendLabels();
                return arr == null ? 0 : arr.Length;
            }
            return 0;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        private string GetItemName(ISeries ser, int i)
        {
            if (ser != null)
            {
                // Funnel names come from the x items, then from the property named by BindingX,
                // read by reflection from data item i, then from the series name.
                if (IsFunnelChart)
                {
                    var ListXItems = this.Chart.GetXItems();
                    if (ListXItems != null)
                    {
                        return ListXItems[i].ToString();
                    }

                    object data = ser.GetItem(i); 
                    object value = null;

                    if (data != null)
                    {
                        PropertyInfo pi = data.GetType().GetProperty(ser.BindingX);
                        if (pi != null)
                        {
                            value = pi.GetValue(data, null);
                        }
                    }

                    if (value != null)
                    {
                        return value.ToString();
                    }

                    return ser.Name;
                }
                return ser.GetLegendItemName(i);
            }
            // Labels are fetched again on each call; i is expected to be within the count
            // GetItemsCount returned.
            if (PieChart != null)
            {
                var arr = PieChart.GetLegendLabels();
                return arr[i];
            }
            if (TreeMap != null)
            {
                var arr = TreeMap.GetLegendLabels();
                return arr[i];
            }
            return null;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        private string GetItemGroupName(ISeries ser, int i)
        {
            if (ser != null)
            {
                return ser.GetLegendItemGroup(i);
            }
            return null;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        private object GetItemImageSource(ISeries ser, int i, out _Size size)
        {
            // The default size is passed by ref so the series can replace it with its image's
            // size; a null series never has an image.
            size = new _Size(LEGEND_ITEM_WIDTH, LEGEND_ITEM_HEIGHT);
            if (ser != null)
            {
                return ser.GetLegendItemImageSource(i, ref size);
            }
            return null;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        protected virtual ChartType GetItemChartType(ISeries ser)
        {
            var chart = Chart;
            if (chart != null)
            {
                // The series type overrides the chart type; symbol types with SymbolSize 0 are
                // shown as a plain line. Without an IChart the icon is a Column box.
                var chartType = ser.ChartType ?? chart.ChartType;
                if (ser.SymbolSize == 0 &&(chartType == ChartType.LineSymbols
                    || chartType == ChartType.SplineSymbols || chartType == ChartType.StepSymbols))
                {
                    chartType = ChartType.Line;
                }
                return chartType;
            }
            return ChartType.Column;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        private _Style GetItemStyle(ISeries ser, int i)
        {
            // Seriese style.
            _Style lStyle = null;
            var chart = Chart;
            if (chart != null)
            {
                // Funnel items use the series' own style and, when it has no fill, the palette
                // color for point i.
                lStyle = IsFunnelChart ? ((IStyleProvider)ser).GetStyle(null) : ser.GetLegendItemStyle(i);

                if (IsFunnelChart)
                {
                    if (lStyle != null && lStyle.Fill == null)
                        lStyle.Fill = this.Chart.GetColor(i);
                    i = 0;
                }

                // DORVIRO applies style to whole series.
                if (chart.SelectionMode == ChartSelectionMode.Series)
                {
                    // Selection should not affect legend items drawn for the donnut that hosts the selected series.
                    if (!(ser is IWaterfall) && ser == chart.SelectedSeries)
                    {
                        // In series selection mode, the selected series (unless it is a waterfall)
                        // gets the Selected style combined over its own.
                        _Style selectionStyle = ((IStyleProvider)_chart).GetStyle("Selected");
                        if (selectionStyle != null)
                        {
                            lStyle = selectionStyle.Combine(lStyle);
                        }
                    }
                }
            }
            else // PieChart or TreeMap.
            {
                var pie = _chart as IPieChart;
                if (pie != null)
                {
                    // For a sunburst the selected index is mapped to its root index, so the legend
                    // entry of the top-level item is highlighted.
                    var selectedIndex = pie.SelectedIndex;
                    var tree = pie as ISunburst;
                    if (tree != null)
                    {
                        var selectedItem = tree.GetTreeItem(selectedIndex);
                        if (selectedItem != null)
                        {
                            selectedIndex = selectedItem.RootIndex;
                        } 
                        else
                        {
                            // If selected item is not found in TreeItems, no item should be selected.
                            // RootIndex can't be null here (it's used as way to communicate the selected item).
                            // -1 ensures that none of the items is selected.
                            selectedIndex = -1;
                        }
                    }
                    // C1PIE applies style to individual points.
                    if (pie.SelectionMode == ChartSelectionMode.Point &&
                        i == selectedIndex)
                    {
                        // In point selection mode, only the matching entry gets the Selected
                        // style, which replaces the style rather than combining with it.
                        _Style selectionStyle = ((IStyleProvider)_chart).GetStyle("Selected");
                        if (selectionStyle != null)
                        {
                            lStyle = selectionStyle;
                        }
                    }
                }
            }

            // Without any style the item gets a 1-pixel stroke and the palette fill below.
            if (lStyle == null)
            {
                lStyle = new _Style()
                {
                    StrokeThickness = 1
                };
            }

            // A missing fill comes from the palette: by item index for pie or tree map, by the
            // series' index in Chart.Series otherwise.
            if (lStyle.Fill == null)
            {
                if (chart == null) // PieChart or TreeMap.
                {
                    lStyle.Fill = _chart.GetColor(i);
                }
                else
                {
                    int plotIndex = chart.Series.IndexOf(ser);
                    lStyle.Fill = chart.GetColor(plotIndex);
                }
                // The stroke copies the fill before the opacity change below, so outlines stay at
                // full strength.
                if (lStyle.Stroke == null)
                    lStyle.Stroke = lStyle.Fill;
                var metric = _chart as IMetricProvider;
                // Palette fills drop to 70% opacity unless the chart reports a non-zero
                // CustomPalette metric.
                if (metric == null || metric.GetMetric("CustomPalette") == 0.0)
                {
                    lStyle.Fill = RenderUtils.SetOpacity(lStyle.Fill, 0.7);
                }
            }
            return lStyle;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        private SeriesVisibility GetItemVisibility(ISeries ser)
        {
            if (ser != null)
            {
                return ser.Visibility;
            }
            // A null series counts as Visible, so pie and tree map labels are always drawn.
            return SeriesVisibility.Visible;
        }


        [System.Diagnostics.CodeAnalysis.SuppressMessage("Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        private SymbolMarker GetItemMarker(ISeries series)
        {
            if (series != null)
            {
                return series.SymbolMarker;
            }

            // Without a series the Box marker is used.
            return SymbolMarker.Box;
        }

        #region measure items
        /// <summary>
        /// Measure an legend item size, which include an icon and text string.
        /// </summary>
        /// <param name="engine"></param>
        /// <param name="name">item name</param>
        /// <returns></returns>
        private _Size MeasureLegendItem(IRenderEngine engine, string name)
        {
            // Measures with the default 10 by 10 icon box.
            _Size sz = new _Size(LEGEND_ITEM_WIDTH, LEGEND_ITEM_HEIGHT);
            return MeasureLegendItem(engine, name, sz);
        }

        private _Size MeasureLegendItem(IRenderEngine engine, String name, _Size sz)
        {
            // Text width is added beside the icon and the height is the taller of the two. NoWrap,
            // or an ItemMaxWidth of 0, measures the full string; Truncate caps the width at
            // ItemMaxWidth; any other wrapping wraps at ItemMaxWidth with unbounded height.
            if (!String.IsNullOrEmpty(name))
            {
                _Size dtsz;
                if (_legend.TextWrapping == TextWrapping.NoWrap || _legend.ItemMaxWidth == 0)
                {
                    dtsz = engine.MeasureString(name);
                }
                else if (_legend.TextWrapping == TextWrapping.Truncate)
                {
                    dtsz = engine.MeasureString(name);
                    dtsz.Width = Math.Min(dtsz.Width, _legend.ItemMaxWidth);
                }
                else
                {
                    dtsz = engine.MeasureString(name, new _Size(_legend.ItemMaxWidth, double.PositiveInfinity));
                }

                sz.Width += dtsz.Width;
                if (sz.Height < dtsz.Height)
                {
                    sz.Height = dtsz.Height;
                }
            }
            // Example: default icon and text measuring 30 by 14 gives 10 + 30 + 12 = 52 wide and
            // max(10, 14) + 8 = 22 high.
            sz.Width += LEGEND_ITEM_MARGIN * 3;
            sz.Height += LEGEND_ITEM_MARGIN * 2;
            return sz;
        }

        #endregion measure items

        #region render items
        /// <summary>
        /// Draws one entry inside the rectangle sized by MeasureLegendItem: the icon one margin in
        /// from the left and centred vertically, the text after a second margin.
        /// </summary>
        private void DrawLegendItem(IRenderEngine engine, ISeries ser, int i, _Rect rect)
        {
            var ct = GetItemChartType(ser);
            var ilp = ser as ILegendItemsProvider;
            if (ilp != null)
            {
                // A series that provides legend items can choose the icon type per item.
                ct = ilp.GetChartType(i);
            }
            engine.SetStrokeThickness(1);

            double leftPad = LEGEND_ITEM_MARGIN;
            var ct2 = ((IStyleProvider)_legend).GetStyle(null);
            var style = GetItemStyle(ser, i);
            var fill = style.Fill;
            var stroke = style.Stroke;
            // Item text uses the legend's default style stroke as its color.
            var fontColor = ct2.Stroke;
            // Legend-only series draw icon and text at half opacity.
            if (GetItemVisibility(ser) == SeriesVisibility.Legend)
            {
                fill = engine.SetOpacity(fill, 0.5);
                stroke = engine.SetOpacity(stroke, 0.5);
                fontColor = engine.SetOpacity(fontColor, 0.5);
            }
            engine.SetFill(fill);
            engine.SetStroke(stroke);
            engine.SetStrokeThickness(1);
            engine.SetStrokePattern(style.StrokePattern);

            _Size size;
            // Asks for the image size the same way as measurement, so the icon fits the measured
            // rectangle.
            var icoSource = GetItemImageSource(ser, i, out size);
            double centerY = rect.Top + 0.5 * rect.Height;
            double sizeX = size.Width;
            double sizeY = size.Height;
            if (icoSource != null)
            {
                engine.DrawImage(icoSource, rect.Left + leftPad, centerY - 0.5 * sizeY, sizeX, sizeY);
            }
            else
            {
                // Rectangles for area, bar, funnel, histogram and candlestick types; a horizontal
                // line across the icon width for line and high-low-open-close types; a symbol for
                // scatter and bubble; both for line-with-symbol types. Other types draw no icon.
                switch (ct)
                {
                    case ChartType.Area:
                    case ChartType.SplineArea:
                    case ChartType.StepArea:
                        engine.DrawRect(rect.Left + leftPad, centerY - 0.5 * sizeY, sizeX, sizeY);
                        break;
                    case ChartType.Column:
                    case ChartType.Bar:
                    case ChartType.Funnel:
                    case ChartType.Histogram:
                    case ChartType.RangedHistogram:
                        engine.DrawRect(rect.Left + leftPad, centerY - 0.5 * sizeY, sizeX, sizeY);
                        break;
                    case ChartType.Scatter:
                    case ChartType.Bubble:
                        // Symbols use 60% of the icon box, sized by its smaller side and centred
                        // in it.
                        double bsizeX = 0.6 * sizeX;
                        double bsizeY = 0.6 * sizeY;
                        var mk = GetItemMarker(ser);
                        // Open markers are drawn as outlines only.
                        ClearFill(engine, mk);
                        RenderUtils.DrawSymbol(engine, rect.Left + 0.5 * sizeX + leftPad, centerY, Math.Min(bsizeX, bsizeY), mk);
                        break;
                    case ChartType.Line:
                    case ChartType.Spline:
                    case ChartType.Step:
                        // Line thickness follows the series but is capped at the icon width of 10.
                        engine.SetStrokeThickness(style.StrokeThickness < LEGEND_ITEM_WIDTH ? style.StrokeThickness : LEGEND_ITEM_WIDTH);
                        engine.DrawLine(rect.Left + leftPad, centerY, rect.Left + sizeX + leftPad, centerY);
                        break;
                    case ChartType.LineSymbols:
                    case ChartType.SplineSymbols:
                    case ChartType.StepSymbols:
                        double lsizeX = 0.6 * sizeX;
                        double lsizeY = 0.6 * sizeY;
                        var mk2 = GetItemMarker(ser);
                        ClearFill(engine, mk2);
                        RenderUtils.DrawSymbol(engine, rect.Left + 0.5 * sizeX + leftPad, centerY, Math.Min(lsizeX, lsizeY), mk2);
                        engine.SetStrokeThickness(style.StrokeThickness < LEGEND_ITEM_WIDTH ? style.StrokeThickness : LEGEND_ITEM_WIDTH);
                        engine.DrawLine(rect.Left + leftPad, centerY, rect.Left + sizeX + leftPad, centerY);
                        break;
                    case ChartType.Candlestick:
                        engine.DrawRect(rect.Left + leftPad , centerY - 0.5 * sizeY, sizeX, sizeY);
                        break;
                    case ChartType.HighLowOpenClose:
                        engine.SetStrokeThickness(style.StrokeThickness < LEGEND_ITEM_WIDTH ? style.StrokeThickness : LEGEND_ITEM_WIDTH);
                        engine.DrawLine(rect.Left + leftPad, centerY, rect.Left + sizeX + leftPad, centerY);
                        break;
                    default:
                        break;
                }
            }
            // Text is drawn only for entries with a name; image-only entries stop after the icon.
            var name = GetItemName(ser, i);
            if (!String.IsNullOrEmpty(name))
            {
                engine.SetFill(fontColor);
                // Unwrapped text is anchored at the icon's right margin on the vertical centre
                // line.
                if (_legend.TextWrapping == TextWrapping.NoWrap || _legend.ItemMaxWidth == 0)
                {
                    RenderUtils.RenderText(engine, name,
                        new _Point(rect.Left + sizeX + 2 * leftPad, centerY), 0, 1, null, null, null);
                }
                else
                {
                    // Wrapped or truncated text goes into a box ItemMaxWidth wide, starting half
                    // of a one-character entry height below the top; Truncate limits the box to
                    // one line of text.
                    _Size charSz = MeasureLegendItem(engine, "0", size);
                    _Rect rctt = new _Rect(rect.Left + sizeX + 2 * leftPad, rect.Top + 0.5 * charSz.Height,
                        _legend.ItemMaxWidth, rect.Height);
                    if (_legend.TextWrapping == TextWrapping.Truncate)
                    {
                        rctt.Height = engine.MeasureString("0").Height;
                    }
                    RenderUtils.RenderText(engine, name, rctt, 0, 1, null, null, null, _legend.TextWrapping);
                }
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        private void ClearFill(IRenderEngine engine, SymbolMarker marker)
        {
            // Clears the fill for markers listed here so they are drawn without fill; all other
            // markers keep the series fill.
            switch (marker)
            {
                case SymbolMarker.Circle:
                case SymbolMarker.OpenTri:
                case SymbolMarker.OpenInvertedTri:
                case SymbolMarker.Square:
                case SymbolMarker.OpenDiamond:
                    engine.SetFill(null);
                    break;
            }
        }
        #endregion render items

        /// <summary>
        /// Get actual legend reversed on chart.
        /// </summary>
        /// <returns></returns>
        private bool GetReversed()
        {
            // The legend's own Reversed flag is the starting value.
            bool value = _chart.Legend.Reversed;
            var ch = Chart;
            // If stacking == None, series will be order firstly by name, then by current index
            // But legend item order is based on series current index
            // Because y axis reversed is false by default
            // We need to reverse the legend item order to get the same order between legend and series

            // If stacking != None, series will be order by current index

            if (ch != null)
            {
                var chartType = ch.ChartType;
                var isRotated = ch.IsRotated();

                // It is flipped only for rotated bar or column charts with no stacking and a Y
                // axis that is not reversed.
                if ((chartType == ChartType.Bar || chartType == ChartType.Column) && isRotated
                    && ch.Stacking == Stacking.None && !ch.AxisY.Reversed)
                {
                    value = !value;
                }
            }
            
            return value;
        }

        #endregion ** private
    }
}
