/*
 * Turns the bytes in h into Data Matrix ECC200 codewords in nv, appends Reed-Solomon check
 * codewords, lays their bits out on a module grid and draws that grid region by region with finder
 * borders. AllocateBuffer drives the encoding. It picks a symbol size, writes any macro or
 * structured-append header, and splits the input into mode segments: one fixed mode sized by
 * FindMaxLength, or an Auto plan from PlanSegments and ChooseMode. It then writes each segment
 * with its mode encoder, pads, and calls AddErrorCorrection. PostProcessSymbol then fills modules
 * through PlaceModules, and ApplyMargins, CalculateSize and DrawBars turn that grid into
 * rectangles. The symbol field and nv are set during AllocateBuffer and read by every later step,
 * so AllocateBuffer has to run before placement and drawing.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

internal class DataMatrixEncoder : DataMatrixEncoderBase
{
	/// <summary>
	/// Static helpers that map one input byte to its C40, Text, X12 or EDIFACT value and to the
	/// shift set it needs; none of them reads instance state.
	/// </summary>
	private static class CodewordEncoder
	{
		public const byte MaxStandardChar = 127;

		public const byte ExtendedStart = 128;

		public const byte SpaceChar = 32;

		public const byte ZeroChar = 48;

		public const byte NineChar = 57;

		public const byte LowerAChar = 97;

		public const byte LowerZChar = 122;

		public const byte UpperAChar = 65;

		public const byte UpperZChar = 90;

		/// <summary>
		/// Any byte above 127 other than 241 (Fnc1Value) is Extended, and control characters as
		/// well as symbols fall into Punctuation.
		/// </summary>
		public static CharClass GetCharClass(byte value)
		{
			if (value > 127)
			{
				if (value == 241)
				{
					return CharClass.Fnc1;
				}
				return CharClass.Extended;
			}
			if (value >= 48 && value <= 57)
			{
				return CharClass.Digit;
			}
			if (value >= 97 && value <= 122)
			{
				return CharClass.Lower;
			}
			if (value >= 65 && value <= 90)
			{
				return CharClass.Upper;
			}
			return CharClass.Punctuation;
		}

		public static bool IsDigit(byte value)
		{
			if (value >= 48)
			{
				return value <= 57;
			}
			return false;
		}

		/// <summary>
		/// Digits map to 4..13 ('0' = 48 gives 4), capitals to 14..39 ('A' = 65 gives 14), and
		/// carriage return, '*', '&gt;' and space to 0..3. Any other byte gives 255, which
		/// CountUnits, ChooseMode and the C40 tie-break read as not encodable in X12.
		/// </summary>
		public static byte GetX12Value(byte value)
		{
			switch (GetCharClass(value))
			{
			case CharClass.Digit:
				return (byte)(value - 44);
			case CharClass.Upper:
				return (byte)(value - 51);
			default:
				switch (value)
				{
				case 13:
					return 0;
				case 42:
					return 1;
				case 62:
					return 2;
				case 32:
					return 3;
				default:
					return byte.MaxValue;
				}
			}
		}

		/// <summary>
		/// Bytes 32..94 keep their low six bits, so '@' (64) becomes 0, 'A' (65) becomes 1 and
		/// space stays 32; anything else gives the 255 marker, which makes EncodeEdifact throw.
		/// </summary>
		public static byte GetEdifactValue(byte value)
		{
			if (value < 32 || value > 94)
			{
				return byte.MaxValue;
			}
			return (byte)(value & 0x3F);
		}

		/// <summary>
		/// Returns a byte's value inside the C40 or Text set that GetShiftCount picks for it; X12
		/// goes to GetX12Value. The two modes differ only for letters: 'A' is 14 in C40 (basic set)
		/// but 1 in Text (shift 3), and 'a' is 1 in C40 but 14 in Text. Bytes above 127 other than
		/// 155 and 158 throw, so callers strip the high bit first.
		/// </summary>
		public static byte GetCodewordValue(C1.BarCode.DataMatrixEcc200EncodingMode mode, byte value)
		{
			if (mode == C1.BarCode.DataMatrixEcc200EncodingMode.X12)
			{
				return GetX12Value(value);
			}
			// Control characters 0..31 keep their own value in the shift 1 set.
			if (value < 32)
			{
				return value;
			}
			if (value == 32)
			{
				return 3;
			}
			// '!'..'/' (33..47) become 0..14 of the shift 2 set, and ':'..'@' further down become
			// 15..21.
			if (value < 48)
			{
				return (byte)(value - 33);
			}
			if (value < 58)
			{
				return (byte)(value - 44);
			}
			if (value < 65)
			{
				return (byte)(value - 43);
			}
			if (value < 91)
			{
				if (mode != C1.BarCode.DataMatrixEcc200EncodingMode.C40)
				{
					return (byte)(value - 64);
				}
				return (byte)(value - 51);
			}
			// '[' through '_' (91..95) continue the shift 2 set at 22..26.
			if (value < 96)
			{
				return (byte)(value - 69);
			}
			if (value == 96)
			{
				return 0;
			}
			if (value < 123)
			{
				if (mode != C1.BarCode.DataMatrixEcc200EncodingMode.C40)
				{
					return (byte)(value - 83);
				}
				return (byte)(value - 96);
			}
			if (value < 128)
			{
				return (byte)(value - 96);
			}
			// 155 and 158 become 27 and 30 in the shift 2 set; EncodeCharacter uses them for FNC1
			// and for the upper-shift marker.
			if (value == 155 || 158 == value)
			{
				return (byte)(value - 128);
			}
			throw new ArgumentOutOfRangeException("value");
		}

		/// <summary>
		/// 0 means the basic set; 1, 2 or 3 name the set that needs a shift value in front. The
		/// ranges match GetCodewordValue branch for branch, so a change to one must be mirrored in
		/// the other. '{' to DEL and every byte above 127 except 155 and 158 fall through to shift
		/// 3.
		/// </summary>
		public static byte GetShiftCount(C1.BarCode.DataMatrixEcc200EncodingMode mode, byte value)
		{
			if (mode == C1.BarCode.DataMatrixEcc200EncodingMode.X12)
			{
				return 0;
			}
			if (value < 32)
			{
				return 1;
			}
			if (value == 32)
			{
				return 0;
			}
			if (value < 48)
			{
				return 2;
			}
			if (value < 58)
			{
				return 0;
			}
			if (value < 65)
			{
				return 2;
			}
			if (value < 91)
			{
				if (mode != C1.BarCode.DataMatrixEcc200EncodingMode.C40)
				{
					return 3;
				}
				return 0;
			}
			if (value < 96)
			{
				return 2;
			}
			if (value == 96)
			{
				return 3;
			}
			if (value < 123)
			{
				if (mode != C1.BarCode.DataMatrixEcc200EncodingMode.C40)
				{
					return 0;
				}
				return 3;
			}
			if (value == 155 || 158 == value)
			{
				return 2;
			}
			return 3;
		}

		/// <summary>
		/// FNC1 becomes 155 (shift 2, value 27) and is refused in X12. In C40 or Text an extended
		/// byte becomes shift 2, the upper-shift value 30, and then the byte minus 128 with its own
		/// shift. For example, 0xE9 in Text gives 1, 30, 22. Any other mode given an extended byte
		/// throws BadValue.
		/// </summary>
		public static byte[] EncodeCharacter(C1.BarCode.DataMatrixEcc200EncodingMode mode, byte value)
		{
			List<byte> list = new List<byte>();
			if (value == 241)
			{
				if (mode == C1.BarCode.DataMatrixEcc200EncodingMode.X12)
				{
					throw new C1.BarCode.BarCodeException(C1.BarCode.BarCodeException.EnumErrorCode.BadValue);
				}
				value = 155;
			}
			else if (value > 127)
			{
				if (mode != C1.BarCode.DataMatrixEcc200EncodingMode.C40 && mode != C1.BarCode.DataMatrixEcc200EncodingMode.Text)
				{
					throw new C1.BarCode.BarCodeException(C1.BarCode.BarCodeException.EnumErrorCode.BadValue);
				}
				list.Add(EncodingConstants.ShiftCodewords[2]);
				list.Add(GetCodewordValue(mode, 158));
				value -= 128;
			}
			byte shift = GetShiftCount(mode, value);
			if (shift > 0)
			{
				// ShiftCodewords maps shift number n to the value n-1 that announces it, so shift
				// 3 writes 2; slot 0 is not read because only positive shift counts reach this
				// line.
				list.Add(EncodingConstants.ShiftCodewords[shift]);
			}
			list.Add(GetCodewordValue(mode, value));
			return list.ToArray();
		}
	}

	protected static class EncodingConstants
	{
		public const byte Fnc1Value = 241;

		public const byte Macro05Input = 245;

		public const byte Macro06Input = 246;

		public const byte StructuredAppendLatch = 233;

		public const byte UnlatchValue = 254;

		public const byte PadValue = 129;

		public const byte UpperShiftLatch = 235;

		public const byte Fnc1Codeword = 232;

		public const byte Macro05Codeword = 236;

		public const byte Macro06Codeword = 237;

		public const byte Shift2Value = 158;

		public const byte Fnc1Shift2Value = 155;

		public const byte NullValue = 0;

		public const byte MaxByteValue = byte.MaxValue;

		public const byte C40Latch = 230;

		public const byte Base256Latch = 231;

		public const byte X12Latch = 238;

		public const byte TextLatch = 239;

		public const byte EdifactLatch = 240;

		public const byte UnlatchCodeword = 254;

		public const byte EdifactUnlatchValue = 31;

		public const byte ScrambleMultiplier = 149;

		public const byte ScrambleOffset = 253;

		public const byte MaxCodewordValue = byte.MaxValue;

		public const byte Base256Threshold = 249;

		public const byte EdifactMask = 63;

		public const byte MaxCodewordByte = byte.MaxValue;

		public const int MaxDataLength = 2178;

		public const int MaxRegionSize = 16;

		public const int MaxSegmentLength = 50;

		public static byte[] ShiftCodewords = new byte[4] { byte.MaxValue, 0, 1, 2 };

		/// <summary>
		/// Each entry reads as rows, columns, data codewords, error codewords, interleaved blocks,
		/// data regions, and the rows and columns of one region; the 10x10 entry holds 3 data and 5
		/// error codewords in one 8x8 region. AllocateBuffer and FindSymbolSize index this table by
		/// the size enum value. FindSymbolSize treats entries 0..23 as square and 24..29 as
		/// rectangular, each group in ascending capacity, so the order must be kept.
		/// </summary>
		internal static SymbolSize[] SymbolSizes = new SymbolSize[30]
		{
			new SymbolSize(10, 10, 3, 5, 1, 1, 8, 8),
			new SymbolSize(12, 12, 5, 7, 1, 1, 10, 10),
			new SymbolSize(14, 14, 8, 10, 1, 1, 12, 12),
			new SymbolSize(16, 16, 12, 12, 1, 1, 14, 14),
			new SymbolSize(18, 18, 18, 14, 1, 1, 16, 16),
			new SymbolSize(20, 20, 22, 18, 1, 1, 18, 18),
			new SymbolSize(22, 22, 30, 20, 1, 1, 20, 20),
			new SymbolSize(24, 24, 36, 24, 1, 1, 22, 22),
			new SymbolSize(26, 26, 44, 28, 1, 1, 24, 24),
			new SymbolSize(32, 32, 62, 36, 1, 4, 14, 14),
			new SymbolSize(36, 36, 86, 42, 1, 4, 16, 16),
			new SymbolSize(40, 40, 114, 48, 1, 4, 18, 18),
			new SymbolSize(44, 44, 144, 56, 1, 4, 20, 20),
			new SymbolSize(48, 48, 174, 68, 1, 4, 22, 22),
			new SymbolSize(52, 52, 204, 84, 2, 4, 24, 24),
			new SymbolSize(64, 64, 280, 112, 2, 16, 14, 14),
			new SymbolSize(72, 72, 368, 144, 4, 16, 16, 16),
			new SymbolSize(80, 80, 456, 192, 4, 16, 18, 18),
			new SymbolSize(88, 88, 576, 224, 4, 16, 20, 20),
			new SymbolSize(96, 96, 696, 272, 4, 16, 22, 22),
			new SymbolSize(104, 104, 816, 336, 6, 16, 24, 24),
			new SymbolSize(120, 120, 1050, 408, 6, 36, 18, 18),
			new SymbolSize(132, 132, 1304, 496, 8, 36, 20, 20),
			new SymbolSize(144, 144, 1558, 620, 10, 36, 22, 22),
			new SymbolSize(8, 18, 5, 7, 1, 1, 6, 16),
			new SymbolSize(8, 32, 10, 11, 1, 2, 6, 14),
			new SymbolSize(12, 26, 16, 14, 1, 1, 10, 24),
			new SymbolSize(12, 36, 22, 18, 1, 2, 10, 16),
			new SymbolSize(16, 36, 32, 24, 1, 2, 14, 16),
			new SymbolSize(16, 48, 49, 28, 1, 2, 14, 22)
		};
	}

	private enum CharClass
	{
		None,
		Digit,
		Upper,
		Lower,
		Punctuation,
		Extended,
		Fnc1
	}

	/// <summary>
	/// A run of input bytes h[Start .. Start+Length-1] written in one mode. Units counts that
	/// mode's own values (ASCII codewords, C40/Text/X12 values with shifts, EDIFACT characters,
	/// Base256 bytes). Codewords is the CountCodewords cost with latch and unlatch; the
	/// three-argument constructor leaves both at zero.
	/// </summary>
	private struct EncodingSegment
	{
		public C1.BarCode.DataMatrixEcc200EncodingMode Mode;

		public int Start;

		public int Length;

		public int Units;

		public int Codewords;

		public EncodingSegment(C1.BarCode.DataMatrixEcc200EncodingMode mode, int start, int length)
		{
			this.Mode = mode;
			this.Start = start;
			this.Length = length;
			this.Units = 0;
			this.Codewords = 0;
		}

		public EncodingSegment(C1.BarCode.DataMatrixEcc200EncodingMode mode, int start, int length, int units, int codewords)
		{
			this.Mode = mode;
			this.Start = start;
			this.Length = length;
			this.Units = units;
			this.Codewords = codewords;
		}
	}

	/// <summary>
	/// One cell of the BuildOptimalSegments table for a range of input bytes. Lengths and Costs
	/// hold, per mode slot, the units and codewords for coding the whole range in that mode, or -1
	/// when it cannot. TotalCost, BestMode and Segments describe the cheapest mix found, and
	/// BestMode is Auto when the chosen split joins different modes or an already mixed part.
	/// </summary>
	private class PathNode
	{
		public int[] Lengths = new int[6];

		public int[] Costs = new int[6];

		public int TotalCost;

		public C1.BarCode.DataMatrixEcc200EncodingMode BestMode;

		public EncodingSegment[] Segments;
	}

	/// <summary>
	/// DataCodewords and ErrorCodewords are totals over all ErrorBlocks; RegionRows and
	/// RegionColumns exclude the border, as in 10x10 holding one 8x8 region.
	/// </summary>
	internal struct SymbolSize
	{
		public int SymbolRows;

		public int SymbolColumns;

		public int DataCodewords;

		public int ErrorCodewords;

		public int ErrorBlocks;

		public int RegionCount;

		public int RegionRows;

		public int RegionColumns;

		public SymbolSize(int symbolRows, int symbolColumns, int dataCodewords, int errorCodewords, int errorBlocks, int regionCount, int regionRows, int regionColumns)
		{
			this.SymbolRows = symbolRows;
			this.SymbolColumns = symbolColumns;
			this.DataCodewords = dataCodewords;
			this.ErrorCodewords = errorCodewords;
			this.ErrorBlocks = errorBlocks;
			this.RegionCount = regionCount;
			this.RegionRows = regionRows;
			this.RegionColumns = regionColumns;
		}
	}

	/// <summary>
	/// Mapping matrix filled by PlaceModules: true is dark, false light, null not yet placed; it
	/// excludes every region's finder and timing border.
	/// </summary>
	private bool?[,] modules;

	/// <summary>
	/// Cell [i, j] covers bytes i..j, so the table holds h.Length squared cells.
	/// </summary>
	private PathNode[,] pathTable;

	/// <summary>
	/// With an automatic square size AllocateBuffer does not overwrite this before segmenting, so
	/// the first capacity used is whatever this field holds, the largest square size until a call
	/// replaces it.
	/// </summary>
	private SymbolSize symbol = new SymbolSize(144, 144, 1558, 620, 10, 36, 22, 22);

	public override int DataBufferSize => 2178;

	/// <summary>
	/// Produces the full codeword stream in nv in this order: header, data segments, padding, error
	/// correction. Padding starts right after the last data codeword, and the check codewords are
	/// computed over the completed data area.
	/// </summary>
	protected override void AllocateBuffer()
	{
		base.AllocateBuffer();
		// The input limit grows 16-fold when IsEncodingEnabled, matching the up to 16 symbols the
		// loop below can spread the data over.
		if (h.Length > 3116 * (IsEncodingEnabled ? 16 : 1))
		{
			throw new C1.BarCode.BarCodeException(C1.BarCode.BarCodeException.EnumErrorCode.TooBigValue);
		}
		int dataIndex = 0;
		int position = 0;
		int totalLength = 0;
		int symbolCount = 0;
		int checksum = 0;
		// A non-negative size picks a fixed entry; RectangularAuto starts from the largest
		// rectangle (16x48, 49 data codewords); other negative values keep the current symbol for
		// the first pass.
		if ((int)SymbolSize2 >= 0)
		{
			symbol = EncodingConstants.SymbolSizes[(int)SymbolSize2];
		}
		else if (SymbolSize2 == C1.BarCode.DataMatrixEcc200SymbolSize.RectangularAuto)
		{
			symbol = EncodingConstants.SymbolSizes[EncodingConstants.SymbolSizes.Length - 1];
		}
		// The macro header is written only without structured append, and it moves position and
		// dataIndex past the macro byte.
		if (!IsEncodingEnabled)
		{
			WriteMacroHeader(ref position, ref dataIndex);
		}
		// capacity is the room left for data after the header. That is 4 codewords for structured
		// append (latch, sequence byte, two file-id bytes) or what WriteMacroHeader wrote.
		// totalLength starts at the same header size and later adds this symbol's data codewords.
		int capacity = symbol.DataCodewords;
		if (IsEncodingEnabled)
		{
			capacity -= 4;
			totalLength = 4;
		}
		else
		{
			capacity -= position;
			totalLength = position;
		}
		// In a fixed X12 or EDIFACT mode every remaining byte is checked first, so unencodable
		// input fails with BadValue before any codeword is written.
		if (!CanEncode(dataIndex))
		{
			throw new C1.BarCode.BarCodeException(C1.BarCode.BarCodeException.EnumErrorCode.BadValue);
		}
		EncodingSegment[] segments = null;
		// Splits the whole input into consecutive chunks, one per symbol. Every chunk is encoded
		// so that dataIndex reaches the end and the symbol count is known. Only the chunk whose
		// index equals WordCount is kept for writing. The checksum XORs the first byte of each
		// chunk.
		while (symbolCount < (IsEncodingEnabled ? 16 : 1) && dataIndex < h.Length)
		{
			checksum ^= h[dataIndex];
			EncodingSegment[] current = EncodeSegments(dataIndex, capacity, out var encodedLength, out var consumed);
			dataIndex += consumed;
			if (symbolCount == WordCount)
			{
				segments = current;
				totalLength += encodedLength;
			}
			symbolCount++;
		}
		// No kept chunk means no chunk index matched WordCount.
		if (segments == null)
		{
			throw new C1.BarCode.BarCodeException(C1.BarCode.BarCodeException.EnumErrorCode.InvalidStructureNumberDM);
		}
		// Data left after the last allowed symbol does not fit.
		if (dataIndex < h.Length)
		{
			throw new C1.BarCode.BarCodeException(C1.BarCode.BarCodeException.EnumErrorCode.TooBigValue);
		}
		// An automatic size takes the smallest fitting entry for header plus kept chunk;
		// FindSymbolSize throws when none fits.
		if ((int)SymbolSize2 < 0)
		{
			symbol = FindSymbolSize(SymbolSize2, totalLength);
		}
		// The checksum handed on also XORs in the last input byte.
		if (IsEncodingEnabled)
		{
			WriteStructuredAppend(ref position, symbolCount, (byte)(checksum ^ h[h.Length - 1]));
		}
		for (int i = 0; i < segments.Length; i++)
		{
			WriteSegment(segments[i], ref position);
		}
		if (position < symbol.DataCodewords)
		{
			PadRemaining(position);
		}
		AddErrorCorrection();
	}

	/// <summary>
	/// Only h[0] is read: 245 becomes codeword 236 and 246 becomes 237, and that input byte is not
	/// encoded again.
	/// </summary>
	private void WriteMacroHeader(ref int position, ref int dataIndex)
	{
		byte first = h[0];
		if (first == 245 || first == 246)
		{
			nv[position++] = ((first == 245) ? ((byte)236) : ((byte)237));
			dataIndex++;
		}
	}

	/// <summary>
	/// Only the fixed X12 and EDIFACT modes are scanned; every other mode returns true here.
	/// </summary>
	private bool CanEncode(int start)
	{
		if (Ecc200EncodingMode == C1.BarCode.DataMatrixEcc200EncodingMode.X12 || Ecc200EncodingMode == C1.BarCode.DataMatrixEcc200EncodingMode.EDIFACT)
		{
			for (int i = start; i < h.Length; i++)
			{
				if (CodewordEncoder.GetCodewordValue(Ecc200EncodingMode, h[i]) == byte.MaxValue)
				{
					return false;
				}
			}
		}
		return true;
	}

	/// <summary>
	/// The sequence byte holds WordCount in the high nibble and 17 - symbolCount in the low nibble,
	/// so symbol 1 of 3 gives 0x1E = 30. The two file-id bytes follow, high byte first. On this
	/// path AllocateBuffer leaves position at 0, so these are the first four codewords.
	/// </summary>
	private void WriteStructuredAppend(ref int position, int symbolCount, byte checksum)
	{
		nv[position++] = 233;
		nv[position++] = (byte)((WordCount << 4) | (16 - symbolCount + 1));
		ushort fileId = GetFileIdentifier(symbolCount, checksum);
		nv[position++] = (byte)(fileId >> 8);
		nv[position++] = (byte)fileId;
	}

	/// <summary>
	/// The high byte is checksum mod 254 plus 1, so 1..254. The low byte is PadByte when non-zero,
	/// else the input length mod 254 plus 1; a 300-byte input with PadByte 0 gives 47.
	/// </summary>
	private ushort GetFileIdentifier(int symbolCount, int checksum)
	{
		byte high = (byte)(checksum % 254 + 1);
		byte low = ((PadByte != 0) ? PadByte : ((byte)(h.Length % 254 + 1)));
		return (ushort)((high << 8) | low);
	}

	/// <summary>
	/// Otherwise the first entry whose data capacity covers codeLength is returned. For null or -2
	/// the search starts at the table start, which with ascending capacities gives the smallest
	/// fitting square. For other values it starts at entry 24, the rectangular part. For example,
	/// 40 codewords at -2 give 26x26 (44). If nothing fits, it throws.
	/// </summary>
	private SymbolSize FindSymbolSize(C1.BarCode.DataMatrixEcc200SymbolSize? size, int codeLength)
	{
		int index = size.HasValue ? ((int)size.Value) : (-2);
		if (index >= 0)
		{
			return EncodingConstants.SymbolSizes[index];
		}
		for (int i = ((index != -2) ? 24 : 0); i < EncodingConstants.SymbolSizes.Length; i++)
		{
			if (EncodingConstants.SymbolSizes[i].DataCodewords >= codeLength)
			{
				return EncodingConstants.SymbolSizes[i];
			}
		}
		throw new ArgumentOutOfRangeException("codeLength");
	}

	/// <summary>
	/// Encodes one chunk from start into at most capacity codewords and reports the bytes taken
	/// (consumed) and the codewords it will write (encodedLength). A fixed mode gives one segment
	/// sized by FindMaxLength; Auto uses PlanSegments. A start at or past the end returns null with
	/// both outputs zero.
	/// </summary>
	private EncodingSegment[] EncodeSegments(int start, int capacity, out int encodedLength, out int consumed)
	{
		EncodingSegment[] segments = null;
		encodedLength = 0;
		consumed = 0;
		if (start < h.Length)
		{
			if (Ecc200EncodingMode != C1.BarCode.DataMatrixEcc200EncodingMode.Auto)
			{
				// CountCodewords charges C40, Text and X12 an unlatch, but EncodeTriples leaves it
				// out when the data ends exactly at the symbol end, so one extra codeword of
				// budget is allowed here.
				if (Ecc200EncodingMode == C1.BarCode.DataMatrixEcc200EncodingMode.C40 || Ecc200EncodingMode == C1.BarCode.DataMatrixEcc200EncodingMode.Text || Ecc200EncodingMode == C1.BarCode.DataMatrixEcc200EncodingMode.X12)
				{
					capacity++;
				}
				consumed = FindMaxLength(start, capacity);
				EncodingSegment segment = new EncodingSegment(Ecc200EncodingMode, start, consumed);
				segment.Units = CountUnits(segment.Mode, segment.Start, segment.Length);
				segment.Codewords = CountCodewords(segment.Mode, segment.Units, segment.Start, segment.Length);
				// An X12 run that exactly fills the budget with two values pending in its last
				// triple is cut by one byte. All four counts drop together so the segment stays
				// consistent.
				if (segment.Mode == C1.BarCode.DataMatrixEcc200EncodingMode.X12 && segment.Codewords == capacity && segment.Units % 3 == 2)
				{
					consumed--;
					segment.Length--;
					segment.Units--;
					segment.Codewords--;
				}
				segments = new EncodingSegment[1] { segment };
			}
			else
			{
				segments = PlanSegments(start, capacity, out consumed);
			}
			// encodedLength is recounted from each segment's bytes, since MergeSegments does not
			// sum Units. The last segment is charged one less when it is in C40 or Text, or in X12
			// with an odd unit count, for the unlatch that can be dropped at the end.
			for (int i = 0; i < segments.Length; i++)
			{
				encodedLength += GetSegmentCodewords(segments[i]);
				if (i == segments.Length - 1 && (segments[i].Mode == C1.BarCode.DataMatrixEcc200EncodingMode.C40 || segments[i].Mode == C1.BarCode.DataMatrixEcc200EncodingMode.Text || (segments[i].Mode == C1.BarCode.DataMatrixEcc200EncodingMode.X12 && (segments[i].Units & 1) == 1)))
				{
					encodedLength--;
				}
			}
		}
		return segments;
	}

	/// <summary>
	/// Binary search over end positions for the longest run from start whose fixed-mode cost is
	/// non-negative and within capacity; cost is taken to grow with length. A negative cost (a byte
	/// outside X12 or EDIFACT) counts as too long. Returns 0 when not even one byte fits.
	/// </summary>
	private int FindMaxLength(int start, int capacity)
	{
		int low = start + 1;
		int high = h.Length;
		double middle = (low + high) / 2;
		int length = 0;
		int cost = 0;
		while (low < high)
		{
			middle = (low + high) / 2;
			cost = CountCodewords(Ecc200EncodingMode, CountUnits(Ecc200EncodingMode, start, (int)middle - start), start, (int)middle - start);
			if (0 > cost || cost > capacity)
			{
				high = (int)middle - 1;
			}
			else
			{
				low = (int)middle + 1;
			}
		}
		// The loop can stop past or on its last tested end, so one more end is tested here. With
		// start 0, ten bytes, and lengths up to 6 fitting: 5 fits (low 6), 8 fails (high 7), 6
		// fits (low 7), then 7 fails here and the length is 6.
		if (low > start)
		{
			if (middle < (double)low)
			{
				cost = CountCodewords(Ecc200EncodingMode, CountUnits(Ecc200EncodingMode, start, low - start), start, low - start);
				if (0 > cost || cost > capacity)
				{
					length = (int)middle - start;
				}
				else
				{
					length = low - start;
				}
			}
			else
			{
				// Reached when the last test failed at middle = low, or when the loop never ran,
				// as with one byte left; the end at middle is retested and the length backs off by
				// one if it does not fit.
				middle = Math.Min(middle, low);
				cost = CountCodewords(Ecc200EncodingMode, CountUnits(Ecc200EncodingMode, start, (int)middle - start), start, (int)middle - start);
				if (0 > cost || cost > capacity)
				{
					length = (int)middle - start - 1;
				}
				else
				{
					length = (int)middle - start;
				}
			}
		}
		return Math.Max(0, length);
	}

	/// <summary>
	/// Joins neighbouring segments of the same mode and drops empty ones, assuming they are
	/// contiguous and in order. Only Mode, Start and Length are kept current; Units and Codewords
	/// come from the first segment, so costs of the result need recounting from Start and Length.
	/// </summary>
	private EncodingSegment[] MergeSegments(EncodingSegment[] segments)
	{
		List<EncodingSegment> list = new List<EncodingSegment>();
		if (segments.Length != 0)
		{
			EncodingSegment item = segments[0];
			for (int i = 1; i < segments.Length; i++)
			{
				if (segments[i].Mode != item.Mode)
				{
					if (item.Length > 0)
					{
						list.Add(item);
					}
					item.Mode = segments[i].Mode;
					item.Start = segments[i].Start;
					item.Length = segments[i].Length;
				}
				else
				{
					item.Length += segments[i].Length;
				}
			}
			if (item.Length > 0)
			{
				list.Add(item);
			}
		}
		return list.ToArray();
	}

	/// <summary>
	/// Greedy Auto planner for one chunk. Starting in ASCII, each pass consumes one step of the
	/// current mode: a digit pair or byte, a C40/Text/X12 triple, an EDIFACT quadruple, or one
	/// Base256 byte. ChooseMode then names the mode to follow within the free codewords. used holds
	/// closed segments' codewords. The walk stops near the budget, the leftover room is filled with
	/// ASCII, and consumed reports the bytes taken.
	/// </summary>
	private EncodingSegment[] PlanSegments(int start, int capacity, out int consumed)
	{
		consumed = 0;
		List<EncodingSegment> list = new List<EncodingSegment>();
		EncodingSegment segment = new EncodingSegment(C1.BarCode.DataMatrixEcc200EncodingMode.ASCII, start, 0);
		int used = 0;
		int position = start;
		bool switched = false;
		int end = h.Length;
		while (position < end)
		{
			switched = false;
			switch (segment.Mode)
			{
			case C1.BarCode.DataMatrixEcc200EncodingMode.ASCII:
			{
				int digits;
				// Counts the digits from position that form whole pairs, stopping before the last
				// input byte, at a non-digit, or when the pairs would reach capacity; "12345A"
				// gives 4.
				for (digits = 0; !(position + digits >= h.Length - 1 || used + digits / 2 >= capacity || !CodewordEncoder.IsDigit(h[position + digits]) || !CodewordEncoder.IsDigit(h[position + digits + 1])); digits += 2)
				{
				}
				if (digits > 0)
				{
					segment.Units += digits >> 1;
					position += digits;
					// While room remains the loop restarts in ASCII without consulting ChooseMode,
					// so a run of digit pairs stays in ASCII.
					if (used + digits / 2 < capacity)
					{
						continue;
					}
				}
				break;
			}
			case C1.BarCode.DataMatrixEcc200EncodingMode.C40:
			case C1.BarCode.DataMatrixEcc200EncodingMode.Text:
			case C1.BarCode.DataMatrixEcc200EncodingMode.X12:
				// Consumes bytes until the units complete a triple or input ends; an extended byte
				// adds two units for its shift and upper-shift values, and any shift adds one.
				while (true)
				{
					if (h[position] > 127)
					{
						segment.Units += 2;
					}
					if (CodewordEncoder.GetShiftCount(segment.Mode, h[position]) > 0)
					{
						segment.Units++;
					}
					segment.Units++;
					position++;
					if (segment.Units % 3 == 0 || position >= end)
					{
						break;
					}
				}
				break;
			// Four EDIFACT characters share three codewords, so bytes are consumed until the unit
			// count is a multiple of 4.
			case C1.BarCode.DataMatrixEcc200EncodingMode.EDIFACT:
				while (true)
				{
					segment.Units++;
					position++;
					if ((segment.Units & 3) == 0 || position >= end)
					{
						break;
					}
				}
				break;
			case C1.BarCode.DataMatrixEcc200EncodingMode.Base256:
				segment.Units++;
				position++;
				break;
			}
			// remaining is the budget left after closed segments and the open one. ChooseMode is
			// retried with a smaller limit until the mode it proposes can code its look-ahead
			// within remaining; when limit runs out the walk stops.
			int lookahead = 0;
			int remaining = capacity - (used + CountCodewords(segment.Mode, segment.Units, segment.Start, position - segment.Start));
			int limit = remaining;
			C1.BarCode.DataMatrixEcc200EncodingMode nextMode;
			do
			{
				nextMode = ChooseMode(segment.Mode, position, limit, out lookahead);
				limit--;
			}
			while (limit > 0 && CountCodewords(nextMode, CountUnits(nextMode, position, lookahead), position, lookahead) > remaining);
			if (limit <= 0)
			{
				break;
			}
			// A mode change closes the open segment at position, charges its codewords to used,
			// and opens an empty segment in the new mode at the same place.
			if (segment.Mode != nextMode)
			{
				segment.Length = position - segment.Start;
				if (segment.Length > 0)
				{
					list.Add(segment);
					used += CountCodewords(segment.Mode, segment.Units, segment.Start, segment.Length);
				}
				segment = new EncodingSegment(nextMode, position, 0);
				switched = true;
			}
			// The walk stops once closed plus open codewords reach capacity - 1. EDIFACT stops one
			// sooner and Base256 one later, so with capacity 10 an EDIFACT run stops at 8.
			int threshold = capacity - 1;
			if (segment.Mode == C1.BarCode.DataMatrixEcc200EncodingMode.EDIFACT)
			{
				threshold--;
			}
			if (segment.Mode == C1.BarCode.DataMatrixEcc200EncodingMode.Base256)
			{
				threshold++;
			}
			if (used + CountCodewords(segment.Mode, segment.Units, segment.Start, segment.Length) >= threshold)
			{
				break;
			}
			// ASCII consumes its single byte after the mode check, and not on the pass that just
			// switched into ASCII.
			if (!switched && segment.Mode == C1.BarCode.DataMatrixEcc200EncodingMode.ASCII)
			{
				segment.Units++;
				position++;
			}
		}
		segment.Length = position - segment.Start;
		if (segment.Length > 0)
		{
			list.Add(segment);
			used += CountCodewords(segment.Mode, segment.Units, segment.Start, segment.Length);
		}
		segment = new EncodingSegment(C1.BarCode.DataMatrixEcc200EncodingMode.ASCII, position, 0);
		// Each following byte takes one codeword, two for an extended byte other than FNC1, and
		// the fill stops at such a byte when only one codeword is left. Digit pairs are not merged
		// here, so this count is never below what EncodeAscii writes for those bytes.
		while (used < capacity && position < h.Length)
		{
			if (h[position] > 127 && h[position] != 241)
			{
				if (used >= capacity - 1)
				{
					break;
				}
				used++;
			}
			used++;
			position++;
		}
		if (position > segment.Start)
		{
			segment.Length = position - segment.Start;
			list.Add(segment);
		}
		consumed = position - start;
		return MergeSegments(list.ToArray());
	}

	/// <summary>
	/// Look-ahead scorer proposing the mode for the bytes from position on. costs holds a running
	/// codeword estimate per mode slot. The current mode starts at 0, and the others start at their
	/// latch cost, one more each when the current mode is not ASCII. Each byte adds its share per
	/// mode. count reports the bytes scored, at most 51, and scoring stops early once the cheapest
	/// rounded estimate reaches limit.
	/// </summary>
	private C1.BarCode.DataMatrixEcc200EncodingMode ChooseMode(C1.BarCode.DataMatrixEcc200EncodingMode current, int position, int limit, out int count)
	{
		count = 0;
		bool exceeded = false;
		int start = position;
		double[] costs = new double[6] { 0.0, 1.0, 1.0, 1.0, 1.0, 1.25 };
		C1.BarCode.DataMatrixEcc200EncodingMode result = C1.BarCode.DataMatrixEcc200EncodingMode.C40;
		if (current != C1.BarCode.DataMatrixEcc200EncodingMode.ASCII)
		{
			for (int i = 0; i < costs.Length; i++)
			{
				costs[i] += 1.0;
			}
		}
		costs[(int)current] = 0.0;
		while (position < h.Length && position - start <= 50)
		{
			count++;
			byte value = h[position];
			bool isFnc1 = value == 241;
			bool isExtended = value > 127;
			for (int modeIndex = 0; modeIndex < costs.Length; modeIndex++)
			{
				switch ((C1.BarCode.DataMatrixEcc200EncodingMode)modeIndex)
				{
				case C1.BarCode.DataMatrixEcc200EncodingMode.ASCII:
					// An extended byte costs the upper-shift pair after rounding up, since a
					// pending odd digit still takes a whole codeword; a digit costs half because
					// two share one.
					if (isExtended && !isFnc1)
					{
						costs[modeIndex] = RoundUp(costs[modeIndex]) + 2.0;
					}
					else if (CodewordEncoder.IsDigit(value))
					{
						costs[modeIndex] += 0.5;
					}
					else
					{
						costs[modeIndex] += 1.0;
					}
					break;
				case C1.BarCode.DataMatrixEcc200EncodingMode.C40:
				case C1.BarCode.DataMatrixEcc200EncodingMode.Text:
					// Each C40 or Text value costs 2/3 of a codeword. A basic character takes one
					// value, a shifted one or FNC1 two (4/3), and an extended byte is charged four
					// (8/3).
					if (isFnc1)
					{
						costs[modeIndex] += 4.0 / 3.0;
					}
					else if (isExtended)
					{
						costs[modeIndex] += 8.0 / 3.0;
					}
					else
					{
						costs[modeIndex] += ((CodewordEncoder.GetShiftCount((C1.BarCode.DataMatrixEcc200EncodingMode)modeIndex, value) == 0) ? (2.0 / 3.0) : (4.0 / 3.0));
					}
					break;
				// X12 charges 2/3 for a byte in its set, 10/3 for one outside it and 13/3 for an
				// extended byte; EDIFACT follows the same pattern with 3/4, 13/4 and 17/4.
				case C1.BarCode.DataMatrixEcc200EncodingMode.X12:
					if (isExtended)
					{
						costs[modeIndex] += 13.0 / 3.0;
					}
					else if (CodewordEncoder.GetX12Value(value) == byte.MaxValue)
					{
						costs[modeIndex] += 10.0 / 3.0;
					}
					else
					{
						costs[modeIndex] += 2.0 / 3.0;
					}
					break;
				case C1.BarCode.DataMatrixEcc200EncodingMode.EDIFACT:
					if (isExtended)
					{
						costs[modeIndex] += 4.25;
					}
					else if (CodewordEncoder.GetEdifactValue(value) == byte.MaxValue)
					{
						costs[modeIndex] += 3.25;
					}
					else
					{
						costs[modeIndex] += 0.75;
					}
					break;
				case C1.BarCode.DataMatrixEcc200EncodingMode.Base256:
					costs[modeIndex] += 1.0;
					break;
				}
			}
			// From the fourth byte on, candidates are tried in slot order 0, 5, 4, 2, 3, 1, each
			// against its own cost plus one. The first candidate for which no slot trips its
			// comparison becomes result.
			int[] priority = new int[6] { 0, 5, 4, 2, 3, 1 };
			if (count > 3)
			{
				for (int k = 0; k < priority.Length; k++)
				{
					bool wins = true;
					int candidate = priority[k];
					double threshold = costs[candidate] + 1.0;
					for (int other = 0; other < costs.Length; other++)
					{
						switch ((C1.BarCode.DataMatrixEcc200EncodingMode)candidate)
						{
						case C1.BarCode.DataMatrixEcc200EncodingMode.ASCII:
							if (costs[other] < threshold)
							{
								wins = false;
							}
							break;
						case C1.BarCode.DataMatrixEcc200EncodingMode.C40:
							if (other != 3 && costs[other] <= threshold)
							{
								wins = false;
							}
							else
							{
								threshold -= 1.0;
								if (costs[other] < threshold)
								{
									wins = false;
								}
								else if (costs[other] == threshold)
								{
									// Reached when a compared slot equals the lowered threshold.
									// The first scored byte that is carriage return, '*' or '>'
									// (X12 values 0..2) gives X12. A byte X12 cannot code, or none
									// of those, gives C40.
									for (int index = start; index <= position; index++)
									{
										byte x12Value = CodewordEncoder.GetX12Value(h[index]);
										if (x12Value < 3)
										{
											return C1.BarCode.DataMatrixEcc200EncodingMode.X12;
										}
										if (x12Value == byte.MaxValue)
										{
											break;
										}
									}
									return C1.BarCode.DataMatrixEcc200EncodingMode.C40;
								}
							}
							break;
						case C1.BarCode.DataMatrixEcc200EncodingMode.Base256:
							if ((other == 0 && costs[other] < threshold) || costs[other] <= threshold)
							{
								wins = false;
							}
							break;
						case C1.BarCode.DataMatrixEcc200EncodingMode.Text:
						case C1.BarCode.DataMatrixEcc200EncodingMode.X12:
						case C1.BarCode.DataMatrixEcc200EncodingMode.EDIFACT:
							if (costs[other] <= threshold)
							{
								wins = false;
							}
							break;
						}
						if (!wins)
						{
							break;
						}
					}
					if (wins)
					{
						result = (C1.BarCode.DataMatrixEcc200EncodingMode)candidate;
						break;
					}
				}
			}
			// After each byte the cheapest rounded estimate is compared with limit; reaching it
			// ends scoring and sets exceeded.
			position++;
			int cheapest = 0;
			for (int n = 0; n < costs.Length; n++)
			{
				if (RoundUp(costs[n]) < RoundUp(costs[cheapest]))
				{
					cheapest = n;
				}
			}
			if (position >= h.Length || !(RoundUp(costs[cheapest]) >= (double)limit))
			{
				continue;
			}
			exceeded = true;
			break;
		}
		// The estimates are rounded and the first cheapest slot is found. Slot 0 or 1 is taken at
		// once. Any other slot is taken only when strictly cheaper than all the rest; otherwise
		// result keeps its earlier value, C40 unless a trial above set another.
		if (position == h.Length || (position - start >= 50) || exceeded)
		{
			int best = 0;
			for (int n = 0; n < costs.Length; n++)
			{
				costs[n] = RoundUp(costs[n]);
				if (costs[n] < costs[best])
				{
					best = n;
				}
			}
			if (best == 0 || best == 1)
			{
				result = (C1.BarCode.DataMatrixEcc200EncodingMode)best;
			}
			else
			{
				bool unique = true;
				double bestCost = costs[best];
				for (int n = 0; n < costs.Length; n++)
				{
					if (n != best && costs[n] <= bestCost)
					{
						unique = false;
						break;
					}
				}
				if (unique)
				{
					result = (C1.BarCode.DataMatrixEcc200EncodingMode)best;
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Exhaustive interval planner. pathTable[i, j] stores, for bytes i..j, each single mode's cost
	/// and the cheapest two-part split. Cells are built from shorter ranges upward, so every
	/// sub-range is ready before a longer one reads it. Run time grows with the cube of the input
	/// length and memory with its square.
	/// </summary>
	private EncodingSegment[] BuildOptimalSegments()
	{
		int length = h.Length;
		pathTable = new PathNode[length, length];
		for (int index = 0; index < length; index++)
		{
			PathNode single = new PathNode();
			int best = 0;
			// A one-byte cell records each mode's cost and keeps the cheapest positive one,
			// compared against slot 0; -1 marks a mode that cannot code the byte.
			for (int modeIndex = 0; modeIndex < single.Costs.Length; modeIndex++)
			{
				single.Lengths[modeIndex] = CountUnits((C1.BarCode.DataMatrixEcc200EncodingMode)modeIndex, index, 1);
				single.Costs[modeIndex] = CountCodewords((C1.BarCode.DataMatrixEcc200EncodingMode)modeIndex, single.Lengths[modeIndex], index, 1);
				if (single.Costs[modeIndex] > 0 && single.Costs[modeIndex] < single.Costs[best])
				{
					best = modeIndex;
				}
			}
			single.TotalCost = single.Costs[best];
			single.BestMode = (C1.BarCode.DataMatrixEcc200EncodingMode)best;
			single.Segments = new EncodingSegment[1]
			{
				new EncodingSegment(single.BestMode, index, 1, single.Lengths[best], single.Costs[best])
			};
			pathTable[index, index] = single;
		}
		for (int span = 1; span < length; span++)
		{
			for (int first = 0; first + span < length; first++)
			{
				PathNode node = new PathNode();
				C1.BarCode.DataMatrixEcc200EncodingMode leftMode = C1.BarCode.DataMatrixEcc200EncodingMode.ASCII;
				C1.BarCode.DataMatrixEcc200EncodingMode rightMode = C1.BarCode.DataMatrixEcc200EncodingMode.ASCII;
				C1.BarCode.DataMatrixEcc200EncodingMode mode = C1.BarCode.DataMatrixEcc200EncodingMode.ASCII;
				int bestCost = 0;
				int split = 0;
				for (int middle = first; middle < first + span; middle++)
				{
					if (middle == first)
					{
						// The first split fills the whole-range cost per mode. ASCII is recounted
						// over the whole range so a digit pair across the split counts once. Other
						// modes add their halves' units, and -1 spreads from either half. At the
						// input end C40, Text and X12 lose one codeword for the droppable unlatch.
						for (int modeIndex = 0; modeIndex < node.Lengths.Length; modeIndex++)
						{
							mode = (C1.BarCode.DataMatrixEcc200EncodingMode)modeIndex;
							node.Lengths[modeIndex] = ((pathTable[first, middle].Lengths[modeIndex] < 0 || pathTable[middle + 1, first + span].Lengths[modeIndex] < 0) ? (-1) : ((mode != C1.BarCode.DataMatrixEcc200EncodingMode.ASCII) ? (pathTable[first, middle].Lengths[modeIndex] + pathTable[middle + 1, first + span].Lengths[modeIndex]) : CountUnits(mode, first, span + 1)));
							node.Costs[modeIndex] = CountCodewords(mode, node.Lengths[modeIndex], first, span + 1);
							if (first + span == length - 1 && node.Costs[modeIndex] > 0 && (mode == C1.BarCode.DataMatrixEcc200EncodingMode.C40 || mode == C1.BarCode.DataMatrixEcc200EncodingMode.Text || mode == C1.BarCode.DataMatrixEcc200EncodingMode.X12))
							{
								node.Costs[modeIndex]--;
							}
						}
						// bestCost starts at the whole range in slot 0, and every later candidate
						// must be positive and strictly cheaper.
						bestCost = node.Costs[0];
						split = middle;
					}
					int cost = -1;
					for (int leftIndex = 0; leftIndex < node.Lengths.Length; leftIndex++)
					{
						mode = (C1.BarCode.DataMatrixEcc200EncodingMode)leftIndex;
						for (int rightIndex = 0; rightIndex < node.Lengths.Length; rightIndex++)
						{
							if (pathTable[first, middle].Costs[leftIndex] < 0 || pathTable[middle + 1, first + span].Costs[rightIndex] < 0)
							{
								continue;
							}
							// The same mode on both sides is priced as one run with a single latch
							// and unlatch; different modes add the halves' costs.
							cost = ((leftIndex == rightIndex) ? node.Costs[leftIndex] : (pathTable[first, middle].Costs[leftIndex] + pathTable[middle + 1, first + span].Costs[rightIndex]));
							if (cost > 0 && cost < bestCost)
							{
								leftMode = (C1.BarCode.DataMatrixEcc200EncodingMode)leftIndex;
								rightMode = (C1.BarCode.DataMatrixEcc200EncodingMode)rightIndex;
								bestCost = cost;
								split = middle;
							}
						}
						// A single-mode left part is joined to a mixed right part. If the right
						// part's first segment has the same mode, the two are priced together as
						// one run, so its latch is not counted twice. The next block mirrors this
						// for a mixed left part, using its last segment.
						if (pathTable[first, middle].Costs[leftIndex] > 0 && pathTable[middle + 1, first + span].BestMode == C1.BarCode.DataMatrixEcc200EncodingMode.Auto)
						{
							cost = pathTable[first, middle].Costs[leftIndex] + pathTable[middle + 1, first + span].TotalCost;
							if (leftIndex == (int)pathTable[middle + 1, first + span].Segments[0].Mode)
							{
								cost -= pathTable[first, middle].Costs[leftIndex] + pathTable[middle + 1, first + span].Segments[0].Codewords - CountCodewords(mode, pathTable[first, middle].Lengths[leftIndex] + pathTable[middle + 1, first + span].Segments[0].Units, first, middle - first + 1 + pathTable[middle + 1, first + span].Segments[0].Length);
							}
							if (cost > 0 && cost < bestCost)
							{
								leftMode = mode;
								rightMode = C1.BarCode.DataMatrixEcc200EncodingMode.Auto;
								bestCost = cost;
								split = middle;
							}
						}
						if (pathTable[middle + 1, first + span].Costs[leftIndex] > 0 && pathTable[first, middle].BestMode == C1.BarCode.DataMatrixEcc200EncodingMode.Auto)
						{
							cost = pathTable[first, middle].TotalCost + pathTable[middle + 1, first + span].Costs[leftIndex];
							if (leftIndex == (int)pathTable[first, middle].Segments[pathTable[first, middle].Segments.Length - 1].Mode)
							{
								cost -= pathTable[first, middle].Segments[pathTable[first, middle].Segments.Length - 1].Codewords + pathTable[middle + 1, first + span].Costs[leftIndex] - CountCodewords(mode, pathTable[first, middle].Segments[pathTable[first, middle].Segments.Length - 1].Units + pathTable[middle + 1, first + span].Lengths[leftIndex], first, first + span + 1 - pathTable[first, middle].Segments[pathTable[first, middle].Segments.Length - 1].Start);
							}
							if (cost > 0 && cost < bestCost)
							{
								leftMode = C1.BarCode.DataMatrixEcc200EncodingMode.Auto;
								rightMode = mode;
								bestCost = cost;
								split = middle;
							}
						}
					}
				}
				// A single-mode side becomes one new segment with that cell's units and cost, a
				// mixed side contributes its stored segments, and neighbours of the same mode are
				// then merged.
				List<EncodingSegment> list = new List<EncodingSegment>();
				if (leftMode != C1.BarCode.DataMatrixEcc200EncodingMode.Auto)
				{
					list.Add(new EncodingSegment(leftMode, first, split - first + 1, pathTable[first, split].Lengths[(int)leftMode], pathTable[first, split].Costs[(int)leftMode]));
				}
				else
				{
					list.AddRange(pathTable[first, split].Segments);
				}
				if (rightMode != C1.BarCode.DataMatrixEcc200EncodingMode.Auto)
				{
					list.Add(new EncodingSegment(rightMode, split + 1, first + span - split, pathTable[split + 1, first + span].Lengths[(int)rightMode], pathTable[split + 1, first + span].Costs[(int)rightMode]));
				}
				else
				{
					list.AddRange(pathTable[split + 1, first + span].Segments);
				}
				node.TotalCost = bestCost;
				node.BestMode = ((leftMode == rightMode && leftMode != C1.BarCode.DataMatrixEcc200EncodingMode.Auto) ? leftMode : C1.BarCode.DataMatrixEcc200EncodingMode.Auto);
				node.Segments = MergeSegments(list.ToArray());
				pathTable[first, first + span] = node;
			}
		}
		return pathTable[0, length - 1].Segments;
	}

	/// <summary>
	/// Counts the values a mode needs for h[start .. start+length-1]. ASCII needs one per byte, two
	/// for extended bytes except FNC1, and one per digit pair. C40/Text needs one or two per byte
	/// by shift, two for FNC1, and two more for extended bytes. X12 and EDIFACT return -1 at the
	/// first byte outside their set. "Ab" gives 3 in both C40 and Text.
	/// </summary>
	private int CountUnits(C1.BarCode.DataMatrixEcc200EncodingMode mode, int start, int length)
	{
		int units = 0;
		for (int i = start; i < start + length; i++)
		{
			byte value = h[i];
			switch (mode)
			{
			case C1.BarCode.DataMatrixEcc200EncodingMode.ASCII:
				units += ((value > 127 && value != 241) ? 2 : 1);
				// The pair check stays inside the range, so a digit pair split by a segment end
				// counts as two.
				if (i < start + length - 1 && CodewordEncoder.IsDigit(value) && CodewordEncoder.IsDigit(h[i + 1]))
				{
					i++;
				}
				break;
			case C1.BarCode.DataMatrixEcc200EncodingMode.C40:
			case C1.BarCode.DataMatrixEcc200EncodingMode.Text:
				if (value == 241)
				{
					value = 155;
				}
				else if (value > 127)
				{
					units += 2;
					value -= 128;
				}
				units += ((CodewordEncoder.GetShiftCount(mode, value) == 0) ? 1 : 2);
				break;
			case C1.BarCode.DataMatrixEcc200EncodingMode.X12:
				if (CodewordEncoder.GetX12Value(value) == byte.MaxValue)
				{
					units = -1;
				}
				else
				{
					units++;
				}
				break;
			case C1.BarCode.DataMatrixEcc200EncodingMode.EDIFACT:
				if (CodewordEncoder.GetEdifactValue(value) == byte.MaxValue)
				{
					units = -1;
				}
				else
				{
					units++;
				}
				break;
			case C1.BarCode.DataMatrixEcc200EncodingMode.Base256:
				units++;
				break;
			}
			if (units < 0)
			{
				return units;
			}
		}
		return units;
	}

	/// <summary>
	/// Turns units into codewords including latch and unlatch, and passes -1 on. C40/Text take two
	/// per started triple plus two, so 4 units give 6. X12 takes one less with one value left over,
	/// or with two left over that are both digits. EDIFACT adds the unlatch character, packs four
	/// into three and adds the latch, so 5 characters give 6. Base256 adds the latch and a one- or
	/// two-byte length, so 300 bytes give 303.
	/// </summary>
	private int CountCodewords(C1.BarCode.DataMatrixEcc200EncodingMode mode, int units, int start, int length)
	{
		if (units < 0)
		{
			return -1;
		}
		int result = 0;
		switch (mode)
		{
		case C1.BarCode.DataMatrixEcc200EncodingMode.ASCII:
			result = units;
			break;
		case C1.BarCode.DataMatrixEcc200EncodingMode.C40:
		case C1.BarCode.DataMatrixEcc200EncodingMode.Text:
			result = (units + 2) / 3 * 2 + 2;
			break;
		case C1.BarCode.DataMatrixEcc200EncodingMode.X12:
			result = (units + 2) / 3 * 2 + 2;
			if (units % 3 == 1 || (units % 3 == 2 && CodewordEncoder.IsDigit(h[start + length - 2]) && CodewordEncoder.IsDigit(h[start + length - 1])))
			{
				result--;
			}
			break;
		case C1.BarCode.DataMatrixEcc200EncodingMode.EDIFACT:
			units++;
			result = units / 4 * 3 + units % 4 + 1;
			break;
		case C1.BarCode.DataMatrixEcc200EncodingMode.Base256:
			result = units + 1 + ((units > 249) ? 2 : 1);
			break;
		}
		return result;
	}

	/// <summary>
	/// Ceiling with a small tolerance, so a sum of thirds that lands a hair above a whole number,
	/// such as 2.0000001, rounds to 2, not 3.
	/// </summary>
	private double RoundUp(double value)
	{
		return Math.Ceiling(value - 1E-05);
	}

	/// <summary>
	/// Recounts codewords from the segment's bytes instead of trusting its stored Units and
	/// Codewords.
	/// </summary>
	private int GetSegmentCodewords(EncodingSegment segment)
	{
		return CountCodewords(segment.Mode, CountUnits(segment.Mode, segment.Start, segment.Length), segment.Start, segment.Length);
	}

	private void WriteSegment(EncodingSegment segment, ref int position)
	{
		switch (segment.Mode)
		{
		case C1.BarCode.DataMatrixEcc200EncodingMode.ASCII:
			EncodeAscii(segment.Start, segment.Length, ref position);
			break;
		case C1.BarCode.DataMatrixEcc200EncodingMode.C40:
			EncodeC40(segment.Start, segment.Length, ref position);
			break;
		case C1.BarCode.DataMatrixEcc200EncodingMode.Text:
			EncodeText(segment.Start, segment.Length, ref position);
			break;
		case C1.BarCode.DataMatrixEcc200EncodingMode.X12:
			EncodeX12(segment.Start, segment.Length, ref position);
			break;
		case C1.BarCode.DataMatrixEcc200EncodingMode.EDIFACT:
			EncodeEdifact(segment.Start, segment.Length, ref position);
			break;
		case C1.BarCode.DataMatrixEcc200EncodingMode.Base256:
			EncodeBase256(segment.Start, segment.Length, ref position);
			break;
		}
	}

	/// <summary>
	/// FNC1 becomes 232. An extended byte becomes 235 followed by the byte minus 127. Two digits
	/// inside the range become 130 plus their value ("12" gives 142). Anything else becomes the
	/// byte plus 1 ('A' gives 66).
	/// </summary>
	private void EncodeAscii(int start, int length, ref int position)
	{
		for (int i = start; i < start + length; i++)
		{
			CharClass charClass = CodewordEncoder.GetCharClass(h[i]);
			if (charClass == CharClass.Fnc1)
			{
				nv[position++] = 232;
			}
			else if (charClass == CharClass.Extended)
			{
				nv[position++] = 235;
				nv[position++] = (byte)(h[i] - 127);
			}
			else if (i < start + length - 1 && charClass == CharClass.Digit && CodewordEncoder.GetCharClass(h[i + 1]) == CharClass.Digit)
			{
				nv[position++] = (byte)((h[i] - 48) * 10 + (h[i + 1] - 48) + 130);
				i++;
			}
			else
			{
				nv[position++] = (byte)(h[i] + 1);
			}
		}
	}

	private void EncodeC40(int start, int length, ref int position)
	{
		EncodeTriples(C1.BarCode.DataMatrixEcc200EncodingMode.C40, start, length, ref position);
	}

	private void EncodeText(int start, int length, ref int position)
	{
		EncodeTriples(C1.BarCode.DataMatrixEcc200EncodingMode.Text, start, length, ref position);
	}

	private void EncodeX12(int start, int length, ref int position)
	{
		EncodeTriples(C1.BarCode.DataMatrixEcc200EncodingMode.X12, start, length, ref position);
	}

	/// <summary>
	/// Writes the latch, then the EncodeCharacter values packed three into two codewords as 1600*v1
	/// + 40*v2 + v3 + 1, high byte first. "ABC" in C40 (14, 15, 16) gives 23017, written as 89 and
	/// 233. Full triples stop when fewer than two codewords remain in the symbol.
	/// </summary>
	private void EncodeTriples(C1.BarCode.DataMatrixEcc200EncodingMode mode, int start, int length, ref int position)
	{
		uint value = 0u;
		byte shift = 0;
		byte[] values = null;
		Queue<byte> queue = new Queue<byte>();
		int index = start;
		switch (mode)
		{
		case C1.BarCode.DataMatrixEcc200EncodingMode.C40:
			nv[position++] = 230;
			break;
		case C1.BarCode.DataMatrixEcc200EncodingMode.Text:
			nv[position++] = 239;
			break;
		case C1.BarCode.DataMatrixEcc200EncodingMode.X12:
			nv[position++] = 238;
			break;
		}
		while (index < start + length)
		{
			values = CodewordEncoder.EncodeCharacter(mode, h[index++]);
			for (int j = 0; j < values.Length; j++)
			{
				queue.Enqueue(values[j]);
			}
		}
		while (position <= symbol.DataCodewords - 2 && queue.Count >= 3)
		{
			value = 0u;
			for (shift = 0; shift < 3; shift++)
			{
				value *= 40;
				if (queue.Count > 0)
				{
					value += queue.Dequeue();
				}
			}
			value++;
			nv[position++] = (byte)(value >> 8);
			nv[position++] = (byte)(value & 0xFFu);
		}
		bool unlatch = true;
		// With room for a pair, X12 unlatches and writes the pending bytes as ASCII, while C40 and
		// Text pad the triple with zeros, write one more pair and then the unlatch. With less room
		// the last input byte goes out as ASCII with no unlatch. For an extended last byte in C40
		// or Text, the codeword two back is first replaced by the unlatch and position steps back
		// one.
		if (queue.Count > 0)
		{
			int remaining = symbol.DataCodewords - position;
			unlatch = false;
			if (remaining >= 2)
			{
				if (mode == C1.BarCode.DataMatrixEcc200EncodingMode.X12)
				{
					nv[position++] = 254;
					EncodeAscii(index - queue.Count, queue.Count, ref position);
				}
				else
				{
					unlatch = true;
					value = 0u;
					for (shift = 0; shift < 3; shift++)
					{
						value *= 40;
						if (queue.Count > 0)
						{
							value += queue.Dequeue();
						}
					}
					value++;
					nv[position++] = (byte)(value >> 8);
					nv[position++] = (byte)(value & 0xFFu);
				}
			}
			else
			{
				byte last = h[index - 1];
				if (mode == C1.BarCode.DataMatrixEcc200EncodingMode.X12)
				{
					EncodeAscii(index - 1, 1, ref position);
				}
				else
				{
					if (last > 127)
					{
						nv[position - 2] = 254;
						position--;
					}
					EncodeAscii(index - 1, 1, ref position);
				}
			}
		}
		// The unlatch is left out when the run ends exactly at the last data codeword, the case
		// EncodeSegments and CountCodewords allow for.
		if (unlatch && position < symbol.DataCodewords)
		{
			nv[position++] = 254;
		}
	}

	/// <summary>
	/// Writes the latch, then groups of up to four 6-bit values in three codewords, adding unlatch
	/// value 31 after the last character. A group of n values fills the top 6n bits, so two values
	/// use 12 bits over two bytes with the low four bits zero. Groups start only while more than
	/// two codewords remain. Any unwritten bytes then go out as ASCII up to the end of h.
	/// </summary>
	private void EncodeEdifact(int start, int length, ref int position)
	{
		nv[position++] = 240;
		int count = 0;
		int bits = 0;
		int index = start;
		bool unlatched = false;
		while (index < start + length && symbol.DataCodewords - position > 2)
		{
			count = 0;
			bits = 0;
			while (count < 4)
			{
				count++;
				byte value = 0;
				if (index < start + length)
				{
					value = CodewordEncoder.GetEdifactValue(h[index++]);
					if (value == byte.MaxValue)
					{
						throw new C1.BarCode.BarCodeException(C1.BarCode.BarCodeException.EnumErrorCode.BadValue);
					}
				}
				else if (index == start + length)
				{
					value = 31;
					unlatched = true;
					index++;
				}
				else
				{
					count--;
					break;
				}
				bits <<= 6;
				bits |= value;
			}
			switch (count)
			{
			case 1:
				nv[position++] = (byte)(bits << 2);
				break;
			case 2:
				nv[position++] = (byte)(bits >> 4);
				nv[position++] = (byte)(bits << 4);
				break;
			case 3:
				nv[position++] = (byte)(bits >> 10);
				nv[position++] = (byte)(bits >> 2);
				nv[position++] = (byte)(bits << 6);
				break;
			case 4:
				nv[position++] = (byte)(bits >> 16);
				nv[position++] = (byte)(bits >> 8);
				nv[position++] = (byte)bits;
				break;
			}
		}
		if (index < start + length)
		{
			EncodeAscii(index, h.Length - index, ref position);
		}
		else if (!unlatched && position < symbol.DataCodewords - 2)
		{
			nv[position++] = 124;
		}
	}

	/// <summary>
	/// Writes the latch, a length field (two bytes above 249, else one) and the bytes, each
	/// scrambled by Randomize with limit 255. In nv[position++] = Randomize(..., position, ...) the
	/// index is taken before the argument, so the position passed is the codeword's 1-based place.
	/// </summary>
	private void EncodeBase256(int start, int length, ref int position)
	{
		nv[position++] = 231;
		if (length > 249)
		{
			nv[position++] = Randomize((byte)(249 + length / 249), position, byte.MaxValue);
		}
		nv[position++] = Randomize((byte)(length % 250), position, byte.MaxValue);
		for (int i = start; i < start + length; i++)
		{
			nv[position++] = Randomize(h[i], position, byte.MaxValue);
		}
	}

	/// <summary>
	/// The first pad stays 129. Later pads are scrambled with limit 253 at 1-based position i + 1,
	/// so the pad at index 1 becomes 129 + (149*2 mod 253) + 1 = 175.
	/// </summary>
	private void PadRemaining(int start)
	{
		for (int i = start; i < symbol.DataCodewords; i++)
		{
			nv[i] = ((i != start) ? Randomize(129, i + 1, 253) : ((byte)129));
		}
	}

	/// <summary>
	/// Splits the data codewords into ErrorBlocks interleaved blocks, block b taking codewords b,
	/// b+B, b+2B and so on. It computes ErrorCodewords/B check codewords per block and writes them
	/// interleaved the same way after the data. For 144x144, 1558 does not divide by 10, so the
	/// block length is raised to 156 and the index test ends blocks 8 and 9 at 155.
	/// </summary>
	private void AddErrorCorrection()
	{
		int blockLength = symbol.DataCodewords / symbol.ErrorBlocks;
		int errorLength = symbol.ErrorCodewords / symbol.ErrorBlocks;
		if (symbol.SymbolRows == 144)
		{
			blockLength++;
		}
		// The array is reused for every block; count tells the encoder how much of it is valid.
		byte[] block = new byte[blockLength];
		for (int blockIndex = 0; blockIndex < symbol.ErrorBlocks; blockIndex++)
		{
			int count = 0;
			int index = blockIndex;
			while (count < blockLength && index < symbol.DataCodewords)
			{
				block[count] = nv[index];
				count++;
				index += symbol.ErrorBlocks;
			}
			byte[] errorCodes = ReedSolomon.Encode(block, 0, count, errorLength);
			index = blockIndex;
			// With IsCompact on the 144x144 size, block b's check codewords go to slot (b + 2) mod
			// ErrorBlocks.
			if (IsCompact && symbol.SymbolRows == 144)
			{
				index = (index + 2) % symbol.ErrorBlocks;
			}
			int k = 0;
			while (k < errorCodes.Length)
			{
				nv[symbol.DataCodewords + index] = errorCodes[k];
				k++;
				index += symbol.ErrorBlocks;
			}
		}
	}

	/// <summary>
	/// Each region row and column loses two border modules, so a 32x32 symbol with 2x2 regions maps
	/// 28x28 bits, which PlaceModules fills from nv.
	/// </summary>
	protected override void PostProcessSymbol()
	{
		base.PostProcessSymbol();
		int regionRows = GetRegionRowCount(symbol.RegionCount);
		int regionColumns = symbol.RegionCount / regionRows;
		int rows = symbol.SymbolRows - regionRows * 2;
		int columns = symbol.SymbolColumns - regionColumns * 2;
		modules = new bool?[rows, columns];
		PlaceModules(rows, columns);
	}

	/// <summary>
	/// Walks the diagonal ECC200 placement. It starts at row 4, column 0 and sweeps up-right then
	/// down-left, placing the next codeword in PlaceUtah's eight-module shape at cells not yet set.
	/// Corner shapes are inserted when the sweep meets their trigger points for the matrix size. An
	/// unset bottom-right 2x2 gets a fixed pattern with its diagonal dark.
	/// </summary>
	private void PlaceModules(int rows, int columns)
	{
		int codeword = 0;
		int row = 4;
		int column = 0;
		do
		{
			if (row == rows && column == 0)
			{
				PlaceCornerA(rows, columns, codeword++);
			}
			if (row == rows - 2 && column == 0 && columns % 4 != 0)
			{
				PlaceCornerB(rows, columns, codeword++);
			}
			if (row == rows - 2 && column == 0 && columns % 8 == 4)
			{
				PlaceCornerC(rows, columns, codeword++);
			}
			if (row == rows + 4 && column == 2 && columns % 8 == 0)
			{
				PlaceCornerD(rows, columns, codeword++);
			}
			do
			{
				if (row < rows && column >= 0 && !modules[row, column].HasValue)
				{
					PlaceUtah(rows, columns, row, column, codeword++);
				}
				row -= 2;
				column += 2;
			}
			while (row >= 0 && column < columns);
			row++;
			column += 3;
			do
			{
				if (row >= 0 && column < columns && !modules[row, column].HasValue)
				{
					PlaceUtah(rows, columns, row, column, codeword++);
				}
				row += 2;
				column -= 2;
			}
			while (row < rows && column >= 0);
			row += 3;
			column++;
		}
		while (row < rows || column < columns);
		if (!modules[rows - 1, columns - 1].HasValue)
		{
			modules[rows - 1, columns - 1] = modules[rows - 2, columns - 2] = true;
			modules[rows - 2, columns - 1] = modules[rows - 1, columns - 2] = false;
		}
	}

	/// <summary>
	/// Bit 1 is the most significant bit of nv[codeword] and bit 8 the least. A coordinate off the
	/// top or left edge wraps to the opposite edge with a shift that depends on the matrix size.
	/// </summary>
	private void PlaceBit(int rows, int columns, int row, int column, int codeword, int bit)
	{
		if (row < 0)
		{
			row += rows;
			column += 4 - (rows + 4) % 8;
		}
		if (column < 0)
		{
			column += columns;
			row += 4 - (columns + 4) % 8;
		}
		// 8 - bit is evaluated before the shift, so bit 1 uses mask 128 and bit 8 mask 1.
		byte mask = (byte)(1 << 8 - bit);
		modules[row, column] = (nv[codeword] & mask) != 0;
	}

	/// <summary>
	/// The shape's lower-right cell is (row, column) and holds bit 8; cells above or left of the
	/// edge are wrapped by PlaceBit.
	/// </summary>
	private void PlaceUtah(int rows, int columns, int row, int column, int codeword)
	{
		PlaceBit(rows, columns, row - 2, column - 2, codeword, 1);
		PlaceBit(rows, columns, row - 2, column - 1, codeword, 2);
		PlaceBit(rows, columns, row - 1, column - 2, codeword, 3);
		PlaceBit(rows, columns, row - 1, column - 1, codeword, 4);
		PlaceBit(rows, columns, row - 1, column, codeword, 5);
		PlaceBit(rows, columns, row, column - 2, codeword, 6);
		PlaceBit(rows, columns, row, column - 1, codeword, 7);
		PlaceBit(rows, columns, row, column, codeword, 8);
	}

	/// <summary>
	/// Corner shapes split one codeword between cells on the bottom-left and top-right edges, where
	/// the normal shape would not fit.
	/// </summary>
	private void PlaceCornerA(int rows, int columns, int codeword)
	{
		PlaceBit(rows, columns, rows - 1, 0, codeword, 1);
		PlaceBit(rows, columns, rows - 1, 1, codeword, 2);
		PlaceBit(rows, columns, rows - 1, 2, codeword, 3);
		PlaceBit(rows, columns, 0, columns - 2, codeword, 4);
		PlaceBit(rows, columns, 0, columns - 1, codeword, 5);
		PlaceBit(rows, columns, 1, columns - 1, codeword, 6);
		PlaceBit(rows, columns, 2, columns - 1, codeword, 7);
		PlaceBit(rows, columns, 3, columns - 1, codeword, 8);
	}

	private void PlaceCornerB(int rows, int columns, int codeword)
	{
		PlaceBit(rows, columns, rows - 3, 0, codeword, 1);
		PlaceBit(rows, columns, rows - 2, 0, codeword, 2);
		PlaceBit(rows, columns, rows - 1, 0, codeword, 3);
		PlaceBit(rows, columns, 0, columns - 4, codeword, 4);
		PlaceBit(rows, columns, 0, columns - 3, codeword, 5);
		PlaceBit(rows, columns, 0, columns - 2, codeword, 6);
		PlaceBit(rows, columns, 0, columns - 1, codeword, 7);
		PlaceBit(rows, columns, 1, columns - 1, codeword, 8);
	}

	private void PlaceCornerC(int rows, int columns, int codeword)
	{
		PlaceBit(rows, columns, rows - 3, 0, codeword, 1);
		PlaceBit(rows, columns, rows - 2, 0, codeword, 2);
		PlaceBit(rows, columns, rows - 1, 0, codeword, 3);
		PlaceBit(rows, columns, 0, columns - 2, codeword, 4);
		PlaceBit(rows, columns, 0, columns - 1, codeword, 5);
		PlaceBit(rows, columns, 1, columns - 1, codeword, 6);
		PlaceBit(rows, columns, 2, columns - 1, codeword, 7);
		PlaceBit(rows, columns, 3, columns - 1, codeword, 8);
	}

	private void PlaceCornerD(int rows, int columns, int codeword)
	{
		PlaceBit(rows, columns, rows - 1, 0, codeword, 1);
		PlaceBit(rows, columns, rows - 1, columns - 1, codeword, 2);
		PlaceBit(rows, columns, 0, columns - 3, codeword, 3);
		PlaceBit(rows, columns, 0, columns - 2, codeword, 4);
		PlaceBit(rows, columns, 0, columns - 1, codeword, 5);
		PlaceBit(rows, columns, 1, columns - 3, codeword, 6);
		PlaceBit(rows, columns, 1, columns - 2, codeword, 7);
		PlaceBit(rows, columns, 1, columns - 1, codeword, 8);
	}

	/// <summary>
	/// Two regions sit side by side; the other counts form square grids, and any unlisted count
	/// throws.
	/// </summary>
	private int GetRegionRowCount(int regions)
	{
		switch (regions)
		{
		case 1:
		case 2:
			return 1;
		case 4:
			return 2;
		case 16:
			return 4;
		case 36:
			return 6;
		default:
			throw new ArgumentException("regions");
		}
	}

	/// <summary>
	/// Adds (149 * position mod limit) + 1 and wraps past limit + 1; * and % evaluate left to
	/// right. With limit 255 a sum of 300 becomes 44.
	/// </summary>
	private static byte Randomize(byte value, int position, byte limit)
	{
		int result = value + 149 * position % limit + 1;
		if (result > limit + 1)
		{
			return (byte)(result - limit - 1);
		}
		return (byte)result;
	}

	protected override void ApplyMargins()
	{
		// m starts at a floor of 250, and a desired width only raises it.
		m = 250.0;
		if (q != -1)
		{
			m_r();
		}
		// A set v.Width is shared evenly over the columns, so 10000 over 20 columns gives 500; an
		// unset width (-1) or a smaller share keeps the current m.
		double width = ((v.Width != -1.0) ? (v.Width / (double)symbol.SymbolColumns) : m);
		if (width < m)
		{
			width = m;
		}
		m = width;
		base.ApplyMargins();
	}

	/// <summary>
	/// k is m scaled by r / q when q is set, with 1 as the floor. The size is columns times m by
	/// rows times m, each truncated, so a 10x10 symbol with m 250 measures 2500 by 2500.
	/// </summary>
	protected override C1.Win.Interop.Size CalculateSize()
	{
		C1.Win.Interop.Size size = new C1.Win.Interop.Size(0.0, 0.0);
		int rows = symbol.SymbolRows;
		k = m;
		if (q != -1)
		{
			k = k * (double)r / (double)q;
		}
		if (k < 1.0)
		{
			k = 1.0;
		}
		j = (double)symbol.SymbolColumns * m;
		size.Width = (int)j;
		size.Height = (double)(int)((double)rows * m);
		return size;
	}

	/// <summary>
	/// Each region's border starts at (x, y) and its data one module in; the next region starts
	/// RegionColumns + 2 modules to the right. The row step also uses RegionColumns, which equals
	/// RegionRows in every table entry with more than one region row.
	/// </summary>
	protected override void DrawBars(C1.BarCode.IDrawingDevice device, Color color)
	{
		int regionRows = GetRegionRowCount(symbol.RegionCount);
		int regionColumns = symbol.RegionCount / regionRows;
		double x = 0.0 * k;
		double y = 0.0 * m;
		for (int row = 0; row < regionRows; row++)
		{
			x = 0.0 * m;
			for (int column = 0; column < regionColumns; column++)
			{
				DrawFinderPattern(device, color, x, y);
				// row * RegionRows and column * RegionColumns locate this region's block inside
				// the shared mapping matrix.
				DrawRegion(device, color, x + m, y + k, row * symbol.RegionRows, column * symbol.RegionColumns);
				x += (double)(symbol.RegionColumns + 2) * m;
			}
			y += (double)(symbol.RegionColumns + 2) * k;
		}
	}

	/// <summary>
	/// The top edge alternates, starting dark at the left corner, and the bottom edge is solid. The
	/// left side is solid and the right side dark on odd rows. Each module is one m_h rectangle, m
	/// wide and k high.
	/// </summary>
	private void DrawFinderPattern(C1.BarCode.IDrawingDevice device, Color color, double x, double y)
	{
		double left = x;
		double top = y;
		double right = x + (double)(symbol.RegionColumns + 1) * m;
		double bottom = y + (double)(symbol.RegionRows + 1) * k;
		for (int i = 0; i <= symbol.RegionColumns + 1; i++)
		{
			if ((i & 1) == 0)
			{
				m_h(device, color, x, top, x + m, top + k);
			}
			m_h(device, color, x, bottom, x + m, bottom + k);
			x += m;
		}
		for (int j = 1; j <= symbol.RegionRows; j++)
		{
			y += k;
			m_h(device, color, left, y, left + m, y + k);
			if ((j & 1) != 0)
			{
				m_h(device, color, right, y, right + m, y + k);
			}
		}
	}

	/// <summary>
	/// One rectangle per true cell of this region's block; null and false cells stay blank.
	/// </summary>
	private void DrawRegion(C1.BarCode.IDrawingDevice device, Color color, double x, double y, int rowOffset, int columnOffset)
	{
		for (int row = 0; row < symbol.RegionRows; row++)
		{
			for (int column = 0; column < symbol.RegionColumns; column++)
			{
				if (modules[row + rowOffset, column + columnOffset].GetValueOrDefault())
				{
					double xLeft = x + (double)column * m;
					double yTop = y + (double)row * k;
					m_h(device, color, xLeft, yTop, xLeft + m, yTop + k);
				}
			}
		}
	}
}
