/*
 * Bundles the pixel rectangles and border settings used when drawing one fragment: its overall
 * bounds, its drawing, background and content areas, and a highlighting manager. Three of the
 * rectangles are nullable, so each one can be left unset.
 */
using System.ComponentModel;

using Windows.Foundation;

namespace C1.Xaml.Document
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public struct FragmentDrawParams
    {
        public IC1HighlightingManager HighlightingManager;
        public Rect BoundsPx;
        public Rect? VisibilityRectPx;
        public bool HasDrawOffset;
        public Rect DrawingBoundsPx;
        public Rect BackgroundBoundsPx;
        public Rect? BackgroundClipRectPx;
        public Rect ContentBoundsPx;
        public Rect? ContentClipRectPx;
        public BorderParams Borders;
    }
}
