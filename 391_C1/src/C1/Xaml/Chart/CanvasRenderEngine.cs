using System;
using System.IO;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Shapes;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Controls;
using Windows.Foundation;
using DorviRo;
using Windows.UI;
using System.Runtime.InteropServices.WindowsRuntime;

namespace C1.Xaml.Chart
{
    class CanvasRenderEngine : RenderHelper, IRenderEngine2
    {
        private bool CUSTOM_CLIPPING = true;
        private Canvas _cnv;
        private TextBlock _tb = new TextBlock();
        private Brush _stroke;
        private Brush _fill = new SolidColorBrush(Colors.Black);
        private DoubleCollection _strokePattern;
        private double _thickness = 1;
        private XamlFont _font;
        private RectangleGeometry _clip;

        /// <summary>
        /// Sets the canvas where to draw the chart and clears its content.
        /// </summary>
        /// <param name="cnv"></param>
        public override void SetCanvas(Canvas cnv)
        {
            // Previous drawing is removed before the new canvas becomes the target.
            cnv.Children.Clear();
            _cnv = cnv;
        }

        /// <summary>
        /// Sets the canvas where to draw the chart. Returns the old canvas.
        /// </summary>
        /// <param name="cnv"></param>
        public Canvas SetCanvas(Canvas cnv, bool clear)
        {
            // The previous canvas is returned so a caller can draw elsewhere temporarily and
            // switch back.
            Canvas oldCanvas = _cnv;
            if (clear) cnv.Children.Clear();
            _cnv = cnv;
            return oldCanvas;
        }

        /// <summary>
        /// Sets the stroke (line) color using ARGB value.
        /// </summary>
        /// <param name="color">ARGB value of the color.</param>
        public void SetStroke(int color)
        {
            _stroke = new SolidColorBrush(color.FromArgb());
        }

        /// <summary>
        /// Returns a new brush or ARGB value with the opacity applied, leaving the passed brush
        /// unchanged; any other object is returned as given.
        /// </summary>
        public object SetOpacity(object brush, double opacity)
        {
            var solidColorBrush = brush as SolidColorBrush;
            if (solidColorBrush != null)
            {
                var solidBrush = new SolidColorBrush();
                solidBrush.Color = solidColorBrush.Color;
                solidBrush.Opacity = opacity;
                brush = solidBrush;
            }
            else if (brush is int)
            {
                var color = ((int)brush).FromArgb();
                // For ARGB integers the opacity is folded into the alpha channel; for example
                // alpha 200 with opacity 0.5 becomes 100.
                color.A = (byte)(color.A * opacity);
                brush = color.ToArgb();
            }
            return brush;
        }

        /// <summary>
        /// Sets the stroke (line) color using a brush.
        /// </summary>
        /// <param name="color">Brush object.</param>
        public void SetStroke(object color)
        {
            if (color is int)
            {
                this.SetStroke((int)color);
                return;
            }

            _stroke = color as Brush;
        }

        /// <summary>
        /// Sets the pattern for the stroke (line).
        /// </summary>
        /// <param name="pattern">The length of dashes and spaces in the dash pattern.</param>
        public void SetStrokePattern(double[] pattern)
        {
            if (pattern != null)
            {
                // The array is copied, so later changes to the caller's array do not affect the
                // stroke pattern.
                _strokePattern = new DoubleCollection();
                foreach (var item in pattern)
                {
                    _strokePattern.Add(item);
                }
            }
            else
                _strokePattern = null;
        }

        /// <summary>
        /// Sets the fill (background) color using a brush.
        /// </summary>
        /// <param name="color">Brush object.</param>
        public void SetFill(object color)
        {
            if (color is int)
            {
                this.SetFill((int)color);
                return;
            }

            _fill = color as Brush;
        }

        /// <summary>
        /// Sets the font for drawing of a text.
        /// </summary>
        /// <param name="font">Instance of XamlFont object to be used.</param>
        public void SetFont(object font)
        {
            _font = font as XamlFont;
        }

