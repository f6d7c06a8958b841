using System;
using System.Collections.Generic;
using System.IO;

namespace C1.Util
{
    /// <summary>
    /// Provides information for a TrueType fonts. Parses the file to use the contained data.
    /// </summary>
    public partial class FontSubSet
    {
        #region Init subroutines

        /// <summary>
        /// Parses the naming table and reads the font names.
        /// </summary>
        private bool ReadFontNames()
        {
            Stream stream = GetFontTableStream("name");
            // Without a naming table the font is marked invalid, and Init stops.
            if (stream == null)
            {
                SetInvalid();
                return false;
            }

            List<FontNameInfo> fniFontName = new List<FontNameInfo>();
            List<FontNameInfo> fniFontFamily = new List<FontNameInfo>();
            List<FontNameInfo> fniBaseFont = new List<FontNameInfo>();

            using (stream)
            using (BigEndianBinaryReader breader = new BigEndianBinaryReader(stream))
            {
                // Position 2 skips the format field. The record count and the string storage
                // offset follow, and after them come the records, 12 bytes each.
                breader.BaseStream.Position = 2;
                int nRecords = breader.ReadUInt16();
                int stringsOffset = breader.ReadUInt16();
                for (int i = 0; i < nRecords; ++i)
                {
                    int platformID = breader.ReadUInt16(); // 0: Unicode, 1: Mac, 2: O.E., 3: Win
                    int encodingID = breader.ReadUInt16(); // Win: 0: Symbol, 1: Unicode BMP, 2: ShiftJIS, 3: PRC, 4: Big5, 5: Wansung, 6: Johab, 7-9: Reserved, 10: Unicode UCS-4
                    int languageID = breader.ReadUInt16();
                    int nameID = breader.ReadUInt16();      // 1: Font Name, 2: Style Name, 3: Unique ID, 4: Full Name, 5: Version, 6: PS Name
                    int length = breader.ReadUInt16();
                    int offset = breader.ReadUInt16();

                    // Only 3 name types used of OpenType Font!
                    // Save the intermediate result and return position of stream
                    if (nameID != 1 && nameID != 4 && nameID != 6)
                        continue;

                    FontNameInfo currentInfo;
                    byte[] nameBytes;

                    // nameID == 1: Family
                    // nameID == 4: Full Name (Font Name)
                    // nameID == 6: PS Name (BaseFont Name)
                    // Bytes to String encoding choice.
                    long curPos = breader.BaseStream.Position;
                    // String offsets are relative to the storage area. curPos is restored below so
                    // that the next record is read right after this one.
                    breader.BaseStream.Position = stringsOffset + offset;

                    nameBytes = breader.ReadBytes(length);

                    string name;
                    // Strings for platform 0, platform 3, and platform 2 with encoding 1 are read
                    // as big-endian UTF-16, two bytes per character.
                    if (platformID == 0 || platformID == 3 ||
                        platformID == 2 && encodingID == 1)
                    {
                        name = System.Text.Encoding.BigEndianUnicode.GetString(nameBytes, 0, nameBytes.Length);
                    }
                    else
                    {
                        if (platformID == 1)
                        {
                            // Mac -> ASCII
                            name = GetEncodingString(0, nameBytes);
                        }
                        else
                        {
                            // For other platforms the language ID is passed to GetEncodingString,
                            // with a fallback to 0 if that throws.
                            try
                            {
                                name = GetEncodingString(languageID, nameBytes);
                            }
                            catch (Exception)
                            {
                                name = GetEncodingString(0, nameBytes);
                            }
                        }
                    }

                    // Delete garbage for corrupt fonts
                    name = name.Trim(new char[] { ' ', '\0' });
                    // Only the text before the first line break is kept; a name with no break is
                    // kept whole.
                    name = name.Split(new char[] { '\n', '\r' })[0];

                    switch (nameID)
                    {
                        case 1:
                            currentInfo = new FontNameInfo(platformID, encodingID, languageID, name);
                            fniFontFamily.Add(currentInfo);
                            break;
                        case 4:
                            currentInfo = new FontNameInfo(platformID, encodingID, languageID, name);
                            fniFontName.Add(currentInfo);
                            break;
                        case 6:
                            currentInfo = new FontNameInfo(platformID, encodingID, languageID, name);
                            fniBaseFont.Add(currentInfo);
                            break;
                    }

                    // Return to cursor position
                    breader.BaseStream.Position = curPos;
                }
            }

            // Predicates
            System.Predicate<FontNameInfo> winPred = fni =>
            {
                if (fni.Platform == 3)
                {
                    if (fni.Encoding == 1 || fni.Encoding == 0)
                    {
                        return fni.Language == 1033;
                    }
                }

                return false;
            };

            System.Predicate<FontNameInfo> macPred = fni =>
            {
                return (fni.Platform == 1 && fni.Encoding == 0 && fni.Language == 0);
            };

            System.Predicate<FontNameInfo> uPred = fni =>
            {
                return (fni.Platform == 3 && (fni.Encoding == 1 || fni.Encoding == 0));
            };

            FontNameInfo info;

            // The search order is Windows US English (1033) first, then Mac Roman English, then
            // any Windows Unicode or Symbol record. Find returns the default value when nothing
            // matches, and IsEmpty detects that.
            info = fniFontName.Find(winPred);
            if (info.IsEmpty) info = fniFontName.Find(macPred);
            if (info.IsEmpty) info = fniFontName.Find(uPred);
            // The full name and the family name are both required; if either is missing, the font
            // is marked invalid.
            if (!info.IsEmpty)
            {
                _fontFileName = info.Name;
            }
            else
            {
                SetInvalid();
                return false;
            }

            info = fniFontFamily.Find(winPred);
            if (info.IsEmpty) info = fniFontFamily.Find(macPred);
            if (info.IsEmpty) info = fniFontFamily.Find(uPred);
            if (!info.IsEmpty)
            {
                _fontFamilyName = info.Name;
            }
            else
            {
                SetInvalid();
                return false;
            }

            // The PostScript name is optional. When it is absent, _baseFont2Name is left as it was
            // and the method still returns true.
            info = fniBaseFont.Find(winPred);
            if (info.IsEmpty) info = fniBaseFont.Find(macPred);
            if (info.IsEmpty) info = fniBaseFont.Find(uPred);
            if (!info.IsEmpty)
            {
                _baseFont2Name = info.Name;
            }

            return true;
        }

