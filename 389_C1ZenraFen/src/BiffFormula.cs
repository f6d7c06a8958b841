/*
 * Reads a formula from BIFF record bytes, turns its tokens into formula text, parses text back
 * into tokens, and writes tokens out as record bytes. The reader constructor consumes a FORMULA
 * record and any SHRFMLA, ARRAY, TABLE or STRINGRESULT record that follows it. It keeps the cell's
 * token stack in _tokens and the block's tokens in _sharedTokens. Text replays a token stack as
 * reverse Polish notation, and setting Text runs the nested Parser, which pushes tokens in RPN
 * order, links operators to their operands through Children and then assigns parameter classes.
 * ToArray and GetSharedData write the bytes back, and SharedToReal and RealToShared move reference
 * tokens between relative and absolute form using SharedRow and SharedColumn.
 */
using System;
using System.Globalization;
using System.Text;
using System.Collections.Generic;
using System.IO;
using C1.ZenraFen.Tokens;
using System.Diagnostics.CodeAnalysis;

namespace C1.ZenraFen
{
  /// <summary>
  /// Owner is a C1XLBook or an XLSheet, and Book and Sheet are derived from it on every access.
  /// Rendering tokens and lazy parsing only happen when Book is not null; otherwise Text falls back
  /// to the stored string.
  /// </summary>
  internal class BiffFormula
  {
    #region fields

    /// <summary>
    /// Token bytes as read from the record: a two-byte little-endian token length, the tokens, then
    /// any trailing array values. Data returns this array only while _tokens is null.
    /// </summary>
    private byte[] _data;
    /// <summary>
    /// Body of the SHRFMLA or ARRAY record as read. SharedData returns it only while _sharedTokens
    /// is null, and setting Text or calling SetSharedText sets it to null.
    /// </summary>
    private byte[] _sharedData;
    internal object _owner;
    /// <summary>
    /// The low 16 bits come from the FORMULA record. A TABLE record adds its own option word in the
    /// upper 16 bits, and ARRAY blocks add ArrayShared.
    /// </summary>
    private FormulaFlags _options;
    /// <summary>
    /// Stack in RPN order with the root operator on top. Stack.ToArray lists the top first, so code
    /// that writes or renders tokens walks such arrays from the end.
    /// </summary>
    private Stack<Token> _tokens;
    /// <summary>
    /// Tokens of a shared or array block in relative form; SharedToReal turns them into absolute
    /// references against SharedRow and SharedColumn.
    /// </summary>
    private Stack<Token> _sharedTokens;
    private AreaReference _sharedArea;
    /// <summary>
    /// Holds the cached result (double, bool, error value, string or null), or the formula text
    /// when built from a string. GetText treats any string here as formula text.
    /// </summary>
    private object _value;

    #endregion

    #region constructors

    /// <summary>
    /// Creates an empty formula; tokens come later through Text, Tokens or Clone.
    /// </summary>
    internal BiffFormula(object owner)
    {
      _owner = owner;
    }

    /// <summary>
    /// Stores only the text. Tokens, IsShared and IsTable parse it later, once an owner has been
    /// set.
    /// </summary>
    internal BiffFormula(string formula)
    {
      _value = formula;
    }

    /// <summary>
    /// Reads a FORMULA record from br, then any SHRFMLA, ARRAY or TABLE record that follows it, and
    /// for a string result the STRINGRESULT record as well.
    /// </summary>
    internal BiffFormula(object owner, BiffReader br)
      : this(owner)
    {
      // Reads the eight result bytes. When they end in 0xFFFF, the first byte gives the kind of
      // result and the third byte holds its boolean or error value.
      byte type = br.ReadByte();
      br.ReadByte();
      byte value = br.ReadByte();
      br.ReadBytes(3);
      ushort o1 = br.ReadUInt16();
      // If the UInt16 that closes the result bytes is not 0xFFFF, all eight bytes form a number.
      // The reader is moved back to offset 6 and the same bytes are read as a double.
      if (o1 != (ushort)0xFFFF)
      {
        br.Position = 6;
        _value = br.ReadDouble();
      }
      else
      {
        // Type 0 is a string result whose text comes from a STRINGRESULT record read at the end;
        // until then the value is empty. A type outside 0 to 3 leaves _value unchanged.
        switch (type)
        {
          case 0:
            _value = string.Empty;
            break;
          case 1:
            _value = (value != 0) ? true : false;
            break;
          case 2:
            _value = XLCell.GetErrorValue(value);
            break;
          case 3:
            _value = null;
            break;
        }
        
      }

      // The option flags follow the result bytes, and the next four bytes are skipped.
      Options = (FormulaFlags)br.ReadInt16();

      br.ReadInt32();

      // The rest of the record is token data: the length word, the tokens, then any extra bytes
      // such as array constant values.
      int length = (int)(br.Size - br.Position);
      _data = br.ReadBytes(length);

      // This is the little-endian byte length of the tokens alone. For example, bytes 0x0B and
      // 0x00 give 11, and any bytes after those 11 are the trailing data that Parse reads for
      // array tokens.
      int parseLength = _data[0] + _data[1] * 256;
      // The stream starts after the two length bytes, so Parse sees the tokens first and any
      // trailing data after them.
      using (MemoryStream ms = new MemoryStream(_data, 2, length - 2))
      {
        using (BinaryReader ferm = new BinaryReader(ms))
        {
          _tokens = Parse(ferm, Book, parseLength);
        }
      }
      // The next record is only peeked at, so an unrelated record stays unread for the caller.
      BiffCode code = br.PeekCode();
      if (code == BiffCode.SHRFMLA || code == BiffCode.ARRAY)
      {
        // Moves onto the SHRFMLA or ARRAY record and reads its whole body.
        br.Read();
        length = (int)(br.Size - br.Position);

        _sharedData = br.ReadBytes(length);
        using (MemoryStream ms = new MemoryStream(_sharedData, 0, length))
        {
          using (BinaryReader sharedFerm = new BinaryReader(ms))
          {
            // Both kinds of record begin with the covered range: first and last row as UInt16
            // values, then first and last column as single bytes.
            int row1 = sharedFerm.ReadUInt16();
            int row2 = sharedFerm.ReadUInt16();
            int col1 = sharedFerm.ReadByte();
            int col2 = sharedFerm.ReadByte();
            _sharedArea = new AreaReference(new CellReference(row1, col1), new CellReference(row2, col2));
            // ARRAY puts six more header bytes before the token length and SHRFMLA puts two. With
            // the length word, that gives headers of 14 and 10 bytes, the sizes subtracted below.
            if (code == BiffCode.ARRAY)
            {
              _options |= FormulaFlags.ArrayShared;
              sharedFerm.ReadUInt16();
              sharedFerm.ReadUInt16();
              sharedFerm.ReadByte();
              sharedFerm.ReadByte();
            }
            else
            {
              sharedFerm.ReadByte();
              sharedFerm.ReadByte();
            }

            parseLength = sharedFerm.ReadUInt16();
            // For example, a 30-byte ARRAY body leaves 30 - 14 = 16 bytes for Parse. Parse takes
            // the first parseLength of them as tokens and reads any remainder as array values.
            length = _sharedData.Length - (code == BiffCode.ARRAY ? 14 : 10);
            _sharedTokens = Parse(sharedFerm.ReadBytes(length), Book, parseLength);
          }
        }
      }
      else if (code == BiffCode.TABLE)
      {
        // A TABLE record gives the range, an option word and two cell positions. The option word
        // is shifted into the upper half of _options so the FORMULA flags in the lower half stay
        // as they are.
        br.Read();
        int row1 = br.ReadUInt16();
        int row2 = br.ReadUInt16();
        int col1 = br.ReadByte();
        int col2 = br.ReadByte();
        _sharedArea = new AreaReference(new CellReference(row1, col1), new CellReference(row2, col2));
        ushort options = br.ReadUInt16();
        _options = (FormulaFlags)((int)_options | options << 16);

        // Text uses these in TABLE(...). The SharedRow and SharedColumn pair appears there only
        // when DT2D is set; it is also the origin used by the shared-reference conversions.
        InputRow = br.ReadUInt16();
        InputColumn = br.ReadUInt16();

        SharedRow = br.ReadUInt16();
        SharedColumn = br.ReadUInt16();
      }
      // For a string result the next record is read in every case, but its text is taken only if
      // it is a STRINGRESULT record.
      if (o1 == (ushort)0xFFFF && type == 0)
      {
        br.Read();
        if (br.Code == BiffCode.STRINGRESULT)
          _value = br.ReadString();
      }
    }

    #endregion

    #region properties

    /// <summary>
    /// Returns the current tokens serialized by ToArray, so changes made through Text or Tokens
    /// show up here. The raw _data is returned only while no tokens exist.
    /// </summary>
    internal byte[] Data
    {
      get
      {
        return _tokens == null ? _data : ToArray(_tokens);
      }
      set
      {
        _data = value;
      }
    }

    /// <summary>
    /// When block tokens exist, returns the record body rebuilt by GetSharedData; otherwise returns
    /// the bytes as read.
    /// </summary>
    internal byte[] SharedData
    {
      get
      {
        return _sharedTokens == null ? _sharedData : GetSharedData();
      }
      set
      {
        _sharedData = value;
      }
    }

    internal FormulaFlags Options
    {
      get
      {
        return _options;
      }
      set
      {
        _options = value;
      }
    }

    public object Value
    {
      get
      {
        return _value;
      }
      set
      {
        _value = value;
      }
    }
    #endregion

    #region shared

    /// <summary>
    /// Builds a SHRFMLA or ARRAY body in the layout the reader constructor expects. It writes the
    /// range, six or two more header bytes, then the ToArray buffer, which starts with its own
    /// length word; this gives the 14- or 10-byte header.
    /// </summary>
    private byte[] GetSharedData()
    {
      byte[] parsedFormulaBuffer;
      // Array blocks are written with absolute references produced by SharedToReal. Shared blocks
      // keep their relative tokens.
      if ((_options & FormulaFlags.ArrayShared) != 0)
      {
        parsedFormulaBuffer = ToArray(SharedToReal(_sharedTokens));
      }
      else
      {
        parsedFormulaBuffer = ToArray(_sharedTokens);
      }

      // When the area yields a single cell reference, that cell's row and column are written as
      // both the first and the last.
      var cellRefs = _sharedArea.CellReferences;

      using (MemoryStream ms = new MemoryStream())
      {
        using (BinaryWriter bw = new BinaryWriter(ms))
        {
          bw.Write((ushort)cellRefs[0].Row);
          bw.Write((ushort)(cellRefs.Length > 1 ? cellRefs[1].Row : cellRefs[0].Row));
          bw.Write((byte)cellRefs[0].Column);
          bw.Write((byte)(cellRefs.Length > 1 ? cellRefs[1].Column : cellRefs[0].Column));
          // IsArray also needs PartShared to be clear. This branch decides between the 14- and
          // 10-byte headers that the reader tells apart by record code.
          if (IsArray)
          {
            // Only the two lowest bits of _options are written as the option word.
            bw.Write((ushort)((int)_options & 3));
            bw.Write((ushort)cellRefs[0].Row);
            bw.Write((byte)cellRefs[0].Column);
            bw.Write((byte)(0xFF));
          }
          else
          {
            bw.Write((ushort)0);
          }

          bw.Write(parsedFormulaBuffer);
          bw.Flush();
          return ms.ToArray();
        }
      }
    }

