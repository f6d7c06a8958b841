using System;
using System.ComponentModel;
using System.Linq;
using System.Text;

namespace C1.BarCode
{
	#region DataMatrixOptions

	/// <summary>
	/// Valid DataMatrix symbol type.
	/// </summary>
	public enum DataMatrixEccMode
	{
		/// <summary>
		/// ECC 200 symbol.
		/// </summary>
		ECC200,
		/// <summary>
		/// ECC 000-140 symbol. Must be <see cref="DataMatrixEcc200EncodingMode.Auto"/>.<br/>
		/// (Option string: ECC000)
		/// </summary>
		ECC_000_040,
		/// <summary>
		/// ECC 050 symbol. Must be <see cref="DataMatrixEcc200EncodingMode.Auto"/>.<br/>
		/// (Option string: ECC050)
		/// </summary>
		ECC_050,
		/// <summary>
		/// ECC 080 symbol. Must be <see cref="DataMatrixEcc200EncodingMode.Auto"/>.<br/>
		/// (Option string: ECC080)
		/// </summary>
		ECC_080,
		/// <summary>
		/// ECC 100 symbol. Must be <see cref="DataMatrixEcc200EncodingMode.Auto"/>.<br/>
		/// (Option string: ECC100)
		/// </summary>
		ECC_100,
		/// <summary>
		/// ECC 140 symbol. Must be <see cref="DataMatrixEcc200EncodingMode.Auto"/>.<br/>
		/// (Option string: ECC140)
		/// </summary>
		ECC_140,
	}

	/// <summary>
	/// The ECC200 symbol size supported by DataMatrix symbology.
	/// </summary>
	public enum DataMatrixEcc200SymbolSize
	{
		/// <summary>
		/// Use the minimum symbol size which can fit the source characters.<br/>
		/// (Option string: SquareAuto)
		/// </summary>
		[Description("Square symbol")]
		SquareAuto,
		/// <summary>
		/// Use the minimum rectangle symbol size which can fit the source characters.<br/>
		/// (Option string: RectAuto)
		/// </summary>
		[Description("Rectangle symbol")]
		RectAuto,
		/// <summary>
		/// Use the minimum symbol size which can fit the source characters. The symbol could be square or rectangle.<br/>
		/// (Option string: Auto)
		/// </summary>
		Auto,
		#region Square Symbol Size
		/// <summary>
		/// 10x10, 3 data + 5 ecc<br/>
		/// (Option string: Square_10x10)
		/// </summary>
		Square_10x10,
		/// <summary>
		/// 12x12, 5 data + 7 ecc<br/>
		/// (Option string: Square_12x12)
		/// </summary>
		Square_12x12,
		/// <summary>
		/// 14x14, 8 data + 10 ecc<br/>
		/// (Option string: Square_14x14)
		/// </summary>
		Square_14x14,
		/// <summary>
		/// 16x16, 12 data + 12 ecc<br/>
		/// (Option string: Square_16x16)
		/// </summary>
		Square_16x16,
		/// <summary>
		/// 18x18, 18 data + 14 ecc<br/>
		/// (Option string: Square_18x18)
		/// </summary>
		Square_18x18,
		/// <summary>
		/// 20x20, 22 data + 18 ecc<br/>
		/// (Option string: Square_20x20)
		/// </summary>
		Square_20x20,
		/// <summary>
		/// 22x22, 30 data + 20 ecc<br/>
		/// (Option string: Square_22x22)
		/// </summary>
		Square_22x22,
		/// <summary>
		/// 24x24, 36 data + 24 ecc<br/>
		/// (Option string: Square_24x24)
		/// </summary>
		Square_24x24,
		/// <summary>
		/// 26x26, 44 data + 28 ecc<br/>
		/// (Option string: Square_26x26)
		/// </summary>
		Square_26x26,
		/// <summary>
		/// 32x32, 62 data + 36 ecc<br/>
		/// (Option string: Square_32x32)
		/// </summary>
		Square_32x32,
		/// <summary>
		/// 36x36, 86 data + 42 ecc<br/>
		/// (Option string: Square_36x36)
		/// </summary>
		Square_36x36,
		/// <summary>
		/// 40x40, 114 data + 48 ecc<br/>
		/// (Option string: Square_40x40)
		/// </summary>
		Square_40x40,
		/// <summary>
		/// 44x44, 144 data + 56 ecc<br/>
		/// (Option string: Square_44x44)
		/// </summary>
		Square_44x44,
		/// <summary>
		/// 48x48, 174 data + 68 ecc<br/>
		/// (Option string: Square_48x48)
		/// </summary>
		Square_48x48,
		/// <summary>
		/// 52x52, 204 data + 84 ecc<br/>
		/// (Option string: Square_52x52)
		/// </summary>
		Square_52x52,
		/// <summary>
		/// 64x64, 280 data + 112 ecc<br/>
		/// (Option string: Square_64x64)
		/// </summary>
		Square_64x64,
		/// <summary>
		/// 72x72, 368 data + 144 ecc<br/>
		/// (Option string: Square_72x72)
		/// </summary>
		Square_72x72,
		/// <summary>
		/// 80x80, 456 data + 192 ecc<br/>
		/// (Option string: Square_80x80)
		/// </summary>
		Square_80x80,
		/// <summary>
		/// 88x88, 576 data + 224 ecc<br/>
		/// (Option string: Square_88x88)
		/// </summary>
		Square_88x88,
		/// <summary>
		/// 96x96, 696 data + 272 ecc<br/>
		/// (Option string: Square_96x96)
		/// </summary>
		Square_96x96,
		/// <summary>
		/// 104x104, 816 data + 336 ecc<br/>
		/// (Option string: Square_104x104)
		/// </summary>
		Square_104x104,
		/// <summary>
		/// 120x120, 1050 data + 408 ecc<br/>
		/// (Option string: Square_120x120)
		/// </summary>
		Square_120x120,
		/// <summary>
		/// 132x132, 1304 data + 496 ecc<br/>
		/// (Option string: Square_132x132)
		/// </summary>
		Square_132x132,
		/// <summary>
		/// 144x144, 1558 data + 620 ecc<br/>
		/// (Option string: Square_144x144)
		/// </summary>
		Square_144x144,
		#endregion

