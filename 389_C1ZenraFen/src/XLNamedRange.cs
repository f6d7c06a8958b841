using System;
using System.Collections.Generic;
using System.Text;

namespace C1.ZenraFen
{
	/// <summary>
	/// Represents a range of cells in a worksheet.
	/// </summary>
	public class XLNamedRange : ICloneable
	{
		/// <summary>
		/// Set of attributes of the named range.
		/// </summary>
		[Flags]
		internal enum NamedRangeFlags
		{
			None = 0,
			/// <summary>
			/// Specifies a hidden name.
			/// </summary>
			HiddenName = 0x01,
			/// <summary>
			/// Specifies a built-in name.
			/// </summary>
			BuiltIn = 0x20,
			/// <summary>
			/// Specifies a command name.
			/// </summary>
			CommandName = 0x08
		}

		#region ** fields

		internal C1XLBook _book;
		private Stack<Tokens.Token> _definition;
		private List<XLCellRange> _cellRanges;
		private NamedRangeFlags _options;
		private string _name;
		private string _menu;
		private string _description;
		private string _helpTopic;
		private string _status;
		private string _comment;
		/// <summary>
		/// 0 means the name is global. A positive value is a 1-based sheet index for a name scoped
		/// to one sheet.
		/// </summary>
		internal int _tabSheet;
		private byte _shortcut;

		internal byte _builtInName;
		/// <summary>
		/// Built-in definitions other than the two print names are kept as stored bytes and written
		/// back unchanged.
		/// </summary>
		internal byte[] _rawDefinition;

		#endregion

		#region inits

		internal XLNamedRange(C1XLBook book, string name, XLCellRange[] crs)
		{
			_book = book;
			// Name is set first because it may set the built-in flag, which the loop below checks.
			Name = name;
			_cellRanges = new List<XLCellRange>();

			foreach (XLCellRange range in crs)
			{
				if (!range.IsZero)
				{
					// Definitions are always stored as absolute references, whatever reference
					// type the caller passed.
					range.RowFromRef = XLReferenceType.Absolute;
					range.RowToRef = XLReferenceType.Absolute;
					range.ColumnFromRef = XLReferenceType.Absolute;
					range.ColumnToRef = XLReferenceType.Absolute;
				}
				range.Book = book;
				if (IsBuiltInName && range.Sheets.Length == 1)
				{
					int index = book.Sheets.IndexOf(range.Sheets[0]);
					if (index != -1)
						this.TabSheet = index + 1;
				}
				_cellRanges.Add(range);
			}
			_definition = GetDefinition(book, _cellRanges);
		}

		internal XLNamedRange(C1XLBook book, string name, Stack<Tokens.Token> tokens)
		{
			_book = book;
			Name = name;
			_cellRanges = new List<XLCellRange>();
			this.Definition = tokens;
		}

		internal XLNamedRange(C1XLBook book, BiffReader br)
		{
			_book = book;
			_cellRanges = new List<XLCellRange>();

			// The field order follows the NAME record layout and must not be changed.
			_options = (NamedRangeFlags)br.ReadInt16();
			_shortcut = br.ReadByte();
			int chText = (int)br.ReadByte();
			int cce = (int)br.ReadInt16();
			// Skips a 2-byte field that is read but not kept.
			br.ReadInt16();
			_tabSheet = (int)br.ReadInt16();
			int chMenu = (int)br.ReadByte();
			int chDescrip = (int)br.ReadByte();
			int chHelp = (int)br.ReadByte();
			int chStatus = (int)br.ReadByte();
			bool unicode = br.ReadByte() > 0;
			if ((_options & NamedRangeFlags.BuiltIn) != NamedRangeFlags.None)
			{
				_builtInName = br.ReadByte();
				_name = null;
				switch (_builtInName)
				{
					case 0x06:
					case 0x07:
						// Only the two print names are parsed into tokens.
						_definition = BiffFormula.Parse(br.ReadBytes(cce), book);
						break;
					default:
					{
						// The definition length comes from cce. The 16 subtracted bytes are the
						// fixed fields already read.
						byte[] buff = br.ReadBytes(br.Size - 16);
						_rawDefinition = new byte[cce];
						Array.Copy(buff, 0, _rawDefinition, 0, cce);
						break;
					}
				}
			}
			else
			{
				_name = br.ReadText(unicode, chText);

				try
				{
					_definition = BiffFormula.Parse(br.ReadBytes(cce), book);
				}
				catch (Exception)
				{
					_definition = null;
				}

				if (chMenu > 0)
					_menu = br.ReadText(unicode, chMenu);

				if (chDescrip > 0)
					_description = br.ReadText(unicode, chDescrip);

				if (chHelp > 0)
					_helpTopic = br.ReadText(unicode, chHelp);

				if (chStatus > 0)
					_status = br.ReadText(unicode, chStatus);
			}

			if (_definition != null)
			{
				if (_definition.Count > 0)
					_cellRanges.AddRange(ParseDefinition(_definition));
				else
					_cellRanges.Add(new XLCellRange());
			}
		}
		#endregion

