using System.Drawing;
using System.Drawing.Imaging;
using System.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.ComponentModel;

namespace C1.TorveRex
{
    /// <summary>
    /// A class to present a line note.
    /// </summary>
    public class PdfLineNote : PdfNoteBase
    {
        PointF ptBegin;
        PointF ptEnd;
        /// <summary>
        /// Creates a new instance of a line.
        /// </summary>
        /// <param name="pt1">The start point of the line.</param>
        /// <param name="pt2">The end point of the line.</param>
        public PdfLineNote(PointF pt1, PointF pt2)
        {
            // A value other than exactly 100 makes WriteAppearance emit "/R0 gs", so a new line
            // note always writes that operator.
            _opacity = 100.5f;
            ptBegin = pt1;
            ptEnd = pt2;
        }
        /// <summary>
        /// Gets or sets the start point of the line.
        /// </summary>
        public PointF Begin
        {
            get { return ptBegin; }
            internal set { ptBegin = value; }
        }
        /// <summary>
        /// Gets or sets the end point of the line.
        /// </summary>
        public PointF End
        {
            get { return ptEnd; }
            internal set { ptEnd = value; }
        }

        internal override string Subtype
        {
            get { return "Line"; }
        }
        /// <summary>
        /// Gets the enclosing rectangle of the line.
        /// </summary>
        public RectangleF Rectangle
        {
            get
            {
                return NoteAnnotation.GetLineBounds(ptBegin, ptEnd);
            }
        }

        /// <summary>
        /// Gets or sets the opacity of the area surrounded by the shape. This property is effective only the shape has fill color.
        /// </summary>
        public override float Opacity
        {
            get { return base.Opacity; }
            set
            {
                base.Opacity = value;
                // If the base setter leaves _opacity at exactly 100, it is moved off 100 so the
                // "/R0 gs" operator is still written for line notes.
                if(_opacity == 100)
                {
                    _opacity = 100.5f;
                }
            }
        }
        internal override void WriteEntries(TorveRexDocumentBase pdfDoc)
        {
            pdfDoc.Write(_border);
        }
        /// <summary>
        /// Strokes one straight segment from Begin to End. Width and graphics state are written
        /// only when they differ from the defaults.
        /// </summary>
        internal override void WriteAppearance(TorveRexDocumentBase pdfDoc, NoteAnnotation note)
        {
            pdfDoc.BeginMarkedContent(_border, true);
            // The PDF default line width is 1, so "w" is only written for wider lines.
            if (_lineWidth > 1)
            {
                pdfDoc.Write("{0} w\r\n", _lineWidth);
            }
            if (_opacity != 100f)
            {
                pdfDoc.Write("/R0 gs\r\n");
            }
            PointF ptBegin = Begin;
            PointF ptEnd = End;

            // flip y axis
            if (pdfDoc is TorveRexDocument)
            {
                // Only TorveRexDocument flips the y axis. Other document types receive the points
                // as stored.
                ptBegin = ((TorveRexDocument)pdfDoc).GetTransY(ptBegin);
                ptEnd = ((TorveRexDocument)pdfDoc).GetTransY(ptEnd);
            }

            pdfDoc.Write("{0} {1} m\r\n", pdfDoc.ToStr(ptBegin.X), pdfDoc.ToStr(ptBegin.Y));
            pdfDoc.Write("{0} {1} l\r\n", pdfDoc.ToStr(ptEnd.X), pdfDoc.ToStr(ptEnd.Y));
            pdfDoc.Write("S\r\n");
        }
    }


    /// <summary>
    /// A class to present a square note.
    /// </summary>
    public class PdfSquareNote : PdfRectNote
    {
        /// <summary>
        /// Doubled and negated below, this shrinks the rectangle by about 1.0003 on each side. A
        /// 100 x 50 rectangle becomes about 97.9994 x 47.9994.
        /// </summary>
        internal const float LineWidthFactor = 0.500153F;
        /// <summary>
        /// Creates a instance of PdfSquareNote.
        /// </summary>
        public PdfSquareNote()
            : base()
        { }

        internal override string Subtype
        {
            get { return ("Square"); }
        }

        internal override string Category
        {
            get
            {
                return ("Rectangle");
            }
        }
        /// <summary>
        /// Both the border and the fill entries are written. The fill is written even when it is
        /// fully transparent.
        /// </summary>
        internal override void WriteEntries(TorveRexDocumentBase pdfDoc)
        {
            pdfDoc.Write(_border);
            pdfDoc.Write(_fill);
        }
        internal override void WriteAppearance(TorveRexDocumentBase pdfDoc, NoteAnnotation note)
        {
            RectangleF rc = ((AnnotationBase)note).Rectangle;
            rc.Inflate(-LineWidthFactor * 2, -LineWidthFactor * 2);
            
            pdfDoc.BeginMarkedContent(_border, true);
            // A fully transparent fill (alpha 0) sets no fill state and is stroked only.
            if (_fill.A != 0)
            {
                pdfDoc.BeginMarkedContent(_fill, false);
            }
            if (_lineWidth > 1)
            {
                pdfDoc.Write("{0} w\r\n", _lineWidth);
            }

            if (this._opacity != 100f)
            {
                pdfDoc.Write("/R0 gs\r\n");
            }
            // The "re" operator takes x, y, width and height, so Left and Top give the corner
            // passed to it.
            pdfDoc.Write("{0} {1} {2} {3} re\r\n", pdfDoc.ToStr(rc.Left), pdfDoc.ToStr(rc.Top), pdfDoc.ToStr(rc.Width), pdfDoc.ToStr(rc.Height));
            
            // "B" fills and then strokes the path. "S" only strokes it.
            if (_fill.A != 0)
            {
                pdfDoc.Write("B\r\n\r\n");
            }
            else
            {
                pdfDoc.Write("S\r\n\r\n");
            }
        }
    }