		#region Rect Symbol Size
		/// <summary>
		/// 8x18, 5 data + 7 ecc<br/>
		/// (Option string: Rect_8x18)
		/// </summary>
		Rect_8x18,
		/// <summary>
		/// 8x32, 10 data + 11 ecc<br/>
		/// (Option string: Rect_8x32)
		/// </summary>
		Rect_8x32,
		/// <summary>
		/// 12x26, 16 data + 14 ecc<br/>
		/// (Option string: Rect_12x26)
		/// </summary>
		Rect_12x26,
		/// <summary>
		/// 12x36, 22 data + 18 ecc<br/>
		/// (Option string: Rect_12x36)
		/// </summary>
		Rect_12x36,
		/// <summary>
		/// 16x36, 32 data + 24 ecc<br/>
		/// (Option string: Rect_16x36)
		/// </summary>
		Rect_16x36,
		/// <summary>
		/// 16x48, 49 data + 28 ecc<br/>
		/// (Option string: Rect_16x48)
		/// </summary>
		Rect_16x48,
		#endregion
	}

	/// <summary>
	/// ECC200 encoding mode.
	/// </summary>
	public enum DataMatrixEcc200EncodingMode
	{
		/// <summary>
		/// (Option string: Auto)
		/// </summary>
		[Description("Encode optimally")]
		Auto,
		/// <summary>
		/// Only ASCII characters are available. (Option string: Ascii)<br/>
		/// This mode uses the logic as mentioned in ISO standard. Consequently, the result symbol is completely same with the other barcode software.
		/// </summary>
		[Description("Encode with ASCII mode.")]
		Ascii,
		/// <summary>
		/// Subset of ASCII characters, uppercase, digits and few special characters are available. (Option string: C40)<br/>
		/// This mode will let <c>DataMatrixOptions.Encoding</c> configured with US-ASCII encoding, because this encoding mode is based on ANSI X3.38:1988,
		/// it ignores all characters whose code point is greater than 127, for example, characters in language like Chinese.
		/// </summary>
		[Description("Encode with C40 mode. It ignores all characters whose code point is greater than 127,\r\nthat is to say, characters in language like Chinese are NOT supported.")]
		C40,
		/// <summary>
		/// Subset of <see cref="C40"/>, special characters are available. (Option string: Text)<br/>
		/// This mode will let <c>DataMatrixOptions.Encoding</c> configured with US-ASCII encoding, because this encoding mode is based on ANSI X3.38:1988,
		/// it ignores all characters whose code point is greater than 127, for example, characters in language like Chinese.
		/// </summary>
		[Description("Encode with Text mode. It ignores all characters which code point is greater than 127,\r\nthat is to say, characters in language like Chinese are NOT supported.")]
		Text,
		/// <summary>
		/// Subset of <see cref="C40"/>, special characters are available. (Option string: X12)<br/>
		/// This mode will let <c>DataMatrixOptions.Encoding</c> configured with US-ASCII encoding, because this encoding mode is based on ANSI X3.38:1988,
		/// it ignores all characters whose code point is greater than 127, for example, characters in language like Chinese.
		/// </summary>
		[Description("Encode with X12 mode. It ignores all characters which code point is greater than 127,\r\nthat is to say, characters in language like Chinese are NOT supported.")]
		X12,
		/// <summary>
		/// 1-byte character, case sensitive characters are available. (Option string: EDIFACT)<br/>
		/// This mode will let <c>DataMatrixOptions.Encoding</c> configured with US-ASCII encoding, because this encoding mode is based on ANSI X3.38:1988,
		/// it ignores all characters whose code point is greater than 127, for example, characters in language like Chinese.
		/// </summary>
		[Description("Encode with EDIFACT mode. It ignores all characters which code point is greater than 127,\r\nthat is to say, characters in language like Chinese are NOT supported.")]
		EDIFACT,
		/// <summary>
		/// ASCII and binary characters are available. Bytes are directly encoded from 0 as binary characters.<br/>
		/// (Option string: Base256NoEci)<br/>
		/// Please notice this mode is <b>NOT</b> standard encoding method, it is <c>*Undefined*</c> in ISO standard.<br/>
		/// This may result in the symbol cannot be properly decoded by other barcode software, despite it can scan by iPhone or Android normally.<br/>
		/// Please refer to ISO standard to get more information about special encodings.
		/// </summary>
		[Description("*Not Standard* Encode with Base256NoEci mode.")]
		Base256NoEci,
		/// <summary>
		/// ASCII and binary characters are available. Encoding method selection character (ECI) is inserted after each 1-byte character (value range 0-255).<br/>
		/// (Option string: Base256Eci_0_127)<br/>
		/// Please notice this mode is <b>NOT</b> standard encoding method, it is <c>*Undefined*</c> in ISO standard.<br/>
		/// This may result in the symbol cannot be properly decoded by other barcode software, despite it can scan by iPhone or Android normally.<br/>
		/// Please refer to ISO standard to get more information about special encodings.
		/// </summary>
		[Description("*Not Standard* Encode with Base256Eci mode. Directly output 1 byte. Its value range is 0-127.")]
		Base256Eci_0_127,
		/// <summary>
		/// The Base256Eci members below carry a value range in their names; the ranges follow one
		/// another without gaps, so keep them in ascending order when adding members, since the
		/// enum values are positional.
		/// </summary>
		Base256Eci_128_9_727,
		Base256Eci_9_728_10_239,
		Base256Eci_10_240_16_383,
		Base256Eci_16_384_49_151,
		Base256Eci_49_152_65_535,
		Base256Eci_65_536_110_591,
		Base256Eci_110_592_126_463,
		Base256Eci_126_464_196_607,
		Base256Eci_196_608_214_527,
		Base256Eci_214_528_216_021,
		Base256Eci_216_022_636_031,
		Base256Eci_636_032_638_975,
		Base256Eci_638_976_645_119,
		Base256Eci_645_120_811_007,
		Base256Eci_811_008_811_799,
		
