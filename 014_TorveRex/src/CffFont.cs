internal class CffFont : FontProgram
{
    private gn cffData;

    public CffFont(byte[] data)
        : base(data)
    {
        this.cffData = new gn();
        this.cffData.Read(btv);
    }

    public ushort GetGlyphIndex(string glyphName)
    {
        return this.cffData.b(glyphName);
    }

    public string GetGlyphName(ushort glyphIndex)
    {
        return this.cffData.d(glyphIndex);
    }

    public override GlyphOutline GetGlyphOutline(ushort glyphIndex, double size)
    {
        return this.cffData.ch_.ct_.a(btv, glyphIndex).b;
    }

    public bool IsCidKeyed
    {
        get
        {
            return this.cffData.ci_;
        }
    }

    internal override double GetAdvanceWidth(ushort glyphIndex)
    {
        return (double)this.cffData.f(glyphIndex) / 1000.0;
    }
}