    /// <summary>
    /// A class to present a circle note.
    /// </summary>
    public class PdfCircleNote : PdfSquareNote
    {
        /// <summary>
        /// Creates a instance of PdfCircleNote.
        /// </summary>
        public PdfCircleNote()
            : base()
        { }

        internal override string Subtype
        {
            get { return ("Circle"); }
        }

        /// <summary>
        /// Circle notes report "Circle" as their category, unlike the "Rectangle" category they
        /// would inherit from PdfSquareNote.
        /// </summary>
        internal override string Category
        {
            get
            {
                return Subtype;
            }
        }
        /// <summary>
        /// Draws an ellipse inscribed in the shrunk rectangle. It uses four Bezier quarter arcs
        /// that start and end at the point on the right edge.
        /// </summary>
        internal override void WriteAppearance(TorveRexDocumentBase pdfDoc, NoteAnnotation note)
        {
            RectangleF rc = ((AnnotationBase)note).Rectangle;
            rc.Inflate(-LineWidthFactor * 2, -LineWidthFactor * 2);

            pdfDoc.BeginMarkedContent(_border, true);
            if (_fill.A != 0)
            {
                pdfDoc.BeginMarkedContent(_fill, false);
            }

            if (_lineWidth > 1)
            {
                pdfDoc.Write("{0} w\r\n", _lineWidth);
            }
            if (this._opacity != 100f)
            {
                pdfDoc.Write("/R0 gs\r\n");
            }
            float xc = (float)(rc.Left + rc.Right) / 2.0f;// the center point of the circle.
            float yc = (float)(rc.Top + rc.Bottom) / 2.0f;
            float xR = (float)(rc.Right - rc.Left) / 2.0f;// half of the width of the circle.
            float yR = (float)(rc.Bottom - rc.Top) / 2.0f;// half of the height of the circle.
            // The path starts at the rightmost point (xc + xR, yc), which is where the fourth arc
            // ends.
            pdfDoc.Write("{0} {1} m\r\n", pdfDoc.ToStr(xc + xR), pdfDoc.ToStr(yc));

            // The following procedure will draw four cubic Bezier arcs divided by four points: (xR, 0), (0, yR), (-xR, 0), (0, -yR).
            // k = 4(sqrt(2)-1)/3 = 0.5523 is chosen for the control points. 
            {
                double left = xc + xR;
                double xc2 = xc + xR * 0.5523f;
                double yc2 = yc + yR;
                double x = xc;
                double y = yc + yR;
                // For a rectangle 100 wide, xR is 50 and the control points sit 50 * 0.5523 =
                // 27.615 from the center on that axis.
                PdfCircleNote.AppendBezierPart(pdfDoc, left, yc + yR * 0.5523f, xc2, yc2, x, y);
            }

            {
                double left = xc - xR * 0.5523f;
                double xc2 = xc - xR;
                double yc2 = yc + yR * 0.5523f;
                double x = xc - xR;
                double y = yc;
                PdfCircleNote.AppendBezierPart(pdfDoc, left, yc + yR, xc2, yc2, x, y);
            }

            {
                double left = xc - xR;
                double xc2 = xc - xR * 0.5523f;
                double yc2 = yc - yR;
                double x = xc;
                double y = yc - yR;
                PdfCircleNote.AppendBezierPart(pdfDoc, left, yc - yR * 0.5523f, xc2, yc2, x, y);
            }

            {
                double left = xc + xR * 0.5523f;
                double xc2 = xc + xR;
                double yc2 = yc - yR * 0.5523f;
                double x = xc + xR;
                double y = yc;
                PdfCircleNote.AppendBezierPart(pdfDoc, left, yc - yR, xc2, yc2, x, y);
            }
            
            // "h" closes the subpath so that the fill and the stroke join cleanly at the start
            // point.
            pdfDoc.Write("h\r\n");
            if (_fill.A != 0)//fill
            {
                pdfDoc.Write("B\r\n\r\n");
            }
            else
            {
                pdfDoc.Write("S\r\n\r\n");
            }
        }
        /// <summary>
        /// The parameters are the two control points followed by the end point of one "c" curve
        /// segment.
        /// </summary>
        static void AppendBezierPart(TorveRexDocumentBase pdfDoc, double left, double yc, double xc2, double yc2, double x, double y)
        {
            pdfDoc.Write("{0} {1} {2} {3} {4} {5} c\r\n", pdfDoc.ToStr(left), pdfDoc.ToStr(yc), pdfDoc.ToStr(xc2), pdfDoc.ToStr(yc2), pdfDoc.ToStr(x), pdfDoc.ToStr(y));
        }
    }
}
