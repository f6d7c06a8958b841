using System;
using System.Collections;
using System.Collections.Generic;
using C1.ZenraFen.Tokens;

namespace C1.ZenraFen
{
	/// <summary>
	/// Holds a workbook's defined names in file order. A name's position matters because formula
	/// tokens refer to names by that position, so removals here also renumber the references in
	/// cell formulas.
	/// </summary>
	internal class NamedRangeCollection : IEnumerable
	{
		internal Workbook Book = null;
		List<NamedRange> _items = null;

		internal NamedRangeCollection(Workbook book)
		{
			this._items = new List<NamedRange>();
			this.Book = book;
		}

		#region IEnumerable Members

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this._items.GetEnumerator();
		}

		#endregion // IEnumerable Members

		#region Public members

		public int Count
		{
			get 
			{
				return this._items.Count;
			}
		}

		public Workbook Owner
		{
			get 
			{
				return this.Book;
			}
		}

		/// <summary>
		/// Removes all elements from the collection.
		/// </summary>
		public void Clear()
		{
			// Removes all formulas, referring to defined names.
			RemoveRange(0, this._items.Count - 1);
			this._items.Clear();
		}

		public bool Contains(NamedRange item)
		{
			return this._items.Contains(item);
		}

		public bool ContainsName(string name)
		{
			return IndexOfName(name) != -1;
		}

		public int IndexOf(NamedRange item)
		{
			return this._items.IndexOf(item);
		}

		/// <summary>
		/// Name lookup ignores case, so "Data" and "DATA" find the same entry. It returns the first
		/// match only and does not look at the sheet index.
		/// </summary>
		public int IndexOfName(string name)
		{
			for (int i = 0; i < this._items.Count; i++)
			{
				if (this._items[i].Name.ToUpper().Equals(name.ToUpper()))
					return i;
			}
			return -1;
		}

		public bool Remove(NamedRange item)
		{
			int i = this._items.IndexOf(item);
			if (i != -1)
			{
				RemoveAt(i);
				return true;
			}
			return false;
		}

		public void RemoveName(string name)
		{
			int i = IndexOfName(name);
			if (i < 0)
			{
				throw new IndexOutOfRangeException(string.Format("Named range '{0}' not found.", name));
			}
			RemoveAt(i);
		}

		public void RemoveAt(int index)
		{
			// Removes all formulas, referring to defined name.
			RemoveRange(index, index);
			this._items.RemoveAt(index);
		}

		public NamedRange Append(NamedRange named_range)
		{
			return Insert(Count, named_range);
		}

		/// <summary>
		/// Adds a new named range with the specified name.
		/// Named range points to specified area.
		/// </summary>
		/// <param name="name">A string specifying the name of the named range.</param>
		/// <param name="area">Object that specifies the range.</param>
		/// <returns>NamedRange instance.</returns>
		public NamedRange AddWithArea(string name, CellRange4 area)
		{
			return AddWithAreas(name, new CellRange4[] { area });
		}

		/// <summary>
		/// Adds a new named range with the specified name.
		/// Named range points to specified areas.
		/// </summary>
		/// <param name="name">A string specifying the name of the named range.</param>
		/// <param name="areas">Array of the objects that specify the range.</param>
		/// <returns>NamedRange instance.</returns>
		public NamedRange AddWithAreas(string name, CellRange4[] areas)
		{
			// Check for valid name/range combination
			if (string.IsNullOrEmpty(name) || areas == null || areas.Length == 0) return null;
			foreach (CellRange4 area in areas)
			{
				// An empty area is accepted only when it is a default (error) area. Any other
				// empty area rejects the whole call.
				if (area == null || area.IsEmpty && !area.IsDefault)
				{
					return null;
				}
				area.Workbook = this.Book;
				// An area with no sheet is spread over every sheet of the book. With 3 sheets it
				// becomes sheets 0 to 2.
				if (this.Book != null
					&& area.FirstSheet == -1 && !area.IsDefault)
				{
					area.FirstSheet = 0;
					area.LastSheet = this.Book.Sheets.Count - 1;
				}
			}
			return Append(new NamedRange(this.Book, name, areas));

		}

		/// <summary>
		/// Adds a new named range with the specified name.
		/// Named range points to the specified cell.
		/// </summary>
		/// <param name="name">A string specifying the name of the named range.</param>
		/// <param name="sheet">The sheet of the cell.</param>
		/// <param name="rowIndex">Zero based index of the cell row.</param>
		/// <param name="colIndex">Zero based index of the cell column.</param>
		/// <returns>NamedRange instance.</returns>
		public NamedRange AddCell(string name, Worksheet sheet, int rowIndex, int colIndex)
		{
			return AddWithArea(name, new CellRange4(sheet, rowIndex, rowIndex, colIndex, colIndex, ReferenceFlag.Absolute, ReferenceFlag.Absolute, ReferenceFlag.Absolute, ReferenceFlag.Absolute));
		}

