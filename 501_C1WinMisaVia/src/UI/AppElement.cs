/*
 * Draws one segment of an appointment inside a schedule view, covering Start to End, which may be
 * only part of the appointment. _first and _last record whether the segment holds the
 * appointment's own start or end. The constructor runs CreateElements to build docked child parts
 * (resize borders, status strip, time labels, text editor), then Initialize to fill in colors,
 * corners, margins and text. Refresh repeats Initialize and rebuilds the children only when the
 * segment's ends or its orientation change. Selection, dragging, keys and focus are passed to the
 * owning view, which holds the selected appointments and the drag state.
 */
using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using C1.Win.MisaVia;
using C1.MisaVia;
using C1.Framework;

namespace C1.Win.MisaVia.UI
{
    internal class AppElement : DraggablePanel, IToolTipElement
    {
        /// <summary>
        /// True when this segment starts at or before the appointment's start; only these segments
        /// get a start border and start grab handle. Recomputed by RefreshProperties.
        /// </summary>
        private bool _first;
        /// <summary>
        /// True when this segment ends at or after the appointment's end; only these segments get
        /// an end border and end grab handle.
        /// </summary>
        private bool _last;

        private BaseView _owner;
        private Appointment _appointment;
        private int _lineNumber;
        private string _text;
        private bool _showEndTime;
        private bool _showTime;
        private bool _isSelected;
        private bool _horizontal;
        private Color _borderColor;
        private Color _backColor;
        private Color _timeColor;

        /// <summary>
        /// Child parts built by CreateElements; any part the current layout doesn't use stays null,
        /// and later code relies on those null checks.
        /// </summary>
        private AppText _editor;
        private ValueElement _time, _timeEnd;
        private AppointmentBorderVertical _rightBorder, _leftBorder;
        private AppointmentStatus _status;
        private AppointmentBorder _topBorder, _bottomBorder;
        private int _corner;
        private int _smallCorner;
        /// <summary>
        /// Plain subject plus location, without markup, measured by ToolTipText to decide whether
        /// the text overflows the editor.
        /// </summary>
        private string _cachedText;

        internal event EventHandler GotFocus;
        internal event EventHandler LostFocus;

        internal AppElement(BaseView owner, Appointment appointment, bool horizontal, bool showTime, bool showEndTime, DateTime start, DateTime end)
            : base(owner)
		{
			_horizontal = horizontal;
			_first = _last = true;
            // Stays -1 until the LineNumber setter assigns a line.
            _lineNumber = -1;
            _owner = owner;
            _showTime = showTime;
            _showEndTime = showEndTime;
            // Start, End and _appointment must all be set before CreateElements, because
            // RefreshProperties compares them to compute _first and _last.
            Start = start;
            End = end;
            _appointment = appointment;
            // Placeholder colors and corner sizes; RefreshProperties replaces all of them from the
            // label color and theme.
            _borderColor = Color.Black;
            _timeColor = Color.Black;
            _backColor = Color.FromArgb(0xff, 0xA0, 0xA0, 0xA0);
            _corner = 3;
            _smallCorner = 2;
            ShowFocusRectangle = false;
            Focusable = true;
            HitTestable = true;
            // Order matters: Initialize styles _editor, _time and _timeEnd, which only exist after
            // CreateElements.
            CreateElements();
            Initialize();
            SetDirty();
        }