		#region ** ICloneable interface

		object ICloneable.Clone()
		{
			return this.Clone();
		}

		/// <summary>
		/// Creates a new copy of the <see cref="XLNamedRange"/>.
		/// </summary>
		/// <returns>The <see cref="XLNamedRange"/> that this method creates.</returns>
		public XLNamedRange Clone()
		{
			return this.Clone(null);
		}

		internal XLNamedRange Clone(C1XLBook book)
		{
			// MemberwiseClone shares the token stack and range list, so both are rebuilt below to
			// keep the copy independent.
			XLNamedRange nr = (XLNamedRange)MemberwiseClone();
			if (this._definition != null)
			{
				nr._definition = new Stack<Tokens.Token>();
				// ToArray lists items from top to bottom, so they are reversed before pushing to
				// keep the copied stack in the same order.
				Tokens.Token[] newDefinition = this._definition.ToArray();
				Array.Reverse(newDefinition);
				foreach (Tokens.Token token in newDefinition)
				{
					nr._definition.Push(token.Clone(book));
				}
			}
			nr._cellRanges = new List<XLCellRange>();
			foreach (XLCellRange cr in this._cellRanges)
			{
				nr._cellRanges.Add(cr.Clone(book));
			}
			nr._book = book;
			return nr;
		}

		#endregion

		#region ** properties

		/// <summary>
		/// Gets a value indicating whether the named range is empty name.
		/// </summary>
		public bool IsEmpty
		{
			// True for a name with only empty ranges, and also for a name with no ranges at all.
			get { return Name == string.Empty || IsEmptyRanges(); }
		}

		public bool IsNameOnly
		{
			get { return Name != string.Empty && IsZeroRanges(); }
		}

		/// <summary>
		/// Gets a value indicating whether the named range is built-in name.
		/// </summary>
		public bool IsBuiltInName
		{
			get { return (_options & NamedRangeFlags.BuiltIn) != NamedRangeFlags.None; }
		}

		/// <summary>
		/// Gets the <see cref="C1XLBook"/> object associated with the collection.
		/// </summary>
		public C1XLBook Book
		{
			get { return _book; }
			internal set { _book = value; }
		}

		internal Stack<Tokens.Token> Definition
		{
			get { return _definition; }
			set
			{
				// Assigning the same stack instance does not reparse, so ranges edited in place
				// would keep their edits.
				if (_definition != value)
				{
					_definition = value;
					_cellRanges.Clear();
					_cellRanges.AddRange(ParseDefinition(_definition));
				}
			}
		}

		/// <summary>
		/// Gets the cell range defined for the worksheet.
		/// </summary>
		public XLCellRange CellRange
		{
			get
			{
				foreach (XLCellRange obj in _cellRanges)
				{
					obj.Book = this.Book;
					return obj;
				}
				return null;
			}
		}

		/// <summary>
		/// Gets the cell ranges defined for the worksheet.
		/// </summary>
		public XLCellRange[] CellRanges
		{
			get
			{
				foreach (XLCellRange range in _cellRanges)
				{
					range.Book = this.Book;
				}
				return _cellRanges.ToArray();
			}
		}

		/// <summary>
		/// Gets or sets the name of the named range.
		/// </summary>
		/// <remarks>
		/// In the C1XLBook the named ranges are unordered. All captions is case insensitive.
		/// In the C1XLBook may be a couple items with the same name but different sheet index.
		/// </remarks>
		public string Name
		{
			get
			{
				if (IsBuiltInName)
					return this.GetBuiltInName();
				else
					return _name == null ? string.Empty : _name;
			}
			// A name matching a built-in name is not stored as text. It sets the built-in flag and
			// code instead, and Name then reads back as the built-in name.
			set
			{
				// Passing null or the current value leaves the stored name as it is.
				if (_name != value && value != null)
				{
					// apply builtInName
					_name = null;
					int builtInName = XLNamedRange.GetBuiltInCode(value);
					if (builtInName > 0)
					{
						_options |= NamedRangeFlags.BuiltIn;
						_builtInName = (byte)builtInName;
						return;
					}
				}
				_name = value;
			}
		}

