/*
 * Holds per-symbology settings for a barcode engine: Code25intlvOptions, PDF417, QR and Micro QR,
 * MaxiCode, and stacked expanded RSS. Each class derives from BarCodeOptionsBase, keeps its values
 * in private fields set to defaults by the constructor, and calls NotifyChangeValue from its
 * property setters and from AssignFrom. Clone builds a new instance and copies this one's values
 * into it. AssignFrom copies only when the source casts to the same class and otherwise does
 * nothing. UpdateBarEngine pushes the current values onto a BarEngine, or does nothing for null,
 * and several classes also write non-default values as comma-separated key=value text in ToString.
 */
using C1.BarCode;
using C1.Xaml.BarCode;
using System;
using System.ComponentModel;
using Windows.UI;
using System.Text;

#region ** Rss i2of5common
namespace C1.BarCode
{
    /// <summary>
    /// Options with three values: a bear-bar flag, a stroke thickness and a stroke color. Unlike
    /// the other option classes here, it has no string constructor and no ToString override.
    /// </summary>
    public class Code25intlvOptions : BarCodeOptionsBase
    {
        private const bool c_DefBearBar = false;
        private const int c_DefLineStrokeThickness = 1;

        private bool m_bearBar;
        private int m_lineStrokeThickness;
        private Windows.UI.Color m_lineStroke;
        /// <summary>
        /// Static readonly rather than const, because a Color struct can't be a compile-time
        /// constant; ShouldSerialize, Reset and the constructor all compare to or assign this
        /// value.
        /// </summary>
        private static readonly Windows.UI.Color c_DefLineStroke = Colors.Black;

        // Methods
        public Code25intlvOptions()
        {
            m_lineStrokeThickness = 1;
            m_bearBar = false;
            m_lineStroke = c_DefLineStroke;
        }

        /// <summary>
        /// Follows the ShouldSerializeX/ResetX naming pattern that component-model designers find
        /// by reflection; true only when the stroke color differs from black.
        /// </summary>
        protected bool ShouldSerializeLineStroke()
        {
            return (m_lineStroke != c_DefLineStroke);
        }

        protected void ResetLineStroke()
        {
            m_lineStroke = c_DefLineStroke;
        }

        /// <summary>
        /// Returns false only when all three values equal their defaults (false, 1, black), so any
        /// single change makes the whole object worth serializing.
        /// </summary>
        public bool ShouldSerialize()
        {
            if ((m_bearBar == false) && (m_lineStrokeThickness == 1) && (m_lineStroke == c_DefLineStroke))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Restores the defaults but doesn't call NotifyChangeValue, unlike the setters and
        /// AssignFrom.
        /// </summary>
        public void Reset()
        {
            m_bearBar = false;
            m_lineStrokeThickness = 1;
            m_lineStroke = c_DefLineStroke;
        }

        [DefaultValue(false)]
        public bool BearBar
        {
            get { return m_bearBar; }
            // Notifies on every assignment, even when the value is the same.
            set
            {
                m_bearBar = value;
                NotifyChangeValue();
            }
        }

        [DefaultValue(1)]
        public int LineStrokeThickness
        {
            get { return m_lineStrokeThickness; }
            // No range check is applied, so zero or negative thicknesses are stored and passed to
            // the engine as given.
            set
            {
                m_lineStrokeThickness = value;
                NotifyChangeValue();
            }
        }

        public Windows.UI.Color LineStroke
        {
            get { return m_lineStroke; }
            set
            {
                m_lineStroke = value;
                NotifyChangeValue();
            }
        }

        public override object Clone()
        {
            Code25intlvOptions options1 = new Code25intlvOptions();
            options1.AssignFrom(this);
            return options1;
        }

        /// <summary>
        /// A source of another options type is ignored silently; otherwise all three fields are
        /// copied and one notification follows.
        /// </summary>
        public override void AssignFrom(BarCodeOptionsBase source)
        {
            Code25intlvOptions options1 = source as Code25intlvOptions;
            if (options1 == null)
            {
                return;
            }
            m_bearBar = options1.m_bearBar;
            m_lineStrokeThickness = options1.m_lineStrokeThickness;
            m_lineStroke = options1.m_lineStroke;
            NotifyChangeValue();
        }

        /// <summary>
        /// Copies the three values onto the engine's Code25Intlv fields through the public getters.
        /// </summary>
        internal override void UpdateBarEngine(BarEngine engine)
        {
            if (engine == null)
            {
                return;
            }
            engine.Code25IntlvBearBar = BearBar;
            engine.Code25IntlvLineStrokeThickness = LineStrokeThickness;
            engine.Code25IntlvLineStroke = LineStroke;
        }
    }
}
#endregion ** Rss i2of5common

#region ** Pdf417
namespace C1.BarCode
{
    /// <summary>
    /// PDF417 settings: column and row counts, error level, a Normal/Simple type and a text
    /// encoding. They can be built from text such as "Col=5,Row=10,Err=2,Simple".
    /// </summary>
    public class PDF417Options : BarCodeOptionsBase
    {
        // Fields
        private const int c_DefColumn = -1;
        /// <summary>
        /// -1 is the default for column, row and error level; ToString omits it, and each setter
        /// accepts it beside its allowed range.
        /// </summary>
        private const int c_DefRow = -1;
        private const int c_DefErrorLevel = -1;
        private const PDF417Type c_DefType = PDF417Type.Normal;
        private int m_ErrorLevel;
        private int m_Col;
        private int m_Row;
        private PDF417Type m_Type;
        private Encoding m_Encoding;

