/*
 * A timeline schedule view that stacks three parts from top to bottom: a ruler row (State), a
 * vertically scrollable panel with one row per visible group, and a horizontal scrollbar.
 * OnRefresh rebuilds the children and rows. ArrangeElements measures the group headers and calls
 * AlignAnnotationText to size the rows and the horizontal range. LayoutChildren then positions
 * every part. The horizontal scrollbar pushes its offset to each row and to the ruler, while the
 * vertical scrollbar and the scroll panel mirror each other's position with opposite signs.
 * ArrangeElements returns early until OnRefresh has created rows.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

using C1.Framework;
using C1.MisaVia;

namespace C1.Win.MisaVia.UI
{
	internal class TimeLineView2 : ScheduleViewBase3
	{
		// helper fields
		Element _boundaryElement;
		/// <summary>
		/// Line style; Days selects one-day steps and the larger button scroll step.
		/// </summary>
		TimeLineStyleEnum _days;

		/// <summary>
		/// Pixel step used as the vertical bar's SmallChange and as the lower bound of a ruler
		/// cell's width; it is the small value for any style other than Days.
		/// </summary>
		static int _btnScrollStepSmall = 50;
		static int _btnScrollStepLarge = 136;

		ScrollBarElement _vsb;
		ScrollablePanel _scrollPanel;

		/// <summary>
		/// Width in pixels of the edge zone used by HandleMouseDown; it stays -1 until
		/// AlignAnnotationText computes it.
		/// </summary>
		int _visibleRightScrollingRange = -1;

		/// <summary>
		/// Minimum span enforced by ClampStartTime and ClampEndTime; AlignAnnotationText recomputes
		/// it from the ruler cell width.
		/// </summary>
		TimeSpan _visibleTimeRange = TimeSpan.FromMinutes(2);

		/// <summary>
		/// range must hold at least one date, because range[0] becomes DateRange.
		/// </summary>
		internal TimeLineView2(ScheduleControl owner, DayCollection dayCollection, DateTime[] range, TimeLineStyleEnum days)
			: base(owner, dayCollection)
		{
			// _days is assigned here before _vsb.SmallChange is read through GetButtonScrollStep,
			// so the step matches the given style.
			_days = days;

			SetDates(range);
			DateRange = range[0];

			ScrollBar = new ScrollBarElement(true);
			ScrollBar.Focusable = false;
			ScrollBar.Height = SystemInformation.HorizontalScrollBarHeight;
			Children.Add(ScrollBar);
			ScrollBar.ValueChanged += new EventHandler(OnHorizontalScrollBarValueChanged);

			_scrollPanel = new ScrollablePanel();
			Children.Add(_scrollPanel);
			_scrollPanel.ScrollPositionChanged += new EventHandler(OnScrollPanel_ScrollPositionChanged);

			_vsb = new ScrollBarElement(false);
			_vsb.SmallChange = GetButtonScrollStep();
			_vsb.Width = SystemInformation.VerticalScrollBarWidth;
			Children.Add(_vsb);
			_vsb.ValueChanged += new EventHandler(OnVerticalScrollBarValueChanged);

			ScrollBarVisible = false;
		}

		internal TimeLineStyleEnum GetLineStyle()
		{
			return _days;
		}

		/// <summary>
		/// Assigning the same style does nothing; a different style also makes the scrollbar
		/// visible.
		/// </summary>
		internal void SetLineStyle(TimeLineStyleEnum value)
		{
			if (_days != value)
			{
				_days = value;
				ScrollBarVisible = true;
			}
		}

		// gets the time span of the smallest scale unit of a strip
		internal override TimeSpan GetStepSize()
		{
			if (GetLineStyle() != TimeLineStyleEnum.Days)
				return CalendarRange.TimeScale;
			return TimeSpan.FromDays(1);
		}

		protected override DateTime GetStartDate()
		{
			// Once rows exist, the start comes from the first row's effective start instead of the
			// base calculation.
			if (Appointments.Count > 0)
			{
				return ((TimeLineAgendaViewRow)Appointments[0]).EffectiveStart;
			}
			return base.GetStartDate();
		}

		/// <summary>
		/// A value earlier than the start date but less than _visibleTimeRange before it is pulled
		/// back to exactly start minus that range; for example, start 8:00, range 30 min and value
		/// 7:50 give 7:30. Any other value reaches the base unchanged.
		/// </summary>
		protected override DateTime ClampStartTime(Appointment apt, DateTime value)
		{
			if (value < GetStartDate())
			{
				if (value > GetStartDate().Subtract(_visibleTimeRange))
				{
					value = GetStartDate().Subtract(_visibleTimeRange);
				}
			}

			return base.ClampStartTime(apt, value);
		}

		protected override DateTime ClampEndTime(Appointment apt, DateTime start, DateTime end)
		{
			// Stretches short appointments to at least _visibleTimeRange: start 9:00, end 9:10 and
			// range 30 min give an end of 9:30.
			if (end.Subtract(start) < _visibleTimeRange)
			{
				end = start.Add(_visibleTimeRange);
			}

			return base.ClampEndTime(apt, start, end);
		}

		protected override void SnapStart(Appointment apsSnap)
		{
			// State is the ruler created in OnRefresh; the flag is false for a start and true for
			// an end, and the first row then moves to the snapped date.
			apsSnap.Start = ((DayTimeRulerElement)(object)State).CalculateAppointmentSnap(apsSnap.Start, false);
			Appointments[0].SetDate(apsSnap.Start);
		}

		protected override void SnapEnd(Appointment apsSnap)
		{
			apsSnap.End = ((DayTimeRulerElement)(object)State).CalculateAppointmentSnap(apsSnap.End, true);
			Appointments[0].SetDate(apsSnap.End);
		}

		internal override void OnRefresh(bool refresh)
		{
			base.RightToLeft = ((Control)GetOwnerControl()).RightToLeft == System.Windows.Forms.RightToLeft.Yes;
			Style timeLineStyle = GetCachedStyles().TimeLine;
			Style.BackColor = timeLineStyle.BackColor;
			Style.BackColor2 = timeLineStyle.BackColor2;
			Style.GradientMode = timeLineStyle.GradientMode;
			Style.GradientCenter = timeLineStyle.GradientCenter;
			Style.GradientBlend = timeLineStyle.GradientBlend;
			Style.Border = new Thickness(0);
			Style.BackImage = timeLineStyle.BackImage;
			_appointmentHeight = GetScheduler().AppointmentHeight;
			RecalculateAllResizeBoundaryElements();

			// Rows are cleared first, because the loop below also removes their old elements from
			// Children.
			Appointments.Clear();

			// keep the scroll bars and the scroll panel, remove all other children
			for (int i = Children.Count - 1; i >= 0; i--)
			{
				Element element = Children[i];
				if (element is ScrollBarElement || element == _scrollPanel)
					continue;
				Children.RemoveAt(i);
			}
			_scrollPanel.Children.Clear();

			// boundary line left of the horizontal scrollbar
			Style s = GetCachedStyles().TimeLine.Clone();
			s.Padding = new Thickness(0);
			s.Border = new Thickness(0, 0, 2, 0);
			_boundaryElement = new Element(s);
			_boundaryElement.Width = 2;
			_boundaryElement.Height = SystemInformation.HorizontalScrollBarHeight;
			Children.Add(_boundaryElement);

			if (refresh)
				SetDate(GetCurrentDate());

			// With no days only the boundary element is added, and no ruler or rows are built.
			if (GetDayCount() == 0)
				return;

			// calculate the strip annotation

			State = ScheduleRowBase.Create(this);
			Children.Add(State);

			// create the rows
			ScheduleGroupItemCollection groups = GetScheduler().VisibleGroupItems;
			// One grid row per visible group, each wired to the same ruler State.
			GridPanel panel = new GridPanel(groups.Count, 1);

			for (int i = 0; i < groups.Count; i++)
			{
				ScheduleViewBase2 row = new TimeLineAgendaViewRow(this, _dateRange, State, groups[i]);
				Appointments.Add(row);
				panel[i, 0].Element = row;
			}
			_scrollPanel.ContentElement = panel;

			if (_dateRange.Contains(DateTime.Today))
				State.Set();

			base.OnRefresh(refresh);
		}

		private int GetButtonScrollStep()
		{
			if (_days != TimeLineStyleEnum.Days)
				return _btnScrollStepSmall;
			else
				return _btnScrollStepLarge;
		}

		/// <summary>
		/// The new start is startBackup plus the distance from the reference to value. The
		/// reference is editStamp, or the display start when editStamp is unset. With day steps the
		/// reference is cut to its date: backup 10:00 on the 3rd, reference 14:00 on the 3rd and
		/// value the 5th give a span of two days.
		/// </summary>
		protected override bool MoveAppointment(AppointmentElement element, Point p, DateTime value)
		{
			bool result = base.MoveAppointment(element, p, value);
			// shift the start of the appointment by the offset it was moved:
			Appointment apsChange = element.GetAppointment();
			DateTime oldStart = apsChange.Start;
			DateTime reference = apsChange.editStamp;
			if (reference == DateTime.MinValue)
				reference = element.GetDisplayStart();
			TimeSpan span = value.Subtract(GetStepSize().TotalDays == 1 ? reference.Date : reference);
			apsChange.Start = apsChange.startBackup.Add(span);
			// Counts as moved if the base moved it or if the start changed here.
			return result || apsChange.Start != oldStart;
		}

		protected override void SetDate(DateTime value)
		{
			value = value.Date;

			// Dates past the calendar's last time are clamped to its last date.
			if (value > CalendarRange.LastTime)
				value = CalendarRange.LastDate;

			// The day list is rebuilt only when it is empty or its first day differs; it keeps its
			// day count, with a minimum of 1.
			if (GetDayCount() == 0 || _dateRange[0] != value)
			{
				int dayCount = 1;
				if (GetDayCount() > 0)
					dayCount = GetDayCount();

				// The NoWorkingDays check keeps the skip loop below from running with no working
				// day to stop at.
				if (GetAutoScroll() && !CalendarRange.NoWorkingDays)
				{
					TimeSpan raise = value.Subtract(_dateRange[0]);
					int step = (int)raise.TotalDays;
					// Walks forward from the first day or backward from the last day, skipping
					// non-working days. For [Mon 10, Tue 11] and value Wed 12, step is 1, the walk
					// starts at Tue 11 and collects Tue 11 and Wed 12 if both are working days.
					DateTime startDate = step < 0 ? _dateRange[dayCount - 1] : _dateRange[0];
					value = startDate.AddDays(step);
					int k = step < 0 ? -1 : +1;

					_dateRange = new List<DateTime>();
					while (GetDayCount() < dayCount)
					{
						while (!CalendarRange.IsWorkingDay(value))
							value = value.AddDays(k);

						_dateRange.Add(value);
						value = value.AddDays(k);
					}
				}
				else
				{
					_dateRange = new List<DateTime>();
					for (int i = 0; i < dayCount; i++)
						_dateRange.Add(value.AddDays(i));
				}
				// A backward walk collects the days in descending order, so sorting restores
				// ascending order.
				_dateRange.Sort();
			}
			DateRange = _dateRange[0];
		}

		/// <summary>
		/// Splits the height below the ruler and above the horizontal bar among the group rows,
		/// then sizes the horizontal range from the ruler cells.
		/// </summary>
		private void AlignAnnotationText(Graphics g)
		{
			if (GetDayCount() == 0)
				return;

			// update the group panel layout
			int newHeight = Height - State.Height - ScrollBar.Height;

			ScrollBarElement vsb = _vsb;
			{
				// update the appointment height
				int appointmentHeight = newHeight;

				vsb.Height =
					_scrollPanel.Height = appointmentHeight;

				// With 200 px and 3 rows each row gets 66 and the last gets 2 more, for 68. When
				// the 34 px minimum overflows, nothing is added and the vertical bar scrolls.
				int groupHeight = Math.Max(appointmentHeight / Appointments.Count, 34);	// 34 is the minimum height
				foreach (TimeLineAgendaViewRow row in Appointments)
				{
					row.SetGroupHeight(groupHeight);
					appointmentHeight -= groupHeight;
				}

				if (appointmentHeight > 0)	// give the last row the extra appointmentHeight that we couldn't divide over the rows
				{
					TimeLineAgendaViewRow row = (TimeLineAgendaViewRow)Appointments[Appointments.Count - 1];
					row.SetGroupHeight(row.Height + appointmentHeight);
				}
			}

			// The ruler's header column is 2 px wider than the rows' header column.
			State.Columns[1].Width = Appointments[0].Columns[1].Width + 2;

			int viewableScopeWidth = Width - State.Columns[1].Width - 10;
			if (_vsb.Enabled)
				viewableScopeWidth -= _vsb.Width;

			// re/calculate the range (based on the number of cells and the preferred cell width)
			int range = State.GetCells().Count - 1;
			Size size45 = new C1.Framework.TextElement(GetCachedStyles().TimeLineRuler).Measure(g, "22am");
			// A cell is at least the button step wide, and at least wide enough for the sample
			// text plus ruler padding.
			int cellWidth = Math.Max(GetButtonScrollStep(), size45.Width + GetCachedStyles().TimeLineRuler.Padding.Width);
			_visibleTimeRange = TimeSpan.FromMinutes((State.GetCurrentPixelValueWidth() / (double)cellWidth) * (_days == TimeLineStyleEnum.Days ? TimeSpan.FromDays(1) : CalendarRange.TimeScale).TotalMinutes);
			// For example, cellWidth 50, 24 intervals and 800 px visible give 1200 px; the edge
			// zone is then 1200/24-4 = 46.
			int rangeWidth = Math.Max(cellWidth * range, viewableScopeWidth);
			_visibleRightScrollingRange = rangeWidth / range - 4;	//the checkpoint is about one cell width, to avoid scrolling the context back a bit.

			ScrollBar.Width = viewableScopeWidth;
			// The bar is enabled only when the content is wider than the visible scope.
			ScrollBar.Maximum = rangeWidth - ScrollBar.Width;
			ScrollBar.SmallChange = cellWidth;
			ScrollBar.Enabled = ScrollBar.Maximum > 0;

			foreach (TimeLineAgendaViewRow row in this.Appointments)
			{
				row.Parent.Width = row.Width = Width;
				row.SetLength(rangeWidth);
			}

			State.SetLength(rangeWidth);
		}

		/// <summary>
		/// Lays out each child, then stacks ruler, scroll panel and horizontal bar downward from
		/// the content origin.
		/// </summary>
		protected override void LayoutChildren(Graphics g)
		{
			Rectangle cb = ContentBounds;
			Point offset = cb.Location;

			foreach (Element element in Children)
			{
				element.SetFlags((Element.ElementFlags)1, true);
				element.Layout(g);
			}

			State.Location = offset;
			if (State.Height > 0)
				offset.Offset(0, State.Height);

			int height = 0;
			foreach (ScheduleViewBase2 row in Appointments)
			{
				row.RefreshLayout();
				height += row.Height;
			}
			// The summed row heights minus the panel height give the vertical scroll range.
			_vsb.Maximum = height - _scrollPanel.Height;
			_vsb.Enabled = _vsb.Maximum > 0;

			if (_vsb.Enabled)
			{
				_scrollPanel.Width = State.Width = Width - _vsb.Width;
				_vsb.Visible = true;

				// In right-to-left the vertical bar sits on the left and the panel shifts right;
				// otherwise the bar sits to the right of the ruler.
				if (RightToLeft)
				{
					_vsb.Location = offset;
					offset.Offset(_vsb.Width, 0);
				}
				else
					_vsb.Location = new Point(offset.X + State.Width, offset.Y);
			}
			else
			{
				_scrollPanel.Width = State.Width = Width;
				_vsb.Visible = false;
			}

			_scrollPanel.Location = offset;
			if (_scrollPanel.Height > 0)
				offset.Offset(0, _scrollPanel.Height);

			if (State.IsDirty)
				State.Layout(g);
			State.SetContainerSelectionBounds();

			// position the horizontal scrollbar
			if (RightToLeft)
				ScrollBar.Location = new Point(offset.X, offset.Y);
			else
				ScrollBar.Location = new Point(offset.X + State.Columns[1].Width + 10, offset.Y);

			// The 2 px boundary line sits directly left of the horizontal bar.
			_boundaryElement.Location = new Point(ScrollBar.Location.X - 2, offset.Y);

			foreach (ScheduleViewBase2 element in this.Appointments)
			{
				if (element.IsDirty)
					element.Layout(g);
			}
			foreach (Element element in Children)
			{
				if (element.IsDirty)
					element.Layout(g);
			}
		}

		protected override void AlignChildren(Graphics g)
		{
			ScrollToFirstAppointment();
			base.AlignChildren(g);
		}

		public override void ArrangeElements(Graphics g)
		{
			if (Appointments.Count == 0)
				return;

			// make sure the size is correct
			Size size = Size;
			// Resizes to the owner's client area before measuring.
			if (!size.Equals(((Control)GetOwnerControl()).ClientSize))
				SizeToContent(g, false, ((Control)GetOwnerControl()).ClientSize);

			// update the annotation width
			int maxAnnWidth = 80;
			// Header column width is the widest group header, with a minimum of 80 px, applied to
			// every row so the columns line up.
			foreach (ScheduleViewBase2 row in Appointments)
			{
				size = row.MeasureGroupHeader(g);
				int width = size.Width;
				if (maxAnnWidth < width) maxAnnWidth = width;
			}

			foreach (ScheduleViewBase2 row in Appointments)
			{
				((TimeLineAgendaViewRow)row).Columns[1].Width = maxAnnWidth;
			}

			MeasureRows(g);
			AlignAnnotationText(g);

			base.ArrangeElements(g);

			foreach (ScheduleViewBase2 row in Appointments)
				((TimeLineAgendaViewRow)row).CalculateAdaptedBeginDateTime();
		}
		
		public override Point GetScrollOrigin()
		{
			if (RightToLeft)
				return new Point(0, 0);
			else
				return new Point(State.Columns[1].Width + 10, 0);
		}

		private void OnScrollPanel_ScrollPositionChanged(object sender, EventArgs e)
		{
			// The panel's Y position is the negated bar value, matching
			// OnVerticalScrollBarValueChanged.
			_vsb.Value = -_scrollPanel.ScrollPosition.Y;
		}

		private void OnVerticalScrollBarValueChanged(object sender, EventArgs e)
		{
			_scrollPanel.ScrollPosition = new Point(0, -_vsb.Value);
		}

		private void OnHorizontalScrollBarValueChanged(object sender, EventArgs e)
		{
			Point scrollPosition = new Point(GetScrollOffset(), 0);
			foreach (ScheduleViewBase2 row in Appointments)
				((ScheduleColumnBase)(TimeLineAgendaViewRow)row).SetScrollPosition(scrollPosition);

			State.SetScrollPosition(scrollPosition);
		}

		/// <summary>
		/// Clicks near the right edge or near the left edge scroll the strip by the edge zone
		/// width. With zone 46 and a rectangle from 0 to 800, a click at 780 moves X to 46, giving
		/// delta -46. A click at 20 moves X to -46, giving delta +46. Returns true only when the
		/// offset changed.
		/// </summary>
		internal override bool HandleMouseDown(MouseEventArgs e)
		{
			Rectangle rClientRectBeforeInfiniteStripChanges = ((C1.Framework.ScrollableControl)GetOwnerControl()).ScrollableRectangle;
			Rectangle rClientRect = rClientRectBeforeInfiniteStripChanges;

			// imitate a rectangle that is wider on the side where we need to enlarge it
			if (e.X >= rClientRect.Right - _visibleRightScrollingRange)
				rClientRect.X += _visibleRightScrollingRange;

			if (e.X < rClientRect.X)
				rClientRect.X = e.X;
			else if (e.X <= rClientRect.X + _visibleRightScrollingRange)
				rClientRect.X -= _visibleRightScrollingRange;

			// effectively move the calendar
			if (rClientRect != rClientRectBeforeInfiniteStripChanges)
			{
				int delta = rClientRectBeforeInfiniteStripChanges.X - rClientRect.X;
				if (delta != 0)
				{
					SetScrollOffset(GetScrollOffset() + delta);
					ResetState();
					return true;
				}
			}
			return false;
		}

		internal override void ShowAppointment(Appointment apt)
		{
			// Moves the first row to the appointment's start date; vertical scrolling happens only
			// when the vertical bar is visible.
			Appointments[0].SetDate(apt.Start);

			if (_vsb.Visible)
			{
				List<AppointmentElement> rows = GetAppointmentRows(apt);
				if (rows.Count > 0)
				{
					_scrollPanel.ScrollIntoView(rows[0]);
					_scrollPanel.ScrollPosition = new Point(0, _scrollPanel.ScrollPosition.Y);	// stay left/at the right location
				}
			}
		}
	}
}
