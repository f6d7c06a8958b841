// The sfnt tables that OpenTypeSourceParser (FontSourceParser.cs) reads: head, hhea, maxp, hmtx, loca, glyf, cmap,
// name and post. They stood in no part of this library; written from the parser's and PdfFont's calls, each with the
// members those callers use, reading the tables as the OpenType specification lays them out.
using System;
using System.Collections.Generic;
using C1.TorveRex.Reader.Font.Shape;
using C1.Win.Interop;

namespace C1.TorveRex.Reader.Font.OpenType
{
    /// <summary>
    /// Platform identifiers of the cmap encoding records.
    /// </summary>
    internal enum PlatformID : ushort
    {
        Unicode = 0,
        Macintosh = 1,
        ISO = 2,
        Windows = 3,
        Custom = 4
    }

    /// <summary>
    /// A glyph outline point in font units, on or off the curve.
    /// </summary>
    internal struct PointRec
    {
        public Point Point;
        public bool OnCurve;

        public PointRec(double x, double y, bool onCurve)
        {
            Point = new Point(x, y);
            OnCurve = onCurve;
        }
    }

    /// <summary>
    /// Font header: units per em and the loca offset format.
    /// </summary>
    internal class HeadTable : FontSourceMember
    {
        public float Version { get; set; }
        public uint MagicNumber { get; set; }
        public ushort Flags { get; set; }
        public ushort UnitsPerEm { get; set; }
        public short XMin { get; set; }
        public short YMin { get; set; }
        public short XMax { get; set; }
        public short YMax { get; set; }
        public short IndexToLocFormat { get; set; }

        public override void Parser(FontSourceReader reader)
        {
            Version = reader.GetFixed();
            reader.GetFixed();              // fontRevision
            reader.GetULong();              // checkSumAdjustment
            MagicNumber = reader.GetULong();
            Flags = reader.GetUShort();
            UnitsPerEm = reader.GetUShort();
            reader.GetDateTime();           // created
            reader.GetDateTime();           // modified
            XMin = reader.GetShort();
            YMin = reader.GetShort();
            XMax = reader.GetShort();
            YMax = reader.GetShort();
            reader.GetUShort();             // macStyle
            reader.GetUShort();             // lowestRecPPEM
            reader.GetShort();              // fontDirectionHint
            IndexToLocFormat = reader.GetShort();
        }
    }

    /// <summary>
    /// Horizontal header: the number of long metrics in hmtx.
    /// </summary>
    internal class HheaTable : FontSourceMember
    {
        public short Ascender { get; set; }
        public short Descender { get; set; }
        public short LineGap { get; set; }
        public ushort NumberOfHMetrics { get; set; }

        public override void Parser(FontSourceReader reader)
        {
            reader.GetFixed();              // version
            Ascender = reader.GetShort();
            Descender = reader.GetShort();
            LineGap = reader.GetShort();
            reader.Offset += 2 + 2 * 3 + 2 * 3 + 2 * 4 + 2;   // advanceWidthMax … metricDataFormat
            NumberOfHMetrics = reader.GetUShort();
        }
    }

    /// <summary>
    /// Maximum profile: the number of glyphs.
    /// </summary>
    internal class MaxpTable : FontSourceMember
    {
        public ushort NumGlyphs { get; set; }

        public override void Parser(FontSourceReader reader)
        {
            reader.GetFixed();              // version
            NumGlyphs = reader.GetUShort();
        }
    }

    /// <summary>
    /// Horizontal metrics; glyphs past the last long metric take its advance width.
    /// </summary>
    internal class HmtxTable : FontSourceMember
    {
        ushort[] _advanceWidths;

        public ushort NumberOfHMetrics { get; set; }
        public ushort NumGlyphs { get; set; }

        public override void Parser(FontSourceReader reader)
        {
            _advanceWidths = new ushort[NumberOfHMetrics];
            for (int i = 0; i < NumberOfHMetrics; i++)
            {
                _advanceWidths[i] = reader.GetUShort();
                reader.GetShort();          // lsb
            }
        }

