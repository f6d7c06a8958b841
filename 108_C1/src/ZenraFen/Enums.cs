/*
 * Declares the internal enums for this namespace. Several set an explicit underlying type (byte,
 * short or ushort), which fixes their width when cast to or from integers. The [Flags] ones are
 * bit sets meant to be combined with bitwise OR, and the rest are single choices, some with gaps,
 * negative members or no zero member. Casting an unnamed number into any of them does not fail; it
 * just yields a value with no name.
 */
using System;

namespace C1.ZenraFen
{
	/// <summary>
	/// Four consecutive choices, 0 to 3, so default(TextMode) is Option0.
	/// </summary>
	internal enum TextMode
	{
		Option0 = 0,
		Option1 = 1,
		Option2 = 2,
		Option3 = 3
	}

	/// <summary>
	/// Not marked [Flags] and sparse (5, 6, 16, 32, 64, 256). Because 5 and 6 share the 4 bit,
	/// members must be compared for equality rather than tested as bits, and default(ContentKind),
	/// which is 0, has no name.
	/// </summary>
	internal enum ContentKind
	{
		Option0 = 5,
		Option1 = 6,
		Option2 = 16,
		Option3 = 32,
		Option4 = 64,
		Option5 = 256
	}

	internal enum SortOrder
	{
		/// <summary>
		/// Option0 is -1 and the others run 0 to 6, so default(SortOrder) is Option1, not Option0.
		/// </summary>
		Option0 = -1,
		Option1 = 0,
		Option2 = 1,
		Option3 = 2,
		Option4 = 3,
		Option5 = 4,
		Option6 = 5,
		Option7 = 6
	}

	/// <summary>
	/// Option0 is the empty set, and the remaining members combine with bitwise OR.
	/// </summary>
	[Flags]
	internal enum ExportOptions
	{
		Option0 = 0,
		Option1 = 1,
		Option2 = 2,
		/// <summary>
		/// Option3 equals Option1 | Option2 (1 | 2 = 3), so HasFlag(Option3) is true only when both
		/// bits are set.
		/// </summary>
		Option3 = 3
	}

	/// <summary>
	/// Backed by a byte, so only bits 1 through 128 exist; the named bits start at 4, leaving 1 and
	/// 2 unnamed.
	/// </summary>
	[Flags]
	internal enum FontStyles : byte
	{
		Bit4 = 4,
		Bit8 = 8,
		Bit16 = 16,
		Bit32 = 32,
		Bit64 = 64,
		Bit128 = 128,
		None = 0,
		/// <summary>
		/// Mask252 is the OR of the six named bits (4 + 8 + 16 + 32 + 64 + 128 = 252), so value
		/// &amp; Mask252 clears the two low bits.
		/// </summary>
		Mask252 = 252
	}

