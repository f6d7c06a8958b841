/*
 * Represents one appointment in a schedule view as a draggable, focusable docked panel. The
 * constructor stores the view, the appointment and the displayed time range, then calls
 * BuildChildren and UpdateContent. BuildChildren creates child elements for one of two layouts: an
 * all-day horizontal strip or a timed vertical block. UpdateContent then fills in colors, corners,
 * margins, time labels, busy-status styling and tooltip HTML from the appointment. RefreshLayout
 * rebuilds the children only when edge visibility or the all-day state has changed, and it always
 * re-runs UpdateContent. Drag, click, key and focus events go to the owning view, which handles
 * selection, dropping, resizing and editing.
 */
using System;
using System.Text;

using System.Drawing;
using System.Windows.Forms;

using C1.MisaVia;
using C1.Framework;
using C1.Win.MisaVia;

namespace C1.Win.MisaVia.UI
{
    /// <summary>
    /// Implements IToolTipElement, so the tooltip host reads ToolTipText from it. That text depends
    /// on the fit measurement done in PrepareLayout.
    /// </summary>
    internal class AppointmentElement : DragDockPanel, IToolTipElement
    {
        ViewLayoutBase _view;
        Appointment _appointment;
        /// <summary>
        /// Holds the HTML body built by UpdateContent. It is copied into _tooltip only when the
        /// plain text does not fit the panel.
        /// </summary>
        string _tooltipHtml;
        bool _showTimeRange;
        bool _showTimeLabels;
        /// <summary>
        /// Stays null until the first tooltip query or fit measurement. An empty string means the
        /// text fits, so no tooltip text is offered.
        /// </summary>
        string _tooltip;
        bool _selected;
        AppointmentPanel _panel;
        ValueElement _startLabel;
        ValueElement _endLabel;
        AppointmentEdgeElement _endEdge;
        AppointmentEdgeElement _startEdge;
        BusyStatusElement _statusBar;
        AppointmentDragElement _topHandle;
        AppointmentDragElement _bottomHandle;
        /// <summary>
        /// Holds the subject plus the parenthesized location, with no markup. BuildDisplayText sets
        /// it, and PrepareLayout uses it only to measure text size.
        /// </summary>
        string _plainText;
        /// <summary>
        /// These are private delegates with Add/Remove methods rather than public events. They are
        /// raised with this as sender and null event args.
        /// </summary>
        EventHandler _gotFocus;
        EventHandler _lostFocus;
        /// <summary>
        /// The displayed range can be narrower than the appointment itself. Comparing the two
        /// decides whether the start and end edges exist.
        /// </summary>
        DateTime _displayStart;
        DateTime _displayEnd;

        internal void AddGotFocusHandler(EventHandler handler)
        {
            _gotFocus += handler;
        }

        internal void RemoveGotFocusHandler(EventHandler handler)
        {
            _gotFocus -= handler;
        }

        internal void AddLostFocusHandler(EventHandler handler)
        {
            _lostFocus += handler;
        }

        internal void RemoveLostFocusHandler(EventHandler handler)
        {
            _lostFocus -= handler;
        }

        /// <summary>
        /// Recomputed by ComputeColors. When a flag is false, the element has no resize edge or
        /// handle on that side and draws its border open there.
        /// </summary>
        bool _hasStartEdge = true;
        bool _hasEndEdge = true;
        /// <summary>
        /// A value of -1 means no slot has been assigned.
        /// </summary>
        int _slotIndex = -1;
        /// <summary>
        /// True selects the horizontal strip layout with left/right edges. False selects the
        /// vertical block layout with top/bottom drag handles.
        /// </summary>
        bool _allDay = true;
        Color _borderColor = Color.Black;
        Color _darkColor = Color.Black;
        /// <summary>
        /// These color and radius values are only defaults. ComputeColors replaces them before any
        /// children are built.
        /// </summary>
        Color _gradientColor = Color.FromArgb(255, 160, 160, 160);
        int _cornerRadius = 3;
        int _innerCornerRadius = 2;

