/*
 * A FontSourceParser for Type 1 data that returns no glyph outline and an advance width of 0 for
 * every glyph index. Its constructors only keep the data or the base-font name next to what the
 * base class receives.
 */
using C1.Win.Interop;
using C1.TorveRex.Reader.Font;
using C1.TorveRex.Reader.Font.Shape;

namespace C1.TorveRex.Reader
{
    internal class Type1FontSourceParser : FontSourceParser
    {
        internal Type1FontSourceParser(byte[] data) : base(data)
        {
            _data = data;
        }
        internal Type1FontSourceParser(string BaseFont, byte[] data) : base(data)
        {
            _baseFont = BaseFont;
        }
        #region public methods

        public override C1PathGeometry GetGlyphOutlines(ushort glyphIndex, double fontsize)
        {
            return null;
        }
        #endregion

        #region object model
        byte[] _data;
        string _baseFont;

        internal override double GetAdvancedWidth(ushort glyphIndex)
        {
            return 0;
        }
        #endregion
    }
}