        /// <summary>
        /// Derives the colors from the label color (white when there is no label or it is empty) by
        /// subtracting a fixed amount from each channel, clamped at 0. For label (200,150,80):
        /// border (100,50,0), time text (40,0,0), gradient end (150,100,30).
        /// </summary>
        private void RefreshProperties()
        {
            _first = Start <= _appointment.Start;
            _last = End >= _appointment.End;

            Color c = (_appointment.Label != null && !(Color.Empty.Equals(_appointment.Label.Color))) ? _appointment.Label.Color : Color.White;
            int r = Math.Max(0, c.R - 100);
            int g = Math.Max(0, c.G - 100);
            int b = Math.Max(0, c.B - 100);
            _borderColor = Color.FromArgb(0xff, r, g, b);
            r = Math.Max(0, c.R - 160);
            g = Math.Max(0, c.G - 160);
            b = Math.Max(0, c.B - 160);
            _timeColor = Color.FromArgb(0xff, r, g, b);
            r = Math.Max(0, c.R - 50);
            g = Math.Max(0, c.G - 50);
            b = Math.Max(0, c.B - 50);
            _backColor = Color.FromArgb(0xff, r, g, b);
            _corner = _owner.Theme.AppointmentCornerRadius;
            // The small corner for status strips is 2 less than _corner above 4, 1 less at 3 or 4,
            // and equal at 2 or below: 6 gives 4, 3 gives 2, 2 gives 2.
            _smallCorner = _corner;
            if (_corner > 4)
            {
                _smallCorner -= 2;
            }
            else if (_corner > 2)
            {
                _smallCorner--;
            }
        }

        /// <summary>
        /// Rebuilds every child part for the current orientation and _first/_last state. Docking
        /// order is the add order, because LayoutChildren carves each docked child off the
        /// remaining rectangle in sequence.
        /// </summary>
        private void CreateElements()
        {
            // Must run before building: which borders exist and their corner sizes depend on
            // _first, _last and _corner.
            RefreshProperties();
            ClearElements();
            Style = new Framework.Style();
            Style.BorderColor = SystemColors.ControlDarkDark;
            // Font falls back from the theme's appointment font to a header font that depends on
            // the view type.
            Font timeFont = _owner.Theme.Appointment.Font;
            if (timeFont == null)
            {
                timeFont = _owner.Theme.DayViewDayName.Font;
                if (_owner is MonthView)
                {
                    timeFont = _owner.Theme.MonthViewGridHeader.Font;
                }
                else if (_owner is WeekView)
                {
                    timeFont = _owner.Theme.WeekDayHeader.Font;
                }
            }

            // All edits below are made on a clone of the theme's appointment style, not on the
            // theme's own style object.
            Framework.Style editorStyle = _owner.Theme.Appointment.Clone();
            if (RightToLeft)
            {
                editorStyle.Shadow = false;
            }
            
            // Hot must exist because the next lines set its shadow, font and padding.
            if (editorStyle.Hot == null)
            {
                editorStyle.Hot = editorStyle.Clone();
            }
            editorStyle.Hot.Shadow = editorStyle.Shadow = false;
            editorStyle.Hot.Font = editorStyle.Font = timeFont;
            editorStyle.Border = Framework.Thickness.Empty;
            editorStyle.ForeColor = editorStyle.ForeColor = _owner.Theme.Appointment.ForeColor;
            editorStyle.BackColor = Color.Transparent;
            _editor = new AppText(this, editorStyle, !(_owner is MonthView));
            Style.BackBrush = Brushes.White;
            if (Horizontal)
            {
                // Only the segment holding the appointment's start gets a left resize border. In a
                // timeline view with status shown, a continuation segment gets a status strip
                // there instead.
                if (_first)
                {
                    _leftBorder = new AppointmentBorderVertical(this, true);
                    if (_owner is TimeLineView && _owner.Schedule.ShowAppointmentStatus)
                    {
                        _leftBorder.Style.Corners = new Framework.Corners(_smallCorner, 0, _smallCorner, 0);
                        _leftBorder.Style.Border = _corner > 0 ? new Framework.Thickness(1) : new Framework.Thickness(0, 0, 1, 0);
                        _leftBorder.Style.BorderColor = SystemColors.ControlDarkDark;
                    }
                    AddChild(_leftBorder, DockStyle.Left);
                }
                else if (_owner is TimeLineView && _owner.Schedule.ShowAppointmentStatus)
                {
                   _status = new AppointmentStatus(this);

                    _status.Style.Corners = new Framework.Corners(_smallCorner, 0, _smallCorner, 0);
                    _status.Style.Border = _corner > 0 ? new Framework.Thickness(1) : new Framework.Thickness(0, 0, 1, 0);
                    _status.Style.BorderColor = SystemColors.ControlDarkDark;
                    AddChild(_status, DockStyle.Left);
                }
                if (_last)
                {
                    _rightBorder = new AppointmentBorderVertical(this, false);
                    AddChild(_rightBorder, DockStyle.Right);
                }
                // _time is docked left and _timeEnd right; they share one style object, so a font
                // or color change applies to both.
                _time = new ValueElement();
                _time.Style = new Framework.Style();
                _time.Style.Font = timeFont;
                AddChild(_time, DockStyle.Left);
                _timeEnd = new ValueElement();
                _timeEnd.Style = _time.Style;
                AddChild(_timeEnd, DockStyle.Right);

                // Horizontal segments keep the text on one line.
                editorStyle.WordWrap = false;
            }
            else
            {
                // Vertical layout: status strip outermost on the left, a spacer mirroring _time on
                // the right, then _time, then the top/bottom borders. Because these borders are
                // added last, they span only the width left between the side parts.
                Style.Border = new Framework.Thickness(1);
                Style.Corners = new Framework.Corners(_corner);
                _time = new ValueElement(" ");
                _time.Style = new Framework.Style();
                if (_first)
                {
                    _topBorder = new AppointmentBorder(this, true);
                }
                if (_last)
                {
                    _bottomBorder = new AppointmentBorder(this, false);
                }
                editorStyle.Padding = new Framework.Thickness(4, 0, 0, 0);
                editorStyle.Hot.Padding = new Framework.Thickness(0);
                // In vertical layout the status strip is created on every segment when status is
                // shown, whether or not it is the first.
                if (_owner.Schedule.ShowAppointmentStatus)
                {
                    _status = new AppointmentStatus(this);

                    _status.Style.Corners = new Framework.Corners(_smallCorner, 0, _smallCorner, 0);
                    _status.Style.Border = _corner > 0 ? new Framework.Thickness(1) : new Framework.Thickness(0, 0, 1, 0);
                    _status.Style.BorderColor = SystemColors.ControlDarkDark;
                    AddChild(_status, DockStyle.Left);
                }

                ValueElement ve2 = new ValueElement(" ");
                ve2.Style = _time.Style;
                AddChild(ve2, DockStyle.Right);
                AddChild(_time, DockStyle.Left);
                if (_first)
                {
                    AddChild(_topBorder, DockStyle.Top);
                }
                if (_last)
                {
                    AddChild(_bottomBorder, DockStyle.Bottom);
                }
            }
            AddChild(_editor, DockStyle.Fill);
			// When dragging is allowed, the body and the time label show the move cursor.
			if (Owner.Owner.AllowDrag)
            {
                Style.Cursor = _time.Style.Cursor = Cursors.SizeAll;
            }
        }

