// In no part: the document's font substitution of a text (C1PrintDocument.FontFragment and GetFontFragments),
// written from its caller (519's TextLayoutBase.AppendText: the text is cut into runs, each drawn with a font that
// has its glyphs: the wanted one where it has them, else the first installed font of a list of wide-coverage
// fonts that has them), and the font's character map it reads (C1FontSubSet's IsInvalid, FontFamilyName, HasGlyph:
// the TrueType cmap table, formats 4 and 12). A font whose data the GDI does not give (no such font, or no GDI on
// this system) is invalid: the caller keeps the wanted font for the whole text.
using System;
using System.Collections.Generic;
using System.Drawing;

namespace C1.FenleVel
{
    internal partial class C1FontSubSet
    {
        private static readonly Dictionary<string, C1FontSubSet> s_Cache = new Dictionary<string, C1FontSubSet>(StringComparer.OrdinalIgnoreCase);

        private string _familyName;
        private int _cmap = -2; // offset of the Unicode subtable read, -1 when there is none; -2 not looked up yet

        /// <summary>The font of that family, weight and slant (one object for each, kept).</summary>
        public static C1FontSubSet GetFontSubSet(string familyName, bool bold, bool italic)
        {
            string key = familyName + "|" + bold + "|" + italic;
            lock (s_Cache)
            {
                C1FontSubSet fss;
                if (!s_Cache.TryGetValue(key, out fss))
                {
                    FontStyle style = (bold ? FontStyle.Bold : FontStyle.Regular) | (italic ? FontStyle.Italic : FontStyle.Regular);
                    try
                    {
                        // a family that is not installed comes back as another (GDI+ substitutes): none read then
                        using (var font = new Font(familyName, 10f, style))
                            fss = string.Equals(font.Name, familyName, StringComparison.OrdinalIgnoreCase)
                                ? new C1FontSubSet(font) : new C1FontSubSet(new byte[0]);
                    }
                    catch (ArgumentException)
                    {
                        fss = new C1FontSubSet(new byte[0]);
                    }
                    fss._familyName = familyName;
                    s_Cache.Add(key, fss);
                }
                return fss;
            }
        }

        /// <summary>The family the font was asked for by.</summary>
        public string FontFamilyName
        {
            get { return _familyName; }
        }

        /// <summary>No font data or no Unicode character map: which characters it has is not known.</summary>
        public bool IsInvalid
        {
            get { return FindUnicodeCmap() < 0; }
        }

        /// <summary>Whether the font maps the character to a glyph (false for an invalid font).</summary>
        public bool HasGlyph(char ch)
        {
            int sub = FindUnicodeCmap();
            if (sub < 0)
                return false;
            int format = ReadUInt16(sub);
            if (format == 4)
            {
                int segX2 = ReadUInt16(sub + 6);
                int ends = sub + 14, starts = ends + segX2 + 2, deltas = starts + segX2, ranges = deltas + segX2;
                if (ranges + segX2 > _data.Length)
                    return false;
                for (int i = 0; i < segX2; i += 2)
                {
                    if (ReadUInt16(ends + i) < ch)
                        continue;
                    int start = ReadUInt16(starts + i);
                    if (start > ch)
                        return false;
                    int delta = ReadUInt16(deltas + i), rangeOffset = ReadUInt16(ranges + i);
                    if (rangeOffset == 0)
                        return ((ch + delta) & 0xFFFF) != 0;
                    int at = ranges + i + rangeOffset + 2 * (ch - start);
                    if (at + 2 > _data.Length)
                        return false;
                    int glyph = ReadUInt16(at);
                    return glyph != 0 && ((glyph + delta) & 0xFFFF) != 0;
                }
                return false;
            }
            if (format == 12)
            {
                long groups = ReadUInt32(sub + 12);
                for (long g = 0; g < groups; g++)
                {
                    int at = sub + 16 + (int)g * 12;
                    if (at + 12 > _data.Length)
                        break;
                    if (ch >= ReadUInt32(at) && ch <= ReadUInt32(at + 4))
                        return ReadUInt32(at + 8) + (ch - ReadUInt32(at)) != 0;
                }
            }
            return false;
        }

