/*
 * Draws and drives one segment of a calendar appointment inside a view, either as a horizontal bar
 * or as a vertical block. The constructor stores the segment's date range, then BuildElementsTree
 * creates the child elements (resize borders, status strip, time labels, text), and SetStyle fills
 * in colors, corners, margins, time labels, tooltip text and selection. SetRadiuses must run
 * before both, because it computes the _first/_last flags and derived colors they read. Refresh
 * rebuilds the tree when those flags or the orientation change, then restyles. Mouse, key and drag
 * events are handed to the owning view, which performs the actual selection, moving and resizing.
 */
using System;
using System.Drawing;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using C1.MisaVia;
using C1.Framework;
using C1.Win.MisaVia.Calendar;

namespace C1.Win.MisaVia.UI
{
    internal class AppElement : DraggablePanel, IToolTipElement
    {
        /// <summary>
        /// View that hosts this segment; it supplies the theme, the selected-appointment list, drag
        /// state and the schedule used by Compare.
        /// </summary>
        private BaseView _owner;
        private Appointment _appointment;
        /// <summary>
        /// The three flags below decide which time labels SetStyle writes; SetShowTime changes
        /// _showTime, but the labels change only on the next SetStyle.
        /// </summary>
        private bool _showEndTime;
        private bool _showTime;
        private bool _selected;
        /// <summary>
        /// Child element references are replaced on every BuildElementsTree and nulled by
        /// ClearElements, so any of them may be null depending on orientation and the _first/_last
        /// flags.
        /// </summary>
        private AppText _text;
        private ValueElement _startValue;
        private ValueElement _endValue;
        private AppointmentBorderVertical _endBorder;
        private AppointmentBorderVertical _startBorder;
        private AppointmentStatus _status;
        private AppointmentBorder _topBorder;
        private AppointmentBorder _bottomBorder;
        /// <summary>
        /// Subject plus location as plain text, written by Summary and measured by ToolTipText to
        /// decide whether the text overflows.
        /// </summary>
        private string _plainText;
        private string _toolTip;
        /// <summary>
        /// True when this segment contains the appointment's start (_first) or end (_last);
        /// recomputed in SetRadiuses from Start and End.
        /// </summary>
        private bool _first = true;
        private DateTime _start;
        private bool _last = true;
        private DateTime _end;
        private EventHandler _gotFocus;

        internal event EventHandler GotFocus
        {
            // Lock-free subscribe: read the current delegate, build the combined one, and store it
            // only if the field still holds what was read; otherwise retry with the newer value,
            // so a concurrent subscriber is never lost.
            add
            {
                var eh = _gotFocus;
                EventHandler h;
                do
                {
                    h = eh;
                    var h2 = (EventHandler) Delegate.Combine(h, value);
                    eh = Interlocked.CompareExchange(ref _gotFocus,
                        h2, h);
                }
                while (eh != h);
            }
            // Same compare-and-swap retry loop as add, using Delegate.Remove.
            remove
            {
                var eh = _gotFocus;
                EventHandler h;
                do
                {
                    h = eh;
                    var h2 = (EventHandler) Delegate.Remove(h, value);
                    eh = Interlocked.CompareExchange(ref _gotFocus,
                        h2, h);
                }
                while (eh != h);
            }
        }

        private EventHandler _lostFocus;
        internal event EventHandler LostFocus
        {
            add
            {
                var eh = _lostFocus;
                EventHandler h;
                do
                {
                    h = eh;
                    var h2 = (EventHandler) Delegate.Combine(h, value);
                    eh = Interlocked.CompareExchange(ref _lostFocus,
                        h2, h);
                }
                while (eh != h);
            }
            remove
            {
                var eh = _lostFocus;
                EventHandler h;
                do
                {
                    h = eh;
                    var h2 = (EventHandler) Delegate.Remove(h, value);
                    eh = Interlocked.CompareExchange(ref _lostFocus,
                        h2, h);
                }
                while (eh != h);
            }
        }