        /// <summary>
        /// Refills style and text from the appointment's current values. RefreshProperties runs
        /// again because Refresh can call this without CreateElements after the label or times
        /// changed.
        /// </summary>
        private void Initialize()
        {
            RefreshProperties();
            _text = "";
            CalendarInfo ci = _appointment.ParentCollection.CalendarInfo;
            Color c = (_appointment.Label != null && !(Color.Empty.Equals(_appointment.Label.Color))) ? _appointment.Label.Color : Color.White;
            // Background is a diagonal gradient from the label color to its darker _backColor.
            _editor.Style.Hot.BackColor = Style.BackColor = c;
            Style.BackColor2 = _backColor;
            Style.GradientMode = GradientMode.DiagonalDown;
            if (Horizontal)
            {
                Style.Shadow = false;
                // Outer margins apply only on ends that are the appointment's real ends, and never
                // in a timeline view. An all-day single segment gets (2,0,4,0); a timed one gets
                // (6,0,4,0).
                int lm = (_first && !(_owner is TimeLineView)) ? 1 : 0;
                int rm = (_last && !(_owner is TimeLineView)) ? 1 : 0;
                _time.Style.ForeColor = _timeColor;
                if (_appointment.AllDayEvent)
                {
                    Style.Margins = new Framework.Thickness(lm * 2, 0, rm * 4, 0);
                }
                else
                {
                    Style.Margins = new Framework.Thickness(lm * 6, 0, rm * 4, 0);
                    // For timed appointments the tooltip text starts with the start-end range,
                    // lowercased, followed by a line break.
                    _text += String.Format(ci.CultureInfo,
                        "{0:" + ci.TimeFormatString + "}-{1:" + ci.TimeFormatString + "} ",
                                           _appointment.Start,
                                           _appointment.End).ToLower() + "<br>";
                }
                // Only ends that are the appointment's real ends are rounded, and a middle segment
                // is square, so the segments of one appointment read as one shape.
                if (_first && _last)
                {
                    Style.Corners = new Framework.Corners(_corner);
                }
                else if (_first)
                {
                    Style.Corners = new Framework.Corners(_corner, 0, _corner, 0);
                }
                else if (_last)
                {
                    Style.Corners = new Framework.Corners(0, _corner, 0, _corner);
                }
                else
                {
                    Style.Corners = new Framework.Corners(0);
                }

                _text += GetAppointmentText();
                // Cleared on every pass so an end time from an earlier state doesn't linger.
                _timeEnd.Value = "";
                if (_appointment.AllDayEvent)
                {
                    _time.Value = " ";
                }
                else if (_showTime)
                {
                    if (_first)
                    {
                        // The first segment shows "start-end" when the end time is enabled, the
                        // duration isn't zero and Start.Date equals the appointment's EndDate.
                        // Otherwise it shows only the start.
                        if (_showEndTime && _appointment.Start != _appointment.End && _appointment.Start.Date == _appointment.EndDate)
                        {
                            _time.Value = String.Format(ci.CultureInfo,
                                "{0:" + ci.TimeFormatString + "}-{1:" + ci.TimeFormatString + "} ",
                                _appointment.Start,
                                _appointment.End).ToLower();
                        }
                        else
                        {
                            _time.Value = String.Format(ci.CultureInfo,
                                "{0:" + ci.TimeFormatString + "} ",
                                _appointment.Start).ToLower();
                        }
                    }
                    if (_last)
                    {
                        // The last segment shows the end time only when Start.Date differs from
                        // the appointment's EndDate.
                        if (_appointment.Start.Date != _appointment.EndDate)
                        {
                            _timeEnd.Value = String.Format(ci.CultureInfo,
                                "{0:" + ci.TimeFormatString + "} ",
                                _appointment.End).ToLower();
                        }
                    }
                }
            }
            else
            {
				if (!RightToLeft)
				{
					Style.Shadow = _owner.Theme.Appointment.Shadow;
				}
                _time.Style.ForeColor = _timeColor;
                _text += GetAppointmentText();
                _time.Value = "";
            }
            
            // A busy-status color paints the status strip, 6 pixels wide. Without a strip, it
            // paints the left border of a timeline first segment when status is shown.
            if (_appointment.BusyStatus != null && !C1.MisaVia.PlatformIndependenceHelper.IsEmptyColor(_appointment.BusyStatus.Color))
            {
                if( _status != null )
                {
                    _status.Style.BackBrush = _appointment.BusyStatus.Brush.Brush;
                    _status.Style.BorderColor = _backColor;
                    _status.Width = 6;
                }
                else if ((_owner is TimeLineView) && (_leftBorder != null) && _owner.Schedule.ShowAppointmentStatus)
                {
                    _leftBorder.Style.BackBrush = _appointment.BusyStatus.Brush.Brush; 
                    _leftBorder.Style.BorderColor = _backColor;
                    _leftBorder.Width = 6;
                }
            }

            // Selection is re-read from the owner's list so a rebuilt segment keeps its selected
            // border.
            Select(_owner._selectedApps.Contains(_appointment));
            _editor.Refresh();

            // CreateElements may have replaced the border elements. If the owner is mid-resize of
            // this appointment's start or end, the new border on that end resumes the drag.
            if (_first && _owner.IsStartDragging(_appointment))
            {
                if (_leftBorder != null)
                {
                   _leftBorder.ContinueDragging();
                }
				else if (_topBorder != null)
				{
					_topBorder.ContinueDragging();
				}
            }
            else if (_last && _owner.IsEndDragging(_appointment))
            {
                if (_rightBorder != null)
                {
                    _rightBorder.ContinueDragging();
                }
                else if (_bottomBorder != null)
                {
                    _bottomBorder.ContinueDragging();
                }
            }
            if (!Drag)
            {
                _editor.SetDirty();
            }
        }