    /// <summary>
    /// For a cell that points into a shared block, finds the first other formula in the sheet's
    /// shared list that points at the same cell and returns whether that formula is an array block.
    /// Returns false without a sheet or without a match.
    /// </summary>
    internal bool IsSharedArray
    {
      get
      {
        if (IsShared && Sheet != null)
        {
          foreach (var sf in Sheet._sharedFormulas)
            if (!ReferenceEquals(sf, this) && IsSharedFormula(sf))
              return sf.IsArray;
        }

        return false;
      }
    }

    #endregion

    #region text

    /// <summary>
    /// With a book and tokens, the text is rendered from tokens; otherwise the stored string is
    /// returned. Any exception during rendering gives an empty string.
    /// </summary>
    public string Text
    {
      get
      {
        if (Book != null && _tokens != null)
        {
          try
          {
            // A formula that owns a block shows the block's text with references resolved against
            // SharedRow and SharedColumn.
            if (_sharedTokens != null)
            {
              return ToString(SharedToReal(_sharedTokens));
            }
            else if (IsShared && Sheet != null)
            {
              foreach (var sf in Sheet._sharedFormulas)
              {
                if (IsSharedFormula(sf))
                  return ToString(SharedToReal(sf._sharedTokens));
              }

              return string.Empty;
            }
            else if (IsTable)
            {
              if (IsMainTable)
              {
                // With one input cell, both TABLE arguments are that cell. With DT2D set, the
                // second argument is the SharedRow and SharedColumn cell.
                string tm, rm = tm = new CellReference(InputRow, InputColumn).ToString();
                if ((Options & FormulaFlags.DT2D) != 0)
                  rm = new CellReference(SharedRow, SharedColumn).ToString();
                return string.Format("TABLE({0};{1})", tm, rm);
              }
              else
              {
                // Other cells of a table hold one TableToken that names the main cell. Their text
                // is the main formula's text, or empty if the sheet has no table formula at that
                // position.
                var tkn = (TableToken)_tokens.Peek();
                var index = Sheet._tableFormulas.IndexOf(tkn.Row, tkn.Column);
                if (index >= 0)
                {
                  return Sheet._tableFormulas[index].Text;
                }

                return string.Empty;
              }
            }
            else
            {
              return ToString(_tokens);
            }
          }
          catch (Exception)
          {
            return string.Empty;
          }

        }
        else
        {
          return GetText();
        }
      }
      // Parses the text as a plain cell formula into _tokens and discards the raw block bytes.
      set
      {
        _tokens = ToStack(_owner, value, FormulaType.Cell);
        _sharedData = null;
      }
    }

    private string GetText()
    {
      // Any value that is not a string, including numbers and null, counts as no text.
      if (!(_value is string))
      {
        return string.Empty;
      }
      else
      {
        return (string)_value;
      }
    }

    #endregion

    /// <summary>
    /// This getter has a side effect. When only text is stored and it starts with "shared" (in any
    /// case), the text is first parsed into _tokens as a Shared formula. The result is true only
    /// for a stack of exactly one ExpressionToken.
    /// </summary>
    internal bool IsShared
    {
      get
      {
        if (Book != null && _tokens == null && GetText().ToLower().StartsWith("shared"))
        {
          _tokens = ToStack(_owner, GetText(), FormulaType.Shared);
        }
        if (_tokens != null && _tokens.Count == 1 && _tokens.Peek() is ExpressionToken)
          return true;
        return false;
      }
    }

    /// <summary>
    /// True only for a formula that owns block tokens, has ArrayShared set and has PartShared
    /// clear.
    /// </summary>
    internal bool IsArray
    {
      get
      {
        if (_sharedTokens != null && (_options & FormulaFlags.PartShared) == 0 &&
          (_options & FormulaFlags.ArrayShared) != 0)
          return true;
        return false;
      }
    }

    /// <summary>
    /// Parses stored text beginning with "table" the same way IsShared does. A table cell is a
    /// stack of exactly one TableToken.
    /// </summary>
    internal bool IsTable
    {
      get
      {
        if (Book != null && _tokens == null && GetText().ToLower().StartsWith("table"))
        {
          _tokens = ToStack(_owner, GetText(), FormulaType.Table);
        }
        if (_tokens != null && _tokens.Count == 1 && _tokens.Peek() is TableToken)
          return true;
        return false;
      }
    }

    /// <summary>
    /// The main cell is the one that read a TABLE record and so has SharedArea set.
    /// </summary>
    internal bool IsMainTable
    {
      get
      {
        if (IsTable && SharedArea != null)
          return true;
        return false;
      }
    }

    /// <summary>
    /// True for a formula that points into a shared block and also holds that block's tokens.
    /// </summary>
    internal bool IsParentShared
    {
      get
      {
        if (IsShared && _sharedTokens != null && _sharedTokens.Count > 0)
          return true;
        return false;
      }
    }

    /// <summary>
    /// A sheet owner yields its book. The setter replaces the owner, so after setting Book, Sheet
    /// returns null.
    /// </summary>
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
      set
      {
        _owner = value;
      }
    }

    /// <summary>
    /// Null when the owner is a book. Like Book's setter, this setter replaces _owner.
    /// </summary>
    internal XLSheet Sheet
    {
      get
      {
        return _owner is XLSheet ? (XLSheet)_owner : null;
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
        return _owner != null && _tokens != null;
      }
    }

    /// <summary>
    /// If there is an owner, no tokens yet and non-empty stored text, the getter first parses that
    /// text through the Text setter, which also clears _sharedData. The returned array lists the
    /// top first, so index 0 is the root operator.
    /// </summary>
    internal Token[] Tokens
    {
      get
      {
        if (_owner != null && _tokens == null && GetText().Length > 0)
        {
          Text = GetText();
        }
        return _tokens == null ? new Token[0] : _tokens.ToArray();
      }
      // new Stack<Token>(value) pushes value[0] first, so the array must be ordered bottom first
      // with the root operator last.
      set
      {
        this._tokens = value == null ? null : new Stack<Token>(value);
      }
    }

    /// <summary>
    /// Returns the block tokens converted by RealToShared, top first, or an empty array when there
    /// is no block.
    /// </summary>
    internal Token[] SharedTokens
    {
      get
      {
        return _sharedTokens == null ? new Token[0] : RealToShared(_sharedTokens);
      }
      set
      {
        this._sharedTokens = value == null ? null : new Stack<Token>(value);
      }
    }

    internal AreaReference SharedArea
    {
      get
      {
        return _sharedArea;
      }
      set
      {
        _sharedArea = value;
      }
    }

    internal int InputRow
    {
      get;
      set;
    }

    internal int InputColumn
    {
      get;
      set;
    }

    /// <summary>
    /// SharedRow and SharedColumn are the origin that SharedToReal and RealToShared use to convert
    /// references. SharedIndex also uses them to find a block when Parent is null.
    /// </summary>
    internal int SharedRow
    {
      get;
      set;
    }

    internal int SharedColumn
    {
      get;
      set;
    }

    internal BiffFormula Parent
    {
      get;
      set;
    }

    /// <summary>
    /// Looks up this formula's block in the sheet's list, through Parent if it is set and otherwise
    /// by the SharedRow and SharedColumn cell. Returns -1 when there is no sheet.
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
    /// Returns the owned block's text with absolute references, or empty when there is no book or
    /// no block.
    /// </summary>
    internal string SharedText
    {
      get
      {
        return !(Book != null && _sharedTokens != null) ? string.Empty : ToString(SharedToReal(_sharedTokens));
      }
    }

    /// <summary>
    /// Parses the formula as the given type and converts its references to relative form against
    /// SharedRow and SharedColumn. The result is stored as the block, and array types also set
    /// ArrayShared.
    /// </summary>
    internal void SetSharedText(string formula, FormulaType type)
    {
      Token[] tokens = RealToShared(ToStack(_owner, formula, type));
      _sharedTokens = new Stack<Token>(tokens.Length);
      if (type == FormulaType.Array || type == FormulaType.ReArray)
      {
        _options |= FormulaFlags.ArrayShared;
      }
      // RealToShared returns the stack top first, so pushing from the last element back to the
      // first rebuilds the same order with the root on top.
      for (int i = tokens.Length - 1; i >= 0; i--)
        _sharedTokens.Push(tokens[i]);
      _sharedData = null;
    }

    /// <summary>
    /// True when both formulas belong to the same book instance, each is exactly one
    /// ExpressionToken, and both tokens name the same row and column. Reading bf.Tokens may first
    /// parse bf's stored text.
    /// </summary>
    internal bool IsSharedFormula(BiffFormula bf)
    {
      if (!ReferenceEquals(bf.Book, Book))
        return false;

      if (_tokens == null || _tokens.Count != 1)
        return false;

      var tkns = bf.Tokens;
      if (tkns == null || tkns.Length != 1)
        return false;

      var et = _tokens.Peek() as ExpressionToken;
      var ta = tkns[0] as ExpressionToken;

      return (et != null && ta != null) && (et.Row == ta.Row && et.Column == ta.Column);
    }

    #region tokens

    private Token[] SharedToReal(Stack<Token> tokens)
    {
      return SharedToReal(tokens.ToArray());
    }

    /// <summary>
    /// Builds a new array in the same order. Relative area and reference tokens are replaced by
    /// absolute ones computed from SharedRow and SharedColumn, and all other tokens are reused as
    /// the same objects.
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
    /// The reverse of SharedToReal: absolute area and reference tokens become relative ones against
    /// SharedRow and SharedColumn, in the same order.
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

    #endregion

    #region clones and tools

