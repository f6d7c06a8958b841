using System;
using System.Text;
using System.ComponentModel;
using C1.Xaml.BarCode;

namespace C1.BarCode
{
    /// <summary>
    /// Provides a set of properties specific to MicroPDF417.
    /// </summary>
	public class MicroPDF417Options : BarCodeOptionsBase
	{
        #region FNC
        // For clearing GS1 code
        internal const char FNC1 = '\x2000';
        #endregion
        #region Private member
        /// <summary>
        /// These names are the keys of the text form read by the string constructor and written by
        /// ToString.
        /// </summary>
        const string Option_CompactionMode = "CompactionMode";
        /// <summary>
        /// The key "Version" differs from the field name _symbolVersion, but it matches the public
        /// property name.
        /// </summary>
        const string Option_SymbolVersion = "Version";
        const string Option_SegmentIndex = "SegmentIndex";
        const string Option_SegmentCount = "SegmentCount";
        const string Option_FileID = "FileID";
        const string Option_Encoding = "EncodingCodePage";

        const MicroPDF417SymbolCompactionMode c_DefCompactionMode = MicroPDF417SymbolCompactionMode.Auto;
        const MicroPDF417SymbolVersion c_DefVersion = MicroPDF417SymbolVersion.ColumnPriorAuto;
        const int c_DefSegmentIndex = 0;
        const int c_DefSegmentCount = 0;
        const int c_DefFileID = 0;

        MicroPDF417SymbolCompactionMode _compactionMode;
        MicroPDF417SymbolVersion _symbolVersion;
        int _segmentIndex;
        int _segmentCount;
        int _fileID;
        System.Text.Encoding _encoding;
        #endregion
        #region Constructor
        /// <summary>
        ///Create a new instance of <see cref="MicroPDF417Options"/>.
        /// </summary>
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
        /// Creates a new instance of <see cref="MicroPDF417Options"/> using the specified data.
        /// </summary>
        /// <param name="str">A string that contains the specified data.</param>
        public MicroPDF417Options(string str)
            : this()
        {
            // Set again so the encoding stays the default when the string omits it.
            _encoding = DEFAULT_ENCODING;
            if (string.IsNullOrEmpty(str))
                return;

            // Entries are comma separated; entries written by ToString keep a leading space, which
            // the IndexOf search tolerates.
            var list = str.Split(new[] { ',' });
            foreach (var s in list)
            {
                int start = -1;
                // Only the first matching key in the chain is applied to each entry. The value
                // begins one character past the key to skip '='. A malformed value throws out of
                // the constructor.
                if ((start = s.IndexOf(Option_CompactionMode, StringComparison.Ordinal)) >= 0)
                    this._compactionMode = (MicroPDF417SymbolCompactionMode)Enum.Parse(typeof(MicroPDF417SymbolCompactionMode), s.Substring(start + Option_CompactionMode.Length + 1));
                else if ((start = s.IndexOf(Option_SymbolVersion, StringComparison.Ordinal)) >= 0)
                    this._symbolVersion = (MicroPDF417SymbolVersion)Enum.Parse(typeof(MicroPDF417SymbolVersion), s.Substring(start + Option_SymbolVersion.Length + 1));
                else if ((start = s.IndexOf(Option_SegmentIndex, StringComparison.Ordinal)) >= 0)
                    this._segmentIndex = int.Parse(s.Substring(start + Option_SegmentIndex.Length + 1));
                else if ((start = s.IndexOf(Option_SegmentCount, StringComparison.Ordinal)) >= 0)
                    this._segmentCount = int.Parse(s.Substring(start + Option_SegmentCount.Length + 1));
                else if ((start = s.IndexOf(Option_FileID, StringComparison.Ordinal)) >= 0)
                    this._fileID = int.Parse(s.Substring(start + Option_FileID.Length + 1));
				else if ((start = s.IndexOf(Option_Encoding, StringComparison.Ordinal)) >= 0)
                {
                    // A numeric code page that BarCodeUtil turns back into an encoding, matching
                    // ToString.
                    var codePage = int.Parse(s.Substring(start + Option_Encoding.Length + 1));
                    _encoding = BarCodeUtil.GetEncoding(codePage);
                }
            }
        }
        #endregion

