/*
 * Shows the calendar grid inside a date picker editor's popup. The grid has a header with year and
 * month arrows and a caption, a row of day names, six week rows of day cells, and a footer button
 * for today. The editor's date seeds the displayed month in RebuildDays(true). The header arrows
 * and the mouse wheel only scroll that displayed month through MoveMonth. Keys, clicks on day
 * cells and the today button write a new date into the editor with UpdateDate. Both ApplyStyle
 * overloads read the dates already stored in the day cells, so RebuildDays must run first or every
 * cell compares as the default DateTime.
 */
namespace C1.Win.GaldaZoPanel
{
	using System;
	using System.Drawing;
	using System.Drawing.Design;
	using System.Windows.Forms;

	using C1.Framework;
	using C1.Win.GaldaZoPanel.Localization;

	internal class CalendarPanel : GridPanel
	{
		/// <summary>
		/// The owning editor. It is the source and target of the selected date, the format info and
		/// the auto-select setting.
		/// </summary>
		DatePickerEditor _calendar;
		DockPanel m_header;
		CaptionElement m_title;
		MonthNavButton m_prevButton;
		MonthNavButton m_nextButton;
		YearNavButton m_prevYearButton;
		YearNavButton m_nextYearButton;
		RowPanel m_footer;
		TodayButton m_todayButton;
		/// <summary>
		/// The month the grid currently displays. It can differ from the editor's selected date
		/// after arrow or wheel scrolling.
		/// </summary>
		DateTime m_calendarDate;

		DateTime _calendarDate
		{
			get { return m_calendarDate; }
			set { m_calendarDate = value; }
		}

		/// <summary>
		/// The base grid is 9 rows by 7 columns. Row 0 is the header, row 1 holds day names, rows 2
		/// to 7 hold the 6 weeks, and row 8 is the footer. The local rowCount of 8 is therefore
		/// both the end of the week loop and the footer's row index.
		/// </summary>
		internal CalendarPanel(DatePickerEditor calendar)
			: base(9, 7)
		{
			const int rowCount = 8, colCount = 7;

			_calendar = calendar;

			this.UniformColumnWidths = true;
			this.ShowFocusRectangle = false;
			this.HitTestable = true;
			this.Focusable = true;

			m_header = new DockPanel();
			m_prevButton = new MonthNavButton(this, -1);
			m_nextButton = new MonthNavButton(this, +1);
			m_prevYearButton = new YearNavButton(this, -1);
			m_nextYearButton = new YearNavButton(this, +1);
			m_title = new CaptionElement(this);
			m_footer = new RowPanel();
			m_todayButton = new TodayButton(this);

			m_header.AddChild(m_prevYearButton, DockStyle.Left);
			m_header.AddChild(m_nextYearButton, DockStyle.Right);
			m_header.AddChild(m_prevButton, DockStyle.Left);
			m_header.AddChild(m_nextButton, DockStyle.Right);
			m_header.AddChild(m_title, DockStyle.Fill);

			m_footer.Children.Add(m_todayButton);

			m_prevButton.ToolTipText = Strings.Misc.PreviousMonth;
			m_nextButton.ToolTipText = Strings.Misc.NextMonth;
			m_prevYearButton.ToolTipText = Strings.Misc.PreviousYear;
			m_nextYearButton.ToolTipText = Strings.Misc.NextYear;

			this[0, 0].Element = m_header;
			this[0, 0].ColSpan = 7;

			for (int i = 0; i < colCount; ++i)
				this[1, i].Element = new TextElement();

			for (int i = 2; i < rowCount; ++i)
			{
				for (int j = 0; j < colCount; ++j)
				{
					// Each day cell is wrapped in its own RowPanel. The row carries the cell
					// background and focus style, and the DayCell carries the text style;
					// UpdateStyle and ApplyStyle rely on this two-level shape.
					var row = new RowPanel();
					row.Children.Add(new DayCell(this));
					this[i, j].Element = row;
				}
			}

			this[rowCount, 0].Element = m_footer;
			this[rowCount, 0].ColSpan = 7;
		}