        public bool Horizontal
        {
            get { return _horizontal; }
        }

        public DateTime Start
        {
            get;
            set;
        }

        public DateTime End
        {
            get;
            set;
        }

        internal int LineNumber
        {
            get { return _lineNumber; }
            set { _lineNumber = value; }
        }

        public Appointment Appointment
        {
            get { return _appointment; }
        }

        /// <summary>
        /// Returns the full _text only when _cachedText, word-wrapped within the editor's content
        /// size, is wider or taller than that size. It returns an empty string when the text fits
        /// and null when the editor has no size yet. The schedule's before-show event can then
        /// replace the text or cancel, which yields an empty string.
        /// </summary>
        public string ToolTipText
        {
            get
            {
                Size size = _editor.ContentBounds.Size;

                string str = null;
                if (!size.IsEmpty)
                {
                    Size size2 = TextRenderer.MeasureText(_cachedText, _editor.Style.Font, size, TextFormatFlags.WordBreak);
                    str = size2.Width > size.Width || size2.Height > size.Height ? _text : String.Empty;
                }
                var args = new BeforeAppointmentTooltipShowEventArgs(_appointment, str);
                _owner.Schedule.OnBeforeAppointmentTooltipShow(args);
                if (!args.Cancel)
                {
                    return args.Text;
                }
                return String.Empty;
            }
        }

