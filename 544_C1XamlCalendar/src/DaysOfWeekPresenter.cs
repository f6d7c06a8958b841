/*
 * Lists the weekday headers of a calendar, taking style and template from the ancestor C1Calendar
 * and items from the view model in DataContext. Containers are recycled through a queue, and each
 * one's foreground and template are set from the slot's weekend state and the calendar.
 */
using System.Collections.Generic;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Data;

namespace C1.Xaml.Calendar
{
    public class DaysOfWeekPresenter : ListBox
    {
        /// <summary>
        /// Containers cleared by the list wait here and are handed out again before new ones are
        /// created.
        /// </summary>
        private Queue<DayOfWeekSlotPresenter> _recyclingQueue = 
            new Queue<DayOfWeekSlotPresenter>();

        public DaysOfWeekPresenter()
        {
            DefaultStyleKey = typeof(DaysOfWeekPresenter);
        }

        public C1Calendar Calendar { get; internal set; }

        protected override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // PrepareContainerForItemOverride uses Calendar without a null check, so this control
            // must sit inside a C1Calendar.
            Calendar = VTreeHelper.GetParentOfType(this, typeof(C1Calendar)) as C1Calendar;
            if (null != Calendar)
            {
                SetBinding(ItemsControl.ItemContainerStyleProperty,
                    new Binding().From(Calendar, x => x.DayOfWeekSlotStyle));
                SetBinding(ItemsControl.ItemTemplateProperty,
                    new Binding().From(Calendar, x => x.DayOfWeekSlotTemplate));
            }
            C1CalendarViewModel viewModel = DataContext as C1CalendarViewModel;
            if (null != viewModel)
            {
                // Items come from the view model only when DataContext is a C1CalendarViewModel
                // when the template is applied.
                ItemsSource = viewModel.DaysOfWeek;
            }
        }
        protected override void ClearContainerForItemOverride(DependencyObject element, object item)
        {
            base.ClearContainerForItemOverride(element, item);
            _recyclingQueue.Enqueue(element as DayOfWeekSlotPresenter);
        }
        protected override DependencyObject GetContainerForItemOverride()
        {
            if (_recyclingQueue.Count > 0)
            {
                return _recyclingQueue.Dequeue();
            }
            else
            {
                // A container created before Calendar is found gets a null Calendar.
                return new DayOfWeekSlotPresenter(this.Calendar);
            }
        }

        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            base.PrepareContainerForItemOverride(element, item);

            var presenter = (ListBoxItem)element;
            DayOfWeekSlot _slot = item as DayOfWeekSlot;
                       
            Windows.UI.Xaml.Media.Brush weekend = null;
            if (_slot != null && _slot.IsWeekend)
            {
                weekend = Calendar.WeekendBrush;
            }

            // Properties are written only on change, and clearing instead of setting null lets the
            // style's value apply again to recycled containers.
            if (weekend != presenter.Foreground)
            {
                if (weekend == null)
                    presenter.ClearValue(Control.ForegroundProperty);
                else
                    presenter.Foreground = weekend;
            }

            // The calendar chooses the template per container and slot; a null result clears any
            // template left from earlier use.
            var t = Calendar.GetDayOfWeekSlotPresenterTemplate(presenter, _slot);
            if (t != presenter.ContentTemplate)
            {
                if (t == null)
                    presenter.ClearValue(ContentControl.ContentTemplateProperty);
                else
                    presenter.ContentTemplate = t;
            }
        }
    }
}
