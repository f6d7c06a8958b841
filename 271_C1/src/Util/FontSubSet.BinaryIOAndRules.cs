/*
 * Provides big-endian binary reading and writing for font data, plus the enums and immutable rule
 * types that describe OpenType layout tables. The reader and writer override the multi-byte
 * primitives of BinaryReader and BinaryWriter so that the most significant byte comes first, as
 * font files store it. The static Read methods on the rule classes take a reader and an absolute
 * offset. Each one jumps to that offset, decodes a length-prefixed record and then restores the
 * stream position, so callers can walk an offset array without tracking where they were.
 */
using System;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
using System.Drawing.Drawing2D;

namespace C1.Util
{
	#region FontSubSet

	public partial class FontSubSet
	{
		/// <summary>
		/// Reads integers, chars and floats most significant byte first; single bytes and byte
		/// arrays come unchanged from BinaryReader.
		/// </summary>
		public class BigEndianBinaryReader : BinaryReader
		{
			/// <summary>
			/// When true, Dispose skips base disposal, so the underlying stream outlives the
			/// reader. The one-argument constructor leaves this false.
			/// </summary>
			private bool _leaveOpen;
			/// <summary>
			/// Kept alongside the encoding given to the base reader; the overridden ReadChar below
			/// decodes two raw bytes and does not consult it.
			/// </summary>
			private System.Text.Encoding _encoding = System.Text.Encoding.Default;

			public BigEndianBinaryReader(Stream stream)
				: base(stream)
			{
			}

			public BigEndianBinaryReader(Stream stream, bool leaveOpen)
				: this(stream, System.Text.Encoding.Default, leaveOpen)
			{
			}

			internal BigEndianBinaryReader(Stream stream, System.Text.Encoding encoding)
				: this(stream, encoding, false)
			{
			}

			internal BigEndianBinaryReader(Stream stream, System.Text.Encoding encoding, bool leaveOpen)
				: base(stream, encoding)
			{
				_encoding = encoding;
				_leaveOpen = leaveOpen;
			}

			#region Properties

			/// <summary>
			/// Setting this changes only the stored field, not the encoding the base BinaryReader
			/// was built with.
			/// </summary>
			internal System.Text.Encoding Encoding
			{
				get { return _encoding; }
				set { _encoding = value; }
			}
			#endregion

			#region Methods

			/// <summary>
			/// Skipping base.Dispose entirely when leaving the stream open also leaves the base
			/// reader's own disposal undone.
			/// </summary>
			protected override void Dispose(bool disposing)
			{
				if (!_leaveOpen)
				{
					base.Dispose(disposing);
				}
			}

			public override short ReadInt16()
			{
				// The int sum wraps on the cast to short: bytes 0xFF 0xFE give 65534, which
				// becomes -2.
				return (short)((base.ReadByte() << 8) + base.ReadByte());
			}

			public override int ReadInt32()
			{
				// C# evaluates operands left to right, so the first byte read lands in the top
				// eight bits; bytes 0x00 0x01 0x00 0x00 give 65536.
				return (base.ReadByte() << 24) + (base.ReadByte() << 16) + (base.ReadByte() << 8) + base.ReadByte();
			}

			public override long ReadInt64()
			{
				// The high 32 bits are read first because the left operand is evaluated first; the
				// mask keeps the low word from sign-extending.
				return ((long)ReadUInt32() << 32) + (ReadUInt32() & 0x00000000ffffffffL);
			}

			public override ushort ReadUInt16()
			{
				return (ushort)((base.ReadByte() << 8) + base.ReadByte());
			}

			public override uint ReadUInt32()
			{
				// The uint casts keep the top byte from producing a negative intermediate, unlike
				// ReadInt32.
				return ((uint)base.ReadByte() << 24) + ((uint)base.ReadByte() << 16) + ((uint)base.ReadByte() << 8) + base.ReadByte();
			}

			public override ulong ReadUInt64()
			{
				return ((ulong)ReadUInt32() << 32) + (ReadUInt32() & 0x00000000ffffffffUL);
			}

			public override char ReadChar()
			{
				// Treats each char as a big-endian UTF-16 code unit of exactly two bytes, so
				// surrogate pairs come back as two separate chars.
				return (char)((base.ReadByte() << 8) + base.ReadByte());
			}

