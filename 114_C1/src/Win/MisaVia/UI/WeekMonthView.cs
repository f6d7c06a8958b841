using C1.MisaVia;
using C1.Framework;
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace C1.Win.MisaVia.UI
{
	internal class WeekMonthView : ScheduleViewBase 
	{
		#region fields...

		private int				_weekCount;
		private int				_visibleDaysCount;
		private WeekTabFormat	_weekTabFormat;
		private bool			_startOnFirstDayOfWeek = true;
	
		#endregion

		#region ctor...

		internal WeekMonthView(ScheduleControl owner, DayCollection days, DateTime day) : base(owner, days)
		{
			_startOnFirstDayOfWeek = owner.StartOnFirstDayOfWeek;
			_weekTabFormat = owner.WeekTabFormat;
			//
			// init view and layout
			// 
			SetWeekCount(5);
			InitializeFirstDateToMonth();
			SetStartDate(day, true);
			UpdateLayout(false);
		}

		internal WeekMonthView(ScheduleControl owner, DayCollection days, DateTime day, int weekCount ) : base(owner, days)
		{
			_startOnFirstDayOfWeek = owner.StartOnFirstDayOfWeek;
			_weekTabFormat = owner.WeekTabFormat;
			//
			// init view and layout
			// 
			SetWeekCount(weekCount);
			InitializeFirstDateToMonth();
			SetStartDate(day, false);
			UpdateLayout(false);
		}
		#endregion

		// week tab format
		internal WeekTabFormat GetTabFormat()
		{
			return _weekTabFormat;
		}

		internal void SetTabFormat(WeekTabFormat value)
		{
			if (_weekTabFormat!=value)
			{
				_weekTabFormat = value;
				if (Schedule.ShowWeekTabs)
				{
					UpdateLayout(true);
				}
			}
		}

		// week start day
		internal bool GetShowWeekTabs()
		{
			return _startOnFirstDayOfWeek;
		}

		internal void SetShowWeekTabs(bool value)
		{
			if (_startOnFirstDayOfWeek!=value)
			{
				_startOnFirstDayOfWeek = value;
				UpdateLayout(true);
			}
		}
		#region unbound methods...
		protected override DateTime ClampAppointmentEnd(Appointment apt, DateTime oldStart, DateTime newStart)
		{
			// A move of more than a week, or one into another month, gets the start replaced by
			// the first day of the week after the original start before the base clamp runs.
			if (newStart.Subtract(oldStart).Days > 7 || CalendarRange.MonthStart(newStart) != CalendarRange.MonthStart(oldStart))
			{
				newStart = CalendarRange.WeekStart(oldStart).AddDays(7);
			}
			return base.ClampAppointmentEnd (apt, oldStart, newStart);
		}
		#endregion

		#region grid related virtual methods overrides...
		
		/// <summary>
		///  Get the number of days visible in view.
		/// </summary>
		internal override int GetDayCount() { return _visibleDaysCount; }
		
		internal override void SetDates(DateTime[] dateRange)
		{
			// initialize week count
			SetWeekCount(dateRange.Length / 7);
			// Called after the week count is set so that it is cut back to what the calendar range
			// allows.
			InitializeFirstDateToMonth();
			// re-initialize grid
			SetStartDate( dateRange[0], false );
			// Navigation spans the whole view, from its first to its last visible day.
			base.NavigationDirection = GetDayCount()-1;
			// make sure end of selection is within the view
			foreach(ViewItem view in ViewControls)
			{
				if (view.GroupItem.IsSelected)
				{
					view.SetSelection(ScheduleControl.CurrentDate, ScheduleControl.SelectionEnd);
					break;
				}
			}
			// make sure changed properties are reflected
			SetDirty();
		}
		
		internal override void Navigate( int direction )
		{
			DateTime dstart = this.HostStartDate;
			DateTime cd = ScheduleControl.CurrentDate;
			// Month distance between the current date and the view start, used after moving to
			// detect that the current date has slipped into a later month.
			int monthCount = (cd.Year - this.HostStartDate.Year) * 12 + cd.Month - this.HostStartDate.Month;
			// get first and current date
			if (GetWeekCount()==5)
			{
				// align Month view..
					for (int i=0;i<7;i++)
					{
						DateTime tmp = this.HostStartDate.AddDays(i);
						if (tmp.Day==1)
						{
							dstart = tmp;
							break;
						}
					}
					dstart = dstart.AddMonths(direction);
					cd = cd.AddMonths(direction);
			}
			else
			{			
				// move direction*WeekCount weeks in days
				int days = direction*GetDayCount();
				dstart = dstart.AddDays(days);
				cd = cd.AddDays(days);
			}
			// check for ovverlapping of the next month
			if ((cd.Year-dstart.Year)*12 + cd.Month-dstart.Month > monthCount)
			{
				// Steps back to the last day of the previous month when the move carried the
				// current date one month too far.
				cd =  new DateTime(cd.Year,cd.Month,1).AddDays(-1);
			}
			
			// limit the view to cover an extra date if necessary
			if (cd > WeekCalculator.GetWeekStart(dstart).AddDays(GetDayCount()))
			{
				SetStartDate(dstart.AddDays(-7), false);
			}
			else
			{
				SetStartDate(dstart, false);
			}

			// update current date
			// update selection end
			ScheduleControl.SetNavigationRange(cd, cd.AddDays(1));
			
			// Only the first selected group receives the new selection.
			foreach(ViewItem view in ViewControls)
			{
				if (view.GroupItem.IsSelected)
				{
					view.SetSelection(ScheduleControl.CurrentDate,ScheduleControl.SelectionEnd);
					break;
				}
			}
			SetDirty();
		}
		private void InitializeFirstDateToMonth()
		{
			DateTime tmp = WeekCalculator.GetWeekStart(CalendarRange.FirstDate);
			// Number of whole weeks between the start of the first week and the day after the last
			// week of the calendar range, e.g. 35 days gives 5. The week count is lowered to this,
			// so the view never shows more weeks than the range holds.
			int w = (int)(WeekCalculator.GetWeekEnd(CalendarRange.LastDate).AddDays(1) - tmp).TotalDays/7;
			if (w<_weekCount)
			{
				SetWeekCount(w);
			}
			// An empty range yields 0 weeks; forcing 1 keeps the day count at 7 and the layout
			// divisions by week count nonzero.
			if (_weekCount==0)
			{
				SetWeekCount(1);
			}
		}
		protected override void SetStartDate(DateTime start, bool getFromCenter)
		{		
			DateTime fs = start;
			// The previous host start is captured before it changes, because each column needs
			// both the old and the new start.
			DateTime cd = HostStartDate;
			// determine content start according to start and current date
			if (getFromCenter)
			{
				start = new DateTime(start.Year,start.Month,1);
			}
			DateTime weekStart = WeekCalculator.GetWeekStart(start);
			// Moves forward one week at a time until the requested date falls inside the visible
			// days, e.g. with 35 visible days a date 40 days after weekStart moves the start ahead
			// one week.
			while ((fs-weekStart).TotalDays>GetDayCount()-1)
			{
				weekStart = weekStart.AddDays(7);
			}
			start = weekStart;
			//
			// make sure the end of the last week is visible
			//
			int offset = (start.AddDays(GetDayCount()-1)-WeekCalculator.GetWeekEnd(CalendarRange.LastDate)).Days;
			if (offset > 0)
			{
				base.HostStartDate = start.AddDays(-offset);
			}
			else if ( start < CalendarRange.FirstDate)
			{
				// make sure the beginning of the first week visible
				base.HostStartDate = WeekCalculator.GetWeekStart(CalendarRange.FirstDate);
			}
			else
			{
				base.HostStartDate = start;
			}
			// sets up visible range offset and date range to display
			// make sure controls visible date ranges are updated 
			// to reflect changes in host start date and visible days count.
			foreach (MonthGroupColumn view in ViewControls)
			{
				view.InitializeView(cd,this.HostStartDate);
			}
		}

		internal override void UpdateLayout(bool resized)
		{
			base.RightToLeft = Control.RightToLeft == System.Windows.Forms.RightToLeft.Yes;

			// get visible views info
			SetLayout();
			ResetViews();
			// Must run before the columns are built so that week count and day count match the
			// current range.
			InitializeFirstDateToMonth();
			// init views to cover host data source range
			foreach (ScheduleGroupItem groupItem in ScheduleControl.VisibleGroupItems)
			{
				ViewControls.Add( new MonthGroupColumn(this, WeekCalculator, WeekCalculator.GetWeekStart(CalendarRange.FirstDate), WeekCalculator.GetWeekEnd(CalendarRange.LastDate), groupItem) );
			}

			//
			// get the header height
			//
			Graphics g = Graphics.FromHwnd(Control.Handle);

			Size headerHeight = new TextElement( Schedule.MonthViewGridHeader ).Measure( g,  " MM" );
			// A group header row is reserved only when grouping is active.
			int headerOffset =  string.IsNullOrEmpty(ScheduleControl.GroupBy) ? 0 : headerHeight.Height + Schedule.MonthViewGridHeader.Padding.Height;

			//
			// get the data cell height
			//
			Size dataSize  = new TextElement( Schedule.MonthDayHeader ).Measure( g, " MM" );
			// The extra 2 pixels leave room beside the day header text; Paint adds the same
			// amount.
			int dataOffset = dataSize.Height + Schedule.MonthDayHeader.Padding.Height + 2;

			// enough space - will recalculate number of visible rows
			int rowCount = (int)(Math.Ceiling((double)(((C1.Framework.ScrollableControl)Control).ScrollableRectangle.Height - headerOffset - dataOffset)) / _weekCount )*((ViewItem)ViewControls[0]).TimeSliceCount;

			// set ScrollableRectangle
			((C1.Framework.ScrollableControl)Control).ScrollSize = new Size( ((C1.Framework.ScrollableControl)Control).ScrollableRectangle.Width, rowCount + headerOffset + dataOffset);

			SetBoundViewStartDate(HostStartDate, false);
		}

		protected override void MoveAppointmentBack(Appointment apt)
		{
			DateTime suggestedBase = apt.Start.AddDays(-7);
			// The appointment moves only when the day a week away is shown in the first column;
			// otherwise it stays where it is.
			if (ViewControls[0].dayElements.ContainsKey(suggestedBase.Date))
			{
				apt.Start = suggestedBase;
			}
		}
		protected override void MoveAppointmentForward(Appointment apt)
		{
			DateTime suggestedBase = apt.Start.AddDays(7);
			if (ViewControls[0].dayElements.ContainsKey(suggestedBase.Date))
			{
				apt.Start = suggestedBase;
			}
		}


		internal override int GetScrollStep(MouseEventArgs e)
		{
			if ((System.Windows.Forms.Control.ModifierKeys & Keys.Shift) != 0)
				return this.GetPageStep();
			return this.DeltaPerScrollBarClick;
		}

		internal override int GetPageStep()
		{
			// A page is one scroll step per week, so a page scrolls through every visible week.
			return DeltaPerScrollBarClick*_weekCount;
		}
				
		public override void Paint(Graphics g)
		{
			
			if (ViewControls.Count == 0)
			{
				return;
			}

			// update rectangles, update cell dates...
			//
			// get and layout the header
			//
			SetHeaderSize(g);
			Size headerHeight = new TextElement( Schedule.MonthViewGridHeader ).Measure( g, " MM") ;
			int headerOffset = headerHeight.Height;
			headerOffset += Schedule.MonthViewGridHeader.Padding.Height;
			if (headerOffset > 0)
			{
				foreach(MonthGroupColumn view in ViewControls)
				{
					((Element)view.Rows[1]).Height = headerOffset;
				}
			}
			
			//
			// get and layout the data row
			//
            Size dataSize = new TextElement( Schedule.MonthDayHeader ).Measure( g, " MM" );
			HeaderHeight = dataSize.Height;
            HeaderHeight += Schedule.MonthDayHeader.Padding.Height;
            HeaderHeight += 2;

			// update the layout
			int cx				= Control.ClientSize.Width;
			// Splits the client width evenly among the columns, with margins between them, e.g.
			// 610 wide, 3 columns, margin 5: (615)/3-5 = 200.
			int currentCellWidth= (cx+this.HeaderMargin)/ViewControls.Count - this.HeaderMargin; 
			int topOffset		= this.Schedule.ShowWeekTabs ? HeaderHeight+3:0;

			// One scroll step is the height of a single week row, rounded up.
			DeltaPerScrollBarClick = (int)Math.Ceiling((double)((C1.Framework.ScrollableControl)Control).ScrollableRectangle.Height / _weekCount);

			// verify views width and layout
			if (currentCellWidth > 0 && DeltaPerScrollBarClick > 0)
			{
				int cellHeight	= ((ViewItem)ViewControls[0]).TimeSliceCount * DeltaPerScrollBarClick;
				foreach(MonthGroupColumn view in ViewControls)
				{
					// adjust fit
					if (cx > currentCellWidth)
					{
						// When the space left is less than one more column, the current column
						// takes it all so there is no gap at the right edge.
						if (cx-currentCellWidth<currentCellWidth)
						{
							currentCellWidth = cx;
						}
					}
					if (view.Width != currentCellWidth)
					{
						view.SetSizeAndOrigin(currentCellWidth,1,topOffset);
					}
					// The width left over shrinks after each column, so that the last column can
					// take up any remainder.
					cx-=(currentCellWidth+this.HeaderMargin);
					((Element)view.Rows[2]).Height = cellHeight;
					view.Layout(g);
				}
			}


            //
            // draw it
            //
            UpdateContent();
            base.Paint(g);
		}
		/// <summary>
		/// Gets the number of weeks in the view.
		/// </summary>
		internal int GetWeekCount() { return _weekCount; }

		internal void SetWeekCount(int weekCount)
		{
			_weekCount = weekCount;
			_visibleDaysCount = _weekCount*7;
		}
				
		internal void ScrollIntoView(Element element)
		{
			Rectangle viewRect = this.Control.ClientRectangle;
			Rectangle elementRect = element.GetBounds(this);

			// adjust the element rect
			// imitate element visibility within clipping area
			elementRect.Y += ((C1.Framework.ScrollableControl)this.Control).ScrollPosition.Y;

			// determine if scroll relevant ?
			bool verticalScrollRelevant = true;
			Point origin = GetScrollOrigin();
			// A nonzero scroll origin marks fixed header space at the top, which is left out of
			// the area counted as visible.
			if (origin != Point.Empty)
			{
				viewRect.Y = origin.Y;
				viewRect.Height -= origin.Y;
			}
			if (elementRect.Bottom <= viewRect.Bottom && elementRect.Top >= viewRect.Top)
			{
				verticalScrollRelevant = false;
			}

			// adjust element
			Point delta = Point.Empty;
			if (verticalScrollRelevant)
			{
				if (elementRect.Bottom > viewRect.Bottom)
				{
					// slide vertical...
					delta.Y = -GetScrollOrigin().Y + viewRect.Bottom - elementRect.Bottom;
				}
				else if (elementRect.Top < viewRect.Top)
				{
					// slide vertical
					delta.Y = viewRect.Top-elementRect.Top;
				}
			}

			if (verticalScrollRelevant && delta!=Point.Empty)
			{
				// apply delta
				delta.Y = delta.Y + ((C1.Framework.ScrollableControl)this.Control).ScrollPosition.Y;
				// Snaps the scroll offset to the bound view start-date steps before it is applied.
				delta.Y = -this.GetBoundViewStartDateDelta(-delta.Y);
				((C1.Framework.ScrollableControl)this.Control).ScrollPosition = new Point(0, delta.Y);
				this.UpdateBoundViewStartDate();
			}
		}
		#endregion
	}
}
