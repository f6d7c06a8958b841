/*
 * Writes the appearance of PDF annotation notes as content-stream operators into a
 * TorveRexDocumentBase. PdfNoteBase holds the color, line width, opacity, text and popup state
 * that all notes share, and PdfRectNote adds a fill color for notes drawn inside a box.
 * PdfTextNote, PdfSquareNote, PdfCircleNote and PdfLineNote each override DrawView to draw their
 * own shape. Each one sets stroke and fill colors, then a line width and an optional graphics
 * state, then builds and paints a path. The box shapes use the rectangle of the PdfAnnot they are
 * given, while the line uses its own two points.
 */
namespace C1.Silverlight.Pdf
{
    using System;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Media;

    public abstract class PdfNoteBase
    {
        internal string _contents;
        internal Color _foreColor;
        internal bool _popupOpen;
        internal int _thickness;
        internal float _opacity;

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected PdfNoteBase()
        {
            // Notes default to a red stroke of width 1; _opacity stays 0 here, and each concrete
            // subclass sets its own starting value.
            this._foreColor = Colors.Red;
            this._thickness = 1;
        }

        /// <summary>
        /// Called with the target document and the PdfAnnot this note belongs to; box-shaped notes
        /// read acronote._rc as the area to draw in.
        /// </summary>
        internal abstract void DrawView(TorveRexDocumentBase doc, PdfAnnot acronote);

        public int Thickness
        {
            get
            {
                return this._thickness;
            }
            set
            {
                // Clamped to 1..12, so 0 is stored as 1 and 20 as 12.
                this._thickness = Math.Max(1, Math.Min(value, 12));
            }
        }

        public Color ForeColor
        {
            get
            {
                return this._foreColor;
            }
            set
            {
                this._foreColor = value;
            }
        }

        public virtual float Opacity
        {
            get
            {
                // The getter clamps as well, so the 100.5 that PdfLineNote stores reads back as
                // 100.
                return Math.Max(0f, Math.Min(this._opacity, 100f));
            }
            set
            {
                this._opacity = Math.Max(0f, Math.Min(value, 100f));
            }
        }

        public virtual string Contents
        {
            get
            {
                // Never returns null, but DrawView reads _contents directly and skips the text
                // block when it is null or empty.
                if (this._contents == null)
                {
                    return string.Empty;
                }
                return this._contents;
            }
            set
            {
                this._contents = value;
            }
        }

        public virtual bool PopupOpen
        {
            get
            {
                return this._popupOpen;
            }
            set
            {
                this._popupOpen = value;
            }
        }

        /// <summary>
        /// By default the subject is the same as the annotation type; the text and square notes
        /// override it.
        /// </summary>
        internal virtual string Subject
        {
            get
            {
                return this.TextType;
            }
        }

        internal abstract string TextType { get; }
    }

    public abstract class PdfRectNote : PdfNoteBase
    {
        internal Color _fillColor;

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected PdfRectNote()
        {
            // Alpha 0 makes the fill transparent, so square and circle notes only stroke their
            // outline unless FillColor is given some alpha; opacity 100 means no graphics state is
            // selected.
            this._fillColor = Color.FromArgb(0, 0xff, 0xff, 0xff);
            this._opacity = 100f;
        }

        public Color FillColor
        {
            get
            {
                return this._fillColor;
            }
            set
            {
                this._fillColor = value;
            }
        }
    }

    public class PdfTextNote : PdfRectNote
    {
        internal HorizontalAlignment _align;
        internal Color _borderColor;
        internal Font _font;

        public PdfTextNote()
        {
            // Text notes default to black text, a black border and an opaque yellow fill.
            base._foreColor = Color.FromArgb(0xff, 0, 0, 0);
            this._borderColor = Color.FromArgb(0xff, 0, 0, 0);
            base._fillColor = Color.FromArgb(0xff, 0xff, 0xff, 0);
            this._align = HorizontalAlignment.Left;
        }