    /// <summary>
    /// The owner must be an XLSheet or a C1XLBook that yields a book; otherwise ArgumentException
    /// is thrown. MemberwiseClone copies field references, so the byte arrays and _sharedTokens are
    /// the same objects in the copy. In the non-shared case only the token stack is rebuilt.
    /// </summary>
    public BiffFormula Clone(object owner)
    {
      C1XLBook book = null;
      if (owner is XLSheet)
        book = ((XLSheet)owner).Book;
      else if (owner is C1XLBook)
        book = (C1XLBook)owner;
      if (book == null)
        throw new ArgumentException("owner");

      BiffFormula nbf = (BiffFormula)MemberwiseClone();
      nbf._owner = owner;
      // A shared pointer is rebuilt from its rendered text, so the copy holds only that string and
      // the new owner.
      if (IsShared)
      {
        nbf = new BiffFormula(nbf.Text);
        nbf._owner = owner;
      }
      else if (_tokens != null)
      {
        List<Token> lst = new List<Token>();
        nbf._tokens = new Stack<Token>();

        // Enumerating a Stack goes top first. Inserting each token at index 0 gives bottom-first
        // order, so pushing the clones in that order keeps the root on top.
        foreach (Token t in _tokens)
          lst.Insert(0, t);

        foreach (Token t in lst)
          nbf._tokens.Push(t.Clone(book));
      }

      return nbf;
    }

    /// <summary>
    /// Reads tokens until parseLength bytes of tokens have been used or the stream ends. If the
    /// stream holds more bytes than that, each array token then reads its values from the following
    /// bytes, in the order the arrays appeared.
    /// </summary>
    [SuppressMessage("Microsoft.Reliability", "CA2000:RemoveCallsToDisposeMethods")]
    static internal Stack<Token> Parse(BinaryReader br, C1XLBook book, int parseLength)
    {
      int tlength = 0;
      int cn = -1;
      int or = -1;
      AttributeToken last = null;
      Stack<Token> tokens = new Stack<Token>();
      // This is the number of bytes after the token block. It is positive only when trailing data
      // such as array values is present.
      long tstn = (int)(br.BaseStream.Length - parseLength);
      while (tlength < parseLength && br.BaseStream.Position < br.BaseStream.Length)
      {
        long start = br.BaseStream.Position;
        Token token = Token.Create(br, book);
        if (token != null)
        {
          // An attribute that has an offset table starts case tracking. or is set 4 bytes past the
          // attribute's start, and cn indexes the next expected case.
          if (token is AttributeToken && ((AttributeToken)token).Offsets != null)
          {
            last = token as AttributeToken;
            or = tlength + 4;
            cn = 0;
          }
          else if (cn >= 0 && tlength - or == last.Offsets[cn])
          {
            last.Cases.Add(token);
            if (cn < last.Value)
              cn++;
            else cn = -1;
          }
          tlength += token.Length;
          tokens.Push(token);
        }
        // Parsing stops if a token read consumed no bytes, since the loop would otherwise repeat
        // forever.
        if (br.BaseStream.Position == start)
          break;
      }

      if (tstn > 0)
      {
        List<ArrayToken> arrays = new List<ArrayToken>();
        // ToArray lists the stack top first, so inserting at index 0 puts the arrays back in
        // reading order. ToArray writes their values in that same order.
        foreach (var tk in tokens.ToArray())
        {
          if (tk is ArrayToken)
            arrays.Insert(0, (ArrayToken)tk);
        }
        foreach (var ar in arrays)
        {
          ar.ReadValues(br);
        }
      }
      return tokens;
    }

    /// <summary>
    /// The whole buffer is treated as tokens, so no trailing array values are read.
    /// </summary>
    static internal Stack<Token> Parse(byte[] buffer, C1XLBook book)
    {
      return Parse(buffer, book, buffer.Length);
    }

    [SuppressMessage("Microsoft.Reliability", "CA2000:RemoveCallsToDisposeMethods")]
    static internal Stack<Token> Parse(byte[] buffer, C1XLBook book, int parseLength)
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
    /// Groups the tokens above level under a MemoryFunctionToken placed just below them; its length
    /// is their total byte count, so the group reads as one operand. Nothing changes when at most
    /// one token is above level, when the top token already has children for all the others, or
    /// when the top token is a ParenthesesToken. Returns the new token count.
    /// </summary>
    static internal int ToMemoryToken(C1XLBook book, Stack<Token> tokens, int level, ParamClassType paramClass)
    {
      // For example, level 2 with 5 tokens leaves 3 above the level. A top token with ChildCount 1
      // does not cover the other 2, so the group is wrapped; with ChildCount 2 it is left alone.
      if (tokens.Count - level <= 1 || tokens.Peek().ChildCount >= tokens.Count - level - 1)
      {
        return tokens.Count;
      }
      else if (tokens.Peek() is ParenthesesToken)
      {
        return tokens.Count;
      }
      int length = 0;
      Stack<Token> lst = new Stack<Token>();
      while (tokens.Count > level)
      {
        Token token = tokens.Pop();
        // References that are still in the Value class are given the class the group is wanted in,
        // such as Ref for a parenthesized group.
        if (token is ReferenceToken && token.ParamClass != paramClass && token.ParamClass == ParamClassType.Value)
          token.ParamClass = paramClass;

        length += token.Length;
        lst.Push(token);
      }
      // The memory token goes below the group, and the popped tokens are pushed back in their
      // original order.
      tokens.Push(new MemoryFunctionToken(book, length));
      tokens.Peek().ParamClass = paramClass;
      while (lst.Count > 0)
      {
        tokens.Push(lst.Pop());
      }
      return tokens.Count;
    }

    [SuppressMessage("Microsoft.Reliability", "CA2000:RemoveCallsToDisposeMethods")]
    static internal byte[] ToArray(Stack<Token> tokens)
    {
      return ToArray(tokens.ToArray());
    }

    [SuppressMessage("Microsoft.Reliability", "CA2000:RemoveCallsToDisposeMethods")]
    static internal byte[] ToArray(Token[] tokens)
    {
      using (MemoryStream ms = new MemoryStream())
      {
        using (BinaryWriter bw = new BinaryWriter(ms))
        {
          bw.Write((ushort)0);
          Write(bw, tokens);
          bw.Flush();

          bw.Seek(0, SeekOrigin.Begin);
          // For example, 11 bytes of tokens make the stream 13 bytes long, so 13 - 2 = 11 is
          // written over the placeholder.
          bw.Write((ushort)(ms.Length - 2));

          //write additinal token datas
          List<ArrayToken> arrays = new List<ArrayToken>();
          foreach (var tk in tokens)
          {
            if (tk is ArrayToken)
              arrays.Insert(0, (ArrayToken)tk);
          }
          if (arrays.Count > 0)
          {
            bw.Seek(0, SeekOrigin.End);
            foreach (var ar in arrays)
            {
              ar.WriteValues(bw);
            }
          }

          bw.Flush();
          return ms.ToArray();
        }
      }
    }

    static internal void Write(BinaryWriter bw, Stack<Token> tokens)
    {
      if (tokens != null)
        Write(bw, tokens.ToArray());
    }

    /// <summary>
    /// Walks a top-first array from its end, so the bottom token is written first and the root
    /// last, giving RPN order.
    /// </summary>
    static internal void Write(BinaryWriter bw, Token[] tokens)
    {
      if (tokens != null)
        for (int i = tokens.Length; i > 0; i--)
          tokens[i - 1].Write(bw);
    }

    /// <summary>
    /// The owner supplies the book for names and references, and a sheet owner also supplies the
    /// sheet index for external names.
    /// </summary>
    static internal Stack<Token> ToStack(object owner, string formula, FormulaType type)
    {
      return new Parser(owner, formula, type).Parse();
    }

    static internal int GetLength(Stack<Token> tokens)
    {
      int result = 0;
      if (tokens != null)
      {
        Token[] tkns = tokens.ToArray();
        for (int i = 0; i < tkns.Length; i++)
          result += tkns[i].Length;
      }
      return result;
    }

    /// <summary>
    /// Removes every double-quoted section together with its quotes, so an '=' inside a string
    /// literal is not seen. For example, A1="x=y" becomes A1=. An unmatched quote removes
    /// everything after it.
    /// </summary>
    static internal string ExcludeQuoted(string text)
    {
      bool quoted = false;
      StringBuilder sb = new StringBuilder();
      for (int i = 0; i < text.Length; i++)
      {
        if (text[i] == '"') quoted = !quoted;
        else if (!quoted)
          sb.Append(text[i]);
      }
      return sb.ToString();
    }

