/*
 * A font program parser for Type 1 data that yields no glyph outlines and zero advance widths. The
 * data constructor keeps the bytes, while the name constructor keeps BaseFont and passes null data
 * to the base.
 */
namespace C1.WPF.PdfViewer
{
    internal class Type1FontSourceParser : C1.Font.FontSourceParser
    {
        byte[] data;

        internal Type1FontSourceParser(byte[] data)
            : base(data)
        {
            this.data = data;
        }

        string BaseFont;

        internal Type1FontSourceParser(string BaseFont, byte[] data)
            : base(data)
        {
            this.BaseFont = BaseFont;
        }

        internal override C1.Font.Shape.C1PathGeometry GetGlyphOutlines(ushort glyphIndex, double fontsize)
        {
            return null;
        }

        internal override double GetAdvancedWidth(ushort glyphIndex)
        {
            return 0;
        }
    }
}