        // Methods
        public PDF417Options()
        {
            m_Col = -1;
            m_Row = -1;
            m_ErrorLevel = -1;
            m_Type = PDF417Type.Normal;
            m_Encoding = DEFAULT_ENCODING;
        }

        /// <summary>
        /// Parses comma-separated tokens, matching keys without regard to case; unknown tokens are
        /// skipped and tokens aren't trimmed, so " Row=3" (with a leading space) matches nothing.
        /// Values go straight into fields, bypassing the setters' range checks, and int.Parse
        /// throws on non-numeric text.
        /// </summary>
        public PDF417Options(string str)
            : this()
        {
            m_Encoding = DEFAULT_ENCODING;
            if (!string.IsNullOrEmpty(str))
            {
                string[] strArray = str.Split(new char[] { ',' });
                for (int i = 0; i < strArray.Length; i++)
                {
                    string input = strArray[i];
                    // Tokens shorter than five characters are ignored, which also keeps the
                    // Substring calls below in range.
                    if (input.Length >= 5)
                    {
                        string str2 = input.Substring(0, 3).ToLower(System.Globalization.CultureInfo.CurrentCulture);
                        if (str2 == "col")
                        {
                            // Skips the three-letter key and the separator after it: "Col=12"
                            // gives Substring(4) = "12", so m_Col becomes 12.
                            m_Col = int.Parse(input.Substring(4), System.Globalization.CultureInfo.CurrentCulture);
                        }
                        else if (str2 == "row")
                        {
                            m_Row = int.Parse(input.Substring(4), System.Globalization.CultureInfo.CurrentCulture);
                        }
                        else if (str2 == "err")
                        {
                            m_ErrorLevel = int.Parse(input.Substring(4), System.Globalization.CultureInfo.CurrentCulture);
                        }
                        else if (input.ToLower(System.Globalization.CultureInfo.CurrentCulture) == "simple")
                        {
                            m_Type = PDF417Type.Simple;
                        }
                        else if ((input.Length > 17) && (input.Substring(0, 17).ToLower(System.Globalization.CultureInfo.CurrentCulture) == "encodingcodepage="))
                        {
                            var cp = int.Parse(input.Substring(17), System.Globalization.CultureInfo.CurrentCulture);
                            m_Encoding = BarCodeUtil.GetEncoding(cp);
                        }
                    }
                }
            }
        }

        public bool ShouldSerialize()
        {
            // True if any value differs from its default; the encoding is compared with
            // AreEncodingEqual rather than by reference.
            return ((((((m_Col != -1) || (m_Row != -1)) || (m_ErrorLevel != -1)) || (m_Type != PDF417Type.Normal)) || !AreEncodingEqual(m_Encoding, DEFAULT_ENCODING)));
        }