		/// <summary>
		/// Gets or sets the menu text of the command defined by this defined name. 
		/// Valid only if name is a command definition.
		/// </summary>
		internal string MenuText
		{
			get { return _menu == null ? string.Empty : _menu; }
			set { _menu = value; }
		}

		internal string Description
		{
			get { return _description == null ? string.Empty : _description; }
			set { _description = value; }
		}

		internal string HelpTopic
		{
			get { return _helpTopic == null ? string.Empty : _helpTopic; }
			set { _helpTopic = value; }
		}

		/// <summary>
		/// Gets status description
		/// </summary>
		internal string StatusText
		{
			get { return _status == null ? string.Empty : _status; }
			set { _status = value; }
		}

		/// <summary>
		/// Gets or sets the comment of the named range.
		/// </summary>
		public string Comment
		{
			get { return _comment == null ? string.Empty : _comment; }
			set { _comment = value; }
		}

		/// <summary>
		/// Gets a text that represents the formula logic for this named range, in A1-style notation.
		/// </summary>
		public string Refers
		{
			get
			{
				StringBuilder sb = new StringBuilder();
				foreach (XLCellRange range in CellRanges)
				{
					if (sb.Length > 0)
						sb.Append(',');
					string refersText = range.ToString();
					sb.Append(refersText);
				}
				return sb.ToString();
			}
		}
		#endregion

		#region ** methods

		/// <summary>
		/// Determines whether the named range contains a reference.
		/// </summary>
		/// <param name="sheet">A <see cref="XLSheet"/> object.</param>
		/// <param name="row">A zero-based row index.</param>
		/// <param name="col">A zero-based column index.</param>
		/// <returns>A Boolean value that indicates whether the named range contains the reference.</returns>
		public bool Contains(XLSheet sheet, int row, int col)
		{
			foreach (XLCellRange range in _cellRanges)
			{
				if (range.Contains(sheet, row, col))
					return true;
			}
			return false;
		}

		#endregion

		#region ** implementation

		internal NamedRangeFlags Options
		{
			get { return _options; }
			set { _options = value; }
		}

		internal int TabSheet
		{
			get
			{
				// The scope is worked out again from the last non-empty range, giving its start
				// sheet plus 1, so it follows sheet moves. Only names already scoped to a sheet do
				// this.
				if (_tabSheet > 0 && _cellRanges.Count > 0)
				{
					int ti = int.MinValue;
					foreach (XLCellRange range in _cellRanges)
					{
						if (!range.IsEmpty)
							ti = Math.Max(0, range.SheetFrom + 1);
					}
					if (ti >= 0)
						return ti;
				}
				return _tabSheet;
			}
			set
			{
				_tabSheet = value;
			}
		}

		/// <summary>
		/// False marks an entry that RemoveUncorrected will delete: no name, no usable range, or a
		/// sheet index outside the book.
		/// </summary>
		internal bool Corrected
		{
			get
			{
				if (Name == string.Empty)
					return false;
				if (_cellRanges.Count > 0 && ((this.Options & NamedRangeFlags.CommandName) != NamedRangeFlags.None))
					return true;
				if (IsNameOnly)
					return true;
				if (IsEmptyRanges())
					return false;

				foreach (XLCellRange range in _cellRanges)
				{
					if (range.SheetFrom < 0 || range.SheetFrom >= _book.Sheets.Count)
						return false;
					if (range.SheetTo < 0 || range.SheetTo >= _book.Sheets.Count)
						return false;
				}

				return true;
			}
		}

		internal void ReplaceCellRanges(XLCellRange[] crs)
		{
			_cellRanges.Clear();
			_cellRanges.AddRange(crs);
		}

		internal bool IsEmptyRanges()
		{
			foreach (XLCellRange range in _cellRanges)
			{
				if (!range.IsEmpty)
					return false;
			}
			return true;
		}

		internal bool IsZeroRanges()
		{
			// An empty list counts as not zero, so a name with no ranges is never name-only.
			if (_cellRanges.Count == 0)
				return false;

			foreach (XLCellRange range in _cellRanges)
			{
				if (!range.IsZero)
					return false;
			}
			return true;
		}

