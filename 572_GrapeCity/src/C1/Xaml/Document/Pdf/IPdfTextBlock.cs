#if WPF
using System.Windows;

#else
using Windows.Foundation;

#endif

namespace C1.Xaml.Document.Pdf
{
    internal interface IPdfTextBlock
    {
        bool Combine(IPdfTextBlock tb);
        string Text { get; }
        PdfTextBlockType Type { get; }
        int Count { get; }

        string GetText(int startIndex, int length);
        void FindText(int blockIndex, C1FindTextParams tp, PdfFindTextCallback callback);
        C1TextBlockCoords GetCoords();
        C1TextBlockCoords GetCoords(int index, int length);
        bool HitTest(int blockIndex, Point pt, ref PdfPageTextMap.FindNearestTextBlockInfo fntbi);
        void GetCharAt(Point pt, out int charIndex, out bool isTrailing, out C1CaretCoords before, out C1CaretCoords after);
    }
}
