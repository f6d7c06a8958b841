/*
 * Note annotations that store their style settings and write their visible appearance as PDF
 * content-stream operators. PdfNoteBase holds the shared state (contents, border thickness,
 * colors, opacity, popup flag) and clamps it in its setters. Each concrete note supplies TextType,
 * optionally Subject, and DrawView. DrawView receives the document to write into and the PdfAnnot
 * that owns the note; its _rc rectangle sizes the text, square and circle shapes, while the line
 * note uses its own two points. Each DrawView sets colors and line width first, selects the R0
 * graphics state when opacity differs from 100, then writes the path and a paint operator.
 */
using System;
using System.ComponentModel;
using Windows.Foundation;
using Windows.UI;
using Windows.UI.Xaml;

namespace C1.Xaml.Pdf
{
    /// <summary>
    /// Provides an abstract base class for note annotations. 
    /// </summary>
    public abstract class PdfNoteBase
    {
        /// <summary>
        /// Null means no text. Contents turns null into an empty string, and PdfTextNote.DrawView
        /// skips text output when this is null or empty.
        /// </summary>
        internal string _contents;
        internal int _thickness;
        internal Color _foreColor;
        /// <summary>
        /// Percentage from 0 to 100. It starts at 0 in this class; the derived constructors set it
        /// to 100, or to 100.5 for line notes.
        /// </summary>
        internal float _opacity;
        internal bool _popupOpen;

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected PdfNoteBase()
        {
            // Default stroke color is opaque red; PdfTextNote replaces it with black.
            _foreColor = Color.FromArgb(255, 255, 0, 0);
            _thickness = 1;
        }

        /// <summary>
        /// Gets or sets the border thickness,
        /// </summary>
        public int Thickness
        {
            get
            {
                return _thickness;
            }
            set
            {
                // Clamped to the range 1 through 12, so 0 becomes 1 and 20 becomes 12. A value of
                // 1 writes no w operator in DrawView, which leaves the current line width in
                // effect.
                _thickness = Math.Max(1, Math.Min(value, 12));
            }
        }

        /// <summary>
        /// Gets or sets the foreground color of the note.
        /// </summary>
        public Color ForeColor
        {
            get
            {
                return _foreColor;
            }
            set
            {
                _foreColor = value;
            }
        }

        /// <summary>
        /// Gets or sets the opacity precentage of the note.
        /// </summary>
        public virtual float Opacity
        {
            get
            {
                // The getter clamps as well, so a stored value outside 0 to 100, such as 100.5 in
                // PdfLineNote, is reported as 100.
                return Math.Max(0, Math.Min(_opacity, 100));
            }
            set
            {
                _opacity = Math.Max(0, Math.Min(value, 100));
            }
        }

