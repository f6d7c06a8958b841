namespace C1.Win.C1Gauge
{
  /// <summary>
  /// Specifies the shape types for dial pointer and dial mark.
  /// </summary>
  public enum C1GaugePointerShape
  {
    /// <summary>
    /// Custom
    /// </summary>
    Custom,
    /// <summary>
    /// Arrow1.
    /// </summary>
    Arrow1,
    /// <summary>
    /// Arrow2.
    /// </summary>
    Arrow2,
    /// <summary>
    /// Arrow3.
    /// </summary>
    Arrow3,
    /// <summary>
    /// Rectangle.
    /// </summary>
    Rectangle,
    /// <summary>
    /// Round.
    /// </summary>
    Round,
    /// <summary>
    /// Thumb.
    /// </summary>
    Thumb,
    /// <summary>
    /// Triangle.
    /// </summary>
    Triangle,
  }
}
