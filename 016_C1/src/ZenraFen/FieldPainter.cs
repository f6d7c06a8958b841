/*
 * Turns the records of a metafile into the contents of a BookRenderer. The MetafileRenderer base
 * reads the records and calls these overrides, which send text runs to the book as fields and send
 * shapes, lines and bitmaps to the book's drawing methods. Each text field picks up the link
 * target held in _book.Title and, once, the name held in nameref. Both values come from marker
 * strings seen earlier in DrawString, so a marker must arrive before the text it labels. Path
 * records set the fillmode flag, which is passed on to the book's layout options.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.IO;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using C1.Util;

namespace C1.ZenraFen
{
    /// <summary>
    /// Renders metafile records into fields and lines of a book.
    /// </summary>
    internal class FieldPainter : MetafileRenderer
    {
        /// <summary>
        /// GDI text-alignment flags tested against TextAlignment in DrawTextRun. TA_CENTER (6)
        /// contains the TA_RIGHT bit (2), so centering must be tested before right alignment.
        /// </summary>
        private const int TA_RIGHT = 2;
        private const int TA_CENTER = 6;
        private const int TA_BASELINE = 24;

        /// <summary>
        /// P/Invoke into GDI, used by DrawBitmap to copy device-independent bitmap bytes into a
        /// GDI+ Bitmap.
        /// </summary>
        [DllImport("GDI32.DLL")]
        static extern int SetStretchBltMode(IntPtr hdc, int iStretchMode);
        [DllImport("GDI32.DLL")]
        static extern int StretchDIBits(
            IntPtr hdc,
            short xDest,                // destination x coord
            short yDest,                // destination y coord
            short cxDest,               // destination width
            short cyDest,               // destination height
            short xSrc,                 // source x coord
            short ySrc,                 // source y coord
            short cxSrc,                // source width
            short cySrc,                // source height
            IntPtr lpBits,              // bitmap bits
            IntPtr lpBits2,             // bitmap data
            ushort wUsage,              // usage options
            int dwRop);                 // raster operation code
        /// <summary>
        /// Set by path records: false at BeginPath and true after CloseFigure. The stroke and fill
        /// records then pass it to SetLayoutOptions.
        /// </summary>
        private bool fillmode = false;
        private BookRenderer _book = null;
        /// <summary>
        /// Name taken from the last Name| marker. The next text run takes it and clears it, so it
        /// labels exactly one field.
        /// </summary>
        private string nameref = null;
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="book">book that receives the output</param>
        public FieldPainter(BookRenderer book)
            : base()
        {
            _book = book;
        }

        internal BookRenderer Book
        {
            get
            {
                return _book;
            }
            set
            {
                _book = value;
            }
        }

        /// <summary>
        /// The scale factors come from the book, so changing the book's ScaleX or ScaleY changes
        /// how the base class scales coordinates.
        /// </summary>
        protected override float XFactor
        {
            get
            {
                return _book.ScaleX;
            }
        }

        protected override float YFactor
        {
            get
            {
                return _book.ScaleY;
            }
        }

        #region "methods"
        /// <summary>
        /// pass record information to the book's record callback
        /// </summary>
        protected override bool TryPreProcessRecord(
            BinaryReader b,
            EmfPlusRecordType rectype,
            int datasize
            )
        {
            bool bRes = false;

            // Without a callback the result is false. With a callback, its return value is passed
            // back to the base class.
            if (_book.recordCallback != null)
            {
                // forward record info
                bRes = _book.recordCallback(_book, this, rectype, datasize, b);
                // Rewinds the record reader after the callback, so the record data can be read
                // again from its start.
                if (b != null)
                    b.BaseStream.Position = 0;  // rewind stream
            }
            return bRes;
        }

        /// <summary>
        /// Fill mode records have no effect on the book.
        /// </summary>
        protected override void SetFillMode(FillMode fillmode)
        {
            // noop by design
        }

        /// <summary>
        /// handle path records
        /// </summary>
        /// <param name="rectype">record type</param>
        protected override void HandleUnsupportedRecord(EmfPlusRecordType rectype)
        {
            // Only the path records below are handled; any other record type passed here is
            // ignored.
            switch (rectype)
            {
                case EmfPlusRecordType.EmfBeginPath:          // 59, begin path
                    {
                        fillmode = false;
                        // The current pen and brush go to the book at the start of a path, so the
                        // path uses the style in effect at that point.
                        _book.SetPenAndBrush(ActivePen, ActiveBrush);
                    }
                    break;
                case EmfPlusRecordType.EmfEndPath:            // 60, end path
                    {
                        _book.Flush();
                    }
                    break;
                case EmfPlusRecordType.EmfCloseFigure:        // 61, close figure
                    {
                        fillmode = true;
                    }
                    break;
                case EmfPlusRecordType.EmfStrokePath:         // 64, stroke path
                    {
                        // The last two flags differ per record: StrokePath passes false, true;
                        // FillPath passes true, false; and StrokeAndFillPath passes true, true.
                        // The first flag says whether a CloseFigure was seen since BeginPath.
                        _book.SetLayoutOptions(fillmode, false, true);
                    }
                    break;
                case EmfPlusRecordType.EmfFillPath:           // 62, fill path
                    {
                        _book.SetLayoutOptions(fillmode, true, false);
                    }
                    break;
                case EmfPlusRecordType.EmfStrokeAndFillPath:  // 63, stroke and fill path
                    {
                        _book.SetLayoutOptions(fillmode, true, true);
                    }
                    break;
             }
        }
        /// <summary>
        /// pick up link and name markers from the text
        /// </summary>
        /// <param name="textRect">text bounds</param>
        /// <param name="textString">text</param>
        protected override void DrawString(
            RectangleF textRect,
            string textString
            )
        {
            // Marker strings are not drawn; they only set state for later text runs, and any other
            // string is ignored here. Example: Link|Sheet2 sets Title to Sheet2, and a bare Link|
            // sets it to an empty string.
            if(textString.StartsWith("Link|") || textString.StartsWith("%PDFLink|"))
            {
                string[] s = textString.Split(new char[]{'|'});

                _book.Title = s.Length > 1 ?  s[1] : string.Empty;     // split returns at least one string
            }
            else if (textString.StartsWith("Name|") || textString.StartsWith("%PDFName|"))
            {
                string[] s = textString.Split('|');

                nameref = s.Length > 1 ? s[1] : string.Empty;     // split returns at least one string
                // A name marker also clears the link target, so fields after it carry no link
                // until the next Link| marker.
                _book.Title = null;
            }
        }

        /// <summary>
        /// convert text from EMF+ internal representation to a book field
        /// </summary>
        /// <param name="pt">location of text origin</param>
        /// <param name="layoutrect">text bounding box</param>
        /// <param name="clip">current clipping bounds</param>
        /// <param name="sString"> text to convert</param>
        /// <param name="formatattributes">text output options</param>
        /// <param name="charwidth">character widths</param>
        protected override void DrawTextRun(
            PointF pt,
            RectangleF layoutrect,
            RectangleF clip,
            string sString,
            int formatattributes,
            int[] charwidth
            )
        {
            SizeF layeredsize;

            // Measures the run as one line in the active font. This size becomes the rectangle
            // when layoutrect does not contain the origin.
            layeredsize = _book.MeasureSingleLineText(sString, (Font)ActiveFont);

            // Bit 4 of the options marks clipped output. Rotation is accepted within 5 degrees of
            // 90 or 270, so an angle of 88 counts as 90.
            bool clipped = (formatattributes & 4) != 0;
            bool rotated90 = ActiveFont.Angle != 0f && Math.Abs(ActiveFont.Angle - 90f) < 5f;
            bool rotated270 = ActiveFont.Angle != 0f && Math.Abs(ActiveFont.Angle - 270f) < 5f;

            RectangleF textrect;
            // A layout rectangle that contains the origin wins; otherwise, rotated text swaps
            // width and height. Example: origin (100,200), measured at 50 by 10, rotated and
            // unclipped, gives (100,150,10,50), which extends upward from the origin.
            if (layoutrect.Contains(pt))
                textrect = layoutrect;
            else if (clipped && (rotated90 || rotated270))
                textrect = new RectangleF(clip.X, clip.Y, layeredsize.Height, layeredsize.Width);
            else if (rotated90 || rotated270)
                textrect = new RectangleF(pt.X, pt.Y - layeredsize.Width, layeredsize.Height, layeredsize.Width);
            else
                textrect = new RectangleF(pt.X, pt.Y, layeredsize.Width, layeredsize.Height);

            if (clipped)
            {
                // When the clip lies entirely inside the layout rectangle, the layout rectangle is
                // used as the clip instead. A run wholly outside the clip gives an empty
                // intersection and adds no field.
                if (layoutrect.Contains(clip))
                    clip = layoutrect;
                textrect = RectangleF.Intersect(textrect, clip);
                if (textrect == RectangleF.Empty)
                    return;
            }

            // Font and brush are set first so that AddText uses them for the new field.
            _book.SetFont((Font)ActiveFont);
            _book.SetBrush(TextBrush);
            Field fld = _book.AddText(sString, textrect);
            // Every run gets the current link target, so one Link| marker applies to all following
            // runs until it is replaced.
            fld.LinkTarget = _book.Title;
            if(nameref != null && nameref.Length > 0 )
            {
                fld.Name  = nameref;
                nameref = null;
            }
            // AutoSize ends up true when the run contains any punctuation or whitespace: Total:
            // gives true, and ABC gives false.
            bool nobreak = false;
            for (int j = 0; j < sString.Length; j++)
            {
                if (Char.IsPunctuation(sString, j) || Char.IsWhiteSpace(sString, j))
                {
                    nobreak = true;
                    break;
                }
            }
            fld.AutoSize = nobreak;

            CellAlignment lyaln = CellAlignment.error; 

            // Baseline-aligned text maps center and right to the justify alignments; other text
            // maps them to hcenter and hright. Left alignment keeps CellAlignment.error.
            if ((TextAlignment & TA_BASELINE) != 0)
            {
                if ((TextAlignment & TA_CENTER) == TA_CENTER)
                    lyaln = CellAlignment.justifyCenter;
                else if ((TextAlignment & TA_RIGHT) == TA_RIGHT)
                    lyaln = CellAlignment.justifyRight;
            }
            else if ((TextAlignment & TA_CENTER) == TA_CENTER)
                lyaln = CellAlignment.hcenter;
            else if ((TextAlignment & TA_RIGHT) == TA_RIGHT)
                lyaln = CellAlignment.hright;

            string stripped = sString.Trim();
            // Counts the space-separated pieces after trimming; for example, "a b c" gives 3, and
            // a run with no space gives 1.
            int nSpaces = stripped.Split(' ').Length;

            // Distributed justification is chosen only for a multi-word, clipped run that has
            // character widths and got no alignment from the flags above.
            if (nSpaces > 1 && charwidth != null && (formatattributes & 4) != 0 && lyaln == CellAlignment.error)
                lyaln = CellAlignment.distJustify;

            fld.Alignment = lyaln;

            // Runs outside both rotation windows leave Kind unchanged.
            if (rotated90)
                fld.Kind = TextOrientation.rotate90;
            else if (rotated270)
                fld.Kind = TextOrientation.rotate270;
        }
        /// <summary>
        /// convert bitmap from internal format to GDI+ format, then output to the book
        /// </summary>
        protected override void DrawBitmap(
            BinaryReader b,
            IntPtr hDC,
            RectangleF nBoundsRect,
            RectangleF clip,
            int usage,
            int header,
            int image,
            int headersize,
            int imagesize
            )
        {
            long length = b.BaseStream.Length;
            // The bitmap header is taken to start 8 bytes before the header offset, and a 40-byte
            // header must fit in the stream. If it does not, the method returns without drawing.
            if (header < 8 || headersize < 8 || header - 8L + 40 > length)
                return;

            // Reads width, height, planes, bit count, compression and image size in the layout of
            // a 40-byte BITMAPINFOHEADER, skipping its leading size field.
            b.BaseStream.Position = header - 4;   // read image WxH
            Int32 w = b.ReadInt32();
            Int32 h = b.ReadInt32();
            b.ReadUInt16();                       // planes
            int bitcount = b.ReadUInt16();
            int compression = b.ReadInt32();
            uint sizeimage = b.ReadUInt32();

            // Sizes must be positive and fit in a short, because StretchDIBits below takes its
            // coordinates as shorts.
            if (w <= 0 || h <= 0 || w > short.MaxValue || h > short.MaxValue)
                return;

            // For uncompressed (0) and bitfield (3) data, each row is padded to 4 bytes. Width 10
            // at 24 bits gives (240+31)/32*4 = 32 bytes per row, or 160 bytes for 5 rows. Other
            // compressions use the stored image size.
            long bitsize = (compression == 0 || compression == 3)
                ? ((long)w * bitcount + 31) / 32 * 4 * h
                : sizeimage;
            // The pixel bytes, starting 8 bytes before headersize, must also fit in the stream.
            if (headersize - 8L + bitsize > length)
                return;

            // The DIB is drawn into a new GDI+ bitmap of the same size through that bitmap's
            // device context.
            Bitmap mybm = new Bitmap(w, h);
            using (Graphics fresh = Graphics.FromImage(mybm))
            {
                IntPtr mine = fresh.GetHdc();
                SetStretchBltMode(mine, ObjectClipMode);

                // hDC is used here as a base address: the same offsets checked against the stream,
                // less 8, point at the two data blocks. Source and destination sizes match, so no
                // scaling takes place.
                StretchDIBits(
                    mine,
                    0, 0,
                    (short)w, (short)h,
                    0, 0,
                    (short)w, (short)h,
                    new IntPtr(hDC.ToInt64() + headersize - 8),
                    new IntPtr(hDC.ToInt64() + header - 8),
                    0,
                    usage
                );

                // The device context is released inside the using block, before the Graphics is
                // disposed and the bitmap is passed on.
                fresh.ReleaseHdc(mine);
            }
            // The book receives the bitmap together with the record's bounds and clip.
            _book.DrawImage(mybm, nBoundsRect, clip);
        }
        /// <summary>
        /// draw background color
        /// </summary>
        /// <param name="clip">area to fill</param>
        protected override void FillRectangle(
            RectangleF clip
            )
        {
            // A plain fill with the active brush and no outline.
            _book.FillRectangle(ActiveBrush, clip);
        }
        /// <summary>
        /// draw lines
        /// </summary>
        /// <param name="pt1">start</param>
        /// <param name="pt2">end</param>
        protected override void DrawLine(
            PointF pt1,
            PointF pt2
            )
        {
            _book.DrawLine(ActivePen, pt1, pt2);
        }
        /// <summary>
        /// draw rectangles
        /// </summary>
        /// <param name="clip">rectangle</param>
        protected override void DrawRectangle(
            RectangleF clip
            )
        {
            // Filled first, then outlined, so the border stays visible over the fill.
            _book.FillRectangle(ActiveBrush, clip);
            _book.DrawRectangle(ActivePen, clip);
        }
        protected override void DrawEllipse(
            RectangleF bounds
            )
        {
        }
        protected override void FillPie(
            RectangleF clip,
            SizeF dest
            )
        {
        }
        /// <summary>
        /// draw arcs/pie
        /// </summary>
        /// <param name="bounds">ellipse bounds</param>
        /// <param name="start">start point</param>
        /// <param name="end">end point</param>
        /// <param name="fillpie">pie rather than arc</param>
        /// <param name="isclosed">fill the shape</param>
        protected override void DrawArc(
            RectangleF bounds,
            PointF start,
            PointF end,
            bool fillpie,
            bool isclosed
            )
        {
            // Angles are measured from the ellipse center. The x offset is scaled by height/width,
            // so a point on the ellipse maps to its parametric angle; a zero height falls back to
            // a ratio of 1.
            float r1 = (float)(bounds.Width / 2.0);
            float r2 = (float)(bounds.Height / 2.0);
            float cx = bounds.X + r1;
            float cy = bounds.Y + r2;
            float r = r2 > 0 ? r2 / r1 : 1;
            float angle1 = (float)Math.Atan2(start.Y - cy, r * (start.X - cx));
            float angle2 = (float)Math.Atan2(end.Y - cy, r * (end.X - cx));

            // Converted to degrees and rounded to two places. Example: for a circle at
            // (0,0,100,100), start (100,50) and end (50,100) give 0 and 90.
            angle1 = (float)Math.Round(angle1 * 180f / Math.PI, 2);
            angle2 = (float)Math.Round(angle2 * 180f / Math.PI, 2);

            // With smoothing the sweep becomes zero or negative; without it, zero or positive. For
            // angles 0 and 90, the sweep is 90 without smoothing and -270 with it.
            if (SmoothingEnabled)
            {
                while (angle2 > angle1)
                    angle2 -= 360;
            }
            else
            {
                while (angle2 < angle1)
                    angle2 += 360;
            }

            // Closed shapes are filled before the outline is drawn over them.
            if (fillpie)
            {
                if( isclosed )
                    _book.FillPie(ActiveBrush, bounds, angle1, angle2 - angle1);

                _book.DrawPie(ActivePen, bounds, angle1, angle2 - angle1);
            }
            else
            {
                if( isclosed )
                    _book.FillArc(ActiveBrush, bounds, angle1, angle2 - angle1);

                _book.DrawArc(ActivePen, bounds, angle1, angle2 - angle1);
            }
        }
        /// <summary>
        /// draw a polygon or polyline
        /// </summary>
        protected override void DrawCurve(PointF[] pts, bool isclosed)
        {
            if (isclosed)
            {
                RectangleF boundingbox;

                // When GetBoundsForLine returns true, the bounds it gives are drawn as a filled,
                // outlined rectangle instead of the polygon.
                if (GetBoundsForLine(pts, out boundingbox))
                {
                    _book.FillRectangle(ActiveBrush, boundingbox);
                    _book.DrawRectangle(ActivePen, boundingbox);
                }
                else
                {
                    _book.FillPolygon(ActiveBrush, pts);
                    _book.DrawPolygon(ActivePen, pts);
                }
            }
            else
            {
                // Two-point open figures go to DrawLine, and longer ones to DrawLines.
                if (pts.Length == 2)
                    _book.DrawLine(ActivePen, pts[0], pts[1]);
                else
                    _book.DrawLines(ActivePen, pts);
            }
        }
        protected override void DrawPaths(PointF[][] pts, bool isclosed)
        {
            // Each subpath is handled exactly as DrawCurve handles a single point list.
            for (int i = 0; i < pts.GetLength(0); i++)
            {
                if (isclosed)
                {
                    RectangleF boundingbox;

                    if (GetBoundsForLine(pts[i], out boundingbox))
                    {
                        _book.FillRectangle(ActiveBrush, boundingbox);
                        _book.DrawRectangle(ActivePen, boundingbox);
                    }
                    else
                    {
                        _book.FillPolygon(ActiveBrush, pts[i]);
                        _book.DrawPolygon(ActivePen, pts[i]);
                    }
                }
                else
                {
                    if (pts[i].Length == 2)
                        _book.DrawLine(ActivePen, pts[i][0], pts[i][1]);
                    else
                        _book.DrawLines(ActivePen, pts[i]);
                }
            }
        }

        protected override void DrawPolygon(PointF[] pts)
        {
            // The figure counts as closed when its first and last points match exactly. Closed
            // figures are filled and outlined as Béziers; open ones are only outlined.
            bool isclosed = pts[0].X == pts[(pts.Length - 1)].X && pts[0].Y == pts[(pts.Length - 1)].Y;
            if (isclosed)
            {
                _book.FillBeziers(ActiveBrush, pts);
                _book.DrawBeziers(ActivePen, pts);
            }
            else
            {
                _book.DrawBeziers(ActivePen, pts);
            }
        }
        #endregion
    }
}
