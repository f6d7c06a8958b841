/*
 * Reads the TrueType/OpenType tables of an installed font through GDI. It keeps what text layout
 * and font substitution need: names, style and embedding flags, PANOSE bytes, advance widths, two
 * character-to-glyph maps and a vertical glyph substitution map. GetFontSubSet caches one instance
 * per FontKey, and the constructor runs Init, which reads head, hhea, OS/2, post, name, hmtx, cmap
 * and GSUB in that order and then checks that loca and glyf exist. Each table is opened with
 * GetFontTableStream as a FontStream, a read-only seekable stream that pulls 64 KB windows with
 * GetFontData, and is parsed with BigEndianBinaryReader because font data is big-endian. Query
 * methods such as GetMetrics and IsCharSupported then read the maps, and GetAlternativeFont ranks
 * candidate fonts by PANOSE distance plus the share of characters they lack.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using C1.Util.Win;


namespace C1.Util
{
    /// <summary>
    /// Holds the parsed data for one font key. The private state is written only during Init, so
    /// after construction instances are only read by the query methods and shared through the
    /// static cache.
    /// </summary>
    internal class FontSubSet
    {
        #region "FontCache"

        /// <summary>
        /// Shared by all callers, keyed by name, bold and italic, created lazily and touched only
        /// inside the lock in GetFontSubSet. Entries are never removed, and a font that failed to
        /// load is cached as well.
        /// </summary>
        private static Dictionary<FontKey, FontSubSet> s_FontCache;

        #endregion

        /// <summary>
        /// Name and style used to create the GDI font for every table read; the FontKey constructor
        /// sets it before Init runs.
        /// </summary>
        internal FontKey _fontKey;

        #region "Members"

        private string _fontFileName;
        private string _fontFamilyName;
        private string _baseFont2Name;
        /// <summary>
        /// Count of advance and side-bearing pairs at the start of hmtx, taken from hhea; it sizes
        /// _glyphWidths.
        /// </summary>
        private int _numberOfHMetrics;
        /// <summary>
        /// Design units per em from head; advance widths are scaled from these units to 1000 per
        /// em.
        /// </summary>
        private int _unitsPerEm;
        /// <summary>
        /// Style bits from head, read by CoreFontBold (bit 0) and CoreFontItalic (bit 1).
        /// </summary>
        private int _style;
        /// <summary>
        /// Embedding permission bits from OS/2; they stay 0 when that table is absent, which makes
        /// CanEmbed and CanSubset true.
        /// </summary>
        private ushort _fsType;
        /// <summary>
        /// Ten PANOSE classification bytes from OS/2, or null when that table is missing or
        /// SetInvalid ran.
        /// </summary>
        private byte[] _panose;
        private int _familyClass;
        private bool _isFixedPitch;
        private float _italicAngle;
        private bool _locaShortTable;
        /// <summary>
        /// Set when cmap has a Windows symbol subtable (platform 3, encoding 0); lookups then also
        /// try the character code OR 0xF000.
        /// </summary>
        private bool _isFontSpecific;
        /// <summary>
        /// Character-to-glyph map filled from the platform 3 encoding 1 subtable, and replaced by
        /// the platform 3 encoding 0 subtable when that one exists in format 4.
        /// </summary>
        private Dictionary<ushort, ushort> _cmap_1_0;
        /// <summary>
        /// Character-to-glyph map filled from the platform 1 encoding 0 subtable. Lookups try this
        /// map first unless the font is symbol-specific and _cmap_1_0 is present.
        /// </summary>
        private Dictionary<ushort, ushort> _cmap_3_1;
        /// <summary>
        /// Maps a glyph index to its vertical-form glyph index, built from GSUB vert/vrt2 single
        /// substitutions; null when the font has none.
        /// </summary>
        private Dictionary<ushort, ushort> _vmap;

        /// <summary>
        /// Advance widths in 1/1000 em for the first _numberOfHMetrics glyphs; null when hmtx is
        /// missing or SetInvalid ran.
        /// </summary>
        private int[] _glyphWidths;

        /// <summary>
        /// One decoded name record. Because this is a struct, List.Find returns a default value
        /// with a null Name when nothing matches, and IsEmpty detects that.
        /// </summary>
        private struct FontNameInfo
        {
            internal readonly int Platform;
            internal readonly int Encoding;
            internal readonly int Language;
            internal readonly string Name;

            internal FontNameInfo(int platform, int encoding, int language, string name)
            {
                this.Platform = platform;
                this.Encoding = encoding;
                this.Language = language;
                this.Name = name;
            }

            /// <summary>
            /// True both for the default "not found" value and for a record whose decoded text is
            /// empty, so an empty name falls through to the next preference.
            /// </summary>
            internal bool IsEmpty
            {
                get { return string.IsNullOrEmpty(this.Name); }
            }
        }

        #endregion

        #region "Constructor"

        /// <summary>
        /// Builds an instance without reading any table; every map stays null, so IsInvalid is
        /// true.
        /// </summary>
        protected FontSubSet()
        {
        }

        /// <summary>
        /// The key is stored first because Init reads every table through GetFontTableStream, which
        /// builds the GDI font from _fontKey.
        /// </summary>
        protected FontSubSet(FontKey fontKey)
        {
            _fontKey = fontKey;
            Init();
        }

        #endregion

        #region "Internal methods"

        /// <summary>
        /// Clears the maps, widths and PANOSE so that IsInvalid becomes true; names and header
        /// values read earlier are kept.
        /// </summary>
        private void SetInvalid()
        {
            _panose = null;
            _cmap_1_0 = null;
            _cmap_3_1 = null;
            _vmap = null;
            _glyphWidths = null;
        }

        /// <summary>
        /// Read glyph advance widths from cache to font object.
        /// </summary>
        private bool ReadGlyphWidths()
        {
            System.IO.Stream st = GetFontTableStream("hmtx");
            if (st == null)
            {
                // A missing hmtx does not count as a failure; _glyphWidths stays null and
                // GetGlyphWidth then returns 0.
                return true;
            }
            using (st)
            {
                using (BigEndianBinaryReader br = new BigEndianBinaryReader(st))
                {
                    // hmtx starts with _numberOfHMetrics pairs of advance width and left side
                    // bearing; the advance is kept and the bearing skipped. Each advance is scaled
                    // to 1000 units per em with integer division, so an advance of 1229 in a
                    // 2048-unit font gives 1229*1000/2048 = 600.
                    _glyphWidths = new int[_numberOfHMetrics];
                    for (int i = 0; i < _numberOfHMetrics; i++)
                    {
                        _glyphWidths[i] = br.ReadUInt16() * 1000 / _unitsPerEm;
                        br.ReadUInt16();
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Parses a format 0 subtable with the reader just after the format field. It skips length
        /// and language, then reads 256 one-byte glyph indices, one for each code from 0 to 255.
        /// </summary>
        private Dictionary<ushort, ushort> ReadAppleFormat(BinaryReader br)
        {
            Dictionary<ushort, ushort> charset = new Dictionary<ushort, ushort>();

            br.BaseStream.Position += 4;
            for (ushort i = 0; i < 256; i++)
            {
                byte ind = br.ReadByte();
                charset.Add(i, ind);
            }
            return charset;
        }

        /// <summary>
        /// Parses a format 4 subtable with the reader just after the format field. It reads length,
        /// skips language, halves segCountX2, skips searchRange, entrySelector and rangeShift, then
        /// reads the endCode, startCode, idDelta and idRangeOffset arrays, stepping over the
        /// reserved pad between the first two.
        /// </summary>
        private Dictionary<ushort, ushort> ReadMicrosoftFormat(BinaryReader br)
        {
            Dictionary<ushort, ushort> charset = new System.Collections.Generic.Dictionary<ushort, ushort>();

            ushort subtableLength = br.ReadUInt16();
            br.BaseStream.Position += 2L;
            int nSegments = br.ReadUInt16() / 2;
            br.BaseStream.Position += 6L;
            ushort[] endCodes = new ushort[nSegments];
            for (int i = 0; i < nSegments; i++)
            {
                endCodes[i] = br.ReadUInt16();
            }
            br.BaseStream.Position += 2L;
            ushort[] startCodes = new ushort[nSegments];
            for (int i = 0; i < nSegments; i++)
            {
                startCodes[i] = br.ReadUInt16();
            }

            ushort[] idDelta = new ushort[nSegments];
            for (int i = 0; i < nSegments; i++)
            {
                idDelta[i] = br.ReadUInt16();
            }

            ushort[] idRangeOffset = new ushort[nSegments];
            for (int i = 0; i < nSegments; i++)
            {
                idRangeOffset[i] = br.ReadUInt16();
            }

            // What follows the 16-byte header and the four segment arrays is the glyph id array.
            // Counting in 16-bit words, a 64-byte subtable with 4 segments gives 32 - 8 - 16 = 8
            // entries.
            ushort[] glyphIndicies = new ushort[subtableLength / 2 - 8 - 4 * nSegments];
            for (int i = 0; i < glyphIndicies.Length; i++)
            {
                glyphIndicies[i] = br.ReadUInt16();
            }

            for (int i = 0; i < nSegments; i++)
            {
                ushort indCode;
                // The 0xFFFF check ends the segment before that final code, which also stops the
                // ushort counter from wrapping to 0 when an endCode is 0xFFFF.
                for (ushort charCode = startCodes[i];
                    charCode <= endCodes[i] && charCode != 0xFFFF;
                    charCode++)
                {
                    // With no range offset the glyph is the code plus idDelta modulo 65536; for
                    // example, code 0x41 with delta 0xFFE3 gives 0x24.
                    if (idRangeOffset[i] == 0)
                    {
                        indCode = (ushort)((charCode + idDelta[i]) & 0xFFFF);
                    }
                    else
                    {
                        // The format places the glyph idRangeOffset[i] bytes past the
                        // idRangeOffset[i] entry itself; as an index into the glyph id array that
                        // is i + idRangeOffset[i]/2 - nSegments + (code - start). Example: segment
                        // 1 of 4 with idRangeOffset 8 and the code equal to startCode gives 1 + 4
                        // - 4 + 0 = 1.
                        int index = i + idRangeOffset[i] / 2 - nSegments + charCode - startCodes[i];
                        if (index >= glyphIndicies.Length)
                        {
                            // Indices past the array are skipped, so a bad offset leaves the code
                            // unmapped instead of throwing.
                            continue;
                        }
                        indCode = (ushort)((glyphIndicies[index] + idDelta[i]) & 0xFFFF);
                    }
                    // Codes must be unique across segments, since Dictionary.Add throws on a
                    // repeated key.
                    charset.Add(charCode, indCode);
                }
            }
            return charset;
        }

        /// <summary>
        /// Parses a format 6 subtable with the reader after the format field: entryCount glyph
        /// indices for consecutive codes starting at firstCode. For example, firstCode 32 and
        /// entryCount 3 map codes 32, 33 and 34.
        /// </summary>
        private Dictionary<ushort, ushort> ReadFormat(BinaryReader br)
        {
            Dictionary<ushort, ushort> charset = new System.Collections.Generic.Dictionary<ushort, ushort>();
            // Skips the length and language fields; keys start at firstCode.
            br.BaseStream.Position += 4L;
            ushort firstCode = br.ReadUInt16();
            int entryCount = br.ReadUInt16();
            for (ushort i = 0; i < entryCount; ++i)
            {
                ushort ind = br.ReadUInt16();
                charset.Add((ushort)(firstCode + i), ind);
            }
            return charset;
        }

        /// <summary>
        /// Reads the hmtx widths first, then the cmap encoding records, then parses the chosen
        /// subtables into the two maps. A missing cmap returns true with both maps null, so the
        /// font reports IsInvalid.
        /// </summary>
        protected bool ReadCMap()
        {
            if (!ReadGlyphWidths())
            {
                return false;
            }
            System.IO.Stream st = GetFontTableStream("cmap");
            if (st == null)
            {
                return true;
            }
            using (st)
            {
                #region "Metrics of Character Map"
                using (BigEndianBinaryReader br = new BigEndianBinaryReader(st))
                {
                    br.ReadUInt16();  //Read cmap version: 0
                    int cEncoding = br.ReadUInt16();
                    // Encoding record offsets are relative to the cmap start, which is position 0
                    // of this table stream, and 0 means the subtable was not found. If a platform
                    // and encoding pair appears twice, the last record wins.
                    int cmap_3_1 = 0, cmap_3_0 = 0, cmap_1_0 = 0, offset;
                    for (int i = 0; i < cEncoding; i++)
                    {
                        int platForm = br.ReadUInt16();
                        int encoding = br.ReadUInt16();
                        offset = br.ReadInt32();
                        if (platForm == 3 && encoding == 0)
                        {
                            _isFontSpecific = true;
                            cmap_3_0 = offset;
                        }
                        if (platForm == 3 && encoding == 1)
                        {
                            cmap_3_1 = offset;
                        }
                        if (platForm == 1 && encoding == 0)
                        {
                            cmap_1_0 = offset;
                        }
                    }

                    #region "Read by Offset"
                    // The platform 3 encoding 1 subtable goes into _cmap_1_0 for formats 0, 4 and
                    // 6; format 5 and any other format leave the map unset.
                    if (cmap_3_1 > 0)
                    {
                        br.BaseStream.Position = cmap_3_1;
                        int format = br.ReadUInt16();
                        switch (format)
                        {
                            case 5:
                                break;
                            case 0:
                                _cmap_1_0 = ReadAppleFormat(br);
                                break;
                            case 4:
                                _cmap_1_0 = ReadMicrosoftFormat(br);
                                break;
                            case 6:
                                _cmap_1_0 = ReadFormat(br);
                                break;
                        }
                    }
                    // A symbol subtable in format 4 replaces whatever the Unicode subtable put
                    // into _cmap_1_0.
                    if (cmap_3_0 > 0)
                    {
                        br.BaseStream.Position = cmap_3_0;
                        int format = br.ReadUInt16();
                        if (format == 4)
                        {
                            _cmap_1_0 = ReadMicrosoftFormat(br);
                        }
                    }

                    // The Macintosh subtable fills _cmap_3_1: format 4 always, and format 0 only
                    // for symbol fonts or when no Windows map was read.
                    if (cmap_1_0 > 0)
                    {
                        br.BaseStream.Position = cmap_1_0;
                        int format = br.ReadUInt16();
                        // apple
                        if (format == 0)
                        {
                            if (_isFontSpecific || _cmap_1_0 == null)
                            {
                                _cmap_3_1 = ReadAppleFormat(br);
                            }
                        }
                        else if (format == 4)
                        {
                            _cmap_3_1 = ReadMicrosoftFormat(br);
                        }
                    }
                    #endregion
                }
                #endregion
            }
            return true;
        }

        /// <summary>
        /// Coverage format 1 is a glyph count followed by that many glyph ids, returned in table
        /// order, which is the coverage index order.
        /// </summary>
        private ushort[] FirstCoverage(BinaryReader br)
        {
            ushort count = br.ReadUInt16();
            ushort[] coverage = new ushort[count];
            for (int i = 0; i < count; i++)
            {
                coverage[i] = br.ReadUInt16();
            }
            return coverage;
        }

        /// <summary>
        /// Coverage format 2 holds range records of start glyph, end glyph and start coverage
        /// index. Reading stops at the first record whose start is above its end or whose last
        /// coverage index would pass 0xFFFF, and the ranges read before it are kept.
        /// </summary>
        private ushort[][] SecondCoverage(BinaryReader br)
        {
            List<ushort[]> rangeList = new List<ushort[]>();
            ushort rangeCount = br.ReadUInt16();
            for (int i = 0; i < rangeCount; i++)
            {
                ushort startCode = br.ReadUInt16();
                ushort endCode = br.ReadUInt16();
                ushort startIndex = br.ReadUInt16();

                if (startCode > endCode || endCode - startCode + startIndex > 0xFFFF)
                {
                    break;
                }
                rangeList.Add(new ushort[] { startCode, endCode, startIndex });
            }
            return rangeList.ToArray();
        }

        /// <summary>
        /// Reads a coverage table at an absolute offset in the GSUB stream and returns ushort[] for
        /// format 1, ushort[][] for format 2, or null for any other format. The reader position is
        /// restored in finally, so callers keep reading right after their coverage offset field.
        /// </summary>
        private object GetCoverage(int offset, BinaryReader br)
        {
            long tmpOff;
            object ret;

            tmpOff = br.BaseStream.Position;
            br.BaseStream.Position = offset;
            try
            {
                ushort format = br.ReadUInt16();
                switch (format)
                {
                    case 1:
                        ret = FirstCoverage(br);
                        break;
                    case 2:
                        ret = SecondCoverage(br);
                        break;
                    default:
                        ret = null;
                        break;
                }
            }
            finally
            {
                br.BaseStream.Position = tmpOff;
            }

            return ret;
        }

        /// <summary>
        /// Reads a single substitution subtable at an absolute offset. Only format 2, the explicit
        /// substitute list, adds entries; for format 1 only the coverage is read.
        /// </summary>
        private void ReadSingleSubstitution(int offset, BinaryReader br)
        {
            long tmpOff;

            tmpOff = br.BaseStream.Position;
            br.BaseStream.Position = offset;
            try
            {
                ushort substFormat = br.ReadUInt16();
                ushort coverageOffset = br.ReadUInt16();
                // GetCoverage restores the position, so the next read returns glyphCount, which
                // follows coverageOffset.
                object coverage = GetCoverage(offset + coverageOffset, br);
                if (substFormat == 2)
                {
                    //getSubstitute
                    List<ushort> substitutes = new List<ushort>();
                    ushort glyphCount = br.ReadUInt16();
                    for (int i = 0; i < glyphCount; i++)
                    {
                        substitutes.Add(br.ReadUInt16());
                    }
                    //make vmap
                    ushort[] coverageSubstArray = coverage as ushort[];
                    // Coverage entry i is paired with substitute i, so only list-form coverage of
                    // equal length is used; range coverage casts to null and is skipped. Later
                    // subtables overwrite earlier entries for the same glyph.
                    if (coverageSubstArray != null && coverageSubstArray.Length == substitutes.Count)
                    {
                        if (_vmap == null)
                        {
                            _vmap = new Dictionary<ushort, ushort>();
                        }
                        for (int i = 0; i < substitutes.Count; i++)
                        {
                            ushort org = coverageSubstArray[i];
                            _vmap[org] = substitutes[i];
                        }
                    }
                }
            }
            finally
            {
                br.BaseStream.Position = tmpOff;
            }
        }

        /// <summary>
        /// Every LookupType 1 subtable of a vertical feature's lookup is merged into the vertical map.
        /// </summary>
        private void ReadLookup(int offsetLookup, BinaryReader br)
        {
            // The position is saved and restored so that ReadGSub can go on reading the lookup
            // offset list after this call.
            long tmpOff = br.BaseStream.Position;

            br.BaseStream.Position = offsetLookup;
            try
            {
                ushort lookupType = br.ReadUInt16();
                br.ReadUInt16();
                ushort count = br.ReadUInt16();

                // For extension lookups (type 7) the offset leads to an extension subtable, which
                // holds the real type and the 32-bit offset of the subtable from there.
                bool extensionlookuptype = lookupType == 7;
                // The flag is captured before the loop because lookupType is overwritten with the
                // inner type of the first extension subtable; without it, later subtables would be
                // read as plain offsets.
                for (int i = 0; i < count; i++)
                {
                    int subtable = offsetLookup + br.ReadUInt16();
                    if (extensionlookuptype)
                    {
                        long pos = br.BaseStream.Position;
                        // Skips the extension subtable's format field to read its lookup type and
                        // 32-bit offset, which counts from the extension subtable. The saved
                        // position is then restored so the next 16-bit offset is read.
                        br.BaseStream.Position = subtable + 2;
                        lookupType = br.ReadUInt16();
                        subtable += br.ReadInt32();
                        br.BaseStream.Position = pos;
                    }
                    // Only single substitutions (type 1) feed the vertical map; other lookup types
                    // are ignored.
                    if (lookupType == 1)
                    {
                        ReadSingleSubstitution(subtable, br);
                    }
                }
            }
            finally
            {
                br.BaseStream.Position = tmpOff;
            }
        }

        /// <summary>
        /// Reads glyph substitutions used for vertical direction.
        /// </summary>
        private bool ReadGSub()
        {
            // A font without GSUB has no vertical substitutions, and that does not count as a
            // failure.
            System.IO.Stream st = GetFontTableStream("GSUB");
            if (st == null)
            {
                return true;
            }
            using (st)
            {
                using (BigEndianBinaryReader br = new BigEndianBinaryReader(st))
                {
                    br.ReadInt32(); //version
                    br.ReadUInt16(); //scriptList offset
                    ushort featureList = br.ReadUInt16(); //featureList offset
                    ushort lookupList = br.ReadUInt16(); //lookupList offset
                    // Only the lookups of the vertical features give vertical forms.
                    List<int> vertLookups = new List<int>();
                    // The FeatureList holds a count, then records made of a 4-byte tag and a
                    // 16-bit offset counted from the FeatureList start.
                    br.BaseStream.Position = featureList;
                    ushort featureCount = br.ReadUInt16();
                    for (int i = 0; i < featureCount; i++)
                    {
                        string tag = Encoding.ASCII.GetString(br.ReadBytes(4));
                        ushort featureOffset = br.ReadUInt16();
                        // Lookup indices of every vert or vrt2 feature are collected whatever
                        // their script or language, and the same index may be collected more than
                        // once.
                        if (tag != "vert" && tag != "vrt2")
                        {
                            continue;
                        }
                        long pos = br.BaseStream.Position;
                        br.BaseStream.Position = featureList + featureOffset + 2; // lookup count, after featureParams
                        ushort indexCount = br.ReadUInt16();
                        for (int j = 0; j < indexCount; j++)
                        {
                            vertLookups.Add(br.ReadUInt16());
                        }
                        br.BaseStream.Position = pos;
                    }
                    // LookupList offsets count from the LookupList. Each lookup whose index was
                    // collected is parsed once, even if several features name it.
                    br.BaseStream.Position = lookupList;
                    ushort lookupCount = br.ReadUInt16();
                    for (int i = 0; i < lookupCount; i++)
                    {
                        ushort offset = br.ReadUInt16();
                        if (vertLookups.Contains(i))
                        {
                            ReadLookup(lookupList + offset, br);
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Reads fixed-offset fields from head, hhea, OS/2 and post. head and hhea are required: if
        /// either is missing, the font is marked invalid and returning false stops Init. OS/2 and
        /// post are optional, and their fields fall back to 0, null or false.
        /// </summary>
        private bool ReadHeaders()
        {
            System.IO.Stream st = GetFontTableStream("head");
            if (st == null)
            {
                SetInvalid();
                return false;
            }

            using (st)
            {
                using (BigEndianBinaryReader br = new BigEndianBinaryReader(st))
                {
                    // unitsPerEm sits at byte 18 of head. After reading it the position is 20, and
                    // skipping 24 bytes (created, modified and the bounding box) lands on macStyle
                    // at 44.
                    br.BaseStream.Position = 18;
                    _unitsPerEm = br.ReadUInt16();
                    br.BaseStream.Position += 24;
                    _style = br.ReadUInt16();
                    // Short loca offsets are assumed when the 16-bit value read at byte 51 is
                    // zero.
                    br.BaseStream.Position = 51;
                    _locaShortTable = br.ReadUInt16() == 0;
                }
            }

            st = GetFontTableStream("hhea");
            if (st == null)
            {
                SetInvalid();
                return false;
            }
            using (st)
            {
                using (BigEndianBinaryReader br = new BigEndianBinaryReader(st))
                {
                    // numberOfHMetrics is the last field of hhea, at byte 34.
                    br.BaseStream.Position = 34;
                    _numberOfHMetrics = br.ReadUInt16();
                }
            }

            _fsType = 0;
            _familyClass = 0;
            _panose = null;
            st = GetFontTableStream("OS/2");
            if (st != null)
            {
                using (st)
                {
                    using (BigEndianBinaryReader br = new BigEndianBinaryReader(st))
                    {
                        // fsType is at byte 8. After it the position is 10, and skipping 20 bytes
                        // reaches sFamilyClass at 30, which is directly followed by the 10 PANOSE
                        // bytes.
                        br.BaseStream.Position = 8;
                        _fsType = br.ReadUInt16();
                        br.BaseStream.Position += 20;
                        _familyClass = br.ReadUInt16();
                        _panose = br.ReadBytes(10);
                    }
                }
            }

            _italicAngle = 0.0f;
            _isFixedPitch = false;
            st = GetFontTableStream("post");
            if (st != null)
            {
                using (st)
                {
                    using (BigEndianBinaryReader br = new BigEndianBinaryReader(st))
                    {
                        // The angle's signed integer part and unsigned fraction part start at byte
                        // 4.
                        br.BaseStream.Position = 4;
                        short iAngle = br.ReadInt16();
                        int fAngle = br.ReadUInt16();
                        // Italic angle is 16.16 fixed point.
                        _italicAngle = (float)iAngle + (float)fAngle / (float)0x10000;
                        // Skips underlinePosition and underlineThickness to reach the 32-bit
                        // isFixedPitch at byte 12; any nonzero value means fixed pitch.
                        br.BaseStream.Position += 4;
                        _isFixedPitch = (br.ReadInt32() != 0);
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Reads name records with IDs 1 (family), 4 (full name) and 6 (PostScript name). ID 4 sets
        /// _fontFileName and ID 1 sets _fontFamilyName, and if either is absent the font is marked
        /// invalid. ID 6 sets _baseFont2Name and may be missing.
        /// </summary>
        private bool ReadFontNames()
        {
            System.IO.Stream st = GetFontTableStream("name");
            if (st == null)
            {
                SetInvalid();
                return false;
            }

            List<FontNameInfo> fni4 = new List<FontNameInfo>();
            List<FontNameInfo> fni1 = new List<FontNameInfo>();
            List<FontNameInfo> fni6 = new List<FontNameInfo>();

            using (st)
            {
                using (BigEndianBinaryReader br = new BigEndianBinaryReader(st))
                {
                    br.BaseStream.Position = 2;
                    int count = br.ReadUInt16();
                    // Start of the string storage; each record's string offset is added to it.
                    int offset = br.ReadUInt16();
                    for (int i = 0; i < count; ++i)
                    {
                        int platformID = br.ReadUInt16();
                        int encodingID = br.ReadUInt16();
                        int languageID = br.ReadUInt16();
                        int nameID = br.ReadUInt16();
                        int length = br.ReadUInt16();
                        int nameoffset = br.ReadUInt16();
                        switch (nameID)
                        {
                            case 1:
                            case 4:
                            case 6:
                                break;
                            default:
                                // not interested
                                continue;
                        }
                        // save position
                        long pos = br.BaseStream.Position;
                        // go to value
                        br.BaseStream.Position = offset + nameoffset;
                        byte[] bytes = br.ReadBytes(length);
                        string temp;
                        // Platforms 0 and 3, and platform 2 encoding 1, hold UTF-16BE. Macintosh
                        // strings are decoded with the system default code page (GetEncoding(0)).
                        // Any other record uses languageID as a code page number and falls back to
                        // the default when that is not a valid code page.
                        switch (platformID)
                        {
                            case 0:
                            case 3:
                                temp = Encoding.BigEndianUnicode.GetString(bytes);
                                break;
                            case 1:
                                temp = Encoding.GetEncoding(0).GetString(bytes);
                                break;
                            default:
                                if (platformID == 2 && encodingID == 1)
                                {
                                    temp = Encoding.BigEndianUnicode.GetString(bytes);
                                }
                                else
                                {
                                    try
                                    {
                                        temp = Encoding.GetEncoding(languageID).GetString(bytes);
                                    }
                                    catch (Exception)
                                    {
                                        temp = Encoding.GetEncoding(0).GetString(bytes);
                                    }
                                }
                                break;
                        }
                        // Leading and trailing spaces and NULs are trimmed and only the text
                        // before the first line break is kept, so "Name\r\nExtra" becomes "Name".
                        temp = temp.Trim(' ', '\0');
                        string[] splits = temp.Split(new char[] { '\n', '\r' });
                        temp = splits[0];

                        switch (nameID)
                        {
                            case 1:
                                fni1.Add(new FontNameInfo(platformID, encodingID, languageID, temp));
                                break;
                            case 4:
                                fni4.Add(new FontNameInfo(platformID, encodingID, languageID, temp));
                                break;
                            case 6:
                                fni6.Add(new FontNameInfo(platformID, encodingID, languageID, temp));
                                break;
                        }
                        br.BaseStream.Position = pos;
                    }
                }
            }

            // Preference order for each name ID: Windows Unicode or symbol in US English (1033),
            // then Macintosh Roman English, then Windows Unicode or symbol in any language. Find
            // returns the first match in record order.
            Predicate<FontNameInfo> winpredicate = delegate(FontNameInfo fni)
            {
                if (fni.Platform == 3)
                {
                    if (fni.Encoding == 1 || fni.Encoding == 0)
                    {
                        return (fni.Language == 1033);
                    }
                }
                return false;
            };
            Predicate<FontNameInfo> mcpredicate = delegate(FontNameInfo fni)
            {
                return (fni.Platform == 1 && fni.Encoding == 0 && fni.Language == 0);
            };
            Predicate<FontNameInfo> otherpredicate = delegate(FontNameInfo fni)
            {
                return (fni.Platform == 3 && (fni.Encoding == 1 || fni.Encoding == 0));
            };
            FontNameInfo tempfni = fni4.Find(winpredicate);
            if (tempfni.IsEmpty)
            {
                tempfni = fni4.Find(mcpredicate);
            }
            if (tempfni.IsEmpty)
            {
                tempfni = fni4.Find(otherpredicate);
            }
            if (!tempfni.IsEmpty)
            {
                _fontFileName = tempfni.Name;
            }
            else
            {
                SetInvalid();
                return false;
            }

            tempfni = fni1.Find(winpredicate);
            if (tempfni.IsEmpty)
            {
                tempfni = fni1.Find(mcpredicate);
            }
            if (tempfni.IsEmpty)
            {
                tempfni = fni1.Find(otherpredicate);
            }
            if (!tempfni.IsEmpty)
            {
                _fontFamilyName = tempfni.Name;
            }
            else
            {
                SetInvalid();
                return false;
            }

            tempfni = fni6.Find(winpredicate);
            if (tempfni.IsEmpty)
            {
                tempfni = fni6.Find(mcpredicate);
            }
            if (tempfni.IsEmpty)
            {
                tempfni = fni6.Find(otherpredicate);
            }
            if (!tempfni.IsEmpty)
            {
                _baseFont2Name = tempfni.Name;
            }
            return true;
        }

        /// <summary>
        /// Only checks that a loca table exists; the stream is closed at once.
        /// </summary>
        private bool CheckLoca()
        {
            System.IO.Stream st = GetFontTableStream("loca");
            if (st == null)
            {
                SetInvalid();
                return false;
            }
            st.Dispose();
            return true;
        }

        /// <summary>
        /// Checks that glyf exists and marks the font invalid if it does not.
        /// </summary>
        private bool CheckGlyf()
        {
            System.IO.Stream st = GetFontTableStream("glyf");
            if (st == null)
            {
                SetInvalid();
                return false;
            }
            st.Dispose();
            return true;
        }

        #endregion

        #region "Virtual methods"

        /// <summary>
        /// Packs a four-character tag into the int that GDI GetFontData expects, with the first
        /// character in the lowest byte. The loop runs from the last character, so "cmap" ends as
        /// 'p'&lt;&lt;24 | 'a'&lt;&lt;16 | 'm'&lt;&lt;8 | 'c'.
        /// </summary>
        protected static int GetTableCode(string tableName)
        {
            int tableCode = 0;
            for (int i = tableName.Length - 1; i >= 0; --i)
            {
                tableCode <<= 8;
                tableCode += (int)tableName[i];
            }
            return tableCode;
        }

        /// <summary>
        /// Order matters: ReadHeaders supplies the unitsPerEm and numberOfHMetrics that the width
        /// step of ReadCMap uses. The first step that returns false ends Init, while ReadCMap and
        /// ReadGSub return true even when their table is missing.
        /// </summary>
        protected virtual void Init()
        {
            if (!ReadHeaders())
            {
                return;
            }
            if (!ReadFontNames())
            {
                return;
            }
            if (!ReadCMap())
            {
                return;
            }
            if (!ReadGSub())
            {
                return;
            }
            if (!CheckLoca())
            {
                return;
            }
            CheckGlyf();
        }

        /// <summary>
        /// Returns a stream over one table, or null when the font or table cannot be obtained.
        /// Callers dispose it, and it holds GDI handles until then.
        /// </summary>
        public virtual Stream GetFontTableStream(string name)
        {
            return FontStream.Create(this, name);
        }

        #endregion

        #region "Character map methods"

        /// <summary>
        /// Uses the same map preference as GetMetrics. _cmap_3_1 is tried first unless the font is
        /// symbol-specific and _cmap_1_0 exists; then _cmap_1_0 is tried, and for symbol fonts the
        /// code moved into the 0xF000 area.
        /// </summary>
        public bool IsCharSupported(char ch)
        {
            if (!_isFontSpecific || _cmap_1_0 == null)
            {
                if (_cmap_3_1 != null && _cmap_3_1.ContainsKey(ch))
                {
                    return true;
                }
            }
            if (_cmap_1_0 != null)
            {
                if (_cmap_1_0.ContainsKey(ch))
                {
                    return true;
                }
                if (_isFontSpecific && ch <= 255)
                {
                    // Symbol fonts map their characters into U+F000 to U+F0FF, so 'A' (0x41) is
                    // looked up as 0xF041.
                    ushort fch = (ushort)(ch | 0xF000);
                    if (_cmap_1_0.ContainsKey(fch))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        #endregion

        #region "FontSubstitution methods"

        /// <summary>
        /// PANOSE distance between fonts of the same pitch and the same first PANOSE byte: the sum
        /// of absolute differences of the remaining bytes, so bytes 2,6,3 against 2,4,5 give 2 + 2
        /// = 4. Returns -1 when either font is invalid, the pitches differ, either PANOSE is
        /// missing, empty or of a different length, or the first bytes differ.
        /// </summary>
        public int GetPanoseIndex(FontSubSet fss)
        {
            if (IsInvalid || fss.IsInvalid || IsFixedPitch != fss.IsFixedPitch)
            {
                return -1;
            }
            if (_panose == null || fss._panose == null || _panose.Length == 0)
            {
                return -1;
            }
            if (_panose.Length != fss._panose.Length)
            {
                return -1;
            }
            if (_panose[0] != fss._panose[0])
            {
                return -1;
            }
            int index = 0;
            for (int i = 1; i < _panose.Length; i++)
            {
                index += Math.Abs(_panose[i] - fss._panose[i]);
            }
            return index;
        }

        #region "Basic methods"

        /// <summary>
        /// Returns the scaled advance width, or 0 when no widths were read. Glyphs at or beyond
        /// numberOfHMetrics share the last advance in hmtx, so larger indices are clamped to the
        /// last entry.
        /// </summary>
        public int GetGlyphWidth(int glyph)
        {
            if (_glyphWidths == null)
            {
                return 0;
            }
            if (glyph >= _glyphWidths.Length)
            {
                glyph = _glyphWidths.Length - 1;
            }
            return _glyphWidths[glyph];
        }

        /// <param name="vertical">Whether using vertical writing. If set true, will use vertical physical glyph</param>
        public GlyphMetrics GetMetrics(char ch, bool vertical)
        {
            ushort index;
            // The character is looked up in the preferred map, then directly in _cmap_1_0 and, for
            // symbol fonts, at code | 0xF000; GlyphMetrics.Empty remains when no map has it.
            GlyphMetrics gm = GlyphMetrics.Empty;
            if (!_isFontSpecific || _cmap_1_0 == null)
            {
                if (_cmap_3_1 != null && _cmap_3_1.TryGetValue(ch, out index))
                {
                    gm = new GlyphMetrics
                    {
                        Char = ch,
                        Index = (char)index,
                        Width = GetGlyphWidth(index)
                    };
                }
            }
            if (gm.IsEmpty && _cmap_1_0 != null)
            {
                if (_cmap_1_0.TryGetValue(ch, out index))
                {
                    gm = new GlyphMetrics
                    {
                        Char = ch,
                        Index = (char)index,
                        Width = GetGlyphWidth(index)
                    };
                }
                else if (_isFontSpecific && ch <= 255)
                {
                    ushort fch = (ushort)(ch | 0xF000);
                    if (_cmap_1_0.TryGetValue(fch, out index))
                    {
                        gm = new GlyphMetrics
                        {
                            Char = ch,
                            Index = (char)index,
                            Width = GetGlyphWidth(index)
                        };
                    }
                }
            }
            // For vertical text the glyph index is replaced by its vert/vrt2 substitute, while the
            // width stays that of the horizontal glyph.
            if (vertical && !gm.IsEmpty && _vmap != null)
            {
                ushort vindex;
                if (_vmap.TryGetValue((ushort)gm.Index, out vindex))
                {
                    gm.Index = (char)vindex;
                }
            }
            return gm;
        }

        /// <summary>
        /// Counts the characters the font can show and counts whitespace as supported even when the
        /// font lacks it; GetFontDifference and GetAlternativeFont use this as the supported count.
        /// </summary>
        public int GetCountMetrics(string text)
        {
            int matched = 0;
            for (int i = 0; i < text.Length; i++)
            {
                if (char.IsWhiteSpace(text, i) || IsCharSupported(text[i]))
                {
                    matched++;
                }
            }
            return matched;
        }

        /// <summary>
        /// True when every non-control character is in the font; an empty string gives true.
        /// </summary>
        public bool IsSupportAllSymbols(string text)
        {
            for (int i = 0; i < text.Length; i++)
            {
                if (!char.IsControl(text[i]) && !IsCharSupported(text[i]))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Maps a glyph index back to a character. When embedding or subsetting is not allowed, the
        /// index itself is returned as the char. Otherwise the preferred map is scanned and the
        /// first code met whose glyph matches is returned, where which of several codes sharing a
        /// glyph comes first follows dictionary enumeration order. With no match the index is
        /// returned.
        /// </summary>
        public char GetCharForGlyph(int glyphIndex)
        {
            if (!CanEmbed || !CanSubset)
            {
                return (char)glyphIndex;
            }
            Dictionary<ushort, ushort> t = null;
            if (IsFontSpecific == false || _cmap_1_0 == null)
            {
                if (_cmap_3_1 != null)
                {
                    t = _cmap_3_1;
                }
            }
            if (t == null && _cmap_1_0 != null)
            {
                t = _cmap_1_0;
            }
            if (t != null)
            {
                foreach (ushort charCode in t.Keys)
                {
                    ushort ind = t[charCode];
                    if (ind == glyphIndex)
                    {
                        return (char)charCode;
                    }
                }
            }
            return (char)glyphIndex;
        }

        #endregion

        #region "Calc methods"

        /// <summary>
        /// Scores fss as a replacement for this font on text, where lower means closer. panoseIndex
        /// is GetDiffPanoseIndex, plus fss's family class for right-to-left text, plus a penalty
        /// for unsupported characters; for 10 characters with 8 supported the penalty is 2 * 16384
        /// / 10 = 3276. Invalid fonts, empty text, differing pitch or no supported characters give
        /// -1.
        /// </summary>
        public void GetFontDifference(string text, FontSubSet fss, out int panoseIndex, out int supportedGlyphCount)
        {
            if (IsInvalid || fss.IsInvalid || string.IsNullOrEmpty(text) || IsFixedPitch != fss.IsFixedPitch)
            {
                panoseIndex = -1;
                supportedGlyphCount = 0;
                return;
            }

            supportedGlyphCount = fss.GetCountMetrics(text);
            if (supportedGlyphCount <= 0)
            {
                panoseIndex = -1;
                return;
            }

            panoseIndex = GetDiffPanoseIndex(fss);
            if (FontSubSetArabic.IsRightToLeft(text))
            {
                panoseIndex += fss._familyClass;
            }
            panoseIndex += (text.Length - supportedGlyphCount) * 0x4000 / text.Length;
        }

        /// <summary>
        /// Picks the candidate with the lowest score, computed as in GetFontDifference; ties keep
        /// the earlier candidate and a score of 0 stops the search. Candidates that support no
        /// character are skipped, and the pitch check applies only once a candidate has been
        /// chosen. Returns null for an invalid font, for empty text, or when no candidate supports
        /// any character.
        /// </summary>
        public FontSubSet GetAlternativeFont(string text, IEnumerable<FontSubSet> substitutions)
        {
            if (IsInvalid)
            {
                return null;
            }
            FontSubSet subst = null; // replacement font we'll return
            int substMatch = int.MaxValue;

            // sanity...
            if (string.IsNullOrEmpty(text)) return null;

            // test fonts
            var isRightToLeft = FontSubSetArabic.IsRightToLeft(text);
            foreach (FontSubSet fontInfo in substitutions)
            {
                // calculate match
                int supported = fontInfo.GetCountMetrics(text);
                if (supported <= 0)
                {
                    continue;
                }
                if (subst != null && IsFixedPitch != fontInfo.IsFixedPitch)
                {
                    continue;
                }

                int match = GetDiffPanoseIndex(fontInfo);
                if (isRightToLeft)
                {
                    match += fontInfo._familyClass;
                }
                // Integer division; the penalty is 0 when all characters are supported and grows
                // toward 0x4000 as fewer are.
                match += (text.Length - supported) * 0x4000 / text.Length;
                if (match < substMatch)
                {
                    substMatch = match;
                    subst = fontInfo;
                    if (substMatch == 0)
                    {
                        break;
                    }
                }
            }

            return subst;
        }

        /// <summary>
        /// Weighted PANOSE distance in which the first byte's difference counts 256 times and each
        /// other byte once. First bytes 2 and 3 plus one later byte differing by 4 give 256 + 4 =
        /// 260. When either PANOSE is missing or this one is shorter, the result is 0.
        /// </summary>
        public int GetDiffPanoseIndex(FontSubSet fss)
        {
            int sum = 0;
            if (_panose != null && fss._panose != null && _panose.Length >= fss._panose.Length)
            {
                for (int i = 0; i < _panose.Length; i++)
                {
                    if (i == 0)
                    {
                        sum += Math.Abs(_panose[i] - fss._panose[i]) * 256;
                    }
                    else
                    {
                        sum += Math.Abs(_panose[i] - fss._panose[i]);
                    }
                }
            }
            return sum;
        }

        #endregion

        #endregion

        #region "Static methods"

        #region "properities"

        public string FontName
        {
            get { return _fontKey.Name; }
        }

        public FontStyle FontStyle
        {
            get { return _fontKey.Style; }
        }

        public bool FontBold
        {
            get { return _fontKey.Bold; }
        }

        public bool FontItalic
        {
            get { return _fontKey.Italic; }
        }

        #endregion

        #region "properities - name"

        public string FontFileName
        {
            get { return _fontFileName; }
        }

        public string FontFamilyName
        {
            get { return _fontFamilyName; }
        }

        public string BaseFont2Name
        {
            get { return _baseFont2Name; }
        }

        #endregion

        #region "properities - misc"

        public int FamilyClass
        {
            get { return _familyClass; }
        }

        /// <summary>
        /// Bit 0 of macStyle from head, independent of the bold flag in the requested FontKey.
        /// </summary>
        public bool CoreFontBold
        {
            get { return ((_style & 0x01) != 0); }
        }

        public bool CoreFontItalic
        {
            get { return ((_style & 0x02) != 0); }
        }

        /// <summary>
        /// Embedding is refused when fsType equals exactly 2 (restricted license) or has the
        /// bitmap-only bit 0x200 set. For example, 0x0008 gives true, while 0x0002 and 0x0208 give
        /// false.
        /// </summary>
        public bool CanEmbed
        {
            get { return _fsType != 2 && (_fsType & 0x200) == 0; }
        }

        /// <summary>
        /// Bit 0x4 is the preview-and-print embedding level.
        /// </summary>
        public bool MustRestrict
        {
            get { return ((_fsType & 0x4) != 0); }
        }

        /// <summary>
        /// True when any of the preview-and-print, editable, no-subsetting or bitmap-only bits is
        /// set; an fsType of 0 gives false.
        /// </summary>
        public bool MustObfuscate
        {
            get { return ((_fsType & (0x4 | 0x8 | 0x100 | 0x200)) != 0); }
        }

        /// <summary>
        /// Bit 0x100 forbids subsetting.
        /// </summary>
        public bool CanSubset
        {
            get { return ((_fsType & 0x100) == 0); }
        }

        /// <summary>
        /// Depends only on the two character maps, which SetInvalid clears; a missing cmap also
        /// leaves both null.
        /// </summary>
        public bool IsInvalid
        {
            get
            {
                return (_cmap_1_0 == null && _cmap_3_1 == null);
            }
        }

        internal bool IsFixedPitch
        {
            get { return _isFixedPitch; }
        }

        public bool IsFontSpecific
        {
            get { return _isFontSpecific; }
        }

        public bool LocaShortTable
        {
            get { return _locaShortTable; }
        }

        public byte[] Panose
        {
            get { return _panose; }
        }

        #endregion

        #region "properities - advanced"

        /// <summary>
        /// Only the font's name, bold and italic go into the key; size and the other style bits do
        /// not affect the cache.
        /// </summary>
        public static FontSubSet GetFontSubSet(Font font)
        {
            return GetFontSubSet(new FontKey(font.Name, font.Bold, font.Italic));
        }

        public static FontSubSet GetFontSubSet(string fontName, bool bold, bool italic)
        {
            return GetFontSubSet(new FontKey(fontName, bold, italic));
        }

        /// <summary>
        /// Returns the cached instance for fk, or builds and caches a new one. Construction reads
        /// all tables through GDI inside the lock, so concurrent callers wait and each equal key is
        /// built once. A font that failed to load is cached too and reports IsInvalid.
        /// </summary>
        public static FontSubSet GetFontSubSet(FontKey fk)
        {
            lock (typeof(FontSubSet))
            {
                if (s_FontCache == null)
                {
                    s_FontCache = new Dictionary<FontKey, FontSubSet>();
                }
                FontSubSet fss;
                if (s_FontCache.TryGetValue(fk, out fss))
                {
                    return fss;
                }

                fss = new FontSubSet(fk);
                s_FontCache.Add(fk, fss);
                return fss;
            }
        }

        #endregion

        #endregion

        #region "FontStream class"

        /// <summary>
        /// Read-only, seekable view of one font table. Reads go through a 64 KB window fetched with
        /// GetFontData, so seeks within the window need no GDI call. The stream owns the created
        /// font, the Graphics, its HDC and the previously selected font, and gives them back in
        /// Dispose.
        /// </summary>
        internal class FontStream : Stream
        {
            private const int c_MaxCacheLength = 65536;

            private IntPtr _hfont;
            private Graphics _graphics;
            private IntPtr _dc;
            private IntPtr _ofont;
            private int _tableCode;
            private int _length;
            private int _position;
            private byte[] _cache = new byte[c_MaxCacheLength];
            /// <summary>
            /// A start and a length of -1 mark the window as empty, so the first read always
            /// fetches.
            /// </summary>
            private int _cachePosition = -1;
            private int _cacheLength = -1;

            private FontStream()
            {
            }

            /// <summary>
            /// Makes sure _position lies inside the window; near the end of the table the window is
            /// placed so that it finishes at the table end. For a length of 100000 and position
            /// 50000 the window covers 34464 to 99999, and a 1000-byte table gets window 0 with
            /// length 1000. GDI_ERROR or a short result from GetFontData returns false.
            /// </summary>
            private bool UpdateCache()
            {
                if (_position >= _cachePosition && _position < _cachePosition + _cacheLength)
                {
                    return true;
                }
                if (_position + c_MaxCacheLength >= _length)
                {
                    _cachePosition = Math.Max(0, _length - c_MaxCacheLength);
                    _cacheLength = Math.Min(c_MaxCacheLength, _length - _cachePosition);
                }
                else
                {
                    _cachePosition = _position;
                    _cacheLength = c_MaxCacheLength;
                }

                uint ret = Win32.GetFontData(_dc, _tableCode, _cachePosition, _cache, _cacheLength);
                if (ret == Win32.GDI_ERROR)
                {
                    return false;
                }
                if (ret != (uint)_cacheLength)
                {
                    return false;
                }
                return true;
            }

            /// <summary>
            /// The previous font is selected back before the HDC is released and the created font
            /// deleted, because GDI does not delete a font that is still selected into a DC. Each
            /// handle is cleared, so a second Dispose does nothing.
            /// </summary>
            protected override void Dispose(bool disposing)
            {
                base.Dispose(disposing);
                if (_ofont != IntPtr.Zero)
                {
                    Win32.SelectObject(_dc, _ofont);
                    _ofont = IntPtr.Zero;
                }
                if (_dc != IntPtr.Zero && _graphics != null)
                {
                    _graphics.ReleaseHdc();
                    _dc = IntPtr.Zero;
                }
                if (_graphics != null)
                {
                    _graphics.Dispose();
                    _graphics = null;
                }
                if (_hfont != IntPtr.Zero)
                {
                    Win32.DeleteObject(_hfont);
                    _hfont = IntPtr.Zero;
                }
            }

            #region "Static methods"

            /// <summary>
            /// Creates a GDI font from the owner's key, selects it into an HDC from a Graphics over
            /// FontUtil.ContextBitmap, and calls GetFontData with a null buffer to get the table
            /// size. On success the handles move into the new stream. Otherwise every acquired
            /// handle is released in reverse order and null is returned, which callers treat as a
            /// missing table.
            /// </summary>
            public static FontSubSet.FontStream Create(FontSubSet owner, string tableName)
            {
                IntPtr hfont = IntPtr.Zero;
                IntPtr ofont = IntPtr.Zero;
                Graphics graphics = null;
                IntPtr dc = IntPtr.Zero;
                hfont = Win32.CreateFontIndirect(
                    new Win32.LOGFONT
                    {
                        lfFaceName = owner._fontKey.Name,
                        lfOutPrecision = 7,
                        lfCharSet = 1,
                        lfHeight = -19,
                        lfWeight = owner._fontKey.Bold ? 700 : 400,
                        lfItalic = owner._fontKey.Italic ? (byte)1 : (byte)0
                    }
                    );
                if (hfont != IntPtr.Zero)
                {
                    graphics = Graphics.FromImage(FontUtil.ContextBitmap);
                    dc = graphics.GetHdc();
                    ofont = Win32.SelectObject(dc, hfont);
                    if (ofont != IntPtr.Zero)
                    {
                        int tableCode = GetTableCode(tableName);
                        uint ret = Win32.GetFontData(dc, tableCode, 0, null, 0);
                        if (ret != Win32.GDI_ERROR)
                        {
                            return new FontStream
                            {
                                _graphics = graphics,
                                _dc = dc,
                                _ofont = ofont,
                                _hfont = hfont,
                                _tableCode = tableCode,
                                _length = (int)ret
                            };
                        }
                    }
                }
                if (ofont != IntPtr.Zero)
                {
                    Win32.SelectObject(dc, ofont);
                }
                if (dc != IntPtr.Zero)
                {
                    graphics.ReleaseHdc();
                }
                if (graphics != null)
                {
                    graphics.Dispose();
                }
                if (hfont != IntPtr.Zero)
                {
                    Win32.DeleteObject(hfont);
                }
                return null;
            }

            #endregion

            #region "Stream"

            /// <summary>
            /// Copies from the window, refetching whenever the position leaves it, until count
            /// bytes are copied or the table ends. Returns 0 at the end, and also when a fetch
            /// fails, even if some bytes were copied in this call.
            /// </summary>
            public override int Read(byte[] buffer, int offset, int count)
            {
                int len = 0;
                while (_position < _length && len < count)
                {
                    if (!UpdateCache())
                    {
                        return 0;
                    }
                    int copyLen = Math.Min(count - len, _cachePosition + _cacheLength - _position);
                    Array.Copy(_cache, _position - _cachePosition, buffer, offset, copyLen);
                    _position += copyLen;
                    len += copyLen;
                    offset += copyLen;
                }
                return len;
            }

            public override void Write(byte[] buffer, int offset, int count)
            {
                throw new NotSupportedException();
            }

            public override void SetLength(long value)
            {
                throw new NotSupportedException();
            }

            /// <summary>
            /// Moves through the Position setter, so targets outside 0 to Length-1 throw
            /// ArgumentException; SeekOrigin.End subtracts offset from the length.
            /// </summary>
            public override long Seek(long offset, SeekOrigin origin)
            {
                switch (origin)
                {
                    case SeekOrigin.Begin:
                        Position = (int)offset;
                        break;
                    case SeekOrigin.Current:
                        Position += (int)offset;
                        break;
                    case SeekOrigin.End:
                        Position = _length - (int)offset;
                        break;
                }
                return Position;
            }

            public override void Flush()
            {
            }

            public override long Position
            {
                get { return _position; }
                set
                {
                    // The position must point at an existing byte, so Length itself is rejected.
                    if (value < 0 || value >= _length)
                    {
                        throw new ArgumentException();
                    }
                    _position = (int)value;
                }
            }

            public override long Length
            {
                get { return _length; }
            }

            public override bool CanWrite
            {
                get { return false; }
            }

            public override bool CanSeek
            {
                get { return true; }
            }

            public override bool CanRead
            {
                get { return true; }
            }

            #endregion
        }

        #endregion

        #region "BigEndianBinaryReader class"

        /// <summary>
        /// BinaryReader whose numeric reads are big-endian, as font tables store them. When
        /// leaveOpen is true, Dispose skips the base disposal and the stream stays open.
        /// </summary>
        internal class BigEndianBinaryReader : BinaryReader
        {
            private Encoding _encoding = Encoding.Default;
            private bool _leaveOpen;

            internal BigEndianBinaryReader(
                Stream stream)
                : base(stream)
            {
            }

            internal BigEndianBinaryReader(
                Stream stream,
                Encoding encoding)
                : this(stream, encoding, false)
            {
            }

            internal BigEndianBinaryReader(
                Stream stream,
                Encoding encoding,
                bool leaveOpen)
                : base(
                    stream,
                    encoding)
            {
                _encoding = encoding;
                _leaveOpen = leaveOpen;
            }

            internal Encoding Encoding
            {
                get { return _encoding; }
                set { _encoding = value; }
            }

            protected override void Dispose(bool disposing)
            {
                if (!_leaveOpen)
                {
                    base.Dispose(
                        disposing);
                }
            }

            /// <summary>
            /// Bytes are combined most significant first, and the cast keeps the sign, so FF FE
            /// reads as -2.
            /// </summary>
            public override short ReadInt16()
            {
                return (short)(
                    (this.ReadByte() << 8) +
                    this.ReadByte()
                    );
            }

            /// <summary>
            /// A first byte of 0x80 or more sets the sign bit through the shift, so 80 00 00 01
            /// reads as -2147483647.
            /// </summary>
            public override int ReadInt32()
            {
                return
                    (this.ReadByte() << 24) +
                    (this.ReadByte() << 16) +
                    (this.ReadByte() << 8) +
                    this.ReadByte();
            }

            /// <summary>
            /// The high 32 bits are read first, then the low 32 bits.
            /// </summary>
            public override long ReadInt64()
            {
                return (
                    ((long)this.ReadUInt32()) << 32) +
                    (this.ReadUInt32() & 0xFFFFFFFF
                    );
            }

            /// <summary>
            /// Example: bytes 01 02 read as 0x0102 = 258.
            /// </summary>
            public override ushort ReadUInt16()
            {
                return (ushort)(
                    (this.ReadByte() << 8) +
                    this.ReadByte());
            }

            public override uint ReadUInt32()
            {
                return
                    ((uint)this.ReadByte() << 24) +
                    ((uint)this.ReadByte() << 16) +
                    ((uint)this.ReadByte() << 8) +
                    this.ReadByte();
            }

            public override ulong ReadUInt64()
            {
                return (
                    ((ulong)this.ReadUInt32()) << 32) +
                    (this.ReadUInt32() & 0xFFFFFFFF
                    );
            }

            /// <summary>
            /// Reads one UTF-16BE code unit rather than a character in the reader's encoding.
            /// </summary>
            public override char ReadChar()
            {
                return (char)(
                    (this.ReadByte() << 8) +
                    this.ReadByte()
                    );
            }

            public override char[] ReadChars(
                int count)
            {
                char[] chars = new char[
                    count * 2];

                for (
                    int i = 0;
                    i < count;
                    i++)
                {
                    chars[i] = this.ReadChar();
                }
                return
                    chars;
            }

            public override float ReadSingle()
            {
                return (float)BitConverter.Int64BitsToDouble(this.ReadUInt32());
            }

            public override double ReadDouble()
            {
                return BitConverter.Int64BitsToDouble(this.ReadInt64());
            }
        }

        #endregion

        #region "BigEndianBinaryWriter class"

        /// <summary>
        /// BinaryWriter that writes 16-, 32- and 64-bit signed integers big-endian by splitting
        /// each into halves down to bytes; the other overloads keep the base behavior.
        /// </summary>
        internal class BigEndianBinaryWriter : BinaryWriter
        {
            private Encoding _encoding = Encoding.Default;

            internal BigEndianBinaryWriter(
                Stream stream)
                : base(stream)
            {
            }

            internal BigEndianBinaryWriter(
                Stream stream,
                Encoding encoding)
                : base(
                    stream,
                    encoding)
            {
                _encoding = encoding;
            }

            internal Encoding Encoding
            {
                get { return _encoding; }
                set { _encoding = value; }
            }

            public override void Write(short value)
            {
                base.Write((byte)(value >> 8));
                base.Write((byte)(value & 0xFF));
            }

            /// <summary>
            /// Example: 0x01020304 is written as 0x0102 and then 0x0304, which gives bytes 01 02 03
            /// 04.
            /// </summary>
            public override void Write(int value)
            {
                this.Write((short)(value >> 16));
                this.Write((short)(value & 0xFFFF));
            }

            public override void Write(long value)
            {
                this.Write((int)(value >> 32));
                this.Write((int)(value & 0xFFFFFFFF));
            }

            /// <summary>
            /// Writes the characters through the base Write(char[]) in the base encoding, without
            /// the length prefix that the base Write(string) would add.
            /// </summary>
            public override void Write(string value)
            {
                this.Write(value.ToCharArray());
            }
        }
        #endregion
    }
}
