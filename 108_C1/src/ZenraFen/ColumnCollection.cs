/*
 * Keeps the ordered columns of one sheet in step with every row's positional cell list. Inserting
 * or removing a column adds or drops a slot at the same index in each row whose cells reach that
 * far. GetColumn grows the list on demand, so reading past the end creates default columns, up to
 * the 256-column cap enforced by InsertColumn. ReadColumnRecord and WriteColumns translate between
 * the collection and column-info records, using the reader and writer passed in.
 */
using Metafile.Util.Localization;
using System;
using System.Collections;
namespace C1.ZenraFen
{
	[System.Reflection.DefaultMemberAttribute("Item")]
	internal class ColumnCollection : System.Collections.ICollection
	{
		private Worksheet sheet;
		private System.Collections.ArrayList columns;
		private int offset;
		int System.Collections.ICollection.Count
		{
			get
			{
				return columns.Count;
			}
		}
		bool System.Collections.ICollection.IsSynchronized
		{
			get
			{
				return columns.IsSynchronized;
			}
		}
		object System.Collections.ICollection.SyncRoot
		{
			get
			{
				return columns.SyncRoot;
			}
		}
		void System.Collections.ICollection.CopyTo(System.Array array, int index)
		{
			columns.CopyTo(array, index);
		}
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return columns.GetEnumerator();
		}
		[System.Runtime.CompilerServices.SpecialName]
		public int ColumnCount()
		{
			return columns.Count;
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
			// Row cell lists are indexed by column position, so they are dropped here; keeping
			// them would leave cells pointing at columns that no longer exist.
			foreach (Row item in sheet.GetRows())
			{
				item.cells = null;
			}
			columns.Clear();
			offset = 0;
		}
		public Column AddColumn()
		{
			return InsertNewColumn(ColumnCount());
		}
		public Column AppendColumn(Column column)
		{
			return InsertColumn(ColumnCount(), column);
		}
		public Column InsertNewColumn(int index)
		{
			return InsertColumn(index, new Column());
		}
		public bool Contains(Column column)
		{
			return columns.Contains(column);
		}
		public int IndexOf(Column column)
		{
			return columns.IndexOf(column);
		}
		public Column RemoveColumnAt(int index)
		{
			if (index < 0 || index >= ColumnCount())
			{
				columns.RemoveAt(index);
			}
			return RemoveColumn(GetColumn(index));
		}
		public Column InsertColumn(int index, Column column)
		{
			// The count is checked before inserting, so a sheet can reach exactly 256 columns;
			// inserting a 257th throws.
			if (ColumnCount() >= 256)
			{
				string message = q.a("Maximum number of columns exceeded (256).");
				throw new System.ArgumentException(message);
			}
			if (columns.Contains(column))
			{
				string message2 = q.a("Column is already a member of this sheet.");
				throw new System.ArgumentException(message2);
			}
			// A column whose sheet field is set but which that sheet no longer lists passes this
			// check and can be adopted.
			if (column.sheet != null && column.sheet.GetColumns().Contains(column))
			{
				string message3 = q.a("Column belongs to another sheet.");
				throw new System.ArgumentException(message3);
			}
			foreach (Row item in sheet.GetRows())
			{
				System.Collections.ArrayList cells = item.cells;
				// Only rows whose cells extend to or past the index need a shift. For insert at 2,
				// a row with 5 cells gets null at slot 2 and its old cells 2 to 4 move to 3 to 5,
				// while a row with 2 cells is untouched.
				if (cells != null && index < cells.Count)
				{
					cells.Insert(index, null);
				}
			}
			column.sheet = sheet;
			columns.Insert(index, column);
			return column;
		}
		public Column RemoveColumn(Column column)
		{
			// The index is taken before removal so the matching slot can be dropped from each row
			// that is long enough to have it.
			int index = IndexOf(column);
			foreach (Row item in sheet.GetRows())
			{
				System.Collections.ArrayList cells = item.cells;
				if (cells != null && index < cells.Count)
				{
					cells.RemoveAt(index);
				}
			}
			columns.Remove(column);
			return column;
		}
		[System.Runtime.CompilerServices.SpecialName]
		public Column GetColumn(int index)
		{
			// Missing columns are appended one by one until the index exists. An index of 256 or
			// more therefore throws from the cap check in InsertColumn.
			while (ColumnCount() <= index)
			{
				AddColumn();
			}
			return (Column)columns[index];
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
		internal ColumnCollection(Worksheet sheet)
		{
			this.sheet = sheet;
			columns = new System.Collections.ArrayList();
		}
		internal ColumnCollection CopyForSheet(Worksheet target)
		{
			// Cloned columns are added directly to the list, skipping InsertColumn's checks and
			// row shifting. The copy's offset matches the source.
			ColumnCollection copy = new ColumnCollection(target);
			copy.SetOffset(Offset());
			for (int i = 0; i < ColumnCount(); i++)
			{
				Column column = GetColumn(i).Clone();
				column.sheet = target;
				copy.columns.Add(column);
			}
			return copy;
		}
		internal void ReadColumnRecord(BiffReader reader)
		{
			// The record fields are read in this order: first column, last column, raw width,
			// style index, option bits.
			int first = reader.ReadUInt16();
			int last = reader.ReadUInt16();
			int width = reader.ReadUInt16();
			int styleIndex = reader.ReadWord();
			int options = reader.ReadUInt16();
			if (last > 255)
			{
				return;
			}
			// Such a span would make GetColumn create every column through 255 just to apply
			// default settings, so the record is skipped.
			if (last == 255 && first < 100 && options == 0 && styleIndex == 15)
			{
				return;
			}
			XlStyle style = null;
			// The style is found by index in the book's BoundSheets list and kept only if that
			// entry is an XlStyle; an out-of-range index leaves it null.
			if (styleIndex >= 0 && styleIndex < sheet.GetWorkbook().BoundSheets.Count)
			{
				style = sheet.GetWorkbook().BoundSheets[styleIndex] as XlStyle;
			}
			// Every column from first to last inclusive, created if needed, gets the same raw
			// width, bit 0 of the options as hidden, and the style.
			for (int i = first; i <= last; i++)
			{
				Column column = sheet.GetColumns().GetColumn(i);
				column.width = width;
				column.hidden = ((options & 1) != 0);
				column.SetStyle(style);
			}
		}
		internal void WriteColumns(BiffWriter writer)
		{
			for (int i = 0; i < ColumnCount(); i++)
			{
				Column column = GetColumn(i);
				// Columns with no usable width, visible and unstyled, carry nothing beyond
				// defaults and get no record.
				if (column.Width() < 0 && column.IsVisible() && column.GetStyle() == null)
				{
					continue;
				}
				// Without an explicit width the sheet's raw default is written, clamped to 16
				// bits.
				int width = (column.width >= 0) ? column.width : sheet.ColumnWidthRaw;
				if (width > 65535)
				{
					width = 65535;
				}
				// Bit 0 marks the column hidden and bit 1 marks an explicit width, matching the
				// hidden bit read back in ReadColumnRecord.
				int options = 0;
				if (column.hidden)
				{
					options |= 1;
				}
				if (column.width >= 0)
				{
					options |= 2;
				}
				// One record per column, with first and last both set to i, then width, format
				// index, options and a trailing zero word.
				writer.BeginRecord(ColorIndex.ColInfo);
				writer.WriteUInt16((ushort)i);
				writer.WriteUInt16((ushort)i);
				writer.WriteUInt16((ushort)width);
				writer.WriteUInt16((ushort)column.formatIndex);
				writer.WriteUInt16((ushort)options);
				writer.WriteUInt16((ushort)0);
				writer.EndRecord();
			}
		}
	}
}
