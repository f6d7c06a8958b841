using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices.WindowsRuntime;
using System.Threading.Tasks;

using Windows.Foundation;
using Windows.Storage;
using Windows.UI;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Imaging;
using Windows.UI.Xaml.Shapes;
using Windows.Storage.Streams;

namespace C1.Xaml.Word
{
    /// <summary>
    /// Renders FrameworkElements into a ElbeLioDocument.
    /// </summary>
    /// <remarks>
    /// ElbeLioDocument has a few drawing primitives that mimick a subset of WPF drawing API, 
    /// such as <see cref="ElbeLioDocument.DrawRectangle"/>. This class leverages those to 
    /// make all XAML elements automatically printable.
    /// </remarks>
    internal class RtfElementRenderer
    {
        #region Fields and data

        private Rect _rc;
        private double _xScale, _yScale;
        private ElbeLioDocument _doc;
        private static Point _pointEmpty = new Point(0, 0);
        /// <summary>
        /// This transform is shared by all instances and handed to every DrawingElementEventArgs.
        /// </summary>
        private static ScaleTransform _resXform = new ScaleTransform { ScaleX = 96 / 30.72, ScaleY = 96 / 30.72 };

        #endregion

        #region Ctor and initialization

        // instances of RtfElementRenderer are normally created internally by the print system.
        internal RtfElementRenderer(ElbeLioDocument doc, Rect rc, double xScale, double yScale)
        {
            _xScale = xScale;
            _yScale = yScale;
            _doc = doc;
            _rc = rc;
        }

        #endregion

        #region Rendering

        // render entire visual tree
        /// <summary>
        /// Renders a <see cref="FrameworkElement"/> into a <see cref="ElbeLioDocument"/>.
        /// </summary>
        /// <param name="e">FrameworkElement to render, combined with any FrameworkElements contained in, referenced by, or otherwise part of the visual tree of the FrameworkElement.</param>
        public async Task Render(FrameworkElement e)
        {
            await RenderVisualTree(e, e);
        }

        // render entire tree rooted on the given element
        // 1. render current element (if any)
        // 2. include children in order, sorted by ZIndex
        // 3. respect children clipping path.
        private async Task RenderVisualTree(FrameworkElement e, FrameworkElement root)
        {
            // skip invisible elements
            if (e.Visibility != Visibility.Visible)
                return;

            // give event handlers a chance to handle the element first
            var e1 = new DrawingElementEventArgs(e, root, GetBounds(e, root), _resXform);
            // A handler that sets Handled suppresses this element and its whole subtree, including
            // clipping and children.
            _doc.OnDrawingElement(e1);
            if (e1.Handled)
                return;

            // apply clipping
            bool clip = e.Clip != null;
            if (clip)
            {
                var trect = GetBounds(e, root);
                var clipRect = ElbeLioDocument.ToPoints(e.Clip.Bounds);
                clipRect.X += trect.Left;
                clipRect.Y += trect.Top;
                // Clip bounds are relative to the element, so they are shifted by the element's
                // top-left in document units.
                _doc.SetClipRect(clipRect);
            }

            // prints elements on this node first
            await RenderElement(e, root);

            // sort child elements by ZIndex so they overlap correctly
            var list = new List<KeyValuePair<FrameworkElement, int>>();
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(e); i++)
            {
                var child = VisualTreeHelper.GetChild(e, i) as FrameworkElement;
                // Children that are not FrameworkElements are skipped and never rendered.
                if (child != null)
                {
                    list.Add(new KeyValuePair<FrameworkElement, int>(child, i));
                }
            }
            list.Sort((lhs, rhs) =>
            {
                // Children sort by ZIndex first, then by their original child index. List.Sort is
                // not stable, so this tiebreak keeps visual-tree order among equal ZIndex values.
                int z = Windows.UI.Xaml.Controls.Canvas.GetZIndex(lhs.Key).CompareTo(Windows.UI.Xaml.Controls.Canvas.GetZIndex(rhs.Key));
                if (z == 0)
                    z = lhs.Value.CompareTo(rhs.Value);
                return z;
            });

            // render sorted children
            foreach (var kvp in list)
            {
                // The same root is passed down so every bounds calculation stays relative to one
                // coordinate space.
                await RenderVisualTree(kvp.Key, root);
            }

