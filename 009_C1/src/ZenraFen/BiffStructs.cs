/*
 * Models reference data for BIFF workbook records. BiffExtSheet entries are kept, without
 * duplicates, in the book's _extSheets list and are addressed by their position. BiffExtName reads
 * and writes EXTERNNAME records, holding the name's formula as a token stack. CellReference parses
 * and formats single-cell references in A1 or R1C1 style. AreaReference splits text at ':' into
 * CellReference objects and tests whether a cell falls inside them.
 */
using System;
using System.Text;
using System.Collections.Generic;

namespace C1.ZenraFen
{
	#region BiffExtSheet

	/// <summary>
	/// One entry of the book's external sheet table: a sub-book index plus a first and last sheet
	/// index, each narrowed to short.
	/// </summary>
	internal struct BiffExtSheet
	{
		public short SubBookIndex;
		public short FirstIndex;
		public short LastIndex;

		public BiffExtSheet(int subBook, int firstSheet, int lastSheet)
		{
			SubBookIndex = (short)subBook;
			FirstIndex = (short)firstSheet;
			LastIndex = (short)lastSheet;
		}

		/// <summary>
		/// Single-sheet shortcut: sub-book 0, with the first and last sheet both set to firstSheet.
		/// </summary>
		public static short Add(C1XLBook book, int firstSheet)
		{
			return BiffExtSheet.Add(book, 0, firstSheet, firstSheet);
		}

		public static short Add(C1XLBook book, int firstSheet, int lastSheet)
		{
			return BiffExtSheet.Add(book, 0, firstSheet, lastSheet);
		}

		/// <summary>
		/// Searches the list linearly and returns the position of an entry with the same three
		/// values, appending a new entry only when none matches. For example, on an empty list
		/// Add(book, 2) appends (0,2,2) and returns 0, and a second identical call returns 0 again
		/// without adding.
		/// </summary>
		public static short Add(C1XLBook book, int subBook, int firstSheet, int lastSheet)
		{
			for (int i = 0; i < book._extSheets.Count; i++)
			{
				BiffExtSheet extSheet = book._extSheets[i];
				if (extSheet.SubBookIndex == subBook && extSheet.FirstIndex == firstSheet && extSheet.LastIndex == lastSheet)
				{
					return (short)i;
				}
			}

			int count = book._extSheets.Count;
			book._extSheets.Add(new BiffExtSheet(subBook, firstSheet, lastSheet));
			return (short)count;
		}

		/// <summary>
		/// A null book or an out-of-range index yields a made-up entry (sub-book 0, both sheet
		/// indices equal to the requested index), which is not added to the list.
		/// </summary>
		public static BiffExtSheet GetExtSheet(C1XLBook book, int extSheetIdx)
		{
			if (book == null || extSheetIdx < 0 || extSheetIdx >= book._extSheets.Count)
			{
				return new BiffExtSheet(0, (short)extSheetIdx, (short)extSheetIdx);
			}
			return book._extSheets[extSheetIdx];
		}
	}
	#endregion

	#region BiffExtName

	internal class BiffExtName
	{
		private short _options;
		private string _name;
		private bool _addInFunction;
		private C1XLBook _book;

		private Stack<Tokens.Token> _nameFormula; // result (rgce binary struct)

		/// <summary>
		/// Reads the fields in record order: 16-bit options, four reserved bytes, the name string,
		/// a 16-bit formula length, then that many formula bytes parsed into tokens.
		/// </summary>
		public BiffExtName(C1XLBook book, BiffReader br, bool addInFunction)
		{
			Options = br.ReadInt16();
			br.ReadInt32(); // reserved
			Name = br.ReadString(true);
			int len = br.ReadUInt16();
			_nameFormula = BiffFormula.Parse(br.ReadBytes(len), book, len);

			AddInFunction = addInFunction;
			Book = book;
		}

		public BiffExtName(C1XLBook book, string name, string formula)
		{
			// Parses the formula text as a data-validation formula. Options keeps its default of
			// 0.
			_nameFormula = BiffFormula.ToStack(book, formula, FormulaType.DataValidation);

			AddInFunction = true;
			Name = name;

			Book = book;
		}

		public short Options
		{
			get { return _options; }
			set { _options = value; }
		}

		public string Name
		{
			get { return _name; }
			private set { _name = value; }
		}

		public bool AddInFunction
		{
			get { return _addInFunction; }
			private set { _addInFunction = value; }
		}

		public C1XLBook Book
		{
			get { return _book; }
			private set { _book = value; }
		}

		public string Formula
		{
			get
			{
				// A null or empty token stack gives an empty string rather than formula text.
				if (_nameFormula != null && _nameFormula.Count > 0)
				{
					return BiffFormula.ToString(_nameFormula);
				}
				return string.Empty;
			}
		}