        /// <summary>
        /// Sets the thickness of a stroke.
        /// </summary>
        /// <param name="thickness">Thickness of the stroke.</param>
        public void SetStrokeThickness(double thickness)
        {
            _thickness = thickness;
        }

        /// <summary>
        /// Sets the fill (background) color using ARGB value.
        /// </summary>
        /// <param name="color">ARGB value of the color.</param>
        public void SetFill(int  color)
        {
            _fill = new SolidColorBrush(color.FromArgb());
        }

        /// <summary>
        /// Draws a line.
        /// </summary>
        /// <param name="x1">x-coordinate of the start point.</param>
        /// <param name="y1">y-coordinate of the start point.</param>
        /// <param name="x2">x-coordinate of the end point.</param>
        /// <param name="y2">y-coordinate of the end point.</param>
        public void DrawLine(double x1, double y1, double x2, double y2)
        {
            Line l = new Line()
            {
                X1 = x1,
                Y1 = y1,
                X2 = x2,
                Y2 = y2,
                StrokeThickness = _thickness,
                Stroke = _stroke
            };
            // Min blending is set on lines and polygons only; other shapes use the default
            // composite mode.
            l.CompositeMode = ElementCompositeMode.MinBlend;
            if (_strokePattern != null)
                l.StrokeDashArray = GetStrokePattern();
            if (_clip != null)
                l.Clip = new RectangleGeometry() { Rect = _clip.Rect };
            _cnv.Children.Add(l);
        }

        /// <summary>
        /// Draws a series of lines using arrays of x- and y-coordinates.
        /// </summary>
        /// <param name="xs">Array of the x-coordinates of the points.</param>
        /// <param name="ys">Array of the y-coordinates of the points.</param>
        public void DrawLines(double[] xs, double[] ys)
        {
            if (CUSTOM_CLIPPING && _clip != null)
            {
                Rect r = _clip.Rect;
                // With custom clipping the polyline is cut into pieces inside the clip rectangle
                // instead of receiving a Clip geometry, so each returned piece gets only stroke
                // settings here.
                var lines = ClippingEngine.CreateClippedPolyLines(xs, ys, new _Rect(r.X, r.Y, r.Width, r.Height));
                foreach (var l in lines)
                {
                    l.StrokeThickness = _thickness;
                    l.Stroke = _stroke;
                    if (_strokePattern != null)
                        l.StrokeDashArray = GetStrokePattern();
                    _cnv.Children.Add(l);
                }
            }
            else
            {
                var pc = new PointCollection();
                var len = xs.Length;
                for (int i = 0; i < len; i++)
                {
                    pc.Add(new Point(xs[i], ys[i]));
                }
                var line = new Polyline();
                line.StrokeThickness = _thickness;
                line.Stroke = _stroke;
                if (_strokePattern != null)
                    line.StrokeDashArray = GetStrokePattern();
                line.Points = pc;
                if (_clip != null)
                    line.Clip = new RectangleGeometry() { Rect = _clip.Rect };
                _cnv.Children.Add(line);
            }
        }

        /// <summary>
        /// Draws a polygon using arrays of x- and y-coordinates.
        /// </summary>
        /// <param name="xs">Array of the x-coordinates of the points.</param>
        /// <param name="ys">Array of the y-coordinates of the points.</param>
        public void DrawPolygon(double[] xs, double[] ys)
        {
            var pc = new PointCollection();
            var len = xs.Length;
            for (int i = 0; i < len; i++)
            {
                pc.Add(new Point(xs[i], ys[i]));
            }
            var polygon = new Polygon() { StrokeThickness = _thickness, Stroke = _stroke, Fill = _fill };
            polygon.CompositeMode = ElementCompositeMode.MinBlend;
            if (_strokePattern != null)
                polygon.StrokeDashArray = GetStrokePattern();
            polygon.Points = pc;
            if (_clip != null)
                polygon.Clip = new RectangleGeometry() { Rect = _clip.Rect };
            _cnv.Children.Add(polygon);
        }