        /// <summary>
        /// -1 until a view assigns a row through LineNumber.
        /// </summary>
        private int _lineNumber = -1;
        private bool _horizontal = true;
        private Color _borderColor = Color.Black;
        private Color _timeForeColor = Color.Black;
        private Color _backColor2 = Color.FromArgb(255, 160, 160, 160);
        private int _cornerRadius = 3;
        private int _innerRadius = 2;
        internal AppElement(BaseView owner, Appointment appointment, bool horizontal, bool showTime, bool showEndTime, DateTime start, DateTime end)
            : base(owner)
        {
            _horizontal = horizontal;
            _owner = owner;
            _showTime = showTime;
            _showEndTime = showEndTime;
            // Start and End must be set before BuildElementsTree, because SetRadiuses compares
            // them with the appointment to set _first and _last.
            Start = start;
            End = end;
            _appointment = appointment;
            ShowFocusRectangle = false;
            Focusable = true;
            HitTestable = true;

            BuildElementsTree();
            SetStyle();
            SetDirty();
        }

        /// <summary>
        /// Derives the segment flags, the darker shades of the label color and the inner radius.
        /// Example: label color (200, 80, 30) gives border (100, 0, 0), time text (40, 0, 0) and
        /// gradient end (150, 30, 0); each channel is clamped at 0. The inner radius drops by 2
        /// above 4 and by 1 for 3 or 4: corner 6 gives 4, corner 3 gives 2, and 2 or less is kept
        /// unchanged.
        /// </summary>
        private void SetRadiuses()
        {
            _first = Start <= _appointment.Start;
            _last = End >= _appointment.End;

            var color = _appointment.Label != null && !Color.Empty.Equals(_appointment.Label.Color) ? _appointment.Label.Color : Color.White ;
            _borderColor = Color.FromArgb(255, Math.Max(0, color.R - 100), Math.Max(0, color.G - 100), Math.Max(0, color.B - 100));
            _timeForeColor = Color.FromArgb(255, Math.Max(0, color.R - 160), Math.Max(0, color.G - 160), Math.Max(0, color.B - 160));
            _backColor2 = Color.FromArgb(255, Math.Max(0, color.R - 50), Math.Max(0, color.G - 50), Math.Max(0, color.B - 50));
            _cornerRadius = _owner.Theme.AppointmentCornerRadius;
            _innerRadius = _cornerRadius;
            if (_cornerRadius > 4)
            {
                _innerRadius = _innerRadius - 2;
            }
            else
            {
                if (_cornerRadius > 2)
                {
                    _innerRadius--;
                }
            }
        }