        /// <summary>
        /// All three inputs (view, display range, appointment) must be set before BuildChildren,
        /// because ComputeColors reads each of them. BuildChildren must also run before
        /// UpdateContent, which writes into the styles of _panel, _startLabel and _statusBar.
        /// </summary>
        internal AppointmentElement(
            ViewLayoutBase view,
            Appointment appointment,
            bool allDay, bool showTimeLabels, bool showTimeRange,
            DateTime start, DateTime end) :
        base(view)
        {
            _allDay = allDay;
            _view = view;
            _showTimeLabels = showTimeLabels;
            _showTimeRange = showTimeRange;
            SetDisplayStart(start);
            SetDisplayEnd(end);
            _appointment = appointment;
            ShowFocusRectangle = false;
            Focusable = true;
            HitTestable = true;
            BuildChildren();
            UpdateContent();
            SetDirty();
        }

        /// <summary>
        /// Derives three darker shades of the label color by subtracting a fixed amount from each
        /// channel, clamped at zero. For example, label (200,120,60) gives border (100,20,0), dark
        /// (40,0,0) and gradient (150,70,10). It also sets the inner corner radius from the theme
        /// radius: 6 becomes 4, 3 or 4 becomes one less, and 2 or less stays the same.
        /// </summary>
        private void ComputeColors()
        {
            // Uses <= and >=, so a displayed range that reaches or passes the appointment's
            // endpoint counts as having that edge. A range clipped inside the appointment does
            // not.
            _hasStartEdge = GetDisplayStart() <= _appointment.Start;
            _hasEndEdge = GetDisplayEnd() >= _appointment.End;
            Color labelColor = GetLabelColor();
            int r = Math.Max(0, labelColor.R - 100);
            int g = Math.Max(0, labelColor.G - 100);
            int b = Math.Max(0, labelColor.B - 100);
            _borderColor = Color.FromArgb(255, r, g, b);
            r = Math.Max(0, labelColor.R - 160);
            g = Math.Max(0, labelColor.G - 160);
            b = Math.Max(0, labelColor.B - 160);
            _darkColor = Color.FromArgb(255, r, g, b);
            r = Math.Max(0, labelColor.R - 50);
            g = Math.Max(0, labelColor.G - 50);
            b = Math.Max(0, labelColor.B - 50);
            _gradientColor = Color.FromArgb(255, r, g, b);
            _cornerRadius = _view.GetTheme().AppointmentCornerRadius;
            _innerCornerRadius = _cornerRadius;
            if (_cornerRadius > 4)
            {
                _innerCornerRadius -= 2;
                return;
            }
            if (_cornerRadius > 2)
                _innerCornerRadius--;
        }

        /// <summary>
        /// Falls back to white when the appointment has no label or the label's color is
        /// Color.Empty.
        /// </summary>
        private Color GetLabelColor()
        {
            if (_appointment.Label != null && !Color.Empty.Equals(_appointment.Label.Color))
                return _appointment.Label.Color;
            return Color.White;
        }

