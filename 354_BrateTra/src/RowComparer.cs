using System;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using C1.Win.BrateTra;
using C1.Win.BrateTra.Util;

/// <summary>
/// Special comparer for sorting columns, rows, outlines.
/// </summary>
internal class RowComparer : IComparer
{
	#region Private variables

	internal Grid2 Grid; // parent grid
	private IEnumerable<int> columns;
	private SortFlags sortFlags;
	private bool compareAsText;
	private bool asDisplayed;
	private bool ignoreCase;
	private bool descending;
	private bool noSort;

	#endregion

	#region Constructors

	/// <summary>
	/// Default constructor.
	/// </summary>
	/// <param name="grid">Grid, that creates this comparer.</param>
	/// <param name="sortFlags">Flags that control the comparison.</param>
	/// <param name="columns">Columns to compare, in order.</param>
	internal RowComparer(Grid2 grid, SortFlags sortFlags, IEnumerable<int> columns)
	{
		this.Grid = grid;
		this.columns = columns;
		this.sortFlags = sortFlags;
		compareAsText = false;
		noSort = false;
	}

	#endregion

	#region Sorting

	internal void ApplySortFlags(SortFlags sortFlags)
	{
		this.ignoreCase = (sortFlags & SortFlags.IgnoreCase) != 0;
		this.asDisplayed = (sortFlags & SortFlags.AsDisplayed) != 0;
		this.descending = (sortFlags & SortFlags.Descending) != 0;
		// A column with neither Ascending nor Descending is skipped and never decides the order.
		this.noSort = (sortFlags & (SortFlags.Ascending | SortFlags.Descending)) == 0;
	}

	/// <summary>
	/// Implements IComparer. You must use "Sort" method to sort grid, never use IComparer.Compare directly.
	/// </summary>
	public int Compare(object first, object second)
	{
		int result = 0;
		Row x = (Row)first;
		Row y = (Row)second;
		if (x.Equals(y))
			return 0;
		// Restore the shared flags on each call, because UseColSort overwrites them per column.
		ApplySortFlags(sortFlags);
		foreach (int column in this.columns)
		{
			if ((sortFlags & SortFlags.UseColSort) != 0)
				ApplySortFlags(Grid.uk[column].Sort);
			if (!noSort)
			{
				if (asDisplayed || compareAsText)
				{	// compare as text
					string xs = Grid.cd(x.Index, column);
					string ys = Grid.cd(y.Index, column);
					// Numeric strings compare by value here, so "10" sorts after "9".
					if (compareAsText && Types.IsNumeric(xs) && Types.IsNumeric(ys))
					{	// compare as double
						double xd = Types.ParseDouble(xs);
						double yd = Types.ParseDouble(ys);
						result = (xd > yd) ? 1 : (xd < yd) ? -1 : 0;
					}
					else
					{	// compare as string
						result = string.Compare(xs, ys, ignoreCase, CultureInfo.CurrentCulture);
					}
				}
				else
				{	// compare Values (if value is not comparable, convert it to string)
					object xo = Grid.bz(x.Index, column);
					object yo = Grid.bz(y.Index, column);
					result = (!(xo is string) || !(yo is string)) ? Types.Compare(xo, yo) : string.Compare((string)xo, (string)yo, ignoreCase, CultureInfo.CurrentCulture);

					// A result below -1 means the values could not be compared. The whole
					// comparison is then redone as text, and compareAsText stays set for later
					// calls on this comparer.
					if (result < -1) // miss-sorting due to exception
					{
						compareAsText = true;
						return Compare(first, second);
					}
				}
				if (result != 0)
					break;
			}
		}
		// Descending comes from whichever flags were applied last, so with UseColSort it belongs
		// to the column that decided the result. Ties are broken after negation, so equal rows
		// keep ascending index order either way.
		if (descending)
			result = -result;
		// break ties by row index so that the sort is stable
		if (result == 0 )
			result = x.GetCachedIndex() - y.GetCachedIndex();
		return result;
	}

	#endregion
}
