using C1.WPF.RichTextBox.Documents;

namespace C1.WPF.RichTextBox
{
  /// <summary>
  /// A class describing the style of a given <see cref="C1TextRange"/>
  /// </summary>
  public class C1RangeStyle
  {
    /// <summary>
    /// The <see cref="C1TextRange"/> for which the  <see cref="C1TextElementStyle"/> is defined
    /// </summary>
    public C1TextRange Range { get; private set; }

    /// <summary>
    /// The <see cref="C1TextElementStyle"/> defining the style of the <see cref="C1RangeStyle.Range"/>
    /// </summary>
    public C1TextElementStyle Style { get; private set; }

    /// <summary>
    /// Creates a new instance of this class
    /// </summary>
    /// <param name="range">The <see cref="C1TextRange"/> for which the style should be returned</param>
    /// <remarks>
    /// This constructor creates an empty <see cref="C1TextElementStyle"/>, so for instance a <see cref="C1RangeStyleCollection"/> will not
    /// fill the defining Range into the output window.
    /// </remarks>
    public C1RangeStyle(C1TextRange range)
    {
      // An empty style counts zero entries, so the sweeps in C1RangeStyleCollection and
      // C1StyleOverrideMerger emit nothing for a range covered only by this style.
      Range = range;
      Style = new C1TextElementStyle();
    }

    /// <summary>
    /// Creates a new instance of this class
    /// </summary>
    /// <param name="range">The <see cref="C1TextRange"/> for which the style should be returned</param>
    /// <param name="style">The <see cref="C1TextElementStyle"/> for which the style should be returned</param>
    public C1RangeStyle(C1TextRange range, C1TextElementStyle style)
    {
      // The style is held by reference, so later changes to it show through this range style
      // without raising a change event.
      Range = range;
      Style = style;
    }

  }
}