        /// <summary>
        /// Draws an image.
        /// </summary>
        /// <param name="source">Source of the image: an ImageSource or a Stream.</param>
        /// <param name="x">x-coordinate of the left corner.</param>
        /// <param name="y">y-coordinate of the upper corner.</param>
        /// <param name="w">Width of the area to draw the image in.</param>
        /// <param name="h">Height of the area to draw the image in.</param>
        public void DrawImage(object source, double x, double y, double w, double h)
        {
            var image = new Image() { Width = w, Height = h };
            Canvas.SetLeft(image, x);
            Canvas.SetTop(image, y);
            if (source is ImageSource)
                image.Source = source as ImageSource;
            else if (source is Stream)
            {
                using (var photoStream = source as System.IO.Stream)
                {
                    var bmp = new Windows.UI.Xaml.Media.Imaging.BitmapImage();
                    using (var raStream = new Windows.Storage.Streams.InMemoryRandomAccessStream())
                    {
                        // The whole stream is read into memory from its current position using its
                        // length, so the stream must support Length.
                        byte[] bins = new byte[photoStream.Length];
                        photoStream.Read(bins, 0, bins.Length);
                        var buf = bins.AsBuffer();
                        raStream.WriteAsync(buf).AsTask().Wait();
                        raStream.Seek(0);
                        bmp.SetSource(raStream);
                        image.Source = bmp;
                    }
                }
            }
            if (_clip != null)
            {
                // Clip geometry is in the element's local coordinates, so the canvas clip
                // rectangle is shifted by the element's position; for x = 50 and a clip starting
                // at 10, the local clip starts at -40.
                image.Clip = new RectangleGeometry() { Rect = new Rect(_clip.Rect.Left - x, _clip.Rect.Top - y, _clip.Rect.Width, _clip.Rect.Height) };
            }
            _cnv.Children.Add(image);
        }

        /// <summary>
        /// Draws a rectangle.
        /// </summary>
        /// <param name="x">x-coordinate of the left corner.</param>
        /// <param name="y">y-coordinate of the upper corner.</param>
        /// <param name="w">Width of the rectangle.</param>
        /// <param name="h">Height of the rectangle.</param>
        public void DrawRect(double x, double y, double w, double h)
        {
            // Negative sizes are skipped because a negative Width or Height is not accepted by a
            // XAML element.
            if (w < 0 || h < 0) return;
            var rect = new Rectangle() { Width = w, Height = h, StrokeThickness = _thickness, Stroke = _stroke };
            if (_fill != null)
                rect.Fill = _fill;
            if (_strokePattern != null)
                rect.StrokeDashArray = GetStrokePattern();
            Canvas.SetLeft(rect, x);
            Canvas.SetTop(rect, y);
            if (_clip != null)
            {
                rect.Clip = new RectangleGeometry() { Rect = new Rect(_clip.Rect.Left - x, _clip.Rect.Top - y, _clip.Rect.Width, _clip.Rect.Height) };
            }
            _cnv.Children.Add(rect);
        }

        /// <summary>
        /// Draws an ellipse.
        /// </summary>
        /// <param name="cx">x-coordinate of the center point.</param>
        /// <param name="cy">y-coordinate of the center point.</param>
        /// <param name="rx">Length of the horizontal radius.</param>
        /// <param name="ry">Length of the vertical radius.</param>
        public void DrawEllipse(double cx, double cy, double rx, double ry)
        {
            var elps = new Ellipse() { Width = rx * 2, Height = ry * 2, Stroke = _stroke, StrokeThickness = _thickness};
            if (_strokePattern != null)
                elps.StrokeDashArray = GetStrokePattern();
            if(_fill != null)
                elps.Fill = _fill ;
            if (_clip != null)
            {
                // The ellipse's top-left corner sits at cx - rx, cy - ry, so the clip is shifted
                // by that corner rather than by the center.
                elps.Clip = new RectangleGeometry() { Rect = new Rect(_clip.Rect.Left - cx + rx, _clip.Rect.Top - cy + ry, _clip.Rect.Width, _clip.Rect.Height) };
            }
            Canvas.SetLeft(elps, cx - rx);
            Canvas.SetTop(elps, cy - ry);
            _cnv.Children.Add(elps);
        }

