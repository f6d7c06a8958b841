using System; 
using System.Collections;

namespace C1.ZenraFen 
{
	/// <summary>
	/// Holds a workbook's worksheets in order, with unique names that are compared without regard
	/// to case, and the index of the active sheet.
	/// </summary>
	internal class SheetCollection : ICollection
	{
		#region Constructor

		internal SheetCollection(Workbook owner)
		{
	
			// initialize private variables
			book = owner; // save reference to workbook collection belongs to
			sheets = new ArrayList(); // array of sheets
			// Every change to the list runs ValidateActiveIndex, so this index always stays in
			// range or drops to 0.
			activeIndex = 0; // index of the active (i.e. visible) worksheet
		}

		#endregion
		#region Public Methods

		// Add a worksheet
		public Worksheet AddNew()
		{
			return InsertNew(SheetCount);
		}

		// Add the specified worksheet at the end
		public Worksheet Add(Worksheet sheet)
		{
			return Insert(SheetCount, sheet);
		}

		// Add worksheet at position index
		//     Index must be zero or greater.
		public Worksheet InsertNew(int index)
		{
			return Insert(index, new Worksheet(Book));
		}

		// Check whether the collection contains a given worksheet
		public bool Contains(Worksheet sheet)
		{
			return sheets.Contains(sheet);
		}

		// Check whether the collection contains a worksheet with a given name
		public bool ContainsName(string name)
		{
			return (IndexOfName(name) > -1);
		}

		// Get index of worksheet in the collection
		public int IndexOf(Worksheet sheet)
		{
			return sheets.IndexOf(sheet);
		}

		// Remove the specified sheet from the collection
		public void Remove(Worksheet sheet)
		{
			// clean up sheet resources
			ReleaseSheet(sheet);

			// remove sheet from collection
			sheets.Remove(sheet);

			// update active sheet
			ValidateActiveIndex();
		}

		// Remove sheet as position index from the collection
		public void RemoveAt(int index)
		{
			// clean up sheet resources
			ReleaseSheet(sheets[index] as Worksheet);
	
			// remove sheet from the collection
			sheets.RemoveAt(index);

			// update active sheet
			ValidateActiveIndex();
		}

		// Remove all worksheets
		public void Clear()
		{
			// clean up all sheet's resources
			foreach (Worksheet sheet in sheets)
			{
				ReleaseSheet(sheet);
			}

			// remove sheet references
			sheets.Clear();

			// update active sheet
			ValidateActiveIndex();
		}

		// Add worksheet with specified name
		public Worksheet AddNamed(string name)
		{
			// create a new sheet and add it to the collection
			Worksheet sheet = new Worksheet(book);
			sheet.a(name);
			return Add(sheet);
		}

		// Remove worksheet with specified name
		public void RemoveNamed(string name)
		{
			int index = IndexOfName(name);
			// An unknown name throws IndexOutOfRangeException, the same as the string indexer.
			if (index < 0) throw new IndexOutOfRangeException(String.Format(C1.Util.Localization.Localizer.a("Sheet '{0}' not found."), name));
			RemoveAt(index);

			// update active sheet
			ValidateActiveIndex();
		}

		#endregion
		#region Public Properties

		// Number of elements in the collection
		public int SheetCount
		{
			get { return sheets.Count; }
		}

		#endregion
		#region Worksheet add

		// Add worksheet at position index and associate it with sheet
		//     Index must be zero or greater.
		public Worksheet Insert(int index, Worksheet sheet)
		{
			// validate access
			if (sheet.g() != Book && sheet.g() != null && sheet.g().k().Contains(sheet)) throw new ArgumentException(C1.Util.Localization.Localizer.a("Sheet belongs to another book."));
			if (Contains(sheet)) throw new ArgumentException(C1.Util.Localization.Localizer.a("Sheet is already a member of this book."));
			// Checked through IndexOfName, so names that differ only in case count as duplicates.
			if (ContainsName(sheet.u())) throw new ArgumentException(C1.Util.Localization.Localizer.a("Sheet names must be unique."));

			// insert sheet in the list and return it
			sheet.vu = Book;
			sheets.Insert(index, sheet);

			// update active sheet
			ValidateActiveIndex();

			// done
			return sheet;
		}

		// Get index of worksheet with the specified name
		public int IndexOfName(string name)
		{
			// run through the collection
			foreach (Worksheet sheet in sheets)
			{
				// Case-insensitive match; the first sheet with a matching name wins.
				if (string.Compare(sheet.u(), name, true) == 0) 
						return sheets.IndexOf(sheet);
			}

			// not found
			return -1;
		}

		#endregion
		#region Worksheet removal

		// Clean up sheet resources
		private void ReleaseSheet(Worksheet sheet)
		{			
			// validate parameters
			if (sheet == null) return; // empty
	
			sheet.g();
		}

		#endregion
		#region Public properties

		// The zero-based index of the active worksheet
		public int ActiveIndex
		{
			get { return activeIndex; }
			set
			{
				// Out-of-range values do not throw; ValidateActiveIndex changes them to 0.
				activeIndex = value;

				// update active sheet
				ValidateActiveIndex();
			}
		}

		// Get worksheet at position index
		//     Index must be zero or greater.
		public Worksheet this[int index]
		{
			get { return (Worksheet)sheets[index]; }
		}

		// Get worksheet with the specified name
		public Worksheet this[string name]
		{
			get
			{
				int index = IndexOfName(name);
				if (index < 0) throw new IndexOutOfRangeException(String.Format(C1.Util.Localization.Localizer.a("Sheet '{0}' not found."), name));
				return (Worksheet)sheets[index];
			}
		}

		// Make sure that the visible (active) sheet index is valid
		private void ValidateActiveIndex()
		{
			// This also runs on an empty collection, where any value becomes 0 even though no
			// sheet exists.
			if (activeIndex < 0 || activeIndex > (SheetCount - 1))
				activeIndex = 0;
		}

		#endregion
		#region Private implementation

		// System.Collections.ICollection
		int ICollection.Count
		{
			get	{ return sheets.Count; }
		}
		bool ICollection.IsSynchronized
		{
			get	{ return sheets.IsSynchronized; }
		}
		object ICollection.SyncRoot
		{
			get { return sheets.SyncRoot; }
		}
		void ICollection.CopyTo(Array array, int arrayIndex)
		{
			sheets.CopyTo(array, arrayIndex);
		}
		IEnumerator IEnumerable.GetEnumerator()
		{
			return sheets.GetEnumerator();
		}

		// Return workbook collection belongs to
		public Workbook Book
		{
			get { return book; }
		}

		#endregion
		#region Private members

		private Workbook book; // workbook this collection belongs to
		private ArrayList sheets; // actual array of sheets
		private int activeIndex; // index of the active (i.e. visible) worksheet

		#endregion
	}
}
