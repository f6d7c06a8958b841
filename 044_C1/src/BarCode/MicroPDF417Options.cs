using System;
using System.ComponentModel;
using System.Linq;
using System.Text;

namespace C1.BarCode
{
	/// <summary>
	/// Valid symbol versions.
	/// </summary>
	public enum MicroPDF417SymbolVersion
	{
		/// <summary>
		/// Use column as prior, the system chooses smallest version.<br/>
		/// (Option string: ColumnPriorAuto)
		/// </summary>
		ColumnPriorAuto,
		/// <summary>
		/// Use row as prior, the system chooses smallest version.<br/>
		/// (Option string: RowPriorAuto)
		/// </summary>
		RowPriorAuto,
		#region Column Prior Version
		/// <summary>
		/// 11x6 symbol<br/>
		/// (Option string: Column_11x6)
		/// </summary>
		Column_11x6,
		/// <summary>
		/// 11x8 symbol<br/>
		/// (Option string: Column_11x8)
		/// </summary>
		Column_11x8,
		/// <summary>
		/// 11x10 symbol<br/>
		/// (Option string: Column_11x10)
		/// </summary>
		Column_11x10,
		/// <summary>
		/// 11x12 symbol<br/>
		/// (Option string: Column_11x12)
		/// </summary>
		Column_11x12,
		/// <summary>
		/// 11x14 symbol<br/>
		/// (Option string: Column_11x14)
		/// </summary>
		Column_11x14,
		/// <summary>
		/// 14x8 symbol<br/>
		/// (Option string: Column_14x8)
		/// </summary>
		Column_14x8,
		/// <summary>
		/// 14x11 symbol<br/>
		/// (Option string: Column_14x11)
		/// </summary>
		Column_14x11,
		/// <summary>
		/// 14x14 symbol<br/>
		/// (Option string: Column_14x14)
		/// </summary>
		Column_14x14,
		/// <summary>
		/// 14x17 symbol<br/>
		/// (Option string: Column_14x17)
		/// </summary>
		Column_14x17,
		/// <summary>
		/// 14x20 symbol<br/>
		/// (Option string: Column_14x20)
		/// </summary>
		Column_14x20,
		/// <summary>
		/// 14x23 symbol<br/>
		/// (Option string: Column_14x23)
		/// </summary>
		Column_14x23,
		/// <summary>
		/// 14x26 symbol<br/>
		/// (Option string: Column_14x26)
		/// </summary>
		Column_14x26,
		/// <summary>
		/// 17x24 symbol<br/>
		/// (Option string: Column_17x24)
		/// </summary>
		Column_17x24,
		/// <summary>
		/// 17x28 symbol<br/>
		/// (Option string: Column_17x28)
		/// </summary>
		Column_17x28,
		/// <summary>
		/// 17x32 symbol<br/>
		/// (Option string: Column_17x32)
		/// </summary>
		Column_17x32,
		/// <summary>
		/// 17x36 symbol<br/>
		/// (Option string: Column_17x36)
		/// </summary>
		Column_17x36,
		/// <summary>
		/// 17x40 symbol<br/>
		/// (Option string: Column_17x40)
		/// </summary>
		Column_17x40,
		/// <summary>
		/// 17x44 symbol<br/>
		/// (Option string: Column_17x44)
		/// </summary>
		Column_17x44,
		/// <summary>
		/// 24x20 symbol<br/>
		/// (Option string: Column_24x20)
		/// </summary>
		Column_24x20,
		/// <summary>
		/// 24x26 symbol<br/>
		/// (Option string: Column_24x26)
		/// </summary>
		Column_24x26,
		/// <summary>
		/// 24x32 symbol<br/>
		/// (Option string: Column_24x32)
		/// </summary>
		Column_24x32,
		/// <summary>
		/// 24x38 symbol<br/>
		/// (Option string: Column_24x38)
		/// </summary>
		Column_24x38,
		/// <summary>
		/// 24x44 symbol<br/>
		/// (Option string: Column_24x44)
		/// </summary>
		Column_24x44,
		/// <summary>
		/// 34x10 symbol<br/>
		/// (Option string: Column_34x10)
		/// </summary>
		Column_34x10,
		/// <summary>
		/// 34x16 symbol<br/>
		/// (Option string: Column_34x16)
		/// </summary>
		Column_34x16,
		/// <summary>
		/// 34x22 symbol<br/>
		/// (Option string: Column_34x22)
		/// </summary>
		Column_34x22,
		/// <summary>
		/// 34x28 symbol<br/>
		/// (Option string: Column_34x28)
		/// </summary>
		Column_34x28,
		/// <summary>
		/// 34x34 symbol<br/>
		/// (Option string: Column_34x34)
		/// </summary>
		Column_34x34,
		/// <summary>
		/// 34x40 symbol<br/>
		/// (Option string: Column_34x40)
		/// </summary>
		Column_34x40,
		/// <summary>
		/// 34x46 symbol<br/>
		/// (Option string: Column_34x46)
		/// </summary>
		Column_34x46,
		/// <summary>
		/// 45x20 symbol<br/>
		/// (Option string: Column_45x20)
		/// </summary>
		Column_45x20,
		/// <summary>
		/// 45x26 symbol<br/>
		/// (Option string: Column_45x26)
		/// </summary>
		Column_45x26,
		/// <summary>
		/// 45x32 symbol<br/>
		/// (Option string: Column_45x32)
		/// </summary>
		Column_45x32,
		/// <summary>
		/// 45x38 symbol<br/>
		/// (Option string: Column_45x38)
		/// </summary>
		Column_45x38,
		/// <summary>
		/// 45x44 symbol<br/>
		/// (Option string: Column_45x44)
		/// </summary>
		Column_45x44,
		#endregion

