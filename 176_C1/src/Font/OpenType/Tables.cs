// Written from their callers (OpenTypeSourceParser in FontSourceParser.cs, the viewers' TrueType and CIDFontType2
// fonts): the sfnt tables C1.Font reads, which stand in no part. Each Parser reads from the reader's current
// position, where OpenTypeSourceParser has put it (the table's offset).
using System;
using System.Collections.Generic;
using System.Text;
using C1.Font.Shape;

namespace C1.Font.OpenType
{
    /// <summary>The font header: units per em and the loca format.</summary>
    internal class HeadTable : FontSourceMember
    {
        public float Version { get; private set; }
        public float FontRevision { get; private set; }
        public uint MagicNumber { get; private set; }
        public ushort Flags { get; private set; }
        public ushort UnitsPerEm { get; private set; }
        public short XMin { get; private set; }
        public short YMin { get; private set; }
        public short XMax { get; private set; }
        public short YMax { get; private set; }
        public ushort MacStyle { get; private set; }
        public short IndexToLocFormat { get; private set; }

        public override void Parser(FontSourceReader reader)
        {
            Version = reader.GetFixed();
            FontRevision = reader.GetFixed();
            reader.GetULong(); // checkSumAdjustment
            MagicNumber = reader.GetULong();
            Flags = reader.GetUShort();
            UnitsPerEm = reader.GetUShort();
            reader.GetDateTime(); // created
            reader.GetDateTime(); // modified
            XMin = reader.GetShort();
            YMin = reader.GetShort();
            XMax = reader.GetShort();
            YMax = reader.GetShort();
            MacStyle = reader.GetUShort();
            reader.GetUShort(); // lowestRecPPEM
            reader.GetShort(); // fontDirectionHint
            IndexToLocFormat = reader.GetShort();
        }
    }

    /// <summary>The horizontal header: metrics and the number of long horizontal metrics.</summary>
    internal class HheaTable : FontSourceMember
    {
        public short Ascender { get; private set; }
        public short Descender { get; private set; }
        public short LineGap { get; private set; }
        public ushort AdvanceWidthMax { get; private set; }
        public ushort NumberOfHMetrics { get; private set; }

        public override void Parser(FontSourceReader reader)
        {
            reader.GetFixed(); // version
            Ascender = reader.GetShort();
            Descender = reader.GetShort();
            LineGap = reader.GetShort();
            AdvanceWidthMax = reader.GetUShort();
            for (int i = 0; i < 11; i++)
                reader.GetShort(); // side bearings, extent, caret, reserved, metricDataFormat
            NumberOfHMetrics = reader.GetUShort();
        }
    }

    /// <summary>The maximum profile: the number of glyphs.</summary>
    internal class MaxpTable : FontSourceMember
    {
        public ushort NumGlyphs { get; private set; }

        public override void Parser(FontSourceReader reader)
        {
            reader.GetFixed(); // version
            NumGlyphs = reader.GetUShort();
        }
    }

    /// <summary>The horizontal metrics: glyphs past the last long metric share its advance width.</summary>
    internal class HmtxTable : FontSourceMember
    {
        private ushort[] _advanceWidths;
        private short[] _leftSideBearings;

        public ushort NumberOfHMetrics { get; set; }
        public ushort NumGlyphs { get; set; }

        public override void Parser(FontSourceReader reader)
        {
            _advanceWidths = new ushort[NumberOfHMetrics];
            _leftSideBearings = new short[Math.Max((int)NumGlyphs, NumberOfHMetrics)];
            for (int i = 0; i < NumberOfHMetrics; i++)
            {
                _advanceWidths[i] = reader.GetUShort();
                _leftSideBearings[i] = reader.GetShort();
            }
            for (int i = NumberOfHMetrics; i < NumGlyphs; i++)
                _leftSideBearings[i] = reader.GetShort();
        }

        public ushort GetAdvanceWidth(ushort glyphIndex)
        {
            if (_advanceWidths.Length == 0)
                return 0;
            return _advanceWidths[Math.Min((int)glyphIndex, _advanceWidths.Length - 1)];
        }
    }

    /// <summary>The glyph locations: NumGlyphs + 1 offsets into glyf, short (halved) or long.</summary>
    internal class LocaTable : FontSourceMember
    {
        public ushort NumGlyphs { get; set; }
        public short IndexToLocFormat { get; set; }
        public uint[] Offsets { get; private set; }

