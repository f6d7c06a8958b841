/*
 * Mirrors XAML geometries (groups, ellipses, rectangles, lines and paths) as plain data objects
 * and turns them back into Direct2D geometries for drawing and hit testing. Each ConvertFrom
 * ignores its own instance: it type-checks the XAML geometry, returns null on a mismatch, and
 * otherwise builds a new object holding copies of the needed values. Each ConvertTo takes a
 * Direct2D factory, a position and two offsets, and places the shape so that its anchor lands at
 * position minus offset. Paths convert figures and then segments, and groups hand each child to
 * C1Util, which picks the conversion for that child's type.
 */
using System.Collections.Generic;
using Windows.Foundation;
using Windows.UI.Xaml.Media;

namespace C1.Xaml.Maps
{
    /// <summary>
    /// Common base carrying the source geometry's Bounds, so callers can hold any converted shape
    /// through one type.
    /// </summary>
    internal class C1Geometry
    {
        public Rect Bounds{ get; set;}
    }

    internal class C1GeometryGroup : C1Geometry
    {
        /// <summary>
        /// Filled by ConvertFrom with one entry per XAML child, in the same order; ConvertTo reads
        /// it without a null check, so it must be set before ConvertTo is called.
        /// </summary>
        public List<C1Geometry> Children;
        public C1GeometryGroup ConvertFrom(Geometry geometry)
        {
            GeometryGroup geometryGroup = geometry as GeometryGroup;
            if (geometryGroup == null)
            {
                return null;
            }
            var g = new C1GeometryGroup();
            // A freshly constructed group has no list yet, so this branch always runs and also
            // copies the source bounds.
            if (g.Children == null)
            {
                g.Children = new List<C1Geometry>();
                g.Bounds = geometry.Bounds;
            }
            // Every child result is added as returned, keeping the count and order of the source
            // group.
            foreach (Geometry item in geometryGroup.Children)
            {
                var child = C1Util.ConvertGeometryFrom(item);
                g.Children.Add(child);
            }
            return g;
        }

        /// <summary>
        /// Converts every child with the same position and offsets, so all children share one
        /// placement, then combines them in one Direct2D group using the Winding (nonzero) fill
        /// rule.
        /// </summary>
        public C1.Util.DX.Direct2D.GeometryGroup ConvertTo(C1.Util.DX.Direct2D.Factory2 factory, Point position, double offsetX, double offsetY)
        {
            C1.Util.DX.Direct2D.Geometry[] childs = new C1.Util.DX.Direct2D.Geometry[Children.Count];
            // Index into childs; it advances once per child, so the array is exactly full when the
            // loop ends.
            int are = 0;
            foreach (var geo in Children)
            {
                var c = C1Util.ConvertGeometryTo(factory, geo, position, offsetX, offsetY);
                childs[are] = c;
                are++;
            }
            var geoGroup = C1.Util.DX.Direct2D.GeometryGroup.Create(factory, C1.Util.DX.Direct2D.FillMode.Winding, childs);
            // The group keeps its own references to the child geometries.
            for (int i = 0; i < childs.Length; i++)
            {
                C1.Util.DX.DXUtil.Dispose(ref childs[i]);
            }
            return geoGroup;
        }
    }

    internal class C1EllipseGeometry: C1Geometry
    {
        public Point Center{ get; set;}
        public double RadiusX{ get; set;}
        public double RadiusY{ get; set;}

        /// <summary>
        /// Copies center, radii and bounds; any other geometry type gives null.
        /// </summary>
        public C1EllipseGeometry ConvertFrom(Geometry geometry)
        {
            EllipseGeometry ellipseGeometry = geometry as EllipseGeometry;
            if (ellipseGeometry == null)
            {
                return null;
            }
            var e = new C1EllipseGeometry
            {
                Center = ellipseGeometry.Center,
                RadiusX = ellipseGeometry.RadiusX,
                RadiusY = ellipseGeometry.RadiusY,
                Bounds = ellipseGeometry.Bounds
            };
            return e;
        }

        /// <summary>
        /// The ellipse is centered at position minus offset rather than at the stored Center; for
        /// example position (100, 50) with offsets (10, 5) gives a center of (90, 45). Radii are
        /// narrowed to float.
        /// </summary>
        public C1.Util.DX.Direct2D.EllipseGeometry ConvertTo(C1.Util.DX.Direct2D.Factory2 factory, Point position, double offsetX, double offsetY)
        {
            C1.Util.DX.Direct2D.Ellipse ellipse = new C1.Util.DX.Direct2D.Ellipse(new C1.Util.DX.Point2F((float)(position.X - offsetX), (float)(position.Y - offsetY)),
                (float)this.RadiusX, (float)this.RadiusY);
            C1.Util.DX.Direct2D.EllipseGeometry ellipseGeometry = C1.Util.DX.Direct2D.EllipseGeometry.Create(factory, ellipse);
            return ellipseGeometry;
        }
    }
    internal class C1RectangleGeometry : C1Geometry
    {
        public Rect Rect{ get; set;}