		/// <summary>
		/// Correct a named ranges after removing the sheet.
		/// </summary>
		/// <param name="sheet">The sheet that has been removed.</param>
		/// <returns>True if the named range must be deleted.</returns>
		internal bool OnRemovingSheet(XLSheet sheet)
		{
			if (sheet == null || sheet.Book != _book)
				return false;

			int idx = _book.Sheets.IndexOf(sheet);
			foreach (XLCellRange range in _cellRanges)
			{
				// help file says: "from the range. If the sheet was the only sheet in the range, delete the named range"
				// from excel: "from and including the range."
				if (idx > range.SheetTo)
					continue;
				else if (idx < range.SheetFrom)
				{
					range.SheetFrom--;
					range.SheetTo--;

					continue;
				}
				else if (range.SheetCount == 1)
				{
					// delete the named range
					return true;
				}
				else
					range.SheetTo--;
			}
			return false;
		}

		internal void Save(BiffWriter bw)
		{
			Stack<Tokens.Token> tokens = null;
			int len = 0;

			// Without ranges, the definition comes from the tokens, or else from the stored raw
			// bytes.
			if (_cellRanges.Count == 0)
			{
				if (_definition != null && _definition.Count > 0)
				{
					tokens = _definition;
					len = BiffFormula.GetLength(tokens);
				}
				else
					len = this._rawDefinition.Length;
			}
			else
			{
				if (IsNameOnly)
					len = 0;
				else
				{
					tokens = XLNamedRange.GetDefinition(_book, _cellRanges);
					len = BiffFormula.GetLength(tokens);
				}
			}

			bw.Open(BiffCode.NAME);
			bw.Write((Int16)_options);
			bw.Write(_shortcut);
			// A built-in name is written with a text length of 1, where _name is null.
			bw.Write((byte)(_name != null ? _name.Length : 1));
			bool isUnicode = false;
			if (!string.IsNullOrEmpty(_name))
				isUnicode = BiffWriter.IsUnicode(_name);
			bw.Write((Int16)len);
			bw.Write((UInt16)0);
			bw.Write((UInt16)TabSheet);
			bw.Write((byte)MenuText.Length);
			bw.Write((byte)Description.Length);
			bw.Write((byte)HelpTopic.Length);
			bw.Write((byte)StatusText.Length);
			bw.Write(isUnicode ? (byte)1 : (byte)0);
			if (IsBuiltInName)
			{
				bw.Write(_builtInName);
				switch (_builtInName)
				{
					case 0x06:
					case 0x07:
						byte[] b = BiffFormula.ToArray(tokens);
						// The first 2 bytes of the encoded formula are skipped because the length
						// is already written in the header.
						bw.Write(b, 2, b.Length - 2);
						break;
					default:
						bw.Write(_rawDefinition);
						break;
				}
			}
			else
			{
				bw.WriteText(_name, isUnicode);
				if (len > 0)
				{
					byte[] b = BiffFormula.ToArray(tokens);
					bw.Write(b, 2, b.Length - 2);
				}
				if (MenuText.Length > 0)
					bw.WriteText(_menu, isUnicode);
				if (Description.Length > 0)
					bw.WriteText(_description, isUnicode);
				if (HelpTopic.Length > 0)
					bw.WriteText(_helpTopic, isUnicode);
				if (StatusText.Length > 0)
					bw.WriteText(_status, isUnicode);
			}
			bw.Close();
			if (!string.IsNullOrEmpty(_comment))
			{
				bw.Open(BiffCode.NAMECOMMENT);
				// Fixed header values of the NAMECOMMENT record.
				bw.Write((UInt16)2196);
				bw.Write((Int32)0);
				bw.Write((Int32)0);
				bw.Write((UInt16)0);
				bw.Write((UInt16)this.Name.Length);
				bw.Write((UInt16)_comment.Length);
				bw.Write(isUnicode ? (byte)1 : (byte)0);
				bw.WriteText(_name, isUnicode);
				isUnicode = BiffWriter.IsUnicode(_comment);
				bw.Write(isUnicode ? (byte)1 : (byte)0);
				bw.WriteText(_comment, isUnicode);
				bw.Close();
			}
		}

