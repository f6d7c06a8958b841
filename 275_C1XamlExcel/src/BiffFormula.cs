/*
 * Holds one spreadsheet formula in whichever form it was given: raw bytes, source text, or a stack
 * of parsed tokens. It converts between these forms on demand. The nested Parser turns text into
 * tokens, emitting operands before their operators, and then assigns operand classes. ToArray
 * serializes a token stack to bytes, Parse reads bytes back, and ToString rebuilds text by
 * replaying the tokens against a stack of strings. Shared formulas keep a second, relative token
 * stack that SharedToReal and RealToShared translate against SharedRow and SharedColumn. Several
 * getters (IsShared, IsTable, Tokens) parse the stored text lazily on first use and cache the
 * resulting stack.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using C1.Xaml.Excel.Tokens;
using System.Globalization;


namespace C1.Xaml.Excel
{
	/// <summary>
	/// The owner given to a constructor or set through Book or Sheet decides two things: which
	/// workbook resolves names, and which sheet holds the shared and table formula lists. Book and
	/// Sheet return null for any other kind of owner.
	/// </summary>
	internal class BiffFormula
	{
        /// <summary>
        /// Creates a formula with an owner but no content; Data, Text, Tokens or Value supply the
        /// content afterwards.
        /// </summary>
        internal BiffFormula(object owner)
        {
            _owner = owner;
        }

        /// <summary>
        /// Stores the text without parsing it. No owner is set, so nothing is tokenized until an
        /// owner is assigned and Tokens, IsShared or IsTable is read.
        /// </summary>
        internal BiffFormula(string formula)
        {
            _value = formula;
        }

		#region internal members

        internal byte[] Data
        {
            // Serializes the token stack fresh on every read when one exists. The setter leaves
            // _tokens in place, so assigned bytes are returned only while no tokens have been
            // parsed or set.
            get
            {
                if (_tokens == null)
                    return _data;
                else
                    return ToArray(_tokens);
            }
            set{  _data = value;        }
        }

		internal byte[] SharedData
		{
			// When shared tokens exist, the shared-formula record is rebuilt from them on each
			// read, and any stored _sharedData bytes are ignored.
			get
			{
                if (_sharedTokens == null)
                    return _sharedData;
                else

				return GetSharedData();
			}
			set { _sharedData = value;	}
		}

        internal FormulaFlags Options
        {
            get { return _options; }
            set { _options = value; }
        }

        /// <summary>
        /// The source text; GetText uses it only when it is a string, and any other value counts as
        /// no text.
        /// </summary>
        public object Value
        {
            get { return this._value; }
            set { this._value = value; }
        }

		/// <summary>
		/// Builds the shared-formula record body in this order: first and last row as ushorts,
		/// first and last column as bytes, then either an array block or a zero ushort, then the
		/// token bytes. For example, an area holding a single cell reference at row 4, column 2
		/// writes rows 4,4 and columns 2,2.
		/// </summary>
		private byte[] GetSharedData()
		{
			byte[] data;
                
            // Array-shared tokens are stored relative to SharedRow and SharedColumn, so they are
            // resolved back to absolute references before serializing. Other shared tokens are
            // written in their relative form.
            if ((_options & FormulaFlags.ArrayShared) != 0)
                data = ToArray(SharedToReal(_sharedTokens));
            else
			    data = ToArray(_sharedTokens);

			// _sharedArea must be set and hold at least one cell reference. With one reference the
			// range collapses to that cell for both ends.
			var cells = this._sharedArea.CellReferences;

            using (var ms = new MemoryStream())
            using (var bw = new BinaryWriter(ms))
            {
                bw.Write((ushort)cells[0].Row);
				bw.Write((ushort)(cells.Length > 1 ? cells[1].Row : cells[0].Row));

				bw.Write((byte)cells[0].Column);
				bw.Write((byte)(cells.Length > 1 ? cells[1].Column : cells[0].Column));

				if (this.IsArray)
				{
					// Array block: the low two bits of the options, the anchor row and column,
					// then a 0xff byte.
					bw.Write((ushort)((ushort)_options & 0x0003));
					bw.Write((ushort)cells[0].Row);
					bw.Write((byte)cells[0].Column);
					bw.Write((byte)0xff);
				}
				else
				{
					bw.Write((ushort)0);
				}

				// The token bytes already carry the two-byte length prefix from ToArray and any
				// trailing array-constant values.
				bw.Write(data);
				bw.Flush();

				return ms.ToArray();
			}
		}

		public string Text
		{
			get 
			{
				// Checks the forms in priority order: shared tokens, then a reference into a
				// shared block, then a data-table token, then plain tokens. Without a book or
				// tokens only the stored string is returned.
				try
				{
					if (this.Book != null && _tokens != null)
					{
						// Shared tokens win over _tokens: they are resolved against this formula's
						// SharedRow and SharedColumn before formatting.
						if (_sharedTokens != null)
						{
							return ToString(SharedToReal(_sharedTokens));
						}
						else if (IsShared && _owner != null && _owner is XLSheet)
						{
							// A lone ExpressionToken names the anchor cell of a shared block. The
							// sheet's list is searched for the formula with the same anchor, and
							// its relative tokens are resolved with this cell's SharedRow and
							// SharedColumn, so every cell in the block gets its own absolute
							// references. Without a match the result is empty.
							foreach (var bf in Sheet._sharedFormulas)
							{
								if (IsSharedFormula(bf))
									return ToString(SharedToReal(bf._sharedTokens));
							}
							return string.Empty;
						}
						else if (IsTable)
						{
							if (IsMainTable)
							{
								// The main table cell is formatted as TABLE(first;second). With
								// the DT2D flag the second cell comes from SharedRow and
								// SharedColumn; otherwise the input cell appears twice.
								var c = new CellReference(InputRow, InputColumn);
								var firstCell = c.ToString();
								var secondCell = firstCell;

								if ((Options & FormulaFlags.DT2D) != 0)
								{
									var d = new CellReference(SharedRow, SharedColumn);
									secondCell = d.ToString();
								}

								return string.Format("TABLE({0};{1})", firstCell, secondCell);
							}
							else
							{
								// Other data-table cells hold one TableToken that points at the
								// main cell. Their text is copied from the sheet's table formula
								// at that row and column, or is empty when none matches.
								var te = (TableToken)_tokens.Peek();
								var index = Sheet._tableFormulas.IndexOf(te.Row, te.Column);
								if (index >= 0)
								{
									return Sheet._tableFormulas[index].Text;
								}
							}
							return string.Empty;
						}

						return ToString(this._tokens);
					}

					return GetText();
				}
				catch (Exception)
				{
					// Any failure while resolving or formatting, including an empty string stack
					// in ToString, is reported as an empty string rather than thrown.
					return string.Empty;
				}
			}
			set 
            {
                // Parses the text as an ordinary cell formula and drops any stored shared bytes.
                // _sharedTokens is left as is, and the getter prefers it while it exists.
                _tokens = ToStack(_owner, value, FormulaType.Cell);
                _sharedData = null;
            }
		}

        private string GetText()
        {
            if (this._value is string)
                return (string)this._value;

            return string.Empty;
        }

		internal bool IsShared
		{
			get
			{
                // Side effect: stored text beginning with "shared" in any letter case is parsed
                // with the Shared formula type and cached in _tokens.
                if (Book != null && _tokens == null && GetText().ToLower().StartsWith("shared"))
                {
                    _tokens = ToStack(_owner, GetText(), FormulaType.Shared);
                }

                // Only a stack of exactly one ExpressionToken counts as a reference into a shared
                // block.
                if (_tokens != null && _tokens.Count == 1 && _tokens.Peek() is ExpressionToken)
					return true;

				return false;
			}
		}

		internal bool IsArray
		{
			get
			{
                // True only when shared tokens exist, PartShared is clear and ArrayShared is set.
                if (this._sharedTokens != null
                    && (this._options & FormulaFlags.PartShared) == 0
                    && (this._options & FormulaFlags.ArrayShared) != 0)
				return true;

				return false;
			}
		}

		internal bool IsTable
		{
			get
			{
                // Same lazy parse as IsShared, keyed on text starting with "table" and using the
                // Table formula type.
                if (Book != null && _tokens == null && GetText().ToLower().StartsWith("table"))
                {
                    _tokens = ToStack(_owner, GetText(), FormulaType.Table);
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
				// The main cell of a data table is the one that carries a SharedArea; the other
				// table cells only point at it.
				if (IsTable && this.SharedArea != null)
					return true;

				return false;
			}
		}

		internal bool IsParentShared
		{
			get
			{
                // True when the formula both points at a shared anchor and holds the block's
                // relative tokens itself.
                if (IsShared && _sharedTokens != null && _sharedTokens.Count > 0)
					return true;

				return false;
			}
		}

        internal C1XLBook Book
        {
            get
            {
                // The book comes either from the owner directly or from the owning sheet.
                if (_owner is C1XLBook)
                    return (C1XLBook)_owner;
                else if (_owner is XLSheet)
                    return ((XLSheet)_owner).Book;

                return null;
            }
            set 
            { 
                // Replaces the owner outright, so a formula owned by a sheet loses that sheet
                // after this assignment.
                _owner = value; 
            }
        }

        internal XLSheet Sheet
        {
            get
            {
                if (!(_owner is XLSheet))
                    return null;

                return (XLSheet)_owner;
            }

            set
            {
                _owner = value;
            }
        }

        internal bool HasTokens
        {
            get
            {
                // True only when an owner is set and a token stack has already been parsed or
                // assigned; no lazy parse happens here.
                return _owner != null && this._tokens != null;
            }
        }

        internal Token[] Tokens
        {
            get
            {
                // Lazily parses the stored text through the Text setter, as a Cell formula, the
                // first time tokens are requested.
                if (_owner != null && _tokens == null)
                {
                    if (GetText().Length > 0)
                        Text = GetText();
                }

                // The returned array lists the top of the stack first, which is the last token in
                // written order.
                return _tokens == null ? new Token[0] : _tokens.ToArray();
            }
            set 
            {
                // A Stack built from an array pushes the elements in order, so the first element
                // becomes the bottom. An array taken from the getter would therefore come back
                // reversed.
                _tokens = value != null ? new Stack<Token>(value) : null;
            }
        }

        internal Token[] SharedTokens
        {
            get
            {
                // Each AreaToken and ReferenceToken in the stored stack is passed through
                // RealToShared on every read. Other tokens are returned as they are, top of the
                // stack first.
                return _sharedTokens == null ? new Token[0] : RealToShared(_sharedTokens);
            }
            set 
            {
                // Same ordering rule as the Tokens setter: the first array element ends up at the
                // bottom.
                _sharedTokens = value != null ? new Stack<Token>(value) : null;
            }
        }

		internal AreaReference SharedArea
		{
            get { return _sharedArea; }
            set { _sharedArea = value; }
        }

		#endregion

		#region internal attributes

		/// <summary>
		/// The input cell of a data table, formatted as the first TABLE argument in Text.
		/// </summary>
		internal int InputRow { get; set; }
		internal int InputColumn { get; set; }

		/// <summary>
		/// Origin used to translate relative shared tokens to absolute ones and back. The same
		/// fields give the second TABLE cell and the lookup key for SharedIndex.
		/// </summary>
		internal int SharedRow { get; set; }
		internal int SharedColumn { get; set; }

		internal BiffFormula Parent { get; set; }

		internal int SharedIndex
		{
			get
			{
				// Finds the block by Parent identity when a parent is set; otherwise by the anchor
				// in SharedRow and SharedColumn. Without a sheet the result is -1.
				if (Sheet != null && Parent != null)
					return Sheet._sharedFormulas.IndexOf(Parent);
				else if (Sheet != null)
					return Sheet._sharedFormulas.IndexOf(this.SharedRow, this.SharedColumn);
				return -1;
			}
		}

		internal string SharedText
		{
			get 
			{
                // Empty unless a book is reachable and shared tokens exist; the tokens are
                // resolved to absolute form first.
                if (Book != null && _sharedTokens != null)
                {
                    return ToString(SharedToReal(_sharedTokens));
                }

                return string.Empty;
            }
		}

        internal void SetSharedText(string formula, FormulaType type)
        {
            // Parses the text with the given type and converts its references to shared form.
            // Array and ReArray types also mark the formula ArrayShared.
            var trknS = RealToShared(ToStack(_owner, formula, type));
            this._sharedTokens = new Stack<Token>(trknS.Length);
            if (type == FormulaType.Array || type == FormulaType.ReArray)
                this._options |= FormulaFlags.ArrayShared;

            // RealToShared returns the stack top-first, so pushing from the last element back to
            // the first rebuilds the parsed stack in its original order.
            for (int i = trknS.Length - 1; i >= 0; i--)
            {
                this._sharedTokens.Push(trknS[i]);
            }

            // Stored shared bytes are dropped so that SharedData falls back to building the record
            // from the new tokens.
            this._sharedData = null;
		}

		internal bool IsSharedFormula(BiffFormula bf)
		{
			// Both formulas must reach the same book, and each must consist of exactly one token.
			if (bf.Book != this.Book)
				return false;

			if (this._tokens == null || this._tokens.Count != 1)
				return false;

            // Reading bf.Tokens may parse bf's stored text as a side effect.
            var sharedTokens = bf.Tokens;

            if (sharedTokens == null || sharedTokens.Length != 1)
				return false;

			var left = this._tokens.Peek() as ExpressionToken;

            if (left == null && !(sharedTokens[0] is ExpressionToken))
				return false;

			// Two single-token formulas match when their ExpressionTokens point at the same anchor
			// row and column.
			return left.Row == ((ExpressionToken)sharedTokens[0]).Row && left.Column == ((ExpressionToken)sharedTokens[0]).Column;
		}

        private Token[] SharedToReal(Stack<Token> tokens)
        {
            return SharedToReal(tokens.ToArray());
        }

        /// <summary>
        /// Builds a new array in the same order. AreaNToken and ReferenceNToken entries are
        /// resolved against SharedRow and SharedColumn; every other token is copied by reference.
        /// </summary>
        private Token[] SharedToReal(Token[] tkns)
        {
            var trknS = new Token[tkns.Length];
            for (int i = 0; i < trknS.Length; i++)
            {
                if (tkns[i] is AreaNToken)
                    trknS[i] = ((AreaNToken)tkns[i]).GetRealArea(SharedRow, SharedColumn);
                else if (tkns[i] is ReferenceNToken)
                    trknS[i] = ((ReferenceNToken)tkns[i]).GetRealReference(SharedRow, SharedColumn);
                else
                    trknS[i] = tkns[i];
            }

            return trknS;
        }

        private Token[] RealToShared(Stack<Token> tokens)
        {
            return RealToShared(tokens.ToArray());
        }

        /// <summary>
        /// The inverse of SharedToReal: AreaToken and ReferenceToken entries become their shared
        /// form relative to SharedRow and SharedColumn.
        /// </summary>
        private Token[] RealToShared(Token[] tkns)
        {
            var trknS = new Token[tkns.Length];
            for (int i = 0; i < trknS.Length; i++)
            {
                if (tkns[i] is AreaToken)
                    trknS[i] = ((AreaToken)tkns[i]).GetSharedArea(SharedRow, SharedColumn);
                else if (tkns[i] is ReferenceToken)
                    trknS[i] = ((ReferenceToken)tkns[i]).GetSharedReference(SharedRow, SharedColumn);
                else
                    trknS[i] = tkns[i];
            }

            return trknS;
        }

		#endregion


        #region public methods

        public BiffFormula Clone(object owner)
        {
            // The owner must be a sheet or a book; anything else throws ArgumentException.
            C1XLBook book = null;
            if (owner is XLSheet)
                book = ((XLSheet)owner).Book;
            else if (owner is C1XLBook)
                book = (C1XLBook)owner;
            
            if (book == null)
                throw new ArgumentException("owner");

            // MemberwiseClone is shallow, so the byte arrays, the shared token stack and the
            // shared area stay the same instances as in this formula.
            var bf = (BiffFormula)this.MemberwiseClone();
            bf._owner = owner;
            // A shared reference is rebuilt from its resolved text, read through the clone so that
            // a sheet owner's shared list is used. The new object keeps only that text; options
            // and shared settings start at their defaults.
            if (IsShared)
            {
                bf = new BiffFormula(bf.Text);
                bf._owner = owner; 
            }
            else if (_tokens != null)
            {
                // Enumerating a stack yields the top first, so Insert(0) produces bottom-first
                // order. Pushing in that order reproduces the original stack, with each token
                // cloned for the new book.
                var tklist = new List<Token>();
                bf._tokens = new Stack<Token>();

                foreach (var tkn in this._tokens)
                {
                    tklist.Insert(0, tkn);
                }

                foreach (var tkn in tklist)
                {
                    bf._tokens.Push(tkn.Clone(book));
                }
            }

            return bf;


        }

        #endregion

        #region internal static methods

        /// <summary>
        /// Reads tokens until parseLength bytes of token body are consumed. Each token is pushed as
        /// it is read, so the top of the returned stack is the last token in the body.
        /// </summary>
        internal static Stack<Token> Parse(BinaryReader br, C1XLBook book, int parseLength)
        {
            int nLength = 0;
            int caseIndex = -1;
            int offsetIndex = -1;
            AttributeToken mainAttr = null;
            var tkns = new Stack<Token>();

            // Bytes in the stream beyond the token body. When any exist, the values of array
            // constants follow the tokens and are read after them.
            var len = (int)(br.BaseStream.Length - parseLength);

            while (nLength < parseLength)
            {
                Token token = Token.Create(br, book);

                if (token != null)
                {
                    // An attribute with a jump table is remembered. Its offsets are measured from
                    // four bytes past the position where the attribute starts.
                    if (token is AttributeToken && ((AttributeToken)token).Offsets != null)
                    {
                        mainAttr = token as AttributeToken;
                        offsetIndex = nLength + 4;
                        caseIndex = 0;
                    }
                    else if (caseIndex >= 0 && nLength - offsetIndex == mainAttr.Offsets[caseIndex])
                    {
                        mainAttr.Cases.Add(token);
                        if (caseIndex < mainAttr.Value)
                            caseIndex++;
                        else
                            caseIndex = -1;
                    }
                    // nLength is the byte offset of the next token within the body.
                    nLength += token.Length;
                    tkns.Push(token);
                }
            }

            if (len > 0)
            {
                // ToArray lists the top first, so Insert(0) puts array tokens back into read
                // order, matching the order in which their values were stored.
                var list = new List<ArrayToken>();

                foreach (var token in tkns.ToArray())
                {
                    if (token is ArrayToken)
                        list.Insert(0, (ArrayToken)token);
                }

                foreach (var token in list)
                    token.ReadValues(br);
            }

            return tkns;
        }

        internal static Stack<Token> Parse(byte[] buffer, C1XLBook book, int parseLength)
        {
            // The whole buffer forms the stream, so any bytes past parseLength count as trailing
            // array values.
            using (var ms = new MemoryStream(buffer, 0, buffer.Length))
            using (var br = new BinaryReader((Stream)ms))
            {
                return Parse(br, book, parseLength);
            }
        }

        /// <summary>
        /// Wraps every token above level under a MemoryFunctionToken that records their total byte
        /// length, so readers can step over the whole subexpression. Returns the new token count.
        /// </summary>
        internal static int ToMemoryToken(C1XLBook book, Stack<Token> tokens, int level, ParamClassType paramClass)
        {
            // Nothing is wrapped when at most one token lies above level, or when the top token's
            // NumTokens already spans them. For example, with level 2 and five tokens, a top token
            // with NumTokens 2 or more counts as already covering them.
            if (tokens.Count - level <= 1 || tokens.Peek().NumTokens >= tokens.Count - level - 1)
                return tokens.Count;
            // A parenthesized group on top is left unwrapped.
            if (tokens.Peek() is ParenthesesToken)
                return tokens.Count;
            var p = 0;
            var st = new Stack<Token>();
            // p sums the byte lengths of the popped tokens. They are pushed back above the memory
            // token in their original order.
            while (tokens.Count > level)
            {
                var token = tokens.Pop();
                p += token.Length;
                st.Push(token);
            }

            tokens.Push(new MemoryFunctionToken(book, p));
            tokens.Peek().ParamClass = paramClass;

            while (st.Count > 0)
            {
                tokens.Push(st.Pop());
            }

            return tokens.Count;
        }

        internal static byte[] ToArray(Stack<Token> tokens)
        {
            return ToArray(tokens.ToArray());
        }

        /// <summary>
        /// Output layout: a two-byte body length, the tokens in written order, then array constant
        /// values. For example, tokens totalling 7 bytes produce a prefix holding 7, and array
        /// values are appended after that without being counted in it.
        /// </summary>
        internal static byte[] ToArray(Token[] tokens)
        {
            using (MemoryStream ms = new MemoryStream())
            using (BinaryWriter bw = new BinaryWriter(ms))
            {
                // Placeholder; it is patched once the body size is known.
                bw.Write((ushort)0);
                Write(bw, tokens);

                bw.Flush();

                bw.Seek(0, SeekOrigin.Begin);
                // The body size excludes the two prefix bytes themselves.
                bw.Write((ushort)(ms.Length - 2));

                var list = new List<ArrayToken>();

                // Array values are written in token order, the reverse of the stack's top-first
                // array.
                foreach (var token in tokens)
                {
                    if (token is ArrayToken)
                        list.Insert(0, (ArrayToken)token);
                }

                if (list.Count > 0)
                {
                    bw.Seek(0, SeekOrigin.End);
                    foreach (var token in list)
                        token.WriteValues(bw);
                }

                bw.Flush();

                return ms.ToArray();
            }
        }

        internal static void Write(BinaryWriter bw, Stack<Token> tokens)
        {
            if (tokens != null)
            {
                Write(bw, tokens.ToArray());
            }
        }

        internal static void Write(BinaryWriter bw, Token[] tokens)
        {
            if (tokens != null)
            {
                // Writes from the last element to the first. For an array taken from a stack this
                // is bottom first, the order in which the tokens were pushed.
                for (int i = tokens.Length; i > 0; i--)
                {
                    var token = tokens[i - 1];
                    token.Write(bw);
                }
            }
        }

        internal static Stack<Token> ToStack(object owner, string formula, FormulaType type)
        {
            // Each call builds a fresh Parser; the owner supplies the book for name lookups and
            // token construction.
            return new Parser(owner, formula, type).Parse();
        }

        internal static int GetLength(Stack<Token> tokens)
        {
            // Total byte length of the tokens, without the two-byte prefix or any array values; a
            // null stack gives 0.
            int length = 0;
            if (tokens != null)
            {
                var tkns = tokens.ToArray();
                for (int i = 0; i < tkns.Length; i++)
                    length += tkns[i].Length;
            }

            return length;
        }

		/// <summary>
		/// Removes double-quoted segments together with their quotes. For example, A="x=1" becomes
		/// A=.
		/// </summary>
		internal static string ExcludeQuoted(string text)
		{
			bool lit = false;
            var sb = new StringBuilder();
			for (int i = 0; i < text.Length; i++)
			{
				if (text[i] == '"')
					lit = !lit;
				else if (!lit)
					sb.Append(text[i]);
			}

			return sb.ToString();
		}

		internal static string ToString(Stack<Token> tokens)
		{
            // An empty or null stack formats as "#NAME".
            if (tokens == null || tokens.Count == 0)
                return "#NAME";

            return ToString(tokens.ToArray());
        }

        internal static string ToString(Token[] tkns)
        {
            if (tkns == null || tkns.Length == 0)
                return "#NAME";
            // sp and space hold a pending space attribute until the next operand or operator uses
            // it. attrST holds optimized-IF attributes waiting for their SPECIAL function token.
            var sp = 0;
            var space = SpacesType.Before;
			var stack = new Stack<string>();
            var attrST = new Stack<AttributeToken>();
            // Walks from the end of the array, which is the bottom of the stack and the first
            // token written, so operands reach the string stack before their operators.
            for (int i = tkns.Length; i > 0; i--)
			{
                string s = null;
                var token = tkns[i - 1];

                if (token is OperationToken && i > 0)
				{
                    // The optimized-IF attribute produces no text; it waits on attrST until the
                    // SPECIAL function formats itself through it.
                    if (token is AttributeToken && ((AttributeToken)token).Options == TokenAttributes.OptimizedIf)
                    {
                        attrST.Push((AttributeToken)token);
                    }
                    else if (token is AttributeToken && ((AttributeToken)token).Options == TokenAttributes.Space)
                    {
                        // A space attribute only records its type and count; the next formatted
                        // item takes them up.
                        space = ((AttributeToken)token).SpacesType;
                        sp = ((AttributeToken)token).Spaces;
                    }
                    else
                    {
						var opToken = (OperationToken)token;
						var operandCount = opToken.OperandCount;
                        // A negative operand count consumes the whole string stack; otherwise the
                        // count is capped by what is available.
                        var count = operandCount < 0
									? stack.Count
									: Math.Min(operandCount, stack.Count);
                        // For operand counts of nine or more the argument count is narrowed. One
                        // operand count of a waiting optimized IF is subtracted, with a minimum of
                        // 1. One more is subtracted when the next token is binary. The count is
                        // then cut at the first argument from the top that contains '=' outside
                        // quotes or starts with GOTO, keeping at least one; for example, a top
                        // entry of A1=1 leaves one argument.
                        if (operandCount >= 9 && count > 0)
						{
							var stackA = stack.ToArray();

							if (attrST.Count > 0)
								count = Math.Max (1, count - attrST.Peek().OperandCount);
							if ((i - 1 > 0) && (tkns[i - 2] is BinaryToken))
                                count--;

                            for (int j = 0; j < count; j++)
							{
								string s1 = ExcludeQuoted(stackA[j]);
                                if ((s1.IndexOf('=') != -1) || s1.StartsWith("GOTO")) 
								{
									count = Math.Max(1, j);
									break;
								}
							}
						}

                        var args = new string[count];

                        // The first string popped goes to the last slot, so args[0] ends up as the
                        // deepest entry, the first argument.
                        for (int j = 0; j < count; j++)
                        {
                            var arg = stack.Pop();

                            // A pending space attaches only to args[0]. Under Before, a binary
                            // operator gets the spaces after its left operand, so A1 with two
                            // spaces becomes "A1  "; other operators get the spaces in front of
                            // it.
                            if (sp > 0 && j == count - 1)
                            {
                                switch (space)
                                {
                                    case SpacesType.AfterEquality:
                                        {
                                            arg += new string(' ', sp);
                                            sp = 0;
                                        }
                                        break;
                                    case SpacesType.Before:
                                        {
                                            if (token is BinaryToken)
                                                arg += new string(' ', sp);
                                            else
                                                arg = new string(' ', sp) + arg;
                                            sp = 0;
                                        }
                                        break;
									case SpacesType.CrBefore:
										{
											arg = Environment.NewLine + arg;
											sp = 0;
										}
                                        break;
                                }
                            }

                            args[count - j - 1] = arg;
                        }

						// An IF kept as a SPECIAL function is formatted by wrapping its own output
						// in the waiting attribute, and that attribute is then used up.
						if (token is FunctionToken && ((FunctionToken)token).IsSpecial
							&& attrST.Count > 0)
						{
							var attr = attrST.Peek();
							s = attr.ToFormula(new[] { ((OperationToken)token).ToFormula(args) });
							attrST.Pop();
						}
						else if (token is ParenthesesToken && sp > 0)
                        {
                            // Spaces or a line break around parentheses go either after the inner
                            // text, before its closing parenthesis, or in front of the whole
                            // group, depending on the recorded type.
                            switch (space)
                            {
                                case SpacesType.BeforeCloseParen:
                                    {
                                        if (args.Length > 0)
                                        {
                                            args[0] += new string(' ', sp);
                                        }
                                        s = ((ParenthesesToken)token).ToFormula(args);
                                        break;
                                    }
                                case SpacesType.BeforeOpenParen:
                                    {
                                        s = new string(' ', sp) + ((ParenthesesToken)token).ToFormula(args);
                                        break;
                                    }
                                case SpacesType.CrBeforeCloseParen:
                                    {
                                        if (args.Length > 0)
                                        {
                                            args[0] += Environment.NewLine;
                                        }
                                        s = ((ParenthesesToken)token).ToFormula(args);
                                        break;
                                    }
                                case SpacesType.CrBeforeOpenParen:
                                    {
                                        s = Environment.NewLine + ((ParenthesesToken)token).ToFormula(args);
                                        break;
                                    }
                            }
                            sp = 0;
                        }
                        else
                        {
                            s = ((OperationToken)token).ToFormula(args);
						}

                        // Operators that format to an empty string leave nothing on the stack.
                        if (!string.IsNullOrEmpty(s))
							stack.Push(s);
					}
				}
				else
				{
                    string i1;

                    // A memory token formats the following tokens, whose lengths add up to its
                    // ExpressionLength, as one operand. Moving i past them makes the outer loop
                    // skip them; for example, an ExpressionLength of 6 followed by two 3-byte
                    // tokens takes both.
                    if (token is MemoryFunctionToken)
                    {
                        var exprLength = ((MemoryFunctionToken)token).ExpressionLength;

                        var list = new List<Token>();

                        while (exprLength > 0)
                        {
                            i--;
                            if (i <= 0)
                                break;

                            exprLength -= tkns[i - 1].Length;
                            list.Insert(0, tkns[i - 1]);
                        }

                        i1 = ToString(list.ToArray());
                    }
                    else
                    {
                        i1 = token.ToString();
                    }

					// Pending spaces around a plain operand: Before and any unlisted type go in
					// front, CrBefore adds a line break in front, and AfterEquality appends.
					if (sp > 0)
					{
						switch (space)
						{
							case SpacesType.Before:
								i1 = new string(' ', sp) + i1;
								break;
							case SpacesType.CrBefore:
								i1 = Environment.NewLine + i1;
								break;
							case SpacesType.AfterEquality:
								i1 = i1 + new string(' ', sp);
								break;
							default:
								i1 = new string(' ', sp) + i1;
								break;
						}
						sp = 0;
					}

                    // An empty string is pushed only when the stack already has entries.
                    if (stack.Count > 0 || i1 != string.Empty)    
					    stack.Push(i1);
				}
			}

			// The last string left is the formula text. Pop on an empty stack throws
			// InvalidOperationException, which the Text getter turns into an empty string.
			return stack.Pop();
		}

        #endregion

        #region fields
        /// <summary>
        /// Raw formula bytes, returned by Data only while no tokens exist.
        /// </summary>
        private byte[] _data;
        /// <summary>
        /// Raw shared-formula bytes, returned by SharedData only while no shared tokens exist.
        /// </summary>
        private byte[] _sharedData;

        /// <summary>
        /// Either a C1XLBook or an XLSheet; Book and Sheet derive from it.
        /// </summary>
        internal object _owner;

        private FormulaFlags _options;

        /// <summary>
        /// Parsed tokens in written order, with the last token on top; the top is also the root of
        /// the Children tree.
        /// </summary>
        private Stack<Token> _tokens;
        /// <summary>
        /// Shared-block tokens in relative form, resolved against SharedRow and SharedColumn when
        /// formatted or serialized as an array.
        /// </summary>
        private Stack<Token> _sharedTokens;
		private AreaReference _sharedArea;

        private object _value;
        #endregion
        
        #region Parser class

        /// <summary>
        /// Recursive-descent parser that pushes tokens in postfix order onto _tokens. Operators
        /// also collect their operand roots as Children. After parsing, Transform walks that tree
        /// from the top token to assign operand classes. Each instance parses one formula string
        /// once, through Parse.
        /// </summary>
        private class Parser
        {
            public Parser(object owner, string formula, FormulaType type)
            {
                _params = new Stack<ParamClassType>();
                _args = new Stack<List<int>>();
                _outsides = new Stack<Token>();
                _tokens = new Stack<Token>();
                _levels = new Stack<int>();

                // Spaces and '=' are stripped from both ends; for example, "=SUM(A1) " becomes
                // "SUM(A1)".
                _text = formula.Trim(' ', '=');
                // 0xff serves as the marker for "no pending space" in every check on _space.
                _space = (SpacesType)0xff;
                _owner = owner;
                _type = type;
            }

			#region private parser fields

			private object _owner;
            private Stack<Token> _tokens;
            /// <summary>
            /// Unary plus and minus operators waiting until their operand is complete;
            /// OutsideTokens emits them, most recent first.
            /// </summary>
            private Stack<Token> _outsides;
            /// <summary>
            /// One list per open function call, holding the _tokens count at the start of each
            /// argument; IF and CHOOSE use it to split their arguments.
            /// </summary>
            private Stack<List<int>> _args;
            private Stack<ParamClassType> _params;
            /// <summary>
            /// Token counts marking where the current subexpression began; PushWithChildren and
            /// ToMemoryToken work on the tokens above the top mark.
            /// </summary>
            private Stack<int> _levels;

            private string _text;
            private int _position;
            private SpacesType _space;
			private NameToken _arrayToken;
            private FormulaType _type;

            /// <summary>
            /// True while the inside of a parenthesized group is parsed; it makes FactorWithTerm
            /// treat commas there as unions.
            /// </summary>
            private bool _expression;

			#endregion

			#region private parser attributes

			private char Char
			{
				get
				{
					// Returning '\0' past the end stops every scanning loop without bounds checks
					// at the call sites.
					if (_position >= _text.Length)
						return '\0';
					return _text[_position];
				}
			}

			private char NextChar
			{
				get
				{
					if (_position + 1 >= _text.Length)
						return '\0';
					return _text[_position + 1];
				}
			}
			
			private char PreviousChar
			{
				get
				{
					if (_position <= 0 || _position > _text.Length)
						return '\0';
					return _text[_position - 1];
				}
			}
		
			/// <summary>
			/// Decides whether a comma joins references as a union instead of separating arguments.
			/// Named-range formulas always use union. Otherwise it is true when the last token is a
			/// unary minus or a union, when a unary minus waits with an intersection or nothing on
			/// the token stack, and false in all other cases.
			/// </summary>
			private bool IsUnion
			{
				get
				{
					if (_tokens.Count == 0 && _outsides.Count > 0 && _outsides.Peek() is UnaryMinusToken)
						return true;

					if (_tokens.Count > 0 && _tokens.Peek() is IntersectionToken && _outsides.Count > 0 && _outsides.Peek() is UnaryMinusToken)
						return true;

					if (_tokens.Count > 0 && _tokens.Peek() is UnaryMinusToken)
						return true;

					if (_tokens.Count > 0 && _tokens.Peek() is UnionToken)
						return true;

					if (_type == FormulaType.NamedRange)
						return true;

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
					if (!(_owner is XLSheet))
						return _owner as C1XLBook;

					return Sheet.Book;
				}
			}

			public XLSheet Sheet
			{
				get { return _owner as XLSheet; }
			}
			#endregion

			#region public parser methods

			public Stack<Token> Parse()
			{
				// Transform reads the top token after parsing, so an empty formula leaves nothing
				// for it to start from.
				_tokens.Clear();

				SkipWhite();
				Expression();

				Transform();

				return _tokens;
			}

			#endregion

			#region private parser methods

			/// <summary>
			/// Tests the attribute's SUM bit through the option value.
			/// </summary>
			static bool IsSingleSum(Token token)
			{
				if (token is AttributeToken)
				{
					var attr = (AttributeToken)token;
                    return (byte)((byte)attr.Options & 0x10) != 0; // isSum
				}

				return false;
			}

			/// <summary>
			/// A value-returning function whose first max(1, ArgumentCount) declared parameter
			/// classes are all Value, or which declares no classes, is treated as taking and
			/// returning plain values.
			/// </summary>
			static bool IsSimpleValueFunction(Token token)
			{
				if (token is FunctionToken)
				{
					var afp = (FunctionToken)token;

					var item = afp.Item;
					if (item.ReturnClass != ParamClassType.Value)
						return false;

					var argCount = Math.Max(1, item.ArgumentCount);
					for (int i = 0; i < argCount; i++)
					{
						if (item.ParamClasses != null && item.ParamClasses[i] != ParamClassType.Value)
							return false;
					}

					return true;
				}
				return false;
			}

			/// <summary>
			/// Value requests keep the current class unless an array is forced. Array requests
			/// always give Array. Ref requests give Ref unless an array is forced, in which case
			/// the current class is kept. Anything else keeps the current class.
			/// </summary>
			ParamClassType Transform(ParamClassType currentOperandClass, ParamClassType desiredOperandClass, bool callerForceArrayFlag)
			{
				switch (desiredOperandClass)
				{
					case ParamClassType.Value:	  // desired VALUE
						if (!callerForceArrayFlag)
							return currentOperandClass;

						return ParamClassType.Array;

					case ParamClassType.Array:
						return ParamClassType.Array;

					case ParamClassType.Ref:	  // desired REF
						if (callerForceArrayFlag)
							return currentOperandClass;

						return ParamClassType.Ref;
				}

				return currentOperandClass;
			}

			void Transform()
			{
				ParamClassType type = ParamClassType.None;
				// The root class follows the formula kind: cell, shared and table formulas want
				// values; array formulas want arrays; named ranges and data validation want
				// references.
				switch (this._type)
				{
					case FormulaType.Cell:  type = ParamClassType.Value; break;
					case FormulaType.Shared:  type = ParamClassType.Value; break;
					case FormulaType.Array:  type = ParamClassType.Array; break;
					case FormulaType.NamedRange:  type = ParamClassType.Ref; break;
					case FormulaType.DataValidation:  type = ParamClassType.Ref; break;
					case FormulaType.ReArray:  type = ParamClassType.Array; break;
					case FormulaType.Table:  type = ParamClassType.Value; break;
				}

				var token = this._tokens.Peek();
				this.Transform(token, type, false);

				// ReArray formulas then override the root, and any direct ReferenceToken children,
				// to Value.
				if (this._type == FormulaType.ReArray)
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

			void Transform(Token token, ParamClassType desiredOperandClass, bool callerForceArrayFlag)
			{
				var children = token.Children;
				if (IsSimpleValueFunction(token))
				{
					// Simple 1.0 style value functions
					var forceArray = desiredOperandClass == ParamClassType.Array;

					// Children receive the same requested class; an array request also forces
					// arrays below.
					for (int i = 0; i < children.Count; i++)
						Transform(children[i], desiredOperandClass, forceArray);

					if (callerForceArrayFlag || desiredOperandClass == ParamClassType.Array)
						token.ParamClass = ParamClassType.Array;
					else
						token.ParamClass = ParamClassType.Value;

					return;
				}
				else if (token is BinaryToken || token is ControlToken || token is MemoryFunctionToken || token is MemoryAreaToken)
				{
					// Value operators

					var tempDOC = desiredOperandClass;
					// Operators yield values, so a reference request is lowered to Value for their
					// operands.
					if (tempDOC == ParamClassType.Ref)
						tempDOC = ParamClassType.Value;

					for (var i = 0; i < children.Count; i++)
					{
						this.Transform(children[i], tempDOC, callerForceArrayFlag);

						// Once any operand ends up Array, every later sibling is forced to Array
						// as well.
						if (children[i].ParamClass == ParamClassType.Array)
							callerForceArrayFlag = true;
					}

					return;
				}
				else if (token is FunctionToken)
				{
					// External and indirect functions skip this branch and fall through to the
					// generic class conversion at the end.
					if (!(((FunctionToken)token).IsExternal || ((FunctionToken)token).IsIndirect))
					{
						// An OFFSET whose last argument is INDIRECT gets no class here, and
						// neither do its children.
						if (((FunctionToken)token).IsOffset && children.Count > 0
							&& children[children.Count - 1] is FunctionToken
							&& ((FunctionToken)children[children.Count - 1]).IsIndirect)
						{
							// OFFSET will be evaluated in the sub formula
							return;
						}

						this.Transform((FunctionToken)token, children, desiredOperandClass, callerForceArrayFlag);

						return;
					}
				}

				// Base tokens keep the class they already have.
				if (token.IsBaseToken)
				{
					// not token
					return;
				}

				token.ParamClass = this.Transform(token.ParamClass, desiredOperandClass, callerForceArrayFlag);
			}

			/// <summary>
			/// Sets the function's own class from its declared return class, the requested class
			/// and the force flag, and decides whether its arguments must be forced to arrays.
			/// </summary>
			void Transform(FunctionToken afp, List<Token> children, ParamClassType desiredOperandClass, bool callerForceArrayFlag)
			{
				var forceArray = false;
				var type = afp.Item.ReturnClass;

                // When arrays are forced: a reference-returning function stays Ref if Ref was
                // requested, otherwise becomes Array unless it is special, indirect or offset,
                // which instead pass the force on. Value- and array-returning functions become
                // Array and force their arguments.
                if (callerForceArrayFlag)
                {
                    switch (type)
                    {
                        case ParamClassType.Ref:  // Caller wants an array, convert the child's type if it's REF

                            if (desiredOperandClass == ParamClassType.Ref)
                                afp.ParamClass = ParamClassType.Ref;
                            else if (!(afp.IsSpecial || afp.IsIndirect || afp.IsOffset))
                                afp.ParamClass = ParamClassType.Array;

                            forceArray = afp.IsSpecial || afp.IsIndirect || afp.IsOffset;
                            break;

                        case ParamClassType.Value:
                        case ParamClassType.Array:

                            afp.ParamClass = ParamClassType.Array;
                            forceArray = true;
                            break;
                    }
                }
                else
                {
                    // Without forcing, a matching return class is kept unchanged. A Value request
                    // gives Value. An Array request keeps Ref functions as Ref and turns Value
                    // functions into Array. A Ref request keeps Value and Array functions as they
                    // are.
                    if (type == desiredOperandClass)
                    {
                        forceArray = false;
                        afp.ParamClass = type;
                    }
                    else
                    {
                        switch (desiredOperandClass)
                        {
                            case ParamClassType.Value:  // caller wants it to be value

                                afp.ParamClass = ParamClassType.Value;
                                forceArray = false;
                                break;

                            case ParamClassType.Array:  // caller wants it to be an array

                                switch (type)
                                {
                                    case ParamClassType.Ref:   // type is REF - convert it

                                        // (strange, but Excel does this...)

                                        afp.ParamClass = ParamClassType.Ref;
                                        break;

                                    case ParamClassType.Value:  // type is VALUE - convert it possibly later

                                        afp.ParamClass = ParamClassType.Array;
                                        break;

                                    default:
                                        break;
                                }

                                forceArray = afp.IsSpecial || afp.IsIndirect || afp.IsOffset || type == ParamClassType.Value;
                                break;

                            case ParamClassType.Ref:  // caller wants it to be a ref + type currently non ref

                                switch (type)
                                {
                                    case ParamClassType.Value:   // type is VALUE - convert it
                                    case ParamClassType.Array:   // type is ARRAY - convert it too

                                        afp.ParamClass = type;
                                        break;

                                    default:
                                        break;
                                }
                                forceArray = false;
                                break;
                        }
                    }
                }

				// Each argument is transformed with its declared class by position; positions
				// beyond the declared list reuse the first entry, so a function declaring one
				// class applies it to every argument.
				for (int i = 0; i < children.Count; i++)
				{
					var child = children[i];

					var classes = afp.Item.ParamClasses;
					var pClass = i < classes.Length ? classes[i] : classes[0];

					this.Transform(child, pClass, forceArray);
				}
			}

			/// <summary>
			/// Depth-first search through Children, so a token nested anywhere below counts as
			/// contained.
			/// </summary>
			static bool ContainsChild(List<Token> list, Token child)
			{
				if (list.Contains(child))
					return true;

				foreach (var item in list)
				{
					if (ContainsChild(item.Children, child))
						return true;
				}

				return false;
			}

			/// <summary>
			/// Adds the token only if it is not already reachable in the tree, which keeps operands
			/// of nested operators from also becoming direct children.
			/// </summary>
			static bool AddChild(List<Token> list, Token child)
			{
				if (ContainsChild(list, child))
					return false;

				list.Add(child);

				return true;
			}

			private void PushWithChildren(Token token)
			{
				var level = _levels.Peek();
				this.PushWithChildren(token, level);
			}

			private void PushWithChildren(Token token, int level)
			{
				// ToArray lists the top first, so enclosing operators are added before their own
				// operands. Those operands are then found inside the tree and skipped, leaving
				// only subtree roots as direct children.
				var tokens = new List<Token>(this._tokens.ToArray());
				var count = tokens.Count - level;

				for (int i = 0; i < count; i++)
				{
					AddChild(token.Children, tokens[i]);
				}

				this._tokens.Push(token);
			}

			private void PushSpaceIfNeed()
			{
				// Emits the pending space, if any, as an attribute token and clears the marker.
				if (this._space != (SpacesType) 0xff)
				{
					this.PushSpace(this._space);
					this._space = (SpacesType) 0xff;
				}
			}

			private void PushSpace(SpacesType spacesType ) 
			{
				this.PushSpace(spacesType, 1);
			}

			private void PushSpace(SpacesType spacesType, int count)
			{
				// A space of the same type directly on top is extended instead of adding a second
				// token; for example, two Before spaces in a row give one attribute with Spaces 2.
				var token = _tokens.Count > 0 ? (_tokens.Peek() as AttributeToken) : null;
				if (token != null && token.Options == TokenAttributes.Space && token.SpacesType == spacesType)
				{
					token.Spaces += count;
				}
				else
				{
					this._tokens.Push(new AttributeToken(Book, spacesType, count));
				}
			}

			private void SkipWhite()
			{
				while (Char == ' ' || Char == '\t')
				{
					_position++;
				}
			}

			private void Next()
			{
				_position++;
			}

			private void Next(bool skipWhite)
			{
				_position++;
				if (skipWhite)
					SkipWhite();
			}

			/// <summary>
			/// The listed characters are not compared with the current one; callers must have
			/// tested Char before calling, and the call always advances by one and skips blanks.
			/// </summary>
			private void Next(params char[] chs)
			{
				this.Next(true, chs);
			}

			private void Next(bool skipWhite, params char[] chs)
			{
				this.Next(skipWhite);
			}

			private string GetName()
			{
				return GetName(true);
			}

			private string GetName(bool skipWhite)
			{
				System.Text.StringBuilder sb = new System.Text.StringBuilder();

				// Reads a run of name characters, including digits, dots and '$', so both A1 and
				// $A$1 come back as single names.
				while (IsExNameChar(Char))
				{
					sb.Append(Char);
					Next();
				}

				if (skipWhite)
					SkipWhite();

				return sb.ToString();
			}

			private static bool IsNameChar(char ch)
			{
				if (char.IsLetter(ch))
					return true;

				// Any character above 127 counts as a name character.
				if (ch > 127)
					return true;

				switch (ch)
				{
					case '$':
					case '_':
						return true;
					default:
						return false;
				}
			}

			private static bool IsExNameChar(char ch)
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
					default:
						return false;
				}
			}

			private static bool IsTextChar(char ch)
			{
				// Besides name characters, this accepts space, comma, colon, semicolon and both
				// slashes; error names after '#' are read with it.
				if (IsNameChar(ch))
					return true;	// this case may be chinese character

				switch (ch)
				{
					case ' ':
					case ',':
						return true;
					case ':':
					case ';':
					case '/':
					case '\\':
						return true;
					default:
						return false;
				}
			}

			private string GetText()
			{
				System.Text.StringBuilder sb = new System.Text.StringBuilder();

				while (IsTextChar(Char))
				{
					sb.Append(Char);
					Next();
				}

				SkipWhite();

				return sb.ToString();
			}

			/// <summary>
			/// Reads until an end character that stands alone. A doubled end character is kept,
			/// both copies included, so the text It''s' yields It''s, and an immediately closing
			/// quote yields an empty string.
			/// </summary>
			private string GetText(params char[] ends)
			{
				System.Text.StringBuilder sb = new System.Text.StringBuilder();

				while (Char != '\0')
				{
					bool done = false;
					foreach (char ch1 in ends)
					{
						if (Char == ch1 && ch1 != NextChar)
						{
							if (sb.Length == 0 || ch1 != PreviousChar)
							{
								done = true;
								break;
							}
						}
					}
					if (done)
						break;

					sb.Append(Char);
					Next();
				}

				SkipWhite();

				return sb.ToString();
			}

			private string GetNumber()
			{
				StringBuilder sb = new System.Text.StringBuilder();

				while (char.IsDigit(Char))
				{
					sb.Append(Char);
					Next();
				}

				SkipWhite();

				return sb.ToString();
			}

			/// <summary>
			/// Returns the number of arguments and records each argument's starting token count in
			/// the current _args list. Two adjacent separators insert a MissingArgumentToken, so
			/// IF(A1,,2) counts 3 with a missing argument in the middle.
			/// </summary>
			private int GetArguments()
			{
				int count = 0;

				this._levels.Push(this._tokens.Count);
				if (Char != ')')
				{
					this._args.Peek().Add(this._tokens.Count);
					Expression();
					count++;
				}

				// Both ',' and ';' separate arguments.
				while (Char == ',' || Char == ';')
				{
					this._args.Peek().Add(this._tokens.Count);

					Next(true);
					this._levels.Push(this._tokens.Count);
					if (Char == ',' || Char == ';')
					{
						this._tokens.Push(new MissingArgumentToken(Book));
						this._levels.Pop();
						count++;
					}
					else
					{
                        Expression();
                        this._levels.Pop();
                        count++;
					}
				}

				this._levels.Pop();

				return count;
			}

			private void Function(string name)
			{
				var typeType = ParamClassType.None;
                var funcType = FunctionToken.LookupIndex(name);

                if (funcType != FuncItemType.UNKNOWN)
                {
                    var item = FunctionToken.GetItem(funcType);
                    if (item.ParamClasses != null && item.ParamClasses.Length > 0)
                        typeType = item.ParamClasses[0];
                }

                // A pending space is taken before the arguments are parsed, so inner parsing
                // cannot consume it. It is emitted just before the function token.
                var space = SpacesType.Before;
				var isSpace = false;
				if (this._space != (SpacesType)0xff)
				{
					space = this._space;
					this._space = (SpacesType)0xff;
					isSpace = true;
				}

                this._args.Push(new List<int>());
                this._params.Push(typeType);

                var level = _tokens.Count;
                Next('(');
				int count = GetArguments();
                Next(')');

                var token = GetFunction(name, count, level);

                if (isSpace)
                    this.PushSpace(space);

                this._tokens.Push(token);

                this._params.Pop();
                this._args.Pop();
            }

            private Token GetFunction(string name, int count, int level)
			{
                // c is the number of tokens the arguments pushed since the opening parenthesis.
                var c = _tokens.Count - level;
                var n = 0;

				switch (name.ToUpper())
				{
					case "IF":
						{
							return GetOptimizedIf(count);
						}
					case "CHOOSE":
						{
							return GetOptimizedChoose(count);
						}
					case "GOTO":
						{
							return new AttributeToken(Book, TokenAttributes.Goto, 0);
                    }
                    // SUM with at most two arguments that reduces to a single argument root is
                    // encoded as a SUM attribute instead of a function call.
                    case "SUM":
						{
							if (count <= 2)
							{
								var tkns = this._tokens.ToArray();
								var sum = new AttributeToken(Book, TokenAttributes.IsSum, 0);
								// The code treats NumTokens as the count of tokens below a root
								// that belong to it, so adding it steps from one argument's root
								// to the next.
								for (int i = 0; i < c; i++)
								{
									AddChild(sum.Children, tkns[i]);
									i += tkns[i].NumTokens;
									n++;
								}

								if (n == 1)
									return sum;
							}

	                        break;
                    }
                    // A name consisting of one space yields a single-space attribute.
                    case " ":
                        {
                            return new AttributeToken(Book, SpacesType.Before, 1);
					}
				}

				var funcType = FunctionToken.LookupIndex(name);
                FunctionToken token;
                FuncItem item;
                if (funcType != FuncItemType.UNKNOWN)
				{
                    item = FunctionToken.GetItem(funcType);
                    // Fixed-arity functions carry no argument count; variable ones store count.
                    if (item.Fixed)
                        token = new FunctionFixedToken(Book, name);
                    else
                        token = new FunctionVariableToken(Book, name, count);
                }
                else // add as external function
				{
					// An unknown name becomes an EXTERNAL call with one extra argument. A new
					// external name entry is appended to the book on every such call, and a token
					// referencing it is inserted below the arguments, using sheet index 0 when the
					// owner is a book.
					funcType = FuncItemType.EXTERNAL;

                    item = FunctionToken.GetItem(funcType);

					token = new FunctionVariableToken(Book, "EXTERNAL", count + 1);
					var index = Book._extNames.Count;
					Book._extNames.Add(new BiffExtName(Book, name, "#REF!"));

					var sheetIndex = Sheet != null ? Book.Sheets.IndexOf(Sheet) : 0;
					InsertToken(level, new ExternalNameToken(Book, sheetIndex, index));
				}

				var arr = _tokens.ToArray();
                var paramClass = item.ReturnClass;

                var areaCount = 0;
				// Collects the argument roots as children and counts the ones that are AreaTokens.
				for (int i = 0; i < c; i++)
				{
					token.Children.Add(arr[i]);

					if (arr[i] is AreaToken)
						areaCount++;

					i += arr[i].NumTokens;
					n++;
				}

                token.ParamClass = paramClass;

				// A value-returning function with more than one area argument has those areas
				// marked Ref.
				if (areaCount > 1 && token.ParamClass == ParamClassType.Value)
				{
					foreach (var child in token.Children)
					{
						if (child is AreaToken)
							child.ParamClass = ParamClassType.Ref;
					}
				}

				// A name token on top that matches _arrayToken makes the function return an array.
				if (_tokens.Count > 0 && _arrayToken != null)
				{
					if (_tokens.Peek() is NameToken && _arrayToken.Index == ((NameToken)_tokens.Peek()).Index)
						token.ParamClass = ParamClassType.Array;
				}

				return token;
			}

			private Token GetOptimizedChoose(int count)
			{
				var args = _args.Peek();
                var tknStack = new Stack<Token>();

                // c0 counts all argument tokens, and c1 those after the index argument. For
                // CHOOSE(i,a,b) with one token per argument, c1 is 2 and the rebuilt order reads
                // i, jump-table attribute, a, skip, b, skip.
                var c = _tokens.Count;
				var c0 = c - args[0];
				var c1 = c0 - args[1] + args[0];

				var offsets = new List<int>();
				var length = 0;

				var choose = new FunctionVariableToken(Book, "CHOOSE", count);

				var attr = new AttributeToken(Book, TokenAttributes.OptimizedChoose, (count - 1));

				for (int i = 0; i < c0; i++)
				{
					// Only the last token of an argument gets the Isnt (or the jump table): the
					// tokens of a choice such as 1+2 stay together before it.
					bool argEnd = i == 0 || args.IndexOf(_tokens.Count) > 0;
					var tkn = _tokens.Pop();
					AddChild(choose.Children, tkn);

					// length accumulates byte sizes from the end of the call backward, so each
					// skip attribute stores its distance to the end, and the jump-table attribute
					// follows the index argument.
					if (argEnd && i < c1)
					{
						tknStack.Push(new AttributeToken(Book, TokenAttributes.Isnt, length + 3));
						length += 4;
					}
					else if (argEnd)
					{
						tknStack.Push(attr);
						length += attr.Length;
					}

					if (argEnd)
						offsets.Add(length);
					length += tkn.Length;

					tknStack.Push(tkn);
				}

				// The first table entry is twice the number of argument ends. Each following entry
				// is the last recorded distance minus an earlier one, so offsets [o0,o1,o2] give
				// [6, o2-o1, o2-o0].
				if (offsets.Count > 0)
				{
					int count1 = offsets.Count;
					int l = offsets[count1 - 1];

					attr.Offsets.Add(2 * count1);

					for (int i = count1 - 1; i > 0; i--)
					{
						attr.Offsets.Add(l - offsets[i - 1]);
					}
				}

				// tknStack holds the tokens deepest-first, so popping restores written order with
				// the attributes placed after each argument's last token.
				while (tknStack.Count > 0)
				{
					var tkn0 = tknStack.Pop();
					_tokens.Push(tkn0);
				}

				return choose;
			}

			private Token GetOptimizedIf(int count)
			{
				var args = _args.Peek();
				var list = new List<Token>();
                var tknStack = new Stack<Token>();

                // c counts the tokens from the start of the condition. The first loop pops
                // everything after the condition, that is the then and else parts, summing their
                // lengths.
                var c = _tokens.Count - args[0];
				var length = 0;

				var func = new FunctionVariableToken(Book, "SPECIAL", count);

				for (int i = 0; i < c - (args.Count > 1 ? args[1] : 0) + args[0]; i++)
				{
					var token = _tokens.Pop();
					AddChild(func.Children, token);

					length += token.Length;
					tknStack.Push(token);
				}

				// The jump attribute goes right after the condition, whose root becomes its child.
				// Its value starts as the size of both branches plus 4 and is reduced once the
				// else part is measured.
				var isn = new AttributeToken(Book, TokenAttributes.Jump, length + 4);

				isn.Children.Add(_tokens.Peek());
				AddChild(func.Children, isn);

				_tokens.Push(isn);
                list.Add(isn);

				// With an else part, the then tokens are pushed back and followed by a skip
				// attribute. The jump value then covers only the then part plus 4, and the skip
				// value is the else size plus 7.
				if (args.Count > 2)
				{
					for (int i = 0; i < args[2] - args[1]; i++)
					{
						var token = tknStack.Pop();
						AddChild(func.Children, token);

						length -= token.Length;
						_tokens.Push(token);
					}

					isn.Value -= length;

					_tokens.Push(new AttributeToken(Book, TokenAttributes.Isnt, length + 7)); //Length of the ISN

					AddChild(func.Children, _tokens.Peek());
 					list.Add(_tokens.Peek());
				}

				// Restores the remaining branch (else, or then when no else exists), followed by a
				// final skip attribute of 3. The SPECIAL token that the caller pushes follows it.
				for (int i = 0; i < c - (args.Count > 2 ? args[2]: args[1]) + args[0]; i++)
				{
					var token = tknStack.Pop();
					AddChild(func.Children, token);

					length -= token.Length;
					_tokens.Push(token);
				}

				_tokens.Push(new AttributeToken(Book, TokenAttributes.Isnt, 3)); //Length of the ISN

				AddChild(func.Children, _tokens.Peek());
				list.Add(_tokens.Peek());

				// Inside array formulas, or when _arrayToken is set, the IF returns Ref, and
				// _arrayToken is cleared.
				if (this._arrayToken != null || this._type == FormulaType.Array || this._type == FormulaType.ReArray)
				{
					func.ParamClass = ParamClassType.Ref;
					this._arrayToken = null;
				}

				return func;
			}

			private void Identifier(bool union)
			{
				string s1;
                // A quoted name, such as a sheet name containing spaces, is read up to its closing
                // quote, with doubled quotes kept.
                if (Char == '\'')
				{
					Next(false, '\'');
					s1 = GetText('\'');
					Next('\'');
				}
				else
					s1 = GetName(false);

                // When no name characters follow, the parser falls back to a full expression at
                // this position.
                if (s1 == string.Empty)
				{
					Expression();
					return;
				}

				if (Char == '(')
				{
					Function(s1.ToUpper());
					return;
				}

				// Handles the NAME:NAME form. If either side is a defined name, both sides are
				// pushed as name or reference tokens, joined by a range token, and wrapped in a
				// Value memory token.
				if (Char == ':')
				{
					Next(':');
					var s2 = GetName();

					var index1 = Book.NamedRanges.IndexOf(s1);
					var index2 = Book.NamedRanges.IndexOf(s2);

                    // optimize for dynamic range...

					if (index1 >= 0 || index2 >= 0)
					{
						_levels.Push(_tokens.Count);

						if (index1 >= 0)
							_tokens.Push(new NameToken(Book, index1 + 1, GetParamClass(Book.NamedRanges[index1])));
						else
							_tokens.Push(new ReferenceToken(Book, s1.ToUpper()));

						if (index2 >= 0)
							_tokens.Push(new NameToken(Book, index2 + 1, GetParamClass(Book.NamedRanges[index2])));
						else
							_tokens.Push(new ReferenceToken(Book, s2.ToUpper()));

						_tokens.Push(new RangeToken(Book));

						ToMemoryToken(_levels.Peek(), ParamClassType.Value);

						_levels.Pop();

						return;
					}
					else if (s2.Equals("INDIRECT") || s2.Equals("OFFSET"))
					{
						// This comparison is case-sensitive and s2 is not uppercased, so only
						// uppercase INDIRECT or OFFSET take this path.
						_tokens.Push(new ReferenceToken(Book, s1.ToUpper()));
						Function(s2);
						_tokens.Push(new RangeToken(Book));
					}
					else
					{
						// Any other pair becomes one area in uppercase, for example a1:b2 becomes
						// A1:B2.
						_tokens.Push(new AreaToken(Book, s1.ToUpper() + ":" + s2.ToUpper()));
					}

					return;
				}

				if (Char == '!')
				{
					Next('!');

					var sheetName = s1;

					// An error after the sheet qualifier becomes an ErrorToken, and the sheet name
					// is not kept.
					if (Char == '#')
					{
						Next(false, '#');
						var error = GetText();
						Next(false, '!');

						var errorCode = XLCell.GetErrorCode(new Exception(error));
						_tokens.Push(new ErrorToken(Book, errorCode));

						return;
					}

					var name = GetName(false);

					if (Char == ':')
					{
						Next(':');
						var name1 = GetName(false).ToUpper();

						_tokens.Push(new Area3DToken(Book, sheetName, name.ToUpper() + ":" + name1));
						return;
					}
					else
					{
						// The lookup of a name after the sheet qualifier ignores the sheet name; a
						// match gives a NameToken, otherwise a 3D reference.
						var index = Book.NamedRanges.IndexOf(name);
						if (index != -1)
						{
							var pct = GetParamClass(Book.NamedRanges[index]);
							_tokens.Push(new NameToken(Book, index + 1, pct));
						}
						else
						{
							_tokens.Push(new Reference3DToken(Book, sheetName, name.ToUpper()));
						}

						return;
					}
				}

				// Defined names are looked up before TRUE, FALSE and cell references, so a name
				// spelled like a reference resolves to the name.
				var i1 = Book.NamedRanges.IndexOf(s1);
				if (i1 != -1)
				{
					var pct = GetParamClass(Book.NamedRanges[i1]);
					_tokens.Push(new NameToken(Book, i1 + 1, pct));

					return;
				}

				if (s1.ToUpper().Equals("TRUE"))
				{
					_tokens.Push(new BooleanToken(Book, true));

					return;
				}

				if (s1.ToUpper().Equals("FALSE"))
				{
					_tokens.Push(new BooleanToken(Book, false));

					return;
				}

				if (IsReference(s1))
				{
					_tokens.Push(new ReferenceToken(Book, s1));
				}
				else
				{
                    // An unknown identifier adds an empty defined name to the book as a side
                    // effect. The new count equals the one-based index used for other NameTokens.
                    Book.NamedRanges.Add(s1, new XLCellRange());
                    _tokens.Push(new NameToken(Book, Book.NamedRanges.Count));
				}
			}

			private ParamClassType GetParamClass(XLNamedRange range)
			{
					// References are the default, and so is an empty or zero range. Shared
					// formulas use Value for single-row or single-column ranges. Array formulas
					// use Array for any multi-cell range. Other kinds use Value only for single
					// cells.
					var pClass = ParamClassType.Ref;
					var area = range.CellRange;
					if (area != null && !area.IsZero)
					{
						switch (this._type)
						{
							case FormulaType.Shared:  //shared formula
								if (area.RowCount > 1 && area.ColumnCount > 1)
								{
								}
								else
								{
									// single range... return value
									pClass = ParamClassType.Value;
								}
								break;
							case FormulaType.Array:  //array formula
								if (area.RowCount > 1 || area.ColumnCount > 1)
									pClass = ParamClassType.Array;
								else
									pClass = ParamClassType.Value;
								break;
							default:								//others, return ref
								if (area.RowCount <= 1 && area.ColumnCount <= 1)
									pClass = ParamClassType.Value;
								break;
						}
					}

					return pClass;

			}

			internal static bool IsReference(string text)
			{
				// Accepts letters followed by a digit run that does not start with 0. For example,
				// A1 and $B$2 pass ('$' is neither punctuation nor a letter), while a1, A01, 1A,
				// A1B and AB fail. A run of digits alone also passes.
				bool num = false;
				foreach (char c in text)
				{
					if (char.IsDigit(c))
					{
						if (!num && c == '0')
							return false;

						num = true;
					}
					else if (char.IsLower(c))
					{
						return false;
					}
					else if (char.IsPunctuation(c) || char.IsWhiteSpace(c))
					{
						return false;
					}
					else if (char.IsLetter(c))
					{
						if (num)
							return false;
					}
				}

				return num;
			}

			#region Expression :: Factor 

			private void Multiply()
			{
				// Only a single factor is taken as the right operand; the operator is pushed after
				// it.
				Next('*');
				Factor(false);
				this.PushWithChildren(new MultiplicationToken(this.Book));
			}

			private void Divide()
			{
				Next('/');
				Factor(false);
				this.PushWithChildren(new DivisionToken(this.Book));
			}

			private void Factor(bool union)
			{
				SpacesType space;
				string str;
				// One leading space is recorded as a pending Before space.
				if (Char == ' ')
				{
					Next(' ');
					_space = SpacesType.Before;
				}

				if (Char == '(')
				{
					// The pending space is saved and cleared around the group so inner tokens
					// cannot consume it, then restored for what follows the group.
					Next('(');

					space = _space;
					_space = (SpacesType)0xff;
					_expression = true;
					Expression();
					_expression = false;
					_space = space;

					Next(false, ')');
					_tokens.Push(new ParenthesesToken(Book));
					return;
				}

				if (Char == '\'' || IsNameChar(Char))
				{
					Identifier(union);
					return;
				}

				if (Char == '"')
				{
					Next(false, '"');
					str = GetText('"');
					Next('"');

					// A pending space is emitted before the string token, so it precedes the
					// string.
					this.PushSpaceIfNeed();
					this._tokens.Push(new StringToken(Book, str));
					return;
				}

				if (Char == '+')
				{
					// The unary operator waits in _outsides while a whole expression is parsed as
					// its operand.
					this._outsides.Push(new UnaryPlusToken(Book));
					Next(false, '+');
					Expression();
					return;
				}

				if (Char == '-')
				{
					this._outsides.Push(new UnaryMinusToken(Book));
					Next(false, '-');
					Expression();
					return;
				}

				if (Char == '#')
				{
					Next(false, '#');
					var error = GetText();
					Next(false, '!');

					// #REF! followed by '=' is parsed as the left operand of a comparison, with
					// its own level mark around the rest.
					if (error.Equals("REF") && Char == '=')
					{
						//Exception #REF in constant expression i.e. 1+#REF,It's similar to LEFT(#REF); 
						_levels.Push(this._tokens.Count);
						_tokens.Push(new ReferenceErrorToken(Book));
						Term(true, IsUnion);
						this.NextExpression();
						_levels.Pop();
						return;
					}

					// The error name is mapped to a code through XLCell.GetErrorCode.
					var errorType = XLCell.GetErrorCode(new Exception(error));
					_tokens.Push(new ErrorToken(Book, errorType));

					return;
				}

				string s;
				if (Char == '.')
				{
					// A leading decimal point is read with an implicit zero; for example, .5
					// becomes 0.5.
					Next('.');

					if (char.IsDigit(Char))
					{
						s = "0." + GetNumber();
						this._tokens.Push(new NumberToken(Book, Convert.ToDouble(s, CultureInfo.InvariantCulture)));
						return;
					}
				}
				else if (char.IsDigit(Char))
				{
					// The previous character is kept so a directly preceding minus can be folded
					// into the number.
					char ch = this.PreviousChar;
					s = this.GetNumber();

					// A number with a decimal point is always a NumberToken, parsed with the
					// invariant culture.
					if (Char == '.')
					{
						Next('.');

						if (char.IsDigit(Char))
						{
							s += ("." + this.GetNumber());
						}

						this._tokens.Push(new NumberToken(Book, Convert.ToDouble(s, CultureInfo.InvariantCulture)));
						return;
					}

					// Digits followed by name characters are re-read as an identifier by moving
					// the position back over the digits.
					if (Char == '_' || Char == '\'' || IsNameChar(Char))
					{
						this._position -= s.Length;
						this.Identifier(false);
						return;
					}

					try
					{
						// Values that fit in Int16 become IntergerToken. If the previous character
						// is '-' and a unary minus is waiting, that minus is consumed and the
						// negated value becomes a NumberToken; for example, -5 becomes NumberToken
						// -5.
						int num = Convert.ToInt16(s);
						if (ch == '-' && this._outsides.Count > 0 && this._outsides.Peek() is UnaryMinusToken)
						{
							this._outsides.Pop();
							this._tokens.Push(new NumberToken(Book, (double)(-(double)num)));
						}
						else
						{
							this._tokens.Push(new IntergerToken(Book, (int)num));
						}
					}
					catch (OverflowException)
					{
						// Values too large for Int16, such as 40000, become NumberToken doubles,
						// with the same minus folding.
						double d = Convert.ToDouble(s);
						if (ch == '-' && this._outsides.Count > 0 && this._outsides.Peek() is UnaryMinusToken)
						{
							this._outsides.Pop();
							d = -d;
						}
						this._tokens.Push(new NumberToken(Book, d));
					}
				}
				else
				{
					if (Char == '{')
					{
						// Array literal elements are stored as raw text. Each ',' increments
						// Columns and each ';' increments Rows across the whole literal, so
						// {1,2;3,4} adds 2 to Columns and 1 to Rows.
						Next('{');

						var arrayToken = new ArrayToken(Book);

						while (true)
						{
							arrayToken.Add(GetText(',', ';', '}'));

							if (Char == ',')
							{
								Next(',');
								arrayToken.Columns++;
							}
							else if (Char == ';')
							{
								Next(';');
								arrayToken.Rows++;
							}
							else
							{
								break;
							}
						}

						Next('}');
						_tokens.Push(arrayToken);
						return;
					}

					if (Char == '[')
					{
						// Bracketed references are not handled and throw NotSupportedException.
						throw new NotSupportedException();
					}
				}

				return;
			}

            /// <summary>
            /// Places one token at depth level and restores the tokens above it in their original
            /// order.
            /// </summary>
            private void InsertToken(int level, Token insertedToken)
            {
                var tokens = new Stack<Token>();
                while (_tokens.Count > level)
                {
                    var tkn = _tokens.Pop();
                    tokens.Push(tkn);
                }

                _tokens.Push(insertedToken);

                while (tokens.Count > 0)
                {
                    _tokens.Push(tokens.Pop());
                }
            }
			#endregion

			#region Expression :: Term

            private void OutsideTokens()
            {
                // Wraps the current subexpression in an Array memory token when needed, emits any
                // pending space, then appends the waiting unary operators, most recent first.
                this.ToMemoryToken(this._levels.Peek());
                PushSpaceIfNeed();

                while (this._outsides.Count > 0)
                {
                    this._tokens.Push(this._outsides.Pop());
                }
            }

			private int ToMemoryToken(int level)
			{
				return this.ToMemoryToken(level, ParamClassType.Array);
			}

            private int ToMemoryToken(int level, ParamClassType pct)
            {
                return BiffFormula.ToMemoryToken(Book, _tokens, level, pct);
            }

			private void Add()
			{
				// The right operand and any trailing chain of +, -, * or / are parsed before this
				// operator is pushed, so it is written after all of them.
				Next(false, '+');
				Factor(false);
				this.NextExpression();

				this.PushWithChildren(new AdditionToken(Book));
			}

			private void Subtract()
			{
				Next(false, '-');
				Factor(false);
				this.NextExpression();

				this.PushWithChildren(new SubtractionToken(Book));
			}

			private void Concat()
			{
				// Remembers whether a space came before '&' so it can be kept in the output.
				char ch1 = PreviousChar;
				Next(false, '&');

				// A chain of '&' is wrapped only at its first operator; later ones reuse the
				// existing left side.
				if (!(this._tokens.Peek() is ConcatenationToken))
				{
					this.ToMemoryToken(this._levels.Peek());
					this.OutsideTokens();
				}

				this._levels.Push(this._tokens.Count);

				bool union = IsUnion;
				// In union mode, a space right after '&' becomes a Before space attribute.
				if (union && Char == ' ')
				{
					Next(' ');
					PushSpace(SpacesType.Before);
				}

				FactorWithTerm(union);
				this.ToMemoryToken(_levels.Peek());

				this.NextExpression();
				this._levels.Pop();

				if (ch1 == ' ' && !(this._tokens.Peek() is AttributeToken))
				{
					PushSpace(SpacesType.Before);
				}

				this.PushWithChildren(new ConcatenationToken(Book));
			}

			private void Power()
			{
				Next('^');
				Factor(false);
				this.PushWithChildren(new ExponentiationToken(Book));
			}

			private void Equal()
			{
				Next('=');
				Factor(false);
				this.PushWithChildren(new EqualToken(Book));
			}

			private void Percent()
			{
				// Walks down from the top to the nearest ConstantToken and inserts the percent
				// token directly above it. If no constant is found before one token remains, the
				// stack is left unchanged; for example, [X, 50, *] becomes [X, 50, %, *].
				Next('%');
				var tkns = new List<Token>();
				while (!(this._tokens.Peek() is ConstantToken))
				{
					if (this._tokens.Count <= 1)
					{
						for (int i = tkns.Count - 1; i >= 0; i--)
							_tokens.Push(tkns[i]);
						return;
					}

					tkns.Add(_tokens.Pop());
				}

				_tokens.Push(new PercentToken(Book));

                for (int i = tkns.Count - 1; i >= 0; i--)
                    _tokens.Push(tkns[i]);
            }

			private void Less()
			{
				Next('<');
				Factor(false);
				this.PushWithChildren(new LessToken(Book));
			}

			private void LessEqual()
			{
				Next('<');
				Next('=');
				Factor(false);
				this.PushWithChildren(new LessEqualToken(Book));
			}

			private void Greater()
			{
				Next('>');
				Factor(false);
				this.PushWithChildren(new GreaterToken(Book));
			}

			private void GreaterEqual()
			{
				Next('>');
				Next('=');
				Factor(false);
				this.PushWithChildren(new GreaterEqualToken(Book));
			}

			private void NotEqual()
			{
				// Skips two characters, so both <> and != are handled; the listed characters are
				// not checked.
				Next('!', '<');
				Next('=', '>');
				Factor(false);
				this.PushWithChildren(new NotEqualToken(Book));
			}

			private void FactorWithTerm(bool run)
			{
				FactorWithTerm(run, IsUnion);
			}

			/// <summary>
			/// Inside parentheses the following terms always run in union mode, so commas there
			/// join references.
			/// </summary>
			private void FactorWithTerm(bool run, bool union)
			{
				this.Factor(union);

				if (run)
				{
					if ((union == false) && _expression)
					{
						union = true;
					}
					this.Term(true, union);
				}
			}

			/// <summary>
			/// Consumes operators after a factor until a character that ends the term, such as ')',
			/// or a ',' outside union mode.
			/// </summary>
			private void Term(bool run, bool union)
			{
				while (true)
				{
					switch (Char)
					{
						case '*':
							// Arithmetic operators first emit the waiting unary operators, so a
							// leading sign binds to the left operand, and they switch union mode
							// off.
							this.OutsideTokens();
							this.Multiply();
							union = false;
							break;
						case '/':
							this.OutsideTokens();
							this.Divide();
							union = false;
							break;
						case '+':
							this.OutsideTokens();
							this.Add();
							union = false;
							break;
						case '-':
							this.OutsideTokens();
							this.Subtract();
							union = false;
							break;
						case '^':
							this.OutsideTokens();
							this.Power();
							union = false;
							break;
						case '&':
							this.Concat();
							break;
						case '=':
							this.Equal();
							break;
						case '%':
							this.Percent();
							break;
						case '<':
							if (NextChar == '=')
								this.LessEqual();
							else if (NextChar == '>')
								this.NotEqual();
							else
								this.Less();
							break;
						case '>':
							if (NextChar == '=')
								this.GreaterEqual();
							else
								this.Greater();
							break;
						// '!' continues the term only as part of !=.
						case '!':
							if (NextChar == '=')
								this.NotEqual();
							else
								run = false;
							break;
						case ',':
							if (!union) // add the union machanism
							{
								run = false;
							}
							else
							{
								// In union mode the right side is one factor plus any
								// space-separated terms, and it becomes the union's children.
								Next(false, ',');

								if (Char == ' ')
								{
									Next(' ');
									this.PushSpace(SpacesType.Before);
								}

								var count = this._tokens.Count;

								this.Factor(true);

								do
								{
									this.Term(false, false);
								} while (Char == ' ');

								this.PushWithChildren(new UnionToken(Book), count);
							}
							break;
						case ' ':
							{ // intersection or space ???
								// A space may be formatting or an intersection operator. A second
								// space extends the previous space attribute or starts a pending
								// one. Before an operator it is kept as a space, and after a name
								// it also adds an intersection token. Before '(' the group is
								// parsed, and intersected when tokens already exist. Before ')',
								// ',', '+' or '-' it becomes a pending space type.
								Next(false, ' ');

								var lastToken = _tokens.Count > 0 ? _tokens.Peek() : null;

								if (Char == ' ')
								{
									Next(' ');
									if (lastToken is AttributeToken &&
										((AttributeToken)lastToken).Options == TokenAttributes.Space)
									{
										this.PushSpace(SpacesType.Before);
									}
									else
									{
										if (this._space != (SpacesType)0xff)
											this.PushSpace(this._space);

										this._space = SpacesType.Before;
									}
								}

								if (Char == '*' || Char == '/' || Char == '^' || Char == '&' || Char == '=' || Char == '%'
									|| Char == '<' || Char == '>')
								{
									if (lastToken is AttributeToken && ((AttributeToken)lastToken).Options == TokenAttributes.Space)
									{
										this.PushSpace(SpacesType.Before);
										this._space = (SpacesType) 0xff;
									}
									else if (lastToken is NameToken)
									{
										this.PushSpace(SpacesType.Before);
										_tokens.Push(new IntersectionToken(Book));
									}
									else if (lastToken is IntersectionToken)
									{
										lastToken = _tokens.Pop();
										this.PushSpace(SpacesType.Before);
										_tokens.Push(lastToken);
									}
								}
								else if (Char == '(')
								{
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
								{
									_space = SpacesType.BeforeCloseParen;
								}
								else if (Char == ',' || Char == '+' || Char == '-')
								{
									_space = SpacesType.Before;
								}
								else
								{
									// Otherwise the next factor is parsed. An intersection token
									// follows it when the previous token was a name, an
									// intersection or a parenthesized group.
									if (this._tokens.Count == 0)
										this.PushSpace(SpacesType.Before);
									else if (this._space != (SpacesType) 0xff && this._tokens.Count == 1)
									{
										this.InsertToken(0, new AttributeToken(Book, _space, 1));
										this._space = (SpacesType)0xff;
									}

									var isNeedInsert = (lastToken is NameToken || lastToken is IntersectionToken ||
										lastToken is ParenthesesToken);

									this.Factor(true);

									if (isNeedInsert)
										this._tokens.Push(new IntersectionToken(Book));
								}
							}
							break;

						case ':':
							{
								bool isRef = false;

								// Any factor after ':' is accepted, and a range token joins it
								// with the previous operand.
								Next(':');

								this.Factor(isRef);
								this._tokens.Push(new RangeToken(Book));
							}
							break;
						default:
							run = false;
							break;
					}

					if (!run)
						break;
				}
			}

			private void Expression()
			{
				// Marks the start of this subexpression for operators and memory wrapping. A
				// leading sign is queued and emitted after the first term.
				_levels.Push(_tokens.Count);
				var ch = Char;
				if (ch == '+')
				{
					Next(false, '+');
					_outsides.Push(new UnaryPlusToken(Book));
				}
				else if (ch == '-')
				{
					Next(false, '-');
					_outsides.Push(new UnaryMinusToken(Book));
				}

				FactorWithTerm(true);

				if (ch == '+' || ch == '-')
				{
					if (_outsides.Count > 0)
						OutsideTokens();
				}

				NextExpression();
				_levels.Pop();
			}

			void NextExpression()
			{
				// Emits any pending space, then keeps consuming +, -, * and / chains until another
				// character appears.
				if (_space != (SpacesType)0xff)
				{
					PushSpace(_space);
					_space = (SpacesType)0xff;
				}

				while (Char == '+' || Char == '-' || Char == '*' || Char == '/')
				{
					if (Char == '+')
						Add();
					if (Char == '-')
						Subtract();
					if (Char == '*')
						Multiply();
					if (Char == '/')
						Divide();
				}
			}

			#endregion

			#endregion
		}


		#endregion
	}
}
