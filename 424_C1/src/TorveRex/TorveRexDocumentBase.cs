// Written for this build from its callers (PdfImage, PdfImageCollection and PdfGraphicsState of 484_C1, PdfBookmark): the PDF document
// that these writer classes write through; fonts (PdfFont, FontSubSet), notes (PdfAnnot) and form fields (PdfAcrofield) from their calls too, keeping its objects in PdfObjectCollection (TorveRexTypes.cs). No part holds it.
// It numbers the objects, writes dictionaries, text strings and (deflated) streams, and saves the file with its page
// tree, outlines, catalog, cross-reference table and trailer. Only the members those callers use are here.
// The drawing members (PageSize, NewPage, DrawImage, DrawMetafile, PageRectangle), the document information, the
// security profile (the standard security handler, RC4 128-bit), font embedding, the outlines and Save(file) are
// written from 109's PdfFilter (the report's PDF export) and 338's PdfPrintRenderer (NewPage, PageSize, DrawImage).
// From 443's PdfFilter (the document library's PDF export, drawing through 443's TorveRexGraphics): Write outside Save
// adds to the current page's content, the conformance level and font type set, bookmarks to named destinations, Clear,
// and the page's font resources.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;

namespace C1.TorveRex
{
	/// <summary>
	/// Base class of the PDF document: the object writer the pages, images, graphics states and bookmarks write through.
	/// </summary>
	internal abstract class TorveRexDocumentBase
	{
		// the writer objects are written through (swapped by callers that collect a content stream)
		internal StreamWriter _sw;
		// the objects written, with their file offsets (for the cross-reference table)
		internal PdfObjectCollection _objects;

		internal List<PdfPage> _pages = new List<PdfPage>();
		internal PdfImageCollection _images;
		internal PdfGraphicsStateCollection _graphicsStates;
		internal PdfBookmarkCollection _bookmarks;
		internal SecurityProfile _security = new SecurityProfile();
		internal DocumentInfo _info = new DocumentInfo();
		internal FontEmbedding _fontEmbedding = FontEmbedding.KeepSubset;
		// the device the pages' metafiles were recorded against (its resolution, when finer, renders them)
		internal Graphics _targetDevice;
		// the object being written (strings and streams of an encrypted document are encrypted with its key)
		internal int _currentObjID;
		internal CompressionEnum _compression = CompressionEnum.Default;
		internal ImageQualityEnum _imageQuality = ImageQualityEnum.Default;
		internal bool _saveAllImagesAsJpeg;
		internal PdfAConformanceLevel _conformanceLevel = PdfAConformanceLevel.None;
		// media box of the pages, in points
		internal RectangleF _pageRect = new RectangleF(0, 0, 612, 792);

		// fonts: the 14 standard fonts first (PdfFont.GetBuiltInIndex order), then the TrueType fonts set; the current
		// one and the command selecting it (/F<index> size Tf)
		internal List<PdfFont> _fonts = new List<PdfFont>();
		internal int _currentFont = -1;
		internal string _cmdFont;
		internal bool _embedTrueTypeFonts = true;
		// each font written as its equivalent standard font (FontTypeEnum.Standard)
		internal bool _standardFonts;
		// the notes (annotations) and the form fields on the pages
		internal List<PdfAnnot> _annots = new List<PdfAnnot>();
		internal PdfAcrofieldCollection _acrofields;
		// the object the first page is written as (the fields are written before the pages)
		internal int _firstPageID;
		// document units (points) per point
		internal const float PIXPERPT = 1f;

		static readonly string[] _builtInFonts = { "/Courier", "/Courier-Bold", "/Courier-BoldOblique", "/Courier-Oblique",
			"/Helvetica", "/Helvetica-Bold", "/Helvetica-BoldOblique", "/Helvetica-Oblique",
			"/Times-Roman", "/Times-Bold", "/Times-BoldItalic", "/Times-Italic", "/Symbol", "/ZapfDingbats" };
		// the widths of the WinAnsi characters 32..255 in the standard fonts but Symbol and ZapfDingbats (Adobe's metrics)
		static readonly int[][] _builtInWidths = new int[12][];

		// measures text in points
		static readonly Graphics _graphics = Graphics.FromImage(new Bitmap(1, 1));

		// PDF files are written byte for byte: characters 0..255 map to the same byte
		static readonly Encoding _latin1 = Encoding.GetEncoding(28591);

