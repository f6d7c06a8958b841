using System;
using System.Text;
using System.Globalization;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.ComponentModel;
using C1.Web.UI.Localization;

namespace C1.Web.UI.Controls.C1Calendar
{
	/// <summary>
	/// Represents one sigle month.
	/// </summary>
	/// <remarks>
	/// It is a real server control, also a data model for other controls.
	/// </remarks>
	internal class C1MonthView : WebControl
	{
        private C1Calendar _owner;

		private DateTime _startDate;
		private DateTime _endDate;
		private DateTime _startDateInMonth;
		private DateTime _endDateInMonth;

		private bool _showTitle = true;

		/// <summary>
		/// Initializes a new instance of <see cref="C1MonthView"/> class
		/// with a specified owner. This constructor is only used for monthview render.
		/// </summary>
		/// <param name="owner"></param>
        public C1MonthView(C1Calendar owner)
		{
            _owner = owner;
			DateTime dt = _owner.DisplayDate;
			// Treats 1 January 1900 as "no display date set" and shows the current month instead.
			if(dt == new DateTime(1900, 1, 1))
                dt = DateTime.Today;
			// The ID comes from year and month without padding; for example March 2024 gives
			// "2024_3". Cell IDs built below start with it.
			ID = dt.Year.ToString() + "_" + dt.Month.ToString();
			CalcDates(dt);
		}
		/// <summary>
		/// Initializes a new instance of <see cref="C1MonthView"/> class
		/// with a specified owner and a start date.
		/// </summary>
		/// <param name="owner">The owner</param>
		/// <param name="displayDate">The start date.</param>
        public C1MonthView(C1Calendar owner, DateTime displayDate)
        {
            _owner = owner;
			ID = displayDate.Year.ToString() + "_" + displayDate.Month.ToString();
			CalcDates(displayDate);
        }
		/// <summary>
		/// Gets/sets the month date.
		/// </summary>
		public DateTime MonthDate
		{
			get
			{
				return _startDateInMonth;
			}
			set
			{
				CalcDates(value);
			}
		}

		/// <summary>
		/// ReadOnly:Gets the month title.
		/// </summary>
		public string Title
		{
			get
			{
				return _owner.GetTitleText(false, _startDateInMonth);
			}
		}
		/// <summary>
		/// Gets a value inidicating whether month title is rendered.
		/// </summary>
        public bool ShowMonthTitle
        {
            get
            {
                return _showTitle;
            }
			set
			{
                _showTitle = value;
			}
        }


        internal System.Globalization.Calendar Calendar
        {
            get
            {
                return _owner.UsedCulture.DateTimeFormat.Calendar;
            }
        }

        internal DateTimeFormatInfo DateTimeFormat
        {
            get
            {
                return _owner.UsedCulture.DateTimeFormat;
            }
        }

		#region protected method
		/// <summary>
		/// Create all child controls.
		/// </summary>
		protected override void CreateChildControls()
		{
			Controls.Clear();
			Controls.Add(CreateMonthViewTable());
		}
		/// <summary>
		/// Renders the MonthView.
		/// </summary>
		/// <param name="writer"></param>
		protected override void Render(HtmlTextWriter writer)
		{
			EnsureChildControls();

			writer.AddAttribute(HtmlTextWriterAttribute.Class, "C1mvOuter");
			writer.RenderBeginTag(HtmlTextWriterTag.Div);
			writer.AddAttribute(HtmlTextWriterAttribute.Class, "C1mvIner");
			writer.RenderBeginTag(HtmlTextWriterTag.Div);
			writer.AddAttribute(HtmlTextWriterAttribute.Class, "C1mvContent");
			writer.RenderBeginTag(HtmlTextWriterTag.Div);

            RenderContents(writer);
            
			writer.RenderEndTag();
			writer.RenderEndTag();
			writer.RenderEndTag();
		}
		#endregion

