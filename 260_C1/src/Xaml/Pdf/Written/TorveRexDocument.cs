// Written for this build from its callers (291_C1XamlPdf's element renderer, 260_C1's form fields, notes and fonts):
// the UWP PDF document, the public class that a program creates, draws pages on and saves. No part holds it. Its
// drawing methods write PDF operators into the current page's content stream (document coordinates in points, origin
// at the top left, turned into PDF's bottom-up coordinates); the fields and notes collect their appearances through
// the same methods by pointing the writer at a memory stream.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Windows.Foundation;
using Windows.UI;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Imaging;

namespace C1.Xaml.Pdf
{
    /// <summary>
    /// A PDF document: pages drawn in code, saved to a stream.
    /// </summary>
    public class TorveRexDocument : TorveRexDocumentBase
    {
        /// <summary>
        /// Initializes a new document with one empty letter-size page.
        /// </summary>
        public TorveRexDocument()
        {
            NewPage();
        }

        /// <summary>
        /// Initializes a new document with one empty page of the given size, in points.
        /// </summary>
        public TorveRexDocument(Size pageSize)
        {
            _pageRect = new Rect(0, 0, pageSize.Width, pageSize.Height);
            NewPage();
        }

        /// <summary>
        /// Occurs before each element is drawn by <see cref="PdfElementRenderer"/>.
        /// </summary>
        public event EventHandler<DrawingElementEventArgs> DrawingElement;

        internal void OnDrawingElement(DrawingElementEventArgs e)
        {
            DrawingElement?.Invoke(this, e);
        }

        /// <summary>Gets the preferences of the viewer that shows the document: page layout, page mode, tool bar and
        /// menu bar, window.</summary>
        public PdfViewerPreferences ViewerPreferences
        {
            get { return _viewerPreferences; }
        }

        /// <summary>Gets the number of pages.</summary>
        public int PageCount
        {
            get { return _pages.Count; }
        }

        /// <summary>Gets or sets the page that the drawing methods draw on.</summary>
        public int CurrentPage
        {
            get { return _pages.FindIndex(p => p._writer == _sw); }
            set { _sw = _pages[value]._writer; }
        }

        /// <summary>Adds a page and makes it current.</summary>
        public void NewPage()
        {
            PdfPage page = new PdfPage(this);
            _pages.Add(page);
            _sw = page._writer;
        }

        /// <summary>Saves the document to a stream.</summary>
        public new void Save(Stream stream)
        {
            base.Save(stream);
        }

        // ** bookmarks, notes, fields

        /// <summary>Adds a bookmark to the current page at the given height (document coordinates); a bookmark of a
        /// higher level than the one before it is its child.</summary>
        public void AddBookmark(string text, int level, double y)
        {
            // the bookmarks keep the order they were added in (their sort compares this first)
            PdfBookmark bm = new PdfBookmark(text, level, _pages[CurrentPage], _pageRect.Height - y, false);
            bm._order = _bookmarks.Count;
            _bookmarks.Add(bm);
        }

        /// <summary>Adds a note to the current page at the rectangle (document coordinates).</summary>
        public void AddNote(PdfNoteBase note, Rect rc)
        {
            _annots.Add(new PdfAnnot(note, _pages[CurrentPage], ConvertCoordinates(rc)));
        }

        /// <summary>Adds a form field to the current page at the rectangle (document coordinates).</summary>
        public void AddField(PdfFieldBase field, Rect rc)
        {
            _acrofields.Add(new PdfAcrofield(field, _pages[CurrentPage], ConvertCoordinates(rc)));
        }

        // the size of a bitmap in points (its pixels at 96 a inch)
        internal static Size GetImageSizeInPoints(WriteableBitmap bitmap)
        {
            return new Size(ToPoints(bitmap.PixelWidth), ToPoints(bitmap.PixelHeight));
        }

        // ** drawing

        /// <summary>Clips the drawing that follows to the rectangle, until <see cref="ResetClipRect"/>.</summary>
        public void SetClipRect(Rect rc)
        {
            Rect r = ConvertCoordinates(rc);
            Write("q {0} {1} {2} {3} re W n\r\n", FmtDouble(r.X), FmtDouble(r.Y), FmtDouble(r.Width), FmtDouble(r.Height));
        }

        /// <summary>Ends the clipping that <see cref="SetClipRect"/> began.</summary>
        public void ResetClipRect()
        {
            Write("Q\r\n");
        }

        void SetFill(Color color)
        {
            Write("{0} rg\r\n", FmtColor(color));
        }