		#region Row Prior Version
		/// <summary>
		/// 4x44 symbol<br/>
		/// (Option string: Row_4x44)
		/// </summary>
		Row_4x44,
		/// <summary>
		/// 6x52 symbol<br/>
		/// (Option string: Row_6x52)
		/// </summary>
		Row_6x52,
		/// <summary>
		/// 8x60 symbol<br/>
		/// (Option string: Row_8x60)
		/// </summary>
		Row_8x60,
		/// <summary>
		/// 10x38 symbol<br/>
		/// (Option string: Row_10x38)
		/// </summary>
		Row_10x38,
		/// <summary>
		/// 10x44 symbol<br/>
		/// (Option string: Row_10x44)
		/// </summary>
		Row_10x44,
		/// <summary>
		/// 15x28 symbol<br/>
		/// (Option string: Row_15x28)
		/// </summary>
		Row_15x28,
		/// <summary>
		/// 20x20 symbol<br/>
		/// (Option string: Row_20x20)
		/// </summary>
		Row_20x20,
		/// <summary>
		/// 26x16 symbol<br/>
		/// (Option string: Row_26x16)
		/// </summary>
		Row_26x16,
		/// <summary>
		/// 32x12 symbol<br/>
		/// (Option string: Row_32x12)
		/// </summary>
		Row_32x12,
		/// <summary>
		/// 44x8 symbol<br/>
		/// (Option string: Row_44x8)
		/// </summary>
		Row_44x8,
		#endregion
	}
	
	/// <summary>
	/// Valid symbol compaction methods.
	/// </summary>
	public enum MicroPDF417SymbolCompactionMode
	{
		/// <summary>
		/// Use multiple modes possible to encode characters<br/>
		/// (Option string: Auto)
		/// </summary>
		Auto,
		/// <summary>
		/// Use text only compaction mode encoding<br/>
		/// (Option string: UsedTextCompaction)
		/// </summary>
		UsedTextCompaction,
		/// <summary>
		/// Use numeric only compaction mode encoding<br/>
		/// (Option string: UsedNumericCompaction)
		/// </summary>
		UsedNumericCompaction,
		/// <summary>
		/// Use binary only compaction mode encoding<br/>
		/// (Option string: UsedBinaryCompaction)
		/// </summary>
		UsedBinaryCompaction,
	}

