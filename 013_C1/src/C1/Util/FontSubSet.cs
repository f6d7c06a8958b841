using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Text;
using System.IO;
using System.Text;
using C1.Util.Win;

namespace C1.Util
{
    /// <summary>
    /// Class <see cref="FontSubSet"/> is used for retrieving TrueType type font information.
    /// </summary>
    public class FontSubSet
    {
        private static Dictionary<FontKey, FontSubSet> _globalFonts;
        internal FontKey _fontKey;
        private string _fontFileName;
        private string _fontFamilyName;
        private string _basefont2Name;
        private int _HHEA_numberOfHMetrics;
        private int _unitsPerEm;
        private short _bBoxLeft;
        private short _bBoxBottom;
        private short _bBoxRight;
        private short _bBoxTop;
        private int _fsMacStyle;
        private ushort _OS2_version;
        private ushort _OS2_AveCharWidth;
        private ushort _OS2_fsType;
        private ushort _OS2_fsSelection;
        private byte[] _panose;
        private ushort _firstCharIndex;
        private ushort _lastCharIndex;
        private short _sTypoAscender;
        private short _sTypoDescender;
        private short _sTypoLineGap;
        private ushort _ascender;
        private ushort _descender;
        private short _sCapHeight;
        private short _sxHeight;
        private int _familyClass;
        private bool _isFixedPitch;
        private float _italicAngle;
        private bool _loca_shortTable;
        private bool _isFontSpecific;
        private Dictionary<ushort, ushort> _cmap30;
        private Dictionary<ushort, ushort> _cmap10;
        private Dictionary<ushort, ushort> _cmap34;
        private Dictionary<ushort, ushort> _gsub;
        private int[] vMetrics;



        /// <summary>
        /// Initializes a new instance of the <see cref="FontSubSet"/> class.
        /// </summary>
        protected FontSubSet()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FontSubSet"/> class.
        /// </summary>
        protected FontSubSet(FontKey fontKey)
        {
            _fontKey = fontKey;
            Init();
        }
        private void _CleanUp()
        {
            _panose = null;
            _cmap30 = null;
            _cmap10 = null;
            _gsub = null;
            vMetrics = null;
        }
        private bool _InitHMetrics()
        {
            using (Stream stm = GetFontTableStream("hmtx"))
            {
                if (stm == null)
                    return true;

                using (BigEndianBinaryReader br = new BigEndianBinaryReader(stm))
                {
                    // An hmtx table that is absent leaves vMetrics null, and GetGlyphWidth then
                    // returns 0 for every glyph.
                    vMetrics = new int[_HHEA_numberOfHMetrics];
                    for (int i = 0; i < _HHEA_numberOfHMetrics; i++)
                    {
                        // Widths are scaled to 1000 units per em: an advance of 1024 in a
                        // 2048-unit font gives 500. Only the first numberOfHMetrics entries are
                        // read, so glyphs past that share the last width through GetGlyphWidth.
                        vMetrics[i] = 1000 * br.ReadUInt16() / _unitsPerEm;
                        // Skips the left side bearing that follows each advance width in a metric
                        // record.
                        br.ReadUInt16();
                    }
                }
            }
            return true;
        }
        private Dictionary<ushort, ushort> _GetCmap_0(BinaryReader br)
        {
            Dictionary<ushort, ushort> dict = new Dictionary<ushort, ushort>();
            br.BaseStream.Position += 4;    //skip length and language
            for (ushort i = 0; i < 256; i++)
            {
                byte glyphID = br.ReadByte();
                dict.Add(i, glyphID);
            }

            return dict;
        }



        private Dictionary<ushort, ushort> _GetCmap_4(BinaryReader br)
        {
            Dictionary<ushort, ushort> dict = new Dictionary<ushort, ushort>();
            ushort length = br.ReadUInt16();    //number of the remaining bytes
            br.BaseStream.Position += 2;
            int segCount = br.ReadUInt16() / 2;    //2x segCount
            br.BaseStream.Position += 6;
            ushort[] endCode = new ushort[segCount];    //end characterCode for each segment
            for (int i = 0; i < segCount; i++)
                endCode[i] = br.ReadUInt16();
            br.BaseStream.Position += 2;                //reservedPad
            ushort[] startCode = new ushort[segCount];  //start characterCode for each segment
            for (int i = 0; i < segCount; i++)
                startCode[i] = br.ReadUInt16();
            ushort[] idDelta = new ushort[segCount];    //delta for all character codes in this segment
            for (int i = 0; i < segCount; i++)
                idDelta[i] = br.ReadUInt16();
            ushort[] idRangeOffset = new ushort[segCount];  //glyphIndexArray;0 or offset
            for (int i = 0; i < segCount; i++)
                idRangeOffset[i] = br.ReadUInt16();
            // The glyphIndexArray fills what remains of the subtable after the 16 header bytes and
            // the four segCount-long arrays, counted in 16-bit words. For length 1000 and segCount
            // 10 this is 500 - 8 - 40 = 452 entries.
            ushort[] glyphIndexArray = new ushort[length / 2 - 8 - 4 * segCount];  //glyphIndexArray;0 or offset
            for (int i = 0; i < glyphIndexArray.Length; i++)
                glyphIndexArray[i] = br.ReadUInt16();
            for (int iSeg = 0; iSeg < segCount; ++iSeg)
            {
                ushort glyphID;
                // Code 0xFFFF is never mapped. It ends the final segment, and without this check
                // the int counter would still stop, but the mapping would pick up the terminator.
                for (int iCode = startCode[iSeg]; iCode <= endCode[iSeg] && iCode != 65535; ++iCode)
                {
                    // Delta arithmetic is modulo 65536, so a delta stored as 0xFFFF acts as -1.
                    if (idRangeOffset[iSeg] == 0)
                        glyphID = (ushort)((iCode + idDelta[iSeg]) & 0xFFFF);
                    else
                    {
                        // idRangeOffset is a byte offset measured from its own slot in the
                        // idRangeOffset array. Dividing by 2 and subtracting the slots still left
                        // in that array (segCount - iSeg) turns it into an index into
                        // glyphIndexArray.
                        int oriIndex = iSeg + idRangeOffset[iSeg] / 2 - segCount + iCode - startCode[iSeg];
                        // Indexes that point past the array read from the font are skipped rather
                        // than thrown on.
                        if (oriIndex >= glyphIndexArray.Length)
                            continue;
                        glyphID = (ushort)((glyphIndexArray[oriIndex] + idDelta[iSeg]) & 0xFFFF);
                    }

                    // In a symbol font, codes in the 0xF000-0xF0FF range are stored under their
                    // low byte, so 0xF041 becomes key 0x41. If two codes fold onto the same key,
                    // the later one is kept.
                    dict[IsFontSpecific ? (iCode & 0xFF00) == 0xF000 ? (ushort)(iCode & 0xFF) : (ushort)iCode : (ushort)iCode] = glyphID;
                }
            }

            return dict;
        }
        private Dictionary<ushort, ushort> _GetCmap_6(BinaryReader br)
        {
            Dictionary<ushort, ushort> dict = new Dictionary<ushort, ushort>();
            br.BaseStream.Position += 4;    //skip length and language
            int charCode = br.ReadUInt16();
            int count = br.ReadUInt16();
            for (int i = 0; i < count; i++)
            {
                ushort glyphID = br.ReadUInt16();
                // Format 6 maps a contiguous run: firstCode 32 with count 3 fills keys 32, 33 and
                // 34.
                dict.Add((ushort)(charCode + i), glyphID);
            }

            return dict;
        }
        private Dictionary<ushort, ushort> _GetCmap_12(BinaryReader br)
        {
            Dictionary<ushort, ushort> dict = new Dictionary<ushort, ushort>();
            br.BaseStream.Position += 2;    //skip reserved
            br.ReadInt32();                 //length
            br.BaseStream.Position += 4;    //skip language
            int numGroups = br.ReadInt32();     //number of groups
            for (int i = 0; i < numGroups; i++)
            {
                int startCharCode = br.ReadInt32();
                int endCharCode = br.ReadInt32();
                int startGlyphID = br.ReadInt32();
                int charCode = startCharCode;
                for (; charCode <= endCharCode; charCode++)
                {
                    // Only the 16-bit range fits the ushort dictionary, so each group stops at the
                    // first code or glyph above 0xFFFF. Later groups are still read.
                    if (charCode > 0xFFFF || startGlyphID > 0xFFFF)
                        break;
                    dict.Add((ushort)charCode, (ushort)startGlyphID);
                    startGlyphID++;
                }
            }

            return dict;
        }
        /// <summary>
        /// Reads the c map.
        /// </summary>
        /// <returns>true if the operation succeeded; otherwise false.</returns>
        protected bool ReadCMap()
        {
            // When hmtx is absent, _InitHMetrics still returns true, so loading goes on without
            // widths.
            if (!_InitHMetrics())
                return false;

            using (Stream stm = GetFontTableStream("cmap"))
            {
                // A font without a cmap counts as read, but both maps stay null, so IsInvalid
                // reports true.
                if (stm == null)
                    return true;

                using (BigEndianBinaryReader br = new BigEndianBinaryReader(stm))
                {
                    int version = br.ReadUInt16();
                    int numTables = br.ReadUInt16();
                    int offset30 = 0;
                    int offset10 = 0;
                    int offset31 = 0;
                    int offset34 = 0;

                    for (int i = 0; i < numTables; i++)
                    {
                        int platformID = br.ReadUInt16();
                        int encodingID = br.ReadUInt16();
                        int offset = br.ReadInt32();
                        // A (3,0) symbol subtable marks the font as font-specific. That flag
                        // changes how keys are folded and which map wins in later lookups.
                        if (platformID == 3 && encodingID == 0)
                        {
                            _isFontSpecific = true;
                            offset30 = offset;
                        }
                        else if (platformID == 3 && encodingID == 1)
                        {
                            offset31 = offset;
                        }
                        else if (platformID == 3 && encodingID == 10)
                        {
                            offset34 = offset;
                        }

                        if (platformID == 1 && encodingID == 0)
                        {
                            offset10 = offset;
                        }
                    }

                    // 1
                    if (offset31 > 0)
                    {
                        br.BaseStream.Position = offset31;
                        int fmt = br.ReadUInt16();
                        switch (fmt)
                        {
                            case 0:
                                _cmap30 = _GetCmap_0(br);
                                break;
                            case 4:
                                _cmap30 = _GetCmap_4(br);
                                break;
                            case 6:
                                _cmap30 = _GetCmap_6(br);
                                break;
                            default:
                                break;
                        }
                    }

                    // 2
                    if (offset30 > 0)
                    {
                        br.BaseStream.Position = offset30;
                        if (br.ReadUInt16() == 4)
                            _cmap30 = _GetCmap_4(br);
                    }

                    // 3
                    if (offset10 > 0)
                    {
                        br.BaseStream.Position = offset10;
                        int fmt = br.ReadUInt16();
                        // A Mac format 0 table is kept only for symbol fonts or when no Windows
                        // map was found. Format 4 is always taken.
                        if (fmt == 0 && (_isFontSpecific || _cmap30 == null))
                            _cmap10 = _GetCmap_0(br);
                        else if (fmt == 4)
                            _cmap10 = _GetCmap_4(br);
                    }

                    // 4
                    if (offset34 > 0)
                    {
                        br.BaseStream.Position = offset34;
                        int fmt = br.ReadUInt16();
                        switch (fmt)
                        {
                            case 0:
                                _cmap34 = _GetCmap_0(br);
                                break;
                            case 4:
                                _cmap34 = _GetCmap_4(br);
                                break;
                            case 6:
                                _cmap34 = _GetCmap_6(br);
                                break;
                            case 12:
                                _cmap34 = _GetCmap_12(br);
                                break;
                            default:
                                break;
                        }
                    }
                }
            }
            return true;
        }

