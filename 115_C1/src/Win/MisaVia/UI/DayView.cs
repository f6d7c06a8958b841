using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using C1.Framework;

namespace C1.Win.MisaVia.UI
{
    internal class DayElement : CoveredElement
    {
        private BaseView _ownerView;
        private bool _selected;
        private C1.Framework.Style _style;
        private C1.Framework.Style _activeStyle;
        private C1.Framework.Style _currentStyle;
        private C1.Framework.Style _currentActiveStyle;
        private ArrowElement _arrow;
        bool _highlightStatus = true;
        bool _showArrow = true;
        /// <summary>
        /// Lets the schedule override the background through OnBeforeTimeFormat. The style is
        /// cloned before it is recolored, so that other days sharing the same style are not
        /// affected.
        /// </summary>
        internal static DayElement CreateDayElement(BaseView ownerView, ScheduleGroupItem group, C1.Framework.Style ordinalDay, C1.Framework.Style activeDay, DateTime day, bool highlightStatus, bool showArrow)
        {
            BeforeTimeFormatEventArgs e = new BeforeTimeFormatEventArgs(group, day, TimeSpan.FromDays(1), ownerView.Schedule.CalendarInfo.IsWorkingDay(day));
            ownerView.Schedule.OnBeforeTimeFormat(e);
            if (e.Background != System.Drawing.Color.Empty)
            {
                ordinalDay = ordinalDay.Clone();
                ordinalDay.BackColor = e.Background;
            }
            return new DayElement(ownerView, ordinalDay, activeDay, day, highlightStatus, showArrow);
        }
        private DayElement(BaseView ownerView, C1.Framework.Style style, C1.Framework.Style activeStyle, DateTime day, bool highlightStatus, bool showArrow)
            : base(day, TimeSpan.FromDays(1))
        {
            _ownerView = ownerView;
            _highlightStatus = highlightStatus;
            _showArrow = showArrow;
            this._style = _currentStyle = style;

            this._activeStyle = _currentActiveStyle = activeStyle;

            // Stretch is set on the style instance that was passed in, not on a clone.
            base.Style = this._style;
            base.Style.HorizontalAlignment = Alignment.Spread;

            if (_showArrow)
            {
                _arrow = new ArrowElement(ownerView);
                Children.Add(_arrow);
                // The arrow stays hidden until LayoutChildren finds an entry that doesn't fit.
                _arrow.Visible = false;
            }
        }
        internal override bool Selected
        {
            get
            {
                return _selected;
            }
            set
            {
                _selected = value;
                if (value)
                {
                    base.Style = _currentActiveStyle;
                }
                else
                {
                    base.Style = _currentStyle;
                }
            }
        }
        internal override bool AddAppointment(AppElement app)
        {
            if (!base.AddAppointment(app))
            {
                return false;
            }
            // The handler is attached only when the base class accepts the entry. Without that
            // check, a rejected entry could leave a handler behind.
            app.GotFocus += new EventHandler(OnAppointmentGotFocus);
            UpdateStatusStyle();
            return true;
        }
        internal override void RemoveAppointment(AppElement app)
        {
            base.RemoveAppointment(app);
            app.GotFocus -= new EventHandler(OnAppointmentGotFocus);
            UpdateStatusStyle();
        }
        internal override void ClearAppointments()
        {
            for (int i = Appointments.Count - 1; i >= 0; i--)
            {
                Appointments[i].GotFocus -= new EventHandler(OnAppointmentGotFocus);
            }
            base.ClearAppointments();
            UpdateStatusStyle();
        }

