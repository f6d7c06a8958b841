/*
 * Renders chart primitives on a XAML Canvas in retained mode: each Draw call builds a new shape,
 * text or image element and appends it to the canvas, so the order of calls sets the stacking
 * order. Setter calls hold the stroke brush, fill brush, thickness, dash pattern and clip
 * rectangle as shared state that applies to every later draw until it is changed. SetCanvas must
 * run before any draw, since it supplies the target canvas and clears its children. The clip is
 * copied into each element as its own geometry, shifted into element-local coordinates for
 * elements placed with Canvas.SetLeft/SetTop, while DrawLines can instead cut the line geometry
 * itself through ClippingEngine.
 */
using System;
using System.IO;
using System.Xml.Linq;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media.Animation;
using Windows.Foundation;
using Windows.UI;
using Windows.Storage.Pickers;
using Windows.Storage;
using Windows.Storage.Streams;
using Windows.UI.Xaml.Media.Imaging;
using Windows.Graphics.Display;
using Windows.Graphics.Imaging;
using Windows.Foundation.Metadata;
using Windows.ApplicationModel.DataTransfer;
using Windows.System;
using Windows.Graphics.Printing;
using Windows.UI.Xaml.Documents;
using System.Runtime.InteropServices.WindowsRuntime;
using C1.UWP.Core;

namespace C1.UWP.Chart
{
    /// <summary>
    /// Implements IRenderEngine on top of RenderHelper; it keeps no record of the elements it adds,
    /// so the canvas children are the only drawn state.
    /// </summary>
    internal class CanvasRenderEngine : RenderHelper, IRenderEngine
    {
        /// <summary>
        /// When true and a clip is set, DrawLines clips the points geometrically through
        /// ClippingEngine instead of attaching a clip geometry to a Polyline.
        /// </summary>
        bool CUSTOM_CLIPPING = true;

        Canvas _cnv;
        Brush _stroke;
        DoubleCollection _strokePattern;
        /// <summary>
        /// Current clip rectangle, or null for none; each draw method copies its Rect rather than
        /// sharing this geometry between elements.
        /// </summary>
        RectangleGeometry _clip;
        /// <summary>
        /// Off-screen TextBlock reused by MeasureString; it is never added to the canvas.
        /// </summary>
        TextBlock _tb = new TextBlock();
        /// <summary>
        /// Black until SetFill is called; a null fill leaves shapes unfilled.
        /// </summary>
        Brush _fill = new SolidColorBrush(Colors.Black);
        double _thickness = 1;
        internal override void SetCanvas(Canvas cnv)
        {
            // Clearing first makes each SetCanvas start a fresh drawing and drops elements from
            // earlier passes.
            cnv.Children.Clear();
            _cnv = cnv;
        }

        public void SetStroke(int color)
        {
            _stroke = new SolidColorBrush(ColorEx.FromArgb(color));
        }
        /// <summary>
        /// Returns a value of the same kind with opacity applied. A SolidColorBrush becomes a new
        /// brush with its Opacity set, leaving the input brush untouched. An ARGB int gets its
        /// alpha scaled, e.g. alpha 255 at 0.5 gives 127 because the byte cast truncates 127.5. Any
        /// other object comes back unchanged.
        /// </summary>
        public object SetOpacity(object brush,double opacity)
        {
            if (brush is SolidColorBrush)
            {
                var c = (brush as SolidColorBrush).Color;
                brush = new SolidColorBrush() { Color = c, Opacity = opacity};
            }
            else if (brush is int)
            {
                var c = ColorEx.FromArgb((int)brush);
                c.A = (byte)(c.A*opacity);
                brush = ColorEx.ToArgb(c);
            }
            return brush;
        }

        /// <summary>
        /// Ints are treated as ARGB colors; anything that is not a Brush sets the stroke to null.
        /// </summary>
        public void SetStroke(object color)
        {
            if (color is int) SetStroke((int)color);
            else _stroke = color as Brush;
        }

        /// <summary>
        /// The pattern is copied now, so later changes to the caller's array do not affect it; null
        /// turns dashing off.
        /// </summary>
        public void SetStrokePattern(double[] pattern)
        {
            if (pattern != null)
            {
                _strokePattern = new DoubleCollection();
                foreach (var v in pattern)
                    _strokePattern.Add(v);
            }
            else _strokePattern = null;
        }

