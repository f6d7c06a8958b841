// Written for this build from its callers (PdfFont of 108_C1: new FontSubSet(this), _invalid, _embedded, Write(doc),
// GetBytes(text, embed), IsBold, IsItalic): the font subset manager no part holds. It reads the TrueType font bytes of a
// PdfFont (its tables head, hhea, maxp, hmtx, loca, glyf, cmap, OS/2, post), records the glyphs the text uses and
// writes the font as a Type0 / CIDFontType2 font whose /FontFile2 holds only those glyphs (glyph ids kept, the others
// emptied). Where GDI is missing (Mono off Windows) it also gives PdfFont the metrics GDI would, from the same tables
// (those of a CFF OpenType face too, whose outlines it does not read: the document writes its equivalent standard font).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Text;

namespace C1.TorveRex
{
	internal class FontSubSet
	{
		internal bool _invalid;
		// CFF outlines (an OpenType .otf face), not read: its tables give the metrics only
		internal bool _cff;
		internal bool _embedded = true;
		// the text is shown by glyph ids even when the font isn't embedded (form fields)
		internal bool _dbcs;

		PdfFont _pdfFont;
		byte[] _data;
		Dictionary<string, int[]> _tables = new Dictionary<string, int[]>(); // tag -> offset, length
		int _unitsPerEm, _numGlyphs, _numberOfHMetrics, _macStyle;
		bool _locaLong;
		Dictionary<char, int> _cmap = new Dictionary<char, int>();
		// glyphs used (id -> a character that maps to it)
		SortedDictionary<int, char> _used = new SortedDictionary<int, char>();

		internal FontSubSet(PdfFont font)
		{
			_pdfFont = font;
			_data = font._fontData;
			try
			{
				int n = U16(4);
				for (int i = 0; i < n; i++)
				{
					int rec = 12 + 16 * i;
					_tables[Encoding.ASCII.GetString(_data, rec, 4)] = new int[] { (int)U32(rec + 8), (int)U32(rec + 12) };
				}
				int head = _tables["head"][0];
				_unitsPerEm = U16(head + 18);
				_macStyle = U16(head + 44);
				_locaLong = U16(head + 50) != 0;
				_numGlyphs = U16(_tables["maxp"][0] + 4);
				_numberOfHMetrics = U16(_tables["hhea"][0] + 34);
				bool cmap = ReadCMap();
				_cff = cmap && _tables.ContainsKey("CFF ");
				_invalid = !cmap || !_tables.ContainsKey("glyf") || !_tables.ContainsKey("loca");
			}
			catch (Exception)
			{
				// no TrueType data (or a font collection): the document writes the equivalent standard font
				_invalid = true;
			}
		}

		internal bool IsBold
		{
			get { return (_macStyle & 1) != 0; }
		}

		internal bool IsItalic
		{
			get { return (_macStyle & 2) != 0; }
		}

		// the Unicode (3,1) or symbol (3,0) format 4 subtable
		bool ReadCMap()
		{
			int cmap = _tables["cmap"][0];
			int sub = -1;
			for (int i = 0, n = U16(cmap + 2); i < n; i++)
			{
				int rec = cmap + 4 + 8 * i;
				if (U16(rec) == 3 && (U16(rec + 2) == 1 || sub < 0) && U16(cmap + (int)U32(rec + 4)) == 4)
					sub = cmap + (int)U32(rec + 4);
			}
			if (sub < 0)
				return false;
			int segs = U16(sub + 6) / 2;
			int ends = sub + 14, starts = ends + 2 * segs + 2, deltas = starts + 2 * segs, ranges = deltas + 2 * segs;
			for (int s = 0; s < segs; s++)
			{
				int end = U16(ends + 2 * s), start = U16(starts + 2 * s), delta = U16(deltas + 2 * s), range = U16(ranges + 2 * s);
				for (int c = start; c <= end && c != 0xFFFF; c++)
				{
					int g;
					if (range == 0)
						g = (c + delta) & 0xFFFF;
					else
					{
						g = U16(ranges + 2 * s + range + 2 * (c - start));
						if (g != 0)
							g = (g + delta) & 0xFFFF;
					}
					if (g != 0)
						_cmap[(char)c] = g;
				}
			}
			return true;
		}

