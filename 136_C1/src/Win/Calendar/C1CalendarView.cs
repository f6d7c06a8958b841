using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;

using C1.Framework;
using C1.CalendarView;
using C1.Win.Calendar.Localization;
using static C1.Win.Calendar.Localization.Strings;
using C1.Win.Calendar.UI;

namespace C1.Win.Calendar
{
    [C1Description("C1CalendarView", "Provides a user interface to select date (or dates) interactively and provides quick navigation through months and years.")]
    [ToolboxItem(true), ToolboxBitmap(typeof(C1CalendarView), "C1CalendarView.png")]
    [Designer("C1.Win.Calendar.Design.C1CalendarViewDesigner, C1.Win.Calendar.4.Design")]
    [C1.Util.Licensing.C1AboutName("C1.Win.Calendar.C1CalendarView")]
    [System.ComponentModel.LicenseProvider(typeof(System.ComponentModel.LicenseProvider))]
    public partial class C1CalendarView : Control, C1.Win.C1Themes.Shared.IC1ThemeControl
    {
        //Models
        private CalendarModel _calendarModel;
        private CalendarViewModel _calendarViewModel;

        //Ui
        private XView _xView;
        private CalendarElement _calendarElement;
        private CalendarController _calendarController;
        private DayViewModel _dayViewModel;
        private CalendarThemeProvider _themeProvider;

        #region public events
        [C1Description("C1CalendarView.DayFormatting", "Occurs before applying styles to a day.")]
        [C1Category("Behavior")]
        public event EventHandler<DayFormattingEventArgs> DayFormatting;
        
        /// <summary>
        /// Called before the day is rendering on <see cref="C1CalendarView"/>.
        /// <para>
        /// Note that after this event is called, the <see cref="C1CalendarView"/> assigns calendar day class with
        /// appropriate style namees and then applies style.
        /// </para>
        /// </summary>
        /// <param name="e"><see cref="DayFormattingEventArgs"/></param>
        protected void OnDayFormatting(DayFormattingEventArgs e)
        {
            if (DayFormatting != null)
            {
                DayFormatting(this, e);
            }
        }

        [C1Description("C1CalendarView.BeforeDayTooltipShow", "Occurs before the day tooltip is shown.")]
        [C1Category("Behavior")]
        public event EventHandler<BeforeDayTooltipShowEventArgs> BeforeDayTooltipShow;
        protected void OnBeforeDayTooltipShow(BeforeDayTooltipShowEventArgs e)
        {
            if (BeforeDayTooltipShow != null)
            {
                BeforeDayTooltipShow(this, e);
            }
        }

        [C1Description("C1CalendarView.StylesChanged", "Occurs when calendar theme changed.")]
        [C1Category("Appearance")]
        public event EventHandler StylesChanged;
        protected void OnThemeChanged(EventArgs e)
        {
            if (StylesChanged != null)
            {
                StylesChanged(this, e);
            }
        }
        internal void RaiseThemeChanged()
        {
            OnThemeChanged(EventArgs.Empty);
        }

        [C1Description("C1CalendarView.SelectionChanged", "Fired when the range of selected days is changed.")]
        [C1Category("Selection")]
        public event EventHandler SelectionChanged;
        protected void OnSelectionChanged(EventArgs e)
        {
            if (SelectionChanged != null)
            {
                SelectionChanged(this, e);
            }
        }
        internal void RiseSelectionChanged()
        {
            OnSelectionChanged(EventArgs.Empty);
        }

        [C1Description("C1CalendarView.RightToLeftLayoutChanged", "Fired when the RightToLeftLayout property is changed.")]
        [C1Category("Misc")]
        public event EventHandler RightToLeftLayoutChanged;
        protected void OnRightToLeftLayoutChanged(EventArgs e)
        {
            if (RightToLeftLayoutChanged != null)
            {
                RightToLeftLayoutChanged(this, e);
            }
        }
        internal void RiseRightToLeftLayoutChanged()
        {
            OnRightToLeftLayoutChanged(EventArgs.Empty);
        }

        internal event EventHandler RealDimensionsChanged;
        internal void OnRealDimensionsChanged(EventArgs e)
        {
            if (RealDimensionsChanged != null)
            {
                RealDimensionsChanged(this, e);
            }
        }
        internal void RiseRealDimensionsChanged()
        {
            OnRealDimensionsChanged(EventArgs.Empty);
        }

