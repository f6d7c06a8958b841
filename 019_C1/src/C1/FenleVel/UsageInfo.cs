using System;
using System.ComponentModel;
using System.Xml.Serialization;
using C1.FenleVel.NativeSerialization;
using C1.FenleVel.Serialization;

namespace C1.FenleVel
{
    /// <summary>
    /// Describes usage information of the C1PrintDocument (last file name, last printer name...
    /// </summary>
    [C1ClassSerializationAttribute(true)]
    public class UsageInfo : IC1NativeSerializable
    {
        public UsageInfo()
        {
        }

        [XmlAttribute("GeneratedDateTime")]
        DateTime _generatedDateTime;

        [XmlAttribute("PrintedDateTime")]
        DateTime _printedDateTime;

        [XmlAttribute("LastPrinterName")]
        string _lastPrinterName;

        [XmlAttribute("LastFileName")]
        string _lastFileName;

        /// <summary>
        /// Tags 1 to 4 identify the fields in the native stream and must stay stable.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal const int

            GeneratedDateTimeField = 1;

        const int

            b_printedDateTime = 2,
            b_lastPrinterName = 3,
            b_lastFileName = 4;

        internal virtual void NS_Serialize(NativeWriter _sContext)
        {
            // Both dates are always written. The names are written only when non-empty, so an
            // empty name reads back as null.
            _sContext.WriteDateTimeField(GeneratedDateTimeField, _generatedDateTime);
            _sContext.WriteDateTimeField(b_printedDateTime, _printedDateTime);
            _sContext.WriteStringIfNotEmpty(b_lastPrinterName, _lastPrinterName);
            _sContext.WriteStringIfNotEmpty(b_lastFileName, _lastFileName);
        }

        internal virtual void NS_Deserialize(NativeReader _sContext)
        {
            while (_sContext.NextProp())
                NS_DeserializeProp(_sContext);
        }

        internal virtual void NS_DeserializeProp(NativeReader _sContext)
        {
            // Unrecognized tags are ignored here.
            switch (_sContext.FormatVersion)
            {
                case GeneratedDateTimeField: _generatedDateTime = _sContext.ReadDateTime(); break;
                case b_printedDateTime: _printedDateTime = _sContext.ReadDateTime(); break;
                case b_lastPrinterName: _lastPrinterName = _sContext.ReadString(); break;
                case b_lastFileName: _lastFileName = _sContext.ReadString(); break;
            }
        }

        /// <summary>
        /// Copy another UsageInfo parameters
        /// </summary>
        /// <param name="source">The UsageInfo that should be copied</param>
        public void AssignFrom(UsageInfo source)
        {
            _generatedDateTime = source._generatedDateTime;
            _printedDateTime = source._printedDateTime;
            _lastPrinterName = source._lastPrinterName;
            _lastFileName = source._lastFileName;
        }

        /// <summary>
        /// Create a copy of the UsageInfo 
        /// </summary>
        /// <returns>The copied UsageInfo</returns>
        public UsageInfo Clone()
        {
            UsageInfo info = new UsageInfo();
            info.AssignFrom(this);
            return info;
        }

        /// <summary>
        /// Resets all usage information.
        /// </summary>
        public void Clear()
        {
            // Clear does not set the dates to DateTime.MinValue. Both are set to the current local
            // time.
            this._lastFileName = null;
            this._lastPrinterName = null;
            this._printedDateTime = DateTime.Now;
            this._generatedDateTime = DateTime.Now;
        }

        /// <summary>
        /// Get or set the date and time information when the document was generated.
        /// </summary>
        public DateTime GeneratedDateTime
        {
            get
            {
                return _generatedDateTime;
            }
            set
            {
                _generatedDateTime = value;
            }
        }

        /// <summary>
        /// Get or set the date and time information when the document was last printed.
        /// </summary>
        public DateTime PrintedDateTime
        {
            get
            {
                return _printedDateTime;
            }
            set
            {
                _printedDateTime = value;
            }
        }

        /// <summary>
        /// Get or set the name of the printer, on which the document was printed last time.
        /// </summary>
        public string LastPrinterName
        {
            get
            {
                // A null name reads as string.Empty, so callers never receive null.
                if (_lastPrinterName != null)
                    return _lastPrinterName;
                return string.Empty;
            }
            set
            {
                _lastPrinterName = value;
            }
        }

        /// <summary>
        /// Get or set the name of the file which was last used.
        /// </summary>
        public string LastFileName
        {
            get
            {
                if (_lastFileName != null)
                    return _lastFileName;
                return string.Empty;
            }
            set
            {
                _lastFileName = value;
            }
        }

        #region IC1NativeSerializable

        void IC1NativeSerializable.Serialize(NativeWriter _sContext)
        {
            NS_Serialize(_sContext);
        }

        void IC1NativeSerializable.Deserialize(NativeReader _sContext)
        {
            NS_Deserialize(_sContext);
        }
        #endregion IC1NativeSerializable
    }
}