		// text to the bytes a content stream shows: two-byte glyph ids when embedded (the glyphs are recorded for the
		// subset), else the ANSI bytes of the WinAnsi TrueType font
		internal byte[] GetBytes(string text, bool embed)
		{
			if (!embed && !_dbcs)
				return Encoding.GetEncoding(1252).GetBytes(text);
			byte[] bytes = new byte[2 * text.Length];
			for (int i = 0; i < text.Length; i++)
			{
				int g;
				_cmap.TryGetValue(text[i], out g);
				if (!_used.ContainsKey(g))
					_used[g] = text[i];
				bytes[2 * i] = (byte)(g >> 8);
				bytes[2 * i + 1] = (byte)g;
			}
			return bytes;
		}

		// widths: the widths the caller asks for the characters (none: the font's, the only case the callers have)
		internal byte[] GetBytes(string text, int[] widths, bool embed)
		{
			return GetBytes(text, embed);
		}

		// advance width of a glyph, in 1/1000 em
		int Width(int glyph)
		{
			int hmtx = _tables["hmtx"][0];
			return U16(hmtx + 4 * Math.Min(glyph, _numberOfHMetrics - 1)) * 1000 / _unitsPerEm;
		}

		int Em(int value)
		{
			return value * 1000 / _unitsPerEm;
		}

		// writes the font file, its descriptor, the CID font, its ToUnicode map and the Type0 font (PdfFont._objID)
		internal bool Write(TorveRexDocumentBase doc)
		{
			if (_invalid)
				return false;
			byte[] subset = GetSubset();
			byte[] data = TorveRexDocumentBase.CompressData(subset, doc.Compression);
			string name = GetTag() + "+" + _pdfFont._szBase.TrimStart('/');

			int file = doc.BeginObj("FontFile2");
			doc.BeginDict();
			doc.AddDictEntry("Length", data.Length);
			doc.AddDictEntry("Length1", subset.Length);
			if (doc.IsCompressed)
				doc.AddDictEntry("Filter", "/FlateDecode");
			doc.EndDict();
			doc.WriteStream(file, data);
			doc.EndObj();

			int head = _tables["head"][0], hhea = _tables["hhea"][0];
			int desc = doc.BeginObj("FontDescriptor");
			doc.BeginDict();
			doc.AddDictEntry("Type", "/FontDescriptor");
			doc.AddDictEntry("FontName", "/" + name);
			doc.AddDictEntry("Flags", _pdfFont.GetFlags());
			doc.AddDictEntry("FontBBox", string.Format("[{0} {1} {2} {3}]", Em(S16(head + 36)), Em(S16(head + 38)), Em(S16(head + 40)), Em(S16(head + 42))));
			doc.AddDictEntry("ItalicAngle", (int)(S16(_tables["post"][0] + 4)));
			doc.AddDictEntry("Ascent", Em(S16(hhea + 4)));
			doc.AddDictEntry("Descent", Em(S16(hhea + 6)));
			doc.AddDictEntry("CapHeight", Em(S16(hhea + 4)));
			doc.AddDictEntry("StemV", IsBold ? 144 : 72);
			doc.AddDictEntry("FontFile2", doc.FmtReference(file));
			doc.EndDict();
			doc.EndObj();

			StringBuilder w = new StringBuilder("[");
			foreach (int g in _used.Keys)
				w.AppendFormat("{0} [{1}] ", g, Width(g));
			int cid = doc.BeginObj("CIDFont");
			doc.BeginDict();
			doc.AddDictEntry("Type", "/Font");
			doc.AddDictEntry("Subtype", "/CIDFontType2");
			doc.AddDictEntry("BaseFont", "/" + name);
			doc.AddDictEntry("CIDSystemInfo", "<< /Registry (Adobe) /Ordering (Identity) /Supplement 0 >>");
			doc.AddDictEntry("FontDescriptor", doc.FmtReference(desc));
			doc.AddDictEntry("DW", Width(0));
			doc.AddDictEntry("W", w.Append("]").ToString());
			doc.AddDictEntry("CIDToGIDMap", "/Identity");
			doc.EndDict();
			doc.EndObj();

			StringBuilder map = new StringBuilder("/CIDInit /ProcSet findresource begin 12 dict begin begincmap\r\n");
			map.Append("/CIDSystemInfo << /Registry (Adobe) /Ordering (UCS) /Supplement 0 >> def\r\n/CMapName /Adobe-Identity-UCS def /CMapType 2 def\r\n");
			map.Append("1 begincodespacerange\r\n<0000> <FFFF>\r\nendcodespacerange\r\n");
			map.AppendFormat("{0} beginbfchar\r\n", _used.Count);
			foreach (KeyValuePair<int, char> u in _used)
				map.AppendFormat("<{0:X4}> <{1:X4}>\r\n", u.Key, (int)u.Value);
			map.Append("endbfchar\r\nendcmap CMapName currentdict /CMap defineresource pop end end\r\n");
			byte[] mapData = TorveRexDocumentBase.CompressData(Encoding.ASCII.GetBytes(map.ToString()), doc.Compression);
			int toUnicode = doc.BeginObj("ToUnicode");
			doc.BeginDict();
			doc.AddDictEntry("Length", mapData.Length);
			if (doc.IsCompressed)
				doc.AddDictEntry("Filter", "/FlateDecode");
			doc.EndDict();
			doc.WriteStream(toUnicode, mapData);
			doc.EndObj();

			_pdfFont._objID = doc.BeginObj("Font " + name);
			doc.BeginDict();
			doc.AddDictEntry("Type", "/Font");
			doc.AddDictEntry("Subtype", "/Type0");
			doc.AddDictEntry("BaseFont", "/" + name);
			doc.AddDictEntry("Encoding", "/Identity-H");
			doc.AddDictEntry("DescendantFonts", "[" + doc.FmtReference(cid) + "]");
			doc.AddDictEntry("ToUnicode", doc.FmtReference(toUnicode));
			doc.EndDict();
			doc.EndObj();
			return true;
		}

