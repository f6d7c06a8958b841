// Written from the callers (476's report serializer names these shapes and brushes by alias so a saved shape field
// reads back; its ShapeField makes a shape of a ShapeType through ShapeBase.CreateShape and copies one with
// ShapeBase.Assign): the line, rectangle, triangle and polygon shapes and the gradient brushes, saved through their
// props tables. The shapes draw as the ellipse and pie do (outline, then the fill clipped to the outline); the
// library's surfaces fill with solid colours only, so a gradient is kept and saved but not drawn.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Text;
using C1.Win.BeldaTor.Serialization;
using C1.Win.BeldaTor.Util;
using C1.Win.Interop;
using Point = C1.Win.Interop.Point;

namespace C1.Win.BeldaTor
{
    /// <summary>Which way a line shape runs in its bounds.</summary>
    public enum LineSlantEnum { NoSlant = 0, Up = 1, Down = 2 }

    public abstract partial class ShapeBase
    {
        /// <summary>A new shape of the type; null for None.</summary>
        public static ShapeBase CreateShape(ShapeType type)
        {
            switch (type)
            {
                case ShapeType.Line: return new LineShape();
                case ShapeType.IsoscelesTriangle: return new IsoscelesTriangleShape();
                case ShapeType.RightTriangle: return new RightTriangleShape();
                case ShapeType.Rectangle: return new RectangleShape();
                case ShapeType.Ellipse: return new EllipseShape();
                case ShapeType.Arc: return new ArcShape();
                case ShapeType.Pie: return new PieShape();
                default: return null;
            }
        }

        /// <summary>
        /// Makes dst a copy of src (null when src is null; the same object is kept when the types match), moving the
        /// change handler to it.
        /// </summary>
        public static void Assign(ref ShapeBase dst, ShapeBase src, PropertyChangedEventHandler handler)
        {
            if (dst != null && handler != null)
                dst.PropertyChanged -= handler;
            if (src == null)
                dst = null;
            else
            {
                if (dst == null || dst.GetType() != src.GetType())
                    dst = src.CreateSame();
                dst.AssignFrom(src);
            }
            if (dst != null && handler != null)
                dst.PropertyChanged += handler;
        }

        /// <summary>Draws a closed figure through the points: the outline, then the fill clipped to it.</summary>
        internal static void DrawFigure(C1Graphics g, Rect bounds, IList<Point> points, bool closed, Color lineColor, double lineWidthPx, DashStyle lineStyle, C1Brush background)
        {
            if (points.Count < 2)
                return;
            bool transparent = IsBackgroundTransparent(background) || !closed;
            using (var path = g.CreatePath())
            {
                using (var sink = path.Open())
                {
                    sink.BeginFigure(points[0], transparent ? FigureBegin.Hollow : FigureBegin.Filled);
                    for (int i = 1; i < points.Count; i++)
                        sink.AddLine(points[i]);
                    sink.EndFigure(closed ? FigureEnd.Closed : FigureEnd.Open);
                    sink.Close();
                }
                if (lineStyle != DashStyle.None)
                    g.DrawPath(path, lineColor, lineWidthPx, lineStyle);
                if (!transparent)
                    using (g.SetClip(g.CreateClipRegion(path)))
                        g.FillRectangle(background, bounds);
            }
        }
    }

    /// <summary>A line across its bounds: along the longer side, or a diagonal up or down.</summary>
    public class LineShape : ShapeBase
    {
        const LineSlantEnum c_DefLineSlant = LineSlantEnum.NoSlant;

        sealed class Props : PropsTable<LineShape>
        {
            public Props()
            {
                RegisterProp("LineSlant", (w, o) => w.WriteEnum("LineSlant", o._lineSlant, c_DefLineSlant), (r, o) => o._lineSlant = r.ReadEnum<LineSlantEnum>());
            }
        }

        static readonly Props s_props = new Props();
        LineSlantEnum _lineSlant = c_DefLineSlant;

        public LineShape() { }

        public LineShape(LineSlantEnum lineSlant) { _lineSlant = lineSlant; }