		/// <summary>
		/// Last member of the encoding modes; inserting members above it shifts its numeric value,
		/// which matters wherever the mode is stored as an integer rather than parsed from its
		/// name.
		/// </summary>
		GS1,	// GS1 mode, not support FNC1.
	}

	/// <summary>
	/// The ECC000-ECC140 symbol size supported by DataMatrix symbology.
	/// </summary>
	public enum DataMatrixEcc000_140SymbolSize
	{
		/// <summary>
		/// Automatically to choose the smallest symbol version depending on the length of source<br/>
		/// (Option string: Auto)
		/// </summary>
		[Description("Automatically choose symbol version")]
		Auto,
		/// <summary>
		/// Minimum 9 data and maximum 9 data symbol size<br/>
		/// (Option string: v9)
		/// </summary>
		[Description("v9 symbol. Minimum 9 data. Maximum 9 data")]
		v9,
		/// <summary>
		/// Minimum 15 data and maximum 15 data symbol size<br/>
		/// (Option string: v15)
		/// </summary>
		[Description("v15 symbol. Minimum 15 data. Maximum 15 data")]
		v15,
		/// <summary>
		/// Minimum 20 data and maximum 20 data symbol size<br/>
		/// (Option string: v20)
		/// </summary>
		[Description("v20 symbol. Minimum 20 data. Maximum 20 data")]
		v20,
		/// <summary>
		/// Minimum 26 data and maximum 28 data symbol size<br/>
		/// (Option string: v26)
		/// </summary>
		[Description("v26 symbol. Minimum 26 data. Maximum 28 data")]
		v26,
		/// <summary>
		/// Minimum 34 data and maximum 36 data symbol size<br/>
		/// (Option string: v34)
		/// </summary>
		[Description("v34 symbol. Minimum 34 data. Maximum 36 data")]
		v34,
		/// <summary>
		/// Minimum 39 data and maximum 42 data symbol size<br/>
		/// (Option string: v39)
		/// </summary>
		[Description("v39 symbol. Minimum 39 data. Maximum 42 data")]
		v39,
		/// <summary>
		/// Minimum 48 data and maximum 52 data symbol size<br/>
		/// (Option string: v48)
		/// </summary>
		[Description("v48 symbol. Minimum 48 data. Maximum 52 data")]
		v48,
		/// <summary>
		/// Minimum 59 data and maximum 64 data symbol size<br/>
		/// (option string: v59)
		/// </summary>
		[Description("v59 symbol. Minimum 59 data. Maximum 64 data")]
		v59,
		/// <summary>
		/// Minimum 69 data and maximum 72 data symbol size<br/>
		/// (Option string: v69)
		/// </summary>
		[Description("v69 symbol. Minimum 69 data. Maximum 72 data")]
		v69,
		/// <summary>
		/// Minimum 78 data and maximum 84 data symbol size<br/>
		/// (Option string: v78)
		/// </summary>
		[Description("v78 symbol. Minimum 78 data. Maximum 84 data")]
		v78,
		/// <summary>
		/// Minimum 91 data and maximum 100 data symbol size<br/>
		/// (Option string: v91)
		/// </summary>
		[Description("v91 symbol. Minimum 91 data. Maximum 100 data")]
		v91,
		/// <summary>
		/// Minimum 102 data and maximum 114 data symbol size<br/>
		/// (Option string: v102)
		/// </summary>
		[Description("v102 symbol. Minimum 102 data. Maximum 114 data")]
		v102,
		/// <summary>
		/// Minimum 120 data and maximum 140 data symbol size<br/>
		/// (Option string: v120)
		/// </summary>
		[Description("v120 symbol. Minimum 120 data. Maximum 140 data")]
		v120,
	}

