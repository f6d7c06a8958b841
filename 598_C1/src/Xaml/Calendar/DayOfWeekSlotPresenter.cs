using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;

namespace C1.Xaml.Calendar
{
  /// <summary>
  /// The presenter that is used to visualize <see cref="DayOfWeekSlot"/>.
  /// </summary>
  public class DayOfWeekSlotPresenter : ListBoxItem
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="DayOfWeekSlotPresenter"/>.
    /// </summary>
    /// <param name="calendar">Owner <see cref="C1Calendar"/>.</param>
    public DayOfWeekSlotPresenter(C1Calendar calendar)
    {
      DefaultStyleKey = typeof(DayOfWeekSlotPresenter);
      Calendar = calendar;
    }

    /// <summary>
    /// Gets the owner <see cref="C1Calendar"/> of this <see cref="DayOfWeekSlotPresenter"/>.
    /// </summary>
    public C1Calendar Calendar { get; private set; }
  }
}