        private ushort[] _ReadCoverage(BinaryReader br)
        {
            ushort count = br.ReadUInt16();
            ushort[] sub = new ushort[count];
            for (int i = 0; i < count; ++i)
            {
                sub[i] = br.ReadUInt16();
            }

            return sub;
        }

        private ushort[][] _ReadRangeRecords(BinaryReader br)
        {
            List<ushort[]> list = new List<ushort[]>();
            ushort rangeCount = br.ReadUInt16();
            for (int i = 0; i < rangeCount; ++i)
            {
                ushort start = br.ReadUInt16();
                ushort end = br.ReadUInt16();
                ushort subAdd = br.ReadUInt16();
                // An inverted range stops the read, and the remaining records are dropped.
                if (start > end)
                    break;
                // A range whose last substituted value would pass 0xFFFF ends reading at that
                // record. The ranges already read are kept.
                if (end - start + subAdd > 0xFFFF)
                    break;
                list.Add(new ushort[] { start, end, subAdd });
            }

            return list.ToArray();
        }

        /// <summary>
        /// Restores the reader position afterwards so the caller can keep walking its own array.
        /// </summary>
        private object _ReadSubTable(int refPoint, BinaryReader br)
        {
            long old = br.BaseStream.Position;
            br.BaseStream.Position = refPoint;
            try
            {
                switch (br.ReadUInt16())
                {
                    case 1:
                        return _ReadCoverage(br);
                    case 2:
                        return _ReadRangeRecords(br);
                    default:
                        return null;
                }
            }
            finally
            {
                br.BaseStream.Position = old;
            }
        }
        private void _ReadLookup(int refPoint, BinaryReader br)
        {
            long old = br.BaseStream.Position;
            br.BaseStream.Position = refPoint;
            try
            {
                UInt16 type = br.ReadUInt16();
                UInt16 coverageOffset = br.ReadUInt16();
                // The subtable offset is relative to the start of this lookup.
                var sdtu = _ReadSubTable(refPoint + coverageOffset, br);

                if (type == 2)
                { // Multiple substitution
                    List<ushort> glyphArray = new List<ushort>();
                    ushort sequenceCount = br.ReadUInt16();
                    for (int i = 0; i < sequenceCount; i++)
                    {
                        glyphArray.Add(br.ReadUInt16());
                    }

                    // Substitutions are recorded only when the subtable returned a glyph list
                    // whose length matches the sequence count. Range-record results are ignored.
                    ushort[] keys = sdtu as ushort[];
                    if (keys != null && keys.Length == glyphArray.Count)
                    {
                        if (_gsub == null)
                            _gsub = new Dictionary<ushort, ushort>();
                        for (int i = 0; i < glyphArray.Count; i++)
                        {
                            ushort key = keys[i];
                            // The indexer is used so that a later lookup overwrites an earlier
                            // pair instead of throwing on a duplicate key.
                            _gsub[key] = glyphArray[i];
                        }
                    }
                }
            }
            finally
            {
                br.BaseStream.Position = old;
            }
        }