		#region internal method
		/// <summary>
		/// Gets the html string.
		/// </summary>
		public string GetViewHtml()
		{
			StringBuilder sb = new StringBuilder();
			System.IO.StringWriter sw = new System.IO.StringWriter(sb);
			HtmlTextWriter w = new HtmlTextWriter(sw);

			RenderControl(w);

			return sb.ToString();
		}
		/// <summary>
		/// Refreshes the monthview.
		/// </summary>
		internal void Refresh()
		{
			CalcDates(MonthDate);
		}
		/// <summary>
		/// Calculates the dates.
		/// </summary>
		/// <param name="date"></param>
		internal void CalcDates(DateTime date)
		{
			int year = Calendar.GetYear(date);
			int month = Calendar.GetMonth(date);
			int days = Calendar.GetDaysInMonth(year, month);

			// The first day is built in the culture's calendar, so the year and month of date are
			// taken from that calendar.
			_startDateInMonth = new DateTime(year, month, 1, Calendar);
			_endDateInMonth = Calendar.AddDays(_startDateInMonth, days - 1);

			// The grid starts on the first-day-of-week on or before the 1st, so earlier days of
			// the previous month fill the first row.
			_startDate = GetWeekStartDate(_startDateInMonth);

			// The grid covers DayRows times DayColumns days; for example 6 rows and 7 columns give
			// 42 days, ending 41 days after _startDate.
			_endDate = Calendar.AddDays(_startDate, _owner.DayRows * _owner.DayColumns - 1);
		}

		/// <summary>
		/// Gets a value indicating whether this month view is 
		/// the first month in the multiple month group.
		/// </summary>
		internal bool IsGroupBeginMonth()
		{
            DateTime date = _owner.GetDisplayDate();
			return _startDateInMonth.Year == date.Year && _startDateInMonth.Month == date.Month;
		}

		/// <summary>
		/// Gets a value indicating whether this month view is 
		/// the last month in the multiple month group.
		/// </summary>
		internal bool IsGroupEndMonth()
		{
            DateTime date = _owner.GetDisplayDate();

			DateTime date1 = new DateTime(date.Year, date.Month, 1);
			// The last month of the group is the display month plus MonthCols times MonthRows
			// minus one; for example 2 by 2 from January ends in April.
			date1 = date1.AddMonths(_owner.MonthCols * _owner.MonthRows - 1);

			return _startDateInMonth.Year == date1.Year && _startDateInMonth.Month == date1.Month;
		}

		/// <summary>
		/// Gets the weekday text with the specified day of week.
		/// </summary>
		/// <param name="day"></param>
		internal string GetWeekDayText(DayOfWeek day)
		{
			DateTimeFormatInfo f = DateTimeFormat;
			WeekDayFormat format = _owner.WeekDayFormat;

			switch (format)
			{
				case WeekDayFormat.Full:
					return f.GetDayName(day);
				case WeekDayFormat.Abbreviated:
					return f.GetAbbreviatedDayName(day);
				case WeekDayFormat.FirstLetter:
					// Takes characters from the full day name; a name shorter than two characters
					// would throw in the case below.
					return f.GetDayName(day).Substring(0, 1);
				case WeekDayFormat.FirstTwoLetters:
					return f.GetDayName(day).Substring(0, 2);
				default: 
					return f.GetAbbreviatedDayName(day);
			}
		}
		/// <summary>
		/// Gets the DateTime object of the first date of the month view.
		/// </summary>
		internal DateTime GetWeekStartDate(DateTime date)
		{
			// Days back from date to the first day of week, wrapped into 0 to 6; for example
			// Wednesday (3) with Monday first (1) gives 2, and Sunday (0) with Monday first gives
			// -1 + 7 = 6.
			int n = ((int)(Calendar.GetDayOfWeek(date)) - (int)_owner.FirstDayOfWeek);
			if (n < 0)
				n += 7;

			return Calendar.AddDays(date, -n);
		}

