using System;
using System.Collections.Generic;
using System.Text;

namespace GrapeCity.Documents.Text
{
    // Written from their callers (the PDF library's TrueType, Type 0 and simple fonts, Pdf/Text, and its system font
    // provider, Pdf/Util/DefaultSystemFontProvider.cs): the font's metrics in the units the PDF fonts work in, and
    // the tables that a PDF font loads from its font program to find a character's glyph, advance and bounds.

    internal partial class Font
    {
        /// <summary>
        /// Reads a font from its data (a font program embedded in a document).
        /// </summary>
        internal static Font FromArray(byte[] data, int faceIndex = 0)
        {
            return new Font(null, data, faceIndex);
        }

        /// <summary>
        /// What its user attaches to the font (the PDF font it renders for).
        /// </summary>
        public object Tag { get; set; }

        /// <summary>
        /// Design units per em (head.unitsPerEm); 1000 when the font has no head table.
        /// </summary>
        public int UnitsPerEm
        {
            get
            {
                if (TryGetTable("head", out int head, out int length) && length >= 20)
                {
                    int upm = ReadUInt16(_data, head + 18);
                    if (upm > 0)
                        return upm;
                }
                return 1000;
            }
        }

        /// <summary>
        /// The ascender (hhea) in PDF glyph space, thousandths of an em.
        /// </summary>
        public float AscentPdf => TryGetTable("hhea", out int hhea, out _) ? (short)ReadUInt16(_data, hhea + 4) * 1000f / UnitsPerEm : 0f;

        /// <summary>
        /// The descender (hhea, negative below the baseline) in PDF glyph space, thousandths of an em.
        /// </summary>
        public float DescentPdf => TryGetTable("hhea", out int hhea, out _) ? (short)ReadUInt16(_data, hhea + 6) * 1000f / UnitsPerEm : 0f;

        /// <summary>
        /// The average advance of the font's characters (OS/2 xAvgCharWidth), in design units.
        /// </summary>
        public int AvgCharWidth => TryGetTable("OS/2", out int os2, out int length) && length >= 4 ? (short)ReadUInt16(_data, os2 + 2) : 0;

        /// <summary>
        /// Loads the given tables (those the font has) for glyph lookup and metrics.
        /// </summary>
        public FontTables CreateFontTables(params TableTag[] tags)
        {
            var tables = new FontTables(this);
            tables.Load(tags);
            return tables;
        }

        internal bool TryGetTable(TableTag tag, out int offset, out int length)
        {
            if (_tables.TryGetValue((uint)tag, out var rec))
            {
                (offset, length) = rec;
                return true;
            }
            offset = length = 0;
            return false;
        }
    }

    internal partial class FontTables
    {
        int _numberOfHMetrics, _hmtx = -1, _numberOfVMetrics, _vmtx = -1, _defaultHeight;

        /// <summary>
        /// The glyphs' bounds (glyf with loca), null unless loaded and present.
        /// </summary>
        public GlyphTable Glyf { get; private set; }

        /// <summary>
        /// The character maps, null unless loaded and present.
        /// </summary>
        public CharacterMappingTable Cmap { get; private set; }

        /// <summary>
        /// The glyph names (post format 2), null unless loaded and present.
        /// </summary>
        public PostTable Post { get; private set; }

        /// <summary>
        /// The compact font program of an OpenType font with CFF outlines (its CFF table), null unless loaded and
        /// present.
        /// </summary>
        public CffTable Cff { get; private set; }

        /// <summary>
        /// The glyph of a glyph name through the post table's names.
        /// </summary>
        public bool TryGetGlyphIndex(string glyphName, out ushort index)
        {
            if (Post != null)
                return Post.TryGetGlyphIndex(glyphName, out index);
            index = 0;
            return false;
        }

        /// <summary>
        /// The post table's name of a glyph; null when the font names none.
        /// </summary>
        public string GetGlyphName(int glyphIndex) => Post?.GetGlyphName(glyphIndex);

