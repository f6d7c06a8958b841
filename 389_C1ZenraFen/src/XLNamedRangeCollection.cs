using System;
using System.Collections.Generic;

namespace C1.ZenraFen
{
	/// <summary>
	/// Represents a collection of <see cref="XLNamedRange"/> objects that are part of the <see cref="C1XLBook"/>.
	/// </summary>
	public class XLNamedRangeCollection : System.Collections.IEnumerable
	{
		internal C1XLBook _book;
		private List<XLNamedRange> _list;

		#region inits

		internal XLNamedRangeCollection(C1XLBook book)
		{
			_list = new List<XLNamedRange>();
			_book = book;
		}

		#endregion inits

		#region ** IEnumerable interface

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return _list.GetEnumerator();
		}

		#endregion

		#region ** properties

		/// <summary>
		/// Gets the number of elements in the collection.
		/// </summary>
		public int Count
		{
			get { return _list.Count; }
		}

		/// <summary>
		/// Gets the <see cref="C1XLBook"/> object associated with the collection.
		/// </summary>
		public C1XLBook Book
		{
			get { return _book; }
		}
		#endregion

		#region ** methods

		/// <summary>
		/// Removes all the elements from the collection.
		/// </summary>
		public void Clear()
		{
			// With an empty list the range is 0..-1, which UpdateBeforeRemove rejects, so clearing
			// an empty collection touches no formulas.
			UpdateBeforeRemove(0, _list.Count - 1);
			_list.Clear();
		}

		/// <summary>
		/// Determines whether the collection contains a <see cref="XLNamedRange"/> object.
		/// </summary>
		/// <param name="namedRange">A <see cref="XLNamedRange"/> object.</param>
		/// <returns>A Boolean value that indicates whether the specified object exists in this collection.</returns>
		public bool Contains(XLNamedRange namedRange)
		{
			return _list.Contains(namedRange);
		}

		/// <summary>
		/// Determines whether the collection contains a <see cref="XLNamedRange"/> object with the specified name.
		/// </summary>
		/// <param name="name">The name of the <see cref="XLNamedRange"/> object to seek.</param>
		/// <returns>A Boolean value that indicates whether the specified object exists in this collection.</returns>
		public bool Contains(string name)
		{
			return IndexOf(name) != -1;
		}

		/// <overloads>
		/// This member is overloaded. For more information, please see individual overload topics.
		/// </overloads>
		///<summary>Returns the index of the specified item object.</summary>
		///<param name="nr">XLNamedRange object.</param>
		///<returns>The index of the specified item object, or -1 if the object is not found in the collection.</returns>
		public int IndexOf(XLNamedRange nr)
		{
			return _list.IndexOf(nr);
		}

		///<summary>Returns the index of the specified item object.</summary>
		///<param name="name">Name of XLNamedRange object.</param>
		///<returns>The index of the specified item object, or -1 if the object is not found in the collection.</returns>
		public int IndexOf(string name)
		{
			for (int i = 0; i < _list.Count; i++)
			{
				// Names compare case-insensitively by upper-casing both sides. A null name throws
				// here rather than returning -1.
				if (_list[i].Name.ToUpper().Equals(name.ToUpper()))
					return i;
			}
			return -1;
		}

