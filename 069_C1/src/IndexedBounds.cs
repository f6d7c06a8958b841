/// <summary>
/// Pairs a row and column index with a rectangle; the fields start at -1 and Rectangle.Empty until
/// the constructor sets them.
/// </summary>
internal class IndexedBounds
{
	public int RowIndex = -1;
	public int ColumnIndex = -1;
	public System.Drawing.Rectangle Bounds = System.Drawing.Rectangle.Empty;
	public IndexedBounds(int rowIndex, int columnIndex, System.Drawing.Rectangle bounds)
	{
		RowIndex = rowIndex;
		ColumnIndex = columnIndex;
		Bounds = bounds;
	}
}
