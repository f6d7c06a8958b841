namespace C1.Xaml.RichTextBox.Documents
{
  /// <summary>
  /// Specifies the units of the length value.
  /// </summary>
  public enum C1LengthUnitType
  {
    /// <summary>
    /// Indicates that width is set to Auto.
    /// </summary>
    Auto,

    /// <summary>
    /// Indicates that width is a pre-determined length.
    /// </summary>
    Pixel,

    /// <summary>
    /// Indicates that width is a percentage of the content layout space width.
    /// </summary>
    Percent
  }
}
