/*
 * Holds one cell formula and converts it between three forms: the binary token stream read from
 * BIFF records, a stack of FormulaToken objects in postfix order, and formula text. The BiffReader
 * constructor decodes the cached result and the tokens, and it also consumes a following shared,
 * array or table record and a String record. TokenBytes and ArrayBytes serialize the stacks again,
 * and ToText renders them through TokensArrayToText. Text becomes tokens through the nested
 * FormulaParser, a recursive-descent scanner that pushes tokens onto one stack and then gives each
 * token a ParamClass. Several queries parse the stored value text lazily, so they can replace the
 * tokens as a side effect.
 */
namespace C1.ZenraFen
{
	using System;
	using System.Collections.Generic;
	using System.Globalization;
	using System.IO;
	using System.Text;
	using C1.ZenraFen.Tokens;

	/// <summary>
	/// Each instance holds its main tokens and, for shared, array or table formulas, a second token
	/// set (arrayTokens), plus the cell range and the row and column values that set uses.
	/// Serialization uses the token stacks when they exist and falls back to the stored byte arrays
	/// otherwise.
	/// </summary>
	internal class CellFormula
	{
		#region fields

		/// <summary>
		/// Formula record bytes as read, starting with the two-byte little-endian token length.
		/// TokenBytes returns them only while tokens is null.
		/// </summary>
		private byte[] tokenBytes;
		/// <summary>
		/// Body of the following shared or array record, range header included. ArrayBytes returns
		/// it only while arrayTokens is null.
		/// </summary>
		private byte[] arrayBytes;
		/// <summary>
		/// Either a Workbook or a Worksheet. GetOwnerSheet and GetOwnerWorksheet resolve it, and
		/// any other object makes both return null, which turns off token rendering in ToText.
		/// </summary>
		internal object owner;
		/// <summary>
		/// The low bits come from the formula record. A table record ORs its own flags in from bit
		/// 16 upward.
		/// </summary>
		private FormulaFlags flags;
		/// <summary>
		/// Postfix order with the last token of the stream on top, so ToArray yields the root
		/// expression token first.
		/// </summary>
		private Stack<FormulaToken> tokens;
		/// <summary>
		/// Tokens of the shared or array formula. ArrayText and ToText convert them against
		/// offsetRow/offsetColumn with ToAbsoluteTokens before rendering.
		/// </summary>
		private Stack<FormulaToken> arrayTokens;
		private CellRange2 range;
		/// <summary>
		/// Cached result or text: a double, bool, error value, string or null. A string here is
		/// also what the lazy parsers read as formula text.
		/// </summary>
		private object value;
		/// <summary>
		/// For a table formula, baseRow/baseColumn is the first input cell and
		/// offsetRow/offsetColumn the second. offsetRow/offsetColumn is also the origin for
		/// converting array-token references.
		/// </summary>
		private int baseRow;
		private int baseColumn;
		private int offsetRow;
		private int offsetColumn;
		/// <summary>
		/// When set, GetIndexInSheet looks up this parent instead of the formula itself.
		/// </summary>
		private CellFormula parent;

		#endregion fields

		#region ctor

		internal CellFormula(object owner)
		{
			this.owner = owner;
		}

		/// <summary>
		/// Builds a formula holding only text and no owner. The text is parsed only on demand, once
		/// an owner gives access to a workbook.
		/// </summary>
		internal CellFormula(string value)
		{
			this.value = value;
		}

		/// <summary>
		/// Reads a formula record from the reader's current position. Position and Length are used
		/// as offsets within the current record, and later records are reached through
		/// PeekRecordType and LoadNextBlock.
		/// </summary>
		internal CellFormula(object owner, BiffReader reader) : this(owner)
		{
			byte resultType = reader.ReadByte();
			reader.ReadByte();
			byte resultValue = reader.ReadByte();
			reader.ReadBytes(3);
			// A marker of 0xFFFF means the result is not a number and resultType selects its kind.
			// Any other marker means the result is a double.
			ushort marker = reader.ReadUInt16();

			if (marker != 0xFFFF)
			{
				// Rewinds to offset 6 within the record and reads an eight-byte double from there.
				reader.Position = 6L;
				this.value = reader.ReadDouble();
			}
			else
			{
				// Result types outside 0 to 3 leave value at its default of null.
				switch (resultType)
				{
					case 0:
						// A string result is filled in later from a following String record. The
						// empty string stands until then and stays if no such record comes.
						this.value = "";
						break;
					case 1:
						this.value = resultValue != 0;
						break;
					case 2:
						this.value = Cell2.ErrorFromCode(resultValue);
						break;
					case 3:
						this.value = null;
						break;
				}
			}

			this.SetFlags((FormulaFlags)(int)reader.ReadInt16());
			// Four bytes after the flags are skipped, and everything left in the record is token
			// data.
			reader.ReadInt32();

			int length = (int)(reader.Length - reader.Position);
			this.tokenBytes = reader.ReadBytes(length);
			// The first two bytes give the token stream size in little-endian order, so bytes 0x0B
			// and 0x00 give 11. Bytes beyond that size hold extra data such as array constant
			// values, which ReadTokens reads after the tokens.
			int size = this.tokenBytes[0] + this.tokenBytes[1] * 256;

			// The stream starts after the two size bytes, so ReadTokens sees the token bytes
			// followed by any trailing extra data.
			using (MemoryStream stream = new MemoryStream(this.tokenBytes, 2, length - 2))
			{
				using (BinaryReader br = new BinaryReader(stream))
				{
					this.tokens = ReadTokens(br, this.GetOwnerSheet(), size);
				}
			}

			// A shared or array record right after the formula carries the second token set. A
			// table record carries the table's range, flags and input cells.
			RecordType next = reader.PeekRecordType();
			if (next == RecordType.SharedFormula || next == RecordType.Array)
			{
				reader.LoadNextBlock();
				length = (int)(reader.Length - reader.Position);
				this.arrayBytes = reader.ReadBytes(length);

				using (MemoryStream stream = new MemoryStream(this.arrayBytes, 0, length))
				{
					using (BinaryReader br = new BinaryReader(stream))
					{
						// Range header: first and last row as 16-bit values, then first and last
						// column as single bytes, six bytes in all.
						int firstRow = br.ReadUInt16();
						int lastRow = br.ReadUInt16();
						int firstColumn = br.ReadByte();
						int lastColumn = br.ReadByte();
						this.range = new CellRange2(new CellAddress[]
						{
							new CellAddress(firstRow, firstColumn),
							new CellAddress(lastRow, lastColumn)
						});

						if (next == RecordType.Array)
						{
							// Array records get ArrayFlag and have six more header bytes to skip,
							// while shared records have two, so the size field sits at offset 12
							// or 8.
							this.SetFlags(this.GetFlags() | FormulaFlags.ArrayFlag);
							br.ReadUInt16();
							br.ReadUInt16();
							br.ReadByte();
							br.ReadByte();
						}
						else
						{
							br.ReadByte();
							br.ReadByte();
						}

						size = br.ReadUInt16();
						// The token bytes are what follows the header and the two-byte size. That
						// is 14 bytes less for an array record (6 range + 6 skipped + 2 size) and
						// 10 less for a shared one (6 + 2 + 2), so a 30-byte array record leaves
						// 16 token bytes.
						length = this.arrayBytes.Length - (next == RecordType.Array ? 14 : 10);
						this.arrayTokens = ReadTokensFromBytes(br.ReadBytes(length), this.GetOwnerSheet(), size);
					}
				}
			}
			else if (next == RecordType.Table)
			{
				reader.LoadNextBlock();
				int firstRow = reader.ReadUInt16();
				int lastRow = reader.ReadUInt16();
				int firstColumn = reader.ReadByte();
				int lastColumn = reader.ReadByte();
				this.range = new CellRange2(new CellAddress[]
				{
					new CellAddress(firstRow, firstColumn),
					new CellAddress(lastRow, lastColumn)
				});

				ushort tableFlags = reader.ReadUInt16();
				// The table record's 16-bit flags are shifted into the upper half so they do not
				// overwrite the formula record's own flags.
				this.SetFlags((FormulaFlags)((int)this.GetFlags() | tableFlags << 16));
				// These two cell addresses are the ones ToText prints inside TABLE(...).
				this.SetBaseRow(reader.ReadUInt16());
				this.SetBaseColumn(reader.ReadUInt16());
				this.SetOffsetRow(reader.ReadUInt16());
				this.SetOffsetColumn(reader.ReadUInt16());
			}

			// A string result is followed by a String record, and loading it here moves the reader
			// past it. If the next record is of another type it is still loaded, and value stays
			// empty.
			if (marker == 0xFFFF && resultType == 0)
			{
				reader.LoadNextBlock();
				if (reader.Type == RecordType.String)
				{
					this.value = reader.ReadString();
				}
			}
		}

		#endregion ctor

		#region properties

		/// <summary>
		/// Returns the stored bytes while no tokens exist. Once tokens are set or parsed, the bytes
		/// are rebuilt from them, so SetRawBytes has no visible effect here while tokens is
		/// non-null.
		/// </summary>
		internal byte[] TokenBytes
		{
			get
			{
				if (this.tokens == null)
				{
					return this.tokenBytes;
				}
				return SerializeTokens(this.tokens);
			}
		}

		internal void SetRawBytes(byte[] bytes)
		{
			this.tokenBytes = bytes;
		}

		/// <summary>
		/// Follows the same rule as TokenBytes: it returns the stored record bytes until
		/// arrayTokens exist, and after that BuildArrayBytes rebuilds the header and the tokens.
		/// </summary>
		internal byte[] ArrayBytes
		{
			get
			{
				if (this.arrayTokens == null)
				{
					return this.arrayBytes;
				}
				return this.BuildArrayBytes();
			}
		}

		internal void SetCompiledBytes(byte[] bytes)
		{
			this.arrayBytes = bytes;
		}

		internal FormulaFlags GetFlags()
		{
			return this.flags;
		}

		internal void SetFlags(FormulaFlags flags)
		{
			this.flags = flags;
		}

		public object GetValue()
		{
			return this.value;
		}

		public void SetValue(object value)
		{
			this.value = value;
		}

		/// <summary>
		/// Renders the array tokens with references made absolute against offsetRow/offsetColumn.
		/// The result is empty when there is no workbook owner or no array tokens.
		/// </summary>
		internal string ArrayText
		{
			get
			{
				if (this.GetOwnerSheet() != null && this.arrayTokens != null)
				{
					return TokensArrayToText(this.ToAbsoluteTokens(this.arrayTokens));
				}
				return string.Empty;
			}
		}

		#endregion properties

		#region public

		/// <summary>
		/// The checks run in order: array tokens win, then a shared formula is resolved through its
		/// anchor, then table formulas, and only then is the plain stack rendered. Without a
		/// workbook owner or tokens, it returns the cached value when that is a string and empty
		/// otherwise. Any exception during rendering yields an empty string.
		/// </summary>
		public string ToText()
		{
			if (this.GetOwnerSheet() != null && this.tokens != null)
			{
				try
				{
					if (this.arrayTokens != null)
					{
						return TokensArrayToText(this.ToAbsoluteTokens(this.arrayTokens));
					}

					if (this.IsSharedFormula() && this.GetOwnerWorksheet() != null)
					{
						// Finds the formula in the worksheet's HyperlinkList whose single
						// SharedToken names the same row and column. It renders that formula's
						// array tokens against this formula's own offsetRow/offsetColumn, so each
						// cell sharing the formula gets its own references.
						foreach (CellFormula formula in this.GetOwnerWorksheet().HyperlinkList)
						{
							if (this.MatchesSingleCell(formula))
							{
								return TokensArrayToText(this.ToAbsoluteTokens(formula.arrayTokens));
							}
						}
						return string.Empty;
					}

					if (this.IsTableReference())
					{
						// With a range, TABLE lists the base cell twice unless RangeFlag is set,
						// in which case the second argument is the offset cell. The two arguments
						// are separated by ';'.
						if (this.HasTableRange())
						{
							CellAddress address = new CellAddress(this.GetBaseRow(), this.GetBaseColumn());
							string rowInput;
							string columnInput;
							rowInput = columnInput = address.ToString();
							if ((this.GetFlags() & FormulaFlags.RangeFlag) != 0)
							{
								address = new CellAddress(this.GetOffsetRow(), this.GetOffsetColumn());
								columnInput = address.ToString();
							}
							return string.Format("TABLE({0};{1})", rowInput, columnInput);
						}

						// Without a range, the lone TableToken points at another cell. Its row and
						// column are looked up in CommentList and that entry's text is returned.
						TableToken table = (TableToken)this.tokens.Peek();
						int index = this.GetOwnerWorksheet().CommentList.IndexAt(table.Row, table.Column);
						if (index >= 0)
						{
							return this.GetOwnerWorksheet().CommentList[index].ToText();
						}
						return string.Empty;
					}

					return TokensToText(this.tokens);
				}
				catch (Exception)
				{
					return string.Empty;
				}
			}

			return this.GetValueText();
		}

