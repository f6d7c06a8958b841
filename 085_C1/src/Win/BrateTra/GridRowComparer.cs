/*
 * Orders grid rows for sorting by comparing their cells column by column from _col1 to _col2, and
 * the first column that differs decides. Each column uses the comparer's sort flags or, with
 * UseColSort, that column's own Sort flags. Columns marked neither ascending nor descending are
 * skipped, and equal rows keep their original index order.
 */
using System;
using System.Collections;
using System.Globalization;

namespace C1.Win.BrateTra
{
	class GridRowComparer : IComparer
	{
		internal GridModel _grid;
		int _col1;
		int _col2;

		SortFlags _order;
		bool _forceString;
		bool _asDisplayed;
		bool _ignoreCase;
		bool _reverse;
		bool _noSort;

		internal GridRowComparer(GridModel grid, SortFlags order, int colFrom, int colTo)
		{
			_grid = grid;
			_col1 = colFrom;
			_col2 = colTo;
			_order = order;
			_forceString = false;
			_noSort = false;
		}

		internal void UpdateFlags(SortFlags order)
		{
			_ignoreCase = (order & SortFlags.IgnoreCase) != 0;
			_asDisplayed = (order & SortFlags.AsDisplayed) != 0;
			_reverse = (order & SortFlags.Descending) != 0;
			_noSort = ((order & (SortFlags.Ascending | SortFlags.Descending)) == 0);
		}

		public int Compare(object x, object y)
		{
			int cmp = 0;
			Row r1 = (Row)x;
			Row r2 = (Row)y;

			if (r1.Equals(r2)) return 0;
			UpdateFlags(_order);

			for (int c = _col1; c <= _col2; c++)
			{
				if ((_order & SortFlags.UseColSort) != 0)
					UpdateFlags(_grid._cols[c].Sort);

				if (!_noSort)
				{
					if (_asDisplayed || _forceString)
					{
						string s1 = _grid.GetDataDisplay(r1.Index, c);
						string s2 = _grid.GetDataDisplay(r2.Index, c);

						// Numeric display strings compare by value, so 9 sorts before 10, although
						// as text 10 would come first.
						if (_forceString && Util.Types.IsNumeric(s1) && Util.Types.IsNumeric(s2))
						{
							double d1 = Util.Types.ParseDouble(s1);
							double d2 = Util.Types.ParseDouble(s2);
							cmp = (d1 > d2) ? 1 : (d1 < d2) ? -1 : 0;
						}
						else
							cmp = string.Compare(s1, s2, _ignoreCase, CultureInfo.CurrentCulture);
					}
					else
					{
						object o1 = _grid.GetData(r1.Index, c);
						object o2 = _grid.GetData(r2.Index, c);
						cmp = (o1 is string && o2 is string) ? string.Compare((string)o1, (string)o2, _ignoreCase, CultureInfo.CurrentCulture) : Util.Types.Compare(o1, o2);
						// Types.Compare returns -2 when two values cannot be compared. String mode
						// then stays on for this comparer and the comparison restarts.
						if (cmp < -1)
						{
							// found object that is not IComparable and does not override Equals
							// try again comparing as strings
							_forceString = true;
							return Compare(x, y);
						}
					}
					if (cmp != 0) break;
				}
			}
			// With UseColSort, _reverse holds the flags of the column where the loop stopped.
			if (_reverse)
				cmp = -cmp;

			// Ties are broken by index: rows 3 and 7 give -4, which keeps row 3 first.
			if (cmp == 0)
				cmp = r1._index - r2._index;

			return cmp;
		}
	}
}
