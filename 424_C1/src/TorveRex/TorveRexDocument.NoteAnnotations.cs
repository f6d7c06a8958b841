/*
 * Three annotation kinds, a text box, a rectangle and an ellipse, each produce their appearance as
 * PDF content-stream operators sent through doc.Write. Every DrawView first shrinks the annotation
 * rectangle acronote._rc by PIXPERPT on each side. It then sets stroke color, fill color, line
 * width and opacity from the inherited note fields, builds the shape and paints it. The text box
 * also clips to its rectangle and writes its contents inside a text object, while the ellipse
 * reuses the rectangle's constructor and color logic but builds its outline from Bézier curves.
 */
using System.Drawing;
using System.Windows.Forms;

namespace C1.TorveRex
{
    /// <summary>
    /// 这个类用于建立一个带边框的矩形文本框，可以设置矩形文本框的前景色、背景色、
    /// 边框色、线型、文本字形、以及文本框中的文本的对齐方式。
    /// </summary>
    public class PdfTextNote : PdfRectNote
    {
        internal Font _font;
        internal Color _borderColor;
        internal StringAlignment _align;

        /// <summary>
        /// The text box starts with black text, a black border and a yellow fill, left-aligned by
        /// default; callers can change any of these afterwards.
        /// </summary>
        public PdfTextNote()
        {
            // text always has black border, yellow fill
            _foreColor = Color.Black;
            _borderColor = Color.Black;
            _fillColor = Color.Yellow;
            _align = StringAlignment.Near;
        }

        /// <summary>
        /// 方法用于设置矩形文本框中的文本的字形
        /// </summary>
        public Font Font
        {
            get { return _font; }
            set { _font = value; }
        }

        /// <summary>
        /// 方法用于设置矩形文本框的边框颜色
        /// </summary>
        public Color BorderColor
        {
            get { return _borderColor; }
            set { _borderColor = value; }
        }

        /// <summary>
        /// 方法用于设置矩形文本框中的文本的对齐方式。
        /// </summary>
        public StringAlignment Alignment
        {
            get { return _align; }
            set { _align = value; }
        }

        // --- overrides
        internal override string TextType
        {
            get { return "FreeText"; }
        }
        internal override string Subject
        {
            get { return "Text Box"; }
        }
        
        // add text box to the document
        internal override void DrawView(TorveRexDocumentBase doc, PdfAnnot acronote)
        {
            RectangleF rc = acronote._rc;
            // Negative inflation shrinks the rectangle on both sides, so a rectangle W wide
            // becomes W - 2·PIXPERPT wide.
            rc.Inflate(-TorveRexDocument.PIXPERPT, -TorveRexDocument.PIXPERPT);

            // draw border
            if (_borderColor == Color.Black)
                doc.Write("0 G\r\n");
            else
                doc.Write("{0} RG\r\n", doc.FmtColor(_borderColor));

            // draw background
            doc.Write("{0} rg\r\n", doc.FmtColor(_fillColor));
            // Line width is written only above 1, so a thickness of 0 or 1 leaves the content
            // stream's current width in effect.
            if (_thickness > 1) doc.Write("{0} w\r\n", _thickness);
            // Selects the graphics-state resource /R0 whenever opacity differs from 100.
            if (_opacity != 100) doc.Write("/R0 gs\r\n");
            doc.Write("{0} {1} {2} {3} re\r\n", doc.FmtDouble(rc.Left), doc.FmtDouble(rc.Top), doc.FmtDouble(rc.Width), doc.FmtDouble(rc.Height));
            // B fills and strokes the rectangle, producing the background and border in one
            // operation.
            doc.Write("B\r\n");
            
            // apply clipping so text does not overlap borders
            doc.Write("q\r\n");
            doc.Write("1 0 0 1 0 0 cm\r\n");
            doc.Write("{0} {1} {2} {3} re\r\n", doc.FmtDouble(rc.Left), doc.FmtDouble(rc.Top), doc.FmtDouble(rc.Width), doc.FmtDouble(rc.Height));
            doc.Write("W\r\n");
            doc.Write("n\r\n");

            // draw text
            if (_foreColor == Color.Black)
                doc.Write("0 g\r\n");
            else
                doc.Write("{0} rg\r\n", doc.FmtColor(_foreColor));
            // Empty or null contents skip the BT/ET text object entirely and leave only the box.
            if (!string.IsNullOrEmpty(_contents))
            {
                doc.Write("BT\r\n");
				acronote.DrawText(doc as TorveRexDocument, rc, _contents, true);
                doc.Write("ET\r\n");
            }
            // Q restores the state saved by q, removing the clip and the text color.
            doc.Write("Q\r\n"); // end clipping
        }
    }