        public C1RectangleGeometry ConvertFrom(Geometry geometry)
        {          
            // Both start empty; each accepted branch below overwrites them before use.
            Rect rect =  new Rect();
            Rect bonds = new Rect();
            if (geometry is RectangleGeometry)
            {
                RectangleGeometry r = geometry as RectangleGeometry;
                rect = r.Rect;
                bonds = r.Bounds;
            }
            else if (geometry is LineGeometry)
            {
                // A line is kept as its bounding box, used for both the rectangle and the bounds,
                // so a horizontal line yields a rectangle of zero height.
                LineGeometry r = geometry as LineGeometry;
                rect = r.Bounds;
                bonds = r.Bounds;
            }
            else
            {
                return null;
            }

            var e = new C1RectangleGeometry
            {
                Rect = rect,
                Bounds = bonds
            };
            return e;
        }

        /// <summary>
        /// Only Width and Height of the stored Rect are used; its corner is replaced by position
        /// minus offset. With position (200, 120), offsets (50, 20) and a 30 by 10 rect, the
        /// rectangle is built from (150, 100) and the size 30 by 10.
        /// </summary>
        public C1.Util.DX.Direct2D.RectangleGeometry ConvertTo(C1.Util.DX.Direct2D.Factory2 factory, Point position, double offsetX, double offsetY)
        {
            C1.Util.DX.Direct2D.RectangleGeometry convertedGeo = C1.Util.DX.Direct2D.RectangleGeometry.Create(factory,
                new C1.Util.DX.RectF((float)(position.X - offsetX), (float)(position.Y - offsetY), (float)this.Rect.Width, (float)this.Rect.Height));
            return convertedGeo;
        }
    }

    internal class C1PathGeometry : C1Geometry
    {
        /// <summary>
        /// One entry per XAML figure, in source order; ConvertTo enumerates it without a null
        /// check.
        /// </summary>
        public List<C1PathFigure> Figures {get; set;}
    
        public C1PathGeometry ConvertFrom(Geometry geometry)
        {
            PathGeometry pass = geometry as PathGeometry;
            if (pass == null)
            {
                return null;
            }
            var c1pg = new C1PathGeometry();
            c1pg.Bounds = pass.Bounds;

            // A new object has no figure list, so this branch always runs; the same holds for each
            // new figure's Segments below.
            if (c1pg.Figures == null)
            {
                c1pg.Figures = new List<C1PathFigure>();
                foreach (PathFigure figure in pass.Figures)
                {
                    C1PathFigure c1figure = new C1PathFigure
                    {
                        StartPoint = figure.StartPoint,
                        IsClosed = figure.IsClosed,
                        IsFilled = figure.IsFilled
                    };

                    if (c1figure.Segments == null)
                    {
                        c1figure.Segments = new List<C1PathSegment>();
                        // Segments are dispatched by runtime type, and each converter returns a
                        // new object of its own type.
                        foreach (PathSegment segment in figure.Segments)
                        {
                            C1PathSegment c1segment = null;
                            if (segment is LineSegment)
                            {
                                var l = new C1LineSegment();
                                c1segment = l.ConverFrom(segment);
                            }
                            else if (segment is ArcSegment)
                            {
                                var a = new C1ArcSegment();
                                c1segment = a.ConvertFrom(segment);
                            }
                            else if (segment is QuadraticBezierSegment)
                            {
                                var q = new C1QuadraticBezierSegment();
                                c1segment = q.ConvertFrom(segment);
                            }
                            else if (segment is BezierSegment)
                            {
                                var b = new C1BezierSegment();
                                c1segment = b.ConvertFrom(segment);
                            }

                            // Segment types with no branch above, such as poly segments, leave
                            // c1segment null and are dropped, so a figure can hold fewer segments
                            // than its source.
                            if (c1segment != null)
                            {
                                c1figure.Segments.Add(c1segment);
                            }
                        }
                    }
                    c1pg.Figures.Add(c1figure);
                }
            }
            return c1pg;
        }