        #region Public Properties
        protected bool ShouldSerializeEncoding()
        {
            return !IsDefaultEncoding(_encoding);
        }
        protected void ResetEncoding()
        {
            _encoding = DEFAULT_ENCODING;
        }
        /// <summary>
        /// Serialization method producing XML for code saving requirements.
        /// </summary>
        /// <returns>
        /// True if any parameters deviate from defaults, False otherwise.
        /// </returns>
        public bool ShouldSerialize()
        {
            // Must list the same fields as Reset, AssignFrom and ToString so that saving and
            // copying stay complete.
            return _segmentCount != c_DefSegmentCount ||
                _segmentIndex != c_DefSegmentIndex ||
                _fileID != c_DefFileID ||
                _compactionMode != MicroPDF417SymbolCompactionMode.Auto ||
                _symbolVersion != MicroPDF417SymbolVersion.ColumnPriorAuto ||
                !IsDefaultEncoding(_encoding);
        }
        /// <summary>
        /// Resets values to the defaults
        /// </summary>
        public void Reset()
        {
            // Assigns fields directly, so no change notification is raised.
            _segmentCount = c_DefSegmentCount;
            _segmentIndex = c_DefSegmentIndex;
            _fileID = c_DefFileID;
            _compactionMode = c_DefCompactionMode;
            _symbolVersion = c_DefVersion;
            _encoding = DEFAULT_ENCODING;
        }
        #endregion