        internal void Load(TableTag[] tags)
        {
            var data = _data;
            int numGlyphs = _font.TryGetTableData("maxp", out int maxp, out _) ? Font.ReadUInt16(data, maxp + 4) : 0;
            _font.TryGetTableData("hhea", out int hhea, out int hheaLength);
            if (hheaLength >= 36)
                _defaultHeight = (short)Font.ReadUInt16(data, hhea + 4) - (short)Font.ReadUInt16(data, hhea + 6);
            foreach (var tag in tags)
            {
                switch (tag)
                {
                    case TableTag.hmtx:
                        if (hheaLength >= 36 && _font.TryGetTable(TableTag.hmtx, out _hmtx, out _))
                            _numberOfHMetrics = Font.ReadUInt16(data, hhea + 34);
                        else
                            _hmtx = -1;
                        break;
                    case TableTag.vmtx:
                        if (_font.TryGetTableData("vhea", out int vhea, out int vheaLength) && vheaLength >= 36 &&
                            _font.TryGetTable(TableTag.vmtx, out _vmtx, out _))
                            _numberOfVMetrics = Font.ReadUInt16(data, vhea + 34);
                        else
                            _vmtx = -1;
                        break;
                    case TableTag.cmap:
                        if (_font.TryGetTable(TableTag.cmap, out int cmap, out _))
                            Cmap = new CharacterMappingTable(data, cmap);
                        break;
                    case TableTag.glyf:
                        if (_font.TryGetTable(TableTag.glyf, out int glyf, out _) && _font.TryGetTableData("loca", out int loca, out _) &&
                            _font.TryGetTableData("head", out int head, out _))
                            Glyf = new GlyphTable(data, glyf, loca, Font.ReadUInt16(data, head + 50) != 0, numGlyphs);
                        break;
                    case TableTag.post:
                        if (_font.TryGetTable(TableTag.post, out int post, out int postLength))
                            Post = PostTable.Read(data, post, postLength);
                        break;
                    case TableTag.CFF:
                        if (_font.TryGetTable(TableTag.CFF, out int cff, out int cffLength))
                        {
                            var program = new byte[cffLength];
                            Array.Copy(data, cff, program, 0, cffLength);
                            Cff = new CffTable(program);
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// The glyph of a character (UTF-32) through the font's Unicode character map; 0, the missing glyph, when
        /// it has none.
        /// </summary>
        public ushort MapChar(int utf32) => (ushort)_font.GetGlyphId(utf32);

        /// <summary>
        /// The horizontal advance of a glyph in design units (hmtx; glyphs past the last metric take its advance).
        /// </summary>
        public int GetGlyphWidth(int glyphIndex) => GetGlyphWidth((ushort)glyphIndex);

        public int GetGlyphWidth(ushort glyphIndex)
        {
            if (_hmtx < 0 || _numberOfHMetrics == 0)
                return 0;
            int i = Math.Min(glyphIndex, _numberOfHMetrics - 1);
            return Font.ReadUInt16(_data, _hmtx + i * 4);
        }

        /// <summary>
        /// The vertical advance of a glyph in design units (vmtx), the font's ascender to descender height when it
        /// has no vertical metrics.
        /// </summary>
        public int GetGlyphHeight(ushort glyphIndex)
        {
            if (_vmtx < 0 || _numberOfVMetrics == 0)
                return _defaultHeight;
            int i = Math.Min(glyphIndex, _numberOfVMetrics - 1);
            return Font.ReadUInt16(_data, _vmtx + i * 4);
        }
    }

    /// <summary>
    /// The glyph data table (glyf, located through loca): each glyph's bounding box.
    /// </summary>
    internal class GlyphTable
    {
        internal class Glyph
        {
            public short XMin, YMin, XMax, YMax;
        }

        /// <summary>
        /// By glyph index; null for a glyph with no outline (a space).
        /// </summary>
        public IList<Glyph> Glyphs { get; }

        internal GlyphTable(byte[] data, int glyf, int loca, bool longOffsets, int numGlyphs)
        {
            var glyphs = new Glyph[numGlyphs];
            for (int i = 0; i < numGlyphs; i++)
            {
                int start, end;
                if (longOffsets)
                {
                    start = (int)Font.ReadUInt32(data, loca + i * 4);
                    end = (int)Font.ReadUInt32(data, loca + i * 4 + 4);
                }
                else
                {
                    start = Font.ReadUInt16(data, loca + i * 2) * 2;
                    end = Font.ReadUInt16(data, loca + i * 2 + 2) * 2;
                }
                if (end - start < 10)
                    continue;
                int g = glyf + start;
                glyphs[i] = new Glyph
                {
                    XMin = (short)Font.ReadUInt16(data, g + 2),
                    YMin = (short)Font.ReadUInt16(data, g + 4),
                    XMax = (short)Font.ReadUInt16(data, g + 6),
                    YMax = (short)Font.ReadUInt16(data, g + 8),
                };
            }
            Glyphs = glyphs;
        }
    }

    /// <summary>
    /// The character to glyph mapping table (cmap) and its subtables by platform and encoding.
    /// </summary>
    internal class CharacterMappingTable
    {
        private readonly byte[] _data;
        private readonly int _offset;

        internal CharacterMappingTable(byte[] data, int offset)
        {
            _data = data;
            _offset = offset;
        }

        /// <summary>
        /// The subtable for a platform and encoding (3,1 Windows Unicode; 3,0 Windows symbol; 1,0 Macintosh
        /// Roman), null when the font has none (or only one of a format not read: 0, 4, 6 and 12 are).
        /// </summary>
        /// <summary>
        /// The subtables of the formats read (0, 4, 6 and 12), in the table's order.
        /// </summary>
        public IEnumerable<CmapSubtable> Subtables
        {
            get
            {
                int count = Font.ReadUInt16(_data, _offset + 2);
                for (int i = 0; i < count; i++)
                {
                    int rec = _offset + 4 + i * 8;
                    int sub = _offset + (int)Font.ReadUInt32(_data, rec + 4);
                    int format = Font.ReadUInt16(_data, sub);
                    if (format == 0 || format == 4 || format == 6 || format == 12)
                        yield return new CmapSubtable(_data, sub, format);
                }
            }
        }

        public CmapSubtable FindSubtable(int platformId, int encodingId)
        {
            int count = Font.ReadUInt16(_data, _offset + 2);
            for (int i = 0; i < count; i++)
            {
                int rec = _offset + 4 + i * 8;
                if (Font.ReadUInt16(_data, rec) != platformId || Font.ReadUInt16(_data, rec + 2) != encodingId)
                    continue;
                int sub = _offset + (int)Font.ReadUInt32(_data, rec + 4);
                int format = Font.ReadUInt16(_data, sub);
                if (format == 0 || format == 4 || format == 6 || format == 12)
                    return new CmapSubtable(_data, sub, format);
            }
            return null;
        }

        internal class CmapSubtable
        {
            private readonly byte[] _data;
            private readonly int _sub;
            private readonly int _format;

            internal CmapSubtable(byte[] data, int sub, int format)
            {
                _data = data;
                _sub = sub;
                _format = format;
            }

            /// <summary>
            /// The glyph of a character code, 0 when the subtable maps none.
            /// </summary>
            public ushort Map(uint code)
            {
                var data = _data;
                int sub = _sub;
                switch (_format)
                {
                    case 0:
                        return code < 256 ? data[sub + 6 + code] : (ushort)0;
                    case 6:
                        {
                            int first = Font.ReadUInt16(data, sub + 6), count = Font.ReadUInt16(data, sub + 8);
                            return code >= first && code < first + count ? (ushort)Font.ReadUInt16(data, sub + 10 + (int)(code - first) * 2) : (ushort)0;
                        }
                    case 12:
                        {
                            int groups = (int)Font.ReadUInt32(data, sub + 12);
                            for (int i = 0; i < groups; i++)
                            {
                                int g = sub + 16 + i * 12;
                                uint start = Font.ReadUInt32(data, g), end = Font.ReadUInt32(data, g + 4);
                                if (code >= start && code <= end)
                                    return (ushort)(Font.ReadUInt32(data, g + 8) + (code - start));
                            }
                            return 0;
                        }
                }
                if (code > 0xFFFF)
                    return 0;
                int segCount = Font.ReadUInt16(data, sub + 6) / 2;
                int endCodes = sub + 14, startCodes = endCodes + segCount * 2 + 2;
                int deltas = startCodes + segCount * 2, rangeOffsets = deltas + segCount * 2;
                for (int i = 0; i < segCount; i++)
                {
                    if (code > Font.ReadUInt16(data, endCodes + i * 2))
                        continue;
                    int start = Font.ReadUInt16(data, startCodes + i * 2);
                    if (code < start)
                        return 0;
                    int delta = Font.ReadUInt16(data, deltas + i * 2), rangeOffset = Font.ReadUInt16(data, rangeOffsets + i * 2);
                    if (rangeOffset == 0)
                        return (ushort)((code + delta) & 0xFFFF);
                    int glyph = Font.ReadUInt16(data, rangeOffsets + i * 2 + rangeOffset + (int)(code - start) * 2);
                    return glyph == 0 ? (ushort)0 : (ushort)((glyph + delta) & 0xFFFF);
                }
                return 0;
            }
        }
    }

    /// <summary>
    /// The PostScript table's glyph names (format 1: the 258 standard Macintosh glyphs in order; format 2: an
    /// index per glyph into those names or into the table's own).
    /// </summary>
    internal class PostTable
    {
        private readonly Dictionary<string, ushort> _glyphs = new Dictionary<string, ushort>();

        internal static PostTable Read(byte[] data, int offset, int length)
        {
            if (length < 32)
                return null;
            uint version = Font.ReadUInt32(data, offset);
            var post = new PostTable();
            if (version == 0x00010000)
            {
                for (int i = 0; i < s_macGlyphNames.Length; i++)
                    post._glyphs[s_macGlyphNames[i]] = (ushort)i;
                return post;
            }
            if (version != 0x00020000)
                return null;
            int numGlyphs = Font.ReadUInt16(data, offset + 32);
            int indices = offset + 34;
            // the table's own names, Pascal strings after the indices
            var names = new List<string>();
            int p = indices + numGlyphs * 2, end = offset + length;
            while (p < end)
            {
                int len = data[p];
                if (p + 1 + len > end)
                    break;
                names.Add(Encoding.ASCII.GetString(data, p + 1, len));
                p += 1 + len;
            }
            for (int g = 0; g < numGlyphs; g++)
            {
                int index = Font.ReadUInt16(data, indices + g * 2);
                string name = index < 258 ? s_macGlyphNames[index] : index - 258 < names.Count ? names[index - 258] : null;
                if (name != null && !post._glyphs.ContainsKey(name))
                    post._glyphs[name] = (ushort)g;
            }
            return post;
        }

        /// <summary>
        /// The name of a glyph (the first name the table gives it); null for a glyph it names not.
        /// </summary>
        public string GetGlyphName(int glyphIndex)
        {
            foreach (var kv in _glyphs)
                if (kv.Value == glyphIndex)
                    return kv.Key;
            return null;
        }

        public bool TryGetGlyphIndex(string glyphName, out ushort index)
        {
            if (glyphName != null && _glyphs.TryGetValue(glyphName, out index))
                return true;
            index = 0;
            return false;
        }

        /// <summary>
        /// The standard Macintosh glyph order of the TrueType post table.
        /// </summary>
        static readonly string[] s_macGlyphNames =
        {
            ".notdef", ".null", "nonmarkingreturn", "space", "exclam", "quotedbl", "numbersign", "dollar", "percent",
            "ampersand", "quotesingle", "parenleft", "parenright", "asterisk", "plus", "comma", "hyphen", "period",
            "slash", "zero", "one", "two", "three", "four", "five", "six", "seven", "eight", "nine", "colon",
            "semicolon", "less", "equal", "greater", "question", "at", "A", "B", "C", "D", "E", "F", "G", "H", "I",
            "J", "K", "L", "M", "N", "O", "P", "Q", "R", "S", "T", "U", "V", "W", "X", "Y", "Z", "bracketleft",
            "backslash", "bracketright", "asciicircum", "underscore", "grave", "a", "b", "c", "d", "e", "f", "g", "h",
            "i", "j", "k", "l", "m", "n", "o", "p", "q", "r", "s", "t", "u", "v", "w", "x", "y", "z", "braceleft",
            "bar", "braceright", "asciitilde", "Adieresis", "Aring", "Ccedilla", "Eacute", "Ntilde", "Odieresis",
            "Udieresis", "aacute", "agrave", "acircumflex", "adieresis", "atilde", "aring", "ccedilla", "eacute",
            "egrave", "ecircumflex", "edieresis", "iacute", "igrave", "icircumflex", "idieresis", "ntilde", "oacute",
            "ograve", "ocircumflex", "odieresis", "otilde", "uacute", "ugrave", "ucircumflex", "udieresis", "dagger",
            "degree", "cent", "sterling", "section", "bullet", "paragraph", "germandbls", "registered", "copyright",
            "trademark", "acute", "dieresis", "notequal", "AE", "Oslash", "infinity", "plusminus", "lessequal",
            "greaterequal", "yen", "mu", "partialdiff", "summation", "product", "pi", "integral", "ordfeminine",
            "ordmasculine", "Omega", "ae", "oslash", "questiondown", "exclamdown", "logicalnot", "radical", "florin",
            "approxequal", "Delta", "guillemotleft", "guillemotright", "ellipsis", "nonbreakingspace", "Agrave",
            "Atilde", "Otilde", "OE", "oe", "endash", "emdash", "quotedblleft", "quotedblright", "quoteleft",
            "quoteright", "divide", "lozenge", "ydieresis", "Ydieresis", "fraction", "currency", "guilsinglleft",
            "guilsinglright", "fi", "fl", "daggerdbl", "periodcentered", "quotesinglbase", "quotedblbase",
            "perthousand", "Acircumflex", "Ecircumflex", "Aacute", "Edieresis", "Egrave", "Iacute", "Icircumflex",
            "Idieresis", "Igrave", "Oacute", "Ocircumflex", "apple", "Ograve", "Uacute", "Ucircumflex", "Ugrave",
            "dotlessi", "circumflex", "tilde", "macron", "breve", "dotaccent", "ring", "cedilla", "hungarumlaut",
            "ogonek", "caron", "Lslash", "lslash", "Scaron", "scaron", "Zcaron", "zcaron", "brokenbar", "Eth", "eth",
            "Yacute", "yacute", "Thorn", "thorn", "minus", "multiply", "onesuperior", "twosuperior", "threesuperior",
            "onehalf", "onequarter", "threequarters", "franc", "Gbreve", "gbreve", "Idotaccent", "Scedilla",
            "scedilla", "Cacute", "cacute", "Ccaron", "ccaron", "dcroat",
        };
    }
}