		/// <summary>
		/// Adds a new named range with the specified name.
		/// Named range points to the specified cell on a range of sheets.
		/// </summary>
		/// <param name="name">A string specifying the name of the named range.</param>
		/// <param name="firstSheetIndex">Zero based index of the first sheet in the workbook.</param>
		/// <param name="lastSheetIndex">Zero based index of the last sheet in the workbook.</param>
		/// <param name="rowIndex">Zero based index of the cell row.</param>
		/// <param name="colIndex">Zero based index of the cell column.</param>
		/// <returns>NamedRange instance.</returns>
		public NamedRange AddAreaByIndex(string name, int firstSheetIndex, int lastSheetIndex, int rowIndex, int colIndex)
		{
			return AddWithArea(name, new CellRange4(firstSheetIndex, lastSheetIndex, rowIndex, rowIndex, colIndex, colIndex, ReferenceFlag.Absolute, ReferenceFlag.Absolute, ReferenceFlag.Absolute, ReferenceFlag.Absolute));
		}

		/// <summary>
		/// Adds a new named range with the specified name.
		/// Named range points to the specified row and column indices.
		/// </summary>
		/// <param name="name">A string specifying the name of the named range.</param>
		/// <param name="sheet">The sheet of the range.</param>
		/// <param name="startRowIndex">The start zero based index of the range row.</param>
		/// <param name="startColIndex">The start zero based index of the range column.</param>
		/// <param name="rowCount">The number of rows in the range.</param>
		/// <param name="colCount">The number of columns in the range.</param>
		/// <returns>NamedRange instance.</returns>
		public NamedRange AddArea(string name, Worksheet sheet, int startRowIndex, int startColIndex, int rowCount, int colCount)
		{
			// The counts are turned into inclusive end indices. Start row 4 with 3 rows gives rows
			// 4 to 6, so a count of 0 gives an end before the start.
			return AddWithArea(name, new CellRange4(sheet, startRowIndex, startRowIndex + rowCount - 1, startColIndex, startColIndex + colCount - 1, ReferenceFlag.Absolute, ReferenceFlag.Absolute, ReferenceFlag.Absolute, ReferenceFlag.Absolute));
		}

		/// <summary>
		/// Inserts a named range into this collection at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index at which the named range should be inserted.</param>
		/// <param name="name">The object to insert.</param>
		public NamedRange Insert(int index, NamedRange name)
		{
			// Blank names are dropped and return null, except built-in names and names whose areas
			// are all error references.
			if (name.IsBlank && !name.IsFormula && !name.IsErrorRef)
			{
				return null;
			}
			// Duplicates are checked only for ordinary names that already have an owner book. Two
			// names clash when their case-insensitive names match and their sheet indices are
			// equal, so the same name may exist once per sheet scope.
			if (name.Owner != null && !name.IsFormula)
			{
				int i = IndexOfName(name.Name);
				if (i != -1 && this._items[i].SheetIndex == name.SheetIndex)
					throw new ArgumentException(Strings.NamedRangeAlreadyInBook);
			}
			name.Book = this.Book;
			this._items.Insert(index, name);
			return name;
		}

		/// <summary>
		/// Gets the element at the specified index.
		/// </summary>
		public NamedRange this[int index]
		{
			get
			{
				// An index out of range returns null instead of throwing.
				return (index < 0 || index >= Count) ? null : this._items[index];
			}
		}

		/// <summary>
		/// Gets the element with the specified name.
		/// </summary>
		public NamedRange this[string name]
		{
			get
			{
				int i = IndexOfName(name);
				return (i != -1) ? this._items[i] : null;
			}
		}
		#endregion // Public members

		#region Internal members

		internal NamedRangeCollection CloneFor(Workbook book)
		{
			NamedRangeCollection col = new NamedRangeCollection(book);
			// Each clone is added directly to the list, so it skips Insert's blank and duplicate
			// checks and keeps the original order.
			foreach (NamedRange name in this)
				col._items.Add(name.CloneFor(book));
			return col;
		}

		/// <summary>
		/// Removes invalid named ranges in the collection.
		/// </summary>
		internal void RemoveInvalid()
		{
			// Removal shifts the following items down, so i is decremented to test the item that
			// moved into the same slot.
			for (int i = 0; i < Count; i++)
			{
				if (this[i] == null || !this[i].IsValid)
				{
					RemoveAt(i);
					i--;
				}
			}
		}

