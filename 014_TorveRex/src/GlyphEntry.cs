/// <summary>
/// Plain holder pairing a glyph id with its outline and advance width. It does no work itself and
/// does not check that the three values belong together.
/// </summary>
internal class GlyphEntry
{
    private ushort glyphId = default(ushort);

    private GlyphOutline outline = default(GlyphOutline);

    private double advance = default(double);

    public ushort GlyphId
    {
        get
        {
            return glyphId;
        }
        set
        {
            glyphId = value;
        }
    }

    public GlyphOutline Outline
    {
        get
        {
            return outline;
        }
        set
        {
            outline = value;
        }
    }

    public double Advance
    {
        get
        {
            return advance;
        }
        set
        {
            advance = value;
        }
    }
}