        public override void Parser(FontSourceReader reader)
        {
            Offsets = new uint[NumGlyphs + 1];
            for (int i = 0; i <= NumGlyphs; i++)
                Offsets[i] = IndexToLocFormat == 0 ? (uint)reader.GetUShort() * 2 : reader.GetULong();
        }
    }

    /// <summary>The glyph data: each glyph read on demand from its loca range.</summary>
    internal class GlyfTable
    {
        private readonly LocaTable _loca;
        private readonly TableRecord _record;
        private readonly FontSourceReader _reader;

        public GlyfTable(LocaTable loca, TableRecord record, FontSourceReader reader)
        {
            _loca = loca;
            _record = record;
            _reader = reader;
        }

        /// <summary>The glyph, or null when the index is out of range or the glyph has no outline (a space).</summary>
        public Glyf GetGlyf(ushort glyphIndex)
        {
            var contours = GetContours(glyphIndex, 0);
            return contours == null ? null : new Glyf(contours);
        }

        private List<PointRec[]> GetContours(ushort glyphIndex, int depth)
        {
            if (glyphIndex + 1 >= _loca.Offsets.Length || depth > 8)
                return null;
            uint start = _loca.Offsets[glyphIndex];
            if (_loca.Offsets[glyphIndex + 1] <= start)
                return null;
            _reader.Offset = _record.Offset + start;
            short numberOfContours = _reader.GetShort();
            _reader.GetShort(); _reader.GetShort(); _reader.GetShort(); _reader.GetShort(); // bounding box
            return numberOfContours >= 0 ? ReadSimple(numberOfContours) : ReadComposite(depth);
        }

        private List<PointRec[]> ReadSimple(int numberOfContours)
        {
            var ends = new ushort[numberOfContours];
            for (int i = 0; i < numberOfContours; i++)
                ends[i] = _reader.GetUShort();
            int count = numberOfContours == 0 ? 0 : ends[numberOfContours - 1] + 1;
            ushort instructionLength = _reader.GetUShort();
            _reader.Offset += instructionLength;

            var flags = new byte[count];
            for (int i = 0; i < count; i++)
            {
                byte flag = _reader.GetByte();
                flags[i] = flag;
                if ((flag & 8) != 0)
                {
                    int repeat = _reader.GetByte();
                    for (int r = 0; r < repeat && i + 1 < count; r++)
                        flags[++i] = flag;
                }
            }
            var xs = ReadCoordinates(flags, 2, 16);
            var ys = ReadCoordinates(flags, 4, 32);

            var contours = new List<PointRec[]>();
            int first = 0;
            foreach (ushort end in ends)
            {
                var contour = new PointRec[end - first + 1];
                for (int i = first; i <= end; i++)
                    contour[i - first] = new PointRec(xs[i], ys[i], (flags[i] & 1) != 0);
                contours.Add(contour);
                first = end + 1;
            }
            return contours;
        }

        private int[] ReadCoordinates(byte[] flags, byte shortFlag, byte sameFlag)
        {
            var values = new int[flags.Length];
            int value = 0;
            for (int i = 0; i < flags.Length; i++)
            {
                if ((flags[i] & shortFlag) != 0)
                {
                    int delta = _reader.GetByte();
                    value += (flags[i] & sameFlag) != 0 ? delta : -delta;
                }
                else if ((flags[i] & sameFlag) == 0)
                {
                    value += _reader.GetShort();
                }
                values[i] = value;
            }
            return values;
        }

        private List<PointRec[]> ReadComposite(int depth)
        {
            var contours = new List<PointRec[]>();
            ushort flags;
            do
            {
                flags = _reader.GetUShort();
                ushort component = _reader.GetUShort();
                double dx, dy;
                if ((flags & 1) != 0)
                {
                    dx = _reader.GetShort();
                    dy = _reader.GetShort();
                }
                else
                {
                    dx = (sbyte)_reader.GetByte();
                    dy = (sbyte)_reader.GetByte();
                }
                double a = 1, b = 0, c = 0, d = 1;
                if ((flags & 8) != 0)
                    a = d = _reader.GetFloat();
                else if ((flags & 0x40) != 0)
                {
                    a = _reader.GetFloat();
                    d = _reader.GetFloat();
                }
                else if ((flags & 0x80) != 0)
                {
                    a = _reader.GetFloat();
                    b = _reader.GetFloat();
                    c = _reader.GetFloat();
                    d = _reader.GetFloat();
                }
                long next = _reader.Offset;
                // component offsets are x/y values (ARGS_ARE_XY_VALUES); point matching is not followed
                var parts = GetContours(component, depth + 1);
                if (parts != null)
                {
                    foreach (var part in parts)
                    {
                        var moved = new PointRec[part.Length];
                        for (int i = 0; i < part.Length; i++)
                        {
                            var p = part[i].Point;
                            moved[i] = new PointRec(p.X * a + p.Y * c + dx, p.X * b + p.Y * d + dy, part[i].OnCurve);
                        }
                        contours.Add(moved);
                    }
                }
                _reader.Offset = next;
            } while ((flags & 0x20) != 0);
            return contours;
        }
    }

