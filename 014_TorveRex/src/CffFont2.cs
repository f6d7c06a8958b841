/*
 * Represents one CFF font whose dictionary entries (Data) hold the offsets and values that its
 * properties parse on demand. Each lazy property checks its backing field, builds the object from
 * a dictionary value and parses it through the shared reader with ParseAt, so later calls reuse
 * it. The pieces depend on each other: a custom encoding needs Charset, a custom charset needs the
 * glyph count from Widths, and lookups by string ID go through StringIndex. StringIndex and
 * CharStringIndex are assigned from outside and must be set before the calls that use them.
 */
using System;
using System.Linq;
using C1.TorveRex.Reader.Font.OpenType;

internal class CffFont2 : FontObject
{
    private CffCharset _enc;
    private CffCharsetData _charset;
    private CffCharStrings _charStrings;
    private CffPrivateDictData _private;
    private FontDataReader _reader;
    private PdfMatrix? _fontMatrix;
    private CharStringIndex _charStringIndex;
    private StringIndex _stringIndex;
    private bool? _cid;

    internal CharStringIndex CharStringIndex
    {
        get { return _charStringIndex; }
        set { _charStringIndex = value; }
    }

    internal StringIndex StringIndex
    {
        get { return _stringIndex; }
        set { _stringIndex = value; }
    }

    public PdfMatrix FontMatrix
    {
        get
        {
            // _fontMatrix is nullable, so an unset value can be told apart from a computed one and
            // the matrix is built only once.
            if (_fontMatrix == null)
            {
                var matrixdata = this.Data.FirstOrDefault(x => x.Operator == OperatorType.FontMatrix);
                if (matrixdata != null)
                {
                    // The six operands are read in order as a, b, c, d, e and f of the matrix.
                    double a = matrixdata.Operands.ReadReal();
                    double b = matrixdata.Operands.ReadReal();
                    double c = matrixdata.Operands.ReadReal();
                    double d = matrixdata.Operands.ReadReal();
                    double e = matrixdata.Operands.ReadReal();
                    double f = matrixdata.Operands.ReadReal();
                    _fontMatrix = new PdfMatrix(a, b, c, d, e, f);
                }
                else
                {
                    // Without a FontMatrix entry, the default registered for that operator is
                    // used.
                    _fontMatrix = (PdfMatrix)OperatorArray.GetDefault(OperatorType.FontMatrix);
                }
            }

            return _fontMatrix.Value;
        }
    }

    public CffCharset Encoding
    {
        get
        {
            if (_enc == null)
            {
                DoEncoding();
            }

            return _enc;
        }
    }

    public CffCharsetData Charset
    {
        get
        {
            if (_charset == null)
            {
                DoCharset();
            }

            return _charset;
        }
    }

    public CffPrivateDictData LocalSubrs
    {
        get
        {
            // If there is no Private entry, _private stays null and the search is repeated on
            // every access.
            if (_private == null) DoPrivatecict();
            return _private;
        }
    }

    public CffCharStrings Widths
    {
        get { if (_charStrings == null) DoCharStrings(); return _charStrings; }
    }

    public int CharstringType
    {
        get
        {
            if (this.Data != null)
            {
                // The value comes from the dictionary; 2 is returned only when Data is null.
                return this.GetData(OperatorType.CharstringType);
            }

            return 2;
        }
    }

    private void DoEncoding()
    {
        int encOffset = GetData(OperatorType.Encoding);
        // A non-null result from the predefined lookup is used as is. Otherwise encOffset is taken
        // as the position of a custom encoding, which is parsed against Charset.
        _enc = CffPredefinedEncodings.GetCffEncoding(StringIndex, encOffset, _reader);
        if (_enc != null)
            return;

        _enc = new CffCharset(Charset, encOffset, _reader);
        _reader.ParseAt(_enc);
    }

    private void DoCharset()
    {
        int charOffset = GetData(OperatorType.Charset);
        _charset = CffPredefinedCharsets.GetCffCharset(StringIndex, charOffset, _reader);
        if (_charset != null)
            return;

        // A custom charset needs the glyph count, which comes from the CharStrings data, so this
        // can trigger DoCharStrings.
        _charset = new CffCharsetData(StringIndex, charOffset, this.Widths.Count, _reader);
        _reader.ParseAt(_charset);
    }

    private void DoPrivatecict()
    {
        var privateData = this.Data.FirstOrDefault(p => p.Operator == OperatorType.Private);
        if (privateData != null)
        {
            // Both integers are read in operand order from the Private entry and passed on
            // together with the charstring type.
            _private = new CffPrivateDictData(privateData.Operands.ReadInt(), privateData.Operands.ReadInt(), this.CharstringType);
            _reader.ParseAt(_private);
        }
    }

    private void DoCharStrings()
    {
        _charStrings = new CffCharStrings(this, this.GetData(OperatorType.CharStrings));
        _reader.ParseAt(_charStrings);
    }

    public CffFont2(long offset, int length, FontDataReader reader)
        : base(offset, length)
    {
        _reader = reader;
    }

    internal byte[] GetLocalSubr(int gid)
    {
        // gid is cast to ushort before the lookup.
        return LocalSubrs.GetValue(_reader, (ushort)gid);
    }

    internal byte[] GetCharString(int gid)
    {
        return CharStringIndex.GetValue(_reader, (ushort)gid);
    }

    internal ushort GetGlyphIndexByName(string name)
    {
        return Charset.GetGid(name);
    }

    internal string GetGlyphName(ushort gid)
    {
        return Encoding.GetGlyphName(gid);
    }

    /// <summary>
    /// Resolves a string ID to its name through StringIndex, then maps that name to a glyph index
    /// through Charset.
    /// </summary>
    internal ushort GetGlyphIndexBySid(ushort code)
    {
        return GetGlyphIndexByName(StringIndex.GetString(_reader, code));
    }

    public bool IsCidFont
    {
        get
        {
            if (!_cid.HasValue)
            {
                // A font counts as CID-keyed when its dictionary has an ROS entry; the answer is
                // cached in _cid.
                if (Data.FirstOrDefault(x => x.Operator == OperatorType.ROS) != null) _cid = true;
                else _cid = false;
            }

            return _cid.Value;
        }
    }

    public UInt16 GetGlyphWidth(ushort gid)
    {
        // The default and nominal width values from the dictionary are passed to the width lookup,
        // and the result is narrowed to ushort.
        return (ushort)Widths.GetWidth(gid, GetData(OperatorType.DefaultWidthX), GetData(OperatorType.NominalWidthX));
    }
}
