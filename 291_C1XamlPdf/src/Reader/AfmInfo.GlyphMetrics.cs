/*
 * Pairs a glyph name with an integer width as a plain mutable record.
 */
namespace C1.Xaml.Pdf.Reader
{
    internal partial class AfmInfo
    {
        public class GlyphMetrics
        {
            public string GlyphName;
            public int Width;
        }
    }
}
