using System;
using System.Text;
using System.ComponentModel;
using C1.Xaml.BarCode;

namespace C1.BarCode
{
    /// <summary>
    /// Options for MicroPDF417 symbol.
    /// </summary>
    public class MicroPDF417Options : BarCodeOptionsBase
    {

        /// <summary>
        /// This character stands for FNC1 in data text. The same value is used by
        /// GS1CompositeOptions.
        /// </summary>
        internal const char FNC1 = '\u2000'; // Separator character, used as FNC1

        // option names in string
        private const string
            Option_CompactionMode = "CompactionMode",
            Option_SymbolVersion = "Version",
            Option_SegmentIndex = "SegmentIndex",
            Option_SegmentCount = "SegmentCount",
            Option_FileID = "FileID",
            Option_Encoding = "EncodingCodePage";


        // default value
        private const MicroPDF417SymbolCompactionMode c_DefCompactionMode = MicroPDF417SymbolCompactionMode.Auto;
        private const MicroPDF417SymbolVersion c_DefVersion = MicroPDF417SymbolVersion.ColumnPriorAuto;
        private const int c_DefSegmentIndex = 0;
        private const int c_DefSegmentCount = 0;
        private const int c_DefFileID = 0;

        private MicroPDF417SymbolCompactionMode _compactionMode;
        private MicroPDF417SymbolVersion _symbolVersion;
        private int _segmentIndex;
        private int _segmentCount;
        private int _fileID;
        private Encoding _encoding;

        /// <summary>
        /// Constructor
        /// </summary>
        public MicroPDF417Options()
        {
            // Every field starts at its default, which is what ShouldSerialize and ToString
            // compare against.
            _segmentCount = c_DefSegmentCount;
            _segmentIndex = c_DefSegmentIndex;
            _fileID = c_DefFileID;
            _compactionMode = c_DefCompactionMode;
            _symbolVersion = c_DefVersion;
            _encoding = BarCodeOptionsBase.DEFAULT_ENCODING;
        }

        /// <summary>
        /// Constructor, initialize from string
        /// </summary>
        /// <param name="str"></param>
        public MicroPDF417Options(string str)
            : this()
        {
            _encoding = BarCodeOptionsBase.DEFAULT_ENCODING;
            if (!string.IsNullOrEmpty(str))
            {
                string str1 = str;
                // An empty or null string skips parsing entirely, leaving every field at the
                // defaults set by this().
                foreach (string str2 in str1.Split(new char[1] { ',' }))
                {
                    int pos = -1;
                    // Tokens are matched by ordinal substring search in this order, and the first
                    // name found wins. The value starts one character past the name, skipping the
                    // '='. So " Version=X" with its leading space from ToString parses, because
                    // IndexOf finds the name at position 1. An unknown enum name makes Enum.Parse
                    // throw, and a non-numeric value makes int.Parse throw; either aborts
                    // construction. Tokens that match no name are ignored.
                    if ((pos = str2.IndexOf(Option_CompactionMode, StringComparison.Ordinal)) >= 0)
                        _compactionMode = (MicroPDF417SymbolCompactionMode)Enum.Parse(typeof(MicroPDF417SymbolCompactionMode), str2.Substring(pos + Option_CompactionMode.Length + 1));
                    else if ((pos = str2.IndexOf(Option_SymbolVersion, StringComparison.Ordinal)) >= 0)
                        _symbolVersion = (MicroPDF417SymbolVersion)Enum.Parse(typeof(MicroPDF417SymbolVersion), str2.Substring(pos + Option_SymbolVersion.Length + 1));
                    else if ((pos = str2.IndexOf(Option_SegmentIndex, StringComparison.Ordinal)) >= 0)
                        _segmentIndex = int.Parse(str2.Substring(pos + Option_SegmentIndex.Length + 1));
                    else if ((pos = str2.IndexOf(Option_SegmentCount, StringComparison.Ordinal)) >= 0)
                        _segmentCount = int.Parse(str2.Substring(pos + Option_SegmentCount.Length + 1));
                    else if ((pos = str2.IndexOf(Option_FileID, StringComparison.Ordinal)) >= 0)
                        _fileID = int.Parse(str2.Substring(pos + Option_FileID.Length + 1));
                    else if ((pos = str2.IndexOf(Option_Encoding, StringComparison.Ordinal)) >= 0)
                    {
                        // The code page number is turned back into an Encoding, mirroring the
                        // GetCodePage call in ToString.
                        int cp = int.Parse(str2.Substring(pos + Option_Encoding.Length + 1));
                        _encoding = BarCodeUtil.GetEncoding(cp);
                    }
                }
            }
        }

