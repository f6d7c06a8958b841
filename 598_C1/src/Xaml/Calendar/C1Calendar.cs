/*
 * Implements a calendar control that shows a month, year or decade page and lets users select one
 * or more dates by tap, hold-and-drag, keyboard or week-number click, and that bolds dates
 * carrying items from a bound data source. Dependency-property callbacks coerce dates into
 * MinDate..MaxDate and call Refresh, which pushes DisplayDate into the C1CalendarViewModel pages
 * (previous, current and next when a flip view is present) that a looping panel rotates through.
 * Selection flows through Select, which edits the SelectedDates list, while SelectedDate and
 * SelectedDates are kept in step by handlers that use _selectedDateGroupChangeInitiator so neither
 * writes a change back to the other. Navigation funnels through Navigate(DateTime) and
 * OnDisplayDateChanging, which clamp and snap the target to the start of the shown period before
 * assigning DisplayDate. BoldedDates and the _boldedDates map are rebuilt from DataSource items
 * through the properties named by StartTimePath and EndTimePath.
 */
namespace C1.Xaml.Calendar
{
    using System.Collections.ObjectModel;
    using System.Collections.Specialized;
    using Windows.Devices.Input;
    using System.Globalization;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using Windows.Foundation;
    using Windows.System;
    using Windows.UI;
    using Windows.UI.Input;
    using Windows.UI.Xaml;
    using Windows.UI.Xaml.Automation.Peers;
    using Windows.UI.Xaml.Controls;
    using Windows.UI.Xaml.Input;
    using Windows.UI.Xaml.Media;
    using Windows.UI.Xaml.Media.Animation;

    /// <summary>
    /// Represents a calendar control that enables users to view and select 
    /// a date.
    /// </summary>
    [StyleTypedProperty(Property = "DaySlotStyle", StyleTargetType = typeof(DaySlotPresenter))]
    [StyleTypedProperty(Property = "DayOfWeekSlotStyle", StyleTargetType = typeof(DayOfWeekSlotPresenter))]
    [TemplatePart(Name = "CalendarPresenter", Type = typeof(C1CalendarPresenter))]
    [TemplatePart(Name = "DaysOfWeekPresenter", Type = typeof(DaysOfWeekPresenter))]
    [TemplatePart(Name = "WeekNumbersPresenter", Type = typeof(WeekNumbersPresenter))]
    [TemplatePart(Name = "LayoutRoot", Type = typeof(FrameworkElement))]
    [TemplatePart(Name = "PART_FlipView", Type = typeof(ItemsControl))]
    [StyleTypedProperty(Property = "ButtonStyle", StyleTargetType = typeof(Button))]
    [StyleTypedProperty(Property = "TodayButtonStyle", StyleTargetType = typeof(Button))]
    [TemplatePart(Name = "Content", Type = typeof(FrameworkElement))]
    [TemplatePart(Name = "ButtonBack", Type = typeof(Button))]
    [TemplatePart(Name = "ButtonNext", Type = typeof(Button))]
    [TemplatePart(Name = "TodayButton", Type = typeof(Button))]
    [TemplatePart(Name = "MonthHeader", Type = typeof(FrameworkElement))]
    [TemplatePart(Name = "MonthView", Type = typeof(FrameworkElement))]
    [TemplatePart(Name = "YearDecadeView", Type = typeof(FrameworkElement))]
    [TemplatePart(Name = "MonthFadeIn", Type = typeof(Storyboard))]
    [TemplatePart(Name = "YearFadeIn", Type = typeof(Storyboard))]
    public class C1Calendar : Control, ICollectionChangedListener
    {
        /// <summary>
        /// Defaults to true. The change callback copies the value to the loop panel's CanMove, so
        /// turning animation off stops the flip panel from sliding between pages;
        /// OnManipulationDelta then pages by swipe distance instead.
        /// </summary>
        public static readonly DependencyProperty IsAnimationEnabledProperty = 
            DependencyProperty.Register(nameof(IsAnimationEnabled), typeof(bool), typeof(C1Calendar), new PropertyMetadata(true, OnIsAnimationEnabledChanged));

