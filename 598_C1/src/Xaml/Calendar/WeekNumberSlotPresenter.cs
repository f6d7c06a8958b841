using Windows.Foundation;
using Windows.UI.Core;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;


namespace C1.Xaml.Calendar
{
  /// <summary>
  /// The presenter that is used to visualize <see cref="WeekNumberSlot"/>.
  /// </summary>
  public class WeekNumberSlotPresenter : ListBoxItem
  {
    /// <summary>
    /// Initializes a new instance of <see cref="WeekNumberSlotPresenter"/> class.
    /// </summary>
    /// <param name="calendar">The owner of new presenter.</param>
    public WeekNumberSlotPresenter(C1Calendar calendar)
    {
      DefaultStyleKey = typeof(WeekNumberSlotPresenter);
      Calendar = calendar;
    }

    /// <summary>
    /// Gets the owner <see cref="C1Calendar"/>.
    /// </summary>
    public C1Calendar Calendar { get; private set; }
  }
}
