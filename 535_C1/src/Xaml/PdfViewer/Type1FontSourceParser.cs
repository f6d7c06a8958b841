/*
 * A font source parser that gives no glyph data. It returns null outlines and zero advance width
 * for every glyph, whether it was built from font bytes or from a base font name.
 */
using System;
using C1.Font;
using C1.Font.Shape;

namespace C1.Xaml.PdfViewer
{
    internal class Type1FontSourceParser : FontSourceParser
    {
        private byte[] data;
        private String BaseFont;
        internal Type1FontSourceParser(byte[] data):base(data)
        {

            this.data = data;
        }

        internal Type1FontSourceParser(String BaseFont, byte[] data) : base(data)
        {
            this.BaseFont = BaseFont;
        }

        internal override C1PathGeometry GetGlyphOutlines(UInt16 glyphIndex, Double fontsize)
        {
            return null;
        }

        internal override double GetAdvancedWidth(ushort glyphIndex)
        {
            return 0.0;
        }
    }
}
