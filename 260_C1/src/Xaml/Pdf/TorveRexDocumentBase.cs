// Written for this build from its callers (the fonts, graphics states, images, notes, form fields, bookmarks, viewer
// preferences and the element renderer of parts 260_C1 and 291_C1XamlPdf): the UWP PDF document that these writer
// classes write through. No UWP part holds it (the Windows Forms library's counterpart, 424_C1's, draws with
// System.Drawing). It keeps the pages and their content streams, numbers the objects, writes dictionaries, text
// strings and (deflated) streams, draws text, lines, shapes and images into the current page's content stream, and
// saves the file with its fonts, images, graphics states, notes, form fields, page tree, outlines, catalog,
// cross-reference table and trailer. Only the members those callers use, and the document's own public drawing
// surface that they draw through, are here.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using C1.Util;
using Windows.Foundation;
using Windows.UI;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Documents;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Imaging;

namespace C1.Xaml.Pdf
{
    /// <summary>
    /// Base class of the PDF document: the object writer the pages, fonts, images, graphics states, notes, fields and
    /// bookmarks write through.
    /// </summary>
    public abstract class TorveRexDocumentBase
    {
        // the writer objects are written through: the current page's content, the file while saving, or a memory
        // stream that a field or note collects its appearance in
        internal StreamWriter _sw;
        internal PdfObjectCollection _objects;

        internal List<PdfPage> _pages = new List<PdfPage>();
        internal List<PdfImage> _images = new List<PdfImage>();
        internal PdfGraphicsStateCollection _graphicsStates;
        internal PdfBookmarkCollection _bookmarks;
        internal PdfSecurity _security = new PdfSecurity();
        internal CompressionLevel _compression = CompressionLevel.Default;
        internal PdfAConformanceLevel _conformanceLevel = PdfAConformanceLevel.None;
        internal string _pdfVersion = "1.4";
        // the page size, in points
        internal Rect _pageRect = new Rect(0, 0, 612, 792);

        // fonts and the command selecting the current one (/F<index> size Tf)
        internal List<PdfFont> _fonts = new List<PdfFont>();
        internal int _currentFont = -1;
        internal string _cmdFont;
        internal bool _embedTrueTypeFonts = true;
        // the notes and form fields on the pages
        internal List<PdfAnnot> _annots = new List<PdfAnnot>();
        internal PdfAcrofieldCollection _acrofields;
        // how a viewer shows the document (the catalog's page layout and page mode, the viewer preferences)
        internal PdfViewerPreferences _viewerPreferences;

        // PDF files are written byte for byte: characters 0..255 map to the same byte
        internal static readonly Encoding _latin1 = Encoding.Latin1;

        internal TorveRexDocumentBase()
        {
            _objects = new PdfObjectCollection(this);
            _graphicsStates = new PdfGraphicsStateCollection(this);
            _bookmarks = new PdfBookmarkCollection(this);
            _acrofields = new PdfAcrofieldCollection(this);
            _viewerPreferences = new PdfViewerPreferences(this);
        }

        // ** properties

        internal bool EmbedTrueTypeFonts
        {
            get { return _embedTrueTypeFonts; }
            set { _embedTrueTypeFonts = value; }
        }

        /// <summary>Gets or sets the size of the pages that are added, in points.</summary>
        public Size PageSize
        {
            get { return new Size(_pageRect.Width, _pageRect.Height); }
            set { _pageRect = new Rect(0, 0, value.Width, value.Height); }
        }

        /// <summary>Gets or sets the size of the pages, in points.</summary>
        public Rect PageRectangle
        {
            get { return _pageRect; }
            set { _pageRect = value; }
        }

        /// <summary>Gets or sets how the document's streams are compressed.</summary>
        public CompressionLevel Compression
        {
            get { return _compression; }
            set { _compression = value; }
        }

        internal PdfSecurity Security
        {
            get { return _security; }
        }

        internal PdfAConformanceLevel ConformanceLevel
        {
            get { return _conformanceLevel; }
        }

        internal List<PdfPage> Pages
        {
            get { return _pages; }
        }

        internal PdfBookmarkCollection Bookmarks
        {
            get { return _bookmarks; }
        }

        // raises the version the file's header states
        internal void SetMinPdfVersion(string version)
        {
            if (string.CompareOrdinal(version, _pdfVersion) > 0)
            {
                _pdfVersion = version;
            }
        }

