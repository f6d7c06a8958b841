/*
 * Runs the drop-down month calendar of a date picker as a 9-by-7 grid: row 0 holds the year and
 * month buttons around a caption, row 1 the day names, rows 2 to 7 six weeks of days, and row 8 a
 * today button. Keys, day clicks and the today button change the picker's EditableValue, while the
 * wheel and header buttons move only the shown month and then rebuild. UpdateCalendar fills the
 * caption, day names and day dates first; ApplyStyleSet or ApplyTheme then styles each cell from
 * its date, so styling must follow filling. CanChange keeps both the value and the shown month
 * away from the ends of the DateTime range.
 */
namespace C1.Win.GaldaZoPanel
{
    using System;
    using System.Windows.Forms;
    using System.Drawing;
    using System.Globalization;
    using C1.Framework;
    using C1.Win.GaldaZoPanel.Localization;

    internal class XInputCalendar : GridPanel
    {
        private XInputDatePicker _datePicker;
        private DockPanel _headerPanel;
        private MonthCaptionElement _monthCaptionElement;
        private ChangeMonthButton _prevMonthButton;
        private ChangeMonthButton _nextMonthButton;
        private ChangeYearButton _prevYearButton;
        private ChangeYearButton _nextYearButton;
        private RowPanel _bottomCell;
        private TodayDemoButton _todayDemoButton;
        /// <summary>
        /// Month on display, which scrolling can move away from the edit value; the code reads only
        /// its Year and Month, and the caption formats it.
        /// </summary>
        private DateTime _currentMonth;

        /// <summary>
        /// The base grid is 9 rows by 7 columns: one header row, one day-name row, six week rows
        /// and one bottom row.
        /// </summary>
        internal XInputCalendar(XInputDatePicker datePicker)
            : base(9, 7)
        {
            _datePicker = datePicker;
            UniformColumnWidths = true;
            ShowFocusRectangle = false;
            HitTestable = true;
            Focusable = true;
            _headerPanel = new DockPanel();
            _prevMonthButton = new ChangeMonthButton(this, -1);
            _nextMonthButton = new ChangeMonthButton(this, +1);
            _prevYearButton = new ChangeYearButton(this, -1);
            _nextYearButton = new ChangeYearButton(this, +1);
            _monthCaptionElement = new MonthCaptionElement(this);
            _bottomCell = new RowPanel();
            _todayDemoButton = new TodayDemoButton(this);
            // Header cell.
            _headerPanel.AddChild(_prevYearButton, DockStyle.Left);
            // Year buttons are docked before month buttons, so they take the outer edges and the
            // month buttons sit inside them; the caption, added last, fills the space left
            // between.
            _headerPanel.AddChild(_nextYearButton, DockStyle.Right);
            _headerPanel.AddChild(_prevMonthButton, DockStyle.Left);
            _headerPanel.AddChild(_nextMonthButton, DockStyle.Right);
            _headerPanel.AddChild(_monthCaptionElement, DockStyle.Fill);
            _bottomCell.Children.Add(_todayDemoButton);
            _prevMonthButton.ToolTipText = DesignStrings.Misc.PreviousMonth;
            _nextMonthButton.ToolTipText = DesignStrings.Misc.NextMonth;
            _prevYearButton.ToolTipText = DesignStrings.Misc.PreviousYear;
            _nextYearButton.ToolTipText = DesignStrings.Misc.NextYear;
            // Cells.
            this[0, 0].Element = _headerPanel;
            // Spanning all 7 columns gives the header the full width of the grid.
            this[0, 0].ColSpan = 7;
            // Row 1 gets one TextElement per column; UpdateCalendar casts them back to set the day
            // names.
            for (int i = 0; i < 7; i++)
                this[1, i].Element = new TextElement();
            // Each of the 42 day cells is a RowPanel that wraps one DayElement, and every later
            // step reaches the day as Children[0], so this nesting must be kept.
            for (int r = 2; r < 8; r++)
                for (int c = 0; c < 7; c++)
                {
                    RowPanel cell = new RowPanel();
                    cell.Children.Add(new DayElement(this));
                    this[r, c].Element = cell;
                }
            // The bottom cell spans the whole row and is hidden when the picker does not show
            // today.
            this[8, 0].Element = _bottomCell;
            this[8, 0].ColSpan = 7;
        }

