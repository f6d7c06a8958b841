/*
 * Translates metafile drawing records into PDF output on a gw object, and measures and renders
 * rich text through a Windows rich edit control. Render stores the clip mode and viewport and then
 * plays the metafile, and the overrides below handle its records. Path records are tracked through
 * figureClosed and pdf.chx, shapes are bracketed by ClipScope save/restore pairs, and a bitmap
 * mask is held in pendingImage until its matching image arrives. XrefEntryList and XrefEntry keep
 * object ids with offsets. RichTextMeasurer builds RTF from plain or rich text and sends
 * EM_FORMATRANGE to measure a height in points or to draw into an EMF metafile.
 */
using System;
using System.IO;
using System.Collections;
using System.Drawing;
using C1.Util;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Text;

namespace C1.TorveRex
{
    /// <summary>
    /// Every drawing call goes to the pdf target, with coordinates passed as received apart from
    /// the TransformRect and TransformSize mapping used for text.
    /// </summary>
    internal class MetafileRenderer : C1.Util.MetafileRenderer
    {
        /// <summary>
        /// These are standard GDI raster operation codes; DrawBitmap compares rasterOp against them
        /// to pair a mask bitmap with the image drawn after it.
        /// </summary>
        private const int SRCAND = 0x008800C6;
        private const int SRCPAINT = 0x00EE0086;
        private const int SRCINVERT = 0x00660046;

        /// <summary>
        /// Set once in the constructor; every record handler writes through it.
        /// </summary>
        private gw pdf;
        /// <summary>
        /// Holds four values, [x scale, y scale, x offset, y offset], applied by TransformRect;
        /// null leaves rectangles unchanged.
        /// </summary>
        private float[] viewport;
        /// <summary>
        /// Set by EmfCloseFigure and cleared by EmfBeginPath or by the next position update; path
        /// painting passes it to pdf.clk.
        /// </summary>
        private bool figureClosed;
        // mask image waiting for its matching bitmap
        private ho pendingImage;

        /// <summary>
        /// Besides keeping the target, the reference context is taken from doc.ckv.
        /// </summary>
        internal MetafileRenderer(gw doc)
            : base()
        {
            this.pdf = doc;
            this.ReferenceContext = doc.ckv;
        }

        /// <summary>
        /// Both values must be set before PlayMetafile, because the handlers called during playback
        /// read forceClipMode and viewport.
        /// </summary>
        internal void Render(Metafile mf, bool bForMetafile, float[] viewport)
        {
            this.forceClipMode = bForMetafile;
            this.viewport = viewport;
            this.PlayMetafile(mf);
        }

        /// <summary>
        /// Both factors are fixed at 1, so no extra scale is applied in either direction.
        /// </summary>
        protected override float XFactor
        {
            get { return 1f; }
        }
        protected override float YFactor
        {
            get { return 1f; }
        }

        /// <summary>
        /// Each record is first offered to the optional pdf.cku callback. Its result decides
        /// whether the record counts as handled, and false is returned when no callback exists. The
        /// stream is then rewound to 0, so the next reader starts at the beginning of the record
        /// however much the callback consumed.
        /// </summary>
        protected override bool TryPreProcessRecord(BinaryReader rd, EmfPlusRecordType recType, int flags)
        {
            bool bHandled = false;
            if (pdf.cku != null)
            {
                bHandled = pdf.cku(pdf, this, recType, flags, rd);
                if (rd != null)
                {
                    rd.BaseStream.Position = 0L;
                }
            }
            return bHandled;
        }

        /// <summary>
        /// A position update after a closed figure starts a new subpath, so pdf.clj runs once and
        /// the flag is cleared; pdf.cim runs on every update.
        /// </summary>
        protected override void OnPositionUpdated(PointF ptLoc)
        {
            if (figureClosed)
            {
                pdf.clj();
                figureClosed = false;
            }
            pdf.cim();
        }

        protected override void SetFillMode(FillMode fillMode)
        {
            pdf.clm(fillMode);
        }