		/// <summary>
		/// Gets the number of rows and columns of the month view.
		/// </summary>
		internal void GetRowColCount(out int rows, out int cols)
		{
			rows = _owner.DayRows;
			cols = _owner.DayColumns;

			if(_owner.ShowWeekDays)
				rows++;
			if(_owner.ShowWeekNumbers)
				cols++;
		}
		/// <summary>
		/// Creates the table in MonthView.
		/// </summary>
		internal Table CreateMonthViewTable()
		{
			int rows = _owner.DayRows;
			int cols = _owner.DayColumns;

			if(_owner.ShowWeekDays)
				rows++;
			if(_owner.ShowWeekNumbers)
				cols++;

			int totalRows = rows;
			// A grid showing several months gets an extra title row, so row heights are split over
			// one more row.
			if(!_owner.IsSingleMonth())
				totalRows++;

			///Calc the height and width for calendar.
			Unit width = new Unit(Math.Floor(100f / cols), UnitType.Percentage);
			///Height is only for setting the height of day cell. Day cell is 100% height to the whole row.
			Unit height = new Unit(Math.Floor(100f / totalRows), UnitType.Percentage);

			Table monthView = new Table();
			monthView.ID = ID;
			monthView.CssClass = "C1MonthView";

			monthView.CellPadding = 0;
			monthView.CellSpacing = 0;
			monthView.Style.Add(HtmlTextWriterStyle.BorderCollapse, "separate");

			monthView.Attributes["summary"] = Title;
			if (!Visible)
				monthView.Style["display"] = "none";

			/*
			 * Create the rows and cells of the calendar.
			 */
			int i;
			for (i = 0; i < rows; i++)
			{
				TableRow row = new TableRow();
				row.Height = height;
				int j;
				for(j = 0; j < cols; j++)
				{
					TableCell cell = new TableCell();
					cell.Width = width;

					row.Cells.Add(cell);
				}
				monthView.Rows.Add(row);
			}

			/*
			 * If show weekday and week number, we need to set the content
			 * for MonthSelector cell.
			 */
			if (_owner.ShowWeekDays && _owner.ShowWeekNumbers)
			{
				// The corner cell is where the weekday row and the week-number column meet, so it
				// has no header text of its own.
				TableCell cell = monthView.Rows[0].Cells[0];
				cell.Text = "&#160;";
				if ((_owner.SelectionMode & SelectionMode.Month) != 0)
				{
					cell.CssClass = "MonthSelector";
					cell.ID = ID + "_ms";
					cell.ToolTip = "Select All";
				}
			}
			int offsetRow = 0;
			int offsetCol = 0;

			if (_owner.ShowWeekDays)
				offsetRow++;
			if (_owner.ShowWeekNumbers)
				offsetCol++;


			/*
			 * If show weekday, we need to fill in the first row with weekday.
			 */
			if (_owner.ShowWeekDays)
			{
				// Headers start from the weekday of _startDate, which already matches
				// FirstDayOfWeek.
				DayOfWeek d = Calendar.GetDayOfWeek(_startDate);
				for (i = offsetCol; i < monthView.Rows[0].Cells.Count; i++)
				{
					TableCell cell = monthView.Rows[0].Cells[i];
					cell.ID = ID + "_cs_" + i.ToString();
					cell.CssClass = "WeekDay";
					string text = GetWeekDayText( d );
					cell.Text = text;
					string toolTip = DateTimeFormat.GetDayName( d );
					cell.ToolTip = toolTip;

					///For 508.
					cell.Attributes.Add("abbr", "abbrText");
					cell.Attributes.Add("scope", "col");

					// Wraps from Saturday (6) back to Sunday (0).
					d = (DayOfWeek)((int)(d + 1) % 7);
				}
			}
			if (_owner.ShowWeekNumbers)
			{
				/*
				 * If show the week number, we need to iterate every
				 * row to fill in the first cell with the week number 
				 * value.
				 */
				DateTime d = _startDateInMonth;
				for (i = offsetRow; i < monthView.Rows.Count; i++)
				{
					TableCell cell = monthView.Rows[i].Cells[0];
					cell.ID = ID + "_rs_" + i.ToString();
					cell.CssClass = "WeekNumber";

					int day = Calendar.GetWeekOfYear(d, DateTimeFormat.CalendarWeekRule, _owner.FirstDayOfWeek);

					string text = day.ToString();
					cell.Text = text;
					d = Calendar.AddDays(d, _owner.DayColumns);
				}
			}

			/*
			 * Fill in other cells.
			 */
			DateTime dt = _startDate;
			// Cells are filled left to right, top to bottom, one day each, starting at _startDate,
			// so the last cell gets _endDate.
			for(int j = offsetRow; j < offsetRow + _owner.DayRows; j++)
			{
				for(int k = offsetCol; k < offsetCol + _owner.DayColumns; k++)
				{
					TableCell cell = monthView.Rows[j].Cells[k];
					
                    FillDayCell(cell, dt);
					dt = Calendar.AddDays(dt, 1);
				}
			}
			/*
			 * When multiple month, the first row is month title.
			 */
			if (!_owner.IsSingleMonth())
			{
				TableRow row = new TableRow();
				// The title row is inserted at index 0 only after all other rows are filled, so
				// the row indexes used above stay valid.
				monthView.Rows.AddAt(0, row);
				// With no calendar-wide title, the first month of the group carries the navigation
				// bar in place of its title.
				if(!_owner.ShowCalendarTitle && IsGroupBeginMonth())
				{
					TableCell cell = new TableCell();
					cell.ID = "NavBar";
					cell.CssClass = "C1NavBar";
					cell.ColumnSpan = cols;

					Table t = _owner.CreateNavTable(false, MonthDate);
					cell.Controls.Add(t);

					row.Cells.Add(cell);
				}
				else
				{
					TableCell cell = new TableCell();
					cell.ID = "MonthTitle";
					cell.ColumnSpan = cols;
					cell.CssClass = "MonthTitle";
					cell.Text = Title;

					row.Cells.Add(cell);
				}
			}

			return monthView;
		}