        /// <summary>
        /// Moves the value to today's date, or rebuilds the view when the value is already today.
        /// </summary>
        internal void SetToday()
        {
            DateTime today = DateTime.Now.Date;
            if ((_datePicker.ValueIsNull) || (_datePicker.EditableValue != today))
                _datePicker.EditableValue = today;
            else
            {
                // With the value already today, UpdateCalendar(true) brings a scrolled calendar
                // back to the value's month and the theme is reapplied to restyle the cells.
                UpdateCalendar(true);
                _datePicker.PopupForm.ApplyTheme();
            }
        }

		/// <summary>
		/// Passing true resyncs the shown month from the edit value; passing false keeps a month
		/// set by scrolling.
		/// </summary>
		internal void UpdateCalendar(bool updateCurrentMonth)
		{
			if (updateCurrentMonth)
			{
				_currentMonth = _datePicker.EditableValue;
				// Years 1 and 9999 are replaced by today, because the grid reaches up to six days
				// before the 1st and 42 days forward, and AddDays would leave the DateTime range
				// there.
				if ((_currentMonth.Year < 2) || (_currentMonth.Year > 9998))
					_currentMonth = DateTime.Now.Date;
			}
			_monthCaptionElement.UpdateCaption();
			DateTime date = _currentMonth;
			DateTimeFormatInfo dtfi = _datePicker.DateFormat;
			// Steps back from the 1st to the culture's first day of week; e.g. a month starting on
			// Wednesday with Sunday first steps back 3 days, so row 2 begins with the previous
			// month's last Sunday. Six weeks fit any month, as at most 6 leading days plus 31 days
			// make 37 cells.
			date = new DateTime(date.Year, date.Month, 1);
			DayOfWeek firstDayOfWeek = dtfi.FirstDayOfWeek;
			while (date.DayOfWeek != firstDayOfWeek)
				date = date.AddDays(-1);
			DateTime headerDate = date;
			// Day names start from the same date, so column order follows the culture's first day
			// of week.
			for (int i = 0; i < 7; i++)
			{
				((TextElement) this[1, i].Element).Text = dtfi.GetShortestDayName(headerDate.DayOfWeek);
				headerDate = headerDate.AddDays(1);
			}
			headerDate = date;
			// Cells get consecutive dates row by row; dates outside the shown month become
			// trailing days when styles are applied.
			for (int r = 2; r < 8; r++)
				for (int c = 0; c < 7; c++)
				{
					((DayElement) ((RowPanel) this[r, c].Element).Children[0]).Day = headerDate;
					headerDate = headerDate.AddDays(1);
				}
		}