        /// <summary>
        /// Handles the EMF path bracket and painting records; any other record type reaching here
        /// is ignored.
        /// </summary>
        protected override void HandleUnsupportedRecord(System.Drawing.Imaging.EmfPlusRecordType recType)
        {
            switch (recType)
            {
                // The clip is parked in pdf.chx and ClipBounds is emptied, so shape calls made
                // while the path is built open no ClipScope. EmfEndPath puts the clip back unless
                // the saved value was empty.
                case EmfPlusRecordType.EmfBeginPath:
                    this.pdf.chx = this.ClipBounds;
                    this.ClipBounds = System.Drawing.RectangleF.Empty;
                    figureClosed = false;
                    this.pdf.clh(this.ActivePen, this.btn);
                    break;
                case EmfPlusRecordType.EmfEndPath:
                    if (this.pdf.chx != System.Drawing.RectangleF.Empty)
                    {
                        this.ClipBounds = this.pdf.chx;
                    }
                    pdf.cli();
                    break;
                // Only the flag is set here; it is used by the next paint record or cleared by the
                // next position update.
                case EmfPlusRecordType.EmfCloseFigure:
                    figureClosed = true;
                    break;
                // The flags passed to pdf.clk are figureClosed, fill and stroke: stroke is (flag,
                // false, true), fill is (flag, true, false), and both is (flag, true, true).
                case EmfPlusRecordType.EmfStrokePath:
                    pdf.clk(figureClosed, false, true);
                    break;
                case EmfPlusRecordType.EmfFillPath:
                    pdf.clk(figureClosed, true, false);
                    break;
                case EmfPlusRecordType.EmfStrokeAndFillPath:
                    pdf.clk(figureClosed, true, true);
                    break;
                // Selecting a clip path passes false for all three flags, including the
                // closed-figure flag.
                case EmfPlusRecordType.EmfSelectClipPath:
                    pdf.clk(false, false, false);
                    break;
                case EmfPlusRecordType.EmfFlattenPath:
                case EmfPlusRecordType.EmfWidenPath:
                    break;
                default:
                    {
                        break;
                    }
            }
        }
        /// <summary>
        /// No text is drawn here; tagged strings become header, link or name entries placed at the
        /// transformed rectangle, and any other string is dropped.
        /// </summary>
        protected override void DrawString(RectangleF rect, string sPDFTag)
        {
            rect = TransformRect(rect);
            // process special commands for PDF writing
            if (sPDFTag.StartsWith("%PDFHdr|"))
            {
                try
                {
                    // add a document header entry
                    string[] args = sPDFTag.Split('|');
                    // "%PDFHdr|2|Intro" gives level 2 and header "Intro", and "%PDFHdr|1|A|B"
                    // rejoins to "A|B". A non-numeric level or missing fields throws, the empty
                    // catch swallows it, and no header is added.
                    int level = int.Parse(args[1]);
                    string sHeader = args[2];
                    // if the | was used in the bookmark title as displayed, rejoin them all:
                    for (int iArg = 3; iArg < args.Length; iArg++)
                        sHeader += "|" + args[iArg];
                    pdf.cmc(sHeader, level, rect.Y);
                }
                catch
                {
                }
                return;
            }
            if (sPDFTag.StartsWith("%PDFLink|"))
            {
                // "%PDFLink|" with nothing after it, or no bar at all, gives empty data and adds
                // no link.
                string[] args = sPDFTag.Split('|');
                // link data should follow in second argument
                string sLinkData = (args.Length > 1) ? args[1] : string.Empty;
                if (sLinkData.Length > 0)
                {
                    pdf.cni(sLinkData, rect);
                }
                return;
            }
            if (sPDFTag.StartsWith("%PDFName|"))
            {
                // As with links, an empty or missing name adds nothing.
                string[] args = sPDFTag.Split('|');
                // name should follow in second argument
                string sName = (args.Length > 1) ? args[1] : string.Empty;
                if (sName.Length > 0)
                {
                    pdf.cnk(sName, rect);
                }
                return;
            }
            // unknown tag will be ignored
        }


        /// <summary>
        /// Returns true as soon as any character falls in one of the four ranges; an empty string
        /// returns false. DrawTextRun uses it to spot a lone rotated CJK glyph.
        /// </summary>
        internal static bool ContainsCjk(string ch)
        {
            foreach (char c in ch)
            {
                // CJK (Chinese, Japanese, Korean)
                if (c >= 0x2E80 && c <= 0x9FFF)
                    return true;
                if (c >= 0xF900 && c <= 0xFAFF)
                    return true;
                if (c >= 0xFE30 && c <= 0xFE4F)
                    return true;
                if (c >= 0xFF01 && c <= 0xFFEE)
                    return true;

                // Nothing matched
            }
            return false;
        }