		internal String GetBuiltInName()
		{
			String sheet = string.Empty;
			foreach (XLCellRange range in _cellRanges)
			{
				if (range != null && range.SheetCount == 1)
				{
					// The sheet index is appended to keep built-in names on different sheets
					// apart, for example Print_Area0.
					sheet = range.SheetFrom.ToString();
					break;
				}
			}
			return XLNamedRange.GetBuiltInName((int)_builtInName) + sheet;
		}

		/// <summary>
		/// Create a references from formula.
		/// </summary>
		/// <param name="book">A C1XLBook</param>
		/// <param name="refers">A formula that represents references.</param>
		/// <returns>Returns an array of XLCellRange objects.</returns>
		public static XLCellRange[] ParseRefers(C1XLBook book, string refers)
		{
			try
			{
				// Any parse failure returns null rather than throwing.
				return XLNamedRange.ParseDefinition(BiffFormula.ToStack(book, refers, FormulaType.NamedRange));
			}
			catch (Exception)
			{
				return null;
			}
		}

		internal static Stack<Tokens.Token> GetDefinition(C1XLBook book, IEnumerable<XLCellRange> cellRanges)
		{
			Tokens.Token token = null;
			Stack<Tokens.Token> definition = new Stack<Tokens.Token>();
			foreach (XLCellRange range in cellRanges)
			{
				// A range covering more than one cell or sheet needs an area token. A single cell
				// uses a reference token.
				if (range.SheetCount > 1 || range.RowCount > 1 || range.ColumnCount > 1)
				{
					token = new Tokens.Area3DToken(book);
					((Tokens.Area3DToken)token).SheetIndexLast = range.SheetCount > 1 ? range.SheetTo : range.SheetFrom;
					((Tokens.Area3DToken)token).RowLast = range.RowTo;
					((Tokens.Area3DToken)token).RowLastRef = XLReferenceType.Absolute;
					((Tokens.Area3DToken)token).ColumnLast = range.ColumnTo;
					((Tokens.Area3DToken)token).ColumnLastRef = XLReferenceType.Absolute;
				}
				else
				{
					token = new Tokens.Reference3DToken(book);
				}
				((Tokens.Reference3DToken)token).SheetIndex = range.SheetFrom;
				((Tokens.Reference3DToken)token).Row = range.RowFrom;
				((Tokens.Reference3DToken)token).RowRef = XLReferenceType.Absolute;
				((Tokens.Reference3DToken)token).Column = range.ColumnFrom;
				((Tokens.Reference3DToken)token).ColumnRef = XLReferenceType.Absolute;
				((Tokens.Reference3DToken)token).ExtSheetIndex = range.ExtSheetIndex;

				if (range.RangeType == XLRangeType.Indirect)
				{
					definition.Push(new Tokens.AttributeToken(book, Tokens.TokenAttributes.Volatile, 0));
					definition.Push(token);
					definition.Push(new Tokens.FunctionVariableToken(book, "INDIRECT", 1));
					// INDIRECT and OFFSET forms end the definition, so only the first such range
					// is encoded.
					break;
				}
				else if (range.RangeType == XLRangeType.Offset)
				{
					definition.Push(token);
					for (int i = 0; i < range.Parameters.Length; i++)
					{
						// Each OFFSET parameter is pushed with a union token after it.
						definition.Push(new Tokens.IntergerToken(book, range.Parameters[i]));
						definition.Push(new Tokens.UnionToken(book));
					}
					definition.Push(new Tokens.FunctionVariableToken(book, "OFFSET", range.Parameters.Length));
					break;
				}
				else
				{
					definition.Push(token);
					// From the second range on, ranges are joined with union tokens into one list
					// of references.
					if (definition.Count > 1)
					{
						definition.Push(new Tokens.UnionToken(book));
						BiffFormula.ToMemoryToken(book, definition, 0, Tokens.ParamClassType.Ref);
					}
					if (range.Value is DateTime)
						definition.Peek().ParamClass = Tokens.ParamClassType.Ref;
				}
			}
			return definition;
		}