        public ushort GetAdvanceWidth(ushort glyphIndex)
        {
            if (_advanceWidths == null || _advanceWidths.Length == 0)
                return 0;
            return glyphIndex < _advanceWidths.Length ? _advanceWidths[glyphIndex] : _advanceWidths[_advanceWidths.Length - 1];
        }
    }

    /// <summary>
    /// Index to location: NumGlyphs + 1 offsets of the glyphs in glyf (short offsets are stored halved).
    /// </summary>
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

    /// <summary>
    /// One glyph of the glyf table: its contours (a simple glyph) or its components (a composite one).
    /// </summary>
    internal class Glyf
    {
        readonly List<PointRec[]> _contours = new List<PointRec[]>();

        public short NumberOfContours { get; private set; }

        internal List<PointRec[]> Contours { get { return _contours; } }

        internal Glyf(GlyfTable table, FontSourceReader reader, long offset, int depth)
        {
            reader.Offset = offset;
            NumberOfContours = reader.GetShort();
            reader.Offset += 8;             // bounding box
            if (NumberOfContours >= 0)
                ReadSimple(reader);
            else if (depth < 8)
                ReadComposite(table, reader, depth);
        }

        void ReadSimple(FontSourceReader reader)
        {
            int n = NumberOfContours;
            var ends = new ushort[n];
            for (int i = 0; i < n; i++)
                ends[i] = reader.GetUShort();
            int count = n == 0 ? 0 : ends[n - 1] + 1;
            ushort instructionLength = reader.GetUShort();
            reader.Offset += instructionLength;

            var flags = new byte[count];
            for (int i = 0; i < count; i++)
            {
                byte flag = reader.GetByte();
                flags[i] = flag;
                if ((flag & 0x08) != 0)
                {
                    int repeat = reader.GetByte();
                    for (; repeat > 0 && i + 1 < count; repeat--)
                        flags[++i] = flag;
                }
            }
            var xs = ReadCoordinates(reader, flags, 0x02, 0x10);
            var ys = ReadCoordinates(reader, flags, 0x04, 0x20);

            int start = 0;
            for (int c = 0; c < n; c++)
            {
                int length = ends[c] - start + 1;
                if (length <= 0)
                    continue;
                var contour = new PointRec[length];
                for (int i = 0; i < length; i++)
                    contour[i] = new PointRec(xs[start + i], ys[start + i], (flags[start + i] & 0x01) != 0);
                _contours.Add(contour);
                start = ends[c] + 1;
            }
        }

        static int[] ReadCoordinates(FontSourceReader reader, byte[] flags, byte shortFlag, byte sameFlag)
        {
            var values = new int[flags.Length];
            int value = 0;
            for (int i = 0; i < flags.Length; i++)
            {
                byte flag = flags[i];
                if ((flag & shortFlag) != 0)
                    value += (flag & sameFlag) != 0 ? reader.GetByte() : -reader.GetByte();
                else if ((flag & sameFlag) == 0)
                    value += reader.GetShort();
                values[i] = value;
            }
            return values;
        }

