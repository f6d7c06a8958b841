// C1PrintDocument's collecting of the fonts its text uses, in none of its halves: as the text objects are laid out
// (015's paragraph, 155's field) their text and font go to the document's EmbeddedFonts, as FontHandling says.
// Written from them.
using System.Drawing;

namespace C1.FenleVel
{
    public partial class C1PrintDocument
    {
        /// <summary>Takes the font of a text into the document's fonts (where FontHandling asks for them): the
        /// font of that face, character set and weight and slant found or added, and the text's characters added
        /// to its glyphs: only those for the "actual" kinds, their whole Unicode ranges for the others.</summary>
        internal void HandleFont(string text, string fontName, byte charSet, FontStyle style)
        {
            FontHandling handling = FontHandling;
            if (handling == FontHandling.None || string.IsNullOrEmpty(text) || string.IsNullOrEmpty(fontName))
                return;
            bool bold = (style & FontStyle.Bold) != 0;
            bool italic = (style & FontStyle.Italic) != 0;
            EmbeddedFont font = EmbeddedFonts.FindFont(fontName, charSet, bold, italic);
            if (font == null)
            {
                font = new EmbeddedFont(fontName, charSet, bold, italic);
                EmbeddedFonts.Add(font);
            }
            bool actual = handling == FontHandling.BuildActualDocumentFonts || handling == FontHandling.EmbedActualFonts;
            font.AddGlyphs(text, !actual);
        }
    }
}
