using System; 
using System.Collections; 

namespace C1.ZenraFen 
{
	/// <summary>
	/// Holds a worksheet's columns in order. Each row's Cells list is indexed in step with this
	/// list, so inserting or removing a column here also shifts every row's cells.
	/// </summary>
	internal class ColumnCollection2 : ICollection
	{
		#region Constructor

		internal ColumnCollection2(Worksheet owner)
		{
	
			// initialize private variables
			sheet = owner; // save reference to sheet
			columns = new ArrayList(); // array of columns
		}

		#endregion
		#region Public Methods

		// Empty collection
		public void Clear()
		{
	
			// run through all rows and clear its info
			foreach (Row2 row in sheet.k())row.Cells = null;
			columns.Clear();
			leftColumn = 0;
		}

		#endregion
		#region Public Properties

		// Number of elements in the collection
		public int ColumnCount
		{
			get { return columns.Count; }
		}

		#endregion
		#region Column modification

		// Add a new column
		//     The method updates all the row cache structures to insert a null
		//     entry. Note: this could throw if the number of columns would exceed
		//     the limit set by the Excel format. The caller should handle this
		//     and cancel the operation if desired.
		public Column2 AddNew()
		{
	
			// create a new column
			return InsertNew(ColumnCount);
		}

		// Add a new column, copying properties from specified column
		public Column2 Add(Column2 column)
		{
	
			// create a new column at the end
			return Insert(ColumnCount, column);
		}

		// Add new column at position index
		//     Index must be zero or greater.
		public Column2 InsertNew(int index)
		{
	
			// create a new column with default properties
			return Insert(index, new Column2());
		}

		// Check whether the collection contains a given column
		public bool Contains(Column2 column)
		{
			return columns.Contains(column);
		}

		// Get index of column in the collection
		public int IndexOf(Column2 column)
		{
			return columns.IndexOf(column);
		}

		// Remove the column at position index and return it
		//     The method updated all the row cache structures to remove
		//     the null entry.
		public Column2 Ensure(int index)
		{
	
			// an index out of range throws here
			if (index < 0 || index >= ColumnCount) columns.RemoveAt(index);

			// update cache structures on all sheet's rows
			return Remove(this[index]);
		}

		// Add new column at position index and associate it with column
		//     Index must be zero or greater.
		public Column2 Insert(int index, Column2 column)
		{
			string msg;
	
			// validate the number of columns
			if (ColumnCount >= Book.m())
			{
				msg = C1.Util.Localization.Localizer.a("Maximum number of columns exceeded ({0:N0}).");
				msg = string.Format(msg, Book.m());
				throw new ArgumentException(msg);
			}

			// validate column against collection
			if (columns.Contains(column)) throw new ArgumentException(C1.Util.Localization.Localizer.a("Column is already a member of this sheet."));
			// A column still listed by the sheet it came from cannot be shared. One that was
			// already removed from that sheet can be added here.
			if ((column.OwnerSheet != null) && column.OwnerSheet.s().Contains(column)) throw new ArgumentException(C1.Util.Localization.Localizer.a("Column belongs to another sheet."));

			// run through all rows and update its cache
			ArrayList cells;
			// Put a null slot at index in every row whose Cells list reaches that far, so cells to
			// the right stay under their columns. Shorter lists need no change.
			foreach (Row2 row in sheet.k())
			{
				cells = row.Cells;
				if ((cells != null) && (index < cells.Count)) cells.Insert(index, null);
			}

			// insert column in the list and return it
			column.OwnerSheet = sheet;
			// Rows are updated before the column goes in, so a throw from the checks above leaves
			// both the rows and the list untouched.
			columns.Insert(index, column);
			return column;
		}

		// Remove the specified column from the collection and return it
		//     The method updated all the row cache structures to remove
		//     the null entry.
		public Column2 Remove(Column2 column)
		{
	
			// get index of column in collection
			int index = IndexOf(column);
	
			// update cache structures on all sheet's rows
			ArrayList cells;
			// Mirrors Insert by dropping slot index from each row's Cells, so later cells move
			// left with their columns. The index is taken before the column leaves the list.
			foreach (Row2 row in sheet.k())
			{
				cells = row.Cells;
				if ((cells != null) && (index < cells.Count)) cells.RemoveAt(index);
			}

			// remove column from the list
			columns.Remove(column);
			return column;
		}

		#endregion
		#region Column access

