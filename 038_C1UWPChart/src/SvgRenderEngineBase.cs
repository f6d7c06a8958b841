/*
 * Builds an SVG document in memory by appending one XElement per drawing call to a single root svg
 * element. Stroke, fill, thickness, font and the current clip id are shared state, read at the
 * moment of each draw call, so setters must run before the shapes they affect. Polylines, rects
 * and polygons reference the current clip path. Derived classes supply text measuring, brush
 * handling, color formatting and pie shapes, and ToString serializes the finished document.
 */
using System;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Windows.Foundation;

namespace C1.UWP.Chart
{
    internal abstract class SvgRenderEngineBase : C1.UWP.Core.IRenderEngine
    {
        /// <summary>
        /// Colors are kept as ARGB ints. A fill with zero alpha is written as "none" by the shape methods.
        /// </summary>
        private int _stroke;
        /// <summary>
        /// _fill also serves as the text color in both DrawString overloads.
        /// </summary>
        private int _fill;
        protected double _fontSize;
        protected string _fontFamily;
        private double _strokeThickness;
        private XDocument _doc;
        private XElement _svg;
        private XNamespace xn = "http://www.w3.org/2000/svg";
        /// <summary>
        /// Id of the clipPath that new polylines, rects and polygons reference; null means no
        /// clipping.
        /// </summary>
        private string clipId;
        /// <summary>
        /// Counter that gives each clip path a unique id.
        /// </summary>
        private int idxClip;

        /// <summary>
        /// The root is created in the SVG namespace held by xn, so the child elements built with xn
        /// belong to the same namespace.
        /// </summary>
        public SvgRenderEngineBase(double w, double h)
        {
            _doc = new XDocument();
            _svg = new XElement(xn + "svg");
            _svg.SetAttributeValue("width", w);
            _svg.SetAttributeValue("height", h);
            _doc.Add(_svg);
        }

        /// <summary>
        /// The setters only record state; nothing is written until a draw call.
        /// </summary>
        public void SetStroke(int color)
        {
            _stroke = color;
        }

        public void SetStrokeThickness(double thickness)
        {
            _strokeThickness = thickness;
        }

        public void SetStrokePattern(double[] pattern)
        {
        }

        public void SetFill(int color)
        {
            _fill = color;
        }

        public object SetOpacity(object brush, double opacity)
        {
            return RenderUtils.SetOpacity(brush, opacity);
        }

        public void DrawLine(double x1, double y1, double x2, double y2)
        {
            XElement line = new XElement(xn + "line");
            line.SetAttributeValue("stroke", ArgbToHex(_stroke));
            line.SetAttributeValue("stroke-width", _strokeThickness);
            line.SetAttributeValue("x1", Round(x1));
            line.SetAttributeValue("x2", Round(x2));
            line.SetAttributeValue("y1", Round(y1));
            line.SetAttributeValue("y2", Round(y2));
            _svg.Add(line);
        }

        /// <summary>
        /// Coordinates are rounded to two decimals so the markup stays short; for example, 12.3456
        /// becomes 12.35.
        /// </summary>
        private double Round(double value)
        {
            return Math.Round(value, 2);
        }

        public void DrawLines(double[] xs, double[] ys)
        {
            if (xs != null && ys != null)
            {
                // Only pairs present in both arrays are drawn; null arrays or zero pairs add
                // nothing.
                var len = Math.Min(xs.Length, ys.Length);
                if (len > 0)
                {
                    var line = new XElement(xn + "polyline");
                    line.SetAttributeValue("stroke", ArgbToHex(_stroke));
                    line.SetAttributeValue("stroke-width", _strokeThickness);
                    // A fill of "none" keeps the open polyline from being filled between its ends.
                    line.SetAttributeValue("fill", "none");
                    var sb = new StringBuilder();
                    for (var i = 0; i < len; i++)
                    {
                        // InvariantCulture keeps a dot as the decimal separator, since a comma
                        // would clash with the comma between x and y in the points list.
                        sb.Append(string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0},{1} ", Round(xs[i]), Round(ys[i])));
                    }
                    line.SetAttributeValue("points", sb);
                    if (clipId != null)
                        line.SetAttributeValue("clip-path", "url(#" + clipId + ")");
                    _svg.Add(line);
                }
            }
        }