        /// <summary>
        /// Determines whether the property should be persisted.
        /// </summary>
        /// <returns><b>true </b>if the property should be persisted; <b>false</b>, otherwise.</returns>
        /// <remarks>Called from VisualStudio designer.</remarks>
        protected bool ShouldSerializeEncoding()
        {
            return !IsDefaultEncoding(_encoding);
        }

        /// <summary>
        /// Reset property value to default.
        /// </summary>
        /// <remarks>Called from VisualStudio designer.</remarks>
        protected void ResetEncoding()
        {
            _encoding = DEFAULT_ENCODING;
        }

        /// <summary>
        /// Determines whether the properties should be persisted.
        /// </summary>
        /// <returns><b>true</b> if the property should be persisted; <b>false</b>, otherwise.</returns>
        /// <remarks>Called from VisualStudio designer.</remarks>
        public bool ShouldSerialize()
        {
            // Any field differing from its default makes the whole option set worth persisting.
            // The encoding is compared through IsDefaultEncoding rather than by reference.
            return _segmentCount != c_DefSegmentCount
                    || _segmentIndex != c_DefSegmentIndex
                    || _fileID != c_DefFileID
                    || _compactionMode != c_DefCompactionMode
                    || _symbolVersion != c_DefVersion
                    || !IsDefaultEncoding(_encoding);
        }

        /// <summary>
        /// Reset properties value to default.
        /// </summary>
        /// <remarks>Called from VisualStudio designer.</remarks>
        public void Reset()
        {
            // No change notification is raised here, unlike the property setters.
            _segmentCount = c_DefSegmentCount;
            _segmentIndex = c_DefSegmentIndex;
            _fileID = c_DefFileID;
            _compactionMode = c_DefCompactionMode;
            _symbolVersion = c_DefVersion;
            _encoding = DEFAULT_ENCODING;
        }

        #region Properties

        /// <summary>
        /// User assigned encoding
        /// </summary>
        internal Encoding Encoding
        {
            get { return _encoding; }
            set
            {
                // SetEncoding reports whether the stored encoding changed, so listeners are
                // notified only on a real change.
                if (SetEncoding(ref _encoding, value))
                {
                    NotifyChangeValue();
                }
            }
        }

        /// <summary>
        /// The compaction scheme for data characters in individual symbol.
        /// </summary>
        [DefaultValue(c_DefCompactionMode)]
        public MicroPDF417SymbolCompactionMode CompactionMode
        {
            get
            {
                return _compactionMode;
            }
            set
            {
                // Notification is raised only when the value actually changes, so reassigning the
                // same value is silent.
                if (_compactionMode != value)
                {
                    _compactionMode = value;
                    NotifyChangeValue();
                }
            }
        }

        /// <summary>
        /// The version of MicroPDF417 symbol.
        /// </summary>
        [DefaultValue(c_DefVersion)]
        public MicroPDF417SymbolVersion Version
        {
            get
            {
                return _symbolVersion;
            }
            set
            {
                if (_symbolVersion != value)
                {
                    _symbolVersion = value;
                    NotifyChangeValue();
                }
            }
        }

        /// <summary>
        /// In MacroPDF417 structured append, an optional field that identifies the 0-based number
        /// of this symbol in a sequence.
        /// This property is ignored if <see cref="P:C1.BarCode.BarCodeOptionsBase.IsStructuredAppendEnabled"/> is false.
        /// </summary>
        [DefaultValue(c_DefSegmentIndex)]
        public int SegmentIndex
        {
            get
            {
                return _segmentIndex;
            }
            set
            {
                if (_segmentIndex != value)
                {
                    // The range is checked only when the value differs, so assigning the current
                    // value never throws. Valid indexes are 0 through 99998, one below the
                    // SegmentCount maximum.
                    if (value < 0 || value > 99998)
                    {
                        throw new BarCodeException(BarCodeException.EnumErrorCode.MicroPDF417SegmentIndex);
                    }
                    _segmentIndex = value;
                    NotifyChangeValue();
                }
            }
        }

        /// <summary>
        /// In Structured Append, an optional field that specifies the total number of symbols in sequence.
        /// This property is ignored if <see cref="P:C1.BarCode.BarCodeOptionsBase.IsStructuredAppendEnabled"/> is false, 
        /// or if equals to 0.
        /// </summary>
        [DefaultValue(c_DefSegmentCount)]
        public int SegmentCount
        {
            get
            {
                return _segmentCount;
            }
            set
            {
                if (_segmentCount != value)
                {
                    // Valid counts are 0 through 99999. The check runs only on an actual change.
                    if (value < 0 || value > 99999)
                    {
                        throw new BarCodeException(BarCodeException.EnumErrorCode.MicroPDF417SegmentCount);
                    }
                    _segmentCount = value;
                    NotifyChangeValue();
                }
            }
        }