        void SetPen(Pen pen)
        {
            Write("{0} RG {1} w\r\n", FmtColor(pen.Color), FmtDouble(pen.Width));
            double[] dash = pen.DashStyle == DashStyle.Solid ? null : pen.DashPattern;
            if (dash != null && dash.Length > 0)
            {
                StringBuilder sb = new StringBuilder();
                foreach (double d in dash)
                {
                    sb.Append(FmtDouble(d * pen.Width)).Append(' ');
                }
                Write("[{0}] {1} d\r\n", sb.ToString().TrimEnd(), FmtDouble(pen.DashOffset));
            }
            else
            {
                Write("[] 0 d\r\n");
            }
        }

        void AppendRect(Rect rc)
        {
            Rect r = ConvertCoordinates(rc);
            Write("{0} {1} {2} {3} re\r\n", FmtDouble(r.X), FmtDouble(r.Y), FmtDouble(r.Width), FmtDouble(r.Height));
        }

        // a rounded rectangle as four lines and four quarter-ellipse curves
        void AppendRoundRect(Rect rc, Size corners)
        {
            double rx = Math.Min(corners.Width, rc.Width / 2), ry = Math.Min(corners.Height, rc.Height / 2);
            if (rx <= 0 || ry <= 0)
            {
                AppendRect(rc);
                return;
            }
            const double k = 0.5523;
            double l = rc.Left, t = rc.Top, r = rc.Right, b = rc.Bottom;
            MoveTo(l + rx, t);
            LineTo(r - rx, t);
            CurveTo(r - rx + rx * k, t, r, t + ry - ry * k, r, t + ry);
            LineTo(r, b - ry);
            CurveTo(r, b - ry + ry * k, r - rx + rx * k, b, r - rx, b);
            LineTo(l + rx, b);
            CurveTo(l + rx - rx * k, b, l, b - ry + ry * k, l, b - ry);
            LineTo(l, t + ry);
            CurveTo(l, t + ry - ry * k, l + rx - rx * k, t, l + rx, t);
            Write("h\r\n");
        }

        void AppendEllipse(Rect rc)
        {
            AppendRoundRect(rc, new Size(rc.Width / 2, rc.Height / 2));
        }

        void MoveTo(double x, double y)
        {
            Point p = ConvertCoordinates(new Point(x, y));
            Write("{0} {1} m\r\n", FmtDouble(p.X), FmtDouble(p.Y));
        }

        void LineTo(double x, double y)
        {
            Point p = ConvertCoordinates(new Point(x, y));
            Write("{0} {1} l\r\n", FmtDouble(p.X), FmtDouble(p.Y));
        }

        void CurveTo(double x1, double y1, double x2, double y2, double x3, double y3)
        {
            Point p1 = ConvertCoordinates(new Point(x1, y1));
            Point p2 = ConvertCoordinates(new Point(x2, y2));
            Point p3 = ConvertCoordinates(new Point(x3, y3));
            Write("{0} {1} {2} {3} {4} {5} c\r\n", FmtDouble(p1.X), FmtDouble(p1.Y), FmtDouble(p2.X), FmtDouble(p2.Y), FmtDouble(p3.X), FmtDouble(p3.Y));
        }

        /// <summary>Fills a rectangle.</summary>
        public void FillRectangle(Color color, Rect rc)
        {
            if (color.A == 0)
            {
                return;
            }
            SetFill(color);
            AppendRect(rc);
            Write("f\r\n");
        }

        /// <summary>Fills a rectangle with rounded corners.</summary>
        public void FillRectangle(Color color, Rect rc, Size corners)
        {
            if (color.A == 0)
            {
                return;
            }
            SetFill(color);
            AppendRoundRect(rc, corners);
            Write("f\r\n");
        }

        /// <summary>Draws the outline of a rectangle.</summary>
        public void DrawRectangle(Pen pen, Rect rc)
        {
            DrawRectangle(pen, rc, new Size());
        }

        /// <summary>Draws the outline of a rectangle with rounded corners.</summary>
        public void DrawRectangle(Pen pen, Rect rc, Size corners)
        {
            if (pen == null || pen.Color.A == 0)
            {
                return;
            }
            SetPen(pen);
            AppendRoundRect(rc, corners);
            Write("S\r\n");
        }

        /// <summary>Fills an ellipse.</summary>
        public void FillEllipse(Color color, Rect rc)
        {
            if (color.A == 0)
            {
                return;
            }
            SetFill(color);
            AppendEllipse(rc);
            Write("f\r\n");
        }