        public bool First
        {
            get { return _first; }
        }

        public bool Last
        {
            get { return _last; }
        }

        internal BaseView Owner
        {
            get { return _owner; }
        }

        internal bool IsSelected
        {
            get { return _isSelected; }
        }

        /// <summary>
        /// A selected segment gets a black 2-pixel border and focus. In horizontal layout,
        /// continuation sides get no side border: a selected middle segment gets
        /// Thickness(0,2,0,2). While dragging, deselection leaves the border unchanged.
        /// </summary>
        internal void Select(bool select)
        {
            _isSelected = select;
            if (select)
            {
                Focus();
            }
            int lm = 1, rm = 1;
            if (_horizontal)
            {
                lm = _first ? 1 : 0;
                rm = _last ? 1 : 0;
            }
            if (select)
            {
                Style.BorderColor = Color.Black;
                Style.Border = new Framework.Thickness(lm * 2, 2, rm * 2, 2);
            }
            else if (!Drag)
            {
                Style.BorderColor = _borderColor;
                Style.Border = new Framework.Thickness(lm, 1, rm, 1);
            }
        }

        /// <summary>
        /// Builds the markup text: the subject, then "(location)" on a new line. Subject "Review"
        /// and location "Room 4" give "Review&lt;br&gt;(Room 4)", with _cachedText "Review (Room
        /// 4)". A plain subject over 128 characters, or location over 130 including parentheses, is
        /// wrapped in a fixed-width word-breaking div.
        /// </summary>
        private string GetAppointmentText()
        {
            StringBuilder sb = new StringBuilder();
            string sSubject = _cachedText = _appointment.Subject;
            // Stays false after a div-wrapped or empty subject, so no <br> is put before the
            // location in those cases.
            bool append = false;
            if (sSubject.Length > 128 && !IsHtml(sSubject))
            {
                sb.Append("<div STYLE='word-wrap:break-word;width:480;'>");
                sb.Append(sSubject);
                sb.Append("</div>");
            }
            else if (sSubject.Length > 0)
            {
                append = true;
                sb.Append(sSubject);
            }
            string sLocation = _appointment.Location;
            if (sLocation.Length > 0)
            {
                sLocation = "("+sLocation+")";
                _cachedText += " " + sLocation;
                if (sLocation.Length > 130 && !IsHtml(sLocation))
                {
                    sb.Append("<div STYLE='word-wrap:break-word;width:480;'>");
                    sb.Append(sLocation);
                    sb.Append("</div>");
                }
                else
                {
                    if (append)
                    {
                        sb.Append("<br>");
                    }
                    sb.Append(sLocation);
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Text already holding these tags is left unwrapped by GetAppointmentText.
        /// </summary>
        private static bool IsHtml(string str)
        {
            return str.Contains("<br>") || str.Contains("<div") || str.Contains("<span");
        }

        internal void SetShowTime(bool value)
        {
            _showTime = value;
        }

        /// <summary>
        /// Rebuilds the children when the segment's ends no longer match what _first/_last
        /// recorded. In a DayView it also rebuilds when orientation flips: 24 hours or more, or
        /// all-day, is horizontal, so stretching 23h to 25h rebuilds. Initialize always runs, and
        /// the parent is marked dirty.
        /// </summary>
        internal void Refresh()
        {
            bool needRecreate = (Start == _appointment.Start) != _first || (End == _appointment.End) != _last;
            if (_owner is DayView)
            {
                bool horizontal = _appointment.Duration.TotalHours >= 24 || _appointment.AllDayEvent;
                if (_horizontal != horizontal)
                {
                    _horizontal = horizontal;
                    needRecreate = true;
                }
            }
            if (needRecreate)
            {
                // The drag is ended before the rebuild because the border elements holding it are
                // about to be discarded. It is restarted afterwards unless the owner is resizing
                // this appointment.
                bool dragged = Drag;
                FinishDragging();
                CreateElements();
                if (dragged && !_owner.IsResizing(_appointment))
                {
                    // Calls the base method, not this class's override, so no second BeginEdit
                    // runs and the null event args are never read for a location.
                    base.StartDragging(null);
                }
                _owner.SelectAppointment(this, true);
            }
            Initialize();
            if (Parent != null)
            {
                Parent.SetDirty(true);
            }
        }

        /// <summary>
        /// Also clears drag state on the left and right borders, which can carry a resize drag.
        /// </summary>
        internal override void FinishDragging()
        {
            base.FinishDragging();
            if (_leftBorder != null)
            {
                _leftBorder.ClearDragging();
            }
            if (_rightBorder != null)
            {
                _rightBorder.ClearDragging();
            }
        }

        /// <summary>
        /// Nulls every part reference so absent parts in the new layout fail the null checks in
        /// Initialize, FinishDragging and LayoutChildren.
        /// </summary>
        private void ClearElements()
        {
            Children.Clear();
            _editor = null;
            _time = null;
            _timeEnd = null;
            _status = null;
            _leftBorder = null;
            _rightBorder = null;
            _topBorder = null;
            _bottomBorder = null;
        }

        /// <summary>
        /// Sends the editor a synthetic single left click at (0,0).
        /// </summary>
        internal void DoLeftClick()
        {
            _editor.OnClick(new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
        }

		internal void SetBackColor(Color value)
		{
			Style.BackColor = value;
		}

        /// <summary>
        /// Sets the gradient end color and re-applies the diagonal mode.
        /// </summary>
        internal void SetBackColor2(Color value)
        {
            Style.BackColor2 = value;
            Style.GradientMode = GradientMode.DiagonalDown;
        }

        #region Rendering

        /// <summary>
        /// After the base painting, a selected segment that holds an end gets 4x4 grab handles
        /// shifted by 2 so they straddle the edge. Horizontal content rect (10,20,100,30) with both
        /// ends gives handles at (8,33) and (107,33). In right-to-left, left and right handles
        /// swap.
        /// </summary>
        public override void RenderContent(Graphics g, Rectangle r)
        {
            base.RenderContent(RenderStyle, g, null, r);
            if (IsSelected)
            {
                if (_first || _last)
                {
                    r = RenderStyle.MarginsRtl.Deflate(r);
                    int x = r.Location.X - 2;
                    int y = r.Location.Y - 2;
                    if (Horizontal)
                    {
                        bool leftHandle = RightToLeft ? _last : _first;
                        bool rightHandle = RightToLeft ? _first : _last;
                        y += r.Height / 2;
                        if (leftHandle)
                        {
                            DrawGrabHandle(g, x, y);
                        }
                        if (rightHandle)
                        {
                            x += r.Width - 1;
                            DrawGrabHandle(g, x, y);
                        }
                    }
                    else
                    {
                        x += r.Width / 2;
                        if(_first)
                        {
                            DrawGrabHandle(g, x, y);
                        }
                        if (_last)
                        {
                            y += r.Height - 1;
                            DrawGrabHandle(g, x, y);
                        }
                    }
                }
            }
        }

        private static void DrawGrabHandle(Graphics g, int x, int y)
        {
            Rectangle r = new Rectangle(x, y, 4, 4);
            g.FillRectangle(Brushes.White, r);
            using (Pen p = new Pen(Color.Black, 1))
            {
                g.DrawRectangle(p, r);
            }
        }
        
        /// <summary>
        /// Borders are kept at least 2 pixels thick. Dirty children are measured first, then docked
        /// children take space in add order, each cut to fit what remains. Fill children get the
        /// leftover last. In a 100x40 rect, a 6-wide left strip, 5-wide right spacer and 5-wide
        /// time label leave x 11 to 95 for the rest.
        /// </summary>
        protected override void LayoutChildren(Graphics g)
        {
			if (_rightBorder != null && _rightBorder.Width < 2)
            {
				_rightBorder.Width = 2;
            }
			if (_topBorder != null && _topBorder.Height < 2)
            {
				_topBorder.Height = 2;
            }
			if (_bottomBorder != null && _bottomBorder.Height < 2)
            {
				_bottomBorder.Height = 2;
            }
            for (int i = Children.Count - 1; i >= 0; --i)
            {
                Element ce = Children[i];
                if (ce.Visible && ce.IsDirty)
                {
                    ce.Layout(g);
                }
            }
            SizeToContent(g, false, Size);
            Rectangle clientRect = ContentBounds;
            foreach (Element child in Children)
            {
                if (child.Visible)
                {
                    Rectangle cr = clientRect;
                    int h = Math.Min(child.Height, clientRect.Height);
                    int w = Math.Min(child.Width, clientRect.Width);
                    DockStyle side = base.GetDock(child);
                    // In right-to-left, left and right docking swap so the start side follows
                    // reading direction.
                    if (RightToLeft)
                    {
                        if (side == DockStyle.Left)
                        {
                            side = DockStyle.Right;
                        }
                        else if (side == DockStyle.Right)
                        {
                            side = DockStyle.Left;
                        }
                    }
                    switch (side)
                    {
                        case DockStyle.Fill:
                            // Fill children are skipped here and placed in the loop below, once
                            // all edges are taken.
                            continue;
                        case DockStyle.Top:
                            cr.Height = h;
                            clientRect.Y += h;
                            clientRect.Height -= h;
                            break;
                        case DockStyle.Bottom:
                            cr.Y = clientRect.Bottom - h;
                            cr.Height = h;
                            clientRect.Height -= h;
                            break;
                        case DockStyle.Left:
                            cr.Width = w;
                            clientRect.X += w;
                            clientRect.Width -= w;
                            break;
                        case DockStyle.Right:
                            cr.X = clientRect.Right - w;
                            cr.Width = w;
                            clientRect.Width -= w;
                            break;
                    }
                    child.SetBounds(g, cr);
                }
            }
            foreach (Element child in Children)
            {
                if (child.Visible && GetDock(child) == DockStyle.Fill)
                {
                    child.SetBounds(g, clientRect);
                }
            }
        }

        #endregion

        protected override void DragToPoint(Point point)
        {
            _owner.DragToPoint(this, point);
        }

        protected override void InterimDragToPoint(Point point)
        {
            _owner.InterimDragToPoint(this, point);
        }

        /// <summary>
        /// Only when the base actually starts a drag: opens an edit on the appointment so
        /// CancelDragging can revert it, records the date-time under the pointer as the drag start,
        /// and selects this segment.
        /// </summary>
        protected override void StartDragging(MouseEventArgs e)
        {
            base.StartDragging(e);
            if (Drag)
            {
                _appointment.BeginEdit();
                _appointment._dragStartValue = _owner.GetDateTime(_owner.GetLocation(e.Location));
                _owner.SelectAppointment(this, true);
            }
        }

        /// <summary>
        /// Reverts the appointment edit and has the owner redraw it before the base drag state is
        /// cleared.
        /// </summary>
        internal override void CancelDragging()
        {
            _appointment.CancelEdit();
            _owner.RefreshAppointment(_appointment);
            base.CancelDragging();
        }

        /// <summary>
        /// F2 starts editing only on a selected segment; every other key goes to the owner. The
        /// base handler runs in both cases.
        /// </summary>
        public override void OnKeyDown(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F2)
            {
                if (IsSelected)
                {
                    _editor.EnterEditMode(false, true);
                }
            }
            else
            {
                _owner.HandleAppKeyDown(this, e);
            }
            base.OnKeyDown(e);
        }

        public override void OnDoubleClick(EventArgs e)
        {
            _editor.EnterEditMode(true, false);
        }

        public override void OnGotFocus(EventArgs e)
        {
            if (GotFocus != null)
            {
                GotFocus(this, null);
            }
        }

        /// <summary>
        /// The first click selects; a left click on an already selected segment, when not dragging,
        /// enters edit mode.
        /// </summary>
        public override void OnClick(EventArgs e)
        {
            MouseEventArgs me = e as MouseEventArgs;
            if (!_isSelected)
            {
                _owner.SelectAppointment(this, true);
            }
            else if (!Drag && me != null && me.Button == MouseButtons.Left)
            {
                _editor.EnterEditMode(false, false);
            }
            base.OnClick(e);
        }

        public override void OnLostFocus(EventArgs e)
        {
            // Deselects only when not dragging, the owner doesn't count this segment as focused,
            // the owner control has focus, and the right mouse button isn't held, so a
            // right-button press keeps the selection.
            if (!Drag && !Owner.IsInFocus(this) && _owner.Focused && Control.MouseButtons != MouseButtons.Right)
            {
                _owner.SelectAppointment(this, false);
            }
            if (LostFocus != null)
            {
                LostFocus(this, null);
            }
        }

        /// <summary>
        /// When the base allows scrolling and a slots view scrolls, a scroll timer is created once
        /// and reused.
        /// </summary>
        protected override bool UpdateScrollPosition(MouseEventArgs e)
        {
            if (!base.UpdateScrollPosition(e))
            {
                return false;
            }
            if (_owner is SlotsView && ((SlotsView)_owner).UpdateScrollPosition(e))
            {
                _timer = _timer ?? new ScrollTimer(this);
            }
            return true;
        }

        /// <summary>
        /// Orders nulls first (two nulls compare equal). Segments of the same appointment sort by
        /// Start; otherwise the schedule's appointment comparison decides.
        /// </summary>
        internal static int Compare(AppElement x, AppElement y)
        {
            if (x == null)
            {
                if (y != null)
                {
                    return 1;
                }
                return 0;
            }
            else if (y == null)
            {
                return 1;
            }

            if (x.Appointment == y.Appointment)
            {
                return x.Start.CompareTo(y.Start);
            }
            Appointment appx = x.Appointment;
            Appointment appy = y.Appointment;
            return x._owner.Schedule.AppointmentComparison(appx, appy);
        }
    }
}