        /// <summary>
        /// Updates the style of a dynamic style object.
        /// </summary>
        /// <param name="ds">A reference to the <see cref="C1.Framework.DynamicStyle"/> being updated.</param>
        /// <param name="te">A reference to the <see cref="C1.Framework.Element"/> object whose style is being updated.</param>
        /// <returns>true if the specified <see cref="C1.Framework.DynamicStyle"/> is updated.</returns>
        protected override bool UpdateStyle(C1.Framework.DynamicStyle ds, C1.Framework.Element te)
        {
            // Fills the named dynamic styles from the style set's colors and brushes; a name not
            // listed returns false.
            InputStyle IS = ((XStyleSet)ds.Owner).InputStyle;
            StyleColorSet csCalendar = IS.ColorSet;
            switch (ds.Name)
            {
            // Update Day
            case "Day":
                ds.ForeColor = csCalendar[StyleColor.CalendarText];
                break;
            // Today's date gets a one-pixel border and then falls through to the plain day text
            // color.
            case "DayToday":
                ds.Border = new C1.Framework.Thickness(1,1,1,1);
                ds.BorderBrush = csCalendar.GetBrush(StyleColor.DayTodayBorder);
                goto case "Day";
            case "DayTrail":
                ds.ForeColor = csCalendar[StyleColor.CalendarTextInactive];
                break;
            // Update DayCell.
            case "DayCell":
                // te is the RowPanel cell, so Children[0] is its DayElement; a pressed day wins
                // over a hot cell.
                if (te.Children[0].IsPressed)
                {
                    ds.BackBrushProvider = IS.BrushSet.GetBrushProvider(StyleBrush.CalendarPressedDay);
                    break;
                }
                if (te.IsHot)
                    ds.BackBrushProvider = IS.BrushSet.GetBrushProvider(StyleBrush.CalendarHotDay);
                break;
            // Update DayCellFocused
            case "DayCellFocused":
                // The cell holding the edit value shows pressed, hot with a border, or the toggled
                // brush, in that order.
                if (te.Children[0].IsPressed)
                    ds.BackBrushProvider = IS.BrushSet.GetBrushProvider(StyleBrush.CalendarPressedDay);
                else if (te.IsHot)
                {
                    ds.Border = new C1.Framework.Thickness(1,1,1,1);
                    ds.BorderBrush = csCalendar.GetBrush(StyleColor.CalendarHotToggledBorder);
                    ds.BackBrushProvider = IS.BrushSet.GetBrushProvider(StyleBrush.CalendarHotDay);
                }
                else ds.BackBrushProvider = IS.BrushSet.GetBrushProvider(StyleBrush.CalendarToggledDay);
                break;
            default: return false;
            }
            return true;
        }

        /// <summary>
        /// Reads the dates UpdateCalendar put in the cells, so it must run after UpdateCalendar.
        /// </summary>
        internal void ApplyStyleSet(XStyleSet xss)
        {
            this.Style = xss[XCalendarStyles.PaneGrid];
            _headerPanel.Style = xss[XCalendarStyles.Header];
            _monthCaptionElement.Style = xss[XCalendarStyles.HeaderText];
            _prevMonthButton.ApplyStyleSet(xss);
            _nextMonthButton.ApplyStyleSet(xss);
            _prevYearButton.ApplyStyleSet(xss);
            _nextYearButton.ApplyStyleSet(xss);
            for (int i = 0; i < 7; i++)
            {
                this[1, i].Element.Style = xss[XCalendarStyles.DayHeader];
                this.Columns[i].AutoWidth = true;
            }
            // The edit value and today are read once; the focused cell is the one whose date
            // equals the edit value exactly.
            DateTime editValue = _datePicker.EditableValue;
            DateTime today = DateTime.Now.Date;
            for (int r = 2; r < 8; r++)
                for (int c = 0; c < 7; c++)
                {
                    // Update day cell.
                    RowPanel cell = (RowPanel) this[r, c].Element;
                    DayElement de = (DayElement) cell.Children[0];
                    DateTime cellDate = de.Day;
                    // Comparing only the month number is enough, since the six weeks span at most
                    // three consecutive months, which always have different numbers.
                    if (cellDate.Month != _currentMonth.Month)
                        de.Style = xss[XCalendarStyles.DayTrail];
                    else if ((cellDate == today) && (_datePicker.ShowToday))
                        de.Style = xss[XCalendarStyles.DayToday];
                    else de.Style = xss[XCalendarStyles.Day];
                    if (cellDate == editValue)
                        cell.Style = xss[XCalendarStyles.DayCellFocused];
                    else cell.Style = xss[XCalendarStyles.DayCell];
                }
            // Without ShowToday the today marker is never chosen above and the bottom row is
            // hidden.
            if (_datePicker.ShowToday)
            {
                _bottomCell.Visible = true;
                _bottomCell.Style = xss[XCalendarStyles.BottomCell];
                _todayDemoButton.ApplyStyleSet(xss);
            }
            else _bottomCell.Visible = false;
        }

