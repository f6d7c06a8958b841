/// <summary>
/// Base for cmap subtables. Create reads the format number and returns the matching subclass for
/// format 0, 4 or 6 with Format set. The caller then runs Read at the current position, which reads
/// the 16-bit length and language fields before the subclass data.
/// </summary>
internal abstract class CmapSubtable : BinaryRecord
{
    /// <summary>
    /// Glyph index 0, the value the subclasses return for unmapped codes.
    /// </summary>
    internal const ushort MissingGlyph = 0;

    private ushort _format;
    private ushort _length;
    private ushort _language;

    public abstract ushort FirstCode { get; }
    public abstract ushort GetGlyphIndex(ushort code);

    protected ushort Format
    {
        get { return _format; }
        set { _format = value; }
    }
    protected ushort Length
    {
        get { return _length; }
        set { _length = value; }
    }
    protected ushort Language
    {
        get { return _language; }
        set { _language = value; }
    }
    public override void Read(FontDataReader reader)
    {
        Length = reader.ReadUInt16();
        Language = reader.ReadUInt16();
    }

    public static CmapSubtable Create(FontDataReader reader)
    {
        CmapSubtable baseFormat = null;

        ushort format = reader.ReadUInt16();
        switch (format)
        {
            case 0:
                baseFormat = new CmapFormat0();
                break;
            case 4:
                baseFormat = new CmapFormat4();
                break;
            case 6:
                baseFormat = new CmapFormat6();
                break;
            // Other formats yield null; the format field has still been consumed, so the reader
            // sits two bytes into the subtable.
            default:
                break;
        }

        if (baseFormat != null)
        {
            baseFormat.Format = format;
        }

        return baseFormat;
    }
}
