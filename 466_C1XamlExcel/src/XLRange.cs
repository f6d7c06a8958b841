using System;
using System.Collections.Generic;

namespace C1.Xaml.Excel
{
	/// <summary>
	/// Describe range of cells.
	/// </summary>
	public class XLRange
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="XLRange" /> class.
		/// </summary>
		/// <param name="areaRef">Link to another cell or area.</param>
		/// <param name="mode">the XLReferenceMode.A1 or XLReferenceMode.R1C1.</param>
		public XLRange(string areaRef, XLReferenceMode mode = XLReferenceMode.A1)
		{
			// The first cell reference sets both corners; every later one moves only the last
			// corner, so the range ends at the last reference listed.
			bool first = true;
			AreaReference area = new AreaReference(areaRef, mode);
			foreach (CellReference reference in area.CellReferences)
			{
				if (first)
				{
					RowFirst = RowLast = reference.Row;
					ColumnFirst = ColumnLast = reference.Column;
				}
				else
				{
					RowLast = reference.Row;
					ColumnLast = reference.Column;
				}
				first = false;
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="XLRange" /> class.
		/// </summary>
		/// <param name="row">Specified row index.</param>
		/// <param name="col">Specified column index.</param>
		public XLRange(int row, int col)
		{
			RowFirst = RowLast = row;
			ColumnFirst = ColumnLast = col;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="XLRange" /> class.
		/// </summary>
		/// <param name="rowFirst">Specified first row index.</param>
		/// <param name="colFirst">Specified first column index.</param>
		/// <param name="rowLast">Specified last row index.</param>
		/// <param name="colLast">Specified last column index.</param>
		public XLRange(int rowFirst, int colFirst, int rowLast, int colLast)
		{
			// Corners are normalised so first is never greater than last, whichever order they are
			// given in.
			RowFirst = Math.Min(rowFirst, rowLast);
			RowLast = Math.Max(rowFirst, rowLast);
			ColumnFirst = Math.Min(colFirst, colLast);
			ColumnLast = Math.Max(colFirst, colLast);
		}

		/// <summary>
		/// Gets the first row index.
		/// </summary>
		public int RowFirst { get; private set; }

		/// <summary>
		/// Gets the first column index.
		/// </summary>
		public int ColumnFirst { get; private set; }

		/// <summary>
		/// Gets the last row index.
		/// </summary>
		public int RowLast { get; private set; }

		/// <summary>
		/// Gets the last column index.
		/// </summary>
		public int ColumnLast { get; private set; }

		/// <summary>
		/// Clones this instance.
		/// </summary>
		public XLRange Clone()
		{
			return (XLRange)this.MemberwiseClone();
		}

		/// <summary>
		/// Internals the use.
		/// </summary>
		public override int GetHashCode()
		{
			// cannot use special GetHashCode()
			return base.GetHashCode();
		}

		/// <summary>
		/// Internals the use.
		/// </summary>
		/// <param name="obj">The object.</param>
		public override bool Equals(object obj)
		{
			if (obj is XLRange)
			{
				XLRange range = (XLRange)obj;
				return (range.RowFirst == RowFirst &&
						range.RowLast == RowLast &&
						range.ColumnFirst == ColumnFirst &&
						range.ColumnLast == ColumnLast);
			}
			// For any other type the comparison falls back to reference equality.
			return base.Equals(obj);
		}

		/// <summary>
		/// Internals the use.
		/// </summary>
		public override string ToString()
		{
			AreaReference area;
			CellReference a = new CellReference(RowFirst, ColumnFirst);
			// A single cell is written as one reference rather than a two-cell area.
			if (RowFirst == RowLast && ColumnFirst == ColumnLast)
			{
				area = new AreaReference(new CellReference[] { a });
			}
			else
			{
				CellReference b = new CellReference(RowLast, ColumnLast);
				area = new AreaReference(new CellReference[] { a, b });
			}
			return area.ToString();
		}

		/// <summary>
		/// Shifts the range by delta for an insert (positive) or removal (negative) at row; a
		/// removal passes the row after the removed block. Example: rows 5 to 10, removing rows 3
		/// and 4 (row 5, delta -2) gives 3 to 8, removing rows 3 to 6 (row 7, delta -4) gives 3 to 6.
		/// </summary>
		internal void RowCorrect(int row, int delta)
		{
			if (row <= RowFirst)
				RowFirst += delta;
			else if (delta < 0 && row + delta < RowFirst)
				RowFirst = row + delta; // removed rows that start before the first row
			if (row <= RowLast)
				RowLast += delta;
			else if (delta < 0 && row + delta <= RowLast && RowFirst < RowLast)
				RowLast += delta; // for rows before first row
		}

		/// <summary>
		/// Same rule as RowCorrect, applied to columns.
		/// </summary>
		internal void ColumnCorrect(int col, int delta)
		{
			if (col <= ColumnFirst)
				ColumnFirst += delta;
			if (col <= ColumnLast)
				ColumnLast += delta;
			else if (delta < 0 && col + delta <= ColumnLast && ColumnFirst < ColumnLast)
				ColumnLast += delta; // for columns before first column
		}

		/// <summary>
		/// Internal use.
		/// </summary>
		/// <param name="areaRef">Link to another cell or area.</param>
		/// <param name="mode">the XLReferenceMode.A1 or XLReferenceMode.R1C1.</param>
		/// <returns>The ranges listed in <paramref name="areaRef"/>.</returns>
		internal static XLRange[] Create(string areaRef, XLReferenceMode mode = XLReferenceMode.A1)
		{
			List<XLRange> list = new List<XLRange>();
			// Ranges are separated by single spaces; empty pieces from repeated spaces are
			// skipped.
			foreach (var el in areaRef.Split(' '))
			{
				if (el.Length > 0)
				{
					var range = new XLRange(el, mode);
					list.Add(range);
				}
			}
			return list.ToArray();
		}
	}
}