		private void FillDayCell(TableCell cell, DateTime date)
		{

			C1RoundCornerPanel p = new C1RoundCornerPanel();

			DayOfWeek d = Calendar.GetDayOfWeek(date);
			bool weekend = (d == DayOfWeek.Saturday || d == DayOfWeek.Sunday);
			bool outRange = (date < _owner.MinDate || date > _owner.MaxDate);
			// Days before the 1st or after the last day of the month fall in the leading or
			// trailing part of the grid.
			bool otherMonth = (date < _startDateInMonth || date > _endDateInMonth);
			bool disabledDates = _owner.DisabledDates.Contains(date);
            bool selectedDates = _owner.SelectedDates.Contains(date);
			bool today = (date == DateTime.Now.Date);

			bool display = true;
			if(otherMonth)
			{
				// Only the first month of the group shows leading days and only the last shows
				// trailing days, so adjacent months in the group do not show the same date twice.
				if(date < _startDateInMonth)
					display = IsGroupBeginMonth();
				else if(date > _endDateInMonth)
					display = IsGroupEndMonth();
			}
			/*
			 * If this is not group begin month, then we should not display
			 * the remained dates which is not in this month.
			 */
			bool gap = otherMonth && 
				(!_owner.ShowOtherMonthDays || !display);

			string s = date.ToString("%d", _owner.UsedCulture);
			// Zero padding applies only when the culture gives a single-digit day.
			if (_owner.MonthDayFormat == MonthDayFormat.ZeroPadding && s.Length == 1)
			    s = "0" + s;
			if (gap)
		    	s = "&#160;"; // " "

			LiteralControl l = new LiteralControl(s);

			HtmlTable t = new HtmlTable();
			t.Width = "100%";
			t.Height = "100%";

			t.Style.Add(HtmlTextWriterStyle.BorderCollapse, "collapse");
			t.Style.Add("table-layout", "fixed");
			t.Style.Add("border", "0");

			t.CellPadding = 0;
			t.CellSpacing = 0;
			t.Border = 0;

			HtmlTableRow r = new HtmlTableRow();
			r.Height = "100%";

			HtmlTableCell cl = new HtmlTableCell();
			cl.Width = "100%";
			cl.Height = "100%";

			cl.Style.Add(HtmlTextWriterStyle.Padding, "0");
			cl.Style.Add(HtmlTextWriterStyle.Margin, "0");
			cl.Style.Add("border", "none");

			r.Cells.Add(cl);

			t.Rows.Add(r);

			cl.Controls.Add(l);

			/*
			 * We can add attributes to the cell to mark out
			 * the date that is weekend, OutOfRange, OtherMonth.
			 */
			string css = "Day";

			if (weekend)
                css += " WeekEndDay";
			if (otherMonth)
                css += " OtherMonthDay";
			if (outRange)
                css += " OutOfRangeDay";
			if (disabledDates)
                css += " DisabledDay";
			if (today)
                css += " Today";
            if (selectedDates)
                css += " SelectedDay";
			if (gap)
                css += " Gap";

            // The lookup is by exact DateTime; a custom day with a time part is not found.
            C1CalendarDay customDay = _owner.CustomDays[date];
            if (customDay != null)
            {
                css += " CustomDay";
                if (!string.IsNullOrEmpty(customDay.ClassName))
                    css = css + " " + customDay.ClassName;
                // The template is instantiated here only at design time; otherwise a templated day
                // is marked only by the CSS classes and a day without a template shows its number.
                if (!string.IsNullOrEmpty(customDay.TemplateID) &&
                    DesignMode)
                {
                    C1CalendarDayTemplate temp = _owner.DayTemplates[customDay.TemplateID];
                    if (temp != null && temp.Content != null)
                    {
                        C1CalendarTemplateContainer container = new C1CalendarTemplateContainer();
                        temp.Content.InstantiateIn(container);
                        container.DataBind();
                        p.ContentPanel.Controls.Add(container);
                    }
                }
                else if (string.IsNullOrEmpty(customDay.TemplateID))
                    p.ContentPanel.Controls.Add(t);
            }
            else 
                p.ContentPanel.Controls.Add(t);
            cell.Controls.Add(p);
			// The tooltip is set even on gap cells whose text is blank.
			cell.ToolTip = date.ToString(_owner.ToolTipDateFormat, _owner.UsedCulture);
			cell.CssClass = css;

		}
		#endregion
	}
}