    /// <summary>One glyph's contours in font units.</summary>
    internal class Glyf
    {
        public Glyf(List<PointRec[]> contours)
        {
            Contours = contours;
        }

        public List<PointRec[]> Contours { get; private set; }

        public C1PathGeometry GetGlyphOutlines(double fontSize, double unitsPerEm, C1FillRule fillRule)
        {
            return PathHelper.ContoursToPathData(Contours, fontSize, unitsPerEm, fillRule);
        }
    }

    /// <summary>The character to glyph index mapping: its encoding records and their subtables.</summary>
    internal class CMapTable : FontSourceMember
    {
        private readonly TableRecord _record;
        private readonly List<CMap> _maps = new List<CMap>();

        public CMapTable(TableRecord record)
        {
            _record = record;
        }

        public override void Parser(FontSourceReader reader)
        {
            reader.GetUShort(); // version
            ushort numTables = reader.GetUShort();
            for (int i = 0; i < numTables; i++)
            {
                var platform = (PlatformID)reader.GetUShort();
                ushort encoding = reader.GetUShort();
                uint offset = reader.GetULong();
                long next = reader.Offset;
                reader.Offset = _record.Offset + offset;
                var map = CMap.Read(reader, platform, encoding);
                if (map != null)
                    _maps.Add(map);
                reader.Offset = next;
            }
        }

        /// <summary>The subtable for a platform and encoding, or null when the font has none.</summary>
        public CMap GetCMap(PlatformID platform, int encodingId)
        {
            foreach (var map in _maps)
                if (map.Platform == platform && map.EncodingId == encodingId)
                    return map;
            return null;
        }
    }

    /// <summary>One cmap subtable (formats 0, 4, 6 and 12), read into a code to glyph map.</summary>
    internal class CMap
    {
        private readonly Dictionary<uint, ushort> _glyphs = new Dictionary<uint, ushort>();

        public PlatformID Platform { get; private set; }
        public int EncodingId { get; private set; }
        public ushort Format { get; private set; }

        internal static CMap Read(FontSourceReader reader, PlatformID platform, ushort encoding)
        {
            var map = new CMap { Platform = platform, EncodingId = encoding };
            map.Format = reader.GetUShort();
            switch (map.Format)
            {
                case 0:
                    reader.GetUShort(); reader.GetUShort(); // length, language
                    for (uint code = 0; code < 256; code++)
                        map.Set(code, reader.GetByte());
                    break;
                case 4:
                    map.ReadFormat4(reader);
                    break;
                case 6:
                    reader.GetUShort(); reader.GetUShort();
                    ushort firstCode = reader.GetUShort();
                    ushort entryCount = reader.GetUShort();
                    for (uint i = 0; i < entryCount; i++)
                        map.Set(firstCode + i, reader.GetUShort());
                    break;
                case 12:
                    reader.GetUShort(); reader.GetULong(); reader.GetULong(); // reserved, length, language
                    uint groups = reader.GetULong();
                    for (uint g = 0; g < groups; g++)
                    {
                        uint startChar = reader.GetULong(), endChar = reader.GetULong(), startGlyph = reader.GetULong();
                        for (uint code = startChar; code <= endChar && code - startChar < 0x10000; code++)
                            map.Set(code, (ushort)(startGlyph + code - startChar));
                    }
                    break;
                default:
                    return null;
            }
            return map;
        }