        /// <summary>
        /// Measures the extent of a  text.
        /// </summary>
        /// <param name="s">Text to measure.</param>
        /// <returns>Size of the text in coordinates of the render canvas.</returns>
        public _Size MeasureString(string s)
        {
            // Measuring against infinite space gives the single-line natural size of the text.
            UpdateFont(_tb);
            _tb.Text = s;
            _tb.Measure(new Size(Double.PositiveInfinity, Double.PositiveInfinity));
            return new _Size(_tb.DesiredSize.Width, _tb.DesiredSize.Height);
        }

        /// <summary>
        /// Measures the extent of the text with wrapping.
        /// </summary>
        /// <param name="s">Text to measure.</param>
        /// <param name="layoutSize">Size of the area to lay the text out.</param>
        /// <returns>Actual size of the text in wraping.</returns>
        public _Size MeasureString(string s, _Size layoutSize)
        {
            UpdateFont(_tb);
            // Wrapping stays switched on for the shared text block after this call, which also
            // affects later single-line measurements.
            _tb.TextWrapping = Windows.UI.Xaml.TextWrapping.Wrap;
            _tb.Text = s;
            _tb.Measure(new Size(layoutSize.Width, layoutSize.Height));
            return new _Size(_tb.DesiredSize.Width, _tb.DesiredSize.Height);
        }

        /// <summary>
        /// Unset font parts are cleared rather than left alone, because the same text block is
        /// reused for measuring and would otherwise keep the previous font; a font size of zero
        /// means the default size.
        /// </summary>
        private void UpdateFont(TextBlock tb)
        {
            if (_font != null)
            {
                if (_font.FontFamily != null)
                {
                    tb.FontFamily = _font.FontFamily;
                }
                else
                {
                    tb.ClearValue(TextBlock.FontFamilyProperty);
                }
                if (_font.FontSize != 0)
                {
                    tb.FontSize = _font.FontSize;
                }
                else
                {
                    tb.ClearValue(TextBlock.FontSizeProperty);
                }
                tb.FontStyle = _font.FontStyle;
                tb.FontWeight = _font.FontWeight;
                tb.FontStretch = _font.FontStretch;

                return;
            }

            tb.ClearValue(TextBlock.FontFamilyProperty);
            tb.ClearValue(TextBlock.FontSizeProperty);
            tb.ClearValue(TextBlock.FontStyleProperty);
            tb.ClearValue(TextBlock.FontWeightProperty);
            tb.ClearValue(TextBlock.FontStretchProperty);
        }

        /// <summary>
        /// Each element receives its own copy of the dash pattern, since one collection is not
        /// shared between several shapes.
        /// </summary>
        private DoubleCollection GetStrokePattern()
        {
            var collection = new DoubleCollection();
            foreach (var item in _strokePattern)
                collection.Add(item);
            return collection;
        }

        /// <summary>
        /// Draws a text starting at the current render position.
        /// </summary>
        /// <param name="s">Text to draw.</param>
        /// <param name="pos">Start position.</param>
        public void DrawString(string s, _Point pos)
        {
            var tblk = new TextBlock() { Text = s, Foreground = _fill, Margin = new Thickness() };
            UpdateFont(tblk);
            Canvas.SetLeft(tblk, pos.X);
            Canvas.SetTop(tblk, pos.Y);
            if (_clip != null)
            {
                tblk.Clip = new RectangleGeometry() { Rect = new Rect(_clip.Rect.Left - pos.X, _clip.Rect.Top - pos.Y, _clip.Rect.Width, _clip.Rect.Height) };
            }
            _cnv.Children.Add(tblk);
        }