        #region Public properties
        internal System.Text.Encoding Encoding
        {
            get { return _encoding; }
            set {
                if (SetEncoding(ref _encoding, value))
                {
                    NotifyChangeValue();
                }
            }
        }
        /// <summary>
        /// Gets and sets an encoding options. See <see cref="MicroPDF417SymbolCompactionMode"/>.
        /// </summary>
        [DefaultValue(c_DefCompactionMode)]
        public MicroPDF417SymbolCompactionMode CompactionMode
        {
            get { return _compactionMode; }
            set {
                if (_compactionMode == value)
                    return;
                _compactionMode = value;
                NotifyChangeValue();
            }
        }
        /// <summary>
        /// Gets and sets a symbol version or Auto (determine automatically the nr. of columns, rows and segments to be used
        /// depending on the data bytes). This can be a specific square symbol version: 8x18, 11x14, 14x8, 17x6
        /// Or a non-square symbol version: 6x52, 5x70, 6x40, 5x46, 8x23, 7x27, 10x15,
        /// 7x20, 9x11, 7x14, 21x4, 17x8, 15x8+0, 15x8+1, 13x9, 23x5.
        /// See <see cref="MicroPDF417SymbolVersion"/>.
        /// </summary>
        [DefaultValue(c_DefVersion)]
        public MicroPDF417SymbolVersion Version
        {
            get { return _symbolVersion; }
            set
            {
                if (_symbolVersion == value)
                    return;
                _symbolVersion = value;
                NotifyChangeValue();
            }
        }
        /// <summary>
        /// Gets and sets symbol index number for structured append messages as some producers may decide to split the data chunk into smaller
        /// parts. Only valid > 0 if SegmentCount also > 0.
        /// </summary>
        [DefaultValue(c_DefSegmentIndex)]
        public int SegmentIndex
        {
            get { return _segmentIndex; }
            set
            {
                if (_segmentIndex == value)
                    return;
                // Allowed range is 0 to 99998, one below the SegmentCount limit; out-of-range
                // values throw and the field keeps its old value.
                if (value < 0 || value > 99998)
                    throw new BarCodeException(BarCodeException.EnumErrorCode.MicroPDF417SegmentIndex);
                _segmentIndex = value;
                NotifyChangeValue();
            }
        }
        /// <summary>
        /// Gets and sets number of segments / symbols required for structured append messages. If the value is zero, structured append is not used.
        /// <para>
        /// If the SegmentCount property is assigned any valid value, Auto determine nr. of rows or columns property (symbol version).
        /// </para>
        /// </summary>
        [DefaultValue(c_DefSegmentCount)]
        public int SegmentCount
        {
            get { return _segmentCount; }
            set
            {
                if (_segmentCount == value)
                    return;
                // Allowed range is 0 to 99999, and 0 means structured append is off. No check
                // against SegmentIndex is made here.
                if (value < 0 || value > 99999)
                    throw new BarCodeException(BarCodeException.EnumErrorCode.MicroPDF417SegmentCount);
                _segmentCount = value;
                NotifyChangeValue();
            }
        }
        /// <summary>
        /// Gets and sets the file ID for structured append messages. Only valid for ECI ENC number 905 (file id, 0-899).
        /// </summary>
        [DefaultValue(c_DefFileID)]
        public int FileID
        {
            get { return _fileID; }
            set
            {
                if (_fileID == value)
                    return;
                // Allowed range is 0 to 899; other values throw.
                if (value < 0 || value > 899)
                    throw new BarCodeException(BarCodeException.EnumErrorCode.MicroPDF417FileID);
                _fileID = value;
                NotifyChangeValue();
            }
        }
        #endregion
        #region Overrides
        /// <summary>
        /// Returns a string that describes the object.
        /// </summary>
        /// <returns>A <see cref="String"/> that describes the object.</returns>
        public override string ToString()
        {
            var sb = new StringBuilder();

            // Only non-default values are written, so parsing back from defaults restores the same
            // state.
            if (this.CompactionMode != c_DefCompactionMode)
                sb.Append(string.Format(", {0}={1}", Option_CompactionMode, CompactionMode));

            if (this.Version != c_DefVersion)
                sb.Append(string.Format(", {0}={1}", Option_SymbolVersion, Version));

            if (this.SegmentIndex != c_DefSegmentIndex)
                sb.Append(string.Format(", {0}={1}", Option_SegmentIndex, SegmentIndex));

            if (this.SegmentCount != c_DefSegmentCount)
                sb.Append(string.Format(", {0}={1}", Option_SegmentCount, SegmentCount));

            if (this.FileID != c_DefFileID)
                sb.Append(string.Format(", {0}={1}", Option_FileID, FileID));
				
			// The encoding code page is always written, even at its default, so the output is
			// never empty.
			int codePage = BarCodeUtil.GetCodePage(Encoding.WebName);
            sb.Append(string.Format(", {0}={1}", Option_Encoding, codePage));

            // Strips the leading ", " of the first entry.
            if (sb.Length > 2)
                return sb.ToString().Substring(2);
            return string.Empty;
        }

        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        /// <returns> A <see cref="MicroPDF417Options"/> instance that is a copy of this instance.</returns>
        public override object Clone()
        {
            MicroPDF417Options options = new MicroPDF417Options();
            options.AssignFrom(this);
            return options;
        }

        /// <summary>
        /// Init the options according to the specified options.
        /// </summary>
        /// <param name="source">The specified BarCode.</param>
        public override void AssignFrom(BarCodeOptionsBase source)
        {
            // A source of another options type is ignored, with no notification.
            var options = source as MicroPDF417Options;
            if (options == null)
                return;

            this._compactionMode = options._compactionMode;
            // The encoding reference is shared with the source, not duplicated.
            this._encoding = options._encoding;
            this._fileID = options._fileID;
            this._segmentCount = options._segmentCount;
            this._segmentIndex = options._segmentIndex;
            this._symbolVersion = options._symbolVersion;
            // A single notification is raised after all fields are copied.
            this.NotifyChangeValue();
        }
        #endregion
        #region Internal BarEngine method
        internal override void UpdateBarEngine(BarEngine engine)
        {
            if (engine == null)
                return;

            engine.MicroPDF417CompactionMode = this.CompactionMode;
            engine.MicroPDF417Encoding = this.Encoding;
            engine.MicroPDF417FileID = this.FileID;
            engine.MicroPDF417SegmentCount = this.SegmentCount;
            engine.MicroPDF417SegmentIndex = this.SegmentIndex;
            engine.MicroPDF417Version = this.Version;
        }
        #endregion
    }
}
