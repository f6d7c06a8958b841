/*
 * A list item that shows a weekday header and carries the calendar it belongs to.
 */
using Windows.UI.Xaml.Controls;

namespace C1.Xaml.Calendar
{
    public class DayOfWeekSlotPresenter : ListBoxItem
    {
        public DayOfWeekSlotPresenter(C1Calendar calendar)
        {
            DefaultStyleKey = typeof(DayOfWeekSlotPresenter);
            Calendar = calendar;
        }

        public C1Calendar Calendar { get; private set; }

    }
}