        /// <summary>
        /// Draws a text in the specified area.
        /// </summary>
        /// <param name="s">Text to draw.</param>
        /// <param name="area">Area where the text is to be drawn.</param>
        /// <param name="textWrapping">Text wrapping mode.</param>
        public void DrawString(string s, _Rect area, DorviRo.TextWrapping textWrapping = DorviRo.TextWrapping.None)
        {
            // The width is fixed to the area, so text is laid out within it; truncation is mapped
            // to no wrapping, and the area height is not applied.
            var tblk = new TextBlock() { Text = s, Foreground = _fill, Margin = new Thickness(), Width = area.Width };
            switch (textWrapping)
            {
                case DorviRo.TextWrapping.None:
                    tblk.TextWrapping = Windows.UI.Xaml.TextWrapping.NoWrap;
                    break;
                case DorviRo.TextWrapping.Wrap:
                    tblk.TextWrapping = Windows.UI.Xaml.TextWrapping.Wrap;
                    break;
                case DorviRo.TextWrapping.Truncate:
                    tblk.TextWrapping = Windows.UI.Xaml.TextWrapping.NoWrap;
                    break;
            }
            UpdateFont(tblk);
            Canvas.SetLeft(tblk, area.Left);
            Canvas.SetTop(tblk, area.Top);
            if (_clip != null)
            {
                tblk.Clip = new RectangleGeometry() { Rect = new Rect(_clip.Rect.Left - area.Left, _clip.Rect.Top - area.Top, _clip.Rect.Width, _clip.Rect.Height) };
            }
            _cnv.Children.Add(tblk);

        }

        /// <summary>
        /// Draws a rotated text in the specified area.
        /// </summary>
        /// <param name="s">Text to draw.</param>
        /// <param name="pos">Start point of the drawing.</param>
        /// <param name="center">Center of the rotation.</param>
        /// <param name="angle">Rotation angle.</param>
        public void DrawStringRotated(string s, _Point pos, _Point center, double angle)
        {
            var tblk = new TextBlock() { Text = s, Foreground = _fill };

            UpdateFont(tblk);
            // This measures through the shared text block, which already uses the current font, so
            // the height matches the drawn text.
            var textSize = MeasureString(s);

            // The text is placed with its top at pos.Y minus the text height, so the rotation
            // center is taken relative to that top-left corner; the height is added back to the y
            // offset to compensate.
            var transform = MathUtils.RotateAt(center.X - pos.X, center.Y - pos.Y + textSize.Height, -angle);
            tblk.RenderTransform = new MatrixTransform() { Matrix = transform };

            var posX = pos.X;
            var posY = pos.Y - textSize.Height;
            if (_clip != null)
            {
                // The clip is rotated by the opposite angle so that, once the element's own
                // rotation is applied, the clip rectangle stays aligned with the canvas.
                var clipTransform = MathUtils.RotateAt(center.X - pos.X, center.Y - pos.Y + textSize.Height, angle);
                tblk.Clip = new RectangleGeometry() { Rect = new Rect(_clip.Rect.X - posX, _clip.Rect.Y - posY, _clip.Rect.Width, _clip.Rect.Height) , Transform = new MatrixTransform() {Matrix = clipTransform} };
            }
            Canvas.SetLeft(tblk, pos.X);
            Canvas.SetTop(tblk, pos.Y - textSize.Height);
            _cnv.Children.Add(tblk);
        }

        /// <summary>
        /// Draws a rendering element.
        /// </summary>
        /// <param name="element">Rendering element to draw.</param>
        /// <param name="x">x-coordinate of the left corner.</param>
        /// <param name="y">y-coordinate of the upper corner.</param>
        public void DrawUIElement(UIElement element, double x, double y)
        {
            if (_clip != null)
            {
                element.Clip = new RectangleGeometry() { Rect = new Rect(_clip.Rect.X - x, _clip.Rect.Y - y, _clip.Rect.Width, _clip.Rect.Height) };
            }
            Canvas.SetLeft(element, x);
            Canvas.SetTop(element, y);
            _cnv.Children.Add(element);
        }