        private void _ReadFeature(int refPoint, BinaryReader br)
        {
            long old = br.BaseStream.Position;
            br.BaseStream.Position = refPoint;
            try
            {
                UInt16 tagCode = br.ReadUInt16();
                br.ReadUInt16();
                UInt16 LookupIndexCount = br.ReadUInt16();
                // With tag code 7, each entry points to an extension subtable that holds the
                // real lookup type and a 32-bit offset to the subtable, relative to itself.
                bool stylisticSet = tagCode == 7; // Stylistic Set

                for (int i = 0; i < LookupIndexCount; i++)
                {
                    UInt16 lookupIndex = br.ReadUInt16();
                    int subTable = refPoint + lookupIndex;
                    if (stylisticSet)
                    {
                        long pos = br.BaseStream.Position;
                        br.BaseStream.Position = subTable + 2;
                        tagCode = br.ReadUInt16();
                        subTable += br.ReadInt32();
                        br.BaseStream.Position = pos;
                    }
                    // Only entries whose tag code is 1 are followed into _ReadLookup.
                    if (tagCode == 1) // GID replacement lookup
                        _ReadLookup(subTable, br);
                }
            }
            finally
            {
                br.BaseStream.Position = old;
            }
        }
        /// <summary>
        /// Reads the glyph substitution table.
        /// </summary>
        /// <returns>true if the operation succeeded; otherwise false.</returns>
        private bool GlyphSubstitutionLookup()
        {
            using (Stream stm = GetFontTableStream("GSUB"))
            {
                if (stm == null)
                    return true;

                using (BigEndianBinaryReader br = new BigEndianBinaryReader(stm))
                {
                    Int32 version = br.ReadInt32();
                    ushort ScriptListOffset = br.ReadUInt16();
                    ushort FeatureListOffset = br.ReadUInt16();
                    ushort LookupListOffset = br.ReadUInt16();
                    // Collects the lookup indices listed under the vertical features.
                    List<int> vertLookups = new List<int>();
                    br.BaseStream.Position = FeatureListOffset;
                    ushort FeatureCount = br.ReadUInt16();
                    for (int i = 0; i < FeatureCount; i++)
                    {
                        string tag = Encoding.ASCII.GetString(br.ReadBytes(4));
                        ushort featureOffset = br.ReadUInt16();
                        if (tag != "vert" && tag != "vrt2")
                            continue;
                        long pos = br.BaseStream.Position;
                        br.BaseStream.Position = FeatureListOffset + featureOffset + 2;
                        ushort indexCount = br.ReadUInt16();
                        for (int j = 0; j < indexCount; j++)
                            vertLookups.Add(br.ReadUInt16());
                        br.BaseStream.Position = pos;
                    }
                    // Walks the lookup list. Each 16-bit offset is relative to the start of that
                    // list.
                    br.BaseStream.Position = LookupListOffset;
                    ushort LookupCount = br.ReadUInt16();
                    for (int i = 0; i < LookupCount; i++)
                    {
                        ushort offset = br.ReadUInt16();
                        if (vertLookups.Contains(i))
                            _ReadFeature(LookupListOffset + offset, br);
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// Reads the head.
        /// </summary>
        /// <returns>true if the operation succeeded; otherwise false.</returns>
        private bool ReadHead()
        {
            Stream stream = GetFontTableStream("head");
            if (stream == null)
            {
                _CleanUp();
                return false;
            }

            using (stream)
            {
                using (BigEndianBinaryReader br = new BigEndianBinaryReader(stream))
                {
                    // Offset 18 in head is unitsPerEm. The 16 bytes skipped after it are the two
                    // 8-byte date fields that come before the bounding box.
                    br.BaseStream.Position = 18;
                    _unitsPerEm = br.ReadUInt16();
                    br.BaseStream.Position += 16;
                    _bBoxLeft = br.ReadInt16();
                    _bBoxBottom = br.ReadInt16();
                    _bBoxRight = br.ReadInt16();
                    _bBoxTop = br.ReadInt16();
                    _fsMacStyle = br.ReadUInt16();

                    // Offset 51 reaches only the low byte of the 16-bit indexToLocFormat at offset
                    // 50, together with the byte after it. Changing this offset changes what
                    // LocaShortTable reports.
                    br.BaseStream.Position = 51;
                    _loca_shortTable = br.ReadUInt16() == 0;
                }
            }

            stream = GetFontTableStream("hhea");
            if (stream == null)
            {
                _CleanUp();
                return false;
            }
            using (stream)
            {
                using (BigEndianBinaryReader br = new BigEndianBinaryReader(stream))
                {
                    br.BaseStream.Position = 4;
                    _ascender = (ushort)br.ReadInt16();
                    // The hhea descender is negative in the font. It is stored as a magnitude so
                    // that Height = Ascent + Descent.
                    _descender = (ushort)Math.Abs(br.ReadInt16());
                    _sTypoLineGap = br.ReadInt16();
                    br.BaseStream.Position = 34;
                    _HHEA_numberOfHMetrics = br.ReadUInt16();
                }
            }

            // Defaults hold when the font has no OS/2 table: no embedding restriction bits, family
            // class 0, and no PANOSE.
            _OS2_fsType = 0;
            _familyClass = 0;
            _panose = null;

            stream = GetFontTableStream("OS/2");
            if (stream != null)
            {
                using (stream)
                {
                    using (BigEndianBinaryReader br = new BigEndianBinaryReader(stream))
                    {
                        _OS2_version = br.ReadUInt16();
                        _OS2_AveCharWidth = br.ReadUInt16();
                        _OS2_fsSelection = br.ReadUInt16();
                        // Skips usWeightClass and usWidthClass.
                        br.BaseStream.Position += 2;
                        _OS2_fsType = br.ReadUInt16();
                        br.BaseStream.Position += 20;  //skip ySubscriptXSize to yStrikeoutPosition
                        _familyClass = br.ReadUInt16();
                        _panose = br.ReadBytes(10);
                        if (_OS2_version == 0)
                            br.BaseStream.Position += 10;//skip Filler
                        else
                            br.BaseStream.Position += 22;//skip Unicode Subrange Bits
                        _firstCharIndex = br.ReadUInt16();
                        _lastCharIndex = br.ReadUInt16();
                        _sTypoAscender = br.ReadInt16();
                        _sTypoDescender = br.ReadInt16();
                        var typoLineGap = br.ReadInt16();
                        // The Windows ascent and descent in OS/2 replace the hhea values read
                        // above.
                        _ascender = br.ReadUInt16(); // usWinAscent
                        _descender = br.ReadUInt16(); // usWinDescent
                        // The line gap is reduced by whatever part of win ascent plus descent
                        // exceeds one em, and clamped at 0. For example, gap 200, ascent 1900,
                        // descent 500, em 2048 gives 200 - 352, so the result is 0.
                        _sTypoLineGap = (short)Math.Max(0, typoLineGap - _ascender - _descender + _unitsPerEm);
                        if (_OS2_version > 1)
                        {
                            br.BaseStream.Position += 8;    //skip ulCodePageRange
                            _sxHeight = br.ReadInt16();
                            _sCapHeight = br.ReadInt16();
                        }
                        else
                        {
                            // OS/2 versions 0 and 1 have no cap or x height. These are estimated
                            // as 0.7 em and half that, so 2048 units gives 1433 and 716.
                            _sCapHeight = (short)(0.7 * _unitsPerEm);
                            _sxHeight = (short)(_sCapHeight / 2);
                        }
                    }
                }
            }

            _italicAngle = 0;
            _isFixedPitch = false;
            stream = GetFontTableStream("post");
            if (stream != null)
            {
                using (stream)
                {
                    using (BigEndianBinaryReader br = new BigEndianBinaryReader(stream))
                    {
                        br.BaseStream.Position = 4;
                        short n = br.ReadInt16();
                        int m = br.ReadUInt16();
                        // The italic angle is a 16.16 fixed-point number.
                        _italicAngle = n + m / 65536f;
                        br.BaseStream.Position += 4;
                        // This reads post offset 12, the isFixedPitch field; any nonzero value
                        // counts as monospaced.
                        _isFixedPitch = br.ReadInt32() != 0;
                    }
                }
            }


            return true;
        }
        /// <summary>
        /// Reads the name.
        /// </summary>
        /// <returns>true if the operation succeeded; otherwise false.</returns>
        private bool ReadName()
        {
            Stream stream = GetFontTableStream("name");
            if (stream == null)
            {
                _CleanUp();
                return false;
            }

            var fontFamilies = new List<fontStringKey>();
            var fontNames = new List<fontStringKey>();
            var basefonts = new List<fontStringKey>();
            using (stream)
            {
                using (BigEndianBinaryReader br = new BigEndianBinaryReader(stream))
                {
                    br.BaseStream.Position = 2;
                    int i = br.ReadUInt16();
                    int j = br.ReadUInt16();
                    for (int k = 0; k < i; k++)
                    {
                        int platformID = br.ReadUInt16();
                        int encodingID = br.ReadUInt16();
                        int languageID = br.ReadUInt16();
                        int nameID = br.ReadUInt16();
                        int length = br.ReadUInt16();
                        int offset = br.ReadUInt16();
                        switch (nameID)
                        {
                            case 1:     // Font Family name
                            case 4:     // Font Name
                            case 6: break;  // Postscript Name
                            default: continue;
                        }
                        long tmpPosition = br.BaseStream.Position;
                        // String offsets are relative to the storage area. Its start, j, was read
                        // from the table header.
                        br.BaseStream.Position = j + offset;
                        string n;
                        byte[] buffer = br.ReadBytes(length);

                        // Unicode, Windows and ISO (2,1) names are UTF-16BE. Mac names are decoded
                        // with code page 0.
                        if (platformID == 0 || platformID == 3 || platformID == 2 && encodingID == 1)
                            n = Encoding.BigEndianUnicode.GetString(buffer, 0, buffer.Length);
                        else if (platformID == 1)
                            n = _TToString(0, buffer);
                        else
                        {
                            try
                            {
                                // Other platforms pass the language ID as a code page. If that
                                // fails, the code falls back to code page 0.
                                n = _TToString(languageID, buffer);
                            }
                            catch (Exception)
                            {
                                n = _TToString(0, buffer);
                            }
                        }
                        // Only the first line of the name is kept, after trailing spaces and NULs
                        // are removed.
                        n = n.Trim(new[] { ' ', '\0' }).Split('\n', '\r')[0];
                        switch (nameID)
                        {
                            case 1:     // Font Family name
                                fontFamilies.Add(new fontStringKey(platformID, encodingID, languageID, n));
                                break;
                            case 4:     //Font Name
                                fontNames.Add(new fontStringKey(platformID, encodingID, languageID, n));
                                break;
                            case 6:     // Postscript Name
                                basefonts.Add(new fontStringKey(platformID, encodingID, languageID, n));
                                break;
                        }
                        br.BaseStream.Position = tmpPosition;
                    }
                }
            }

            // Lookup order is Windows US English, then Mac Roman, then any Windows Unicode or
            // symbol name.
            Predicate<fontStringKey> e1033 = p => p.platformID == 3 && (p.encodingID == 1 || p.encodingID == 0) && p.languageID == 1033;
            Predicate<fontStringKey> e0 = p => p.platformID == 1 && p.encodingID == 0 && p.languageID == 0;
            Predicate<fontStringKey> p5 = p => p.platformID == 3 && (p.encodingID == 1 || p.encodingID == 0);

            var idx = fontNames.Find(e1033);
            if (idx.IsEmpty)
                idx = fontNames.Find(e0);
            if (idx.IsEmpty)
                idx = fontNames.Find(p5);
            // Font name (ID 4) and family name (ID 1) are required. Without them, loading fails
            // and the maps are cleared.
            if (!idx.IsEmpty)
                _fontFileName = idx.name;
            else
            {
                _CleanUp();
                return false;
            }

            idx = fontFamilies.Find(e1033);
            if (idx.IsEmpty)
                idx = fontFamilies.Find(e0);
            if (idx.IsEmpty)
                idx = fontFamilies.Find(p5);
            if (!idx.IsEmpty)
                _fontFamilyName = idx.name;
            else
            {
                _CleanUp();
                return false;
            }

            idx = basefonts.Find(e1033);
            if (idx.IsEmpty)
                idx = basefonts.Find(e0);
            if (idx.IsEmpty)
                idx = basefonts.Find(p5);

            // The PostScript name is optional and stays null when none is found.
            if (!idx.IsEmpty)
                _basefont2Name = idx.name;

            return true;
        }
        /// <summary>
        /// Reads the loca.
        /// </summary>
        /// <returns>true if the operation succeeded; otherwise false.</returns>
        private bool ReadLoca()
        {
            Stream stream = GetFontTableStream("loca");
            if (stream == null)
            {
                _CleanUp();
                return false;
            }

            // Only the presence of loca is checked. Its contents are not read here.
            stream.Dispose();
            return true;
        }
        /// <summary>
        /// Reads the glyf.
        /// </summary>
        /// <returns>true if the operation succeeded; otherwise false.</returns>
        private bool ReadGlyf()
        {
            Stream stream = GetFontTableStream("glyf");
            if (stream == null)
            {
                _CleanUp();
                return false;
            }

            stream.Dispose();
            return true;
        }
        /// <summary>
        /// Gets the table dictionary key.
        /// </summary>
        /// <param name="tableName">Name of the table.</param>
        /// <returns>table key code</returns>
        protected static int GetTableCode(string tableName)
        {
            // Packs the tag with its first character in the low byte, giving the little-endian
            // DWORD that GetFontData expects for a tag.
            int code = 0;
            for (int i = tableName.Length - 1; i >= 0; i--)
            {
                code <<= 8;
                code += tableName[i];
            }

            return code;
        }
        /// <summary>
        /// Initiation.
        /// </summary>
        protected virtual void Init()
        {
            // Steps run in order and stop at the first failure. ReadCMap needs _unitsPerEm and
            // numberOfHMetrics from ReadHead, and key folding in cmap reading needs the symbol
            // flag set during the same pass.
            if (!ReadHead())
                return;
            if (!ReadName())
                return;
            if (!ReadCMap())
                return;
            if (!GlyphSubstitutionLookup())
                return;
            if (!ReadLoca())
                return;
            ReadGlyf();
        }
        /// <summary>
        /// Gets the font table stream.
        /// </summary>
        /// <param name="name">The table's name.</param>
        /// <returns>The stream of the table, or null if the table is not available.</returns>
        public virtual Stream GetFontTableStream(string name)
        {
            return StreamFontTableStream.Initialize(this, name);
        }

        /// <summary>
        /// if font supports char code.
        /// </summary>
        /// <param name="ch">char code.</param>
        /// <returns>true if the font supports the char code; otherwise false.</returns>
        public bool IsCharSupported(char ch)
        {
            // For a symbol font that has a (3,0) map, the Mac map is not used for this check.
            if (!_isFontSpecific || _cmap30 == null)
            {
                if (_cmap10 != null && _cmap10.ContainsKey(ch))
                    return true;
            }
            if (_cmap30 != null)
            {
                if (_cmap30.ContainsKey(ch))
                    return true;
                /// cmap 3.0 for Windows font
                if (_isFontSpecific && ((int)ch) <= 255)
                {
                    // A symbol character in the range 0-255 may be stored under 0xF000 plus its
                    // code.
                    ushort fs = (ushort)((int)ch | 61440);
                    if (_cmap30.ContainsKey(fs))
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// return the same fond different degree panose bits.
        /// </summary>
        /// <param name="fss">font subset.</param>
        /// <returns> zero is the same font,other is diffrent font</returns>
        public int GetPanoseIndex(FontSubSet fss)
        {
            // Returns -1 when either font is invalid, the pitch differs, or the PANOSE family kind
            // (byte 0) differs. Otherwise the result is the sum of the differences in the
            // remaining bytes.
            if (IsInvalid || fss.IsInvalid || IsFixedPitch != fss.IsFixedPitch)
                return -1;
            if (_panose == null || fss._panose == null || _panose.Length == 0 || _panose.Length != fss._panose.Length)
                return -1;
            if (_panose[0] != fss._panose[0])
                return -1;
            int ret = 0;
            for (int i = 1; i < _panose.Length; i++)
                ret += Math.Abs(_panose[i] - fss._panose[i]);
            return ret;
        }

        /// <summary>
        /// Gets the width of the glyph.
        /// </summary>
        /// <param name="glyph">glyph's Table Index</param>
        /// <returns>glyph's width, percent font width</returns>
        public int GetGlyphWidth(int glyph)
        {
            if (vMetrics == null)
            {
                return 0;
            }

            if (glyph >= vMetrics.Length)
            {
                // Glyphs past the hmtx long metrics take the last listed width. A font with zero
                // metrics would index -1 here.
                glyph = vMetrics.Length - 1;
            }

            return vMetrics[glyph];
        }

        /// <summary>
        /// Gets the metrics.
        /// </summary>
        /// <param name="ch">The glyph char.</param>
        /// <param name="vertical">if set to <c>true</c> gets vertical metrics.</param>
        /// <returns>The GlyphMetrics.</returns>
        public GlyphMetrics GetMetrics(char ch, bool vertical)
        {
            ushort index;
            GlyphMetrics metrics = GlyphMetrics.Empty;

            // The lookup order is (3,10), then the Mac map (unless this is a symbol font with a
            // (3,0) map), then _cmap30, and finally the 0xF000 fold for symbol fonts.
            if (_cmap34 != null)
            {
                if (_cmap34.TryGetValue(ch, out index))
                {
                    metrics = new GlyphMetrics
                    {
                        Char = ch,
                        Index = (char)index,
                        Width = GetGlyphWidth(index)
                    };
                }
            }
            if (metrics.IsEmpty)
            {
                if (!_isFontSpecific || _cmap30 == null)
                {
                    if (_cmap10 != null)
                    {
                        if (_cmap10.TryGetValue(ch, out index))
                        {
                            metrics = new GlyphMetrics
                            {
                                Char = ch,
                                Index = (char)index,
                                Width = GetGlyphWidth(index)
                            };
                        }
                    }
                }
            }
            if (metrics.IsEmpty)
            {
                if (_cmap30 != null)
                {
                    if (_cmap30.TryGetValue(ch, out index))
                    {
                        metrics = new GlyphMetrics
                        {
                            Char = ch,
                            Index = (char)index,
                            Width = GetGlyphWidth(index)
                        };
                    }
                    else
                    {
                        /// cmap 3.0 for Windows font
                        if (_isFontSpecific)
                        {
                            // Codes up to 0xFF get the 0xF000 prefix added. Larger codes keep only
                            // their low 12 bits.
                            ushort fs = (ch <= 0xff) ? (ushort)(ch | 0xF000) : (ushort)(ch & 0xfff);
                            if (_cmap30.TryGetValue(fs, out index))
                            {
                                metrics = new GlyphMetrics { Char = ch, Index = (char)index, Width = GetGlyphWidth(index) };
                            }
                        }
                    }
                }
            }

            // Vertical text swaps the glyph through the substitution pairs read from GSUB, when
            // one is listed.
            if (vertical && !metrics.IsEmpty && _gsub != null)
            {
                ushort out1;
                if (_gsub.TryGetValue(metrics.Index, out out1))
                {
                    metrics.Index = (char)out1;
                }
            }

            return metrics;
        }

        /// <summary>
        /// Gets the count metrics.
        /// calc white space character count
        /// </summary>
        /// <param name="text">The text.</param>
        /// <returns>number total.</returns>
        public int GetCountMetrics(string text)
        {
            int count = 0;
            for (int i = 0; i < text.Length; ++i)
            {
                // Whitespace counts as supported even when the font has no glyph for it.
                if (char.IsWhiteSpace(text, i) || IsCharSupported(text[i]))
                {
                    count++;
                }
            }

            return count;
        }

        /// <summary>
        /// Determines whether the font supports all the symbols in the 'text'
        /// </summary>
        /// <param name="text">The text.</param>
        /// <returns> <c>true</c> if the font supports all the symbols in 'text' ; otherwise, <c>false</c>.</returns>
        public bool IsSupportAllSymbols(string text)
        {
            for (int i = 0; i < text.Length; ++i)
            {
                if (char.IsControl(text[i]))
                    continue;
                if (!IsCharSupported(text[i]))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Gets a char according to the glyph index. 
        /// </summary>
        /// <param name="glyphIndex">The glyphIndex.</param>
        /// <returns>The ch.</returns>
        public char GetCharForGlyph(int glyphIndex)
        {
            // A reverse map is tried only when embedding and subsetting are both allowed. In every
            // other case the glyph index itself is returned as the character.
            if (CanEmbed && CanSubset)
            {
                Dictionary<ushort, ushort> map = null;
                if (_isFontSpecific && _cmap30 != null)
                    map = _cmap30;
                else if (_cmap10 != null)
                    map = _cmap10;
                else if (_cmap30 != null)
                    map = _cmap30;

                if (map != null)
                {
                    // A linear scan returns the first key in the map that points to the glyph.
                    foreach (ushort key in map.Keys)
                    {
                        if (map[key] == glyphIndex)
                            return (char)key;
                    }
                }
            }

            return (char)glyphIndex;
        }

        /// <summary>
        /// Gets the difference of font that used currently and the specified font.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="fss">The font subset.</param>
        /// <param name="panoseIndex">Returns index of difference between compared fonts.</param>
        /// <param name="supportedGlyphCount">Returns number of supported glyphs.</param>
        public void GetFontDifference(string text, FontSubSet fss, out int panoseIndex, out int supportedGlyphCount)
        {
            panoseIndex = -1;
            if (IsInvalid || fss.IsInvalid || string.IsNullOrEmpty(text))
                supportedGlyphCount = 0;
            else if (IsFixedPitch != fss.IsFixedPitch)
                supportedGlyphCount = 0;
            else
            {
                supportedGlyphCount = fss.GetCountMetrics(text);
                if (supportedGlyphCount > 0)
                {
                    panoseIndex = GetDiffPanoseIndex(fss);
                    if (Tools.HasIdeographExtensionD(text))
                        panoseIndex += fss._familyClass;
                    // Each unsupported character adds a large penalty, so coverage outweighs
                    // style. With 3 of 4 characters supported, the penalty is 1 * 16384 / 4 =
                    // 4096.
                    panoseIndex += (text.Length - supportedGlyphCount) * 16384 / text.Length;
                }
            }
        }

        /// <summary>
        /// Finds the closest match font in the given collection.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="substitutions">The substitution.</param>
        /// <returns>See <see cref="FontSubSet"/>.</returns>
        public FontSubSet GetAlternativeFont(string text, IEnumerable<FontSubSet> substitutions)
        {
            if (IsInvalid)
                return null;
            if (string.IsNullOrEmpty(text))
                return null;
            bool hasIdeographExtensionD = Tools.HasIdeographExtensionD(text);

            int panoseIndex = int.MaxValue;
            FontSubSet result = null;
            foreach (FontSubSet fss in substitutions)
            {
                int supportedGlyphCount = fss.GetCountMetrics(text);
                if (supportedGlyphCount > 0)
                {
                    // The first candidate that covers any character is accepted regardless of
                    // pitch. After that, only candidates with the same pitch can replace it.
                    if (result == null || (IsFixedPitch == fss.IsFixedPitch))
                    {
                        int dpi = GetDiffPanoseIndex(fss);
                        if (hasIdeographExtensionD)
                            dpi += fss._familyClass;
                        dpi += (text.Length - supportedGlyphCount) * 16384 / text.Length;
                        if (dpi < panoseIndex)
                        {
                            panoseIndex = dpi;
                            result = fss;
                            // A score of 0 is the best possible, so the search stops early.
                            if (panoseIndex == 0)
                                break;
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Gets the different sum of the panose between current one and the parameter font
        /// </summary>
        /// <param name="fss">The fss.</param>
        /// <returns>different point sum</returns>
        public int GetDiffPanoseIndex(FontSubSet fss)
        {
            int ret = 0;
            if (_panose != null && fss._panose != null && _panose.Length >= fss._panose.Length)
                for (int i = 0; i < _panose.Length; i++)
                {
                    if (i == 0)
                        ret += Math.Abs(_panose[i] - fss._panose[i]) * 256;
                    else
                        ret += Math.Abs(_panose[i] - fss._panose[i]);
                }

            return ret;
        }

        #region BigEndianBinaryReader



        /// <summary>
        /// Wrapper for BinaryReader that reads big-endian values.
        /// </summary>
        public class BigEndianBinaryReader : BinaryReader
        {
            private bool _leaveOpen;
            private Encoding _encoding = Encoding.Default;

            /// <summary>
            /// Creates a new reader that reads from the specified stream
            /// and uses the default encoding.
            /// </summary>
            /// <param name="stream">The stream from which to read.</param>
            public BigEndianBinaryReader(Stream stream) : base(stream) { }

            /// <summary>
            /// Creates a new reader that reads from the specified stream
            /// and uses the default encoding.
            /// </summary>
            /// <param name="stream">The stream from which to read.</param>
            /// <param name="leaveOpen">if set to <c>true</c> leaves the stream open.</param>
            public BigEndianBinaryReader(Stream stream, bool leaveOpen) : this(stream, Encoding.Default, leaveOpen) { }

            /// <summary>
            /// Creates a new reader that reads from the specified stream using
            /// the specified character encoding.
            /// </summary>
            /// <param name="stream">The stream from which to read.</param>
            /// <param name="encoding">The character encoding to use when reading strings.</param>
            internal BigEndianBinaryReader(Stream stream, Encoding encoding) : this(stream, encoding, false) { }

            /// <summary>
            /// Creates a new reader that reads from the specified stream using
            /// the specified character encoding.
            /// </summary>
            /// <param name="stream">The stream from which to read.</param>
            /// <param name="encoding">The character encoding to use when reading strings.</param>
            /// <param name="leaveOpen">if set to <c>true</c> leaves the stream open.</param>
            internal BigEndianBinaryReader(Stream stream, Encoding encoding, bool leaveOpen) : base(stream, encoding)
            {
                _encoding = encoding;
                _leaveOpen = leaveOpen;
            }

            internal new Encoding Encoding
            {
                get { return _encoding; }
                set { _encoding = value; }
            }

            /// <summary>
            /// Closes the reader and underlying stream.
            /// </summary>
            /// <param name="disposing">If disposing.</param>
            protected override void Dispose(bool disposing)
            {
                // When leaveOpen is set, base disposal is skipped, so the stream stays open.
                if (!_leaveOpen)
                {
                    base.Dispose(disposing);
                }
            }


            /// <summary>
            /// Reads a two-byte signed integer from the current
            /// stream and advances the current position.
            /// </summary>
            /// <returns>The 16-bit signed integer that was read.</returns>
            public override short ReadInt16()
            {
                // The left operand is evaluated first in C#, so the first byte read becomes the
                // high byte.
                return (short)((ReadByte() << 8) | ReadByte());
            }

            /// <summary>
            /// Reads a four-byte signed integer from the current
            /// stream and advances the current position.
            /// </summary>
            /// <returns> The 32-bit signed integer that was read.</returns>
            public override int ReadInt32()
            {
                return (ReadByte() << 24) | (ReadByte() << 16) | (ReadByte() << 8) | ReadByte();
            }

            /// <summary>
            /// Reads an eight-byte unsigned integer from the current
            /// stream and advances the current position.
            /// </summary>
            /// <returns>The 64-bit signed integer that was read.</returns>
            public override long ReadInt64()
            {
                return ((long)ReadUInt32() << 32) | (long)(ReadUInt32() & 0xFFFFFFFFL);
            }

            /// <summary>
            /// Reads a two-byte unsigned integer from the current
            /// stream and advances the current position.
            /// </summary>
            /// <returns>The 16-bit unsigned integer that was read.</returns>
            public override ushort ReadUInt16()
            {
                return (ushort)(ReadByte() << 8 | ReadByte());
            }

            /// <summary>
            /// Reads a four-byte unsigned integer from the current
            /// stream and advances the current position.
            /// </summary>
            /// <returns>The 32-bit unsigned integer that was read.</returns>
            public override uint ReadUInt32()
            {
                return (uint)ReadByte() << 24 | (uint)ReadByte() << 16 | (uint)ReadByte() << 8 | (uint)ReadByte();
            }

            /// <summary>
            /// Reads an eight-byte unsigned integer from the current
            /// stream and advances the current position.
            /// </summary>
            /// <returns>The 64-bit unsigned integer that was read.</returns>
            public override ulong ReadUInt64()
            {
                return (ulong)ReadUInt32() << 32 | (ulong)ReadUInt32() & 0xFFFFFFFFul;
            }

            /// <summary>
            /// Reads a character from the current stream and
            /// advances the current position of the stream in
            /// accordance with the Encoding used and the specific
            /// characters being read from the stream.
            /// </summary>
            /// <returns>A character read from the current stream.</returns>
            public override char ReadChar()
            {
                return (char)((ReadByte() << 8) | ReadByte());
            }

            /// <summary>
            /// Reads the specified number of characters from the current
            /// stream, returns them in a character array and advances the
            /// current position.
            /// </summary>
            /// <param name="count">The number of characters to read.</param>
            /// <returns>A character array containing data read from the
            /// underlying stream.</returns>
            public override char[] ReadChars(int count)
            {
                // The array is twice the requested size. Only the first count entries are filled.
                char[] cs = new char[count * 2];
                for (int i = 0; i < count; ++i)
                {
                    cs[i] = ReadChar();
                }

                return cs;
            }

            /// <summary>
            /// Reads a single-precision floating-point value from the current
            /// stream and advances the current position.
            /// </summary>
            /// <returns> The single-precision floating-point value retrieved
            /// from the current stream.</returns>
            public override float ReadSingle()
            {
                return BitConverter.ToSingle(BitConverter.GetBytes(ReadUInt32()), 0);
            }

            /// <summary>
            /// Reads a double-precision floating-point value from the current
            /// stream and advances the current position.
            /// </summary>
            /// <returns>The double-precision floating-point value retrieved
            /// from the current stream.</returns>
            public override double ReadDouble()
            {
                return BitConverter.Int64BitsToDouble(ReadInt64());
            }
        }
        #endregion BigEndianBinaryReader

        #region StreamFontTableStream
        internal class StreamFontTableStream : Stream
        {
            private const int bufSize = 65536;

            private IntPtr _hFont;
            private Graphics _g;
            private IntPtr _hDC;
            private IntPtr _hOldFont;
            private int _table;
            private int _position;
            private int _length;
            private byte[] _buf = new byte[bufSize];
            private int _bufStart = -1;
            private int _bufLen = -1;

            private StreamFontTableStream()
            {
            }

            private bool _SyncBuffer()
            {
                if (_position >= _bufStart && _position < _bufStart + _bufLen)
                    return true;

                // Near the end of the table, the window is moved back so it ends exactly at the
                // table length. Otherwise a full 64 KB window starts at the current position.
                if (_position + bufSize >= _length)
                {
                    _bufStart = Math.Max(0, _length - bufSize);
                    _bufLen = Math.Min(bufSize, _length - _bufStart);
                }
                else
                {
                    _bufStart = _position;
                    _bufLen = bufSize;
                }

                uint len = Win32.GetFontData(_hDC, _table, _bufStart, _buf, _bufLen);
                if (len == Win32.GDI_ERROR)
                    return false;

                // A short read counts as failure, and Read then reports end of stream by returning
                // 0.
                if (len != _bufLen)
                    return false;

                return true;
            }

            /// <summary>
            /// Releases the unmanaged resources used by the <see cref="Stream"/> and optionally releases the managed resources.
            /// </summary>
            /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
            protected override void Dispose(bool disposing)
            {
                // Restores the DC's previous font before the HDC is released and before the font
                // is deleted. GDI objects should not be deleted while they are still selected into
                // a DC.
                base.Dispose(disposing);

                if (_hOldFont != IntPtr.Zero)
                {
                    Win32.SelectObject(_hDC, _hOldFont);
                    _hOldFont = IntPtr.Zero;
                }
                if (_hDC != IntPtr.Zero && _g != null)
                {
                    _g.ReleaseHdc();
                    _hDC = IntPtr.Zero;
                }
                if (_g != null)
                {
                    _g.Dispose();
                    _g = null;
                }

                if (_hFont != IntPtr.Zero)
                {
                    Win32.DeleteObject(_hFont);
                    _hFont = IntPtr.Zero;
                }
            }

            public static StreamFontTableStream Initialize(FontSubSet subset, string name)
            {
                IntPtr hFont = IntPtr.Zero;
                IntPtr hOldFont = IntPtr.Zero;
                Graphics g = null;
                IntPtr hDC = IntPtr.Zero;

                Win32.LOGFONT lf = new Win32.LOGFONT();
                lf.lfFaceName = subset._fontKey.Name;
                // Requests a TrueType face at a fixed size. The bold and italic flags select the
                // matching face in the family.
                lf.lfCharSet = 1;
                lf.lfOutPrecision = 7;
                lf.lfHeight = -19;
                lf.lfWeight = subset._fontKey.Bold ? 700 : 400;
                lf.lfItalic = subset._fontKey.Italic ? (byte)1 : (byte)0;

                hFont = Win32.CreateFontIndirect(lf);

                if (hFont != IntPtr.Zero)
                {
                    g = Graphics.FromImage(TempImage.Create());
                    hDC = g.GetHdc();
                    hOldFont = Win32.SelectObject(hDC, hFont);
                    if (hOldFont != IntPtr.Zero)
                    {
                        int table = GetTableCode(name);
                        // A null buffer asks GDI only for the table size. GDI_ERROR means the
                        // table is not present.
                        uint len = Win32.GetFontData(hDC, table, 0, null, 0);
                        if (len != Win32.GDI_ERROR)
                        {
                            return new StreamFontTableStream()
                            {
                                _g = g,
                                _hDC = hDC,
                                _hOldFont = hOldFont,
                                _hFont = hFont,
                                _table = table,
                                _length = (int)len
                            };
                        }
                    }
                }

                // This is reached when any step fails. Resources are released in the reverse order
                // they were taken.
                if (hOldFont != IntPtr.Zero)
                {
                    Win32.SelectObject(hDC, hOldFont);
                }
                if (hDC != IntPtr.Zero)
                {
                    g.ReleaseHdc();
                }
                if (g != null)
                {
                    g.Dispose();
                }

                if (hFont != IntPtr.Zero)
                {
                    Win32.DeleteObject(hFont);
                }

                return null;
            }

            public override int Read(byte[] buffer, int offset, int count)
            {
                int bufferPos = 0;
                while (_position < _length && bufferPos < count)
                {
                    if (!_SyncBuffer())
                        return 0; // EOF
                    int len = Math.Min(count - bufferPos, _bufStart + _bufLen - _position);
                    // The copy starts at the current offset inside the window. offset advances so
                    // that the next chunk lands after this one.
                    Array.Copy(_buf, _position - _bufStart, buffer, offset, len);
                    _position += len;
                    bufferPos += len;
                    offset += len;
                }

                return bufferPos;
            }

            public override void Write(byte[] buffer, int offset, int count)
            {
                throw new NotSupportedException();
            }

            public override void SetLength(long value)
            {
                throw new NotSupportedException();
            }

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
                get
                {
                    return _position;
                }
                set
                {
                    // Seeking to the table length itself throws, so no position at end of stream
                    // is accepted. An empty table rejects every position.
                    if (value < 0 || value >= _length)
                    {
                        throw new ArgumentException();
                    }

                    _position = (int)value;
                }
            }

            public override long Length
            {
                get
                {
                    return _length;
                }
            }

            public override bool CanWrite
            {
                get
                {
                    return false;
                }
            }

            public override bool CanSeek
            {
                get
                {
                    return true;
                }
            }

            public override bool CanRead
            {
                get
                {
                    return true;
                }
            }
        }
        #endregion StreamFontTableStream

        #region BigEndianBinaryWriter
        /// <summary>
        /// Wrapper for BinaryWriter that correctly stores big-endian values.
        /// </summary>
        public class BigEndianBinaryWriter : BinaryWriter
        {
            private Encoding _encoding = Encoding.Default;

            /// <summary>
            /// Creates a new writer that writes to the specified stream
            /// and uses the default encoding.
            /// </summary>
            /// <param name="stream">The stream to which to write.</param>
            public BigEndianBinaryWriter(Stream stream) : base(stream) { }

            /// <summary>
            /// Creates a new writer that writes to the specified stream
            /// and uses the specified character encoding.
            /// </summary>
            /// <param name="stream">The stream to which to write.</param>
            /// <param name="encoding">The character encoding to use when writing
            /// individual characters and strings.</param>
            public BigEndianBinaryWriter(Stream stream, Encoding encoding) : base(stream, encoding) { _encoding = encoding; }

            internal new Encoding Encoding
            {
                get { return _encoding; }
                set { _encoding = value; }
            }

            /// <summary>
            /// Writes a 2-byte signed integer to the current stream and advances
            /// the stream position by two bytes.
            /// </summary>
            /// <param name="value">The signed integer to write.</param>
            public override void Write(short value)
            {
                Write((byte)(value >> 8));
                Write((byte)(value & 0xFF));
            }

            /// <summary>
            /// Writes a 4-byte signed integer to the current stream and advances
            /// the stream position by four bytes.
            /// </summary>
            /// <param name="value">The signed integer to write.</param>
            public override void Write(int value)
            {
                // The high half is written first, which gives big-endian order. Each half goes
                // through the short overload.
                Write((short)(value >> 16));
                Write((short)(value & 0xFFFF));
            }

            /// <summary>
            /// Writes an 8-byte signed integer to the current stream and advances
            /// the stream position by eight bytes.
            /// </summary>
            /// <param name="value">The signed integer to write.</param>
            public override void Write(long value)
            {
                Write((int)(value >> 32));
                Write((int)(value & 0xFFFFFFFF));
            }

            /// <summary>
            /// Writes a string to the current stream and advances the stream
            /// position by the length of string.
            /// </summary>
            /// <param name="value">The string to write.</param>
            public override void Write(string value)
            {
                Write(value.ToCharArray());
            }
        }
        #endregion BigEndianBinaryWriter
        /// <summary>
        /// Gets the font subset object from <see cref="Font"/>.
        /// </summary>
        /// <param name="font">The font.</param>
        /// <returns><see cref="FontSubSet"/> object.</returns>
        public static FontSubSet GetFontSubSet(Font font)
        {
            return GetFontSubSet(new FontKey(font.Name, font.Bold, font.Italic));
        }

        /// <summary>
        /// Gets the font subset object.
        /// </summary>
        /// <param name="fontName">Name of the font.</param>
        /// <param name="bold">if set to <c>true</c> [bold].</param>
        /// <param name="italic">if set to <c>true</c> [italic].</param>
        /// <returns><see cref="FontSubSet"/> object</returns>
        public static FontSubSet GetFontSubSet(string fontName, bool bold, bool italic)
        {
            return GetFontSubSet(new FontKey(fontName, bold, italic));
        }

        /// <summary>
        /// Gets the font subset object.
        /// </summary>
        /// <param name="fk">The font key.</param>
        /// <returns><see cref="FontSubSet"/> object</returns>
        public static FontSubSet GetFontSubSet(FontKey fk)
        {
            // Locks on the type object so that concurrent callers share a single instance for each
            // key. The font tables are read inside the lock, on first request.
            lock (typeof(FontSubSet))
            {
                if (_globalFonts == null)
                {
                    _globalFonts = new Dictionary<FontKey, FontSubSet>();
                }
                FontSubSet fss;

                if (_globalFonts.TryGetValue(fk, out fss))
                {
                    return fss;
                }

                fss = new FontSubSet(fk);
                _globalFonts.Add(fk, fss);
                return fss;
            }
        }

        /// <summary>
        /// Sets the font subset object.
        /// </summary>
        /// <param name="fss">The fss.</param>
        public static void SetFontSubSet(FontSubSet fss)
        {
            SetFontSubSet(fss._fontKey, fss);
        }

        /// <summary>
        /// Sets the font subset object.
        /// </summary>
        /// <param name="fk">The font key.</param>
        /// <param name="fss">The fss.</param>
        public static void SetFontSubSet(FontKey fk, FontSubSet fss)
        {
            lock (typeof(FontSubSet))
            {
                if (_globalFonts == null)
                {
                    _globalFonts = new Dictionary<FontKey, FontSubSet>();
                }
                // An existing entry is never replaced. The first instance registered for a key
                // stays.
                if (_globalFonts.ContainsKey(fk))
                {
                    return;
                }

                _globalFonts.Add(fk, fss);
            }
        }

        #region Tool for decide font
        /// <summary>
        /// Gets all: Serif-Sans_Regular-Bold-Italic-BoldItalic;Default(Sans_Regular).
        /// </summary>
        /// <param name="f1">f1.</param>
        /// <param name="f2">f2.</param>
        /// <returns>All value.</returns>
        private static int GetFontType(bool f1, bool f2)
        {
            if (f1 && f2)
            {
                return 3;
            }

            if (f1)
            {
                return 1;
            }

            if (f2)
            {
                return 2;
            }

            return 0;
        }

        /// <summary>
        /// Gets all: Win32FontFamily: Serif-Sans_Regular-Bold-Italic-BoldItalic.
        /// </summary>
        /// <param name="name">name.</param>
        /// <param name="hasSerif">The hasser.</param>
        /// <param name="bold">if set to <c>true</c> adds weight [bold].</param>
        /// <param name="italic">if set to <c>true</c> [italic].</param>
        /// <param name="fixedPitch">if set to <c>true</c> [fixed pitch].</param>
        /// <param name="symbol">if set to <c>true</c> [symbol].</param>
        /// <returns>one style index in the win32 font.</returns>
        internal static int GetWin32FontFamily(string name, bool hasSerif, bool bold, bool italic, bool fixedPitch, bool symbol)
        {
            string lName = name.ToLower();
            // Symbol fonts map to 12 and dingbat fonts to 13. Fixed-pitch fonts get 0-3, serif
            // names 8-11, and everything else 4-7. Each group is offset by 0 for regular, 1 for
            // bold, 2 for italic and 3 for bold italic.
            if (lName.Contains("symbol") || symbol)
            {
                return 12;
            }

            if (lName.Contains("ding"))
            {
                return 13;
            }
            if (lName.Contains("courier") || lName.Contains("lucida") || lName.Contains("system") || lName.Contains("fixed") || fixedPitch)
            {
                return GetFontType(bold, italic);
            }
            if (!hasSerif)
            {
                if (lName.Contains("times") || lName.Contains("roman") || lName.Contains("cambria") || lName.Contains("georgia"))
                {
                    return 8 + GetFontType(bold, italic);
                }
            }

            return 4 + GetFontType(bold, italic);
        }
        #endregion

        #region encoding function

        internal static byte[] gbkToByte(string strValue)
        {
            return Encoding.Default.GetBytes(strValue);
        }

        internal static string byteToGbk(byte[] btValue)
        {
            return Encoding.Default.GetString(btValue);
        }

        internal static string _TToString(int encoding, byte[] buffer)
        {
            return Encoding.GetEncoding(encoding).GetString(buffer);
        }
        #endregion

        private struct fontStringKey
        {
            internal readonly int platformID;
            internal readonly int encodingID;
            internal readonly int languageID;
            internal readonly string name;

            internal fontStringKey(int platformID, int encodingID, int languageID, string name)
            {
                this.platformID = platformID;
                this.encodingID = encodingID;
                this.languageID = languageID;
                this.name = name;
            }

            internal bool IsEmpty
            {
                get { return string.IsNullOrEmpty(name); }
            }
        }

        /// <summary>
        /// Gets font name.
        /// </summary>
        public string FontName
        {
            get { return _fontKey.Name; }
        }

        /// <summary>
        /// Gets font style.
        /// </summary>
        public FontStyle FontStyle
        {
            get { return _fontKey.Style; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is bold.
        /// </summary>
        /// <value><c>true</c> if this instance is bold; otherwise, <c>false</c>.</value>
        public bool FontBold
        {
            get { return _fontKey.Bold; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is italic.
        /// </summary>
        /// <value><c>true</c> if this instance is italic; otherwise, <c>false</c>.</value>
        public bool FontItalic
        {
            get { return _fontKey.Italic; }
        }

        /// <summary>
        /// Gets the name of the font file.
        /// </summary>
        /// <value>The name of the font file.</value>
        public string FontFileName
        {
            get { return _fontFileName; }
        }

        /// <summary>
        /// Gets the name of the font family.
        /// </summary>
        /// <value>The name of the font family.</value>
        public string FontFamilyName
        {
            get { return _fontFamilyName; }
        }

        /// <summary>
        /// Gets the basefont2 name.
        /// </summary>
        /// <value>The basefont2 name.</value>
        public string BaseFont2Name
        {
            get { return _basefont2Name; }
        }

        /// <summary>
        /// Gets the family class.
        /// </summary>
        public int FamilyClass
        {
            get { return _familyClass; }
        }

        /// <summary>
        /// Gets or sets font key of this instance.
        /// </summary>
        public FontKey FontKey
        {
            get
            {
                return _fontKey;
            }
            set
            {
                _fontKey = value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether it is a font bold core.
        /// </summary>
        /// <value><c>true</c> if this instance is bold; otherwise, <c>false</c>.</value>
        public bool CoreFontBold
        {
            get { return (_fsMacStyle & 0x1) != 0; }
        }

        /// <summary>
        /// Gets a value indicating whether it is an italic font core.
        /// </summary>
        /// <value><c>true</c> if this instance is italic; otherwise, <c>false</c>.</value>
        public bool CoreFontItalic
        {
            get { return (_fsMacStyle & 0x2) != 0; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance can embed.
        /// </summary>
        public bool CanEmbed
        {
            get
            {
                // Embedding is refused when fsType is exactly 2 or when bit 0x200 is set.
                return (_OS2_fsType != 2 && (_OS2_fsType & 0x200) == 0);
            }
        }

        /// <summary>
        /// Gets a value indicating whether [must restrict].
        /// </summary>
        /// <value><c>true</c> if [must restrict]; otherwise, <c>false</c>.</value>
        public bool MustRestrict
        {
            get
            {
                return (_OS2_fsType & 4) != 0;
            }
        }

        /// <summary>
        /// Gets a value indicating whether [must obfuscate].
        /// </summary>
        /// <value><c>true</c> if [must obfuscate]; otherwise, <c>false</c>.</value>
        public bool MustObfuscate
        {
            get
            {
                return (_OS2_fsType & 0x30c) != 0;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance can subset.
        /// </summary>
        public bool CanSubset
        {
            get
            {
                return (_OS2_fsType & 0x100) == 0;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is invalid.
        /// </summary>
        /// <value><c>true</c> if this instance is invalid; otherwise, <c>false</c>.</value>
        public bool IsInvalid { get { return _cmap30 == null && _cmap10 == null; } }

        internal bool IsFixedPitch { get { return _isFixedPitch; } }

        internal bool IsSansSerif
        {
            get
            {
                // Reads PANOSE byte 1, so it needs at least two bytes. A PANOSE of length 1 would
                // throw.
                return _panose != null && _panose.Length > 0 && _panose[1] == 11;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is font specific.
        /// </summary>
        /// <value><c>true</c> if this instance is font specific; otherwise, <c>false</c>.</value>
        public bool IsFontSpecific
        {
            get { return _isFontSpecific; }
        }

        /// <summary>
        /// Gets a value indicating whether [loca short table].
        /// </summary>
        /// <value><c>true</c> if [loca short table]; otherwise, <c>false</c>.</value>
        public bool LocaShortTable
        {
            get
            {
                return _loca_shortTable;
            }
        }

        /// <summary>
        /// Gets the number of metrics.
        /// </summary>
        public int NumberOfMetrics
        {
            get
            {
                return _HHEA_numberOfHMetrics;
            }
        }

        /// <summary>
        /// Gets the panose.
        /// </summary>
        public byte[] Panose
        {
            get
            {
                return _panose;
            }
        }

        /// <summary>
        /// Gets the italic angle.
        /// </summary>
        public float ItalicAngle
        {
            get
            {
                return _italicAngle;
            }
        }

        /// <summary>
        /// Gets the first character.
        /// </summary>
        public int FirstChar
        {
            get
            {
                return _firstCharIndex;
            }
        }

        /// <summary>
        /// Gets the last character.
        /// </summary>
        public int LastChar
        {
            get
            {
                return _lastCharIndex;
            }
        }

        /// <summary>
        /// Gets the ascent.
        /// </summary>
        public int Ascent
        {
            get { return (int)Math.Round(_ascender * (double)1000 / _unitsPerEm); }
        }

        /// <summary>
        /// Gets the descent.
        /// </summary>
        public int Descent
        {
            get { return (int)Math.Round(_descender * (double)1000 / _unitsPerEm); }
        }

        /// <summary>
        /// Gets the height.
        /// </summary>
        public int Height
        {
            get { return Ascent + Descent; }
        }

        /// <summary>
        /// Gets the external leading.
        /// </summary>
        public int ExternalLeading
        {
            get { return (int)Math.Round(_sTypoLineGap * (double)1000 / _unitsPerEm); }
        }

        /// <summary>
        /// Gets the internal leading.
        /// </summary>
        public int InternalLeading
        {
            // This is the part of win ascent plus descent beyond one em, in 1000ths. For example,
            // 1900 + 500 - 2048 in a 2048-unit font gives 172.
            get { return (int)Math.Round((_ascender + _descender - _unitsPerEm) * (double)1000 / _unitsPerEm); }
        }

        internal int AveCharWidth { get { return (int)Math.Round(_OS2_AveCharWidth * (double)1000 / _unitsPerEm); } }
        /// <summary>
        /// Gets the height of the cap.
        /// </summary>
        internal int CapHeight { get { return (int)Math.Round(_sCapHeight * (double)1000 / _unitsPerEm); } }
        /// <summary>
        /// Gets the height of the x.
        /// </summary>
        internal int XHeight { get { return (int)Math.Round(_sxHeight * (double)1000 / _unitsPerEm); } }
        /// <summary>
        /// Gets the left b box.
        /// </summary>
        internal int LeftBBox { get { return (int)Math.Round(_bBoxLeft * (double)1000 / _unitsPerEm); } }
        /// <summary>
        /// Gets the top b box.
        /// </summary>
        internal int TopBBox { get { return (int)Math.Round(_bBoxTop * (double)1000 / _unitsPerEm); } }
        /// <summary>
        /// Gets the right b box.
        /// </summary>
        internal int RightBBox { get { return (int)Math.Round(_bBoxRight * (double)1000 / _unitsPerEm); } }
        /// <summary>
        /// Gets the bottom b box.
        /// </summary>
        internal int BottomBBox { get { return (int)Math.Round(_bBoxBottom * (double)1000 / _unitsPerEm); } }
    }
}
