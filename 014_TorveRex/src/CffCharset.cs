/// <summary>
/// Maps glyph indices to glyph names in one of two ways: from an array of string IDs resolved
/// through a StringIndex, or from a code list parsed out of the font data and resolved through the
/// owner. The first constructor sets the offset to -1 and needs no Read call. The second needs Read
/// before GetGlyphName, since codes stays null until then and the lookup falls through to null.
/// </summary>
internal class CffCharset : OffsetEntry
{
    private System.Collections.Generic.List<ushort> codes;

    private ushort[] sids;

    private StringIndex stringIndex;

    /// <summary>
    /// Stays null unless bit 7 of the format byte is set; the extra data is then read right after
    /// the codes.
    /// </summary>
    private gl extraData;

    private go owner;

    private FontDataReader reader;

    internal gl ExtraData
    {
        get
        {
            return extraData;
        }
        private set
        {
            extraData = value;
        }
    }

    public CffCharset(StringIndex strings, ushort[] sids, FontDataReader reader)
        : base(-1L)
    {
        stringIndex = strings;
        this.sids = sids;
        this.reader = reader;
    }

    public CffCharset(go owner, long offset, FontDataReader reader)
        : base(offset)
    {
        this.owner = owner;
        this.reader = reader;
    }

    public override void Read(FontDataReader reader)
    {
        // Bit 0 picks range-encoded codes over a plain code list, and bit 7 flags trailing extra
        // data. That data is read only after the codes, so the reader already sits past them.
        byte format = reader.ReadCard8();
        if (BitHelper.TestBit(format, 0))
        {
            this.ReadRanges(reader);
        }
        else
        {
            this.ReadCodes(reader);
        }
        if (BitHelper.TestBit(format, 7))
        {
            this.ExtraData = new gl();
            this.ExtraData.Read(reader);
        }
    }

    private void ReadCodes(FontDataReader reader)
    {
        byte count = reader.ReadCard8();
        codes = new System.Collections.Generic.List<ushort>((int)count);
        for (int index = 0; index < (int)count; index++)
        {
            codes.Add((ushort)reader.ReadCard8());
        }
    }

    /// <summary>
    /// Each range is a first code and a count of codes that follow it, so first 65 with 2 left
    /// gives 65, 66, 67. The byte cast wraps, so first 255 with 1 left gives 255, 0.
    /// </summary>
    private void ReadRanges(FontDataReader reader)
    {
        byte rangeCount = reader.ReadCard8();
        codes = new System.Collections.Generic.List<ushort>();
        byte first;
        byte left;
        for (int range = 0; range < (int)rangeCount; range++)
        {
            first = reader.ReadCard8();
            left = reader.ReadCard8();
            codes.Add((ushort)first);
            for (int index = 0; index < (int)left; index++)
            {
                codes.Add((ushort)(byte)(first + index + 1));
            }
        }
    }

    public string GetGlyphName(ushort glyphIndex)
    {
        if (sids != null)
        {
            // Indices past the sids array get the notdef name instead of throwing.
            if ((int)glyphIndex >= sids.Length)
            {
                return ".notdef";
            }
            return stringIndex.b(this.reader, sids[(int)glyphIndex]);
        }
        if (codes != null)
        {
            // The glyph index is looked up as a value in codes, and its position in the list is
            // what goes to owner.f; a value not in the list gives .notdef.
            int position = codes.IndexOf(glyphIndex);
            if (position < 0)
            {
                return ".notdef";
            }
            return this.owner.f((ushort)position);
        }
        return null;
    }
}
