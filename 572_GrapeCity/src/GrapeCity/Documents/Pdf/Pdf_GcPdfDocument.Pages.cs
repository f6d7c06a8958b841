// The document's pages and fonts as the page model, the fonts and the appearance parsers use them: the page tree
// read on first use, the fonts used on the pages, the characters each font shows (so a fallback font can be chosen
// that covers them), the system font provider and the fonts a fallback is looked for among. Written from their
// callers (Font.GetFallbackFont, DefaultAppearanceStringParser, Page).
using System.Collections.Generic;
using GrapeCity.Documents.Pdf.Text;
using GrapeCity.Documents.Pdf.Util;
using PdfFont = GrapeCity.Documents.Pdf.Text.Font;

namespace GrapeCity.Documents.Pdf
{
    internal partial class GcPdfDocument
    {
        private PageCollection _pages;

        /// <summary>
        /// The pages, read from the page tree when first asked for.
        /// </summary>
        public PageCollection Pages
        {
            get
            {
                if (_pages == null)
                {
                    _pages = new PageCollection(this);
                    if (PagesDict != null)
                        _pages.Read(PagesDict);
                }
                return _pages;
            }
        }

        /// <summary>
        /// Chooses the installed font that stands in for a font the document does not embed.
        /// </summary>
        public ISystemFontProvider SystemFontProvider { get; set; } = DefaultSystemFontProvider.Instance;

        /// <summary>
        /// The fonts a stand-in font is chosen among; null means the system's fonts.
        /// </summary>
        public IList<GrapeCity.Documents.Text.Font> FontCollection { get; set; }

        /// <summary>
        /// The PDF fonts the pages' content uses.
        /// </summary>
        internal IEnumerable<PdfFont> GetFonts()
        {
            var fonts = new HashSet<PdfFont>();
            foreach (var page in Pages)
                using (var stream = page.GetStream())
                    fonts.UnionWith(FontListBuilder.GetUsedFonts(this, stream, page.ResourceDictionary));
            return fonts;
        }

        /// <summary>
        /// The characters the font shows on the pages, with their counts and widths.
        /// </summary>
        internal Dictionary<uint, CharStatInfo> GetFontText(PdfFont font)
        {
            var fontText = new Dictionary<uint, CharStatInfo>();
            foreach (var page in Pages)
                using (var stream = page.GetStream())
                    FontTextBuilder.GetFontText(this, stream, page.ResourceDictionary, font, fontText);
            return fontText;
        }
    }
}
