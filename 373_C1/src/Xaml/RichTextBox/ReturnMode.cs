namespace C1.Xaml.RichTextBox
{
  /// <summary>
  /// Specifies the action performed when the user enters a new line.
  /// </summary>
  public enum ReturnMode
  {
    /// <summary>
    /// Follows the same action as <see cref="ReturnMode.HardLineBreak"/>.
    /// </summary>
    Default,
    /// <summary>
    /// Use the sequence of carriage return and newline ("\r\n") to mark the end of a line.
    /// </summary>
    HardLineBreak,
    /// <summary>
    /// Only use the newline ("\n") to mark the end of the line. This can be useful for copying text to clipboard. 
    /// </summary>
    SoftLineBreak
  }
}