    /// <summary>
    /// A null or empty token list is rendered as #NAME.
    /// </summary>
    static internal string ToString(Stack<Token> tokens)
    {
      if (tokens == null || tokens.Count == 0)
        return "#NAME";
      return ToString(tokens.ToArray());
    }
    /// <summary>
    /// Replays the tokens in RPN order by walking a top-first array from its end. Each operand
    /// pushes its text onto a string stack, and each operator pops its operands and pushes the
    /// combined text. Space attributes hold pending spaces for the next operand or operator, and IF
    /// attributes record the operand count at the point where they appear.
    /// </summary>
    static internal string ToString(Token[] tkns)
    {
      if (tkns == null || tkns.Length == 0)
        return "#NAME";

      int spaces = 0;
      SpacesType position = SpacesType.Before;

      Stack<string> operands = new Stack<string>();
      Stack<AttributeToken> optIfs = new Stack<AttributeToken>();
      for (int i = tkns.Length; i > 0; i--)
      {
        string text = null;

        Token token = tkns[i - 1];

        if (token is OperationToken && i > 0)
        {
          if (token is AttributeToken &&
             ((AttributeToken)token).Options == TokenAttributes.OptimizedIf)
          {
            // Level holds the operand count when the IF attribute appears, so the IF can later
            // take only the operands added after it.
            optIfs.Push((AttributeToken)token);
            optIfs.Peek().Level = operands.Count;
          }
          else if (token is AttributeToken &&
             ((AttributeToken)token).Options == TokenAttributes.Goto)
          {
            // A goto that comes when exactly one operand has been added above the pending IF's
            // Level raises that Level by one.
            if (optIfs.Count > 0)
            {
              if (optIfs.Peek().Level + 1 == operands.Count)
              {
                optIfs.Peek().Level++;
              }
            }
          }
          else if (token is AttributeToken &&
             ((AttributeToken)token).Options == TokenAttributes.Space)
          {
            // Kept until the next operand or operator uses it, then reset to zero.
            position = ((AttributeToken)token).SpacesType;
            spaces = ((AttributeToken)token).Spaces;
          }
          else
          {
            int opCount = ((OperationToken)token).OperandCount;
            // A negative OperandCount takes every operand on the stack; otherwise the count is
            // capped at the number available.
            int count = opCount < 0 ? operands.Count : Math.Min(opCount, operands.Count);
            // For operators that report 9 or more operands, the count is narrowed. It becomes the
            // operands added since a pending IF, or one fewer when the next token is a binary
            // operator that needs one. It is then cut at the first operand, counted from the top,
            // that has '=' outside quotes: with top-first operands B, A=1, C and a count of 3, the
            // count becomes 1.
            if (opCount >= 9 && count > 0)
            {
              string[] args = operands.ToArray();
              if (optIfs.Count > 0)
                count = Math.Max(1, Math.Min(count, args.Length - optIfs.Peek().Level));
              else if (i - 1 > 0 && tkns[i - 2] is BinaryToken)
                count--;

              for (int j = 0; j < count; j++)
              {
                if (ExcludeQuoted(args[j]).IndexOf('=') != -1)
                {
                  count = Math.Max(1, j);
                  break;
                }
              }
              if (token is AttributeToken && tkns[i] is AreaToken) count = 1;
            }

            string[] targs = new string[count];
            int alsc = ((OperationToken)token).OperandSpace;
            // Pops into targs from the last slot back, so targs[0] holds the earliest operand. A
            // pending space goes before later operands within OperandSpace or after the first
            // operand; CrBefore uses newlines instead of spaces.
            for (int j = count - 1; j >= 0; j--)
            {
              string oper = operands.Pop();
              if (spaces > 0 && j <= alsc)
              {
                if (j > 0 && !oper.StartsWith(" "))
                {
                  oper = new string(position == SpacesType.CrBefore ? '\n' : ' ', spaces) + oper;
                }
                else if (j == 0 && !oper.EndsWith(" "))
                {
                  oper += new string(position == SpacesType.CrBefore ? '\n' : ' ', spaces);
                }
              }
              targs[j] = oper;
            }

            spaces = 0;

            // A special function under a pending IF is rendered through that IF attribute, which
            // is then removed.
            if (token is FunctionToken && ((FunctionToken)token).IsSpecial && optIfs.Count > 0)
            {
              text = optIfs.Peek().ToFormula(new string[] { ((OperationToken)token).ToFormula(targs) });
              optIfs.Pop();
            }
            else if (token is ParenthesesToken && spaces > 0)
            {
              switch (position)
              {
                case SpacesType.BeforeCloseParen:
                  if (targs.Length > 0) targs[0] += new string(' ', spaces);
                  text = ((ParenthesesToken)token).ToFormula(targs);
                  break;
                case SpacesType.BeforeOpenParen:
                  text = new string(' ', spaces) + ((ParenthesesToken)token).ToFormula(targs);
                  break;
                case SpacesType.CrBeforeCloseParen:
                  if (targs.Length > 0) targs[0] += Environment.NewLine;
                  text = ((ParenthesesToken)token).ToFormula(targs);
                  break;
                case SpacesType.CrBeforeOpenParen:
                  text = Environment.NewLine + ((ParenthesesToken)token).ToFormula(targs);
                  break;
              }
              spaces = 0;
            }
            else text = ((OperationToken)token).ToFormula(targs);

            if (!string.IsNullOrEmpty(text)) operands.Push(text);
          }
        }
        else
        {
          if (token is MemoryFunctionToken)
          {
            // Takes the following tokens until their lengths add up to ExpressionLength and
            // renders them as one nested operand. For example, ExpressionLength 6 over three
            // 2-byte tokens takes all three. i moves past them, so the outer loop skips them.
            int length = ((MemoryFunctionToken)token).ExpressionLength;
            List<Token> lstTokens = new List<Token>();
            while (length > 0)
            {
              i--;
              if (i <= 0) break;
              length -= tkns[i - 1].Length;
              lstTokens.Insert(0, tkns[i - 1]);
            }
            text = ToString(lstTokens.ToArray());
          }
          else
          {
            text = token.ToString();
          }
          // A pending space is attached to this operand according to its position type, then
          // cleared.
          if (spaces > 0)
          {
            switch (position)
            {
              case SpacesType.Before:
                text = new string(' ', spaces) + text;
                break;
              case SpacesType.CrBefore:
                text = Environment.NewLine + text;
                break;
              case SpacesType.AfterEquality:
                text += new string(' ', spaces);
                break;
              default:
                text = new string(' ', spaces) + text;
                break;
            }
            spaces = 0;
          }

          // An empty text is pushed only when other operands are already present.
          if (operands.Count > 0 || text != string.Empty)
            operands.Push(text);

        }
      }
      return operands.Pop();
    }

    #endregion

    #region Parser

    /// <summary>
    /// A recursive-descent parser from formula text to an RPN token stack. Factor reads one
    /// operand, while Term and NextExpression apply operators, each pushed after its operands with
    /// the tokens above the current level linked as its Children. IF and CHOOSE are rewritten into
    /// attribute and goto tokens with byte offsets, and Transform then sets parameter classes down
    /// the Children tree.
    /// </summary>
    private class Parser
    {
      Object _owner;
      /// <summary>
      /// Output in RPN order, root operator last.
      /// </summary>
      Stack<Token> _tokens;
      /// <summary>
      /// Unary plus and minus waiting for OutsideTokens to emit them after their operand.
      /// </summary>
      Stack<Token> _outsides;
      /// <summary>
      /// For each open function call, the token counts at which its arguments began. GetOptimizedIf
      /// and GetOptimizedChoose use these to split the arguments.
      /// </summary>
      Stack<List<int>> _args;
      Stack<ParamClassType> _params;
      /// <summary>
      /// Token counts that mark where the current subexpression began. PushWithChildren and
      /// ToMemoryToken treat the tokens above the top entry as the current operands.
      /// </summary>
      Stack<int> _levels;
      string _text;
      int _position;
      /// <summary>
      /// Pending space type; 255 means none.
      /// </summary>
      SpacesType _space;
      NameToken _arrayToken;
      FormulaType _type;
      /// <summary>
      /// True while parsing inside parentheses, so FactorWithTerm lets commas act as unions there.
      /// </summary>
      bool _expression;

      public Parser(Object owner, string formula, FormulaType type)
      {
        _params = new Stack<ParamClassType>();
        _args = new Stack<List<int>>();
        _outsides = new Stack<Token>();
        _tokens = new Stack<Token>();
        _levels = new Stack<int>();

        // Removes leading and trailing spaces and '=' characters, so =A1+1 becomes A1+1.
        _text = formula.Trim(' ', '=');
        _space = (SpacesType)255;
        _owner = owner;
        _type = type;
      }

      #region properties

      /// <summary>
      /// Returns '\0' past the end; this acts as the end marker that stops every character-scanning
      /// loop.
      /// </summary>
      char Char
      {
        get { return (_position < _text.Length) ? _text[_position] : '\0'; }
      }

      char NextChar
      {
        get { return (_position + 1 < _text.Length) ? _text[_position + 1] : '\0'; }
      }

      char PreviousChar
      {
        get { return (_position > 0 && _position <= _text.Length) ? _text[_position - 1] : '\0'; }
      }

