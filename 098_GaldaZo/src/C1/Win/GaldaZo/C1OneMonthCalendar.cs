/*
 * Shows one month as a clickable grid of day labels inside a nine-by-nine TableLayoutPanel, with a
 * month-and-year title, a row of day names, optional leading and trailing days from the
 * neighbouring months and an optional column of week numbers. Most property setters store their
 * value and call _refresh, which rewrites the title, the day names and all day and week labels
 * from _month, the calendar, the first day of the week and the bold, disabled and min/max
 * settings. The selection lives in _selectedDate; a change repaints only the old and new labels
 * unless the date lies outside the shown month, in which case Month moves and the whole grid is
 * rebuilt. Mouse handlers on each day label preview the selection on press, commit it and raise
 * UserChange on click, and restore the highlight on release. The nested label classes keep their
 * value in Tag, where NullDate or week 0 marks a blank cell that draws no text.
 */
#pragma warning disable 108 // Suppress "new" keyword warnings
#pragma warning disable 618 // Suppress [OBSOLETE] warnings
#pragma warning disable 414 // Suppress "assigned but its value is never used" warnings
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Globalization;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace C1.Win.GaldaZo
{
	#region C1OneMonthCalendar
	internal class C1OneMonthCalendar : UserControl
	{ 
		private MonthYearLabel m_lblMonth;
		/// <summary>
		/// Column 0 holds week numbers, column 1 the one-pixel vertical line and columns 2 to 8 the
		/// seven days; row 0 is the title, row 1 the day names, row 2 the one-pixel separator and
		/// rows 3 to 8 the six week rows of day labels.
		/// </summary>
		private System.Windows.Forms.TableLayoutPanel m_table;
		private System.Windows.Forms.Label m_lblLine;
		private System.Windows.Forms.Label m_lblVertLine;
		private System.Windows.Forms.Label m_lblDay1;
		private System.Windows.Forms.Label m_lblDay2;
		private System.Windows.Forms.Label m_lblDay3;
		private System.Windows.Forms.Label m_lblDay4;
		private System.Windows.Forms.Label m_lblDay5;
		private System.Windows.Forms.Label m_lblDay6;
		private System.Windows.Forms.Label m_lblDay7;
		// Variables
		private DateTime _month = DateEditMonthCalendar.NullDate;
		/// <summary>
		/// NullDate means no selection; _labelByDate returns no label for it, so selection repaints
		/// simply skip it.
		/// </summary>
		private DateTime _selectedDate = DateEditMonthCalendar.NullDate;
		/// <summary>
		/// Rewritten by _refresh and the leading and trailing fills; they only reach into
		/// neighbouring months while those days are shown.
		/// </summary>
		private DateTime _firstVisibleDay = DateEditMonthCalendar.NullDate;
		private DateTime _lastVisibleDay = DateEditMonthCalendar.NullDate;
		/// <summary>
		/// Left at NullDate, TodayDate falls back to DateTime.Today on every read.
		/// </summary>
		private DateTime _todayDate = DateEditMonthCalendar.NullDate;
		/// <summary>
		/// MinDate and MaxDate bound IsEnabledDate inclusively; dates outside them get the trailing
		/// colour and ignore clicks.
		/// </summary>
		private DateTime _minDate = DateTime.MinValue;
		private DateTime _maxDate = DateTime.MaxValue;
		private System.Globalization.CalendarWeekRule _calendarWeekRule;
		/// <summary>
		/// Kept as the system DayOfWeek; the FirstDayOfWeek property converts to and from Day,
		/// resolving Day.Default to the culture's first day at the moment it is set.
		/// </summary>
		private DayOfWeek _firstDayOfWeek = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek;
		private bool _showLeadingDays = true;
		private bool _showTrailingDays = true;
		private bool _showWeekNumbers = false;
		private bool _showTodayCircle = true;
		private Color _selectionForeColor = SystemColors.ActiveCaptionText;
		private Color _selectionBackColor = SystemColors.ActiveCaption;
		private Color _titleForeColor = SystemColors.ActiveCaptionText;
		private Color _titleBackColor = SystemColors.ActiveCaption;
		private Color _todayBorderColor = Color.Red;
		private Color _trailingForeColor = SystemColors.GrayText;
		private Color _dayNamesColor = SystemColors.ActiveCaption;
		private string _titleFormat = "";
		private Font _titleFont = null;
		/// <summary>
		/// Day names are cut or lengthened toward this many characters by _setDayNames.
		/// </summary>
		private int _dayNameLength = 1;
		private Font _dayNamesFont = null;
		/// <summary>
		/// A value from 1 to 999 is an absolute title height in pixels, 1000 or more asks for 2.5
		/// times the title font height, and anything else lets the title row autosize.
		/// </summary>
		private int _titleHeight = 0;
		private Font _boldedFont = null;
		private DateTime[] _disabledDates = null;
		private DateTime[] _boldedDates = null;
		private DateTime[] _annuallyBoldedDates = null;
		private DateTime[] _monthlyBoldedDates = null;
		/// <summary>
		/// The week rows form the half-open range 3 to 9, that is rows 3 to 8; c_dayEndRow, being
		/// 9, also serves as the exclusive column bound in _fillTrailingDays because the grid has
		/// nine columns too.
		/// </summary>
		private const int c_dayStartRow = 3;
		private const int c_dayEndRow = 9;
		/// <summary>
		/// Keys into the inherited Events list; each event's add, remove and raise method share one
		/// key.
		/// </summary>
		private static readonly object EVENT_UserChange = new object();
		private static readonly object EVENT_SelectedDateChanged = new object();
		private static readonly object EVENT_MonthChanged = new object();
		private System.Globalization.CultureInfo _currentCulture = null;
		private System.Globalization.Calendar _calendar = null;

		/// <summary>
		/// Builds the designer controls first, then puts the title label across all nine columns of
		/// row 0 and creates one WeekLabel plus seven DayLabels per week row. The day labels start
		/// blank and show no dates until something calls _refresh, for example by setting Month.
		/// </summary>
		public C1OneMonthCalendar() : base()
		{
			SetStyle( ControlStyles.Selectable, true );
			SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);

			InitializeComponent();

			// The default bolded font is a bold copy of the control font as it is at this point.
			_boldedFont = new System.Drawing.Font(this.Font, FontStyle.Bold);

			this.SuspendLayout();
			// month label
			m_lblMonth = new MonthYearLabel();
			// The title label gets the same calendar the grid reads, falling back to the culture's
			// calendar while none is set.
			m_lblMonth.Calendar = this.Calendar;
			m_table.Controls.Add(m_lblMonth, 0 , 0);
			m_table.SetColumnSpan(m_lblMonth, 9);
			m_table.Dock = System.Windows.Forms.DockStyle.Fill;
			m_table.AutoSize = true;
			m_lblMonth.Location = new System.Drawing.Point(0, 2);


			// 7 weeks and day label
			//setup week label
			for (int row = c_dayStartRow; row < c_dayEndRow; row++)
			{
				// Column 0 of each week row; its text stays empty until _fillWeekNum gives it a
				// non-zero number.
				WeekLabel week = new WeekLabel();
				week.Font = this._titleFont;
				m_table.Controls.Add(week, 0, row);
				
				// Columns 2 to 8 are the day cells; column 1 stays with the vertical line label
				// placed by InitializeComponent.
				for (int i = 2; i <= 8; i ++)
				{
					DayLabel dl = new DayLabel();
					dl.MouseDown += new MouseEventHandler(dl_MouseDown);
					dl.MouseClick += new MouseEventHandler(dl_MouseClick);
					dl.MouseUp += new MouseEventHandler(dl_MouseUp);
					m_table.Controls.Add(dl, i, row);
				}
			}
			this.ResumeLayout(false);
		}


		/// <summary>
		/// Previews the pressed date: the current selection's label is repainted unselected and the
		/// pressed label selected, without changing SelectedDate, so no event is raised until the
		/// click completes.
		/// </summary>
		private void dl_MouseDown(object sender, MouseEventArgs e)
		{
			if (e.Button != MouseButtons.Left)
				return;

			DateTime curDate = ((DayLabel)sender).DateTime;
			if (!this.IsEnabledDate(curDate))
				return;

			// Pressing the already selected date or a blank cell changes nothing.
			if ((curDate != DateEditMonthCalendar.NullDate) && (curDate != this.SelectedDate))
			{
				DayLabel DiSelDate = this._labelByDate(this.SelectedDate);
				if (DiSelDate != null)
				{
					// The position is Current inside the shown month, PrevMonth before Month and
					// NextMonth otherwise; DayLabel.Update only gives selection colours to Current
					// labels, so a pressed leading or trailing day shows no highlight.
					if (this.ContainsDate(this.SelectedDate))
						DiSelDate.Update(this, this.SelectedDate, MonthPosition.Current, this.IsBoldedDate(this.SelectedDate), false);
					else if (this.SelectedDate < this.Month)
						DiSelDate.Update(this, this.SelectedDate, MonthPosition.PrevMonth, this.IsBoldedDate(this.SelectedDate), false);
					else
						DiSelDate.Update(this, this.SelectedDate, MonthPosition.NextMonth, this.IsBoldedDate(this.SelectedDate), false);
				}

				if (this.ContainsDate(curDate))
					((DayLabel)sender).Update(this, curDate, MonthPosition.Current, this.IsBoldedDate(curDate), true);
				else if (curDate < this.Month)
					((DayLabel)sender).Update(this, curDate, MonthPosition.PrevMonth, this.IsBoldedDate(curDate), true);
				else
					((DayLabel)sender).Update(this, curDate, MonthPosition.NextMonth, this.IsBoldedDate(curDate), true);
			}
		}

		/// <summary>
		/// Commits a left click on an enabled day: assigning SelectedDate repaints the labels or
		/// moves the month and raises SelectedDateChanged, then UserChange is raised with
		/// DateClicked.
		/// </summary>
		private void dl_MouseClick(object sender, MouseEventArgs e)
		{
			// When the parent is a DateEditMonthCalendar whose CommitYearEdit returns true, the
			// click is consumed there and no date is chosen.
			if (this.Parent is DateEditMonthCalendar && ((DateEditMonthCalendar)this.Parent).CommitYearEdit())
				return;
			
			if (e.Button != MouseButtons.Left)
				return;

			DateTime curDate = ((DayLabel)sender).DateTime;
			if (!this.IsEnabledDate(curDate))
				return;

			if (curDate != DateEditMonthCalendar.NullDate)
				this.SelectedDate = curDate;

			// Raised for each enabled left click that got this far, even when SelectedDate did not
			// change because the selected date was clicked again.
			this.OnUserChange(new UserChangeEventArgs(UserChangeKind.DateClicked));
		}

		/// <summary>
		/// Undoes the press preview when the release did not end in a selection: if curDate already
		/// equals SelectedDate the click was committed and nothing happens; otherwise the pressed
		/// label goes back to unselected and the real selection's label is selected again.
		/// </summary>
		private void dl_MouseUp(object sender, MouseEventArgs e)
		{
			if (e.Button != MouseButtons.Left)
				return;

			DateTime curDate = ((DayLabel)sender).DateTime;
			if (!this.IsEnabledDate(curDate))
				return;

			if ((curDate != DateEditMonthCalendar.NullDate) && (curDate != this.SelectedDate))
			{
				if (this.ContainsDate(curDate))
				{
					// Inside the shown month the label is normally Current; a Gregorian month
					// number different from _month's is classed NextMonth or PrevMonth by
					// comparing with _month.
					MonthPosition cm = curDate.Month == this._month.Month ? MonthPosition.Current :
						(curDate > this._month ? MonthPosition.NextMonth : MonthPosition.PrevMonth);
					((DayLabel)sender).Update(this, curDate, cm, this.IsBoldedDate(curDate), false);
				}
				else if (curDate < this.Month)
					((DayLabel)sender).Update(this, curDate, MonthPosition.PrevMonth, this.IsBoldedDate(curDate), false);
				else
					((DayLabel)sender).Update(this, curDate, MonthPosition.NextMonth, this.IsBoldedDate(curDate), false);

				DayLabel DiSelDate = this._labelByDate(this.SelectedDate);
				if (DiSelDate != null)
				{
					if (this.ContainsDate(this.SelectedDate))
						DiSelDate.Update(this, this.SelectedDate, MonthPosition.Current, this.IsBoldedDate(this.SelectedDate), true);
					else if (this.SelectedDate < this.Month)
						DiSelDate.Update(this, this.SelectedDate, MonthPosition.PrevMonth, this.IsBoldedDate(this.SelectedDate), true);
					else
						DiSelDate.Update(this, this.SelectedDate, MonthPosition.NextMonth, this.IsBoldedDate(this.SelectedDate), true);
				}
			}
		}
		
		internal MonthYearLabel MonthLabel
		{
			get { return m_lblMonth; }
		}

		/// <summary>
		/// Handlers are kept in the Events list under EVENT_UserChange; OnUserChange looks up the
		/// combined delegate and calls it only when one is attached.
		/// </summary>
		public event UserChangeEventHandler UserChange
		{
			add { this.Events.AddHandler(EVENT_UserChange, value); }
			remove { this.Events.RemoveHandler(EVENT_UserChange, value); }
		}
		protected virtual void OnUserChange(UserChangeEventArgs e)
		{
			UserChangeEventHandler eh = this.Events[EVENT_UserChange] as UserChangeEventHandler;
			if (eh != null) eh(this, e);
		}

		/// <summary>
		/// Raised after the affected labels are repainted or, for a date outside the month, after
		/// Month has changed and MonthChanged has already fired.
		/// </summary>
		public event EventHandler SelectedDateChanged
		{
			add { this.Events.AddHandler(EVENT_SelectedDateChanged, value); }
			remove { this.Events.RemoveHandler(EVENT_SelectedDateChanged, value); }
		}
		protected virtual void OnSelectedDateChanged(EventArgs e)
		{
			EventHandler eh = this.Events[EVENT_SelectedDateChanged] as EventHandler;
			if (eh != null) eh(this, e);
		}

		/// <summary>
		/// Raised after _refresh has rebuilt the grid, so handlers see the new FirstVisibleDay and
		/// LastVisibleDay.
		/// </summary>
		public event EventHandler MonthChanged
		{
			add { this.Events.AddHandler(EVENT_MonthChanged, value); }
			remove { this.Events.RemoveHandler(EVENT_MonthChanged, value); }
		}
		protected virtual void OnMonthChanged(EventArgs e)
		{
			EventHandler eh = this.Events[EVENT_MonthChanged] as EventHandler;
			if (eh != null) eh(this, e);
		}

		#region Static
		/// <summary>
		/// Sunday to Saturday map to 0 to 6; any other value gives -1.
		/// </summary>
		private static int DayOfWeekToAbsIndex(DayOfWeek dayOfWeek)
		{
			switch (dayOfWeek)
			{
				case DayOfWeek.Sunday: return 0;
				case DayOfWeek.Monday: return 1;
				case DayOfWeek.Tuesday: return 2;
				case DayOfWeek.Wednesday: return 3;
				case DayOfWeek.Thursday: return 4;
				case DayOfWeek.Friday: return 5;
				case DayOfWeek.Saturday: return 6;
				default: return -1;
			}
		}
		/// <summary>
		/// Day.Default, or any unlisted value, resolves to the current culture's first day of week
		/// at call time.
		/// </summary>
		private static DayOfWeek DayToDayOfWeek(Day day)
		{
			switch (day)
			{
				case Day.Sunday: return DayOfWeek.Sunday;
				case Day.Monday: return DayOfWeek.Monday;
				case Day.Tuesday: return DayOfWeek.Tuesday;
				case Day.Wednesday: return DayOfWeek.Wednesday;
				case Day.Thursday: return DayOfWeek.Thursday;
				case Day.Friday: return DayOfWeek.Friday;
				case Day.Saturday: return DayOfWeek.Saturday;
				default: return System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek;
			}
		}
		/// <summary>
		/// Since a valid DayOfWeek always names a day, Day.Default only comes back for out-of-range
		/// values.
		/// </summary>
		private static Day DayOfWeekToDay(DayOfWeek dayOfWeek)
		{
			switch (dayOfWeek)
			{
				case DayOfWeek.Sunday: return Day.Sunday;
				case DayOfWeek.Monday: return Day.Monday;
				case DayOfWeek.Tuesday: return Day.Tuesday;
				case DayOfWeek.Wednesday: return Day.Wednesday;
				case DayOfWeek.Thursday: return Day.Thursday;
				case DayOfWeek.Friday: return Day.Friday;
				case DayOfWeek.Saturday: return Day.Saturday;
				default: return Day.Default;
			}
		}

        /// <summary>
        /// Week numbers come from the current culture's calendar, not this control's Calendar; the
        /// rule and first day are passed through, Day.Default meaning the culture's first day.
        /// </summary>
        internal static int GetWeekOfYear(DateTime date, System.Globalization.CalendarWeekRule calendarWeekRule, Day firstDayOfWeek)
        {
                return System.Globalization.CultureInfo.CurrentCulture.Calendar.GetWeekOfYear(date, calendarWeekRule,
                    C1OneMonthCalendar.DayToDayOfWeek(firstDayOfWeek));
        }
		#endregion


		/// <summary>
		/// Returns the weekday's column offset from the first day of the week, 0 to 6; callers add
		/// 2 for the table column. Example: with Monday first (1), Sunday (0) gives 7 + 0 - 1 = 6,
		/// the last column, and Wednesday (3) gives 2.
		/// </summary>
		private int DayOfWeekIndex(DayOfWeek dayOfWeek)
		{
			int firstIndex = DayOfWeekToAbsIndex(_firstDayOfWeek);
			int index = DayOfWeekToAbsIndex(dayOfWeek);
			if (index >= firstIndex)
				return index - firstIndex;
			else
				return 7 + index - firstIndex;
		}
		/// <summary>
		/// Walks seven days from today and stores each name at its DayOfWeekIndex, so the start
		/// date does not affect the order. Each name starts as the culture's shortest name; if that
		/// is shorter than _dayNameLength the full name is used, and anything longer is cut to
		/// _dayNameLength characters. Example: length 3 with a two-letter shortest name and a full
		/// name Monday gives Mon.
		/// </summary>
		private void _setDayNames()
		{
			this.SuspendLayout();
			m_table.SuspendLayout();
			string[] dNames = new string[7];
			DateTime curDate = DateTime.Today;
			for (int i = 0; i < 7; i++)
			{
				int Dind = this.DayOfWeekIndex(curDate.DayOfWeek);
				dNames[Dind] = this.CurrentCulture.DateTimeFormat.GetShortestDayName(curDate.DayOfWeek);
				if (dNames[Dind].Length < _dayNameLength)
					dNames[Dind] = this.CurrentCulture.DateTimeFormat.GetDayName(curDate.DayOfWeek);
				if (dNames[Dind].Length > _dayNameLength)
					dNames[Dind] = dNames[Dind].Substring(0, _dayNameLength);
				curDate = curDate.AddDays(1);
			}
			m_lblDay1.Text = dNames[0];
			m_lblDay1.ForeColor = this.DayNamesColor;
			m_lblDay1.Font = this.DayNamesFont;
			m_lblDay2.Text = dNames[1];
			m_lblDay2.ForeColor = this.DayNamesColor;
			m_lblDay2.Font = this.DayNamesFont;
			m_lblDay3.Text = dNames[2];
			m_lblDay3.ForeColor = this.DayNamesColor;
			m_lblDay3.Font = this.DayNamesFont;
			m_lblDay4.Text = dNames[3];
			m_lblDay4.ForeColor = this.DayNamesColor;
			m_lblDay4.Font = this.DayNamesFont;
			m_lblDay5.Text = dNames[4];
			m_lblDay5.ForeColor = this.DayNamesColor;
			m_lblDay5.Font = this.DayNamesFont;
			m_lblDay6.Text = dNames[5];
			m_lblDay6.ForeColor = this.DayNamesColor;
			m_lblDay6.Font = this.DayNamesFont;
			m_lblDay7.Text = dNames[6];
			m_lblDay7.ForeColor = this.DayNamesColor;
			m_lblDay7.Font = this.DayNamesFont;
			m_table.ResumeLayout(true);
			this.ResumeLayout(true);
		}
		/// <summary>
		/// Rebuilds the view: title row height, title label, day names, then every day of _month in
		/// order, then leading days, trailing days and week numbers. The day walk leaves row at the
		/// last row it wrote or the one after it, and _fillTrailingDays and _fillWeekNum take that
		/// row as their start and end.
		/// </summary>
		private void _refresh()
		{
			this.SuspendLayout();
			m_table.SuspendLayout();
			if (_titleHeight > 0 && _titleHeight < 1000)
			{
				m_table.RowStyles[0].SizeType = System.Windows.Forms.SizeType.Absolute;
				m_table.RowStyles[0].Height = _titleHeight; ;
			}
			else if (_titleHeight >= 1000 && _titleFont != null)
			{
				m_table.RowStyles[0].SizeType = System.Windows.Forms.SizeType.Absolute;
				// Example: a title font 16 pixels high gives a 40-pixel title row.
				m_table.RowStyles[0].Height = (int)(_titleFont.Height * 2.5);
			}
			else
			{
				m_table.RowStyles[0].SizeType = System.Windows.Forms.SizeType.AutoSize;
			}

			// Get MonthYear
			this.m_lblMonth.BackColor = this.TitleBackColor;
			this.m_lblMonth.ForeColor = this.TitleForeColor;

			this.m_lblMonth.CurrentCulture = this.CurrentCulture;

			this.m_lblMonth.TitleFormat = this.TitleFormat;
			// Setting Date makes the title label rebuild its text and character ranges for the new
			// month.
			this.m_lblMonth.Date = _month;

			// Get Weeknames
			this._setDayNames();
			// _firstVisibleDay starts at the first of the month; _fillLeadingDays moves it back
			// while leading days are shown.
			DateTime curDate = CalendarHelper.GetFirstDayOfMonth(_month, this.Calendar);
			_firstVisibleDay = curDate;
			int row = c_dayStartRow;
			// The walk stops at the calendar's last supported day, so it never steps past it.
			DateTime maxDate = this.Calendar.MaxSupportedDateTime.Date;
			do
			{
				// col runs 0 to 6 and the table column is col + 2; a cell is marked selected only
				// when its date equals _selectedDate, and disabled dates take the trailing colour.
				int col = DayOfWeekIndex(curDate.DayOfWeek);
				// With leading days shown, a month whose 1st falls in column 0 starts one row
				// lower, leaving all of row 3 for the previous month. Example: Sunday first and
				// the 1st on a Sunday puts the 1st in row 4, and row 3 shows the seven days before
				// it.
				if (this._showLeadingDays)
				{
					if (CalendarHelper.GetDayOfMonthNumber(curDate, this.Calendar) == 1)
						if (col == 0)
							row++;
				}
				((DayLabel)m_table.GetControlFromPosition(col + 2, row)).Update(this, curDate,
					MonthPosition.Current,
					this.IsBoldedDate(curDate),
					curDate == _selectedDate, this.IsEnabledDate(curDate));
				_lastVisibleDay = curDate;          

				if (curDate == maxDate)
					break;

				curDate = curDate.AddDays(1);
				// Reaching the first weekday starts a new row, so a month ending in the last
				// column leaves row pointing at the row after it.
				if (curDate.DayOfWeek == _firstDayOfWeek)
					row++;
			} while (CalendarHelper.GetMonthNumber(curDate, this.Calendar) == CalendarHelper.GetMonthNumber(_month, this.Calendar));
			// The trailing and week-number fills both take row from the walk above.
			_fillLeadingDays();
			_fillTrailingDays(row);
			_fillWeekNum(row);
			m_lblVertLine.Size = new Size(1, 23);
			m_table.ResumeLayout(true);
			this.ResumeLayout(true);
		}

		/// <summary>
		/// Numbers rows 3 to rowend starting from the week of the date in column 8 of the first
		/// row, the last cell of that week, and blanks the rows below. Each later row adds one,
		/// except that a first-row number of 52 or more makes the second row 1; only that first
		/// step wraps. With ShowWeekNumbers off every row gets 0, which blanks it. Example: a first
		/// row of 52 gives 52, 1, 2, 3, 4, 5.
		/// </summary>
		private void _fillWeekNum(int rowend)
		{
			int wnum = C1OneMonthCalendar.GetWeekOfYear(((DayLabel)m_table.GetControlFromPosition(8, c_dayStartRow)).DateTime, this.CalendarWeekRule, this.FirstDayOfWeek);
			bool isLastWeekOfYear = wnum >= 52;
			for (int row = c_dayStartRow; row <= rowend; row++)
			{
				WeekLabel wlabel = (WeekLabel)m_table.GetControlFromPosition(0, row);
				if (_showWeekNumbers)
					wlabel.Update(this, wnum);
				else
					wlabel.Update(this, 0);

				if (isLastWeekOfYear)
				{
					wnum = 1;
					isLastWeekOfYear = false;
				}
				else
				{
					wnum++;
				}
			}
			for (int row = rowend + 1; row < c_dayEndRow; row++)
				((WeekLabel)m_table.GetControlFromPosition(0, row)).Update(this, 0);
		}
		/// <summary>
		/// Walks back from the day before the 1st, filling row 3 from that day's column down to
		/// column 2 with previous-month dates, or NullDate while leading days are hidden. When the
		/// day before sits in column 8 the month began in column 0: with leading days shown
		/// _refresh moved the month down and all of row 3 is filled, while with them hidden the
		/// month's own first week is in row 3 and the guard skips the loop so it is not blanked.
		/// </summary>
		private void _fillLeadingDays()
		{
			if (_month == DateEditMonthCalendar.NullDate)
				return;

			try
			{
				DateTime curDate = CalendarHelper.GetFirstDayOfMonth(_month, this.Calendar);
				curDate = CalendarHelper.AddDays(curDate, -1, this.Calendar);
				int lastCol = DayOfWeekIndex(curDate.DayOfWeek) + 2;
				if (lastCol < 8 || this._showLeadingDays)//to avoid of DayLabel.Update to be executed every time
					for (int i = lastCol; i >= 2; i--)
					{
						((DayLabel)m_table.GetControlFromPosition(i, c_dayStartRow)).Update(this,
							this._showLeadingDays ? curDate : DateEditMonthCalendar.NullDate, MonthPosition.PrevMonth,
							this.IsBoldedDate(curDate), false);
						// Ends on the leftmost leading day, in column 2.
						if (this._showLeadingDays)
							_firstVisibleDay = curDate;
						curDate = CalendarHelper.AddDays(curDate, -1, this.Calendar);
					}
			}
			catch
			{
				// Any exception from the backward walk lands here; the cells before the weekday of
				// the calendar's first supported date are blanked instead.
				DateTime curDate = this.Calendar.MinSupportedDateTime.Date;
				// The weekday before MinSupportedDateTime is worked out by hand, wrapping Sunday
				// back to Saturday, since no earlier date exists to step to.
				int lastCol = DayOfWeekIndex((DayOfWeek)(curDate.DayOfWeek == DayOfWeek.Sunday ? DayOfWeek.Saturday : curDate.DayOfWeek - 1)) + 2;
				for (int i = 2; i <= lastCol; i++)
					((DayLabel)m_table.GetControlFromPosition(i, c_dayStartRow)).Update(this,
						DateEditMonthCalendar.NullDate, MonthPosition.PrevMonth, false, false);
			}
		}

		/// <summary>
		/// Fills from the cell after the month's last day through column 8 of row 8, starting at
		/// the row the walk left. Normally the dates continue from the 1st of the next month, or
		/// are NullDate while trailing days are hidden, and _lastVisibleDay follows them. In the
		/// calendar's last supported month no later dates exist, so the remaining cells are blanked
		/// by weekday arithmetic alone.
		/// </summary>
		private void _fillTrailingDays(int row)
		{
			DateTime curDate = CalendarHelper.GetFirstDayOfMonth(_month, this.Calendar);
			DateTime maxDate = this.Calendar.MaxSupportedDateTime.Date;
			// Year and Month here are DateTime's Gregorian values, compared against the calendar's
			// maximum supported date.
			if ((curDate.Year == maxDate.Year) && (curDate.Month == maxDate.Month))
			{
				DayOfWeek nextDay = maxDate.DayOfWeek == DayOfWeek.Saturday ? DayOfWeek.Sunday :
					maxDate.DayOfWeek + 1;
				while (row < c_dayEndRow)
				{
					for (int i = DayOfWeekIndex(nextDay) + 2; i < c_dayEndRow; i++)
					{
						((DayLabel)m_table.GetControlFromPosition(i, row)).Update(this, DateEditMonthCalendar.NullDate,
							MonthPosition.NextMonth, false, false, false);
						nextDay = (nextDay == DayOfWeek.Saturday) ? DayOfWeek.Sunday : nextDay + 1;
						if (nextDay == _firstDayOfWeek)
							row++;
					}
				}
			}
			else
			{
				curDate = CalendarHelper.AddMonths(curDate, 1, this.Calendar);
				// If the walk already used all six rows, row is 9 and nothing is written.
				while (row < c_dayEndRow)
				{
					// i runs from the next date's column to column 8; row advances when the next
					// date is the first weekday, which is when a row ends, and the outer loop
					// restarts at column 2. Example with Sunday first and the next month's 1st on
					// a Thursday: columns 6 to 8 get the 1st to 3rd and the next row starts with
					// the 4th in column 2.
					for (int i = DayOfWeekIndex(curDate.DayOfWeek) + 2; i < c_dayEndRow; i++)
					{
						((DayLabel)m_table.GetControlFromPosition(i, row)).Update(this,
							this._showTrailingDays ? curDate : DateEditMonthCalendar.NullDate, MonthPosition.NextMonth,
							this.IsBoldedDate(curDate), false);
						if (this._showTrailingDays)
							_lastVisibleDay = curDate;

						curDate = CalendarHelper.AddDays(curDate, 1, this.Calendar);
						if (curDate.DayOfWeek == _firstDayOfWeek)
							row++;
					}
				}
			}
		}
		/// <summary>
		/// Returns the label currently showing date, or null for NullDate or a date with no cell;
		/// the column comes from the date's weekday.
		/// </summary>
		private DayLabel _labelByDate(DateTime date)
		{
			DayLabel retVal = null;

			if (date == DateEditMonthCalendar.NullDate)
				return retVal;

			int col = DayOfWeekIndex(date.DayOfWeek) + 2;
			// The search starts at the first week row, since leading days and a month starting in
			// the first column move a day's row. The match compares Gregorian day, month and year.
			for (int row = c_dayStartRow; row < c_dayEndRow; row++)
			{
				if (m_table.GetControlFromPosition(col, row) is DayLabel DiCurCell)
				{
					if (DiCurCell.DateTime.Day == date.Day)
						if (DiCurCell.DateTime.Month == date.Month)
							if (DiCurCell.DateTime.Year == date.Year)
							{
								retVal = DiCurCell;
								break;
							}
				}
			}
			return retVal;
		}

		#region Public properties

		/// <summary>
		/// Setting NullDate returns reads to DateTime.Today; a change rebuilds the grid.
		/// </summary>
		public DateTime TodayDate
		{
			get
			{
				if (_todayDate != DateEditMonthCalendar.NullDate) return _todayDate;
				return DateTime.Today;
			}
			set
			{
				if (_todayDate != value)
				{
					_todayDate = value;
					this._refresh();
				}
			}
		}
		/// <summary>
		/// Any date inside a month selects that month, and the grid starts from its first day. A
		/// change first drops a selection outside the new month, which raises SelectedDateChanged,
		/// then rebuilds the grid, then raises MonthChanged.
		/// </summary>
		public DateTime Month
		{
			get
			{
				return _month;
			}
			set
			{
				if (value != _month)
				{
					_month = value;
					if (!this.ContainsDate(_selectedDate))
						this.SelectedDate = DateEditMonthCalendar.NullDate;
					this._refresh();
					this.OnMonthChanged(EventArgs.Empty);
				}
			}
		}
		/// <summary>
		/// The old label is looked up before the field changes, since _labelByDate searches by
		/// date. A date inside the month, or NullDate, repaints only the old and new labels; any
		/// other date is assigned to Month, which rebuilds the grid around it. SelectedDateChanged
		/// follows in both cases.
		/// </summary>
		public DateTime SelectedDate
		{
			get
			{
				return _selectedDate;
			}
			set
			{
				if (_selectedDate != value)
				{
					DayLabel DnOld;
					DnOld = _labelByDate(_selectedDate);
					_selectedDate = value;

					if (this.ContainsDate(_selectedDate) || (_selectedDate == DateEditMonthCalendar.NullDate))
					{
						if (DnOld != null)
							DnOld.Update(this, DnOld.DateTime, MonthPosition.Current, this.IsBoldedDate(DnOld.DateTime), false, this.IsEnabledDate(DnOld.DateTime));
						DnOld = _labelByDate(_selectedDate);
						if (DnOld != null)
							DnOld.Update(this, DnOld.DateTime, MonthPosition.Current, this.IsBoldedDate(DnOld.DateTime), true, this.IsEnabledDate(DnOld.DateTime));
					}
					else
						this.Month = _selectedDate;

					this.OnSelectedDateChanged(EventArgs.Empty);
				}
			}
		}
		/// <summary>
		/// Needs a full rebuild because showing or hiding leading days can move the whole month up
		/// or down a row.
		/// </summary>
		[DefaultValue(true)]
		public bool ShowLeadingDays
		{
			get
			{
				return _showLeadingDays;
			}
			set
			{
				if (_showLeadingDays != value)
				{
					this._showLeadingDays = value;
					this._refresh();
				}
			}
		}

		/// <summary>
		/// Leaves the rest of the grid alone and refills only the trailing cells. Hiding them does
		/// not pull LastVisibleDay back, since _fillTrailingDays only writes it while trailing days
		/// are shown.
		/// </summary>
		[DefaultValue(true)]
		public bool ShowTrailingDays
		{
			get
			{
				return _showTrailingDays;
			}
			set
			{
				if (_showTrailingDays != value)
				{
					this._showTrailingDays = value;
					// calculate the row where the trailing days start
					DateTime curDate = CalendarHelper.GetFirstDayOfMonth(_month, this.Calendar);
					int row = c_dayStartRow;
					do
					{
						int col = DayOfWeekIndex(curDate.DayOfWeek);
						if (this._showLeadingDays)
						{
							if (curDate.Day == 1)
								if (col == 0)
									row++;
						}
						curDate = CalendarHelper.AddDays(curDate, 1, this.Calendar);
						if (curDate.DayOfWeek == _firstDayOfWeek)
							row++;
					} while (CalendarHelper.GetMonthNumber(curDate, this.Calendar) == CalendarHelper.GetMonthNumber(_month, this.Calendar));
					this.SuspendLayout();
					m_table.SuspendLayout();
					this._fillTrailingDays(row);
					m_table.ResumeLayout(true);
					this.ResumeLayout(true);
				}
			}
		}

		/// <summary>
		/// Null means the current culture's calendar, read fresh on each access. Setting it does
		/// not rebuild the grid; OnCalendarChanged only adjusts _month and passes the value to the
		/// title label.
		/// </summary>
		public System.Globalization.Calendar Calendar
		{
			get
			{
				if (_calendar == null)
				{
					return System.Globalization.CultureInfo.CurrentCulture.Calendar;
				}
				return _calendar;
			}
			set
			{
				_calendar = value;
				OnCalendarChanged();
			}
		}

		private void OnCalendarChanged()
		{
			// A _month earlier than the calendar's first supported date is set to one month after
			// that date, straight into the field, so no MonthChanged is raised.
			if (this.Calendar.MinSupportedDateTime > _month)
			{
				_month = this.Calendar.MinSupportedDateTime.AddMonths(1);
			}
			if (m_lblMonth != null)
			{
				// The raw field is passed on, so null there also means the culture's calendar.
				m_lblMonth.Calendar = _calendar;
			}
		}

		/// <summary>
		/// Null means the thread's current culture. Setting it does not refresh; the next _refresh
		/// passes it to the title label and the day names.
		/// </summary>
		public System.Globalization.CultureInfo CurrentCulture
		{
			get
			{
				if (_currentCulture == null)
				{
					return System.Globalization.CultureInfo.CurrentCulture;
				}
				return _currentCulture;
			}
			set
			{
				_currentCulture = value;
			}
		}

		/// <summary>
		/// Rebuilds on every set, even when the value is unchanged.
		/// </summary>
		[DefaultValue(CalendarWeekRule.FirstDay)]
		public System.Globalization.CalendarWeekRule CalendarWeekRule
		{
			get
			{
				return _calendarWeekRule;
			}
			set
			{
				_calendarWeekRule = value;
				_refresh();
			}
		}

		/// <summary>
		/// Hiding week numbers paints the vertical separator in the control's back colour rather
		/// than removing it, so the column layout stays the same.
		/// </summary>
		[DefaultValue(false)]
		public bool ShowWeekNumbers
		{
			get
			{
				return _showWeekNumbers;
			}
			set
			{
				_showWeekNumbers = value;
				if (value == true)
					m_lblVertLine.BackColor = this.m_lblLine.BackColor;
				else
					m_lblVertLine.BackColor = this.BackColor;
				this._refresh();
			}
		}

		/// <summary>
		/// Only the selected label is repainted, since no other label uses the selection colours.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		public System.Drawing.Color SelectionForeColor
		{
			get
			{
				return _selectionForeColor;
			}
			set
			{
				if (_selectionForeColor != value)
				{
					_selectionForeColor = value;
					DayLabel sel = this._labelByDate(_selectedDate);
					if (sel != null)
						sel.Update(this, _selectedDate, MonthPosition.Current, this.IsBoldedDate(_selectedDate), true);
				}
			}
		}

		/// <summary>
		/// Only the selected label is repainted, since no other label uses the selection colours.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		public System.Drawing.Color SelectionBackColor
		{
			get
			{
				return _selectionBackColor;
			}
			set
			{
				if (_selectionBackColor != value)
				{
					_selectionBackColor = value;
					DayLabel sel = this._labelByDate(_selectedDate);
					if (sel != null)
						sel.Update(this, _selectedDate, MonthPosition.Current, this.IsBoldedDate(_selectedDate), true);
				}
			}
		}

		[RefreshProperties(RefreshProperties.Repaint)]
		public System.Drawing.Color TitleForeColor
		{
			get
			{
				return _titleForeColor;
			}
			set
			{
				if (_titleForeColor != value)
				{
					_titleForeColor = value;
					this._refresh();
				}
			}
		}

		[RefreshProperties(RefreshProperties.Repaint)]
		public System.Drawing.Color TitleBackColor
		{
			get
			{
				return _titleBackColor;
			}
			set
			{
				if (_titleBackColor != value)
				{
					_titleBackColor = value;
					this._refresh();
				}
			}
		}

		/// <summary>
		/// The colour lives in m_lblLine's BackColor; m_table_CellPaint reads it for the separator
		/// row, and the vertical line copies it while week numbers are shown.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		public System.Drawing.Color LineColor
		{
			get
			{
				return this.m_lblLine.BackColor;
			}
			set
			{
				if (this.m_lblLine.BackColor != value)
				{
					this.m_lblLine.BackColor = value;
					if (_showWeekNumbers)
						this.m_lblVertLine.BackColor = this.m_lblLine.BackColor;
					else
						this.m_lblVertLine.BackColor = this.BackColor;
				}
			}
		}

		/// <summary>
		/// Only today's label is invalidated; DayLabel.OnPaint reads the colour when it redraws.
		/// </summary>
		public System.Drawing.Color TodayBorderColor
		{
			get
			{
				return _todayBorderColor;
			}
			set
			{
				if (_todayBorderColor != value)
				{
					_todayBorderColor = value;
					DayLabel today = this._labelByDate(this.TodayDate);
					if (today != null)
						today.Invalidate();
				}
			}
		}
		/// <summary>
		/// DayLabel.Update uses it for leading, trailing and disabled days, hence the full rebuild.
		/// </summary>
		public System.Drawing.Color TrailingForeColor
		{
			get
			{
				return _trailingForeColor;
			}
			set
			{
				if (_trailingForeColor != value)
				{
					_trailingForeColor = value;
					this._refresh();
				}
			}
		}

		public System.Drawing.Color DayNamesColor
		{
			get
			{
				return _dayNamesColor;
			}
			set
			{
				if (_dayNamesColor != value)
				{
					_dayNamesColor = value;
					this._refresh();
				}
			}
		}

		/// <summary>
		/// The getter never returns Day.Default because the stored DayOfWeek is always a real day,
		/// so setting Day.Default always counts as a change and rebuilds.
		/// </summary>
		[DefaultValue(Day.Default)]
		public Day FirstDayOfWeek
		{
			get
			{
				return DayOfWeekToDay(this._firstDayOfWeek);
			}
			set
			{
				if (this.FirstDayOfWeek != value)
				{
					this._firstDayOfWeek = DayToDayOfWeek(value);
					this._refresh();
				}
			}
		}

		/// <summary>
		/// Empty means the culture's YearMonthPattern; MonthYearLabel.SetDateToText decides which
		/// tokens are understood.
		/// </summary>
		[DefaultValue("")]
		public string TitleFormat
		{
			get
			{
				return _titleFormat;
			}
			set
			{
				if (_titleFormat != value)
				{
					_titleFormat = value;
					this._refresh();
				}
			}
		}

		/// <summary>
		/// Goes straight to the title label without a rebuild, so a TitleHeight of 1000 or more
		/// only picks up a new font height at the next _refresh.
		/// </summary>
		[DefaultValue(null)]
		public Font TitleFont
		{
			get
			{
				return _titleFont;
			}
			set
			{
				if (_titleFont != value)
				{
					_titleFont = value;
					this.m_lblMonth.Font = this._titleFont;
				}
			}
		}

		[DefaultValue(null)]
		public Font DayNamesFont
		{
			get
			{
				return _dayNamesFont;
			}
			set
			{
				if (_dayNamesFont != value)
				{
					_dayNamesFont = value;
					this._refresh();
				}
			}
		}

		/// <summary>
		/// Only the day-name row is rewritten.
		/// </summary>
		[DefaultValue(1)]
		public int DayNameLength
		{
			get
			{
				return _dayNameLength;
			}
			set
			{
				if (_dayNameLength != value)
				{
					_dayNameLength = value;
					_setDayNames();
				}
			}
		}

		[DefaultValue(0)]
		public int TitleHeight
		{
			get
			{
				return _titleHeight;
			}
			set
			{
				if (_titleHeight != value)
				{
					_titleHeight = value;
					this._refresh();
				}
			}
		}

		public Font BoldedFont
		{
			get
			{
				return _boldedFont;
			}
			set
			{
				if (_boldedFont != value)
				{
					_boldedFont = value;
					this._refresh();

				}
			}
		}
		/// <summary>
		/// Compared by reference: changing elements of the same array does not rebuild the grid,
		/// only assigning a new array does.
		/// </summary>
		[DefaultValue(null)]
		public DateTime[] BoldedDates
		{
			get
			{
				return _boldedDates;
			}
			set
			{
				if (_boldedDates != value)
				{
					_boldedDates = value;
					this._refresh();
				}
			}
		}

		/// <summary>
		/// Inclusive upper bound used by IsEnabledDate; it does not move Month or SelectedDate.
		/// </summary>
		public DateTime MaxDate
		{
			get
			{
				return _maxDate;
			}
			set
			{
				if (_maxDate != value)
				{
					_maxDate = value;
					this._refresh();
				}
			}
		}

		public DateTime MinDate
		{
			get
			{
				return _minDate;
			}
			set
			{
				if (_minDate != value)
				{
					_minDate = value;
					this._refresh();
				}
			}
		}

		[DefaultValue(null)]
		public DateTime[] DisabledDates
		{
			get
			{
				return _disabledDates;
			}
			set
			{
				if (_disabledDates != value)
				{
					_disabledDates = value;
					this._refresh();
				}
			}
		}

		[DefaultValue(null)]
		public DateTime[] AnnuallyBoldedDates
		{
			get
			{
				return _annuallyBoldedDates;
			}
			set
			{
				if (_annuallyBoldedDates != value)
				{
					_annuallyBoldedDates = value;
					this._refresh();
				}
			}
		}

		[DefaultValue(null)]
		public DateTime[] MonthlyBoldedDates
		{
			get
			{
				return _monthlyBoldedDates;
			}
			set
			{
				if (_monthlyBoldedDates != value)
				{
					_monthlyBoldedDates = value;
					this._refresh();
				}
			}
		}


		[DefaultValue(true)]
		public bool ShowTodayCircle
		{
			get
			{
				return _showTodayCircle;
			}
			set
			{
				if (_showTodayCircle != value)
				{
					_showTodayCircle = value;
					this._refresh();
				}
			}
		}
		#region Readonly properties
		/// <summary>
		/// Earliest and latest dates with a visible cell as of the last fill.
		/// </summary>
		public DateTime FirstVisibleDay
		{
			get
			{
				return _firstVisibleDay;
			}
		}
		public DateTime LastVisibleDay
		{
			get
			{
				return _lastVisibleDay;
			}
		}
		#endregion

		#endregion

		#region Helper methods
		/// <summary>
		/// Tests the half-open range from the first day of _month's month to the first day of the
		/// next month. Example: a _month of 15 March gives 1 March inclusive to 1 April exclusive.
		/// For December 9999 the end becomes DateTime.MaxValue, since no following month exists to
		/// add.
		/// </summary>
		public bool ContainsDate(DateTime date)
		{
			DateTime startOfMonth = CalendarHelper.GetFirstDayOfMonth(_month, this.Calendar);
			DateTime endOfMonth;
			if (startOfMonth.Year == 9999 && startOfMonth.Month == 12)
				endOfMonth = DateTime.MaxValue;
			else
				endOfMonth = CalendarHelper.AddMonths(startOfMonth, 1, this.Calendar);
			return ((date.CompareTo(startOfMonth) >= 0) && (date.CompareTo(endOfMonth) < 0));
		} 

		/// <summary>
		/// True when the date matches a BoldedDates entry as a whole date, an AnnuallyBoldedDates
		/// entry by month and day, or a MonthlyBoldedDates entry by day of month, each compared
		/// through CalendarHelper in this.Calendar; null lists are skipped.
		/// </summary>
		public bool IsBoldedDate(DateTime date)
		{
			if (this.BoldedDates != null)
				foreach (DateTime bd in this.BoldedDates)
				{
					if (CalendarHelper.IsSameDate(date, bd, this.Calendar))
						return true;
				}
			if (this.AnnuallyBoldedDates != null)
				foreach (DateTime bd in this.AnnuallyBoldedDates)
					if (CalendarHelper.IsSameMonthAndDay(date, bd, this.Calendar))
						return true;

			if (this.MonthlyBoldedDates != null)
				foreach (DateTime bd in this.MonthlyBoldedDates)
					if (CalendarHelper.IsSameDayOfMonth(date, bd, this.Calendar))
						return true;

			return false;
		}
		/// <summary>
		/// Enabled means within MinDate to MaxDate inclusive, comparing full DateTime values with
		/// their times, and matching no DisabledDates entry.
		/// </summary>
		public bool IsEnabledDate(DateTime date)
		{
			if (date < this.MinDate || date > this.MaxDate)
				return false;

			if (this.DisabledDates == null)
				return true;

			foreach (DateTime bd in this.DisabledDates)
				if (CalendarHelper.IsSameDate(date, bd, this.Calendar))
					return false;

			return true;
		}
		#endregion

		#region Client Area Fill
		/// <summary>
		/// Fills the day columns of row 2 with the line colour, drawing the separator under the day
		/// names.
		/// </summary>
		private void m_table_CellPaint(object sender, TableLayoutCellPaintEventArgs e)
		{
			// paint upper line
			if (e.Column > 1 && e.Row == c_dayStartRow - 1)
			{
				Graphics g = e.Graphics;
				using (Brush brush = new System.Drawing.SolidBrush(this.m_lblLine.BackColor))
				{
					g.FillRectangle(brush, e.CellBounds.Location.X, e.CellBounds.Location.Y, e.CellBounds.Width, e.CellBounds.Height);
				}
			}
		}
		#endregion

		#region Component Designer generated code
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && (components != null) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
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
			this.m_table.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.m_table.BackColor = System.Drawing.Color.Transparent;
			this.m_table.ColumnCount = 9;
			this.m_table.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.m_table.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 1F));
			this.m_table.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.m_table.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.m_table.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.m_table.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.m_table.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.m_table.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.m_table.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.m_table.Controls.Add(this.m_lblDay1, 2, 1);
			this.m_table.Controls.Add(this.m_lblDay2, 3, 1);
			this.m_table.Controls.Add(this.m_lblDay3, 4, 1);
			this.m_table.Controls.Add(this.m_lblDay4, 5, 1);
			this.m_table.Controls.Add(this.m_lblDay5, 6, 1);
			this.m_table.Controls.Add(this.m_lblDay6, 7, 1);
			this.m_table.Controls.Add(this.m_lblDay7, 8, 1);
			this.m_table.Controls.Add(this.m_lblLine, 2, 2);
			this.m_table.Controls.Add(this.m_lblVertLine, 1, 3);
			this.m_table.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_table.Location = new System.Drawing.Point(0, 0);
			this.m_table.Margin = new System.Windows.Forms.Padding(0);
			this.m_table.Name = "m_table";
			this.m_table.RowCount = 9;
			this.m_table.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.m_table.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.m_table.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 1F));
			this.m_table.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.m_table.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.m_table.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.m_table.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.m_table.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.m_table.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.m_table.Size = new System.Drawing.Size(106, 39);
			this.m_table.TabIndex = 0;
			this.m_table.CellPaint += new System.Windows.Forms.TableLayoutCellPaintEventHandler(this.m_table_CellPaint);
			// 
			// m_lblDay1
			// 
			this.m_lblDay1.AutoSize = true;
			this.m_lblDay1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_lblDay1.Location = new System.Drawing.Point(1, 0);
			this.m_lblDay1.Margin = new System.Windows.Forms.Padding(0);
			this.m_lblDay1.Name = "m_lblDay1";
			this.m_lblDay1.Size = new System.Drawing.Size(14, 15);
			this.m_lblDay1.TabIndex = 2;
			this.m_lblDay1.Text = "S";
			this.m_lblDay1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// m_lblDay2
			// 
			this.m_lblDay2.AutoSize = true;
			this.m_lblDay2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_lblDay2.Location = new System.Drawing.Point(15, 0);
			this.m_lblDay2.Margin = new System.Windows.Forms.Padding(0);
			this.m_lblDay2.Name = "m_lblDay2";
			this.m_lblDay2.Size = new System.Drawing.Size(16, 15);
			this.m_lblDay2.TabIndex = 3;
			this.m_lblDay2.Text = "M";
			this.m_lblDay2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// m_lblDay3
			// 
			this.m_lblDay3.AutoSize = true;
			this.m_lblDay3.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_lblDay3.Location = new System.Drawing.Point(31, 0);
			this.m_lblDay3.Margin = new System.Windows.Forms.Padding(0);
			this.m_lblDay3.Name = "m_lblDay3";
			this.m_lblDay3.Padding = new System.Windows.Forms.Padding(1);
			this.m_lblDay3.Size = new System.Drawing.Size(16, 15);
			this.m_lblDay3.TabIndex = 3;
			this.m_lblDay3.Text = "T";
			this.m_lblDay3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// m_lblDay4
			// 
			this.m_lblDay4.AutoSize = true;
			this.m_lblDay4.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_lblDay4.Location = new System.Drawing.Point(47, 0);
			this.m_lblDay4.Margin = new System.Windows.Forms.Padding(0);
			this.m_lblDay4.Name = "m_lblDay4";
			this.m_lblDay4.Size = new System.Drawing.Size(18, 15);
			this.m_lblDay4.TabIndex = 3;
			this.m_lblDay4.Text = "W";
			this.m_lblDay4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// m_lblDay5
			// 
			this.m_lblDay5.AutoSize = true;
			this.m_lblDay5.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_lblDay5.Location = new System.Drawing.Point(65, 0);
			this.m_lblDay5.Margin = new System.Windows.Forms.Padding(0);
			this.m_lblDay5.Name = "m_lblDay5";
			this.m_lblDay5.Size = new System.Drawing.Size(14, 15);
			this.m_lblDay5.TabIndex = 3;
			this.m_lblDay5.Text = "T";
			this.m_lblDay5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// m_lblDay6
			// 
			this.m_lblDay6.AutoSize = true;
			this.m_lblDay6.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_lblDay6.Location = new System.Drawing.Point(79, 0);
			this.m_lblDay6.Margin = new System.Windows.Forms.Padding(0);
			this.m_lblDay6.Name = "m_lblDay6";
			this.m_lblDay6.Size = new System.Drawing.Size(13, 15);
			this.m_lblDay6.TabIndex = 3;
			this.m_lblDay6.Text = "F";
			this.m_lblDay6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// m_lblDay7
			// 
			this.m_lblDay7.AutoSize = true;
			this.m_lblDay7.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_lblDay7.Location = new System.Drawing.Point(92, 0);
			this.m_lblDay7.Margin = new System.Windows.Forms.Padding(0);
			this.m_lblDay7.Name = "m_lblDay7";
			this.m_lblDay7.Size = new System.Drawing.Size(14, 15);
			this.m_lblDay7.TabIndex = 3;
			this.m_lblDay7.Text = "S";
			this.m_lblDay7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// m_lblLine
			// 
			this.m_lblLine.BackColor = System.Drawing.Color.Black;
			this.m_table.SetColumnSpan(this.m_lblLine, 7);
			this.m_lblLine.Location = new System.Drawing.Point(1, 15);
			this.m_lblLine.Margin = new System.Windows.Forms.Padding(0);
			this.m_lblLine.Name = "m_lblLine";
			this.m_lblLine.Size = new System.Drawing.Size(1, 1);
			this.m_lblLine.TabIndex = 1;
			// 
			// m_lblVertLine
			// 
			this.m_lblVertLine.BackColor = System.Drawing.Color.Black;
			this.m_lblVertLine.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_lblVertLine.Location = new System.Drawing.Point(0, 16);
			this.m_lblVertLine.Margin = new System.Windows.Forms.Padding(0);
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
			this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.Controls.Add(this.m_table);
			this.Margin = new System.Windows.Forms.Padding(0);
			this.Name = "C1OneMonthCalendar";
			this.Size = new System.Drawing.Size(106, 39);
			this.m_table.ResumeLayout(false);
			this.m_table.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
		#endregion

		#region Nested classes
		#region EventArgs
		/// <summary>
		/// Only DateClicked is raised in this class.
		/// </summary>
		public enum UserChangeKind
		{
			None = 0,
			DateClicked = 1,
			DateChanged = 2
		}
		public class UserChangeEventArgs : EventArgs
		{
			public UserChangeKind UserChangeKind;

			public UserChangeEventArgs(UserChangeKind userChangeKind)
				: base()
			{
				this.UserChangeKind = userChangeKind;
			}
		}
		public delegate void UserChangeEventHandler(object sender, UserChangeEventArgs e);
		#endregion
		#region LabelBase
		/// <summary>
		/// Shared base giving the labels CalendarHelper's conversion to native digits.
		/// </summary>
		internal abstract class DateLabelBase : Label
		{
			protected string TranslateNumbersToNative(string value)
			{
				return CalendarHelper.ToNativeDigits(value);
			}
		}
		#endregion

		#region Day label
		/// <summary>
		/// One grid cell: Tag holds its date, with NullDate meaning blank, and _current its
		/// MonthPosition; the owner supplies colours and fonts on each Update.
		/// </summary>
		internal class DayLabel : DateLabelBase
		{
			private MonthPosition _current;

			private System.Globalization.Calendar _calendar = null;

			#region Constructor
			public DayLabel()
				: base()
			{
				// Tag must hold a DateTime before Update runs, because Update and the DateTime
				// property unbox it.
				this.Tag = DateEditMonthCalendar.NullDate;
				this.Dock = System.Windows.Forms.DockStyle.Fill;
				this.AutoSize = true;
				this.MinimumSize = new System.Drawing.Size(25, 1);
				this.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
				this.Margin = new System.Windows.Forms.Padding(0);
				this.Padding = new System.Windows.Forms.Padding(0, 1, 0, 1);
				// With no owner this marks the cell blank.
				this.Update(null, DateEditMonthCalendar.NullDate, MonthPosition.None, false, false);
			}
			#endregion

			internal System.Globalization.Calendar Calendar
			{
				get
				{
					if (_calendar == null)
					{
						return System.Globalization.CultureInfo.CurrentCulture.Calendar;
					}
					return _calendar;
				}
				set
				{
					_calendar = value;
				}
			}

			#region Private Properties
			public DateTime DateTime
			{
				get
				{
					return (DateTime)this.Tag;
				}
			}
			public MonthPosition Current
			{
				get { return _current; }
			}
			/// <summary>
			/// The cell sits in m_table, which sits in the calendar, hence Parent.Parent.
			/// </summary>
			private C1OneMonthCalendar _owner
			{
				get { return this.Parent.Parent as C1OneMonthCalendar; }
			}
			#endregion

			#region Update
			/// <summary>
			/// Stores dt and its day number, then styles the cell: bold font when bolded, trailing
			/// colour for non-current or disabled days, selection colours for a selected current
			/// day and default colours otherwise.
			/// </summary>
			public void Update(C1OneMonthCalendar owner, DateTime dt, MonthPosition currentMonth, bool bolded, bool selected, bool enabled = true)
			{
				// Read before Tag is overwritten, so Today and Empty describe the previous date.
				bool Today = owner != null ? this.DateTime.Date == owner.TodayDate : false;
				bool Empty = this.DateTime == DateEditMonthCalendar.NullDate;
				this.Tag = dt;
				// Text is set even for NullDate; OnPaint draws no text for blank cells.
				string text = CalendarHelper.GetDayOfMonthNumber(dt, this.Calendar).ToString();
				if (C1DateEdit.IsNullableSupported)
					text = this.TranslateNumbersToNative(text);
				this.Text = text;
				this._current = currentMonth;
				if (owner != null && dt != DateEditMonthCalendar.NullDate)
				{
					if (bolded)
						this.Font = owner.BoldedFont;
					else
						this.ResetFont();
					// Leading, trailing and disabled days never take the selection colours, and
					// the today check below is skipped for them.
					if (currentMonth != MonthPosition.Current || !enabled)
					{
						this.ForeColor = owner.TrailingForeColor;
						this.ResetBackColor();
						return;
					}
					else
					{
						if (selected)
						{
							this.ForeColor = owner.SelectionForeColor;
							this.BackColor = owner.SelectionBackColor;
						}
						else
						{
							this.ResetForeColor();
							this.ResetBackColor();
						}
						// Invalidates when the new date's match with DateTime.Today differs from
						// the previous date's Today flag, so the border drawn in OnPaint can
						// appear or vanish.
						if ((dt.Date == DateTime.Today) != Today)
							this.Invalidate();
						return;
					}
				}
				else
				{
					this._current = MonthPosition.None;
					// Resets are skipped for a cell that was already blank, so blanking it again
					// does no work.
					if (!Empty)
					{
						this.ResetFont();
						this.ResetForeColor();
						this.ResetBackColor();
					}
				}
			}
			#endregion

			#region Overrided methods
			/// <summary>
			/// Blank cells draw no text; the background still paints.
			/// </summary>
			protected override void OnPaint(PaintEventArgs e)
			{
				if (this.DateTime == DateEditMonthCalendar.NullDate)
					return;
				base.OnPaint(e);

				C1OneMonthCalendar owner = this.Parent.Parent as C1OneMonthCalendar;
				if (owner != null)
					if ((this.DateTime.Date == owner.TodayDate) && owner.ShowTodayCircle)
					{
						Pen p;
						// The shared Pens.Red serves the default colour; any other colour gets a
						// new Pen.
						if (owner.TodayBorderColor == Color.Red)
							p = Pens.Red;
						else
							p = new Pen(owner.TodayBorderColor);
						Rectangle rect = this.ClientRectangle;
						// DrawRectangle covers width plus one pixel, so shrinking by one keeps the
						// right and bottom edges inside the label.
						rect.Width -= 1;
						rect.Height -= 1;
						e.Graphics.DrawRectangle(p, rect);
					}
			}
			#endregion
		} 
		#endregion
		#region Week label
		/// <summary>
		/// Week-number cell: Tag holds the number, and 0 means blank, which draws no text.
		/// </summary>
		internal class WeekLabel : DateLabelBase
		{
			#region Constructor
			public WeekLabel()
				: base()
			{
				this.Tag = 0;
				this.Dock = System.Windows.Forms.DockStyle.Fill;
				this.AutoSize = true;
				this.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
				this.Margin = new System.Windows.Forms.Padding(0);
				this.Padding = new System.Windows.Forms.Padding(0, 1, 0, 1);
				this.Update(null, 0);
			}
			#endregion

			#region Private Properties
			public int WeekNum
			{
				get
				{
					return (int)this.Tag;
				}
			}
			private C1OneMonthCalendar _owner
			{
				get { return this.Parent.Parent as C1OneMonthCalendar; }
			}
			#endregion

			#region Update
			/// <summary>
			/// Text uses native digits when C1DateEdit.IsNullableSupported is set; the colour
			/// follows DayNamesColor only for non-zero weeks.
			/// </summary>
			public void Update(C1OneMonthCalendar owner, int week)
			{
				this.Tag = week;
				if (week == 0)
					this.Text = "";
				else
				{
					bool isArb = C1DateEdit.IsNullableSupported;
					string wnum = (week).ToString();
					if (isArb)
						this.Text = this.TranslateNumbersToNative(wnum);
					else
						this.Text = wnum;
				}
				if (owner != null && week != 0)
				{
					this.ForeColor = owner.DayNamesColor;
					this.Invalidate();
				}
			}
			#endregion

			#region Overrided methods
			protected override void OnPaint(PaintEventArgs e)
			{
				if (this.WeekNum == 0)
					return;
				base.OnPaint(e);
			}
			#endregion
		} 
		#endregion

		#region MonthYearLabel
		/// <summary>
		/// Title cell showing the month, year and era text built by SetDateToText, and able to say
		/// which of those parts a point falls in once MeasureRanges has run.
		/// </summary>
		internal class MonthYearLabel : DateLabelBase
		{
			/// <summary>
			/// Centres the text and carries the month, year and era character ranges that
			/// MeasureRanges measures.
			/// </summary>
			private StringFormat _stringFormat = new StringFormat();
			private DateTime _date = System.Globalization.CultureInfo.CurrentCulture.Calendar.MinSupportedDateTime;
			private string _text;
			private string _monText;
			private string _yearText;
			private RectangleF _monRect = RectangleF.Empty;
			private RectangleF _yearRect = RectangleF.Empty;
			private RectangleF _eraRect = RectangleF.Empty;

            /// <summary>
            /// Empty selects the culture's YearMonthPattern.
            /// </summary>
            public string TitleFormat { get; set; }

			private System.Globalization.Calendar _calendar = null;

			internal System.Globalization.Calendar Calendar
			{
				get
				{
					if (_calendar == null)
					{
						return System.Globalization.CultureInfo.CurrentCulture.Calendar;
					}
					return _calendar;
				}
				set
				{
					_calendar = value;
				}
			}

			/// <summary>
			/// Hides Label.Text with a read-only property; only SetDateToText writes base.Text.
			/// </summary>
			public string Text
			{
				get { return base.Text; }
			}

			private System.Globalization.CultureInfo _currentCulture = null;

			internal System.Globalization.CultureInfo CurrentCulture
			{
				get
				{
					if (_currentCulture == null)
					{
						return System.Globalization.CultureInfo.CurrentCulture;
					}
					return _currentCulture;
				}
				set
				{
					_currentCulture = value;
				}
			}

			#region Constructor
			public MonthYearLabel() : base()
			{
				this.AutoSize = true;
				this.Dock = System.Windows.Forms.DockStyle.Fill;
				this.Margin = new System.Windows.Forms.Padding(0, 0, 0, 2);
				this.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
				this._stringFormat.Alignment = StringAlignment.Center;
				this._stringFormat.LineAlignment = StringAlignment.Center;
				this.TitleFormat = "";
			}
			#endregion

			#region Overrided methods
			protected override void OnTextChanged(EventArgs e)
			{
				base.OnTextChanged (e);
			}
			#endregion
			#region StringFormatCalculations
			/// <summary>
			/// Measures where the three ranges set by SetDateToText fall within the client
			/// rectangle, using a screen Graphics, and stores them for GetHitTest and YearRect. It
			/// must follow SetDateToText and the label's final sizing; regions come back in range
			/// order: month, year, era.
			/// </summary>
			public void MeasureRanges()
			{
				using (Graphics gr = Graphics.FromHwnd(IntPtr.Zero))
				{
					Region[] regs = new Region[3];
					regs = gr.MeasureCharacterRanges(this._text, this.Font, this.ClientRectangle, this._stringFormat);
					this._monRect = regs[0].GetBounds(gr);
					this._yearRect = regs[1].GetBounds(gr);
					this._eraRect = regs[2].GetBounds(gr);
				}
			}
			/// <summary>
			/// Checked in the order month, year, era; a point in none of them gives None.
			/// </summary>
			public MonthYearPart GetHitTest(int x, int y)
			{
				if (this._monRect.Contains(x, y))
					return MonthYearPart.Month;
				if (this._yearRect.Contains(x, y))
					return MonthYearPart.Year;
				if (this._eraRect.Contains(x, y))
					return MonthYearPart.Era;
				return MonthYearPart.None;
			}

			/// <summary>
			/// Formats _date, which the Date setter assigns before calling. The pattern becomes a
			/// composite template with month as {0}, year as {1} and era as {2}; the three texts
			/// are built separately, substituted, converted to native digits when needed, and the
			/// template is reused to find each part's character range.
			/// </summary>
			public void SetDateToText(DateTime date)
			{
				string titleFormat;
				string titleFormat1;
				string era;
				C1.Globalization.JapaneseCalendarEx jCal = null;
				if (this.Calendar is C1.Globalization.JapaneseCalendarEx)
					jCal = (C1.Globalization.JapaneseCalendarEx)this.Calendar;

				era = "";
				if (this.TitleFormat == "")
				{
					titleFormat = titleFormat1 = this.CurrentCulture.DateTimeFormat.YearMonthPattern;
				}
				else
					titleFormat = titleFormat1 = this.TitleFormat;
				
				// Quotes are dropped so quoted literal text stays as plain text; longer tokens are
				// replaced before shorter ones so MMMM becomes one {0}. Example: MMMM yyyy becomes
				// {0} {1}. Any M, y or g letter left in the pattern is treated as a token.
				titleFormat = titleFormat.Replace("'", "");
				titleFormat = titleFormat.Replace("MMMM", "{0}");
				titleFormat = titleFormat.Replace("MM", "{0}");
				titleFormat = titleFormat.Replace("M", "{0}");
				titleFormat = titleFormat.Replace("yyyy", "{1}");
				titleFormat = titleFormat.Replace("yy", "{1}");
				titleFormat = titleFormat.Replace("y", "{1}");
				if (titleFormat.Contains("g"))
				{
					// gg is replaced first; the original pattern, titleFormat1, later decides
					// which era form is shown.
					titleFormat = titleFormat.Replace("gg", "{2}");
					if (jCal != null)
					{
						int eraIndex = jCal.GetEra(this._date);
						if (eraIndex != -1)
						{
							C1.Globalization.EraInfo ei = jCal.GetEraInfo(eraIndex);
							// Checks run from the longest era token down: g.., then g., then gg,
							// else the abbreviated name.
							if (titleFormat1.Contains("g..")) //G
								era = ei.SymbolEraName + ".";
							else if (titleFormat1.Contains("g."))//R
								era = ei.SymbolEraName;
							else if (titleFormat1.Contains("gg"))// GG
								era = jCal.GetEraInfo(eraIndex).EraName;
							else
								era = jCal.GetEraInfo(eraIndex).AbbreviatedEraName;
						}
						else
							era = "";

						titleFormat = titleFormat.Replace("g..", "{2}");
						titleFormat = titleFormat.Replace("g.", "{2}");
						titleFormat = titleFormat.Replace("g", "{2}");
					}
					else
					{
						// Without JapaneseCalendarEx the era text is _date formatted with gg in
						// CurrentCulture.
						era = this._date.ToString("gg", CurrentCulture);
						if (this.Calendar is C1.Globalization.JapaneseCalendarEx)
						{
							EraDateFormatter misc = new EraDateFormatter(this.CurrentCulture);
							if (titleFormat1.Contains("g..")) //G
								era = misc.Format("g..", this._date, misc);
							else if (titleFormat1.Contains("g."))//R
								era = misc.Format("g.", this._date, misc);
							else if (titleFormat1.Contains("gg"))// GG
								era = misc.Format("gg", this._date, misc);
							else
								era = misc.Format("g", this._date, misc);

							titleFormat = titleFormat.Replace("g..", "{2}");
							titleFormat = titleFormat.Replace("g.", "{2}");
							titleFormat = titleFormat.Replace("g", "{2}");
						}
					}
				}
				try
				{
					// Month text follows the original pattern: a name for MMMM, two digits for MM,
					// else the plain number. That last case formats a quoted space before M and
					// trims it, because a lone M would be read as the standard month-day pattern.
					if (titleFormat1.Contains("MMMM"))
						this._monText = CalendarHelper.GetMonthName(this._date, this.Calendar, this.CurrentCulture);
					else if (titleFormat1.Contains("MM"))
						this._monText = this.TranslateNumbersToNative(this._date.ToString("MM"));
					else
						this._monText = this.TranslateNumbersToNative(this._date.ToString("' 'M").TrimStart());
				}
				catch (ArgumentOutOfRangeException)
				{
					// Falls back to DateTime's Gregorian month number when formatting throws
					// ArgumentOutOfRangeException.
					this._monText = Convert.ToString(this._date.Month);
				}

				try
				{
					// E, yyyy or yy in the original pattern select the Japanese formatter's year
					// form.
					if (this.Calendar is C1.Globalization.JapaneseCalendarEx)
					{
						EraDateFormatter misc = new EraDateFormatter(this.CurrentCulture);

						if (titleFormat1.Contains("E"))
							this._yearText = misc.Format("E", this._date, misc);
						else if (titleFormat1.Contains("yyyy"))
							this._yearText = this.TranslateNumbersToNative(misc.Format("yyyy", this._date, misc));
						else
							this._yearText = this.TranslateNumbersToNative(misc.Format("yy", this._date, misc));
					}
					else
					{
						if (titleFormat1.Contains("yyyy"))
							this._yearText = this.TranslateNumbersToNative(this._date.ToString("yyyy", CurrentCulture));
						else
							this._yearText = this.TranslateNumbersToNative(this._date.ToString("yy", CurrentCulture));
					}
				}
				catch (ArgumentOutOfRangeException)
				{
					this._yearText = Convert.ToString(this._date.Year);
				}

                // Template arguments are month, year, era in that order.
                string text = string.Format(titleFormat, this._monText, this._yearText, era);

                if (C1DateEdit.IsNullableSupported)
				{
					text = this.TranslateNumbersToNative(text);
					era = this.TranslateNumbersToNative(era);
					this._yearText = this.TranslateNumbersToNative(this._yearText);
					this._monText = this.TranslateNumbersToNative(this._monText);
				}

				this._text = text;
                // Ranges come from the template and the final part texts, so their lengths match
                // the text that is drawn.
                this._stringFormat.SetMeasurableCharacterRanges(GetEraYearMonthCharRanges(titleFormat, era, this._yearText, this._monText));

				base.Text = text;
			}
            /// <summary>
            /// For each part the pattern is formatted with that part's placeholder kept literally
            /// and the other parts replaced by underscores of their real lengths; the placeholder's
            /// index is then the part's start in the final text. Example: pattern {0} {1}, a
            /// 5-character month and a 4-character year give (0, 5) for the month and (6, 4) for
            /// the year. A part missing from the pattern keeps the default empty range.
            /// </summary>
            public static CharacterRange[] GetEraYearMonthCharRanges(string pattern, string era, string year, string month)
            {
                CharacterRange[] lstRanges = new CharacterRange[3];
                int monthPrefix = string.Format(pattern, "{0}", new string('_', year.Length), new string('_', era.Length)).IndexOf("{0}");
                if ( monthPrefix >= 0)
                    lstRanges[0] = new CharacterRange(monthPrefix, month.Length);
                monthPrefix = string.Format(pattern, new string('_', month.Length), "{1}", new string('_', era.Length)).IndexOf("{1}");
                if (monthPrefix >= 0)
                    lstRanges[1] = new CharacterRange(monthPrefix, year.Length);
                monthPrefix = string.Format(pattern, new string('_', month.Length), new string('_', year.Length), "{2}").IndexOf("{2}");
                if (monthPrefix >= 0)
                    lstRanges[2] = new CharacterRange(monthPrefix, era.Length);
                return lstRanges;
            }
			#endregion
			#region Properties
			/// <summary>
			/// Setting Date always rebuilds the text and ranges, even for the same value.
			/// </summary>
			public DateTime Date
			{
				get
				{
					return this._date;
				}
				set
				{
					this._date = value;
					SetDateToText(this._date);
				}
			}
			/// <summary>
			/// Truncates the measured year bounds to whole pixels; empty until MeasureRanges runs.
			/// </summary>
			public Rectangle YearRect
			{
				get
				{
					return new Rectangle((int)this._yearRect.X, (int)this._yearRect.Y,
						(int)this._yearRect.Width, (int)this._yearRect.Height);
				}
			}
			#endregion
		}
		#endregion

		#endregion
	}
	#endregion
}