        private void ReadFormat4(FontSourceReader reader)
        {
            reader.GetUShort(); reader.GetUShort(); // length, language
            int segCount = reader.GetUShort() / 2;
            reader.GetUShort(); reader.GetUShort(); reader.GetUShort(); // search hints
            var ends = new ushort[segCount];
            var starts = new ushort[segCount];
            var deltas = new short[segCount];
            var rangeOffsets = new ushort[segCount];
            for (int i = 0; i < segCount; i++) ends[i] = reader.GetUShort();
            reader.GetUShort(); // reservedPad
            for (int i = 0; i < segCount; i++) starts[i] = reader.GetUShort();
            for (int i = 0; i < segCount; i++) deltas[i] = reader.GetShort();
            long rangeOffsetsStart = reader.Offset;
            for (int i = 0; i < segCount; i++) rangeOffsets[i] = reader.GetUShort();
            for (int i = 0; i < segCount; i++)
            {
                for (uint code = starts[i]; code <= ends[i] && code != 0xFFFF; code++)
                {
                    ushort glyph;
                    if (rangeOffsets[i] == 0)
                        glyph = (ushort)(code + deltas[i]);
                    else
                    {
                        reader.Offset = rangeOffsetsStart + i * 2 + rangeOffsets[i] + (code - starts[i]) * 2;
                        glyph = reader.GetUShort();
                        if (glyph != 0)
                            glyph = (ushort)(glyph + deltas[i]);
                    }
                    Set(code, glyph);
                }
            }
        }

        private void Set(uint code, ushort glyph)
        {
            if (glyph != 0)
                _glyphs[code] = glyph;
        }

        /// <summary>The glyph of a character code; 0 (.notdef) when the subtable does not map it.</summary>
        public ushort GetGlyphId(uint code)
        {
            ushort glyph;
            return _glyphs.TryGetValue(code, out glyph) ? glyph : (ushort)0;
        }
    }

    /// <summary>The naming table's records.</summary>
    internal class NameTable : FontSourceMember
    {
        private long _start;

        public List<KeyValuePair<ushort, string>> Names { get; private set; }

        public static NameTable CreateInstance(FontSourceReader reader)
        {
            return new NameTable { _start = reader.Offset };
        }

        public override void Parser(FontSourceReader reader)
        {
            Names = new List<KeyValuePair<ushort, string>>();
            reader.GetUShort(); // format
            ushort count = reader.GetUShort();
            ushort stringOffset = reader.GetUShort();
            for (int i = 0; i < count; i++)
            {
                ushort platform = reader.GetUShort();
                reader.GetUShort(); reader.GetUShort(); // encoding, language
                ushort nameId = reader.GetUShort();
                ushort length = reader.GetUShort();
                ushort offset = reader.GetUShort();
                long next = reader.Offset;
                reader.Offset = _start + stringOffset + offset;
                byte[] bytes = reader.GetByteArray(length);
                string text = platform == (ushort)PlatformID.Macintosh
                    ? Encoding.UTF8.GetString(bytes, 0, bytes.Length)
                    : Encoding.BigEndianUnicode.GetString(bytes, 0, bytes.Length);
                Names.Add(new KeyValuePair<ushort, string>(nameId, text));
                reader.Offset = next;
            }
        }
    }

    /// <summary>The PostScript table: its version picks how glyph names are held.</summary>
    internal abstract class PostTable : FontSourceMember
    {
        public float ItalicAngle { get; private set; }
        public short UnderlinePosition { get; private set; }
        public short UnderlineThickness { get; private set; }
        public uint IsFixedPitch { get; private set; }

        /// <summary>The version 1.0, 2.0, 2.5 or 3.0 that starts the table; the reader stays where it was.</summary>
        internal static string ReadVersion(FontSourceReader reader)
        {
            long start = reader.Offset;
            ushort major = reader.GetUShort();
            ushort minor = reader.GetUShort();
            reader.Offset = start;
            return new Version(major, (ushort)(minor >> 12)).ToString();
        }

        /// <summary>The table for the version found, or null for a version the parser does not know.</summary>
        public static PostTable CreateInstance(FontSourceReader reader)
        {
            switch (ReadVersion(reader))
            {
                case Constant.VERSIONONEZERO: return new PostVersion1();
                case Constant.VERSIONTWOZERO: return new PostVersion2();
                case Constant.VERSIONTHREEZERO: return new PostVersion3();
                default: return null;
            }
        }

        public override void Parser(FontSourceReader reader)
        {
            reader.GetFixed(); // version
            ItalicAngle = reader.GetFixed();
            UnderlinePosition = reader.GetShort();
            UnderlineThickness = reader.GetShort();
            IsFixedPitch = reader.GetULong();
            reader.GetULong(); reader.GetULong(); reader.GetULong(); reader.GetULong(); // memory hints
        }