		internal TorveRexDocumentBase()
		{
			_objects = new PdfObjectCollection(this);
			_images = new PdfImageCollection(this);
			_graphicsStates = new PdfGraphicsStateCollection(this);
			_bookmarks = new PdfBookmarkCollection(this);
			_acrofields = new PdfAcrofieldCollection(this);
			for (int i = 0; i < _builtInFonts.Length; i++)
				_fonts.Add(new PdfFont(_builtInFonts[i]) { _charWidths = GetBuiltInWidths(i) });
			_graphics.PageUnit = GraphicsUnit.Point;
		}

		internal bool EmbedTrueTypeFonts
		{
			get { return _embedTrueTypeFonts; }
			set { _embedTrueTypeFonts = value; }
		}

		internal RectangleF PageRectangle
		{
			get { return _pageRect; }
		}

		// ** pages and drawing

		// the size of the current page and of the pages added after it, in points
		internal SizeF PageSize
		{
			get { return _pageRect.Size; }
			set
			{
				if (value.Width <= 0 || value.Height <= 0)
					throw new ArgumentOutOfRangeException("value", "A page needs a positive width and height.");
				_pageRect = new RectangleF(PointF.Empty, value);
				if (_pages.Count > 0)
					_pages[_pages.Count - 1]._size = value;
			}
		}

		// the page drawn on: the last one (a document has one page before the first is asked for)
		internal PdfPage CurrentPage
		{
			get
			{
				if (_pages.Count == 0)
					_pages.Add(new PdfPage(this));
				return _pages[_pages.Count - 1];
			}
		}

		// adds a page of the current page size after the current one, and makes it current
		internal void NewPage()
		{
			PdfPage current = CurrentPage;
			_pages.Add(new PdfPage(this));
		}

		internal Graphics TargetDevice
		{
			get { return _targetDevice; }
			set { _targetDevice = value; }
		}

		// draws the image into rc (points, origin at the page's top left) on the current page
		internal void DrawImage(Image image, RectangleF rc)
		{
			if (image == null)
				throw new ArgumentNullException("image");
			PdfPage page = CurrentPage;
			int index = AddImage(new PdfImage(image));
			page._images.Add(index);
			page._content.AppendFormat("q {0} 0 0 {1} {2} {3} cm /I{4} Do Q\r\n", FmtDouble(rc.Width), FmtDouble(rc.Height),
				FmtDouble(rc.Left), FmtDouble(page._size.Height - rc.Bottom), index);
		}