		/// <summary>
		/// When the editor is empty or holds another day, setting the editor to today is the whole
		/// action. Otherwise the date is already today, so the grid snaps the displayed month back
		/// to it and repaints the popup itself.
		/// </summary>
		internal void SyncWithToday()
		{
			DateTime today = DateTime.Now.Date;

			if (_calendar.IsValueEmpty() || _calendar.GetDate() != today)
			{
				_calendar.UpdateDate(today);
				return;
			}

			RebuildDays(true);
			_calendar.GetPopup().Refresh();
		}

		/// <summary>
		/// With init true, the displayed month is reset from the editor's date; with false, the
		/// current _calendarDate is kept, which is how MoveMonth scrolls. The method then refills
		/// the caption, the day names and all 42 day cells.
		/// </summary>
		internal void RebuildDays(bool init)
		{
			if (init)
			{
				_calendarDate = _calendar.GetDate();

				// Out-of-range years fall back to today. Stepping back to the week start, or
				// forward 41 days, could otherwise leave the range DateTime supports near year 1
				// or 9999.
				if (_calendarDate.Year < 2 || _calendarDate.Year > 9998)
					_calendarDate = DateTime.Now.Date;
			}

			m_title.UpdateCaption();

			var dtfi = _calendar.GetFormatInfo();

			DateTime monthBegin = _calendarDate;
			monthBegin = new DateTime(monthBegin.Year, monthBegin.Month, 1);
			// Walks back to the culture's first weekday. For example, a month starting on a
			// Wednesday with Sunday as the first day steps back 3 days, so the first row begins
			// with the previous month's last Sunday.
			while (monthBegin.DayOfWeek != dtfi.FirstDayOfWeek)
				monthBegin = monthBegin.AddDays(-1);

			DateTime cellDate = monthBegin;
			// The day names are taken from the seven consecutive dates starting at monthBegin, so
			// their order follows FirstDayOfWeek.
			for (int j = 0; j < 7; ++j)
			{
				((TextElement)this[1, j].Element).Text
					= dtfi.GetShortestDayName(cellDate.DayOfWeek);
				cellDate = cellDate.AddDays(1);
			}

			cellDate = monthBegin;
			for (int i = 2; i < 8; ++i)
			{
				for (int j = 0; j < 7; ++j)
				{
					var element = (DayCell)((RowPanel)this[i, j].Element).Children[0];
					element.SetDate(cellDate);
					cellDate = cellDate.AddDays(1);
				}
			}
		}

		/// <summary>
		/// Resolves dynamic styles by name from the active input style's colors and brushes. It
		/// returns false for names it does not handle.
		/// </summary>
		protected override bool UpdateStyle(DynamicStyle ds, Element te)
		{
			var style = ((InputPanelStyles)ds.Owner).ActiveInputStyle();
			var colors = style.ColorSet;

			switch (ds.Name)
			{
				case "Day":
					ds.ForeColor = colors[StyleColor.CalendarText];
					return true;

				case "DayToday":
					ds.Border = new Thickness(1, 1, 1, 1);

					ds.BorderBrush = colors.GetBrush(StyleColor.DayTodayBorder);

					ds.ForeColor = colors[StyleColor.CalendarText];
					return true;

				case "DayTrail":
					ds.ForeColor = colors[StyleColor.CalendarTextInactive];
					return true;

				case "DayCell":
					// te is the RowPanel wrapper, so Children[0] is its DayCell. The pressed state
					// wins over hot, and a plain cell that is neither gets no back brush.
					if (te.Children[0].IsPressed)
						ds.BackBrushProvider = style.BrushSet.BuildWithOverrideAlpha(StyleBrush.CalendarPressedDay);
					else if (te.IsHot)
						ds.BackBrushProvider = style.BrushSet.BuildWithOverrideAlpha(StyleBrush.CalendarHotDay);
					return true;

				// The selected day's row always gets a background: pressed, then hot with an extra
				// border, then the toggled brush.
				case "DayCellFocused":
					if (te.Children[0].IsPressed)
						ds.BackBrushProvider = style.BrushSet.BuildWithOverrideAlpha(StyleBrush.CalendarPressedDay);
					else if (te.IsHot)
					{
						ds.Border = new Thickness(1, 1, 1, 1);
						ds.BorderBrush = colors.GetBrush(StyleColor.CalendarHotToggledBorder);
						ds.BackBrushProvider = style.BrushSet.BuildWithOverrideAlpha(StyleBrush.CalendarHotDay);
					}
					else
						ds.BackBrushProvider = style.BrushSet.BuildWithOverrideAlpha(StyleBrush.CalendarToggledDay);
					return true;
			}

			return false;
		}

