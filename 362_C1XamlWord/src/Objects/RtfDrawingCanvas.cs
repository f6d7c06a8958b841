#if WINDOWS_UWP
using C1.Xaml.Word.Canvas;
using Real = System.Double;
#else
using C1.ElbeLio.Canvas;
using Real = System.Single;
#endif
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
#if WINDOWS_UWP
using Windows.Foundation;
#else
using System.Drawing;
using Rect = System.Drawing.RectangleF;
using Point = System.Drawing.PointF;
using Size = System.Drawing.SizeF;
#endif

#if WINDOWS_UWP
namespace C1.Xaml.Word.Objects
#else
namespace C1.ElbeLio.Objects
#endif
{
    /// <summary>
    /// RTF object that represents a drawing canvas.
    /// </summary>
    public class RtfDrawingCanvas : RtfField, IDocumentContent
    {
        #region ** fields
        /// <summary>
        /// This is the shared seed for canvas ids. Each constructor increments it before using it.
        /// </summary>
        internal static int ShapeIdentifier = 1024;

        private bool _proof = false;
        private RtfShapeCollection _shapes;

        private float _left = 0;
        private float _top = 0;
        private float _right = 0;
        private float _bottom = 0;
        private float _groupLeft = 0;
        private float _groupTop = 0;
        private float _groupRight = 0;
        private float _groupBottom = 0;
        private bool _flipHorizontal = false;
        private bool _flipVertical = false;
        private bool _lockAspectRatio = true;

        private float _posHorizontal = 0;
        private RtfCanvasRelationEnum _posRelHoriz = RtfCanvasRelationEnum.Para;
        private float _posVertical = 0;
        private RtfCanvasRelationEnum _posRelVert = RtfCanvasRelationEnum.Para;
        private bool _allowOverlap = false;
        private bool _behindDocument = false;
        private bool _pseudoInline = true;
        private bool _layoutInCell = true;
        private bool _lockPosition = true;
        private bool _lockRotation = true;
        private ZIndexType _zIndex = ZIndexType.Top;
        private RtfCanvasFlowEnum _canvasFlow = RtfCanvasFlowEnum.Default;
        #endregion ** fields

        #region ** ctor
        public RtfDrawingCanvas(RtfObject owner)
            : base(owner)
        {
            if (owner == null)
            {
                throw new ArgumentNullException("owner");
            }
            _shapes = new RtfShapeCollection(this);
            Init();
        }
        private void Init()
        {
            _proof = true;
            // Ids come from one static counter shared by every canvas, so each new canvas takes
            // the next number, starting at 1025. The increment is not atomic. Write also numbers
            // shapes upward from this id, so they can collide with later canvas ids.
            this.Id = ShapeIdentifier = (ShapeIdentifier + 1);
        }
        #endregion ** ctor

        #region ** object model

        /// <summary>
        /// Indicates identifier of this canvas.
        /// </summary>
        public int Id { get; internal set; }
        /// <summary>
        /// Indicates name of this object (used for bookmark).
        /// </summary>
        public string Name { get; internal set; }
        /// <summary>
        /// Gets or sets a rectangle that contains left position, top position, width and height.
        /// </summary>
        public Rect Rectangle
        {
            // Width and height can be negative if Right is less than Left or Bottom is less than
            // Top. Rect rejects negative sizes.
            get
            {
                var l = Left;
                var t = Top;
                var r = Right;
                var b = Bottom;
                var w = r - l;
                var h = b - t;
                return new Rect(l, t, w, h);
            }
            set
            {
                // The Rectangle setter sets both the canvas and group bounds, which resets any
                // wider group extent read earlier.
                Left = (float)value.Left;
                Top = (float)value.Top;
                Right = (float)value.Right;
                Bottom = (float)value.Bottom;
                GroupLeft = (float)value.Left;
                GroupTop = (float)value.Top;
                GroupRight = (float)value.Right;
                GroupBottom = (float)value.Bottom;
            }
        }
        /// <summary>
        /// Indicates collection of shapes.
        /// </summary>
        public RtfShapeCollection Shapes
        {
            get { return _shapes; }
        }
        /// <summary>
        /// Adds a drawing shape to the current drawing canvas, 
        /// and create a <see cref="RtfShape"/> instance.
        /// </summary>
        /// <param name="drawingShape">
        /// source of drawing. It supports the following classes:
        /// <see cref="C1.Xaml.Word.Canvas.EllipseShape"/>,
        ///  <see cref="C1.Xaml.Word.Canvas.RectangleShape"/>,
        ///  <see cref="C1.Xaml.Word.Canvas.LineShape"/>,
        ///  <see cref="C1.Xaml.Word.Canvas.ArcShape"/>,
        ///  <see cref="C1.Xaml.Word.Canvas.PieShape"/>,
        ///  <see cref="C1.Xaml.Word.Canvas.CurveShape"/>,
        ///  <see cref="C1.Xaml.Word.Canvas.PolygonShape"/>,
        ///  <see cref="C1.Xaml.Word.Canvas.PolylineShape"/>,
        ///  <see cref="C1.Xaml.Word.Canvas.PolyShape"/>,
        /// and <see cref="C1.Xaml.Word.Canvas.TextBoxShape"/>.
        /// </param>
        /// <returns>A <see cref="RtfShape"/> instance.</returns>
        public RtfShape AddShape(DrawingShape drawingShape)
        {
            RtfShape shape = new RtfShape(this, drawingShape);
            return AddShape(shape);
        }
        /// <summary>
        /// Indicates the left position.
        /// </summary>
        public float Left
        {
            get
            {
                return _left;
            }
            set
            {
                _left = value;
            }
        }
        /// <summary>
        /// Indicates the top position.
        /// </summary>
        public float Top
        {
            get
            {
                return _top;
            }
            set
            {
                _top = value;
            }
        }
        /// <summary>
        /// Indicates the right position.
        /// </summary>
        public float Right
        {
            get
            {
                return _right;
            }
            set
            {
                _right = value;
            }
        }
        /// <summary>
        /// Indicates the bottom position.
        /// </summary>
        public float Bottom
        {
            get
            {
                return _bottom;
            }
            set
            {
                _bottom = value;
            }
        }
        /// <summary>
        ///  Indicates the width of this canvas.
        /// </summary>
        public float Width
        {
            get
            {
                return _right - _left;
            }
        }
        /// <summary>
        /// Indicates the height of this canvas.
        /// </summary>
        public float Height
        {
            get
            {
                return _bottom - _top;
            }
        }
        /// <summary>
        /// Indicates the group left position.
        /// </summary>
        public float GroupLeft
        {
            // The group bounds never shrink inside the canvas rectangle. The getters return the
            // union of the stored group value and Left/Top/Right/Bottom.
            get
            {
                return Math.Min(_groupLeft, Left);
            }
            set
            {
                _groupLeft = value;
            }
        }
        /// <summary>
        /// Indicates the group top position.
        /// </summary>
        public float GroupTop
        {
            get
            {
                return Math.Min(_groupTop, Top);
            }
            set
            {
                _groupTop = value;
            }
        }
        /// <summary>
        /// Indicates the group right position.
        /// </summary>
        public float GroupRight
        {
            get
            {
                return Math.Max(_groupRight, Right);
            }
            set
            {
                _groupRight = value;
            }
        }
        /// <summary>
        /// Indicates the group bottom position.
        /// </summary>
        public float GroupBottom
        {
            get
            {
                return Math.Max(_groupBottom, Bottom);
            }
            set
            {
                _groupBottom = value;
            }
        }
        /// <summary>
        /// Indicates whether horzontal flip is enabled.
        /// </summary>
        public bool IsFlipHorizontal
        {
            get
            {
                return _flipHorizontal;
            }
            set
            {
                _flipHorizontal = value;
            }
        }
        /// <summary>
        /// Indicates whether vertical flip is enabled.
        /// </summary>
        public bool IsFlipVertical
        {
            get
            {
                return _flipVertical;
            }
            set
            {
                _flipVertical = value;
            }
        }
        /// <summary>
        /// Indicates whether to lock aspect ratio.
        /// </summary>
        internal bool IsLockAspectRatio
        {
            get
            {
                return _lockAspectRatio;
            }
            set
            {
                _lockAspectRatio = value;
            }
        }
        /// <summary>
        /// Indicates the horizontal position.
        /// </summary>
        public float HorizontalPosition
        {
            get
            {
                return _posHorizontal;
            }
            set
            {
                _posHorizontal = value;
            }
        }
        /// <summary>
        /// Indicates relation of horizontal position.
        /// </summary>
        public RtfCanvasRelationEnum HorizontalPositionRelation
        {
            get
            {
                return _posRelHoriz;
            }
            set
            {
                _posRelHoriz = value;
            }
        }
        /// <summary>
        /// Indicates the vertical position.
        /// </summary>
        public float VerticalPosition
        {
            get
            {
                return _posVertical;
            }
            set
            {
                _posVertical = value;
            }
        }
        /// <summary>
        /// Indicates relation of vertical position.
        /// </summary>
        public RtfCanvasRelationEnum VerticalPositionRelation
        {
            get
            {
                return _posRelVert;
            }
            set
            {
                _posRelVert = value;
            }
        }
        /// <summary>
        /// Indicates whether to allow overlapping.
        /// </summary>
        internal bool IsAllowOverlap
        {
            get
            {
                return _allowOverlap;
            }
            set
            {
                _allowOverlap = value;
            }
        }
        /// <summary>
        /// Indicates whether to draw text behind this canvas.
        /// </summary>
        public bool IsBehindDocument
        {
            get
            {
                return _behindDocument;
            }
            set
            {
                _behindDocument = value;
            }
        }
        /// <summary>
        /// Indicates whether pseudo inline is enabled.
        /// </summary>
        internal bool IsPseudoInline
        {
            get
            {
                return _pseudoInline;
            }
            set
            {
                _pseudoInline = value;
            }
        }
        /// <summary>
        /// Indicates whether to layout in a table cell.
        /// </summary>
        internal bool IsLayoutInCell
        {
            get
            {
                return _layoutInCell;
            }
            set
            {
                _layoutInCell = value;
            }
        }
        /// <summary>
        /// Indicates whether to lock the position of shapes.
        /// </summary>
        internal bool IsLockPosition
        {
            get
            {
                return _lockPosition;
            }
            set
            {
                _lockPosition = value;
            }
        }
        /// <summary>
        /// Indicates whether to lock the rotation of shapes.
        /// </summary>
        internal bool IsLockRotation
        {
            get
            {
                return _lockRotation;
            }
            set
            {
                _lockRotation = value;
            }
        }
        /// <summary>
        /// Indicates Z index of this canvas.
        /// </summary>
        internal ZIndexType ZIndex
        {
            get
            {
                return _zIndex;
            }
            set
            {
                _zIndex = value;
            }
        }
        /// <summary>
        /// Indicates wrap control of this canvas.
        /// </summary>
        internal RtfCanvasFlowEnum CanvasFlow
        {
            get
            {
                return _canvasFlow;
            }
            set
            {
                _canvasFlow = value;
            }
        }
        internal RtfShape AddShape(ShapeType type)
        {
            RtfShape shape = new RtfShape(this, type);
            return AddShape(shape);
        }
        internal RtfShape AddShape(RtfShape shape)
        {
            // The first shape added to an empty canvas is always a picture frame. It spans the
            // group bounds as they are at that moment, and Write later resizes it to the final
            // group bounds. Callers should therefore expect shape index 0 to be this frame, not
            // the shape they passed.
            if (_shapes.Count == 0)
            {
                var sp = new RtfShape(this, ShapeType.PictureFrame);
                sp.Left = GroupLeft;
                sp.Top = GroupTop;
                sp.Right = GroupRight;
                sp.Bottom = GroupBottom;
                sp.IsLockText = true;
                sp.IsShadow = true;
                sp.Is3D = true;
                sp.IsConsistOfLines = true;
                sp.IsFill = true;
                sp.IsNoFillHitTest = true;
                sp.IsLine = false;
                sp.IsPreferRelativeResize = false;
                _shapes.Add(sp);
            }
            // Text boxes and picture frames never keep a line flag, whatever the caller set before
            // adding them.
            if (shape.ShapeType == ShapeType.TextBox || shape.ShapeType == ShapeType.PictureFrame)
            {
                shape.IsLine = false;
            }
            _shapes.Add(shape);
            return shape;
        }
        internal RtfShape GetPolyShape(Point[] pts)
        {
            return GetPolyShape(null, pts);
        }
        internal RtfShape GetPolyShape(Point[] points, byte[] types,  bool close)
        {
            var shape = GetPolyShape(null, points);
            var segments = new List<int>();
            for(var i = 0; i < points.Length; i++)
            {
                var pt = points[i];
                // The type codes are consumed per point. A curve-start code makes the loop skip
                // the next two points, because they belong to the same segment. Codes not listed
                // add no segment.
                switch (types[i])
                {
                    case 0x00:
                        segments.Add(0x4000);
                        break;
                    case 0x03: // bezier
                        // When the path begins with a line or curve code instead of a start code,
                        // a start entry is inserted first, so the list always opens with it.
                        if (i == 0)
                        {
                            segments.Add(0x4000);
                        }
                        segments.Add(0xAD00);
                        segments.Add(0x2001);
                        i += 2;
                        break;
                    case 0x01:
                        if (i == 0)
                        {
                            segments.Add(0x4000);
                        }
                        segments.Add(0xAC00);
                        segments.Add(0x0001);
                        break;
                    // The high-bit variants mark the last point of a figure. They force the
                    // closing entries to be added even when the caller passed close = false.
                    case 0x81:
                        close = true;
                        segments.Add(0xAC00);
                        segments.Add(0x0001);
                        break;
                    case 0x83:
                        close = true;
                        segments.Add(0xAD00);
                        segments.Add(0x2001);
                        break;
                    case 0x80:
                        segments.Add(0xAC00);
                        segments.Add(0x0001);
                        break;
                }
            }
            // The closing entries come before the terminator, which is always added last.
            if (close)
            {
                segments.Add(0xAC00);
                segments.Add(0x6001);
            }
            segments.Add(0x8000);
            SetPoly(shape, points, segments.ToArray());
            return shape;
        }
        internal RtfShape GetPolyShape(RtfShape shape, Point[] pts)
        {
            // A value of -1 marks a bound as unset. The left and top tests treat -1 as "take the
            // first point". Right and bottom rely on points being above -1. With all-negative
            // points and no starting shape, r and b stay at -1.
            float l = -1, t= -1, r = -1, b = -1;
            if (shape != null)
            {
                // An incoming shape with a non-empty rectangle widens the bounds instead of having
                // them replaced. The points are then merged into its existing extent.
                // (as System.Drawing's RectangleF.IsEmpty in 302's version: a zero width or height is empty; a Rect is
                // empty only as Rect.Empty, so a new path's unset bounds at -1 twip were widened into)
                if (shape.Rectangle.Width > 0 && shape.Rectangle.Height > 0)
                {
                    l = shape.Left;
                    t = shape.Top;
                    r = shape.Right;
                    b = shape.Bottom;
                }
            }
            for (int i = 0; i < pts.Length; i++)
            {
                if (pts[i].X < l || l == -1) { l = (float)pts[i].X; }
                if (pts[i].X > r) { r = (float)pts[i].X; }
                if (pts[i].Y < t || t == -1) { t = (float)pts[i].Y; }
                if (pts[i].Y > b) { b = (float)pts[i].Y; }
            }
            // This reuses an existing free-form shape (ShapeType.None) whose rectangle matches the
            // computed bounds. It copies over the thicker line width, any visible line or fill
            // colour, any fill image and any non-empty hyperlink. The match is made on the
            // bounding box only, so two different paths with the same bounds merge into one shape.
            for (int i = 0; i < _shapes.Count; i++)
            {
                if (_shapes[i].ShapeType == ShapeType.None &&  _shapes[i].IsRectangleEqual(l, t, r, b))
                {
                    if(shape != null)
                    {
                        _shapes[i].LineWidth = Math.Max(_shapes[i].LineWidth, shape.LineWidth);
                        if (shape.LineColor.A > 0) { _shapes[i].LineColor = shape.LineColor; }
                        if (shape.FillColor.A > 0) { _shapes[i].FillColor = shape.FillColor; }
                        if(shape.FillImage != null) { _shapes[i].FillImage = shape.FillImage; }
                        if (shape.Hyperlink.Length > 0) {_shapes[i].Hyperlink = shape.Hyperlink; }
                    }
                    // On reuse, the incoming shape is not added, and its vertices are overwritten
                    // later by the caller's SetPoly.
                    return _shapes[i];
                }
            }
            if (shape == null)
            {
                shape = AddShape(ShapeType.None);
            }
            else
            {
                AddShape(shape);
            }
            shape.Left = l;
            shape.Top = t;
            shape.Right = r;
            shape.Bottom = b;
            // Geometry extents are relative to the shape's own top-left corner. For example,
            // bounds 10,20 to 50,80 give GeoRight 40 and GeoBottom 60.
            shape.GeoBottom = b - t;
            shape.GeoRight = r - l;
            shape.ShapePath = 4;
            return shape;
        }
        internal void AddPolyShape(RtfShape shape, RtfPolyPath[] polyPath, bool closed)
        {
            if(polyPath.Length == 0) { return; }
            int curveCount = 0;
            var pts = new Point[polyPath.Length];
            for(int i = 0; i < pts.Length; i++)
            {
                // The first point is never counted as a curve because it only starts the path.
                // curveCount is tallied here but not read afterwards.
                if(i > 0 && polyPath[i].Curve) // curve
                {
                    curveCount++;
                }
                pts[i] = new Point((Real)((double)polyPath[i].X), (Real)((double)polyPath[i].Y));
            }
            shape =  GetPolyShape(shape, pts);
            var segments = new List<int>();
            segments.Add(0x4000);
            int j = 1;
            // The first and last points are excluded from this loop. The first is covered by the
            // start entry and the last by the final pair added after the loop. A curve step
            // advances three points.
            while (j < pts.Length - 1)
            {
                if (polyPath[j].Curve)
                {
                    segments.Add(0xAD00);
                    segments.Add(0x2001);
                    j += 3;
                }
                else
                {
                    segments.Add(0xAC00);
                    segments.Add(0x0001);
                    j++;
                }
            }
            segments.Add(0xAC00);
            if(closed)
            {
                segments.Add(0x6001);
            }
            segments.Add(0x8000);
            SetPoly(shape, pts, segments.ToArray());
        }
        private RtfShape GetPoly(Point[] pts, int[] segments)
        {
            var shape = GetPolyShape(pts);
            SetPoly(shape, pts, segments);
            return shape;
        }
        private void SetPoly(RtfShape shape, Point[] pts, int[] segments)
        {
            var vt = new int[pts.Length, 2];
            for (int i = 0; i < pts.Length; i++)
            {
                // Vertices are stored relative to the shape's top-left corner and scaled by 20,
                // then rounded. For example, point (12.5, 30) in a shape at (10, 20) becomes (50,
                // 200).
                vt[i, 0] = (int)Math.Round((pts[i].X - shape.Left) * 20);
                vt[i, 1] = (int)Math.Round((pts[i].Y - shape.Top) * 20);
            }
            shape.Verticies = vt;
            shape.SegmentInfo = segments;
        }
        private RtfShape GetPoly(Point[] pts, bool closed, bool curve)
        {
            // For curves, each segment after the first point consumes three points. For example, 7
            // points give 2 segments. For polylines, n points give n-1 segments. Math.Abs keeps
            // the count non-negative when pts is empty, since -1/3 is 0 but -1 is not.
            int count = Math.Abs(curve ? (pts.Length - 1)/3 : pts.Length - 1);
            var segments = new List<int>();
            segments.Add(0x4000);
            for (int i = 0; i < count; i++)
            {
                segments.Add(curve ? 0xAD00 : 0xAC00);
                segments.Add(curve ? 0x2001 : 0x0001);
            }
            // The final pair of entries closes the segment list. The extra entry is added only for
            // closed shapes.
            segments.Add(0xAC00);
            if (closed)
            {
                segments.Add(0x6001);
            }
            segments.Add(0x8000);
            return GetPoly(pts, segments.ToArray());
        }
        /// <summary>
        /// Gets a shape as polyline.
        /// </summary>
        /// <param name="pts">
        /// series of points to draw a shape.
        /// </param>
        /// <returns>A <see cref="RtfShape"/> instance.</returns>
        public RtfShape GetPolyline(Point[] pts)
        {
            return GetPoly(pts, false, false);
        }
        /// <summary>
        /// Gets a shape as polygon.
        /// </summary>
        /// <param name="pts">
        /// series of points to draw a shape.
        /// </param>
        /// <returns>A <see cref="RtfShape"/> instance.</returns>
        public RtfShape GetPolygon(Point[] pts)
        {
            return GetPoly(pts, true, false);
        }
        internal RtfShape GetCurve(Point[] pts)
        {
            // A curve counts as closed only when its first and last points coincide exactly. pts
            // must be non-empty, or the index throws.
            bool close = pts[0].X == pts[pts.Length - 1].X && pts[0].Y == pts[pts.Length - 1].Y;
            return GetPoly(pts, close, true);
        }
        internal RtfShape GetPie(Rect rc, float startAngle, float sweepAngle, bool clockwise)
        {
            double cx = (rc.Left + rc.Right) / 2;
            double cy = (rc.Top + rc.Bottom) / 2;
            double rx = rc.Width / 2;
            double ry = rc.Height / 2;

            // Angles arrive in degrees and are converted to radians. A negative sweep is
            // normalised by swapping start and end, so the walk below always goes upward.
            startAngle = (float)(startAngle / 180 * Math.PI);
            sweepAngle = (float)(sweepAngle / 180 * Math.PI);
            var end = startAngle + sweepAngle;
            if (end < startAngle)
            {
                var tmp = startAngle;
                startAngle = end;
                end = tmp;
            }
            // The y offsets are multiplied by key, so counter-clockwise mirrors the arc about the
            // horizontal centre line.
            float key = clockwise ? 1 : -1;

            var pts = new List<Point>();
            // A pie starts and ends at the centre. The closing point added after the loop returns
            // to it.
            pts.Add(new Point((Real)(cx), (Real)(cy)));
            var segments = new List<int>();
            segments.Add(0x4000);
            segments.Add(0xAC00);
            segments.Add(0x0001);
            int count = 0;
            bool finish = false;
            float t = startAngle;
            // The edge is sampled every 0.10471975511965976 radians (π/30, which is 6°). The last
            // sample is clamped to the exact end angle. For example, a 90° sweep produces 16 edge
            // points, 0° through 90°.
            while (!finish)
            {
                if (t > end)
                {
                    t = end;
                    finish = true;
                }
                pts.Add(new Point((Real)(cx + (float)(rx * Math.Cos(t))), (Real)(cy + (float)(ry * Math.Sin(t) * key))));
                // A curve entry pair is added once for every three edge points. The last pair is
                // then rewritten as a line entry, so the edge ends with a straight step whatever
                // the sample count.
                if (count % 3 == 0)
                {
                    segments.Add(0xAD00);
                    segments.Add(0x2001);
                }
                count++;
                t += 0.10471975511965976f;
            }
            segments[segments.Count - 2] = 0xAC00;
            segments[segments.Count - 1] = 0x0001;
            pts.Add(new Point((Real)(cx), (Real)(cy)));
            segments.Add(0xAC00);
            segments.Add(0x6001);
            segments.Add(0x8000);
            var p = pts.ToArray();
            var seg = segments.ToArray();
            return GetPoly(p, seg);
        }
        internal RtfShape GetArc(Rect rc, float startAngle, float sweepAngle, bool clockwise)
        {
            double cx = (rc.Left + rc.Right) / 2;
            double cy = (rc.Top + rc.Bottom) / 2;
            double rx = rc.Width / 2;
            double ry = rc.Height / 2;

            startAngle = (float)(startAngle / 180 * Math.PI);
            sweepAngle = (float)(sweepAngle / 180 * Math.PI);
            var end = startAngle + sweepAngle;
            if (end < startAngle)
            {
                var tmp = startAngle;
                startAngle = end;
                end = tmp;
            }
            float key = clockwise ? 1 : -1;

            var pt1 = new Point((Real)(cx + (float)(rx * Math.Cos(startAngle))), (Real)(cy + (float)(ry * Math.Sin(startAngle) * key)));
            var pt2 = new Point((Real)(cx + (float)(rx * Math.Cos(end))), (Real)(cy + (float)(ry * Math.Sin(end) * key)));
            // The arc's rectangle is the box spanned by its two end points only, not the full
            // ellipse. For example, a quarter arc from 0° to 90° on a 100×100 rect centred at
            // 50,50 spans 50,50 to 100,100.
            var x = Math.Min(pt1.X, pt2.X);
            var y = Math.Min(pt1.Y, pt2.Y);
            var x2 = Math.Max(pt1.X, pt2.X);
            var y2 = Math.Max(pt1.Y, pt2.Y);

            // Flip flags are derived from the direction between the end points. Reuse requires
            // both flags to match as well as the rectangle.
            var flipH = pt2.Y < pt1.Y;
            var flipV = pt2.X < pt1.X;
            for (int i = 0; i < _shapes.Count; i++)
            {
                var shape = _shapes[i];
                if (shape.ShapeType == ShapeType.Arc &&  shape.IsRectangleEqual(x,y,x2,y2) && shape.IsFlipHorizontal == flipH && shape.IsFlipVertical == flipV)
                {
                    return shape;
                }
            }
            {
                var shape =  AddShape(ShapeType.Arc);
                shape.Rectangle = new Rect(x, y, x2 - x, y2 - y);
                shape.IsFlipHorizontal = flipH;
                shape.IsFlipVertical = flipV;
                return shape;
            }
        }
        internal RtfShape GetLine(float x1, float y1, float x2, float y2)
        {
            RtfShape shape;
            // Lines are stored as a normalised rectangle plus flip flags, so both end points can
            // be recovered. For example, 10,40 to 0,0 becomes the rect 0,0,10,40 with both flips
            // set.
            Rect rc = new Rect(Math.Min(x1, x2), Math.Min(y1, y2), Math.Abs(x2 - x1), Math.Abs(y2 - y1));
            bool flipH = x1 > x2;
            bool flipV = y1 > y2;
            // The Get* helpers return an existing shape of the same type and rectangle instead of
            // adding a duplicate. Repeated drawing of the same figure therefore updates a single
            // shape.
            for (int i = 0; i < _shapes.Count; i++)
            {
                shape = _shapes[i];
                if (shape.ShapeType == ShapeType.Line
                    && shape.IsRectangleEqual(rc)
                    && shape.IsFlipHorizontal == flipH
                    && shape.IsFlipVertical == flipV)
                {
                    return shape;
                }
            }
            shape = AddShape(ShapeType.Line);
            shape.IsFlipHorizontal = flipH;
            shape.IsFlipVertical = flipV;
            shape.Rectangle = rc;
            return shape;
        }
        internal RtfShape GetRectangle(Rect rc)
        {
            RtfShape shape;
            for (int i = 0; i < _shapes.Count; i++)
            {
                shape = _shapes[i];
                if (shape.ShapeType == ShapeType.Rectangle && shape.IsRectangleEqual(rc))
                {
                    return shape;
                }
            }
            shape = AddShape(ShapeType.Rectangle);
            shape.Rectangle = rc;
            return shape;
        }
        internal RtfShape GetRoundRectangle(Rect rc, double adjust)
        {
            RtfShape shape;
            for (int i = 0; i < _shapes.Count; i++)
            {
                shape = _shapes[i];
                if (shape.ShapeType == ShapeType.RoundRectangle && shape.IsRectangleEqual(rc))
                {
                    return shape;
                }
            }
            shape = AddShape(ShapeType.RoundRectangle);
            shape.Rectangle = rc;
            shape.AdjustValue = (float)adjust;
            return shape;
        }
        internal RtfShape GetEllipse(Rect rc)
        {
            RtfShape shape;
            for (int i = 0; i < _shapes.Count; i++)
            {
                shape = _shapes[i];
                if (shape.ShapeType == ShapeType.Ellipse && shape.IsRectangleEqual(rc))
                {
                    return shape;
                }
            }
            shape = AddShape(ShapeType.Ellipse);
            shape.Rectangle = rc;
            return shape;
        }
        internal RtfShape GetText(Rect rc, bool overlapping = false)
        {
            RtfShape shape;
            for (int i = 0; i < _shapes.Count; i++)
            {
                shape = _shapes[i];
                if (shape.ShapeType == ShapeType.TextBox && shape.IsRectangleEqual(rc))
                {
                    // When overlapping is requested, a reused text box has its content cleared, so
                    // new text replaces it instead of being appended. This cast assumes a text-box
                    // shape always carries a TextBoxShape.
                    if (overlapping)
                    {
                        ((TextBoxShape)shape.DrawingShape).Content.Clear();
                    }
                    return shape;
                }
            }
            shape = AddShape(ShapeType.TextBox);
            shape.Rectangle = rc;
            return shape;
        }
        internal RtfShape GetImage(Rect rc)
        {
            RtfShape shape;
            for (int i = 0; i < _shapes.Count; i++)
            {
                shape = _shapes[i];
                // Only frames that already hold a picture are reused. The empty frame at index 0
                // is never matched here.
                if (shape.ShapeType == ShapeType.PictureFrame && shape.Picture != null && shape.IsRectangleEqual(rc))
                {
                    return shape;
                }
            }
            shape = AddShape(ShapeType.PictureFrame);
            shape.Rectangle = rc;
            return shape;
        }
        private string GetRelationName(RtfCanvasRelationEnum relation, bool vertical)
        {
            switch (relation)
            {
                default: return "";
                // Every relation maps to a keyword with an x or y prefix, depending on the axis.
                // Relations not listed here produce an empty name. ReadRelation is the inverse for
                // these eight keywords.
                case RtfCanvasRelationEnum.Margin:
                    if (!vertical)
                    {
                        return "shpbxmargin";
                    }
                    else
                    {
                        return "shpbymargin";
                    }
                case RtfCanvasRelationEnum.Page:
                    if (!vertical)
                    {
                        return "shpbxpage";
                    }
                    else
                    {
                        return "shpbypage";
                    }
                case RtfCanvasRelationEnum.Para:
                    if (!vertical)
                    {
                        return "shpbxpara";
                    }
                    else
                    {
                        return "shpbypara";
                    }
                case RtfCanvasRelationEnum.Column:
                    if (!vertical)
                    {
                        return "shpbxcolumn";
                    }
                    else
                    {
                        return "shpbycolumn";
                    }
            }
        }
        private bool ReadRelation(string name, out RtfCanvasRelationEnum relation, out bool vertical)
        {
            // The defaults are Para and horizontal. They only matter when the method returns
            // false.
            relation = RtfCanvasRelationEnum.Para;
            vertical = false;
            switch (name)
            {
                default: return false;
                case "shpbymargin":
                    relation = RtfCanvasRelationEnum.Margin;
                    vertical = true;
                    return true;
                case "shpbxmargin":
                    relation = RtfCanvasRelationEnum.Margin;
                    return true;
                case "shpbypage":
                    relation = RtfCanvasRelationEnum.Page;
                    vertical = true;
                    return true;
                case "shpbxpage":
                    relation = RtfCanvasRelationEnum.Page;
                    return true;
                case "shpbypara":
                    relation = RtfCanvasRelationEnum.Para;
                    vertical = true;
                    return true;
                case "shpbxpara":
                    relation = RtfCanvasRelationEnum.Para;
                    return true;
                case "shpbycolumn":
                    relation = RtfCanvasRelationEnum.Column;
                    vertical = true;
                    return true;
                case "shpbxcolumn":
                    relation = RtfCanvasRelationEnum.Column;
                    return true;
            }
        }
        #endregion ** object model

        #region ** read and write
        internal override void Read(RtfReader reader)
        {
            // The reader depth at entry marks the canvas group. Reading stops at the first closed
            // group below that depth, and the collected property list is applied then.
            var owner = reader.Depth;
            var param = new RtfParamCollection(this);
            while (reader.Read(false, false))
            {
                RtfElementType type = reader.ElementType;
                switch (type)
                {
                    case RtfElementType.TextAttribute:
                        break;
                    case RtfElementType.NameAttribure:
                        switch (reader.Name)
                        {
                            case "shpinst": continue;
                            // Canvases start with _proof true from Init. The noproof keyword
                            // clears it.
                            case "noproof": _proof = false; continue;
                            case "sp": param.Read(reader); continue;
                            case "shp":
                                {
                                    // Shapes that read back empty are dropped, so the count after
                                    // Read can be lower than the number of shp groups.
                                    var sh = new RtfShape(this);
                                    sh.Read(reader);
                                    if (!sh.IsEmpty)
                                    {
                                        Shapes.Add(sh);
                                    }
                                    continue;
                                }
                            default:
                                RtfCanvasRelationEnum r;
                                bool v;
                                // Position-relation keywords carry no value. Their name alone
                                // selects horizontal or vertical and the relation.
                                if (ReadRelation(reader.Name, out r, out v))
                                {
                                    if (v)
                                    {
                                        VerticalPositionRelation = r;
                                    }
                                    else
                                    {
                                        HorizontalPositionRelation = r;
                                    }
                                    continue;
                                }
                                // Anything unrecognised is handed to the shared format reader
                                // instead of being ignored.
                                RtfInnerDocument.RtfFormat(reader);
                                break;
                        }
                        break;
                    case RtfElementType.NumberAttribure:
                        var num = (RtfNumberElement)reader.Element;
                        switch (reader.Name)
                        {
                            case "shpfhdr": continue;
                            case "shplid": Id = num.Number; continue;
                            // Coordinates in the RTF stream are integers scaled by 20. For
                            // example, shpleft 1440 becomes 72.
                            case "shpleft": Left = num.Number / 20f; continue;
                            case "shptop": Top = num.Number / 20f; continue;
                            case "shpright": Right = num.Number / 20f; continue;
                            case "shpbottom": Bottom = num.Number / 20f; continue;
                            case "shpwr": CanvasFlow = (RtfCanvasFlowEnum)num.Number; continue;
                            case "shpwrk":
                                if (num.Number == 1)
                                {
                                    CanvasFlow = RtfCanvasFlowEnum.InText;
                                }
                                continue;
                            case "shpfblwtxt": IsBehindDocument = (num.Number == 1); continue;
                            default:
                                RtfInnerDocument.RtfFormat(reader);
                                break;
                        }
                        break;
                    case RtfElementType.OrdinaryGroup:
                        var g = (RtfGroupElement)reader.Element;
                        if (reader.Depth < owner && g.Closed)
                        {
                            // The property list is applied only when the closing group is reached.
                            // If the stream ends first, the sp values read so far are dropped.
                            Parameters = param;
                            return;
                        }
                        break;
                    case RtfElementType.NewLine:
                        break;
                    case RtfElementType.SpecificGroup:
                        break;
                    default:
                        RtfInnerDocument.RtfFormat(reader);
                        break;
                }
            }
        }

        internal override void Write(RtfWriter writer)
        {
            writer.WriteStartGroup();
            writer.WriteName("shpgrp");
            writer.WriteStartSpecificGroup();
            writer.WriteName("shpinst");
            writer.WriteNumber("shpleft", Left);
            writer.WriteNumber("shptop", Top);
            writer.WriteNumber("shpright", Right);
            writer.WriteNumber("shpbottom", Bottom);
            writer.WriteNumber("shpfhdr", 0);
            writer.WriteName(GetRelationName(HorizontalPositionRelation, false));
            writer.WriteName("shpbxignore");
            writer.WriteName(GetRelationName(VerticalPositionRelation, true));
            writer.WriteName("shpbyignore");
            // InText has no value of its own in the wrap word. It is written as Default there and
            // carried by the separate shpwrk flag, which Read maps back to InText.
            writer.WriteNumber("shpwr", (int)(CanvasFlow == RtfCanvasFlowEnum.InText ? RtfCanvasFlowEnum.Default : CanvasFlow));
            // This must stay paired with the shpwr line above. Read turns shpwrk 1 back into
            // InText after it has read shpwr.
            writer.WriteNumber("shpwrk", CanvasFlow == RtfCanvasFlowEnum.InText ? 1 : 0);
            writer.WriteNumber("shpfblwtxt", IsBehindDocument ? 1 : 0);
            writer.WriteName("shplockanchor");
            writer.WriteNumber("shplid", Id);
            Parameters.Write(writer);
            // Before the shapes are written, the first shape is stretched to the group bounds.
            // AddShape always inserts that frame first, so the frame covers the union of the
            // canvas rectangle and the group rectangle. This indexing needs at least one shape in
            // the collection.
            _shapes[0].Left = GroupLeft;
            _shapes[0].Top = GroupTop;
            _shapes[0].Right = GroupRight;
            _shapes[0].Bottom = GroupBottom;
            // Shape ids are numbered on from the canvas id. For example, with Id 1025 and three
            // shapes, the shapes get 1026, 1027 and 1028. Ids are assigned again on every write,
            // so values read from the input are not kept.
            var end = Id;
            for (int i = 0; i < _shapes.Count; i++)
            {
                _shapes[i].Id = ++end;
            }
            _shapes.Write(writer);
            writer.WriteEndGroup();
            writer.WriteEndGroup();
        }

        internal override void Read(XmlReader reader)
        {
        }
        internal override void Write(XmlWriter writer)
        {
        }
        internal override void Read(TextReader reader)
        {
        }
        internal override void Write(TextWriter writer)
        {
        }
        /// <summary>
        /// Gets a value indicating whether the current object is empty.
        /// </summary>
        public override bool IsEmpty
        {
            // A canvas with no shapes counts as empty. This includes a canvas that has just been
            // constructed, before the first AddShape inserts the frame.
            get { return _shapes == null || _shapes.Count == 0; }
        }
        #endregion ** read and write

        #region ** overrides
        /// <summary>
        /// Converts this object to string representation.
        /// </summary>
        /// <returns>The string representation.</returns>
        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.Append(Name);
            sb.AppendFormat(",N={0}", Shapes.Count);
            // Merged canvases carry the field switch in their text form.
            if (Merged)
            {
                sb.Append(" SHAPE \\\\* MERGEFORMAT");
            }
            return sb.ToString();
        }
        #endregion ** overrides

        #region ** ICloneable
        internal override void Reset()
        {
            base.Reset();
            // Reset removes every shape, including the frame at index 0. The next AddShape
            // recreates it from the current group bounds.
            _shapes.Clear();
        }
        #endregion ** ICloneable

        #region ** internal
        internal override void BeforeWrite(ElbeLioDocument document)
        {
            // Each shape gets its BeforeWrite call before Write. This assumes every item in the
            // collection is an RtfShape.
            foreach(var shape in _shapes)
            {
                ((RtfShape)shape).BeforeWrite(document);
            }
        }
        /// <summary>
        /// Each get builds a new list from the current state, so changing the returned collection
        /// has no effect on the canvas. dgmt is always written as 0.
        /// </summary>
        RtfParamCollection Parameters
        {
            get
            {
                return new RtfParamCollection(this)
                {
                    ["groupLeft"] = GroupLeft,
                    ["groupTop"] = GroupTop,
                    ["groupRight"] = GroupRight,
                    ["groupBottom"] = GroupBottom,
                    ["fFlipH"] = IsFlipHorizontal,
                    ["fFlipV"] = IsFlipVertical,

                    ["fLockRotation"] = IsLockRotation,
                    ["fLockAspectRatio"] = IsLockAspectRatio,
                    ["fLockPosition"] = IsLockPosition,

                    ["posh"] = HorizontalPosition,
                    ["posrelh"] = HorizontalPositionRelation,
                    ["posv"] = VerticalPosition,
                    ["posrelv"] = VerticalPositionRelation,

                    ["fLayoutInCell"] = IsLayoutInCell,
                    ["fAllowOverlap"] = IsAllowOverlap,
                    ["fBehindDocument"] = IsBehindDocument,

                    ["dgmt"] = 0,
                    ["fPseudoInline"] = IsPseudoInline
                };
            }
            set
            {
                // An empty or null list leaves every value unchanged. Missing keys also keep their
                // current values.
                if (value == null || value.IsEmpty)
                {
                    return;
                }
                if (value.Contains("groupLeft"))
                {
                    // Group and position values arrive scaled by 20, like the shp coordinates.
                    // Convert.ToInt32 throws on values it cannot convert.
                    GroupLeft = Convert.ToInt32(value["groupLeft"])  / 20f; 
                }
                if (value.Contains("groupTop"))
                {
                    GroupTop = Convert.ToInt32(value["groupTop"]) / 20f;
                }
                if (value.Contains("groupRight"))
                {
                    GroupRight = Convert.ToInt32(value["groupRight"]) / 20f;
                }
                if (value.Contains("groupBottom"))
                {
                    GroupBottom = Convert.ToInt32(value["groupBottom"]) / 20f;
                }
                if (value.Contains("fFlipH"))
                {
                    // The boolean entries are cast directly, so a key present with a non-bool
                    // value throws InvalidCastException.
                    IsFlipHorizontal = (bool)value["fFlipH"];
                }
                if (value.Contains("fFlipV"))
                {
                    IsFlipVertical = (bool)value["fFlipV"];
                }

                if (value.Contains("fLockRotation"))
                {
                    IsLockRotation = (bool)value["fLockRotation"];
                }
                if (value.Contains("fLockAspectRatio"))
                {
                    IsLockAspectRatio = (bool)value["fLockAspectRatio"];
                }
                if (value.Contains("fLockPosition"))
                {
                    IsLockPosition = (bool)value["fLockPosition"];
                }

                if (value.Contains("posh"))
                {
                    HorizontalPosition = Convert.ToInt32(value["posh"]) / 20f;
                }
                if (value.Contains("posrelh"))
                {
                    HorizontalPositionRelation = (RtfCanvasRelationEnum)value["posrelh"];
                }
                if (value.Contains("posv"))
                {
                    VerticalPosition = Convert.ToInt32(value["posv"]) / 20f;
                }
                if (value.Contains("posrelv"))
                {
                    VerticalPositionRelation = (RtfCanvasRelationEnum)value["posrelv"];
                }

                if (value.Contains("fLayoutInCell"))
                {
                    IsLayoutInCell = (bool)value["fLayoutInCell"];
                }
                if (value.Contains("fAllowOverlap"))
                {
                    IsAllowOverlap = (bool)value["fAllowOverlap"];
                }
                if (value.Contains("fBehindDocument"))
                {
                    IsBehindDocument = (bool)value["fBehindDocument"];
                }

                if (value.Contains("fPseudoInline"))
                {
                    IsPseudoInline = (bool)value["fPseudoInline"];
                }
                if (value.Contains("fLayoutInCell"))
                {
                    IsLayoutInCell = (bool)value["fLayoutInCell"];
                }
            }
        }
        #endregion ** internal
    }
}