        /// <summary>
        /// This only checks that the table exists, and the stream is disposed at once. CheckLoca
        /// and CheckGlyf together reject fonts without TrueType outlines, such as CFF-based
        /// OpenType fonts.
        /// </summary>
        private bool CheckLoca()
        {
            Stream stream = GetFontTableStream("loca");
            if (stream == null)
            {
                SetInvalid();
                return false;
            }

            stream.Dispose();
            return true;
        }

        private bool CheckGlyf()
        {
            Stream stream = GetFontTableStream("glyf");
            if (stream == null)
            {
                SetInvalid();
                return false;
            }

            stream.Dispose();
            return true;
        }

        #endregion Init subroutines

        #region Init subroutines

        /// <summary>
        /// Encodes tag name in 32-bit unsigned integer value.
        /// </summary>
        /// <param name="tableName">Tag name.</param>
        /// <returns>Code of tag.</returns>
        protected static int GetTableCode(string tableName)
        {
            // Move from last char to first
            int code = 0;

            // The last character is shifted the most, so the first character ends up in the low
            // byte: "glyf" becomes 0x66796C67. Characters after the fourth are shifted out of the
            // 32 bits, and each character is assumed to fit in one byte.
            for (int i = tableName.Length - 1; i >= 0; --i)
            {
                code <<= 8;
                code += tableName[i];
            }

            return code;
        }

        /// <summary>
        /// In subclasses based on this class can be additional initializing.
        /// </summary>
        /// <remarks>
        /// Subroutine should be called after setting the font streams
        /// and only at the time of instantiation.
        /// </remarks>
        protected virtual void Init()
        {
            // Parse header OT tables
            if (!ReadHeaders()) return;
            // Parse naming table
            if (!ReadFontNames()) return;
            // Parse cmap table
            if (!ReadCMap()) return;
            // Parse GSUB table
            if (!ReadGSub()) return;

            // Check fonts
            if (!CheckLoca()) return;
            if (!CheckGlyf()) return;

            // Parse the optional tables
            if (!ReadKernings()) return;
            if (!ReadGDef()) return;
            // ReadGPos runs only when every step above has succeeded.
            ReadGPos();
        }

        /// <summary>
        /// Provides stream for TrueType font tables.
        /// </summary>
        /// <param name="name">Name of a TrueType font tables</param>
        /// <returns></returns>
        public virtual Stream GetFontTableStream(string name)
        {
            // Callers own the returned stream and dispose of it; they treat null as a missing
            // table.
            return FontStream.Create(this, name);
        }

        #endregion Init subroutines

        #region Common API methods