        // ** objects

        internal int BeginObj(string comment)
        {
            _sw.Flush();
            int id = ++_objects._lastID;
            _objects.Add(new PdfObject(id, _sw.BaseStream.Position));
            Write("{0} 0 obj\r\n", id);
            return id;
        }

        internal void EndObj()
        {
            Write("endobj\r\n");
        }

        internal void BeginDict()
        {
            Write("<<\r\n");
        }

        internal void EndDict()
        {
            Write(">>\r\n");
        }

        internal void AddDictEntry(string key, string value)
        {
            AddDictEntry(key, value, false);
        }

        // text: value is a text string, written as a PDF string; an entry with no value is left out
        internal void AddDictEntry(string key, string value, bool text)
        {
            if (string.IsNullOrEmpty(value))
            {
                return;
            }
            Write("/{0} {1}\r\n", key, text ? FmtText(value) : value);
        }

        internal void AddDictEntry(string key, int value)
        {
            Write("/{0} {1}\r\n", key, value);
        }

        internal void AddDictEntry(string key, double value)
        {
            Write("/{0} {1}\r\n", key, FmtDouble(value));
        }

        internal void AddDictEntry(string key, bool value)
        {
            Write("/{0} {1}\r\n", key, value ? "true" : "false");
        }

        internal void Write(string text)
        {
            _sw.Write(text);
        }

        internal void Write(string format, params object[] args)
        {
            _sw.Write(string.Format(CultureInfo.InvariantCulture, format, args));
        }

        // a text string (escaped, or UTF-16BE when a character needs it); with its delimiters when asString
        internal void WriteString(string text, bool asString)
        {
            WriteData(ToBytes(text, asString));
        }

        internal void WriteData(byte[] data)
        {
            _sw.Flush();
            _sw.BaseStream.Write(data, 0, data.Length);
        }

        internal void WriteStream(int objID, byte[] data)
        {
            Write("stream\r\n");
            WriteData(data);
            Write("\r\nendstream\r\n");
        }

        // ** formatting

        internal string FmtDouble(double value)
        {
            return value.ToString("0.####", CultureInfo.InvariantCulture);
        }

        internal string FmtReference(int objID)
        {
            return string.Format(CultureInfo.InvariantCulture, "{0} 0 R", objID);
        }

        internal string FmtColor(Color color)
        {
            return string.Format("{0} {1} {2}", FmtDouble(color.R / 255.0), FmtDouble(color.G / 255.0), FmtDouble(color.B / 255.0));
        }

        // a text string: literal with escapes when each char fits in a byte, else UTF-16BE with byte order mark
        internal static string FmtText(string text)
        {
            StringBuilder sb = new StringBuilder();
            foreach (char c in text)
            {
                if (c > 255)
                {
                    sb.Length = 0;
                    sb.Append("<FEFF");
                    foreach (char w in text)
                    {
                        sb.Append(((int)w).ToString("X4"));
                    }
                    return sb.Append('>').ToString();
                }
                if (c == '(' || c == ')' || c == '\\')
                {
                    sb.Append('\\').Append(c);
                }
                else if (c == '\r')
                {
                    sb.Append("\\r");
                }
                else if (c == '\n')
                {
                    sb.Append("\\n");
                }
                else
                {
                    sb.Append(c);
                }
            }
            return "(" + sb.ToString() + ")";
        }

        // a text string's bytes, with its delimiters when asString
        internal static byte[] ToBytes(string text, bool asString)
        {
            string s = FmtText(text);
            if (!asString && s[0] == '(')
            {
                s = s.Substring(1, s.Length - 2);
            }
            return _latin1.GetBytes(s);
        }

        /// <summary>Converts device-independent pixels (1/96 inch) to points (1/72 inch).</summary>
        public static double ToPoints(double pixels)
        {
            return pixels * 72.0 / 96.0;
        }

        /// <summary>Converts a size in device-independent pixels (1/96 inch) to points (1/72 inch).</summary>
        public static Size ToPoints(Size pixels)
        {
            return new Size(ToPoints(pixels.Width), ToPoints(pixels.Height));
        }

        /// <summary>Converts a size in points (1/72 inch) to device-independent pixels (1/96 inch).</summary>
        public static Size ToPixels(Size points)
        {
            return new Size(points.Width * 96.0 / 72.0, points.Height * 96.0 / 72.0);
        }

