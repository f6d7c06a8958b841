/*
 * Hosts a calendar view and optional Today and Clear buttons in a drop-down form for a C1DateEdit
 * owner. It passes appearance settings into the view's theme and passes picks back to the owner.
 * Setting SelectedDate is the central path: it clamps the date to the view's range, moves the view
 * to it, writes the owner's calendar settings and raises the owner's value-changed event when the
 * stored date changes. Mouse picks, both buttons, navigation keys and Return all go through that
 * setter and then raise owner events such as DateValueSelected. The flags _mouseDown,
 * _closeDropDown and _handleKey carry state between successive mouse or key events, and
 * InitHelperValues resets them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.GaldaZo;

namespace C1.Win.Calendar
{
    /// <summary>
    /// 
    /// This class represents the calendar shown in the drop-down of the C1DateEdit control.
    /// 
    /// </summary>
    public class DropDownCalendar : DropDownForm
    {
        // Paddings
        private const int c_calendarLeftRightPadding = 7; // in pixels
        private const int c_horizontalButtonsOffset = 4; // in pixels
        private const int c_verticalButtonsOffset = 5; // in pixels
        private const int c_buttonDefaultWidth = 75; // in pixels
        private const int c_spaceBetweenButtons = 5; // in pixels

        /// <summary>
        /// The view fills the whole client area; the buttons are added to Controls before it, so
        /// they sit above it in z-order and overlay the bottom strip that AdjustSizes reserves for
        /// them.
        /// </summary>
        C1CalendarView calendar;
        C1Button btnToday;
        C1Button btnClear;
        
        /// <summary>
        /// The raw inputs are kept so that setting either the annual or the monthly list can
        /// rebuild the combined array handed to the view.
        /// </summary>
        DateTime[] _annuallyBoldedDates = null;
        DateTime[] _monthlyBoldedDates = null;
        /// <summary>
        /// Layout reads these flags rather than the buttons' Visible, which reports false while the
        /// form itself is hidden.
        /// </summary>
        bool _showTodayButton = true;
        bool _showClearButton = true;
        /// <summary>
        /// Set on mouse down over the view and consumed by Calendar_DayElementSelected, so only a
        /// mouse pick closes the drop-down; _closeDropDown then defers that close until mouse up.
        /// </summary>
        bool _mouseDown = false;
        bool _closeDropDown = false;
        /// <summary>
        /// Decided in OnKeyDown and reused by OnKeyPress and OnKeyUp, so all three stages of one
        /// keystroke are either passed to the base form or withheld together.
        /// </summary>
        bool _handleKey = true;

        System.ComponentModel.IContainer components = null;

        #region Constructors and cleanup
        /// <summary>
        /// Hooks RealDimensionsChanged only after InitializeComponent has created the view, then
        /// replaces the designer's button captions with localized strings.
        /// </summary>
        public DropDownCalendar()
			: base()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

            if (calendar != null)
                calendar.RealDimensionsChanged += new EventHandler(Calendar_RealDimensionsChanged);

            // Set the Strings for the buttons
            btnToday.Text = Localization.Strings.CalendarUIStrings.Today;
            btnClear.Text = Localization.Strings.CalendarUIStrings.Clear;
		}

        /// <summary>
        /// Detaches the dimensions handler only when disposing with a non-null components
        /// container, and does so before releasing that container.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                if (calendar != null)
                    calendar.RealDimensionsChanged -= new EventHandler(Calendar_RealDimensionsChanged);
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the view with an initial 214x180 size that AdjustSizes later replaces; both day
        /// selection and a click on the today element go to the same selection handler.
        /// </summary>
        private void InitializeComponent()
        {
            this.calendar = new C1CalendarView(false);
            this.btnToday = new C1Button(C1.Util.Licensing.RuntimeKey.Key);
            this.btnClear = new C1Button(C1.Util.Licensing.RuntimeKey.Key);
            ((System.ComponentModel.ISupportInitialize)(this.btnToday)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnClear)).BeginInit();
            this.SuspendLayout();
            // 
            // calendar
            // 
            this.calendar.CaptionFormat = null;
            this.calendar.SelectionRule = C1.CalendarView.SelectionRule.EnumerationSameDay;
            this.calendar.FirstDayOfWeek = System.DayOfWeek.Sunday;
            this.calendar.Location = new Point(0, 0);
            this.calendar.MaxDate = new DateTime(9999, 12, 31, 0, 0, 0, 0);
            this.calendar.Name = "c1CalendarView1";
            this.calendar.ScrollBars = ScrollBars.None;
            this.calendar.Size = new Size(214, 180);
            this.calendar.TabIndex = 0;
            this.calendar.MouseDown += new MouseEventHandler(this.Calendar_MouseDown);
            this.calendar.MouseUp += new MouseEventHandler(this.Calendar_MouseUp);
            this.calendar.DayElementSelected += new EventHandler(this.Calendar_DayElementSelected);
            this.calendar.TodayElementClick += new EventHandler(this.Calendar_DayElementSelected);
            this.calendar.BeforeDayTooltipShow += new EventHandler<BeforeDayTooltipShowEventArgs>(this.Calendar_BeforeDayTooltipShow);
            this.calendar.DayFormatting += new EventHandler<DayFormattingEventArgs>(this.Calendar_DayFormatting);
            // 
            // btnToday
            // 
            this.btnToday.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.btnToday.Location = new Point(12, 144);
            this.btnToday.Name = "btnToday";
            this.btnToday.Size = new Size(c_buttonDefaultWidth, 23);
            this.btnToday.TabIndex = 1;
            this.btnToday.Text = "&Today";
            this.btnToday.UseVisualStyleBackColor = true;
            this.btnToday.Click += new EventHandler(this.btnToday_Click);
            // 
            // btnClear
            // 
            this.btnClear.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.btnClear.Location = new Point(113, 144);
            this.btnClear.Name = "btnClear";
            this.btnClear.Size = new Size(c_buttonDefaultWidth, 23);
            this.btnClear.TabIndex = 2;
            this.btnClear.Text = "&Clear";
            this.btnClear.UseVisualStyleBackColor = true;
            this.btnClear.Click += new EventHandler(this.btnClear_Click);
            // 
            // DropDownCalendar
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(214, 180);
            this.Controls.Add(this.btnClear);
            this.Controls.Add(this.btnToday);
            this.Controls.Add(this.calendar);
            this.Name = "DropDownCalendar";
            this.Text = "DropDownCalendar";
            ((System.ComponentModel.ISupportInitialize)(this.btnToday)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnClear)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion Constructors and cleanup

        #region Event handlers

        /// <summary>
        /// Reports the first and last days now shown to the owner whenever the view's layout
        /// changes which months are visible.
        /// </summary>
        private void Calendar_RealDimensionsChanged(object sender, EventArgs e)
        {
            C1DateEdit c1CalendarEdit = OwnerControl as C1DateEdit;
            c1CalendarEdit.SetFirstLastMonth(FirstMonth, LastMonth);
        }
        #endregion Event handlers

        #region Properties
        internal int CurrentMonthDisplayOffset
        {
            set { calendar.CurrentMonthDisplayOffset = value; }
        }

        /// <summary>
        /// Applies one visual style to both buttons; the view's look comes from its theme instead.
        /// </summary>
        internal VisualStyle VisualStyle
        {
            set 
            {
                btnToday.VisualStyle = value;
                btnClear.VisualStyle = value;
            }
        }

        /// <summary>
        /// Narrowing the range can exclude today, so the Today button's enabled state is recomputed
        /// after the view takes the new bound.
        /// </summary>
        internal DateTime MinDate
        {
            set
            {
                calendar.MinDate = value;
                // need to check if the button should be enabled
                btnToday.Enabled = ShouldEnableTodayButton();
            }
        }

        /// <summary>
        /// Same recheck as MinDate, because a new upper bound can also put today out of range.
        /// </summary>
        internal DateTime MaxDate
        {
            set
            {
                calendar.MaxDate = value;
                // need to check if the button should be enabled
                btnToday.Enabled = ShouldEnableTodayButton();
            }
        }

        internal bool ShowToolTips
        {
            set
            {
                calendar.ShowToolTips = value;
            }
        }

        /// <summary>
        /// Reads back from the view's theme, while the setter also updates the form so the area
        /// around the view matches.
        /// </summary>
        public override Color BackColor
        {
            get { return calendar.Theme.Common.BackColor; }
            set
            {
                calendar.Theme.Common.BackColor = value;
                base.BackColor = value;
            }
        }

        internal Image BackImage
        {
            get { return calendar.Theme.Common.BackImage; }
            set { calendar.Theme.Common.BackImage = value; }
        }

        internal C1.Framework.ImageScaling BackImageScaling
        {
            get { return calendar.Theme.Common.BackImageScaling; }
            set { calendar.Theme.Common.BackImageScaling = value; }
        }

        internal Color BorderColor
        {
            set { calendar.Theme.Common.BorderColor = value; }
        }

        /// <summary>
        /// Only ordinary and weekend day text take this color; the other day states keep their
        /// theme colors.
        /// </summary>
        public override Color ForeColor
        {
            get { return base.ForeColor; }
            set
            {
                calendar.Theme.Day.Ordinary.ForeColor = value;
                calendar.Theme.Day.Weekend.ForeColor = value;
                base.ForeColor = value;
            }
        }

        internal Color SelectionForeColor
        {
            set { calendar.Theme.Day.Selected.ForeColor = value; }
        }

        internal Color SelectionBackColor
        {
            set { calendar.Theme.Day.Selected.BackColor = value; }
        }

        internal Color LineColor
        {
            set 
            {
                calendar.Theme.Titles.Day.BorderColor = value;
                calendar.Theme.Titles.Week.BorderColor = value;
            }
        }

        internal Color ArrowColor
        {
            set
            {
                // Both the normal and the hot state of each arrow get the color, so hovering does
                // not change it.
                calendar.Theme.NavigationButtons.ArrowPrevious.ForeColor = value;
                calendar.Theme.NavigationButtons.ArrowPrevious.Hot.ForeColor = value;
                calendar.Theme.NavigationButtons.ArrowNext.ForeColor = value;
                calendar.Theme.NavigationButtons.ArrowNext.Hot.ForeColor = value;
            }
        }

        internal Color TodayBorderColor
        {
            set { calendar.Theme.Day.Today.BorderColor = value; }
        }

        internal Color TrailingForeColor
        {
            set { calendar.Theme.Day.Trail.ForeColor = value; }
        }

        internal Color DayNamesColor
        {
            set { calendar.Theme.Titles.Day.ForeColor = value; }
        }

        internal Color TitleBackColor
        {
            set { calendar.Theme.Titles.Month.BackColor = value; }
        }

        internal Color TitleForeColor
        {
            set { calendar.Theme.Titles.Month.ForeColor = value; }
        }

        /// <summary>
        /// The getter reads the owner's calendar settings, not the view, and gives NoDate when
        /// there is no C1DateEdit owner.
        /// </summary>
        internal DateTime SelectedDate
        {
            get 
            {
                C1DateEdit _ownerControl = this.OwnerControl as C1DateEdit;
                if (_ownerControl != null && _ownerControl.Calendar != null)
                    return _ownerControl.Calendar.SelectedDate;
                else
                    return CalendarSettings.NoDate;
            }
            set
            {
                // Clamped to the view's range; NoDate passes through untouched and an in-range
                // date loses its time part.
                DateTime date = AdjustDateForMinMax(value);
                DateTime today = DateTime.Now.Date;
                DateTime firstMonth = this.FirstMonth;
                DateTime lastMonth = this.LastMonth;
                DateTime[] dates = calendar.SelectedDates;

                // PickDay runs only when the view does not already show exactly one selected day
                // that equals the target (today when clearing) and lies inside the visible range;
                // otherwise the view is left as it is.
                if (dates == null || dates.Length != 1 ||
                    (date != CalendarSettings.NoDate && (dates[0].Date != date || firstMonth > date || lastMonth < date)) ||
                    (date == CalendarSettings.NoDate && (dates[0].Date != today || firstMonth > today || lastMonth < today)))
                {
                    // Clearing still picks today in the view, so the view highlights today after a
                    // clear.
                    if (value != CalendarSettings.NoDate)
                        calendar.PickDay(date);
                    else
                        calendar.PickDay(today);
                }

                C1DateEdit c1CalendarEdit = OwnerControl as C1DateEdit;
                if (c1CalendarEdit != null && c1CalendarEdit.Calendar != null)
                {
                    // The comparison uses the value the settings object holds after assignment, so
                    // a set that leaves it unchanged raises no DateValueChanged; the args are
                    // flagged null when the stored date is NoDate.
                    DateTime oldValue = c1CalendarEdit.Calendar.SelectedDate;
                    c1CalendarEdit.Calendar.SelectedDate = date;
                    if (oldValue != c1CalendarEdit.Calendar.SelectedDate)
                        c1CalendarEdit.FireDateValueChanged(new NullableDateTimeEventArgs(c1CalendarEdit.Calendar.SelectedDate, c1CalendarEdit.Calendar.SelectedDate == CalendarSettings.NoDate));
                    c1CalendarEdit.SetFirstLastMonth(FirstMonth, LastMonth);
                }
            }
        }

        internal Size CalendarDimensions
        {
            set
            {
                // Width is the number of month columns and Width*Height the total number of
                // months; for 3x2 the view shows 6 months in at most 3 columns. Nothing is set
                // when both already match.
                int calendarDimensions = value.Width * value.Height;

                if (calendar.CalendarDimensions != calendarDimensions || calendar.MaxColumns != value.Width)
                {
                    calendar.CalendarDimensions = calendarDimensions;
                    calendar.MaxColumns = value.Width;
                }
            }
        }

        internal System.Windows.Forms.Day FirstDayOfWeek
        {
            set
            {
                // Forms Day numbers Monday as 0 through Sunday as 6, while DayOfWeek numbers
                // Sunday as 0, so adding one modulo 7 converts them: Monday 0 becomes 1 (Monday)
                // and Sunday 6 becomes 0. Default takes the current culture's first day.
                if (value == System.Windows.Forms.Day.Default)
                {
                    calendar.FirstDayOfWeek = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek;
                }
                else
                    calendar.FirstDayOfWeek = (System.DayOfWeek)(((int)value + 1) % 7);
            }
        }

        internal string CaptionFormat
        {
            set { calendar.CaptionFormat = value; }
        }

        internal int DayNameLength
        {
            set { calendar.DayNameLength = value; }
        }

        internal int TitleHeight
        {
            set
            {
                // Turns a requested title height into equal top and bottom margins around the
                // month title's padding and font height.
                UI.MonthTitleStyle ts = calendar.Theme.Titles.Month;

                int textHeight = 0;
                if (ts.Font != null)
                    textHeight = ts.Font.Height;

                // For a height of 30, padding of 2 and 2 and a 16-pixel font, 10 pixels remain and
                // each margin becomes 5; integer division drops an odd pixel.
                int verticalBorderSum = (value - ts.Padding.Top - ts.Padding.Bottom - textHeight);
                int vertialMargin = verticalBorderSum / 2;
                // A negative margin leaves the margins unchanged, so a height well below padding
                // plus text has no effect.
                if (vertialMargin >= 0)
                    ts.Margins = new C1.Framework.Thickness(ts.Margins.Left, vertialMargin, ts.Margins.Right, vertialMargin);
            }
        }
        public override Font Font
        {
            get { return base.Font; }
            set
            {
                
                // All plain day states share the font; bolded days get a separate bold copy that
                // keeps the font's other style bits.
                calendar.Theme.Day.Ordinary.Font = value;
                calendar.Theme.Day.Today.Font = value;
                calendar.Theme.Day.Selected.Font = value;
                calendar.Theme.Day.Disabled.Font = value;
                calendar.Theme.Day.Trail.Font = value;
                calendar.Theme.Day.Weekend.Font = value;
                
                calendar.Theme.Day.Bolded.Font = new Font(value, value.Style | FontStyle.Bold);
                
                base.Font = value;
            }
        }

        internal Font TitleFont
        {
            set { calendar.Theme.Titles.Month.Font = value; }
        }

        internal Font WeekNumbersFont
        {
            set { calendar.Theme.Titles.Week.Font = value; }
        }

        internal Font DayNamesFont
        {
            set { calendar.Theme.Titles.Day.Font = value; }
        }

        internal DateTime[] BoldedDates
        {
            set { calendar.BoldedDates = value; }
        }

        internal DateTime[] AnnuallyBoldedDates
        {
            set 
            {
                // Each setter stores its list and rebuilds the merged array, so the annual and
                // monthly lists can be set in either order.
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
            set { calendar.DisabledDates = value; }
        }
  
        internal bool ShowToday
        {
            set 
            {
                if (calendar.ShowToday != value)
                {
                    calendar.ShowToday = value;
                }
            }
        }

        internal bool ShowTodayCircle
        {
            // True gives the today cell a one-pixel border, false gives it none.
            set { calendar.Theme.Day.Today.Border = (C1.Framework.Thickness)(value ? 1 : 0); }
        }

        internal bool ShowTodayButton
        {
            set
            {
                // Only visibility changes here; positions and form height are updated by the next
                // AdjustSizes or RearrangeLayout.
                if (_showTodayButton != value)
                {
                    _showTodayButton = value;
                    btnToday.Visible = value;
                }
            }
        }

        internal bool ShowClearButton
        {
            set 
            {
                if (_showClearButton != value)
                {
                    _showClearButton = value;
                    btnClear.Visible = value;
                }
            }
        }

        internal string TodayText
        {
            set
            {
                // The same text becomes the button caption and the prefix of the view's today
                // format.
                btnToday.Text = value;
                calendar.TodayFormat = value + ": {}";
            }
        }

        internal string ClearText
        {
            set { btnClear.Text = value; }
        }

        internal System.Globalization.CalendarWeekRule CalendarWeekRule
        {
            set 
            { 
                calendar.CalendarWeekRule = value; 
            }
        }

        internal bool ShowWeekNumbers
        {
            set 
            { 
                calendar.ShowWeekNumbers = value; 
            }
        }

        internal System.Globalization.CultureInfo CurrentCulture
        {
            set { calendar.CurrentCulture = value; }
        }

        internal System.Globalization.Calendar Calendar
        {
            set { calendar.Calendar = value; }
        }

        internal bool TitleNavigation
        {
            get { return calendar.TitleNavigation; }
            set { calendar.TitleNavigation = value; }
        }

        #endregion Properties

        #region internal methods
        /// <summary>
        /// Merges the annual dates as given with every monthly date expanded into one date per
        /// month of that date's own year, and hands the result to the view as annually bolded
        /// dates.
        /// </summary>
        internal void AddAnnuallyAndMonthlyBoldedDates()
        {
            List<DateTime> allBoldedDates = new List<DateTime>();
            if (_annuallyBoldedDates != null)
                allBoldedDates.AddRange(_annuallyBoldedDates);
            if (_monthlyBoldedDates != null)
            {
                // The outer loop is the month, so the list is grouped by month and holds up to 12
                // entries for each monthly date.
                for (int i = 1; i <= 12; i++)
                {
                    for (int j = 0; j < _monthlyBoldedDates.Length; j++)
                    {
                        DateTime date = _monthlyBoldedDates[j];

                        DateTime? tempDate = null;
                        // months that never have this day are skipped
                        if (date.Day <= 29 || date.Day <= DateTime.DaysInMonth(date.Year, i))
                        {
                            // if false, then(date.Day == 29 && i == 2 && !DateTime.IsLeapYear(date.Year)
                            if (!(date.Day == 29 && i == 2 && !DateTime.IsLeapYear(date.Year)))
                                tempDate = new DateTime(date.Year, i, date.Day, date.Hour, date.Minute, date.Second, date.Millisecond);
                            else
                            {
                                // Day 29 in February of a non-leap year moves to the next leap
                                // year, so a monthly day 29 still gets a February entry on a real
                                // February 29.
                                int year = date.Year;
                                while (!DateTime.IsLeapYear(year))
                                    year++;
                                tempDate = new DateTime(year, i, date.Day, date.Hour, date.Minute, date.Second, date.Millisecond);
                            }
                        }
                        if (tempDate != null)
                            allBoldedDates.Add(tempDate.Value);
                    }
                }
            }
            // Replaces the view's whole annual list on each call; a null annual or monthly list
            // just contributes nothing.
            calendar.AnnuallyBoldedDates = allBoldedDates.ToArray();
        }

        #endregion internal methods
        #region Private methods

        void Calendar_MouseDown(object sender, MouseEventArgs e)
        {
            _mouseDown = true;
        }
        void Calendar_DayFormatting(object sender, DayFormattingEventArgs e)
        {
            C1DateEdit _ownerControl = OwnerControl as C1DateEdit;
            if (_ownerControl != null)
                _ownerControl.FireDayFormatting(e);
        }
        void Calendar_BeforeDayTooltipShow(object sender, BeforeDayTooltipShowEventArgs e)
        {
            C1DateEdit _ownerControl = OwnerControl as C1DateEdit;
            if (_ownerControl != null)
                _ownerControl.FireBeforeDayTooltipShow(e);
        }
        /// <summary>
        /// Acts only while a mouse press is in progress, so selection changes driven by keys leave
        /// the drop-down open; the press flag is cleared either way.
        /// </summary>
        void Calendar_DayElementSelected(object sender, EventArgs e)
        {
            if (_mouseDown)
            {
                DateTime[] dates = calendar.SelectedDates;

                if (dates.Length > 0)
                {
                    // Routes the first selected day through SelectedDate, which clamps it and
                    // updates the owner before DateValueSelected is raised.
                    SelectedDate = dates[0];
                    C1DateEdit _ownerControl = OwnerControl as C1DateEdit;
                    if (_ownerControl != null)
                    {
                        _ownerControl.FireDateValueSelected(new NullableDateTimeEventArgs(SelectedDate, false));
                        _ownerControl.SetFirstLastMonth(FirstMonth, LastMonth);
                    }
                }

                // The close is deferred to Calendar_MouseUp, which closes only if this flag was
                // set during the same press and then clears it.
                _closeDropDown = true;
            }

            _mouseDown = false;
        }
        void Calendar_MouseUp(object sender, MouseEventArgs e)
        {
            _mouseDown = false;
            if (_closeDropDown)
                base.CloseDropDown(true);
            _closeDropDown = false;
        }

        void btnToday_Click(object sender, EventArgs e)
        {
            // Today is the date part of the local clock. The owner events fire after the close,
            // and DateValueSelected reads the date back from the owner's settings.
            DateTime selDate = DateTime.Now.Date;
            SelectedDate = selDate;
            base.CloseDropDown(true);
            C1DateEdit _ownerControl = OwnerControl as C1DateEdit;
            if (_ownerControl != null)
            {
                _ownerControl.FireTodayButtonClick(e);
                _ownerControl.FireDateValueSelected(new NullableDateTimeEventArgs(SelectedDate, false));
            }
        }

        void btnClear_Click(object sender, EventArgs e)
        {
            // Clearing stores NoDate while the view itself re-picks today; DateValueSelected is
            // raised with its null flag set.
            SelectedDate = CalendarSettings.NoDate;
            base.CloseDropDown(true);
            C1DateEdit _ownerControl = OwnerControl as C1DateEdit;
            if (_ownerControl != null)
            {
                _ownerControl.FireClearButtonClick(e);
                _ownerControl.FireDateValueSelected(new NullableDateTimeEventArgs(SelectedDate, true));
            }
        }

        internal void InitHelperValues()
        {
            // Resets the per-interaction flags so that a press or keystroke left unfinished does
            // not carry into the next use.
            _mouseDown = false;
            _closeDropDown = false;
            _handleKey = true;
        }

        internal void RearrangeLayout()
        {
            // Order matters: RearrangeButtons places the buttons using the form size that
            // AdjustSizes has just set.
            AdjustSizes();
            RearrangeButtons();
        }

        internal void ResetCalendarTheme()
        {
            // Reset restores the theme defaults, and the fixed day paddings are then applied
            // again.
            calendar.Theme.Reset();
            SetDefaultDaysPadding();
        }

        private void SetDefaultDaysPadding()
        {
            // Gives all seven day styles the same padding.
            calendar.Theme.Day.Bolded.Padding = new C1.Framework.Thickness(9, 1, 4, 1);
            calendar.Theme.Day.Disabled.Padding = new C1.Framework.Thickness(9, 1, 4, 1);
            calendar.Theme.Day.Ordinary.Padding = new C1.Framework.Thickness(9, 1, 4, 1);
            calendar.Theme.Day.Selected.Padding = new C1.Framework.Thickness(9, 1, 4, 1);
            calendar.Theme.Day.Today.Padding = new C1.Framework.Thickness(9, 1, 4, 1);
            calendar.Theme.Day.Trail.Padding = new C1.Framework.Thickness(9, 1, 4, 1);
            calendar.Theme.Day.Weekend.Padding = new C1.Framework.Thickness(9, 1, 4, 1);
        }

        private void AdjustSizes()
        {
            // First set the button's sizes
            Size btnTodayPreferredSize = btnToday.GetPreferredSize(Size.Empty);
            Size btnClearPreferredSize = btnClear.GetPreferredSize(Size.Empty);

            // Both buttons are sized to the larger preferred width and height, so they always
            // match each other.
            int btnsWidth = Math.Max(btnTodayPreferredSize.Width, btnClearPreferredSize.Width);
            int btnsHeight = Math.Max(btnTodayPreferredSize.Height, btnClearPreferredSize.Height);

            btnToday.Size = new Size(btnsWidth, btnsHeight);
            btnClear.Size = new Size(btnsWidth, btnsHeight);

            // AutoSize is on only while measuring, so GetPreferredSize returns the view's natural
            // size; it is then turned off so the explicit size set below holds.
            calendar.AutoSize = true;
            Size calendarSize = calendar.GetPreferredSize(Size.Empty);
            calendar.AutoSize = false;

            // Example: a view preferring 200x160 with 23-pixel buttons gives 200+14 = 214 wide and
            // 160+23+5 = 188 high; with neither button shown the height stays 160.
            int formWidth = calendarSize.Width + 2 * c_calendarLeftRightPadding;
            int formHeight = calendarSize.Height;

            if (_showTodayButton || _showClearButton)
                formHeight += btnsHeight + c_verticalButtonsOffset;
            
            // The view gets the full form size including the button row, and the client area is
            // made to match it.
            calendar.Size = new Size(formWidth, formHeight);
            ClientSize = calendar.Size;
        }

        private void RearrangeButtons()
        {
            // Centers the visible buttons horizontally, never closer than 4 pixels to the left
            // edge, and places them 5 pixels above the form's bottom.
            if (_showTodayButton && _showClearButton)
            {
                // For a width of 214 and two 75-pixel buttons: (214-75-75-5)/2 = 29, so the left
                // button starts at 29 and the right one at 29+75+5 = 109.
                int horizontalOffset = (Width - btnToday.Width - btnClear.Width - c_spaceBetweenButtons) / 2;
                if (horizontalOffset < c_horizontalButtonsOffset)
                    horizontalOffset = c_horizontalButtonsOffset;
                int verticalOffset = (Height - btnToday.Height - c_verticalButtonsOffset);

                // Right-to-left swaps the buttons so Clear is on the left; with
                // RightToLeft.Inherit neither branch runs and the buttons keep their positions.
                if (RightToLeft == RightToLeft.No)
                {
                    btnToday.Location = new Point(horizontalOffset, verticalOffset);
                    btnClear.Location = new Point(horizontalOffset + btnToday.Width + c_spaceBetweenButtons, verticalOffset);
                }
                else if (RightToLeft == RightToLeft.Yes)
                {
                    btnClear.Location = new Point(horizontalOffset, verticalOffset);
                    btnToday.Location = new Point(horizontalOffset + btnClear.Width + c_spaceBetweenButtons, verticalOffset);
                }
            }
            else if (_showTodayButton)
            {
                int horizontalOffset = (Width - btnToday.Width) / 2;
                if (horizontalOffset < c_horizontalButtonsOffset)
                    horizontalOffset = c_horizontalButtonsOffset;
                int verticalOffset = (Height - btnToday.Height - c_verticalButtonsOffset);
                btnToday.Location = new Point(horizontalOffset, verticalOffset);
            }
            else if (_showClearButton)
            {
                int horizontalOffset = (Width - btnClear.Width) / 2;
                if (horizontalOffset < c_horizontalButtonsOffset)
                    horizontalOffset = c_horizontalButtonsOffset;
                int verticalOffset = (Height - btnClear.Height - c_verticalButtonsOffset);
                btnClear.Location = new Point(horizontalOffset, verticalOffset);
            }
        }

        /// <summary>
        /// Overriden to handle the PostChanges event.
        /// </summary>
        /// <param name="e">An <see cref="T:System.EventArgs"/> that contains the event data.</param>
        protected override void OnPostChanges(EventArgs e)
        {
            base.OnPostChanges(e);
            // Proposes DBNull to the owner for NoDate, otherwise the selected date, with the
            // owner's current time of day carried over when allowed.
            C1DateEdit _ownerControl = OwnerControl as C1DateEdit;
            if (_ownerControl != null)
            {
                object value = DBNull.Value;
                if (SelectedDate != CalendarSettings.NoDate)
                {
                    DateTime newDate = SelectedDate;
                    // When the owner keeps time on date change and holds a valid DateTime, a value
                    // at 14:30 combined with a newly picked day becomes that day at 14:30.
                    if (_ownerControl.RetainTimeOnDateChange &&
                        _ownerControl.NormeRelValueIsValid() &&
                        (_ownerControl).Value is DateTime)
                    {
                        TimeSpan time = ((DateTime)(((C1TextBox)_ownerControl).Value)).TimeOfDay;
                        newDate = new DateTime(newDate.Year, newDate.Month, newDate.Day) + time;
                    }

                    value = newDate;
                }
                ((C1TextBox)OwnerControl).SetProposedValue(value);
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Return is withheld from the base form only while the view reports IsEditing; every
            // other key passes through.
            _handleKey = e.KeyCode != Keys.Return;

            if (!_handleKey)
                _handleKey = !calendar.IsEditing;

            if (_handleKey)
                base.OnKeyDown(e);
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            if (_handleKey)
                base.OnKeyPress(e);
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            if (_handleKey)
                base.OnKeyUp(e);

            // The view receives every key-up, whether or not the base form did.
            calendar.DoKeyUp(e.KeyCode);
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Arrow, PageUp, PageDown, Home and End keys, alone or with Ctrl, and Alt+Menu go to
            // the view and are consumed; the selection is then synced from the view's first
            // selected date.
            switch (keyData)
            {
                case Keys.PageUp:
                case Keys.PageDown:
                case Keys.Home:
                case Keys.End:
                case Keys.Up:
                case Keys.Down:
                case Keys.Left:
                case Keys.Right:
                case Keys.Control | Keys.PageUp:
                case Keys.Control | Keys.PageDown:
                case Keys.Control | Keys.Home:
                case Keys.Control | Keys.End:
                case Keys.Control | Keys.Up:
                case Keys.Control | Keys.Down:
                case Keys.Control | Keys.Left:
                case Keys.Control | Keys.Right:
                case Keys.Alt | Keys.Menu:
                    calendar.DoKeyDown(keyData);
                    {
                        DateTime[] dates = calendar.SelectedDates;
                        if (dates.Length > 0)
                            SelectedDate = dates[0];

                        // Clearing ActiveControl takes focus off the child controls after each
                        // navigation key.
                        ActiveControl = null;
                    }

                    return true;
                // Return raises DateValueSelected with the current date and then continues to the
                // base handling.
                case Keys.Return:
                    {
                        C1DateEdit _ownerControl = OwnerControl as C1DateEdit;
                        if (_ownerControl != null)
                            _ownerControl.FireDateValueSelected(new NullableDateTimeEventArgs(SelectedDate, false));
                    }
                    return base.ProcessCmdKey(ref msg, keyData);
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        protected override bool ProcessMnemonic(char charCode)
        {
            // The view gets the first chance at a mnemonic; if it handles it, the drop-down closes
            // and the base form never sees the character.
            bool processed = calendar.DoProcessMnemonic(charCode);
            if (processed)
            {
                CloseDropDown(true);
                return true;
            }
            else
                return base.ProcessMnemonic(charCode);
        }

        protected override void OnDeactivate(EventArgs e)
        {
            C1.Framework.XView grd = calendar.Controls[0] as C1.Framework.XView;
            C1.Framework.Element e2 = grd.HitTest();
            // Deactivation is ignored while the left button is held over a text drop-down element
            // of the view, so pressing such an element does not close the drop-down.
            bool doNotClose = (Control.MouseButtons == MouseButtons.Left && e2 is C1.Win.Calendar.UI.TextDropDownElement);

            if (!doNotClose)
                base.OnDeactivate(e);
        }

        [System.Security.Permissions.SecurityPermission(
          System.Security.Permissions.SecurityAction.LinkDemand,
          Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
        protected override void WndProc(ref Message m)
        {
            // Swallows the system Move command, so the drop-down cannot be moved through the
            // window menu; all other messages go to the base.
            const int WM_SYSCOMMAND = 0x0112;
            const int SC_MOVE = 0xF010;
            switch (m.Msg)
            {
                case WM_SYSCOMMAND:
                    int command = m.WParam.ToInt32();
                    switch (command)
                    {
                        case SC_MOVE:
                            return;
                    }
                    break;
            }
            base.WndProc(ref m);
        }

        protected override void OnOpen(EventArgs e)
        {
            base.OnOpen(e);
            // Sizes are recomputed on every open, after the base open logic has run.
            AdjustSizes();
        }

        private bool ShouldEnableTodayButton()
        {
            DateTime today = DateTime.Now.Date;
            // Compares date parts only, so today counts as in range on the boundary days
            // themselves.
            return calendar.MinDate.Date <= today && today <= calendar.MaxDate.Date;
        }

        internal DateTime FirstMonth
        {
            // These report the first and last days the view now shows, which are passed to the
            // owner's SetFirstLastMonth.
            get { return calendar.FirstDay; }
        }

        internal DateTime LastMonth
        {
            get { return calendar.LastDay; }
        }

        private DateTime AdjustDateForMinMax(DateTime value)
        {
            // A bound is returned as the view stores it, time included, while an in-range value is
            // cut to its date.
            if (value == CalendarSettings.NoDate)
                return value;
            else if (value < calendar.MinDate)
                return calendar.MinDate;
            else if (value > calendar.MaxDate)
                return calendar.MaxDate;
            else return value.Date;
        }

        public override bool RightToLeftLayout
        {
            get
            {
                // Reads from the view; the setter mirrors the value to both the form and the view.
                return calendar.RightToLeftLayout;
            }
            set
            {
                base.RightToLeftLayout = value;
                calendar.RightToLeftLayout = value;
            }
        }
        #endregion Private methods
    }

}