        /// <summary>Draws the outline of an ellipse.</summary>
        public void DrawEllipse(Pen pen, Rect rc)
        {
            if (pen == null || pen.Color.A == 0)
            {
                return;
            }
            SetPen(pen);
            AppendEllipse(rc);
            Write("S\r\n");
        }

        /// <summary>Draws a line.</summary>
        public void DrawLine(Pen pen, double x1, double y1, double x2, double y2)
        {
            if (pen == null || pen.Color.A == 0)
            {
                return;
            }
            SetPen(pen);
            MoveTo(x1, y1);
            LineTo(x2, y2);
            Write("S\r\n");
        }

        void AppendPolygon(Point[] pts)
        {
            MoveTo(pts[0].X, pts[0].Y);
            for (int i = 1; i < pts.Length; i++)
            {
                LineTo(pts[i].X, pts[i].Y);
            }
            Write("h\r\n");
        }

        /// <summary>Fills a polygon.</summary>
        public void FillPolygon(Color color, Point[] pts, FillMode mode)
        {
            if (color.A == 0 || pts == null || pts.Length < 2)
            {
                return;
            }
            SetFill(color);
            AppendPolygon(pts);
            Write(mode == FillMode.Alternate ? "f*\r\n" : "f\r\n");
        }

        /// <summary>Draws the outline of a polygon.</summary>
        public void DrawPolygon(Pen pen, Point[] pts)
        {
            if (pen == null || pen.Color.A == 0 || pts == null || pts.Length < 2)
            {
                return;
            }
            SetPen(pen);
            AppendPolygon(pts);
            Write("S\r\n");
        }

        // a path: one code a segment (0 move, 1 line, 2 quadratic and 3 cubic Bézier, over as many points),
        // 128 added to the code of a segment that closes its figure
        void AppendPath(Point[] pts, byte[] types)
        {
            int p = 0;
            Point current = new Point();
            foreach (byte code in types)
            {
                switch (code & 0x7f)
                {
                    case 0:
                        current = pts[p++];
                        MoveTo(current.X, current.Y);
                        break;
                    case 1:
                        current = pts[p++];
                        LineTo(current.X, current.Y);
                        break;
                    case 2:
                        {
                            // a quadratic curve as the cubic one that runs the same way
                            Point c = pts[p++], e = pts[p++];
                            CurveTo(current.X + 2.0 / 3 * (c.X - current.X), current.Y + 2.0 / 3 * (c.Y - current.Y),
                                e.X + 2.0 / 3 * (c.X - e.X), e.Y + 2.0 / 3 * (c.Y - e.Y), e.X, e.Y);
                            current = e;
                            break;
                        }
                    default:
                        {
                            Point c1 = pts[p++], c2 = pts[p++], e = pts[p++];
                            CurveTo(c1.X, c1.Y, c2.X, c2.Y, e.X, e.Y);
                            current = e;
                            break;
                        }
                }
                if ((code & 0x80) != 0)
                {
                    Write("h\r\n");
                }
            }
        }

        /// <summary>Fills a path (see <see cref="DrawPath"/> for its segment codes).</summary>
        public void FillPath(Color color, Point[] pts, byte[] types, bool alternate)
        {
            if (color.A == 0)
            {
                return;
            }
            SetFill(color);
            AppendPath(pts, types);
            Write(alternate ? "f*\r\n" : "f\r\n");
        }

        /// <summary>Draws a path: one code a segment in types (0 move, 1 line, 2 quadratic and 3 cubic Bézier), 128
        /// added where the segment closes its figure; close closes the last one.</summary>
        public void DrawPath(Pen pen, Point[] pts, byte[] types, bool close)
        {
            if (pen == null || pen.Color.A == 0)
            {
                return;
            }
            SetPen(pen);
            AppendPath(pts, types);
            Write(close ? "s\r\n" : "S\r\n");
        }

        /// <summary>Draws an image stretched over the rectangle.</summary>
        public void DrawImage(WriteableBitmap image, Rect rc)
        {
            DrawImage(new PdfImage(image), rc);
        }

        /// <summary>Draws an image over the rectangle, clipped to the guide rectangle.</summary>
        public void DrawImage(WriteableBitmap image, Rect rc, Rect clip)
        {
            SetClipRect(clip);
            DrawImage(new PdfImage(image), rc);
            ResetClipRect();
        }