        /// <summary>
        /// Clears the children and rebuilds them for the current _allDay layout, and the two
        /// branches differ. All-day strips get left/right edges, two time labels and no word wrap.
        /// Timed blocks get a border, rounded corners, a busy bar, a spacer and top/bottom drag
        /// handles.
        /// </summary>
        private void BuildChildren()
        {
            ComputeColors();
            ClearChildren();
            Style = new Style();
            Style.BorderColor = SystemColors.ControlDarkDark;
            // The day-name font is the default. WeekMonthView uses the month grid header font
            // instead, and WeekView2 uses the week day header font.
            Font font = _view.GetTheme().DayViewDayName.Font;
            if (_view is WeekMonthView)
                font = _view.GetTheme().MonthViewGridHeader.Font;
            else if (_view is WeekView2)
                font = _view.GetTheme().WeekDayHeader.Font;
            // Edits below go to the object returned by Clone, not to the theme's Appointment style
            // itself.
            Style panelStyle = _view.GetTheme().Appointment.Clone();
            if (RightToLeft)
                panelStyle.Shadow = false;
            // Creates a Hot style when it is missing, so the next two lines can set its Shadow and
            // Font without a null reference.
            if (panelStyle.Hot == null)
                panelStyle.Hot = panelStyle.Clone();
            panelStyle.Hot.Shadow = panelStyle.Shadow = false;
            panelStyle.Hot.Font = panelStyle.Font = font;
            panelStyle.ForeColor = _view.GetTheme().Appointment.ForeColor;
            panelStyle.BackColor = Color.Transparent;
            // The third argument is false only for WeekMonthView.
            _panel = new AppointmentPanel(this, panelStyle, !(_view is WeekMonthView));
            Style.BackBrush = Brushes.White;
            if (IsAllDay())
            {
                if (_hasStartEdge)
                {
                    _startEdge = new AppointmentEdgeElement(this, true);
                    if (_view is TimeLineView2)
                    {
                        _startEdge.Style.Corners = new Corners(_innerCornerRadius, 0, _innerCornerRadius, 0);
                        _startEdge.Style.Border = _cornerRadius > 0 ? new Thickness(1) : new Thickness(0, 0, 1, 0);
                        _startEdge.Style.BorderColor = SystemColors.ControlDarkDark;
                    }
                    AddChild(_startEdge, DockStyle.Left);
                }
                else if (_view is TimeLineView2)
                {
                    _statusBar = new BusyStatusElement(this);
                    _statusBar.Style.Corners = new Corners(_innerCornerRadius, 0, _innerCornerRadius, 0);
                    _statusBar.Style.Border = _cornerRadius > 0 ? new Thickness(1) : new Thickness(0, 0, 1, 0);
                    _statusBar.Style.BorderColor = SystemColors.ControlDarkDark;
                    AddChild(_statusBar, DockStyle.Left);
                }
                if (_hasEndEdge)
                {
                    _endEdge = new AppointmentEdgeElement(this, false);
                    AddChild(_endEdge, DockStyle.Right);
                }
                // The start and end labels share one Style object, so the font and the ForeColor
                // set in UpdateContent apply to both.
                _startLabel = new ValueElement();
                _startLabel.Style = new Style();
                _startLabel.Style.Font = font;
                AddChild(_startLabel, DockStyle.Left);
                _endLabel = new ValueElement();
                _endLabel.Style = _startLabel.Style;
                AddChild(_endLabel, DockStyle.Right);
                panelStyle.WordWrap = false;
            }
            else
            {
                // Timed-block branch. Its drag handles exist only on sides whose edge is visible,
                // while the busy bar is always present.
                Style.Border = new Thickness(1);
                Style.Corners = new Corners(_cornerRadius);
                _startLabel = new ValueElement(" ");
                _startLabel.Style = new Style();
                if (_hasStartEdge)
                    _topHandle = new AppointmentDragElement(this, true);
                if (_hasEndEdge)
                    _bottomHandle = new AppointmentDragElement(this, false);
                panelStyle.Padding = new Thickness(4, 0, 0, 0);
                panelStyle.Hot.Padding = new Thickness(0);
                _statusBar = new BusyStatusElement(this);
                _statusBar.Style.Corners = new Corners(_innerCornerRadius, 0, _innerCornerRadius, 0);
                _statusBar.Style.Border = _cornerRadius > 0 ? new Thickness(1) : new Thickness(0, 0, 1, 0);
                _statusBar.Style.BorderColor = SystemColors.ControlDarkDark;
                AddChild(_statusBar, DockStyle.Left);
                ValueElement spacer = new ValueElement(" ");
                // The spacer shares the start label's Style, so it also picks up the ForeColor
                // assigned in UpdateContent.
                spacer.Style = _startLabel.Style;
                AddChild(spacer, DockStyle.Right);
                AddChild(_startLabel, DockStyle.Left);
                if (_hasStartEdge)
                    AddChild(_topHandle, DockStyle.Top);
                if (_hasEndEdge)
                    AddChild(_bottomHandle, DockStyle.Bottom);
            }
            // The panel is added last with Fill, after all edge and label children.
            AddChild(_panel, DockStyle.Fill);
            // The SizeAll cursor is set only when the owner allows editing.
            if (GetView().GetOwner().AllowsEditing())
                Style.Cursor = _startLabel.Style.Cursor = Cursors.SizeAll;
        }

