using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Collections.Specialized;
using C1.Util.Localization;

namespace C1.WPF.Schedule
{
    partial class C1Calendar
    {
        #region ** dependency properties

        #region GenerateAdjacentMonthDays

        /// <summary>
        /// Gets or sets a value determining whether adjacent month days should be displayed in the calendar.
        /// </summary>
        [C1Description("C1Calendar.GenerateAdjacentMonthDays", "Determines whether the previous and next month days should be displayed.")]
        [C1Category("Behavior")]
        public bool GenerateAdjacentMonthDays
        {
            get { return (bool)GetValue(GenerateAdjacentMonthDaysProperty); }
            set { SetValue(GenerateAdjacentMonthDaysProperty, value); }
        }

        private static void OnGenerateAdjacentMonthDaysChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var instance = (C1Calendar)d;
            // Only the first month item shows days from the previous month and only the last shows
            // days from the next month. Months in between never repeat their neighbours' days.
            instance.ApplyAdjacentMonthDays();
        }

        #endregion

        #region ShowWeekNumbers

        public bool ShowWeekNumbers
        {
            get { return (bool)GetValue(ShowWeekNumbersProperty); }
            set { SetValue(ShowWeekNumbersProperty, value); }
        }

        #endregion

        #region MonthCount

		/// <summary>
		/// Gets or sets a number of months currently represented by the calendar.
		/// </summary>
        [C1Category("Layout")]
        [C1Description("C1Calendar.MonthCount", "Gets or sets a number of months currently represented by the calendar.")]
        public int MonthCount
        {
            // The value read here is already limited by CoerceMonthCount, so it may be lower than
            // the one set.
            get { return (int)GetValue(MonthCountProperty); }
            set { SetValue(MonthCountProperty, value); }
        }

