/// <summary>
/// Reads a trimmed-table cmap subtable, a first code followed by a count of consecutive glyph IDs,
/// and maps codes by their distance from that first code. Codes before it or past the end map to 0.
/// With first code 32 and 95 entries, code 65 reads entry 33 and code 200 returns 0.
/// </summary>
internal class CmapFormat6 : CmapSubtable
{
    private ushort _entryCount;
    private ushort[] _glyphIdArray;

    private ushort _firstCode; // firstCode

    public override void Read(FontDataReader reader)
    {
        base.Read(reader);
        this._firstCode = reader.ReadUInt16();
        this._entryCount = reader.ReadUInt16();
        this._glyphIdArray = new ushort[this._entryCount];

        for (int i = 0; i < this._entryCount; i++)
        {
            this._glyphIdArray[i] = reader.ReadUInt16();
        }
    }

    public override ushort GetGlyphIndex(ushort code)
    {
        ushort gid = 0;
        if (this.FirstCode <= code && (code - this.FirstCode) < this._glyphIdArray.Length)
        {
            gid = this._glyphIdArray[code - this.FirstCode];
        }

        return gid;
    }

    public override ushort FirstCode
    {
        get { return this._firstCode; }
    }
}