        /// <summary>The offset of the cmap subtable for Unicode (Windows Unicode BMP or full, else Unicode
        /// platform) of a format read here, or -1.</summary>
        private int FindUnicodeCmap()
        {
            if (_cmap != -2)
                return _cmap;
            _cmap = -1;
            int cmap = FindTable("cmap");
            if (cmap < 0 || cmap + 4 > _data.Length)
                return _cmap;
            int count = ReadUInt16(cmap + 2);
            int best = -1, bestRank = 0;
            for (int i = 0; i < count; i++)
            {
                int rec = cmap + 4 + i * 8;
                if (rec + 8 > _data.Length)
                    break;
                int platform = ReadUInt16(rec), encoding = ReadUInt16(rec + 2);
                int sub = cmap + (int)ReadUInt32(rec + 4);
                if (sub + 16 > _data.Length)
                    continue;
                int format = ReadUInt16(sub);
                if (format != 4 && format != 12)
                    continue;
                int rank = platform == 3 && encoding == 10 ? 3 : platform == 3 && encoding == 1 ? 2 : platform == 0 ? 1 : 0;
                if (rank > bestRank)
                {
                    best = sub;
                    bestRank = rank;
                }
            }
            _cmap = best;
            return _cmap;
        }
    }

    public partial class C1PrintDocument
    {
        /// <summary>The fonts tried, in order, for characters the wanted font has no glyph for.</summary>
        private static readonly string[] s_SubstituteFonts =
        {
            "Arial Unicode MS", "Segoe UI", "Segoe UI Symbol", "Microsoft YaHei", "SimSun", "MS Gothic",
            "Malgun Gothic", "Tahoma", "Arial",
        };

        /// <summary>A run of a text and the font it is drawn with.</summary>
        internal struct FontFragment
        {
            internal FontFragment(C1FontSubSet font, int length)
            {
                Font = font;
                Length = length;
            }

            public readonly C1FontSubSet Font;
            public readonly int Length;
        }

        /// <summary>Cuts <paramref name="text"/> into runs by the font that has their glyphs: the wanted font
        /// where it has them, else a substitute; characters no font has stay in the wanted font. An invalid wanted
        /// font gives one run. While <paramref name="generating"/>, each font used is taken into the document's
        /// fonts (HandleFont) with the characters it draws.</summary>
        internal IEnumerable<FontFragment> GetFontFragments(string text, string fontName, bool bold, bool italic, bool generating)
        {
            var result = new List<FontFragment>();
            if (string.IsNullOrEmpty(text))
                return result;
            C1FontSubSet wanted = C1FontSubSet.GetFontSubSet(fontName, bold, italic);
            if (wanted.IsInvalid)
            {
                result.Add(new FontFragment(wanted, text.Length));
                return result;
            }
            C1FontSubSet current = null;
            int start = 0;
            for (int i = 0; i < text.Length; i++)
            {
                C1FontSubSet font = FontForChar(wanted, text[i], bold, italic);
                if (font != current)
                {
                    if (current != null)
                        AddFontFragment(result, current, text, start, i, bold, italic, generating);
                    current = font;
                    start = i;
                }
            }
            AddFontFragment(result, current, text, start, text.Length, bold, italic, generating);
            return result;
        }

        private void AddFontFragment(List<FontFragment> result, C1FontSubSet font, string text, int start, int end, bool bold, bool italic, bool generating)
        {
            result.Add(new FontFragment(font, end - start));
            if (generating)
                HandleFont(text.Substring(start, end - start), font.FontFamilyName, 1, (bold ? FontStyle.Bold : FontStyle.Regular) | (italic ? FontStyle.Italic : FontStyle.Regular));
        }

        private static C1FontSubSet FontForChar(C1FontSubSet wanted, char ch, bool bold, bool italic)
        {
            // controls, white space and surrogate halves stay with the text around them in the wanted font
            if (char.IsControl(ch) || char.IsWhiteSpace(ch) || char.IsSurrogate(ch) || wanted.HasGlyph(ch))
                return wanted;
            foreach (string name in s_SubstituteFonts)
            {
                if (string.Equals(name, wanted.FontFamilyName, StringComparison.OrdinalIgnoreCase))
                    continue;
                C1FontSubSet substitute = C1FontSubSet.GetFontSubSet(name, bold, italic);
                if (substitute.HasGlyph(ch))
                    return substitute;
            }
            return wanted;
        }
    }
}
