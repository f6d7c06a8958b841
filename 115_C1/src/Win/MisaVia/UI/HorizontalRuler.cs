/*
 * Builds and updates the horizontal time ruler of a timeline view. It has a 10-pixel margin, a
 * corner cell and a scrollable panel. The panel stacks an hour row overlaid on a day-separator
 * title row, a minute tick row and a date row. The constructor reads the styles and row heights
 * that Calculate assigns, then creates one hour and minute cell per interval between consecutive
 * slot boundaries and one date cell per day. Refresh fills labels only for visible cells, places
 * the current-time marker and keeps date labels in view while scrolling. SetSlotsSize sizes the
 * rows, and GetTime and GetNextSlot map pixels and times back onto the slot list.
 */
using System;
using System.Collections.Generic;
using C1.Framework;

namespace C1.Win.MisaVia.UI
{
    internal class HorizontalRuler : TimeRulerBase
    {
        /// <summary>
        /// Row heights in pixels, set by Calculate; hour and minute stay zero when the time scale
        /// is a whole day, leaving only the date row.
        /// </summary>
        private int _hourHeight;
        private int _minuteHeight;
        private int _dateHeight;

        /// <summary>
        /// _hourLine and _minuteLine have one column per slot interval; _dateLine and _titleLine
        /// have one per day. _titleLine shares the top cell with _hourLine and only carries the
        /// day-separator borders.
        /// </summary>
        private UniformGrid _hourLine;
        private UniformGrid _minuteLine;
        private UniformGrid _dateLine;
        private UniformGrid _titleLine;

        /// <summary>
        /// _sHourT is the hour-cell style for slots on the full hour, _sHourS the small second
        /// label, _sDateT the date cell frame and _sDateDay its borderless date text.
        /// </summary>
        private Style _sHourT;
        private Style _sHourS;
        private Style _sDateT;
        private Style _sDateDay;

        internal HorizontalRuler(TimeLineView owner, List<DateTime> slots, bool showWorkTimeOnly)
            : base(owner, slots, 1, 3, showWorkTimeOnly)
        {
            // SetSlotsSize subtracts this 10-pixel margin when computing the slot width.
            Columns[0].Width = 10;

            Style corner = _owner.Theme.TimeLine.Clone();
            corner.Border = new Thickness(0, 0, 2, 1);
            corner.BackColor = System.Drawing.Color.Transparent;
            corner.GradientMode = GradientMode.None;
            corner.BackImage = null;
            this[0, 1].Element = new Element(corner);

            // Three stacked rows: row 0 overlays the title line and the hour line in one panel,
            // row 1 holds minute ticks and row 2 the dates.
            _slotsGrid = new GridPanel(3, 1);

            // Slots are interval boundaries, so n entries give n-1 columns; e.g. slots 8:00, 8:30,
            // 9:00 give two cells.
            _hourLine = new UniformGrid(1, slots.Count - 1);
            _hourLine.Height = _hourHeight;
            _hourLine.Style = new Style();
            _hourLine.Style.Padding = new Thickness(0, owner.Theme.TimeLineRuler.Padding.Top, 0, 0);

            _minuteLine = new UniformGrid(1, slots.Count - 1);
            _minuteLine.Height = _minuteHeight;

            _dateLine = new UniformGrid(1, _ownerView.DayCount);
            _dateLine.Height = _dateHeight;

            _titleLine = new UniformGrid(1, _ownerView.DayCount);
            BasePanel bp = new BasePanel();
            bp.Children.Add(_titleLine);
            bp.Children.Add(_hourLine);
            _slotsGrid[0, 0].Element = bp;
            _slotsGrid[1, 0].Element = _minuteLine;
            _slotsGrid[2, 0].Element = _dateLine;

            Style slotsStyle = _owner.Theme.TimeLineRuler.Clone();
            slotsStyle.Border = new Thickness(0);
            slotsStyle.Padding = new Thickness(0);

            this._slotsPanel.Style = slotsStyle;
            this._slotsPanel.Height = this._slotsGrid.Height = this.Height;
            _slotsPanel.ContentElement = _slotsGrid;

            this[0, 2].Element = _slotsPanel;

            for (int i = 0; i < slots.Count - 1; i++)
            {
                // Minutes % 60 == 0 holds only for a slot starting on a full hour; those cells use
                // _sHourT, which draws the theme's top border, while the others get borderless
                // _sHour.
                Style style = slots[i].TimeOfDay.Minutes % 60 == 0 ? _sHourT : _sHour;
                Style minuteStyle = _sMinute;
                if (i > 0)
                {
                    // At the first slot of a new date the shared styles are cloned before the left
                    // border is widened to 2, so the day separator affects only this cell.
                    if (slots[i - 1].Date != slots[i].Date)
                    {
                        style = style.Clone();
                        minuteStyle = _sMinute.Clone();

                        style.Border = new Thickness(2, style.Border.Top, style.Border.Right, style.Border.Bottom);
                        minuteStyle.Border = new Thickness(2, minuteStyle.Border.Top, minuteStyle.Border.Right, minuteStyle.Border.Bottom);
                    }
                }
                // Each hour cell is one row by two columns, the hour text and then the smaller
                // minute or AM/PM text; Refresh finds both by these positions.
                GridPanel gp = new GridPanel(style, 1, 2);
                gp[0, 0].Element = new TextElement(_sHour);
                gp[0, 1].Element = new TextElement(_sHourS);
                _hourLine[0, i].Element = gp;

                _minuteLine[0, i].Element = new BasePanel(minuteStyle);
            }

            BasePanel titlePanel = new BasePanel(_sDateT);
            string format = owner.Theme.TimeLine.Format;
            // Refresh expects the date text to be Children[0] of each date panel.
            titlePanel.Children.Add(new TextElement(_sDateDay, _ownerView._days[0].ToString(format, _calendarInfo.CultureInfo)));
            _dateLine[0, 0].Element = titlePanel;

            // The first day keeps the plain frame; later days get a 2-pixel left border, and their
            // title-line cells repeat it with zero top and bottom so the separator runs up through
            // the hour row.
            Style solidDay = _sDateT.Clone();
            Style day = _sDateT.Clone();

            solidDay.Border = new Thickness(2, 0, solidDay.Border.Right, 0);
            day.Border = new Thickness(2, day.Border.Top, day.Border.Right, day.Border.Bottom);

            for (int i = 1; i < _dateLine.Columns.Count; i++)
            {
                _titleLine[0, i].Element = new C1.Framework.Element(solidDay);

                titlePanel = new BasePanel(day);
                titlePanel.Children.Add(new TextElement(_sDateDay, _ownerView._days[i].ToString(format, _calendarInfo.CultureInfo)));
                _dateLine[0, i].Element = titlePanel;
            }
            Refresh();
        }