	/// <summary>
	/// Store all options for DataMatrix code type.
	/// </summary>
	[TypeConverter(typeof(DataMatrixConverter))]
	public class DataMatrixOptions : BarCodeOptionsBase
	{
#region break_watermark
		#region Serialize/ToString/Reset functions
		/// <summary>
		/// These names are both the keys in the option string and the text matched by IndexOf
		/// during parsing. Parsing uses a substring search, so no key should contain another key;
		/// renaming one breaks strings written earlier.
		/// </summary>
		internal const string EccModePropertyName = "EccMode";
		internal const string Ecc200SymbolSizePropertyName = "Ecc200SymbolSize";
		internal const string Ecc200EncodingModePropertyName = "Ecc200EncodingMode";
		internal const string Ecc000_140SymbolSizePropertyName = "Ecc000_140SymbolSize";
		internal const string StructuredAppendPropertyName = "StructuredAppend";
		internal const string StructureNumberPropertyName = "StructureNumber";
		internal const string FileIdentifierPropertyName = "FileIdentifier";

		/// <summary>
		/// Code page key; ToString writes the integer code page and the string constructor passes
		/// it back to Encoding.GetEncoding.
		/// </summary>
		private const string Option_Encoding = "EncodingCodePage";

		/// <summary>
		/// Placeholder characters in the code value that stand for function and macro characters;
		/// they sit in a general punctuation range so ordinary text rarely collides with them.
		/// </summary>
		internal const char FUNC1 = '\u2000';
		internal const char Macro05 = '\u2004';
		internal const char Macro06 = '\u2005';

