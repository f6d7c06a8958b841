/*
 * Sorts ExcelCell objects. Cells whose vertical spans touch compare by Order first, and any tie
 * falls through to Top, then larger Fill first, then Left.
 */
using System.Collections;

internal class CellComparer : IComparer
{
	public int Compare(object x, object y)
	{
		ExcelCell first = (ExcelCell)x;
		ExcelCell second = (ExcelCell)y;
		int result = 0;
		if ((first.Top >= second.Top && first.Top <= second.Top + second.Height) || (second.Top >= first.Top && second.Top <= first.Top + first.Height))
		{
			result = first.Order - second.Order;
			if (result != 0)
			{
				return result;
			}
		}
		// Scaling by 100 before truncating makes tops closer than 0.01 compare equal. For example,
		// 1.004 and 1.009 give (int)(-0.5) = 0.
		result = (int)(first.Top * 100f - second.Top * 100f);
		if (result != 0)
		{
			return result;
		}
		result = second.Fill - first.Fill;
		if (result != 0)
		{
			return result;
		}
		result = (int)(first.Left * 100f - second.Left * 100f);
		return result;
	}
}
