/*
 * Walks a XAML visual tree and turns each visible element into drawing calls on a
 * TorveRexDocument. Render starts the recursive RenderVisualTree at the root element. For each
 * element, RenderVisualTree first offers it to the document through OnDrawingElement. Unless that
 * handler marks it handled, it sets an optional clip, draws the element with RenderElement, and
 * then recurses into the children in z-order. RenderElement picks a drawing routine by element
 * type, helped by DrawPath, DrawPolygon and StrokeFillRect, while GetBounds maps every element
 * into the root's coordinate space and GetColor reduces brushes to one solid color.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Windows.UI.Xaml.Shapes;
using System.Threading.Tasks;
using Windows.Storage;
using Windows.UI.Xaml.Media.Imaging;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml;
using Windows.Foundation;
using Windows.UI.Xaml.Media;
using Windows.UI;

namespace C1.Xaml.Pdf
{
    /// <summary>
    /// All members are static, so the class is used without instances; its only state is the two
    /// static fields below.
    /// </summary>
    internal class PdfElementRenderer
    {
        /// <summary>
        /// Origin of an element's local space; GetBounds transforms it to find the element's
        /// top-left corner in root coordinates.
        /// </summary>
        static Point _pointEmpty = new Point(0, 0);
        /// <summary>
        /// Uniform scale handed to every DrawingElementEventArgs; this class's own drawing code
        /// never applies it.
        /// </summary>
        static ScaleTransform _resXform = new ScaleTransform() { ScaleX = 3.125, ScaleY = 3.125 };


        /// <summary>
        /// Renders FrameworkElement to PDF.
        /// </summary>
        /// <param name="pdf"> PDF document.</param>
        /// <param name="e">  The FrameworkElement representing PDF content. </param>
        public static async Task Render(TorveRexDocument pdf, FrameworkElement e)
        {
            // The element is its own root, so all bounds are measured from the top-left of the
            // element being rendered.
            await RenderVisualTree(pdf, e, e);
        }

        static async Task RenderVisualTree(TorveRexDocument pdf, FrameworkElement e, FrameworkElement root)
        {
            // Hidden or nearly transparent elements (opacity below 0.1) are skipped together with
            // their whole subtree, because the recursion happens only inside this branch.
            if (e.Visibility == Visibility.Visible && e.Opacity >= 0.1)
            {
                DrawingElementEventArgs elementArgs = new DrawingElementEventArgs(e, root, GetBounds(e, root), _resXform);
                pdf.OnDrawingElement(elementArgs);
                // A handler that sets Handled takes over the element and its entire subtree:
                // neither the element nor any of its children is drawn here.
                if (!elementArgs.Handled)
                {
                    bool clip = e.Clip != null;
                    if (clip)
                    {
                        // Clip.Bounds is in the element's local space; adding the element's
                        // root-relative offset moves it into the space used by all other drawing
                        // calls.
                        var bounds = GetBounds(e, root);
                        var clipBounds = e.Clip.Bounds.ToPoints();
                        clipBounds.X += bounds.Left;
                        clipBounds.Y += bounds.Top;
                        pdf.SetClipRect(clipBounds);
                    }
                    // The element is drawn before its children, so children paint over it.
                    await RenderElement(pdf, e, root);
                    // Each child is paired with its original index so the sort below can fall back
                    // on visual-tree order.
                    List<KeyValuePair<FrameworkElement, int>> list = new List<KeyValuePair<FrameworkElement, int>>();
                    for (int i = 0; i < VisualTreeHelper.GetChildrenCount(e); i++)
                    {
                        FrameworkElement ch = VisualTreeHelper.GetChild(e, i) as FrameworkElement;
                        if (ch != null)
                        {
                            list.Add(new KeyValuePair<FrameworkElement, int>(ch, i));
                        }
                    }
                    // List.Sort is not stable, so ties on ZIndex are broken by the stored child
                    // index; for example, children with ZIndex 0, 1, 0 at indexes 0, 1, 2 render
                    // in the order 0, 2, 1.
                    list.Sort((lhs, rhs) =>
                    {
                        int res = Canvas.GetZIndex(lhs.Key).CompareTo(Canvas.GetZIndex(rhs.Key));
                        if (res == 0)
                            res = lhs.Value.CompareTo(rhs.Value);
                        return res;
                    });

                    foreach (var ch in list)
                    {
                        await RenderVisualTree(pdf, ch.Key, root);
                    }
                    // The clip stays active for the whole subtree and is removed only after all
                    // children are drawn, so each SetClipRect pairs with its own ResetClipRect
                    // even when clips nest.
                    if (clip)
                    {
                        pdf.ResetClipRect();
                    }
                }
            }
        }

        /// <summary>
        /// Draws only the element's own content, not its children. The stricter opacity test here
        /// (0.8) means an element with opacity between 0.1 and 0.8 is not drawn itself, while
        /// RenderVisualTree still visits its children.
        /// </summary>
        static async Task RenderElement(TorveRexDocument pdf, FrameworkElement e, FrameworkElement root)
        {
            if (e.Opacity >= 0.8 && e.Visibility == Visibility.Visible)
            {
                var rc = GetBounds(e, root);
                if (e is Rectangle rect)
                {
                    var thickness = new Thickness(rect.StrokeThickness);
                    // A default Size means no corner rounding.
                    StrokeFillRect(pdf, e, rc, rect.Fill, rect.Stroke, thickness, new Size());
                }
                else if (e is Ellipse ellipse)
                {
                    // The fill is drawn even when Fill is null, because GetColor turns null into
                    // Transparent.
                    pdf.FillEllipse(GetColor(ellipse.Fill), rc);
                    if (ellipse.StrokeThickness > 0)
                    {
                        var pen = new Pen(GetColor(ellipse.Stroke), ellipse.StrokeThickness);
                        pdf.DrawEllipse(pen, rc);
                    }
                }
                else if (e is Border border && (rc.Width >= 2 || rc.Height >= 2))
                {
                    // Only CornerRadius.TopLeft is read, and it serves as both the horizontal and
                    // the vertical radius.
                    Size corners = new Size(border.CornerRadius.TopLeft, border.CornerRadius.TopLeft);

                    // The walk follows Parent, the logical parent, rather than the visual tree,
                    // and stops at the first ancestor Border that has any Background.
                    if (e.Opacity == 1)
                    {
                        // find parent that has background, fill it, since we don't render parent for single element
                        for (var frm = e.Parent as FrameworkElement; frm != null; frm = frm.Parent as FrameworkElement)
                        {
                            if (frm is Border parentBorder && parentBorder.Background != null)
                            {
                                pdf.FillRectangle(GetColor(parentBorder.Background), rc);
                                break;
                            }
                        }
                    }
                         
                    StrokeFillRect(pdf, e, rc, border.Background, border.BorderBrush, border.BorderThickness, corners);
                }
                else if (e is TextBlock textBlock)
                {            
                    // The document's DrawString reads the TextBlock's text and styling; only the
                    // target rectangle is computed here.
                    pdf.DrawString(textBlock, rc);
                }
                else if (e.GetType().Name == "TextBoxView")
                {
                    // Text boxes are rendered as TextBlocks
                    DependencyObject tb = e;
                    // Walks up the visual tree until a TextBox ancestor is found; if there is
                    // none, the loop ends at the top of the tree and nothing is drawn.
                    while(true)
                    {
                        tb = VisualTreeHelper.GetParent(tb);
                        if (tb == null)
                            break;
                        else if (tb is TextBox)
                            {
                            TextBox box = tb as TextBox;

                            // A temporary TextBlock copies the box's text and font settings so the
                            // same DrawString overload can render it. It is never added to the
                            // visual tree, and the rectangle used is the TextBoxView's, not the
                            // TextBox's.
                            TextBlock text = new TextBlock();
                            text.HorizontalAlignment = box.HorizontalAlignment;
                            text.VerticalAlignment = box.VerticalAlignment;
                            text.Clip = box.Clip;
                            text.Text = box.Text;
                            text.TextAlignment = box.TextAlignment;
                            text.TextWrapping = box.TextWrapping;
                            text.FontFamily = box.FontFamily;
                            text.FontSize = box.FontSize;
                            text.FontWeight = box.FontWeight;
                            text.FontStretch = box.FontStretch;
                            text.FontStyle = box.FontStyle;
                            text.Foreground = box.Foreground;
                            pdf.DrawString(text, rc);
                            break;
                        }
                    }
                }
                else if (e is Image image)
                {
                    // Only BitmapImage sources are drawn; any other BitmapSource falls through
                    // with nothing drawn.
                    var bis = image.Source as BitmapSource;
                    FrameworkElement fe = image.Parent as FrameworkElement;
                    if (bis is BitmapImage bi)
                    {
                        // The pixels are reloaded from UriSource through
                        // ResourceLoader.GetResourceAsync into a new WriteableBitmap sized from
                        // the image's pixel dimensions.
                        var wb = new WriteableBitmap(bi.PixelWidth, bi.PixelHeight);
                        var storageFile = await ResourceLoader.GetResourceAsync(bi.UriSource);

                        // The parent's bounds serve as a guide rectangle that is passed along with
                        // the image bounds.
                        Rect guideRect = new Rect();
                        if (fe != null)
                            guideRect = GetBounds(fe, root);
                        
                        wb.SetSource(await storageFile.OpenReadAsync());

                        // A default new Rect() is not equal to Rect.Empty, so a parentless image
                        // still takes the two-rectangle overload with a zero guide. Only a failed
                        // GetBounds selects the single-rectangle call.
                        if (!guideRect.Equals(Rect.Empty))
                            pdf.DrawImage(wb, rc, guideRect);
                        else
                            pdf.DrawImage(wb, rc);
                    }
                }
                else if (e is Panel panel)
                {
                    // Panels contribute only their background; a null Background yields a
                    // transparent fill.
                    pdf.FillRectangle(GetColor(panel.Background), rc);
                }
                else if (e is Path path)
                {
                    DrawPath(path, pdf, rc);
                }
                else if (e is Polygon polygon)
                {
                    DrawPolygon(polygon, pdf, rc);
                }
                else if (e is Line line)
                {
                    // The stroke width here goes through ToPoints, whereas the Ellipse and Path
                    // pens take StrokeThickness as is.
                    var pen = new Pen(GetColor(line.Stroke), line.StrokeThickness.ToPoints());
                    if (line.StrokeDashArray.Count > 0)
                    {
                        pen.DashOffset = line.StrokeDashOffset.ToPoints();
                        pen.DashStyle = DashStyle.Custom;
                        pen.DashPattern = line.StrokeDashArray.ToArray();
                    }
                    // Line coordinates are local to the line, so each one is offset by the
                    // element's root-relative top-left corner.
                    pdf.DrawLine(pen, rc.X + line.X1.ToPoints(), rc.Y + line.Y1.ToPoints(), rc.X + line.X2.ToPoints(), rc.Y + line.Y2.ToPoints());
                }
            }
        }

        /// <summary>
        /// Converts a PathGeometry into arrays of points and segment markers and hands each figure
        /// to the document separately; every other Geometry type goes to DrawElement.
        /// </summary>
        static void DrawPath(Path path, TorveRexDocument pdf, Rect bounds)
        {
            PathGeometry data = null;
            if (path.Data is PathGeometry)
                data = (PathGeometry)path.Data;
            
            if (data != null)
            {
                Pen pen = new Pen(GetColor(path.Stroke), path.StrokeThickness);
                Color fill = GetColor(path.Fill);
                // Both lists are reused and cleared for each figure. startpoints holds 0 for the
                // figure start, and each later marker equals the number of points its segment
                // added: 1 for a line, 2 for a quadratic curve, 3 for a cubic curve.
                List<Point> points = new List<Point>();
                List<byte> startpoints = new List<byte>();
                foreach (PathFigure figure in data.Figures)
                {
                    points.Clear();
                    startpoints.Clear();
                    // Every coordinate goes through ToPoints and is offset by the element's
                    // root-relative top-left corner; only the arc radii are converted without an
                    // offset.
                    points.Add(new Point(bounds.X + figure.StartPoint.X.ToPoints(), bounds.Y + figure.StartPoint.Y.ToPoints()));
                    startpoints.Add(0);
                    // Read for each figure; it decides below whether this figure is filled and
                    // drawn closed.
                    bool flag = figure.IsClosed;
                    foreach (PathSegment segment in figure.Segments)
                    {
                        if (segment is LineSegment)
                        {
                            points.Add(new Point(bounds.X + ((LineSegment)segment).Point.X.ToPoints(), bounds.Y + ((LineSegment)segment).Point.Y.ToPoints()));
                            startpoints.Add(1);
                        }
                        else if (segment is QuadraticBezierSegment)
                        {
                            points.Add(new Point(bounds.X + ((QuadraticBezierSegment)segment).Point1.X.ToPoints(), bounds.Y + ((QuadraticBezierSegment)segment).Point1.Y.ToPoints()));
                            points.Add(new Point(bounds.X + ((QuadraticBezierSegment)segment).Point2.X.ToPoints(), bounds.Y + ((QuadraticBezierSegment)segment).Point2.Y.ToPoints()));
                            startpoints.Add(2);
                        }
                        else if (segment is BezierSegment)
                        {
                            // a Bezier curve requires an endpoint and two control points
                            points.Add(new Point(bounds.X + ((BezierSegment)segment).Point1.X.ToPoints(), bounds.Y + ((BezierSegment)segment).Point1.Y.ToPoints()));
                            points.Add(new Point(bounds.X + ((BezierSegment)segment).Point2.X.ToPoints(), bounds.Y + ((BezierSegment)segment).Point2.Y.ToPoints()));
                            points.Add(new Point(bounds.X + ((BezierSegment)segment).Point3.X.ToPoints(), bounds.Y + ((BezierSegment)segment).Point3.Y.ToPoints()));
                            startpoints.Add(3);
                        }
                        else if (segment is PolyLineSegment)
                        {
                            foreach (Point pt in ((PolyLineSegment)segment).Points)
                            {
                                points.Add(new Point(bounds.X + pt.X.ToPoints(), bounds.Y + pt.Y.ToPoints()));
                                startpoints.Add(1);
                            }
                        }
                        else if (segment is PolyQuadraticBezierSegment)
                        {
                            // Points are added one by one, but a marker is written only after
                            // every second point, so 4 points yield markers 2, 2, and an odd
                            // trailing point gets no marker.
                            int i = 0;
                            foreach (Point pt in ((PolyQuadraticBezierSegment)segment).Points)
                            {
                                points.Add(new Point(bounds.X + pt.X.ToPoints(), bounds.Y + pt.Y.ToPoints()));
                                i++;
                                if (i % 2 == 0)
                                    startpoints.Add(2);
                            }
                        }
                        else if (segment is PolyBezierSegment)
                        {
                            // One marker is written per three points, so 7 points yield markers 3,
                            // 3, and the seventh point is left unmarked.
                            int i = 0;
                            foreach (Point pt in ((PolyBezierSegment)segment).Points)
                            {
                                points.Add(new Point(bounds.X + pt.X.ToPoints(), bounds.Y + pt.Y.ToPoints()));
                                i++;
                                if (i % 3 == 0)
                                    startpoints.Add(3);
                            }
                        }
                        else if (segment is ArcSegment)
                        {
                            double cx = bounds.X + ((ArcSegment)segment).Point.X.ToPoints();
                            double cy = bounds.Y + ((ArcSegment)segment).Point.Y.ToPoints();
                            double rx = ((ArcSegment)segment).Size.Width.ToPoints();
                            double ry = ((ArcSegment)segment).Size.Height.ToPoints();
                            double a = ((ArcSegment)segment).RotationAngle * Math.PI / 180;
                            var dir = ((ArcSegment)segment).SweepDirection;

                            // d is a quarter turn, positive for Clockwise and negative otherwise;
                            // it places the third point 90 degrees from the first around the
                            // segment point.
                            double d = Math.PI * (dir == SweepDirection.Clockwise ? 0.5 : -0.5);

                            // The arc is approximated as one cubic segment of three points around
                            // the segment point. RotationAngle is given in degrees and is
                            // converted to radians before Math.Cos and Math.Sin.
                            points.Add(new Point(cx + Math.Cos(a) * rx, cy + Math.Sin(a) * ry));
                            points.Add(new Point(cx - Math.Sin(a) * rx, cy + Math.Cos(a) * ry));
                            points.Add(new Point(cx + Math.Cos(a + d) * rx, cy + Math.Sin(a + d) * ry));

                            startpoints.Add(3);
                        }
                    }

                    Point[] pts = points.ToArray();
                    byte[] starts = startpoints.ToArray();
                    // A figure that holds only its start point is skipped.
                    if (pts.Length > 1)
                    {
                        // The flag is added to the last marker, so a figure ending in a line
                        // segment ends with 129 instead of 1.
                        starts[starts.Length - 1] += 128;// close the path
                        // Each figure is drawn on its own, so the fill and close decision follows
                        // that figure's IsClosed value.
                        if (flag)
                        {
                            // Open figures are only stroked, never filled.
                            pdf.FillPath(fill, pts, starts, true);
                        }

                        pdf.DrawPath(pen, pts, starts, flag);
                    }
                }
            }
            else
            {
                DrawElement(path, pdf, bounds);
            }
        }

        /// <summary>
        /// Polygon points get the same conversion and offset as path points. The shape is filled
        /// with the alternate rule and then outlined, so the outline lies over the fill.
        /// </summary>
        static void DrawPolygon(Polygon polygon, TorveRexDocument pdf, Rect bounds)
        {
            Pen pen = new Pen(GetColor(polygon.Stroke), polygon.StrokeThickness);
            Color fill = GetColor(polygon.Fill);
            List<Point> points = new List<Point>();
            foreach (Point pt in polygon.Points)
            {
                points.Add(new Point(bounds.X + pt.X.ToPoints(), bounds.Y + pt.Y.ToPoints()));
            }
            Point[] pts = points.ToArray();
            // Two or fewer points cannot enclose an area, so they go to DrawElement instead.
            if (pts.Length > 2)
            {
                pdf.FillPolygon(fill, pts, FillMode.Alternate);
                pdf.DrawPolygon(pen, pts);

            }
            else
            {
                DrawElement(polygon, pdf, bounds);
            }
        }
        

        static void DrawElement(FrameworkElement e, TorveRexDocument pdf, Rect bounds)
        {
        }

        static Rect GetBounds(FrameworkElement e, FrameworkElement root)
        {
            // Uses the element's laid-out RenderSize.
            return GetBounds(e, root, e.RenderSize);
        }

        static Rect GetBounds(FrameworkElement e, FrameworkElement root, Size sz)
        {
            // Transforms the local corners (0,0) and (width,height) into root space and builds the
            // rectangle between them. Math.Abs keeps the size non-negative when a transform flips
            // an axis, while the origin stays the transformed (0,0). If either transform fails,
            // the result is Rect.Empty.
            var xForm = e.TransformToVisual(root);

            Point p;
            if (!xForm.TryTransform(_pointEmpty, out p))
                return Rect.Empty;
            Point p1;
            if (!xForm.TryTransform(new Point(sz.Width, sz.Height), out p1))
                return Rect.Empty;
            var bounds = new Rect(p.X, p.Y, Math.Abs(p1.X - p.X), Math.Abs(p1.Y - p.Y));
            if (e.FlowDirection == FlowDirection.RightToLeft)
            {
                // X is mirrored across the root width using the untransformed width; for example,
                // root width 500, X 100 and width 50 give 500 - 100 - 50 = 350.
                bounds.X = root.RenderSize.Width - bounds.X - sz.Width;
            }
            // Conversion with ToPoints happens last, after the mirroring, which works in root
            // units.
            return bounds.ToPoints();
        }

        /// <summary>
        /// Returns the rotation of the element's transform to the window in degrees, from atan2 of
        /// M21 and M11; for example, M11 = 0 and M21 = 1 give 90.
        /// </summary>
        internal static double GetAngleTransform(FrameworkElement e)
        {
            var xform = GetTransform(e);
            var angle = Math.Atan2(xform.M21, xform.M11) * 180 / Math.PI;
            return angle;
        }

        /// <summary>
        /// Returns M11 and M22 as the X and Y scale factors; any nonzero rotation replaces the
        /// matrix with identity, so a rotated element reports a scale of 1, 1.
        /// </summary>
        internal static Point GetScaleTransform(FrameworkElement e)
        {
            var xform = GetTransform(e);
            if (Math.Atan2(xform.M21, xform.M11) != 0)
                xform = Matrix.Identity;
            return new Point(xform.M11, xform.M22);
        }

        /// <summary>
        /// Falls back to identity for a null or parentless element, and also when TransformToVisual
        /// throws or returns something other than a MatrixTransform, since the failed cast is
        /// caught too.
        /// </summary>
        internal static Matrix GetTransform(FrameworkElement e)
        {
            var xform = Matrix.Identity;
            if (e != null && e.Parent != null)
            {
                try
                {
                    xform = ((MatrixTransform)e.TransformToVisual(null)).Matrix;
                }
                catch { } // WinRT bug
            }
            return xform;
        }

        /// <summary>
        /// Reduces a brush to one color: a SolidColorBrush gives its own color, a
        /// LinearGradientBrush gives its averaged stops, and null or any other brush type gives
        /// Transparent.
        /// </summary>
        static Color GetColor(Brush br)
        {
            var scb = br as SolidColorBrush;
            if (scb != null)
                return scb.Color;
            var grb = br as LinearGradientBrush;
            if (grb != null)
                return GetColor(grb.GradientStops);
            return Colors.Transparent;
        }

        /// <summary>
        /// Averages R, G and B over the stops with integer division and forces alpha to 255,
        /// ignoring stop offsets and alphas; for example, stops (255,0,0) and (0,0,255) give
        /// (127,0,127).
        /// </summary>
        static Color GetColor(GradientStopCollection gsc)
        {
            int r = 0, g = 0, b = 0;
            foreach (var gs in gsc)
            {
                var sc = gs.Color;
                r += sc.R;
                g += sc.G;
                b += sc.B;
            }
            return Color.FromArgb(255, (byte)(r / gsc.Count), (byte)(g / gsc.Count), (byte)(b / gsc.Count));
        }

        /// <summary>
        /// Fills rc first and then draws the border on top. A uniform thickness becomes one outline
        /// that shares the fill's corner size. Unequal sides are painted as up to four unrounded
        /// filled strips along the inner edges.
        /// </summary>
        static void StrokeFillRect(TorveRexDocument pdf, FrameworkElement e, Rect rc, Brush fill, Brush stroke, Thickness thickness, Size corners)
        {
            // Only the scale factors are used: each side's width is multiplied by the horizontal
            // or vertical scale before ToPoints, so a side of 2 on an element scaled by 1.5
            // becomes 3 before conversion.
            var xform = GetScaleTransform(e);
            pdf.FillRectangle(GetColor(fill), rc, corners);

            if (thickness.Top == thickness.Bottom && thickness.Top == thickness.Left && thickness.Top == thickness.Right)
            {
                if (thickness.Top > 0)
                {
                    var penWidth = (thickness.Left * xform.X).ToPoints();
                    var pen = new Pen(GetColor(stroke), penWidth);
                    pdf.DrawRectangle(pen, rc, corners);
                }
            }
            else
            {
                var clrStroke = GetColor(stroke);
                if (thickness.Left > 0)
                {
                    var w = (thickness.Left * xform.X).ToPoints();
                    // The left and right strips span the full height and overlap the top and
                    // bottom strips at the corners.
                    pdf.FillRectangle(clrStroke, CreateSafeRect(rc.X, rc.Y, w, rc.Height));
                }
                if (thickness.Top > 0)
                {
                    var h = (thickness.Top * xform.Y).ToPoints();
                    pdf.FillRectangle(clrStroke, CreateSafeRect(rc.X, rc.Y, rc.Width, h));
                }
                if (thickness.Right > 0)
                {
                    var w = (thickness.Right * xform.X).ToPoints();
                    pdf.FillRectangle(clrStroke, CreateSafeRect(rc.Right - w, rc.Y, w, rc.Height));
                }
                if (thickness.Bottom > 0)
                {
                    var h = (thickness.Bottom * xform.Y).ToPoints();
                    pdf.FillRectangle(clrStroke, CreateSafeRect(rc.X, rc.Bottom - h, rc.Width, h));
                }
            }
        }

        /// <summary>
        /// A negative width is flipped and x moved left by it, keeping the same span; for example,
        /// x 10 with w -4 becomes x 6 with w 4. Height is passed through unchanged.
        /// </summary>
        static Rect CreateSafeRect(double x, double y, double w, double h)
        {
            if (w < 0)
            {
                w = -w;
                x -= w;
            }
            return new Rect(x, y, w, h);
        }
    }
}
