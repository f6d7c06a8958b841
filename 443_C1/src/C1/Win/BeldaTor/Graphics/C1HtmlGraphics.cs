// Written from its caller (443's HtmlFilter: new C1HtmlGraphics(writer, page, imageFolder, singleFile, false, false)
// inside a page's <svg> element, C1Page.Draw on it, WriteLinks after, and RemoveInvalidXmlChars for the outline's
// captions): the drawing surface of the HTML export, which writes what a page draws as SVG elements. No part holds it.
// Coordinates are device-independent pixels (96 per inch), the units of the <svg> element's width and height.
// The surface draws no images (C1Graphics has no image member), so the image folder and the single-file flag, which say
// where images would go, are not used.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Text;
using System.Xml;
using C1.Win.Interop;
using DashStyle = C1.Win.BeldaTor.DashStyle;

namespace C1.Win.BeldaTor.Util
{
    internal sealed class C1HtmlGraphics : VectorGraphics
    {
        readonly XmlWriter _writer;
        readonly C1Page _page;
        int _clipCount;

        /// <param name="writer">The HTML being written, inside the page's svg element.</param>
        /// <param name="page">The page drawn (its links are written by <see cref="WriteLinks"/>).</param>
        /// <param name="imageFolder">The folder beside the HTML file for images ("" with singleFile).</param>
        /// <param name="singleFile">Images are to be embedded in the HTML.</param>
        /// <param name="flag1">Passed false by HtmlFilter, its only caller; what true means is in no part, so it is not read.</param>
        /// <param name="flag2">As flag1.</param>
        public C1HtmlGraphics(XmlWriter writer, C1Page page, string imageFolder, bool singleFile, bool flag1, bool flag2)
        {
            _writer = writer;
            _page = page;
        }

        /// <summary>The text without the characters XML 1.0 cannot hold (control characters, lone surrogates).</summary>
        public static string RemoveInvalidXmlChars(string text)
        {
            if (string.IsNullOrEmpty(text))
                return string.Empty;
            var sb = new StringBuilder(text.Length);
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (char.IsHighSurrogate(c) && i + 1 < text.Length && char.IsLowSurrogate(text[i + 1]))
                {
                    sb.Append(c).Append(text[++i]);
                    continue;
                }
                if (c == '\t' || c == '\n' || c == '\r' || (c >= 0x20 && c <= 0xD7FF) || (c >= 0xE000 && c <= 0xFFFD))
                    sb.Append(c);
            }
            return sb.ToString();
        }

        static string F(double v) { return v.ToString("0.###", CultureInfo.InvariantCulture); }

        static string Hex(Color c) { return "#" + c.R.ToString("x2") + c.G.ToString("x2") + c.B.ToString("x2"); }

        void Attr(string name, string value) { _writer.WriteAttributeString(name, value); }

        void Fill(Color c)
        {
            Attr("fill", Hex(c));
            if (c.A < 255)
                Attr("fill-opacity", F(c.A / 255.0));
        }

        void Stroke(Color c, double lineWidth, DashStyle style)
        {
            Attr("fill", "none");
            Attr("stroke", Hex(c));
            if (c.A < 255)
                Attr("stroke-opacity", F(c.A / 255.0));
            double w = Math.Max(lineWidth, 0);
            Attr("stroke-width", F(w == 0 ? 1 : w));
            w = Math.Max(w, 1);
            switch (style)
            {
                case DashStyle.Dash: Attr("stroke-dasharray", F(3 * w) + "," + F(w)); break;
                case DashStyle.Dot: Attr("stroke-dasharray", F(w) + "," + F(w)); break;
                case DashStyle.DashDot: Attr("stroke-dasharray", F(3 * w) + "," + F(w) + "," + F(w) + "," + F(w)); break;
                case DashStyle.DashDotDot: Attr("stroke-dasharray", F(3 * w) + "," + F(w) + "," + F(w) + "," + F(w) + "," + F(w) + "," + F(w)); break;
            }
        }

        void Rect(string element, Rect r)
        {
            _writer.WriteStartElement(element);
            Attr("x", F(r.X));
            Attr("y", F(r.Y));
            Attr("width", F(r.Width));
            Attr("height", F(r.Height));
        }

        void Ellipse(Rect r)
        {
            _writer.WriteStartElement("ellipse");
            Attr("cx", F(r.X + r.Width / 2));
            Attr("cy", F(r.Y + r.Height / 2));
            Attr("rx", F(r.Width / 2));
            Attr("ry", F(r.Height / 2));
        }

        static string PathData(GraphicsPath path)
        {
            var sb = new StringBuilder();
            foreach (var s in C1GdiGraphics.GdiPath.Segments(path))
            {
                sb.Append(s.Key);
                foreach (var p in s.Value)
                    sb.Append(' ').Append(F(p.X)).Append(' ').Append(F(p.Y));
                sb.Append(' ');
            }
            return sb.ToString().TrimEnd();
        }

