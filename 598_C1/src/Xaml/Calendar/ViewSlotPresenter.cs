using Windows.Foundation;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media.Animation;
using Windows.UI.Xaml.Media.Imaging;

namespace C1.Xaml.Calendar
{
  /// <summary>
  /// Presenter that is used to added visual layout to <see cref="ViewSlot"/>.
  /// </summary>
  public class ViewSlotPresenter : ListBoxItem
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="ViewSlotPresenter"/> class.
    /// </summary>
    /// <param name="calendar">Owner <see cref="C1Calendar"/>.</param>
    public ViewSlotPresenter(C1Calendar calendar)
    {
      DefaultStyleKey = typeof(ViewSlotPresenter);
      Calendar = calendar;
    }

    /// <summary>
    /// Gets the <see cref="ViewSlot"/> associated with this visal.
    /// </summary>
    public ViewSlot ViewSlot { get { return Content as ViewSlot; } }

    /// <inheritdoc/>
    protected override void OnKeyDown(KeyRoutedEventArgs e)
    {
      // Keyboard selection only runs for keys no earlier handler has taken.
      if (!e.Handled)
      {
        Calendar.HandleKeyboardSelection(ViewSlot, e);
      }
      base.OnKeyDown(e);
    }

    /// <inheritdoc/>
    protected override void OnPointerPressed(PointerRoutedEventArgs e)
    {
      // Marking the press handled before the base call keeps it from bubbling to parent handlers.
      e.Handled = true;
      base.OnPointerPressed(e);
    }

    /// <summary>
    /// Gets the orner <see cref="C1Calendar"/> of this <see cref="ViewSlotPresenter"/>.
    /// </summary>
    public C1Calendar Calendar { get; internal set; }
  }
}
