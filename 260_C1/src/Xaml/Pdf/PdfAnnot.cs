using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Windows.UI;
using Windows.Foundation;
using Windows.UI.Xaml;
using C1.Util;
using System.IO;
using Windows.ApplicationModel;
using System.Globalization;

#if WINDOWS_UWP
namespace C1.Xaml.Pdf
#else
namespace C1.UWP.Pdf
#endif
{
    // form view (acrofield)
    internal class PdfAnnot : PdfAnnotation
    {
        // ** fields
        internal DateTime _creation;
        internal DateTime _modified;
        internal PdfNoteBase _note;
        internal PdfFont _font;
        internal bool _used;

        // ** ctor
        internal PdfAnnot(PdfNoteBase note, PdfPage page, Rect rc)
            : base(page, rc)
        {
            _creation = _modified = DateTime.Now;
            _note = note;
        }
        internal void Write(TorveRexDocumentBase doc)
        {
            bool firstAnnotForPage = !_used;
            _objID = doc.BeginObj(string.Format("{0} annotation", _note.TextType));
            doc.BeginDict();
            doc.AddDictEntry("CreationDate", "D:" + _creation.ToString("yyyyMMddHHmmsszzz").Replace(':', '\'') + '\'', true);
            doc.Write("/Rect [{0} {1} {2} {3}]\r\n", doc.FmtDouble(_rc.Left), doc.FmtDouble(_rc.Top), doc.FmtDouble(_rc.Right), doc.FmtDouble(_rc.Bottom));
            Guid guid = Guid.NewGuid();
            doc.AddDictEntry("NM", guid.ToString("D"), true);

            doc.AddDictEntry("Subtype", string.Format("/{0}", _note.TextType));

            if (_note.Thickness > 1)
            {
                doc.AddDictEntry("BS", doc.FmtReference(_objID + (firstAnnotForPage ? 4 : 3)));
            }

            // opacity
            if (_note._opacity != 100.0f)
            {
                doc.AddDictEntry("CA", doc.FmtDouble(_note._opacity / 100.0f));
            }

            // fill color (only for rect annotations)
            if (_note is PdfRectNote && !(_note is PdfTextNote))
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

            // contents
            if (!string.IsNullOrEmpty(_note.Contents))
            {
                doc.AddDictEntry("Contents", _note.Contents, true);
            }

            if (doc is TorveRexDocument && _note is PdfLineNote)
            {
                var cdoc = (TorveRexDocument)doc;
                Point ptBegin = cdoc.ConvertCoordinates(((PdfLineNote)_note).Begin);
                Point ptEnd = cdoc.ConvertCoordinates(((PdfLineNote)_note).End);
                doc.Write("/L [{0} {1} {2} {3}]\r\n", doc.FmtDouble(ptBegin.X), doc.FmtDouble(ptBegin.Y), doc.FmtDouble(ptEnd.X), doc.FmtDouble(ptEnd.Y));
            }

            doc.AddDictEntry("M", "D:" + _modified.ToString("yyyyMMddHHmmsszzz").Replace(':', '\'') + '\'', true);
            doc.AddDictEntry("T", "WinRT", true);
            doc.AddDictEntry("Subj", _note.Subject, true);

            // text annotation
            if (_note is PdfTextNote)
            {
                var text = (PdfTextNote) _note;
                var font = text.Font;
                var ft = font != null ? font.Name : "Helv";
                var size = font != null ? font.Size : 12.0;
                doc.AddDictEntry("DA", string.Format("{0} rg /{1} {2} Tf", doc.FmtColor(text.BorderColor), ft, doc.FmtDouble(size)), true);
                string align;
                switch (text.Alignment)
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

                var sb = new StringBuilder();
                sb.AppendFormat("font: {0} {1}pt; ", ft, size.ToString("F01", CultureInfo.InvariantCulture));
                int color = text.ForeColor.A << 24 | text.ForeColor.R << 16 | text.ForeColor.G << 8 | text.ForeColor.B;
                sb.AppendFormat("text-align:{0}; color:#{1} ", align, color.ToString("X8").Substring(2));
                doc.AddDictEntry("DS", sb.ToString(), true);
            }

            // rectangles
            if (_note is PdfRectNote)
            {
                doc.Write("/RD [{0} {0} {0} {0}]\r\n", doc.FmtDouble(0.5001530051231384));
            }

            doc.AddDictEntry("Type", "/Annot");
            doc.AddDictEntry("Popup", doc.FmtReference(_objID + (firstAnnotForPage ? 2 : 1)));
            doc.AddDictEntry("AP", string.Format("<</N {0}>>", doc.FmtReference(_objID + (firstAnnotForPage ? 3 : 2))));

            doc.EndDict();
            doc.EndObj();

            // page annotation references
            if (firstAnnotForPage)
            {
                int i = doc.BeginObj(string.Format("{0} page annotation references", _pageIndex));
                List<PdfAnnot> annots = new List<PdfAnnot>();
                foreach (PdfAnnot item in doc._annots)
                {
                    if (item._page == _page)
                    {
                        annots.Add(item);
                        item._used = true;
                    }
                }
            
                StringBuilder sb = new StringBuilder("[");
                for (int j = 0; j < annots.Count; j++)
                {
                    if (j == 0)
                    {
                        sb.Append(doc.FmtReference(i - 1)).Append(' ').Append(doc.FmtReference(i + 1));
                    }
                    else
                    {
                        sb.Append(' ').Append(doc.FmtReference(i)).Append(' ').Append(doc.FmtReference(i + 1));
                    }
                    i += annots[j]._note.Thickness > 1 ? 4 : 3;
                }
                sb.Append("]\r\n");
                doc.Write(sb.ToString());
                doc.EndObj();
            }

            doc.BeginObj(string.Format("{0} annotation popup", _note.TextType));
            doc.BeginDict();

            // add popup window at right off-screen
            Rect pageRect = doc.PageRectangle;
            double dx = pageRect.Right;
            double dy = Math.Min(_rc.Top - 92.25, pageRect.Bottom - 120);
            Rect rcPopup = new Rect(dx, dy, 180, 120);
            doc.Write("/Rect [{0} {1} {2} {3}]\r\n", doc.FmtDouble(rcPopup.Left), doc.FmtDouble(rcPopup.Top), doc.FmtDouble(rcPopup.Right), doc.FmtDouble(rcPopup.Bottom));
            doc.AddDictEntry("Subtype", "/Popup");
            doc.AddDictEntry("Parent", doc.FmtReference(_objID));
            doc.AddDictEntry("F", "28");
            doc.AddDictEntry("Open", _note.PopupOpen ? "true" : "false");
            doc.AddDictEntry("Type", "/Annot");

            doc.EndDict();
            doc.EndObj();

            // form view (acrofield)
            WriteView(doc, false);

            // write border width
            if (_note.Thickness > 1)
            {
                doc.BeginObj(string.Format("{0} annotation thickness", _note.TextType));
                doc.BeginDict();
                doc.AddDictEntry("W", doc.FmtDouble(_note.Thickness));
                doc.EndDict();
                doc.EndObj();
            }
        }
        private void WriteView(TorveRexDocumentBase doc, bool active)
        {
            byte[] data = GetData(doc as TorveRexDocument, active);
            int formObj = doc.BeginObj("Form view (acrofield)");
            doc.BeginDict();
            doc.AddDictEntry("Subtype", "/Form");
            doc.AddDictEntry("Length", (long)data.Length);
            if (doc.Compression != CompressionEnum.None)
            {
                doc.AddDictEntry("Filter", "/FlateDecode");
            }
            doc.AddDictEntry("Matrix", string.Format("[1.0 0.0 0.0 1.0 {0} {1}]", doc.FmtDouble(-_rc.Left), doc.FmtDouble(-_rc.Top)));

            StringBuilder sbRes = new StringBuilder();
            // resources: ext gstate, font
            if (_note is PdfTextNote)
            {
                sbRes.AppendFormat("/Font<</F{0} {1}>>/ProcSet[/PDF/Text]", doc._fonts.IndexOf(_font), doc.FmtReference(_font._objID));
            }
            else
            {
                sbRes.Append("/ProcSet[/PDF]");
            }
            if (_note._opacity != 100)
            {
                sbRes.AppendFormat(
                    "/ExtGState<</R0<</CA {0}/ca {0}/AIS false/Type/ExtGState>>>>",
                    doc.FmtDouble(_note.Opacity / 100.0f));
            }
            sbRes.Insert(0, "<<").Append(">>");

            doc.AddDictEntry("Resources", sbRes.ToString());
            doc.AddDictEntry("Type", "/XObject");
            doc.AddDictEntry("BBox", string.Format("[{0} {1} {2} {3}]", doc.FmtDouble(_rc.Left), doc.FmtDouble(_rc.Top), doc.FmtDouble(_rc.Right), doc.FmtDouble(_rc.Bottom)));
            doc.AddDictEntry("FormType", 1L);
            doc.EndDict();
            doc.WriteStream(formObj, data);
            doc.EndObj();
        }

        private byte[] GetData(TorveRexDocument doc, bool active)
        {
            var text = GetTextData(doc);
            var data = C1.Util.FontSubSet.GetDefaultBytes(text);
            if (doc.Compression != CompressionEnum.None)
            {
                using (var ms = new MemoryStream())
                {
                    using (var zs = new C1.Zip.C1ZStreamWriter(ms))
                    {
                        zs.Write(data, 0, data.Length);
                        zs.Flush();
                    }
                    data = ms.ToArray();
                }
            }
            return data;
        }

        string GetTextData(TorveRexDocument doc)
        {
            var ms = new MemoryStream();
            var sw = doc._sw;
            doc._sw = new StreamWriter(ms);
            try
            {
                _note.DrawView(doc, this);
                doc._sw.Flush();
                return FontSubSet.GetDefaultString(ms.ToArray()); 
            }
            finally
            {
                doc._sw.Dispose();
                doc._sw = sw;
                ms.Dispose();
            }
        }

        internal int DrawText(TorveRexDocument doc, Rect rc, string text, bool drawFont)
        {
            if (rc.Width <= 0.0 || rc.Height <= 0.0)
            {
                return 0;
            }
            var font = _font.Font;
            if (drawFont)
            {
                doc.SetFont(font);
                doc.Write(doc._cmdFont);
            }
            var fmt = new StringFormat();
            fmt.LineAlignment = Windows.UI.Xaml.VerticalAlignment.Center;
            fmt.Alignment = _note is PdfTextNote ? ((PdfTextNote)_note).Alignment : HorizontalAlignment.Left;

            Point ptOrigin = new Point(rc.X, rc.Bottom);
            var lines = doc.BreakLines(text, font, rc, fmt, 0);
            float height = doc.GetLineSpacing(font);
            double sp;
            if (_font != null && _font.Height > 0)
            {
                int fullHeight = _font.Height;
                int ascent = _font.Ascent;
                int extLeading = _font.ExternalLeading;
                sp = height * ((float)(ascent + extLeading) / (float)(fullHeight + extLeading));
                if (font.Size > sp * 4.0 / 3.0) sp = font.Size;
            }
            else
            {
                sp = font != null ? font.Size : 10.0;
            }

            if (fmt.LineAlignment != Windows.UI.Xaml.VerticalAlignment.Top)
            {
                float totalHeight = lines.Length * height;
                double taleft = rc.Height - totalHeight;
                if (taleft > 0)
                {
                    switch (fmt.LineAlignment)
                    {
                        case Windows.UI.Xaml.VerticalAlignment.Bottom:
                            ptOrigin.Y -= taleft;
                            break;
                        case Windows.UI.Xaml.VerticalAlignment.Center:
                            ptOrigin.Y -= taleft / 2.0;
                            break;
                    }
                }
            }

            double x0 = ptOrigin.X;
            double y0 = ptOrigin.Y;
            bool first = false;
            int endIndex = int.MaxValue;
            foreach (Point pt in lines)
            {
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
                var lastLine = pt.X + pt.Y >= text.Length;
                var pageY = ptOrigin.Y - height < rc.Y + (font != null ? font.Size : 10.0);
                var line = text.Substring((int)pt.X, (int)pt.Y);
                if (lastLine || pageY)
                {
                    line = doc.GetTrimmedString(line, lastLine, font, rc.Width, fmt);
                }
                double x = 0;
                var pads = new Dictionary<float, string>();
                var dsz = doc.MeasureString("[]", font);
                for (int i = 0; i < line.Length; i++)
                {
                    var s = line.Substring(i, 1);
                    pads.Add((float)x, line.Substring(i, 1));
                    x += doc.MeasureString(string.Format("[{0}]", s), font).Width - dsz.Width;
                }

                if (fmt.Alignment != HorizontalAlignment.Left)
                {
                    switch (fmt.Alignment)
                    {
                        case HorizontalAlignment.Right:
                            ptOrigin.X += rc.Width - x;
                            break;
                        case HorizontalAlignment.Center:
                            ptOrigin.X += (rc.Width - x) / 2.0;
                            break;
                    }
                }

                var positions = new List<float>(pads.Keys);
                positions.Sort();
                foreach (float fx in positions)
                {
                    var p = fx;
                    var s = pads[p];
                    if (p > 0.0f)
                        ptOrigin = new Point(p - x, sp);
                    x = p;
                    TextOut(doc, s, ptOrigin, font.Size, (float)sp);
                }
                y0 -= height;
                ptOrigin.X = x0;
                ptOrigin.Y = y0;
                if (lastLine || pageY)
                {
                    endIndex = (int)(pt.X + pt.Y);
                    break;
                }
            }
            return endIndex;
        }
        void TextOut(TorveRexDocumentBase doc, string text, Point pt, double fontSize, double baseHeight)
        {
            if (text == null || text.Length == 0) return;
            text = text.Replace("\t", "    ");
            text = text.Replace('\u00A0', ' ');  // &nbsp;
            pt.Y -= baseHeight;
            var cmd = string.Format("{0} {1} Td\r\n", doc.FmtDouble(pt.X), doc.FmtDouble(pt.Y));
            var open = " Tj\r\n";
            doc.Write(cmd);

            var data = doc.TextToBytes(text);
            doc.Write(string.Format("<{0}{1}>", data[0].ToString("X2"), data.Length > 1 ? data[1].ToString("X2") : "00"));
            doc.Write(open);
        }

        internal static Rect GetRectangle(Point pt1, Point pt2)
        {
            double x1 = Math.Min(pt1.X, pt2.X) - 5.5;
            double y1 = Math.Min(pt1.Y, pt2.Y) - 5.5;
            double x2 = Math.Max(pt1.X, pt2.X) + 5.5;
            double y2 = Math.Max(pt1.Y, pt2.Y) + 5.5;
            return new Rect(x1, y1, x2 - x1, y2 - y1);
        }
    }
}
