/*
 * Picks the BoldedDay or UnboldedDay resource template for a DaySlot by its IsBolded flag and
 * defers to the base selector for other items.
 */
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml;

namespace C1.Xaml.Calendar
{
  /// <summary>
  /// Auxiliary class for <see cref="DaySlot"/> template selection logic.
  /// </summary>
  public class DaySlotTemplateSelector : C1DataTemplateSelector
  {
    /// <inheritdoc/>
    protected override DataTemplate SelectTemplateCore(object item, DependencyObject container)
    {
      var daySlot = item as DaySlot;
      if (daySlot != null)
      {
        // A resource that is not a DataTemplate yields null.
        return (daySlot.IsBolded ? Resources["BoldedDay"] : Resources["UnboldedDay"]) as DataTemplate;
      }
      else
      {
        return base.SelectTemplateCore(item, container);
      }
    }
  }
}