        public abstract ushort GetGlyphIdByName(string name);

        /// <summary>The 258 glyph names of the standard Macintosh character set, with their glyph indexes.</summary>
        internal static readonly string[] macintoshStandardNames = (
            ".notdef .null nonmarkingreturn space exclam quotedbl numbersign dollar percent ampersand quotesingle " +
            "parenleft parenright asterisk plus comma hyphen period slash zero one two three four five six seven eight " +
            "nine colon semicolon less equal greater question at A B C D E F G H I J K L M N O P Q R S T U V W X Y Z " +
            "bracketleft backslash bracketright asciicircum underscore grave a b c d e f g h i j k l m n o p q r s t u v " +
            "w x y z braceleft bar braceright asciitilde Adieresis Aring Ccedilla Eacute Ntilde Odieresis Udieresis " +
            "aacute agrave acircumflex adieresis atilde aring ccedilla eacute egrave ecircumflex edieresis iacute igrave " +
            "icircumflex idieresis ntilde oacute ograve ocircumflex odieresis otilde uacute ugrave ucircumflex udieresis " +
            "dagger degree cent sterling section bullet paragraph germandbls registered copyright trademark acute " +
            "dieresis notequal AE Oslash infinity plusminus lessequal greaterequal yen mu partialdiff summation product " +
            "pi integral ordfeminine ordmasculine Omega ae oslash questiondown exclamdown logicalnot radical florin " +
            "approxequal Delta guillemotleft guillemotright ellipsis nonbreakingspace Agrave Atilde Otilde OE oe endash " +
            "emdash quotedblleft quotedblright quoteleft quoteright divide lozenge ydieresis Ydieresis fraction currency " +
            "guilsinglleft guilsinglright fi fl daggerdbl periodcentered quotesinglbase quotedblbase perthousand " +
            "Acircumflex Ecircumflex Aacute Edieresis Egrave Iacute Icircumflex Idieresis Igrave Oacute Ocircumflex " +
            "apple Ograve Uacute Ucircumflex Ugrave dotlessi circumflex tilde macron breve dotaccent ring cedilla " +
            "hungarumlaut ogonek caron Lslash lslash Scaron scaron Zcaron zcaron brokenbar Eth eth Yacute yacute Thorn " +
            "thorn minus multiply onesuperior twosuperior threesuperior onehalf onequarter threequarters franc Gbreve " +
            "gbreve Idotaccent Scedilla scedilla Cacute cacute Ccaron ccaron dcroat").Split(' ');

        internal static readonly Dictionary<string, ushort> macintoshStandardGlyphIds = MakeStandardGlyphIds();

        private static Dictionary<string, ushort> MakeStandardGlyphIds()
        {
            var ids = new Dictionary<string, ushort>();
            for (int i = 0; i < macintoshStandardNames.Length; i++)
                ids[macintoshStandardNames[i]] = (ushort)i;
            return ids;
        }
    }

    /// <summary>Version 2.0: each glyph's name is a standard Macintosh name or one of the table's own strings.</summary>
    internal class PostVersion2 : PostTable
    {
        private readonly Dictionary<string, ushort> _glyphIds = new Dictionary<string, ushort>();

        public override void Parser(FontSourceReader reader)
        {
            base.Parser(reader);
            ushort numGlyphs = reader.GetUShort();
            var nameIndexes = new ushort[numGlyphs];
            int custom = 0;
            for (int i = 0; i < numGlyphs; i++)
            {
                nameIndexes[i] = reader.GetUShort();
                if (nameIndexes[i] >= 258)
                    custom = Math.Max(custom, nameIndexes[i] - 257);
            }
            var names = new string[custom];
            for (int i = 0; i < custom && !reader.IsEnd; i++)
                names[i] = reader.GetString();
            for (int glyph = numGlyphs - 1; glyph >= 0; glyph--)
            {
                int index = nameIndexes[glyph];
                string name = index < 258 ? macintoshStandardNames[index] : names[index - 258];
                if (name != null)
                    _glyphIds[name] = (ushort)glyph;
            }
        }

        public override ushort GetGlyphIdByName(string name)
        {
            ushort glyphId;
            return _glyphIds.TryGetValue(name, out glyphId) ? glyphId : (ushort)0;
        }
    }
}