        public void Reset()
        {
            m_Col = -1;
            m_Row = -1;
            m_ErrorLevel = -1;
            m_Type = PDF417Type.Normal;
            m_Encoding = DEFAULT_ENCODING;
        }

        protected bool ShouldSerializeEncoding()
        {
            return !IsDefaultEncoding(m_Encoding);
        }

        protected void ResetEncoding()
        {
            m_Encoding = DEFAULT_ENCODING;
        }

        /// <summary>
        /// Builds text that the string constructor can read back. For example, column 5 and type
        /// Simple give ",Col=5,Simple,EncodingCodePage=N", and the leading comma is then cut off.
        /// </summary>
        public override string ToString()
        {
            string str = "";
            if (m_Col != -1)
            {
                str = str + ",Col=" + m_Col.ToString();
            }
            if (m_Row != -1)
            {
                str = str + ",Row=" + m_Row.ToString();
            }
            if (m_ErrorLevel != -1)
            {
                str = str + ",Err=" + m_ErrorLevel.ToString();
            }
            if (m_Type != PDF417Type.Normal)
            {
                str = str + ",Simple";
            }
            // The code page number comes from the encoding's WebName through
            // BarCodeUtil.GetCodePage, and it is written whether or not the encoding is the
            // default.
            int codePage = BarCodeUtil.GetCodePage(m_Encoding.WebName);
            str = str + ",EncodingCodePage=" + codePage.ToString();
            if (str.Length == 0)
            {
                return string.Empty;
            }
            // Every added part begins with a comma, so dropping the first character removes only
            // the separator before the first entry.
            return str.Substring(1);
        }

        // Properties
        [DefaultValue(-1)]
        public int ErrorLevel
        {
            get
            {
                return m_ErrorLevel;
            }
            set
            {
                // The range check runs only when the value changes, so assigning the current value
                // never throws.
                if (m_ErrorLevel != value)
                {
                    // Allowed values are -1 through 8; anything else throws a BarCodeException
                    // with the PDF417ErrorLevel code.
                    if ((value < -1) || (value > 8))
                    {
                        throw new C1.BarCode.BarCodeException(BarCodeException.EnumErrorCode.PDF417ErrorLevel);
                    }
                    m_ErrorLevel = value;
                    NotifyChangeValue();
                }
            }
        }

        [DefaultValue(-1)]
        public int Column
        {
            get
            {
                return m_Col;
            }
            set
            {
                if (m_Col != value)
                {
                    // Allowed values are -1 or 1 through 30. For example, 0 or 31 throws with the
                    // PDF417Col code.
                    if ((value != -1) && ((value < 1) || (value > 30)))
                    {
                        throw new C1.BarCode.BarCodeException(BarCodeException.EnumErrorCode.PDF417Col);
                    }
                    m_Col = value;
                    NotifyChangeValue();
                }
            }
        }

        [DefaultValue(-1)]
        public int Row
        {
            get
            {
                return m_Row;
            }
            set
            {
                if (m_Row != value)
                {
                    // Allowed values are -1 or 3 through 90, so rows 1 and 2 are rejected even
                    // though they are positive.
                    if ((value != -1) && ((value < 3) || (value > 90)))
                    {
                        throw new C1.BarCode.BarCodeException(BarCodeException.EnumErrorCode.PDF417Row);
                    }
                    m_Row = value;
                    NotifyChangeValue();
                }
            }
        }

        [DefaultValue(PDF417Type.Normal)]
        public PDF417Type Type
        {
            get
            {
                return this.m_Type;
            }
            set
            {
                if (m_Type != value)
                {
                    m_Type = value;
                    NotifyChangeValue();
                }
            }
        }

        /// <summary>
        /// SetEncoding decides whether the stored encoding changes; notification happens only when
        /// it reports true.
        /// </summary>
        internal Encoding Encoding
        {
            get { return m_Encoding; }
            set
            {
                if (SetEncoding(ref m_Encoding, value))
                {
                    NotifyChangeValue();
                }
            }
        }

        public override object Clone()
        {
            PDF417Options options1 = new PDF417Options();
            options1.AssignFrom(this);
            return options1;
        }