		internal static XLCellRange[] ParseDefinition(Stack<Tokens.Token> definition)
		{
			List<XLCellRange> ranges = new List<XLCellRange>();
			XLRangeType rt = XLRangeType.Formula;
			List<Int32> pars = new List<int>();

			// The tokens are walked from top to bottom. Inserting each range at the front puts the
			// ranges back in written order.
			foreach (Tokens.Token token in definition.ToArray())
			{
				if (token is Tokens.StringToken)
				{
					// Support OpenOffice file format
					// A1:DATE stored as area3d
					// A1:STRING(DATE(...)) stored as area3d + STRING()
					// A1:STRING(...) stored as STRING()
					// DATE(..) stored as DATE()
					rt = XLRangeType.Text;
					// Text or function definitions have no cell ranges, so an empty array is
					// returned.
					return new XLCellRange[0];
				}
				else if (token is Tokens.IntergerToken)
				{
					// Parameters seen so far are attached to the next reference found, then the
					// type is reset to Default.
					pars.Insert(0, ((Tokens.IntergerToken)token).Value);
				}
				else if ((token is Tokens.FunctionVariableToken) && ((Tokens.FunctionVariableToken)token).Name.Equals("INDIRECT"))
				{
					rt = XLRangeType.Indirect;
				}
				else if ((token is Tokens.FunctionVariableToken) && ((Tokens.FunctionVariableToken)token).Name.Equals("OFFSET"))
				{
					rt = XLRangeType.Offset;
				}
				else if (token is Tokens.FunctionVariableToken)
				{
					// Support OpenOffice file format
					// DATE(..) stored as DATE()
					rt = XLRangeType.Formula;
					return new XLCellRange[0];
				}
				else if (token is Tokens.Area3DToken)
				{
					int firstSheet = ((Tokens.Area3DToken)token).SheetIndex;
					int lastSheet = ((Tokens.Area3DToken)token).SheetIndexLast;
					int rowFrom = ((Tokens.Area3DToken)token).Row;
					int columnFrom = ((Tokens.Area3DToken)token).Column;
					int rowTo = ((Tokens.Area3DToken)token).RowLast;
					int columnTo = ((Tokens.Area3DToken)token).ColumnLast;
					XLCellRange range = new XLCellRange(
						firstSheet, lastSheet, rowFrom, rowTo, columnFrom, columnTo,
						XLReferenceType.Relative, XLReferenceType.Relative,
						XLReferenceType.Relative, XLReferenceType.Relative);
					range.Parameters = pars.ToArray();
					range.RangeType = rt;
					range.Book = token.Book;

					ranges.Insert(0, range);
					rt = XLRangeType.Default;
				}
				else if (token is Tokens.Reference3DToken)
				{
					int sheet = ((Tokens.Reference3DToken)token).SheetIndex;
					int row = ((Tokens.Reference3DToken)token).Row;
					int column = ((Tokens.Reference3DToken)token).Column;
					XLCellRange range = new XLCellRange(
						sheet, sheet, row, row, column, column,
						XLReferenceType.Relative, XLReferenceType.Relative,
						XLReferenceType.Relative, XLReferenceType.Relative);
					range.Parameters = pars.ToArray();
					range.RangeType = rt;
					range.Book = token.Book;

					ranges.Insert(0, range);
					rt = XLRangeType.Default;
				}
			}
			return ranges.ToArray();
		}

		internal static string GetBuiltInName(int builtInName)
		{
			switch (builtInName)
			{
				case 0x01:
					return "Consolidate_Area";
				case 0x02:
					return "Auto_Open";
				case 0x03:
					return "Auto_Close";
				case 0x04:
					return "Database";
				case 0x05:
					return "Criteria";
				case 0x06:
					return "Print_Area";
				case 0x07:
					return "Print_Titles";
				case 0x08:
					return "Recorder";
				case 0x09:
					return "Data_Form";
				case 0x0A:
					return "Auto_Activate";
				case 0x0B:
					return "Auto_Deactivate";
				case 0x0C:
					return "Sheet_Title";
				case 0x0D:
					return "_FilterDatabase";
				default:
					return "Unknown";
			}
		}

		internal static int GetBuiltInCode(string name)
		{
			if (!string.IsNullOrEmpty(name))
			{
				// A prefix before a dot is ignored, so "Sheet1.Print_Area" matches as Print_Area.
				string[] nameParts = name.Split('.');
				string localName = name;
				if (nameParts.Length > 1)
					localName = nameParts[1];
				if (!string.IsNullOrEmpty(localName))
				{
					for (int i = 0x01; i <= 0x0D; i++)
					{
						// Matching is by prefix, so for example Print_Area0 matches.
						if (localName.StartsWith(XLNamedRange.GetBuiltInName(i)))
						{
							// Print_Area and Print_Titles are supported
							if (i == 0x06 || i == 0x07)
								return i;
							else
								return 0;
						}
					}
				}
			}
			return -1;
		}

		#endregion
	}
}
