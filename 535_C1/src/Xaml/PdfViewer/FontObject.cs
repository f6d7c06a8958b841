/*
 * Pairs an embedded font with its glyph widths; FontData reads straight through EmbeddedFont, so
 * it throws when EmbeddedFont is null.
 */
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.Foundation;

namespace C1.Xaml.PdfViewer
{
    class FontObject
    {
        public TextState.EmbeddedFont EmbeddedFont { get; set; }
        public FontWidths Widths { get; set; }
        public byte[] FontData
        {
            get
            {
                return EmbeddedFont.FontData;
            }
        }
    }
}