            // restore clipping
            if (clip)
            {
                // This undoes the SetClipRect above. It runs after the children so that they are
                // clipped too.
                _doc.ResetClipRect();
            }
        }

        // render one element on the visual tree rooted on the given root element
        private async Task RenderElement(FrameworkElement e, FrameworkElement root)
        {
            // actually render this specific element
            if (e.Opacity >= 0.8)
            {
                var eb = GetBounds(e, root);

                if (e is Rectangle)
                {
                    var e2 = (Rectangle)e;
                    var t1 = new Thickness(e2.StrokeThickness);
                    // Rectangle strokes are uniform on all sides and have no corner rounding here.
                    StrokeFillRect(_doc, e, eb, e2.Fill, e2.Stroke, t1, new Size(0, 0));
                }
                else if (e is Ellipse)
                {
                    var e2 = (Ellipse)e;
                    // The fill is always drawn. Brushes other than solid or linear gradient give
                    // Transparent.
                    _doc.FillEllipse(GetColor(e2.Fill), eb);
                    // The outline is drawn only when the stroke thickness is positive.
                    if (e2.StrokeThickness > 0)
                    {
                        var p = new Pen(GetColor(e2.Stroke), e2.StrokeThickness);
                        _doc.DrawEllipse(p, eb);
                    }
                }
                else if (e is Border)
                {
                    var e2 = (Border)e;
                    // Only the TopLeft radius is used, for both axes and for all four corners.
                    var size = new Size(e2.CornerRadius.TopLeft, e2.CornerRadius.TopLeft);
                    StrokeFillRect(_doc, e, eb, e2.Background, e2.BorderBrush, e2.BorderThickness, size);
                }
                else if (e is TextBlock)
                {
                    var e2 = (TextBlock)e;
                    _doc.DrawString(e2, eb, true);
                }
                else if (e is RichTextBlock || e is TextBox || e is CheckBox || e is RadioButton)
                {
                    // draw the element ourselves (as a bitmap)
                    await DrawElement(e, eb);
                }
                else if (e.GetType().Name == "TextBoxView")
                {
                    // e is part of a TextBox, but we can't cast it because TextBoxView isn't public
                    // so get the parent element and get the element's text
                    var textBoxParent = (DependencyObject)e;
                    // Walk up the parents until a TextBox is reached. If the root of the tree is
                    // hit first, nothing is drawn.
                    do
                    {
                        textBoxParent = VisualTreeHelper.GetParent(textBoxParent);

                        if (textBoxParent == null) return;
                    } while (!(textBoxParent is TextBox));

                    var elem = (TextBox)textBoxParent;

                    // The TextBox's text and font settings are copied into a TextBlock because
                    // DrawString takes a TextBlock.
                    var textBlock = new TextBlock
                    {
                        HorizontalAlignment = elem.HorizontalAlignment,
                        VerticalAlignment = elem.VerticalAlignment,
                        Clip = elem.Clip,
                        Text = elem.Text,
                        TextAlignment = elem.TextAlignment,
                        TextWrapping = elem.TextWrapping,
                        FontFamily = elem.FontFamily,
                        FontSize = elem.FontSize,
                        FontWeight = elem.FontWeight,
                        FontStretch = elem.FontStretch,
                        FontStyle = elem.FontStyle,
                        Foreground = elem.Foreground
                    };

                    _doc.DrawString(textBlock, eb, false);
                }
                else if (e is Image)
                {
                    var img = (Image)e;
                    var src = img.Source as BitmapSource;
                    var clipRect = Rect.Empty;
                    var parent = img.Parent as FrameworkElement;
                    var bmpi = src as BitmapImage;

                    if (bmpi != null)
                    {
                        // The bitmap is sized from the source's pixel dimensions. Its content is
                        // reloaded from UriSource rather than read from the displayed image.
                        var wbSrc = new WriteableBitmap(bmpi.PixelWidth, bmpi.PixelHeight);
                        var file = await ResourceLoader.GetResourceAsync(bmpi.UriSource);
                        // When a parent exists, its bounds become the clip, so the image is cut to
                        // its container.
                        if (parent != null)
                            clipRect = GetBounds(parent, root);

                        var findFile = await file.OpenReadAsync();

                        wbSrc.SetSource(findFile);

                        if (!clipRect.Equals(Rect.Empty))
                            _doc.DrawImage(wbSrc, eb, clipRect);
                        else
                            _doc.DrawImage(wbSrc, eb);
                    }
                }
                else if (e is Panel)
                {
                    // draw background (panels that don't have background are probably not useful)
                    var panel = e as Panel;
                    // A panel draws only its background. When that brush is null or unsupported,
                    // the fill is Transparent.
                    _doc.FillRectangle(GetColor(panel.Background), eb);
                }
                else if (e is Path)
                {
                    // draw path as a WriteableBitmap
                    var path = (Path)e;
                    DrawPath(path, eb);
                }
                else if (e is Line)
                {
                    // draw line
                    var line = (Line)e;
                    var pen = new Pen(GetColor(line.Stroke), ElbeLioDocument.ToPoints(line.StrokeThickness));
                    // Dash settings apply only when the line has a non-empty dash array. Otherwise
                    // the pen stays solid.
                    if (line.StrokeDashArray.Count > 0)
                    {
                        pen.DashOffset = ElbeLioDocument.ToPoints(line.StrokeDashOffset);
                        pen.DashStyle = DashStyle.Custom;
                        pen.DashPattern = line.StrokeDashArray.ToArray();
                    }
                    // Line endpoints are relative to the element, so they are offset by the
                    // element's document position.
                    _doc.DrawLine(pen, eb.X + ElbeLioDocument.ToPoints(line.X1), eb.Y + ElbeLioDocument.ToPoints(line.Y1), eb.X + ElbeLioDocument.ToPoints(line.X2), eb.Y + ElbeLioDocument.ToPoints(line.Y2));
                }
            }
        }