        internal override IC1PropsTable GetPropsTable() { return s_props; }

        internal override ShapeBase CreateSame() { return new LineShape(); }

        public LineSlantEnum LineSlant
        {
            get { return _lineSlant; }
            set { if (_lineSlant != value) { _lineSlant = value; OnPropertyChanged("LineSlant"); } }
        }

        public override void AssignFrom(ShapeBase source)
        {
            var l = source as LineShape;
            if (l != null)
                _lineSlant = l._lineSlant;
        }

        internal override void Draw(C1Graphics g, Rect bounds, Color lineColor, double lineWidthPx, DashStyle lineStyle, C1Brush background)
        {
            if (lineStyle == DashStyle.None)
                return;
            switch (_lineSlant)
            {
                case LineSlantEnum.Down:
                    g.DrawLine(bounds.Left, bounds.Top, bounds.Right, bounds.Bottom, lineColor, lineWidthPx, lineStyle);
                    break;
                case LineSlantEnum.Up:
                    g.DrawLine(bounds.Left, bounds.Bottom, bounds.Right, bounds.Top, lineColor, lineWidthPx, lineStyle);
                    break;
                default:
                    if (bounds.Width > bounds.Height)
                        g.DrawLine(bounds.Left, bounds.Top, bounds.Right, bounds.Top, lineColor, lineWidthPx, lineStyle);
                    else
                        g.DrawLine(bounds.Left, bounds.Top, bounds.Left, bounds.Bottom, lineColor, lineWidthPx, lineStyle);
                    break;
            }
        }

        public override ShapeType ShapeType { get { return ShapeType.Line; } }
    }

    /// <summary>A rectangle filling its bounds.</summary>
    public class RectangleShape : ShapeBase
    {
        internal override ShapeBase CreateSame() { return new RectangleShape(); }

        internal override void Draw(C1Graphics g, Rect bounds, Color lineColor, double lineWidthPx, DashStyle lineStyle, C1Brush background)
        {
            DrawFigure(g, bounds, new[] { new Point(bounds.Left, bounds.Top), new Point(bounds.Right, bounds.Top), new Point(bounds.Right, bounds.Bottom), new Point(bounds.Left, bounds.Bottom) },
                true, lineColor, lineWidthPx, lineStyle, background);
        }

        public override ShapeType ShapeType { get { return ShapeType.Rectangle; } }
    }

    /// <summary>A triangle with its apex at the middle of the top side and its base along the bottom.</summary>
    public class IsoscelesTriangleShape : ShapeBase
    {
        internal override ShapeBase CreateSame() { return new IsoscelesTriangleShape(); }

        internal override void Draw(C1Graphics g, Rect bounds, Color lineColor, double lineWidthPx, DashStyle lineStyle, C1Brush background)
        {
            DrawFigure(g, bounds, new[] { new Point(bounds.Left + bounds.Width / 2, bounds.Top), new Point(bounds.Right, bounds.Bottom), new Point(bounds.Left, bounds.Bottom) },
                true, lineColor, lineWidthPx, lineStyle, background);
        }

        public override ShapeType ShapeType { get { return ShapeType.IsoscelesTriangle; } }
    }

    /// <summary>A triangle with its right angle at the bottom left corner.</summary>
    public class RightTriangleShape : ShapeBase
    {
        internal override ShapeBase CreateSame() { return new RightTriangleShape(); }

        internal override void Draw(C1Graphics g, Rect bounds, Color lineColor, double lineWidthPx, DashStyle lineStyle, C1Brush background)
        {
            DrawFigure(g, bounds, new[] { new Point(bounds.Left, bounds.Top), new Point(bounds.Right, bounds.Bottom), new Point(bounds.Left, bounds.Bottom) },
                true, lineColor, lineWidthPx, lineStyle, background);
        }

        public override ShapeType ShapeType { get { return ShapeType.RightTriangle; } }
    }