        /// <summary>
        /// Writes one text run. Clipping or rotation is wrapped in a PDF q/Q pair. Symbol
        /// private-use characters are folded to their low byte. Alignment and tab stops are derived
        /// from the metafile state before pdf.cmu draws the text.
        /// </summary>
        protected override void DrawTextRun(PointF pt, RectangleF rect, RectangleF layoutRect, string sText, int wFormatFlags, int[] tabStops)
        {
            if ((int)pdf.jcz != 0)
            {
                pdf.cio(false, false, false, FillMode.Alternate);
            }

            // clip to the layout rectangle if requested
            bool doClip = (wFormatFlags & 4) != 0;
            if (doClip || this.ActiveFont.izn != 0f)
            {
                pdf.cjz("q ");       // save
            }

            // Map symbol-font private-use characters to their low byte.
            if (sText.Length > 0 && sText[0] >= 0xF000 && sText[0] <= 0xF0FF)
            {
                StringBuilder sb = new StringBuilder();
                foreach (char c in sText)
                {
                    if (c >= 0xF000 && c <= 0xF0FF)
                        sb.Append((char)(c & 0xFF));
                    else
                        sb.Append(c);
                }
                sText = sb.ToString();
            }

            if (doClip)
            {
                // In PDF we need to explicitly clip the text bounding box, and also disable
                // the clip after drawing the string.
                RectangleF clipRect = pdf.cnq(layoutRect);
                // PDF "re W n" sets the rectangle as the clip and ends the path without painting
                // it. The clip lasts until the Q at the end.
                pdf.cjz("{0} {1} {2} {3} re W n\r\n", pdf.ckl(clipRect.Left), pdf.ckl(clipRect.Top), pdf.ckl(clipRect.Width), pdf.ckl(clipRect.Height));
            }
            if (this.ActiveFont.izn != 0f)
            {
                // A single CJK glyph at 270 degrees gets no rotation matrix; its start point is
                // only moved down by rect.Height.
                if (sText.Length == 1 && ContainsCjk(sText) && this.ActiveFont.izn == 270f)
                {
                    // a single rotated CJK glyph starts from the lower-left corner
                    pt = new PointF(pt.X, pt.Y + rect.Height);
                }
                else
                {
                    // The rotation is taken about the point mapped by pdf.cnp, and its six
                    // elements are written as a PDF cm operator. This changes the current
                    // transformation until the closing Q.
                    using (Matrix m2 = new Matrix())
                    {
                        // apply rotation at the proper base point in new coordinates
                        PointF ptBase = pdf.cnp(pt);
                        m2.RotateAt(this.ActiveFont.izn, ptBase);
                        pdf.cjz("{0} {1} {2} {3} {4} {5} cm\r\n",
                            pdf.ckl(m2.Elements[0]), pdf.ckl(m2.Elements[1]), pdf.ckl(m2.Elements[2]),
                            pdf.ckl(m2.Elements[3]), pdf.ckl(m2.Elements[4]), pdf.ckl(m2.Elements[5]));
                    }
                }
            }

            if (sText.Length > 0)
            {
                // Text alignment
                StringAlignment alignment = StringAlignment.Near;
                // Both bits of 6 are tested before bit 2 alone, because a value of 6 also contains
                // bit 2: 6 gives Center, 2 gives Far, and 0 gives Near.
                if ((this.TextAlignment & 6) == 6)
                {
                    alignment = StringAlignment.Center;
                }
                else if ((this.TextAlignment & 2) == 2)
                {
                    alignment = StringAlignment.Far;
                }

                // Framing / Clipping
                bool origin = ((this.TextAlignment & 0x18) != 0);  // 0x18 = 24
                float bottomMargin = doClip && this.ActiveFont.izn == 0f ? rect.Height : 0;

                // Tab stops
                float[] tabs = null;
                // Each tab stop passes through TransformSize and keeps only its width; null tab
                // stops stay null.
                if (tabStops != null)
                {
                    tabs = new float[tabStops.Length];
                    for (int i = 0; i < tabStops.Length; i++)
                    {
                        SizeF size = TransformSize(new SizeF((float)tabStops[i], 0));
                        tabs[i] = size.Width;
                    }
                }

                // Bit 16 of wFormatFlags has pdf.cmv rewrite the text with the active font before
                // drawing.
                if ((wFormatFlags & 16) != 0)
                {
                    sText = pdf.cmv(sText, (Font)this.ActiveFont);
                }

                pdf.cmu(sText, (Font)this.ActiveFont, this.TextBrush, pt, alignment,
                    origin, tabs, bottomMargin);
            }

            if (doClip || this.ActiveFont.izn != 0f)
            {
                // nuke rotation AND clipping rect
                pdf.cjz("Q\r\n");  // restore 
            }
        }