		/// <summary>
		/// These defaults are shared by the constructor, Reset, ShouldSerialize, ToString and the
		/// DefaultValue attributes; change them here only, or the option string will stop omitting
		/// default values.
		/// </summary>
		private const DataMatrixEccMode c_DefEccMode = DataMatrixEccMode.ECC200;
		private const DataMatrixEcc200SymbolSize c_DefEcc200SymbolSize = DataMatrixEcc200SymbolSize.SquareAuto;
		private const DataMatrixEcc200EncodingMode c_DefEcc200EncodingMode = DataMatrixEcc200EncodingMode.Auto;
		private const DataMatrixEcc000_140SymbolSize c_DefEcc000_140SymbolSize = DataMatrixEcc000_140SymbolSize.Auto;
		private const bool c_DefStructuredAppend = false;
		private const int c_DefStructureNumber = 0;
		private const byte c_DefFileIdentifier = 0;

		private Encoding _encoding;
		
		public DataMatrixOptions()
		{
			_eccMode = c_DefEccMode;
			_ecc200SymbolSize = c_DefEcc200SymbolSize;
			_ecc200EncodingMode = c_DefEcc200EncodingMode;
			_ecc000_140SymbolSize = c_DefEcc000_140SymbolSize;
			_structuredAppend = c_DefStructuredAppend;
			_structureNumber = c_DefStructureNumber;
			_fileIdentifier = c_DefFileIdentifier;

			_encoding = DEFAULT_ENCODING;
		}

		/// <summary>
		/// Builds options from a string such as "EccMode=ECC_050, StructureNumber=3". A null or
		/// empty string leaves every default in place. Each comma-separated item is tested against
		/// every key, and the value starts one character after the key to skip the '='.
		/// </summary>
		public DataMatrixOptions(string str)
			: this()
		{
			// Repeats the default set by this(), so a string without EncodingCodePage always
			// yields the default encoding.
			_encoding = DEFAULT_ENCODING;

			if (string.IsNullOrEmpty(str))
				return;
			var strs = str.Split(',');
			foreach (var subStr in strs)
			{
				int index;
				// Every key is checked with its own if, not else-if, so an item that matches two
				// keys is parsed twice. Enum.Parse, bool.Parse and int.Parse throw on a misspelled
				// or out-of-range value, and the whole constructor fails with it.
				if ((index = subStr.IndexOf(EccModePropertyName, StringComparison.InvariantCulture)) >= 0)
				{
					// Enum.Parse here is case sensitive and takes the member name, e.g. "ECC_050",
					// not the shorter option text in the enum comments.
					_eccMode = (DataMatrixEccMode)Enum.Parse(typeof(DataMatrixEccMode), subStr.Substring(index + EccModePropertyName.Length + 1));
				}
				if ((index = subStr.IndexOf(Ecc200SymbolSizePropertyName, StringComparison.InvariantCulture)) >= 0)
				{
					_ecc200SymbolSize = (DataMatrixEcc200SymbolSize)Enum.Parse(typeof(DataMatrixEcc200SymbolSize), subStr.Substring(index + Ecc200SymbolSizePropertyName.Length + 1));
				}
				if ((index = subStr.IndexOf(Ecc200EncodingModePropertyName, StringComparison.InvariantCulture)) >= 0)
				{
					_ecc200EncodingMode = (DataMatrixEcc200EncodingMode)Enum.Parse(typeof(DataMatrixEcc200EncodingMode), subStr.Substring(index + Ecc200EncodingModePropertyName.Length + 1));
				}
				if ((index = subStr.IndexOf(Ecc000_140SymbolSizePropertyName, StringComparison.InvariantCulture)) >= 0)
				{
					_ecc000_140SymbolSize = (DataMatrixEcc000_140SymbolSize)Enum.Parse(typeof(DataMatrixEcc000_140SymbolSize), subStr.Substring(index + Ecc000_140SymbolSizePropertyName.Length + 1));
				}
				if ((index = subStr.IndexOf(StructuredAppendPropertyName, StringComparison.InvariantCulture)) >= 0)
				{
					_structuredAppend = bool.Parse(subStr.Substring(index + StructuredAppendPropertyName.Length + 1));
				}
				// This search also matches inside "StructuredAppend"? No: "StructureNumber" is not
				// a substring of it, so the two keys stay distinct; keep that true when adding
				// keys.
				if ((index = subStr.IndexOf(StructureNumberPropertyName, StringComparison.InvariantCulture)) >= 0)
				{
					// Writes the field directly, so the 0 to 15 range check in the StructureNumber
					// setter is skipped for parsed values.
					_structureNumber = int.Parse(subStr.Substring(index + StructureNumberPropertyName.Length + 1));
				}
				if ((index = subStr.IndexOf(FileIdentifierPropertyName, StringComparison.InvariantCulture)) >= 0)
				{
					// Same here: byte.Parse accepts 255, which the FileIdentifier setter rejects.
					_fileIdentifier = byte.Parse(subStr.Substring(index + FileIdentifierPropertyName.Length + 1));
				}
				if ((index = subStr.IndexOf(Option_Encoding, StringComparison.InvariantCulture)) >= 0)
				{
					// An unknown code page makes GetEncoding throw.
					_encoding = Encoding.GetEncoding(int.Parse(subStr.Substring(index + Option_Encoding.Length + 1)));
				}
			}
		}