        /// <summary>
        /// Rebuilds every child from scratch so that the borders and strips match the current
        /// orientation and the _first/_last flags.
        /// </summary>
        private void BuildElementsTree()
        {
            SetRadiuses();
            ClearElements();
            Style = new Style();
            Style.BorderColor = SystemColors.ControlDarkDark;
            // If the theme has no appointment font, the font of the view's own header style is
            // used, with the day-name font as the default.
            var font = _owner.Theme.Appointment.Font;
            if (font == null)
            {
                font = _owner.Theme.DayViewDayName.Font;
                if (_owner is MonthView)
                {
                    font = _owner.Theme.MonthViewGridHeader.Font;
                }
                else
                {
                    if (_owner is WeekView)
                    {
                        font = _owner.Theme.WeekDayHeader.Font;
                    }
                }
            }
            // The theme style is cloned, so the changes below affect only this element; Hot is
            // cloned too when absent so it can be assigned without a null check.
            var appStyle = _owner.Theme.Appointment.Clone();
            if (RightToLeft)
            {
                appStyle.Shadow = false;
            }
            if (appStyle.Hot == null)
            {
                appStyle.Hot = appStyle.Clone();
            }
            appStyle.Hot.Shadow = appStyle.Shadow = false;
            appStyle.Hot.Font = appStyle.Font = font;
            appStyle.Border = Thickness.Empty;
            appStyle.ForeColor = appStyle.ForeColor = _owner.Theme.Appointment.ForeColor;
            appStyle.BackColor = Color.Transparent;
            _text = new AppText(this, appStyle, !(_owner is MonthView));
            Style.BackBrush = Brushes.White;
            if (Horizontal)
            {
                // Only a segment holding the appointment's real start gets a start border (the
                // resize handle); in a TimeLineView a continuation segment gets a status strip in
                // that slot instead.
                if (_first)
                {
                    _startBorder = new AppointmentBorderVertical(this, true);
                    if (_owner is TimeLineView)
                    {
                        _startBorder.Style.Corners = new Corners(_innerRadius, 0, _innerRadius, 0);
                        _startBorder.Style.Border = _cornerRadius > 0 ? new Thickness(1) : new Thickness(0, 0, 1, 0);
                        _startBorder.Style.BorderColor = SystemColors.ControlDarkDark;
                    }
                    AddChild(_startBorder, DockStyle.Left);
                }
                else
                {
                    if (_owner is TimeLineView)
                    {
                        _status = new AppointmentStatus(this);
                        _status.Style.Corners = new Corners(_innerRadius, 0, _innerRadius, 0);
                        _status.Style.Border = _cornerRadius > 0 ? new Thickness(1) : new Thickness(0, 0, 1, 0);
                        _status.Style.BorderColor = SystemColors.ControlDarkDark;
                        AddChild(_status, DockStyle.Left);
                    }
                }

                if (_last)
                {
                    _endBorder = new AppointmentBorderVertical(this, false);
                    AddChild(_endBorder, DockStyle.Right);
                }

                // Time labels are docked at both ends; _endValue shares _startValue's Style
                // object, so the ForeColor set in SetStyle colors both.
                _startValue = new ValueElement();
                _startValue.Style = new Style();
                _startValue.Style.Font = font;
                AddChild(_startValue, DockStyle.Left);
                _endValue = new ValueElement();
                _endValue.Style = _startValue.Style;
                AddChild(_endValue, DockStyle.Right);
                appStyle.WordWrap = false;
            }
            else
            {
                Style.Border = new Thickness(1);
                Style.Corners = new Corners(_cornerRadius);
                // The single-space value keeps a narrow left gap; n2 below gives the same gap on
                // the right, sharing the style.
                _startValue = new ValueElement(" ");
                _startValue.Style = new Style();
                if (_first)
                {
                    _topBorder = new AppointmentBorder(this, true);
                }

                if (_last)
                {
                    _bottomBorder = new AppointmentBorder(this, false);
                }

                appStyle.Padding = new Thickness(4, 0, 0, 0);
                appStyle.Hot.Padding = new Thickness(0);
                // Vertical blocks always carry a status strip on the left, so busy-status coloring
                // in SetStyle always finds _status here.
                _status = new AppointmentStatus(this);
                _status.Style.Corners = new Corners(_innerRadius, 0, _innerRadius, 0);
                _status.Style.Border = _cornerRadius > 0 ? new Thickness(1) : new Thickness(0, 0, 1, 0);
                _status.Style.BorderColor = SystemColors.ControlDarkDark;
                AddChild(_status, DockStyle.Left);
                var n2 = new ValueElement(" ");
                n2.Style = _startValue.Style;
                AddChild(n2, DockStyle.Right);
                AddChild(_startValue, DockStyle.Left);
                if (_first)
                {
                    AddChild(_topBorder, DockStyle.Top);
                }

                if (_last)
                {
                    AddChild(_bottomBorder, DockStyle.Bottom);
                }
            }

            // The text fills whatever space the docked borders and labels leave.
            AddChild(_text, DockStyle.Fill);
            if (Owner.Owner.AllowDrag)
            {
                Style.Cursor = _startValue.Style.Cursor = Cursors.SizeAll;
            }
        }

        #region methods
        /// <summary>
        /// Nulling the fields matters because SetStyle and FinishDragging test them for null to
        /// learn which parts exist in the current tree.
        /// </summary>
        private void ClearElements()
        {
            this.Children.Clear();
            _text = null;
            _startValue = null;
            _endValue = null;
            _status = null;
            _startBorder = null;
            _endBorder = null;
            _topBorder = null;
            _bottomBorder = null;
        }