			public override char[] ReadChars(int count)
			{
				// Reads exactly count chars, that is 2 * count bytes, unlike the base method,
				// which decodes through the encoding.
				char[] rtn = new char[count];
				for (int i = 0; i < count; i++)
				{
					rtn[i] = ReadChar();
				}
				return rtn;
			}

			public override float ReadSingle()
			{
				// GetBytes and ToSingle both use machine byte order, so this round trip only
				// reinterprets the 32 bits already assembled big-endian as an IEEE float.
				return BitConverter.ToSingle(BitConverter.GetBytes(ReadUInt32()), 0);
			}

			public override double ReadDouble()
			{
				// Reuses the big-endian 64-bit read and reinterprets its bits as a double without
				// numeric conversion.
				return BitConverter.Int64BitsToDouble(ReadInt64());
			}

			#endregion Methods
		}

		/// <summary>
		/// Writes integers most significant byte first by splitting wider values into halves and
		/// sending the high half first.
		/// </summary>
		public class BigEndianBinaryWriter : BinaryWriter
		{
			private System.Text.Encoding _encoding = System.Text.Encoding.Default;

			public BigEndianBinaryWriter(Stream stream)
				: base(stream)
			{
			}

			public BigEndianBinaryWriter(Stream stream, System.Text.Encoding encoding)
				: base(stream, encoding)
			{
				_encoding = encoding;
			}

			#region Properties
			internal System.Text.Encoding Encoding
			{
				get { return _encoding; }
				set { _encoding = value; }
			}
			#endregion Properties

			#region Methods

			public override void Write(short value)
			{
				// The high byte goes out first, giving the big-endian order that ReadInt16 above
				// expects.
				base.Write((byte)(value >> 8));
				base.Write((byte)(value & EmbeddingLevelMask));
			}

			public override void Write(int value)
			{
				// Each 16-bit half goes through Write(short), so 0x01020304 is written as 01 02 03
				// 04.
				Write((short)(value >> 16));
				Write((short)(value & 0xffff));
			}

			public override void Write(long value)
			{
				Write((int)(value >> 32));
				// The high 32 bits go first, matching the reader's ReadInt64.
				Write((int)(value & 0x00000000ffffffffL));
			}

			public override void Write(string value)
			{
				// Unlike BinaryWriter.Write(string), this writes no length prefix; the chars are
				// encoded by the base writer's encoding through the inherited Write(char[]).
				Write(value.ToCharArray());
			}
			#endregion Methods
		}

		#region Layout Algorithm
		/// <summary>
		/// Numbers the glyph classes 1 to 4 as in an OpenType GDEF class definition, with 0 for
		/// glyphs that have no class.
		/// </summary>
		internal enum GlyphClassDef : byte
		{
			Unclassified = 0,
			Base = 1,
			Ligature,
			Mark,
			Component,
		}