        /// <summary>
        /// Copies fields directly, so no setter validation runs, and the copy refers to the same
        /// Encoding object as the source.
        /// </summary>
        public override void AssignFrom(BarCodeOptionsBase source)
        {
            PDF417Options options1 = source as PDF417Options;
            if (options1 == null)
            {
                return;
            }
            m_Col = options1.m_Col;
            m_ErrorLevel = options1.m_ErrorLevel;
            m_Row = options1.m_Row;
            m_Encoding = options1.m_Encoding;
            m_Type = options1.m_Type;
            NotifyChangeValue();
        }

        /// <summary>
        /// Type is sent as its integer enum value. Column, row and error level are sent as stored,
        /// including -1.
        /// </summary>
        internal override void UpdateBarEngine(BarEngine engine)
        {
            if (engine == null)
            {
                return;
            }
            engine.PDF417Col = Column;
            engine.PDF417Row = Row;
            engine.PDF417Type = (int)Type;
            engine.PDF417ErrorLevel = ErrorLevel;
        }
    }
}
#endregion ** Pdf417

#region ** QRCode
namespace C1.BarCode
{
    /// <summary>
    /// QR code settings: model, error level, version, mask pattern, connection (with its number)
    /// and text encoding. The setters for Model, Version, Connection and ConnectionNumber adjust or
    /// guard one another.
    /// </summary>
    public class QRCodeOptions : BarCodeOptionsBase
    {
        // Fields
        private const QRCodeModel c_DefModel = QRCodeModel.Model2;
        private const QRCodeErrorLevel c_DefErrorLevel = QRCodeErrorLevel.Low;
        private const int c_DefVersion = -1;
        private const QRCodeMask c_DefMask = QRCodeMask.Auto;
        private const bool c_DefConnection = false;
        private const int c_DefConnectionNumber = 0;
        private QRCodeErrorLevel m_ErrorLevel;
        private QRCodeModel m_Model;
        private int m_Version;
        private QRCodeMask m_Mask;
        private bool m_Connection;
        private int m_ConnectionNo;
        private Encoding m_Encoding;

        // Methods
        public QRCodeOptions()
        {
            m_Model = QRCodeModel.Model2;
            m_ErrorLevel = QRCodeErrorLevel.Low;
            m_Version = -1;
            m_Mask = QRCodeMask.Auto;
            m_Connection = false;
            m_ConnectionNo = 0;
            m_Encoding = DEFAULT_ENCODING;
        }

        /// <summary>
        /// True when any of the seven values differs from its constructor default.
        /// </summary>
        public bool ShouldSerialize()
        {
            return (((((((m_Model != QRCodeModel.Model2) || (m_ErrorLevel != QRCodeErrorLevel.Low)) || (m_Version != -1)) || (m_Mask != QRCodeMask.Auto)) || m_Connection) || (m_ConnectionNo != 0)) || !AreEncodingEqual(m_Encoding, DEFAULT_ENCODING));
        }

        public void Reset()
        {
            m_Model = QRCodeModel.Model2;
            m_ErrorLevel = QRCodeErrorLevel.Low;
            m_Version = -1;
            m_Mask = QRCodeMask.Auto;
            m_Connection = false;
            m_ConnectionNo = 0;
            m_Encoding = DEFAULT_ENCODING;
        }

        protected bool ShouldSerializeEncoding()
        {
            return !IsDefaultEncoding(m_Encoding);
        }

        protected void ResetEncoding()
        {
            m_Encoding = DEFAULT_ENCODING;
        }

        /// <summary>
        /// Model is written as its integer value, while error level and mask use their enum names,
        /// and the mask has no key. For example, version 7 with connection number 3 gives
        /// "Ver=7,Con=3,EncodingCodePage=N".
        /// </summary>
        public override string ToString()
        {
            string str = "";
            if (m_Model != QRCodeModel.Model2)
            {
                str = str + ",Model=" + ((int)m_Model).ToString();
            }
            if (m_ErrorLevel != QRCodeErrorLevel.Low)
            {
                str = str + ",Err=" + m_ErrorLevel.ToString();
            }
            if (m_Version != -1)
            {
                str = str + ",Ver=" + m_Version.ToString();
            }
            if (m_Mask != QRCodeMask.Auto)
            {
                str = str + "," + m_Mask.ToString();
            }
            if (m_Connection)
            {
                // The connection number is written only while Connection is on.
                str = str + ",Con=" + m_ConnectionNo.ToString();
            }

            int codePage = BarCodeUtil.GetCodePage(m_Encoding.WebName);
            str = str + ",EncodingCodePage=" + codePage.ToString();

            if (str.Length == 0)
            {
                return string.Empty;
            }
            return str.Substring(1);
        }

