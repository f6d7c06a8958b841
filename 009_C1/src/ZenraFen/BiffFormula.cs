/*
 * Reads and writes worksheet formulas in their binary token form and turns them into formula text
 * and back. The record constructor reads a cached result, option flags and a token stack, then an
 * optional SHRFMLA, ARRAY or TABLE record that supplies a second token stack, the covered area and
 * the table input cells. Every token stack keeps the last token of the stream on top. Parse builds
 * stacks from bytes, ToArray writes them back with a two-byte length prefix, and ToString walks
 * them bottom-up to rebuild infix text. The nested Parser goes the other way: a recursive-descent
 * pass over text pushes tokens in postfix order, then gives each token a value, reference or array
 * class.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Globalization;
using C1.ZenraFen.Tokens;

namespace C1.ZenraFen
{
	/// <summary>
	/// A formula may hold parsed tokens, only raw record bytes, or only text in _value. Book,
	/// IsShared, IsTable and Tokens parse that text on demand once the owner yields a workbook, so
	/// several getters change the object's state.
	/// </summary>
	internal class BiffFormula
	{
		/// <summary>
		/// Token bytes as read from the record, starting with their two-byte length. Data returns
		/// them only while no token stack exists.
		/// </summary>
		private byte[] _ptgsFormulaArrayB8;
		/// <summary>
		/// Body of the SHRFMLA or ARRAY record that followed the formula: area header, length,
		/// tokens and any array constants.
		/// </summary>
		private byte[] _ptgsSharedArrayB8;
		/// <summary>
		/// Expected to be a C1XLBook or an XLSheet; any other object leaves Book and Sheet null and
		/// turns off on-demand parsing.
		/// </summary>
		internal object _owner;
		/// <summary>
		/// The low 16 bits come from the formula record's option field; the TABLE constructor
		/// branch ORs the table record's flags into the upper 16 bits.
		/// </summary>
		private FormulaFlags _grbit;
		/// <summary>
		/// Stack whose top is the last token in stream order; null until bytes or text have been
		/// parsed.
		/// </summary>
		private Stack<Token> _ptgsFormula;
		private Stack<Token> _ptgsSharedArray;
		/// <summary>
		/// Cell block covered by the shared, array or table record; GetSharedData writes its first
		/// and last corners back out.
		/// </summary>
		private AreaReference _areaSharedArray;
		/// <summary>
		/// Cached result: a double, a bool, an error value, a string or null. A formula built from
		/// text keeps the text itself here.
		/// </summary>
		private object _value;
		/// <summary>
		/// Input cell(s) of a data table, rendered by Text as TABLE(input;shared).
		/// </summary>
		private int _rwInput;
		private int _colInput;
		/// <summary>
		/// Base cell that GetSharedFormula adds to relative tokens and MakeSharedFormula subtracts
		/// from absolute ones; the table reader fills it from the TABLE record.
		/// </summary>
		private int _rwShared;
		private int _colShared;
		/// <summary>
		/// Formula whose shared record this cell uses; SharedIndex looks it up in the sheet's list
		/// when it is set.
		/// </summary>
		private BiffFormula _parentOfSharedFormula;

		/// <summary>
		/// Creates an empty formula tied to a workbook or sheet; tokens come later through Text,
		/// Tokens or the record constructor.
		/// </summary>
		internal BiffFormula(object owner)
		{
			_owner = owner;
		}

		/// <summary>
		/// Keeps only the text in _value with no owner, so Text returns that text until an owner is
		/// set and tokens are parsed.
		/// </summary>
		internal BiffFormula(string formula)
		{
			_value = formula;
		}

		/// <summary>
		/// Reads a formula record, then consumes whichever SHRFMLA, ARRAY, TABLE or STRINGRESULT
		/// record follows it, so the reader must be positioned at the start of the formula record's
		/// data.
		/// </summary>
		internal BiffFormula(object owner, BiffReader br)
			: this(owner)
		{
			// Kind of cached result, used only when the two bytes read into unused are 0xFFFF.
			byte fResult = br.ReadByte();
			br.ReadByte();
			byte bResult = br.ReadByte();
			br.ReadBytes(3);
			// When these two bytes are 0xFFFF the cached result is not a number and fResult picks
			// its kind; any other value means a double is read as the result.
			ushort unused = br.ReadUInt16();
			if (unused != 0xFFFF)
			{
				br.Position = 6;
				_value = br.ReadDouble();
			}
			else
			{
				// Kinds outside 0 to 3 leave _value null.
				switch (fResult)
				{
					case 0x00:
						// Placeholder; the actual text is read from the following STRINGRESULT
						// record at the end of the constructor.
						_value = "";
						break;

					case 0x01:
						_value = bResult != 0;
						break;

					case 0x02:
						_value = XLCell.GetErrorValue(bResult);
						break;

					case 0x03:
						_value = null;
						break;
				}
			}
			// The option word is read as a signed short, so setting bit 15 sign-extends into the
			// upper 16 bits when cast to the flags type.
			Options = (FormulaFlags)br.ReadInt16();
			// Four bytes after the options are skipped.
			br.ReadInt32();

			// Everything left in the record is the token block: a two-byte length, the tokens,
			// then any constant-array values.
			int formulaLength = (int)(br.Size - br.Position);
			_ptgsFormulaArrayB8 = br.ReadBytes(formulaLength);
			// Little-endian byte count of the tokens alone; for example bytes 0x07 0x00 give cce =
			// 7.
			int cce = _ptgsFormulaArrayB8[0] + _ptgsFormulaArrayB8[1] * 256;
			// The stream skips the length prefix, so its length minus cce tells Parse whether
			// array constants follow the tokens.
			using (MemoryStream memory = new MemoryStream(_ptgsFormulaArrayB8, 2, formulaLength - 2))
			using (BinaryReader binaryReader = new BinaryReader(memory))
			{
				_ptgsFormula = Parse(binaryReader, Book, cce);
			}

			// Peeked so that any other record stays unread for the caller.
			BiffCode code = br.PeekCode();
			if ((code == BiffCode.SHRFMLA) || (code == BiffCode.ARRAY))
			{
				// Moves the reader onto the shared or array record so the following reads come
				// from its body.
				br.Read();
				formulaLength = (int)(br.Size - br.Position);
				_ptgsSharedArrayB8 = br.ReadBytes(formulaLength);
				using (MemoryStream memory = new MemoryStream(_ptgsSharedArrayB8, 0, formulaLength))
				using (BinaryReader binaryReader = new BinaryReader(memory))
				{
					// Both record kinds start with first row, last row (two bytes each), first
					// column and last column (one byte each).
					int rwFirst = binaryReader.ReadUInt16();
					int rwLast = binaryReader.ReadUInt16();
					int colFirst = binaryReader.ReadByte();
					int colLast = binaryReader.ReadByte();
					_areaSharedArray = new AreaReference(new CellReference[] { new CellReference(rwFirst, colFirst), new CellReference(rwLast, colLast) });
					// ARRAY carries six more header bytes than SHRFMLA, which only has two; both
					// are skipped here and rebuilt by GetSharedData.
					if (code == BiffCode.ARRAY)
					{
						Options |= FormulaFlags.ArrayShared;
						binaryReader.ReadUInt16();
						binaryReader.ReadUInt16();
						binaryReader.ReadByte();
						binaryReader.ReadByte();
					}
					else
					{
						binaryReader.ReadByte();
						binaryReader.ReadByte();
					}
					// Byte count of the shared tokens, without any array constants after them.
					cce = binaryReader.ReadUInt16();

					// Header sizes traced: ARRAY 2+2+1+1+6+2 = 14 bytes, SHRFMLA 2+2+1+1+2+2 = 10
					// bytes; what remains is tokens plus array values.
					formulaLength = _ptgsSharedArrayB8.Length - ((code == BiffCode.ARRAY) ? 14 : 10);
					_ptgsSharedArray = Parse(binaryReader.ReadBytes(formulaLength), Book, cce);
				}
			}
			else if (code == BiffCode.TABLE)
			{
				// A TABLE record carries the table area, its flags and the input and anchor cells
				// instead of tokens.
				br.Read();
				int rwFirst = br.ReadUInt16();
				int rwLast = br.ReadUInt16();
				int colFirst = br.ReadByte();
				int colLast = br.ReadByte();
				_areaSharedArray = new AreaReference(new CellReference[] { new CellReference(rwFirst, colFirst), new CellReference(rwLast, colLast) });
				// The table flags are shifted into the upper half of Options so they cannot
				// collide with the formula's own 16 option bits.
				ushort grbitTable = br.ReadUInt16();
				Options |= (FormulaFlags)(grbitTable << 16);
				// InputRow/InputColumn name the input cell; SharedRow/SharedColumn name the second
				// input, which Text shows only when the DT2D flag is set.
				InputRow = br.ReadUInt16();
				InputColumn = br.ReadUInt16();
				SharedRow = br.ReadUInt16();
				SharedColumn = br.ReadUInt16();
			}

			// A string result is stored in the next record; if that record is not STRINGRESULT it
			// is still consumed and _value stays an empty string.
			if (unused == 0xFFFF && fResult == 0x00)
			{
				br.Read();
				if (br.Code == BiffCode.STRINGRESULT)
				{
					_value = br.ReadString();
				}
			}
		}

		/// <summary>
		/// Prefers serialising the parsed stack, so edits made through Text or Tokens are written;
		/// the raw bytes are returned only when no stack exists.
		/// </summary>
		internal byte[] Data
		{
			get { return (_ptgsFormula != null) ? ToArray(_ptgsFormula) : _ptgsFormulaArrayB8; }
			set { _ptgsFormulaArrayB8 = value; }
		}

		/// <summary>
		/// Rebuilt from the shared token stack when one exists; otherwise the raw record body as
		/// read.
		/// </summary>
		internal byte[] SharedData
		{
			get { return (_ptgsSharedArray != null) ? GetSharedData() : _ptgsSharedArrayB8; }
			set { _ptgsSharedArrayB8 = value; }
		}

		internal FormulaFlags Options
		{
			get { return _grbit; }
			set { _grbit = value; }
		}

		public object Value
		{
			get { return _value; }
			set { _value = value; }
		}

		/// <summary>
		/// Builds a SHRFMLA or ARRAY record body: area header, kind-specific bytes, then the token
		/// block from ToArray, which already begins with its own length.
		/// </summary>
		private byte[] GetSharedData()
		{
			byte[] formulaData;
			// Array bodies are written from the absolute form of the tokens; shared bodies keep
			// the relative tokens unchanged.
			if ((_grbit & FormulaFlags.ArrayShared) != 0)
			{
				formulaData = ToArray(GetSharedFormula(_ptgsSharedArray));
			}
			else
			{
				formulaData = ToArray(_ptgsSharedArray);
			}
			// An area with one reference is written as a one-cell block whose last row and column
			// equal the first.
			CellReference[] refs = _areaSharedArray.CellReferences;
			using (MemoryStream memory = new MemoryStream())
			using (BinaryWriter binaryWriter = new BinaryWriter(memory))
			{
				// Example: an area whose references have rows 1 and 3 and columns 2 and 4 writes
				// 1, 3 as two-byte values and 2, 4 as single bytes.
				binaryWriter.Write((ushort)refs[0].Row);
				binaryWriter.Write((ushort)((refs.Length > 1) ? refs[1].Row : refs[0].Row));
				binaryWriter.Write((byte)(refs[0].Column));
				binaryWriter.Write((byte)((refs.Length > 1) ? refs[1].Column : refs[0].Column));
				// Six bytes for an array record: the low two option bits, the first row, the first
				// column and a 0xFF byte.
				if (IsArray)
				{
					binaryWriter.Write((ushort)((int)_grbit & 0x3));
					binaryWriter.Write((ushort)refs[0].Row);
					binaryWriter.Write((byte)refs[0].Column);
					binaryWriter.Write((byte)0xFF);
				}
				else
				{
					// A shared record gets two zero bytes instead, matching the two bytes the
					// reader skips.
					binaryWriter.Write((ushort)0x0000);
				}
				binaryWriter.Write(formulaData);
				binaryWriter.Flush();
				return memory.ToArray();

			}
		}

		/// <summary>
		/// Renders the formula text. Array cells use their own shared stack, shared cells look up
		/// their parent on the sheet, tables build TABLE(...) text, and other cells render their
		/// own tokens.
		/// </summary>
		public string Text
		{
			get
			{
				// With no workbook or no tokens the cached text value is returned, or an empty
				// string when the cached value is not a string.
				if ((Book != null) && (_ptgsFormula != null))
				{
					try
					{
						// shared formula (array formula case)
						if ((_ptgsSharedArray != null))
						{
							return ToString(GetSharedFormula(_ptgsSharedArray));
						}
						// shared formula (shared formula case)
						if (IsShared && (Sheet != null))
						{
							// Finds the sheet's shared record whose single expression token points
							// at the same anchor cell; if none matches the text is empty.
							foreach (BiffFormula bf in Sheet._sharedFormulas)
							{
								if (IsSharedFormula(bf))
								{
									return ToString(GetSharedFormula(bf._ptgsSharedArray));
								}
							}
							return string.Empty;
						}
						// table formula
						if (IsTable)
						{
							// The main table cell renders TABLE(input;shared) with a semicolon
							// separator; without the DT2D flag both parts show the same input
							// cell.
							if (IsMainTable)
							{
								string input, shared;
								input = shared = new CellReference(InputRow, InputColumn).ToString();
								if ((Options & FormulaFlags.DT2D) != 0)
								{
									shared = new CellReference(SharedRow, SharedColumn).ToString();
								}
								return string.Format("TABLE({0};{1})", input, shared);
							}
							else
							{
								// A non-main table cell holds one table token pointing at the main
								// cell, whose text is returned instead.
								TableToken token = (TableToken)_ptgsFormula.Peek();
								int index = Sheet._tableFormulas.IndexOf(token.Row, token.Column);
								if (index >= 0)
								{
									return Sheet._tableFormulas[index].Text;
								}
							}
							return string.Empty;
						}
						// A plain formula renders its own tokens.
						return ToString(_ptgsFormula);
					}
					catch (Exception)
					{
						return string.Empty;
					}
				}
				// Any exception while rendering gives empty text instead of propagating.
				return GetFormulaValue();
			}
			set
			{
				// Text is always parsed as a cell formula; dropping the raw shared bytes keeps
				// SharedData from returning stale bytes when no shared stack is set.
				_ptgsFormula = ToStack(_owner, value, FormulaType.Cell);
				_ptgsSharedArrayB8 = null;
			}
		}

		/// <summary>
		/// Returns the cached value only when it is a string, so numeric or boolean results give
		/// empty text.
		/// </summary>
		private string GetFormulaValue()
		{
			return (_value is string) ? (string)_value : string.Empty;
		}

		/// <summary>
		/// Also acts as a parse step: text starting with "shared" (any case) is parsed with the
		/// shared grammar and stored. A cell counts as shared only when its stack is exactly one
		/// expression token.
		/// </summary>
		internal bool IsShared
		{
			get
			{
				if ((Book != null) && (_ptgsFormula == null))
				{
					string sharedFormula = GetFormulaValue();
					if (sharedFormula.ToLower().StartsWith("shared"))
					{
						_ptgsFormula = ToStack(_owner, sharedFormula, FormulaType.Shared);
					}
				}
				if ((_ptgsFormula != null) && (_ptgsFormula.Count == 1) && (_ptgsFormula.Peek() is ExpressionToken))
				{
					return true;
				}
				return false;
			}
		}

		/// <summary>
		/// Needs a shared stack, the ArrayShared flag and no PartShared flag; a shared formula that
		/// merely has the array flag set therefore is not an array.
		/// </summary>
		internal bool IsArray
		{
			get
			{
				return ((_ptgsSharedArray != null) && ((_grbit & FormulaFlags.PartShared) == 0) && ((_grbit & FormulaFlags.ArrayShared) != 0));
			}
		}

		/// <summary>
		/// Works like IsShared: text starting with "table" is parsed with the table grammar, and
		/// the result must be a single table token.
		/// </summary>
		internal bool IsTable
		{
			get
			{
				if ((Book != null) && (_ptgsFormula == null))
				{
					string tableFormula = GetFormulaValue();
					if (tableFormula.ToLower().StartsWith("table"))
					{
						_ptgsFormula = ToStack(_owner, tableFormula, FormulaType.Table);
					}
				}
				if ((_ptgsFormula != null) && (_ptgsFormula.Count == 1) && (_ptgsFormula.Peek() is TableToken))
				{
					return true;
				}
				return false;
			}
		}

		/// <summary>
		/// Only the anchor cell of a data table has an area, set by the TABLE record reader or the
		/// SharedArea setter.
		/// </summary>
		internal bool IsMainTable
		{
			get
			{
				return (IsTable && (SharedArea != null));
			}
		}

		/// <summary>
		/// True for the cell that owns the shared tokens, not for cells that only point at it.
		/// </summary>
		internal bool IsParentShared
		{
			get { return (IsShared && (_ptgsSharedArray != null) && (_ptgsSharedArray.Count > 0)); }
		}

		/// <summary>
		/// Resolves the workbook through the owner; a sheet owner gives its own workbook.
		/// </summary>
		internal C1XLBook Book
		{
			get
			{
				if (_owner is C1XLBook)
				{
					return (C1XLBook)_owner;
				}
				if (_owner is XLSheet)
				{
					return ((XLSheet)_owner).Book;
				}
				return null;
			}
			set
			{
				_owner = value;
			}
		}

		/// <summary>
		/// Setting Sheet or Book replaces the single owner field, so the last assignment wins.
		/// </summary>
		internal XLSheet Sheet
		{
			get
			{
				return !(_owner is XLSheet) ? null : (XLSheet)_owner;
			}
			set
			{
				_owner = value;
			}
		}

		/// <summary>
		/// True only when tokens exist and an owner is set, so no parse is triggered.
		/// </summary>
		internal bool HasTokens
		{
			get { return (_owner != null && _ptgsFormula != null); }
		}

		/// <summary>
		/// Parses the cached text through the Text setter the first time it is read with an owner.
		/// The array is in stack order, top token first, which is the last token in stream order.
		/// </summary>
		internal Token[] Tokens
		{
			get
			{
				if ((_owner != null) && (_ptgsFormula == null) && (GetFormulaValue().Length > 0))
				{
					Text = GetFormulaValue();
				}
				return (_ptgsFormula != null) ? _ptgsFormula.ToArray() : new Token[] { };
			}
			// new Stack pushes the array in order, so value[0] ends at the bottom and the last
			// element on top.
			set
			{
				_ptgsFormula = value != null ? new Stack<Token>(value) : null;
			}
		}

		/// <summary>
		/// Returned in relative form: absolute references are turned back into offsets from
		/// SharedRow and SharedColumn.
		/// </summary>
		internal Token[] SharedTokens
		{
			get
			{
				return (_ptgsSharedArray != null) ? MakeSharedFormula(_ptgsSharedArray) : new Token[] { };
			}
			set
			{
				_ptgsSharedArray = value != null ? new Stack<Token>(value) : null;
			}
		}

		internal AreaReference SharedArea
		{
			get
			{
				return _areaSharedArray;
			}
			set
			{
				_areaSharedArray = value;
			}
		}

		internal int InputRow
		{
			get { return _rwInput; }
			set { _rwInput = value; }
		}

		internal int InputColumn
		{
			get { return _colInput; }
			set { _colInput = value; }
		}

		internal int SharedRow
		{
			get { return _rwShared; }
			set { _rwShared = value; }
		}

		internal int SharedColumn
		{
			get { return _colShared; }
			set { _colShared = value; }
		}

		internal BiffFormula Parent
		{
			get { return _parentOfSharedFormula; }
			set { _parentOfSharedFormula = value; }
		}

		/// <summary>
		/// Gives -1 without a sheet; otherwise looks up the parent record, or, with no parent, the
		/// shared record anchored at SharedRow/SharedColumn.
		/// </summary>
		internal int SharedIndex
		{
			get
			{
				return (Sheet != null)
					? ((Parent == null)
						? Sheet._sharedFormulas.IndexOf(SharedRow, SharedColumn)
						: Sheet._sharedFormulas.IndexOf(Parent))
					: -1;
			}
		}

		/// <summary>
		/// Shared tokens are shown with references made absolute from the anchor cell; empty when
		/// there is no workbook or shared stack.
		/// </summary>
		internal string SharedText
		{
			get
			{
				return (Book != null && _ptgsSharedArray != null) ? ToString(GetSharedFormula(_ptgsSharedArray)) : string.Empty;
			}
		}

		/// <summary>
		/// Stores a shared or array formula from text: it is parsed with the given grammar, turned
		/// into relative form, and raw shared bytes are dropped so SharedData rebuilds from tokens.
		/// </summary>
		internal void SetSharedText(string formula, FormulaType type)
		{
			Token[] tokens = MakeSharedFormula(ToStack(_owner, formula, type));
			_ptgsSharedArray = new Stack<Token>(tokens.Length);
			// Array grammars mark the record as an array, which changes the header GetSharedData
			// writes.
			if (type == FormulaType.Array || type == FormulaType.ReArray)
			{
				_grbit |= FormulaFlags.ArrayShared;
			}
			// Pushing from the last element back keeps tokens[0] on top, so ToArray on the new
			// stack returns the same order as tokens.
			for (int i = tokens.Length - 1; i >= 0; i--)
			{
				_ptgsSharedArray.Push(tokens[i]);
			}
			_ptgsSharedArrayB8 = null;
		}

		/// <summary>
		/// Two formulas match when they share a workbook and each consists of exactly one
		/// expression token pointing at the same row and column.
		/// </summary>
		internal bool IsSharedFormula(BiffFormula bf)
		{
			if (bf.Book != Book)
			{
				return false;
			}

			if ((_ptgsFormula == null) || (_ptgsFormula.Count != 1))
			{
				return false;
			}

			// Reading bf.Tokens may parse bf's cached text as a side effect.
			Token[] ptgs = bf.Tokens;
			if ((ptgs == null) || (ptgs.Length != 1))
			{
				return false;
			}
			ExpressionToken _this = _ptgsFormula.Peek() as ExpressionToken;
			ExpressionToken _that = ptgs[0] as ExpressionToken;
			if ((_this == null) && (_that == null))
			{
				return false;
			}
			return (_this.Row == _that.Row) && (_this.Column == _that.Column);
		}

		/// <summary>
		/// Converts relative tokens to absolute ones anchored at SharedRow/SharedColumn; other
		/// tokens are shared with the input array, not copied.
		/// </summary>
		private Token[] GetSharedFormula(Stack<Token> tokens)
		{
			return GetSharedFormula(tokens.ToArray());
		}

		private Token[] GetSharedFormula(Token[] tokens)
		{
			Token[] shared = new Token[tokens.Length];
			for (int i = 0; i < shared.Length; i++)
			{
				if (tokens[i] is AreaNToken)
				{
					// For example, a relative reference offset by one row below, resolved from an
					// anchor at row 10, becomes a reference to row 11; the arithmetic lives in the
					// token class.
					shared[i] = ((AreaNToken)tokens[i]).GetRealArea(SharedRow, SharedColumn);
				}
				else if (tokens[i] is ReferenceNToken)
				{
					shared[i] = ((ReferenceNToken)tokens[i]).GetRealReference(SharedRow, SharedColumn);
				}
				else
				{
					shared[i] = tokens[i];
				}
			}
			return shared;
		}

		private Token[] MakeSharedFormula(Stack<Token> tokens)
		{
			return MakeSharedFormula(tokens.ToArray());
		}

		/// <summary>
		/// Inverse of GetSharedFormula: absolute area and cell references become relative to
		/// SharedRow/SharedColumn; other tokens pass through as the same objects.
		/// </summary>
		private Token[] MakeSharedFormula(Token[] tokens)
		{
			Token[] shared = new Token[tokens.Length];
			for (int i = 0; i < shared.Length; i++)
			{
				if (tokens[i] is AreaToken)
				{
					shared[i] = ((AreaToken)tokens[i]).GetSharedArea(SharedRow, SharedColumn);
				}
				else if (tokens[i] is ReferenceToken)
				{
					shared[i] = ((ReferenceToken)tokens[i]).GetSharedReference(SharedRow, SharedColumn);
				}
				else
				{
					shared[i] = tokens[i];
				}
			}
			return shared;
		}

		/// <summary>
		/// Copies the formula for a new owner, which must resolve to a workbook; otherwise
		/// ArgumentException is thrown.
		/// </summary>
		public BiffFormula Clone(object owner)
		{
			C1XLBook book = null;
			if (owner is XLSheet)
			{
				book = ((XLSheet)owner).Book;
			}
			else if (owner is C1XLBook)
			{
				book = (C1XLBook)owner;
			}
			if (book == null)
			{
				throw new ArgumentException("owner");
			}

			// Shallow copy first, so raw byte arrays, the area and shared stacks stay shared with
			// the source unless replaced below.
			BiffFormula bf = (BiffFormula)MemberwiseClone();
			bf._owner = owner;

			// A shared cell is rebuilt from its rendered text alone, losing flags, area and raw
			// bytes; its tokens are parsed later against the new owner.
			if (IsShared)
			{
				bf = new BiffFormula(bf.Text);
				bf._owner = owner;
			}
			else if (_ptgsFormula != null)
			{
				// clone rpn
				List<Token> tokens = new List<Token>();
				// Non-shared tokens are cloned against the target workbook so the copy no longer
				// shares token objects with the source.
				bf._ptgsFormula = new Stack<Token>();
				// Enumerating a stack yields top first; inserting at index 0 reverses that into
				// stream order, and pushing in stream order rebuilds the same stack.
				foreach (Token token in _ptgsFormula)
				{
					tokens.Insert(0, token);
				}
				foreach (Token token in tokens)
				{
					bf._ptgsFormula.Push(token.Clone(book));
				}
			}

			return bf;
		}

		/// <summary>
		/// Reads tokens until parseLength bytes of tokens have been consumed, then reads values for
		/// constant arrays from any bytes left after the token block. Returns the stack with the
		/// last token on top.
		/// </summary>
		internal static Stack<Token> Parse(BinaryReader br, C1XLBook book, int parseLength)
		{
			int pos = 0;
			int skipcount = -1;
			int offset = -1;
			AttributeToken attr = null;
			Stack<Token> tokens = new Stack<Token>();
			// Bytes in the stream beyond the token block; a positive value means array constants
			// follow.
			int baselen = (int)(br.BaseStream.Length - parseLength);
			while (pos < parseLength)
			{
				Token token = Token.Create(br, book);
				if (token != null)
				{
					// An attribute with a jump table starts collecting its case tokens; its
					// offsets are measured from four bytes past its own start.
					if (token is AttributeToken && ((AttributeToken)token).Offsets != null)
					{
						attr = token as AttributeToken;
						offset = pos + 4;
						skipcount = 0;
					}
					else if (skipcount >= 0)
					{
						// A token becomes a case when its distance from that base equals the next
						// expected offset; collection stops once attr.Value + 1 cases have been
						// matched.
						if (pos - offset == attr.Offsets[skipcount])
						{
							attr.Cases.Add(token);
							if (skipcount < attr.Value)
							{
								skipcount++;
							}
							else
							{
								skipcount = -1;
							}
						}
					}
					// pos advances by the token's encoded length, so token lengths must add up
					// exactly to parseLength for the loop to end.
					pos += token.Length;
					tokens.Push(token);
				}
			}
			// Array values follow the tokens in the order the array tokens appear in the stream;
			// inserting at index 0 turns the top-first array into that order.
			if (baselen > 0)
			{
				List<ArrayToken> arrays = new List<ArrayToken>();
				foreach (Token token in tokens.ToArray())
				{
					if (token is ArrayToken)
					{
						arrays.Insert(0, (ArrayToken)token);
					}
				}
				foreach (ArrayToken token in arrays)
				{
					token.ReadValues(br);
				}
			}
			return tokens;
		}

		/// <summary>
		/// Wraps a byte buffer so the whole buffer length counts as stream length for the
		/// array-value check.
		/// </summary>
		internal static Stack<Token> Parse(byte[] buffer, C1XLBook book, int parseLength)
		{
			using (MemoryStream memory = new MemoryStream(buffer, 0, buffer.Length))
			using (BinaryReader binaryReader = new BinaryReader(memory))
			{
				return Parse(binaryReader, book, parseLength);
			}
		}

		/// <summary>
		/// Wraps the tokens above level in a memory function token so they can be treated as one
		/// operand, and returns the new stack count.
		/// </summary>
		internal static int ToMemoryToken(C1XLBook book, Stack<Token> tokens, int level, ParamClassType paramClass)
		{
			// Nothing is wrapped when one or no token lies above level, or when the top token
			// already covers all of them through NumTokens.
			if ((tokens.Count - level) <= 1 || tokens.Peek().NumTokens >= tokens.Count - level - 1)
			{
				return tokens.Count;
			}
			// A parenthesised group on top is left as it is.
			if ((tokens.Peek() is ParenthesesToken))
			{
				return tokens.Count;
			}

			int len = 0;
			Stack<Token> pop = new Stack<Token>();
			// Example: level 2 with five tokens of 3, 3 and 1 bytes above level pops three tokens,
			// pushes a memory token of length 7 at depth 2, puts the three back and returns 6.
			while (tokens.Count > level)
			{
				Token t = tokens.Pop();
				// Only references of value class are promoted to the requested class; reference or
				// array classes already set are kept.
				if ((t is ReferenceToken) && t.ParamClass != paramClass)
				{
					if (t.ParamClass == ParamClassType.Value)
					{
						t.ParamClass = paramClass;
					}
				}
				len += t.Length;
				pop.Push(t);
			}
			// Popping into pop and then back restores the original order of the wrapped tokens
			// above the new memory token.
			tokens.Push(new MemoryFunctionToken(book, len));
			tokens.Peek().ParamClass = paramClass;
			while (pop.Count > 0)
			{
				tokens.Push(pop.Pop());
			}
			return tokens.Count;
		}

		/// <summary>
		/// Serialises tokens as a two-byte token length, the tokens in stream order, then values of
		/// any constant arrays, which are not counted in the length.
		/// </summary>
		internal static byte[] ToArray(Stack<Token> tokens)
		{
			return ToArray(tokens.ToArray());
		}

		internal static byte[] ToArray(Token[] tokens)
		{
			using (MemoryStream memory = new MemoryStream())
			using (BinaryWriter binaryWriter = new BinaryWriter(memory))
			{
				// Placeholder for the length, patched once the token bytes have been written.
				binaryWriter.Write((ushort)0x0000);
				Write(binaryWriter, tokens);
				binaryWriter.Flush();
				binaryWriter.Seek(0, SeekOrigin.Begin);
				// Example: seven bytes of tokens make the stream nine bytes long, so 7 is written
				// into the first two bytes.
				binaryWriter.Write((ushort)(memory.Length - 2));

				// Array values are appended in stream order, mirroring the order Parse reads them
				// back.
				List<ArrayToken> arrays = new List<ArrayToken>();
				foreach (Token token in tokens)
				{
					if (token is ArrayToken)
					{
						arrays.Insert(0, (ArrayToken)token);
					}
				}
				if (arrays.Count > 0)
				{
					// The writer is moved back to the end after patching the length so the values
					// go after the tokens.
					binaryWriter.Seek(0, SeekOrigin.End);
					foreach (ArrayToken token in arrays)
					{
						token.WriteValues(binaryWriter);
					}
				}

				binaryWriter.Flush();
				return memory.ToArray();
			}
		}

		internal static void Write(BinaryWriter bw, Stack<Token> tokens)
		{
			if (tokens != null)
			{
				Write(bw, tokens.ToArray());
			}
		}

		/// <summary>
		/// Writes from the last array element to the first, which is bottom-to-top of a stack, i.e.
		/// stream order.
		/// </summary>
		internal static void Write(BinaryWriter bw, Token[] tokens)
		{
			if (tokens != null)
			{
				for (int i = tokens.Length; i > 0; i--)
				{
					tokens[i - 1].Write(bw);
				}
			}
		}

		/// <summary>
		/// Turns text into a postfix token stack using the grammar for the given formula type; the
		/// owner supplies the workbook and sheet for names and references.
		/// </summary>
		internal static Stack<Token> ToStack(object owner, string formula, FormulaType type)
		{
			Parser p = new Parser(owner, formula, type);
			return p.Parse();
		}

		/// <summary>
		/// Sum of encoded token lengths, without the two-byte prefix and without array values; 0
		/// for null.
		/// </summary>
		internal static int GetLength(Stack<Token> tokens)
		{
			int len = 0;
			if (tokens != null)
			{
				Token[] tkns = tokens.ToArray();
				for (int i = 0; i < tkns.Length; i++)
				{
					len += tkns[i].Length;
				}
			}
			return len;
		}

		/// <summary>
		/// Removes quoted parts together with their quote marks; for example IF(A1="a=b") becomes
		/// IF(A1=), so callers can search for operators outside string literals.
		/// </summary>
		internal static string ExcludeQuoted(string text)
		{
			bool quotedText = false;
			StringBuilder builder = new StringBuilder();
			for (int i = 0; i < text.Length; i++)
			{
				if (text[i] == '"')
				{
					quotedText = !quotedText;
				}
				else if (!quotedText)
				{
					builder.Append(text[i]);
				}
			}
			return builder.ToString();
		}

		/// <summary>
		/// Empty or missing tokens render as #NAME.
		/// </summary>
		internal static string ToString(Stack<Token> tokens)
		{
			if (tokens == null || tokens.Count == 0)
			{
				return "#NAME";
			}
			return ToString(tokens.ToArray());
		}

		/// <summary>
		/// Converts postfix tokens to infix text. It walks from the bottom of the stack (stream
		/// order), pushing operand strings and letting each operation pop its operands; space
		/// attributes and optimised IF attributes are held until the next operand or operation
		/// consumes them.
		/// </summary>
		internal static string ToString(Token[] tkns)
		{
			if (tkns == null || tkns.Length == 0)
			{
				return "#NAME";
			}

			// Pending whitespace from the last space attribute; spacesType says where it is
			// placed.
			int spaces = 0;
			SpacesType spacesType = SpacesType.Before;
			Stack<string> operands = new Stack<string>();
			// Optimised IF attributes wait here until the special function token they belong to is
			// reached.
			Stack<AttributeToken> ifs = new Stack<AttributeToken>();
			for (int i = tkns.Length; i > 0; i--)
			{
				string value = null;
				Token token = tkns[i - 1];
				if (token is OperationToken && i > 0)
				{
					// An optimised IF attribute yields no text of its own; it wraps the text of
					// the next special function.
					if (token is AttributeToken && ((AttributeToken)token).Options == TokenAttributes.OptimizedIf)
					{
						ifs.Push((AttributeToken)token);
						continue;
					}
					// A space attribute only records pending whitespace for the next operand or
					// operation.
					if (token is AttributeToken && ((AttributeToken)token).Options == TokenAttributes.Space)
					{
						spacesType = ((AttributeToken)token).SpacesType;
						spaces = ((AttributeToken)token).Spaces;
						continue;
					}

					// A negative operand count takes every operand currently on the string stack;
					// otherwise the count is capped at what is there.
					int c = ((OperationToken)token).OperandCount;
					int count = c < 0 ? operands.Count : Math.Min(c, operands.Count);
					// For operations with nine or more operands the count is narrowed: reduced by
					// the pending IF's own operand count, by one when the preceding token is
					// binary, and cut at the first operand from the top whose unquoted text
					// contains '=' or starts with GOTO.
					if ((c >= 9) && (count > 0))
					{
						string[] temp = operands.ToArray();
						if (ifs.Count > 0)
						{
							count = Math.Max(1, count - ifs.Peek().OperandCount);
						}
						if (((i - 1) > 0) && tkns[i - 2] is BinaryToken)
						{
							count--;
						}
						for (int p = 0; p < count; p++)
						{
							string t = ExcludeQuoted(temp[p]);
							if ((t.IndexOf('=') != -1) || t.StartsWith("GOTO"))
							{
								count = Math.Max(1, p);
								break;
							}
						}
					}

					// Operands pop in reverse, so each one is stored from the end of the array to
					// rebuild left-to-right order.
					string[] operandStrings = new string[count];
					for (int j = 0; j < count; j++)
					{
						string operandText = operands.Pop();
						// Pending spaces attach to the last operand popped, which is the leftmost
						// operand; for a binary token a Before space is appended after it, placing
						// the blank just before the operator.
						if (spaces > 0 && j == count - 1)
						{
							if (spacesType == SpacesType.AfterEquality)
							{
								operandText += new string(' ', spaces);
								spaces = 0;
							}
							else if (spacesType == SpacesType.Before)
							{
								if (token is BinaryToken)
								{
									operandText += new string(' ', spaces);
								}
								else
								{
									operandText = new string(' ', spaces) + operandText;
								}
								spaces = 0;
							}
							else if (spacesType == SpacesType.CrBefore)
							{
								operandText = Environment.NewLine + operandText;
								spaces = 0;
							}
						}
						operandStrings[count - (j + 1)] = operandText;
					}

					// A special function with a pending IF is rendered by the IF attribute from
					// the function's own text, and that attribute is then consumed.
					if ((token is FunctionToken) && ((FunctionToken)token).IsSpecial &&
						(ifs.Count > 0))
					{
						value = ifs.Peek().ToFormula(new string[] { ((OperationToken)token).ToFormula(operandStrings) });
						ifs.Pop();
					}
					else if ((token is ParenthesesToken) && spaces > 0)
					{
						// Parentheses place pending spaces or a line break before the opening or
						// the closing parenthesis depending on the attribute type.
						switch (spacesType)
						{
							case SpacesType.BeforeCloseParen:
								if (operandStrings.Length > 0)
								{
									operandStrings[0] += new string(' ', spaces);
								}
								value = ((ParenthesesToken)token).ToFormula(operandStrings);
								break;
							case SpacesType.BeforeOpenParen:
								value = new string(' ', spaces) + ((ParenthesesToken)token).ToFormula(operandStrings);
								break;
							case SpacesType.CrBeforeCloseParen:
								if (operandStrings.Length > 0)
								{
									operandStrings[0] += Environment.NewLine;
								}
								value = ((ParenthesesToken)token).ToFormula(operandStrings);
								break;
							case SpacesType.CrBeforeOpenParen:
								value = Environment.NewLine + ((ParenthesesToken)token).ToFormula(operandStrings);
								break;
						}
						spaces = 0;
					}
					else
					{
						value = ((OperationToken)token).ToFormula(operandStrings);
					}
					// Empty text is not pushed, so operations that render nothing do not occupy an
					// operand slot.
					if (!string.IsNullOrEmpty(value))
					{
						operands.Push(value);
					}
				}
				else
				{
					string tokenValue;
					// A memory token's text is the text of the tokens it covers: following tokens
					// are taken in stream order until their lengths add up to ExpressionLength.
					if (token is MemoryFunctionToken)
					{
						int x = ((MemoryFunctionToken)token).ExpressionLength;
						List<Token> exp = new List<Token>();
						// Example: an expression length of 7 followed by tokens of 3, 3 and 1
						// bytes consumes all three; decrementing i makes the outer loop skip them.
						while (x > 0)
						{
							i--;
							if (i <= 0)
							{
								break;
							}
							x -= tkns[i - 1].Length;
							exp.Insert(0, tkns[i - 1]);
						}
						tokenValue = ToString(exp.ToArray());
					}
					else
					{
						tokenValue = token.ToString();
					}

					// Pending spaces are applied to this operand according to their type; types
					// not listed here are put in front.
					if (spaces > 0)
					{
						switch (spacesType)
						{
							case SpacesType.Before:
								tokenValue = new string(' ', spaces) + tokenValue;
								break;
							case SpacesType.CrBefore:
								tokenValue = Environment.NewLine + tokenValue;
								break;
							case SpacesType.AfterEquality:
								tokenValue += new string(' ', spaces);
								break;
							default:
								tokenValue = new string(' ', spaces) + tokenValue;
								break;
						}
						spaces = 0;
					}
					// An empty first operand is not pushed, so the stack stays empty until
					// something renders text.
					if (operands.Count > 0 || tokenValue != string.Empty)
					{
						operands.Push(tokenValue);
					}
				}
			}
			// The last remaining string is the whole formula; if nothing was pushed, Stack.Pop
			// throws InvalidOperationException and Text returns an empty string.
			return operands.Pop();
		}

		/// <summary>
		/// Recursive-descent formula parser. Operands and operators are pushed onto _output in
		/// postfix order, operators taking the tokens pushed since their operand start as children;
		/// the finished tree is then walked to set each token's parameter class.
		/// </summary>
		private class Parser
		{
			private object _owner;
			/// <summary>
			/// Postfix result; the last pushed token is the root once parsing ends.
			/// </summary>
			private Stack<Token> _output = new Stack<Token>();
			/// <summary>
			/// Unary plus and minus tokens waiting to be emitted after their operand.
			/// </summary>
			private Stack<Token> _unary = new Stack<Token>();
			/// <summary>
			/// One list per open function call, holding the _output count at the start of each
			/// argument; IF and CHOOSE use it to find each argument's tokens.
			/// </summary>
			private Stack<List<int>> _argumentCount = new Stack<List<int>>();
			/// <summary>
			/// Root parameter class of each open function call.
			/// </summary>
			private Stack<ParamClassType> _paramClass = new Stack<ParamClassType>();
			/// <summary>
			/// _output count where the current subexpression began; MergeFunction and ToMemoryToken
			/// treat tokens above it as one operand group.
			/// </summary>
			private Stack<int> _operandStackLen = new Stack<int>();
			private string _text;
			private int _position;
			/// <summary>
			/// 0xFF is the sentinel for "no pending spaces"; every check compares against it.
			/// </summary>
			private SpacesType _spacesType = (SpacesType)0xFF;
			/// <summary>
			/// Name token of the formula, compared in ParseCommand and cleared in ParamIf.
			/// </summary>
			private NameToken _formulaName;
			private FormulaType _type;
			/// <summary>
			/// Set while parsing inside parentheses so that a comma there acts as a union operator.
			/// </summary>
			private bool _additive;

			public Parser(object owner, string formula, FormulaType type)
			{
				// Leading and trailing blanks and equals signs are trimmed, so "=A1+1" and "A1+1"
				// parse the same.
				_text = formula.Trim(new char[] { ' ', '=' });
				_spacesType = (SpacesType)0xFF;
				_owner = owner;
				_type = type;
			}

			/// <summary>
			/// '\0' past the end of the text ends every scanning loop.
			/// </summary>
			private char Char
			{
				get { return (_position < _text.Length) ? _text[_position] : '\0'; }
			}

			private char NextChar
			{
				get { return ((_position + 1) < _text.Length) ? _text[_position + 1] : '\0'; }
			}

			/// <summary>
			/// Character just before the current position, or '\0' at the start.
			/// </summary>
			private char PreviousChar
			{
				get { return ((_position > 0) && (_position <= _text.Length)) ? _text[_position - 1] : '\0'; }
			}

			/// <summary>
			/// Decides whether a comma joins references into a union instead of separating
			/// arguments: true for named-range formulas, and when the latest token or pending unary
			/// suggests a reference list.
			/// </summary>
			private bool IsUnion
			{
				get
				{
					if ((_output.Count == 0) && (_unary.Count > 0) && (_unary.Peek() is UnaryMinusToken))
					{
						return true;
					}
					if ((_output.Count > 0) && (_output.Peek() is IntersectionToken) && (_unary.Count > 0) && (_unary.Peek() is UnaryMinusToken))
					{
						return true;
					}
					if ((_output.Count > 0) && (_output.Peek() is UnaryMinusToken))
					{
						return true;
					}
					if ((_output.Count > 0) && (_output.Peek() is UnionToken))
					{
						return true;
					}
					if (_type == FormulaType.NamedRange)
					{
						return true;
					}
					return false;
				}
			}

			public string Text
			{
				get { return _text; }
			}

			public C1XLBook Book
			{
				get
				{
					if (_owner is XLSheet)
					{
						return Sheet.Book;
					}
					return _owner as C1XLBook;
				}
			}

			public XLSheet Sheet
			{
				get
				{
					return _owner as XLSheet;
				}
			}

			/// <summary>
			/// Clears previous output, skips leading blanks, parses one expression and classifies
			/// the tree from the last token pushed. Empty text leaves _output empty, and the Peek
			/// inside the classification then throws InvalidOperationException.
			/// </summary>
			public Stack<Token> Parse()
			{
				_output.Clear();
				ParseIgnoredChars();
				ParseExpression();
				ProcessTokenClass();
				return _output;
			}

			private static bool HasSum(Token token)
			{
				return ((token is AttributeToken) && ((((AttributeToken)token).Options & TokenAttributes.Sum) != 0));
			}

			/// <summary>
			/// True for a function whose result and listed parameters are all value class; only the
			/// first Math.Max(1, ArgumentCount) parameter classes are checked, and a null class
			/// list counts as all value.
			/// </summary>
			private static bool IsValueClass(Token token)
			{
				if (token is FunctionToken)
				{
					FuncItem item = ((FunctionToken)token).Item;
					if (item.ReturnClass != ParamClassType.Value)
					{
						return false;
					}
					int count = Math.Max(1, item.ArgumentCount);
					for (int i = 0; i < count; i++)
					{
						if ((item.ParamClasses != null) && (item.ParamClasses[i] != ParamClassType.Value))
						{
							return false;
						}
					}
					return true;
				}
				return false;
			}

			/// <summary>
			/// Combines a token's own class with the class its context expects. Examples: expected
			/// value gives array inside array context, else the token's class; expected reference
			/// gives reference outside array context, else the token's class; expected array always
			/// gives array.
			/// </summary>
			private ParamClassType Combine(ParamClassType lhs, ParamClassType rhs, bool array)
			{
				switch (rhs)
				{
					case ParamClassType.Value:
						return array ? ParamClassType.Array : lhs;

					case ParamClassType.Ref:
						return array ? lhs : ParamClassType.Ref;

					case ParamClassType.Array:
						return ParamClassType.Array;
				}
				return lhs;
			}

			/// <summary>
			/// The root class follows the formula type: cell, shared and table formulas expect a
			/// value, array formulas an array, named ranges and data validation a reference.
			/// </summary>
			private void ProcessTokenClass()
			{
				ParamClassType rootClass = ParamClassType.None;
				switch (_type)
				{
					case FormulaType.Cell:
					case FormulaType.Shared:
					case FormulaType.Table:
						rootClass = ParamClassType.Value;
						break;
					case FormulaType.Array:
					case FormulaType.ReArray:
						rootClass = ParamClassType.Array;
						break;
					case FormulaType.NamedRange:
					case FormulaType.DataValidation:
						rootClass = ParamClassType.Ref;
						break;
				}
				Token token = _output.Peek();
				ProcessTokenClass(token, rootClass, false);
				// Re-entered array formulas force the root and its direct reference children back
				// to value after classification.
				if (_type == FormulaType.ReArray)
				{
					token.ParamClass = ParamClassType.Value;
					for (int i = 0; i < token.Children.Count; i++)
					{
						if (token.Children[i] is ReferenceToken)
						{
							token.Children[i].ParamClass = ParamClassType.Value;
						}
					}
				}
			}

			/// <summary>
			/// Classifies one token from the class its parent expects and whether an array context
			/// is active, recursing into children.
			/// </summary>
			private void ProcessTokenClass(Token token, ParamClassType rootClass, bool array)
			{
				List<Token> children = token.Children;

				// An all-value function passes the expected class to its children unchanged and
				// becomes array inside an array context, otherwise value.
				if (IsValueClass(token))
				{
					bool childArray = (rootClass == ParamClassType.Array);
					for (int i = 0; i < children.Count; i++)
					{
						ProcessTokenClass(children[i], rootClass, childArray);
					}
					if (array || (rootClass == ParamClassType.Array))
					{
						token.ParamClass = ParamClassType.Array;
					}
					else
					{
						token.ParamClass = ParamClassType.Value;
					}
					return;
				}

				// For operators, control and memory tokens an expected reference becomes value for
				// the children; once a child turns out to be array, the later children are treated
				// as inside an array context.
				if ((token is BinaryToken) || (token is ControlToken) || (token is MemoryFunctionToken) || (token is MemoryAreaToken))
				{
					ParamClassType childClass = (rootClass == ParamClassType.Ref) ? ParamClassType.Value : rootClass;
					for (int i = 0; i < children.Count; i++)
					{
						ProcessTokenClass(children[i], childClass, array);
						if (children[i].ParamClass == ParamClassType.Array)
						{
							array = true;
						}
					}
				}

				else
				{
					// Known, non-indirect functions are classified by their own table; external
					// and INDIRECT functions fall through.
					if ((token is FunctionToken) && !((FunctionToken)token).IsExternal && !((FunctionToken)token).IsIndirect)
					{
						// OFFSET whose last child is INDIRECT is left unclassified, together with
						// its children.
						if (((FunctionToken)token).IsOffset &&
							(children.Count > 0) && (children[children.Count - 1] is FunctionToken) &&
							((FunctionToken)children[children.Count - 1]).IsIndirect)
						{
							return;
						}
						ProcessTokenClass((FunctionToken)token, children, rootClass, array);
						return;
					}
					// Base tokens keep the class they were given when created.
					if (token.IsBaseToken)
					{
						return;
					}
					token.ParamClass = Combine(token.ParamClass, rootClass, array);
				}
			}

			/// <summary>
			/// Sets a function's class from its result class, the expected class and the array
			/// context, then classifies each argument against the function's own parameter classes.
			/// </summary>
			private void ProcessTokenClass(FunctionToken function, List<Token> children, ParamClassType rootClass, bool array)
			{
				bool setChildArray = false;
				ParamClassType functionClass = function.Item.ReturnClass;

				// In an array context value and array functions become array; reference functions
				// stay references only when a reference is expected, and INDIRECT, OFFSET and
				// special functions keep their class but push array context to their arguments.
				if (array)
				{
					switch (functionClass)
					{
						case ParamClassType.Value:
						case ParamClassType.Array:
							function.ParamClass = ParamClassType.Array;
							setChildArray = true;
							break;
						case ParamClassType.Ref:
							if (rootClass == ParamClassType.Ref)
							{
								function.ParamClass = ParamClassType.Ref;
							}
							else if (!function.IsSpecial && !function.IsIndirect && !function.IsOffset)
							{
								function.ParamClass = ParamClassType.Array;
							}
							setChildArray = function.IsSpecial || function.IsIndirect || function.IsOffset;
							break;
					}
				}
				else if (functionClass == rootClass)
				{
					// The function's class equals what the context expects, so it is kept and no
					// array context is passed down.
					setChildArray = false;
					function.ParamClass = functionClass;
				}
				else
				{
					// Otherwise the expected class decides: value forces value; array turns value
					// functions into array and marks value, special, INDIRECT and OFFSET functions
					// as array context for their arguments; reference keeps value or array
					// functions as they are.
					switch (rootClass)
					{
						case ParamClassType.Value:
							function.ParamClass = ParamClassType.Value;
							setChildArray = false;
							break;
						case ParamClassType.Array:
							switch (functionClass)
							{
								case ParamClassType.Value:
									function.ParamClass = ParamClassType.Array;
									break;
								case ParamClassType.Ref:
									function.ParamClass = ParamClassType.Ref;
									break;
							}
							setChildArray = (function.IsSpecial || function.IsIndirect || function.IsOffset || (functionClass == ParamClassType.Value));
							break;
						case ParamClassType.Ref:
							if ((functionClass == ParamClassType.Value) || (functionClass == ParamClassType.Array))
							{
								function.ParamClass = functionClass;
							}
							setChildArray = false;
							break;
					}

				}

				for (int i = 0; i < children.Count; i++)
				{
					Token child = children[i];
					ParamClassType[] classes = function.Item.ParamClasses;
					// Extra arguments reuse the first parameter class; for example a function
					// listing two classes and called with four arguments classifies arguments 3
					// and 4 with classes[0].
					ParamClassType childRoot = i < classes.Length ? classes[i] : classes[0];
					ProcessTokenClass(child, childRoot, setChildArray);
				}
			}

			/// <summary>
			/// Searches the list and every child list recursively, so a token already placed
			/// anywhere in the tree is found.
			/// </summary>
			private static bool HasToken(List<Token> tokens, Token token)
			{
				if (tokens.Contains(token))
				{
					return true;
				}
				foreach (Token child in tokens)
				{
					if (HasToken(child.Children, token))
					{
						return true;
					}
				}
				return false;
			}

			/// <summary>
			/// Adds the token only when it is not already in the tree, so the same token never gets
			/// two parents.
			/// </summary>
			private static bool AddToken(List<Token> tokens, Token token)
			{
				if (HasToken(tokens, token))
				{
					return false;
				}
				tokens.Add(token);
				return true;
			}

			/// <summary>
			/// Uses the start of the current subexpression as the operand boundary.
			/// </summary>
			private void MergeFunction(Token token)
			{
				int start = _operandStackLen.Peek();
				MergeFunction(token, start);
			}

			/// <summary>
			/// Makes every token above start a child of the operator, then pushes the operator; the
			/// operands stay on _output and the operator follows them in postfix order.
			/// </summary>
			private void MergeFunction(Token token, int start)
			{
				Token[] tokens = _output.ToArray();

				// Example: start 2 with four tokens on _output adds the two top tokens, tokens[0]
				// and tokens[1], as children.
				int remains = tokens.Length - start;
				for (int i = 0; i < remains; i++)
				{
					AddToken(token.Children, tokens[i]);
				}

				_output.Push(token);
			}

			/// <summary>
			/// Turns pending spaces into a space attribute on _output and clears the pending state.
			/// </summary>
			private void MakeSpaces()
			{
				if (_spacesType != (SpacesType)0xFF)
				{
					AppendSpaces(_spacesType);
					_spacesType = (SpacesType)0xFF;
				}
			}

			private void AppendSpaces(SpacesType type)
			{
				AppendSpaces(type, 1);
			}

			/// <summary>
			/// Consecutive spaces of the same type grow the top attribute instead of adding tokens;
			/// three single Before spaces in a row end up as one attribute with Spaces = 3.
			/// </summary>
			private void AppendSpaces(SpacesType type, int spaces)
			{
				AttributeToken previous = _output.Count > 0 ? _output.Peek() as AttributeToken : null;
				if ((previous != null) && (previous.Options == TokenAttributes.Space) && (previous.SpacesType == type))
				{
					previous.Spaces += spaces;
				}
				else
				{
					_output.Push(new AttributeToken(Book, type, spaces));
				}
			}

			/// <summary>
			/// Skips blanks and tabs only; line breaks are not skipped here.
			/// </summary>
			private void ParseIgnoredChars()
			{
				while ((Char == ' ') ||
					(Char == '\t'))
				{
					_position++;
				}
			}

			private void ParseChar()
			{
				_position++;
			}

			/// <summary>
			/// Advances one character, optionally skipping following blanks.
			/// </summary>
			private void ParseChar(bool ignored)
			{
				_position++;
				if (ignored)
				{
					ParseIgnoredChars();
				}
			}

			private void ParseChar(params char[] chars)
			{
				ParseChar(true, chars);
			}

			/// <summary>
			/// The listed characters are not compared; callers must already know the current
			/// character, since the position moves by one whatever it is. The one-argument form
			/// also skips following blanks.
			/// </summary>
			private void ParseChar(bool ignored, params char[] chars)
			{
				ParseChar(ignored);
			}

			private string ParseText()
			{
				return ParseText(true);
			}

			/// <summary>
			/// Reads an identifier run of letters, digits, '.', '_', '$' and characters above 0x7F,
			/// for names such as sheet names, functions and references.
			/// </summary>
			private string ParseText(bool ignored)
			{
				StringBuilder builder = new StringBuilder();
				while (IsText(Char))
				{
					builder.Append(Char);
					ParseChar();
				}
				if (ignored)
				{
					ParseIgnoredChars();
				}
				return builder.ToString();
			}

			/// <summary>
			/// An identifier may start with a letter, '$', '_' or any character above 0x7F; digits
			/// are allowed only after the first character.
			/// </summary>
			private static bool IsFirstText(char c)
			{
				if (char.IsLetter(c))
				{
					return true;
				}
				if ((c > 0x7F) || (c == '$') || (c == '_'))
				{
					return true;
				}
				return false;
			}

			private static bool IsText(char c)
			{
				if (IsFirstText(c))
				{
					return true;
				}
				if ((char.IsDigit(c)) || (c > 0xFF) || (c == '.') || (c == '_'))
				{
					return true;
				}
				return false;
			}

			/// <summary>
			/// Characters allowed in error names read after '#': identifier starters plus ',', ':',
			/// ';', blank, '/' and '\'.
			/// </summary>
			private static bool IsChar(char c)
			{
				if (IsFirstText(c))
				{
					return true;
				}
				switch (c)
				{
					case ',':
					case ':':
					case ';':
					case ' ':
					case '/':
					case '\\':
						return true;
				}
				return false;
			}

			private string ParseName()
			{
				StringBuilder builder = new StringBuilder();
				while (IsChar(Char))
				{
					builder.Append(Char);
					ParseChar();
				}
				ParseIgnoredChars();
				return builder.ToString();
			}

			/// <summary>
			/// Reads up to a terminator. A terminator followed by the same character is kept, and
			/// so is the second of such a pair: after an opening quote, a""b" reads a""b with both
			/// quotes kept, and an immediate " reads an empty string.
			/// </summary>
			private string ParseCharUntil(params char[] chars)
			{
				StringBuilder builder = new StringBuilder();
				while (Char != '\0')
				{
					bool finish = false;
					foreach (char c in chars)
					{
						if ((Char == c) && (c != NextChar))
						{
							if (builder.Length == 0 || c != PreviousChar)
							{
								finish = true;
								break;
							}
						}
					}
					if (finish)
					{
						break;
					}
					builder.Append(Char);
					ParseChar();
				}

				ParseIgnoredChars();
				return builder.ToString();
			}

			/// <summary>
			/// Reads a run of decimal digits and skips blanks after it.
			/// </summary>
			private string ParseDigits()
			{
				StringBuilder builder = new StringBuilder();
				while (char.IsDigit(Char))
				{
					builder.Append(Char);
					ParseChar();
				}
				ParseIgnoredChars();
				return builder.ToString();
			}

			/// <summary>
			/// Parses comma- or semicolon-separated arguments up to ')' and returns how many were
			/// found, recording each argument's starting output count for IF and CHOOSE.
			/// </summary>
			private int ParseArgumentList()
			{
				int numArgs = 0;
				_operandStackLen.Push(_output.Count);
				if (Char != ')')
				{
					// Each argument records where its tokens begin, so list entry k is the _output
					// count at the start of argument k.
					_argumentCount.Peek().Add(_output.Count);
					ParseExpression();
					numArgs++;
				}

				while (Char == ',' || Char == ';')
				{
					_argumentCount.Peek().Add(_output.Count);
					ParseChar(true);
					_operandStackLen.Push(_output.Count);
					// Two separators in a row produce a missing-argument token; for example
					// SUM(1,,2) yields three arguments.
					if (Char == ',' || Char == ';')
					{
						_output.Push(new MissingArgumentToken(Book));
						_operandStackLen.Pop();
						numArgs++;
					}
					else
					{
						ParseExpression();
						_operandStackLen.Pop();
						numArgs++;
					}
				}
				_operandStackLen.Pop();

				return numArgs;
			}

			/// <summary>
			/// Parses name(args) after the name has been read: records call state, parses the
			/// argument list, builds the function token and pushes it after its arguments.
			/// </summary>
			private void ParseFunction(string name)
			{
				ParamClassType rootClass = ParamClassType.None;
				// Only a known function supplies a root class for its arguments; unknown names
				// keep None.
				FuncItemType itemType = FunctionToken.LookupIndex(name);
				if (itemType != FuncItemType.UNKNOWN)
				{
					FuncItem item = FunctionToken.GetItem(itemType);
					if (item.ParamClasses != null && item.ParamClasses.Length > 0)
					{
						rootClass = item.ParamClasses[0];
					}
				}

				// Spaces pending before the call are held back and emitted just before the
				// function token, so they are not attached to its first argument.
				SpacesType lastSpacesType = (SpacesType)0xFF;
				if (_spacesType != (SpacesType)0xFF)
				{
					lastSpacesType = _spacesType;
					_spacesType = (SpacesType)0xFF;
				}

				_argumentCount.Push(new List<int>());
				_paramClass.Push(rootClass);
				int start = _output.Count;

				ParseChar('(');
				int args = ParseArgumentList();
				ParseChar(')');

				// start marks the first argument token, so ParseCommand can tell which tokens
				// belong to this call.
				Token token = ParseCommand(name, args, start);
				if (lastSpacesType != (SpacesType)0xFF)
				{
					AppendSpaces(lastSpacesType);
				}
				_output.Push(token);
				_paramClass.Pop();
				_argumentCount.Pop();
			}

			/// <summary>
			/// Builds the token for a call whose arguments are already on _output; len counts the
			/// tokens they produced.
			/// </summary>
			private Token ParseCommand(string name, int args, int start)
			{
				Token[] tokens;
				FunctionToken funcToken;
				FuncItem item;
				FuncItemType itemType;
				ParamClassType resultClass;
				int references;

				int len = _output.Count - start;
				int skipcount = 0;
				// IF and CHOOSE are rebuilt with jump attributes, GOTO becomes a bare jump
				// attribute, and a name that is a single blank becomes a space attribute.
				switch (name.ToUpper())
				{
					case "IF":
						return ParamIf(args);
					case "CHOOSE":
						return ParamChoose(args);
					case "GOTO":
						return new AttributeToken(Book, TokenAttributes.Goto, 0);
					// SUM with at most two arguments may become a sum attribute: argument tokens
					// are walked from the top, skipping nested ones through NumTokens, and if only
					// one operand group is found the attribute is returned instead of a function
					// token.
					case "SUM":
						if (args > 0x02)
						{
							break;
						}
						tokens = _output.ToArray();
						AttributeToken sum = new AttributeToken(Book, TokenAttributes.Sum, 0);
						for (int i = 0; i < len; i++)
						{
							AddToken(sum.Children, tokens[i]);
							i += tokens[i].NumTokens;
							skipcount++;
							if (tokens[i] is ParenthesesToken)
							{
								break;
							}
						}
						if (skipcount == 1)
						{
							return sum;
						}
						break;
					case " ":
						return new AttributeToken(Book, SpacesType.Before, 1);
				}

				// Known names give fixed-argument or variable-argument tokens depending on the
				// function table.
				itemType = FunctionToken.LookupIndex(name);
				if (itemType != FuncItemType.UNKNOWN)
				{
					item = FunctionToken.GetItem(itemType);
					if (item.Fixed)
					{
						funcToken = new FunctionFixedToken(Book, name);
					}
					else
					{
						funcToken = new FunctionVariableToken(Book, name, args);
					}
				}
				else
				{
					// An unknown name becomes a call to EXTERNAL: the name is added to the
					// workbook's external names, and an external-name token is inserted below the
					// arguments, counted as one extra argument.
					itemType = FuncItemType.EXTERNAL;
					item = FunctionToken.GetItem(itemType);
					funcToken = new FunctionVariableToken(Book, "EXTERNAL", args + 1);

					int name_index = Book._extNames.Count;
					Book._extNames.Add(new BiffExtName(Book, name, "#REF!"));
					// Sheet index 0 is used when the owner is a workbook instead of a sheet.
					int sheetIndex = (Sheet != null) ? Book.Sheets.IndexOf(Sheet) : 0;
					InsertToken(start, new ExternalNameToken(Book, sheetIndex, name_index));
				}

				tokens = _output.ToArray();

				resultClass = item.ReturnClass;

				references = 0;
				// Only top-level arguments become children; nested tokens are skipped through
				// NumTokens. Area arguments are counted for the rule below.
				for (int i = 0; i < len; i++)
				{
					funcToken.Children.Add(tokens[i]);
					if (tokens[i] is AreaToken)
					{
						references++;
					}

					i += tokens[i].NumTokens;
				}
				funcToken.ParamClass = resultClass;

				// A value-returning function with more than one area argument has those areas
				// switched to reference class.
				if ((references > 1) && (funcToken.ParamClass == ParamClassType.Value))
				{
					foreach (Token token in funcToken.Children)
					{
						if (token is AreaToken)
						{
							token.ParamClass = ParamClassType.Ref;
						}
					}
				}

				// When the last token is the formula's own name, the function is forced to array
				// class.
				if (_output.Count > 0 && _formulaName != null && _output.Peek() is NameToken &&
					_formulaName.Index == ((NameToken)_output.Peek()).Index)
				{
					funcToken.ParamClass = ParamClassType.Array;
				}
				return funcToken;
			}

			/// <summary>
			/// Rebuilds CHOOSE with an optimised-choose attribute whose offsets point at each
			/// choice and a jump after each choice.
			/// </summary>
			private Token ParamChoose(int argumentCount)
			{
				List<int> argCounts = _argumentCount.Peek();
				Stack<Token> operands = new Stack<Token>();
				// start is the number of tokens produced by all arguments together.
				int start = _output.Count - argCounts[0];
				// count is that total minus the index argument's tokens, i.e. the tokens of the
				// choices.
				int count = start - argCounts[1] + argCounts[0];
				List<int> skipCounts = new List<int>();
				int skipPos = 0;
				FunctionVariableToken function = new FunctionVariableToken(Book, "CHOOSE", argumentCount);
				AttributeToken attribute = new AttributeToken(Book, TokenAttributes.OptimizedChoose, argumentCount - 1);

				int skipcount;
				for (skipcount = 0; skipcount < start; skipcount++)
				{
					Token token = _output.Pop();
					AddToken(function.Children, token);
					// The first count tokens popped are choice tokens and get a four-byte jump;
					// the remaining index tokens get the choose attribute.
					if (skipcount < count)
					{
						operands.Push(new AttributeToken(Book, TokenAttributes.Goto, skipPos + 3));
						skipPos += 4;
					}
					else
					{
						operands.Push(attribute);
						skipPos += attribute.Length;
					}
					skipCounts.Add(skipPos);

					skipPos += token.Length;
					operands.Push(token);
					foreach (var child in token.Children)
					{
						skipPos += child.Length;
						operands.Push(token);
					}
				}

				// The first offset is 2 × the number of recorded positions; each further offset is
				// the distance from an earlier position to the last one.
				if (skipCounts.Count > 0)
				{
					int first = skipCounts.Count;
					int actual = skipCounts[first - 1];
					attribute.Offsets.Add(2 * first);
					for (int i = first - 1; i > 0; i--)
					{
						attribute.Offsets.Add(actual - skipCounts[i - 1]);
					}
				}
				// operands holds the rebuilt sequence with its first element on top, so popping it
				// onto _output restores postfix order.
				while (operands.Count > 0)
				{
					Token token = operands.Pop();
					_output.Push(token);
				}

				return function;
			}

			/// <summary>
			/// Rebuilds IF as condition, optimised IF attribute, true branch, jump, false branch,
			/// jump, with skip distances measured in bytes. argCounts holds where the condition,
			/// true and false arguments start.
			/// </summary>
			private Token ParamIf(int argumentCount)
			{
				List<int> argCounts = _argumentCount.Peek();
				Stack<Token> operands = new Stack<Token>();
				// Number of tokens produced by all IF arguments.
				int len = _output.Count - argCounts[0];

				int skipCount = 0;
				int i;

				FunctionVariableToken function = new FunctionVariableToken(Book, "SPECIAL", argumentCount);

				// Pops the true and false branch tokens, summing their byte lengths; with true
				// branch T bytes and false branch F bytes, skipCount becomes T + F.
				for (i = 0; i < len - (argCounts.Count > 1 ? argCounts[1] : 0) + argCounts[0]; i++)
				{
					// true
					Token token = _output.Pop();
					AddToken(function.Children, token);
					skipCount += token.Length;
					operands.Push(token);
				}

				// The attribute first holds T + F + 4 and refers to the condition's top token.
				AttributeToken attribute = new AttributeToken(Book, TokenAttributes.OptimizedIf, skipCount + 4);
				if (_output.Count > 0)
				{
					attribute.Children.Add(_output.Peek());
				}
				AddToken(function.Children, attribute);

				_output.Push(attribute);
				// With a false branch, the true tokens are put back and the attribute value drops
				// to T + 4, followed by a jump of F + 7.
				if (argCounts.Count > 2)
				{
					for (i = 0; i < argCounts[2] - argCounts[1]; i++)
					{
						Token token = operands.Pop();
						AddToken(function.Children, token);
						skipCount -= token.Length;
						_output.Push(token);
					}
					attribute.Value -= skipCount;

					_output.Push(new AttributeToken(Book, TokenAttributes.Goto, skipCount + 7));
					AddToken(function.Children, _output.Peek());
				}

				// The false branch tokens follow; skipCount returns to 0, and a final jump of 3
				// closes the structure.
				for (i = 0; i < len - (argCounts.Count > 2 ? argCounts[2] : argCounts.Count > 1 ? argCounts[1] : 0) + argCounts[0]; i++)
				{
					// false
					Token token = operands.Pop();
					AddToken(function.Children, token);
					skipCount -= token.Length;
					_output.Push(token);
				}

				_output.Push(new AttributeToken(Book, TokenAttributes.Goto, 3));
				AddToken(function.Children, _output.Peek());

				// Inside named-range or array formulas the IF becomes reference class, and the
				// stored formula name is cleared.
				if (_formulaName != null || (_type == FormulaType.Array || _type == FormulaType.ReArray))
				{
					function.ParamClass = ParamClassType.Ref;
					_formulaName = null;
				}

				return function;
			}

			/// <summary>
			/// Parses everything that starts with a name: functions, ranges, sheet-qualified
			/// references, errors, named ranges, booleans, cell references and new names.
			/// </summary>
			private void ParseWorkbookFunction(bool isRange)
			{
				string name;
				// A quoted name such as 'My Sheet' may contain blanks; doubled quotes inside it
				// are kept.
				if (Char == '\'')
				{
					ParseChar(false, '\'');
					name = ParseCharUntil('\'');
					ParseChar('\'');
				}
				else
				{
					name = ParseText(false);
				}
				// No name could be read, so the text is parsed as an ordinary expression.
				if (name == string.Empty)
				{
					ParseExpression();
					return;
				}
				// A name followed by '(' is a function call, looked up in upper case.
				if (Char == '(')
				{
					ParseFunction(name.ToUpper());
					return;
				}
				// range
				if (Char == ':')
				{
					// For a range, if either side is a named range both sides become separate
					// tokens joined by a range operator, wrapped as one reference-class group.
					ParseChar(':');
					string name2 = ParseText();
					var index1 = Book.NamedRanges.IndexOf(name);
					var index2 = Book.NamedRanges.IndexOf(name2);
					if (index1 >= 0 || index2 >= 0)
					{
						_operandStackLen.Push(_output.Count);
						if (index1 >= 0)
						{
							_output.Push(new NameToken(Book, index1 + 1, ClassifyNamedRange(Book.NamedRanges[index1])));
						}
						else
						{
							_output.Push(new ReferenceToken(Book, name.ToUpper()));
						}
						if (index2 >= 0)
						{
							_output.Push(new NameToken(Book, index2 + 1, ClassifyNamedRange(Book.NamedRanges[index2])));
						}
						else
						{
							_output.Push(new ReferenceToken(Book, name2.ToUpper()));
						}
						_output.Push(new RangeToken(Book));
						ProcessTokenClass(_operandStackLen.Peek(), ParamClassType.Ref);
						_operandStackLen.Pop();
					}
					else if (name2.Equals("INDIRECT") || name2.Equals("OFFSET"))
					{
						// name:INDIRECT(...) or name:OFFSET(...) builds a reference, the function
						// call, then the range operator.
						_output.Push(new ReferenceToken(Book, name.ToUpper()));
						ParseFunction(name2);
						_output.Push(new RangeToken(Book));
					}
					else
					{
						// Otherwise both sides form one area token with uppercase text, e.g. a1:b2
						// becomes A1:B2.
						_output.Push(new AreaToken(Book, name.ToUpper() + ":" + name2.ToUpper()));
					}
					return;
				}
				string name3;
				// name! qualifies what follows with a sheet, or introduces an error value when '#'
				// follows.
				if (Char == '!')
				{
					ParseChar('!');
					name3 = name;
					// err
					if (Char == '#')
					{
						// The error name after '#' is converted through XLCell.GetErrorCode into
						// an error token.
						ParseChar(false, '#');
						string errorname;
						byte errorcode;
						errorname = ParseName();
						ParseChar(false, '!');
						errorcode = XLCell.GetErrorCode(new Exception(errorname));
						_output.Push(new ErrorToken(Book, errorcode));
						return;
					}

					// A sheet-qualified part is an area, a cell reference or, when it matches a
					// workbook name, a name token; the sheet prefix is not passed to that name
					// token.
					string name4 = ParseText(false);
					if (Char == ':')
					{
						ParseChar(':');
						string name5 = ParseText(false).ToUpper();
						_output.Push(new Area3DToken(Book, name3, name4.ToUpper() + ":" + name5));
					}
					else
					{
						int i = Book.NamedRanges.IndexOf(name4);
						if (i == -1)
						{
							_output.Push(new Reference3DToken(Book, name3, name4.ToUpper()));
						}
						else
						{
							ParamClassType p = ClassifyNamedRange(Book.NamedRanges[i]);
							_output.Push(new NameToken(Book, i + 1, p));
						}
					}
					return;
				}
				name3 = name;
				// Workbook names are checked before TRUE and FALSE, so a name with either spelling
				// becomes a name token. Name tokens use 1-based indexes: list index 0 gives 1.
				int index = Book.NamedRanges.IndexOf(name3);
				if (index != -1)
				{
					ParamClassType paramClass = ClassifyNamedRange(Book.NamedRanges[index]);
					_output.Push(new NameToken(Book, index + 1, paramClass));
					return;
				}

				if (name.ToUpper().Equals("TRUE"))
				{
					_output.Push(new BooleanToken(Book, true));
					return;
				}
				if (name.ToUpper().Equals("FALSE"))
				{
					_output.Push(new BooleanToken(Book, false));
					return;
				}
				// A name that is neither a known name nor a cell reference is added to the
				// workbook as an empty named range and referenced by its 1-based index, which is
				// the new count.
				if (IsReference(name))
				{
					_output.Push(new ReferenceToken(Book, name));
				}
				else
				{
					Book.NamedRanges.Add(name, new XLCellRange());
					_output.Push(new NameToken(Book, Book.NamedRanges.Count));
				}
			}

			/// <summary>
			/// Picks a name's class from its range size and the formula type; empty or zero ranges
			/// stay reference class.
			/// </summary>
			private ParamClassType ClassifyNamedRange(XLNamedRange nr)
			{
				ParamClassType p = ParamClassType.Ref;
				XLCellRange cells = nr.CellRange;
				if (cells != null && !cells.IsZero)
				{
					switch (_type)
					{
						// Shared formulas treat a single row or a single column as value class.
						case FormulaType.Shared:
							if (cells.RowCount <= 1 || cells.ColumnCount <= 1)
							{
								p = ParamClassType.Value;
							}
							break;

						// Array formulas treat a single cell as value and anything larger as
						// array.
						case FormulaType.Array:
							if (cells.RowCount <= 1 && cells.ColumnCount <= 1)
							{
								p = ParamClassType.Value;
							}
							else
							{
								p = ParamClassType.Array;
							}
							break;
						// Other formula types treat only a single cell as value; larger ranges
						// stay references.
						default:
							if (cells.RowCount <= 1 && cells.ColumnCount <= 1)
							{
								p = ParamClassType.Value;
							}
							break;
					}
				}
				return p;
			}

			/// <summary>
			/// Accepts uppercase letters followed by digits, where the first digit is not 0.
			/// Examples: A1 and A10 pass; A0, a1, 1A and ABC fail.
			/// </summary>
			internal static bool IsReference(string text)
			{
				bool number = false;
				foreach (char c in text)
				{
					if (char.IsDigit(c))
					{
						// A leading 0 in the row number rules the text out.
						if (!number && c == '0')
						{
							return false;
						}
						number = true;
					}
					else if (char.IsLower(c))
					{
						return false;
					}
					else if (char.IsPunctuation(c) || char.IsWhiteSpace(c))
					{
						return false;
					}
					else if (char.IsLetter(c) & number)
					{
						return false;
					}
				}
				// Text without any digit is never a reference.
				return number;
			}

			/// <summary>
			/// Multiplication and division take exactly one factor as the right operand before
			/// merging.
			/// </summary>
			private void ParseMultiplication()
			{
				ParseChar('*');
				ParseFactor(false);
				MergeFunction(new MultiplicationToken(Book));
			}

			private void ParseDivision()
			{
				ParseChar('/');
				ParseFactor(false);
				MergeFunction(new DivisionToken(Book));
			}

			/// <summary>
			/// Parses one operand: a parenthesised group, a name, a string, a signed expression, an
			/// error, a number or an array constant. The array flag is forwarded to name parsing.
			/// </summary>
			private void ParseFactor(bool array)
			{
				// A leading blank becomes a pending Before space for the operand.
				if (Char == ' ')
				{
					ParseChar(' ');
					_spacesType = SpacesType.Before;
				}

				// Inner tokens are wrapped as one reference-class group before the parentheses
				// token is pushed.
				if (Char == '(')
				{
					_operandStackLen.Push(_output.Count);
					ParseChar('(');
					// Pending spaces are set aside so they do not land inside the parentheses, and
					// are restored for the operand as a whole.
					var tmp = _spacesType;
					_spacesType = (SpacesType)0xFF;
					_additive = true;
					ParseExpression();
					_additive = false;
					_spacesType = tmp;
					ParseChar(false, ')');
					ProcessTokenClass(_operandStackLen.Peek(), ParamClassType.Ref);
					_operandStackLen.Pop();
					_output.Push(new ParenthesesToken(Book));
				}

				else if (Char == '\'' || IsFirstText(Char))
				{
					ParseWorkbookFunction(array);
				}

				else if (Char == '"')
				{
					// String constant: text up to the closing quote, with pending spaces emitted
					// before the string token.
					ParseChar(false, '"');
					string text = ParseCharUntil('"');
					ParseChar('"');
					MakeSpaces();
					_output.Push(new StringToken(Book, text));
				}
				else if (Char == '+')
				{
					// A unary sign here takes a whole expression as its operand; the sign token
					// waits on _unary until PopupOperations emits it.
					_unary.Push(new UnaryPlusToken(Book));
					ParseChar(false, '+');
					ParseExpression();
				}

				else if (Char == '-')
				{
					_unary.Push(new UnaryMinusToken(Book));
					ParseChar(false, '-');
					ParseExpression();
				}

				else if (Char == '#')
				{
					// An error literal such as #N/A! is read up to '!' and turned into an error
					// token.
					ParseChar(false, '#');
					var errorname = ParseName();
					ParseChar(false, '!');

					// #REF! followed by '=' starts a comparison with a reference-error token as
					// its left operand, parsed here directly.
					if (errorname.Equals("REF") && Char == '=')
					{
						_operandStackLen.Push(_output.Count);
						_output.Push(new ReferenceErrorToken(Book));
						ParseAdditiveArray(true, IsUnion);
						ParseAdditive();
						_operandStackLen.Pop();
					}
					else
					{
						var errorcode = XLCell.GetErrorCode(new Exception(errorname));
						_output.Push(new ErrorToken(Book, errorcode));
					}
				}

				else if (Char == '.')
				{
					// A leading decimal point reads as 0.digits, e.g. .5 becomes 0.5; a '.'
					// without digits adds no token.
					ParseChar('.');
					if (char.IsDigit(Char))
					{
						string str = "0." + ParseDigits();
						_output.Push(new NumberToken(Book, Convert.ToDouble(str, CultureInfo.InvariantCulture)));
					}
				}

				else if (char.IsDigit(Char))
				{
					// Read before the digits so that a minus sign directly in front can be folded
					// into the number.
					char previous = PreviousChar;
					string str = ParseDigits();
					// A decimal point makes a floating-point number token, parsed with the
					// invariant culture; 12. becomes 12.
					if (Char == '.')
					{
						ParseChar('.');
						if (char.IsDigit(Char))
						{
							str += "." + ParseDigits();
						}
						_output.Push(new NumberToken(Book, Convert.ToDouble(str, CultureInfo.InvariantCulture)));
					}
					else
					{
						// Digits followed by a letter, '_' or a quote are the start of a name, so
						// the position is rewound and the text parsed as a name.
						if ((Char == '_') || (Char == '\'') || IsFirstText(Char))
						{
							_position -= str.Length;
							ParseWorkbookFunction(false);
							return;
						}
						try
						{
							// Integers in the Int16 range become integer tokens; for example 32767
							// does, while 40000 overflows and becomes a number token.
							int value = Convert.ToInt16(str);
							// -5 written without a blank with a pending unary minus becomes one
							// negative number token and the unary token is dropped; - 5 keeps both
							// tokens.
							if ((previous == '-') && (_unary.Count > 0) && (_unary.Peek() is UnaryMinusToken))
							{
								_unary.Pop();
								_output.Push(new NumberToken(Book, -value));
							}
							else
							{
								_output.Push(new IntergerToken(Book, value));
							}
						}
						catch (OverflowException)
						{
							double value = Convert.ToDouble(str);
							if (previous == '-' && _unary.Count > 0 && _unary.Peek() is UnaryMinusToken)
							{
								_unary.Pop();
								value = -value;
							}
							_output.Push(new NumberToken(Book, value));
						}
					}
				}

				else if (Char == '{')
				{
					// Array constant: elements are read as raw text separated by ',' within a row
					// and ';' between rows.
					ParseChar('{');
					ArrayToken array1 = new ArrayToken(Book);

					while (true)
					{
						array1.Add(ParseCharUntil(',', ';', '}'));
						if (Char == ',')
						{
							ParseChar(',');
							// Columns grows for every comma and Rows for every semicolon in the
							// whole constant.
							array1.Columns++;
						}
						else if (Char == ';')
						{
							ParseChar(';');
							array1.Rows++;
						}
						else
						{
							break;
						}
					}
					ParseChar('}');
					_output.Push(array1);
				}
				else if (Char == '[')
				{
					// Bracketed external references throw NotSupportedException.
					throw new NotSupportedException();
				}
			}

			/// <summary>
			/// Inserts the token at the given depth from the bottom of _output by popping
			/// everything above it and pushing it back.
			/// </summary>
			private void InsertToken(int position, Token token)
			{
				Stack<Token> stacks = new Stack<Token>();
				while (_output.Count > position)
				{
					Token p = _output.Pop();
					stacks.Push(p);
				}
				_output.Push(token);
				while (stacks.Count > 0)
				{
					_output.Push(stacks.Pop());
				}
			}

			/// <summary>
			/// Closes the current operand before a binary operator: wraps its tokens if needed,
			/// flushes pending spaces and emits waiting unary signs after the operand.
			/// </summary>
			private void PopupOperations()
			{
				ProcessTokenClass(_operandStackLen.Peek());
				MakeSpaces();
				while (_unary.Count > 0)
				{
					_output.Push(_unary.Pop());
				}
			}

			private int ProcessTokenClass(int level)
			{
				return ProcessTokenClass(level, ParamClassType.Value);
			}

			/// <summary>
			/// Delegates to ToMemoryToken on _output from the given level.
			/// </summary>
			private int ProcessTokenClass(int level, ParamClassType paramClass)
			{
				return BiffFormula.ToMemoryToken(Book, _output, level, paramClass);
			}

			/// <summary>
			/// The right operand of '+' absorbs any following +, -, * and / before the addition
			/// token is merged.
			/// </summary>
			private void ParseAddidive()
			{
				ParseChar(false, '+');
				ParseFactor(false);
				ParseAdditive();
				MergeFunction(new AdditionToken(Book));
			}

			/// <summary>
			/// The right operand of '-' absorbs only following * and /, so a later + or - is
			/// handled by the caller's loop.
			/// </summary>
			private void ParseSubtraction()
			{
				ParseChar(false, '-');
				ParseFactor(false);
				MakeSpaces();
				while (Char == '*' || Char == '/')
				{
					if (Char == '*')
					{
						ParseMultiplication();
					}
					else
					{
						ParseDivision();
					}
				}
				MergeFunction(new SubtractionToken(Book));
			}

			/// <summary>
			/// Concatenation wraps the left side unless it is already a concatenation, then parses
			/// the right side as its own operand group.
			/// </summary>
			private void ParseConcatenation()
			{
				char previous = PreviousChar;
				ParseChar(false, '&');
				if (!(_output.Peek() is ConcatenationToken))
				{
					ProcessTokenClass(_operandStackLen.Peek());
					PopupOperations();
				}
				_operandStackLen.Push(_output.Count);
				// Read before the right side is parsed, since parsing changes the tokens IsUnion
				// checks.
				bool isUnion = IsUnion;
				if (isUnion && Char == ' ')
				{
					ParseChar(' ');
					AppendSpaces(SpacesType.Before);
				}
				ParseAdditive(isUnion);
				ProcessTokenClass(_operandStackLen.Peek());
				ParseAdditive();
				_operandStackLen.Pop();
				// A blank before '&' becomes a Before space unless a space attribute is already on
				// top.
				if (previous == ' ' && !(_output.Peek() is AttributeToken))
				{
					AppendSpaces(SpacesType.Before);
				}
				MergeFunction(new ConcatenationToken(Book));
			}

			private void ParseExponent()
			{
				ParseChar('^');
				ParseFactor(false);
				MergeFunction(new ExponentiationToken(Book));
			}

			private void ParseEquality()
			{
				ParseChar('=');
				ParseFactor(false);
				MergeFunction(new EqualToken(Book));
			}

			/// <summary>
			/// Places the percent token directly above the topmost constant, keeping the tokens
			/// above that constant after it; for 50% the stack [50] becomes [50, %].
			/// </summary>
			private void ParsePercent()
			{
				ParseChar('%');
				List<Token> args = new List<Token>();
				// Example: with a constant 5 followed by tokens X and Y, the result is 5, %, X, Y.
				while (!(_output.Peek() is ConstantToken))
				{
					if (_output.Count <= 1)
					{
						// The tokens taken off are put back as they were.
						for (int i = args.Count - 1; i >= 0; i--)
						{
							_output.Push(args[i]);
						}
						return;
					}
					args.Add(_output.Pop());
				}

				_output.Push(new PercentToken(Book));
				for (int i = args.Count - 1; i >= 0; i--)
				{
					_output.Push(args[i]);
				}
			}

			private void ParseLess()
			{
				ParseChar('<');
				ParseFactor(false);
				MergeFunction(new LessToken(Book));
			}

			private void ParseLessEqual()
			{
				ParseChar('<');
				ParseChar('=');
				ParseFactor(false);
				MergeFunction(new LessEqualToken(Book));
			}

			private void ParseGreater()
			{
				ParseChar('>');
				ParseFactor(false);
				MergeFunction(new GreaterToken(Book));
			}

			private void ParseGreaterEqual()
			{
				ParseChar('>');
				ParseChar('=');
				ParseFactor(false);
				MergeFunction(new GreaterEqualToken(Book));
			}

			/// <summary>
			/// Handles both &lt;&gt; and != as not-equal.
			/// </summary>
			private void ParseNotEqual()
			{
				ParseChar('!', '<');
				ParseChar('=', '>');
				ParseFactor(false);
				MergeFunction(new NotEqualToken(Book));
			}

			private void ParseAdditive(bool equality)
			{
				ParseAdditive(equality, IsUnion);
			}

			/// <summary>
			/// Parses one factor; with equality set, following operators are handled too. Inside
			/// parentheses a comma becomes a union operator.
			/// </summary>
			private void ParseAdditive(bool equality, bool isUnion)
			{
				ParseFactor(isUnion);
				if (equality)
				{
					if (!isUnion && _additive)
					{
						isUnion = true;
					}
					ParseAdditiveArray(true, isUnion);
				}
			}

			/// <summary>
			/// Loop that handles binary operators after an operand until a character ends the
			/// expression or equality is cleared. Arithmetic operators first close the pending
			/// operand through PopupOperations.
			/// </summary>
			private void ParseAdditiveArray(bool equality, bool isUnion)
			{
				while (true)
				{
					switch (Char)
					{
						case '*':
							PopupOperations();
							ParseMultiplication();
							isUnion = false;
							break;
						case '/':
							PopupOperations();
							ParseDivision();
							isUnion = false;
							break;
						case '+':
							PopupOperations();
							ParseAddidive();
							isUnion = false;
							break;
						case '-':
							PopupOperations();
							ParseSubtraction();
							isUnion = false;
							break;
						case '^':
							PopupOperations();
							ParseExponent();
							isUnion = false;
							break;
						case '&':
							ParseConcatenation();
							break;
						case '=':
							ParseEquality();
							break;
						case '%':
							ParsePercent();
							break;
						case '<':
							if (NextChar == '=')
							{
								ParseLessEqual();
							}
							else if (NextChar == '>')
							{
								ParseNotEqual();
							}
							else
							{
								ParseLess();
							}
							break;
						case '>':
							if (NextChar == '=')
							{
								ParseGreaterEqual();
							}
							else
							{
								ParseGreater();
							}
							break;
						// A '!' not followed by '=' ends the expression.
						case '!':
							if (NextChar == '=')
							{
								ParseNotEqual();
							}
							else
							{
								equality = false;
							}
							break;

						// A comma ends the expression unless it is a union, in which case the next
						// factor and its operators are merged under one union token.
						case ',':
							if (!isUnion)
							{
								equality = false;
							}
							else
							{
								ParseChar(false, ',');
								if (Char == ' ')
								{
									ParseChar(' ');
									AppendSpaces(SpacesType.Before);
								}
								int level = _output.Count;
								ParseFactor(true);
								do
								{
									ParseAdditiveArray(false, false);
								}
								while (Char == ' ');
								MergeFunction(new UnionToken(Book), level);
							}
							break;
						// A blank may be ignorable whitespace, a space attribute before an
						// operator, or an intersection operator between two references.
						case ' ':
							ParseChar(false, ' ');
							Token top = _output.Count > 0 ? _output.Peek() : null;

							// A second blank either grows the current space attribute or flushes
							// the pending spaces and starts a new pending Before space.
							if (Char == ' ')
							{
								ParseChar(' ');
								if (top is AttributeToken && ((AttributeToken)top).Options == TokenAttributes.Space)
								{
									AppendSpaces(SpacesType.Before);
								}
								else
								{
									if (_spacesType != (SpacesType)0xFF)
									{
										AppendSpaces(_spacesType);
									}
									_spacesType = SpacesType.Before;
								}
							}
							// Before an operator: space attributes grow, a name on top gets a
							// space attribute plus an intersection token, and an intersection on
							// top gets the space attribute beneath it.
							if (Char == '*' || Char == '/' || Char == '^' || Char == '&' || Char == '=' || Char == '%' || Char == '<' || Char == '>')
							{
								if (top is AttributeToken && ((AttributeToken)top).Options == TokenAttributes.Space)
								{
									AppendSpaces(SpacesType.Before);
									_spacesType = (SpacesType)0xFF;
								}
								else if (top is NameToken)
								{
									AppendSpaces(SpacesType.Before);
									_output.Push(new IntersectionToken(Book));
								}
								else if (top is IntersectionToken)
								{
									top = _output.Pop();
									AppendSpaces(SpacesType.Before);
									_output.Push(top);
								}
							}
							else
							{
								// A blank then '(' at the very start records a space before the
								// parenthesis; otherwise the parenthesised factor is intersected
								// with the previous operand.
								if (Char == '(')
								{
									if (_output.Count == 0)
									{
										_spacesType = SpacesType.BeforeOpenParen;
										ParseFactor(isUnion);
										continue;
									}
									ParseFactor(isUnion);
									_output.Push(new IntersectionToken(Book));
									continue;
								}
								// Blanks before ')', ',', '+' or '-' are only remembered as
								// pending spaces.
								if (Char == ')')
								{
									_spacesType = SpacesType.BeforeCloseParen;
								}
								else if (Char == ',' || Char == '+' || Char == '-')
								{
									_spacesType = SpacesType.Before;
								}
								else
								{
									// Before another operand, the blank becomes a space attribute;
									// the operand counts as an intersection only when the previous
									// token is a name, an intersection or parentheses.
									if (_output.Count == 0)
									{
										AppendSpaces(SpacesType.Before);
									}
									else if (_spacesType != (SpacesType)0xFF && _output.Count == 1)
									{
										InsertToken(0, new AttributeToken(Book, _spacesType, 1));
										_spacesType = (SpacesType)0xFF;
									}
									bool intersection = top is NameToken || top is IntersectionToken || top is ParenthesesToken;
									ParseFactor(true);
									if (intersection)
									{
										_output.Push(new IntersectionToken(Book));
									}
								}
							}
							break;
						// A colon turns the previous operand and the next factor into a range.
						case ':':
							ParseChar(':');
							ParseFactor(false);
							_output.Push(new RangeToken(Book));
							break;
						// Any other character ends the operator loop and returns control to the
						// caller.
						default:
							equality = false;
							break;
					}
					if (!equality)
					{
						break;
					}
				}
			}

			/// <summary>
			/// Parses a full expression, handling a leading unary sign and then any trailing
			/// additive operators.
			/// </summary>
			private void ParseExpression()
			{
				_operandStackLen.Push(_output.Count);
				// The first character is kept so that a leading sign's unary token is emitted
				// right after the first operand.
				char first = Char;
				switch (first)
				{
					case '+':
						ParseChar(false, '+');
						_unary.Push(new UnaryPlusToken(Book));
						break;
					case '-':
						ParseChar(false, '-');
						_unary.Push(new UnaryMinusToken(Book));
						break;
				}
				ParseAdditive(true);
				switch (first)
				{
					case '+':
					case '-':
						if (_unary.Count > 0)
						{
							PopupOperations();
						}
						break;
				}
				// Picks up any + - * / left after the first operand chain.
				ParseAdditive();
				_operandStackLen.Pop();
			}

			/// <summary>
			/// Flushes pending spaces, then consumes +, -, * and / in a loop until another
			/// character appears.
			/// </summary>
			private void ParseAdditive()
			{
				if (_spacesType != (SpacesType)0xFF)
				{
					AppendSpaces(_spacesType);
					_spacesType = (SpacesType)0xFF;
				}
				while (true)
				{
					switch (Char)
					{
						case '+':
							ParseAddidive();
							break;
						case '-':
							ParseSubtraction();
							break;
						case '*':
							ParseMultiplication();
							break;
						case '/':
							ParseDivision();
							break;
						default:
							return;
					}
				}
			}
		}
	}
}