		/// <summary>
		/// Same per-cell style choice as ApplyStyleSet, but taking styles from a theme style set.
		/// </summary>
		internal void ApplyTheme(InputTheme.StyleSet tss)
		{
			// The grid style is cloned, so the panel font is set on this copy and not on the style
			// held by the set.
			this.Style = tss[CalendarStyles.PaneGrid].Clone();
			GaldaZoPanel galdaZoPanel = tss.InputPanel;
			if (galdaZoPanel != null)
				this.Style.Font = galdaZoPanel.Font;
			_headerPanel.Style = tss[CalendarStyles.Header];
			_monthCaptionElement.Style = tss[CalendarStyles.MonthCaption];
			_prevMonthButton.ApplyTheme(tss);
			_nextMonthButton.ApplyTheme(tss);
			_prevYearButton.ApplyTheme(tss);
			_nextYearButton.ApplyTheme(tss);
			for (int i = 0; i < 7; i++)
			{
				this[1, i].Element.Style = tss[CalendarStyles.DayHeader];
				this.Columns[i].AutoWidth = true;
			}
			DateTime editValue = _datePicker.EditableValue;
			DateTime today = DateTime.Now.Date;
			Size size = tss[CalendarStyles.DayToday].BackImage.Size;
			for (int r = 2; r < 8; r++)
				for (int c = 0; c < 7; c++)
				{
					// Update day cell.
					RowPanel cell = (RowPanel) this[r, c].Element;
					DayElement de = (DayElement) cell.Children[0];
					DateTime cellDate = de.Day;
					if (cellDate.Month != _currentMonth.Month)
						de.Style = tss[CalendarStyles.DayTrail];
					else if ((cellDate == today) && (_datePicker.ShowToday))
						de.Style = tss[CalendarStyles.DayToday];
					else de.Style = tss[CalendarStyles.Day];
					if (cellDate == editValue)
						cell.Style = tss[CalendarStyles.DayCellFocused];
					else cell.Style = tss[CalendarStyles.DayCell];
				}
			if (_datePicker.ShowToday)
			{
				_bottomCell.Visible = true;
				_bottomCell.Style = tss[CalendarStyles.BottomCell];
				_todayDemoButton.ApplyTheme(tss);
			}
			else
				_bottomCell.Visible = false;
		}

        /// <summary>
        /// Called when the key is down.
        /// </summary>
        /// <param name="e">A <see cref="System.Windows.Forms.KeyEventArgs"/> object with the arguments of the key event.</param>
        public override void OnKeyDown(KeyEventArgs e)
        {
            // Left and Right move one day, swapped under RightToLeft; Up and Down move a week;
            // PageUp and PageDown move a month; Home jumps to today.
            Keys key = e.KeyData;
            switch (key)
            {
                case Keys.Return: _datePicker.CalendarCommitChanges(); break;
                case Keys.Escape: _datePicker.CalendarCancelChanges(); break;
                case Keys.Left: IncDay(RightToLeft? 1: -1); break;
                case Keys.Right: IncDay(RightToLeft? -1: 1); break;
                case Keys.Up: IncDay(-7); break;
                case Keys.Down: IncDay(7); break;
                case Keys.Prior: IncMonth(-1); break;
                case Keys.Next: IncMonth(+1); break;
                case Keys.Home: SetToday(); break;
                // Control with Space and LButton or RButton matches Ctrl+PageUp or Ctrl+PageDown,
                // which step the value one year.
                case Keys.Control|Keys.Space|Keys.LButton: IncYear(-1); break;
                case Keys.Control|Keys.Space|Keys.RButton: IncYear(+1); break;
                default: return;
            }
            // Only keys listed above are marked handled; any other key returns first.
            e.Handled = true;
        }