        /// <summary>
        /// Builds the Direct2D path through a geometry sink; if Open returns null, the path is
        /// returned with no figures.
        /// </summary>
        public C1.Util.DX.Direct2D.PathGeometry ConvertTo(C1.Util.DX.Direct2D.Factory2 factory, Point position, double offsetX, double offsetY)
        {
            C1.Util.DX.Direct2D.PathGeometry converted = C1.Util.DX.Direct2D.PathGeometry.Create(factory);
            C1.Util.DX.Direct2D.GeometrySinkNative sink = converted.Open();
            if(sink != null)
            {
                sink.SetFillMode(C1.Util.DX.Direct2D.FillMode.Winding);

                foreach (var figure in Figures)
                {
                    // Every figure starts at position minus offset, not at its own StartPoint, and
                    // is always begun Filled.
                    sink.BeginFigure(new C1.Util.DX.Point2F((float)(position.X - offsetX), (float)(position.Y - offsetY)), C1.Util.DX.Direct2D.FigureBegin.Filled);
                    // Segment points are shifted by this offset so they keep their distance from
                    // StartPoint: x becomes x - StartPoint.X + position.X - offsetX. For
                    // StartPoint (10, 10), position (100, 100) and offsets (20, 20), the figure
                    // begins at (80, 80), offset.X is -70, and a line to (30, 10) becomes (100,
                    // 80).
                    Point offset = new Point { X = offsetX - (position.X - figure.StartPoint.X), Y = offsetY - (position.Y - figure.StartPoint.Y) };
                    foreach (var segment in figure.Segments)
                    {
                        if (segment is C1ArcSegment)
                        {
                            var s = (segment as C1ArcSegment).ConvertTo(offset.X, offset.Y);
                            sink.AddArc(s);
                        }
                        else if (segment is C1BezierSegment)
                        {
                            var s = (segment as C1BezierSegment).ConvertTo(offset.X, offset.Y);
                            sink.AddBezier(s);
                        }
                        else if (segment is C1LineSegment)
                        {
                            var s = (segment as C1LineSegment).ConvertTo(offset.X, offset.Y);
                            sink.AddLine(s);
                        }
                        else if (segment is C1QuadraticBezierSegment)
                        {
                            var s = (segment as C1QuadraticBezierSegment).ConvertTo(offset.X, offset.Y);
                            sink.AddQuadraticBezier(s);
                        }
                    }
                    // Every figure is ended Closed, whatever its IsClosed value.
                    sink.EndFigure(C1.Util.DX.Direct2D.FigureEnd.Closed);
                }
                // The sink must be closed before the path is used; it is then released while the
                // path itself goes back to the caller.
                sink.Close();
                C1.Util.DX.DXUtil.Dispose(ref sink);
            }
            return converted;
        }
    }

    /// <summary>
    /// Plain copy of a XAML figure; C1PathGeometry.ConvertTo reads StartPoint and Segments.
    /// </summary>
    internal class C1PathFigure
    {
        public bool IsClosed { get; set; }
        public bool IsFilled { get; set; }
        public Point StartPoint { get; set; }
        public List<C1PathSegment> Segments { get; set; }
    }

    /// <summary>
    /// Empty base so one list can hold every segment kind; C1PathGeometry.ConvertTo tells them
    /// apart by runtime type.
    /// </summary>
    internal class C1PathSegment
    {
    }

    internal class C1LineSegment : C1PathSegment
    {
        public Point Point { get; set; }

        public C1PathSegment ConverFrom(PathSegment segment)
        {
            LineSegment line = segment as LineSegment;
            if (line == null)
            {
                return null;
            }
            var c1line = new C1LineSegment();
            c1line.Point = line.Point;
            return c1line;
        }

        /// <summary>
        /// Returns the end point moved by the given delta; C1PathGeometry passes a delta that folds
        /// in the figure's start point and placement.
        /// </summary>
        public C1.Util.DX.Point2F ConvertTo(double deltaX, double deltaY)
        {
            C1.Util.DX.Point2F point;
            point = new C1.Util.DX.Point2F((float)(this.Point.X - deltaX), (float)(this.Point.Y - deltaY));
            return point;
        }
    }

    internal class C1QuadraticBezierSegment : C1PathSegment
    {
        public Point Point1 { get; set; }
        public Point Point2 { get; set; }