        /// <summary>
        /// Refreshes visual state from the current appointment data without rebuilding children. It
        /// expects the children for the current _allDay layout to already exist, and null checks on
        /// _statusBar, _startEdge and the handles cover the parts a layout lacks.
        /// </summary>
        private void UpdateContent()
        {
            // Re-run on each call because the label color, theme or times may have changed since
            // the children were built.
            ComputeColors();
            _tooltipHtml = "";
            CalendarInfo calendarInfo = _appointment.ParentCollection.CalendarInfo;
            Color labelColor = GetLabelColor();
            Style hotStyle = _panel.Style.Hot;
            Style.BackColor = labelColor;
            hotStyle.BackColor = labelColor;
            Style.BackColor2 = _gradientColor;
            Style.GradientMode = GradientMode.Vertical;
            if (IsAllDay())
            {
                Style.Shadow = false;
                // A margin unit is 1 only when that edge exists and the view is not TimeLineView2.
                // For example, an all-day event with both edges in a day view gets
                // Thickness(2,0,4,0). A timed appointment clipped at its start gets
                // Thickness(0,0,4,0).
                int startMargin = !_hasStartEdge || _view is TimeLineView2 ? 0 : 1;
                int endMargin = !_hasEndEdge || _view is TimeLineView2 ? 0 : 1;
                _startLabel.Style.ForeColor = _darkColor;
                if (_appointment.AllDayEvent)
                {
                    Style.Margins = new Thickness(startMargin * 2, 0, endMargin * 4, 0);
                }
                else
                {
                    Style.Margins = new Thickness(startMargin * 6, 0, endMargin * 4, 0);
                    // A timed appointment shown in the all-day strip gets its start-end time
                    // range, formatted and lowercased, at the top of the tooltip, followed by a
                    // line break.
                    _tooltipHtml = _tooltipHtml + string.Format(calendarInfo.CultureInfo,
                        "{0:" + calendarInfo.TimeFormatString + "}-{1:" + calendarInfo.TimeFormatString + "} ",
                        _appointment.Start, _appointment.End).ToLower() + "<br>";
                }
                // Corners are rounded only on sides where the appointment actually starts or ends,
                // so clipped strips appear to continue.
                if (_hasStartEdge && _hasEndEdge)
                    Style.Corners = new Corners(_cornerRadius);
                else if (_hasStartEdge)
                    Style.Corners = new Corners(_cornerRadius, 0, _cornerRadius, 0);
                else if (_hasEndEdge)
                    Style.Corners = new Corners(0, _cornerRadius, 0, _cornerRadius);
                else
                    Style.Corners = new Corners(0);
                _tooltipHtml += BuildDisplayText();
                // Cleared on every call so a value from an earlier refresh does not persist when
                // the conditions below no longer hold.
                _endLabel.Value = "";
                if (_appointment.AllDayEvent)
                {
                    _startLabel.Value = " ";
                }
                else if (_showTimeLabels)
                {
                    if (_hasStartEdge)
                    {
                        // Shows a time range only when ranges are enabled, the duration is nonzero
                        // and the appointment ends on its start date. Otherwise it shows only the
                        // start time.
                        if (_showTimeRange && _appointment.Start != _appointment.End && _appointment.Start.Date == _appointment.EndDate)
                            _startLabel.Value = string.Format(calendarInfo.CultureInfo,
                                "{0:" + calendarInfo.TimeFormatString + "}-{1:" + calendarInfo.TimeFormatString + "} ",
                                _appointment.Start, _appointment.End).ToLower();
                        else
                            _startLabel.Value = string.Format(calendarInfo.CultureInfo,
                                "{0:" + calendarInfo.TimeFormatString + "} ",
                                _appointment.Start).ToLower();
                    }
                    // The end time is shown only when the end edge is visible and the appointment
                    // crosses a date boundary.
                    if (_hasEndEdge && _appointment.Start.Date != _appointment.EndDate)
                        _endLabel.Value = string.Format(calendarInfo.CultureInfo,
                            "{0:" + calendarInfo.TimeFormatString + "} ",
                            _appointment.End).ToLower();
                }
            }
            else
            {
                // In right-to-left mode, Shadow keeps the value set by BuildChildren instead of
                // the theme's value.
                if (!RightToLeft)
                    Style.Shadow = _view.GetTheme().Appointment.Shadow;
                _startLabel.Style.ForeColor = _darkColor;
                _tooltipHtml += BuildDisplayText();
                // Timed blocks show no time text in the start label.
                _startLabel.Value = "";
            }
            // Busy-status styling applies only when the status has a nonzero color.
            if (_appointment.BusyStatus != null && !ColorUtil.IsZeroColor(_appointment.BusyStatus.Color))
            {
                if (_statusBar != null)
                {
                    // Outside the timeline view, a Busy status shows a transparent 2-pixel bar.
                    // Other statuses, and every status in the timeline view, get a 6-pixel bar
                    // filled with the status brush.
                    if (!(_view is TimeLineView2) && GetAppointment().BusyStatus.StatusType == StatusTypeEnum.Busy)
                    {
                        _statusBar.Style.BackBrush = Brushes.Transparent;
                        _statusBar.Style.BorderColor = Color.Transparent;
                        _statusBar.Width = 2;
                    }
                    else
                    {
                        _statusBar.Style.BackBrush = _appointment.BusyStatus.Brush.Brush;
                        _statusBar.Style.BorderColor = _gradientColor;
                        _statusBar.Width = 6;
                    }
                }
                else if (_view is TimeLineView2 && _startEdge != null)
                {
                    _startEdge.Style.BackBrush = _appointment.BusyStatus.Brush.Brush;
                    _startEdge.Style.BorderColor = _gradientColor;
                    _startEdge.Width = 6;
                }
            }
            // Reapplies selection from the view's selected list, which also resets border color
            // and thickness.
            SetSelected(_view.selectedAppointments.Contains(_appointment));
            _panel.RefreshAppearance();
            // Checks the start side first. If the view reports a resize in progress, the newly
            // built edge or handle for that side is prepared for the drag.
            if (_hasStartEdge && _view.IsResizingStart(_appointment))
            {
                if (_startEdge != null)
                    _startEdge.PrepareDrag();
                else if (_topHandle != null)
                    _topHandle.PrepareDrag();
            }
            else if (_hasEndEdge && _view.IsResizingEnd(_appointment))
            {
                if (_endEdge != null)
                    _endEdge.PrepareDrag();
                else if (_bottomHandle != null)
                    _bottomHandle.PrepareDrag();
            }
            // The panel is not marked dirty while a drag is in progress.
            if (!IsDragging())
                _panel.SetDirty();
        }