        /// <summary>
        /// Sets the clipping area of the drawing. The following drawing methods support clipping:
        /// this.DrawLine, this.DrawLines, this.DrawPolygon, this.DrawImage, this.DrawRect, 
        /// this.DrawEllipse, this.DrawString, this.DrawStringRotated, this.DrawUIElement.
        /// </summary>
        /// <param name="rect">Clipping area. If null, any clipping is removed. If specified, 
        /// only one clipping area can be active at a time.</param>
        public void SetClipRect(_Rect? rect)
        {
            // A clip with zero or negative width or height is treated the same as no clip.
            if (rect != null && rect.Value.Width >  0 && rect.Value.Height > 0)
            {
                _clip = new RectangleGeometry();
                _clip.Rect = new Rect(rect.Value.Left, rect.Value.Top, rect.Value.Width, rect.Value.Height);
            }
            else
                _clip = null;
        }

        /// <summary>
        /// Draws pie segment.
        /// </summary>
        /// <param name="cx">Pie's horizontal center point.</param>
        /// <param name="cy">Pie's vertical center point.</param>
        /// <param name="radius">Segment's body radius.</param>
        /// <param name="angle">Pie segment's start value in radians.</param>
        /// <param name="sweep">Pie segment's angle in radians.</param>
        public void DrawPieSegment(double cx, double cy, double radius, double angle, double sweep)
        {
            // Validate arguments.
            if (radius <= 0) { return; }
           
            double xRadius = radius, yRadius = radius;
            Point center = new Point(cx, cy);

            // The full-circle test must happen before the sweep is shortened below, because
            // afterwards the sweep no longer equals 2π and the wedge outline would be used.
            bool isFullCircle = (sweep == 2 * Math.PI);
            // An arc whose end point equals its start point draws nothing, so a full turn is
            // shortened by 0.001 radians to leave a visible gap-free ring; only an exact 2π is
            // caught, and larger sweeps pass unchanged.
            if (sweep == 2 * Math.PI) { sweep = 2 * Math.PI - .001; }

            // Calculate angles.
            var startAngle = angle;
            var endAngle = angle + sweep;
            var cosineStart = Math.Cos(startAngle);
            var sineStart = Math.Sin(startAngle);
            var cosineEnd = Math.Cos(endAngle);
            var sineEnd = Math.Sin(endAngle);

            //Figure out start and end points.
            var start = new Point(center.X + xRadius * cosineStart, center.Y + yRadius * sineStart);
            var end = new Point(center.X + xRadius * cosineEnd, center.Y + yRadius * sineEnd);


            // The figure runs center, line out to the start point, arc, line back to center, then
            // closes; for a full circle the two radial lines are dropped and the figure starts on
            // the rim so no seam is drawn from the center.
            var fig = new PathFigure();
            fig.StartPoint = center;
            fig.IsClosed = true;
            fig.Segments = new PathSegmentCollection();

            var ls = new LineSegment();
            ls.Point = start;

            var arc = new ArcSegment();
            arc.Point = end;

            fig.IsFilled = true;
            arc.Size = new Size(xRadius, yRadius);
            // A sweep above π needs the large-arc flag, otherwise the arc between the same two
            // points would take the short way round; for example a sweep of 4 radians would render
            // as about 2.28.
            arc.IsLargeArc = sweep > Math.PI;
            // Clockwise matches increasing angles in screen coordinates, where y grows downward,
            // so angle 0 points right and π/2 points down.
            arc.SweepDirection = SweepDirection.Clockwise;

            var lsToCenter = new LineSegment() { Point = center };

            if (!isFullCircle)
            {
                fig.Segments.Add(ls);
            }
            else
            {
                fig.StartPoint = start;
            }
            fig.Segments.Add(arc);

            if (!isFullCircle)
            {
                fig.Segments.Add(lsToCenter);
            }

            PathGeometry geo = new PathGeometry();
            geo.Figures.Add(fig);

            Windows.UI.Xaml.Shapes.Path p = new Windows.UI.Xaml.Shapes.Path() { Stroke = _stroke, StrokeThickness = _thickness };
            p.Data = geo;

            if (_fill != null)
                p.Fill = _fill;
            if (_strokePattern != null)
                p.StrokeDashArray = GetStrokePattern();
            _cnv.Children.Add(p);
        }

