/*
 * Reads, rebuilds and renders spreadsheet cell formulas held as BIFF token streams. The reader
 * constructor decodes a FORMULA record's cached result, flags and tokens, then takes in a
 * following SHRFMLA, ARRAY or TABLE record when one comes next. Tokens live on a stack in reverse
 * Polish order. ToArray turns them back into bytes, ToString replays them into formula text, and
 * the nested Parser turns text into a token stack and gives each token an operand class. Shared
 * formulas keep their body in relative form and resolve it against SharedRow and SharedColumn
 * whenever text or bytes are needed.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.IO;
using C1.WPF.Excel.Tokens;

namespace C1.WPF.Excel
{
	/// <summary>
	/// One formula, owned by an XLSheet or a C1XLBook, with its cached result and, where present,
	/// the shared, array or table data attached to it.
	/// </summary>
	class BiffFormula
	{
		/// <summary>
		/// Bytes of the formula record's token block, starting with its two-byte length word. Data
		/// returns them only while no tokens exist.
		/// </summary>
		private byte[] _data;
		/// <summary>
		/// Body of a SHRFMLA or ARRAY record, or null. It is cleared when new text is parsed, so
		/// SharedData rebuilds it from _sharedTokens.
		/// </summary>
		private byte[] _sharedData;
		/// <summary>
		/// Book and Sheet are derived from this field. Any object other than a sheet or a book
		/// leaves both of them null.
		/// </summary>
		internal object _owner;
		private FormulaFlags _options;
		/// <summary>
		/// RPN stack: the last token parsed or pushed is on top, so ToArray lists the tokens from
		/// last to first.
		/// </summary>
		private Stack<Token> _tokens;
		/// <summary>
		/// Body tokens of a shared or array record, held in the relative form that SharedToReal
		/// resolves against SharedRow and SharedColumn.
		/// </summary>
		private Stack<Token> _sharedTokens;
		/// <summary>
		/// Range named by the shared, array or table record. It is null when no such record
		/// followed, which is how IsMainTable tells the main table cell apart.
		/// </summary>
		private AreaReference _sharedArea;
		/// <summary>
		/// Either the cached result (double, string, bool, error value or null) or the formula text
		/// given to the string constructor. GetText uses it only when it is a string.
		/// </summary>
		private object _value;

		internal BiffFormula(object owner)
		{
			_owner = owner;
		}

		/// <summary>
		/// Keeps the text unparsed. Tokens, IsShared or IsTable parse it later, once an owner
		/// supplies a book.
		/// </summary>
		internal BiffFormula(string formula)
		{
			_value = formula;
		}

		/// <summary>
		/// Reads in a fixed order: the result field, the flags, the token block, then any directly
		/// following SHRFMLA/ARRAY or TABLE record, and last a STRINGRESULT record for string
		/// results. Token parsing needs Book, so the owner is stored first through this(owner).
		/// </summary>
		internal BiffFormula(object owner, BiffReader br)
			: this(owner)
		{
			// The result field is read piece by piece: a type byte, a skipped byte, a value byte,
			// three skipped bytes and a closing 16-bit marker.
			byte type = br.ReadByte();
			br.ReadByte(); 
			byte alResult = br.ReadByte();
			br.ReadBytes(3);
			UInt16 result = br.ReadUInt16();
			// A marker other than 0xFFFF means the result field holds a number, so the reader
			// moves to offset 6 and reads it as a double.
			if (result != 0xFFFF)
			{
				br.Position = 6;
				_value = br.ReadDouble();
			}
			else
			{
				// Type 0x00 only marks a string result; its text is read from the STRINGRESULT
				// record at the end. An unlisted type leaves _value null.
				switch (type)
				{
					case 0x00: //string
						_value = "";
						break;
					case 0x01: //bool
						_value = (alResult != 0);
						break;
					case 0x02: //error value
						_value = XLCell.GetErrorValue(alResult);
						break;
					case 0x03: //empty
						_value = null;
						break;
				}
			}
			// reading flag
			Options = (FormulaFlags)br.ReadInt16();
			// Skips the four bytes that follow the flags and come before the token block.
			br.ReadInt32();
			// reading formula tokens
			int count = (int)(br.Size - br.Position);
			_data = br.ReadBytes(count);
			int length = (int)_data[0] + (int)_data[1] * (int)256;
			// The stream starts after the length word. When it holds more than length bytes, Parse
			// treats the rest as array constants and reads them after the tokens.
			using (MemoryStream ms = new MemoryStream(_data, 2, count - 2))
			{
				using (BinaryReader reader = new BinaryReader(ms))
				{
					_tokens = Parse(reader, this.Book, length);
				}
			}
			// reading shared formula tokens
			BiffCode code = br.PeekCode();
			if (code == BiffCode.SHRFMLA || code == BiffCode.ARRAY)
			{
				// Steps into the shared or array record and takes its whole body as _sharedData.
				br.Read();
				count = (int)(br.Size - br.Position);
				_sharedData = br.ReadBytes(count);
				using (MemoryStream ms = new MemoryStream(_sharedData, 0, count))
				{
					using (BinaryReader reader = new BinaryReader(ms))
					{
						int firstRow = reader.ReadUInt16();
						int lastRow = reader.ReadUInt16();
						int firstCol = reader.ReadByte();
						int lastCol = reader.ReadByte();
						_sharedArea = new AreaReference(new CellReference[] {
							new CellReference(firstRow, firstCol),
							new CellReference(lastRow, lastCol) });
						// An ARRAY record sets ArrayShared, which IsArray and GetSharedData check
						// later.
						if (code == BiffCode.ARRAY)
						{
							Options |= FormulaFlags.ArrayShared;
							reader.ReadUInt16();
							reader.ReadUInt16();
							reader.ReadByte();
							reader.ReadByte();
						}
						else
						{
							reader.ReadByte();
							reader.ReadByte();
						}
						length = reader.ReadUInt16();
						// Header size before the tokens: SHRFMLA has 4 row bytes, 2 column bytes,
						// 2 skipped bytes and the 2-byte length, which is 10. ARRAY skips 6 bytes
						// instead of 2, which gives 14.
						count = _sharedData.Length - ((code == BiffCode.ARRAY) ? 14 : 10);
						byte[] buff = reader.ReadBytes(count);
						_sharedTokens = Parse(buff, this.Book, length);
					}
				}
			}
			else if (code == BiffCode.TABLE)
			{
				// A TABLE record gives the range, a flag word, and two cells. Text later uses
				// these cells as the first and, with DT2D, second input cell.
				br.Read();
				int firstRow = br.ReadUInt16();
				int lastRow = br.ReadUInt16();
				int firstCol = br.ReadByte();
				int lastCol = br.ReadByte();
				_sharedArea = new AreaReference(new CellReference[] {
									new CellReference(firstRow, firstCol),
									new CellReference(lastRow, lastCol) });
				UInt16 flags = br.ReadUInt16();
				// Shifting the table flags into the upper 16 bits keeps them apart from the 16-bit
				// formula flags read above.
				Options |= (FormulaFlags)(flags << 16);
				InputRow = (int)br.ReadUInt16();
				InputColumn = (int)br.ReadUInt16();
				SharedRow = (int)br.ReadUInt16();
				SharedColumn = (int)br.ReadUInt16();
			}

		// The text of a string result is taken only when the next record is STRINGRESULT. That
		// record is read whatever its kind, and if it is not STRINGRESULT the empty string set
		// above stays.
		if(result == 0xFFFF && type == 0x00)
			{
				br.Read();
				if (br.Code == BiffCode.STRINGRESULT)
				{
					_value = br.ReadString();
				}
			}
		}

		#region Properties

		/// <summary>
		/// Serialises the current tokens when there are any, so edits to the tokens are reflected
		/// in the bytes.
		/// </summary>
		internal byte[] Data
		{
			get 
			{
				return (_tokens == null) ? _data : ToArray(_tokens);
			}
			set { _data = value; }
		}

		/// <summary>
		/// Rebuilt from the tokens when they exist; otherwise the raw record body is returned.
		/// </summary>
		internal byte[] SharedData
		{
			get
			{
				return (_sharedTokens == null) ? _sharedData : GetSharedData();
			}
			set { _sharedData = value; }
		}

		internal FormulaFlags Options
		{
			get { return _options; }
			set { _options = value; }
		}

		public object Value
		{
			get { return _value; }
			set { _value = value; }
		}

		/// <summary>
		/// Builds a SHRFMLA/ARRAY body: the area header (the end row and column repeat the start
		/// when the area holds one reference), then either the array fields or a zero word, then
		/// the token block from ToArray. Array formulas are first resolved to absolute references
		/// through SharedToReal.
		/// </summary>
		private byte[] GetSharedData()
		{
			byte[] buff;
			if ((_options & FormulaFlags.ArrayShared) != 0)
			{
				buff = ToArray(SharedToReal(_sharedTokens));
			}
			else
			{
				buff = ToArray(_sharedTokens);
			}
			CellReference[] cellReferences = _sharedArea.CellReferences;
			using (MemoryStream ms = new MemoryStream())
			{
				using (BinaryWriter writer = new BinaryWriter(ms))
				{
					writer.Write((ushort)cellReferences[0].Row);
					writer.Write((ushort)(cellReferences.Length > 1 ? cellReferences[1].Row : cellReferences[0].Row));
					writer.Write((byte)cellReferences[0].Column);
					writer.Write((byte)(cellReferences.Length > 1 ? cellReferences[1].Column : cellReferences[0].Column));
					if (IsArray)
					{
						// Writes the two lowest option bits, the first cell of the area and a 255
						// byte.
						writer.Write((ushort)(_options & (FormulaFlags)3));
						writer.Write((ushort)cellReferences[0].Row);
						writer.Write((byte)cellReferences[0].Column);
						writer.Write((byte)255);
					}
					else
					{
						writer.Write((ushort)0);
					}
					writer.Write(buff);
					writer.Flush();
					return ms.ToArray();
				}
			}

		}

		/// <summary>
		/// The text is taken from the first of these that applies: the formula's own shared tokens,
		/// a matching parent shared formula on the sheet, table text, then the plain tokens. Any
		/// exception while rendering yields an empty string. Without a book or tokens it falls back
		/// to the stored string.
		/// </summary>
		public string Text
		{
			get
			{
				if (Book != null && _tokens != null)
				{
					try
					{
						if (_sharedTokens != null)
						{
							return ToString(SharedToReal(_sharedTokens));
						}
						// A shared member holds a single ExpressionToken. Its parent is the sheet
						// formula whose own single ExpressionToken names the same row and column.
						if (IsShared && Sheet != null)
						{
							foreach (BiffFormula bf in Sheet._sharedFormulas)
							{
								if (IsSharedFormula(bf))
								{
									return ToString(SharedToReal(bf._sharedTokens));
								}
							}
							return string.Empty;
						}
						if (IsTable)
						{
							// The main table cell renders as TABLE(r1;r2). Without DT2D both parts
							// are the first input cell, e.g. TABLE(B1;B1).
							if (IsMainTable)
							{
								CellReference cr = new CellReference(InputRow, InputColumn);
								string r1 = cr.ToString(), r2 = r1;
								if ((Options & FormulaFlags.DT2D) != 0)
								{
									cr = new CellReference(SharedRow, SharedColumn);
									r2 = cr.ToString();
								}
								return string.Format("TABLE({0};{1})", r1, r2);
							}
							else
							{
								// Any other table cell holds one TableToken naming the main cell,
								// and it shows the text of that cell from the sheet's table
								// formulas.
								TableToken table = (TableToken)_tokens.Peek();
								int index = Sheet._tableFormulas.IndexOf(table.Row, table.Column);
								if (index >= 0)
								{
									return Sheet._tableFormulas[index].Text;
								}
								return string.Empty;
							}
						}
						return ToString(this._tokens);
					}
					catch (Exception)
					{
						return string.Empty;
					}
				}
				return GetText();
			}
			// Parses the text as a cell formula against the current owner. Clearing _sharedData
			// makes SharedData rebuild from tokens.
			set
			{
				_tokens = ToStack(this._owner, value, FormulaType.Cell);
				_sharedData = null;
			}
		}

		private string GetText()
		{
			return (!(_value is string)) ? string.Empty : (string)_value;
		}
		#endregion

		#region Internal properties
		/// <summary>
		/// Parses stored text that starts with "shared" (any case) on demand, then reports whether
		/// the stack is exactly one ExpressionToken.
		/// </summary>
		internal bool IsShared
		{
			get
			{
				if (Book != null && _tokens == null && GetText().ToLower().StartsWith("shared"))
				{
					_tokens = ToStack(this._owner, GetText(), FormulaType.Shared);
				}
				if (_tokens != null && _tokens.Count == 1 && _tokens.Peek() is ExpressionToken)
					return true;
				return false;
			}
		}

		internal bool IsArray
		{
			get
			{
				// True only with body tokens present, ArrayShared set and PartShared clear.
				return (_sharedTokens != null && (_options & FormulaFlags.PartShared) == 0 && (_options & FormulaFlags.ArrayShared) != 0);
			}
		}

		internal bool IsTable
		{
			get
			{
				// The same on-demand parsing as IsShared, for text starting with "table" and a
				// single TableToken.
				if (Book != null && _tokens == null && GetText().ToLower().StartsWith("table"))
				{
					_tokens = ToStack(this._owner, GetText(), FormulaType.Table);
				}
				if (_tokens != null && _tokens.Count == 1 && _tokens.Peek() is TableToken)
					return true;
				return false;
			}
		}

		internal bool IsMainTable
		{
			get
			{
				return IsTable && SharedArea != null;
			}
		}

		/// <summary>
		/// A shared member that also carries its own non-empty body tokens.
		/// </summary>
		internal bool IsParentShared
		{
			get
			{
				return IsShared && _sharedTokens != null && _sharedTokens.Count > 0;
			}
		}

		internal C1XLBook Book
		{
			get
			{
				if (_owner is C1XLBook)
					return (C1XLBook)_owner;
				if (_owner is XLSheet)
					return ((XLSheet)_owner).Book;
				return null;
			}
			set { _owner = value; }
		}

		internal XLSheet Sheet
		{
			get
			{
				return (!(_owner is XLSheet)) ? null : (XLSheet)_owner;
			}
			set { _owner = value; }
		}

		internal bool HasTokens
		{
			get { return _owner != null && _tokens != null; }
		}
		/// <summary>
		/// Parses the stored text through the Text setter on first access when an owner exists. The
		/// array is top-first; the setter pushes the array in its order, so its last element
		/// becomes the top.
		/// </summary>
		internal Token[] Tokens
		{
			get
			{
				if (_owner != null && _tokens == null && GetText().Length > 0)
				{
					Text = GetText();
				}
				return (_tokens == null) ? new Token[0] : _tokens.ToArray();
			}
			set { _tokens = (value != null) ? new Stack<Token>(value) : null; }
		}

		/// <summary>
		/// Returns top-first body tokens after RealToShared, or an empty array when none exist.
		/// </summary>
		internal Token[] SharedTokens
		{
			get
			{
				return (_sharedTokens == null) ? new Token[0] : RealToShared(_sharedTokens);
			}
			set { _sharedTokens = (value != null) ? new Stack<Token>(value) : null; }
		}
		

		internal AreaReference SharedArea
		{
			get { return _sharedArea; }
			set { _sharedArea = value; }
		}

		/// <summary>
		/// Filled from a TABLE record. SharedRow and SharedColumn also serve as the anchor cell for
		/// SharedToReal and RealToShared.
		/// </summary>
		internal int InputRow { get; set; }
		internal int InputColumn { get; set; }
		internal int SharedRow { get; set; }
		internal int SharedColumn { get; set; }
		internal BiffFormula Parent { get; set; }
		/// <summary>
		/// Position in the sheet's shared formula list, found through Parent when it is set and
		/// otherwise through SharedRow and SharedColumn. Without a sheet it is -1.
		/// </summary>
		internal int SharedIndex 
		{ 
			get 
			{
				if (Sheet != null && Parent != null)
					return Sheet._sharedFormulas.IndexOf(Parent);
				if (Sheet != null)
					return Sheet._sharedFormulas.IndexOf(SharedRow, SharedColumn);
				return -1; 
			} 
		}

		/// <summary>
		/// Body tokens resolved to absolute references and rendered; empty without a book or a
		/// body.
		/// </summary>
		internal string SharedText
		{
			get
			{
				if (Book != null)
					if (_sharedTokens != null)
						return ToString(SharedToReal(_sharedTokens));
				return string.Empty;
			}
		}
		#endregion

		/// <summary>
		/// Parses the text, converts references to relative form against SharedRow/SharedColumn and
		/// rebuilds the body. RealToShared returns a top-first array, so pushing from the last
		/// element to the first restores the stack order. Array and ReArray types also set
		/// ArrayShared.
		/// </summary>
		internal void SetSharedText(string formula, FormulaType type)
		{
			Token[] temp = RealToShared(ToStack(this._owner, formula, type));
			_sharedTokens = new Stack<Token>(temp.Length);
			if (type == FormulaType.Array || type == FormulaType.ReArray)
				_options |= FormulaFlags.ArrayShared;
			for (int i = temp.Length - 1; i >= 0; i--)
			{
				_sharedTokens.Push(temp[i]);
			}
			_sharedData = null;
		}

		/// <summary>
		/// True when both formulas belong to the same book and each holds a single ExpressionToken
		/// naming the same row and column.
		/// </summary>
		internal bool IsSharedFormula(BiffFormula bf)
		{
			if (bf.Book != Book)
			{
				return false;
			}
			if (_tokens == null || _tokens.Count != 1)
			{
				return false;
			}
			// Reading bf.Tokens may parse bf's stored text as a side effect.
			Token[] tokens = bf.Tokens;
			if (tokens == null || tokens.Length != 1)
			{
				return false;
			}
			ExpressionToken et1 = _tokens.Peek() as ExpressionToken;
			ExpressionToken et2 = tokens[0] as ExpressionToken;
			return (et1 != null && et2 != null && et1.Row == et2.Row && et1.Column == et2.Column);
		}

		private Token[] SharedToReal(Stack<Token> tokens)
		{
			return SharedToReal(tokens.ToArray());
		}

		/// <summary>
		/// Returns a new array in the same order in which each relative area or reference token is
		/// replaced by its absolute form for SharedRow/SharedColumn. Other tokens are placed in it
		/// as they are.
		/// </summary>
		private Token[] SharedToReal(Token[] tkns)
		{
			Token[] tokens = new Token[tkns.Length];
			for (int i = 0; i < tokens.Length; i++)
			{
				if (tkns[i] is AreaNToken)
				{
					tokens[i] = ((AreaNToken)tkns[i]).GetRealArea(SharedRow, SharedColumn);
				}
				else if (tkns[i] is ReferenceNToken)
				{
					tokens[i] = ((ReferenceNToken)tkns[i]).GetRealReference(SharedRow, SharedColumn);
				}
				else
				{
					tokens[i] = tkns[i];
				}
			}
			return tokens;
		}

		private Token[] RealToShared(Stack<Token> tokens)
		{
			return RealToShared(tokens.ToArray());
		}

		/// <summary>
		/// The reverse of SharedToReal: absolute area and reference tokens become relative to
		/// SharedRow/SharedColumn.
		/// </summary>
		private Token[] RealToShared(Token[] tkns)
		{
			Token[] tokens = new Token[tkns.Length];
			for (int i = 0; i < tokens.Length; i++)
			{
				if (tkns[i] is AreaToken)
				{
					tokens[i] = ((AreaToken)tkns[i]).GetSharedArea(SharedRow, SharedColumn);
				}
				else if (tkns[i] is ReferenceToken)
				{
					tokens[i] = ((ReferenceToken)tkns[i]).GetSharedReference(SharedRow, SharedColumn);
				}
				else
				{
					tokens[i] = tkns[i];
				}
			}
			return tokens;
		}

		/// <summary>
		/// Copies the formula for a new owner whose book is used to clone each token.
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
				// Thrown when the owner is neither a sheet nor a book, or when the sheet has no
				// book.
				throw new ArgumentException("owner");
			}
			BiffFormula bf = (BiffFormula)this.MemberwiseClone();
			bf._owner = owner;
            // A shared member is rebuilt as unparsed text rendered with the new owner, so it is
            // parsed again on demand.
            if (IsShared)
            {
                bf = new BiffFormula(bf.Text);
                bf._owner = owner;
            }
            else
            {
                if (_tokens != null)
                {
                    // Enumerating a stack yields top first; inserting each token at index 0 gives
                    // bottom-first order, and pushing in that order gives the copy the same stack
                    // order as the original.
                    List<Token> tkns = new List<Token>();
                    bf._tokens = new Stack<Token>();
                    foreach (Token token in _tokens)
                    {
                        tkns.Insert(0, token);
                    }
                    foreach (Token token in tkns)
                    {
                        bf._tokens.Push(token.Clone(book));
                    }
                }
            }
			return bf;
		}

		#region Static methods
		// parse the stack of tokens from byte array
		internal static Stack<Token> Parse(BinaryReader br, C1XLBook book, int parseLength)
		{
			// pos counts the bytes taken by tokens, and the loop ends once it reaches parseLength.
			int pos = 0;
			// variables for calculation array positions
			int cval = -1;
			// cval indexes the next expected case of a jump-table attribute and coff is the
			// position its offsets count from. -1 means no table is active.
			int coff = -1;
			AttributeToken at = null;

			Stack<Token> tokens = new Stack<Token>();
			// Bytes in the stream beyond the token block. A 20-byte stream with parseLength 14
			// leaves 6 bytes of array values.
			int pos0 = (int)(br.BaseStream.Length - parseLength);
			while (pos < parseLength)
			{
				Token token = Token.Create(br, book);
				if (token != null)
				{
					// setting up array positions
					if (token is AttributeToken && ((AttributeToken)token).Offsets != null)
					{
						// A jump table's offsets count from 4 bytes past the attribute's position.
						// Each token found at the current offset is added as a case, until Value +
						// 1 cases are collected.
						at = token as AttributeToken;
						coff = pos + 4;
						cval = 0;
					}
					else if (cval >= 0)
					{
						if (pos - coff == at.Offsets[cval])
						{
							at.Cases.Add(token);
							// we have an error here if,
							// for example, there are too many cases in choose formula
							if (cval < at.Value)
							{
								cval++;
							}
							else
							{
								cval = -1;
							}
						}
					}
					pos += token.Length;
					tokens.Push(token);
				}
			}
			if (pos0 > 0)
			{
				// Array constant values follow the whole token block in the order their
				// ArrayTokens appeared. ToArray lists them last-first, so inserting at index 0
				// restores stream order before ReadValues.
				List<ArrayToken> arrTokens = new List<ArrayToken>();
				foreach(Token t in tokens.ToArray())
				{
					if (t is ArrayToken)
						arrTokens.Insert(0, (ArrayToken)t);
				}
				foreach(ArrayToken at1 in arrTokens)
				{
					at1.ReadValues(br);
				}
			}
			return tokens;
		}

		/// <summary>
		/// Parses a whole byte buffer; any bytes past parseLength are read as array values.
		/// </summary>
		internal static Stack<Token> Parse(byte[] buffer, C1XLBook book, int parseLength)
		{
			using (MemoryStream ms = new MemoryStream(buffer, 0, buffer.Length))
			{
				using (BinaryReader br = new BinaryReader(ms))
				{
					return Parse(br, book, parseLength);
				}
			}
		}

		/// <summary>
		/// When the tokens above level outnumber what the top token covers (NumTokens + 1), they
		/// are lifted off, a MemoryFunctionToken with their total byte length is pushed with the
		/// given class, and they go back on top in their old order. Example: level 0, three tokens,
		/// top NumTokens 1: 1 &lt; 2, so a memory token spanning all three goes in at the bottom.
		/// Returns the new count.
		/// </summary>
		internal static int ToMemoryToken(C1XLBook book, Stack<Token> tokens, int level, ParamClassType paramClass)
		{
			if (tokens.Count - level <= 1)			// look for case of single item that is size > 255
				return tokens.Count;
			// stack in reverse order
			Token token = tokens.Peek();
			if (token.NumTokens < tokens.Count - level - 1 &&
				!(token is ParenthesesToken))		// bug #10331
			{
				int length = 0;
				Stack<Token> extraTokens = new Stack<Token>();
				while (tokens.Count > level)
				{
					Token t = tokens.Pop();
					length += t.Length;
					extraTokens.Push(t);
				}
				MemoryFunctionToken mft = new MemoryFunctionToken(book, length);
				tokens.Push(mft);
				tokens.Peek().ParamClass = paramClass;
				while (extraTokens.Count > 0)
				{
					tokens.Push(extraTokens.Pop());
				}
			}
			return tokens.Count;
		}

		internal static byte[] ToArray(Stack<Token> tokens)
		{
			return ToArray(tokens.ToArray());
		}

		/// <summary>
		/// Writes a zero placeholder, then the tokens in parse order, then seeks back to store the
		/// byte count of the token block (stream length minus 2). Array values go after the counted
		/// block, which is where Parse reads them. Tokens of 3 and 4 bytes give a length word of 7.
		/// </summary>
		internal static byte[] ToArray(Token[] tokens)
		{
			using (MemoryStream ms = new MemoryStream())
			{
				using (BinaryWriter bw = new BinaryWriter(ms))
				{
					bw.Write((ushort)0);
					Write(bw, tokens);
					bw.Flush();
					bw.Seek(0, SeekOrigin.Begin);
					bw.Write((ushort)(ms.Length - 2));
					// writing array values
					List<ArrayToken> arrTokens = new List<ArrayToken>();
					foreach (Token t in tokens)
					{
						if (t is ArrayToken)
							arrTokens.Insert(0, (ArrayToken)t);
					}
					if (arrTokens.Count > 0)
					{
						bw.Seek(0, SeekOrigin.End);
						foreach (ArrayToken at1 in arrTokens)
						{
							at1.WriteValues(bw);
						}
					}
					bw.Flush();
					return ms.ToArray();
				}
			}
		}

		internal static void Write(BinaryWriter bw, Stack<Token> tokens)
		{
			if (tokens != null)
				Write(bw, tokens.ToArray());
		}
		/// <summary>
		/// The array is top-first, so walking it from the end writes the earliest-parsed token
		/// first.
		/// </summary>
		internal static void Write(BinaryWriter bw, Token[] tokens)
		{
			if (tokens != null)
			{
				for (int i = tokens.Length; i > 0; i--)
				{
					Token token = (Token)tokens[i - 1];
					token.Write(bw);
				}
			}
		}

		/// <summary>
		/// Parses formula text into an RPN stack for the given formula type.
		/// </summary>
		internal static Stack<Token> ToStack(object owner, string formula, FormulaType type)
		{
			Parser parser = new Parser(owner, formula, type);
			return parser.Parse();
		}

		/// <summary>
		/// Total byte length of all tokens in the stack; a null stack gives 0.
		/// </summary>
		internal static int GetLength(Stack<Token> tokens)
		{
			int length = 0;
			if (tokens != null)
			{
				Token[] tkns = tokens.ToArray();
				for (int i = 0; i < tkns.Length; i++)
				{
					length += tkns[i].Length;
				}
			}
			return length;
		}

		/// <summary>
		/// Drops double quotes and everything between them: a"=5"b gives ab. An unclosed quote
		/// drops the rest of the text.
		/// </summary>
		internal static string ExcludeQuoted(string text)
		{
			bool isQuoted = false;
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < text.Length; i++)
			{
				if (text[i] == '"')
				{
					isQuoted = !isQuoted;
				}
				else
				{
					if (!isQuoted)
					{
						sb.Append(text[i]);
					}
				}
			}
			return sb.ToString();

		}
		/// <summary>
		/// An empty or null stack renders as "#NAME".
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
		/// Replays the tokens from the earliest (the end of the array) to the latest over a stack
		/// of strings. Operands push their text; operators pop their operands and push the combined
		/// text. Space attributes are held until the next operand, and OptimizedIf attributes wait
		/// on atstack for their IF. The string left on top is the result.
		/// </summary>
		internal static string ToString(Token[] tkns)
		{
			if (tkns == null || tkns.Length == 0)
			{
				return "#NAME";
			}
			int count = 0;
			SpacesType spacesType = SpacesType.Before;
			Stack<string> stack = new Stack<string>();
			Stack<AttributeToken> atstack = new Stack<AttributeToken>();
			for (int i = tkns.Length; i > 0; i--)
			{
				string result = null;
				Token token = tkns[i - 1];
				if (token is OperationToken && i > 0)
				{
					if (token is AttributeToken && ((AttributeToken)token).Options == TokenAttributes.OptimizedIf)
					{
						atstack.Push((AttributeToken)token);
					}
					else if (token is AttributeToken && ((AttributeToken)token).Options == TokenAttributes.Space)
					{
						spacesType = ((AttributeToken)token).SpacesType;
						count = ((AttributeToken)token).Spaces;
					}
					else
					{
						OperationToken ot = (OperationToken)token;
						// A negative OperandCount means the operator takes everything on the
						// stack; otherwise it takes at most what is there.
						int operandNumber = (ot.OperandCount < 0) ? stack.Count : Math.Min(ot.OperandCount, stack.Count);
						// excluding characters in formula in strings like "=5"
						// in COUNTIF, SUMIF etc.
						if (ot.OperandCount >= 9 && operandNumber > 0)
						{
							string[] tempOperands = stack.ToArray();
							if (atstack.Count > 0)
							{
								operandNumber = Math.Max(1, operandNumber - atstack.Peek().OperandCount);
							}
							//there's a bug in excel treating the "GOTO" tags
							if (i - 1 > 0 && tkns[i - 2] is BinaryToken) operandNumber--;
							for (int k = 0; k < operandNumber; k++)
							{
								string op = ExcludeQuoted(tempOperands[k]);
								if (op.IndexOf('=') != -1 || op.StartsWith("GOTO"))
								{
									operandNumber = Math.Max(1, k);
									break;
								}
							}
						}
						string[] operands = new string[operandNumber];
						for (int j = 0; j < operandNumber; j++)
						{
							string op = stack.Pop();
							// Only the last operand popped, which is the leftmost, receives the
							// pending spaces. For a binary operator, Before spaces go after that
							// operand, so they appear before the operator.
							if (spacesType != SpacesType.None && count > 0 && j == operandNumber - 1)
							{
								switch (spacesType)
								{
									case SpacesType.Before:
										if (token is BinaryToken)
											op = op + new string(' ', count);
										else
											op = new string(' ', count) + op;
										count = 0;
										break;
									case SpacesType.AfterEquality:
										op = op + new string(' ', count);
										count = 0;
										break;
									case SpacesType.CrBefore:
										op = Environment.NewLine + op;
										count = 0;
										break;
								}
							}
							// Filling the array from its end puts the operands back in
							// left-to-right order.
							operands[operandNumber - j - 1] = op;
						}
						// A special function paired with a waiting OptimizedIf attribute is
						// rendered by that attribute, which wraps the function's own text.
						if (token is FunctionToken && ((FunctionToken)token).IsSpecial && atstack.Count > 0)
						{
							// collapse case
							result = atstack.Peek().ToFormula(
								new string[] { ((OperationToken)token).ToFormula(operands) });
							atstack.Pop();
						}
						else if (token is ParenthesesToken && count > 0)
						{
							// bug #9392
							switch (spacesType)
							{
								case SpacesType.BeforeCloseParen:
									if (operands.Length > 0)
									{
										operands[0] += new string(' ', count);
									}
									result = ((ParenthesesToken)token).ToFormula(operands);
									break;
								case SpacesType.BeforeOpenParen:
									result = new string(' ', count) + ((ParenthesesToken)token).ToFormula(operands);
									break;
								case SpacesType.CrBeforeCloseParen:
									if (operands.Length > 0)
									{
										operands[0] += System.Environment.NewLine;
									}
									result = ((ParenthesesToken)token).ToFormula(operands);
									break;
								case SpacesType.CrBeforeOpenParen:
									result = System.Environment.NewLine + ((ParenthesesToken)token).ToFormula(operands);
									break;
							}
							count = 0;
						}
						else
						{
							result = ((OperationToken)token).ToFormula(operands);
						}
						// Empty results are not pushed, so they take no operand slot.
						if (!string.IsNullOrEmpty(result))
						{
							stack.Push(result);
						}
					}
				}
				else
				{
					string text;
					if (token is MemoryFunctionToken)
					{
						int length = ((MemoryFunctionToken)token).ExpressionLength;
						List<Token> tokens = new List<Token>();
						while (length > 0)
						{
							i--;
							if (i <= 0)
								break;
							length -= tkns[i - 1].Length;
							tokens.Insert(0, tkns[i - 1]);
						}
						text = ToString(tokens.ToArray());
					}
					else
					{
						text = token.ToString();
					}
					if (count > 0)
					{
						switch (spacesType)
						{
							case SpacesType.Before:
								text = new string(' ', count) + text;
								break;
							case SpacesType.CrBefore:
								text = Environment.NewLine + text;
								break;
							case SpacesType.AfterEquality:
								text += new string(' ', count);
								break;
							default:
								text = new string(' ', count) + text;
								break;
						}
						count = 0;
					}
					// An empty text is dropped only when the stack is still empty.
					if (stack.Count > 0 || text != string.Empty)
					{
						stack.Push(text);
					}
				}
			}
			return stack.Pop();
		}
		#endregion

		#region Parser
		/// <summary>
		/// Recursive-descent parser that emits tokens in RPN order onto _tokens. Binary operators
		/// parse their right operand and then push themselves, and the token count at each nesting
		/// start is recorded so operators can claim the tokens since then as children.
		/// </summary>
		private class Parser
		{
			#region Fields
			private object _owner;
			Stack<Token> _tokens;
			/// <summary>
			/// Unary plus and minus tokens wait here until their operand is complete; OutsideTokens
			/// then pushes them after it.
			/// </summary>
			Stack<Token> _outsides;
			/// <summary>
			/// For each open function call, the token counts at which its arguments began. IF and
			/// CHOOSE use them to split the branches.
			/// </summary>
			Stack<List<int>> _args;
			Stack<ParamClassType> _params;
			/// <summary>
			/// Token count at the start of each open expression or argument.
			/// </summary>
			Stack<int> _levels;
			string _text;
			int _position;
			/// <summary>
			/// Pending space attribute type; (SpacesType)0xFF means none.
			/// </summary>
			SpacesType _space;
			NameToken _arrayToken;
			FormulaType _type;
			/// <summary>
			/// True while inside parentheses, where FactorWithTerm lets a comma act as union.
			/// </summary>
			bool _expression;
			#endregion

			public Parser(object owner, string formula, FormulaType type)
			{
				_params = new Stack<ParamClassType>();
				_args = new Stack<List<int>>();
				_outsides = new Stack<Token>();
				_tokens = new Stack<Token>();
				_levels = new Stack<int>();
				// Trims spaces and '=' from both ends: "= A1+1 " becomes "A1+1".
				_text = formula.Trim(new char[] { ' ', '=' });
				_space = (SpacesType)0xFF;
				_owner = owner;
				_type = type;
			}

			#region Properties
			char Char
			{
				// Returns '\0' past the end, which stops every scanning loop at the end of the
				// text.
				get { return (_position < _text.Length) ? _text[_position] : '\x0'; }
			}
			char NextChar
			{
				get { return ((_position + 1) < _text.Length) ? _text[_position + 1] : '\x0'; }
			}
			char PreviousChar
			{
				get { return (_position <= 0 || _position > _text.Length) ? '\x0' : _text[_position - 1]; }
			}
			/// <summary>
			/// Decides whether a comma joins references rather than separating arguments: after a
			/// pending or pushed unary minus, after a union, and always for named-range formulas.
			/// </summary>
			bool IsUnion
			{
				get
				{
					if (_tokens.Count == 0 && _outsides.Count > 0
						&& _outsides.Peek() is UnaryMinusToken)
					{
						return true;
					}
					if (_tokens.Count > 0 && _tokens.Peek() is IntersectionToken
						&& _outsides.Count > 0 && _outsides.Peek() is UnaryMinusToken)
					{
						return true;
					}
					if (_tokens.Count > 0 && _tokens.Peek() is UnaryMinusToken)
					{
						return true;
					}
					if (_tokens.Count > 0 && _tokens.Peek() is UnionToken)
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
				get
				{
					return _text;
				}
			}
			public C1XLBook Book
			{
				get { return (this._owner is XLSheet) ? this.Sheet.Book : _owner as C1XLBook; }
			}
			public XLSheet Sheet
			{
				get { return _owner as XLSheet; }
			}
			#endregion

			/// <summary>
			/// Expression consumes the text, then Transform sets operand classes from the top token
			/// down. The root operation ends on top.
			/// </summary>
			public Stack<Token> Parse()
			{
				_tokens.Clear();
				SkipWhite();
				Expression();
				Transform();
				return _tokens;
			}

			#region Transformation
			/// <summary>
			/// True for an attribute whose options include the Sum bit.
			/// </summary>
			static bool IsSingleSum(Token token)
			{
				return token is AttributeToken && ((byte)((AttributeToken)token).Options & (byte)TokenAttributes.Sum) != 0;
			}

			/// <summary>
			/// A function counts as simple when it returns Value and every checked parameter class
			/// is Value. At least the first parameter is checked, even for a function taking none.
			/// </summary>
			static bool IsSimpleValueFunction(Token token)
			{
				if (token is FunctionToken)
				{
					FunctionToken ft = (FunctionToken)token;
					FuncItem item = ft.Item;
					if (item.ReturnClass != ParamClassType.Value)
						return false;
					for (int i = Math.Max(1, item.ArgumentCount), j = 0; j < i; j++)
					{
						if (item.ParamClasses != null && item.ParamClasses[j] != ParamClassType.Value)
							return false;
					}
					return true;
				}
				return false;
			}


			/// <summary>
			/// A wanted Value becomes Array when arrays are forced. A wanted Array always gives
			/// Array. A wanted Ref is kept only when arrays are not forced, and the current class
			/// is kept otherwise. Any other wanted class leaves the current class as it is.
			/// </summary>
			private ParamClassType Transform(ParamClassType currentOperandClass,
				ParamClassType desiredOperandClass,
				bool callerForceArrayFlag)
			{
				ParamClassType ret;
				switch (desiredOperandClass)
				{
					case ParamClassType.Value:
						ret = (callerForceArrayFlag)?ParamClassType.Array : currentOperandClass;
						break;
					case ParamClassType.Array:
						ret = ParamClassType.Array;
						break;
					case ParamClassType.Ref:
						ret = (callerForceArrayFlag)?currentOperandClass : ParamClassType.Ref;
						break;
					default:
						ret = currentOperandClass;
						break;
				}
				return ret;

			}
			private void Transform()
			{
				// The root's wanted class follows the formula type: cells, shared and table
				// formulas want Value, array formulas want Array, and named ranges and validation
				// want Ref.
				ParamClassType paramClass = ParamClassType.None;
				switch (_type)
				{
					case FormulaType.Cell:
					case FormulaType.Shared:
					case FormulaType.Table:
						paramClass = ParamClassType.Value;
						break;
					case FormulaType.Array:
					case FormulaType.ReArray:
						paramClass = ParamClassType.Array;
						break;
					case FormulaType.NamedRange:
					case FormulaType.DataValidation:
						paramClass = ParamClassType.Ref;
						break;
				}
				Token token = _tokens.Peek();
				Transform(token, paramClass, false);
				// ReArray then forces the root, and any reference children of it, back to Value.
				if (_type == FormulaType.ReArray)
				{
					token.ParamClass = ParamClassType.Value;
					for (int i = 0; i < token.Children.Count; i++)
					{
						if (token.Children[i] is ReferenceToken)
							token.Children[i].ParamClass = ParamClassType.Value;
					}
				}
			}

			private void Transform(Token token, 
				ParamClassType desiredOperandClass,
				bool callerForceArrayFlag)
			{
				List<Token> children = token.Children;
				// A simple value function passes the wanted class down unchanged and forces its
				// arguments to Array when Array is wanted.
				if (IsSimpleValueFunction(token))
				{
					bool flag = (desiredOperandClass == ParamClassType.Array);
					for (int i = 0; i < children.Count; i++)
					{
						Transform(children[i], desiredOperandClass, flag);
					}
					if (callerForceArrayFlag || desiredOperandClass == ParamClassType.Array)
						token.ParamClass = ParamClassType.Array;
					else
						token.ParamClass = ParamClassType.Value;
				}
				else if (token is BinaryToken || token is ControlToken ||
					token is MemoryFunctionToken || token is MemoryAreaToken)
				{
					// Operators and memory tokens ask their children for Value instead of Ref.
					// Once a child comes out as Array, the later siblings are forced to Array too.
					ParamClassType pct = (desiredOperandClass == ParamClassType.Ref)?
						ParamClassType.Value:
						desiredOperandClass;
					for (int i = 0; i < children.Count; i++)
					{
						Transform(children[i], pct, callerForceArrayFlag);
						if (children[i].ParamClass == ParamClassType.Array)
							callerForceArrayFlag = true;
					}
				}
				else if (token is FunctionToken &&
					!((FunctionToken)token).IsExternal &&
						!((FunctionToken)token).IsIndirect)
				{
					FunctionToken ft = (FunctionToken)token;
					// OFFSET whose last child is INDIRECT keeps the classes it was parsed with.
					if(ft.IsOffset && children.Count>0 && children[children.Count-1] is FunctionToken 
							&& ((FunctionToken)children[children.Count-1]).IsIndirect)
						return;
					Transform((FunctionToken)token, children, desiredOperandClass, callerForceArrayFlag);
				}
				else
				{
					// Base tokens keep their class; other leaf tokens are mapped by the class rule
					// above.
					if (!token.IsBaseToken)
					{
						token.ParamClass = Transform(token.ParamClass, desiredOperandClass, callerForceArrayFlag);
					}
				}
			}

			/// <summary>
			/// Picks the function's own class from its return class, the wanted class and whether
			/// the caller forces arrays. isArrayFlag then decides whether the arguments are forced
			/// to Array. For example, a Value-returning function under forced arrays becomes Array
			/// and forces its arguments as well.
			/// </summary>
			private void Transform(FunctionToken afp, List<Token> children, 
				ParamClassType desiredOperandClass,
				bool callerForceArrayFlag)
			{
				bool isArrayFlag = false;
				ParamClassType functionReturnClass = afp.Item.ReturnClass;
				if (callerForceArrayFlag)
				{
					switch (functionReturnClass)
					{
						case ParamClassType.Value:
							afp.ParamClass = ParamClassType.Array;
							isArrayFlag = true;
							break;
						case ParamClassType.Ref:
							if(desiredOperandClass == ParamClassType.Ref)
								afp.ParamClass = ParamClassType.Ref;
							else if(!afp.IsSpecial && !afp.IsIndirect && !afp.IsOffset)
								afp.ParamClass = ParamClassType.Array;
							isArrayFlag = (afp.IsSpecial || afp.IsIndirect || afp.IsOffset);
							break;
						case ParamClassType.Array:
							afp.ParamClass = ParamClassType.Array;
							isArrayFlag = true;
							break;
					}

				}
				else
				{
					if (functionReturnClass == desiredOperandClass)
					{
						isArrayFlag = false;
						afp.ParamClass = functionReturnClass;
					}
					else
					{
						switch (desiredOperandClass)
						{
							case ParamClassType.Value:
								afp.ParamClass = ParamClassType.Value;
								isArrayFlag = false;
								break;
							case ParamClassType.Array:
								switch (functionReturnClass)
								{
									case ParamClassType.Ref:
										afp.ParamClass = ParamClassType.Ref;
										break;
									case ParamClassType.Value:
										afp.ParamClass = ParamClassType.Array;
										break;
								}
								isArrayFlag = afp.IsSpecial || afp.IsIndirect || 
									afp.IsOffset || (functionReturnClass == ParamClassType.Value);
								break;
							case ParamClassType.Ref:
								switch (functionReturnClass)
								{
									case ParamClassType.Value:
									case ParamClassType.Array:
										afp.ParamClass = functionReturnClass;
										break;
								}
								isArrayFlag = false;
								break;
						}
					}
				}
				// Array.Count != FunctionParam.Count, possibly Array.Count << FunctionParam.Count
				for (int i = 0; i < children.Count; i++)
				{
					// Each argument gets its declared parameter class; arguments beyond the
					// declared list reuse the first one.
					Token operand = children[i];
					ParamClassType[] pcs = afp.Item.ParamClasses;
					ParamClassType pc = (i < pcs.Length) ? pcs[i] : pcs[0];
					Transform(operand, pc, isArrayFlag);
				}
			}
			#endregion

			/// <summary>
			/// Searches the list and, recursively, the children of every token in it.
			/// </summary>
			static bool ContainsChild(List<Token> list, Token child)
			{
				if (list.Contains(child))
					return true;
				foreach (Token t1 in list)
				{
					if (ContainsChild(t1.Children, child))
						return true;
				}
				return false;
			}

			/// <summary>
			/// Adds child only when it is not already somewhere in the tree, and returns whether it
			/// was added.
			/// </summary>
			static bool AddChild(List<Token> list, Token child)
			{
				if (ContainsChild(list, child))
					return false;
				list.Add(child);
				return true;
			}

			void PushWithChildren(Token token)
			{
				int level = _levels.Peek();
				PushWithChildren(token, level);
			}


			void PushWithChildren(Token token, int level)
			{
				// ToArray is top-first, so the tokens pushed since level become the children,
				// newest first. With level 1 and tokens A, B, C (C on top), C and B become the
				// children.
				List<Token> children = new List<Token>(_tokens.ToArray());
				int count = children.Count - level;
				for (int i = 0; i < count; i++)
				{
					AddChild(token.Children, children[i]);
				}
				_tokens.Push(token);
			}

			void PushSpaceIfNeed()
			{
				if (_space != (SpacesType)0xFF)
				{
					PushSpace(_space);
					_space = (SpacesType)0xFF;
				}
			}

			void PushSpace(SpacesType spacesType)
			{
				PushSpace(spacesType, 1);
			}
			/// <summary>
			/// A space of the same kind directly after a space attribute merges into it, so two
			/// spaces in a row give one attribute with Spaces 2.
			/// </summary>
			void PushSpace(SpacesType spacesType, int count)
			{
				AttributeToken at = (_tokens.Count > 0) ? _tokens.Peek() as AttributeToken : null;
				if (at != null && at.Options == TokenAttributes.Space && at.SpacesType == spacesType)
				{
					at.Spaces += count;
				}
				else
				{
					_tokens.Push(new AttributeToken(Book, spacesType, count));
				}
			}

			void SkipWhite()
			{
				while (Char == ' ' || Char == '\t') 
					_position++;
			}
			void Next()
			{
				_position++;
			}
			void Next(bool skipWhite)
			{
				_position++;
				if (skipWhite)
					SkipWhite();
			}

			/// <summary>
			/// The characters are not compared; they only name what the caller expects. This
			/// overload skips whitespace after stepping.
			/// </summary>
			void Next(params char[] chs)
			{
				Next(true, chs);
			}
			void Next(bool skipWhite, params char[] chs)
			{
				Next(skipWhite);
			}

			string GetName()
			{
				return GetName(true);
			}
			/// <summary>
			/// Reads name characters, digits and dots, e.g. "Sheet1" or "A1", stopping at the first
			/// other character.
			/// </summary>
			string GetName(bool skipWhite)
			{
				StringBuilder sb = new StringBuilder();
				while (IsExNameChar(Char))
				{
					sb.Append(Char);
					Next();
				}
				if (skipWhite)
					SkipWhite();
				return sb.ToString();
			}

			/// <summary>
			/// Letters, any character above 127, '$' and '_' can start a name.
			/// </summary>
			static bool IsNameChar(char ch)
			{
				if (char.IsLetter(ch))
					return true;
				if (ch > 127)
					return true;
				switch (ch)
				{
					case '$':
					case '_':
						return true;
				}
				return false;
			}

			static bool IsExNameChar(char ch)
			{
				if (IsNameChar(ch))
					return true;
				if (char.IsDigit(ch))
					return true;
				if (ch > 255)
					return true;
				switch (ch)
				{
					case '.':
					case '_':
						return true;
				}
				return false;
			}

			/// <summary>
			/// Characters allowed in bare error text such as "N/A" or "DIV/0": name characters plus
			/// space, ',', ':', ';', '/' and '\'.
			/// </summary>
			static bool IsTextChar(char ch)
			{
				if (IsNameChar(ch))
					return true;
				switch (ch)
				{
					case ' ':
					case ',':
					case ':':
					case ';':
					case '/':
					case '\\':
						return true;
				}
				return false;
			}
			string GetText()
			{
				StringBuilder sb = new StringBuilder();
				while (IsTextChar(Char))
				{
					sb.Append(Char);
					Next();
				}
				SkipWhite();
				return sb.ToString();
			}

			/// <summary>
			/// Stops at an end character unless it is doubled, and keeps both characters of a
			/// doubled pair. For "It''s'" with end '\'' it returns It''s and stops before the last
			/// quote.
			/// </summary>
			string GetText(params char[] ends)
			{
				StringBuilder sb = new StringBuilder();
				while (Char != '\x0')
				{
					bool exit = false;
					foreach (char c in ends)
					{
						if (Char == c && c != NextChar)
						{
							if (sb.Length == 0 || c != PreviousChar)
							{
								exit = true;
								break;
							}
						}
					}
					if (exit) break;
					sb.Append(Char);
					Next();
				}
				SkipWhite();
				return sb.ToString();
			}

			string GetNumber()
			{
				StringBuilder sb = new StringBuilder();
				while (char.IsDigit(Char))
				{
					sb.Append(Char);
					Next();
				}
				SkipWhite();
				return sb.ToString();
			}

			/// <summary>
			/// Records where each argument starts and parses it. A separator right after another
			/// pushes a MissingArgumentToken, so f(1,,2) counts 3 arguments and f() counts 0.
			/// </summary>
			int GetArguments()
			{
				int argcount = 0;
				_levels.Push(_tokens.Count);
				if (Char != ')')         // If arglist is empty we're done
				{
					_args.Peek().Add(_tokens.Count);
					Expression();
					++argcount;
				}
				while (Char == ',' || Char == ';')
			   {
					_args.Peek().Add(_tokens.Count);
					Next(true);
					_levels.Push(_tokens.Count);
					if (Char == ',' || Char == ';')
					{
						_tokens.Push(new MissingArgumentToken(Book));
						_levels.Pop();
						++argcount;
					}
					else
					{
						Expression();
						_levels.Pop();
						++argcount;
					}
				}
				_levels.Pop();
				return argcount;
			}

			void Function(string name)
			{
				// reading parameter class
				ParamClassType pc = ParamClassType.None;
				// The class of the first declared parameter is pushed for the call; unknown names
				// use None.
				FuncItemType fit = FunctionToken.LookupIndex(name);
				if (fit != FuncItemType.UNKNOWN)
				{
					FuncItem fi = FunctionToken.GetItem(fit);
					if (fi.ParamClasses != null && fi.ParamClasses.Length > 0)
					{
						pc = fi.ParamClasses[0];
					}
				}
				// A space pending before the function name is emitted just before the function
				// token, not before its arguments.
				SpacesType st = (SpacesType)0xFF;
				if (_space != (SpacesType)0xFF)
				{
					st = _space;
					_space = (SpacesType)0xFF;
				}

				_args.Push(new List<int>());
				_params.Push(pc);
				int level = _tokens.Count;
				Next('(');
				int count = GetArguments();
				Next(')');
				Token ft = GetFunction(name, count, level);
				if (st != (SpacesType)0xFF)
					PushSpace(st);
				_tokens.Push(ft);
				_params.Pop();
				_args.Pop();
			}

			/// <summary>
			/// IF and CHOOSE are rebuilt with jump attributes, GOTO becomes an attribute, and SUM
			/// with one operand becomes a Sum attribute. Other names become fixed or variable-count
			/// function tokens.
			/// </summary>
			Token GetFunction(string name, int count, int level)
			{
				int icount = _tokens.Count - level;
				int pos = 0;
				switch (name.ToUpper())
				{
					case "IF":
						return GetOptimizedIf(count);
					case "CHOOSE":
						return GetOptimizedChoose(count);
					case "GOTO":
						return new AttributeToken(Book, TokenAttributes.Goto, 0);
					case "SUM":
						// Top-level operands are counted by skipping each operand's NumTokens.
						// Only a single operand turns SUM into the Sum attribute, which keeps that
						// operand as its child.
						if (count <= 2)
						{
							Token[] temp = _tokens.ToArray();
							AttributeToken at = new AttributeToken(Book, TokenAttributes.Sum, 0);
							for (int i = 0; i < icount; )
							{
								AddChild(at.Children, temp[i]);
								i += temp[i].NumTokens;
								pos++;
								i++;
							}
							if (pos == 1)
								return at;
						}
						break;
					case " ":
						return new AttributeToken(Book, SpacesType.None, 1);
				}
				FuncItemType fit = FunctionToken.LookupIndex(name);
				FunctionToken token;
				FuncItem fi;
				if (fit != FuncItemType.UNKNOWN)
				{
					fi = FunctionToken.GetItem(fit);
					// function have fixed params count
					if (fi.Fixed)
						token = new FunctionFixedToken(Book, name);
					else
						token = new FunctionVariableToken(Book, name, count);
				}
				else
				{
					// An unknown name becomes EXTERNAL with one extra argument. The name is added
					// to the book's external names with "#REF!", and an ExternalNameToken for it
					// is inserted below the arguments.
					fit = FuncItemType.EXTERNAL;
					fi = FunctionToken.GetItem(fit);
					token = new FunctionVariableToken(Book, "EXTERNAL", count + 1);
					int extNamesLength = Book._extNames.Count;
					Book._extNames.Add(new BiffExtName(Book, name, "#REF!"));
					int sheetNumber = (Sheet != null) ? Book.Sheets.IndexOf(Sheet) : 0;
					NameToken et = new ExternalNameToken(Book, sheetNumber, extNamesLength);
					InsertToken(level, et);
				}
				Token[] tkns = _tokens.ToArray();
				ParamClassType pc = fi.ReturnClass;
				int areaCount = 0;
				// Walks the argument tokens newest first, skipping each operand's nested tokens
				// through NumTokens, and counts the areas.
				for (int i = 0; i < icount; i++)
				{
					token.Children.Add(tkns[i]);
					if (tkns[i] is AreaToken)
					{
						areaCount++;
					}
					i += tkns[i].NumTokens;
					pos++;
				}
				token.ParamClass = pc;
				// A Value function with more than one area argument takes those areas as Ref.
				if (areaCount > 1)
				{
					if (token.ParamClass == ParamClassType.Value)
					{
						foreach (Token child in token.Children)
						{
							if (child is AreaToken)
								child.ParamClass = ParamClassType.Ref;
						}
					}
				}
				if (_tokens.Count > 0 && _arrayToken != null && _tokens.Peek() is NameToken
					&& _arrayToken.Index == ((NameToken)_tokens.Peek()).Index)
				{
					token.ParamClass = ParamClassType.Array;
				}
				return token;
			}

			/// <summary>
			/// Pops every token since the first argument, newest first, and puts each back followed
			/// by an attribute. Value-argument tokens get a Goto whose jump grows by 4 per Goto
			/// already placed, and the index tokens get the shared OptimizedChoose attribute. ends
			/// records the running byte position of each.
			/// </summary>
			Token GetOptimizedChoose(int count)
			{
				List<int> args = _args.Peek();
				Stack<Token> atstack = new Stack<Token>();
				int icount = _tokens.Count - args[0];
				int pos = icount - args[1] + args[0];
				List<int> ends = new List<int>();
				int loc = 0;
				FunctionVariableToken token = new FunctionVariableToken(Book, "CHOOSE", count);
				AttributeToken atoptimized = new AttributeToken(Book, TokenAttributes.OptimizedChoose, count - 1);

				//possibly ends.Count << Count (skipping empty)
				// 1st pass
				for (int i = 0; i < icount; i++)
				{
					Token operand = _tokens.Pop();
					AddChild(token.Children, operand);
					if (i < pos)
					{
						atstack.Push(new AttributeToken(Book, TokenAttributes.Goto, loc + 3));
						loc += 4;
					}
					else
					{
						atstack.Push(atoptimized);
						loc += atoptimized.Length;
					}
					ends.Add(loc);
					loc += operand.Length;
					atstack.Push(operand);
					foreach (Token t in operand.Children)
					{
						loc += t.Length;
						atstack.Push(operand);
					}
				}
				// 2nd pass
				if (ends.Count > 0)
				{
					int end = ends.Count;
					int last = ends[end - 1];
					// The jump table starts with twice the number of entries, then holds the
					// distance from each earlier entry to the last one.
					atoptimized.Offsets.Add(2 * end);
					// possibly more efficient in sequence if empty not skipped
					for (int i = end - 1; i > 0; i--)
					{
						atoptimized.Offsets.Add(last - ends[i - 1]);
					}
				}
				// 3rd pass
				while (atstack.Count > 0)
				{
					Token top = (Token)atstack.Pop();
					_tokens.Push(top);
				}
				return token;
			}

			/// <summary>
			/// Rebuilds IF as condition, OptimizedIf, true branch, Goto, false branch, Goto 3. With
			/// a true branch of L1 bytes and a false branch of L2 bytes, the OptimizedIf value ends
			/// as L1+4 and the middle Goto as L2+7. The SPECIAL function token returned gets all
			/// these tokens as children.
			/// </summary>
			Token GetOptimizedIf(int count)
			{
				List<int> atArgs = _args.Peek();
				List<Token> atTokens = new List<Token>();
				Stack<Token> atstack = new Stack<Token>();
				int icount = _tokens.Count - atArgs[0];
				int loc = 0;
				FunctionVariableToken ft = new FunctionVariableToken(Book, "SPECIAL", count);
				//
				// replacing IF with SPECIAL
				//
				for (int i = 0; i < (icount - ((atArgs.Count > 1) ? atArgs[1] : 0) + atArgs[0]); i++)
				{
					Token temp = _tokens.Pop();
					AddChild(ft.Children, temp);
					loc += temp.Length;
					atstack.Push(temp);
				}
				AttributeToken atif = new AttributeToken(Book, TokenAttributes.OptimizedIf, loc + 4);
				atif.Children.Add(_tokens.Peek());
				AddChild(ft.Children, atif);
				_tokens.Push(atif);
				atTokens.Add(atif);
				if (atArgs.Count > 2)
				{
					for (int i = 0; i < (atArgs[2] - atArgs[1]); i++)
					{
						Token temp = atstack.Pop();
						AddChild(ft.Children, temp);
						loc -= temp.Length;
						_tokens.Push(temp);
					}
					atif.Value -= loc;
					_tokens.Push(new AttributeToken(Book, TokenAttributes.Goto, loc + 7));
					AddChild(ft.Children, _tokens.Peek());
					atTokens.Add(_tokens.Peek());
				}

				for (int i = 0; i < (icount - ((atArgs.Count > 2) ? atArgs[2] : atArgs[1]) + atArgs[0]); i++)
				{
					Token temp = atstack.Pop();
					AddChild(ft.Children, temp);
					loc -= temp.Length;
					_tokens.Push(temp);
				}

				_tokens.Push(new AttributeToken(Book, TokenAttributes.Goto, 3));
				AddChild(ft.Children, _tokens.Peek());
				atTokens.Add(_tokens.Peek());

				//this methods are different and depend on which kind of formula we have
				if (_arrayToken != null || _type == FormulaType.Array ||
					_type == FormulaType.ReArray)
				{
					ft.ParamClass = ParamClassType.Ref;
					_arrayToken = null;
				}
				return ft;
			}

			void Identifier(bool union)
			{
				string ident;
				// A quoted name is read up to its closing quote, with doubled quotes kept.
				if (Char == '\'')
				{
					Next(false, '\'');
					ident = GetText('\'');
					Next('\'');
				}
				else
				{
					ident = GetName(false);
				}
				// With no name at the current position, the text is parsed as a nested expression.
				if (ident == string.Empty)
				{
					Expression();
				}
				else
				{
					if (Char == '(')
					{
						Function(ident.ToUpper());
					}
					else if (Char == ':')
					{
						// For a:b, either side that is a named range becomes a NameToken with a
						// 1-based index and the other a ReferenceToken. They are joined by a
						// RangeToken and wrapped in a memory token of class Ref.
						Next(':');
						string ident2 = GetName();
						int nr1 = Book.NamedRanges.IndexOf(ident);
						int nr2 = Book.NamedRanges.IndexOf(ident2);
						if (nr1 >= 0 || nr2 >= 0)
						{
							_levels.Push(_tokens.Count);
							if (nr1 >= 0)
							{
								ParamClassType pct = GetParamClass(Book.NamedRanges[nr1]);
								_tokens.Push(new NameToken(Book, nr1 + 1, pct));
							}
							else
							{
								_tokens.Push(new ReferenceToken(Book, ident.ToUpper()));
							}
							if (nr2 >= 0)
							{
								ParamClassType pct = GetParamClass(Book.NamedRanges[nr2]);
								_tokens.Push(new NameToken(Book, nr2 + 1, pct));
							}
							else
							{
								_tokens.Push(new ReferenceToken(Book, ident2.ToUpper()));
							}
							_tokens.Push(new RangeToken(Book));
							ToMemoryToken(_levels.Peek(), ParamClassType.Ref);
							_levels.Pop();
						}
						else
						{
							// A range that ends in INDIRECT or OFFSET becomes a reference, the
							// function call and a RangeToken; otherwise the text becomes one
							// AreaToken, e.g. "A1:B2".
							if (ident2.Equals("INDIRECT") || ident2.Equals("OFFSET"))
							{
								_tokens.Push(new ReferenceToken(Book, ident.ToUpper()));
								Function(ident2);
								_tokens.Push(new RangeToken(Book));
							}
							else
							{
								_tokens.Push(new AreaToken(Book, ident.ToUpper() + ":" + ident2.ToUpper()));
							}
						}
					}
					else if (Char == '!')
					{
						Next('!');
						string sheet = ident;
						// After "Sheet!", an error literal such as #REF! becomes an ErrorToken; a
						// range, a named range or a cell becomes the matching 3D token.
						if (Char == '#')
						{
							Next(false, '#'); // escaping #
							string error = GetText();
							Next(false, '!'); // escaping !
							byte code = XLCell.GetErrorCode(new Exception(error));
							_tokens.Push(new ErrorToken(Book, code));
						}
						else
						{
							string cellref = GetName(false);
							if (Char == ':')
							{
								Next(':');
								string cellref2 = GetName(false).ToUpper();
								_tokens.Push(new Area3DToken(Book, sheet, cellref.ToUpper() + ":" + cellref2));
							}
							else
							{
								int index = Book.NamedRanges.IndexOf(cellref);
								if (index != -1)
								{
									ParamClassType pct = GetParamClass (Book.NamedRanges[index]);
									_tokens.Push(new NameToken(Book, index + 1, pct));
								}
								else
								{
									_tokens.Push(new Reference3DToken(Book, sheet, cellref.ToUpper()));
								}
							}
						}
					}
					else
					{
						// A bare word is tried in this order: named range, TRUE, FALSE, cell
						// reference. Anything else is added to the book as a new named range with
						// an empty cell range and referenced through its 1-based index.
						int index = Book.NamedRanges.IndexOf(ident);
						if (index != -1)
						{
							ParamClassType pct = GetParamClass(Book.NamedRanges[index]);
							_tokens.Push(new NameToken(Book, index + 1, pct));
						}
						else if (ident.ToUpper().Equals("TRUE"))
						{
							_tokens.Push(new BooleanToken(Book, true));
						}
						else if (ident.ToUpper().Equals("FALSE"))
						{
							_tokens.Push(new BooleanToken(Book, false));
						}
						else if(IsReference(ident))
						{
							_tokens.Push(new ReferenceToken(Book, ident));
						}
						else
						{
							Book.NamedRanges.Add(ident, new XLCellRange());
							_tokens.Push(new NameToken(Book, Book.NamedRanges.Count));
						}
					}
				}
			}

			/// <summary>
			/// Ref by default. A non-empty range takes Value when it is a single cell, or in shared
			/// formulas when it is one row or one column, and Array when it spans more than one
			/// cell in array formulas.
			/// </summary>
			ParamClassType GetParamClass(XLNamedRange range)
			{
				ParamClassType pct = ParamClassType.Ref;
				XLCellRange cr = range.CellRange;
				if (cr != null && !cr.IsZero)
				{
					switch (_type)
					{
						case FormulaType.Shared:
							if (cr.RowCount <= 1 || cr.ColumnCount <= 1)
								pct = ParamClassType.Value;
							break;
						case FormulaType.Array:
							if (cr.RowCount > 1 || cr.ColumnCount > 1)
								pct = ParamClassType.Array;
							else
								pct = ParamClassType.Value;
							break;
						default:
							if (cr.RowCount <= 1 && cr.ColumnCount <= 1)
								pct = ParamClassType.Value;
							break;
					}
				}
				return pct;
			}

			/// <summary>
			/// Uppercase letters followed by digits whose first digit is not 0: "A1" and "$A$1"
			/// pass ('$' is a currency symbol, not punctuation), while "a1", "A01", "1A" and "AB"
			/// fail.
			/// </summary>
			internal static bool IsReference(string text)
			{
				bool number = false;
				foreach (char c in text)
				{
					if (char.IsDigit(c))
					{
						if (!number && c == '0')
							return false;
						number = true;
					}
					else if (char.IsLower(c))
						return false;
					else if (char.IsPunctuation(c) || char.IsWhiteSpace(c))
						return false;
					else if (char.IsLetter(c))
					{
						if (number)
							return false;
					}
				}
				return number;
			}

			void Multiply()
			{
				// The right operand is one factor, and PushWithChildren then takes the tokens
				// since the current level as the operator's children.
				Next('*');
				Factor(false);
				PushWithChildren(new MultiplicationToken(Book));
			}

			void Divide()
			{
				Next('/');
				Factor(false);
				PushWithChildren(new DivisionToken(Book));
			}

			/// <summary>
			/// Parses one operand: a parenthesised expression, a name, a string, a signed
			/// expression, an error, a number or an array constant.
			/// </summary>
			void Factor(bool union)
			{
				// A single leading space becomes a pending Before space attribute.
				if (Char == ' ')
				{
					Next(' ');
					_space = SpacesType.Before;
				}
				if (Char == '(')
				{
					Next('(');
					// The pending space is set aside while the inner expression is parsed and
					// restored afterwards, so it applies to the ParenthesesToken.
					SpacesType st = _space;
					_space = (SpacesType)0xFF;
					_expression = true;
					Expression();
					_expression = false;
					_space = st;
					Next(false, ')');
					_tokens.Push(new ParenthesesToken(Book));
					return;
				}
				else if (Char == '\'' || IsNameChar(Char))
				{
					Identifier(union);
					return;
				}
				else if (Char == '"')
				{
					// A string is read up to its closing quote, with any pending space pushed
					// before the StringToken.
					Next(false, '"');
					string str = GetText('"');
					Next('"');
					PushSpaceIfNeed();
					_tokens.Push(new StringToken(Book, str));
					return;
				}
				else if (Char == '+')
				{
					// The sign waits in _outsides and the rest is parsed as a whole expression.
					_outsides.Push(new UnaryPlusToken(Book));
					Next(false, '+');
					Expression();
				}
				else if (Char == '-')
				{
					_outsides.Push(new UnaryMinusToken(Book));
					Next(false, '-');
					Expression();
				}
				else if (Char == '#')
				{
					Next(false, '#');
					string error = GetText();
					Next(false, '!');
					// #REF! directly followed by '=' starts a comparison at its own level, with
					// the error token as the left operand.
					if (error.Equals("REF") && Char == '=')
					{
						// bug #10024: REF! followed by "=" is parsed incorrectly.
						_levels.Push(_tokens.Count);
						_tokens.Push(new ReferenceErrorToken(Book));
						Term(true, IsUnion);
						NextExpression();
						_levels.Pop();
					}
					else
					{
						byte code = XLCell.GetErrorCode(new Exception(error));
						_tokens.Push(new ErrorToken(Book, code));
					}
				}
				else if (Char == '.')
				{
					// A leading dot followed by digits reads as a fraction: ".5" gives 0.5.
					// Without digits after it nothing is pushed.
					Next('.');
					if (char.IsDigit(Char))
					{
						string dbl = string.Format("0.{0}", GetNumber());
						_tokens.Push(new NumberToken(Book, Convert.ToDouble(dbl, CultureInfo.InvariantCulture)));
						return;
					}
				}
				else if (char.IsDigit(Char))
				{
					char prevChar = PreviousChar;
					string str = GetNumber();
					// Digits followed by a dot give a double, e.g. "3.25", and a trailing dot
					// gives 3.0.
					if (Char == '.')
					{
						Next('.');
						if (char.IsDigit(Char))
						{
							str += "." + GetNumber();
						}
						_tokens.Push(new NumberToken(Book, Convert.ToDouble(str, CultureInfo.InvariantCulture)));
					}
					else if (Char == '_' || Char == '\'' || IsNameChar(Char))
					{
						// Digits followed by name characters are rewound and read again as an
						// identifier.
						_position -= str.Length;
						Identifier(false);
					}
					else
					{
						try
						{
							// Values from -32768 to 32767 become integer tokens; larger ones throw
							// OverflowException and become a double.
							int res = Convert.ToInt16(str);
							// When a pending unary minus directly precedes the digits it is folded
							// into the number: "-5" becomes NumberToken(-5), not 5 followed by a
							// negation.
							if (prevChar == '-' && _outsides.Count > 0 && _outsides.Peek() is UnaryMinusToken)
							{
								_outsides.Pop();
								_tokens.Push(new NumberToken(Book, -res));
							}
							else
							{
								_tokens.Push(new IntergerToken(Book, res));
							}
						}
						catch (OverflowException)
						{
							double dbl = Convert.ToDouble(str);
							if (prevChar == '-' && _outsides.Count > 0 && _outsides.Peek() is UnaryMinusToken)
							{
								_outsides.Pop();
								dbl = -dbl;
							}
							_tokens.Push(new NumberToken(Book, dbl));
						}
					}
					return;
				}
				else if (Char == '{')
				{
					Next('{');
					// Each element is read up to ',', ';' or '}'. Every comma adds to Columns and
					// every semicolon adds to Rows.
					ArrayToken at = new ArrayToken(Book);
					while (true)
					{
						at.Add(GetText(',', ';', '}'));
						if (Char == ',')
						{
							Next(',');
							at.Columns++;
						}
						else if (Char == ';')
						{
							Next(';');
							at.Rows++;
						}
						else
							break;
					}
					Next('}');
					_tokens.Push(at);
					return;
				}
				else if (Char == '[')
				{
					throw new NotSupportedException();
				}
			}

			/// <summary>
			/// Puts the token in at depth level, counted from the bottom, and keeps the tokens
			/// above it in order.
			/// </summary>
			void InsertToken(int level, Token insertedToken)
			{
				Stack<Token> temp = new Stack<Token>();
				while (_tokens.Count > level)
				{
					Token t = _tokens.Pop();
					temp.Push(t);
				}
				_tokens.Push(insertedToken);
				while (temp.Count > 0)
				{
					_tokens.Push(temp.Pop());
				}
			}

			/// <summary>
			/// Wraps the current level if needed, emits any pending space, then pushes the waiting
			/// unary tokens after their operand.
			/// </summary>
			void OutsideTokens()
			{
				ToMemoryToken(_levels.Peek());
				PushSpaceIfNeed();
				while (_outsides.Count > 0)
				{
					_tokens.Push(_outsides.Pop());
				}
			}

			int ToMemoryToken(int level)
			{
				return ToMemoryToken(level, ParamClassType.Array);
			}

			int ToMemoryToken(int level, ParamClassType pct)
			{
				return BiffFormula.ToMemoryToken(Book, _tokens, level, pct);
			}

			void Add()
			{
				Next(false, '+');
				Factor(false);
				NextExpression();
				PushWithChildren(new AdditionToken(Book));
			}

			void Subtract()
			{
				Next(false, '-');
				Factor(false);
				NextExpression();
				PushWithChildren(new SubtractionToken(Book));
			}

			/// <summary>
			/// Before the first '&amp;' of a chain, the left side is wrapped and its unary tokens
			/// are flushed. The right side is parsed at its own level, and a space before '&amp;'
			/// is kept as a space attribute.
			/// </summary>
			void Concat()
			{
				char space = PreviousChar;
				Next(false, '&');
				if (!(_tokens.Peek() is ConcatenationToken))
				{
					ToMemoryToken(_levels.Peek());
					OutsideTokens();
				}
				_levels.Push(_tokens.Count);
				bool union = IsUnion;
				if (union && Char == ' ')
				{
					Next(' ');
					PushSpace(SpacesType.None);
				}
				FactorWithTerm(union);
				ToMemoryToken(_levels.Peek());
				NextExpression();
				_levels.Pop();
				if (space == ' ' && !(_tokens.Peek() is AttributeToken))
					PushSpace(SpacesType.None);
				PushWithChildren(new ConcatenationToken(Book));
		   }

			void Power()
			{
				Next('^');
				Factor(false);
				PushWithChildren(new ExponentiationToken(Book));
			}

			void Equal()
			{
				Next('=');
				Factor(false);
				PushWithChildren(new EqualToken(Book));
			}

			/// <summary>
			/// Inserts a PercentToken directly above the nearest constant token from the top. If
			/// none is found before one token remains, the stack is restored and nothing is added.
			/// </summary>
			void Percent()
			{
				Next('%');
				List<Token> ts = new List<Token>();
				while (!(_tokens.Peek() is ConstantToken))
				{
					if (_tokens.Count <= 1)
					{
						// The tokens taken off are put back as they were.
						for (int i = ts.Count - 1; i >= 0; i--)
							_tokens.Push(ts[i]);
						return;
					}
					ts.Add(_tokens.Pop());
				}
				_tokens.Push(new PercentToken(Book));
				for (int i = ts.Count - 1; i >= 0; i--)
				{
					_tokens.Push(ts[i]);
				}
			}

			void Less()
			{
				Next('<');
				Factor(false);
				PushWithChildren(new LessToken(Book));
			}

			void LessEqual()
			{
				Next('<');
				Next('=');
				Factor(false);
				PushWithChildren(new LessEqualToken(Book));
			}

			void Greater()
			{
				Next('>');
				Factor(false);
				PushWithChildren(new GreaterToken(Book));
			}

			void GreaterEqual()
			{
				Next('>');
				Next('=');
				Factor(false);
				PushWithChildren(new GreaterEqualToken(Book));
			}

			void NotEqual()
			{
				// Accepts both "!=" and "<>", one character per call to Next.
				Next('!', '<');
				Next('=', '>');
				Factor(false);
				PushWithChildren(new NotEqualToken(Book));
			}

			void FactorWithTerm(bool run)
			{
				FactorWithTerm(run, IsUnion);
			}

			/// <summary>
			/// Parses a factor and then, when run is set, the operators after it. Inside
			/// parentheses the comma is always treated as union.
			/// </summary>
			void FactorWithTerm(bool run, bool union)
			{
				Factor(union);
				if (run)
				{
					if (!union && _expression)
					{
						union = true;
					}
					Term(true, union);
				}
			}

			/// <summary>
			/// Loops over operator characters until one ends the term. Arithmetic operators first
			/// flush the waiting unary tokens and turn union off.
			/// </summary>
			void Term(bool run, bool union)
			{
				while (true)
				{
					int level;
					switch (Char)
					{
						case '*':
							OutsideTokens();
							Multiply();
							union = false;
							break;
						case '/':
							OutsideTokens();
							Divide();
							union = false;
							break;
						case '+':
							OutsideTokens();
							Add();
							union = false;
							break;
						case '-':
							OutsideTokens();
							Subtract();
							union = false;
							break;
						case '^':
							OutsideTokens();
							Power();
							union = false;
							break;
						case '&':
							Concat();
							break;
						case '=':
							Equal();
							break;
						case '%':
							Percent();
							break;
						case '<':
							if (NextChar == '=')
								LessEqual();
							else if (NextChar == '>')
								NotEqual();
							else
								Less();
							break;
						case '>':
							if (NextChar == '=')
								GreaterEqual();
							else
								Greater();
							break;
						case '!':
							// If we're here, then we're starting new factor
							// If it's NOTEQUAL then it's an operator
							if (NextChar == '=')
							{
								NotEqual();
							}
							else
							{
								run = false;
							}
							break;
						case ',':
							// In union context the next factor and its operators are parsed,
							// repeating while spaces follow, and everything since level goes under
							// a UnionToken. Otherwise the comma ends the term for GetArguments.
							if (union)
							{
								Next(false, ',');
								if (Char == ' ')
								{
									Next(' ');
									PushSpace(SpacesType.None);
								}
								level = _tokens.Count;
								Factor(true);
								do
								{
									Term(false, false);
								}
								while (Char == ' ');
								PushWithChildren(new UnionToken(Book), level);
							}
							else
								run = false;
							break;
						case ' ':
							// A space is either formatting or the intersection operator. Two
							// spaces after a space attribute add another space, and two spaces
							// elsewhere make a Before space pending.
							Next(false, ' ');
							Token t = (_tokens.Count > 0) ? _tokens.Peek() : null;
							if (Char == ' ')
							{
								Next(' ');
								if (t is AttributeToken && ((AttributeToken)t).Options == TokenAttributes.Space)
								{
									PushSpace(SpacesType.None);
								}
								else
								{
									if (_space != (SpacesType)0xFF)
									{
										PushSpace(_space);
									}
									_space = SpacesType.Before;
								}
							}
							if (Char == '*' || Char == '/' || Char == '^' || Char == '&'
								|| Char == '=' || Char == '%' || Char == '<' || Char == '>')
							{
								// Before an operator character the space stays a space attribute.
								// After a name it also adds an IntersectionToken, and after an
								// intersection the space goes below that token.
								if (t is AttributeToken && ((AttributeToken)t).Options == TokenAttributes.Space)
								{
									PushSpace(SpacesType.None);
									_space = (SpacesType)0xFF;
								}
								else if (t is NameToken)
								{
									PushSpace(SpacesType.None);
									_tokens.Push(new IntersectionToken(Book));
								}
								else if (t is IntersectionToken)
								{
									t = _tokens.Pop();
									// bug 11014
									PushSpace(SpacesType.None);
									_tokens.Push(t);
								}
							}
							else if (Char == '(')
							{
								// Before '(', an empty stack takes the space as BeforeOpenParen;
								// otherwise the parenthesised factor is intersected with what
								// precedes it.
								if (_tokens.Count == 0)
								{
									_space = SpacesType.BeforeOpenParen;
									Factor(union);
								}
								else
								{
									Factor(union);
									_tokens.Push(new IntersectionToken(Book));
								}
								continue;
							}
							else if (Char == ')')
								_space = SpacesType.BeforeCloseParen;
							else if (Char == ',' || Char == '+' || Char == '-')
								_space = SpacesType.Before;
							else
							{
								// In all other cases the next factor is parsed, followed by an
								// IntersectionToken when the previous token was a name, an
								// intersection or parentheses.
								if (_tokens.Count == 0)
								{
									PushSpace(SpacesType.None);
								}
								else
								{
									// bug: 5071
									if (_space != (SpacesType)0xFF && _tokens.Count == 1)
									{
										InsertToken(0, new AttributeToken(Book, _space, 1));
										_space = (SpacesType)0xFF;
									}
								}

								// bug #10691: Missing operator when name is first operand.
								// FactorWithTerm uses Factor so it can't be used here.
								bool needIns = t is NameToken || t is IntersectionToken || t is ParenthesesToken;
								Factor(true);
								if (needIns)
									_tokens.Push(new IntersectionToken(Book));
							}
							break;
						case ':':
							// The right end of the range is one factor, followed by a RangeToken.
							Next(':');
							Factor(false);
							_tokens.Push(new RangeToken(Book));
							break;
						default:
							run = false;
							break;
					}
					if (!run)
						break;
				}
			}

			void Expression()
			{
				// A leading sign waits in _outsides until the first term is complete, then follows
				// it.
				_levels.Push(_tokens.Count);
				char c = Char;
				if (c == '+')
				{
					Next(false, '+');
					_outsides.Push(new UnaryPlusToken(Book));
				}
				else if (c == '-')
				{
					Next(false, '-');
					_outsides.Push(new UnaryMinusToken(Book));
				}
				FactorWithTerm(true);
				if (c == '+' || c == '-')
				{
					if (_outsides.Count > 0)
						OutsideTokens();
				}
				NextExpression();
				_levels.Pop();
			}

			void NextExpression()
			{
				// Emits any pending space, then folds in further +, -, * and / operations at this
				// level.
				if (_space != (SpacesType)0xFF)
				{
					PushSpace(_space);
					_space = (SpacesType)0xFF;
				}
				while (Char == '+' || Char == '-' || Char == '*' || Char == '/')
				{
					if (Char == '+') Add();
					if (Char == '-') Subtract();
					if (Char == '*') Multiply();
					if (Char == '/') Divide();
				}
			}
		}
		#endregion
	}
}