        // Properties
        [DefaultValue(QRCodeErrorLevel.Low)]
        public QRCodeErrorLevel ErrorLevel
        {
            get
            {
                return m_ErrorLevel;
            }
            set
            {
                if (m_ErrorLevel != value)
                {
                    m_ErrorLevel = value;
                    NotifyChangeValue();
                }
            }
        }

        [DefaultValue(QRCodeModel.Model2)]
        public QRCodeModel Model
        {
            get
            {
                return m_Model;
            }
            set
            {
                if (m_Model != value)
                {
                    // Moving to Model1 clamps a larger version down to 14, because Model1 allows
                    // only 1 through 14. For example, version 20 becomes 14 with no exception.
                    if ((this.m_Version > 14) && value == QRCodeModel.Model1)
                    {
                        m_Version = 14;
                    }
                    m_Model = value;
                    NotifyChangeValue();
                }
            }
        }

        [DefaultValue(-1)]
        public int Version
        {
            get
            {
                return m_Version;
            }
            set
            {
                if (m_Version != value)
                {
                    // A version other than -1 must be 1 to 14 under Model1 or 1 to 40 under
                    // Model2, or a BarCodeException is thrown.
                    if (value != -1)
                    {
                        if (m_Model == QRCodeModel.Model1)
                        {
                            if ((value < 1) || (value > 14))
                            {
                                throw new C1.BarCode.BarCodeException(BarCodeException.EnumErrorCode.QRCodeModel1Version);
                            }
                        }
                        if ((m_Model == QRCodeModel.Model2) && ((value < 1) || (value > 40)))
                        {
                            throw new C1.BarCode.BarCodeException(BarCodeException.EnumErrorCode.QRCodeModel2Version);
                        }
                    }
                    else if (m_Connection)
                    {
                        // While Connection is on, resetting the version to -1 is ignored silently
                        // and the old version stays.
                        return;
                    }
                    m_Version = value;
                    NotifyChangeValue();
                }
            }
        }

        [DefaultValue(QRCodeMask.Auto)]
        public QRCodeMask Mask
        {
            get
            {
                return m_Mask;
            }
            set
            {
                if (m_Mask != value)
                {
                    m_Mask = value;
                    NotifyChangeValue();
                }
            }
        }

        [DefaultValue(false)]
        public bool Connection
        {
            get
            {
                return m_Connection;
            }
            set
            {
                if (m_Connection != value)
                {
                    m_Connection = value;
                    // Turning Connection on with no version set picks version 1, so that connected
                    // symbols always carry a fixed version.
                    if (m_Connection && (m_Version == -1))
                    {
                        m_Version = 1;
                    }
                    NotifyChangeValue();
                }
            }
        }

        [DefaultValue(0)]
        public int ConnectionNumber
        {
            get
            {
                return m_ConnectionNo;
            }
            set
            {
                // While connected, values 0 to 15 are accepted and an unchanged value returns
                // without notifying.
                if (m_Connection)
                {
                    if (m_ConnectionNo != value)
                    {
                        if ((value < 0) || (value > 15))
                        {
                            throw new C1.BarCode.BarCodeException(BarCodeException.EnumErrorCode.QRCodeConnectionNo);
                        }
                        m_ConnectionNo = value;
                    }
                    else
                    {
                        return;
                    }
                }
                else
                {
                    // While not connected, any assignment forces the number back to 0 and notifies
                    // only if it wasn't 0 already.
                    if (m_ConnectionNo == 0)
                    {
                        return;
                    }
                    m_ConnectionNo = 0;
                }
                NotifyChangeValue();
            }
        }