      /// <summary>
      /// Decides whether a comma unions references instead of separating arguments. It is true
      /// after a leading unary minus with nothing parsed yet, after an intersection under a pending
      /// minus, with a unary minus or union token on top, and always for named-range formulas.
      /// </summary>
      bool IsUnion
      {
        get
        {
          if (_tokens.Count == 0 && _outsides.Count > 0 && _outsides.Peek() is UnaryMinusToken)
            return true;
          if ((_tokens.Count > 0 && _tokens.Peek() is IntersectionToken) && _outsides.Count > 0 && _outsides.Peek() is UnaryMinusToken)
            return true;
          if ((_tokens.Count > 0 && _tokens.Peek() is UnaryMinusToken))
            return true;
          if ((_tokens.Count > 0 && _tokens.Peek() is UnionToken))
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
        get { return (_owner is XLSheet) ? Sheet.Book : _owner as C1XLBook; }
      }

      public XLSheet Sheet
      {
        get { return _owner as XLSheet; }
      }

      #endregion

      #region parse

      /// <summary>
      /// Clears the output, parses one expression from the current position, then sets parameter
      /// classes starting from the root on top of the stack.
      /// </summary>
      public Stack<Token> Parse()
      {
        _tokens.Clear();
        SkipWhite();
        Expression();
        Transform();
        return _tokens;
      }

      private static bool IsSingleSum(Token token)
      {
        return (token is AttributeToken && (((AttributeToken)token).Options & TokenAttributes.Sum) != 0);
      }

      /// <summary>
      /// True for a function that returns Value and whose first max(1, ArgumentCount) parameter
      /// classes are all Value, or that has no parameter class table.
      /// </summary>
      private static bool IsSimpleValueFunction(Token token)
      {
        if (token is FunctionToken)
        {
          FuncItem item = ((FunctionToken)token).Item;
          if (item.ReturnClass != ParamClassType.Value)
            return false;
          int count = Math.Max(1, item.ArgumentCount);
          for (int x = 0; x < count; x++)
          {
            if (item.ParamClasses != null && item.ParamClasses[x] != ParamClassType.Value)
              return false;
          }
          return true;
        }
        return false;
      }

      /// <summary>
      /// Value becomes Array only when the caller forces arrays. Array is always Array. Ref becomes
      /// Ref unless arrays are forced, in which case the current class is kept.
      /// </summary>
      private ParamClassType Transform(ParamClassType currentOperandClass,
        ParamClassType desiredOperandClass, bool callerForceArrayFlag)
      {
        switch (desiredOperandClass)
        {
          case ParamClassType.Value:
            if (!callerForceArrayFlag)
                return currentOperandClass;
            return ParamClassType.Array;
          case ParamClassType.Array:
            return ParamClassType.Array;
          case ParamClassType.Ref:
            if (callerForceArrayFlag)
              return currentOperandClass;
            return ParamClassType.Ref;
        }
        return currentOperandClass;
      }

      /// <summary>
      /// The root class depends on the formula type: Cell, Shared and Table want Value; Array and
      /// ReArray want Array; NamedRange and DataValidation want Ref. Any other type passes None.
      /// </summary>
      private void Transform()
      {
        ParamClassType ptc = ParamClassType.None;
        switch (_type)
        {
          case FormulaType.Cell:
          case FormulaType.Shared:
          case FormulaType.Table:
            ptc = ParamClassType.Value;
            break;
          case FormulaType.Array:
          case FormulaType.ReArray:
            ptc = ParamClassType.Array;
            break;
          case FormulaType.NamedRange:
          case FormulaType.DataValidation:
            ptc = ParamClassType.Ref;
            break;
        }

        if (_tokens.Count > 0)
        {
          Token token = _tokens.Peek();
          Transform(token, ptc, false);
          // ReArray then resets the root and its direct reference children to Value after the
          // recursive pass.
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
      }

      private void Transform(Token token, ParamClassType desiredOperandClass, bool callerForceArrayFlag)
      {
        var children = token.Children;
        // A simple value function forces its children to arrays exactly when Array is wanted, and
        // becomes Array or Value itself.
        if (IsSimpleValueFunction(token))
        {
          bool cfa = (desiredOperandClass == ParamClassType.Array);
            for (int x = 0; x < children.Count; x++)
              Transform(children[x], desiredOperandClass, cfa);
          if (callerForceArrayFlag || desiredOperandClass == ParamClassType.Array)
            token.ParamClass = ParamClassType.Array;
          else token.ParamClass = ParamClassType.Value;
          return;
        }

        // Operator and memory tokens pass the wanted class to their children, with Ref turned into
        // Value. Once one child ends up Array, the remaining children are forced to arrays.
        if (token is BinaryToken || token is ControlToken || token is MemoryFunctionToken || token is MemoryAreaToken)
        {
          ParamClassType child_desired_pc = desiredOperandClass == ParamClassType.Ref ? ParamClassType.Value : desiredOperandClass;
          for (int x = 0; x < children.Count; x++)
          {
            Transform(children[x], child_desired_pc, callerForceArrayFlag);
            if (children[x].ParamClass == ParamClassType.Array)
              callerForceArrayFlag = true;
          }
          return;
        }

        if (token is FunctionToken && !((FunctionToken)token).IsExternal && !((FunctionToken)token).IsIndirect)
        {

          // An OFFSET whose last argument is an INDIRECT call is left unchanged, together with its
          // arguments.
          if (((FunctionToken)token).IsOffset &&
            children.Count > 0 && children[children.Count - 1] is FunctionToken
            && ((FunctionToken)children[children.Count - 1]).IsIndirect)
            return;

          Transform((FunctionToken)token, children, desiredOperandClass, callerForceArrayFlag);
          return;
        }

        // Base tokens keep their class; any other token goes through the class table.
        if (token.IsBaseToken)
          return;

        token.ParamClass = Transform(token.ParamClass, desiredOperandClass, callerForceArrayFlag);
      }

      /// <summary>
      /// Sets a function token's class from its return class and the wanted class. Under forcing,
      /// Ref-returning functions become Ref or Array and others become Array. A match keeps the
      /// return class. Otherwise Value wins, Array turns Value into Array, and Ref keeps Value or
      /// Array returns. specialCase then forces the arguments to arrays.
      /// </summary>
      private void Transform(FunctionToken afp, List<Token> children, ParamClassType desiredOperandClass, bool callerForceArrayFlag) // excel function
      {
        Boolean specialCase = false;
        ParamClassType zz = afp.Item.ReturnClass;

        if (callerForceArrayFlag)
        {
          switch (zz)
          {
            case ParamClassType.Ref:
              if (desiredOperandClass == ParamClassType.Ref)
                afp.ParamClass = ParamClassType.Ref;
              else if (!afp.IsSpecial && !afp.IsIndirect && !afp.IsOffset)
                afp.ParamClass = ParamClassType.Array;
              specialCase = afp.IsSpecial || afp.IsIndirect || afp.IsOffset;
              break;
            case ParamClassType.Array:
            case ParamClassType.Value:
              afp.ParamClass = ParamClassType.Array;
              specialCase = true;
              break;
          }
        }
        else if (zz == desiredOperandClass)
        {
          specialCase = false;
          afp.ParamClass = zz;
        }
        else
        {
          switch (desiredOperandClass)
          {
            case ParamClassType.Value:
              afp.ParamClass = ParamClassType.Value;
              specialCase = false;
              break;
            case ParamClassType.Array:
              switch (zz)
              {
                case ParamClassType.Ref:
                  afp.ParamClass = ParamClassType.Ref;
                  break;
                case ParamClassType.Value:
                  afp.ParamClass = ParamClassType.Array;
                  break;
              }
              specialCase = afp.IsSpecial || afp.IsIndirect || afp.IsOffset || zz == ParamClassType.Value;
              break;
            case ParamClassType.Ref:
              if (zz == ParamClassType.Value || zz == ParamClassType.Array)
                afp.ParamClass = zz;
              specialCase = false;
              break;
          }
        }

        for (int i = 0; i < children.Count; i++)
        {
          Token arg = children[i];
          ParamClassType[] ptc = afp.Item.ParamClasses;
          // Each argument takes the class at its position in ParamClasses, and arguments beyond
          // the table reuse entry 0. With {Value, Ref}, argument 2 gets Value.
          ParamClassType argDPC = i < ptc.Length ? ptc[i] : ptc[0];

          Transform(arg, argDPC, specialCase);
        }
      }

      /// <summary>
      /// Searches the whole Children tree, not just the direct list.
      /// </summary>
      static bool ContainsChild(List<Token> list, Token child)
      {
        if (list.Contains(child)) return true;

        foreach (var t in list)
        {
          if (ContainsChild(t.Children, child)) return true;
        }

        return false;
      }

      /// <summary>
      /// Adds the token only if it is not already reachable in the tree, so a token appears under
      /// one parent at most once.
      /// </summary>
      static bool AddChild(List<Token> list, Token child)
      {
        if (ContainsChild(list, child)) return false;
        list.Add(child);
        return true;
      }

      private void PushWithChildren(Token token)
      {
        int l = _levels.Peek();
        PushWithChildren(token, l);
      }

      /// <summary>
      /// Links every token above level as a child, top first, then pushes the token. For example,
      /// level 2 with 4 tokens links the top two, except any already reachable through another
      /// child.
      /// </summary>
      private void PushWithChildren(Token token, int level)
      {
        Token[] tkns = _tokens.ToArray();
        List<Token> lst = new List<Token>(tkns);

        int count = lst.Count - level;
        for (int i = 0; i < count; i++)
        {
          AddChild(token.Children, lst[i]);
        }

        _tokens.Push(token);
      }

      private void PushSpaceIfNeed()
      {
        if (_space != (SpacesType)0xFF)
        {
          PushSpace(_space);
          _space = (SpacesType)0xFF;
        }
      }

      private void PushSpace(SpacesType spacesType)
      {
        PushSpace(spacesType, 1);
      }

      /// <summary>
      /// A space of the same type directly on top is extended by count instead of adding a second
      /// attribute.
      /// </summary>
      private void PushSpace(SpacesType spacesType, int count)
      {
        Token t = _tokens.Count > 0 ? _tokens.Peek() as AttributeToken : null;
        if (t != null && ((AttributeToken)t).Options == TokenAttributes.Space &&
          ((AttributeToken)t).SpacesType == spacesType)
        {
          ((AttributeToken)t).Spaces += count;
        }
        else
        {
          _tokens.Push(new AttributeToken(Book, spacesType, count));
        }
      }

      /// <summary>
      /// Skips spaces and tabs only; newlines stay for Factor and Term to handle.
      /// </summary>
      private void SkipWhite()
      {
        while (Char == ' ' || Char == '\t') _position++;
      }

      private void Next()
      {
        _position++;
      }

      private void Next(bool skipWhite)
      {
        _position++;
        if (skipWhite) SkipWhite();
      }

      /// <summary>
      /// The characters name what is expected but are never compared; exactly one character is
      /// skipped, then whitespace unless skipWhite is false.
      /// </summary>
      private void Next(params char[] chs)
      {
        Next(true, chs);
      }

      private void Next(bool skipWhite, params char[] chs)
      {
        Next(skipWhite);
      }

      private string GetName()
      {
        return GetName(true);
      }

      /// <summary>
      /// Reads letters, digits, '$', '_', '.' and characters above 127, so A1, $B$2 and Sheet1.Name
      /// are each read as one name.
      /// </summary>
      private string GetName(bool skipWhite)
      {
        StringBuilder res = new StringBuilder();
        while (IsExNameChar(Char))
        {
          res.Append(Char);
          Next();
        }
        if (skipWhite) SkipWhite();
        return res.ToString();
      }

      static private bool IsNameChar(char ch)
      {
        if (char.IsLetter(ch) || ch > 127 || ch == '$' || ch == '_')
          return true;
        return false;
      }

      static private bool IsExNameChar(char ch)
      {
        if (IsNameChar(ch) || char.IsDigit(ch) || ch > 255 || ch == '.' || ch == '_')
          return true;
        return false;
      }

      /// <summary>
      /// Used to read error names: for #REF! it collects REF and stops at '!'.
      /// </summary>
      static private bool IsTextChar(char ch)
      {
        if (IsNameChar(ch) || ch == ',' || ch == ':' || ch == ';' || ch == ' ' || ch == '/' || ch == '\\')
          return true;
        return false;
      }

      private string GetText()
      {
        StringBuilder res = new StringBuilder();
        while (IsTextChar(Char))
        {
          res.Append(Char);
          Next();
        }
        SkipWhite();
        return res.ToString();
      }

      /// <summary>
      /// Reads up to an end character that is outside a quoted pair and not doubled. Doubled quote
      /// characters become one, so with end '"' the input a""b" gives a"b and stops on the closing
      /// quote, which the caller then skips.
      /// </summary>
      private string GetText(params char[] ends)
      {
        int xls = 0;
        StringBuilder res = new StringBuilder();
        while (Char != '\0')
        {
          bool ex = false, t1 = false;
          foreach (var end in ends)
          {
            t1 = (Char == end && (Char == '\'' || Char == '\"'));

            if (xls % 2 == 0 && Char == end && end != NextChar)
            {
              ex = true;
              break;
            }
            if (t1) xls++;
          }
          if (ex) break;

          if (!t1 || xls % 2 != 0) res.Append(Char);
          Next();
        }
        SkipWhite();
        return res.ToString();
      }

      /// <summary>
      /// Reads digits only; signs, decimal points and exponents are handled by the caller.
      /// </summary>
      private string GetNumber()
      {
        StringBuilder res = new StringBuilder();
        while (char.IsDigit(Char))
        {
          res.Append(Char);
          Next();
        }
        SkipWhite();
        return res.ToString();
      }

      /// <summary>
      /// Counts the arguments up to ')', accepting ',' or ';' as separators, and records each
      /// argument's start in _args. An empty slot gets a MissingArgumentToken, so 1,,2 counts 3 and
      /// () counts 0.
      /// </summary>
      private int GetArguments()
      {
        int result = 0;
        _levels.Push(_tokens.Count);
        if (Char != ')')
        {
          _args.Peek().Add(_tokens.Count);

          Expression(false);
          result++;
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
            result++;
          }
          else
          {
            Expression(false);
            _levels.Pop();
            result++;
          }
        }
        _levels.Pop();
        return result;
      }

      private void Function(string name)
      {
        ParamClassType pct = ParamClassType.None;
        FuncItemType funcType = FunctionToken.LookupIndex(name);
        if (funcType != FuncItemType.UNKNOWN)
        {
          FuncItem item = FunctionToken.GetItem(funcType);
          if (item.ParamClasses != null && item.ParamClasses.Length != 0)
            pct = item.ParamClasses[0];
        }

          // A space seen before the name is held back and pushed just before the function token,
          // not before its arguments.
          SpacesType tempspace = (SpacesType)255;
          if (_space != (SpacesType)255)
          {
            tempspace = _space;
            _space = (SpacesType)255;
          }

        _args.Push(new List<int>());
        _params.Push(pct);

        int level = _tokens.Count;
        Next('(');
        int args;
        try
        {
          args = GetArguments();
        }
        catch (NotSupportedException)
        {
          throw;
        }
        catch (Exception)
        {
          args = 1;
        }

        Next(')');
        Token token = GetFunction(name, args, level);

        if (tempspace != (SpacesType)255) PushSpace(tempspace);

        _tokens.Push(token);

        _params.Pop();
        _args.Pop();
      }

      /// <summary>
      /// Builds the token for a call whose arguments sit above level. IF, CHOOSE, GOTO and SUM with
      /// one operand get attribute forms. Unknown names become an EXTERNAL call with an extra first
      /// argument naming the book's external name.
      /// </summary>
      private Token GetFunction(string name, int count, int level)
      {
        int tlength = _tokens.Count - level;
        int rlength = 0;
        Token[] tkns;
        FuncItem item;
        FunctionToken fun;

        switch (name.ToUpper())
        {
          case "IF":
            return GetOptimizedIf(count);
          case "CHOOSE":
            return GetOptimizedChoose(count);
          case "GOTO":
            return new AttributeToken(Book, TokenAttributes.Goto, 0);
          case "SUM":
            // SUM with at most two arguments becomes a single Sum attribute when the tokens above
            // level form one operand. SUM(A1:B2) does; SUM(A1,B1) counts two and stays a normal
            // function.
            if (count > 2)
            {
              break;
            }
            tkns = _tokens.ToArray();
            AttributeToken aToken = new AttributeToken(Book, TokenAttributes.Sum, 0);
            for (int i = 0; i < tlength; i++)
            {
              AddChild(aToken.Children, tkns[i]);
              i += tkns[i].ChildCount;
              rlength++;
              if (tkns[i] is ParenthesesToken)
                break;
            }

            if (rlength == 1)
              return aToken;
            break;
          case " ":
            return new AttributeToken(Book, SpacesType.Before, 1);
        }

        FuncItemType funcType = FunctionToken.LookupIndex(name);
        if (funcType != FuncItemType.UNKNOWN)
        {
          item = FunctionToken.GetItem(funcType);
          if (item.Fixed)
            fun = new FunctionFixedToken(Book, name);
          else
            fun = new FunctionVariableToken(Book, name, count);
        }
        else
        {
          funcType = FuncItemType.EXTERNAL;
          item = FunctionToken.GetItem(funcType);
          // The count is one more than the written arguments because an ExternalNameToken is
          // inserted at level, ahead of them. An existing external name with that name and "#REF!"
          // is reused; otherwise one is added.
          fun = new FunctionVariableToken(Book, "EXTERNAL", count + 1);

          int ei = -1;
          for (int i = 0; i < Book._extNames.Count; i++)
          {
            if (Book._extNames[i].Name.Equals(name) && Book._extNames[i].Formula.Equals("#REF!"))
            {
              ei = i;
              break;
            }
          }
          if (ei == -1)
          {
            ei = Book._extNames.Count;
            Book._extNames.Add(new BiffExtName(Book, name, "#REF!"));
          }
          int sheetIndex = Sheet != null ? Book.Sheets.IndexOf(Sheet) : 0;
          InsertToken(level, new ExternalNameToken(Book, sheetIndex, ei));
        }

        tkns = _tokens.ToArray();
        ParamClassType pct = item.ReturnClass;

        int areasCount = 0;
        // Links each argument subtree as a child, skipping ChildCount entries after each one, and
        // counts area arguments. When a Value function has more than one area argument, those
        // areas become Ref.
        for (int i = 0; i < tlength; i++)
        {
          fun.Children.Add(tkns[i]);
          if (tkns[i] is AreaToken) areasCount++;
          i += tkns[i].ChildCount;
          rlength++;
        }
        fun.ParamClass = pct;

        if (areasCount > 1 && fun.ParamClass == ParamClassType.Value)
        {
          foreach (var tkn in fun.Children)
          {
            if (tkn is AreaToken)
              tkn.ParamClass = ParamClassType.Ref;
          }
        }

        if (_tokens.Count > 0 && _arrayToken != null && _tokens.Peek() is NameToken &&
          _arrayToken.Index == ((NameToken)_tokens.Peek()).Index)
        {
          fun.ParamClass = ParamClassType.Array;
        }

        return fun;
      }

      /// <summary>
      /// Rewrites CHOOSE into its jump form: index tokens, a jump table attribute, then each choice
      /// followed by a goto. The gotos and offsets hold byte distances collected while walking back
      /// from the last choice.
      /// </summary>
      private Token GetOptimizedChoose(int count)
      {
        List<int> args = _args.Peek();

        Stack<Token> lstr = new Stack<Token>();

        int ttlength = _tokens.Count - args[0];

        int length = ttlength - args[1] + args[0];
        List<int> lenlst = new List<int>();
        int tlength = 0;

        FunctionVariableToken chooseToken = new FunctionVariableToken(Book, "CHOOSE", count);
        AttributeToken answerToken = new AttributeToken(Book, TokenAttributes.OptimizedChoose, count - 1);
        for (int i = 0; i < ttlength; i++)
        {
          // Only the last token of an argument gets the goto (or the jump table): the tokens of a
          // choice such as 1+2 stay together before it.
          bool argEnd = i == 0 || args.IndexOf(_tokens.Count) > 0;
          Token end = _tokens.Pop();
          AddChild(chooseToken.Children, end);

          if (argEnd)
          {
            // Choices get a 4-byte goto whose value is the bytes counted so far plus 3. The index
            // argument's last token gets the jump table instead.
            if (i < length)
            {
              lstr.Push(new AttributeToken(Book, TokenAttributes.Goto, tlength + 3));
              tlength += 4;
            }
            else
            {
              lstr.Push(answerToken);
              tlength += answerToken.Length;
            }
            lenlst.Add(tlength);
          }
          tlength += end.Length;
          lstr.Push(end);
        }
        // The first offset is twice the number of table entries. The others are distances between
        // the running totals, so CHOOSE(i,a,b) stores 6 and then two distances.
        if (lenlst.Count > 0)
        {
          int length2 = lenlst.Count;
          int rlength = lenlst[length2 - 1];

          answerToken.Offsets.Add(2 * length2);

          for (int i = length2 - 1; i > 0; i--)
            answerToken.Offsets.Add(rlength - lenlst[i - 1]);
        }

        // lstr holds the tokens last first, so popping puts them back in forward order with the
        // attributes in place.
        while (lstr.Count > 0)
        {
          Token tx = lstr.Pop();
          _tokens.Push(tx);
        }

        return chooseToken;
      }

      /// <summary>
      /// Rewrites IF as: condition, IF attribute, true tokens, goto, false tokens, goto 3, then the
      /// SPECIAL token that the caller pushes. For a 3-byte true branch and a 5-byte false branch,
      /// the attribute starts at 3+5+4 = 12 and drops to 12-5 = 7, and the middle goto gets 5+7 =
      /// 12.
      /// </summary>
      private Token GetOptimizedIf(int count)
      {
        List<int> args = _args.Peek();

        List<Token> lstf = new List<Token>();
        Stack<Token> lstr = new Stack<Token>();

        int ttlength = _tokens.Count - args[0];

        int tlength = 0;

        FunctionVariableToken specialToken = new FunctionVariableToken(Book, "SPECIAL", count);
        int length = 0;
        while (length < ttlength - (args.Count > 1 ? args[1] : 0) + args[0])
        {
          Token start = _tokens.Pop();
          AddChild(specialToken.Children, start);
          tlength += start.Length;
          lstr.Push(start);
          length++;
        }
        AttributeToken gotoIfFalse = new AttributeToken(Book, TokenAttributes.OptimizedIf, tlength + 4);
        if (_tokens.Count > 0)
          gotoIfFalse.Children.Add(_tokens.Peek());
        AddChild(specialToken.Children, gotoIfFalse);

        _tokens.Push(gotoIfFalse);
        lstf.Add(gotoIfFalse);

        if (args.Count > 2)
        {
          // Moves the true branch back onto the stack and subtracts its bytes, leaving tlength
          // equal to the false branch's size.
          for (int i = 0; i < args[2] - args[1]; i++)
          {
            Token start = lstr.Pop();
            AddChild(specialToken.Children, start);
            tlength -= start.Length;
            _tokens.Push(start);
          }
          gotoIfFalse.Value -= tlength;

          _tokens.Push(new AttributeToken(Book, TokenAttributes.Goto, tlength + 7));
          AddChild(specialToken.Children, _tokens.Peek());
          lstf.Add(_tokens.Peek());
        }

        int length2 = 0;
        while (length2 < ttlength - (args.Count > 2 ? args[2] : args.Count > 1 ? args[1] : 0) + args[0])
        {
          Token start = lstr.Pop();
          AddChild(specialToken.Children, start);
          tlength -= start.Length;
          _tokens.Push(start);
          length2++;
        }
        _tokens.Push(new AttributeToken(Book, TokenAttributes.Goto, 3));
        AddChild(specialToken.Children, _tokens.Peek());
        lstf.Add(_tokens.Peek());
        // In array formulas the SPECIAL token is given Ref.
        if (_arrayToken != null || _type == FormulaType.Array || _type == FormulaType.ReArray)
        {
          specialToken.ParamClass = ParamClassType.Ref;
          _arrayToken = null;
        }
        return specialToken;
      }

      /// <summary>
      /// Picks the reference style from the text and sets the book's ReferenceMode to it only while
      /// the token is built, then restores it. Text that matches neither style gives null unless
      /// always is true, in which case the book's current mode is used.
      /// </summary>
      private ReferenceToken CreateRefToken(string name, bool always = false)
      {
        ReferenceToken tkn = null;

        if (IsA1Reference(name))
        {
          var cmd = Book.ReferenceMode;
          Book.ReferenceMode = XLReferenceMode.A1;
          tkn = new ReferenceToken(Book, name);
          Book.ReferenceMode = cmd;
        }
        else if (IsR1C1Reference(name))
        {
          var cmd = Book.ReferenceMode;
          Book.ReferenceMode = XLReferenceMode.R1C1;
          tkn = new ReferenceToken(Book, name);
          Book.ReferenceMode = cmd;
        }
        else if (always)
          tkn = new ReferenceToken(Book, name);

        return tkn;
      }
      /// <summary>
      /// Parses a name-based operand. A quoted sheet name may hold spaces. '(' makes a function
      /// call, ':' a range, '!' a sheet-qualified reference, and anything else a named range, TRUE
      /// or FALSE, or a cell reference.
      /// </summary>
      private void Identifier(bool union)
      {
        string name;
        if (Char == '\'')
        {
          Next(false, '\'');
          name = GetText('\'');
          Next('\'');
        }
        else name = GetName(false);

        // If no name characters were read, the rest is parsed as a nested expression.
        if (name == string.Empty)
        {
          Expression();
          return;
        }
        if (Char == '(') //function(..
        {
          Function(name.ToUpper());
        }
        else if (Char == ':')
        { //range
          Next(':');
          string name1 = GetName();

          int index1 = Book.NamedRanges.IndexOf(name);
          int index2 = Book.NamedRanges.IndexOf(name1);

          // When either end is a defined name, the range is built from a NameToken (one-based
          // index) or a reference for each end plus a RangeToken, then grouped as one Ref operand.
          if (index1 >= 0 || index2 >= 0)
          {
            _levels.Push(_tokens.Count);

            if (index1 >= 0)
            {
              _tokens.Push(new NameToken(Book, index1 + 1, GetParamClass(Book.NamedRanges[index1])));
            }
            else
            {
              _tokens.Push(CreateRefToken(name.ToUpper(), true));
            }

            if (index2 >= 0)
              _tokens.Push(new NameToken(Book, index2 + 1, GetParamClass(Book.NamedRanges[index2])));
            else
            {
              _tokens.Push(CreateRefToken(name1.ToUpper(), true));
            }

            _tokens.Push(new RangeToken(Book));

            ToMemoryToken(_levels.Peek(), ParamClassType.Ref);
            _levels.Pop();
          }
          else if (name1.Equals("INDIRECT") || name1.Equals("OFFSET"))
          {
            _tokens.Push(CreateRefToken(name.ToUpper(), true));
            Function(name1);
            _tokens.Push(new RangeToken(Book));
          }
          else
            _tokens.Push(new AreaToken(Book, name.ToUpper() + ":" + name1.ToUpper()));
        }
        else if (Char == '!') //begin3D
        {
          Next('!');

          string sheet = name;
          if (Char == '#') // bad area
          {
            Next(false, '#');
            string msg = GetText();
            Next(false, '!');
            byte code = XLCell.GetErrorCode(new Exception("#" + msg));
            _tokens.Push(new ErrorToken(Book, code));
            return;
          }
          string name2 = GetName(false);
          if (Char == ':')
          {
            Next(':');
            string name3 = GetName(false).ToUpper();
            _tokens.Push(new Area3DToken(Book, sheet, name2.ToUpper() + ":" + name3));
          }
          else if (CellReference.Detect(name2, (XLReferenceMode)255) == Book.ReferenceMode)
          { // ref
            _tokens.Push(new Reference3DToken(Book, sheet, name2.ToUpper()));
          }
          else
          {
            int index = -1;
            int sheetIndex = Book.Sheets.IndexOf(sheet);
            for (int i = 0; i < Book._extNames.Count; i++)
            {
              if (Book._extNames[i].Name.Equals(sheet) && Book._extNames[i].Formula.Equals(name2))
              {
                index = i;
                break;
              }
            }
            if (index == -1)
            {
              index = Book._extNames.Count;
              Book._extNames.Add(new BiffExtName(Book, sheet, name2));
            }

            ExternalNameToken external = new ExternalNameToken(Book, sheetIndex, index);

            //find value of extname and get paramClass
            index = Book.NamedRanges.IndexOf(name2);
            if (index >= 0)
            {
              external.ParamClass = GetParamClass(Book.NamedRanges[index]);
            }
            _tokens.Push(external);
          }
        }
        else
        {
          int index = Book.NamedRanges.IndexOf(name);
          if (index != -1)
          {
            ParamClassType ptc = GetParamClass(Book.NamedRanges[index]);

            _tokens.Push(new NameToken(Book, index + 1, ptc));
          }
          else if (name.ToUpper().Equals("TRUE"))
          {
            _tokens.Push(new BooleanToken(Book, true));
          }
          else if (name.ToUpper().Equals("FALSE"))
          {
            _tokens.Push(new BooleanToken(Book, false));
          }
          else
          { // ref
            ReferenceToken t = CreateRefToken(name, false);

            if (t != null)
            {
              _tokens.Push(t);
            }
            else
            {
              Book.NamedRanges.Add(name, new XLCellRange());
              _tokens.Push(new NameToken(Book, Book.NamedRanges.Count));
            }
          }
        }
      }

      /// <summary>
      /// Non-empty ranges decide the class. Shared formulas use Ref only for ranges with several
      /// rows and columns, so B1:B5 gives Value. Array formulas use Array for any multi-cell range.
      /// Other formulas use Value for single cells. Empty ranges stay Ref.
      /// </summary>
      internal ParamClassType GetParamClass(XLNamedRange range)
      {
        ParamClassType ptc = ParamClassType.Ref;
        XLCellRange area = range.CellRange;
        if (area != null && !area.IsZero)
        {
          switch (_type)
          {
            case FormulaType.Shared:
              if (area.RowCount > 1 && area.ColumnCount > 1)
                ptc = ParamClassType.Ref;
              else
                ptc = ParamClassType.Value;
              break;
            case FormulaType.Array:
              if (area.RowCount > 1 || area.ColumnCount > 1)
                ptc = ParamClassType.Array;
              else
                ptc = ParamClassType.Value;
              break;
            default:
              if (area.RowCount <= 1 && area.ColumnCount <= 1)
                ptc = ParamClassType.Value;
              break;
          }
        }
        return ptc;
      }

      /// <summary>
      /// True for upper-case letters followed by digits that do not start with 0; '$' characters
      /// are passed over. So B12 and $A$1 pass, while b12, A01, 1A and AB do not.
      /// </summary>
      internal static bool IsA1Reference(string text)
      {
        bool hasDigits = false;
        foreach (char ch in text)
        {
          if (char.IsDigit(ch))
          {
            if (hasDigits == false && ch == '0')
              return false;
            hasDigits = true;
            continue;
          }
          if (char.IsLower(ch))
            return false;
          if (char.IsPunctuation(ch) || char.IsWhiteSpace(ch))
            return false;
          if (char.IsLetter(ch))
          {
            if (hasDigits) return false;
            continue;
          }
        }
        return hasDigits;
      }

      /// <summary>
      /// Accepts only R, C, '$' and digits, with at least one digit and no leading 0. R1C1 and C12
      /// pass; R0C1 and RC do not.
      /// </summary>
      internal static bool IsR1C1Reference(string text)
      {
        bool hasDigits = false;
        foreach (char ch in text)
        {
          if (char.IsDigit(ch))
          {
            if (hasDigits == false && ch == '0')
              return false;
            hasDigits = true;
            continue;
          }
          if (ch == 'R' || ch == 'C' || ch == '$')
            continue;
          return false;
        }
        return hasDigits;
      }

      /// <summary>
      /// Multiply, Divide, Power, Equal and the comparisons each read one right-hand Factor, then
      /// push their token with the operands above the current level as children.
      /// </summary>
      private void Multiply()
      {
        Next('*');
        Factor(false);
        PushWithChildren(new MultiplicationToken(Book));
      }

      private void Divide()
      {
        Next('/');
        Factor(false);
        PushWithChildren(new DivisionToken(Book));
      }

      /// <summary>
      /// Reads one operand. A space or newline before it is recorded as pending; a parenthesis
      /// parses a nested expression and groups it; a sign stacks a unary token and parses the rest.
      /// </summary>
      private void Factor(bool union)
      {

        if (Char == ' ')
        {
          Next(' ');
          _space = SpacesType.Before;
        }
        else if (Char == '\n')
        {
          Next('\n');
          _space = SpacesType.CrBefore;
        }

        if (Char == '(')
        {
          _levels.Push(_tokens.Count);
          Next('(');

          SpacesType space = _space;
          _space = (SpacesType)255;
          // a sign before the parenthesis applies to all of it, not to its first operand
          Stack<Token> outsides = _outsides;
          _outsides = new Stack<Token>();
          _expression = true;
          Expression();
          _expression = false;
          _outsides = outsides;
          _space = space;

          // Skips the ')' without skipping whitespace, groups the inner tokens as one Ref operand,
          // and marks them with a ParenthesesToken.
          Next(false, ')');
          ToMemoryToken(_levels.Peek(), ParamClassType.Ref);
          _levels.Pop();
          _tokens.Push(new ParenthesesToken(Book));

        }
        else if (Char == '\'' || IsNameChar(Char))
        {
          Identifier(union);
        }
        else if (Char == '"')
        {
          Next(false, '"');
          string txt = GetText('"');
          Next('"');
          PushSpaceIfNeed();
          _tokens.Push(new StringToken(Book, txt));
        }
        else if (Char == '+')
        {
          _outsides.Push(new UnaryPlusToken(Book));
          Next(false, '+');
          Expression();
          OutsideTokens();
        }
        else if (Char == '-')
        {
          _outsides.Push(new UnaryMinusToken(Book));
          Next(false, '-');
          Expression();
          OutsideTokens();
        }
        else if (Char == '#')
        {
          Next(false, '#');
          string msg = GetText();
          Next(false, '!');

          // #REF! followed by '=' starts a comparison on a reference-error token; other errors
          // become an ErrorToken with the matching error code.
          if (msg.Equals("REF") && Char == '=')
          {
            _levels.Push(_tokens.Count);

            _tokens.Push(new ReferenceErrorToken(Book));
            Term(true, IsUnion);

            NextExpression();
            _levels.Pop();
          }
          else
          {
            byte code = XLCell.GetErrorCode(new Exception("#" + msg));

            _tokens.Push(new ErrorToken(Book, code));
          }
        }
        else if (Char == '.')
        {
          Next('.');
          if (char.IsDigit(Char))
          {
            // A number that starts with '.' is read as 0.digits, so .25 becomes 0.25.
            string text = string.Format("0.{0}", GetNumber());
            _tokens.Push(new NumberToken(Book, Convert.ToDouble(text, CultureInfo.InvariantCulture)));
          }
        }
        else if (char.IsDigit(Char))
        {
          char pch = PreviousChar;

          string res = GetNumber();
          // A decimal point makes the number a NumberToken, so 1.5 gives 1.5 and 3. gives 3.
          if (Char == '.')
          {
            Next('.');
            if (char.IsDigit(Char))
              res += "." + GetNumber();

            _tokens.Push(new NumberToken(Book, Convert.ToDouble(res, CultureInfo.InvariantCulture)));
          }
          else if (Char == '_' || Char == '\'' || IsNameChar(Char))
          {
            // Digits followed by name characters are reread from the first digit as an identifier.
            _position -= res.Length;
            Identifier(false);
          }
          else
          {
            try
            {
              int value = Convert.ToInt16(res);
              // A minus written directly before the digits is folded into the number, so -5
              // becomes NumberToken(-5). With a space, as in "- 5", the digits give
              // IntergerToken(5) and the unary minus is emitted after it.
              if (pch == '-' && _outsides.Count > 0 && _outsides.Peek() is UnaryMinusToken)
              {
                _outsides.Pop();
                _tokens.Push(new NumberToken(Book, -value));
              }
              else _tokens.Push(new IntergerToken(Book, value));
            }
            catch (OverflowException)
            {
              // Numbers too large for Int16 become double tokens, with a leading unary minus
              // folded in.
              double value = Convert.ToDouble(res);
              if (pch == '-' && _outsides.Count > 0 && _outsides.Peek() is UnaryMinusToken)
              {
                _outsides.Pop();
                value = -value;
              }
              _tokens.Push(new NumberToken(Book, value));
            }
          }
        }
        else if (Char == '{')
        {
          // Reads an array constant. Each ',' adds a column and each ';' adds a row to the counts
          // the ArrayToken starts with, and every item is kept as raw text.
          Next('{');
          ArrayToken val = new ArrayToken(Book);
          while (true)
          {
            val.Add(GetText(',', ';', '}'));
            if (Char == ',')
            {
              Next(',');
              val.Columns++;
            }
            else if (Char == ';')
            {
              Next(';');
              val.Rows++;
            }
            else break;
          }
          Next('}');

          _tokens.Push(val);
        }
        else if (Char == '[')
        {
          throw new NotSupportedException();
        }
      }

      /// <summary>
      /// Places the token at depth level, with all tokens above it kept in the same order.
      /// </summary>
      private void InsertToken(int level, Token insertedToken)
      {
        Stack<Token> tokens = new Stack<Token>();
        while (_tokens.Count > level)
        {
          Token token = _tokens.Pop();

          tokens.Push(token);
        }
        _tokens.Push(insertedToken);
        while (tokens.Count > 0)
        {
          _tokens.Push(tokens.Pop());
        }
      }

      /// <summary>
      /// Groups the current operands if needed, flushes a pending space, then emits the pending
      /// unary signs after them, the most recently read sign first.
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
        return ToMemoryToken(level, ParamClassType.Value);
      }