        /// <summary>
        /// Ints are treated as ARGB colors; anything that is not a Brush sets the fill to null.
        /// </summary>
        public void SetFill(object color)
        {
            if (color is int) SetFill((int)color);
            else _fill = color as Brush;
        }

        public void SetFont(C1Font font)
        {
        }

        public void SetStrokeThickness(double thickness)
        {
            _thickness = thickness;
        }
        public void SetFill(int color)
        {
            _fill = new SolidColorBrush(ColorEx.FromArgb(color));
        }
        public void DrawLine(double x1, double y1, double x2, double y2)
        {
            // Line coordinates are absolute canvas positions, so the clip rectangle is used
            // without any offset.
            var line = new Windows.UI.Xaml.Shapes.Line()
            {
                X1 = x1,
                Y1 = y1,
                X2 = x2,
                Y2 = y2,
                StrokeThickness = _thickness,
                Stroke = _stroke
            };
            if (_strokePattern != null)
                line.StrokeDashArray = GetStrokePattern();
            if (_clip != null)
                line.Clip = new RectangleGeometry() { Rect = _clip.Rect };

            _cnv.Children.Add(line);
        }
        public void DrawLines(double[] xs, double[] ys)
        {
            if (CUSTOM_CLIPPING && _clip != null)
            {                
                Rect rect = _clip.Rect;
                // ClippingEngine cuts the points against the clip rectangle and returns figures
                // for the visible pieces; when it returns null, no element is added for this call.
                PathFigure[] figures = ClippingEngine.CreateClippedLines(xs, ys,
                                                                         new _Rect(rect.X, rect.Y, rect.Width, rect.Height));
                if(figures != null)
                {
                    var path = new Windows.UI.Xaml.Shapes.Path()
                    {
                        StrokeThickness = _thickness,
                        Stroke = _stroke
                    };
                    if (_strokePattern != null)
                        path.StrokeDashArray = GetStrokePattern();

                    PathGeometry pg = new PathGeometry();
                    // All pieces go into one PathGeometry, so the clipped line stays a single
                    // element with one stroke and dash pattern.
                    foreach(var figure in figures)                    
                        pg.Figures.Add(figure);                    
                    path.Data = pg;

                    _cnv.Children.Add(path);
                    return;
                }
            }
            else
            {
                // Without a clip, or with custom clipping off, the points go into a Polyline; ys
                // must be at least as long as xs, since ys is read at every index of xs.
                var coll = new PointCollection();
                for (int i = 0, len = xs.Length; i < len; i++)
                    coll.Add(new Point(xs[i], ys[i]));

                var pl = new Windows.UI.Xaml.Shapes.Polyline()
                {
                    StrokeThickness = _thickness,
                    Stroke = _stroke,
                };
                if (_strokePattern != null)
                    pl.StrokeDashArray = GetStrokePattern();
                pl.Points = coll;

                // This branch is reached with a non-null clip only when CUSTOM_CLIPPING is false.
                if (_clip != null)
                    pl.Clip = new RectangleGeometry() { Rect=_clip.Rect };

                _cnv.Children.Add(pl);
            }
        }
        /// <summary>
        /// Polygon closes the outline from the last point back to the first and fills it with the
        /// current fill; ys must be at least as long as xs.
        /// </summary>
        public void DrawPolygon(double[] xs, double[] ys)
        {
            var coll = new PointCollection();
            for (int i = 0, len = xs.Length; i < len; i++)
                coll.Add(new Point(xs[i], ys[i]));
            var pl = new Windows.UI.Xaml.Shapes.Polygon()
            {
                StrokeThickness = _thickness,
                Stroke = _stroke,
                Fill = _fill,
            };
            pl.Points = coll;
            if (_clip != null)
                pl.Clip = new RectangleGeometry() { Rect = _clip.Rect };
            _cnv.Children.Add(pl);
        }

