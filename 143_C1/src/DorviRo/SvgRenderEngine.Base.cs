/*
 * Builds an SVG document in memory as a drawing surface. The constructor creates the root svg
 * element with the given size. The Set methods store stroke, fill, dash pattern and clipping state
 * in fields, and each later Draw call reads that state and appends a new element to the root, so
 * elements paint in call order. Derived classes turn ARGB ints into hex colours and opacity, and
 * supply fonts, text measurement and image bytes. ToString serializes the result.
 */
using System;
using System.Xml.Linq;
using System.Text;
using System.Collections.Generic;
using System.Globalization;

namespace DorviRo
{
    internal abstract class SvgRenderEngineBase : IRenderEngine2
    {
        /// <summary>
        /// All shapes are created in the SVG namespace; text boxes switch to the XHTML namespace
        /// inside a foreignObject.
        /// </summary>
        protected XNamespace xn = "http://www.w3.org/2000/svg";

        /// <summary>
        /// Stroke and fill are ARGB ints, converted only when an element is written, so a change
        /// affects later elements and leaves earlier ones as they are.
        /// </summary>
        int _stroke;
        /// <summary>
        /// Comma-joined dash lengths; empty means a solid line, and no stroke-dasharray attribute
        /// is written then.
        /// </summary>
        string _strokePattern = string.Empty;
        int _fill;
        double _strokeThickness;

        XDocument _doc;
        protected XElement _svg;
        protected XElement _defs;
        protected double _fontSizeInPixels;
        protected bool _fontItalic;

        /// <summary>
        /// Counter that makes each clipPath id unique (clip0, clip1, ...); clipId is the id now in
        /// force, or null for no clipping.
        /// </summary>
        int idxClip;
        string clipId;

        /// <summary>
        /// Read by the text methods for font-size and font-family; when _fontUnit is empty,
        /// DrawString writes the size in px.
        /// </summary>
        protected double _fontSize;
        protected string _fontFamily;
        protected string _fontUnit;

        public SvgRenderEngineBase(double w, double h)
        {
            _doc = new XDocument();
            _svg = new XElement(xn + "svg");
            // Doubles passed to SetAttributeValue go through XmlConvert, so numbers use '.'
            // whatever the current culture.
            _svg.SetAttributeValue("width", w);
            _svg.SetAttributeValue("height", h);
            _doc.Add(_svg);
        }

        #region IRenderEngine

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
            // Reset first, so a null pattern turns dashing off again.
            _strokePattern = string.Empty;
            if (pattern != null)
            {
                var len = pattern.Length;
                for (int i = 0; i < len; i++)
                {
                    string s = (i == len - 1) ? string.Empty : ",";
                    // Invariant culture keeps decimal points from clashing with the comma
                    // separators; e.g. {4, 2.5} becomes "4,2.5".
                    _strokePattern = _strokePattern + pattern[i].ToString(CultureInfo.InvariantCulture) + s;
                }
            }
        }
        public void SetFill(int color)
        {
            _fill = color;
        }
        public abstract void SetStroke(object brush);
        public abstract void SetFill(object brush);
        /// <summary>
        /// Sets the font.
        /// </summary>
        /// <param name="font">should only be System.Drawing.Font or System.Windows.Media.FontFamily</param>
        public abstract void SetFont(object font);
        public object SetOpacity(object brush, double opacity)
        {
            return RenderUtils.SetOpacity(brush, opacity);
        }

        public void DrawLine(double x1, double y1, double x2, double y2)
        {
            var line = new XElement(xn + "line");
            line.SetAttributeValue("stroke", ArgbToHex(_stroke));
            line.SetAttributeValue("stroke-width", _strokeThickness);
            if (!string.IsNullOrEmpty(_strokePattern))
            {
                line.SetAttributeValue("stroke-dasharray", _strokePattern);
            }
            line.SetAttributeValue("x1", Round(x1));
            line.SetAttributeValue("x2", Round(x2));
            line.SetAttributeValue("y1", Round(y1));
            line.SetAttributeValue("y2", Round(y2));
            _svg.Add(line);
        }