        void ReadComposite(GlyfTable table, FontSourceReader reader, int depth)
        {
            const ushort ARG_1_AND_2_ARE_WORDS = 0x0001, ARGS_ARE_XY_VALUES = 0x0002, WE_HAVE_A_SCALE = 0x0008,
                MORE_COMPONENTS = 0x0020, WE_HAVE_AN_X_AND_Y_SCALE = 0x0040, WE_HAVE_A_TWO_BY_TWO = 0x0080;
            ushort flags;
            do
            {
                flags = reader.GetUShort();
                ushort glyphIndex = reader.GetUShort();
                double dx, dy;
                if ((flags & ARG_1_AND_2_ARE_WORDS) != 0)
                {
                    dx = reader.GetShort();
                    dy = reader.GetShort();
                }
                else
                {
                    dx = (sbyte)reader.GetByte();
                    dy = (sbyte)reader.GetByte();
                }
                if ((flags & ARGS_ARE_XY_VALUES) == 0)
                    dx = dy = 0;            // point matching is not applied
                double a = 1, b = 0, c = 0, d = 1;
                if ((flags & WE_HAVE_A_SCALE) != 0)
                    a = d = reader.GetFloat();
                else if ((flags & WE_HAVE_AN_X_AND_Y_SCALE) != 0)
                {
                    a = reader.GetFloat();
                    d = reader.GetFloat();
                }
                else if ((flags & WE_HAVE_A_TWO_BY_TWO) != 0)
                {
                    a = reader.GetFloat();
                    b = reader.GetFloat();
                    c = reader.GetFloat();
                    d = reader.GetFloat();
                }
                long next = reader.Offset;
                var component = table.ReadGlyf(glyphIndex, depth + 1);
                reader.Offset = next;
                if (component == null)
                    continue;
                foreach (var contour in component.Contours)
                {
                    var moved = new PointRec[contour.Length];
                    for (int i = 0; i < contour.Length; i++)
                    {
                        var p = contour[i].Point;
                        moved[i] = new PointRec(a * p.X + c * p.Y + dx, b * p.X + d * p.Y + dy, contour[i].OnCurve);
                    }
                    _contours.Add(moved);
                }
            }
            while ((flags & MORE_COMPONENTS) != 0);
        }

        /// <summary>
        /// The glyph's outline at a font size, in pixels with y pointing down.
        /// </summary>
        public C1PathGeometry GetGlyphOutlines(double fontSize, double unitsPerEm, C1FillRule fillRule)
        {
            return PathHelper.ContoursToPathData(_contours, fontSize, unitsPerEm, fillRule);
        }
    }

    /// <summary>
    /// Glyph data, located through loca.
    /// </summary>
    internal class GlyfTable
    {
        readonly LocaTable _loca;
        readonly TableRecord _record;
        readonly FontSourceReader _reader;

        public GlyfTable(LocaTable loca, TableRecord record, FontSourceReader reader)
        {
            _loca = loca;
            _record = record;
            _reader = reader;
        }

        /// <summary>
        /// The glyph at an index; null for an index out of range or a glyph without data (a space).
        /// </summary>
        public Glyf GetGlyf(ushort glyphIndex)
        {
            return ReadGlyf(glyphIndex, 0);
        }

        internal Glyf ReadGlyf(ushort glyphIndex, int depth)
        {
            if (_loca.Offsets == null || glyphIndex + 1 >= _loca.Offsets.Length)
                return null;
            uint start = _loca.Offsets[glyphIndex];
            if (_loca.Offsets[glyphIndex + 1] <= start)
                return null;
            return new Glyf(this, _reader, _record.Offset + start, depth);
        }
    }

    /// <summary>
    /// One cmap subtable: character code to glyph index (formats 0, 4, 6 and 12).
    /// </summary>
    internal class CMap
    {
        readonly Dictionary<uint, ushort> _map = new Dictionary<uint, ushort>();

        public PlatformID PlatformID { get; private set; }
        public ushort EncodingID { get; private set; }
        public ushort Format { get; private set; }

        internal CMap(PlatformID platformID, ushort encodingID)
        {
            PlatformID = platformID;
            EncodingID = encodingID;
        }

        /// <summary>
        /// The lowest character code mapped; throws NotSupportedException when the subtable maps none.
        /// </summary>
        public ushort FirstCode
        {
            get
            {
                uint first = uint.MaxValue;
                foreach (var code in _map.Keys)
                    if (code < first && code != 0xFFFF)
                        first = code;
                if (first > ushort.MaxValue)
                    throw new NotSupportedException();
                return (ushort)first;
            }
        }