		/// <summary>
		/// Styles the grid from InputPanelStyles. Trailing days are those whose month differs from
		/// the displayed month. Today is marked only when auto-select is enabled. The row of the
		/// day equal to the editor's date gets the focused cell style.
		/// </summary>
		internal void ApplyStyle(InputPanelStyles sg)
		{
			this.Style = sg.New(XCalendarStyles.PaneGrid);
			m_header.Style = sg.New(XCalendarStyles.Header);
			m_title.Style = sg.New(XCalendarStyles.HeaderText);

			m_prevButton.ApplyStyle(sg);
			m_nextButton.ApplyStyle(sg);
			m_prevYearButton.ApplyStyle(sg);
			m_nextYearButton.ApplyStyle(sg);

			for (int i = 0; i < 7; ++i)
			{
				this[1, i].Element.Style = sg.New(XCalendarStyles.DayHeader);
				this.Columns[i].AutoWidth = true;
			}

			var selectedDate = _calendar.GetDate();
			var today = DateTime.Now.Date;

			for (int i = 2; i < 8; ++i)
			{
				for (int j = 0; j < 7; ++j)
				{
					var elementRow = (RowPanel)this[i, j].Element;
					var element = (DayCell)elementRow.Children[0];
					DateTime elementDate = element.GetDate();

					if (elementDate.Month != _calendarDate.Month)
						element.Style = sg.New(XCalendarStyles.DayTrail);
					else if (elementDate == today && _calendar.GetAutoSelectEnabled())
						element.Style = sg.New(XCalendarStyles.DayToday);
					else
						element.Style = sg.New(XCalendarStyles.Day);

					if (elementDate == selectedDate)
						elementRow.Style = sg.New(XCalendarStyles.DayCellFocused);
					else
						elementRow.Style = sg.New(XCalendarStyles.DayCell);
				}
			}

			// The footer with the today button is shown only when auto-select is enabled;
			// otherwise it is hidden.
			if (_calendar.GetAutoSelectEnabled())
			{
				m_footer.Visible = true;
				m_footer.Style = sg.New(XCalendarStyles.BottomCell);
				m_todayButton.ApplyStyle(sg);
			}
			else
				m_footer.Visible = false;
		}