        /// <summary>
        /// Only the DayView lays out cells that are off screen. An entry is shown only if its row
        /// fits above the arrow's top edge. For example, with a row height of 20, a cell height of
        /// 100 and an arrow height of 16, the row limit is 84. Rows start at the content top plus
        /// 20 times the line number, and each needs its bottom below 84. If any entry is hidden,
        /// the arrow is shown in the bottom-right corner, 18 pixels from the right.
        /// </summary>
        protected override void LayoutChildren(Graphics g)
        {
            if (!(_ownerView is DayView) && !_ownerView.Owner.IsInView(this))
                return;
            int h = _ownerView._appHeight;
            if (_showArrow)
            {
                _arrow.Visible = false;
                /* Hide the arrow */
                int num = Height - _arrow.Height;
                foreach (AppElement appElement in Appointments)
                {
                    Point location = ContentBounds.Location;
                    location.Offset(0, h * appElement.LineNumber);
                    if (location.Y + h < num)
                        appElement.Visible = true;
                    else
                    {
                        appElement.Visible = false;
                        _arrow.Visible = true;
                        /* Show the arrow */
                    }
                }
                if (_arrow.Visible)
                {
                    _arrow.Left = Width - 18;
                    _arrow.Top = Height - Children[Children.Count - 1].Height - 4;
                }
            }
        }

        /// <summary>
        /// This applies only to cells without an arrow, which grow to fit their rows instead. With
        /// no lanes, it reserves room for two. For example, with a row height of 20 and 3 lanes,
        /// the height is (20+2)*3 = 66, never less than DayView.DayHeaderHeight. Height is assigned
        /// only when it changes.
        /// </summary>
        internal void Calculate()
        {
            if (!_showArrow)
            {
                int totalLanes = TotalLanes > 0 ? TotalLanes : 2;
                int num = _ownerView._appHeight + 2;
                int height = num * totalLanes;
                if (height < DayView.DayHeaderHeight)
                    height = DayView.DayHeaderHeight;
                if (Height != height)
                    Height = height;
            }
        }

        protected override void AlignChildren(Graphics g)
        {
            if (!_ownerView.Owner.IsInView(this))
                return;
            Size size = ContentBounds.Size;
            if (size.Height > 0 && size.Width > 0)
            {
                int count = Children.Count;
                // The last child is skipped, which in an arrow cell is the arrow. It keeps its own
                // width while the entries are stretched to the content width.
                for (int i = 0; i < count - 1; ++i)
                {
                    Element child = Children[i];
                    if (child.Visible)
                    {
                        // Set width according to parent's width
                        Rectangle bounds = child.Bounds;
                        bounds.Width = size.Width;
                        child.SetBounds(g, bounds);
                    }
                }
            }
        }

        /// <summary>
        /// Focusing an entry in an unselected cell selects the cell's day range in the enclosing
        /// WeekMonthGrid, if there is one.
        /// </summary>
        private void OnAppointmentGotFocus(object sender, EventArgs e)
        {
            if (Selected == false)
            {
                WeekMonthGrid WeekMonthGrid = (WeekMonthGrid)base.GetParentOfType(typeof(WeekMonthGrid));
                if (WeekMonthGrid != null)
                {
                    WeekMonthGrid.CheckDays(Start, this.End);
                }
            }
        }
        /// <summary>
        /// The cell is shaded by the first entry that is all-day or longer than a day and whose
        /// status is non-null, not Free, and not a transparent brush. The styles are cloned only
        /// when that status object changes, so the shared base styles are never modified. Setting
        /// Selected to its own value applies the new style right away. When no such entry exists,
        /// the status is cleared and the base styles are restored.
        /// </summary>
        private void UpdateStatusStyle()
        {
            int count = Appointments.Count;
            for (int i = 0; i < count; i++)
            {
                AppElement appElement = Appointments[i];
                if (appElement != null)
                {
                    C1.MisaVia.Status busyStatus = appElement.Appointment.BusyStatus;
                    if (appElement.Appointment.AllDayEvent || (appElement.Appointment.Duration.TotalDays > 1.0))
                    {
                        if (busyStatus != null && busyStatus.StatusType != C1.MisaVia.StatusTypeEnum.Free && busyStatus.Brush.Style != C1.MisaVia.C1BrushStyleEnum.Transparent)
                        {
                            if (!ReferenceEquals(_status, busyStatus))
                            {
                                _status = busyStatus;
                                if (_highlightStatus)
                                {
                                    this._currentStyle = this._style.Clone();
                                    ScheduleTheme.CombineBackground(this._currentStyle, busyStatus, false);
                                    this._currentActiveStyle = this._activeStyle.Clone();
                                    ScheduleTheme.CombineBackground(this._currentActiveStyle, busyStatus, false);
                                    Selected = Selected;
                                }
                            }

                            return;
                        }
                    }
                }
            }
            _status = null;
            if (_highlightStatus)
            {
                this._currentStyle = this._style;
                this._currentActiveStyle = this._activeStyle;
                Selected = Selected;
            }
        }
    }
    internal class CoveredElementsList : List<CoveredElement>
    {
        internal CoveredElementsList() : base()
        {
        }

