/*
 * Describes an inclusive rectangle of rows and columns, with tests for containment and overlap.
 * The four-argument constructor and both setters call Normalize, which keeps the bounds
 * non-negative and ordered.
 */
using System;

namespace C1.ZenraFen
{
	/// <summary>
	/// Implements a rectangular cell range.
	/// </summary>
	internal class CellRange
	{
		int	firstRow=0;
		int	firstColumn=0;
		int	lastRow=0;
		int	lastColumn=0;
		/// <summary>
		/// In the default range the last bounds are before the first, so RowCount and ColumnCount
		/// are 0 and IsEmpty is true.
		/// </summary>
		public CellRange()
		{
			firstRow=0;
			lastRow=-1;
			firstColumn=0;
			lastColumn=-1;
		}
		/// <summary>
		/// Arguments are first row, last row, first column and last column. Only the last row and
		/// last column are checked against the 65536-row and 256-column limits, and Normalize runs
		/// afterwards. For example, (5, 2, 3, 1) becomes rows 2..5 and columns 1..3.
		/// </summary>
		public CellRange( int A_0, int A_1, int A_2, int A_3 )
		{
			if ( A_1 >= 65536 )
			{
				throw new System.ArgumentException( Metafile.Util.Localization.Strings.Translate( "Maximum number of rows exceeded (65536)." ) );
			}
			if ( A_3 >= 256 )
			{
				throw new System.ArgumentException( Metafile.Util.Localization.Strings.Translate( "Maximum number of columns exceeded (256)." ) );
			}
			firstRow = A_0;
			lastRow = A_1;
			firstColumn = A_2;
			lastColumn = A_3;
			Normalize();
		}
		public bool IsEmpty
		{
			get
			{
				return ( this.RowCount < 1 || this.ColumnCount < 1 );
			}
		}
		public int FirstRow
		{
			get
			{
				return firstRow;
			}
		}
		public int FirstColumn
		{
			get
			{
				return firstColumn;
			}
		}
		public int RowCount
		{
			get
			{
				return lastRow - firstRow + 1;
			}
		}
		public int ColumnCount
		{
			get
			{
				return lastColumn - firstColumn + 1;
			}
		}
		public int LastRow
		{
			get
			{
				return lastRow;
			}
			// Normalize runs after every change, so setting LastRow to -1 on an empty default
			// range clamps it to 0 and yields a single row.
			set
			{
				lastRow = value;
				Normalize();
			}
		}
		public int LastColumn
		{
			get
			{
				return lastColumn;
			}
			set
			{
				lastColumn = value;
				Normalize();
			}
		}
		public bool Contains( int A_0, int A_1 )
		{
			if ( firstRow <= A_0 && lastRow >= A_0 && firstColumn <= A_1 && lastColumn >= A_1 )
			{
				return true;
			}
			return false;
		}
		/// <summary>
		/// Two ranges overlap unless one lies entirely above, below, left of or right of the other;
		/// sharing a single edge cell counts as overlap.
		/// </summary>
		public bool Overlaps( CellRange A_0 )
		{
			if ( firstRow > A_0.LastRow || lastRow < A_0.FirstRow )
			{
				return false;
			}
			if ( firstColumn > A_0.LastColumn || lastColumn < A_0.FirstColumn )
			{
				return false;
			}
			return true;
		}
		/// <summary>
		/// A memberwise copy is complete because the range holds only integers.
		/// </summary>
		internal CellRange Clone()
		{
			CellRange range=( CellRange ) MemberwiseClone();
			return range;
		}
		/// <summary>
		/// Clamps negative bounds to 0, then swaps any reversed pair, so afterwards 0 &lt;=
		/// firstRow &lt;= lastRow and 0 &lt;= firstColumn &lt;= lastColumn.
		/// </summary>
		internal void Normalize()
		{
			if ( firstRow < 0 )
			{
				firstRow = 0;
			}
			if ( lastRow < 0 )
			{
				lastRow = 0;
			}
			if ( firstColumn < 0 )
			{
				firstColumn = 0;
			}
			if ( lastColumn < 0 )
			{
				lastColumn = 0;
			}
			if ( firstRow > lastRow )
			{
				int m=lastRow;
				lastRow = firstRow;
				firstRow = m;
			}
			if ( firstColumn > lastColumn )
			{
				int m=lastColumn;
				lastColumn = firstColumn;
				firstColumn = m;
			}
		}
	}
}