        public Encoding Encoding
        {
            get { return m_Encoding; }
            set
            {
                if (SetEncoding(ref m_Encoding, value))
                {
                    NotifyChangeValue();
                }
            }
        }

        public override object Clone()
        {
            QRCodeOptions options1 = new QRCodeOptions();
            options1.AssignFrom(this);
            return options1;
        }

        /// <summary>
        /// Copies all seven fields directly, so the cross-field rules in the Model, Version,
        /// Connection and ConnectionNumber setters aren't applied to the copied state.
        /// </summary>
        public override void AssignFrom(BarCodeOptionsBase source)
        {
            QRCodeOptions options1 = source as QRCodeOptions;
            if (options1 == null)
            {
                return;
            }
            m_Connection = options1.m_Connection;
            m_ConnectionNo = options1.m_ConnectionNo;
            m_Encoding = options1.m_Encoding;
            m_ErrorLevel = options1.m_ErrorLevel;
            m_Mask = options1.m_Mask;
            m_Model = options1.m_Model;
            m_Version = options1.m_Version;
            NotifyChangeValue();
        }

        /// <summary>
        /// Enum values are sent as integers, and the Encoding object is passed as is.
        /// </summary>
        internal override void UpdateBarEngine(BarEngine engine)
        {
            if (engine == null)
            {
                return;
            }
            engine.QRErrorLevel = (int)ErrorLevel;
            engine.QRCodeModel = (int)Model;
            engine.QRVersion = Version;
            engine.QRCodeMask = (int)Mask;
            engine.QRConnection = Connection;
            engine.QRConnectionNo = ConnectionNumber;
            engine.QRCodeEncoding = Encoding;
        }
    }

    /// <summary>
    /// Micro QR settings: error level, version, mask and encoding. Equality and hashing are based
    /// on the ToString text.
    /// </summary>
    public class MicroQRCodeOptions : BarCodeOptionsBase
    {
        // Fields
        private MicroQRCodeErrorLevel m_ErrorLevel;
        private MicroQRVersion m_Version;
        private MicroQRCodeMask m_Mask;
        private Encoding m_Encoding;

        // Methods
        public MicroQRCodeOptions()
        {
            m_ErrorLevel = MicroQRCodeErrorLevel.L;
            m_Version = MicroQRVersion.Auto;
            m_Mask = MicroQRCodeMask.Auto;
            m_Encoding = DEFAULT_ENCODING;
        }

        /// <summary>
        /// Calls the default constructor and nothing else, so the str argument has no effect on the
        /// result.
        /// </summary>
        public MicroQRCodeOptions(string str)
            : this()
        {
        }

        /// <summary>
        /// Two instances are equal when their ToString text matches; any object whose ToString
        /// gives the same text also compares equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            return (obj != null && obj.ToString() == ToString());
        }

        /// <summary>
        /// Hashes the same text that Equals compares, so equal objects always get equal hash codes.
        /// </summary>
        public override int GetHashCode()
        {
            return ToString().GetHashCode();
        }

        public override string ToString()
        {
            string str = "";

            if (m_ErrorLevel != MicroQRCodeErrorLevel.L)
            {
                str = str + ",Err=" + m_ErrorLevel.ToString();
            }
            if (m_Version != MicroQRVersion.Auto)
            {
                str = str + ",Ver=" + m_Version.ToString();
            }
            if (m_Mask != MicroQRCodeMask.Auto)
            {
                str = str + "," + m_Mask.ToString();
            }

            // Uses Encoding.CodePage directly, unlike the PDF417 and QR classes, which go through
            // BarCodeUtil.GetCodePage on the WebName.
            str = str + ",EncodingCodePage=" + m_Encoding.CodePage.ToString();

            if (str.Length == 0)
            {
                return string.Empty;
            }
            return str.Substring(1);
        }

        // Properties
        [DefaultValue(MicroQRCodeErrorLevel.L)]
        public MicroQRCodeErrorLevel ErrorLevel
        {
            get
            {
                return m_ErrorLevel;
            }
            set
            {
                if (m_ErrorLevel != value)
                {
                    m_ErrorLevel = value;
                    NotifyChangeValue();
                }
            }
        }

