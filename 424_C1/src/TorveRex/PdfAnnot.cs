/*
 * Serializes a markup annotation as a group of PDF objects: its dictionary, a page annotation
 * array when it is the first written for its page, a popup, a form XObject with the drawn
 * appearance and, for a thickness above one, a border-style object. Write emits them in a fixed
 * order and links them by offsets from its own object number, so the order of the BeginObj calls
 * and those offsets must change together. The appearance is captured by redirecting the document's
 * writer while the note draws itself, and DrawText and TextOut place text character by character
 * in that stream.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Drawing;
using System.Globalization;
using C1.C1Zip;

namespace C1.TorveRex
{
#pragma warning disable 1591

    // projectable annotation
    internal class PdfAnnot : PdfAnnotation
    {
        /// <summary>
        /// Both timestamps are set to construction time and become the CreationDate and M entries.
        /// </summary>
        internal DateTime _creation;
        internal DateTime _modified;
        internal PdfNoteBase _note;
        /// <summary>
        /// Font for the appearance of text notes; WriteView and DrawText read it, so it must be set
        /// before Write for a PdfTextNote.
        /// </summary>
        internal PdfFont _font;
        /// <summary>
        /// Set once this annotation has been listed in its page's annotation array; only an
        /// annotation written while this is still false writes that array.
        /// </summary>
        internal bool _used;

        internal PdfAnnot(PdfNoteBase note, PdfPage page, RectangleF rc)
            : base(page, rc)
        {
            _creation = _modified = DateTime.Now;
            _note = note;
        }

        //------------------------------------------------------
        internal void Write(TorveRexDocumentBase doc)
        {
            // Captured before the page loop below also sets _used on this annotation; when true
            // the array object follows this one directly, shifting the popup, view and thickness
            // numbers up by one.
            bool calcUsed = !_used;

            // write annotation object
            _objID = doc.BeginObj(string.Format("{0} annotation", _note.TextType));
            doc.BeginDict();

            // annotation
            doc.AddDictEntry("CreationDate", "D:" + _creation.ToString("yyyyMMddHHmmsszzz").Replace(':', '\'') + '\'', true);
            doc.Write("/Rect [{0} {1} {2} {3}]\r\n", doc.FmtDouble(_rc.Left), doc.FmtDouble(_rc.Top), doc.FmtDouble(_rc.Right), doc.FmtDouble(_rc.Bottom));
            Guid guid = Guid.NewGuid();
            // A fresh GUID on every write gives the annotation a unique name, so writing it twice
            // yields two different names.
            doc.AddDictEntry("NM", guid.ToString("D"), true);
            doc.AddDictEntry("Subtype", string.Format("/{0}", _note.TextType));
            if (_note.Thickness > 1)
            {
                // The border width lives in a separate object written at the end of Write; a
                // thickness of one or less gets no BS entry.
                doc.AddDictEntry("BS", doc.FmtReference(_objID + (calcUsed ? 4 : 3)));
            }
            if (_note._opacity != 100)
            {
                // Opacity is kept as a percentage: 100 omits the entry, 50 writes 0.5.
                doc.AddDictEntry("CA", doc.FmtDouble(_note._opacity / 100.0f));
            }
            if (_note is PdfRectNote && !(_note is PdfTextNote))
            {
                doc.AddDictEntry("IC", string.Format("[{0}]", doc.FmtColor(((PdfRectNote)_note).FillColor)));
            }
            // Free text notes take C from FillColor, every other note from ForeColor.
            if (_note is PdfTextNote)
            {
                doc.AddDictEntry("C", string.Format("[{0}]", doc.FmtColor(((PdfTextNote)_note).FillColor)));
            }
            else
            {
                doc.AddDictEntry("C", string.Format("[{0}]", doc.FmtColor(_note.ForeColor)));
            }
            // Annotation flag 4 is the PDF Print flag.
            doc.AddDictEntry("F", "4");

            if (!string.IsNullOrEmpty(_note.Contents))
            {
                doc.AddDictEntry("Contents", _note.Contents, true);
            }

            // Line endpoints are converted only when the document is a TorveRexDocument; with any
            // other document type the L entry is left out.
            if (doc is TorveRexDocument && _note is PdfLineNote)
            {
                PointF begin = ((TorveRexDocument)doc).ConvertCoordinates(((PdfLineNote)_note).Begin);
                PointF end = ((TorveRexDocument)doc).ConvertCoordinates(((PdfLineNote)_note).End);
                doc.Write("/L [{0} {1} {2} {3}]\r\n", doc.FmtDouble(begin.X), doc.FmtDouble(begin.Y), doc.FmtDouble(end.X), doc.FmtDouble(end.Y));
            }
            doc.AddDictEntry("M", "D:" + _modified.ToString("yyyyMMddHHmmsszzz").Replace(':', '\'') + '\'', true);
            // The author is the user name of the process at write time.
            doc.AddDictEntry("T", System.Environment.UserName, true);
            doc.AddDictEntry("Subj", _note.Subject, true);

            // free text annotation requires some attributes
            if (_note is PdfTextNote)
            {
                PdfTextNote note = (PdfTextNote)_note;
                Font fnt = note.Font;
                // Without a font the DA and DS entries fall back to Helv at 12 points.
                string name = fnt != null ? fnt.Name : "Helv";
                float size = fnt != null ? fnt.Size : 12;
                // BorderColor becomes the text fill color (rg), followed by the font name and size
                // for Tf.
                doc.AddDictEntry("DA", string.Format("{0} rg /{1} {2} Tf", doc.FmtColor(note.BorderColor), name, doc.FmtDouble(size)), true);

                // annotation string
                string sAlignment;
                // Near and any value not listed map to left.
                switch (note.Alignment)
                {
                    default:
                        sAlignment = "left";
                        break;
                    case StringAlignment.Center:
                        sAlignment = "center";
                        break;
                    case StringAlignment.Far:
                        sAlignment = "right";
                        break;
                }
                StringBuilder sb = new StringBuilder();
                sb.AppendFormat("font: {0} {1}pt; ", name, size.ToString("F01", CultureInfo.InvariantCulture));
                // ToArgb as eight hex digits starts with alpha, so dropping two characters leaves
                // RRGGBB; opaque blue FF0000FF gives 0000FF.
                sb.AppendFormat("text-align:{0}; color:#{1} ", sAlignment, note.ForeColor.ToArgb().ToString("X8").Substring(2));
                doc.AddDictEntry("DS", sb.ToString(), true);
            }

            // always add RD key with small padding to prevent truncation of fat lines
            // (e.g. annotations made with highlighter)
            if (_note is PdfRectNote)
            {
                doc.Write("/RD [{0} {0} {0} {0}]\r\n", doc.FmtDouble(0.5001530051231384));
            }

            // annotation type
            doc.AddDictEntry("Type", "/Annot");
            // comment popup ref
            doc.AddDictEntry("Popup", doc.FmtReference(_objID + (calcUsed ? 2 : 1)));
            // The normal appearance is the form XObject that WriteView writes.
            doc.AddDictEntry("AP", string.Format("<</N {0}>>", doc.FmtReference(_objID + (calcUsed ? 3 : 2))));

            doc.EndDict();
            doc.EndObj();

            if (calcUsed)
            {
                // write annotations array
                int objAnnots = doc.BeginObj(string.Format("{0} page annotation references", _pageIndex));
                // collect all annotations for this page
                List<PdfAnnot> annots = new List<PdfAnnot>();
                // Every annotation on the same page is marked used, so later ones skip this block
                // and use the shorter offsets.
                foreach (PdfAnnot annot in doc._annots)
                {
                    if (annot._page == _page)
                    {
                        annots.Add(annot);
                        annot._used = true;
                    }
                }
                StringBuilder sbf = new StringBuilder("[");
                // Each entry is an annotation number and its popup number: first this annotation
                // (objAnnots-1) and its popup (objAnnots+1), then objAnnots has advanced by 3, or
                // 4 with a thickness object, to the next annotation. Example: array 10, this
                // annotation 9, popup 11, view 12; a next annotation gets 13 with popup 14, giving
                // 9, 11, 13, 14. This matches only when the page's annotations are written back to
                // back in _annots order.
                for (int i = 0; i < annots.Count; i++)
                {
                    if (i == 0)
                    {
                        sbf.Append(doc.FmtReference(objAnnots - 1)).Append(' ').Append(doc.FmtReference(objAnnots + 1));
                    }
                    else
                    {
                        sbf.Append(' ').Append(doc.FmtReference(objAnnots)).Append(' ').Append(doc.FmtReference(objAnnots + 1));
                    }
                    objAnnots += (annots[i]._note.Thickness > 1 ? 4 : 3);
                }
                sbf.Append("]\r\n");
                doc.Write(sbf.ToString());

                doc.EndObj();
            }

            // write popup
            doc.BeginObj(string.Format("{0} annotation popup", _note.TextType));
            doc.BeginDict();

            // popup annotation
            RectangleF rcPage = doc.PageRectangle;
            float xrc = rcPage.Right;
            // The popup sits past the page's right edge, 180 by 120; e.g. Top 500 and page bottom
            // 792 give min(407.75, 672) = 407.75.
            float yrc = Math.Min(_rc.Top - 92.25f, rcPage.Bottom - 120f);
            RectangleF rc = new RectangleF(xrc, yrc, 180, 120);
            doc.Write("/Rect [{0} {1} {2} {3}]\r\n", doc.FmtDouble(rc.Left), doc.FmtDouble(rc.Top), doc.FmtDouble(rc.Right), doc.FmtDouble(rc.Bottom));
            doc.AddDictEntry("Subtype", "/Popup");
            doc.AddDictEntry("Parent", doc.FmtReference(_objID));
            // Flags 28 = 4 + 8 + 16: Print, NoZoom and NoRotate.
            doc.AddDictEntry("F", "28");
            doc.AddDictEntry("Open", _note.PopupOpen ? "true" : "false");
            doc.AddDictEntry("Type", "/Annot");

            doc.EndDict();
            doc.EndObj();

            // Must follow the popup directly so the view gets the number the AP entry points to.
            WriteView(doc, false);

            // Written last, matching the +4 or +3 offset used for BS.
            if (_note.Thickness > 1)
            {
                // write annotation thickness
                doc.BeginObj(string.Format("{0} annotation thickness", _note.TextType));
                doc.BeginDict();

                doc.AddDictEntry("W", doc.FmtDouble(_note.Thickness));

                doc.EndDict();
                doc.EndObj();
            }
        }

        //------------------------------------------------------
        private void WriteView(TorveRexDocumentBase doc, bool active)
        {
            // get data stream
            byte[] data = GetData(doc as TorveRexDocument, active);

            // write view (acroform)
            int objForm = doc.BeginObj("Form view (acrofield)");
            doc.BeginDict();

            // form view (acroform)
            doc.AddDictEntry("Subtype", "/Form");
            // Length is the byte count after optional compression, as GetData returns it.
            doc.AddDictEntry("Length", data.Length);
            // The filter is declared under the same condition on which GetData compresses, keeping
            // the two in step.
            if (doc.Compression != CompressionEnum.None)
            {
                doc.AddDictEntry("Filter", "/FlateDecode");
            }
            // Translates by minus Left and Top, so the BBox, given in the same coordinates as _rc,
            // starts at the origin.
            doc.AddDictEntry("Matrix", string.Format("[1.0 0.0 0.0 1.0 {0} {1}]", doc.FmtDouble(-_rc.Left), doc.FmtDouble(-_rc.Top)));

            // resource definition
            StringBuilder sbr = new StringBuilder();
            if (_note is PdfTextNote)
            {
                // The font resource is named F plus the font's index in doc._fonts and references
                // its object, so _font must already be in that list with an object number.
                sbr.AppendFormat("/Font<</F{0} {1}>>/ProcSet[/PDF/Text]", doc._fonts.IndexOf(_font), doc.FmtReference(_font._objID));
            }
            else
            {
                sbr.Append("/ProcSet[/PDF]");
            }
            if (_note._opacity != 100f)
            {
                // Graphics state R0 carries the opacity for stroke (CA) and fill (ca) and is
                // available to the drawing under that name.
                sbr.AppendFormat("/ExtGState<</R0<</CA {0}/ca {0}/AIS false/Type/ExtGState>>>>", doc.FmtDouble(_note.Opacity / 100f));
            }
            // Wraps the collected entries into one dictionary, e.g. <</ProcSet[/PDF]>> for an
            // opaque note that is not a text note.
            sbr.Insert(0, "<<").Append(">>");
            doc.AddDictEntry("Resources", sbr.ToString());

            doc.AddDictEntry("Type", "/XObject");
            doc.AddDictEntry("BBox", string.Format("[{0} {1} {2} {3}]", doc.FmtDouble(_rc.Left), doc.FmtDouble(_rc.Top), doc.FmtDouble(_rc.Right), doc.FmtDouble(_rc.Bottom)));
            doc.AddDictEntry("FormType", 1);

            doc.EndDict();
            // WriteStream gets the object number and the bytes already encoded and compressed.
            doc.WriteStream(objForm, data);
            doc.EndObj();
        }

        //------------------------------------------------------
        private byte[] GetData(TorveRexDocument doc, bool active)
        {
            // get visual data stream
            string text = GetTextData(doc);

            // convert to byte array
            byte[] data = System.Text.Encoding.Default.GetBytes(text);
            // CompressData's output is what the /FlateDecode filter declared in WriteView decodes.
            if (doc.Compression != CompressionEnum.None)
            {
                // compress (zlib format, as /FlateDecode reads it)
                data = TorveRexDocumentBase.CompressData(data, doc.Compression);
            }
            return data;
        }

        //------------------------------------------------------
        private string GetTextData(TorveRexDocument doc)
        {
            // In-memory sink for the note's drawing commands.
            MemoryStream stream = new MemoryStream();
            // The document's writer is swapped out so DrawView writes into memory instead of the
            // main output; the finally block restores it even when drawing throws.
            StreamWriter wr = doc._sw;
            doc._sw = new System.IO.StreamWriter(stream);
            try
            {
                _note.DrawView(doc, this);
                // Flushed before reading the buffer so no buffered commands are lost.
                doc._sw.Flush();
                return System.Text.Encoding.Default.GetString(stream.ToArray());
            }
            finally
            {
                // Closing the temporary writer also closes the memory stream; its bytes were
                // already copied by ToArray.
                doc._sw.Close();
                doc._sw = wr;
                stream.Close();
            }
        }

        //------------------------------------------------------
        internal int DrawText(TorveRexDocument doc, RectangleF rc, string text, bool drawFont)
        {
            // An empty or inverted rectangle draws nothing and returns 0.
            if (rc.Width <= 0 || rc.Height <= 0)
            {
                return 0;
            }

            Font font = _font._font;
            if (drawFont)
            {
                if (font == null)
                {
                    // Without a system font, one is rebuilt from the base font name with spaces
                    // and slashes trimmed, at 12 points.
                    font = new Font(_font._szBase.Trim(new char[] { ' ', '/' }), 12f, FontStyle.Regular);
                }
                doc.SetFont(font);
                // The font command goes into the stream here and is repeated after each ET/BT pair
                // below.
                doc.Write(doc._cmdFont);
            }
            StringFormat fmt = new StringFormat(StringFormat.GenericDefault);
            fmt.FormatFlags |= StringFormatFlags.NoClip;
            fmt.LineAlignment = StringAlignment.Center;
            // Lines are always centered vertically; horizontal alignment comes from free text
            // notes, otherwise Near.
            fmt.Alignment = _note is PdfTextNote ? ((PdfTextNote)_note).Alignment : StringAlignment.Near;
            // Starts at the rectangle's bottom edge; each line then lowers Y by yLineSpacing.
            PointF pt = new PointF(rc.X, rc.Bottom);
            Point[] lines = TorveRexDocument.BreakLines(text, font, rc, fmt, 0);
            float yLineSpacing = TorveRexDocument.GetLineSpacing(font);
            float yDrawingOffset;
            if (_font != null && _font._tm.otmTextMetrics.tmHeight > 0)
            {
                // take font metrics into account
                int iFontHeight = _font._tm.otmTextMetrics.tmHeight;
                int iFontAscent = _font._tm.otmTextMetrics.tmAscent;
                int iFontExtLeading = _font._tm.otmTextMetrics.tmExternalLeading;

                // Scales spacing by (ascent + leading) / (height + leading). Example: spacing 14,
                // ascent 12, height 16, no leading gives 10.5; a 16 pt font exceeds 4 * 10.5 / 3 =
                // 14, so the offset becomes 16.
                float yLineSpacingAdjusted = yLineSpacing * (Convert.ToSingle(iFontAscent + iFontExtLeading) / Convert.ToSingle(iFontHeight + iFontExtLeading));

                if (font.Size > 4 * yLineSpacingAdjusted / 3)   
                {
                    yDrawingOffset = font.Size;
                }
                else
                {
                    yDrawingOffset = yLineSpacingAdjusted;
                }
            }
            else
            {
                // Without usable metrics the offset is the font size, or 10 with no font.
                yDrawingOffset = (font != null) ? font.Size : 10;
            }
            // adjust lines
            if (fmt.LineAlignment != StringAlignment.Near)
            {
                // Example: 3 lines at 14 give 42 in a box 60 high, dy is 18 and 9 is subtracted
                // from the start Y; text taller than the box is not shifted.
                float cy = lines.Length * yLineSpacing;
                float dy = rc.Height - cy;
                if (dy > 0)
                {
                    switch (fmt.LineAlignment)
                    {
                        case StringAlignment.Center:
                            pt.Y -= dy / 2;
                            break;
                        case StringAlignment.Far:
                            pt.Y -= dy;
                            break;
                    }
                }
            }
            float xBase = pt.X, yBase = pt.Y;
            bool bbt = false;
            // Index returned to the caller; it stays Int32.MaxValue when there are no lines.
            int iTextPos = Int32.MaxValue;
            foreach (Point ln in lines)
            {
                // Each line after the first closes the text object and opens a new one, so its
                // first Td positions from the text origin rather than from the previous line.
                if (bbt)
                {
                    doc.Write("ET\r\n");
                    doc.Write("BT\r\n");
                    if (drawFont)
                    {
                        doc.Write(doc._cmdFont);
                    }
                }
                bbt = true;
                // lastLine means the line reaches the end of the text; nextSpace means another
                // line would start below rc.Y plus one font size. In either case the line is
                // trimmed and drawing stops after it.
                bool lastLine = (ln.X + ln.Y) >= text.Length;
                bool nextSpace = pt.Y - yLineSpacing < rc.Y + (font != null ? font.Size : 10);
                string ls = text.Substring(ln.X, ln.Y);
                if (lastLine || nextSpace)
                {
                    ls = doc.GetTrimmedString(ls, lastLine, font, rc.Width, fmt);
                }
                float xOffset = 0;

                SortedList<float, string> chars = new SortedList<float, string>();
                // A character's advance is the width of "[c]" minus that of "[]", so the bracket
                // widths cancel out.
                SizeF sf1 = doc.MeasureString("[]", font);
                float wm1 = sf1.Width;
                for (int i = 0; i < ls.Length; i++)
                {
                    string ch = ls.Substring(i, 1);
                    // Keys are each character's running x offset from the line start.
                    chars.Add(xOffset, ls.Substring(i, 1));
                    xOffset += doc.MeasureString(string.Format("[{0}]", ch), font).Width - wm1;
                }

                switch (fmt.Alignment)
                {
                    case StringAlignment.Near:
                        break;
                    case StringAlignment.Center:
                        // After the loop xOffset holds the line width, so centering adds half the
                        // free width.
                        pt.X += (rc.Width - xOffset) / 2;
                        break;
                    case StringAlignment.Far:
                        pt.X += rc.Width - xOffset;
                        break;
                }

                // output chars
                foreach (float xc in chars.Keys)
                {
                    string ch = chars[xc];
                    if (xc > 0)
                    {
                        // Td moves are relative to the previous Td, so later characters move by
                        // the gap since the last key. Y equals yDrawingOffset, which TextOut
                        // subtracts again, giving a move of 0. The key-0 character keeps the
                        // aligned start point; keys 0, 6.2 and 12 give (x, y - offset), (6.2, 0),
                        // (5.8, 0).
                        pt = new PointF(xc - xOffset, yDrawingOffset);
                    }
                    xOffset = xc;
                    TextOut(doc, ch, pt, font.Size, yDrawingOffset);
                }

                // next line
                yBase -= yLineSpacing;
                // The next line restarts at the left edge one spacing lower, and alignment is
                // applied again.
                pt.X = xBase;
                pt.Y = yBase;
                if (lastLine || nextSpace)
                {
                    // Index just past this line's characters, so the caller knows how much text
                    // was drawn.
                    iTextPos = ln.X + ln.Y;
                    break;
                }
            }
            return iTextPos;
        }

        //------------------------------------------------------
        private void TextOut(TorveRexDocumentBase doc, string text, PointF pt, float fontSize, float baseHeight)
        {
            if (text == null || text.Length == 0)
                return;
            // Tabs become four spaces and non-breaking spaces become plain spaces before encoding.
            text = text.Replace("\t", "    ");
            text = text.Replace('\u00A0', ' ');
            // For the relative moves in DrawText this subtraction brings Y back to zero.
            pt.Y -= baseHeight;
            string sp = string.Format("{0} {1} Td\r\n", doc.FmtDouble(pt.X), doc.FmtDouble(pt.Y));
            string st = " Tj\r\n";
            doc.Write(sp);
            byte[] encText = doc.TextToBytes(text);
            // Only the first two encoded bytes are written, as one hex string with a single byte
            // padded by 00, so each call draws one character.
            doc.Write(string.Format("<{0}{1}>", encText[0].ToString("X2"), encText.Length > 1 ? encText[1].ToString("X2") : "00"));
            doc.Write(st);
        }

        //------------------------------------------------------
        internal static RectangleF GetRectangle(PointF pt1, PointF pt2)
        {
            // Bounding box of the two points grown by 5.5 on every side; (10,20) and (30,5) give X
            // 4.5, Y -0.5, width 31, height 26.
            float x1 = Math.Min(pt1.X, pt2.X) - 5.5f;
            float y1 = Math.Min(pt1.Y, pt2.Y) - 5.5f;
            float x2 = Math.Max(pt1.X, pt2.X) + 5.5f;
            float y2 = Math.Max(pt1.Y, pt2.Y) + 5.5f;
            return new RectangleF(x1, y1, x2 - x1, y2 - y1);
        }
    }
}