        /// <summary>
        /// Called when the mouse wheel is scrolled.
        /// </summary>
        /// <param name="e">A <see cref="System.Windows.Forms.MouseEventArgs"/> object with the arguments of the mouse event.</param>
        public override bool OnMouseWheel(MouseEventArgs e)
        {
            // Wheel down, a negative delta, moves forward one month, or one year with Ctrl alone
            // held; other modifier combinations scroll nothing but the event is still reported as
            // taken.
            Keys keys = Control.ModifierKeys;
            if (keys == Keys.None)
                ScrollCalendar((e.Delta < 0)? 1: -1, false);
            else if (keys == Keys.Control)
                ScrollCalendar((e.Delta < 0)? 1: -1, true);
            return true;
        }

        private DateTime CurrentMonth
        {
            get { return _currentMonth; }
            set { _currentMonth = value; }
        }

        /// <summary>
        /// Scrolls only the shown month and leaves the edit value alone, then rebuilds the cells
        /// without resyncing and restyles through the popup.
        /// </summary>
        private void ScrollCalendar(int delta, bool scrollYear)
        {
            if (CanChange(_currentMonth, delta))
            {
                _currentMonth = scrollYear? _currentMonth.AddYears(delta): _currentMonth.AddMonths(delta);
                UpdateCalendar(false);
                _datePicker.PopupForm.ApplyTheme();
            }
        }

        /// <summary>
        /// Moves the edit value by whole years when CanChange allows it; the same pattern follows
        /// for months and days.
        /// </summary>
        private void IncYear(int delta)
        {
            DateTime editValue = _datePicker.EditableValue;
            if (CanChange(editValue, delta))
                _datePicker.EditableValue = editValue.AddYears(delta);
        }

        private void IncMonth(int delta)
        {
            DateTime editValue = _datePicker.EditableValue;
            if (CanChange(editValue, delta))
                _datePicker.EditableValue = editValue.AddMonths(delta);
        }

        private void IncDay(int delta)
        {
            DateTime editValue = _datePicker.EditableValue;
            if (CanChange(editValue, delta))
                _datePicker.EditableValue = editValue.AddDays(delta);
        }

        /// <summary>
        /// Only the sign of the step is checked: a decrement needs a year above 2, an increment a
        /// year below 9998, and zero always passes. E.g. from year 3 one year back reaches 2, and
        /// from year 2 no further step back is allowed.
        /// </summary>
        private static bool CanChange(DateTime date, int increment)
        {
            int year = date.Year;
            bool result = true;
            if (increment < 0) result = (year > DateTime.MinValue.Year+1);
            else if (increment > 0) result = (year < DateTime.MaxValue.Year-1);
            return result;
        }

        /// <summary>
        /// Lets the nested classes reach the picker.
        /// </summary>
        private XInputDatePicker DatePicker
        {
            get { return _datePicker; }
        }

        /// <summary>
        /// Header button that scrolls the shown month one month in the direction of its increment
        /// sign.
        /// </summary>
        private class ChangeMonthButton : RepeatButtonElement
        {
            private XInputCalendar _owner;
            private Element _innerElement;
            private int _increment;

            internal ChangeMonthButton(XInputCalendar owner, int increment)
            {
                _owner = owner;
                _increment = increment;
                _innerElement = new Element();
                Children.Add(_innerElement);
            }