        /// <summary>
        /// Gives the highest lane count among the cells, or -1 when the list is empty.
        /// </summary>
        internal int TotalLanes
        {
            get
            {
                int result = -1;
                for (int i = 0; i < this.Count; i++)
                {
                    int totalLanes = this[i].TotalLanes;
                    if (totalLanes > result)
                        result = totalLanes;
                }
                return result;
            }
        }

        /// <summary>
        /// The chosen lane is marked busy in every covered cell. This is what keeps a multi-day
        /// entry on one row across days.
        /// </summary>
        private int AssignBusyLane(C1.MisaVia.Appointment appointment)
        {
            int lane = FindFreeLane(appointment);
            for (int i = 0; i < this.Count; i++)
            {
                this[i].SetBusyLane(lane);
            }
            return lane;
        }

        private void AddFreeLane(C1.MisaVia.Appointment appointment)
        {
            int lane = FindFreeLane(appointment);
            for (int i = 0; i < this.Count; i++)
            {
                this[i].AddLane(lane);
            }
        }

        /// <summary>
        /// Returns the lowest lane index that no cell in the list reports as busy for this
        /// appointment. If every lane up to TotalLanes is busy, it returns TotalLanes, which starts
        /// a new lane. For an empty list, TotalLanes is -1, so the result is -1.
        /// </summary>
        private int FindFreeLane(C1.MisaVia.Appointment appointment)
        {
            int result = TotalLanes;
            for (int i = 0; i < result; i++)
            {
                bool busyLane = true;
                for (int j = 0; j < this.Count; j++)
                {
                    if (this[j].IsBusyLane(i, appointment))
                    {
                        busyLane = false;
                        break;
                    }
                }
                if (busyLane)
                {
                    result = i;
                    break;
                }
            }
            return result;
        }


        /// <summary>
        /// Passes the highest existing lane index, TotalLanes minus one, to AddLane on every cell.
        /// When no cell has lanes, it does nothing.
        /// </summary>
        private void AddLastLane()
        {
            int totalLanes = TotalLanes;
            if (totalLanes > 0)
            {
                int num = this.Count;
                totalLanes--;
                for (int i = 0; i < num; i++)
                {
                    this[i].AddLane(totalLanes);
                }
            }
        }

        /// <summary>
        /// Builds the map from each appointment to every visible cell it covers, so that one
        /// multi-day entry can occupy the same row in each of those cells. Cells with existing
        /// entries reuse their list, and a cell is never listed twice for the same appointment. The
        /// lanes of every visible cell are cleared first, so a call always rebuilds rows from
        /// scratch.
        /// </summary>
        internal static void CollectCoverElements(BaseGrid grid, AppointmentFilterEnum filter, ref SortedList<DateTime, CoveredElement> visibleIntervals, ref Dictionary<C1.MisaVia.Appointment, CoveredElementsList> coverElements)
        {
            foreach (CoveredElement coveredElement in visibleIntervals.Values)
            {
                coveredElement.ClearLanes();
                foreach (AppElement appElement in coveredElement.Appointments)
                {
                    C1.MisaVia.Appointment appointment = appElement.Appointment;
                    // Entries shorter than one day are skipped by the Event filter, and entries of
                    // a day or longer are skipped by the Appointment filter. An entry of exactly
                    // one day counts as long.
                    if (appointment.Duration < TimeSpan.FromDays(1.0))
                    {
                        if (filter == AppointmentFilterEnum.Event)
                        {
                            continue;
                        }
                    }
                    else if (filter == AppointmentFilterEnum.Appointment)
                    {
                        continue;
                    }
                    CoveredElementsList CoveredElementsList = null;
                    if (!coverElements.ContainsKey(appointment))
                    {
                        CoveredElementsList = new CoveredElementsList();
                        coverElements.Add(appointment, CoveredElementsList);
                    }
                    else
                    {
                        CoveredElementsList = coverElements[appointment];
                    }
                    if (!CoveredElementsList.Contains(coveredElement))
                    {
                        CoveredElementsList.Add(coveredElement);
                    }
                }
            }
            AssignLanes(grid, ref coverElements);
        }

