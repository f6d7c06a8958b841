// Written for this build from their callers, the fonts of 014's obfuscated reader (PdfFontBase, SimpleFont,
// CompositeFont, the CID fonts in Cid.cs, FontDescriptor2, OpenTypeFont, CffFont): the font program base, the font's
// description (FontInfo with its weight and stretch), the descriptor's flags and font file kinds, a CID's vertical
// metrics. No part holds them.
using System;
using C1.TorveRex.Reader.Font.OpenType;

/// <summary>
/// An embedded font program (TrueType/OpenType, CFF): its data read through the font file records' reader (btv).
/// </summary>
internal abstract class FontProgram
{
    /// <summary>
    /// The reader over the program's bytes.
    /// </summary>
    protected readonly FontDataReader btv;

    protected FontProgram(byte[] data)
    {
        Data = data;
        btv = new FontDataReader(data);
    }

    /// <summary>
    /// The program's bytes.
    /// </summary>
    public byte[] Data { get; private set; }

    /// <summary>
    /// The glyph's outline at the size in points.
    /// </summary>
    public abstract GlyphOutline GetGlyphOutline(ushort glyphIndex, double size);

    /// <summary>
    /// The glyph's advance width as a fraction of the em.
    /// </summary>
    internal abstract double GetAdvanceWidth(ushort glyphIndex);
}

/// <summary>
/// What a font's dictionary, descriptor and name tell of the face: family, italic, weight and stretch (null: unknown).
/// </summary>
internal struct FontInfo
{
    public string FontFamily;
    public bool? IsItalic;
    public PdfFontWeight? Weight;
    public PdfFontStretch? Stretch;
}

/// <summary>
/// A descriptor's /FontWeight.
/// </summary>
internal enum PdfFontWeight
{
    Thin = 100,
    ExtraLight = 200,
    Light = 300,
    Normal = 400,
    Medium = 500,
    SemiBold = 600,
    Bold = 700,
    ExtraBold = 800,
    Black = 900
}

/// <summary>
/// A descriptor's /FontStretch.
/// </summary>
internal enum PdfFontStretch
{
    UltraCondensed,
    ExtraCondensed,
    Condensed,
    SemiCondensed,
    Normal,
    SemiExpanded,
    Expanded,
    ExtraExpanded,
    UltraExpanded
}

/// <summary>
/// A descriptor's /Flags.
/// </summary>
[Flags]
internal enum FontFlags
{
    None = 0,
    FixedPitch = 1,
    Serif = 2,
    Symbolic = 4,
    Script = 8,
    Nonsymbolic = 32,
    Italic = 64,
    AllCap = 1 << 16,
    SmallCap = 1 << 17,
    ForceBold = 1 << 18
}

/// <summary>
/// The kind of a descriptor's embedded program: /FontFile (Type1), /FontFile2 (TrueType), /FontFile3 (CFF or OpenType).
/// </summary>
internal enum FontFileKind
{
    None,
    Type1,
    TrueType,
    Cff,
    OpenType,
    Unknown
}

/// <summary>
/// A CID's vertical metrics (/W2, /DW2): a the origin's x (half the width by default), b its y, c the vertical advance.
/// </summary>
internal struct GlyphMetrics
{
    public double a;
    public double b;
    public double c;
}
