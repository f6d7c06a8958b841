using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Input;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using C1.Util.Licensing;
using System.Windows.Automation.Peers;

namespace C1.WPF.Schedule
{
	/// <summary>
	/// Represents and initiates a control that is added to the page using a 
	/// &lt;C1Calendar&gt; tag prefix and allows users to select a date from a calendar. 
	/// </summary>
	[StyleTypedProperty(Property = "MonthSlotStyle", StyleTargetType = typeof(MonthSlotPresenter))]
#if (!SILVERLIGHT)
    [StyleTypedProperty(Property = "MonthCalendarStyle", StyleTargetType = typeof(C1CalendarItem))]
    [LicenseProvider(typeof(ProviderInfo))]
#endif
	public partial class C1Calendar : CalendarBase
	{
        private AutomationPeer _peer;
        #region ** automation

        protected override AutomationPeer OnCreateAutomationPeer()
        {
            if (this._peer == null)
            {
                this._peer = AutomationPeerFactory.CreateAutomationPeer(this, typeof(C1Calendar));
            }
            if (this._peer == null)
            {
                return base.OnCreateAutomationPeer();
            }
            return this._peer;
        }
        #endregion

        #region ** Dependency properties

		/// <summary>
		/// Identifies the <see cref="GenerateAdjacentMonthDays"/> dependency property.
		/// </summary>
        public static readonly DependencyProperty GenerateAdjacentMonthDaysProperty =
			DependencyProperty.Register("GenerateAdjacentMonthDays", typeof(bool), typeof(C1Calendar), new PropertyMetadata(false, new PropertyChangedCallback(OnGenerateAdjacentMonthDaysChanged)));

		/// <summary>
		/// Identifies the <see cref="ShowWeekNumbers"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ShowWeekNumbersProperty =
			DependencyProperty.Register("ShowWeekNumbers", typeof(bool), typeof(C1Calendar), new PropertyMetadata(false));

		/// <summary>
		/// Identifies the <see cref="MonthCount"/> dependency property.
		/// </summary>
        public static readonly DependencyProperty MonthCountProperty =
			DependencyProperty.Register("MonthCount", typeof(int), typeof(C1Calendar), new PropertyMetadata(1, new PropertyChangedCallback(OnMonthCountChanged), new CoerceValueCallback(CoerceMonthCount)));

		/// <summary>
		/// Identifies the <see cref="MonthCalendarStyle"/> dependency property.
		/// </summary>
        public static readonly DependencyProperty MonthCalendarStyleProperty =
			DependencyProperty.Register("MonthCalendarStyle", typeof(Style), typeof(C1Calendar), new PropertyMetadata(null));

		/// <summary>
		/// Identifies the <see cref="MonthSlotStyle"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty MonthSlotStyleProperty =
			DependencyProperty.Register("MonthSlotStyle", typeof(Style), typeof(C1Calendar), new PropertyMetadata(null));

		/// <summary>
		/// Identifies the <see cref="MonthsPanel"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty MonthsPanelProperty =
			DependencyProperty.Register("MonthsPanel", typeof(ItemsPanelTemplate), typeof(C1Calendar), new PropertyMetadata(null, new PropertyChangedCallback(OnMonthsPanelChanged)));

		/// <summary>
		/// Identifies the <see cref="MonthWidth"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty MonthWidthProperty =
            DependencyProperty.Register("MonthWidth", typeof(double), typeof(C1Calendar), new PropertyMetadata(186.0, new PropertyChangedCallback(OnMonthSizeChanged)));

		/// <summary>
		/// Identifies the <see cref="MonthHeight"/> dependency property.
		/// </summary>
        public static readonly DependencyProperty MonthHeightProperty =
			DependencyProperty.Register("MonthHeight", typeof(double), typeof(C1Calendar), new PropertyMetadata(163.0, new PropertyChangedCallback(OnMonthSizeChanged)));

		/// <summary>
		/// Identifies the <see cref="SelectedDates"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty SelectedDatesProperty =
            DependencyProperty.Register("SelectedDates", typeof(DateList), typeof(C1Calendar), new PropertyMetadata(null, new PropertyChangedCallback(OnSelectedDatesChanged)));

		/// <summary>
		/// Identifies the <see cref="BoldedDates"/> dependency property.
		/// </summary>
        public static readonly DependencyProperty BoldedDatesProperty =
			DependencyProperty.Register("BoldedDates", typeof(DateList), typeof(C1Calendar), new PropertyMetadata(null, new PropertyChangedCallback(OnBoldedDatesChanged)));