        /// <summary>
        /// A bitmap that pdf.jdy rejects returns early and leaves pendingImage as it was. The
        /// reader's stream must be a MemoryStream for the cast to work. The first image with jdz
        /// set, drawn with SRCAND or SRCPAINT, is held and not drawn. If the next image has the
        /// same jea: SRCINVERT or SRCAND merges it with the held image through cuc and sends the
        /// held image to pdf.cjn, and SRCPAINT with jdz draws the held image instead. If jea
        /// differs, the held image is dropped without being drawn.
        /// </summary>
        protected override void DrawBitmap(BinaryReader rd, IntPtr hImg, RectangleF dest, RectangleF src, int rasterOp, int width, int height, int stride, int flags)
        {
            byte[] mrd = ((MemoryStream)rd.BaseStream).ToArray();
            ho hoImg = new ho(rd, mrd, width, height, stride, flags);
            if (!hoImg.jdy)
            {
                return;
            }
            if (this.pendingImage == null && hoImg.jdz)
            {
                if (rasterOp == SRCAND || rasterOp == SRCPAINT)
                {
                    this.pendingImage = hoImg;
                    return;
                }
            }
            if (this.pendingImage != null && hoImg.jea == this.pendingImage.jea)
            {
                if (rasterOp == SRCINVERT || rasterOp == SRCAND)
                {
                    hoImg.cuc(this.pendingImage, rasterOp == SRCAND);
                    this.pdf.cjn(this.pendingImage);
                }
                if (rasterOp == SRCPAINT && hoImg.jdz)
                {
                    hoImg = this.pendingImage; // Use recorded last image
                }
            }
            this.pdf.cmz(hoImg, dest, src);
            this.pendingImage = null;
        }

        /// <summary>
        /// Each shape call runs inside a ClipScope, so the clip's q and Q wrap exactly the calls
        /// made for that shape.
        /// </summary>
        protected override void FillRectangle(RectangleF rect)
        {
            using (new ClipScope(this))
                pdf.clq(btn, rect);
        }

        protected override void DrawLine(PointF ptFrom, PointF ptTo)
        {
            using (new ClipScope(this))
                pdf.clv(ActivePen, ptFrom, ptTo);
        }

        protected override void DrawRectangle(RectangleF rect)
        {
            using (new ClipScope(this))
            {
                // The fill with btn comes before the outline with ActivePen, so the outline is
                // painted over the fill; the ellipse, pie, arc and closed-curve methods keep the
                // same order.
                pdf.clq(btn, rect);
                pdf.clo(ActivePen, rect);
            }
        }

        protected override void DrawEllipse(RectangleF rect)
        {
            using (new ClipScope(this))
            {
                pdf.cmf(btn, rect);
                pdf.cmd(ActivePen, rect);
            }
        }

        protected override void FillPie(RectangleF rect, SizeF sizeCorner)
        {
            using (new ClipScope(this))
            {
                pdf.clt(btn, rect, sizeCorner);
                pdf.cls(ActivePen, rect, sizeCorner);
            }
        }

        /// <summary>
        /// Example: rect (0,0,100,50) gives w=50, h=25, centre (50,25) and ratio 0.5. A start point
        /// at (100,25) gives 0° and an end point at (50,0) gives -90°. With smoothing, -90 is not
        /// above 0, so the sweep is -90. Without it, 360 is added to give 270, a sweep of 270.
        /// Equal start and end points always give a full 360 sweep.
        /// </summary>
        protected override void DrawArc(RectangleF rect, PointF ptStart, PointF ptEnd, bool bOutInOrig, bool bClosed)
        {
            // Arc defined as an ellipse inside bounding rectangle, start and end points.
            // The start and end angles are derived from those points; the sweep angle is their difference.

            // Ellipse parameters 
            float w = rect.Width / 2.0f;
            float h = rect.Height / 2.0f;
            float x = rect.X + w;
            float y = rect.Y + h;
            // Ratio of height to width, which is the aspect ratio of the ellipse
            float ratio = (h > 0.0f) ? (h / w) : 1.0f;
            // Now calculate the beginning and ending angles
            float angle1 = (float)Math.Atan2(ptStart.Y - y, ratio * (ptStart.X - x));
            float angle2 = (float)Math.Atan2(ptEnd.Y - y, ratio * (ptEnd.X - x));

            angle1 = (float)Math.Round(angle1 * 180.0f / Math.PI, 4);			// radians to degrees
            angle2 = (float)Math.Round(angle2 * 180.0f / Math.PI, 4);

            // adjust angles so the sweep angle will be right
            if (this.SmoothingEnabled)
            {
                for (; angle2 > angle1 ; angle2 -= 360)
                    ;
            }
            else
            {
                while (angle2 < angle1)
                {
                    angle2 += 360;
                }
            }

            if (ptStart.X == ptEnd.X && ptStart.Y == ptEnd.Y)
            {
                angle2 = angle1 + 360.0f;
            }

            using (new ClipScope(this))
            {
                // bOutInOrig picks between the cmh/cmg and cmj/cmi pairs; bClosed adds the fill
                // before the outline.
                if (bOutInOrig)
                {
                    if (bClosed)
                        pdf.cmh(btn, rect, angle1, angle2 - angle1);
                    pdf.cmg(ActivePen, rect, angle1, angle2 - angle1);
                }
                else
                {
                    if (bClosed)
                        pdf.cmj(btn, rect, angle1, angle2 - angle1);
                    pdf.cmi(ActivePen, rect, angle1, angle2 - angle1);
                }
            }
        }