        internal override void Refresh()
        {
            System.Drawing.Rectangle visibleBounds = _owner.GetBounds(_slotsPanel);
            // A zero visible width means the panel has no on-screen area, so labels and marker are
            // left as they are.
            if (visibleBounds.Width == 0)
                return;
            string timePattern = Utils.ParseTimeFormatIntoTimePattern(_owner.Theme.TimeLineRuler.Format, _calendarInfo.CultureInfo);
            // newDay becomes true once the first visible slot is labelled and is not reset on a
            // new date, so after that only full-hour slots get text; the first visible cell is
            // labelled even when it falls mid-hour.
            bool newDay = false;

            DateTime date = _slots[0].Date;
            // timePrev restarts at zero on each new date; e.g. a day starting at 8:00 with a
            // 30-minute scale has 8:00 - 0 above 30 minutes, so its first labelled cell shows the
            // AM/PM designator.
            TimeSpan timePrev = TimeSpan.Zero;
            for (int i = 0; i < _minuteLine.Columns.Count; i++)
            {
                if (_slots[i].Date != date)
                {
                    timePrev = TimeSpan.Zero;
                    date = _slots[i].Date;
                }

                TimeSpan time = _slots[i].TimeOfDay;

                GridPanel gp = (GridPanel)_hourLine[0, i].Element;

                string hourString = "";
                string minuteString = "";

                string slotTimePatern = (!newDay || time.Minutes % 60 == 0) ? timePattern : "";
                // A pattern ending in the .NET designator specifier "t" together with a non-empty
                // _am selects 12-hour labels.
                bool is12H = string.IsNullOrEmpty(this._am) == false && slotTimePatern.EndsWith("t");

                if (string.IsNullOrEmpty(slotTimePatern) == false)
                {
                    System.Drawing.Rectangle bounds = _owner.GetBounds(gp);
                    bounds.Intersect(visibleBounds);
                    // Cells overlapping the visible area by 10 pixels or less in either direction
                    // stay blank, and only a cell that is actually labelled sets newDay.
                    if (bounds.Width > 10 && bounds.Height > 10)
                    {
                        hourString = GetHourString(time, slotTimePatern, is12H).ToLower();
                        minuteString = GetMinuteString(time, slotTimePatern, is12H).ToLower();
                        if (!newDay)
                        {
                            newDay = true;
                            if (is12H)
                            {
                                minuteString = (time.TotalHours < 12 ? this._am : this._pm).ToLower();
                            }
                        }
                        if (is12H)
                        {
                            // A gap larger than one TimeScale, such as hours skipped between shown
                            // slots, also puts the designator in place of the minutes.
                            if (time.Subtract(timePrev) > this._calendarInfo.TimeScale)
                            {
                                minuteString = (time.TotalHours < 12 ? this._am : this._pm).ToLower();
                            }
                        }
                    }
                }
                // Updated for every slot, labelled or not, so gaps are measured between
                // neighbouring slots.
                timePrev = time;

                ((TextElement)gp[0, 0].Element).Text = hourString;
                ((TextElement)gp[0, 1].Element).Text = minuteString;
            }

            // The code below treats -scrollLeft as the content x at the panel's left edge.
            int scrollLeft = _slotsPanel.ScrollPosition.X;
            int contentWidth = _slotsPanel.ContentElement.ContentBounds.Width;
            int panelWidth = _slotsPanel.ContentBounds.Width;
            #region CurrentTime
            if (_now != null)
            {
                // The marker is hidden first and shown again only when now falls inside a slot
                // whose position lies within the panel.
                _now.Visible = false;
                DateTime now = DateTime.UtcNow.ToLocalTime();
                if (now >= this.MinTime && now < this.MaxTime)
                {
                    int inx = _slots.BinarySearch(now);
                    // A miss returns the complement of the insertion point, so ~inx - 1 is the
                    // slot starting before now; e.g. slots 8:00, 8:30, 9:00 and now 8:40 give ~2,
                    // so inx becomes 1 (8:30).
                    if (inx < 0)
                        inx = ~inx - 1;
                    if (inx >= 0 && this._slots[inx] <= now)
                    {
                        if (this._slots[inx].Add(this._ownerView.TimeScale) >= now)
                        {
                            GridColumn column = _minuteLine.Columns[inx];
                            if (this.RightToLeft)
                            {
                                int left = _minuteLine.Left;
                                // The offset inside the column is width * elapsed minutes / scale
                                // minutes in integer math, e.g. 60 px and 10 of 30 minutes give 20
                                // px; right-to-left measures it from the column's right end and
                                // mirrors against the scrolled content width.
                                _now.Left = left + column.Left + column.Width - column.Bounds.Width * (int)now.Subtract(this._slots[inx]).TotalMinutes / (int)this._ownerView.TimeScale.TotalMinutes - (contentWidth + scrollLeft - panelWidth);
                                if (_now.Left < panelWidth && _now.Left > left)
                                {
                                    // The 12-pixel marker is clipped at the panel's right edge.
                                    if (_now.Left + 12 > panelWidth)
                                    {
                                        _now.Width = panelWidth - _now.Left;
                                    }
                                    else
                                    {
                                        _now.Width = 12;
                                    }
                                    _now.Visible = true;
                                }
                            }
                            else
                            {
                                int left = Columns[2].Left;
                                // The 12-pixel marker ends at the time position; if it starts left
                                // of the slots column it is trimmed to the part inside, e.g. a
                                // Left 5 px before the column leaves width 7.
                                _now.Left = left - 12 + column.Left + scrollLeft + column.Bounds.Width * (int)now.Subtract(this._slots[inx]).TotalMinutes / (int)this._ownerView.TimeScale.TotalMinutes;
                                if (_now.Left + 12 >= left)
                                {
                                    _now.Width = 12;
                                    _now.Visible = true;

                                    if (_now.Left < left)
                                    {
                                        _now.Width = _now.Left + 12 - left;
                                        _now.Left = left;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            #endregion
            #region Date Position
            // Keeps date labels readable while scrolling: a day cell cut by the visible edge that
            // still has room for its label gets the label moved to that edge. Other labels return
            // to a 5-pixel inset, matching the date padding.
            if (contentWidth > 0)
            {
                if (this.RightToLeft)
                {
                    for (int i = 0; i < _dateLine.Columns.Count; i++)
                    {
                        Element ginput = _dateLine[0, i].Element;
                        Element el = ginput.Children[0];
                        if (ginput.Bounds.Right > scrollLeft + contentWidth && ginput.Bounds.Left < scrollLeft + contentWidth)
                            el.Location = new System.Drawing.Point(scrollLeft + contentWidth - ginput.Bounds.Left - el.Width - 5, 0);
                        else
                            el.Location = new System.Drawing.Point(ginput.Bounds.Width - el.Width - 5, 0);
                    }
                }
                else
                {
                    for (int i = 0; i < _dateLine.Columns.Count; i++)
                    {
                        Element gin = _dateLine[0, i].Element;
                        Element el = gin.Children[0];
                        if (gin.Left < -scrollLeft && gin.Bounds.Right > -scrollLeft + el.Width)
                            el.Location = new System.Drawing.Point(-scrollLeft - gin.Bounds.Left, 0);
                        else
                            el.Location = new System.Drawing.Point(5, 0);
                    }
                }
            }
            #endregion
        }

        internal override DateTime GetTime(System.Drawing.Point point)
        {
            // Points in the margin or corner columns map to the first slot's date.
            if (point.X < Columns[2].Left)
            {
                return Slots[0].Date;
            }
            else
            {
                // x is the position inside the slots content, shifted by the owner view's scroll
                // position. The scan is linear with both column edges inclusive, so a shared
                // boundary pixel resolves to the earlier slot; points past the last column give
                // DateTime.MinValue.
                int x = point.X - Columns[2].Left - ((TimeLineView)_ownerView).ScrollPosition;

                GridColumnCollection columns = _hourLine.Columns;
                for (int i = 0; i < _slots.Count - 1; i++)
                {
                    if (x >= columns[i].Left && x <= columns[i].Bounds.Right)
                    {
                        return Slots[i];
                    }
                }
                return DateTime.MinValue;
            }
        }

        internal override void CreateNow()
        {
            // The marker is added to Parent's children, so Parent must be set; its height covers
            // the hour and minute rows minus 4, or the date row when the hour row has zero height
            // in whole-day scale.
            Style style = _owner.Theme.CurrentTimeVertical;
            _now = new TextElement(style);
            _now.Top = Rows[0].Top + 3;
            _now.Width = 12;
            _now.Height = _hourHeight == 0 ? _dateHeight : _hourHeight + _minuteHeight - 4;
            Parent.Children.Add(_now);
        }

        internal DateTime GetNextSlot(DateTime item, bool next)
        {
            // An item that is not a slot boundary yields its insertion index, which is the next
            // boundary after it.
            int i = this._slots.BinarySearch(item);
            if (i < 0)
                i = ~i;

            if (next)
            {
                // Count - 2 is the last slot that starts an interval, since the final entry only
                // closes one, so stepping forward clamps there; e.g. from 8:30 in 8:00, 8:30, 9:00
                // it returns 8:30 again. Stepping back clamps at slot 0.
                if (i < _slots.Count - 2)
                    return this._slots[i + 1];
                return this._slots[this._slots.Count - 2];
            }
            else
            {
                if (i > 0)
                    return this._slots[i - 1];
                return this._slots[0];
            }
        }

        protected override void Calculate()
        {
            // Ruler styles derive from the theme's ruler or timeline style with background fill,
            // gradient and image removed, so the panel's own background shows through.
            _sHour = _owner.Theme.TimeLineRuler.Clone();
            _sHour.BackColor = System.Drawing.Color.Transparent;
            _sHour.GradientMode = GradientMode.None;
            _sHour.BackImage = null;
            _sHour.VerticalAlignment = Alignment.Near;

            // old keeps the theme border and pad the theme padding: on-hour cells draw its top and
            // sides, minute ticks its sides and bottom, and pad.Bottom sets the minute row height
            // below.
            Thickness old = _sHour.Border;
            Thickness pad = _sHour.Padding;
            _sHour.Padding = new Thickness(pad.Left, 0, pad.Right, 2);
            _sHour.Border = new Thickness(0);

            this._sHourT = _sHour.Clone();
            this._sHourT.Border = new Thickness(old.Left, old.Top, old.Right, 0);

            this._sMinute = this._sHour.Clone();
            _sMinute.Border = new Thickness(old.Left, 0, old.Right, old.Bottom);

            _sMinute.HorizontalAlignment = Alignment.Center;

            _sDateT = _owner.Theme.TimeLine.Clone();
            _sDateT.BackColor = System.Drawing.Color.Transparent;
            _sDateT.GradientMode = GradientMode.None;
            _sDateT.BackImage = null;
            _sDateT.HorizontalAlignment = Alignment.Near;
            _sDateT.ForeColor = _owner.Theme.TimeLineRuler.ForeColor;

            // Date cell sides use the ruler's border colour, with a bottom border of 1 and a
            // 5-pixel left padding that Refresh also uses as the label inset.
            _sDateT.BorderEdges.Right = _sDateT.BorderEdges.Left = _owner.Theme.TimeLineRuler.BorderColor;
            _sDateT.Border = new Thickness(old.Left, 0, old.Right, 1);
            _sDateT.Padding = new Thickness(5, 3, 0, 3);

            _sDateDay = _sDateT.Clone();
            _sDateDay.Border = new Thickness(0);

            _sHourS = _sHour.Clone();
            _sHourS.Border = new Thickness(0);
            _sHourS.Padding = new Thickness(0);
            _sHourS.Font = _owner.Theme.TimeRulerMinutesFont;
            _sHourS.VerticalAlignment = Alignment.Near;

            // Text height comes from measuring a sample string with the owner window's graphics,
            // which is disposed afterwards; appointments get at least 21 pixels.
            using (System.Drawing.Graphics g = System.Drawing.Graphics.FromHwnd(_owner.Handle))
            {
                System.Drawing.Size sz = new TextElement(_sHour).Measure(g, "220");
                this._appointmentMinHeight = Math.Max(21, sz.Height);
                // A whole-day time scale needs no hour or minute rows, so only the date row is
                // sized, and the ruler height adds half the date padding.
                if (_ownerView.TimeScale.TotalDays == 1)
                {
                    _hourHeight = 0;
                    _minuteHeight = 0;
                    sz = new TextElement(_sDateDay).Measure(g, "220");
                    _dateHeight = sz.Height + _sDateT.Padding.Height + _sDateT.Border.Height;

                    Height = _dateHeight + _sDateT.Padding.Height / 2;
                }
                else
                {
                    // Otherwise the hour row fits one text line plus double padding and border
                    // plus 8 pixels, and the ruler height is the sum of all three rows.
                    _hourHeight = sz.Height + _sHour.Padding.Height * 2 + _sHour.Border.Height * 2 + 8;
                    _minuteHeight = pad.Bottom + _sMinute.Border.Bottom;
                    sz = new TextElement(_sDateDay).Measure(g, "220");
                    _dateHeight = sz.Height + _sDateT.Padding.Height + _sDateT.Border.Height;

                    Height = _hourHeight + _minuteHeight + _dateHeight;
                }
            }
        }

        internal override void SetSlotsSize(int contentSize)
        {
            // Available width is the parent width less the corner column and the 10-pixel margin;
            // content narrower than that is stretched to fill it.
            int width = this.Parent.Width - Columns[1].Width - 10;

            Columns[2].Width = width;

            int count = _dateLine.Columns.Count;
            int slotWidth;
            var col1 = _slotsGrid;
            this._hourLine.Width = this._minuteLine.Width = col1.Width = slotWidth = Math.Max(contentSize, width);

            if (count > 1)
            {
                int slotCount = _slots.Count - 1;
                // The per-slot width is floored before multiplying back, so days split the grid in
                // whole slot widths; e.g. 1000 px, 48 slots, 2 days: 1000/48 = 20, 20*48 = 960,
                // 960/2 = 480 per day.
                int dayWidth = (_slotsGrid.Width / slotCount) * slotCount / count;
                for (int i = 0; i < count - 1; i++)
                {
                    GridColumn dc = _titleLine.Columns[i];
                    this._dateLine.Columns[i].Width = slotWidth = dayWidth;
                    dc.Width = slotWidth;
                }
                GridColumn lastCol = this._titleLine.Columns[count - 1];
                // The last day takes what the date line width leaves, so the rounding leaves no
                // gap; title columns copy each width so separators stay aligned with dates.
                this._dateLine.Columns[count - 1].Width = slotWidth = this._dateLine.Width - dayWidth * (count - 1);
                lastCol.Width = slotWidth;
            }
            // After a pending layout, the slots panel's scroll offset is set again from the
            // parent, which must be a TimeLineView.
            if (IsDirty)
            {
                Layout();
                this._slotsPanel.ScrollPosition = new System.Drawing.Point(((TimeLineView)this.Parent).ScrollPosition, 0);
            }
        }
    }
}
