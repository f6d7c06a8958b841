// In no part: a fragment's inner area (inside its border and padding), written from its callers (017's text
// fragments, 015's BarCodeUtils and C1Page, 018's document, the fragments' lookup, the HTML exporter).
namespace C1.FenleVel
{
    public abstract partial class RenderFragment
    {
        /// <summary>The left of the inner area within the fragment (its border and padding).</summary>
        public double InnerLeft
        {
            get { return ContentOffsets.Left; }
        }

        public double InnerTop
        {
            get { return ContentOffsets.Top; }
        }

        /// <summary>The inner area's width: the bounds' less the border and padding on both sides, not below 0.</summary>
        public double InnerWidth
        {
            get { return System.Math.Max(0, Bounds.Width - ContentOffsets.Left - ContentOffsets.Right); }
        }

        public double InnerHeight
        {
            get { return System.Math.Max(0, Bounds.Height - ContentOffsets.Top - ContentOffsets.Bottom); }
        }

        /// <summary>The inner area in the coordinates the fragment's bounds are in (its parent's).</summary>
        public RectangleD InnerBounds
        {
            get { return new RectangleD(Bounds.Left + InnerLeft, Bounds.Top + InnerTop, InnerWidth, InnerHeight); }
        }

        /// <summary>The inner area on the page.</summary>
        public RectangleD InnerBoundsOnPage
        {
            get
            {
                RectangleD bounds = BoundsOnPage;
                return new RectangleD(bounds.Left + InnerLeft, bounds.Top + InnerTop, InnerWidth, InnerHeight);
            }
        }

        /// <summary>The area the content is drawn in, relative to the fragment's top left corner.</summary>
        internal RectangleD DrawInner
        {
            get { return new RectangleD(InnerLeft, InnerTop, InnerWidth, InnerHeight); }
        }

        internal double DrawInnerWidth
        {
            get { return InnerWidth; }
        }

        internal double DrawInnerHeight
        {
            get { return InnerHeight; }
        }
    }
}
