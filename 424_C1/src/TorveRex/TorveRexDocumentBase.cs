// Written for this build from its callers (PdfImage, PdfImageCollection and PdfGraphicsState of 484_C1, PdfBookmark): the PDF document
// that these writer classes write through, keeping its objects in PdfObjectCollection (TorveRexTypes.cs). No part holds it.
// It numbers the objects, writes dictionaries, text strings and (deflated) streams, and saves the file with its page
// tree, outlines, catalog, cross-reference table and trailer. Only the members those callers use are here.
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
		internal PdfSecurity _security = new PdfSecurity();
		internal CompressionEnum _compression = CompressionEnum.Default;
		internal ImageQualityEnum _imageQuality = ImageQualityEnum.Default;
		internal bool _saveAllImagesAsJpeg;
		internal PdfAConformanceLevel _conformanceLevel = PdfAConformanceLevel.None;
		// media box of the pages, in points
		internal RectangleF _pageRect = new RectangleF(0, 0, 612, 792);

		// PDF files are written byte for byte: characters 0..255 map to the same byte
		static readonly Encoding _latin1 = Encoding.GetEncoding(28591);

		internal TorveRexDocumentBase()
		{
			_objects = new PdfObjectCollection(this);
			_images = new PdfImageCollection(this);
			_graphicsStates = new PdfGraphicsStateCollection(this);
			_bookmarks = new PdfBookmarkCollection(this);
		}

		internal List<PdfPage> Pages
		{
			get { return _pages; }
		}

		internal PdfSecurity Security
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
		}

		internal bool IsCompressed
		{
			get { return _compression != CompressionEnum.None; }
		}

		internal ImageQualityEnum ImageQuality
		{
			get { return _imageQuality; }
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
			Write("/{0} {1}\r\n", key, text ? FmtText(value) : value);
		}

		internal void AddDictEntry(string key, int value)
		{
			Write("/{0} {1}\r\n", key, value);
		}

		internal void Write(string text)
		{
			_sw.Write(text);
		}

		internal void Write(string format, params object[] args)
		{
			_sw.Write(string.Format(CultureInfo.InvariantCulture, format, args));
		}

		// stream data follows the dictionary; objID is the object it belongs to
		internal void WriteStream(int objID, byte[] data)
		{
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

		// ** compression

		// deflates data for /FlateDecode (zlib format: header, deflate data, Adler-32), or returns it as it is
		internal static byte[] CompressData(byte[] data, CompressionEnum compression)
		{
			if (compression == CompressionEnum.None)
				return data;
			MemoryStream ms = new MemoryStream();
			// deflate, default window; level hint: fastest, default or best
			ms.WriteByte(0x78);
			ms.WriteByte(compression == CompressionEnum.BestSpeed ? (byte)0x01 : compression == CompressionEnum.BestCompression ? (byte)0xDA : (byte)0x9C);
			C1.Zip.C1ZStreamWriter w = new C1.Zip.C1ZStreamWriter(ms);
			w.OwnsBaseStream = false;
			w.Write(data, 0, data.Length);
			w.Close();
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

		// ** saving

		internal void Save(Stream stream)
		{
			_objects.Clear();
			_sw = new StreamWriter(stream, _latin1);
			Write("%PDF-1.4\r\n%\u00e2\u00e3\u00cf\u00d3\r\n");

			// images, graphics states
			foreach (PdfImage img in _images)
				img.Write(this);
			foreach (PdfGraphicsState state in _graphicsStates)
			{
				if (state._used)
					state.Write(this);
			}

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
			EndDict();
			EndObj();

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
			EndDict();
			Write("startxref\r\n{0}\r\n%%EOF\r\n", xref);
			_sw.Flush();
		}
	}

	/// <summary>
	/// The PDF document.
	/// </summary>
	internal class TorveRexDocument : TorveRexDocumentBase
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

		internal PdfPage(TorveRexDocumentBase doc)
		{
			_doc = doc;
		}

		// writes the page object: media box, image and graphics state resources
		internal void Write(TorveRexDocumentBase doc, int parentID)
		{
			_objID = doc.BeginObj("Page");
			doc.BeginDict();
			doc.AddDictEntry("Type", "/Page");
			doc.AddDictEntry("Parent", doc.FmtReference(parentID));
			RectangleF rc = doc._pageRect;
			doc.AddDictEntry("MediaBox", string.Format("[{0} {1} {2} {3}]", doc.FmtDouble(rc.Left), doc.FmtDouble(rc.Top), doc.FmtDouble(rc.Right), doc.FmtDouble(rc.Bottom)));
			doc.Write("/Resources << /ProcSet [/PDF /ImageC /ImageB] /XObject <<");
			doc._images.Write();
			doc.Write(" >> ");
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

	// the document's security settings: with no encryption a stream is written at its own length
	internal class PdfSecurity
	{
		internal int GetStreamLength(byte[] data)
		{
			return data.Length;
		}
	}
}