		/// <summary>
		/// Packs three fields into one ushort: single-bit flags in bits 0 to 7, the break-after
		/// state in bits 8 and 9, and the width class in bits 14 and 15. MayNotBreak and
		/// AmbiguousWidth are both 0, so they are tested by masking, for example (flags &amp;
		/// BreakAfterMask) == MayNotBreak. Wide | CanBreak | WordStart is 0x8102.
		/// </summary>
		[Flags]
		public enum CodePointFlags : ushort
		{
			None = 0,
			GraphemeStart = 1,
			WordStart = 2,
			Sideways = 4,
			UprightIfTransformed = 8,
			SidewaysIfNotTransformed = Sideways | UprightIfTransformed,
			Whitespace = 16,
			Tabulation = 32,
			TabOrWhitespace = Whitespace | Tabulation,
			InlineObject = 64,
			SoftHyphen = 128,
			MayNotBreak = 0,
			CanBreak = 1 << 8,  // CanBreakAfter
			MustBreak = 2 << 8, // MustBreakAfter
			BreakAfterMask = CanBreak | MustBreak,
			AmbiguousWidth = 0,
			Narrow = 1 << 14,
			Wide = 2 << 14,
			NeutralWidth = Narrow | Wide,
			WidthMask = NeutralWidth
		}
		#endregion Layout Algorithm
		public enum FeatureTag
		{
			Unknown = 0,
			aalt = 1,
			abvf = 2,
			abvm = 3,
			abvs = 4,
			afrc = 5,
			akhn = 6,
			blwf = 7,
			blwm = 8,
			blws = 9,
			calt = 10,
			@case = 11,
			ccmp = 12,
			cfar = 13,
			cjct = 14,
			clig = 15,
			cpct = 16,
			cpsp = 17,
			cswh = 18,
			curs = 19,
			cv01 = 20,
			cv02 = 21,
			cv03 = 22,
			cv04 = 23,
			cv05 = 24,
			cv06 = 25,
			cv07 = 26,
			cv08 = 27,
			cv09 = 28,
			cv10 = 29,
			cv11 = 30,
			cv12 = 31,
			cv13 = 32,
			cv14 = 33,
			cv15 = 34,
			cv16 = 35,
			cv17 = 36,
			cv18 = 37,
			cv19 = 38,
			cv20 = 39,
			cv21 = 40,
			cv22 = 41,
			cv23 = 42,
			cv24 = 43,
			cv25 = 44,
			cv26 = 45,
			cv27 = 46,
			cv28 = 47,
			cv29 = 48,
			cv30 = 49,
			cv31 = 50,
			cv32 = 51,
			cv33 = 52,
			cv34 = 53,
			cv35 = 54,
			cv36 = 55,
			cv37 = 56,
			cv38 = 57,
			cv39 = 58,
			cv40 = 59,
			cv41 = 60,
			cv42 = 61,
			cv43 = 62,
			cv44 = 63,
			cv45 = 64,
			cv46 = 65,
			cv47 = 66,
			cv48 = 67,
			cv49 = 68,
			cv50 = 69,
			cv51 = 70,
			cv52 = 71,
			cv53 = 72,
			cv54 = 73,
			cv55 = 74,
			cv56 = 75,
			cv57 = 76,
			cv58 = 77,
			cv59 = 78,
			cv60 = 79,
			cv61 = 80,
			cv62 = 81,
			cv63 = 82,
			cv64 = 83,
			cv65 = 84,
			cv66 = 85,
			cv67 = 86,
			cv68 = 87,
			cv69 = 88,
			cv70 = 89,
			cv71 = 90,
			cv72 = 91,
			cv73 = 92,
			cv74 = 93,
			cv75 = 94,
			cv76 = 95,
			cv77 = 96,
			cv78 = 97,
			cv79 = 98,
			cv80 = 99,
			cv81 = 100,
			cv82 = 101,
			cv83 = 102,
			cv84 = 103,
			cv85 = 104,
			cv86 = 105,
			cv87 = 106,
			cv88 = 107,
			cv89 = 108,
			cv90 = 109,
			cv91 = 110,
			cv92 = 111,
			cv93 = 112,
			cv94 = 113,
			cv95 = 114,
			cv96 = 115,
			cv97 = 116,
			cv98 = 117,
			cv99 = 118,
			c2pc = 119,
			c2sc = 120,
			dist = 121,
			dlig = 122,
			dnom = 123,
			dtls = 124,
			expt = 125,
			falt = 126,
			fin2 = 127,
			fin3 = 128,
			fina = 129,
			flac = 130,
			frac = 131,
			fwid = 132,
			half = 133,
			haln = 134,
			halt = 135,
			hist = 136,
			hkna = 137,
			hlig = 138,
			hngl = 139,
			hojo = 140,
			hwid = 141,
			init = 142,
			isol = 143,
			ital = 144,
			jalt = 145,
			jp78 = 146,
			jp83 = 147,
			jp90 = 148,
			jp04 = 149,
			kern = 150,
			lfbd = 151,
			liga = 152,
			ljmo = 153,
			lnum = 154,
			locl = 155,
			ltra = 156,
			ltrm = 157,
			mark = 158,
			med2 = 159,
			medi = 160,
			mgrk = 161,
			mkmk = 162,
			mset = 163,
			nalt = 164,
			nlck = 165,
			nukt = 166,
			numr = 167,
			onum = 168,
			opbd = 169,
			ordn = 170,
			ornm = 171,
			palt = 172,
			pcap = 173,
			pkna = 174,
			pnum = 175,
			pref = 176,
			pres = 177,
			pstf = 178,
			psts = 179,
			pwid = 180,
			qwid = 181,
			rand = 182,
			rclt = 183,
			rkrf = 184,
			rlig = 185,
			rphf = 186,
			rtbd = 187,
			rtla = 188,
			rtlm = 189,
			ruby = 190,
			rvrn = 191,
			salt = 192,
			sinf = 193,
			size = 194,
			smcp = 195,
			smpl = 196,
			ss01 = 197,
			ss02 = 198,
			ss03 = 199,
			ss04 = 200,
			ss05 = 201,
			ss06 = 202,
			ss07 = 203,
			ss08 = 204,
			ss09 = 205,
			ss10 = 206,
			ss11 = 207,
			ss12 = 208,
			ss13 = 209,
			ss14 = 210,
			ss15 = 211,
			ss16 = 212,
			ss17 = 213,
			ss18 = 214,
			ss19 = 215,
			ss20 = 216,
			ssty = 217,
			stch = 218,
			subs = 219,
			sups = 220,
			swsh = 221,
			titl = 222,
			tjmo = 223,
			tnam = 224,
			tnum = 225,
			trad = 226,
			twid = 227,
			unic = 228,
			valt = 229,
			vatu = 230,
			vert = 231,
			vhal = 232,
			vjmo = 233,
			vkna = 234,
			vkrn = 235,
			vpal = 236,
			vrt2 = 237,
			vrtr = 238,
			zero = 239,
		}