		public void Save(BiffWriter bw)
		{
			// Writes the record fields in the same order the reading constructor consumes them.
			bw.Open(BiffCode.EXTERNNAME);
			bw.Write(Options);
			bw.Write(0); // reserved
			bw.WriteShortString(Name);

			byte[] formula = BiffFormula.ToArray(_nameFormula);
			bw.Write(formula);
			bw.Close();
		}
	}
	#endregion

	#region CellReference

	/// <summary>
	/// Row and column are zero-based. -1 marks a part that was absent from the parsed text.
	/// </summary>
	internal class CellReference
	{
		private int _row;
		private int _col;
		private XLReferenceType _rowRef = XLReferenceType.Relative;
		private XLReferenceType _colRef = XLReferenceType.Relative;

		/// <summary>
		/// Parses A1 text. For "$B$3", Split gives "$B" and "$3". Both are marked absolute, the
		/// column becomes ColumnToInteger("B") = 1, and the row becomes 3 - 1 = 2. A '$' is only
		/// stripped when more characters follow it.
		/// </summary>
		public CellReference(string cellRef)
		{
			_row = _col = -1;
			string[] parts = Split(cellRef);

			string colPart = parts[0];
			if (colPart.Length > 1 && colPart[0] == '$')
			{
				_colRef = XLReferenceType.Absolute;
				colPart = colPart.Substring(1);
			}
			if (colPart.Length > 0)
			{
				_col = ColumnToInteger(colPart);
			}

			string rowPart = parts[1];
			if (rowPart.Length > 1 && rowPart[0] == '$')
			{
				_rowRef = XLReferenceType.Absolute;
				rowPart = rowPart.Substring(1);
			}
			if (rowPart.Length > 0)
			{
				_row = System.Convert.ToInt32(rowPart) - 1;
			}
		}

		// Parses a reference written in the specified style; an R1C1 reference keeps an absolute
		// index, or for a relative part ([n] or nothing) its offset.
		public CellReference(string cellRef, XLReferenceMode mode)
		{
			// Detect with A1 as its fallback returns R1C1 only when the text fits the R1C1 pattern
			// and not the A1 one. Any other text goes to the A1 parser. Because A1 is tested
			// first, text such as "RC1" is read as column RC, row 1.
			if (mode != XLReferenceMode.R1C1 || Detect(cellRef, XLReferenceMode.A1) != XLReferenceMode.R1C1)
			{
				CellReference a1 = new CellReference(cellRef);
				_row = a1._row;
				_col = a1._col;
				_rowRef = a1._rowRef;
				_colRef = a1._colRef;
				return;
			}
			_mode = XLReferenceMode.R1C1;
			string text = cellRef.ToUpperInvariant();
			int ci = text.IndexOf('C');
			// The row part lies between 'R' and 'C'. For "R[-2]C3" the row is relative with offset
			// -2, and the column is absolute 3 - 1 = 2.
			_row = text[0] == 'R' ? ParseR1C1Part(text.Substring(1, ci < 0 ? text.Length - 1 : ci - 1), out _rowRef) : -1;
			_col = ci >= 0 ? ParseR1C1Part(text.Substring(ci + 1), out _colRef) : -1;
		}

		public CellReference(int row, int col)
		{
			_row = row;
			_col = col;
		}

		/// <summary>
		/// Stays A1 unless the R1C1 constructor or the Mode setter changes it.
		/// </summary>
		private XLReferenceMode _mode = XLReferenceMode.A1;

		/// <summary>
		/// Gets or sets the style ToString writes the reference in.
		/// </summary>
		public XLReferenceMode Mode { get { return _mode; } set { _mode = value; } }

		/// <summary>
		/// Optional '$', one to three letters, optional '$', then digits.
		/// </summary>
		private static readonly System.Text.RegularExpressions.Regex _a1 =
			new System.Text.RegularExpressions.Regex(@"^\$?[A-Za-z]{1,3}\$?[0-9]+$");
		/// <summary>
		/// 'R', then optionally a bracketed signed offset or a number, then 'C' with the same
		/// options.
		/// </summary>
		private static readonly System.Text.RegularExpressions.Regex _r1c1 =
			new System.Text.RegularExpressions.Regex(@"^[Rr](\[-?[0-9]+\]|[0-9]+)?[Cc](\[-?[0-9]+\]|[0-9]+)?$");

