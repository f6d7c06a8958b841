/*
 * Represents one month of a C1Calendar as a fixed grid of day slots, with week-number slots and
 * month and year drop-downs. It takes its styles, templates, panels and CalendarHelper from the
 * owning calendar through property propagators, and binds SelectedDate two-way to the owner.
 * RebuildSlots regenerates the grid whenever it is called, then posts RefreshSlots, which rebuilds
 * the month and year lists and marks each slot's selected, bolded and enabled state. The two
 * DateTimeInfoCollection instances step by one month and by twelve months. A change to either
 * one's SelectedValue becomes a month offset that is passed to the owner's SetCurrentMonth.
 * Dispose detaches handlers, propagators, the presenter and the binding, and sets IsDisposed so a
 * refresh that is already queued returns without work.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.ComponentModel;
using System.Globalization;
using System.Collections.ObjectModel;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using System.Windows.Input;
using C1.Util.Localization;
using System.ComponentModel.Design;
using C1.WPF.Schedule;
using System.Windows.Threading;

namespace C1.WPF.Schedule
{
    /// <summary>
    /// Represents a single month in a <see cref="C1Calendar"/>.
    /// </summary>
    [TemplatePart(Name = "PART_MonthsComboBox", Type = typeof(ComboBox))]
    [TemplatePart(Name = "PART_YearsComboBox", Type = typeof(ComboBox))]
    public class C1CalendarItem : CalendarBase, IDisposable
    {
        /// <summary>
        /// Cached peer. If the factory returns null, the field stays null, so the factory is asked
        /// again on the next call.
        /// </summary>
        private AutomationPeer _peer;

        /// <summary>
        /// Creates the automation peer for this <see cref="C1CalendarItem"/>.
        /// </summary>
        protected override AutomationPeer OnCreateAutomationPeer()
        {
            if (_peer == null)
            {
                _peer = AutomationPeerFactory.CreateAutomationPeer(this, typeof(C1CalendarItem));
            }
            // Falls back to the base peer only when the factory produced none.
            if (_peer == null)
                return base.OnCreateAutomationPeer();
            else
                return _peer;
        }

        #region Properties
        /// <summary>
        /// Read-only key: the owner is set only in the internal constructor and cleared again in
        /// Dispose.
        /// </summary>
        private static readonly DependencyPropertyKey C1CalendarPropertyKey = DependencyProperty.RegisterReadOnly(
            "C1Calendar", typeof(C1Calendar), typeof(C1CalendarItem), new PropertyMetadata(null));
        /// <summary>
        /// Identifies the <see cref="C1Calendar"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty C1CalendarProperty = C1CalendarPropertyKey.DependencyProperty;
        /// <summary>
        /// Gets a <see cref="C1Calendar"/> owning this <see cref="C1CalendarItem"/>.
        /// </summary>
        [C1Description("C1CalendarItem.C1Calendar", "Gets a C1Calendar owning this C1CalendarItem.")]
        [C1Category("Misc")]
        public C1Calendar C1Calendar
        {
            get { return (C1Calendar)GetValue(C1CalendarProperty); }
        }

        /// <summary>
        /// Identifies the <see cref="GenerateAdjacentPreviousMonthDays"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty GenerateAdjacentPreviousMonthDaysProperty =
            DependencyProperty.Register("GenerateAdjacentPreviousMonthDays", typeof(bool), typeof(C1CalendarItem),
            new PropertyMetadata(false, OnGenerateAdjacentDaysChanged));
        /// <summary>
        /// Determines whether the previous month days should be displayed.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1CalendarItem.GenerateAdjacentPreviousMonthDays", "Determines whether the previous month days should be displayed.")]
        public bool GenerateAdjacentPreviousMonthDays
        {
            get { return (bool)GetValue(GenerateAdjacentPreviousMonthDaysProperty); }
            set { SetValue(GenerateAdjacentPreviousMonthDaysProperty, value); }
        }
        /// <summary>
        /// Shared by both adjacent-day properties. Switching either one changes whether edge slots
        /// are dated or empty, so the whole grid is rebuilt.
        /// </summary>
        private static void OnGenerateAdjacentDaysChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((C1CalendarItem)d).RebuildSlots(true);
        }
        /// <summary>
        /// Identifies the <see cref="GenerateAdjacentNextMonthDays"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty GenerateAdjacentNextMonthDaysProperty =
            DependencyProperty.Register("GenerateAdjacentNextMonthDays", typeof(bool), typeof(C1CalendarItem),
            new PropertyMetadata(false, OnGenerateAdjacentDaysChanged));
        /// <summary>
        /// Determines whether the next month days should be displayed.
        /// </summary>
        [C1Description("C1CalendarItem.GenerateAdjacentNextMonthDays", "Determines whether the next month days should be displayed.")]
        [C1Category("Behavior")]
        public bool GenerateAdjacentNextMonthDays
        {
            get { return (bool)GetValue(GenerateAdjacentNextMonthDaysProperty); }
            set { SetValue(GenerateAdjacentNextMonthDaysProperty, value); }
        }
        /// <summary>
        /// Identifies the <see cref="ShowPreviousButton"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowPreviousButtonProperty =
            DependencyProperty.Register("ShowPreviousButton", typeof(bool), typeof(C1CalendarItem),
            new PropertyMetadata(true));
        /// <summary>
        /// Determines whether to show the previous month navigation button.
        /// </summary>
        [DefaultValue(true)]
        [C1Category("Behavior")]
        [C1Description("C1CalendarItem.ShowPreviousButton", "Determines whether to show the previous month navigation button.")]
        public bool ShowPreviousButton
        {
            get { return (bool)GetValue(ShowPreviousButtonProperty); }
            set { SetValue(ShowPreviousButtonProperty, value); }
        }
        /// <summary>
        /// Identifies the <see cref="ShowNextButton"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowNextButtonProperty =
            DependencyProperty.Register("ShowNextButton", typeof(bool), typeof(C1CalendarItem),
            new PropertyMetadata(true));
        /// <summary>
        /// Determines whether to show the next month navigation button.
        /// </summary>
        [C1Description("C1CalendarItem.ShowNextButton", "Determines whether to show the next month navigation button.")]
        [DefaultValue(true)]
        [C1Category("Behavior")]
        public bool ShowNextButton
        {
            get { return (bool)GetValue(ShowNextButtonProperty); }
            set { SetValue(ShowNextButtonProperty, value); }
        }

        /// <summary>
        /// This default is computed once, when the type initializes, from the culture and month
        /// current at that moment. Each instance then overwrites it through UpdateMonthFullName
        /// using the helper's culture.
        /// </summary>
        private static readonly DependencyPropertyKey MonthFullNamePropertyKey =
            DependencyProperty.RegisterReadOnly("MonthFullName", typeof(string), typeof(C1CalendarItem),
            new PropertyMetadata(CultureInfo.CurrentCulture.DateTimeFormat.GetMonthName(DateTime.Today.Month)));
        /// <summary>
        /// Identifies the <see cref="MonthFullName"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MonthFullNameProperty = MonthFullNamePropertyKey.DependencyProperty;
        /// <summary>
        /// Gets a full name of a month currently represented by calendar taking into account current culture.
        /// </summary>
        [C1Description("C1CalendarItem.MonthFullName", "Gets a full name of a month currently represented by calendar taking into account current culture.")]
        [C1Category("DateTime")]
        public string MonthFullName
        {
            get { return (string)GetValue(MonthFullNameProperty); }
        }
        #endregion

        #region Class layout

        static C1CalendarItem()
        {
            // Lets the theme supply the default style keyed by this type.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(C1CalendarItem), new FrameworkPropertyMetadata(typeof(C1CalendarItem)));
            // Contained directional navigation keeps arrow-key focus cycling inside the item
            // instead of leaving it at the edges.
            KeyboardNavigation.DirectionalNavigationProperty.OverrideMetadata(typeof(C1CalendarItem),
                new FrameworkPropertyMetadata(KeyboardNavigationMode.Contained));
        }

        internal C1CalendarItem(C1Calendar owner)
        {
            // Every propagator and binding below reads from the owner, so a null owner is rejected
            // before anything is created.
            if (owner == null)
            {
                throw new ArgumentNullException("owner");
            }

            // Each mutable collection is wrapped in a read-only view, so consumers see changes but
            // only this class adds or removes slots.
            _daySlotsBase = new DeferrableObservableCollection<DaySlot>();
            _daySlots = new ReadOnlyObservableCollection<DaySlot>(_daySlotsBase);
            _weekNumbersBase = new DeferrableObservableCollection<WeekNumberSlot>();
            _weekNumbers = new ReadOnlyObservableCollection<WeekNumberSlot>(_weekNumbersBase);
            // At this point _firstMonthDate is still DateTime.MinValue, so the Update calls made
            // by these constructors return without building any entries.
            _months = new DateTimeInfoCollection(this, 1);
            _years = new DateTimeInfoCollection(this, 12);
            // Lets a drop-down selection, routed into SelectedValue, navigate the owner to another
            // month.
            _months.PropertyChanged += new PropertyChangedEventHandler(_months_PropertyChanged);
            _years.PropertyChanged += new PropertyChangedEventHandler(_years_PropertyChanged);

            // The owner is stored before the propagators and binding are created, which all read
            // from it.
            SetValue(C1CalendarPropertyKey, owner);
            // Copies the owner's CalendarHelper into this item. RebuildSlots does nothing while
            // the helper is null.
            _calHelperPropagator = new PropertyPropagator(owner, CalendarBase.CalendarHelperProperty, "CalendarHelper", this, CalendarBase.CalendarHelperProperty);

            // Any local SelectedDate value is cleared first so the two-way binding to the owner's
            // SelectedDate takes effect.
            ClearValue(CalendarBase.SelectedDateProperty);
            Binding binding = new System.Windows.Data.Binding().From(owner, n => n.SelectedDate);
            binding.Mode = BindingMode.TwoWay;
            BindingOperations.SetBinding(this, CalendarBase.SelectedDateProperty, binding);

            // The owner's MonthCalendarStyle becomes this item's Style. The propagators below
            // mirror the same-named slot and panel properties.
            _stylePropagator = new PropertyPropagator(owner, C1.WPF.Schedule.C1Calendar.MonthCalendarStyleProperty, "MonthCalendarStyle", this, StyleProperty);
            _daysPanelPropagator = new PropertyPropagator(owner, CalendarBase.DaysPanelProperty, "DaysPanel", this, CalendarBase.DaysPanelProperty);
            _daySlotTemplatePropagator = new PropertyPropagator(owner, DaySlotTemplateProperty, "DaySlotTemplate", this, DaySlotTemplateProperty);
            _daySlotStylePropagator = new PropertyPropagator(owner, CalendarBase.DaySlotStyleProperty, "DaySlotStyle", this, CalendarBase.DaySlotStyleProperty);
            _daysOfWeekPanelPropagator = new PropertyPropagator(owner, CalendarBase.DaysOfWeekPanelProperty, "DaysOfWeekPanel", this, CalendarBase.DaysOfWeekPanelProperty);
            _dayOfWeekSlotTemplatePropagator = new PropertyPropagator(owner, CalendarBase.DayOfWeekSlotTemplateProperty, "DayOfWeekSlotTemplate", this, CalendarBase.DayOfWeekSlotTemplateProperty);
            _dayOfWeekSlotStylePropagator = new PropertyPropagator(owner, CalendarBase.DayOfWeekSlotStyleProperty, "DayOfWeekSlotStyle", this, CalendarBase.DayOfWeekSlotStyleProperty);
        }

        /// <summary>
        /// Initializes new instance of the <see cref="C1.WPF.Schedule.C1CalendarItem"/> class.
        /// </summary>
        [Browsable(false)]
        public C1CalendarItem()
            : base()
        {
        }
        #endregion

        #region Slots generation
        /// <summary>
        /// Six rows of seven days. A 31-day month whose first day falls on the last day of the week
        /// needs 6 leading slots plus 31 days, which is 37 slots, so 42 always covers the month.
        /// </summary>
        private static readonly int _daySlotCount = 6 * 7;

        private readonly DeferrableObservableCollection<DaySlot> _daySlotsBase;

        private readonly ReadOnlyObservableCollection<DaySlot> _daySlots;

        private readonly DeferrableObservableCollection<WeekNumberSlot> _weekNumbersBase;

        private readonly ReadOnlyObservableCollection<WeekNumberSlot> _weekNumbers;

        /// <summary>
        /// Gets a collection of <see cref="C1.WPF.Schedule.DateTimeInfo"/> objects which allow to interactively change displayed month.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DateTimeInfoCollection Months
        {
            get { return _months; }
        }

        /// <summary>
        /// Gets a collection of <see cref="C1.WPF.Schedule.DateTimeInfo"/> objects which allow to interactively change displayed year.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DateTimeInfoCollection Years
        {
            get { return _years; }
        }

        protected override bool SyncRepresentationToDateTime
        {
            get
            {
                return false;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal ReadOnlyObservableCollection<DaySlot> DaySlots
        {
            get { return _daySlots; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal ReadOnlyObservableCollection<WeekNumberSlot> WeekNumbers
        {
            get { return _weekNumbers; }
        }

        /// <summary>
        /// Keeps MonthFullName in step with every Month change, not only with rebuilds.
        /// </summary>
        protected override void OnMonthChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnMonthChanged(e);
            UpdateMonthFullName((int)e.NewValue);
        }

        /// <summary>
        /// Does nothing until a CalendarHelper exists. The name comes from the helper's culture
        /// rather than from the current culture.
        /// </summary>
        private void UpdateMonthFullName(int newMonth)
        {
            if (CalendarHelper != null)
            {
                SetValue(MonthFullNamePropertyKey, CalendarHelper.Culture.DateTimeFormat.GetMonthName(newMonth));
            }
        }

        /// <summary>
        /// Regenerates all day and week-number slots for the current Year and Month. The full
        /// argument is not read here.
        /// </summary>
        internal override void RebuildSlots(bool full)
        {
            // Does nothing before initialization, after disposal, or without a helper, because
            // week start and culture both come from the helper.
            if (!IsInitializedInternal || IsDisposed || CalendarHelper == null)
            {
                return;
            }

            // The culture may have changed, so the drop-down order and month name are refreshed
            // first.
            HonorYearMonthPattern();
            UpdateMonthFullName(Month);
            // While this flag is set, SelectedValue changes on the month and year collections are
            // not turned into navigation. It covers only this synchronous section.
            _rebuildingSlots = true;

            Int32 year = Year;
            Int32 month = Month;

            _firstMonthDate = new DateTime(year, month, 1);
            _lastMonthDate = new DateTime(year, month, DateTime.DaysInMonth(year, month));

            DateTime firstSlot = _firstMonthDate;

            DayOfWeek firstDayOfWeek = CalendarHelper.WeekStart;
            // Steps back to the helper's first day of week. Example: with a Sunday week start and
            // a month that begins on a Wednesday, it steps back 3 days and the grid begins on the
            // preceding Sunday. If the 1st is already the week start, no step is taken.
            while (firstSlot.DayOfWeek != firstDayOfWeek)
            {
                firstSlot = firstSlot.AddDays(-1);
            }

            // Exclusive end of the grid, exactly 42 days after the first slot.
            DateTime lastSlot = firstSlot.AddDays(_daySlotCount);

            bool previousMonthDays = GenerateAdjacentPreviousMonthDays;
            bool nextMonthDays = GenerateAdjacentNextMonthDays;

            // Both collections are cleared and refilled between BeginUpdate and EndUpdate. The
            // finally block ends the update even if a slot constructor throws.
            _daySlotsBase.BeginUpdate();
            _weekNumbersBase.BeginUpdate();
            try
            {
                _weekNumbersBase.Clear();
                _daySlotsBase.Clear();
                for (; firstSlot < lastSlot; firstSlot = firstSlot.AddDays(1))
                {
                    DaySlot slot;
                    // Because && binds tighter than ||, a slot is empty in two cases: it precedes
                    // the month and previous-month days are off, or it follows the month and
                    // next-month days are off. Empty slots carry only a day of week.
                    if (firstSlot < _firstMonthDate && !previousMonthDays || firstSlot > _lastMonthDate && !nextMonthDays)
                    {
                        slot = new DaySlot(firstSlot.DayOfWeek, this);
                    }
                    else
                    {
                        slot = new DaySlot(firstSlot, this);
                    }
                    _daySlotsBase.Add(slot);
                    // One week-number slot is added at the start of each row, so six are produced.
                    // A row that starts after the month's last day is flagged when next-month days
                    // are hidden.
                    if (firstSlot.DayOfWeek == firstDayOfWeek)
                    {
                        _weekNumbersBase.Add(new WeekNumberSlot(firstSlot, firstSlot > _lastMonthDate && !nextMonthDays, this));
                    }
                }
            }
            finally
            {
                _weekNumbersBase.EndUpdate();
                _daySlotsBase.EndUpdate();
            }
            // The refresh is posted instead of called directly, so month and year lists and slot
            // states are computed after this method returns. By then _rebuildingSlots has already
            // been cleared.
            this.C1BeginInvoke(() => { RefreshSlots(true); });
            _rebuildingSlots = false;
        }
        #endregion

        #region Template handling

        private PropertyPropagator _dayOfWeekSlotTemplatePropagator;
        private PropertyPropagator _daySlotTemplatePropagator;
        private PropertyPropagator _stylePropagator;
        private PropertyPropagator _daysPanelPropagator;
        private PropertyPropagator _daySlotStylePropagator;
        private PropertyPropagator _daysOfWeekPanelPropagator;
        private PropertyPropagator _dayOfWeekSlotStylePropagator;
        private PropertyPropagator _calHelperPropagator;

        /// <summary>
        /// First and last day of the displayed month. While _firstMonthDate is still MinValue,
        /// DateTimeInfoCollection.Update treats the item as not yet built.
        /// </summary>
        internal DateTime _firstMonthDate;
        internal DateTime _lastMonthDate;

        private DateTimeInfoCollection _months;
        private DateTimeInfoCollection _years;

        /// <summary>
        /// Cleared in Dispose after the presenter is detached from this item.
        /// </summary>
        internal C1CalendarItemPresenter _presenter;

        private ComboBox _cmbMonth;
        private ComboBox _cmbYear;
        private Panel _panelMonthYear;

        private bool _rebuildingSlots;

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Either part may be missing from a custom template. Every later use checks for null.
            _cmbMonth = GetTemplateChild("PART_MonthsComboBox") as ComboBox;
            _cmbYear = GetTemplateChild("PART_YearsComboBox") as ComboBox;
            // Reordering is possible only when both combo boxes sit in the same Panel. Otherwise
            // _panelMonthYear stays null and HonorYearMonthPattern does nothing.
            if (_cmbMonth != null && _cmbYear != null)
            {
                Panel panel = _cmbMonth.Parent as Panel;
                if (_cmbYear.Parent == panel)
                {
                    _panelMonthYear = panel;
                    HonorYearMonthPattern();
                }
            }

            if (_cmbMonth != null && _months != null)
            {
                // The combo shows the collection's read-only view, so entries are replaced
                // whenever Update runs.
                _cmbMonth.ItemsSource = _months.Collection;
                UpdateCmbMonth();
                _cmbMonth.SelectionChanged += (param0, param1) =>
                {
                    // A SelectedIndex of -1 occurs when the item list is cleared or nothing
                    // matches. It is ignored so that SelectedValue is never set to null.
                    if (_cmbMonth.SelectedIndex != -1)
                    {
                        // The setter only raises a change for a different entry that is in the
                        // list. That change reaches _months_PropertyChanged, which performs the
                        // navigation.
                        _months.SelectedValue = (DateTimeInfo)_cmbMonth.SelectedValue;
                    }
                };
            }
            if (_cmbYear != null && _years != null)
            {
                _cmbYear.ItemsSource = _years.Collection;
                UpdateCmbYear();
                _cmbYear.SelectionChanged += (param0, param1) =>
                {
                    if (_cmbYear.SelectedIndex != -1)
                    {
                        _years.SelectedValue = (DateTimeInfo)_cmbYear.SelectedValue;
                    }
                };
            }
        }

        /// <summary>
        /// Pushes the collection's selection back into the combo, keeping both in agreement after a
        /// rebuild or navigation.
        /// </summary>
        private void UpdateCmbMonth()
        {
            if (_cmbMonth != null && _months.SelectedValue != null)
            {
                _cmbMonth.SelectedValue = _months.SelectedValue;
            }
        }

        /// <summary>
        /// Turns a month choice into navigation and always resyncs the combo afterwards.
        /// </summary>
        private void _months_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (IsInitializedInternal)
            {
                // Only a real SelectedValue change navigates. The empty property name raised by
                // Update, and changes made during a rebuild, only resync the combo.
                if (!_rebuildingSlots && e.PropertyName == "SelectedValue")
                {
                    DateTime dateTime = _months.SelectedValue.BaseDateTime;
                    // Signed month distance from the displayed month. Example: if month 3 of year
                    // Y is shown and month 1 of year Y+1 is chosen, the distance is 12 + 1 - 3 =
                    // 10.
                    Int32 months = (dateTime.Year - _firstMonthDate.Year) * 12 + dateTime.Month - _firstMonthDate.Month;
                    if (months != 0)
                    {
                        // A zero offset means the choice is already displayed, so no navigation is
                        // requested.
                        C1Calendar.SetCurrentMonth(months);
                    }
                }

                UpdateCmbMonth();
            }
        }

        private void UpdateCmbYear()
        {
            if (_cmbYear != null && _years.SelectedValue != null)
            {
                _cmbYear.SelectedValue = _years.SelectedValue;
            }
        }

        /// <summary>
        /// Same flow as the month handler, but the chosen year is first clamped to the
        /// MinDate..MaxDate range.
        /// </summary>
        private void _years_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (IsInitializedInternal)
            {
                if (!_rebuildingSlots && e.PropertyName == "SelectedValue")
                {
                    DateTime dateTime = _years.SelectedValue.BaseDateTime;
                    // A year entry keeps the displayed month, so it can fall outside the allowed
                    // range. In that case it is replaced by the first day of the month of the
                    // nearer limit.
                    if (dateTime < MinDate)
                    {
                        dateTime = new DateTime(MinDate.Year, MinDate.Month, 1);
                    }
                    else if (dateTime > MaxDate)
                    {
                        dateTime = new DateTime(MaxDate.Year, MaxDate.Month, 1);
                    }

                    // Example: if month 5 of year Y is shown and the clamped choice is month 5 of
                    // year Y-2, the offset is -24.
                    Int32 months = (dateTime.Year - _firstMonthDate.Year) * 12 + dateTime.Month - _firstMonthDate.Month;
                    if (months != 0)
                    {
                        C1Calendar.SetCurrentMonth(months);
                    }
                }

                UpdateCmbYear();
            }
        }

        /// <summary>
        /// Orders the two drop-downs to match the culture's YearMonthPattern, putting the year
        /// first when "y" (either case) appears before "M".
        /// </summary>
        private void HonorYearMonthPattern()
        {
            if (_panelMonthYear != null && CalendarHelper != null)
            {
                String yearMonthPattern = CalendarHelper.Culture.DateTimeFormat.YearMonthPattern;
                // IndexOf returns -1 when a letter is absent. A pattern without any "y" but with
                // "M" therefore counts as year-first, and a pattern with neither letter counts as
                // month-first.
                if (yearMonthPattern.IndexOf("y", StringComparison.OrdinalIgnoreCase) <
                    yearMonthPattern.IndexOf("M"))
                {
                    // Changes are made only when the current order is wrong. Removing both
                    // children and adding them back places them in the required order.
                    if (_panelMonthYear.Children.IndexOf(_cmbMonth) < _panelMonthYear.Children.IndexOf(_cmbYear))
                    {
                        _cmbMonth.HorizontalAlignment = HorizontalAlignment.Right;
                        _cmbYear.HorizontalAlignment = HorizontalAlignment.Left;
                        _panelMonthYear.Children.Remove(_cmbMonth);
                        _panelMonthYear.Children.Remove(_cmbYear);
                        _panelMonthYear.Children.Add(_cmbYear);
                        _panelMonthYear.Children.Add(_cmbMonth);
                    }
                }
                else if (_panelMonthYear.Children.IndexOf(_cmbYear) < _panelMonthYear.Children.IndexOf(_cmbMonth))
                {
                    _cmbMonth.HorizontalAlignment = HorizontalAlignment.Left;
                    _cmbYear.HorizontalAlignment = HorizontalAlignment.Right;
                    _panelMonthYear.Children.Remove(_cmbMonth);
                    _panelMonthYear.Children.Remove(_cmbYear);
                    _panelMonthYear.Children.Add(_cmbMonth);
                    _panelMonthYear.Children.Add(_cmbYear);
                }
            }
        }
        #endregion

        #region Refresh visuals that depends on selection and MinDate/MaxDate

        /// <summary>
        /// Re-derives the month bounds and drop-down lists when asked, rebuilds the grid if it no
        /// longer shows Year and Month, then sets each dated slot's selected, bolded and enabled
        /// flags.
        /// </summary>
        internal void RefreshSlots(bool updateMonthsYears)
        {
            if (IsDisposed)
            {
                return;
            }
            if (updateMonthsYears)
            {
                Int32 year = Year;
                Int32 month = Month;
                _firstMonthDate = new DateTime(year, month, 1);
                _lastMonthDate = new DateTime(year, month, DateTime.DaysInMonth(year, month));
                // Lets the owner adjust this item's MinDate and MaxDate before the month and year
                // lists are rebuilt from them.
                C1Calendar.UpdateMinMaxDateForMonthCalendar(this);
                _months.Update();
                _years.Update();
            }

            Int32 count = _daySlotsBase.Count;
            // Finds the first slot that belongs to the displayed month to check the grid is
            // current.
            for (Int32 i = 0; i < count; i++)
            {
                DaySlot slot = _daySlotsBase[i];
                if (!slot.Empty)
                {
                    DateTime date = slot.Date.Value;
                    // Skips leading previous-month days, whose day number is far larger than their
                    // index. Example: index 0 holding day 30 gives 0 - 30 = -30, which is skipped.
                    // Index 3 holding day 1 gives 3 - 1 = 2, which is checked.
                    if (i - date.Day < -1)
                    {
                        continue;
                    }
                    // The grid already shows the current month, so the check stops at the first
                    // dated slot it examines.
                    if (date.Month == Month && date.Year == Year)
                    {
                        break;
                    }
                    else
                    {
                        // The grid shows a different month, so it is regenerated. RebuildSlots
                        // posts a new refresh, which is why this call returns immediately.
                        RebuildSlots(true);
                        return;
                    }
                }
            }

            DateList selectedDates = C1Calendar.SelectedDates;
            DateList bordedDates = C1Calendar.BoldedDates;
            // Selection and bold flags are updated only when the owner supplies both lists.
            // Otherwise they keep their previous values.
            if (selectedDates != null && bordedDates != null)
            {
                for (Int32 i = 0; i < count; i++)
                {
                    DaySlot slot = _daySlotsBase[i];
                    if (!slot.Empty)
                    {
                        DateTime date = slot.Date.Value;
                        slot.SetIsSelected(selectedDates.Contains(date));
                        slot.SetIsBolded(bordedDates.Contains(date));
                    }
                }
            }

            DateTime minDate = C1Calendar.MinDate;
            DateTime maxDate = C1Calendar.MaxDate;
            // A slot is enabled when its date falls inside the owner's MinDate..MaxDate range,
            // both ends included.
            for (Int32 i = 0; i < count; i++)
            {
                DaySlot slot = _daySlotsBase[i];
                if (!slot.Empty)
                {
                    DateTime date = slot.Date.Value;
                    slot.SetIsEnabled(date >= minDate && date <= maxDate);
                }
            }
        }
        #endregion

        #region  IDisposable Members
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the first call with disposing set does any work.
        /// </summary>
        protected virtual void Dispose(Boolean disposing)
        {
            if (disposing && !IsDisposed)
            {
                // Set first, so a refresh that is already posted, or a later rebuild, returns
                // early on this disposed item.
                IsDisposed = true;
                Loaded -= Calendar_Loaded;
                if (_months != null)
                    _months.PropertyChanged -= _months_PropertyChanged;
                if (_years != null)
                    _years.PropertyChanged -= _years_PropertyChanged;
                DisposePropagator(ref _calHelperPropagator);
                DisposePropagator(ref _stylePropagator);
                DisposePropagator(ref _daysPanelPropagator);
                DisposePropagator(ref _daySlotTemplatePropagator);
                DisposePropagator(ref _daySlotStylePropagator);
                DisposePropagator(ref _daysOfWeekPanelPropagator);
                DisposePropagator(ref _dayOfWeekSlotTemplatePropagator);
                DisposePropagator(ref _dayOfWeekSlotStylePropagator);
                // With the helper gone, RebuildSlots and UpdateMonthFullName also become no-ops.
                CalendarHelper = null;
                if (_presenter != null)
                {
                    _presenter.DetachFromCalendar(this);
                    _presenter = null;
                }
                // Removes the two-way link, so the disposed item no longer writes SelectedDate to
                // the owner.
                BindingOperations.ClearBinding(this, CalendarBase.SelectedDateProperty);
                ClearValue(C1CalendarPropertyKey);
            }
        }

        /// <summary>
        /// Takes the field by reference so it can be nulled. Calling it again on the same field
        /// does nothing.
        /// </summary>
        internal static void DisposePropagator(ref PropertyPropagator propagator)
        {
            if (propagator != null)
            {
                propagator.Dispose();
                propagator = null;
            }
        }
        #endregion

        #region DateTimeInfoCollection class

        /// <summary>
        /// <para>Represents a collection of <see cref="C1.WPF.Schedule.DateTimeInfo"/> objects used for interactive changing of displyed month/year in one <see cref="C1.WPF.Schedule.C1CalendarItem"/>.</para>
        /// <seealso cref="C1.WPF.Schedule.C1CalendarItem.Months"/> <seealso cref="C1.WPF.Schedule.C1CalendarItem.Years"/>
        /// </summary>
        public class DateTimeInfoCollection : INotifyPropertyChanged
        {
            /// <summary>
            /// Number of months between entries: 1 for the month list, 12 for the year list.
            /// </summary>
            private Int32 _step = 1;
            private DateTimeInfo _selectedValue;
            private ObservableCollection<DateTimeInfo> _list = new ObservableCollection<DateTimeInfo>();
            private C1CalendarItem _owner;
            private ReadOnlyObservableCollection<DateTimeInfo> _collection;

            internal DateTimeInfoCollection(C1CalendarItem owner, Int32 step)
            {
                _owner = owner;
                _step = step;
                Update();
                _collection = new ReadOnlyObservableCollection<DateTimeInfo>(_list);
            }

            /// <summary>
            /// Rebuilds a window of the owner's DropDownItemCount entries around the displayed
            /// month, kept within the owner's MinDate and MaxDate.
            /// </summary>
            internal void Update()
            {
                // Returns before any slots have been built, leaving the previous entries in place.
                // A missing helper, by contrast, clears the list and leaves it empty.
                if (_owner._firstMonthDate == DateTime.MinValue)
                {
                    return;
                }
                _list.Clear();
                CalendarHelper helper = _owner.CalendarHelper;
                if (helper == null)
                {
                    return;
                }

                DateTime current = _owner._firstMonthDate;
                DateTime minDate = _owner.MinDate;
                DateTime maxDate = _owner.MaxDate;

                Int32 n = _owner.C1Calendar.DropDownItemCount;
                // Example: with 10 items, half is 5, so in the unconstrained case the window
                // starts 5 steps before the displayed month.
                Int32 half = n / 2;

                DateTime date;
                Boolean minMonth = false;
                // Near MinDate the window starts at the minimum's month. Year entries use the
                // displayed month instead, so one of them can still equal the displayed date.
                if (minDate.AddMonths(_step * half) > current)
                {
                    minMonth = true;
                    date = new DateTime(minDate.Year, _step == 12 ? current.Month : minDate.Month, 1);
                }
                else
                {
                    date = current.AddMonths(-_step * half);
                }

                DateTime last;
                // Near MaxDate the window ends at the maximum. If it did not already start at the
                // minimum, it starts n-1 steps earlier so that n entries end at the limit, unless
                // n steps from the minimum reach past that start, in which case it starts at the
                // minimum.
                if (maxDate.AddMonths(-_step * n) < date)
                {
                    last = new DateTime(maxDate.Year, _step == 12 ? current.Month : maxDate.Month, 1);

                    if (!minMonth)
                    {
                        if (minDate.AddMonths(_step * n) > date)
                        {
                            date = new DateTime(minDate.Year, _step == 12 ? current.Month : minDate.Month, 1);
                        }
                        else
                        {
                            date = last.AddMonths(-_step * (n - 1));
                        }
                    }
                }
                else
                {
                    // step*n-1 months yields exactly n entries for both steps. For months that is
                    // 9 months after the start with n=10; for years it is 119 months, which leaves
                    // 10 yearly entries.
                    last = date.AddMonths(_step * n - 1);
                }

                for (; date <= last; date = date.AddMonths(_step))
                {
                    DateTimeInfo info = new DateTimeInfo(date, helper);
                    _list.Add(info);
                    // The selection is updated only when an entry equals the first day of the
                    // displayed month.
                    if (date == current)
                    {
                        _selectedValue = info;
                    }
                }

                // An empty property name signals that all properties changed. The item's handlers
                // then resync their combo box without navigating.
                OnPropertyChanged(new PropertyChangedEventArgs(""));
            }

            /// <summary>
            /// Gets or sets a <see cref="C1.WPF.Schedule.DateTimeInfo"/> object related to the month/year currently represented on the <see cref="C1.WPF.Schedule.C1CalendarItem"/>.
            /// </summary>
            public DateTimeInfo SelectedValue
            {
                get
                {
                    return _selectedValue;
                }
                set
                {
                    // Ignores repeated values and values that are not in the current list, so only
                    // a genuine change raises SelectedValue notification.
                    if (_selectedValue != value && _list.Contains(value))
                    {
                        _selectedValue = value;
                        OnPropertyChanged(new PropertyChangedEventArgs("SelectedValue"));
                    }
                }
            }
            /// <summary>
            /// Gets a read-only collection of <see cref="C1.WPF.Schedule.DateTimeInfo"/> objects used for interactive changing of displyed month/year.
            /// </summary>
            public ReadOnlyObservableCollection<DateTimeInfo> Collection
            {
                get
                {
                    return _collection;
                }
            }

            public event PropertyChangedEventHandler PropertyChanged;
            private void OnPropertyChanged(PropertyChangedEventArgs args)
            {
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, args);
                }
            }
        }
        #endregion

    }
}
