/*
 * Used while selecting text to test pixel rectangles for containment or intersection, and to
 * collect the text-block and text ranges that match. It also exposes a measurement context and the
 * fragment's pixel size.
 */
using System.ComponentModel;

using Windows.Foundation;

namespace C1.Xaml.Document.Util
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IC1TextSelectionContext
    {
        IC1TextMeasurementContext TextMeasurementContext { get; }
        Size FragmentSizePx { get; }

        bool ContainsChar(Rect rectPx);
        bool ContainsTextBlock(Rect rectPx);
        bool IntersectsWithTextBlock(Rect rectPx);
        void AddTextBlockRange(C1TextBlockRange range);
        void AddTextRange(C1TextRange range, Rect rangeBounds);
    }
}
