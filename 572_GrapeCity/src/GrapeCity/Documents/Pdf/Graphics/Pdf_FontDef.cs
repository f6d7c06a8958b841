// A font and its size as an ExtGState dictionary's Font entry gives them (ISO 32000-1, 8.4.5: [font size]). Written
// from its callers (GraphicsStateParams, ContentStreamProcessor).
using PdfFont = GrapeCity.Documents.Pdf.Text.Font;

namespace GrapeCity.Documents.Pdf.Graphics
{
    internal class FontDef
    {
        public FontDef(PdfFont font, float size)
        {
            Font = font;
            Size = size;
        }

        public PdfFont Font { get; }

        public float Size { get; }
    }
}
