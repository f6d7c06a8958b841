/*
 * Reads raw font table data through GDI and parses kerning, script, language-system and feature
 * structures from it. The nested FontStream selects a GDI font into a device context and exposes
 * one table as a read-only, seekable stream, refilling a 64 KB window on demand; Dispose must run
 * to restore and release the GDI objects. The table readers each jump a BinaryReader to an
 * absolute offset and restore its position in a finally block, so a reader walking a record list
 * can call another reader and then continue with the next record. The static helpers keep one
 * FontSubSet per FontKey in a lock-guarded cache and map a font name and style to a built-in font
 * index.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using SD = System.Drawing;
using C1.Util.Win;


namespace C1.Util
{
	public partial class FontSubSet
	{
		#region Nested Types

		/// <summary>
		/// Read-only stream over a single font table. Bytes come from GetFontData in windows of up
		/// to 64 KB held in _cache, so sequential reads make one GDI call per window rather than
		/// one per Read. The stream owns the font, Graphics and DC handles until Dispose.
		/// </summary>
		internal class FontStream : Stream
		{
			#region Fields

			/// <summary>
			/// Window size; also the fixed size of _cache, so a refill never asks for more than the
			/// buffer holds.
			/// </summary>
			private const int c_MaxCacheLength = 64 * 1024;
			private byte[] _cache = new byte[c_MaxCacheLength];
			/// <summary>
			/// The window covers [_cachePosition, _cachePosition + _cacheLength). Starting both at
			/// -1 makes the range test in UpdateCache fail for every position, so the first read
			/// always loads a window.
			/// </summary>
			private int _cachePosition = -1;
			private int _cacheLength = -1;

			/// <summary>
			/// Handles set once by Create and cleared one by one in Dispose; a zero or null value
			/// means that resource is already released.
			/// </summary>
			private IntPtr _hfont;
			private SD.Graphics _graphics;
			private IntPtr _dc;
			private IntPtr _ofont;
			/// <summary>
			/// Table code from GetTableCode, passed to every GetFontData refill so each window is
			/// read from the same table.
			/// </summary>
			private int _tableCode;
			private int _length;
			private int _position;
			#endregion

			#region Constructors

			private FontStream()
			{
			}

			#endregion

			#region Static Methods

			/// <summary>
			/// Builds a LOGFONT from the owner's font key, with weight 700 for bold and 400
			/// otherwise, and selects it into a DC taken from a Graphics over
			/// FontUtil.ContextBitmap. Returns a stream that owns all the handles, or null after
			/// releasing whatever was acquired if the font cannot be created or selected, or the
			/// table is absent.
			/// </summary>
			public static FontStream Create(FontSubSet owner, string tableName)
			{
				IntPtr hfont = IntPtr.Zero;
				IntPtr ofont = IntPtr.Zero;
				SD.Graphics graphics = null;
				IntPtr dc = IntPtr.Zero;

				var lf = new Win32.LOGFONT();
				lf.lfFaceName = owner._fontKey.Name;
				lf.lfOutPrecision = 7;
				lf.lfCharSet = 1;
				lf.lfHeight = -19;
				lf.lfWeight = owner._fontKey.Bold ? 700 : 400;
				lf.lfItalic = owner._fontKey.Italic ? (byte)1 : (byte)0;
				hfont = Win32.CreateFontIndirect(lf);
				if (hfont != IntPtr.Zero)
				{
					graphics = SD.Graphics.FromImage(FontUtil.ContextBitmap);
					dc = graphics.GetHdc();
					ofont = Win32.SelectObject(dc, hfont);
					if (ofont != IntPtr.Zero)
					{
						int code = GetTableCode(tableName);
						// A null buffer with size 0 makes GetFontData return the table's total
						// size without copying data; GDI_ERROR here means the font has no such
						// table.
						uint length = Win32.GetFontData(dc, code, 0, null, 0);
						if (length != Win32.GDI_ERROR)
							return new FontStream()
							{
								_graphics = graphics,
								_dc = dc,
								_ofont = ofont,
								_hfont = hfont,
								_tableCode = code,
								_length = (int)length,
							};
					}
				}

				// Failure path: undoes the steps in reverse order. Each handle is checked because
				// failure can happen after any step, and graphics is non-null whenever dc is set.
				if (ofont != IntPtr.Zero)
					Win32.SelectObject(dc, ofont);
				if (dc != IntPtr.Zero)
					graphics.ReleaseHdc();
				if (graphics != null)
					graphics.Dispose();
				if (hfont != IntPtr.Zero)
					Win32.DeleteObject(hfont);


				return null;
			}

			#endregion

			#region Instance Methods

			/// <summary>
			/// Makes sure _cache holds _position. Example with _length 100000: position 0 loads [0,
			/// 65536); position 70000 fails 70000 + 65536 &lt; 100000, so the window is pinned to
			/// the table end as [34464, 100000). Pinning keeps every window full-sized where the
			/// table allows it. Returns false if GDI fails or returns fewer bytes than requested.
			/// </summary>
			private bool UpdateCache()
			{
				// Already inside the current window; no GDI call needed.
				if (_position >= _cachePosition && _position < _cachePosition + _cacheLength)
					return true;

				if (_position + c_MaxCacheLength < _length)
				{
					_cachePosition = _position;
					_cacheLength = c_MaxCacheLength;
				}
				else
				{
					// For a table shorter than 64 KB this gives position 0 and length _length, so
					// the whole table is loaded at once.
					_cachePosition = Math.Max(0, _length - c_MaxCacheLength);
					_cacheLength = Math.Min(c_MaxCacheLength, _length - _cachePosition);
				}

				uint length = Win32.GetFontData(_dc, _tableCode, _cachePosition, _cache, _cacheLength);
				if (length == Win32.GDI_ERROR)
					return false;
				if (length != (uint)_cacheLength)
					return false;
				return true;
			}

			#endregion

			#region Overrides

			/// <summary>
			/// GDI requires the original font to be selected back before the DC is released and the
			/// created font is deleted, so the order here matters. Each field is cleared after
			/// release, so a second Dispose does nothing.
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

			/// <summary>
			/// Copies up to count bytes, crossing window boundaries by refilling as needed, and
			/// stops at _length. If a refill fails the call returns 0 and the bytes copied in this
			/// call are not reported.
			/// </summary>
			public override int Read(byte[] buffer, int offset, int count)
			{
				int readCount = 0;
				while (_position < _length && readCount < count)
				{
					if (!UpdateCache())
						return 0;

					// Takes the smaller of the bytes still requested and the bytes left before the
					// end of the current window.
					int length = Math.Min(count - readCount, _cachePosition + _cacheLength - _position);
					Array.Copy(_cache, _position - _cachePosition, buffer, offset, length);
					_position += length;
					readCount += length;
					offset += length;
				}
				return readCount;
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
			/// For SeekOrigin.End the offset is subtracted from _length, so a positive offset moves
			/// back from the end. Every branch goes through the Position setter and its range
			/// check.
			/// </summary>
			public override long Seek(long offset, SeekOrigin origin)
			{
				switch (origin)
				{
					case SeekOrigin.Begin:
						this.Position = (int)offset;
						break;
					case SeekOrigin.Current:
						this.Position = this.Position + (int)offset;
						break;
					case SeekOrigin.End:
						this.Position = _length - (int)offset;
						break;
					default:
						break;
				}

				return this.Position;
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
					// Valid positions are 0 to _length - 1. Anything else, including a position
					// equal to _length, throws ArgumentException.
					if (value < 0 || value >= _length)
						throw new ArgumentException();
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
			#endregion
		}

		/// <summary>
		/// One name-table entry: platform, encoding and language identifiers plus the decoded
		/// string. It counts as empty when the string is null or empty.
		/// </summary>
		private struct FontNameInfo
		{
			#region Fields

			internal readonly int Platform;
			internal readonly int Encoding;
			internal readonly int Language;
			internal readonly string Name;

			#endregion

			#region Constructors

			internal FontNameInfo(int platform, int encoding, int language, string name)
			{
				this.Platform = platform;
				this.Encoding = encoding;
				this.Language = language;
				this.Name = name;
			}

			#endregion

			#region Public Properties

			internal bool IsEmpty
			{
				get
				{
					return string.IsNullOrEmpty(this.Name);
				}
			}

			#endregion
		}

		/// <summary>
		/// Parsed kerning subtable. Each pair packs the left glyph id in the high 16 bits and the
		/// right glyph id in the low 16 bits. KerningValues is parallel to KerningPairs.
		/// </summary>
		public class KernSubtable
		{
			#region Constructors

			internal KernSubtable()
			{ }

			#endregion

			#region Public and Internal Properties

			public int PairCount
			{
				get;
				private set;
			}

			public uint[] KerningPairs
			{
				get;
				private set;
			}

			public short[] KerningValues
			{
				get;
				private set;
			}

			/// <summary>
			/// The four flag properties each test one low bit of the coverage word; the high byte
			/// holds the format instead.
			/// </summary>
			public bool HorizontalData
			{
				get
				{
					return (_coverage & 0x01) != 0;
				}
			}

			public bool MinimumValues
			{
				get
				{
					return (_coverage & 0x02) != 0;
				}
			}

			public bool CrossStream
			{
				get
				{
					return (_coverage & 0x04) != 0;
				}
			}

			public bool ReplaceAccumulatedValue
			{
				get
				{
					return (_coverage & 0x08) != 0;
				}
			}

			#endregion

			#region Private Fields

			private ushort _coverage;

			#endregion

			#region Public Methods

			/// <summary>
			/// Binary search over KerningPairs, so the array must be sorted ascending. Example:
			/// glyphs 3 and 5 form the key 0x00030005. Returns -1 if the pair is absent. For an
			/// unread format PairCount is 0, so high starts at -1 and the null array is never
			/// touched.
			/// </summary>
			public int IndexOfPair(
				ushort firstGlyph,
				ushort secondGlyph)
			{
				var kerningPairs = this.KerningPairs;
				var pair = ((uint)firstGlyph << 16) | (uint)secondGlyph;

				int low = 0;
				int high = this.PairCount - 1;

				while (low <= high)
				{
					int i = (low + high) >> 1;
					uint kerningPair = kerningPairs[i];
					if (pair < kerningPair)
						high = i - 1;
					else if (kerningPair < pair)
						low = i + 1;
					else
						return i;
				}

				return -1;
			}
			#endregion

			#region Internal Methods

			/// <summary>
			/// offset is the subtable start; adding 4 skips the version and length words to reach
			/// coverage. Only formats 0 and 2 are parsed; any other format returns a subtable with
			/// PairCount 0 and null arrays. The caller's stream position is restored afterwards.
			/// </summary>
			internal static KernSubtable Read(long offset, BinaryReader br)
			{
				long oldPosition = br.BaseStream.Position;
				br.BaseStream.Position = offset + 4;
				try
				{
					ushort coverage = br.ReadUInt16();
					var subTable = new KernSubtable() { _coverage = coverage };
					switch (coverage >> 8)
					{
					case 0: subTable.ReadFormat0(br); break;
					case 2: subTable.ReadFormat2(br); break;
					}
					return subTable;
				}
				finally
				{
					br.BaseStream.Position = oldPosition;
				}
			}


			#endregion

			#region Private methods

			/// <summary>
			/// Format 0: a pair count, three binary-search header words that are skipped, then
			/// 6-byte records of a packed glyph pair and a signed value. Pairs are kept in file
			/// order, which IndexOfPair relies on being ascending.
			/// </summary>
			private void ReadFormat0(BinaryReader br)
			{
				int count = br.ReadUInt16();
				br.ReadUInt16(); // search range
				br.ReadUInt16(); // entry selector
				br.ReadUInt16(); // range shift

				this.PairCount = count;
				this.KerningPairs = new uint[count];
				this.KerningValues = new short[count];

				for (int i = 0; i < count; i++)
				{
					this.KerningPairs[i] = br.ReadUInt32();
					this.KerningValues[i] = br.ReadInt16();
				}
			}

			/// <summary>
			/// Format 2: two glyph class arrays whose non-zero entries are offsets. Every
			/// combination of a non-zero left entry and a non-zero right entry becomes one pair,
			/// whose value is read at kerningArray plus both offsets from the subtable start.
			/// Example: 2 non-zero left entries and 3 right entries give 6 pairs.
			/// </summary>
			private void ReadFormat2(BinaryReader br)
			{
				// Version, length and coverage (6 bytes) have been read from the subtable start.
				long subtableStart = br.BaseStream.Position - 6;
				br.ReadUInt16(); // row width
				ushort leftTable = br.ReadUInt16();
				ushort rightTable = br.ReadUInt16();
				ushort kerningArray = br.ReadUInt16();

				br.BaseStream.Position = subtableStart + leftTable;

				int firstGlyph = br.ReadUInt16();
				int n1 = br.ReadUInt16();
				var indices1 = new ushort[n1];

				// Zero entries mean the glyph has no class here; only non-zero entries are counted
				// toward PairCount.
				int indexCount = 0;
				for (int i = 0; i < n1; i++)
				{
					ushort ind = br.ReadUInt16();
					if (ind != 0)
					{
						indices1[i] = ind;
						indexCount++;
					}
				}

				br.BaseStream.Position = subtableStart + rightTable;

				int firstGlyph2 = br.ReadUInt16();
				int n2 = br.ReadUInt16();
				var indices2 = new ushort[n2];

				int indexCount2 = 0;
				for (int i = 0; i < n2; i++)
				{
					int ind = br.ReadUInt16();
					if (ind != 0)
					{
						indices2[i] = (ushort)ind;
						indexCount2++;
					}
				}

				this.PairCount = indexCount * indexCount2;
				this.KerningPairs = new uint[this.PairCount];
				this.KerningValues = new short[this.PairCount];

				int j = 0;


				// The outer loop runs over left glyphs and the inner loop over right glyphs, both
				// increasing. This makes the packed pairs ascending, as IndexOfPair needs.
				for (int col = 0; col < n1; col++)
				{
					int rowOffset = indices1[col];
					if (rowOffset == 0)
						continue;

					// Glyph id is the class array's first glyph plus the entry index, shifted into
					// the high half of the key.
					uint glyphs = ((uint)(firstGlyph + col)) << 16;

					for (var row = 0; row < n2; row++)
					{
						int colOffset = indices2[row];
						if (colOffset == 0)
							continue;

						// Offset to a location in the kerning Values array
						br.BaseStream.Position = subtableStart + kerningArray + rowOffset + colOffset;

						this.KerningPairs[j] = glyphs | (uint)(firstGlyph2 + row);
						this.KerningValues[j] = br.ReadInt16();

						j++;
					}
				}

			}

			#endregion



		}

		/// <summary>
		/// Language-system record from a script table, plus a static map between four-byte tag
		/// values and LangSysTag members.
		/// </summary>
		internal class LangSysTable
		{
			#region Static Fields

			/// <summary>
			/// _tags[i] is the value for enum member i + 1; the dictionary is the reverse lookup
			/// built from the same array.
			/// </summary>
			private static Dictionary<uint, LangSysTag> _tagsToLangSys;
			private static uint[] _tags;

			#endregion

			#region Constructors

			internal LangSysTable()
			{ }

			#endregion

			#region Public and Internal Properties

			public LangSysTag Tag
			{
				get;
				private set;
			}

			public int ReqFeatureIndex
			{
				get;
				private set;
			}

			public ushort[] FeatureIndices
			{
				get;
				private set;
			}

			#endregion

			#region Static Methods

			/// <summary>
			/// Reads the record at offset and restores the caller's position. A required feature
			/// index of 0xFFFF becomes -1.
			/// </summary>
			internal static LangSysTable Read(long offset, BinaryReader br, LangSysTag tag)
			{
				long savedPosition = br.BaseStream.Position;
				br.BaseStream.Position = offset;

				try
				{
					br.ReadUInt16(); // empty lookup order
					int requiredFeatureIndex = br.ReadUInt16();
					int reqIndex = (requiredFeatureIndex == 0xFFFF) ? -1 : requiredFeatureIndex;

					int fetureIndexCount = br.ReadUInt16();
					var fetureIndices = new ushort[fetureIndexCount];

					// limit a bit the array size under normal circumstances
					if (fetureIndexCount <= 4095)
					{
						for (int j = 0; j < fetureIndexCount; j++)
							fetureIndices[j] = br.ReadUInt16();
					}

					return new LangSysTable()
					{
						ReqFeatureIndex = reqIndex,
						FeatureIndices = fetureIndices,
						Tag = tag,
					};
				}
				finally
				{
					br.BaseStream.Position = savedPosition;
				}
			}

			/// <summary>
			/// Assigns enum value i + 1 to _tags[i]. Dictionary.Add throws on a repeated value, so
			/// a duplicate entry would make the type fail to initialize.
			/// </summary>
			static LangSysTable()
			{
				_tags = new uint[]
				{
					1094861088, 1094863648, 1094928416, 1094930976, 1094998304, 1095125792, 1095127584, 1095194400,
					1095323424, 1095450912, 1095521056, 1095521312, 1095583776, 1095649056, 1095782472, 1095909664,
					1095911200, 1095911712, 1095912224, 1095978272, 1095980064, 1096042528, 1096176160, 1096237344,
					1096371488, 1096434208, 1096434976, 1111573536, 1111573552, 1111574304, 1111575584, 1111576096,
					1111577120, 1111577888, 1111638816, 1111642656, 1111705632, 1111708192, 1111775520, 1111837728,
					1111837984, 1111838240, 1111966496, 1111970080, 1111970336, 1112033568, 1112035104, 1112099616,
					1112099872, 1112101664, 1112164896, 1112229408, 1112295712, 1112296224, 1112296992, 1112298528,
					1112359456, 1112362016, 1112494880, 1112561952, 1112687904, 1112688672, 1112688928, 1112689952,
					1112692768, 1112754208, 1112754976, 1112820000, 1112822560, 1112885024, 1113151008, 1128352544,
					1128354848, 1128418080, 1128612384, 1128809760, 1128810272, 1128810528, 1128810784, 1128811296,
					1128811312, 1128812320, 1128812576, 1128813088, 1128808736, 1128813856, 1128814880, 1128744736,
					1128939808, 1128942880, 1129140768, 1129271328, 1129271840, 1129272096, 1129336864, 1129465120,
					1129468448, 1129468960, 1129529888, 1129532448, 1129535776, 1129596704, 1129663264, 1145130528,
					1145131552, 1145133088, 1145262624, 1145394464, 1145524000, 1145524768, 1145587488, 1145591328,
					1145655584, 1145656864, 1145721376, 1145721392, 1145980704, 1145981472, 1145981728, 1146243360,
					1146440224, 1146441248, 1146768928, 1161972000, 1162039840, 1162104608, 1162234144, 1162628128,
					1162693408, 1162757920, 1163024928, 1163087904, 1163089184, 1163151648, 1163219232, 1163283232,
					1163284000, 1163347232, 1178684960, 1178684976, 1178685984, 1178686496, 1179209248, 1179273504,
					1179403552, 1179471904, 1179534624, 1179602464, 1179603744, 1179795744, 1179796256, 1179797792,
					1179798560, 1179799584, 1179926816, 1179995168, 1179997728, 1195459616, 1195459872, 1195460384,
					1195461664, 1195463200, 1195464480, 1195727392, 1195984928, 1195985952, 1195985968, 1196118048,
					1196182304, 1196251680, 1196314144, 1196377888, 1196379680, 1196576288, 1196576544, 1196769568,
					1196770080, 1196770848, 1196771872, 1196775968, 1212238112, 1212238880, 1212240416, 1212241184,
					1212241696, 1212242208, 1212242464, 1212304928, 1212502560, 1212763168, 1212763680, 1213022496,
					1213025824, 1213026080, 1213088800, 1213145120, 1213352224, 1213355552, 1213550112, 1213809952,
					1213809968, 1229078816, 1229079072, 1229082400, 1229606688, 1229213472, 1229735200, 1229737760,
					1229865248, 1229866016, 1229866784, 1229870368, 1229998880, 1230000200, 1230129440, 1230132256,
					1230195744, 1230196000, 1230258464, 1230459424, 1245793568, 1245793824, 1245795872, 1245859616,
					1245926432, 1246316832, 1247101984, 1247104032, 1262567968, 1262567984, 1262568224, 1262570528,
					1262571040, 1262572064, 1262572576, 1262574112, 1262765344, 1262829856, 1262830112, 1262832416,
					1262961952, 1263026464, 1263029024, 1263029536, 1263031072, 1263031328, 1263031840, 1263032096,
					1263094560, 1263096352, 1263096608, 1263097120, 1263158304, 1263161376, 1263226400, 1263291680,
					1263354400, 1263357472, 1263357728, 1263358752, 1263360544, 1263424032, 1263485984, 1263487008,
					1263487776, 1263488544, 1263488288, 1263488560, 1263489056, 1263489568, 1263489824, 1263491616,
					1263553568, 1263683872, 1263684384, 1263684640, 1263684896, 1263685152, 1263686688, 1263749152,
					1263749168, 1263749408, 1263750432, 1263752992, 1263878432, 1263880480, 1263881248, 1263881504,
					1263882784, 1263883552, 1263884576, 1264143136, 1264145696, 1279345696, 1279346720, 1279347488,
					1279348000, 1279348512, 1279349792, 1279351328, 1279480352, 1279544096, 1279613472, 1279871520,
					1279872288, 1279872544, 1279873824, 1279938592, 1280002336, 1280131360, 1280131616, 1280134944,
					1280136992, 1280265504, 1280459552, 1280524832, 1280527648, 1280591904, 1280596512, 1280655648,
					1280655904, 1280657184, 1280657440, 1280659232, 1280723232, 1296122912, 1296123680, 1296123936,
					1296124448, 1296124704, 1296124960, 1296125216, 1296125472, 1296125984, 1296126496, 1296127776,
					1296191008, 1296191264, 1296255008, 1296257568, 1296319776, 1296323104, 1296387616, 1296388640,
					1296450848, 1296649760, 1296652832, 1296778272, 1296781856, 1296783136, 1296844064, 1296844576,
					1296846368, 1296847392, 1296849184, 1296974880, 1296975648, 1296976160, 1296976672, 1296980000,
					1297041440, 1297042208, 1297042464, 1297042976, 1297044000, 1297044256, 1297238304, 1297369120,
					1297371936, 1297436192, 1297437472, 1297566752, 1297569568, 1297698336, 1297763872, 1312900896,
					1312901152, 1312902688, 1312903200, 1312903968, 1312904480, 1312904736, 1313034784, 1313096224,
					1313096480, 1313097504, 1313100576, 1313165344, 1313167136, 1313292576, 1313296928, 1313358624,
					1313428256, 1313428768, 1313557536, 1313558304, 1313621024, 1313817888, 1313818400, 1313821216,
					1313822240, 1314082080, 1314082592, 1314144544, 1314148128, 1314475296, 1314475552, 1314537760,
					1329809696, 1329812000, 1330266656, 1330792736, 1330794272, 1330860832, 1346453792, 1346455328,
					1346456608, 1346456864, 1346457120, 1346457632, 1346457648, 1346458400, 1346458912, 1346585376,
					1346585632, 1346650912, 1346851360, 1346915104, 1346979872, 1346980896, 1347176224, 1347177248,
					1347244832, 1347306016, 1347373088, 1347374624, 1347571488, 1347700512, 1347899168, 1363758624,
					1364542240, 1364543520, 1364548128, 1364609312, 1364674592, 1380010528, 1380012576, 1380078880,
					1380143648, 1380272672, 1380532512, 1380533792, 1380537376, 1380669216, 1380799264, 1380800800,
					1380928800, 1380931872, 1381194016, 1381256480, 1381318944, 1381322272, 1381322784, 1381323552,
					1396786208, 1396788768, 1396790048, 1396790304, 1396791584, 1396919840, 1396920096, 1397050144,
					1397050400, 1397178656, 1397182240, 1397183264, 1397246240, 1397247520, 1397309984, 1397310496,
					1397311264, 1397445408, 1397446944, 1396921120, 1397506336, 1397511712, 1397574688, 1397575456,
					1397637408, 1397637424, 1397638176, 1397639200, 1397639968, 1397704480, 1397706784, 1397707808,
					1397836064, 1397899808, 1397900320, 1397902112, 1397903904, 1397967904, 1397968160, 1398034720,
					1398098720, 1398099488, 1398100512, 1398161696, 1398162720, 1398227232, 1398229792, 1398233632,
					1398297632, 1398297888, 1398361120, 1398362656, 1398362693, 1398362698, 1398362702, 1398426656,
					1413562912, 1413564960, 1413565728, 1413567520, 1413698080, 1413760032, 1413827616, 1413829664,
					1413958688, 1413959200, 1413960224, 1413962016, 1414021408, 1414026272, 1414087200, 1414092320,
					1414221088, 1414350880, 1414352416, 1414414624, 1414415648, 1414416160, 1414480928, 1414480944,
					1414547744, 1414679328, 1414743840, 1414873376, 1414876448, 1414876192, 1414878752, 1414941728,
					1415006496, 1415141920, 1415204128, 1415204640, 1430539552, 1430999584, 1431126560, 1431454752,
					1431519776, 1431914272, 1431978528, 1447379744, 1447382560, 1447646240, 1448037408, 1448234784,
					1463885856, 1463895840, 1463898656, 1464029728, 1464159264, 1464618528, 1464616480, 1465142560,
					1480737824, 1481134880, 1481261600, 1481590560, 1481655584, 1497451296, 1497452320, 1497452576,
					1497514272, 1497584160, 1497973536, 1497976096, 1514488096, 1514620960, 1514684704, 1514686496,
					1514688544, 1514689312, 1514689568, 1515078688, 1515539488, 1515864352
				};


				_tagsToLangSys = new Dictionary<uint, LangSysTag>(_tags.Length);
				for (int i = 0; i < _tags.Length; i++)
					_tagsToLangSys.Add(_tags[i], (LangSysTag)(i + 1));

			}

			/// <summary>
			/// Inverse of the static table. Example: member 1 gives _tags[0]. Members at or below
			/// zero or beyond the table give 0.
			/// </summary>
			internal static uint FromTag(LangSysTag tag)
			{
				if (tag <= 0 || (int)tag > _tags.Length)
					return 0;

				return _tags[(int)tag - 1];
			}

			/// <summary>
			/// Values not in the table map to LangSysTag.Default.
			/// </summary>
			internal static LangSysTag FromValue(uint value)
			{
				LangSysTag tag = LangSysTag.Default;
				LangSysTag foundTag;
				if (_tagsToLangSys.TryGetValue(value, out foundTag))
					tag = foundTag;

				return tag;
			}

			#endregion
		}

		/// <summary>
		/// Script record: an optional default language system plus tagged language systems. It also
		/// holds a static tag-to-ScriptTag map built the same way as in LangSysTable.
		/// </summary>
		internal class ScriptTable
		{
			#region Static Fields

			private static Dictionary<uint, ScriptTag> _tagsToScript;
			private static uint[] _tags;

			#endregion

			#region Constructors
			internal ScriptTable()
			{ }


			#endregion

			#region Public and Internal Properties

			public ScriptTag Tag
			{
				get;
				private set;
			}

			public LangSysTable DefaultLangSys
			{
				get;
				private set;
			}

			public LangSysTable[] LangSysList
			{
				get;
				private set;
			}

			#endregion

			#region Static Methods

			/// <summary>
			/// A default offset of 0 means there is no default language system. Record offsets are
			/// added to this table's offset. Each nested Read restores the position, so the loop
			/// continues at the next 6-byte record.
			/// </summary>
			internal static ScriptTable Read(long offset, BinaryReader br, ScriptTag tag)
			{
				long savedPosition = br.BaseStream.Position;
				br.BaseStream.Position = offset;

				try
				{
					LangSysTable defaultLangSys = null;
					int defaultOffset = br.ReadUInt16();
					if (defaultOffset != 0)
						defaultLangSys = LangSysTable.Read(offset + defaultOffset, br, LangSysTag.Default);

					int langSysCount = br.ReadUInt16();
					var langSyses = new LangSysTable[langSysCount];

					// Record offsets count from the script table start, which offset still holds.
					for (int i = 0; i < langSysCount; i++)
					{
						LangSysTag langSysTag = LangSysTable.FromValue(br.ReadUInt32());
						langSyses[i] = LangSysTable.Read(offset + br.ReadUInt16(), br, langSysTag);
					}

					return new ScriptTable()
					{
						DefaultLangSys = defaultLangSys,
						LangSysList = langSyses,
						Tag = tag,
					};
				}
				finally
				{
					br.BaseStream.Position = savedPosition;
				}

			}
			/// <summary>
			/// Script list: a count, then records of a four-byte tag and a two-byte offset relative
			/// to the list start. Unknown tags become DFLT.
			/// </summary>
			internal static ScriptTable[] ReadList(long offset, BinaryReader br)
			{
				long oldPosition = br.BaseStream.Position;
				br.BaseStream.Position = offset;
				try
				{
					int count = br.ReadUInt16();
					var list = new ScriptTable[count];

					for (int i = 0; i < count; i++)
					{
						ScriptTag tag = ScriptTable.FromValue(br.ReadUInt32());
						list[i] = ScriptTable.Read(offset + br.ReadUInt16(), br, tag);
					}

					return list;
				}
				finally
				{
					br.BaseStream.Position = oldPosition;
				}
			}

			/// <summary>
			/// Enum value i + 1 maps to _tags[i]; a duplicate value would throw from Add during
			/// type initialization.
			/// </summary>
			static ScriptTable()
			{
				_tags = new uint[]
				{
					1145457748, 1633971309, 1634166882, 1634234221, 1634885986, 1634889065, 1634889070, 1635152756,
					1650551913, 1650552181, 1650553715, 1650553963, 1650814567, 1651010419, 1651402546, 1651470447,
					1651663208, 1651663209, 1651861353, 1651861604, 1652128365, 1667328877, 1667329651, 1667330665,
					1667785069, 1667786098, 1668247668, 1668313716, 1668903532, 1684370994, 1684371041, 1685287540,
					1685418092, 1701280112, 1701601889, 1702127721, 1734700914, 1735029298, 1735156071, 1735357544,
					1735549294, 1735550315, 1735748210, 1735750194, 1735750261, 1751215719, 1751215721, 1751215727,
					1751217266, 1751474802, 1751938423, 1752002151, 1752526439, 1769234796, 1784769903, 1784772193,
					1801546857, 1801547361, 1802002802, 1802005874, 1802006378, 1802396722, 1802396769, 1802791017,
					1818324577, 1818324768, 1818326126, 1818587235, 1818848610, 1818848865, 1818848866, 1818850165,
					1819894633, 1819894889, 1835100266, 1835101796, 1835101801, 1835102819, 1835103336, 1835363940,
					1835364963, 1835364975, 1835822386, 1835825517, 1836016745, 1836019303, 1836216175, 1836344681,
					1836412020, 1836413795, 1836674354, 1836674418, 1851880034, 1851941236, 1852143457, 1852534560,
					1869046125, 1869374315, 1869769576, 1869773106, 1869773153, 1869834085, 1869835617, 1885432941,
					1885435235, 1885696621, 1885888871, 1885891689, 1885891696, 1885892216, 1886155364, 1886549097,
					1919577703, 1920298610, 1935764850, 1935766114, 1935766898, 1936158327, 1936220535, 1936224868,
					1936286820, 1936289380, 1936289384, 1936683617, 1937075812, 1937337455, 1937338979, 1952540514,
					1952541554, 1952541797, 1952541813, 1952542060, 1952542311, 1952544372, 1952803890, 1952803957,
					1952869991, 1952935015, 1952997729, 1952997737, 1953063540, 1953067624, 1953328178, 1969709426,
					1986095392, 2002874977, 2020631919, 2020832632, 2036932640
				};


				_tagsToScript = new Dictionary<uint, ScriptTag>();
				for (int i = 0; i < _tags.Length; i++)
					_tagsToScript.Add(_tags[i], (ScriptTag)(i + 1));

			}

			/// <summary>
			/// Takes the ScriptTag as a short; zero, negative or out-of-range values give 0.
			/// </summary>
			internal static uint FromTag(short tag)
			{
				if (tag <= 0 || tag > _tags.Length)
					return 0;

				return _tags[tag - 1];
			}

			/// <summary>
			/// Values not in the table map to ScriptTag.DFLT.
			/// </summary>
			internal static ScriptTag FromValue(uint value)
			{
				ScriptTag tag = ScriptTag.DFLT;
				ScriptTag foundTag;
				if (_tagsToScript.TryGetValue(value, out foundTag))
					tag = foundTag;

				return tag;
			}

			#endregion
		}

		public partial class FeatureTable
		{
			#region Static Fields
			private static Dictionary<uint, FeatureTag> _tagsToFeature;
			private static uint[] _tags;
			#endregion

			#region Constructors
			internal FeatureTable()
			{ }

			#endregion

			#region Public Properties

			public FeatureTag Tag
			{
				get;
				private set;
			}

			public FeatureParams Params
			{
				get;
				private set;
			}

			public ushort[] LookupIndices
			{
				get;
				private set;
			}

			#endregion

			#region Static Methods

			/// <summary>
			/// Reads a feature record and restores the caller's position. Parameters are read only
			/// for tags in the Cv01 to Cv99 or Ss01 to Ss20 ranges, which relies on those enum
			/// members being contiguous. Every other tag, or a zero offset, leaves Params null.
			/// </summary>
			internal static FeatureTable Read(long offset, BinaryReader br, FeatureTag tag)
			{
				long oldPosition = br.BaseStream.Position;
				br.BaseStream.Position = offset;
				try
				{
					FeatureParams parameters = null;
					int paramOffset = br.ReadUInt16();
					if (paramOffset != 0)
					{
						if (tag >= FeatureTag.Cv01 && tag <= FeatureTag.Cv99)
							parameters = CharacterVariantParams.Read(offset + paramOffset, br);
						else if (tag >= FeatureTag.Ss01 && tag <= FeatureTag.Ss20)
							parameters = StylisticSetParams.Read(offset + paramOffset, br);
					}

					// The lookup count follows the parameters offset directly; the parameter read
					// restores the position, so this read is not disturbed.
					int lookupCount = br.ReadUInt16();
					var lookups = new ushort[lookupCount];

					for (int i = 0; i < lookupCount; i++)
						lookups[i] = br.ReadUInt16();

					return new FeatureTable()
					 {
						 Tag = tag,
						 Params = parameters,
						 LookupIndices = lookups
					 };
				}
				finally
				{
					br.BaseStream.Position = oldPosition;
				}
			}
			/// <summary>
			/// Feature list: a count, then tag-and-offset records with offsets relative to the list
			/// start, read the same way as ScriptTable.ReadList.
			/// </summary>
			internal static FeatureTable[] ReadList(long offset, BinaryReader br)
			{
				long oldPosition = br.BaseStream.Position;
				br.BaseStream.Position = offset;
				try
				{
					int count = br.ReadUInt16();
					var list = new FeatureTable[count];

					for (int i = 0; i < count; i++)
					{
						FeatureTag tag = FeatureTable.FromValue(br.ReadUInt32());
						list[i] = FeatureTable.Read(offset + br.ReadUInt16(), br, tag);
					}

					return list;
				}
				finally
				{
					br.BaseStream.Position = oldPosition;
				}
			}

			#endregion

		}


		#endregion

		#region Static Methods

		/// <summary>
		/// Returns the cached FontSubSet for the key, or builds and stores a new one. The cache is
		/// created on first use. Creation and lookup run under the same lock as SetFontSubSet, so
		/// two threads asking for one key share one instance.
		/// </summary>
		public static FontSubSet GetFontSubSet(FontKey fk)
		{
			lock (typeof(FontSubSet))
			{
				FontSubSet fss;
				if (s_FontCache == null)
				{
					s_FontCache = new Dictionary<FontKey, FontSubSet>();
				}
				if (s_FontCache.TryGetValue(fk, out fss))
				{
					return fss;
				}
				fss = new FontSubSet(fk);
				s_FontCache.Add(fk, fss);
				return fss;
			}
		}

		/// <summary>
		/// Registers the set under its own font key.
		/// </summary>
		public static void SetFontSubSet(FontSubSet fss)
		{
			SetFontSubSet(fss._fontKey, fss);
		}

		/// <summary>
		/// First registration wins: if the key is already cached, the given set is ignored rather
		/// than replacing the existing one.
		/// </summary>
		public static void SetFontSubSet(FontKey fk, FontSubSet fss)
		{
			lock (typeof(FontSubSet))
			{
				if (s_FontCache == null)
				{
					s_FontCache = new Dictionary<FontKey, FontSubSet>();
				}
				if (!s_FontCache.ContainsKey(fk))
				{
					s_FontCache.Add(fk, fss);
				}
			}
		}

		/// <summary>
		/// Picks one of 14 indices from the lower-cased name and flags, checked in order: symbol
		/// gives 12, "ding" gives 13, fixed-pitch names or the flag give 0 to 3, serif names when
		/// not sans-serif give 8 to 11, and anything else gives 4 to 7. Example: "Times New Roman",
		/// bold and italic, not sans-serif, gives 8 + 3 = 11. A name containing "lucida" always
		/// lands in the fixed group.
		/// </summary>
		public static int GetBuiltInIndex(string fontName, bool bold, bool italic, bool sansSerif, bool fixedPitch, bool symbol)
		{
			string compName = fontName.ToLower();
			if (compName.Contains("symbol") || symbol)
			{
				return 12;
			}
			else
			{
				if (compName.Contains("ding"))
				{
					return 13;
				}
				else
				{
					if (compName.Contains("courier") || compName.Contains("lucida") || compName.Contains("system") || compName.Contains("fixed") || fixedPitch)
					{
						return GetOffset(bold, italic);
					}
					else
					{
						if (!sansSerif)
						{
							if (compName.Contains("times") || compName.Contains("roman") || compName.Contains("cambria") || compName.Contains("georgia"))
							{
								return 8 + GetOffset(bold, italic);
							}
						}
						return 4 + GetOffset(bold, italic);
					}
				}
			}
		}

		/// <summary>
		/// Style offset within a group of four: 0 regular, 1 bold, 2 italic, 3 bold italic.
		/// </summary>
		private static int GetOffset(bool bold, bool italic)
		{
			if (bold && italic)
			{
				return 3;
			}
			else
			{
				if (bold)
				{
					return 1;
				}
				else
				{
					if (italic)
					{
						return 2;
					}
					else
					{
						return 0;
					}
				}
			}
		}

		/// <summary>
		/// Both default helpers use Encoding.Default, so text only round-trips for characters that
		/// encoding can represent.
		/// </summary>
		public static byte[] GetDefaultBytes(string text)
		{
			return System.Text.Encoding.Default.GetBytes(text);
		}

		public static string GetDefaultString(byte[] buffer)
		{
			return System.Text.Encoding.Default.GetString(buffer);
		}

		/// <summary>
		/// langId is passed straight to Encoding.GetEncoding as a code page identifier. An
		/// identifier the runtime does not support makes GetEncoding throw.
		/// </summary>
		internal static string GetEncodingString(int langId, byte[] buffer)
		{
			return System.Text.Encoding.GetEncoding(langId).GetString(buffer);
		}

		#endregion

	}
}
