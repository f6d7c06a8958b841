/*
 * Holds a search hit: surrounding text, offset, block range, and caret edges.
 */
namespace C1.Xaml.Document.Pdf
{
    internal class PdfFoundPosition
    {
        public string NearText;
        public int PositionInNearText;
        /// <summary>
        /// Block index, start and length, as PdfPageTextMap.GetText and GetCoords take them.
        /// </summary>
        public PdfTextBlockRange BlockRange;
        public C1CaretCoords Before;
        public C1CaretCoords After;
    }
}
