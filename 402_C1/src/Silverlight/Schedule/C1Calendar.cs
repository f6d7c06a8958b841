/*
 * Shows one or more consecutive month views (C1CalendarItem objects) inside MinDate..MaxDate and
 * keeps the SelectedDates and BoldedDates lists in step with them. Property changes lead to
 * RebuildSlots, which adds or disposes month items, and UpdateSlots, which gives each item its
 * year and month, refreshes it and updates the presenter. Mouse, keyboard and command input go
 * through Select, which clips the request to the date range and to MaxSelectionCount and rewrites
 * SelectedDates inside BeginUpdate/EndUpdate batches. Changes to either list come back through the
 * weak listener to ICollectionChangedListener.OnCollectionChanged. The flags
 * _updatingSelectionDates and _settingCurrentMonth and the inherited
 * selectedDateGroupChangeInitiator stop these paths from re-entering one another. Slot work runs
 * only once _presenter is set, which is what IsInitializedInternal tests.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using C1.Silverlight;
using C1.Util.Localization;

namespace C1.Silverlight.Schedule
{
    /// <summary>
    /// Provides a date-picking user interface that displays the days of a single month.
    /// The user can select single or multiple dates, add visual accents to particular dates, navigate by month and year.
    /// </summary>
    [StyleTypedProperty(Property = "MonthCalendarStyle", StyleTargetType = typeof(C1CalendarItem))]
    [StyleTypedProperty(Property = "MonthSlotStyle", StyleTargetType = typeof(MonthSlotPresenter))]
    public class C1Calendar : CalendarBase, ICollectionChangedListener
    {
        /// <summary>
        /// Caches the peer so the factory runs once per instance; while the factory returns null,
        /// each call falls back to the base peer and tries the factory again next time.
        /// </summary>
        AutomationPeer _peer;

        /// <summary>
        /// Returns class-specific System.Windows.Automation.Peers.AutomationPeer subclass to Silverlight infrastructure.
        /// </summary>
        /// <returns>Class-specific subclass of System.Windows.Automation.Peers.AutomationPeer.</returns>
        protected override AutomationPeer OnCreateAutomationPeer()
        {
            if (_peer == null)
            {
                _peer = AutomationPeerFactory.CreateAutomationPeer(this, typeof(C1Calendar));
            }
            return _peer == null ? base.OnCreateAutomationPeer() : _peer;
        }

        #region Properties

        /// <summary>
        /// Identifies the <see cref="GenerateAdjacentMonthDays"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty GenerateAdjacentMonthDaysProperty = DependencyProperty.Register(
            "GenerateAdjacentMonthDays", typeof(bool), typeof(C1Calendar), new PropertyMetadata(false, OnGenerateAdjacentMonthDaysChanged));

        /// <summary>
        /// Gets or sets a value determining whether the previous and next month days should be displayed.
        /// </summary>
        [C1Description("C1Calendar.GenerateAdjacentMonthDays", "Determines whether the previous and next month days should be displayed.")]
        [C1Category("Behavior")]
        public bool GenerateAdjacentMonthDays
        {
            get { return (bool)GetValue(GenerateAdjacentMonthDaysProperty); }
            set { SetValue(GenerateAdjacentMonthDaysProperty, value); }
        }

        /// <summary>
        /// Pushes the new flag to the month items that already exist; items created later get it
        /// when UpdateSlots calls ApplyAdjacentMonthDays.
        /// </summary>
        private static void OnGenerateAdjacentMonthDaysChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((C1Calendar)d).ApplyAdjacentMonthDays();
        }

        /// <summary>
        /// Identifies the <see cref="ShowWeekNumbers"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowWeekNumbersProperty = DependencyProperty.Register(
            "ShowWeekNumbers", typeof(bool), typeof(C1Calendar), new PropertyMetadata(false));

        /// <summary>
        /// Determines whether a row with week numbers should be displayed.
        /// </summary>
        public bool ShowWeekNumbers
        {
            get { return (bool)GetValue(ShowWeekNumbersProperty); }
            set { SetValue(ShowWeekNumbersProperty, value); }
        }

        #region MonthCount

        /// <summary>
        /// Identifies the <see cref="MonthCount"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MonthCountProperty = DependencyProperty.Register(
            "MonthCount", typeof(int), typeof(C1Calendar), new PropertyMetadata(1, OnMonthCountChanged));

        /// <summary>
        /// Gets or sets a number of months currently represented by the calendar.
        /// </summary>
        [C1Description("C1Calendar.MonthCount", "Gets or sets a number of months currently represented by the calendar.")]
        [C1Category("Layout")]
        public int MonthCount
        {
            get { return (int)GetValue(MonthCountProperty); }
            set { SetValue(MonthCountProperty, value); }
        }

        /// <summary>
        /// When the value must be clamped, InvalidateMonthCount writes the corrected value, which
        /// runs this callback again; that nested call passes the check and rebuilds, so the outer
        /// call skips its own rebuild and the slots are rebuilt once.
        /// </summary>
        private static void OnMonthCountChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1Calendar calendar = (C1Calendar)d;
            if (calendar.InvalidateMonthCount())
            {
                calendar.RebuildSlots(false);
            }
        }

        /// <summary>
        /// Caps a requested month count at the number of calendar months from MinDate's month to
        /// MaxDate's month, both included.
        /// </summary>
        private int InvalidateMonthCount(int baseValue)
        {
            // Example: MinDate in January 2020 and MaxDate in March 2021 give 12*1 + 3 + 1 - 1 =
            // 15, so a MonthCount of 20 becomes 15.
            int baseMonthCount = 12 * (MaxDate.Year - MinDate.Year) + MaxDate.Month + 1 - MinDate.Month;
            return Math.Min(baseValue, baseMonthCount);
        }

        /// <summary>
        /// Returns true when MonthCount already fits the date range. Returns false after writing
        /// the clamped value, which also fires the change callback again.
        /// </summary>
        private bool InvalidateMonthCount()
        {
            int correctedValue = InvalidateMonthCount(MonthCount);
            if (MonthCount != correctedValue)
            {
                SetValue(MonthCountProperty, correctedValue);
                return false;
            }
            return true;
        }

        #endregion // MonthCount

        #region MonthCalendarStyle

        /// <summary>
        /// Identifies the <see cref="MonthCalendarStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MonthCalendarStyleProperty = DependencyProperty.Register(
            "MonthCalendarStyle", typeof(Style), typeof(C1Calendar), new PropertyMetadata(null));

        /// <summary>
        /// Gets or sets a <see cref="T:System.Windows.Style"/> applied to each <see cref="C1CalendarItem"/>
        /// child representing a single month.
        /// </summary>
        [C1Category("View")]
        [C1Description("C1Calendar.MonthCalendarStyle", "Gets or sets a Style applied to each child C1CalendarItem representing a single month.")]
        public Style MonthCalendarStyle
        {
            get { return (Style)GetValue(MonthCalendarStyleProperty); }
            set { SetValue(MonthCalendarStyleProperty, value); }
        }

        #endregion // MonthCalendarStyle

        #region MonthSlotStyle

        /// <summary>
        /// Identifies the <see cref="MonthSlotStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MonthSlotStyleProperty = DependencyProperty.Register(
            "MonthSlotStyle", typeof(Style), typeof(C1Calendar), new PropertyMetadata(null));

        /// <summary>
        /// Gets or sets a <see cref="T:System.Windows.Style"/> for <see cref="T:C1.Silverlight.C1CalendarPresenter"/>
        /// elements which are the root elements of a visual tree representing a single month.
        /// </summary>
        [C1Category("View")]
        [C1Description("C1Calendar.MonthSlotStyle", "Gets or sets a Style for C1CalendarPresenter elements which are the root elements of a visual tree representing a single month.")]
        public Style MonthSlotStyle
        {
            get { return (Style)GetValue(MonthSlotStyleProperty); }
            set { SetValue(MonthSlotStyleProperty, value); }
        }

        #endregion // MonthSlotStyle

        #region MonthsPanel

        /// <summary>
        /// Identifies the <see cref="MonthsPanel"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MonthsPanelProperty = DependencyProperty.Register(
            "MonthsPanel", typeof(ItemsPanelTemplate), typeof(C1Calendar), 
            new PropertyMetadata(PlatformIndependent.C1LoadXaml<ItemsPanelTemplate>(@"<ItemsPanelTemplate xmlns=""http://schemas.microsoft.com/winfx/2006/xaml/presentation"" xmlns:x=""http://schemas.microsoft.com/winfx/2006/xaml"" xmlns:c1=""clr-namespace:C1.Silverlight;assembly=C1.Silverlight.5"">
	<c1:C1UniformGrid VerticalAlignment=""Top"" HorizontalAlignment=""Left""/>
</ItemsPanelTemplate>"), OnMonthsPanelChanged));

        /// <summary>
        /// Gets or sets an <see cref="T:System.Windows.Controls.ItemsPanelTemplate"/> that defines the panel that lays out elements representing separate months.
        /// </summary>
        [C1Category("View")]
        [C1Description("C1Calendar.MonthsPanel", "Gets or sets an ItemsPanelTemplate that defines the panel that lays out elements representing separate months.")]
        public ItemsPanelTemplate MonthsPanel
        {
            get { return (ItemsPanelTemplate)GetValue(MonthsPanelProperty); }
            set { SetValue(MonthsPanelProperty, value); }
        }

        static void OnMonthsPanelChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((C1Calendar)d).OnMonthsPanelChanged(e);
        }

        /// <summary>
        /// A null panel restores the built-in template. Any other value is used as given and makes
        /// the presenter rebuild its contents.
        /// </summary>
        private void OnMonthsPanelChanged(DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue == null)
            {
                // if the panel property is reset, we should reset the panel to its default value
                SetDefaultPanel();
            }
            else
            {
                // SetDefaultPanel also assigns MonthsPanel and so comes through here;
                // _resettingPanel keeps that internal assignment from marking the panel as
                // user-supplied.
                if (!_resettingPanel)
                {
                    // the user has set a new panel property value
                    // disconnect from calendar-created one
                    _isDefaultPanel = false;
                }
                // Before the template has supplied a presenter there is nothing to redraw, and the
                // new template is picked up when one is attached.
                if (_presenter != null)
                {
                    // replace the current panel contents
                    _presenter.Dirty();
                    _presenter.Update();
                }
            }
        }

        /// <summary>
        /// True for the built-in uniform-grid template and false once a caller assigns a non-null
        /// panel of their own.
        /// </summary>
        internal bool IsDefaultPanel
        {
            get { return _isDefaultPanel; }
        }

        private bool _resettingPanel;

        /// <summary>
        /// The assignment below re-enters OnMonthsPanelChanged with a non-null value, which
        /// refreshes the presenter. The flag is set around it so that pass leaves _isDefaultPanel
        /// alone, and the flag is then set to true explicitly.
        /// </summary>
        private void SetDefaultPanel()
        {
            _resettingPanel = true;
            this.MonthsPanel = PlatformIndependent.C1LoadXaml<ItemsPanelTemplate>(@"
<ItemsPanelTemplate xmlns=""http://schemas.microsoft.com/winfx/2006/xaml/presentation"" xmlns:x=""http://schemas.microsoft.com/winfx/2006/xaml"" xmlns:c1=""clr-namespace:C1.Silverlight;assembly=C1.Silverlight.5"">
	<c1:C1UniformGrid VerticalAlignment=""Top"" HorizontalAlignment=""Left""/>
</ItemsPanelTemplate>");
            _isDefaultPanel = true;
            _resettingPanel = false;
        }

        #endregion // MonthsPanel

        #region MonthWidth

        /// <summary>
        /// Identifies the <see cref="MonthWidth"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MonthWidthProperty =
            DependencyProperty.Register("MonthWidth", typeof(double), typeof(C1Calendar),
            new PropertyMetadata(186.0, OnMonthSizeChanged));

        /// <summary>
        /// Determines a width of each month slot of the calendar.
        /// </summary>
        [C1Category("Layout")]
        [C1Description("C1Calendar.MonthWidth", "Determines a width of each month slot of the calendar.")]
        public double MonthWidth
        {
            get { return (double)GetValue(MonthWidthProperty); }
            set { SetValue(MonthWidthProperty, value); }
        }

        /// <summary>
        /// Shared by MonthWidth and MonthHeight; a size change only updates the presenter and does
        /// not recreate month items.
        /// </summary>
        static void OnMonthSizeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((C1Calendar)d).UpdatePresenter();
        }

        #endregion // MonthWidth

        #region MonthHeight

        /// <summary>
        /// Identifies the <see cref="MonthHeight"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MonthHeightProperty =
            DependencyProperty.Register("MonthHeight", typeof(double), typeof(C1Calendar),
            new PropertyMetadata(163.0, OnMonthSizeChanged));

        /// <summary>
        /// Determines a height of each month slot of the calendar.
        /// </summary>
        [C1Description("C1Calendar.MonthHeight", "Determines a height of each month slot of the calendar.")]
        [C1Category("Layout")]
        public double MonthHeight
        {
            get { return (double)GetValue(MonthHeightProperty); }
            set { SetValue(MonthHeightProperty, value); }
        }

        #endregion // MonthHeight

        #region SelectedDates

        /// <summary>
        /// Identifies the <see cref="SelectedDates"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectedDatesProperty = DependencyProperty.Register(
            "SelectedDates", typeof(DateList), typeof(C1Calendar), new PropertyMetadata(null, OnSelectedDatesChanged));

        /// <summary>
        /// Set while _selectedDates_CollectionChanged runs, because that handler removes dates from
        /// the list it is listening to and would otherwise handle its own notifications.
        /// </summary>
        private bool _updatingSelectionDates;

        /// <summary>
        /// Gets or sets the list of selected dates.
        /// </summary>
        [C1Description("C1Calendar.SelectedDates", "Gets or sets the list of selected dates.")]
        [C1Category("Behavior")]
        [Browsable(false)]
        public DateList SelectedDates
        {
            get { return (DateList)GetValue(SelectedDatesProperty); }
            set { SetValue(SelectedDatesProperty, value); }
        }

        static void OnSelectedDatesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((C1Calendar)d).SelectedDatesChanged(e);
        }

        /// <summary>
        /// Disconnects the listener of the replaced list so its later changes no longer reach this
        /// control, then attaches a listener to the new list. A null new list leaves no listener.
        /// </summary>
        private void SelectedDatesChanged(DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue != null && _selDatesListener != null)
            {
                _selDatesListener.Disconnect();
                _selDatesListener = null;
            }
            if (e.NewValue != null)
            {
                _selDatesListener = WeakCollectionChangedListener.CreateIfNecessary((DateList)e.NewValue, this);
            }
        }

        /// <summary>
        /// Runs after each change notification from SelectedDates. It drops dates outside
        /// MinDate..MaxDate, makes SelectedDate one of the listed dates and repaints or rebuilds
        /// the month items.
        /// </summary>
        private void _selectedDates_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (_updatingSelectionDates)
            {
                return;
            }
            _updatingSelectionDates = true; // forbid re-entrance

            // Looks only at the first element and removes from the front while dates are below
            // MinDate, which fits a list kept in ascending order. Example: [Dec 30, Dec 31, Jan 2]
            // with MinDate Jan 1 becomes [Jan 2].
            if (SelectedDates.Count > 0 && SelectedDates[0] < MinDate)
            {
                for (int i = 0; i < SelectedDates.Count; )
                {
                    if (SelectedDates[i] < MinDate)
                    {
                        SelectedDates.RemoveAt(i);
                    }
                    else
                    {
                        break;
                    }
                }
            }
            // Scans the whole list and removes every date after MaxDate; i advances only when a
            // date is kept, so the element that shifts into a removed slot is checked too.
            if (SelectedDates.Count > 0 && SelectedDates[SelectedDates.Count - 1] > MaxDate)
            {
                for (int i = 0; i < SelectedDates.Count; )
                {
                    if (SelectedDates[i] > MaxDate)
                    {
                        SelectedDates.RemoveAt(i);
                    }
                    else
                    {
                        ++i;
                    }
                }
            }
            
            // Only when no other group change is in progress does this handler claim the initiator
            // role. That role makes SetSelectionToDate return at once when SelectedDate is set
            // below, so the multi-day list is not collapsed to one date.
            if (selectedDateGroupChangeInitiator == null)
            {
                selectedDateGroupChangeInitiator = SelectedDatesProperty;
                if (SelectedDates.Count > 0 && !SelectedDates.Contains(SelectedDate))
                {
                    // the selected date should be from the SelectedDates
                    SelectedDate = SelectedDates[0];
                }
            }
            
            // Runs even when an outer change owns the initiator, so the months are always
            // repainted or moved to show SelectedDate.
            UpdateSelection(SelectedDate);

            // Clears the initiator only if this call set it; an initiator set by an outer caller
            // such as SetCurrentMonth stays in place for that caller to reset.
            if (selectedDateGroupChangeInitiator == SelectedDatesProperty)
            {
                selectedDateGroupChangeInitiator = null;
            }

            _updatingSelectionDates = false;
        }

        #endregion // SelectedDates

        #region BoldedDates

        /// <summary>
        /// Identifies the <see cref="BoldedDates"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty BoldedDatesProperty = DependencyProperty.Register(
            "BoldedDates", typeof(DateList), typeof(C1Calendar), new PropertyMetadata(null, OnBoldedDatesChanged));

        /// <summary>
        /// Gets or sets the list of bolded dates.
        /// </summary>
        [C1Description("C1Calendar.BoldedDates", "Gets or sets the list of bolded dates.")]
        [C1Category("Behavior")]
        [Browsable(false)]
        public DateList BoldedDates
        {
            get { return (DateList)GetValue(BoldedDatesProperty); }
            set { SetValue(BoldedDatesProperty, value); }
        }

        /// <summary>
        /// Any change to the bolded list repaints every month item.
        /// </summary>
        private void _boldedDates_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            RefreshSlots();
        }

        static void OnBoldedDatesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((C1Calendar)d).BoldedDatesChanged(e);
        }

        /// <summary>
        /// Moves the listener from the old list to the new one, as SelectedDatesChanged does, then
        /// repaints.
        /// </summary>
        private void BoldedDatesChanged(DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue != null && _bldDatesListener != null)
            {
                _bldDatesListener.Disconnect();
                _bldDatesListener = null;
            }
            if (e.NewValue != null)
            {
                _bldDatesListener = WeakCollectionChangedListener.CreateIfNecessary((DateList)e.NewValue, this);
            }
            // The constructor assigns BoldedDates before the month-item collections exist and
            // before any presenter exists; this check keeps RefreshSlots from running at that
            // point.
            if (IsInitializedInternal)
            {
                RefreshSlots();
            }
        }

        #endregion // BoldedDates

        #region MaxSelectionCount

        /// <summary>
        /// Identifies the <see cref="MaxSelectionCount"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MaxSelectionCountProperty = DependencyProperty.Register(
            "MaxSelectionCount", typeof(int), typeof(C1Calendar), new PropertyMetadata(1, OnMaxSelectionCountChanged));

        /// <summary>
        /// Gets or sets the maximum number of days that can be selected in the control.
        /// </summary>
        [C1Description("C1Calendar.MaxSelectionCount", "Gets or sets the maximum number of days that can be selected in the control.")]
        [C1Category("Behavior")]
        public int MaxSelectionCount
        {
            get { return (int)GetValue(MaxSelectionCountProperty); }
            set { SetValue(MaxSelectionCountProperty, value); }
        }

        /// <summary>
        /// Shared callback for MaxSelectionCount and SelectionMode. A count below 1 is written back
        /// as 1, which runs this callback again with the valid value before the outer call
        /// continues.
        /// </summary>
        static void OnMaxSelectionCountChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1Calendar calendar = d as C1Calendar;
            if (calendar.MaxSelectionCount < 1)
            {
                calendar.SetValue(MaxSelectionCountProperty, 1);
            }

            // Single mode allows exactly one date whatever MaxSelectionCount says.
            int maxSelectedDates = calendar.SelectionMode == SelectionMode.Single ? 1 : calendar.MaxSelectionCount;
            // trim SelectedDates list
            if (calendar.SelectedDates != null && calendar.SelectedDates.Count > maxSelectedDates)
            {
                // Removes from the end so the earliest entries stay. Example: 5 dates with a limit
                // of 3 removes indexes 4 and 3 and keeps indexes 0 to 2.
                for (int i = calendar.SelectedDates.Count - 1; i > maxSelectedDates - 1; i--)
                {
                    calendar.SelectedDates.RemoveAt(i);
                }
            }
            // Rebuilds with full set to false, so existing month items are kept and repainted with
            // the trimmed selection.
            calendar.RebuildSlots(false);
        }

        private static bool IsValidMaxSelectionCount(object value)
        {
            int val = (int)value;
            return val >= 1;
        }

        #endregion // MaxSelectionCount

        #region DropDownItemCount

        /// <summary>
        /// Identifies the <see cref="DropDownItemCount"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DropDownItemCountProperty = DependencyProperty.Register(
            "DropDownItemCount", typeof(int), typeof(C1Calendar), new PropertyMetadata(7, OnDropDownItemCountChanged));

        /// <summary>
        /// Gets or sets the number of items in dropdown month/year selectors.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1Calendar.DropDownItemCount", "Gets or sets the number of items in dropdown month/year selectors.")]
        public int DropDownItemCount
        {
            get { return (int)GetValue(DropDownItemCountProperty); }
            set { SetValue(DropDownItemCountProperty, value); }
        }

        /// <summary>
        /// Values below 1 are written back as 1, which re-enters this callback; each pass repaints
        /// the month items.
        /// </summary>
        static void OnDropDownItemCountChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1Calendar calendar = d as C1Calendar;
            if (calendar.DropDownItemCount < 1)
            {
                calendar.SetValue(DropDownItemCountProperty, 1);
            }
            calendar.RefreshSlots();
        }

        private static bool IsValidDropDownItemCount(object value)
        {
            int val = (int)value;
            return val >= 1;
        }

        #endregion // DropDownItemCount

        #region SelectionMode

        /// <summary>
        /// Identifies the <see cref="SelectionMode"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectionModeProperty = DependencyProperty.Register(
            "SelectionMode", typeof(SelectionMode), typeof(C1Calendar), new PropertyMetadata(SelectionMode.Extended, OnMaxSelectionCountChanged));

        /// <summary>
        /// Gets or sets the selection behavior for the C1Calendar control.
        /// </summary>
        [C1Description("C1Calendar.SelectionMode", "Gets or sets the selection behavior for the C1Calendar control.")]
        [C1Category("Behavior")]
        public SelectionMode SelectionMode
        {
            get { return (SelectionMode)GetValue(SelectionModeProperty); }
            set { SetValue(SelectionModeProperty, value); }
        }

        #endregion

        #region MonthHeaderBackground

        /// <summary>
        /// Identifies the <see cref="MonthHeaderBackground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MonthHeaderBackgroundProperty = DependencyProperty.Register(
            "MonthHeaderBackground", typeof(Brush), typeof(C1Calendar), new PropertyMetadata(null));

        /// <summary>
        /// Gets or sets a <see cref="Brush"/> object used to color month header.
        /// </summary>
        [C1Category("Brushes")]
        [C1Description("C1Calendar.MonthHeaderBackground", "Gets or sets a Brush object used to color month header.")]
        public Brush MonthHeaderBackground
        {
            get { return (Brush)GetValue(MonthHeaderBackgroundProperty); }
            set { SetValue(MonthHeaderBackgroundProperty, value); }
        }

        #endregion // MonthHeaderBackground

        #region MonthHeaderForeground

        /// <summary>
        /// Identifies the <see cref="MonthHeaderForeground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MonthHeaderForegroundProperty = DependencyProperty.Register(
            "MonthHeaderForeground", typeof(Brush), typeof(C1Calendar), new PropertyMetadata(null));

        /// <summary>
        /// Gets or sets a <see cref="Brush"/> object used to color month header text.
        /// </summary>
        [C1Description("C1Calendar.MonthHeaderForeground", "Gets or sets a Brush object used to color month header text.")]
        [C1Category("Brushes")]
        public Brush MonthHeaderForeground
        {
            get { return (Brush)GetValue(MonthHeaderForegroundProperty); }
            set { SetValue(MonthHeaderForegroundProperty, value); }
        }

        #endregion // MonthHeaderForeground

        #region NavigationButtonBrush

        /// <summary>
        /// Identifies the <see cref="NavigationButtonBrush"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty NavigationButtonBrushProperty = DependencyProperty.Register(
            "NavigationButtonBrush", typeof(Brush), typeof(C1Calendar), new PropertyMetadata(null));

        /// <summary>
        /// Gets or sets a <see cref="Brush"/> object used to color navigation buttons.
        /// </summary>
        [C1Category("Brushes")]
        [C1Description("C1Calendar.NavigationButtonBrush", "Gets or sets a Brush object used to color navigation buttons.")]
        public Brush NavigationButtonBrush
        {
            get { return (Brush)GetValue(NavigationButtonBrushProperty); }
            set { SetValue(NavigationButtonBrushProperty, value); }
        }

        #endregion // NavigationButtonBrush

        #region DaysOfWeekBorderBrush

        /// <summary>
        /// Identifies the <see cref="DaysOfWeekBorderBrush"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DaysOfWeekBorderBrushProperty = DependencyProperty.Register(
            "DaysOfWeekBorderBrush", typeof(Brush), typeof(C1Calendar), new PropertyMetadata(null));

        /// <summary>
        /// Gets or sets a <see cref="Brush"/> object used to underline days of week.
        /// </summary>
        [C1Category("Brushes")]
        [C1Description("C1Calendar.DaysOfWeekBorderBrush", "Gets or sets a Brush object used to underline days of week.")]
        public Brush DaysOfWeekBorderBrush
        {
            get { return (Brush)GetValue(DaysOfWeekBorderBrushProperty); }
            set { SetValue(DaysOfWeekBorderBrushProperty, value); }
        }

        #endregion // DaysOfWeekBorderBrush

        #region SelectedDayBrush

        /// <summary>
        /// Identifies the <see cref="SelectedDayBrush"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectedDayBrushProperty = DependencyProperty.Register(
            "SelectedDayBrush", typeof(Brush), typeof(C1Calendar), new PropertyMetadata(null));

        /// <summary>
        /// Gets or sets a <see cref="Brush"/> object used to highlight selected dates.
        /// </summary>
        [C1Category("Brushes")]
        [C1Description("C1Calendar.SelectedDayBrush", "Gets or sets a Brush object used to highlight selected dates.")]
        public Brush SelectedDayBrush
        {
            get { return (Brush)GetValue(SelectedDayBrushProperty); }
            set { SetValue(SelectedDayBrushProperty, value); }
        }

        #endregion // SelectedDayBrush

        #region TodayBrush

        /// <summary>
        /// Identifies the <see cref="TodayBrush"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TodayBrushProperty = DependencyProperty.Register(
            "TodayBrush", typeof(Brush), typeof(C1Calendar), new PropertyMetadata(null));

        /// <summary>
        /// Gets or sets a <see cref="Brush"/> object used to highlight current date.
        /// </summary>
        [C1Description("C1Calendar.TodayBrush", "Gets or sets a Brush object used to highlight current date.")]
        [C1Category("Brushes")]
        public Brush TodayBrush
        {
            get { return (Brush)GetValue(TodayBrushProperty); }
            set { SetValue(TodayBrushProperty, value); }
        }

        #endregion // TodayBrush

        #region WeekendBrush

        /// <summary>
        /// Identifies the <see cref="WeekendBrush"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty WeekendBrushProperty = DependencyProperty.Register(
            "WeekendBrush", typeof(Brush), typeof(C1Calendar), new PropertyMetadata(null));

        /// <summary>
        /// Gets or sets a <see cref="Brush"/> object used to display weekends.
        /// </summary>
        [C1Category("Brushes")]
        [C1Description("C1Calendar.WeekendBrush", "Gets or sets a Brush object used to display weekends.")]
        public Brush WeekendBrush
        {
            get { return (Brush)GetValue(WeekendBrushProperty); }
            set { SetValue(WeekendBrushProperty, value); }
        }

        #endregion // WeekendBrush

        #region AdjacentMonthDayBrush

        /// <summary>
        /// Identifies the <see cref="AdjacentMonthDayBrush"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty AdjacentMonthDayBrushProperty = DependencyProperty.Register(
            "AdjacentMonthDayBrush", typeof(Brush), typeof(C1Calendar), new PropertyMetadata(null));

        /// <summary>
        /// Gets or sets a <see cref="Brush"/> object used to display adjacent month days.
        /// </summary>
        [C1Description("C1Calendar.AdjacentMonthDayBrush", "Gets or sets a Brush object used to display adjacent month days.")]
        [C1Category("Brushes")]
        public Brush AdjacentMonthDayBrush
        {
            get { return (Brush)GetValue(AdjacentMonthDayBrushProperty); }
            set { SetValue(AdjacentMonthDayBrushProperty, value); }
        }

        #endregion // AdjacentMonthDayBrush

        #region DisabledDayBrush

        /// <summary>
        /// Identifies the <see cref="DisabledDayBrush"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DisabledDayBrushProperty = DependencyProperty.Register(
            "DisabledDayBrush", typeof(Brush), typeof(C1Calendar), new PropertyMetadata(new SolidColorBrush(SystemColors.GrayTextColor)));

        /// <summary>
        /// Gets or sets a <see cref="Brush"/> object used to display disabled days.
        /// </summary>
        [C1Description("C1Calendar.DisabledDayBrush", "Gets or sets a Brush object used to display disabled days.")]
        [C1Category("Brushes")]
        public Brush DisabledDayBrush
        {
            get { return (Brush)GetValue(DisabledDayBrushProperty); }
            set { SetValue(DisabledDayBrushProperty, value); }
        }

        #endregion // DisabledDayBrush

        #region MonthHeaderFontFamily

        /// <summary>
        /// Identifies the <see cref="MonthHeaderFontFamily"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MonthHeaderFontFamilyProperty =
            DependencyProperty.Register("MonthHeaderFontFamily", typeof(FontFamily), typeof(C1Calendar),
            new PropertyMetadata(null));

        /// <summary>
        /// Gets or sets a <see cref="FontFamily"/> object used to display month header text.
        /// </summary>
        [C1Description("C1Calendar.MonthHeaderFontFamily", "Gets or sets a FontFamily object used to display month header text.")]
        [C1Category("Text")]
        public FontFamily MonthHeaderFontFamily
        {
            get { return (FontFamily)GetValue(MonthHeaderFontFamilyProperty); }
            set { SetValue(MonthHeaderFontFamilyProperty, value); }
        }

        #endregion // MonthHeaderFontFamily

        #region MonthHeaderFontSize

        /// <summary>
        /// Identifies the <see cref="MonthHeaderFontSize"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MonthHeaderFontSizeProperty =
            DependencyProperty.Register("MonthHeaderFontSize", typeof(double), typeof(C1Calendar),
            new PropertyMetadata(11.0));

        /// <summary>
        /// Gets or sets a Double value determining month header font size.
        /// </summary>
        [C1Description("C1Calendar.MonthHeaderFontSize", "Gets or sets a Double value determining month header font size.")]
        [C1Category("Text")]
        public double MonthHeaderFontSize
        {
            get { return (double)GetValue(MonthHeaderFontSizeProperty); }
            set { SetValue(MonthHeaderFontSizeProperty, value); }
        }

        #endregion // MonthHeaderFontSize

        #region MonthHeaderFontWeight

        /// <summary>
        /// Identifies the <see cref="MonthHeaderFontWeight"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MonthHeaderFontWeightProperty =
            DependencyProperty.Register("MonthHeaderFontWeight", typeof(FontWeight), typeof(C1Calendar),
            new PropertyMetadata(FontWeights.Normal));

        /// <summary>
        /// Gets or sets a <see cref="FontWeight"/> object used to display month header text.
        /// </summary>
        [C1Description("C1Calendar.MonthHeaderFontWeight", "Gets or sets a FontWeight object used to display month header text.")]
        [C1Category("Text")]
        public FontWeight MonthHeaderFontWeight
        {
            get { return (FontWeight)GetValue(MonthHeaderFontWeightProperty); }
            set { SetValue(MonthHeaderFontWeightProperty, value); }
        }

        #endregion // MonthHeaderFontWeight

        #endregion // Properties

        #region Private fields

        private readonly DeferrableObservableCollection<C1CalendarItem> _calendarItemsBase;
        private readonly ReadOnlyObservableCollection<C1CalendarItem> _calendarItems;
        private DateTime? _anchorDate;
        private bool _settingCurrentMonth;
        private bool _changingTheme;
        private bool _isDefaultPanel = true;
        internal C1CalendarPresenter _presenter;
        private bool _leftButtonDown;
        private WeakCollectionChangedListener _selDatesListener;
        private WeakCollectionChangedListener _bldDatesListener;

        #endregion // Private fields

        #region Commands

        /// <summary>
        /// Identifies the routed command that moves to the previous month.
        /// </summary>
        public static readonly CalviNix PreviousMonthCommand = new CalviNix("PreviousMonth", typeof(C1Calendar));

        /// <summary>
        /// Identifies the routed command that moves to the next month.
        /// </summary>
        public static readonly CalviNix NextMonthCommand = new CalviNix("NextMonth", typeof(C1Calendar));

        /// <summary>
        /// Bound for both navigation commands. The target can be a month item, in which case its
        /// owning calendar is used, or the calendar itself; any other target is ignored.
        /// </summary>
        private static void OnCommand(object target, ExecutedRoutedEventArgs args)
        {
            C1Calendar calendar = null;
            if (target is C1CalendarItem)
            {
                calendar = ((C1CalendarItem)target).C1Calendar;
            }
            else
            {
                calendar = target as C1Calendar;
            }
            if (calendar == null)
            {
                return;
            }
            if (args.Command == PreviousMonthCommand)
            {
                calendar.PreviousMonth();
            }
            else if (args.Command == NextMonthCommand)
            {
                calendar.NextMonth();
            }
        }

        private static void OnCanExecutePrev(object sender, CanExecuteRoutedEventArgs e)
        {
            C1Calendar calendar = sender as C1Calendar;
            if (calendar != null)
            {
                calendar.OnCanExecutePrev(e);
            }
        }

        private static void OnCanExecuteNext(object sender, CanExecuteRoutedEventArgs e)
        {
            C1Calendar calendar = sender as C1Calendar;
            if (calendar != null)
            {
                calendar.OnCanExecuteNext(e);
            }
        }

        /// <summary>
        /// Disables the previous-month command when no month items exist or when the first shown
        /// month is MinDate's month. Only year and month are compared, so the day part of MinDate
        /// does not matter.
        /// </summary>
        private void OnCanExecutePrev(CanExecuteRoutedEventArgs e)
        {
            if (_calendarItems.Count == 0)
            {
                e.CanExecute = false;
                return;
            }
            DateTime tm = _calendarItems[0]._firstMonthDate;
            if (tm.Year == MinDate.Year && tm.Month == MinDate.Month)
            {
                e.CanExecute = false;
            }
            else
            {
                e.CanExecute = true;
            }
        }

        /// <summary>
        /// Mirror of OnCanExecutePrev for the last shown month and MaxDate's month.
        /// </summary>
        private void OnCanExecuteNext(CanExecuteRoutedEventArgs e)
        {
            if (_calendarItems.Count == 0)
            {
                e.CanExecute = false;
                return;
            }
            DateTime tm = _calendarItems[_calendarItems.Count - 1]._firstMonthDate;
            if (tm.Year == MaxDate.Year && tm.Month == MaxDate.Month)
            {
                e.CanExecute = false;
            }
            else
            {
                e.CanExecute = true;
            }
        }

        #endregion // Commands

        #region Object lifecycle
        
        /// <summary>
        /// Class-level bindings give every C1Calendar instance the previous/next command handling
        /// without per-instance setup.
        /// </summary>
        static C1Calendar()
        {
            CommandManager.RegisterClassCommandBinding(typeof(C1Calendar), new CommandBinding(PreviousMonthCommand, OnCommand, OnCanExecutePrev));
            CommandManager.RegisterClassCommandBinding(typeof(C1Calendar), new CommandBinding(NextMonthCommand, OnCommand, OnCanExecuteNext));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1Calendar"/> class.
        /// </summary>
        public C1Calendar()
        {
            // Order matters here: the two DateList assignments run their change callbacks before
            // the item collections are created. This works only because those callbacks skip slot
            // work while _presenter is null.
            DefaultStyleKey = typeof(C1Calendar);
            InvalidateCalendarHelper();
            InvalidateTheme();
            BoldedDates = new DateList();
            SelectedDates = new DateList();
            _calendarItemsBase = new DeferrableObservableCollection<C1CalendarItem>();
            _calendarItems = new ReadOnlyObservableCollection<C1CalendarItem>(_calendarItemsBase);
        }

        /// <summary>
        /// The control counts as initialized only after a presenter has been assigned to
        /// _presenter. Every method that reads month items checks this first.
        /// </summary>
        internal override bool IsInitializedInternal
        {
            get { return _presenter != null; }
        }

        /// <inheritdoc/>
        protected override void Calendar_Loaded(object sender, RoutedEventArgs e)
        {
            // If the app never set SelectedDate and the list is still empty, SetSelectionToDate
            // seeds SelectedDates with the current SelectedDate. A selection supplied by the app
            // is left alone.
            InvalidateCalendarHelper();
            InvalidateTheme();
            if (ReadLocalValue(SelectedDateProperty) == DependencyProperty.UnsetValue &&
                SelectedDates != null && SelectedDates.Count == 0)
            {
                SetSelectionToDate();
            }
        }

        #endregion // Object lifecycle

        #region Public methods

        /// <summary>
        /// Moves to the previous month.
        /// </summary>
        public void PreviousMonth()
        {
            // Does nothing when the current Year and Month already equal MinDate's; otherwise all
            // shown months move back by one.
            if (Year == MinDate.Year && Month == MinDate.Month)
            {
                return;
            }
            SetCurrentMonth(-1);
        }

        /// <summary>
        /// Moves to the next month.
        /// </summary>
        public void NextMonth()
        {
            // Does nothing at MaxDate's month; otherwise all shown months move forward by one.
            if (Year == MaxDate.Year && Month == MaxDate.Month)
            {
                return;
            }
            SetCurrentMonth(1);
        }

        /// <summary>
        /// Sets the <see cref="C1Calendar"/> to current date.
        /// </summary>
        public void Today()
        {
            // Select clamps today to MinDate..MaxDate, so when today is outside the range the
            // nearest bound is selected instead.
            _anchorDate = DateTime.Today;
            Select(_anchorDate.Value, SelectionCommand.Select, 1);
        }
        #endregion // Public methods

        #region Internal methods

        internal ReadOnlyObservableCollection<C1CalendarItem> CalendarItems
        {
            get { return _calendarItems; }
        }

        // sets the GenerateAdjacentPreviousMonthDays/GenerateAdjacentNextMonthDays properties
        // of child calendar items depending on the GenerateAdjacentMonthDays property value
        private void ApplyAdjacentMonthDays()
        {
            // Only the first item shows days of the previous month and only the last shows days of
            // the next month, so adjacent days never appear twice between two neighbouring months.
            // Example: with 3 items, item 0 gets previous only, item 2 gets next only and item 1
            // gets neither; a single item gets both.
            bool adj = GenerateAdjacentMonthDays;
            int count = _calendarItemsBase.Count;
            for (int i = 0; i < count; i++)
            {
                var calendarItem = _calendarItemsBase[i];
                calendarItem.GenerateAdjacentPreviousMonthDays = adj && i == 0;
                calendarItem.GenerateAdjacentNextMonthDays = adj && i == count - 1;
            }
        }

        /// <summary>
        /// Shifts the shown months by the increment. If SelectedDate then falls outside them,
        /// Year/Month move too and the selection is carried along. Focus is set after that.
        /// </summary>
        internal void SetCurrentMonth(int increment)
        {
            if (!IsInitializedInternal)
            {
                return;
            }

            // UpdateSlots moves the items first, so the range test below uses the new first and
            // last shown dates.
            UpdateSlots(increment);

            if (SelectedDate > _calendarItems[_calendarItems.Count - 1]._lastMonthDate ||
                SelectedDate < _calendarItems[0]._firstMonthDate)
            {
                // Wraps the month into 1..12 and carries into the year. Example: December plus 1
                // gives m = 13, so month 1 of the next year; January minus 1 gives m = 0, so month
                // 12 of the previous year.
                int m = Month + increment;
                int y = Year;
                while (m > 12)
                {
                    m -= 12;
                    y++;
                }
                while (m < 1)
                {
                    m += 12;
                    y--;
                }
                // While Year and Month are written, _settingCurrentMonth makes SetSelectionToDate
                // return immediately, so the two writes do not replace the selection.
                _settingCurrentMonth = true;
                Year = y;
                Month = m;
                _settingCurrentMonth = false;
                
                // Marks the month change as the initiator of the selection update, so
                // SetSelectionToDate and the list handler do not take that role while
                // MoveSelection shifts SelectedDates.
                selectedDateGroupChangeInitiator = MonthProperty;
                SetSelectionToDate();
                selectedDateGroupChangeInitiator = null;
                MoveSelection(increment);
                // The anchor follows SelectedDate after the selection has been moved.
                _anchorDate = SelectedDate;
            }

            // Focus is set through C1BeginInvoke rather than directly, so it happens after the
            // current refresh of the month items.
            PlatformIndependent.C1BeginInvoke(this, () =>
            {
                SetFocusToDay(SelectedDate);
            });
        }

        /// <summary>
        /// Gives month item i a range that leaves room for its neighbours: MinDate moved forward i
        /// months and MaxDate moved back (MonthCount - 1 - i) months. Example: 3 months and a range
        /// of Jan 1 to Dec 31 give item 1 the range Feb 1 to Nov 30. Items not in the collection
        /// are left unchanged.
        /// </summary>
        internal void UpdateMinMaxDateForMonthCalendar(C1CalendarItem cal)
        {
            if (_calendarItems.Contains(cal))
            {
                int itemIndex = _calendarItems.IndexOf(cal);
                cal.MinDate = MinDate.AddMonths(itemIndex);
                DateTime max = MaxDate.AddMonths(itemIndex - MonthCount + 1);
                // When the range is shorter than MonthCount the computed maximum can fall before
                // the minimum; the maximum is then raised to the minimum.
                cal.MaxDate = max > cal.MinDate ? max : cal.MinDate;
            }
        }

        #endregion // Internal methods

        #region Private methods

        /// <summary>
        /// Passes true to each month item, the same argument RebuildSlots and property changes use,
        /// whereas UpdateSelection passes false.
        /// </summary>
        private void RefreshSlots()
        {
            int count = _calendarItems.Count;
            for (int i = 0; i < count; i++)
            {
                var item = _calendarItems[i];
                item.RefreshSlots(true);
            }
        }

        /// <summary>
        /// Asks each item's presenter in turn and stops at the first one that reports it took focus
        /// for the day; items without a presenter are skipped.
        /// </summary>
        private void SetFocusToDay(DateTime day)
        {
            int count = _calendarItems.Count;
            for (int i = 0; i < count; i++)
            {
                var presenter = _calendarItems[i]._presenter;
                if (presenter != null && presenter.SetFocusToDay(day))
                {
                    break;
                }
            }
        }

        private void UpdatePresenter()
        {
            if (_presenter != null)
            {
                _presenter.Update();
            }
        }

        #endregion // Private methods

        #region Overridden methods

        /// <inheritdoc/>
        protected override void OnMaxDateChanged(DependencyPropertyChangedEventArgs e)
        {
            // MonthCount is clamped to the new range before the base handler runs. SelectedDate is
            // then pulled back inside the range, the items are rebuilt, and the command state is
            // re-queried so the navigation buttons reflect the new limits.
            InvalidateMonthCount();
            base.OnMaxDateChanged(e);
            if (SelectedDate > MaxDate)
            {
                SetValue(SelectedDateProperty, MaxDate);
            }
            RebuildSlots(false);
            // Prev/next availability depends on MaxDate, so command bindings must re-evaluate
            // CanExecute.
            CommandManager.InvalidateRequerySuggested();
        }

        /// <inheritdoc/>
        protected override void OnMinDateChanged(DependencyPropertyChangedEventArgs e)
        {
            // Same sequence as OnMaxDateChanged, with SelectedDate raised to MinDate when it falls
            // below it.
            InvalidateMonthCount();
            base.OnMinDateChanged(e);
            if (SelectedDate < MinDate)
            {
                SetValue(SelectedDateProperty, MinDate);
            }
            RebuildSlots(false);
            CommandManager.InvalidateRequerySuggested();
        }

        /// <inheritdoc/>
        protected override void RefreshTheme(ResourceDictionary oldTheme, ResourceDictionary newTheme)
        {
            // _changingTheme blocks re-entrance if clearing the style causes another theme
            // refresh. Only a Style that has no local value is cleared, so a Style set by the app
            // stays in place.
            if (_changingTheme)
            {
                return;
            }
            _changingTheme = true;
            if (ReadLocalValue(StyleProperty) == DependencyProperty.UnsetValue)
            {
                ClearValue(StyleProperty);
            }
            _changingTheme = false;
        }

        /// <summary>
        /// Invoked whenever application code or internal processes (such as a rebuilding layout pass) call
        /// <see cref="M:System.Windows.Controls.Control.ApplyTemplate"/>. In simplest terms, this means the method is called
        /// just before a UI element displays in an application. For more information, see Remarks.
        /// </summary>
        public override void OnApplyTemplate()
        {
            // The old presenter is detached before the new template is applied, so it stops
            // working against this calendar once its template is replaced.
            if (_presenter != null)
            {
                _presenter.DetachFromCalendar(this);
            }
            InvalidateCalendarHelper();
            base.OnApplyTemplate();
        }

        /// <summary>
        /// With full false, existing items up to MonthCount are kept and only extras are disposed;
        /// with full true, every item is disposed and recreated. Example: 3 items and MonthCount 2
        /// remove one item when full is false, but remove three and add two when full is true.
        /// UpdateSlots then places the items.
        /// </summary>
        internal override void RebuildSlots(bool full)
        {
            if (!IsInitializedInternal)
            {
                return;
            }
            // This local copy hides the property for the rest of the method.
            int MonthCount = this.MonthCount;
            int n = full ? 0 : MonthCount;
            // Walks backwards so RemoveAt does not shift an unchecked item into the index just
            // checked.
            for (int i = _calendarItemsBase.Count - 1; i >= 0; --i)
            {
                if (_calendarItemsBase[i].IsDisposed)
                {
                    _calendarItemsBase.RemoveAt(i);
                }
            }
            while (_calendarItemsBase.Count > n)
            {
                int last = _calendarItemsBase.Count - 1;
                _calendarItemsBase[last].Dispose();
                _calendarItemsBase.RemoveAt(last);
            }
            // New items start with no first-month date, which makes UpdateSlots fall back to Year
            // and Month when item 0 is new.
            while (_calendarItemsBase.Count < MonthCount)
            {
                _calendarItemsBase.Add(new C1CalendarItem(this));
            }
            UpdateSlots(0);
        }

        /// <summary>
        /// Picks the first shown month, moves it by the increment, keeps the whole window inside
        /// MinDate's and MaxDate's months, then gives the items consecutive months. Item 0 is read,
        /// so at least one item must exist.
        /// </summary>
        private void UpdateSlots(int increment)
        {
            int MonthCount = _calendarItemsBase.Count;
            // DateTime.MinValue marks an item that has never been placed, so a freshly built set
            // starts from the calendar's Year and Month and a kept set starts from where it
            // already is.
            DateTime value = _calendarItemsBase[0]._firstMonthDate == DateTime.MinValue
                                 ? new DateTime(Year, Month, 1)
                                 : _calendarItemsBase[0]._firstMonthDate;
            value = value.AddMonths(increment);
            DateTime a = new DateTime(MinDate.Year, MinDate.Month, 1);
            DateTime b = value.AddMonths(MonthCount - 1);
            DateTime d = new DateTime(MaxDate.Year, MaxDate.Month, 1);
            // Keeps the window inside the range. Example: 3 months, MaxDate in June 2021 and a
            // start of May 2021 give a last month of July, past June, so the start becomes June
            // minus 2 months, which is April 2021. A start before MinDate's month is raised to
            // that month.
            if (b > d)
            {
                value = d.AddMonths(1 - MonthCount);
            }
            else if (value < a)
            {
                value = a;
            }
            int theYear = value.Year;
            int theMonth = value.Month;
            for (int i = 0; i < MonthCount; i++)
            {
                C1CalendarItem calendarItem = _calendarItemsBase[i];
                calendarItem.Year = theYear;
                calendarItem.Month = theMonth;
                // Steps to the next calendar month for the next item and rolls December over to
                // January of the following year.
                if (theMonth == 12)
                {
                    theMonth = 1;
                    theYear++;
                }
                else
                {
                    theMonth++;
                }
            }
            // After the months are set, the adjacent-day flags are reapplied for the new first and
            // last items, every item is repainted, any open selection batch is closed, and the
            // presenter is updated.
            ApplyAdjacentMonthDays();
            RefreshSlots();
            FinishSelection();
            UpdatePresenter();
        }

        /// <summary>
        /// Ends a mouse drag and closes an open SelectedDates batch. Called on mouse-up, on Shift
        /// key-up in Extended mode and after every UpdateSlots.
        /// </summary>
        private void FinishSelection()
        {
            _leftButtonDown = false;
            if (SelectedDates != null && SelectedDates.InUpdate)
            {
                SelectedDates.EndUpdate();
            }
        }

        /// <summary>
        /// Ctrl or Multiple mode toggles the clicked range, Shift in Extended mode extends from
        /// SelectedDate, and otherwise the range replaces the selection. The batch opened here
        /// stays open until FinishSelection, so mouse-move extensions during the drag become part
        /// of that same batch.
        /// </summary>
        internal void DoMouseLeftButtonDown(DateTime date, int daysNumber)
        {
            _anchorDate = date;
            _leftButtonDown = true;
            SelectionCommand cmd = SelectionCommand.Select;
            if (KeyboardUtil.Ctrl || SelectionMode == SelectionMode.Multiple)
            {
                cmd = SelectionCommand.Toggle;
            }
            else if (SelectionMode == SelectionMode.Extended && KeyboardUtil.Shift)
            {
                cmd = SelectionCommand.Extend;
            }

            if (!SelectedDates.InUpdate)
            {
                SelectedDates.BeginUpdate();
            }

            Select(date, cmd, daysNumber);
        }

        /// <inheritdoc/>
        protected override void OnKeyUp(KeyEventArgs e)
        {
            // Releasing Shift ends a keyboard range selection, whose batch HandleKeyboardSelection
            // opened when Shift was held.
            if (SelectionMode == SelectionMode.Extended && e.Key == Key.Shift)
            {
                // finish multiple date selecting
                FinishSelection();
            }
            base.OnKeyUp(e);
        }

        /// <summary>
        /// The Apple modifier counts as Ctrl, so Command-click and Command-arrow toggle like Ctrl
        /// on other platforms.
        /// </summary>
        private static void GetMetaKeyState(out bool ctrl, out bool shift)
        {
            ctrl = (Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control;
            ctrl = ctrl | (Keyboard.Modifiers & ModifierKeys.Apple) == ModifierKeys.Apple;
            shift = (Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift;
        }

        // swaps the Left and Right keys for right-to-left layouts
        private static Key GetLogicalKey(FlowDirection flowDirection, Key originalKey)
        {
            Key logicalKey = originalKey;
            if (flowDirection == FlowDirection.RightToLeft)
            {
                switch (originalKey)
                {
                    case Key.Left:
                        logicalKey = Key.Right;
                        break;
                    case Key.Right:
                        logicalKey = Key.Left;
                        break;
                }
            }
            return logicalKey;
        }

        /// <summary>
        /// Moves and selects from the focused day slot. Shift extends and Ctrl toggles; when both
        /// are held, Ctrl wins because it is checked last.
        /// </summary>
        internal void HandleKeyboardSelection(DaySlot slot, KeyEventArgs e)
        {
            // Keys on an empty slot are marked handled and do nothing.
            if (slot.Empty)
            {
                e.Handled = true;
                return;
            }
            DateTime day = slot.Date.Value;
            SelectionCommand cmd = SelectionCommand.Select;
            bool ctrl, shift;
            GetMetaKeyState(out ctrl, out shift);
            if (shift)
            {
                cmd = SelectionCommand.Extend;
            }
            if (ctrl)
            {
                cmd = SelectionCommand.Toggle;
            }
            switch (GetLogicalKey(FlowDirection, e.Key))
            {
                case Key.Up:
                    day = day.AddDays(-7);
                    e.Handled = true;
                    break;
                case Key.Down:
                    day = day.AddDays(7);
                    e.Handled = true;
                    break;
                case Key.Home:
                    day = DateTime.Today;
                    e.Handled = true;
                    break;
                // Page keys change the shown month and return before any date is selected.
                case Key.PageDown:
                    NextMonth();
                    e.Handled = true;
                    return;
                case Key.PageUp:
                    PreviousMonth();
                    e.Handled = true;
                    return;
                // End is marked handled but changes nothing.
                case Key.End:
                    e.Handled = true;
                    return;
                case Key.Left:
                    day = day.AddDays(-1);
                    e.Handled = true;
                    break;
                case Key.Right:
                    day = day.AddDays(1);
                    e.Handled = true;
                    break;
            }
            // Keys not listed above leave Handled false, so nothing is selected and the key
            // continues to other handlers.
            if (e.Handled)
            {
                // A Shift-held batch stays open across key presses and is closed on Shift key-up
                // through OnKeyUp.
                if (shift && !SelectedDates.InUpdate)
                {
                    SelectedDates.BeginUpdate();
                }
                Select(day, cmd, 1);
                PlatformIndependent.C1BeginInvoke(this, () =>
                {
                    SetFocusToDay(day);
                });
                UpdatePresenter();
            }
        }

        /// <inheritdoc />
        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            FinishSelection();
            base.OnMouseLeftButtonUp(e);
        }

        /// <summary>
        /// Applies a selection command to daysNumber consecutive days starting at day. The range is
        /// first clipped to MinDate..MaxDate and to the selection limit, then the Toggle branch or
        /// the Select/Extend branch rewrites SelectedDates.
        /// </summary>
        private void Select(DateTime day, SelectionCommand cmd, int daysNumber)
        {
            bool shouldRollback = false;
            // Last day of the requested range, taken before any clipping.
            DateTime maxSelectedDay = day.AddDays(daysNumber - 1);

            // A range that starts before MinDate is cut to start at MinDate. Example: day Dec 29,
            // 7 days and MinDate Jan 1 give a last day of Jan 4, so daysNumber becomes 3 + 1 = 4
            // from Jan 1. A range ending on or before MinDate shrinks to MinDate alone.
            if (day < MinDate)
            {
                if (maxSelectedDay <= MinDate)
                {
                    daysNumber = 1;
                }
                else
                {
                    daysNumber = (int)((TimeSpan)(maxSelectedDay - MinDate.Date)).TotalDays + 1;
                }
                day = MinDate.Date;
            }
            else if (day > MaxDate)
            {
                // let day be a max date
                day = MaxDate.Date;
            }
            // A range that runs past MaxDate is shortened. Example: day Dec 29, 7 days and MaxDate
            // Dec 31 give daysNumber = 2 + 1 = 3.
            if (maxSelectedDay > MaxDate)
            {
                // let days be as many as possible
                daysNumber = (int)((TimeSpan)(MaxDate.Date - day)).TotalDays + 1;
            }

            // With a limit of one date, Toggle and Extend would make no sense, so every command
            // becomes Select.
            int maxSelectedDates = SelectionMode == SelectionMode.Single ? 1 : MaxSelectionCount;
            // in single selection mode we can select a day only with the Select command
            if (maxSelectedDates == 1)
            {
                cmd = SelectionCommand.Select;
            }

            DateList selectedDates = SelectedDates;
            // Example: a 7-day week-number click with MaxSelectionCount 5 selects only 5 days.
            if (maxSelectedDates < daysNumber)
            {
                daysNumber = maxSelectedDates;
            }

            // Toggle opens its own batch when none is open and records that in shouldRollback, so
            // the batch can be closed at the end of this method.
            if (cmd == SelectionCommand.Toggle)
            {
                if (!selectedDates.InUpdate)
                {
                    shouldRollback = true;
                    selectedDates.BeginUpdate();
                }

                bool unselect = selectedDates.Contains(day);
                // A partly selected range is completed rather than cleared. Example: 7 days with 3
                // already selected gives hits = 3, so the missing days are added; if all 7 are
                // selected, all 7 are removed.
                if (unselect && daysNumber > 1)
                {
                    // if one from the selected date range is not selected, select the day
                    int hits = 0;
                    for (int i = 0; i < daysNumber; i++)
                    {
                        if (selectedDates.Contains(day.AddDays(i)))
                        {
                            hits++;
                        }
                    }
                    if (hits > 0 && hits < daysNumber)
                    {
                        unselect = false;
                    }
                }

                if (unselect)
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
                        // Adding stops once the list holds the maximum, so toggling on more days
                        // than allowed selects only the first ones that fit.
                        if (selectedDates.Count == maxSelectedDates)
                        {
                            break;
                        }
                        DateTime selectedDay = day.AddDays(i);
                        if (!selectedDates.Contains(selectedDay))
                        {
                            selectedDates.Add(selectedDay);
                        }
                    }
                }
            }

            // Select makes the range the whole selection with day as SelectedDate. Extend keeps
            // SelectedDate as the anchor and spans from the earlier to the later end.
            if (cmd == SelectionCommand.Select || cmd == SelectionCommand.Extend)
            {
                DateTime minSelectedDay = day;
                maxSelectedDay = day.AddDays(daysNumber - 1);
                if (cmd == SelectionCommand.Extend)
                {
                    // Example with daysNumber 1 and SelectedDate Mar 5: extending to Mar 10 gives
                    // Mar 5 to Mar 10, 6 days, and extending to Mar 2 gives Mar 2 to Mar 5, 4
                    // days.
                    if (SelectedDate < day)
                    {
                        minSelectedDay = SelectedDate;
                    }
                    else if (maxSelectedDay < SelectedDate.AddDays(daysNumber - 1))
                    {
                        maxSelectedDay = SelectedDate.AddDays(daysNumber - 1);
                    }
                }
                else if (SelectedDate != day)
                {
                    // the SelectedDate should remain the same if the Extend command was called
                    SelectedDate = day;
                }

                // Recounts the days because Extend can widen the span beyond the clipped
                // daysNumber.
                daysNumber = maxSelectedDay.Subtract(minSelectedDay).Days + 1;

                // Rewrites the list only when its count, first date or last date differ. If the
                // count differs, the check stops there, so selectedDates[daysNumber - 1] is read
                // only when the list holds exactly daysNumber entries.
                bool change = daysNumber != selectedDates.Count || minSelectedDay != selectedDates[0] || maxSelectedDay != selectedDates[daysNumber - 1];
                if (change)
                {
                    if (!selectedDates.InUpdate)
                    {
                        shouldRollback = true;
                        selectedDates.BeginUpdate();
                    }
                    // Inserts in ascending order up to the limit, which keeps the list sorted the
                    // way the list handler's front-only MinDate check expects.
                    selectedDates.Clear();
                    for (int i = 0; i < daysNumber; i++)
                    {
                        if (selectedDates.Count == maxSelectedDates)
                        {
                            break;
                        }
                        selectedDates.Insert(i, minSelectedDay.AddDays(i));
                    }
                }
            }

            // A batch opened in this call is closed right away unless a mouse drag is in progress,
            // in which case FinishSelection closes it later. Otherwise the months are repainted
            // directly.
            if (!_leftButtonDown && shouldRollback)
            {
                selectedDates.EndUpdate();
            }
            else
            {
                UpdateSelection(SelectedDate);
            }
        }

        /// <summary>
        /// When newDate lies outside the shown months, all items are rebuilt; the new items are
        /// unplaced, so UpdateSlots starts from Year and Month. Otherwise each item is repainted.
        /// MonthCount is used as the item count here.
        /// </summary>
        private void UpdateSelection(DateTime newDate)
        {
            if (IsInitializedInternal)
            {
                int sz = MonthCount;
                if (newDate < _calendarItems[0]._firstMonthDate || newDate > _calendarItems[sz - 1]._lastMonthDate)
                {
                    this.RebuildSlots(true);
                }
                else
                {
                    for (int i = 0; i < sz; i++)
                    {
                        _calendarItems[i].RefreshSlots(false);
                    }
                }
            }
        }

        // moves all selected dates by the increment and keeps them selected as well
        private void MoveSelection(int increment)
        {
            if (SelectedDates == null || SelectedDates.Count == 0)
            {
                return;
            }

            // The first list entry serves as the start of the selection.
            DateTime toSelect = SelectedDates[0];
            if (increment == 0)
            {
                return;
            }

            bool update = false;
            if (!SelectedDates.InUpdate)
            {
                update = true;
                SelectedDates.BeginUpdate();
            }
            // Despite the names, these hold the first day of the first shown month and the last
            // day of the last shown month. Example: showing March and April 2021 gives Mar 1 and
            // Apr 30.
            DateTime firstDayOfWeek = _calendarItems[0]._firstMonthDate;
            DateTime lastDayOfWeek = _calendarItems[_calendarItems.Count - 1]._firstMonthDate.AddMonths(1).AddDays(-1);

            // move only whole weeks
            if (SelectedDates.IsFullWeek(CalendarHelper.WeekStart))
            {
                // A week that already starts on the first shown day is left where it is, and the
                // method returns here.
                if (toSelect == firstDayOfWeek)
                {
                    return;
                }

                int maxIncrement = 0;
                if (toSelect < firstDayOfWeek)
                {
                    // Example for a week before the shown month: toSelect Feb 22 2021 while March
                    // 2021 is shown. From Feb 1 to Mar 1 is 28 days, already a multiple of 7, and
                    // Feb 22 + 28 is Mar 22, which is not in February, so the week moves to Mar
                    // 22.
                    maxIncrement = (int)(firstDayOfWeek - new DateTime(toSelect.Year, toSelect.Month, 1)).TotalDays;
                    maxIncrement -= maxIncrement % 7; // floor to DayOfWeek
                    DateTime floor = toSelect.AddDays(maxIncrement);
                    if (floor.Month == toSelect.Month)
                    {
                        maxIncrement += 7; // adjacent previous month days aren't in the list
                    }
                }
                else if (SelectedDates[SelectedDates.Count - 1] > lastDayOfWeek)
                {
                    if (_calendarItems.Count == 1)
                    {
                        // With a single item, the offset is the gap from the start of toSelect's
                        // month back to the start of the shown month, which is negative here.
                        maxIncrement = (int)(firstDayOfWeek - new DateTime(toSelect.Year, toSelect.Month, 1)).TotalDays; // hack
                    }
                    else
                    {
                        DateTime lastSelected = SelectedDates[SelectedDates.Count - 1];
                        maxIncrement = (int)(lastDayOfWeek - new DateTime(lastSelected.Year, lastSelected.Month, 1).AddMonths(1)).TotalDays;
                    }
                    // In C# the remainder keeps the sign of a negative number. Example: showing
                    // Feb 2021 with the week Mar 1 to 7 selected and increment -1 gives -28, then
                    // -28 - (0 + 7) = -35. Mar 1 - 35 is Jan 25, not February, so 7 is added back
                    // and the week moves by -28 to Feb 1.
                    maxIncrement -= maxIncrement % 7 + 7; // represents the last week in the month
                    if ((toSelect.AddDays(maxIncrement)).Month != toSelect.AddMonths(increment).Month)
                    {
                        maxIncrement += 7; // adjacent next month days aren't in the list
                    }
                }
                // Every selected date moves by the same number of days, so the week keeps its
                // length and weekday order.
                for (int i = 0; i < SelectedDates.Count; i++)
                {
                    SelectedDates[i] = SelectedDates[i].AddDays(maxIncrement);
                }
            }
            else // move only dates that are out of the month's bounds
            {
                // A selection that is not a whole week moves only when its first date is outside
                // the shown months. The first date moves by the increment in months and the rest
                // follow as consecutive days. Example: [Mar 30, Mar 31] moving forward by 1
                // becomes [Apr 30, May 1].
                if (toSelect < firstDayOfWeek || toSelect > lastDayOfWeek)
                {
                    SelectedDates[0] = toSelect.AddMonths(increment);
                    for (int i = 1; i < SelectedDates.Count; i++)
                    {
                        SelectedDates[i] = SelectedDates[0].AddDays(i);
                    }
                }
            }

            // Closes the batch only if this method opened it, so an outer batch stays under its
            // owner's control.
            if (update)
            {
                SelectedDates.EndUpdate();
            }
        }

        /// <inheritdoc/>
        protected override void SetSelectionToDate()
        {
            // Skipped while Year and Month are being written, or while the selection list, the
            // month or the year is driving a group change, so a multi-day selection is not
            // collapsed by those updates.
            if (_settingCurrentMonth)
            {
                return;
            }
            if (selectedDateGroupChangeInitiator == SelectedDatesProperty ||
                selectedDateGroupChangeInitiator == MonthProperty ||
                selectedDateGroupChangeInitiator == YearProperty)
            {
                return;
            }
            if (SelectedDates != null)
            {
                // Rewrites the list only when it is not already exactly SelectedDate, which avoids
                // a needless notification when nothing would change.
                if (SelectedDates.Count != 1 || (SelectedDates.Count == 1 && !SelectedDates.Contains(SelectedDate)))
                {
                    bool change = false;
                    // The Clear and Add happen inside a batch opened here unless one is already
                    // open, so listeners see one change instead of two.
                    if (!SelectedDates.InUpdate)
                    {
                        SelectedDates.BeginUpdate();
                        change = true;
                    }
                    SelectedDates.Clear();
                    SelectedDates.Add(SelectedDate);
                    if (change)
                    {
                        SelectedDates.EndUpdate();
                    }
                }
            }
        }

        /// <inheritdoc/>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            // Drag extension works only with the left button held after a day click, without Ctrl,
            // and outside Multiple mode, since toggle-style selection has no range to extend.
            if (!KeyboardUtil.Ctrl && SelectionMode != SelectionMode.Multiple && _leftButtonDown)
            {
                // The pointer position is taken relative to the application's root visual and
                // hit-tested against this control's elements. The loop looks for content
                // presenters whose DataContext is a slot.
                Point p = e.GetPosition(Application.Current.RootVisual);
                IEnumerable<UIElement> list = this.HitTest(p);
                foreach (UIElement ui in list)
                {
                    ContentPresenter content = ui as ContentPresenter;
                    if (content != null)
                    {
                        DaySlot slot = content.DataContext as DaySlot;
                        if (slot != null)
                        {
                            // Empty cells and adjacent-month days are ignored; the first real day
                            // under the pointer extends the selection by one day, and the loop
                            // stops there.
                            if (!slot.Empty && !slot.IsAdjacent)
                            {
                                Select(slot.Date.Value, SelectionCommand.Extend, 1);
                                break;
                            }
                        }
                        else
                        {
                            // WeekNumberSlot
                            WeekNumberSlot wns = content.DataContext as WeekNumberSlot;
                            if (wns != null)
                            {
                                if (!wns.IsEmpty)
                                {
                                    // A week-number cell extends by the 7 days starting at its
                                    // Date, subject to the same clipping in Select.
                                    Select(wns.Date, SelectionCommand.Extend, 7);
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            base.OnMouseMove(e);
        }

        #endregion // Overridden methods
        
        /// <summary>
        /// Both lists report through this one listener, so the sender is matched against each list
        /// to choose a handler. Notifications that arrive before a presenter exists are dropped,
        /// because month items may not exist yet.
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
            }
            return;
        }
    }
}