        internal event EventHandler DayElementSelected;
        private void OnDayElementSelected()
        {
            if (DayElementSelected != null)
            {
                DayElementSelected(this, EventArgs.Empty);
            }
        }

        internal event EventHandler TodayElementClick;
        private void OnTodayElementClick()
        {
            if (TodayElementClick != null)
            {
                TodayElementClick(this, EventArgs.Empty);
            }
        }

        [C1Description("C1CalendarView.DropDownOpening", "Occurs as a dropdown component is opening.")]
        [C1Category("Behavior")]
        public event EventHandler DropDownOpening;
        protected void OnDropDownOpening(EventArgs e)
        {
            if (DropDownOpening != null)
                DropDownOpening(this, e);
        }
        internal void RiseDropDownOpening()
        {
            OnDropDownOpening(EventArgs.Empty);
        }

        [C1Description("C1CalendarView.DropDownOpened", "Occurs after a dropdown component is opened.")]
        [C1Category("Behavior")]
        public event EventHandler DropDownOpened;
        protected void OnDropDownOpened(EventArgs e)
        {
            if (DropDownOpened != null)
                DropDownOpened(this, e);
        }
        internal void RiseDropDownOpened()
        {
            OnDropDownOpened(EventArgs.Empty);
        }

        [C1Description("C1CalendarView.DropDownClosing", "Occurs as a dropdown component is closing.")]
        [C1Category("Behavior")]
        public event EventHandler DropDownClosing;
        protected void OnDropDownClosing(EventArgs e)
        {
            if (DropDownClosing != null)
                DropDownClosing(this, e);
        }
        internal void RiseDropDownClosing()
        {
            OnDropDownClosing(EventArgs.Empty);
        }

        [C1Description("C1CalendarView.DropDownClosed", "Occurs after a dropdown component is closed.")]
        [C1Category("Behavior")]
        public event EventHandler DropDownClosed;
        protected void OnDropDownClosed(EventArgs e)
        {
            if (DropDownClosed != null)
                DropDownClosed(this, e);
        }
        internal void RiseDropDownClosed()
        {
            OnDropDownClosed(EventArgs.Empty);
        }
        #endregion public events

        internal bool IsEditing
        {
            get
            {
                return _calendarElement.IsEditing;
            }
        }

        /// <summary>
        /// Indicates whether the control allows to shift the range of selected dates in a weekly or monthly calendar.
        /// </summary>
        [C1Description("C1CalendarView.SelectionRule", "Gets or sets a value of selection behavior during month navigation.")]
        [DefaultValue(SelectionRule.EnumerationNone)]
        public SelectionRule SelectionRule
        {
            get
            {
                return _calendarViewModel.SelectionRule;
            }
            set
            {
                _calendarViewModel.SelectionRule = value;
            }
        }

        /// <summary>
        /// Returns and assigns the format to be used for formatting string values.
        /// </summary>
        [C1Description("C1CalendarView.TodayFormat", "Gets or sets the text format of the Today button.")]
        public string TodayFormat
        {
            get
            {
                return _calendarViewModel.TodayFormat;
            }
            set
            {
                _calendarViewModel.TodayFormat = value;
            }
        }
        /// <summary>
        /// The default TodayFormat is the localized "Today" string followed by ": {}"; the designer
        /// serializes the property only when it differs from that text, so the two methods must
        /// build the same string.
        /// </summary>
        private bool ShouldSerializeTodayFormat()
        {
            return (_calendarViewModel.TodayFormat != CalendarUIStrings.Today + ": {}");
        }
        /// <summary>
        /// This must produce exactly the string that ShouldSerializeTodayFormat compares against,
        /// or a reset value would still be written to the designer file.
        /// </summary>
        private void ResetTodayFormat()
        {
            _calendarViewModel.TodayFormat = CalendarUIStrings.Today + ": {}";
        }

        /// <summary>
        /// Returns and assigns the maximum length of the day names from Calendar.DayNames.
        /// </summary>
        [C1Description("C1CalendarView.DayNameLength", "Gets or sets the maximum length of day names.")]
        [DefaultValue(2)]
        public int DayNameLength
        {
            get
            {
                return _calendarViewModel.DayNameLength;
            }
            set
            {
                _calendarViewModel.DayNameLength = value;
            }
        }