        public void DrawImage(object source, double x, double y, double w, double h)
        {
            var img = new Windows.UI.Xaml.Controls.Image()
            {
                Width = w,
                Height = h,
            };
            Windows.UI.Xaml.Controls.Canvas.SetLeft(img, x);
            Windows.UI.Xaml.Controls.Canvas.SetTop(img, y);
            // An ImageSource is used directly, a Stream is decoded into a BitmapImage, and any
            // other type leaves the image without a source.
            if (source is ImageSource)
                img.Source = source as ImageSource;
            else if (source is Stream)
            {
                // The using block disposes the caller's stream once it has been copied, so callers
                // must not reuse it afterwards.
                using (var stream = source as Stream)
                {
                    var bi = new Windows.UI.Xaml.Media.Imaging.BitmapImage();
                    using (IRandomAccessStream i = new Windows.Storage.Streams.InMemoryRandomAccessStream())
                    {
                        var buffer = new Windows.Storage.Streams.Buffer(10);
                        // The whole stream is copied into memory and written synchronously with
                        // Wait, so the in-memory stream is complete before SetSource reads it.
                        var bytes = new byte[stream.Length];
                        stream.Read(bytes, 0, bytes.Length);
                        var iBuffer = bytes.AsBuffer();
                        i.WriteAsync(iBuffer).AsTask().Wait();
                        // Rewinding to the start lets SetSource read the image data from the
                        // beginning.
                        i.Seek(0);
                        bi.SetSource(i);
                        img.Source = bi;
                    }
                }
            }
            // Clip geometry is in the element's own coordinates, so the clip is shifted by the
            // element origin: a clip of (10,20,100,50) with the image at (30,25) becomes
            // (-20,-5,100,50), covering the same canvas area.
            if (_clip != null)
                img.Clip = new RectangleGeometry() { Rect = new Rect(_clip.Rect.Left - x, _clip.Rect.Top - y, _clip.Rect.Width, _clip.Rect.Height) };

            _cnv.Children.Add(img);
        }

        public void DrawRect(double x, double y, double w, double h)
        {
            var rect = new Windows.UI.Xaml.Shapes.Rectangle()
            {
                Width = w,
                Height = h,
                StrokeThickness = _thickness,
                Stroke = _stroke
            };
            // With a null fill the rectangle is only stroked.
            if (_fill != null)
                rect.Fill = _fill;
            if (_strokePattern != null)
                rect.StrokeDashArray = GetStrokePattern();

            Windows.UI.Xaml.Controls.Canvas.SetLeft(rect, x);
            Windows.UI.Xaml.Controls.Canvas.SetTop(rect, y);
            if (_clip != null)
                rect.Clip = new RectangleGeometry() { Rect = new Rect(_clip.Rect.Left - x, _clip.Rect.Top - y, _clip.Rect.Width, _clip.Rect.Height) };

            _cnv.Children.Add(rect);
        }
        public void DrawEllipse(double cx, double cy, double rx, double ry)
        {
            // Width and height are the diameters, and the top-left corner of the bounding box is
            // at (cx - rx, cy - ry).
            var el = new Windows.UI.Xaml.Shapes.Ellipse()
            {
                Width = rx * 2,
                Height = ry * 2,
                Stroke = _stroke,
                StrokeThickness = _thickness,
            };
            if (_fill != null) el.Fill = _fill;
            Windows.UI.Xaml.Controls.Canvas.SetLeft(el, cx - rx);
            Windows.UI.Xaml.Controls.Canvas.SetTop(el, cy - ry);
            _cnv.Children.Add(el);
        }
        public Size MeasureString(string s)
        {
            // Measuring with infinite available space gives the text's natural size with no
            // wrapping limit.
            UpdateFont(_tb);
            _tb.Text = s;
            _tb.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            return new Size(_tb.DesiredSize.Width, _tb.DesiredSize.Height);
        }