        /// <summary>
        /// In Macro PDF417 symbols structured append, each sequence of symbols composing a message 
        /// conveys a unique file identification that is conveyed by all symbols belonging to that sequence. 
        /// This property is ignored if <see cref="P:C1.BarCode.BarCodeOptionsBase.IsStructuredAppendEnabled"/> is false.
        /// </summary>
        [DefaultValue(c_DefFileID)]
        public int FileID
        {
            get
            {
                return _fileID;
            }
            set
            {
                if (_fileID != value)
                {
                    // Valid file IDs are 0 through 899. An out-of-range value throws and leaves
                    // the field unchanged.
                    if (value < 0 || value > 899)
                    {
                        throw new BarCodeException(BarCodeException.EnumErrorCode.MicroPDF417FileID);
                    }
                    _fileID = value;
                    NotifyChangeValue();
                }
            }
        }

        #endregion


        /// <summary>
        /// Obtain string presentation.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            if (CompactionMode != c_DefCompactionMode)
                sb.Append(string.Format(", {0}={1}", Option_CompactionMode, CompactionMode));
            if (Version != c_DefVersion)
                sb.Append(string.Format(", {0}={1}", Option_SymbolVersion, Version));
            if (SegmentIndex != c_DefSegmentIndex)
                sb.Append(string.Format(", {0}={1}", Option_SegmentIndex, SegmentIndex));
            if (SegmentCount != c_DefSegmentCount)
                sb.Append(string.Format(", {0}={1}", Option_SegmentCount, SegmentCount));
            if (FileID != c_DefFileID)
                sb.Append(string.Format(", {0}={1}", Option_FileID, FileID));
            // Unlike the other fields, the encoding is written even when it is the default, so a
            // parsed string always restores an explicit code page.
            int cp = BarCodeUtil.GetCodePage(Encoding.WebName);
            sb.Append(string.Format(", {0}={1}", Option_Encoding, cp));

            // Each part is written as ", Name=value", so the first two characters are dropped. For
            // example, ", Version=A, EncodingCodePage=n" becomes "Version=A, EncodingCodePage=n".
            // The encoding part is always appended, so for this class the result is never empty.
            return sb.Length > 2 ? sb.ToString().Substring(2) : string.Empty;
        }

