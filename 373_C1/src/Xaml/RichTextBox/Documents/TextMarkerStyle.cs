using System;

namespace C1.Xaml.RichTextBox.Documents
{
  /// <summary>
  /// Specifies the representation of the individual list items in a list.
  /// </summary>
  public enum TextMarkerStyle
  {
    /// <summary>
    /// Indicates that no list marker is displayed.
    /// </summary>
    None,

    /// <summary>
    /// Indicates that a solid disc shaped list marker is displayed.
    /// </summary>
    Disc,

    /// <summary>
    /// Indicates that a circular, open list marker is displayed.
    /// </summary>
    Circle,

    /// <summary>
    /// Indicates that a solid square list marker is displayed.
    /// </summary>
    Square,

    /// <summary>
    /// Indicates that a non-filled square list marker is displayed.
    /// </summary>
    Box,

    /// <summary>
    /// Indicates that a text-sequencing list marker is in lower case roman style, specifically "i", "ii", "iii", "iv" or lower case "v".
    /// </summary>
    LowerRoman,

    /// <summary>
    /// Indicates that a text-sequencing list marker is in upper case roman style, specifically "I", "II", "III", "IV" or "V".
    /// </summary>
    UpperRoman,

    /// <summary>
    /// Indicates that a text-sequencing list marker is in lower case latin style, specifically "a", "b", "c", and so on. Note that there must be 26 markers for this style.
    /// </summary>
    LowerLatin,

    /// <summary>
    /// Indicates that a text-sequencing list marker is in upper case latin style, specifically "A", "B", "C", and so on. Note that there must be 26 markers for this style.
    /// </summary>
    UpperLatin,

    /// <summary>
    /// Indicates that a standard decimal list marker is displayed.
    /// </summary>
    Decimal
  }
}