		/// <summary>
		/// Does the same work as the InputPanelStyles overload, using theme calendar styles
		/// instead.
		/// </summary>
		internal void ApplyStyle(ThemeStyleSet sp)
		{
			// The host font is assigned to the clone, not to the object GetCalendarStyle returned.
			this.Style = sp.GetCalendarStyle(CalendarStyles.PaneGrid).Clone();

			var host = sp.GetOwner();
			if (host != null)
				this.Style.Font = host.Font;

			m_header.Style = sp.GetCalendarStyle(CalendarStyles.Header);
			m_title.Style = sp.GetCalendarStyle(CalendarStyles.MonthCaption);

			m_prevButton.ApplyStyle(sp);
			m_nextButton.ApplyStyle(sp);
			m_prevYearButton.ApplyStyle(sp);
			m_nextYearButton.ApplyStyle(sp);

			for (int i = 0; i < 7; ++i)
			{
				this[1, i].Element.Style = sp.GetCalendarStyle(CalendarStyles.DayHeader);
				this.Columns[i].AutoWidth = true;
			}

			var selectedDate = _calendar.GetDate();
			var today = DateTime.Now.Date;

			var todaySelectionRectSize = sp.GetCalendarStyle(CalendarStyles.DayToday).BackImage.Size;

			for (int i = 2; i < 8; ++i)
			{
				for (int j = 0; j < 7; ++j)
				{
					var elementRow = (RowPanel)this[i, j].Element;
					var element = (DayCell)elementRow.Children[0];
					DateTime elementDate = element.GetDate();

					if (elementDate.Month != _calendarDate.Month)
						element.Style = sp.GetCalendarStyle(CalendarStyles.DayTrail);
					else if (elementDate == today && _calendar.GetAutoSelectEnabled())
						element.Style = sp.GetCalendarStyle(CalendarStyles.DayToday);
					else
						element.Style = sp.GetCalendarStyle(CalendarStyles.Day);

					if (elementDate == selectedDate)
						elementRow.Style = sp.GetCalendarStyle(CalendarStyles.DayCellFocused);
					else
						elementRow.Style = sp.GetCalendarStyle(CalendarStyles.DayCell);
				}
			}

			if (_calendar.GetAutoSelectEnabled())
			{
				m_footer.Visible = true;
				m_footer.Style = sp.GetCalendarStyle(CalendarStyles.BottomCell);
				m_todayButton.ApplyStyle(sp);
			}
			else
				m_footer.Visible = false;
		}

		/// <summary>
		/// Marks the event handled only for the keys listed here. Left and Right swap direction in
		/// right-to-left layout. Up and Down move a week, PageUp and PageDown a month, and Home
		/// goes to today. All of these change the editor's date, not just the view.
		/// </summary>
		public override void OnKeyDown(KeyEventArgs e)
		{
			bool handle = true;

			switch (e.KeyData)
			{
				case Keys.Return:
					_calendar.CommitEdit();
					break;

				case Keys.Escape:
					_calendar.CancelEdit();
					break;

				case Keys.Left:
					DoMoveDay(this.RightToLeft ? 1 : -1);
					break;

				case Keys.Right:
					DoMoveDay(this.RightToLeft ? -1 : 1);
					break;

				case Keys.Up:
					DoMoveDay(-7);
					break;

				case Keys.Down:
					DoMoveDay(+7);
					break;

				case Keys.PageUp:
					DoMoveMonth(-1);
					break;

				case Keys.PageDown:
					DoMoveMonth(+1);
					break;

				case Keys.Home:
					SyncWithToday();
					break;

				case Keys.Control | Keys.Space | Keys.PageUp:
					DoMoveYear(-1);
					break;

				case Keys.Control | Keys.Space | Keys.PageDown:
					DoMoveYear(+1);
					break;

				default:
					handle = false;
					break;
			}

			if (handle)
				e.Handled = true;
		}

		/// <summary>
		/// A negative delta, i.e. scrolling down, moves forward one month, or one year with
		/// Control. With any other modifier nothing moves, yet the wheel event is still reported as
		/// handled.
		/// </summary>
		public override bool OnMouseWheel(MouseEventArgs e)
		{
			var keys = Control.ModifierKeys;

			if (keys == Keys.None)
				MoveMonth(e.Delta < 0 ? 1 : -1, false);
			else if (keys == Keys.Control)
				MoveMonth(e.Delta < 0 ? 1 : -1, true);

			return true;
		}

		/// <summary>
		/// Scrolls only the displayed month or year, leaving the editor's value untouched. It
		/// rebuilds with init false so the new _calendarDate survives.
		/// </summary>
		void MoveMonth(int move, bool adjustYear)
		{
			if (CanMoveMonth(_calendarDate, move))
			{
				_calendarDate = adjustYear
					? _calendarDate.AddYears(move)
					: _calendarDate.AddMonths(move);

				RebuildDays(false);

				_calendar.GetPopup().Refresh();
			}
		}