		// draws the metafile into rc: GDI+ records are not turned into PDF operators here, the metafile is rendered
		// into an image at 150 dpi (at the target device's resolution when it is finer, up to 300) and placed as one
		internal void DrawMetafile(System.Drawing.Imaging.Metafile metafile, RectangleF rc)
		{
			if (metafile == null)
				throw new ArgumentNullException("metafile");
			float dpi = 150f;
			if (_targetDevice != null)
				dpi = Math.Min(300f, Math.Max(dpi, _targetDevice.DpiX));
			int w = Math.Max(1, (int)Math.Round(rc.Width * dpi / 72f));
			int h = Math.Max(1, (int)Math.Round(rc.Height * dpi / 72f));
			Bitmap bmp = new Bitmap(w, h, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
			bmp.SetResolution(dpi, dpi);
			using (Graphics g = Graphics.FromImage(bmp))
			{
				g.Clear(Color.Transparent);
				g.DrawImage(metafile, new Rectangle(0, 0, w, h));
			}
			DrawImage(bmp, rc);
		}

		// ** document information, security, fonts, outlines

		internal DocumentInfo GetDocumentInfo()
		{
			return _info;
		}

		internal SecurityProfile GetSecurityProfile()
		{
			return _security;
		}

		// embeds the TrueType fonts (as subsets) or none
		internal void EmbedFonts(FontEmbedding embedding)
		{
			_fontEmbedding = embedding;
			_embedTrueTypeFonts = embedding != FontEmbedding.None;
		}

		internal PdfBookmarkCollection GetOutlines()
		{
			return _bookmarks;
		}

		// ** fonts and text

		// a text string's bytes (one a character, escaped; UTF-16 with byte order mark when a character needs it),
		// with its delimiters when asString
		internal static byte[] TextToBytes(string text, bool asString)
		{
			string s = FmtText(text);
			if (!asString && s[0] == '(')
				s = s.Substring(1, s.Length - 2);
			return _latin1.GetBytes(s);
		}

		// a standard font's widths of the WinAnsi characters 32..255, by their glyph names in its metrics (none for Symbol, ZapfDingbats)
		internal static int[] GetBuiltInWidths(int index)
		{
			if (index >= _builtInWidths.Length)
				return null;
			if (_builtInWidths[index] == null)
			{
				CidDefinitions metrics = CidDefinitions.FromFontName(_builtInFonts[index].Substring(1));
				string[] names = C1.TorveRex.Reader.PredefinedEncoding.WinAnsiEncoding.GetNames();
				int[] widths = new int[224];
				for (int i = 0; i < widths.Length; i++)
				{
					CidDefinitions.CidRecord record = metrics.FindRecord(names[32 + i]);
					widths[i] = record != null ? record.Number : 0;
				}
				_builtInWidths[index] = widths;
			}
			return _builtInWidths[index];
		}

		// makes the font current (adding it when no font is it or matches it): a standard font by its name, else the TrueType
		// font; its equivalent standard font (PdfFont.GetBuiltInIndex) when the fonts are standard, or when its face may be
		// embedded but has no subset (outlines not read: a CFF OpenType face, or no font file)
		internal void SetFont(Font font)
		{
			int index = Array.IndexOf(_builtInFonts, "/" + font.Name);
			if (index >= 0 && index < 12)
				index = index / 4 * 4 + (font.Bold ? (font.Italic ? 2 : 1) : (font.Italic ? 3 : 0));
			// the font of a PdfFont already set (a note draws in its own font after the fields closed the fonts), else a match
			if (index < 0)
				index = _fonts.FindIndex(f => f._font == font);
			if (index < 0)
				index = _fonts.FindIndex(f => f.Matches(font));
			if (index < 0)
			{
				PdfFont pf = NewFont(font);
				pf.IsEmbedded = _embedTrueTypeFonts;
				_fonts.Add(pf);
				index = _fonts.Count - 1;
			}
			PdfFont set = _fonts[index];
			if (index >= _builtInFonts.Length && (_standardFonts || set._fss == null && (set._tm.otmfsType & 1) == 0))
				index = set.GetBuiltInIndex();
			_currentFont = index;
			_fonts[index]._used = true;
			_cmdFont = string.Format("/F{0} {1} Tf\r\n", index, FmtDouble(font.SizeInPoints));
		}

		// the TrueType font; off Windows, where GDI (gdi32) is missing, its file's tables give the metrics
		static PdfFont NewFont(Font font)
		{
			if (Environment.OSVersion.Platform == PlatformID.Win32NT)
				return new PdfFont(font);
			PdfFont pf = new PdfFont(string.Empty);
			pf._font = font;
			pf._szBase = pf.GetBaseFontName();
			pf._fontData = FontSubSet.ReadFontFile(font);
			if (pf._fontData != null)
			{
				FontSubSet fss = new FontSubSet(pf);
				// a CFF face gives its metrics (which tell its equivalent standard font), not a subset
				if (!fss._invalid || fss._cff)
					pf._charWidths = fss.GetMetrics(ref pf._tm);
				if (!fss._invalid && (pf._tm.otmfsType & 1) == 0)
					pf._fss = fss;
			}
			return pf;
		}

		// the bytes the current font shows the text with
		internal byte[] TextToBytes(string text)
		{
			PdfFont font = _fonts[_currentFont];
			return font.GetBytes(text, font.IsEmbedded);
		}

		internal SizeF MeasureString(string text, Font font)
		{
			return _graphics.MeasureString(text, font);
		}

		internal static float GetLineSpacing(Font font)
		{
			FontFamily ff = font.FontFamily;
			return font.SizeInPoints * ff.GetLineSpacing(font.Style) / ff.GetEmHeight(font.Style);
		}

		// the lines the text takes in the width of rc, broken at line feeds and between words: (start, length) each
		internal static Point[] BreakLines(string text, Font font, RectangleF rc, StringFormat fmt, int start)
		{
			List<Point> lines = new List<Point>();
			int i = start;
			while (i < text.Length)
			{
				int end = text.IndexOf('\n', i);
				int next = end < 0 ? text.Length : end + 1;
				if (end < 0)
					end = text.Length;
				int len = end - i;
				// shorten at a space while the line is too wide (a single long word is kept whole)
				while (_graphics.MeasureString(text.Substring(i, len).TrimEnd('\r'), font, PointF.Empty, fmt).Width > rc.Width)
				{
					int sp = text.LastIndexOf(' ', i + len - 1, len);
					if (sp <= i)
						break;
					len = sp - i;
					next = sp + 1;
				}
				lines.Add(new Point(i, len));
				i = next;
			}
			return lines.ToArray();
		}

		// the line cut to the width (the last line that fits ends with an ellipsis when text follows it)
		internal string GetTrimmedString(string text, bool lastLine, Font font, float width, StringFormat fmt)
		{
			text = text.TrimEnd('\r');
			string s = text;
			while (s.Length > 0 && MeasureString(lastLine ? s : s + "...", font).Width > width)
				s = s.Substring(0, s.Length - 1);
			return lastLine || s.Length == 0 ? s : s + "...";
		}

		// page coordinates (origin at the top) to PDF coordinates (origin at the bottom)
		internal PointF ConvertCoordinates(PointF pt)
		{
			return new PointF(pt.X, _pageRect.Bottom - pt.Y);
		}

		internal string FmtColor(Color color)
		{
			return string.Format("{0} {1} {2}", FmtDouble(color.R / 255.0), FmtDouble(color.G / 255.0), FmtDouble(color.B / 255.0));
		}

		// adds a form field at rc (PDF coordinates) to the last page
		internal void AddField(PdfFieldBase field, RectangleF rc)
		{
			_acrofields.Add(new PdfAcrofield(field, _pages[_pages.Count - 1], rc));
		}

		// adds the image (a push button's) to the images written, and gives its index
		internal int AddImage(PdfImage image)
		{
			_images.Add(image);
			return _images.Count - 1;
		}

		internal static SizeF GetImageSizeInPoints(Image image)
		{
			return new SizeF(image.Width * 72f / image.HorizontalResolution, image.Height * 72f / image.VerticalResolution);
		}

		// adds a note at rc (PDF coordinates) to the last page; the text of a text note and its font are known before the fonts are written
		internal void AddNote(PdfNoteBase note, RectangleF rc)
		{
			PdfAnnot annot = new PdfAnnot(note, _pages[_pages.Count - 1], rc);
			PdfTextNote text = note as PdfTextNote;
			if (text != null)
			{
				SetFont(text.Font ?? new Font("Helvetica", 12f));
				annot._font = _fonts[_currentFont];
				annot._font.GetBytes(note.Contents, annot._font.IsEmbedded);
			}
			_annots.Add(annot);
		}

		internal List<PdfPage> Pages
		{
			get { return _pages; }
		}

		internal SecurityProfile Security
		{
			get { return _security; }
		}

		internal CompressionEnum Compression
		{
			get { return _compression; }
			set { _compression = value; }
		}

		internal PdfAConformanceLevel ConformanceLevel
		{
			get { return _conformanceLevel; }
			set { _conformanceLevel = value; }
		}

		// the TrueType fonts embedded (Embedded) or not (TrueType), or each font's equivalent standard font (Standard)
		internal FontTypeEnum FontType
		{
			set
			{
				EmbedFonts(value == FontTypeEnum.Embedded ? FontEmbedding.KeepSubset : FontEmbedding.None);
				_standardFonts = value == FontTypeEnum.Standard;
			}
		}

		// adds an outline entry at the level that goes to the named destination
		internal void AddBookmark(string text, int level, string destination)
		{
			PdfBookmark bm = new PdfBookmark(text, level, null, 0);
			bm._dest = destination;
			_bookmarks.Add(bm);
		}

		// drops the pages, images, bookmarks, notes and fields drawn so far (the settings stay)
		internal void Clear()
		{
			_pages.Clear();
			_images.Clear();
			_bookmarks.Clear();
			_annots.Clear();
			_acrofields.Clear();
		}

		internal bool IsCompressed
		{
			get { return _compression != CompressionEnum.None; }
		}

		internal ImageQualityEnum ImageQuality
		{
			get { return _imageQuality; }
			set { _imageQuality = value; }
		}

		internal bool SaveAllImagesAsJpeg
		{
			get { return _saveAllImagesAsJpeg; }
		}

		// ** objects

		internal int BeginObj(string comment)
		{
			_sw.Flush();
			int id = ++_objects._lastID;
			_objects.Add(new PdfObject(id, _sw.BaseStream.Position));
			_currentObjID = id;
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
				return;
			if (text && _security.IsEncrypted)
				value = FmtHex(_security.Encrypt(_currentObjID, TextStringBytes(value)));
			else if (text)
				value = FmtText(value);
			Write("/{0} {1}\r\n", key, value);
		}

		internal void AddDictEntry(string key, int value)
		{
			Write("/{0} {1}\r\n", key, value);
		}

		// while the file is saved, to the file; before, to the current page's content stream
		internal void Write(string text)
		{
			if (_sw == null)
				CurrentPage._content.Append(text);
			else
				_sw.Write(text);
		}

		internal void Write(string format, params object[] args)
		{
			Write(string.Format(CultureInfo.InvariantCulture, format, args));
		}

		// stream data follows the dictionary; objID is the object it belongs to
		internal void WriteData(byte[] data)
		{
			_sw.Flush();
			_sw.BaseStream.Write(data, 0, data.Length);
		}

		internal void WriteStream(int objID, byte[] data)
		{
			if (_security.IsEncrypted)
				data = _security.Encrypt(objID, data);
			Write("stream\r\n");
			_sw.Flush();
			_sw.BaseStream.Write(data, 0, data.Length);
			Write("\r\nendstream\r\n");
		}

		// ** formatting

		internal string FmtDouble(double value)
		{
			return value.ToString("0.####", CultureInfo.InvariantCulture);
		}

		internal string FmtReference(int objID)
		{
			return string.Format("{0} 0 R", objID);
		}

		// whether the text needs Unicode: a char beyond one byte (PdfRtf escapes such text, FmtText writes it UTF-16BE)
		internal static bool EncodeAsUnicode(string text)
		{
			foreach (char c in text)
				if (c > 255)
					return true;
			return false;
		}

		// a text string: literal with escapes when it fits in one byte a char, else UTF-16BE with byte order mark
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
						sb.Append(((int)w).ToString("X4"));
					return sb.Append('>').ToString();
				}
				if (c == '(' || c == ')' || c == '\\')
					sb.Append('\\').Append(c);
				else if (c == '\r')
					sb.Append("\\r");
				else if (c == '\n')
					sb.Append("\\n");
				else
					sb.Append(c);
			}
			return "(" + sb.ToString() + ")";
		}

		// a text string's bytes: one a character when all fit in a byte, else UTF-16BE with byte order mark
		internal static byte[] TextStringBytes(string text)
		{
			if (!EncodeAsUnicode(text))
				return _latin1.GetBytes(text);
			byte[] bytes = new byte[2 + 2 * text.Length];
			bytes[0] = 0xFE;
			bytes[1] = 0xFF;
			for (int i = 0; i < text.Length; i++)
			{
				bytes[2 + 2 * i] = (byte)(text[i] >> 8);
				bytes[3 + 2 * i] = (byte)text[i];
			}
			return bytes;
		}

		// a hexadecimal string
		internal static string FmtHex(byte[] bytes)
		{
			StringBuilder sb = new StringBuilder("<", 2 * bytes.Length + 2);
			foreach (byte b in bytes)
				sb.Append(b.ToString("X2"));
			return sb.Append('>').ToString();
		}

		// the catalog's entries of a derived document (its viewer preferences), and the page's annotations it adds (links)
		internal virtual void WriteCatalogEntries()
		{
		}

		internal virtual void AppendPageAnnots(PdfPage page, StringBuilder annots)
		{
		}

		// ** compression

		// deflates data for /FlateDecode (zlib format: header, deflate data, Adler-32), or returns it as it is
		internal static byte[] CompressData(byte[] data, CompressionEnum compression)
		{
			if (compression == CompressionEnum.None)
				return data;
			MemoryStream ms = new MemoryStream();
			C1.Zip.C1ZStreamWriter w = new C1.Zip.C1ZStreamWriter(ms);
			w.OwnsBaseStream = false;
			w.Write(data, 0, data.Length);
			w.Close();
			return ms.ToArray();
		}

		// ** saving

		// saves the document to a file (made or overwritten)
		internal void Save(string fileName)
		{
			using (FileStream fs = new FileStream(fileName, FileMode.Create, FileAccess.Write))
				Save(fs);
		}

		internal void Save(Stream stream)
		{
			PdfPage first = CurrentPage;
			// the file identifier, which the encryption key is made from
			byte[] fileID = Guid.NewGuid().ToByteArray();
			_security.Prepare(fileID);
			_objects.Clear();
			_sw = new StreamWriter(stream, _latin1);
			Write("%PDF-1.4\r\n%\u00e2\u00e3\u00cf\u00d3\r\n");

			// the fields take their fonts (and a push button its image)
			_acrofields.Resolve();

			// images, graphics states
			foreach (PdfImage img in _images)
				img.Write(this);
			foreach (PdfGraphicsState state in _graphicsStates)
			{
				if (state._used)
					state.Write(this);
			}

			// fonts, then the notes on the document's pages (their appearances name the fonts)
			foreach (PdfFont font in _fonts)
				font.Write(this);
			foreach (PdfAnnot annot in _annots)
			{
				annot._pageIndex = _pages.IndexOf(annot._page);
				annot._used = annot._pageIndex < 0;
			}
			foreach (PdfAnnot annot in _annots)
			{
				if (annot._pageIndex >= 0)
					annot.Write(this);
			}

			// the pages' content streams
			foreach (PdfPage page in _pages)
				page.WriteContent(this);

			// the form fields and the form, then the pages (which follow them)
			_firstPageID = _objects._lastID + 2;
			foreach (PdfAcrofield af in _acrofields)
				_firstPageID += af.GetObjectCount(this);
			_acrofields.Write();

			// pages, then the page tree that follows them
			int pagesID = _objects._lastID + _pages.Count + 1;
			foreach (PdfPage page in _pages)
				page.Write(this, pagesID);
			BeginObj("Page tree");
			BeginDict();
			AddDictEntry("Type", "/Pages");
			StringBuilder kids = new StringBuilder();
			foreach (PdfPage page in _pages)
				kids.Append(kids.Length > 0 ? " " : "").Append(FmtReference(page._objID));
			AddDictEntry("Kids", "[" + kids.ToString() + "]");
			AddDictEntry("Count", _pages.Count);
			EndDict();
			EndObj();

			// outlines
			_bookmarks.Write();

			// catalog
			int root = BeginObj("Catalog");
			BeginDict();
			AddDictEntry("Type", "/Catalog");
			AddDictEntry("Pages", FmtReference(pagesID));
			if (_bookmarks._valid.Count > 0)
			{
				AddDictEntry("Outlines", FmtReference(_bookmarks._objID));
				AddDictEntry("PageMode", "/UseOutlines");
			}
			if (_acrofields.Count > 0)
				AddDictEntry("AcroForm", FmtReference(_acrofields._objID));
			WriteCatalogEntries();
			EndDict();
			EndObj();

			// document information, encryption dictionary
			int info = _info.Write(this);
			int encrypt = _security.Write(this);

			// cross-reference table and trailer
			_sw.Flush();
			long xref = _sw.BaseStream.Position;
			Write("xref\r\n0 {0}\r\n", _objects.Count + 1);
			Write("0000000000 65535 f\r\n");
			foreach (PdfObject obj in _objects)
				Write("{0:D10} 00000 n\r\n", obj._offset);
			Write("trailer\r\n");
			BeginDict();
			AddDictEntry("Size", _objects.Count + 1);
			AddDictEntry("Root", FmtReference(root));
			if (info > 0)
				AddDictEntry("Info", FmtReference(info));
			if (encrypt > 0)
				AddDictEntry("Encrypt", FmtReference(encrypt));
			AddDictEntry("ID", "[" + FmtHex(fileID) + FmtHex(fileID) + "]");
			EndDict();
			Write("startxref\r\n{0}\r\n%%EOF\r\n", xref);
			_sw.Flush();
		}
	}

	/// <summary>
	/// The PDF document.
	/// </summary>
	internal partial class TorveRexDocument : TorveRexDocumentBase
	{
		internal TorveRexDocument()
		{
		}
	}

	/// <summary>
	/// A page of the document.
	/// </summary>
	internal class PdfPage
	{
		internal TorveRexDocumentBase _doc;
		internal int _objID;
		// the page's size in points, its content stream (and the object it is written as), the images it draws
		internal SizeF _size;
		internal StringBuilder _content = new StringBuilder();
		internal int _contentID;
		internal List<int> _images = new List<int>();

		internal PdfPage(TorveRexDocumentBase doc)
		{
			_doc = doc;
			_size = doc._pageRect.Size;
		}

		// writes the content stream, when something was drawn on the page
		internal void WriteContent(TorveRexDocumentBase doc)
		{
			_contentID = 0;
			if (_content.Length == 0)
				return;
			byte[] data = TorveRexDocumentBase.CompressData(Encoding.ASCII.GetBytes(_content.ToString()), doc.Compression);
			_contentID = doc.BeginObj("Contents");
			doc.BeginDict();
			if (doc.IsCompressed)
				doc.AddDictEntry("Filter", "/FlateDecode");
			doc.AddDictEntry("Length", doc.Security.GetStreamLength(data));
			doc.EndDict();
			doc.WriteStream(_contentID, data);
			doc.EndObj();
		}

		// writes the page object: media box, image and graphics state resources
		internal void Write(TorveRexDocumentBase doc, int parentID)
		{
			_objID = doc.BeginObj("Page");
			doc.BeginDict();
			doc.AddDictEntry("Type", "/Page");
			doc.AddDictEntry("Parent", doc.FmtReference(parentID));
			doc.AddDictEntry("MediaBox", string.Format("[0 0 {0} {1}]", doc.FmtDouble(_size.Width), doc.FmtDouble(_size.Height)));
			if (_contentID > 0)
				doc.AddDictEntry("Contents", doc.FmtReference(_contentID));
			// the notes with their popups (the first note of the page wrote its annotation array between them), the field widgets
			StringBuilder annots = new StringBuilder();
			foreach (PdfAnnot a in doc._annots)
			{
				if (a._page == this)
					annots.AppendFormat("{0} {1} ", doc.FmtReference(a._objID), doc.FmtReference(a._objID + (annots.Length == 0 ? 2 : 1)));
			}
			foreach (PdfAcrofield af in doc._acrofields)
			{
				if (af._page == this)
					annots.Append(doc.FmtReference(af._objID)).Append(' ');
			}
			doc.AppendPageAnnots(this, annots);
			if (annots.Length > 0)
				doc.AddDictEntry("Annots", "[" + annots.ToString().TrimEnd() + "]");
			doc.Write("/Resources << /ProcSet [/PDF /ImageC /ImageB] /XObject <<");
			// the images drawn on this page and those that no page draws (a push button's); by index, as the content names them
			for (int i = 0; i < doc._images.Count; i++)
			{
				if (doc._images[i]._objID != 0 && (_images.Contains(i) || !doc._pages.Exists(p => p._images.Contains(i))))
					doc.Write(" /I{0} {1} 0 R", i, doc._images[i]._objID);
			}
			doc.Write(" >> ");
			// the fonts written (the content selects them as /F<index>)
			StringBuilder fonts = new StringBuilder();
			for (int i = 0; i < doc._fonts.Count; i++)
			{
				if (doc._fonts[i]._used && doc._fonts[i]._objID > 0)
					fonts.AppendFormat(" /F{0} {1} 0 R", i, doc._fonts[i]._objID);
			}
			if (fonts.Length > 0)
				doc.Write("/Font <<" + fonts.ToString() + " >> ");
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
				if (bm.PageIndex >= 0 || bm._dest != null)
					_valid.Add(bm);
			}
			if (_valid.Count == 0)
				return;
			_valid.Sort();

			_objID = _doc.BeginObj("Outlines");
			_doc.BeginDict();
			_doc.AddDictEntry("Type", "/Outlines");
			// the top level: the first bookmark's level; the last one at that level closes the list
			int last = 0;
			for (int i = 0; i < _valid.Count; i++)
			{
				if (_valid[i]._level == _valid[0]._level)
					last = i;
			}
			_doc.AddDictEntry("First", _doc.FmtReference(_objID + 1));
			_doc.AddDictEntry("Last", _doc.FmtReference(_objID + 1 + last));
			_doc.AddDictEntry("Count", _valid.Count);
			_doc.EndDict();
			_doc.EndObj();
			foreach (PdfBookmark bm in _valid)
				bm.Write(_doc);
		}
	}
}
