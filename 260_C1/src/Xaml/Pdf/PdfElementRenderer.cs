/*
 * Walks a XAML visual tree and draws each visible element into a TorveRexDocument, with element
 * bounds converted from pixels to PDF points. Render starts RenderVisualTree at the root. For each
 * element, the document's drawing event is raised first, and a handler can take the element over.
 * Then any clip is applied, the element is drawn through RenderElement, its FrameworkElement
 * children are rendered in Z-order, and the clip is reset. RenderElement chooses a drawing routine
 * by element type. GetColor reduces brushes to a single solid color, and rectangles and borders go
 * through StrokeFillRect.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices.WindowsRuntime;
using System.Threading.Tasks;
using System.Windows.Input;
using Windows.UI;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Imaging;
using Windows.Foundation;
using Windows.Storage.Streams;
using Windows.UI.Xaml.Shapes;
using Point = Windows.Foundation.Point;
using Rect = Windows.Foundation.Rect;
using Windows.Graphics.Imaging;
using Windows.Storage;

namespace C1.Xaml.Pdf
{
    internal class PdfElementRenderer
    {
        /// <summary>
        /// Origin point; transforming it gives the element's top-left corner in root coordinates.
        /// </summary>
        private static Point _pointEmpty = new Point(0, 0);
        /// <summary>
        /// Scales by 300/96, about 3.125 on each axis; it is only handed to drawing-event handlers
        /// through DrawingElementEventArgs.
        /// </summary>
        private static ScaleTransform _resXform = new ScaleTransform { ScaleX = 300d / 96d, ScaleY = 300 / 96d };

		#region Rendering

		/// <summary>
		/// The element serves as its own root, so every bound is measured from its top-left corner.
		/// </summary>
		public static async Task Render(TorveRexDocument pdf, FrameworkElement e)
        {
            await RenderVisualTree(pdf, e, e);
        }

        private static async Task RenderVisualTree(TorveRexDocument pdf, FrameworkElement e, FrameworkElement root)
        {
            // A non-visible element skips its whole subtree, children included.
            if (e.Visibility == Windows.UI.Xaml.Visibility.Visible)
            {
                var args = new DrawingElementEventArgs(e, root, GetBounds(e, root), _resXform);
                pdf.OnDrawingElement(args);
                // A handled element draws nothing itself, sets no clip and does not render its
                // children.
                if (args.Handled)
                {
                    return ;
                }

                bool clip = e.Clip != null;
                if (clip)
                {
                    Rect rc = GetBounds(e, root);
                    // Clip bounds are relative to the element, so they are shifted by the
                    // element's position in root coordinates.
                    Rect rcClip = TorveRexDocumentBase.ToPoints(e.Clip.Bounds); // this is in px
                    rcClip.X += rc.Left;
                    rcClip.Y += rc.Top;
                    pdf.SetClipRect(rcClip);
                }

                // The element is drawn before its children so that the children paint over it.
                await RenderElement(pdf, e, root);

                // Each child is stored with its tree index so the sort can break ties, because
                // List.Sort is not stable.
                var children = new List<KeyValuePair<FrameworkElement, int>>();
                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(e); i++)
                {
                    var child = VisualTreeHelper.GetChild(e, i) as FrameworkElement;
                    if (child != null)
                        children.Add(new KeyValuePair<FrameworkElement, int>(child, i));
                }

                //Sort List To Calculate Elements Based On "Canvas.Zindex" And THen "i" Of VisualTreeHelper to retain actual Z-Order that pdf gets generated
                children.Sort((lhs, rhs) =>
                {
                    // For example, children at indices 0, 1 and 2 with ZIndex 0, 1 and 0 render in
                    // the order 0, 2, 1.
                    var compareResult = Canvas.GetZIndex(lhs.Key).CompareTo(Canvas.GetZIndex(rhs.Key));
                    if (compareResult == 0)
                        compareResult = lhs.Value.CompareTo(rhs.Value);
                    return compareResult;
                });


                foreach (var child in children)
                {
                    await RenderVisualTree(pdf, child.Key, root);
                }

                // The clip is reset only when this element set one, and only after the children,
                // so the clip also covers them.
                if (clip)
                {
                    pdf.ResetClipRect();
                }
            }
        }

        private static async Task RenderElement(TorveRexDocument pdf, FrameworkElement e, FrameworkElement root)
        {
            // Only this element is skipped; RenderVisualTree still renders its children.
            if (e.Opacity < 0.8) // skip semitransparent elements
                return;

            Rect bounds = GetBounds(e, root);

            if (e is Rectangle)
            {
                var rect = (Rectangle)e;
                var thickness = new Thickness(rect.StrokeThickness);
                // A Rectangle has one uniform stroke thickness and no corner rounding, hence the
                // empty Size.
                StrokeFillRect(pdf, e, bounds, rect.Fill, rect.Stroke, thickness, new Size());
           }
            else if (e is Ellipse)
            {
                var ell = (Ellipse)e;
                // The fill is drawn even with a null brush; GetColor then yields Transparent.
                pdf.FillEllipse(GetColor(ell.Fill), bounds);
                if (ell.StrokeThickness > 0)
                {
                    var pen = new Pen(GetColor(ell.Stroke), ell.StrokeThickness);
                    pdf.DrawEllipse(pen, bounds);
                }
            }
            else if (e is Border)
            {
                var border = (Border)e;
                // Only the TopLeft radius is read, and it is used for every corner.
                var size = new Size(border.CornerRadius.TopLeft, border.CornerRadius.TopLeft);
                StrokeFillRect(pdf, e, bounds, border.Background, border.BorderBrush, border.BorderThickness, size);
            }
            else if (e is TextBlock)
            {
                var block = (TextBlock)e;
                pdf.DrawString(block, bounds);
            } 
            else if (e.GetType().Name == "TextBoxView") // winrt runtime's TextBox
            {
                // we need to get the parent TextBox control

                DependencyObject topdelme = e;
                // Walks up the parents to the nearest TextBox; if the root of the tree is reached
                // first, nothing is drawn.
                do
                {
                    topdelme = VisualTreeHelper.GetParent(topdelme);
                    if (topdelme == null)
                        return;

                } while (!(topdelme is TextBox));

                var parelement = (TextBox)topdelme;

                // create a temp TextBlock
                TorveRexDocument current = pdf;

                // Text and font settings are copied onto a TextBlock outside the tree so
                // DrawString can treat it like a normal TextBlock, placed at the view's own
                // bounds.
                var textblockfake = new TextBlock();
                textblockfake.HorizontalAlignment = parelement.HorizontalAlignment;
                textblockfake.VerticalAlignment = parelement.VerticalAlignment;
                textblockfake.Clip = parelement.Clip;
                textblockfake.Text = parelement.Text;
                textblockfake.TextAlignment = parelement.TextAlignment;
                textblockfake.TextWrapping = parelement.TextWrapping;
                textblockfake.FontFamily = parelement.FontFamily;
                textblockfake.FontSize = parelement.FontSize;
                textblockfake.FontWeight = parelement.FontWeight;
                textblockfake.FontStretch = parelement.FontStretch;
                textblockfake.FontStyle = parelement.FontStyle;
                textblockfake.Foreground = parelement.Foreground;

                // and render that accordingly
                current.DrawString(textblockfake, bounds);
            }
            else if (e is Image)
            {
                var img = (Image)e;
                var bi = img.Source as BitmapSource;
                var par = img.Parent as FrameworkElement;
                // Only BitmapImage sources are drawn. The pixels are reloaded from UriSource
                // through ResourceLoader into a WriteableBitmap sized to the source's pixel
                // dimensions.
                if (bi is BitmapImage)
                {
                    var bmp = new WriteableBitmap(bi.PixelWidth, bi.PixelHeight);

                    StorageFile sf = await ResourceLoader.GetResourceAsync(((BitmapImage)bi).UriSource);
                    var fn = sf;
                    Rect rc = Rect.Empty;
                    // The parent's bounds are passed as an extra rectangle when the parent is a
                    // FrameworkElement.
                    if (par != null)
                        rc = GetBounds(par, root);
                    bmp.SetSource(await fn.OpenReadAsync());
                    if (!rc.Equals(Rect.Empty))
                        pdf.DrawImage(bmp, bounds, rc);
                    else
                        pdf.DrawImage(bmp, bounds);
                }
            }
            else if (e is Panel)
            {
                var panel = (Panel)e;
                // The panel background is flattened to one color, which is Transparent for a null
                // brush or any brush other than a solid or linear gradient brush.
                pdf.FillRectangle(GetColor(panel.Background), bounds);
            }
            else if (e is Path)
            {
                var path = (Path)e;
                DrawPath(path, pdf, bounds);
            }
            else if (e is Line)
            {
                var line = (Line)e;
                // Stroke thickness and dash offset are converted to points, while the dash pattern
                // is copied unchanged; the endpoints are offset by the element's top-left corner.
                Pen pen = new Pen(GetColor(line.Stroke), TorveRexDocumentBase.ToPoints(line.StrokeThickness));
                if (line.StrokeDashArray.Count > 0)
                {
                    pen.DashOffset = TorveRexDocumentBase.ToPoints(line.StrokeDashOffset);
                    pen.DashStyle = DashStyle.Custom;
                    pen.DashPattern = line.StrokeDashArray.ToArray();
                }

                pdf.DrawLine(pen, bounds.X + TorveRexDocumentBase.ToPoints(line.X1), bounds.Y + TorveRexDocumentBase.ToPoints(line.Y1),
                    bounds.X + TorveRexDocumentBase.ToPoints(line.X2), bounds.Y + TorveRexDocumentBase.ToPoints(line.Y2));
            }
        }


		/// <summary>
		/// The path geometry is never read; a WriteableBitmap with the path's render size,
		/// truncated to whole pixels (10.7 becomes 10), is drawn into bounds.
		/// </summary>
		private static void DrawPath(Path path, TorveRexDocument pdf, Rect bounds)
        {
            Size sz = path.RenderSize;
            
			var bmp = new WriteableBitmap((int)sz.Width, (int)sz.Height);
			pdf.DrawImage(bmp, bounds);

		}

		private static Rect GetBounds(FrameworkElement e, FrameworkElement root)
        {
            return GetBounds(e, root, e.RenderSize);
        }

        /// <summary>
        /// Transforms the origin and the far corner (sz) into root coordinates and takes absolute
        /// differences, so a flipping transform still gives a positive size. For example, an
        /// unscaled element at (10,20) with size 50x30 gives (10,20,50,30) in pixels before
        /// ToPoints. If either transform fails, Rect.Empty is returned.
        /// </summary>
        private static Rect GetBounds(FrameworkElement e, FrameworkElement root, Size sz)
        {
			GeneralTransform xform = e.TransformToVisual(root);
			
			Point pt;
            if (!xform.TryTransform(_pointEmpty, out pt))
                return Rect.Empty;

            Point ptSize;
            if (!xform.TryTransform(new Point(sz.Width, sz.Height), out ptSize))
                return Rect.Empty;

			var rc = new Rect(pt.X, pt.Y,
				Math.Abs(ptSize.X - pt.X), Math.Abs(ptSize.Y - pt.Y));

			if (e.FlowDirection == FlowDirection.RightToLeft)
			{
				// The X position is mirrored across the root width using the untransformed width:
				// with a root width of 400, X=10 and width 50, X becomes 340.
				Size rootRenderSize = root.RenderSize;
				
				rc.X = rootRenderSize.Width - rc.X - sz.Width;
			}

            return TorveRexDocumentBase.ToPoints(rc);  // adjust for pdf resolution
        }

		/// <summary>
		/// Returns the horizontal (M11) and vertical (M22) scale of the element-to-window
		/// transform, so rotation and skew are ignored. If the element has no Parent, or the
		/// transform is not a MatrixTransform, the identity scale (1,1) is returned.
		/// </summary>
		internal static Point GetScaleTransform(FrameworkElement e)
        {
            var mx = Matrix.Identity;
            if (e != null && e.Parent != null)  // only supported on components in visual tree
            {
                try
                {
                    mx = ((MatrixTransform)e.TransformToVisual(null)).Matrix;
                }
                catch { }
            }
            return new Point(mx.M11, mx.M22);
        }

        /// <summary>
        /// A solid brush gives its color, and a linear gradient gives the average of its stops. Any
        /// other brush, including null, gives Transparent.
        /// </summary>
        private static Color GetColor(Brush br)
        {
            var sb = br as SolidColorBrush;
            if (sb != null)
            {
                return sb.Color;
            }

            var lbr = br as LinearGradientBrush;
            if (lbr != null)
            {
                return GetColor(lbr.GradientStops);
            }
            
            return Colors.Transparent;
        }

        /// <summary>
        /// Averages R, G and B across the stops with full alpha, ignoring stop alpha and offsets.
        /// For example, stops (255,0,0) and (0,0,255) give (127,0,127).
        /// </summary>
        private static Color GetColor(GradientStopCollection gsc)
        {
            int r = 0, g = 0, b = 0;
            foreach (var gs in gsc)
            {
                var color = gs.Color;
                r += color.R;
                g += color.G;
                b += color.B;
            }
            return Color.FromArgb(255, (byte)(r / gsc.Count), (byte)(g / gsc.Count), (byte)(b / gsc.Count));
        }

        /// <summary>
        /// Fills rc first and then strokes over it. A uniform thickness becomes one rectangle
        /// outline whose pen width is scaled by the X factor. Uneven sides become filled strips
        /// inside rc, each scaled by the X or Y factor for its axis and drawn without corner
        /// rounding.
        /// </summary>
        private static void StrokeFillRect(TorveRexDocument pdf, FrameworkElement e, Rect rc, Brush fill, Brush stroke, Thickness thickness, Size corners)
        {
            var scale = GetScaleTransform(e);
            pdf.FillRectangle(GetColor(fill), rc, corners);
            if (thickness.Top == thickness.Bottom && thickness.Top == thickness.Left && thickness.Top == thickness.Right)
            {
                if (thickness.Top > 0)
                {
                    var thick = TorveRexDocumentBase.ToPoints(thickness.Left * scale.X);
                    var pen = new Pen(GetColor(stroke), thick);
                    pdf.DrawRectangle(pen, rc, corners);
                }
            }
            else
            {
                var strokeClr = GetColor(stroke);
                if (thickness.Left > 0)
                {
                    var thick = TorveRexDocumentBase.ToPoints(thickness.Left * scale.X);
                    pdf.FillRectangle(strokeClr, CreateSafeRect(rc.X, rc.Y, thick, rc.Height));
                }
                if (thickness.Top > 0)
                {
                    var thick = TorveRexDocumentBase.ToPoints(thickness.Top * scale.Y);
                    pdf.FillRectangle(strokeClr, CreateSafeRect(rc.X, rc.Y, rc.Width, thick));
                }
                if (thickness.Right > 0)
                {
                    var thick = TorveRexDocumentBase.ToPoints(thickness.Right * scale.X);
                    pdf.FillRectangle(strokeClr, CreateSafeRect(rc.Right - thick, rc.Y, thick, rc.Height));
                }
                if (thickness.Bottom > 0)
                {
                    var thick = TorveRexDocumentBase.ToPoints(thickness.Bottom * scale.Y);
                    pdf.FillRectangle(strokeClr, CreateSafeRect(rc.X, rc.Bottom - thick, rc.Width, thick));
                }
            }
        }

        /// <summary>
        /// Turns a negative width into the same strip drawn leftward from x: x=100 with w=-5
        /// becomes x=95 with w=5. Height is passed through unchanged.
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

		#endregion
	}
}
