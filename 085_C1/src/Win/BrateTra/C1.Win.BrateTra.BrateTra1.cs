namespace C1.Win.BrateTra {
  /// <summary>
  /// Defines control behavior when the user can drag a row or column over an area of the grid that has been
  /// left blank to force it to be frozen in place.
  /// </summary>
  public enum AllowFreezingEnum {
    /// <summary>
    /// Does not allow anything to be frozen in place.
    /// </summary>
    None,
    /// <summary>
    /// Allows columns to be frozen in place.
    /// </summary>
    Columns,
    /// <summary>
    /// Allows rows to be frozen in place.
    /// </summary>
    Rows,
    /// <summary>
    /// Allows both rows and columns to be frozen in place.
    /// </summary>
    Both
  }
}
