using System;
using System.Text;
using System.ComponentModel;
using C1.Xaml.BarCode;

namespace C1.BarCode
{
    /// <summary>
    /// Provides a set of properties specific to DataMatrix.
    /// </summary>
	public class DataMatrixOptions : BarCodeOptionsBase
	{
        #region Private member
        /// <summary>
        /// These names are both the keys of the text form read by the string constructor and
        /// written by ToString, so renaming one breaks round-tripping of saved strings.
        /// </summary>
        internal const string EccModePropertyName = "EccMode";
        internal const string Ecc200SymbolSizePropertyName = "Ecc200SymbolSize";
        internal const string Ecc200EncodingModePropertyName = "Ecc200EncodingMode";
        internal const string Ecc000_140SymbolSizePropertyName = "Ecc000_140SymbolSize";
        internal const string StructuredAppendPropertyName = "StructuredAppend";
        internal const string StructureNumberPropertyName = "StructureNumber";
        internal const string FileIdentifierPropertyName = "FileIdentifier";
        /// <summary>
        /// Key for the encoding, stored as a numeric code page rather than an encoding name.
        /// </summary>
        const string Option_Encoding = "EncodingCodePage";

        const DataMatrixEccMode c_DefEccMode = DataMatrixEccMode.ECC200;
        const DataMatrixEcc200SymbolSize c_DefEcc200SymbolSize = DataMatrixEcc200SymbolSize.SquareAuto;
        const DataMatrixEcc200EncodingMode c_DefEcc200EncodingMode = DataMatrixEcc200EncodingMode.Auto;
        const DataMatrixEcc000_140SymbolSize c_DefEcc000_140SymbolSize = DataMatrixEcc000_140SymbolSize.Auto;
        const bool c_DefStructuredAppend = false;
        const int c_DefStructureNumber = 0;
        const byte c_DefFileIdentifier = 0;

