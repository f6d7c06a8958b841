using System;
using System.Collections.Generic;

namespace C1.Xaml.RichTextBox
{
  /// <summary>
  /// Provides methods that override styles.
  /// </summary>
  public interface IStyleOverride
  {
    // Summary:
    //     Occurs when style properties applied changed.
    event EventHandler<StyleOverrideChangeEventArgs> StylesChanged;

    /// <summary>
    /// Enumerates styles overridden in the range.
    /// </summary>
    /// <param name="range">The enumeration range.</param>
    /// <returns>Returns an IEnumerable object of <see cref="C1RangeStyle"/>.</returns>
    IEnumerable<C1RangeStyle> GetStyles(Documents.C1TextRange range);
  }
}
