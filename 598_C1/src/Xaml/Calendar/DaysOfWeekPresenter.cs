/*
 * Shows the calendar's DayOfWeekSlot items in a ListBox. Items and owner come from a
 * C1CalendarViewModel DataContext or, lacking one, from the nearest C1Calendar ancestor.
 * Containers are DayOfWeekSlotPresenter instances reused through a queue, and each gets a weekend
 * foreground and a content template from the calendar when prepared.
 */
using System.Collections.Generic;
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Media;

namespace C1.Xaml.Calendar
{
  /// <summary>
  /// The presenter that is used to recreate visuals for <see cref="DayOfWeekSlot"/>.
  /// </summary>
  public class DaysOfWeekPresenter : ListBox
  {
    /// <summary>
    /// Holds containers released by ClearContainerForItemOverride; GetContainerForItemOverride
    /// reuses them before building new ones.
    /// </summary>
    private Queue<DayOfWeekSlotPresenter> _recyclingQueue = new Queue<DayOfWeekSlotPresenter>();

    /// <summary>
    /// Initializes a new instance of the <see cref="DaysOfWeekPresenter"/> class.
    /// </summary>
    public DaysOfWeekPresenter()
    {
      DefaultStyleKey = typeof(DaysOfWeekPresenter);
    }

    /// <summary>
    /// Gets the <see cref="C1Calendar"/> associated with this presenter.
    /// </summary>
    public C1Calendar Calendar { get; internal set; }

    /// <inheritdoc/>
    protected override void OnApplyTemplate()
    {
      base.OnApplyTemplate();

      var vm = DataContext as C1CalendarViewModel;
      if (vm != null)
      {
        Calendar = vm.Calendar;
        ItemsSource = vm.DaysOfWeek;
      }
      else
      {
        Calendar = VTreeHelper.GetParentOfType(this, typeof(C1Calendar)) as C1Calendar;
      }

      if (Calendar != null)
      {
        // Container style and item template follow the calendar's properties through bindings, set
        // only once an owner is found.
        SetBinding(ItemContainerStyleProperty, new Binding().From(Calendar, x => x.DayOfWeekSlotStyle));
        SetBinding(ItemTemplateProperty, new Binding().From(Calendar, x => x.DayOfWeekSlotTemplate));
      }
    }

    /// <inheritdoc/>
    protected override void ClearContainerForItemOverride(DependencyObject element, object item)
    {
      base.ClearContainerForItemOverride(element, item);
      _recyclingQueue.Enqueue(element as DayOfWeekSlotPresenter);
    }

    /// <inheritdoc/>
    protected override DependencyObject GetContainerForItemOverride()
    {
      if (_recyclingQueue.Count > 0)
      {
        // A reused container keeps the Calendar it was created with.
        return _recyclingQueue.Dequeue();
      }
      return new DayOfWeekSlotPresenter(Calendar);
    }

    /// <inheritdoc/>
    protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
    {
      base.PrepareContainerForItemOverride(element, item);
      var container = (ListBoxItem)element;

      var slot = item as DayOfWeekSlot;

      // Weekend slots get Calendar.WeekendBrush and other slots null, which clears the local value
      // so the style's foreground applies again. Comparing first skips writes when nothing
      // changed.
      var brush = slot != null && slot.IsWeekend
          ? Calendar.WeekendBrush
          : null;
      if (brush != container.Foreground)
      {
        if (brush == null)
        {
          container.ClearValue(Control.ForegroundProperty);
        }
        else
        {
          container.Foreground = brush;
        }
      }

      // The same compare, then set or clear, applies to the template the calendar picks for this
      // container and slot.
      var presenterTemplate = Calendar.GetDayOfWeekSlotPresenterTemplate(container, slot);
      if (presenterTemplate != container.ContentTemplate)
      {
        if (presenterTemplate == null)
        {
          container.ClearValue(ContentControl.ContentTemplateProperty);
        }
        else
        {
          container.ContentTemplate = presenterTemplate;
        }
      }
    }
  }
}