        // ** compression

        // deflates data for /FlateDecode (zlib format: header, deflate data, Adler-32), or returns it as it is
        internal static byte[] CompressData(byte[] data, CompressionLevel compression)
        {
            if (compression == CompressionLevel.None)
            {
                return data;
            }
            MemoryStream ms = new MemoryStream();
            ms.WriteByte(0x78);
            ms.WriteByte(compression == CompressionLevel.BestSpeed ? (byte)0x01 : compression == CompressionLevel.BestCompression ? (byte)0xDA : (byte)0x9C);
            using (var ds = new System.IO.Compression.DeflateStream(ms, compression == CompressionLevel.BestSpeed
                ? System.IO.Compression.CompressionLevel.Fastest : System.IO.Compression.CompressionLevel.Optimal, true))
            {
                ds.Write(data, 0, data.Length);
            }
            uint a = 1, b = 0;
            foreach (byte x in data)
            {
                a = (a + x) % 65521;
                b = (b + a) % 65521;
            }
            uint adler = (b << 16) | a;
            ms.WriteByte((byte)(adler >> 24));
            ms.WriteByte((byte)(adler >> 16));
            ms.WriteByte((byte)(adler >> 8));
            ms.WriteByte((byte)adler);
            return ms.ToArray();
        }

        // ** fonts and text

        // the 14 standard fonts in FontSubSet.GetBuiltInIndex's order (regular, bold, italic, bold italic a family)
        static readonly string[] _builtInFonts = { "/Courier", "/Courier-Bold", "/Courier-Oblique", "/Courier-BoldOblique",
            "/Helvetica", "/Helvetica-Bold", "/Helvetica-Oblique", "/Helvetica-BoldOblique",
            "/Times-Roman", "/Times-Bold", "/Times-Italic", "/Times-BoldItalic", "/Symbol", "/ZapfDingbats" };

        // makes the font current, adding it when no font of the document matches it: a TrueType font when its data is
        // known (a font made from its file's data, or the font resource of the assembly that stands for a standard
        // font), else the standard font that stands for it, not embedded
        internal void SetFont(Font font)
        {
            int index = _fonts.FindIndex(f => f.Matches(font));
            if (index < 0)
            {
                FontSubSet fss = PdfFont.GetFontSubSet(font) ?? XamlFontSubSet.GetFontSubSet(font);
                if (fss != null)
                {
                    PdfFont pf = new PdfFont(font, fss);
                    pf.IsEmbedded = _embedTrueTypeFonts;
                    _fonts.Add(pf);
                    index = _fonts.Count - 1;
                }
                else
                {
                    int builtIn = FontSubSet.GetBuiltInIndex(font.Name, font.Bold, font.Italic, false, false, false);
                    string name = _builtInFonts[builtIn];
                    index = _fonts.FindIndex(f => f._fss == null && !f._closed && f.FaceName == name);
                    if (index < 0)
                    {
                        _fonts.Add(new PdfFont(name, builtIn >= 12, null));
                        index = _fonts.Count - 1;
                    }
                }
            }
            _currentFont = index;
            _fonts[index]._used = true;
            _cmdFont = string.Format(CultureInfo.InvariantCulture, "/F{0} {1} Tf\r\n", index, FmtDouble(font.Size));
        }

        // makes the font current and records the characters of the text it shows (a form field's value, known before
        // the fonts are written, so that an embedded subset holds them)
        internal void SetOneFont(Font font, string text)
        {
            SetFont(font);
            PdfFont pf = _fonts[_currentFont];
            pf.GetBytes(text ?? string.Empty, pf.IsEmbedded, pf._vertical);
        }

        // the bytes the current font shows the text with
        internal byte[] TextToBytes(string text)
        {
            PdfFont font = _fonts[_currentFont];
            return font.GetBytes(text, font.IsEmbedded, font._vertical);
        }

        // the width of the text's widest line and the height of its lines, in points
        internal Size MeasureString(string text, Font font)
        {
            FontSubSet fss = PdfFont.GetFontSubSet(font);
            double width = 0;
            double lineWidth = 0;
            int lines = 1;
            foreach (char c in text)
            {
                if (c == '\n')
                {
                    width = Math.Max(width, lineWidth);
                    lineWidth = 0;
                    lines++;
                    continue;
                }
                lineWidth += GetCharWidth(fss, c) * font.Size / 1000.0;
            }
            width = Math.Max(width, lineWidth);
            return new Size(width, lines * GetLineSpacing(font));
        }