        [DefaultValue(MicroQRVersion.Auto)]
        public MicroQRVersion Version
        {
            get
            {
                return m_Version;
            }
            set
            {
                if (m_Version != value)
                {
                    m_Version = value;
                    NotifyChangeValue();
                }
            }
        }

        [DefaultValue(MicroQRCodeMask.Auto)]
        public MicroQRCodeMask Mask
        {
            get
            {
                return m_Mask;
            }
            set
            {
                if (m_Mask != value)
                {
                    m_Mask = value;
                    NotifyChangeValue();
                }
            }
        }

        /// <summary>
        /// Exposes the encoding as a code page number; the setter replaces the Encoding only when
        /// the number differs.
        /// </summary>
        public int EncodingCodePage
        {
            get
            {
                return m_Encoding.CodePage;
            }
            set
            {
                if (m_Encoding.CodePage != value)
                {
                    // Encoding.GetEncoding throws for a code page the platform doesn't support,
                    // and the old encoding then stays in place.
                    m_Encoding = Encoding.GetEncoding(value);
                    NotifyChangeValue();
                }
            }
        }

        /// <summary>
        /// Sets the new instance through its setters, so each value that differs from the defaults
        /// triggers its own NotifyChangeValue on the clone.
        /// </summary>
        public override object Clone()
        {
            MicroQRCodeOptions options = this;
            return new MicroQRCodeOptions
            {
                ErrorLevel = options.ErrorLevel,
                Mask = options.Mask,
                Version = options.Version,
                EncodingCodePage = options.EncodingCodePage
            };
        }

        public override void AssignFrom(BarCodeOptionsBase source)
        {
            // The encoding is copied as a reference, and the other three values are copied as enum
            // values.
            MicroQRCodeOptions options = source as MicroQRCodeOptions;
            if (options != null)
            {
                m_Encoding = options.m_Encoding;
                m_ErrorLevel = options.ErrorLevel;
                m_Mask = options.m_Mask;
                m_Version = options.Version;
                NotifyChangeValue();
            }
        }

        /// <summary>
        /// Mask, error level and version go to the engine as enums, and the encoding goes as its
        /// code page number.
        /// </summary>
        internal override void UpdateBarEngine(BarEngine engine)
        {
            if (engine != null)
            {
                engine.MicroQRMask = Mask;
                engine.MicroQREncoding = EncodingCodePage;
                engine.MicroQRErrorLevel = ErrorLevel;
                engine.MicroQRVersion = Version;
            }
        }
    }
}
#endregion ** QRCode

#region ** MaxiCode
namespace C1.BarCode
{
    /// <summary>
    /// MaxiCode settings holding a single mode, with Mode4 as the default; text form is
    /// "Mode=&lt;name&gt;".
    /// </summary>
    public class MaxiCodeOptions : BarCodeOptionsBase
    {
        // Fields
        private MaxiCodeMode _mode;

        // Methods
        public MaxiCodeOptions()
        {
            _mode = MaxiCodeMode.Mode4;
        }

        public MaxiCodeOptions(string str)
            : this()
        {
            // The "Mode=" prefix is matched without regard to case, but Enum.Parse here is
            // case-sensitive and throws ArgumentException for an unknown name. A numeric string
            // after the prefix is also accepted by Enum.Parse.
            if (!string.IsNullOrEmpty(str) && str.Length > 5 && str.StartsWith("Mode=", System.StringComparison.OrdinalIgnoreCase))
            {
                _mode = (MaxiCodeMode)System.Enum.Parse(typeof(MaxiCodeMode), str.Substring(5));
            }
        }

        /// <summary>
        /// Compares ToString text, so any object whose ToString returns an empty string equals a
        /// default instance.
        /// </summary>
        public override bool Equals(object obj)
        {
            return (obj != null && obj.ToString() == ToString());
        }

        public override int GetHashCode()
        {
            return ToString().GetHashCode();
        }

        /// <summary>
        /// The default mode gives an empty string, so a default instance and the string constructor
        /// given null or "" describe the same state.
        /// </summary>
        public override string ToString()
        {
            if (Mode != MaxiCodeMode.Mode4)
            {
                return "Mode=" + Mode.ToString();
            }
            else
            {
                return string.Empty;
            }
        }

