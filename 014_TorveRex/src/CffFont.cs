/*
 * Wraps a standalone CFF program. The constructor parses all of it at once into a CFFTable over
 * its own FontSourceReader, and later name, outline and width lookups read from that parsed table
 * and the same source.
 */
using C1.TorveRex.Reader.Font;
using C1.TorveRex.Reader.Font.OpenType;
using C1.TorveRex.Reader.Font.Shape;

internal class CffFont : FontProgram
{
    // the CFF program as 587's CFFTable reads it (its index, dictionaries, charset and Type 2 charstrings)
    private CFFTable cffData;
    private FontSourceReader source;

    public CffFont(byte[] data)
        : base(data)
    {
        this.source = new FontSourceReader(data);
        this.cffData = new CFFTable();
        this.cffData.Parser(this.source);
    }

    public ushort GetGlyphIndex(string glyphName)
    {
        return this.cffData.GetGlyphId(glyphName);
    }

    public string GetGlyphName(ushort glyphIndex)
    {
        return this.cffData.GetGlyphName(glyphIndex);
    }

    public override GlyphOutline GetGlyphOutline(ushort glyphIndex, double size)
    {
        return CffOutline.ToGlyphOutline(this.cffData.Top.CharStringIndex.GetGlyphOutlines(this.source, glyphIndex), size);
    }

    public bool IsCidKeyed
    {
        get
        {
            return this.cffData.UsesCIDFontOperators;
        }
    }

    internal override double GetAdvanceWidth(ushort glyphIndex)
    {
        // Widths are held in thousandths of an em, so 500 becomes 0.5.
        return (double)this.cffData.GetAdvancedWidth(glyphIndex) / 1000.0;
    }
}