		/// <summary>
		/// Replaces the main tokens with a Plain parse and drops the array tokens and bytes. After
		/// this, ArrayBytes returns null and ToText renders the new tokens.
		/// </summary>
		public void SetFormulaText(string text)
		{
			this.tokens = ParseText(this.owner, text, FormulaKind.Plain);
			this.arrayTokens = null;
			this.arrayBytes = null;
		}

		/// <summary>
		/// The new owner must be a Worksheet or a Workbook; otherwise ArgumentException is thrown
		/// before anything is copied.
		/// </summary>
		public CellFormula CloneForOwner(object newOwner)
		{
			Workbook book = null;
			if (newOwner is Worksheet)
			{
				book = ((Worksheet)newOwner).Book;
			}
			else if (newOwner is Workbook)
			{
				book = (Workbook)newOwner;
			}

			if (book == null)
			{
				throw new ArgumentException("owner");
			}

			// The shallow copy shares the byte arrays, the range and the arrayTokens stack with
			// the original. Only the main token stack is rebuilt below.
			CellFormula clone = (CellFormula)this.MemberwiseClone();
			clone.owner = newOwner;

			if (this.IsSharedFormula())
			{
				// A shared formula is copied as a text-only formula holding its rendered text. Its
				// flags, range and tokens are not carried over, and the text is parsed again when
				// asked.
				clone = new CellFormula(this.ToText());
				clone.owner = newOwner;
			}
			else if (this.tokens != null)
			{
				// Enumerating a Stack yields the top first, and inserting each token at index 0
				// puts the bottom first. Pushing in list order then rebuilds the same order, with
				// each token cloned for the new workbook.
				List<FormulaToken> ordered = new List<FormulaToken>();
				clone.tokens = new Stack<FormulaToken>();
				foreach (FormulaToken token in this.tokens)
				{
					ordered.Insert(0, token);
				}
				foreach (FormulaToken token in ordered)
				{
					clone.tokens.Push(token.CloneFor(book));
				}
			}

			return clone;
		}

		#endregion public

		#region internal

		/// <summary>
		/// Side effect: when there are no tokens and the value text starts with "shared" in any
		/// case, it is parsed with FormulaKind.Shared and kept as tokens. Returns true only for a
		/// single SharedToken.
		/// </summary>
		internal bool IsSharedFormula()
		{
			if (this.GetOwnerSheet() != null && this.tokens == null && this.GetValueText().ToLower().StartsWith("shared"))
			{
				this.tokens = ParseText(this.owner, this.GetValueText(), FormulaKind.Shared);
			}

			return this.tokens != null && this.tokens.Count == 1 && this.tokens.Peek() is SharedToken;
		}

		/// <summary>
		/// Requires array tokens, ArrayFlag set and SharedFlag clear.
		/// </summary>
		internal bool IsArrayFormula()
		{
			return this.arrayTokens != null &&
				(this.flags & FormulaFlags.SharedFlag) == 0 &&
				(this.flags & FormulaFlags.ArrayFlag) != 0;
		}

		/// <summary>
		/// Uses the same lazy parse as IsSharedFormula, for value text starting with "table" and
		/// parsed with FormulaKind.Table. Returns true only for a single TableToken.
		/// </summary>
		internal bool IsTableReference()
		{
			if (this.GetOwnerSheet() != null && this.tokens == null && this.GetValueText().ToLower().StartsWith("table"))
			{
				this.tokens = ParseText(this.owner, this.GetValueText(), FormulaKind.Table);
			}

			return this.tokens != null && this.tokens.Count == 1 && this.tokens.Peek() is TableToken;
		}

		internal bool HasTableRange()
		{
			return this.IsTableReference() && this.GetRange() != null;
		}

		/// <summary>
		/// True for a shared formula that also carries its own non-empty array tokens.
		/// </summary>
		internal bool IsMultiCellReference()
		{
			return this.IsSharedFormula() && this.arrayTokens != null && this.arrayTokens.Count > 0;
		}

		/// <summary>
		/// Returns the Workbook whether the owner is the workbook itself or one of its worksheets,
		/// and null for any other owner.
		/// </summary>
		internal Workbook GetOwnerSheet()
		{
			if (this.owner is Workbook)
			{
				return (Workbook)this.owner;
			}
			if (this.owner is Worksheet)
			{
				return ((Worksheet)this.owner).Book;
			}
			return null;
		}

		/// <summary>
		/// Replacing the owner with the workbook makes GetOwnerWorksheet return null from then on.
		/// </summary>
		internal void SetOwnerSheet(Workbook book)
		{
			this.owner = book;
		}

		internal Worksheet GetOwnerWorksheet()
		{
			return this.owner as Worksheet;
		}

		internal void SetOwnerWorksheet(Worksheet sheet)
		{
			this.owner = sheet;
		}

		internal bool HasOwnerAndTokens()
		{
			return this.owner != null && this.tokens != null;
		}

		/// <summary>
		/// Parses the value text as a Plain formula first when an owner exists and there are no
		/// tokens yet. The result is top-first, with the root token at index 0, and is an empty
		/// array rather than null when there is nothing.
		/// </summary>
		internal FormulaToken[] GetTokenArray()
		{
			if (this.owner != null && this.tokens == null && this.GetValueText().Length > 0)
			{
				this.SetFormulaText(this.GetValueText());
			}
			if (this.tokens == null)
			{
				return new FormulaToken[0];
			}
			return this.tokens.ToArray();
		}

		/// <summary>
		/// new Stack&lt;T&gt;(IEnumerable) pushes the elements in order, so the array's last
		/// element ends on top. The array must therefore list tokens bottom first and root last.
		/// Null clears the tokens.
		/// </summary>
		internal void SetTokenArray(FormulaToken[] tokens)
		{
			this.tokens = tokens != null ? new Stack<FormulaToken>(tokens) : null;
		}

		/// <summary>
		/// Returns the array tokens converted through ToRelativeTokens against
		/// offsetRow/offsetColumn, or an empty array rather than null when there are none.
		/// </summary>
		internal FormulaToken[] GetArrayTokens()
		{
			if (this.arrayTokens == null)
			{
				return new FormulaToken[0];
			}
			return this.ToRelativeTokens(this.arrayTokens);
		}

		/// <summary>
		/// Same ordering rule as SetTokenArray: the last element becomes the top of the stack.
		/// </summary>
		internal void SetArrayTokens(FormulaToken[] tokens)
		{
			this.arrayTokens = tokens != null ? new Stack<FormulaToken>(tokens) : null;
		}

		internal CellRange2 GetRange()
		{
			return this.range;
		}

		internal void SetRange(CellRange2 range)
		{
			this.range = range;
		}

		internal int GetBaseRow()
		{
			return this.baseRow;
		}

		internal void SetBaseRow(int row)
		{
			this.baseRow = row;
		}

		internal int GetBaseColumn()
		{
			return this.baseColumn;
		}

		internal void SetBaseColumn(int column)
		{
			this.baseColumn = column;
		}

		internal int GetOffsetRow()
		{
			return this.offsetRow;
		}

		internal void SetOffsetRow(int row)
		{
			this.offsetRow = row;
		}

		internal int GetOffsetColumn()
		{
			return this.offsetColumn;
		}

		internal void SetOffsetColumn(int column)
		{
			this.offsetColumn = column;
		}

		internal CellFormula GetParent()
		{
			return this.parent;
		}

		internal void SetParent(CellFormula parent)
		{
			this.parent = parent;
		}

		/// <summary>
		/// With a parent, returns the parent's position in the worksheet's HyperlinkList. Without
		/// one, returns the position that IndexAt finds for offsetRow/offsetColumn.
		/// </summary>
		internal int GetIndexInSheet()
		{
			if (this.GetOwnerWorksheet() != null && this.GetParent() != null)
			{
				return this.GetOwnerWorksheet().HyperlinkList.IndexOf(this.GetParent());
			}
			if (this.GetOwnerWorksheet() != null)
			{
				return this.GetOwnerWorksheet().HyperlinkList.IndexAt(this.GetOffsetRow(), this.GetOffsetColumn());
			}
			return this.GetOwnerWorksheet().HyperlinkList.IndexOf(this);
		}

		/// <summary>
		/// Parses text as the second token set. References are converted with ToRelativeTokens
		/// against offsetRow/offsetColumn, array kinds set ArrayFlag, and arrayBytes is cleared so
		/// ArrayBytes serializes the new tokens.
		/// </summary>
		internal void ParseFormula(string text, FormulaKind kind)
		{
			FormulaToken[] parsed = this.ToRelativeTokens(ParseText(this.owner, text, kind));
			this.arrayTokens = new Stack<FormulaToken>(parsed.Length);
			if (kind == FormulaKind.ArrayMode || kind == FormulaKind.ArrayMode2)
			{
				this.flags |= FormulaFlags.ArrayFlag;
			}
			// Pushing from the last element down puts parsed[0] on top, so the stack's ToArray
			// order equals the parsed array's order.
			for (int i = parsed.Length - 1; i >= 0; i--)
			{
				this.arrayTokens.Push(parsed[i]);
			}
			this.arrayBytes = null;
		}

		/// <summary>
		/// Both formulas must use the same workbook object and each hold exactly one token, a
		/// SharedToken, with equal Row and Column. GetTokenArray may lazily parse the other
		/// formula's value text.
		/// </summary>
		internal bool MatchesSingleCell(CellFormula other)
		{
			if ((object)other.GetOwnerSheet() != (object)this.GetOwnerSheet())
			{
				return false;
			}
			if (this.tokens == null || this.tokens.Count != 1)
			{
				return false;
			}

			FormulaToken[] otherTokens = other.GetTokenArray();
			if (otherTokens == null || otherTokens.Length != 1)
			{
				return false;
			}

			SharedToken shared = this.tokens.Peek() as SharedToken;
			return (shared != null && otherTokens[0] is SharedToken) &&
				(shared.Row == ((SharedToken)otherTokens[0]).Row && shared.Column == ((SharedToken)otherTokens[0]).Column);
		}

		#endregion internal

		#region private

		/// <summary>
		/// Writes the shared or array record body: the range header, then either the six-byte array
		/// header or two zero bytes, then the serialized tokens with their own two-byte length.
		/// This gives the 14- and 10-byte token offsets that the reading constructor expects.
		/// </summary>
		private byte[] BuildArrayBytes()
		{
			byte[] data;
			// With ArrayFlag the array tokens are converted with ToAbsoluteTokens before
			// serializing; otherwise they are written as stored.
			if ((this.flags & FormulaFlags.ArrayFlag) != 0)
			{
				data = SerializeTokenArray(this.ToAbsoluteTokens(this.arrayTokens));
			}
			else
			{
				data = SerializeTokens(this.arrayTokens);
			}

			CellAddress[] cells = this.range.Cells;
			using (MemoryStream stream = new MemoryStream())
			{
				using (BinaryWriter writer = new BinaryWriter(stream))
				{
					writer.Write((ushort)cells[0].Row);
					// A one-cell range repeats the first cell as both last row and last column.
					writer.Write((ushort)(cells.Length > 1 ? cells[1].Row : cells[0].Row));
					writer.Write((byte)cells[0].Column);
					writer.Write((byte)(cells.Length > 1 ? cells[1].Column : cells[0].Column));
					if (this.IsArrayFormula())
					{
						// Keeps only the two lowest bits of flags, followed by the first cell's
						// row and column and a 255 byte.
						writer.Write((ushort)((int)this.flags & 3));
						writer.Write((ushort)cells[0].Row);
						writer.Write((byte)cells[0].Column);
						writer.Write((byte)255);
					}
					else
					{
						writer.Write((ushort)0);
					}
					writer.Write(data);
					writer.Flush();
					return stream.ToArray();
				}
			}
		}