        public bool IsAllDay()
        {
            return _allDay;
        }

        public DateTime GetDisplayStart()
        {
            return _displayStart;
        }

        public void SetDisplayStart(DateTime value)
        {
            _displayStart = value;
        }

        public DateTime GetDisplayEnd()
        {
            return _displayEnd;
        }

        public void SetDisplayEnd(DateTime value)
        {
            _displayEnd = value;
        }

        internal int GetSlotIndex()
        {
            return _slotIndex;
        }

        internal void SetSlotIndex(int value)
        {
            _slotIndex = value;
        }

        public Appointment GetAppointment()
        {
            return _appointment;
        }

        /// <summary>
        /// Returns tip to show.
        /// </summary>
        string IToolTipElement.ToolTipText
        {
            // On the first query, _tooltip is set to empty and the element is marked dirty and
            // invalidated, so PrepareLayout runs the fit measurement. Handlers of
            // BeforeAppointmentTooltipShow can then cancel the tooltip, which returns an empty
            // string, or replace its text.
            get 
            {
                if (_tooltip == null)
                {
                    _tooltip = String.Empty;
                    SetDirty();
                    Invalidate(true);
                }

                BeforeAppointmentTooltipShowEventArgs args = new BeforeAppointmentTooltipShowEventArgs(_appointment, _tooltip);
                _view.GetSchedule().OnBeforeAppointmentTooltipShow(args);
                if (args.Cancel)
                    return string.Empty;

                return args.Text;
            }
        }

