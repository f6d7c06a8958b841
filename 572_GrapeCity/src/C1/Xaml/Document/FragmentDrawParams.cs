using System.ComponentModel;
using Windows.Foundation;

namespace C1.Xaml.Document
{
    /// <summary>
    /// The encapsulation object containing information required to draw the <see cref="RenderFragment"/>.
    /// </summary>
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public struct FragmentDrawParams
    {
        /// <summary>
        /// Specifies the object which manages the text highlighting.
        /// </summary>
        public IC1HighlightingManager HighlightingManager;

        /// <summary>
        /// Specifies the boundaries of a fragment.
        /// </summary>
        public Rect BoundsPx;

        /// <summary>
        /// Specifies the visible area of the fragment.
        /// </summary>
        public Rect? VisibilityRectPx;

        /// <summary>
        /// Specifies whether the fragment has offset relative to the page.
        /// </summary>
        public bool HasDrawOffset;

        /// <summary>
        /// Specifies the detailed drawing boundaries of the fragment.
        /// </summary>
        public Rect DrawingBoundsPx;

        /// <summary>
        /// Specifies the boundaries of the fragment background area (without borders).
        /// </summary>
        public Rect BackgroundBoundsPx;

        /// <summary>
        /// Specifies the background clip rect.
        /// Actually when this property is not null, the fragment does not use background bounds; borders and background are clipped by this rectangle.
        /// </summary>
        public Rect? BackgroundClipRectPx;

        /// <summary>
        /// Specifies the boundaries of the fragment area containing the content.
        /// </summary>
        public Rect ContentBoundsPx;

        /// <summary>
        /// Specifies the content clip rect.
        /// Actually when this property is not null, the fragment does not use content bounds; content is clipped by this rectangle.
        /// </summary>
        public Rect? ContentClipRectPx;

        /// <summary>
        /// Specifies the fragment content's borders.
        /// </summary>
        public BorderParams Borders;
    }
}
