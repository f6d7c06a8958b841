/*
 * Parses the parts of an OpenType/TrueType font that FontSubSet keeps in memory: horizontal and
 * vertical glyph metrics, character-to-glyph maps from the cmap table, and GSUB substitution
 * subtables with their coverage and class definition tables. Tables come from GetFontTableStream
 * and are read through a BigEndianBinaryReader, and a missing metrics or cmap table is skipped
 * without failing. ReadCMap reads the hmtx metrics first and then chooses cmap subtables by
 * platform and encoding ID. Each GSUB reader jumps to a subtable offset, builds a substitution
 * object and appends it with AddLookup to the last GSubLookup in _gsubLookups, so that lookup has
 * to exist before its subtables are read. Every reader that jumps saves and restores the stream
 * position, which lets its caller keep reading its own records in sequence between jumps.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace C1.Util {
    ///Source: http://www.microsoft.com/typography/otspec/
    [CLSCompliant(false)]
    public partial class FontSubSet {
        /// <summary>
        /// Static, so the dictionary is shared by all instances and keyed by FontKey.
        /// </summary>
        private static Dictionary<FontKey, FontSubSet> s_FontCache;

        internal FontKey _fontKey;
        private string _fontFileName;
        private string _fontFamilyName;
        private string _baseFont2Name;
        /// <summary>
        /// Number of paired advance/bearing records in hmtx; it sets the length of _advanceWidths.
        /// </summary>
        private int _numberOfHMetrics;
        /// <summary>
        /// Number of paired records in vmtx. ReadGlyphHeights raises it to _numGlyphs when it is
        /// smaller, so after that call it counts bearings rather than paired records.
        /// </summary>
        private int _numberOfVMetrics;
        private int _unitsPerEm;
        private short _xLeftBBox;
        private short _yTopBBox;
        private short _xRightBBox;
        private short _yBottomBBox;
        private int _style;
        private ushort _version;
        private ushort _avgCharWidth;
        private ushort _weight;
        private ushort _fsType;
        private byte[] _panose;
        private ushort _firstCharIndex;
        private ushort _lastCharIndex;
        private short _ascender;
        private short _descender;
        private short _lineGap;
        private ushort _ascent;
        private ushort _descent;
        private ushort _verticalAscent;
        private ushort _verticalDescent;
        private short _verticalLineGap;
        private short _sCapHeight;
        private short _sxHeight;
        private int _familyClass;
        private bool _isFixedPitch;
        private float _italicAngle;
        private bool _locaShortTable;

        private GlyphClassDef[] _classDefs;

        /// <summary>
        /// Set by ReadCMap while it scans the cmap directory, before any subtable is parsed.
        /// ReadMicrosoftFormat folds 0xF0xx codes to their low byte when the font is
        /// symbol-specific.
        /// </summary>
        private bool _isFontSpecific;

        /// <summary>
        /// Character code to glyph ID. ReadCMap fills it from the platform 3 / encoding 1 subtable,
        /// and a format 4 platform 3 / encoding 0 subtable read afterwards replaces it.
        /// </summary>
        private Dictionary<ushort, ushort> _cmap_1_0;
        /// <summary>
        /// Character code to glyph ID, filled by ReadCMap from the platform 1 / encoding 0
        /// subtable.
        /// </summary>
        private Dictionary<ushort, ushort> _cmap_3_1;
        /// <summary>
        /// Character code to glyph ID from the platform 3 / encoding 10 subtable. Only codes and
        /// glyph IDs up to 0xFFFF fit here, because keys and values are ushort.
        /// </summary>
        private Dictionary<ushort, ushort> _cmap_ext;

        private KernSubtable[] _kerns;

        private ScriptTable[] _gsubScripts;
        private FeatureTable[] _gsubFeatures;
        /// <summary>
        /// Created in the constructor and only emptied by SetInvalid, so it is never null.
        /// AddLookup appends each parsed subtable to its last element.
        /// </summary>
        private List<GSubLookup> _gsubLookups;

        private ScriptTable[] _gposScripts;
        private FeatureTable[] _gposFeatures;
        /// <summary>
        /// Same lifetime as _gsubLookups. AddLookup(Positioning) appends to its last element.
        /// </summary>
        private List<GPosLookup> _gposLookups;

        /// <summary>
        /// Holds _numberOfHMetrics entries, one per paired hmtx record.
        /// </summary>
        private ushort[] _advanceWidths;
        /// <summary>
        /// Sized for the larger of _numGlyphs and _numberOfHMetrics. ReadGlyphWidths fills only the
        /// first _numberOfHMetrics entries.
        /// </summary>
        private short[] _leftSideBearings;
        /// <summary>
        /// Index of the last stored advance width. It is -1 when _numberOfHMetrics is 0.
        /// </summary>
        private int _lastHMetricsIndex;

        /// <summary>
        /// Holds _numberOfVMetrics entries, counting only the paired vmtx records read first.
        /// </summary>
        private ushort[] _advanceHeights;
        /// <summary>
        /// Sized for the larger of _numGlyphs and _numberOfVMetrics. ReadGlyphHeights fills every
        /// slot up to _numGlyphs, including the trailing bearings that have no advance height.
        /// </summary>
        private short[] _topSideBearings;
        private int _lastVMetricsIndex;

        private int _numGlyphs;

        internal const float BoldFontAddAdvanceFactor = 0.017f;

        private int[] _codePoints;
        private TextFormat _defaultFormat;
        private TextFormat[] _formats;
        private BidiClass[] _bdClasses;
        private byte[] _bdLevels;
        private uint[] _isolatingSequences;
        private uint[] _activeSequence;
        private GeneralCategory[] _gCats;
        private CodePointFlags[] _cpFlags;
        private byte[] _lbClasses;
        private ScriptCode[] _scCodes;
        private ScriptExtension[] _scExts;
        private ScriptTag[] _scTags;
        private GlyphInfo[] _clusterMap;
        private int _cpCount,
            _glyphCount;

        private bool _useOldScriptTags;
        private bool _verticalDirection,
            _rightToLeft;
        /// <summary>
        /// The embedding level sits in the low 8 bits. The override and isolate flags above it use
        /// separate bits, so one short can hold a level and its flags: 0x60ff (0x4000 | 0x2000 |
        /// 0xff) is still below 0x7fff.
        /// </summary>
        private const int EmbeddingLevelMask = 0xff;
        private const int LTR_DirectionalOverride = 0x1000;
        private const int RTL_DirectionalOverride = 0x2000;
        private const int DirectionalOverrideMask =
            LTR_DirectionalOverride | RTL_DirectionalOverride;
        private const int IsolateStatus = 0x4000;

        /// <summary>
        /// 63 is the bracket pair stack limit of the Unicode Bidirectional Algorithm.
        /// </summary>
        private const int MaxBracketStackDepth = 63;
        /// <summary>
        /// 0x7d is 125, the maximum explicit embedding depth of the Unicode Bidirectional
        /// Algorithm.
        /// </summary>
        private const int MaxEmbeddingDepth = 0x7d;
        /// <summary>
        /// Each entry packs an embedding level with the override and isolate bits defined above.
        /// </summary>
        private short[] _directionalStack;

        private List<BracketListItem> _bracketList;
        private BracketStackItem[] _bracketStack;

        private bool _isVertLookup,
            _isMediLookup,
            _isFinaLookup,
            _isInitLookup,
            _isIsolLookup;
        /// <summary>
        /// Created with the instance, so these sets are never null even before any lookup is
        /// classified.
        /// </summary>
        private HashSet<int>
            _vertLookupIndices = new HashSet<int>(),
            _mediLookupIndices = new HashSet<int>(),
            _finaLookupIndices = new HashSet<int>(),
            _initLookupIndices = new HashSet<int>(),
            _isolLookupIndices = new HashSet<int>();

        /// <summary>
        /// Creates both lookup lists first. AddLookup and SetInvalid dereference them without
        /// checking for null.
        /// </summary>
        protected FontSubSet() {
            _gsubLookups = new List<GSubLookup>();
            _gposLookups = new List<GPosLookup>();
        }

        /// <summary>
        /// Chains to the parameterless constructor so the lookup lists exist before Init runs.
        /// </summary>
        protected FontSubSet(FontKey fontKey)
            : this() {
            _fontKey = fontKey;
            Init();
        }

        /// <summary>
        /// Drops the parsed tables: arrays become null and the lookup lists are emptied, not
        /// nulled. Later AddLookup calls therefore find no last lookup and add nothing until a new
        /// lookup is appended.
        /// </summary>
        private void SetInvalid() {
            _panose = null;
            _cmap_1_0 = _cmap_3_1 = null;
            _gsubScripts = null;
            _gsubFeatures = null;
            _advanceWidths = null;
            _advanceHeights = null;
            _gsubLookups.Clear();
            _gposScripts = null;
            _gposFeatures = null;
            _gposLookups.Clear();
        }

        /// <summary>
        /// Reads hmtx as _numberOfHMetrics pairs of advance width and left side bearing. Both
        /// _numberOfHMetrics and _numGlyphs have to be set before this call. Every path returns
        /// true, and a missing table leaves the arrays untouched.
        /// </summary>
        private bool ReadGlyphWidths() {
            Stream stream = GetFontTableStream("hmtx");
            if (stream == null)
                return true;
            using (stream)
            using (BigEndianBinaryReader br = new BigEndianBinaryReader(stream)) {
                // Example: _numberOfHMetrics 3 and _numGlyphs 10 give 3 advance widths, 10 bearing
                // slots and _lastHMetricsIndex 2.
                _advanceWidths = new ushort[_numberOfHMetrics];
                _leftSideBearings = new short[Math.Max(_numGlyphs, _numberOfHMetrics)];
                _lastHMetricsIndex = _numberOfHMetrics - 1;
                for (int i = 0; i < _numberOfHMetrics; ++i) {
                    _advanceWidths[i] = br.ReadUInt16();
                    _leftSideBearings[i] = br.ReadInt16();
                }
            }
            return true;
        }

        /// <summary>
        /// Reads vmtx the same way as hmtx: first _numberOfVMetrics pairs of advance height and top
        /// side bearing, then one bare bearing for each remaining glyph.
        /// </summary>
        private bool ReadGlyphHeights() {
            Stream stream = GetFontTableStream("vmtx");
            if (stream == null)
                return true;
            using (stream)
            using (BigEndianBinaryReader br = new BigEndianBinaryReader(stream)) {
                _advanceHeights = new ushort[_numberOfVMetrics];
                _topSideBearings = new short[Math.Max(_numGlyphs, _numberOfVMetrics)];
                _lastVMetricsIndex = _numberOfVMetrics - 1;
                for (int i = 0; i < _numberOfVMetrics; ++i) {
                    _advanceHeights[i] = br.ReadUInt16();
                    _topSideBearings[i] = br.ReadInt16();
                }
                // Reuses _numberOfVMetrics as the loop counter. Example: 3 paired records and 10
                // glyphs read 7 more bearings into slots 3 to 9, and the field ends at 10.
                for (; _numberOfVMetrics < _numGlyphs; ++_numberOfVMetrics)
                    _topSideBearings[_numberOfVMetrics] = br.ReadInt16();
            }
            return true;
        }

        /// <summary>
        /// Format 0: the caller has already read the format word, and 256 single-byte glyph IDs
        /// follow for codes 0 to 255.
        /// </summary>
        private Dictionary<ushort, ushort> ReadAppleFormat(BinaryReader br) {
            Dictionary<ushort, ushort> cmap = new Dictionary<ushort, ushort>();
            br.BaseStream.Position += 4; //skip length and language
            for (ushort i = 0; i < 256; i++) {
                byte tmp = br.ReadByte();
                cmap.Add(i, tmp);
            }
            return cmap;
        }

        /// <summary>
        /// Format 4 segment mapping. The caller has already read the format word, and the reader is
        /// at the length field. The four parallel segment arrays are read first and then the glyph
        /// ID array that fills the rest of the subtable.
        /// </summary>
        private Dictionary<ushort, ushort> ReadMicrosoftFormat(BinaryReader br) {
            Dictionary<ushort, ushort> cmap = new Dictionary<ushort, ushort>();
            ushort length = br.ReadUInt16();
            br.BaseStream.Position += 2; //skip language
            // The file stores segCount doubled. Example: 8 stored means 4 segments.
            int segCount = br.ReadUInt16() / 2;
            br.BaseStream.Position += 6; //skip searchRange, entrySelector and rangeShift
            ushort[] endCount = new ushort[segCount];
            for (int i = 0; i < segCount; i++) {
                endCount[i] = br.ReadUInt16();
            }
            br.BaseStream.Position += 2; //skip reservedPad
            ushort[] startCount = new ushort[segCount];
            for (int i = 0; i < segCount; i++) {
                startCount[i] = br.ReadUInt16();
            }
            ushort[] idDelta = new ushort[segCount];
            for (int i = 0; i < segCount; i++) {
                idDelta[i] = br.ReadUInt16();
            }
            ushort[] idRangeOffset = new ushort[segCount];
            for (int i = 0; i < segCount; i++) {
                idRangeOffset[i] = br.ReadUInt16();
            }
            // Counts the 16-bit words left after the header and segment arrays. That is 8 header
            // words (format, length, language, segCountX2, searchRange, entrySelector, rangeShift,
            // reservedPad) plus 4 per segment. Example: length 64 and 4 segments give 32 - 8 - 16
            // = 8 entries. Math.Max keeps a short length from producing a negative size.
            ushort[] glyphIndexArray = new ushort[Math.Max(0, length / 2 - 8 - 4 * segCount)];
            for (int i = 0; i < glyphIndexArray.Length; i++) {
                glyphIndexArray[i] = br.ReadUInt16();
            }
            for (int i = 0; i < segCount; i++) {
                ushort glyphIndex;
                // Walks each code in the segment, and stops at 0xFFFF so the terminating segment
                // adds no entry. It also keeps the int loop from running forever when endCount is
                // 0xFFFF.
                for (int j = startCount[i]; j <= endCount[i] && j != 0xffff; j++) {
                    if (idRangeOffset[i] == 0) {
                        glyphIndex = (ushort)((j + idDelta[i]) & 0xffff);
                    } else {
                        // idRangeOffset counts bytes from its own slot in the idRangeOffset array,
                        // and glyphIndexArray begins right after that array, segCount - i words
                        // later. Example: segCount 4, i 1, idRangeOffset 6, j - start 2 gives 1 +
                        // 3 - 4 + 2 = 2. An index outside the array skips the code.
                        int index = i + idRangeOffset[i] / 2 - segCount + j - startCount[i];
                        if (index < 0 || index >= glyphIndexArray.Length)
                            continue;
                        glyphIndex = (ushort)((glyphIndexArray[index] + idDelta[i]) & 0xffff);
                    }
                    // In a symbol-specific font, codes 0xF000 to 0xF0FF are keyed by their low
                    // byte, so 0xF041 is stored as 0x41. Dictionary.Add throws if two codes end up
                    // with the same key.
                    cmap.Add((ushort)(((j & 0xff00) == 0xf000 && IsFontSpecific) ?
                        j & 0xff : j), glyphIndex);
                }
            }
            return cmap;
        }

        /// <summary>
        /// Format 6 trimmed table: after the length and language it holds a first code, a count and
        /// one glyph ID per consecutive code. Example: firstCode 32 with count 3 maps codes 32, 33
        /// and 34.
        /// </summary>
        private Dictionary<ushort, ushort> ReadFormat6(BinaryReader br) {
            Dictionary<ushort, ushort> cmap = new Dictionary<ushort, ushort>();
            br.BaseStream.Position += 4; //skip length and language
            int firstCode = br.ReadUInt16();
            int count = br.ReadUInt16();
            for (int i = 0; i < count; i++) {
                ushort glyphIndex = br.ReadUInt16();
                // The ushort cast wraps when firstCode + i passes 0xFFFF, and Add throws if a
                // wrapped code is already present.
                cmap.Add((ushort)(firstCode + i), glyphIndex);
            }
            return cmap;
        }

        /// <summary>
        /// Format 12: after the format word come a reserved word, a 32-bit length and a 32-bit
        /// language, then a 32-bit group count. Each group is start code, end code and starting
        /// glyph ID, and consecutive codes map to consecutive glyphs.
        /// </summary>
        private Dictionary<ushort, ushort> ReadFormat12(BinaryReader br) {
            Dictionary<ushort, ushort> cmap = new Dictionary<ushort, ushort>();
            br.BaseStream.Position += 2; //skip reserved
            br.ReadInt32(); //length
            br.BaseStream.Position += 4; //skip language
            int count = br.ReadInt32();
            for (int i = 0; i < count; i++) {
                int startCharCode = br.ReadInt32();
                int endCharCode = br.ReadInt32();
                int startGlyphId = br.ReadInt32();
                int charCode = startCharCode;
                while (charCode <= endCharCode) {
                    // Keys and values are ushort, so a group stops at the first code or glyph
                    // above 0xFFFF. Example: 0xFFF0 to 0x10010 keeps 16 codes, and a group
                    // starting at 0x1F600 adds nothing.
                    if (charCode > 0xffff || startGlyphId > 0xffff)
                        break;
                    cmap.Add((ushort)charCode, (ushort)startGlyphId);
                    charCode++;
                    startGlyphId++;
                }
            }
            return cmap;
        }

        /// <summary>
        /// Reads glyph widths first and fails only if that fails. It then scans the subtable
        /// directory of platform ID, encoding ID and 32-bit offset, and parses the chosen subtables
        /// in a fixed order: 3/1, then 3/0, then 1/0, then 3/10. A missing cmap stream returns true
        /// and leaves the maps null.
        /// </summary>
        protected bool ReadCMap() {
            if (!ReadGlyphWidths())
                return false;
            Stream stream = GetFontTableStream("cmap");
            if (stream == null)
                return true;
            using (stream)
            using (BigEndianBinaryReader br = new BigEndianBinaryReader(stream)) {
                br.ReadUInt16(); //version
                int subTableCount = br.ReadUInt16();
                int mapOffset10 = 0, mapOffset30 = 0, mapOffset31 = 0;
                int mapOffsetExt = 0;
                // If several records share a platform and encoding, the last offset wins. An
                // offset of 0 means the subtable is absent.
                for (int i = 0; i < subTableCount; i++) {
                    int pId = br.ReadUInt16();
                    int esId = br.ReadUInt16();
                    int tempOffset = br.ReadInt32();
                    if (pId == 3 && esId == 0) {
                        _isFontSpecific = true;
                        mapOffset30 = tempOffset;
                    } else if (pId == 3 && esId == 1) {
                        mapOffset31 = tempOffset;
                    } else if (pId == 3 && esId == 10) {
                        mapOffsetExt = tempOffset;
                    }
                    if (pId == 1 && esId == 0) {
                        mapOffset10 = tempOffset;
                    }
                }
                // Offsets are used as absolute stream positions, so the stream from
                // GetFontTableStream has to start at the beginning of the cmap table. Formats
                // other than 0, 4 and 6 leave _cmap_1_0 null here.
                if (mapOffset31 > 0) {
                    br.BaseStream.Position = mapOffset31;
                    ushort format = br.ReadUInt16();
                    switch (format) {
                        case 0:
                            _cmap_1_0 = ReadAppleFormat(br);
                            break;
                        case 4:
                            _cmap_1_0 = ReadMicrosoftFormat(br);
                            break;
                        case 6:
                            _cmap_1_0 = ReadFormat6(br);
                            break;
                    }
                }
                // Runs after the 3/1 branch, so a format 4 symbol subtable replaces any map read
                // there.
                if (mapOffset30 > 0) {
                    br.BaseStream.Position = mapOffset30;
                    ushort format = br.ReadUInt16();
                    if (format == 4) {
                        _cmap_1_0 = ReadMicrosoftFormat(br);
                    }
                }
                if (mapOffset10 > 0) {
                    br.BaseStream.Position = mapOffset10;
                    ushort format = br.ReadUInt16();
                    // A Macintosh format 0 table is used only for symbol fonts or when neither
                    // Windows subtable produced a map. Format 4 is always taken.
                    if (format == 0 && (_isFontSpecific || _cmap_1_0 == null)) {
                        _cmap_3_1 = ReadAppleFormat(br);
                    } else if (format == 4) {
                        _cmap_3_1 = ReadMicrosoftFormat(br);
                    }
                }
                // Of the subtables here, only this one accepts format 12, because it is the only
                // branch that may carry codes above the basic plane.
                if (mapOffsetExt > 0) {
                    br.BaseStream.Position = mapOffsetExt;
                    ushort format = br.ReadUInt16();
                    switch (format) {
                        case 0:
                            _cmap_ext = ReadAppleFormat(br);
                            break;
                        case 4:
                            _cmap_ext = ReadMicrosoftFormat(br);
                            break;
                        case 6:
                            _cmap_ext = ReadFormat6(br);
                            break;
                        case 12:
                            _cmap_ext = ReadFormat12(br);
                            break;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Reads a Coverage table at an absolute offset and returns a list-based table for format 1
        /// or a range-based one for format 2. Unknown formats give null. The finally block restores
        /// the caller's position even on the return paths, so callers can keep reading sequential
        /// fields after the call.
        /// </summary>
        private CoverageTable GetCoverage(long offset, BinaryReader br) {
            long saved = br.BaseStream.Position;
            br.BaseStream.Position = offset;
            try {
                ushort format = br.ReadUInt16();
                switch (format) {
                    // Format 1 is a glyph count and a list of glyph IDs. Their order gives each
                    // glyph its coverage index.
                    case 1: {
                            int count = br.ReadUInt16();
                            MappedCoverageTable ct = new MappedCoverageTable();
                            int i;
                            for (i = 0; i < count; i++)
                                ct.Add(br.ReadUInt16());
                            return ct;
                        }
                    case 2: {
                            int count = br.ReadUInt16();
                            RangeCoverageTable ct = new RangeCoverageTable();
                            for (int i = 0; i < count; i++) {
                                ushort start = br.ReadUInt16();
                                ushort end = br.ReadUInt16();
                                ushort index = br.ReadUInt16();
                                // Stops at the first range that is inverted or whose coverage
                                // indices would pass 0xFFFF, and keeps the ranges already added.
                                // Example: start 10, end 20, index 65530 gives 65540 and ends the
                                // loop.
                                if (start > end || end - start + index > 0xffff)
                                    break;
                                ct.Add(start, end, index);
                            }
                            return ct;
                        }
                    default:
                        break;
                }
            } finally {
                br.BaseStream.Position = saved;
            }
            return null;
        }

        /// <summary>
        /// Reads a ClassDef table at an absolute offset, using the same save and restore of the
        /// position as GetCoverage. Unknown formats return null.
        /// </summary>
        private ClassTable ReadClassDefTable(long offset, BinaryReader br) {
            long saved = br.BaseStream.Position;
            br.BaseStream.Position = offset;
            try {
                int format = br.ReadUInt16();
                switch (format) {
                    case 1: {
                            MappedClassTable ct = new MappedClassTable();
                            // Format 1 begins with the start glyph ID, then a count and the class
                            // values. The first Add receives the start glyph and the following
                            // ones the class values, in file order.
                            ct.Add(br.ReadUInt16());
                            int count = br.ReadUInt16();
                            int i;
                            for (i = 0; i < count; i++)
                                ct.Add(br.ReadUInt16());
                            return ct;
                        }
                    case 2: {
                            RangeClassTable ct = new RangeClassTable();
                            int count = br.ReadUInt16();
                            for (int i = 0; i < count; i++) {
                                ushort start = br.ReadUInt16();
                                ushort end = br.ReadUInt16();
                                ushort classVal = br.ReadUInt16();
                                // Stops at the first inverted range and keeps the ranges read
                                // before it.
                                if (end < start)
                                    break;
                                ct.Add(start, end, classVal);
                            }
                            return ct;
                        }
                    default:
                        break;
                }
            } finally {
                br.BaseStream.Position = saved;
            }
            return null;
        }

        /// <summary>
        /// Appends to the most recently added GSUB lookup. With an empty list the subtable is
        /// dropped silently, so a GSubLookup has to be added before its subtables are read.
        /// </summary>
        private void AddLookup(Substitution substitution) {
            int index = _gsubLookups.Count - 1;
            if (index >= 0)
                _gsubLookups[index].Substitutions.Add(substitution);
        }

        private void AddLookup(Positioning positioning) {
            int index = _gposLookups.Count - 1;
            if (index >= 0)
                _gposLookups[index].Positionings.Add(positioning);
        }

        /// <summary>
        /// Single substitution. Format 1 applies a signed delta to every covered glyph, and format
        /// 2 lists one substitute per coverage index. Other formats add nothing.
        /// </summary>
        private void ReadSingleSubstitution(long offset, BinaryReader br) {
            long saved = br.BaseStream.Position;
            br.BaseStream.Position = offset;
            try {
                // SingleSubstFormat
                ushort index, format = br.ReadUInt16();
                ushort coverageOffset = br.ReadUInt16();
                // The coverage offset is relative to the subtable start. GetCoverage restores the
                // position, so the next read is the field after coverageOffset. The coverage may
                // be null.
                CoverageTable coverage = GetCoverage(offset + coverageOffset, br);
                switch (format) {
                    case 1:
                        short deltaGlyphID = br.ReadInt16();
                        AddLookup(new SingleSubstitution1(coverage, deltaGlyphID));
                        break;
                    case 2:
                        List<ushort> substituteGlyphIDs = new List<ushort>();
                        ushort glyphCount = br.ReadUInt16();
                        for (index = 0; index < glyphCount; index++) {
                            substituteGlyphIDs.Add(br.ReadUInt16());
                        }
                        AddLookup(new SingleSubstitution2(
                            coverage,
                            substituteGlyphIDs.ToArray()));
                        break;
                }
            } finally {
                br.BaseStream.Position = saved;
            }
        }

        /// <summary>
        /// Multiple substitution: one glyph sequence per coverage index.
        /// </summary>
        private void ReadMutipleSubstitution(long offset, BinaryReader br) {
            long saved = br.BaseStream.Position;
            br.BaseStream.Position = offset;
            try {
                short formatType = br.ReadInt16();
                // SubstFormat=1
                int coverageOffset = br.ReadUInt16();
                int sequenceCount = br.ReadUInt16();
                CoverageTable coverage = GetCoverage(offset + coverageOffset, br);
                // The subtable is kept only when the sequence count matches the coverage size, so
                // sequence i belongs to coverage index i. Any mismatch, a null coverage or a zero
                // count adds nothing.
                if (sequenceCount > 0 && coverage != null && coverage.Count == sequenceCount) {
                    List<ushort[]> sequences = new List<ushort[]>();
                    int[] sequenceOffsets = new int[sequenceCount];
                    for (int i = 0; i < sequenceCount; i++)
                        sequenceOffsets[i] = br.ReadUInt16();
                    for (int i = 0; i < sequenceCount; i++) {
                        int sequenceOffset = sequenceOffsets[i];
                        ushort[] glyphIDs = null;
                        // A zero offset stores a null sequence, which keeps the list aligned with
                        // the coverage indices.
                        if (sequenceOffset > 0) {
                            br.BaseStream.Position = offset + sequenceOffset;
                            int glyphCount = br.ReadUInt16();
                            glyphIDs = new ushort[glyphCount];
                            for (int j = 0; j < glyphCount; j++)
                                glyphIDs[j] = br.ReadUInt16();
                        }
                        sequences.Add(glyphIDs);
                    }
                    AddLookup(new MultipleSubstitution(coverage, sequences));
                }
            } finally {
                br.BaseStream.Position = saved;
            }
        }

        /// <summary>
        /// Alternate substitution: one set of alternative glyphs per coverage index, read the same
        /// way as multiple substitution.
        /// </summary>
        private void ReadAlternateSubstitution(long offset, BinaryReader br) {
            long saved = br.BaseStream.Position;
            br.BaseStream.Position = offset;
            try {
                short formatType = br.ReadInt16();
                // SubstFormat=1
                int coverageOffset = br.ReadUInt16();
                int alternateSetCount = br.ReadUInt16();
                CoverageTable coverage = GetCoverage(offset + coverageOffset, br);
                // The subtable is kept only when the set count equals the coverage size. A zero
                // set offset stores null to keep the indices aligned.
                if (alternateSetCount > 0 && coverage != null && coverage.Count == alternateSetCount) {
                    List<ushort[]> alternateSets = new List<ushort[]>();
                    int[] alternateSetOffsets = new int[alternateSetCount];
                    for (int i = 0; i < alternateSetCount; i++)
                        alternateSetOffsets[i] = br.ReadUInt16();
                    for (int i = 0; i < alternateSetCount; i++) {
                        int alternateSetOffset = alternateSetOffsets[i];
                        ushort[] alternateSet = null;
                        if (alternateSetOffset > 0) {
                            br.BaseStream.Position = offset + alternateSetOffset;
                            int glyphCount = br.ReadUInt16();
                            alternateSet = new ushort[glyphCount];
                            for (int j = 0; j < glyphCount; j++)
                                alternateSet[j] = br.ReadUInt16();
                        }
                        alternateSets.Add(alternateSet);
                    }
                    AddLookup(new AlternateSubstitution(coverage, alternateSets));
                }
            } finally {
                br.BaseStream.Position = saved;
            }
        }

        /// <summary>
        /// Ligature substitution: one ligature set per covered first glyph, each holding the
        /// ligatures that start with that glyph.
        /// </summary>
        private void ReadLigatureSubstitution(long offset, BinaryReader br) {
            long saved = br.BaseStream.Position;
            br.BaseStream.Position = offset;
            try {
                short formatType = br.ReadInt16();
                // SubstFormat=1
                int coverageOffset = br.ReadUInt16();
                // The coverage is read before the set count. This works because GetCoverage
                // restores the position to just after coverageOffset.
                CoverageTable coverage = GetCoverage(offset + coverageOffset, br);
                int ligatureSetCount = br.ReadUInt16();
                if (ligatureSetCount > 0 && coverage != null && coverage.Count == ligatureSetCount) {
                    List<Ligature[]> ligatureSets = new List<Ligature[]>();
                    int[] ligatureSetOffsets = new int[ligatureSetCount];
                    for (int i = 0; i < ligatureSetCount; i++)
                        ligatureSetOffsets[i] = br.ReadUInt16();
                    for (int i = 0; i < ligatureSetCount; i++) {
                        int ligatureSetOffset = ligatureSetOffsets[i];
                        // A set with a zero offset adds no entry to ligatureSets.
                        if (ligatureSetOffset > 0) {
                            br.BaseStream.Position = offset + ligatureSetOffset;
                            int ligatureCount = br.ReadUInt16();
                            Ligature[] ligatureArray = new Ligature[ligatureCount];
                            ligatureSets.Add(ligatureArray);
                            for (int j = 0; j < ligatureCount; j++) {
                                ushort ligatureOffset = br.ReadUInt16();
                                // The ligature offset is relative to its set. The covered glyph at
                                // index i is passed in because ligature records store only the
                                // later components. The next offset is read right after this call,
                                // so it depends on Ligature.Read leaving the stream where it found
                                // it.
                                ligatureArray[j] = Ligature.Read(offset + ligatureSetOffset + ligatureOffset, br, coverage.GetGlyph(i));
                            }
                        }
                    }
                    AddLookup(new LigatureSubstitution(coverage, ligatureSets));
                }
            } finally {
                br.BaseStream.Position = saved;
            }
        }

        /// <summary>
        /// Reads count lookup records from the current position. Each is a sequence index and a
        /// lookup list index, so the reader ends just past the records.
        /// </summary>
        private RuleLookup[] ReadRuleLookups(int count, BinaryReader br) {
            RuleLookup[] lookupRecords = new RuleLookup[count];
            for (int i = 0; i < count; i++) {
                int sequenceIndex = br.ReadUInt16();
                int lookupListIndex = br.ReadUInt16();
                lookupRecords[i] = new RuleLookup(sequenceIndex, lookupListIndex);
            }
            return lookupRecords;
        }

        /// <summary>
        /// Reads the rule sets shared by contextual format 1 and 2 and chained format 1 and 2. Set
        /// offsets are relative to offset, and rule offsets are relative to their set. The rule
        /// argument serves only as a prototype: its type picks the layout and is instantiated again
        /// for every rule. A zero set offset stores a null set.
        /// </summary>
        private SubRuleSet[] ReadRuleSets(long offset, int[] offsets, BinaryReader br, SubGlyphRule rule) {
            bool chained = rule is IChainedRule;
            SubRuleSet[] ruleSets = new SubRuleSet[offsets.Length];
            for (int i = 0; i < offsets.Length; i++) {
                SubRuleSet ruleSet = null;
                int o = offsets[i];
                if (o > 0) {
                    br.BaseStream.Position = offset + o;
                    int ruleCount = br.ReadUInt16();
                    int[] ruleOffsets = new int[ruleCount];
                    SubGlyphRule[] rules = new SubGlyphRule[ruleCount];
                    for (int j = 0; j < ruleCount; j++)
                        ruleOffsets[j] = br.ReadUInt16();
                    for (int j = 0; j < ruleCount; j++) {
                        // The true argument allows a non-public constructor. A new instance per
                        // rule keeps the rules from sharing fields.
                        rule = (SubGlyphRule)Activator.CreateInstance(rule.GetType(), true);
                        int r = ruleOffsets[j];
                        // A zero rule offset still stores the freshly created rule, with none of
                        // its fields set.
                        if (r > 0) {
                            br.BaseStream.Position = offset + o + r;
                            ushort[] backtrack = null;
                            if (chained) {
                                int backtrackGlyphCount = br.ReadUInt16();
                                backtrack = new ushort[backtrackGlyphCount];
                                for (int k = 0; k < backtrack.Length; k++)
                                    backtrack[k] = br.ReadUInt16();
                            }
                            int inputGlyphCount = br.ReadUInt16();
                            int lookupCount = chained ? 0 : br.ReadUInt16();
                            // The first input glyph or class is the covered one and is not stored,
                            // so the file holds inputGlyphCount - 1 values. Example: a count of 3
                            // stores 2 inputs, and InputSequenceLength is 3.
                            ushort[] inputs = inputGlyphCount > 0 ? new ushort[inputGlyphCount - 1] : new ushort[0];
                            for (int k = 0; k < inputs.Length; k++)
                                inputs[k] = br.ReadUInt16();
                            ushort[] lookahead = null;
                            if (chained) {
                                int lookaheadGlyphCount = br.ReadUInt16();
                                lookahead = new ushort[lookaheadGlyphCount];
                                for (int k = 0; k < lookahead.Length; k++)
                                    lookahead[k] = br.ReadUInt16();
                            }
                            // The chained layout puts the lookup count after the lookahead array.
                            // The plain layout has it right after the glyph count, read on the
                            // line above.
                            if (chained)
                                lookupCount = br.ReadUInt16();
                            RuleLookup[] lookupRecords = ReadRuleLookups(lookupCount, br);
                            rule.Lookups = lookupRecords;
                            rule.InputSequenceLength = inputGlyphCount;
                            rule.Inputs = inputs;
                            if (chained) {
                                ((IChainedRule)rule).Backtrack = backtrack;
                                ((IChainedRule)rule).Lookahead = lookahead;
                            }
                        }
                        rules[j] = rule;
                    }
                    ruleSet = new SubRuleSet(rules, true);
                }
                ruleSets[i] = ruleSet;
            }
            return ruleSets;
        }

        /// <summary>
        /// Contextual substitution. Format 1 matches glyph sequences, format 2 matches class
        /// sequences through a ClassDef, and format 3 uses one coverage per input position. Unknown
        /// formats add nothing.
        /// </summary>
        private void ReadContextSubstitution(long offset, BinaryReader br) {
            long saved = br.BaseStream.Position;
            br.BaseStream.Position = offset;
            try {
                int coverageOffset;
                CoverageTable coverage;
                SubRuleSet[] ruleSets;
                short format = br.ReadInt16();
                switch (format) {
                    case 1: {
                            // The offset array is read before the coverage and rule sets are
                            // fetched, since those reads jump elsewhere.
                            coverageOffset = br.ReadUInt16();
                            int count = br.ReadUInt16();
                            int[] offsets = new int[count];
                            for (int i = 0; i < count; ++i)
                                offsets[i] = br.ReadUInt16();
                            coverage = GetCoverage(offset + coverageOffset, br);
                            ruleSets = ReadRuleSets(offset, offsets, br, new SubGlyphRule());
                            AddLookup(new ContextualSubstitution1(coverage, ruleSets));
                        }
                        break;
                    case 2: {
                            coverageOffset = br.ReadUInt16();
                            int classDefOffset = br.ReadUInt16();
                            ushort count = br.ReadUInt16();
                            int[] offsets = new int[count];
                            for (int i = 0; i < count; ++i)
                                offsets[i] = br.ReadUInt16();
                            coverage = GetCoverage(offset + coverageOffset, br);
                            // Rule sets are indexed by class, so set i holds the rules whose first
                            // glyph has class i.
                            ClassTable classTable = ReadClassDefTable(offset + classDefOffset, br);
                            ruleSets = ReadRuleSets(offset, offsets, br, new SubClassRule());
                            AddLookup(new ContextualSubstitution2(coverage, ruleSets, classTable));
                        }
                        break;
                    // Format 3 stores the glyph count and lookup count before the coverage
                    // offsets, and a zero offset leaves that position's coverage null.
                    case 3: {
                            int glyphCount = br.ReadUInt16();
                            int lookupCount = br.ReadUInt16();
                            int[] coverageOffsets = new int[glyphCount];
                            for (int i = 0; i < glyphCount; ++i)
                                coverageOffsets[i] = br.ReadUInt16();
                            CoverageTable[] coverages = new CoverageTable[glyphCount];
                            for (int i = 0; i < glyphCount; ++i) {
                                int o = coverageOffsets[i];
                                coverages[i] = o > 0 ? GetCoverage(offset + o, br) : null;
                            }
                            // The lookup records follow the coverage offsets directly. This read
                            // lands on them because each GetCoverage call restored the position.
                            RuleLookup[] lookups = ReadRuleLookups(lookupCount, br);
                            AddLookup(new ContextualSubstitution3(coverages, lookups));
                        }
                        break;
                }
            } finally {
                br.BaseStream.Position = saved;
            }
        }

        /// <summary>
        /// Chaining contextual substitution: like contextual substitution, plus backtrack and
        /// lookahead context, in the same three formats.
        /// </summary>
        private void ReadChainingContextSubstitution(long offset, BinaryReader br) {
            long saved = br.BaseStream.Position;
            br.BaseStream.Position = offset;
            try {
                short format = br.ReadInt16();
                switch (format) {
                    case 1: {
                            int coverageOffset = br.ReadUInt16();
                            int count = br.ReadUInt16();
                            int[] offsets = new int[count];
                            for (int i = 0; i < count; ++i)
                                offsets[i] = br.ReadUInt16();
                            CoverageTable coverage = GetCoverage(offset + coverageOffset, br);
                            SubRuleSet[] ruleSets = ReadRuleSets(offset, offsets, br, new SubChainedGlyphRule());
                            AddLookup(new ChainedContextualSubstitution1(coverage, ruleSets));
                        }
                        break;
                    case 2: {
                            int coverageOffset = br.ReadUInt16();
                            int backtrackClassDefOffset = br.ReadUInt16();
                            int inputClassDefOffset = br.ReadUInt16();
                            int lookaheadClassDefOffset = br.ReadUInt16();
                            ushort count = br.ReadUInt16();
                            int[] offsets = new int[count];
                            for (int i = 0; i < count; ++i)
                                offsets[i] = br.ReadUInt16();
                            CoverageTable coverage = GetCoverage(offset + coverageOffset, br);
                            SubRuleSet[] ruleSets = ReadRuleSets(offset, offsets, br, new SubChainedClassRule());
                            // A zero ClassDef offset gives a null class table for that context.
                            ClassTable backtrackClassTable = backtrackClassDefOffset > 0 ? ReadClassDefTable(offset + backtrackClassDefOffset, br) : null;
                            ClassTable inputClassTable = inputClassDefOffset > 0 ? ReadClassDefTable(offset + inputClassDefOffset, br) : null;
                            ClassTable lookaheadClassTable = lookaheadClassDefOffset > 0 ? ReadClassDefTable(offset + lookaheadClassDefOffset, br) : null;
                            AddLookup(new ChainedContextualSubstitution2(coverage, ruleSets, backtrackClassTable, inputClassTable, lookaheadClassTable));
                        }
                        break;
                    // Format 3 keeps four consecutive blocks: backtrack offsets, input offsets,
                    // lookahead offsets and the lookup count. All of them are read before any
                    // coverage is fetched.
                    case 3: {
                            int backtrackGlyphCount = br.ReadUInt16();
                            int[] backtrackCoverageOffsets = new int[backtrackGlyphCount];
                            for (int i = 0; i < backtrackGlyphCount; ++i)
                                backtrackCoverageOffsets[i] = br.ReadUInt16();
                            int inputGlyphCount = br.ReadUInt16();
                            int[] inputCoverageOffsets = new int[inputGlyphCount];
                            for (int i = 0; i < inputGlyphCount; ++i)
                                inputCoverageOffsets[i] = br.ReadUInt16();
                            int lookaheadGlyphCount = br.ReadUInt16();
                            int[] lookaheadCoverageOffsets = new int[lookaheadGlyphCount];
                            for (int i = 0; i < lookaheadGlyphCount; ++i)
                                lookaheadCoverageOffsets[i] = br.ReadUInt16();
                            int lookupCount = br.ReadUInt16();
                            CoverageTable[] backtrackCoverageTables = new CoverageTable[backtrackGlyphCount];
                            for (int i = 0; i < backtrackGlyphCount; ++i) {
                                int o = backtrackCoverageOffsets[i];
                                backtrackCoverageTables[i] = o > 0 ? GetCoverage(offset + o, br) : null;
                            }
                            CoverageTable[] inputCoverageTables = new CoverageTable[inputGlyphCount];
                            for (int i = 0; i < inputGlyphCount; ++i) {
                                int o = inputCoverageOffsets[i];
                                inputCoverageTables[i] = o > 0 ? GetCoverage(offset + o, br) : null;
                            }
                            CoverageTable[] lookaheadCoverageTables = new CoverageTable[lookaheadGlyphCount];
                            for (int i = 0; i < lookaheadGlyphCount; ++i) {
                                int o = lookaheadCoverageOffsets[i];
                                lookaheadCoverageTables[i] = o > 0 ? GetCoverage(offset + o, br) : null;
                            }
                            // Reads the lookup records that follow the lookup count. The coverage
                            // reads in between do not disturb this, because they restore the
                            // position.
                            RuleLookup[] lookups = ReadRuleLookups(lookupCount, br);
                            AddLookup(new ChainedContextualSubstitution3(
                                backtrackCoverageTables,
                                inputCoverageTables,
                                lookaheadCoverageTables,
                                lookups));
                        }
                        break;
                }
            } finally {
                br.BaseStream.Position = saved;
            }
        }

        /// <summary>
        /// Extension substitution: only format 1 is read. It names the wrapped lookup type and a
        /// 32-bit offset relative to this subtable, which allows offsets beyond the 16-bit range.
        /// </summary>
        private void ReadExtensionSubstitution(long offset, BinaryReader br) {
            long saved = br.BaseStream.Position;
            br.BaseStream.Position = offset;
            try {
                if (br.ReadInt16() != 1) // SubstFormat
                    return;
                GSubLookupType lookupType = (GSubLookupType)br.ReadUInt16();
                int extensionOffset = br.ReadInt32();
                // Passes the wrapped type and its absolute offset to ReadSubstitution. The wrapped
                // subtable therefore goes through the same AddLookup path as an unwrapped one.
                ReadSubstitution(lookupType, offset + extensionOffset, br);
            } finally {
                br.BaseStream.Position = saved;
            }
        }

        /// <summary>
        /// Reverse chaining single substitution: one coverage for the input glyph, backtrack and
        /// lookahead coverages, and one substitute per coverage index. Only format 1 is read.
        /// </summary>
        private void ReadReverseChainingContextSingleSubstitution(long offset, BinaryReader br) {
            long saved = br.BaseStream.Position;
            br.BaseStream.Position = offset;
            try {
                if (br.ReadInt16() != 1) // SubstFormat
                    return;
                int coverageOffset = br.ReadUInt16();
                int backtrackGlyphCount = br.ReadUInt16();
                ushort[] backtrackCoverageOffsets = new ushort[backtrackGlyphCount];
                for (int i = 0; i < backtrackGlyphCount; ++i)
                    backtrackCoverageOffsets[i] = br.ReadUInt16();
                int lookaheadGlyphCount = br.ReadUInt16();
                ushort[] lookaheadCoverageOffsets = new ushort[lookaheadGlyphCount];
                for (int i = 0; i < lookaheadGlyphCount; ++i)
                    lookaheadCoverageOffsets[i] = br.ReadUInt16();
                ushort glyphCount = br.ReadUInt16();
                ushort[] substituteGlyphIDs = new ushort[(int)glyphCount];
                for (int i = 0, count = glyphCount; i < count; ++i)
                    substituteGlyphIDs[i] = br.ReadUInt16();
                // The coverage is fetched only after every offset and substitute has been read, so
                // the jumps cannot disturb the sequential reads. A zero context offset leaves that
                // coverage null.
                CoverageTable coverage = GetCoverage(offset + coverageOffset, br);
                CoverageTable[] backtrackCoverageTables = new CoverageTable[backtrackGlyphCount];
                for (int i = 0; i < backtrackGlyphCount; ++i) {
                    ushort o = backtrackCoverageOffsets[i];
                    backtrackCoverageTables[i] = o > 0 ? GetCoverage(offset + o, br) : null;
                }
                CoverageTable[] lookaheadCoverageTables = new CoverageTable[lookaheadGlyphCount];
                for (int i = 0; i < lookaheadGlyphCount; ++i) {
                    ushort o = lookaheadCoverageOffsets[i];
                    lookaheadCoverageTables[i] = o > 0 ? GetCoverage(offset + o, br) : null;
                }
                AddLookup(new ReverseChainingContextSingleSubstitution(
                    coverage,
                    substituteGlyphIDs,
                    backtrackCoverageTables,
                    lookaheadCoverageTables));
            } finally {
                br.BaseStream.Position = saved;
            }
        }
    }
}