		/// <summary>
		/// Exposes the glyph or class arrays matched before and after the input sequence of a
		/// chained rule.
		/// </summary>
		private interface IChainedRule
		{
			ushort[] Backtrack { get; set; }
			ushort[] Lookahead { get; set; }
		}

		/// <summary>
		/// Holds one contextual positioning rule: the full input sequence and the positioning
		/// lookups applied within it.
		/// </summary>
		private class PosRule
		{
			internal PosRule(ushort[] inputs, PosLookup[] posLookups)
			{
				this.Inputs = inputs;
				this.PosLookups = posLookups;
			}

			public ushort[] Inputs { get; private set; }
			public PosLookup[] PosLookups { get; private set; }

			/// <summary>
			/// The count read first includes the first input glyph, which is not stored in the
			/// record. The caller supplies it as firstInput, so only glyphCount - 1 IDs are read.
			/// The finally block restores the position even when decoding throws.
			/// </summary>
			internal static PosRule Read(long offset, BinaryReader br, ushort firstInput)
			{
				long position = br.BaseStream.Position;
				br.BaseStream.Position = offset;
				try
				{
					int glyphCount = br.ReadUInt16();
					int posCount = br.ReadUInt16();
					ushort[] inputs = new ushort[glyphCount];
					PosLookup[] posLookups = new PosLookup[posCount];
					inputs[0] = firstInput;
					for (int k = 1; k < glyphCount; k++)
					{
						inputs[k] = br.ReadUInt16();
					}
					for (int k = 0; k < posCount; k++)
					{
						posLookups[k] = PosLookup.Read(br);
					}
					return new PosRule(inputs, posLookups);
				}
				finally { br.BaseStream.Position = position; }
			}
		}

		/// <summary>
		/// The class-based form of PosRule: inputs are class values from a class definition rather
		/// than glyph IDs.
		/// </summary>
		private class PosClassRule
		{
			internal PosClassRule(ushort[] inputClasses, PosLookup[] posLookups)
			{
				this.InputClasses = inputClasses;
				this.PosLookups = posLookups;
			}

			public ushort[] InputClasses { get; private set; }
			public PosLookup[] PosLookups { get; private set; }

			/// <summary>
			/// Reads glyphCount - 1 classes after slot 0, then fills slot 0 with the caller's
			/// class. The order of the two steps does not matter because the loop starts at 1.
			/// </summary>
			internal static PosClassRule Read(long offset, BinaryReader br, ushort firstClass)
			{
				long position = br.BaseStream.Position;
				br.BaseStream.Position = offset;
				try
				{
					int glyphCount = br.ReadUInt16();
					int posCount = br.ReadUInt16();
					ushort[] inputClasses = new ushort[glyphCount];
					PosLookup[] posLookups = new PosLookup[posCount];
					for (int k = 1; k < glyphCount; k++)
					{
						inputClasses[k] = br.ReadUInt16();
					}
					inputClasses[0] = firstClass;
					for (int k = 0; k < posCount; k++)
					{
						posLookups[k] = PosLookup.Read(br);
					}
					return new PosClassRule(inputClasses, posLookups);
				}
				finally { br.BaseStream.Position = position; }
			}
		}