        /// <summary>
        /// Determines whether an glyph that corresponds to the specified symbol is exist in font cmap.
        /// </summary>
        /// <remarks>
        /// Microsoft: 1) Try (3, 0, but remap F0xx -> 0xxx). Font Specific
        ///            2) try (3, 1) Unicode.
        /// Apple:     1) Try (1, 0). Standard.
        /// </remarks>
        public bool IsCharSupported(char ch)
        {
            // _cmap_3_1 is checked only for fonts that are not font-specific or that have no
            // _cmap_1_0. A font-specific font with _cmap_1_0 is looked up there alone.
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

                // Font-specific maps keep single-byte codes in the F000 block, so 'A' (0x41) is
                // also tried as 0xF041.
                if (_isFontSpecific && ch <= 0xff)
                {
                    ushort key = (ushort)(ch | 0xf000);
                    if (_cmap_1_0.ContainsKey(key))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Calculate how much difference font by panose vector.
        /// </summary>
        /// <param name="fss">Font to compare</param>
        /// <returns></returns>
        public int GetPanoseIndex(FontSubSet fss)
        {
            // -1 means the fonts can't be compared: a font is invalid, the pitch differs, a panose
            // is missing or of a different length, or the first entries differ. Otherwise the
            // result is the sum of the absolute differences of the remaining entries, where 0
            // means identical; entries 11 and 9 add 2.
            if (this.IsInvalid || fss.IsInvalid || IsFixedPitch != fss.IsFixedPitch)
            {
                return -1;
            }

            if (_panose == null || fss._panose == null || _panose.Length == 0 || _panose.Length != fss._panose.Length)
            {
                return -1;
            }

            // Monospace check by PitchType (also we check pitch type firstly)
            if (_panose[0] != fss._panose[0])
            {
                return -1;
            }

            int res = 0;
            // Entry 0 was already compared above, so the sum starts at entry 1.
            for (int i = 1; i < _panose.Length; ++i)
            {
                res += Math.Abs(_panose[i] - fss._panose[i]);
            }

            return res;
        }

        /// <summary>
        /// Gets the width of glyph in a 1/1000 ot point size units.
        /// </summary>
        /// <param name="glyphIndex">The glyph index.</param>
        /// <returns>Glyph width in 1/1000 of the point size.</returns>
        public int GetGlyphWidth(int glyphIndex)
        {
            if (_advanceWidths == null) return 0;

            // Integer division truncates: an advance of 1229 in a 2048-unit em gives 1229000 /
            // 2048 = 600. Returns 0 when no widths were loaded.
            return 1000 * GetAdvanceWidth(glyphIndex) / _unitsPerEm;
        }

        internal ushort GetAdvanceWidth(int glyphIndex)
        {
            // Glyphs after _lastHMetricsIndex share the last stored advance, as in the hmtx table.
            // With a last index of 3, glyph 10 gets the advance of glyph 3.
            if (glyphIndex <= _lastHMetricsIndex)
            {
                return _advanceWidths[glyphIndex];
            }
            else
            {
                return _advanceWidths[_lastHMetricsIndex];
            }
        }

        /// <summary>
        /// Vertical advances follow the same rule, using _lastVMetricsIndex.
        /// </summary>
        internal ushort GetAdvanceHeight(int glyphIndex)
        {
            if (glyphIndex <= _lastVMetricsIndex)
            {
                return _advanceHeights[glyphIndex];
            }
            else
            {
                return _advanceHeights[_lastVMetricsIndex];
            }
        }

        /// <summary>
        /// Gets glyph metrics for character code and orientation type.
        /// </summary>
        /// <param name="ch">Character</param>
        /// <param name="vertical">Vertical orientation</param>
        /// <returns></returns>
        public GlyphMetrics GetMetrics(char ch, bool vertical)
        {
            ushort glyph;
            GlyphMetrics result = GlyphMetrics.Empty;

            // _cmap_ext is tried first, then the maps in the same order as IsCharSupported.
            // GlyphMetrics.Empty is returned when no map has the character.
            if (_cmap_ext != null && _cmap_ext.TryGetValue(ch, out glyph))
            {
                result = new GlyphMetrics()
                {
                    Char = ch,
                    Index = (char)glyph,
                    Width = GetGlyphWidth(glyph)
                };
            }

            if (result.IsEmpty)
            {
                if (!_isFontSpecific || _cmap_1_0 == null)
                {
                    if (_cmap_3_1 != null && _cmap_3_1.TryGetValue(ch, out glyph))
                    {
                        result = new GlyphMetrics()
                        {
                            Char = ch,
                            Index = (char)glyph,
                            Width = GetGlyphWidth(glyph)
                        };
                    }
                }
            }

            if (result.IsEmpty && _cmap_1_0 != null)
            {
                if (_cmap_1_0.TryGetValue(ch, out glyph))
                {
                    result = new GlyphMetrics()
                    {
                        Char = ch,
                        Index = (char)glyph,
                        Width = GetGlyphWidth(glyph)
                    };
                }
                else if (_isFontSpecific)
                {
                    // For font-specific fonts the remap works both ways: 0x41 is tried as 0xF041,
                    // and 0xF041 is tried as 0x041 by keeping only the low 12 bits.
                    ushort key = ch <= 0xff ? (ushort)(ch | 0xf000) : (ushort)(ch & 0x0fff);
                    if (_cmap_1_0.TryGetValue(key, out glyph))
                    {
                        result = new GlyphMetrics()
                        {
                            Char = ch,
                            Index = (char)glyph,
                            Width = GetGlyphWidth(glyph)
                        };
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Get count of symbols that have metrics (used by GlyphMetrics).
        /// </summary>
        /// <param name="text">A text string.</param>
        /// <returns>Count of chars.</returns>
        public int GetCountMetrics(string text)
        {
            int cnt = 0;

            for (int i = 0; i < text.Length; ++i)
            {
                // Whitespace is counted even when the font has no glyph for it.
                if (char.IsWhiteSpace(text, i) || IsCharSupported(text[i]))
                {
                    ++cnt;
                }
            }

            return cnt;
        }

        /// <summary>
        /// Checks that text does not contain symbols missing FontSubSet.
        /// </summary>
        /// <param name="text">Text</param>
        /// <returns></returns>
        public bool IsSupportAllSymbols(string text)
        {
            for (int i = 0; i < text.Length; ++i)
            {
                // Control characters never fail this check, and an empty string returns true.
                if (!char.IsControl(text[i]) && !IsCharSupported(text[i]))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Get character for glyph.
        /// </summary>
        /// <param name="glyphIndex">Glyph index.</param>
        /// <returns></returns>
        public char GetCharForGlyph(int glyphIndex)
        {
            // The reverse lookup is done only for fonts that can be embedded and subset, and it
            // uses the same map that IsCharSupported would use. Otherwise, or when no character
            // maps to the glyph, the glyph index itself is returned as a char.
            if (CanEmbed && CanSubset)
            {
                Dictionary<ushort, ushort> source = null;
                if (!IsFontSpecific || _cmap_1_0 == null)
                {
                    if (_cmap_3_1 != null)
                    {
                        source = _cmap_3_1;
                    }
                }

                if (source == null && _cmap_1_0 != null)
                {
                    source = _cmap_1_0;
                }

                if (source != null)
                {
                    // This is a linear scan of the whole map. When several characters share the
                    // glyph, the first one in dictionary enumeration order is returned.
                    foreach (var key in source.Keys)
                    {
                        if (source[key] == glyphIndex) return (char)key;
                    }
                }
            }

            return (char)glyphIndex;
        }

        #endregion Common API methods

        #region API for new layout

        /// <summary>
        /// Gets the number of code points that make up current text.
        /// </summary>
        public int CodePointCount { get { return _cpCount; } }

        /// <summary>
        /// Gets the array of code points that make up current text, including all explicit formatting characters.
        /// </summary>
        public int[] CodePoints { get { return _codePoints; } }

        /// <summary>
        /// Gets the number of font design units per Em.
        /// </summary>
        /// <remarks>
        /// This property can return 0 in the event that the font is invalid.
        /// </remarks>
        public int UnitsPerEm { get { return _unitsPerEm; } }

        /// <summary>
        /// Gets the array of glyphs that make up the current formatted text.
        /// </summary>
        public GlyphInfo[] ClusterMap { get { return _clusterMap; } }

        /// <summary>
        /// Evaluates which glyphs in the font are used to render the specified text string
        /// when given the specified text orientation, paragraph base direction and default formatting.
        /// </summary>
        /// <param name="text">A text string.</param>
        /// <param name="vertical">A Boolean value indicating whether horizontal or vertical text is being measured.</param>
        /// <param name="rightToLeft">A Boolean value indicating the base embedding level direction.</param>
        /// <param name="format">A <see cref="TextFormat"/> structure that specifies text formatting characteristics
        /// (such as font, font size, and font style) that apply to the specified text string.</param>
        public void Shaping(string text, bool vertical, bool rightToLeft, TextFormat format)
        {
            // The settings are kept in fields, so calling RecalculateGlyphs alone later reuses
            // this orientation, direction and format.
            _verticalDirection = vertical;
            _defaultFormat = format;
            _rightToLeft = rightToLeft;

            RecalculateGlyphs(text);
        }

        public void RecalculateGlyphs(string text)
        {
            // The stacks and the bracket list are rebuilt on every call, and the old buffers are
            // cleared before counting. So empty or rejected text leaves no glyphs behind from the
            // previous call.
            _glyphCount = 0;
            _directionalStack = new short[127];
            _bracketStack = new BracketStackItem[MaxBracketStackDepth];
            _bracketList = new List<BracketListItem>();
            if (_clusterMap != null)
            {
                var capacity = _clusterMap.Length;
                Array.Clear(_formats, 0, capacity);
                Array.Clear(_clusterMap, 0, capacity);
            }

            // Zero is also returned for text with an unpaired surrogate, which is then handled the
            // same as empty text.
            _cpCount = CalculateCodePoints(text);
            if (_cpCount == 0)
            {
                return;
            }

            EnsureBuffersHaveSpace();
            RetrieveCodePoints(text, _codePoints, 0);
            for (int outIndex = 0; outIndex < _cpCount; ++outIndex)
            {
                _formats[outIndex] = _defaultFormat;
            }

            // Setting up main context before shaping
            // 1. Collecting natural properties
            InitBidiClasses();

            // 2. Resolving paragraphs and levels
            ResolveExplicitBidiLevels();
            // The count is checked again after the explicit pass. The passes below read index 0
            // and walk from _clusterMap[0], so they must not run with a zero count.
            if (_cpCount == 0)
            {
                return;
            }

            // 4. Deciding on the bidirectional embedding levels
            ResolveImplicitBidiLevels();

            // 5. Identifying text orientation
            FillGeneralCategories();
            // This reads each code point's font in _formats, so the default formats must be filled
            // in first.
            InitCodePointFlags();
            // This must run after InitCodePointFlags, because it reads and completes the width
            // bits set there.
            ResolveAmbiguousEastAsianWidths(_cpFlags, _cpCount);

            // 6. Identifying script codes
            InitScriptCodes();
            UpdateKnownScriptCodes();
            ResolveAmbiguousScriptCodes(_scCodes, _cpCount);
            ScriptCodesToTags();
            UpdateKnownScriptTags();

            // Shaping and positioning glyphs
            // 1. Convert Unicode code points to glyphs
            MapCodePointsToGlyphs();

            // 2. Perform OpenType feature substitution
            ApplyGSub();

            // 3. Prepare for feature positioning
            PrepareForGPos();

            // 6. Perform OpenType feature positioning
            ApplyGPos();

            // 9. Prepare for drawing
            // Save the placement of each glyph
            for (GlyphInfo node = _clusterMap[0]; node != null; node = node.NextGlyph)
            {
                node.SaveGlyphPlacement();
            }
        }

        #endregion API for new layout

        #region Basic shaping subroutines

        /// <summary>
        /// Returns 0 for null, for empty text, or when there is any unpaired surrogate; the whole
        /// text is rejected, not just the bad character. For example, "a" followed by the pair D83D
        /// DE00 counts as 2.
        /// </summary>
        internal static int CalculateCodePoints(string text)
        {
            int textLength;

            if (text == null)
            {
                textLength = 0;
            }
            else
            {
                textLength = text.Length;
            }

            if (textLength == 0)
            {
                return 0;
            }

            int cpCount = 0;

            for (int i = 0; i < textLength; ++i)
            {
                char c = text[i];

                if (c < 0xD800)
                {
                    // Non-surrogate
                    cpCount++;
                }
                else if (c <= 0xDBFF)
                {
                    // High surrogate

                    i++;
                    // i is already past the high surrogate here. A high surrogate at the very end
                    // of the text, or one followed by anything but a low surrogate, rejects the
                    // text.
                    if (i < textLength && text[i] >= 0xDC00 && text[i] <= 0xDFFF)
                    {
                        // Low surrogate
                        cpCount++;
                    }
                    else
                    {
                        // Invalid surrogate pair
                        return 0;
                    }
                }
                else if (c <= 0xDFFF)
                {
                    // Low surrogate, it cannot be alone
                    return 0;
                }
                else
                {
                    // Non-surrogate
                    cpCount++;
                }
            }

            return cpCount;
        }

        /// <summary>
        /// Converts 16-bit surrogate pairs into 32-bit code points.
        /// </summary>
        /// <param name="text">Text</param>
        /// <param name="codePoints">Converted code points</param>
        /// <param name="index">Index within code points</param>
        internal static void RetrieveCodePoints(string text, int[] codePoints, int index)
        {
            // CalculateCodePoints should be called before to check the text for errors and correct length
            int textLength = text.Length;

            for (int charIndex = 0; charIndex < textLength; charIndex++)
            {
                char c = text[charIndex];

                // Code points below D800 or above DBFF are copied as they are, and a high
                // surrogate is combined with the low surrogate after it. 0x35FDC00 equals (0xD800
                // << 10) + 0xDC00 - 0x10000, so one subtraction does the whole decode. For
                // example, D83D DE00 gives 0x360F400 + 0xDE00 - 0x35FDC00 = 0x1F600.
                if (c < 0xD800 || c > 0xDBFF)
                {
                    codePoints[index] = (int)c;
                }
                else
                {
                    // CalculateCodePoints validated that the High/Low Surrogates
                    // are properly paired between the range D800 - DBFF
                    codePoints[index] = (int)((c << 10) + text[charIndex + 1] - 0x35fdc00);
                    // The low surrogate was consumed above, and index still advances only once
                    // below. So codePoints must hold at least CalculateCodePoints(text) entries
                    // starting at index.
                    charIndex++;
                }

                index++;
            }
        }

        /// <summary>
        /// Returns true for FE00–FE0F, E0100–E01EF and the Mongolian selectors 180B–180D.
        /// Everything between these ranges returns false.
        /// </summary>
        internal static bool IsVariationSelector(int code)
        {
            // Standardized Variation Sequences
            if (code >= 0xfe00) // FE00 VARIATION SELECTOR-1
            {
                if (code >= 0xe0100) // E0100 VARIATION SELECTOR-17
                    return code <= 0xe01ef; // E01EF VARIATION SELECTOR-256

                return code <= 0xfe0f; // FE0F VARIATION SELECTOR-16
            }

            // Mongolian Variation Selectors
            if (code < 0x180b) // 180B MONGOLIAN FREE VARIATION SELECTOR ONE
                return false;

            return code <= 0x180d;
        }

        #endregion Basic shaping subroutines

        #region Initial shaping subroutines

        /// <summary>
        /// All per-code-point buffers are replaced together, and only when _codePoints is too
        /// small, so they always share one length. RecalculateGlyphs relies on this when it clears
        /// _formats using _clusterMap.Length. Old contents are not kept.
        /// </summary>
        private void EnsureBuffersHaveSpace()
        {
            int[] codePoints = _codePoints;
            int requiredCapacity = _cpCount;

            // The code below allocates new buffers only if absolutely necessary
            if (codePoints == null || codePoints.Length < requiredCapacity)
            {
                requiredCapacity = RoundCapacityUp(requiredCapacity);

                _codePoints = new int[requiredCapacity];
                _formats = new TextFormat[requiredCapacity];
                _bdClasses = new BidiClass[requiredCapacity];
                _bdLevels = new byte[requiredCapacity];
                int bitsLength = GetBitsLength(requiredCapacity);
                _isolatingSequences = new uint[bitsLength];
                _activeSequence = new uint[bitsLength];
                _gCats = new GeneralCategory[requiredCapacity];
                _cpFlags = new CodePointFlags[requiredCapacity];
                _lbClasses = new byte[requiredCapacity];
                _scCodes = new ScriptCode[requiredCapacity];
                _scExts = new ScriptExtension[requiredCapacity];
                _scTags = new ScriptTag[requiredCapacity];
                _clusterMap = new GlyphInfo[requiredCapacity];
            }
        }

        /// <summary>
        /// Values below 32 round to 32. Values below 0x4000 round up to the next power of two, and
        /// exact powers stay as they are (100 -&gt; 128, 64 -&gt; 64). From 0x4000 on, the value is
        /// returned unchanged. The four shifts spread the top bit over 16 bits, which covers every
        /// value under 0x4000.
        /// </summary>
        internal static int RoundCapacityUp(int requiredCapacity)
        {
            if (requiredCapacity < 32)
            {
                requiredCapacity = 32;
            }
            else if (requiredCapacity < 0x4000)
            {
                // Round up to the next highest power of 2.

                --requiredCapacity;
                requiredCapacity |= requiredCapacity >> 1;
                requiredCapacity |= requiredCapacity >> 2;
                requiredCapacity |= requiredCapacity >> 4;
                requiredCapacity |= requiredCapacity >> 8;
                ++requiredCapacity;
            }

            return requiredCapacity;
        }

        /// <summary>
        /// Gives the number of 32-bit words needed for one bit per element: 32 elements need 1
        /// word, 33 need 2. Zero or a negative count gives 0.
        /// </summary>
        internal static int GetBitsLength(int elementCount)
        {
            if (elementCount <= 0)
            {
                return 0;
            }

            return ((elementCount - 1) >> 5) + 1;
        }

        private void FillGeneralCategories()
        {
            int codePointCount = _cpCount;
            int[] codePoints = _codePoints;
            GeneralCategory[] gCats = _gCats;
            for (int i = 0; i < codePointCount; ++i)
            {
                gCats[i] = UCDTables.GetGeneralCategory(codePoints[i]);
            }
        }

        /// <summary>
        /// At least one code point is required, because index 0 is read before the loop.
        /// RecalculateGlyphs returns early when the count is zero.
        /// </summary>
        private void InitCodePointFlags()
        {
            CodePointFlags[] cpFlags = _cpFlags;
            int[] codePoints = _codePoints;
            TextFormat[] formats = _formats;
            int codePointCount = _cpCount;

            // Special flags
            int cp = codePoints[0];
            // cntRI counts the Regional Indicators directly before the current code point. In a
            // run of three, the second sees 1 and joins the first, and the third sees 2 and starts
            // a new pair.
            int cntRI = 0; // Count Regional Indicators
            GraphemeBreak gb = UCDTables.GetGraphemeBreak(cp);
            WordBreak wb = UCDTables.GetWordBreak(cp);
            WordBreak wbMinus1 = WordBreak.Other;
            bool isVert = _verticalDirection;
            bool isEmoji = false;

            // Shaping point element
            CodePointFlags cpi = InitCPI(cp);
            UCDTables.IsInlineObject(cp);

            // In vertical text, a font whose GdiVerticalFont is false makes every code point
            // Sideways. Otherwise the Unicode vertical orientation decides.
            if (isVert)
            {
                if (formats[0].Font.GdiVerticalFont)
                {
                    cpi |= GetVerticalOrientationFlags(cp);
                }
                else
                {
                    cpi |= CodePointFlags.Sideways;
                }
            }

            // The first code point is never joined to anything before it, so it keeps both
            // GraphemeStart and WordStart from InitCPI.
            cpFlags[0] = cpi;

            // Main loop. Determine the breaks
            for (int outIndex = 1; outIndex < codePointCount; ++outIndex)
            {
                cp = codePoints[outIndex];

                // Old values
                GraphemeBreak gbMinus1 = gb;
                gb = UCDTables.GetGraphemeBreak(cp);
                WordBreak wbMinus2 = wbMinus1;
                wbMinus1 = wb;
                wb = UCDTables.GetWordBreak(cp);
                // New values
                WordBreak wbPlus1 = WordBreak.Other;
                // This lookahead feeds WB6, WB7b and WB12. It skips Extend, Format and ZWJ, which
                // WB4 makes transparent, and it stays Other at the end of the text.
                for (int futIndex = outIndex + 1; futIndex < codePointCount; ++futIndex)
                {
                    wbPlus1 = UCDTables.GetWordBreak(codePoints[futIndex]);
                    if (!IsIgnorableWB(wbPlus1))
                    {
                        break;
                    }
                }

                // Shaping point element
                cpi = InitCPI(cp);

                // Counter of Regional Indicator pairs
                if (gbMinus1 == GraphemeBreak.Regional_Indicator)
                {
                    // Odd number of Regional Indicator, prohibit placement formation between the 1 and 2
                    ++cntRI;
                }
                else
                {
                    // Any code point that is not a Regional Indicator ends the run, so pairing
                    // starts over at the next flag.
                    cntRI = 0;
                }

                // Flag definition
                if (wbMinus1 == WordBreak.CR && wb == WordBreak.LF)
                {
                    // WB3: CR x LF
                    cpi &= ~CodePointFlags.WordStart;
                }
                else if (!IsNewlineWB(wbMinus1) && !IsNewlineWB(wb))
                {
                    if (wbMinus1 == WordBreak.ZWJ && (wb == WordBreak.Glue_After_Zwj || wb == WordBreak.E_Base_GAZ))
                    {
                        // WB3c: ZWJ x (Glue_After_Zwj | E_Base_GAZ)
                        cpi &= ~CodePointFlags.WordStart;
                    }
                    else if (IsIgnorableWB(wb))
                    {
                        // WB4: X (Extend | Format | ZWJ)* -> X
                        cpi &= ~CodePointFlags.WordStart;

                        // Under WB4 the ignorable code point takes the class of the one before it,
                        // and the history shifts back one step, so later rules see through it. A
                        // letter, a combining mark and a letter therefore still stay one word
                        // under WB5.
                        wb = wbMinus1;
                        wbMinus1 = wbMinus2;
                    }
                    else if (IsAHLetter(wbMinus1) && (IsAHLetter(wb) || wb == WordBreak.Numeric ||
                        (wb == WordBreak.MidLetter || IsMidNumLetQ(wb)) && IsAHLetter(wbPlus1)))
                    {
                        // WB5: (ALetter | Hebrew_Letter) x (ALetter | Hebrew_Letter)
                        // WB6: (ALetter | Hebrew_Letter) x (MidLetter | MidNumLetQ) (ALetter | Hebrew_Letter)
                        // WB9: (ALetter | Hebrew_Letter) x Numeric
                        cpi &= ~CodePointFlags.WordStart;
                    }
                    else if (IsAHLetter(wbMinus2) && (wbMinus1 == WordBreak.MidLetter || IsMidNumLetQ(wbMinus1)) && IsAHLetter(wb))
                    {
                        // WB7: (ALetter | Hebrew_Letter) (MidLetter | MidNumLetQ) x (ALetter | Hebrew_Letter)
                        cpi &= ~CodePointFlags.WordStart;
                    }
                    else if (wbMinus1 == WordBreak.Hebrew_Letter && (wb == WordBreak.Single_Quote ||
                        wb == WordBreak.Double_Quote && wbPlus1 == WordBreak.Hebrew_Letter))
                    {
                        // WB7a: Hebrew_Letter x Single_Quote
                        // WB7b: Hebrew_Letter x Double_Quote Hebrew_Letter
                        cpi &= ~CodePointFlags.WordStart;
                    }
                    else if (wbMinus2 == WordBreak.Hebrew_Letter && wbMinus1 == WordBreak.Double_Quote &&
                        wb == WordBreak.Hebrew_Letter)
                    {
                        // WB7c: Hebrew_Letter Double_Quote x Hebrew_Letter
                        cpi &= ~CodePointFlags.WordStart;
                    }
                    else if (wbMinus1 == WordBreak.Numeric && (wb == WordBreak.Numeric ||
                        IsAHLetter(wb) || ((wb == WordBreak.MidNum || IsMidNumLetQ(wb)) && wbPlus1 == WordBreak.Numeric)))
                    {
                        // WB8: Numeric x Numeric
                        // WB10: Numeric x (ALetter | Hebrew_Letter)
                        // WB12: Numeric x (MidNum | MidNumLetQ) Numeric
                        cpi &= ~CodePointFlags.WordStart;
                    }
                    else if (wbMinus2 == WordBreak.Numeric && (wbMinus1 == WordBreak.MidNum ||
                        IsMidNumLetQ(wbMinus1)) && wb == WordBreak.Numeric)
                    {
                        // WB11: Numeric (MidNum | MidNumLetQ) x Numeric
                        cpi &= ~CodePointFlags.WordStart;
                    }
                    else if (wbMinus1 == WordBreak.Katakana && wb == WordBreak.Katakana)
                    {
                        // WB13: Katakana x Katakana
                        cpi &= ~CodePointFlags.WordStart;
                    }
                    else if (wb == WordBreak.ExtendNumLet && (IsAHLetter(wbMinus1) || wbMinus1 == WordBreak.Numeric ||
                        wbMinus1 == WordBreak.Katakana || wbMinus1 == WordBreak.ExtendNumLet))
                    {
                        // WB13a: (ALetter | Hebrew_Letter | Numeric | Katakana | ExtendNumLet) x ExtendNumLet
                        cpi &= ~CodePointFlags.WordStart;
                    }
                    else if (wbMinus1 == WordBreak.ExtendNumLet && (IsAHLetter(wb) || wb == WordBreak.Numeric ||
                        wb == WordBreak.Katakana))
                    {
                        // WB13b: ExtendNumLet x (ALetter | Hebrew_Letter | Numeric | Katakana)
                        cpi &= ~CodePointFlags.WordStart;
                    }
                    else if (wb == WordBreak.E_Modifier && (wbMinus1 == WordBreak.E_Base || wbMinus1 == WordBreak.E_Base_GAZ))
                    {
                        // WB14: (E_Base | E_Base_GAZ) x E_Modifier
                        cpi &= ~CodePointFlags.WordStart;
                    }
                    else if ((cntRI & 1) == 1 && wb == WordBreak.Regional_Indicator)
                    {
                        // WB15 and WB16
                        cpi &= ~CodePointFlags.WordStart;
                    }
                }

                // isEmoji stays true across Extend code points after an E_Base, so GB10 still
                // joins an E_Modifier that comes after them.
                if (gbMinus1 == GraphemeBreak.E_Base || gbMinus1 == GraphemeBreak.E_Base_GAZ)
                {
                    // Emoji Extended_pictographic, optionally followed by Extend* and Emoji_Modifier.
                    isEmoji = true;
                }
                else if (gbMinus1 != GraphemeBreak.Extend)
                {
                    isEmoji = false;
                }

                // A CR or LF on either side keeps the grapheme break, except for CR followed by
                // LF. An Other on either side keeps it too, unless GB9, GB9a or GB9b applies.
                if (gbMinus1 == GraphemeBreak.CR && gb == GraphemeBreak.LF)
                {
                    // GB3: CR x LF
                    cpi &= ~CodePointFlags.GraphemeStart;
                }
                else if (gbMinus1 == GraphemeBreak.CR || gbMinus1 == GraphemeBreak.LF ||
                    gb == GraphemeBreak.CR || gb == GraphemeBreak.LF ||
                    (gbMinus1 == GraphemeBreak.Other && gb != GraphemeBreak.Extend && gb != GraphemeBreak.ZWJ &&
                    gb != GraphemeBreak.SpacingMark) || (gb == GraphemeBreak.Other && gbMinus1 != GraphemeBreak.Prepend))
                {
                    // Normal
                }
                else if (gbMinus1 == GraphemeBreak.L && (gb == GraphemeBreak.L || gb == GraphemeBreak.V ||
                    gb == GraphemeBreak.LV || gb == GraphemeBreak.LVT))
                {
                    // GB6: L x (L | V | LV | LVT)
                    cpi &= ~CodePointFlags.GraphemeStart;
                }
                else if ((gbMinus1 == GraphemeBreak.LV || gbMinus1 == GraphemeBreak.V) &&
                    (gb == GraphemeBreak.V || gb == GraphemeBreak.T))
                {
                    // GB7: (LV | V) x (V | T)
                    cpi &= ~CodePointFlags.GraphemeStart;
                }
                else if ((gbMinus1 == GraphemeBreak.LVT || gbMinus1 == GraphemeBreak.T) && gb == GraphemeBreak.T)
                {
                    // GB8: (LVT | T) x T
                    cpi &= ~CodePointFlags.GraphemeStart;
                }
                else if (gb == GraphemeBreak.Extend || gb == GraphemeBreak.ZWJ) // GB9: x (Extend | ZWJ)
                {
                    cpi &= ~CodePointFlags.GraphemeStart;
                }
                else if (gb == GraphemeBreak.SpacingMark || gbMinus1 == GraphemeBreak.Prepend) // GB9a: x SpacingMark
                {
                    // GB9b: Prepend x
                    cpi &= ~CodePointFlags.GraphemeStart;
                }
                else if (isEmoji && gb == GraphemeBreak.E_Modifier) // GB10: (E_Base | E_Base_GAZ) Extend* x E_Modifier
                {
                    cpi &= ~CodePointFlags.GraphemeStart;
                }
                else if (gbMinus1 == GraphemeBreak.ZWJ && (gb == GraphemeBreak.Glue_After_Zwj || gb == GraphemeBreak.E_Base_GAZ)) // GB11: ZWJ x (GAZ | E_Base_GAZ)
                {
                    cpi &= ~CodePointFlags.GraphemeStart;
                }
                else if ((cntRI & 1) != 0 && gb == GraphemeBreak.Regional_Indicator) // GB12: GB13 RI [RI-RI]* x RI
                {
                    cpi &= ~CodePointFlags.GraphemeStart;
                }

                // Vertical orientation modification
                if (isVert)
                {
                    // Inside a grapheme cluster, only the SidewaysIfNotTransformed bit of the
                    // previous code point is copied. A continuing code point follows the cluster
                    // start instead of its own orientation, and a plain Sideways bit is not
                    // inherited.
                    if ((cpi & CodePointFlags.GraphemeStart) == 0)
                    {
                        // Ligature
                        cpi |= (cpFlags[outIndex - 1] & CodePointFlags.SidewaysIfNotTransformed);
                    }
                    else if (formats[outIndex].Font.GdiVerticalFont)
                    {
                        cpi |= GetVerticalOrientationFlags(cp);
                    }
                    else
                    {
                        cpi |= CodePointFlags.Sideways;
                    }
                }

                cpFlags[outIndex] = cpi;
            }
        }

        private static bool IsNewlineWB(WordBreak wb)
        {
            return wb == WordBreak.Newline || wb == WordBreak.CR || wb == WordBreak.LF;
        }

        private static bool IsIgnorableWB(WordBreak wb)
        {
            return wb == WordBreak.Extend || wb == WordBreak.Format || wb == WordBreak.ZWJ;
        }

        private static bool IsAHLetter(WordBreak wb)
        {
            return wb == WordBreak.ALetter || wb == WordBreak.Hebrew_Letter;
        }

        private static bool IsMidNumLetQ(WordBreak wb)
        {
            return wb == WordBreak.MidNumLet || wb == WordBreak.Single_Quote;
        }

        /// <summary>
        /// Every code point starts as both a grapheme start and a word start, and the break rules
        /// only ever clear these bits. Widths that fall into the default case get no width bit here
        /// and are filled in later by ResolveAmbiguousEastAsianWidths.
        /// </summary>
        private static CodePointFlags InitCPI(int cp)
        {
            CodePointFlags res = CodePointFlags.GraphemeStart | CodePointFlags.WordStart;

            switch (UCDTables.GetEastAsianWidth(cp))
            {
                case EastAsianWidth.N:
                    res |= CodePointFlags.NeutralWidth;
                    break;
                case EastAsianWidth.F:
                case EastAsianWidth.W:
                    res |= CodePointFlags.Wide;
                    break;
                case EastAsianWidth.H:
                case EastAsianWidth.Na:
                    res |= CodePointFlags.Narrow;
                    break;
                default:
                    break;
            }

            if (UCDTables.IsWhitespace(cp)) res |= CodePointFlags.Whitespace;
            if (UCDTables.IsTabulation(cp)) res |= CodePointFlags.Tabulation;
            if (UCDTables.IsSoftHyphen(cp)) res |= CodePointFlags.SoftHyphen;
            return res;
        }

        /// <summary>
        /// R maps to Sideways and Tr maps to SidewaysIfNotTransformed. Every other orientation
        /// stays upright, with no flag.
        /// </summary>
        private static CodePointFlags GetVerticalOrientationFlags(int cp)
        {
            VerticalOrientation verOri = UCDTables.GetVerticalOrientation(cp);

            if (verOri == VerticalOrientation.R) return CodePointFlags.Sideways;
            if (verOri == VerticalOrientation.Tr) return CodePointFlags.SidewaysIfNotTransformed;

            return CodePointFlags.None;
        }

        /// <summary>
        /// An entry with none of the NeutralWidth bits set takes its width from context. It uses
        /// the nearest earlier entry that isn't Wide. If every earlier entry is Wide, it becomes
        /// Wide. If there are no earlier entries, or the one found is NeutralWidth, the nearest
        /// later entry that is neither unset nor Wide decides. If there is no such later entry, it
        /// stays NeutralWidth. Entries are handled in order, so the earlier ones are already
        /// resolved when they are read.
        /// </summary>
        protected virtual void ResolveAmbiguousEastAsianWidths(CodePointFlags[] cpFlags, int length)
        {
            for (int i = 0; i < length; ++i)
            {
                CodePointFlags numFlag = cpFlags[i] & CodePointFlags.NeutralWidth;

                if (numFlag == CodePointFlags.None)
                {
                    int prev = i - 1;
                    numFlag = CodePointFlags.NeutralWidth;
                    for (; prev >= 0; --prev)
                    {
                        numFlag = cpFlags[prev] & CodePointFlags.NeutralWidth;
                        if (numFlag != CodePointFlags.Wide)
                        {
                            break;
                        }
                    }

                    if (numFlag == CodePointFlags.NeutralWidth)
                    {
                        int next = i + 1;
                        for (; next < length; ++next)
                        {
                            CodePointFlags tmp = cpFlags[next] & CodePointFlags.NeutralWidth;
                            if (tmp == CodePointFlags.None || tmp == CodePointFlags.Wide)
                            {
                                continue;
                            }
                            else
                            {
                                numFlag = tmp;
                                break;
                            }
                        }
                    }

                    cpFlags[i] |= numFlag;
                }
            }
        }

        #endregion Initial shaping subroutines

        #region Bidi subroutines

        private void InitBidiClasses()
        {
            BidiClass[] classBuffer = _bdClasses;
            int[] codePoints = _codePoints;
            int codePointCount = _cpCount;

            for (int i = 0; i < codePointCount; ++i)
            {
                classBuffer[i] = UCDTables.GetBidiClass(codePoints[i]);
            }

            return;
        }

        private void ResolveExplicitBidiLevels()
        {
            BidiClass[] pizzaClasses = _bdClasses;
            int paraStart = 0;
            int paraEnd = 0;

            // The base level is 0 for LTR and 1 for RTL; it is also given to every paragraph
            // separator.
            byte paragraphLevel = (byte)(_rightToLeft ? 1 : 0);

            // Resolve in paragraph
            for (; paraEnd < _cpCount; paraEnd++)
            {
                // Each B ends a paragraph. The B itself is left out of the range and gets the base
                // level. Text after the last B forms a final paragraph, which is empty when the
                // text ends with B.
                if (pizzaClasses[paraEnd] == BidiClass.B)
                {
                    // Found paragraph end
                    if (QuickCheckRTL(paraStart, paraEnd))
                    {
                        ResolveParagraphLevels(paraStart, paraEnd);
                    }

                    _bdLevels[paraEnd] = paragraphLevel;
                    paraStart = paraEnd + 1;
                }
            }

            // Resolve the final paragraph (may not have paragraph end)
            if (QuickCheckRTL(paraStart, paraEnd))
            {
                ResolveParagraphLevels(paraStart, paraEnd);
            }

            RemoveEmbeddingFormatting();
        }

        /// <summary>
        /// endIndex is exclusive. Returns true when the range needs full resolution. Otherwise it
        /// sets the classes and levels directly and returns false.
        /// </summary>
        private bool QuickCheckRTL(int startIndex, int endIndex)
        {
            BidiClass[] classBuffer = _bdClasses;
            byte[] levelBuffer = _bdLevels;
            int i;

            // In LTR text, a strong R or AL, an RTL embedding or override, or any isolate
            // initiator requires full resolution. Otherwise every code point except BN, LRE, LRO
            // and PDF becomes L at level 0.
            if (!_rightToLeft)
            {
                // A meaningful simplified process for LTR, but still need to check RLx overrides
                for (i = startIndex; i < endIndex; ++i)
                {
                    switch (classBuffer[i])
                    {
                        case BidiClass.AL:
                        case BidiClass.FSI: // Should be resolved before LRI in this loop
                        case BidiClass.LRI:
                        case BidiClass.R:
                        case BidiClass.RLE:
                        case BidiClass.RLI:
                        case BidiClass.RLO:
                            return true;
                    }
                }

                // Just cleanup
                for (i = startIndex; i < endIndex; ++i)
                {
                    switch (classBuffer[i])
                    {
                        case BidiClass.BN:
                        case BidiClass.LRE:
                        case BidiClass.LRO:
                        case BidiClass.PDF:
                            continue;
                    }

                    classBuffer[i] = BidiClass.L;
                    levelBuffer[i] = 0;
                }
            }
            else
            {
                // A meaningful simplified process for RTL, but still need to check LRx overrides
                for (i = startIndex; i < endIndex; i++)
                {
                    // In RTL text, a strong L, a number (numbers take an even level above an RTL
                    // base), an LTR embedding or override, or any isolate initiator requires full
                    // resolution. Otherwise every code point except BN, PDF, RLE and RLO becomes R
                    // at level 1.
                    switch (classBuffer[i])
                    {
                        case BidiClass.AN:
                        case BidiClass.EN:
                        case BidiClass.FSI: // Should be resolved before RLI in this loop
                        case BidiClass.L:
                        case BidiClass.LRE:
                        case BidiClass.LRI:
                        case BidiClass.LRO:
                        case BidiClass.RLI:
                            return true;
                    }
                }

                // Just cleanup
                for (i = startIndex; i < endIndex; i++)
                {
                    switch (classBuffer[i])
                    {
                        case BidiClass.BN:
                        case BidiClass.PDF:
                        case BidiClass.RLE:
                        case BidiClass.RLO:
                            continue;
                    }

                    classBuffer[i] = BidiClass.R;
                    levelBuffer[i] = 1;
                }
            }

            return false;
        }

        #endregion Bidi subroutines
    }
}