		/// <summary>
		/// Removes formulas which refer to defined names in range of items [<paramref name="startIndex"/>, <paramref name="endIndex"/>]
		/// and shifts references to the names that follow the range.
		/// </summary>
		/// <param name="startIndex">The start zero based index of the range.</param>
		/// <param name="endIndex">The end zero based index of the range.</param>
		private void RemoveRange(int startIndex, int endIndex)
		{
			// Does nothing without a book or for a range that is reversed or outside the list.
			// Formula tokens are only rewritten when the book keeps raw records.
			if (this.Book == null || startIndex > endIndex || startIndex < 0 || endIndex >= this._items.Count) return;
			if (this.Book.PreserveRawRecords)
			{
				foreach (Worksheet sheet in this.Book.Sheets)
				{
					// Collects multi-cell formulas that were dropped, so that later cells sharing
					// one of them lose their formula too.
					FindUniqueMatchCollection removedShared = new FindUniqueMatchCollection(sheet);
					for (int r = 0; r < sheet.Rows.Count; r++)
					{
						Row2 row = sheet.Rows[r];
						if (row.cells == null)
							continue;
						for (int c = 0; c < row.cells.Count; c++)
						{
							Cell2 cell = row.cells[c];
							if (cell == null || cell.FormulaObject == null)
								continue;

							if (cell.FormulaObject.IsSharedFormula)
							{
								foreach (CellFormula removed in removedShared)
								{
									if (cell.FormulaObject.MatchesSingleCell(removed))
									{
										cell.FormulaObject = null;
										break;
									}
								}
							}
							if (cell.FormulaObject == null)
								continue;

							bool multiCell = cell.FormulaObject.IsMultiCellReference;
							FormulaToken[] tokens = multiCell ? cell.FormulaObject.GetArrayTokens() : cell.FormulaObject.GetTokenArray();
							foreach (FormulaToken token in tokens)
							{
								if (token is SharedStringToken)
								{
									SharedStringToken nameToken = (SharedStringToken)token;
									// Name tokens hold a 1-based index, while the collection is
									// 0-based.
									int idx = nameToken.StringIndex - 1;
									if (startIndex <= idx && endIndex >= idx)
									{
										if (multiCell)
										{
											removedShared.Add(cell.FormulaObject);
										}
										cell.FormulaObject = null;
										break;
									}
									if (idx > endIndex)
									{
										// If index of the name is greater, than the max. index in removed range, decrease it.
										nameToken.StringIndex = nameToken.StringIndex - (endIndex - startIndex + 1);
										// The cached compiled and raw bytes no longer match the
										// changed token, so they are cleared to make the formula
										// be serialized again from its tokens.
										cell.FormulaObject.SetCompiledBytes(null);
										cell.FormulaObject.SetRawBytes(null);
									}
								}
							}
						}
					}
				}
			}
		}

		internal void InvalidateSheet(Worksheet sheet, int index)
		{
			for (int i = 0; i < this.Count; i++)
			{
				if (this[i].Owner.Sheets.Contains(sheet))
				{
					// Dropping the raw formula makes WriteTo rebuild the bytes from the areas
					// instead of writing stale ones.
					this[i].RawFormula = null;
				}
			}
		}

		internal void ApplyMove(Worksheet sheet, int index, int count)
		{
			for (int i = 0; i < this.Count; i++)
			{
				if (this[i].Owner.Sheets.Contains(sheet))
				{
					// Every area is offered the change. The area itself decides whether it refers
					// to this sheet and how to shift.
					foreach (CellRange4 area in this[i].Areas)
						area.InsertRows(sheet, index, count);
					this[i].RawFormula = null;
				}
			}
		}

		internal void ApplyShift(Worksheet sheet, int index, int count)
		{
			for (int i = 0; i < this.Count; i++)
			{
				if (this[i].Owner.Sheets.Contains(sheet))
				{
					foreach (CellRange4 area in this[i].Areas)
						area.InsertColumns(sheet, index, count);
					this[i].RawFormula = null;
				}
			}
		}