        DataMatrixEccMode _eccMode;
        DataMatrixEcc200SymbolSize _ecc200SymbolSize;
        DataMatrixEcc200EncodingMode _ecc200EncodingMode;
        DataMatrixEcc000_140SymbolSize _ecc000_140SymbolSize;
        bool _structuredAppend;
        int _structureNumber;
        byte _fileIdentifier;
        #endregion
        #region FNC
        // For clearing GS1 code
        internal const char FUNC1 = '\x2000';
        //ANSI MH10.8.2
        internal const char Macro05 = '\x2004';
        internal const char Macro06 = '\x2005';
#endregion
        System.Text.Encoding _encoding;
        #region Constructor
        /// <summary>
		/// Create a new instance of <see cref="DataMatrixOptions"/>.
		/// </summary>
		public DataMatrixOptions()
		{
            // Every field starts at its default so ShouldSerialize and ToString report nothing
            // until a value is changed.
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
        /// Creates a new instance of <see cref="DataMatrixOptions"/> using the specified data.
        /// </summary>
        /// <param name="str">A string that contains the specified data.</param>
        public DataMatrixOptions(string str)
            : this()
        {
            // Set again here even though this() already did it, so the encoding is the default
            // whenever the string omits it.
            _encoding = DEFAULT_ENCODING;
            if (string.IsNullOrEmpty(str))
                return;

            // Entries are comma separated, and ToString writes ", " between them, so each entry
            // may keep a leading space; IndexOf below tolerates it.
            var list = str.Split(new[] { ',' });
            foreach (var s in list)
            {
                // Every check runs on each entry, unlike the else-if chain in MicroPDF417Options,
                // so an entry matching two keys sets both fields.
                int start = -1;
                // The value starts one character after the key to skip the '='. For example
                // "EccMode=ECC200" gives "ECC200". A malformed value makes Enum.Parse throw out of
                // the constructor.
                if ((start = s.IndexOf(EccModePropertyName, StringComparison.Ordinal)) >= 0)
                    this._eccMode = (DataMatrixEccMode)Enum.Parse(typeof(DataMatrixEccMode), s.Substring(start + EccModePropertyName.Length + 1));

                // Keys are found by substring, so a key that contains another key matches both.
                if ((start = s.IndexOf(Ecc200SymbolSizePropertyName, StringComparison.Ordinal)) >= 0)
                    this._ecc200SymbolSize = (DataMatrixEcc200SymbolSize)Enum.Parse(typeof(DataMatrixEcc200SymbolSize), s.Substring(start + Ecc200SymbolSizePropertyName.Length + 1));

                if ((start = s.IndexOf(Ecc200EncodingModePropertyName, StringComparison.Ordinal)) >= 0)
                    this._ecc200EncodingMode = (DataMatrixEcc200EncodingMode)Enum.Parse(typeof(DataMatrixEcc200EncodingMode), s.Substring(start + Ecc200EncodingModePropertyName.Length + 1));

                if ((start = s.IndexOf(Ecc000_140SymbolSizePropertyName, StringComparison.Ordinal)) >= 0)
                    this._ecc000_140SymbolSize = (DataMatrixEcc000_140SymbolSize)Enum.Parse(typeof(DataMatrixEcc000_140SymbolSize), s.Substring(start + Ecc000_140SymbolSizePropertyName.Length + 1));

                if ((start = s.IndexOf(StructuredAppendPropertyName, StringComparison.Ordinal)) >= 0)
                    this._structuredAppend = bool.Parse(s.Substring(start + StructuredAppendPropertyName.Length + 1));

                // Parsed straight into the field, bypassing the 0 to 15 range check in the
                // StructureNumber setter.
                if ((start = s.IndexOf(StructureNumberPropertyName, StringComparison.Ordinal)) >= 0)
                    this._structureNumber = int.Parse(s.Substring(start + StructureNumberPropertyName.Length + 1));

                // byte.Parse throws above 255, and the field is set directly, so the setter's
                // rejection of 255 does not apply here.
                if ((start = s.IndexOf(FileIdentifierPropertyName, StringComparison.Ordinal)) >= 0)
                    this._fileIdentifier = byte.Parse(s.Substring(start + FileIdentifierPropertyName.Length + 1));
				
				if ((start = s.IndexOf(Option_Encoding, StringComparison.Ordinal)) >= 0)
                {
                    // The number is a code page that BarCodeUtil maps back to an encoding,
                    // matching what ToString writes.
                    var codePage = int.Parse(s.Substring(start + Option_Encoding.Length + 1));
                    _encoding = BarCodeUtil.GetEncoding(codePage);
                }
            }
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Matched by name with ResetEncoding through the ShouldSerializeX and ResetX pattern, for
        /// designer serialization of Encoding.
        /// </summary>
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
            // Must list the same fields as Reset, AssignFrom and ToString; a field added to only
            // some of them would be lost when saved or copied.
            return _eccMode != c_DefEccMode ||
                _ecc200SymbolSize != c_DefEcc200SymbolSize ||
                _ecc200EncodingMode != c_DefEcc200EncodingMode ||
                _ecc000_140SymbolSize != c_DefEcc000_140SymbolSize ||
                _structuredAppend != c_DefStructuredAppend ||
                _structureNumber != c_DefStructureNumber ||
                _fileIdentifier != c_DefFileIdentifier ||
                ShouldSerializeEncoding()
                ;
        }

        /// <summary>
        /// Resets values to the defaults
        /// </summary>
        public void Reset()
        {
            // Writes the fields directly, so no change notification is raised.
            _eccMode = c_DefEccMode;
            _ecc200SymbolSize = c_DefEcc200SymbolSize;
            _ecc200EncodingMode = c_DefEcc200EncodingMode;
            _ecc000_140SymbolSize = c_DefEcc000_140SymbolSize;
            _structuredAppend = c_DefStructuredAppend;
            _structureNumber = c_DefStructureNumber;
            _fileIdentifier = c_DefFileIdentifier;
            _encoding = DEFAULT_ENCODING;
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

            // Only non-default values are written, so the constructor, which begins from defaults,
            // rebuilds the same state.
            if (this.EccMode != c_DefEccMode)
                sb.Append(string.Format(", {0}={1}", EccModePropertyName, EccMode));

            if (this.Ecc200SymbolSize != c_DefEcc200SymbolSize)
                sb.Append(string.Format(", {0}={1}", Ecc200SymbolSizePropertyName, Ecc200SymbolSize));

            if (this.Ecc200EncodingMode != c_DefEcc200EncodingMode)
                sb.Append(string.Format(", {0}={1}", Ecc200EncodingModePropertyName, Ecc200EncodingMode));

            if (this.Ecc000_140SymbolSize != c_DefEcc000_140SymbolSize)
                sb.Append(string.Format(", {0}={1}", Ecc000_140SymbolSizePropertyName, Ecc000_140SymbolSize));

            if (this.StructuredAppend != c_DefStructuredAppend)
                sb.Append(string.Format(", {0}={1}", StructuredAppendPropertyName, StructuredAppend));

            if (this.StructureNumber != c_DefStructureNumber)
                sb.Append(string.Format(", {0}={1}", StructureNumberPropertyName, StructureNumber));

            if (this.FileIdentifier != c_DefFileIdentifier)
                sb.Append(string.Format(", {0}={1}", FileIdentifierPropertyName, FileIdentifier));
				
			// The encoding is always appended, even at its default, so the result is never empty
			// and always carries a code page.
			int codePage = BarCodeUtil.GetCodePage(Encoding.WebName);
            sb.Append(string.Format(", {0}={1}", Option_Encoding, codePage));

            // Drops the leading ", " from the first entry. For example ", EccMode=ECC200" becomes
            // "EccMode=ECC200".
            if (sb.Length > 2)
                return sb.ToString().Substring(2);
            return string.Empty;
        }

        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        /// <returns> A <see cref="DataMatrixOptions"/> instance that is a copy of this instance.</returns>
        public override object Clone()
        {
            // Copies through AssignFrom so Clone and AssignFrom share one field list.
            DataMatrixOptions options = new DataMatrixOptions();
            options.AssignFrom(this);
            return options;
        }

        /// <summary>
        /// Init the options according to the specified options.
        /// </summary>
        /// <param name="source">The specified BarCode.</param>
        public override void AssignFrom(BarCodeOptionsBase source)
        {
            // A source of any other options type is ignored without error and raises no
            // notification.
            var options = source as DataMatrixOptions;
            if (options == null)
                return;

            this._ecc000_140SymbolSize = options._ecc000_140SymbolSize;
            this._ecc200EncodingMode = options._ecc200EncodingMode;
            this._ecc200SymbolSize = options._ecc200SymbolSize;
            this._eccMode = options._eccMode;
            // The encoding reference is shared between both instances, not duplicated.
            this._encoding = options._encoding;
            this._fileIdentifier = options._fileIdentifier;
            this._structureNumber = options._structureNumber;
            this._structuredAppend = options._structuredAppend;
            // One notification is raised after all fields are copied, instead of one per property
            // setter.
            this.NotifyChangeValue();
        }
        #endregion
        #region Internal BarEngine method
        /// <summary>
        /// Pushes the current settings into the engine before drawing; a null engine is skipped.
        /// </summary>
        internal override void UpdateBarEngine(BarEngine engine)
        {
            if (engine == null)
                return;

            engine.DataMatrixEccMode = this.EccMode;
            engine.DataMatrixEcc200SymbolSize = this.Ecc200SymbolSize;
            engine.DataMatrixEcc200EncodingMode = this.Ecc200EncodingMode;
            engine.DataMatrixEcc000_140SymbolSize = this.Ecc000_140SymbolSize;
            engine.DataMatrixStructuredAppend = this.StructuredAppend;
            engine.DataMatrixStructureNumber = this.StructureNumber;
            engine.DataMatrixFileIdentifier = this.FileIdentifier;
            engine.DataMatrixEncoding = this.Encoding;
        }
		#endregion
        #region Public properties
        /// <summary>
        /// Gets and sets an ECC mode to be used for the next symbol. See <see cref="DataMatrixEccMode"/>.
        /// </summary>
        [DefaultValue(c_DefEccMode)]
        public DataMatrixEccMode EccMode
        {
            get { return _eccMode; }
            set
            {
                // Setting an equal value raises no change notification.
                if (_eccMode == value)
                    return;
                _eccMode = value;
                NotifyChangeValue();
            }
        }
        /// <summary>
        ///  Gets and sets an ECC 200 square or rectangular symbol size to be used for the next
        ///  symbol. For ECC 200 square symbols it also makes available a range of "sub-24x24"
        ///  symbols. The indicated symbol size setting can be overridden by the encoder automatically,
        ///  if the input data does not fit the indicated symbol size.
        ///  Note that the referral to ECC 200 does not exclude the use of any other symbol sizes
        ///  or structured appends, if used with other ECC modes. See <see cref="DataMatrixEcc200SymbolSize"/>.
        /// </summary>
        [DefaultValue(c_DefEcc200SymbolSize)]
        public DataMatrixEcc200SymbolSize Ecc200SymbolSize
        {
            get { return _ecc200SymbolSize; }
            set
            {
                if (_ecc200SymbolSize == value)
                    return;
                _ecc200SymbolSize = value;
                NotifyChangeValue();
            }
        }
        /// <summary>
        /// Gets and sets an ECC 200 encoding options. See <see cref="DataMatrixEcc200EncodingMode"/>.
        /// </summary>
        [DefaultValue(c_DefEcc200EncodingMode)]
        public DataMatrixEcc200EncodingMode Ecc200EncodingMode
        {
            get { return _ecc200EncodingMode; }
            set
            {
                if (_ecc200EncodingMode == value)
                    return;
                _ecc200EncodingMode = value;
                NotifyChangeValue();
            }
        }
        /// <summary>
        /// Gets and sets an ECC 000 - 140 symbol size to be used for the next symbol.
        /// The indicated symbol size setting can be overridden by the encoder automatically,
        /// if the input data does not fit the selected symbol size. See <see cref="DataMatrixEcc000_140SymbolSize"/>.
        /// </summary>
        [DefaultValue(c_DefEcc000_140SymbolSize)]
        public DataMatrixEcc000_140SymbolSize Ecc000_140SymbolSize
        {
            get { return _ecc000_140SymbolSize; }
            set
            {
                if (_ecc000_140SymbolSize == value)
                    return;
                _ecc000_140SymbolSize = value;
                NotifyChangeValue();
            }
        }
        /// <summary>
        /// Gets and sets a structured append mode.
        /// </summary>
        [DefaultValue(c_DefStructuredAppend)]
        public bool StructuredAppend
        {
            get { return _structuredAppend; }
            set
            {
                if (_structuredAppend == value)
                    return;
                _structuredAppend = value;
                NotifyChangeValue();
            }
        }
        /// <summary>
        /// Gets and sets a structured append symbol index. Requires StructuredAppend = true
        /// otherwise automatically set to 0 (default).
        /// </summary>
        [DefaultValue(c_DefStructureNumber)]
        public int StructureNumber
        {
            get { return _structureNumber; }
            set
            {
                if (_structureNumber == value)
                    return;
                // Valid range is 0 to 15; values outside it throw, and the field is left
                // unchanged.
                if (value < 0 || value > 15)
                    throw new BarCodeException(BarCodeException.EnumErrorCode.DataMatrixStructureNumber);
                _structureNumber = value;
                NotifyChangeValue();
            }
        }
        /// <summary>
        /// Gets and sets a file identifier number of bytes as an ECI 025 value. Requires
        /// StructuredAppend = true otherwise automatically set to 0 (zero, null).
        /// </summary>
        [DefaultValue(c_DefFileIdentifier)]
        public byte FileIdentifier
        {
            get { return _fileIdentifier; }
            set
            {
                if (_fileIdentifier == value)
                    return;
                // 255 is rejected, so the valid range is 0 to 254.
                if (value == byte.MaxValue)
                    throw new BarCodeException(BarCodeException.EnumErrorCode.DataMatrixFileIdentifier);
                _fileIdentifier = value;
                NotifyChangeValue();
            }
        }
        internal System.Text.Encoding Encoding
        {
            get { return _encoding; }
            set {
                // SetEncoding reports whether the value changed; notification is raised only then.
                if (SetEncoding(ref _encoding, value))
                {
                    NotifyChangeValue();
                }
            }
        }
        #endregion
    }
}