		///<summary>
		///Removes the first occurrence of a specified XLNamedRange object from the collection.
		///</summary>
		///<param name="nr">A XLNamedRange object.</param>
		///<returns><b>true</b> if the XLNamedRange object specified is found and successfully removed; otherwise, <b>false</b>.</returns>
		public bool Remove(XLNamedRange nr)
		{
			// Matching here is by reference. A distinct range with the same name is not found.
			int index = _list.IndexOf(nr);
			if (index != -1)
			{
				RemoveAt(index);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Removes the first occurrence of a specified XLNamedRange object, specified by name, from the collection.
		/// </summary>
		/// <param name="name">The name of the XLNamedRange object that need to be removed.</param>
		/// <exception cref="System.IndexOutOfRangeException">If ther is no XLNamedRange with the specified name.</exception>
		public void Remove(string name)
		{
			int index = IndexOf(name);
			if (index < 0)
			{
				// Unlike Remove(XLNamedRange), a missing name is an error here, not a false
				// return.
				throw new IndexOutOfRangeException(string.Format("Named range '{0}' not found.", name));
			}
			RemoveAt(index);
		}

		/// <summary>
		/// Removes an element at a specific index from the collection.
		/// </summary>
		/// <param name="index">The zero-based index of the element to remove.</param>
		public void RemoveAt(int index)
		{
			// Formulas must be fixed before the entry leaves the list. Once it is gone, the
			// indexes they hold would already point at the wrong names.
			UpdateBeforeRemove(index, index);
			_list.RemoveAt(index);
		}

		/// <summary>
		/// Adds a <see cref="XLNamedRange"/> object to the collection.
		/// </summary>
		/// <param name="namedRange">The <see cref="XLNamedRange"/> object to add to collection.</param>
		/// <returns>An <see cref="XLNamedRange"/> object that represents the new <see cref="XLNamedRange"/>.</returns>
		/// <exception cref="ArgumentException">If the named range already exists.</exception>
		public XLNamedRange Add(XLNamedRange namedRange)
		{
			return Insert(this.Count, namedRange);
		}

		/// <summary>
		/// Adds a <see cref="XLNamedRange"/> object to the collection.
		/// </summary>
		/// <param name="name">The name of the named range.</param>
		/// <param name="cellRange">The <see cref="XLCellRange"/> reference.</param>
		/// <returns>An <see cref="XLNamedRange"/> object that represents the new <see cref="XLNamedRange"/>.</returns>
		public XLNamedRange Add(string name, XLCellRange cellRange)
		{
			return Add(name, new XLCellRange[] { cellRange });
		}

		/// <summary>
		/// Adds a <see cref="XLNamedRange"/> object to the collection.
		/// </summary>
		/// <param name="name">The name of the named range.</param>
		/// <param name="cellRanges">The <see cref="XLCellRange"/> references.</param>
		/// <returns>An <see cref="XLNamedRange"/> object that represents the new <see cref="XLNamedRange"/>.</returns>
		public XLNamedRange Add(string name, XLCellRange[] cellRanges)
		{
			// Bad input returns null rather than throwing. The same applies to a null or non-zero
			// empty range below.
			if (string.IsNullOrEmpty(name) || cellRanges == null || cellRanges.Length == 0)
				return null;

			// apply this book to ranges
			foreach (XLCellRange range in cellRanges)
			{
				if (range == null || range.IsEmpty && !range.IsZero)
					return null;
				// Ranges with no sheet are widened to every sheet in the book. For example, with 3
				// sheets a range with SheetFrom -1 becomes sheets 0..2.
				range.Book = _book;
				if (_book != null && range.SheetFrom == -1 && !range.IsZero)
				{
					range.SheetFrom = 0;
					range.SheetTo = _book.Sheets.Count - 1;
				}
			}
			return Add(new XLNamedRange(_book, name, cellRanges));
		}

		/// <summary>
		/// Adds a <see cref="XLNamedRange"/> object to the collection.
		/// </summary>
		/// <param name="name">The name of the named range.</param>
		/// <param name="tokens">The definition of the named range.</param>
		/// <returns>An <see cref="XLNamedRange"/> object that represents the new <see cref="XLNamedRange"/>.</returns>
		internal XLNamedRange Add(string name, Stack<Tokens.Token> tokens)
		{
			if (string.IsNullOrEmpty(name) || tokens == null || tokens.Count == 0)
				return null;
			return Add(new XLNamedRange(_book, name, tokens));
		}

		/// <summary>
		/// Adds a <see cref="XLNamedRange"/> object to the collection.
		/// </summary>
		/// <param name="name">The name of the named range.</param>
		/// <param name="sheet">The <see cref="XLSheet"/> reference.</param>
		/// <param name="rowIndex">The row index of a cell.</param>
		/// <param name="colIndex">The column index of a cell.</param>
		/// <returns>An <see cref="XLNamedRange"/> object that represents the new <see cref="XLNamedRange"/>.</returns>
		public XLNamedRange Add(string name, XLSheet sheet, int rowIndex, int colIndex)
		{
			return Add(name, new XLCellRange(
				sheet, rowIndex, rowIndex, colIndex, colIndex,
				XLReferenceType.Relative, XLReferenceType.Relative, XLReferenceType.Relative, XLReferenceType.Relative));
		}

		/// <summary>
		/// Adds a <see cref="XLNamedRange"/> object to the collection.
		/// </summary>
		/// <param name="name">The name of the named range.</param>
		/// <param name="firstSheetIndex">The first sheet index.</param>
		/// <param name="lastSheetIndex">The last sheet index.</param>
		/// <param name="rowIndex">The row index of a cell.</param>
		/// <param name="colIndex">The column index of a cell.</param>
		/// <returns>An <see cref="XLNamedRange"/> object that represents the new <see cref="XLNamedRange"/>.</returns>
		public XLNamedRange Add(string name, Int32 firstSheetIndex, Int32 lastSheetIndex, Int32 rowIndex, Int32 colIndex)
		{
			return Add(name, new XLCellRange(
				firstSheetIndex, lastSheetIndex, rowIndex, rowIndex, colIndex, colIndex,
				XLReferenceType.Relative, XLReferenceType.Relative, XLReferenceType.Relative, XLReferenceType.Relative));
		}

		/// <summary>
		/// Adds a <see cref="XLNamedRange"/> object to the collection.
		/// </summary>
		/// <param name="name">The name of the named range.</param>
		/// <param name="sheet">The <see cref="XLSheet"/> reference.</param>
		/// <param name="rowIndex">The row index of a cell.</param>
		/// <param name="colIndex">The column index of a cell.</param>
		/// <param name="rowCount">The number of rows.</param>
		/// <param name="colCount">The number of columns.</param>
		/// <returns>An <see cref="XLNamedRange"/> object that represents the new <see cref="XLNamedRange"/>.</returns>
		public XLNamedRange Add(string name, XLSheet sheet, Int32 rowIndex, Int32 colIndex, Int32 rowCount, Int32 colCount)
		{
			// The end row and column are inclusive. For example, rowIndex 2 with rowCount 3 covers
			// rows 2..4. A count of 0 makes the end fall before the start.
			return Add(name, new XLCellRange(
				sheet, rowIndex, rowIndex + rowCount - 1, colIndex, colIndex + colCount - 1,
				XLReferenceType.Relative, XLReferenceType.Relative, XLReferenceType.Relative, XLReferenceType.Relative));
		}

		/// <summary>
		/// Inserts a <see cref="XLNamedRange"/> object to the collection.
		/// </summary>
		/// <param name="index">The zero-based index at which namedRange, the <see cref="XLNamedRange"/> to insert, should be inserted.</param>
		/// <param name="namedRange">The <see cref="XLNamedRange"/> object to add to collection.</param>
		/// <returns>An <see cref="XLNamedRange"/> object that represents the new <see cref="XLNamedRange"/>.</returns>
		/// <exception cref="ArgumentException">If the named range already exists.</exception>
		public XLNamedRange Insert(int index, XLNamedRange namedRange)
		{
			// An empty range is still accepted when it is a built-in name or a name-only entry.
			// Any other empty range is dropped and null is returned.
			if (namedRange.IsEmpty && !namedRange.IsBuiltInName && !namedRange.IsNameOnly)
				return null;
			// A duplicate is a same-named entry with the same non-negative sheet scope. Built-in
			// names and names with a negative scope are never treated as duplicates.
			if (IsExist(namedRange))
				throw new ArgumentException(Strings.NamedRangeAlreadyInBook);
			namedRange._book = _book;
			_list.Insert(index, namedRange);
			return namedRange;
		}
		#endregion

		#region ** indexer

		/// <summary>
		/// Gets a specific element in the collection.
		/// </summary>
		/// <param name="index">The zero-based index of the element to get.</param>
		/// <returns>The element at the specified index.</returns>
		public XLNamedRange this[int index]
		{
			get
			{
				// An out-of-range index yields null instead of throwing. RemoveUncorrected relies
				// on this.
				if (index >= 0 && index < this.Count)
					return _list[index];
				return null;
			}
		}

		/// <summary>
		/// Gets the element with the specified name.
		/// </summary>
		/// <param name="name">The name of <see cref="XLNamedRange"/> object to get.</param>
		/// <returns>The <see cref="XLNamedRange"/> object with the given name, or <b>null</b> if there is no <see cref="XLNamedRange"/> object with the specified name.</returns>
		/// <remarks>The search for the element is not case-sensitive.</remarks>
		public XLNamedRange this[string name]
		{
			get
			{
				int i = IndexOf(name);
				if (i != -1)
					return _list[i];
				return null;
			}
		}

		#endregion

		#region ** implementation

		// Returns true if namedRange is already in the book.
		// If this book contains a the named range with the same
		// name as namedRange but different sheet index, returns false.
		internal bool IsExist(XLNamedRange namedRange)
		{
			if (namedRange.Book == null || namedRange.IsBuiltInName || namedRange._tabSheet < 0)
				return false;

			for (int i = 0; i < _list.Count; i++)
			{
				XLNamedRange nr = _list[i];
				if (!nr.Name.ToUpper().Equals(namedRange.Name.ToUpper()))
					continue;
				if (nr._tabSheet >= 0 && namedRange._tabSheet >= 0 && nr._tabSheet == namedRange._tabSheet)
					return true;
			}
			return false;
		}

		internal XLNamedRangeCollection Clone(C1XLBook book)
		{
			XLNamedRangeCollection newNrs = new XLNamedRangeCollection(book);
			foreach (XLNamedRange nr in this)
			{
				// Entries are copied straight into the list, bypassing Insert and its empty and
				// duplicate checks.
				newNrs._list.Add(nr.Clone(book));
			}
			return newNrs;
		}

		internal void RemoveUncorrected()
		{
			// After a removal, i is stepped back so the entry that shifted into slot i is still
			// examined.
			for (int i = 0; i < this.Count; i++)
			{
				if (this[i] == null || !this[i].Corrected)
				{
					this.RemoveAt(i);
					i--;
				}
			}
		}

		/// <summary>
		/// Keeps formula NameToken indexes valid when list entries begin..end (inclusive, 0-based)
		/// are removed. A formula referring to a removed name is dropped. Indexes of later names
		/// are lowered by the number removed.
		/// </summary>
		private void UpdateBeforeRemove(int begin, int end)
		{
			if (_book == null || begin > end || begin < 0 || end >= _list.Count)
				return;
			// Formulas are only kept in memory when KeepFormulas is set. Otherwise there is
			// nothing to renumber.
			if (_book.KeepFormulas)
			{
				SharedFormulaCollection sfs;
				foreach (XLSheet sheet in _book.Sheets)
				{
					// shared formulas collection
					sfs = new SharedFormulaCollection(sheet);
					for (int r = 0; r < sheet.Rows.Count; r++)
					{
						XLRow row = sheet.Rows[r];
						if (row._cells == null)
							continue;
						for (int c = 0; c < row._cells.Count; c++)
						{
							XLCell cell = row._cells[c];
							if (cell == null || cell._formula == null)
								continue;
							if (cell._formula.IsShared)
							{
								foreach (BiffFormula bf in sfs)
								{
									if (cell._formula.IsSharedFormula(bf))
									{
										cell._formula = null;
										break;
									}
								}
							}
							if (cell._formula != null)
							{
								Tokens.Token[] frm = cell._formula.IsParentShared ? cell._formula.SharedTokens : cell._formula.Tokens;
								bool isShared = cell._formula.IsParentShared;
								foreach (Tokens.Token tok in frm)
								{
									if (tok is Tokens.NameToken)
									{
										// NameToken.Index is 1-based and list positions are
										// 0-based. For example, token Index 5 refers to _list[4].
										int nameIndex = ((Tokens.NameToken)tok).Index - 1;
										if (begin <= nameIndex && end >= nameIndex)
										{
											if (isShared)
												sfs.Add(cell._formula);
											cell._formula = null;
											break;
										}
										if (nameIndex > end)
										{
											// correct index
											((Tokens.NameToken)tok).Index -= end - begin + 1;
											// Cached encoded bytes would still hold the old index,
											// so they are cleared to force re-encoding from the
											// tokens.
											cell._formula.Data = cell._formula.SharedData = null;
										}
									}
								}
							}
						}
					}
				}
			}
		}

		internal void SheetCorrect(XLSheet sheet, int delta)
		{
			for (int j = 0; j < this.Count; j++)
			{
				XLNamedRange nr = this[j];
				// The test checks the book, not which sheets the name covers, so every name in a
				// book containing the sheet is updated.
				if (nr.Book.Sheets.Contains(sheet))
					nr._rawDefinition = null;
			}
		}

		internal void RowCorrect(XLSheet sheet, int row, int delta)
		{
			for (int j = 0; j < this.Count; j++)
			{
				XLNamedRange nr = this[j];
				if (nr.Book.Sheets.Contains(sheet))
				{
					foreach (XLCellRange r in nr.CellRanges)
					{
						r.RowCorrect(sheet, row, delta);
					}
					nr._rawDefinition = null;
				}
			}
		}

		internal void ColumnCorrect(XLSheet sheet, int col, int delta)
		{
			for (int j = 0; j < this.Count; j++)
			{
				XLNamedRange nr = this[j];
				if (nr.Book.Sheets.Contains(sheet))
				{
					foreach (XLCellRange r in nr.CellRanges)
					{
						r.ColumnCorrect(sheet, col, delta);
					}
					nr._rawDefinition = null;
				}
			}
		}
		#endregion
	}
}