        /// <summary>
        /// Applies colors, margins, corners, tooltip and time text to the current tree, then
        /// re-applies selection and resumes any resize in progress on the freshly built borders.
        /// </summary>
        private void SetStyle()
        {
            SetRadiuses();
            _toolTip = "";
            var info = this._appointment.ParentCollection.CalendarInfo;
            var color = this._appointment.Label != null && !Color.Empty.Equals(this._appointment.Label.Color)  ? this._appointment.Label.Color : Color.White;
            Style.BackColor= _text.Style.Hot.BackColor= color;
            Style.BackColor2 = _backColor2;
            Style.GradientMode = GradientMode.Form;
            if (Horizontal)
            {
                Style.Shadow = false;
                // num and num2 are 1 only for a segment holding the start or end outside a
                // TimeLineView. Example: a timed single-day bar in a MonthView gets margins (6, 0,
                // 4, 0); a middle segment of a multi-day bar gets none.
                int num = ((!this._first ? false : !(this._owner is TimeLineView)) ? 1 : 0);
                var num2 = ((!this._last ? false : !(this._owner is TimeLineView)) ? 1 : 0);
                _startValue.Style.ForeColor = _timeForeColor;
                if (this._appointment.AllDayEvent)
                {
                    Style.Margins = new Thickness(num * 2, 0, num2 * 4, 0);
                }
                else
                {
                    Style.Margins = new Thickness(num * 6, 0, num2 * 4, 0);
                    // Timed appointments prefix the tooltip with a lower-cased start-end range
                    // formatted with the calendar's time format.
                    this._toolTip += string.Format(info.CultureInfo, "{0:" + info.TimeFormatString + "}-{1:" + info.TimeFormatString + "} ", this._appointment.Start, this._appointment.End).ToLower() + "<br>";
                }
                // Corners are rounded only on the sides where the appointment really begins or
                // ends, so adjacent segments join flat.
                if (this._first && this._last)
                {
                    Style.Corners = new Corners(_cornerRadius);
                }
                else
                {
                    if (this._first)
                    {
                        Style.Corners = new Corners(_cornerRadius, 0, _cornerRadius, 0);
                    }
                    else
                    {
                        if (this._last)
                        {
                            Style.Corners = new Corners(0, _cornerRadius, 0, _cornerRadius);
                        }
                        else
                        {
                            Style.Corners = new Corners(0);
                        }
                    }
                }
                this._toolTip += Summary();
                this._endValue.Value = "";
                if (this._appointment.AllDayEvent)
                {
                    _startValue.Value = " ";
                }
                else
                {
                    if (_showTime)
                    {
                        if (this._first)
                        {
                            // The first segment shows "start-end" only when end times are wanted,
                            // the duration is non-zero and the appointment ends on its start date;
                            // otherwise it shows the start time alone.
                            if ((this._showEndTime && this._appointment.Start != this._appointment.End) && (this._appointment.Start.Date == this._appointment.EndDate))
                            {
                                _startValue.Value = string.Format(info.CultureInfo, "{0:" + info.TimeFormatString + "}-{1:" + info.TimeFormatString + "} ", this._appointment.Start, this._appointment.End).ToLower();
                            }
                            else
                            {
                                _startValue.Value = string.Format(info.CultureInfo, "{0:" + info.TimeFormatString + "} ", this._appointment.Start).ToLower();
                            }
                        }
                        // The last segment of an appointment spanning several dates shows the end
                        // time on the right.
                        if (this._last && (this._appointment.Start.Date != this._appointment.EndDate))
                        {
                            this._endValue.Value = string.Format(info.CultureInfo, "{0:" + info.TimeFormatString + "} ", this._appointment.End).ToLower();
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
                _startValue.Style.ForeColor = _timeForeColor;
                this._toolTip += Summary();
                _startValue.Value = "";
            }
            // Busy status is drawn as a 6-pixel colored strip: in the status element when present,
            // otherwise on a TimeLineView start border.
            if ((this._appointment.BusyStatus != null) && !PlatformIndependenceHelper.IsEmptyColor(this._appointment.BusyStatus.Color))
            {
                if (_status != null)
                {
                    _status.Style.BackBrush = this._appointment.BusyStatus.Brush.Brush;
                    _status.Style.BorderColor = this._backColor2;
                    _status.Width = 6;
                }
                else
                {
                    if ((_owner is TimeLineView) && (_startBorder != null))
                    {
                        _startBorder.Style.BackBrush = this._appointment.BusyStatus.Brush.Brush;
                        _startBorder.Style.BorderColor = this._backColor2;
                        _startBorder.Width = 6;
                    }
                }
            }
            // Re-applies selection borders, since the style assignments above overwrite them.
            Select(_owner._selectedApps.Contains(_appointment));
            _text.Refresh();
            // If the owner reports a resize of this appointment in progress, the new border
            // element picks up the drag, so a rebuild during resizing does not drop it. Start
            // takes precedence over end.
            if (this._first && this._owner.IsStartDragging(this._appointment))
            {
                if (_startBorder != null)
                {
                    _startBorder.ContinueDragging();
                }
                else 
                {
                    if (_topBorder != null)
                    {
                        _topBorder.ContinueDragging();
                    }
                }
            }
            else if (this._last && this._owner.IsEndDragging(this._appointment))
            {
                if (_endBorder != null)
                {
                    _endBorder.ContinueDragging();
                }
                else   
                {
                    if (_bottomBorder != null)
                    {
                        _bottomBorder.ContinueDragging();
                    }
                }
            }
            if (!Drag)
            {
                _text.SetDirty();
            }
        }
        #endregion

        #region properties
        /// <summary>
        /// Fixed at construction; only Refresh in a DayView can change it.
        /// </summary>
        public bool Horizontal
        {
            get
            {
                return _horizontal;
            }
        }

        public DateTime Start
        {
            get
            {
                return _start;
            }
            set
            {
                _start = value;
            }
        }

        public DateTime End
        {
            get
            {
                return _end;
            }
            set
            {
                _end = value;
            }
        }

        internal int LineNumber
        {
            get
            {
                return _lineNumber;
            }
            set
            {
                _lineNumber = value;
            }
        }

        public Appointment Appointment
        {
            get
            {
                return _appointment;
            }
        }

        /// <summary>
        /// Builds the tooltip text on request. When the text area has a size, the plain text is
        /// measured with word wrapping; the full tooltip is offered only if it overflows, otherwise
        /// an empty string. With an empty area the description stays null. The schedule's
        /// BeforeAppointmentTooltipShow handlers may then replace or cancel it.
        /// </summary>
        public string ToolTipText
        {
            get
            {
                var contentSize = _text.ContentBounds.Size;
                string description = null;
                if (!contentSize.IsEmpty)
                {
                    var textSize = TextRenderer.MeasureText(this._plainText, _text.Style.Font, contentSize, TextFormatFlags.WordBreak);
                    description = (textSize.Width > contentSize.Width || textSize.Height > contentSize.Height) ? this._toolTip : string.Empty;
                }

                var args = new BeforeAppointmentTooltipShowEventArgs(this._appointment, description);
                _owner.Schedule.OnBeforeAppointmentTooltipShow(args);
                return args.Cancel ? string.Empty : args.Text;
            }
        }

        public bool First
        {
            get
            {
                return _first;
            }
        }

        public bool Last
        {
            get
            {
                return _last;
            }
        }

        internal BaseView Owner
        {
            get
            {
                return _owner;
            }
        }

        internal bool IsSelected
        {
            get
            {
                return _selected;
            }
        }
        #endregion


        /// <summary>
        /// Applies selection borders. Horizontal segments get no border on an open side. Example: a
        /// selected middle segment gets (0, 2, 0, 2), and unselected it gets (0, 1, 0, 1). While
        /// dragging, deselection leaves the border as it is.
        /// </summary>
        internal void Select(bool select)
        {
            _selected = select;
            if (select)
            {
                Focus();
            }

            var num = 1;
            var num2 = 1;
            if (_horizontal)
            {
                num = _first ? 1 : 0;
                num2 = _last ? 1 : 0;
            }
            if (select)
            {
                Style.BorderColor = Color.Black;
                Style.Border = new Thickness(num * 2, 2, num2 * 2, 2);
                _text.Style.Padding = new Thickness(0);
            }
            else
            {
                if (!Drag)
                {
                    Style.BorderColor = _borderColor;
                    Style.Border = new Thickness(num, 1, num2, 1);
                }
            }
        }

        /// <summary>
        /// Builds the HTML-like tooltip body and sets _plainText as a side effect. A subject longer
        /// than 128 characters without markup is wrapped in a fixed-width div; shorter non-empty
        /// subjects set the flag that inserts a &lt;br&gt; before the location. The location is
        /// parenthesized first, so the 130-character test counts the parentheses.
        /// </summary>
        private string Summary()
        {
            var sb = new StringBuilder();
            var subject = _plainText = _appointment.Subject;
            var emty = false;
            if ((subject.Length > 128) && !ContainsHtml(subject))
            {
                sb.Append("<div STYLE='word-wrap:break-word;width:480;'>");
                sb.Append(subject);
                sb.Append("</div>");
            }
            else if (subject.Length > 0)
            {
                emty = true;
                sb.Append(subject);
            }

            var location = _appointment.Location;
            if (location.Length > 0)
            {
                location = "(" + location + ")";
                _plainText = _plainText + " " + location;
                if ((location.Length > 130) && !ContainsHtml(location))
                {
                    sb.Append("<div STYLE='word-wrap:break-word;width:480;'>");
                    sb.Append(location);
                    sb.Append("</div>");
                }
                else
                {
                    if (emty)
                    {
                        sb.Append("<br>");
                    }

                    sb.Append(location);
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Detects only these three markup fragments; other tags count as plain text.
        /// </summary>
        private static bool ContainsHtml(string text)
        {
            return (text.Contains("<br>") || text.Contains("<div")) || text.Contains("<span");
        }

        internal void SetShowTime(bool value)
        {
            _showTime = value;
        }

        /// <summary>
        /// The local "same" is true when the segment's first/last status no longer matches the
        /// appointment. Example: if the appointment now starts earlier than this segment, Start ==
        /// appointment.Start is false while _first is true, so the tree is rebuilt.
        /// </summary>
        internal void Refresh()
        {
            var same = ((Start == _appointment.Start) != _first) || ((End == _appointment.End) != _last);
            if (_owner is DayView)
            {
                // In a DayView, appointments of 24 hours or more, or all-day ones, are drawn
                // horizontally; switching orientation forces a rebuild.
                var horizontal = _appointment.Duration.TotalHours >= 24.0 || _appointment.AllDayEvent;
                if (_horizontal != horizontal)
                {
                    _horizontal = horizontal;
                    same = true;
                }
            }

            if (same)
            {
                // The drag state is saved before FinishDragging clears it. A move is restarted
                // afterwards through the base method, because this class's StartDragging override
                // reads e.Location and e is null here.
                var dragging = Drag;
                FinishDragging();
                BuildElementsTree();
                if (dragging && !_owner.IsResizing(_appointment))
                {
                    base.StartDragging(null);
                }

                _owner.SelectAppointment(this, true);
            }

            // Restyling happens on every refresh, even without a rebuild, so text, colors and
            // selection follow the appointment's current values.
            SetStyle();
            if (Parent != null)
            {
                Parent.SetDirty(true);
            }
        }

        /// <summary>
        /// Clears the drag state on the left and right borders as well as on the panel itself.
        /// </summary>
        internal override void FinishDragging()
        {
            base.FinishDragging();
            if (_startBorder != null)
            {
                _startBorder.ClearDragging();
            }

            if (_endBorder != null)
            {
                _endBorder.ClearDragging();
            }
        }

        /// <summary>
        /// Simulates a single left click at (0, 0) on the text element.
        /// </summary>
        internal void DoLeftClick()
        {
            _text.OnClick(new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
        }

        internal void SetBackColor(Color value)
        {
            Style.BackColor = value;
        }

        /// <summary>
        /// Keeps the gradient mode that SetStyle uses, so the second color takes effect.
        /// </summary>
        internal void SetBackColor2(Color value)
        {
            Style.BackColor2 = value;
            Style.GradientMode = GradientMode.Form;
        }

        /// <summary>
        /// After normal rendering, a selected segment that holds the appointment's start or end
        /// gets small square markers at those ends. In right-to-left layout, horizontal markers
        /// swap sides. Example: content rect (10, 20, 100, 20), horizontal and both ends present:
        /// markers at (8, 28) and (107, 28).
        /// </summary>
        public override void RenderContent(Graphics g, Rectangle r)
        {
            base.RenderContent(RenderStyle, g, null, r);
            if (IsSelected && (_first || _last))
            {
                r = RenderStyle.MarginsRtl.Deflate(r);
                var x = r.Location.X - 2;
                var y = r.Location.Y - 2;
                if (Horizontal)
                {
                    var drawFirstSelectionMark = RightToLeft ? _last : _first;
                    var drawLastSelectionMark = RightToLeft ? _first : _last;
                    y += r.Height / 2;
                    if (drawFirstSelectionMark)
                    {
                        DrawSelectionMarker(g, x, y);
                    }

                    if (drawLastSelectionMark)
                    {
                        x += r.Width - 1;
                        DrawSelectionMarker(g, x, y);
                    }
                }
                else
                {
                    x += r.Width / 2;
                    if (_first)
                    {
                        DrawSelectionMarker(g, x, y);
                    }

                    if (_last)
                    {
                        y += r.Height - 1;
                        DrawSelectionMarker(g, x, y);
                    }
                }
            }
        }

        /// <summary>
        /// Draws a 4x4 white square with a black 1-pixel outline whose top-left corner is (x, y).
        /// </summary>
        private static void DrawSelectionMarker(Graphics graphics, int x, int y)
        {
            var rect = new Rectangle(x, y, 4, 4);
            graphics.FillRectangle(Brushes.White, rect);
            using (var pen = new Pen(Color.Black, 1f))
            {
                graphics.DrawRectangle(pen, rect);
            }
        }

        protected override void LayoutChildren(Graphics g)
        {
            // Forces the end border to at least 2 pixels wide before the base docking layout runs.
            var endBorder = this._endBorder;
            if ((endBorder != null) && (endBorder.Width < 2))
            {
                endBorder.Width = 2;
            }

            base.LayoutChildren(g);
        }

        protected override void DragToPoint(Point point)
        {
            _owner.DragToPoint(this, point);
        }

        protected override void InterimDragToPoint(Point point)
        {
            _owner.InterimDragToPoint(this, point);
        }

        /// <summary>
        /// The base decides whether a drag actually started. Only then is the appointment put into
        /// edit mode, so CancelDragging can revert it, and the date-time under the pointer is
        /// recorded as the drag origin.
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
        /// Reverts the appointment's edits and redraws it through the owner before the base clears
        /// the drag state.
        /// </summary>
        internal override void CancelDragging()
        {
            _appointment.CancelEdit();
            _owner.RefreshAppointment(_appointment);
            base.CancelDragging();
        }

        /// <summary>
        /// F2 starts in-place editing only when the segment is selected; all other keys go to the
        /// owner. The base handler runs in both cases.
        /// </summary>
        public override void OnKeyDown(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F2)
            {
                if (IsSelected)
                {
                    _text.EnterEditMode(false, true);
                }
            }
            else
            {
                this._owner.HandleAppKeyDown(this, e);
            }

            base.OnKeyDown(e);
        }

        public override void OnDoubleClick(EventArgs e)
        {
            _text.EnterEditMode(true, false);
        }

        /// <summary>
        /// Raises GotFocus with null event args and does not call the base handler.
        /// </summary>
        public override void OnGotFocus(EventArgs e)
        {
            var evh = _gotFocus;
            if (evh != null)
            {
                evh(this, null);
            }
        }

        /// <summary>
        /// The first click only selects; a later left click on an already selected segment that is
        /// not being dragged starts in-place editing.
        /// </summary>
        public override void OnClick(EventArgs e)
        {
            var me = e as MouseEventArgs;
            if (!_selected)
            {
                _owner.SelectAppointment(this, true);
            }
            else if (!Drag && me != null && me.Button == MouseButtons.Left)
            {
                _text.EnterEditMode(false, false);
            }

            base.OnClick(e);
        }

        public override void OnLostFocus(EventArgs e)
        {
            // Deselects only when not dragging, focus has left this element according to the
            // owner, the owner control still has focus, and the right mouse button is not held.
            if (((!Drag && !Owner.IsInFocus(this)) && _owner.Focused) && (Control.MouseButtons != MouseButtons.Right))
            {
                _owner.SelectAppointment(this, false);
            }

            var evh = _lostFocus;
            if (evh != null)
            {
                evh(this, null);
            }
        }

        /// <summary>
        /// After a successful base update, a scroll timer is created once, and only when the owner
        /// is a SlotsView that reports it scrolled; an existing timer is reused.
        /// </summary>
        protected override bool UpdateScrollPosition(MouseEventArgs e)
        {
            if (!base.UpdateScrollPosition(e))
            {
                return false;
            }

            var slotsView = _owner as SlotsView;
            if ((slotsView != null) && slotsView.UpdateScrollPosition(e))
            {
                _timer = _timer ?? new ScrollTimer(this);
            }
            return true;
        }

        /// <summary>
        /// Ordering for segment lists. A null x sorts after a non-null y, two nulls compare equal,
        /// and a null y also returns 1. Segments of the same appointment are ordered by their own
        /// start; different appointments use the schedule's comparison.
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

            if (y == null)
            {
                return 1;
            }

            if (x.Appointment == y.Appointment)
            {
                return x.Start.CompareTo(y.Start);
            }

            return x._owner.Schedule.AppointmentComparison(x.Appointment, y.Appointment);
        }
    }
}