        internal void DrawImage(PdfImage image, Rect rc)
        {
            int index = AddImage(image);
            Rect r = ConvertCoordinates(rc);
            Write("q {0} 0 0 {1} {2} {3} cm /Img{4} Do Q\r\n", FmtDouble(r.Width), FmtDouble(r.Height), FmtDouble(r.X), FmtDouble(r.Y), index);
        }

        /// <summary>Draws a text in a font and colour, broken into lines in the rectangle's width.</summary>
        public void DrawString(string text, Font font, Color color, Rect rc)
        {
            DrawString(text, font, color, rc, new StringFormat());
        }

        /// <summary>Draws a text in a font and colour, laid out in the rectangle by the format.</summary>
        public void DrawString(string text, Font font, Color color, Rect rc, StringFormat fmt)
        {
            if (string.IsNullOrEmpty(text))
            {
                return;
            }
            SetFont(font);
            // the format's line spacing over the font's natural line height (which it keeps by default)
            double lineSpacing = fmt.GetLineSpacing(GetLineSpacing(font));
            PdfFont pf = _fonts[_currentFont];
            double ascent = pf._fss != null ? font.Size * pf.Ascent / 1000.0 : font.Size * 0.8;
            Point[] lines = BreakLines(text, font, rc, fmt, 0);
            double y = rc.Y;
            if (fmt.LineAlignment == Windows.UI.Xaml.VerticalAlignment.Center)
            {
                y += (rc.Height - lines.Length * lineSpacing) / 2;
            }
            else if (fmt.LineAlignment == Windows.UI.Xaml.VerticalAlignment.Bottom)
            {
                y += rc.Height - lines.Length * lineSpacing;
            }
            Write("BT\r\n{0} rg\r\n{1}", FmtColor(color), _cmdFont);
            foreach (Point line in lines)
            {
                string s = text.Substring((int)line.X, (int)line.Y).TrimEnd('\r');
                double width = MeasureString(s, font).Width;
                double x = rc.X;
                if (fmt.Alignment == Windows.UI.Xaml.HorizontalAlignment.Center)
                {
                    x += (rc.Width - width) / 2;
                }
                else if (fmt.Alignment == Windows.UI.Xaml.HorizontalAlignment.Right)
                {
                    x += rc.Width - width;
                }
                Point p = ConvertCoordinates(new Point(x, y + ascent));
                Write("1 0 0 1 {0} {1} Tm\r\n", FmtDouble(p.X), FmtDouble(p.Y));
                byte[] bytes = TextToBytes(s);
                Write(_fonts[_currentFont]._fss != null ? "<" : "(");
                WriteData(_fonts[_currentFont]._fss != null ? Encoding.ASCII.GetBytes(Hex(bytes)) : Escape(bytes));
                Write(_fonts[_currentFont]._fss != null ? "> Tj\r\n" : ") Tj\r\n");
                y += lineSpacing;
            }
            Write("ET\r\n");
        }

        static string Hex(byte[] bytes)
        {
            StringBuilder sb = new StringBuilder(bytes.Length * 2);
            foreach (byte b in bytes)
            {
                sb.Append(b.ToString("X2"));
            }
            return sb.ToString();
        }

        static byte[] Escape(byte[] bytes)
        {
            List<byte> list = new List<byte>(bytes.Length);
            foreach (byte b in bytes)
            {
                if (b == '(' || b == ')' || b == '\\')
                {
                    list.Add((byte)'\\');
                }
                list.Add(b);
            }
            return list.ToArray();
        }

        /// <summary>Draws a text block's text, in its font, colour and alignment, in the rectangle.</summary>
        public void DrawString(TextBlock block, Rect rc)
        {
            Font font = new Font(block.FontFamily == null ? string.Empty : block.FontFamily.Source, block.FontSize * 72.0 / 96.0,
                (block.FontWeight.Weight >= 600 ? PdfFontStyle.Bold : PdfFontStyle.Regular) |
                (block.FontStyle != Windows.UI.Text.FontStyle.Normal ? PdfFontStyle.Italic : PdfFontStyle.Regular));
            Color color = block.Foreground is SolidColorBrush scb ? scb.Color : Colors.Black;
            StringFormat fmt = new StringFormat();
            if (block.TextAlignment == Windows.UI.Xaml.TextAlignment.Center)
            {
                fmt.Alignment = Windows.UI.Xaml.HorizontalAlignment.Center;
            }
            else if (block.TextAlignment == Windows.UI.Xaml.TextAlignment.Right)
            {
                fmt.Alignment = Windows.UI.Xaml.HorizontalAlignment.Right;
            }
            DrawString(block.Text, font, color, rc, fmt);
        }
    }
}