		// six capital letters naming the subset, from the glyphs it holds
		string GetTag()
		{
			int h = 17;
			foreach (int g in _used.Keys)
				h = h * 31 + g;
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < 6; i++, h /= 26)
				sb.Append((char)('A' + (h & 0x7FFFFFFF) % 26));
			return sb.ToString();
		}

		// the font file with the glyphs used (and the components of composite ones); the other glyphs are emptied
		byte[] GetSubset()
		{
			int loca = _tables["loca"][0], glyf = _tables["glyf"][0];
			// glyph 0 (.notdef) always stays
			Queue<int> todo = new Queue<int>(_used.Keys);
			todo.Enqueue(0);
			SortedDictionary<int, bool> keep = new SortedDictionary<int, bool>();
			while (todo.Count > 0)
			{
				int g = todo.Dequeue();
				if (g >= _numGlyphs || keep.ContainsKey(g))
					continue;
				keep[g] = true;
				int start = GlyphOffset(loca, g);
				if (GlyphOffset(loca, g + 1) > start && S16(glyf + start) < 0)
				{
					// composite: flags, glyph index, then arguments and transform by flags
					int p = glyf + start + 10, flags;
					do
					{
						flags = U16(p);
						todo.Enqueue(U16(p + 2));
						p += 4 + ((flags & 1) != 0 ? 4 : 2) + ((flags & 8) != 0 ? 2 : (flags & 0x40) != 0 ? 4 : (flags & 0x80) != 0 ? 8 : 0);
					}
					while ((flags & 0x20) != 0);
				}
			}
			MemoryStream newGlyf = new MemoryStream();
			byte[] newLoca = new byte[4 * (_numGlyphs + 1)];
			for (int g = 0; g < _numGlyphs; g++)
			{
				if (keep.ContainsKey(g))
				{
					int start = GlyphOffset(loca, g), end = GlyphOffset(loca, g + 1);
					newGlyf.Write(_data, glyf + start, end - start);
					while (newGlyf.Length % 4 != 0)
						newGlyf.WriteByte(0);
				}
				Put32(newLoca, 4 * (g + 1), (uint)newGlyf.Length);
			}
			byte[] newHead = Slice("head");
			Put32(newHead, 8, 0);
			newHead[50] = 0;
			newHead[51] = 1; // long loca offsets

			string[] tags = { "cvt ", "fpgm", "glyf", "head", "hhea", "hmtx", "loca", "maxp", "prep" };
			List<string> names = new List<string>();
			List<byte[]> datas = new List<byte[]>();
			foreach (string tag in tags)
			{
				byte[] t = tag == "glyf" ? newGlyf.ToArray() : tag == "loca" ? newLoca : tag == "head" ? newHead : _tables.ContainsKey(tag) ? Slice(tag) : null;
				if (t == null)
					continue;
				names.Add(tag);
				datas.Add(t);
			}
			int count = names.Count, pow = 1, log = 0;
			while (pow * 2 <= count) { pow *= 2; log++; }
			MemoryStream ms = new MemoryStream();
			byte[] dir = new byte[12 + 16 * count];
			Put32(dir, 0, 0x00010000);
			Put16(dir, 4, count);
			Put16(dir, 6, pow * 16);
			Put16(dir, 8, log);
			Put16(dir, 10, count * 16 - pow * 16);
			int offset = dir.Length;
			for (int i = 0; i < count; i++)
			{
				Encoding.ASCII.GetBytes(names[i], 0, 4, dir, 12 + 16 * i);
				Put32(dir, 12 + 16 * i + 4, CheckSum(datas[i]));
				Put32(dir, 12 + 16 * i + 8, (uint)offset);
				Put32(dir, 12 + 16 * i + 12, (uint)datas[i].Length);
				offset += (datas[i].Length + 3) & ~3;
			}
			ms.Write(dir, 0, dir.Length);
			foreach (byte[] t in datas)
			{
				ms.Write(t, 0, t.Length);
				for (int pad = t.Length; pad % 4 != 0; pad++)
					ms.WriteByte(0);
			}
			byte[] font = ms.ToArray();
			// head.checkSumAdjustment makes the whole file sum to 0xB1B0AFBA
			int headAt = (int)ReadU32(dir, 12 + 16 * names.IndexOf("head") + 8);
			Put32(font, headAt + 8, unchecked(0xB1B0AFBA - CheckSum(font)));
			return font;
		}

