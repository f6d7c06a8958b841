/*
 * Shows the calendar's week numbers as list box items in WeekNumberSlotPresenter containers, which
 * it recycles. Applying the template finds the enclosing C1Calendar and binds ItemsSource to the
 * view model's WeekNumbers. Released containers are queued and reused before any new ones are
 * built with that calendar.
 */
namespace C1.Xaml.Calendar
{
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using Windows.UI.Xaml;
    using Windows.UI.Xaml.Controls;
    using Windows.UI.Xaml.Data;
    using Windows.UI.Xaml.Input;

    /// <summary>
    /// Class perfoming week numbers presentation.
    /// </summary>
    public class WeekNumbersPresenter : ListBox
    {
        private Queue<WeekNumberSlotPresenter> _recyclingQueue = new Queue<WeekNumberSlotPresenter>();

        /// <summary>
        /// Initializes a new instance of the <see cref="WeekNumbersPresenter"/> class.
        /// </summary>
        public WeekNumbersPresenter()
        {
            DefaultStyleKey = typeof(WeekNumbersPresenter);
            // With Once, Tab enters the list a single time and the next Tab leaves it, instead of
            // stepping through every week number.
            TabNavigation = KeyboardNavigationMode.Once;
        }

        /// <summary>
        /// Gets the parent calendar control.
        /// </summary>
        /// <value>The calendar control.</value>
        public C1Calendar Calendar { get; internal set; }

        protected override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            Calendar = VTreeHelper.GetParentOfType(this, typeof(C1Calendar)) as C1Calendar;

            var vm = this.DataContext as C1CalendarViewModel;
            if (vm != null)
            {
                // Set only after Calendar is found, because generated containers receive it. A
                // data context of another type leaves ItemsSource unchanged.
                ItemsSource = vm.WeekNumbers;
            }
        }

        protected override void ClearContainerForItemOverride(DependencyObject element, object item)
        {
            base.ClearContainerForItemOverride(element, item);
            _recyclingQueue.Enqueue(element as WeekNumberSlotPresenter);
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            if (_recyclingQueue.Count > 0)
            {
                return _recyclingQueue.Dequeue();
            }
            else
            {
                return new WeekNumberSlotPresenter(Calendar);
            }
        }
    }
}
