/*
 * Writes one markup annotation of a page as a series of PDF objects. The series is the annotation
 * dictionary, then a shared array of the page's annotation references (only for the first
 * annotation written on that page), a popup, an appearance form XObject and, for thick borders, a
 * border style dictionary. Write emits them in that order, and the numbers it puts into Popup, AP,
 * BS and the array are offsets from _objID, so they hold only if each BeginObj takes the next
 * number. The appearance stream is the note's DrawView output, captured by swapping the document's
 * writer, and DrawText and TextOut place its text one character at a time.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Media;
using System.Windows;
using System.IO;
using C1.C1Zip;
using C1.Util;

namespace C1.Silverlight.Pdf
{
    /// <summary>
    /// Binds a note to its page and rectangle; creation and modification times both start as the
    /// construction time.
    /// </summary>
    internal class PdfAnnot : PdfAnnotation
    {
        internal DateTime _creation, _modified;
        internal PdfNoteBase _note;
        /// <summary>
        /// Supplies the font resource of the appearance form and the font and metrics that DrawText
        /// uses.
        /// </summary>
        internal PdfFont _font;
        /// <summary>
        /// False until the first Write on this annotation's page marks every annotation of that
        /// page, so only one annotation per page writes the references array and the others use the
        /// shorter offsets.
        /// </summary>
        internal bool _used;

        internal PdfAnnot(PdfNoteBase note, PdfPage page, Rect rc)
            : base(page, rc) {
            this._creation = this._modified = DateTime.Now;
            this._note = note;
        }

        internal void Write(TorveRexDocumentBase doc) {
            // Object layout, e.g. first annotation at 10: array 11, popup 12, form 13, border
            // style 14; a later one at 20: popup 21, form 22, border style 23.
            bool first = !_used;
            _objID = doc.BeginObj(string.Format("{0} annotation", _note.TextType));
            doc.BeginDict();
            // The zzz offset such as +02:00 becomes +02'00' and a closing apostrophe is appended,
            // as PDF date strings expect.
            doc.AddDictEntry("CreationDate", "D:" + _creation.ToString("yyyyMMddHHmmsszzz").Replace(':', '\'') + '\'', true);
            doc.Write("/Rect [{0} {1} {2} {3}]\r\n", doc.FmtDouble(_rc.Left), doc.FmtDouble(_rc.Top), doc.FmtDouble(_rc.Right), doc.FmtDouble(_rc.Bottom));
            Guid guid = Guid.NewGuid();
            // A new GUID is taken on each call, so writing the same annotation twice gives two
            // different names.
            doc.AddDictEntry("NM", guid.ToString("D"), true);
            doc.AddDictEntry("Subtype", string.Format("/{0}", _note.TextType));
            if (_note.Thickness > 1)
            {
                // The border style object is written last and only when Thickness > 1, so it sits
                // 4 after _objID when the references array precedes it, 3 otherwise.
                doc.AddDictEntry("BS", doc.FmtReference(_objID + (first ? 4 : 3)));
            }
            if (_note._opacity != 100)
            {            
                // Opacity is a percentage: 50 becomes 0.5; nothing is written at 100.
                doc.AddDictEntry("CA", doc.FmtDouble(_note._opacity / 100f));
            }
            // Interior colour only for rectangle notes that are not text notes; text notes put
            // FillColor into C below, all others ForeColor.
            if ((_note is PdfRectNote) && !(_note is PdfTextNote))
            {
                doc.AddDictEntry("IC", string.Format("[{0}]", doc.FmtColor(((PdfRectNote)_note).FillColor)));
            }
            if (_note is PdfTextNote)
            {
                doc.AddDictEntry("C", string.Format("[{0}]", doc.FmtColor(((PdfTextNote)_note).FillColor)));
            }
            else
            {
                doc.AddDictEntry("C", string.Format("[{0}]", doc.FmtColor(_note.ForeColor)));
            }
            doc.AddDictEntry("F", "4");
            if (!string.IsNullOrEmpty(_note.Contents))
            {
                doc.AddDictEntry("Contents", _note.Contents, true);
            }

            // Line endpoints are converted through the concrete document type; with any other
            // document no L entry is written.
            if (doc is TorveRexDocument && _note is PdfLineNote)
            {
                Point begin = ((TorveRexDocument)doc).ConvertCoordinates(((PdfLineNote)_note).Begin);
                Point end = ((TorveRexDocument)doc).ConvertCoordinates(((PdfLineNote)_note).End);
                doc.Write("/L [{0} {1} {2} {3}]\r\n", doc.FmtDouble(begin.X), doc.FmtDouble(begin.Y), doc.FmtDouble(end.X), doc.FmtDouble(end.Y));
            }
            doc.AddDictEntry("M", "D:" + _modified.ToString("yyyyMMddHHmmsszzz").Replace(':', '\'') + '\'', true);
            doc.AddDictEntry("T", "Silverlight", true);
            doc.AddDictEntry("Subj", _note.Subject, true);
            if (_note is PdfTextNote)
            {
                PdfTextNote txt = (PdfTextNote)_note;
                Font font = txt.Font;
                // Without a font, DA and DS fall back to Helv at size 12.
                string fName = font != null? font.Name : "Helv";
                double fSize = font != null? font.Size : 12;
                doc.AddDictEntry("DA", string.Format("{0} rg /{1} {2} Tf", doc.FmtColor(txt.BorderColor), fName, doc.FmtDouble(fSize)), true);
                string align;
                switch (txt.Alignment)
                {
                    case HorizontalAlignment.Center:
                        align = "center";
                        break;
                    case HorizontalAlignment.Right:
                        align = "right";
                        break;
                    default:
                        align = "left";
                        break;
                }
                StringBuilder sb = new StringBuilder();
                // For example DS becomes "font: Helv 12.0pt; text-align:left; color:#FF0000 ".
                sb.AppendFormat("font: {0} {1}pt; ", fName, fSize.ToString("F01", System.Globalization.CultureInfo.InvariantCulture));
                // Packs the colour as ARGB; X8 prints eight hex digits and Substring(2) drops
                // alpha, so opaque red FFFF0000 becomes FF0000. An alpha of 128 or more lands in
                // the sign bit, and X8 still prints eight digits for the negative int.
                int cc = (( txt.ForeColor.A << 24) | (txt.ForeColor.R << 16)| (txt.ForeColor.G << 8) | (txt.ForeColor.B ));
                sb.AppendFormat("text-align:{0}; color:#{1} ", align, cc.ToString("X8").Substring(2));
                doc.AddDictEntry("DS", sb.ToString(), true);
            }
            if (_note is PdfRectNote)
            {
                // The same inset constant is used on all four sides.
                doc.Write("/RD [{0} {0} {0} {0}]\r\n", doc.FmtDouble(0.5001530051231384));
            }
            doc.AddDictEntry("Type", "/Annot");
            doc.AddDictEntry("Popup", doc.FmtReference(_objID + (first ? 2 : 1)));
            doc.AddDictEntry("AP", string.Format("<</N {0}>>", doc.FmtReference(_objID + (first ? 3 : 2))));
            doc.EndDict();
            doc.EndObj();
            if (first)
            {
                int refObj = doc.BeginObj(string.Format("{0} page annotation references", _pageIndex));
                List<PdfAnnot> anns = new List<PdfAnnot>();
                // Collects every annotation of this page in doc._annots order and marks each used;
                // the offsets below assume they are then written one after another in that order.
                foreach (PdfAnnot item in doc._annots)
                {
                    if (item._page == _page)
                    {
                        anns.Add(item);
                        item._used = true;
                    }
                }
                StringBuilder sb = new StringBuilder("[");
                for (int i = 0; i < anns.Count; i++)
                {
                    // Each pair is an annotation and its popup. For the first annotation the array
                    // itself sits between the two, hence refObj-1 and refObj+1; later annotations
                    // start at refObj. Example: first at 10, thin, array 11 gives 10 and 12,
                    // refObj moves to 14, so the next yields 14 and 15.
                    if (i == 0)
                    {
                        sb.Append(doc.FmtReference(refObj - 1)).Append(' ').Append(doc.FmtReference(refObj + 1));
                    }
                    else
                    {
                        sb.Append(' ').Append(doc.FmtReference(refObj)).Append(' ').Append(doc.FmtReference(refObj + 1));
                    }
                    // Steps past annotation, popup and form, plus the border style object when
                    // Thickness > 1.
                    refObj += anns[i]._note.Thickness > 1 ? 4 : 3;
                }
                sb.Append("]\r\n");
                doc.Write(sb.ToString());
                doc.EndObj();
            }

            Rect pageRc = doc.PageRectangle; 
            double x = pageRc.Right;
            // The popup is 180 by 120 at the page rectangle's right edge; Math.Min keeps its
            // bottom, y + 120, no lower than the page rectangle's bottom.
            double y = Math.Min(_rc.Top - 92.25, pageRc.Bottom - 120);
            Rect rc = new Rect(x, y, 180, 120);
            doc.BeginObj(string.Format("{0} annotation popup", _note.TextType));
            doc.BeginDict();
            doc.Write("/Rect [{0} {1} {2} {3}]\r\n", doc.FmtDouble(rc.Left), doc.FmtDouble(rc.Top), doc.FmtDouble(rc.Right), doc.FmtDouble(rc.Bottom));
            doc.AddDictEntry("Subtype", "/Popup");
            doc.AddDictEntry("Parent", doc.FmtReference(_objID));
            doc.AddDictEntry("F", "28");
            doc.AddDictEntry("Open", _note.PopupOpen ? "true" : "false");
            doc.AddDictEntry("Type", "/Annot");
            doc.EndDict();
            doc.EndObj();
            // The form must follow the popup directly so that the AP offset written above points
            // at it.
            WriteView(doc, false);
            // Written last, matching the BS offset in the annotation dictionary.
            if (_note.Thickness > 1)
            {
                doc.BeginObj(string.Format("{0} annotation thickness", _note.TextType));
                doc.BeginDict();
                doc.AddDictEntry("W", doc.FmtDouble(_note.Thickness));
                doc.EndDict();
                doc.EndObj();
            }
        }

        /// <summary>
        /// Writes the appearance form. The document must be a TorveRexDocument, since GetData reads
        /// the writer and compression setting through that cast.
        /// </summary>
        private void WriteView(TorveRexDocumentBase doc, bool active)
        {
            // GetData runs before BeginObj, so the stream is complete and, when enabled, already
            // compressed, and Length is its final byte count.
            byte[] data = GetData(doc as TorveRexDocument, active);
            int objID = doc.BeginObj("Form view (acrofield)");
            doc.BeginDict();
            doc.AddDictEntry("Subtype", "/Form");
            doc.AddDictEntry("Length", data.Length);
            if (doc.Compression != 0)
            {
                doc.AddDictEntry("Filter", "/FlateDecode");
            }
            // Translates by minus the rectangle's left and top, the same corner that starts the
            // BBox below.
            doc.AddDictEntry("Matrix", string.Format("[1.0 0.0 0.0 1.0 {0} {1}]", doc.FmtDouble(-_rc.Left), doc.FmtDouble(-_rc.Top)));
            StringBuilder sbResources = new StringBuilder();
            if (_note is PdfTextNote)
            {
                // Text notes name this annotation's font as F plus its position in doc._fonts;
                // other notes declare only the PDF procset.
                sbResources.AppendFormat("/Font<</F{0} {1}>>/ProcSet[/PDF/Text]", doc._fonts.IndexOf(_font), doc.FmtReference(_font._objID));
            }
            else
            {
                sbResources.Append("/ProcSet[/PDF]");
            }
            if (_note._opacity != 100)
            {
                // Opacity 50 gives CA and ca of 0.5 in an R0 graphics state.
                sbResources.AppendFormat("/ExtGState<</R0<</CA {0}/ca {0}/AIS false/Type/ExtGState>>>>", doc.FmtDouble(_note.Opacity / 100f));
            }
            // Wraps the collected entries into one dictionary, e.g. <</ProcSet[/PDF]>>.
            sbResources.Insert(0, "<<").Append(">>");
            doc.AddDictEntry("Resources", sbResources.ToString());
            doc.AddDictEntry("Type", "/XObject");
            doc.AddDictEntry("BBox", string.Format("[{0} {1} {2} {3}]", doc.FmtDouble(_rc.Left), doc.FmtDouble(_rc.Top), doc.FmtDouble(_rc.Right), doc.FmtDouble(_rc.Bottom)));
            doc.AddDictEntry("FormType", (long)1);
            doc.EndDict();
            doc.WriteStream(objID, data);
            doc.EndObj();
        }

        private byte[] GetData(TorveRexDocument doc, bool active)
        {
            string s = GetTextData(doc);
            byte[] bytes = FontSubSet.GetDefaultBytes(s);
            // Same test that makes WriteView add FlateDecode, so the filter and the bytes agree.
            if (doc.Compression != 0)
            {
                using (MemoryStream memStream = new MemoryStream())
                {
                    using (Stream ms = new C1ZStreamWriter(memStream))
                    {
                        ms.Write(bytes, 0, bytes.Length);
                        ms.Flush();
                    }
                    // ToArray is read only after the compressing stream has been disposed, so
                    // anything it writes on close is included.
                    bytes = memStream.ToArray();
                }
            }
            return bytes;
        }

        private string GetTextData(TorveRexDocument doc)
        {
            // Redirects doc._sw to a memory stream so DrawView's operators become the form content
            // instead of going into the file. The finally block closes the temporary writer and
            // restores the original writer even if DrawView throws.
            MemoryStream ms = new MemoryStream();
            StreamWriter sw = doc._sw;
            doc._sw = new StreamWriter(ms);
            try
            {
                _note.DrawView(doc, this);
                // Flush before ToArray, or buffered operators would be missing.
                doc._sw.Flush();
                return FontSubSet.GetDefaultString(ms.ToArray());
            }
            finally
            {
                doc._sw.Close();
                doc._sw = sw;
                ms.Close();
            }
        }

        /// <summary>
        /// Draws text line by line, centred vertically and aligned by the note's alignment. Returns
        /// 0 for a rectangle with no width or height. Returns the index just past the last drawn
        /// line when that line reaches the text's end or a further line would leave the rectangle,
        /// and int.MaxValue if no line does.
        /// </summary>
        internal int DrawText(TorveRexDocument doc, Rect rc, string text, bool drawFont)
        {
            if (rc.Width <= 0 || rc.Height <= 0) return 0;
            Font font = _font.Font;
            if (drawFont)
            {
                doc.SetFont(font);
                doc.Write(doc._cmdFont);            
            }
            var sf = new StringFormat();
            sf.LineAlignment = VerticalAlignment.Center;
            sf.Alignment = _note is PdfTextNote ? ((PdfTextNote)_note).Alignment : HorizontalAlignment.Left;
            Point pt = new Point(rc.X, rc.Bottom);
            // Each Point holds a line's start index in X and its length in Y, as the Substring
            // below reads them.
            Point[] lines = doc.BreakLines(text, font, rc, sf, 0);
            var spacing = doc.GetLineSpacing(font);
            double baseHeight;
            // Example: spacing 14, ascent 800, leading 0, height 1000 give 11.2; a 16-point font
            // exceeds 4/3 of that (about 14.9), so baseHeight becomes 16.
            if (_font != null && _font.Height > 0)
            {
                var h = _font.Height;
                var asc = _font.Ascent;
                var el = _font.ExternalLeading;
                baseHeight = spacing * ((float)(asc + el) / (float)(h + el));
                if (font.Size > 4 * baseHeight / 3)
                {
                    baseHeight = font.Size;
                }
            }
            else
            {
                baseHeight = font != null ? font.Size : 10;
            }
            // Example: rc height 100, three lines at spacing 14 take 42, leaving 58, so centring
            // moves the start up from rc.Bottom by 29.
            if (sf.LineAlignment != VerticalAlignment.Top)
            {
                float totalHeight = (float)lines.Length * spacing;
                var voffset = rc.Height - totalHeight;
                if (voffset > 0)
                {
                    switch (sf.LineAlignment)
                    {
                        case VerticalAlignment.Bottom:
                            pt.Y -= voffset;
                            break;
                        case VerticalAlignment.Center:
                            pt.Y -= voffset / 2;
                            break;
                    }
                }
            }
            var x1 = pt.X;
            var y1 = pt.Y;
            var first = false;
            var endTextIndex = int.MaxValue;

            foreach (var line in lines)
            {
                // From the second line on, the text object is closed and reopened; BT resets the
                // text matrix, so the line's first Td is absolute while the per-character Td moves
                // within a line stay relative.
                if (first)
                {
                    doc.Write("ET\r\n");
                    doc.Write("BT\r\n");
                    if (drawFont)
                    {
                        doc.Write(doc._cmdFont);
                    }
                }
                first = true;
                // True when this line ends the text; outOfRect is true when another line would
                // drop below rc.Y plus the font size. Either way the string is trimmed and the
                // loop stops after this line.
                var isFirstOutOfRc = line.X + line.Y >= text.Length;
                var outOfRect = (pt.Y - spacing < rc.Y + (font != null ? font.Size : 10));
                var s = text.Substring((int)line.X, (int)line.Y);
                if (isFirstOutOfRc || outOfRect)
                {
                    s = doc.GetTrimmedString(s, isFirstOutOfRc, font, rc.Width, sf);
                }

                double total = 0;
                // Each character is measured between brackets minus the bracket pair's width and
                // keyed by its running offset: "ab" with widths 6 and 7 gives keys 0 and 6 and
                // total 13. A zero-width character repeats an offset, and SortedList.Add throws on
                // the duplicate key.
                SortedList<float, string> chars = new SortedList<float, string>();
                var wSpace = doc.MeasureString("[]", font).Width;
                for (int i = 0; i < s.Length; i++)
                {
                    string ch = s.Substring(i, 1);
                    chars.Add((float)total, s.Substring(i, 1));
                    total = total + (doc.MeasureString(string.Format("[{0}]", ch), font).Width - wSpace);
                }

                // Right and centre shift the line start by all or half of the spare width; left
                // needs no shift.
                switch (sf.Alignment)
                {
                    case HorizontalAlignment.Left:
                        break;
                    case HorizontalAlignment.Right:
                        pt.X += rc.Width - total;
                        break;
                    case HorizontalAlignment.Center:
                        pt.X += (rc.Width - total)/2;
                        break;
                }

                List<float> keysList = new List<float>(chars.Keys);
                keysList.Sort();
                foreach (float key in keysList)
                {
                    float f = (float)key;
                    string piece = chars[f];
                    // After the first character pt becomes a step relative to the previous one: x
                    // is this offset minus the last and y is baseHeight, which TextOut subtracts
                    // back to 0. Keys 0 and 6 give a second Td of "6 0".
                    if (f > 0)
                    {
                        pt = new Point(f - total, baseHeight);
                    }
                    total = f;
                    TextOut(doc, piece, pt, font.Size,(float)baseHeight);
                }

                // Moves down one line and returns x to the rectangle's left edge.
                y1 -= spacing;
                pt.X = x1;
                pt.Y = y1;
                if (isFirstOutOfRc || outOfRect)
                {
                    endTextIndex = (int)(line.X + line.Y);
                    break;
                }
            }

            return endTextIndex;
        }

        private void TextOut(TorveRexDocumentBase doc, string text, Point pt, double fontSize, double baseHeight)
        {
            // Null or empty text writes nothing, not even a Td.
            if (text == null || text.Length == 0) return;
            text = text.Replace("\t", "    ");
            text = text.Replace('\x00a0', ' ');
            pt.Y -= baseHeight;
            string cmdTd = string.Format("{0} {1} Td\r\n", doc.FmtDouble(pt.X), doc.FmtDouble(pt.Y));
            string cmdTj = " Tj\r\n";
            doc.Write(cmdTd);
            // Only the first byte and either the second byte or 00 go into the hex string;
            // DrawText passes one character per call.
            byte[] bb = doc.TextToBytes(text);
            doc.Write("<{0}{1}>", bb[0].ToString("X2"), bb.Length > 1 ? bb[1].ToString("X2") : "00");
            doc.Write(cmdTj);
        }

        /// <summary>
        /// Bounding box of two points padded by 5.5 on each side: (10,20) and (0,5) give x -5.5, y
        /// -0.5, width 21, height 26.
        /// </summary>
        internal static Rect GetRectangle(Point pt1, Point pt2)
        {
            var x1 = Math.Min(pt1.X, pt2.X) - 5.5;
            var y1 = Math.Min(pt1.Y, pt2.Y) - 5.5;
            var x2 = Math.Max(pt1.X, pt2.X) + 5.5;
            var y2 = Math.Max(pt1.Y, pt2.Y) + 5.5;
            return new Rect(x1, y1, x2 - x1, y2 - y1);
        }

    }
}