        /// <summary>
        /// Returns or assigns the format to use for the calendar caption       
        /// </summary>
        [C1Description("C1CalendarView.CaptionFormat", "Gets or sets the format to use for the calendar caption.")]
        [DefaultValue("")]
        public string CaptionFormat
        {
            get
            {
                return _calendarViewModel.CaptionFormat;
            }
            set
            {
                _calendarViewModel.CaptionFormat = value;
            }
        }

        /// <summary>
        /// Returns or sets the object which specifies weekends for the single week.       
        /// </summary>
        [C1Category("Calendar"), C1Description("C1CalendarView.WorkDays", "Gets or sets the C1.CalendarView.WorkDays object which specifies weekends for the single week.")]
        [Editor("C1.Win.Calendar.Design.WorkDaysEditor, C1.Win.Calendar.4.Design", typeof(UITypeEditor))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public WorkDays WorkDays
        {
            get
            {
                return _calendarModel.WorkDays;
            }
            set
            {
                _calendarModel.WorkDays = value;
            }
        }
        /// <summary>
        /// Indicates whether the WorkDays property should be serialized.
        /// </summary>
        /// <returns>true if the work days differ from Monday through Friday;
        /// otherwise, false.</returns>
        protected bool ShouldSerializeWorkDays()
        {
            WorkDays _workDays = _calendarModel.WorkDays;
            // The default is Monday to Friday as work days with Saturday and Sunday off; any other
            // combination is serialized. Every weekday flag takes part in the check, so the order
            // of the terms does not matter.
            return !(!_workDays.Saturday && !_workDays.Sunday && _workDays.Monday && _workDays.Thursday && _workDays.Tuesday && _workDays.Wednesday && _workDays.Friday);
        }
        /// <summary>
        /// Resets the WorkDays property to its default value.
        /// </summary>
        protected void ResetWorkDays()
        {
            // A freshly constructed WorkDays is taken as the default pattern that
            // ShouldSerializeWorkDays treats as not worth serializing.
            _calendarModel.WorkDays = new WorkDays();
        }

        /// <summary>
        /// Gets or sets whether the C1CalendarView should display tooltips.
        /// </summary>
        [C1Category("Behavior"), DefaultValue(false), C1Description("C1CalendarView.ShowToolTips", "Gets or sets whether the C1CalendarView should display tooltips.")]
        public bool ShowToolTips
        {
            get
            {
                return _xView.ShowToolTips;
            }
            set
            {
                _xView.ShowToolTips = value;
            }
        }

        /// <summary>
        /// Gets or sets the maximum columns for the CalendarDimensions property.
        /// </summary>
        [C1Category("Behavior"), DefaultValue(0), C1Description("C1CalendarView.MaxColumns", "Gets or sets the maximum columns for the CalendarDimensions property.")]
        public int MaxColumns
        {
            get
            {
                return _calendarElement.MaxColumns;
            }
            set
            {
                _calendarElement.MaxColumns = value;
            }
        }


        /// <summary> 
        /// Specifies which scroll bars will be visible on a control. 
        /// </summary> 
        /// <remarks> 
        /// Possible values can be logically ORed together from the ScrollBars enumeration: Horizontal and Vertical. 
        /// </remarks> 
        [C1Category("Behavior"), C1Description("C1CalendarView.ScrollBars", "Specifies which scroll bars will be visible on a control.")]
        [DefaultValue(ScrollBars.Both)]

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public ScrollBars ScrollBars
        {
            get
            {
                return _xView.ScrollBars;
            }
            set
            {
                _xView.ScrollBars = value;
            }
        }


        /// <summary> 
        /// Returns or assigns the lower limit of the range of dates displayed in the calendar       
        /// </summary> 
        [C1Category("Calendar"), C1Description("C1CalendarView.MinDate", "Gets or sets the minimum allowable date.")]
        public DateTime MinDate
        {
            get
            {
                return _calendarModel.MinDate;
            }
            set
            {
                _calendarModel.MinDate = value;
            }
        }

        /// <summary>
        /// Indicates whether the MinDate property should be serialized.
        /// </summary>
        /// <returns>true if the MinDate property should be serialized;
        /// otherwise, false.</returns>
        protected bool ShouldSerializeMinDate()
        {
            // The default lower bound is the earliest date the current Calendar supports, so
            // changing Calendar also changes what counts as a default MinDate.
            return !_calendarModel.MinDate.Equals(Calendar.MinSupportedDateTime);
        }
        /// <summary>
        /// Resets the MinDate property to the minimum date supported by the calendar.
        /// </summary>
        protected void ResetMinDate()
        {
            // The limit is reset to the Calendar property's minimum, not the one from the current
            // culture used at construction, so the two can differ after Calendar is changed.
            _calendarModel.MinDate = Calendar.MinSupportedDateTime;
        }

        /// <summary> 
        /// Returns or assigns the upper limit of the range of dates displayed in the calendar       
        /// </summary>
        [C1Category("Calendar"), C1Description("C1CalendarView.MaxDate", "Gets or sets the maximum allowable date.")]
        public DateTime MaxDate
        {
            get
            {
                return _calendarModel.MaxDate;
            }
            set
            {
                _calendarModel.MaxDate = value;
            }
        }

        /// <summary>
        /// Indicates whether the MaxDate property should be serialized.
        /// </summary>
        /// <returns>true if the MaxDate property should be serialized;
        /// otherwise, false.</returns>
        protected bool ShouldSerializeMaxDate()
        {
            // The default upper bound follows the Calendar property, like MinDate.
            return !_calendarModel.MaxDate.Equals(Calendar.MaxSupportedDateTime);
        }
        /// <summary>
        /// Resets the MaxDate property to the maximum date supported by the calendar.
        /// </summary>
        protected void ResetMaxDate()
        {
            // The limit is reset to the Calendar property's maximum, which need not match the
            // value set from the current culture in InitializeComponent.
            _calendarModel.MaxDate = Calendar.MaxSupportedDateTime;
        }

        /// <summary> 
        /// Returns or assigns the maximum number of days that can be selected in the control       
        /// </summary>
        [C1Category("Behavior"), C1Description("C1CalendarView.MaxSelectionCount", "Gets or sets the maximum number of days that can be selected in the control."), DefaultValue(1)]
        public int MaxSelectionCount
        {
            get
            {
                return _calendarModel.MaxSelectionCount;
            }
            set
            {
                _calendarModel.MaxSelectionCount = value;
            }
        }

        /// <summary> 
        /// Returns or assigns an DateTime array of the selected dates       
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        [C1Category("Misc"), C1Description("C1CalendarView.SelectedDates", "Gets or sets an DateTime array of selected dates.")]
        public DateTime[] SelectedDates
        {
            get
            {
                return _calendarModel.SelectedDates;
            }
            set
            {
                // The model is assigned first, so the current month is recomputed from the new
                // selection; that assignment also raises SelectionChanged through the model's
                // PropertyChanged handler.
                _calendarModel.SelectedDates = value;
                // The displayed month is brought in line with the new selection so the selected
                // dates become visible.
                _calendarViewModel.UpdateCurrentMonth();
            }
        }

        /// <summary>
        /// Returns or assigns an DateTime  array of the disabled dates       
        /// </summary>
        [C1Category("Misc"), C1Description("C1CalendarView.DisabledDates", "Gets or sets an DateTime  array of disabled dates.")]
        public DateTime[] DisabledDates
        {
            get
            {
                return _calendarModel.DisabledDates;
            }
            set
            {
                _calendarModel.DisabledDates = value;
            }
        }

        /// <summary>
        /// Indicates whether the DisabledDates collection source should
        /// be serialized at run time.
        /// </summary>
        /// <returns>true if the DisabledDates collection should be serialized;
        /// otherwise, false.</returns>
        protected bool ShouldSerializeDisabledDates()
        {
            // An empty array is treated as the default and is not serialized; ResetDisabledDates
            // assigns null, so the model is expected to turn null into an empty array for this
            // Length check.
            return _calendarModel.DisabledDates.Length != 0;
        }
        /// <summary>
        /// Resets the DisabledDates collection to be empty.
        /// </summary>
        protected void ResetDisabledDates()
        {
            // Null is passed to mean "no disabled dates"; ShouldSerializeDisabledDates then reads
            // Length, which relies on the model storing an empty array instead.
            _calendarModel.DisabledDates = null;
        }

        /// <summary> 
        /// Returns or assigns an DateTime array of the bolded dates       
        /// </summary>
        [C1Category("Misc"), C1Description("C1CalendarView.BoldedDates", "Gets or sets an DateTime array of bolded dates.")]
        public DateTime[] BoldedDates
        {
            get
            {
                return _calendarModel.BoldedDates;
            }
            set
            {
                _calendarModel.BoldedDates = value;
            }
        }
        
        /// <summary>
        /// Indicates whether the BoldedDates collection source should
        /// be serialized at run time.
        /// </summary>
        /// <returns>true if the BoldedDates collection should be serialized;
        /// otherwise, false.</returns>
        protected bool ShouldSerializeBoldedDates()
        {
            // Empty means default, so nothing is serialized; this relies on the model never
            // returning null after ResetBoldedDates.
            return _calendarModel.BoldedDates.Length != 0;
        }
        /// <summary>
        /// Resets the BoldedDates collection to be empty.
        /// </summary>
        protected void ResetBoldedDates()
        {
            // Null clears the bolded dates, and the serialization check that follows reads Length
            // on what the model stores.
            _calendarModel.BoldedDates = null;
        }


        /// <summary>
        /// Returns or sets the array of DateTimes that specify which days in the month shown will be displayed with
        /// the Annually Bolded property value.
        /// They are bolded, in a presentation, for each year.
        /// Only the month and day of the DateTime returned are meaningful.
        /// Other properties of the DateTime appeare ignored
        /// </summary>
        [C1Category("Misc"), C1Description("C1CalendarView.AnnuallyBoldedDates", "Gets or sets an array of annually bolded dates.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public DateTime[] AnnuallyBoldedDates
        {
            get
            {
                return _calendarModel.AnnuallyBoldedDates;
            }
            set
            {
                _calendarModel.AnnuallyBoldedDates = value;
            }
        }
        /// <summary>
        /// Only the month and day of each entry matter; any non-empty array is serialized.
        /// </summary>
        internal bool ShouldSerializeAnnuallyBoldedDates()
        {
            return _calendarModel.AnnuallyBoldedDates.Length != 0;
        }
        internal void ResetAnnuallyBoldedDates()
        {
            _calendarModel.AnnuallyBoldedDates = null;
        }

        /// <summary>
        /// Returns or assigns the first day of the week as displayed in the month calendar     
        /// </summary>
        [C1Category("Calendar"), C1Description("C1CalendarView.FirstDayOfWeek", "Gets or sets the first day of the week as displayed in the month calendar.")]
        [DefaultValue(System.Windows.Forms.Day.Default), Localizable(true)]
        public DayOfWeek FirstDayOfWeek
        {
            get
            {
                return _calendarModel.FirstDayOfWeek;
            }
            set
            {
                _calendarModel.FirstDayOfWeek = value;
            }
        }

        internal bool ShouldSerializeFirstDayOfWeek()
        {
            // The default first day is culture dependent, taken from CurrentCulture on this
            // control rather than a fixed Day value, so the DefaultValue attribute alone does not
            // decide serialization.
            return !FirstDayOfWeek.Equals(CurrentCulture.DateTimeFormat.FirstDayOfWeek);
        }

        internal void ResetFirstDayOfWeek()
        {
            // The property setter is used rather than the model, so the model sees the same path
            // as a user assignment.
            FirstDayOfWeek = CurrentCulture.DateTimeFormat.FirstDayOfWeek;
        }

        /// <summary>
        /// Returns or sets System.Globalization.Calendar object that represents time in divisions of control.     
        /// </summary>
        [C1Category("Calendar"), C1Description("C1CalendarView.Calendar", "Gets or set System.Globalization.Calendar object that represents time in divisions of control.")]
        [Editor("C1.Win.Calendar.Design.CalendarEditor, C1.Win.Calendar.4.Design", typeof(UITypeEditor))]
        public System.Globalization.Calendar Calendar
        {
            get
            {
                return _calendarModel.Calendar;
            }
            set
            {
                _calendarModel.Calendar = value;
            }
        }

        internal bool ShouldSerializeCalendar()
        {
            // The default calendar is the thread's current culture calendar, not the
            // CurrentCulture property of this control, so the two can disagree after
            // CurrentCulture is set.
            return !Calendar.Equals(CultureInfo.CurrentCulture.Calendar);
        }

        internal void ResetCalendar()
        {
            // Assigning Calendar raises "Calendar" on the model, which makes the view model
            // recalculate its dates.
            Calendar = CultureInfo.CurrentCulture.Calendar;
        }

        /// <summary>
        /// Returns or assigns the System.Globalization.CultureInfo object that represents the culture used when formatting strings to display.     
        /// </summary>
        [C1Category("Calendar"), C1Description("C1CalendarView.CurrentCulture", "Get or sets current culture for the calendar.")]
        public CultureInfo CurrentCulture
        {
            get
            {
                return _calendarModel.CurrentCulture;
            }
            set
            {
                _calendarModel.CurrentCulture = value;
            }
        }

        internal bool ShouldSerializeCurrentCulture()
        {
            // Compared against the thread's culture at the time the designer asks, so projects
            // saved under different cultures may serialize differently.
            return !CurrentCulture.Equals(CultureInfo.CurrentCulture);
        }

        internal void ResetCurrentCulture()
        {
            CurrentCulture = CultureInfo.CurrentCulture;
        }
        /// <summary>
        /// Gets or sets the logic to distinguish the first calendar week of a year.
        /// </summary>
        [C1Category("Calendar"), C1Description("C1CalendarView.CalendarWeekRule", "Get or sets current calendar week rule."),
        DefaultValue(CalendarWeekRule.FirstDay)]
        public CalendarWeekRule CalendarWeekRule
        {
            get
            {
                return _calendarModel.CalendarWeekRule;
            }
            set
            {
                _calendarModel.CalendarWeekRule = value;
            }
        }

        /// <summary>
        /// Returns or assigns Gets or sets a value that indicates how many months will be shown.     
        /// </summary>
        [C1Category("Appearance"), C1Description("C1CalendarView.CalendarDimensions", "Gets or sets a value that indicates how many months will be shown.")]
        [DefaultValue(1)]
        public int CalendarDimensions
        {
            get
            {
                return _calendarViewModel.CalendarDimensions;
            }
            set
            {
                _calendarViewModel.CalendarDimensions = value;
            }
        }

        /// <summary> 
        /// Returns or assigns a value that specifies how to get a date period       
        /// </summary>
        [C1Category("Appearance"), C1Description("C1CalendarView.PeriodSelectionType", "Gets or sets a value that specifies how to get a date period.")]
        [DefaultValue(SelectionType.Field)]
        public SelectionType PeriodSelectionType
        {
            get
            {
                return _calendarViewModel.PeriodSelectionType;
            }
            set
            {
                _calendarViewModel.PeriodSelectionType = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the automatic size adjustment is enabled.
        /// </summary>
        [DefaultValue(false), Browsable(true), C1Category("Behavior"), C1Description("C1CalendarView.AutoSize", "Gets or sets a value indicating whether the automatic size adjustment is enabled.")]
        public bool AutoSize
        {
            get
            {
                return _calendarViewModel.AutoSize;
            }
            set
            {
                _calendarViewModel.AutoSize = value;
            }
        }

        /// <summary>
        /// Gets or sets a value that indicates whether to display today date.
        /// </summary>
        [C1Category("Appearance"), C1Description("C1CalendarView.ShowToday", "Gets or sets a value that indicates whether to display today date.")]
        [DefaultValue(true)]
        public bool ShowToday
        {
            get
            {
                return _calendarViewModel.ShowToday;
            }
            set
            {
                _calendarViewModel.ShowToday = value;
            }
        }

        /// <summary>
        /// Returns or assigns a value indicating whether the control can be laid out from right to left      
        /// </summary>
        [C1Category("Layout"), C1Description("C1CalendarView.RightToLeftLayout", "Gets or sets a value indicating whether the control can be laid out from right to left.")]
        [DefaultValue(false)]
        public bool RightToLeftLayout
        {
            get
            {
                return _calendarViewModel.RightToLeftLayout;
            }
            set
            {
                _calendarViewModel.RightToLeftLayout = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the arrow buttons are shown.
        /// </summary>
        [C1Category("Appearance"), C1Description("C1CalendarView.ShowArrowButtons", "Gets or sets a value indicating whether the arrow buttons are shown.")]
        [DefaultValue(true)]
        public bool ShowArrowButtons
        {
            get
            {
                return _calendarViewModel.ShowArrowButtons;
            }
            set
            {
                _calendarViewModel.ShowArrowButtons = value;
            }
        }

        /// <summary>
        /// Indicates whether control displays week numbers.
        /// </summary>
        [C1Category("Appearance"), C1Description("C1CalendarView.ShowWeekNumbers", "Indicates whether control displays week numbers.")]
        [DefaultValue(true)]
        public bool ShowWeekNumbers
        {
            get
            {
                return _calendarViewModel.ShowWeekNumbers;
            }
            set
            {
                _calendarViewModel.ShowWeekNumbers = value;
            }
        }

        /// <summary>
        /// Gets or sets the value indicating whether positioned vertically of the month.
        /// </summary>
        [C1Category("Layout"), C1Description("C1CalendarView.VerticalOrientationLayout", "Gets or sets the value indicating whether positioned vertically of the month.")]
        [DefaultValue(false)]
        public bool VerticalOrientationLayout
        {
            get
            {
                return _calendarViewModel.VerticalOrientationLayout;
            }
            set
            {
                _calendarViewModel.VerticalOrientationLayout = value;
            }
        }

        /// <summary>
        /// Gets or sets the current month display offset.
        /// </summary>
        [C1Category("Appearance"), C1Description("C1CalendarView.CurrentMonthDisplayOffset", "Gets or sets the current month display offset.")]
        [DefaultValue(0)]
        public int CurrentMonthDisplayOffset
        {
            get
            {
                return _calendarViewModel.CurrentMonthDisplayOffset;
            }
            set
            {
                _calendarViewModel.CurrentMonthDisplayOffset = value;
            }
        }

        /// <summary> 
        /// Gets value indicating where control displays the month title.       
        /// </summary> 
        [C1Category("Appearance"), DefaultValue(Position.Top), C1Description("C1CalendarView.MonthTitlePosition", "Gets or sets value indicating where control displays the month title.")]
        public Position MonthTitlePosition
        {
            get
            {
                return _calendarViewModel.MonthTitlePosition;
            }
            set
            {
                _calendarViewModel.MonthTitlePosition = value;
            }
        }

        /// <summary> 
        /// Gets value indicating where control displays the day title.       
        /// </summary> 
        [C1Category("Appearance"), DefaultValue(Position.Top), C1Description("C1CalendarView.DayTitlePosition", "Gets or sets value indicating where control displays the day title.")]
        public Position DayTitlePosition
        {
            get
            {
                return _calendarViewModel.DayTitlePosition;
            }
            set
            {
                _calendarViewModel.DayTitlePosition = value;
            }
        }

        internal bool TitleNavigation
        {
            get
            {
                return _calendarElement.TitleNavigation;
            }
            set
            {
                _calendarElement.TitleNavigation = value;
            }
        }


        /// <summary>
        /// Returns the Theme object for Calendar.
        /// </summary>
        [C1Category("Appearance"), C1Description("C1CalendarView.Theme", "Gets or sets calendar styles."),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        TypeConverter(typeof(ExpandableObjectConverter))]
        public CalendarTheme Theme
        {
            get
            {
                return _themeProvider.CurrentTheme;
            }
            set
            {
                _themeProvider.CurrentTheme = value;
            }
        }
        internal bool ShouldSerializeTheme()
        {
            // Only a theme that differs from its default state is written out; ResetTheme resets
            // the existing theme object rather than replacing it.
            return !_themeProvider.CurrentTheme.IsDefault;
        }
        internal void ResetTheme()
        {
            // The theme object is kept and its contents are reset, so references held elsewhere
            // stay valid.
            _themeProvider.CurrentTheme.Reset();
        }

        public void FinishEdit()
        {
            // Passes true to FinishEdit on the element; the flag's meaning is defined there.
            _calendarElement.FinishEdit(true);
        }

        internal bool IsMnemonic(char ch)
        {
            return _calendarController.IsMnemonic(ch);
        }

        internal void PickDay(DateTime day)
        {
            _calendarController.PickDay(day);
        }

        internal DateTime FirstDay
        {
            get
            {
                return _calendarController.FirstDay;
            }
        }

        internal DateTime LastDay
        {
            get
            {
                return _calendarController.LastDay;
            }
        }

        internal void DoKeyDown(Keys key)
        {
            _calendarController.DoKeyDown(key);
        }

        internal void DoKeyUp(Keys key)
        {
            _calendarController.DoKeyUp(key);
        }

        internal bool DoProcessMnemonic(char charCode)
        {
            // Lets internal callers reach the protected ProcessMnemonic override, which asks the
            // controller first.
            return ProcessMnemonic(charCode);
        }
        /// <summary>
        /// Displays the About Window
        /// </summary>
        public void ShowAboutBox()
        {
            C1.Util.Licensing.ProviderInfo.ShowAboutBox(this);
        }
    }
}
