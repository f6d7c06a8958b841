namespace C1.Win.CalviNix
{
  /// <summary>
  /// Specifies the look-and-feel of the CalviNix suite.
  /// </summary>
  public enum LookAndFeelEnum
  {
    /// <summary>
    /// OfficeXP look-and-feel.
    /// </summary>
    OfficeXP,
    /// <summary>
    /// Classic look-and-feel.
    /// </summary>
    Classic,
    /// <summary>
    /// WindowsXP look-and-feel.
    /// </summary>
    WindowsXP,
    /// <summary>
    /// Office2003 look-and-feel.
    /// </summary>
    Office2003,
    /// <summary>
    /// Office2007 look-and-feel.
    /// </summary>
    Office2007,
    /// <summary>
    /// Office2010 look-and-feel.
    /// </summary>
    Office2010
  }
}