		/// <summary>
		/// Identifies the <see cref="MaxSelectionCount"/> dependency property.
		/// </summary>
        public static readonly DependencyProperty MaxSelectionCountProperty =
			DependencyProperty.Register("MaxSelectionCount", typeof(int), typeof(C1Calendar),
				new FrameworkPropertyMetadata(1, new PropertyChangedCallback(OnMaxSelectionCountChanged)),
				IsValidMaxSelectionCount);

		/// <summary>
		/// Identifies the <see cref="DropDownItemCount"/> dependency property.
		/// </summary>
        public static readonly DependencyProperty DropDownItemCountProperty =
			DependencyProperty.Register("DropDownItemCount", typeof(int), typeof(C1Calendar), new FrameworkPropertyMetadata(9, new PropertyChangedCallback(OnDropDownItemCountChanged)),
				IsValidDropDownItemCount);

		/// <summary>
		/// Identifies the <see cref="MonthHeaderBackground"/> dependency property.
		/// </summary>
        public static readonly DependencyProperty MonthHeaderBackgroundProperty =
			DependencyProperty.Register("MonthHeaderBackground", typeof(Brush), typeof(C1Calendar), new PropertyMetadata(null));

		/// <summary>
		/// Identifies the <see cref="MonthHeaderForeground"/> dependency property.
		/// </summary>
        public static readonly DependencyProperty MonthHeaderForegroundProperty =
			DependencyProperty.Register("MonthHeaderForeground", typeof(Brush), typeof(C1Calendar), new PropertyMetadata(null));

		/// <summary>
		/// Identifies the <see cref="NavigationButtonBrush"/> dependency property.
		/// </summary>
        public static readonly DependencyProperty NavigationButtonBrushProperty =
			DependencyProperty.Register("NavigationButtonBrush", typeof(Brush), typeof(C1Calendar), new PropertyMetadata(null));

        /// <summary>
        /// Identifies the <see cref="DaysOfWeekBorderBrush"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DaysOfWeekBorderBrushProperty =
            DependencyProperty.Register("DaysOfWeekBorderBrush", typeof(Brush), typeof(C1Calendar), new PropertyMetadata(null));

		/// <summary>
		/// Identifies the <see cref="SelectedDayBrush"/> dependency property.
		/// </summary>
        public static readonly DependencyProperty SelectedDayBrushProperty =
			DependencyProperty.Register("SelectedDayBrush", typeof(Brush), typeof(C1Calendar), new PropertyMetadata(null));

		/// <summary>
		/// Identifies the <see cref="TodayBrush"/> dependency property.
		/// </summary>
        public static readonly DependencyProperty TodayBrushProperty =
			DependencyProperty.Register("TodayBrush", typeof(Brush), typeof(C1Calendar), new PropertyMetadata(null));

		/// <summary>
		/// Identifies the <see cref="WeekendBrush"/> dependency property.
		/// </summary>
        public static readonly DependencyProperty WeekendBrushProperty =
			DependencyProperty.Register("WeekendBrush", typeof(Brush), typeof(C1Calendar), new PropertyMetadata(null));

		/// <summary>
		/// Identifies the <see cref="AdjacentMonthDayBrush"/> dependency property.
		/// </summary>
        public static readonly DependencyProperty AdjacentMonthDayBrushProperty =
			DependencyProperty.Register("AdjacentMonthDayBrush", typeof(Brush), typeof(C1Calendar), new PropertyMetadata(null));

		/// <summary>
		/// Identifies the <see cref="DisabledDayBrush"/> dependency property.
		/// </summary>
        public static readonly DependencyProperty DisabledDayBrushProperty =
			DependencyProperty.Register("DisabledDayBrush", typeof(Brush), typeof(C1Calendar), new PropertyMetadata(null));

		/// <summary>
		/// Identifies the <see cref="MonthHeaderFontFamily"/> dependency property.
		/// </summary>
        public static readonly DependencyProperty MonthHeaderFontFamilyProperty =
			DependencyProperty.Register("MonthHeaderFontFamily", typeof(FontFamily), typeof(C1Calendar), new PropertyMetadata(null));

		/// <summary>
		/// Identifies the <see cref="MonthHeaderFontSize"/> dependency property.
		/// </summary>
        public static readonly DependencyProperty MonthHeaderFontSizeProperty =
			DependencyProperty.Register("MonthHeaderFontSize", typeof(double), typeof(C1Calendar), new PropertyMetadata(11.0));