		/// <summary>
		/// Non-string values, including null, numbers and bools, give an empty string.
		/// </summary>
		private string GetValueText()
		{
			if (!(this.value is string))
			{
				return string.Empty;
			}
			return (string)this.value;
		}

		private FormulaToken[] ToAbsoluteTokens(Stack<FormulaToken> tokens)
		{
			return this.ToAbsoluteTokens(tokens.ToArray());
		}

		/// <summary>
		/// Relative area and cell tokens are converted with offsetRow/offsetColumn as the origin.
		/// Every other token is reused as the same instance.
		/// </summary>
		private FormulaToken[] ToAbsoluteTokens(FormulaToken[] tokens)
		{
			FormulaToken[] result = new FormulaToken[tokens.Length];
			for (int i = 0; i < result.Length; i++)
			{
				if (tokens[i] is RelativeAreaReferenceToken)
				{
					result[i] = ((RelativeAreaReferenceToken)tokens[i]).ToAbsolute(this.GetOffsetRow(), this.GetOffsetColumn());
				}
				else if (tokens[i] is RelativeCellReferenceToken)
				{
					result[i] = ((RelativeCellReferenceToken)tokens[i]).ToAbsolute(this.GetOffsetRow(), this.GetOffsetColumn());
				}
				else
				{
					result[i] = tokens[i];
				}
			}
			return result;
		}

		private FormulaToken[] ToRelativeTokens(Stack<FormulaToken> tokens)
		{
			return this.ToRelativeTokens(tokens.ToArray());
		}

		/// <summary>
		/// AreaReferenceToken is tested before CellReferenceToken, and areas use ToRelative2. Other
		/// tokens are reused as they are.
		/// </summary>
		private FormulaToken[] ToRelativeTokens(FormulaToken[] tokens)
		{
			FormulaToken[] result = new FormulaToken[tokens.Length];
			for (int i = 0; i < result.Length; i++)
			{
				if (tokens[i] is AreaReferenceToken)
				{
					result[i] = ((AreaReferenceToken)tokens[i]).ToRelative2(this.GetOffsetRow(), this.GetOffsetColumn());
				}
				else if (tokens[i] is CellReferenceToken)
				{
					result[i] = ((CellReferenceToken)tokens[i]).ToRelative(this.GetOffsetRow(), this.GetOffsetColumn());
				}
				else
				{
					result[i] = tokens[i];
				}
			}
			return result;
		}

		#endregion private

		#region static

		/// <summary>
		/// Reads tokens until size bytes have been counted through TokenSize and pushes them, so
		/// the last token read ends on top. An attribute token with an offset table collects, as
		/// its arguments, the tokens that start at those offsets. Bytes past size are then read as
		/// the values of the array constant tokens.
		/// </summary>
		internal static Stack<FormulaToken> ReadTokens(BinaryReader reader, Workbook book, int size)
		{
			int position = 0;
			int argIndex = -1;
			int argStart = -1;
			AttributeToken attribute = null;
			Stack<FormulaToken> result = new Stack<FormulaToken>();
			// extra is the byte count after the token data: a 20-byte stream with size 12 leaves 8
			// bytes of constant values.
			int extra = (int)(reader.BaseStream.Length - size);

			while (position < size)
			{
				FormulaToken token = FormulaToken.ReadToken(reader, book);
				if (token != null)
				{
					if (token is AttributeToken && ((AttributeToken)token).GetOffsets() != null)
					{
						attribute = token as AttributeToken;
						// Argument offsets are counted from four bytes past the attribute's start.
						// With the attribute at byte 10, the token starting at byte 14 plus
						// offsets[0] becomes its first argument.
						argStart = position + 4;
						argIndex = 0;
					}
					else if (argIndex >= 0 && position - argStart == attribute.GetOffsets()[argIndex])
					{
						attribute.GetArguments().Add(token);
						// argIndex advances while it is below Payload. Once it reaches Payload, -1
						// stops the matching until another attribute with offsets appears.
						if (argIndex < attribute.Payload)
						{
							argIndex++;
						}
						else
						{
							argIndex = -1;
						}
					}
					// A null token is neither pushed nor counted toward size.
					position += token.TokenSize();
					result.Push(token);
				}
			}

			if (extra > 0)
			{
				List<ArrayConstantToken> arrays = new List<ArrayConstantToken>();
				// ToArray lists the last-read token first, and inserting at index 0 restores
				// reading order. The constant values are therefore read in the order their tokens
				// appear.
				foreach (FormulaToken token in result.ToArray())
				{
					if (token is ArrayConstantToken)
					{
						arrays.Insert(0, (ArrayConstantToken)token);
					}
				}
				foreach (ArrayConstantToken array in arrays)
				{
					array.ReadValues(reader);
				}
			}

			return result;
		}

		internal static Stack<FormulaToken> ReadTokensFromBytes(byte[] bytes, Workbook book, int size)
		{
			using (MemoryStream stream = new MemoryStream(bytes, 0, bytes.Length))
			{
				using (BinaryReader reader = new BinaryReader(stream))
				{
					return ReadTokens(reader, book, size);
				}
			}
		}

		/// <summary>
		/// The parser uses this to mark a sub-expression that spans several tokens. When more than
		/// one token lies above start and the top one does not already span them, an IntegerToken
		/// holding their total byte size is slipped in beneath them. Returns the new stack count.
		/// </summary>
		internal static int WrapOperator(Workbook book, Stack<FormulaToken> tokens, int start, ParamClass paramClass)
		{
			// There is nothing to wrap when at most one token is above start or when the top
			// token's SpannedTokenCount already covers all but one of them. A ParenthesesToken on
			// top is also left alone.
			if (tokens.Count - start <= 1 || tokens.Peek().SpannedTokenCount() >= tokens.Count - start - 1)
			{
				return tokens.Count;
			}
			if (tokens.Peek() is ParenthesesToken)
			{
				return tokens.Count;
			}

			// Example: stack count 5 and start 2 leave three tokens of sizes 3, 1 and 5 above
			// start. They get an IntegerToken of 9 at index 2 with the three tokens restored above
			// it in their order, and the method returns 6. TokensArrayToText reads this back by
			// consuming tokens until 9 bytes are used.
			int size = 0;
			Stack<FormulaToken> pending = new Stack<FormulaToken>();
			while (tokens.Count > start)
			{
				FormulaToken token = tokens.Pop();
				size += token.TokenSize();
				pending.Push(token);
			}

			tokens.Push(new IntegerToken(book, size));
			tokens.Peek().SetParamClass(paramClass);

			while (pending.Count > 0)
			{
				tokens.Push(pending.Pop());
			}

			return tokens.Count;
		}

		internal static byte[] SerializeTokens(Stack<FormulaToken> tokens)
		{
			return SerializeTokenArray(tokens.ToArray());
		}

		/// <summary>
		/// Produces a two-byte length, then the tokens written bottom first, then any array
		/// constant values. The length counts only the token bytes, because it is patched in before
		/// the constant values are appended.
		/// </summary>
		internal static byte[] SerializeTokenArray(FormulaToken[] tokens)
		{
			using (MemoryStream stream = new MemoryStream())
			{
				using (BinaryWriter writer = new BinaryWriter(stream))
				{
					writer.Write((ushort)0);
					WriteTokenArray(writer, tokens);
					writer.Flush();
					writer.Seek(0, SeekOrigin.Begin);
					// Example: 11 token bytes make a 13-byte stream, so 11 is written as the
					// prefix.
					writer.Write((ushort)(stream.Length - 2L));

					List<ArrayConstantToken> arrays = new List<ArrayConstantToken>();
					foreach (FormulaToken token in tokens)
					{
						if (token is ArrayConstantToken)
						{
							// tokens is top first, so inserting at index 0 orders the constants as
							// their tokens were written.
							arrays.Insert(0, (ArrayConstantToken)token);
						}
					}

					if (arrays.Count > 0)
					{
						writer.Seek(0, SeekOrigin.End);
						foreach (ArrayConstantToken array in arrays)
						{
							array.WriteValues(writer);
						}
					}

					writer.Flush();
					return stream.ToArray();
				}
			}
		}

		internal static void WriteTokens(BinaryWriter writer, Stack<FormulaToken> tokens)
		{
			if (tokens != null)
			{
				WriteTokenArray(writer, tokens.ToArray());
			}
		}

		/// <summary>
		/// Walks the array from its end, so an array from Stack.ToArray is written bottom first, in
		/// stream order.
		/// </summary>
		internal static void WriteTokenArray(BinaryWriter writer, FormulaToken[] tokens)
		{
			if (tokens != null)
			{
				for (int i = tokens.Length; i > 0; i--)
				{
					FormulaToken token = tokens[i - 1];
					token.Write(writer);
				}
			}
		}

		internal static Stack<FormulaToken> ParseText(object owner, string text, FormulaKind kind)
		{
			return new FormulaParser(owner, text, kind).Parse();
		}

		/// <summary>
		/// Total byte size of all tokens; zero for a null stack.
		/// </summary>
		internal static int SumTokenSizes(Stack<FormulaToken> tokens)
		{
			int size = 0;
			if (tokens != null)
			{
				FormulaToken[] items = tokens.ToArray();
				for (int i = 0; i < items.Length; i++)
				{
					size += items[i].TokenSize();
				}
			}
			return size;
		}

		/// <summary>
		/// Drops every double-quoted section together with its quotes, so A"=x"B gives AB. An
		/// unclosed quote drops the rest of the text.
		/// </summary>
		internal static string StripQuotes(string text)
		{
			bool quoted = false;
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < text.Length; i++)
			{
				if (text[i] == '"')
				{
					quoted = !quoted;
				}
				else if (!quoted)
				{
					sb.Append(text[i]);
				}
			}
			return sb.ToString();
		}

		/// <summary>
		/// Returns "#NAME" for a null or empty stack instead of throwing.
		/// </summary>
		internal static string TokensToText(Stack<FormulaToken> tokens)
		{
			if (tokens == null || tokens.Count == 0)
			{
				return "#NAME";
			}
			return TokensArrayToText(tokens.ToArray());
		}