        /// <summary>
        /// Gets or sets the annotation content(the text).
        /// </summary>
        public virtual string Contents
        {
            get
            {
                if (_contents == null)
                {
                    return string.Empty;
                }
                return _contents;
            }
            set
            {
                _contents = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the annotation popuped.
        /// </summary>
        public virtual bool PopupOpen
        {
            get
            {
                return _popupOpen;
            }
            set
            {
                _popupOpen = value;
            }
        }

        /// <summary>
        /// Name of the note kind. Subject returns it unless a subclass overrides Subject.
        /// </summary>
        internal abstract string TextType
        {
            get;
        }

        internal virtual string Subject
        {
            get
            {
                return TextType;
            }
        }

        /// <summary>
        /// Writes the note's appearance operators into doc. acronote supplies the rectangle and,
        /// for text notes, the text drawing.
        /// </summary>
        internal abstract void DrawView(TorveRexDocumentBase doc, PdfAnnot acronote);
    }

    /// <summary>
    /// Provides an abstract base class for note annotations that will display a rectangle.
    /// </summary>
    public abstract class PdfRectNote : PdfNoteBase
    {
        internal Color _fillColor;

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected PdfRectNote()
        {
            // Fill alpha starts at 0, so square and circle notes only stroke by default. Their
            // DrawView writes a fill color and the B operator only when alpha is nonzero.
            _fillColor = Color.FromArgb(0, 255, 255, 255);
            _opacity = 100;
        }

        /// <summary>
        /// Gets or sets the background color of the note.
        /// </summary>
        public Color FillColor
        {
            get
            {
                return _fillColor;
            }
            set
            {
                _fillColor = value;
            }
        }
    }

    /// <summary>
    /// Represents a text note annotation.
    /// </summary>
    public class PdfTextNote : PdfRectNote
    {
        internal Font _font;
        internal Color _borderColor;

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfTextNote"/> class.
        /// </summary>
        public PdfTextNote()
        {
            var color = Color.FromArgb(255, 0, 0, 0);
            _foreColor = color;
            _borderColor = color;
            // Opaque yellow fill, with black border and text set just above.
            _fillColor = Color.FromArgb(255, 255, 255, 0);
            _align = HorizontalAlignment.Left;
        }

        /// <summary>
        /// Gets or sets the font of the text in the note.
        /// </summary>
        public Font Font
        {
            get
            {
                return _font;
            }
            set
            {
                _font = value;
            }
        }

        /// <summary>
        /// Gets or sets the border color of the note.
        /// </summary>
        public Color BorderColor
        {
            get
            {
                return _borderColor;
            }
            set
            {
                _borderColor = value;
            }
        }

        internal HorizontalAlignment _align;
        /// <summary>
        /// Gets or sets a value indicating the horizontal alignment setting of the text in the note.
        /// </summary>
        public HorizontalAlignment Alignment
        {
            get
            {
                return _align;
            }
            set
            {
                _align = value;
            }
        }

        internal override string TextType
        {
            get
            {
                return "FreeText";
            }
        }

        internal override string Subject
        {
            get
            {
                return "Text Box";
            }
        }

        /// <summary>
        /// Draws a filled, bordered box, then clips to the same box and writes the text inside it.
        /// The q/Q pair around the clip restores the graphics state, so the clip and text color do
        /// not carry into later operators.
        /// </summary>
        internal override void DrawView(TorveRexDocumentBase doc, PdfAnnot acronote)
        {
            Rect borderRect = acronote._rc;
            // Shrinks the annotation rectangle by 2 * Edge, about 1.0003, before drawing.
            borderRect = SLRect.Inflate(borderRect, -2 * PdfSquareNote.Edge, -2 * PdfSquareNote.Edge);
            if (_borderColor == Color.FromArgb(255, 0, 0, 0))
            {
                // Pure black is written with the shorter gray operator; any other color uses RG
                // with FmtColor.
                doc.Write("0 G\r\n");
            }
            else
            {
                doc.Write("{0} RG\r\n", doc.FmtColor(_borderColor));
            }
            // The fill color is always set here, even when its alpha is zero, because B below both
            // fills and strokes.
            doc.Write("{0} rg\r\n", doc.FmtColor(_fillColor));

            if (_thickness > 1)
            {
                doc.Write("{0} w\r\n", _thickness);
            }

            if (_opacity != 100)
            {
                doc.Write("/R0 gs\r\n");
            }

            // re takes x, y, width and height, and the rectangle is passed as Left, Top, Width,
            // Height.
            doc.Write("{0} {1} {2} {3} re\r\n",
                doc.FmtDouble(borderRect.Left),
                doc.FmtDouble(borderRect.Top),
                doc.FmtDouble(borderRect.Width),
                doc.FmtDouble(borderRect.Height)
                );
            doc.Write("B\r\n");
            doc.Write("q\r\n");
            doc.Write("1 0 0 1 0 0 cm\r\n");
            doc.Write("{0} {1} {2} {3} re\r\n",
                doc.FmtDouble(borderRect.Left),
                doc.FmtDouble(borderRect.Top),
                doc.FmtDouble(borderRect.Width),
                doc.FmtDouble(borderRect.Height)
                );
            // W makes the rectangle the clipping path and n ends it without painting, so text
            // drawn afterwards is cut to the box.
            doc.Write("W\r\n");
            doc.Write("n\r\n");

            // The text color is set as the nonstroking color because text is filled.
            if (_foreColor == Color.FromArgb(255, 0, 0, 0))
            {
                doc.Write("0 g\r\n");
            }
            else
            {
                doc.Write("{0} rg\r\n", doc.FmtColor(_foreColor));
            }

            if (!string.IsNullOrEmpty(_contents))
            {
                doc.Write("BT\r\n");

                // The as cast means a document of any other type reaches DrawText as null.
                acronote.DrawText(doc as TorveRexDocument, borderRect, _contents, true);

                doc.Write("ET\r\n");
            }

            doc.Write("Q\r\n");
        }
    }

    /// <summary>
    /// Represents a line note annotation.
    /// </summary>
    public class PdfLineNote : PdfNoteBase
    {
        private Point _begin;
        private Point _end;

        /// <summary>
        /// Starting at 100.5 makes the _opacity != 100 test in DrawView true, so /R0 gs is written
        /// even at full opacity, while the Opacity getter still reports 100.
        /// </summary>
        public PdfLineNote(Point pt1, Point pt2)
        {
            _opacity = 100.5f;
            _begin = pt1;
            _end = pt2;
        }

        /// <summary>
        /// Gets or sets the begin point of the line.
        /// </summary>
        public Point Begin
        {
            get
            {
                return _begin;
            }
            internal set
            {
                _begin = value;
            }
        }

        /// <summary>
        /// Gets or sets the end point of the line.
        /// </summary>
        public Point End
        {
            get
            {
                return _end;
            }
            internal set
            {
                _end = value;
            }
        }

        /// <summary>
        /// Gets the rectangle of the line note.
        /// </summary>
        public Rect Rectangle
        {
            get
            {
                // Derived from both endpoints by PdfAnnot.GetRectangle, so it follows any change
                // to Begin or End.
                return PdfAnnot.GetRectangle(_begin, _end);
            }
        }

        /// <summary>
        /// Gets or sets the opacity precentage of the note.
        /// </summary>
        public override float Opacity
        {
            get
            {
                return base.Opacity;
            }
            set
            {
                // Example: setting 100 is clamped to 100 by the base setter and then becomes
                // 100.5, while setting 50 stays 50. Reading them back gives 100 and 50.
                base.Opacity = value;
                if (_opacity == 100)
                {
                    _opacity = 100.5f;
                }
            }
        }

        internal override string TextType
        {
            get
            {
                return "Line";
            }
        }

        /// <summary>
        /// Strokes one segment from Begin to End in the fore color. No fill color is set because
        /// the path is only stroked.
        /// </summary>
        internal override void DrawView(TorveRexDocumentBase doc, PdfAnnot acronote)
        {
            doc.Write("{0} RG\r\n", doc.FmtColor(_foreColor));
            if (_thickness > 1)
            {
                doc.Write("{0} w\r\n", _thickness);
            }

            if (_opacity != 100)
            {
                doc.Write("/R0 gs\r\n");
            }

            var ptBegin = Begin;
            var ptEnd = End;
            // Points are converted only for a TorveRexDocument; any other document gets them
            // unchanged.
            var document = doc as TorveRexDocument;
            if (document != null)
            {
                ptBegin = document.ConvertCoordinates(ptBegin);
                ptEnd = document.ConvertCoordinates(ptEnd);
            }

            doc.Write("{0} {1} m\r\n", doc.FmtDouble(ptBegin.X), doc.FmtDouble(ptBegin.Y));
            doc.Write("{0} {1} l\r\n", doc.FmtDouble(ptEnd.X), doc.FmtDouble(ptEnd.Y));
            doc.Write("S\r\n");
        }
    }

    /// <summary>
    /// Represents a square (rectangle) note annotation.
    /// </summary>
    public class PdfSquareNote : PdfRectNote
    {
        /// <summary>
        /// Each DrawView that uses this shrinks the annotation rectangle by twice this value, about
        /// 1.0003.
        /// </summary>
        internal const float Edge = 0.500153F;
        /// <summary>
        /// Initializes a new instance of the <see cref="PdfSquareNote"/> class.
        /// </summary>
        public PdfSquareNote()
        { }

        internal override string TextType
        {
            get
            {
                return "Square";
            }
        }

        /// <summary>
        /// Rectangle notes report this subject; PdfCircleNote overrides it to return its own
        /// TextType.
        /// </summary>
        internal override string Subject
        {
            get
            {
                return "Rectangle";
            }
        }

        /// <summary>
        /// Follows the same color, width and opacity steps as the text note, but sets a fill color
        /// only when the fill alpha is nonzero. The paint operator follows the same test: B fills
        /// and strokes, while S only strokes.
        /// </summary>
        internal override void DrawView(TorveRexDocumentBase doc, PdfAnnot acronote)
        {
            Rect borderRect = acronote._rc;
            borderRect = SLRect.Inflate(borderRect, -2 * Edge, -2 * Edge);
            doc.Write("{0} RG\r\n", doc.FmtColor(_foreColor));
            if (_fillColor.A != 0)
            {
                doc.Write("{0} rg\r\n", doc.FmtColor(_fillColor));
            }
            if (_thickness > 1)
            {
                doc.Write("{0} w\r\n", _thickness);
            }
            if (_opacity != 100)
            {
                doc.Write("/R0 gs\r\n");
            }

            doc.Write("{0} {1} {2} {3} re\r\n",
                doc.FmtDouble(borderRect.Left),
                doc.FmtDouble(borderRect.Top),
                doc.FmtDouble(borderRect.Width),
                doc.FmtDouble(borderRect.Height)
                );

            if (_fillColor.A != 0)
            {
                doc.Write("B\r\n\r\n");
            }
            else
            {
                doc.Write("S\r\n\r\n");
            }
        }
    }

    /// <summary>
    /// Represents a circle note annotation.
    /// </summary>
    public class PdfCircleNote : PdfSquareNote
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PdfCircleNote"/> class.
        /// </summary>
        public PdfCircleNote()
        { }

        internal override string TextType
        {
            get
            {
                return "Circle";
            }
        }

        /// <summary>
        /// Overrides PdfSquareNote's "Rectangle" so circle notes report "Circle".
        /// </summary>
        internal override string Subject
        {
            get
            {
                return TextType;
            }
        }

        /// <summary>
        /// Draws an ellipse inscribed in the shrunken rectangle as four cubic Bezier quarter arcs,
        /// then closes it and paints it the same way as a square note.
        /// </summary>
        internal override void DrawView(TorveRexDocumentBase doc, PdfAnnot acronote)
        {
            Rect borderRect = acronote._rc;
            borderRect = SLRect.Inflate(borderRect, -2 * Edge, -2 * Edge);
            doc.Write("{0} RG\r\n", doc.FmtColor(_foreColor));
            if (_fillColor.A != 0)
            {
                doc.Write("{0} rg\r\n", doc.FmtColor(_fillColor));
            }
            if (_thickness > 1)
            {
                doc.Write("{0} w\r\n", _thickness);
            }
            if (_opacity != 100)
            {
                doc.Write("/R0 gs\r\n");
            }

            // Example: a rectangle from 10 to 50 across and 20 to 40 down gives a center of (30,
            // 30), radiusX 20 and radiusY 10.
            double centerX = (borderRect.Left + borderRect.Right) / 2;
            double centerY = (borderRect.Top + borderRect.Bottom) / 2;
            double radiusX = (borderRect.Right - borderRect.Left) / 2;
            double radiusY = (borderRect.Bottom - borderRect.Top) / 2;
            // ellipse representation using bezier curve
            doc.Write("{0} {1} m\r\n", doc.FmtDouble(centerX + radiusX), doc.FmtDouble(centerY));
            // The first arc runs from (centerX + radiusX, centerY) to (centerX, centerY +
            // radiusY). Its control points sit 0.5523 of the radius along each tangent, the usual
            // factor for approximating a quarter ellipse with one cubic curve. The next arcs
            // continue through (centerX - radiusX, centerY) and (centerX, centerY - radiusY) back
            // to the start.
            CurveTo(doc, centerX + radiusX, centerY + 0.552299976348877 * radiusY,
                centerX + 0.552299976348877 * radiusX, centerY + radiusY,
                centerX, centerY + radiusY);
            CurveTo(doc, centerX - 0.552299976348877 * radiusX, centerY + radiusY,
                centerX - radiusX, centerY + 0.552299976348877 * radiusY,
                centerX - radiusX, centerY);

            CurveTo(doc, centerX - radiusX, centerY - 0.552299976348877 * radiusY,
                centerX - 0.552299976348877 * radiusX, centerY - radiusY,
                centerX, centerY - radiusY);
            CurveTo(doc, centerX + 0.552299976348877 * radiusX, centerY - radiusY,
                centerX + radiusX, centerY - 0.552299976348877 * radiusY,
                centerX + radiusX, centerY);

            // h closes the subpath back to its starting point before it is painted.
            doc.Write("h\r\n");

            if (_fillColor.A != 0)
            {
                doc.Write("B\r\n\r\n");
            }
            else
            {
                doc.Write("S\r\n\r\n");
            }
        }

        /// <summary>
        /// Writes one cubic Bezier segment from the current point: two control points, then the end
        /// point.
        /// </summary>
        private static void CurveTo(TorveRexDocumentBase doc, double x1, double y1, double x2, double y2, double x3, double y3)
        {
            doc.Write("{0} {1} {2} {3} {4} {5} c\r\n",
                doc.FmtDouble(x1), doc.FmtDouble(y1),
                doc.FmtDouble(x2), doc.FmtDouble(y2),
                doc.FmtDouble(x3), doc.FmtDouble(y3));
        }
    }
}