        // the advance of a character in thousandths of the em: the font's own width, else the standard fonts' usual one
        static double GetCharWidth(FontSubSet fss, char c)
        {
            if (fss != null)
            {
                GlyphMetrics gm = fss.GetMetrics(c, false);
                if (!gm.IsEmpty)
                {
                    return gm.Width;
                }
            }
            return c == ' ' ? 278 : 556;
        }

        // the distance between two lines of the font, in points: its ascent, descent and line gap when its metrics are
        // known, else the standard fonts' usual 1.15 em
        internal float GetLineSpacing(Font font)
        {
            FontSubSet fss = PdfFont.GetFontSubSet(font);
            if (fss != null && fss.Height > 0)
            {
                return (float)(font.Size * (fss.Height + fss.ExternalLeading) / 1000.0);
            }
            return (float)(font.Size * 1.15);
        }

        // the lines the text takes in the width of rc, broken at line feeds and between words: (start, length) each
        internal Point[] BreakLines(string text, Font font, Rect rc, StringFormat fmt, int start)
        {
            List<Point> lines = new List<Point>();
            int i = start;
            while (i < text.Length)
            {
                int end = text.IndexOf('\n', i);
                int next = end < 0 ? text.Length : end + 1;
                if (end < 0)
                {
                    end = text.Length;
                }
                int len = end - i;
                // shorten at a space while the line is too wide (a single long word is kept whole)
                while (MeasureString(text.Substring(i, len).TrimEnd('\r'), font).Width > rc.Width)
                {
                    int sp = text.LastIndexOf(' ', i + len - 1, len);
                    if (sp <= i)
                    {
                        break;
                    }
                    len = sp - i;
                    next = sp + 1;
                }
                lines.Add(new Point(i, len));
                i = next;
            }
            return lines.ToArray();
        }

        // the line cut to the width (a line that is not the last one that fits ends with an ellipsis)
        internal string GetTrimmedString(string text, bool lastLine, Font font, double width, StringFormat fmt)
        {
            text = text.TrimEnd('\r');
            string s = text;
            while (s.Length > 0 && MeasureString(lastLine ? s : s + "...", font).Width > width)
            {
                s = s.Substring(0, s.Length - 1);
            }
            return lastLine || s.Length == 0 || s == text ? s : s + "...";
        }

        // page coordinates (origin at the top) to PDF coordinates (origin at the bottom)
        internal Point ConvertCoordinates(Point pt)
        {
            return new Point(pt.X, _pageRect.Height - pt.Y);
        }

        internal Rect ConvertCoordinates(Rect rc)
        {
            return new Rect(rc.X, _pageRect.Height - rc.Y - rc.Height, rc.Width, rc.Height);
        }

        // adds an image (a push button's) to the images written, and gives its index
        internal int AddImage(PdfImage image)
        {
            int index = _images.IndexOf(image);
            if (index >= 0)
            {
                return index;
            }
            _images.Add(image);
            return _images.Count - 1;
        }

        // ** saving