        public ushort GetGlyphId(uint charCode)
        {
            ushort glyph;
            return _map.TryGetValue(charCode, out glyph) ? glyph : (ushort)0;
        }

        internal void Parser(FontSourceReader reader)
        {
            Format = reader.GetUShort();
            switch (Format)
            {
                case 0:
                    reader.GetUShort();     // length
                    reader.GetUShort();     // language
                    for (uint c = 0; c < 256; c++)
                        Add(c, reader.GetByte());
                    break;
                case 4:
                    ReadFormat4(reader);
                    break;
                case 6:
                    {
                        reader.GetUShort();
                        reader.GetUShort();
                        ushort first = reader.GetUShort();
                        ushort count = reader.GetUShort();
                        for (uint i = 0; i < count; i++)
                            Add(first + i, reader.GetUShort());
                    }
                    break;
                case 12:
                    {
                        reader.GetUShort(); // reserved
                        reader.GetULong();  // length
                        reader.GetULong();  // language
                        uint groups = reader.GetULong();
                        for (uint g = 0; g < groups; g++)
                        {
                            uint start = reader.GetULong(), end = reader.GetULong(), glyph = reader.GetULong();
                            for (uint c = start; c <= end && c - start < 0x10000; c++)
                                Add(c, (ushort)(glyph + c - start));
                        }
                    }
                    break;
            }
        }

        void ReadFormat4(FontSourceReader reader)
        {
            reader.GetUShort();             // length
            reader.GetUShort();             // language
            int segCount = reader.GetUShort() / 2;
            reader.Offset += 6;             // searchRange, entrySelector, rangeShift
            var endCodes = new ushort[segCount];
            var startCodes = new ushort[segCount];
            var deltas = new short[segCount];
            var rangeOffsets = new ushort[segCount];
            for (int i = 0; i < segCount; i++) endCodes[i] = reader.GetUShort();
            reader.GetUShort();             // reservedPad
            for (int i = 0; i < segCount; i++) startCodes[i] = reader.GetUShort();
            for (int i = 0; i < segCount; i++) deltas[i] = reader.GetShort();
            long rangeOffsetStart = reader.Offset;
            for (int i = 0; i < segCount; i++) rangeOffsets[i] = reader.GetUShort();
            for (int i = 0; i < segCount; i++)
            {
                for (uint c = startCodes[i]; c <= endCodes[i] && c != 0xFFFF; c++)
                {
                    ushort glyph;
                    if (rangeOffsets[i] == 0)
                        glyph = (ushort)(c + deltas[i]);
                    else
                    {
                        reader.Offset = rangeOffsetStart + i * 2 + rangeOffsets[i] + (c - startCodes[i]) * 2;
                        glyph = reader.GetUShort();
                        if (glyph != 0)
                            glyph = (ushort)(glyph + deltas[i]);
                    }
                    Add(c, glyph);
                }
            }
        }

        void Add(uint code, ushort glyph)
        {
            if (glyph != 0)
                _map[code] = glyph;
        }
    }

    /// <summary>
    /// The character to glyph index table, with one subtable for each encoding record.
    /// </summary>
    internal class CMapTable : FontSourceMember
    {
        readonly TableRecord _record;
        readonly List<CMap> _cmaps = new List<CMap>();

        public CMapTable(TableRecord record)
        {
            _record = record;
        }

        public override void Parser(FontSourceReader reader)
        {
            long start = reader.Offset;
            reader.GetUShort();             // version
            ushort numTables = reader.GetUShort();
            for (int i = 0; i < numTables; i++)
            {
                reader.Offset = start + 4 + i * 8;
                var cmap = new CMap((PlatformID)reader.GetUShort(), reader.GetUShort());
                uint offset = reader.GetULong();
                reader.Offset = start + offset;
                cmap.Parser(reader);
                _cmaps.Add(cmap);
            }
        }

