/*
 * Pairs a glyph name with its integer width, nested inside AfmInfo.
 */
using C1.TorveRex.Reader;

namespace C1.TorveRex.Reader.Font
{
    partial class AfmInfo
    {
        public class GlyphMetrics
        {
            public string GlyphName;
            public int Width;
        }
    }
}