        /// <summary>
        /// Two decimals keep the output short; coordinates are rounded this way before they are
        /// written.
        /// </summary>
        protected double Round(double value)
        {
            return Math.Round(value, 2);
        }

        public void DrawLines(double[] xs, double[] ys)
        {
            if (xs == null || ys == null)
                return;

            // Only pairs present in both arrays are drawn; extra entries in the longer array are
            // ignored, and null or empty input adds nothing.
            int count = Math.Min(xs.Length, ys.Length);
            if (count <= 0)
                return;

            var polyline = new XElement(xn + "polyline");
            polyline.SetAttributeValue("stroke", ArgbToHex(_stroke));
            polyline.SetAttributeValue("stroke-width", _strokeThickness);
            if (!string.IsNullOrEmpty(_strokePattern))
            {
                polyline.SetAttributeValue("stroke-dasharray", _strokePattern);
            }
            // A polyline is open, so fill is set to none to keep the area under the line
            // unpainted.
            polyline.SetAttributeValue("fill", "none");
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < count; i++)
            {
                // Each point is written as "x,y " with a trailing space; SVG accepts that space as
                // a separator.
                sb.Append(string.Format(CultureInfo.InvariantCulture, "{0},{1} ", Round(xs[i]), Round(ys[i])));
            }
            polyline.SetAttributeValue("points", sb);

            // Clipping set by SetClipRect is applied to the polylines, rects and polygons drawn
            // after it.
            if (clipId != null)
            {
                polyline.SetAttributeValue("clip-path", "url(#" + clipId + ")");
            }

