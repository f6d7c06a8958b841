/*
 * Models a drawing canvas, an RTF shape group, that holds a list of RtfShape objects, reads and
 * writes itself as RTF control words, and can render its simple shapes into a GDI+ metafile.
 * Drawing callers use the Get* methods: each returns a shape of the same type and bounds already
 * in the list, or appends a new one through AddShape, whose first call on an empty list also
 * inserts a picture-frame shape that stands for the group. Coordinates are kept in points and
 * converted to and from twips at the RTF boundary. Read and the Parameters setter divide by 20,
 * and GetPoly multiplies by 20. Read gathers nested shp groups and sp properties until its group
 * closes; Write emits the group header, renumbers the shapes from the canvas Id and writes them,
 * resizing the first one to the group bounds.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using System.Drawing.Imaging;
using System.Xml;
using C1.C1Rtf.Canvas;
namespace C1.C1Rtf.Objects
{
    /// <summary>
    /// Acts both as a field, through RtfField, and as content that can sit at document or paragraph
    /// level; IsEmpty reports true until the canvas holds at least one shape.
    /// </summary>
    public class RtfDrawingCanvas : RtfField, IDocumentContent, IParagraphContent
    {
        /// <summary>
        /// Process-wide counter shared by every canvas. Each constructor increments it before
        /// taking it, so the first canvas gets Id 1025, the next 1026, and so on. Read can later
        /// replace the Id with the file's shplid value.
        /// </summary>
        internal static int ShapeIdentifier = 1024;
        /// <summary>
        /// Set true by Init and cleared when Read meets the noproof keyword.
        /// </summary>
        private bool _proof;
        /// <summary>
        /// Ordered shape list. When shapes arrive through AddShape, index 0 is the group frame
        /// shape, which Write resizes to the group bounds.
        /// </summary>
        private RtfShapeCollection _shapes;
        /// <summary>
        /// Canvas bounds in points. Width and Height are derived from them, and Read fills them
        /// from shpleft, shptop, shpright and shpbottom divided by 20.
        /// </summary>
        private float _left;
        private float _top;
        private float _right;
        private float _bottom;
        /// <summary>
        /// Group coordinate bounds, also in points. The Rectangle setter copies the canvas bounds
        /// here, AddShape sizes the frame shape from them, and the Parameters setter reads them
        /// from groupLeft through groupBottom as twips.
        /// </summary>
        private float _groupLeft;
        private float _groupTop;
        private float _groupRight;
        private float _groupBottom;
        private bool _flipHorizontal;
        private bool _flipVertical;

        /// <summary>
        /// These initial values are what the Parameters getter writes when Read never overrides
        /// them: column-relative placement, overlap allowed, pseudo-inline, layout in cell, and
        /// locked aspect ratio, position and rotation.
        /// </summary>
        private bool _lockAspectRatio = true;
        private float _posHorizontal;
        private float _posVertical;
        private RtfCanvasRelationEnum _posRelHoriz = RtfCanvasRelationEnum.Column;
        private RtfCanvasRelationEnum _posRelVert = RtfCanvasRelationEnum.Column;
        private bool _behindDocument;
        private bool _allowOverlap = true;
        private bool _pseudoInline = true;
        private bool _layoutInCell = true;
        private bool _lockPosition = true;
        private bool _lockRotation = true;
        /// <summary>
        /// InText is never written as a shpwr value itself. Write turns it into the Default wrap
        /// plus shpwrk 1, and Read turns shpwrk 1 back into InText.
        /// </summary>
        private RtfCanvasFlowEnum _canvasFlow = RtfCanvasFlowEnum.Default;
        internal RtfDrawingCanvas(RtfObject owner)
            : base(owner)
        {
            // The collection is created before Init, so the canvas always has a list; IsEmpty
            // still reports the canvas as empty until a shape is added.
            _shapes = new RtfShapeCollection(this);
            Init();
        }
        private void Init()
        {
            _proof = true;
            // Increments and assigns in one step, so the canvas takes the new counter value, and
            // that same value stays in the shared counter for the next canvas.
            Id = ShapeIdentifier = ShapeIdentifier + 1;
        }
        public int Id
        {
            get;
            internal set;
        }
        public string Name
        {
            get;
            internal set;
        }
        /// <summary>
        /// Reads the canvas bounds as an origin plus a size. For example, Left 10, Top 20, Right
        /// 110 and Bottom 70 give (10, 20, 100, 50).
        /// </summary>
        public System.Drawing.RectangleF Rectangle
        {
            get
            {
                float rcx = Left;
                float rcy = Top;
                float rcX = Right;
                float rcY = Bottom;
                float rcw = rcX - rcx;
                float rch = rcY - rcy;
                return new RectangleF(rcx, rcy, rcw, rch);
            }
            // Sets the canvas bounds and the group bounds to the same rectangle. After this call
            // the group coordinates match the canvas, and a frame shape created afterwards covers
            // it exactly.
            set
            {
                Left = value.Left;
                Top = value.Top;
                Right = value.Right;
                Bottom = value.Bottom;

                GroupLeft = value.Left;
                GroupTop = value.Top;
                GroupRight = value.Right;
                GroupBottom = value.Bottom;
            }
        }
        public RtfShapeCollection Shapes
        {
            get { return _shapes; }
        }
        /// <summary>
        /// Wraps the public drawing shape in an RtfShape owned by this canvas and appends it
        /// through the internal overload, so the frame shape is inserted first when the list is
        /// empty.
        /// </summary>
        public RtfShape AddShape(DrawingShape drawingShape)
        {
            RtfShape shape = new RtfShape(this, drawingShape);
            return AddShape(shape);
        }
        internal float Left
        {
            get { return _left; }
            set { _left = value; }
        }
        internal float Top
        {
            get { return _top; }
            set { _top = value; }
        }
        internal float Right
        {
            get { return _right; }
            set { _right = value; }
        }
        internal float Bottom
        {
            get { return _bottom; }
            set { _bottom = value; }
        }
        /// <summary>
        /// Derived from the bounds, so it is negative when Right lies left of Left. ToMetafile
        /// truncates it to an int for the metafile size.
        /// </summary>
        internal float Width
        {
            get { return _right - _left; }
        }
        internal float Height
        {
            get { return _bottom - _top; }
        }
        internal float GroupLeft
        {
            get { return _groupLeft; }
            set { _groupLeft = value; }
        }
        internal float GroupTop
        {
            get { return _groupTop; }
            set { _groupTop = value; }
        }
        internal float GroupRight
        {
            get { return _groupRight; }
            set { _groupRight = value; }
        }
        internal float GroupBottom
        {
            get { return _groupBottom; }
            set { _groupBottom = value; }
        }
        internal bool IsFlipHorizontal
        {
            get { return _flipHorizontal; }
            set { _flipHorizontal = value; }
        }
        internal bool IsFlipVertical
        {
            get { return _flipVertical; }
            set { _flipVertical = value; }
        }
        internal bool IsLockAspectRatio
        {
            get { return _lockAspectRatio; }
            set { _lockAspectRatio = value; }
        }
        internal float HorizontalPosition
        {
            get { return _posHorizontal; }
            set { _posHorizontal = value; }
        }
        internal RtfCanvasRelationEnum HorizontalPositionRelation
        {
            get { return _posRelHoriz; }
            set { _posRelHoriz = value; }
        }
        internal float VerticalPosition
        {
            get { return _posVertical; }
            set { _posVertical = value; }
        }
        internal RtfCanvasRelationEnum VerticalPositionRelation
        {
            get { return _posRelVert; }
            set { _posRelVert = value; }
        }
        internal bool IsAllowOverlap
        {
            get { return _allowOverlap; }
            set { _allowOverlap = value; }
        }
        internal bool IsBehindDocument
        {
            get { return _behindDocument; }
            set { _behindDocument = value; }
        }
        internal bool IsPseudoInline
        {
            get { return _pseudoInline; }
            set { _pseudoInline = value; }
        }
        internal bool IsLayoutInCell
        {
            get { return _layoutInCell; }
            set { _layoutInCell = value; }
        }
        internal bool IsLockPosition
        {
            get { return _lockPosition; }
            set { _lockPosition = value; }
        }
        internal bool IsLockRotation
        {
            get { return _lockRotation; }
            set { _lockRotation = value; }
        }
        internal RtfCanvasFlowEnum CanvasFlow
        {
            get { return _canvasFlow; }
            set { _canvasFlow = value; }
        }

        /// <summary>
        /// Renders lines, rectangles, ellipses and rounded rectangles into a new metafile sized
        /// Width by Height pixels. Text boxes and every type not listed in the switch, including
        /// picture frames, arcs and None-type polygons, are skipped. Shapes draw in their own
        /// coordinates, so parts beyond 0..Width and 0..Height fall outside the frame.
        /// </summary>
        public Metafile ToMetafile()
        {
            Metafile image = null;
            // Fractions are dropped; for example, a canvas 100.8 wide gives a 100-pixel frame.
            Rectangle rc = new Rectangle(0, 0, (int)Width, (int)Height);
            using (Bitmap emptybmp = new Bitmap(1, 1))
            {
                using (Graphics graphics = System.Drawing.Graphics.FromImage(emptybmp))
                {
                    // The metafile needs a reference device context. A 1x1 bitmap's Graphics
                    // supplies one, and the handle is released right after the metafile is
                    // created, before the bitmap and its Graphics are disposed.
                    IntPtr hdc = graphics.GetHdc();
                    image = new Metafile(hdc, rc, MetafileFrameUnit.Pixel);
                    graphics.ReleaseHdc(hdc);
                }
            }
            // Drawing goes through a Graphics on the metafile itself, in list order, so later
            // shapes paint over earlier ones.
            using (Graphics g = Graphics.FromImage(image))
            {
                try
                {
                    foreach (RtfShape shape in _shapes)
                    {
                        switch (shape.ShapeType)
                        {
                            case ShapeType.Line:
                                using (var p = new Pen(shape.LineColor, shape.LineWidth))
                                {
                                    g.DrawLine(p, shape.Left, shape.Top, shape.Right, shape.Bottom);
                                }
                                break;
                            case ShapeType.Rectangle:
                                if (shape.IsFilled)
                                {
                                    // FillOpacity is divided by 256 to get the alpha byte; for
                                    // example, 32768 gives alpha 128, half transparent. The fill
                                    // is painted before the outline, so the outline stays on top.
                                    byte alpha = (byte)(shape.FillOpacity / 256);
                                    Color c = shape.FillColor;
                                    c = Color.FromArgb(alpha, c.R, c.G, c.B);
                                    using (var brush = new SolidBrush(c))
                                    {
                                        g.FillRectangle(brush, shape.Left, shape.Top, shape.Right - shape.Left, shape.Bottom - shape.Top);
                                    }
                                }
                                if (shape.IsLine)
                                {
                                    using (var p = new Pen(shape.LineColor, shape.LineWidth))
                                    {
                                        g.DrawRectangle(p, shape.Left, shape.Top, shape.Right - shape.Left, shape.Bottom - shape.Top);
                                    }
                                }
                                break;
                            case ShapeType.Ellipse:
                                if (shape.IsFilled)
                                {
                                    byte alpha = (byte)(shape.FillOpacity / 256);
                                    Color c = shape.FillColor;
                                    c = Color.FromArgb(alpha, c.R, c.G, c.B);
                                    using (var brush = new SolidBrush(c))
                                    {
                                        g.FillEllipse(brush, shape.Left, shape.Top, shape.Right - shape.Left, shape.Bottom - shape.Top);
                                    }
                                }
                                if (shape.IsLine)
                                {
                                    using (var p = new Pen(shape.LineColor, shape.LineWidth))
                                    {
                                        g.DrawEllipse(p, shape.Left, shape.Top, shape.Right - shape.Left, shape.Bottom - shape.Top);
                                    }
                                }
                                break;
                            case ShapeType.RoundRectangle:
                                // Builds an eight-point octagon inset by AdjustValue from each
                                // corner, then runs a closed curve through it so the corners come
                                // out rounded. For example, bounds 0,0 to 100,50 with adjust 10
                                // give (10,0), (90,0), (100,10), (100,40), (90,50), (10,50),
                                // (0,40) and (0,10).
                                float adjust = shape.AdjustValue;
                                PointF[] points = new PointF[8];
                                points[0] = new PointF(shape.Left + adjust, shape.Top);
                                points[1] = new PointF(shape.Right - adjust, shape.Top);
                                points[2] = new PointF(shape.Right, shape.Top + adjust);
                                points[3] = new PointF(shape.Right, shape.Bottom - adjust);
                                points[4] = new PointF(shape.Right - adjust, shape.Bottom);
                                points[5] = new PointF(shape.Left + adjust, shape.Bottom);
                                points[6] = new PointF(shape.Left, shape.Bottom - adjust);
                                points[7] = new PointF(shape.Left, shape.Top + adjust);

                                System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath();
                                // AddClosedCurve fits a cardinal spline through all eight points
                                // and joins the last point back to the first, so no explicit
                                // closing segment is needed.
                                path.AddClosedCurve(points);

                                if (shape.IsFilled)
                                {
                                    byte alpha = (byte)(shape.FillOpacity / 256);
                                    Color c = shape.FillColor;
                                    c = Color.FromArgb(alpha, c.R, c.G, c.B);
                                    using (var brush = new SolidBrush(c))
                                    {
                                        g.FillPath(brush, path);
                                    }
                                }
                                if (shape.IsLine)
                                {
                                    using (var p = new Pen(shape.LineColor, shape.LineWidth))
                                    {
                                        g.DrawPath(p, path);
                                    }
                                }
                                break;
                            // Text boxes have no rendering here and leave the metafile unchanged.
                            case ShapeType.TextBox:
                                break;
                        }
                    }
                }
                catch (Exception)
                {

                }
            }

            // Returned even when a drawing call threw part way, in which case it holds only the
            // shapes drawn before that point.
            return image;
        }
        /// <summary>
        /// Creates an empty shape of the given type for this canvas and routes it through
        /// AddShape(RtfShape), so the frame rule applies.
        /// </summary>
        internal RtfShape AddShape(ShapeType type)
        {
            RtfShape shape = new RtfShape(this, type);
            return AddShape(shape);
        }
        /// <summary>
        /// Appends a shape. When the list is empty, it first inserts a PictureFrame spanning the
        /// current group bounds with fixed flags (no line, fill on, locked text), so the caller's
        /// shape lands at index 1 or later. Set the group bounds before the first add, because the
        /// frame copies them here; Write resyncs them before output.
        /// </summary>
        internal RtfShape AddShape(RtfShape shape)
        {
            if (_shapes.Count == 0)
            {
                RtfShape start_shape = new RtfShape(this, ShapeType.PictureFrame);
                start_shape.Left = GroupLeft;
                start_shape.Top = GroupTop;
                start_shape.Right = GroupRight;
                start_shape.Bottom = GroupBottom;
                start_shape.IsLockText = true;
                start_shape.IsShadow = true;
                start_shape.Is3D = true;
                start_shape.IsConsistOfLines = true;
                start_shape.IsFill = true;
                start_shape.IsNoFillHitTest = true;
                start_shape.IsLine = false;
                start_shape.IsPreferRelativeResize = false;
                _shapes.Add(start_shape);
            }
            // Text boxes and picture frames are stored without an outline, whatever the caller
            // set.
            if (shape.ShapeType == ShapeType.TextBox || shape.ShapeType == ShapeType.PictureFrame)
            {
                shape.IsLine = false;
            }
            _shapes.Add(shape);
            return shape;
        }
        /// <summary>
        /// Shorthand that creates or reuses a None-type shape fitted to the points.
        /// </summary>
        internal RtfShape GetPolyShape(PointF[] pts)
        {
            return GetPolyShape(null, pts);
        }
        /// <summary>
        /// Finds the bounding box of the points, widened by the given shape's rectangle when that
        /// is not empty, and returns a None-type shape already in the list with exactly that box,
        /// or appends one. For example, points (10,5), (30,20) and (15,40) give x 10, y 5, X 30 and
        /// Y 40, hence GeoRight 20 and GeoBottom 35.
        /// </summary>
        internal RtfShape GetPolyShape(RtfShape shape, PointF[] pts)
        {
            // -1 marks the minima as unset, so the first point always seeds x and y; the maxima
            // start at -1 and grow through plain comparison.
            float x = -1, y = -1, X = -1, Y = -1;
            // An empty rectangle on the passed shape contributes nothing, so only the points
            // define the box.
            if (shape != null && !shape.Rectangle.IsEmpty)
            {
                x = shape.Left;
                y = shape.Top;
                X = shape.Right;
                Y = shape.Bottom;
            }

            for (int i = 0; i < pts.Length; i++)
            {
                if (pts[i].X < x || x == -1)
                {
                    x = pts[i].X;
                }
                if (pts[i].X > X)
                {
                    X = pts[i].X;
                }
                if (pts[i].Y < y || y == -1)
                {
                    y = pts[i].Y;
                }
                if (pts[i].Y > Y)
                {
                    Y = pts[i].Y;
                }
            }
            // Reuse case: a None-type shape with the same box absorbs the caller's styling, and
            // that existing shape is returned instead of the passed one. The wider line width
            // wins, and colours, fill image and hyperlink are copied only when set (non-zero
            // alpha, non-null, non-empty), so unset values never overwrite existing ones.
            for (int i = 0; i < _shapes.Count; i++)
            {
                if (_shapes[i].ShapeType == ShapeType.None && _shapes[i].IsRectangleEqual(x, y, X, Y))
                {
                    if (shape != null)
                    {
                        _shapes[i].LineWidth = Math.Max(_shapes[i].LineWidth, shape.LineWidth);
                        Color c = shape.LineColor;
                        if (c.A > 0)
                        {
                            _shapes[i].LineColor = shape.LineColor;
                        }
                        if (shape.FillColor.A > 0)
                        {
                            _shapes[i].FillColor = shape.FillColor;
                        }
                        if (shape.FillImage != null)
                        {
                            _shapes[i].FillImage = shape.FillImage;
                        }
                        if (shape.Hyperlink.Length > 0)
                        {
                            _shapes[i].Hyperlink = shape.Hyperlink;
                        }
                    }
                    return _shapes[i];
                }
            }

            // With no match, a null shape becomes a new None shape, or else the caller's shape
            // itself is appended; either way it receives the box.
            if (shape == null)
            {
                shape = AddShape(ShapeType.None);
            }
            else
            {
                AddShape(shape);
            }
            shape.Left = x;
            shape.Top = y;
            shape.Right = X;
            shape.Bottom = Y;

            // The geometry size is the box width and height measured from its own corner, the same
            // space in which GetPoly expresses the vertices.
            shape.GeoBottom = Y - y;
            shape.GeoRight = X - x;
            // The same fixed path value is given to every polygon shape built here.
            shape.ShapePath = 4;
            return shape;
        }
        /// <summary>
        /// Converts a path whose entries are flagged as line or curve into vertices plus a segment
        /// code list. A curve entry consumes three points and a line entry one, so the index jumps
        /// by 3 or 1. For example, five entries with entry 1 a curve give the start code and one
        /// curve pair at i=1, after which i reaches 4 and the loop stops.
        /// </summary>
        internal void AddPolyShape(RtfShape shape, RtfPolyPath[] polyPath, bool closed)
        {
            // An empty path adds nothing and leaves the shape list unchanged.
            if (polyPath.Length == 0)
            {
                return;
            }
            int count = 0;
            PointF[] pts = new PointF[polyPath.Length];
            for (int i = 0; i < pts.Length; i++)
            {
                if (i > 0 && polyPath[i].Curve)
                {
                    count++;
                }
                pts[i] = new PointF(polyPath[i].X, polyPath[i].Y);
            }
            // The box and the target shape are settled first, because GetPoly makes the vertices
            // relative to that shape's Left and Top.
            shape = GetPolyShape(shape, pts);
            // Segment list layout: one leading code, a two-code pair per segment, a trailing code,
            // an extra code only when the path is closed, and a final end code.
            List<int> segments = new List<int>();
            segments.Add(0x4000);
            for (int i = 1; i < pts.Length - 1; )
            {
                if (polyPath[i].Curve)
                {
                    segments.Add(0xAD00);
                    segments.Add(0x2001);
                    i += 3;
                }
                else
                {
                    segments.Add(0xAC00);
                    segments.Add(0x0001);
                    i++;
                }
            }
            segments.Add(0xAC00);
            if (closed)
            {
                segments.Add(0x6001);
            }
            segments.Add(0x8000);
            GetPoly(shape, pts, segments.ToArray());
        }
        private RtfShape GetPoly(PointF[] pts, int[] segments)
        {
            return GetPoly(null, pts, segments);
        }
        /// <summary>
        /// Stores the vertices relative to the shape's top-left, in twentieths rounded to integers.
        /// For example, point (30,20) in a shape whose Left is 10 and Top is 5 becomes (400, 300).
        /// </summary>
        private RtfShape GetPoly(RtfShape shape, PointF[] pts, int[] segments)
        {
            shape = GetPolyShape(shape, pts);
            int[,] points = new int[pts.Length, 2];
            for (int i = 0; i < pts.Length; i++)
            {
                points[i, 0] = (int)Math.Round((pts[i].X - shape.Left) * 20F);
                points[i, 1] = (int)Math.Round((pts[i].Y - shape.Top) * 20F);
            }
            shape.Verticies = points;
            shape.SegmentInfo = segments;
            return shape;
        }
        /// <summary>
        /// Builds a uniform segment list in which every segment is a line or, when curve is set,
        /// every three points after the first form one curve segment. For example, 4 points give 3
        /// line segments or 1 curve segment, and 7 points give 6 or 2.
        /// </summary>
        private RtfShape GetPoly(PointF[] pts, bool closed, bool curve)
        {
            int count = Math.Abs(curve ? (pts.Length - 1) / 3 : pts.Length - 1);
            List<int> segments = new List<int>();
            segments.Add(0x4000);
            for (int i = 0; i < count; i++)
            {
                segments.Add(curve ? (int)0xAD00 : 0xAC00);
                segments.Add(curve ? 0x2001 : 0x0001);
            }
            segments.Add(0xAC00);
            if (closed)
            {
                segments.Add(0x6001);
            }
            segments.Add(0x8000);
            return GetPoly(pts, segments.ToArray());
        }
        /// <summary>
        /// Open polyline: the same segment list as a polygon, but without the closing code.
        /// </summary>
        internal RtfShape GetPolyline(PointF[] pts)
        {
            return GetPoly(pts, false, false);
        }
        /// <summary>
        /// Polygon: line segments plus the closing code, so the last point joins back to the first.
        /// </summary>
        internal RtfShape GetPolygon(PointF[] pts)
        {
            return GetPoly(pts, true, false);
        }
        /// <summary>
        /// Treats the curve as closed only when its first and last points are exactly equal; the
        /// array must hold at least one point.
        /// </summary>
        internal RtfShape GetCurve(PointF[] pts)
        {
            bool closed = pts[0].X == pts[pts.Length - 1].X && pts[0].Y == pts[pts.Length - 1].Y;
            return GetPoly(pts, closed, true);
        }
        /// <summary>
        /// Approximates a pie slice on the ellipse inscribed in rc, using the centre, a run of arc
        /// points every 6 degrees from the start angle to the end angle, and the centre again, then
        /// closing the path. Angles arrive in degrees and are converted to radians; for example, 90
        /// becomes about 1.5708.
        /// </summary>
        internal RtfShape GetPie(RectangleF rc, float startAngle, float sweepAngle, bool clockwise)
        {
            float cx = (rc.Left + rc.Right) / 2;
            float cy = (rc.Top + rc.Bottom) / 2;
            float xr = rc.Width / 2;
            float yr = rc.Height / 2;
            startAngle = (float)(startAngle / 180 * Math.PI);
            sweepAngle = (float)(sweepAngle / 180 * Math.PI);
            float endAngle = startAngle + sweepAngle;
            // A negative sweep is turned into an ascending range by swapping the ends, so the loop
            // below always walks upward.
            if (endAngle < startAngle)
            {
                float a = startAngle;
                startAngle = endAngle;
                endAngle = a;
            }
            // Counter-clockwise mirrors each point's y offset about the centre.
            float dy = clockwise ? 1 : -1;
            List<PointF> points = new List<PointF>();
            points.Add(new PointF(cx, cy));
            List<int> segments = new List<int>();
            segments.Add(0x4000);

            segments.Add(0xAC00);
            segments.Add(0x0001);
            // index counts the arc points. Every third one (0, 3, 6, ...) adds a curve pair to the
            // segment list, matching the three-point steps used for curves.
            int index = 0;
            bool loop = false;
            float angle = startAngle;
            while (!loop)
            {
                // Once the angle passes the end, it is clamped to the end angle, so the last arc
                // point sits exactly on it, and the loop stops after adding that point.
                if (angle > endAngle)
                {
                    angle = endAngle;
                    loop = true;
                }
                points.Add(new PointF(cx + (float)(xr * Math.Cos(angle)), cy + (float)(yr * Math.Sin(angle) * dy)));
                if (index % 3 == 0)
                {
                    segments.Add(0xAD00);
                    segments.Add(0x2001);
                }
                index++;
                // A step of 6 degrees, expressed in radians.
                angle += 6 * 3.14159265F / 180;
            }

            // The last pair the loop added is rewritten as a line pair; the path then returns to
            // the centre and is closed.
            segments[segments.Count - 2] = 0xAC00;
            segments[segments.Count - 1] = 0x0001;
            points.Add(new PointF(cx, cy));
            segments.Add(0xAC00);
            segments.Add(0x6001);
            segments.Add(0x8000);

            PointF[] pts = points.ToArray();
            int[] sgs = segments.ToArray();
            return GetPoly(pts, sgs);
        }
        /// <summary>
        /// Represents an arc only by the box spanned by its start and end points on the inscribed
        /// ellipse, plus flip flags for its direction. For example, rc (0,0,100,100), start 0,
        /// sweep 90 and clockwise give start (100,50), end (50,100) and the box 50,50 to 100,100.
        /// </summary>
        internal RtfShape GetArc(RectangleF rc, float startAngle, float sweepAngle, bool clockwise)
        {
            float cx = (rc.Left + rc.Right) / 2;
            float cy = (rc.Top + rc.Bottom) / 2;
            float xr = rc.Width / 2;
            float yr = rc.Height / 2;
            startAngle = (float)(startAngle / 180 * Math.PI);
            sweepAngle = (float)(sweepAngle / 180 * Math.PI);
            float endAngle = startAngle + sweepAngle;
            if (endAngle < startAngle)
            {
                float a = startAngle;
                startAngle = endAngle;
                endAngle = a;
            }
            float dy = clockwise ? 1 : -1;
            PointF ptStart = new PointF(cx + (float)(xr * Math.Cos(startAngle)), cy + (float)(yr * Math.Sin(startAngle) * dy));
            PointF ptEnd = new PointF(cx + (float)(xr * Math.Cos(endAngle)), cy + (float)(yr * Math.Sin(endAngle) * dy));
            float left = Math.Min(ptStart.X, ptEnd.X);
            float top = Math.Min(ptStart.Y, ptEnd.Y);
            float right = Math.Max(ptStart.X, ptEnd.X);
            float bottom = Math.Max(ptStart.Y, ptEnd.Y);
            bool verticalFlip = ptEnd.Y < ptStart.Y;
            bool horizontalFlip = ptEnd.X < ptStart.X;
            // An existing Arc shape with the same box and flags is returned instead of a second
            // one being added.
            for (int i = 0; i < _shapes.Count; i++)
            {
                RtfShape pr = _shapes[i];
                if (pr.ShapeType == ShapeType.Arc && pr.IsRectangleEqual(left, top, right, bottom) &&
                    pr.IsFlipHorizontal == verticalFlip && pr.IsFlipVertical == horizontalFlip)
                {
                    return pr;
                }
            }
            RtfShape nr = AddShape(ShapeType.Arc);
            nr.Rectangle = new RectangleF(left, top, right - left, bottom - top);
            nr.IsFlipHorizontal = verticalFlip;
            nr.IsFlipVertical = horizontalFlip;
            return nr;
        }
        /// <summary>
        /// Stores a line as its normalized bounding box plus flip flags for its direction. For
        /// example, (50,10) to (20,40) gives the box (20,10,30,30) with the horizontal flip set and
        /// the vertical flip clear. A line with the same box and direction already in the list is
        /// returned instead.
        /// </summary>
        internal RtfShape GetLine(float x1, float y1, float x2, float y2)
        {
            RtfShape line;
            RectangleF rc = new RectangleF(Math.Min(x1, x2), Math.Min(y1, y2),
                Math.Abs(x2 - x1), Math.Abs(y2 - y1));
            bool horizontalFlip = x1 > x2;
            bool verticalFlip = y1 > y2;
            for (int i = 0; i < _shapes.Count; i++)
            {
                line = _shapes[i];
                if (line.ShapeType == ShapeType.Line && line.IsRectangleEqual(rc)
                    && line.IsFlipHorizontal == horizontalFlip && line.IsFlipVertical == verticalFlip)
                {
                    return line;
                }
            }
            line = AddShape(ShapeType.Line);
            line.IsFlipHorizontal = horizontalFlip;
            line.IsFlipVertical = verticalFlip;
            line.Rectangle = rc;
            return line;
        }
        /// <summary>
        /// Returns an existing rectangle with the same bounds, so drawing the same rectangle twice
        /// yields one shape; styling is left to the caller.
        /// </summary>
        internal RtfShape GetRectangle(RectangleF rc)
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
        /// <summary>
        /// A match is found by bounds alone and returned as it is, keeping its own AdjustValue;
        /// only a newly added shape takes the adjust argument.
        /// </summary>
        internal RtfShape GetRoundRectangle(RectangleF rc, float adjust)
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
        /// <summary>
        /// Ellipses are matched by their bounding rectangle, like rectangles.
        /// </summary>
        internal RtfShape GetEllipse(RectangleF rc)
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
        /// <summary>
        /// Text boxes are matched by bounds; a new one has its outline cleared by AddShape.
        /// </summary>
        internal RtfShape GetText(RectangleF rc)
        {
            RtfShape shape;
            for (int i = 0; i < _shapes.Count; i++)
            {
                shape = _shapes[i];
                if (shape.ShapeType == ShapeType.TextBox && shape.IsRectangleEqual(rc))
                {
                    return shape;
                }
            }
            shape = AddShape(ShapeType.TextBox);
            shape.Rectangle = rc;
            return shape;
        }

        /// <summary>
        /// Only picture frames that already hold a Picture count as matches. Picture frames with no
        /// Picture are never reused here, and a new frame is appended instead.
        /// </summary>
        internal RtfShape GetImage(RectangleF rc)
        {
            RtfShape shape;
            for (int i = 0; i < _shapes.Count; i++)
            {
                shape = _shapes[i];
                if (shape.ShapeType == ShapeType.PictureFrame && shape.Picture != null && shape.IsRectangleEqual(rc))
                {
                    return shape;
                }
            }
            shape = AddShape(ShapeType.PictureFrame);
            shape.Rectangle = rc;
            return shape;
        }
        /// <summary>
        /// Maps a relation to its RTF control word, shpby* for vertical and shpbx* for horizontal;
        /// any other enum value yields an empty name.
        /// </summary>
        private string GetRelationName(RtfCanvasRelationEnum relation, bool vertical)
        {
            switch (relation)
            {
                case RtfCanvasRelationEnum.Margin:
                    return vertical ? "shpbymargin" : "shpbxmargin";
                case RtfCanvasRelationEnum.Page:
                    return vertical ? "shpbypage" : "shpbxpage";
                case RtfCanvasRelationEnum.Para:
                    return vertical ? "shpbypara" : "shpbxpara";
                case RtfCanvasRelationEnum.Column:
                    return vertical ? "shpbycolumn" : "shpbxcolumn";
            }
            return "";
        }
        /// <summary>
        /// Inverse of GetRelationName. It returns true for the eight relation control words,
        /// setting the relation and the axis. For anything else it returns false, leaving Para and
        /// horizontal in the out values.
        /// </summary>
        private bool ReadRelation(string name, out RtfCanvasRelationEnum relation, out bool vertical)
        {
            relation = RtfCanvasRelationEnum.Para;
            vertical = false;
            switch (name)
            {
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
            return false;
        }
        /// <summary>
        /// Consumes RTF elements until the group enclosing this canvas closes, using the depth
        /// recorded on entry to detect that point. Property groups are collected into one parameter
        /// collection that is applied only at the end, and nested shp groups become shapes.
        /// </summary>
        internal override void Read(RtfReader reader)
        {
            int depth = reader.Depth;
            RtfParamCollection canvasParameters = new RtfParamCollection(this);
            while (reader.Read())
            {
                switch (reader.ElementType)
                {
                    case RtfElementType.TextAttribute:
                        break;
                    case RtfElementType.NameAttribure:
                        switch (reader.Name)
                        {
                            case "shpinst":
                                break;
                            case "noproof":
                                _proof = false;
                                break;
                            case "sp":
                                // Every sp group adds to the same collection; its values are
                                // applied together through Parameters when the group closes.
                                canvasParameters.Read(reader);
                                break;
                            case "shp":
                                // Nested shapes are added straight to the collection rather than
                                // through AddShape, so no frame shape is inserted and their line
                                // flags stay as read; empty ones are dropped.
                                RtfShape shape = new RtfShape(this);
                                shape.Read(reader);
                                if (!shape.IsEmpty)
                                {
                                    Shapes.Add(shape);
                                }
                                break;
                            default:
                                RtfCanvasRelationEnum relation;
                                bool vertical;
                                if (ReadRelation(reader.Name, out relation, out vertical))
                                {
                                    if (vertical)
                                    {
                                        VerticalPositionRelation = relation;
                                    }
                                    else
                                    {
                                        HorizontalPositionRelation = relation;
                                    }
                                }
                                else
                                {
                                    // Keywords that are neither known here nor a relation are
                                    // passed to RtfInnerDocument.RtfFormat.
                                    RtfInnerDocument.RtfFormat(reader);
                                }
                                break;
                        }
                        break;
                    case RtfElementType.NumberAttribure:
                        RtfNumberElement number = (RtfNumberElement)reader.Element;
                        switch (reader.Name)
                        {
                            case "shpfhdr":
                                break;
                            case "shplid":
                                Id = number.Number;
                                break;
                            // Bounds arrive in twips, and dividing by 20 gives points; for
                            // example, 1440 becomes 72.
                            case "shpleft":
                                Left = number.Number / 20F;
                                break;
                            case "shptop":
                                Top = number.Number / 20F;
                                break;
                            case "shpright":
                                Right = number.Number / 20F;
                                break;
                            case "shpbottom":
                                Bottom = number.Number / 20F;
                                break;
                            // The raw wrap number is cast straight to the enum; a later shpwrk of
                            // 1 overrides it with InText.
                            case "shpwr":
                                CanvasFlow = (RtfCanvasFlowEnum)number.Number;
                                break;
                            case "shpwrk":
                                if (number.Number == 1)
                                {
                                    CanvasFlow = RtfCanvasFlowEnum.InText;
                                }
                                break;
                            case "shpfblwtxt":
                                IsBehindDocument = number.Number == 1;
                                break;
                            default:
                                RtfInnerDocument.RtfFormat(reader);
                                break;
                        }
                        break;
                    case RtfElementType.NewLine:
                        break;
                    case RtfElementType.SpecificGroup:
                        break;
                    case RtfElementType.OrdinaryGroup:
                        RtfGroupElement group = (RtfGroupElement)reader.Element;
                        // The group closing at a shallower depth than on entry marks the end of
                        // this canvas, and only then are the collected parameters applied. If the
                        // input runs out first, the loop ends and they are not applied.
                        if (depth > reader.Depth && group.Clossed)
                        {
                            Parameters = canvasParameters;
                            return;
                        }
                        break;
                    default:
                        RtfInnerDocument.RtfFormat(reader);
                        break;
                }
            }
        }
        /// <summary>
        /// Emits the canvas as a shpgrp group containing a shpinst destination: bounds, anchoring
        /// relations, wrap, behind-text flag, lock anchor, Id, then the sp parameters and the
        /// shapes. At least one shape must exist, because index 0 is accessed before the shapes are
        /// written.
        /// </summary>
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
            // InText has no shpwr number of its own, so it is written as Default with shpwrk 1;
            // every other flow writes its own number with shpwrk 0.
            writer.WriteNumber("shpwr", (int)(CanvasFlow == RtfCanvasFlowEnum.InText ? RtfCanvasFlowEnum.Default : CanvasFlow));
            writer.WriteNumber("shpwrk", CanvasFlow == RtfCanvasFlowEnum.InText ? 1 : 0);
            writer.WriteNumber("shpfblwtxt", IsBehindDocument ? 1 : 0);
            writer.WriteName("shplockanchor");
            writer.WriteNumber("shplid", Id);
            Parameters.Write(writer);

            // The first shape is treated as the group frame and resized to the current group
            // bounds just before writing, so group changes made after AddShape still reach the
            // output.
            _shapes[0].Left = GroupLeft;
            _shapes[0].Top = GroupTop;
            _shapes[0].Right = GroupRight;
            _shapes[0].Bottom = GroupBottom;

            // Shapes are numbered consecutively after the canvas; for example, Id 1025 with three
            // shapes gives 1026, 1027 and 1028. This must happen before the shapes write
            // themselves.
            int baseId = Id;
            for (int i = 0; i < _shapes.Count; i++)
            {
                _shapes[i].Id = ++baseId;
            }
            _shapes.Write(writer);
            // Two end groups: the first closes the shpinst destination opened by
            // WriteStartSpecificGroup, and the second closes the outer shpgrp group.
            writer.WriteEndGroup();
            writer.WriteEndGroup();
        }
        /// <summary>
        /// XML reading and writing do nothing for a canvas.
        /// </summary>
        internal override void Read(XmlReader reader)
        {
        }
        internal override void Write(XmlWriter writer)
        {
        }
        /// <summary>
        /// Empty until at least one shape exists. Shapes added through AddShape bring the frame
        /// shape with them, so one real shape makes the count two.
        /// </summary>
        public override bool IsEmpty
        {
            get
            {
                return _shapes == null || _shapes.Count == 0;
            }
        }
        /// <summary>
        /// Debug text made of the name, the shape count and, for merged fields, the MERGEFORMAT
        /// switch; for example, a merged canvas named Canvas1 with 3 shapes gives Canvas1,N=3 SHAPE
        /// \\* MERGEFORMAT.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(Name);
            sb.AppendFormat(",N={0}", Shapes.Count);
            if (Merged)
                sb.Append(" SHAPE \\\\* MERGEFORMAT");
            return sb.ToString();
        }
        /// <summary>
        /// Clears the shapes after the base reset, so the next AddShape inserts a fresh frame
        /// shape; bounds and flags keep their values.
        /// </summary>
        internal override void Reset()
        {
            base.Reset();
            _shapes.Clear();
        }
        /// <summary>
        /// Lets every shape prepare against the document; what that involves is up to each shape.
        /// </summary>
        internal override void BeforeWrite(C1RtfDocument document)
        {
            foreach (RtfShape shape in _shapes)
            {
                shape.BeforeWrite(document);
            }
        }
        /// <summary>
        /// The getter builds a fresh collection of the sp property names from the current state on
        /// every call, with dgmt fixed at 0, and Write writes it out.
        /// </summary>
        private RtfParamCollection Parameters
        {
            get
            {
                RtfParamCollection parameters = new RtfParamCollection(this);
                parameters["groupLeft"] = GroupLeft;
                parameters["groupTop"] = GroupTop;
                parameters["groupRight"] = GroupRight;
                parameters["groupBottom"] = GroupBottom;
                parameters["fFlipH"] = IsFlipHorizontal;
                parameters["fFlipV"] = IsFlipVertical;
                parameters["fLockRotation"] = IsLockRotation;
                parameters["fLockAspectRatio"] = IsLockAspectRatio;
                parameters["fLockPosition"] = IsLockPosition;
                parameters["posh"] = HorizontalPosition;
                parameters["posrelh"] = HorizontalPositionRelation;
                parameters["posv"] = VerticalPosition;
                parameters["posrelv"] = VerticalPositionRelation;
                parameters["fLayoutInCell"] = IsLayoutInCell;
                parameters["fAllowOverlap"] = IsAllowOverlap;
                parameters["fBehindDocument"] = IsBehindDocument;
                parameters["dgmt"] = 0;
                parameters["fPseudoInline"] = IsPseudoInline;
                return parameters;
            }
            set
            {
                // A null or empty collection leaves every property untouched. Otherwise only the
                // keys present are applied, so missing keys keep their current values or the field
                // defaults.
                if (value == null || value.IsEmpty)
                {
                    return;
                }
                if (value.Contains("groupLeft"))
                {
                    // Group and position values are read as whole twips and converted to points;
                    // for example, 2880 becomes 144.
                    GroupLeft = Convert.ToInt32(value["groupLeft"]) / 20F;
                }
                if (value.Contains("groupTop"))
                {
                    GroupTop = Convert.ToInt32(value["groupTop"]) / 20F;
                }
                if (value.Contains("groupRight"))
                {
                    GroupRight = Convert.ToInt32(value["groupRight"]) / 20F;
                }
                if (value.Contains("groupBottom"))
                {
                    GroupBottom = Convert.ToInt32(value["groupBottom"]) / 20F;
                }
                if (value.Contains("fFlipH"))
                {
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
                    HorizontalPosition = Convert.ToInt32(value["posh"]) / 20F;
                }
                if (value.Contains("posrelh"))
                {
                    HorizontalPositionRelation = (RtfCanvasRelationEnum)value["posrelh"];
                }
                if (value.Contains("posv"))
                {
                    VerticalPosition = Convert.ToInt32(value["posv"]) / 20F;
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
    }
}