        public bool HasStartEdge()
        {
            return _hasStartEdge;
        }

        public bool HasEndEdge()
        {
            return _hasEndEdge;
        }

        internal ViewLayoutBase GetView()
        {
            return _view;
        }

        internal bool IsSelected()
        {
            return _selected;
        }

        /// <summary>
        /// Selecting also moves focus here. On all-day strips, sides without an edge get zero
        /// border width. For example, a selected strip clipped at its start gets
        /// Thickness(0,2,2,2). Deselecting restores the normal border only when no drag is in
        /// progress.
        /// </summary>
        internal void SetSelected(bool selected)
        {
            _selected = selected;
            if (selected)
                Focus();
            int left = 1;
            int right = 1;
            if (_allDay)
            {
                left = _hasStartEdge ? 1 : 0;
                right = _hasEndEdge ? 1 : 0;
            }
            if (selected)
            {
                Style.BorderColor = Color.Black;
                Style.Border = new Thickness(left * 2, 2, right * 2, 2);
                // Removes the panel padding while selected, which offsets the thicker border.
                _panel.Style.Padding = new Thickness(0);
                return;
            }
            if (!IsDragging())
            {
                Style.BorderColor = _borderColor;
                Style.Border = new Thickness(left, 1, right, 1);
            }
        }

