/*
 * Declares what a block of PDF page text must support: building it from characters, merging with
 * another block, measuring coordinates, hit testing, searching and locating the caret. It also
 * declares a search callback, a range type and the block's layout kinds.
 */
using Windows.Foundation;

namespace C1.Xaml.Document.Pdf
{
    interface IPdfTextBlock
    {
        string Text { get; set; }
        PdfTextBlockType Type { get; }
        void Add(PdfCharBase c);
        int Count { get; }
        bool Combine(IPdfTextBlock tb);
        C1TextBlockCoords GetCoords(int startIndex, int length);
        C1TextBlockCoords GetCoords();
        string GetText(int startIndex, int length);
        bool HitTest(int blockInde, Point pt, ref PdfPageTextMap.FindNearestTextBlockInfo fntbi);
        void FindText(int blockIndex, C1FindTextParams tp, PdfFindTextCallback callback);
        void GetCharAt(Point pt, out int charIndex, out bool isTrailing, out C1CaretCoords before, out C1CaretCoords after);
    }

    delegate void PdfFindTextCallback(PdfFoundPosition fp);

    /// <summary>
    /// Points at Length characters from StartIndex inside the block numbered BlockIndex.
    /// </summary>
    struct PdfTextBlockRange
    {
        public int BlockIndex;
        public int StartIndex;
        public int Length;
    }

    enum PdfTextBlockType
    {
        LTR,
        RTL,
        TTB,
        BTT,
        Custom
    }
}