        // draw or render child element
        private async Task DrawElement(UIElement element, Rect bounds)
        {
            // render element as a bitmap
            var rtb = new RenderTargetBitmap();
            // RenderTargetBitmap captures the element as currently rendered on screen, so it must
            // be part of the live visual tree.
            await rtb.RenderAsync(element);
            // The pixel buffer is copied into a WriteableBitmap of the same pixel size, which is
            // what DrawImage accepts.
            var wbr = new WriteableBitmap(rtb.PixelWidth, rtb.PixelHeight);
            (await rtb.GetPixelsAsync()).CopyTo(wbr.PixelBuffer);

            // and draw it
            _doc.DrawImage(wbr, bounds);
        }

        // draws path as a WritableBitmap
        private void DrawPath(Path path, Rect bounds)
        {
            var sz = path.RenderSize;
            var wb = new WriteableBitmap((int)sz.Width, (int)sz.Height);
            _doc.DrawImage(wb, bounds);
        }

        #endregion

        #region Private

        // gets absolute bounds of an element that's part of the visual tree rooted on a given node
        private Rect GetBounds(FrameworkElement e, FrameworkElement root)
        {
            return GetBounds(e, root, e.RenderSize);
        }
        private Rect GetBounds(FrameworkElement e, FrameworkElement root, Size sz)
        {
            // get element bounds on root element
            var gt = e.TransformToVisual(root);
            Point pt1, pt2;
            // If either corner cannot be mapped to the root, Rect.Empty is returned and callers
            // receive it as the bounds.
            if (!gt.TryTransform(_pointEmpty, out pt1))
                return Rect.Empty;
            if (!gt.TryTransform(new Point(sz.Width, sz.Height), out pt2))
                return Rect.Empty;

            // build absolute rectangle
            var rc = new Rect(pt1.X, pt1.Y, Math.Abs(pt2.X - pt1.X), Math.Abs(pt2.Y - pt1.Y));

            // compensate for RightToLeft elements
            if (e.FlowDirection == FlowDirection.RightToLeft)
            {
                // For right-to-left elements, X is measured from the root's right edge instead.
                // For example, a root 500 wide with rc.X = 100 and width 50 gives X = 500 - 100 -
                // 50 = 350.
                rc.X = root.RenderSize.Width - rc.X - sz.Width;
            }

            // convert to document units
            var bb = ElbeLioDocument.ToPoints(rc);

            // apply document scaling
            double x = (bb.Left * _xScale) + _rc.Left;
            double y = (bb.Top * _yScale) + _rc.Top;
            // Width and height are scaled only, not offset.
            double w = (bb.Width * _xScale);
            double h = (bb.Height * _yScale);

            // return bounding rectangle
            return new Rect(x, y, w, h);
        }

