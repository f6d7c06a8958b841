/*
 * Draws and drives the chart half of a Gantt view: it converts dates to horizontal pixels, paints
 * the timescale header and every task row, and handles mouse and keyboard gestures for deadlines,
 * links, splits and bar drags. UpdateLayout turns the visible timescale tiers into a pixel-per-day
 * ratio, a padded date range and a scroll origin, and ToX and DateToX convert dates using that
 * shared state. The bar geometry methods and the header and body painters read the same fields.
 * Layout is rebuilt lazily: InvalidateLayout clears _layoutDone and the working-time cache, and
 * painting or bar queries call RefreshTimescale while it is false. The mouse handlers keep gesture
 * state in fields between MouseDown, MouseMove, MouseUp and Escape.
 */
namespace C1.Win.RenvaLin
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Drawing.Imaging;
    using System.Drawing.Text;
    using System.Globalization;
    using System.Windows.Forms;
    using C1.Win.BrateTra;
    using C1.Win.RenvaLin.Localization;
    using C1.Win.RenvaLin.Printing;

    internal partial class GanttChartGrid : GanttGridBase
    {
        /// <summary>
        /// Position and UTC tick count of the previous left-button press. OnMouseDown compares the
        /// next press against them to detect a double click within the system double-click time and
        /// rectangle.
        /// </summary>
        private Point _lastDownBrowserPosition;
        private long _lastDownBrowserTicks;
        /// <summary>
        /// Performs bar moves and resizes once a drag begins. It is created in Initialize and
        /// released in Dispose.
        /// </summary>
        private TaskMarquee _dragDropBrowser;
        /// <summary>
        /// Builds and paints predecessor link lines. UpdateLayout rebuilds its segments after each
        /// layout change because every pixel position may have moved.
        /// </summary>
        private PredecessorLinkRouter _predecessorsBrowser;
        /// <summary>
        /// Padded start and end of the timeline, or the explicit overrides when set. Column 0 is
        /// exactly as wide as this range at the current ratio.
        /// </summary>
        private DateTime _minDate;
        private DateTime _maxDate;
        /// <summary>
        /// Smallest time unit among the visible tiers, plus the tier that has it. The tier stays
        /// null when no visible tier uses a unit smaller than Years, and DateToX then falls back to
        /// GanttHelpers period arithmetic.
        /// </summary>
        private TimescaleUnits _minUnit;
        private ScaleTier _minTier;
        /// <summary>
        /// Pixels per day. It is zero until a layout has found at least one visible tier with a
        /// non-zero spacing. DrawBodyCell, the deadline and bar drags, and the scroll bookkeeping
        /// in AddLink and ReplaceLink all skip work while it is zero.
        /// </summary>
        private double _ratio;
        /// <summary>
        /// Start of the smallest-unit period that contains _minDate. Every date-to-pixel conversion
        /// measures its distance from this date.
        /// </summary>
        private DateTime _scrollStart;
        /// <summary>
        /// Pixel distance from _scrollStart to _minDate. Conversions subtract it so that _minDate
        /// lands at x = 0 of column 0, even when _minDate falls in the middle of a unit.
        /// </summary>
        private double _totalWidth;
        /// <summary>
        /// Index of the smallest-unit period holding _minDate, set only for units above Weeks and
        /// left at 0 otherwise. DrawBodyCell steps forward from this index to find division
        /// boundaries.
        /// </summary>
        private int _leftDivision;
        /// <summary>
        /// Set at the end of UpdateLayout and cleared by InvalidateLayout. Paint handlers and bar
        /// queries call RefreshTimescale while it is false.
        /// </summary>
        private bool _layoutDone;
        /// <summary>
        /// Set by InvalidateLayout(true). The next UpdateLayout that runs while updating is not
        /// suppressed clears it and ends the grid's multiple-update batch.
        /// </summary>
        private bool _nonUserScroll;
        /// <summary>
        /// Hit information saved when the left button goes down beside a task that has neither
        /// start nor finish. A later horizontal move of more than 3 pixels hands it to the marquee
        /// drag.
        /// </summary>
        private BarHitInfo _predefinedCol;
        /// <summary>
        /// Task whose deadline marker is being dragged. It stays set from the press until mouse up
        /// or Escape.
        /// </summary>
        private BaseTask _predefinedTask;
        private DeadlineLabel _predefinedTaskPopup;
        /// <summary>
        /// Deadline currently previewed during a deadline drag. Mouse up commits it through
        /// MoveDeadlineCommand.
        /// </summary>
        private DateTime _tempDeadline;
        private Row _predefinedRow;
        /// <summary>
        /// Set when a deadline move is committed, so that the next UpdateLayout leaves the
        /// horizontal scroll position unchanged once and then clears the flag.
        /// </summary>
        private bool _userScroll;
        /// <summary>
        /// Task from which a link is being dragged. It is non-null only between BeginLinkDrag and
        /// FinishDragging.
        /// </summary>
        private BaseTask _draggedLink;
        /// <summary>
        /// Task under the cursor that passes CanLink with the dragged task passed as the
        /// predecessor. It is null whenever no such task is under the pointer.
        /// </summary>
        private BaseTask _draggedLinkTo;
        /// <summary>
        /// Link-drag end points in scroll-independent coordinates: the scroll position is
        /// subtracted when they are stored, and OnPaint adds it back.
        /// </summary>
        private Point _startDrag;
        private Point _endDrag;
        /// <summary>
        /// False while the cursor is outside the client area. This hides the rubber-band line and
        /// makes the following mouse up cancel the link.
        /// </summary>
        private bool _drawDraggedLink;
        /// <summary>
        /// When set and an initial horizontal positioning has already happened, the next
        /// repositioning layout leaves the horizontal scroll alone. Each such layout clears the
        /// flag again.
        /// </summary>
        private bool _forceVerticalPositioning;
        private bool _positionDone;
        /// <summary>
        /// Optional fixed timeline start and end. UpdateLayout uses them in place of the padded
        /// range.
        /// </summary>
        private DateTime? _minDateRange;
        private DateTime? _maxDateRange;
        /// <summary>
        /// Working-time result per division start date, so that body rows do not re-query the
        /// schedule for every row. InvalidateLayout clears it.
        /// </summary>
        private Dictionary<DateTime, bool> _drawHelper = new Dictionary<DateTime, bool>();
        /// <summary>
        /// Date to place at the left edge on the next layout. DateTime.MaxValue means there is
        /// none; UpdateLayout consumes the value once.
        /// </summary>
        private DateTime _invalidateDate = DateTime.MaxValue;

        #region Browser - properties

        internal PredecessorLinkRouter GetLinkPainter()
        {
            return _predecessorsBrowser;
        }

        internal double GetPixelsPerDay()
        {
            return _ratio;
        }

        internal DateTime GetOriginDate()
        {
            return _scrollStart;
        }

        /// <summary>
        /// The viewport's left edge sits -ScrollPosition.X pixels into column 0, and adding
        /// _totalWidth measures from _scrollStart. For example, _ratio 20, _totalWidth 40 and
        /// ScrollPosition.X -200 give (40 + 200) / 20 = 12 days after _scrollStart.
        /// </summary>
        internal DateTime GetDateAtScrollStart()
        {
            return _scrollStart.AddDays((_totalWidth - this.ScrollPosition.X) / _ratio);
        }

        /// <summary>
        /// Adds the client width minus the scroll offset, converted to days at the current ratio,
        /// to _scrollStart.
        /// </summary>
        internal DateTime GetDateAtViewportEnd()
        {
            return _scrollStart.AddDays((this.ClientSize.Width - this.ScrollPosition.X) / _ratio);
        }

        internal DateTime? GetStartOverride()
        {
            return _minDateRange;
        }

        internal void SetStartOverride(DateTime? value)
        {
            _minDateRange = value;
        }

        internal DateTime? GetEndOverride()
        {
            return _maxDateRange;
        }

        internal void SetEndOverride(DateTime? value)
        {
            _maxDateRange = value;
        }

        internal DateTime GetTimelineEnd()
        {
            return _maxDate;
        }

        internal DateTime GetTimelineStart()
        {
            return _minDate;
        }

        /// <summary>
        /// Pixel distance between _scrollStart and _minDate; see the _totalWidth field.
        /// </summary>
        internal double GetOriginOffset()
        {
            return _totalWidth;
        }

        internal DateTime GetScrollTargetDate()
        {
            return _invalidateDate;
        }

        internal void SetScrollTargetDate(DateTime value)
        {
            _invalidateDate = value;
        }

        internal TimescaleUnits GetBaseUnits()
        {
            return _minUnit;
        }

        /// <summary>
        /// Reports the flag that suppresses horizontal repositioning once an initial position
        /// exists.
        /// </summary>
        internal bool GetScrollPending()
        {
            return _forceVerticalPositioning;
        }

        internal void SetScrollPending(bool value)
        {
            _forceVerticalPositioning = value;
        }

        #endregion

        /// <summary>
        /// Both helpers take this grid in their constructors, so they are created after base
        /// initialization. Initialize must run before UpdateLayout, which calls into the link
        /// router.
        /// </summary>
        internal override void Initialize(RenvaLin ganttView)
        {
            base.Initialize(ganttView);

            _predecessorsBrowser = new PredecessorLinkRouter(this);
            _dragDropBrowser = new TaskMarquee(this);
        }

        /// <summary>
        /// Only the marquee helper is released here. Its reference is cleared, so a repeated
        /// Dispose call skips it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (_dragDropBrowser != null)
            {
                _dragDropBrowser.Dispose();
                _dragDropBrowser = null;
            }
        }

        #region Browser - methods

        /// <summary>
        /// Repaints row 0 across every column, which is the timescale header, and marks the layout
        /// stale. updateGrid is OR-ed in so that a pending batch-end request survives a later call
        /// that passes false.
        /// </summary>
        internal void InvalidateLayout(bool updateGrid)
        {
            this.Invalidate(this.GetCellRange(0, 0, 0, this.Cols.Count - 1));
            _drawHelper.Clear();
            _nonUserScroll |= updateGrid;
            _layoutDone = false;
        }

        /// <summary>
        /// Each visible tier adds DefaultRowHeight - 1 pixels. With DefaultRowHeight 20 and all
        /// three tiers visible the sum is 57 and 56 is returned; with no tier visible the result is
        /// 0 and the owner's split layout is switched off. The layout is invalidated first because
        /// tier visibility changes the ratio.
        /// </summary>
        internal int ComputeHeaderHeight()
        {
            InvalidateLayout(false);
            int height = 0;

            Timescale timescale = this.OwnerView().Timescale;
            if (timescale.TopTier.Visible)
            {
                height += this.OwnerView().DefaultRowHeight - 1;
            }
            if (timescale.MiddleTier.Visible)
            {
                height += this.OwnerView().DefaultRowHeight - 1;
            }
            if (timescale.BottomTier.Visible)
            {
                height += this.OwnerView().DefaultRowHeight - 1;
            }

            this.OwnerView().SetSplitLayout(height > 0);

            return Math.Max(0, height - 1);
        }

        /// <summary>
        /// Rebuilds the layout from the project's scroll start and end dates and allows horizontal
        /// repositioning.
        /// </summary>
        internal void RefreshTimescale()
        {
            Project project = this.OwnerView().Project;
            DateTime minDate = project.GetScrollStartDate();
            DateTime maxDate = project.GetScrollEndDate();
            UpdateLayout(minDate, maxDate, true);
        }

        /// <summary>
        /// Computes, in order, the smallest unit, the padded date range, the pixel ratio, the
        /// column width, the scroll origin and its offset. It then optionally scrolls so that the
        /// target date sits at the left edge, and rebuilds the link segments. Only the fields below
        /// are written, and _layoutDone is set before the call to ToX because ToX reads the new
        /// values.
        /// </summary>
        internal void UpdateLayout(DateTime minDate, DateTime maxDate, bool updatePosition)
        {
            RenvaLin element = this.OwnerView();

            Timescale timescale = element.Timescale;

            double ratio;
            // Starting at 10000 days means a tier whose label spans more than that is never chosen
            // for padding. The defaults of Years and count 1 then apply.
            double bestMatch = 10000;
            TimescaleUnits minUnit = TimescaleUnits.Years;
            TimescaleUnits bestMatchUnit = TimescaleUnits.Years;
            ScaleTier minTier = null;
            int bestMatchCount = 1;
            ScaleTier tier = timescale.BottomTier;
            // First pass over the tiers, bottom to top. It tracks the smallest unit and,
            // separately, the tier with the shortest approximate label span, which sets the
            // padding. The strict comparisons mean a tie keeps the tier seen first.
            if (tier.Visible)
            {
                if (tier.Units < minUnit)
                {
                    minUnit = tier.Units;
                    minTier = tier;
                }

                // Approximate days covered by one label of this tier, for example Months with
                // Count 3 gives 93.
                ratio = getDaysInUnit(tier.Units, tier.Count);
                if (ratio < bestMatch)
                {
                    bestMatchUnit = tier.Units;
                    bestMatchCount = tier.Count;
                    bestMatch = ratio;
                }
            }
            tier = timescale.MiddleTier;
            if (tier.Visible)
            {
                if (tier.Units < minUnit)
                {
                    minUnit = tier.Units;
                    minTier = tier;
                }

                ratio = getDaysInUnit(tier.Units, tier.Count);
                if (ratio < bestMatch)
                {
                    bestMatchUnit = tier.Units;
                    bestMatchCount = tier.Count;
                    bestMatch = ratio;
                }
            }
            tier = timescale.TopTier;
            if (tier.Visible)
            {
                if (tier.Units < minUnit)
                {
                    minUnit = tier.Units;
                    minTier = tier;
                }

                ratio = getDaysInUnit(tier.Units, tier.Count);
                if (ratio < bestMatch)
                {
                    bestMatchUnit = tier.Units;
                    bestMatchCount = tier.Count;
                    bestMatch = ratio;
                }
            }
            // A Years-only timescale leaves _minTier null, because the unit never drops below its
            // starting value.
            _minUnit = minUnit;
            _minTier = minTier;

            // Pads the range by 25 labels of the finest tier on each side. The default left-edge
            // date is 5 labels before the requested start. With Days and Count 2, the range grows
            // by 50 days each way and the left edge lands 10 days before minDate.
            DateTime eMinDate = minDate;
            DateTime eMaxDate = maxDate;

            DateTime scrollMinDayRange = eMinDate;
            switch (bestMatchUnit)
            {
                case TimescaleUnits.Minutes:
                    eMinDate = eMinDate.AddMinutes(-25 * bestMatchCount);
                    eMaxDate = eMaxDate.AddMinutes(25 * bestMatchCount);
                    scrollMinDayRange = scrollMinDayRange.AddMinutes(-5 * bestMatchCount);
                    break;

                case TimescaleUnits.Hours:
                    eMinDate = eMinDate.AddHours(-25 * bestMatchCount);
                    eMaxDate = eMaxDate.AddHours(25 * bestMatchCount);
                    scrollMinDayRange = scrollMinDayRange.AddHours(-5 * bestMatchCount);
                    break;

                case TimescaleUnits.Days:
                    eMinDate = eMinDate.AddDays(-25 * bestMatchCount);
                    eMaxDate = eMaxDate.AddDays(25 * bestMatchCount);
                    scrollMinDayRange = scrollMinDayRange.AddDays(-5 * bestMatchCount);
                    break;

                case TimescaleUnits.Weeks:
                    eMinDate = eMinDate.AddDays(-25 * 7 * bestMatchCount);
                    eMaxDate = eMaxDate.AddDays(25 * 7 * bestMatchCount);
                    scrollMinDayRange = scrollMinDayRange.AddDays(-5 * 7 * bestMatchCount);
                    break;

                // A third of a month is counted as 10 days here, so 25 labels give 250 days, and
                // 51 days stand in for the 5-label lead-in.
                case TimescaleUnits.ThirdsOfMonths:
                    eMinDate = eMinDate.AddDays(-(25 * 10) * bestMatchCount);
                    eMaxDate = eMaxDate.AddDays((25 * 10) * bestMatchCount);
                    scrollMinDayRange = scrollMinDayRange.AddDays(-51 * bestMatchCount);
                    break;

                case TimescaleUnits.Months:
                    eMinDate = eMinDate.AddMonths(-25 * bestMatchCount);
                    eMaxDate = eMaxDate.AddMonths(25 * bestMatchCount);
                    scrollMinDayRange = scrollMinDayRange.AddMonths(-5 * bestMatchCount);
                    break;

                case TimescaleUnits.Quarters:
                    eMinDate = eMinDate.AddMonths(-25 * 3 * bestMatchCount);
                    eMaxDate = eMaxDate.AddMonths(25 * 3 * bestMatchCount);
                    scrollMinDayRange = scrollMinDayRange.AddMonths(-5 * 3 * bestMatchCount);
                    break;

                case TimescaleUnits.HalfYears:
                    eMinDate = eMinDate.AddMonths(-25 * 6 * bestMatchCount);
                    eMaxDate = eMaxDate.AddMonths(25 * 6 * bestMatchCount);
                    scrollMinDayRange = scrollMinDayRange.AddMonths(-5 * 6 * bestMatchCount);
                    break;

                case TimescaleUnits.Years:
                    eMinDate = eMinDate.AddYears(-25 * bestMatchCount);
                    eMaxDate = eMaxDate.AddYears(25 * bestMatchCount);
                    scrollMinDayRange = scrollMinDayRange.AddYears(-5 * bestMatchCount);
                    break;
            }

            // An override replaces the padded bound unchanged. Otherwise the padded date keeps its
            // minutes but drops seconds and sub-second ticks.
            DateTime min = this.GetStartOverride().HasValue ? this.GetStartOverride().Value : new DateTime(
                eMinDate.Year, eMinDate.Month, eMinDate.Day, eMinDate.Hour, eMinDate.Minute, 0);
            _minDate = min;
            DateTime max = this.GetEndOverride().HasValue ? this.GetEndOverride().Value : new DateTime(
                eMaxDate.Year, eMaxDate.Month, eMaxDate.Day, eMaxDate.Hour, eMaxDate.Minute, 0);
            _maxDate = max;

            // Second pass: the ratio is the largest spacing any visible tier needs, so every
            // tier's labels reach at least their MinWidth. With no visible tier the ratio stays 0.
            double ratio2 = 0;

            tier = timescale.TopTier;
            if (tier.Visible)
            {
                ratio2 = Math.Max(ratio2, this.GetTierSpacing(tier));
            }
            tier = timescale.MiddleTier;
            if (tier.Visible)
            {
                ratio2 = Math.Max(ratio2, this.GetTierSpacing(tier));
            }
            tier = timescale.BottomTier;
            if (tier.Visible)
            {
                ratio2 = Math.Max(ratio2, this.GetTierSpacing(tier));
            }
            // _ratio is stored before the column width and offset are derived from it.
            _ratio = ratio2;

            // Adding 0.99999 before truncation rounds almost every fraction up. For example 100.5
            // days at 3 px per day is 301.5 and becomes 302, while exactly 1250.0 stays 1250.
            Cols[0].Width = (int)(max.Subtract(min).TotalDays * ratio2 + 0.99999);

            int leftDivision = 0;
            DateTime scrollStart = min;
            DateTime scrollStartRange;

            // Snaps the scroll origin back to the start of the smallest-unit period that contains
            // min. Calendar units above Weeks use the tier's label dates or GanttHelpers periods;
            // Minutes keeps min itself, which is already whole minutes.
            if (minUnit > TimescaleUnits.Weeks)
            {
                if (minTier != null)
                {
                    // The same period index is what DrawBodyCell later increments to find division
                    // ends.
                    leftDivision = minTier.GetUnitIndex(min);
                    scrollStartRange = minTier.GetLabelDate(leftDivision);
                }
                else
                {
                    leftDivision = GanttHelpers.GetPeriodIndex(minUnit, min);
                    scrollStartRange = GanttHelpers.GetPeriodStart(minUnit, leftDivision);
                }
            }
            else
            {
                scrollStartRange = min;
                switch (minUnit)
                {
                    // Hours, Days and Weeks are truncated to the hour, to midnight and to the
                    // culture's first day of the week.
                    case TimescaleUnits.Hours:
                        scrollStartRange = new DateTime(
                            scrollStart.Year, scrollStart.Month, scrollStart.Day, scrollStart.Hour, 0, 0);
                        break;

                    case TimescaleUnits.Days:
                        scrollStartRange = scrollStart.Date;
                        break;

                    case TimescaleUnits.Weeks:
                        scrollStartRange = GanttHelpers.GetStartOfWeek(
                            scrollStart, (int)element.CultureInfo.DateTimeFormat.FirstDayOfWeek);
                        break;
                }
            }
            // _leftDivision stays 0 for units up to Weeks, where DrawBodyCell counts divisions
            // from _scrollStart instead.
            _leftDivision = leftDivision;

            _scrollStart = scrollStartRange;

            // The offset is non-zero only when min falls inside a period. For example, min 10:30
            // with Hours at 240 px per day snaps the origin to 10:00, and the half hour is 0.0208
            // days × 240 = 5 px.
            _totalWidth = 0;
            if (scrollStartRange < scrollStart)
            {
                _totalWidth = scrollStart.Subtract(scrollStartRange).TotalDays * ratio2;
            }

            // Set here, before ToX runs below, so that the conversion uses the fresh ratio and
            // origin.
            _layoutDone = true;

            // A date stored by AddLink or ReplaceLink overrides the default left-edge date for
            // this layout only.
            if (_invalidateDate < DateTime.MaxValue)
            {
                scrollMinDayRange = _invalidateDate;
                _invalidateDate = DateTime.MaxValue;
            }

            // Works on a copy of the scroll position, which is written back only when
            // repositioning is allowed.
            Point position = this.ScrollPosition;

            // While updating is suppressed the flag is left set, so a later layout can still end
            // the batch.
            if (_nonUserScroll && !element.UpdatingSuppressed)
            {
                _nonUserScroll = false;
                element.Grid.EndMultipleUpdates(true);
            }

            // A committed deadline move skips repositioning once, keeping the view where the user
            // dropped the marker.
            if (_userScroll)
            {
                _userScroll = false;
            }
            else if (updatePosition)
            {
                // Repositions when no pending flag is set or when nothing has been positioned yet;
                // the first positioning always happens.
                if (!_forceVerticalPositioning || !_positionDone)
                {
                    _positionDone = true;
                    // ScrollPosition.X is negative when scrolled right, so negating the date's
                    // column pixel places that date at the left edge.
                    position.X = -ToX(scrollMinDayRange);
                    this.ScrollPosition = position;
                }
                _forceVerticalPositioning = false;
            }

            // Link segments hold pixel coordinates, so they are rebuilt after every layout.
            _predecessorsBrowser.BuildLinkSegments();
        }

        /// <summary>
        /// Approximate days per label used only to choose the finest tier for padding. Calendar
        /// units use generous lengths such as 31 days per month and 366 per year. An unlisted unit
        /// gives 0, which always counts as the finest tier.
        /// </summary>
        private static double getDaysInUnit(TimescaleUnits unit, int unitCount)
        {
            switch (unit)
            {
                case TimescaleUnits.Minutes:
                    return unitCount / 1440.0;

                case TimescaleUnits.Hours:
                    return unitCount / 24.0;

                case TimescaleUnits.Days:
                    return unitCount;

                case TimescaleUnits.Weeks:
                    return unitCount * 7.0;

                case TimescaleUnits.ThirdsOfMonths:
                    return unitCount * 10.34;

                case TimescaleUnits.Months:
                    return unitCount * 31.0;

                case TimescaleUnits.Quarters:
                    return unitCount * 92.0;

                case TimescaleUnits.HalfYears:
                    return unitCount * 183.0;

                case TimescaleUnits.Years:
                    return unitCount * 366.0;
            }
            return 0;
        }

        /// <summary>
        /// Returns a bounding rectangle for given task.
        /// </summary>
        /// <param name="task">Task to evaluate.</param>
        /// <returns>Bounding rectangle in client coordinates.</returns>
        internal Rectangle GetBarRectangle(BaseTask task)
        {
            // Linear scan of every row. The first row bound to the task wins, and Rectangle.Empty
            // is returned when the task is not shown.
            foreach (Row row in this.Rows)
            {
                if (row.DataSource == task)
                {
                    BarType type = task.IdentifyBarType();
                    return this.GetBarBounds(row, task, type, task.GetStyle(type));
                }
            }
            return Rectangle.Empty;
        }

        /// <summary>
        /// Returns Rectangle.Empty for a null row, a missing owner view, a hidden grid, or a row
        /// whose data is not a task.
        /// </summary>
        internal Rectangle GetRowBarRectangle(Row row)
        {
            Rectangle result = Rectangle.Empty;

            // These checks come before any layout work, so a hidden grid never triggers
            // RefreshTimescale through this path.
            if (row == null || this.OwnerView() == null || !this.Visible)
            {
                return result;
            }

            BaseTask task = row.DataSource as BaseTask;
            if (task != null)
            {
                BarType type = task.IdentifyBarType();
                result = this.GetBarBounds(row, task, type, task.GetStyle(type));
            }

            return result;
        }

        /// <summary>
        /// The full DateTime range means the date is never clipped, so it always goes through the
        /// unit-snapping path of DateToX.
        /// </summary>
        internal int ToX(DateTime date)
        {
            return this.DateToX(date, DateTime.MinValue, DateTime.MaxValue);
        }

        /// <summary>
        /// Converts a date to a column pixel, measured from _scrollStart and shifted by
        /// _totalWidth. Dates inside [min, max] are snapped to the enclosing smallest-unit period,
        /// with the period edges clipped to that range. The result is the period's left edge, its
        /// right edge or their midpoint, depending on Schedule.IsSameWorkings for the two halves.
        /// </summary>
        internal int DateToX(DateTime date, DateTime min, DateTime max)
        {
            // Dates outside the range are converted linearly, without snapping.
            if (date < min || date > max)
            {
                return GanttHelpers.RoundToInt(date.Subtract(_scrollStart).TotalDays * _ratio - _totalWidth);
            }

            RenvaLin element = this.OwnerView();
            TimescaleUnits minUnit = _minUnit;
            DateTime start = date;
            DateTime end = date;

            // Finds the start and end of the smallest-unit period holding the date, reusing the
            // tier's label dates for calendar units.
            if (minUnit > TimescaleUnits.Weeks)
            {
                if (_minTier != null)
                {
                    int division = _minTier.GetUnitIndex(date);
                    start = _minTier.GetLabelDate(division);
                    end = _minTier.GetLabelDate(division + 1);
                }
                else
                {
                    int division = GanttHelpers.GetPeriodIndex(minUnit, date);
                    start = GanttHelpers.GetPeriodStart(minUnit, division);
                    end = GanttHelpers.GetPeriodStart(minUnit, division + 1);
                }
            }
            else
            {
                // Fixed-length units are truncated to the period start, and the period is one unit
                // long whatever the tier's Count is.
                switch (minUnit)
                {
                    case TimescaleUnits.Minutes:
                        start = new DateTime(date.Year, date.Month, date.Day, date.Hour, date.Minute, 0);
                        end = start.AddMinutes(1);
                        break;

                    case TimescaleUnits.Hours:
                        start = new DateTime(date.Year, date.Month, date.Day, date.Hour, 0, 0);
                        end = start.AddHours(1);
                        break;
                
                    case TimescaleUnits.Days:
                        start = date.Date;
                        end = start.AddDays(1);
                        break;

                    case TimescaleUnits.Weeks:
                        start = GanttHelpers.GetStartOfWeek(
                            date, (int)element.CultureInfo.DateTimeFormat.FirstDayOfWeek);
                        end = start.AddDays(7);
                        break;
                }
            }

            // Clipping keeps the result inside the caller's span. GetBarWidth relies on this to
            // keep the progress point within the task's own start and finish.
            if (start < min)
            {
                start = min;
            }
            if (end > max)
            {
                end = max;
            }

            // A date within half a minute of the period start maps to the period's left pixel,
            // which absorbs rounding noise in computed dates.
            int leftDistance = GanttHelpers.RoundToInt(
                start.Subtract(_scrollStart).TotalDays * _ratio - _totalWidth);
            if (date.Subtract(start).TotalMinutes < 0.5)
            {
                return leftDistance;
            }

            int rightDistance = GanttHelpers.RoundToInt(
                end.Subtract(_scrollStart).TotalDays * _ratio - _totalWidth);
            // When the whole period rounds to a single pixel there is nothing to choose between.
            if (leftDistance == rightDistance)
            {
                return leftDistance;
            }

            // If the span from the date to the period end fails IsSameWorkings, the date maps to
            // the right edge; if only the span from the start fails, it maps to the left edge.
            // When both pass it maps to the middle. For example, with Days at 20 px per day a day
            // spans 100 to 120, and a noon date whose halves both pass maps to 110.
            if (!element.Schedule.IsSameWorkings(date, end))
            {
                return rightDistance;
            }
            if (!element.Schedule.IsSameWorkings(start, date))
            {
                return leftDistance;
            }
            return (leftDistance + rightDistance) / 2;
        }

        /// <summary>
        /// Returns a bounding rectangle for given task (its part) or bar style.
        /// </summary>
        /// <param name="row">Row on which the task is displayed.</param>
        /// <param name="task">BaseTask instance to evaluate.</param>
        /// <param name="type">Determines (task's) bar type.</param>
        /// <param name="style">BarStyle instance to evaluate.</param>
        /// <returns>Bounding rectangle in client coordinates.</returns>
        internal Rectangle GetBarBounds(Row row, BaseTask task, BarType type, BarStyle style)
        {
            // Asks for the whole task and keeps only the first rectangle, which is the main bar.
            // Embedded child rectangles and their styles are discarded.
            BarStyle[] emptySearch;
            return this.GetBarBoundsAndStyles(row, task, type, style, true, out emptySearch)[0];
        }

        /// <summary>
        /// Passes wholeTask false, so a split task returns one rectangle per part and realStyles
        /// stays null for it.
        /// </summary>
        internal Rectangle[] GetBarBoundsWithStyles(
            Row row, BaseTask task, BarType type, BarStyle style, out BarStyle[] realStyles)
        {
            return this.GetBarBoundsAndStyles(row, task, type, style, false, out realStyles);
        }

        /// <summary>
        /// Adds the current scroll offset to column coordinates, which are 0 at _minDate. Because
        /// ScrollPosition is non-positive, scrolled bars shift left into client coordinates.
        /// </summary>
        internal Rectangle[] GetBarBoundsAndStyles(
            Row row, BaseTask task, BarType type, BarStyle style, bool wholeTask, out BarStyle[] realStyles)
        {
            // The layout is rebuilt lazily here so that callers outside painting still get valid
            // coordinates.
            if (!_layoutDone)
            {
                this.RefreshTimescale();
            }

            Rectangle[] result = this.CollectBarBounds(row, task, type, style, wholeTask, out realStyles);
            for (int i = 0; i < result.Length; i++)
            {
                result[i].Offset(this.ScrollPosition);
            }
            return result;
        }

        /// <summary>
        /// Same geometry as GetBarBoundsAndStyles but in column coordinates, without the scroll
        /// offset and without refreshing a stale layout.
        /// </summary>
        internal Rectangle[] GetBarPartBounds(Row row, BaseTask task, BarType type, BarStyle style, bool wholeTask)
        {
            BarStyle[] emptySearch;
            return this.CollectBarBounds(row, task, type, style, wholeTask, out emptySearch);
        }

        /// <summary>
        /// Builds bar rectangles in column coordinates. The height comes from the style and the top
        /// from GetBarTop. Milestones give one centered rectangle, whole tasks give the main bar
        /// plus reflected children, and split tasks give one rectangle per part. realStyles is
        /// filled only in the whole-task branch, index for index with the result.
        /// </summary>
        internal Rectangle[] CollectBarBounds(
            Row row, BaseTask task, BarType type, BarStyle style, bool wholeTask, out BarStyle[] realStyles)
        {
            realStyles = null;
            List<Rectangle> result = new List<Rectangle>();
            Rectangle rect = Rectangle.Empty;
            // X, Y and Width start at 0; the branches below fill them in, and some keep the 0
            // width.
            rect.Height = style.BarHeight;

            // A text field id of 0 means that side has no text. This decides where the bar sits
            // vertically in its row.
            bool topTextExists = (style.TopText1_ID != 0);
            bool bottomTextExists = (style.BottomText1_ID != 0);

            // Task bars also count the progress style's texts, because the progress overlay is
            // drawn over the same bar and needs the same room.
            if (type == BarType.ManualTask || type == BarType.AutoTask || type == BarType.DurationOnly)
            {
                BarStyle progressStyle = task.GetStyle(BarType.Progress);
                topTextExists |= progressStyle.TopText1_ID != 0;
                bottomTextExists |= progressStyle.BottomText1_ID != 0;
            }

            rect.Y = this.GetBarTop(row, topTextExists, bottomTextExists, style);

            Project project = this.OwnerView().Project;

            // A milestone's width is the pixel width of its shape image after style adjustment,
            // centered on its date. Finish is preferred, then Start, then the project start or end
            // depending on the scheduling direction. For example, a 12-pixel adjusted shape at x =
            // 300 spans 294 to 306.
            if (type == BarType.Milestone || type == BarType.DurationOnlyMilestone)
            {
                int effectiveBarSize = 0;

                // The end shape is preferred and the start shape is the fallback. Shape 0 on both
                // leaves the milestone 0 pixels wide.
                int shape = style.EndShape;
                if (shape == 0)
                {
                    shape = style.StartShape;
                }
                if (shape > 0)
                {
                    effectiveBarSize = style.AdjustWidth((float)GanttResources.ShapeImages[shape].Width);
                }

                if (task.Finish.HasValue)
                {
                    rect.X = this.ToX(task.Finish.Value);
                }
                else if (task.Start.HasValue)
                {
                    rect.X = this.ToX(task.Start.Value);
                }
                else if (project.ScheduleFrom == ScheduleFrom.ProjectStartDate)
                {
                    rect.X = this.ToX(project.GetProjectStart());
                }
                else
                {
                    rect.X = this.ToX(project.GetProjectEnd());
                }

                // Halving the width centers the shape on the date pixel, with integer division
                // dropping any odd pixel.
                rect.X -= effectiveBarSize / 2;
                rect.Width = effectiveBarSize;

                result.Add(rect);
            }
            else if (task.Parts == null | wholeTask)
            {
                // whole task should be rendered:
                result.Add(this.GetTaskBarRectangle(task, type, rect));

                // Whole-task branch: the main bar's style comes first, so realStyles[i] pairs with
                // result[i] once the reflected children are appended.
                List<BarStyle> realStyle = new List<BarStyle>();
                realStyle.Add(style);
                this.AddEmbeddedRectangles(
                    task, type, rect, result, realStyle, task is GroupTask2);
                realStyles = realStyle.ToArray();
            }
            else
            {
                // only task parts should be rendered:
                for (int i = 0; i < task.Parts.PartDates.Count; i += 2)
                {
                    // Each consecutive pair in PartDates is read as one part's start and finish,
                    // and both ends are converted with the snapping ToX.
                    DateTime TPstart = task.Parts.PartDates[i];
                    DateTime TPfinish = task.Parts.PartDates[i + 1];
                    rect.X = this.ToX(TPstart);
                    rect.Width = this.ToX(TPfinish) - rect.X;

                    result.Add(new Rectangle(rect.X, rect.Y, rect.Width, rect.Height));
                }
            }
            return result.ToArray();
        }

        /// <summary>
        /// Appends a rectangle and a faded style for each child flagged ReflectOnSummary (summary
        /// parents) or ReflectOnGroup (group parents). Children are laid out with the parent's bar
        /// type and row position but their own start and finish. Group parents recurse through
        /// every descendant, while summary parents look only at direct children.
        /// </summary>
        private void AddEmbeddedRectangles(
            BaseTask task, BarType type, Rectangle rect,
            List<Rectangle> result, List<BarStyle> realStyle,
            bool group)
        {
            foreach (BaseTask child in task.OutlineChildren)
            {
                // The flag checked depends on the group argument, so the same child can show on
                // its group row and not on its summary row, or the other way round.
                if ((child.ReflectOnSummary && !group) || (child.ReflectOnGroup && group))
                {
                    result.Add(this.GetTaskBarRectangle(child, type, rect));

                    BarType childType = child.IdentifyBarType();

                    BarStyle style = child.GetStyle(childType);
                    // Cloning keeps the child's own style unchanged while the copy is faded.
                    BarStyle st = (BarStyle)style.Clone();
                    // The alpha drops to a third, so an opaque 255 becomes 85 and the reflected
                    // bar reads as a shadow of the child. Start shapes are removed, and end shapes
                    // are removed for every type except milestones.
                    st.BarColor = Color.FromArgb(style.BarColor.A / 3, style.BarColor);
                    st.StartShape = 0;
                    if (childType != BarType.Milestone)
                    {
                        st.EndShape = 0;
                    }
                    realStyle.Add(st);
                }

                // Recursion runs for every child in group mode, including children that were not
                // reflected themselves.
                if (group)
                {
                    // deep search:
                    this.AddEmbeddedRectangles(
                        child, type, rect, result, realStyle, group);
                }
            }
        }

        /// <summary>
        /// Fills in X and Width for a bar, leaving Y and Height as passed. Duration-only bars are
        /// anchored to the project start or end and sized through GanttHelpers working-duration
        /// arithmetic. Other bars span ToX(Start) to ToX(Finish).
        /// </summary>
        private Rectangle GetTaskBarRectangle(BaseTask task, BarType type, Rectangle rect)
        {
            Project project = this.OwnerView().Project;

            // With project-start scheduling the left edge is the project start and the right edge
            // is the date SubtractWorkingDuration returns. With end scheduling the right edge is
            // the project end and the bar is shifted left by its width.
            if (type == BarType.DurationOnly)
            {
                if (project.ScheduleFrom == ScheduleFrom.ProjectStartDate)
                {
                    DateTime start = project.GetProjectStart();
                    rect.X = this.ToX(start);
                    start = GanttHelpers.SubtractWorkingDuration(
                        task.Calendar, this.OwnerView().Schedule, start, task.Duration, task.DurationUnits);
                    rect.Width = this.ToX(start) - rect.X;
                }
                else
                {
                    DateTime start = project.GetProjectEnd();
                    rect.X = this.ToX(start);
                    start = GanttHelpers.AddWorkingDuration(
                        task.Calendar, this.OwnerView().Schedule, start, task.Duration, task.DurationUnits);
                    rect.Width = rect.X - this.ToX(start);
                    rect.X -= rect.Width;
                }
            }
            else
            {
                // A missing Start leaves X as passed, which is 0 from CollectBarBounds.
                if (task.Start.HasValue)
                {
                    rect.X = this.ToX(task.Start.Value);
                }
                if (task.Finish.HasValue)
                {
                    if (task.Start.HasValue)
                    {
                        rect.Width = this.ToX(task.Finish.Value) - rect.X;
                    }
                    else
                    {
                        // With only a Finish the bar sits at the finish date with the width as
                        // passed, which is zero from CollectBarBounds.
                        rect.X = this.ToX(task.Finish.Value);
                    }
                }
            }
            return rect;
        }

        /// <summary>
        /// Returns the pixel width of the completed portion of a bar. It is 0 for non-bar types,
        /// for NaN or zero duration, and for zero percent complete. For other types than
        /// DurationOnly, Start and Finish are read with .Value, so both must be set.
        /// </summary>
        internal int GetBarWidth(Row row, BaseTask task, BarType type)
        {
            // The && chain is evaluated before the ||, so a supported type still returns 0 when
            // the duration or percentage rules fail.
            if ((type != BarType.DurationOnly)
                && (type != BarType.ManualTask)
                && (type != BarType.AutoTask)
                && (type != BarType.ProjectSummary)
                && (type != BarType.SummaryTask)
                && (type != BarType.InactiveSummary)
                && (type != BarType.InactiveTask)
                || (double.IsNaN(task.Duration))
                || (task.Duration == 0)
                || (task.PercentComplete == 0))
            {
                return 0;
            }

            // Refreshed lazily because the width depends on the current ratio and origin.
            if (!_layoutDone)
            {
                this.RefreshTimescale();
            }

            // Duration-only bars get their span from the project anchor, in the same way as
            // GetTaskBarRectangle.
            DateTime taskStart, taskEnd;
            if (type == BarType.DurationOnly)
            {
                Project project = this.OwnerView().Project;
                if (project.ScheduleFrom == ScheduleFrom.ProjectStartDate)
                {
                    taskStart = project.GetProjectStart();
                    taskEnd = GanttHelpers.SubtractWorkingDuration(
                        task.Calendar, this.OwnerView().Schedule, taskStart, task.Duration, task.DurationUnits);
                }
                else
                {
                    taskEnd = project.GetProjectEnd();
                    taskStart = GanttHelpers.AddWorkingDuration(
                        task.Calendar, this.OwnerView().Schedule, taskEnd, task.Duration, task.DurationUnits);
                }
            }
            else
            {
                taskStart = task.Start.Value;
                taskEnd = task.Finish.Value;
            }

            int fromX = this.ToX(taskStart);
            // At 100 % the progress covers the whole bar, so no schedule walk is needed.
            if (task.PercentComplete == 1)
            {
                return this.ToX(taskEnd) - fromX;
            }
            else
            {
                // The progress date comes from the working-time routine, moving from the start by
                // the task's elapsed portion as given by GetPctTime.
                DateTime progressDate = GanttHelpers.SubtractWorkingDuration(
                    task.Calendar, this.OwnerView().Schedule, taskStart, task.GetPctTime(), task.DurationUnits);

                // Converting with the task span as the clip range keeps the progress pixel between
                // the bar's two ends.
                return this.DateToX(progressDate, taskStart, taskEnd) - fromX;
            }
        }

        /// <summary>
        /// Places a bar of the style's height in a row. With no text or text on both sides it is
        /// centered. Text on one side gives the text 3/7 of the row and centers the bar in the
        /// other 4/7. For example, HeightDisplay 21 and BarHeight 8 give offsets 6, 11 (top text)
        /// and 2 (bottom text).
        /// </summary>
        internal int GetBarTop(Row row, bool topTextExists, bool bottomTextExists, BarStyle style)
        {
            if (!topTextExists && !bottomTextExists || topTextExists && bottomTextExists)
            {
                return row.Top + (row.HeightDisplay - style.BarHeight) / 2;
            }

            if (topTextExists)
            {
                return row.Top + (row.HeightDisplay * 3 / 7) + (row.HeightDisplay * 4 / 7 - style.BarHeight) / 2;
            }
            if (bottomTextExists)
            {
                return row.Top + (row.HeightDisplay * 4 / 7 - style.BarHeight) / 2;
            }
            return 0;
        }

        /// <summary>
        /// The point comes in screen coordinates and is stored relative to the unscrolled grid,
        /// like the current mouse position. A null task leaves every field except _draggedLink
        /// unchanged and draws nothing.
        /// </summary>
        internal void BeginLinkDrag(BaseTask task, Point point)
        {
            _draggedLink = task;
            // Mouse capture keeps move and up events flowing to the grid even when the pointer
            // leaves it.
            if (_draggedLink != null)
            {
                _drawDraggedLink = true;
                this.Capture = true;
                this.FindPredecessorTask();
                this.Cursor = GanttResources.AddLinkCursor;

                Point position = this.ScrollPosition;
                // Both points are converted to client coordinates and then have the scroll offset
                // subtracted, so later scrolling does not move the line's anchor.
                point = this.PointToClient(point);
                point.X -= position.X;
                point.Y -= position.Y;
                _startDrag = point;
                point = this.PointToClient(Control.MousePosition);
                point.X -= position.X;
                point.Y -= position.Y;
                _endDrag = point;
                this.Invalidate();
            }
        }

        /// <summary>
        /// Clears the drag state, cursor and capture before any command runs, so the repaint no
        /// longer shows the rubber band. The ChangeConstraintCommand is created and executed only
        /// when the drop was valid and a candidate task was found.
        /// </summary>
        private void FinishDragging(bool valid)
        {
            BaseTask from = _draggedLinkTo;
            BaseTask to = _draggedLink;
            // Both tasks are copied to locals first, because the fields are cleared before the
            // command uses them.
            _draggedLink = null;
            _draggedLinkTo = null;
            this.ResetCursor();
            this.Capture = false;
            if (valid && from != null)
            {
                new ChangeConstraintCommand(this.OwnerView(), to, from).Execute();
            }
            this.Invalidate();
        }

        /// <summary>
        /// Hit-tests the current mouse position and records the task under it as the link target,
        /// provided the pointer is on some bar part, the task is not the dragged one, and CanLink
        /// accepts the pair.
        /// </summary>
        private void FindPredecessorTask()
        {
            _draggedLinkTo = null;
            Point point = this.PointToClient(Control.MousePosition);

            // BarHitInfo is given client coordinates, the same space that OnMouseDown passes it.
            BarHitInfo dragDropInfo = new BarHitInfo(this, point.X, point.Y);
            if (dragDropInfo.TaskPart != GanttDragMode.None)
            {
                BaseTask task = dragDropInfo.Task;
                if ((task != _draggedLink) && this.CanLink(_draggedLink, task, 0))
                {
                    _draggedLinkTo = task;
                }
            }
        }

        /// <summary>
        /// Returns false when predTask cannot precede succTask. It rejects outline ancestry in
        /// either direction, group and placeholder tasks, links that already exist in either
        /// direction at the top level, and links that would close a cycle through predTask's
        /// predecessor chain. For example, if B already has A as predecessor, CanLink(B, A, 0)
        /// finds A among B's predecessors and fails.
        /// </summary>
        internal bool CanLink(BaseTask predTask, BaseTask succTask, int level)
        {
            // loops are checked up to ten levels deep
            if (level < 10)
            {
                // The outline and task-type rules are re-checked at each recursion level against
                // the predecessor being walked.
                if (
                    // Checking outline
                 predTask.IsAncestorOf(succTask) ||      // Predecessor is an ancestor
                 succTask.IsAncestorOf(predTask) ||      // Successor is an ancestor

                    // Checking connection
                 (predTask is GroupTask2) ||
                 (succTask is GroupTask2) ||

                 (predTask is PlaceholderTask) ||
                 (succTask is PlaceholderTask))
                {
                    return false;
                }

                // Walking predTask's predecessors: reaching succTask anywhere up the chain means
                // the new link would close a loop.
                int taskID = succTask.ID;
                foreach (Predecessor pred in predTask.Predecessors)
                {
                    if (pred.PredecessorTaskID == taskID)
                    {
                        return false;
                    }

                    BaseTask predecessor = pred.PredecessorTask;
                    // Predecessor entries whose task cannot be resolved are skipped instead of
                    // failing the check.
                    if ((predecessor != null) && !this.CanLink(predecessor, succTask, level + 1))
                    {
                        return false;
                    }
                }

                // Will result in a loop:
                if (level == 0)
                {
                    // The reverse check runs only once, at the top call: succTask must not already
                    // list predTask, which would duplicate an existing link.
                    taskID = predTask.ID;
                    foreach (Predecessor pred2 in succTask.Predecessors)
                    {
                        if (pred2.PredecessorTaskID == taskID)
                        {
                            return false;
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Adds predTask as a predecessor of succTask and stores the current left-edge date for the
        /// next layout. With project-start scheduling, a manual successor has its constraint
        /// cleared and the link is added while it is temporarily automatic. With finish scheduling
        /// the same treatment applies to the predecessor instead.
        /// </summary>
        internal void AddLink(BaseTask predTask, BaseTask succTask)
        {
            // Invalidate current ratio till the next update so that autoscroll works properly
            if (_ratio > 0)
            {
                // Same formula as GetDateAtScrollStart. It is skipped while the ratio is zero, so
                // the division is never by zero.
                _invalidateDate = _scrollStart.AddDays((_totalWidth - ScrollPosition.X) / _ratio);
            }

            // The Predecessor object carries only the predecessor's ID. Its other settings are
            // whatever the constructor gives.
            Predecessor pred = new Predecessor();
            pred.PredecessorTaskID = predTask.ID;
            if (this.OwnerView().Project.ScheduleFrom == ScheduleFrom.ProjectStartDate)
            {
                // The mode is switched to Automatic and straight back, so the task ends up manual
                // again after passing through the Mode setter twice.
                if ((predTask.Mode == TaskMode.Manual) && (predTask.IdentifyBarType() == BarType.DurationOnly))
                {
                    predTask.Mode = TaskMode.Automatic;
                    predTask.Mode = TaskMode.Manual;
                }

                // An automatic successor only needs the predecessor entry added.
                if (succTask.Mode == TaskMode.Automatic)
                {
                    // Plain link
                    succTask.Predecessors.Add(pred);
                }
                else
                {
                    // Save constrains
                    succTask.ConstraintType = ConstraintType.Default;
                    // The constraint is cleared and the link added while the task is automatic,
                    // and then the task is switched back to manual.
                    succTask.ConstraintDate = null;
                    succTask.Mode = TaskMode.Automatic;
                    succTask.Predecessors.Add(pred);
                    succTask.Mode = TaskMode.Manual;
                }
            }
            else
            {
                // Finish-scheduled projects mirror the roles: the successor receives the mode
                // round trip and the predecessor's constraint is cleared.
                if ((succTask.Mode == TaskMode.Manual) && (succTask.IdentifyBarType() == BarType.DurationOnly))
                {
                    succTask.Mode = TaskMode.Automatic;
                    succTask.Mode = TaskMode.Manual;
                }

                if (predTask.Mode == TaskMode.Automatic)
                {
                    // Plain link
                    succTask.Predecessors.Add(pred);
                }
                else
                {
                    // Save constrains
                    predTask.ConstraintType = ConstraintType.Default;
                    predTask.ConstraintDate = null;
                    predTask.Mode = TaskMode.Automatic;
                    succTask.Predecessors.Add(pred);
                    predTask.Mode = TaskMode.Manual;
                }
            }

            this.Invalidate();
        }

        /// <summary>
        /// Removes the first predecessor entry on succTask that points at predTask. For manual
        /// tasks it then writes back the supplied constraints and start or finish dates, using
        /// start values for project-start scheduling and finish values otherwise. The current
        /// left-edge date is saved first so that the next layout restores the view.
        /// </summary>
        internal void ReplaceLink(BaseTask predTask, BaseTask succTask,
            ConstraintType predConstraintType, DateTime? predConstraintDate, ConstraintType succConstraintType,
            DateTime? succConstraintDate, DateTime? predStart, DateTime? predEnd, DateTime? succStart, DateTime? succEnd)
        {
            // Invalidate current ratio till the next update so that autoscroll works properly
            if (_ratio > 0)
            {
                _invalidateDate = _scrollStart.AddDays((_totalWidth - ScrollPosition.X) / _ratio);
            }

            // Only the first matching entry is removed. The loop breaks straight after Remove so
            // enumeration does not continue over the changed collection.
            foreach (Predecessor pred in succTask.Predecessors)
            {
                if (pred.PredecessorTaskID == predTask.ID)
                {
                    succTask.Predecessors.Remove(pred);
                    break;
                }
            }
            if (this.OwnerView().Project.ScheduleFrom == ScheduleFrom.ProjectStartDate)
            {
                // The manual duration-only task goes through the mode round trip and then gets its
                // saved start back.
                if ((predTask.Mode == TaskMode.Manual) && (predTask.IdentifyBarType() == BarType.DurationOnly))
                {
                    predTask.Mode = TaskMode.Automatic;
                    predTask.Mode = TaskMode.Manual;
                    predTask.Start = predStart;
                }

                // A manual successor gets its saved constraint type and date restored, goes
                // through the mode round trip, and then gets its saved start.
                if (succTask.Mode == TaskMode.Manual)
                {
                    // Return constrains
                    succTask.ConstraintType = succConstraintType;
                    succTask.ConstraintDate = succConstraintDate;
                    succTask.Mode = TaskMode.Automatic;
                    succTask.Mode = TaskMode.Manual;
                    succTask.Start = succStart;
                }
            }
            else
            {
                // Finish scheduling restores finish dates instead, on the mirrored tasks.
                if ((succTask.Mode == TaskMode.Manual) && (succTask.IdentifyBarType() == BarType.DurationOnly))
                {
                    succTask.Mode = TaskMode.Automatic;
                    succTask.Mode = TaskMode.Manual;
                    succTask.Finish = succEnd;
                }

                if (predTask.Mode == TaskMode.Manual)
                {
                    // Return constrains
                    predTask.ConstraintType = predConstraintType;
                    predTask.ConstraintDate = predConstraintDate;
                    predTask.Mode = TaskMode.Automatic;
                    predTask.Mode = TaskMode.Manual;
                    predTask.Finish = predEnd;
                }
            }

            this.Invalidate();
        }

        /// <summary>
        /// Turns on split mode. The next left press on an initialized task in OnMouseDown splits it
        /// at the clicked date, and Escape or a press on empty space turns the mode off again.
        /// </summary>
        internal void BeginSplitTask()
        {
            this.OwnerView().SplittingTask = true;
        }

        /// <summary>
        /// Returns the pixels per day that one label of the tier needs to be at least MinWidth
        /// wide. Fixed-length units divide MinWidth by the label's length in days. For example,
        /// Hours with Count 6 and MinWidth 30 gives 30 × 24 / 6 = 120 px per day, so six hours are
        /// 30 px. Calendar units walk every label in the timeline and keep the largest value.
        /// </summary>
        internal double GetTierSpacing(ScaleTier st)
        {
            double minWidth;

            switch (st.Units)
            {
                case TimescaleUnits.Minutes:
                    minWidth = (double)st.MinWidth * 24.0 * 60.0 / st.Count;
                    break;
                
                case TimescaleUnits.Hours:
                    minWidth = (double)st.MinWidth * 24.0 / st.Count;
                    break;

                case TimescaleUnits.Days:
                    minWidth = (double)st.MinWidth / ((double)st.Count);
                    break;
                
                case TimescaleUnits.Weeks:
                    minWidth = (double)st.MinWidth / (double)(st.Count * 7);
                    break;

                // Calendar units vary in length, so the shortest label in [_minDate, _maxDate)
                // decides. For example, Months with MinWidth 56 gives 56 / 28 = 2 px per day from
                // February, against 1.81 for 31-day months. _minDate and _maxDate must already be
                // set, which UpdateLayout does before calling this.
                default:
                    minWidth = 0;
                    DateTime startDate = _minDate;
                    int division = st.GetUnitIndex(startDate);
                    DateTime endDate = st.GetLabelDate(division);
                    int n;
                    // When _minDate lies on a label boundary, the first label spans Count units
                    // from there. Otherwise the first span ends at the next unit boundary and its
                    // start index is set Count units before that end.
                    if (endDate == startDate)
                    {
                        n = division + st.Count;
                    }
                    else
                    {
                        n = division + 1;
                        division = n - st.Count;
                    }
                    endDate = st.GetLabelDate(n);

                    // Each pass measures one label's day count, then moves both ends forward by
                    // Count units.
                    while (startDate < _maxDate)
                    {
                        int daysInUnit = st.GetDayCount(division, n);
                        double minWidth2 = (double)st.MinWidth / (double)daysInUnit;
                        if (minWidth < minWidth2)
                        {
                            minWidth = minWidth2;
                        }
                        division = n;
                        startDate = endDate;
                        n += st.Count;
                        endDate = st.GetLabelDate(n);
                    }
                    break;
            }
            return minWidth;
        }

        /// <summary>
        /// Paints one calendar tier, such as months or quarters, as labels followed by 1-pixel
        /// separators. It starts at the label holding _minDate on screen or print.Start when
        /// printing, and stops at the client or print width. The first label is shifted left by the
        /// part that lies before the start date.
        /// </summary>
        internal void DrawCalendarTier(
            ScaleTier tier, Rectangle rect, Brush brush, OwnerDrawCellEventArgs e)
        {
            // Printing is detected from the runtime type of the event arguments and uses the print
            // graphics when they are supplied.
            bool forPrinting = e is PrintCell;
            PrintCell print = e as PrintCell;

            DateTime start = forPrinting ? print.Start : _minDate;
            int division = tier.GetUnitIndex(start);
            DateTime from = tier.GetLabelDate(division);
            double ratio = _ratio;
            double currentLeft = rect.X;
            int nextDivision;
            // A start on a label boundary begins a full Count-unit label there. Otherwise the
            // label is aligned to end at the next unit boundary, and it is pushed left by the time
            // between its start and the start date.
            if (start == from)
            {
                nextDivision = division + tier.Count;
            }
            else
            {
                nextDivision = division + 1;
                if (tier.Count > 1)
                {
                    division = nextDivision - tier.Count;
                    from = tier.GetLabelDate(division);
                }
                TimeSpan ts = start.Subtract(from);
                currentLeft -= ts.TotalDays * ratio;
            }
            DateTime labelMinDate = from;
            DateTime to = tier.GetLabelDate(nextDivision);

            Font font = e.Style.Font;
            Color foreColor = e.Style.ForeColor;

            Graphics g = forPrinting && print.PrintGraphics != null ? print.PrintGraphics : e.Graphics;

            // On screen the loop runs until the client width, independent of the cell's own width.
            double right = forPrinting ? rect.Width : this.ClientRectangle.Width;
            double tmpRight = currentLeft;
            int width = forPrinting ? rect.Width : this.Cols[0].Width;
            while (currentLeft < right)
            {
                TimeSpan ts2 = to.Subtract(from);
                double pixels = ts2.TotalDays * ratio;
                // The loop also stops once the distance covered, minus the current label's width,
                // exceeds both the column width and the right bound.
                double difference = currentLeft - tmpRight - pixels;
                if (difference > width && difference > right)
                {
                    break;
                }

                double newLeft = pixels + currentLeft;
                int toI = GanttHelpers.RoundToInt(newLeft);
                // Labels that end at or left of x = 0 are skipped, but the walk still advances
                // past them.
                if (toI > 0)
                {
                    int i = GanttHelpers.RoundToInt(currentLeft);
                    rect = new Rectangle(i, rect.Y, toI - i, rect.Height);
                    // An empty Format means the tier shows separators only.
                    if (tier.Format.Length > 0)
                    {
                        if (!forPrinting)
                        {
                            this.DrawTierLabel(g, from, to, tier, rect, font, foreColor);
                        }
                        else
                        {
                            this.DrawTierLabelAligned(
                                g, from, to, tier, rect, font, foreColor, labelMinDate, GanttLayout.ClippedTextFlags);
                        }
                    }
                    // The separator is the last pixel column of the label and is as tall as the
                    // tier band.
                    rect.X = toI - 1;
                    rect.Width = 1;
                    g.FillRectangle(brush, rect);
                }

                from = to;
                nextDivision += tier.Count;
                to = tier.GetLabelDate(nextDivision);
                currentLeft = newLeft;
            }
        }

        /// <summary>
        /// Paints a fixed-length tier (minutes, hours, days or weeks) as labels and separators. It
        /// starts at the unit boundary before _minDate and steps Count units at a time. When
        /// printing it first jumps forward to the last Count-aligned boundary not after
        /// print.Start.
        /// </summary>
        internal void DrawTimeTier(ScaleTier st, Rectangle rect, Brush brush, OwnerDrawCellEventArgs e)
        {
            bool forPrinting = e is PrintCell;
            PrintCell print = e as PrintCell;

            double currentLeft = rect.X;
            DateTime startDate = _minDate;
            DateTime currentDate = startDate;
            TimescaleUnits minorUnits = st.Units;
            double ratio = _ratio;
            // Minutes are not truncated here because _minDate already carries whole minutes.
            switch (minorUnits)
            {
                case TimescaleUnits.Hours:
                    currentDate = new DateTime(startDate.Year, startDate.Month, startDate.Day, startDate.Hour, 0, 0);
                    break;

                case TimescaleUnits.Days:
                    currentDate = startDate.Date;
                    break;

                case TimescaleUnits.Weeks:
                    currentDate = GanttHelpers.GetStartOfWeek(startDate, (int)this.OwnerView().CultureInfo.DateTimeFormat.FirstDayOfWeek);
                    break;
            }
            // The drawing origin moves left by the time between the truncated unit start and
            // _minDate, so labels line up with the body grid.
            if (currentDate < startDate)
            {
                TimeSpan ts = startDate.Subtract(currentDate);
                currentLeft -= ts.TotalDays * ratio;
                startDate = currentDate;
            }

            Font font = e.Style.Font;
            Color foreColor = e.Style.ForeColor;

            Graphics g = forPrinting && print.PrintGraphics != null ? print.PrintGraphics : e.Graphics;

            double currentUnit = 0;
            double right = forPrinting ? rect.Width : this.ClientRectangle.Width;

            // For printing, the start is advanced by whole multiples of Count units up to
            // print.Start. For example, Hours with Count 4 and print.Start 13 hours after
            // currentDate give floor(13 / 4) = 3, an advance of 12 hours, and the first label
            // begins one hour left of rect.X.
            if (forPrinting)
            {
                TimeSpan ts2 = print.Start.Subtract(currentDate);
                double divisionCount = 0;
                switch (minorUnits)
                {
                    case TimescaleUnits.Minutes:
                        divisionCount = ts2.TotalMinutes;
                        divisionCount = Math.Floor(divisionCount / (double)st.Count);
                        ts2 = new TimeSpan(0, (int)divisionCount * st.Count, 0);
                        break;

                    case TimescaleUnits.Hours:
                        divisionCount = ts2.TotalHours;
                        divisionCount = Math.Floor(divisionCount / (double)st.Count);
                        ts2 = new TimeSpan((int)divisionCount * st.Count, 0, 0);
                        break;

                    case TimescaleUnits.Days:
                        divisionCount = ts2.TotalDays;
                        divisionCount = Math.Floor(divisionCount / (double)st.Count);
                        ts2 = new TimeSpan((int)divisionCount * st.Count, 0, 0, 0);
                        break;

                    case TimescaleUnits.Weeks:
                        divisionCount = (ts2.TotalDays / 7.0);
                        divisionCount = Math.Floor(divisionCount / (double)st.Count);
                        ts2 = new TimeSpan((int)divisionCount * st.Count * 7, 0, 0, 0);
                        break;
                }

                // The snapped date becomes the new base for every label computed in the loop
                // below.
                currentDate = currentDate.AddDays(ts2.TotalDays);
                startDate = currentDate;
                currentLeft = rect.X - ((print.Start.Subtract(currentDate)).TotalDays * ratio);
            }

            double tmpRight = currentLeft;
            int width = forPrinting ? rect.Width : this.Cols[0].Width;

            // Label ends are recomputed from currentDate times the running unit count instead of
            // being added step by step, so fractional-day additions do not build up drift.
            while (currentLeft < right)
            {
                DateTime dt = startDate;
                currentUnit += st.Count;
                switch (minorUnits)
                {
                    case TimescaleUnits.Minutes:
                        startDate = currentDate.AddDays(currentUnit / 1440.0);
                        break;

                    case TimescaleUnits.Hours:
                        startDate = currentDate.AddDays(currentUnit / 24.0);
                        break;

                    case TimescaleUnits.Days:
                        startDate = currentDate.AddDays(currentUnit);
                        break;

                    case TimescaleUnits.Weeks:
                        startDate = currentDate.AddDays(currentUnit * 7);
                        break;
                }
                // The label's pixel width is its duration times the ratio; the early-stop rule is
                // the same as in DrawCalendarTier.
                TimeSpan ts = startDate.Subtract(dt);
                double pixels = ts.TotalDays * ratio;
                double difference = currentLeft - tmpRight - pixels;
                if (difference > width && difference > right)
                {
                    break;
                }

                double newLeft = pixels + currentLeft;
                int toI = GanttHelpers.RoundToInt(newLeft);
                // When printing, labels are drawn even when they end at or before x = 0.
                if (toI > 0 || forPrinting)
                {
                    int i = GanttHelpers.RoundToInt(currentLeft);
                    rect = new Rectangle(i, rect.Y, toI - i, rect.Height);
                    if (st.Format.Length > 0)
                    {
                        if (!forPrinting)
                        {
                            this.DrawTierLabel(g, dt, startDate, st, rect, font, foreColor);
                        }
                        else
                        {
                            this.DrawTierLabelAligned(g, dt, startDate, st, rect, font, foreColor, currentDate, GanttLayout.ClippedTextFlags);
                        }
                    }
                    // The separator goes in the label's last pixel column, as in the calendar
                    // tier.
                    rect.X = toI - 1;
                    rect.Width = 1;
                    g.FillRectangle(brush, rect);
                }

                currentLeft = newLeft;
            }
        }

        /// <summary>
        /// Screen labels use _minDate as the cutoff, so Start and Middle labels that fall before
        /// the timeline start are not drawn.
        /// </summary>
        internal void DrawTierLabel(
            Graphics g, DateTime from, DateTime to, ScaleTier st, Rectangle rect, Font font, Color foreColor)
        {
            this.DrawTierLabelAligned(
                g, from, to, st, rect, font, foreColor, _minDate, GanttLayout.LabelTextFlags);
        }

        /// <summary>
        /// Draws one label for the span [from, to) according to the tier's alignment and label
        /// instant. Start and Middle labels, and the left half of a justified range, are drawn only
        /// when their date is not before specifiedMinDate. End labels, the right half of a
        /// justified range, and non-justified ranges are always drawn.
        /// </summary>
        internal void DrawTierLabelAligned(
            Graphics g, DateTime from, DateTime to, ScaleTier st, Rectangle rect, Font font, Color foreColor,
            DateTime specifiedMinDate, TextFormatFlags textFormat)
        {
            // Left and Justify alignment, and any other value, add nothing beyond the passed
            // flags; Justify is handled by the Range case below.
            if (st.Align == ScaleLabelAlignment.Left)
            {
                textFormat |= TextFormatFlags.Default;
            }
            else if (st.Align == ScaleLabelAlignment.Center)
            {
                textFormat |= TextFormatFlags.HorizontalCenter;
            }
            else if (st.Align == ScaleLabelAlignment.Right)
            {
                textFormat |= TextFormatFlags.Right;
            }
            else
            {
                textFormat |= TextFormatFlags.Default;
            }

            switch (st.Instant)
            {
                case ScaleLabelInstant.Start:
                    if (from >= specifiedMinDate)
                    {
                        TextRenderer.DrawText(g, st.FormatLabel(from), font, rect, foreColor, textFormat);
                    }
                    break;

                // One minute is subtracted so that the label shows the last moment inside the
                // span. For example, a day from Mar 3 00:00 to Mar 4 00:00 is labelled with Mar 3
                // 23:59.
                case ScaleLabelInstant.End:
                    to = to.AddMinutes(-1);
                    TextRenderer.DrawText(g, st.FormatLabel(to), font, rect, foreColor, textFormat);
                    break;

                // The midpoint is found by halving the span's ticks with a shift and adding the
                // result to from.
                case ScaleLabelInstant.Middle:
                    from = from.Add(new TimeSpan(to.Subtract(from).Ticks >> 1));
                    if (from >= specifiedMinDate)
                    {
                        TextRenderer.DrawText(g, st.FormatLabel(from), font, rect, foreColor, textFormat);
                    }
                    break;

                // Range takes one minute off the end like End does. RangeOverlapped labels the
                // exact boundary, which is the next span's start.
                case ScaleLabelInstant.Range:
                case ScaleLabelInstant.RangeOverlapped:
                    if (st.Instant == ScaleLabelInstant.Range)
                    {
                        to = to.AddMinutes(-1);
                    }

                    string text;
                    // Without Justify, both dates are joined with the localized range format and
                    // drawn as one string.
                    if (st.Align != ScaleLabelAlignment.Justify)
                    {
                        text = string.Format(Strings.GanttView.ScaleLabelRangeFormat, 
                            st.FormatLabel(from), st.FormatLabel(to));
                    }
                    else
                    {
                        // With Justify, the start date is drawn with the base alignment flags,
                        // which leaves it at the left, and the end date is drawn separately with
                        // Right added.
                        if (from >= specifiedMinDate)
                        {
                            TextRenderer.DrawText(
                                g, st.FormatLabel(from), font, rect, foreColor, textFormat);
                        }

                        textFormat |= TextFormatFlags.Right;
                        text = st.FormatLabel(to);
                    }

                    TextRenderer.DrawText(g, text, font, rect, foreColor, textFormat);
                    break;
            }
        }


        #region Auxillary methods

        /// <summary>
        /// Units beyond Weeks vary in length and need the tier's label dates; the rest are
        /// fixed-length and can be computed directly.
        /// </summary>
        internal void DrawTier(ScaleTier st, Rectangle rect, Brush brush, OwnerDrawCellEventArgs e)
        {
            if (st.Units > TimescaleUnits.Weeks)
            {
                this.DrawCalendarTier(st, rect, brush, e);
            }
            else
            {
                this.DrawTimeTier(st, rect, brush, e);
            }
        }

        #endregion

        /// <summary>
        /// Paints the header row. The tiers are stacked upward from the cell's bottom edge: bottom
        /// tier first, then middle, then top, each band DefaultRowHeight - 2 pixels high, with a
        /// 1-pixel border line between visible tiers. With DefaultRowHeight 20 the bands are 18
        /// pixels and each tier moves up 19 pixels.
        /// </summary>
        internal void DrawHeaderCell(OwnerDrawCellEventArgs e)
        {
            RenvaLin element = this.OwnerView();
            Timescale timescale = element.Timescale;

            Rectangle rect = e.Bounds;

            bool forPrinting = e is PrintCell;
            PrintCell print = e as PrintCell;

            // On screen the grid paints the background and border. When printing, the print cell
            // hooks them.
            if (!forPrinting)
            {
                e.DrawCell(DrawCellFlags.Background | DrawCellFlags.Border);
            }
            else
            {
                print.HookBackColor(DrawCellFlags.Background | DrawCellFlags.Border);
            }

            Graphics g = forPrinting && print.PrintGraphics != null ? print.PrintGraphics : e.Graphics;

            // height is incremented after it sizes the band, so each step up covers the band plus
            // its separator line.
            int height = element.DefaultRowHeight - 2;
            rect.Y = rect.Bottom - height;
            rect.Height = height;
            height++;

            // The separator spans the whole client width on screen or the print width when
            // printing.
            Rectangle line = new Rectangle(0, rect.Y - 1, forPrinting ? rect.Width : this.ClientSize.Width, 1);
            Brush brush = new SolidBrush(e.Style.Border.Color);

            // A visible tier takes the lowest free band, so the middle tier moves down when the
            // bottom tier is hidden.
            if (timescale.BottomTier.Visible)
            {
                this.DrawTier(timescale.BottomTier, rect, brush, e);

                if (timescale.MiddleTier.Visible || timescale.TopTier.Visible)
                {
                    // The line and band move up only when another tier follows above.
                    g.FillRectangle(brush, line);

                    rect.Y -= height;
                    line.Y -= height;
                }
            }
            if (timescale.MiddleTier.Visible)
            {
                this.DrawTier(timescale.MiddleTier, rect, brush, e);
                if (timescale.TopTier.Visible)
                {
                    g.FillRectangle(brush, line);
                    rect.Y -= height;
                }
            }
            // The top tier takes whatever band is left, and no line is drawn above it.
            if (timescale.TopTier.Visible)
            {
                this.DrawTier(timescale.TopTier, rect, brush, e);
            }

            // Printed headers get a closing border line along the cell's bottom edge.
            if (forPrinting)
            {
                g.FillRectangle(brush, new Rectangle(0, e.Bounds.Bottom - 1, rect.Width, 1));
            }

            brush.Dispose();
        }

        /// <summary>
        /// Paints a task row. It draws the border, shades each smallest-unit division that fails
        /// the working-time check, and draws today and project start and finish markers. It then
        /// draws link lines, the bar with its reflected children or split parts, the progress
        /// overlay, the deadline marker, and the progress line. When printing with separate print
        /// graphics, bars are also drawn into a temporary bitmap, and only their container region
        /// is copied to the page.
        /// </summary>
        internal void DrawBodyCell(OwnerDrawCellEventArgs e)
        {
            bool forPrinting = e is PrintCell;
            bool forScreen = !forPrinting;
            PrintCell print = e as PrintCell;

            // With no separate print graphics, drawing goes to e.Graphics in coordinates rebased
            // to Y = 0.
            bool alwaysHookedGraphics = forPrinting && print.PrintGraphics == null;

            Rectangle rect = e.Bounds;

            if (alwaysHookedGraphics)
            {
                // Back of alternate rows
                rect.Y = 0;
            }

            double ratio = _ratio;
            TimescaleUnits minUnit = _minUnit;
            RenvaLin element = this.OwnerView();

            // On screen the walk starts _totalWidth pixels left of the cell, at _scrollStart, so
            // division edges match the header. When printing it starts at the cell's left edge
            // from print.Start, and leftPixels holds that date's column pixel for shifting bars
            // onto the page.
            double left = rect.X - _totalWidth;
            int leftPixels = 0;
            if (forPrinting)
            {
                left = rect.X;
                leftPixels = this.ToX(print.Start);
            }

            // Reused later as the progress-line status date once the walk is finished.
            DateTime lastPredecessorsDate = forScreen ? _scrollStart : print.Start;
            DateTime startRange = lastPredecessorsDate;
            int firstDivision = _leftDivision;

            // Screen drawing and rebased printing use e.Graphics; other printing uses the separate
            // print graphics.
            Graphics g = forScreen || alwaysHookedGraphics ? e.Graphics : print.PrintGraphics;

            if (forPrinting)
            {
                Brush backColor = new SolidBrush(this.BackColor);
                g.FillRectangle(backColor, rect);
                backColor.Dispose();
            }

            // Printed borders are drawn only when the owner's print settings ask for them.
            if (forScreen)
            {
                e.DrawCell(DrawCellFlags.Border);
            }
            else if (element.PrintInfo.PrintBorders)
            {
                print.HookBackColor(DrawCellFlags.Border);
            }

            // With no ratio there is no layout to draw against, so only the border is painted.
            if (_ratio == 0)
            {
                return;
            }

            // GDI+ graphics (draw without 3-pixels limitation):
            double printingWidth = forScreen ? this.ClientRectangle.Width : rect.Width;
            // Each marker is tested against its date plus half a minute, so a marker exactly on a
            // division boundary falls in the division that starts there. For example, a midnight
            // Today falls in the division that begins at midnight.
            Brush nonworkingBrush = new SolidBrush(element.NonworkingTimeColor);
            Project project = element.Project;
            DateTime currentTimeOffset = DateTime.Today.AddMinutes(0.5);
            DateTime startTimeOffset = project.GetProjectStart().AddMinutes(0.5);
            DateTime endTimeOffset = project.GetProjectEnd().AddMinutes(0.5);
            Bitmap bmp = null;
            Graphics bmpForPrin = null;
            // The bitmap covers one print row, matches the printer resolution, and is translated
            // so that drawing in page coordinates lands inside it.
            if (forPrinting)
            {
                // create temp bitmap for calculation and drawing ((right, bottom)) single print row
                bmp = new Bitmap(e.Bounds.Width, e.Bounds.Height, PixelFormat.Format32bppArgb);
                bmp.SetResolution(g.DpiX, g.DpiY);
                bmpForPrin = Graphics.FromImage(bmp);
                SolidBrush backColor = new SolidBrush(this.BackColor);
                Rectangle imgRect = e.Bounds;
                if (alwaysHookedGraphics)
                {
                    imgRect.Y = 0;
                }
                bmpForPrin.TranslateTransform(-imgRect.X, -imgRect.Y);
                bmpForPrin.FillRectangle(backColor, imgRect);
                backColor.Dispose();
                bmpForPrin.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;
            }
            // Remembers whether the previous division was shaded, so that a separator can be kept
            // between neighbouring non-working days.
            bool lastWasNonworkingTime = false;

            double tmpRight = left;
            int width = forScreen ? this.Cols[0].Width : rect.Width;

            // Each pass advances firstDivision and computes that division's end date. Calendar
            // units use label indices, and fixed units count from the base date, with minutes and
            // hours as fractions of a day.
            while (left < printingWidth)
            {
                firstDivision++;

                DateTime endDate;

                if (minUnit > TimescaleUnits.Weeks)
                {
                    if (_minTier != null)
                    {
                        endDate = _minTier.GetLabelDate(firstDivision);
                    }
                    else
                    {
                        endDate = GanttHelpers.GetPeriodStart(minUnit, firstDivision);
                    }
                }
                else
                {
                    switch (minUnit)
                    {
                        case TimescaleUnits.Minutes:
                            endDate = lastPredecessorsDate.AddDays(firstDivision / 1440.0);
                            break;

                        case TimescaleUnits.Hours:
                            endDate = lastPredecessorsDate.AddDays(firstDivision / 24.0);
                            break;

                        case TimescaleUnits.Days:
                            endDate = lastPredecessorsDate.AddDays(firstDivision);
                            break;

                        case TimescaleUnits.Weeks:
                            endDate = lastPredecessorsDate.AddDays(firstDivision * 7);
                            break;

                        default:
                            endDate = startRange;
                            break;
                    }
                }

                // Division width in pixels; the early-stop rule is the same as in the header
                // painters.
                TimeSpan ts = endDate.Subtract(startRange);
                double timePixels = ts.TotalDays * ratio;
                double difference = left - tmpRight - timePixels;
                if (difference > width && difference > printingWidth)
                {
                    break;
                }

                double newLeft = timePixels + left;

                int fromI = GanttHelpers.RoundToInt(left);
                int toI = GanttHelpers.RoundToInt(newLeft);

                // The rectangle starts one pixel to the left so the shading also covers the
                // previous division's separator column.
                rect = new Rectangle(fromI - 1, rect.Y, toI - fromI + 1, rect.Height);
                if (alwaysHookedGraphics)
                {
                    // Back of alternate rows
                    rect.Y = 0;
                }

                // Divisions that end at or before x = 0 are skipped but still advance the walk.
                if (toI > 0)
                {
                    if (element.ShowNonworkingTime)
                    {
                        bool workingTime;
                        // The working-time result is cached by division start and reused by every
                        // row until InvalidateLayout clears the cache.
                        if (!_drawHelper.TryGetValue(startRange, out workingTime))
                        {
                            // don't recalculate the schedule if not needed
                            workingTime = element.Schedule.IsSameWorkings(startRange, endDate);
                            _drawHelper[startRange] = workingTime;
                        }

                        // A division is shaded when IsSameWorkings fails for its span.
                        if (workingTime)
                        {
                            lastWasNonworkingTime = false;
                        }
                        else
                        {
                            g.FillRectangle(nonworkingBrush, rect);
                            if (forPrinting)
                            {
                                bmpForPrin.FillRectangle(nonworkingBrush, rect);
                            }
                            // Between two shaded divisions, for Days or finer units, a 1-pixel
                            // back-color gap is drawn at the boundary. For Days every boundary
                            // gets it; for finer units only boundaries within the first minute of
                            // a day do, so consecutive non-working days stay visibly separate.
                            if ((lastWasNonworkingTime)
                                && (fromI > 0)
                                && ((minUnit <= TimescaleUnits.Days)))
                            {
                                if (((minUnit == TimescaleUnits.Days))
                                    || ((int)startRange.AddMinutes(0.5).TimeOfDay.TotalMinutes == 0))
                                {
                                    rect.Width = 1;
                                    SolidBrush backColor = new SolidBrush(this.BackColor);
                                    g.FillRectangle(backColor, rect);
                                    if (forPrinting)
                                    {
                                        bmpForPrin.FillRectangle(backColor, rect);
                                    }
                                    backColor.Dispose();
                                }
                            }
                            lastWasNonworkingTime = true;
                        }
                    }

                    if (element.ShowToday)
                    {
                        // The today line is 1 pixel wide at the left edge of the division holding
                        // today, so its position snaps to division starts.
                        if ((fromI > 0)
                            && (startRange <= currentTimeOffset)
                            && (endDate > currentTimeOffset))
                        {
                            // 1px wide highlighted today line
                            rect.Width = 1;
                            SolidBrush todayColor = new SolidBrush(element.TodayLineColor);
                            g.FillRectangle(todayColor, rect);
                            if (forPrinting)
                            {
                                bmpForPrin.FillRectangle(todayColor, rect);
                            }
                            todayColor.Dispose();
                        }
                    }

                    if (element.ShowStartFinish)
                    {
                        // A dotted vertical line is drawn at the left edge of the division holding
                        // the project start or the project end.
                        if (fromI > 0
                            && ((startRange <= startTimeOffset && endDate > startTimeOffset)
                             || (startRange <= endTimeOffset && endDate > endTimeOffset)))
                        {
                            // 1px wide start/end lines
                            Pen dashed = new Pen(element.StartFinishLineColor);
                            dashed.DashStyle = DashStyle.Dot;
                            g.DrawLine(dashed, rect.Left, rect.Top, rect.Left, rect.Bottom);
                            if (forPrinting)
                            {
                                bmpForPrin.DrawLine(dashed, rect.Left, rect.Top, rect.Left, rect.Bottom);
                            }
                            dashed.Dispose();
                        }
                    }
                }

                left = newLeft;
                startRange = endDate;
            }

            nonworkingBrush.Dispose();

            // When printing, links are drawn both on the page and into the bitmap, because the
            // bitmap region is later copied over the page.
            if (element.ShowLinks)
            {
                if (forScreen)
                {
                    _predecessorsBrowser.DrawRowLinks(g, e.Row);
                }
                else
                {
                    _predecessorsBrowser.DrawPrintedRowLinks(g, print);
                    _predecessorsBrowser.DrawPrintedRowLinks(bmpForPrin, print);
                }
            }

            // Header row 0 never reaches here, so e.Row always indexes a task row.
            Row row = this.Rows[e.Row];
            BaseTask task = row.DataSource as BaseTask;
            Rectangle retTask = Rectangle.Empty;
            Rectangle retStext = Rectangle.Empty;

            // Hidden bars skip all bar drawing but still get the progress line below.
            if (task != null && !task.HideBar)
            {
                BarType type = task.IdentifyBarType();
                if (type != BarType.Empty)
                {
                    BarStyle mainStyle = task.GetStyle(type);

                    // GetBarBounds returns client coordinates. For printing the scroll offset is
                    // taken back out and leftPixels subtracted, which puts the bar in page
                    // coordinates relative to print.Start.
                    rect = this.GetBarBounds(row, task, type, mainStyle);
                    if (alwaysHookedGraphics)
                    {
                        rect.Y = rect.Y - e.Bounds.Y;
                    }

                    // The main bar's container rectangle is kept, because at the end of printing
                    // only this region of the bitmap is copied to the page.
                    retStext = mainStyle.GetBarStyleContainerRectangle(rect);

                    if (forPrinting)
                    {
                        rect.Offset(-this.ScrollPosition.X - leftPixels, -this.ScrollPosition.Y);
                        retStext.Offset(-this.ScrollPosition.X - leftPixels, -this.ScrollPosition.Y);
                    }

                    retTask = rect;

                    // Bar texts are drawn before the shapes, directly on the target graphics.
                    Rectangle baseRect = rect;
                    if (forScreen)
                    {
                        this.DrawTaskSubtext(g, task, baseRect, mainStyle);
                    }
                    else
                    {
                        this.DrawTaskSubtext(g, task, baseRect, mainStyle, GanttLayout.ClippedTextFlags);
                    }

                    // Embedded styles:
                    BarStyle[] realStyles;
                    // The second query uses wholeTask false: split tasks return one rectangle per
                    // part with realStyles null, and other tasks return the main bar plus
                    // reflected children with a style for each.
                    Rectangle[] taskSearch = this.GetBarBoundsWithStyles(
                        row, task, type, mainStyle, out realStyles);

                    // Right edge of the last drawn part, or -1 before the first one.
                    int lastRight = -1;
                    for (int i = 0; i < taskSearch.Length; i++)
                    {
                        Rectangle subrect = taskSearch[i];
                        if (alwaysHookedGraphics)
                        {
                            subrect.Y = subrect.Y - e.Bounds.Y;
                        }

                        // Split parts have no per-rectangle style and all use the main style.
                        BarStyle subStyle = realStyles != null ? realStyles[i] : mainStyle;

                        Rectangle revisedRect = subStyle.GetBarStyleContainerRectangle(subrect);

                        if (forPrinting)
                        {
                            subrect.Offset(-this.ScrollPosition.X - leftPixels, -this.ScrollPosition.Y);
                            revisedRect.Offset(-this.ScrollPosition.X - leftPixels, -this.ScrollPosition.Y);
                        }

                        // Parts whose container lies completely outside the visible or printed
                        // width are not drawn.
                        if (revisedRect.Right >= 0 && revisedRect.Left <= printingWidth)
                        {
                            // Link:
                            if (lastRight > -1 && realStyles == null)
                            {
                                // Consecutive split parts are joined by a 2-pixel dotted line
                                // along the bar's bottom edge, in the part's color.
                                Pen link = new Pen(subStyle.BarColor);
                                link.DashStyle = DashStyle.Dot;
                                link.Width = 2;

                                Point p1 = new Point(lastRight, subrect.Bottom - 1);
                                Point p2 = new Point(subrect.Left, subrect.Bottom - 1);
                                
                                if (forScreen)
                                {
                                    g.DrawLine(link, p1, p2);
                                }
                                else
                                {
                                    bmpForPrin.DrawLine(link, p1, p2);
                                }

                                link.Dispose();
                            }

                            // Updated only for drawn parts, so culled parts break the connector
                            // chain.
                            lastRight = subrect.Right;

                            if (forScreen)
                            {
                                subStyle.Draw(g, subrect, false);
                            }
                            else
                            {
                                subStyle.Draw(bmpForPrin, subrect, false);
                            }

                            // The source and candidate of a link drag get a dotted marquee.
                            if ((task == _draggedLink) || (task == _draggedLinkTo))
                            {
                                this.DrawMarquee(g, subrect);
                            }
                        }
                    }

                    // Progress
                    if ((type == BarType.AutoTask)
                        || (type == BarType.ManualTask)
                        || (type == BarType.DurationOnly)
                        || (type == BarType.ProjectSummary)
                        || (type == BarType.SummaryTask)
                        || (type == BarType.InactiveTask)
                        || (type == BarType.InactiveSummary))
                    {
                        // The progress overlay uses the SummaryTask style for summaries and the
                        // ManualTask style otherwise. It is drawn from the main bar's left edge
                        // with the width from GetBarWidth, and only when it is wider than 1 pixel.
                        BarType bar = task.Summary ? BarType.SummaryTask : BarType.ManualTask;
                        rect.Width = this.GetBarWidth(row, task, type);

                        BarStyle style = task.GetStyle(bar);
                        if (rect.Width > 1)
                        {
                            if (forScreen)
                            {
                                style.Draw(g, rect, false);
                                this.DrawTaskSubtext(g, task, rect, style);
                            }
                            else
                            {
                                style.Draw(bmpForPrin, rect, false);
                                this.DrawTaskSubtext(g, task, rect, style, GanttLayout.ClippedTextFlags);
                                this.DrawTaskSubtext(bmpForPrin, task, rect, style, GanttLayout.ClippedTextFlags);
                            }
                        }
                    }
                }

                // Bitmap coordinates are relative to the cell, so the container region is
                // converted back before it is copied to the page at retStext.
                if (forPrinting)
                {
                    bmpForPrin.Dispose();

                    // In rebased mode the bitmap and the container both use Y from 0, so no
                    // vertical shift is needed.
                    Rectangle retsrc = new Rectangle(retStext.X - e.Bounds.X, alwaysHookedGraphics ? retStext.Y : retStext.Y - e.Bounds.Y, retStext.Width, retStext.Height); 
                    g.DrawImage(bmp, retStext, retsrc, GraphicsUnit.Pixel);
                }

                if (bmp != null)
                {
                    bmp.Dispose();
                }

                // Deadline
                if (task.Deadline.HasValue)
                {
                    // The deadline marker uses its own style height and text placement and is
                    // drawn with zero width at the deadline pixel.
                    BarStyle style = task.GetStyle(BarType.Deadline);
                    rect.Height = style.BarHeight;
                    rect.Y = this.GetBarTop(
                        row, style.TopText1_ID != 0, style.BottomText1_ID != 0, style);
                    rect.X = this.ToX(task.Deadline.Value);
                    // On screen the scroll offset is added to reach client coordinates. Printing
                    // shifts by leftPixels, and by the cell top in rebased mode.
                    if (forScreen)
                    {
                        rect.X = rect.X + ScrollPosition.X;
                        rect.Y = rect.Y + ScrollPosition.Y;
                    }
                    else
                    {
                        rect.Offset(-leftPixels, alwaysHookedGraphics ? -e.Bounds.Y : 0);
                    }
                    rect.Width = 0;
                    style.Draw(g, rect, false);
                    if (forScreen)
                    {
                        this.DrawTaskSubtext(g, task, rect, style);
                    }
                    else
                    {
                        this.DrawTaskSubtext(g, task, rect, style, GanttLayout.ClippedTextFlags);
                    }

                    // While this task's deadline is being dragged, a light-red copy of the marker
                    // previews the date under the mouse.
                    if (task == _predefinedTask)
                    {
                        style = (BarStyle)style.Clone();
                        style.StartColor = GanttResources.LightRedColor;

                        rect.X = this.ToX(_tempDeadline);
                        if (forScreen)
                        {
                            rect.X = rect.X + ScrollPosition.X;
                        }
                        else
                        {
                            rect.Offset(-leftPixels, 0);
                        }
                        rect.Width = 0;
                        style.Draw(g, rect, false);
                    }
                }
            }
            else if (bmp != null)
            {
                // Printing rows without a drawable task still release the temporary bitmap and its
                // graphics.
                bmpForPrin.Dispose();
                bmp.Dispose();
            }

            // Progress line:
            if (element.ProgressLine.Visible && task != null)
            {
                // The status date defaults to today when none is set.
                ProgressLine progressLine = element.ProgressLine;
                lastPredecessorsDate = progressLine.StatusDate.HasValue ? progressLine.StatusDate.Value : DateTime.Today;
                // In rebased printing the line starts at Y = 1; otherwise it starts at the row
                // top.
                Point point1 = new Point(this.ToX(lastPredecessorsDate) - 1, alwaysHookedGraphics ? 1 : row.Top);
                if (forScreen)
                {
                    point1.Offset(this.ScrollPosition);
                }
                else
                {
                    point1.Offset(-leftPixels, 0);
                }
                Point point = point1;

                Point point2 = point1;
                point2.Y += row.HeightDisplay - 1;

                // The line bends to the task's progress point only for visible auto or manual task
                // bars that are started by percentage or date and not finished by percentage or
                // date. For example, a 40 % task whose start is before the status date gives top →
                // end of the progress portion → bottom.
                bool drawComplex = false;
                if (!task.HideBar)
                {
                    BarType taskState = task.IdentifyBarType();
                    if (taskState == BarType.ManualTask || taskState == BarType.AutoTask)
                    {
                        // Start and Finish are read with .Value here, so these bar types must
                        // carry both dates.
                        if (task.PercentComplete > 0 || task.Start.Value < lastPredecessorsDate)
                        {
                            if (task.PercentComplete < 1 || task.Finish.Value > lastPredecessorsDate)
                            {
                                drawComplex = true;
                                point.Y = retTask.Height / 2 + retTask.Y;
                                // A fully complete bar that still finishes after the status date
                                // bends to its right end.
                                if (task.PercentComplete == 1)
                                {
                                    point.X = retTask.Right;
                                }
                                else
                                {
                                    point.X = retTask.Left;
                                    point.X += this.GetBarWidth(row, task, taskState);
                                }
                                // One pixel is subtracted so the bend lands on the last progress
                                // pixel, matching the -1 on the straight line.
                                point.X -= 1;
                            }
                        }
                    }
                }

                // The pen may be null, in which case no line is drawn, though the marker can still
                // be.
                Pen pen = progressLine.GetPen(forPrinting);
                if (pen != null)
                {
                    // When printing, a line starting at the row top moves up one pixel so it joins
                    // the previous printed row.
                    if (forPrinting && point1.Y == this.Rows[e.Row].Top)
                    {
                        point1.Y -= 1;
                    }

                    if (!drawComplex)
                    {
                        g.DrawLine(pen, point1, point2);
                    }
                    else
                    {
                        // The smoothing settings are saved and restored around the bent segments,
                        // so later drawing on the shared graphics keeps its original quality.
                        SmoothingMode oldSmooth = g.SmoothingMode;
                        CompositingQuality oldQuality = g.CompositingQuality;
                        if (progressLine.UseAntialiasing)
                        {
                            g.SmoothingMode = SmoothingMode.HighQuality;
                            g.CompositingQuality = CompositingQuality.HighQuality;
                        }

                        g.DrawLine(pen, point1, point);
                        g.DrawLine(pen, point, point2);

                        if (progressLine.UseAntialiasing)
                        {
                            g.SmoothingMode = oldSmooth;
                            g.CompositingQuality = oldQuality;
                        }
                    }

                    pen.Dispose();
                }

                // The marker image is centered on the bend point, and is drawn only when that
                // point lies within the visible or printed width.
                if (drawComplex && point.X >= 0 && point.X <= printingWidth)
                {
                    Image image = progressLine.GetProgressMarker();
                    if (image != null)
                    {
                        point.X -= image.Width / 2;
                        point.Y -= image.Height / 2;
                        
                        g.DrawImage(image, point.X, point.Y);
                    }
                }
            }
        }

        /// <summary>
        /// Draws three nested dotted rectangles, from one pixel outside the bar to one pixel inside
        /// it.
        /// </summary>
        private void DrawMarquee(Graphics g, Rectangle rectangle)
        {
            rectangle.Inflate(1, 1);
            // Width and height are reduced by one because GDI+ DrawRectangle covers width + 1 and
            // height + 1 pixels.
            rectangle.Width -= 1;
            rectangle.Height -= 1;

            Pen marqueePen = new Pen(this.OwnerView().MarqueeColor);
            marqueePen.DashPattern = new float[] { 1, 1 };
            g.DrawRectangle(marqueePen, rectangle);
            rectangle.Inflate(-1, -1);
            g.DrawRectangle(marqueePen, rectangle);
            rectangle.Inflate(-1, -1);
            g.DrawRectangle(marqueePen, rectangle);

            marqueePen.Dispose();
        }

        private void DrawTaskSubtext(Graphics g, BaseTask task, Rectangle rectangle, BarStyle barStyle)
        {
            this.DrawTaskSubtext(g, task, rectangle, barStyle, GanttLayout.LabelTextFlags);
        }

        /// <summary>
        /// Estimates the bounds of a bar together with its four texts, starting from a 12-pixel
        /// margin on each side. Left text extends the bounds leftward by its width plus 8, right
        /// text extends them rightward by its width plus 8, and centered top or bottom text widens
        /// them only as far as it overhangs. For example, X 100 and width 50 start as X 88 and
        /// width 74, and a 30-pixel left text gives X 62 and width 112.
        /// </summary>
        internal Rectangle MeasureBarText(
            BaseTask task, Rectangle rectangle, BarStyle barStyle, TextFormatFlags textFormat)
        {
            Font font = this.OwnerView().BarTextFont;
            // The fallback font is a bold copy of the grid font, created here and disposed at the
            // end; the owner's font is never disposed.
            if (font == null)
            {
                font = this.Font;
                font = new Font(font.FontFamily, font.Size, FontStyle.Bold | font.Style);
            }

            // An unbounded proposed size measures each text on a single line at its natural width.
            Size proposedSize = new Size(Int32.MaxValue, Int32.MaxValue);
            Rectangle result = rectangle;
            result.X -= 12;
            result.Width += 24;

            // Left Text:
            string leftText = this.GetCalculatedBarText(task, barStyle.LeftText1_ID, barStyle.LeftText2_ID);
            if (leftText.Length > 0)
            {
                TextFormatFlags fmt = textFormat | TextFormatFlags.Right;
                Size txtSize = TextRenderer.MeasureText(leftText, font, proposedSize, fmt);
                int newWidth = txtSize.Width;
                result.X = rectangle.X - newWidth - 8;
                result.Width += newWidth + 8;
            }

            // Right Text:
            string rightText = this.GetCalculatedBarText(task, barStyle.RightText1_ID, barStyle.RightText2_ID);
            if (rightText.Length > 0)
            {
                TextFormatFlags fmt = textFormat | TextFormatFlags.Default;
                Size txtSize = TextRenderer.MeasureText(rightText, font, proposedSize, fmt);
                int newWidth = txtSize.Width;
                result.Width += newWidth + 8;
            }

            // Top Text:
            string topText = this.GetCalculatedBarText(task, barStyle.TopText1_ID, barStyle.TopText2_ID);
            if (topText.Length > 0)
            {
                TextFormatFlags fmt = textFormat | TextFormatFlags.HorizontalCenter;
                Size txtSize = TextRenderer.MeasureText(topText, font, proposedSize, fmt);
                int newWidth = txtSize.Width;
                // Top and bottom texts are centered on the bar, so text wider than the bar
                // overhangs equally on both sides.
                int newX = rectangle.X - (newWidth - rectangle.Width) / 2;
                result.X = Math.Min(result.X, newX);
                if (newX + newWidth > result.Right)
                {
                    result.Width += newX + newWidth - result.Right;
                }
            }

            // Bottom Text:
            string bottomText = this.GetCalculatedBarText(task, barStyle.BottomText1_ID, barStyle.BottomText2_ID);
            if (bottomText.Length > 0)
            {
                TextFormatFlags fmt = textFormat | TextFormatFlags.HorizontalCenter;
                Size txtSize = TextRenderer.MeasureText(bottomText, font, proposedSize, fmt);
                int newWidth = txtSize.Width;
                int newX = rectangle.X - (newWidth - rectangle.Width) / 2;
                result.X = Math.Min(result.X, newX);
                if (newX + newWidth > result.Right)
                {
                    result.Width += newX + newWidth - result.Right;
                }
            }

            // The owner's font is read again here to decide whether the fallback copy needs
            // disposing.
            if (this.OwnerView().BarTextFont == null)
            {
                font.Dispose();
            }

            return result;
        }
        /// <summary>
        /// Draws the four bar texts around the bar: left text right-aligned 8 pixels before it,
        /// right text 8 pixels after it, both vertically centered and raised one pixel. Top text
        /// sits 4 pixels above the bar and bottom text 3 pixels below it, both centered
        /// horizontally.
        /// </summary>
        private void DrawTaskSubtext(Graphics g, BaseTask task, Rectangle rectangle, BarStyle barStyle, TextFormatFlags textFormat)
        {
            int shapeWidth, shapeHeight;

            // The rectangle is first widened by the style's end shapes, so the texts clear the
            // shapes instead of the bare bar.
            barStyle.InflateTaskRectangleByShapes(false, out shapeWidth, out shapeHeight, ref rectangle);

            Font font = this.OwnerView().BarTextFont;
            if (font == null)
            {
                font = this.Font;
                font = new Font(font.FontFamily, font.Size, FontStyle.Bold | font.Style);
            }

            // Left Text:
            string leftText = this.GetCalculatedBarText(task, barStyle.LeftText1_ID, barStyle.LeftText2_ID);
            // Texts are measured even when empty; the size is used only when there is text.
            Size txtSize = TextRenderer.MeasureText(g, leftText, font);
            Rectangle TXTRectangle = new Rectangle(0, 0, txtSize.Width, txtSize.Height);
            if (leftText.Length > 0)
            {
                TextFormatFlags fmt = textFormat | TextFormatFlags.Right;
                TXTRectangle.Y = rectangle.Y - (TXTRectangle.Height - rectangle.Height) / 2 - 1;
                TXTRectangle.X = rectangle.X - TXTRectangle.Width - 8;
                TextRenderer.DrawText(g, leftText, font, TXTRectangle, this.ForeColor, fmt);
            }

            // Right Text:
            string rightText = this.GetCalculatedBarText(task, barStyle.RightText1_ID, barStyle.RightText2_ID);
            txtSize = TextRenderer.MeasureText(g, rightText, font);
            TXTRectangle = new Rectangle(0, 0, txtSize.Width, txtSize.Height);
            if (rightText.Length > 0)
            {
                TextFormatFlags fmt = textFormat | TextFormatFlags.Default;
                TXTRectangle.Y = rectangle.Y - (TXTRectangle.Height - rectangle.Height) / 2 - 1;
                TXTRectangle.X = rectangle.Right + 8;
                TextRenderer.DrawText(g, rightText, font, TXTRectangle, this.ForeColor, fmt);
            }

            // Top Text:
            string topText = this.GetCalculatedBarText(task, barStyle.TopText1_ID, barStyle.TopText2_ID);
            txtSize = TextRenderer.MeasureText(g, topText, font);
            TXTRectangle = new Rectangle(0, 0, txtSize.Width, txtSize.Height);
            if (topText.Length > 0)
            {
                TextFormatFlags fmt = textFormat | TextFormatFlags.HorizontalCenter;
                TXTRectangle.Y = rectangle.Y - TXTRectangle.Height - 4;
                TXTRectangle.X = rectangle.X - (TXTRectangle.Width - rectangle.Width) / 2;
                TextRenderer.DrawText(g, topText, font, TXTRectangle, this.ForeColor, fmt);
            }

            // Bottom Text:
            string bottomText = this.GetCalculatedBarText(task, barStyle.BottomText1_ID, barStyle.BottomText2_ID);
            txtSize = TextRenderer.MeasureText(g, bottomText, font);
            TXTRectangle = new Rectangle(0, 0, txtSize.Width, txtSize.Height);
            if (bottomText.Length > 0)
            {
                TextFormatFlags fmt = textFormat | TextFormatFlags.HorizontalCenter;
                TXTRectangle.Y = rectangle.Bottom + 3;
                TXTRectangle.X = rectangle.X - (TXTRectangle.Width - rectangle.Width) / 2;
                TextRenderer.DrawText(g, bottomText, font, TXTRectangle, this.ForeColor, fmt);
            }

            if (this.OwnerView().BarTextFont == null)
            {
                font.Dispose();
            }
        }

        /// <summary>
        /// Combines the two text fields configured for one side of a bar. An empty first field with
        /// a second field showing duration units, or with first id 0, gives no text, so units never
        /// appear on their own. Otherwise the first text is returned alone when the second is
        /// empty, or both are joined with the localized bar text format.
        /// </summary>
        private string GetCalculatedBarText(BaseTask task, int task1, int task2)
        {
            string result1 = this.GetBarText(task, task1);
            string result2 = this.GetBarText(task, task2);
            if (result1.Length == 0)
            {
                TaskProperty unit2 = this.GetTaskProperty(task2);
                if (unit2 == TaskProperty.DurationUnits || task1 == 0)
                {
                    return string.Empty;
                }
            }
            if (result2.Length == 0)
            {
                return result1;
            }
            else
            {
                return string.Format(Strings.FormatBar.BarTextFormat, result1, result2);
            }
        }

        /// <summary>
        /// Returns TaskProperty.None when the id does not name a task-property column.
        /// </summary>
        private TaskProperty GetTaskProperty(int index)
        {
            TaskPropertyColumn col = GanttHelpers.FindColumn(index, this.OwnerView()) as TaskPropertyColumn;
            if (col != null)
            {
                return col.Property;
            }
            return TaskProperty.None;
        }

        /// <summary>
        /// Maps a column id to the display text for a task. Enum-valued properties use localized
        /// strings, dates use the schedule's date format, and custom fields use their column's
        /// format. Unknown ids and unlisted enum values give an empty string.
        /// </summary>
        private string GetBarText(BaseTask task, int index)
        {
            string barText = string.Empty;

            BaseColumn col = GanttHelpers.FindColumn(index, this.OwnerView());
            if (col != null)
            {
                CultureInfo ci = this.OwnerView().CultureInfo;

                TaskPropertyColumn tpc = col as TaskPropertyColumn;
                if (tpc != null)
                {
                    TaskProperty tp = tpc.Property;
                    switch (tp)
                    {
                        case TaskProperty.Duration:
                            // The duration number is formatted with the view's culture, without
                            // any format string.
                            return task.Duration.ToString(ci);

                        case TaskProperty.DurationUnits:
                            switch (task.DurationUnits)
                            {
                                case DurationUnits.Days:
                                    return Strings.Task.DurationUnits_Days;

                                case DurationUnits.Hours:
                                    return Strings.Task.DurationUnits_Hours;

                                case DurationUnits.Minutes:
                                    return Strings.Task.DurationUnits_Minutes;

                                case DurationUnits.Months:
                                    return Strings.Task.DurationUnits_Months;

                                case DurationUnits.Weeks:
                                    return Strings.Task.DurationUnits_Weeks;
                            }
                            return barText;

                        case TaskProperty.Start:
                            // Start, Finish, ConstraintDate and Deadline are nullable, so an unset
                            // date gives an empty string through FormatValue.
                            return this.FormatValue(task.Start, this.OwnerView().Schedule.DateFormat, ci);

                        case TaskProperty.Finish:
                            return this.FormatValue(task.Finish, this.OwnerView().Schedule.DateFormat, ci);

                        case TaskProperty.ConstraintType:
                            switch (task.ConstraintType)
                            {
                                case ConstraintType.Default:
                                    return Strings.Task.ConstraintType_Default;

                                case ConstraintType.FinishNoEarlierThan:
                                    return Strings.Task.ConstraintType_FinishNoEarlier;

                                case ConstraintType.FinishNoLaterThan:
                                    return Strings.Task.ConstraintType_FinishNoLater;

                                case ConstraintType.MustFinishOn:
                                    return Strings.Task.ConstraintType_MustFinishOn;

                                case ConstraintType.MustStartOn:
                                    return Strings.Task.ConstraintType_MustStartOn;

                                case ConstraintType.StartNoEarlierThan:
                                    return Strings.Task.ConstraintType_StartNoEarlier;

                                case ConstraintType.StartNoLaterThan:
                                    return Strings.Task.ConstraintType_StartNoLater;
                            }
                            return barText;

                        case TaskProperty.ConstraintDate:
                            return this.FormatValue(task.ConstraintDate, this.OwnerView().Schedule.DateFormat, ci);

                        case TaskProperty.Calendar:
                            CustomCalendar cal = task.Calendar;
                            if (cal != null)
                            {
                                return cal.Name;
                            }
                            return barText;

                        case TaskProperty.ResourceNames:                            
                            return task.ResourceNames;

                        case TaskProperty.Predecessors:                            
                            return task.GridPredecessors;

                        case TaskProperty.PercentComplete:
                            // Percent complete is shown through PercentConverter's string
                            // conversion.
                            PercentConverter converter = new PercentConverter();
                            return converter.ConvertToString(task.PercentComplete);

                        case TaskProperty.Mode:
                            switch (task.Mode)
                            {
                                case TaskMode.Automatic:
                                    return Strings.Task.AutoScheduled;

                                case TaskMode.Manual:
                                    return Strings.Task.ManuallyScheduled;
                            }
                            return barText;

                        case TaskProperty.Name:                            
                            return task.Name;

                        case TaskProperty.Deadline:                            
                            return this.FormatValue(task.Deadline, this.OwnerView().Schedule.DateFormat, ci);

                        case TaskProperty.Notes:                            
                            return task.Notes;
                    }
                    return barText;
                }

                // Custom fields are read by column name, and the column's Format is applied.
                if (col is CustomFieldColumn)
                {
                    CustomFieldColumn cfc = (CustomFieldColumn)col;
                    object value = task.GetFieldValue(cfc.Name, null);
                    return this.FormatValue(value, cfc.Format, ci);
                }
            }
            
            return barText;
        }

        /// <summary>
        /// Returns an empty string for null. The format string is applied only when it is non-empty
        /// and the value implements IFormattable; everything else uses ToString(). format is read
        /// with .Length, so it must not be null.
        /// </summary>
        internal string FormatValue(object obj, string format, CultureInfo ci)
        {
            if (obj != null)
            {
                if (format.Length > 0)
                {
                    IFormattable formattable = obj as IFormattable;
                    if (formattable != null)
                    {
                        return formattable.ToString(format, ci);
                    }
                }
                return obj.ToString();
            }
            return string.Empty;
        }

        #endregion

        /// <summary>
        /// Pixel width of a date span at the current ratio, truncated toward zero. It is used as
        /// the clip width for printed cells.
        /// </summary>
        internal int GetPixelSpan(DateTime min, DateTime max)
        {
            return (int)(max.Subtract(min).TotalDays * this.GetPixelsPerDay());
        }

        /// <summary>
        /// Requests for row -1 are ignored, so asking to show a column alone does not scroll the
        /// grid.
        /// </summary>
        public override void ShowCell(int row, int col)
        {
            if (row != -1)
            {
                base.ShowCell(row, col);
            }
        }

        /// <summary>
        /// With separate print graphics, drawing is clipped to the printed date span, from 5 pixels
        /// above the row to 1 pixel below it. The saved graphics state is restored afterwards so
        /// the clip does not leak into other cells.
        /// </summary>
        internal override void RaiseOwnerDrawCell(PrintCell e)
        {
            if (e.PrintGraphics != null)
            {
                GraphicsState origState = e.PrintGraphics.Save();
                Rectangle rect = new Rectangle(
                    e.Bounds.X, e.Bounds.Y - 5, 
                    this.GetPixelSpan(e.Start, e.End), this.Rows[e.Row].HeightDisplay + 6);
                e.PrintGraphics.SetClip(rect);
                this.OnOwnerDrawCell(e);
                e.PrintGraphics.Restore(origState);
            }
            else
            {
                this.OnOwnerDrawCell(e);
            }
        }

        /// <summary>
        /// Refreshes a stale layout, then sends row 0 to the header painter and every other row to
        /// the body painter. The event is marked handled only when an owner view exists, and the
        /// base handler runs in both cases.
        /// </summary>
        protected override void OnOwnerDrawCell(OwnerDrawCellEventArgs e)
        {
            if (this.OwnerView() != null)
            {
                if (!_layoutDone)
                {
                    this.RefreshTimescale();
                }

                if (e.Row == 0)
                {
                    this.DrawHeaderCell(e);
                }
                else
                {
                    this.DrawBodyCell(e);
                }

                e.Handled = true;
            }
            
            base.OnOwnerDrawCell(e);
        }

        /// <summary>
        /// The rubber-band link line is drawn after the grid has painted. It is clipped to start at
        /// the first scrolling row, so it never covers the header.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            if (_draggedLink != null && _drawDraggedLink)
            {
                Point position = this.ScrollPosition;
                Point startPoint = _startDrag;
                Point endPoint = _endDrag;
                startPoint.Offset(position);
                endPoint.Offset(position);

                // The clip is a RectangleF whose top is the first non-fixed row's top, with left,
                // width and height taken from the current clip bounds.
                int top = this.Rows[this.Rows.Fixed].Top;
                e.Graphics.SetClip(
                    new RectangleF(
                        e.Graphics.ClipBounds.Left, top, 
                        e.Graphics.ClipBounds.Width, e.Graphics.ClipBounds.Height));
                e.Graphics.DrawLine(Pens.Black, startPoint, endPoint);
            }
        }

        /// <summary>
        /// In a writable view, mouse moves are handled by priority: a pending create drag, a
        /// left-button deadline drag on a non-summary task, a link drag, and then hover tooltips
        /// and cursors when no button is held. The base handler always runs afterwards.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (!this.OwnerView().ReadOnly)
            {
                if (_predefinedCol != null)
                {
                    // Only horizontal movement of more than 3 pixels from the press starts the
                    // marquee drag; the press point is passed as the drag origin.
                    if (Math.Abs(e.X - _endDrag.X) > 3)
                    {
                        _dragDropBrowser.BeginDrag(
                            _predefinedCol, _endDrag.X, _endDrag.Y);
                        _predefinedCol = null;
                    }
                }
                else if (_predefinedTask != null && !_predefinedTask.Summary)
                {
                    if (e.Button == MouseButtons.Left)
                    {
                        // support scroll right/left
                        Point ptmpPos = this.PointToClient(MousePosition);
                        Point position = this.ScrollPosition;
                        // Within 4 pixels of either edge the view scrolls by one default row size
                        // per move. DoEvents lets the grid repaint before the new scroll position
                        // is read back.
                        if (ptmpPos.X < 4 || ptmpPos.X > ClientRectangle.Right - 4)
                        {
                            position.X +=
                                this.Rows.DefaultSize * (ptmpPos.X < 4 ? 1 : -1);
                            this.ScrollPosition = position;
                            Application.DoEvents();
                            position = this.ScrollPosition;
                        }

                        if (_predefinedTask != null && _predefinedRow != null)
                        {
                            ptmpPos.Y -= position.Y;
                            // Moving more than 20 pixels above or below the task's row resets the
                            // preview to the current deadline, so releasing there leaves the
                            // deadline unchanged.
                            if (ptmpPos.Y <= _predefinedRow.Top - 20
                                || ptmpPos.Y >= _predefinedRow.Bottom + 20)
                            {
                                _tempDeadline = _predefinedTask.Deadline.Value;
                            }
                            else
                            {
                                // The mouse position is turned into a date and rounded to the
                                // nearest unit of the smallest tier. For example, ratio 20,
                                // _totalWidth 0, scroll X -400 and mouse x 100 give 500 / 20 = 25
                                // days after _scrollStart.
                                DurationUnits units = GanttHelpers.ToDurationUnits(_minUnit);
                                DateTime mousedPoint = 
                                    _scrollStart.AddDays((ptmpPos.X + _totalWidth - position.X) / _ratio);
                                _tempDeadline = _predefinedTask.RoundToNearestUnit(mousedPoint, units);
                            }
                        }

                        if (_predefinedTaskPopup != null)
                        {
                            _predefinedTaskPopup.SetCurrentDeadline(_tempDeadline);
                        }                    

                        this.Invalidate();
                    }
                }
                else if (_draggedLink != null)
                {
                    // Link drags use the current cursor position instead of the event coordinates,
                    // so that scrolling within this handler is taken into account.
                    Point point = this.PointToClient(MousePosition);
                    // Leaving the client area hides the line, and a mouse up outside then cancels
                    // the link.
                    if (!this.ClientRectangle.Contains(point))
                    {
                        _drawDraggedLink = false;
                        this.Invalidate();
                    }
                    else
                    {
                        // Support Scroll Left/Right
                        Point position = this.ScrollPosition;
                        if (point.X < 4 || point.X > ClientRectangle.Right - 4)
                        {
                            position.X += this.Rows.DefaultSize * (point.X < 4 ? 1 : -1);
                            this.ScrollPosition = position;
                            Application.DoEvents();
                            position = this.ScrollPosition;
                        }

                        // Support Scroll Up/Down
                        int top = this.Rows[this.Rows.Fixed].Top;
                        // Vertical autoscroll moves half a default row size, and only near the
                        // bottom edge or just below the fixed rows.
                        if (point.Y < top + 4 || point.Y > ClientRectangle.Bottom - 4)
                        {
                            position.Y += this.Rows.DefaultSize * (point.Y < top + 4 ? 1 : -1) / 2;
                            this.ScrollPosition = position;
                            Application.DoEvents();
                            position = this.ScrollPosition;
                        }

                        // The end point is stored scroll-independent, like the start point.
                        point.X -= position.X;
                        point.Y -= position.Y;
                        // The target is recomputed and the grid repainted only when the point
                        // moved or the line was hidden.
                        if (!_drawDraggedLink || (point.X != _endDrag.X) || (point.Y != _endDrag.Y))
                        {
                            _endDrag = point;
                            this._drawDraggedLink = true;
                            this.FindPredecessorTask();
                            this.Invalidate();
                        }
                    }
                }
                else if (e.Button == MouseButtons.None)
                {
                    // Hotspot
                    BarHitInfo ddi = new BarHitInfo(this, e.X, e.Y);
                    // Tooltip precedence: a link under the pointer, then the deadline marker, then
                    // a bar part. On empty space the date is shown, unless link lines are nearby,
                    // in which case the tooltip is empty.
                    string toolTip;
                    if (ddi.Predecessor != null)
                    {
                        toolTip = ddi.Predecessor.GetToolTip();
                    }
                    else if (ddi.TaskPart != GanttDragMode.Deadline)
                    {
                        if (ddi.TaskPart == GanttDragMode.None)
                        {
                            if (ddi.LinkCount != 0)
                            {
                                toolTip = string.Empty;
                            }
                            else
                            {
                                // The hovered date is cut to its day and shown with the schedule's
                                // short date format.
                                DateTime dt = ddi.Date;
                                dt = dt.Date;
                                toolTip = dt.ToString(this.OwnerView().Schedule.ShortDateFormat);
                            }
                        }
                        else
                        {
                            toolTip = ddi.Task.GetToolTip();
                        }
                    }
                    else
                    {
                        toolTip = ddi.Task.GetDeadlineToolTip();
                    }

                    string toolTipText = toolTip;

                    // Split mode replaces the normal tooltip and cursor with the split cursor and
                    // a split preview for the hovered task and date.
                    if (this.OwnerView().SplittingTask)
                    {
                        this.Cursor = GanttResources.SplitTaskCursor;
                        this.OwnerView().SetSplitTooltip(ddi.Task, ddi.Date);
                    }
                    else
                    {
                        this.OwnerView().HideSuperTooltip();

                        // Tooltips of other bar objects under the pointer are appended, each after
                        // a blank line.
                        foreach (BaseTask obj in ddi.AllBarObjects)
                        {
                            toolTipText += "\n\n" + obj.GetToolTip();
                        }

                        this.OwnerView().SetChartToolTip(toolTipText);

                        // The cursor shows which drag a press would start on each part of the bar;
                        // any other hit resets it.
                        switch (ddi.TaskPart)
                        {
                            case GanttDragMode.Deadline:
                                this.Cursor = GanttResources.TaskMovingCursor;
                                break;

                            case GanttDragMode.Part:
                            case GanttDragMode.CentralPart:
                                this.Cursor = GanttResources.MoveTaskCursor;
                                break;

                            case GanttDragMode.LeftArrow:
                                this.Cursor = GanttResources.ChangePercentCursor;
                                break;

                            case GanttDragMode.LeftPart:
                                this.Cursor = GanttResources.StretchLeftCursor;
                                break;

                            case GanttDragMode.RightPart:
                            case GanttDragMode.Complete:
                                this.Cursor = GanttResources.StretchRightCursor;
                                break;

                            default:
                                this.ResetCursor();
                                break;
                        }
                    }
                }
            }

            base.OnMouseMove(e);
        }

        /// <summary>
        /// Ctrl with the wheel zooms the timescale instead of scrolling. A zero delta with Ctrl
        /// held does nothing and is not passed on to the base handler either.
        /// </summary>
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            if (this.OwnerView() != null)
            {
                if ((Control.ModifierKeys & Keys.Control) == Keys.Control)
                {
                    if (e.Delta > 0)
                    {
                        this.OwnerView().ZoomIn();
                    }
                    else if (e.Delta < 0)
                    {
                        this.OwnerView().ZoomOut();
                    }
                    return;
                }
            }
            base.OnMouseWheel(e);
        }

        /// <summary>
        /// Left-button release in a writable view ends whichever gesture is active, in this order:
        /// deadline drag, link drag, pending create drag.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && !this.OwnerView().ReadOnly)
            {
                if (_predefinedTask != null)
                {
                    this.RevertDeadlineForm();
                    // _userScroll is set before the command runs, so the layout that follows keeps
                    // the current scroll position.
                    _userScroll = true;
                    new MoveDeadlineCommand(this.OwnerView(), _predefinedTask, _tempDeadline).Execute();
                    _predefinedTask = null;
                    _predefinedRow = null;
                    this.Invalidate();
                }
                else if (_draggedLink != null)
                {
                    // A link is added only if the line was still visible, meaning the cursor was
                    // inside the grid when the button was released.
                    this.FinishDragging(_drawDraggedLink);
                }
                else if (_predefinedCol != null)
                {
                    _predefinedCol = null;
                    this.ResetCursor();
                }
            }
            base.OnMouseUp(e);
        }

        /// <summary>
        /// Left presses in a writable view: a press on empty space, or on a task without a project,
        /// ends split mode. In split mode a press splits the task. A double click opens the link or
        /// task dialog. Otherwise the press starts a deadline drag, a pending create, or a bar
        /// drag.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && !this.OwnerView().ReadOnly)
            {
                BarHitInfo ddi = new BarHitInfo(this, e.X, e.Y);
                BaseTask task = ddi.Task;
                // The press falls through to the base handler so normal grid selection still
                // happens.
                if (task == null || task.Project == null)
                {
                    this.OwnerView().SplittingTask = false;
                    base.OnMouseDown(e);
                    return;
                }

                if (this.OwnerView().SplittingTask)
                {
                    // Only initialized tasks are split, at the clicked date, and split mode ends
                    // after one press either way.
                    if (ddi.Task != null && ddi.Task.Initialized)
                    {
                        new SplitTaskCommand(this.OwnerView(), ddi.Task, ddi.Date, 1).Execute();
                    }
                    this.OwnerView().SplittingTask = false;
                    return;
                }

                long currentTime = DateTime.UtcNow.Ticks;
                Point position = new Point(e.X, e.Y);
                // Ticks are 100 ns, so dividing by 10000 gives milliseconds to compare with the
                // double-click time. For example, presses 300 ms apart with a 500 ms setting,
                // inside the double-click rectangle, count as a double click.
                if (((currentTime - _lastDownBrowserTicks) / 10000) <= SystemInformation.DoubleClickTime)
                {
                    Size borderSize = SystemInformation.DoubleClickSize;
                    Rectangle rectangle = new Rectangle(position.X - borderSize.Width / 2, position.Y - borderSize.Height / 2, borderSize.Width, borderSize.Height);

                    if (rectangle.Contains(_lastDownBrowserPosition))
                    {
                        if (ddi.Predecessor != null)
                        {
                            this.OwnerView().ShowLinkDialog(ddi.Predecessor);
                            return;
                        }
                        else if (!(task is GroupTask2) && !(task is PlaceholderTask))
                        {
                            // Group and placeholder tasks open no dialog and drop through to the
                            // normal press handling.
                            this.OwnerView().ShowTaskDialog(FilterMode.Default);
                            return;
                        }

                    }
                }
                // The press is recorded after the checks, so a third quick press is compared
                // against the second.
                _lastDownBrowserPosition = position;
                _lastDownBrowserTicks = currentTime;

                // No drag starts before a layout exists or on a hidden bar.
                if (_ratio > 0 && !task.HideBar)
                {
                    if (ddi.TaskPart == GanttDragMode.Deadline)
                    {
                        _tempDeadline = task.Deadline.Value;
                        _predefinedTask = task;
                        _predefinedRow = ddi.Row;
                        // The deadline label opens at the pointer's x, 10 pixels above the task's
                        // row, in screen coordinates.
                        _predefinedTaskPopup = new DeadlineLabel(this,
                            Strings.TaskProperty.Deadline, BarType.Deadline, 
                            this.PointToScreen(new Point(e.X, ddi.Row.Top - 10 + ScrollPosition.Y)));
                        _predefinedTaskPopup.SetCurrentDeadline(_tempDeadline);
                        _predefinedTaskPopup.Parent = this;
                        _predefinedTaskPopup.Visible = true;
                        this.Invalidate();
                    }
                    else
                    {
                        // A press outside any bar part on a task with neither date becomes a
                        // pending create drag. A press on a bar part, or on a task missing a start
                        // or a finish, selects the row and starts a bar drag. A press beside a
                        // task that has both dates starts neither.
                        bool isSingleTask = ddi.TaskPart == GanttDragMode.None;
                        bool isStarted = task.Start.HasValue;
                        bool isSplit = task.Finish.HasValue;

                        if (isSingleTask && !isStarted && !isSplit)
                        {
                            // the task has only ScheduleFrom date: 

                            _endDrag = new Point(e.X, e.Y);
                            this.Cursor = GanttResources.CreateTaskCursor;
                            _predefinedCol = ddi;
                        }
                        else if (!isSingleTask || !isStarted || !isSplit)
                        {
                            this.Select(ddi.Row.Index, 0);

                            _dragDropBrowser.BeginDrag(ddi, e.X, e.Y);
                        }
                    }
                }
            }
            base.OnMouseDown(e);
        }

        /// <summary>
        /// The base handler runs first. Escape then cancels the first active gesture: a deadline
        /// preview is discarded without a command, a captured marquee drag ends without applying,
        /// or a link drag is abandoned. Split mode is switched off in every case.
        /// </summary>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            if (e.KeyChar == 27) // ESC key
            {
                if (_predefinedTask != null)
                {
                    this.RevertDeadlineForm();
                    _predefinedTask = null;
                    _predefinedRow = null;
                    this.Invalidate();
                }
                else if (_dragDropBrowser != null && _dragDropBrowser.Capture)
                {
                    // EndDrag(false) ends the marquee drag without applying its change.
                    _dragDropBrowser.EndDrag(false);
                }
                else if (_draggedLink != null)
                {
                    this.FinishDragging(false);
                }
                this.OwnerView().SplittingTask = false;
            }
        }

        /// <summary>
        /// Closes and disposes the floating deadline label, if one is open, and clears the
        /// reference.
        /// </summary>
        private void RevertDeadlineForm()
        {
            if (_predefinedTaskPopup != null)
            {
                _predefinedTaskPopup.Dispose();
                _predefinedTaskPopup = null;
            }
        }
    }
}
