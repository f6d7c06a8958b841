/*
 * Represents one font in a generated PDF, either a standard font known only by name or a GDI font
 * measured through Win32 calls. The Font constructor selects a scaled copy of the font into a
 * bitmap device context and reads outline metrics and per-character widths. When the font permits
 * it, the constructor also reads the whole font file and hands it to a FontSubSet. Write later
 * emits PDF objects for used fonts: a Type1 dictionary for named fonts, or the subset's own output
 * when it is embedded. Otherwise it writes a font descriptor followed by a TrueType font, or for
 * Shift-JIS a CID font wrapped in a Type0 font.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Text;

namespace C1.TorveRex
{
	internal class PdfFont
	{
		/// <summary>
		/// Byte count written into otmSize and also passed as the buffer size to
		/// GetOutlineTextMetrics.
		/// </summary>
		const int OTMSIZE = 212;
		const int FIXED_PITCH = 1;
		const int SYMBOL_CHARSET = 2;
		const int FF_SWISS = 32;
		const int FF_MODERN = 48;
		const int FF_SCRIPT = 64;
		const int SHIFTJIS_CHARSET = 128;

		// Wrapper p/Windows API.
		[StructLayout(LayoutKind.Sequential)]
		internal class LOGFONT
		{
			internal const int LF_FACESIZE = 32;
			internal int lfHeight;
			internal int lfWidth;
			internal int lfEscapement;
			internal int lfOrientation;
			internal int lfWeight;
			internal byte lfItalic;
			internal byte lfUnderline;
			internal byte lfStrikeOut;
			internal byte lfCharSet;
			internal byte lfOutPrecision;
			internal byte lfClipPrecision;
			internal byte lfQuality;
			internal byte lfPitchAndFamily;
			[MarshalAs(UnmanagedType.LPStr)]
			internal string lfFaceName;
		}

		internal struct PANOSE
		{
			internal byte bFamilyType;
			internal byte bSerifStyle;
			internal byte bWeight;
			internal byte bProportion;
			internal byte bContrast;
			internal byte bStrokeVariation;
			internal byte bArmStyle;
			internal byte bLetterform;
			internal byte bMidline;
			internal byte bXHeight;			
		}

		internal struct TEXTMETRIC
		{
			internal int tmHeight;
			internal int tmAscent;
			internal int tmDescent;
			internal int tmInternalLeading;
			internal int tmExternalLeading;
			internal int tmAveCharWidth;
			internal int tmMaxCharWidth;
			internal int tmWeight;
			internal int tmOverhang;
			internal int tmDigitizedAspectX;
			internal int tmDigitizedAspectY; 
			internal byte tmFirschar;
			internal byte tmLaschar;
			internal byte tmDefaulchar;
			internal byte tmBreakChar;
			internal byte tmItalic;
			internal byte tmUnderlined;
			internal byte tmStruckOut;
			internal byte tmPitchAndFamily;  
			internal byte tmCharSet;
		}

		internal struct RECT
		{
			internal int left;
			internal int top;
			internal int right;
			internal int bottom;
		}

		/// <summary>
		/// Field order and types follow the native GDI structure because GetOutlineTextMetrics
		/// fills it in place by reference; reordering or retyping a field shifts every later value.
		/// </summary>
		internal struct OUTLINETEXTMETRIC
		{
			internal int otmSize;
			internal TEXTMETRIC otmTextMetrics; 
			internal byte otmFiller;
			internal PANOSE otmPanoseNumber;
			internal uint otmfsSelection;
			internal uint otmfsType;
			internal int otmsCharSlopeRise;
			internal int otmsCharSlopeRun;
			internal int otmItalicAngle;
			internal uint otmEMSquare;
			internal int otmAscent;
			internal int otmDescent;
			internal uint otmLineGap;
			internal uint otmsCapEmHeight;
			internal uint otmsXHeight;
			internal RECT otmrcFontBox; 
			internal int otmMacAscent;
			internal int otmMacDescent;
			internal uint otmMacLineGap;
			internal uint otmusMinimumPPEM;
			internal Point otmptSubscriptSize;
			internal Point otmptSubscriptOffset;
			internal Point otmptSuperscriptSize;
			internal Point otmptSuperscriptOffset;
			internal uint otmsStrikeoutSize;
			internal int otmsStrikeoutPosition;
			internal int otmsUnderscoreSize;
			internal int otmsUnderscorePosition;
			internal IntPtr otmpFamilyName;
			internal IntPtr otmpFaceName;
			internal IntPtr otmpStyleName;
			internal IntPtr otmpFullName;
		}

		/// <summary>
		/// Null marks a named standard font; Write and several properties branch on it.
		/// </summary>
		internal Font _font;
		internal bool _used;      // true if included in PDF
		internal bool _closed;
		internal int _objID;       // -1 if not written yet
		internal string _szBase;   // name of font with TrueType style suffix
		/// <summary>
		/// One entry per code from tmFirschar to tmLaschar, in thousandths of an em because of the
		/// scaled font built in the constructor.
		/// </summary>
		internal int[] _charWidths; // width array
		internal byte[] _fontData; // whole font data (uncompressed)
		internal FontSubSet _fss;  // font subset manager
		/// <summary>
		/// Filled only by the Font constructor; stays all zero for named fonts and when GDI returns
		/// no metrics, so the Is... properties then see zero bits.
		/// </summary>
		internal OUTLINETEXTMETRIC _tm;

		/// <summary>
		/// Shared 1x1 bitmap whose Graphics supplies a device context for the GDI metric calls.
		/// </summary>
		static Bitmap _bmp = new Bitmap(1, 1);
		/// <summary>
		/// Encodings for the Type0 font of a Shift-JIS font; Write picks index 1 or 3 by pitch and
		/// adds 1 for vertical fonts, so index 0 is never chosen there.
		/// </summary>
		static string[] _jfFontEncoding = new string[] 	
		{ "/WinAnsiEncoding", 
		  "/90ms-RKSJ-H", "/90ms-RKSJ-V", 
		  "/90msp-RKSJ-H", "/90msp-RKSJ-V" };

		[DllImport("GDI32.DLL")]
		static extern int GetOutlineTextMetrics(IntPtr hDC, int cbData, ref OUTLINETEXTMETRIC tm);
		[DllImport("GDI32.DLL")]
		static extern IntPtr SelectObject(IntPtr hDC, IntPtr obj);
		[DllImport("GDI32.DLL")]
		static extern int DeleteObject(IntPtr obj);
		[DllImport("GDI32.DLL")]
		static extern int GetFontData(IntPtr hDC, int dwTable, int dwOffset, byte[] buffer, int cbData);
		[DllImport("GDI32.DLL")]
		static extern bool GetCharWidth32(IntPtr hDC, int firstChar, int lastChar, int[] charWidths);
		[DllImport("GDI32.DLL")]
		static extern bool GetTextExtentPoint32(IntPtr hDC, string lpszStr, int cchString, ref Size lpSize);

		// Create fake font.
		internal PdfFont(string faceName)
		{
			// No GDI font is kept, so Write treats this instance as a standard Type1 font.
			_szBase = faceName;
			_used = false;
			_closed = false;
		}

		// Create real font.
		internal PdfFont(Font font)
		{
			_font = font;
			_used = false;
			_closed = false;
			_szBase = GetBaseFontName();

			// Get font data using GDI interop.
			using (Graphics g = Graphics.FromImage(_bmp))
			{
				// Example: at 96 dpi s is 750 points, an em of 750 × 96 / 72 = 1000 pixels, so
				// every GDI metric and width below comes out in the PDF's thousandths of an em.
				float s = 72000f / g.DpiX; // Convert to PDF internal units.
				Font font2 = new Font(
					font.Name, s, font.Style, GraphicsUnit.Point,
					(byte)font.GdiCharSet, font.GdiVerticalFont);
				// The scaled font is selected into the bitmap's device context; the previous
				// object is saved so it can be restored before the font handle is deleted.
				IntPtr hdc = g.GetHdc();
				IntPtr hfont = font2.ToHfont();
				IntPtr save = SelectObject(hdc, hfont);
				_tm.otmSize = OTMSIZE;
				// otmSize must be set before the call; a zero return leaves _charWidths null and
				// _tm zero.
				if (GetOutlineTextMetrics(hdc, OTMSIZE, ref _tm) != 0)
				{
					TEXTMETRIC tm = _tm.otmTextMetrics;
					// Example: first 32 and last 255 give 224 widths.
					_charWidths = new int[tm.tmLaschar - tm.tmFirschar + 1];
					if (Environment.OSVersion.Platform >= PlatformID.Win32NT)
					{
						// Windows NT
						GetCharWidth32(hdc, tm.tmFirschar, tm.tmLaschar, _charWidths);
					}
					else
					{
						// Windows 9x
						Size size = Size.Empty;
						// Without GetCharWidth32, each code is measured as a one-character string
						// and its extent width is taken.
						StringBuilder sb = new StringBuilder();
						for (int i = 0; i < _charWidths.Length; i++)
						{
							sb.Length = 0;
							sb.Append((char)(tm.tmFirschar + i));
							GetTextExtentPoint32(hdc, sb.ToString(), 1, ref size);
							_charWidths[i] = size.Width;
						}
					}
				}

				// Only when bit 0 of otmfsType is clear is the font file read and a subset manager
				// created; otherwise _fss stays null and IsEmbedAllowed is false.
				bool embedable = (_tm.otmfsType & 1) == 0; // just checking the first bit seems enough 
				if (embedable)
				{
					// Table 0 requests the whole font file; the first call with no buffer returns
					// its size, the second copies it.
					int size = GetFontData(hdc, 0, 0, null, 0);
					if (size > 0)
					{
						_fontData = new byte[size];
						GetFontData(hdc, 0, 0, _fontData, size);
						_fss = new FontSubSet(this);
						// A subset manager that flags itself invalid is dropped, leaving the font
						// unembeddable.
						if (_fss._invalid)
						{
							_fss = null;
						}
					}
				}

				// Cleanup.
				SelectObject(hdc, save);
				// The old object is restored first so the font handle is deleted while not
				// selected in the context.
				DeleteObject(hfont);
				g.ReleaseHdc(hdc);
				font2.Dispose();
			}
		}

		// Add definition to PDF document.
		internal void Write(TorveRexDocumentBase doc)
		{
			// Fonts never marked used emit nothing and keep their _objID.
			if (!_used) return;
			// The position in the document's font list gives the /F resource name.
			int fontID = doc._fonts.IndexOf(this);

			// Write fake font def.
			if (_font == null)
			{
				_objID = doc.BeginObj("Font object");
				doc.BeginDict();
				doc.AddDictEntry("Type", "/Font");
				doc.AddDictEntry("Subtype", "/Type1");
				doc.AddDictEntry("Name", string.Format("/F{0}", fontID));
				doc.AddDictEntry("BaseFont", _szBase);
				if (fontID == 12 || fontID == 13) // Symbol or ZapfDigbats 
				{
					// According to page 326, pdf reference book, the Flags field must be set
					// to exclude the external font, and Encoding field must be omitted 
					doc.AddDictEntry("Flags", "4");
				}
				else
				{
					doc.AddDictEntry("Encoding", "/WinAnsiEncoding");
				}
				// the standard font's widths (Adobe's metrics), set by the document
				if (_charWidths != null)
				{
					doc.AddDictEntry("FirstChar", 32);
					doc.AddDictEntry("LastChar", 255);
					doc.AddDictEntry("Widths", GetCharWidths(false));
				}
				doc.EndDict();
				doc.EndObj();
				return;
			}

			// Write font definition if font is embedable
			if (_fss != null && _fss._embedded)
			{
				// When the subset writes the font itself, no descriptor or TrueType dictionary
				// follows; a false return falls through to the unembedded path.
				if (_fss.Write(doc))
				{
					// Font in stream, we are done with this.
					return;
				}
			}

			// Write font descriptor.
			int fontdesc = doc.BeginObj("FontDescriptor");
			doc.BeginDict();
			doc.AddDictEntry("Type", "/FontDescriptor");
			// Descriptor values come from the outline metrics in thousandths of an em; its object
			// number is referenced by the font dictionaries written next.
			doc.AddDictEntry("FontName", GetBaseFontName());
			doc.AddDictEntry("Flags", GetFlags());
			doc.AddDictEntry("FontBBox", GetFontBox());
			doc.AddDictEntry("MissingWidth", _tm.otmTextMetrics.tmAveCharWidth);
			doc.AddDictEntry("StemV", (_font.Bold) ? 144 : 72);
			doc.AddDictEntry("StemH", (_font.Bold) ? 144 : 72);
			// otmItalicAngle is in tenths of a degree, so -120 becomes -12; non-italic fonts write
			// 0 whatever the metric holds.
			doc.AddDictEntry("ItalicAngle", (_font.Italic) ? _tm.otmItalicAngle / 10 : 0);
			doc.AddDictEntry("CapHeight", (int)_tm.otmsCapEmHeight);
			doc.AddDictEntry("XHeight", (int)_tm.otmsXHeight);
			doc.AddDictEntry("Ascent", _tm.otmAscent);
			doc.AddDictEntry("Descent", _tm.otmDescent);
			doc.AddDictEntry("Leading", _tm.otmTextMetrics.tmExternalLeading);
			doc.AddDictEntry("MaxWidth", _tm.otmTextMetrics.tmMaxCharWidth);
			doc.AddDictEntry("AvgWidth", _tm.otmTextMetrics.tmAveCharWidth);
			if (_font.GdiCharSet == SHIFTJIS_CHARSET)
			{
				doc.Write("/Style ");
				doc.BeginDict();
				// Builds a 12-byte hex string: the two leading bytes, three PANOSE values, one
				// proportion byte (00 when bProportion is 9, else 01) and six zero bytes.
				StringBuilder sb = new StringBuilder("<0801");
				sb.Append(_tm.otmPanoseNumber.bFamilyType.ToString("X2"));
				sb.Append(_tm.otmPanoseNumber.bSerifStyle.ToString("X2"));
				sb.Append(_tm.otmPanoseNumber.bWeight.ToString("X2"));
				sb.Append((_tm.otmPanoseNumber.bProportion == 9) ? "00" : "01");
				sb.Append("000000000000>");
				doc.AddDictEntry("Panose", sb.ToString());
				doc.EndDict();
			}
			doc.EndDict();
			doc.EndObj();

			// Write font structure.
			int first = _tm.otmTextMetrics.tmFirschar;
			int last = _tm.otmTextMetrics.tmLaschar;
			if (IsFixedPitch)
			{
				// Not really correct, but better than using actual last char.
				last = first;
			}

			// Japan charset ?
			if (_font.GdiCharSet == SHIFTJIS_CHARSET)
			{
				// write Font description 
				int iFont = doc.BeginObj("Font " + _szBase);
				// Descendant CIDFontType2 dictionary; its object number becomes the single element
				// of the Type0 font's DescendantFonts array.
				doc.BeginDict();
				doc.AddDictEntry("Type", "/Font");
				doc.AddDictEntry("Subtype", "/CIDFontType2");
				doc.AddDictEntry("BaseFont", _szBase);
				doc.AddDictEntry("WinCharSet", 128);
				doc.AddDictEntry("FontDescriptor", string.Format("{0} 0 R", fontdesc));
				// Adobe version information
				doc.Write("/CIDSystemInfo ");
				doc.BeginDict();
				doc.AddDictEntry("Registry", "(Adobe)");
				doc.AddDictEntry("Ordering", "(Japan1)");
				doc.AddDictEntry("Supplement", 2);
				doc.EndDict();
				// get the right default width (otmrcFontBox.left + otmrcFontBox.right)
				doc.AddDictEntry("DW", _tm.otmrcFontBox.left + _tm.otmrcFontBox.right);
				doc.AddDictEntry("W", GetCharWidths32());
				doc.EndDict();
				doc.EndObj();

				// write CID keyed composite ID Font
				int iFont_2 = (IsFixedPitch) ? 1 : 3;
				if (_font.GdiVerticalFont)
				{
					iFont_2++; // vertical font is right element next to horizontal font.
				}
				// _objID records the Type0 font, not the descendant CID font.
				_objID = doc.BeginObj("Font " + _szBase + "_2");
				doc.BeginDict();
				doc.AddDictEntry("Type", "/Font");
				doc.AddDictEntry("Subtype", "/Type0");
				doc.AddDictEntry("BaseFont", _szBase);
				doc.AddDictEntry("DescendantFonts", string.Format("[{0}]", doc.FmtReference(iFont)));
				doc.AddDictEntry("Encoding", _jfFontEncoding[iFont_2]);
				doc.EndDict();
				doc.EndObj();
				return;
			}

			// Write base font description.
			_objID = doc.BeginObj("Font " + _szBase);
			doc.BeginDict();
			doc.AddDictEntry("Type", "/Font");
			doc.AddDictEntry("Subtype", "/TrueType");
			doc.AddDictEntry("BaseFont", _szBase);
			// A font named Symbol gets no Encoding entry.
			if (_font.Name != "Symbol") // except Symbol charset
			{
				doc.AddDictEntry("Encoding", "/WinAnsiEncoding");
			}
			doc.AddDictEntry("FontDescriptor", doc.FmtReference(fontdesc));
			doc.AddDictEntry("FirstChar", first);
			doc.AddDictEntry("LastChar", last);
			// Widths holds a single value when first equals last, which the fixed-pitch rule above
			// forces.
			doc.AddDictEntry("Widths", GetCharWidths(first == last));
			doc.EndDict();
			doc.EndObj();
		}

		/// <summary>
		/// Builds a PDF name body from the string's Encoding.Default bytes: ASCII letters and
		/// digits pass through and every other byte becomes #XX. For example "MS Gothic" gives
		/// "MS#20Gothic", and a multibyte character becomes several escapes.
		/// </summary>
		static string EncodeDBCS(string s)
		{
			StringBuilder sb = new StringBuilder();
			byte[] data = Encoding.Default.GetBytes(s);
			for (int i = 0; i < data.Length; i++)
			{
				byte b = data[i];
				if ((b >= '0' && b <= '9') ||
					(b >= 'a' && b <= 'z') ||
					(b >= 'A' && b <= 'Z'))
				{
					sb.Append((char)b);
				}
				else
				{
					sb.AppendFormat("#{0:X2}", (int)b);
				}
			}
			return sb.ToString();
		}

		// Get base font name w/out PDF delimiters.
		internal string GetBaseFontName()
		{
			// Example: bold "Times New Roman" gives "/Times#20New#20Roman,Bold". Reads _font, so
			// it needs a real font.
			StringBuilder sb = new StringBuilder("/");
			sb.Append(EncodeDBCS(_font.Name)); // no Acrobat encoding for '-' '+' etc.
			if (_font.Bold && _font.Italic) sb.Append(",BoldItalic");
			else if (_font.Bold) sb.Append(",Bold");
			else if (_font.Italic) sb.Append(",Italic");
			return sb.ToString();
		}

		internal int GetFlags()
		{
			// Exactly one of 4 (symbolic) and 32 (nonsymbolic) is always set. Example: a regular
			// proportional FF_SWISS font with a non-symbol charset yields 32; an italic
			// proportional serif font yields 2 + 32 + 64 = 98.
			int flags = 0;
			if (IsFixedPitch)
			{
				// mark as fixed pitch
				flags |= 1;
			}
			if (!IsSansSerif)
			{
				// mark as serif font
				flags |= 2;
			}
			if (IsSymbol)
			{
				// mark as symbolic
				flags |= 4;
			}
			if (IsScript)
			{
				// mark as script (cursive)
				flags |= 8;
			}
			if (!IsSymbol) 
			{
				// mark as not symbolic
				flags |= 32;
			}
            if (_font.Italic) 
			{
				// mark as italic
				flags |= 64;
			}
			return flags;
		}

		// Compute font box from font metrics.
		internal string GetFontBox()
		{
			// Corners are sorted so the array lists lower-left then upper-right whatever the
			// rectangle's orientation; for example left -100, top 900, right 1000, bottom -200
			// gives [-100 -200 1000 900].
			int x1 = _tm.otmrcFontBox.left;
			int x2 = _tm.otmrcFontBox.right;
			int y1 = _tm.otmrcFontBox.top;
			int y2 = _tm.otmrcFontBox.bottom;
			return string.Format("[{0} {1} {2} {3}]",
				Math.Min(x1, x2), Math.Min(y1, y2),
				Math.Max(x1, x2), Math.Max(y1, y2));
		}

		// Get index (0-16) of equivalent built-in font.
		internal int GetBuiltInIndex()
		{
			// Starts at 8 for serif, then sans gives 4, fixed pitch 0 and symbol 12, with later
			// tests winning; non-symbol fonts add 1 for bold, 2 for bold italic and 3 for italic.
			// Example: bold italic sans gives 6, and a bold fixed-pitch font gives 1. Results
			// range from 0 to 12.
			int index = 8;
			if (IsSansSerif) index = 4;
			if (IsFixedPitch) index = 0; 
			if (IsSymbol) index = 12;
			if (!IsSymbol)
			{
				if (_font.Bold)
				{
					index += (_font.Italic) ? 2 : 1;
				}
				else
				{
					index += (_font.Italic) ? 3 : 0;
				}
			}
			return index;
		}

		internal int GdiCharSet
		{
			get 
			{
				// Takes the larger of the charset GDI reports and the one the Font asked for.
				int cs = _tm.otmTextMetrics.tmCharSet;
				if (_font != null && _font.GdiCharSet > cs)
				{
					cs = _font.GdiCharSet;
				}
				return cs;
			}
		}

		internal bool IsSymbol 
		{
			get { return _tm.otmTextMetrics.tmCharSet == SYMBOL_CHARSET; }
		}

		internal bool IsFixedPitch
		{
			// GDI sets this bit for variable-pitch fonts, so a clear bit means fixed pitch.
			get { return (_tm.otmTextMetrics.tmPitchAndFamily & FIXED_PITCH) != FIXED_PITCH; }
		}

		internal bool IsScript
		{
			get { return (_tm.otmTextMetrics.tmPitchAndFamily & FF_SCRIPT) == FF_SCRIPT; }
		}

		internal bool IsSansSerif
		{
			// FF_MODERN (48) contains this bit too, so modern-family fonts also count as sans
			// serif.
			get { return (_tm.otmTextMetrics.tmPitchAndFamily & FF_SWISS) == FF_SWISS; }
		}

		internal bool IsEmbedAllowed
		{
			get { return (_fss != null); }
		}

		internal bool IsEmbedded
		{
			get { return (_fss != null && _fss._embedded); }
			set { if (_fss != null) _fss._embedded = value; }
		}

		internal bool NeedBoldEmulation
		{
			get
			{
				// True only for an embedded subset whose font file is not bold while the requested
				// Font is bold.
				return
					_font != null && 
					_font.Bold &&
					_fss != null &&
					_fss._embedded &&
					!_fss.IsBold;
			}
		}

		internal bool NeedItalicEmulation
		{
			get
			{
				return
					_font != null && 
					_font.Italic &&
					_fss != null &&
					_fss._embedded &&
					!_fss.IsItalic;
			}
		}

		internal bool Matches(Font font)
		{
			// Size is not compared, so one instance serves every size of a face and style; a
			// closed instance never matches.
			return 
				_font != null && !_closed &&
				font.Name == _font.Name &&
				font.Bold == _font.Bold &&
				font.Italic == _font.Italic;
		}

		internal string GetCharWidths(bool singleChar)
		{
			if (_charWidths == null)
			{
				return null;
			}
			StringBuilder sb = new StringBuilder();
			int n = (singleChar) ? 1 : _charWidths.Length;
			sb.Append("[");
			for (int i = 0; i < n; i++)
			{
				sb.AppendFormat("{0} ", _charWidths[i]);
				// A line break after every 20th width (indexes 19, 39, and so on) keeps the array
				// lines short.
				if ((i % 20) == 19)
				{
					sb.Append("\r\n\t");
				}
			}
			sb.Append("]");
			return sb.ToString();
		}

		internal byte[] GetBytes(string text, bool embed)
		{
			if (_fss != null)
			{
				// Once a subset manager exists, byte encoding is delegated to it. Otherwise system
				// ANSI bytes are returned (a standard font's WinAnsi bytes: code page 1252).
				return _fss.GetBytes(text, embed);
			}
			return (_font == null ? Encoding.GetEncoding(1252) : Encoding.Default).GetBytes(text);
		}

		internal string GetCharWidths32()
		{
			if (_charWidths == null)
			{
				return null;
			}
			StringBuilder sb = new StringBuilder();
			int n = _charWidths.Length;
			sb.Append("[");
			// Output follows the PDF W array form: a start CID followed by a bracketed list of
			// widths, or a first CID, last CID and one width.
			if (IsFixedPitch)
			{
				// keep width of the default encoding char
				sb.Append("231 389 500 631 631 500");
			}
			else if (n > 194)
			{
				// The first run starts at CID tmFirschar - 29 (3 when the first code is 32) and
				// takes 94 widths from indexes 2 to 95.
				sb.AppendFormat("{0} [", _tm.otmTextMetrics.tmFirschar - 29);
				for (int i = 0; i < 94; i++)
				{
					sb.AppendFormat("{0} ", _charWidths[i + 2]); // skip CID1-2
					if ((i % 20) == 19)
					{
						sb.Append("\r\n\t");
					}
				}
				sb.Append("]\r\n\t326 [");
				// The second run starts at CID 326 and takes 64 widths from indexes 130 to 193,
				// with the loop bound reusing FF_SCRIPT's value of 64; the n > 194 test keeps
				// index 193 in range.
				for (int i = 0; i < FF_SCRIPT; i++)
				{
					sb.AppendFormat("{0} ", _charWidths[i + 130]); // skip CID95-128 and 163-221
					if ((i % 20) == 19)
					{
						sb.Append("\r\n\t");
					}
				}
				// The closing triple gives CID 631 alone a width of 414.
				sb.Append("] 631 631 414");
			}
			else
			{
				for (int i = 0; i < n; i++)
				{
					sb.AppendFormat("{0} ", _charWidths[i]);
					if ((i % 20) == 19)
					{
						sb.Append("\r\n\t");
					}
				}
			}
			sb.Append("]");
			return sb.ToString();
		}
	}
}