        // gets ScaleTransform to convert form XAML units to points applied to an element
        // (handles the case where the element has been transformed and scaled).
        internal static Point GetScaleTransform(FrameworkElement e)
        {
            var matrix = Matrix.Identity;
            // Without a parent, the identity matrix is kept, so the scale is 1 on both axes.
            if (e != null && e.Parent != null) // not true of popup children (no visual parent)...
            {
                try
                {
                    var tf = e.TransformToVisual(null);
                    // If the transform is not a MatrixTransform, the cast throws and the catch
                    // keeps the identity scale.
                    matrix = ((MatrixTransform)tf).Matrix;
                }
                catch
                {
                    // ignore
                }
            }
            // Only the diagonal scale factors are taken. Rotation and skew terms of the matrix are
            // not used.
            return new Point(matrix.M11, matrix.M22);
        }

        // gets Color to use when drawing a Brush
        private static Color GetColor(Brush br)
        {
            var scb = br as SolidColorBrush;
            if (scb != null)
            {
                return scb.Color;
            }
            var gsc = br as LinearGradientBrush;
            if (gsc != null)
            {
                return GetColor(gsc.GradientStops);
            }
            // Any other brush type maps to Transparent.
            return Colors.Transparent;
        }
        private static Color GetColor(GradientStopCollection gsc)
        {
            int r = 0, g = 0, b = 0;
            foreach (var gs in gsc)
            {
                var cr = gs.Color;
                r += cr.R;
                g += cr.G;
                b += cr.B;
            }
            // The colour is the plain average of each stop's RGB, with alpha forced to opaque.
            // Integer division truncates, so stops (255,0,0) and (0,0,255) give (127,0,127).
            return Color.FromArgb(255, Convert.ToByte(r / gsc.Count), Convert.ToByte(g / gsc.Count), Convert.ToByte(b / gsc.Count));
        }

        // fill and stroke rectangle
        private static void StrokeFillRect(ElbeLioDocument doc, FrameworkElement e, Rect rc, Brush fill, Brush stroke, Thickness thickness, Size corners)
        {
            var tfm = GetScaleTransform(e);

            doc.FillRectangle(GetColor(fill), rc, corners);

            // stroke/borders
            var t = thickness;
            // When all four sides are equal, a single stroked rectangle honours the corner size.
            // Otherwise each side is filled as a separate band with square corners.
            if (t.Top == t.Bottom && t.Top == t.Left && t.Top == t.Right)
            {
                if (t.Top > 0)
                {
                    // The thickness is multiplied by the element's on-screen scale before it is
                    // converted to points.
                    var t1 = ElbeLioDocument.ToPoints(t.Left * tfm.X);
                    var p1 = new Pen(GetColor(stroke), t1);
                    doc.DrawRectangle(p1, rc, corners);
                }
            }
            else
            {
                var clrStroke = GetColor(stroke);
                if (t.Left > 0)
                {
                    var t1 = ElbeLioDocument.ToPoints(t.Left * tfm.X);
                    doc.FillRectangle(clrStroke, CreateSafeRect(rc.X, rc.Y, t1, rc.Height));
                }
                if (t.Top > 0)
                {
                    var t1 = ElbeLioDocument.ToPoints(t.Top * tfm.Y);
                    doc.FillRectangle(clrStroke, CreateSafeRect(rc.X, rc.Y, rc.Width, t1));
                }
                if (t.Right > 0)
                {
                    var t1 = ElbeLioDocument.ToPoints(t.Right * tfm.X);
                    // The right band is placed inside the right edge so it lies within rc.
                    doc.FillRectangle(clrStroke, CreateSafeRect(rc.Right - t1, rc.Y, t1, rc.Height));
                }
                if (t.Bottom > 0)
                {
                    var t1 = ElbeLioDocument.ToPoints(t.Bottom * tfm.Y);
                    // The bottom band sits inside the bottom edge, for the same reason.
                    doc.FillRectangle(clrStroke, CreateSafeRect(rc.X, rc.Bottom - t1, rc.Width, t1));
                }
            }
        }

        // create a Rectangle that's guaranteed to have positive width and height
        private static Rect CreateSafeRect(double x, double y, double w, double h)
        {
            if (w < 0)
            {
                w = -w;
                x -= w;
            }
            return new Rect(x, y, w, h);
        }
        #endregion
    }
}
