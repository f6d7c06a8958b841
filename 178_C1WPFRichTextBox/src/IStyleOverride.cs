using System;
using System.Collections.Generic;
using System.Linq;
using C1.WPF.RichTextBox.Documents;

namespace C1.WPF.RichTextBox
{
  /// <summary>
  /// With this interface you can implement a style override that can be added to a C1RichTextBox
  /// </summary>
  /// <remarks>
  /// The <see cref="C1RangeStyleCollection"/> class provides the default implementation of this interface
  /// </remarks>
  public interface IStyleOverride
  {
    /// <summary>
    /// This method should return <see cref="C1RangeStyle"/>s which style a <see cref="C1TextRange"/>
    /// </summary>
    /// <param name="range">A <see cref="C1TextRange"/> defining the range for which the <see cref="C1RangeStyle"/>s should be returned</param>
    /// <returns>An enumeration of <see cref="C1RangeStyle"/></returns>
    /// <remarks>
    /// The returned <see cref="C1RangeStyle"/>s must within the range which is passed in. Ranges may not overlap.
    /// </remarks>
    IEnumerable<C1RangeStyle> GetStyles(C1TextRange range);

    /// <summary>
    /// This event should be raised when the content returned from <see cref="GetStyles"/> changes
    /// </summary>
    event System.EventHandler<StyleOverrideChangeEventArgs> StylesChanged;
  }

  /// <summary>
  /// Passed by the <see cref="C1RangeStyleCollection"/> when its content changes
  /// </summary>
  public class StyleOverrideChangeEventArgs : EventArgs
  {
    /// <summary>
    /// The <see cref="C1TextRange"/>the changes affect
    /// </summary>
    public C1TextRange Range { get; private set; }
    
    /// <summary>
    /// Creates a new instance of this class
    /// </summary>
    public StyleOverrideChangeEventArgs(C1TextRange range)
    {
      // May be null-free only if callers pass a range; C1RangeStyleCollection always passes a
      // non-null range.
      Range = range;
    }
  }
}
