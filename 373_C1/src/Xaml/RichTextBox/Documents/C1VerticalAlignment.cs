namespace C1.Xaml.RichTextBox.Documents
{
  /// <summary>
  /// Specifies the vertical alignment of an embedded inline-level object, such as an image or a control,
  /// with respect to the containing text line.
  /// </summary>
  public enum C1VerticalAlignment
  {
    /// <summary>
    /// The element's Bottom edge is placed aligned with its text Baseline.
    /// </summary>
    Baseline,

    /// <summary>
    /// The element's Bottom edge is aligned with the element's TextHeight.
    /// </summary>
    Top,

    /// <summary>
    /// The element's Bottom edge is aligned with the text Descender of the line on which it is placed.
    /// </summary>
    Bottom,

    /// <summary>
    /// The element's middle is aligned with the middle of the line on which it is placed.
    /// </summary>
    Middle,

    /// <summary>
    /// The element's top edge is vertically aligned with the text Ascender of the line.
    /// </summary>
    Super,

    /// <summary>
    /// The element's bottom edge is vertically aligned with the text Descender of the line.
    /// </summary>
    Sub
  }
}
