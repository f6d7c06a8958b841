/*
 * Adapts a function from a range to styled spans into an IStyleOverride. GetStyles passes each
 * range straight to the stored delegate and returns its result.
 */
using System.Collections.Generic;
using C1.WPF.RichTextBox.Documents;

namespace C1.WPF.RichTextBox
{
  internal class DelegateStyleOverride : IStyleOverride
  {
    public DelegateStyleOverride(System.Func<C1TextRange, IEnumerable<C1RangeStyle>> getStyles)
    {
      _getStyles = getStyles;
    }

    public IEnumerable<C1RangeStyle> GetStyles(C1TextRange range)
    {
      return _getStyles(range);
    }

    System.Func<C1TextRange, IEnumerable<C1RangeStyle>> _getStyles;

    public event System.EventHandler<StyleOverrideChangeEventArgs> StylesChanged;
  }
}