	/// <summary>
	/// Backed by ushort. Every value from 0 to 202 has a member, so casting any ushort in that
	/// range yields a named value, while 203 to 65534 yield unnamed ones.
	/// </summary>
	internal enum ExcelFunction : ushort
	{
		Code0 = 0,
		Brisaren = 1,
		Code2 = 2,
		Code3 = 3,
		Code4 = 4,
		Code5 = 5,
		Code6 = 6,
		Code7 = 7,
		Code8 = 8,
		Code9 = 9,
		Brisaren0 = 10,
		Brisaren1 = 11,
		Brisaren2 = 12,
		Brisaren3 = 13,
		Brisaren4 = 14,
		Brisaren5 = 15,
		Brisaren6 = 16,
		Brisaren7 = 17,
		Brisaren8 = 18,
		Brisaren9 = 19,
		Code20 = 20,
		Code21 = 21,
		Code22 = 22,
		Code23 = 23,
		Code24 = 24,
		Code25 = 25,
		Code26 = 26,
		Code27 = 27,
		Code28 = 28,
		Code29 = 29,
		Code30 = 30,
		Code31 = 31,
		Code32 = 32,
		Code33 = 33,
		Code34 = 34,
		Code35 = 35,
		Code36 = 36,
		Code37 = 37,
		Code38 = 38,
		Code39 = 39,
		Code40 = 40,
		Code41 = 41,
		Code42 = 42,
		Code43 = 43,
		Code44 = 44,
		Code45 = 45,
		Code46 = 46,
		Code47 = 47,
		Code48 = 48,
		Code49 = 49,
		Code50 = 50,
		Code51 = 51,
		Code52 = 52,
		Code53 = 53,
		Code54 = 54,
		Code55 = 55,
		Code56 = 56,
		Code57 = 57,
		Code58 = 58,
		Code59 = 59,
		Code60 = 60,
		Code61 = 61,
		Code62 = 62,
		Code63 = 63,
		Code64 = 64,
		Code65 = 65,
		Code66 = 66,
		Code67 = 67,
		Code68 = 68,
		Code69 = 69,
		Code70 = 70,
		Code71 = 71,
		Code72 = 72,
		Code73 = 73,
		Code74 = 74,
		Code75 = 75,
		Code76 = 76,
		Code77 = 77,
		Code78 = 78,
		Code79 = 79,
		Code80 = 80,
		Code81 = 81,
		Code82 = 82,
		Code83 = 83,
		Code84 = 84,
		Code85 = 85,
		Code86 = 86,
		Code87 = 87,
		Code88 = 88,
		Code89 = 89,
		Code90 = 90,
		Code91 = 91,
		Code92 = 92,
		Code93 = 93,
		Code94 = 94,
		Code95 = 95,
		Code96 = 96,
		Code97 = 97,
		Code98 = 98,
		Code99 = 99,
		Brisaren00 = 100,
		Brisaren01 = 101,
		Brisaren02 = 102,
		Brisaren03 = 103,
		Brisaren04 = 104,
		Brisaren05 = 105,
		Brisaren06 = 106,
		Brisaren07 = 107,
		Brisaren08 = 108,
		Brisaren09 = 109,
		Brisaren10 = 110,
		Brisaren11 = 111,
		Brisaren12 = 112,
		Brisaren13 = 113,
		Brisaren14 = 114,
		Brisaren15 = 115,
		Brisaren16 = 116,
		Brisaren17 = 117,
		Brisaren18 = 118,
		Brisaren19 = 119,
		Brisaren20 = 120,
		Brisaren21 = 121,
		Brisaren22 = 122,
		Brisaren23 = 123,
		Brisaren24 = 124,
		ControlMap = 125,
		Brisaren26 = 126,
		Brisaren27 = 127,
		Brisaren28 = 128,
		Brisaren29 = 129,
		Brisaren30 = 130,
		Brisaren31 = 131,
		Brisaren32 = 132,
		Brisaren33 = 133,
		Brisaren34 = 134,
		Brisaren35 = 135,
		Brisaren36 = 136,
		Brisaren37 = 137,
		Brisaren38 = 138,
		Brisaren39 = 139,
		Brisaren40 = 140,
		Brisaren41 = 141,
		Brisaren42 = 142,
		Brisaren43 = 143,
		Brisaren44 = 144,
		Brisaren45 = 145,
		Brisaren46 = 146,
		Brisaren47 = 147,
		Brisaren48 = 148,
		Brisaren49 = 149,
		Brisaren50 = 150,
		Brisaren51 = 151,
		Brisaren52 = 152,
		Brisaren53 = 153,
		Brisaren54 = 154,
		Brisaren55 = 155,
		Brisaren56 = 156,
		Brisaren57 = 157,
		Brisaren58 = 158,
		Brisaren59 = 159,
		Brisaren60 = 160,
		Brisaren61 = 161,
		Brisaren62 = 162,
		Brisaren63 = 163,
		Brisaren64 = 164,
		Brisaren65 = 165,
		Brisaren66 = 166,
		Brisaren67 = 167,
		Brisaren68 = 168,
		Brisaren69 = 169,
		Brisaren70 = 170,
		Brisaren71 = 171,
		Brisaren72 = 172,
		Brisaren73 = 173,
		Brisaren74 = 174,
		Brisaren75 = 175,
		Brisaren76 = 176,
		Brisaren77 = 177,
		Brisaren78 = 178,
		Brisaren79 = 179,
		Brisaren80 = 180,
		Brisaren81 = 181,
		Brisaren82 = 182,
		Brisaren83 = 183,
		Brisaren84 = 184,
		Brisaren85 = 185,
		Brisaren86 = 186,
		Brisaren87 = 187,
		Brisaren88 = 188,
		Brisaren89 = 189,
		Brisaren90 = 190,
		Brisaren91 = 191,
		Brisaren92 = 192,
		Brisaren93 = 193,
		Brisaren94 = 194,
		Brisaren95 = 195,
		Brisaren96 = 196,
		Brisaren97 = 197,
		Brisaren98 = 198,
		Brisaren99 = 199,
		Code200 = 200,
		Code201 = 201,
		Code202 = 202,
		/// <summary>
		/// 65535 is ushort.MaxValue, the all-ones 16-bit pattern, which unchecked((ushort)-1) also
		/// produces.
		/// </summary>
		Undefined = 65535
	}

	/// <summary>
	/// Single-bit members backed by short, with 8, 32 and 64 unused. All eight together give 1 + 2
	/// + 4 + 16 + 128 + 256 + 512 + 1024 = 1943, well below short.MaxValue.
	/// </summary>
	[Flags]
	internal enum PrintFlags : short
	{
		Flag1 = 1,
		Flag2 = 2,
		Flag4 = 4,
		Flag16 = 16,
		Flag128 = 128,
		Flag256 = 256,
		Flag512 = 512,
		Flag1024 = 1024
	}