		int GlyphOffset(int loca, int g)
		{
			return _locaLong ? (int)U32(loca + 4 * g) : 2 * U16(loca + 2 * g);
		}

		byte[] Slice(string tag)
		{
			int[] t = _tables[tag];
			byte[] b = new byte[t[1]];
			Array.Copy(_data, t[0], b, 0, t[1]);
			return b;
		}

		static uint CheckSum(byte[] b)
		{
			uint sum = 0;
			for (int i = 0; i < b.Length; i += 4)
			{
				uint v = 0;
				for (int k = 0; k < 4; k++)
					v = (v << 8) | (i + k < b.Length ? b[i + k] : 0u);
				sum = unchecked(sum + v);
			}
			return sum;
		}

		int U16(int at) { return (_data[at] << 8) | _data[at + 1]; }
		int S16(int at) { return (short)U16(at); }
		uint U32(int at) { return ReadU32(_data, at); }
		static uint ReadU32(byte[] b, int at) { return ((uint)b[at] << 24) | ((uint)b[at + 1] << 16) | ((uint)b[at + 2] << 8) | b[at + 3]; }
		static void Put16(byte[] b, int at, int v) { b[at] = (byte)(v >> 8); b[at + 1] = (byte)v; }
		static void Put32(byte[] b, int at, uint v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }

		// ** where GDI is missing (Mono off Windows): the font file and the metrics GDI would give

		// the file fontconfig matches to the font's family and style (TrueType or OpenType)
		internal static byte[] ReadFontFile(Font font)
		{
			string pattern = font.Name + (font.Bold ? ":bold" : "") + (font.Italic ? ":italic" : "");
			ProcessStartInfo psi = new ProcessStartInfo("fc-match", "-f \"%{file}\" \"" + pattern + "\"");
			psi.UseShellExecute = false;
			psi.RedirectStandardOutput = true;
			using (Process p = Process.Start(psi))
			{
				string file = p.StandardOutput.ReadToEnd().Trim();
				p.WaitForExit();
				return file.EndsWith(".ttf", StringComparison.OrdinalIgnoreCase) || file.EndsWith(".otf", StringComparison.OrdinalIgnoreCase) ? File.ReadAllBytes(file) : null;
			}
		}