        /// <summary>
        /// The subtable of a platform and encoding, or null.
        /// </summary>
        public CMap GetCMap(PlatformID platformID, ushort encodingID)
        {
            return _cmaps.Find(c => c.PlatformID == platformID && c.EncodingID == encodingID);
        }
    }

    /// <summary>
    /// The naming table's records (family, style, full name…), read as strings.
    /// </summary>
    internal class NameTable : FontSourceMember
    {
        readonly Dictionary<ushort, string> _names = new Dictionary<ushort, string>();

        public ushort Format { get; private set; }

        public static NameTable CreateInstance(FontSourceReader reader)
        {
            return new NameTable();
        }

        public string GetName(ushort nameID)
        {
            string name;
            return _names.TryGetValue(nameID, out name) ? name : null;
        }

        public override void Parser(FontSourceReader reader)
        {
            long start = reader.Offset;
            Format = reader.GetUShort();
            ushort count = reader.GetUShort();
            ushort storage = reader.GetUShort();
            for (int i = 0; i < count; i++)
            {
                reader.Offset = start + 6 + i * 12;
                ushort platform = reader.GetUShort(), encoding = reader.GetUShort(), language = reader.GetUShort();
                ushort nameID = reader.GetUShort(), length = reader.GetUShort(), offset = reader.GetUShort();
                reader.Offset = start + storage + offset;
                byte[] data = reader.GetByteArray(length);
                string text = platform == (ushort)PlatformID.Macintosh
                    ? System.Text.Encoding.ASCII.GetString(data)
                    : System.Text.Encoding.BigEndianUnicode.GetString(data);
                if (!_names.ContainsKey(nameID) || platform == (ushort)PlatformID.Windows)
                    _names[nameID] = text;
            }
        }
    }

    /// <summary>
    /// PostScript information: the glyph names of formats 1 and 2.
    /// </summary>
    internal class PostTable : FontSourceMember
    {
        readonly Dictionary<string, ushort> _glyphIds = new Dictionary<string, ushort>();
        readonly float _version;

        PostTable(float version)
        {
            _version = version;
        }

        public float Version { get { return _version; } }

        /// <summary>
        /// Reads the version at the table's start and leaves the reader there; null for a version without names.
        /// </summary>
        public static PostTable CreateInstance(FontSourceReader reader)
        {
            long start = reader.Offset;
            float version = reader.GetFixed();
            reader.Offset = start;
            return version == 1f || version == 2f || version == 3f ? new PostTable(version) : null;
        }

        public ushort GetGlyphIdByName(string name)
        {
            ushort id;
            return name != null && _glyphIds.TryGetValue(name, out id) ? id : (ushort)0;
        }

        public override void Parser(FontSourceReader reader)
        {
            reader.Offset += 32;            // version … maxMemType1
            if (_version == 1f)
            {
                for (ushort i = 0; i < MacGlyphNames.Length; i++)
                    _glyphIds[MacGlyphNames[i]] = i;
            }
            else if (_version == 2f)
            {
                ushort numGlyphs = reader.GetUShort();
                var indexes = new ushort[numGlyphs];
                for (int i = 0; i < numGlyphs; i++)
                    indexes[i] = reader.GetUShort();
                var extra = new List<string>();
                while (!reader.IsEnd && extra.Count < numGlyphs)
                {
                    int length = reader.GetByte();
                    extra.Add(System.Text.Encoding.ASCII.GetString(reader.GetByteArray(length)));
                }
                for (ushort g = 0; g < numGlyphs; g++)
                {
                    int index = indexes[g];
                    string name = index < MacGlyphNames.Length ? MacGlyphNames[index]
                        : index - MacGlyphNames.Length < extra.Count ? extra[index - MacGlyphNames.Length] : null;
                    if (name != null && !_glyphIds.ContainsKey(name))
                        _glyphIds[name] = g;
                }
            }
        }

        // The 258 standard Macintosh glyph names, in the order the post table's format 1 and 2 index them.
        internal static readonly string[] MacGlyphNames = (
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
    }
}
