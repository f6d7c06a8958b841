/*
 * Collects selected text. A fragment tests its text against the selection by containment or
 * intersection, then adds the matching text blocks and highlights.
 */
using System.ComponentModel;
using Windows.Foundation;

namespace C1.Xaml.Document.Util
{
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public interface IC1TextSelectionBuilder
    {
        IC1TextMeasurementContext TextMeasurementContext { get; }

        Size FragmentSizePx { get; }

        bool ContainsChar(Rect rectPx);

        bool Contains(ref C1TextBlockCoords tbcPx);

        bool IntersectsWith(ref C1TextBlockCoords tbcPx);

        /// <summary>
        /// The bounds are in pixels and relative to the fragment's content area.
        /// </summary>
        void AddTextBlock(string text, Rect boundsInFragmentContentAreaPx);

        void AddHighlight(object highlightInfo);
    }
}
