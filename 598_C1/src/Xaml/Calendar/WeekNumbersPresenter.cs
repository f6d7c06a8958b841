using System.Collections.Generic;
using System.Collections;
using Windows.Foundation;
using Windows.UI.Core;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;

namespace C1.Xaml.Calendar
{
  /// <summary>
  /// The control that is used to visualize collection of <see cref="WeekNumberSlot"/>.
  /// </summary>
  public class WeekNumbersPresenter : ListBox
  {
    private Queue<WeekNumberSlotPresenter> _recyclingQueue = new Queue<WeekNumberSlotPresenter>();

    /// <summary>
    /// Initializes a new instance of the <see cref="C1.Xaml.Calendar.WeekNumbersPresenter"/> class.
    /// </summary>
    public WeekNumbersPresenter()
    {
      DefaultStyleKey = typeof(WeekNumbersPresenter);
      // Once mode gives the whole column a single tab stop.
      TabNavigation = KeyboardNavigationMode.Once;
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
        ItemsSource = vm.WeekNumbers;
        Calendar = vm.Calendar;
      }
      else
      {
        Calendar = VTreeHelper.GetParentOfType(this, typeof(C1Calendar)) as C1Calendar;
      }
    }

    /// <inheritdoc/>
    protected override void ClearContainerForItemOverride(DependencyObject element, object item)
    {
      base.ClearContainerForItemOverride(element, item);
      // Cleared containers are kept for reuse by GetContainerForItemOverride.
      _recyclingQueue.Enqueue(element as WeekNumberSlotPresenter);
    }

    /// <inheritdoc/>
    protected override DependencyObject GetContainerForItemOverride()
    {
      if (_recyclingQueue.Count > 0)
        return _recyclingQueue.Dequeue();

      return new WeekNumberSlotPresenter(Calendar);
    }
  }
}