        // Properties
        [DefaultValue(MaxiCodeMode.Mode4)]
        public MaxiCodeMode Mode
        {
            get
            {
                return _mode;
            }
            set
            {
                if (_mode != value)
                {
                    _mode = value;
                    NotifyChangeValue();
                }
            }
        }

        public override object Clone()
        {
            MaxiCodeOptions options1 = this;
            return new MaxiCodeOptions
            {
                Mode = options1.Mode
            };
        }

        /// <summary>
        /// The Mode setter already notifies on a change; the extra call here notifies again,
        /// including when the mode is unchanged.
        /// </summary>
        public override void AssignFrom(BarCodeOptionsBase source)
        {
            MaxiCodeOptions options1 = source as MaxiCodeOptions;
            if (options1 != null)
            {
                this.Mode = options1.Mode;
                NotifyChangeValue();
            }
        }

        internal override void UpdateBarEngine(BarEngine engine)
        {
            if (engine != null)
            {
                engine.MaxiCodeMode = Mode;
            }
        }
    }
}
#endregion ** MaxiCode

#region ** RSSExpanded
namespace C1.BarCode
{
    /// <summary>
    /// Settings for the stacked expanded RSS symbol, holding only a row count (default 2) and read
    /// from or written as "RowCount=n".
    /// </summary>
    public class RssExpandedStackedOptions : BarCodeOptionsBase
    {
        // Fields
        private const int c_DefRowCount = 2;
        private int m_RowCount;

        // Methods
        public RssExpandedStackedOptions()
        {
            m_RowCount = 2;
        }

        /// <summary>
        /// Unlike the PDF417 parser, this one assigns through the RowCount property, so an
        /// out-of-range value throws a BarCodeException and int.Parse throws on non-numeric text.
        /// </summary>
        public RssExpandedStackedOptions(string str)
            : this()
        {
            if (!string.IsNullOrEmpty(str))
            {
                string[] strArray = str.Split(new char[] { ',' });
                for (int i = 0; i < strArray.Length; i++)
                {
                    string input = strArray[i];
                    // The prefix "rowcount=" is nine characters, and the length test requires at
                    // least one digit after it. Any other token is skipped.
                    if ((input.Length > 9) && (input.Substring(0, 9).ToLower() == "rowcount="))
                    {
                        RowCount = int.Parse(input.Substring(9));
                    }
                }
            }
        }

        public bool ShouldSerialize()
        {
            return (m_RowCount != 2);
        }

        public void Reset()
        {
            m_RowCount = 2;
        }

        /// <summary>
        /// Returns an empty string for the default of 2, matching ShouldSerialize, so "RowCount=3"
        /// round-trips through the string constructor.
        /// </summary>
        public override string ToString()
        {
            if (RowCount != 2)
            {
                return "RowCount=" + RowCount.ToString();
            }
            return "";
        }

        // Properties
        [DefaultValue(2)]
        public int RowCount
        {
            get
            {
                return m_RowCount;
            }
            set
            {
                if (m_RowCount != value)
                {
                    // Allowed row counts are 1 through 11, and the check runs only when the value
                    // changes.
                    if ((value < 1) || (value > 11))
                    {
                        throw new C1.BarCode.BarCodeException(BarCodeException.EnumErrorCode.RSSExpandedStackedCount);
                    }
                    m_RowCount = value;
                    NotifyChangeValue();
                }
            }
        }

        public override object Clone()
        {
            RssExpandedStackedOptions options1 = new RssExpandedStackedOptions();
            options1.AssignFrom(this);
            return options1;
        }

        /// <summary>
        /// Copies the field directly, without the setter's range check, and then notifies once.
        /// </summary>
        public override void AssignFrom(BarCodeOptionsBase source)
        {
            RssExpandedStackedOptions options1 = source as RssExpandedStackedOptions;
            if (options1 == null)
            {
                return;
            }
            m_RowCount = options1.m_RowCount;
            NotifyChangeValue();
        }

        internal override void UpdateBarEngine(BarEngine engine)
        {
            if (engine == null)
            {
                return;
            }
            engine.RSSRowCount = RowCount;
        }
    }
}
#endregion ** RSSExpanded