        internal void Save(Stream stream)
        {
            StreamWriter pageWriter = _sw;
            foreach (PdfPage page in _pages)
            {
                page.Flush();
            }
            _objects.Clear();
            _sw = new StreamWriter(stream, _latin1);
            try
            {
                Write("%PDF-{0}\r\n%\u00e2\u00e3\u00cf\u00d3\r\n", _pdfVersion);

                // the fields take their fonts (and a push button its image)
                _acrofields.Resolve();

                // images, graphics states
                foreach (PdfImage img in _images)
                {
                    img.Write(this);
                }
                foreach (PdfGraphicsState state in _graphicsStates)
                {
                    if (state._used)
                    {
                        state.Write(this);
                    }
                }

                // fonts, then the notes on the document's pages (their appearances name the fonts)
                foreach (PdfFont font in _fonts)
                {
                    font.Write(this);
                }
                PdfAnnotationCollection annotations = new PdfAnnotationCollection(this);
                annotations.AddRange(_annots);
                annotations.Resolve();
                // the first note written on a page writes the page's note references (it finds the page's notes unused)
                foreach (PdfAnnot annot in _annots)
                {
                    annot._used = annot._pageIndex < 0;
                }
                foreach (PdfAnnot annot in _annots)
                {
                    if (annot._pageIndex >= 0)
                    {
                        annot.Write(this);
                    }
                }

                // the form fields and the form
                _acrofields.Write();

                // the pages' contents, the pages, then the page tree that follows them
                foreach (PdfPage page in _pages)
                {
                    page.WriteContent(this);
                }
                int pagesID = _objects._lastID + _pages.Count + 1;
                foreach (PdfPage page in _pages)
                {
                    page.Write(this, pagesID);
                }
                BeginObj("Page tree");
                BeginDict();
                AddDictEntry("Type", "/Pages");
                StringBuilder kids = new StringBuilder();
                foreach (PdfPage page in _pages)
                {
                    kids.Append(kids.Length > 0 ? " " : "").Append(FmtReference(page._objID));
                }
                AddDictEntry("Kids", "[" + kids.ToString() + "]");
                AddDictEntry("Count", _pages.Count);
                EndDict();
                EndObj();

                // outlines
                _bookmarks.Write();

                // document information
                int info = WriteInfo();

                // viewer preferences, catalog (a page layout or mode that needs a later version than the header's
                // raises it by the catalog's /Version)
                _viewerPreferences.WriteDictionary();
                string headerVersion = _pdfVersion;
                int root = BeginObj("Catalog");
                BeginDict();
                AddDictEntry("Type", "/Catalog");
                AddDictEntry("Pages", FmtReference(pagesID));
                if (_bookmarks._valid.Count > 0)
                {
                    AddDictEntry("Outlines", FmtReference(_bookmarks._objID));
                }
                if (_acrofields.Count > 0)
                {
                    AddDictEntry("AcroForm", FmtReference(_acrofields._objID));
                }
                _viewerPreferences.WriteRootEntries();
                if (_pdfVersion != headerVersion)
                {
                    AddDictEntry("Version", "/" + _pdfVersion);
                }
                EndDict();
                EndObj();

                // cross-reference table and trailer
                _sw.Flush();
                long xref = _sw.BaseStream.Position;
                Write("xref\r\n0 {0}\r\n", _objects.Count + 1);
                Write("0000000000 65535 f\r\n");
                foreach (PdfObject obj in _objects)
                {
                    Write("{0:D10} 00000 n\r\n", obj._offset);
                }
                Write("trailer\r\n");
                BeginDict();
                AddDictEntry("Size", _objects.Count + 1);
                AddDictEntry("Root", FmtReference(root));
                if (info > 0)
                {
                    AddDictEntry("Info", FmtReference(info));
                }
                EndDict();
                Write("startxref\r\n{0}\r\n%%EOF\r\n", xref);
                _sw.Flush();
            }
            finally
            {
                _sw = pageWriter;
            }
        }

        // the document information dictionary (0 when there is none)
        internal virtual int WriteInfo()
        {
            return 0;
        }
    }

    /// <summary>
    /// A page of the document: its content stream, written by the document's drawing methods while it is current.
    /// </summary>
    internal class PdfPage
    {
        internal TorveRexDocumentBase _doc;
        internal int _objID;
        internal int _contentID;
        internal Rect _pageRect;
        internal MemoryStream _content = new MemoryStream();
        internal StreamWriter _writer;

        internal PdfPage(TorveRexDocumentBase doc)
        {
            _doc = doc;
            _pageRect = doc._pageRect;
            _writer = new StreamWriter(_content, TorveRexDocumentBase._latin1);
        }

        internal void Flush()
        {
            _writer.Flush();
        }

        internal void WriteContent(TorveRexDocumentBase doc)
        {
            byte[] data = TorveRexDocumentBase.CompressData(_content.ToArray(), doc.Compression);
            _contentID = doc.BeginObj("Page content");
            doc.BeginDict();
            if (doc.Compression != CompressionLevel.None)
            {
                doc.AddDictEntry("Filter", "/FlateDecode");
            }
            doc.AddDictEntry("Length", data.Length);
            doc.EndDict();
            doc.WriteStream(_contentID, data);
            doc.EndObj();
        }