      int ToMemoryToken(int level, ParamClassType pct)
      {
        return BiffFormula.ToMemoryToken(Book, _tokens, level, pct);
      }

      /// <summary>
      /// The right operand takes in any following + - * / through NextExpression before the
      /// addition is pushed, so a+b*c multiplies first and a+b-c is grouped as a+(b-c).
      /// </summary>
      private void Add()
      {
        Next(false, '+');
        Factor(false);

        NextExpression();
        PushWithChildren(new AdditionToken(Book));
      }

      private void Subtract()
      {
        Next(false, '-');
        Factor(false);

        // Only * and / bind tighter than '-': a-b-c is (a-b)-c, not a-(b-c).
        PushSpaceIfNeed();
        while (Char == '*' || Char == '/')
        {
          if (Char == '*')
            Multiply();
          else
            Divide();
        }
        PushWithChildren(new SubtractionToken(Book));
      }

      /// <summary>
      /// The left side is grouped and its unary signs emitted unless it already ends in a
      /// concatenation. The right side is parsed at a new level, with following operators, before
      /// the token is pushed.
      /// </summary>
      private void Concat()
      {
        char pch = PreviousChar;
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
          PushSpace(0);
        }

        FactorWithTerm(union);

        NextExpression();

        _levels.Pop();

