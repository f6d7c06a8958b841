using System;
using System.Collections.Generic;

namespace C1.iOS.Grid
{
	/// <summary>
	/// Represent a range of cell indices.
	/// </summary>
	public class GridCellRange
	{
		/// <summary>
		/// Creates a single-cell range whose both ends are the same cell.
		/// </summary>
		public GridCellRange(int row, int col)
		{
			this.Column = col;
			this.Row = row;
			this.Column2 = col;
			this.Row2 = row;
		}
		/// <summary>
		/// Corners may be given in any order; they are normalised so Row &lt;= Row2 and Column
		/// &lt;= Column2, e.g. (5,3,2,1) becomes rows 2..5, columns 1..3.
		/// </summary>
		public GridCellRange(int row1, int col1, int row2, int col2)
		{
			this.Column = Math.Min(col1, col2);
			this.Row = Math.Min(row1, row2);
			this.Column2 = Math.Max(col1, col2);
			this.Row2 = Math.Max(row1, row2);
		}
		public GridCellRange(GridCellRange range)
		{
			this.Column = range.Column;
			this.Column2 = range.Column2;
			this.Row = range.Row;
			this.Row2 = range.Row2;
		}

		/// <summary>
		/// Gets or sets a column index.
		/// </summary>
		public int Column { get; set; }

		/// <summary>
		/// Gets or sets a row index.
		/// </summary>
		public int Row { get; set; }

		/// <summary>
		/// Gets or sets an index of the column on the other end of the range.
		/// </summary>
		public int Column2 { get; set; }

		/// <summary>
		/// Gets or sets an index of the row on the other end of the range.
		/// </summary>
		public int Row2 { get; set; }

		/// <summary>
		/// Gets a value indicating whether range is single cell range.
		/// </summary>
		public bool IsSingleCell => this.Row == this.Row2 && this.Column == this.Column2;

		/// <summary>
		/// Gets the sequence of cell ranges that covers all cells within this range.
		/// </summary>
		public IEnumerable<GridCellRange> Cells
		{
			// Yields row by row, left to right; setting Row2 below Row through the setters yields
			// nothing.
			get
			{
				for (int row = this.Row; row <= this.Row2; row++)
				{
					for (int col = this.Column; col <= this.Column2; col++)
					{
						yield return new GridCellRange(row, col);
					}
				}
			}
		}

		/// <summary>
		/// Determines whether this range intersects with another.
		/// </summary>
		/// <param name="range">Another range.</param>
		/// <returns>True if this range intersects with another.</returns>
		public bool Intersects(GridCellRange range)
		{
			// Two ranges overlap when one starts inside the other on both axes; a null range never
			// intersects.
			if (range == null)
				return false;

			var intersectsRow = (range.Row >= this.Row && range.Row <= this.Row2) ||
				(this.Row >= range.Row && this.Row <= range.Row2);
			var intersectsColumn = (range.Column >= this.Column && range.Column <= this.Column2) ||
				(this.Column >= range.Column && this.Column <= range.Column2);
			return intersectsRow && intersectsColumn;
		}

		/// <summary>
		/// Determines whether a cell range is contained within this range.
		/// </summary>
		/// <param name="rng">Cell range.</param>
		/// <returns>True if the range is within this cell range.</returns>
		public bool Contains(GridCellRange rng)
		{
			// Checking both corners suffices only while the normalised Row <= Row2 and Column <=
			// Column2 order holds; throws on null.
			return this.Contains(rng.Row, rng.Column) && this.Contains(rng.Row2, rng.Column2);
		}

		/// <summary>
		/// Determines whether cell is contained within this range.
		/// </summary>
		/// <param name="row">Row index.</param>
		/// <param name="col">Colum index.</param>
		/// <returns>True if the cell is within this range.</returns>
		public bool Contains(int row, int col)
		{
			var rowInside = row >= this.Row && row <= this.Row2;
			var columnInside = col >= this.Column && col <= this.Column2;
			return rowInside && columnInside;
		}

		/// <summary>
		/// Determines whether a row is contained within the range.
		/// </summary>
		/// <param name="row">Row index.</param>
		/// <returns>True if row is within this range.</returns>
		public bool ContainsRow(int row)
		{
			return row >= this.Row && row <= this.Row2;
		}

		/// <summary>
		/// Determines whether a column is contained within the range.
		/// </summary>
		/// <param name="col">Column index.</param>
		/// <returns>True if column is within this range.</returns>
		public bool ContainsColumn(int col)
		{
			return col >= this.Column && col <= this.Column2;
		}

		/// <summary>
		/// Returns a string that represents this range.
		/// </summary>
		/// <returns>A string that represents this range.</returns>
		public override string ToString()
		{
			string s = this.IsSingleCell 
				? string.Format("({0},{1})", Row, Column)
				: string.Format("({0},{1})->({2},{3})", Row, Column, Row2, Column2);
			return s;
		}

		public override bool Equals(object obj)
		{
			var rng = obj as GridCellRange;
			return rng != null &&
				rng.Row == this.Row &&
				rng.Column == this.Column &&
				rng.Row2 == this.Row2 &&
				rng.Column2 == this.Column2;
		}

		/// <summary>
		/// XOR of the four indices makes mirrored ranges collide, e.g. (1,2)-&gt;(3,4) and
		/// (3,4)-&gt;(1,2); this affects hashing speed only, not equality.
		/// </summary>
		public override int GetHashCode()
		{
			return
				this.Row.GetHashCode() ^
				this.Row2.GetHashCode() ^
				this.Column.GetHashCode() ^
				this.Column2.GetHashCode();
		}

		public static bool operator ==(GridCellRange r1, GridCellRange r2)
		{
			// The static object.Equals handles reference equality and both-null before any member
			// access, so neither operand is dereferenced when null.
			if (Equals(r1, r2))
			{
				return true;
			}

			if (Equals(r1, null) || Equals(r2, null))
			{
				return false;
			}

			return r1.Equals(r2);
		}

		public static bool operator !=(GridCellRange r1, GridCellRange r2)
		{
			return !(r1 == r2);
		}
	}
}
