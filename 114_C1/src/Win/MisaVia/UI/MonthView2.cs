/*
 * Lays out a date range as a grid of day cells and maps dates back to those cells. Each week takes
 * three rows of two columns. The first five days fill cells in order, and the last two days share
 * one cell, so the date lookups must repeat the constructor's placement. Keyboard moves, scrolling
 * and appointment views then work on the selection and host that the base view holds.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using C1.MisaVia;
using C1.Framework;

namespace C1.Win.MisaVia.UI
{
	// Month view of MisaVia control.
	internal class MonthView2 : ViewItem
	{
		internal MonthView2(ViewLayoutBase control, DayCollection days, DateTime min, DateTime max, ScheduleGroupItem group)
			: base(control, days, min, 1, 1, group)
		{
			// With no resources the view gets no grid, no header setup and no host attachment.
			if (m_Resources.Count == 0)
				return;
			SetHeaderRowCount(1);
			SetHeaderStyle(palette.WeekDayHeader.Clone());
			SetSelectedHeaderStyle(palette.WeekDayHeaderSelected.Clone());
			// Three rows per full week: a 42-day span gives (41 + 1) / 7 * 3 = 18 rows.
			gridPanel = new GridLayoutPanel(2, ((max-min).Days + 1) / 7 * 3);
			((Element)appointmentPanel).Children.Add(gridPanel);
			this[1,1].Element = appointmentPanel;

			int r = 0;
			// Each pass places one week and moves min on by seven days. The sixth day is created
			// with true and the date then skips two days, so the seventh day sits in that same
			// cell.
			while (min <= max)
			{
				DockPanel cont = DayCellFactory.CreateDayElement(this, min, false, calendarInfo.CultureInfo);
				gridPanel[r, 0].Element = cont;
				min = min.AddDays(1);
				cont = DayCellFactory.CreateDayElement(this, min, false, calendarInfo.CultureInfo);
				gridPanel[r, 1].Element = cont;
				min = min.AddDays(1);
				r++;
		   
				cont = DayCellFactory.CreateDayElement(this, min, false, calendarInfo.CultureInfo);
				gridPanel[r, 0].Element = cont;
				min = min.AddDays(1);
				cont = DayCellFactory.CreateDayElement(this, min, false, calendarInfo.CultureInfo);
				gridPanel[r, 1].Element = cont;
				min = min.AddDays(1);
				r++;
		   
				cont = DayCellFactory.CreateDayElement(this, min, false, calendarInfo.CultureInfo);
				gridPanel[r, 0].Element = cont;
				min = min.AddDays(1);
				cont = DayCellFactory.CreateDayElement(this, min, true, calendarInfo.CultureInfo);
				gridPanel[r, 1].Element = cont;
				min = min.AddDays(2);
				r++;
			}

			Sync();
			((Element)host).Children.Add(this);
			this.CreateNavigationPanels();
			// If no group item is selected, this view's group becomes selected, and only a
			// selected group applies the schedule's current date and selection end.
			if (schedule.SelectedGroupItem == null)
				GroupItem().IsSelected = true;
			if (GroupItem().IsSelected)
				SetSelBeginEnd(schedule.CurrentDate, schedule.SelectionEnd);
		}

		// Gets a cell that corresponds to the date.
		protected override DateTimeSlotElement GetDayHeaderCell(DateTime dateTime)
		{
			if (dateTime.Date < m_Date)
				return null;
			// The week index counts from the view's first date. With 18 rows, week 5 needs 18 rows
			// and passes, while week 6 needs 21 and returns null.
			int week = (dateTime.Date - m_Date).Days / 7;
			if (week < 0 || week * 3 + 3 > gridPanel.Rows.Count)
				return null;

			// Adding 7 before the modulo keeps the day's position relative to WeekStart in 0..6.
			// Day 3 lands in row 1, column 1, and day 6 is the second day of the shared last cell,
			// whose header is child 3.
			int day = ((int)dateTime.DayOfWeek - (int)calendarInfo.WeekStart + 7) % 7;
			int row = 0;
			int column = 0;
			if (day < 6)
			{
				row = day / 2 % 3;
				column = day % 2;
				return (DateTimeSlotElement)gridPanel[week * 3 + row, column].Element.Children[1];
			}
			else
			{
				return (DateTimeSlotElement)gridPanel[week * 3 + 2, 1].Element.Children[3];
			}
		}

		protected override DayCellElement GetDayCell(DateTime dateTime)
		{
			if (dateTime.Date < m_Date)
				return null;

			int week = (dateTime.Date - m_Date).Days / 7;
			if (week < 0 || week * 3 + 3 > gridPanel.Rows.Count)
				return null;

			int day = ((int)dateTime.DayOfWeek - (int)calendarInfo.WeekStart + 7) % 7;
			int row = 0;
			int column = 0;
			if (day < 6)
			{
				row = day / 2 % 3;
				column = day % 2;
				return (DayCellElement)gridPanel[week * 3 + row, column].Element.Children[0];
			}
			else
			{
				// The shared cell keeps its second day's cell at child 2, while a single-day
				// element keeps it at child 0.
				return (DayCellElement)gridPanel[week * 3 + 2, 1].Element.Children[2];
			}
		}

		// Converts point in the scrolling area to the point in the schedule presenter (Panel.InnerBounds). 
		internal override Element HitTest(Point p)
		{
			// Subtracts the offsets of this view, the parent, the resource row and the grid, so
			// the point is relative to the grid panel before hit testing.
			p = new Point(p.X - Left - ((Element)gridPanel).Left, p.Y - Parent.Top - ((Element)Rows[GetResourceIndex()]).Top - ((Element)gridPanel).Top);
			return HitTestElement(p);
		}

		// Processes the key down action.
		public override void OnKeyDown(KeyEventArgs e)
		{
			TimeSpan ts = TimeSpan.FromTicks(0);
			switch (e.KeyCode)
			{
				case Keys.Left:
					// Horizontal keys swap direction in right-to-left layout. Vertical keys move
					// one day and page keys move one week.
					ts = RightToLeft ? TimeSpan.FromDays(1) : TimeSpan.FromDays(-1);
					break;
				case Keys.Up:
					ts = TimeSpan.FromDays(-1);
					break;
				case Keys.Right:
					ts = RightToLeft? TimeSpan.FromDays(-1) : TimeSpan.FromDays(1);
					break;
				case Keys.Down:
					ts = TimeSpan.FromDays(1);
					break;
				case Keys.PageDown:
					ts = TimeSpan.FromDays(7);
					break;
				case Keys.PageUp:
					ts = TimeSpan.FromDays(-7);
					break;
			}

			// Keys with no mapping leave ts at zero and the event unhandled.
			if (ts.Ticks != 0)
			{
				OffsetSelBeginEnd(ts);
				e.Handled = true;
				host.UpdateCurrentDate(null);
			}
		}

		internal override void ScrollToDate(DateTime date)
		{
			int delta = GetDelta(date);
			((C1.Framework.ScrollableControl)host.GetScrollableControl()).ScrollPosition = new Point(0, -delta);
			host.AdjustScroll();
		}

		internal override AppointmentElement AddAppointmentView(Appointment appointment, DateTime start, DateTime end)
		{
			AppointmentElement addded = new AppointmentElement(host, appointment, true, 
				true, theme.ShowEndTimeWeekView, start, end);
			// The element is added to the view's appointment elements and the view is flagged
			// dirty before the element is returned.
			appointmentElements.Add(addded);
			SetDirty(true);
			return addded;
		}
	}
}