        internal override void DrawView(TorveRexDocumentBase doc, PdfAnnot acronote)
        {
            Rect rect = acronote._rc;
            // Shrinks the annotation rectangle by a small inset before drawing it.
            rect = SLRect.Inflate(rect, -1.0003060102462769, -1.0003060102462769);
            // A pure black border is written with the shorter gray operator "0 G", which gives the
            // same color as "0 0 0 RG".
            if (this._borderColor == Color.FromArgb(0xff, 0, 0, 0))
            {
                doc.Write("0 G\r\n", new object[0]);
            }
            else
            {
                doc.Write("{0} RG\r\n", new object[] { doc.FmtColor(this._borderColor) });
            }
            // Unlike the square note, the fill is always set here, and "B" below both fills and
            // strokes the box.
            doc.Write("{0} rg\r\n", new object[] { doc.FmtColor(base._fillColor) });
            // The width is written only above 1, because 1 is the PDF default line width.
            if (base._thickness > 1)
            {
                doc.Write("{0} w\r\n", new object[] { base._thickness });
            }
            // Any opacity other than 100 selects the named graphics state /R0 from the resources.
            if (base._opacity != 100f)
            {
                doc.Write("/R0 gs\r\n", new object[0]);
            }
            doc.Write("{0} {1} {2} {3} re\r\n", new object[] { doc.FmtDouble(rect.Left), doc.FmtDouble(rect.Top), doc.FmtDouble(rect.Width), doc.FmtDouble(rect.Height) });
            doc.Write("B\r\n", new object[0]);
            // "q" saves the graphics state, so the clip set next is undone by the matching "Q" at
            // the end.
            doc.Write("q\r\n", new object[0]);
            doc.Write("1 0 0 1 0 0 cm\r\n", new object[0]);
            // The same rectangle, followed by "W" and then "n", becomes a clipping path without
            // being painted, so text that runs past the box is cut off.
            doc.Write("{0} {1} {2} {3} re\r\n", new object[] { doc.FmtDouble(rect.Left), doc.FmtDouble(rect.Top), doc.FmtDouble(rect.Width), doc.FmtDouble(rect.Height) });
            doc.Write("W\r\n", new object[0]);
            doc.Write("n\r\n", new object[0]);
            // This sets the fill color used for the text glyphs, after the box has already been
            // filled.
            if (base._foreColor == Color.FromArgb(0xff, 0, 0, 0))
            {
                doc.Write("0 g\r\n", new object[0]);
            }
            else
            {
                doc.Write("{0} rg\r\n", new object[] { doc.FmtColor(base._foreColor) });
            }
            if (!string.IsNullOrEmpty(base._contents))
            {
                doc.Write("BT\r\n", new object[0]);
                // "as" passes null when doc is not a TorveRexDocument.
                acronote.DrawText(doc as TorveRexDocument, rect, base._contents, true);
                doc.Write("ET\r\n", new object[0]);
            }
            doc.Write("Q\r\n", new object[0]);
        }

        public HorizontalAlignment Alignment
        {
            get
            {
                return this._align;
            }
            set
            {
                this._align = value;
            }
        }

        public Color BorderColor
        {
            get
            {
                return this._borderColor;
            }
            set
            {
                this._borderColor = value;
            }
        }