		/// <summary>
		/// Encoding is compared through IsDefaultEncoding rather than a stored flag, so an encoding
		/// equal to the default counts as unchanged.
		/// </summary>
		protected bool ShouldSerializeEncoding() { return !IsDefaultEncoding(_encoding); }
		protected void ResetEncoding() { _encoding = DEFAULT_ENCODING; }

		/// <summary>
		/// True when any value differs from its default; keep this list in step with the fields, or
		/// a changed value will not be persisted.
		/// </summary>
		public bool ShouldSerialize()
		{
			return _eccMode != c_DefEccMode ||
				_ecc200SymbolSize != c_DefEcc200SymbolSize ||
				_ecc200EncodingMode != c_DefEcc200EncodingMode ||
				_ecc000_140SymbolSize != c_DefEcc000_140SymbolSize ||
				_structuredAppend != c_DefStructuredAppend ||
				_structureNumber != c_DefStructureNumber ||
				_fileIdentifier != c_DefFileIdentifier ||
				ShouldSerializeEncoding();
		}

		/// <summary>
		/// Assigns fields directly, so no change notification is raised.
		/// </summary>
		public void Reset()
		{
			_eccMode = c_DefEccMode;
			_ecc200SymbolSize = c_DefEcc200SymbolSize;
			_ecc200EncodingMode = c_DefEcc200EncodingMode;
			_ecc000_140SymbolSize = c_DefEcc000_140SymbolSize;
			_structuredAppend = c_DefStructuredAppend;
			_structureNumber = c_DefStructureNumber;
			_fileIdentifier = c_DefFileIdentifier;

			_encoding = DEFAULT_ENCODING;

		}

		/// <summary>
		/// Writes only non-default values as ", Key=Value" and then drops the leading ", ". With
		/// nothing changed it returns an empty string, which the string constructor turns back into
		/// defaults.
		/// </summary>
		public override string ToString()
		{
			StringBuilder str = new StringBuilder();

			if (EccMode != c_DefEccMode)
				str.Append(string.Format(", {0}={1}", EccModePropertyName, EccMode));

			if (Ecc200SymbolSize != c_DefEcc200SymbolSize)
				str.Append(string.Format(", {0}={1}", Ecc200SymbolSizePropertyName, Ecc200SymbolSize));

			if (Ecc200EncodingMode != c_DefEcc200EncodingMode)
				str.Append(string.Format(", {0}={1}", Ecc200EncodingModePropertyName, Ecc200EncodingMode));

			if (Ecc000_140SymbolSize != c_DefEcc000_140SymbolSize)
				str.Append(string.Format(", {0}={1}", Ecc000_140SymbolSizePropertyName, Ecc000_140SymbolSize));

			if (StructuredAppend != c_DefStructuredAppend)
				str.Append(string.Format(", {0}={1}", StructuredAppendPropertyName, StructuredAppend));

			if (StructureNumber != c_DefStructureNumber)
				str.Append(string.Format(", {0}={1}", StructureNumberPropertyName, StructureNumber));

			if (FileIdentifier != c_DefFileIdentifier)
				str.Append(string.Format(", {0}={1}", FileIdentifierPropertyName, FileIdentifier));

			// Compares code pages, while ShouldSerialize uses IsDefaultEncoding; the two agree
			// only when that helper also compares by code page.
			if (Encoding.CodePage != DEFAULT_ENCODING.CodePage)
				str.Append(string.Format(", {0}={1}", Option_Encoding, Encoding.CodePage));

			// Length above 2 means at least one item was appended, since each starts with the two
			// characters ", ".
			if (str.Length > 2)
				return str.ToString().Substring(2);
			else return string.Empty;
		}
		#endregion