		/// <summary>
		/// Tells the style a cell reference is written in, or returns <paramref name="none"/> when
		/// the text is no cell reference.
		/// </summary>
		public static XLReferenceMode Detect(string cellRef, XLReferenceMode none)
		{
			if (string.IsNullOrEmpty(cellRef)) return none;
			if (_a1.IsMatch(cellRef)) return XLReferenceMode.A1;
			if (_r1c1.IsMatch(cellRef)) return XLReferenceMode.R1C1;
			return none;
		}

		/// <summary>
		/// An empty part is a relative offset of 0. A bracketed part is a relative offset as
		/// written. A plain number is an absolute, one-based index converted to zero-based.
		/// </summary>
		private static int ParseR1C1Part(string part, out XLReferenceType type)
		{
			if (part.Length == 0)
			{
				type = XLReferenceType.Relative;
				return 0;
			}
			if (part[0] == '[')
			{
				type = XLReferenceType.Relative;
				return System.Convert.ToInt32(part.Substring(1, part.Length - 2));
			}
			type = XLReferenceType.Absolute;
			return System.Convert.ToInt32(part) - 1;
		}

		public CellReference(int row, int col, XLReferenceType rr, XLReferenceType cr)
		{
			_row = row;
			_col = col;
			_rowRef = rr;
			_colRef = cr;
		}


		public int Row { get { return _row; } set { _row = value; } }
		public int Column { get { return _col; } set { _col = value; } }

		public XLReferenceType RowRef { get { return _rowRef; } set { _rowRef = value; } }
		public XLReferenceType ColumnRef { get { return _colRef; } set { _colRef = value; } }


		/// <summary>
		/// Bracketed parts are offsets added to the given row and column. Plain numbers are
		/// one-based absolute indices written with '$'. For "R[1]C2" at row 4, col 0, the column
		/// becomes "$B" and the row 1 + 4 = 5 prints as "6", giving "$B6". The column is handled
		/// first because A1 text puts it first.
		/// </summary>
		public static string ToA1Format(string cellRef, int row, int col)
		{
			// create new A1-ref from rC-reference and current cell coords
			int r, c;

			int ci = cellRef.IndexOf('C', 1);
			StringBuilder sb = new StringBuilder();
			if (Decode(cellRef.Substring(ci + 1), out c))
			{
				c = c + col;
			}
			else
			{
				sb.Append('$');
				c = c - 1;
			}
			sb.Append(ColumnToString(c));

			if (Decode(cellRef.Substring(1, ci - 1), out r))
			{
				r = r + row;
			}
			else
			{
				sb.Append('$');
				r = r - 1;
			}
			sb.Append(r + 1);

			return sb.ToString();
		}

		/// <summary>
		/// A relative part is written as its offset from the given cell, with a zero offset left as
		/// "[]". For example, _row 5 at row 3 gives "R[2]". An absolute part is written one-based.
		/// </summary>
		public string ToR1Format(int row, int col)
		{
			// create new rC reference     
			StringBuilder sb = new StringBuilder();
			sb.Append('R');
			if (_rowRef == XLReferenceType.Relative)
			{
				sb.Append('[');
				int d = _row - row;
				if (d != 0) sb.Append(d);
				sb.Append(']');
			}
			else
			{
				sb.Append(_row + 1);
			}

			sb.Append('C');
			if (_colRef == XLReferenceType.Relative)
			{
				sb.Append('[');
				int d = _col - col;
				if (d != 0) sb.Append(d);
				sb.Append(']');
			}
			else
			{
				sb.Append(_col + 1);
			}
			return sb.ToString();
		}


		/// <summary>
		/// Stops at the first digit, or at a '$' that is not the first character or is followed
		/// directly by a digit. "$A$1" splits into "$A" and "$1". "$5" splits into "" and "$5", so
		/// the column stays -1 and the row is absolute 4.
		/// </summary>
		private static string[] Split(string colRef)
		{
			string[] vals = new string[2];

			char[] chs = colRef.ToCharArray();
			int i = 0;
			bool first = true;
			for (; i < chs.Length; i++)
			{
				if (char.IsDigit(chs[i]) || (chs[i] == '$' && (!first || (i + 1 < chs.Length && char.IsDigit(chs[i + 1])))))
					break;
				first = false;
			}

			vals[0] = colRef.Substring(0, i);
			vals[1] = colRef.Substring(i);
			return vals;
		}

		/// <summary>
		/// Returns true when the value is bracketed, meaning relative. The bracketed content "[]"
		/// yields 0.
		/// </summary>
		private static bool Decode(string value, out int result)
		{
			bool flag = false;
			if (value[0] == '[')
			{
				flag = true;
				value = value.Substring(1, value.Length - 2);
			}
			result = value.Length > 0 ? System.Convert.ToInt32(value) : 0;
			return flag;
		}