            _svg.Add(polyline);
        }

        public void DrawRect(double x, double y, double w, double h)
        {
            var rect = new XElement(xn + "rect");
            rect.SetAttributeValue("fill", ArgbToHex(_fill));
            rect.SetAttributeValue("fill-opacity", GetOpacity(_fill));
            rect.SetAttributeValue("stroke", ArgbToHex(_stroke));
            rect.SetAttributeValue("stroke-width", _strokeThickness);
            if (!string.IsNullOrEmpty(_strokePattern))
            {
                rect.SetAttributeValue("stroke-dasharray", _strokePattern);
            }
            rect.SetAttributeValue("x", Round(x));
            rect.SetAttributeValue("y", Round(y));
            // Widths strictly between 0 and 0.05 are raised to 0.1 so very thin bars stay visible;
            // e.g. w 0.004 would round to 0. Zero and negative widths go through Round unchanged.
            if (w > 0 && w < 0.05)
            {
                rect.SetAttributeValue("width", 0.1);
            }
            else
            {
                rect.SetAttributeValue("width", Round(w));
            }
            // Same floor for the height.
            if (h > 0 && h < 0.05)
            {
                rect.SetAttributeValue("height", 0.1);
            }
            else
            {
                rect.SetAttributeValue("height", Round(h));
            }

            if (clipId != null)
            {
                rect.SetAttributeValue("clip-path", "url(#" + clipId + ")");
            }

            _svg.Add(rect);
        }

        public void DrawEllipse(double cx, double cy, double rx, double ry)
        {
            var ellipse = new XElement(xn + "ellipse");
            ellipse.SetAttributeValue("fill", ArgbToHex(_fill));
            ellipse.SetAttributeValue("fill-opacity", GetOpacity(_fill));
            ellipse.SetAttributeValue("stroke", ArgbToHex(_stroke));
            ellipse.SetAttributeValue("stroke-width", _strokeThickness);
            if (!string.IsNullOrEmpty(_strokePattern))
            {
                ellipse.SetAttributeValue("stroke-dasharray", _strokePattern);
            }
            ellipse.SetAttributeValue("cx", Round(cx));
            ellipse.SetAttributeValue("cy", Round(cy));
            ellipse.SetAttributeValue("rx", Round(rx));
            ellipse.SetAttributeValue("ry", Round(ry));
            _svg.Add(ellipse);
        }

        public void DrawPolygon(double[] xs, double[] ys)
        {
            if (xs == null || ys == null)
                return;

            int count = Math.Min(xs.Length, ys.Length);
            if (count <= 0)
                return;

            var polygon = new XElement(xn + "polygon");
            polygon.SetAttributeValue("stroke", ArgbToHex(_stroke));
            polygon.SetAttributeValue("stroke-width", _strokeThickness);
            if (!string.IsNullOrEmpty(_strokePattern))
            {
                polygon.SetAttributeValue("stroke-dasharray", _strokePattern);
            }
            polygon.SetAttributeValue("fill", ArgbToHex(_fill));
            polygon.SetAttributeValue("fill-opacity", GetOpacity(_fill));

            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < count; i++)
            {
                sb.Append(string.Format(CultureInfo.InvariantCulture, "{0},{1} ", Round(xs[i]), Round(ys[i])));
            }
            // Unlike the polyline, a polygon is closed and filled with the current fill colour and
            // opacity.
            polygon.SetAttributeValue("points", sb.ToString());

            if (clipId != null)
            {
                polygon.SetAttributeValue("clip-path", "url(#" + clipId + ")");
            }

            _svg.Add(polygon);
        }

        public void DrawImage(Object source, double x, double y, double w, double h)
        {
            var image = new XElement(xn + "image");
            image.SetAttributeValue("x", Round(x));
            image.SetAttributeValue("y", Round(y));
            image.SetAttributeValue("width", Round(w));
            image.SetAttributeValue("height", Round(h));
            // The element is added only when GetPixels returns bytes; the base version returns
            // null, so an image appears only when a derived class supplies pixels.
            var pixels = GetPixels(source);
            if (pixels != null)
            {
                var base64 = Convert.ToBase64String(pixels);
                // Whatever bytes are returned are labelled as PNG in the data URI.
                image.SetAttributeValue("href", string.Format("data:image/png;base64,{0}", base64));
                _svg.Add(image);
            }
        }

        /// <summary>
        /// Override to turn an image source into encoded bytes; null means skip the image.
        /// </summary>
        protected virtual byte[] GetPixels(object source)
        {
            return null;
        }

        public void DrawString(string s, _Point pos)
        {
            var t = new XElement(xn + "text");
            var sz = MeasureString(s);
            t.SetValue(s);
            t.SetAttributeValue("fill", ArgbToHex(_fill));
            t.SetAttributeValue("x", pos.X);
            // SVG places text by its baseline, so the font size is added to y to bring the top of
            // the text near pos.Y.
            t.SetAttributeValue("y", pos.Y + _fontSize);
            t.SetAttributeValue("font-size", _fontSize.ToString(CultureInfo.InvariantCulture) + (string.IsNullOrEmpty(_fontUnit) ? "px" : _fontUnit));
            t.SetAttributeValue("font-family", _fontFamily);

            _svg.Add(t);
        }

        public void DrawString(string s, _Rect area, TextWrapping textWrapping = TextWrapping.None)
        {
            // A switch holding a foreignObject lets the browser lay out the text as HTML, which
            // gives wrapping that plain SVG text lacks.
            XElement sw = new XElement(xn + "switch");
            var fo = new XElement(xn + "foreignObject");
            fo.SetAttributeValue("x", area.Left);
            fo.SetAttributeValue("y", area.Top);
            fo.SetAttributeValue("width", area.Width);
            // The box is four times the area's height so text that runs past the area is not cut
            // off.
            fo.SetAttributeValue("height", area.Height * 4);
            XNamespace xhtml = "http://www.w3.org/1999/xhtml";
            XElement p = new XElement(xhtml + "p");
            p.SetValue(s);

            // Styles are collected as key/value pairs and joined as "key:value" with ';' between,
            // giving e.g. "color:#...;font-size:12px;...".
            Dictionary<string, string> style = new Dictionary<string, string>();
            style.Add("color", ArgbToHex(_fill));
            style.Add("font-size", _fontSize.ToString(CultureInfo.InvariantCulture) + (string.IsNullOrEmpty(_fontUnit) ? "px" : _fontUnit));
            style.Add("font-family", _fontFamily);
            style.Add("margin", "0px");
            style.Add("padding", "0px");
            // Margin and padding are zeroed so the paragraph starts at the box's top left corner.
            style.Add("-webkit-margin-before", "0px");
            style.Add("-webkit-margin-after", "0px");
            // Wrap breaks long words to fit the width; any other value keeps the text on one line.
            if (textWrapping == TextWrapping.Wrap)
            {
                style.Add("word-wrap", "break-word");
            }
            else
            {
                style.Add("white-space", "nowrap");
            }

            StringBuilder sb = new StringBuilder();
            foreach (var kv in style)
            {
                if (sb.Length != 0)
                    sb.Append(";");
                sb.Append(kv.Key + ":" + kv.Value);
            }
            p.SetAttributeValue("style", sb.ToString());

            sw.Add(fo);
            fo.Add(p);

            _svg.Add(sw);
        }

        public void DrawStringRotated(string s, _Point pos, _Point center, double angle)
        {
            var t = new XElement(xn + "text");
            var sz = MeasureString(s);
            t.SetValue(s);
            t.SetAttributeValue("fill", ArgbToHex(_fill));
            t.SetAttributeValue("x", pos.X);
            t.SetAttributeValue("y", pos.Y);
            // Unlike DrawString, y is not shifted and font-size is written without a unit.
            t.SetAttributeValue("font-size", _fontSize);
            t.SetAttributeValue("font-family", _fontFamily);
            // The angle is negated before it goes into SVG rotate(angle, cx, cy), which turns the
            // text around center.
            t.SetAttributeValue("transform", string.Format(CultureInfo.InvariantCulture, "rotate({0},{1},{2})", -angle, center.X, center.Y));

            _svg.Add(t);
        }

        public abstract _Size MeasureString(string s);
        public abstract _Size MeasureString(string s, _Size layoutSize);

        #endregion

        #region helpers

        protected abstract string ArgbToHex(int argb);

        protected abstract double GetOpacity(int argb);

        public override string ToString()
        {
            return _doc.ToString();
        }

        #endregion

        public void SetClipRect(_Rect? clipRect)
        {
            // Each call with a rect adds a new clipPath and makes it current; null stops clipping
            // for later shapes and leaves earlier ones clipped.
            if (clipRect.HasValue)
            {
                var clipPath = new XElement(xn + "clipPath");
                var rect = new XElement(xn + "rect");
                // The clip rect is grown by 1 on every side and rounded to whole numbers, so
                // strokes on the edge are not cut; e.g. Left 10.4 and Width 50.3 give x 9 and
                // width 52.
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

        #region ** drawing helpers

        public void DrawPieSegment(double cx, double cy, double radius, double angle, double sweep)
        {
            var path = new XElement(xn + "path");

            // The wedge runs from the center to the arc start, along the arc, and back to the
            // center when Z closes the path.
            _Point start = new _Point(cx, cy);
            _Point startEdge = new _Point(cx + Math.Cos(angle) * radius, cy + Math.Sin(angle) * radius);
            _Point endEdge = new _Point(cx + Math.Cos(angle + sweep) * radius, cy + Math.Sin(angle + sweep) * radius);
            // SVG needs the large-arc flag for sweeps over half a turn; e.g. 3π/2 sets it to 1.
            // The sweep flag is always 1, so the arc runs in the direction of growing angle.
            int largeArcFlag = (sweep > Math.PI) ? 1 : 0;
            string pathData = string.Empty;
            // An SVG arc whose end equals its start draws nothing, so a full circle ends 0.1 below
            // its start point instead.
            if (sweep >= 2* Math.PI)
            {
                pathData = string.Format(CultureInfo.InvariantCulture, "M{0} {1} A{2} {3} 0 {4} 1 {5} {6} Z",
                startEdge.X, startEdge.Y, radius, radius, largeArcFlag, startEdge.X, startEdge.Y + 0.1);
            }
            else
            {
                pathData = string.Format(CultureInfo.InvariantCulture, "M{0} {1} L{2} {3} A{4} {5} 0 {6} 1 {7} {8} Z",
                                 start.X, start.Y, startEdge.X, startEdge.Y, radius, radius, largeArcFlag, endEdge.X, endEdge.Y);
            }
            path.SetAttributeValue("d", pathData);
            // Only fill is written, so segments get no stroke attribute.
            path.SetAttributeValue("fill", ArgbToHex(_fill));

            _svg.Add(path);
        }

        public void DrawDonutSegment(double cx, double cy, double radius, double innerRadius, double angle, double sweep)
        {
            var path = new XElement(xn + "path");

            _Point startEdge = new _Point(cx + Math.Cos(angle) * radius, cy + Math.Sin(angle) * radius);
            _Point endEdge = new _Point(cx + Math.Cos(angle + sweep) * radius, cy + Math.Sin(angle + sweep) * radius);
            _Point insideStart = new _Point(cx + Math.Cos(angle) * innerRadius, cy + Math.Sin(angle) * innerRadius);
            _Point insideEnd = new _Point(cx + Math.Cos(angle + sweep) * innerRadius, cy + Math.Sin(angle + sweep) * innerRadius);
            // The outer arc is drawn with sweep flag 1 and the inner arc back with sweep flag 0,
            // so both edges enclose the ring between the two radii.
            int largeArcFlag = (sweep > Math.PI) ? 1 : 0;
            string pathData = string.Empty;
            if (sweep >= 2 * Math.PI)
            {
                // A full ring is drawn as two closed circles, the inner one starting at angle 0.
                // Because the two run in opposite directions, SVG's default nonzero fill rule
                // leaves the hole empty.
                insideEnd = new _Point(cx + innerRadius, cy);
                
                pathData = string.Format(CultureInfo.InvariantCulture, "M{0} {1} " + // start point
                                 // outer circle
                                 " A{2} {3} 0 {4} 1 {5} {6}" + // arc command
                                 "z " + 
                                 // move to the inner start point
                                 "M{7} {8} " +
                                 // inner circle
                                 " A{9} {10} 0 {11} 0 {12} {13} " + // arc command
                                 "Z",
                                 // for the start point
                                 startEdge.X, startEdge.Y,
                                 // for the outer circle
                                 radius, radius, largeArcFlag, startEdge.X, startEdge.Y + 0.1,
                                 // for the inner circle
                                 insideEnd.X, insideEnd.Y,
                                 innerRadius, innerRadius, largeArcFlag, insideEnd.X, insideEnd.Y + 0.1);
            }
            else
            {
                // Partial segment: outer arc from start to end, a line in to the inner end, the
                // inner arc back to the inner start, and Z closes the path along the start edge.
                pathData = string.Format(CultureInfo.InvariantCulture, "M{0} {1} " + // start point
                                 // outer circle
                                 " A{2} {3} 0 {4} 1 {5} {6} " + // arc command
                                 // draw a line to the inner start edge
                                 "L {7} {8} " +
                                 // inner circle
                                 " A{9} {10} 0 {11} 0 {12} {13} " + // arc command
                                 "Z",
                                 // for the start point
                                 startEdge.X, startEdge.Y,
                                 // for the outer circle
                                 radius, radius, largeArcFlag, endEdge.X, endEdge.Y,
                                 // for the line
                                 insideEnd.X, insideEnd.Y,
                                 // for the inner circle
                                 innerRadius, innerRadius, largeArcFlag, insideStart.X, insideStart.Y);
            }
            path.SetAttributeValue("d", pathData);
            path.SetAttributeValue("fill", ArgbToHex(_fill));

            _svg.Add(path);
        }

        #endregion
    }
}
