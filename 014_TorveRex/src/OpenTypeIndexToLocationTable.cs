/// <summary>
/// Reads the glyph location table, one offset per glyph plus a final end offset, and turns a glyph
/// index into a byte offset inside the glyph table, or -1 when there is none.
/// </summary>
internal class OpenTypeIndexToLocationTable : NamedRecord
{
    private uint[] _offsets;
    private ushort _numGlyphs;
    private short _indexToLocFormat;

    public OpenTypeIndexToLocationTable()
    {
        Name = "loca";
    }

    public uint[] Offsets
    {
        get
        {
            return this._offsets;
        }
    }

    public ushort GlyphCount
    {
        get { return _numGlyphs; }
        set { _numGlyphs = value; }
    }
    
    public short IndexToLocFormat
    {
        get { return _indexToLocFormat; }
        set { _indexToLocFormat = value; }
    }

    public override void Read(FontDataReader reader)
    {
        // GlyphCount and IndexToLocFormat must be set before Read. Format 0 stores halved values
        // in 16 bits, so a stored 336 becomes 672.
        this._offsets = new uint[GlyphCount + 1];
        for (int i = 0; i < GlyphCount + 1; i++)
        {
            if (IndexToLocFormat == 0)
            {
                this._offsets[i] = (2u) * ((uint)reader.ReadUInt16());
            }
            else
            {
                this._offsets[i] = reader.ReadUInt32();
            }
        }
    }

    public long GetGlyphOffset(ushort gid)
    {
        if (this._offsets == null || gid >= this._offsets.Length)
        {
            return -1;
        }

        // Equal neighbouring offsets mean the glyph has no outline data. The final entry has no
        // neighbour and is returned as is.
        if (gid < this._offsets.Length - 1 && this._offsets[gid + 1] == this._offsets[gid])
        {
            return -1;
        }

        return this._offsets[gid];
    }
}
