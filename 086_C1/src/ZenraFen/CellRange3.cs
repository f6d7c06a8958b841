/*
 * Holds a rectangular block of cells as inclusive row and column bounds. It can be built from
 * range text, a single cell, two corners or four 16-bit values in a BIFF stream. Equality and
 * hashing use the four bounds only. ToString goes back through CellRange2, so a one-cell range
 * prints as a single address.
 */
using System;

namespace C1.ZenraFen
{
	internal class CellRange3
	{
		private int minRow;
		private int minCol;
		private int maxRow;
		private int maxCol;

		/// <summary>
		/// The first address sets both min and max. Each later address overwrites only max, with no
		/// comparison, so the bounds are the first and last cells that CellRange2 yields. If Cells
		/// yields nothing, all four bounds stay 0.
		/// </summary>
		public CellRange3(string text)
		{
			bool first = true;
			foreach (CellAddress address in new CellRange2(text).Cells())
			{
				if (first)
				{
					int row;
					this.SetMaxRow(row = address.Row());
					this.SetMinRow(row);
					int column;
					this.SetMaxCol(column = address.Column());
					this.SetMinCol(column);
				}
				else
				{
					this.SetMaxRow(address.Row());
					this.SetMaxCol(address.Column());
				}
				first = false;
			}
		}

		public CellRange3(int row, int column)
		{
			int rowValue;
			this.SetMaxRow(rowValue = row);
			this.SetMinRow(rowValue);
			int columnValue;
			this.SetMaxCol(columnValue = column);
			this.SetMinCol(columnValue);
		}

		/// <summary>
		/// The corners may come in any order: (5, 3, 2, 7) gives rows 2-5 and columns 3-7.
		/// </summary>
		public CellRange3(int row1, int column1, int row2, int column2)
		{
			this.SetMinRow(Math.Min(row1, row2));
			this.SetMaxRow(Math.Max(row1, row2));
			this.SetMinCol(Math.Min(column1, column2));
			this.SetMaxCol(Math.Max(column1, column2));
		}

		public int MinRow()
		{
			return this.minRow;
		}

		private void SetMinRow(int value)
		{
			this.minRow = value;
		}

		public int MinCol()
		{
			return this.minCol;
		}

		private void SetMinCol(int value)
		{
			this.minCol = value;
		}

		public int MaxRow()
		{
			return this.maxRow;
		}

		private void SetMaxRow(int value)
		{
			this.maxRow = value;
		}

		public int MaxCol()
		{
			return this.maxCol;
		}

		private void SetMaxCol(int value)
		{
			this.maxCol = value;
		}

		/// <summary>
		/// All fields are ints, so the copy is independent of the original.
		/// </summary>
		public CellRange3 Clone()
		{
			CellRange3 result = (CellRange3) this.MemberwiseClone();
			return result;
		}

		/// <summary>
		/// Mixes the four bounds with the multiplier 397, so ranges that have the same numbers in
		/// different positions usually hash differently.
		/// </summary>
		public override int GetHashCode()
		{
			return ((((this.MinRow() * 397) ^ this.MaxRow()) * 397 ^ this.MinCol()) * 397) ^ this.MaxCol();
		}

		public override bool Equals(object obj)
		{
			if (obj is CellRange3)
			{
				CellRange3 other = (CellRange3) obj;
				return ((((other.MinRow() == this.MinRow()) && (other.MaxRow() == this.MaxRow())) && (other.MinCol() == this.MinCol())) && (other.MaxCol() == this.MaxCol()));
			}
			// Any object that is not a CellRange3 falls back to object equality.
			return base.Equals(obj);
		}

		public override string ToString()
		{
			CellRange2 range;
			CellAddress topLeft = new CellAddress(this.MinRow(), this.MinCol());
			if (this.MinRow() == this.MaxRow() && this.MinCol() == this.MaxCol())
			{
				range = new CellRange2(new CellAddress[] { topLeft });
			}
			else
			{
				CellAddress bottomRight = new CellAddress(this.MaxRow(), this.MaxCol());
				range = new CellRange2(new CellAddress[] { topLeft, bottomRight });
			}
			return range.ToString();
		}

		/// <summary>
		/// The stream order is minRow, maxRow, minCol, maxCol, as four ushorts (8 bytes); WriteTo
		/// uses the same order.
		/// </summary>
		internal CellRange3(BiffReader reader)
		{
			this.SetMinRow((int) reader.ReadUInt16());
			this.SetMaxRow((int) reader.ReadUInt16());
			this.SetMinCol((int) reader.ReadUInt16());
			this.SetMaxCol((int) reader.ReadUInt16());
		}

		internal void WriteTo(BiffWriter writer)
		{
			writer.WriteUInt16((ushort) this.MinRow());
			writer.WriteUInt16((ushort) this.MaxRow());
			writer.WriteUInt16((ushort) this.MinCol());
			writer.WriteUInt16((ushort) this.MaxCol());
		}
	}
}