        /// <summary>
        /// A closed curve is filled with btn and then outlined; an open curve gets only the
        /// outline.
        /// </summary>
        protected override void DrawCurve(PointF[] points, bool bClosed)
        {
            using (new ClipScope(this))
            {
                if (bClosed)
                {
                    pdf.cly(btn, points);
                    pdf.clx(ActivePen, points);
                }
                else
                {
                    pdf.clw(ActivePen, points);
                }
            }
        }

        /// Get a rectangle boundary from a polygon
        private RectangleF GetBounds(PointF[] a)
        {
            // Example: the points (1,5) and (4,2) give the rectangle (1,2,3,3).
            float minx = float.MaxValue, miny = float.MaxValue;
            float maxx = float.MinValue, maxy = float.MinValue;

            for (int i = 0; i < a.Length; i++)
            {
                if (minx > a[i].X)
                    minx = a[i].X;
                if (maxx < a[i].X)
                    maxx = a[i].X;
                if (miny > a[i].Y)
                    miny = a[i].Y;
                if (maxy < a[i].Y)
                    maxy = a[i].Y;
            }

            return new RectangleF(minx, miny, maxx - minx, maxy - miny);
        }

        /// <summary>
        /// A closed path whose bounding box lies inside another path's box is treated as a hole. It
        /// is skipped in the first pass and later filled with BackgroundBrush and outlined,
        /// painting over the outer fill. That second pass runs outside the ClipScope. Containment
        /// uses bounding boxes only, so two paths with identical boxes both count as inner and
        /// neither is filled with btn. Open paths are only outlined.
        /// </summary>
        protected override void DrawPaths(PointF[][] pts, bool bClosed)
        {
            ArrayList inner = new ArrayList();
            int i;
            using (new ClipScope(this))
            {
                for (i = 0; i < pts.GetLength(0); i++)
                {
                    if (bClosed)
                    {
                        bool bisinner = false;
                        RectangleF bound = GetBounds(pts[i]);
                        for (int j = 0; j < pts.GetLength(0); j++)
                        {
                            if (j != i && GetBounds(pts[j]).Contains(bound))
                            {
                                inner.Add(pts[i]);
                                bisinner = true;
                                break;
                            }
                        }
                        if (!bisinner)
                        {
                            pdf.cly(btn, pts[i]);
                            pdf.clx(ActivePen, pts[i]);
                        }
                    }
                    else
                        pdf.clw(ActivePen, pts[i]);
                }
            }
            for (i = 0; i < inner.Count; i++)
            {
                PointF[] innerPath = (PointF[])inner[i];

                pdf.cly(BackgroundBrush, innerPath);
                pdf.clx(ActivePen, innerPath);
            }
        }

        /// <summary>
        /// Polygons are only outlined, with a single pdf.cmb call.
        /// </summary>
        protected override void DrawPolygon(PointF[] pts)
        {
            using (new ClipScope(this))
            {
                pdf.cmb(ActivePen, pts);
            }
        }