		#region Properties

		#region EccMode

		private DataMatrixEccMode _eccMode;

		/// <summary>
		/// Gets or sets the <see cref="DataMatrixEccMode"/> to specify the ECC mode.<br/>
		/// (Option string: EccMode)
		/// </summary>
		[DefaultValue(c_DefEccMode)]
		[C1Description("Desc_DataMatrix_EccMode", "Gets or sets the ECC mode.")]
		[NotifyParentProperty(true)]
		public DataMatrixEccMode EccMode
		{
			get { return _eccMode; }
			set
			{
				// Notifies only on a real change, so setting the same value twice raises no event.
				if (_eccMode != value)
				{
					_eccMode = value;
					NotifyChangeValue();
				}
			}
		}

		#endregion

		#region Ecc200SymbolSize

		private DataMatrixEcc200SymbolSize _ecc200SymbolSize;

		/// <summary>
		/// Gets or sets the <see cref="DataMatrixEcc200SymbolSize"/> to specify the symbol size used in ECC200 mode.<br/>
		/// (Optoin string: Ecc200SymbolSize)
		/// </summary>
		[DefaultValue(c_DefEcc200SymbolSize)]
		[C1Description("Desc_DataMatrix_Ecc200SymbolSize", "Gets or sets the size of the ECC200 symbol.")]
		[NotifyParentProperty(true)]
		public DataMatrixEcc200SymbolSize Ecc200SymbolSize
		{
			get { return _ecc200SymbolSize; }
			set
			{
				if (_ecc200SymbolSize != value)
				{
					_ecc200SymbolSize = value;
					NotifyChangeValue();
				}
			}
		}

		#endregion

		#region Ecc200EncodingMode

		private DataMatrixEcc200EncodingMode _ecc200EncodingMode;

		/// <summary>
		/// Gets or sets the <see cref="DataMatrixEcc200EncodingMode"/> to specify the encoding mode used in ECC200 symbol.<br/>
		/// (Option string: Ecc200EncodingMode)
		/// </summary>
		[DefaultValue(c_DefEcc200EncodingMode)]
		[C1Description("Desc_DataMatrix_Ecc200EncodingMode", "Gets or sets the ECC200 encoding mode.")]
		[NotifyParentProperty(true)]
		public DataMatrixEcc200EncodingMode Ecc200EncodingMode
		{
			get { return _ecc200EncodingMode; }
			set
			{
				if (_ecc200EncodingMode != value)
				{
					_ecc200EncodingMode = value;
					NotifyChangeValue();
				}
			}
		}

		#endregion

		#region Ecc000_140SymbolSize

		private DataMatrixEcc000_140SymbolSize _ecc000_140SymbolSize;

		/// <summary>
		/// Gets or sets the <see cref="DataMatrixEcc000_140SymbolSize"/> to specify the symbol size used in ECC000- 040, ECC050, ECC080, ECC100, ECC140 mode.<br/>
		/// (Option string: Ecc000_140SymbolSize)
		/// </summary>
		[DefaultValue(c_DefEcc000_140SymbolSize)]
		[C1Description("Desc_DataMatrix_Ecc000_140SymbolSize", "Gets or sets the size of the ECC000-140 symbol.")]
		[NotifyParentProperty(true)]
		public DataMatrixEcc000_140SymbolSize Ecc000_140SymbolSize
		{
			get { return _ecc000_140SymbolSize; }
			set
			{
				if (_ecc000_140SymbolSize != value)
				{
					_ecc000_140SymbolSize = value;
					NotifyChangeValue();
				}
			}
		}

		#endregion

		#region StructuredAppend

		private bool _structuredAppend;

		/// <summary>
		/// Gets or sets a value to indicate whether the current symbol is part of structured append symbols.<br/>
		/// (Option string: StructuredAppend)
		/// </summary>
		[DefaultValue(c_DefStructuredAppend)]
		[C1Description("Desc_DataMatrix_StructuredAppend", "Gets or sets a value indicating whether the current symbol is part of structured append symbols.")]
		[NotifyParentProperty(true)]
		public bool StructuredAppend
		{
			get { return _structuredAppend; }
			set
			{
				if (_structuredAppend != value)
				{
					_structuredAppend = value;
					NotifyChangeValue();
				}
			}
		}