        public void DrawRect(double x, double y, double w, double h)
        {
            XElement rect = new XElement(xn + "rect");
            // A zero alpha, fully transparent, is written as no fill rather than as a color.
            if (((_fill >> 24) & 0xFF) == 0)
                rect.SetAttributeValue("fill", "none");
            else
                rect.SetAttributeValue("fill", ArgbToHex(_fill));

            rect.SetAttributeValue("stroke", ArgbToHex(_stroke));
            rect.SetAttributeValue("stroke-width", _strokeThickness);

            rect.SetAttributeValue("x", Round(x));
            rect.SetAttributeValue("y", Round(y));

            // Positive widths or heights under 0.05 are widened to 0.1 so very thin bars stay
            // visible. For example, 0.03 becomes 0.1 while 0.05 is kept. Zero and negative sizes
            // go through Round unchanged.
            if (w > 0 && w < 0.05)
            {
                rect.SetAttributeValue("width", .1);
            }
            else
            {
                rect.SetAttributeValue("width", Round(w));
            }
            if (h > 0 && h < 0.05)
            {
                rect.SetAttributeValue("height", .1);
            }
            else
            {
                rect.SetAttributeValue("height", Round(h));
            }

            if (clipId != null)
                rect.SetAttributeValue("clip-path", "url(#" + clipId + ")");

            _svg.Add(rect);
        }

        public void DrawEllipse(double cx, double cy, double rx, double ry)
        {
            XElement ellipse = new XElement(xn + "ellipse");
            // Ellipses, like single lines from DrawLine, never get a clip-path attribute.
            if (((_fill >> 24) & 0xFF) == 0)
                ellipse.SetAttributeValue("fill", "none");
            else
                ellipse.SetAttributeValue("fill", ArgbToHex(_fill));

            ellipse.SetAttributeValue("stroke", ArgbToHex(_stroke));
            ellipse.SetAttributeValue("stroke-width", _strokeThickness);

            ellipse.SetAttributeValue("cx", Round(cx));
            ellipse.SetAttributeValue("cy", Round(cy));
            ellipse.SetAttributeValue("rx", Round(rx));
            ellipse.SetAttributeValue("ry", Round(ry));

            _svg.Add(ellipse);
        }

        public void DrawPolygon(double[] xs, double[] ys)
        {
            if (xs != null && ys != null)
            {
                var len = Math.Min(xs.Length, ys.Length);
                if (len > 0)
                {
                    var line = new XElement(xn + "polygon");
                    line.SetAttributeValue("stroke", ArgbToHex(_stroke));
                    line.SetAttributeValue("stroke-width", _strokeThickness);
                    if (((_fill >> 24) & 0xFF) == 0)
                        line.SetAttributeValue("fill", "none");
                    else
                        line.SetAttributeValue("fill", ArgbToHex(_fill));
                    var sb = new StringBuilder();
                    for (var i = 0; i < len; i++)
                    {
                        sb.Append(string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0},{1} ", Round(xs[i]), Round(ys[i])));
                    }
                    line.SetAttributeValue("points", sb.ToString());
                    if (clipId != null)
                        line.SetAttributeValue("clip-path", "url(#" + clipId + ")");
                    _svg.Add(line);
                }
            }
        }

        public void DrawImage(object source, double x, double y, double w, double h)
        {
            XElement image = new XElement(xn + "image");
            image.SetAttributeValue("x", Round(x));
            image.SetAttributeValue("y", Round(y));
            image.SetAttributeValue("width", Round(w));
            image.SetAttributeValue("height", Round(h));
            // The base GetPixels returns null, so no image element is added unless a derived class
            // returns encoded bytes. Those bytes are embedded as a base64 PNG data URI.
            var pixelArray = GetPixels(source);
            if (pixelArray != null)
            {
                string s = System.Convert.ToBase64String(pixelArray);
                image.SetAttributeValue("href", String.Format("data:image/png;base64,{0}", s));
                _svg.Add(image);
            }
        }