		/// <summary>
		/// Rebuilds text by walking the tokens from the array's end, which is stream order for a
		/// ToArray array, while keeping a stack of rendered operand strings. Operands push their
		/// text, operators pop their operands and push the formatted result, and the root's text
		/// ends on top. Space attributes only set pending spacing, and volatile attributes wait for
		/// a volatile function.
		/// </summary>
		internal static string TokensArrayToText(FormulaToken[] tokens)
		{
			if (tokens == null || tokens.Length == 0)
			{
				return "#NAME";
			}

			int spaceCount = 0;
			SpaceType spaceType = SpaceType.Space;
			Stack<string> parts = new Stack<string>();
			Stack<AttributeToken> volatiles = new Stack<AttributeToken>();

			for (int i = tokens.Length; i > 0; i--)
			{
				string text = null;
				FormulaToken token = tokens[i - 1];

				if (token is OperatorToken2 && i > 0)
				{
					AttributeToken attribute = token as AttributeToken;
					// Attribute tokens are handled as operators but push no text. A Volatile one
					// is saved for the next volatile function, and a Space one records the type
					// and count to apply to the next text produced.
					if (attribute != null && attribute.Flags == OperandType.Volatile)
					{
						volatiles.Push(attribute);
					}
					else if (attribute != null && attribute.Flags == OperandType.Space)
					{
						spaceType = attribute.GetFunction();
						spaceCount = attribute.GetArgCount();
					}
					else
					{
						int operandCount = ((OperatorToken2)token).OperandCount();
						// A negative operand count takes every part on the stack; otherwise no
						// more parts than exist are taken.
						int count = operandCount < 0 ? parts.Count : Math.Min(operandCount, parts.Count);

						// For operators reporting nine or more operands, the count is cut down in
						// three ways. It loses the pending volatile attribute's precedence (not
						// below 1) and one more when the next token in the walk is an
						// IntersectToken. It also stops at the first part that contains '='
						// outside quotes or starts with GOTO, keeping at least one.
						if (operandCount >= 9 && count > 0)
						{
							// items is top first, so items[j] is the j-th part that will be
							// popped.
							string[] items = parts.ToArray();
							if (volatiles.Count > 0)
							{
								count = Math.Max(1, count - volatiles.Peek().GetPrecedence());
							}
							if (i - 1 > 0 && tokens[i - 2] is IntersectToken)
							{
								count--;
							}
							for (int j = 0; j < count; j++)
							{
								string stripped = StripQuotes(items[j]);
								if (stripped.IndexOf('=') != -1 || stripped.StartsWith("GOTO"))
								{
									count = Math.Max(1, j);
									break;
								}
							}
						}

						string[] operands = new string[count];
						for (int j = 0; j < count; j++)
						{
							// Parts pop last operand first, so each is stored at count - j - 1 to
							// restore left-to-right order. Pending spacing goes on the last one
							// popped, which is the leftmost operand.
							string operand = parts.Pop();
							if (spaceCount > 0 && j == count - 1)
							{
								switch (spaceType)
								{
									case SpaceType.TrailingSpace:
										operand += new string(' ', spaceCount);
										spaceCount = 0;
										break;
									case SpaceType.Space:
										// For Space, an IntersectToken puts the spaces after its
										// left operand, while any other operator puts them before
										// it.
										if (token is IntersectToken)
										{
											operand += new string(' ', spaceCount);
										}
										else
										{
											operand = new string(' ', spaceCount) + operand;
										}
										spaceCount = 0;
										break;
									case SpaceType.LineBreak:
										operand = Environment.NewLine + operand;
										spaceCount = 0;
										break;
								}
							}
							operands[count - j - 1] = operand;
						}

						// A volatile function's formatted text is wrapped by the saved volatile
						// attribute, which is then discarded.
						if (token is FuncTokenBase && ((FuncTokenBase)token).IsVolatile() && volatiles.Count > 0)
						{
							AttributeToken volatileToken = volatiles.Peek();
							text = volatileToken.FormatArguments(new string[] { ((OperatorToken2)token).Format(operands) });
							volatiles.Pop();
						}
						else if (token is ParenthesesToken && spaceCount > 0)
						{
							switch (spaceType)
							{
								case SpaceType.SpaceBeforeCloseParen:
									if (operands.Length > 0)
									{
										operands[0] = operands[0] + new string(' ', spaceCount);
									}
									text = ((ParenthesesToken)token).Format(operands);
									break;
								case SpaceType.SpaceBeforeOpenParen:
									text = new string(' ', spaceCount) + ((ParenthesesToken)token).Format(operands);
									break;
								case SpaceType.LineBreakBeforeCloseParen:
									if (operands.Length > 0)
									{
										operands[0] = operands[0] + Environment.NewLine;
									}
									text = ((ParenthesesToken)token).Format(operands);
									break;
								case SpaceType.LineBreakBeforeOpenParen:
									text = Environment.NewLine + ((ParenthesesToken)token).Format(operands);
									break;
							}
							spaceCount = 0;
						}
						else
						{
							text = ((OperatorToken2)token).Format(operands);
						}

						// Empty results are dropped so they never count as operands.
						if (!string.IsNullOrEmpty(text))
						{
							parts.Push(text);
						}
					}
				}
				else
				{
					string operandText;
					if (token is IntegerToken)
					{
						// An IntegerToken from WrapOperator holds the byte size of the tokens that
						// follow it in the walk. They are consumed here by moving i and rendered
						// recursively as one operand, so a value of 9 over tokens of sizes 3, 1
						// and 5 consumes all three.
						int remaining = ((IntegerToken)token).Value;
						List<FormulaToken> inner = new List<FormulaToken>();
						while (remaining > 0)
						{
							i--;
							// The walk stops early if the array runs out before the size is used
							// up.
							if (i <= 0)
							{
								break;
							}
							remaining -= tokens[i - 1].TokenSize();
							inner.Insert(0, tokens[i - 1]);
						}
						operandText = TokensArrayToText(inner.ToArray());
					}
					else
					{
						operandText = token.ToString();
					}

					if (spaceCount > 0)
					{
						switch (spaceType)
						{
							case SpaceType.Space:
								operandText = new string(' ', spaceCount) + operandText;
								break;
							case SpaceType.LineBreak:
								operandText = Environment.NewLine + operandText;
								break;
							case SpaceType.TrailingSpace:
								operandText += new string(' ', spaceCount);
								break;
							default:
								operandText = new string(' ', spaceCount) + operandText;
								break;
						}
						spaceCount = 0;
					}

					// An empty operand is kept only when other parts exist, so an empty string
					// never becomes the first part.
					if (parts.Count > 0 || operandText != string.Empty)
					{
						parts.Push(operandText);
					}
				}
			}

			// The top part is the rendered root. When no part was pushed, Pop throws
			// InvalidOperationException, which ToText turns into an empty string.
			return parts.Pop();
		}

		#endregion static

		#region structure

		/// <summary>
		/// Recursive-descent parser over the trimmed text. Terms and operators push tokens onto
		/// _stack in postfix order, pending unary signs wait on _currStack, _offsets marks where
		/// the current sub-expression begins, and _argsInfo records where each argument of an open
		/// call begins. Parse runs the scan, and BuildRef then assigns classes down from the root.
		/// </summary>
		private class FormulaParser
		{
			/// <summary>
			/// Sentinel meaning no space attribute is pending.
			/// </summary>
			private const SpaceType NoSpace = (SpaceType)255;

			object _owner;

			Stack<FormulaToken> _stack;
			/// <summary>
			/// Unary + and - tokens waiting for their operand. FlushPending moves them onto _stack
			/// after it.
			/// </summary>
			Stack<FormulaToken> _currStack;
			/// <summary>
			/// One list per open function call, holding _stack counts at the start of each
			/// argument. PackIf and PackChoose split the arguments with these counts.
			/// </summary>
			Stack<List<int>> _argsInfo;
			Stack<ParamClass> _paramTypes;
			/// <summary>
			/// Stack counts where the enclosing sub-expressions begin. Wrap and PushOperator(token)
			/// use the top entry as the start index.
			/// </summary>
			Stack<int> _offsets;

			string source;
			int index;
			/// <summary>
			/// A space type that FlushSpecial, InPutArith or InPutFunction later pushes as an
			/// attribute; NoSpace when none is pending.
			/// </summary>
			SpaceType ss;
			SharedStringToken refToken;
			FormulaKind kind;

			/// <summary>
			/// Set while a parenthesized sub-expression is read, which makes InPutExpr treat commas
			/// inside it as unions.
			/// </summary>
			bool fromnexpr;

			#region ctor

			public FormulaParser(object owner, string formula, FormulaKind kind)
			{
				this._paramTypes = new Stack<ParamClass>();
				this._argsInfo = new Stack<List<int>>();
				this._currStack = new Stack<FormulaToken>();
				this._stack = new Stack<FormulaToken>();
				this._offsets = new Stack<int>();
				// Leading and trailing spaces and '=' characters are removed, so =A1+1 is read as
				// A1+1.
				this.source = formula.Trim(new char[] { ' ', '=' });
				this.ss = NoSpace;
				this._owner = owner;
				this.kind = kind;
			}

			#endregion ctor

			#region helpers

			char CurrentChar
			{
				// Positions past the end read as '\0', which ends the scanning loops.
				get { return (index < source.Length) ? source[index] : '\0'; }
			}

			char NextChar
			{
				get { return (index + 1 < source.Length) ? source[index + 1] : '\0'; }
			}

			char PrevChar
			{
				// PrevChar is still defined at the position just past the end, where it gives the
				// last character.
				get { return (index > 0 && index <= source.Length) ? source[index - 1] : '\0'; }
			}

			/// <summary>
			/// True at the start of an operand. That covers a pending minus with nothing output yet
			/// or right after an OpenParenToken, a SubtractToken or ArgSeparatorToken on top, and
			/// any position in TopLevelMode.
			/// </summary>
			bool IsFirstParam()
			{
				if (_stack.Count == 0 && _currStack.Count > 0 &&
					_currStack.Peek() is SubtractToken)
				{
					return true;
				}

				if (_stack.Count > 0 &&
					_stack.Peek() is OpenParenToken &&
					_currStack.Count > 0 &&
					_currStack.Peek() is SubtractToken)
				{
					return true;
				}

				if (_stack.Count > 0 &&
					_stack.Peek() is SubtractToken)
				{
					return true;
				}

				if (_stack.Count > 0 &&
					_stack.Peek() is ArgSeparatorToken)
				{
					return true;
				}

				if (kind == FormulaKind.TopLevelMode)
				{
					return true;
				}

				return false;
			}

			public string GetText()
			{
				return this.source;
			}

			public Workbook GetSheet()
			{
				if (!(_owner is Worksheet))
				{
					return _owner as Workbook;
				}

				return this.GetWorksheet().Book;
			}

			public Worksheet GetWorksheet()
			{
				return _owner as Worksheet;
			}

			#endregion

			#region public

			/// <summary>
			/// Returns the parser's own stack with the root token on top. Text that yields no
			/// tokens makes the Peek in BuildRef throw InvalidOperationException.
			/// </summary>
			public Stack<FormulaToken> Parse()
			{
				this._stack.Clear();

				this.SkipWhiteSpaces();

				this.InPutExprList();

				this.BuildRef();

				return this._stack;
			}

			#endregion public

			#region classes

			/// <summary>
			/// True for a function whose return type and first Math.Max(1, argCount) argument types
			/// are all Value. A null argTypes counts as all Value.
			/// </summary>
			private static bool IsValueFunction(FormulaToken token)
			{
				FuncTokenBase function = token as FuncTokenBase;
				if (function == null)
				{
					return false;
				}

				FunctionSignature signature = function.Signature();
				if (signature.returnType != ParamClass.Value)
				{
					return false;
				}

				for (int count = Math.Max(1, signature.argCount), i = 0; i < count; i++)
				{
					if (signature.argTypes != null && signature.argTypes[i] != ParamClass.Value)
					{
						return false;
					}
				}

				return true;
			}

			/// <summary>
			/// A Value request becomes Array when forced and otherwise keeps the current class. An
			/// Array request always wins. A Reference request is taken unless forced, in which case
			/// the current class stays.
			/// </summary>
			private ParamClass SetReferenceType(ParamClass current, ParamClass requested, bool forceArray)
			{
				switch (requested)
				{
					case ParamClass.Value:
						return forceArray ? ParamClass.Array : current;
					case ParamClass.Array:
						return ParamClass.Array;
					case ParamClass.Reference:
						return forceArray ? current : ParamClass.Reference;
					default:
						return current;
				}
			}

			/// <summary>
			/// Picks the class the whole formula must deliver from the parse kind and pushes it
			/// down from the root token with ApplyClass.
			/// </summary>
			private void BuildRef()
			{
				ParamClass rootClass = ParamClass.None;

				switch (kind)
				{
					case FormulaKind.Plain:
					case FormulaKind.Shared:
					case FormulaKind.Table:
						rootClass = ParamClass.Value;
						break;
					case FormulaKind.ArrayMode:
					case FormulaKind.ArrayMode2:
						rootClass = ParamClass.Array;
						break;
					case FormulaKind.TopLevelMode:
					case FormulaKind.ReferenceMode:
						rootClass = ParamClass.Reference;
						break;
				}

				FormulaToken root = _stack.Peek();
				this.ApplyClass(root, rootClass, false);

				// ArrayMode2 then pins the root and its direct cell-reference operands to Value,
				// overriding what ApplyClass set.
				if (kind == FormulaKind.ArrayMode2)
				{
					root.SetParamClass(ParamClass.Value);
					for (int i = 0; i < root.Operands().Count; i++)
					{
						if (root.Operands()[i] is CellReferenceToken)
						{
							root.Operands()[i].SetParamClass(ParamClass.Value);
						}
					}
				}
			}

