/*
 * Holds the settings for four bar code symbologies (PDF417, QR Code, RSS Expanded Stacked and Data
 * Matrix), each in its own BarCodeOptionsBase subclass. Each class keeps its values in private
 * fields seeded from default constants, checks ranges in the property setters, and calls
 * NotifyChangeValue only when a setter really changes a value. Settings round-trip through a
 * comma-separated text form: ToString writes the non-default entries, plus the encoding code page
 * where a class has one, and the PDF417, RSS and Data Matrix string constructors parse that form
 * back. Clone builds a default instance and fills it through AssignFrom, and UpdateBarEngine
 * copies the current values onto a BarEngine.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Text;

namespace C1.BarCode
{
	///<summary>
	/// Options of PDF417
	///</summary>
	public class PDF417Options : BarCodeOptionsBase
	{
		#region [internal process]

		/// <summary>
		/// A value of -1 for columns, rows or error level means automatic; each of the three
		/// setters accepts -1 alongside its numeric range.
		/// </summary>
		private const Int32 c_DefColumn = -1;
		private const Int32 c_DefRow = -1;
		private const Int32 c_DefErrorLevel = -1;
		private const PDF417Type c_DefType = PDF417Type.Normal;

		private Int32 m_ErrorLevel;
		private Int32 m_Col;
		private Int32 m_Row;
		private PDF417Type m_Type;
		private Encoding m_Encoding;

		/// <summary>
		/// Constructor
		/// </summary>
		public PDF417Options()
		{
			// These are the same defaults that Reset restores.
			m_Col = c_DefColumn;
			m_Row = c_DefRow;
			m_ErrorLevel = c_DefErrorLevel;
			m_Type = c_DefType;
			m_Encoding = DEFAULT_ENCODING;
		}

		/// <summary>
		///  Constructor using a string
		/// </summary>
		/// <param name="str"></param>
		public PDF417Options(String str)
			: this()
		{
			m_Encoding = DEFAULT_ENCODING;
			// A null or empty string leaves every default in place.
			if (String.IsNullOrEmpty(str))
				return;
			// Each token is recognised by its first three letters, lower-cased with the current
			// culture, so "Col=5", "ROW=10" and "err=2" all match. The value is read from index 4,
			// which skips the three-letter name and one separator character of any kind.
			foreach (String value in str.Split(','))
			{
				// Tokens shorter than five characters are ignored; this still admits "Simple" (six
				// letters) and a one-digit entry such as "Col=5".
				if (value.Length >= 5)
				{
					String prev = value.Substring(0, 3).ToLower(CultureInfo.CurrentCulture);
					// Parsed values go straight into the fields, so the range checks and change
					// notification of the Column, Row and ErrorLevel setters do not run. A
					// non-numeric value makes Int32.Parse throw a FormatException.
					if (prev == "col")
						m_Col = Int32.Parse(value.Substring(4), CultureInfo.CurrentCulture);
					else if (prev == "row")
						m_Row = Int32.Parse(value.Substring(4), CultureInfo.CurrentCulture);
					else if (prev == "err")
						m_ErrorLevel = Int32.Parse(value.Substring(4), CultureInfo.CurrentCulture);
					else if (value.ToLower(CultureInfo.CurrentCulture) == "simple")
						m_Type = PDF417Type.Simple;
					else if (value.Length > 17 && value.Substring(0, 17).ToLower(CultureInfo.CurrentCulture) == "encodingcodepage=")
					{
						// This branch is reached only when the token starts with none of col, row
						// or err and is not "simple". The number after the 17-character
						// "encodingcodepage=" prefix, e.g. 932 from "EncodingCodePage=932", is
						// passed to BarCodeUtil.GetEncoding.
						Int32 codePage = Int32.Parse(value.Substring(17), CultureInfo.CurrentCulture);
						m_Encoding = C1.Xaml.BarCode.BarCodeUtil.GetEncoding(codePage);
					}
				}
			}
		}
		/// <summary>
		/// whether it should be serialized or not
		/// </summary>
		/// <returns></returns>
		public Boolean ShouldSerialize()
		{
			// True as soon as any field differs from its default; the encoding is compared through
			// the inherited AreEncodingEqual helper.
			return (m_Col != c_DefColumn) || (m_Row != c_DefRow) || (m_ErrorLevel != c_DefErrorLevel)  || (m_Type != c_DefType) || !AreEncodingEqual(m_Encoding, DEFAULT_ENCODING);
		}
		/// <summary>
		/// reset property
		/// </summary>
		public void Reset()
		{
			// Writes the defaults straight into the fields, so unlike the setters this raises no
			// change notification.
			m_Col = c_DefColumn;
			m_Row = c_DefRow;
			m_ErrorLevel = c_DefErrorLevel;
			m_Type = c_DefType;
			m_Encoding = DEFAULT_ENCODING;
		}

		/// <summary>
		/// whether encoding should be serialized or not
		/// </summary>
		/// <returns></returns>
		protected Boolean ShouldSerializeEncoding()
		{
			return !IsDefaultEncoding(m_Encoding);
		}

		/// <summary>
		/// reset encoding property
		/// </summary>
		protected void ResetEncoding()
		{
			m_Encoding = DEFAULT_ENCODING;
		}

	
		#endregion

		#region [object model]
		///<summary>
		///String with the representation of these options
		///</summary>
		public override String ToString()
		{
			// Each entry is built with a leading comma, and the first comma is stripped at the
			// end. The result uses the keys the string constructor parses, e.g. Col=5 with the
			// Simple type gives "Col=5,Simple,EncodingCodePage=n".
			String str = "";
			if (m_Col != c_DefColumn)
				str += ",Col=" + m_Col;
			if (m_Row != c_DefRow)
				str += ",Row=" + m_Row;
			if (m_ErrorLevel != c_DefErrorLevel)
				str += ",Err=" + m_ErrorLevel;
			// Any Type other than Normal is written as Simple, the only type name the parser
			// recognises.
			if (m_Type != c_DefType)
				str += ",Simple";
            // The code page is looked up from the encoding's WebName and appended every time, so
            // the result is never empty.
            Int32 codePage = C1.Xaml.BarCode.BarCodeUtil.GetCodePage(m_Encoding.WebName);
            str += ",EncodingCodePage=" + codePage;

            if (str.Length == 0)
                return String.Empty;
            // Substring(1) drops the comma in front of the first entry.
            return str.Substring(1);
		}

		///<summary>
        /// error level
		///</summary>
		[DefaultValue(c_DefErrorLevel)]
		public Int32 ErrorLevel
		{
			get { return m_ErrorLevel; }
			set
			{
				// Assigning the current value returns early, so no change is notified.
				if (m_ErrorLevel == value)
					return;
				// Accepts -1 (automatic) through 8. Any other value throws a BarCodeException with
				// the PDF417ErrorLevel code and keeps the old value.
				if ((value < -1) || (value > 8))
				{
					throw new BarCodeException(BarCodeException.EnumErrorCode.PDF417ErrorLevel);
				}
				m_ErrorLevel = value;
				NotifyChangeValue();
			}
		}

		///<summary>
		/// -1 for auto
		///</summary>
		[DefaultValue(c_DefColumn)]
		public Int32 Column
		{
			get { return m_Col; }
			set
			{
				if (m_Col == value)
					return;
				// -1 skips the range test; any other column count must be 1 to 30.
				if (value != -1)
					if ((value < 1) || (value > 30))
						throw new BarCodeException(BarCodeException.EnumErrorCode.PDF417Col);
				m_Col = value;
				NotifyChangeValue();
			}
		}
		///<summary>
		/// -1 for auto
		///</summary>
		[DefaultValue(c_DefRow)]
		public Int32 Row
		{
			get { return m_Row; }
			set
			{
				if (m_Row == value)
					return;
				// -1 skips the range test; any other row count must be 3 to 90.
				if (value != -1)
					if ((value < 3) || (value > 90))
						throw new BarCodeException(BarCodeException.EnumErrorCode.PDF417Row);
				m_Row = value;
				NotifyChangeValue();
			}
		}

		///<summary>
		/// type of pdf417 code
		///</summary>
		[DefaultValue(c_DefType)]
		public PDF417Type Type
		{
			get { return m_Type; }
			set
			{
				if (m_Type == value)
					return;
				m_Type = value;
				NotifyChangeValue();
			}
		}

        internal Encoding Encoding
        {
            get { return m_Encoding; }
            set
            {
                // SetEncoding assigns through the reference and returns whether the stored
                // encoding changed; a change is notified only then.
                if (SetEncoding(ref m_Encoding, value))
                    NotifyChangeValue();
            }
        }
		#endregion

		#region [ICloneable interface]

		/// <summary>
		/// Clone this object
		/// </summary>
		/// <returns>Copy of src</returns>
		public override Object Clone()
		{
			// Starts from a default instance and lets AssignFrom overwrite every field, so the new
			// copy also raises one change notification of its own.
			PDF417Options newOptions = new PDF417Options();
			newOptions.AssignFrom(this);
			return newOptions;
		}

		/// <summary>
		/// Function to copy option items from src to this
		/// </summary>
		/// <param name="source">source object being copied.</param>
		public override void AssignFrom(BarCodeOptionsBase source)
		{
			// A null source, or options of any other type, is ignored and nothing changes.
			PDF417Options src = source as PDF417Options;
			if (src == null)
				return;
            // always set the new value
            m_Col = src.m_Col;
            // Fields are copied directly, so setter validation does not run, and the Encoding
            // reference is shared with the source.
            m_ErrorLevel = src.m_ErrorLevel;
            m_Row = src.m_Row;
            m_Encoding = src.m_Encoding;
            m_Type = src.m_Type;

            // notify change from this level
			NotifyChangeValue();
		}
		#endregion

		#region [internal]
		internal override void UpdateBarEngine(BarEngine engine)
		{
			// A null engine is ignored. Otherwise columns, rows, error level and the Type (cast to
			// its integer value) go onto the engine's PDF417 settings.
			if (engine == null)
				return;
			engine.PDF417Col = Column;
			engine.PDF417Row = Row;
			engine.PDF417Type = (Int32)Type;
			engine.PDF417ErrorLevel = ErrorLevel;
		}
		#endregion
	}

	/// <summary>
	/// Options of QRCode
	/// </summary>
	public class QRCodeOptions : BarCodeOptionsBase
	{
		#region [internal process]
        
		/// <summary>
		/// A version of -1 means automatic. The ConnectionNumber setter stores a number other than
		/// 0 only while Connection is true.
		/// </summary>
		private const QRCodeModel c_DefModel = QRCodeModel.Model2;
		private const QRCodeErrorLevel c_DefErrorLevel = QRCodeErrorLevel.Low;
		private const Int32 c_DefVersion = -1;
		private const QRCodeMask c_DefMask = QRCodeMask.Auto;
		private const Boolean c_DefConnection = false;
		private const Int32 c_DefConnectionNumber = 0;

		private QRCodeErrorLevel m_ErrorLevel;
		private QRCodeModel m_Model;
		private Int32 m_Version;
		private QRCodeMask m_Mask;
		private Boolean m_Connection;
		private Int32 m_ConnectionNo;
        private Encoding m_Encoding;

		/// <summary>
		/// Constructor
		/// </summary>
		public QRCodeOptions()
		{
			// These are the same defaults that Reset restores.
			m_Model = c_DefModel;
			m_ErrorLevel = c_DefErrorLevel;
			m_Version = c_DefVersion;
			m_Mask = c_DefMask;
			m_Connection = c_DefConnection;
			m_ConnectionNo = c_DefConnectionNumber;
            m_Encoding = DEFAULT_ENCODING;
		}

		/// <summary>
		/// whether it should be serialized or not
		/// </summary>
		/// <returns></returns>
		public Boolean ShouldSerialize()
		{
			return (m_Model != c_DefModel) || (m_ErrorLevel != c_DefErrorLevel) || (m_Version != c_DefVersion) || (m_Mask != c_DefMask) || (m_Connection != c_DefConnection) || (m_ConnectionNo != c_DefConnectionNumber) || !AreEncodingEqual(m_Encoding, DEFAULT_ENCODING);
		}
		/// <summary>
		/// reset property
		/// </summary>
		public void Reset()
		{
			m_Model = c_DefModel;
			m_ErrorLevel = c_DefErrorLevel;
			m_Version = c_DefVersion;
			m_Mask = c_DefMask;
			m_Connection = c_DefConnection;
			m_ConnectionNo = c_DefConnectionNumber;
            m_Encoding = DEFAULT_ENCODING;
		}
        /// <summary>
        /// whether encoding should be serialized or not
        /// </summary>
        /// <returns></returns>
        protected Boolean ShouldSerializeEncoding()
        {
            return !IsDefaultEncoding(m_Encoding);
        }

        /// <summary>
        /// reset encoding property
        /// </summary>
        protected void ResetEncoding()
        {
            m_Encoding = DEFAULT_ENCODING;
        }
		#endregion

		#region [Object Model]
        ///<summary>
        ///String with the representation of these options
        ///</summary>
		public override String ToString()
		{
			// Uses the same leading-comma scheme as the PDF417 form. Model is written as its
			// integer value, the error level by enum name, and the mask by enum name with no key;
			// e.g. only Version 5 changed gives "Ver=5,EncodingCodePage=n".
			String str = "";
			if (m_Model != c_DefModel)
				str += ",Model=" + (Int32)m_Model;
			if (m_ErrorLevel != c_DefErrorLevel)
				str += ",Err=" + m_ErrorLevel;
			if (m_Version != c_DefVersion)
				str += ",Ver=" + m_Version;
			if (m_Mask != c_DefMask)
				str += "," + m_Mask;
			// The test is on the Connection flag, but the value written after Con= is the
			// connection number.
			if (m_Connection != c_DefConnection)
				str += ",Con=" + m_ConnectionNo;
            // Appended every time, so the string is never empty.
            Int32 codePage = C1.Xaml.BarCode.BarCodeUtil.GetCodePage(m_Encoding.WebName);
            str += ",EncodingCodePage=" + codePage;
           
            if (str.Length == 0)
				return String.Empty;
			return str.Substring(1);
		}

		///<summary>
		/// error level
		///</summary>
		[DefaultValue(c_DefErrorLevel)]
		public QRCodeErrorLevel ErrorLevel
		{
			get { return m_ErrorLevel; }
			set
			{
				if (m_ErrorLevel == value)
					return;
				m_ErrorLevel = value;
				NotifyChangeValue();
			}
		}

		///<summary>
		/// QR Code Model
		///</summary>
		[DefaultValue(c_DefModel)]
		public QRCodeModel Model
		{
			get { return m_Model; }
			set
			{
				if (m_Model == value)
					return;
				// The Version setter allows Model 1 only up to version 14, so switching to Model1
				// clamps a larger version without any exception; e.g. Version 30 under Model2
				// becomes 14.
				if ((m_Version > 14) && (value == QRCodeModel.Model1))
					m_Version = 14;
				m_Model = value;
				NotifyChangeValue();
			}
		}
		///<summary>
		/// Version 1 ~ 14 for Model 1, or else 
		///</summary>
		[DefaultValue(c_DefVersion)]
		public Int32 Version
		{
			get { return m_Version; }
			set
			{
				if (m_Version == value)
					return;
				// An explicit version is checked against the current model: 1 to 14 for Model1, 1
				// to 40 for Model2. To move to Model2 with a version above 14, set Model before
				// Version, or the Model1 check throws.
				if (value != -1)
				{
					if (m_Model == QRCodeModel.Model1)
					{
						if ((value < 1) || (value > 14))
							throw new BarCodeException(BarCodeException.EnumErrorCode.QRCodeModel1Version);
					}
					if (m_Model == QRCodeModel.Model2)
					{
						if ((value < 1) || (value > 40))
							throw new BarCodeException(BarCodeException.EnumErrorCode.QRCodeModel2Version);
					}
				}
				else
				{
					// Going back to automatic (-1) is silently ignored while connection mode is
					// on, so the explicit version set by the Connection setter is kept.
					if (m_Connection)
						return;
				}
				m_Version = value;
				NotifyChangeValue();
			}
		}

		///<summary>
        /// QR Code Mask
		///</summary>
		[DefaultValue(c_DefMask)]
		public QRCodeMask Mask
		{
			get { return m_Mask; }
			set
			{
				if (m_Mask == value)
					return;
				m_Mask = value;
				NotifyChangeValue();
			}
		}

		///<summary>
		/// Whether connection mode or not
		///</summary>
		[DefaultValue(c_DefConnection)]
		public Boolean Connection
		{
			get { return m_Connection; }
			set
			{
				if (m_Connection == value)
					return;
				m_Connection = value;
				// Turning connection mode on with an automatic version forces version 1, so
				// connection mode starts with an explicit version. Turning it off leaves both
				// Version and ConnectionNumber as they are.
				if (m_Connection && (m_Version == c_DefVersion))
					m_Version = 1;
				NotifyChangeValue();
			}
		}

		///<summary>
		/// connected no
		///</summary>
		[DefaultValue(c_DefConnectionNumber)]
		public Int32 ConnectionNumber
		{
			get { return m_ConnectionNo; }
			set
			{
				// With Connection on, the number must be 0 to 15. With it off, any assigned value
				// is discarded and the field goes back to 0, with a notification only if it was
				// not already 0; e.g. assigning 7 while Connection is false leaves 0.
				if (m_Connection)
				{
					if (m_ConnectionNo == value)
						return;
					if ((value < 0) || (value > 15))
						throw new BarCodeException(BarCodeException.EnumErrorCode.QRCodeConnectionNo);
					m_ConnectionNo = value;
				}
				else
				{
					if (m_ConnectionNo == c_DefConnectionNumber)
						return;
					m_ConnectionNo = c_DefConnectionNumber;
				}
				NotifyChangeValue();
			}
		}

        ///<summary>
        /// text encoding
        ///</summary>
        public Encoding Encoding
        {
            get { return m_Encoding; }
            set
            {
                // The same SetEncoding pattern as PDF417Options.Encoding, but here the property is
                // public.
                if (SetEncoding(ref m_Encoding, value))
                    NotifyChangeValue();
            }
        }

		#endregion

		#region [ICloneable interface]

		/// <summary>
		/// Clone this object
		/// </summary>
		/// <returns>Copy of src</returns>
		public override Object Clone()
		{
			QRCodeOptions newOptions = new QRCodeOptions();
			newOptions.AssignFrom(this);
			return newOptions;
		}
		/// <summary>
		/// Function to copy option items from src to this
		/// </summary>
		/// <param name="source">source object being copied.</param>
		public override void AssignFrom(BarCodeOptionsBase source)
		{
			// A null source or one of another type is ignored. Fields are copied directly, so the
			// model/version clamp and the connection rules in the setters are not applied again,
			// and the encoding object is shared.
			QRCodeOptions src = source as QRCodeOptions;
			if (src == null)
				return;
			// always set the new value
			m_Connection = src.m_Connection;
			m_ConnectionNo = src.m_ConnectionNo;
			m_Encoding = src.m_Encoding;
			m_ErrorLevel = src.m_ErrorLevel;
			m_Mask = src.m_Mask;
			m_Model = src.m_Model;
			m_Version = src.m_Version;

			// notify change from this level
			NotifyChangeValue();
		
		}
		#endregion

		#region [internal]
		internal override void UpdateBarEngine(BarEngine engine)
		{
			if (engine == null)
				return;
			// Enumerations go to the engine as integers, and the Encoding object is passed as it
			// is.
			engine.QRErrorLevel = (Int32)ErrorLevel;
			engine.QRCodeModel = (Int32)Model;
			engine.QRVersion = Version;
			engine.QRCodeMask = (Int32)Mask;
			engine.QRConnection = Connection;
			engine.QRConnectionNo = ConnectionNumber;
			engine.QRCodeEncoding = Encoding;
		}
		#endregion
	}

	
	///<summary>
	/// Options of Rss Expanded Stacked Bar Code
	///</summary>
	public class RssExpandedStackedOptions : BarCodeOptionsBase
	{
		#region [initialization]
		private const Int32 c_DefRowCount = 2;	// 1 ~ 11

		private Int32 m_RowCount;

		/// <summary>
		/// Constructor
		/// </summary>
		public RssExpandedStackedOptions()
		{
			m_RowCount = c_DefRowCount;
		}
		/// <summary>
		/// Constructor using a string
		/// </summary>
		/// <param name="str"></param>
		public RssExpandedStackedOptions(String str)
			: this()
		{
			if (String.IsNullOrEmpty(str))
				return;
			foreach (String value in str.Split(','))
			{
				// Only tokens starting with "rowcount=" (any case) are read. The value goes
				// through the RowCount setter, so 12 throws a BarCodeException and a non-number
				// throws a FormatException.
				if (value.Length > 9 && value.Substring(0, 9).ToLower() == "rowcount=")
					RowCount = Int32.Parse(value.Substring(9));
			}
		}
		/// <summary>
		/// whether it should be serialized or not
		/// </summary>
		/// <returns></returns>
		public Boolean ShouldSerialize()
		{
			// True only when the row count differs from 2.
			return (m_RowCount != c_DefRowCount);
		}
		/// <summary>
		/// reset property
		/// </summary>
		public void Reset()
		{
			m_RowCount = c_DefRowCount;
		}
		#endregion
		#region [object model]
        ///<summary>
        ///String with the representation of these options
        ///</summary>
		public override String ToString()
		{
			// Writes the single setting only when it differs from 2, so a default instance gives
			// an empty string; "RowCount=5" is exactly the form the string constructor parses.
			if (RowCount != c_DefRowCount)
				return "RowCount=" + RowCount;
			return "";
		}

		///<summary>
		/// row count
		///</summary>
		[DefaultValue(c_DefRowCount)]
		public Int32 RowCount
		{
			get { return m_RowCount; }
			set
			{
				if (m_RowCount == value)
					return;
				// Row counts must be 1 to 11; anything else throws without changing the stored
				// value.
				if ((value < 1) || (value > 11))
				{
					throw new BarCodeException(BarCodeException.EnumErrorCode.RSSExpandedStackedCount);
				}
				m_RowCount = value;
				NotifyChangeValue();
			}
		}
		#endregion

		#region [ICloneable interface]

		/// <summary>
		/// Clone this object
		/// </summary>
		/// <returns>Copy of src</returns>
		public override Object Clone()
		{
			RssExpandedStackedOptions newOptions = new RssExpandedStackedOptions();
			newOptions.AssignFrom(this);
			return newOptions;
		}
		/// <summary>
		/// Function to copy option items from src to this
		/// </summary>
		/// <param name="source">source object being copied.</param>
		public override void AssignFrom(BarCodeOptionsBase source)
		{
			RssExpandedStackedOptions src = source as RssExpandedStackedOptions;
			if (src == null)
				return;
			// Copies the row count directly, then notifies once, whether or not the value changed.
			m_RowCount = src.m_RowCount;
			NotifyChangeValue();
		}
		#endregion

		#region [internal]
		internal override void UpdateBarEngine(BarEngine engine)
		{
			if (engine == null)
				return;
			// A null engine is ignored; otherwise only the row count is passed on.
			engine.RSSRowCount = RowCount;
		}
		#endregion
	}

    ///<summary>
    /// Options of Data Matrix
    ///</summary>
    public class DataMatrixOptions : BarCodeOptionsBase
    {
        #region [initialization]

        /// <summary>
        /// These names are both the keys that ToString writes and the substrings the string
        /// constructor searches for, so renaming one changes the text format in both directions.
        /// </summary>
        internal const String EccModePropertyName = "EccMode";
        internal const String Ecc200SymbolSizePropertyName = "Ecc200SymbolSize";
        internal const String Ecc200EncodingModePropertyName = "Ecc200EncodingMode";
        internal const String Ecc000_140SymbolSizePropertyName = "Ecc000_140SymbolSize";
        internal const String StructuredAppendPropertyName = "StructuredAppend";
        internal const String StructureNumberPropertyName = "StructureNumber";
        internal const String FileIdentifierPropertyName = "FileIdentifier";
        /// <summary>
        /// Key for the encoding code page, matched the same way as the property names above.
        /// </summary>
        const String Option_Encoding = "EncodingCodePage";

        private const DataMatrixEccMode c_DefEccMode = DataMatrixEccMode.ECC200;
        private const DataMatrixEcc200SymbolSize c_DefEcc200SymbolSize = DataMatrixEcc200SymbolSize.SquareAuto;
        private const DataMatrixEcc200EncodingMode c_DefEcc200EncodingMode = DataMatrixEcc200EncodingMode.Auto;
        private const DataMatrixEcc000_140SymbolSize c_DefEcc000_140SymbolSize = DataMatrixEcc000_140SymbolSize.Auto;
        private const Boolean c_DefStructuredAppend = false;
        private const Int32 c_DefStructureNumber = 0;
        private const Byte c_DefFileIdentifier = 0;

        // same as DataMatrix's UCC/EAN 128 FNC1 character in ISO/IEC 16022
        internal const Char FUNC1 = '\u2000';

        internal const Char Macro05 = '\u2004';
        internal const Char Macro06 = '\u2005';

        private DataMatrixEccMode _eccMode;
        private DataMatrixEcc200SymbolSize _ecc200SymbolSize;
        private DataMatrixEcc200EncodingMode _ecc200EncodingMode;
        private DataMatrixEcc000_140SymbolSize _ecc000_140SymbolSize;
        private Boolean _structuredAppend;
        private Int32 _structureNumber;
        private Byte _fileIdentifier;
        private Encoding _encoding;

		/// <summary>
		/// Constructor
		/// </summary>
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

        ///<summary>
        ///It will parse parameters an return what has been properly found.
        ///</summary>
        ///<param name="str">String including options</param>
        public DataMatrixOptions(String str)
            : this()
        {
            _encoding = DEFAULT_ENCODING;
            if (String.IsNullOrEmpty(str))
                return;
            // Each token is tested against every key with a case-insensitive IndexOf rather than a
            // prefix match, which copes with the space ToString puts after each comma. The value
            // starts one character past the key, skipping the separator: in " StructureNumber=3"
            // the key is found at index 1 and the value is read from 1 + 15 + 1 = 17, giving "3".
            foreach (String value in str.Split(','))
            {
                Int32 index = -1;
                if ((index = value.IndexOf(EccModePropertyName, StringComparison.CurrentCultureIgnoreCase)) >= 0)
                {
                    // This Enum.Parse overload is case-sensitive and throws for an unknown name;
                    // names written by ToString, such as "ECC200", parse back.
                    _eccMode = (DataMatrixEccMode)Enum.Parse(typeof(DataMatrixEccMode), value.Substring(index + EccModePropertyName.Length + 1));
                }
                if ((index = value.IndexOf(Ecc200SymbolSizePropertyName, StringComparison.CurrentCultureIgnoreCase)) >= 0)
                {
                    _ecc200SymbolSize = (DataMatrixEcc200SymbolSize)Enum.Parse(typeof(DataMatrixEcc200SymbolSize), value.Substring(index + Ecc200SymbolSizePropertyName.Length + 1));
                }
                if ((index = value.IndexOf(Ecc200EncodingModePropertyName, StringComparison.CurrentCultureIgnoreCase)) >= 0)
                {
                    _ecc200EncodingMode = (DataMatrixEcc200EncodingMode)Enum.Parse(typeof(DataMatrixEcc200EncodingMode), value.Substring(index + Ecc200EncodingModePropertyName.Length + 1));
                }
                if ((index = value.IndexOf(Ecc000_140SymbolSizePropertyName, StringComparison.CurrentCultureIgnoreCase)) >= 0)
                {
                    _ecc000_140SymbolSize = (DataMatrixEcc000_140SymbolSize)Enum.Parse(typeof(DataMatrixEcc000_140SymbolSize), value.Substring(index + Ecc000_140SymbolSizePropertyName.Length + 1));
                }
                if ((index = value.IndexOf(StructuredAppendPropertyName, StringComparison.CurrentCultureIgnoreCase)) >= 0)
                {
                    _structuredAppend = Boolean.Parse(value.Substring(index + StructuredAppendPropertyName.Length + 1));
                }
                if ((index = value.IndexOf(StructureNumberPropertyName, StringComparison.CurrentCultureIgnoreCase)) >= 0)
                {
                    // Parsed numbers go straight into the fields, so the setters' 0 to 15 and
                    // not-255 checks do not run. Byte.Parse still throws for anything outside 0 to
                    // 255.
                    _structureNumber = Int32.Parse(value.Substring(index + StructureNumberPropertyName.Length + 1));
                }
                if ((index = value.IndexOf(FileIdentifierPropertyName, StringComparison.CurrentCultureIgnoreCase)) >= 0)
                {
                    _fileIdentifier = Byte.Parse(value.Substring(index + FileIdentifierPropertyName.Length + 1));
                }
                if ((index = value.IndexOf(Option_Encoding, StringComparison.CurrentCultureIgnoreCase)) >= 0)
                {
                    // The code page number is passed to BarCodeUtil.GetEncoding to get the
                    // Encoding.
                    Int32 cp = Int32.Parse(value.Substring(index + Option_Encoding.Length + 1));
                    _encoding = C1.Xaml.BarCode.BarCodeUtil.GetEncoding(cp);
                }
            }
        }

        /// <summary>
        /// whether encoding should be serialized or not
        /// </summary>
        /// <returns></returns>
        protected Boolean ShouldSerializeEncoding()
        {
            return !IsDefaultEncoding(_encoding);
        }

        /// <summary>
        /// reset encoding property
        /// </summary>
        protected void ResetEncoding()
        {
            _encoding = DEFAULT_ENCODING;
        }

        /// <summary>
        /// whether it should be serialized or not
        /// </summary>
        ///<returns>true if should get serialized</returns>
        public Boolean ShouldSerialize()
        {
            // The encoding part here uses ShouldSerializeEncoding, that is the IsDefaultEncoding
            // test, rather than AreEncodingEqual.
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
        /// reset property
        /// </summary>
        public void Reset()
        {
            // Writes the defaults straight into the fields, so unlike the setters this raises no
            // change notification.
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

        #region [object model]

        ///<summary>
        ///String with the representation of these options
        ///</summary>
        public override String ToString()
        {
            // Entries are written as ", Key=Value", with enums and booleans as they print, and the
            // leading two characters are cut off at the end. For example, StructuredAppend on with
            // StructureNumber 3 gives "StructuredAppend=True, StructureNumber=3,
            // EncodingCodePage=n", which Boolean.Parse and Int32.Parse read back.
            StringBuilder sb = new StringBuilder();
            if (EccMode != c_DefEccMode)
            {
                sb.Append(String.Format(", {0}={1}", EccModePropertyName, EccMode));
            }
            if (Ecc200SymbolSize != c_DefEcc200SymbolSize)
            {
                sb.Append(String.Format(", {0}={1}", Ecc200SymbolSizePropertyName, Ecc200SymbolSize));
            }
            if (Ecc200EncodingMode != c_DefEcc200EncodingMode)
            {
                sb.Append(String.Format(", {0}={1}", Ecc200EncodingModePropertyName, Ecc200EncodingMode));
            }
            if (Ecc000_140SymbolSize != c_DefEcc000_140SymbolSize)
            {
                sb.Append(String.Format(", {0}={1}", Ecc000_140SymbolSizePropertyName, Ecc000_140SymbolSize));
            }
            if (StructuredAppend != c_DefStructuredAppend)
            {
                sb.Append(String.Format(", {0}={1}", StructuredAppendPropertyName, StructuredAppend));
            }
            if (StructureNumber != c_DefStructureNumber)
            {
                sb.Append(String.Format(", {0}={1}", StructureNumberPropertyName, StructureNumber));
            }
            if (FileIdentifier != c_DefFileIdentifier)
            {
                sb.Append(String.Format(", {0}={1}", FileIdentifierPropertyName, FileIdentifier));
            }
            // The encoding entry is appended every time, so at least one entry is always present.
            Int32 codePage = C1.Xaml.BarCode.BarCodeUtil.GetCodePage(Encoding.WebName);
            sb.Append(String.Format(", {0}={1}", Option_Encoding, codePage));

			// Drops the ", " in front of the first entry.
			if (sb.Length > 2)
				return sb.ToString().Substring(2);
			return String.Empty;
        }

        #region [obj model 1]

        ///<summary>
        ///ECC mode. Ecc200, otherwise Ecc000-140.
        ///</summary>
        [DefaultValue(c_DefEccMode)]
        public DataMatrixEccMode EccMode
        {
            get { return _eccMode; }
            set
            {
                if (_eccMode == value)
                    return;
                // no check is required
                _eccMode = value;
                NotifyChangeValue();
            }
        }

        ///<summary>
        ///Symbol size for ECC 200
        ///</summary>
        [DefaultValue(c_DefEcc200SymbolSize)]
        public DataMatrixEcc200SymbolSize Ecc200SymbolSize
        {
            get { return _ecc200SymbolSize; }
            set
            {
                if (_ecc200SymbolSize == value)
                    return;
                // no check is required
                _ecc200SymbolSize = value;
                NotifyChangeValue();
            }
        }

        ///<summary>
        ///Encoding mode for ECC200
        ///</summary>
        [DefaultValue(c_DefEcc200EncodingMode)]
        public DataMatrixEcc200EncodingMode Ecc200EncodingMode
        {
            get { return _ecc200EncodingMode; }
            set
            {
                if (_ecc200EncodingMode == value)
                    return;
                // no check is required
                _ecc200EncodingMode = value;
                NotifyChangeValue();
            }
        }
        ///<summary>
        ///Symbol size for ECC 000-140
        ///</summary>
        [DefaultValue(c_DefEcc000_140SymbolSize)]
        public DataMatrixEcc000_140SymbolSize Ecc000_140SymbolSize
        {
            get { return _ecc000_140SymbolSize; }
            set
            {
                if (_ecc000_140SymbolSize == value)
                    return;
                // no check is required
                _ecc000_140SymbolSize = value;
                NotifyChangeValue();
            }
        }
        ///<summary>
        ///True if Structured Append
        ///</summary>
        [DefaultValue(c_DefStructuredAppend)]
        public Boolean StructuredAppend
        {
            get { return _structuredAppend; }
            set
            {
                if (_structuredAppend == value)
                    return;
                // no check is required
                _structuredAppend = value;
                NotifyChangeValue();
            }
        }

        ///<summary>
        ///Structure number
        ///</summary>
        [DefaultValue(c_DefStructureNumber)]
        public Int32 StructureNumber
        {
            get { return _structureNumber; }
            set
            {
                if (_structureNumber == value)
                    return;
                // Structure numbers must be 0 to 15; anything else throws and keeps the old value.
                if ((value < 0) || (value > 15))
                {
                    throw new BarCodeException(BarCodeException.EnumErrorCode.DataMatrixStructureNumber);
                }
                _structureNumber = value;
                NotifyChangeValue();
            }
        }

        ///<summary>
        ///File identifier
        ///</summary>
        [DefaultValue(c_DefFileIdentifier)]
        public Byte FileIdentifier
        {
            get { return _fileIdentifier; }
            set
            {
                if (_fileIdentifier == value)
                    return;
                // Every byte value except 255 is accepted.
                if (value == 255)
                {
                    throw new BarCodeException(BarCodeException.EnumErrorCode.DataMatrixFileIdentifier);
                }
                _fileIdentifier = value;
                NotifyChangeValue();
            }
        }

        internal Encoding Encoding
        {
            get { return _encoding; }
            set
            {
                // The same SetEncoding pattern as the other option classes: a change is notified
                // only when SetEncoding reports one.
                if (SetEncoding(ref _encoding, value))
                    NotifyChangeValue();
            }
        }

        #endregion

        #endregion

        #region [ICloneable interface]

        /// <summary>
        /// Clone this object
        /// </summary>
        /// <returns>Copy of src</returns>
        public override Object Clone()
        {
            DataMatrixOptions newOptions = new DataMatrixOptions();
            newOptions.AssignFrom(this);
            return newOptions;
        }
        /// <summary>
        /// Function to copy option items from src to this
        /// </summary>
        /// <param name="source">source object being copied.</param>
        public override void AssignFrom(BarCodeOptionsBase source)
        {
            // A null source or one of another type is ignored. Otherwise every field, including
            // the shared Encoding reference, is copied without setter checks, followed by one
            // change notification.
            DataMatrixOptions src = source as DataMatrixOptions;
            if (src == null)
                return;

            // always set the new value
            this._ecc000_140SymbolSize = src._ecc000_140SymbolSize;
            this._ecc200EncodingMode = src._ecc200EncodingMode;
            this._ecc200SymbolSize = src._ecc200SymbolSize;
            this._eccMode = src._eccMode;
            this._encoding = src._encoding;
            this._fileIdentifier = src._fileIdentifier;
            this._structureNumber = src._structureNumber;
            this._structuredAppend = src._structuredAppend;

            // notify change from this level
            NotifyChangeValue();

        }
        #endregion

        #region [internal]
        internal override void UpdateBarEngine(BarEngine engine)
        {
            if (engine == null)
                return;
            // Copies every option, the encoding included, onto the engine's Data Matrix settings;
            // unlike the PDF417 and QR engine properties, these take the enum types without a
            // cast.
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
    }
}
