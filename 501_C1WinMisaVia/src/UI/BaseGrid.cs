/*
 * Abstract grid panel that lays out one schedule group and keeps track of the appointment elements
 * placed in it. The constructor takes the schedule, calendar info, theme and palette from the
 * owning view. When the grid has more than one row and the schedule is grouped, it builds the
 * group title style, raises BeforeGroupHeaderFormat, and places the title and side border cells
 * according to the tab style the handlers return. The _appointments list is shared by the indexer,
 * ContainsAppointment, the removal methods and RefreshExtras. The navigation panels appear only
 * while that list is empty and point to the nearest dates that have appointments for this group.
 * Subclasses supply appointment positioning, selection and hit testing.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

using C1.MisaVia;
using C1.Framework;
using C1.Win.MisaVia.Localization;
using System.Globalization;

namespace C1.Win.MisaVia.UI
{
    internal abstract class BaseGrid : GridPanel
    {
        protected MisaVia _schedule;
        // our owner (can not be null in normal operation)
        internal BaseView _owner;
        // CalendarInfo for schedule
        protected CalendarInfo _ci;
        // True when palette has status colors, false when monochrome
        internal bool _highlightStatus;
        // two ImageItem navigate paves
        protected NavigateLeftPanel _left;
        protected NavigateRightPanel _right;
        // all the days for this grid
        // could be one only for Day and WeekView
        // could be maximum on CalendarInfo.MaxGridSlots for MonthView
        protected SortedList<DateTime, CoveredElement> _visibleDays;

        // palette and style being actually used
        protected Palette _palette;
        /// <summary>
        /// Theme of the owning view; it decides the tab style, header styles and whether navigation
        /// panels are created.
        /// </summary>
        protected ScheduleTheme _theme;
        /// <summary>
        /// Group title style, assigned only in the constructor and only for a grouped schedule with
        /// more than one row; otherwise it stays null.
        /// </summary>
        protected Style _sTitle;

        // title element
        protected CalendarTitle _title;
        // childrens
        // Grid
        protected AppHost _appHost;
        /// <summary>
        /// Inner grid of day or time slots; a subclass must assign it before LayoutExtras or
        /// GetSlot run, because both read it without a null check.
        /// </summary>
        protected UniformGrid _slotsGrid;
        /// <summary>
        /// ownerGroup must not be null, since its Owner and PaletteColor are read at once; owner
        /// supplies the schedule and the theme.
        /// </summary>
        internal BaseGrid(BaseView owner, int rows, int cols, ScheduleGroupItem ownerGroup)
            : base(rows, cols)
        {
            ScheduleGroup = ownerGroup;
            Owner = ownerGroup.Owner;
            UniformColumnWidths = false;
            UniformRowHeights = false;
            _owner = owner;
            _schedule = _owner.Schedule;
            _ci = _schedule.CalendarInfo;
            _theme = _owner.Theme;
            // The palette is picked by the group's PaletteColor, and UpdateStyles refreshes it
            // against the theme before any of its styles are read below.
            _palette = _theme.Palettes[ownerGroup.PaletteColor];
            _palette.UpdateStyles(_theme);
            _highlightStatus = _theme.HighlightDayStatus;
            Style = new Style();
            Style.BackColor = _palette.MonthViewGridHeader.BackColor;
            // header
            if (rows > 1)
            {
                // Columns 0 and cols-1 are edge border columns, zero width by default; only the
                // Office2007 and Office2016 branches below widen them again (to 3 and 1).
                Columns[0].Width = Columns[cols - 1].Width = 0;
                if (_schedule.IsGrouped)
                {
                    if (_theme.GroupTabStyle == GroupTabStyle.Office2007)
                    {
                        // The group owner's color is used only when it is set and not transparent;
                        // otherwise the palette's title background is used.
                        if (Owner != null && !PlatformIndependenceHelper.IsEmptyColor(Owner.Color) && Owner.Color != Color.Transparent)
                        {
                            _sTitle = Palette.GetPaletteStyle(
                                _palette.CalendarTitle,
                                Owner.Color,
                                _theme.Header.BackColor,
                                Owner.Color);
                        }
                        else
                        {
                            _sTitle = Palette.GetPaletteStyle(
                                _palette.CalendarTitle,
                                _palette.GetTitleBackground(),
                                _theme.Header.BackColor,
                                _palette.GetTitleBorder());
                        }
                        // Office2007 look: rounded top-left corner, top and left border only, and
                        // a radial gradient with a three-point blend.
                        _sTitle.Corners = new Corners(3, 0, 0, 0);
                        _sTitle.Border = new Thickness(1, 1, 0, 0);
                        _sTitle.GradientMode = GradientMode.Radial;
                        _sTitle.GradientBlend = new Blend(3);
                        _sTitle.GradientBlend.Positions = new float[] { 0.0f, 0.5f, 1.0f };
                        _sTitle.GradientBlend.Factors = new float[] { 0.8f, 0.1f, 0.0f };
                    }
                    else
                    {
                        if (Owner != null && !PlatformIndependenceHelper.IsEmptyColor(Owner.Color) && Owner.Color != Color.Transparent)
                        {
                            _sTitle = Palette.GetPaletteStyle(
                                _palette.CalendarTitle,
                                Owner.Color,
                                Color.Empty,
                                _palette.GetTitleBorder());
                        }
                        else
                        {
                            _sTitle = Palette.GetPaletteStyle(
                                _palette.CalendarTitle,
                                _palette.GetTitleBackground(),
                                Color.Empty,
                                _palette.GetTitleBorder());
                        }
                        // Office2016 takes the navigation pane font and a top/left border; every
                        // other non-Office2007 style gets a border on all four sides.
                        if (_theme.GroupTabStyle == GroupTabStyle.Office2016)
                        {
                            _sTitle.Font = _theme.NavigationPane.Font;
                            _sTitle.Border = new Thickness(1, 1, 0, 0);
                        }
                        else
                        {
                            _sTitle.Border = new Thickness(1);
                        }
                    }
                    _sTitle.Padding = new Thickness(4);
                    _sTitle.HorizontalAlignment = Alignment.Near;
                    _sTitle.VerticalAlignment = Alignment.Center;
                    Palette.ContrastStyleForeground(_sTitle);
                    // The hot style is a copy of the title style; it differs only by a bold font,
                    // and only when the title style has a font.
                    _sTitle.Hot = _sTitle.Clone();
                    if (_sTitle.Font != null)
                    {
                        _sTitle.Hot.Font = new Font(_sTitle.Font, FontStyle.Bold);
                    }

                    // Handlers may replace the style and the tab style. From here on,
                    // args.GroupTabStyle, not the theme's value, chooses the layout, and args.Html
                    // becomes the title content.
                    var args = new BeforeGroupHeaderFormatEventArgs(ScheduleGroup, _sTitle, _theme.GroupTabStyle);
                    _schedule.OnBeforeGroupHeaderFormat(args);
                    _sTitle = args.Style;

                    // Office2007: the title spans all of row 0. Cells in column 0 and in column
                    // cols-1, starting at row 1 and spanning the remaining rows, draw the left and
                    // right borders. For rows 3 and cols 5, both side cells span rows 1 and 2.
                    if (args.GroupTabStyle == GroupTabStyle.Office2007)
                    {
                        Style st = _sTitle.Clone();
                        st.Border = new Thickness(1, 0, 0, 0);
                        st.Corners = new Corners(0);
                        st.GradientMode = GradientMode.None;
                        st.VerticalAlignment = Alignment.Spread;

                        this[1, 0].Element = new ValueElement(st, "");
                        this[1, 0].RowSpan = rows - 1;

                        Style st1 = st.Clone();
                        st1.Corners = new Corners(0);
                        st1.Border = new Thickness(0, 0, 1, 0);


                        this[1, cols - 1].Element = new ValueElement(st1, "");
                        this[1, cols - 1].RowSpan = rows - 1;

                        _title = new CalendarTitle(args.Html, ScheduleGroup, _sTitle, _theme.Header, args.GroupTabStyle);

                        this[0, 0].Element = _title;
                        this[0, 0].ColSpan = cols;
                        Columns[0].Width = Columns[cols - 1].Width = 3;
                    }
                    else
                        if (args.GroupTabStyle == GroupTabStyle.Office2016)
                    {
                        _title = new CalendarTitle(args.Html, ScheduleGroup, _sTitle, _theme.Header, args.GroupTabStyle);

                        this[0, 0].Element = _title;
                        this[0, 0].ColSpan = cols;
                        Columns[0].Width = Columns[cols - 1].Width = 1;
                    }
                    else
                    {
                        // Any other tab style: the title uses the TimeRuler style and sits in
                        // columns 1 to cols-2, leaving the zero-width edge columns empty.
                        _title = new CalendarTitle(args.Html, ScheduleGroup, _sTitle, _theme.TimeRuler, args.GroupTabStyle);
                        this[0, 1].Element = _title;
                        this[0, 1].ColSpan = cols - 2;
                    }
                }
            }
        }

        #region internal members
        // fields

        // Owner object for this grid
        public BaseObject Owner { get; private set; }
        // contains all the AppElements associated with this grid
        protected List<AppElement> _appointments = new List<AppElement>();

        // properties

        // Our owner ScheduleGroup
        internal ScheduleGroupItem ScheduleGroup { get; set; }
        // set gets collection of AppElements associated with given Appointment
        // should not be used to add or remove AppElements, which are not associated 
        // with appointment yet
        internal List<AppElement> this[Appointment a]
        {
            // Scans every element and matches by reference, not equality, then sorts the matches
            // with AppElement.Compare. Each call builds a new list, so changing it does not change
            // _appointments; an unknown appointment gives an empty list.
            get
            {
                List<AppElement> list = new List<AppElement>();
                foreach (AppElement ae in _appointments)
                {
                    if (ReferenceEquals(ae.Appointment, a))
                    {
                        list.Add(ae);
                    }
                }
                list.Sort(AppElement.Compare);
                return list;
            }
        }
        /// <summary>
        /// Reference match, as in the indexer; the scan is linear in the number of appointment
        /// elements.
        /// </summary>
        protected bool ContainsAppointment(Appointment app)
        {
            foreach (AppElement ae in _appointments)
            {
                if (ReferenceEquals(app, ae.Appointment))
                    return true;
            }
            return false;
        }
        /// <summary>
        /// Removes element from the list of appointments
        /// removes it from the AppHost children collection
        /// also remove from DayElements
        /// </summary>
        internal void RemoveAppointmentElement(AppElement app)
        {
            // The subclass-overridable removal runs first, then the owner view clears the element
            // from its own structures.
            RemoveAppointmentElementInternal(app);
            _owner.CleanUpAppointmentElement(app);
        }
        /// <summary>
        /// simply clears appointment list
        /// </summary>
        internal void ClearAppointments()
        {
            // Only the list is emptied; elements stay in the AppHost and in the day elements,
            // which ClearSlotsAndAppHost handles.
            _appointments.Clear();
        }
        /// <summary>
        /// clears slots of all appointments,
        /// and all children of appHost or only visible appointments
        /// </summary>
        internal virtual void ClearSlotsAndAppHost(Boolean allChildren)
        {
            // _visibleDays can still be null before a subclass fills it. Every value is cast to
            // DayElement, so any other CoveredElement here would throw InvalidCastException.
            if (_visibleDays != null)
            {
                foreach (CoveredElement ce in _visibleDays.Values)
                {
                    ((DayElement)ce).ClearAppointments();
                }
            }
            _appHost.Clear(allChildren);
        }
        // abstracts
        internal abstract void PositionAppointments();       
        internal abstract void ScrollTimeIntoView(DateTime time);
        internal abstract void ClearSelection();
        internal abstract DateTime? GetLastSelectedInterval();
        internal abstract Element GetSlotAtPoint(Point location);
        internal abstract AppElement CreateAppointmentElement(Appointment app, DateTime start, DateTime end);
        /// <summary>
        /// Base removal takes the element out of both the AppHost and the list; overrides can
        /// extend this and are reached through RemoveAppointmentElement.
        /// </summary>
        protected virtual void RemoveAppointmentElementInternal(AppElement app)
        {
            _appHost.Remove(app);
            _appointments.Remove(app);
        }
        // virtuals

        internal virtual void RefreshAppointmentElement(AppElement el)
        {
            // After one element refreshes, PositionAppointments lays out all appointments again,
            // not only el.
            el.Refresh();
            PositionAppointments();
        }

        // create next-previous extra appointment pavoliions
        protected void CreateExtras()
        {
            // With ShowNavigationPanels off, _left and _right stay null, so RefreshExtras and
            // LayoutExtras return early.
            if (_theme.ShowNavigationPanels)
            {
                CultureInfo ci = _ci.CultureInfo;

                TextDirection textDirection = TextDirection.Normal;
                // Japanese, Chinese and Korean cultures, and right-to-left grids, draw the panel
                // text with TextDirection.Down.
                if (ci.TwoLetterISOLanguageName == "ja" ||
                    ci.TwoLetterISOLanguageName == "zh" ||
                    ci.TwoLetterISOLanguageName == "ko" ||
                    RightToLeft)
                {
                    textDirection = TextDirection.Down;
                }
                Style sExtras = _palette.NavigationPane;
                // In right-to-left mode the labels and start dates are swapped: the left panel
                // reads Next and starts at DateTime.MaxValue.
                if (RightToLeft)
                {
                    _left = new NavigateLeftPanel(sExtras, Strings.NavigationElements.Item("Next", ci), textDirection, DateTime.MaxValue);
                    _right = new NavigateRightPanel(sExtras, Strings.NavigationElements.Item("Previous", ci), textDirection, DateTime.MinValue);
                }
                else
                {
                    _left = new NavigateLeftPanel(sExtras, Strings.NavigationElements.Item("Previous", ci), textDirection, DateTime.MinValue);
                    _right = new NavigateRightPanel(sExtras, Strings.NavigationElements.Item("Next", ci), textDirection, DateTime.MaxValue);
                }
                // The panels themselves are never laid out right to left; the swap above already
                // mirrors them.
                _left.RightToLeft = _right.RightToLeft = false; // force to Horisontal

                _owner.Children.Add(_left);
                _owner.Children.Add(_right);
                // The measure uses a Graphics from the hosting control's window. Width is the text
                // height of "MM" plus vertical padding, vertical border and 2, which fits one line
                // of rotated text; for example 15 + 8 + 2 + 2 = 27.
                using (Graphics g = Graphics.FromHwnd(_owner.Owner.Handle))
                {
                    Size size = _left.Measure(sExtras, g, "MM");
                    _left.Width = _right.Width = size.Height + sExtras.Padding.Height + sExtras.Border.Height + 2;
                }
                // Sets the panels' visibility and target dates as soon as they are created.
                RefreshExtras();
            }
        }
        internal void RefreshExtras()
        {
            if (_right == null)
                return;
            // The panels show only while the grid holds no appointment elements.
            _right.Visible = _left.Visible = _appointments.Count == 0;
            if (_right.Visible)
            {
                DayCollection dc = _owner._scheduleDays;
                DateList daysWithAppointments = dc.BoldedDates;
                // Walks forward through the bolded dates after the view's last date. It stops at
                // the first date holding an appointment that belongs to this group's owner, or
                // when next reaches DateTime.MaxValue.
                DateTime next = daysWithAppointments.GetNextDate(_owner.LastDate);
                string groupBy = _schedule.GroupBy;
                bool found = false;
                while (next < DateTime.MaxValue)
                {
                    foreach (Appointment app in dc[next].Appointments)
                        if (app.IsGroupMember(Owner, groupBy))
                        {
                            found = true;
                            break;
                        }
                    if (found)
                        break;
                    next = daysWithAppointments.GetNextDate(next);
                }
                // Same search backwards from the view's first date, ending at DateTime.MinValue.
                DateTime prev = daysWithAppointments.GetPreviousDate(_owner.FirstDate);
                found = false;
                while (prev > DateTime.MinValue)
                {
                    foreach (Appointment app in dc[prev].Appointments)
                        if (app.IsGroupMember(Owner, groupBy))
                        {
                            found = true;
                            break;
                        }
                    if (found)
                        break;
                    prev = daysWithAppointments.GetPreviousDate(prev);
                }
                // A date outside the calendar's FirstDate..LastDate range becomes MaxValue or
                // MinValue. In right-to-left mode the forward date goes to the left panel.
                if (RightToLeft)
                {
                    _left.Date = (next > _ci.LastDate ? DateTime.MaxValue : next);
                    _right.Date = (prev < _ci.FirstDate ? DateTime.MinValue : prev);
                }
                else
                {
                    _right.Date = (next > _ci.LastDate ? DateTime.MaxValue : next);
                    _left.Date = (prev < _ci.FirstDate ? DateTime.MinValue : prev);
                }

                // Layout runs only when the panels are visible.
                LayoutExtras();
            }
        }
        /// <summary>
        /// Layout navigation pavilions
        /// </summary>
        /// <returns>false, if appointment panels are not visible</returns>
        internal virtual bool LayoutExtras()
        {
            // Returns false without changes when no panels exist, they are hidden, or the view has
            // zero height.
            ScheduleView sv = _owner.Owner;
            Rectangle rc = _owner.Owner.Bounds;
            int height = rc.Height;
            if (_left == null || !_left.Visible || height == 0)
                return false;
            int vscrollOffset = _owner.GetScrollOrigin().Y;

            // Each panel is one third of the view height. Top is the scroll origin plus one third
            // of the remaining height, minus the view's scroll position; for height 300 and origin
            // 30 that is 30 + 270 / 3 = 120 before scrolling.
            _right.Height = _left.Height = height / 3;
            _right.Top = _left.Top = vscrollOffset + (height - vscrollOffset) / 3 - sv.ScrollPosition.Y;

            // The right panel sits flush with the right edge of the slots grid and the left panel
            // with its left edge, both shifted by the grid's Left and the width of border column
            // 0.
            _right.Left = Left + Columns[0].Width + _slotsGrid.Left + _slotsGrid.Width - _right.Width;
            _left.Left = Left + Columns[0].Width + _slotsGrid.Left;
            return true;
        }
        // === Common implementation ===

        // when columns are not uniform in width, we use our own method
        internal void SetColumnsWidth(int totalWidth, int fixedColumnIndex, int fixedColumnWidth)
        {
            // Column 0's width is taken twice, standing for both edge columns. The remaining width
            // is shared among the visible columns from offset up to, but not including, the last
            // column.
            int colsCount = Columns.Count;
            totalWidth -= Columns[0].Width * 2; // time column + spacer
            // calendars column
            int offset = 1;
            // A fixed column's width is subtracted first, and distribution then starts one column
            // later, at column 2.
            if (fixedColumnIndex >= 0)
            {
                Columns[fixedColumnIndex].Width = fixedColumnWidth;
                totalWidth -= fixedColumnWidth;
                offset++;
            }
            // rest of columns
            int visibleColumnsCount = 0;
            for (int i = offset; i < colsCount - 1; i++)
            {
                if (Columns[i].Visible)
                    visibleColumnsCount++;
            }
            // Integer division; with no visible column in the range this throws
            // DivideByZeroException.
            int width = totalWidth / visibleColumnsCount;
            // Every visible column before cols-2 gets the even share. The loop below then gives
            // the last visible column in the range whatever is left, so the widths add up exactly.
            // For example, 994 over 3 columns gives 331, 331 and 332.
            for (int i = offset; i < colsCount - 2; i++)
            {
                if (Columns[i].Visible)
                    Columns[i].Width = width;
            }
            for (int i = colsCount - 2; i >= offset; i--)
            {
                if (Columns[i].Visible)
                {
                    Columns[i].Width = totalWidth - ((visibleColumnsCount - 1) * width);
                    break;
                }
            }
        }
        /// <summary>
        /// not all the grid implements logical positions
        /// </summary>
        internal virtual int GetValidPosition(int position)
        {
            // Identity by default; grids with logical positions override it.
            return position;
        }
        /// <summary>
        /// No-op by default; grids with a time axis override it.
        /// </summary>
        internal virtual void EnsureVisibleTime(TimeSpan time)
        {
        }
        /// <summary>
        /// Refreshes the group title if one exists, and drops the selection when this group is no
        /// longer selected.
        /// </summary>
        internal void UpdateGroup()
        {
            if (_title != null)
                _title.Refresh();
            if (!ScheduleGroup.IsSelected)
                ClearSelection();
        }
        // layout title
        internal Size LayoutTitle(Graphics g)
        {
            // _title is set only for grouped grids with more than one row; otherwise this throws
            // NullReferenceException.
            _title.Layout(g);
            return _title.Size;
        }
        /// <summary>
        /// Gets Hit test item for a given location, or
        /// null if no element is hit.
        /// </summary>
        protected Element GetSlot(Point location)
        {
            // Walks from the hit element up through its parents and returns the first
            // CoveredElement or DayTitle, so hits on inner parts of a slot still resolve to the
            // slot.
            Element e;
            for (e = _slotsGrid.HitTest(location); e != null; e = e.Parent)
            {
                if (e is CoveredElement || e is DayTitle)
                {
                    return e;
                }
            }
            return null;
        }
        #endregion internal members
    }
}