        /// <summary>
        /// With a viewport, the rectangle goes through pdf.cnq, is scaled and offset, then goes
        /// through pdf.cnq again. Example: viewport {2,2,10,20} turns (1,1,3,4) into (12,22,6,8)
        /// between the two calls.
        /// </summary>
        internal RectangleF TransformRect(RectangleF rect)
        {
            if (this.viewport != null)
            {
                rect = pdf.cnq(rect);
                rect.X = rect.X * this.viewport[0] + this.viewport[2];
                rect.Y = rect.Y * this.viewport[1] + this.viewport[3];
                rect.Width *= this.viewport[0];
                rect.Height *= this.viewport[1];
                rect = pdf.cnq(rect);
            }
            return rect;
        }

        /// <summary>
        /// Wraps drawing in a PDF save/restore pair clipped to the current
        /// clip bounds, if those are set and within range.
        /// </summary>
        internal class ClipScope : IDisposable
        {
            /// <summary>
            /// Non-null only after a q was written, so Dispose writes Q only in that case and the
            /// pair stays balanced.
            /// </summary>
            private gw graphics;

            internal ClipScope(MetafileRenderer owner)
            {
                this.graphics = null;
                // With an empty clip, or with any of the mapped left, top, width or height beyond
                // ±14400, no clip is written and the drawing goes unclipped.
                if (owner.ClipBounds == System.Drawing.RectangleF.Empty)
                {
                    return;
                }
                gw target = owner.pdf;
                RectangleF rect = target.cnq(owner.ClipBounds);
                if (Math.Abs(rect.Left) > 14400f || Math.Abs(rect.Top) > 14400f || Math.Abs(rect.Width) > 14400f || Math.Abs(rect.Height) > 14400f)
                {
                    return;
                }
                target.cjz("q {0} {1} {2} {3} re W n\r\n", target.ckl(rect.X), target.ckl(rect.Y), target.ckl(rect.Width), target.ckl(rect.Height));
                this.graphics = target;
            }

            #region IDisposable Members

            /// <summary>
            /// Clearing graphics makes a second Dispose write nothing.
            /// </summary>
            void IDisposable.Dispose()
            {
                if (this.graphics != null)
                {
                    graphics.cjz("Q\r\n");
                    graphics = null;
                }
            }

            #endregion
        }
    }

    /// <summary>
    /// An ArrayList of XrefEntry items with a typed indexer and a NextObjectId counter that Clear
    /// resets to 0.
    /// </summary>
    internal class XrefEntryList : ArrayList
    {
        internal PdfWriter Document;

        internal XrefEntryList(PdfWriter doc)
            : base()
        {
            this.Document = doc;
        }

        /// <summary>
        /// Typed access to the entries.
        /// </summary>
        [IndexerName("Entry")]
        public new XrefEntry this[int index]
        {
            // The getter casts, so an element of another type added through the untyped Add throws
            // InvalidCastException when read here.
            get { return (XrefEntry)base[index]; }
            set { base[index] = value; }
        }

        /// <summary>
        /// Reset number of used XRef entries
        /// </summary>
        public override void Clear()
        {
            base.Clear();
            this.NextObjectId = 0;
        }

        /// <summary>
        /// Starts at 0 and is reset by Clear; nothing in this file changes it otherwise.
        /// </summary>
        internal int NextObjectId;
    }

    /// <summary>
    /// Pairs an object id with a 64-bit offset, both set once by the constructor.
    /// </summary>
    internal class XrefEntry
    {
        internal long Offset;
        internal int ObjectId;

        internal XrefEntry(int id, long offset)
            : base()
        {
            this.Offset = offset;
            this.ObjectId = id;
        }
    }

    /// <summary>
    /// Helper class for measuring rich text string bounding boxes.
    /// </summary>
    internal class RichTextMeasurer : RichTextBox
    {
        #region P/Invoke signatures and constants

        private const int WM_USER = 1024;
        private const int WS_EX_TRANSPARENT = 32;
        /// <summary>
        /// EM_FORMATRANGE is WM_USER+57 and EM_SETTYPOGRAPHYOPTIONS is WM_USER+202.
        /// </summary>
        private const int EM_FORMATRANGE = 1081;
        private const int EM_SETTYPOGRAPHYOPTIONS = 1226;
        private const int TO_ADVANCEDTYPOGRAPHY = 1;

        /// <summary>
        /// Two SendMessage overloads are declared: one passes the format range struct by reference
        /// and one passes plain integers.
        /// </summary>
        [DllImport("USER32.DLL", CharSet = CharSet.Auto)]
        private static extern int SendMessage(IntPtr hWnd, int msg, int wParam, ref NativeFormatRange lp);

        [DllImport("USER32.DLL", CharSet = CharSet.Auto)]
        private static extern int SendMessage(IntPtr hWnd, int msg, int wParam, int lp);