		// Return column associated with a given index
		//     Index must be zero or greater. Columns are created on demand.
		public Column2 this[int index]
		{
			get
			{
				// create columns as needed
				while (ColumnCount <= index) AddNew();
				// Reading an index past the end grows the collection up to it, so this getter can
				// throw the column-limit error from Insert.
				return (Column2)columns[index];
			}
		}

		#endregion
		#region Public properties

		// The zero-based index of the first visible column
		public int ActiveIndex
		{
			get { return leftColumn; }
			// Negative values are stored as 0.
			set { leftColumn = Math.Max(0, value); }
		}

		// Get workbook for this collection
		public Workbook Book
		{
			get { return sheet.g(); }
		}

		// Get sheet associated with this collection
		//     Note: This returns the sheet this collection belongs to.
		public Worksheet Sheet
		{
			get { return sheet; }
		}

		#endregion
		#region Protected members

		#region internal members

		// Return a copy of the collection for another sheet
		internal ColumnCollection2 CloneFor(Worksheet owner)
		{
			// return clone
			ColumnCollection2 clone = new ColumnCollection2(owner);
			// Copies are added straight to the list with the new owner set, without Insert's
			// checks or row-cache updates.
			clone.ActiveIndex = ActiveIndex;
			for (int i = 0; i < ColumnCount; i++)
			{
				Column2 copy = this[i].Clone();
				copy.OwnerSheet = owner;
				clone.columns.Add(copy);
			}
			return clone;
		}

		// Import a COLINFO record
		internal void ReadColumnInfo(RecordReader reader)
		{			
			// read boundaries for range
			int first = reader.b(), last = reader.b(), width = reader.b();

			// read column properties
			int format = reader.m();
			int flags = reader.b();

			// check that the the last column is valid
			if (last > 255) last = 255;
			// A range that starts below 100, runs to 255, is not hidden and uses format 15 is
			// skipped, so no columns are created for it.
			if (last == 255 && first < 100 && (flags & 1) == 0 && format == 15) return;

			// apply range to columns
			CellFormat style = sheet.g().pg[format] as CellFormat;
			// Indexing sheet.s() creates columns on demand, so this loop fills the collection up
			// to last.
			for (int col = first ; col <= last ; col++)
			{
				// set column properties
				Column2 column = sheet.s()[col];
				column.WidthUnits = width;
				column.IsHidden = ((flags & 1) != 0);
				column.Style = style;
			}
		}
		// Save the column structure to a file
		//     The method saves COLINFO records for all modified columns.
		internal void WriteColumns(r writer)
		{			
			// save all columns
			for (int col = 0; col < ColumnCount; col++)
			{
				// get column
				Column2 column = this[col];
				// Only columns with their own width, hidden columns or styled columns get a
				// record; all others are left out.
				if (column.Width >= 0 || !column.Visible  || column.Style != null)
				{
					// column have been modified, save COLINFO
					int width = (column.WidthUnits < 0) ? sheet.wg : column.WidthUnits;
					if (width > 65535) width = 65535;

					// column hidden
					int flags = 0;
					if (column.IsHidden) flags |= 0x0001;
					// Bit 0x0002 is set only when the column has its own width, not when it uses
					// the sheet default.
					if (column.WidthUnits >= 0) flags |= 0x0002;

					// save COLINFO record
					writer.a(BiffRecordType.COLINFO);
					// First and last column are the same, so each written column gets its own
					// record.
					writer.a((ushort)col);
					writer.a((ushort)col);
					writer.a((ushort)width);
					writer.a((ushort)column.FormatIndex);
					writer.a((ushort)flags);
					writer.a((ushort)0);
					writer.a();
				}
			}
		}
		#endregion

		#endregion
		#region Private implementation

		// System.Collections.ICollection
		int ICollection.Count
		{
			get { return columns.Count; }
		}
		bool ICollection.IsSynchronized
		{
			get	{ return columns.IsSynchronized; }
		}
		object ICollection.SyncRoot
		{
			get	{ return columns.SyncRoot; }
		}
		void ICollection.CopyTo(Array array, int arrayIndex)
		{
			columns.CopyTo(array, arrayIndex);
		}
		IEnumerator IEnumerable.GetEnumerator()
		{
			return columns.GetEnumerator();
		}

		#endregion

		#region Private members

		private int leftColumn; // index of le left-most column in the sheet
		private Worksheet	sheet; // sheet collection belongs to
		private ArrayList columns; // array of columns

		#endregion
	}

}
