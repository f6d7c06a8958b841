/*
 * Draws a map item as a marker at each point of its geometry. Prepare projects the geometry to
 * screen space and clips it. It records the item's screen bounds, then asks the device for the
 * size of each marker, shape and label and works out their rectangles at every point. HitTest and
 * the Points list depend on that layout, so Prepare must run first. IsInRange decides from the
 * visibility flag and the zoom level whether the item is shown at all.
 */
using System.ComponentModel;
using System.Linq;
using C1.Win.Interop;

namespace C1.FlexMap
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class VectorPlacemark : VectorItem
    {
        private object _label;
        private VectorPoint[] _points;
        private bool _showLabel;
        private LabelPosition _labelPosition;
        private double _width = -1;

        public object Label
        {
            get { return _label; }
            set { _label = value; }
        }

        public bool ShowLabel
        {
            get { return _showLabel; }
            set { _showLabel = value; }
        }

        public LabelPosition LabelPosition
        {
            get { return _labelPosition; }
            set { _labelPosition = value; }
        }

        public float LabelAngle
        {
            get;
            set;
        }

        public double LabelWidth
        {
            get { return _width; }
            set { _width = value; }
        }

        public IMapStyle LabelStyle
        {
            get;
            set;
        }

        public MapMarker Marker
        {
            get;
            set;
        }

        /// <summary>
        /// This is null until Prepare runs, and each Prepare replaces it with new VectorPoint
        /// objects, so earlier bounds are discarded.
        /// </summary>
        public VectorPoint[] Points
        {
            get { return _points; }
        }

        internal override void Prepare(IMapDevice device, C1FlexMap map)
        {
            Point[] points = GeoScreen.ToScreenPoints(Geometry);
            Point[] clipPoints = GeoScreen.ClipPoints(points, map);
            // The box comes from the unclipped points. If it is wider or taller than the active
            // area, the points are clipped again as a polygon and the box is cut down to that
            // area.
            Rect rect1 = GeoScreen.GetBoundingBox(points);

            if (rect1.Width > map.ActiveBounds.Width || rect1.Height > map.ActiveBounds.Height)
            {
                clipPoints = Geo.ClipPolygon(clipPoints, map.ActiveBounds);
                rect1.Intersect(map.ActiveBounds);
            }

            SetScreenBounds(rect1);
            _points = clipPoints.Select(p => new VectorPoint(p)).ToArray();

            // Without a marker, MarkerBounds, ShapeBounds and LabelBounds stay at their default
            // Rect.
            if (Marker != null)
            {
                Size markerSize = Marker.Size;
                // The label size is asked for once and used for every point of this placemark.
                Size labelSize = device.GetPlacemarkLabelSize(this);

                for (int i = 0; i < _points.Length; i++)
                {
                    VectorPoint vp = _points[i];
                    Point ptScreen = vp.Location;
                    // The marker is centered on the point. For example, a point at (100,50) with a
                    // 20x10 marker gives the rectangle (90,45,20,10).
                    Rect rcMarker = new Rect(
                        ptScreen.X - markerSize.Width / 2, ptScreen.Y - markerSize.Height / 2,
                        markerSize.Width, markerSize.Height);
                    // Labels are placed against the shape bounds that the device returns, not
                    // against the marker rectangle.
                    Rect rcShape = device.GetPlacemarkShapeBounds(this, rcMarker);

                    vp.MarkerBounds = rcMarker;
                    vp.ShapeBounds = rcShape;

                    // Top, Bottom and Center center the label horizontally on the point. For
                    // example, with a 40-wide label at X 100, Bottom puts the label's left edge at
                    // 80 and its top at the shape's bottom edge.
                    switch (LabelPosition)
                    {
                        case LabelPosition.Center:
                            ptScreen.X -= 0.5 * labelSize.Width;
                            ptScreen.Y -= 0.5 * labelSize.Height;
                            break;

                        case LabelPosition.Bottom:
                            ptScreen.X -= 0.5 * labelSize.Width;
                            ptScreen.Y = rcShape.Bottom;
                            break;

                        case LabelPosition.Top:
                            ptScreen.X -= 0.5 * labelSize.Width;
                            ptScreen.Y = rcShape.Y - labelSize.Height;
                            break;

                        case LabelPosition.Left:
                            // In right-to-left mode, Left and Right swap sides, so Left puts the
                            // label just past the shape's right edge.
                            if (device.RightToLeft)
                            {
                                ptScreen.X = rcShape.Right;
                            }
                            else
                            {
                                ptScreen.X = rcShape.X - labelSize.Width;
                            }

                            ptScreen.Y -= 0.5 * labelSize.Height;
                            break;

                        case LabelPosition.Right:
                            if (device.RightToLeft)
                            {
                                ptScreen.X = rcShape.X - labelSize.Width;
                            }
                            else
                            {
                                ptScreen.X = rcShape.Right;
                            }

                            ptScreen.Y -= 0.5 * labelSize.Height;
                            break;
                    }

                    // For any LabelPosition not listed in the switch, ptScreen is still the point
                    // itself, so the label's top-left corner sits on it.
                    vp.LabelBounds = new Rect(ptScreen, labelSize);
                }
            }
        }

        /// <summary>
        /// The scale argument is not used. When visible, a manual LOD is always in range; otherwise
        /// the zoom must lie in the inclusive range. With MinZoom 2 and MaxZoom 5, zoom 5 passes
        /// and zoom 5.1 fails.
        /// </summary>
        internal override bool IsInRange(double scale, double zoom)
        {
            if (!Visible)
                return false;

            if (Lod.Manual)
                return true;

            return zoom >= Lod.MinZoom && zoom <= Lod.MaxZoom;
        }

        internal override bool HitTest(IMapDevice device, Point pt)
        {
            // Returns false before Prepare has run or when the item was not drawn; the hit test
            // itself is left to the device.
            if (!IsDrawn || _points == null)
                return false;

            return device.HitTestPlacemark(this, pt);
        }
    }

    /// <summary>
    /// Holds the screen layout of one placemark point, which Prepare fills in; Prepare does not
    /// assign LabelVisible.
    /// </summary>
    public class VectorPoint
    {
        public VectorPoint(Point location)
        {
            Location = location;
        }

        public Point Location
        {
            get;
            set;
        }

        public bool LabelVisible
        {
            get;
            set;
        }

        public Rect LabelBounds
        {
            get;
            set;
        }

        public Rect MarkerBounds
        {
            get;
            set;
        }

        public Rect ShapeBounds
        {
            get;
            set;
        }
    }
}
