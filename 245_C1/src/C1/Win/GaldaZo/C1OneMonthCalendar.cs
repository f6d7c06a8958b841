/*
 * A month-view calendar control laid out on a 9×9 TableLayoutPanel. Row 0 holds the month/year
 * title, row 1 the day names and row 2 a painted separator. Rows 3–8 are week rows, each with a
 * week-number label in column 0, a vertical line in column 1 and day labels in columns 2–8.
 * Changing Month or most appearance and date-rule properties calls _refresh, which rebuilds the
 * title, the day names and the month's cells, then fills leading days, trailing days and week
 * numbers. Mouse handlers on the day labels give pressed feedback and commit SelectedDate. A
 * SelectedDate outside the shown month moves Month. Events are stored in the inherited Events
 * list.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.CompilerServices;
using C1.Win.GaldaZo;

namespace C1.Win.GaldaZo
{
	#region C1OneMonthCalendar
	/// <summary>
	/// Summary description for C1OneMonthCalendar.
	/// </summary>
	internal class C1OneMonthCalendar : UserControl
	{
		/// <summary>
		/// Handler type for UserChange; in this control only DateClicked is raised, from
		/// dl_MouseClick.
		/// </summary>
		public delegate void UserChangeEventHandler(object sender, UserChangeEventArgs e);
		public enum UserChangeKind { None, DateClicked, DateChanged };
		/// <summary>
		/// Keys into the component's Events list. Each is a distinct object instance, so the three
		/// events never share a handler chain.
		/// </summary>
		private static readonly object EVENT_UserChange =	new object();
		private static readonly object EVENT_SelectedDateChanged = new object();
		private static readonly object EVENT_MonthChanged = new object();

		public class UserChangeEventArgs : EventArgs
	    { 
		    public UserChangeKind UserChangeKind;
            public UserChangeEventArgs(UserChangeKind userChangeKind)
		    {
			    UserChangeKind = userChangeKind;
		    }
        }

		/// <summary>
		/// Title label, created in the constructor rather than InitializeComponent and placed in
		/// row 0 across all nine columns.
		/// </summary>
		MonthYearLabel m_lblMonth;
		/// <summary>
		/// Any date inside the month being shown. Only its month counts, because every use passes
		/// it through CalendarHelper.GetMonthStart or GetMonth.
		/// </summary>
		DateTime _month = DateEditMonthCalendar.NullDate;
		private DateTime _selectedDate = DateEditMonthCalendar.NullDate;
		private CalendarWeekRule _calendarWeekRule;
		private bool _showWeekNumbers = false;
		private Font _titleFont;
		/// <summary>
		/// 0 or a negative value autosizes the title row; 1–999 is an absolute pixel height; 1000
		/// or more means 2.5 times the TitleFont height, as applied in _refresh.
		/// </summary>
		private int _titleHeight;
		private Font _dayNamesFont;
		private Font  _boldedFont;
		/// <summary>
		/// Set by _refresh and the leading/trailing fill methods. They take leading or trailing
		/// dates only while those days are shown.
		/// </summary>
		private DateTime _firstVisibleDay = DateEditMonthCalendar.NullDate;
		private DateTime _lastVisibleDay = DateEditMonthCalendar.NullDate;
		/// <summary>
		/// NullDate here means TodayDate reads DateTime.Today afresh on every get.
		/// </summary>
		private DateTime _todayDate = DateEditMonthCalendar.NullDate;
		/// <summary>
		/// Inclusive bounds checked by IsEnabledDate; dates outside them are drawn in
		/// TrailingForeColor and ignore the mouse.
		/// </summary>
		private DateTime _minDate = DateTime.MinValue;
		private DateTime _maxDate = DateTime.MaxValue;
		/// <summary>
		/// These arrays are compared by reference in their setters, so editing an element in place
		/// does not trigger _refresh; assign a new array instead.
		/// </summary>
		private DateTime[] _disabledDates;
		private DateTime[] _boldedDates;
		private DateTime[] _annuallyBoldedDates;
		private DateTime[] _monthlyBoldedDates;
		/// <summary>
		/// Decides which weekday sits in column 2. It is always a concrete DayOfWeek, because the
		/// setter maps Day.Default to the culture's first day.
		/// </summary>
		private DayOfWeek _firstDayOfWeek = CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek;
		private bool _showLeadingDays = true;
		private bool _showTrailingDays = true;
		private bool _showTodayCircle = true;

		private Color _selectionForeColor = SystemColors.ActiveCaptionText;
		private Color _selectionBackColor = SystemColors.ActiveCaption;
		private Color _titleForeColor = SystemColors.ActiveCaptionText;
		private Color _titleBackColor = SystemColors.ActiveCaption;
		private Color _todayBorderColor = Color.Red;
		private Color _trailingForeColor = SystemColors.GrayText;
		private Color _dayNamesColor = SystemColors.ActiveCaption;

		private string _titleFormat = "";

		/// <summary>
		/// Week rows run from c_dayStartRow up to, but not including, c_dayEndRow, so there are six
		/// week rows, 3 through 8.
		/// </summary>
		private const int c_dayStartRow = 3;
		private const int c_dayEndRow = 9;
		private CultureInfo _currentCulture;
		private System.Globalization.Calendar _calendar;
		/// <summary>
		/// Maximum characters per day-name header, applied by _setDayNames.
		/// </summary>
		private int _dayNameLength = 1;


		#region Component Designer generated code
		private System.Windows.Forms.Label m_lblLine;
		private System.Windows.Forms.TableLayoutPanel m_table;
		private System.Windows.Forms.Label m_lblDay1;
		private System.Windows.Forms.Label m_lblDay2;
		private System.Windows.Forms.Label m_lblDay3;
		private System.Windows.Forms.Label m_lblDay4;
		private System.Windows.Forms.Label m_lblDay5;
		private System.Windows.Forms.Label m_lblDay6;
		private System.Windows.Forms.Label m_lblDay7;
		private System.Windows.Forms.Label m_lblVertLine;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		#endregion

        /// <summary>
        /// InitializeComponent must run first because the rest of the constructor adds cells to
        /// m_table, which it creates. Each of the six week rows gets one WeekLabel in column 0 and
        /// seven DayLabels in columns 2–8. These labels are reused for the control's whole
        /// lifetime; only their dates change.
        /// </summary>
        public C1OneMonthCalendar()
		{
			SetStyle(ControlStyles.Selectable, true);
			SetStyle(ControlStyles.OptimizedDoubleBuffer, true); 
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			
			
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// Built once from the control's Font at construction, so a later Font change does not
			// alter BoldedFont unless it is set again.
			_boldedFont = new Font(Font, FontStyle.Bold);

			SuspendLayout();

			m_lblMonth = new MonthYearLabel();
			m_lblMonth.Calendar = Calendar;
			m_table.Controls.Add(m_lblMonth, 0, 0);
			// Nine columns is the full table width, so the title is centered over week numbers and
			// days together.
			m_table.SetColumnSpan(m_lblMonth, 9);
			m_table.Dock = DockStyle.Fill;
			m_table.AutoSize = true;
			m_lblMonth.Location = new Point(0, 2);
			

            // Column 1 is left empty here because the designer's vertical line occupies it,
            // spanning these six rows.
            for (int rowIndex = c_dayStartRow; rowIndex < c_dayEndRow; rowIndex++)
			{
				WeekLabel wl = new WeekLabel();
				wl.Font = _titleFont;
				m_table.Controls.Add(wl, 0, rowIndex);


                // Handlers are attached once per cell; every handler reads the cell's current date
                // from its Tag at event time.
                for (int dayIndex = 2; dayIndex <= 8; dayIndex++)
				{
					DayLabel dl = new DayLabel();
					dl.MouseDown += new MouseEventHandler(dl_MouseDown);
					dl.MouseClick += new MouseEventHandler(dl_MouseClick);
					dl.MouseUp += new MouseEventHandler(dl_MouseUp);
					m_table.Controls.Add(dl, dayIndex, rowIndex);

				}
			}
			
			
			ResumeLayout(false);
		}

		/// <summary>
		/// Gives pressed feedback before the click commits. Only the left button and enabled dates
		/// count. The current selection is redrawn unselected and the pressed cell selected.
		/// ScrollMode is Horizontal for dates in the shown month, Vertical before it and Both after
		/// it. DayLabel.Update uses trailing colors for any non-Horizontal mode, so a leading or
		/// trailing cell never shows selection colors.
		/// </summary>
		private void dl_MouseDown(object sender, MouseEventArgs e)
		{
			if (e.Button != MouseButtons.Left) 
				return;
			DateTime date = ((DayLabel)sender).DateTime;
			if(! IsEnabledDate(date))
				return;
			// Hidden leading or trailing cells hold NullDate and are skipped, as is a press on the
			// already selected date.
			if ((date != DateEditMonthCalendar.NullDate) && (date != SelectedDate))
			{
				// Returns null when nothing is selected or the selected date is not in any of the
				// six week rows.
				DayLabel dl = _labelByDate(SelectedDate);
				if (dl != null)
				{
					if (ContainsDate(SelectedDate))
					{
						dl.Update(this, SelectedDate, ScrollMode.Horizontal, IsBoldedDate(SelectedDate), false);
					}
					else if (SelectedDate < Month)
					{
						dl.Update(this, SelectedDate, ScrollMode.Vertical, IsBoldedDate(SelectedDate), false);
					}
					else
					{
						dl.Update(this, SelectedDate, ScrollMode.Both, IsBoldedDate(SelectedDate), false);
					}
				}
				if (ContainsDate(date))
				{
					((DayLabel)sender).Update(this, date, ScrollMode.Horizontal, IsBoldedDate(date), true);
				}
				else if (date < Month)
				{
					((DayLabel)sender).Update(this, date, ScrollMode.Vertical, IsBoldedDate(date), true);
				}
				else
				{
					((DayLabel)sender).Update(this, date, ScrollMode.Both, IsBoldedDate(date), true);
				}
			}
		}

		/// <summary>
		/// If the parent is a DateEditMonthCalendar with a pending year edit, committing that edit
		/// consumes the click before the button is even checked.
		/// </summary>
		private void dl_MouseClick(object sender, MouseEventArgs e)
		{
            if (Parent is DateEditMonthCalendar && ((DateEditMonthCalendar)Parent).CommitYearEdit())
                return;

            if (e.Button != MouseButtons.Left)
				return;
			DateTime date = ((DayLabel)sender).DateTime;
			if(! IsEnabledDate(date))
				return;
			// A cell holding NullDate leaves the selection unchanged, yet UserChange is still
			// raised below. A leading or trailing date moves Month through the SelectedDate
			// setter.
			if (date != DateEditMonthCalendar.NullDate)
			{
				SelectedDate = date;
			}
			OnUserChange(new UserChangeEventArgs(UserChangeKind.DateClicked));
		}

		/// <summary>
		/// Reverses the look left by dl_MouseDown when the press did not end up changing
		/// SelectedDate: the pressed cell is redrawn unselected and the real selection selected
		/// again.
		/// </summary>
		private void dl_MouseUp(object sender, MouseEventArgs e)
		{
    		if (e.Button != MouseButtons.Left)
				return;
            DateTime date = ((DayLabel)sender).DateTime;
			if(! IsEnabledDate(date))
				return;
			
            if ((date != DateEditMonthCalendar.NullDate) && (date != SelectedDate))
			{
				if (ContainsDate(date))
				{
					// ContainsDate is true here, so the month comparison normally picks
					// Horizontal; the other two branches mirror the leading/trailing split.
					ScrollMode mt;
					if (date.Month == _month.Month) mt = ScrollMode.Horizontal;
					else if (date > _month) mt = ScrollMode.Both;
					else mt = ScrollMode.Vertical;
					((DayLabel)sender).Update(this, date, mt, IsBoldedDate(date), false);
				}
				else if (date < Month)
				{
					((DayLabel)sender).Update(this, date, ScrollMode.Vertical, IsBoldedDate(date), false);
				}
				else
				{
					((DayLabel)sender).Update(this, date, ScrollMode.Both, IsBoldedDate(date), false);
				}

				DayLabel dl = _labelByDate(SelectedDate);
				if (dl != null)
				{
					if (ContainsDate(SelectedDate))
					{
						dl.Update(this, SelectedDate, ScrollMode.Horizontal, IsBoldedDate(SelectedDate), true);
					}
					else if (SelectedDate < Month)
					{
						dl.Update(this, SelectedDate, ScrollMode.Vertical, IsBoldedDate(SelectedDate), true);
					}
					else
					{
						dl.Update(this, SelectedDate, ScrollMode.Both, IsBoldedDate(SelectedDate), true);
					}
				}
			}
		}

		/// <summary>
		/// Exposes the title label so a container can measure and hit-test its month, year and era
		/// parts.
		/// </summary>
		internal MonthYearLabel MonthLabel
		{
			get{return m_lblMonth;}
		}

		public event UserChangeEventHandler UserChange
		{
			add{Events.AddHandler(EVENT_UserChange, value);}
			remove{Events.RemoveHandler(EVENT_UserChange, value);}
		}

		protected virtual void OnUserChange(UserChangeEventArgs e)
		{
			// The Events list stores one combined delegate per key, so a single call reaches every
			// subscriber.
			UserChangeEventHandler handler = (UserChangeEventHandler)Events[EVENT_UserChange];
			if (handler != null)
			{
				handler(this, e);
			}
		}

		/// <summary>
		/// Event fired if SelectedDate value changed.
		/// </summary>
		public event EventHandler SelectedDateChanged
		{
			add{Events.AddHandler(EVENT_SelectedDateChanged, value);}
			remove{Events.RemoveHandler(EVENT_SelectedDateChanged, value);}
		}

		/// <summary>
		/// Raise the SelectedDateChanged event.
		/// </summary>
		protected virtual void OnSelectedDateChanged(EventArgs e)
		{
			EventHandler handler = (EventHandler)Events[EVENT_SelectedDateChanged];
			if (handler != null)
			{
				handler(this, e);
			}
		}


		/// <summary>
		/// Event fired if Month value changed.
		/// </summary>
		public event EventHandler MonthChanged
		{
			add{Events.AddHandler(EVENT_MonthChanged, value);}
			remove{Events.RemoveHandler(EVENT_MonthChanged, value);}
		}

		/// <summary>
		/// Raise the MonthChanged event.
		/// </summary>
		protected virtual void OnMonthChanged(EventArgs e)
		{
			EventHandler handler = (EventHandler)Events[EVENT_MonthChanged];
			if (handler != null)
			{
				handler(this, e);
			}
		}

		#region Helper Methods
		
		/// <summary>
		/// Sunday=0 through Saturday=6; -1 only for a value outside the enum.
		/// </summary>
		private static int DayOfWeekToAbsIndex(DayOfWeek dayOfWeek)
		{
			switch (dayOfWeek)
			{
				case DayOfWeek.Sunday:
					return 0;
				case DayOfWeek.Monday:
					return 1;
				case DayOfWeek.Tuesday:
					return 2;
				case DayOfWeek.Wednesday:
					return 3;
				case DayOfWeek.Thursday:
					return 4;
				case DayOfWeek.Friday:
					return 5;
				case DayOfWeek.Saturday:
					return 6;
			}
			return -1;
		}

		/// <summary>
		/// Day.Default, or any value not listed, resolves to the thread culture's first day of week
		/// at call time.
		/// </summary>
		private static DayOfWeek DayToDayOfWeek(Day day)
		{
			switch (day)
			{
				case Day.Sunday:
					return DayOfWeek.Sunday;
				case Day.Monday:
					return DayOfWeek.Monday;
				case Day.Tuesday:
					return DayOfWeek.Tuesday;
				case Day.Wednesday:
					return DayOfWeek.Wednesday;
				case Day.Thursday:
					return DayOfWeek.Thursday;
				case Day.Friday:
					return DayOfWeek.Friday;
				case Day.Saturday:
					return DayOfWeek.Saturday;
				default:
					return CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek;
			}
		}
		
		/// <summary>
		/// Because _firstDayOfWeek is always concrete, the FirstDayOfWeek getter never yields
		/// Day.Default through this mapping.
		/// </summary>
		private static Day DayOfWeekToDay(DayOfWeek dayOfWeek)
		{
			switch (dayOfWeek)
			{
				case DayOfWeek.Sunday:
					return Day.Sunday;
				case DayOfWeek.Monday:
					return Day.Monday;
				case DayOfWeek.Tuesday:
					return Day.Tuesday;
				case DayOfWeek.Wednesday:
					return Day.Wednesday;
				case DayOfWeek.Thursday:
					return Day.Thursday;
				case DayOfWeek.Friday:
					return Day.Friday;
				case DayOfWeek.Saturday:
					return Day.Saturday;
				default:
					return Day.Default;
			}
		}

		/// <summary>
		/// Week numbers use the thread culture's calendar, not this control's Calendar or
		/// CurrentCulture property.
		/// </summary>
		internal static int GetWeekOfYear(DateTime date, CalendarWeekRule calendarWeekRule, Day firstDayOfWeek)
		{
			return CultureInfo.CurrentCulture.Calendar.GetWeekOfYear(date, calendarWeekRule, DayToDayOfWeek(firstDayOfWeek));
		}

		/// <summary>
		/// Column offset relative to the first day of week. Example: with Monday first (abs 1),
		/// Sunday (abs 0) gives 7+0−1=6, the last column, and Wednesday (abs 3) gives 2.
		/// </summary>
		private int DayOfWeekIndex(DayOfWeek dayOfWeek)
		{
			int firstIndex = DayOfWeekToAbsIndex(_firstDayOfWeek);
			int dayOfWeekIndex = DayOfWeekToAbsIndex(dayOfWeek);
			if (dayOfWeekIndex >= firstIndex)
				return dayOfWeekIndex - firstIndex;
			return 7 + dayOfWeekIndex - firstIndex;
		}

		/// <summary>
		/// Walks seven consecutive days from today so each weekday is visited once and stored at
		/// its display column. It takes the shortest name, falls back to the full name if that is
		/// shorter than _dayNameLength, then cuts to _dayNameLength. Example: length 3 with
		/// shortest "Mo" and full "Monday" gives "Mon"; length 1 gives "M". A length above the full
		/// name keeps the full name.
		/// </summary>
		private void _setDayNames()
		{
			this.SuspendLayout();
			m_table.SuspendLayout();
			string[] dayNames = new string[7];
			DateTime date = DateTime.Today;
			for (int i = 0; i < 7; i++)
			{
				int index = DayOfWeekIndex(date.DayOfWeek);
				dayNames[index] = CurrentCulture.DateTimeFormat.GetShortestDayName(date.DayOfWeek);
				if (dayNames[index].Length < _dayNameLength)
				{
					dayNames[index] = CurrentCulture.DateTimeFormat.GetDayName(date.DayOfWeek); 
				}
				if (dayNames[index].Length > _dayNameLength)
				{
					dayNames[index] = dayNames[index].Substring(0, _dayNameLength);
				}
				date = date.AddDays(1);
			}

			// The seven header labels sit in columns 2–8 in display order, so dayNames index 0 is
			// the first day of week.
			m_lblDay1.Text = dayNames[0];
			m_lblDay1.ForeColor = DayNamesColor;
			m_lblDay1.Font = DayNamesFont;
			m_lblDay2.Text = dayNames[1];
			m_lblDay2.ForeColor = DayNamesColor;
			m_lblDay2.Font = DayNamesFont;
			m_lblDay3.Text = dayNames[2];
			m_lblDay3.ForeColor = DayNamesColor;
			m_lblDay3.Font = DayNamesFont;
			m_lblDay4.Text = dayNames[3];
			m_lblDay4.ForeColor = DayNamesColor;
			m_lblDay4.Font = DayNamesFont;
			m_lblDay5.Text = dayNames[4];
			m_lblDay5.ForeColor = DayNamesColor;
			m_lblDay5.Font = DayNamesFont;
			m_lblDay6.Text = dayNames[5];
			m_lblDay6.ForeColor = DayNamesColor;
			m_lblDay6.Font = DayNamesFont;
			m_lblDay7.Text = dayNames[6];
			m_lblDay7.ForeColor = DayNamesColor;
			m_lblDay7.Font = DayNamesFont;
			m_table.ResumeLayout(true);
			this.ResumeLayout(true);

		}

		/// <summary>
		/// The order matters. The title row and title label come first, then day names, then the
		/// month's own cells. Those cells yield rowend, the row where the next month begins, which
		/// _fillTrailingDays and _fillWeekNum need. Layout is suspended throughout so the many
		/// label updates cause a single layout pass.
		/// </summary>
		private void _refresh()
		{
			this.SuspendLayout();
			m_table.SuspendLayout();
			// Example: TitleHeight 30 gives a 30-pixel title row; 1000 with a 12-pixel TitleFont
			// gives 30 pixels; 0 autosizes. A value of 1000 or more with no TitleFont also
			// autosizes.
			if ((TitleHeight > 0) && (TitleHeight < 1000))
			{
				m_table.RowStyles[0].SizeType = SizeType.Absolute;
				m_table.RowStyles[0].Height = TitleHeight;
			}
			else if ((TitleHeight >= 1000) && (TitleFont != null))
			{
				m_table.RowStyles[0].SizeType = SizeType.Absolute;
				m_table.RowStyles[0].Height = (int)(TitleFont.Height * 2.5);
			}
			else
			{
				m_table.RowStyles[0].SizeType = SizeType.AutoSize;
			}

			// Setting Date rebuilds the title text, so Calendar, culture and format must already
			// be current when it is assigned.
			m_lblMonth.BackColor = TitleBackColor;
			m_lblMonth.ForeColor = TitleForeColor;
			m_lblMonth.CurrentCulture = CurrentCulture;
			m_lblMonth.TitleFormat = TitleFormat;
			m_lblMonth.Date = _month;

			DayLabel dl;

			_setDayNames();
			

			// Starts at day 1 under Calendar and walks forward until the month, as Calendar counts
			// it, changes.
			DateTime start = CalendarHelper.GetMonthStart(_month, Calendar);
			_firstVisibleDay = start;
			int rowend = c_dayStartRow;

			// The walk stops at the calendar's last supported day, so AddDays is never asked to
			// step beyond it.
			System.DateTime maxDate = this.Calendar.MaxSupportedDateTime.Date; 
			do
			{
				int index = DayOfWeekIndex(start.DayOfWeek);
				// When leading days are shown and day 1 falls in the first column, the month
				// starts one row lower, so row 3 shows a full week of the previous month.
				if ((_showLeadingDays) && (CalendarHelper.GetDayOfMonth(start, Calendar) == 1) && (index == 0))
				{
					rowend += 1;
				}
				// Columns 2–8 map to day offsets 0–6. rowend advances whenever the next date is
				// the first day of week, so after the loop it names the row holding the next
				// month's first day.
				dl = (DayLabel)m_table.GetControlFromPosition(index + 2, rowend);
				// Selection is matched by exact DateTime equality with the stored selected date.
				dl.Update(this, start, ScrollMode.Horizontal, IsBoldedDate(start), start == _selectedDate, IsEnabledDate(start));
				
				_lastVisibleDay = start;
				if (start == maxDate)			
					break;
				
				start = start.AddDays(1);
				if (start.DayOfWeek == _firstDayOfWeek) 
					rowend += 1;				
			}
			while (CalendarHelper.GetMonth(start, Calendar) == CalendarHelper.GetMonth(_month, Calendar));


			_fillLeadingDays();
			
			_fillTrailingDays(rowend);
			
			_fillWeekNum(rowend);
			

			m_lblVertLine.Size = new Size(1, 23);
			m_table.ResumeLayout(true);
			this.ResumeLayout(true);
		}
	    
		

		/// <summary>
		/// Takes the week number of the last cell in row 3 and adds one per row. If that first week
		/// is 52 or more, the next row restarts at 1. Example: row 3 holding late December reads
		/// 52, row 4 reads 1, row 5 reads 2. Rows below rowend are blanked with 0. With
		/// ShowWeekNumbers off, 0 blanks every row.
		/// </summary>
		private void _fillWeekNum(int rowend)
		{
			int weekOfYear = GetWeekOfYear(((DayLabel)m_table.GetControlFromPosition(8, c_dayStartRow)).DateTime, CalendarWeekRule, FirstDayOfWeek);
			bool isWeek = weekOfYear >= 52;
			for (int i = c_dayStartRow; i <= rowend; i++)
			{	
				WeekLabel wl = (WeekLabel)m_table.GetControlFromPosition(0, i);
				if (_showWeekNumbers)
				{
					wl.Update(this, weekOfYear);
				}
				else
				{
					wl.Update(this, 0);
				}
				if (isWeek)
				{
					weekOfYear = 1;
					isWeek = false;
				}
				else
				{
					weekOfYear += 1;
				}
		    }
			for (int i = rowend + 1; i < c_dayEndRow; i++)
			{
				((WeekLabel)m_table.GetControlFromPosition(0, i)).Update(this, 0);
			}
		}

	    

		/// <summary>
		/// Fills row 3 to the left of day 1, walking backward from the previous month's last day.
		/// With leading days hidden, those cells get NullDate and paint nothing.
		/// </summary>
		private void _fillLeadingDays()
		{
			if (_month == DateEditMonthCalendar.NullDate) 
				return;
           

			try
			{
				DateTime date = CalendarHelper.GetMonthStart(_month, Calendar);
				date = CalendarHelper.AddDaysToDate(date, -1, Calendar);
				int index = DayOfWeekIndex(date.DayOfWeek) + 2;
				// An index of 8 means the previous month ended in the last column. The month then
				// starts in column 2: with leading days hidden, row 3 already holds the month and
				// must not be overwritten; with them shown, the month moved to row 4 and row 3
				// takes seven earlier days.
				if ((index < 8) || (_showLeadingDays))
				{
					for (int i = index; i >= 2; i--)
					{
						DayLabel dl = (DayLabel)m_table.GetControlFromPosition(i, c_dayStartRow);
						dl.Update(this, _showLeadingDays ? date : DateEditMonthCalendar.NullDate, ScrollMode.Vertical, IsBoldedDate(date), false);
						if (_showLeadingDays)
						{
							_firstVisibleDay = date;
						}
						date = CalendarHelper.AddDaysToDate(date, -1, Calendar);
					}
				}
			}
			catch
			{
				DateTime minDate = this.Calendar.MinSupportedDateTime.Date; 
                // When stepping back past the calendar's first supported date throws, the cells up
                // to the column of the day before that date are blanked instead.
                int index = DayOfWeekIndex(minDate.DayOfWeek == DayOfWeek.Sunday ? DayOfWeek.Saturday : minDate.DayOfWeek - 1) + 2;
                for (int i = 2; i <= index; i++)
				{
					DayLabel dl = (DayLabel)m_table.GetControlFromPosition(i, c_dayStartRow);
					dl.Update(this, DateEditMonthCalendar.NullDate, ScrollMode.Vertical, false, false);
				}
			}

		}

		/// <summary>
		/// Fills from the given row to row 8 with the days after the month, so all six week rows
		/// are always populated. Example: a month that ends mid-row 7 fills the rest of row 7 and
		/// all of row 8. Rows are advanced whenever the next date is the first day of week.
		/// </summary>
		private void _fillTrailingDays(int row)
		{
			DateTime endOfMonth = CalendarHelper.GetMonthStart(_month, Calendar);
			if (!(endOfMonth.Year == this.Calendar.MaxSupportedDateTime.Date.Year 
			    && endOfMonth.Month == this.Calendar.MaxSupportedDateTime.Date.Month))
			{
				endOfMonth = CalendarHelper.AddMonthsToDate(endOfMonth, 1, Calendar);
			}
			else
			{
				// In the calendar's last supported month there is no following month. Every
				// remaining cell is blanked and disabled, starting from the weekday after the last
				// supported date.
				DayOfWeek date1 = (this.Calendar.MaxSupportedDateTime.Date.DayOfWeek == DayOfWeek.Saturday ? DayOfWeek.Sunday : this.Calendar.MaxSupportedDateTime.Date.DayOfWeek + 1);
                while (row < c_dayEndRow)
				{
					int index = DayOfWeekIndex(date1) + 2;
					for (int i = index; i  < 9; i++)
					{
						DayLabel dl = (DayLabel)m_table.GetControlFromPosition(i, row);
						dl.Update(this, DateEditMonthCalendar.NullDate, ScrollMode.Both, false, false, false);
						date1 = date1 == DayOfWeek.Saturday ? DayOfWeek.Sunday : date1 + 1;

						if (date1 == _firstDayOfWeek)
							row += 1;
					}
				}
				return;
			}

			DateTime date = endOfMonth;
			while (row < c_dayEndRow)
			{
				int index = DayOfWeekIndex(date.DayOfWeek) + 2;
				for (int i = index; i  < 9; i++)
				{
					DayLabel dl = (DayLabel)m_table.GetControlFromPosition(i, row);
					dl.Update(this, _showTrailingDays ? date : DateEditMonthCalendar.NullDate, ScrollMode.Both, IsBoldedDate(date), false);
					if (_showTrailingDays)
					{
						_lastVisibleDay = date;
					}
					date = CalendarHelper.AddDaysToDate(date, 1, Calendar);
					
					if (((System.DayOfWeek)date.DayOfWeek) == _firstDayOfWeek)
						row += 1;
				}
			}
		}

		private DayLabel _labelByDate(DateTime date)
		{
			if (date == DateEditMonthCalendar.NullDate)
				return null;

			// The column is fixed by weekday, so at most six cells are checked.
			int j = DayOfWeekIndex(date.DayOfWeek) + 2;
			// The search runs from the first week row and stops at the first cell whose date
			// matches year, month and day, so leading and trailing copies in other rows are also
			// found.
			for (int i = c_dayStartRow; i < c_dayEndRow; i++)
			{
				DayLabel dl = m_table.GetControlFromPosition(j, i) as DayLabel;
				if (dl != null && dl.DateTime.Day == date.Day && dl.DateTime.Month == date.Month && 
					dl.DateTime.Year == date.Year)
					return dl;
			}
			return null;
		}

		public DateTime TodayDate
		{
			get
			{ 
				// Setting NullDate returns TodayDate to following the system date.
				if (_todayDate != DateEditMonthCalendar.NullDate)
                    return _todayDate;
				return DateTime.Today;
			}
			set
			{
				if (_todayDate != value)
				{
					_todayDate = value;
					_refresh();
				}
			}
		}

		public DateTime Month
		{
			get{return _month;}
			// Clears a selection that falls outside the new month before _refresh runs, so
			// SelectedDateChanged fires before MonthChanged. Assigning the same month does
			// nothing.
			set
			{
				if (value != _month)
				{
					_month = value;
					if (!ContainsDate(_selectedDate))
					{
						SelectedDate = DateEditMonthCalendar.NullDate;
					}
					_refresh();
					OnMonthChanged(EventArgs.Empty);
				}
			}
		}

		public DateTime SelectedDate
		{
			get{return _selectedDate;}
			// A new date inside the shown month, or NullDate, just swaps highlight between two
			// labels. Any other date sets Month, which redraws the grid with the selection kept.
			// Example: showing March and selecting 2 April moves Month to April, raising
			// MonthChanged before SelectedDateChanged.
			set
			{
				if (_selectedDate != value)
				{
					// The old label is looked up before the field changes, because afterwards
					// _labelByDate would find the new date.
					DayLabel dl = _labelByDate(_selectedDate);
					_selectedDate = value;
					if (ContainsDate(_selectedDate) || _selectedDate == DateEditMonthCalendar.NullDate)
					{
						if (dl != null) 
							dl.Update(this, dl.DateTime, ScrollMode.Horizontal, IsBoldedDate(dl.DateTime), false, IsEnabledDate(dl.DateTime));
						dl = _labelByDate(_selectedDate);
						if (dl != null)
							dl.Update(this, dl.DateTime, ScrollMode.Horizontal, IsBoldedDate(dl.DateTime), true, IsEnabledDate(dl.DateTime));
					}
					else
					{
						Month = _selectedDate;
					}
					OnSelectedDateChanged(EventArgs.Empty);
				}
			}
		}
		[DefaultValue(true)]
		public bool ShowLeadingDays
		{
			get{return _showLeadingDays;}
			// A full refresh is needed because hiding or showing leading days can shift the whole
			// month by a row.
			set
			{
				if (_showLeadingDays != value)
				{
					_showLeadingDays = value;
					_refresh();
				}
			}
		}

		[DefaultValue(true)]
		public bool ShowTrailingDays
		{
			get{return _showTrailingDays;}
			// Repeats _refresh's walk only to find the row where the next month begins, then
			// refills just the trailing cells rather than the whole grid.
			set
			{
				if (_showTrailingDays != value)
				{
					_showTrailingDays = value;
					DateTime date = CalendarHelper.GetMonthStart(_month, Calendar);
					int rowend = c_dayStartRow;
					do
					{
						int index = DayOfWeekIndex(date.DayOfWeek);
						if ((_showLeadingDays) && (date.Day == 1) && (index == 0))
						{
							rowend += 1;
						}
						date = CalendarHelper.AddDaysToDate(date, 1, Calendar);
						
						if (date.DayOfWeek == _firstDayOfWeek) 
							rowend += 1;				
					}
					while (CalendarHelper.GetMonth(date, Calendar) == CalendarHelper.GetMonth(_month, Calendar));


					this.SuspendLayout();
					m_table.SuspendLayout();
					_fillTrailingDays(rowend);
					m_table.ResumeLayout(true);
					this.ResumeLayout(true);
				}
			}
		}

		public System.Globalization.Calendar Calendar
		{
          // Falls back to the thread culture's calendar when none is set. The setter does not
          // redraw; the grid uses the new calendar at the next _refresh.
          get 
            {
				if (_calendar == null)
					return CultureInfo.CurrentCulture.Calendar;
                return _calendar;
            }
          set
            { _calendar = value;
						OnCalendarChanged();}
		}

		/// <summary>
		/// If the shown month precedes the calendar's first supported date, _month moves to one
		/// month after that date. The field is written directly, so no MonthChanged is raised and
		/// the selection is not checked.
		/// </summary>
		private void OnCalendarChanged()
		{
		  if (_calendar.MinSupportedDateTime > _month)
			  _month = _calendar.MinSupportedDateTime.AddMonths(1);
      if (m_lblMonth != null)
        m_lblMonth.Calendar = _calendar; 
		}

		public CultureInfo CurrentCulture
		{
			// Null means the thread culture is used. Setting it does not redraw.
			get
			{
				if (_currentCulture == null)
				{
					return CultureInfo.CurrentCulture;	
				}
				return _currentCulture;
			}
			set{_currentCulture = value;}
		}

		[DefaultValue(CalendarWeekRule.FirstDay)]
		public CalendarWeekRule CalendarWeekRule
		{
			// The setter refreshes even when the value is unchanged.
			get {return _calendarWeekRule;}
			set
			{
				_calendarWeekRule = value;
				_refresh();
			}
		}

		[DefaultValue(false)]
		public bool ShowWeekNumbers
		{
			// The vertical line takes the separator color while week numbers show and the
			// control's background otherwise, which hides it.
			get {return _showWeekNumbers;}
			set
			{
				_showWeekNumbers = value;
				if (value)
				{
					m_lblVertLine.BackColor = m_lblLine.BackColor;
				}
				else
				{
					m_lblVertLine.BackColor = BackColor;
				}
				_refresh();
			}
		}

		[RefreshProperties(RefreshProperties.Repaint)]
		public Color SelectionForeColor
		{
			get{return _selectionForeColor;}
			// Only the selected cell is redrawn, since no other cell uses selection colors.
			set
			{
				if (_selectionForeColor != value)
				{
					_selectionForeColor = value;
					DayLabel dl = _labelByDate(_selectedDate);
					if (dl != null) dl.Update(this, _selectedDate, ScrollMode.Horizontal, IsBoldedDate(_selectedDate), true);
				}
			}
		}

		[RefreshProperties(RefreshProperties.Repaint)]
		public Color SelectionBackColor
		{
			get{return _selectionBackColor;}
			set
			{
				if (_selectionBackColor != value)
				{
					_selectionBackColor = value;
					DayLabel dl = _labelByDate(_selectedDate);
					if (dl != null) dl.Update(this, _selectedDate, ScrollMode.Horizontal, IsBoldedDate(_selectedDate), true);
				}
			}
		}

		[RefreshProperties(RefreshProperties.Repaint)]
		public Color TitleForeColor
		{
			get{return _titleForeColor;}
			set
			{
				if (_titleForeColor != value)
				{
					_titleForeColor = value;
					_refresh();
				}
			}
		}

		[RefreshProperties(RefreshProperties.Repaint)]
		public Color TitleBackColor
		{
			get{return _titleBackColor;}
			set
			{
				if (_titleBackColor != value)
				{
					_titleBackColor = value;
					_refresh();
				}
			}
		}

		[RefreshProperties(RefreshProperties.Repaint)]
		public Color LineColor
		{
			// The separator color lives in m_lblLine.BackColor; m_table_CellPaint reads it to
			// paint row 2.
			get{return m_lblLine.BackColor;}
			set
			{
				if (m_lblLine.BackColor != value)
				{
					m_lblLine.BackColor = value;
					if (_showWeekNumbers)
					{
						m_lblVertLine.BackColor = m_lblLine.BackColor;
					}
					else
					{
						m_lblVertLine.BackColor = BackColor;
					}
				}
			}
		}

		public Color TodayBorderColor
		{
			get{return _todayBorderColor;}
			// Only today's cell is invalidated, because OnPaint reads this color when it draws the
			// border.
			set
			{
				if (_todayBorderColor != value)
				{
					_todayBorderColor = value;
					DayLabel dl = _labelByDate(TodayDate);
					if (dl != null) dl.Invalidate();
				}
			}
		}

		public Color TrailingForeColor
		{
			get{return _trailingForeColor;}
			set
			{
				if (_trailingForeColor != value)
				{
					_trailingForeColor = value;
					_refresh();
				}
			}
		}

		public Color DayNamesColor
		{
			get{return _dayNamesColor;}
			set
			{
				if (_dayNamesColor != value)
				{
					_dayNamesColor = value;
					_refresh();
				}
			}
		}

		[DefaultValue(Day.Default)]
		public Day FirstDayOfWeek
		{
			// Example: with Sunday stored, the getter returns Day.Sunday. Setting Day.Default then
			// differs, so it resolves to the culture's first day and refreshes.
			get{return DayOfWeekToDay(_firstDayOfWeek);}
			set
			{
				if (FirstDayOfWeek != value)
				{
					_firstDayOfWeek = DayToDayOfWeek(value);
					_refresh();
				}
			}
		}


		[DefaultValue("")]
		public string TitleFormat
		{
			get{return _titleFormat;}
			set
			{
				if (_titleFormat != value)
				{
					_titleFormat = value;
					_refresh();
				}
			}
		}

		[DefaultValue(null)]
		public Font TitleFont
		{
			get{return _titleFont;}
			// Applied to the title label at once without a refresh. A TitleHeight of 1000 or more
			// uses this font at the next _refresh.
			set
			{
				if (_titleFont != value)
				{
					_titleFont = value;
					m_lblMonth.Font = _titleFont;
				}
			}
		}

		[DefaultValue(null)]
		public Font DayNamesFont
		{
			get{return _dayNamesFont;}
			set
			{
				if (_dayNamesFont != value)
				{
					_dayNamesFont = value;
					_refresh();
				}
			}
		}

		[DefaultValue(1)]
		public int DayNameLength
		{
			get{return _dayNameLength;}
			// Only the header labels are rewritten; the day cells keep their content.
			set
			{
				if ( _dayNameLength != value)
				{
					_dayNameLength  = value;
					_setDayNames();
				}
			}
		}

		[DefaultValue(0)]
		public int TitleHeight
		{
			get{return _titleHeight;}
			set
			{
				if (_titleHeight != value)
				{
					_titleHeight = value;
					_refresh();
				}
			}
		}

		public Font BoldedFont
		{
			get{return _boldedFont;}
			set
			{
				if (_boldedFont != value)
				{_boldedFont = value; _refresh();}
				
			}
		}

		[DefaultValue(null)]
		public DateTime[] BoldedDates
		{
			get{return _boldedDates;}
			set
			{
				if (_boldedDates != value)
				{
					_boldedDates = value;
					_refresh();
				}
			}
		}

		public DateTime MaxDate
		{
			get{return _maxDate;}
			set
			{
				if (_maxDate != value)
				{
					_maxDate = value;
					_refresh();
				}
			}
		}

		public DateTime MinDate
		{
			get{return _minDate;}
			set
			{
				if (_minDate != value)
				{_minDate = value; _refresh();}
			}
		}

		[DefaultValue(null)]
		public DateTime[] DisabledDates
		{
			get{return _disabledDates;}
			set
			{
				if (_disabledDates != value)
				{_disabledDates = value; _refresh();}
			}
		}

		[DefaultValue(null)]
		public DateTime[] AnnuallyBoldedDates
		{
			get{return _annuallyBoldedDates;}
			set
			{
				if (_annuallyBoldedDates != value)
				{
					_annuallyBoldedDates = value;
					_refresh();
				}
			}
		}

		[DefaultValue(null)]
		public DateTime[] MonthlyBoldedDates
		{
			get{return _monthlyBoldedDates;}
			set
			{
				if (_monthlyBoldedDates != value)
				{_monthlyBoldedDates = value; _refresh();}
			}
		}


		[DefaultValue(true)]
		public bool ShowTodayCircle
		{
			get{return _showTodayCircle;}
			set
			{
				if (_showTodayCircle != value)
				{
					_showTodayCircle = value;
					_refresh();
				}
			}
		}

		/// <summary>
		/// Meaningful only after a _refresh has filled the grid. Until then both are NullDate.
		/// </summary>
		public DateTime FirstVisibleDay {get{return _firstVisibleDay;}}
		public DateTime LastVisibleDay {get{return _lastVisibleDay;}}
		
		/// <summary>
		/// Half-open range from the month's first day up to the next month's first day.
		/// </summary>
		public bool ContainsDate(DateTime date)
		{
            DateTime sstart = CalendarHelper.GetMonthStart(_month, Calendar);
			DateTime eend;
			// In the last month DateTime can hold, adding a month would overflow, so
			// DateTime.MaxValue becomes the exclusive end.
			if (sstart.Year == 9999 && sstart.Month == 12)
			{
				eend = DateTime.MaxValue;
			}
			else
				eend = CalendarHelper.AddMonthsToDate(sstart, 1, Calendar);
			return (((date.CompareTo(sstart) >= 0) && (date.CompareTo(eend) < 0)));
		}

		/// <summary>
		/// The three lists are tried in turn and the first match returns true. Null lists are
		/// skipped. Matching is by day, by month and day, or by day of month under Calendar.
		/// </summary>
		public bool IsBoldedDate(DateTime date)
		{
			if (BoldedDates != null)
			{
                foreach (DateTime d in BoldedDates)
                {
	              if (CalendarHelper.IsSameDay(date, d, Calendar))
		            return true;
                }
			}
			
			if (AnnuallyBoldedDates != null)
			{
                foreach (DateTime d in AnnuallyBoldedDates)
                {
                    if (CalendarHelper.IsSameMonthAndDay(date, d, Calendar))
					return true;
                }
			}

			if (MonthlyBoldedDates != null)
			{
                foreach (DateTime d in MonthlyBoldedDates)
                {
                    if (CalendarHelper.IsSameDayOfMonth(date, d, Calendar))
                        return true;
                }
			}
			return false;
		}

		public bool IsEnabledDate(DateTime date)
		{
			// Both bounds are inclusive and compared as full DateTime values; DisabledDates then
			// match by day under Calendar.
			if (date < MinDate || date > MaxDate)
				return false;
			if (DisabledDates == null)
				return true;
            foreach (DateTime d in DisabledDates)
			{
                if (CalendarHelper.IsSameDay(date, d, Calendar))
					return false;
			}
			return true;
		}
		#endregion

		#region DateLabelBase
		/// <summary>
		/// Shared base that lets the label types convert digits through
		/// CalendarHelper.ToNativeDigits.
		/// </summary>
		internal abstract class DateLabelBase : Label
		{

			protected string TranslateNumbersToNative(string value)
			{
				return CalendarHelper.ToNativeDigits(value);
			}
		}
		#endregion

		#region DayLabel
		/// <summary>
		/// A grid cell whose Tag holds its date. _current records how the date relates to the shown
		/// month: Horizontal for in-month, Vertical for leading, Both for trailing, None for empty.
		/// </summary>
		internal class DayLabel : DateLabelBase
		{
			private ScrollMode _current;
			private System.Globalization.Calendar _calendar;

			public DayLabel()
			{
				// Tag must hold a DateTime before Update runs, because Update reads the old date
				// through the DateTime property.
				Tag = DateEditMonthCalendar.NullDate;
				Dock = DockStyle.Fill;
				AutoSize = true;
				MinimumSize = new Size(25, 1);
				TextAlign = ContentAlignment.MiddleRight;
				Margin = new Padding(0);
				Padding = new Padding(0, 1, 0, 1);
				Update(null, DateEditMonthCalendar.NullDate, ScrollMode.None, false, false);
			}

			internal System.Globalization.Calendar Calendar
			{
			  get 
				{
					if (_calendar == null)
						return CultureInfo.CurrentCulture.Calendar;
					return _calendar;
				}
			  set
				{ _calendar = value;}
			}

			public DateTime DateTime
			{
				get{return (DateTime)Tag;}
			}

			public ScrollMode Current
			{
				get{return _current;}
			}

			private C1OneMonthCalendar _owner
			{
				get
				{
					// The cell's parent is m_table, whose parent is the calendar control.
					return Parent.Parent as C1OneMonthCalendar;
				}
			}

			public void Update(C1OneMonthCalendar owner, DateTime dt, ScrollMode currentMonth, bool bolded, bool selected, bool enabled = true)
			{
				// Both flags describe the old date, read from Tag before it is replaced.
				bool isToday = (owner != null) && (DateTime.Date == owner.TodayDate);
				bool isEmpty = (DateTime == DateEditMonthCalendar.NullDate);
				Tag = dt;
				string t = CalendarHelper.GetDayOfMonth(dt, Calendar).ToString();
				if (C1DateEdit.HasFloatingPlaceholder)
				{
					t = TranslateNumbersToNative(t);
				}
				Text = t;
				_current = currentMonth;
				if ((owner != null) && (dt != DateEditMonthCalendar.NullDate))
				{
					if (bolded)
					{
						Font = owner.BoldedFont;
					}
					else
					{
						ResetFont();
					}

					// Leading, trailing and disabled dates all get TrailingForeColor and the
					// default background, so only an enabled in-month cell can show selection
					// colors.
					if ((currentMonth != ScrollMode.Horizontal) 
						|| (!enabled))
					{
						ForeColor = owner.TrailingForeColor;
						ResetBackColor();
					}
					else
					{
						if (selected)
						{
							ForeColor = owner.SelectionForeColor;
							BackColor = owner.SelectionBackColor;
						}
						else
						{
							ResetForeColor();
							ResetBackColor();
						}
						// Compares whether the new date is DateTime.Today with whether the old
						// date was the owner's TodayDate. A difference forces a repaint so OnPaint
						// adds or removes the border.
						if ((dt.Date == DateTime.Today) != isToday)
							Invalidate();
					}
				}
				else
				{
					_current = ScrollMode.None;
					// When both old and new dates are NullDate, the resets are skipped.
					if (!isEmpty)
					{
						ResetFont();
						ResetForeColor();
						ResetBackColor();
					}
				}
			}
			
			protected override void OnPaint(PaintEventArgs e)
			{
				// An empty cell paints nothing, not even its background or text.
				if (DateTime == DateEditMonthCalendar.NullDate)
					return;
				base.OnPaint(e);
				C1OneMonthCalendar owner = Parent.Parent as C1OneMonthCalendar;
				if (owner != null)
				{
					if (DateTime.Date == owner.TodayDate)
					{
						if (owner.ShowTodayCircle)
						{
							Pen pen;
							// The common red case uses the shared stock pen; any other color
							// creates a pen for this paint.
							if (owner.TodayBorderColor == Color.Red)
							{
								pen = Pens.Red;
							}
							else
							{
								pen = new Pen(owner.TodayBorderColor);
							}
							// DrawRectangle covers width+1 by height+1 pixels, so shrinking by one
							// keeps the right and bottom edges inside the cell.
							Rectangle rect = ClientRectangle;
							rect.Width -= 1;
							rect.Height -= 1;
							e.Graphics.DrawRectangle(pen, rect);
						}
					}
				}
			}
		}
		#endregion
		#region WeekLabel
		/// <summary>
		/// Tag holds the week number; 0 means blank and suppresses painting entirely.
		/// </summary>
		internal class WeekLabel : DateLabelBase
		{
			public WeekLabel()
			{
				Tag = 0;
				Dock = DockStyle.Fill;
				AutoSize = true;
				TextAlign = ContentAlignment.MiddleRight;
				Margin = new Padding(0);
				Padding = new Padding(0, 1, 0, 1);
				Update(null, 0);
			}

			public Int32 WeekNum
			{
				get{return (Int32)Tag;}
			}


			private C1OneMonthCalendar _owner
			{
				get
				{
					return Parent.Parent as C1OneMonthCalendar;
				}
			}


			public void Update(C1OneMonthCalendar owner, int week)
			{
				Tag = week;
				if (week == 0)
				{
					Text = "";
				}
				else
				{
					bool unicode = C1DateEdit.HasFloatingPlaceholder;
					string t = week.ToString();
					if (unicode)
					{
						Text = TranslateNumbersToNative(t);
					}
					else
					{
						Text = t;
					}
				}
				// ForeColor is updated only for a real week number with an owner; blank labels
				// keep their previous color.
				if ((owner != null) && (week != 0))
				{
					ForeColor = owner.DayNamesColor;
					Invalidate();
				}
			}

			protected override void OnPaint(PaintEventArgs e)
			{
				if (WeekNum == 0)
					return;

				base.OnPaint(e);
			}
		}
		#endregion

		#region MonthYearLabel
		/// <summary>
		/// Renders the month/year title and records where the month, year and era parts fall.
		/// MeasureRanges turns those positions into rectangles, and GetHitTest maps a point to a
		/// part. Setting Date rebuilds the text, so Calendar, CurrentCulture and TitleFormat must
		/// be set beforehand.
		/// </summary>
		internal class MonthYearLabel : DateLabelBase
		{
			private string _text = null;
			private string _monText = null;
			private string _yearText = null;
			private StringFormat _stringFormat = new StringFormat();
			private DateTime _date = System.Globalization.CultureInfo.CurrentCulture.Calendar.MinSupportedDateTime;
			private RectangleF _monRect = RectangleF.Empty;
			private RectangleF _yearRect = RectangleF.Empty;
			private RectangleF _eraRect = RectangleF.Empty;
			private System.Globalization.CultureInfo _currentCulture;
			private System.Globalization.Calendar _calendar;

			internal System.Globalization.Calendar Calendar
			{
			  get 
				{
					if (_calendar == null)
						return CultureInfo.CurrentCulture.Calendar;
					return _calendar;
				}
			  set
				{ _calendar = value;}
			}
			
			public string TitleFormat {get;set;}
						/// <summary>
						/// Hides the inherited setter, so through this type the text can only
						/// change by setting Date.
						/// </summary>
						public string Text {get {return base.Text;}}
						
			public MonthYearLabel()
			{
				AutoSize = true;
				Dock = DockStyle.Fill;
				Margin = new Padding(0, 0, 0, 2);
				TextAlign = ContentAlignment.MiddleCenter;
				_stringFormat.Alignment = StringAlignment.Center;
				_stringFormat.LineAlignment = StringAlignment.Center;
				TitleFormat = "";
			}


			/// <summary>
			/// Turns the pattern into a composite format: month tokens become {0}, year tokens {1}
			/// and era tokens {2}. Longer tokens are replaced first, so "MMMM yyyy" becomes "{0}
			/// {1}" and "yyyy/MM" becomes "{1}/{0}". Quotes are stripped before replacement.
			/// </summary>
			public void SetDateToText(DateTime date)
			{
			  string pattern, originalPattern, eraText;
                C1.Globalization.JapaneseCalendarEx japanEx = null;
                if (Calendar is C1.Globalization.JapaneseCalendarEx)
                {
                japanEx = (C1.Globalization.JapaneseCalendarEx)Calendar;
                }


                eraText = "";

				if (TitleFormat == "")
				{
					originalPattern = pattern = CurrentCulture.DateTimeFormat.YearMonthPattern;
				}
				else
				{
					originalPattern = pattern = TitleFormat;
				}
				pattern = pattern.Replace("'", "");
				pattern = pattern.Replace("MMMM", "{0}");
				pattern = pattern.Replace("MM", "{0}");
				pattern = pattern.Replace("M", "{0}");
				pattern = pattern.Replace("yyyy", "{1}");
				pattern = pattern.Replace("yy", "{1}");
				pattern = pattern.Replace("y", "{1}");
				// Checks run from longest to shortest because a pattern containing "g.." also
				// contains "g.". Example: "g.." selects the symbol era name plus a dot.
				if (pattern.Contains("g"))
				{
					pattern = pattern.Replace("gg", "{2}");
                    if (japanEx != null)
                    {
                        int eraIndex = japanEx.GetEra(_date);
                        if (eraIndex != -1)
                        {
                            C1.Globalization.EraInfo ei = (japanEx.jyj(eraIndex));  
                            if (originalPattern.Contains("g.."))
                            {
                                eraText = ei.SymbolEraName + ".";
                            }
                            else if (originalPattern.Contains("g."))
                            {
                                eraText = ei.SymbolEraName;
                            }
                            else if (originalPattern.Contains("gg"))
                            {
                                eraText = (japanEx.jyj(eraIndex)).EraName;
                            }
                            else
                            {
                                eraText = (japanEx.jyj(eraIndex)).AbbreviatedEraName;
                            }
                        }
                        else
                        {
                            eraText = "";
                        }
                        pattern = pattern.Replace("g..", "{2}");
                        pattern = pattern.Replace("g.", "{2}");
                        pattern = pattern.Replace("g", "{2}");
                    }
                    else
                    {
                        eraText = _date.ToString("gg", CurrentCulture);
                        if (Calendar is C1.Globalization.JapaneseCalendarEx)
                        {
                            JapaneseCalendarFormatter ci = new JapaneseCalendarFormatter(CurrentCulture);
                            if (originalPattern.Contains("g.."))
                            {
                                eraText = ci.Format("g..", _date, ci);
                            }
                            else if (originalPattern.Contains("g."))
                            {
                                eraText = ci.Format("g.", _date, ci);
                            }
                            else if (originalPattern.Contains("gg"))
                            {
                                eraText = ci.Format("gg", _date, ci);
                            }
                            else
                            {
                                eraText = ci.Format("g", _date, ci);
                            }
                            pattern = pattern.Replace("g..", "{2}");
                            pattern = pattern.Replace("g.", "{2}");
                            pattern = pattern.Replace("g", "{2}");
                        }
                    }
				}

				try
				{
					// A bare "M" would be read as a standard format, so a quoted space is
					// prepended to make it custom, then trimmed. If the calendar rejects the date,
					// the plain month number is used.
					if (originalPattern.Contains("MMMM"))
					{
						_monText = CalendarHelper.GetMonthName(_date, Calendar, CurrentCulture);
					}
					else if (originalPattern.Contains("MM"))
					{
						_monText = TranslateNumbersToNative(_date.ToString("MM"));
					}
					else
					{
						_monText = TranslateNumbersToNative(_date.ToString("' 'M").TrimStart());
					}
				}
				catch (ArgumentOutOfRangeException)
				{ 
					_monText = Convert.ToString(_date.Month);
				}
				

				try
				{
					// For the extended Japanese calendar the year comes from
					// JapaneseCalendarFormatter, with "E" taking precedence over "yyyy". In every
					// other case a pattern without "yyyy", even a single "y", gets a two-digit
					// year.
					if (Calendar is C1.Globalization.JapaneseCalendarEx)
					{
						JapaneseCalendarFormatter ci = new JapaneseCalendarFormatter(CurrentCulture);
						if (originalPattern.Contains("E"))
						{
							_yearText = ci.Format("E", _date, ci);
						}
						else if (originalPattern.Contains("yyyy"))
						{
							_yearText = TranslateNumbersToNative(ci.Format("yyyy", _date, ci));
						}
						else
						{
							_yearText = TranslateNumbersToNative(ci.Format("yy", _date, ci));
						}

					}
					else if (originalPattern.Contains("yyyy"))
					{
						_yearText = TranslateNumbersToNative(_date.ToString("yyyy",  CurrentCulture));
					}
					else
					{
						_yearText = TranslateNumbersToNative(_date.ToString("yy", CurrentCulture));
					}
				}
				catch (ArgumentOutOfRangeException)
				{
					_yearText = Convert.ToString(_date.Year);
				}
                // Era text fills {2}; a pattern without an era placeholder ignores it.
                string newText = string.Format(pattern, _monText, _yearText, eraText);
                // The parts are converted too, so their lengths match the drawn text when
                // character ranges are computed below.
                if (C1DateEdit.HasFloatingPlaceholder)
				{
					newText = TranslateNumbersToNative(newText);
					eraText = TranslateNumbersToNative(eraText);
					_yearText = TranslateNumbersToNative(_yearText);
					_monText = TranslateNumbersToNative(_monText);
				}

            
                _text = newText;
				// Ranges are derived from the composite pattern and part lengths, not by searching
				// the final text.
				_stringFormat.SetMeasurableCharacterRanges(GetEraYearMonthCharRanges(pattern, eraText, _yearText, _monText));
				base.Text = newText;

			}
            

            /// <summary>
            /// For each part, formats the pattern with that part's placeholder kept literally and
            /// the other parts replaced by underscores of their lengths. IndexOf then gives the
            /// part's start in the final text. Example: pattern "{0} {1}" with a 5-letter month and
            /// 4-digit year gives month (0,5) and year (6,4). A part the pattern lacks keeps a zero
            /// range.
            /// </summary>
            public static System.Drawing.CharacterRange[] GetEraYearMonthCharRanges(string pattern, string era, string year, string month)
            {
                System.Drawing.CharacterRange[] charRanges = new System.Drawing.CharacterRange[3];
                
                int index = String.Format(pattern, "{0}", new string('_', year.Length), new string('_', era.Length)).IndexOf("{0}");
                if(index>=0)
                    charRanges[0] = new System.Drawing.CharacterRange(index, month.Length);

                index = String.Format(pattern, new string('_', month.Length), "{1}", new string('_', era.Length)).IndexOf("{1}");
                if(index>=0)
                    charRanges[1] = new System.Drawing.CharacterRange(index, year.Length);
                
                index = String.Format(pattern, new string('_', month.Length), new string('_', year.Length), "{2}").IndexOf("{2}");
                if(index>=0)
                    charRanges[2] = new System.Drawing.CharacterRange(index, era.Length);

                return charRanges;
            }

			

			protected override void OnTextChanged(EventArgs e)
			{
				base.OnTextChanged (e);
			}

			public void MeasureRanges()
			{
				using (Graphics g = Graphics.FromHwnd(IntPtr.Zero))
				{
					Region[] regions = new Region[3];

					// Uses a screen Graphics with the label's current font, client rectangle and
					// centered format. Call it after SetDateToText and after layout, or the
					// rectangles will not match what is drawn.
					regions = g.MeasureCharacterRanges(_text, Font, ClientRectangle, _stringFormat);
					_monRect = regions[0].GetBounds(g);
					_yearRect = regions[1].GetBounds(g);
					_eraRect = regions[2].GetBounds(g);
				}
			}

			/// <summary>
			/// Maps the measured parts to area codes: month gives Insert, year Overwrite, era
			/// ReadOnly, anything else Default. Before MeasureRanges runs, all rectangles are empty
			/// and the result is Default.
			/// </summary>
			public EditMode2 GetHitTest(int x, int y)
			{
				if (_monRect.Contains(x, y))
				{
					return EditMode2.Insert;
				}
				if (_yearRect.Contains(x, y))
				{
					return EditMode2.Overwrite;
				}
				if (_eraRect.Contains(x, y))
				{
					return EditMode2.ReadOnly;
				}
				return EditMode2.Default;
			}

			public DateTime Date
			{
			  get{return _date;}
			  set
				{_date = value;
				  SetDateToText(_date);}
			}

			public Rectangle YearRect
			{
				// Truncates the measured floating-point bounds to whole pixels.
				get
				{ return new Rectangle((int)_yearRect.X, (int)_yearRect.Y, (int)_yearRect.Width, (int)_yearRect.Height);}
			}
			internal CultureInfo CurrentCulture
			{
				get
				{
					if (_currentCulture == null)
					{
						return CultureInfo.CurrentCulture;	
					}
					return _currentCulture;
				}
				set{_currentCulture = value;}
			}


		}
		#endregion

		private void m_table_CellPaint(object sender, System.Windows.Forms.TableLayoutCellPaintEventArgs e)
		{
			// Paints the separator across every day column of row 2, since m_lblLine itself is
			// only 1×1 pixel and is not docked.
			if (e.Column > 1 && e.Row == 2)
			{
				Graphics g = e.Graphics;
				using (Brush b = new SolidBrush(m_lblLine.BackColor))
				{
					g.FillRectangle(b, 
						e.CellBounds.Location.X, e.CellBounds.Location.Y, e.CellBounds.Width, e.CellBounds.Height);
				}
				
			}
		}

		#region Component Designer generated code
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion

		/// <summary>
		/// Designer layout. Columns are 0 for week numbers, 1 a one-pixel vertical line and 2–8 the
		/// days. Rows are 0 title, 1 day names, 2 a one-pixel separator and 3–8 weeks. The vertical
		/// line spans the six week rows.
		/// </summary>
		private void InitializeComponent()
		{
			this.m_table = new System.Windows.Forms.TableLayoutPanel();
			this.m_lblDay1 = new System.Windows.Forms.Label();
			this.m_lblDay2 = new System.Windows.Forms.Label();
			this.m_lblDay3 = new System.Windows.Forms.Label();
			this.m_lblDay4 = new System.Windows.Forms.Label();
			this.m_lblDay5 = new System.Windows.Forms.Label();
			this.m_lblDay6 = new System.Windows.Forms.Label();
			this.m_lblDay7 = new System.Windows.Forms.Label();
			this.m_lblLine = new System.Windows.Forms.Label();
			this.m_lblVertLine = new System.Windows.Forms.Label();
			this.m_table.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_table
			// 
			this.m_table.AutoSize = true;
            this.m_table.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			this.m_table.BackColor = Color.Transparent;
			this.m_table.ColumnCount = 9;
			this.m_table.ColumnStyles.Add(new ColumnStyle());
			this.m_table.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 1F));
			this.m_table.ColumnStyles.Add(new ColumnStyle());
			this.m_table.ColumnStyles.Add(new ColumnStyle());
			this.m_table.ColumnStyles.Add(new ColumnStyle());
			this.m_table.ColumnStyles.Add(new ColumnStyle());
			this.m_table.ColumnStyles.Add(new ColumnStyle());
			this.m_table.ColumnStyles.Add(new ColumnStyle());
			this.m_table.ColumnStyles.Add(new ColumnStyle());
			this.m_table.Controls.Add(this.m_lblDay1, 2, 1);
			this.m_table.Controls.Add(this.m_lblDay2, 3, 1);
			this.m_table.Controls.Add(this.m_lblDay3, 4, 1);
			this.m_table.Controls.Add(this.m_lblDay4, 5, 1);
			this.m_table.Controls.Add(this.m_lblDay5, 6, 1);
			this.m_table.Controls.Add(this.m_lblDay6, 7, 1);
			this.m_table.Controls.Add(this.m_lblDay7, 8, 1);
			this.m_table.Controls.Add(this.m_lblLine, 2, 2);
			this.m_table.Controls.Add(this.m_lblVertLine, 1, 3);
			this.m_table.Dock = DockStyle.Fill;
			this.m_table.Location = new System.Drawing.Point(0, 0);
			this.m_table.Margin = new Padding(0);
			this.m_table.Name = "m_table";
			this.m_table.RowCount = 9;
			this.m_table.RowStyles.Add(new RowStyle());
			this.m_table.RowStyles.Add(new RowStyle());
			this.m_table.RowStyles.Add(new RowStyle(SizeType.Absolute, 1F));
			this.m_table.RowStyles.Add(new RowStyle());
			this.m_table.RowStyles.Add(new RowStyle());
			this.m_table.RowStyles.Add(new RowStyle());
			this.m_table.RowStyles.Add(new RowStyle());
			this.m_table.RowStyles.Add(new RowStyle());
			this.m_table.RowStyles.Add(new RowStyle());
			this.m_table.Size = new System.Drawing.Size(106, 39);
			this.m_table.TabIndex = 0;
			this.m_table.CellPaint += new System.Windows.Forms.TableLayoutCellPaintEventHandler(this.m_table_CellPaint);
			// 
			// m_lblDay1
			// 
			this.m_lblDay1.AutoSize = true;
			this.m_lblDay1.Dock = DockStyle.Fill;
			this.m_lblDay1.Location = new System.Drawing.Point(1, 0);
			this.m_lblDay1.Margin = new Padding(0);
			this.m_lblDay1.Name = "m_lblDay1";
			this.m_lblDay1.Size = new System.Drawing.Size(14, 15);
			this.m_lblDay1.TabIndex = 2;
			this.m_lblDay1.Text = "S";
			this.m_lblDay1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// m_lblDay2
			// 
			this.m_lblDay2.AutoSize = true;
			this.m_lblDay2.Dock = DockStyle.Fill;
			this.m_lblDay2.Location = new System.Drawing.Point(15, 0);
			this.m_lblDay2.Margin = new Padding(0);
			this.m_lblDay2.Name = "m_lblDay2";
			this.m_lblDay2.Size = new System.Drawing.Size(16, 15);
			this.m_lblDay2.TabIndex = 3;
			this.m_lblDay2.Text = "M";
			this.m_lblDay2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// m_lblDay3
			// 
			this.m_lblDay3.AutoSize = true;
			this.m_lblDay3.Dock = DockStyle.Fill;
			this.m_lblDay3.Location = new System.Drawing.Point(31, 0);
			this.m_lblDay3.Margin = new Padding(0);
			this.m_lblDay3.Name = "m_lblDay3";
			this.m_lblDay3.Padding = new Padding(1);
			this.m_lblDay3.Size = new System.Drawing.Size(16, 15);
			this.m_lblDay3.TabIndex = 3;
			this.m_lblDay3.Text = "T";
			this.m_lblDay3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// m_lblDay4
			// 
			this.m_lblDay4.AutoSize = true;
			this.m_lblDay4.Dock = DockStyle.Fill;
			this.m_lblDay4.Location = new System.Drawing.Point(47, 0);
			this.m_lblDay4.Margin = new Padding(0);
			this.m_lblDay4.Name = "m_lblDay4";
			this.m_lblDay4.Size = new System.Drawing.Size(18, 15);
			this.m_lblDay4.TabIndex = 3;
			this.m_lblDay4.Text = "W";
			this.m_lblDay4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// m_lblDay5
			// 
			this.m_lblDay5.AutoSize = true;
			this.m_lblDay5.Dock = DockStyle.Fill;
			this.m_lblDay5.Location = new System.Drawing.Point(65, 0);
			this.m_lblDay5.Margin = new Padding(0);
			this.m_lblDay5.Name = "m_lblDay5";
			this.m_lblDay5.Size = new System.Drawing.Size(14, 15);
			this.m_lblDay5.TabIndex = 3;
			this.m_lblDay5.Text = "T";
			this.m_lblDay5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// m_lblDay6
			// 
			this.m_lblDay6.AutoSize = true;
			this.m_lblDay6.Dock = DockStyle.Fill;
			this.m_lblDay6.Location = new System.Drawing.Point(79, 0);
			this.m_lblDay6.Margin = new Padding(0);
			this.m_lblDay6.Name = "m_lblDay6";
			this.m_lblDay6.Size = new System.Drawing.Size(13, 15);
			this.m_lblDay6.TabIndex = 3;
			this.m_lblDay6.Text = "F";
			this.m_lblDay6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// m_lblDay7
			// 
			this.m_lblDay7.AutoSize = true;
			this.m_lblDay7.Dock = DockStyle.Fill;
			this.m_lblDay7.Location = new System.Drawing.Point(92, 0);
			this.m_lblDay7.Margin = new Padding(0);
			this.m_lblDay7.Name = "m_lblDay7";
			this.m_lblDay7.Size = new System.Drawing.Size(14, 15);
			this.m_lblDay7.TabIndex = 3;
			this.m_lblDay7.Text = "S";
			this.m_lblDay7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// m_lblLine
			// 
			this.m_lblLine.BackColor = Color.Black;
			this.m_table.SetColumnSpan(this.m_lblLine, 7);
			this.m_lblLine.Location = new System.Drawing.Point(1, 15);
			this.m_lblLine.Margin = new Padding(0);
			this.m_lblLine.Name = "m_lblLine";
			this.m_lblLine.Size = new System.Drawing.Size(1, 1);
			this.m_lblLine.TabIndex = 1;
			// 
			// m_lblVertLine
			// 
			this.m_lblVertLine.BackColor = Color.Black;
			this.m_lblVertLine.Dock = DockStyle.Fill;
			this.m_lblVertLine.Location = new System.Drawing.Point(0, 16);
			this.m_lblVertLine.Margin = new Padding(0);
			this.m_lblVertLine.Name = "m_lblVertLine";
			this.m_table.SetRowSpan(this.m_lblVertLine, 6);
			this.m_lblVertLine.Size = new System.Drawing.Size(1, 23);
			this.m_lblVertLine.TabIndex = 4;
			// 
			// C1OneMonthCalendar
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoSize = true;
			this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			this.Controls.Add(this.m_table);
			this.Margin = new Padding(0);
			this.Name = "C1OneMonthCalendar";
			this.Size = new System.Drawing.Size(106, 39);
			this.m_table.ResumeLayout(false);
			this.m_table.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
	}
	#endregion
}