        private void UpdateFont(TextBlock tb)
        {
        }
        /// <summary>
        /// Each shape gets its own copy of the pattern instead of sharing the _strokePattern
        /// collection.
        /// </summary>
        private DoubleCollection GetStrokePattern()
        {
            var dc = new DoubleCollection();
            foreach (var v in _strokePattern)
                dc.Add(v);
            return dc;
        }
        public void DrawString(string s, Point pos)
        {
            // Text is painted with the fill brush, not the stroke, and pos is the top-left corner
            // of the text box.
            var tb = new TextBlock() { Text = s, Foreground = _fill, Margin = new Thickness() };
            UpdateFont(tb);

            Windows.UI.Xaml.Controls.Canvas.SetLeft(tb, pos.X);
            Windows.UI.Xaml.Controls.Canvas.SetTop(tb, pos.Y);
            if (_clip != null)
                tb.Clip = new RectangleGeometry() { Rect = new Rect(_clip.Rect.Left - pos.X, _clip.Rect.Top - pos.Y, _clip.Rect.Width, _clip.Rect.Height) };

            _cnv.Children.Add(tb);
        }
        public void DrawStringRotated(string s, Point pos, Point center, double angle)
        {
            var tb = new TextBlock() { Text = s, Foreground = _fill };
            UpdateFont(tb);
            // Here pos is the bottom-left of the text, since the element's top is raised by the
            // measured height. The rotation point is center expressed relative to that top-left
            // corner, i.e. (center.X - pos.X, center.Y - (pos.Y - height)), and MathUtils.RotateAt
            // builds the matrix for -angle about it.
            var renderSize = MeasureString(s);
            var m = MathUtils.RotateAt(center.X - pos.X,center.Y - pos.Y + renderSize.Height, -angle);
            tb.RenderTransform = new MatrixTransform() { Matrix = m };
            var posL = pos.X;
            var posT = pos.Y - renderSize.Height;

            if (_clip != null)
            {
                // The clip lives in the element's local space, which the render transform rotates.
                // Rotating the clip rectangle by the opposite angle about the same point cancels
                // that, keeping the clip aligned with the canvas.
                var m_clip = MathUtils.RotateAt(center.X - pos.X, center.Y - pos.Y + renderSize.Height, angle);
                tb.Clip = new RectangleGeometry() { Rect = new Rect(_clip.Rect.X - posL, _clip.Rect.Y - posT, _clip.Rect.Width, _clip.Rect.Height), Transform=new MatrixTransform() { Matrix=m_clip } };
            }
            Windows.UI.Xaml.Controls.Canvas.SetLeft(tb, pos.X);
            Windows.UI.Xaml.Controls.Canvas.SetTop(tb, pos.Y - renderSize.Height);
            _cnv.Children.Add(tb);
        }
        /// <summary>
        /// The caller's element itself is clipped and added, so it must not already have a parent;
        /// any existing Clip on it is replaced when a clip is set.
        /// </summary>
        public void DrawUIElement(UIElement element, double x, double y)
        {
            if (_clip != null)
                element.Clip = new RectangleGeometry() { Rect = new Rect(_clip.Rect.X - x, _clip.Rect.Y - y, _clip.Rect.Width, _clip.Rect.Height) };
            Windows.UI.Xaml.Controls.Canvas.SetLeft(element, x);
            Windows.UI.Xaml.Controls.Canvas.SetTop(element, y);
            _cnv.Children.Add(element);
        }