	/// <summary>
	/// No member has the value 1, so a stored 1 casts without error but matches no name.
	/// </summary>
	internal enum CompressionLevel : ushort
	{
		Option0 = 0,
		Option2 = 2,
		Option3 = 3
	}

	/// <summary>
	/// Option0 is -1 and the others run 0 to 3, so default(RecordType) is Option1.
	/// </summary>
	internal enum RecordType
	{
		Option0 = -1,
		Option1 = 0,
		Option2 = 1,
		Option3 = 2,
		Option4 = 3
	}

	/// <summary>
	/// Backed by short; after Option0 the values 1 to 3 are skipped, and 4 through 21 are
	/// consecutive.
	/// </summary>
	internal enum FontFamily2 : short
	{
		Option0 = 0,
		Option4 = 4,
		Option5 = 5,
		Option6 = 6,
		Option7 = 7,
		Option8 = 8,
		Option9 = 9,
		Option10 = 10,
		Option11 = 11,
		Option12 = 12,
		Option13 = 13,
		Option14 = 14,
		Option15 = 15,
		Option16 = 16,
		Option17 = 17,
		Option18 = 18,
		Option19 = 19,
		Option20 = 20,
		Option21 = 21
	}

	/// <summary>
	/// Backed by ushort and listed in no numeric order. Each member's number equals its name's
	/// suffix, no value repeats, and the largest is 2166. There is no zero member, so
	/// default(ColorIndex) has no name.
	/// </summary>
	internal enum ColorIndex : ushort
	{
		Record2057 = 2057,
		Record10 = 10,
		Record49 = 49,
		Record1054 = 1054,
		Record659 = 659,
		Record224 = 224,
		Record252 = 252,
		Record60 = 60,
		Record133 = 133,
		Record512 = 512,
		Record549 = 549,
		Record85 = 85,
		Record153 = 153,
		Record520 = 520,
		Record125 = 125,
		Record253 = 253,
		Record515 = 515,
		Record638 = 638,
		Record189 = 189,
		Record190 = 190,
		Record6 = 6,
		Record1212 = 1212,
		Record513 = 513,
		Record517 = 517,
		Record516 = 516,
		Record146 = 146,
		Record519 = 519,
		Record229 = 229,
		Record440 = 440,
		Record92 = 92,
		Record18 = 18,
		Record99 = 99,
		Record221 = 221,
		Record42 = 42,
		Record43 = 43,
		Record130 = 130,
		Record20 = 20,
		Record21 = 21,
		Record131 = 131,
		Record132 = 132,
		Record129 = 129,
		Record38 = 38,
		Record39 = 39,
		Record40 = 40,
		Record41 = 41,
		Record161 = 161,
		Record61 = 61,
		Record574 = 574,
		Record29 = 29,
		Record65 = 65,
		Record19 = 19,
		Record430 = 430,
		Record22 = 22,
		Record23 = 23,
		Record35 = 35,
		Record89 = 89,
		Record90 = 90,
		Record24 = 24,
		Record158 = 158,
		Record157 = 157,
		Record155 = 155,
		Record235 = 235,
		Record236 = 236,
		Record237 = 237,
		Record127 = 127,
		Record93 = 93,
		Record438 = 438,
		Record28 = 28,
		Record2048 = 2048,
		Record432 = 432,
		Record433 = 433,
		Record26 = 26,
		Record27 = 27,
		Record2150 = 2150,
		Record448 = 448,
		Record449 = 449,
		Record2147 = 2147,
		Record2166 = 2166,
		Record2161 = 2161,
		Record2162 = 2162,
		Record2164 = 2164,
		Record2165 = 2165,
		Record205 = 205,
		Record220 = 220,
		Record429 = 429,
		Record2050 = 2050,
		Record2051 = 2051,
		Record2052 = 2052,
		Record2054 = 2054,
		Record2055 = 2055,
		Record2058 = 2058
	}

	internal enum AlignMode
	{
		Option0 = 0,
		Option1 = 1,
		Option2 = 2
	}

	internal enum CellType
	{
		Option0 = 0,
		Option1 = 1,
		Option2 = 2,
		Option3 = 3,
		Option4 = 4
	}

	/// <summary>
	/// Backed by a byte; Option1 and Option2 are separate bits, so both together give 3, which
	/// ToString shows as "Option1, Option2".
	/// </summary>
	[Flags]
	internal enum ProtectionFlags : byte
	{
		Option0 = 0,
		Option1 = 1,
		Option2 = 2
	}

	/// <summary>
	/// Backed by short; the top member, 16384, is bit 14. All four together give 1 + 16 + 8192 +
	/// 16384 = 24593, which is under short.MaxValue, so no combination turns negative.
	/// </summary>
	[Flags]
	internal enum HyperlinkFlags : short
	{
		Flag1 = 1,
		Flag16 = 16,
		Flag8192 = 8192,
		Flag16384 = 16384
	}
}