        // the page object: media box, contents, notes and field widgets, and the resources the documents's objects give
        internal void Write(TorveRexDocumentBase doc, int parentID)
        {
            _objID = doc.BeginObj("Page");
            doc.BeginDict();
            doc.AddDictEntry("Type", "/Page");
            doc.AddDictEntry("Parent", doc.FmtReference(parentID));
            doc.AddDictEntry("MediaBox", string.Format("[0 0 {0} {1}]", doc.FmtDouble(_pageRect.Width), doc.FmtDouble(_pageRect.Height)));
            doc.AddDictEntry("Contents", doc.FmtReference(_contentID));
            StringBuilder annots = new StringBuilder();
            // each note with its popup (the first note of the page wrote the page's note references between them)
            bool first = true;
            foreach (PdfAnnot a in doc._annots)
            {
                if (a._page == this && a._objID > 0)
                {
                    annots.AppendFormat("{0} {1} ", doc.FmtReference(a._objID), doc.FmtReference(a._objID + (first ? 2 : 1)));
                    first = false;
                }
            }
            foreach (PdfAcrofield af in doc._acrofields)
            {
                if (af._page == this && af._objID > 0)
                {
                    annots.Append(doc.FmtReference(af._objID)).Append(' ');
                }
            }
            if (annots.Length > 0)
            {
                doc.AddDictEntry("Annots", "[" + annots.ToString().TrimEnd() + "]");
            }
            doc.Write("/Resources <<\r\n/ProcSet [/PDF /Text /ImageB /ImageC]\r\n");
            StringBuilder fonts = new StringBuilder();
            for (int i = 0; i < doc._fonts.Count; i++)
            {
                if (doc._fonts[i]._used && doc._fonts[i]._objID > 0)
                {
                    fonts.AppendFormat(" /F{0} {1}", i, doc.FmtReference(doc._fonts[i]._objID));
                }
            }
            if (fonts.Length > 0)
            {
                doc.Write("/Font <<{0} >>\r\n", fonts.ToString());
            }
            if (doc._images.Count > 0)
            {
                doc.Write("/XObject <<");
                for (int i = 0; i < doc._images.Count; i++)
                {
                    doc.Write(" /Img{0} {1}", i, doc.FmtReference(doc._images[i]._objID));
                }
                doc.Write(" >>\r\n");
            }
            doc._graphicsStates.Write();
            doc.Write(">>\r\n");
            doc.EndDict();
            doc.EndObj();
        }
    }

    // the document's bookmarks; written as the outline object followed by the bookmarks of pages in the document
    internal class PdfBookmarkCollection : List<PdfBookmark>
    {
        internal TorveRexDocumentBase _doc;
        internal int _objID;
        internal List<PdfBookmark> _valid = new List<PdfBookmark>();

        internal PdfBookmarkCollection(TorveRexDocumentBase doc)
        {
            _doc = doc;
        }

        internal void Write()
        {
            _valid.Clear();
            foreach (PdfBookmark bm in this)
            {
                if (bm.PageIndex >= 0)
                {
                    _valid.Add(bm);
                }
            }
            if (_valid.Count == 0)
            {
                return;
            }
            _valid.Sort();
            _objID = _doc.BeginObj("Outlines");
            _doc.BeginDict();
            _doc.AddDictEntry("Type", "/Outlines");
            int last = 0;
            for (int i = 0; i < _valid.Count; i++)
            {
                if (_valid[i].Level == _valid[0].Level)
                {
                    last = i;
                }
            }
            _doc.AddDictEntry("First", _doc.FmtReference(_objID + 1));
            _doc.AddDictEntry("Last", _doc.FmtReference(_objID + 1 + last));
            _doc.AddDictEntry("Count", _valid.Count);
            _doc.EndDict();
            _doc.EndObj();
            foreach (PdfBookmark bm in _valid)
            {
                bm.Write(_doc);
            }
        }
    }

    // the document's security settings: with no encryption a stream is written at its own length, content may be edited
    internal class PdfSecurity
    {
        internal bool Enabled
        {
            get { return false; }
        }

        internal bool AllowEditContent
        {
            get { return true; }
        }

        internal int GetStreamLength(byte[] data)
        {
            return data.Length;
        }
    }

    // colours made from their channels
    internal static class ColorUtil
    {
        internal static Color FromArgb(byte a, byte r, byte g, byte b)
        {
            return Color.FromArgb(a, r, g, b);
        }
    }
}
