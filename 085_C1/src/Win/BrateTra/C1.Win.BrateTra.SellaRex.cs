namespace C1.Win.BrateTra {
  /// <summary>
  /// Specifies direction of borders of the cell.
  /// </summary>
  public enum BorderDirEnum {
    /// <summary>
    /// Both horizontal and vertical borders.
    /// </summary>
    Both,
    /// <summary>
    /// Only horizontal borders.
    /// </summary>
    Horizontal,
    /// <summary>
    /// Only vertical borders.
    /// </summary>
    Vertical
  }
  /// <summary>
  /// Specifies what style to use for the cell's border.
  /// </summary>
  public enum BorderStyleEnum {
    /// <summary>
    /// No border.
    /// </summary>
    None,
    /// <summary>
    /// Flat 1D borders style.
    /// </summary>
    Flat,
    /// <summary>
    /// Double-struck border style.
    /// </summary>
    Double,
    /// <summary>
    /// 3D raised border style.
    /// </summary>
    Raised,
    /// <summary>
    /// 3D inset border style.
    /// </summary>
    Inset,
    /// <summary>
    /// Grooved 3D border.
    /// </summary>
    Groove,
    /// <summary>
    /// Fillet border style.
    /// </summary>
    Fillet,
    /// <summary>
    /// Dotted border.
    /// </summary>
    Dotted
  }

}
