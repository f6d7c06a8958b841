/*
 * Treats two solid brushes as equal when their colors match, and hashes them by color alone; two
 * null brushes also count as equal.
 */
using System.Drawing;
using System.Collections.Generic;

internal class SolidBrushComparer : IEqualityComparer<SolidBrush>
{

	#region IEqualityComparer<SolidBrush> Members

	public bool Equals(SolidBrush x, SolidBrush y)
	{
		if (x == null && y == null)
			return true;
		if (x == null || y == null)
			return false;
		return x.Color == y.Color;
	}

	public int GetHashCode(SolidBrush color)
	{
		return new ValueHasher<Color>(color.Color).GetHashCode();
	}

	#endregion
}