        public C1PathSegment ConvertFrom(PathSegment segment)
        {
            QuadraticBezierSegment quadraticBezierSegment = segment as QuadraticBezierSegment;
            if (quadraticBezierSegment == null)
            {
                return null;
            }
            var c1QuadraticBezier = new C1QuadraticBezierSegment();
            c1QuadraticBezier.Point1 = quadraticBezierSegment.Point1;
            c1QuadraticBezier.Point2 = quadraticBezierSegment.Point2;
            return c1QuadraticBezier;
        }

        /// <summary>
        /// Control point and end point are shifted by the same offsets, so the curve keeps its
        /// shape.
        /// </summary>
        public C1.Util.DX.Direct2D.QuadraticBezierSegment ConvertTo(double offsetX, double offsetY)
        {
            C1.Util.DX.Direct2D.QuadraticBezierSegment conv;
            conv = new C1.Util.DX.Direct2D.QuadraticBezierSegment();
            conv.Point1 = new C1.Util.DX.Point2F((float)(Point1.X - offsetX), (float)(Point1.Y - offsetY));
            conv.Point2 = new C1.Util.DX.Point2F((float)(Point2.X - offsetX), (float)(Point2.Y - offsetY));
            return conv;
        }
    }

    internal class C1BezierSegment : C1PathSegment
    {
        public Point Point1{ get; set;}
        public Point Point2 { get; set; }
        public Point Point3 { get; set; }

        public C1PathSegment ConvertFrom(PathSegment segment)
        {
            BezierSegment bezierSegment = segment as BezierSegment;
            if (bezierSegment == null)
            {
                return null;
            }
            var c1Bezier = new C1BezierSegment();
            c1Bezier.Point1 = bezierSegment.Point1;
            c1Bezier.Point2 = bezierSegment.Point2;
            c1Bezier.Point3 = bezierSegment.Point3;
            return c1Bezier;
        }

        /// <summary>
        /// All three points move by the same offsets, so the cubic curve keeps its shape.
        /// </summary>
        public C1.Util.DX.Direct2D.BezierSegment ConvertTo(double offsetX, double offsetY)
        {
            C1.Util.DX.Direct2D.BezierSegment conv;
            conv = new C1.Util.DX.Direct2D.BezierSegment();
            conv.Point1 = new C1.Util.DX.Point2F((float)(Point1.X - offsetX), (float)(Point1.Y - offsetY));
            conv.Point2 = new C1.Util.DX.Point2F((float)(Point2.X - offsetX), (float)(Point2.Y - offsetY));
            conv.Point3 = new C1.Util.DX.Point2F((float)(Point3.X - offsetX), (float)(Point3.Y - offsetY));
            return conv;
        }
    }

    internal class C1ArcSegment: C1PathSegment
    {
        public bool IsLargeArc{ get; set;}
        public Point Point { get; set; }
        public double RotationAngle {  get; set; }
        public Size Size { get; set; }
        public SweepDirection SweepDirection { get; set; }

        public C1PathSegment ConvertFrom(PathSegment segment)
        {
            ArcSegment arcSegment = segment as ArcSegment;
            if (arcSegment == null)
            {
                return null;
            }
            var c1Arc = new C1ArcSegment();
            c1Arc.IsLargeArc = arcSegment.IsLargeArc;
            c1Arc.Point = arcSegment.Point;
            c1Arc.RotationAngle = arcSegment.RotationAngle;
            c1Arc.Size = arcSegment.Size;
            c1Arc.SweepDirection = arcSegment.SweepDirection;
            return c1Arc;
        }

        public C1.Util.DX.Direct2D.ArcSegment ConvertTo(double offsetX, double offsetY)
        {
            C1.Util.DX.Direct2D.ArcSegment conv;
            conv = new C1.Util.DX.Direct2D.ArcSegment();
            // Only Counterclockwise maps to CounterClockWise; every other value becomes ClockWise.
            conv.SweepDirection = this.SweepDirection == SweepDirection.Counterclockwise ? C1.Util.DX.Direct2D.SweepDirection.CounterClockWise : C1.Util.DX.Direct2D.SweepDirection.ClockWise;
            conv.RotationAngle = (float)RotationAngle;
            conv.Size = new C1.Util.DX.Size2F((float)Size.Width, (float)Size.Height);
            // IsLargeArc selects the large or the small of the two possible arcs through the
            // endpoints.
            conv.ArcSize = this.IsLargeArc ? C1.Util.DX.Direct2D.ArcSize.Large : C1.Util.DX.Direct2D.ArcSize.Small;
            // Only the end point is translated; size and rotation do not depend on position.
            conv.Point = new C1.Util.DX.Point2F((float)(Point.X - offsetX), (float)(Point.Y - offsetY));
            return conv;
        }
    }
}