          /// <summary>
          /// Runs in fixed passes. First, each appointment that has elements in the grid reserves a
          /// free lane in all of its cells. Next, each one takes a lane marked busy and stamps that
          /// number on its elements. Last, the top lane is added forward and then backward, so
          /// cells that share appointments end up with matching lane counts. Appointments that have
          /// no elements get no line number.
          /// </summary>
          private static void AssignLanes(BaseGrid grid, ref Dictionary<C1.MisaVia.Appointment, CoveredElementsList> coverElements)
        {
            Dictionary<C1.MisaVia.Appointment, List<AppElement>> appElementsMap = new Dictionary<C1.MisaVia.Appointment, List<AppElement>>();
            List<C1.MisaVia.Appointment> appointments = new List<C1.MisaVia.Appointment>(coverElements.Keys);
            for (int i = 0; i < appointments.Count; i++)
            {
                C1.MisaVia.Appointment appointment = appointments[i];
                List<AppElement> appElements = grid[appointment];
                if (appElements != null && appElements.Count > 0)
                {
                    coverElements[appointment].AddFreeLane(appointment);
                    appElementsMap.Add(appointment, appElements);
                }
            }
            foreach (C1.MisaVia.Appointment appointment in appElementsMap.Keys)
            {
                int lineNumber = coverElements[appointment].AssignBusyLane(appointment);
                foreach (AppElement appElement2 in appElementsMap[appointment])
                    appElement2.LineNumber = lineNumber;
            }
            for (int i = 0; i < appointments.Count; i++)
            {
                coverElements[appointments[i]].AddLastLane();
            }
            for (int i = appointments.Count - 1; i >= 0; i--)
            {
                coverElements[appointments[i]].AddLastLane();
            }
        }
    }

    internal class AppHost : BasePanel
    {
        private SortedList<DateTime, CoveredElement> _visibleSlots;
        private List<AppElement> _appointments;
        public AppHost(SortedList<DateTime, CoveredElement> visibleSlots, List<AppElement> appointments)
            : base()
        {
            Style = new C1.Framework.Style();
            Style.HorizontalAlignment = Alignment.Spread;
            Style.VerticalAlignment = Alignment.Spread;
            _appointments = appointments;
            _visibleSlots = visibleSlots;
        }

        public void Add(AppElement app)
        {
            if (!Children.Contains(app))
                Children.Add(app);
            foreach (CoveredElement CoveredElement in _visibleSlots.Values)
                CoveredElement.AddAppointment(app);
        }

        public void Remove(AppElement app)
        {
            Children.Remove(app);
            // A line number of -1 marks an entry that has no row until lanes are assigned again.
            app.LineNumber = -1;
            foreach (CoveredElement CoveredElement in _visibleSlots.Values)
            {
                CoveredElement.RemoveAppointment(app);
            }
        }

