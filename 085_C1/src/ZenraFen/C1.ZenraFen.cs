namespace C1.ZenraFen {
  /// <summary>
  /// Specifies how the sheet cell references are displayed
  /// </summary>
  public enum ReferenceMode : short {
    /// <summary>
    /// "R1C1" reference mode
    /// </summary>
    R1C1,
    /// <summary>
    /// "A1" reference mode
    /// </summary>
    A1
  }
}