    /// <summary>A polygon through points given in fractions of its bounds (0 to 1), closed or open.</summary>
    public class PolygonShape : ShapeBase
    {
        sealed class Props : PropsTable<PolygonShape>
        {
            public Props()
            {
                RegisterProp("Points", (w, o) => w.WriteString("Points", o.PointsToString(), string.Empty), (r, o) => o.PointsFromString(r.ReadString()));
                RegisterProp("Closed", (w, o) => w.WriteBool("Closed", o._closed, true), (r, o) => o._closed = r.ReadBool());
            }
        }

        static readonly Props s_props = new Props();
        readonly List<Point> _points = new List<Point>();
        bool _closed = true;

        internal override IC1PropsTable GetPropsTable() { return s_props; }

        internal override ShapeBase CreateSame() { return new PolygonShape(); }

        /// <summary>The vertices, in fractions of the bounds.</summary>
        public IList<Point> Points { get { return _points; } }

        public bool Closed
        {
            get { return _closed; }
            set { if (_closed != value) { _closed = value; OnPropertyChanged("Closed"); } }
        }

        string PointsToString()
        {
            var sb = new StringBuilder();
            foreach (var p in _points)
            {
                if (sb.Length > 0) sb.Append(' ');
                sb.Append(p.X.ToString(CultureInfo.InvariantCulture)).Append(',').Append(p.Y.ToString(CultureInfo.InvariantCulture));
            }
            return sb.ToString();
        }

        void PointsFromString(string s)
        {
            _points.Clear();
            foreach (var pair in (s ?? string.Empty).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
            {
                var xy = pair.Split(',');
                double x, y;
                if (xy.Length == 2 && double.TryParse(xy[0], NumberStyles.Float, CultureInfo.InvariantCulture, out x) && double.TryParse(xy[1], NumberStyles.Float, CultureInfo.InvariantCulture, out y))
                    _points.Add(new Point(x, y));
            }
        }

        public override void AssignFrom(ShapeBase source)
        {
            var p = source as PolygonShape;
            if (p != null)
            {
                _points.Clear();
                _points.AddRange(p._points);
                _closed = p._closed;
            }
        }

        internal override void Draw(C1Graphics g, Rect bounds, Color lineColor, double lineWidthPx, DashStyle lineStyle, C1Brush background)
        {
            var pts = new List<Point>();
            foreach (var p in _points)
                pts.Add(new Point(bounds.Left + p.X * bounds.Width, bounds.Top + p.Y * bounds.Height));
            DrawFigure(g, bounds, pts, _closed, lineColor, lineWidthPx, lineStyle, background);
        }

        public override ShapeType ShapeType { get { return ShapeType.None; } }
    }

    /// <summary>A colour at a place (0 to 1) of a gradient.</summary>
    public class GradientStop : IC1Serializable
    {
        public GradientStop() { }

        public GradientStop(double position, Color color)
        {
            Position = position;
            Color = color;
        }

        public double Position { get; set; }
        public Color Color { get; set; }

        void IC1Serializable.Serialize(C1WriterBase writer)
        {
            writer.WriteDouble("Position", Position);
            writer.WriteColor("Color", Color);
        }

        void IC1Serializable.Deserialize(C1ReaderBase reader)
        {
            while (reader.ReadProp())
            {
                if (reader.PropName == "Position") Position = reader.ReadDouble();
                else if (reader.PropName == "Color") Color = reader.ReadColor();
            }
        }

        void IC1Serializable.ReadProp(C1ReaderBase reader) { }
    }

    /// <summary>A fill whose colour changes along a gradient of stops.</summary>
    public abstract class C1GradientBrush : C1Brush
    {
        readonly List<GradientStop> _stops = new List<GradientStop>();

        internal class GradientPropsTable<T> : PropsTable<T> where T : C1GradientBrush
        {
            public GradientPropsTable()
            {
                RegisterProp("GradientStops", (w, o) => { if (o._stops.Count > 0) w.WriteCollection("GradientStops", o._stops); }, (r, o) => r.ReadCollection(o._stops, typeof(List<GradientStop>)));
            }
        }

        public IList<GradientStop> GradientStops { get { return _stops; } }

