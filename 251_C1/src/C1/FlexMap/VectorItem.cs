/*
 * Base for drawable vector shapes: it caches the geometry's bounds, remembers the screen rectangle
 * computed for the current view and decides through IsInRange whether the item is drawn at the
 * current zoom and on-screen size. The layer renderer resets IsDrawn, calls GetScreenBounds(map)
 * before IsInRange and sets IsDrawn for items it draws, and hit testing later reads IsDrawn,
 * Visible and Track. Subclasses override Prepare and HitTest; the base HitTest always reports a
 * miss.
 */
using C1.Win.Interop;
using System.ComponentModel;

namespace C1.FlexMap
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class VectorItem
    {
        private GeoGeometry geometry;

        private IMapStyle style;

        private LOD lod;

        private object tag;

        private bool isDrawn;

        private Rect screenBounds;

        private Rect bounds;

        private bool track = true;

        private double opacity = 1.0;

        private bool visible = true;

        protected VectorItem()
        {
        }

        public GeoGeometry Geometry
        {
            get { return geometry; }
            set
            {
                geometry = value;
                // A null geometry leaves the cached bounds as Rect.Empty instead of reading Bounds
                // from it.
                bounds = geometry == null ? Rect.Empty : geometry.Bounds;
            }
        }

        public IMapStyle Style
        {
            get { return style; }
            set { style = value; }
        }

        public LOD Lod
        {
            get { return lod; }
            set { lod = value; }
        }

        public bool Track
        {
            get { return track; }
            set { track = value; }
        }

        public double Opacity
        {
            get { return opacity; }
            set { opacity = value; }
        }

        public bool Visible
        {
            get { return visible; }
            set { visible = value; }
        }

        internal bool IsDrawn
        {
            get { return isDrawn; }
            set { isDrawn = value; }
        }

        public object Tag
        {
            get { return tag; }
            set { tag = value; }
        }

        internal virtual void Prepare(IMapDevice device, C1FlexMap map)
        {
        }

        protected internal virtual Rect GetBounds()
        {
            return bounds;
        }

        /// <summary>
        /// Projects the two geographic corners to screen space and stores the result, which the
        /// parameterless overload and IsInRange then read, so IsInRange sees the rectangle from the
        /// most recent call.
        /// </summary>
        protected internal virtual Rect GetScreenBounds(C1FlexMap map)
        {
            Point topLeft = new Point(bounds.Left, bounds.Top);
            Point bottomRight = new Point(bounds.Right, bounds.Bottom);
            topLeft = map.GeographicToScreen(topLeft);
            bottomRight = map.GeographicToScreen(bottomRight);
            screenBounds = r.e(new Point[] { topLeft, bottomRight });
            return screenBounds;
        }

        protected internal virtual Rect GetScreenBounds()
        {
            return screenBounds;
        }

        protected internal virtual void SetScreenBounds(Rect bounds)
        {
            screenBounds = bounds;
        }

        /// <summary>
        /// Compares squared sizes to avoid square roots: the screen diagonal squared against
        /// squared limits, with an empty screen rectangle counting as size 0. Example: a 30x40
        /// rectangle has sizeSquared 2500; with MinSize 10 and MaxSize 0, 2500 &gt;= 100, so it is
        /// in range.
        /// </summary>
        internal virtual bool IsInRange(double minSizeSquared, double zoom)
        {
            if (!visible)
            {
                return false;
            }

            double sizeSquared = 0.0;
            Rect screen = GetScreenBounds();
            if (!r.IsEmpty(screen))
            {
                sizeSquared = screen.Width * screen.Width + screen.Height * screen.Height;
            }

            // In this branch the LOD zoom and size limits are not consulted; only the caller's
            // minimum applies.
            if (lod.a)
            {
                return sizeSquared >= minSizeSquared;
            }

            // Zoom limits are inclusive. A MaxSize of 0 means no upper bound and a MinSize of 0 no
            // lower bound, and both zero accepts every size; when both are set the upper bound is
            // exclusive, unlike the MaxSize-only case where it is inclusive.
            bool inRange = zoom >= lod.MinZoom && zoom <= lod.MaxZoom;
            if (inRange)
            {
                if (lod.MaxSize == 0.0)
                {
                    inRange = sizeSquared >= lod.MinSize * lod.MinSize;
                }
                else if (lod.MinSize == 0.0)
                {
                    inRange = sizeSquared <= lod.MaxSize * lod.MaxSize;
                }
                else
                {
                    inRange = sizeSquared >= lod.MinSize * lod.MinSize && sizeSquared < lod.MaxSize * lod.MaxSize;
                }
            }
            return inRange;
        }

        internal virtual bool HitTest(IMapDevice device, Point point)
        {
            return false;
        }
    }
}