		#endregion

		#region StructuredNumber

		private int _structureNumber;

		/// <summary>
		/// Gets or sets a value to indicate the structure number of current symbol within the structured append symbols.<br/>
		/// (Option string: StructureNumber)
		/// </summary>
		[DefaultValue(c_DefStructureNumber)]
		[C1Description("Desc_DataMatrix_StructureNumber", "Gets or sets the structure number of current symbol within the structuerd append symbols.")]
		[NotifyParentProperty(true)]
		public int StructureNumber
		{
			get { return _structureNumber; }
			set
			{
				if (_structureNumber != value)
				{
					// Allowed range is 0 to 15; checked only when the value differs, so the
					// current value is never rejected.
					if (value < 0 || value > 15)
						throw new BarCodeException(BarCodeException.EnumErrorCode.DataMatrixStructureNumber);
					_structureNumber = value;
					NotifyChangeValue();
				}
			}
		}

		#endregion

		#region FileIdentifier

		private byte _fileIdentifier;

		/// <summary>
		/// Gets or sets a value to indicate the file identifier of a related group of structured append symbols.<br/>
		/// (Option string: FileIdentifier)
		/// </summary>
		[DefaultValue(c_DefFileIdentifier)]
		[C1Description("Desc_DataMatrix_FileIdentifier", "Gets or sets the file identifier of a related group of structured append symbols.")]
		[NotifyParentProperty(true)]
		public byte FileIdentifier
		{
			get { return _fileIdentifier; }
			set
			{
				if (_fileIdentifier != value)
				{
					// Every byte value except 255 is allowed.
					if (value == 255)
						throw new BarCodeException(BarCodeException.EnumErrorCode.DataMatrixFileIdentifier);
					_fileIdentifier = (value);
					NotifyChangeValue();
				}
			}
		}

		#endregion

		/// <summary>
		/// Gets or sets the <see cref="System.Text.Encoding"/> value to specify the output encoding.<br/>
		/// (Option string: EncodingCodePage, like EncodingCodePage=936)
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal Encoding Encoding
		{
			get { return _encoding; }
			set
			{
				// SetEncoding reports whether the value changed; notification follows only then.
				if (SetEncoding(ref _encoding, value))
					NotifyChangeValue();
			}
		}

		#endregion

		#region Clone/AssignFrom
		/// <summary>
		/// Clone builds a default instance and then copies every field through AssignFrom.
		/// </summary>
		public override object Clone()
		{
			var ret = new DataMatrixOptions();
			ret.AssignFrom(this);
			return ret;
		}

		/// <summary>
		/// A source of another options type is ignored without error. Fields are copied directly,
		/// bypassing setter range checks, and one notification is raised at the end. The Encoding
		/// reference is shared, not copied.
		/// </summary>
		public override void AssignFrom(BarCodeOptionsBase source)
		{
			var opt = source as DataMatrixOptions;
			if (opt == null)
				return;
			_ecc000_140SymbolSize = opt._ecc000_140SymbolSize;
			_ecc200EncodingMode = opt._ecc200EncodingMode;
			_ecc200SymbolSize = opt._ecc200SymbolSize;
			_eccMode = opt._eccMode;
			_encoding = opt._encoding;
			_fileIdentifier = opt._fileIdentifier;
			_structureNumber = opt._structureNumber;
			_structuredAppend = opt._structuredAppend;
			NotifyChangeValue();
		}

		/// <summary>
		/// A null engine is ignored. Each value is pushed on every call, defaults included, so the
		/// engine never keeps a value from earlier options.
		/// </summary>
		internal override void UpdateBarEngine(BarEngine engine)
		{
			if (engine == null)
				return;
			engine.DataMatrixEccMode = EccMode;
			engine.DataMatrixEcc200SymbolSize = Ecc200SymbolSize;
			engine.DataMatrixEcc200EncodingMode = Ecc200EncodingMode;
			engine.DataMatrixEcc000_140SymbolSize = Ecc000_140SymbolSize;
			engine.DataMatrixStructuredAppend = StructuredAppend;
			engine.DataMatrixStructureNumber = StructureNumber;
			engine.DataMatrixFileIdentifier = FileIdentifier;
			engine.DataMatrixEncoding = Encoding;
		}
		#endregion
#endregion break_watermark
	}
	#endregion
}
