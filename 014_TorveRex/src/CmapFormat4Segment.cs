/// <summary>
/// Holds one format 4 segment: its inclusive code range and delta. When built with the
/// four-argument constructor, it also holds a copy of glyph IDs indexed by code minus startCode,
/// and hasGlyphIdArray tells GetGlyphIndex which rule to apply.
/// </summary>
internal class CmapFormat4Segment
{
    internal ushort endCode;
    internal ushort startCode;
    internal bool hasGlyphIdArray;
    internal short idDelta;
    internal ushort[] glyphIds;

    public CmapFormat4Segment(ushort startCode, ushort endCode, short idDelta)
    {
        this.startCode = startCode;
        this.endCode = endCode;
        this.idDelta = idDelta;
        this.hasGlyphIdArray = false;
    }

    public CmapFormat4Segment(ushort startCode, ushort endCode, short idDelta, ushort[] glyph)
    {
        this.startCode = startCode;
        this.endCode = endCode;
        this.idDelta = idDelta;
        this.glyphIds = glyph;
        this.hasGlyphIdArray = true;
    }
}