        [DllImport("Kernel32.dll", CharSet = CharSet.Auto)]
        private static extern IntPtr LoadLibrary(string sLibrary);

        [DllImport("Kernel32.dll", CharSet = CharSet.Auto)]
        private static extern bool FreeLibrary(IntPtr hModule);

        /// <summary>
        /// After the control is disposed, the metafile factory is disposed and msftedit is freed if
        /// CreateParams loaded it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            this.metafileFactory.Dispose();
            if (this.richEditModule != System.IntPtr.Zero)
            {
                RichTextMeasurer.FreeLibrary(this.richEditModule);
            }
        }

        #endregion P/Invoke signatures and constants

        /// <summary>
        /// Create a helper object that can be used for measuring the bounding box of a rich text string.
        /// </summary>
        /// <param name="text">RTF or plain text to measure.</param>
        /// <param name="font">Font to apply to text - ignored if text is RTF.</param>
        /// <param name="brush">(Optional) Brush for text color - ignored if text is RTF.</param>
        /// <returns>Helper object for measuring and rendering RTF text to a metafile.</returns>
        public static RichTextMeasurer CreateRichText(string text, Font font, Brush brush)
        {
            // Plain text is handled by setting a "<X>" placeholder, selecting all, and replacing
            // the placeholder in SelectedRtf. The generated RTF then carries the chosen Font and
            // brush colour around the escaped text; for example, "a{b}" becomes "a\{b\}" inside
            // it. RTF input replaces the contents directly, so font and brush are ignored.
            RichTextMeasurer rewordMeasurer = new RichTextMeasurer();
            // Plain text has its backslashes and braces escaped, so they stay text in the RTF below.
            text = RichTextMeasurer.EscapeUnicode(text.StartsWith(@"{\rtf1") ? text : text.Replace(@"\", @"\\").Replace("{", @"\{").Replace("}", @"\}"));
            // Escaping leaves a leading "{\rtf1" as it is and puts a backslash before any other
            // brace, so this prefix check gives the same result as it would on the raw text.
            if (text.StartsWith(@"{\rtf1"))
            {
                rewordMeasurer.Rtf = text;
            }
            else
            {
                rewordMeasurer.Clear();
                var sb = brush as SolidBrush;
                if (sb != null)
                {
                    rewordMeasurer.ForeColor = sb.Color;
                }
                if (font != null)
                {
                    rewordMeasurer.Font = font;
                }

                rewordMeasurer.Text = "<X>";
                rewordMeasurer.SelectAll();
                rewordMeasurer.SelectedRtf = rewordMeasurer.SelectedRtf.Replace("<X>", text);
            }
            return rewordMeasurer;
        }
        /// <summary>
        /// The rectangle starts at the origin with the given width, and the height comes from
        /// measuring against the metafile factory's device context.
        /// </summary>
        internal float MeasureHeight(float width)
        { // fixed width, other params don't matter because we compute the height
            // of a string of arbitrary height that has been wrapped to width
            RectangleF rc = RectangleF.Empty;
            rc.Width = width;
            rc.Height = MeasureTextHeight(this.metafileFactory.DeviceContext, rc, /*bMeasure=*/ true);
            return rc.Height;
        }
        /// <summary>
        /// Creates an EMF-only metafile sized szGraph in points and draws text from firstChar into
        /// it. nextChar reports where the next range should start. The HDC is released before g is
        /// disposed.
        /// </summary>
        internal Metafile CreateMetafile(SizeF szGraph, int firstChar, out int nextChar)
        {
            Metafile mf = null;

            RectangleF rcGraph = new RectangleF(PointF.Empty, szGraph);
            mf = new Metafile(this.metafileFactory.DeviceContext, rcGraph,
              MetafileFrameUnit.Point, EmfType.EmfOnly);

            using (Graphics g = Graphics.FromImage(mf))
            {
                IntPtr hdc = g.GetHdc();
                FormatTextRange(hdc, rcGraph, /*bMeasure=*/ false, firstChar, out nextChar);
                g.ReleaseHdc(hdc);
            }
            return mf;
        }

        /// <summary>
        /// Always formats from the first character and discards the next-character index.
        /// </summary>
        internal float MeasureTextHeight(IntPtr hdc, RectangleF rcGraph, bool bMeasure)
        {
            int nextChar;
            return FormatTextRange(hdc, rcGraph, bMeasure, 0, out nextChar);
        }

        /// <summary>
        /// Points are multiplied by 20 to get twips, so a width of 72 pt becomes 1440. In measure
        /// mode the bottom is set to 720000 twips, giving the text room to run its full height.
        /// RangeEnd -1 runs to the end of the text, and the twip result is divided by 20 to give
        /// points.
        /// </summary>
        internal float FormatTextRange(IntPtr hdc, RectangleF rcGraph, bool bMeasure, int firstChar, out int nextChar)
        { // rcGraph in points, output is points
            rcGraph.X *= 20; rcGraph.Y *= 20; rcGraph.Width *= 20; rcGraph.Height *= 20; // point to TWIP

            NativeFormatRange fr;
            fr = new NativeFormatRange();
            fr.Hdc = fr.HdcTarget = hdc;

            fr.PageRect.Left = (int)rcGraph.X;
            fr.PageRect.Top = (int)rcGraph.Y;
            fr.PageRect.Right = (int)rcGraph.Right;
            fr.PageRect.Bottom = bMeasure ? 720000 : (int)rcGraph.Bottom;

            // location of text
            fr.ClipRect = fr.PageRect;

            fr.RangeStart = firstChar;
            fr.RangeEnd = -1;
            float fHeight = SendFormatRange(ref fr, bMeasure, out nextChar);
            return fHeight / 20f;
        }

        /// <summary>
        /// Escapes non-ASCII characters as RTF \uN? sequences.
        /// </summary>
        private static string EscapeUnicode(string ts)
        {
            // PdfWriter.cir decides whether any escaping is needed; if not, the string is returned
            // unchanged.
            if (!PdfWriter.cir(ts))  /* bNonAscii */
            {
                return ts;
            }

            bool escaped = false;
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < ts.Length; i++)
            {
                int code = ts[i];
                if (code > 126)
                {
                    if (escaped)
                    {
                        sb.AppendFormat("u{0}?", code);
                        escaped = false;
                    }
                    else
                    {
                        sb.AppendFormat(@"\u{0}?", code);
                    }
                }
                else
                {
                    sb.Append((char)code);
                    escaped = ts[i] == '\\' && !escaped;
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// The transparent extended style is always added. Each access tries to load msftedit.dll
        /// and switches to the RichEdit50W class when it loads. The handle is kept for Dispose.
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                // Use MSFTEDIT when available.
                CreateParams cp = base.CreateParams;
                cp.ExStyle |= WS_EX_TRANSPARENT;
                this.richEditModule = RichTextMeasurer.LoadLibrary("msftedit.dll");
                if (this.richEditModule != System.IntPtr.Zero)
                {
                    cp.ClassName = "RichEdit50W";
                }
                return cp;
            }
        }

        /// <summary>
        /// Advanced typography is switched on before the base handler runs.
        /// </summary>
        protected override void OnHandleCreated(System.EventArgs e)
        {
            RichTextMeasurer.SendMessage(base.Handle, EM_SETTYPOGRAPHYOPTIONS, TO_ADVANCEDTYPOGRAPHY, TO_ADVANCEDTYPOGRAPHY);
            base.OnHandleCreated(e);
        }

        /// <summary>
        /// Supplies the device context used both for measuring and for creating metafiles.
        /// </summary>
        private C1.Util.MetafileFactory metafileFactory = new C1.Util.MetafileFactory(true);
        private IntPtr richEditModule = System.IntPtr.Zero;

        /// <summary>
        /// The field order matches the native FORMATRANGE structure, because it is passed by
        /// reference to SendMessage. FormatTextRange makes both rectangles equal.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct NativeFormatRange
        {
            internal IntPtr Hdc;
            internal IntPtr HdcTarget;
            internal NativeRect PageRect;
            internal NativeRect ClipRect;
            internal int RangeStart;
            internal int RangeEnd;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct NativeRect
        {
            internal int Left;
            internal int Top;
            internal int Right;
            internal int Bottom;
        }

        private int SendFormatRange(ref NativeFormatRange ig, bool 
            bMeasure, out int piYPoints)
        {
            // A wParam of 1 draws the text and 0 only measures it. The message's return value
            // comes back as the next-character index, and the height is read from PageRect after
            // the call as Bottom minus Top in twips.
            int param = bMeasure ? 0 : 1;
            piYPoints = SendMessage(this.Handle, EM_FORMATRANGE, param, ref ig);
            SendMessage(this.Handle, EM_FORMATRANGE, 0, 0);  // release cached formatting information

            return ig.PageRect.Bottom - ig.PageRect.Top;
        }
    }
}