        private static void OnMonthCountChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var instance = (C1Calendar)d;
            if (instance.InvalidateMonthCount())
            {
                // Passing false keeps existing month items up to the new count. Extra items are
                // disposed from the end and new ones are appended.
                instance.RebuildSlots(false);
            }
        }

        private static object CoerceMonthCount(DependencyObject d, object baseValue)
        {
			// Coercion can run before the instance is fully constructed. It then reads MinDate and
			// MaxDate as they are at that moment.
			var instance = d as C1Calendar;
            return instance.InvalidateMonthCount((int)baseValue);
        }
		private int InvalidateMonthCount(int baseValue)
		{
			// Number of whole calendar months from MinDate's month to MaxDate's month, both
			// included. For example, MinDate in Nov 2023 and MaxDate in Feb 2024 give 12*1 + 2 + 1
			// - 11 = 4, so MonthCount can never show more months than the allowed range spans.
			int months = 12 * (this.MaxDate.Year - this.MinDate.Year) + this.MaxDate.Month + 1 - this.MinDate.Month;
			// The requested count is only lowered here, never raised. Values below one pass
			// through, because this callback only applies the upper bound.
			return Math.Min(baseValue, months);
		}

		private bool InvalidateMonthCount()
		{
			// Re-runs CoerceMonthCount against the current MinDate and MaxDate, so the effective
			// value follows range changes without touching the local value.
			this.InvalidateProperty(MonthCountProperty);
			// Always true. OnMonthCountChanged therefore always rebuilds the month items after a
			// count change.
			return true;
		}

        #endregion

        #region MonthCalendarStyle

        /// <summary>
        /// Gets or sets a Style applied to each child C1CalendarItem representing
        /// a month.
        /// </summary>
        [C1Description("C1Calendar.MonthCalendarStyle", "Gets or sets a Style applied to each child C1CalendarItem representing a single month.")]
        [C1Category("View")]
        public Style MonthCalendarStyle
        {
            get { return (Style)GetValue(MonthCalendarStyleProperty); }
            set { SetValue(MonthCalendarStyleProperty, value); }
        }

        #endregion

        #region MonthSlotStyle

        /// <summary>
        /// Gets or sets a Style for C1CalendarPresenter elements which are the root
        /// elements of a visual tree representing a single month.
        /// </summary>
        [C1Category("View")]
        [C1Description("C1Calendar.MonthSlotStyle", "Gets or sets a Style for C1CalendarPresenter elements which are the root elements of a visual tree representing a single month.")]
        public Style MonthSlotStyle
        {
            get { return (Style)GetValue(MonthSlotStyleProperty); }
            set { SetValue(MonthSlotStyleProperty, value); }
        }

        #endregion

        #region MonthsPanel

		/// <summary>
		///Gets or sets an <see cref="System.Windows.Controls.ItemsPanelTemplate"/> 
		/// that defines the panel element that lays out elements representing 
		/// separate months.
		/// </summary>
        [C1Category("View")]
        [C1Description("C1Calendar.MonthsPanel", "Gets or sets an ItemsPanelTemplate that defines the panel that lays out elements representing separate months.")]
        public ItemsPanelTemplate MonthsPanel
        {
            get { return (ItemsPanelTemplate)GetValue(MonthsPanelProperty); }
            set { SetValue(MonthsPanelProperty, value); }
        }

        private static void OnMonthsPanelChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((C1Calendar)d).OnMonthsPanelChanged(e);
        }

        private void OnMonthsPanelChanged(DependencyPropertyChangedEventArgs e)
        {
            // Clearing MonthsPanel does not leave it null. The default UniformGrid is loaded
            // instead, and setting MonthsPanel there re-enters this callback with a non-null
            // value.
            if (e.NewValue == null)
            {
                SetDefaultPanel();
            }
            else
            {
                // A custom panel clears the flag that IsDefaultPanel exposes. SetDefaultPanel sets
                // it back to true after its own assignment.
                _isDefaultPanel = false;

                 // for better performance
                if (this._presenter != null)
                {
                    // Dirty is used instead of a full update so the presenter picks up the new
                    // panel on its next layout.
                    this._presenter.Dirty();
                }    
            }
        }

        private void SetDefaultPanel()
        {
            MonthsPanel =
 PlatformIndependent.C1LoadXaml<ItemsPanelTemplate>( @"
<ItemsPanelTemplate xmlns=""http://schemas.microsoft.com/winfx/2006/xaml/presentation"" xmlns:x=""http://schemas.microsoft.com/winfx/2006/xaml"" >
	<UniformGrid  VerticalAlignment=""Top"" HorizontalAlignment=""Left""/>
</ItemsPanelTemplate>");
            // Set after the assignment, because assigning MonthsPanel above first runs the
            // callback, which clears the flag.
            _isDefaultPanel = true;
        }

        #endregion

        #region MonthWidth

		/// <summary>
		/// Gets or sets a value determining a width of each month slot of the calendar.
		/// </summary>
        [C1Category("Layout")]
        [C1Description("C1Calendar.MonthWidth", "Determines a width of each month slot of the calendar.")]
        public double MonthWidth
        {
            get { return (double)GetValue(MonthWidthProperty); }
            set { SetValue(MonthWidthProperty, value); }
        }

        /// <summary>
        /// Shared by MonthWidth and MonthHeight. A size change only needs the presenter updated,
        /// with no rebuild of the month items.
        /// </summary>
        private static void OnMonthSizeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((C1Calendar)d).UpdatePresenter();
        }

        #endregion

        #region MonthHeight

		/// <summary>
		///Gets or sets a value determining a height of each month slot of 
		///the calendar.
		/// </summary>
        [C1Description("C1Calendar.MonthHeight", "Determines a height of each month slot of the calendar.")]
        [C1Category("Layout")]
        public double MonthHeight
        {
            get { return (double)GetValue(MonthHeightProperty); }
            set { SetValue(MonthHeightProperty, value); }
        }

        #endregion

        #region SelectedDates

		/// <summary>
		/// Gets or sets the <see cref="DateList"/> containing dates currently
		/// selected in the calendar.
		/// </summary>
        [C1Description("C1Calendar.SelectedDates", "Gets or sets the list of selected dates.")]
        [C1Category("Behavior")]
        [Browsable(false)]
        public DateList SelectedDates
        {
            get { return (DateList)GetValue(SelectedDatesProperty); }
            set { SetValue(SelectedDatesProperty, value); }
        }

        private static void OnSelectedDatesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((C1Calendar)d).SelectedDatesChanged(e);
        }

        private void SelectedDatesChanged(DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue != null)
            {
                // Weak listeners let a DateList shared with a view model outlive the calendar
                // without keeping it alive. Both lists arrive in ReceiveWeakEvent and are told
                // apart by reference.
                CollectionChangedEventManager.RemoveListener((DateList)e.OldValue, this);
            }
            if (e.NewValue != null)
            {
                CollectionChangedEventManager.AddListener((DateList)e.NewValue, this);
            }
        }

        private bool _updatingSelectionDates;
        private void _selectedDates_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Removing out-of-range dates below raises CollectionChanged again. This flag drops
            // those nested notifications, so the handler runs once per outside change.
            if (_updatingSelectionDates)
            {
                return;
            }
            _updatingSelectionDates = true;

            // Dates below MinDate are removed only from the front, which assumes the list is
            // ascending. The loop stops at the first date inside the range, and i stays 0 because
            // RemoveAt shifts the next date into place.
            if (SelectedDates.Count > 0 && SelectedDates[0] < MinDate)
            {
                int i = 0;
                while (i < SelectedDates.Count)
                {
                    if (SelectedDates[i] >= MinDate)
                    {
                        break;
                    }
                    SelectedDates.RemoveAt(i);
                }
            }

            // Every date above MaxDate is removed, not only the trailing ones. The index advances
            // only when nothing is removed.
            if (SelectedDates.Count > 0 && SelectedDates[SelectedDates.Count - 1] > MaxDate)
            {
                int i = 0;
                while (i < SelectedDates.Count)
                {
                    if (SelectedDates[i] > MaxDate)
                    {
                        SelectedDates.RemoveAt(i);
                    }
                    else
                    {
                        i++;
                    }
                }
            }

            // Marks SelectedDates as the source of this group change. Then assigning SelectedDate
            // does not call SetSelectionToDate, which would shrink the list back to a single day.
            if (this.selectedDateGroupChangeInitiator == null)
            {
                this.selectedDateGroupChangeInitiator = SelectedDatesProperty;

                // SelectedDate is moved to the first selected day only when it has left the list.
                // Otherwise the primary date the user chose is kept.
                if (SelectedDates.Count > 0 && !SelectedDates.Contains(SelectedDate))
                {
                    SelectedDate = SelectedDates[0];
                }
            }

            // Rebuilds all month items when SelectedDate falls outside the shown months. Otherwise
            // only day states are refreshed.
            UpdateSelection(SelectedDate);

            // The initiator is cleared only if this handler set it. A change started from Month,
            // Year or SetCurrentMonth keeps its marker until that caller resets it.
            if (this.selectedDateGroupChangeInitiator == SelectedDatesProperty)
            {
                this.selectedDateGroupChangeInitiator = null;
            }

            _updatingSelectionDates = false;
        }

        #endregion

        #region BoldedDates

		/// <summary>
		/// Gets or sets the <see cref="DateList"/> containing dates that are 
		/// shown in bold.
		/// </summary>
        [C1Description("C1Calendar.BoldedDates", "Gets or sets the list of bolded dates.")]
        [Browsable(false)]
        [C1Category("Behavior")]
        public DateList BoldedDates
        {
            get { return (DateList)GetValue(BoldedDatesProperty); }
            set { SetValue(BoldedDatesProperty, value); }
        }

        private void _boldedDates_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Bolding is drawn per day slot, so every month item refreshes its weeks and days.
            this.RefreshSlots();
        }

        private static void OnBoldedDatesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((C1Calendar)d).BoldedDatesChanged(e);
        }

        private void BoldedDatesChanged(DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue != null)
            {
                CollectionChangedEventManager.RemoveListener((DateList)e.OldValue, this);
            }
            if (e.NewValue != null)
            {
                CollectionChangedEventManager.AddListener((DateList)e.NewValue, this);
            }

            // Before a presenter exists there are no month items to refresh. Bolding is then
            // applied when the slots are built later.
            if (this.IsInitializedInternal)
            {
                this.RefreshSlots();
            }
        }

        #endregion

        #region MaxSelectionCount

		/// <summary>
		/// Gets or sets a value determining the maximum number of days that 
		/// can be selected in the control. 
		/// </summary>
        [C1Description("C1Calendar.MaxSelectionCount", "Gets or sets the maximum number of days that can be selected in the control.")]
        [C1Category("Behavior")]
        public int MaxSelectionCount
        {
            get { return (int)GetValue(MaxSelectionCountProperty); }
            set { SetValue(MaxSelectionCountProperty, value); }
        }

        private static void OnMaxSelectionCountChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var cal = d as C1Calendar;
            // Trims from the end, so the earliest MaxSelectionCount dates stay selected. For
            // example, 7 dates with a new limit of 3 keep indexes 0 to 2.
            if (cal.SelectedDates != null && cal.SelectedDates.Count > cal.MaxSelectionCount)
            {
                for (int i = cal.SelectedDates.Count - 1; i > cal.MaxSelectionCount - 1; i--)
                {
                    cal.SelectedDates.RemoveAt(i);
                }
            }
            // The rebuild reapplies selection state to the day slots after the trim.
            cal.RebuildSlots(false);
        }

        private static bool IsValidMaxSelectionCount(object value)
        {
            int val = (int)value;
            // Rejecting zero and negative values makes SetValue throw. This keeps the limit of at
            // least one day that Select relies on.
            return val >= 1;
        }

        #endregion

        #region DropDownItemCount

		/// <summary>
		/// Gets or sets a value determining the number of items in
		/// dropdown month/year selectors.
		/// </summary>
        [C1Category("Behavior")]
        [C1Description("C1Calendar.DropDownItemCount", "Gets or sets the number of items in dropdown month/year selectors.")]
        public int DropDownItemCount
        {
            get { return (int)GetValue(DropDownItemCountProperty); }
            set { SetValue(DropDownItemCountProperty, value); }
        }

        private static void OnDropDownItemCountChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var cal = d as C1Calendar;
            // Only refreshes the month items. Nothing is rebuilt for a new dropdown item count.
            cal.RefreshSlots();
        }

        private static bool IsValidDropDownItemCount(object value)
        {
            int val = (int)value;
            // At least one item must be listed in the month and year dropdowns.
            return val >= 1;
        }

        #endregion

        #region MonthHeaderBackground

		/// <summary>
		/// Gets or sets a <see cref="System.Windows.Media.Brush"/> object used 
		/// to color month header.
		/// </summary>
        [C1Description("C1Calendar.MonthHeaderBackground", "Gets or sets a Brush object used to color month header.")]
        [C1Category("Brushes")]
        public Brush MonthHeaderBackground
        {
            get { return (Brush)GetValue(MonthHeaderBackgroundProperty); }
            set { SetValue(MonthHeaderBackgroundProperty, value); }
        }

        #endregion

        #region MonthHeaderForeground

		/// <summary>
		/// Gets or sets a <see cref="System.Windows.Media.Brush"/> object used 
		/// to color month header text.
		/// </summary>
        [C1Description("C1Calendar.MonthHeaderForeground", "Gets or sets a Brush object used to color month header text.")]
        [C1Category("Brushes")]
        public Brush MonthHeaderForeground
        {
            get { return (Brush)GetValue(MonthHeaderForegroundProperty); }
            set { SetValue(MonthHeaderForegroundProperty, value); }
        }

        #endregion

        #region NavigationButtonBrush

		/// <summary>
		/// Gets or sets a <see cref="System.Windows.Media.Brush"/> object  used 
		/// to color navigation buttons.
		/// </summary>
        [C1Description("C1Calendar.NavigationButtonBrush", "Gets or sets a Brush object used to color navigation buttons.")]
        [C1Category("Brushes")]
        public Brush NavigationButtonBrush
        {
            get { return (Brush)GetValue(NavigationButtonBrushProperty); }
            set { SetValue(NavigationButtonBrushProperty, value); }
        }

        #endregion

        #region DaysOfWeekBorderBrush

		/// <summary>
		/// Gets or sets a <see cref="System.Windows.Media.Brush"/> object used
		/// to underline days of week.
		/// </summary>
        [C1Description("C1Calendar.DaysOfWeekBorderBrush", "Gets or sets a Brush object used to underline days of week.")]
        [C1Category("Brushes")]
        public Brush DaysOfWeekBorderBrush
        {
            get { return (Brush)GetValue(DaysOfWeekBorderBrushProperty); }
            set { SetValue(DaysOfWeekBorderBrushProperty, value); }
        }

        #endregion

        #region SelectedDayBrush

		/// <summary>
		/// Gets or sets a <see cref="System.Windows.Media.Brush"/> object used
		/// to highlight selected dates.
		/// </summary>
        [C1Description("C1Calendar.SelectedDayBrush", "Gets or sets a Brush object used to highlight selected dates.")]
        [C1Category("Brushes")]
        public Brush SelectedDayBrush
        {
            get { return (Brush)GetValue(SelectedDayBrushProperty); }
            set { SetValue(SelectedDayBrushProperty, value); }
        }

        #endregion

        #region TodayBrush

		/// <summary>
		/// Gets or sets a <see cref="System.Windows.Media.Brush"/> object used
		/// to highlight current date.
		/// </summary>
        [C1Description("C1Calendar.TodayBrush", "Gets or sets a Brush object used to highlight current date.")]
        [C1Category("Brushes")]
        public Brush TodayBrush
        {
            get { return (Brush)GetValue(TodayBrushProperty); }
            set { SetValue(TodayBrushProperty, value); }
        }

        #endregion

        #region WeekendBrush

		/// <summary>
		/// Gets or sets a <see cref="System.Windows.Media.Brush"/> object used
		/// to display weekends.
		/// </summary>
        [C1Category("Brushes")]
        [C1Description("C1Calendar.WeekendBrush", "Gets or sets a Brush object used to display weekends.")]
        public Brush WeekendBrush
        {
            get { return (Brush)GetValue(WeekendBrushProperty); }
            set { SetValue(WeekendBrushProperty, value); }
        }

        #endregion

        #region AdjacentMonthDayBrush

		/// <summary>
		/// Gets or sets a <see cref="System.Windows.Media.Brush"/> object used
		/// to display adjacent month days. 
		/// </summary>
        [C1Description("C1Calendar.AdjacentMonthDayBrush", "Gets or sets a Brush object used to display adjacent month days.")]
        [C1Category("Brushes")]
        public Brush AdjacentMonthDayBrush
        {
            get { return (Brush)GetValue(AdjacentMonthDayBrushProperty); }
            set { SetValue(AdjacentMonthDayBrushProperty, value); }
        }

        #endregion

        #region DisabledDayBrush

		/// <summary>
		/// Gets or sets a <see cref="System.Windows.Media.Brush"/> object used
		/// to display disabled days. 
		/// </summary>
        [C1Description("C1Calendar.DisabledDayBrush", "Gets or sets a Brush object used to display disabled days.")]
        [C1Category("Brushes")]
        public Brush DisabledDayBrush
        {
            get { return (Brush)GetValue(DisabledDayBrushProperty); }
            set { SetValue(DisabledDayBrushProperty, value); }
        }

        #endregion

        #region MonthHeaderFontFamily

		/// <summary>
		/// Gets or sets a <see cref="System.Windows.Media.FontFamily"/> object used
		/// to display month header text. 
		/// </summary>
        [C1Description("C1Calendar.MonthHeaderFontFamily", "Gets or sets a FontFamily object used to display month header text.")]
        [C1Category("Text")]
        public FontFamily MonthHeaderFontFamily
        {
            get { return (FontFamily)GetValue(MonthHeaderFontFamilyProperty); }
            set { SetValue(MonthHeaderFontFamilyProperty, value); }
        }

        #endregion

        #region MonthHeaderFontSize

		/// <summary>
		///Gets or sets a <see cref="System.Double"/> value determining month
		/// header font size.
		/// </summary>
        [C1Category("Text")]
        [C1Description("C1Calendar.MonthHeaderFontSize", "Gets or sets a Double value determining month header font size.")]
        public double MonthHeaderFontSize
        {
            get { return (double)GetValue(MonthHeaderFontSizeProperty); }
            set { SetValue(MonthHeaderFontSizeProperty, value); }
        }

        #endregion

        #region MonthHeaderFontWeight

		/// <summary>
		/// Gets or sets a <see cref="System.Windows.FontWeight"/> object used
		/// to display month header text. 
		/// </summary>
        [C1Description("C1Calendar.MonthHeaderFontWeight", "Gets or sets a FontWeight object used to display month header text.")]
        [C1Category("Text")]
        public FontWeight MonthHeaderFontWeight
        {
            get { return (FontWeight)GetValue(MonthHeaderFontWeightProperty); }
            set { SetValue(MonthHeaderFontWeightProperty, value); }
        }

        #endregion

		#endregion
    }
}