        /// <summary>
        /// Identifies the <see cref="DisplayDate"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DisplayDateProperty = DependencyProperty.Register(
            nameof(DisplayDate), 
            typeof(DateTime), 
            typeof(C1Calendar),
            new PropertyMetadata(new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1), OnDisplayDateChanged));

        /// <summary>
        /// Identifies the <see cref="DisplayMode"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DisplayModeProperty = DependencyProperty.Register(
            nameof(DisplayMode),
            typeof(CalendarMode),
            typeof(C1Calendar),
            new PropertyMetadata(CalendarMode.Month, OnDisplayModeChanged));

        /// <summary>
        /// Identifies the <see cref="SelectedDate"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectedDateProperty = DependencyProperty.Register(
            nameof(SelectedDate), 
            typeof(DateTime), 
            typeof(C1Calendar), 
            new PropertyMetadata(DateTime.Today.Date, OnSelectedDateChanged));

        /// <summary>
        /// Identifies the <see cref="MinDate"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MinDateProperty = DependencyProperty.Register(
            nameof(MinDate),
            typeof(DateTime),
            typeof(C1Calendar),
            new PropertyMetadata(new DateTime(1753, 1, 1), OnMinDateChanged));

        /// <summary>
        /// Identifies the <see cref="MaxDate"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MaxDateProperty = DependencyProperty.Register(
            nameof(MaxDate),
            typeof(DateTime),
            typeof(C1Calendar),
            new PropertyMetadata(new DateTime(9998, 12, 31), OnMaxDateChanged));

        /// <summary>
        /// Identifies the <see cref="ShowWeekNumbers"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowWeekNumbersProperty = DependencyProperty.Register(
            nameof(ShowWeekNumbers),
            typeof(bool),
            typeof(C1Calendar), new PropertyMetadata(false));

        /// <summary>
        /// Identifies the <see cref="SelectedDates"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectedDatesProperty = DependencyProperty.Register(
            nameof(SelectedDates),
            typeof(DateList),
            typeof(C1Calendar),
            new PropertyMetadata(null, OnSelectedDatesChanged));

        /// <summary>
        /// Identifies the <see cref="BoldedDates"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty BoldedDatesProperty = DependencyProperty.Register(
            nameof(BoldedDates),
            typeof(DateList),
            typeof(C1Calendar),
            new PropertyMetadata(null, OnBoldedDatesChanged));

        /// <summary>
        /// Identifies the <see cref="MaxSelectionCount"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MaxSelectionCountProperty = DependencyProperty.Register(
            nameof(MaxSelectionCount),
            typeof(int),
            typeof(C1Calendar),
            new PropertyMetadata(1, OnMaxSelectionCountChanged));

        /// <summary>
        /// Identifies the <see cref="FirstDayOfWeek"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty FirstDayOfWeekProperty = DependencyProperty.Register(
            nameof(FirstDayOfWeek),
            typeof(DayOfWeek),
            typeof(C1Calendar),
            new PropertyMetadata(DayOfWeek.Sunday, OnFirstDayOfWeekChanged));

        /// <summary>
        /// Internal, so code outside the assembly reads it only through the MonthHeader getter. Its
        /// default is today's date in the current culture's year-month pattern ("Y"), taken once
        /// when the type is initialised; OnDisplayDateChanged replaces it with the current page's
        /// header after every date change.
        /// </summary>
        internal static readonly DependencyProperty MonthHeaderProperty = DependencyProperty.Register(
            "MonthHeader",
            typeof(object),
            typeof(C1Calendar),
            new PropertyMetadata(DateTime.Today.ToString("Y", CultureInfo.CurrentCulture)));

        /// <summary>
        /// Identifies the <see cref="ShowMonthHeader"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowMonthHeaderProperty = DependencyProperty.Register(
            nameof(ShowMonthHeader),
            typeof(bool),
            typeof(C1Calendar), new PropertyMetadata(true));

        /// <summary>
        /// Identifies the <see cref="WorkDays"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty WorkDaysProperty = DependencyProperty.Register(
            nameof(WorkDays), 
            typeof(WorkDays), 
            typeof(C1Calendar),
            new PropertyMetadata(null, OnWorkDaysChanged));

        /// <summary>
        /// Identifies the <see cref="DaySlotTemplate"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DaySlotTemplateProperty = DependencyProperty.Register(
            nameof(DaySlotTemplate),
            typeof(DataTemplate), 
            typeof(C1Calendar), 
            new PropertyMetadata(null, OnDaySlotTemplateChanged));

        /// <summary>
        /// Identifies the <see cref="BoldedDaySlotTemplate"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty BoldedDaySlotTemplateProperty = DependencyProperty.Register(
            nameof(BoldedDaySlotTemplate),
            typeof(DataTemplate),
            typeof(C1Calendar),
            new PropertyMetadata(null, OnDaySlotTemplateChanged));

        /// <summary>
        /// Identifies the <see cref="DaySlotTemplateSelector"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DaySlotTemplateSelectorProperty = DependencyProperty.Register(
            nameof(DaySlotTemplateSelector),
            typeof(DataTemplateSelector),
            typeof(C1Calendar),
            new PropertyMetadata(null));

        /// <summary>
        /// Identifies the <see cref="DaySlotStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DaySlotStyleProperty = DependencyProperty.Register(
            nameof(DaySlotStyle), 
            typeof(Style), 
            typeof(C1Calendar), 
            new PropertyMetadata(null));

        /// <summary>
        /// Identifies the <see cref="DayOfWeekSlotTemplate"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DayOfWeekSlotTemplateProperty = DependencyProperty.Register(
            nameof(DayOfWeekSlotTemplate),
            typeof(DataTemplate),
            typeof(C1Calendar),
            new PropertyMetadata(null));

        /// <summary>
        /// Identifies the <see cref="DayOfWeekSlotTemplateSelector"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DayOfWeekSlotTemplateSelectorProperty = DependencyProperty.Register(
            nameof(DayOfWeekSlotTemplateSelector),
            typeof(DataTemplateSelector),
            typeof(C1Calendar),
            new PropertyMetadata(null));

        /// <summary>
        /// Identifies the <see cref="DayOfWeekSlotStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DayOfWeekSlotStyleProperty = DependencyProperty.Register(
            nameof(DayOfWeekSlotStyle),
            typeof(Style),
            typeof(C1Calendar),
            new PropertyMetadata(null));

        /// <summary>
        /// Identifies the <see cref="ButtonStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ButtonStyleProperty = DependencyProperty.Register(
            nameof(ButtonStyle), 
            typeof(Style), 
            typeof(C1Calendar), 
            new PropertyMetadata(null));

        /// <summary>
        /// Identifies the <see cref="TodayButtonStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TodayButtonStyleProperty = DependencyProperty.Register(
            nameof(TodayButtonStyle),
            typeof(Style),
            typeof(C1Calendar),
            new PropertyMetadata(null));

        /// <summary>
        /// Identifies the <see cref="ShowTodayButton"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowTodayButtonProperty = DependencyProperty.Register(
            nameof(ShowTodayButton),
            typeof(bool),
            typeof(C1Calendar),
            new PropertyMetadata(false));

        /// <summary>
        /// Identifies the <see cref="DayOfWeekFormat"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DayOfWeekFormatProperty = DependencyProperty.Register(
            nameof(DayOfWeekFormat), 
            typeof(object), 
            typeof(C1Calendar), 
            new PropertyMetadata("ddd", OnPropChangedFull));

        /// <summary>
        /// Identifies the <see cref="DataSource"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DataSourceProperty = DependencyProperty.Register(
            nameof(DataSource),
            typeof(IEnumerable),
            typeof(C1Calendar), new PropertyMetadata(null, OnDataSourceChanged));

        /// <summary>
        /// Identifies the <see cref="StartTimePath"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty StartTimePathProperty = DependencyProperty.Register(
            nameof(StartTimePath),
            typeof(string),
            typeof(C1Calendar), new PropertyMetadata("StartTime", OnDataSourceChanged));

        /// <summary>
        /// Identifies the <see cref="EndTimePath"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty EndTimePathProperty = DependencyProperty.Register(
            nameof(EndTimePath),
            typeof(string),
            typeof(C1Calendar), new PropertyMetadata("EndTime", OnDataSourceChanged));

        /// <summary>
        /// Identifies the <see cref="MonthHeaderBackground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MonthHeaderBackgroundProperty = DependencyProperty.Register(
            nameof(MonthHeaderBackground),
            typeof(Brush),
            typeof(C1Calendar),
            new PropertyMetadata(null));

        /// <summary>
        /// Identifies the <see cref="MonthHeaderForeground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MonthHeaderForegroundProperty = DependencyProperty.Register(
            nameof(MonthHeaderForeground),
            typeof(Brush),
            typeof(C1Calendar),
            new PropertyMetadata(null));

        /// <summary>
        /// Identifies the <see cref="DaysOfWeekBorderBrush"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DaysOfWeekBorderBrushProperty = DependencyProperty.Register(
            nameof(DaysOfWeekBorderBrush),
            typeof(Brush),
            typeof(C1Calendar),
            new PropertyMetadata(null));

        /// <summary>
        /// Identifies the <see cref="SelectedDayBrush"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectedDayBrushProperty = DependencyProperty.Register(
            nameof(SelectedDayBrush),
            typeof(Brush),
            typeof(C1Calendar),
            new PropertyMetadata(null));

        /// <summary>
        /// Identifies the <see cref="TodayBrush"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TodayBrushProperty = DependencyProperty.Register(
            nameof(TodayBrush),
            typeof(Brush),
            typeof(C1Calendar),
            new PropertyMetadata(null));

        /// <summary>
        /// Identifies the <see cref="WeekendBrush"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty WeekendBrushProperty = DependencyProperty.Register(
            nameof(WeekendBrush),
            typeof(Brush),
            typeof(C1Calendar),
            new PropertyMetadata(null, OnPropChangedFull));

        /// <summary>
        /// Identifies the <see cref="AdjacentDayBrush"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty AdjacentDayBrushProperty = DependencyProperty.Register(
            nameof(AdjacentDayBrush),
            typeof(Brush),
            typeof(C1Calendar),
            new PropertyMetadata(null, OnPropChanged));

        /// <summary>
        /// Identifies the <see cref="DisabledDayBrush"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DisabledDayBrushProperty = DependencyProperty.Register(
            nameof(DisabledDayBrush),
            typeof(Brush),
            typeof(C1Calendar),
            new PropertyMetadata(null, OnPropChanged));

        /// <summary>
        /// Identifies the <see cref="DayBorderBrush"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DayBorderBrushProperty = DependencyProperty.Register(
            nameof(DayBorderBrush),
            typeof(Brush),
            typeof(C1Calendar),
            new PropertyMetadata(null));

        /// <summary>
        /// Identifies the <see cref="MonthHeaderFontFamily"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MonthHeaderFontFamilyProperty = DependencyProperty.Register(
            nameof(MonthHeaderFontFamily),
            typeof(FontFamily),
            typeof(C1Calendar),
            new PropertyMetadata(null));

        /// <summary>
        /// Identifies the <see cref="MonthHeaderFontSize"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MonthHeaderFontSizeProperty = DependencyProperty.Register(
            nameof(MonthHeaderFontSize),
            typeof(double),
            typeof(C1Calendar),
            new PropertyMetadata(11.0d));

        /// <summary>
        /// Cached so OnCreateAutomationPeer hands the platform the same peer on later calls.
        /// </summary>
        private AutomationPeer _peer;
        /// <summary>
        /// The PART_FlipView items control; when the template has it, three pages are shown and the
        /// loop panel inside it drives paging.
        /// </summary>
        private ItemsControl _flipView;
        /// <summary>
        /// Items panel of _flipView, fetched again in _flipView_Loaded because ItemsPanelRoot can
        /// still be null when the template is applied. Its CanMove, CanMoveBack and CanMoveNext are
        /// driven from animation, selection and date-range state.
        /// </summary>
        private C1LoopPanel _loopPanel;
        internal const string MonthFadeInStoryboardName = "MonthFadeIn";
        internal const string YearFadeInStoryboardName = "YearFadeIn";
        internal Button _btnBack;
        private const string ButtonBackName = "ButtonBack";
        internal Button _btnNext;
        private const string ButtonNextName = "ButtonNext";
        private Button _btnToday;
        private const string TodayButtonName = "TodayButton";
        internal const string ContentName = "Content";
        internal const string MonthHeaderName = "MonthHeader";
        internal const string MonthViewName = "MonthView";
        internal const string YearDecadeViewName = "YearDecadeView";
        private const string RootElementName = "LayoutRoot";
        private const string CalendarPresenterName = "CalendarPresenter";
        private const string DaysOfWeekPresenterName = "DaysOfWeekPresenter";
        private const string WeekNumbersPresenterName = "WeekNumbersPresenter";

        /// <summary>
        /// Set only while OnLoopPanelSelectionChaged assigns DisplayDate, so OnDisplayDateChanged
        /// skips Refresh(false); the swipe handler rebuilds the neighbouring pages itself.
        /// </summary>
        private bool _isLooping;
        /// <summary>
        /// Guards the FirstDayOfWeek callback so a value copied from the culture in UpdateCulture
        /// is not taken as a user choice.
        /// </summary>
        private bool _updatingFirstDayOfWeekFromCulture;
        /// <summary>
        /// Once true, culture changes no longer overwrite FirstDayOfWeek; nothing in this class
        /// clears it.
        /// </summary>
        private bool _customFirstDayOfWeek;
        private WeakCollectionChangedListener _workDaysListener;
        /// <summary>
        /// DisplayDate saved when Month mode is left; Escape in Year mode restores its year and
        /// month before stepping the mode.
        /// </summary>
        private DateTime _monthSelectedDate;
        /// <summary>
        /// First day of _selectedYear saved when Year mode is left; Escape in Decade mode restores
        /// its year.
        /// </summary>
        private DateTime _yearSelectedDate;
        /// <summary>
        /// Re-entry guard so DisplayModeChanged is raised once even if a handler changes
        /// DisplayMode again.
        /// </summary>
        private bool _changingDisplayMode;
        /// <summary>
        /// Records which of SelectedDateProperty or SelectedDatesProperty started the current
        /// selection change. The first handler to run claims it, the other handler reads it to
        /// avoid writing the change back, and only the claimant clears it; null means no change is
        /// in progress.
        /// </summary>
        private DependencyProperty _selectedDateGroupChangeInitiator;
        /// <summary>
        /// Day where the last tap or hold landed; OnManipulationStarted keeps drag selection going
        /// only when the drag begins on this day.
        /// </summary>
        private DateTime? _anchorDate;
        /// <summary>
        /// Set by Navigate(DateTime) so SetSelectionToDate leaves SelectedDates alone while only
        /// the shown page changes.
        /// </summary>
        private bool _settingCurrentMonth;
        /// <summary>
        /// True during a hold-and-drag selection; written through IsSelecting, which also locks the
        /// loop panel.
        /// </summary>
        private bool _selecting;
        /// <summary>
        /// Set while Select or the SelectedDates handler assigns SelectedDate itself, so the
        /// collection handler does not also run UpdateSelection.
        /// </summary>
        private bool _settingSelectedDate;
        /// <summary>
        /// When true, CoerceDate keeps the time of day of assigned dates instead of truncating them
        /// to midnight.
        /// </summary>
        internal bool _isInDatePicker;
        private DataTemplate DefaultDaySlotTemplate;
        private DataTemplate DefaultBoldedDaySlotTemplate;
        /// <summary>
        /// Page the user is looking at; its date range decides whether a selection needs
        /// navigation, and its header feeds MonthHeader.
        /// </summary>
        private C1CalendarViewModel _currView;
        /// <summary>
        /// Pages bound to the flip view: three in cyclic Previous, Current, Next order when
        /// PART_FlipView exists, otherwise just _currView.
        /// </summary>
        private List<C1CalendarViewModel> _views;
        /// <summary>
        /// Slot of _currView in _views used when OnApplyTemplate rebuilds the list; set to -1
        /// afterwards, which selects the Previous, Current, Next order on later rebuilds.
        /// </summary>
        private int _curViewIndex;
        private WeakCollectionChangedListener _selDatesListener;
        private WeakCollectionChangedListener _bldDatesListener;
        /// <summary>
        /// Data source subscribed for CollectionChanged, kept so RefreshData can unsubscribe before
        /// switching sources.
        /// </summary>
        private INotifyCollectionChanged _sourceNCC;
        /// <summary>
        /// Properties named by StartTimePath and EndTimePath, looked up on the type of the first
        /// data item; null forces a fresh lookup.
        /// </summary>
        private PropertyInfo _startPI;
        private PropertyInfo _endPI;
        /// <summary>
        /// Maps each bolded day to the data items covering it; a day stays in BoldedDates only
        /// while its list is non-empty.
        /// </summary>
        internal Dictionary<DateTime, IList> _boldedDates;

        /// <summary>
        /// Creates automation peer if it is necessary.
        /// </summary>
        /// <returns></returns>
        protected override AutomationPeer OnCreateAutomationPeer()
        {
            // The peer is built once and cached; if the factory returns null, the base peer is
            // returned and creation is tried again on the next call.
            if (_peer == null)
            {
                _peer = AutomationPeerFactory.CreateAutomationPeer(this, typeof(C1Calendar));
            }

            return _peer ?? base.OnCreateAutomationPeer();
        }

        private static void OnIsAnimationEnabledChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((C1Calendar)d).OnIsAnimationEnabledChanged();
        }

        private void OnIsAnimationEnabledChanged()
        {
            // Before the template supplies a loop panel there is nothing to update;
            // OnApplyTemplate and _flipView_Loaded call this again once the panel exists.
            if (_loopPanel != null)
            {
                _loopPanel.CanMove = IsAnimationEnabled;
            }
        }

        /// <summary>
        /// Gets or sets whether or not an animation is enabled.
        /// </summary>
        public bool IsAnimationEnabled
        {
            get { return (bool)GetValue(IsAnimationEnabledProperty); }
            set { SetValue(IsAnimationEnabledProperty, value); }
        }

        /// <summary>
        /// Gets or sets the displayed date.
        /// </summary>
        /// <value>The date displayed in the C1Calendar. <see cref="DateTime"/></value>
        public DateTime DisplayDate
        {
            get { return (DateTime)GetValue(DisplayDateProperty); }
            set { SetValue(DisplayDateProperty, value); }
        }

        private static void OnDisplayDateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((C1Calendar)d).OnDisplayDateChanged(e);
        }

        /// <summary>
        /// Runs for every DisplayDate change, including the nested one caused by coercion.
        /// </summary>
        private void OnDisplayDateChanged(DependencyPropertyChangedEventArgs e)
        {
            // A value outside MinDate..MaxDate, or with a time part outside the date picker, is
            // replaced by its coerced value; that SetValue re-enters this handler, so the
            // remaining steps run once, for the coerced date. Example: with MinDate 2020-01-01,
            // assigning 2019-06-01 stores 2020-01-01 and this call returns.
            var newDate = (DateTime)CoerceDate(e.NewValue);
            if (newDate != (DateTime)e.NewValue)
            {
                SetValue(DisplayDateProperty, newDate);
                return;
            }

            // During a flip-panel swipe the pages already hold the new dates, so the refresh is
            // skipped.
            if (!_isLooping)
            {
                Refresh(false);
            }

            // The public event fires only for a real change, so assigning the same date refreshes
            // without notifying.
            if ((DateTime)e.OldValue != (DateTime)e.NewValue)
            {
                OnDisplayDateChanged(new DateChangedEventArgs((DateTime)e.OldValue, (DateTime)e.NewValue));
            }

            // The header is copied from the current page after the refresh so it matches what is
            // shown.
            SetValue(MonthHeaderProperty, _currView.MonthHeader);
        }

        /// <summary>
        /// Occurs before the displayed month, year or decade is changed.
        /// </summary>
        public event EventHandler<DateChangedEventArgs> DisplayDateChanging;

        /// <summary>
        /// Called by Navigate(DateTime) and after a swipe. It compares year*12+month to decide
        /// whether the page changes: 2024-03-01 and 2024-03-20 both give 24291, so nothing is
        /// assigned. Otherwise the target is snapped to the first day of the period for the current
        /// mode, DisplayDateChanging is raised, and then DisplayDate is set.
        /// </summary>
        private async void OnDisplayDateChanging(DateChangedEventArgs e)
        {
            var newValue = e.NewValue;
            var oldValue = e.OldValue;
            var oldYM = oldValue.Year * 12 + oldValue.Month;
            var newYM = newValue.Year * 12 + newValue.Month;
            if (oldYM != newYM)
            {
                DateTime date;
                if (DisplayMode == CalendarMode.Decade)
                {
                    // Decade pages start at a year divisible by ten: 2027 becomes 2020-01-01.
                    date = new DateTime(newValue.Year - (newValue.Year % 10), 1, 1);
                }
                else if (DisplayMode == CalendarMode.Year)
                {
                    date = new DateTime(newValue.Year, 1, 1);
                }
                else
                {
                    date = new DateTime(newValue.Year, newValue.Month, 1);
                }

                if (DisplayDateChanging != null)
                {
                    // Handlers receive the requested dates in e, not the snapped date that is
                    // assigned afterwards.
                    DisplayDateChanging(this, e);
                }

                DisplayDate = date;
            }
            // The flag was set in Navigate so that SetSelectionToDate would not reset the
            // selection while only the page changes. It is cleared after DisplayDate is
            // assigned, and also after a same-month navigation.
            _settingCurrentMonth = false;
        }

        /// <summary>
        /// Occurs when the <see cref="P:C1.Xaml.Calendar.C1Calendar.DisplayDate"/> property value is changed.
        /// </summary>
        public event EventHandler<DateChangedEventArgs> DisplayDateChanged;

        private void OnDisplayDateChanged(DateChangedEventArgs e)
        {
            if (DisplayDateChanged != null)
            {
                DisplayDateChanged(this, e);
            }
        }

        /// <summary>
        /// Occurs when the <see cref="P:C1.Xaml.Calendar.C1Calendar.SelectedDate"/> property value is changed.
        /// </summary>
        public event EventHandler<DateChangedEventArgs> SelectedDateChanged;

        private void OnSelectedDateChanged(DateChangedEventArgs e)
        {
            if (SelectedDateChanged != null)
            {
                SelectedDateChanged(this, e);
            }
        }

        /// <summary>
        /// Gets or sets the current view: month, year, or the twelve years in a decade.
        /// </summary>
        public CalendarMode DisplayMode
        {
            get { return (CalendarMode)GetValue(DisplayModeProperty); }
            set { SetValue(DisplayModeProperty, value); }
        }

        private static void OnDisplayModeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((C1Calendar)d).OnDisplayModeChanged((CalendarMode)e.OldValue, (CalendarMode)e.NewValue);
        }

        /// <summary>
        /// Gets or sets the selected date in calendar.
        /// </summary>
        /// <value>
        /// The date currently selected in the C1Calendar. <see cref="DateTime"/></value>
        public DateTime SelectedDate
        {
            get { return (DateTime)GetValue(SelectedDateProperty); }
            set { SetValue(SelectedDateProperty, value); }
        }

        private static void OnSelectedDateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((C1Calendar)d).OnSelectedDateChanged(e);
        }

        private void OnSelectedDateChanged(DependencyPropertyChangedEventArgs e)
        {
            // Same coerce-and-re-enter pattern as DisplayDate: an out-of-range or timed value is
            // stored coerced and handled on the nested call.
            var newDate = (DateTime)CoerceDate(e.NewValue);
            if (newDate != (DateTime)e.NewValue)
            {
                SetValue(SelectedDateProperty, newDate);
                return;
            }

            // Claims the change for SelectedDate unless SelectedDates started it; in that case
            // SetSelectionToDate returns at once so the list that caused this change is not reset
            // to a single date.
            if (_selectedDateGroupChangeInitiator == null)
                _selectedDateGroupChangeInitiator = SelectedDateProperty;

            // Makes SelectedDates hold exactly SelectedDate, unless a navigation or a list-driven
            // change is in progress.
            SetSelectionToDate();

            if (_selectedDateGroupChangeInitiator == SelectedDateProperty)
                _selectedDateGroupChangeInitiator = null;

            // Raised after the flag is released, whichever side started the change.
            OnSelectedDateChanged(new DateChangedEventArgs((DateTime)e.OldValue, (DateTime)e.NewValue));
        }

        /// <summary>
        /// Drops the time part except inside the date picker, then clamps to the date parts of
        /// MinDate and MaxDate. Callers cast the returned object back to DateTime.
        /// </summary>
        private object CoerceDate(object baseValue)
        {
            var date = (DateTime)baseValue;
            if(!_isInDatePicker) date = date.Date;
            if (date < MinDate.Date)
                return MinDate.Date;
            else if (date > MaxDate.Date)
                return MaxDate.Date;
            return date;
        }

        /// <summary>
        /// Gets or sets the minimum valid date.
        /// </summary>
        public DateTime MinDate
        {
            get { return (DateTime)GetValue(MinDateProperty); }
            set { SetValue(MinDateProperty, value); }
        }

        private static void OnMinDateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((C1Calendar)d).OnMinDateChanged(e);
        }

        /// <summary>
        /// Raises when the <see cref="C1.Xaml.Calendar.C1Calendar.MinDate"/> property value is changed.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        protected virtual void OnMinDateChanged(DependencyPropertyChangedEventArgs e)
        {
            // Throws ArgumentException when the new minimum lies above MaxDate.
            if ((DateTime)e.NewValue > MaxDate)
                ThrowMinMax();
            // Pulls SelectedDate up to the new minimum; its own callback then updates
            // SelectedDates and the shown page.
            if (SelectedDate < MinDate)
                SetValue(SelectedDateProperty, MinDate);
            Refresh(false);
        }

        /// <summary>
        /// Gets or sets the maximum valid date.
        /// </summary>
        public DateTime MaxDate
        {
            get { return (DateTime)GetValue(MaxDateProperty); }
            set { SetValue(MaxDateProperty, value); }
        }

        private static void OnMaxDateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((C1Calendar)d).OnMaxDateChanged(e);
        }

        /// <summary>
        /// Raises when the <see cref="C1.Xaml.Calendar.C1Calendar.MaxDate"/> property value is changed.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        protected virtual void OnMaxDateChanged(DependencyPropertyChangedEventArgs e)
        {
            // Throws ArgumentException when the new maximum lies below MinDate, then pulls
            // SelectedDate down to it if needed.
            if ((DateTime)e.NewValue < MinDate)
                ThrowMinMax();
            if (SelectedDate > MaxDate)
                SetValue(SelectedDateProperty, MaxDate);
            Refresh(false);
        }

        /// <summary>
        /// Gets or sets a value that indicates whether to display a column
        /// of numbers that correspond to the number of each week in the calendar.
        /// </summary>
        public bool ShowWeekNumbers
        {
            get { return (bool)GetValue(ShowWeekNumbersProperty); }
            set { SetValue(ShowWeekNumbersProperty, value); }
        }

        /// <summary>
        /// Gets a collection of days that are currently selected in the calendar control.
        /// </summary>
        public DateList SelectedDates
        {
            get { return (DateList)GetValue(SelectedDatesProperty); }
            set { SetValue(SelectedDatesProperty, value); }
        }

        private static void OnSelectedDatesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((C1Calendar)d).SelectedDatesChanged(e);
        }

        /// <summary>
        /// Moves the collection listener from the old list to the new one, so edits to a list that
        /// is no longer assigned stop reaching OnCollectionChanged.
        /// </summary>
        private void SelectedDatesChanged(DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue is DateList && _selDatesListener != null)
            {
                _selDatesListener.Disconnect();
                _selDatesListener = null;
            }

            if (e.NewValue is DateList)
            {
                // The listener is created with this control as its target; list edits come back
                // through ICollectionChangedListener.OnCollectionChanged.
                _selDatesListener = WeakCollectionChangedListener.CreateIfNecessary((DateList)e.NewValue, this);
            }
        }

        /// <summary>
        /// Handles an edit of SelectedDates after initialisation. It trims dates outside the range,
        /// then, if the list started the change, moves SelectedDate into the list, and finally
        /// brings the view to SelectedDate.
        /// </summary>
        private void _selectedDates_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Only the first entry is checked, and the loop removes from the front until an
            // in-range date appears, so this trimming treats the list as ascending. Example: [Dec
            // 30, Dec 31, Jan 2] with MinDate Jan 1 loses its first two entries.
            if (SelectedDates.Count > 0 && SelectedDates[0] < MinDate)
            {
                for (int i = 0; i < SelectedDates.Count;)
                {
                    if (SelectedDates[i] >= MinDate)
                        break;
                    SelectedDates.RemoveAt(i);
                }
            }
            // Triggered by the last entry; this loop scans the whole list and removes every date
            // past MaxDate, advancing i only when nothing was removed.
            if (SelectedDates.Count > 0 && SelectedDates[SelectedDates.Count - 1] > MaxDate)
            {
                for (int i = 0; i < SelectedDates.Count;)
                {
                    if (SelectedDates[i] > MaxDate)
                        SelectedDates.RemoveAt(i);
                    else
                        i++;
                }
            }

            // Claimed only if SelectedDate did not start this change; otherwise SetSelectionToDate
            // is writing the list and SelectedDate must stay as it is.
            if (_selectedDateGroupChangeInitiator == null)
            {
                _selectedDateGroupChangeInitiator = SelectedDatesProperty;

                if (SelectedDates.Count > 0)
                {
                    // If SelectedDate is no longer among the selected days, the first entry takes
                    // its place. Because the list claimed the change, SetSelectionToDate returns
                    // early in the nested SelectedDate callback and leaves the list untouched.
                    if (!SelectedDates.Contains(SelectedDate))
                    {
                        _settingSelectedDate = true;
                        SelectedDate = SelectedDates[0];
                        _settingSelectedDate = false;
                    }
                }
            }

            // Navigates to SelectedDate when it falls outside the current page, otherwise redraws
            // slot states.
            if (!_settingSelectedDate)
                UpdateSelection(SelectedDate);

            if (_selectedDateGroupChangeInitiator == SelectedDatesProperty)
                _selectedDateGroupChangeInitiator = null;
        }

        /// <summary>
        /// Gets a collection of <see cref="System.DateTime"/> objects that represent the bolded dates.
        /// </summary>
        public DateList BoldedDates
        {
            get { return (DateList)GetValue(BoldedDatesProperty); }
            set { SetValue(BoldedDatesProperty, value); }
        }

        /// <summary>
        /// Bolded state is shown in the slots, so a list edit only refreshes slots rather than
        /// rebuilding pages.
        /// </summary>
        private void _boldedDates_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            RefreshSlots();
        }

        private static void OnBoldedDatesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((C1Calendar)d).BoldedDatesChanged(e);
        }

        /// <summary>
        /// Swaps the listener to the new list, then redraws slots for its contents.
        /// </summary>
        private void BoldedDatesChanged(DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue is DateList && _bldDatesListener != null)
            {
                _bldDatesListener.Disconnect();
                _bldDatesListener = null;
            }

            if (e.NewValue is DateList)
            {
                _bldDatesListener = WeakCollectionChangedListener.CreateIfNecessary((DateList)e.NewValue, this);
            }

            RefreshSlots();
        }

        /// <summary>
        /// Gets or sets the maximum number of dates that you can select.
        /// </summary>
        public int MaxSelectionCount
        {
            get { return (int)GetValue(MaxSelectionCountProperty); }
            set { SetValue(MaxSelectionCountProperty, value); }
        }

        private static void OnMaxSelectionCountChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((C1Calendar)d).OnMaxSelectionCountChanged(e);
        }

        private void OnMaxSelectionCountChanged(DependencyPropertyChangedEventArgs e)
        {
            // Values below 1 are replaced by 1; the nested callback then runs the other branch
            // with the corrected value.
            if (MaxSelectionCount < 1)
            {
                SetValue(MaxSelectionCountProperty, (int)1);
                return;
            }
            else
            {
                // Each page switches between single and extended selection according to
                // SelectionMode.
                UpdateSelectionMode();
                // Extra dates are dropped from the end: with five selected and a new limit of 3,
                // indices 4 and 3 are removed, keeping the first three.
                if (SelectedDates != null && SelectedDates.Count > MaxSelectionCount)
                    for (int i = SelectedDates.Count - 1; i > MaxSelectionCount - 1; i--)
                        SelectedDates.RemoveAt(i);
            }

            Refresh(false);
        }

        internal SelectionMode SelectionMode
        {
            get
            {
                // A limit of 1 (or less) means single selection; anything higher is extended.
                return MaxSelectionCount <= 1
                    ? SelectionMode.Single
                    : SelectionMode.Extended;
            }
        }

        /// <summary>
        /// Gets or sets the first day of the week.
        /// </summary>
        public DayOfWeek FirstDayOfWeek
        {
            get { return (DayOfWeek)GetValue(FirstDayOfWeekProperty); }
            set { SetValue(FirstDayOfWeekProperty, value); }
        }

        private static void OnFirstDayOfWeekChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // A value set from outside marks FirstDayOfWeek as custom so UpdateCulture stops
            // replacing it; week rows shift, so a full refresh follows.
            if (!((C1Calendar)d)._updatingFirstDayOfWeekFromCulture)
                ((C1Calendar)d)._customFirstDayOfWeek = true;

            ((C1Calendar)d).Refresh(true);
        }

        /// <summary>
        /// Gets a content of monthheader.
        /// </summary>
        public object MonthHeader
        {
            get { return GetValue(MonthHeaderProperty); }
        }

        /// <summary>
        /// Gets or sets a value that determines whether to show monthheader.
        /// </summary>
        public bool ShowMonthHeader
        {
            get { return (bool)GetValue(ShowMonthHeaderProperty); }
            set { SetValue(ShowMonthHeaderProperty, value); }
        }

        private static void OnWorkDaysChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((C1Calendar)d).OnWorkDaysChanged(e);
        }

        private void OnWorkDaysChanged(DependencyPropertyChangedEventArgs e)
        {
            // Assigning null stores a new WorkDays instance instead; the nested callback wires its
            // listener and refreshes.
            if (e.NewValue == null)
            {
                SetValue(WorkDaysProperty, new WorkDays());
                return;
            }

            if (e.OldValue is WorkDays && _workDaysListener != null)
            {
                _workDaysListener.Disconnect();
                _workDaysListener = null;
            }

            if (e.NewValue is WorkDays)
            {
                _workDaysListener = WeakCollectionChangedListener.CreateIfNecessary((WorkDays)e.NewValue, this);
            }

            // Before the first page is initialised there is nothing to redraw.
            if (IsInitializedInternal)
                Refresh(true);
        }

        private void _workDays_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Any change to the work-day set triggers a full refresh of every page.
            Refresh(true);
        }

        /// <summary>
        /// Gets the workdays.
        /// </summary>
        public WorkDays WorkDays
        {
            get { return (WorkDays)GetValue(WorkDaysProperty); }
            set { SetValue(WorkDaysProperty, value); }
        }

        /// <summary>
        /// Gets or sets a DataTemplate that is used to display each day.
        /// </summary>
        public DataTemplate DaySlotTemplate
        {
            get { return (DataTemplate)GetValue(DaySlotTemplateProperty); }
            set { SetValue(DaySlotTemplateProperty, value); }
        }

        /// <summary>
        /// DaySlotTemplate and BoldedDaySlotTemplate share this callback, which asks for
        /// Refresh(false).
        /// </summary>
        private static void OnDaySlotTemplateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((C1Calendar)d).Refresh(false);
        }

        /// <summary>
        /// Gets or sets a DataTemplate that is used to display each bolded day.
        /// </summary>
        public DataTemplate BoldedDaySlotTemplate
        {
            get { return (DataTemplate)GetValue(BoldedDaySlotTemplateProperty); }
            set { SetValue(BoldedDaySlotTemplateProperty, value); }
        }

        /// <summary>
        /// Gets or sets a DataTemplateSelector that selects a DataTemplate to use
        /// to display a day in the C1Calendar control.
        /// </summary>
        public DataTemplateSelector DaySlotTemplateSelector
        {
            get { return (DataTemplateSelector)GetValue(DaySlotTemplateSelectorProperty); }
            set { SetValue(DaySlotTemplateSelectorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the Style that is used when rendering the day in the calendar view.
        /// </summary>
        public Style DaySlotStyle
        {
            get { return (Style)GetValue(DaySlotStyleProperty); }
            set { SetValue(DaySlotStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the data template that is used to display the name of each day of the week.
        /// </summary>
        public DataTemplate DayOfWeekSlotTemplate
        {
            get { return (DataTemplate)GetValue(DayOfWeekSlotTemplateProperty); }
            set { SetValue(DayOfWeekSlotTemplateProperty, value); }
        }

        /// <summary>
        /// Gets or sets a DataTemplateSelector that selects a DataTemplate to use to display
        /// a DayOfWeek in C1Calendar control.
        /// </summary>
        public DataTemplateSelector DayOfWeekSlotTemplateSelector
        {
            get { return (DataTemplateSelector)GetValue(DayOfWeekSlotTemplateSelectorProperty); }
            set { SetValue(DayOfWeekSlotTemplateSelectorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the style that is used when rendering the DayOfWeek in calendar view.
        /// </summary>
        public Style DayOfWeekSlotStyle
        {
            get { return (Style)GetValue(DayOfWeekSlotStyleProperty); }
            set { SetValue(DayOfWeekSlotStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the style that is used when rendering the buttons on C1Calendar.
        /// </summary>
        public Style ButtonStyle
        {
            get { return (Style)GetValue(ButtonStyleProperty); }
            set { SetValue(ButtonStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the style that is used when rendering the today button on C1Calendar.
        /// </summary>
        public Style TodayButtonStyle
        {
            get { return (Style)GetValue(TodayButtonStyleProperty); }
            set { SetValue(TodayButtonStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value that determines whether to show today button.
        /// </summary>
        public bool ShowTodayButton
        {
            get { return (bool)GetValue(ShowTodayButtonProperty); }
            set { SetValue(ShowTodayButtonProperty, value); }
        }

        /// <summary>
        /// Gets or sets the day of week format (the format of displaying days of week).
        /// </summary>
        /// <value>The format of displaying days of week.</value>
        public object DayOfWeekFormat
        {
            get { return GetValue(DayOfWeekFormatProperty); }
            set { SetValue(DayOfWeekFormatProperty, value); }
        }

        /// <summary>
        /// Used by DayOfWeekFormat and WeekendBrush, whose changes ask for a full refresh.
        /// </summary>
        private static void OnPropChangedFull(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((C1Calendar)d).Refresh(true);
        }

        /// <summary>
        /// Used by AdjacentDayBrush and DisabledDayBrush, which ask for Refresh(false).
        /// </summary>
        private static void OnPropChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((C1Calendar)d).Refresh(false);
        }

        /// <summary>
        /// Gets or sets the data items source.
        /// </summary>
        public IEnumerable DataSource
        {
            get { return (IEnumerable)GetValue(DataSourceProperty); }
            set { SetValue(DataSourceProperty, value); }
        }

        /// <summary>
        /// Gets or sets the name or path of the property that is used to get and set item starttime.
        /// </summary>
        public string StartTimePath
        {
            get { return (string)GetValue(StartTimePathProperty); }
            set { SetValue(StartTimePathProperty, value); }
        }

        /// <summary>
        /// Gets or sets the name or path of the property that is used to get and set item endtime.
        /// </summary>
        public string EndTimePath
        {
            get { return (string)GetValue(EndTimePathProperty); }
            set { SetValue(EndTimePathProperty, value); }
        }

        /// <summary>
        /// Shared by DataSource, StartTimePath and EndTimePath: RefreshData clears the cached
        /// property lookups, so a new path is looked up on the items again.
        /// </summary>
        private static void OnDataSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((C1Calendar)d).RefreshData();
        }

        /// <summary>
        /// Gets or sets the background brush for month header.
        /// </summary>
        public Brush MonthHeaderBackground
        {
            get { return (Brush)GetValue(MonthHeaderBackgroundProperty); }
            set { SetValue(MonthHeaderBackgroundProperty, value); }
        }

        /// <summary>
        /// Gets or sets the foreground brush for month header.
        /// </summary>
        public Brush MonthHeaderForeground
        {
            get { return (Brush)GetValue(MonthHeaderForegroundProperty); }
            set { SetValue(MonthHeaderForegroundProperty, value); }
        }

        /// <summary>
        /// Gets or sets the brush used to paint a border around the day of week slot.
        /// </summary>
        public Brush DaysOfWeekBorderBrush
        {
            get { return (Brush)GetValue(DaysOfWeekBorderBrushProperty); }
            set { SetValue(DaysOfWeekBorderBrushProperty, value); }
        }

        /// <summary>
        /// Gets or sets the brush used to paint background for selected days.
        /// </summary>
        public Brush SelectedDayBrush
        {
            get { return (Brush)GetValue(SelectedDayBrushProperty); }
            set { SetValue(SelectedDayBrushProperty, value); }
        }

        /// <summary>
        /// Gets or sets the brush used to paint background for current day.
        /// </summary>
        public Brush TodayBrush
        {
            get { return (Brush)GetValue(TodayBrushProperty); }
            set { SetValue(TodayBrushProperty, value); }
        }

        /// <summary>
        /// Gets or sets the brush used to paint background for weekend day.
        /// </summary>
        public Brush WeekendBrush
        {
            get { return (Brush)GetValue(WeekendBrushProperty); }
            set { SetValue(WeekendBrushProperty, value); }
        }

        /// <summary>
        /// Gets or sets the brush used to paint background for adjacent day.
        /// </summary>
        public Brush AdjacentDayBrush
        {
            get { return (Brush)GetValue(AdjacentDayBrushProperty); }
            set { SetValue(AdjacentDayBrushProperty, value); }
        }

        /// <summary>
        /// Gets or sets the brush used to paint background for disabled day.
        /// </summary>
        public Brush DisabledDayBrush
        {
            get { return (Brush)GetValue(DisabledDayBrushProperty); }
            set { SetValue(DisabledDayBrushProperty, value); }
        }

        /// <summary>
        /// Gets or sets the brush used to paint a border around day.
        /// </summary>
        public Brush DayBorderBrush
        {
            get { return (Brush)GetValue(DayBorderBrushProperty); }
            set { SetValue(DayBorderBrushProperty, value); }
        }

        /// <summary>
        /// Gets or sets the font family used to display the month and year in the header.
        /// </summary>
        public FontFamily MonthHeaderFontFamily
        {
            get { return (FontFamily)GetValue(MonthHeaderFontFamilyProperty); }
            set { SetValue(MonthHeaderFontFamilyProperty, value); }
        }

        /// <summary>
        /// Gets or sets the font size used to display the month and year in the header.
        /// </summary>
        public double MonthHeaderFontSize
        {
            get { return (double)GetValue(MonthHeaderFontSizeProperty); }
            set { SetValue(MonthHeaderFontSizeProperty, value); }
        }

        /// <summary>
        /// Occurs when the calendar mode is changed.
        /// </summary>
        public event EventHandler<CalendarModeChangedEventArgs> DisplayModeChanged;

        private void OnDisplayModeChanged(CalendarModeChangedEventArgs e)
        {
            if (DisplayModeChanged != null)
            {
                DisplayModeChanged(this, e);
            }
        }

        private void OnDisplayModeChanged(CalendarMode oldValue, CalendarMode newValue)
        {
            // Closes any open drag or keyboard selection batch before the page changes under it.
            FinishSelection();

            if (oldValue == CalendarMode.Month)
            {
                // The shown month also becomes the picked year and month, so the Year view starts
                // on it and Escape can return to it.
                _monthSelectedDate = DisplayDate;
                _selectedYear = DisplayDate.Year;
                _selectedMonth = DisplayDate.Month;
            }
            else if (oldValue == CalendarMode.Year)
            {
                // Leaving Year saves the picked year for Escape in Decade mode.
                _yearSelectedDate = new DateTime(_selectedYear, 1, 1);
            }

            if (newValue == CalendarMode.Year)
            {
                // Month to Year shows the year containing the shown month; from Decade it shows
                // the year picked with SelectSlot.
                if (oldValue == CalendarMode.Month)
                {
                    DisplayDate = new DateTime(DisplayDate.Year, 1, 1);
                }
                else
                {
                    DisplayDate = new DateTime(_selectedYear, 1, 1);
                }
            }
            else if (newValue == CalendarMode.Decade)
            {
                // Uses the current page's date floored to its decade: 2027 gives 2020-01-01.
                var yr = _currView.DisplayDate.Year;
                DisplayDate = new DateTime(yr - (yr % 10), 1, 1);
            }
            else
            {
                // Back in Month mode the month picked in Year mode, or saved when Month was left,
                // is shown.
                DisplayDate = new DateTime(_selectedYear, _selectedMonth, 1);
            }

            // Neighbour page dates are recomputed for the new mode before each page switches mode
            // and rebuilds.
            UpdateDatesInViews();

            foreach (var view in _views)
            {
                view.UpdateDisplayMode(newValue);
                view.Refresh(true);
            }

            // Raised only for a real change and never from inside its own handler.
            if (!_changingDisplayMode && oldValue != newValue)
            {
                _changingDisplayMode = true;
                OnDisplayModeChanged(new CalendarModeChangedEventArgs(oldValue, newValue));
                _changingDisplayMode = false;
            }
        }

        /// <summary>
        /// When overridden in a derived class, is invoked whenever application code or internal processes
        /// (such as a rebuilding layout pass) call the ApplyTemplate. In simplest terms, this means the method
        /// is called just before a UI element displays in an application. For more information, see Remarks.
        /// </summary>
        protected override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            var root = GetTemplateChild(RootElementName) as FrameworkElement;

            // With PART_FlipView the control shows three pages in a looping panel; without it only
            // _currView is shown, bound as the layout root's DataContext.
            _flipView = GetTemplateChild("PART_FlipView") as ItemsControl;
            if (_flipView != null)
            {
                _views.Clear();
                if (_views.Count < 3)
                {
                    // The three pages are arranged so _currView sits at _curViewIndex with
                    // Previous just before and Next just after it, cyclically as GetPrevIndex and
                    // GetNextIndex count. For index 0 the list is [current, next, previous]:
                    // previous of 0 wraps to 2 and next is 1.
                    if (_curViewIndex == 0 || _curViewIndex == 2)
                    {
                        var viewModelPrev = new C1CalendarViewModel(this, C1CalendarViewModel.ViewModelType.Previous);
                        var viewModelNext = new C1CalendarViewModel(this, C1CalendarViewModel.ViewModelType.Next);
                        if (_curViewIndex == 0)
                        {
                            _views.Add(_currView);
                            _views.Add(viewModelNext);
                            _views.Add(viewModelPrev);
                        }
                        else
                        {
                            // For index 2 the list is [next, previous, current]: previous of 2 is
                            // 1 and next wraps to 0.
                            _views.Add(viewModelNext);
                            _views.Add(viewModelPrev);
                            _views.Add(_currView);
                        }
                    }
                    else
                    {
                        // For index 1, or -1 after the first build, the plain Previous, Current,
                        // Next order is used.
                        var viewModelPrev = new C1CalendarViewModel(this, C1CalendarViewModel.ViewModelType.Previous);
                        var viewModelNext = new C1CalendarViewModel(this, C1CalendarViewModel.ViewModelType.Next);
                        _views.Add(viewModelPrev);
                        _views.Add(_currView);
                        _views.Add(viewModelNext);
                    }

                    _curViewIndex = -1;
                }

                // The panel may not exist yet; _flipView_Loaded hooks it once the flip view has
                // loaded.
                _flipView.ItemsSource = _views;
                _flipView.Loaded += _flipView_Loaded;

                _loopPanel = _flipView.ItemsPanelRoot as C1LoopPanel;
            }
            else
            {
                // Without a flip view only the current page remains in _views.
                if (_views.Count > 1)
                {
                    _views.Clear();
                    _views.Add(_currView);
                }
                
                if (root != null)
                {
                    root.DataContext = _currView;
                }
            }

            _btnBack = GetTemplateChild(ButtonBackName) as Button;
            if (_btnBack != null)
            {
                _btnBack.Click += (s, e) =>
                {
                    // In right-to-left layout the back button moves forward in time, and the next
                    // button below moves backward.
                    Navigate(FlowDirection == FlowDirection.LeftToRight ? -1 : 1);
                };
            }

            _btnNext = GetTemplateChild(ButtonNextName) as Button;
            if (_btnNext != null)
            {
                _btnNext.Click += (s, e) =>
                {
                    Navigate(FlowDirection == FlowDirection.LeftToRight ? 1 : -1);
                };
            }

            _btnToday = GetTemplateChild(TodayButtonName) as Button;
            if (_btnToday != null)
            {
                _btnToday.Click += (s, e) =>
                {
                    // Navigates to today's month first, then selects today only when it lies
                    // within MinDate and the date part of MaxDate.
                    DateTime today = DateTime.Today;
                    Navigate(today);
                    if ((today >= MinDate && today <= MaxDate.Date))
                        Select(today, SelectionCommand.Select, 1);
                };
            }

            // Pushes IsAnimationEnabled into the loop panel if one was found above.
            OnIsAnimationEnabledChanged();

            // Full refresh so the new template parts show the current state and the back and next
            // buttons get their enabled states.
            Refresh(true);
        }

        private void OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Clips rendering to the control's own rectangle at its new size.
            Clip = new RectangleGeometry { Rect = new Rect(new Point(), e.NewSize) };
        }

        private void UpdateCulture()
        {
            // Runs only when the current culture differs from the cached one; the first call takes
            // it because Culture starts out null.
            if (!CultureInfo.CurrentCulture.Equals(Culture))
            {
                Culture = CultureInfo.CurrentCulture;

                if (!_customFirstDayOfWeek)
                {
                    _updatingFirstDayOfWeekFromCulture = true;
                    SetValue(FirstDayOfWeekProperty, Culture.DateTimeFormat.FirstDayOfWeek);
                    _updatingFirstDayOfWeekFromCulture = false;
                }
            }
        }

        /// <summary>
        /// Culture last applied by UpdateCulture.
        /// </summary>
        internal CultureInfo Culture { get; private set; }

        private bool IsInitializedInternal
        {
            // True once the current page reports itself initialised; Navigate, Refresh,
            // RefreshSlots and the collection listener do nothing before then.
            get { return _currView != null && _currView.IsInitializedInternal; }
        }

        internal Button TodayButton
        {
            get { return _btnToday; }
        }

        /// <summary>
        /// Navigates to the previous/next month, year, or series of years.
        /// </summary>
        /// <param name="increment">A value of 1 represents the next month, year, or series of years; 
        /// a value of ?1 is the previous; 0 is the current.
        /// </param>
        public void Navigate(int increment)
        {
            // Ignored until the current page is initialised.
            if (!IsInitializedInternal)
            {
                return;
            }
            NavigateInternal(increment);
        }

        /// <summary>
        /// Navigates to the current date.
        /// </summary>
        public void Today()
        {
            // Makes today the anchor for a following drag and selects it; Select clamps it to
            // MinDate..MaxDate, and UpdateSelection navigates if it is off-page.
            _anchorDate = DateTime.Today;
            Select(_anchorDate.Value, SelectionCommand.Select, 1);
        }

        /// <summary>
        /// Gets the DateTime value at specified coordinates.
        /// </summary>
        /// <param name="calendar">Calendar</param>
        /// <param name="location">Coordinates</param>
        /// <returns></returns>
        public static DateTime? GetDateTimeAtPoint(C1Calendar calendar, Point location)
        {
            // Hit-tests from the last element returned by UIElementEx.GetParents for the calendar
            // and returns the date of the first hit element whose DataContext is a DaySlot, or
            // null when none is hit.
            IEnumerable<UIElement> results = UIElementEx.HitTest(UIElementEx.GetParents(calendar, true).Last() as UIElement, location);

            foreach (var element in results)
            {
                FrameworkElement fe = element as FrameworkElement;
                if (fe != null && fe.DataContext is DaySlot)
                {
                    var d = ((DaySlot)fe.DataContext).Date;
                    return d;
                }
            }

            return null;
        }

        /// <summary>
        /// Updates the control state.
        /// </summary>
        /// <param name="full">True if full refresh is required (month header and day slot collection
        /// must be updated); False if only the culture info was changed.</param>
        public void Refresh(bool full)
        {
            // Page dates and button states are updated even before initialisation; page rebuilding
            // waits until the current page is ready.
            UpdateDatesInViews();

            if (!IsInitializedInternal)
            {
                return;
            }
            // The culture is checked on each refresh, so a changed current culture is picked up
            // and may reset FirstDayOfWeek.
            UpdateCulture();

            foreach (var item in _views)
            {
                item.Refresh(full);
            }
        }

        internal bool IsWorkingDay(DateTime day)
        {
            // A day counts as working when its weekday is in WorkDays.
            return WorkDays.Contains(day.DayOfWeek);
        }

        /// <summary>
        /// Gates RefreshSlots; set by _loaded_Loaded.
        /// </summary>
        private bool _loaded;

        private void _loaded_Loaded(object a, RoutedEventArgs e)
        {
            // Kept false during the initial sync so the calls below skip RefreshSlots; the slots
            // are then refreshed once at the end.
            _loaded = false;
            SetSelectionToDate();
            UpdateSelection(SelectedDate);
            _loaded = true;
            RefreshSlots();
        }

        /// <summary>
        /// Year and month picked in Year or Decade mode; OnDisplayModeChanged uses them to choose
        /// the page shown after the mode steps.
        /// </summary>
        internal int _selectedMonth, _selectedYear;

        /// <summary>
        /// Direction of the last swipe step when animation is off: -1, 0 or 1. Reset to 0 when a
        /// pointer or manipulation ends.
        /// </summary>
        private int _increment;

        /// <summary>
        /// Core selection routine for taps, holds, drags and keys. It clamps the range to
        /// MinDate..MaxDate and MaxSelectionCount, then either toggles the range or replaces
        /// SelectedDates with it, extending from SelectedDate for Extend. daysNumber is 1 for a day
        /// and 7 for a week-number slot.
        /// </summary>
        private void Select(DateTime day, SelectionCommand cmd, int daysNumber)
        {
            bool inUpdate = false;
            // End of the requested range, computed before clamping so the MaxDate check below sees
            // the original end.
            DateTime lastDay = day.AddDays(daysNumber - 1);

            if (day < MinDate)
            {
                // A range starting before MinDate keeps only its in-range part. Example: a week
                // row starting three days before MinDate (daysNumber 7) ends at MinDate+3, so
                // daysNumber becomes 4 starting at MinDate.
                if (lastDay <= MinDate)
                {
                    daysNumber = 1;
                }
                else
                {
                    daysNumber = lastDay.Subtract(MinDate.Date).Days + 1;
                }
                day = MinDate.Date;
            }
            else if (day > MaxDate)
            {
                day = MaxDate.Date;
            }

            // A range running past MaxDate is cut to end on it: a week starting two days before
            // MaxDate gives daysNumber 3.
            if (lastDay > MaxDate)
            {
                daysNumber = MaxDate.Subtract(day).Days + 1;
            }

            var maxSelectionCount = MaxSelectionCount;

            // With single selection, Extend and Toggle act like Select.
            if (maxSelectionCount == 1)
            {
                cmd = SelectionCommand.Select;
            }

            var selDates = SelectedDates;

            // A week-number click with MaxSelectionCount 3 covers only the first three days.
            if (maxSelectionCount < daysNumber)
            {
                daysNumber = maxSelectionCount;
            }

            if (cmd == SelectionCommand.Toggle)
            {
                // The batch is opened here only if nobody else opened it; inUpdate records that
                // this call owns it.
                if (!selDates.InUpdate)
                {
                    inUpdate = true;
                    selDates.BeginUpdate();
                }
                bool sel = selDates.Contains(day);
                // A partially selected multi-day range counts as unselected, so toggling it fills
                // the gaps instead of clearing it. Example: a week with 2 of 7 days selected gives
                // cnt 2, so the other five are added.
                if (sel && 1 < daysNumber)
                {
                    int cnt = 0;
                    for (int i = 0; i < daysNumber; ++i)
                    {
                        if (selDates.Contains(day.AddDays(i)))
                        {
                            ++cnt;
                        }
                    }
                    if (0 < cnt && cnt < daysNumber)
                    {
                        sel = false;
                    }
                }
                if (sel)
                {
                    for (int i = 0; i < daysNumber; ++i)
                    {
                        selDates.Remove(day.AddDays(i));
                    }
                }
                else
                {
                    for (int i = 0; i < daysNumber; ++i)
                    {
                        // Adding stops once MaxSelectionCount dates are selected, counting dates
                        // selected earlier.
                        if (selDates.Count == maxSelectionCount)
                        {
                            break;
                        }
                        DateTime selDay = day.AddDays(i);
                        if (!selDates.Contains(selDay))
                        {
                            selDates.Add(selDay);
                        }
                    }
                }
            }
            else
            {
                var beginDate = day;
                lastDay = day.AddDays(daysNumber - 1);

                // Extend spans from SelectedDate to the tapped range. Example: with SelectedDate
                // the 10th, Shift-tap on the 14th gives the 10th to the 14th; Shift-tap on the 6th
                // gives the 6th to the 10th, because lastDay is pushed out to SelectedDate plus
                // daysNumber-1.
                if (cmd == SelectionCommand.Extend)
                {
                    if (SelectedDate < day)
                    {
                        beginDate = SelectedDate;
                    }
                    else
                    {
                        if (lastDay < SelectedDate.AddDays(daysNumber - 1))
                        {
                            lastDay = SelectedDate.AddDays(daysNumber - 1);
                        }
                    }
                }
                else
                {
                    // Plain Select moves SelectedDate to the start of the range; the guard keeps
                    // the resulting list update from also running UpdateSelection.
                    if (SelectedDate != day)
                    {
                        _settingSelectedDate = true;
                        SelectedDate = day;
                        _settingSelectedDate = false;
                    }
                }

                // Recomputed span; with Extend it can exceed MaxSelectionCount and is cut by the
                // loop below.
                daysNumber = lastDay.Subtract(beginDate).Days + 1;

                // Skips rewriting when the list already holds exactly this span, so no change
                // notification is produced.
                bool same = daysNumber == selDates.Count && beginDate == selDates[0] && lastDay == selDates[daysNumber - 1];
                if (!same)
                {
                    if (!selDates.InUpdate)
                    {
                        inUpdate = true;
                        selDates.BeginUpdate();
                    }
                    selDates.Clear();
                    for (int i = 0; i < daysNumber; ++i)
                    {
                        if (selDates.Count == maxSelectionCount)
                        {
                            break;
                        }
                        selDates.Insert(i, beginDate.AddDays(i));
                    }
                }
            }

            // When this call opened the batch and no drag selection is running, the batch is
            // closed with EndUpdate; otherwise it is left open for its owner, such as
            // FinishSelection after a drag, and the view is brought to SelectedDate here.
            if (_selecting || !inUpdate)
            {
                UpdateSelection(SelectedDate);
            }
            else
            {
                selDates.EndUpdate();
            }
        }

        private void SetSelectionToDate()
        {
            if (_settingCurrentMonth)
                return;

            // A change started by SelectedDates must not be overwritten with a single date.
            if (_selectedDateGroupChangeInitiator == SelectedDatesProperty)
                return;

            // Rewrites the list unless it already holds exactly SelectedDate; Clear and Add are
            // wrapped in a batch when none is open.
            if (SelectedDates.Count != 1 || (SelectedDates.Count == 1 && !SelectedDates.Contains(SelectedDate)))
            {
                bool inUpdate = false;
                if (!SelectedDates.InUpdate)
                {
                    SelectedDates.BeginUpdate();
                    inUpdate = true;
                }

                SelectedDates.Clear();
                SelectedDates.Add(SelectedDate);

                if (inUpdate)
                {
                    SelectedDates.EndUpdate();
                }
            }
        }

        private void UpdateSelection(DateTime newDate)
        {
            // _firstMonthDate and _lastMonthDate of the current page bound the dates it shows;
            // outside them the calendar navigates to the date, otherwise only slot states are
            // redrawn.
            if (newDate < _currView._firstMonthDate || newDate > _currView._lastMonthDate)
            {
                Navigate(newDate);
            }
            else
            {
                RefreshSlots();
            }
        }

        private bool IsSelecting
        {
            get
            {
                return _selecting;
            }
            set
            {
                // Starting a drag selection locks the loop panel so the drag selects days instead
                // of swiping pages; ending it restores CanMove from IsAnimationEnabled.
                if (_selecting != value)
                {
                    _selecting = value;
                    if (_loopPanel != null)
                    {
                        _loopPanel.CanMove = IsAnimationEnabled && !_selecting;
                    }
                }
            }
        }

        /// <summary>
        /// Ends drag selection and closes any open SelectedDates batch, such as one opened by a
        /// drag or by Shift with arrow keys.
        /// </summary>
        private void FinishSelection()
        {
            IsSelecting = false;
            if (SelectedDates != null && SelectedDates.InUpdate)
                SelectedDates.EndUpdate();
        }

        private void SelectSlot(DateTime day)
        {
            day.AddDays(1);
            // The slot date is clamped to MinDate..MaxDate.
            if (day < MinDate)
            {
                day = MinDate.Date;
            }
            else if (day > MaxDate)
            {
                day = MaxDate.Date;
            }

            if (DisplayMode == CalendarMode.Decade)
            {
                _selectedYear = day.Year;
                // A decade page covers DisplayDate.Year to Year+9; picking a year outside it, such
                // as 2030 while 2020 to 2029 is shown, navigates to that year and returns, and
                // OnDisplayDateChanging snaps the page to 2030.
                if (_selectedYear < _currView.DisplayDate.Year || _selectedYear > _currView.DisplayDate.Year + 9)
                {
                    Navigate(new DateTime(_selectedYear, 1, 1));
                    return;
                }
            }
            else if (DisplayMode == CalendarMode.Year)
            {
                _selectedYear = day.Year;
                _selectedMonth = day.Month;
                var date = new DateTime(_selectedYear, _selectedMonth, 1);
                // A year page covers twelve months from DisplayDate; a month outside them
                // navigates and returns.
                if (date < _currView.DisplayDate || date > _currView.DisplayDate.AddMonths(11))
                {
                    Navigate(date);
                    return;
                }
            }

            // Otherwise the slots are redrawn so the picked one shows as selected.
            RefreshSlots();
        }

        /// <summary>
        /// In right-to-left layout Left and Right are swapped so arrows move in screen direction;
        /// other keys pass through.
        /// </summary>
        private static VirtualKey GetLogicalKey(FlowDirection flowDirection, VirtualKey originalKey)
        {
            VirtualKey key = originalKey;
            if (flowDirection == FlowDirection.RightToLeft)
            {
                if (originalKey == VirtualKey.Left)
                {
                    key = VirtualKey.Right;
                }
                else if (originalKey == VirtualKey.Right)
                {
                    key = VirtualKey.Left;
                }
            }
            return key;
        }

        /// <summary>
        /// Arrow and paging keys on a day slot move the selection from that slot's date and keep
        /// focus on the new day.
        /// </summary>
        internal void HandleKeyboardSelection(DaySlot slot, KeyRoutedEventArgs e)
        {
            if (slot == null)
            {
                return;
            }

            DateTime day = slot.Date;
            SelectionCommand cmd = SelectionCommand.Select;

            switch (GetLogicalKey(FlowDirection, e.Key))
            {
                case VirtualKey.Up:
                    day = day.AddDays(-7);
                    e.Handled = true;
                    break;
                case VirtualKey.Down:
                    day = day.AddDays(7);
                    e.Handled = true;
                    break;
                case VirtualKey.Home:
                    day = DateTime.Today;
                    e.Handled = true;
                    break;
                case VirtualKey.PageDown:
                    // PageDown goes to the first of the next month, or to today when that month is
                    // the current one. Example: from 2024-05-20 with today 2024-06-03 it selects
                    // 2024-06-03; from 2024-04-20 it selects 2024-05-01. PageUp below works the
                    // same way backwards.
                    day = new DateTime(day.Year, day.Month, 1).AddMonths(1);
                    if (day.Year == DateTime.Today.Year)
                    {
                        if (day.Month == DateTime.Today.Month)
                            day = DateTime.Today;
                    }
                    e.Handled = true;
                    break;
                case VirtualKey.PageUp:
                    day = new DateTime(day.Year, day.Month, 1).AddMonths(-1);
                    if (day.Year == DateTime.Today.Year)
                    {
                        if (day.Month == DateTime.Today.Month)
                            day = DateTime.Today;
                    }
                    e.Handled = true;
                    break;
                // End is consumed but does not move the selection.
                case VirtualKey.End:
                    e.Handled = true;
                    return;
                case VirtualKey.Left:
                    day = day.AddDays(-1);
                    e.Handled = true;
                    break;
                case VirtualKey.Right:
                    day = day.AddDays(1);
                    e.Handled = true;
                    break;
            }

            if (e.Handled)
            {
                // With Shift the SelectedDates batch is opened before Select, so Select does not
                // own it and leaves it open; it stays open until FinishSelection, for example on
                // the next navigation.
                if (KeyboardUtil.Shift)
                {
                    if (!SelectedDates.InUpdate)
                        SelectedDates.BeginUpdate();
                }

                Select(day, cmd, 1);

                // Focus is set through C1BeginInvoke, so it runs after this handler and after any
                // page change that Select started.
                PlatformIndependent.C1BeginInvoke(this, () =>
                {
                    if (_currView != null)
                    {
                        _currView.SetFocusToDay(day);
                    }
                });
            }
        }

        /// <summary>
        /// In Year mode Up and Down move three months and PageUp and PageDown twelve; in Decade
        /// mode they move one and ten years. Left and Right move one unit in either mode.
        /// </summary>
        internal void HandleKeyboardSelection(ViewSlot slot, KeyRoutedEventArgs e)
        {
            if (slot == null)
            {
                return;
            }

            DateTime day = slot.Date;
            VirtualKey originalKey = GetLogicalKey(FlowDirection, e.Key);
            int increment = 0;

            switch (originalKey)
            {
                case VirtualKey.Up:
                    increment = DisplayMode == CalendarMode.Decade ? -1 : -3;
                    e.Handled = true;
                    break;
                case VirtualKey.Down:
                    increment = DisplayMode == CalendarMode.Decade ? 1 : 3;
                    e.Handled = true;
                    break;
                case VirtualKey.Home:
                    day = DateTime.Today;
                    e.Handled = true;
                    break;
                case VirtualKey.PageDown:
                    increment = DisplayMode == CalendarMode.Decade ? 10 : 12;
                    e.Handled = true;
                    break;
                case VirtualKey.PageUp:
                    increment = DisplayMode == CalendarMode.Decade ? -10 : -12;
                    e.Handled = true;
                    break;
                case VirtualKey.End:
                    e.Handled = true;
                    return;
                case VirtualKey.Left:
                    increment = -1;
                    e.Handled = true;
                    break;
                case VirtualKey.Right:
                    increment = 1;
                    e.Handled = true;
                    break;
                // Enter picks the slot and sets DisplayMode one value lower in CalendarMode;
                // OnDisplayModeChanged then shows the picked year or month.
                case VirtualKey.Enter:
                    SelectSlot(day);
                    CalendarMode mode = DisplayMode;
                    DisplayMode = mode - 1;
                    return;
                // Escape restores the year, and in Year mode the month, saved when the finer mode
                // was left, then also sets DisplayMode one value lower, discarding the keyboard
                // pick.
                case VirtualKey.Escape:
                    if (DisplayMode == CalendarMode.Decade)
                    {
                        _selectedYear = _yearSelectedDate.Year;
                    }
                    else
                    {
                        _selectedYear = _monthSelectedDate.Year;
                        _selectedMonth = _monthSelectedDate.Month;
                    }
                    mode = DisplayMode;
                    DisplayMode = mode - 1;
                    return;
            }

            if (increment != 0)
            {
                // Decade mode moves in years and Year mode in months. Example: Down on March 2024
                // in Year mode gives June 2024.
                day = DisplayMode == CalendarMode.Decade ? day.AddYears(increment) : day.AddMonths(increment);
            }

            if (e.Handled)
            {
                SelectSlot(day);
            }
        }

        internal void Navigate(DateTime newDate)
        {
            // Any open selection batch is closed first, so each page change starts with no batch
            // pending.
            FinishSelection();

            // Targets are clamped to the first days of MinDate's and MaxDate's months, since pages
            // start on a first day. Example: with MaxDate 2025-06-15, navigating to 2025-09-01
            // gives 2025-06-01.
            DateTime newCurDate = new DateTime(MinDate.Year, MinDate.Month, 1);
            DateTime lastCurDate = new DateTime(MaxDate.Year, MaxDate.Month, 1);

            if (newDate > lastCurDate)
            {
                newDate = lastCurDate;
            }
            else if (newDate < newCurDate)
            {
                newDate = newCurDate;
            }

            _settingCurrentMonth = true;

            OnDisplayDateChanging(new DateChangedEventArgs(DisplayDate, newDate));
        }

        protected override void OnTapped(TappedRoutedEventArgs e)
        {
            DateTime day;
            int daysNumber;

            // Outside Month mode a tap on a year or month slot picks it and sets DisplayMode one
            // value lower.
            if (DisplayMode != CalendarMode.Month)
            {
                DateTime? slotDate = GetViewSlot(e.OriginalSource);
                if (slotDate.HasValue)
                {
                    SelectSlot(slotDate.Value);
                    CalendarMode mode = DisplayMode;
                    DisplayMode = mode - 1;
                }

                base.OnTapped(e);
                return;
            }

            if (TryFindSlot(e.OriginalSource, out day, out daysNumber))
            {
                if (_currView != null)
                {
                    // Focus follows the tapped day.
                    _currView.SetFocusToDay(day);
                }

                _anchorDate = day;

                // Shift extends from SelectedDate, Ctrl toggles, otherwise the tap selects; Shift
                // wins when both are held. Tapping a week number passes daysNumber 7.
                SelectionCommand command = SelectionCommand.Select;
                if (KeyboardUtil.Shift)
                    command = SelectionCommand.Extend;
                else if (KeyboardUtil.Ctrl)
                    command = SelectionCommand.Toggle;
                Select(day, command, daysNumber);
            }

            base.OnTapped(e);
        }

        /// <summary>
        /// Holding a day starts drag selection: the day becomes the anchor and IsSelecting locks
        /// the loop panel so later pointer moves extend the range.
        /// </summary>
        protected override void OnHolding(HoldingRoutedEventArgs e)
        {
            if (DisplayMode != CalendarMode.Month)
            {
                return;
            }

            DateTime day;
            int daysNumber;
            if (TryFindSlot(e.OriginalSource, out day, out daysNumber))
            {
                _anchorDate = day;
                IsSelecting = true;
                Select(day, SelectionCommand.Select, daysNumber);
            }

            base.OnHolding(e);
        }

        protected override void OnManipulationStarted(ManipulationStartedRoutedEventArgs e)
        {
            if (DisplayMode != CalendarMode.Month)
            {
                base.OnManipulationStarted(e);
                return;
            }

            DateTime day;
            int daysNumber;
            // The position overload hit-tests under the pointer when the event source is the
            // control or its panel.
            if (TryFindSlot(e.OriginalSource, e.Position, out day, out daysNumber))
            {
                // Drag selection continues only when the manipulation begins on the held day; a
                // drag from elsewhere clears IsSelecting and unlocks the panel.
                IsSelecting = _anchorDate == day;
            }

            base.OnManipulationStarted(e);
        }

        protected override void OnPointerMoved(PointerRoutedEventArgs e)
        {
            // Moving a mouse collapses the back and next buttons; other pointer types make them
            // visible.
            if (e.Pointer.PointerDeviceType == PointerDeviceType.Mouse)
            {
                if (_btnNext != null)
                {
                    _btnNext.Visibility =
                    _btnBack.Visibility = Visibility.Collapsed;
                }
            }
            else
            {
                if (_btnNext != null)
                {
                    _btnNext.Visibility =
                    _btnBack.Visibility = Visibility.Visible;
                }
            }

            if (DisplayMode != CalendarMode.Month)
            {
                base.OnPointerMoved(e);
                return;
            }

            // While the panel is sliding between pages no selection is extended.
            if (_loopPanel == null || !_loopPanel.IsLooping)
            {
                DateTime day;
                int daysNumber;
                // During drag selection the range is extended from SelectedDate to the day under
                // the pointer.
                if (_selecting && TryFindSlot(e.OriginalSource, out day, out daysNumber))
                {
                    Select(day, SelectionCommand.Extend, daysNumber);
                }
            }

            base.OnPointerMoved(e);
        }

        /// <summary>
        /// Resets the swipe step so the next gesture needs the full threshold again.
        /// </summary>
        private void StopManipulation()
        {
            _increment = 0;
        }

        /// <summary>
        /// Horizontal travel the first swipe step of a gesture needs when animation is off.
        /// </summary>
        private const double MoveManipulationThreshold = 70.0;

        protected override void OnManipulationDelta(ManipulationDeltaRoutedEventArgs e)
        {
            // Horizontal drags are handled only when ManipulationMode includes TranslateX.
            if ((ManipulationMode & ManipulationModes.TranslateX) != 0)
            {
                if (IsAnimationEnabled)
                {
                    // With animation the panel does the paging; here a mouse drag during selection
                    // is only marked handled.
                    if (e.PointerDeviceType == PointerDeviceType.Mouse)
                    {
                        if (_selecting)
                        {
                            e.Handled = true;
                        }
                    }
                }
                else
                {
                    if (_selecting)
                    {
                        // Without animation a drag during selection does not page.
                        StopManipulation();
                    }
                    else
                    {
                        // Without animation swipes page directly. The first step needs 70 of
                        // cumulative X travel, later steps none, but _increment allows one step
                        // per direction: dragging right 80 calls Navigate(-1) and sets _increment
                        // to -1; dragging further right does nothing; dragging back left of the
                        // start calls Navigate(1), returning to the original page.
                        double treshold = (_increment == 0) ? MoveManipulationThreshold : 0.0;
                        double x = e.Cumulative.Translation.X;
                        if (Math.Abs(x) > treshold)
                        {
                            if (x > 0.0 && _increment >= 0)
                            {
                                _increment = -1;
                                Navigate(-1);
                                e.Handled = true;
                            }
                            if (x < 0.0 && _increment <= 0)
                            {
                                _increment = 1;
                                Navigate(1);
                                e.Handled = true;
                            }
                        }
                    }
                }
            }

            base.OnManipulationDelta(e);
        }

        protected override void OnManipulationCompleted(ManipulationCompletedRoutedEventArgs e)
        {
            StopManipulation();
            base.OnManipulationCompleted(e);
            // A drag selection ends with the gesture, closing the SelectedDates batch it kept
            // open.
            if (_selecting)
            {
                FinishSelection();
            }
        }

        protected override void OnPointerReleased(PointerRoutedEventArgs e)
        {
            // Each press, release and capture loss resets the swipe step.
            StopManipulation();
            base.OnPointerReleased(e);
        }

        protected override void OnPointerPressed(PointerRoutedEventArgs e)
        {
            StopManipulation();
            base.OnPointerPressed(e);
        }

        protected override void OnPointerCaptureLost(PointerRoutedEventArgs e)
        {
            StopManipulation();
            base.OnPointerCaptureLost(e);
        }

        protected override void OnPointerWheelChanged(PointerRoutedEventArgs e)
        {
            if (!e.Handled)
            {
                // Wheel down (negative delta) goes to the next period and wheel up to the
                // previous; a zero delta calls Navigate(0), which re-navigates to the current
                // period.
                int delta = e.GetCurrentPoint(this).Properties.MouseWheelDelta;
                int increment = 0;
                if (delta < 0)
                {
                    increment = 1;
                }
                else if (delta > 0)
                {
                    increment = -1;
                }
                Navigate(increment);
            }
            base.OnPointerWheelChanged(e);
        }

        private void UpdateDatesInViews()
        {
            if (_currView == null)
            {
                return;
            }

            // The current page takes DisplayDate as is; neighbours are offset by one period of the
            // current mode. Example in Month mode: 2024-03-01 gives previous 2024-02-01 and next
            // 2024-04-01; in Decade mode 2020 gives 2010 and 2030.
            _currView.DisplayDate = DisplayDate;

            foreach (var item in _views)
            {
                if (item.ViewType == C1CalendarViewModel.ViewModelType.Previous)
                {
                    if (DisplayMode == CalendarMode.Decade)
                    {
                        // Near DateTime.MinValue or MaxValue a neighbour keeps DisplayDate, so
                        // AddYears and AddMonths are not pushed past the DateTime range.
                        item.DisplayDate = DisplayDate >= DateTime.MinValue.AddYears(10) ? DisplayDate.AddYears(-10) : DisplayDate;
                    }
                    else if (DisplayMode == CalendarMode.Year)
                    {
                        item.DisplayDate = DisplayDate >= DateTime.MinValue.AddYears(1) ? DisplayDate.AddYears(-1) : DisplayDate;
                    }
                    else
                    {
                        item.DisplayDate = DisplayDate >= DateTime.MinValue.AddMonths(1) ? DisplayDate.AddMonths(-1) : DisplayDate;
                    }
                }
                else if (item.ViewType == C1CalendarViewModel.ViewModelType.Next)
                {
                    if (DisplayMode == CalendarMode.Decade)
                    {
                        item.DisplayDate = DisplayDate <= DateTime.MaxValue.AddYears(-10) ? DisplayDate.AddYears(10) : DisplayDate;
                    }
                    else if (DisplayMode == CalendarMode.Year)
                    {
                        item.DisplayDate = DisplayDate <= DateTime.MaxValue.AddYears(-1) ? DisplayDate.AddYears(1) : DisplayDate;
                    }
                    else
                    {
                        item.DisplayDate = DisplayDate <= DateTime.MaxValue.AddMonths(-1) ? DisplayDate.AddMonths(1) : DisplayDate;
                    }
                }
            }

            // canMoveBack is true when a full period still fits before MaxDate, and canMoveNext
            // when DisplayDate is after MinDate. In left-to-right layout they are assigned
            // crosswise, so the back controls follow MinDate and the next controls follow MaxDate.
            // Example in Month mode: MaxDate 2024-03-31 and DisplayDate 2024-03-01 give
            // canMoveBack false, disabling the next button.
            bool canMoveBack = true;
            if (DisplayMode == CalendarMode.Decade)
            {
                canMoveBack = DisplayDate <= MaxDate.AddYears(-10);
            }
            else if (DisplayMode == CalendarMode.Year)
            {
                canMoveBack = DisplayDate <= MaxDate.AddYears(-1);
            }
            else
            {
                canMoveBack = DisplayDate <= MaxDate.AddMonths(-1);
            }
            bool canMoveNext = DisplayDate > MinDate;

            if (_loopPanel != null)
            {
                if (FlowDirection == FlowDirection.RightToLeft)
                {
                    _loopPanel.CanMoveBack = canMoveBack;
                    _loopPanel.CanMoveNext = canMoveNext;
                }
                else
                {
                    _loopPanel.CanMoveBack = canMoveNext;
                    _loopPanel.CanMoveNext = canMoveBack;
                }
            }

            if (_btnBack != null)
            {
                _btnBack.IsEnabled = FlowDirection == FlowDirection.RightToLeft ? canMoveBack : canMoveNext;
            }
            if (_btnNext != null)
            {
                _btnNext.IsEnabled = FlowDirection == FlowDirection.RightToLeft ? canMoveNext : canMoveBack;
            }
        }

        private void UpdateSelectionMode()
        {
            // Each page adapts to the current SelectionMode.
            foreach (var item in _views)
            {
                item.UpdateSelectionMode();
            }
        }

        /// <summary>
        /// The selection handler is reattached to the loop panel, and its current index is applied once.
        /// If the panel root does not exist yet, this waits for the next dispatch.
        /// </summary>
        private void _flipView_Loaded(object sender, RoutedEventArgs e)
        {
            // The handler is removed first so repeated Loaded events do not attach it twice.
            if (_loopPanel != null)
            {
                _loopPanel.SelectionChanged -= OnLoopPanelSelectionChaged;
            }

            Action updateFlipView = () =>
            {
                _loopPanel = _flipView.ItemsPanelRoot as C1LoopPanel;
                if (_loopPanel == null)
                {
                    return;
                }
                _loopPanel.SelectionChanged += OnLoopPanelSelectionChaged;
                OnIsAnimationEnabledChanged();
                // Applies the panel's current index once, so page roles and dates match the panel
                // right after loading.
                OnLoopPanelSelectionChaged(_loopPanel.SelectedIndex);
            };

            if (_flipView.ItemsPanelRoot == null)
            {
                PlatformIndependent.C1BeginInvoke(this, updateFlipView);
            }
            else
            {
                updateFlipView();
            }
        }

        private void OnLoopPanelSelectionChaged(object sender, object args)
        {
            var curIndex = _loopPanel.SelectedIndex;
            OnLoopPanelSelectionChaged(curIndex);
        }

        /// <summary>
        /// After the panel settles on curIndex, roles are reassigned cyclically around it and
        /// DisplayDate is taken from the new current page. Example: with [A, B, C] and B current,
        /// moving to C makes C current, B previous and A next; A's date then changes from the
        /// period before B to the period after C, so A is rebuilt.
        /// </summary>
        private void OnLoopPanelSelectionChaged(int curIndex)
        {
            _views[curIndex].ViewType = C1CalendarViewModel.ViewModelType.Current;
            _currView = _views[curIndex];
            _views[GetPrevIndex(curIndex)].ViewType = C1CalendarViewModel.ViewModelType.Previous;
            var item = _views[GetNextIndex(curIndex)];
            item.ViewType = C1CalendarViewModel.ViewModelType.Next;
            // OnDisplayDateChanging snaps and assigns DisplayDate while _isLooping suppresses the
            // refresh in OnDisplayDateChanged.
            _isLooping = true;
            OnDisplayDateChanging(new DateChangedEventArgs(this.DisplayDate, _currView.DisplayDate));
            _isLooping = false;

            // Neighbour dates are captured before UpdateDatesInViews so only pages whose date
            // changed, or that have no slots yet, are rebuilt.
            DateTime 
                prevDisplayDate = _views[GetPrevIndex(curIndex)].DisplayDate
                , nextDisplayDate = item.DisplayDate;

            UpdateDatesInViews();

            if (_views[GetPrevIndex(curIndex)].DaySlots.Count == 0 || _views[GetPrevIndex(curIndex)].DisplayDate != prevDisplayDate)
            {
                _views[GetPrevIndex(curIndex)].Refresh(true);
            }
            if (item.DaySlots.Count == 0 || item.DisplayDate != nextDisplayDate)
            {
                item.Refresh(true);
            }
        }

        /// <summary>
        /// Index of the next page in the three-page ring: 2 wraps to 0.
        /// </summary>
        private int GetNextIndex(int index)
        {
            var res = index + 1;
            if (res > 2)
            {
                res = 0;
            }

            return res;
        }

        /// <summary>
        /// Index of the previous page in the three-page ring: 0 wraps to 2.
        /// </summary>
        private int GetPrevIndex(int index)
        {
            var res = index - 1;

            if (res < 0)
            {
                res = 2;
            }

            return res;
        }

        /// <summary>
        /// Routes list notifications by sender: BoldedDates, SelectedDates or WorkDays. Nothing is
        /// done before the current page is initialised.
        /// </summary>
        void ICollectionChangedListener.OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsInitializedInternal)
            {
                if (BoldedDates.Equals(sender))
                {
                    _boldedDates_CollectionChanged(sender, e);
                }
                else if (SelectedDates.Equals(sender))
                {
                    _selectedDates_CollectionChanged(sender, e);
                }
                else if (WorkDays.Equals(sender))
                {
                    _workDays_CollectionChanged(sender, e);
                }
            }
        }

        private void RefreshSlots()
        {
            // Needs both an initialised page and _loaded.
            if (IsInitializedInternal && _loaded)
            {
                foreach (var item in _views)
                {
                    item.RefreshSlots();
                }
            }
        }

        /// <summary>
        /// Moves increment periods from the first day of the current period: in Decade mode
        /// 2020-01-01 with increment 1 gives 2030-01-01, Year mode moves by years and Month mode by
        /// months. Navigate then clamps and snaps the result.
        /// </summary>
        private void NavigateInternal(int increment)
        {
            DateTime newDate;

            if (DisplayMode == CalendarMode.Decade)
            {
                newDate = new DateTime(DisplayDate.Year, 1, 1);
                newDate = newDate.AddYears(increment * 10);
            }
            else if (DisplayMode == CalendarMode.Year)
            {
                newDate = new DateTime(DisplayDate.Year, 1, 1);
                newDate = newDate.AddYears(increment);
            }
            else
            {
                newDate = new DateTime(DisplayDate.Year, DisplayDate.Month, 1);
                newDate = newDate.AddMonths(increment);
            }

            Navigate(newDate);
        }

        private void ThrowMinMax()
        {
            throw new ArgumentException("The MaxDate value should be greater than MinDate value.");
        }

        private bool TryFindSlot(object source, Point position, out DateTime date, out int daysNumber)
        {
            // When the event source is the control or its loop panel rather than a slot element,
            // the slot is found by hit-testing at the pointer position converted to window
            // coordinates.
            if (source == this || source == _loopPanel)
            {
                date = DateTime.MinValue;
                daysNumber = 0;
                var hits = VisualTreeHelper.FindElementsInHostCoordinates(this.TransformToVisual(Window.Current.Content).Transform(position), this);
                foreach (UIElement hit in hits)
                {
                    if (TryFindSlot(hit, out date, out daysNumber))
                    {
                        return true;
                    }
                }
                return false;
            }
            return TryFindSlot(source, out date, out daysNumber);
        }

        private bool TryFindSlot(object source, out DateTime date, out int daysNumber)
        {
            var fe = source as FrameworkElement;
            date = DateTime.MinValue;
            daysNumber = 0;
            if (fe != null)
            {
                // A DaySlot stands for one day, a WeekNumberSlot for seven days starting at its
                // Date; any other element yields false with DateTime.MinValue.
                var slot = fe.DataContext as DaySlot;
                if (slot != null)
                {
                    date = slot.Date;
                    daysNumber = 1;
                    return true;
                }
                else
                {
                    var numbers = fe.DataContext as WeekNumberSlot;
                    if (numbers != null)
                    {
                        date = numbers.Date;
                        daysNumber = 7;
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Year and decade pages use ViewSlot items; their date is returned, or null when the
        /// tapped element has another DataContext.
        /// </summary>
        private DateTime? GetViewSlot(object source)
        {
            var fe = source as FrameworkElement;

            if (fe != null)
            {
                var slot = fe.DataContext as ViewSlot;

                if (slot != null)
                {
                    return slot.Date;
                }
            }

            return null;
        }

        /// <summary>
        /// Template order: DaySlotTemplate, or BoldedDaySlotTemplate for a bolded day when both are
        /// set; then the selector; then the defaults, where a bolded day prefers
        /// BoldedDaySlotTemplate over DefaultBoldedDaySlotTemplate.
        /// </summary>
        internal DataTemplate GetDaySlotPresenterTemplate(DaySlotPresenter element, DaySlot slot)
        {
            if (DaySlotTemplate != null)
            {
                if (slot.IsBolded && BoldedDaySlotTemplate != null)
                    return BoldedDaySlotTemplate;
                return DaySlotTemplate;
            }

            if (DaySlotTemplateSelector != null)
            {
                return DaySlotTemplateSelector.SelectTemplate(slot, element);
            }

            if (!slot.IsBolded)
                return DefaultDaySlotTemplate;

            return BoldedDaySlotTemplate ?? DefaultBoldedDaySlotTemplate;
        }

        /// <summary>
        /// The explicit template comes first, then the selector; null is returned when neither is
        /// set.
        /// </summary>
        internal DataTemplate GetDayOfWeekSlotPresenterTemplate(ListBoxItem element, object item)
        {
            DataTemplate dayOfWeekTemplate = DayOfWeekSlotTemplate;
            if (dayOfWeekTemplate == null)
            {
                if (DayOfWeekSlotTemplateSelector == null)
                {
                    return null;
                }
                dayOfWeekTemplate = DayOfWeekSlotTemplateSelector.SelectTemplate(item, element);
            }
            return dayOfWeekTemplate;
        }

        /// <summary>
        /// Updates the data collection part of the control
        /// </summary>
        public void RefreshData()
        {
            // Clears the cached property lookups, moves the CollectionChanged subscription to the
            // new source, and replays the whole source as a Reset.
            IEnumerable ds = DataSource;

            _startPI = null;
            _endPI = null;

            if (_sourceNCC != null)
            {
                _sourceNCC.CollectionChanged -= _sourceNCC_CollectionChanged;
            }

            _sourceNCC = ds as INotifyCollectionChanged;

            if (_sourceNCC != null)
            {
                _sourceNCC.CollectionChanged += _sourceNCC_CollectionChanged;
            }

            _sourceNCC_CollectionChanged(ds, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        private void _sourceNCC_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            var dataSource = sender as IEnumerable;

            if (dataSource == null)
                return;

            // Property lookups come from the first item only and are reused for every item; an
            // empty source leaves them null, so nothing is bolded until items arrive.
            if (_startPI == null || _endPI == null)
            {
                foreach (var item in dataSource)
                {
                    Type type = item.GetType();
                    _startPI = TypeEx.GetProperty(type, StartTimePath);
                    _endPI = TypeEx.GetProperty(type, EndTimePath);

                    break;
                }
            }

            // Without a start property nothing can be mapped; without an end property each item
            // covers only its start day.
            if (_startPI == null)
                return;

            if (e.OldItems != null)
            {
                foreach (var item in e.OldItems)
                {
                    RemoveCustomObject(item);
                }
            }

            IEnumerable newItems;
            if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                // Reset clears BoldedDates entirely, including dates added to it directly, before
                // rebuilding from the source.
                _boldedDates.Clear();
                BoldedDates.Clear();
                newItems = dataSource;
            }
            else
            {
                newItems = e.NewItems;
            }

            if (newItems != null)
                foreach (var item in newItems)
                {
                    AddCustomObject(item);
                }
        }

        private void RemoveCustomObject(Object value)
        {
            // Start and end may be DateTime or DateTimeOffset; both are reduced to dates and every
            // day from start to end inclusive is checked. Days not holding the item are skipped,
            // and a day whose list becomes empty leaves both maps.
            var startDate = _startPI.GetValue(value, null);
            DateTime day = (startDate is DateTimeOffset) ? ((DateTimeOffset)startDate).Date : ((DateTime)startDate).Date;
            var endDate = day;
            if (_endPI != null)
            {
                var eDate = _endPI.GetValue(value, null);
                endDate = (eDate is DateTimeOffset) ? ((DateTimeOffset)eDate).Date : ((DateTime)eDate).Date;
            }

            for (; day <= endDate; day = day.AddDays(1))
            {
                if (_boldedDates.ContainsKey(day))
                {
                    var obj = _boldedDates[day];
                    if (obj != null && obj.Contains(value))
                    {
                        obj.Remove(value);

                        if (obj.Count == 0)
                        {
                            _boldedDates.Remove(day);
                            BoldedDates.Remove(day);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds the item to every day it covers and bolds those days.
        /// </summary>
        private void AddCustomObject(Object value)
        {
            var startDate = _startPI.GetValue(value, null);
            DateTime day = (startDate is DateTimeOffset) ? ((DateTimeOffset)startDate).Date : ((DateTime)startDate).Date;

            DateTime endDate = day;
            if (_endPI != null)
            {
                var eDate = _endPI.GetValue(value, null);
                // Unlike the start, the end keeps its time of day here.
                endDate = (eDate is DateTimeOffset) ? ((DateTimeOffset)eDate).DateTime : (DateTime)eDate;
            }

            // An end at hour zero of a later day is pulled back one millisecond, so an item ending
            // at midnight does not bold the next day. Example: start 2024-05-01 10:00 and end
            // 2024-05-03 00:00 becomes 2024-05-02 23:59:59.999, bolding May 1 and 2. An end of
            // 00:30 also loses a millisecond but stays on May 3, so May 3 is bolded.
            if (endDate.Date != day && endDate.TimeOfDay.Hours == 0)
            {
                endDate = endDate.AddMilliseconds(-1);
            }

            // Midnight days are compared with the end time, so each day that starts at or before
            // the end is included.
            for (; day <= endDate; day = day.AddDays(1))
            {
                if (!_boldedDates.ContainsKey(day))
                {
                    _boldedDates.Add(day, new ObservableCollection<object>());
                }

                var obj = _boldedDates[day];
                // An item is listed once per day even if added twice, and BoldedDates receives
                // each day once.
                if (obj != null && !obj.Contains(value))
                {
                    obj.Add(value);

                    if (!BoldedDates.Contains(day))
                        BoldedDates.Add(day);
                }
            }
        }    
    }
}
