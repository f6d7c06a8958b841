namespace C1.Xaml.Calendar
{
    using System.Diagnostics.CodeAnalysis;
    using Windows.UI.Xaml;
    using Windows.UI.Xaml.Controls;
    using Windows.UI.Xaml.Input;

    /// <summary>
    /// Class performing presentation of week number slot.
    /// </summary>
    public class WeekNumberSlotPresenter : ListBoxItem
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WeekNumberSlotPresenter"/> class.
        /// </summary>
        /// <param name="calendar">The calendar.</param>
        public WeekNumberSlotPresenter(C1Calendar calendar)
        {
            this.DefaultStyleKey = typeof(WeekNumberSlotPresenter);
            // The calendar is fixed here, so a recycled presenter keeps the calendar it was built
            // with.
            this.Calendar = calendar;
        }

        /// <summary>
        /// Gets the parent calendar control.
        /// </summary>
        /// <value>The calendar.</value>
        public C1Calendar Calendar { get; private set; }
    }
}
