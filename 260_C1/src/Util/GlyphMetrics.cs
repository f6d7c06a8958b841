using System;

namespace C1.Util
{
    /// <summary>
    /// Stores glyph metrics for a font.
    /// </summary>
    internal struct GlyphMetrics
    {
        /// <summary>
        /// Every field is zero, which matches default(GlyphMetrics). A default instance therefore
        /// also reports IsEmpty.
        /// </summary>
        private static GlyphMetrics _empty = new GlyphMetrics()
        {
            Char = (char)0,
            Index = (char)0,
            Width = 0
        };

        /// <summary>
        /// Read/write character code.
        /// In a TrueType font this is a unicode value.
        /// In a Type1 font this is the encoding values.
        /// </summary>
        public char Char { get; set; }

        /// <summary>
        /// Read/write glyph index. This is corresponding index in a TrueType font. Type1 fonts use the same index as Unicode.
        /// </summary>
        public char Index { get; set; }

        /// <summary>
        /// Read/write glyph width. This is the normalized width. (Widths per PDF specification.)
        /// </summary>
        public int Width { get; set; }

        /// <summary>
        /// Returns true if all of the properties of this instance are set to 0.
        /// </summary>
        public bool IsEmpty
        {
            // A real glyph whose code, index and width are all 0 is also reported as empty.
            get { return this.Char == 0 && this.Index == 0 && this.Width == 0; }
        }

        public static GlyphMetrics Empty
        {
            get { return _empty; }
        }
    }
}