            /// <summary>
            /// Updates the style of a dynamic style object.
            /// </summary>
            /// <param name="ds">A reference to the <see cref="C1.Framework.DynamicStyle"/> being updated.</param>
            /// <param name="te">A reference to the <see cref="C1.Framework.Element"/> object whose style is being updated.</param>
            /// <returns>true if the specified <see cref="C1.Framework.DynamicStyle"/> is updated.</returns>
            protected override bool UpdateStyle(C1.Framework.DynamicStyle ds, C1.Framework.Element te)
            {
                // The arrow glyph is colored pressed, hot or normal in that order, points by the
                // increment sign and is mirrored for right-to-left styles.
                InputStyle IS = ((XStyleSet)ds.Owner).InputStyle;
                if (ds.Name == "PrevNextArrow")
                {
                    StyleColor sc;
                    if (IsPressed) sc = StyleColor.CalendarArrowGlyphPressed;
                    else if (IsHot) sc = StyleColor.CalendarArrowGlyphHot;
                    else sc = StyleColor.CalendarArrowGlyph;
                    ds.BackImage = IS.GlyphSet.GetColored((_increment < 0)? StyleGlyph.PrevMonthArrow:
                        StyleGlyph.NextMonthArrow, IS.ColorSet[sc], ds.RightToLeft);
                    return true;
                }
                return false;
            }

            /// <summary>
            /// The button's size is the zoomed glyph size inflated by its own style, while the
            /// inner arrow keeps the zoomed glyph size.
            /// </summary>
            internal void ApplyStyleSet(XStyleSet xss)
            {
                InputStyle IS = xss.InputStyle;
                Size size;
                if (_increment < 0)
                {
                    this.Style = xss[XCalendarStyles.PrevButton];
                    size = IS.GlyphSet.GetSize(StyleGlyph.PrevMonthArrow);
                }
                else
                {
                    this.Style = xss[XCalendarStyles.NextButton];
                    size = IS.GlyphSet.GetSize(StyleGlyph.NextMonthArrow);
                }
                size = xss.ZoomSize(size);
                base.Size = this.Style.Inflate(size);
                _innerElement.Style = xss[XCalendarStyles.PrevNextArrow];
                _innerElement.Size = size;                
            }

			/// <summary>
			/// The themed button has a fixed zoomed 16 by 13 size, and the arrow takes the size of
			/// its theme image.
			/// </summary>
			internal void ApplyTheme(InputTheme.StyleSet tss)
			{
				this.Style = tss[CoreStyles.ImageCell];
				this.Size = tss.ZoomSize(16, 13);
				if (_increment < 0)
					_innerElement.Style = tss[CalendarStyles.PrevMonth];
				else
					_innerElement.Style = tss[CalendarStyles.NextMonth];
				_innerElement.Size = tss.ZoomSize(_innerElement.Style.BackImage.Size);
			}

            /// <summary>
            /// Clicking scrolls the display only; the edit value is untouched.
            /// </summary>
            protected override void OnClick()
            {
                _owner.ScrollCalendar(_increment, false);
            }

            /// <summary>
            /// The XOR is true only when the hot flag changed, and then the new hot state is copied
            /// to the inner arrow.
            /// </summary>
            protected override void OnStateChanged(ElementFlags oldFlags)
            {
                if (IsHot ^ ((oldFlags & Element.ElementFlags.Hot) == Element.ElementFlags.Hot))
                    _innerElement.IsHot = IsHot;
            }
        }

        /// <summary>
        /// Same as the month button, but it scrolls by whole years and uses the year glyphs.
        /// </summary>
        private class ChangeYearButton : RepeatButtonElement
        {
            private XInputCalendar _owner;
            private Element _innerElement;
            private int _increment;

            internal ChangeYearButton(XInputCalendar owner, int increment)
            {
                _owner = owner;
                _increment = increment;
                _innerElement = new Element();
                Children.Add(_innerElement);
            }