        /// <summary>
        /// Also sets _plainText as a side effect. A subject over 128 characters with none of the
        /// recognized tags is wrapped in a fixed-width word-wrapping div. In that case hasSubject
        /// stays false, so no line break is inserted before the location.
        /// </summary>
        private string BuildDisplayText()
        {
            StringBuilder sb = new StringBuilder();
            string subject = _plainText = _appointment.Subject;
            bool hasSubject = false;
            if (subject.Length > 128 && !ContainsMarkup(subject))
            {
                sb.Append("<div STYLE='word-wrap:break-word;width:480;'>");
                sb.Append(subject);
                sb.Append("</div>");
            }
            else if (subject.Length > 0)
            {
                hasSubject = true;
                sb.Append(subject);
            }
            string location = _appointment.Location;
            if (location.Length > 0)
            {
                // Parentheses are added before the length check, so the 130-character limit
                // corresponds to 128 characters of location text.
                location = "(" + location + ")";
                _plainText = _plainText + " " + location;
                if (location.Length > 130 && !ContainsMarkup(location))
                {
                    sb.Append("<div STYLE='word-wrap:break-word;width:480;'>");
                    sb.Append(location);
                    sb.Append("</div>");
                }
                else
                {
                    if (hasSubject)
                        sb.Append("<br>");
                    sb.Append(location);
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Only these three tags count as markup, so text containing other tags is treated as
        /// plain.
        /// </summary>
        private static bool ContainsMarkup(string text)
        {
            return text.Contains("<br>") || text.Contains("<div") || text.Contains("<span");
        }

        internal void SetShowTimeLabels(bool value)
        {
            _showTimeLabels = value;
        }

        /// <summary>
        /// Flags a rebuild when the edge flags no longer match whether the display range equals the
        /// appointment's endpoints. In DayView3, the all-day layout also flips when the appointment
        /// lasts 24 hours or more or is an all-day event; a 23-hour appointment stays timed. On a
        /// rebuild, the drag is ended, the children are rebuilt and the element is reselected. The
        /// drag restarts afterward only if it was active and the view is not already tracking a
        /// drag for this appointment.
        /// </summary>
        internal void RefreshLayout()
        {
            bool changed = (GetDisplayStart() == _appointment.Start) != _hasStartEdge || (GetDisplayEnd() == _appointment.End) != _hasEndEdge;
            if (_view is DayView3)
            {
                bool allDay = _appointment.Duration.TotalHours >= 24d || _appointment.AllDayEvent;
                if (_allDay != allDay)
                {
                    _allDay = allDay;
                    changed = true;
                }
            }
            if (changed)
            {
                bool dragging = IsDragging();
                EndDrag();
                BuildChildren();
                if (dragging && !_view.IsDragInProgress(_appointment))
                    base.BeginDrag(null);
                _view.SelectAppointment(this, true);
            }
            // Runs on every call, whether or not children were rebuilt, and the parent is then
            // marked dirty.
            UpdateContent();
            if (Parent != null)
                Parent.SetDirty(true);
        }

        /// <summary>
        /// Also resets the drag state of the left/right edge elements. The top/bottom handles are
        /// not reset here.
        /// </summary>
        internal override void EndDrag()
        {
            base.EndDrag();
            if (_startEdge != null)
                _startEdge.ResetDrag();
            if (_endEdge != null)
                _endEdge.ResetDrag();
        }

        /// <summary>
        /// Nulls every child reference so the null checks in UpdateContent and the drag code cannot
        /// reach elements from the previous layout.
        /// </summary>
        private void ClearChildren()
        {
            Children.Clear();
            _panel = null;
            _startLabel = null;
            _endLabel = null;
            _statusBar = null;
            _startEdge = null;
            _endEdge = null;
            _topHandle = null;
            _bottomHandle = null;
        }

        /// <summary>
        /// Sends the panel a single left-button click at (0,0).
        /// </summary>
        internal void SimulateClick()
        {
            _panel.OnClick(new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
        }

        internal void SetBackColor(Color color)
        {
            Style.BackColor = color;
        }

        internal void SetGradientBackColor(Color color)
        {
            Style.BackColor2 = color;
            Style.GradientMode = GradientMode.Vertical;
        }

        /// <summary>
        /// When the element is selected, draws small square handles at each existing edge. All-day
        /// strips get them vertically centered on the left and right; in right-to-left mode the
        /// sides swap. Timed blocks get them horizontally centered on the top and bottom. For
        /// example, with deflated bounds (10,20,100,30) and both edges, an all-day strip draws
        /// handles at (8,33) and (107,33).
        /// </summary>
        public override void RenderContent(Graphics g, Rectangle r)
        {
            base.RenderContent(RenderStyle, g, null, r);
            if (IsSelected() && (_hasStartEdge || _hasEndEdge))
            {
                r = RenderStyle.MarginsRtl.Deflate(r);
                int x = r.Location.X - 2;
                int y = r.Location.Y - 2;
                if (IsAllDay())
                {
                    bool leading = RightToLeft ? _hasEndEdge : _hasStartEdge;
                    bool trailing = RightToLeft ? _hasStartEdge : _hasEndEdge;
                    y += r.Height / 2;
                    if (leading)
                        DrawHandle(g, x, y);
                    if (trailing)
                    {
                        x += r.Width - 1;
                        DrawHandle(g, x, y);
                    }
                }
                else
                {
                    x += r.Width / 2;
                    if (_hasStartEdge)
                        DrawHandle(g, x, y);
                    if (_hasEndEdge)
                    {
                        y += r.Height - 1;
                        DrawHandle(g, x, y);
                    }
                }
            }
        }

        /// <summary>
        /// Fills a 4x4 white square at the given point and outlines it with a 1-pixel black pen.
        /// </summary>
        private static void DrawHandle(Graphics g, int x, int y)
        {
            Rectangle rect = new Rectangle(x, y, 4, 4);
            g.FillRectangle(Brushes.White, rect);
            using (Pen pen = new Pen(Color.Black, 1f))
            {
                g.DrawRectangle(pen, rect);
            }
        }

        /// <summary>
        /// Runs only while dirty and once the panel has a non-empty content size. It measures the
        /// plain text with word breaking inside that size. The HTML tooltip is used only when the
        /// text overflows in width or height; otherwise the tooltip is empty.
        /// </summary>
        protected override void PrepareLayout(Graphics g)
        {
            if (IsDirty)
            {
                Size size = _panel.ContentBounds.Size;
                if (!size.IsEmpty)
                {
                    Size textSize = TextRenderer.MeasureText(_plainText, _panel.Style.Font, size, TextFormatFlags.WordBreak);
                    _tooltip = textSize.Width > size.Width || textSize.Height > size.Height ? _tooltipHtml : string.Empty;
                }
            }
            // Keeps the end edge at least 2 pixels wide before the children are laid out.
            if (_endEdge != null && _endEdge.Width < 2)
                _endEdge.Width = 2;
            LayoutChildren(g);
        }

        /// <summary>
        /// Dropping and dragging are handled entirely by the view, using this element and the mouse
        /// location.
        /// </summary>
        protected override void OnDragDropped(Point location)
        {
            _view.OnAppointmentDropped(this, location);
        }

        protected override void OnDragMoved(Point location)
        {
            _view.OnAppointmentDragged(this, location);
        }

        /// <summary>
        /// After the base class starts a drag, the appointment enters edit mode. editStamp records
        /// the time under the mouse, snapped to a slot, and the element is selected.
        /// </summary>
        protected override void BeginDrag(MouseEventArgs e)
        {
            base.BeginDrag(e);
            if (IsDragging())
            {
                _appointment.BeginEdit();
                _appointment.editStamp = _view.SnapToSlot(_view.PointToDateTime(e.Location));
                _view.SelectAppointment(this, true);
            }
        }

        /// <summary>
        /// Reverts the appointment's edits and notifies the view before the base class clears its
        /// drag state.
        /// </summary>
        internal override void CancelDrag()
        {
            _appointment.CancelEdit();
            _view.CancelAppointmentDrag(_appointment);
            base.CancelDrag();
        }

        /// <summary>
        /// F2 starts editing only when the element is selected. Every other key goes to the view.
        /// The base handler runs in both cases.
        /// </summary>
        public override void OnKeyDown(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F2)
            {
                if (IsSelected())
                    _panel.BeginPendingEdit(false, true);
            }
            else
                _view.ProcessAppointmentKeyDown(this, e);
            base.OnKeyDown(e);
        }

        public override void OnDoubleClick(EventArgs e)
        {
            _panel.BeginPendingEdit(true, false);
        }

        /// <summary>
        /// Only raises the registered handler; the base method is not called.
        /// </summary>
        public override void OnGotFocus(EventArgs e)
        {
            if (_gotFocus != null)
                _gotFocus(this, null);
        }

        /// <summary>
        /// The first click selects the element. A left click on an already selected element that is
        /// not dragging starts a pending edit.
        /// </summary>
        public override void OnClick(EventArgs e)
        {
            MouseEventArgs me = e as MouseEventArgs;
            if (!_selected)
                _view.SelectAppointment(this, true);
            else if (!IsDragging() && me != null && me.Button == MouseButtons.Left)
                _panel.BeginPendingEdit(false, false);
            base.OnClick(e);
        }

        public override void OnLostFocus(EventArgs e)
        {
            // Selection is kept while dragging, while this element's editor is active, when the
            // view itself is not focused, or while the right mouse button is held.
            if (!IsDragging() && !GetView().IsEditorActive(this) && _view.Focused && Control.MouseButtons != MouseButtons.Right)
                _view.SelectAppointment(this, false);

            if (_lostFocus != null)
                _lostFocus(this, null);
        }

        /// <summary>
        /// For ScheduleViewBase3 views that handle the mouse-down, creates a mouse tracking timer
        /// if none exists. The drag continues whenever the base class allows it.
        /// </summary>
        protected override bool CanContinueDrag(MouseEventArgs e)
        {
            if (!base.CanContinueDrag(e))
                return false;
            if (_view is ScheduleViewBase3 && ((ScheduleViewBase3)_view).HandleMouseDown(e))
                DragTimer = DragTimer ?? new MouseTrackingTimer(this);
            return true;
        }

        /// <summary>
        /// Used for sorting. Two segments of the same appointment are ordered by display start.
        /// Different appointments are ordered by the schedule's AppointmentComparison. Two null
        /// elements compare equal.
        /// </summary>
        internal static int CompareAppointments(AppointmentElement first, AppointmentElement second)
        {
            if (first == null)
            {
                if (second != null)
                    return 1;
                return 0;
            }
            if (second == null)
                return 1;
            if (first.GetAppointment() == second.GetAppointment())
                return first.GetDisplayStart().CompareTo(second.GetDisplayStart());
            return first._view.GetSchedule().AppointmentComparison(first.GetAppointment(), second.GetAppointment());
        }
    }
}