        if (pch == ' ' && !(_tokens.Peek() is AttributeToken))
          PushSpace(0);

        PushWithChildren(new ConcatenationToken(Book));
      }

      private void Power()
      {
        Next('^');
        Factor(false);

        PushWithChildren(new ExponentiationToken(Book));
      }

      private void Equal()
      {
        Next('=');
        Factor(false);
        PushWithChildren(new EqualToken(Book));
      }

      /// <summary>
      /// Pops tokens until a constant is on top, puts the PercentToken directly above that
      /// constant, and restores the popped tokens. If the stack runs down to one token first, the
      /// tokens are put back and no percent token is added.
      /// </summary>
      private void Percent()
      {
        Next('%');

        List<Token> lst = new List<Token>();
        while (!(_tokens.Peek() is ConstantToken))
        {
          if (_tokens.Count <= 1)
          {
            // The tokens taken off are put back as they were.
            for (int i = lst.Count - 1; i >= 0; i--)
              _tokens.Push(lst[i]);
            return;
          }
          lst.Add(_tokens.Pop());
        }
        _tokens.Push(new PercentToken(Book));
        for (int i = lst.Count - 1; i >= 0; i--)
        {
          _tokens.Push(lst[i]);
        }
      }

      private void Less()
      {
        Next('<');
        Factor(false);

        PushWithChildren(new LessToken(Book));
      }

