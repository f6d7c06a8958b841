/*
 * Holds a workbook's ordered worksheets and the index of the active one. Sheet names must be
 * unique, compared case-insensitively, and a sheet may belong to only one book while another book
 * still lists it. Every call that changes the list or the active index revalidates the index,
 * resetting it to 0 when it falls outside the list.
 */
using Metafile.Util.Localization;
using System;
using System.Collections;
namespace C1.ZenraFen
{
	[System.Reflection.DefaultMemberAttribute("Item")]
	internal class SheetCollection : System.Collections.ICollection
	{
		private Workbook book;
		private System.Collections.ArrayList sheets;
		private int activeIndex;
		int System.Collections.ICollection.Count
		{
			get
			{
				return sheets.Count;
			}
		}
		bool System.Collections.ICollection.IsSynchronized
		{
			get
			{
				return sheets.IsSynchronized;
			}
		}
		object System.Collections.ICollection.SyncRoot
		{
			get
			{
				return sheets.SyncRoot;
			}
		}
		void System.Collections.ICollection.CopyTo(System.Array array, int index)
		{
			sheets.CopyTo(array, index);
		}
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return sheets.GetEnumerator();
		}
		[System.Runtime.CompilerServices.SpecialName]
		public Workbook GetBook()
		{
			return book;
		}
		[System.Runtime.CompilerServices.SpecialName]
		public int SheetCount()
		{
			return sheets.Count;
		}
		public Worksheet AddSheet()
		{
			return InsertNewSheet(SheetCount());
		}
		public Worksheet AppendSheet(Worksheet sheet)
		{
			return InsertSheet(SheetCount(), sheet);
		}
		public Worksheet InsertNewSheet(int index)
		{
			// The new sheet is created for this book before InsertSheet runs its membership and
			// name checks.
			return InsertSheet(index, new Worksheet(GetBook()));
		}
		public bool Contains(Worksheet sheet)
		{
			return sheets.Contains(sheet);
		}
		public bool ContainsName(string name)
		{
			return IndexOfName(name) > -1;
		}
		public int IndexOf(Worksheet sheet)
		{
			return sheets.IndexOf(sheet);
		}
		public void Remove(Worksheet sheet)
		{
			sheets.Remove(sheet);
			ValidateActiveIndex();
		}
		public void RemoveAt(int index)
		{
			sheets.RemoveAt(index);
			ValidateActiveIndex();
		}
		public void Clear()
		{
			sheets.Clear();
			ValidateActiveIndex();
		}
		public Worksheet AddNamedSheet(string name)
		{
			Worksheet sheet = new Worksheet(book);
			sheet.SetName(name);
			return AppendSheet(sheet);
		}
		public void RemoveByName(string name)
		{
			int index = IndexOfName(name);
			if (index < 0)
			{
				string message = q.a("Sheet '{0}' not found.");
				throw new System.IndexOutOfRangeException(string.Format(message, name));
			}
			RemoveAt(index);
			ValidateActiveIndex();
		}
		public Worksheet InsertSheet(int index, Worksheet sheet)
		{
			// A sheet from another book is refused only while that book still lists it; a detached
			// sheet, or one with no book, is accepted.
			if (sheet.GetWorkbook() != GetBook() && sheet.GetWorkbook() != null && sheet.GetWorkbook().Sheets().Contains(sheet))
			{
				string message = "Sheet belongs to another book.";
				throw new System.ArgumentException(q.a(message));
			}
			if (Contains(sheet))
			{
				string message2 = "Sheet is already a member of this book.";
				throw new System.ArgumentException(q.a(message2));
			}
			// Because the comparison ignores case, "Data" and "data" clash.
			if (ContainsName(sheet.GetName()))
			{
				string message3 = "Sheet names must be unique.";
				throw new System.ArgumentException(q.a(message3));
			}
			// The sheet is bound to this book before it is inserted.
			sheet.Book = GetBook();
			sheets.Insert(index, sheet);
			ValidateActiveIndex();
			return sheet;
		}
		public int IndexOfName(string name)
		{
			foreach (Worksheet sheet in sheets)
			{
				// The first case-insensitive match wins, and its position is looked up again in
				// the list.
				if (string.Compare(sheet.GetName(), name, ignoreCase: true) == 0)
				{
					return sheets.IndexOf(sheet);
				}
			}
			return -1;
		}
		[System.Runtime.CompilerServices.SpecialName]
		public int ActiveIndex()
		{
			return activeIndex;
		}
		[System.Runtime.CompilerServices.SpecialName]
		public void SetActiveIndex(int value)
		{
			activeIndex = value;
			ValidateActiveIndex();
		}
		private void ValidateActiveIndex()
		{
			// An out-of-range index is reset to 0, not clamped to the last sheet. For example,
			// with 3 sheets and index 2, removing one leaves count 2, and 2 > 1 resets it to 0. An
			// empty collection also yields 0.
			if (activeIndex < 0 || activeIndex > SheetCount() - 1)
			{
				activeIndex = 0;
			}
		}
		[System.Runtime.CompilerServices.SpecialName]
		public Worksheet GetSheet(int index)
		{
			// Unlike rows and columns, sheets are not created on demand, so an out-of-range index
			// throws from the ArrayList.
			return (Worksheet)sheets[index];
		}
		[System.Runtime.CompilerServices.SpecialName]
		public Worksheet GetSheet(string name)
		{
			int index = IndexOfName(name);
			if (index < 0)
			{
				// An unknown name throws IndexOutOfRangeException with the requested name
				// formatted into the message.
				string message = q.a("Sheet '{0}' not found.");
				throw new System.IndexOutOfRangeException(string.Format(message, name));
			}
			return (Worksheet)sheets[index];
		}
		internal SheetCollection(Workbook book)
		{
			this.book = book;
			sheets = new System.Collections.ArrayList();
			activeIndex = 0;
		}
	}
}
