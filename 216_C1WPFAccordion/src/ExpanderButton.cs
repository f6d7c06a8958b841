/*
 * Toggle button used as the expander's ExpandButton part; it looks up its default style by its own
 * type.
 */
using C1.WPF.Core;

namespace C1.WPF.Accordion
{
  public class ExpanderButton : C1ToggleButton
  {
    public ExpanderButton()
    {
      DefaultStyleKey = typeof(ExpanderButton);
    }
  }
}