        /// <summary>
        /// Empties every visible cell and resets all row numbers. Entries are removed from Children
        /// only when allChildren is true.
        /// </summary>
        internal void Clear(bool allChildren)
        {
            foreach (CoveredElement CoveredElement in _visibleSlots.Values)
            {
                CoveredElement.ClearAppointments();
            }
            foreach (AppElement appElement in _appointments)
            {
                appElement.LineNumber = -1;
            }
            if (allChildren)
            {
                foreach (AppElement appElement in _appointments)
                {
                    Children.Remove(appElement);
                }
            }
        }
    }
#if OLDER_COPY // 501's UI/ThemesCollection.cs builds the fuller ThemesCollection

    /// <summary>
    /// In the designer, themes are held strongly. Otherwise they are held weakly, so unused themes
    /// can be reclaimed, and dead references are removed before most lookups.
    /// </summary>
    internal class ThemesCollection
    {
        private Dictionary<string, WeakReference> _themeRefs = new Dictionary<string, WeakReference>();
        private Dictionary<string, BaseTheme> _themes = new Dictionary<string, BaseTheme>();
        bool _collecting = false;
        bool _designMode;

        internal ThemesCollection()
        {
            // The design-time mode is read once, when the collection is created.
            _designMode = System.ComponentModel.LicenseManager.UsageMode == System.ComponentModel.LicenseUsageMode.Designtime ? true : false;
        }

        public List<Theme> ToList()
        {
            List<Theme> themes = new List<Theme>();
            if (_designMode)
            {
                themes.AddRange(_themes.Values);
            }
            else
            {
                Collect();
                lock (_themeRefs)
                {
                    foreach (var pair in _themeRefs)
                        if (pair.Value.IsAlive)
                            themes.Add((pair.Value.Target as BaseTheme));
                }
            }
            return themes;
        }
        public bool Contains(string name)
        {
            Collect();
            if (_designMode)
            {
                return _themes.ContainsKey(name);
            }
            return _themeRefs.ContainsKey(name);
        }
        public void Add(BaseTheme theme)
        {
            if (_designMode)
            {
                lock (_themes)
                {
                    // A duplicate name throws, because Dictionary.Add does not replace existing
                    // keys.
                    _themes.Add(theme.Name, theme);
                }
            }
            else
            {
                Collect();
                lock (_themeRefs)
                {
                    _themeRefs.Add(theme.Name, new WeakReference(theme));
                }
            }
        }
        public void Remove(BaseTheme theme)
        {
            Remove(theme.Name);
        }
        public void Remove(string name)
        {
            if (_designMode)
            {
                lock (_themes)
                {
                    _themes.Remove(name);
                }
            }
            else
            {
                if (_themeRefs.ContainsKey(name))
                {
                    lock (_themeRefs)
                    {
                        _themeRefs.Remove(name);
                    }
                }
                Collect();
            }
        }
        public BaseTheme this[string key]
        {
            get
            {
                if (_designMode)
                {
                    lock (_themes)
                    {
                        if (this._themes.ContainsKey(key))
                        {
                            return _themes[key];
                        }
                    }
                }
                else
                {
                    Collect();
                    lock (_themeRefs)
                    {
                        if (this._themeRefs.ContainsKey(key))
                        {
                            // This can return null if the theme was reclaimed after Collect ran.
                            return _themeRefs[key].Target as BaseTheme;
                        }
                    }
                }
                return null;
            }
        }
        public void Clear()
        {
            lock (_themeRefs)
            {
                _themeRefs.Clear();
            }
            lock (_themes)
            {
                _themes.Clear();
            }
        }

        /// <summary>
        /// The _collecting flag stops nested calls. Dead entries are gathered first and then
        /// removed, because a Dictionary cannot change while it is being enumerated.
        /// </summary>
        private void Collect()
        {
            if (_designMode || _collecting)
                return;
            _collecting = true;
            List<string> removeList = new List<string>();
            lock (_themeRefs)
            {
                foreach (var pair in _themeRefs)
                {
                    if (!pair.Value.IsAlive)
                        removeList.Add(pair.Key);
                }
                foreach (var name in removeList)
                {
                    _themeRefs.Remove(name);
                }
            }
            _collecting = false;
        }
    }
#endif
}