			/// <summary>
			/// Recursive class assignment. Value functions pass the requested class on to their
			/// operands. Intersect, union, integer and external-name tokens pass Value in place of
			/// Reference, and force Array on later operands once one operand is Array. Known
			/// ordinary functions go through ApplyFunctionClass, fixed-class tokens are left
			/// untouched, and anything else gets SetReferenceType.
			/// </summary>
			private void ApplyClass(FormulaToken token, ParamClass paramClass, bool forceArray)
			{
				List<FormulaToken> operands = token.Operands();

				if (IsValueFunction(token))
				{
					bool array = paramClass == ParamClass.Array;
					for (int i = 0; i < operands.Count; i++)
					{
						this.ApplyClass(operands[i], paramClass, array);
					}

					if (forceArray || paramClass == ParamClass.Array)
					{
						token.SetParamClass(ParamClass.Array);
						return;
					}

					token.SetParamClass(ParamClass.Value);
					return;
				}

				if (token is IntersectToken || token is UnionToken || token is IntegerToken || token is ExternalNameToken)
				{
					ParamClass operandClass = paramClass == ParamClass.Reference ? ParamClass.Value : paramClass;
					for (int i = 0; i < operands.Count; i++)
					{
						this.ApplyClass(operands[i], operandClass, forceArray);
						if (operands[i].GetParamClass() == ParamClass.Array)
						{
							forceArray = true;
						}
					}
					return;
				}

				if (token is FuncTokenBase && !((FuncTokenBase)token).IsUnknown() && !((FuncTokenBase)token).IsSpecial())
				{
					// A reference-taking function whose last listed operand is a special function
					// keeps all its classes as they are.
					if (((FuncTokenBase)token).TakesReference() &&
						operands.Count > 0 &&
						operands[operands.Count - 1] is FuncTokenBase &&
						((FuncTokenBase)operands[operands.Count - 1]).IsSpecial())
					{
						return;
					}

					this.ApplyFunctionClass((FuncTokenBase)token, operands, paramClass, forceArray);
					return;
				}

				if (token.HasFixedClass())
				{
					return;
				}

				token.SetParamClass(this.SetReferenceType(token.GetParamClass(), paramClass, forceArray));
			}

			/// <summary>
			/// Sets the function's own class from its return type, the requested class and whether
			/// an array context is forced, then passes each operand the argument type at its
			/// position. Operands beyond argTypes get argTypes[0], so with {Value, Reference} three
			/// operands get Value, Reference, Value.
			/// </summary>
			private void ApplyFunctionClass(FuncTokenBase function, List<FormulaToken> operands, ParamClass paramClass, bool inArray)
			{
				bool forceArray = false;
				ParamClass returnClass = function.Signature().returnType;

				if (inArray)
				{
					switch (returnClass)
					{
						case ParamClass.Reference:
							if (paramClass == ParamClass.Reference)
							{
								function.SetParamClass(ParamClass.Reference);
							}
							else if (!function.IsVolatile() && !function.IsSpecial() && !function.TakesReference())
							{
								function.SetParamClass(ParamClass.Array);
							}
							forceArray = function.IsVolatile() || function.IsSpecial() || function.TakesReference();
							break;
						case ParamClass.Value:
						case ParamClass.Array:
							function.SetParamClass(ParamClass.Array);
							forceArray = true;
							break;
					}
				}
				else if (returnClass == paramClass)
				{
					forceArray = false;
					function.SetParamClass(returnClass);
				}
				else
				{
					// On a class mismatch outside an array context, a Value request makes the
					// function Value. An Array request maps Reference returns to Reference and
					// Value returns to Array. A Reference request keeps the return class.
					switch (paramClass)
					{
						case ParamClass.Value:
							function.SetParamClass(ParamClass.Value);
							forceArray = false;
							break;
						case ParamClass.Array:
							switch (returnClass)
							{
								case ParamClass.Reference:
									function.SetParamClass(ParamClass.Reference);
									break;
								case ParamClass.Value:
									function.SetParamClass(ParamClass.Array);
									break;
							}
							forceArray = function.IsVolatile() || function.IsSpecial() || function.TakesReference() || returnClass == ParamClass.Value;
							break;
						case ParamClass.Reference:
							switch (returnClass)
							{
								case ParamClass.Value:
								case ParamClass.Array:
									function.SetParamClass(returnClass);
									break;
							}
							forceArray = false;
							break;
					}
				}

				for (int i = 0; i < operands.Count; i++)
				{
					FormulaToken operand = operands[i];
					ParamClass[] argTypes = function.Signature().argTypes;
					ParamClass argClass = i < argTypes.Length ? argTypes[i] : argTypes[0];
					this.ApplyClass(operand, argClass, forceArray);
				}
			}

			/// <summary>
			/// Searches the list and, recursively, the operand lists of its items.
			/// </summary>
			private static bool ContainsToken(List<FormulaToken> list, FormulaToken value)
			{
				if (list.Contains(value))
				{
					return true;
				}

				foreach (FormulaToken item in list)
				{
					if (ContainsToken(item.Operands(), value))
					{
						return true;
					}
				}

				return false;
			}

			/// <summary>
			/// Adds value only when it is not already anywhere in the operand tree, so a token
			/// nested under another listed token is not listed twice.
			/// </summary>
			private static bool InsertToken(List<FormulaToken> list, FormulaToken value)
			{
				if (ContainsToken(list, value))
				{
					return false;
				}

				list.Add(value);
				return true;
			}

			#endregion classes

			#region stack

			private void PushOperator(FormulaToken token)
			{
				int start = _offsets.Peek();
				this.PushOperator(token, start);
			}

			/// <summary>
			/// Gives token as its operands every token above start, from the top down, skipping
			/// those already nested, then pushes token. With start 2 and a stack count of 5, the
			/// three top tokens are considered.
			/// </summary>
			private void PushOperator(FormulaToken token, int start)
			{
				List<FormulaToken> items = new List<FormulaToken>(_stack.ToArray());
				for (int count = items.Count - start, i = 0; i < count; i++)
				{
					InsertToken(token.Operands(), items[i]);
				}
				_stack.Push(token);
			}

			private void FlushSpecial()
			{
				if (this.ss != NoSpace)
				{
					this.PushSpecial(this.ss);
					this.ss = NoSpace;
				}
			}

			private void PushSpecial(SpaceType type)
			{
				this.PushSpecial(type, 1);
			}

			/// <summary>
			/// Consecutive space attributes of the same type merge: a second single space raises
			/// the top attribute's count to 2 instead of pushing another token.
			/// </summary>
			private void PushSpecial(SpaceType type, int count)
			{
				AttributeToken last = _stack.Count > 0 ? _stack.Peek() as AttributeToken : null;
				if (last != null && last.Flags == OperandType.Space && last.GetFunction() == type)
				{
					last.SetArgCount(last.GetArgCount() + count);
					return;
				}

				_stack.Push(new AttributeToken(this.GetSheet(), type, count));
			}

			/// <summary>
			/// position counts from the bottom, so 0 puts the token under everything.
			/// </summary>
			private void InsertAt(int position, FormulaToken token)
			{
				Stack<FormulaToken> pending = new Stack<FormulaToken>();
				while (_stack.Count > position)
				{
					pending.Push(_stack.Pop());
				}
				_stack.Push(token);
				while (pending.Count > 0)
				{
					_stack.Push(pending.Pop());
				}
			}

			/// <summary>
			/// Closes the current sub-expression: it wraps from the top offset, emits any pending
			/// space, and moves the unary signs from _currStack so each one follows its operand in
			/// postfix order.
			/// </summary>
			private void FlushPending()
			{
				this.Wrap(_offsets.Peek());
				this.FlushSpecial();
				while (_currStack.Count > 0)
				{
					_stack.Push(_currStack.Pop());
				}
			}

			private int Wrap(int start)
			{
				return this.Wrap(start, ParamClass.Value);
			}

			private int Wrap(int start, ParamClass paramClass)
			{
				return CellFormula.WrapOperator(this.GetSheet(), _stack, start, paramClass);
			}

			#endregion stack

			#region scanner

			void SkipWhiteSpaces()
			{
				while (CurrentChar == ' ' || CurrentChar == '\t')
				{
					index++;
				}
			}

			void Advance()
			{
				index++;
			}

			void Advance(bool skipWhiteSpaces)
			{
				index++;
				if (skipWhiteSpaces)
				{
					this.SkipWhiteSpaces();
				}
			}

			void Match(params char[] chars)
			{
				this.Match(true, chars);
			}

			/// <summary>
			/// The expected characters are not compared. Match only advances one position, so
			/// callers check CurrentChar before calling it.
			/// </summary>
			void Match(bool skipWhiteSpaces, params char[] chars)
			{
				this.Advance(skipWhiteSpaces);
			}

			string GetName()
			{
				return this.GetName(true);
			}

			string GetName(bool skipWhiteSpaces)
			{
				StringBuilder sb = new StringBuilder();
				while (IsNameChar(CurrentChar))
				{
					sb.Append(CurrentChar);
					this.Advance();
				}
				if (skipWhiteSpaces)
				{
					this.SkipWhiteSpaces();
				}
				return sb.ToString();
			}

			/// <summary>
			/// Letters, any character above 127, '$' and '_' can start a name.
			/// </summary>
			private static bool IsNameStart(char ch)
			{
				if (char.IsLetter(ch))
				{
					return true;
				}
				if (ch > 127)
				{
					return true;
				}
				return ch == '$' || ch == '_';
			}

			/// <summary>
			/// Names may also hold digits and '.', so A1 and $B$2 are each read as one name.
			/// </summary>
			private static bool IsNameChar(char ch)
			{
				if (IsNameStart(ch))
				{
					return true;
				}
				if (char.IsDigit(ch))
				{
					return true;
				}
				if (ch > 255)
				{
					return true;
				}
				return ch == '.' || ch == '_';
			}

