/*
 * Orders grid rows for sorting by comparing their cells from _colFrom to _colTo, column by column,
 * and stopping at the first column that differs. The flags come from the comparer's own SortFlags
 * or, when UseColSort is set, from each column's Sort. Rows that tie fall back to SortIndex order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using C1.Win.BrateTra.Util;

namespace C1.Win.BrateTra
{
	internal class RowComparer : IComparer
	{
		#region Fields

		internal BrateTraBase Grid;
		private int _colFrom, _colTo;
		private SortFlags _sort;
		private bool _force;
		private bool _ignoreCase;
		private bool _asDisplayed;
		private bool _desending;
		private bool _defSort;

		#endregion

		#region Constructors

		internal RowComparer(BrateTraBase g, SortFlags sort, int col1, int col2)
		{
			Grid = g;
			_colFrom = col1;
			_colTo = col2;

			_sort = sort;
			_force = false;
			_defSort = false;
		}

		#endregion

		#region Misc

		internal void ApplyFlags(SortFlags flags)
		{
			_ignoreCase = (flags & SortFlags.IgnoreCase) != 0;
			_asDisplayed = (flags & SortFlags.AsDisplayed) != 0;
			_desending = (flags & SortFlags.Descending) != 0;
			// A flag set with neither Ascending nor Descending marks the column as unsorted, and
			// Compare skips it.
			_defSort = (flags & (SortFlags.Ascending | SortFlags.Descending)) == 0;
		}

		#endregion

		#region IComparer Members

		public int Compare(object x, object y)
		{
			int result = 0;
			Row rowx = (Row)x, rowy = (Row)y;
			if (rowx.Equals(rowy))
				return 0;

			// Resets to the comparer's own flags on every call, because UseColSort may have left
			// the last column's flags in place.
			ApplyFlags(_sort);
			for (int c = _colFrom; c <= _colTo; c++)
			{
				if ((_sort & SortFlags.UseColSort) != 0)
					ApplyFlags(Grid.Cols[c].Sort);

				if (_defSort)
					continue;

				if (_asDisplayed || _force)
				{
					string val1 = Grid.GetDataDisplay(rowx.Index, c);
					string val2 = Grid.GetDataDisplay(rowy.Index, c);

					// In forced mode, when both texts are numeric they compare as numbers, so "9"
					// sorts before "10". Otherwise they compare as culture-aware strings.
					if (_force && ValueConverter.IsNumericText(val1) && ValueConverter.IsNumericText(val2))
					{
						double d1 = ValueConverter.ParseDouble(val1),
							d2 = ValueConverter.ParseDouble(val2);

						result = d1 > d2 ? 1 : d1 < d2 ? -1 : 0;
					}
					else
						result = string.Compare(val1, val2, _ignoreCase, CultureInfo.CurrentCulture);
				}
				else
				{
					object val1 = Grid.GetData(rowx.Index, c, true),
						val2 = Grid.GetData(rowy.Index, c, true);

					result = (val1 is string && val2 is string ? string.Compare((string)val1, (string)val2, _ignoreCase, CultureInfo.CurrentCulture) : ValueConverter.CompareValues(val1, val2));

					// Compare treats a result below -1 as a cue to switch to display text. It sets
					// _force and reruns the whole comparison, and since _force is never cleared,
					// later calls compare display text as well.
					if (result < -1)
					{
						_force = true;
						return Compare(x, y);
					}
				}
				if (result != 0)
					break;
			}

			// The sign flip is applied to the deciding column's result before the tie-break, so
			// tied rows stay in ascending SortIndex order even when sorting descending.
			if (_desending)
				result = -result;

			if (result == 0)
				result = rowx.SortIndex - rowy.SortIndex;

			return result;
		}

		#endregion
	}
}
