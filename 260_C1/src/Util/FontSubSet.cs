using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace C1.Util
{
	internal class FontSubSet
	{
		#region internal members

		private static Dictionary<FontKey, FontSubSet> s_FontCache;
		internal FontKey _fontKey;
		private string _fontFileName;
		private string _fontFamilyName;
		private string _baseFont2Name;
		private int _numberOfHMetrics;
		private int _unitsPerEm;
		private short _xLeftBBox;
		private short _yTopBBox;
		private short _xRightBBox;
		private short _yBottomBBox;
		private int _style;
		private UInt16 _version;
		private UInt16 _avgCharWidth;
		private UInt16 _weight;
		private UInt16 _fsType;
		private byte[] _panose;
		private UInt16 _firstCharIndex;
		private UInt16 _lastCharIndex;
		private Int16 _ascender;
		private Int16 _descender;
		private Int16 _lineGap;
		private UInt16 _ascent;
		private UInt16 _descent;
		private Int16 _sCapHeight;
		private Int16 _sxHeight;
		private int _familyClass;
		private bool _isFixedPitch;
		private Single _italicAngle;
		private bool _locaShortTable;
		private bool _isFontSpecific;
		private Dictionary<UInt16, UInt16> _cmap_1_0;
		private Dictionary<UInt16, UInt16> _cmap_3_1;
		private Dictionary<UInt16, UInt16> _vmap;
		private int[] _glyphWidths;

		#endregion

		#region Font Info

		protected FontSubSet()
		{ }

		protected FontSubSet(FontKey fontKey)
		{
			_fontKey = fontKey;
			Init();
		}

		private void SetInvalid()
		{
			_panose = null;
			_cmap_1_0 = null;
			_cmap_3_1 = null;
			_vmap = null;
			_glyphWidths = null;
		}

		private bool ReadGlyphWidths()
		{
			Stream fontStream = GetFontTableStream("hmtx");
			if (fontStream == null)
			{
				// A missing hmtx is not fatal. _glyphWidths stays null and GetGlyphWidth then
				// returns 0.
				return true;
			}
			using (fontStream)
			using (var br = new BigEndianBinaryReader(fontStream))
			{
				_glyphWidths = new int[_numberOfHMetrics];

				/*
				h Metrics are stored as LongHorizontalMetric records. Each 
				metric consists of an advance width and a left side 
				bearing. The number of LongHorizontalMetric records in 
				this table is equal to the value of the numberOfHMetrics 
				field in the 'hhea' table. 
				These LongHorizontalMetric records are followed by 
				additional width values. If there are additional glyphs 
				in the font following the final LongHorizontalMetric 
				record, each glyph is assigned an advance width value 
				that is the same as the advance width found in the final 
				LongHorizontalMetric assigned to a previous glyph.
				*/
				for (int i = 0; i < _numberOfHMetrics; i++)
				{
					// Advance widths are scaled to 1000 units per em with integer division, which
					// truncates. Example: advance 1024 at 2048 units per em gives 500. Only the
					// first numberOfHMetrics glyphs are stored. GetGlyphWidth gives later glyphs
					// the last stored width.
					_glyphWidths[i] = 1000 * br.ReadUInt16() / _unitsPerEm;
					br.ReadUInt16(); //leftSideBearing;
				}
			}
			return true;
		}

		private Dictionary<UInt16, UInt16> ReadAppleFormat(BinaryReader br)
		{
			var dic = new Dictionary<UInt16, UInt16>();
			br.BaseStream.Position += 4; // Language and Format
			for (UInt16 i = 0; i < 256; i++)
			{
				byte b = br.ReadByte();
				dic.Add(i, b);
			}
			return dic;
		}

		private Dictionary<UInt16, UInt16> ReadMicrosoftFormat(BinaryReader br)
		{
			Dictionary<UInt16, UInt16> dic = new Dictionary<UInt16, UInt16>();
			UInt16 SubtableLength = br.ReadUInt16();
			br.BaseStream.Position += 2; // Language
			// Holds segCount: the stored value is twice the count and is halved here.
			int SegCountX2 = br.ReadUInt16() / 2;
			br.BaseStream.Position += 6; // EntrySelector, RangeShift
			UInt16[] EndCount = new UInt16[SegCountX2];
			for (int i = 0; i < SegCountX2; i++)
			{
				EndCount[i] = br.ReadUInt16();
			}
			br.BaseStream.Position += 2; // [reservedPad]
			UInt16[] StartCount = new UInt16[SegCountX2];
			for (int i = 0; i < SegCountX2; i++)
			{
				StartCount[i] = br.ReadUInt16();
			}
			UInt16[] idDelta = new UInt16[SegCountX2];
			for (int i = 0; i < SegCountX2; i++)
			{
				idDelta[i] = br.ReadUInt16();
			}
			UInt16[] idRangeOffset = new UInt16[SegCountX2];
			for (int i = 0; i < SegCountX2; i++)
			{
				idRangeOffset[i] = br.ReadUInt16();
			}

			// Words left after the 8 header words (format through reservedPad) and the four
			// segCount-long arrays. Example: length 64 bytes, segCount 4: 32 - 8 - 16 = 8 entries.
			// Clamped at 0 so a short length gives an empty array.
			UInt16[] glyphIdArray = new UInt16[Math.Max(0, SubtableLength / 2 - 8 - 4 * SegCountX2)];
			for (int i = 0; i < glyphIdArray.Length; i++)
			{
				glyphIdArray[i] = br.ReadUInt16();
			}
			for (int i = 0; i < SegCountX2; i++)
			{
				UInt16 glyph;
				// The c != 65535 test ends the loop because a UInt16 counter wraps to 0 after
				// 0xFFFF and would otherwise never exceed EndCount.
				for (UInt16 c = StartCount[i]; c <= EndCount[i] && c != 65535; c++)
				{
					if (idRangeOffset[i] == 0)
						glyph = (UInt16)((c + idDelta[i]) & 65535);
					else
					{
						// Word index into glyphIdArray. idRangeOffset[i]/2 + i counts words from
						// this idRangeOffset slot, and the segCount words left in the
						// idRangeOffset array are subtracted to land in glyphIdArray. Example:
						// segCount 4, i 1, idRangeOffset 8, c - start 2: 1 + 4 - 4 + 2 = 3.
						int ix = i + idRangeOffset[i] / 2 - SegCountX2 + c - StartCount[i];
						if (ix < 0 || ix >= glyphIdArray.Length)
							continue;
						glyph = (UInt16)((glyphIdArray[ix] + idDelta[i]) & 65535);
					}
					// When segments overlap, the first segment that maps a code keeps it.
					if (!dic.ContainsKey(c))
					{
						dic.Add(c, glyph);
					}
				}
			}
			return dic;
		}

		private Dictionary<UInt16, UInt16> ReadFormat(BinaryReader br)
		{
			var dic = new Dictionary<UInt16, UInt16>();
			br.BaseStream.Position += 4; // Language and Format
			UInt16 FirstCode = br.ReadUInt16();
			int EntryCount = br.ReadUInt16();
			for (UInt16 i = 0; i < EntryCount; i++)
			{
				var code = br.ReadUInt16();
				dic.Add((UInt16)(FirstCode + i), code);
			}
			return dic;
		}

		protected bool ReadCMap()
		{
			if (!ReadGlyphWidths())
			{
				return false;
			}
			Stream fontStream = GetFontTableStream("cmap");
			if (fontStream == null)
			{
				return true;
			}
			using (fontStream)
			using (var br = new BigEndianBinaryReader(fontStream))
			{
				br.ReadUInt16(); // skip tableVersionNumber

				/*
				The number of encoding tables. An encoding table is an 
				array of codes that represent characters. 
				*/
				int numberOfEncodingTables = br.ReadUInt16();

				/*
				Array of encoding table (sub-table) headers. The tables 
				are arranged in order from most preferred to least 
				preferred, according to Microsoft's guidelines on cmap. 
				*/
				int eoffset_Microsoft_Symbol = 0;
				int eoffset_Microsoft_Unicode = 0;
				int eoffset_Apple_Unicode = 0;

				for (int table = 0; table < numberOfEncodingTables; table++)
				{
					/*
					Platform IDs: 
					0 = Apple 
					1 = Macintosh 
					2 = reserved (do not use) 
					3 = Microsoft 

					predefined: 
					0 = Symbol Font 
					1 = Unicode Font 

					Encoding IDs 
					Platform 0 - Apple 
					Encoding Description Notes 
					0 UniCode version 1.1 semantics --  
					1 subset of ISO/IEC 10646 --  
					2 Not recommended semantics, non-conformant to Unicode Ver. 1.0
					3 Unicode 2.0 8/15bit and 32bit semantics --  
					4 Unicode 2.0 32bit semantics --  
					If the Unicode platform (platform ID = 0) is used, then 
					the initial Unicode platform-specific encoding (platform 
					ID = 0 and encoding ID = 0) is supported. Encoding IDs 
					1, 2, 3, and 4 may all be used to indicate further 
					refinements within the Unicode platform, but different 
					implementations may support one or more of these 
					encoding IDs. Using a different platform is for doing 
					special encoding or mixing encoding forms. 

					Platform 2 - reserved 

					Platform 3 - Microsoft 
					Encoding Description Notes 
					0 Symbol --  
					1 UGL--Unicode--ISO 10646 the mapping should follow the 
					UNICODE standard 
					2 ShiftJIS the mapping should be ShiftJIS, as described in 
					JIS X 0208-1990 & JIS X 0212-1990. Strongly 
					recommend using UGL (3,1) instead 
					3 Big5 the mapping should be Big5, as described in 
					Microsoft Open Type Specification 
					4 PRC the mapping should be People’s Republic of 
					China (PRC) GB 2312-80. Strong recommend to 
					use UGL (3,1) instead 
					5 Wansung the mapping should be Korean Wansung KS C 
					5601-1992. Strongly recommend to use UGL 
					(3,1) instead 
					6 Johab the mapping should be Korean Johab KS C 
					5601-1992. Strongly recommend to use UGL 
					(3,1) instead 
					Platform 4 - Custom 
					*/

					Int16 platformID = br.ReadInt16();
					Int16 encodingID = br.ReadInt16();
					Int32 offset = br.ReadInt32();

					if (platformID == 3 && encodingID == 0)
					{
						_isFontSpecific = true;
						eoffset_Microsoft_Symbol = offset;
					}
					else if (platformID == 3 && encodingID == 1)
					{
						eoffset_Microsoft_Unicode = offset;
					}
					if (platformID == 1 && encodingID == 0)
					{
						eoffset_Apple_Unicode = offset;
					}
				}

				if (eoffset_Microsoft_Unicode > 0)
				{
					br.BaseStream.Position = eoffset_Microsoft_Unicode;
					UInt16 sub_format = br.ReadUInt16();

					switch (sub_format)
					{
						case 0:// Apple standard character to glyph index mapping 
							// The (3,1) Unicode subtable is stored in _cmap_1_0. A (3,0) symbol
							// subtable read next replaces it.
							_cmap_1_0 = ReadAppleFormat(br);
							break;
						case 6: // Trimmed table mapping
							_cmap_1_0 = ReadFormat(br);
							break;
						case 4: // http://developer.apple.com/fonts/TestTools/MapFormat4.html
							_cmap_1_0 = ReadMicrosoftFormat(br);
							break;
					}
				}
				if (eoffset_Microsoft_Symbol > 0)
				{
					br.BaseStream.Position = eoffset_Microsoft_Symbol;
					UInt16 sub_format = br.ReadUInt16();
					if (sub_format == 4)
					{
						_cmap_1_0 = ReadMicrosoftFormat(br);
					}
				}
				if (eoffset_Apple_Unicode > 0)
				{
					br.BaseStream.Position = eoffset_Apple_Unicode;
					UInt16 sub_format = br.ReadUInt16();
					// A format 0 table from platform 1 is only taken for symbol fonts or when no
					// Windows map was read. A format 4 table is always taken.
					if (sub_format == 0 && (_isFontSpecific || _cmap_1_0 == null))
					{
						_cmap_3_1 = ReadAppleFormat(br);
					}
					else if (sub_format == 4)
					{
						_cmap_3_1 = ReadMicrosoftFormat(br);
					}
				}
			}
			return true;
		}

		private UInt16[] FirstCoverage(BinaryReader br)
		{
			UInt16 GlyphCount = br.ReadUInt16();
			UInt16[] GlyphArray = new UInt16[GlyphCount];
			for (int i = 0; i < GlyphCount; i++)
			{
				GlyphArray[i] = br.ReadUInt16();
			}
			return GlyphArray;
		}

		private UInt16[][] SecondCoverage(BinaryReader br)
		{
			var list = new List<UInt16[]>(); // StartGlyphID, EndGlyphID, StartCoverageIndex
			UInt16 RangeCount = br.ReadUInt16();
			for (int i = 0; i < RangeCount; i++)
			{
				UInt16 StartGlyphID = br.ReadUInt16();
				UInt16 EndGlyphID = br.ReadUInt16();
				UInt16 StartCoverageIndex = br.ReadUInt16();
				if (StartGlyphID > EndGlyphID || EndGlyphID - StartGlyphID + StartCoverageIndex > UInt16.MaxValue)
				{
					break;
				}
				list.Add(new UInt16[] { StartGlyphID, EndGlyphID, StartCoverageIndex });
			}
			return list.ToArray();
		}

		private object GetCoverage(int offset, BinaryReader br)
		{
			long save_pos = br.BaseStream.Position;
			br.BaseStream.Position = offset;
			object coverage;
			try
			{
				UInt16 CoverageFormat = br.ReadUInt16();
				switch (CoverageFormat)
				{
					case 1:
						coverage = FirstCoverage(br);
						break;
					case 2:
						coverage = SecondCoverage(br);
						break;
					default: // else
						coverage = null;
						break;
				}
			}
			finally
			{
				br.BaseStream.Position = save_pos;
			}
			return coverage;
		}

		private void ReadSingleSubstitution(int offset, BinaryReader br)
		{
			long save_pos = br.BaseStream.Position;
			br.BaseStream.Position = offset;
			try
			{
				UInt16 SubstFormat = br.ReadUInt16();
				UInt16 CoverageOffset = br.ReadUInt16();

				// The coverage is read first. GetCoverage restores the stream position, so the
				// glyph count is read right after CoverageOffset.
				object coverage = GetCoverage(offset + CoverageOffset, br);

				switch (SubstFormat)
				{
					// Format 1 (delta) subtables add nothing to _vmap.
					case 1:
						break;
					case 2:
						var substitute = new List<UInt16>();
						UInt16 GlyphCount = br.ReadUInt16();
						for (int i = 0; i < GlyphCount; i++)
						{
							substitute.Add(br.ReadUInt16());
						}
						var first_coverage = coverage as UInt16[];
						// Only list-style (format 1) coverage is paired with substitutes, and only
						// when both lengths match. Range coverage is skipped.
						if (first_coverage == null || first_coverage.Length != substitute.Count)
						{
							break;
						}
						if (_vmap == null)
						{
							_vmap = new Dictionary<UInt16, UInt16>();
						}
						for (int i = 0; i < substitute.Count; i++)
						{
							UInt16 glyph = first_coverage[i];
							// A later lookup overwrites an earlier substitute for the same glyph.
							_vmap[glyph] = substitute[i];
						}
						break;
				}
			}
			finally
			{
				br.BaseStream.Position = save_pos;
			}
		}

		private void ReadLookup(int offsetLookup, BinaryReader br)
		{
			long save_pos = br.BaseStream.Position;
			br.BaseStream.Position = offsetLookup;
			try
			{
				UInt16 LookupType = br.ReadUInt16();
				br.ReadUInt16(); // LookupFlag
				UInt16 SubtableCount = br.ReadUInt16();
				bool isExtensionPos = LookupType == 7;

				for (int i = 0; i < SubtableCount; i++)
				{
					UInt16 SubtableOffset = br.ReadUInt16();
					int subtable = offsetLookup + SubtableOffset;
					// For extension lookups the offset leads to an extension subtable, which holds the
					// real subtable type and the 32-bit offset of the subtable from there.
					if (isExtensionPos)
					{
						long pos = br.BaseStream.Position;
						br.BaseStream.Position = subtable + 2;
						LookupType = br.ReadUInt16(); // ExtensionLookupType
						subtable += br.ReadInt32(); // ExtensionOffset
						br.BaseStream.Position = pos;
					}
					switch (LookupType)
					{
						/*
	1 Simple substitution Lower- and upper-case correspondences
	2 Multiple substitution Decomposition ligatures, small caps
	3 Alternate substitution Old German Fraktur
	4 Ligature substitution Latin text with decorative ligatures
	5 Contextual substitution Obligatory stylistic alternates in Arabic
	6 Chained context substitution Forms that need to anticipate ligatures
	7 Extension substitution Substitution sub-tables in 32-bit offsets
	8 Reverse chained context substitution Increase CJK glyph density
						*/
						case 1:
							ReadSingleSubstitution(subtable, br);
							break;
						default:
							// else skip
							break;
					}
				}
			}
			finally
			{
				br.BaseStream.Position = save_pos;
			}
		}

		private bool ReadGSub()
		{
			Stream fontStream = GetFontTableStream("GSUB");
			if (fontStream == null)
			{
				return true;
			}
			using (fontStream)
			using (var br = new BigEndianBinaryReader(fontStream))
			{
				br.ReadInt32(); // Table version number
				br.ReadUInt16(); // offset to ScriptList
				UInt16 offsetFeatureList = br.ReadUInt16();
				UInt16 offsetLookupList = br.ReadUInt16();
				// Only the lookups of the vertical features give vertical forms.
				var vertLookups = new List<int>();
				br.BaseStream.Position = offsetFeatureList;
				UInt16 FeatureCount = br.ReadUInt16();
				for (int feature = 0; feature < FeatureCount; feature++)
				{
					string tag = Encoding.ASCII.GetString(br.ReadBytes(4));
					UInt16 FeatureOffset = br.ReadUInt16();
					if (tag != "vert" && tag != "vrt2")
						continue;
					long pos = br.BaseStream.Position;
					br.BaseStream.Position = offsetFeatureList + FeatureOffset + 2; // LookupCount, after FeatureParams
					UInt16 LookupIndexCount = br.ReadUInt16();
					for (int i = 0; i < LookupIndexCount; i++)
						vertLookups.Add(br.ReadUInt16());
					br.BaseStream.Position = pos;
				}
				// Offsets are relative to the start of the GSUB table, because the stream holds
				// only that table.
				br.BaseStream.Position = offsetLookupList;
				UInt16 LookupCount = br.ReadUInt16();
				for (int lookup = 0; lookup < LookupCount; lookup++)
				{
					UInt16 Lookup = br.ReadUInt16();
					if (vertLookups.Contains(lookup))
						ReadLookup((int)(offsetLookupList + Lookup), br);
				}
			}
			return true;
		}

		private bool ReadHeaders()
		{
			Stream fontStream = GetFontTableStream("head");
			if (fontStream == null)
			{
				SetInvalid();
				return false;
			}

			using (fontStream)
			using (var br = new BigEndianBinaryReader(fontStream))
			{
				br.BaseStream.Position = 18;
				_unitsPerEm = br.ReadUInt16();
				// Every metric divides by unitsPerEm, so a zero value invalidates the font before
				// any division happens.
				if (_unitsPerEm == 0)
				{
					SetInvalid();
					return false;
				}
				br.BaseStream.Position += 16;

				_xLeftBBox = br.ReadInt16();
				_yTopBBox = br.ReadInt16();
				_xRightBBox = br.ReadInt16();
				_yBottomBBox = br.ReadInt16();
				_style = br.ReadUInt16();

				br.BaseStream.Position = 51;
				_locaShortTable = br.ReadUInt16() == 0;
			}

			fontStream = GetFontTableStream("hhea");
			if (fontStream == null)
			{
				SetInvalid();
				return false;
			}
			using (fontStream)
			using (var br = new BigEndianBinaryReader(fontStream))
			{
				br.BaseStream.Position = 4;
				// Provisional values from hhea. The OS/2 block below replaces ascent, descent and
				// line gap when that table exists.
				_ascent = (UInt16)br.ReadInt16();
				// Descent is kept as a positive magnitude, so Height adds ascent and descent.
				_descent = (UInt16)Math.Abs(br.ReadInt16());
				_lineGap = br.ReadInt16();

				br.BaseStream.Position = 34;
				_numberOfHMetrics = br.ReadUInt16();
			}
			_fsType = 0;
			_familyClass = 0;
			_panose = null;
			fontStream = GetFontTableStream("OS/2");
			if (fontStream != null)
			{
				using (fontStream)
				using (var br = new BigEndianBinaryReader(fontStream))
				{
					_version = br.ReadUInt16();
					_avgCharWidth = br.ReadUInt16();
					_weight = br.ReadUInt16();
					br.BaseStream.Position += 2;
					_fsType = br.ReadUInt16();
					br.BaseStream.Position += 20;
					_familyClass = br.ReadUInt16();
					_panose = br.ReadBytes(10);

					if (_version == 0)
					{
						br.BaseStream.Position += 2 + 4 + 4;
					}
					else
					{
						br.BaseStream.Position += 2 + 4 + 4 + 4 + 8;
					}
					_firstCharIndex = br.ReadUInt16();
					_lastCharIndex = br.ReadUInt16();
					_ascender = br.ReadInt16();
					_descender = br.ReadInt16();
					Int16 line_gap = br.ReadInt16();
					_ascent = br.ReadUInt16();
					_descent = br.ReadUInt16();
					// Line gap is recomputed from the OS/2 values, clamped at 0. Example:
					// unitsPerEm 2048, typo gap 67, win ascent 1854, win descent 434: 67 - 2288 +
					// 2048 = -173, so 0.
					_lineGap = (Int16)Math.Max(0, line_gap - _ascent - _descent + _unitsPerEm);

					if (_version > 1)
					{
						br.BaseStream.Position += 4 + 4; // ulCodePageRange1, ulCodePageRange2
						_sxHeight = br.ReadInt16();
						_sCapHeight = br.ReadInt16();
					}
					else
					{
						_sCapHeight = (Int16)(_unitsPerEm * 0.7);
						_sxHeight = (Int16)(_sCapHeight / 2);
					}
				}
			}
			_italicAngle = 0;
			_isFixedPitch = false;
			fontStream = GetFontTableStream("post");
			if (fontStream != null)
			{
				using (fontStream)
				using (var br = new BigEndianBinaryReader(fontStream))
				{
					br.BaseStream.Position = 4;
					Int16 intPart = br.ReadInt16();
					UInt16 floatPart = br.ReadUInt16();
					_italicAngle = intPart + (Single)floatPart / (1 << 16);
					br.BaseStream.Position += 2 + 2; // underlinePosition, underlineThickness
					_isFixedPitch = br.ReadInt32() != 0;
				}
			}
			return true;
		}

		private struct FontNameInfo
		{
			internal readonly int Platform;
			internal readonly int Encoding;
			internal readonly int Language;
			internal readonly string Name;
			internal FontNameInfo(int platform, int encoding, int language, string name)
			{
				Platform = platform;
				Encoding = encoding;
				Language = language;
				Name = name;
			}

			internal bool IsEmpty
			{
				get { return String.IsNullOrEmpty(Name); }
			}
		}

		private bool ReadFontNames()
		{
			Stream fontStream = GetFontTableStream("name");
			if (fontStream == null)
			{
				SetInvalid();
				return false;
			}

			/*
			6 fullFontName PostScript Name 1.0 Name Name. No spaces allowed in Windows,
			hyphen must be used.To stay consistent with 1.0 Postcript name, an abridged version 
			could be composed of adding 1 & 2. E.g., Arial-BoldMT
			4 fullName Apple, Microsoft, OS/2 Font Compatible Name. The name that is presented to end use
			1 FamilyName Apple, Microsoft, OS/2 Font Compatible Description Bold and Italic are not allowed. Apple
			requests this be maintained to 32 characters. E.g., Arial 


			Platform ID Encoding ID Language ID Name ID 
			3 0|1|10 any|1033|0x0819 6 

			The encoding can be Microsoft Symbol, Unicode BMP, or Unicode full. Reserved codes are no good. 
			The language should be en-US, which is compatible with all British English spellings. (0x0809 is en-UK). 

			Platform ID Encoding ID Language ID Name ID 
			1 0 0 6 
			Like Compatible Name, be preserved to 32 characters. 
			*/
			var fontNameInfo4 = new List<FontNameInfo>(); // full name
			var fontNameInfo1 = new List<FontNameInfo>(); // family name
			var fontNameInfo6 = new List<FontNameInfo>(); // postscript (base) font name (fullFontName)
			using (fontStream)
			using (var br = new BigEndianBinaryReader(fontStream))
			{
				br.BaseStream.Position = 2; // skip format selector

				int nameRecordCount = br.ReadUInt16();
				int offsetOfStringStorage = br.ReadUInt16();

				for (int i = 0; i < nameRecordCount; i++)
				{
					/*
					Platform IDs: 
					0 = Apple
					1 = Macintosh 
					2 = reserved (do not use) 
					3 = Microsoft 
					Encoding IDs 
					Platform 0 - Apple 
					Encoding Description Notes 
					0 UniCode version 1.1 semantics -- predefined for all platforms
					1 subset of ISO/IEC 10646 -- predefined for all platforms
					2 Not recommended semantics -- non-conformant to Unicode Ver. 1.0
					3 Unicode 2.0 8/15bit and 32bit semantics -- predefined for all platforms
					4 Unicode 2.0 32bit semantics -- predefined for all platforms
					Platform 1 - Macintosh 
					Encoding Description Notes 
					0 Roman -- predefined for Mac platform 
					1 Japanese -- predefined for Mac platform 
					... ... ... 
					33 Arabic -- predefined for Mac platform 
					34 Hebrew -- predefined for Mac platform 
					35 Greek -- predefined for Mac platform 
					... ... ... 
					Platform 2 - reserved 
					Platform 3 - Microsoft 
					0 Symbol use 3.0 format
					predefined 
					1 UGL--Unicode--ISO 10646 predefined UNICODE standard
					2 ShiftJIS predefined 
					3 Big5 predefined
					4 PRC predefined 
					5 Reserved predefined 
					6 Wansung predefined 
					7 Johab predefined
					8-9 Reserved predefined 
					10 UCS-4 predefined 
					 */

					int platform = br.ReadUInt16();
					int encoding = br.ReadUInt16();
					int language = br.ReadUInt16();
					int nameid = br.ReadUInt16();
					int length = br.ReadUInt16();
					int offset = br.ReadUInt16();
					string name;

					if (nameid != 1 && nameid != 4 && nameid != 6)
					{
						continue; // Skip "nameid" value 
					}
					long saveOffset = br.BaseStream.Position;
					br.BaseStream.Position = offsetOfStringStorage + offset;
					byte[] buffer = br.ReadBytes(length);

					// Platforms 0 and 3 store names as big-endian UTF-16.
					if (platform == 0 || platform == 3 || (platform == 2 && encoding == 1))
					{ // Unicode
						name = Encoding.BigEndianUnicode.GetString(buffer, 0, buffer.Length);
					}
					else if (platform == 1)
					{
						name = GetDefaultString(buffer);
					}
					else
					{
						try
						{
							name = GetEncodingString(language, buffer); // internal code
						}
						catch (Exception)
						{
							name = GetDefaultString(buffer);
						}
					}
					// Only the text before the first line break is kept.
					name = name.Trim(' ', '\0').Split('\r', '\n')[0]; // remove trailing spaces and line breaks

					switch (nameid)
					{
						case 1:
							fontNameInfo1.Add(new FontNameInfo(platform, encoding, language, name));
							break;
						case 4:
							fontNameInfo4.Add(new FontNameInfo(platform, encoding, language, name));
							break;
						case 6:
							fontNameInfo6.Add(new FontNameInfo(platform, encoding, language, name));
							break;
					}
					br.BaseStream.Position = saveOffset;
				}
			}
			// Name preference: Windows en-US (0x0409), then Macintosh Roman language 0, then
			// Windows in any language.
			Predicate<FontNameInfo> match_3_1 = (fni) => { return fni.Platform == 3 && (fni.Encoding == 1 || fni.Encoding == 0) && fni.Language == 0x0409; };
			Predicate<FontNameInfo> match_1_0 = (fni) => { return fni.Platform == 1 && fni.Encoding == 0 && fni.Language == 0; };
			Predicate<FontNameInfo> match_0_any = (fni) => { return fni.Platform == 3 && (fni.Encoding == 1 || fni.Encoding == 0); };
			FontNameInfo fontName4 = fontNameInfo4.Find(match_3_1);
			if (fontName4.IsEmpty) fontName4 = fontNameInfo4.Find(match_1_0);
			if (fontName4.IsEmpty) fontName4 = fontNameInfo4.Find(match_0_any);

			// A font with no full name or no family name is invalid. The PostScript name below is
			// optional.
			if (!fontName4.IsEmpty)
			{
				_fontFileName = fontName4.Name;
			}
			else
			{
				SetInvalid();
				return false;
			}

			FontNameInfo fontName1 = fontNameInfo1.Find(match_3_1);
			if (fontName1.IsEmpty) fontName1 = fontNameInfo1.Find(match_1_0);
			if (fontName1.IsEmpty) fontName1 = fontNameInfo1.Find(match_0_any);
			if (!fontName1.IsEmpty)
			{
				_fontFamilyName = fontName1.Name;
			}
			else
			{
				SetInvalid();
				return false;
			}

			FontNameInfo fontName6 = fontNameInfo6.Find(match_3_1);
			if (fontName6.IsEmpty) fontName6 = fontNameInfo6.Find(match_1_0);
			if (fontName6.IsEmpty) fontName6 = fontNameInfo6.Find(match_0_any);
			if (!fontName6.IsEmpty)
			{
				_baseFont2Name = fontName6.Name;
			}

			return true;
		}

		private bool CheckLoca()
		{
			Stream fontStream = GetFontTableStream("loca");
			if (fontStream == null)
			{
				SetInvalid();
				return false;
			}
			fontStream.Dispose();
			return true;
		}

		private bool CheckGlyf()
		{
			Stream fontStream = GetFontTableStream("glyf");
			if (fontStream == null)
			{
				SetInvalid();
				return false;
			}
			fontStream.Dispose();
			return true;
		}

		/// <summary>
		/// Packs the tag with its first character in the low byte. Example: "ab" gives 0x6261.
		/// </summary>
		protected static int GetTableCode(string tableName)
		{
			int tableCode = 0;
			for (int i = tableName.Length - 1; i >= 0; i--)
			{
				tableCode <<= 8;
				tableCode += tableName[i];
			}
			return tableCode;
		}

		protected virtual void Init()
		{
			// Headers go first because ReadCMap, through ReadGlyphWidths, needs _unitsPerEm and
			// _numberOfHMetrics. The first failing step stops the chain, and SetInvalid leaves
			// both maps null, so IsInvalid is true.
			if (!ReadHeaders()) return;
			if (!ReadFontNames()) return;
			if (!ReadCMap()) return;
			if (!ReadGSub()) return;
			if (!CheckLoca()) return;
			CheckGlyf();
		}

		#endregion

		#region Public members

		public virtual Stream GetFontTableStream(string name) { throw new NotSupportedException(); }

		/// <summary>
		/// Non-symbol fonts try _cmap_3_1 first. For symbol fonts the codes 0x00-0xFF are also
		/// tried in the 0xF000 range, e.g. 0x41 becomes 0xF041.
		/// </summary>
		public bool IsCharSupported(char ch)
		{
			if (!_isFontSpecific || _cmap_1_0 == null)
			{
				if (_cmap_3_1 != null)
				{
					if (_cmap_3_1.ContainsKey(ch)) return true;
				}
			}
			if (_cmap_1_0 != null)
			{
				if (_cmap_1_0.ContainsKey(ch)) return true;
				if (_isFontSpecific && ch <= 0xFF)
				{
					ushort cx = (ushort)(ch | 0xF000);
					if (_cmap_1_0.ContainsKey(cx)) return true;
				}
			}
			return false;
		}

		public int GetPanoseIndex(FontSubSet fss)
		{
			// Returns -1 when fonts cannot be compared: an invalid font, a pitch or PANOSE length
			// mismatch, or a different first PANOSE byte. Otherwise it returns the summed
			// difference of the remaining bytes.
			if (IsInvalid || fss.IsInvalid || IsFixedPitch != fss.IsFixedPitch)
			{
				return -1;
			}
			if (_panose == null || fss._panose == null || _panose.Length == 0 || _panose.Length != fss._panose.Length)
				return -1;
			if (_panose[0] != fss._panose[0])
				return -1;
			int diff = 0;
			for (int i = 1; i < _panose.Length; i++)
				diff += Math.Abs(_panose[i] - fss._panose[i]);
			return diff;
		}

		public int GetGlyphWidth(int glyph)
		{
			if (_glyphWidths == null || _glyphWidths.Length == 0 || glyph < 0) return 0;
			// Glyphs past the stored metrics use the last width, the same rule hmtx uses for
			// trailing glyphs.
			if (glyph >= _glyphWidths.Length) glyph = _glyphWidths.Length - 1;
			return _glyphWidths[glyph];
		}

		public GlyphMetrics GetMetrics(char ch, bool vertical)
		{
			UInt16 glyph;
			GlyphMetrics gm = GlyphMetrics.Empty;
			// Lookup order matches IsCharSupported, so a character reported as supported gets its
			// metrics from the same map.
			if (!_isFontSpecific || _cmap_1_0 == null)
			{
				if (_cmap_3_1 != null)
				{
					if (_cmap_3_1.TryGetValue(ch, out glyph))
					{
						gm = new GlyphMetrics { Char = ch, Index = (char)glyph, Width = GetGlyphWidth(glyph) };
					}
				}
			}
			if (gm.IsEmpty && _cmap_1_0 != null)
			{
				if (_cmap_1_0.TryGetValue(ch, out glyph))
				{
					gm = new GlyphMetrics { Char = ch, Index = (char)glyph, Width = GetGlyphWidth(glyph) };
				}
				else if (_isFontSpecific && ch <= 0xFF)
				{
					ushort cx = (ushort)(ch | 0xF000);
					if (_cmap_1_0.TryGetValue(cx, out glyph))
					{
						gm = new GlyphMetrics { Char = ch, Index = (char)glyph, Width = GetGlyphWidth(glyph) };
					}
				}
			}

			// The vertical form replaces only the glyph index. Width stays that of the horizontal
			// glyph.
			if (vertical && !gm.IsEmpty)
			{
				UInt16 vglyph;
				if (_vmap != null && _vmap.TryGetValue((ushort)gm.Index, out vglyph))
				{
					gm.Index = (char)vglyph;
				}
			}
			return gm;
		}

		/// <summary>
		/// Measures a line of text in units of which <paramref name="unitsPerEm"/> make the font's size: the sum of
		/// the glyphs' advances (a character the font lacks counts as half an em) by the font's height; a vertical
		/// line is an em wide and an em per character high. The word library measures its runs with it.
		/// </summary>
		public void MeasureText(string text, bool vertical, out int width, out int height, int unitsPerEm)
		{
			text = text ?? string.Empty;
			if (vertical)
			{
				width = unitsPerEm;
				height = text.Length * unitsPerEm;
				return;
			}
			long sum = 0;
			foreach (char ch in text)
			{
				GlyphMetrics gm = GetMetrics(ch, false);
				sum += gm.IsEmpty ? 500 : gm.Width;
			}
			width = (int)(sum * unitsPerEm / 1000);
			height = Height * unitsPerEm / 1000;
		}

		public int GetCountMetrics(string text)
		{
			int count = 0;
			for (int i = 0; i < text.Length; i++)
			{
				// Whitespace counts as covered even when the font does not map it.
				if (Char.IsWhiteSpace(text, i) || IsCharSupported(text[i]))
				{
					count++;
				}
			}
			return count;
		}
		public bool IsSupportAllSymbols(string text)
		{
			// app should draw white space
			for (int i = 0; i < text.Length; i++)
			{
				// Control characters are skipped. Whitespace that is not a control character must
				// still be mapped.
				if (Char.IsControl(text[i]))
				{
					continue;
				}
				if (!IsCharSupported(text[i]))
				{
					return false;
				}
			}
			return true;
		}
		public char GetCharForGlyph(int glyphIndex)
		{
			// The reverse lookup scans the chosen map linearly. When embedding or subsetting is
			// not allowed, or no key maps to the glyph, the glyph index itself is returned as a
			// char.
			if (CanEmbed && CanSubset)
			{
				Dictionary<UInt16, UInt16> _cmap = null;
				if (!IsFontSpecific || _cmap_1_0 == null)
				{
					if (_cmap_3_1 != null)
					{
						_cmap = _cmap_3_1;
					}
				}
				if (_cmap == null && _cmap_1_0 != null)
				{
					_cmap = _cmap_1_0;
				}

				if (_cmap != null)
				{
					foreach (UInt16 key in _cmap.Keys)
					{
						UInt16 glyph = _cmap[key];
						if (glyph == glyphIndex)
						{
							return (char)key;
						}
					}
				}
			}
			return (char)glyphIndex;
		}

		public void GetFontDifference(string text, FontSubSet fss, out int panoseIndex, out int supportedGlyphCount)
		{
			// -1 marks "no usable comparison". supportedGlyphCount is 0 in that case.
			if (IsInvalid || fss.IsInvalid || String.IsNullOrEmpty(text) || IsFixedPitch != fss.IsFixedPitch)
			{
				panoseIndex = -1;
				supportedGlyphCount = 0;
				return;
			}

			// app should hide TAB & draw white space 
			supportedGlyphCount = fss.GetCountMetrics(text);
			if (supportedGlyphCount <= 0)
			{
				panoseIndex = -1;
				return;
			}
			panoseIndex = GetDiffPanoseIndex(fss);
			if (FontSubSetArabic.IsRightToLeft(text))
			{
				// For right-to-left text the candidate's family class is added as a further
				// penalty.
				panoseIndex += fss._familyClass;
			}
			// Unsupported characters add a penalty up to 0x4000, scaled by their share of the
			// text. Example: 10 characters with 7 supported: 3 * 16384 / 10 = 4915.
			panoseIndex += (text.Length - supportedGlyphCount) * 0x4000 / text.Length;
		}

		public FontSubSet GetAlternativeFont(string text, IEnumerable<FontSubSet> substitutions)
		{
			if (IsInvalid)
			{
				return null;
			}
			if (String.IsNullOrEmpty(text))
			{
				return null;
			}

			// app should hide TAB & draw white space 
			bool rtl = FontSubSetArabic.IsRightToLeft(text);
			int bestPanoseDistance = Int32.MaxValue;
			FontSubSet fssRequired = null;
			foreach (var fss in substitutions)
			{
				int supportedGlyphCount = fss.GetCountMetrics(text);
				if (supportedGlyphCount <= 0)
				{
					continue;
				}
				// The first candidate with any coverage is taken whatever its pitch. After that,
				// only candidates with the same pitch as this font compete.
				if (fssRequired == null || IsFixedPitch == fss.IsFixedPitch)
				{
					int distance = GetDiffPanoseIndex(fss);
					if (rtl)
					{
						distance += fss._familyClass;
					}

					distance += (text.Length - supportedGlyphCount) * 0x4000 / text.Length;
					if (distance < bestPanoseDistance)
					{
						bestPanoseDistance = distance;
						fssRequired = fss;
						// A distance of 0 cannot be beaten, so the search stops.
						if (bestPanoseDistance == 0) break;
					}
				}
			}
			return fssRequired;
		}

		public int GetDiffPanoseIndex(FontSubSet fss)
		{
			int panoseIndex = 0;
			if (_panose != null && fss._panose != null && _panose.Length >= fss._panose.Length)
			{
				for (int i = 0; i < _panose.Length; i++)
				{
					if (i == 0)
					{
						// A difference in the first PANOSE byte weighs 256 times as much as any
						// other byte.
						panoseIndex += Math.Abs(_panose[i] - fss._panose[i]) * 0x100;
					}
					else
					{
						panoseIndex += Math.Abs(_panose[i] - fss._panose[i]);
					}
				}
			}
			return panoseIndex;
		}

		#endregion

		#region Font Properties

		public string FontName
		{
			get { return _fontKey.Name; }
		}
		public byte FontStyle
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
		public string FontFileName { get { return _fontFileName; } }
		public string FontFamilyName { get { return _fontFamilyName; } }
		public string BaseFont2Name
		{
			get
			{
				return _baseFont2Name;
			}
		}
		public int FamilyClass { get { return _familyClass; } }
		public bool CoreFontBold
		{
			get
			{
				return (_style & 1) != 0;
			}
		}
		public bool CoreFontItalic
		{
			get
			{
				return (_style & 2) != 0;
			}
		}
		public bool CanEmbed
		{
			get
			{
				// fsType 2 is restricted-license embedding, and bit 0x200 allows bitmap embedding
				// only. Either one blocks embedding.
				return _fsType != 2 && (_fsType & 0x200) == 0;
			}
		}
		public bool MustRestrict
		{
			get
			{
				// Bit 0x4 is preview-and-print embedding.
				return (_fsType & 0x4) != 0;
			}
		}
		public bool MustObfuscate
		{
			get
			{
				return (_fsType & 0x30C) != 0;
			}
		}
		public bool CanSubset
		{
			get
			{
				// Bit 0x100 forbids subsetting.
				return (_fsType & 0x100) == 0;
			}
		}
		/// <summary>
		/// A font counts as valid once either character map was read.
		/// </summary>
		public bool IsInvalid { get { return _cmap_1_0 == null && _cmap_3_1 == null; } }
		internal bool IsFixedPitch { get { return _isFixedPitch; } }
		internal bool IsSansSerif { get { return _panose != null && _panose.Length > 0 && _panose[1] == 11; } }
		public bool IsFontSpecific { get { return _isFontSpecific; } }
		public bool LocaShortTable { get { return _locaShortTable; } }
		public int NumberOfMetrics { get { return _numberOfHMetrics; } }
		public byte[] Panose { get { return _panose; } }
		public Single ItalicAngle { get { return _italicAngle; } }
		public int FirstChar { get { return _firstCharIndex; } }
		public int LastChar { get { return _lastCharIndex; } }
		public int Ascent
		{
			get
			{
				// Metrics are scaled to 1000 units per em and rounded. Example: 1854 at 2048 gives
				// 905.
				return (int)Math.Round(_ascent * 1000.0 / _unitsPerEm);
			}
		}
		public int Descent
		{
			get
			{
				return (int)Math.Round(_descent * 1000.0 / _unitsPerEm);
			}
		}
		public int Height { get { return Ascent + Descent; } }
		public int ExternalLeading
		{
			get
			{
				return (int)Math.Round(_lineGap * 1000.0 / _unitsPerEm);
			}
		}
		public int InternalLeading
		{
			get
			{
				// The part of ascent plus descent above one em. Example: 1854 + 434 - 2048 = 240
				// at 2048 gives 117.
				return (int)Math.Round((_ascent + _descent - _unitsPerEm) * 1000.0 / _unitsPerEm);
			}
		}
		internal int AveCharWidth { get { return (int)Math.Round(_avgCharWidth * 1000.0 / _unitsPerEm); } }
		internal int CapHeight
		{
			get
			{
				return (int)Math.Round(_sCapHeight * 1000.0 / _unitsPerEm);
			}
		}
		internal int XHeight
		{
			get
			{
				return (int)Math.Round(_sxHeight * 1000.0 / _unitsPerEm);
			}
		}
		internal int LeftBBox
		{
			get
			{
				return (int)Math.Round(_xLeftBBox * 1000.0 / _unitsPerEm);
			}
		}
		internal int TopBBox
		{
			get
			{
				return (int)Math.Round(_yBottomBBox * 1000.0 / _unitsPerEm);
			}
		}
		internal int RightBBox
		{
			get
			{
				return (int)Math.Round(_xRightBBox * 1000.0 / _unitsPerEm);
			}
		}
		internal int BottomBBox
		{
			get
			{
				return (int)Math.Round(_yTopBBox * 1000.0 / _unitsPerEm);
			}
		}

		#endregion

		public static FontSubSet GetFontSubSet(FontKey fk)
		{
			// One lock on the type guards both creating the cache and reading from it. Returns
			// null when the key is absent.
			lock (typeof(FontSubSet))
			{
				if (s_FontCache == null)
				{
					s_FontCache = new Dictionary<FontKey, FontSubSet>();
				}
				FontSubSet fss;
				return s_FontCache.TryGetValue(fk, out fss) ? fss : null;
			}
		}

		public static FontSubSet GetFontSubSet(string fontName, bool bold, bool italic)
		{
			return GetFontSubSet(new FontKey(fontName, bold, italic));
		}

		public static void SetFontSubSet(FontSubSet fss)
		{
			SetFontSubSet(fss._fontKey, fss);
		}

		public static void SetFontSubSet(FontKey fk, FontSubSet fss)
		{
			lock (typeof(FontSubSet))
			{
				if (s_FontCache == null)
				{
					s_FontCache = new Dictionary<FontKey, FontSubSet>();
				}
				// The first entry stored for a key is kept, and later ones are ignored.
				if (!s_FontCache.ContainsKey(fk))
				{
					s_FontCache.Add(fk, fss);
				}
			}
		}

		/// <summary>
		/// Index layout: 0-3 fixed pitch, 4-7 sans serif (the default), 8-11 serif, 12 symbol, 13
		/// dingbats. Symbol and dingbat names win over the pitch and serif tests.
		/// </summary>
		internal static int GetBuiltInIndex(string fontName, bool bold, bool italic, bool sansSerif, bool fixedPitch, bool symbol)
		{
			string family = fontName.ToLower();
			if (family.Contains("symbol") || symbol)
			{
				return 12;
			}
			if (family.Contains("ding"))
			{
				return 13;
			}
			if (family.Contains("courier") ||
				 family.Contains("lucida") ||
				 family.Contains("system") ||
				 family.Contains("fixed") ||
				 fixedPitch)
			{
				return GetOffset(bold, italic);
			}
			if (!sansSerif && (
				 family.Contains("times") ||
				 family.Contains("roman") ||
				 family.Contains("cambria") ||
				 family.Contains("georgia")))
			{
				return 8 + GetOffset(bold, italic);
			}
			return 4 + GetOffset(bold, italic);
		}

		/// <summary>
		/// 0 regular, 1 bold, 2 italic, 3 bold italic.
		/// </summary>
		private static int GetOffset(bool bold, bool italic)
		{
			if (bold && italic)
			{
				return 3;
			}
			if (bold)
			{
				return 1;
			}
			if (italic)
			{
				return 2;
			}
			return 0;
		}

		internal static byte[] GetDefaultBytes(string text)
		{
			byte[] bytes = new byte[text.Length];
			for (int i = 0; i < text.Length; i++)
			{
				ushort ch = text[i];
				// Characters above 0xFF become single-byte look-alikes where listed, otherwise a
				// space, so every output byte is a valid one-byte code.
				if (ch > 0xFF)
				{
					switch (ch)
					{
						case 0x2018:
						case 0x201B: ch = 0x60; break; // ' -> `
						case 0x2019:
						case 0x2032: ch = 0x27; break; // ' -> '
						case 0x201A: ch = 0x2C; break; // ' -> ,
						case 0x201C:
						case 0x201D:
						case 0x201F:
						case 0x2033: ch = 0x22; break; // " -> "
						case 0x2039: ch = 0x3C; break; // 
						case 0x203A: ch = 0x3E; break; // 
						case 0x2044: ch = 0x2F; break; //
						default: ch = '\x20'; break;
					}
				}
				bytes[i] = (byte)ch;
			}
			return bytes;
		}

		internal static string GetDefaultString(byte[] buffer)
		{
			return FontSubSet.GetEncodingString(0, buffer);
		}

		internal static string GetEncodingString(int langId, byte[] buffer)
		{
			var sb = new StringBuilder();
			if (langId == 1251)
			{
				for (int j = 0; j < buffer.Length; j++)
				{
					ushort symboll = buffer[j];
					if (symboll > 0x7F && symboll < 0xF0)
					{
						// For language 1251, bytes 0x80-0xEF are shifted up by 912. Example: 0xC0
						// becomes 0x450. Other bytes map one to one.
						symboll += 912;
					}
					sb.Append((char)symboll);
				}
			}
			else
			{
				for (int j = 0; j < buffer.Length; j++)
				{
					sb.Append((char)buffer[j]);
				}
			}
			return sb.ToString();
		}

		internal class BigEndianBinaryReader : BinaryReader
		{
			private bool _leaveOpen;
			private Encoding _encoding = Encoding.UTF8;

			internal BigEndianBinaryReader(Stream stream)
			: base(stream)
			{ }

			internal BigEndianBinaryReader(Stream stream, bool leaveOpen)
			: this(stream, Encoding.UTF8, leaveOpen)
			{
			}

			internal BigEndianBinaryReader(Stream stream, Encoding encoding)
			: this(stream, encoding, false)
			{
			}

			internal BigEndianBinaryReader(Stream stream, Encoding encoding, bool leaveOpen)
			: base(stream, encoding)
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
				// With leaveOpen the base reader is never disposed, so the stream stays open.
				if (!_leaveOpen)
				{
					base.Dispose(disposing);
				}
			}
			public override Int16 ReadInt16()
			{
				// Reads are big-endian, the byte order of font tables: the high byte comes first.
				return (Int16)((ReadByte() << 8) + ReadByte());
			}

			public override Int32 ReadInt32()
			{
				return (ReadByte() << 24) + (ReadByte() << 16) + (ReadByte() << 8) + ReadByte();
			}

			public override Int64 ReadInt64()
			{
				// The high 32 bits are read first, then the low 32 bits.
				return ((Int64)ReadUInt32() << 32) + (UInt32)ReadUInt32();
			}

			public override UInt16 ReadUInt16()
			{
				return (UInt16)((ReadByte() << 8) + ReadByte());
			}

			public override UInt32 ReadUInt32()
			{
				return ((UInt32)ReadByte() << 24) + ((UInt32)ReadByte() << 16) + ((UInt32)ReadByte() << 8) + ReadByte();
			}

			public override UInt64 ReadUInt64()
			{
				return ((UInt64)ReadUInt32() << 32) + (UInt32)ReadUInt32();
			}

			public override Char ReadChar()
			{
				return (Char)((ReadByte() << 8) + ReadByte());
			}

			public override Char[] ReadChars(int count)
			{
				Char[] value = new Char[count];
				for (int i = 0; i < count; i++)
				{
					value[i] = ReadChar();
				}
				return value;
			}

			public override Single ReadSingle()
			{
				return BitConverter.ToSingle(BitConverter.GetBytes(ReadUInt32()), 0);
			}

			public override Double ReadDouble()
			{
				return BitConverter.Int64BitsToDouble(ReadInt64());
			}
		}

		internal class BigEndianBinaryWriter : BinaryWriter
		{
			private Encoding _encoding = Encoding.UTF8;

			internal BigEndianBinaryWriter(Stream stream)
			: base(stream)
			{
			}

			internal BigEndianBinaryWriter(Stream stream, Encoding encoding)
			: base(stream, encoding)
			{
				_encoding = encoding;
			}

			internal Encoding Encoding
			{
				get { return _encoding; }
				set { _encoding = value; }
			}

			public override void Write(Int16 value)
			{
				base.Write((byte)(value >> 8));
				base.Write((byte)(value & 255));
			}

			public override void Write(Int32 value)
			{
				// Writes the high half first, matching the big-endian reader.
				Write((Int16)(value >> 16));
				Write((Int16)(value & 0xFFFF));
			}

			public override void Write(Int64 value)
			{
				Write((Int32)(value >> 32));
				Write((Int32)(value & 0xFFFFFFFF));
			}

			public override void Write(String value)
			{
				Write(value.ToCharArray());
			}

		}
	}
}