        /// <summary>
        /// The rectangle is copied into a new geometry, and null removes clipping for later draws.
        /// Clips are attached to elements when they are drawn, so changing the clip does not affect
        /// elements already added.
        /// </summary>
        public void SetClipRect(Rect? rect)
        {
            if (rect != null)
                _clip = new RectangleGeometry() { Rect = new Rect(rect.Value.Left, rect.Value.Top, rect.Value.Width, rect.Value.Height) };
            else _clip = null;
        }
        /// <summary>
        /// Angles are in radians from the positive x axis; with y pointing down on the canvas, a
        /// positive sweep runs clockwise, matching the arc's direction. Example: center (100,100),
        /// radius 50, angle 0 and sweep π/2 give start (150,100) and end (100,150), a quarter from
        /// the right point to the bottom point.
        /// </summary>
        public void DrawPieSegment(double cx, double cy, double radius, double angle, double sweep)
        {
            var rx = radius;
            var ry = radius;
            var center = new Point(cx, cy);
            // An arc whose end equals its start draws nothing, so an exact full-circle sweep is
            // cut short by 0.001 radians; full remembers the original request.
            var full = sweep == Math.PI * 2;
            if (sweep == Math.PI * 2) sweep = Math.PI * 2 - 0.001;
            var fromAngle = angle;
            var toAngle = angle + sweep;
            var cosFrom = Math.Cos(fromAngle);
            var sinFrom = Math.Sin(fromAngle);
            var cosTo = Math.Cos(toAngle);
            var sinTo = Math.Sin(toAngle);
            Point start = new Point(center.X + rx * cosFrom, center.Y + ry * sinFrom);
            Point end = new Point(center.X + rx * cosTo, center.Y + ry * sinTo);

            var _sector = new PathFigure() { StartPoint =  center, IsClosed = true , Segments = new PathSegmentCollection() };

            var _line = new LineSegment() { Point = start };
            var _arc = new ArcSegment() { Point = end };
            _sector.IsFilled = true;
            _arc.Size = new Size(rx, ry);
            // IsLargeArc picks the longer of the two possible arcs between start and end: a sweep
            // of 3π/2 needs it, while π/2 does not.
            _arc.IsLargeArc = (sweep > Math.PI);
            _arc.SweepDirection = SweepDirection.Clockwise;
            var _line2 = new LineSegment() { Point = center };

            // A partial slice goes from the center out to start, along the arc, and back to the
            // center. A full circle starts on the rim and skips both radial lines, so no radius
            // line is stroked.
            if (!full)
                _sector.Segments.Add(_line);
            else _sector.StartPoint = start;
            _sector.Segments.Add(_arc);
            if (!full)
                _sector.Segments.Add(_line2);

            var _group = new PathGeometry();
            _group.Figures.Add(_sector);
            

            var path = new Windows.UI.Xaml.Shapes.Path()
            {                
                Stroke = _stroke,
                StrokeThickness = _thickness
            };
            path.Data = _group;
            if (_fill != null)
                path.Fill = _fill;
            if (_strokePattern != null)
                path.StrokeDashArray = GetStrokePattern();

            _cnv.Children.Add(path);
        }
        /// <summary>
        /// Builds a ring sector as one closed figure: from the inner rim at the start angle out to
        /// the outer rim, clockwise along the outer arc, in to the inner rim at the end angle, then
        /// counterclockwise back along the inner arc, so the hole stays unfilled.
        /// </summary>
        public void DrawDonutSegment(double cx, double cy, double radius, double innerRadius, double angle, double sweep)
        {
            var center = new Point(cx, cy);
            var rx = radius;
            var ry = radius;
            var irx = innerRadius;
            var iry = innerRadius;
            // Same 0.001-radian trim as in DrawPieSegment for an exact full circle; unlike the
            // pie, the radial edges are still drawn in that case.
            if (sweep == Math.PI * 2) sweep = Math.PI * 2 - 0.001;
            var fromAngle = angle;
            var toAngle = angle + sweep;
            var cosFrom = Math.Cos(fromAngle);
            var sinFrom = Math.Sin(fromAngle);
            var cosTo = Math.Cos(toAngle);
            var sinTo = Math.Sin(toAngle);
            Point start = new Point(center.X + rx * cosFrom, center.Y + ry * sinFrom);
            Point end = new Point(center.X + rx * cosTo, center.Y + ry * sinTo);
            Point startOfHole = new Point(center.X + irx * cosTo, center.Y + iry * sinTo);
            Point endOfHole = new Point(center.X + irx * cosFrom, center.Y + iry * sinFrom);

            var _sector = new PathFigure() { StartPoint = endOfHole, IsClosed = true, Segments = new PathSegmentCollection() };

            var _line = new LineSegment() { Point = start };
            var _arc = new ArcSegment() { Point = end };
            _sector.IsFilled = true;
            _arc.Size = new Size(rx, ry);
            _arc.IsLargeArc = (sweep > Math.PI);
            _arc.SweepDirection = SweepDirection.Clockwise;
            var _line2 = new LineSegment() { Point = startOfHole };
            var _arc2 = new ArcSegment() { Point = endOfHole };
            _arc2.Size = new Size(irx, iry);
            // Both arcs span the same sweep, so they share the large-arc choice.
            _arc2.IsLargeArc = (sweep > Math.PI);
            _arc2.SweepDirection = SweepDirection.Counterclockwise;

            _sector.Segments.Add(_line);
            _sector.Segments.Add(_arc);
            _sector.Segments.Add(_line2);
            _sector.Segments.Add(_arc2);


            var _group = new PathGeometry();
            _group.Figures.Add(_sector);

            var path = new Windows.UI.Xaml.Shapes.Path()
            {
                Stroke = _stroke,
                StrokeThickness = _thickness
            };
            path.Data = _group;
            if (_fill != null)
                path.Fill = _fill;
            if (_strokePattern != null)
                path.StrokeDashArray = GetStrokePattern();
            _cnv.Children.Add(path);
        }      
    }
}