		#endregion // Internal members
	}

	/// <summary>
	/// This class represents a named range.
	/// </summary>
	internal class NamedRange : ICloneable
	{

		internal Workbook Book;
		private List<CellRange4> _areas;
		private NameFlags _flags;
		private string _name;
		private string _customMenuText;
		private string _description;
		private string _helpTopic;
		private string _statusBarText;
		private string _comment;
		private int _sheetIndex;
		private byte _keyboardShortcut;
		internal byte BuiltInId;
		/// <summary>
		/// Bytes of a name formula that is kept as read and not turned into areas. WriteTo writes
		/// them back unchanged when there are no areas, or for built-ins other than 6 and 7.
		/// </summary>
		internal byte[] RawFormula;

		#region Public members

		/// <summary>
		/// Initializes new instance of the NamedRange class.
		/// </summary>
		/// <param name="book"></param>
		/// <param name="name"></param>
		/// <param name="areas"></param>
		internal NamedRange(Workbook book, string name, CellRange4[] areas)
		{
			this.Book = book;
			this.Name = name;
			this._areas = new List<CellRange4>();
			foreach (CellRange4 area in areas)
			{
				// Names always store absolute references. Default (error) areas keep their own
				// modes.
				if (!area.IsDefault)
				{
					area.RowStartMode = ReferenceFlag.Absolute;
					area.RowEndMode = ReferenceFlag.Absolute;
					area.ColStartMode = ReferenceFlag.Absolute;
					area.ColEndMode = ReferenceFlag.Absolute;
				}
				area.Workbook = book;
				this._areas.Add(area);
			}
		}

		/// <summary>
		/// Initializes new instance of the NamedRange class from a NAME record.
		/// </summary>
		internal NamedRange(Workbook book, BiffReader reader)
		{
			this.Book = book;
			this._areas = new List<CellRange4>();
			// The reads follow the field order of the NAME record header, so their order must not
			// change. The unread Int16 is a field this code skips.
			this._flags = (NameFlags)reader.ReadInt16();
			this._keyboardShortcut = reader.ReadByte();
			int nameLength = reader.ReadByte();
			int formulaLength = reader.ReadInt16();
			reader.ReadInt16();
			this._sheetIndex = reader.ReadInt16();
			int menuLength = reader.ReadByte();
			int descriptionLength = reader.ReadByte();
			int helpLength = reader.ReadByte();
			int statusLength = reader.ReadByte();
			byte encoding = reader.ReadByte();
			Stack<FormulaToken> tokens = null;
			bool unicode = encoding > 0;
			if ((this._flags & NameFlags.BuiltinName) != 0)
			{
				this.BuiltInId = reader.ReadByte();
				this._name = null;
				// Only built-ins 6 and 7 are parsed into areas. Other built-ins keep the first
				// formulaLength bytes of the remaining record as raw bytes.
				switch (this.BuiltInId)
				{
					case 6:
					case 7:
						tokens = CellFormula.ReadTokensFromBytes(reader.ReadBytes(formulaLength), book, formulaLength);
						break;
					default:
						byte[] data = reader.ReadBytes(reader.Length - 16);
						this.RawFormula = new byte[formulaLength];
						Array.Copy(data, 0, this.RawFormula, 0, formulaLength);
						break;
				}
			}
			else
			{
				this._name = reader.DecodeString(unicode, nameLength);
				try
				{
					tokens = CellFormula.ReadTokensFromBytes(reader.ReadBytes(formulaLength), book, formulaLength);
				}
				catch (Exception)
				{
					// A formula that cannot be parsed leaves the name with no areas rather than
					// failing the whole load.
					tokens = null;
				}
				if (menuLength > 0)
					this._customMenuText = reader.DecodeString(unicode, menuLength);
				if (descriptionLength > 0)
					this._description = reader.DecodeString(unicode, descriptionLength);
				if (helpLength > 0)
					this._helpTopic = reader.DecodeString(unicode, helpLength);
				if (statusLength > 0)
					this._statusBarText = reader.DecodeString(unicode, statusLength);
			}
			if (tokens != null)
			{
				if (tokens.Count > 0)
				{
					this._areas.AddRange(FromTokens(tokens));
					return;
				}
				// A formula that parses to no tokens still gets one empty area. This keeps it
				// apart from a name with no areas, which WriteTo writes from RawFormula.
				this._areas.Add(new CellRange4());
			}
		}

		object ICloneable.Clone()
		{
			return CloneNamedRange();
		}

		/// <summary>
		/// Deep clones the named range object.
		/// </summary>
		/// <returns></returns>
		public NamedRange CloneNamedRange()
		{
			return CloneFor(null);
		}

		internal NamedRange CloneFor(Workbook book)
		{
			// The shallow copy shares strings and RawFormula. Only the area list and its areas are
			// copied anew.
			NamedRange name = (NamedRange)this.MemberwiseClone();
			name._areas = new List<CellRange4>();
			foreach (CellRange4 area in this._areas)
				name._areas.Add(area.CloneFor(book));
			name.Book = book;
			return name;
		}

		/// <summary>
		/// This property is <b>True</b> if the named range has no name or all its areas are empty, otherwise <b>False</b>.
		/// </summary>
		public bool IsBlank
		{
			get
			{
				return this.Name == string.Empty || AllAreasBlank();
			}
		}

		/// <summary>
		/// This property is <b>True</b> if the named range has a name and all its areas are default ones, otherwise <b>False</b>.
		/// </summary>
		public bool IsErrorRef
		{
			get
			{
				return this.Name != string.Empty && AllAreasErrored();
			}
		}

		/// <summary>
		/// This property is <b>True</b> if the named range is a built-in name, otherwise <b>False</b>.
		/// </summary>
		public bool IsFormula
		{
			get
			{
				return (this._flags & NameFlags.BuiltinName) != 0;
			}
		}

		public Workbook Owner
		{
			get
			{
				return this.Book;
			}
			internal set
			{
				this.Book = value;
			}
		}

		/// <summary>
		/// Gets the first area of the named range.
		/// </summary>
		public CellRange4 FirstArea
		{
			get
			{
				return this._areas.Count > 0 ? this.Areas[0] : null;
			}
		}

		/// <summary>
		/// Gets the areas of the named range.
		/// </summary>
		public CellRange4[] Areas
		{
			get
			{
				// The areas are bound to the current book before being handed out. The array is a
				// copy of the list, but the areas in it are the same objects.
				foreach (CellRange4 area in this._areas)
					area.Workbook = this.Book;
				return this._areas.ToArray();
			}
		}

		public string Name
		{
			get
			{
				if ((this._flags & NameFlags.BuiltinName) == 0)
					return this._name == null ? string.Empty : this._name;
				// Built-in names have no stored text. Their name is made from the built-in id and
				// the sheet suffix.
				return this.SpecialText();
			}
			set
			{
				// A value naming a built-in that is code 6 or 7 turns this into a built-in name
				// and clears the text. For other values, including other built-ins (code 0) and
				// null, the value is stored as text.
				if (this._name != value && value != null)
				{
					this._name = null;

					int type = BuiltInCode(value);

					if (type > 0)
					{ // Built-in name

						this._flags |= NameFlags.BuiltinName;
						this.BuiltInId = (byte)type;
						return;
					}
				}

				this._name = value;
			}
		}

		/// <summary>
		/// Gets or sets the named range comment.
		/// </summary>
		public string Comment
		{
			get
			{
				return this._comment == null ? string.Empty : this._comment;
			}
			set
			{
				this._comment = value;
			}
		}

		/// <summary>
		/// Returns <b>True</b> if any area of the named range contains the specified cell.
		/// </summary>
		public bool ReferencesCell(Worksheet sheet, int row, int col)
		{
			foreach (CellRange4 area in this._areas)
				if (area.ContainsCell(sheet, row, col))
					return true;
			return false;
		}
		#endregion // Public members

		#region Internal members

		/// <summary>
		/// Gets or sets the custom menu text.
		/// </summary>
		internal string CustomMenuText
		{
			get { return this._customMenuText == null ? string.Empty : this._customMenuText; }
			set { this._customMenuText = value; }
		}

		/// <summary>
		/// Gets or sets the description text.
		/// </summary>
		internal string Description
		{
			get { return this._description == null ? string.Empty : this._description; }
			set { this._description = value; }
		}

		/// <summary>
		/// Gets or sets the help topic text.
		/// </summary>
		internal string HelpTopic
		{
			get { return this._helpTopic == null ? string.Empty : this._helpTopic; }
			set { this._helpTopic = value; }
		}

		/// <summary>
		/// Gets or sets the status bar text string.
		/// </summary>
		internal string StatusBarText
		{
			get { return this._statusBarText == null ? string.Empty : this._statusBarText; }
			set { this._statusBarText = value; }
		}

		internal NameFlags Flags
		{
			get { return this._flags; }
			set { this._flags = value; }
		}

		internal int SheetIndex
		{
			get
			{
				// A nonzero stored sheet index is replaced by the last area's first sheet plus
				// one, which is 1-based. FirstSheet 2 gives 3, and FirstSheet -1 gives 0.
				if (this._sheetIndex > 0 && this._areas.Count > 0)
				{
					int index = 0;
					foreach (CellRange4 area in this._areas)
						index = Math.Max(0, area.FirstSheet + 1);
					return index;
				}
				return this._sheetIndex;
			}
			set { this._sheetIndex = value; }
		}

		/// <summary>
		/// This property is <b>True</b> if the named range is valid, otherwise <b>False</b>.
		/// </summary>
		internal bool IsValid
		{
			get
			{
				if (this.Name == string.Empty)
					return false;
				// Names flagged as VBasic with any area are kept without checking their sheets.
				if (this._areas.Count > 0 && (this.Flags & NameFlags.VBasic) != 0)
					return true;
				if (this.IsErrorRef)
					return true;
				if (AllAreasBlank())
					return false;
				foreach (CellRange4 area in this._areas)
				{
					// Every area must lie within the book's current sheet range. A name pointing
					// past the last sheet is invalid.
					if (area.FirstSheet < 0 || area.FirstSheet >= this.Book.Sheets.Count)
						return false;
					if (area.LastSheet < 0 || area.LastSheet >= this.Book.Sheets.Count)
						return false;
				}
				return true;
			}
		}

		internal bool AllAreasBlank()
		{
			foreach (CellRange4 area in this._areas)
				if (!area.IsEmpty)
					return false;
			return true;
		}

		internal bool AllAreasErrored()
		{
			// With no areas this is false, so a name holding only a raw formula is not an error
			// reference.
			if (this._areas.Count == 0)
				return false;
			foreach (CellRange4 area in this._areas)
				if (!area.IsDefault)
					return false;
			return true;
		}

		/// <summary>
		/// Updates the sheet indices of the areas after the specified sheet was removed.
		/// Returns <b>True</b> if the named range referred to that sheet only.
		/// </summary>
		internal bool OnSheetRemoved(Worksheet sheet)
		{
			// Only sheets of this name's own book are handled. The index is read before the sheet
			// leaves the list.
			if (sheet == null || (object)sheet.Book != (object)this.Book)
				return false;
			int index = this.Book.Sheets.IndexOf(sheet);
			// Each area is updated in turn. An area after the removed
			// sheet moves down by one. A range that covers the sheet shrinks by one, and a
			// single-sheet area on that sheet makes the name report that it should be removed.
			foreach (CellRange4 area in this._areas)
			{
				if (index > area.LastSheet)
					continue;
				if (index < area.FirstSheet)
				{
					area.FirstSheet = area.FirstSheet - 1;
					area.LastSheet = area.LastSheet - 1;
					continue;
				}
				if (area.SheetCount == 1)
					return true;
				area.LastSheet = area.LastSheet - 1;
			}
			return false;
		}

		/// <summary>
		/// Writes the NAME record and, if there is a comment, the name comment record.
		/// </summary>
		internal void WriteTo(BiffWriter writer)
		{
			Stack<FormulaToken> tokens = null;
			int formulaSize = 0;
			// No areas means the record is written back from RawFormula, so RawFormula must be set
			// in that case.
			if (this._areas.Count == 0)
			{
				formulaSize = this.RawFormula.Length;
			}
			else if (this.IsErrorRef)
			{
				formulaSize = 0;
			}
			else
			{
				FormulaToken token = null;
				tokens = new Stack<FormulaToken>();
				foreach (CellRange4 area in this._areas)
				{
					// A reference spanning more than one sheet, row or column becomes an area
					// token. A single cell uses a cell token. The cast below relies on
					// AreaRefToken deriving from CellRefToken.
					if (area.SheetCount > 1 || area.RowCount > 1 || area.ColCount > 1)
					{
						AreaRefToken areaToken = new AreaRefToken(this.Book);
						areaToken.SetLastSheetIndex(area.SheetCount > 1 ? area.LastSheet : area.FirstSheet);
						areaToken.SetLastRow(area.LastRow);
						areaToken.SetLastRowRelative(ReferenceFlag.Absolute);
						areaToken.SetLastColumn(area.LastCol);
						areaToken.SetLastColumnRelative(ReferenceFlag.Absolute);
						token = areaToken;
					}
					else
					{
						token = new CellRefToken(this.Book);
					}
					CellRefToken cellToken = (CellRefToken)token;
					cellToken.SetSheetIndex(area.FirstSheet);
					cellToken.SetFirstRow(area.FirstRow);
					cellToken.SetRowRelative(ReferenceFlag.Absolute);
					cellToken.SetFirstColumn(area.FirstCol);
					cellToken.SetColumnRelative(ReferenceFlag.Absolute);
					cellToken.SetReserved(area.Marker);

					// An INDIRECT or OFFSET reference ends the formula. Any areas after it are not
					// written.
					if (area.RefKind == ReferenceKind.Indirect)
					{
						tokens.Push(new AttributeToken(this.Book, OperandType.Volatile, 0));
						tokens.Push(token);
						tokens.Push(new ArgumentFunctionToken(this.Book, "INDIRECT", 1));
						break;
					}
					if (area.RefKind == ReferenceKind.Offset)
					{
						tokens.Push(token);
						// Tokens are pushed in postfix order: the reference, each offset with a
						// separator, then the function with its argument count.
						for (int i = 0; i < area.Offsets.Length; i++)
						{
							tokens.Push(new IntegerToken2(this.Book, area.Offsets[i]));
							tokens.Push(new ArgSeparatorToken(this.Book));
						}
						tokens.Push(new ArgumentFunctionToken(this.Book, "OFFSET", area.Offsets.Length));
						break;
					}
					tokens.Push(token);
					// From the second area on, a separator is pushed and the operands are wrapped,
					// so that several areas are written as one reference list.
					if (tokens.Count > 1)
					{
						tokens.Push(new ArgSeparatorToken(this.Book));
						CellFormula.WrapOperator(this.Book, tokens, 0, ParamClass.Reference);
					}
					if (area.GetValue() is DateTime)
					{
						tokens.Peek().SetParamClass(ParamClass.Reference);
					}
				}
				formulaSize = CellFormula.SumTokenSizes(tokens);
			}

			writer.BeginRecord(RecordType.Name);
			writer.WriteInt16((short)this._flags);
			writer.WriteByte(this._keyboardShortcut);
			// Built-in names have no text and are written as one byte, the built-in id written
			// below.
			writer.WriteByte((byte)(this._name != null ? this._name.Length : 1));

			bool unicode = false;
			if (!string.IsNullOrEmpty(this._name))
				unicode = !BiffWriter.CanEncodeAnsi(this._name);

			writer.WriteInt16((short)formulaSize);
			writer.WriteUInt16(0);
			// This uses the derived SheetIndex, not the stored one.
			writer.WriteUInt16((ushort)this.SheetIndex);
			writer.WriteByte((byte)this.CustomMenuText.Length);
			writer.WriteByte((byte)this.Description.Length);
			writer.WriteByte((byte)this.HelpTopic.Length);
			writer.WriteByte((byte)this.StatusBarText.Length);
			writer.WriteByte(unicode ? (byte)1 : (byte)0);

			if (this.IsFormula)
			{
				writer.WriteByte(this.BuiltInId);
				switch (this.BuiltInId)
				{
					case 6:
					case 7:
						byte[] data = CellFormula.SerializeTokens(tokens);
						// The first two bytes of the serialized tokens are skipped, because the
						// formula size is already written in the header.
						writer.WriteBytesRange(data, 2, data.Length - 2);
						break;
					default:
						writer.WriteBytes(this.RawFormula);
						break;
				}
			}
			else
			{
				writer.WriteEncodedString(this._name, unicode);
				if (formulaSize > 0)
				{
					byte[] data = CellFormula.SerializeTokens(tokens);
					writer.WriteBytesRange(data, 2, data.Length - 2);
				}
				if (this.CustomMenuText.Length > 0)
					writer.WriteEncodedString(this._customMenuText, unicode);
				if (this.Description.Length > 0)
					writer.WriteEncodedString(this._description, unicode);
				if (this.HelpTopic.Length > 0)
					writer.WriteEncodedString(this._helpTopic, unicode);
				if (this.StatusBarText.Length > 0)
					writer.WriteEncodedString(this._statusBarText, unicode);
			}
			writer.EndRecord();

			// The comment goes in a separate record that follows the NAME record. It is written
			// only when a comment is set.
			if (!string.IsNullOrEmpty(this._comment))
			{
				writer.BeginRecord(RecordType.NameComment);
				writer.WriteUInt16(2196);
				writer.WriteInt32(0);
				writer.WriteInt32(0);
				writer.WriteUInt16(0);
				writer.WriteUInt16((ushort)this.Name.Length);
				writer.WriteUInt16((ushort)this._comment.Length);
				writer.WriteByte(unicode ? (byte)1 : (byte)0);
				writer.WriteEncodedString(this._name, unicode);
				// The comment gets its own encoding flag, chosen apart from the name's.
				unicode = !BiffWriter.CanEncodeAnsi(this._comment);
				writer.WriteByte(unicode ? (byte)1 : (byte)0);
				writer.WriteEncodedString(this._comment, unicode);
				writer.EndRecord();
			}
		}

		/// <summary>
		/// Returns the text of a built-in name followed by the sheet index of its single-sheet area.
		/// </summary>
		internal string SpecialText()
		{
			// Uses the first single-sheet area only, so "Print_Area" on sheet 2 gives
			// "Print_Area2". Areas over several sheets add no suffix.
			string suffix = string.Empty;
			foreach (CellRange4 area in this._areas)
			{
				if (area != null && area.SheetCount == 1)
				{
					suffix = area.FirstSheet.ToString();
					break;
				}
			}
			return BuiltInName(this.BuiltInId) + suffix;
		}

		#endregion // Internal members

		#region Private implementation

		/// <summary>
		/// ToArray lists the stack from top to bottom, which is last pushed first. Areas and
		/// offsets are inserted at the front so that the result follows the formula's written
		/// order.
		/// </summary>
		internal static CellRange4[] FromTokens(Stack<FormulaToken> tokens)
		{
			List<CellRange4> areas = new List<CellRange4>();
			ReferenceKind kind = ReferenceKind.None;
			List<int> offsets = new List<int>();
			foreach (FormulaToken token in tokens.ToArray())
			{
				if (token is StringToken)
				{
					// Any string token means the formula is not a plain reference, so no areas are
					// produced.
					return new CellRange4[0];
				}
				if (token is IntegerToken2)
				{
					offsets.Insert(0, ((IntegerToken2)token).Value);
				}
				else if (token is ArgumentFunctionToken && ((ArgumentFunctionToken)token).FunctionName.Equals("INDIRECT"))
				{
					// The function token comes after its reference in postfix order, so it is met
					// first here and its kind applies to the next reference read.
					kind = ReferenceKind.Indirect;
				}
				else if (token is ArgumentFunctionToken && ((ArgumentFunctionToken)token).FunctionName.Equals("OFFSET"))
				{
					kind = ReferenceKind.Offset;
				}
				else if (token is AreaRefToken)
				{
					AreaRefToken areaToken = (AreaRefToken)token;
					CellRange4 area = new CellRange4(areaToken.GetSheetIndex(), areaToken.GetLastSheetIndex(), areaToken.GetFirstRow(), areaToken.GetLastRow(), areaToken.GetFirstColumn(), areaToken.GetLastColumn(), ReferenceFlag.Absolute, ReferenceFlag.Absolute, ReferenceFlag.Absolute, ReferenceFlag.Absolute);
					area.Offsets = offsets.ToArray();
					area.RefKind = kind;
					area.Marker = token.GetReserved();
					areas.Insert(0, area);
					// Later references, which come earlier in the formula, are ordinary ones
					// unless another function token comes before them.
					kind = ReferenceKind.Normal;
				}
				else if (token is CellRefToken)
				{
					CellRefToken cellToken = (CellRefToken)token;
					int sheet = cellToken.GetSheetIndex();
					int row = cellToken.GetFirstRow();
					int col = cellToken.GetFirstColumn();
					CellRange4 area = new CellRange4(sheet, sheet, row, row, col, col, ReferenceFlag.Absolute, ReferenceFlag.Absolute, ReferenceFlag.Absolute, ReferenceFlag.Absolute);
					area.Offsets = offsets.ToArray();
					area.RefKind = kind;
					area.Marker = token.GetReserved();
					areas.Insert(0, area);
					kind = ReferenceKind.Normal;
				}
			}
			return areas.ToArray();
		}

		internal static string BuiltInName(int type)
		{
			switch (type)
			{
				case 1:
					return "Consolidate_Area";
				case 2:
					return "Auto_Open";
				case 3:
					return "Auto_Close";
				case 4:
					return "Database";
				case 5:
					return "Criteria";
				case 6:
					return "Print_Area";
				case 7:
					return "Print_Titles";
				case 8:
					return "Recorder";
				case 9:
					return "Data_Form";
				case 10:
					return "Auto_Activate";
				case 11:
					return "Auto_Deactivate";
				case 12:
					return "Sheet_Title";
				case 13:
					return "_FilterDatabase";
				default:
					return "Unknown";
			}
		}

		/// <summary>
		/// - print range index = 6
		/// - print titles range 7
		/// - other built-in names = 0
		/// - not a built-in name = -1
		/// </summary>
		/// <param name="name"></param>
		/// <returns></returns>
		internal static int BuiltInCode(string name)
		{
			if (!string.IsNullOrEmpty(name))
			{
				// get name part after "."
				string strName = name.Split('.')[(name.Split('.').Length > 1) ? 1 : 0];

				if (!string.IsNullOrEmpty(strName))
				{
					for (int i = 1; i <= 13; i++)
					{
						// A prefix match is enough, so "Print_Area2" also counts as Print_Area.
						if (strName.StartsWith(BuiltInName(i)))
						{
							if (i == 6 || i == 7) return i;
							else return 00;
						}
					}
				}
			}
			return -1;
		}

		#endregion
	}
}