		/// <summary>
		/// The next three methods move the editor's actual date and leave rebuilding to the
		/// editor's date update.
		/// </summary>
		void DoMoveYear(int delta)
		{
			DateTime date = _calendar.GetDate();
			if (CanMoveMonth(date, delta))
				_calendar.UpdateDate(date.AddYears(delta));
		}

		void DoMoveMonth(int delta)
		{
			DateTime date = _calendar.GetDate();
			if (CanMoveMonth(date, delta))
				_calendar.UpdateDate(date.AddMonths(delta));
		}

		void DoMoveDay(int delta)
		{
			DateTime date = _calendar.GetDate();
			if (CanMoveMonth(date, delta))
				_calendar.UpdateDate(date.AddDays(delta));
		}

		/// <summary>
		/// Checks only the year and ignores the size of delta. Moving backward requires a year
		/// above 2, moving forward a year below 9998, and a delta of 0 always passes. For example,
		/// 1 January of year 3 with delta -7 passes and lands in year 2, where further backward
		/// moves are refused.
		/// </summary>
		static bool CanMoveMonth(DateTime date, int delta)
		{
			const int MinYear = 2;

			const int MaxYear = 9998;

			int year = date.Year;

			bool valid = true;

			if (delta < 0)
				valid = year > MinYear;
			else if (delta > 0)
				valid = year < MaxYear;

			return valid;
		}

		/// <summary>
		/// A repeating header arrow that scrolls the displayed month by _direction (-1 or +1) on
		/// each click.
		/// </summary>
		private class MonthNavButton : RepeatButtonElement
		{
			CalendarPanel _grid;
			Element _image;
			int _direction;

			internal MonthNavButton(CalendarPanel grid, int direction)
			{
				_grid = grid;

				_direction = direction;

				_image = new Element();

				this.Children.Add(_image);
			}

			protected override bool UpdateStyle(DynamicStyle ds, Element te)
			{
				var style = ((InputPanelStyles)ds.Owner).ActiveInputStyle();

				switch (ds.Name)
				{
					case "PrevNextArrow":

						StyleColor color;

						if (this.IsPressed)
							color = StyleColor.CalendarArrowGlyphPressed;
						else if (this.IsHot)
							color = StyleColor.CalendarArrowGlyphHot;
						else
							color = StyleColor.CalendarArrowGlyph;

						// The arrow glyph is recolored for pressed, hot or normal state and
						// mirrored according to the style's RightToLeft.
						ds.BackImage = style.GlyphSet.GetColored(
							_direction < 0
							? StyleGlyph.PrevMonthArrow
							: StyleGlyph.NextMonthArrow,
							style.ColorSet[color],
							ds.RightToLeft);

						return true;
				}

				return false;
			}

			/// <summary>
			/// The button size is the scaled glyph size inflated by the button style, so the image
			/// child fits exactly inside it.
			/// </summary>
			internal void ApplyStyle(InputPanelStyles sg)
			{
				InputStyle style = sg.ActiveInputStyle();

				Size arrowSize;

				if (_direction < 0)
				{
					this.Style = sg.New(XCalendarStyles.PrevButton);
					arrowSize = style.GlyphSet.GetSize(StyleGlyph.PrevMonthArrow);
				}
				else
				{
					this.Style = sg.New(XCalendarStyles.NextButton);
					arrowSize = style.GlyphSet.GetSize(StyleGlyph.NextMonthArrow);
				}

				arrowSize = sg.ScaleSize(arrowSize);

				this.Size = this.Style.Inflate(arrowSize);

				_image.Style = sg.New(XCalendarStyles.PrevNextArrow);
				_image.Size = arrowSize;
			}

			internal void ApplyStyle(ThemeStyleSet sp)
			{
				this.Style = sp.GetCoreStyle(CoreStyles.ImageCell);
				// In the theme path the button has a fixed scaled size of 16 by 13. Only the image
				// size comes from the theme's back image.
				this.Size = sp.ScaleSize(16, 13);

				if (_direction < 0)
				{
					_image.Style = sp.GetCalendarStyle(CalendarStyles.PrevMonth);
				}
				else
				{
					_image.Style = sp.GetCalendarStyle(CalendarStyles.NextMonth);
				}

				_image.Size = sp.ScaleSize(_image.Style.BackImage.Size);
			}