    /// <summary>
    /// 这个类用于建立矩形的批注
    /// </summary>
    public class PdfSquareNote : PdfRectNote
    {
        internal const float Edge = .5f * TorveRexDocument.PIXPERPT;

        public PdfSquareNote()
        {
        }

        // --- overrides
        internal override string TextType
        {
            get { return "Square"; }
        }
        internal override string Subject
        {
            get { return "Rectangle"; }
        }
        internal override void DrawView(TorveRexDocumentBase doc, PdfAnnot acronote)
        {
            RectangleF rc = acronote._rc;
            rc.Inflate(-TorveRexDocument.PIXPERPT, -TorveRexDocument.PIXPERPT);

            // set colors, thickness
            doc.Write("{0} RG\r\n", doc.FmtColor(_foreColor));
            // A transparent fill sets no fill color and later paints with S (stroke only) instead
            // of B.
            if (_fillColor != Color.Transparent)
                doc.Write("{0} rg\r\n", doc.FmtColor(_fillColor));
            if (_thickness > 1) doc.Write("{0} w\r\n", _thickness);
            if (_opacity != 100) doc.Write("/R0 gs\r\n");

            // draw rectangle
            doc.Write("{0} {1} {2} {3} re\r\n", doc.FmtDouble(rc.Left), doc.FmtDouble(rc.Top), doc.FmtDouble(rc.Width), doc.FmtDouble(rc.Height));
            if (_fillColor != Color.Transparent)
                doc.Write("B\r\n\r\n");
            else
                doc.Write("S\r\n\r\n");
        }
    }

    /// <summary>
    /// 这个类用于建立椭圆形的批注
    /// </summary>
    public class PdfCircleNote : PdfSquareNote
    {
        public PdfCircleNote() : base() {}

        // --- overrides
        internal override string TextType
        {
            get { return "Circle"; }
        }
        internal override string Subject
        {
            // The subject reuses the type name, so it is "Circle".
            get { return TextType; }
        }
        internal override void DrawView(TorveRexDocumentBase doc, PdfAnnot acronote)
        {
            RectangleF rc = acronote._rc;
            rc.Inflate(-TorveRexDocument.PIXPERPT, -TorveRexDocument.PIXPERPT);

            // set colors, thickness
            doc.Write("{0} RG\r\n", doc.FmtColor(_foreColor));
            if (_fillColor != Color.Transparent)
                doc.Write("{0} rg\r\n", doc.FmtColor(_fillColor));
            if (_thickness > 1) doc.Write("{0} w\r\n", _thickness);
            if (_opacity != 100) doc.Write("/R0 gs\r\n");

            // draw ellipse
            float xc = (rc.Left + rc.Right) / 2;
            float yc = (rc.Top + rc.Bottom) / 2;
            float rX = (rc.Right - rc.Left) / 2;
            float rY = (rc.Bottom - rc.Top) / 2;
            // The path starts at the rightmost point, where the first quarter curve begins.
            doc.Write("{0} {1} m\r\n", doc.FmtDouble(xc + rX), doc.FmtDouble(yc));
			// Four cubic segments, each a quarter of the ellipse: right to top, to left, to
			// bottom, and back to right. 0.5523 is the standard control-point factor for
			// approximating a quarter ellipse with one cubic Bézier.
			CurveTo(doc, xc + rX, yc + rY * .5523f, xc + rX * .5523f, yc + rY, xc, yc + rY);
			CurveTo(doc, xc - rX * .5523f, yc + rY, xc - rX, yc + rY * .5523f, xc - rX, yc);
			CurveTo(doc, xc - rX, yc - rY * .5523f, xc - rX * .5523f, yc - rY, xc, yc - rY);
			CurveTo(doc, xc + rX * .5523f, yc - rY, xc + rX, yc - rY * .5523f, xc + rX, yc);
            // h closes the subpath before it is filled or stroked.
            doc.Write("h\r\n");

            // fill/stroke ellipse
            if (_fillColor != Color.Transparent)
                doc.Write("B\r\n\r\n");
            else
                doc.Write("S\r\n\r\n");
        }

		// helper sets CubicTo segment for drawing an ellipse
		private static void CurveTo(TorveRexDocumentBase doc, float x1, float y1, float x2, float y2, float x3, float y3)
		{
			// Writes the PDF c operator: two control points followed by the end point of the
			// segment.
			doc.Write("{0} {1} {2} {3} {4} {5} c\r\n", 
				doc.FmtDouble(x1), doc.FmtDouble(y1), doc.FmtDouble(x2), doc.FmtDouble(y2), doc.FmtDouble(x3), doc.FmtDouble(y3));
		}
    }
}