		static int Distance(int[] widths, int builtIn)
		{
			int[] standard = TorveRexDocumentBase.GetBuiltInWidths(builtIn);
			int d = 0;
			for (int i = 0; i < 95; i++)
				d += Math.Abs(widths[i] - standard[i]);
			return d;
		}

		// fills the outline metrics (in 1/1000 em, as PdfFont asks GDI for them) and returns the widths of characters 32..255
		internal int[] GetMetrics(ref PdfFont.OUTLINETEXTMETRIC tm)
		{
			int head = _tables["head"][0], hhea = _tables["hhea"][0], post = _tables["post"][0];
			int os2 = _tables.ContainsKey("OS/2") ? _tables["OS/2"][0] : -1;
			tm.otmTextMetrics.tmFirschar = 32;
			tm.otmTextMetrics.tmLaschar = 255;
			tm.otmTextMetrics.tmAscent = Em(S16(hhea + 4));
			tm.otmTextMetrics.tmDescent = -Em(S16(hhea + 6));
			tm.otmTextMetrics.tmHeight = tm.otmTextMetrics.tmAscent + tm.otmTextMetrics.tmDescent;
			tm.otmTextMetrics.tmExternalLeading = Em(S16(hhea + 8));
			tm.otmTextMetrics.tmMaxCharWidth = Em(U16(hhea + 10));
			tm.otmTextMetrics.tmAveCharWidth = os2 >= 0 ? Em(S16(os2 + 2)) : Width(0);
			tm.otmTextMetrics.tmWeight = os2 >= 0 ? U16(os2 + 4) : 400;
			// pitch bit set means variable pitch; family from the PANOSE family (3 script) and serif style (11..13 sans)
			bool fixedPitch = U32(post + 12) != 0;
			int pitch = fixedPitch ? 0 : 1;
			if (os2 >= 0 && _data[os2 + 32] == 3)
				pitch |= 64;
			else if (os2 >= 0 && _data[os2 + 33] >= 11 && _data[os2 + 33] <= 13)
				pitch |= 32;
			tm.otmTextMetrics.tmPitchAndFamily = (byte)pitch;
			tm.otmfsType = os2 >= 0 && (U16(os2 + 8) & 2) != 0 ? 1u : 0u;
			tm.otmItalicAngle = S16(post + 4) * 10;
			tm.otmAscent = tm.otmTextMetrics.tmAscent;
			tm.otmDescent = -tm.otmTextMetrics.tmDescent;
			tm.otmsCapEmHeight = (uint)(os2 >= 0 && U16(os2) >= 2 ? Em(S16(os2 + 88)) : tm.otmAscent);
			tm.otmsXHeight = (uint)(os2 >= 0 && U16(os2) >= 2 ? Em(S16(os2 + 86)) : tm.otmAscent / 2);
			tm.otmrcFontBox.left = Em(S16(head + 36));
			tm.otmrcFontBox.bottom = Em(S16(head + 38));
			tm.otmrcFontBox.right = Em(S16(head + 40));
			tm.otmrcFontBox.top = Em(S16(head + 42));
			Encoding ansi = Encoding.GetEncoding(1252);
			int[] widths = new int[224];
			for (int i = 0; i < widths.Length; i++)
			{
				int g;
				_cmap.TryGetValue(ansi.GetChars(new byte[] { (byte)(32 + i) })[0], out g);
				widths[i] = Width(g);
			}
			// no PANOSE family (URW's faces): sans serif when the widths of 32..126 are nearer Helvetica's than Times'
			if (!fixedPitch && (os2 < 0 || _data[os2 + 32] == 0) && Distance(widths, 4) < Distance(widths, 8))
				tm.otmTextMetrics.tmPitchAndFamily |= 32;
			return widths;
		}
	}
}
