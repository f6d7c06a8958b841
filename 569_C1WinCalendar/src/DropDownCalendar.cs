/*
 * Hosts a month calendar view and Today and Clear buttons in a drop-down form that edits the value
 * of an owning C1DateEdit. The child controls are built lazily: most members reach them through
 * getters that call PostInitialize first, so settings can be applied before the form is first
 * shown. The owner pushes appearance and range settings into the view's theme through mostly
 * write-only properties. SelectedDate carries the chosen date both ways, clamping it to MinDate
 * and MaxDate and raising the owner's change event. Mouse press, day selection and mouse release
 * are tracked with flags so that a clicked day closes the form on release, and OnPostChanges hands
 * the result back as the owner's proposed value.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Security.Permissions;
using System.Windows.Forms;
using C1.CalendarView;
using C1.Win.Calendar.Localization.Strings;
using C1.Win.Calendar.UI;
using C1.Win.GaldaZo;


namespace C1.Win.Calendar
{
    /// <summary>
    /// Represents a drop-down form for <see cref="DateEdit"/> control, invoked 
    /// by clicking the drop-down button.
    /// </summary>
    public class DropDownCalendar : DropDownForm
    {
        #region Fields

        private IContainer components;
        private C1CalendarView calendar;
        private C1Button btnToday;
        private bool _showTodayButton = true;
        private C1Button btnClear;
        private bool _showClearButton = true;

        /// <summary>
        /// Kept apart from the view because both lists are merged into the view's single
        /// AnnuallyBoldedDates array. Setting either one re-merges from both fields, and a null
        /// field adds nothing.
        /// </summary>
        private DateTime[] _annuallyBoldedDates;
        private DateTime[] _monthlyBoldedDates;

        /// <summary>
        /// Layout values in pixels: the calendar gets 7 pixels on each side (14 in all), buttons
        /// keep at least 4 pixels from the left edge and sit 5 pixels above the bottom, with 5
        /// pixels between the two buttons.
        /// </summary>
        private const int c_calendarLeftRightPadding = 7;
        private const int c_horizontalButtonsOffset = 4;
        private const int c_verticalButtonsOffset = 5;
        private const int c_buttonDefaultWidth = 75;
        private const int c_spaceBetweenButtons = 5;

        //fields used to close dropdown on mouse click
        private bool _mouseDown;
        /// <summary>
        /// Set by a mouse-driven day selection and read by the mouse-up handler, which closes the
        /// form and then clears it. Together with _mouseDown it makes the close happen on release,
        /// not on press.
        /// </summary>
        private bool _closeDropDown;

        /// <summary>
        /// Indicates whether key events are passed on to the base form.
        /// </summary>
        private bool _handleKey = true;
        #endregion Fields

        #region Public constructors

        /// <summary>
        /// Creates an instance of <see cref="DropDownCalendar"/>
        /// </summary>
        public DropDownCalendar()
        {
        }

        #endregion Public constructors

        #region Internal properties

        /// <summary>
        /// Initializes form and display.
        /// </summary>
        internal void PostInitialize()
        {
            // Runs its body once; later calls return at once, so every lazy getter can call it
            // freely.
            if (!Initialized)
            {
                // Initialized is set before the controls are built because the CalendarView getter
                // used a few lines below calls PostInitialize while not initialized; setting it
                // later would re-enter and build everything twice.
                Initialized = true;
                InitializeComponent();
                if (calendar != null)
                {
                    CalendarView.RealDimensionsChanged += Calendar_RealDimensionsChanged;                    
                }
                // Captions come from the localized UI strings and replace the mnemonic captions
                // set in InitializeComponent.
                btnToday.Text = CalendarUIStrings.Today;
                btnClear.Text = CalendarUIStrings.Clear;
            }
        }

        internal bool Initialized { get; private set; }

        /// <summary>
        /// After this getter returns, the view and both buttons exist; BtnToday and BtnClear follow
        /// the same lazy pattern.
        /// </summary>
        internal C1CalendarView CalendarView
        {
            get 
            { 
                if(!this.Initialized)
                {
                    this.PostInitialize();
                }
                return this.calendar; 
            }
        }

        internal C1Button BtnToday
        {
            get 
            {
                if (!this.Initialized)
                {
                    this.PostInitialize();
                }
                return btnToday; 
            }
        }

        internal C1Button BtnClear
        {
            get
            {
                if (!this.Initialized)
                {
                    this.PostInitialize();
                }
                return btnClear;
            }
        }

        internal int CurrentMonthDisplayOffset
        {
            set
            {
                this.CalendarView.CurrentMonthDisplayOffset = value;
            }
        }

        internal VisualStyle VisualStyle
        {
            set 
            {
                this.BtnToday.VisualStyle = value;
                this.BtnClear.VisualStyle = value;
            }
        }

        /// <summary>
        /// Changing the range re-checks whether today still falls inside it and enables or disables
        /// the Today button to match; MaxDate does the same.
        /// </summary>
        internal DateTime MinDate
        {
            set
            {
                this.CalendarView.MinDate = value;
                this.BtnToday.Enabled = this.ShouldEnableTodayButton();
            }
        }

        internal DateTime MaxDate
        {
            set
            {
                this.CalendarView.MaxDate = value;
                this.BtnToday.Enabled = this.ShouldEnableTodayButton();
            }
        }

        internal bool ShowToolTips
        {
            set
            {
                this.CalendarView.ShowToolTips = value;
            }
        }

        /// <summary>
        /// The getter reads the theme's common back color, so the form reports the view's color
        /// even if base.BackColor differs; the setter keeps both in step.
        /// </summary>
        public override Color BackColor
        {
            get
            {
                return this.CalendarView.Theme.Common.BackColor;
            }
            set
            {
                this.CalendarView.Theme.Common.BackColor = value;
                base.BackColor = value;
            }
        }

        internal Image BackImage
        {
            get
            {
                return this.CalendarView.Theme.Common.BackImage;
            }
            set
            {
                this.CalendarView.Theme.Common.BackImage = value;
            }
        }

        internal C1.Framework.ImageScaling BackImageScaling
        {
            get
            {
                return this.CalendarView.Theme.Common.BackImageScaling;
            }
            set
            {
                this.CalendarView.Theme.Common.BackImageScaling = value;
            }
        }

        internal Color BorderColor
        {
            set
            {
                this.CalendarView.Theme.Common.BorderColor = value;
            }
        }

        /// <summary>
        /// Only the today title and the today, ordinary and weekend day styles follow this color.
        /// Selected, trailing and disabled days keep their own colors, which have separate setters.
        /// </summary>
        public override Color ForeColor
        {
            get
            {
                return base.ForeColor;
            }
            set
            {
                CalendarTheme theme = this.CalendarView.Theme;
                DayTheme dayStyle = theme.Day;
                theme.Titles.Today.ForeColor = value;
                dayStyle.Today.ForeColor = value;
                dayStyle.Ordinary.ForeColor = value;
                dayStyle.Weekend.ForeColor = value;
                base.ForeColor = value;
            }
        }

        internal Color SelectionForeColor
        {
            set
            {
                this.CalendarView.Theme.Day.Selected.ForeColor = value;
            }
        }


        internal Color SelectionBackColor
        {
            set
            {
                this.CalendarView.Theme.Day.Selected.BackColor = value;
            }
        }

        internal Color LineColor
        {
            set
            {
                var dayNameStyle = this.CalendarView.Theme.Titles;
                dayNameStyle.Day.BorderColor = value;
                dayNameStyle.Week.BorderColor = value;
            }
        }

        /// <summary>
        /// Both the normal and hot (hover) states of each navigation arrow get the color, so the
        /// arrows keep one color on hover.
        /// </summary>
        internal Color ArrowColor
        {
            set 
            {
                var arrows = this.CalendarView.Theme.NavigationButtons;
                var prevArrow = arrows.ArrowPrevious;
                var nextArrow = arrows.ArrowNext;

                prevArrow.ForeColor = value;
                prevArrow.Hot.ForeColor = value;
                nextArrow.ForeColor = value;
                nextArrow.Hot.ForeColor = value;
            }
        }

        internal Color TodayBorderColor
        {
            set
            {
                this.CalendarView.Theme.Day.Today.BorderColor = value;
            }
        }

        internal Color TrailingForeColor
        {
            set
            {
                this.CalendarView.Theme.Day.Trail.ForeColor = value;
            }
        }

        internal Color DayNamesColor
        {
            set
            {
                this.CalendarView.Theme.Titles.Day.ForeColor = value;
            }
        }

        internal Color TitleBackColor
        {
            set
            {
                this.CalendarView.Theme.Titles.Month.BackColor = value;
            }
        }

        internal Color TitleForeColor
        {
            set
            {
                this.CalendarView.Theme.Titles.Month.ForeColor = value;
            }
        }

        /// <summary>
        /// Gets or sets the selected date.
        /// </summary>
        /// <returns></returns>
        internal DateTime SelectedDate
        {
            get
            {
                // The value lives in the owner's calendar settings, not in the view, so without a
                // C1DateEdit owner the getter returns NoDate even if the view shows a selection.
                var dateEdit = this.OwnerControl as C1DateEdit;

                if (dateEdit != null && dateEdit.Calendar != null)
                {
                    return dateEdit.Calendar.SelectedDate;
                }
                return CalendarSettings.NoDate;
            }
            set
            {
                // Clamps into range: a value before MinDate becomes MinDate, one after MaxDate
                // becomes MaxDate, an in-range value loses its time of day, and NoDate passes
                // through unchanged.
                var adjustedValue = AdjustDateForMinMax(value);

                var currentDate = DateTime.Now.Date;
                var firstMonth = this.FirstMonth;
                var lastMonth = this.LastMonth;

                var calendar = this.CalendarView;
                var selectedDates = calendar.SelectedDates;
                // PickDay runs only when the view does not already show exactly one selection on
                // the target day within the displayed span. The target is the clamped value, or
                // today when clearing. So setting the day the view already shows leaves the view
                // alone, while a day outside FirstMonth..LastMonth is picked.
                if (
                    selectedDates == null 
                        || selectedDates.Length != 1 
                        || (adjustedValue != CalendarSettings.NoDate && (selectedDates[0].Date != adjustedValue || firstMonth > adjustedValue || lastMonth < adjustedValue))
                        || (adjustedValue == CalendarSettings.NoDate && (selectedDates[0].Date != currentDate || firstMonth > currentDate || lastMonth < currentDate))
                )
                {
                    // Tests the raw value: clearing the date still marks today in the view, while
                    // the owner below receives NoDate.
                    if (value != CalendarSettings.NoDate)
                    {
                        calendar.PickDay(adjustedValue);
                    }
                    else
                    {
                        calendar.PickDay(currentDate);
                    }
                }
                var dateEdit = this.OwnerControl as C1DateEdit;

                if (dateEdit != null && dateEdit.Calendar != null)
                {
                    // The change event fires only when the owner's stored value really differs.
                    // Its flag tells handlers whether the new value is NoDate.
                    DateTime oldValue = dateEdit.Calendar.SelectedDate;
                    dateEdit.Calendar.SelectedDate = adjustedValue;
                    if (oldValue != dateEdit.Calendar.SelectedDate)
                    {
                        dateEdit.FireDateValueChanged(new NullableDateTimeEventArgs(dateEdit.Calendar.SelectedDate, dateEdit.Calendar.SelectedDate == CalendarSettings.NoDate));
                    }

                    // Reports the view's displayed span back to the owner after any change PickDay
                    // made.
                    dateEdit.SetFirstLastMonth(this.FirstMonth, this.LastMonth);
                }
            }
        }

        /// <summary>
        /// Width is columns and Height is rows: a 3×2 size gives 6 months with at most 3 per row.
        /// The view is touched only when the count or the column limit changes.
        /// </summary>
        internal Size CalendarDimensions
        {
            set
            {
                var calendarDimensions = value.Width * value.Height;
                var calendar = this.CalendarView;
                if (calendar.CalendarDimensions != calendarDimensions || calendar.MaxColumns != value.Width)
                {
                    calendar.CalendarDimensions = calendarDimensions;
                    calendar.MaxColumns = value.Width;
                }
            }
        }

        /// <summary>
        /// Example for the mapping below: a Day value numbered 6 gives (6 + 1) % 7 = 0,
        /// DayOfWeek.Sunday; a Day value numbered 0 gives 1, DayOfWeek.Monday.
        /// </summary>
        internal Day FirstDayOfWeek
        {
            set
            {
                // Default takes the current culture's first day. Any other value maps to the
                // DayOfWeek whose number is one higher than the Day value's number, modulo 7.
                this.CalendarView.FirstDayOfWeek = (DayOfWeek)(value == Day.Default ? (int)System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek : (((int)value + 1) % 7));
            }
        }

        internal string CaptionFormat
        {
            set
            {
                this.CalendarView.CaptionFormat = value;
            }
        }

        internal int DayNameLength
        {
            set
            {
                this.CalendarView.DayNameLength = value;
            }
        }

        internal int TitleHeight
        {
            set
            {
                var month = this.CalendarView.Theme.Titles.Month;

                int fontHeight = 0;
                // A null title font counts as zero height.
                if (month.Font != null)
                {
                    fontHeight = month.Font.Height;
                }

                // Splits the height left after padding and font evenly into top and bottom
                // margins. Value 30 with padding 2 and 2 and a 16-pixel font gives (30 - 4 - 16) /
                // 2 = 5 each. Integer division drops an odd pixel, and a height too small for the
                // text (negative result) leaves the margins unchanged.
                var margins = (value - month.Padding.Top - month.Padding.Bottom - fontHeight) / 2;
                if (margins >= 0)
                {
                    month.Margins = new C1.Framework.Thickness(month.Margins.Left, margins, month.Margins.Right, margins);
                }

            }
        }

        /// <summary>
        /// Gets or sets the font of the text displayed by the control.
        /// </summary>
        /// <returns>
        /// The <see cref="T:System.Drawing.Font"></see> to apply to
        ///  the text displayed by the control. The default is the value of 
        ///  the <see cref="P:System.Windows.Forms.Control.DefaultFont"></see> 
        ///  property.
        /// </returns>
        public override Font Font
        {
            get
            {
                return base.Font;
            }
            set
            {
                var calendarUI = this.CalendarView;
                // Groups the seven day-style changes below into one update of the view.
                calendarUI.BeginUpdate();
                base.Font = value;

                var dayStyle = calendarUI.Theme.Day;
                // Reads this.Font back after assignment so each day style gets the font the form
                // actually reports.
                dayStyle.Ordinary.Font = this.Font;
                dayStyle.Today.Font = this.Font;
                dayStyle.Selected.Font = this.Font;
                dayStyle.Disabled.Font = this.Font;
                dayStyle.Trail.Font = this.Font;
                dayStyle.Weekend.Font = this.Font;
                // Bolded days get a new font derived from the form font with Bold added to its
                // existing style, so Italic becomes Bold | Italic.
                dayStyle.Bolded.Font = new Font(this.Font, this.Font.Style | FontStyle.Bold);
                calendarUI.EndUpdate();
            }
        }

        internal Font TitleFont
        {
            set
            {
                this.CalendarView.Theme.Titles.Month.Font = value;
            }
        }

        internal Font WeekNumbersFont
        {
            set
            {
                this.CalendarView.Theme.Titles.Week.Font = value;
            }
        }

        internal Font DayNamesFont
        {
            set
            {
                this.CalendarView.Theme.Titles.Day.Font = value;
            }
        }

        internal DateTime[] BoldedDates
        {
            set
            {
                this.CalendarView.BoldedDates = value;
            }
        }

        /// <summary>
        /// Setting either list rebuilds the merged array from both stored fields.
        /// </summary>
        internal DateTime[] AnnuallyBoldedDates
        {
            set
            {
                _annuallyBoldedDates = value;
                AddAnnuallyAndMonthlyBoldedDates();
            }
        }

        internal DateTime[] MonthlyBoldedDates
        {
            set
            {
                _monthlyBoldedDates = value;
                AddAnnuallyAndMonthlyBoldedDates();
            }
        }

        internal DateTime[] DisabledDates
        {
            set
            {
                this.CalendarView.DisabledDates = value;
            }
        }

        internal bool ShowToday
        {
            set
            {
                var calendarUI = this.CalendarView;
                if (calendarUI.ShowToday != value)
                {
                    calendarUI.ShowToday = value;
                }
            }
        }

        internal bool ShowTodayCircle
        {
            set
            {
                // The today marker is a border of thickness 1, or none.
                this.CalendarView.Theme.Day.Today.Border = (C1.Framework.Thickness)(value ? 1 : 0);
            }
        }

        /// <summary>
        /// The cached flag also drives AdjustSizes and RearrangeButtons, so a change affects sizes
        /// and positions only at the next RearrangeLayout, which OnOpen runs.
        /// </summary>
        internal bool ShowTodayButton
        {
            set
            {
                if (_showTodayButton != value)
                {
                    this._showTodayButton = value;
                    this.BtnToday.Visible = value;
                }
            }
        }

        internal bool ShowClearButton
        {
            set
            {
                if (this._showClearButton != value)
                {
                    this._showClearButton = value;
                    this.BtnClear.Visible = value;
                }
            }
        }

        internal string TodayText
        {
            set
            {
                this.BtnToday.Text = value;
                // The same text is reused as the view's today format, with ": {}" appended.
                this.CalendarView.TodayFormat = value + ": {}";
            }
        }

        internal string ClearText
        {
            set
            {
                this.BtnClear.Text = value;
            }
        }

        internal System.Globalization.CalendarWeekRule CalendarWeekRule
        {
            set
            {
                this.CalendarView.CalendarWeekRule = value;
            }
        }

        internal bool ShowWeekNumbers
        {
            set
            {
                this.CalendarView.ShowWeekNumbers = value;
            }
        }

        internal System.Globalization.CultureInfo CurrentCulture
        {
            set
            {
                this.CalendarView.CurrentCulture = value;
            }
        }

        internal System.Globalization.Calendar Calendar
        {
            set
            {
                this.CalendarView.Calendar = value;
            }
        }

        internal bool TitleNavigation
        {
            get
            {
                return this.CalendarView.TitleNavigation;
            }
            set
            {
                this.CalendarView.TitleNavigation = value;
            }
        }

        /// <summary>
        /// These are the first and last days the view currently displays, despite the month names.
        /// SelectedDate and the owner's SetFirstLastMonth use this span.
        /// </summary>
        internal DateTime FirstMonth
        {
            get
            {
                return this.CalendarView.FirstDay;
            }
        }

        internal DateTime LastMonth
        {
            get
            {
                return this.CalendarView.LastDay;
            }
        }

        #endregion Internal properties

        #region Internal methods

        /// <summary>
        /// Each monthly date is expanded into one date per month of its own year. The results go,
        /// together with the annual dates, into the view's annually bolded dates, so each repeats
        /// every year in every month. A date on the 31st yields entries only for the seven 31-day
        /// months, and a 30th is skipped for February.
        /// </summary>
        internal void AddAnnuallyAndMonthlyBoldedDates()
        {
            var boldedDatesList = new List<DateTime>();
            if (_annuallyBoldedDates != null)
            {
                boldedDatesList.AddRange(_annuallyBoldedDates);
            }
            if (_monthlyBoldedDates != null)
            {
                for (int i = 1; i <= 12; i++)
                {
                    for (int j = 0; j < _monthlyBoldedDates.Length; j++)
                    {
                        var date = _monthlyBoldedDates[j];
                        DateTime? newMonthlyDate = null;
                        // A 29th in a non-leap year has no February match in that year, so the
                        // loop walks forward to the next leap year; starting one year after a leap
                        // year, it advances three years. Other months keep the source year.
                        if (date.Day == 29 && i == 2 && !DateTime.IsLeapYear(date.Year))
                        {
                            int year = date.Year;
                            while (!DateTime.IsLeapYear(year))
                            {
                                ++year;
                            }
                            // Hour through millisecond are copied, so each generated date keeps
                            // the source date's time of day.
                            newMonthlyDate = new DateTime(year, i, date.Day, date.Hour, date.Minute, date.Second, date.Millisecond);
                        }
                        else if (date.Day <= DateTime.DaysInMonth(date.Year, i))
                        {
                            newMonthlyDate = new DateTime(date.Year, i, date.Day, date.Hour, date.Minute, date.Second, date.Millisecond);
                        }
                        
                        if(newMonthlyDate != null)
                        {
                            boldedDatesList.Add(newMonthlyDate.Value);
                        }
                    }
                }
            }
            // The view's annual list is replaced, not appended to, so earlier merges do not pile
            // up.
            this.CalendarView.AnnuallyBoldedDates = boldedDatesList.ToArray();
        }

        /// <summary>
        /// Returns the mouse and key flags to their idle state: no press pending, no close
        /// requested, and keys passed to the base form.
        /// </summary>
        internal void InitHelperValues()
        {
            _mouseDown = _closeDropDown = false;
            _handleKey = true;
        }

        /// <summary>
        /// Sizes must come first: RearrangeButtons positions the buttons from the form's Width and
        /// Height, which AdjustSizes sets through ClientSize.
        /// </summary>
        internal void RearrangeLayout()
        {
            this.AdjustSizes();
            this.RearrangeButtons();
        }

        /// <summary>
        /// Reset clears the theme, so the form's own day padding is applied again right after.
        /// </summary>
        internal void ResetCalendarTheme()
        {
            this.CalendarView.Theme.Reset();
            this.SetDefaultDaysPadding();
        }

        internal void BeginUpdate()
        {
            this.CalendarView.BeginUpdate();
        }

        internal void EndUpdate()
        {
            this.CalendarView.EndUpdate();
        }

        #endregion Internal Methods

        #region Private Methods

        /// <summary>
        /// Keeps the owner's first and last displayed day in step whenever the view's layout
        /// dimensions change.
        /// </summary>
        private void Calendar_RealDimensionsChanged(object sender, EventArgs e)
        {
            var dateEdit = this.OwnerControl as C1DateEdit;
            dateEdit?.SetFirstLastMonth(this.FirstMonth, this.LastMonth);
        }

        private void Calendar_MouseDown(object sender, MouseEventArgs e)
        {
            // Marks that the next day selection comes from the mouse; Calendar_DayElementSelected
            // checks this.
            _mouseDown = true;
        }

        /// <summary>
        /// Calendar.DayFormatting event handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Calendar_DayFormatting(object sender, DayFormattingEventArgs e)
        {
            // Forwards the view's event to the owner so its handlers can style the day. Without a
            // C1DateEdit owner the event is dropped, as in the two forwarding handlers below.
            var dateEdit = this.OwnerControl as C1DateEdit;
            dateEdit?.FireDayFormatting(e);
        }
        
        /// <summary>
        /// Calendar.BeforeDayTooltipShow event handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Calendar_BeforeDayTooltipShow(object sender, BeforeDayTooltipShowEventArgs e)
        {
            var dateEdit = this.OwnerControl as C1DateEdit;
            dateEdit?.FireBeforeDayTooltipShow(e);
        }

        /// <summary>
        /// Calendar.DisplayRangeChanged event handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Calendar_DisplayRangeChanged(object sender, DateRangeEventArgs e)
        {
            var dateEdit = this.OwnerControl as C1DateEdit;
            dateEdit?.FireDisplayRangeChanged(e);
        }

        /// <summary>
        ///  calendar.SelectionChanged event Handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Calendar_SelectionChanged(object sender, EventArgs e)
        {
            var dateEdit = this.OwnerControl as C1DateEdit;

            // Only an owner that syncs its value with the selection takes a selection change as
            // its value. The first selected date wins, and an empty selection is ignored.
            if (dateEdit != null && dateEdit.Calendar.SyncValueWithSelection)
            {
                var selectedDates = this.CalendarView.SelectedDates;
                if (selectedDates.Length != 0)
                {
                    this.SelectedDate = selectedDates[0];
                    dateEdit.SetFirstLastMonth(this.FirstMonth, this.LastMonth);
                }
            }
        }

        /// <summary>
        /// calendar.DayElementSelected event Handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Calendar_DayElementSelected(object sender, EventArgs e)
        {
            // Acts only on a mouse-driven selection, including the today element, which is wired
            // to this handler too. Keyboard selection goes through ProcessCmdKey instead.
            if (_mouseDown)
            {
                var selectedDates = this.CalendarView.SelectedDates;
                if (selectedDates.Length != 0)
                {
                    this.SelectedDate = selectedDates[0];
                    var dateEdit = this.OwnerControl as C1DateEdit;
                    if (dateEdit != null)
                    {
                        // Unlike the plain selection-change path, a click also raises the owner's
                        // DateValueSelected event.
                        dateEdit.FireDateValueSelected(new NullableDateTimeEventArgs(this.SelectedDate, false));
                        dateEdit.SetFirstLastMonth(this.FirstMonth, this.LastMonth);
                    }
                }
                // The close is only requested here and carried out in Calendar_MouseUp, so the
                // form stays open until the button is released.
                _closeDropDown = true;
            }
            // Cleared in every case so a later keyboard selection is not taken for a click.
            _mouseDown = false;
        }

        /// <summary>
        /// Calendar.MouseUp evnt Handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Calendar_MouseUp(object sender, MouseEventArgs e)
        {
            // Both flags are cleared whether or not a close happened, so the next press starts
            // fresh.
            _mouseDown = false;
            if (_closeDropDown)
            {
                CloseDropDown(true);
            }
            _closeDropDown = false;
        }

        /// <summary>
        /// btnToday.Click event handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnToday_Click(object sender, EventArgs e)
        {
            DateTime now = DateTime.Now.Date;
            // The value is set before the form closes, so the owner already holds it when the
            // close and the two events run. The setter still clamps it if today lies outside the
            // range.
            this.SelectedDate = now;
            CloseDropDown(true);
            var dateEdit = this.OwnerControl as C1DateEdit;
            if (dateEdit != null)
            {
                dateEdit.FireTodayButtonClick(e);
                dateEdit.FireDateValueSelected(new NullableDateTimeEventArgs(this.SelectedDate, false));
            }
        }

        /// <summary>
        /// btnClear.Click event handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnClear_Click(object sender, EventArgs e)
        {
            // NoDate clears the owner's value while the view marks today. The selected event
            // carries true to signal an empty value.
            this.SelectedDate = CalendarSettings.NoDate;
            CloseDropDown(true);
            var dateEdit = this.OwnerControl as C1DateEdit;
            if (dateEdit != null)
            {
                dateEdit.FireClearButtonClick(e);
                dateEdit.FireDateValueSelected(new NullableDateTimeEventArgs(this.SelectedDate, true));
            }
        }

        /// <summary>
        /// Restores the form's own day padding for all seven day styles; ResetCalendarTheme calls
        /// this after Theme.Reset.
        /// </summary>
        private void SetDefaultDaysPadding()
        {
            var padding = new C1.Framework.Thickness(9, 1, 4, 1);
            this.CalendarView.Theme.Day.Bolded.Padding = padding;
            this.CalendarView.Theme.Day.Disabled.Padding = padding;
            this.CalendarView.Theme.Day.Ordinary.Padding = padding;
            this.CalendarView.Theme.Day.Selected.Padding = padding;
            this.CalendarView.Theme.Day.Today.Padding = padding;
            this.CalendarView.Theme.Day.Trail.Padding = padding;
            this.CalendarView.Theme.Day.Weekend.Padding = padding;
        }

        private void AdjustSizes()
        {
            // Both buttons take the larger of the two preferred sizes, so they stay equal whatever
            // their texts: 70×23 and 80×25 become 80×25 each.
            var todaySize = this.BtnToday.GetPreferredSize(Size.Empty);
            var clearSize = this.BtnClear.GetPreferredSize(Size.Empty);

            var btnWidth = Math.Max(todaySize.Width, clearSize.Width);
            var btnHeight = Math.Max(todaySize.Height, clearSize.Height);

            this.BtnToday.Size = new Size(btnWidth, btnHeight);
            this.BtnClear.Size = new Size(btnWidth, btnHeight);

            // AutoSize is switched on only to measure the view's natural size, then off again so
            // the explicit Size set below applies.
            this.CalendarView.AutoSize = true;
            var calendarPreferredSize = this.CalendarView.GetPreferredSize(Size.Empty);
            this.CalendarView.AutoSize = false;

            // For example, a preferred size of 200×160 with 23-pixel buttons gives 214 wide and
            // 160 + 23 + 5 = 188 high. The buttons then sit over the bottom strip of the view, and
            // the client area matches the view exactly.
            int calendarViewWidth = calendarPreferredSize.Width + (2 * c_calendarLeftRightPadding);
            int calendarViewHeight = calendarPreferredSize.Height;
            if (this._showTodayButton || this._showClearButton)
            {
                calendarViewHeight += btnHeight + c_verticalButtonsOffset;
            }
            this.CalendarView.Size = new Size(calendarViewWidth, calendarViewHeight);

            ClientSize = this.CalendarView.Size;
        }

        private void RearrangeButtons()
        {
            if (_showTodayButton && _showClearButton)
            {
                // Centres the pair: a form 214 wide with two 75-pixel buttons gives (214 - 75 - 75
                // - 5) / 2 = 29. A narrow form would give a smaller or negative offset, which is
                // raised to 4.
                int horizontalOffset = (this.Width - this.BtnToday.Width - this.BtnClear.Width - c_spaceBetweenButtons) / 2;
                if(horizontalOffset < c_horizontalButtonsOffset)
                {
                    horizontalOffset = c_horizontalButtonsOffset;
                }
                var verticalOffset = this.Height - this.BtnToday.Height - c_verticalButtonsOffset;

                // Right-to-left swaps the order so Clear is on the left. When RightToLeft is
                // Inherit, neither branch runs and the buttons keep their current positions.
                if (this.RightToLeft == RightToLeft.No)
                {
                    this.BtnToday.Location = new Point(horizontalOffset, verticalOffset);
                    this.BtnClear.Location = new Point(horizontalOffset + this.BtnToday.Width + c_spaceBetweenButtons, verticalOffset);
                    return;
                }
                if (this.RightToLeft == RightToLeft.Yes)
                {
                    this.BtnClear.Location = new Point(horizontalOffset, verticalOffset);
                    this.BtnToday.Location = new Point(horizontalOffset + this.BtnClear.Width + c_spaceBetweenButtons, verticalOffset);
                    return;
                }
            }
            else if (_showTodayButton)
            {
                int horizontalOffset = (this.Width - this.BtnToday.Width) / 2;
                if (horizontalOffset < c_horizontalButtonsOffset)
                {
                    horizontalOffset = c_horizontalButtonsOffset;
                }
                var verticalOffset = this.Height - this.BtnToday.Height - c_verticalButtonsOffset;
                this.BtnToday.Location = new Point(horizontalOffset, verticalOffset);
            }
            else
            {
                if (_showClearButton)
                {
                    int horizontalOffset = (this.Width - this.BtnClear.Width) / 2;
                    if (horizontalOffset < c_horizontalButtonsOffset)
                    {
                        horizontalOffset = c_horizontalButtonsOffset;
                    }
                    var verticalOffset = this.Height - this.BtnClear.Height - c_verticalButtonsOffset;
                    this.BtnClear.Location = new Point(horizontalOffset, verticalOffset);
                }
            }
        }

        /// <summary>
        /// True only when today lies within MinDate..MaxDate. Date parts are compared, so a MaxDate
        /// later on today's date still counts.
        /// </summary>
        private bool ShouldEnableTodayButton()
        {
            DateTime currentDate = DateTime.Now.Date;
            if (this.CalendarView.MinDate.Date > currentDate)
            {
                return false;
            }
            else
            {
                if (this.CalendarView.MaxDate.Date < currentDate)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Returns a DateTime adjusted by any minimum and maximum date constraints.
        /// </summary>
        /// <param name="value">The input DateTime value to adjust.</param>
        /// <returns>A DateTime that has been adjusted by any minimum and maximum date constraints</returns>
        private DateTime AdjustDateForMinMax(DateTime value)
        {
            // NoDate bypasses clamping, so it can mean "no value" even when it lies outside the
            // range.
            if (value == CalendarSettings.NoDate)
            {
                return value;
            }

            // Clamped results keep MinDate's or MaxDate's own time, while an in-range value is cut
            // to midnight: 14:30 on an in-range day returns that day at 00:00.
            if (value < this.CalendarView.MinDate)
            {
                return this.CalendarView.MinDate;
            }

            if (value > this.CalendarView.MaxDate)
            {
                return this.CalendarView.MaxDate;
            }

            return value.Date;
        }

        #endregion Private methods

        /// <summary>
        /// The getter reports the view's setting; the setter applies the value to both the form and
        /// the view.
        /// </summary>
        public override bool RightToLeftLayout
        {
            get
            {
                return this.CalendarView.RightToLeftLayout;
            }
            set
            {
                base.RightToLeftLayout = value;
                this.CalendarView.RightToLeftLayout = value;
            }
        }
        #region Overrides

        /// <summary>
        /// Invokes OnOpen event.
        /// </summary>
        /// <param name="e">a <see cref="T:System.EventArgs" /> object that contains the event data.</param>
        protected override void OnOpen(EventArgs e)
        {
            base.OnOpen(e);
            // Layout is recomputed on each open, so font, dimension and button-visibility changes
            // made while closed take effect.
            RearrangeLayout();           
        }

        /// <summary>
        /// Invokes OnVisibleChanged event.
        /// </summary>
        /// <param name="e">provides data for the event</param>
        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (this.Visible)
            {
                // Being shown is another point that builds the controls if no getter has done so
                // yet.
                this.PostInitialize();

                var ownerControl = this.OwnerControl as C1DateEdit;
                if (ownerControl != null)
                {
                    // Only a DateTime owner value is pulled into the selection. Any other value,
                    // such as DBNull, leaves the current selection in place.
                    if (ownerControl.Value is DateTime)
                    {
                        var value = (DateTime)ownerControl.Value;
                        if (value != this.SelectedDate)
                        {
                            this.SelectedDate = value;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Invokes OnPostChanges event.
        /// </summary>
        /// <param name="e">a <see cref="T:System.EventArgs" /> object that contains the event data.</param>
        protected override void OnPostChanges(EventArgs e)
        {
            base.OnPostChanges(e);
            var ownerControl = OwnerControl as C1DateEdit;
            if(ownerControl!= null)
            {
                // An empty selection is proposed as DBNull.Value.
                object newValue = DBNull.Value;
                if(this.SelectedDate != CalendarSettings.NoDate)
                {
                    var selectedDate = this.SelectedDate;
                    // With RetainTimeOnDateChange and a valid DateTime owner value, the time of
                    // day is kept: an owner value at 14:30 and a newly selected day give the new
                    // day at 14:30. Otherwise the date-only value is proposed.
                    if (ownerControl.RetainTimeOnDateChange && ownerControl.NormeRelValueIsValid() && ownerControl.Value is DateTime)
                    {
                        var time = ((DateTime)ownerControl.Value).TimeOfDay;
                        selectedDate = new DateTime(selectedDate.Year, selectedDate.Month, selectedDate.Day) + time;
                    }
                    newValue = selectedDate;
                }
                ownerControl.SetProposedValue(newValue);
            }
        }
      

        /// <summary>
        /// Invokes OnKeyDown event
        /// </summary>
        /// <param name="e">a <see cref="T:System.Windows.Forms.KeyEventArgs" /> object that contains the event data.</param>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Return is withheld from the base form while the calendar view is editing. The flag
            // set here also gates KeyPress and KeyUp for the same keystroke.
            _handleKey = !(e.KeyCode == Keys.Return);
            if (!_handleKey)
            {
                _handleKey = !this.CalendarView.IsEditing;

            }
            if (_handleKey)
            {
                base.OnKeyDown(e);
            }
        }

        /// <summary>
        /// Invokes OnKeyPress event.
        /// </summary>
        /// <param name="e">a <see cref="T:System.Windows.Forms.KeyPressEventArgs" /> object that contains the event data.</param>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            if (_handleKey)
            {
                base.OnKeyPress(e);
            }
        }

        /// <summary>
        /// Invokes OnKeyUp event.
        /// </summary>
        /// <param name="e">a <see cref="T:System.Windows.Forms.KeyEventArgs" /> object that contains the event data.</param>
        protected override void OnKeyUp(KeyEventArgs e)
        {
            if (_handleKey)
            {
                base.OnKeyUp(e);
            }

            // The view receives KeyUp whether or not the form passed it to the base class.
            this.CalendarView.DoKeyUp(e.KeyCode);
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Navigation keys, plain or with Control, plus one further combination go straight to
            // the view and are reported as handled, so they do not reach a focused button or the
            // base form.
            if ((keyData >= Keys.PageUp && keyData <= Keys.Down) || (keyData >= (Keys.Control | Keys.PageUp) && keyData <= (Keys.Control | Keys.Down)) || keyData == (Keys.RButton | Keys.ShiftKey | Keys.Alt))
            {
                //proceed with PageUp,PageDown,End,Home,Left,Up,Right,Down keys, also with Ctrl.
                this.CalendarView.DoKeyDown(keyData);
            }
            else
            {
                // Return raises the owner's selected event with the current value before normal
                // command processing.
                if (keyData == Keys.Return)
                {
                    var dateEdit = this.OwnerControl as C1DateEdit;
                    if (dateEdit != null)
                    {
                        dateEdit.FireDateValueSelected(new NullableDateTimeEventArgs(this.SelectedDate, false));
                    }
                }               
                return base.ProcessCmdKey(ref msg, keyData);
            }

            // After navigation, the first selected date becomes the value, so arrow keys update
            // the owner at once without closing the form.
            var selectedDates = this.CalendarView.SelectedDates;
            if (selectedDates.Length != 0)
            {
                this.SelectedDate = selectedDates[0];
            }

            // Clears focus from the child buttons before reporting the key as handled.
            this.ActiveControl = null;
            return true;
        }

        /// <summary>
        /// ProcessMnemonic routine realization
        /// </summary>
        /// <param name="charCode"></param>
        /// <returns></returns>
        protected override bool ProcessMnemonic(char charCode)
        {
            // A mnemonic the view consumes closes the form. Otherwise the base form handles it, as
            // with the &Today and &Clear button accelerators.
            if(this.CalendarView.DoProcessMnemonic(charCode))
            {
                CloseDropDown(true);
                return true;
            }
            return base.ProcessMnemonic(charCode);
        }

        /// <summary>
        /// Calls designated event OnDeactivate.
        /// </summary>
        /// <param name="e">a <see cref="T:System.EventArgs" /> object that contains the event data.</param>
        protected override void OnDeactivate(EventArgs e)
        {
            // Deactivation is skipped while the left button is down over a text drop-down element
            // of the view, so working with that element does not trigger the base deactivation
            // handling.
            var calendarView = this.CalendarView.Controls[0] as C1.Framework.XView;
            var elem = calendarView.HitTest();
            if (MouseButtons != MouseButtons.Left || (!(elem is TextDropDownElement)))
            {
                base.OnDeactivate(e);
            }
        }

        /// <summary>
        /// Processes Windows messages.
        /// </summary>
        /// <param name="m"></param>
        [SecurityPermission(System.Security.Permissions.SecurityAction.LinkDemand, Flags=SecurityPermissionFlag.UnmanagedCode)]
        protected override void WndProc(ref Message m)
        {
            // Ignore SC_MAXIMIZE system command
            const int WM_SYSCOMMAND = 0x112;
            const int SC_MAXIMIZE = 0xF030;
            // Drops the maximize system command so the drop-down keeps its computed size; every
            // other message goes to the base form.
            if (m.Msg == WM_SYSCOMMAND && m.WParam.ToInt32() == SC_MAXIMIZE)
                return;
            base.WndProc(ref m);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The dimension handler is unhooked before the components are disposed.
            if (disposing && (this.components != null))
            {
                if (calendar != null)
                {
                    calendar.RealDimensionsChanged -= Calendar_RealDimensionsChanged;
                }
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Component design

        /// <summary>
        /// Builds the view and buttons; in this class only PostInitialize calls it.
        /// DayElementSelected and TodayElementClick both go to Calendar_DayElementSelected, so
        /// clicking today's element also selects and closes. The sizes and captions set here are
        /// provisional: RearrangeLayout resizes on open, and PostInitialize replaces the captions.
        /// </summary>
        private void InitializeComponent()
        {
            this.calendar = new C1CalendarView(false, null);
            this.btnToday = new C1Button(C1.Util.Licensing.RuntimeKey.Key);
            this.btnClear = new C1Button(C1.Util.Licensing.RuntimeKey.Key);
            ((System.ComponentModel.ISupportInitialize)(this.btnToday)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnClear)).BeginInit();
            this.SuspendLayout();
            // 
            // c1CalendarView1
            // 
            this.calendar.BeginUpdate();
            this.calendar.CaptionFormat = null;
            this.calendar.SelectionRule = SelectionRule.EnumerationSameDay;
            this.calendar.FirstDayOfWeek = System.DayOfWeek.Sunday;
            this.calendar.Location = new System.Drawing.Point(0, 0);
            this.calendar.MaxDate = new System.DateTime(9999, 12, 31, 0, 0, 0, 0);
            this.calendar.Name = "c1CalendarView1";
            this.calendar.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.calendar.Size = new System.Drawing.Size(214, 180);
            this.calendar.TabIndex = 0;
            this.calendar.MouseDown += Calendar_MouseDown;
            this.calendar.MouseUp += Calendar_MouseUp;
            this.calendar.SelectionChanged += Calendar_SelectionChanged;
            this.calendar.DayElementSelected += Calendar_DayElementSelected;
            this.calendar.TodayElementClick += Calendar_DayElementSelected;
            this.calendar.BeforeDayTooltipShow += Calendar_BeforeDayTooltipShow;
            this.calendar.DayFormatting += Calendar_DayFormatting;
            this.calendar.DisplayRangeChanged += Calendar_DisplayRangeChanged;
            this.calendar.ShowSelectedDate = true;
            this.calendar.EndUpdate();
            // 
            // btnToday
            //
            this.btnToday.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.btnToday.Location = new System.Drawing.Point(12, 144);
            this.btnToday.Name = "btnToday";
            this.btnToday.Size = new System.Drawing.Size(75, 23);
            this.btnToday.TabIndex = 1;
            this.btnToday.Text = "&Today";
            this.btnToday.UseVisualStyleBackColor = true;
            this.btnToday.Click += btnToday_Click;
            // 
            // btnClear
            //            
            this.btnClear.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.btnClear.Location = new System.Drawing.Point(113, 144);
            this.btnClear.Name = "btnClear";
            this.btnClear.Size = new System.Drawing.Size(75, 23);
            this.btnClear.TabIndex = 2;
            this.btnClear.Text = "&Clear";
            this.btnClear.UseVisualStyleBackColor = true;
            this.btnClear.Click += btnClear_Click;
            // 
            // DropDownCalendar
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(214, 180);
            this.Controls.Add(this.btnClear);
            this.Controls.Add(this.btnToday);
            this.Controls.Add(this.calendar);
            this.Name = "DropDownCalendar";
            this.Text = "DropDownCalendar";
            ((System.ComponentModel.ISupportInitialize)(this.btnToday)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnClear)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

    }

    /// <summary>
    /// Represents the event arguments before a day tooltip is shown.
    /// </summary>
    public class BeforeDayTooltipShowEventArgs : System.ComponentModel.CancelEventArgs
    {
        // str: The string that will be used as a tooltip - day content.
        /// <summary>
        /// Gets or sets the text to display.
        /// </summary>
        /// <value>The text to display.</value>
        /// <returns>
        /// A <see cref="T:System.String"/> that is the text to display.
        /// </returns>
        public string Text
        {
            get;
            set;
        } = string.Empty;

        /// <summary>
        /// Creates a new <see cref="BeforeDayTooltipShowEventArgs"/> instance.
        /// </summary>
        internal BeforeDayTooltipShowEventArgs(DateTime day)
        {
            // Day is fixed at construction; handlers can change only Text, which starts empty, and
            // the inherited Cancel flag.
            Day = day;
        }

        /// <summary>
        /// Gets the displayed date.
        /// </summary>
        /// <value>The displayed date.</value>
        /// <returns>
        /// A <see cref="DateTime"/> that contains the displayed date.
        /// </returns>
        public DateTime Day
        {
            get;
            private set;
        }
    }

    /// <summary>
    /// Represents the event arguments when the calendar control is day formatting.
    /// </summary>
    public class DayFormattingEventArgs : System.EventArgs
    {
        /// <summary>
        /// Creates a new DayFormattingEventArgs instance.
        /// </summary>
        /// <param name="day">the day for which event occurred</param>
        public DayFormattingEventArgs(DateTime day, DayStyle dayStyle)
        {
            // Day and DayStyle are set once here and are read-only to handlers.
            Day = day;
            DayStyle = dayStyle;
        }

        /// <summary>
        /// The day to create calendar grid.
        /// </summary>
        public DateTime Day { get; private set; }

        /// <summary>
        /// Returns day style.
        /// </summary>
        public DayStyle DayStyle { get; private set; }
    }
}