        /// <summary>
        /// Clone the instance.
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            // Starting from defaults and then calling AssignFrom copies every field, so the clone
            // matches this instance. The clone also raises its own change notification.
            var options = new MicroPDF417Options();
            options.AssignFrom(this);
            return options;
        }

        /// <summary>
        /// Assign instance value from source.
        /// </summary>
        /// <param name="source"></param>
        public override void AssignFrom(BarCodeOptionsBase source)
        {
            // A null source or a source of another options type is ignored silently, and no change
            // is reported.
            var options = source as MicroPDF417Options;
            if (null == options)
                return;
            // Fields are copied directly, bypassing the property setters. Range checks are
            // therefore skipped, and a single change notification is raised after all fields are
            // set instead of one per field.
            this._compactionMode = options._compactionMode;
            this._encoding = options._encoding;
            this._fileID = options._fileID;
            this._segmentCount = options._segmentCount;
            this._segmentIndex = options._segmentIndex;
            this._symbolVersion = options._symbolVersion;
            NotifyChangeValue();
        }

        /// <summary>
        /// Update corresponding properties in specified <see cref="BarEngine"/>.
        /// </summary>
        /// <param name="engine"></param>
        internal override void UpdateBarEngine(BarEngine engine)
        {
            // A null engine is ignored.
            if (null == engine)
                return;
            engine.MicroPDF417CompactionMode = this.CompactionMode;
            engine.MicroPDF417Encoding = this.Encoding;
            engine.MicroPDF417FileID = this.FileID;
            engine.MicroPDF417SegmentCount = this.SegmentCount;
            engine.MicroPDF417SegmentIndex = this.SegmentIndex;
            engine.MicroPDF417Version = this.Version;
        }


    }

    /// <summary>
    /// Options for GS1 Composite symbol.
    /// </summary>
    public class GS1CompositeOptions : BarCodeOptionsBase
    {
        // option names in string
        private const string
            Option_Type = "Type",
            Option_Value = "Value";

        // default value
        private const GS1CompositeType c_DefType = GS1CompositeType.None;
        internal const char FNC1 = '\u2000'; // Separator character, used as FNC1

        private GS1CompositeType _type;
        private string _value = string.Empty;

        /// <summary>
        /// Constructor
        /// </summary>
        public GS1CompositeOptions()
        { }

        /// <summary>
        /// Constructor
        /// </summary>
        internal GS1CompositeOptions(GS1CompositeType type, string value)
            : this()
        {
            _type = type;
            // A null value is stored as an empty string, so ToString and ShouldSerializeValue see
            // the empty string.
            _value = value ?? string.Empty;
        }

        /// <summary>
        /// Determines whether the properties should be persisted.
        /// </summary>
        /// <returns><b>true</b> if the property should be persisted; <b>false</b>, otherwise.</returns>
        /// <remarks>Called from VisualStudio designer.</remarks>
        protected bool ShouldSerializeValue()
        {
            return !string.IsNullOrEmpty(_value);
        }

        /// <summary>
        /// Reset properties value to default.
        /// </summary>
        /// <remarks>Called from VisualStudio designer.</remarks>
        protected void ResetValue()
        {
            _value = string.Empty;
        }

        /// <summary>
        /// Determines whether the properties should be persisted.
        /// </summary>
        /// <returns><b>true</b> if the property should be persisted; <b>false</b>, otherwise.</returns>
        /// <remarks>Called from VisualStudio designer.</remarks>
        public bool ShouldSerialize()
        {
            // The options are persisted when either the type differs from None or a value is set.
            return _type != c_DefType
                || ShouldSerializeValue();
        }

        /// <summary>
        /// Reset properties value to default.
        /// </summary>
        /// <remarks>Called from VisualStudio designer.</remarks>
        public void Reset()
        {
            // No change notification is raised here.
            _type = c_DefType;
            _value = string.Empty;
        }

        #region Properties

        /// <summary>
        /// The composite type.
        /// </summary>
        [DefaultValue(c_DefType)]
        public GS1CompositeType Type
        {
            get
            {
                return _type;
            }
            set
            {
                if (_type != value)
                {
                    _type = value;
                    NotifyChangeValue();
                }
            }
        }

        /// <summary>
        /// The assigned composite value.
        /// </summary>
        public string Value
        {
            get
            {
                return _value;
            }
            set
            {
                // An ordinal string comparison decides whether to notify. Assigning an equal
                // string is silent.
                if (_value != value)
                {
                    _value = value;
                    NotifyChangeValue();
                }
            }
        }

        #endregion

        /// <summary>
        /// Get a string presentation.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            // Only non-default parts are written, so default options give an empty string. Type=A
            // with Value "x" gives "Type=A, Value=x".
            if (c_DefType != _type)
                sb.Append(string.Format(", {0}={1}", Option_Type, _type));
            if (!string.IsNullOrEmpty(_value))
                sb.Append(string.Format(", {0}={1}", Option_Value, _value));

            return sb.Length > 2 ? sb.ToString().Substring(2) : string.Empty;
        }

        /// <summary>
        /// Clones the current instance.
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            var options = new GS1CompositeOptions();
            options.AssignFrom(this);
            return options;
        }

        /// <summary>
        /// Assign value from specified instance.
        /// </summary>
        /// <param name="source"></param>
        public override void AssignFrom(BarCodeOptionsBase source)
        {
            // A null source or a source of another options type leaves this instance unchanged and
            // raises no notification.
            var options = source as GS1CompositeOptions;
            if (null == options)
                return;
            // Both fields are copied directly, and one notification follows.
            this._type = options._type;
            this._value = options._value;
            NotifyChangeValue();
        }

        /// <summary>
        /// Update corresponding properties in specified <see cref="BarEngine"/>.
        /// </summary>
        /// <param name="engine"></param>
        internal override void UpdateBarEngine(BarEngine engine)
        {
            // A null engine is ignored.
            if (null == engine)
                return;
            engine.GS1CompositeType = this.Type;
            // The column count depends on the engine's current code type, so the engine's code
            // type must be set before this call.
            engine.GS1CompositeColumn = GetCompositeColumn((CodeType)engine.CodeType);
        }

        // decide column for composite, EAN-8 not supported. (GS1 standard)
        // now the standard only limit stacked RSS14(omnidirection) column no more than 2, so only implement stacked
		/// <summary>
		/// This member supports the .NET Framework infrastucture and is not intended to be used directly from your code.
		/// </summary>
		/// <param name="codeType"></param>
		/// <returns></returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static int GetCompositeColumn(CodeType codeType)
        {
            // Stacked RSS14 kinds get 2 columns, RSSLimited gets 3, and the other listed RSS kinds
            // get 4. Every other code type, EAN-8 included, gets 0.
            switch (codeType)
            {
                case CodeType.RSS14Stacked:
                case CodeType.RSS14StackedOmnidirectional:
                    return 2;
                case CodeType.RSSLimited:
                    return 3;
                case CodeType.RSS14:
                case CodeType.RSS14Truncated:
                case CodeType.RSSExpanded:
                case CodeType.RSSExpandedStacked:
                    return 4;
                default:
                    return 0;
            }
        }

    }
}
