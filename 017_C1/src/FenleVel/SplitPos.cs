namespace C1.FenleVel
{
  /// <summary>
  /// Position on a page that is suitable for starting a new page.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
  public struct SplitPos
  {
    /// <summary>
    /// Horizontal or vertical position.
    /// </summary>
    public double Pos;

    /// <summary>
    /// If this split falls into the middle of the some parent control and the parent has a specified page 'padding' value, 
    /// then {SpaceForBreak} is the value reducing the page height by to correct split result.
    /// </summary>
    public double SpaceForHardBreak;

    /// <summary>
    /// If <b>true</b>, it is a position caused by a "hard page break" (e.g., <see cref="PageBreakAfter"/> property of classes deriving from <see cref="RecordBase"/>);
    /// otherwise it is just a natural place to break because of the layout.
    /// </summary>
    public bool HardBreak;

    /// <summary>
    /// Constructs a new <see cref="SplitPos"/>
    /// </summary>
    /// <param name="pos">Horizontal or vertical position.</param>
    /// <param name="hardBreak">true if it is a split caused by "page break after" properties of any report render object.</param>
    /// <param name="spaceForHardBreak">
    /// If this split falls into the middle of the some parent control and the parent has a specified page 'padding' value, 
    /// then {SpaceForBreak} is the value reducing the page height by to correct split result.
    /// </param>
    public SplitPos(double pos, bool hardBreak, double spaceForHardBreak)
    {
      // Fields are assigned one by one because a struct constructor has to assign every field
      // before it returns.
      Pos = pos;
      HardBreak = hardBreak;
      // Only matters when the split falls inside a parent with page padding; it is the amount to
      // take off the page height there.
      SpaceForHardBreak = spaceForHardBreak;
    }
  }
}
