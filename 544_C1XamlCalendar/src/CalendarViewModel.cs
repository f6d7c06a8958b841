// Written from its callers (C1Calendar, the presenters, DaySlot and ViewSlot): the first commit names these calendar
// classes but holds none of them. C1CalendarViewModel builds one page of the calendar (the month's 6 x 7 day slots,
// or the year's months, or the decade's years) for its DisplayDate and keeps the slots' states in step with the
// owner's selected, bolded and allowed dates.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Globalization;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;

namespace C1.Xaml.Calendar
{
    /// <summary>The page a calendar shows: days of a month, months of a year or years of a decade.</summary>
    public enum CalendarMode
    {
        Month,
        Year,
        Decade
    }

    /// <summary>How a picked date changes the selection.</summary>
    internal enum SelectionCommand
    {
        Select,
        Extend,
        Toggle
    }

    /// <summary>Receives the changes of a collection through a <see cref="WeakCollectionChangedListener"/>.</summary>
    internal interface ICollectionChangedListener
    {
        void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e);
    }

    /// <summary>Forwards a collection's changes to a listener that it holds weakly, so the collection does not keep
    /// the listener alive.</summary>
    internal class WeakCollectionChangedListener
    {
        private INotifyCollectionChanged _source;
        private readonly WeakReference _listener;

        private WeakCollectionChangedListener(INotifyCollectionChanged source, ICollectionChangedListener listener)
        {
            _source = source;
            _listener = new WeakReference(listener);
            _source.CollectionChanged += OnSourceChanged;
        }

        public static WeakCollectionChangedListener CreateIfNecessary(INotifyCollectionChanged source, ICollectionChangedListener listener)
        {
            return source == null || listener == null ? null : new WeakCollectionChangedListener(source, listener);
        }

        private void OnSourceChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            var listener = _listener.Target as ICollectionChangedListener;
            if (listener != null)
                listener.OnCollectionChanged(sender, e);
            else
                Disconnect();
        }

        public void Disconnect()
        {
            if (_source != null)
            {
                _source.CollectionChanged -= OnSourceChanged;
                _source = null;
            }
        }
    }

    /// <summary>The element that <see cref="C1LoopPanel"/> prepares when it shows a page.</summary>
    public class PrepareElementEventArgs : EventArgs
    {
        public PrepareElementEventArgs(UIElement element)
        {
            Element = element;
        }

        public UIElement Element { get; private set; }
    }

    /// <summary>The template part that shows the month page: the view model's day slots, each in a
    /// <see cref="DaySlotPresenter"/>.</summary>
    public class C1CalendarPresenter : ListBox
    {
        public C1Calendar Calendar { get; private set; }

        protected override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            Calendar = VTreeHelper.GetParentOfType(this, typeof(C1Calendar)) as C1Calendar;
            var viewModel = DataContext as C1CalendarViewModel;
            if (viewModel != null && Calendar != null)
            {
                viewModel.InitializeUIParts(this);
                ItemsSource = viewModel.DaySlots;
                Calendar.Refresh(true);
            }
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new DaySlotPresenter(Calendar);
        }

        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            base.PrepareContainerForItemOverride(element, item);
            var slot = item as DaySlot;
            if (slot != null)
            {
                element.SetValue(ListBoxItem.IsEnabledProperty, slot.IsEnabled);
                element.SetValue(ListBoxItem.IsSelectedProperty, slot.IsSelected);
            }
        }

        internal void SetFocusToDay(DateTime day)
        {
            foreach (object item in Items)
            {
                var slot = item as DaySlot;
                if (slot != null && slot.Date == day)
                {
                    var presenter = ContainerFromItem(slot) as DaySlotPresenter;
                    if (presenter != null)
                        presenter.Focus(FocusState.Programmatic);
                }
            }
        }
    }

    /// <summary>Shows one <see cref="DaySlot"/> with the template the calendar picks for it.</summary>
    public class DaySlotPresenter : ListBoxItem
    {
        public DaySlotPresenter(C1Calendar calendar)
        {
            Calendar = calendar;
        }

        public C1Calendar Calendar { get; private set; }

        protected override void OnContentChanged(object oldContent, object newContent)
        {
            base.OnContentChanged(oldContent, newContent);
            var slot = newContent as DaySlot;
            if (slot != null && Calendar != null)
                ContentTemplate = Calendar.GetDaySlotPresenterTemplate(this, slot);
        }
    }

    /// <summary>One page of a <see cref="C1Calendar"/>: its slots for the <see cref="DisplayDate"/>.</summary>
    public class C1CalendarViewModel
    {
        public enum ViewModelType
        {
            Previous,
            Current,
            Next
        }

        private readonly C1Calendar _owner;
        private CalendarMode _mode;
        private FrameworkElement _root;

        // First and last day of the month shown; C1Calendar navigates when a date leaves this range.
        internal DateTime _firstMonthDate;
        internal DateTime _lastMonthDate;

        public C1CalendarViewModel(C1Calendar owner, ViewModelType type)
        {
            _owner = owner;
            ViewType = type;
            _mode = owner.DisplayMode;
            DisplayDate = owner.DisplayDate;
            DaySlots = new ObservableCollection<DaySlot>();
            ViewSlots = new ObservableCollection<ViewSlot>();
            DaysOfWeek = new ObservableCollection<DayOfWeekSlot>();
            WeekNumbers = new ObservableCollection<WeekNumberSlot>();
        }

        public ViewModelType ViewType { get; set; }

        public DateTime DisplayDate { get; set; }

        public ObservableCollection<DaySlot> DaySlots { get; private set; }

        public ObservableCollection<ViewSlot> ViewSlots { get; private set; }

        public ObservableCollection<DayOfWeekSlot> DaysOfWeek { get; private set; }

        public ObservableCollection<WeekNumberSlot> WeekNumbers { get; private set; }

        internal bool IsInitializedInternal { get; private set; }

        /// <summary>The header: the month and year, the year, or the decade's first and last years.</summary>
        public string MonthHeader
        {
            get
            {
                var culture = _owner.Culture ?? CultureInfo.CurrentCulture;
                switch (_mode)
                {
                    case CalendarMode.Decade:
                        int first = DisplayDate.Year - DisplayDate.Year % 10;
                        return string.Format(culture, "{0} - {1}", first, first + 9);
                    case CalendarMode.Year:
                        return DisplayDate.Year.ToString(culture);
                    default:
                        return DisplayDate.ToString(culture.DateTimeFormat.YearMonthPattern, culture);
                }
            }
        }

        internal void InitializeUIParts(FrameworkElement root)
        {
            // The year and decade presenter passes no root; the month presenter passes itself.
            if (root != null)
                _root = root;
            IsInitializedInternal = true;
        }

        internal void UpdateDisplayMode(CalendarMode mode)
        {
            _mode = mode;
        }

        internal void UpdateSelectionMode()
        {
            RefreshSlots();
        }

        /// <summary>Rebuilds the slots when <paramref name="full"/> is true, then updates their states.</summary>
        internal void Refresh(bool full)
        {
            if (full)
            {
                if (_mode == CalendarMode.Month)
                    BuildMonth();
                else
                    BuildYearOrDecade();
            }
            RefreshSlots();
        }

        private void BuildMonth()
        {
            ViewSlots.Clear();
            DaySlots.Clear();
            DaysOfWeek.Clear();
            WeekNumbers.Clear();

            _firstMonthDate = new DateTime(DisplayDate.Year, DisplayDate.Month, 1);
            _lastMonthDate = _firstMonthDate.AddMonths(1).AddDays(-1);

            // The grid starts on the first day of the week on or before the month's first day.
            int offset = ((int)_firstMonthDate.DayOfWeek - (int)_owner.FirstDayOfWeek + 7) % 7;
            DateTime start = _firstMonthDate.AddDays(-offset);
            for (int i = 0; i < 7; i++)
                DaysOfWeek.Add(new DayOfWeekSlot((DayOfWeek)(((int)_owner.FirstDayOfWeek + i) % 7), _owner));
            for (int week = 0; week < 6; week++)
            {
                DateTime weekStart = start.AddDays(week * 7);
                WeekNumbers.Add(new WeekNumberSlot(weekStart, _owner));
                for (int day = 0; day < 7; day++)
                    DaySlots.Add(new DaySlot(weekStart.AddDays(day), _owner, this));
            }
        }

        private void BuildYearOrDecade()
        {
            DaySlots.Clear();
            ViewSlots.Clear();
            DaysOfWeek.Clear();
            WeekNumbers.Clear();
            if (_mode == CalendarMode.Year)
            {
                _firstMonthDate = new DateTime(DisplayDate.Year, 1, 1);
                _lastMonthDate = _firstMonthDate.AddYears(1).AddDays(-1);
                for (int m = 0; m < 12; m++)
                    ViewSlots.Add(new ViewSlot(_firstMonthDate.AddMonths(m), _owner, this));
                return;
            }

            // A decade shows its ten years between the last year of the one before and the first of the next.
            int first = DisplayDate.Year - DisplayDate.Year % 10;
            _firstMonthDate = new DateTime(first, 1, 1);
            _lastMonthDate = _firstMonthDate.AddYears(10).AddDays(-1);
            for (int y = first - 1; y <= first + 10; y++)
            {
                if (y < DateTime.MinValue.Year || y > DateTime.MaxValue.Year)
                    continue;
                var slot = new ViewSlot(new DateTime(y, 1, 1), _owner, this);
                slot.IsAdjacent = y < first || y > first + 9;
                ViewSlots.Add(slot);
            }
        }

        /// <summary>Sets each slot's selected, bolded and enabled state from the owner.</summary>
        internal void RefreshSlots()
        {
            DateTime min = _owner.MinDate.Date, max = _owner.MaxDate.Date;
            DateList selected = _owner.SelectedDates, bolded = _owner.BoldedDates;
            foreach (DaySlot slot in DaySlots)
            {
                slot.Update(selected != null && selected.Contains(slot.Date),
                    bolded != null && bolded.Contains(slot.Date),
                    slot.Date >= min && slot.Date <= max);
            }
            foreach (ViewSlot slot in ViewSlots)
            {
                DateTime last = _mode == CalendarMode.Year ? slot.Date.AddMonths(1).AddDays(-1) : slot.Date.AddYears(1).AddDays(-1);
                slot.IsToday = DateTime.Today >= slot.Date && DateTime.Today <= last;
                bool isSelected = _mode == CalendarMode.Year
                    ? slot.Date.Year == _owner._selectedYear && slot.Date.Month == _owner._selectedMonth
                    : slot.Date.Year == _owner._selectedYear;
                slot.Update(isSelected, last >= min && slot.Date <= max);
            }
        }

        /// <summary>Moves the focus to the slot of <paramref name="day"/> on this page.</summary>
        internal void SetFocusToDay(DateTime day)
        {
            var monthPresenter = _root as C1CalendarPresenter;
            if (monthPresenter != null)
            {
                monthPresenter.SetFocusToDay(day);
                return;
            }
            if (_root == null)
                return;
            IList<DependencyObject> presenters = new List<DependencyObject>();
            VTreeHelper.GetChildrenOfType(_root, typeof(C1CalendarViewPresenter), ref presenters);
            foreach (C1CalendarViewPresenter presenter in presenters)
                presenter.SetFocusToDay(day);
        }
    }
}