			protected override void OnClick()
			{
				_grid.MoveMonth(_direction, false);
			}

			/// <summary>
			/// The flag tested is Hot. The image's hot state is copied only when the button's
			/// current hot state differs from the old one.
			/// </summary>
			protected override void OnStateChanged(ElementFlags oldFlags)
			{
				const ElementFlags pressedBit = ElementFlags.Hot;

				if (((this.IsHot ^ ((oldFlags & pressedBit) == pressedBit))))
					_image.IsHot = this.IsHot;
			}
		}

		/// <summary>
		/// Behaves like MonthNavButton but uses year glyphs, a 19 by 13 theme size, and MoveMonth
		/// with adjustYear true.
		/// </summary>
		private class YearNavButton : RepeatButtonElement
		{
			CalendarPanel _grid;
			Element _image;
			int _direction;

			internal YearNavButton(CalendarPanel grid, int direction)
			{
				_grid = grid;

				_direction = direction;

				_image = new Element();

				this.Children.Add(_image);
			}

			protected override bool UpdateStyle(DynamicStyle ds, Element te)
			{
				var style = ((InputPanelStyles)ds.Owner).ActiveInputStyle();

				switch (ds.Name)
				{
					case "PrevNextArrow":

						StyleColor color;

						if (this.IsPressed)
							color = StyleColor.CalendarArrowGlyphPressed;
						else if (this.IsHot)
							color = StyleColor.CalendarArrowGlyphHot;
						else
							color = StyleColor.CalendarArrowGlyph;

						ds.BackImage = style.GlyphSet.GetColored(
							_direction < 0
							? StyleGlyph.PrevYearArrow
							: StyleGlyph.NextYearArrow,
							style.ColorSet[color],
							ds.RightToLeft);

						return true;
				}

				return false;
			}

			internal void ApplyStyle(InputPanelStyles sg)
			{
				InputStyle style = sg.ActiveInputStyle();

				Size arrowSize;

				if (_direction < 0)
				{
					this.Style = sg.New(XCalendarStyles.PrevButton);
					arrowSize = style.GlyphSet.GetSize(StyleGlyph.PrevYearArrow);
				}
				else
				{
					this.Style = sg.New(XCalendarStyles.NextButton);
					arrowSize = style.GlyphSet.GetSize(StyleGlyph.NextYearArrow);
				}

				arrowSize = sg.ScaleSize(arrowSize);

				this.Size = this.Style.Inflate(arrowSize);

				_image.Style = sg.New(XCalendarStyles.PrevNextArrow);
				_image.Size = arrowSize;
			}

			internal void ApplyStyle(ThemeStyleSet sp)
			{
				this.Style = sp.GetCoreStyle(CoreStyles.ImageCell);
				this.Size = sp.ScaleSize(19, 13);

				if (_direction < 0)
				{
					_image.Style = sp.GetCalendarStyle(CalendarStyles.PrevYear);
				}
				else
				{
					_image.Style = sp.GetCalendarStyle(CalendarStyles.NextYear);
				}

				_image.Size = sp.ScaleSize(_image.Style.BackImage.Size);
			}

			protected override void OnClick()
			{
				_grid.MoveMonth(_direction, true);
			}

			protected override void OnStateChanged(ElementFlags oldFlags)
			{
				const ElementFlags pressedBit = ElementFlags.Hot;

				if (((this.IsHot ^ ((oldFlags & pressedBit) == pressedBit))))
					_image.IsHot = this.IsHot;
			}
		}

		private class CaptionElement : TextElement
		{
			CalendarPanel _grid;

			internal CaptionElement(CalendarPanel grid)
			{
				_grid = grid;
			}

			/// <summary>
			/// The "Y" standard format gives the culture's year-month pattern for the displayed
			/// month.
			/// </summary>
			internal void UpdateCaption()
			{
				this.Text = _grid._calendarDate.ToString("Y", _grid._calendar.GetFormatInfo());
			}
		}