            /// <summary>
            /// Updates the style of a dynamic style object.
            /// </summary>
            /// <param name="ds">A reference to the <see cref="C1.Framework.DynamicStyle"/> being updated.</param>
            /// <param name="te">A reference to the <see cref="C1.Framework.Element"/> object whose style is being updated.</param>
            /// <returns>true if the specified <see cref="C1.Framework.DynamicStyle"/> is updated.</returns>
            protected override bool UpdateStyle(C1.Framework.DynamicStyle ds, C1.Framework.Element te)
            {
                InputStyle IS = ((XStyleSet)ds.Owner).InputStyle;
                if (ds.Name == "PrevNextArrow")
                {
                    StyleColor sc;
                    if (IsPressed) sc = StyleColor.CalendarArrowGlyphPressed;
                    else if (IsHot) sc = StyleColor.CalendarArrowGlyphHot;
                    else sc = StyleColor.CalendarArrowGlyph;
                    ds.BackImage = IS.GlyphSet.GetColored((_increment < 0)? StyleGlyph.PrevYearArrow:
                        StyleGlyph.NextYearArrow, IS.ColorSet[sc], ds.RightToLeft);
                    return true;
                }
                return false;
            }

            internal void ApplyStyleSet(XStyleSet xss)
            {
                InputStyle IS = xss.InputStyle;
                Size size;
                if (_increment < 0)
                {
                    this.Style = xss[XCalendarStyles.PrevButton];
                    size = IS.GlyphSet.GetSize(StyleGlyph.PrevYearArrow);
                }
                else
                {
                    this.Style = xss[XCalendarStyles.NextButton];
                    size = IS.GlyphSet.GetSize(StyleGlyph.NextYearArrow);
                }
                size = xss.ZoomSize(size);
                base.Size = this.Style.Inflate(size);
                _innerElement.Style = xss[XCalendarStyles.PrevNextArrow];
                _innerElement.Size = size;                
            }

			internal void ApplyTheme(InputTheme.StyleSet tss)
			{
				this.Style = tss[CoreStyles.ImageCell];
				// The year button is wider than the month button, 19 against 16 zoomed units.
				this.Size = tss.ZoomSize(19, 13);
				if (_increment < 0)
					_innerElement.Style = tss[CalendarStyles.PrevYear];
				else
					_innerElement.Style = tss[CalendarStyles.NextYear];
				_innerElement.Size = tss.ZoomSize(_innerElement.Style.BackImage.Size);
			}

            protected override void OnClick()
            {
                _owner.ScrollCalendar(_increment, true);
            }

            protected override void OnStateChanged(ElementFlags oldFlags)
            {
                if (IsHot ^ ((oldFlags & Element.ElementFlags.Hot) == Element.ElementFlags.Hot))
                    _innerElement.IsHot = IsHot;
            }
        }

        /// <summary>
        /// Caption showing the shown month.
        /// </summary>
        private class MonthCaptionElement : TextElement
        {
            private XInputCalendar _owner;

            internal MonthCaptionElement(XInputCalendar owner)
            {
                _owner = owner;
            }

            internal void UpdateCaption()
            {
                // The "Y" standard format gives the year and month pattern of the picker's date
                // format.
                this.Text = _owner.CurrentMonth.ToString("Y", _owner.DatePicker.DateFormat);
            }
        }

        /// <summary>
        /// One day cell: Value carries the day number shown, while the full date is kept apart for
        /// the other steps.
        /// </summary>
        internal class DayElement : ValueElement
        {
            private XInputCalendar _calendar;
            private DateTime _date;

            public DayElement(XInputCalendar calendar)
            {
                _calendar = calendar;
                HitTestable = true;
                Focusable = false;
            }

            public DateTime Day
            {
                get { return _date; }
                set 
                { 
                    this.Value = value.Day;
                    _date = value; 
                }
            }