	/// <summary>
	/// Store all options for MicroPDF417 code type.
	/// </summary>
	[TypeConverter(typeof(MicroPDF417OptionsConverter))]
	public class MicroPDF417Options : BarCodeOptionsBase
	{
#region break_watermark
		#region Predefined function symbol
		// support FNC1 only.
		internal const char FNC1 = '\u2000';
		#endregion

		#region Serialize/ToString/Reset functions
		/// <summary>
		/// Keys for the option string. "Version" is the stored key for SymbolVersion.
		/// </summary>
		private const string Option_CompactionMode = "CompactionMode";
		private const string Option_SymbolVersion = "Version";
		private const string Option_SegmentIndex = "SegmentIndex";
		private const string Option_SegmentCount = "SegmentCount";
		private const string Option_FileID = "FileID";
		private const string Option_Encoding = "EncodingCodePage";

		/// <summary>
		/// Defaults shared by the constructor, Reset, ShouldSerialize, ToString and the
		/// DefaultValue attributes.
		/// </summary>
		private const MicroPDF417SymbolCompactionMode c_DefCompactionMode = MicroPDF417SymbolCompactionMode.Auto;
		private const MicroPDF417SymbolVersion c_DefVersion = MicroPDF417SymbolVersion.ColumnPriorAuto;
		private const int c_DefSegmentIndex = 0;
		private const int c_DefSegmentCount = 0;
		private const int c_DefFileID = 0;

		private Encoding _encoding;

		public MicroPDF417Options()
		{
			_segmentCount = c_DefSegmentCount;
			_segmentIndex = c_DefSegmentIndex;
			_fileID = c_DefFileID;
			_compactionMode = c_DefCompactionMode;
			_symbolVersion = c_DefVersion;
			_encoding = DEFAULT_ENCODING;
		}

		/// <summary>
		/// Unlike the DataMatrix parser, this one stops at the first key found in each item, in the
		/// order listed below. "SegmentIndex" is tested before "SegmentCount"; neither contains the
		/// other, so the order matters only if a new key does. Parse errors propagate out of the
		/// constructor.
		/// </summary>
		public MicroPDF417Options(string str)
			: this()
		{
			_encoding = DEFAULT_ENCODING;

			if (string.IsNullOrEmpty(str))
				return;
			var strs = str.Split(',');
			foreach (var subStr in strs)
			{
				int index = -1;
				if ((index = subStr.IndexOf(Option_CompactionMode, StringComparison.InvariantCulture)) >= 0)
				{
					_compactionMode = (MicroPDF417SymbolCompactionMode)Enum.Parse(typeof(MicroPDF417SymbolCompactionMode), subStr.Substring(index + Option_CompactionMode.Length + 1));
				}
				else if ((index = subStr.IndexOf(Option_SymbolVersion, StringComparison.InvariantCulture)) >= 0)
				{
					_symbolVersion = (MicroPDF417SymbolVersion)Enum.Parse(typeof(MicroPDF417SymbolVersion), subStr.Substring(index + Option_SymbolVersion.Length + 1));
				}
				else if ((index = subStr.IndexOf(Option_SegmentIndex, StringComparison.InvariantCulture)) >= 0)
				{
					// Fields are set directly, so the setter ranges (index 0 to 99998, count 0 to
					// 99999, file ID 0 to 899) are not checked for parsed values.
					_segmentIndex = int.Parse(subStr.Substring(index + Option_SegmentIndex.Length + 1));
				}
				else if ((index = subStr.IndexOf(Option_SegmentCount, StringComparison.InvariantCulture)) >= 0)
				{
					_segmentCount = int.Parse(subStr.Substring(index + Option_SegmentCount.Length + 1));
				}
				else if ((index = subStr.IndexOf( Option_FileID, StringComparison.InvariantCulture)) >= 0)
				{
					_fileID = int.Parse(subStr.Substring(index + Option_FileID.Length + 1));
				}
				else if ((index = subStr.IndexOf(Option_Encoding, StringComparison.InvariantCulture)) >= 0)
				{
					_encoding = Encoding.GetEncoding(int.Parse(subStr.Substring(index + Option_Encoding.Length + 1)));
				}
			}
		}
		