      private void LessEqual()
      {
        Next('<');
        Next('=');

        Factor(false);

        PushWithChildren(new LessEqualToken(Book));
      }

      private void Greater()
      {
        Next('>');
        Factor(false);

        PushWithChildren(new GreaterToken(Book));
      }

      private void GreaterEqual()
      {
        Next('>');
        Next('=');
        Factor(false);

        PushWithChildren(new GreaterEqualToken(Book));
      }

      /// <summary>
      /// Skips two characters without checking them, so both "&lt;&gt;" and "!=" are accepted.
      /// </summary>
      private void NotEqual()
      {
        Next('!', '<');
        Next('=', '>');
        Factor(false);
        PushWithChildren(new NotEqualToken(Book));
      }

      private void FactorWithTerm(bool run)
      {
        FactorWithTerm(run, IsUnion);
      }

      /// <summary>
      /// Reads one Factor, then the operators after it when run is true; commas union inside
      /// parentheses even when union is false.
      /// </summary>
      private void FactorWithTerm(bool run, bool union)
      {
        Factor(union);
        if (!run) return;
        Term(true, union || _expression);
      }

      /// <summary>
      /// Applies operators until one ends the loop. Arithmetic operators first emit pending unary
      /// signs and then disable unions. A comma ends the term unless union is allowed. Spaces can
      /// mean padding or intersection. Called with run false, it handles at most one operator.
      /// </summary>
      private void Term(bool run, bool union)
      {
        while (true)
        {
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
              {
                if (NextChar == '=')
                  LessEqual();
                else if (NextChar == '>')
                  NotEqual();
                else Less();
                break;
              }
            case '>':
              {
                if (NextChar == '=')
                  GreaterEqual();
                else Greater();
                break;
              }
            case '!':
              {
                if (NextChar == '=')
                  NotEqual();
                else run = false;
                break;
              }
            case ',':
              {
                if (!union)
                {
                  run = false;
                  break;
                }
                Next(false, ',');
                if (Char == ' ')
                {
                  Next(' ');
                  PushSpace(0);
                }
                int level = _tokens.Count;
                Factor(true);
                do
                {
                  Term(false, false);
                }
                while (Char == ' ' && Char == '\n' && Char == '\r');
                PushWithChildren(new UnionToken(Book), level);
                break;
              }
            // A space is kept as padding or becomes an intersection. Before '(' after an operand,
            // or before an operand that follows a name, intersection or parentheses, an
            // IntersectionToken is pushed after the right-hand side.
            case ' ':
              {
                Next(false, ' ');

                Token pt = _tokens.Count > 0 ? _tokens.Peek() : null;
                if (Char == ' ')
                {
                  Next(' ');
                  if (pt is AttributeToken && ((AttributeToken)pt).Options == TokenAttributes.Space)
                  {
                    PushSpace(0);
                  }
                  else
                  {
                    if (_space != (SpacesType)255)
                      PushSpace(_space);

                    _space = SpacesType.Before;
                  }
                }

                if (Char == '*' || Char == '/' || Char == '^' || Char == '&' || Char == '=' || Char == '%' ||
                  Char == '<' || Char == '>')
                {
                  if (pt is AttributeToken && ((AttributeToken)pt).Options == TokenAttributes.Space)
                  {
                    PushSpace(0);
                    _space = (SpacesType)255;
                  }
                  else if (pt is NameToken)
                  {
                    PushSpace(0);
                    _tokens.Push(new IntersectionToken(Book));
                  }
                  else if (pt is IntersectionToken)
                  {
                    pt = _tokens.Pop();
                    PushSpace(0);
                    _tokens.Push(pt);
                  }
                }
                else if (Char == '(')
                {
                  if (_tokens.Count == 0)
                  {
                    _space = SpacesType.BeforeOpenParen;
                    Factor(union);
                    continue;
                  }
                  Factor(union);
                  _tokens.Push(new IntersectionToken(Book));
                  continue;
                }
                else if (Char == ')')
                  _space = SpacesType.BeforeCloseParen;
                else if (Char == ',' || Char == '+' || Char == '-')
                  _space = SpacesType.Before;
                else
                {
                  if (_tokens.Count == 0)
                  {
                    PushSpace(0);
                  }
                  else if (_space != (SpacesType)255 && _tokens.Count == 1)
                  {
                    InsertToken(0, new AttributeToken(Book, _space, 1));
                    _space = (SpacesType)255;
                  }

                  bool isy = pt is NameToken || pt is IntersectionToken || pt is ParenthesesToken;
                  Factor(true);
                  if (isy)
                    _tokens.Push(new IntersectionToken(Book));
                }
                break;
              }
            // A ':' after an operand reads the next factor and pushes a RangeToken after both
            // ends.
            case ':': //range
              Next(':');
              Factor(false);
              _tokens.Push(new RangeToken(Book));
              break;
            default:
              run = false;
              break;
          }
          if (!run) break;
        }
      }

      /// <summary>
      /// Marks a new level and stacks a leading sign. A non-union call parses with _expression
      /// cleared, so commas separate arguments; the flag is restored afterwards. Signs are emitted
      /// after the first operand and its operators.
      /// </summary>
      private void Expression(bool union = true)
      {
        _levels.Push(_tokens.Count);
        char ch = Char;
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
        if (union)
        {
          FactorWithTerm(true, IsUnion);
        }
        else
        {
          bool ex = _expression;
          _expression = false;
          FactorWithTerm(true, false);
          _expression = ex;
        }

        if (ch == '+' || ch == '-')
        {
          if (_outsides.Count > 0)
            OutsideTokens();
        }
        NextExpression();
        _levels.Pop();
      }

      /// <summary>
      /// Flushes a pending space, then keeps applying + - * / until another character appears;
      /// other operators are left to Term.
      /// </summary>
      private void NextExpression()
      {
        if (_space != (SpacesType)255)
        {
          PushSpace(_space);
          _space = (SpacesType)255;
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
    }

    #endregion
  }

}