            /// <summary>
            /// A left release picks this date, sets it as the edit value and commits the popup.
            /// </summary>
            public override void OnMouseUp(MouseEventArgs e)
            {
                if (e.Button == MouseButtons.Left)
                {
                    IsPressed = false;
                    DateTime currentValue = Day;
                    // A date in the shown month is always taken; any other date only when its year
                    // lies strictly between 2 and 9998. E.g. with January of year 3 shown, the
                    // trailing days of December of year 2 are ignored.
                    if (((currentValue.Year > DateTime.MinValue.Year+1) && 
                        (currentValue.Year < DateTime.MaxValue.Year-1)) ||
                        (currentValue.Month == _calendar._currentMonth.Month))
                    {
                        XInputDatePicker datePicker = _calendar.DatePicker;
                        datePicker.EditableValue = currentValue;
                        datePicker.CalendarCommitChanges();
                    }
                }
            }
        }

        /// <summary>
        /// Bottom button showing a sample of the today marker next to today's date; clicking it
        /// sets the value to today.
        /// </summary>
        private class TodayDemoButton : ButtonElement
        {
            private XInputCalendar _owner;
            private RowPanel _innerDemo;
            private TextElement _innerText;

            internal TodayDemoButton(XInputCalendar owner)
            {
                _owner = owner;
                _innerDemo = new RowPanel();
                _innerText = new TextElement();
                Children.Add(_innerDemo);
                Children.Add(_innerText);
            }

            /// <summary>
            /// Updates the style of a dynamic style object.
            /// </summary>
            /// <param name="ds">A reference to the <see cref="C1.Framework.DynamicStyle"/> being updated.</param>
            /// <param name="te">A reference to the <see cref="C1.Framework.Element"/> object whose style is being updated.</param>
            /// <returns>true if the specified <see cref="C1.Framework.DynamicStyle"/> is updated.</returns>
            protected override bool UpdateStyle(C1.Framework.DynamicStyle ds, C1.Framework.Element te)
            {
                // Gives the sample the same one-pixel border as today's day cell.
                StyleColorSet csCalendar = ((XStyleSet)ds.Owner).InputStyle.ColorSet;
                if (ds.Name == "DayToday")
                {
                    ds.Border = new C1.Framework.Thickness(1,1,1,1);
                    ds.BorderBrush = csCalendar.GetBrush(StyleColor.DayTodayBorder);
                    return true;
                }
                return false;
            }

            /// <summary>
            /// The sample uses the day-today style at a zoomed 24 by 15 size.
            /// </summary>
            internal void ApplyStyleSet(XStyleSet xss)
            {
                InputStyle IS = xss.InputStyle;
                this.Style = xss[XCalendarStyles.TodayDemo];
                _innerDemo.Style = xss[XCalendarStyles.DayToday];
                _innerDemo.Size = xss.ZoomSize(24,15);
                _innerText.Style = xss[XCalendarStyles.TodayDemoText];
                string shortDate = _owner.DatePicker.Format;
                DateTime today = DateTime.Now.Date;
                // An empty picker format falls back to the short date pattern, otherwise the
                // picker's format string formats today.
                shortDate = (shortDate.Length == 0)? today.ToShortDateString(): today.ToString(shortDate);
                _innerText.Text = String.Format(DesignStrings.Misc.TodayX, shortDate);
            }

			internal void ApplyTheme(InputTheme.StyleSet tss)
			{
				this.Style = tss[CalendarStyles.TodayDemo];
				_innerDemo.Style = tss[CalendarStyles.DayToday];
				_innerDemo.Size = tss.ZoomSize(24, 15);
				// Office style themes use the inner text style and other themes the outer one.
				if (tss.Theme.IsOfficeStyle)
					_innerText.Style = tss[CoreStyles.InnerText];
				else
					_innerText.Style = tss[CoreStyles.OuterText];
				string shortDate = _owner.DatePicker.Format;
				DateTime today = DateTime.Now.Date;
				shortDate = (shortDate.Length == 0) ? today.ToShortDateString() : today.ToString(shortDate);
				_innerText.Text = String.Format(DesignStrings.Misc.TodayX, shortDate);
			}

            protected override void OnClick()
            {
                // Goes through SetToday so a value already at today still brings the view back to
                // its month.
                _owner.SetToday();
            }
        }
    }
}