		protected bool ShouldSerializeEncoding() { return !IsDefaultEncoding(_encoding); }
		protected void ResetEncoding() { _encoding = DEFAULT_ENCODING;}

		/// <summary>
		/// Keep in step with the fields, or a changed value will not be persisted.
		/// </summary>
		public bool ShouldSerialize()
		{
			return _segmentCount != c_DefSegmentCount || 
				_segmentIndex != c_DefSegmentIndex ||
				_fileID != c_DefFileID ||
				_compactionMode != c_DefCompactionMode ||
				_symbolVersion != c_DefVersion ||
				!IsDefaultEncoding(_encoding);
		}

		/// <summary>
		/// Direct field writes; no change notification.
		/// </summary>
		public void Reset()
		{
			_segmentCount = c_DefSegmentCount;
			_segmentIndex = c_DefSegmentIndex;
			_fileID = c_DefFileID;
			_compactionMode = c_DefCompactionMode;
			_symbolVersion = c_DefVersion;
			_encoding = DEFAULT_ENCODING;
		}
		#endregion

		#region Properties

		#region Encoding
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
				if (SetEncoding(ref _encoding, value))
					NotifyChangeValue();
			}
		}
		#endregion

		#region SymbolVersion
		private MicroPDF417SymbolVersion _symbolVersion;

		/// <summary>
		/// Gets or sets the <see cref="MicroPDF417SymbolVersion"/> to specify the symbol size.<br/>
		/// (Option string: Version)<br/>
		/// Default is ColumnPriorAuto.
		/// </summary>
		[DefaultValue(c_DefVersion)]
		[C1Description("Desc_MicroPDF417_SymbolVersion", "Gets or sets the symbol size.")]
		[NotifyParentProperty(true)]
		public MicroPDF417SymbolVersion Version
		{
			get { return _symbolVersion; }
			set
			{
				if (_symbolVersion != value)
				{
					_symbolVersion = value;
					NotifyChangeValue();
				}
			}
		}
		#endregion

		#region CompactionMode
		private MicroPDF417SymbolCompactionMode _compactionMode;

		/// <summary>
		/// Gets or sets the <see cref="MicroPDF417SymbolCompactionMode"/> to specify the encoding method.<br/>
		/// (Option string: CompactionMode)<br/>
		/// Default is Auto.
		/// </summary>
		[DefaultValue(c_DefCompactionMode)]
		[C1Description("Desc_MicroPDF417_CompactionMode", "Gets or sets the CompactionMode.")]
		[NotifyParentProperty(true)]
		public MicroPDF417SymbolCompactionMode CompactionMode
		{
			get { return _compactionMode; }
			set
			{
				if (_compactionMode != value)
				{
					_compactionMode = value;
					NotifyChangeValue();
				}
			}
		}
		#endregion

		#region SegmentIndex
		private int _segmentIndex;

		/// <summary>
		/// Gets or sets a value to specify the segment index of the structured append symbol.<br/>
		/// (Option string: SegmentIndex)<br/>
		/// Default is 0.
		/// </summary>
		[DefaultValue(c_DefSegmentIndex)]
		[C1Description("Desc_MicroPDF417_SegmentIndex", "Gets or sets the segment index of structured append symbol.")]
		[NotifyParentProperty(true)]
		public int SegmentIndex
		{
			get { return _segmentIndex; }
			set
			{
				if (_segmentIndex != value)
				{
					// The index limit is one below the count limit, so the largest index, 99998,
					// still fits inside the largest count, 99999.
					if (value < 0 || value > 99998)
						throw new BarCodeException(BarCodeException.EnumErrorCode.MicroPDF417SegmentIndex);
					_segmentIndex = value;
					NotifyChangeValue();
				}
			}
		}
		#endregion

		#region SegmentCount
		private int _segmentCount;

		/// <summary>
		/// Gets or sets a value to specify the segment count of the structured append symbol.<br/>
		/// (Option string: SegmentCount)<br/>
		/// Default is 0.
		/// </summary>
		[DefaultValue(c_DefSegmentCount)]
		[C1Description("Desc_MicroPDF417_SegmentCount", "Gets or sets the segment count of structured append symbol.")]
		[NotifyParentProperty(true)]
		public int SegmentCount
		{
			get { return _segmentCount; }
			set
			{
				if (_segmentCount != value)
				{
					if (value < 0 || value > 99999)
						throw new BarCodeException(BarCodeException.EnumErrorCode.MicroPDF417SegmentCount);
					_segmentCount = value;
					NotifyChangeValue();
				}
			}
		}
		#endregion

		#region FileID
		private int _fileID;

		/// <summary>
		/// Gets or sets a value to specify the file ID of structured append symbol.<br/>
		/// (Option string: FileID)<br/>
		/// Default is 0.
		/// </summary>
		[DefaultValue(c_DefFileID)]
		[C1Description("Desc_MicroPDF417_FileID", "Gets or sets the file id of structured append symbol.")]
		[NotifyParentProperty(true)]
		public int FileID
		{
			get { return _fileID; }
			set
			{
				if (_fileID != value)
				{
					// File ID must lie between 0 and 899.
					if (value < 0 || value > 899)
						throw new BarCodeException(BarCodeException.EnumErrorCode.MicroPDF417FileID);
					_fileID = value;
					NotifyChangeValue();
				}
			}
		}
		#endregion

		/// <summary>
		/// Only non-default values are written, the leading ", " is dropped, and the result is
		/// empty when all values are defaults.
		/// </summary>
		public override string ToString()
		{
			StringBuilder str = new StringBuilder();
			if (CompactionMode != c_DefCompactionMode)
				str.Append(string.Format(", {0}={1}", Option_CompactionMode, CompactionMode));
			if (Version != c_DefVersion)
				str.Append(string.Format(", {0}={1}", Option_SymbolVersion, Version));
			if (SegmentIndex != c_DefSegmentIndex)
				str.Append(string.Format(", {0}={1}", Option_SegmentIndex, SegmentIndex));
			if (SegmentCount != c_DefSegmentCount)
				str.Append(string.Format(", {0}={1}", Option_SegmentCount, SegmentCount));
			if (FileID != c_DefFileID)
				str.Append(string.Format(", {0}={1}", Option_FileID, FileID));

			if (Encoding.CodePage != DEFAULT_ENCODING.CodePage)
				str.Append(string.Format(", {0}={1}", Option_Encoding, Encoding.CodePage));

			if (str.Length > 2)
				return str.ToString().Substring(2);
			else return string.Empty;
		}
		#endregion

		#region Clone/AssignFrom
		public override object Clone()
		{
			var ret = new MicroPDF417Options();
			ret.AssignFrom(this);
			return ret;
		}

		/// <summary>
		/// Ignores a source of another type; copies fields without range checks and notifies once.
		/// The Encoding reference is shared.
		/// </summary>
		public override void AssignFrom(BarCodeOptionsBase source)
		{
			var opt = source as MicroPDF417Options;
			if (opt == null)
				return;
			_compactionMode = opt._compactionMode;
			_encoding = opt._encoding;
			_fileID = opt._fileID;
			_segmentCount = opt._segmentCount;
			_segmentIndex = opt._segmentIndex;
			_symbolVersion = opt._symbolVersion;
			NotifyChangeValue();
		}

		internal override void UpdateBarEngine(BarEngine engine)
		{
			if (engine == null)
				return;
			engine.MicroPDF417CompactionMode = CompactionMode;
			engine.MicroPDF417Encoding = Encoding;
			engine.MicroPDF417FileID = FileID;
			engine.MicroPDF417SegmentCount = SegmentCount;
			engine.MicroPDF417SegmentIndex = SegmentIndex;
			engine.MicroPDF417Version = Version;
		}
		#endregion
#endregion break_watermark
	}
}
