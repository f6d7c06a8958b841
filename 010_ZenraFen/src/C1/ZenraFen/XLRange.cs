using System;
using System.Collections.Generic;

namespace C1.ZenraFen
{
	/// <summary>
	/// Specifies a range of cells based on row and column indexes, rather than names or references.
	/// </summary>
	public class XLRange
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="XLRange"/> class.
		/// </summary>
		/// <param name="areaRef">The range of cells as string.</param>
		/// <param name="mode">The mode of range reference.</param>
		public XLRange(string areaRef, XLReferenceMode mode = XLReferenceMode.A1)
		{
			// The top-left cell of the first area sets both corners; each later area's top-left
			// cell overwrites the last corner. These corners are not reordered.
			bool first = true;
			AreaReference refs = new AreaReference(areaRef, mode);
			foreach (CellReference r in refs.Areas)
			{
				if (first)
				{
					RowFirst = RowLast = r.Row1;
					ColumnFirst = ColumnLast = r.Column1;
				}
				else
				{
					RowLast = r.Row1;
					ColumnLast = r.Column1;
				}
				first = false;
			}
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="XLRange"/> class.
		/// </summary>
		/// <param name="row">Index of row for one-celled range.</param>
		/// <param name="col">Index of column for one-celled range.</param>
		public XLRange(int row, int col)
		{
			RowFirst = RowLast = row;
			ColumnFirst = ColumnLast = col;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="XLRange"/> class.
		/// </summary>
		/// <param name="rowFirst">Index of the first row.</param>
		/// <param name="colFirst">Index of the first column.</param>
		/// <param name="rowLast">Index of the last row.</param>
		/// <param name="colLast">Index of the last column.</param>
		public XLRange(int rowFirst, int colFirst, int rowLast, int colLast)
		{
			// Corners are normalized so that First is never greater than Last.
			RowFirst = Math.Min(rowFirst, rowLast);
			RowLast = Math.Max( rowFirst, rowLast );
			ColumnFirst = Math.Min(colFirst, colLast);
			ColumnLast = Math.Max(colFirst, colLast);
		}

		/// <summary>
		/// Gets the index of the first row.
		/// </summary>
		public int RowFirst { get; private set; }
		/// <summary>
		/// Gets the index of the first column.
		/// </summary>
		public int ColumnFirst { get; private set; }
		/// <summary>
		/// Gets the index of the last row.
		/// </summary>
		public int RowLast { get; private set; }
		/// <summary>
		/// Gets the index of the last column.
		/// </summary>
		public int ColumnLast { get; private set; }

		#region ** methods
		///<summary>
		///Clones this object.
		///</summary>
		///<returns>A clone of this object.</returns>
		public XLRange Clone()
		{
			return (XLRange)this.MemberwiseClone();
		}

		/// <summary>
		/// Serves as a hash function for the current <see cref="XLRange"/>.
		/// </summary>
		/// <returns>
		/// A hash code for the current <see cref="XLRange"/>.
		/// </returns>
		public override int GetHashCode()
		{
			unchecked
			{
				return ((RowFirst * 397 ^ RowLast) * 397 ^ ColumnFirst) * 397 ^ ColumnLast;
			}
		}

		/// <summary>
		/// Determines whether the specified object is equal to the current object.
		/// </summary>
		/// <param name="obj">The object to compare with the current object.</param>
		/// <returns>
		/// <c>true</c> if the specified object is equal to the current object; otherwise, <c>false</c>.
		/// </returns>
		public override bool Equals(object obj)
		{
			if(obj is XLRange)
			{
				XLRange t = (XLRange)obj;
				// Ranges are equal when all four bounds match.
				return t.RowFirst == RowFirst && t.RowLast == RowLast && t.ColumnFirst == ColumnFirst && t.ColumnLast == ColumnLast;
			}
			return base.Equals(obj);
		}

		///<summary>
		///Returns a string that represents the current object.
		///</summary>
		///<returns>A string that represents the current object.</returns>
		public override string ToString()
		{
			AreaReference rf;
			CellReference r1 = new CellReference(RowFirst, ColumnFirst);
			// A one-cell range prints as a single reference.
			if (RowFirst == RowLast && ColumnFirst == ColumnLast)
			{
				rf = new AreaReference(new CellReference[] { r1 });
			}
			else
			{
				CellReference r2 = new CellReference(RowLast, ColumnLast);
				rf = new AreaReference(new CellReference[] { r1, r2 });
			}
			return rf.ToString();
		}

		#region ** internal
		internal XLRange(RecordReader rd)
		{
			// The on-disk order is first row, last row, first column, last column, each as 16
			// bits.
			RowFirst = rd.ReadUInt16();
			RowLast = rd.ReadUInt16();
			ColumnFirst = rd.ReadUInt16();
			ColumnLast = rd.ReadUInt16();
		}

		internal void Write(RecordWriter wr)
		{
			wr.Write((ushort)RowFirst);
			wr.Write((ushort)RowLast);
			wr.Write((ushort)ColumnFirst);
			wr.Write((ushort)ColumnLast);
		}

		// ShiftRows and ShiftColumns update associated ranges
		// after shifting cells in a sheet
		internal void ShiftRows(int from, int offset)
		{
			// Edges at or after from move by offset; rows 3..6 with from 5 and offset 2 become
			// 3..8. For a negative offset that reaches back over the end, only the end moves, to the
			// row before the deleted block: rows 3..6 with from 8 and offset -3 become 3..4.
			if (from <= RowFirst) RowFirst += offset;
			else if (offset < 0 && from + offset < RowFirst) RowFirst = from + offset;
			if (from <= RowLast) RowLast += offset;
			else if (offset < 0 && from + offset <= RowLast && RowFirst<RowLast)
				RowLast = Math.Max(RowFirst, from + offset - 1);
		}
		internal void ShiftColumns(int from, int offset)
		{
			// Same rules as ShiftRows, applied to columns.
			if (from <= ColumnFirst) ColumnFirst += offset;
			if (from <= ColumnLast) ColumnLast += offset;
			else if (offset < 0 && from + offset <= ColumnLast && ColumnFirst < ColumnLast)
				ColumnLast = Math.Max(ColumnFirst, from + offset - 1);
		}

		// parse a sequential series of XLRanges into an array
		internal static XLRange[] ParseList(string rngrefs, XLReferenceMode mode = XLReferenceMode.A1)
		{
			List<XLRange> ranges = new List<XLRange>();
			// References are space separated; empty pieces from repeated spaces are skipped.
			string[] refs = rngrefs.Split(' ');
			foreach(string rngref in refs)
			{
				if(rngref.Length == 0) continue;
				XLRange rng = new XLRange(rngref, mode);
				ranges.Add(rng);
			}
			return ranges.ToArray();
		}
		#endregion
		#endregion
	}
}