        public override void AssignFrom(VisualPrimitive source)
        {
            var g = source as C1GradientBrush;
            if (g != null)
            {
                _stops.Clear();
                foreach (var s in g._stops)
                    _stops.Add(new GradientStop(s.Position, s.Color));
            }
        }

        public override bool Compare(VisualPrimitive v)
        {
            var g = v as C1GradientBrush;
            if (g == null || g.GetType() != GetType() || g._stops.Count != _stops.Count)
                return false;
            for (int i = 0; i < _stops.Count; i++)
                if (g._stops[i].Position != _stops[i].Position || g._stops[i].Color.ToArgb() != _stops[i].Color.ToArgb())
                    return false;
            return true;
        }

        public override int GetHashCodeInt()
        {
            int h = GetType().GetHashCode();
            foreach (var s in _stops)
                h = h * 31 ^ s.Color.ToArgb() ^ s.Position.GetHashCode();
            return h;
        }
    }

    /// <summary>A gradient along a line from a start to an end point (fractions of the filled bounds).</summary>
    public class C1LinearBrush : C1GradientBrush
    {
        static readonly Point c_DefStartPoint = new Point(0, 0), c_DefEndPoint = new Point(1, 1);

        sealed class Props : GradientPropsTable<C1LinearBrush>
        {
            public Props()
            {
                RegisterProp("StartPoint", (w, o) => w.WriteString("StartPoint", PointToString(o.StartPoint), PointToString(c_DefStartPoint)), (r, o) => o.StartPoint = PointFromString(r.ReadString(), c_DefStartPoint));
                RegisterProp("EndPoint", (w, o) => w.WriteString("EndPoint", PointToString(o.EndPoint), PointToString(c_DefEndPoint)), (r, o) => o.EndPoint = PointFromString(r.ReadString(), c_DefEndPoint));
            }
        }

        static readonly Props s_props = new Props();

        public Point StartPoint { get; set; } = c_DefStartPoint;
        public Point EndPoint { get; set; } = c_DefEndPoint;

        internal override IC1PropsTable GetPropsTable() { return s_props; }

        public override VisualPrimitive CreateSame() { return new C1LinearBrush(); }

        public override void AssignFrom(VisualPrimitive source)
        {
            base.AssignFrom(source);
            var l = source as C1LinearBrush;
            if (l != null)
            {
                StartPoint = l.StartPoint;
                EndPoint = l.EndPoint;
            }
        }

        internal static string PointToString(Point p)
        {
            return p.X.ToString(CultureInfo.InvariantCulture) + "," + p.Y.ToString(CultureInfo.InvariantCulture);
        }

        internal static Point PointFromString(string s, Point def)
        {
            var xy = (s ?? string.Empty).Split(',');
            double x, y;
            if (xy.Length == 2 && double.TryParse(xy[0], NumberStyles.Float, CultureInfo.InvariantCulture, out x) && double.TryParse(xy[1], NumberStyles.Float, CultureInfo.InvariantCulture, out y))
                return new Point(x, y);
            return def;
        }
    }

    /// <summary>A gradient from a centre outwards (the centre in fractions of the filled bounds).</summary>
    public class C1RadialBrush : C1GradientBrush
    {
        static readonly Point c_DefCenter = new Point(0.5, 0.5);

        sealed class Props : GradientPropsTable<C1RadialBrush>
        {
            public Props()
            {
                RegisterProp("Center", (w, o) => w.WriteString("Center", C1LinearBrush.PointToString(o.Center), C1LinearBrush.PointToString(c_DefCenter)), (r, o) => o.Center = C1LinearBrush.PointFromString(r.ReadString(), c_DefCenter));
            }
        }

        static readonly Props s_props = new Props();

        public Point Center { get; set; } = c_DefCenter;

        internal override IC1PropsTable GetPropsTable() { return s_props; }

        public override VisualPrimitive CreateSame() { return new C1RadialBrush(); }

        public override void AssignFrom(VisualPrimitive source)
        {
            base.AssignFrom(source);
            var rb = source as C1RadialBrush;
            if (rb != null)
                Center = rb.Center;
        }
    }
}
