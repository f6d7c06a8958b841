/*
 * A list item for month and year cells that hands key presses to the calendar and stops pointer
 * presses from bubbling.
 */
using Windows.UI.Xaml.Controls;

namespace C1.Xaml.Calendar
{
    public class ViewSlotPresenter : ListBoxItem
    {
        public ViewSlotPresenter(C1Calendar calendar)
        {
            Calendar = calendar;
            DefaultStyleKey = typeof(ViewSlotPresenter);
        }

        public ViewSlot ViewSlot
        {
            // Null when the content is not a ViewSlot.
            get { return Content as ViewSlot; }
        }

        protected override void OnKeyDown(Windows.UI.Xaml.Input.KeyRoutedEventArgs e)
        {
            if (!e.Handled)
            {
                // The calendar sees each unhandled key before the ListBoxItem's own key handling
                // runs.
                Calendar.HandleKeyboardSelection(ViewSlot, e);
            }
            base.OnKeyDown(e);
        }

        protected override void OnPointerPressed(Windows.UI.Xaml.Input.PointerRoutedEventArgs e)
        {
            // Marking the press handled stops it reaching ancestors, while the base handling still
            // runs.
            e.Handled = true;
            base.OnPointerPressed(e);
        }

        public C1Calendar Calendar { get; internal set; }
    }
}
