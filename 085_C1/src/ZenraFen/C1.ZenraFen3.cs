namespace C1.ZenraFen {
  /// <summary>
  /// Specifies the type of cell reference
  /// </summary>
  public enum ReferenceType : byte {
    /// <summary>
    /// "R1C1" or "$A$1" absolute reference type
    /// </summary>
    Absolute = 0,
    /// <summary>
    /// Relative reference type (for example "R[-5]C[10]" or "A1")
    /// </summary>
    Relative = 1
  }
}