			/// <summary>
			/// Besides name characters, error names may contain spaces, commas, colons, semicolons
			/// and slashes; digits stop them.
			/// </summary>
			private static bool IsErrorChar(char ch)
			{
				if (IsNameStart(ch))
				{
					return true;
				}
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

			/// <summary>
			/// Reads the name after '#', giving REF from #REF!. The caller then consumes the '!'.
			/// </summary>
			string GetErrorName()
			{
				StringBuilder sb = new StringBuilder();
				while (IsErrorChar(CurrentChar))
				{
					sb.Append(CurrentChar);
					this.Advance();
				}
				this.SkipWhiteSpaces();
				return sb.ToString();
			}

			/// <summary>
			/// Collects characters up to a stop character, but a doubled stop is kept as two
			/// characters instead of ending the text. With '"' as the stop and input a""b", the
			/// result is a""b and the reader stops at the last quote.
			/// </summary>
			string ReadUntil(params char[] stops)
			{
				StringBuilder sb = new StringBuilder();
				while (CurrentChar != '\0')
				{
					bool stop = false;
					foreach (char ch in stops)
					{
						if (CurrentChar == ch && ch != NextChar)
						{
							if (sb.Length == 0 || ch != PrevChar)
							{
								stop = true;
								break;
							}
						}
					}
					if (stop)
					{
						break;
					}
					sb.Append(CurrentChar);
					this.Advance();
				}
				this.SkipWhiteSpaces();
				return sb.ToString();
			}

			string GetDigits()
			{
				StringBuilder sb = new StringBuilder();
				while (char.IsDigit(CurrentChar))
				{
					sb.Append(CurrentChar);
					this.Advance();
				}
				this.SkipWhiteSpaces();
				return sb.ToString();
			}

			#endregion scanner

			#region functions

			/// <summary>
			/// Reads comma- or semicolon-separated arguments up to the closing parenthesis and
			/// records each argument's starting stack count in the current _argsInfo list. An empty
			/// argument becomes a MissingArgToken, so (1,,3) records three starts and returns 3,
			/// and () returns 0.
			/// </summary>
			int InPutParamList()
			{
				int count = 0;
				_offsets.Push(_stack.Count);

				if (CurrentChar != ')')
				{
					_argsInfo.Peek().Add(_stack.Count);
					this.InPutExprList();
					count++;
				}

				while (CurrentChar == ',' || CurrentChar == ';')
				{
					_argsInfo.Peek().Add(_stack.Count);
					this.Advance(true);
					_offsets.Push(_stack.Count);
					if (CurrentChar == ',' || CurrentChar == ';')
					{
						_stack.Push(new MissingArgToken(this.GetSheet()));
						_offsets.Pop();
						count++;
					}
					else
					{
						this.InPutExprList();
						_offsets.Pop();
						count++;
					}
				}

				_offsets.Pop();
				return count;
			}

			/// <summary>
			/// A pending space is held back while the arguments are read. It is then pushed as an
			/// attribute after all argument tokens, just before the function token.
			/// </summary>
			void InPutFunction(string name)
			{
				ParamClass firstClass = ParamClass.None;
				FuncItemType type = FuncTokenBase.GetFunctionType(name);
				if (type != FuncItemType.UNKNOWN)
				{
					FunctionSignature signature = FuncTokenBase.GetSignature(type);
					if (signature.argTypes != null && signature.argTypes.Length > 0)
					{
						firstClass = signature.argTypes[0];
					}
				}

				SpaceType space = NoSpace;
				if (this.ss != NoSpace)
				{
					space = this.ss;
					this.ss = NoSpace;
				}

				_argsInfo.Push(new List<int>());
				_paramTypes.Push(firstClass);

				int start = _stack.Count;
				this.Match('(');
				int argCount = this.InPutParamList();
				this.Match(')');

				// PackSubExpr may push extra tokens before the function token is pushed here: jump
				// attributes for IF and CHOOSE, and a name token for unknown functions.
				FormulaToken function = this.PackSubExpr(name, argCount, start);
				if (space != NoSpace)
				{
					this.PushSpecial(space);
				}

				_stack.Push(function);
				_paramTypes.Pop();
				_argsInfo.Pop();
			}

			/// <summary>
			/// Builds the token for a finished call whose argument tokens sit above start. IF and
			/// CHOOSE get jump attributes, GOTO a skip attribute, SUM over one argument a sum
			/// attribute, and a single-space name a space attribute. Any other name becomes a
			/// function token whose operands are its arguments' root tokens.
			/// </summary>
			private FormulaToken PackSubExpr(string name, int argCount, int start)
			{
				int count = _stack.Count - start;
				int found = 0;
				FormulaToken[] items;

				switch (name.ToUpper())
				{
					case "IF":
						return this.PackIf(argCount);
					case "CHOOSE":
						return this.PackChoose(argCount);
					case "GOTO":
						return new AttributeToken(this.GetSheet(), OperandType.Skip, 0);
					case "SUM":
						// For SUM with at most two arguments, the root tokens are counted. With
						// exactly one, the Sum attribute replaces the function token; otherwise a
						// normal SUM function is built below.
						if (argCount <= 2)
						{
							items = _stack.ToArray();
							AttributeToken sum = new AttributeToken(this.GetSheet(), OperandType.Sum, 0);
							for (int i = 0; i < count; i++)
							{
								InsertToken(sum.Operands(), items[i]);
								// Adding SpannedTokenCount skips the tokens belonging to the
								// operand just listed, so only each argument's root token is
								// taken.
								i += items[i].SpannedTokenCount();
								found++;
							}
							if (found == 1)
							{
								return sum;
							}
						}
						break;
					case " ":
						return new AttributeToken(this.GetSheet(), SpaceType.Space, 1);
				}

				FunctionSignature signature;
				FuncTokenBase function;
				FuncItemType type = FuncTokenBase.GetFunctionType(name);

				if (type != FuncItemType.UNKNOWN)
				{
					signature = FuncTokenBase.GetSignature(type);
					// Volatile functions use FunctionToken without an argument count; all others
					// record argCount.
					if (signature.isVolatile)
					{
						function = new FunctionToken(this.GetSheet(), name);
					}
					else
					{
						function = new ArgumentFunctionToken(this.GetSheet(), name, argCount);
					}
				}
				else
				{
					// An unknown name is added to FilterBlocks with "#REF!", at the index
					// nameIndex held before the Add. It is called through EXTERNAL with one extra
					// argument, a TableRangeToken of sheet index and name index inserted beneath
					// the arguments. FOO(1) therefore yields TableRangeToken, 1 and EXTERNAL with
					// argCount 2.
					type = FuncItemType.EXTERNAL;
					signature = FuncTokenBase.GetSignature(type);
					function = new ArgumentFunctionToken(this.GetSheet(), "EXTERNAL", argCount + 1);
					int nameIndex = this.GetSheet().FilterBlocks.Count;
					this.GetSheet().FilterBlocks.Add(new DefinedName(this.GetSheet(), name, "#REF!"));
					int sheetIndex = this.GetWorksheet() != null ? this.GetSheet().Sheets.IndexOf(this.GetWorksheet()) : 0;
					this.InsertAt(start, new TableRangeToken(this.GetSheet(), sheetIndex, nameIndex));
				}

				// items is top first, so operands are added from the last argument back to the
				// first.
				items = _stack.ToArray();
				ParamClass returnClass = signature.returnType;
				int areaCount = 0;

				for (int i = 0; i < count; i++)
				{
					function.Operands().Add(items[i]);
					if (items[i] is AreaReferenceToken)
					{
						areaCount++;
					}
					i += items[i].SpannedTokenCount();
				}

				function.SetParamClass(returnClass);

				// When a Value function has more than one area-reference operand, those areas
				// become Reference.
				if (areaCount > 1 && function.GetParamClass() == ParamClass.Value)
				{
					foreach (FormulaToken operand in function.Operands())
					{
						if (operand is AreaReferenceToken)
						{
							operand.SetParamClass(ParamClass.Reference);
						}
					}
				}

				if (_stack.Count > 0 && refToken != null && _stack.Peek() is SharedStringToken &&
					refToken.StringIndex == ((SharedStringToken)_stack.Peek()).StringIndex)
				{
					function.SetParamClass(ParamClass.Array);
				}

				return function;
			}

			/// <summary>
			/// Rebuilds the CHOOSE arguments with jump attributes between them. All tokens from the
			/// first argument's start are popped and pushed onto tstack, each preceded by a Skip
			/// attribute or the shared Choose attribute. Byte offsets are added up to fill the
			/// Choose attribute's offset table, and the tokens then return to _stack in their
			/// original order.
			/// </summary>
			private FormulaToken PackChoose(int argCount)
			{
				List<int> argsInfo = _argsInfo.Peek();
				Stack<FormulaToken> tstack = new Stack<FormulaToken>();
				int num = _stack.Count - argsInfo[0];
				// jumpCount is the number of tokens after the first argument: all popped tokens
				// minus those between the first two argument starts.
				int jumpCount = num - argsInfo[1] + argsInfo[0];
				List<int> addrIndex = new List<int>();
				int offset = 0;

				ArgumentFunctionToken res = new ArgumentFunctionToken(this.GetSheet(), "CHOOSE", argCount);
				AttributeToken ptgChoose = new AttributeToken(this.GetSheet(), OperandType.Choose, argCount - 1);

				for (int ii = 0; ii < num; ii++)
				{
					FormulaToken item = _stack.Pop();
					InsertToken(res.Operands(), item);

					if (ii < jumpCount)
					{
						tstack.Push(new AttributeToken(this.GetSheet(), OperandType.Skip, offset + 3));
						offset += 4;
					}
					else
					{
						tstack.Push(ptgChoose);
						offset += ptgChoose.GetSize();
					}

					addrIndex.Add(offset);
					offset += item.TokenSize();
					tstack.Push(item);

					foreach (FormulaToken operand in item.Operands())
					{
						offset += operand.TokenSize();
						tstack.Push(item);
					}
				}

				// The offset table starts with twice the entry count, followed by each earlier
				// recorded position's distance to the last one, nearest first.
				if (addrIndex.Count > 0)
				{
					int idsnum = addrIndex.Count;
					int len = addrIndex[idsnum - 1];

					ptgChoose.GetOffsets().Add(2 * idsnum);

					for (int i = idsnum - 1; i > 0; i--)
					{
						ptgChoose.GetOffsets().Add(len - addrIndex[i - 1]);
					}
				}

				while (tstack.Count > 0)
				{
					_stack.Push(tstack.Pop());
				}

				return res;
			}

			/// <summary>
			/// Lays out IF as condition, If attribute, then-branch, an optional Skip and
			/// else-branch, and a final Skip of 3, with distances taken from TokenSize. A 5-byte
			/// then-branch and 6-byte else-branch give offset 11 and If payload 15. After the
			/// then-branch is restored, offset is 6, the payload is 9 and the Skip is 13.
			/// </summary>
			private FormulaToken PackIf(int argCount)
			{
				List<int> argsInfo = _argsInfo.Peek();
				Stack<FormulaToken> tstack = new Stack<FormulaToken>();
				int num = _stack.Count - argsInfo[0];
				int offset = 0;

				ArgumentFunctionToken res = new ArgumentFunctionToken(this.GetSheet(), "SPECIAL", argCount);

				int ii = 0;

				// Pops every token after the condition, that is the then- and else-branch tokens,
				// summing their sizes into offset.
				while (ii < num - (argsInfo.Count > 1 ? argsInfo[1] : 0) + argsInfo[0])
				{
					FormulaToken item = _stack.Pop();
					InsertToken(res.Operands(), item);
					offset += item.TokenSize();
					tstack.Push(item);
					ii++;
				}

				AttributeToken op = new AttributeToken(this.GetSheet(), OperandType.If, offset + 4);
				// The If attribute's operand is the condition's root token, which is now on top.
				op.Operands().Add(_stack.Peek());
				InsertToken(res.Operands(), op);
				_stack.Push(op);

				if (argsInfo.Count > 2)
				{
					// Restores the then-branch. offset falls to the else-branch size, and
					// subtracting that from the payload leaves the then-branch size plus 4.
					for (int jj = 0; jj < argsInfo[2] - argsInfo[1]; jj++)
					{
						FormulaToken item1 = tstack.Pop();
						InsertToken(res.Operands(), item1);
						offset -= item1.TokenSize();
						_stack.Push(item1);
					}

					op.Payload = op.Payload - offset;
					_stack.Push(new AttributeToken(this.GetSheet(), OperandType.Skip, offset + 7));
					InsertToken(res.Operands(), _stack.Peek());
				}

				int noelements = 0;
				// Restores the remaining tokens: the else-branch when there is one, otherwise the
				// then-branch.
				while (noelements < num - (argsInfo.Count > 2 ? argsInfo[2] : argsInfo[1]) + argsInfo[0])
				{
					FormulaToken item2 = tstack.Pop();
					InsertToken(res.Operands(), item2);
					offset -= item2.TokenSize();
					_stack.Push(item2);
					noelements++;
				}

				_stack.Push(new AttributeToken(this.GetSheet(), OperandType.Skip, 3));
				InsertToken(res.Operands(), _stack.Peek());

				// Array kinds make the IF token Reference class.
				if (refToken != null || kind == FormulaKind.ArrayMode || kind == FormulaKind.ArrayMode2)
				{
					res.SetParamClass(ParamClass.Reference);
					refToken = null;
				}

				return res;
			}

			#endregion functions

			#region names

			/// <summary>
			/// Reads a plain or quoted name and decides what it is: a function call before '(', a
			/// range before ':', a sheet-qualified item before '!', a defined name, TRUE or FALSE,
			/// a cell reference, or else a new defined name.
			/// </summary>
			void InPutName(bool allowUnion)
			{
				string name;

				if (CurrentChar == '\'')
				{
					this.Match(false, '\'');
					name = this.ReadUntil('\'');
					this.Match('\'');
				}
				else
				{
					name = this.GetName(false);
				}

				// When nothing name-like is here, the text is read as an expression list instead.
				if (name == string.Empty)
				{
					this.InPutExprList();
					return;
				}

				if (CurrentChar == '(')
				{
					this.InPutFunction(name.ToUpper());
					return;
				}

				if (CurrentChar == ':')
				{
					this.Match(':');
					string second = this.GetName();
					int firstIndex = this.GetSheet().DefinedNames.IndexOf(name);
					int secondIndex = this.GetSheet().DefinedNames.IndexOf(second);

					// If either end is a defined name, both ends are pushed as name or cell
					// tokens, joined by a ColonToken and wrapped as Reference. Defined names are
					// 1-based in tokens, hence index + 1.
					if (firstIndex >= 0 || secondIndex >= 0)
					{
						_offsets.Push(_stack.Count);

						if (firstIndex >= 0)
						{
							_stack.Push(new SharedStringToken(this.GetSheet(), firstIndex + 1, this.GetNameClass(this.GetSheet().DefinedNames.GetName(firstIndex))));
						}
						else
						{
							_stack.Push(new CellReferenceToken(this.GetSheet(), name.ToUpper()));
						}

						if (secondIndex >= 0)
						{
							_stack.Push(new SharedStringToken(this.GetSheet(), secondIndex + 1, this.GetNameClass(this.GetSheet().DefinedNames.GetName(secondIndex))));
						}
						else
						{
							_stack.Push(new CellReferenceToken(this.GetSheet(), second.ToUpper()));
						}

						_stack.Push(new ColonToken(this.GetSheet()));
						this.Wrap(_offsets.Peek(), ParamClass.Reference);
						_offsets.Pop();
						return;
					}

					// A range ending in INDIRECT or OFFSET becomes the start cell, then the
					// function call, then a ColonToken.
					if (second.Equals("INDIRECT") || second.Equals("OFFSET"))
					{
						_stack.Push(new CellReferenceToken(this.GetSheet(), name.ToUpper()));
						this.InPutFunction(second);
						_stack.Push(new ColonToken(this.GetSheet()));
						return;
					}

					// When both ends are plain, one AreaReferenceToken gets the upper-cased text,
					// so a1:b2 becomes A1:B2.
					_stack.Push(new AreaReferenceToken(this.GetSheet(), name.ToUpper() + ":" + second.ToUpper()));
					return;
				}

				if (CurrentChar == '!')
				{
					this.Match('!');
					string sheetName = name;

					// In the Sheet!#ERR! form, the error name becomes an ErrorToken2 code.
					if (CurrentChar == '#')
					{
						this.Match(false, '#');
						string error = this.GetErrorName();
						this.Match(false, '!');
						byte code = Cell2.ErrorToCode(new Exception(error));
						_stack.Push(new ErrorToken2(this.GetSheet(), code));
						return;
					}

					string reference = this.GetName(false);

					if (CurrentChar == ':')
					{
						this.Match(':');
						string last = this.GetName(false).ToUpper();
						_stack.Push(new AreaRefToken(this.GetSheet(), sheetName, reference.ToUpper() + ":" + last));
						return;
					}

					int referenceIndex = this.GetSheet().DefinedNames.IndexOf(reference);
					if (referenceIndex != -1)
					{
						ParamClass referenceClass = this.GetNameClass(this.GetSheet().DefinedNames.GetName(referenceIndex));
						_stack.Push(new SharedStringToken(this.GetSheet(), referenceIndex + 1, referenceClass));
						return;
					}

					// Neither a range nor a defined name: a cell on the named sheet.
					_stack.Push(new CellRefToken(this.GetSheet(), sheetName, reference.ToUpper()));
					return;
				}

				int nameIndex = this.GetSheet().DefinedNames.IndexOf(name);
				if (nameIndex != -1)
				{
					ParamClass nameClass = this.GetNameClass(this.GetSheet().DefinedNames.GetName(nameIndex));
					_stack.Push(new SharedStringToken(this.GetSheet(), nameIndex + 1, nameClass));
					return;
				}

				if (name.ToUpper().Equals("TRUE"))
				{
					_stack.Push(new BoolToken(this.GetSheet(), true));
					return;
				}

				if (name.ToUpper().Equals("FALSE"))
				{
					_stack.Push(new BoolToken(this.GetSheet(), false));
					return;
				}

				// Column letters followed by row digits, such as A1, become a cell reference;
				// lower-case text does not qualify.
				if (IsColumnLike(name))
				{
					_stack.Push(new CellReferenceToken(this.GetSheet(), name));
					return;
				}

				// Any other name is added as a defined name with an empty area. The new count
				// equals its 1-based index, matching the index + 1 form above.
				this.GetSheet().DefinedNames.Add(name, new CellRange4());
				_stack.Push(new SharedStringToken(this.GetSheet(), this.GetSheet().DefinedNames.Count));
			}

			/// <summary>
			/// Picks a defined name's class from its first area, with Reference as the default. For
			/// a non-default area, Shared formulas use Value for a single row or column, ArrayMode
			/// uses Array for more than one cell and Value for one, and other kinds use Value only
			/// for a single cell. A 1×5 area is Value for Shared and Reference otherwise.
			/// </summary>
			private ParamClass GetNameClass(NamedRange namedRange)
			{
				ParamClass result = ParamClass.Reference;
				CellRange4 area = namedRange.FirstArea;

				if (area != null && !area.IsDefault)
				{
					switch (kind)
					{
						case FormulaKind.Shared:
							if (area.RowCount <= 1 || area.ColCount <= 1)
							{
								result = ParamClass.Value;
							}
							break;
						case FormulaKind.ArrayMode:
							if (area.RowCount > 1 || area.ColCount > 1)
							{
								result = ParamClass.Array;
							}
							else
							{
								result = ParamClass.Value;
							}
							break;
						default:
							if (area.RowCount <= 1 && area.ColCount <= 1)
							{
								result = ParamClass.Value;
							}
							break;
					}
				}

				return result;
			}

			/// <summary>
			/// Accepts upper-case letters followed by digits whose first digit is not 0: A1 and
			/// AB12 pass, while A01, a1, A1B and AB fail. '$' is neither a letter, lower case nor
			/// punctuation, so $B$2 also passes.
			/// </summary>
			internal static bool IsColumnLike(string text)
			{
				bool hasDigit = false;

				foreach (char ch in text)
				{
					if (char.IsDigit(ch))
					{
						if (!hasDigit && ch == '0')
						{
							return false;
						}
						hasDigit = true;
					}
					else
					{
						if (char.IsLower(ch))
						{
							return false;
						}
						if (char.IsPunctuation(ch) || char.IsWhiteSpace(ch))
						{
							return false;
						}
						if (char.IsLetter(ch) && hasDigit)
						{
							return false;
						}
					}
				}

				return hasDigit;
			}

			#endregion names

			#region operators

			/// <summary>
			/// Binary operators consume the operator, read only the next term, and push the
			/// operator over the tokens since the current offset; the left operand is already on
			/// the stack.
			/// </summary>
			void TMultiply()
			{
				this.Match('*');
				this.InPutSetTerm(false);
				this.PushOperator(new MultiplyToken(this.GetSheet()));
			}

			void TDivide()
			{
				this.Match('/');
				this.InPutSetTerm(false);
				this.PushOperator(new DivideToken(this.GetSheet()));
			}

			/// <summary>
			/// After the right term, InPutArith continues with further + - * / before the minus is
			/// pushed. For 1-2*3 the stack holds 1, 2, 3, the multiply and then the minus token.
			/// </summary>
			void TPlus()
			{
				this.Match(false, '+');
				this.InPutSetTerm(false);
				this.InPutArith();
				this.PushOperator(new PercentPlusToken(this.GetSheet()));
			}

			void TMinus()
			{
				this.Match(false, '-');
				this.InPutSetTerm(false);
				this.InPutArith();
				this.PushOperator(new PercentMinusToken(this.GetSheet()));
			}

			void TConcat()
			{
				char prevch = PrevChar;
				this.Match(false, '&');

				// Starting a new concatenation closes the left side, except when the previous
				// operator was also &.
				if (!(_stack.Peek() is AmpersandToken))
				{
					this.Wrap(_offsets.Peek());
					this.FlushPending();
				}

				// The right operand gets its own offset so Wrap groups only its tokens.
				_offsets.Push(_stack.Count);

				bool firstParam = this.IsFirstParam();
				if (firstParam && CurrentChar == ' ')
				{
					this.Match(' ');
					this.PushSpecial(SpaceType.Space);
				}

				this.InPutExpr(firstParam);
				this.Wrap(_offsets.Peek());
				this.InPutArith();
				_offsets.Pop();

				// A space typed before '&' becomes a space attribute ahead of the AmpersandToken.
				if (prevch == ' ' && !(_stack.Peek() is AttributeToken))
				{
					this.PushSpecial(SpaceType.Space);
				}

				this.PushOperator(new AmpersandToken(this.GetSheet()));
			}

			void TPower()
			{
				this.Match('^');
				this.InPutSetTerm(false);
				this.PushOperator(new PowerToken(this.GetSheet()));
			}

			void TEquals()
			{
				this.Match('=');
				this.InPutSetTerm(false);
				this.PushOperator(new EqualToken(this.GetSheet()));
			}

			/// <summary>
			/// Places a PercentToken directly above the nearest ArrayStartToken and returns the
			/// tokens that were above it in their order.
			/// </summary>
			void TPercent()
			{
				this.Match('%');

				List<FormulaToken> popped = new List<FormulaToken>();
				while (!(_stack.Peek() is ArrayStartToken))
				{
					if (_stack.Count <= 1)
					{
						// The tokens taken off are put back as they were.
						for (int i = popped.Count - 1; i >= 0; i--)
						{
							_stack.Push(popped[i]);
						}
						return;
					}
					popped.Add(_stack.Pop());
				}

				_stack.Push(new PercentToken(this.GetSheet()));
				for (int i = popped.Count - 1; i >= 0; i--)
				{
					_stack.Push(popped[i]);
				}
			}

			void TLT()
			{
				this.Match('<');
				this.InPutSetTerm(false);
				this.PushOperator(new LessToken(this.GetSheet()));
			}

			void TLE()
			{
				this.Match('<');
				this.Match('=');
				this.InPutSetTerm(false);
				this.PushOperator(new LessEqualToken(this.GetSheet()));
			}

			void TGT()
			{
				this.Match('>');
				this.InPutSetTerm(false);
				this.PushOperator(new GreaterToken(this.GetSheet()));
			}

			void TGE()
			{
				this.Match('>');
				this.Match('=');
				this.InPutSetTerm(false);
				this.PushOperator(new GreaterEqualToken(this.GetSheet()));
			}

			void TNE()
			{
				// Consumes two characters, so both <> and != are accepted.
				this.Match('!', '<');
				this.Match('=', '>');
				this.InPutSetTerm(false);
				this.PushOperator(new NotEqualToken(this.GetSheet()));
			}

			#endregion operators

			#region inputlist

			/// <summary>
			/// Reads one operand term: a parenthesized list, a name, a string, a signed
			/// sub-expression, an error, a number or an array constant. A leading space is
			/// remembered as pending.
			/// </summary>
			void InPutSetTerm(bool allowUnion)
			{
				if (CurrentChar == ' ')
				{
					this.Match(' ');
					this.ss = SpaceType.Space;
				}

				if (CurrentChar == '(')
				{
					this.Match('(');
					// The pending space is set aside while the inner list is read and restored
					// afterwards, so it is not emitted inside the parentheses.
					SpaceType saved = this.ss;
					this.ss = NoSpace;
					fromnexpr = true;
					this.InPutExprList();
					fromnexpr = false;
					this.ss = saved;
					this.Match(false, ')');
					_stack.Push(new ParenthesesToken(this.GetSheet()));
					return;
				}

				if (CurrentChar == '\'' || IsNameStart(CurrentChar))
				{
					this.InPutName(allowUnion);
					return;
				}

				if (CurrentChar == '"')
				{
					this.Match(false, '"');
					string text = this.ReadUntil('"');
					this.Match('"');
					// A pending space is pushed first so it comes before the string in the output.
					this.FlushSpecial();
					_stack.Push(new StringToken(this.GetSheet(), text));
					return;
				}

				if (CurrentChar == '+')
				{
					// A sign inside a term waits on _currStack while the rest is read as a full
					// list.
					_currStack.Push(new AddToken(this.GetSheet()));
					this.Match(false, '+');
					this.InPutExprList();
					return;
				}

				if (CurrentChar == '-')
				{
					_currStack.Push(new SubtractToken(this.GetSheet()));
					this.Match(false, '-');
					this.InPutExprList();
					return;
				}

				if (CurrentChar == '#')
				{
					this.Match(false, '#');
					string error = this.GetErrorName();
					this.Match(false, '!');

					// #REF! followed by '=' starts a comparison with a ReferenceErrorToken as its
					// left side, read within its own offset.
					if (error.Equals("REF") && CurrentChar == '=')
					{
						_offsets.Push(_stack.Count);
						_stack.Push(new ReferenceErrorToken(this.GetSheet()));
						this.InPutOperators(true, this.IsFirstParam());
						this.InPutArith();
						_offsets.Pop();
						return;
					}

					byte code = Cell2.ErrorToCode(new Exception(error));
					_stack.Push(new ErrorToken2(this.GetSheet(), code));
					return;
				}

				if (CurrentChar == '.')
				{
					this.Match('.');
					if (char.IsDigit(CurrentChar))
					{
						// .5 is read as 0.5 with the invariant culture.
						string number = string.Format("0.{0}", this.GetDigits());
						_stack.Push(new NumberToken(this.GetSheet(), Convert.ToDouble(number, CultureInfo.InvariantCulture)));
						return;
					}
				}
				else if (char.IsDigit(CurrentChar))
				{
					char prevch = PrevChar;
					string digits = this.GetDigits();

					if (CurrentChar == '.')
					{
						this.Match('.');
						if (char.IsDigit(CurrentChar))
						{
							digits = digits + "." + this.GetDigits();
						}
						_stack.Push(new NumberToken(this.GetSheet(), Convert.ToDouble(digits, CultureInfo.InvariantCulture)));
						return;
					}

					// Digits that run on into a name, such as 2x, are rewound and read as a name.
					if (CurrentChar == '_' || CurrentChar == '\'' || IsNameStart(CurrentChar))
					{
						index -= digits.Length;
						this.InPutName(false);
						return;
					}

					try
					{
						// Integers that fit Int16 (up to 32767) become IntegerToken2, unless a
						// pending minus right before them makes a negative NumberToken, as for -5.
						// Larger values such as 40000 overflow and become a double.
						int number = Convert.ToInt16(digits);
						if (prevch == '-' && _currStack.Count > 0 && _currStack.Peek() is SubtractToken)
						{
							_currStack.Pop();
							_stack.Push(new NumberToken(this.GetSheet(), (double)(-number)));
						}
						else
						{
							_stack.Push(new IntegerToken2(this.GetSheet(), number));
						}
					}
					catch (OverflowException)
					{
						double number = Convert.ToDouble(digits);
						if (_currStack.Count > 0 && _currStack.Peek() is SubtractToken)
						{
							_currStack.Pop();
							number = -number;
						}
						_stack.Push(new NumberToken(this.GetSheet(), number));
					}
				}
				else
				{
					if (CurrentChar == '{')
					{
						this.Match('{');
						ArrayConstantToken array = new ArrayConstantToken(this.GetSheet());

						while (true)
						{
							// Each element is read up to ',', ';' or '}'. Every comma met raises
							// ColumnCount by one and every semicolon raises RowCount by one.
							array.AddValue(this.ReadUntil(',', ';', '}'));
							if (CurrentChar == ',')
							{
								this.Match(',');
								array.ColumnCount = array.ColumnCount + 1;
							}
							else
							{
								if (CurrentChar != ';')
								{
									break;
								}
								this.Match(';');
								array.RowCount = array.RowCount + 1;
							}
						}

						this.Match('}');
						_stack.Push(array);
						return;
					}

					if (CurrentChar == '[')
					{
						// '[' throws NotSupportedException; other unrecognized characters push
						// nothing.
						throw new NotSupportedException();
					}
				}
			}

			void InPutExpr(bool allowOperators)
			{
				this.InPutExpr(allowOperators, this.IsFirstParam());
			}

			/// <summary>
			/// Reads a term and, when operators are allowed, the operators after it. Inside
			/// parentheses, commas always count as unions.
			/// </summary>
			void InPutExpr(bool allowOperators, bool allowUnion)
			{
				this.InPutSetTerm(allowUnion);
				if (allowOperators)
				{
					if (!allowUnion && fromnexpr)
					{
						allowUnion = true;
					}
					this.InPutOperators(true, allowUnion);
				}
			}

			/// <summary>
			/// Loops over operator characters until one ends the expression. Arithmetic operators
			/// first flush pending signs and then turn off unions. A comma is a union only when
			/// allowed and otherwise ends the expression so the caller can treat it as an argument
			/// separator. A space may be padding before an operator or an intersection between
			/// terms.
			/// </summary>
			void InPutOperators(bool allowOperators, bool allowUnion)
			{
				while (true)
				{
					switch (CurrentChar)
					{
						case '*':
							this.FlushPending();
							this.TMultiply();
							allowUnion = false;
							break;
						case '/':
							this.FlushPending();
							this.TDivide();
							allowUnion = false;
							break;
						case '+':
							this.FlushPending();
							this.TPlus();
							allowUnion = false;
							break;
						case '-':
							this.FlushPending();
							this.TMinus();
							allowUnion = false;
							break;
						case '^':
							this.FlushPending();
							this.TPower();
							allowUnion = false;
							break;
						case '&':
							this.TConcat();
							break;
						case '=':
							this.TEquals();
							break;
						case '%':
							this.TPercent();
							break;
						case '<':
							if (NextChar == '=')
							{
								this.TLE();
							}
							else if (NextChar == '>')
							{
								this.TNE();
							}
							else
							{
								this.TLT();
							}
							break;
						case '>':
							if (NextChar == '=')
							{
								this.TGE();
							}
							else
							{
								this.TGT();
							}
							break;
						case '!':
							if (NextChar == '=')
							{
								this.TNE();
							}
							else
							{
								allowOperators = false;
							}
							break;
						case ',':
							if (!allowUnion)
							{
								allowOperators = false;
							}
							else
							{
								// For a union, the right side is a term plus adjacent operators,
								// read one pass at a time while spaces follow. The
								// ArgSeparatorToken then takes everything pushed since start.
								this.Match(false, ',');
								if (CurrentChar == ' ')
								{
									this.Match(' ');
									this.PushSpecial(SpaceType.Space);
								}

								int start = _stack.Count;
								this.InPutSetTerm(true);
								do
								{
									this.InPutOperators(false, false);
								}
								while (CurrentChar == ' ');
								this.PushOperator(new ArgSeparatorToken(this.GetSheet()), start);
							}
							break;
						case ' ':
							{
								this.Match(false, ' ');
								FormulaToken last = _stack.Count > 0 ? _stack.Peek() : null;

								if (CurrentChar == ' ')
								{
									this.Match(' ');
									if (last is AttributeToken && ((AttributeToken)last).Flags == OperandType.Space)
									{
										this.PushSpecial(SpaceType.Space);
									}
									else
									{
										if (this.ss != NoSpace)
										{
											this.PushSpecial(this.ss);
										}
										this.ss = SpaceType.Space;
									}
								}

								// A space before an operator becomes a space attribute. After a
								// name, an OpenParenToken is pushed as well; after an
								// OpenParenToken, the attribute is slipped beneath it.
								if (CurrentChar == '*' || CurrentChar == '/' || CurrentChar == '^' || CurrentChar == '&' ||
									CurrentChar == '=' || CurrentChar == '%' || CurrentChar == '<' || CurrentChar == '>')
								{
									if (last is AttributeToken && ((AttributeToken)last).Flags == OperandType.Space)
									{
										this.PushSpecial(SpaceType.Space);
										this.ss = NoSpace;
									}
									else if (last is SharedStringToken)
									{
										this.PushSpecial(SpaceType.Space);
										_stack.Push(new OpenParenToken(this.GetSheet()));
									}
									else if (last is OpenParenToken)
									{
										last = _stack.Pop();
										this.PushSpecial(SpaceType.Space);
										_stack.Push(last);
									}
								}
								else
								{
									// A space before '(' at the start of the formula is remembered
									// as SpaceBeforeOpenParen. Elsewhere the parenthesized term is
									// read and an OpenParenToken is pushed after it.
									if (CurrentChar == '(')
									{
										if (_stack.Count == 0)
										{
											this.ss = SpaceType.SpaceBeforeOpenParen;
											this.InPutSetTerm(allowUnion);
											continue;
										}

										this.InPutSetTerm(allowUnion);
										_stack.Push(new OpenParenToken(this.GetSheet()));
										continue;
									}

									// Spaces before ')' or before , + - stay pending for whatever
									// comes next.
									if (CurrentChar == ')')
									{
										this.ss = SpaceType.SpaceBeforeCloseParen;
									}
									else if (CurrentChar == ',' || CurrentChar == '+' || CurrentChar == '-')
									{
										this.ss = SpaceType.Space;
									}
									else
									{
										if (_stack.Count == 0)
										{
											this.PushSpecial(SpaceType.Space);
										}
										else if (this.ss != NoSpace && _stack.Count == 1)
										{
											this.InsertAt(0, new AttributeToken(this.GetSheet(), this.ss, 1));
											this.ss = NoSpace;
										}

										// For a space between two terms, the next term is read,
										// and after a name or a parenthesis an OpenParenToken
										// follows it.
										bool intersect = last is SharedStringToken || last is OpenParenToken || last is ParenthesesToken;
										this.InPutSetTerm(true);
										if (intersect)
										{
											_stack.Push(new OpenParenToken(this.GetSheet()));
										}
									}
								}
								break;
							}
						case ':':
							// Range operator: the ColonToken goes after both ends.
							this.Match(':');
							this.InPutSetTerm(false);
							_stack.Push(new ColonToken(this.GetSheet()));
							break;
						default:
							allowOperators = false;
							break;
					}

					if (!allowOperators)
					{
						break;
					}
				}
			}

			/// <summary>
			/// Reads a full expression under its own offset: an optional leading sign, one
			/// expression with its operators, then any trailing + - * /. The sign is flushed right
			/// after the first expression so it applies only to that operand.
			/// </summary>
			void InPutExprList()
			{
				_offsets.Push(_stack.Count);
				char first = CurrentChar;

				if (first == '+')
				{
					this.Match(false, '+');
					_currStack.Push(new AddToken(this.GetSheet()));
				}
				else if (first == '-')
				{
					this.Match(false, '-');
					_currStack.Push(new SubtractToken(this.GetSheet()));
				}

				this.InPutExpr(true);

				if (first == '+' || first == '-')
				{
					if (_currStack.Count > 0)
					{
						this.FlushPending();
					}
				}

				this.InPutArith();
				_offsets.Pop();
			}

			/// <summary>
			/// Emits any pending space first, then applies + - * / for as long as they follow. Each
			/// branch checks CurrentChar again after the previous one has moved on.
			/// </summary>
			void InPutArith()
			{
				if (this.ss != NoSpace)
				{
					this.PushSpecial(this.ss);
					this.ss = NoSpace;
				}

				while (CurrentChar == '+' || CurrentChar == '-' || CurrentChar == '*' || CurrentChar == '/')
				{
					if (CurrentChar == '+')
					{
						this.TPlus();
					}
					if (CurrentChar == '-')
					{
						this.TMinus();
					}
					if (CurrentChar == '*')
					{
						this.TMultiply();
					}
					if (CurrentChar == '/')
					{
						this.TDivide();
					}
				}
			}

			#endregion inputlist
		}

		#endregion structure
	}
}