		/// <summary>
		/// Shared base for the three chaining contextual positioning formats; it records the lookup
		/// type and the format number on Positioning.
		/// </summary>
		private abstract class ChainingContextualPositioning : Positioning
		{
			internal ChainingContextualPositioning(int posFormat)
			{
				this.Type = GPosLookupType.ChainingContextual;
				this.PosFormat = posFormat;
			}
		}

		/// <summary>
		/// Format 1 matches glyph IDs: for each coverage entry there is one array of rules, each
		/// giving backtrack, input and lookahead glyphs.
		/// </summary>
		private class ChainingContextualPositioningFormat1 : ChainingContextualPositioning
		{
			internal ChainingContextualPositioningFormat1(CoverageTable coverage, ChainPosRule[][] chainPosSets)
				: base(1)
			{
				this.Coverage = coverage;
				this.ChainPosSets = chainPosSets;
			}

			public CoverageTable Coverage { get; private set; }
			public ChainPosRule[][] ChainPosSets { get; private set; }
		}

		/// <summary>
		/// Format 2 matches classes, and each of the three sequences is classified by its own class
		/// table.
		/// </summary>
		private class ChainingContextualPositioningFormat2 : ChainingContextualPositioning
		{
			internal ChainingContextualPositioningFormat2(CoverageTable coverage, ChainPosClassRule[][] chainPosSets, ClassTable backtrackClassDef, ClassTable inputClassDef, ClassTable lookaheadClassDef)
				: base(2)
			{
				this.Coverage = coverage;
				this.ChainPosSets = chainPosSets;
				this.BacktrackClassDef = backtrackClassDef;
				this.InputClassDef = inputClassDef;
				this.LookaheadClassDef = lookaheadClassDef;
			}

			public CoverageTable Coverage { get; private set; }
			public ChainPosClassRule[][] ChainPosSets { get; private set; }
			public ClassTable BacktrackClassDef { get; private set; }
			public ClassTable InputClassDef { get; private set; }
			public ClassTable LookaheadClassDef { get; private set; }
		}

		/// <summary>
		/// Format 3 holds one rule, with a coverage table for every glyph position in the
		/// backtrack, input and lookahead sequences.
		/// </summary>
		private class ChainingContextualPositioningFormat3 : ChainingContextualPositioning
		{
			internal ChainingContextualPositioningFormat3(CoverageTable[] backtrackCoverages, CoverageTable[] inputCoverages, CoverageTable[] lookaheadCoverages, PosLookup[] posLookups)
				: base(3)
			{
				this.BacktrackCoverages = backtrackCoverages;
				this.InputCoverages = inputCoverages;
				this.LookaheadCoverages = lookaheadCoverages;
				this.PosLookups = posLookups;
			}

			public CoverageTable[] BacktrackCoverages { get; private set; }
			public CoverageTable[] InputCoverages { get; private set; }
			public CoverageTable[] LookaheadCoverages { get; private set; }
			public PosLookup[] PosLookups { get; private set; }
		}

		/// <summary>
		/// Numbered from 1 like the GPOS lookup types, so a ushort read from the font casts
		/// directly.
		/// </summary>
		private enum GPosLookupType : ushort
		{
			SingleAdjustment = 1,
			PairAdjustment,
			CursiveAttachment,
			MarkToBaseAttachment,
			MarkToLigatureAttachment,
			MarkToMarkAttachment,
			Contextual,
			ChainingContextual,
			Extention
		}

		private class ChainPosRule
		{
			internal ChainPosRule(ushort[] backtracks, ushort[] inputs, ushort[] lookaheads, PosLookup[] posLookups)
			{
				this.Backtracks = backtracks;
				this.Inputs = inputs;
				this.Lookaheads = lookaheads;
				this.PosLookups = posLookups;
			}

			public ushort[] Backtracks { get; private set; }
			public ushort[] Inputs { get; private set; }
			public ushort[] Lookaheads { get; private set; }
			public PosLookup[] PosLookups { get; private set; }

