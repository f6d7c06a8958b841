// What a font's text on a page counts of one character code: its text, its width in the PDF font and how often it
// is shown; the system font providers choose a substitute font by it. Written from its callers
// (Util/FontTextBuilder.cs, Util/DefaultSystemFontProvider.cs, Text/ISystemFontProvider.cs, Annotations).
namespace GrapeCity.Documents.Pdf.Text
{
    internal class CharStatInfo
    {
        public uint PdfCode;

        /// <summary>
        /// The code's width in the PDF font (ems), null when the font gives none.
        /// </summary>
        public float? PdfWidth;

        public string Text;

        public int Count;
    }
}
