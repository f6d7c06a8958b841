/*
 * Implements a date-picking control whose state lives in dependency properties such as
 * DisplayDate, SelectedDate, SelectedDates, MinDate, MaxDate and DisplayMode. Its visuals come
 * from one or three C1CalendarViewModel pages bound into the template. Property callbacks clamp
 * values into the MinDate..MaxDate range and call Refresh or RefreshSlots, which push dates into
 * every view model. Taps, holds, pointer moves, swipes, the wheel and keys become Select or
 * Navigate calls, and Navigate goes through OnDisplayDateChanging, which snaps the date to a page
 * start before setting DisplayDate. SelectedDate and SelectedDates are kept in step by two
 * handlers guarded by _selectedDateGroupChangeInitiator, and an optional DataSource fills
 * BoldedDates from each item's start and end times.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using Windows.Devices.Input;
using Windows.Foundation;
using Windows.System;
using Windows.UI;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Automation.Peers;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Markup;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Animation;

namespace C1.Xaml.Calendar
{
    /// <summary>
    /// Calendar control allow user readily select dates, display range of dates, habdle keyboard navigation, etc.
    /// </summary>
    [TemplatePart(Name = DaysOfWeekPresenterName, Type = typeof(DaysOfWeekPresenter))]
    [TemplatePart(Name = WeekNumbersPresenterName, Type = typeof(WeekNumbersPresenter))]
    [TemplatePart(Name = RootElementName, Type = typeof(FrameworkElement))]
    [StyleTypedProperty(Property = "DaySlotStyle", StyleTargetType = typeof(DaySlotPresenter))]
    [TemplatePart(Name = "PART_FlipView", Type = typeof(ItemsControl))]
    [StyleTypedProperty(Property = "ButtonStyle", StyleTargetType = typeof(Button))]
    [StyleTypedProperty(Property = "TodayButtonStyle", StyleTargetType = typeof(Button))]
    [TemplatePart(Name = ContentName, Type = typeof(FrameworkElement))]
    [TemplatePart(Name = ButtonBackName, Type = typeof(Button))]
    [TemplatePart(Name = ButtonNextName, Type = typeof(Button))]
    [TemplatePart(Name = TodayButtonName, Type = typeof(Button))]
    [TemplatePart(Name = MonthHeaderName, Type = typeof(FrameworkElement))]
    [TemplatePart(Name = MonthViewName, Type = typeof(FrameworkElement))]
    [TemplatePart(Name = YearDecadeViewName, Type = typeof(FrameworkElement))]
    [TemplatePart(Name = MonthFadeInStoryboardName, Type = typeof(Storyboard))]
    [TemplatePart(Name = YearFadeInStoryboardName, Type = typeof(Storyboard))]
    [StyleTypedProperty(Property = "DayOfWeekSlotStyle", StyleTargetType = typeof(DayOfWeekSlotPresenter))]
    [TemplatePart(Name = CalendarPresenterName, Type = typeof(C1CalendarPresenter))]
    public class C1Calendar : Control, ICollectionChangedListener
    {
        #region ** fields
        // Names of the template parts looked up in OnApplyTemplate; the internal ones can also be
        // reached from other types in the assembly.
        internal const string MonthFadeInStoryboardName = "MonthFadeIn";
        internal const string YearFadeInStoryboardName = "YearFadeIn";
        private const string ButtonBackName = "ButtonBack";
        private const string ButtonNextName = "ButtonNext";
        private const string TodayButtonName = "TodayButton";
        internal const string ContentName = "Content";
        internal const string MonthHeaderName = "MonthHeader";
        internal const string MonthViewName = "MonthView";
        internal const string YearDecadeViewName = "YearDecadeView";
        private const string RootElementName = "LayoutRoot";
        private const string CalendarPresenterName = "CalendarPresenter";
        private const string DaysOfWeekPresenterName = "DaysOfWeekPresenter";
        private const string WeekNumbersPresenterName = "WeekNumbersPresenter";

        // Determines threshold of manipulation, which leads to navigate in calendar.
        private const double MoveManipulationThreshold = 70;

        // Cached so repeated OnCreateAutomationPeer calls hand back the same peer instead of
        // building a new one each time.
        private AutomationPeer _peer;

        // Template part PART_FlipView; when the template has it, the calendar shows three sliding
        // pages (previous, current, next) instead of a single view.
        private ItemsControl _flipView;
        // Items panel of the flip view, resolved after the flip view loads; its SelectionChanged
        // drives the page rotation, and its CanMove, CanMoveBack and CanMoveNext flags follow
        // animation, drag selection and the MinDate/MaxDate limits.
        private C1LoopPanel _loopPanel;
        // Navigation buttons; UpdateDatesInViews enables or disables them depending on whether
        // MinDate or MaxDate still allows a move in that direction.
        internal Button _btnBack, _btnNext;
        private Button _btnToday;

        // True only while OnLoopPanelSelectionChaged sets DisplayDate, so OnDisplayDateChanged
        // skips its Refresh: the loop panel has already moved and the neighbouring views are
        // refreshed selectively afterwards.
        private bool _isLooping;
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="C1Calendar"/> class.
        /// </summary>
        public C1Calendar()
        {
            C1.Util.Licensing.LicenseHelper.License(typeof(C1Calendar), this);
            DefaultStyleKey = typeof(C1Calendar);
            // Starts with only the current view; OnApplyTemplate adds previous and next views when
            // the template has a flip view.
            _currView = new C1CalendarViewModel(this, C1CalendarViewModel.ViewModelType.Current);
            _views = new System.Collections.Generic.List<C1CalendarViewModel> { _currView };
            // Index 1 places the current view in the middle of a previous/current/next triple,
            // which OnApplyTemplate uses to order the three views.
            _curViewIndex = 1;
            // Assigning these collections runs their property callbacks, which attach weak
            // collection listeners, so later edits reach
            // ICollectionChangedListener.OnCollectionChanged.
            SelectedDates = new DateList();
            BoldedDates = new DateList();
            WorkDays = new WorkDays();
            // Loaded syncs SelectedDates with SelectedDate and enables RefreshSlots; SizeChanged
            // keeps the clip equal to the control's bounds.
            Loaded += OnCalendarLoaded;
            SizeChanged += OnSizeChangedClip;
        }

        #region ** automation

        protected override AutomationPeer OnCreateAutomationPeer()
        {
            // The peer is built once; if the factory returns null, the base peer is returned
            // instead, and the factory is asked again on the next call.
            if (_peer == null)
            {
                _peer = AutomationPeerFactory.CreateAutomationPeer(this, typeof(C1Calendar));
            }

            return (AutomationPeer)_peer ?? base.OnCreateAutomationPeer();
        }
        #endregion

        #region ** Datepicker

        /// <summary>
        /// Identifies the <see cref="IsAnimationEnabled"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsAnimationEnabledProperty = DependencyProperty.Register(
            "IsAnimationEnabled", typeof(bool), typeof(C1Calendar),
            new PropertyMetadata(true, OnIsAnimationEnabledChanged));

        private static void OnIsAnimationEnabledChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((C1Calendar)d).OnIsAnimationEnabledChanged();
        }

        // Applies the flag to the loop panel if one exists; it is called again after the template
        // is applied and after the flip view loads, since the panel does not exist before then.
        private void OnIsAnimationEnabledChanged()
        {
            if (_loopPanel != null)
            {
                // IsSelecting also writes CanMove (animation enabled and no drag selection
                // running); this call overwrites that with the plain flag.
                _loopPanel.CanMove = IsAnimationEnabled;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether manipulations are possible with calendar in this object.
        /// </summary>
        public bool IsAnimationEnabled
        {
            get { return (bool)GetValue(IsAnimationEnabledProperty); }
            set { SetValue(IsAnimationEnabledProperty, value); }
        }

        #endregion

        #region ** properties

        /// <summary>
        /// Gets or sets the month that is currently displayed. 
        /// Specified date may be changed accordingly to MinDate and MaxDate values.
        /// </summary>
        public DateTime DisplayDate
        {
            get { return (DateTime)GetValue(DisplayDateProperty); }
            set { SetValue(DisplayDateProperty, value); }
        }

        /// <summary>Identifies the <see cref="P:C1.Xaml.Calendar.C1Calendar.DisplayDate" /> dependency property.</summary>
        /// <returns>The identifier for the <see cref="P:C1.Xaml.Calendar.C1Calendar.DisplayDate" /> dependency property.</returns>
        public static readonly DependencyProperty DisplayDateProperty = 
               DependencyProperty.Register("DisplayDate", typeof(DateTime), typeof(C1Calendar), new PropertyMetadata(new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1), OnDisplayDateChanged));

        private static void OnDisplayDateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((C1Calendar)d).OnDisplayDateChanged(e);
        }

        // Clamps the new display date; if clamping changed it, writing the clamped value re-enters
        // this handler, and only that second pass refreshes views, raises DisplayDateChanged and
        // updates MonthHeader.
        private void OnDisplayDateChanged(DependencyPropertyChangedEventArgs e)
        {
            DateTime dt = (DateTime)e.NewValue;
            DateTime ndt = (DateTime)CoerceDate(e.NewValue);
            if (ndt != dt)
            {
                this.SetValue(DisplayDateProperty, ndt);
            }
            else
            {

                    // Skipped while the loop panel is rotating pages, because
                    // OnLoopPanelSelectionChaged then refreshes only the neighbours that need it.
                    if (!_isLooping)
                    {
                        Refresh(false);
                    }

                // The public event fires only for a real change; on a clamped set it fires in the
                // re-entered pass, whose old value is the out-of-range date that was briefly
                // stored.
                if ((DateTime)e.OldValue != (DateTime)e.NewValue)
                {
                    OnDisplayDateChanged(new DateChangedEventArgs((DateTime)e.OldValue, (DateTime)e.NewValue));
                }

                // MonthHeader has no public setter; it mirrors the current view's header after
                // every accepted display-date change.
                this.SetValue(MonthHeaderProperty, _currView.MonthHeader);
            }
        }

        /// <summary>
        /// Gets or sets display mode of calendar. This property value can be <see cref="C1.Xaml.Calendar.CalendarMode.Month"/>, <see cref="C1.Xaml.Calendar.CalendarMode.Year"/> or <see cref="C1.Xaml.Calendar.CalendarMode.Decade"/>.
        /// </summary>
        public CalendarMode DisplayMode
        {
            get { return (CalendarMode)GetValue(DisplayModeProperty); }
            set { SetValue(DisplayModeProperty, value); }
        }

        /// <summary>Identifies the <see cref="P:C1.Xaml.Calendar.C1Calendar.DisplayMode" /> dependency property.</summary>
        public static readonly DependencyProperty DisplayModeProperty =
            DependencyProperty.Register("DisplayMode", typeof(CalendarMode), typeof(C1Calendar), new PropertyMetadata(CalendarMode.Month, OnDisplayModeChanged));

        private static void OnDisplayModeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((C1Calendar)d).OnDisplayModeChanged((CalendarMode)e.OldValue, (CalendarMode)e.NewValue);
        }

        /// <summary>
        /// Gets or sets the currently selected date.
        /// </summary>
        public DateTime SelectedDate
        {
            get { return (DateTime)GetValue(SelectedDateProperty); }
            set { SetValue(SelectedDateProperty, value); }
        }

        /// <summary>Identifies the SelectedDate dependency property.</summary>
        /// <returns>Identifier for the <see cref="P:C1.Xaml.Calendar.C1Calendar.SelectedDate" /> dependency property. See also Remarks.</returns>
        public static readonly DependencyProperty SelectedDateProperty = 
            DependencyProperty.Register("SelectedDate", typeof(DateTime), typeof(C1Calendar), new PropertyMetadata(DateTime.Today.Date, OnSelectedDateChanged));

        private static void OnSelectedDateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((C1Calendar)d).OnSelectedDateChanged(e);
        }

        // Records which property, SelectedDate or SelectedDates, started a linked update; the
        // other handler sees a non-null value and does not push its own change back, which would
        // otherwise bounce between the two properties.
        private DependencyProperty _selectedDateGroupChangeInitiator;

        // Uses the same clamp-and-reassign pattern as DisplayDate: the clamped value re-enters,
        // and only an in-range value syncs SelectedDates and raises SelectedDateChanged.
        private void OnSelectedDateChanged(DependencyPropertyChangedEventArgs e)
        {
            DateTime dt = (DateTime)e.NewValue;
            DateTime cdt = (DateTime)CoerceDate(e.NewValue);
            if (cdt != dt)
            {
                this.SetValue(SelectedDateProperty, cdt);
            }
            else
            {
                // Claims the group change only if nobody holds it; when the SelectedDates handler
                // wrote SelectedDate, the initiator stays SelectedDatesProperty, and
                // SetSelectionToDate leaves the list alone.
                if (_selectedDateGroupChangeInitiator == null)
                    _selectedDateGroupChangeInitiator = SelectedDateProperty;

                // Replaces SelectedDates with the single SelectedDate, unless a navigation or a
                // change started by SelectedDates is in progress.
                SetSelectionToDate();

                // Releases the guard only if this handler took it, so an outer holder keeps it.
                if (_selectedDateGroupChangeInitiator == SelectedDateProperty)
                    _selectedDateGroupChangeInitiator = null;

                OnSelectedDateChanged(new DateChangedEventArgs((DateTime)e.OldValue, (DateTime)e.NewValue));
            }
        }

        // Cecks wether date is fit specified constraints.
        private object CoerceDate(object baseValue)
        {
            // Outside a date picker the time of day is dropped; with _isInDatePicker set the time
            // is kept, but the bounds are still compared by date. Example: in a date picker, a
            // value on MaxDate's day at 15:00 is later than MaxDate.Date and is pulled back to
            // midnight of that day.
            DateTime d = (DateTime)baseValue;
            if (!_isInDatePicker)
                d = d.Date;

            if (d < (DateTime)MinDate.Date)
            {
                return (DateTime)MinDate.Date;
            }
            if (d > (DateTime)MaxDate.Date)
            {
                return (DateTime)MaxDate.Date;
            }
            return d;
        }

        /// <summary>
        /// Gets or sets the minimum valid date.
        /// The default value is January 1, 1753.
        /// </summary>
        /// <exception cref="System.ArgumentException">
        /// The MinDate value should not be greater than MaxDate value.
        /// </exception>
        public DateTime MinDate
        {
            get { return (DateTime)GetValue(MinDateProperty); }
            set { SetValue(MinDateProperty, value); }
        }

        /// <summary>Identifies the MinDate dependency property.</summary>
        /// <returns>Identifier for the <see cref="P:C1.Xaml.Calendar.C1Calendar.MinDate" /> dependency property. See the Remarks.</returns>
        public static readonly DependencyProperty MinDateProperty =
            DependencyProperty.Register("MinDate", typeof(DateTime), typeof(C1Calendar), new PropertyMetadata(new DateTime(1753, 1, 1), OnMinDateChanged));

        private static void OnMinDateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((C1Calendar)d).OnMinDateChanged(e);
        }
        /// <summary>
        /// Raises OnMinDateChanged event.
        /// </summary>
        /// <param name="e">Event's arguments.</param>
        protected virtual void OnMinDateChanged(DependencyPropertyChangedEventArgs e)
        {
            // A MinDate later than MaxDate is rejected by throwing ArgumentException from the
            // property change.
            if ((DateTime)e.NewValue > MaxDate)
            {
                ThrowMinMax();
            }

            // SelectedDate is pulled up to the new MinDate; that write runs OnSelectedDateChanged,
            // which also resets SelectedDates to that single date.
            if (SelectedDate < MinDate)
            {
                this.SetValue(SelectedDateProperty, MinDate);
            }

            // Refresh(false) recomputes the view dates and which navigation directions remain
            // enabled under the new limit.
            this.Refresh(false);
        }

        /// <summary>
        /// Gets or sets a <see cref="System.DateTime" /> value that represents the latest date and time that can be selected in the <see cref="T:C1.Xaml.Calendar.C1Calendar" />.
        /// </summary>
        /// <returns>A <see cref="System.DateTime" /> that indicates the latest date and time that can be selected. The default is 12/31/9998 12:00:00 AM (December 31, 9998).</returns>
        /// <exception cref="System.ArgumentOutOfRangeException">The value is set to a date before the <see cref="P:C1.Xaml.Calendar.C1Calendar.MinDate" /> value.</exception>
        public DateTime MaxDate
        {
            get { return (DateTime)GetValue(MaxDateProperty); }
            set { SetValue(MaxDateProperty, value); }
        }

        /// <summary>Identifies the <see cref="P:C1.Xaml.Calendar.C1Calendar.MaxDate" /> dependency property.</summary>
        /// <returns>Identifier for the <see cref="P:C1.Xaml.Calendar.C1Calendar.MaxDate" /> dependency property.</returns>
        public static readonly DependencyProperty MaxDateProperty =
                DependencyProperty.Register("MaxDate", typeof(DateTime), typeof(C1Calendar), new PropertyMetadata(new DateTime(9998, 12, 31), OnMaxDateChanged));

        private static void OnMaxDateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((C1Calendar)d).OnMaxDateChanged(e);
        }

        /// <summary>
        /// Raises OnMaxDateChanged event.
        /// </summary>
        /// <param name="e">Event's arguments.</param>
        protected virtual void OnMaxDateChanged(DependencyPropertyChangedEventArgs e)
        {
            // A MaxDate earlier than MinDate is rejected the same way.
            if ((DateTime)e.NewValue < MinDate)
            {
                ThrowMinMax();
            }

            // SelectedDate is pulled down to the new MaxDate, which also resets SelectedDates
            // through OnSelectedDateChanged.
            if (SelectedDate > MaxDate)
            {
                this.SetValue(SelectedDateProperty, MaxDate);
            }

            this.Refresh(false);
        }

        /// <summary>
        /// Gets or sets display behavior of calendar's week numbers column.
        /// Default value is false.
        /// </summary>
        public bool ShowWeekNumbers
        {
            get { return (bool)GetValue(ShowWeekNumbersProperty); }
            set { SetValue(ShowWeekNumbersProperty, value); }
        }

        /// <summary>
        /// Identifies the ShowWeekNumbers dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowWeekNumbersProperty =
                DependencyProperty.Register("ShowWeekNumbers", typeof(bool), typeof(C1Calendar), new PropertyMetadata(false));

        /// <summary>
        /// Gets or sets a collection of selected dates of calendar.
        /// </summary>
        public DateList SelectedDates
        {
            get { return (DateList)GetValue(SelectedDatesProperty); }
            set { SetValue(SelectedDatesProperty, value); }
        }

        /// <summary>
        /// Identifies the SelectedDates dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectedDatesProperty =
            DependencyProperty.Register("SelectedDates", typeof(DateList), typeof(C1Calendar), new PropertyMetadata(null, OnSelectedDatesChanged));

        private static void OnSelectedDatesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((C1Calendar)d).SelectedDatesChanged(e);
        }

        private WeakCollectionChangedListener _selDatesListener;
        // Moves the weak listener from the old list to the new one; the old listener is
        // disconnected first so edits to a replaced list stop reaching this control.
        void SelectedDatesChanged(DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue != null && _selDatesListener != null)
            {
                _selDatesListener.Disconnect();
                _selDatesListener = null;
            }
            if (e.NewValue != null)
            {
                _selDatesListener = WeakCollectionChangedListener.CreateIfNecessary(e.NewValue as DateList, this);
            }
        }

        // Trims out-of-range dates, then keeps SelectedDate inside the list and refreshes the
        // visible slots; runs for each change of SelectedDates once the calendar is initialized.
        void _selectedDates_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Looks only at the first entry, then removes entries from the front until one is at
            // or after MinDate; j never advances, because each removal shifts the next entry into
            // index 0.
            if (SelectedDates.Count > 0 && SelectedDates[0] < MinDate)
            {
                int j = 0;
                while (j < SelectedDates.Count)
                {
                    if (SelectedDates[j] >= MinDate)
                        break;
                    else
                        SelectedDates.RemoveAt(j);
                }
            }

            // Started by the last entry, but this loop walks the whole list and removes every
            // entry after MaxDate, advancing j only past kept entries. Example: [d1, d9, d7] with
            // MaxDate d5 removes d9 and d7 and leaves [d1].
            if (SelectedDates.Count > 0 && SelectedDates[SelectedDates.Count - 1] > MaxDate)
            {
                int j = 0;
                while (j < SelectedDates.Count)
                {
                    if (SelectedDates[j] <= MaxDate)
                        j++;
                    else
                        SelectedDates.RemoveAt(j);
                }
            }

            // When this change is the first of a group, SelectedDate is moved to the first
            // selected entry if it is no longer in the list; the flag is raised around that write,
            // as in Select.
            if (_selectedDateGroupChangeInitiator == null)
            {
                _selectedDateGroupChangeInitiator = SelectedDatesProperty;

                // Example: SelectedDates becomes [d4, d5] while SelectedDate is d9, so
                // SelectedDate is set to d4; if SelectedDate were d5, nothing would change.
                if (SelectedDates.Count > 0 && !SelectedDates.Contains(SelectedDate))
                {
                    _settingSelectedDate = true;
                    SelectedDate = SelectedDates[0];
                    _settingSelectedDate = false;
                }
            }

            // Skipped while Select is writing SelectedDate, since Select refreshes through
            // UpdateSelection or EndUpdate itself afterwards.
            if (!_settingSelectedDate)
            {
                UpdateSelection(SelectedDate);
            }

            // Releases the guard only if this handler took it.
            if (_selectedDateGroupChangeInitiator == SelectedDatesProperty)
                _selectedDateGroupChangeInitiator = null;
        }

        /// <summary>
        /// Gets or sets a collection of bolded dates.
        /// </summary>
        public DateList BoldedDates
        {
            get { return (DateList)GetValue(BoldedDatesProperty); }
            set { SetValue(BoldedDatesProperty, value); }
        }

        // A bolded-date edit only repaints the existing slots; the view dates do not change.
        private void _boldedDates_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            RefreshSlots();
        }

        /// <summary>
        /// Identifies the BoldedDates dependency property.
        /// </summary>
        public static readonly DependencyProperty BoldedDatesProperty =
            DependencyProperty.Register("BoldedDates", typeof(DateList), typeof(C1Calendar), new PropertyMetadata(null, OnBoldedDatesChanged));

        private static void OnBoldedDatesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((C1Calendar)d).BoldedDatesChanged(e);
        }

        private WeakCollectionChangedListener _bldDatesListener;
        // Same listener swap as SelectedDates; RefreshSlots runs even when the list is replaced,
        // because bolding depends on the new contents.
        void BoldedDatesChanged(DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue != null && _bldDatesListener != null)
            {
                _bldDatesListener.Disconnect();
                _bldDatesListener = null;
            }
            if (e.NewValue != null)
            {
                _bldDatesListener = WeakCollectionChangedListener.CreateIfNecessary(e.NewValue as DateList, this);
            }
            RefreshSlots();
        }

        /// <summary>
        /// Gets or sets the maximum number of selectable dates.
        /// Default value is 1.
        /// </summary>
        public int MaxSelectionCount
        {
            get { return (int)GetValue(MaxSelectionCountProperty); }
            set { SetValue(MaxSelectionCountProperty, value); }
        }

        /// <summary>
        /// Identifies the MaxSelectionCount dependency property.
        /// </summary>
        public static readonly DependencyProperty MaxSelectionCountProperty =
            DependencyProperty.Register("MaxSelectionCount", typeof(int), typeof(C1Calendar), new PropertyMetadata(1, OnMaxSelectionCountChanged));

        private static void OnMaxSelectionCountChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((C1Calendar)d).OnMaxSelectionCountChanged(e);
        }

        // Values below 1 are replaced with 1 and the handler returns; that write re-enters this
        // handler, which does the rest with the corrected value.
        private void OnMaxSelectionCountChanged(DependencyPropertyChangedEventArgs e)
        {
            if (MaxSelectionCount < 1)
            {
                this.SetValue(MaxSelectionCountProperty, 1);
                return;
            }

            // Each view model recomputes its own selection mode for the new count.
            UpdateSelectionMode();

            // Trims from the end so the earliest entries survive. Example: five dates and a new
            // maximum of 2 remove indices 4, 3 and 2.
            if (SelectedDates != null && SelectedDates.Count > MaxSelectionCount)
            {
                for (int i = SelectedDates.Count - 1; i > MaxSelectionCount - 1; i--)
                {
                    SelectedDates.RemoveAt(i);
                }
            }

            Refresh(false);
        }

        // Derived from MaxSelectionCount: a count of 1 gives Single, anything larger gives
        // Extended.
        internal SelectionMode SelectionMode
        {
            get
            {
                return MaxSelectionCount > 1 ? SelectionMode.Extended : SelectionMode.Single;
            }
        }

        /// <summary>
        /// Gets or sets the first day of week.
        /// Default value is <see cref="System.DayOfWeek.Sunday"/>.
        /// </summary>
        public DayOfWeek FirstDayOfWeek
        {
            get { return (DayOfWeek)GetValue(FirstDayOfWeekProperty); }
            set { SetValue(FirstDayOfWeekProperty, value); }
        }

        /// <summary>
        /// Identifies the FirstDayOfWeek dependency property.
        /// </summary>
        public static readonly DependencyProperty FirstDayOfWeekProperty =
                DependencyProperty.Register("FirstDayOfWeek", typeof(DayOfWeek), typeof(C1Calendar), new PropertyMetadata(DayOfWeek.Sunday, OnFirstDayOfWeekChanged));

        // A write that does not come from UpdateCulture marks the value as chosen by the user, so
        // later culture changes stop overriding it; either way every view rebuilds its slots.
        private static void OnFirstDayOfWeekChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!((C1Calendar)d)._updatingFirstDayOfWeekFromCulture)
            {
                ((C1Calendar)d)._customFirstDayOfWeek = true;
            }

            ((C1Calendar)d).Refresh(true);
        }

        // Set only while UpdateCulture writes FirstDayOfWeek, so that write is not counted as a
        // user choice.
        private bool _updatingFirstDayOfWeekFromCulture;

        // Once true, FirstDayOfWeek no longer follows the current culture.
        private bool _customFirstDayOfWeek;

        /// <summary>
        /// Gets month header.
        /// </summary>
        public object MonthHeader
        {
            get
            {
                return GetValue(MonthHeaderProperty);
            }
        }

        // The default is the year-month pattern ("Y") of the current day in the culture current
        // when the type is initialized; OnDisplayDateChanged overwrites it from the current view.
        internal static readonly DependencyProperty MonthHeaderProperty =
                DependencyProperty.Register("MonthHeader", typeof(object), typeof(C1Calendar), new PropertyMetadata(DateTime.Today.ToString("Y", CultureInfo.CurrentCulture)));

        /// <summary>
        /// Gets or sets a value indicating whether to show month header of calendar.
        /// Default value is true.
        /// </summary>
        public bool ShowMonthHeader
        {
            get { return (bool)GetValue(ShowMonthHeaderProperty); }
            set { SetValue(ShowMonthHeaderProperty, value); }
        }

        /// <summary>
        /// Identifies the ShowMonthHeader dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowMonthHeaderProperty =
                DependencyProperty.Register("ShowMonthHeader", typeof(bool), typeof(C1Calendar), new PropertyMetadata(true));

        /// <summary>
        /// Identifies the WorkDays dependency property.
        /// </summary>
        public static readonly DependencyProperty WorkDaysProperty =
                DependencyProperty.Register("WorkDays", typeof(WorkDays), typeof(C1Calendar), new PropertyMetadata(null, OnWorkDaysChanged));

        private static void OnWorkDaysChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((C1Calendar)d).OnWorkDaysChanged(e);
        }

        // A null WorkDays is replaced with a new WorkDays instance; that write re-enters this
        // handler with a non-null value, which attaches the listener and refreshes.
        void OnWorkDaysChanged(DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue == null)
            {
                this.SetValue(WorkDaysProperty, new WorkDays());
            }
            else
            {
                if (e.OldValue != null && _workDaysListener != null)
                {
                    _workDaysListener.Disconnect();
                    _workDaysListener = null;
                }
                if (e.NewValue != null)
                {
                    _workDaysListener = WeakCollectionChangedListener.CreateIfNecessary(e.NewValue as WorkDays, this);
                }
                // Before the current view is initialized there are no slots to rebuild.
                if (IsInitializedInternal)
                {
                    Refresh(true);
                }
            }
        }

        // Work-day edits rebuild all slots (Refresh(true)) rather than only repainting them.
        private void _workDays_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Refresh(true);
        }

        private WeakCollectionChangedListener _workDaysListener;
        /// <summary>
        /// Gets or sets a collection of working days.
        /// </summary>
        public WorkDays WorkDays
        {
            get { return (WorkDays)GetValue(WorkDaysProperty); }
            set { SetValue(WorkDaysProperty, value); }
        }

        /// <summary>
        /// Identifies the DaySlotTemplate dependency property.
        /// </summary>
        public static readonly DependencyProperty DaySlotTemplateProperty =
            DependencyProperty.Register("DaySlotTemplate", typeof(DataTemplate), typeof(C1Calendar), new PropertyMetadata(null, OnDaySlotTemplateChanged));

        // DaySlotTemplate and BoldedDaySlotTemplate share this callback, which refreshes without a
        // full rebuild.
        private static void OnDaySlotTemplateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((C1Calendar)d).Refresh(false);
        }

        /// <summary>
        /// Gets or sets a template to specify appearance of any day slot element.
        /// </summary>
        public DataTemplate DaySlotTemplate
        {
            get { return (DataTemplate)GetValue(DaySlotTemplateProperty); }
            set { SetValue(DaySlotTemplateProperty, value); }
        }

        /// <summary>
        /// Identifies the BoldedDaySlotTemplate dependency property.
        /// </summary>
        public static readonly DependencyProperty BoldedDaySlotTemplateProperty =
            DependencyProperty.Register("BoldedDaySlotTemplate", typeof(DataTemplate), typeof(C1Calendar), new PropertyMetadata(null, OnDaySlotTemplateChanged));

        /// <summary>
        /// Gets or sets a template to specify appearance of day slot element, which contains bolded date.
        /// </summary>
        public DataTemplate BoldedDaySlotTemplate
        {
            get { return (DataTemplate)GetValue(BoldedDaySlotTemplateProperty); }
            set { SetValue(BoldedDaySlotTemplateProperty, value); }
        }

        /// <summary>
        /// Identifies the DaySlotTemplateSelector dependency property.
        /// </summary>
        public static readonly DependencyProperty DaySlotTemplateSelectorProperty =
            DependencyProperty.Register("DaySlotTemplateSelector", typeof(DataTemplateSelector), typeof(C1Calendar), new PropertyMetadata(null));

        //Gets or sets a selector that provides logic for choosing a DaySlotTemplate.
        public DataTemplateSelector DaySlotTemplateSelector
        {
            get { return (DataTemplateSelector)GetValue(DaySlotTemplateSelectorProperty); }
            set { SetValue(DaySlotTemplateSelectorProperty, value); }
        }

        /// <summary>
        /// Gets or sets a <see cref="Windows.UI.Xaml.Style" /> value that is applied to any <see cref="T:C1.Xaml.Calendar.DaySlotPresenter" /> in this <see cref="T:C1.Xaml.Calendar.C1Calendar" />. Default is null.
        /// </summary>
        public Style DaySlotStyle
        {
            get { return (Style)GetValue(DaySlotStyleProperty); }
            set { SetValue(DaySlotStyleProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="DaySlotStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DaySlotStyleProperty =
                DependencyProperty.Register("DaySlotStyle", typeof(Style), typeof(C1Calendar), new PropertyMetadata(null));

        /// <summary>
        /// Identifies the DayOfWeekSlotTemplate dependency property.
        /// </summary>
        public static readonly DependencyProperty DayOfWeekSlotTemplateProperty =
            DependencyProperty.Register("DayOfWeekSlotTemplate", typeof(DataTemplate), typeof(C1Calendar), new PropertyMetadata(null));

        /// <summary>
        /// Gets or sets a template to specify appearance of day of week slot elements.
        /// </summary>
        public DataTemplate DayOfWeekSlotTemplate
        {
            get { return (DataTemplate)GetValue(DayOfWeekSlotTemplateProperty); }
            set { SetValue(DayOfWeekSlotTemplateProperty, value); }
        }

        /// <summary>
        /// Identifies the DayOfWeekSlotTemplateSelector dependency property.
        /// </summary>
        public static readonly DependencyProperty DayOfWeekSlotTemplateSelectorProperty =
            DependencyProperty.Register("DayOfWeekSlotTemplateSelector", typeof(DataTemplateSelector), typeof(C1Calendar), new PropertyMetadata(null));

        /// <summary>
        /// Gets or sets a selector that provides logic for choosing a DayOfWeekSlotTemplate.
        /// </summary>
        public DataTemplateSelector DayOfWeekSlotTemplateSelector
        {
            get { return (DataTemplateSelector)GetValue(DayOfWeekSlotTemplateSelectorProperty); }
            set { SetValue(DayOfWeekSlotTemplateSelectorProperty, value); }
        }

        /// <summary>
        /// Gets or sets a <see cref="Windows.UI.Xaml.Style" /> value that is applied to any <see cref="T:C1.Xaml.Calendar.DayOfWeekSlotPresenter" /> in this <see cref="T:C1.Xaml.Calendar.C1Calendar" />. Default is null.
        /// </summary>
        public Style DayOfWeekSlotStyle
        {
            get { return (Style)GetValue(DayOfWeekSlotStyleProperty); }
            set { SetValue(DayOfWeekSlotStyleProperty, value); }
        }

        /// <summary>
        /// Identifies the DayOfWeekSlotStyle dependency property.
        /// </summary>
        public static readonly DependencyProperty DayOfWeekSlotStyleProperty =
                DependencyProperty.Register("DayOfWeekSlotStyle", typeof(Style), typeof(C1Calendar), new PropertyMetadata(null));

        /// <summary>
        /// Gets or sets a <see cref="Windows.UI.Xaml.Style" /> value that is applied to any <see cref="T:Windows.UI.Xaml.Controls.Button" /> in the <see cref="T:C1.Xaml.Calendar.C1Calendar" />.
        /// </summary>
        public Style ButtonStyle
        {
            get { return (Style)GetValue(ButtonStyleProperty); }
            set { SetValue(ButtonStyleProperty, value); }
        }

        /// <summary>
        /// Identifies the ButtonStyle dependency property.
        /// </summary>
        public static readonly DependencyProperty ButtonStyleProperty
             = DependencyProperty.Register("ButtonStyle", typeof(Style), typeof(C1Calendar), new PropertyMetadata(null));

        /// <summary>
        /// Gets or sets a <see cref="Windows.UI.Xaml.Style" /> value that is applied to any "Today" <see cref="T:Windows.UI.Xaml.Controls.Button" /> in the <see cref="T:C1.Xaml.Calendar.C1Calendar" />.
        /// </summary>
        public Style TodayButtonStyle
        {
            get { return (Style)GetValue(TodayButtonStyleProperty); }
            set { SetValue(TodayButtonStyleProperty, value); }
        }

        /// <summary>
        /// Identifies the TodayButtonStyle dependency property.
        /// </summary>
        public static readonly DependencyProperty TodayButtonStyleProperty
             = DependencyProperty.Register("TodayButtonStyle", typeof(Style), typeof(C1Calendar), new PropertyMetadata(null));

        /// <summary>
        /// Gets or sets a value indicating whether to show "Today" <see cref="Windows.UI.Xaml.Controls.Button"/> in navigation bar.
        /// Default value is false.
        /// </summary>
        public bool ShowTodayButton
        {
            get { return (bool)GetValue(ShowTodayButtonProperty); }
            set { SetValue(ShowTodayButtonProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="ShowTodayButton"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowTodayButtonProperty =
            DependencyProperty.Register("ShowTodayButton", typeof(bool), typeof(C1Calendar), new PropertyMetadata(false));

        /// <summary>
        /// Gets or sets a value indicating a DateTimeFormat of day of week slots.
        /// Default value is "ddd".
        /// </summary>
        public object DayOfWeekFormat
        {
            get { return GetValue(DayOfWeekFormatProperty); }
            set { SetValue(DayOfWeekFormatProperty, value); }
        }

        /// <summary>
        /// Identifies the DayOfWeekFormat dependency property.
        /// </summary>
        public static readonly DependencyProperty DayOfWeekFormatProperty =
                DependencyProperty.Register("DayOfWeekFormat", typeof(object), typeof(C1Calendar), new PropertyMetadata("ddd", OnPropChangedFull));

        /// <summary>
        /// Gets or sets a collection of business objects to bind to.
        /// </summary>
        public System.Collections.IEnumerable DataSource
        {
            get { return (System.Collections.IEnumerable)GetValue(DataSourceProperty); }
            set { SetValue(DataSourceProperty, value); }
        }

        /// <summary>
        /// Gets or sets the path of the DateTime property of business object to get start date and time from.
        /// </summary>
        public string StartTimePath
        {
            get { return (string)GetValue(StartTimePathProperty); }
            set { SetValue(StartTimePathProperty, value); }
        }

        /// <summary>
        /// Gets or sets the path of the DateTime property of business object to get end date and time from.
        /// </summary>
        public string EndTimePath
        {
            get { return (string)GetValue(EndTimePathProperty); }
            set { SetValue(EndTimePathProperty, value); }
        }

        // OnPropChangedFull rebuilds slots with Refresh(true) and OnPropChanged refreshes them
        // with Refresh(false); which one a property registers decides how much work its change
        // costs.
        private static void OnPropChangedFull(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((C1Calendar)d).Refresh(true);
        }

        private static void OnPropChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((C1Calendar)d).Refresh(false);
        }

        /// <summary>
        /// Identifies the <see cref="P:C1.Xaml.Calendar.C1Calendar.DataSource" /> dependency property.
        /// </summary>
        /// <returns>The identifier for the <see cref="P:C1.Xaml.Calendar.C1Calendar.DataSource" /> dependency property.</returns>
        public static readonly DependencyProperty DataSourceProperty =
            DependencyProperty.Register("DataSource", typeof(System.Collections.IEnumerable), typeof(C1Calendar), new PropertyMetadata(null, new PropertyChangedCallback(OnDataSourceChanged)));

        /// <summary>Identifies the <see cref="P:C1.Xaml.Calendar.C1Calendar.StartTimePath" /> dependency property.</summary>
        /// <returns>The identifier for the <see cref="P:C1.Xaml.Calendar.C1Calendar.StartTimePath" /> dependency property.</returns>
        public static readonly DependencyProperty StartTimePathProperty =
            DependencyProperty.Register("StartTimePath", typeof(string), typeof(C1Calendar), new PropertyMetadata("StartTime",
                new PropertyChangedCallback(OnDataSourceChanged)));

        /// <summary>Identifies the <see cref="P:C1.Xaml.Calendar.C1Calendar.EndTimePath" /> dependency property.</summary>
        /// <returns>The identifier for the <see cref="P:C1.Xaml.Calendar.C1Calendar.EndTimePath" /> dependency property.</returns>
        public static readonly DependencyProperty EndTimePathProperty =
            DependencyProperty.Register("EndTimePath", typeof(string), typeof(C1Calendar), new PropertyMetadata("EndTime",
                new PropertyChangedCallback(OnDataSourceChanged)));

        // DataSource, StartTimePath and EndTimePath share this callback, so changing a path looks
        // up the property info again and rebuilds BoldedDates from scratch.
        private static void OnDataSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((C1Calendar)d).RefreshData();
        }

        /// <summary>
        /// Gets or sets background of the header panel.
        /// </summary>
        public Brush MonthHeaderBackground
        {
            get { return (Brush)GetValue(MonthHeaderBackgroundProperty); }
            set { SetValue(MonthHeaderBackgroundProperty, value); }
        }

        /// <summary>
        /// Identifies the MonthHeaderBackground dependency property.
        /// </summary>
        public static readonly DependencyProperty MonthHeaderBackgroundProperty =
                DependencyProperty.Register("MonthHeaderBackground", typeof(Brush), typeof(C1Calendar), new PropertyMetadata(null));

        /// <summary>
        /// Gets or sets fore color of the header panel text (month name and year).
        /// </summary>
        public Brush MonthHeaderForeground
        {
            get { return (Brush)GetValue(MonthHeaderForegroundProperty); }
            set { SetValue(MonthHeaderForegroundProperty, value); }
        }

        /// <summary>
        /// Identifies the MonthHeaderForeground dependency property.
        /// </summary>
        public static readonly DependencyProperty MonthHeaderForegroundProperty =
            DependencyProperty.Register("MonthHeaderForeground", typeof(Brush), typeof(C1Calendar), new PropertyMetadata(null));

        /// <summary>
        /// Gets or sets the border brush of the "days of week slot" panel.
        /// </summary>
        public Brush DaysOfWeekBorderBrush
        {
            get { return (Brush)GetValue(DaysOfWeekBorderBrushProperty); }
            set { SetValue(DaysOfWeekBorderBrushProperty, value); }
        }

        /// <summary>
        /// Identifies the DaysOfWeekBorderBrush dependency property.
        /// </summary>
        public static readonly DependencyProperty DaysOfWeekBorderBrushProperty =
                DependencyProperty.Register("DaysOfWeekBorderBrush", typeof(Brush), typeof(C1Calendar), new PropertyMetadata(null));

        /// <summary>
        /// Gets or sets the brush of day selection slot.
        /// </summary>
        public Brush SelectedDayBrush
        {
            get { return (Brush)GetValue(SelectedDayBrushProperty); }
            set { SetValue(SelectedDayBrushProperty, value); }
        }

        /// <summary>
        /// Identifies the SelectedDayBrush dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectedDayBrushProperty =
                DependencyProperty.Register("SelectedDayBrush", typeof(Brush), typeof(C1Calendar), new PropertyMetadata(null));

        /// <summary>
        /// Gets or sets the brush of the day slot corresponding to today's date.
        /// </summary>
        public Brush TodayBrush
        {
            get { return (Brush)GetValue(TodayBrushProperty); }
            set { SetValue(TodayBrushProperty, value); }
        }

        /// <summary>
        /// Identifies the TodayBrush dependency property.
        /// </summary>
        public static readonly DependencyProperty TodayBrushProperty =
                DependencyProperty.Register("TodayBrush", typeof(Brush), typeof(C1Calendar), new PropertyMetadata(null));

        /// <summary>
        /// Gets or sets the brush of the week end day slots.
        /// </summary>
        public Brush WeekendBrush
        {
            get { return (Brush)GetValue(WeekendBrushProperty); }
            set { SetValue(WeekendBrushProperty, value); }
        }

        /// <summary>
        /// Identifies the WeekendBrush dependency property.
        /// </summary>
        public static readonly DependencyProperty WeekendBrushProperty =
            DependencyProperty.Register("WeekendBrush", typeof(Brush), typeof(C1Calendar), new PropertyMetadata(null, OnPropChangedFull));

        /// <summary>
        /// Gets or sets the brush of not current month day slots.
        /// </summary>
        public Brush AdjacentDayBrush
        {
            get { return (Brush)GetValue(AdjacentDayBrushProperty); }
            set { SetValue(AdjacentDayBrushProperty, value); }
        }

        /// <summary>
        /// Identifies the AdjacentDayBrush dependency property.
        /// </summary>
        public static readonly DependencyProperty AdjacentDayBrushProperty =
            DependencyProperty.Register("AdjacentDayBrush", typeof(Brush), typeof(C1Calendar), new PropertyMetadata(null, OnPropChanged));

        /// <summary>
        /// Gets or sets the brush of days that do not fit specific constraints.
        /// </summary>
        public Brush DisabledDayBrush
        {
            get { return (Brush)GetValue(DisabledDayBrushProperty); }
            set { SetValue(DisabledDayBrushProperty, value); }
        }

        /// <summary>
        /// Identifies the DisabledDayBrush dependency property.
        /// </summary>
        public static readonly DependencyProperty DisabledDayBrushProperty =
            DependencyProperty.Register("DisabledDayBrush", typeof(Brush), typeof(C1Calendar), new PropertyMetadata(new SolidColorBrush(Colors.LightGray), OnPropChanged));

        /// <summary>
        /// Gets or sets the day slot border brush.
        /// </summary>
        public Brush DayBorderBrush
        {
            get { return (Brush)GetValue(DayBorderBrushProperty); }
            set { SetValue(DayBorderBrushProperty, value); }
        }

        /// <summary>
        /// Identifies the DayBorderBrush dependency property.
        /// </summary>
        public static readonly DependencyProperty DayBorderBrushProperty =
                DependencyProperty.Register("DayBorderBrush", typeof(Brush), typeof(C1Calendar), new PropertyMetadata(null));

        /// <summary>
        /// Gets or sets the font family to use for the month header text.
        /// </summary>
        public FontFamily MonthHeaderFontFamily
        {
            get { return (FontFamily)GetValue(MonthHeaderFontFamilyProperty); }
            set { SetValue(MonthHeaderFontFamilyProperty, value); }
        }

        /// <summary>
        /// Identifies the MonthHeaderFontFamily dependency property.
        /// </summary>
        public static readonly DependencyProperty MonthHeaderFontFamilyProperty =
                DependencyProperty.Register("MonthHeaderFontFamily", typeof(FontFamily), typeof(C1Calendar), new PropertyMetadata(null));

        /// <summary>
        /// Gets or sets the month header font size.
        /// </summary>
        public double MonthHeaderFontSize
        {
            get { return (double)GetValue(MonthHeaderFontSizeProperty); }
            set { SetValue(MonthHeaderFontSizeProperty, value); }
        }

        /// <summary>
        /// Identifies the MonthHeaderFontSize dependency property.
        /// </summary>
        public static readonly DependencyProperty MonthHeaderFontSizeProperty =
                DependencyProperty.Register("MonthHeaderFontSize", typeof(double), typeof(C1Calendar), new PropertyMetadata(11.0));

        #endregion

        #region ** events

        /// <summary>
        /// Occurs before the value of the DisplayDate property changes.
        /// </summary>
        public event EventHandler<DateChangedEventArgs> DisplayDateChanging;
        // Normalizes a requested display date to the first day of its page and sets DisplayDate,
        // raising DisplayDateChanging first; a request in the same month as the current
        // DisplayDate changes nothing. It is declared async but contains no await, so it runs to
        // completion synchronously.
        private async void OnDisplayDateChanging(DateChangedEventArgs e)
        {
            // A month is identified by Year*12+Month. Example: year 1234, month 3 gives 1234*12+3
            // = 14811; every day of that month gives the same index, so moving within a month is
            // ignored.
            int indexNew = e.NewValue.Year * 12 + e.NewValue.Month;
            int indexOld = e.OldValue.Year * 12 + e.OldValue.Month;
            if (indexNew != indexOld)
            {
                DateTime newValue;

                // Decade pages start at the year rounded down to a multiple of 10 (1237 gives
                // 1230), year pages on 1 January, and month pages on day 1.
                if (this.DisplayMode == CalendarMode.Decade)
                {
                    newValue = new DateTime(e.NewValue.Year - (e.NewValue.Year % 10), 1, 1);
                }
                else if (this.DisplayMode == CalendarMode.Year)
                {
                    newValue = new DateTime(e.NewValue.Year, 1, 1);
                }
                else
                {
                    newValue = new DateTime(e.NewValue.Year, e.NewValue.Month, 1);
                }

                // Handlers receive the requested date in e.NewValue, not the normalized page
                // start.
                if (DisplayDateChanging != null)
                {
                    DisplayDateChanging(this, e);
                }

                // Goes through OnDisplayDateChanged, which clamps, refreshes and raises
                // DisplayDateChanged. In Decade mode a request for another month of the same
                // decade passes the index test but normalizes back to the current decade start, so
                // DisplayDate does not change.
                DisplayDate = newValue;
            }
            // Clears the flag that Navigate(DateTime) set. While it is set, SetSelectionToDate
            // does not reset SelectedDates to SelectedDate during the DisplayDate change. It is
            // cleared after a same-month navigation too.
            _settingCurrentMonth = false;
        }

        /// <summary>
        /// Occurs after the value of the DisplayDate property changes.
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
        /// Occurs after the value of the SelectedDate property changes.
        /// </summary>
        public event EventHandler<DateChangedEventArgs> SelectedDateChanged;
        // Raised after SelectedDate settles on an in-range value.
        private void OnSelectedDateChanged(DateChangedEventArgs e)
        {
            if (SelectedDateChanged != null)
            {
                SelectedDateChanged(this, e);
            }
        }

        /// <summary>
        /// Occurs when the display mode of Calendar has changed.
        /// </summary>
        public event EventHandler<CalendarModeChangedEventArgs> DisplayModeChanged;
        // Raised by the mode handler below, at most once per change.
        private void OnDisplayModeChanged(CalendarModeChangedEventArgs e)
        {
            if (DisplayModeChanged != null)
            {
                DisplayModeChanged(this, e);
            }
        }
        #endregion

        #region ** overrides

        // Saves where the user was in the mode being left, picks the DisplayDate for the mode
        // being entered, then re-dates and rebuilds every view. Example: leaving Month mode on
        // month 5 of 1234 for Year mode gives 1 January 1234; returning to Month mode uses
        // _selectedYear and _selectedMonth, which a slot selection in the Year view may have
        // changed.
        private void OnDisplayModeChanged(CalendarMode oldValue, CalendarMode newValue)
        {
            // Closes any drag selection and open SelectedDates batch before the slots are rebuilt.
            FinishSelection();

            // _monthSelectedDate and _yearSelectedDate are what Escape in
            // HandleKeyboardSelection(ViewSlot) restores.
            if (oldValue == CalendarMode.Month)
            {
                this._monthSelectedDate = this.DisplayDate;
                _selectedYear = this.DisplayDate.Year;
                _selectedMonth = this.DisplayDate.Month;
            }
            else if (oldValue == CalendarMode.Year)
            {
                this._yearSelectedDate = new DateTime(_selectedYear, 1, 1);
            }

            if (newValue == CalendarMode.Year)
            {
                if (oldValue == CalendarMode.Month)
                {
                    this.DisplayDate = new DateTime(this.DisplayDate.Year, 1, 1);
                }
                else
                {
                    this.DisplayDate = new DateTime(_selectedYear, 1, 1);
                }
            }
            else if (newValue == CalendarMode.Decade)
            {
                // Uses the current view's year rounded down to a decade: 1237 gives 1230.
                int year = this._currView.DisplayDate.Year;
                this.DisplayDate = new DateTime(year - year % 10, 1, 1);
            }
            else
            {
                // Back to Month mode: the year and month chosen in the Year view, or those saved
                // when Month mode was left if none was chosen.
                this.DisplayDate = new DateTime(_selectedYear, _selectedMonth, 1);
            }

            // Neighbour dates are recomputed for the new mode (ten years, one year or one month
            // apart) before each view switches mode and rebuilds.
            UpdateDatesInViews();
            foreach (C1CalendarViewModel viewModel in _views)
            {
                viewModel.UpdateDisplayMode(newValue);
                viewModel.Refresh(true);
            }

            // _changingDisplayMode stops a DisplayModeChanged handler that changes DisplayMode
            // again from raising a nested event.
            if (!_changingDisplayMode)
            {
                if (oldValue != newValue)
                {
                    _changingDisplayMode = true;
                    OnDisplayModeChanged(new CalendarModeChangedEventArgs(oldValue, newValue));
                    _changingDisplayMode = false;
                }
            }
        }

        /// <summary>
        /// When overridden in a derived class, is invoked whenever application code or internal processes (such as a rebuilding layout pass) call <see cref="M:OnApplyTemplate" />. In simplest terms, this method is called when the template's tree is generated.
        /// </summary>
        protected override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            var rootElement = GetTemplateChild(RootElementName) as FrameworkElement;

            // choose look of calendar depending on whether the template contains a flip view
            _flipView = GetTemplateChild("PART_FlipView") as ItemsControl;
            // With a flip view the three views are built in a fixed rotation and bound as its
            // items; without one, the single current view becomes the root element's DataContext.
            if (_flipView != null)
            {
                // The list is emptied first, so the Count check below always passes and three
                // views are created each time a flip-view template is applied.
                _views.Clear();
                if (_views.Count < 3) // create two new calendars, which are previous and next to current active
                {
                    // _curViewIndex places the current view in the ring: 0 gives [current, next,
                    // previous], 2 gives [next, previous, current], anything else [previous,
                    // current, next]. In each order the slot after the current one holds Next and
                    // the slot before it Previous, matching GetNextIndex and GetPrevIndex.
                    if (_curViewIndex == 0 || _curViewIndex == 2)
                    {
                        var v1 = new C1CalendarViewModel(this, C1CalendarViewModel.ViewModelType.Previous);
                        var v3 = new C1CalendarViewModel(this, C1CalendarViewModel.ViewModelType.Next);
                        if (_curViewIndex == 0)
                        {
                            _views.Add(_currView);
                            _views.Add(v3);
                            _views.Add(v1);
                        }
                        else// _curViewIndex == 2
                        {
                            _views.Add(v3);
                            _views.Add(v1);
                            _views.Add(_currView);
                        }
                    }
                    else
                    {
                        var v1 = new C1CalendarViewModel(this, C1CalendarViewModel.ViewModelType.Previous);
                        var v3 = new C1CalendarViewModel(this, C1CalendarViewModel.ViewModelType.Next);

                        _views.Add(v1);
                        _views.Add(_currView);
                        _views.Add(v3);

                    }

                    // After the first build the index is -1, so later template applications take
                    // the [previous, current, next] branch.
                    _curViewIndex = -1;

                }
                _flipView.ItemsSource = _views;
                _flipView.Loaded += _flipView_Loaded;
                // May be null if the panel does not exist yet; _flipView_Loaded resolves it again.
                _loopPanel = _flipView.ItemsPanelRoot as C1LoopPanel;

            }
            else
            {
                //we need to clear collection, if last time we used flipview
                if (_views.Count > 1)
                {
                    // Switching to a template without a flip view drops the neighbour views, so
                    // Refresh and RefreshSlots work on the current view only.
                    _views.Clear();
                    _views.Add(_currView);
                }

                if (rootElement != null)
                {
                    rootElement.DataContext = _currView;
                }
            }

            //Navigate button may by buttonbase object or even not exist
            _btnBack = GetTemplateChild(ButtonBackName) as Button;
            if (_btnBack != null)
            {
                // In right-to-left layout the Back button moves forward in time and the Next
                // button moves back.
                _btnBack.Click += (s, a) => Navigate(FlowDirection == FlowDirection.LeftToRight ? -1 : 1);
            }

            _btnNext = GetTemplateChild(ButtonNextName) as Button;
            if (_btnNext != null)
            {
                _btnNext.Click += (s, a) => Navigate(FlowDirection == FlowDirection.LeftToRight ? 1 : -1);
            }

            _btnToday = GetTemplateChild(TodayButtonName) as Button;
            if (_btnToday != null)
            {
                // Navigates to today's month even when today is outside MinDate..MaxDate (Navigate
                // clamps the month), but selects today only when it lies in range.
                _btnToday.Click += (s, e) =>
                {
                    var today = System.DateTime.Today;
                    Navigate(today);
                    if (today >= MinDate && today <= MaxDate.Date)
                    {
                        Select(today, SelectionCommand.Select, 1);
                    }
                };
            }

            // Re-applies IsAnimationEnabled to the new loop panel, if any, and rebuilds every view
            // for the new template.
            OnIsAnimationEnabledChanged();
            Refresh(true);
        }

        // Runs once: it unhooks itself, resolves the loop panel and subscribes to its
        // SelectionChanged; if the panel does not exist yet, that work is deferred through
        // PlatformIndependent.C1BeginInvoke. The earlier subscription is removed first so a
        // re-applied template does not leave two handlers.
        private void _flipView_Loaded(object sender, RoutedEventArgs e)
        {
            if (_loopPanel != null)
                _loopPanel.SelectionChanged -= OnLoopPanelSelectionChaged;
            Action act = () =>
                {
                    _flipView.Loaded -= _flipView_Loaded;
                    _loopPanel = _flipView.ItemsPanelRoot as C1LoopPanel;
                    if (_loopPanel != null)
                    {
                        _loopPanel.SelectionChanged += OnLoopPanelSelectionChaged;
                    }
                    OnIsAnimationEnabledChanged();
                };
            if (_flipView.ItemsPanelRoot == null)
                PlatformIndependent.C1BeginInvoke(this, act);
            else
                act();
        }

        private void OnLoopPanelSelectionChaged(object sender, object args)
        {
            int curIndex = _loopPanel.SelectedIndex;

            OnLoopPanelSelectionChaged(curIndex);
        }

        // The loop panel has moved to another of the three views, so roles rotate: the selected
        // view becomes Current, the one before it Previous, the one after it Next. Example: moving
        // from index 1 to 2 makes 1 Previous and 0 Next, so the old Previous view now needs
        // next-page dates.
        private void OnLoopPanelSelectionChaged(int curIndex)
        {
            _views[curIndex].ViewType = C1CalendarViewModel.ViewModelType.Current;
            _currView = _views[curIndex];

            //Previous
            var prevCalendar = _views[GetPrevIndex(curIndex)];
            prevCalendar.ViewType = C1CalendarViewModel.ViewModelType.Previous;
            //Next
            var nextCalendar = _views[GetNextIndex(curIndex)];
            nextCalendar.ViewType = C1CalendarViewModel.ViewModelType.Next;

            // DisplayDate follows the view the user swiped to; _isLooping stops
            // OnDisplayDateChanged from refreshing every view.
            _isLooping = true;
            OnDisplayDateChanging(new DateChangedEventArgs(DisplayDate, _currView.DisplayDate));
            _isLooping = false;

            // Dates captured before UpdateDatesInViews let the code refresh only a neighbour whose
            // page actually changed, or one that has never built slots.
            var prevDispDate = prevCalendar.DisplayDate;
            var nextDispDate = nextCalendar.DisplayDate;
            UpdateDatesInViews();

            if (prevCalendar.DaySlots.Count == 0 || prevCalendar.DisplayDate != prevDispDate)
            {
                prevCalendar.Refresh(true);
            }
            if (nextCalendar.DaySlots.Count == 0 || nextCalendar.DisplayDate != nextDispDate)
            {
                nextCalendar.Refresh(true);
            }
        }
        // Ring of three views: index 2 wraps to 0.
        private int GetNextIndex(int index)
        {
            int result = index + 1;
            if (result > 2) result = 0;

            return result;
        }

        // Index 0 wraps to 2.
        private int GetPrevIndex(int index)
        {
            int result = index - 1;
            if (result < 0) result = 2;

            return result;
        }
        #endregion

        #region ** IC1CollectionChangedListener

        // Ignored until the current view is initialized; otherwise the sender is matched against
        // each watched collection and routed to that collection's handler.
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

        #endregion

        #region ** methods
        /// <summary>
        /// Goes to the desired <see cref="P:C1.Xaml.Calendar.C1Calendar.DisplayDate"/>.
        /// </summary>
        /// <param name="increment">The number of months to move forward or back (from current displayed DisplayDate) event pager invovled or (from BackMonth or NextMonth) if called explicitly</param>
        public void Navigate(int increment)
        {
            // Public navigation does nothing until the view model is initialized.
            if (!IsInitializedInternal)
                return;

            NavigateInternal(increment);
        }

        /// <summary>
        /// Selects "Today" in calendar.
        /// </summary>
        public void Today()
        {
            // Sets the anchor used by drag selection to today and selects it; Select clamps today
            // into MinDate..MaxDate.
            _anchorDate = DateTime.Today;
            Select(_anchorDate.Value, SelectionCommand.Select, 1);
        }

        /// <summary>
        /// Gets <see cref="DateTime" /> value from specified point of specified <see cref="T:C1.Xaml.Calendar.C1Calendar" />.
        /// </summary>
        /// <param name="calendar">C1.Xaml.Calendar.C1Calendar.</param>
        /// <param name="location">Point of Calendar.</param>
        /// <returns>Date.</returns>
        public static DateTime? GetDateTimeAtPoint(C1Calendar calendar, Point location)
        {
            // Hit-tests from the last element that GetParents(true, false) returns and gives the
            // date of the first hit whose DataContext is a DaySlot, or null when no day slot is
            // under the point.
            UIElement element = calendar.GetParents(true, false).Last() as UIElement;
            var elements = element.HitTest(location);
            
            foreach (UIElement e in elements)
            {
                FrameworkElement el = e as FrameworkElement;
                if (el != null)
                {
                    DaySlot d = el.DataContext as DaySlot;
                    if (d != null)
                        return d.Date;
                }
            }
            return default(DateTime?);
        }

        /// <summary>
        /// Updates dates of the views and refreshes them.
        /// </summary>
        /// <param name="full">True to rebuild all slots of the views.</param>
        public void Refresh(bool full)
        {
            // View dates and the navigation button states are updated even before initialization;
            // the culture check and view rebuilding wait until the current view is initialized.
            UpdateDatesInViews();
            if (!IsInitializedInternal)
                return;

            UpdateCulture();
            foreach (C1CalendarViewModel viewModel in _views)
            {
                viewModel.Refresh(full);
            }
        }
        #endregion


        #region ** private members

        // Runs only when the current culture differs from the cached one; FirstDayOfWeek follows
        // the culture unless it was set explicitly.
        private void UpdateCulture()
        {
            if (!CultureInfo.CurrentCulture.Equals(Culture))
            {
                Culture = CultureInfo.CurrentCulture;
                if (!_customFirstDayOfWeek)
                {
                    _updatingFirstDayOfWeekFromCulture = true;
                    this.SetValue(FirstDayOfWeekProperty, Culture.DateTimeFormat.FirstDayOfWeek);
                    _updatingFirstDayOfWeekFromCulture = false;
                }
            }
        }

        // Culture last applied by UpdateCulture; null until the first refresh after
        // initialization.
        internal CultureInfo Culture { get; private set; }

        // Set by Navigate(DateTime) and cleared at the end of OnDisplayDateChanging; while it is
        // set, SetSelectionToDate leaves SelectedDates untouched.
        private bool _settingCurrentMonth;

        // True during a press-and-hold drag selection; set it through IsSelecting so the loop
        // panel's CanMove stays in step.
        private bool _selecting;

        // True while Select or the SelectedDates handler writes SelectedDate; the SelectedDates
        // handler then skips UpdateSelection.
        private bool _settingSelectedDate;

        internal Button TodayButton
        {
            get
            {
                return _btnToday;
            }
        }

        // When true, CoerceDate keeps the time of day of DisplayDate and SelectedDate.
        internal bool _isInDatePicker;

        // The calendar counts as initialized only once its current view model says so; many entry
        // points return or skip work before that.
        private bool IsInitializedInternal
        {
            get { return _currView != null && _currView.IsInitializedInternal; }
        }

        // A day is a working day when its DayOfWeek is in WorkDays.
        internal bool IsWorkingDay(DateTime day)
        {
            return WorkDays.Contains(day.DayOfWeek);
        }

        # region ** moving and selecting

        // Applies a selection command to a run of daysNumber days starting at day (1 for a day
        // slot, 7 for a week-number slot). The run is first clipped to MinDate..MaxDate and to
        // MaxSelectionCount; Toggle then adds or removes it, while Select and Extend replace
        // SelectedDates with one contiguous range.
        private void Select(DateTime day, SelectionCommand cmd, int daysNumber)
        {
            bool suspended = false;

            // Clipping example: day is day 8 of a month, daysNumber 7, MinDate day 10; lastDay is
            // day 14, so daysNumber becomes 14-10+1 = 5 and the run starts on day 10. If the whole
            // run ends on or before MinDate, a single day, MinDate itself, is used.
            var lastDay = day.AddDays(daysNumber - 1);
            if (day < MinDate)
            {
                if (lastDay <= MinDate)
                {
                    daysNumber = 1;
                }
                else
                {
                    daysNumber = (lastDay.Subtract(MinDate.Date).Days + 1);
                }

                day = MinDate.Date;
            }
            else if (day > MaxDate)
            {
                day = MaxDate.Date;
            }

            // The end is trimmed to MaxDate. Example: a run starting on day 27 with MaxDate on day
            // 29 gets daysNumber 29-27+1 = 3.
            if (lastDay > MaxDate)
            {
                daysNumber = (MaxDate.Subtract(day).Days + 1);
            }

            // const while manual selection on slot
            var maxCount = this.MaxSelectionCount;

            // With single selection, Extend and Toggle act as a plain Select.
            if (maxCount == 1)
            {
                cmd = SelectionCommand.Select;
            }

            var selDates = this.SelectedDates;

            // A run longer than the limit keeps only its first maxCount days; a 7-day week with
            // MaxSelectionCount 3 selects 3 days.
            if (maxCount < daysNumber)
            {
                daysNumber = maxCount;
            }

            // Toggle collects its edits in one batch, opened here only if none is open yet, and
            // closed below unless a drag selection is running.
            if (cmd == SelectionCommand.Toggle)
            {
                if (!selDates.InUpdate)
                {
                    suspended = true;
                    selDates.BeginUpdate();
                }

                // A run counts as selected only if its first day is selected and, for several
                // days, no day in it is missing. Example: a week with 3 of 7 days selected is
                // treated as unselected, so the missing days are added instead of all being
                // removed.
                var select = selDates.Contains(day);
                if (select && daysNumber > 1)
                {
                    int cnt = 0;
                    for (int i = 0; i < daysNumber; i++)
                    {
                        if (selDates.Contains(day.AddDays(i))) cnt++;
                    }
                    if (cnt > 0 && cnt < daysNumber) select = false;
                }

                if (select)
                {
                    for (int i = 0; i < daysNumber; i++)
                    {
                        selDates.Remove(day.AddDays(i));
                    }
                }
                else
                {
                    // Adding stops once the list holds maxCount dates; with 2 already selected and
                    // a limit of 4, only 2 more are added.
                    for (int i = 0; i < daysNumber; i++)
                    {
                        if (selDates.Count == maxCount)
                        {
                            break;
                        }

                        var d = day.AddDays(i);
                        if (!selDates.Contains(d))
                            selDates.Add(d);
                    }
                }
            }
            else // click, extend, (+drag)
            {
                // Select and Extend both rebuild SelectedDates as the range from d to lastDay.
                var d = day;
                lastDay = day.AddDays(daysNumber - 1);

                // Extend keeps SelectedDate as the fixed end. Example: SelectedDate is day 5 and
                // the user shift-taps day 9 with a run of 1, giving days 5 to 9; a shift-tap on
                // day 2 gives days 2 to 5.
                if (cmd == SelectionCommand.Extend)
                {
                    if (SelectedDate < day)
                    {
                        d = SelectedDate;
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
                    // A plain Select moves SelectedDate to the first day; the flag makes the
                    // SelectedDates handler skip its own UpdateSelection, since this method
                    // refreshes at its end.
                    if (SelectedDate != day)
                    {
                        _settingSelectedDate = true;
                        SelectedDate = day;
                        _settingSelectedDate = false;
                    }
                }

                // Recounts the range length, which Extend can make larger than maxCount; the fill
                // loop below still stops at maxCount.
                daysNumber = lastDay.Subtract(d).Days + 1;

                // Short-circuit evaluation reads selDates[daysNumber - 1] only when the list
                // already has exactly daysNumber entries, so the index is in range. Rebuilding is
                // skipped when count, first and last dates already match, as happens on repeated
                // pointer moves over the same slot.
                bool change = daysNumber != selDates.Count || d != selDates[0] || lastDay != selDates[daysNumber - 1];

                // const while selection by dragging multiple days
                if (change)
                {
                    if (!selDates.InUpdate)
                    {
                        suspended = true;
                        selDates.BeginUpdate();
                    }

                    selDates.Clear();
                    for (int i = 0; i < daysNumber; i++)
                    {
                        if (selDates.Count == maxCount)
                        {
                            break;
                        }

                        // Inserting at index i keeps the list in date order.
                        selDates.Insert(i, d.AddDays(i));
                    }
                }
            }

            // A batch opened here is closed now unless a drag selection is running; in that case,
            // or when no batch was opened here, the slots are refreshed through UpdateSelection,
            // which may navigate to SelectedDate's page. Drag batches are closed later by
            // FinishSelection.
            if (!_selecting && suspended)
                selDates.EndUpdate();
            else
                UpdateSelection(SelectedDate);
        }

        // Makes SelectedDates hold exactly SelectedDate; does nothing during Navigate(DateTime),
        // when SelectedDates itself started the change, or when the list already is
        // [SelectedDate].
        private void SetSelectionToDate()
        {
            if (_settingCurrentMonth)
            {
                return;
            }

            if (_selectedDateGroupChangeInitiator == SelectedDatesProperty)
                return;

            // Example: [d3, d4] or [d7] with SelectedDate d3 both become [d3]; [d3] is left as it
            // is.
            if (SelectedDates.Count != 1 || SelectedDates.Count == 1 && !SelectedDates.Contains(SelectedDate))
            {
                bool suspended = false;

                // Clear and Add are wrapped in BeginUpdate/EndUpdate when no batch is open; inside
                // an existing batch they join it.
                if (!SelectedDates.InUpdate)
                {
                    SelectedDates.BeginUpdate();
                    suspended = true;
                }
                SelectedDates.Clear();
                SelectedDates.Add(SelectedDate);

                if (suspended)
                {
                    SelectedDates.EndUpdate();
                }
            }
        }

        // A date outside the current view's range _firstMonthDate.._lastMonthDate makes the
        // calendar navigate there, and the resulting DisplayDate change refreshes the views;
        // otherwise only the slots are repainted.
        private void UpdateSelection(DateTime newDate)
        {
            if (newDate < _currView._firstMonthDate || newDate > _currView._lastMonthDate)
            {
                Navigate(newDate);
                return;
            }

            RefreshSlots();
        }

        // The setter stops the loop panel from sliding pages during a drag selection: CanMove is
        // true only with animation enabled and no selection in progress.
        private bool IsSelecting
        {
            get
            {
                return _selecting;
            }
            set
            {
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

        // Ends a drag selection and closes any SelectedDates batch left open by Select, by
        // keyboard Shift handling or by SetSelectionToDate.
        void FinishSelection()
        {
            IsSelecting = false;
            if (SelectedDates != null && SelectedDates.InUpdate)
            {
                SelectedDates.EndUpdate();
            }
        }

        // for Year and Decade CalendarModes - on selecting month or year
        private void SelectSlot(DateTime day)
        {
            // Clamped to MinDate.Date..MaxDate.Date before the page check.
            if (day < MinDate)
            {
                day = MinDate.Date;
            }
            else if (day > MaxDate)
            {
                day = MaxDate.Date;
            }

            // In Decade mode a year is chosen; a year outside the ten shown (DisplayDate.Year to
            // +9) navigates to that year's decade, and the display-date change does the refresh.
            // Example: page 1230 and year 1241 navigate to the first day of 1241, which
            // OnDisplayDateChanging normalizes to 1240.
            if (DisplayMode == CalendarMode.Decade)
            {
                _selectedYear = day.Year;

                if (_selectedYear < _currView.DisplayDate.Year || _selectedYear > _currView.DisplayDate.Year + 9)
                {
                    Navigate(new DateTime(_selectedYear, 1, 1));
                    return;
                }
            }
            else if (DisplayMode == CalendarMode.Year)
            {
                // In Year mode a month is chosen; the page covers DisplayDate and the next 11
                // months, and a month outside that navigates to its year.
                _selectedYear = day.Year;
                _selectedMonth = day.Month;

                var date = new DateTime(_selectedYear, _selectedMonth, 1);
                if (date < _currView.DisplayDate || date > _currView.DisplayDate.AddMonths(11))
                {
                    Navigate(date);
                    return;
                }
            }

            // Within the visible page only the slots are repainted to show the new choice.
            RefreshSlots();
        }

        # endregion

        #region keyboard and platform dependent events

        // In right-to-left layouts Left and Right swap, so the arrow keys move in visual
        // direction; every other key passes through unchanged.
        static VirtualKey GetLogicalKey(FlowDirection flowDirection, VirtualKey originalKey)
        {
            var key = originalKey;

            if (flowDirection == FlowDirection.RightToLeft)
            {
                switch (originalKey)
                {
                    case VirtualKey.Left:
                        key = VirtualKey.Right;
                        break;
                    case VirtualKey.Right:
                        key = VirtualKey.Left;
                        break;
                }
            }
            return key;
        }

        // Moves from the focused day with arrow and paging keys and selects the result; keys not
        // listed leave e.Handled false and change nothing.
        internal void HandleKeyboardSelection(DaySlot slot, KeyRoutedEventArgs e)
        {
            if (slot == null) return;

            var day = slot.Date;

            SelectionCommand cmd = SelectionCommand.Select;

            var key = GetLogicalKey(FlowDirection, e.Key);

            switch (key)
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
                    day = System.DateTime.Today;
                    e.Handled = true;
                    break;
                // PageDown goes to day 1 of the next month, or to today when that month is the
                // current month; from any day in the month before today's month, PageDown lands on
                // today.
                case VirtualKey.PageDown:
                    day = new DateTime(day.Year, day.Month, 1).AddMonths(1);
                    if (day.Year == System.DateTime.Today.Year)
                    {
                        if (day.Month == System.DateTime.Today.Month)
                        {
                            day = System.DateTime.Today;
                        }
                    }
                    e.Handled = true;
                    break;
                // PageUp follows the same rule one month back.
                case VirtualKey.PageUp:
                    day = new DateTime(day.Year, day.Month, 1).AddMonths(-1);
                    if (day.Year == System.DateTime.Today.Year)
                    {
                        if (day.Month == System.DateTime.Today.Month)
                        {
                            day = System.DateTime.Today;
                        }
                    }
                    e.Handled = true;
                    break;
                // End is swallowed without moving.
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
                    // Shift opens a SelectedDates batch that stays open across later key presses;
                    // the command here is always Select, which then refreshes through
                    // UpdateSelection, until FinishSelection closes the batch.
                    if (KeyboardUtil.Shift && !SelectedDates.InUpdate)
                        SelectedDates.BeginUpdate();

                Select(day, cmd, 1);

                // Focus moves only after the current work finishes, via
                // PlatformIndependent.C1BeginInvoke, because Select may have navigated and
                // _currView may now show another page.
                PlatformIndependent.C1BeginInvoke(this, () => { if(this._currView != null) this._currView.SetFocusToDay(day); });
            }
        }

        // Keyboard handling for the Year and Decade views: arrows and paging keys move by months
        // or years, Enter drills into the focused slot, and Escape drills down restoring the year
        // and month saved when the mode was entered.
        internal void HandleKeyboardSelection(ViewSlot slot, KeyRoutedEventArgs e)
        {
            if (slot == null) return;
            var day = slot.Date;

            var key = GetLogicalKey(FlowDirection, e.Key);

            int pos = 0;
            switch (key)
            {
                // Up and Down move one year in Decade mode and three months in Year mode; PageUp
                // and PageDown move ten years or twelve months.
                case VirtualKey.Up:
                    pos = DisplayMode == CalendarMode.Decade ? -1 : -3;
                    e.Handled = true;
                    break;
                case VirtualKey.Down:
                    pos = DisplayMode == CalendarMode.Decade ? 1 : 3;
                    e.Handled = true;
                    break;
                case VirtualKey.Home:
                    day = System.DateTime.Today;
                    e.Handled = true;
                    break;
                case VirtualKey.PageDown:
                    pos = DisplayMode == CalendarMode.Decade ? 10 : 12;
                    e.Handled = true;
                    break;
                case VirtualKey.PageUp:
                    pos = DisplayMode == CalendarMode.Decade ? -10 : -12;
                    e.Handled = true;
                    break;
                case VirtualKey.End:
                    e.Handled = true;
                    return;
                case VirtualKey.Left:
                    pos = -1;
                    e.Handled = true;
                    break;
                case VirtualKey.Right:
                    pos = 1;
                    e.Handled = true;
                    break;
                // Enter selects the slot and lowers DisplayMode to the enum value one below;
                // OnDisplayModeChanged then uses _selectedYear and _selectedMonth.
                case VirtualKey.Enter:
                    SelectSlot(day);
                    DisplayMode = DisplayMode - 1;
                    return;
                // Escape discards the keyboard choice by restoring the saved year (and month)
                // before stepping DisplayMode down one value.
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
                    DisplayMode = DisplayMode - 1;
                    return;
            }

            // Example in Year mode: a slot in month 3 with Down gives month 6 through
            // AddMonths(3).
            if (pos != 0)
            {
                if (DisplayMode == CalendarMode.Decade)
                    day = day.AddYears(pos);
                else
                    day = day.AddMonths(pos);
            }

            if (e.Handled)
            {
                SelectSlot(day);
            }
        }

        /// <summary>
        /// Called before the <see cref="E:Tapped" /> event
        /// occurs.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        protected override void OnTapped(TappedRoutedEventArgs e)
        {
            // Outside Month mode, a tap on a year or month slot selects it and steps DisplayMode
            // down one value.
            if (DisplayMode != CalendarMode.Month)
            {
                var s = GetViewSlot(e.OriginalSource);
                if (s.HasValue)
                {
                    SelectSlot(s.Value);
                    DisplayMode = DisplayMode - 1;
                }
            }
            else
            {
                System.DateTime day;
                int daysNumber;
                // TryFindSlot reports 1 day for a day slot and 7 for a week-number slot, so
                // tapping a week number selects the whole week.
                if (TryFindSlot(e.OriginalSource, out day, out daysNumber))
                {
                    if (_currView != null)
                    {
                        _currView.SetFocusToDay(day);
                    }

                    // The anchor lets OnManipulationStarted tell whether a later drag begins on
                    // the same day.
                    _anchorDate = day;

                    var cmd = SelectionCommand.Select;
                    // Shift extends from SelectedDate and Ctrl toggles; Shift wins when both are
                    // held.
                    if (KeyboardUtil.Shift)
                    {
                        cmd = SelectionCommand.Extend;
                    }
                    else if (KeyboardUtil.Ctrl)
                    {
                        cmd = SelectionCommand.Toggle;
                    }

                    Select(day, cmd, daysNumber);
                }
            }

            base.OnTapped(e);
        }

        /// <summary>
        /// Called before the <see cref="E:Holding" /> event occurs.
        /// </summary>
        /// <param name="args">Event arguments.</param>
        protected override void OnHolding(HoldingRoutedEventArgs args)
        {
            // Press-and-hold starts a drag selection: IsSelecting becomes true, which also stops
            // the loop panel from sliding, and pointer moves then extend the range.
            if (DisplayMode != CalendarMode.Month)
                return;

            System.DateTime day;
            int daysNumber;
            if (TryFindSlot(args.OriginalSource, out day, out daysNumber))
            {
                _anchorDate = day;

                IsSelecting = true;
                Select(day, SelectionCommand.Select, daysNumber);
            }

            base.OnHolding(args);
        }

        protected override void OnManipulationStarted(ManipulationStartedRoutedEventArgs e)
        {
            if (DisplayMode != CalendarMode.Month)
            {
                base.OnManipulationStarted(e);
                return;
            }
            var position = e.Position;
            System.DateTime day;
            int daysNumber;
            if (TryFindSlot(e.OriginalSource, position, out day, out daysNumber))
            {
                // Drag selection stays on only when the manipulation begins on the anchor day;
                // starting on another day turns it off, so the gesture can swipe pages instead.
                IsSelecting = _anchorDate == day;
            }

            base.OnManipulationStarted(e);
        }

        /// <summary>
        /// Called before the <see cref="E:PointerMoved" /> event occurs.
        /// </summary>
        /// <param name="args">Event arguments.</param>
        protected override void OnPointerMoved(PointerRoutedEventArgs args)
        {
            Pointer result = args.Pointer;

            PointerDeviceType motionType = result.PointerDeviceType;

            // Touch input hides the back and next buttons; mouse or pen input shows them again.
            if (motionType == Windows.Devices.Input.PointerDeviceType.Touch)
            {
                if (_btnNext != null)
                {
                    _btnBack.Visibility = _btnNext.Visibility = Visibility.Collapsed;
                }
            }
            else
            {
                if (_btnNext != null)
                {
                    _btnBack.Visibility = _btnNext.Visibility = Visibility.Visible;
                }
            }

            if (DisplayMode != CalendarMode.Month)
            {
                base.OnPointerMoved(args);
                return;
            }

            // While the loop panel reports IsLooping, pointer moves do not change the selection.
            if (_loopPanel == null || !_loopPanel.IsLooping) // !(flipView is looping)
            {
                System.DateTime day;
                int daysNumber;

                // During a drag selection the range is extended from SelectedDate to the slot
                // under the pointer.
                if (_selecting && TryFindSlot(args.OriginalSource, out day, out daysNumber))
                {
                    Select(day, SelectionCommand.Extend, daysNumber);
                }
            }

            base.OnPointerMoved(args);
        }

        // _increment records the direction already navigated in the current gesture (-1, 0 or 1);
        // resetting it makes the next swipe need the full threshold again.
        private void StopManipulation()
        {
            _increment = 0;
        }

        /// <summary>
        /// Called before the <see cref="E:Manipulation" /> occurs.
        /// </summary>
        /// <param name="e">Event data for the event.</param>
        protected override void OnManipulationDelta(ManipulationDeltaRoutedEventArgs e)
        {
            // Horizontal swipes are handled only when TranslateX manipulation is enabled.
            if ((ManipulationMode & ManipulationModes.TranslateX) == ManipulationModes.TranslateX)
            {
                // With animation on, touch deltas are marked handled while a drag selection is
                // running.
                if (IsAnimationEnabled)
                {
                    if (e.PointerDeviceType == PointerDeviceType.Touch && _selecting)
                    {
                        e.Handled = true;
                    }
                }
                else if (_selecting)
                {
                    StopManipulation();
                }
                else
                {
                    // Without animation, swipes navigate directly: the first step needs more than
                    // MoveManipulationThreshold units, then the threshold is 0, so only a reversal
                    // navigates again, once per direction. Example: drag right 80 gives
                    // Navigate(-1) and _increment -1; further right does nothing; moving back past
                    // the start (X below 0) gives Navigate(1).
                    double threshold = _increment == 0 ? MoveManipulationThreshold : 0;

                    var ends = e.Cumulative.Translation;
                    if (Math.Abs(ends.X) > threshold)
                    {
                        if (ends.X > 0 && _increment >= 0)
                        {
                            _increment = -1;
                            Navigate(-1);
                            e.Handled = true;
                        }

                        if (ends.X < 0 && _increment <= 0)
                        {
                            _increment = 1;
                            Navigate(1);
                            e.Handled = true;
                        }
                    }
                }
            }

            base.OnManipulationDelta(e);
        }

        // Ends the gesture and, if a drag selection was running, closes it and its SelectedDates
        // batch.
        protected override void OnManipulationCompleted(ManipulationCompletedRoutedEventArgs e)
        {
            StopManipulation();
            base.OnManipulationCompleted(e);

            if (_selecting)
            {
                FinishSelection();
            }
        }

        /// <summary>
        /// Called before the <see cref="E:PointerReleased" /> event
        /// occurs.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        protected override void OnPointerReleased(PointerRoutedEventArgs e)
        {
            // Each new press, release or lost capture resets the swipe direction.
            StopManipulation();
            base.OnPointerReleased(e);
        }

        /// <summary>
        /// Called when an unhandled <see cref="E:PointerPressed" /> routed event is raised on this element.
        /// </summary>
        /// <param name="e">Event arguments.</param>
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


        // A wheel turn with negative delta shows the next page and positive delta the previous
        // one; a zero delta calls Navigate(0), which leaves DisplayDate unchanged.
        protected override void OnPointerWheelChanged(PointerRoutedEventArgs e)
        {
            if (!e.Handled)
            {
                var delta = e.GetCurrentPoint(this).Properties.MouseWheelDelta;
                int incr = 0;
                if (delta < 0)
                {
                    incr = 1;
                }
                else if (delta > 0)
                {
                    incr = -1;
                }

                Navigate(incr);
            }

            base.OnPointerWheelChanged(e);
        }

        #endregion


        #region internal

        // Clamps the target to day 1 of MinDate's or MaxDate's month, then asks
        // OnDisplayDateChanging to normalize and apply it. Example: MaxDate in month 6 of 1234 and
        // a request for month 9 of that year give day 1 of month 6.
        internal void Navigate(DateTime newDate)
        {
            // Navigation ends any drag selection and closes an open SelectedDates batch first.
            FinishSelection();

            DateTime minDate = new DateTime(MinDate.Year, MinDate.Month, 1);
            DateTime maxDate = new DateTime(MaxDate.Year, MaxDate.Month, 1);

            if (newDate > maxDate)
            {
                newDate = maxDate;
            }
            else if (newDate < minDate)
            {
                newDate = minDate;
            }

            // Cleared again at the end of OnDisplayDateChanging.
            _settingCurrentMonth = true;
            OnDisplayDateChanging(new DateChangedEventArgs(DisplayDate, newDate));

        }

        #endregion

        #region ** private

        // Gives the current view DisplayDate and each neighbour the page before or after it (ten
        // years, one year or one month away by mode), then works out which directions MinDate and
        // MaxDate still allow.
        private void UpdateDatesInViews()
        {
            if (_currView == null)
                return;

            DateTime date = DisplayDate;
            _currView.DisplayDate = date;

            foreach (C1CalendarViewModel viewModel in _views)
            {
                if (viewModel.ViewType == C1CalendarViewModel.ViewModelType.Previous)
                {
                    if (DisplayMode == CalendarMode.Decade)
                        viewModel.DisplayDate = date.AddYears(-10);
                    else if (DisplayMode == CalendarMode.Year)
                        viewModel.DisplayDate = date.AddYears(-1);
                    else
                        viewModel.DisplayDate = date.AddMonths(-1);
                }
                else if (viewModel.ViewType == C1CalendarViewModel.ViewModelType.Next)
                {
                    if (DisplayMode == CalendarMode.Decade)
                        viewModel.DisplayDate = date.AddYears(10);
                    else if (DisplayMode == CalendarMode.Year)
                        viewModel.DisplayDate = date.AddYears(1);
                    else
                        viewModel.DisplayDate = date.AddMonths(1);
                }
            }

            bool canMoveForward;
            // Forward is allowed when the last day of the current page is before MaxDate. Example
            // in Month mode: day 1 of month 5 plus one month minus one day gives the last day of
            // month 5.
            if (DisplayMode == CalendarMode.Decade)
                canMoveForward = date.AddYears(10).AddDays(-1) < MaxDate;
            else if (DisplayMode == CalendarMode.Year)
                canMoveForward = date.AddYears(1).AddDays(-1) < MaxDate;
            else
                canMoveForward = date.AddMonths(1).AddDays(-1) < MaxDate;

            // Backward is allowed only when the page start is after MinDate.
            bool canMoveBackward = date > MinDate;
            bool rightToLeft = FlowDirection == FlowDirection.RightToLeft;

            // In right-to-left layout the visual back control goes forward in time, so the two
            // flags swap for both the loop panel and the buttons.
            if (_loopPanel != null)
            {
                if (rightToLeft)
                {
                    _loopPanel.CanMoveBack = canMoveForward;
                    _loopPanel.CanMoveNext = canMoveBackward;
                }
                else
                {
                    _loopPanel.CanMoveBack = canMoveBackward;
                    _loopPanel.CanMoveNext = canMoveForward;
                }
            }

            if (_btnBack != null)
                _btnBack.IsEnabled = rightToLeft ? canMoveForward : canMoveBackward;

            if (_btnNext != null)
                _btnNext.IsEnabled = rightToLeft ? canMoveBackward : canMoveForward;
        }

        // Each view model recomputes its selection mode after MaxSelectionCount changes.
        private void UpdateSelectionMode()
        {
            foreach (C1CalendarViewModel viewModel in _views)
            {
                viewModel.UpdateSelectionMode();
            }
        }

        // Computes the target page from DisplayDate by mode, ten years per increment in Decade
        // mode. Example: Year mode on 1234 with increment -2 gives 1 January 1232, which Navigate
        // then clamps.
        private void NavigateInternal(int increment)
        {
            DateTime newDate;

            if (DisplayMode == CalendarMode.Decade)
            {
                newDate = new DateTime(DisplayDate.Year, 1, 1).AddYears(increment * 10);
            }
            else if (DisplayMode == CalendarMode.Year)
            {
                newDate = new DateTime(DisplayDate.Year, 1, 1).AddYears(increment);
            }
            else
            {
                newDate = new DateTime(DisplayDate.Year, DisplayDate.Month, 1).AddMonths(increment);
            }

            Navigate(newDate);
        }

        private void ThrowMinMax()
        {
            throw new ArgumentException("The MaxDate value should be greater than MinDate value.");
        }


        // When the event source is the control itself or the loop panel, the position is mapped to
        // window coordinates and every element found there is tried as a slot.
        private bool TryFindSlot(object source, Windows.Foundation.Point position, out DateTime date, out int daysNumber)
        {
            if (source == this || source == _loopPanel)
            {
                date = DateTime.MinValue;
                daysNumber = 0;

                var t = this.TransformToVisual(Window.Current.Content);
                Point pos = t.TransformPoint(position);

                var elements = VisualTreeHelper.FindElementsInHostCoordinates(pos, this);
                foreach (UIElement elem in elements)
                {
                    if (TryFindSlot(elem, out date, out daysNumber))
                    {
                        return true;
                    }
                }
                return false;
            }

            return TryFindSlot(source, out date, out daysNumber);
        }

        // A DaySlot context gives its date and a run of 1, and a WeekNumberSlot gives its date and
        // a run of 7; anything else returns false with DateTime.MinValue and 0.
        private bool TryFindSlot(object source, out DateTime date, out int daysNumber)
        {
            FrameworkElement element = source as FrameworkElement;
            date = DateTime.MinValue;
            daysNumber = 0;
            if (element != null)
            {
                var daySlot = element.DataContext as DaySlot;
                if (daySlot != null)
                {
                    date = daySlot.Date;
                    daysNumber = 1;
                    return true;
                }
                var weekNumberSlot = element.DataContext as WeekNumberSlot;
                if (weekNumberSlot != null)
                {
                    date = weekNumberSlot.Date;
                    daysNumber = 7;
                    return true;
                }
            }
            return false;
        }

        // Year and decade slots carry a ViewSlot context; null is returned when the source has
        // none.
        private DateTime? GetViewSlot(object source)
        {
            FrameworkElement element = source as FrameworkElement;
            if (element != null)
            {
                var slot = element.DataContext as ViewSlot;
                if (slot != null)
                {
                    return slot.Date;
                }
            }
            return default(DateTime?);
        }

        // Built-in day template: a TextBlock bound to the slot, placed bottom-left with fixed
        // margins and a minimum width.
        private static DataTemplate DefaultDaySlotTemplate = XamlReader.Load(@"<DataTemplate xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation'>
	                                    <TextBlock Text=""{Binding}"" HorizontalAlignment=""Left"" VerticalAlignment=""Bottom"" Margin=""8,12,8,8"" MinWidth=""28"" />
                                    </DataTemplate>") as DataTemplate;

        // Same layout with ExtraBlack weight, used for bolded days.
        private static DataTemplate DefaultBoldedDaySlotTemplate = XamlReader.Load(@"<DataTemplate xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation'>
	                                    <TextBlock Text=""{Binding}"" HorizontalAlignment=""Left"" VerticalAlignment=""Bottom"" FontWeight=""ExtraBlack"" Margin=""8,12,8,8"" MinWidth=""28"" />
                                    </DataTemplate>") as DataTemplate;

        // Precedence: an explicit DaySlotTemplate (replaced by BoldedDaySlotTemplate for bolded
        // slots when that is set), then DaySlotTemplateSelector, then the built-in templates; the
        // selector is not consulted while DaySlotTemplate is set.
        internal DataTemplate GetDaySlotPresenterTemplate(DaySlotPresenter element, DaySlot slot)
        {
            if (DaySlotTemplate != null)
            {
                if (slot.IsBolded && BoldedDaySlotTemplate != null)
                {
                    return BoldedDaySlotTemplate;
                }
                return DaySlotTemplate;
            }

            if (DaySlotTemplateSelector != null)
            {
                return DaySlotTemplateSelector.SelectTemplate(slot, element);
            }

            // Bolded slots without a DaySlotTemplate or selector use BoldedDaySlotTemplate if set,
            // otherwise the built-in bold template.
            if (!slot.IsBolded)
            {
                return DefaultDaySlotTemplate;
            }

            return BoldedDaySlotTemplate != null ? BoldedDaySlotTemplate : DefaultBoldedDaySlotTemplate;
        }

        // DayOfWeekSlotTemplate wins; otherwise the selector decides, and with neither set null is
        // returned.
        internal DataTemplate GetDayOfWeekSlotPresenterTemplate(ListBoxItem element, object item)
        {
            var result = DayOfWeekSlotTemplate;
            if (result == null)
            {
                if (DayOfWeekSlotTemplateSelector == null)
                {
                    return null;
                }
                result = DayOfWeekSlotTemplateSelector.SelectTemplate(item, element);
            }
            return result;
        }

        #endregion

        #region  ** object model

        // Reattaches to DataSource: cached property info is dropped so StartTimePath and
        // EndTimePath are looked up again, the change subscription moves to the new source, and a
        // synthetic Reset rebuilds BoldedDates from every item.
        public void RefreshData()
        {
            var coll = DataSource as System.Collections.IEnumerable;

            _startPI = null;
            _endPI = null;

            // Unsubscribing before replacing _sourceNCC stops the old collection from updating
            // this calendar.
            if (_sourceNCC != null)
            {
                _sourceNCC.CollectionChanged -= _sourceNCC_CollectionChanged;
            }

            _sourceNCC = coll as INotifyCollectionChanged;

            if (_sourceNCC != null)
            {
                _sourceNCC.CollectionChanged += _sourceNCC_CollectionChanged;
            }

            // A null or non-enumerable source makes the handler return at once, leaving
            // BoldedDates as it was.
            _sourceNCC_CollectionChanged(coll, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        // following incremental update of data-bound Calendar's dates
        void _sourceNCC_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            var coll = sender as System.Collections.IEnumerable;
            if (coll == null)
            {
                return;
            }

            // Property info comes from the runtime type of the first item only; an empty
            // collection, or a path that does not resolve, leaves a null entry, so the lookup runs
            // again on the next change.
            if (_startPI == null || _endPI == null)
            {
                // we'll try to find appropriate property only once - on a first bolded item in any collection.
                foreach (var item in coll)
                {
                    var type = item.GetType();

                    _startPI = type.GetProperty(StartTimePath);
                    _endPI = type.GetProperty(EndTimePath);

                    break; // use type info from the first collection item
                }
            }

            // Without a start property nothing is bolded; the end property is optional, and
            // without it each item covers a single day.
            if (_startPI != null)
            {
                if (e.OldItems != null)
                {
                    foreach (var item in e.OldItems)
                    {
                        RemoveCustomObject(item);
                    }
                }

                System.Collections.IEnumerable newItems = e.NewItems;
                // Reset clears the date map and BoldedDates, then re-adds every item in the
                // collection.
                if (e.Action == NotifyCollectionChangedAction.Reset)
                {
                    _boldedDates.Clear();

                    var dl = this.BoldedDates;
                    dl.Clear();

                    newItems = coll; // add all
                }

                if (newItems != null)
                {
                    foreach (var item in newItems)
                    {
                        AddCustomObject(item);
                    }
                }
            }
        }

        // Maps each bolded day to the source items covering it; a day stays in BoldedDates while
        // its list is non-empty. Example: with two items on day 3, both must be removed before day
        // 3 is unbolded.
        internal Dictionary<DateTime, System.Collections.IList> _boldedDates = new Dictionary<DateTime, System.Collections.IList>();

        // Walks from the item's start date to its end date, removing the item from each day's list
        // and unbolding days whose list becomes empty; the values may be DateTime or
        // DateTimeOffset.
        private void RemoveCustomObject(object value)
        {
            var ds = _startPI.GetValue(value, null);
            var start = ds is DateTimeOffset ? ((DateTimeOffset)ds).Date : ((DateTime)ds).Date;
            var date = start;

            DateTime end = date; // in case of catch NULL

            if (_endPI != null)
            {
                var de = _endPI.GetValue(value, null);
                end = de is DateTimeOffset ? ((DateTimeOffset)de).Date : ((DateTime)de).Date;
            }

            while (date <= end)
            {
                if (_boldedDates.ContainsKey(date))
                {
                    var list = _boldedDates[date];

                    if (list != null && list.Contains(value))
                    {
                        list.Remove(value);

                        if (list.Count == 0)
                        {
                            _boldedDates.Remove(date);

                            this.BoldedDates.Remove(date);
                        }
                    }
                }

                date = date.AddDays(1);
            }
        }

        // Walks every day from the item's start date to its end, adding the item to each day's
        // list and bolding the day the first time it gets an item.
        private void AddCustomObject(object value)
        {
            var ds = _startPI.GetValue(value, null);
            var start = ds is DateTimeOffset ? ((DateTimeOffset)ds).Date : ((DateTime)ds).Date;
            var date = start;

            DateTime end = date; // in case of catch NULL

            if (_endPI != null)
            {
                var de = _endPI.GetValue(value, null);
                // The end keeps its time here; when it falls on a later day with hour component 0,
                // one millisecond is taken off so that day is not bolded. Example: start day 3 at
                // 10:00 and end day 5 at 00:00 give an end of day 4 at 23:59:59.999, bolding days
                // 3 and 4.
                end = de is DateTimeOffset ? ((DateTimeOffset)de).DateTime : (DateTime)de;
                if (end.Date != date && end.TimeOfDay.Hours == 0)
                    end = end.AddMilliseconds(-1); // to get 00:00 in case of 'daily' events
            }

            // date is a midnight value, so an end on the same day at any time still includes the
            // start day.
            while (date <= end)
            {
                if (!_boldedDates.ContainsKey(date))
                {
                    _boldedDates.Add(date, new System.Collections.ObjectModel.ObservableCollection<object>());
                }
                var list = _boldedDates[date];

                if (list != null && !list.Contains(value))
                {
                    list.Add(value);

                    if (!BoldedDates.Contains(date))
                    {
                        BoldedDates.Add(date);
                    }
                }

                date = date.AddDays(1);
            }
        }

        #endregion

        #region ** PE - platform dependent

        // Repaints the slots in every view, but only after initialization and after Loaded has
        // run.
        void RefreshSlots()
        {
            if (IsInitializedInternal && _loaded)
                foreach (C1CalendarViewModel viewModel in _views)
                {
                    viewModel.RefreshSlots();
                }
        }

        // Source collection currently watched for incremental bolded-date updates.
        System.Collections.Specialized.INotifyCollectionChanged _sourceNCC;

        // PropertyInfo for StartTimePath and EndTimePath, found from the first data item's type.
        System.Reflection.PropertyInfo _startPI;
        System.Reflection.PropertyInfo _endPI;

        // The view the user sees; in the three-view layout it changes as the loop panel rotates.
        C1CalendarViewModel _currView;
        // One view without a flip view, three (previous, current, next) with one; Refresh,
        // RefreshSlots and mode changes iterate all of them.
        System.Collections.Generic.List<C1CalendarViewModel> _views;

        int _curViewIndex;

        // Guards against a nested DisplayModeChanged event.
        private bool _changingDisplayMode;
        // Month-view DisplayDate saved when leaving Month mode; Escape in the Year view restores
        // its year and month.
        private DateTime _monthSelectedDate;
        // Start of the year saved when leaving Year mode; Escape in the Decade view restores its
        // year.
        private DateTime _yearSelectedDate;

        // False until Loaded has synced the selection; RefreshSlots waits for it.
        private bool _loaded;

        // Year and month last chosen in the Year and Decade views; Month mode uses them when it is
        // shown again.
        internal int _selectedMonth;
        internal int _selectedYear;

        // Day where the last tap or hold began, or today after Today(); a manipulation starting
        // there keeps drag selection on.
        private DateTime? _anchorDate;

        // Direction already navigated in the current swipe when animation is off.
        int _increment;

        // Clips drawing to the control's new size, so content outside its bounds is not drawn.
        private void OnSizeChangedClip(object s, SizeChangedEventArgs e)
        {
            RectangleGeometry clipRect = new RectangleGeometry();
            clipRect.Rect = new Rect(new Point(), e.NewSize);
            this.Clip = clipRect;
        }

        // _loaded stays false while SelectedDates is synced and UpdateSelection possibly navigates
        // to SelectedDate's month, so RefreshSlots on that path does nothing; one RefreshSlots
        // then paints the final state.
        private void OnCalendarLoaded(object sender, RoutedEventArgs e)
        {
            _loaded = false;
            SetSelectionToDate();
            UpdateSelection(SelectedDate);

            _loaded = true;
            RefreshSlots();
        }

#endregion

        #endregion

    }
}