			/// <summary>
			/// Reads four arrays in sequence, each preceded by its own ushort count: backtrack,
			/// input, lookahead and lookups. The input count includes the first glyph, which comes
			/// from firstInput, so one fewer ID is read for it.
			/// </summary>
			internal static ChainPosRule Read(long offset, BinaryReader br, ushort firstInput)
			{
				long position = br.BaseStream.Position;
				br.BaseStream.Position = offset;
				try
				{
					int n = br.ReadUInt16();
					ushort[] backtracks = new ushort[n];
					for (int k = 0; k < n; k++)
					{
						backtracks[k] = br.ReadUInt16();
					}

					n = br.ReadUInt16();
					ushort[] inputs = new ushort[n];
					inputs[0] = firstInput;
					for (int k = 1; k < n; k++)
					{
						inputs[k] = br.ReadUInt16();
					}

					n = br.ReadUInt16();
					ushort[] lookaheads = new ushort[n];
					for (int k = 0; k < n; k++)
					{
						lookaheads[k] = br.ReadUInt16();
					}

					n = br.ReadUInt16();
					PosLookup[] posLookups = new PosLookup[n];
					for (int k = 0; k < n; k++)
					{
						posLookups[k] = PosLookup.Read(br);
					}
					return new ChainPosRule(backtracks, inputs, lookaheads, posLookups);
				}
				finally { br.BaseStream.Position = position; }
			}
		}

		private class ChainPosClassRule
		{
			internal ChainPosClassRule(ushort[] backtrackClasses, ushort[] inputClasses, ushort[] lookaheadClasses, PosLookup[] posLookups)
			{
				this.BacktrackClasses = backtrackClasses;
				this.InputClasses = inputClasses;
				this.LookaheadClasses = lookaheadClasses;
				this.PosLookups = posLookups;
			}

			public ushort[] BacktrackClasses { get; private set; }
			public ushort[] InputClasses { get; private set; }
			public ushort[] LookaheadClasses { get; private set; }
			public PosLookup[] PosLookups { get; private set; }

			/// <summary>
			/// Same layout as ChainPosRule.Read, but the three sequences hold class values and slot
			/// 0 of the input gets the caller's class.
			/// </summary>
			internal static ChainPosClassRule Read(long offset, BinaryReader br, ushort firstClass)
			{
				long position = br.BaseStream.Position;
				br.BaseStream.Position = offset;
				try
				{
					int n = br.ReadUInt16();
					ushort[] backtracks = new ushort[n];
					for (int k = 0; k < n; k++)
					{
						backtracks[k] = br.ReadUInt16();
					}

					n = br.ReadUInt16();
					ushort[] inputs = new ushort[n];
					inputs[0] = firstClass;
					for (int k = 1; k < n; k++)
					{
						inputs[k] = br.ReadUInt16();
					}

					n = br.ReadUInt16();
					ushort[] lookaheads = new ushort[n];
					for (int k = 0; k < n; k++)
					{
						lookaheads[k] = br.ReadUInt16();
					}

					n = br.ReadUInt16();
					PosLookup[] posLookups = new PosLookup[n];
					for (int k = 0; k < n; k++)
					{
						posLookups[k] = PosLookup.Read(br);
					}
					return new ChainPosClassRule(backtracks, inputs, lookaheads, posLookups);
				}
				finally { br.BaseStream.Position = position; }
			}
		}

		/// <summary>
		/// Numbered from 1 like the GSUB lookup types, so a ushort read from the font casts
		/// directly.
		/// </summary>
		private enum GSubLookupType : ushort
		{
			Single = 1,
			Multiple,
			Alternate,
			Ligature,
			Contextual,
			ChainedContextual,
			Extension,
			ReverseChainedSingle
		}

		/// <summary>
		/// Pairs an opening and a closing position.
		/// </summary>
		private struct BracketListItem
		{
			public int OpeningBracketPos;
			public int ClosingBracketPos;
		}

		/// <summary>
		/// Pairs a code point with its position in the text.
		/// </summary>
		private struct BracketStackItem
		{
			public int CodePoint;
			public int TextPos;
		}
	}
	#endregion FontSubSet
}