        /// <summary>
        /// Draws donut segment.
        /// </summary>
        /// <param name="cx">Donut's horizontal center point.</param>
        /// <param name="cy">Donut's vertical center point.</param>
        /// <param name="radius">Segment's outer radius.</param>
        /// <param name="innerRadius">Segment's inner radius.</param>
        /// <param name="angle">Donut segment's start value in radians.</param>
        /// <param name="sweep">Donut segment's angle in radians.</param>
        public void DrawDonutSegment(double cx, double cy, double radius, double innerRadius, double angle, double sweep)
        {

            // Validate arguments.
            if (radius <= 0) { return; }
            // A negative inner radius is treated as zero, which makes the inner arc collapse to
            // the center and the segment look like a pie slice.
            if (innerRadius < 0) { innerRadius = 0; }

            // Init sement properties.
            Point center = new Point(cx, cy);
            double outerXRadius = radius, outerYRadius = radius, innerXRadius = innerRadius, innerYRadius = innerRadius;
            // Same shortening as for pie segments so a full ring still has distinct arc end
            // points; the donut has no separate full-circle path, so its radial edges meet at the
            // seam.
            if (sweep == 2 * Math.PI) { sweep = 2 * Math.PI - .001; }
            var startAngle = angle;
            var endAngle = angle + sweep;
            var cosineStart = Math.Cos(startAngle);
            var sineStart = Math.Sin(startAngle);
            var cosineEnd = Math.Cos(endAngle);
            var sineEnd = Math.Sin(endAngle);

            var outerStart = new Point(center.X + outerXRadius * cosineStart, center.Y + outerYRadius * sineStart);
            var outerEnd = new Point(center.X + outerXRadius * cosineEnd, center.Y + outerYRadius * sineEnd);

            var innerEnd = new Point(center.X + innerXRadius * cosineEnd, center.Y + innerYRadius * sineEnd);
            var innerStart = new Point(center.X + innerXRadius * cosineStart, center.Y + innerYRadius * sineStart);

            // The outline goes inner start, out to the outer rim, clockwise along it, in to the
            // inner end, then counterclockwise back along the inner rim; reversing either arc
            // direction would make the two arcs cross instead of enclosing the ring slice.
            var fig = new PathFigure();
            fig.StartPoint = innerStart;
            fig.IsClosed = true;
            fig.Segments = new PathSegmentCollection();

            var outerLs = new LineSegment();
            outerLs.Point = outerStart;

            var outerArc = new ArcSegment();
            outerArc.Point = outerEnd;

            fig.IsFilled = true;
            outerArc.Size = new Size(outerXRadius, outerYRadius);
            outerArc.IsLargeArc = sweep > Math.PI;
            outerArc.SweepDirection = SweepDirection.Clockwise;

            var innerLs = new LineSegment() { Point = innerEnd };
            var innerArc = new ArcSegment();
            innerArc.Point = innerStart;
            innerArc.Size = new Size(innerXRadius, innerYRadius);
            innerArc.IsLargeArc = sweep > Math.PI;
            innerArc.SweepDirection = SweepDirection.Counterclockwise;

            fig.Segments.Add(outerLs);
            fig.Segments.Add(outerArc);
            fig.Segments.Add(innerLs);
            fig.Segments.Add(innerArc);

            PathGeometry geo = new PathGeometry();
            geo.Figures.Add(fig);

            Windows.UI.Xaml.Shapes.Path p = new Windows.UI.Xaml.Shapes.Path() { Stroke = _stroke, StrokeThickness = _thickness };
            p.Data = geo;

            if (_fill != null)
                p.Fill = _fill;
            if (_strokePattern != null)
                p.StrokeDashArray = GetStrokePattern();
            if (_clip != null)
                p.Clip = new RectangleGeometry() { Rect = _clip.Rect };
            _cnv.Children.Add(p);
        }
    }
}
