/*
 * Event data for a grid change: the kind of change plus a cell range, where -1 marks a coordinate
 * that does not apply.
 */
namespace C1.Win.BrateTra
{
  public class GridChangedEventArgs : System.EventArgs
  {
    /// <summary>
    /// A change with no location, where all four coordinates are -1.
    /// </summary>
    internal GridChangedEventArgs(GridChangedTypeEnum changeType)
    {
      StartRow = EndRow = StartCol = EndCol = -1;
      GridChangedType = changeType;
    }

    internal GridChangedEventArgs(GridChangedTypeEnum changeType, int startRow, int startCol, int endRow, int endCol)
    {
      StartRow = startRow;
      StartCol = startCol;
      EndRow = endRow;
      EndCol = endCol;
      GridChangedType = changeType;
    }

    /// <summary>
    /// A single-cell form: only the start coordinates are set, and EndRow and EndCol are -1.
    /// </summary>
    internal GridChangedEventArgs(GridChangedTypeEnum changeType, int row, int col)
    {
      StartRow = row;
      StartCol = col;
      EndRow = EndCol = -1;
      GridChangedType = changeType;
    }

    public GridChangedTypeEnum GridChangedType { get; }
    public int StartRow { get; }
    public int StartCol { get; }
    public int EndRow { get; }
    public int EndCol { get; }
  }
}