        /// <summary>Writes a clipPath and opens a group clipped by it, which <see cref="EndClip"/> closes.</summary>
        protected override void BeginClip(VectorClip c)
        {
            string id = string.Format(CultureInfo.InvariantCulture, "p{0}c{1}", _page.PageNo, ++_clipCount);
            _writer.WriteStartElement("clipPath");
            Attr("id", id);
            if (c.Path == null)
                Rect("rect", c.Bounds);
            else
            {
                _writer.WriteStartElement("path");
                Attr("d", PathData(c.Path));
                Attr("clip-rule", c.Path.FillMode == System.Drawing.Drawing2D.FillMode.Winding ? "nonzero" : "evenodd");
            }
            _writer.WriteEndElement();
            _writer.WriteEndElement();
            _writer.WriteStartElement("g");
            Attr("clip-path", "url(#" + id + ")");
        }

        protected override void EndClip()
        {
            _writer.WriteEndElement();
        }

        public override void FillRectangle(Color color, Rect bounds)
        {
            if (C1Colors.IsTransparent(color))
                return;
            Rect("rect", bounds);
            Fill(color);
            _writer.WriteEndElement();
        }

        public override void FillEllipse(C1Brush brush, Rect bounds)
        {
            var color = FillColor(brush);
            if (!color.HasValue)
                return;
            Ellipse(bounds);
            Fill(color.Value);
            _writer.WriteEndElement();
        }

        public override void DrawEllipse(Rect bounds, Color color, double lineWidth, DashStyle style)
        {
            if (style == DashStyle.None)
                return;
            Ellipse(bounds);
            Stroke(color, lineWidth, style);
            _writer.WriteEndElement();
        }

        public override void DrawLine(double x1, double y1, double x2, double y2, Color color, double lineWidth, DashStyle style)
        {
            if (style == DashStyle.None)
                return;
            _writer.WriteStartElement("line");
            Attr("x1", F(x1));
            Attr("y1", F(y1));
            Attr("x2", F(x2));
            Attr("y2", F(y2));
            Stroke(color, lineWidth, style);
            _writer.WriteEndElement();
        }

        public override void DrawPath(IPath path, Color color, double lineWidth, DashStyle style)
        {
            if (style == DashStyle.None)
                return;
            _writer.WriteStartElement("path");
            Attr("d", PathData(PathOf(path)));
            Stroke(color, lineWidth, style);
            _writer.WriteEndElement();
        }

        /// <summary>A text element on the line's baseline, the font's ascent below its top, spaces kept.</summary>
        public override void DrawString(string text, System.Drawing.Font font, Color color, double x, double y)
        {
            text = RemoveInvalidXmlChars(text);
            if (text.Length == 0)
                return;
            _writer.WriteStartElement("text");
            Attr("x", F(x));
            Attr("y", F(y + AscentPx(font)));
            Attr("font-family", font.Name);
            Attr("font-size", F(SizePx(font)) + "px");
            if (font.Bold)
                Attr("font-weight", "bold");
            if (font.Italic)
                Attr("font-style", "italic");
            Fill(color);
            _writer.WriteAttributeString("xml", "space", null, "preserve");
            _writer.WriteString(text);
            _writer.WriteEndElement();
        }

        /// <summary>
        /// Writes the page's hyperlinks over what was drawn: a transparent rectangle on each fragment whose render object
        /// has a link, inside an "a" element that goes to the file or address, the exported page or the bookmark.
        /// </summary>
        public void WriteLinks()
        {
            if (_page.HasFragments)
                WriteLinks(_page.Fragments);
        }

        void WriteLinks(RenderFragmentCollection fragments)
        {
            foreach (RenderFragment f in fragments)
            {
                var link = f.RenderObject == null ? null : f.RenderObject.Hyperlink;
                string href = link == null ? null : Href(link.LinkTarget);
                if (href != null)
                {
                    var units = f.Document == null ? UnitTypeEnum.Dip : f.Document.MeasurementUnits;
                    var r = ToPixels(f.GetPageBounds(), units);
                    _writer.WriteStartElement("a");
                    _writer.WriteAttributeString("xlink", "href", "http://www.w3.org/1999/xlink", href);
                    if (!string.IsNullOrEmpty(link.StatusText))
                        Attr("title", RemoveInvalidXmlChars(link.StatusText));
                    Rect("rect", r);
                    Attr("fill", "transparent");
                    _writer.WriteEndElement();
                    _writer.WriteEndElement();
                }
                if (f.HasChildFragments)
                    WriteLinks(f.ChildFragments);
            }
        }

        static string Href(C1LinkTargetBase target)
        {
            var file = target as C1LinkTargetFile;
            if (file != null)
                return string.IsNullOrEmpty(file.FileName) ? null : file.FileName;
            var page = target as C1LinkTargetPage;
            if (page != null)
                return "#page" + (page.PageIndex + 1).ToString(CultureInfo.InvariantCulture);
            var bookmark = target as C1LinkTarget;
            if (bookmark != null && !string.IsNullOrEmpty(bookmark.Bookmark))
                return "#" + bookmark.Bookmark;
            return null;
        }
    }
}
