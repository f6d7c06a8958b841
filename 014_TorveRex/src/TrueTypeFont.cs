/*
 * A simple font whose embedded TrueType or OpenType program is used to find glyph indexes from
 * byte codes through its cmap subtables. A non-symbolic font with an encoding uses the Microsoft
 * Unicode subtable when present, looking up the encoding's text for the code. Without that
 * subtable it uses the Macintosh Roman subtable, going from glyph name to Mac code. Other fonts
 * try the Microsoft symbol subtable, then the Macintosh subtable with the raw code, and finally
 * any subtable that gives a non-zero glyph.
 */
using System;
using System.Collections.Generic;

internal class TrueTypeFont : SimpleFont
{

    /// <summary>
    /// Consulted before SymbolTables.MacRoman when a glyph name must be turned into a Macintosh
    /// code; a name found here wins.
    /// </summary>
    static readonly Dictionary<string, byte> _GlyphName2CodeTable = new Dictionary<string, byte>();
    static TrueTypeFont()
    {
        _GlyphName2CodeTable.Add("notequal", 0xAD);
        _GlyphName2CodeTable.Add("infinity", 0xB0);
        _GlyphName2CodeTable.Add("lessequal", 0xB2);
        _GlyphName2CodeTable.Add("greaterequal", 0xB3);
        _GlyphName2CodeTable.Add("partialdiff", 0xB6);
        _GlyphName2CodeTable.Add("summation", 0xB7);
        _GlyphName2CodeTable.Add("product", 0xB8);
        _GlyphName2CodeTable.Add("pi", 0xB9);
        _GlyphName2CodeTable.Add("Omega", 0xBD);
        _GlyphName2CodeTable.Add("approxequal", 0xC5);
        _GlyphName2CodeTable.Add("Delta", 0xC6);
        _GlyphName2CodeTable.Add("lozenge", 0xD7);
        _GlyphName2CodeTable.Add("Euro", 0xDB);
        _GlyphName2CodeTable.Add("apple", 0xF0);
    }

    public TrueTypeFont(PdfObject props) : base(props)
    {
    }

    /// <summary>
    /// Embedded TrueType metrics are not read, so a font without /Widths gets MissingWidth or zero
    /// for every code.
    /// </summary>
    protected override void InitializeWidths()
    {
        if (this.Widths != null)
        {
            return;
        }
        this.Widths = CreateDefaultWidths();
    }

    public short GetGlyphIndex(byte code)
    {
        // Returns glyph 0 when the embedded program is not an OpenTypeFont, for example when there
        // is none or it is CFF.
        var truetypeFont = this.Descriptor.FontProgram as OpenTypeFont;
        if (truetypeFont == null)
        {
            return 0;
        }
        var cmap = truetypeFont.CmapTable;
        CmapSubtable cmapSubTable;

        // The encoding path is used only when the Symbolic flag is clear and an encoding exists.
        if (this.Encoding != null && (this.Descriptor.Flags & FontFlags.Symbolic) == 0)
        {
            cmapSubTable = cmap.FindSubtable(CmapPlatform.Microsoft, 1);
            if (cmapSubTable != null)
            {
                string unicodeText;
                // try unicode first
                if (this.Encoding.TryGetValue(code, out unicodeText) && unicodeText.Length == 1)
                {
                    return (short)cmapSubTable.GetGlyphIndex(unicodeText[0]);
                }
                // When the code's text is missing or longer than one char, this returns 0 without
                // trying other subtables.
                return 0;
            }
            cmapSubTable = cmap.FindSubtable(CmapPlatform.Macintosh, 0);
            if (cmapSubTable != null)
            {
                var glyphName = this.Encoding.Labels[code];
                byte ansiCode;
                ushort unicode;
                if (TrueTypeFont._GlyphName2CodeTable.TryGetValue(glyphName, out ansiCode))
                {
                    unicode = ansiCode;
                }
                else
                {
                    // ".notdef" is never looked up, so it always gives glyph 0.
                    if (glyphName != ".notdef" && SymbolTables.MacRoman.ByteCodes.TryGetValue(glyphName, out ansiCode))
                    {
                        unicode = ansiCode;
                    }
                    else
                    {
                        return 0;
                    }
                }
                return (short)cmapSubTable.GetGlyphIndex(unicode);
            }
        }
        cmapSubTable = cmap.FindSubtable(CmapPlatform.Microsoft, 0);
        if (cmapSubTable != null)
        {
            // The high byte is taken from the subtable's first code. With FirstCode 0xF020, code
            // 0x41 is looked up as 0xF041.
            ushort symbolCode = (ushort)((cmapSubTable.FirstCode & 0xFF00) | code);
            return (short)cmapSubTable.GetGlyphIndex(symbolCode);
        }
        cmapSubTable = cmap.FindSubtable(CmapPlatform.Macintosh, 0);
        if (cmapSubTable != null)
        {
            return (short)cmapSubTable.GetGlyphIndex(code);
        }
        // Last resort: walks the encoding records in order and returns the first non-zero glyph
        // for the raw code.
        foreach (CmapRecord record in cmap.EncodingRecords)
        {
            var subTable = cmap.FindSubtable(record.Platform, record.EncodingId);
            if (subTable == null)
            {
                continue;
            }
            var result = subTable.GetGlyphIndex(code);
            if (result != 0)
            {
                return (short)result;
            }
        }
        return 0;
    }
}
