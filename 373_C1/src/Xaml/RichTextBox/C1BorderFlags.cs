using System;

namespace C1.Xaml.RichTextBox
{
  /// <summary>
  /// Specifies whether the borders should be drawn for a Table, Cell, Row, or Column. 
  /// </summary>
  [Flags]
  public enum C1BorderFlags
  {
    /// <summary>
    /// No border is drawn.
    /// </summary>
    None = 0,

    /// <summary>
    /// If on, a left border is drawn on the leftmost cell(s).
    /// </summary>
    Left = 1,

    /// <summary>
    /// If on, a top border is drawn on the first row(s).
    /// </summary>
    Top = 2,

    /// <summary>
    /// If on, a bottom border is drawn on the last row(s).
    /// </summary>
    Bottom = 4,

    /// <summary>
    /// If on, a right border is drawn on the rightmost cell(s)
    /// </summary>
    Right = 8,

    /// <summary>
    /// If on, horizontal borders are drawn between the rows. 
    /// </summary>
    Horizontal = 16,

    /// <summary>
    /// If on, vertical borders are drawn between the columns. 
    /// </summary>
    Vertical = 32,

    /// <summary>
    /// Equivalent to <see cref="Left"/> | <see cref="Top"/> | <see cref="Bottom"/> | <see cref="Right"/>.
    /// </summary>
    Outside = 15,

    /// <summary>
    /// Equivalent to <see cref="Horizontal"/> | <see cref="Vertical"/>.
    /// </summary>
    Inside = 48,

    /// <summary>
    /// Equivalent to <see cref="Left"/> | <see cref="Top"/> | <see cref="Bottom"/> | <see cref="Right"/> | <see cref="Horizontal"/> | <see cref="Vertical"/>.
    /// </summary>
    All = 63
  }
}