        public Font Font
        {
            get
            {
                return this._font;
            }
            set
            {
                this._font = value;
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
        /// The note is written with type "FreeText" and subject "Text Box".
        /// </summary>
        internal override string TextType
        {
            get
            {
                return "FreeText";
            }
        }
    }

    public class PdfLineNote : PdfNoteBase
    {
        private Point _begin;
        private Point _end;

        public PdfLineNote(Point pt1, Point pt2)
        {
            // Starting at 100.5 keeps the "!= 100" test in DrawView true, so "/R0 gs" is written
            // even at full opacity while Opacity still reports 100.
            base._opacity = 100.5f;
            this._begin = pt1;
            this._end = pt2;
        }

        internal override void DrawView(TorveRexDocumentBase doc, PdfAnnot acronote)
        {
            // The line is drawn in ForeColor as the stroke color; line notes set no fill.
            doc.Write("{0} RG\r\n", new object[] { doc.FmtColor(base._foreColor) });
            if (base._thickness > 1)
            {
                doc.Write("{0} w\r\n", new object[] { base._thickness });
            }
            if (base._opacity != 100f)
            {
                doc.Write("/R0 gs\r\n", new object[0]);
            }
            Point begin = this.Begin;
            Point end = this.End;
            // Only a TorveRexDocument converts the points; other document types get them unchanged.
            if (doc is TorveRexDocument)
            {
                begin = ((TorveRexDocument) doc).ConvertCoordinates(begin);
                end = ((TorveRexDocument) doc).ConvertCoordinates(end);
            }
            // "m" moves to the start point, "l" adds a segment to the end point, and "S" strokes
            // it.
            doc.Write("{0} {1} m\r\n", new object[] { doc.FmtDouble(begin.X), doc.FmtDouble(begin.Y) });
            doc.Write("{0} {1} l\r\n", new object[] { doc.FmtDouble(end.X), doc.FmtDouble(end.Y) });
            doc.Write("S\r\n", new object[0]);
        }

        public Point Begin
        {
            get
            {
                return this._begin;
            }
            internal set
            {
                this._begin = value;
            }
        }

        public Point End
        {
            get
            {
                return this._end;
            }
            internal set
            {
                this._end = value;
            }
        }

        public override float Opacity
        {
            get
            {
                return base.Opacity;
            }
            set
            {
                base.Opacity = value;
                // Keeps the 100.5 rule after clamping: setting 150 clamps to 100 and is stored as
                // 100.5, while 40 is stored as 40.
                if (base._opacity == 100f)
                {
                    base._opacity = 100.5f;
                }
            }
        }

        public Rect Rectangle
        {
            get
            {
                return PdfAnnot.GetRectangle(this._begin, this._end);
            }
        }

        internal override string TextType
        {
            get
            {
                return "Line";
            }
        }
    }

    public class PdfSquareNote : PdfRectNote
    {
        internal const float Edge = 0.500153f;

        public PdfSquareNote()
        {
        }

        internal override void DrawView(TorveRexDocumentBase doc, PdfAnnot acronote)
        {
            Rect rect = acronote._rc;
            rect = SLRect.Inflate(rect, -1.0003060102462769, -1.0003060102462769);
            doc.Write("{0} RG\r\n", new object[] { doc.FmtColor(base._foreColor) });
            // The fill color is written, and the path painted with "B", only when FillColor has
            // nonzero alpha; otherwise "S" strokes just the outline.
            if (base._fillColor.A != 0)
            {
                doc.Write("{0} rg\r\n", new object[] { doc.FmtColor(base._fillColor) });
            }
            if (base._thickness > 1)
            {
                doc.Write("{0} w\r\n", new object[] { base._thickness });
            }
            if (base._opacity != 100f)
            {
                doc.Write("/R0 gs\r\n", new object[0]);
            }
            doc.Write("{0} {1} {2} {3} re\r\n", new object[] { doc.FmtDouble(rect.Left), doc.FmtDouble(rect.Top), doc.FmtDouble(rect.Width), doc.FmtDouble(rect.Height) });
            if (base._fillColor.A != 0)
            {
                doc.Write("B\r\n\r\n", new object[0]);
            }
            else
            {
                doc.Write("S\r\n\r\n", new object[0]);
            }
        }

        /// <summary>
        /// The subject is "Rectangle" while the annotation type is "Square".
        /// </summary>
        internal override string Subject
        {
            get
            {
                return "Rectangle";
            }
        }

        internal override string TextType
        {
            get
            {
                return "Square";
            }
        }
    }

    public class PdfCircleNote : PdfSquareNote
    {
        public PdfCircleNote()
        {
        }

        internal override void DrawView(TorveRexDocumentBase doc, PdfAnnot acronote)
        {
            Rect rect = acronote._rc;
            rect = SLRect.Inflate(rect, -1.0003060102462769, -1.0003060102462769);
            doc.Write("{0} RG\r\n", new object[] { doc.FmtColor(base._foreColor) });
            if (base._fillColor.A != 0)
            {
                doc.Write("{0} rg\r\n", new object[] { doc.FmtColor(base._fillColor) });
            }
            if (base._thickness > 1)
            {
                doc.Write("{0} w\r\n", new object[] { base._thickness });
            }
            if (base._opacity != 100f)
            {
                doc.Write("/R0 gs\r\n", new object[0]);
            }
            // Center and half-sizes of the inset rectangle; for Left 0, Right 100, Top 0, Bottom
            // 50 this gives center (50, 25), num3 = 50 and num4 = 25.
            double x = (rect.Left + rect.Right) / 2.0;
            double y = (rect.Top + rect.Bottom) / 2.0;
            double num3 = (rect.Right - rect.Left) / 2.0;
            double num4 = (rect.Bottom - rect.Top) / 2.0;
            // The path starts at the right-hand point of the ellipse, (100, 25) in that example.
            doc.Write("{0} {1} m\r\n", new object[] { doc.FmtDouble(x + num3), doc.FmtDouble(y) });
            // Each quarter of the ellipse is a cubic Bézier curve with control points at 0.5523 of
            // the radius, the usual circle approximation. In the example, the first curve uses
            // (100, 38.8) and (77.6, 50) and ends at (50, 50), and the next three curves continue
            // around to the start.
            DrawCurve(doc, x + num3, y + (num4 * 0.55229997634887695), x + (num3 * 0.55229997634887695), y + num4, x, y + num4);
            DrawCurve(doc, x - (num3 * 0.55229997634887695), y + num4, x - num3, y + (num4 * 0.55229997634887695), x - num3, y);
            DrawCurve(doc, x - num3, y - (num4 * 0.55229997634887695), x - (num3 * 0.55229997634887695), y - num4, x, y - num4);
            DrawCurve(doc, x + (num3 * 0.55229997634887695), y - num4, x + num3, y - (num4 * 0.55229997634887695), x + num3, y);
            // "h" closes the path back to its start point before it is painted.
            doc.Write("h\r\n", new object[0]);
            if (base._fillColor.A != 0)
            {
                doc.Write("B\r\n\r\n", new object[0]);
            }
            else
            {
                doc.Write("S\r\n\r\n", new object[0]);
            }
        }

        /// <summary>
        /// Writes one "c" operator: two control points and an end point, curving on from the
        /// current point.
        /// </summary>
        private static void DrawCurve(TorveRexDocumentBase doc, double x1, double y1, double x2, double y2, double x3, double y3)
        {
            doc.Write("{0} {1} {2} {3} {4} {5} c\r\n", new object[] { doc.FmtDouble(x1), doc.FmtDouble(y1), doc.FmtDouble(x2), doc.FmtDouble(y2), doc.FmtDouble(x3), doc.FmtDouble(y3) });
        }

        /// <summary>
        /// Restores Subject to the type string, which would otherwise be inherited as "Rectangle"
        /// from PdfSquareNote.
        /// </summary>
        internal override string Subject
        {
            get
            {
                return this.TextType;
            }
        }

        internal override string TextType
        {
            get
            {
                return "Circle";
            }
        }
    }
}