		/// <summary>
		/// Identifies the <see cref="MonthHeaderFontWeight"/> dependency property.
		/// </summary>
        public static readonly DependencyProperty MonthHeaderFontWeightProperty =
			DependencyProperty.Register("MonthHeaderFontWeight", typeof(FontWeight), typeof(C1Calendar), new PropertyMetadata(FontWeights.Normal));
        #endregion

        #region ** static constructor
        static C1Calendar()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(C1Calendar), new FrameworkPropertyMetadata(typeof(C1Calendar)));

            CommandManager.RegisterClassCommandBinding(typeof(C1Calendar), new CommandBinding(PreviousMonthCommand, OnCommand, OnCanExecutePrev));
            CommandManager.RegisterClassCommandBinding(typeof(C1Calendar), new CommandBinding(NextMonthCommand, OnCommand, OnCanExecuteNext));

            CommandManager.RegisterClassCommandBinding(typeof(C1Calendar), new CommandBinding(ComponentCommands.MoveDown, OnCommand));
            CommandManager.RegisterClassCommandBinding(typeof(C1Calendar), new CommandBinding(ComponentCommands.MoveLeft, OnCommand));
            CommandManager.RegisterClassCommandBinding(typeof(C1Calendar), new CommandBinding(ComponentCommands.MoveRight, OnCommand));
            CommandManager.RegisterClassCommandBinding(typeof(C1Calendar), new CommandBinding(ComponentCommands.MoveUp, OnCommand));
            CommandManager.RegisterClassCommandBinding(typeof(C1Calendar), new CommandBinding(ComponentCommands.ExtendSelectionDown, OnCommand));
            CommandManager.RegisterClassCommandBinding(typeof(C1Calendar), new CommandBinding(ComponentCommands.ExtendSelectionLeft, OnCommand));
            CommandManager.RegisterClassCommandBinding(typeof(C1Calendar), new CommandBinding(ComponentCommands.ExtendSelectionRight, OnCommand));
            CommandManager.RegisterClassCommandBinding(typeof(C1Calendar), new CommandBinding(ComponentCommands.ExtendSelectionUp, OnCommand));
            CommandManager.RegisterClassCommandBinding(typeof(C1Calendar), new CommandBinding(ComponentCommands.MoveToHome, OnCommand));
            CommandManager.RegisterClassInputBinding(typeof(C1Calendar), new KeyBinding(ComponentCommands.MoveToHome, Key.Home, ModifierKeys.None));
        }
		#endregion

        #region ** fields

        public static readonly RoutedCommand PreviousMonthCommand = new RoutedCommand("PreviousMonth", typeof(C1Calendar));
        public static readonly RoutedCommand NextMonthCommand = new RoutedCommand("NextMonth", typeof(C1Calendar));

        private readonly DeferrableObservableCollection<C1CalendarItem> _calendarItemsBase;
        private readonly ReadOnlyObservableCollection<C1CalendarItem> _calendarItems;

        private DateTime? _anchorDate = null;
        private bool _settingCurrentMonth = false;
        private bool _changingTheme;

        internal C1CalendarPresenter _presenter;
        #endregion

        #region ** initialization
        public C1Calendar()
        {
            LicenseHelper.License(typeof(C1Calendar), this);

            InvalidateCalendarHelper();
            InvalidateTheme();

            SetDefaultPanel();

            // Note: to avoid databinding problems
            this.BoldedDates = new DateList();
            this.SelectedDates = new DateList();

            _calendarItemsBase = new DeferrableObservableCollection<C1CalendarItem>();
            _calendarItems = new ReadOnlyObservableCollection<C1CalendarItem>(_calendarItemsBase);
        }
        #endregion

        #region ** IMisaViar

        internal override bool IsInitializedInternal
        {
            get { return _presenter != null; }
        }

        protected override void Calendar_Loaded(object sender, RoutedEventArgs e)
        {
            this.InvalidateCalendarHelper();
            InvalidateTheme();

            // Note: If a value for the SelectedDate wasn't explicitly applied
            // then make sure that SelectedDate is up -to-date for the current date
            if (ReadLocalValue(CalendarBase.SelectedDateProperty) == DependencyProperty.UnsetValue
                && SelectedDates != null && SelectedDates.Count == 0)
            {
                this.SetSelectionToDate();
            }
        }
        #endregion

        #region ** public methods
		/// <summary>
		/// Moves calendar to the previous month.
		/// </summary>
        public void PreviousMonth()
        {
            if (this.Year == this.MinDate.Year && this.Month == this.MinDate.Month)
            {
                return;
            }

            this.SetCurrentMonth(-1);
        }

		/// <summary>
		/// Moves calendar to the next month.
		/// </summary>
        public void NextMonth()
        {
            if (this.Year == this.MaxDate.Year && this.Month == this.MaxDate.Month)
            {
                return;
            }

            this.SetCurrentMonth(1);
        }

		/// <summary>
		/// Selects and moves calendar to the current date.
		/// </summary>
        public void Today()
        {
            _anchorDate = DateTime.Today;
            this.Select(_anchorDate.Value, SelectionCommand.Select, 1);
        }

		/// <summary>
		/// Displays the about box.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public void ShowAboutBox()
		{
#if (!SILVERLIGHT)
			ProviderInfo.ShowAboutBox(this);
#endif
		}
		#endregion

        #region ** internal methods
        /// <summary>
        /// Returns read-only collection of C1CalendarItem objects representing months.
        /// </summary>
        internal ReadOnlyObservableCollection<C1CalendarItem> CalendarItems
        {
            get { return _calendarItems; }
        }

        /// <summary>
        /// Applies the GenerateAdjacentMonthDays property to child calendars to make
        /// sure that first month child calendar doesn't show days from a next month and
        /// last month child calendar doesn't show days from a previous month.
        /// </summary>
        private void ApplyAdjacentMonthDays()
        {
            bool generateAdjacentMonthDays = this.GenerateAdjacentMonthDays;
            int count = this._calendarItemsBase.Count;
            for (int i = 0; i < count; i++)
            {
                var item = this._calendarItemsBase[i];
                item.GenerateAdjacentPreviousMonthDays = generateAdjacentMonthDays && i == 0;
                item.GenerateAdjacentNextMonthDays = generateAdjacentMonthDays && i == count - 1;
            }
        }

        internal void SetCurrentMonth(int increment)
        {
            if (!this.IsInitializedInternal)
            {
                return;
            }

            this.UpdateSlots(increment);

            if (this.SelectedDate > this._calendarItems[this._calendarItems.Count - 1]._lastMonthDate 
                || this.SelectedDate < this._calendarItems[0]._firstMonthDate)
            {
                int month = this.Month + increment;
                int year = this.Year;
                while (month > 12)
                {
                    month -= 12;
                    year++;
                }
                while (month < 1)
                {
                    month += 12;
                    year--;
                }
                _settingCurrentMonth = true;
                this.Year = year;
                this.Month = month;
                _settingCurrentMonth = false;

                selectedDateGroupChangeInitiator = CalendarBase.MonthProperty;

                this.SetSelectionToDate();

                selectedDateGroupChangeInitiator = null;

                this.MoveSelection(increment);
                _anchorDate = this.SelectedDate;
            }

            // Note: if user has just switched month using previous and next arrows
            // then set the focus to SelectedDate
            PlatformIndependent.C1BeginInvoke(this,
                () => 
                {
					this.SetFocusToDay(this.SelectedDate); 
				});

        }

        /// <summary>
        /// Updates minimum and maximum dates (including disabled constraints)
        /// for the specified C1CalendarItem representing a month.
        /// </summary>
        internal void UpdateMinMaxDateForMonthCalendar(C1CalendarItem cal)
        {
            if (!this._calendarItems.Contains(cal))
            {
                return;
            }
            int ind = this._calendarItems.IndexOf(cal);
            cal.MinDate = MinDate.AddMonths(ind);
            var maxDate = this.MaxDate.AddMonths(ind - this.MonthCount + 1);
            cal.MaxDate = maxDate > cal.MinDate ? maxDate : cal.MinDate;
        }

        /// <summary>
        /// Invalidates weeks and days collections for all child C1CalendarItem
        /// objects representing months.
        /// </summary>
        private void RefreshSlots()
        {
            int count = this._calendarItems.Count;
            for (int i = 0; i < count; i++)
            {
                this._calendarItems[i].RefreshSlots(true);
            }
        }

        private void SetFocusToDay(DateTime day)
        {
            int count = this._calendarItems.Count;
            for (int i = 0; i < count; i++)
            {
                var presenter = this._calendarItems[i]._presenter;
                if (presenter != null && presenter.SetFocusToDay(day))
                {
                    break;
                }
            }
        }

        private void UpdatePresenter()
        {
            if (this._presenter != null)
            {
                this._presenter.Update();
            }
        }
        #endregion

        #region ** INotifyPropertyChanged and ChangeNotification helpers
        protected override void OnMaxDateChanged(DependencyPropertyChangedEventArgs e)
        {
			InvalidateMonthCount();
            base.OnMaxDateChanged(e);

            if (this.SelectedDate > this.MaxDate)
            {
                this.SetValue(CalendarBase.SelectedDateProperty, this.MaxDate);
            }

            RebuildSlots(false);
        }

        protected override void OnMinDateChanged(DependencyPropertyChangedEventArgs e)
        {
			InvalidateMonthCount();
            base.OnMinDateChanged(e);

            if (this.SelectedDate < this.MinDate)
            {
                this.SetValue(CalendarBase.SelectedDateProperty, this.MinDate);
            }

            RebuildSlots(false);
        }

        protected override void RefreshTheme(System.Windows.ResourceDictionary oldTheme, System.Windows.ResourceDictionary newTheme)
        {
            if (_changingTheme) return;
            _changingTheme = true;

            var resources = this.Resources.MergedDictionaries;
            MisaViar.CleanUpOldTheme(oldTheme, resources);

            resources.Add(newTheme);
            if (ReadLocalValue(FrameworkElement.StyleProperty) == DependencyProperty.UnsetValue)
                ClearValue(FrameworkElement.StyleProperty);
            RefreshProperty(BackgroundProperty);

            _changingTheme = false;
        }

        public override bool ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
        {
            if (managerType == typeof(CollectionChangedEventManager))
            {
                if (this.BoldedDates.Equals(sender))
                {
                    _boldedDates_CollectionChanged(sender, (NotifyCollectionChangedEventArgs)e);
                    return true;
                }
                if (this.SelectedDates.Equals(sender))
                {
                    _selectedDates_CollectionChanged(sender, (NotifyCollectionChangedEventArgs)e);
                    return true;
                }
            }
            return base.ReceiveWeakEvent(managerType, sender, e);
        }

        private bool _isDefaultPanel = true;
        internal bool IsDefaultPanel
        {
            get { return _isDefaultPanel; }
        }
		#endregion

        public override void OnApplyTemplate()
        {
            if (this._presenter != null)
            {
                this._presenter.DetachFromCalendar(this);
            }
            
            this.InvalidateCalendarHelper();

            base.OnApplyTemplate();
        }

        internal override void RebuildSlots(bool full)
        {
            if (!this.IsInitializedInternal)
            {
                return;
            }

            int monthCount = this.MonthCount;
            int expCount = full ? 0 : monthCount;

            // Removing disposed objects from the collection.
            for (int i = this._calendarItemsBase.Count - 1; i >= 0; i--)
            {
                if (this._calendarItemsBase[i].IsDisposed)
                {
                    this._calendarItemsBase.RemoveAt(i);
                }
            }

            while (this._calendarItemsBase.Count > expCount)
            {
                int i = this._calendarItemsBase.Count - 1;
                this._calendarItemsBase[i].Dispose();
                this._calendarItemsBase.RemoveAt(i);
            }

            while (this._calendarItemsBase.Count < monthCount)
            {
                this._calendarItemsBase.Add(new C1CalendarItem(this));
            }

            this.UpdateSlots(0);
        }

        private void UpdateSlots(int increment)
        {
            int numberOfMonths = this._calendarItemsBase.Count;
            DateTime monthDate = this._calendarItemsBase[0]._firstMonthDate == DateTime.MinValue
                ? new DateTime(this.Year, this.Month, 1)
                : this._calendarItemsBase[0]._firstMonthDate;

            monthDate = monthDate.AddMonths(increment);

            DateTime minDate = new DateTime(this.MinDate.Year, this.MinDate.Month, 1);
            DateTime maxDateHalf = monthDate.AddMonths(numberOfMonths - 1);

            DateTime maxDate;
            maxDate = new DateTime(this.MaxDate.Year, this.MaxDate.Month, 1);

            if (maxDateHalf > maxDate)
            {
                monthDate = maxDate.AddMonths(1 - numberOfMonths);
            }
            else if (monthDate < minDate)
            {
                monthDate = minDate;
            }

            int year = monthDate.Year;
            int month = monthDate.Month;

            for (int index = 0; index < numberOfMonths; index++)
            {
                C1CalendarItem calendar = this._calendarItemsBase[index];
                calendar.Year = year;
                calendar.Month = month;
                if (month == 12)
                {
                    month = 1;
                    year++;
                }
                else
                {
                    month++;
                }
            }

            this.ApplyAdjacentMonthDays();
            this.RefreshSlots();
            this.FinishSelection();
            this.UpdatePresenter();
        }

        private void FinishSelection()
        {
            if (this.SelectedDates != null && this.SelectedDates.InUpdate)
            {
                this.SelectedDates.EndUpdate();
            }
        }

        #region ** selection methods
        internal void DoMouseLeftButtonDown(DateTime date, int daysNumber)
        {
            _anchorDate = date;

            SelectionCommand cmdId = SelectionCommand.Select;
            if (KeyboardUtil.Ctrl)
            {
                cmdId = SelectionCommand.Toggle;
            }
            else if (KeyboardUtil.Shift)
            {
                cmdId = SelectionCommand.Extend;
            }

            if (!this.SelectedDates.InUpdate)
            {
                this.SelectedDates.BeginUpdate();
            }

            this.Select(date, cmdId, daysNumber);
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            if (e.Key == Key.LeftShift || e.Key == Key.RightShift)
            {
                this.FinishSelection();
            }
            base.OnKeyUp(e);
        }

        protected override void OnMouseUp(MouseButtonEventArgs e)
        {
            this.FinishSelection();
            base.OnMouseUp(e);
        }

        private void Select(DateTime day, SelectionCommand cmd, int daysNumber)
        {
            bool clearUpdate = false;

            DateTime anchorDay = day.AddDays(daysNumber - 1);

            if (day < this.MinDate)
            {
                if (anchorDay <= this.MinDate)
                {
                    daysNumber = 1;
                }
                else
                {
                    daysNumber = anchorDay.Subtract(this.MinDate.Date).Days + 1;
                }
                day = this.MinDate.Date;
            }
            else if (day > this.MaxDate)
            {
                day = this.MaxDate.Date;
            }

            if (anchorDay > this.MaxDate)
            {
                daysNumber = this.MaxDate.Subtract(day).Days + 1;
            }

            int maxCount = this.MaxSelectionCount;

            if (maxCount == 1)
            {
                cmd = SelectionCommand.Select;
            }

            DateList selectedDates = this.SelectedDates;

            if (maxCount < daysNumber)
            {
                daysNumber = maxCount;
            }

            if (cmd == SelectionCommand.Toggle)
            {
                if (!selectedDates.InUpdate)
                {
                    clearUpdate = true;
                    selectedDates.BeginUpdate();
                }

                bool remove = selectedDates.Contains(day);

                if (remove && daysNumber > 1)
                {
                    int selected = 0;
                    for (int i = 0; i < daysNumber; i++)
                    {
                        if (selectedDates.Contains(day.AddDays(i)))
                        {
                            selected++;
                        }
                    }
                    if (selected > 0 && selected < daysNumber)
                    {
                        remove = false;
                    }
                }

                if (remove)
                {
                    for (int i = 0; i < daysNumber; i++)
                    {
                        selectedDates.Remove(day.AddDays(i));
                    }
                }
                else
                {
                    for (int i = 0; i < daysNumber; i++)
                    {
                        if (selectedDates.Count == maxCount)
                        {
                            break;
                        }
                        var date = day.AddDays(i);
                        if (!selectedDates.Contains(date))
                        {
                            selectedDates.Add(date);
                        }
                    }
                }
            }

            if (cmd == SelectionCommand.Select || cmd == SelectionCommand.Extend)
            {
                var first = day;
                anchorDay = day.AddDays(daysNumber - 1);
                if (cmd == SelectionCommand.Extend)
                {
                    if (this.SelectedDate < day)
                    {
                        first = this.SelectedDate;
                    }
                    else if (anchorDay < this.SelectedDate.AddDays(daysNumber - 1))
                    {
                        anchorDay = this.SelectedDate.AddDays(daysNumber - 1);
                    }
                }
                else if (this.SelectedDate != day)
                {
                    this.SelectedDate = day;
                }

                daysNumber = anchorDay.Subtract(first).Days + 1;

                bool changed = daysNumber != selectedDates.Count
                    || first != selectedDates[0] || anchorDay != selectedDates[daysNumber - 1];

                if (changed)
                {
                    if (!selectedDates.InUpdate)
                    {
                        clearUpdate = true;
                        selectedDates.BeginUpdate();
                    }

                    selectedDates.Clear();

                    for (int i = 0; i < daysNumber; i++)
                    {
                        if (selectedDates.Count == maxCount)
                        {
                            break;
                        }
                        selectedDates.Insert(i, first.AddDays(i));
                    }
                }
            }

            if (Mouse.LeftButton == MouseButtonState.Pressed || !clearUpdate)
            {
                this.UpdateSelection(this.SelectedDate);
            }
            else
            {
                selectedDates.EndUpdate();
            }
        }

        private void UpdateSelection(DateTime newDate)
        {
            if (this.IsInitializedInternal)
            {
                int monthCount = this.MonthCount;

                if (newDate < this._calendarItems[0]._firstMonthDate || newDate > this._calendarItems[monthCount - 1]._lastMonthDate)
                {
                    this.RebuildSlots(true);
                    return;
                }

                for (int i = 0; i < monthCount; i++)
                {
                    this._calendarItems[i].RefreshSlots(false);
                }
            }
        }

        private void MoveSelection(int increment)
        {
            if (this.SelectedDates.Count == 0)
            {
                return;
            }

            DateTime date = this.SelectedDates[0];

            if (increment == 0)
            {
                return;
            }

            bool enlarge = false;
            if (!this.SelectedDates.InUpdate)
            {
                enlarge = true;
                this.SelectedDates.BeginUpdate();
            }

            DateTime dated = this._calendarItems[0]._firstMonthDate;

            DateTime datem = (this._calendarItems[this._calendarItems.Count - 1]._firstMonthDate.AddMonths(1)).AddDays(-1);

            if (this.SelectedDates.IsFullWeek(this.CalendarHelper.WeekStart))
            {
                if (date == dated)
                {
                    return;
                }

                int delta = 0;

                if (date < dated)
                {
                    delta = (dated - new DateTime(date.Year, date.Month, 1)).Days;

                    delta = delta - (delta % 7);

                    if (date.AddDays(delta).Month == date.Month)
                    {
                        delta = delta + 7;
                    }
                }
                else if (this.SelectedDates[this.SelectedDates.Count - 1] > datem)
                {
                    if (this._calendarItems.Count == 1)
                    {
                        delta = (dated - new DateTime(date.Year, date.Month, 1)).Days;
                    }
                    else
                    {
                        DateTime last = this.SelectedDates[this.SelectedDates.Count - 1];
                        delta = (datem - new DateTime(last.Year, last.Month, 1).AddMonths(1)).Days;
                    }
                    delta = delta - (delta % 7 + 7);

                    if (date.AddDays(delta).Month != date.AddMonths(increment).Month)
                    {
                        delta = delta + 7;
                    }
                }

                for (int i = 0; i < this.SelectedDates.Count; i++)
                {
                    this.SelectedDates[i] = this.SelectedDates[i].AddDays(delta);
                }
            }
            else if (date < dated || date > datem)
            {
                this.SelectedDates[0] = date.AddMonths(increment);

                for (int i = 1; i < this.SelectedDates.Count; i++)
                {
                    this.SelectedDates[i] = this.SelectedDates[0].AddDays(i);
                }
            }

            if (enlarge)
            {
                this.SelectedDates.EndUpdate();
            }
        }

        protected override void SetSelectionToDate()
        {
            if (_settingCurrentMonth)
            {
                return;
            }

            if (this.selectedDateGroupChangeInitiator == SelectedDatesProperty
                || this.selectedDateGroupChangeInitiator == MonthProperty
                || this.selectedDateGroupChangeInitiator == YearProperty)
            {
                return;
            }

            if (this.SelectedDates != null)
            {
                if (this.SelectedDates.Count != 1 || (this.SelectedDates.Count == 1 && !this.SelectedDates.Contains(this.SelectedDate)))
                {
                    bool update = false;
                    if (!this.SelectedDates.InUpdate)
                    {
                        this.SelectedDates.BeginUpdate();
                        update = true;
                    }

                    this.SelectedDates.Clear();
                    this.SelectedDates.Add(this.SelectedDate);

                    if (update)
                    {
                        this.SelectedDates.EndUpdate();
                    }
                }
            }
        }
        #endregion

        #region ** mouse and keyboard input handlers
        internal void DoMouseEnter(DateTime date, int daysNumber)
        {
            if (KeyboardUtil.Ctrl)
            {
                this.Select(date, SelectionCommand.Toggle, daysNumber);
            }
        }

        private void Select(int increment, SelectionCommand cmd)
        {
            if (!_anchorDate.HasValue)
            {
                _anchorDate = this.SelectedDate;
            }
            DateTime date = _anchorDate.Value.AddDays(increment);
            if (date < this.MinDate)
            {
                date = this.MinDate.Date;
            }
            else if (date > this.MaxDate)
            {
                date = this.MaxDate.Date;
            }
            _anchorDate = date;
            this.Select(_anchorDate.Value, cmd, 1);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (!KeyboardUtil.Ctrl && e.LeftButton == MouseButtonState.Pressed)
            {
                Point position = e.GetPosition(this);
                HitTestResult result = VisualTreeHelper.HitTest(_presenter, position);
                if (result != null)
                {
                    var frameworkElement = result.VisualHit as FrameworkElement;
                    if (frameworkElement != null)
                    {
                        var item = frameworkElement.DataContext as DaySlot;
                        if (item != null && !item.Empty && !item.IsAdjacent)
                        {
                            this.Select(item.Date.Value, SelectionCommand.Extend, 1);
                        }
                        else
                        {
                            var weekItem = frameworkElement.DataContext as WeekNumberSlot;
                            if (weekItem != null && !weekItem.IsEmpty)
                            {
                                this.Select(weekItem.Date, SelectionCommand.Extend, 7);
                            }
                        }
                    }
                }
            }

            base.OnMouseMove(e);
        }
		#endregion

        #region ** command handlers

        private static void OnCommand(object target, ExecutedRoutedEventArgs args)
        {
            C1Calendar c = null;
            if (target is C1CalendarItem)
            {
                c = (target as C1CalendarItem).C1Calendar;
            }
            else
            {
                c = target as C1Calendar;
            }

            if (c == null)
            {
                return;
            }

            if (args.Command == PreviousMonthCommand)
            {
                c.PreviousMonth();
                return;
            }
            if (args.Command == NextMonthCommand)
            {
                c.NextMonth();
                return;
            }

            if (args.Command == ComponentCommands.MoveToHome)
            {
                c.Today();
                return;
            }

            if (args.Parameter != null)
            {
                int increment = 0;
                if (int.TryParse(args.Parameter.ToString(), out increment))
                {
                    if (args.Command == ComponentCommands.ExtendSelectionUp
                        || args.Command == ComponentCommands.ExtendSelectionLeft
                        || args.Command == ComponentCommands.ExtendSelectionDown
                        || args.Command == ComponentCommands.ExtendSelectionRight)
                    {
                        if (KeyboardUtil.Shift)
                        {
                            if (c.SelectedDates != null && !c.SelectedDates.InUpdate)
                            {
                                c.SelectedDates.BeginUpdate();
                            }
                        }
                        c.Select(increment, SelectionCommand.Extend);
                    }
                    else if (args.Command == ComponentCommands.MoveUp
                        || args.Command == ComponentCommands.MoveLeft
                        || args.Command == ComponentCommands.MoveDown
                        || args.Command == ComponentCommands.MoveRight)
                    {
                        c.Select(increment, SelectionCommand.Select);
                    }
                }
            }
        }
        
        private static void OnCanExecutePrev(object sender, CanExecuteRoutedEventArgs e)
        {
            var c = sender as C1Calendar;
            if (c != null)
            {
                c.OnCanExecutePrev(e);
            }
        }

        private static void OnCanExecuteNext(object sender, CanExecuteRoutedEventArgs e)
        {
            var c = sender as C1Calendar;
            if (c != null)
            {
                c.OnCanExecuteNext(e);
            }
        }

        private void OnCanExecutePrev(CanExecuteRoutedEventArgs e)
        {
            if (this._calendarItems.Count == 0)
            {
                e.CanExecute = false;
                return;
            }

            var firstMonth = this._calendarItems[0]._firstMonthDate;
            if (firstMonth.Year == this.MinDate.Year && firstMonth.Month == this.MinDate.Month)
            {
                e.CanExecute = false;
                return;
            }

            e.CanExecute = true;
        }

        private void OnCanExecuteNext(CanExecuteRoutedEventArgs e)
        {
            if (this._calendarItems.Count == 0)
            {
                e.CanExecute = false;
                return;
            }

            var lastMonth = this._calendarItems[this._calendarItems.Count - 1]._firstMonthDate;
            if (lastMonth.Year == this.MaxDate.Year && lastMonth.Month == this.MaxDate.Month)
            {
                e.CanExecute = false;
                return;
            }

            e.CanExecute = true;
        }
        #endregion
    }
}
