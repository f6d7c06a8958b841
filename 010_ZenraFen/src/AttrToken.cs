/*
 * Models an attribute token whose behaviour depends on bit flags in an option byte and on a 16-bit
 * data word. The flags decide how many operands it takes, how many bytes it occupies, what
 * ToString prints, and how Format merges the block formulas passed in. With the choose flag, the
 * data word is the last index of a list of 16-bit entries: ReadBody reads them into Choices and
 * WriteBody writes them back. With the space flag, the data word packs a space type in its low
 * byte and a count in its high byte. Text always throws, so callers render this token only through
 * Format.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using C1.ZenraFen;
using C1.ZenraFen.Tokens;

class AttrToken : FunctionToken
{
    /// <summary>
    /// Bit flags tested one at a time throughout the class; several may be set together.
    /// </summary>
    private XLAttrOptions _options;
    private int _data; // for loword/hibyte, use _data & 0xff for low byte, _data >> 8 for high byte
    /// <summary>
    /// Created lazily by ExtraOperandCount, and only while the choose flag is set.
    /// </summary>
    private List<Token> _tokenJump;
    /// <summary>
    /// Entries read after the data word when the choose flag is set; ReadBody reads Data + 1 of
    /// them.
    /// </summary>
    private List<int> _choose;
    /// <summary>
    /// Stays -1 until JumpTarget is assigned, so -1 means no jump amount has been recorded.
    /// </summary>
    private int _saveJumpAmount = -1;

    #region data members

    public AttrToken(C1XLBook book) : base(book) { }
    public AttrToken(C1XLBook book, XLAttrOptions options, int data)
        : base(book)
    {
        _options = options;
        _data = data;
    }
    /// <summary>
    /// Builds a space attribute; the count is shifted into the high byte and masked to 16 bits, so
    /// a count above 255 keeps only its low 8 bits.
    /// </summary>
    public AttrToken(C1XLBook book, XLAttrSpace spaceType, int spaceCount)
        : base(book)
    {
        _options = XLAttrOptions.optspace;
        // Example: a space type whose byte value is 1 with a count of 3 packs to 0x0301; a count
        // of 256 packs to the type alone.
        _data = ((((byte)spaceType) | (spaceCount << 8)) & 0xffff);
    }

    public XLAttrOptions Flags
    {
        get { return _options; }
        set { _options = value; }
    }

    public int Data
    {
        get { return _data; }
        set { _data = value; }
    }

    internal int JumpTarget
    {
        get { return _saveJumpAmount; }
        set { _saveJumpAmount = value; }
    }

    /// <summary>
    /// Returns null unless the choose flag is set; otherwise the same lazily created list on every
    /// call.
    /// </summary>
    public List<int> Choices
    {
        get
        {
            if ((_options & XLAttrOptions.optChoose) != 0)
            {
                if (_choose == null)
                    _choose = new List<int>();
                return _choose;
            }
            return null;
        }
    }

    /// <summary>
    /// Hides the inherited integer count with a token list; like Choices, it is null unless the
    /// choose flag is set.
    /// </summary>
    public new List<Token> ExtraOperandCount
    {
        get
        {
            if ((_options & XLAttrOptions.optChoose) != 0)
            {
                if (_tokenJump == null)
                    _tokenJump = new List<Token>();
                return _tokenJump;
            }
            return null;
        }
    }

    /// <summary>
    /// Reads and writes the high byte only when the flags equal exactly the space flag; any other
    /// combination reads 0 and ignores writes.
    /// </summary>
    internal int HighByte
    {
        get
        {
            if (_options == XLAttrOptions.optspace)
                return (_data >> 8);
            return 0;
        }
        set
        {
            // Keeps the low byte and replaces everything above it.
            if (_options == XLAttrOptions.optspace)
                _data = ((value << 8) | (_data & 0xff));
        }
    }

    internal XLAttrSpace FunctionCode
    {
        get { return (XLAttrSpace)(_data & 0xff); }
        // Keeps the high byte and replaces the low byte.
        set { _data = ((byte)value) | (_data & 0xff00); }
    }

    #endregion data members

    #region token stuff

    public override int ByteSize
    {
        get
        {
            // Four fixed bytes plus two per choice; Data 2 means three entries, giving 4 + 6 = 10.
            if ((_options & XLAttrOptions.optChoose) != 0)
                return (4 + (2 * (_data + 1)));
            return 4;
        }
    }

    public override TokenType Kind
    {
        get { return TokenType.Attr; }
    }

    public override void ReadBody(BinaryReader br)
    {
        base.ReadBody(br);
        _options = (XLAttrOptions)br.ReadByte();
        // Read as a signed 16-bit value, so a negative count makes the loop below read no entries.
        _data = br.ReadInt16(); // not nec. data...
        if ((_options & XLAttrOptions.optChoose) != 0)
        {
            // Inclusive bound: Data + 1 entries, matching the size ByteSize reports.
            for (int i = 0; i <= _data; i++)
                Choices.Add(br.ReadUInt16());
        }
    }

    public override void WriteBody(BinaryWriter bw)
    {
        base.WriteBody(bw);
        bw.Write((byte)_options);
        bw.Write((short)_data);
        if ((_options & XLAttrOptions.optChoose) != 0)
        {
            // Writes however many entries Choices holds, so the written size matches ByteSize only
            // while Choices has Data + 1 entries.
            for (int i = 0; i < Choices.Count; i++)
                bw.Write((ushort)Choices[i]);
        }
    }

    #endregion token stuff

    public override int OperandCount
    {
        get
        {
            // Flags are checked in this order and the first match wins; volatile plus IF yields 0
            // because volatile is tested first.
            if ((_options & XLAttrOptions.optvolatile) != 0)
                return 0;
            else if ((_options & XLAttrOptions.optIf) != 0)
                return 1;
            else if ((_options & XLAttrOptions.optChoose) != 0)
                return 0;
            else if ((_options & XLAttrOptions.optbool) != 0)
                return 1;
            else if ((_options & XLAttrOptions.optSum) != 0)
                return 1;
            else if ((_options & XLAttrOptions.optbaxcel) != 0)
                return 0;
            else if ((_options & XLAttrOptions.optspace) != 0)
                return 0;
            return base.OperandCount;
        }
    }

    public override string Text
    {
        // This token cannot be shown through Text; use Format instead.
        get { throw new FormatException(Kind.ToString()); }
    }

    public override string ToString()
    {
        StringBuilder s = new StringBuilder();
        // Each set flag appends its piece in this order, so IF together with SUM prints "IFSUM";
        // volatile and bool add nothing.
        if ((_options & XLAttrOptions.optvolatile) != 0)
            s.Append(string.Empty);
        if ((_options & XLAttrOptions.optIf) != 0)
            s.Append("IF");
        if ((_options & XLAttrOptions.optChoose) != 0)
            s.Append("CHOOSE");
        if ((_options & XLAttrOptions.optbool) != 0)
            s.Append(string.Empty);
        if ((_options & XLAttrOptions.optSum) != 0)
            s.Append("SUM");
        if ((_options & XLAttrOptions.optbaxcel) != 0)
            s.Append("ATTR(baxcel)");
        if ((_options & XLAttrOptions.optspace) != 0)
            s.Append(' ');
        return s.ToString();
    }

    /// <summary>
    /// Checks run in a fixed order and the first one that applies decides the result, so a volatile
    /// token always formats as empty, whatever else is set.
    /// </summary>
    public override string Format(string[] blockFormulas)
    {
        if ((_options & XLAttrOptions.optvolatile) != 0)
            return string.Empty;
        // Every SPECIAL becomes IF and every GOTO is removed, e.g. "SPECIAL(A1>0,GOTO)" becomes
        // "IF(A1>0,)".
        if ((_options & XLAttrOptions.optIf) != 0 && blockFormulas.Length == 1 && blockFormulas[0].StartsWith("SPECIAL"))
            return blockFormulas[0].Replace("SPECIAL", "IF").Replace("GOTO", string.Empty);
        if ((_options & XLAttrOptions.optChoose) != 0)
            return string.Empty;
        if ((_options & XLAttrOptions.optbool) != 0 && blockFormulas.Length == 1)
            return blockFormulas[0];
        if ((_options & XLAttrOptions.optSum) != 0)
            return base.Format(blockFormulas);
        // Puts one space before each block, so ["A1","B1"] gives " A1 B1"; the packed space count
        // is not used here.
        if ((_options & XLAttrOptions.optspace) != 0)
        {
            StringBuilder v = new StringBuilder();
            for (int i = 0; i < blockFormulas.Length; i++)
            {
                v.Append(' ');
                v.Append(blockFormulas[i]);
            }
            return v.ToString();
        }
        // IF or bool tokens whose blocks fail the checks above, and tokens with no flags checked
        // here, use the function layout.
        return base.Format(blockFormulas);
    }
} // AttrToken
