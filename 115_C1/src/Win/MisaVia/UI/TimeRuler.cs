/*
 * Builds and runs the time ruler beside a schedule view. A static factory turns the owner view's
 * days and time scale into a list of slot boundaries, then creates a VerticalRuler for a DayView
 * or a HorizontalRuler otherwise. The base class keeps those boundaries, the culture's AM/PM
 * designators and shared styles. It routes mouse presses and drags on the ruler into selection on
 * the view's first slots grid. Its constructor calls the abstract Calculate before the slot list
 * is stored, so subclasses size and style themselves there. VerticalRuler shows an hour column and
 * a minute column in a scrollable panel, labels only visible rows and places a current-time
 * marker.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using C1.Framework;
using C1.MisaVia;

namespace C1.Win.MisaVia.UI
{
	// base ruler class
	// ROWS - contains upper and lower ruler levels
	internal abstract class TimeRulerBase : GridPanel
	{
		#region Fields
		private bool _showWorkTimeOnly;
		protected CalendarInfo _calendarInfo;
		/// <summary>
		/// Slot start times in ascending order plus one trailing end boundary, so the number of
		/// cells is _slots.Count - 1; MinTime and MaxTime read its two ends.
		/// </summary>
		protected List<DateTime> _slots;
		protected ScheduleView _owner;
		protected BaseView _ownerView;
		protected TextElement _now;
		protected ScrollablePanel _slotsPanel;
		protected GridPanel _slotsGrid;
		protected Style _sHour;
		protected Style _sMinute;
		#endregion

		#region Factory
		// creates ruler for the specified view
		internal static TimeRulerBase CreateRuler(BaseView owner)
		{
			// Slots step by the time scale from the first day to the day after the last one. A
			// date not in the day list is skipped by jumping to its next midnight. A DayView uses
			// one placeholder day, so only its times of day matter.
			List<DateTime> slots = new List<DateTime>();
			TimeSpan timeScale = owner.TimeScale;
			List<DateTime> days = owner._days;
			if (owner is DayView)
			{
				days = new List<DateTime>();
				days.Add(DateTime.MinValue.AddDays(1));
			}
			CalendarInfo calendarInfo = owner.Owner.CalendarInfo;
			DateTime current = days[0];
			DateTime end = days[days.Count - 1].AddDays(1);
			// Work-time filtering applies only for scales under a day and when the start and end
			// of the working day differ.
			bool showWorkTimeOnly = timeScale.TotalDays < 1 && owner.Owner.ShowWorkTimeOnly
				&& calendarInfo.StartDayTime != calendarInfo.EndDayTime;
			if (showWorkTimeOnly)
			{
				// The working range widens to whole hours. StartDayTime 8:30 and EndDayTime 17:15
				// give 8:00 and 18:00. With a 30-minute scale the 7:30 slot is then dropped, while
				// 8:00 and 17:30 are kept.
				TimeSpan dayStart = new TimeSpan(calendarInfo.StartDayTime.Hours, 0, 0);
				TimeSpan dayEnd = calendarInfo.EndDayTime;
				dayEnd = new TimeSpan(dayEnd.Days, dayEnd.Minutes > 0 ? dayEnd.Hours + 1 : dayEnd.Hours, 0, 0);
				while (current < end)
				{
					if (!days.Contains(current.Date))
					{
						current = current.Date.AddDays(1);
					}
					else
					{
						DateTime next = current + timeScale;
						if (IsWorkTimeSlot(current, next, dayStart, dayEnd))
						{
							slots.Add(current);
						}
						current = next;
					}
				}
			}
			else
			{
				while (current < end)
				{
					if (!days.Contains(current.Date))
					{
						current = current.Date.AddDays(1);
					}
					else
					{
						DateTime next = current + timeScale;
						slots.Add(current);
						current = next;
					}
				}
			}
			// Appends the first boundary at or past the end date, which closes the last cell. In
			// work-time mode this is still that end date, not the end of working hours.
			slots.Add(current);
			if (owner is DayView)
			{
				return new VerticalRuler((DayView)owner, slots, showWorkTimeOnly);
			}
			return new HorizontalRuler((TimeLineView)owner, slots, showWorkTimeOnly);
		}

		// returns true if the slot intersects with working hours
		private static bool IsWorkTimeSlot(DateTime start, DateTime end, TimeSpan dayStart, TimeSpan dayEnd)
		{
			TimeSpan startTime = start.TimeOfDay;
			// In a normal range, a slot that ends exactly at the next date's midnight counts as
			// ending at 24:00; otherwise its end time of zero would fail the comparison.
			if (dayEnd > dayStart)
			{
				TimeSpan endTime = end.TimeOfDay;
				if (endTime.TotalMinutes == 0 && end.Date > start.Date)
				{
					endTime = endTime.Add(TimeSpan.FromDays(1));
				}
				return endTime > dayStart && startTime < dayEnd;
			}
			// When dayEnd is not after dayStart the working range wraps past midnight, so a slot
			// qualifies if it starts at or after dayStart or ends at or before dayEnd.
			return startTime >= dayStart || end.TimeOfDay <= dayEnd;
		}
		#endregion

		#region Ctor
		/// <summary>
		/// This is a default that Calculate can overwrite; field initializers run before the
		/// constructor body.
		/// </summary>
		protected int _appointmentMinHeight = 20;
		protected string _am = "";
		protected string _pm = "";

		protected TimeRulerBase(BaseView owner, List<DateTime> slots, int rows, int columns, bool showWorkTimeOnly)
			: base(rows, columns)
		{
			// Order matters here. _calendarInfo must be set before CalculateRuler reads its
			// culture. CalculateRuler dispatches to the subclass's Calculate before the subclass
			// constructor body runs. At that point _slots is not yet assigned.
			_ownerView = owner;
			_owner = _ownerView.Owner;
			// style
			this.Style = new Style();
			this.Style.BackColor = _owner.Schedule.BackColor;

			// calendar info
			_calendarInfo = _owner.CalendarInfo;

			// calculate ruler parameters
			CalculateRuler();

			// slots
			_slots = slots;

			// show work time only
			_showWorkTimeOnly = showWorkTimeOnly;

			// other stuff
			_slotsPanel = new ScrollablePanel();
			_slotsPanel.ScrollPositionChanged += new EventHandler(slotsPanel_ScrollPositionChanged);

			this.Focusable = true;
			this.HitTestable = true;
			this.ShowFocusRectangle = false;
		}
		#endregion

		#region Public Properties
		internal DateTime MinTime
		{
			get
			{
				return _slots[0];
			}
		}
		internal DateTime MaxTime
		{
            get
			{
				return _slots[_slots.Count - 1];
			}
		}
		internal bool ShowWorkTimeOnly
		{
			get { return _showWorkTimeOnly; }
		}
		internal List<DateTime> Slots
		{
			get
			{
				return _slots;
			}
		}
		internal int AppointmentMinHeight
		{
			get
			{
				return _appointmentMinHeight;
			}
		}
		#endregion
		#region Internal Functions
		public override void OnDoubleClick(EventArgs e)
		{
			_owner.Schedule.CreateAppointment();
			base.OnDoubleClick(e);
		}
		public override void OnMouseDown(System.Windows.Forms.MouseEventArgs e)
		{
			// A press of any button starts a new selection, and release or movement with the left
			// button extends it, so dragging along the ruler selects a range of slots.
			OnMouseDown(e, false);
			base.OnMouseDown(e);
		}
		public override void OnMouseUp(System.Windows.Forms.MouseEventArgs e)
		{
			if (e.Button == System.Windows.Forms.MouseButtons.Left)
			{
				OnMouseDown(e, true);
			}
			base.OnMouseUp(e);
		}
		public override void OnMouseMove(System.Windows.Forms.MouseEventArgs e)
		{
			if (e.Button == System.Windows.Forms.MouseButtons.Left)
			{
				OnMouseDown(e, true);
			}
			base.OnMouseMove(e);
		}
		private void OnMouseDown(System.Windows.Forms.MouseEventArgs e, bool IsContinue)
		{
			// The owner view is cast to SlotsView. Nothing happens if its first grid is not a
			// SlotsGrid or if the point maps to no slot, because GetTime then returns MinValue.
			SlotsGrid scheduleGrid = ((SlotsView)_ownerView).Grids[0] as SlotsGrid;
			if (scheduleGrid == null)
				return;
			DateTime date = GetTime(e);
			if (date <= DateTime.MinValue)
				return;
			CoveredElement element = scheduleGrid.GetDateTimeUI(date);
			scheduleGrid.ScheduleGroup.IsSelected = true;
			if (IsContinue)
				scheduleGrid.ContinueMouseSelection(element, e.Button);
			else
				scheduleGrid.StartMouseSelection(element, e.Button);
		}
		#endregion

		// rebuild, fill all elements
		internal abstract void Refresh();

		// return time by system coordinates
		internal abstract DateTime GetTime(Point point);

		internal abstract void CreateNow();
		#region Protected Functions

		protected abstract void Calculate();

		internal abstract void SetSlotsSize(int contentSize);

		private void CalculateRuler()
		{
			// The designators come from the calendar culture. An empty AM designator turns off
			// AM/PM handling in Refresh and makes Calculate size the minute column from "m0".
			DateTimeFormatInfo formatInfo = _calendarInfo.CultureInfo.DateTimeFormat;
			_am = formatInfo.AMDesignator;
			_pm = formatInfo.PMDesignator;
			Calculate();
		}

		// return time by mouse position
		private DateTime GetTime(System.Windows.Forms.MouseEventArgs e)
		{
			Point point = _ownerView.GetLocation(e.Location);
			return GetTime(point);
		}

		protected string GetHourString(TimeSpan time, string format, bool handleAMPM)
		{
			// Any h or H yields the hour, with two digits when "hh" or "HH" appears. Without an
			// uppercase H a 12-hour clock is used, so 13:00 gives "1", and with handleAMPM both
			// 0:00 and 12:00 give "12".
			if (format.ToLower().Contains("h"))
			{
				string numberFormat = format.ToLower().Contains("hh") ? "d2" : "d";
				int hours = time.Hours;
				if (!format.Contains("H"))
				{
					if (handleAMPM && (hours == 0 || hours == 12))
					{
						return "12";
					}
					if (hours > 12)
					{
						return (hours - 12).ToString(numberFormat);
					}
				}
				return hours.ToString(numberFormat);
			}
			return "";
		}

		protected string GetMinuteString(TimeSpan time, string format, bool handleAMPM)
		{
			if (format.Contains("m"))
			{
				// With AM/PM handling, exactly midnight and noon show the designator in place of
				// "00"; other times give two-digit minutes.
				if (handleAMPM)
				{
					double totalHours = time.TotalHours;
					if (totalHours == 0)
					{
						return _am;
					}
					if (totalHours == 12)
					{
						return _pm;
					}
				}
				return time.Minutes.ToString("d2");
			}
			return "";
		}

		#endregion

		void slotsPanel_ScrollPositionChanged(object sender, EventArgs e)
		{
			// The panel offset goes to the parent's ScrollPosition: Y for a DayView, and otherwise
			// X, with the parent cast to TimeLineView.
			if (this.Parent is DayView)
				((DayView)this.Parent).ScrollPosition = _slotsPanel.ScrollPosition.Y;
			else
				((TimeLineView)this.Parent).ScrollPosition = _slotsPanel.ScrollPosition.X;
		}

		internal void SetSlotsScrollPosition(Point point)
		{
			_slotsPanel.ScrollPosition = point;
		}
	}

	// vertical time rule for Day view
	// 2x1 grid
	internal class VerticalRuler : TimeRulerBase
	{
		#region Ctor
		internal VerticalRuler(DayView owner, List<DateTime> slots, bool showWorkTimeOnly)
			: base(owner, slots, 2, 1, showWorkTimeOnly)
		{
			// style
			this[0, 0].Element = new Element(_owner.Theme.TimeRuler);
			
			// Row 0 is a header cell. Row 1 holds the scrollable panel, which wraps a 1x2 grid of
			// hour and minute columns, each with one row per cell.
			_slotsGrid = new GridPanel(1, 2);
			_tHours = new UniformGrid(slots.Count - 1, 1);
			_tHours.Width = _tHourWidth;
			_tMinutes = new UniformGrid(slots.Count - 1, 1);
			_tMinutes.Width = _tMinuteWidth + 4;
			_slotsGrid[0, 0].Element = _tHours;
			_slotsGrid[0, 1].Element = _tMinutes;
			_slotsPanel.ContentElement = _slotsGrid;
			this[1, 0].Element = _slotsPanel;

			for (int i = 0; i < slots.Count - 1; i++)
			{
				// A cell whose next boundary falls on a whole hour is the last one of its hour. It
				// uses the padded styles, which keep the bottom border that Calculate strips from
				// _sHour for small scales, so the hour line is drawn.
				bool isHour = (slots[i + 1].TimeOfDay.Minutes % 60) == 0;
				_tHours[i, 0].Element = new TextElement(isHour ? _sHourPadded : _sHour);
				_tMinutes[i, 0].Element = new TextElement(isHour ? _sMinutePadded : _sMinute);
			}

			GridColumn col1 = this.Columns[0];
			int width;
			// The width comes from Calculate; the panel, the inner grid and the single column all
			// take it.
			_slotsPanel.Width = _slotsGrid.Width = width = this.Width;
			col1.Width = width;
            Refresh();
		}
		#endregion

		int _tHourWidth;
		int _tMinuteWidth;

		UniformGrid _tHours;
		UniformGrid _tMinutes;

		Style _sHourPadded;
		Style _sMinutePadded;

		// rebuild, fill all elements
		internal override void Refresh()
		{
			DateTime time;

			Rectangle scrollableRect = _owner.ScrollableRectangle;
			string formatH = Utils.ParseTimeFormatIntoTimePattern(_owner.Theme.TimeRuler.Format, _calendarInfo.CultureInfo);
			string formatH2 = string.IsNullOrEmpty(_owner.Theme.TimeRulerFormat2) ? "" : Utils.ParseTimeFormatIntoTimePattern(_owner.Theme.TimeRulerFormat2, _calendarInfo.CultureInfo);
			bool firstTime = false;
			TimeSpan lastTS = TimeSpan.Zero;

			for (int i = 0; i < _tMinutes.Rows.Count; i++)
			{
                time = _slots[i];
				TimeSpan timeT = time.TimeOfDay;
                TextElement tHourElm = (TextElement)_tHours[i, 0].Element;
                TextElement tMinuteElm = (TextElement)_tMinutes[i, 0].Element;

				tMinuteElm.Text = tHourElm.Text = "";

				// The first labelled row and every row on a whole hour use formatH. Later mid-hour
				// rows use the secondary format, which may be empty and so leave them blank.
				string format = (firstTime && (timeT.Minutes % 60) != 0) ? formatH2 : formatH;

				bool handleAMPM = !string.IsNullOrEmpty(_am) && format.EndsWith("t");

				if (!string.IsNullOrEmpty(format))
				{
					// intersect with visible region
					Rectangle rect = _owner.GetBounds(tMinuteElm);
					rect.Intersect(scrollableRect);
					// A row is labelled only when its visible part is over 10 pixels in both
					// directions, so off-screen rows stay blank until a later Refresh.
					if (rect.Width > 10 && rect.Height > 10)
					{
						tHourElm.Text = GetHourString(timeT, format, handleAMPM).ToLower();

						tMinuteElm.Text = GetMinuteString(timeT, format, handleAMPM).ToLower();
						if (!firstTime)
						{
							// The first visible labelled row always shows the designator in its
							// minute column.
							firstTime = true;
							if (handleAMPM)
							{
								tMinuteElm.Text = timeT.TotalHours < 12 ? _am.ToLower() : _pm.ToLower();
							}
						}

						// A gap between consecutive rows larger than the time scale repeats the
						// designator. lastTS also advances on unlabelled rows.
						if (handleAMPM && timeT.Subtract(lastTS) > _calendarInfo.TimeScale)
						{
							tMinuteElm.Text = timeT.TotalHours < 12 ? _am.ToLower() : _pm.ToLower();
						}
					}
				}

				lastTS = timeT;
			}

			if (_now != null)
			{
				_now.Visible = false;
				time = this.MinTime;
				time = time.Date;
				// The current local time of day is put on the ruler's date so it can be compared
				// with the slot boundaries.
				DateTime nowTime = time.Add(DateTime.UtcNow.ToLocalTime().TimeOfDay);
				if (nowTime >= MinTime && nowTime < MaxTime)
				{
					int offset = this.Rows[1].Top;
                    // A negative BinarySearch result is the complement of the insertion point, and
                    // one less is the containing slot; for example, an insertion point of 5 gives
                    // slot 4.
                    int index = _slots.BinarySearch(nowTime);
					if (index < 0)
					{
						index = ~index;
                        index--;
					}
					if (index >= 0 && _slots[index] <= nowTime)
					{
						time = _slots[index];
						if (time.Add(_ownerView.TimeScale) >= nowTime)
						{
                            Element row = ((GridPanel)_slotsGrid[0, 0].Element).Rows[index];
                            // The marker's bottom edge sits at the proportional point in the row.
                            // With a 40-pixel row, a 30-minute scale and 10 minutes elapsed,
                            // 40*10/30 gives 13 pixels, since the division is integer. That point
                            // is then shifted by the header height and the DayView scroll
                            // position.
                            _now.Top = row.Top + offset - 12 + row.Height * (int)(nowTime.Subtract(_slots[index]).TotalMinutes) / (int)_ownerView.TimeScale.TotalMinutes + ((DayView)_ownerView).ScrollPosition;
                            
							_now.Height = 12;
							_now.Visible = true;
							// A marker that reaches into the header is clipped to start at the
							// header's bottom; one lying wholly above it is hidden.
							if (_now.Top < offset)
							{
								if (_now.Top + 12 < offset)
								{
									_now.Visible = false;
									return;
								}
								_now.Height = _now.Top + 12 - offset;
								_now.Top = offset;
							}
						}
					}
				}
			}
		}

		// get time by coordinates
		internal override DateTime GetTime(Point point)
		{
			// Points over the header map to the first day. Otherwise Y becomes relative to the
			// hour column plus the scroll position. The first row whose inclusive span holds it
			// adds that slot's time of day to the first day.
			if (point.Y < Rows[1].Top)
			{
                return _ownerView._days[0];
			}

			int Y = point.Y - this.Rows[1].Top - ((DayView)_ownerView).ScrollPosition;
            GridRowCollection rows = _tHours.Rows;
            for (int i = 0; i < _slots.Count - 1; i++)
			{
                if (Y >= rows[i].Top && Y <= rows[i].Bounds.Bottom)
				{
                    DateTime date = _ownerView._days[0];
					return date.Add(Slots[i].TimeOfDay);
				}
			}
			return DateTime.MinValue;
		}

		// create "now"
		internal override void CreateNow()
		{
			// The marker drops its top border and joins Parent's children, so the ruler must
			// already have a parent.
			Style sNow = _owner.Theme.CurrentTime.Clone();
			sNow.Border = new Thickness(sNow.Border.Left, 0, sNow.Border.Right, sNow.Border.Bottom);
			_now = new TextElement(sNow);
			_now.Left = 3;
			_now.Width = Width - 3;
			_now.Height = 12;
			Parent.Children.Add(_now);
		}

		internal void SetNowPosition(int horizontalOffset)
		{
			if (_now != null)
			{
				_now.Left = horizontalOffset + 3;
			}
		}

		

		#region Protected Functions
		// calculate all all size/pos parameters
		protected override void Calculate()
		{
            // This runs from the base constructor. The padding variable keeps the theme's original
            // values for the sizes computed below.
            this.Style = _owner.Theme.TimeRuler.Clone();
			// set left and right padding to 0
			Thickness padding = this.Style.Padding;
            this.Style.Padding = new Thickness(padding.Left, 0, padding.Right, 0);

            _sHour = _owner.Theme.TimeRuler.Clone();
			Thickness border = _sHour.Border;
			// change padding
			_sHour.Padding = new Thickness(4, padding.Top, 4, Math.Max(0, padding.Bottom - 2));

			_sHourPadded = _sHour.Clone();
			_sHourPadded.Border = new Thickness(0, border.Top, 0, border.Bottom);

			_sMinute = _sHour.Clone();
			_sMinute.Padding = new Thickness(2, Math.Max(0, padding.Top - 2), 2, padding.Bottom);
			_sMinute.VerticalAlignment = Alignment.Center;
			_sMinute.HorizontalAlignment = Alignment.Near;
			_sMinute.Font = _owner.Theme.TimeRulerMinutesFont;

            _sMinutePadded = _sMinute.Clone();
			_sMinutePadded.Border = new Thickness(0, border.Top, border.Right, border.Bottom);

			// TimeScale.Minutes is only the minutes component, so a one-hour scale, whose
			// component is 0, also takes this branch.
			if (_calendarInfo.TimeScale.Minutes <= 30)
			{
				_sHour.Border = new Thickness(0, border.Top, 0, 0);

			}
            // Minute cells lose their bottom line when the theme hides minute lines and the scale
            // is small; otherwise its thickness is 1.
            _sMinute.Border = new Thickness(0, border.Top, border.Right, !_owner.Theme.ShowMinuteLine && _calendarInfo.TimeScale.Minutes <= 30 ? 0 : 1);
            using (Graphics g = Graphics.FromHwnd(_owner.Handle))
			{
				// column widths
				Size size = (new TextElement(_sHour)).Measure(g, "20");
				// The hour column fits a two-digit sample plus 8. An appointment is at least 21
				// high, or the text height plus padding if that is larger.
				_tHourWidth = size.Width + 8;
                // min height for appointment elements
				_appointmentMinHeight = Math.Max(21, size.Height + padding.Height);
				
				size = (new TextElement(_sMinute)).Measure(g, string.IsNullOrEmpty(_am) ? "m0" : _am);
				_tMinuteWidth = size.Width + 4;
                this.Width = _tHourWidth + _tMinuteWidth + padding.Width + border.Width;
			}
		}
		#endregion

		public override bool OnMouseWheel(MouseEventArgs e)
		{
			return _slotsPanel.OnMouseWheel(e);
		}

		internal override void SetSlotsSize(int contentSize)
		{
			int height = Parent.Height - Rows[0].Height;
			Rows[1].Height = height;
			int h;
			// Both columns take the larger of the content height and the space below the header.
			// When a layout is pending, it runs and the DayView's stored scroll position is
			// reapplied.
			_tHours.Height = _tMinutes.Height = Math.Max(contentSize, height);
			_slotsGrid.Height = h = _tMinutes.Height;
			if (IsDirty)
			{
				Layout();
				_slotsPanel.ScrollPosition = new Point(0, ((DayView)Parent).ScrollPosition);
			}
		}
	}
}
