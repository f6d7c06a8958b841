using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace GrapeCity.Documents.Text
{
    // Written from its callers (SystemFontCollection's lookups and fallback choice, U.CalcFontDiffIndex): the text
    // engine's font, read from a TrueType or OpenType file (or one face of a collection): its names (name table),
    // style, width class, PANOSE, family class and embedding rights (OS/2), fixed pitch (post), the characters it
    // maps (cmap formats 4 and 12) and whether it has vertical metrics (vhea) and glyph positioning (GPOS). Only the
    // members the built callers use.

    /// <summary>
    /// The style bits a font collection matches faces by.
    /// </summary>
    [Flags]
    internal enum FontFlags
    {
        None = 0,
        Bold = 1,
        Italic = 2,
        BoldItalic = Bold | Italic,
    }

    /// <summary>
    /// A font collection (SystemFontCollection).
    /// </summary>
    internal interface IFontCollection
    {
    }

    /// <summary>
    /// The font collection; the system collection takes its shared empty result from it.
    /// </summary>
    /// <summary>
    /// A family name of a font as its name table gives it in one of its languages.
    /// </summary>
    internal readonly struct FamilyName
    {
        public FamilyName(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public override string ToString() => Name;
    }

    internal class FontCollection
    {
        internal static readonly Font[] EmptyFontArr = new Font[0];

        private static SystemFontCollection s_systemFonts;

        /// <summary>
        /// The fonts installed on the machine (the TrueType/OpenType files and collections in the system's and the
        /// user's font folders), read once; empty when SystemFontCollection.NoSystemFonts is set.
        /// </summary>
        public static SystemFontCollection SystemFonts
        {
            get
            {
                if (s_systemFonts == null)
                {
                    var fonts = new List<Font>();
                    if (!SystemFontCollection.NoSystemFonts)
                        foreach (var dir in FontFolders())
                            foreach (var path in System.IO.Directory.EnumerateFiles(dir, "*.*", System.IO.SearchOption.AllDirectories))
                            {
                                string ext = System.IO.Path.GetExtension(path).ToLowerInvariant();
                                if (ext != ".ttf" && ext != ".otf" && ext != ".ttc")
                                    continue;
                                try
                                {
                                    fonts.Add(Font.FromFile(path));
                                }
                                catch (Exception)
                                {
                                    // A file that is no font this engine reads is skipped.
                                }
                            }
                    System.Threading.Interlocked.CompareExchange(ref s_systemFonts, new SystemFontCollection(fonts, new List<string>()), null);
                }
                return s_systemFonts;
            }
        }

        private static IEnumerable<string> FontFolders()
        {
            var dirs = new List<string>
            {
                Environment.GetFolderPath(Environment.SpecialFolder.Fonts),
                "/usr/share/fonts", "/usr/local/share/fonts",
                System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".fonts"),
                System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local/share/fonts"),
            };
            foreach (var dir in dirs)
                if (!string.IsNullOrEmpty(dir) && System.IO.Directory.Exists(dir))
                    yield return dir;
        }
    }

    /// <summary>
    /// A link from a font to the end-user-defined-character font that supplies the characters it lacks.
    /// </summary>
    internal class FontLink
    {
        public FontLink(Font font)
        {
            Font = font;
        }

        public Font Font { get; }
    }

    internal partial class Font
    {
        readonly Dictionary<uint, (int offset, int length)> _tables = new Dictionary<uint, (int, int)>();
        readonly List<string> _familyNames = new List<string>();
        // sorted, non-overlapping code point ranges [start, end]
        int[] _rangeStarts = Array.Empty<int>();
        int[] _rangeEnds = Array.Empty<int>();

        readonly byte[] _data;
        int _cmapSubtable = -1;

        Font(string fontPath, byte[] data, int faceIndex)
        {
            FontPath = fontPath;
            _data = data;
            int dir = 0;
            uint tag = ReadUInt32(data, 0);
            if (tag == Const.TTCHeaderTag)
            {
                if (faceIndex < 0 || faceIndex >= (int)ReadUInt32(data, 8))
                    throw new ArgumentOutOfRangeException(nameof(faceIndex));
                dir = (int)ReadUInt32(data, 12 + 4 * faceIndex);
                tag = ReadUInt32(data, dir);
            }
            if (tag != Const.TrueTypeTag && tag != Const.TrueType2Tag && tag != Const.CFFHeaderTag)
                throw new InvalidDataException("Not a TrueType or OpenType font.");
            HasCFF = tag == Const.CFFHeaderTag;
            int numTables = ReadUInt16(data, dir + 4);
            for (int i = 0; i < numTables; i++)
            {
                int rec = dir + Const.OffsetTableSize + i * Const.TableRecordSize;
                _tables[ReadUInt32(data, rec)] = ((int)ReadUInt32(data, rec + 8), (int)ReadUInt32(data, rec + 12));
            }
            ReadNames(data);
            ReadOS2(data);
            ReadCmap(data);
            if (TryGetTable("post", out int post, out int postLength) && postLength >= 16)
                IsFixedPitch = ReadUInt32(data, post + 12) != 0;
            if (TryGetTable("head", out int head, out _) && !TryGetTable("OS/2", out _, out _))
            {
                // no OS/2 table: the style comes from head.macStyle
                int macStyle = ReadUInt16(data, head + 44);
                Flags = ((macStyle & 1) != 0 ? FontFlags.Bold : 0) | ((macStyle & 2) != 0 ? FontFlags.Italic : 0);
            }
            IsVerticalFont = TryGetTable("vhea", out _, out _);
            HasGPOS = TryGetTable("GPOS", out _, out _);
        }

        /// <summary>
        /// Reads the font (face faceIndex of a collection) from its file.
        /// </summary>
        public static Font FromFile(string fontPath, int faceIndex = 0)
        {
            return new Font(Path.GetFullPath(fontPath), File.ReadAllBytes(fontPath), faceIndex);
        }

        public string FontPath { get; }

        static int _idCounter;
        readonly int _innerID = System.Threading.Interlocked.Increment(ref _idCounter);

        /// <summary>
        /// A number that no other font of this process has (the drawing layer's font cache keys its faces by it).
        /// </summary>
        public int InnerID => _innerID;

        public bool HasCFF { get; }

        public string FontFamilyName { get; private set; } = string.Empty;

        public string TypographicFamilyName { get; private set; } = string.Empty;

        public string FullFontName { get; private set; } = string.Empty;

        public FontFlags Flags { get; private set; }

        public bool FontBold => (Flags & FontFlags.Bold) != 0;

        public bool FontItalic => (Flags & FontFlags.Italic) != 0;

        /// <summary>
        /// The ten PANOSE classification bytes (zeros when the font has none).
        /// </summary>
        public byte[] Panose { get; private set; } = new byte[10];

        /// <summary>
        /// The IBM font family class and subclass (OS/2 sFamilyClass).
        /// </summary>
        public int FamilyClass { get; private set; }

        /// <summary>
        /// False when the font's licence restricts embedding (OS/2 fsType: restricted licence, or bitmap only).
        /// </summary>
        public bool CanEmbed { get; private set; } = true;

        public bool IsFixedPitch { get; private set; }

        /// <summary>
        /// The family names the name table gives in all its languages (family and typographic family).
        /// </summary>
        public IList<FamilyName> LocalFamilyNames => _familyNames.ConvertAll(n => new FamilyName(n));

        /// <summary>
        /// The number of glyphs (maxp).
        /// </summary>
        public int NumGlyphs => TryGetTable("maxp", out int maxp, out int length) && length >= 6 ? ReadUInt16(_data, maxp + 4) : 0;

        /// <summary>
        /// The OS/2 weight class (100 to 900; 400 when the font has no OS/2 table).
        /// </summary>
        public int WeightClass { get; private set; } = 400;

        /// <summary>
        /// The OS/2 width class (1 to 9; 5, normal, when the font has no OS/2 table).
        /// </summary>
        public int WidthClass { get; private set; } = 5;

        /// <summary>
        /// The OS/2 fsSelection oblique bit.
        /// </summary>
        public bool FontOblique { get; private set; }

        /// <summary>
        /// The IBM family class (the high byte of FamilyClass) is one of the serif classes: oldstyle, transitional,
        /// modern, Clarendon, slab or freeform serifs.
        /// </summary>
        public bool IsSerifFont
        {
            get
            {
                int cls = FamilyClass >> 8;
                return cls >= 1 && cls <= 5 || cls == 7;
            }
        }

        /// <summary>
        /// The IBM family class is Scripts, or the PANOSE family kind is Latin hand written.
        /// </summary>
        public bool IsScriptFont => FamilyClass >> 8 == 10 || Panose[0] == 3;

        bool _noSubsetting;

        /// <summary>
        /// True unless the font's licence forbids subsetting (OS/2 fsType bit 8) or it has no glyph data to subset.
        /// </summary>
        public bool CanSubset => !_noSubsetting && (HasCFF || TryGetTable("glyf", out _, out _) && TryGetTable("loca", out _, out _));

        /// <summary>
        /// The font's bytes when it was not read from a file of its own (none here: FontWriter then reads FontPath).
        /// </summary>
        public byte[] FontData => null;

        /// <summary>
        /// The font file's bytes and the place of a table in them, for the subsetter.
        /// </summary>
        internal byte[] FileData => _data;

        internal bool TryGetTableData(string tag, out int offset, out int length) => TryGetTable(tag, out offset, out length);

        /// <summary>
        /// The glyph the font's character map gives codePoint, 0 (the missing glyph) when it maps none.
        /// </summary>
        internal int GetGlyphId(int codePoint)
        {
            if (_cmapSubtable < 0 || !ContainsCodePoint(codePoint))
                return 0;
            var data = _data;
            int sub = _cmapSubtable;
            if (ReadUInt16(data, sub) == 12)
            {
                int groups = (int)ReadUInt32(data, sub + 12);
                for (int i = 0; i < groups; i++)
                {
                    int g = sub + 16 + i * 12;
                    uint start = ReadUInt32(data, g), end = ReadUInt32(data, g + 4);
                    if ((uint)codePoint >= start && (uint)codePoint <= end)
                        return (int)(ReadUInt32(data, g + 8) + ((uint)codePoint - start));
                }
                return 0;
            }
            int segCount = ReadUInt16(data, sub + 6) / 2;
            int endCodes = sub + 14, startCodes = endCodes + segCount * 2 + 2;
            int deltas = startCodes + segCount * 2, rangeOffsets = deltas + segCount * 2;
            for (int i = 0; i < segCount; i++)
            {
                if (codePoint > ReadUInt16(data, endCodes + i * 2))
                    continue;
                int start = ReadUInt16(data, startCodes + i * 2);
                if (codePoint < start)
                    return 0;
                int delta = ReadUInt16(data, deltas + i * 2), rangeOffset = ReadUInt16(data, rangeOffsets + i * 2);
                if (rangeOffset == 0)
                    return (codePoint + delta) & 0xFFFF;
                int glyph = ReadUInt16(data, rangeOffsets + i * 2 + rangeOffset + (codePoint - start) * 2);
                return glyph == 0 ? 0 : (glyph + delta) & 0xFFFF;
            }
            return 0;
        }

        public bool IsVerticalFont { get; }

        public bool HasGPOS { get; }

        /// <summary>
        /// True if any of the font's family names (in any language, and its typographic family) is fontFamilyName,
        /// ignoring case.
        /// </summary>
        public bool MatchFontFamilyName(string fontFamilyName)
        {
            foreach (var name in _familyNames)
                if (string.Compare(name, fontFamilyName, StringComparison.OrdinalIgnoreCase) == 0)
                    return true;
            return false;
        }

        /// <summary>
        /// True if the font's file is named fontFileName (a bare name or a path), ignoring case.
        /// </summary>
        public bool EqualFileName(string fontFileName, CompareInfo compareInfo)
        {
            return FontPath != null &&
                compareInfo.Compare(Path.GetFileName(FontPath), Path.GetFileName(fontFileName), CompareOptions.IgnoreCase) == 0;
        }

        public bool ContainsCodePoint(int codePoint)
        {
            int lo = 0, hi = _rangeStarts.Length - 1;
            while (lo <= hi)
            {
                int mid = (lo + hi) >> 1;
                if (codePoint < _rangeStarts[mid])
                    hi = mid - 1;
                else if (codePoint > _rangeEnds[mid])
                    lo = mid + 1;
                else
                    return true;
            }
            return false;
        }

        /// <summary>
        /// The end-user-defined-character font linked to this font for codePoint. Such links are a Windows system
        /// setting that this engine reads nowhere, so a font has none.
        /// </summary>
        public FontLink ChooseEudcFontLink(int codePoint, bool embeddable)
        {
            return null;
        }

        bool TryGetTable(string tag, out int offset, out int length)
        {
            uint t = (uint)(tag[0] << 24 | tag[1] << 16 | tag[2] << 8 | tag[3]);
            if (_tables.TryGetValue(t, out var rec))
            {
                (offset, length) = rec;
                return true;
            }
            offset = length = 0;
            return false;
        }

        void ReadNames(byte[] data)
        {
            if (!TryGetTable("name", out int name, out _))
                return;
            int count = ReadUInt16(data, name + 2);
            int strings = name + ReadUInt16(data, name + 4);
            var best = new Dictionary<int, (int rank, string value)>();
            for (int i = 0; i < count; i++)
            {
                int rec = name + 6 + i * 12;
                int platform = ReadUInt16(data, rec), encoding = ReadUInt16(data, rec + 2);
                int language = ReadUInt16(data, rec + 4), nameId = ReadUInt16(data, rec + 6);
                int length = ReadUInt16(data, rec + 8), offset = ReadUInt16(data, rec + 10);
                if (nameId != 1 && nameId != 4 && nameId != 16)
                    continue;
                string value;
                int rank;
                if (platform == 3 || platform == 0)
                {
                    value = Encoding.BigEndianUnicode.GetString(data, strings + offset, length);
                    rank = platform == 3 && language == 0x409 ? 0 : 1;
                }
                else if (platform == 1 && encoding == 0)
                {
                    value = Encoding.Latin1.GetString(data, strings + offset, length);
                    rank = language == 0 ? 2 : 3;
                }
                else
                    continue;
                if (nameId != 4 && value.Length > 0 && !_familyNames.Contains(value))
                    _familyNames.Add(value);
                if (!best.TryGetValue(nameId, out var cur) || rank < cur.rank)
                    best[nameId] = (rank, value);
            }
            if (best.TryGetValue(1, out var family))
                FontFamilyName = family.value;
            TypographicFamilyName = best.TryGetValue(16, out var typo) ? typo.value : FontFamilyName;
            if (best.TryGetValue(4, out var full))
                FullFontName = full.value;
        }

        void ReadOS2(byte[] data)
        {
            if (!TryGetTable("OS/2", out int os2, out int length) || length < 64)
                return;
            int fsType = ReadUInt16(data, os2 + 8);
            // bits 0-3: 2 = restricted licence embedding; bit 8: no subsetting; bit 9: bitmap embedding only
            CanEmbed = (fsType & 0x000F) != 0x0002 && (fsType & 0x0200) == 0;
            _noSubsetting = (fsType & 0x0100) != 0;
            FamilyClass = (short)ReadUInt16(data, os2 + 30);
            Panose = new byte[10];
            Array.Copy(data, os2 + 32, Panose, 0, 10);
            WeightClass = ReadUInt16(data, os2 + 4);
            WidthClass = ReadUInt16(data, os2 + 6);
            int fsSelection = ReadUInt16(data, os2 + 62);
            FontOblique = (fsSelection & 0x200) != 0;
            // bit 0 italic, bit 5 bold, bit 9 oblique
            Flags = ((fsSelection & 0x20) != 0 ? FontFlags.Bold : 0) |
                    ((fsSelection & 0x201) != 0 ? FontFlags.Italic : 0);
        }

        void ReadCmap(byte[] data)
        {
            if (!TryGetTable("cmap", out int cmap, out _))
                return;
            int count = ReadUInt16(data, cmap + 2);
            int chosen = -1, chosenRank = int.MaxValue;
            for (int i = 0; i < count; i++)
            {
                int rec = cmap + 4 + i * 8;
                int platform = ReadUInt16(data, rec), encoding = ReadUInt16(data, rec + 2);
                int sub = cmap + (int)ReadUInt32(data, rec + 4);
                int format = ReadUInt16(data, sub);
                int rank = format == 12 && (platform == 3 && encoding == 10 || platform == 0) ? 0
                    : format == 4 && (platform == 3 && encoding == 1 || platform == 0) ? 1
                    : int.MaxValue;
                if (rank < chosenRank)
                {
                    chosen = sub;
                    chosenRank = rank;
                }
            }
            if (chosen < 0)
                return;
            _cmapSubtable = chosen;
            var starts = new List<int>();
            var ends = new List<int>();
            if (ReadUInt16(data, chosen) == 12)
            {
                int groups = (int)ReadUInt32(data, chosen + 12);
                for (int i = 0; i < groups; i++)
                {
                    int g = chosen + 16 + i * 12;
                    if (ReadUInt32(data, g + 8) != 0 || ReadUInt32(data, g + 4) != ReadUInt32(data, g))
                        Add(starts, ends, (int)ReadUInt32(data, g), (int)ReadUInt32(data, g + 4), ReadUInt32(data, g + 8) == 0);
                }
            }
            else
            {
                int segCount = ReadUInt16(data, chosen + 6) / 2;
                int endCodes = chosen + 14, startCodes = endCodes + segCount * 2 + 2;
                int deltas = startCodes + segCount * 2, rangeOffsets = deltas + segCount * 2;
                for (int i = 0; i < segCount; i++)
                {
                    int end = ReadUInt16(data, endCodes + i * 2), start = ReadUInt16(data, startCodes + i * 2);
                    int delta = ReadUInt16(data, deltas + i * 2), rangeOffset = ReadUInt16(data, rangeOffsets + i * 2);
                    if (start == 0xFFFF)
                        continue;
                    if (rangeOffset == 0)
                    {
                        // a character maps to glyph (c + delta) mod 65536; glyph 0 is the missing glyph
                        for (int c = start; c <= end; c++)
                            if (((c + delta) & 0xFFFF) != 0)
                                Add(starts, ends, c, c, false);
                    }
                    else
                    {
                        for (int c = start; c <= end; c++)
                        {
                            int at = rangeOffsets + i * 2 + rangeOffset + (c - start) * 2;
                            if (ReadUInt16(data, at) != 0)
                                Add(starts, ends, c, c, false);
                        }
                    }
                }
            }
            _rangeStarts = starts.ToArray();
            _rangeEnds = ends.ToArray();
        }

        // Appends [start, end] to the sorted ranges, merging it with the last one when they touch; a range whose
        // first code maps to glyph 0 (a format 12 group starting at the missing glyph) starts one code later.
        static void Add(List<int> starts, List<int> ends, int start, int end, bool firstIsMissing)
        {
            if (firstIsMissing)
                start++;
            if (start > end)
                return;
            int last = ends.Count - 1;
            if (last >= 0 && start <= ends[last] + 1)
                ends[last] = Math.Max(ends[last], end);
            else
            {
                starts.Add(start);
                ends.Add(end);
            }
        }

        internal static int ReadUInt16(byte[] data, int i) => data[i] << 8 | data[i + 1];

        internal static uint ReadUInt32(byte[] data, int i) => (uint)(data[i] << 24 | data[i + 1] << 16 | data[i + 2] << 8 | data[i + 3]);
    }
}
