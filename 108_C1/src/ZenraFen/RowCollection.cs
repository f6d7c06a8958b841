/*
 * Keeps the ordered rows of one sheet and reads and writes row records. GetRow grows the list on
 * demand up to the 65,536-row cap in InsertRow. Unlike columns, rows own their cells, so inserting
 * or removing a row touches no other row. WriteRows emits a record only for rows with a
 * non-default height, visibility or style.
 */
using Metafile.Util.Localization;
using System;
using System.Collections;
namespace C1.ZenraFen
{
	[System.Reflection.DefaultMemberAttribute("Item")]
	internal class RowCollection : System.Collections.ICollection
	{
		private Worksheet sheet;
		private System.Collections.ArrayList rows;
		private int offset;
		int System.Collections.ICollection.Count
		{
			get
			{
				return rows.Count;
			}
		}
		bool System.Collections.ICollection.IsSynchronized
		{
			get
			{
				return rows.IsSynchronized;
			}
		}
		object System.Collections.ICollection.SyncRoot
		{
			get
			{
				return rows.SyncRoot;
			}
		}
		void System.Collections.ICollection.CopyTo(System.Array array, int index)
		{
			rows.CopyTo(array, index);
		}
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return rows.GetEnumerator();
		}
		[System.Runtime.CompilerServices.SpecialName]
		public int RowCount()
		{
			return rows.Count;
		}
		[System.Runtime.CompilerServices.SpecialName]
		public Workbook GetBook()
		{
			return sheet.GetWorkbook();
		}
		[System.Runtime.CompilerServices.SpecialName]
		public Worksheet GetSheet()
		{
			return sheet;
		}
		public void Clear()
		{
			// Cells live inside each Row, so clearing the list discards them too; no per-column
			// cleanup is needed.
			rows.Clear();
			offset = 0;
		}
		public Row AddRow()
		{
			return InsertNewRow(RowCount());
		}
		public Row AppendRow(Row row)
		{
			return InsertRow(RowCount(), row);
		}
		public Row InsertNewRow(int index)
		{
			return InsertRow(index, new Row());
		}
		public bool Contains(Row row)
		{
			return rows.Contains(row);
		}
		public int IndexOf(Row row)
		{
			return rows.IndexOf(row);
		}
		public Row RemoveRowAt(int index)
		{
			if (index < 0 || index >= RowCount())
			{
				rows.RemoveAt(index);
			}
			return RemoveRow(GetRow(index));
		}
		public Row InsertRow(int index, Row row)
		{
			// The count is checked before inserting, so a sheet can hold exactly 65,536 rows.
			if (RowCount() >= 65536)
			{
				string message = q.a("Maximum number of rows exceeded (65536).");
				throw new System.ArgumentException(message);
			}
			// Ownership checks run only when the row already has a sheet, so a new Row goes
			// straight in.
			if (row.sheet != null)
			{
				if (rows.Contains(row))
				{
					string message = q.a("Row is already a member of this sheet.");
					throw new System.ArgumentException(message);
				}
				if (row.sheet.GetRows().Contains(row))
				{
					string message = q.a("Row belongs to another sheet.");
					throw new System.ArgumentException(message);
				}
			}
			row.sheet = sheet;
			rows.Insert(index, row);
			return row;
		}
		public Row RemoveRow(Row row)
		{
			rows.Remove(row);
			return row;
		}
		[System.Runtime.CompilerServices.SpecialName]
		public Row GetRow(int index)
		{
			// Missing rows are appended one by one until the index exists. An index of 65,536 or
			// more throws from InsertRow.
			while (RowCount() <= index)
			{
				AddRow();
			}
			return (Row)rows[index];
		}
		[System.Runtime.CompilerServices.SpecialName]
		public int Offset()
		{
			return offset;
		}
		[System.Runtime.CompilerServices.SpecialName]
		public void SetOffset(int value)
		{
			offset = System.Math.Max(0, value);
		}
		internal RowCollection(Worksheet sheet)
		{
			this.sheet = sheet;
			rows = new System.Collections.ArrayList();
		}
		internal RowCollection CopyForSheet(Worksheet target)
		{
			RowCollection copy = new RowCollection(target);
			copy.SetOffset(Offset());
			for (int i = 0; i < RowCount(); i++)
			{
				// Each row is cloned with its cells via Row.Clone and attached to the target sheet
				// without going through InsertRow.
				Row row = GetRow(i).Clone();
				row.sheet = target;
				copy.rows.Add(row);
			}
			return copy;
		}
		internal void ReadRowRecord(BiffReader reader)
		{
			// The record fields are row index, two skipped words, height, a skipped 32-bit value,
			// flag bits and style index.
			int rowIndex = reader.ReadUInt16();
			reader.ReadUInt16();
			reader.ReadUInt16();
			int height = reader.ReadUInt16();
			reader.ReadInt32();
			int flags = reader.ReadUInt16();
			int styleIndex = reader.ReadWord();
			Row row = sheet.GetRows().GetRow(rowIndex);
			// Bit 15 of the height marks the default height. A height is stored only when that bit
			// is clear and it differs from the sheet default; for example, 300 with a default of
			// 255 is kept.
			if ((height & 32768) == 0 && height != sheet.GetDefaultRowHeight())
			{
				row.SetHeight(height);
			}
			if ((flags & 32) != 0)
			{
				row.SetVisible(false);
			}
			// Bit 7 signals a style. Index 0 is rejected here, while column records accept it.
			if ((flags & 128) != 0 && styleIndex > 0 && styleIndex < sheet.GetWorkbook().BoundSheets.Count)
			{
				row.SetStyle(sheet.GetWorkbook().BoundSheets[styleIndex] as XlStyle);
			}
		}
		internal void WriteRows(BiffWriter writer)
		{
			for (int i = 0; i < RowCount(); i++)
			{
				WriteRow(writer, i);
			}
		}
		internal void WriteRow(BiffWriter writer, int rowIndex)
		{
			Row row = sheet.GetRows().GetRow(rowIndex);
			int columnCount = sheet.GetColumns().ColumnCount();
			// A plain row on a sheet with no columns is skipped before any flags are computed.
			if (columnCount == 0 && row.GetStyle() == null && row.Height() < 0 && row.IsVisible())
			{
				return;
			}
			// The default height is written with bit 15 set, while an explicit height is masked to
			// 15 bits with bit 15 clear. For example, an unset height with RowHeight 255 writes
			// 33023, and an explicit 300 writes 300.
			int height = sheet.RowHeight | 32768;
			if (row.height >= 0)
			{
				height = (row.height & 32767);
			}
			// 256 is the base flag, always present. Bit 5 marks hidden, bit 6 an explicit height
			// and bit 7 a style, mirroring ReadRowRecord.
			int flags = 256;
			if (row.hidden)
			{
				flags |= 32;
			}
			if (row.height >= 0)
			{
				flags |= 64;
			}
			if (row.style != null)
			{
				flags |= 128;
			}
			// A row that adds nothing to the base flag gets no record. A hidden row alone gives
			// flags 288 and is written.
			if (flags != 256)
			{
				writer.BeginRecord(ColorIndex.Row);
				writer.WriteUInt16((ushort)rowIndex);
				writer.WriteUInt16((ushort)0);
				// The sheet's column count goes in the third word of every row record.
				writer.WriteUInt16((ushort)columnCount);
				writer.WriteUInt16((ushort)height);
				writer.WriteUInt32(0u);
				writer.WriteUInt16((ushort)flags);
				writer.WriteUInt16((ushort)row.formatIndex);
				writer.EndRecord();
			}
		}
	}
}
