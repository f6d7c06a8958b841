/// <summary>
/// ArrayList of IndexedBounds; FindBounds returns the first entry's Bounds matching both indices,
/// else Rectangle.Empty.
/// </summary>
internal class BoundsList : System.Collections.ArrayList
{
	public System.Drawing.Rectangle FindBounds(int rowIndex, int columnIndex)
	{
		System.Drawing.Rectangle result = System.Drawing.Rectangle.Empty;
		foreach (IndexedBounds item in this)
		{
			if (item.RowIndex == rowIndex && item.ColumnIndex == columnIndex)
			{
				return item.Bounds;
			}
		}
		return result;
	}
}