		/// <summary>
		/// A single day in the grid. Its displayed value is the day number, while the full date is
		/// kept for selection and styling.
		/// </summary>
		internal class DayCell : ValueElement
		{
			CalendarPanel _grid;
			DateTime _date;

			public DayCell(CalendarPanel grid)
			{
				_grid = grid;
				this.HitTestable = true;
				this.Focusable = false;
			}

			public DateTime GetDate()
			{
				return _date;
			}

			public void SetDate(DateTime date)
			{
				this.Value = date.Day;
				_date = date;
			}

			/// <summary>
			/// A left-button release selects the cell's date and commits the edit. Dates in years 2
			/// or 9998 are accepted only when they fall in the displayed month, so trailing days at
			/// those limits do nothing.
			/// </summary>
			public override void OnMouseUp(MouseEventArgs e)
			{
				if (e.Button == MouseButtons.Left)
				{
					this.IsPressed = false;

					DateTime date = this.GetDate();

					if ((date.Year > 2 && date.Year < 9998) || date.Month == _grid._calendarDate.Month)
					{
						DatePickerEditor calendar = _grid._calendar;
						calendar.UpdateDate(date);
						calendar.CommitEdit();
					}
				}
			}
		}

		/// <summary>
		/// The footer button shows a sample of the today marker next to today's date and jumps to
		/// today when clicked.
		/// </summary>
		private class TodayButton : ButtonElement
		{
			CalendarPanel _grid;
			RowPanel _image;
			TextElement _text;

			internal TodayButton(CalendarPanel grid)
			{
				_grid = grid;
				_image = new RowPanel();
				_text = new TextElement();
				this.Children.Add(_image);
				this.Children.Add(_text);
			}

			/// <summary>
			/// Gives the "DayToday" sample image a one-pixel border in the today border color.
			/// </summary>
			protected override bool UpdateStyle(DynamicStyle ds, Element te)
			{
				var colors = ((InputPanelStyles)ds.Owner).ActiveInputStyle().ColorSet;

				switch (ds.Name)
				{
					case "DayToday":
						ds.Border = new Thickness(1, 1, 1, 1);
						ds.BorderBrush = colors.GetBrush(StyleColor.DayTodayBorder);
						return true;
				}

				return false;
			}

			internal void ApplyStyle(InputPanelStyles sg)
			{
				sg.ActiveInputStyle();

				this.Style = sg.New(XCalendarStyles.TodayDemo);

				_image.Style = sg.New(XCalendarStyles.DayToday);
				_image.Size = sg.ToSize(24, 15);

				_text.Style = sg.New(XCalendarStyles.TodayDemoText);

				// An empty editor format falls back to the short date pattern. The formatted text
				// is placed into the localized TodayX template.
				string format = _grid._calendar.GetFormatText();
				DateTime date = DateTime.Now.Date;
				format = (format.Length == 0)
					? date.ToShortDateString()
					: date.ToString(format);

				_text.Text = string.Format(Strings.Misc.TodayX, format);
			}

			internal void ApplyStyle(ThemeStyleSet sp)
			{
				this.Style = sp.GetCalendarStyle(CalendarStyles.TodayDemo);

				_image.Style = sp.GetCalendarStyle(CalendarStyles.DayToday);
				_image.Size = sp.ScaleSize(24, 15);

				// Modern themes use the inner text style and other themes the outer one.
				if (sp.GetTheme().IsModernStyle())
					_text.Style = sp.GetCoreStyle(CoreStyles.InnerText);
				else
					_text.Style = sp.GetCoreStyle(CoreStyles.OuterText);

				var format = _grid._calendar.GetFormatText();
				var date = DateTime.Now.Date;
				format = format.Length == 0
					? date.ToShortDateString()
					: date.ToString(format);

				_text.Text = string.Format(Strings.Misc.TodayX, format);
			}

			protected override void OnClick()
			{
				_grid.SyncWithToday();
			}
		}
	}
}