        protected virtual byte[] GetPixels(object source)
        {
            return null;
        }

        public abstract Windows.Foundation.Size MeasureString(string s);
        public abstract void SetStroke(object brush);
        public abstract void SetFill(object brush);
        public abstract void SetFont(C1.UWP.Core.C1Font font);
        protected abstract string ArgbToHex(int argb);
        public abstract void DrawString(string s, Point pos);
        public abstract void DrawStringRotated(string s, Point pos, Point center, double angle);
        public abstract void SetClipRect(Rect? rect);

        public void DrawString(string s, _Point pos)
        {
            XElement text = new XElement(xn + "text");
            Size size = MeasureString(s);
            text.SetValue(s);
            text.SetAttributeValue("fill", ArgbToHex(_fill));
            text.SetAttributeValue("x", pos.X);
            // SVG places text by its baseline, so adding the measured height puts the baseline one
            // text height below pos, making pos roughly the top of the text.
            text.SetAttributeValue("y", pos.Y + size.Height);
            text.SetAttributeValue("font-size", _fontSize);
            text.SetAttributeValue("font-family", _fontFamily);
            _svg.Add(text);
        }

        public void DrawStringRotated(string s, _Point pos, _Point center, double angle)
        {
            XElement text = new XElement(xn + "text");
            Size size = MeasureString(s);
            text.SetValue(s);
            text.SetAttributeValue("fill", ArgbToHex(_fill));
            text.SetAttributeValue("x", pos.X);
            // Here pos.Y is used directly as the baseline, without the height offset that the
            // other DrawString overload adds.
            text.SetAttributeValue("y", pos.Y);
            text.SetAttributeValue("font-size", _fontSize);
            text.SetAttributeValue("font-family", _fontFamily);
            // In SVG's y-down space a positive rotate turns clockwise on screen, so the angle is
            // negated; for example, 90 becomes rotate(-90,cx,cy), a counterclockwise turn around
            // center.
            text.SetAttributeValue("transform", String.Format(System.Globalization.CultureInfo.InvariantCulture, "rotate({0},{1},{2})", -angle, center.X, center.Y));
            _svg.Add(text);
        }

        public abstract void DrawPieSegment(double cx, double cy, double radius, double angle, double sweep);

        public abstract void DrawDonutSegment(double cx, double cy, double radius, double innerRadius, double angle, double sweep);

        public override string ToString()
        {
            // Returns the serialized XML of the whole document built so far.
            return _doc.ToString();
        }

        /// <summary>
        /// Each non-null rect appends a new clipPath with the id clip0, clip1 and so on, grown by 1
        /// on every side and rounded to whole units. For example, (10.4, 20.6, 100, 50) gives x 9,
        /// y 20, width 102, height 52. Shapes drawn afterwards use it until null is passed, which
        /// clears the id but leaves earlier clip paths in the document.
        /// </summary>
        public void SetClipRect(_Rect? clipRect)
        {
            if (clipRect != null)
            {
                var clipPath = new XElement(xn + "clipPath");
                var rect = new XElement(xn + "rect");
                rect.SetAttributeValue("x", Math.Round(clipRect.Value.Left - 1));
                rect.SetAttributeValue("y", Math.Round(clipRect.Value.Top - 1));
                rect.SetAttributeValue("width", Math.Round(clipRect.Value.Width + 2));
                rect.SetAttributeValue("height", Math.Round(clipRect.Value.Height + 2));
                clipPath.Add(rect);
                clipId = "clip" + idxClip++;
                clipPath.SetAttributeValue("id", clipId);
                _svg.Add(clipPath);
            }
            else
            {
                clipId = null;
            }
        }
    }
}
