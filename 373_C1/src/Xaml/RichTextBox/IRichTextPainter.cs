using System;

namespace C1.Xaml.RichTextBox
{
  /// <summary>
  /// Provides event and methods for custom painting.
  /// </summary>
  public interface IRichTextPainter
  {
    // Summary:
    //     Occurs when paint casues because text layout changed.
    event EventHandler<RichTextPainterChangeEventArgs> PainterChanged;

    // Summary:
    //     Paints the text or background content on the text area.
    void Paint(C1PaintingContext context);
    /// <summary>
    /// Paints for a single line, while Paint covers the whole text area.
    /// </summary>
    void PaintInline(C1PaintingContext context, C1Line line);
  }
}
