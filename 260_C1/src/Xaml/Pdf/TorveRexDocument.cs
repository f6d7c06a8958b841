/*
 * Turns fonts and graphics states into PDF objects. PdfFont reads a font's metrics from a
 * FontSubSet looked up by name, bold and italic. It converts text either into default single-byte
 * codes or into two-byte glyph indexes, and records each glyph it meets in a glyph-index table.
 * GetBytes calls must come before Write: they set the used, double-byte and embedded flags and
 * fill that table, and these decide whether Write emits a simple font dictionary or a Type0 font
 * with a CID descendant, descriptor, optional embedded font file and ToUnicode map.
 * PdfGraphicsState holds a blend mode and two opacity percentages written as an ExtGState object,
 * and PdfGraphicsStateCollection writes the resource dictionary pointing at those objects by the
 * IDs their own Write calls assigned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using C1.Util;
using Windows.UI;
using Windows.UI.Text;
using Windows.UI.Xaml;
using System.Text;
using windows = Windows;
using Windows.UI.Xaml.Media;
using System.Collections.ObjectModel;

namespace C1.Xaml.Pdf
{
    /// <summary>
    /// Sorting GlyphMetrics with this comparer orders them by glyph index ascending, which
    /// WriteSubSet relies on for the grouped W array and the ToUnicode code space range.
    /// </summary>
    internal class PdfFont : IComparer<GlyphMetrics>
    {
        /// <summary>
        /// Null for fonts created from a face name only; the Font property then creates a 12-point
        /// font on demand.
        /// </summary>
        private Font _font;
		private string _faceName;
		/// <summary>
		/// Width table read from index 0 by GetCharWidths, with entry 0 belonging to the first
		/// character written.
		/// </summary>
		private short[] _charWidths;
		private bool _symbol;
		/// <summary>
		/// Starts at 1; WidthCoeff reports 1 whenever a NaN has been stored.
		/// </summary>
		private float _widthCoeff = 1;
		internal int _objID;
		/// <summary>
		/// Set by GetBytes the first time it takes the glyph path but returns default single-byte
		/// codes; Write emits nothing while it is false.
		/// </summary>
		internal bool _used;
		internal bool _closed;
		internal bool _vertical;
		/// <summary>
		/// Becomes true when, before the font was first used, shaped text contained a character
		/// above '~'; from then on GetBytes returns two-byte glyph indexes while a subset is
		/// present.
		/// </summary>
		internal bool _dbcs;
		internal bool _embedded;
		internal bool _rightToLeft;
		/// <summary>
		/// Metrics source; when null, every metric property below returns 0 or false and GetBytes
		/// falls back to default byte encoding.
		/// </summary>
		internal FontSubSet _fss;
		/// <summary>
		/// Glyph index to metrics for each distinct glyph emitted; a width stored here may be
		/// lowered by GetBytes, and WriteSubSet builds the font file, widths and ToUnicode map from
		/// it.
		/// </summary>
		Dictionary<ushort, GlyphMetrics> _tags = new Dictionary<ushort, GlyphMetrics>();

        /// <summary>
        /// Leaves _font and _fss null, so metrics read as zero and Write takes the Type1 path with
        /// _faceName written as BaseFont unchanged.
        /// </summary>
        internal PdfFont(string faceName, bool symbol, short[] widths)
		{
            _faceName = faceName;
            _symbol = symbol;
            _charWidths = widths;
		}

        /// <summary>
        /// The chained constructor runs first and looks up a subset itself; the supplied fss then
        /// replaces that result, null included.
        /// </summary>
        internal PdfFont(Font font, FontSubSet fss) : this (font)
        {
    		_fss = fss;
    	}

        /// <summary>
        /// _fss has not been assigned yet here, so the subset is looked up from the font's name,
        /// bold and italic.
        /// </summary>
        internal PdfFont(Font font)
        {
            if (_fss == null)
			{
				_fss = GetFontSubSet(font);
			}
			_faceName = font.Name;
			_font = font;
        }

        /// <summary>
        /// Returns -1, 0 or 1 by glyph index only; two metrics with the same index compare equal.
        /// </summary>
        int IComparer<GlyphMetrics>.Compare(GlyphMetrics x, GlyphMetrics y)
        {
            int i = x.Index;
            int j = y.Index;
            if (i < j)
            {
                return -1;
            }
            if (i > j)
            {
                return 1;
            }
            return 0;
        }

        /// <summary>
        /// Reading this property when no font was given sets _font, which lets NameMatches and
        /// Matches succeed and sends Write down the TrueType path instead of the Type1 one.
        /// </summary>
        internal Font Font 
        { 
            get 
            { 
                if (_font == null)
                {
					_font = new Font(_faceName, 12);
                }
                return _font; 
            }
            set 
            { 
                _font = value; 
            }
        }

        internal bool IsSymbol 
        { 
            get { return _symbol; }
        }

        internal bool IsFixedPitch 
        { 
            get 
            { 
                if (_fss == null || !_fss.IsFixedPitch)
                {
                    return false;
                }
                return true;
            } 
        }

        internal bool IsScript 
        {
			get 
            {
				if (_fss == null || !_fss.IsFontSpecific)
				{
					return false;
				}
				return true;
			} 
        }

        internal bool IsSansSerif 
        { 
            get 
            { 
                return _fss != null && _fss.IsSansSerif; 
            } 
        }

		internal bool IsEmbedAllowed 
        { 
            get 
            { 
                return _fss != null;
            } 
        }

		internal bool IsEmbedded 
        { 
            get 
            { 
                return _fss != null && _embedded;
            } 
            set 
            { 
                _embedded = value; 
            } 
        }

		/// <summary>
		/// True only for a bold font that is embedded with a subset whose core font has no bold;
		/// both emulation flags read _font directly, so they stay false until a font is set.
		/// </summary>
		internal  bool NeedBoldEmulation 
        { 
            get 
            { 
                return _font != null && _font.Bold && _fss != null && _embedded && !_fss.CoreFontBold;
            } 
        }

		internal bool NeedItalicEmulation
		{
			get 
            { 
                return _font != null && _font.Italic && _fss != null && _embedded && !_fss.CoreFontItalic;
            }
		}

        internal bool IsItalicEmulation(string text)
        {
            bool needItalicEmulation = NeedItalicEmulation;
            return needItalicEmulation;
        }

        /// <summary>
        /// Stored as float, so a double assigned here loses precision; NaN reads back as 1.
        /// </summary>
        internal double WidthCoeff 
        { 
            get 
            { 
                if (float.IsNaN(_widthCoeff))
                {
                    return 1.0d;
                }
                return _widthCoeff; 
            } 
            set 
            { 
                _widthCoeff = (float)value; 
            } 
        }

		/// <summary>
		/// Truncated to int; Write divides it by 10 with integer division, so 125 becomes 12 in the
		/// descriptor.
		/// </summary>
		internal int ItalicAngle 
        { 
            get 
            { 
                if (_fss == null)
                {
                    return 0;
                }
                return (int)_fss.ItalicAngle; 
            } 
        }

        internal int LeftBBox 
        { 
            get 
            { 
                if (_fss == null)
                {
                    return 0;
                }
                return _fss.LeftBBox; 
            } 
        }

        internal int TopBBox 
        { 
            get 
            { 
                if (_fss == null)
                {
                    return 0;
                }
                return _fss.TopBBox; 
            } 
        }

		internal int RightBBox 
        { 
            get 
            { 
                if (_fss == null)
                {
                    return 0;
                }
                return _fss.RightBBox; 
            } 
        }

		internal int BottomBBox 
        { 
            get 
            { 
                if (_fss == null)
                {
                    return 0;
                }
                return _fss.BottomBBox; 
            } 
        }

		internal int FirstChar 
        { 
            get 
            { 
                if (_fss == null)
                {
                    return 0;
                }
                return _fss.FirstChar; 
            } 
        }

		internal int LastChar 
        { 
            get 
            { 
                if (_fss == null)
                {
                    return 0;
                }
                return _fss.LastChar; 
            } 
        }

		internal int Height 
        { 
            get 
            { 
                if (_fss == null)
                {
                    return 0;
                }
                return _fss.Height;
            } 
        }

		internal int Ascent 
        { 
            get 
            { 
                if (_fss == null)
                {
                    return 0;
                }
                return _fss.Ascent; 
            } 
        }

		internal int Descent 
        { 
            get 
            { 
                if (_fss == null)
                {
                    return 0;
                }
                return _fss.Descent; 
            } 
        }

		internal int ExternalLeading 
        { 
            get 
            { 
                if (_fss == null)
                {
                    return 0;
                }
                return _fss.ExternalLeading; 
            } 
        }

		internal int InternalLeading 
        { 
            get 
            { 
                if (_fss == null)
                {
                    return 0;
                }
                return _fss.InternalLeading; 
            } 
        }

		internal int AveCharWidth 
        { 
            get 
            { 
                if (_fss == null)
                {
                    return 0;
                }
                return _fss.AveCharWidth; 
            } 
        }

		internal int CapHeight 
        { 
            get 
            { 
                if (_fss == null)
                {
                    return 0;
                }
                return _fss.CapHeight; 
            } 
        }

		internal int XHeight 
        { 
            get 
            { 
                if (_fss == null)
                {
                    return 0;
                }
                return _fss.XHeight; 
            } 
        }

		internal short[] CharWidths 
        { 
            get 
            { 
                return _charWidths; 
            } 
            set 
            { 
                _charWidths = value; 
            } 
        }

		internal string FaceName 
        { 
            get 
            { 
                return _faceName; 
            } 
            set 
            { 
                _faceName = value; 
            } 
        }

        /// <summary>
        /// Each value is narrowed to short, so widths outside -32768..32767 wrap around instead of
        /// being clamped.
        /// </summary>
        protected internal void SetCharWidths(int[] charWidths)
        {
            CharWidths = new short[charWidths.Length];

            for (int i = 0; i < charWidths.Length; i++)
            {
                CharWidths[i] = (short)charWidths[i];
            }
        }

        /// <summary>
        /// Needs a non-null _font. Every byte of the name outside ASCII letters and digits becomes
        /// #XX and escaped spaces are then removed, so a bold "Times New Roman" gives
        /// "/TimesNewRoman,Bold"; a bold italic font gets the single suffix ",BoldItalic".
        /// </summary>
        internal virtual string GetBaseFontName()
        {
            StringBuilder sb = new StringBuilder("/");
            sb.Append(EncodeDBCS(_font.Name));
            sb.Replace("#20", string.Empty);
            if (_font.Bold && _font.Italic)
            {
                sb.Append(",BoldItalic");
            }
            else if (_font.Bold)
            {
                sb.Append(",Bold");
            }
            else if (_font.Italic)
            {
                sb.Append(",Italic");
            }
            return sb.ToString();
        }

        /// <summary>
        /// Builds the PDF font descriptor flag word: value 1 fixed pitch, 2 serif (set when not
        /// sans-serif), 4 symbolic, 8 script, 32 nonsymbolic, 64 italic. A proportional serif
        /// upright text font gives 2 + 32 = 34. Needs a non-null _font.
        /// </summary>
        internal int GetFlags()
        {
            int flags = 0;
			if (IsFixedPitch) 	flags |= 1;
			if (!IsSansSerif) 	flags |= 2;
			if (IsSymbol) 		flags |= 4;
			if (IsScript) 		flags |= 8;
			if (!IsSymbol) 		flags |= 32;
			if (_font.Italic) 	flags |= 64;
			return flags;
        }

        /// <summary>
        /// Orders each pair so the box is lower-left then upper-right whatever the signs: left
        /// -100, right 900, top 800, bottom -200 gives "[-100 -200 900 800]".
        /// </summary>
        internal string GetFontBox()
        {
            int el = LeftBBox;
            int er = RightBBox;
            int et = TopBBox;
            int eb = BottomBBox;
            return string.Format("[{0} {1} {2} {3}]", Math.Min(el, er), Math.Min(et, eb), Math.Max(el, er), Math.Max(et, eb));
        }

        /// <summary>
        /// Without a Font the style is guessed from the face name, so "Helvetica-BoldOblique"
        /// counts as bold and italic; the other traits come from the subset and are false when
        /// there is none.
        /// </summary>
        internal int GetBuiltInIndex()
        {
            if (_font != null)
            {
                return FontSubSet.GetBuiltInIndex(_font.Name, _font.Bold, _font.Italic, IsSansSerif, IsFixedPitch, IsSymbol);
            }
            bool bold = FaceName.Contains("Bold");
            bool italic = FaceName.Contains("Italic") || FaceName.Contains("Oblique");
            return FontSubSet.GetBuiltInIndex(FaceName, bold, italic, IsSansSerif, IsFixedPitch, IsSymbol);
        }

        /// <summary>
        /// Both matchers fail once the font is closed or has no Font; NameMatches ignores bold and
        /// italic, while Matches requires them equal too.
        /// </summary>
        internal bool NameMatches(Font font)
        {
            return _font != null && !_closed && font.Name == _font.Name;
        }

        internal bool Matches(Font font)
        {
            return _font != null && !_closed && font.Name == _font.Name && font.Bold == _font.Bold && font.Italic == _font.Italic;
        }

        /// <summary>
        /// Count is lastChar - firstChar + 1 (1 when equal), so 32..126 writes 95 widths taken from
        /// _charWidths[0] onward; the array must hold at least that many. A line break follows
        /// every 20th value. Returns null when no widths are set.
        /// </summary>
        internal string GetCharWidths(int firstChar, int lastChar)
        {
            if (_charWidths == null)
            {
                return null;
            }
            StringBuilder sb = new StringBuilder();
            int num = (firstChar == lastChar) ? 1 : lastChar - firstChar + 1;
            sb.Append("[");
            for (int i = 0; i < num; i++)
            {
                sb.AppendFormat("{0} ", _charWidths[i]);
                if (i % 20 == 19)
                {
                    sb.Append("\r\n\t");
                }
            }
            sb.Append("]");
            return sb.ToString();
        }

        /// <summary>
        /// Writes a widths array in one of three shapes: a fixed list for fixed-pitch fonts, two
        /// ranged runs when more than 194 widths exist, or every width in order otherwise. Returns
        /// null without widths.
        /// </summary>
        internal string GetCharWidths32()
        {
            if (_charWidths == null)
            {
                return null;
            }
            StringBuilder sb = new StringBuilder();
            int num = _charWidths.Length;
            sb.Append("[");
            if (IsFixedPitch)
            {
                sb.Append("231 389 500 631 631 500");
            }
            else if (num > 194)
            {
                // The first run starts at max(3, FirstChar - 29) and reads 94 widths from offset
                // start - satrtBalance + 2: FirstChar 32 gives start 3 and indexes 2..95, while
                // FirstChar 20 gives start 3, balance -9 and indexes 14..107.
                int satrtBalance = FirstChar - 29;
                int start = Math.Max(3, satrtBalance);
                sb.AppendFormat("{0} [", start);
                for (int i = 0; i < 94; i++)
                {
                    sb.AppendFormat("{0} ", _charWidths[i + start - satrtBalance + 2]);
                    if (i % 20 == 19)
                    {
                        sb.Append("\r\n\t");
                    }
                }
                sb.Append("]\r\n\t326 [");
                // The second run reads indexes 130..193, which the num > 194 test keeps inside the
                // array.
                for (int i = 0; i < 64; i++)
                {
                    sb.AppendFormat("{0} ", _charWidths[i + 130]);
                    if (i % 20 == 19)
                    {
                        sb.Append("\r\n\t");
                    }
                }
                sb.Append("] 631 631 414");
            }
            else
            {
                for (int i = 0; i < num; i++)
                {
                    sb.AppendFormat("{0} ", _charWidths[i]);
                    if (i % 20 == 19)
                    {
                        sb.Append("\r\n\t");
                    }
                }
            }
            sb.Append("]");
            return sb.ToString();
        }

        /// <summary>
        /// Subset lookup is keyed by name, bold and italic only; font size plays no part.
        /// </summary>
        public static FontSubSet GetFontSubSet(Font font)
        {
            return FontSubSet.GetFontSubSet(new FontKey(font.Name, font.Bold, font.Italic));
        }

        /// <summary>
        /// Kerning output is discarded; the overload taking kerns returns it to the caller.
        /// </summary>
        internal static char[] Shaping(string text, bool rightToLeft)
        {
            int[] kerns = null;
            return FontSubSetArabic.Shaping(text, rightToLeft, ref kerns);
        }

		internal static char[] Shaping(string text, bool rightToLeft, ref int[] kerns)
		{
			return FontSubSetArabic.Shaping(text, rightToLeft, ref kerns);
		}

		/// <summary>
		/// Looks up the subset afresh and treats every trait as false when none exists; the symbol
		/// flag comes from IsFontSpecific.
		/// </summary>
		internal static int GetBuiltInIndex(Font font)
		{
			FontSubSet fss = GetFontSubSet(font);
			return FontSubSet.GetBuiltInIndex(font.Name, font.Bold, font.Italic, 
				(fss != null ? fss.IsSansSerif : false), (fss != null ? fss.IsFixedPitch : false), (fss != null ? fss.IsFontSpecific : false));
		}

		/// <summary>
		/// Case-sensitive substring tests checked in order: a name matching the first list is kept
		/// as is, one matching the second becomes "Courier New" ("Lucida Console" does), and any
		/// other, such as "Segoe UI", becomes "Arial".
		/// </summary>
		internal static string GetBuiltInName(Font font)
		{
			string name = font.Name;
			if (name.Contains("Symbol") ||
				name.Contains("Ding") ||
				name.Contains("Times") ||
				name.Contains("Roman") ||
				name.Contains("Cambria") ||
				name.Contains("Georgia"))
			{
				return name;
			}
			if (name.Contains("Courier") ||
				name.Contains("Lucida") ||
				name.Contains("System") ||
				name.Contains("Fixed"))
			{
				return "Courier New";
			}
			return "Arial";
		}

        /// <summary>
        /// Each read builds a new value: six random uppercase letters A to Z followed by '+', the
        /// form PDF uses to tag subset font names, e.g. "QKZBTA+".
        /// </summary>
        internal static string Prefix
        {
            get
            {
                Random random = new Random();
                StringBuilder sb = new StringBuilder();
				for (int i = 0; i < 6; i++)
				{
					sb.Append((char)(random.Next(26) + 65));
				}
                sb.Append('+');
                return sb.ToString();
            }
        }

        /// <summary>
        /// Turns the default-encoded bytes of s into a PDF name body: ASCII letters and digits pass
        /// through and every other byte becomes #XX in uppercase hex, so for ASCII input "Ms
        /// Gothic" becomes "Ms#20Gothic" and "-" becomes "#2D".
        /// </summary>
        internal static string EncodeDBCS(string s)
        {
            StringBuilder sb = new StringBuilder();
            byte[] buffer = FontSubSet.GetDefaultBytes(s);
            foreach (byte b in buffer)
            {
                if ((b >= '0' && b <= '9') || (b >= 'a' && b <= 'z') || (b >= 'A' && b <= 'Z'))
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

		internal byte[] GetBytes(string text, bool embed, bool vertical)
        {
			int[] kerns = null;
			int[] widths = null;
			return GetBytes(text, ref widths, ref kerns, embed, vertical);
        }

		/// <summary>
		/// Without a subset the text is only default-encoded. Otherwise the glyph path runs while
		/// the font is unused, when embedding is asked, or once it is double-byte; after the font
		/// has been used plainly, later plain calls skip it and add nothing to _tags.
		/// </summary>
		internal byte[] GetBytes(string text, ref int[] widths, ref int[] kerns, bool embed, bool vertical)
        {
			if (_fss == null)
			{
				return FontSubSet.GetDefaultBytes(text);
			}

			if (!_used || embed || _dbcs)
			{
                int j = 0;
				// Shaping may change the characters and their count, so widths[i] and shape[j]
				// index the shaped glyphs, not the input characters; widths must be at least as
				// long as the shaped text.
				char[] glyphs = Shaping(text, _rightToLeft, ref kerns);

				// Caller widths are applied only when shaping produced kerns.
				if (kerns == null && widths != null)
				{
					widths = null;
				}

				char[] shape = new char[glyphs.Length];
				for (int i = 0; i < glyphs.Length; i++)
				{
					char c = glyphs[i];
					// Only checked before first use: one character above '~' switches the font to
					// double-byte output for good.
					if (!_used && c > '~')
					{
						_dbcs = true;
					}

					GlyphMetrics gi = _fss.GetMetrics(c, vertical);
					if (!gi.IsEmpty)
					{
						if (!_tags.ContainsKey(gi.Index))
						{
							_tags.Add(gi.Index, gi);
						}

						// A width of 1000 means no override. A smaller width replaces the stored
						// one, so each glyph keeps the smallest width seen: stored 600 and
						// widths[i] 550 stores 550, and a later 580 is ignored.
						if (widths != null && widths[i] != 1000)
						{
						    if (widths[i] < _tags[gi.Index].Width)
						    {
						    	gi = _tags[gi.Index];
						    	gi.Width = widths[i];
						    	_tags[gi.Index] = gi;
						    }
						}
					}
					// Glyphs without metrics still add their index, so the output length equals
					// the shaped length.
					shape[j++] = gi.Index;
				}

				// Two-byte output is chosen once the font is embedded, embedding is requested, or
				// it is double-byte; _embedded is set only if at least one glyph was recorded.
				if (_embedded || embed || _dbcs)
				{
					if (embed && _tags.Count > 0)
					{
                        _embedded = true;
					}
					return GetBytes(shape);
				}
				// Only plain single-byte use reaches here, and it marks the font as used.
				_used = true;
			}
			return FontSubSet.GetDefaultBytes(text);
		}

		/// <summary>
		/// Packs each glyph index as two big-endian bytes, matching the two-byte codes of
		/// Identity-H and Identity-V: index 0x01A3 becomes 0x01, 0xA3.
		/// </summary>
		protected byte[] GetBytes(char[] glyphs)
		{
			byte[] buffer = new byte[glyphs.Length * 2];
			int j = 0;
			for (int i = 0; i < glyphs.Length; i++)
			{
				char c = glyphs[i];
				buffer[j++] = (byte)((c >> 8) & 0xFF);
				buffer[j++] = (byte)(c & 0xFF);
			}
			return buffer;
		}

		/// <summary>
		/// Cuts text into pieces alternating between runs the subset has glyphs for and runs of
		/// characters above 0xFF it lacks: a missing character starts a new piece and the next
		/// covered one ends it, so "ab", an uncovered ideograph, then "c" gives ["ab", ideograph,
		/// "c"]. If the first character is missing an empty piece comes first. The result always
		/// has at least one element, and _fss must be set.
		/// </summary>
		internal string[] SplitByMetrics(string text)
        {
            int prev = 0;
            bool symbol = false;
            List<string> sl = new List<string>();
            for (int i = 0; i < text.Length; i++)
            {
                if (text[i] == ' ')
                {
                    // When the piece count is odd a space closes the current piece and begins the
                    // next one; with an even count spaces never split.
                    if (sl.Count % 2 == 1)
                    {
                        sl.Add(text.Substring(prev, i - prev));
                        symbol = false;
                        prev = i;
                    }

                    continue;
                }

                char c = text[i];

                // The embedding marks U+202A and U+202B set the direction that later GetBytes
                // calls pass to shaping.
                if (c == 0x202A)
                {
                    _rightToLeft = false;
                }

                if (c == 0x202B)
                {
                    _rightToLeft = true;
                }

                // While no piece has been cut, a U+202B sets the start to 1, so a mark at index 0
                // is left out of the first piece.
                if (prev == 0 && c == 0x202B)
                {
                    prev = 1;
                }

                GlyphMetrics metr = _fss.GetMetrics(c, false);
                if (metr.IsEmpty && !symbol && c > 0xFF)
                {
                    sl.Add(text.Substring(prev, i - prev));
                    symbol = true;
                    prev = i;
                }
                else if (!metr.IsEmpty && symbol != false)
                {
                    sl.Add(text.Substring(prev, i - prev));
                    symbol = false;
                    prev = i;
                }
                else if (i == 0 && metr.IsEmpty)
                {
                    sl.Add(string.Empty);
                }
            }
            sl.Add(text.Substring(prev));
            return sl.ToArray();
        }

        /// <summary>
        /// Emits nothing for a font never used. The /F name uses the font's position in the
        /// document's font list, and _objID receives the ID of the font dictionary written last.
        /// </summary>
        internal void Write(TorveRexDocumentBase doc)
        {
            if (!_used)
            {
                return;
            }

            int index = doc._fonts.IndexOf(this);

            if (_font == null)
            {
                // non-embedded font
                _objID = doc.BeginObj("Font object");
                doc.BeginDict();
                doc.AddDictEntry("Type", "/Font");
                doc.AddDictEntry("Subtype", "/Type1");
                doc.AddDictEntry("Name", string.Format("/F{0}", index));
                doc.AddDictEntry("BaseFont", _faceName);

                // Positions 12 and 13 and symbol fonts get Flags 4 and no Encoding; all others use
                // WinAnsiEncoding.
                if (index == 12 || index == 13 || IsSymbol)
                {
                    doc.AddDictEntry("Flags", "4");
                }
                else
                {
                    doc.AddDictEntry("Encoding", "/WinAnsiEncoding");
                }
                doc.EndDict();
                doc.EndObj();
                return;
            }
			// A double-byte or embedded font first tries the composite form; when WriteSubSet
			// returns false it has written nothing, so the simple TrueType objects below are
			// written instead.
			if (_fss != null)
			{
                if (_embedded || _dbcs)
                {
                    if (WriteSubSet(doc))
                    {
                        return;
                    }
                }
			}

            // embedded font descriptor
            int flid = doc.BeginObj("FontDescriptor");
			doc.BeginDict();
			doc.AddDictEntry("Type", "/FontDescriptor");
			doc.AddDictEntry("FontName", GetBaseFontName());
			doc.AddDictEntry("Flags", GetFlags());
			doc.AddDictEntry("FontBBox", GetFontBox());
			doc.AddDictEntry("MissingWidth", AveCharWidth);
			doc.AddDictEntry("StemV", _font.Bold ? 144 : 72);
			doc.AddDictEntry("StemH", _font.Bold ? 144 : 72);
			doc.AddDictEntry("ItalicAngle", _font.Italic ? ItalicAngle / 10 : 0);
			doc.AddDictEntry("CapHeight", CapHeight);
			doc.AddDictEntry("XHeight", XHeight);
			doc.AddDictEntry("Ascent", Ascent);
			doc.AddDictEntry("Descent", Descent);
			doc.AddDictEntry("Leading", ExternalLeading);
			doc.AddDictEntry("AvgWidth", AveCharWidth);
			doc.EndDict();
			doc.EndObj();

			// font
			int fc = FirstChar;
			int lc = LastChar;
			if (IsFixedPitch) lc = fc;
			lc = Math.Min(0xFF, lc);

			_objID = doc.BeginObj("Font " + _faceName);
			doc.BeginDict();
			doc.AddDictEntry("Type", "/Font");
			doc.AddDictEntry("Subtype", "/TrueType");
			doc.AddDictEntry("BaseFont", GetBaseFontName());
			if (_font.Name != "Symbol")
			{
				doc.AddDictEntry("Encoding", "/WinAnsiEncoding");
			}
			// The descriptor's ID, taken before this object began, links the two objects.
			doc.AddDictEntry("FontDescriptor", doc.FmtReference(flid));
			doc.AddDictEntry("FirstChar", fc);
			doc.AddDictEntry("LastChar", lc);
			doc.AddDictEntry("Widths", GetCharWidths(fc, lc));
			doc.EndDict();
			doc.EndObj();
        }

        /// <summary>
        /// Writes the composite font objects in dependency order: the compressed font file when
        /// embedding, the descriptor pointing at it, the CIDFontType2 font, the ToUnicode stream
        /// and finally the Type0 font whose ID becomes _objID. Returns false, writing nothing, when
        /// neither the font nor the document asks for embedding and the font is not double-byte, or
        /// when no glyph has been recorded.
        /// </summary>
        internal bool WriteSubSet(TorveRexDocumentBase doc)
        {
			if (!_embedded && !doc.EmbedTrueTypeFonts && !_dbcs)
			{
				return false;
			}

            if (_tags.Count == 0)
            {
                return false;
            }

            // name feeds the descriptor's FontName and baseName the BaseFont entries; embedding
            // gives baseName the random subset tag, e.g. "/QKZBTA+Arial,Bold".
            string baseName = GetBaseFontName();
            string name = baseName;
            if (_embedded)
            {
                string gen = GetBaseFontName().Replace("#20", "-");
                baseName = "/" + PdfFont.Prefix + gen.Substring(1, gen.Length - 1);
            }

            // When the subset supplies a second name it replaces the descriptor's FontName, with
            // spaces turned into hyphens before escaping.
            string name2 = _fss.BaseFont2Name;
            if (!string.IsNullOrEmpty(name2))
            {
                name = "/" + EncodeDBCS(name2.Replace(' ', '-'));
            }

			string enc = _font.GdiVerticalFont || _vertical ? "Identity-V" : "Identity-H";
			GlyphMetrics[] metrics = new GlyphMetrics[_tags.Values.Count];
			_tags.Values.CopyTo(metrics, 0);
			// Sorting by glyph index lets the W array merge consecutive indexes and gives the
			// ToUnicode code space its lowest and highest index.
			Array.Sort(metrics, this);
			int ffid = 0;
			// The font program is built from the recorded glyphs only, and embedded only when both
			// this font and the document ask for it.
			if (_embedded && doc.EmbedTrueTypeFonts)
			{
				FontBuilder fb = new FontBuilder();
                byte[] builderData = fb.GetFontData(_fss, _tags.Values, true);

                byte[] data = builderData;
                if (doc.Security.Enabled)
                {
				    data = (byte[])builderData.Clone();
                }

				ffid = doc.BeginObj("FontFile2");
				doc.BeginDict();
				builderData = TorveRexDocument.CompressData(data, doc.Compression);
				// Filter is declared only when the compressed buffer is shorter than the input;
				// Length1 keeps the uncompressed size, as PDF requires for embedded TrueType font
				// files.
				if (builderData.Length < data.Length)
				{
					doc.AddDictEntry("Filter", "/FlateDecode");
				}
				doc.AddDictEntry("Length1", data.Length);
				// The stream length is the one the security handler reports for the buffer being
				// written.
				doc.AddDictEntry("Length", doc.Security.GetStreamLength(builderData));
				doc.EndDict();
				doc.WriteStream(ffid, builderData);
				doc.EndObj();
			}

			// Font descriptor
			int flid = doc.BeginObj("FontDescriptor");
			doc.BeginDict();
			doc.AddDictEntry("Type", "/FontDescriptor");
			doc.AddDictEntry("FontName", name);
			doc.AddDictEntry("Flags", GetFlags());
			doc.AddDictEntry("Ascent", Ascent);
			doc.AddDictEntry("Descent", Descent);
			doc.AddDictEntry("FontBBox", GetFontBox());
			doc.AddDictEntry("StemV", _font.Bold ? 144 : 72);
			doc.AddDictEntry("ItalicAngle", _font.Italic ? ItalicAngle / 10 : 0);
			doc.AddDictEntry("CapHeight", CapHeight);
			doc.AddDictEntry("XHeight", XHeight);
			if (_embedded && doc.EmbedTrueTypeFonts)
			{
				doc.AddDictEntry("FontFile2", doc.FmtReference(ffid));
			}
			doc.EndDict();
			doc.EndObj();

			// CIDFontType2
			int cfid = doc.BeginObj("CIDFontType2");
			doc.BeginDict();
			doc.AddDictEntry("Type", "/Font");
			doc.AddDictEntry("Subtype", "/CIDFontType2");
			doc.AddDictEntry("BaseFont", baseName);
			doc.AddDictEntry("FontDescriptor", string.Format("{0} 0 R", flid));
			// An explicit identity CID-to-glyph map is written only for PDF/A output.
			if (doc.ConformanceLevel != PdfAConformanceLevel.None)
			{
				doc.AddDictEntry("CIDToGIDMap", "/Identity");
			}

			doc.Write("/CIDSystemInfo ");
			doc.BeginDict();
			doc.AddDictEntry("Registry", "Adobe", true);
			doc.AddDictEntry("Ordering", "Identity", true);
			doc.AddDictEntry("Supplement", 0);
			doc.EndDict();

			// Builds W: glyphs of the default width 1000 are left out and consecutive indexes
			// share a bracket. Indexes 3 (500), 4 (600), 7 (1000) and 9 (250) give "[3[500
			// 600]9[250]]"; idp starts at -10 so the first run opens without a closing bracket.
			// With no non-default widths neither DW nor W is written, and vertical fonts get no
			// width entries.
			if (!_font.GdiVerticalFont)
			{
				int dw = 1000, idp = -10;
				StringBuilder ca = new StringBuilder("[");
				for (int i = 0; i < metrics.Length; i++)
				{
					GlyphMetrics metr = metrics[i];
					if (metr.Width != dw)
					{
						int idn = metr.Index;
						if (idn == idp + 1)
						{
                            ca.Append(' ').Append(metr.Width);
							idp++;
						}
						else
						{
							if (idp >= 0)
							{
								ca.Append("]");
							}
                            ca.Append(idn).Append("[").Append(metr.Width);
							idp = idn;
						}
					}
				}
				if (ca.Length > 1)
				{
					ca.Append("]]");
					doc.AddDictEntry("DW", dw);
					doc.AddDictEntry("W", ca.ToString());
				}
			}
			doc.EndDict();
			doc.EndObj();
			int tuid = 0;

			// The ToUnicode stream maps glyph indexes back to characters so viewers can extract
			// the text.
			tuid = doc.BeginObj("ToUnicode map");
			byte[] buffer = GetToUnicodeBuffer(metrics);

			doc.BeginDict();
			// Unlike the font file, this stream is declared compressed whenever compression is on,
			// without checking whether it got smaller.
			if (doc.Compression != PdfCompression.None)
			{
				buffer = TorveRexDocument.CompressData(buffer, doc.Compression);
				doc.AddDictEntry("Filter", "/FlateDecode");
			}
			doc.AddDictEntry("Length", doc.Security.GetStreamLength(buffer));
			doc.EndDict();
			doc.WriteStream(tuid, buffer);
			doc.EndObj();

            // Type0
            _objID = doc.BeginObj("Type0");
			doc.BeginDict();
			doc.AddDictEntry("Type", "/Font");
			doc.AddDictEntry("Subtype", "/Type0");
			doc.AddDictEntry("BaseFont", baseName);
			doc.AddDictEntry("DescendantFonts", string.Format("[{0}]", doc.FmtReference(cfid)));
			doc.AddDictEntry("Encoding", "/" + enc);
			if (tuid != 0)
			{
				doc.AddDictEntry("ToUnicode", string.Format("{0} 0 R", tuid));
			}
			doc.EndDict();
			doc.EndObj();
			return true;
        }

        /// <summary>
        /// Needs metrics non-empty and sorted by index, as WriteSubSet provides. The code space
        /// spans first to last index in four hex digits, and each glyph becomes a one-code bfrange
        /// mapping its index to its character, in blocks of at most 100: 250 glyphs give blocks of
        /// 100, 100 and 50, each closed by endbfrange.
        /// </summary>
        internal byte[] GetToUnicodeBuffer(GlyphMetrics[] metrics)
        {
            StringBuilder str = new StringBuilder("/CIDInit /ProcSet findresource begin\n");
            str.Append("12 dict begin\n").Append("begincmap\n").Append("/CIDSystemInfo\n");
            str.Append("<< /Registry (Adobe)\n");
            str.Append("/Ordering (UCS)\n").Append("/Supplement 0\n");
            str.Append(">> def\n");
            str.Append("/CMapName /Adobe-Identity-UCS def\n").Append("/CMapType 2 def\n");
            str.Append("1 begincodespacerange\n");
            str.Append('<').Append(((int)metrics[0].Index).ToString("X4")).Append('>');
            str.Append('<').Append(((int)metrics[metrics.Length - 1].Index).ToString("X4")).Append('>');
            str.Append("\nendcodespacerange\n");
            int j = 0;
            for (int i = 0; i < metrics.Length; i++)
            {
                if (j == 0)
                {
                    if (i != 0)
                    {
                        str.Append("endbfrange\n");
                    }
                    j = Math.Min(100, metrics.Length - i);
                    str.Append(j).Append(" beginbfrange\n");
                }
                j--;
                GlyphMetrics metr = metrics[i];
                string idx = ((int)metr.Index).ToString("X4");
                str.Append('<').Append(idx).Append("><").Append(idx).Append('>');
                str.Append('<').Append(((int)metr.Char).ToString("X4")).Append(">\n");
            }
            str.Append("endbfrange\n").Append("endcmap\n");
            str.Append("CMapName currentdict /CMap defineresource pop\n");
            str.Append("end end\n");
            return FontSubSet.GetDefaultBytes(str.ToString());
        }
    }

    /// <summary>
    /// Writes the /ExtGState resource entry, naming each state GS plus its position in the
    /// collection; only states marked used are listed, and each must already have been written so
    /// its _objID is set. An empty collection writes nothing.
    /// </summary>
    internal class PdfGraphicsStateCollection : Collection<PdfGraphicsState>
    {
		internal TorveRexDocumentBase _doc;

		internal PdfGraphicsStateCollection(TorveRexDocumentBase doc)
		{
			_doc = doc;
		}

        internal void Write()
        {
            if (Count > 0)
            {
                _doc.Write("/ExtGState <<");
                foreach (PdfGraphicsState gstate in this)
                {
                    if (gstate._used)
                    {
                        _doc.Write(" /GS{0} {1} 0 R", IndexOf(gstate), gstate._objID);
                    }
                }
                _doc.Write(" >>\r\n");
            }
        }
    }

    /// <summary>
    /// The opacity values are percentages of transparency: 0 is fully opaque, and Write turns a
    /// value v into an alpha of (100 - v) / 100.
    /// </summary>
    internal class PdfGraphicsState
    {
        private BlendMode _blendMode;
        private float _foreOpacity;
        private float _backOpacity;

        internal int _objID;
        internal bool _used;

        /// <summary>
        /// A new state has normal blending, is fully opaque, and is already marked used.
        /// </summary>
        internal PdfGraphicsState()
        {
            _blendMode = BlendMode.Normal;
            _foreOpacity = 0f;
            _backOpacity = 0f;
            _used = true;
        }

        internal BlendMode BlendMode
        {
            get
            {
                return _blendMode;
            }
            set
            {
                _blendMode = value;
            }
        }

        internal float ForeOpacity
        {
            get
            {
                return _foreOpacity;
            }
            set
            {
                // Clamped to 0..100: 150 is stored as 100 and -5 as 0.
                _foreOpacity = Math.Max(0, Math.Min(100f, value));
            }
        }

        internal float BackOpacity
        {
            get
            {
                return _backOpacity;
            }
            set
            {
                _backOpacity = Math.Max(0, Math.Min(100f, value));
            }
        }

        /// <summary>
        /// True only for the defaults: Normal blending and both values 0.
        /// </summary>
        internal bool IsEmpty
        {
            get
            {
                if (_blendMode != BlendMode.Normal)
                {
                    return false;
                }
                if (_foreOpacity != 0)
                {
                    return false;
                }
                if (_backOpacity != 0)
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Adds the blend mode and both values scaled by 100 (25.5 adds 2550) to the object's own
        /// hash code.
        /// </summary>
        public override int GetHashCode()
        {
            int hash = base.GetHashCode();
            hash += (int)BlendMode;
            hash += (int)(100 * ForeOpacity);
            hash += (int)(100 * BackOpacity);
            return hash;
        }

        /// <summary>
        /// Compares blend mode and both stored values exactly; arguments of any other type are
        /// never equal.
        /// </summary>
        public override bool Equals(object value)
        {
            if (value is PdfGraphicsState)
            {
				PdfGraphicsState gs = (PdfGraphicsState)value;
                return gs.BlendMode == BlendMode && gs.ForeOpacity == ForeOpacity && gs.BackOpacity == BackOpacity;
            }
            return false;
        }

        /// <summary>
        /// Maps the enum to the PDF blend mode name; Normal and any value not listed give "Normal".
        /// </summary>
        internal string GetBlendModeText(BlendMode blendMode)
        {
            switch (blendMode)
            {
                case BlendMode.ColorBurn:
                    return "ColorBurn";
                case BlendMode.ColorDodge:
                    return "ColorDodge";
                case BlendMode.Darken:
                    return "Darken";
                case BlendMode.Difference:
                    return "Difference";
                case BlendMode.Exclusion:
                    return "Exclusion";
                case BlendMode.HardLight:
                    return "HardLight";
                case BlendMode.Lighten:
                    return "Lighten";
                case BlendMode.Multiply:
                    return "Multiply";
                case BlendMode.Overlay:
                    return "Overlay";
                case BlendMode.Screen:
                    return "Screen";
                case BlendMode.SoftLight:
                    return "SoftLight";
                case BlendMode.Normal:
                default:
                    return "Normal";
            }
        }

        /// <summary>
        /// Sets _objID, which the collection's Write later references. ca (non-stroking) and CA
        /// (stroking) are written for the default state, for a nonzero value, or always under
        /// PDF/A, in invariant two-decimal form: BackOpacity 25 gives ca 0.75, and outside PDF/A a
        /// state with only ForeOpacity 40 writes CA 0.60 and omits ca.
        /// </summary>
        internal void Write(TorveRexDocumentBase doc)
        {
            _objID = doc.BeginObj("Graphics state");
            doc.BeginDict();
            doc.AddDictEntry("Type", "/ExtGState");
            doc.AddDictEntry("BM", string.Format("/{0}", GetBlendModeText(BlendMode)));
            if (IsEmpty || BackOpacity != 0 || doc.ConformanceLevel != PdfAConformanceLevel.None)
            {
                doc.AddDictEntry("ca", ((100 - BackOpacity) / 100).ToString("F", System.Globalization.CultureInfo.InvariantCulture));
            }
            if (IsEmpty || ForeOpacity != 0 || doc.ConformanceLevel != PdfAConformanceLevel.None)
            {
                doc.AddDictEntry("CA", ((100 - ForeOpacity) / 100).ToString("F", System.Globalization.CultureInfo.InvariantCulture));
            }
            doc.EndDict();
            doc.EndObj();
        }
    }
}