		/// <summary>
		/// R1C1 output always writes one-based absolute numbers, whatever the reference types are.
		/// In both styles a part that is -1 is left out.
		/// </summary>
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			if (_mode == XLReferenceMode.R1C1)
			{
				if (_row >= 0) sb.Append('R').Append(_row + 1);
				if (_col >= 0) sb.Append('C').Append(_col + 1);
				return sb.ToString();
			}
			if (_col >= 0)
			{
				if (_colRef == XLReferenceType.Absolute)
					sb.Append('$');

				sb.Append(ColumnToString(_col));
			}
			if (_row >= 0)
			{
				if (_rowRef == XLReferenceType.Absolute)
					sb.Append('$');

				sb.Append((_row + 1).ToString());
			}
			return sb.ToString();
		}

		/// <summary>
		/// Bijective base-26 conversion. For 27: 27 % 26 = 1 gives 'B', then c = 1 - 1 = 0, which
		/// gives 'A', so the result is "AB".
		/// </summary>
		internal static string ColumnToString(int col)
		{
			int c = col;
			StringBuilder ret = new StringBuilder();
			for(;;)
			{
				char p = (char)((c % 26) + 65);
				ret.Insert(0, new string(p, 1));
				c = c / 26;
				if (c == 0)
				{
					break;
				}
				else
				{
					c--;
				}
			}
			return ret.ToString();
		}

		/// <summary>
		/// Counts 'A' as 1 from its character code minus 64. "AB" gives 1*26 + 2 = 28, minus 1 =
		/// 27. The parsing constructor relies on this being the inverse of ColumnToString.
		/// </summary>
		internal static int ColumnToInteger(string colRef)
		{
			int len = colRef.Length;
			int n = 0;
			int pow = 1;
			for (int i = len - 1; i > -1; i--)
			{
				int c = Convert.ToInt32(colRef[i]);
				n = n + (c - 64) * pow;
				pow *= 26;
			}
			return n - 1;
		}
	}
	#endregion

	#region AreaReference

	/// <summary>
	/// Holds the cell references of an area in written order, for example the two corners of
	/// "A1:C3".
	/// </summary>
	internal class AreaReference
	{
		private CellReference[] _cellReferences;

		public AreaReference(string areaRef)
		{
			string[] cellRefs = Split(areaRef);
			int len = cellRefs.Length;
			_cellReferences = new CellReference[len];
			for (int i = 0; i < len; i++)
			{
				_cellReferences[i] = new CellReference(cellRefs[i]);
			}
		}

		public AreaReference(string areaRef, XLReferenceMode mode)
		{
			string[] cellRefs = Split(areaRef);
			_cellReferences = new CellReference[cellRefs.Length];
			for (int i = 0; i < cellRefs.Length; i++)
			{
				_cellReferences[i] = new CellReference(cellRefs[i], mode);
			}
		}

		/// <summary>
		/// Stores the given array itself, so later changes to that array show up in this area.
		/// </summary>
		public AreaReference(CellReference[] cells)
		{
			_cellReferences = cells;
		}

		public AreaReference(CellReference first, CellReference last)
			: this(new CellReference[] { first, last })
		{
		}

		public int Dimension
		{
			get { return _cellReferences.Length; }
		}

		public CellReference[] CellReferences
		{
			get { return _cellReferences; }
			set { _cellReferences = value; }
		}

		public bool Contains(int row, int col)
		{
			int i;
			return this.Contains(row, col, out i);
		}

		/// <summary>
		/// A single reference must match exactly (delta 0). With two or more, only the first two
		/// are used, as inclusive top-left and bottom-right corners, and delta is the row offset
		/// plus the column offset from the first corner. For A1:C3 and cell (1,2), delta is 3. On
		/// no match, including an empty array, delta stays int.MaxValue.
		/// </summary>
		public bool Contains(int row, int col, out int delta)
		{
			delta = int.MaxValue;
			if (_cellReferences.Length == 1)
			{
				CellReference cr = _cellReferences[0];
				if (row == cr.Row && col == cr.Column)
				{
					delta = 0;
					return true;
				}
			}
			else if (_cellReferences.Length > 1)
			{
				CellReference cr0 = _cellReferences[0];
				CellReference cr1 = _cellReferences[1];

				if (row >= cr0.Row && row <= cr1.Row && col >= cr0.Column && col <= cr1.Column)
				{
					delta = row - cr0.Row + (col - cr0.Column);
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Joins every reference with ':', each formatted in its own Mode.
		/// </summary>
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < this.Dimension; i++)
			{
				if (i > 0)
					sb.Append(':');

				sb.Append(_cellReferences[i].ToString());
			}
			return sb.ToString();
		}

		private static string[] Split(string areaRef)
		{
			return areaRef.Split(':');
		}
	}
	#endregion
}
