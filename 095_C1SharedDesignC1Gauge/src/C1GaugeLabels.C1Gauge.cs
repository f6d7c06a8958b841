/*
 * Holds the settings of a set of gauge scale labels and moves them to and from XML. LoadAttributes
 * and SaveAttributes handle the full settings. LoadViewAttributes and SaveViewAttributes handle
 * the same set minus ValueFactor and ValueOffset. The two loaders replace every attribute they
 * read, and use the default when an attribute is absent. The two savers write an attribute only
 * under the matching condition, so a save followed by a load restores the same state. Each
 * property setter ignores a value equal to the current one, and some invalid inputs, and otherwise
 * stores it and calls Redraw.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Xml;

namespace C1.Shared.Design.C1Gauge
{
    internal partial class C1GaugeLabels : C1GaugeScaleDecorator
    {
        #region tors
        public C1GaugeLabels()
        {
        }
        #endregion

        #region fields
        private double _valueFactor = 1.0;
        private double _valueOffset;
        /// <summary>
        /// NaN means no explicit size: rendering then draws with the chosen Font at its own size
        /// instead of building a scaled pixel font.
        /// </summary>
        private double _fontSize = double.NaN;
        /// <summary>
        /// When this is set and differs from the effective font size, rendering fades the size from
        /// the first size toward this one across the labels' location range.
        /// </summary>
        private double _fontSize2 = double.NaN;
        private double _textAngle;
        private C1GaugeAlignment _orthogonalAlignment = C1GaugeAlignment.Center;
        private double _orthogonalOffset;
        /// <summary>
        /// A non-empty name makes rendering take color, font and size from a shared font looked up
        /// by this name, instead of from Color, Font and FontSize.
        /// </summary>
        private string _commonFontName = string.Empty;
        /// <summary>
        /// Color.Empty means no explicit color: when there are no value colors, rendering falls
        /// back to the container's ForeColor.
        /// </summary>
        private Color _color = Color.Empty;
        /// <summary>
        /// Null means rendering uses the container's font.
        /// </summary>
        private Font _font;
        /// <summary>
        /// Empty means rendering formats numbers with GaugeConst.Label_DefaultFormat.
        /// </summary>
        private string _format = string.Empty;
        private bool _isRotated;
        private bool _allowFlip;
        #endregion

        #region overrides
        /// <summary>
        /// Element name used for this decorator when it is written to or read from XML.
        /// </summary>
        internal override string GetXmlNodeName()
        {
            return "labels";
        }
        /// <summary>
        /// Reads every label setting after the base attributes, so any attribute missing from the
        /// node resets its property to the default rather than keeping the old value.
        /// </summary>
        internal override void LoadAttributes(XmlNode node)
        {
            base.LoadAttributes(node);
            ValueFactor = XmlUtil.Read(node, "valueFactor", 1.0);
            ValueOffset = XmlUtil.Read(node, "valueOffset", 0.0);
            CommonFontName = XmlUtil.Read(node, "commonFontName", string.Empty);
            // A missing or empty color attribute clears the color back to Color.Empty through
            // ResetColor.
            string sColor = XmlUtil.Read(node, "color", string.Empty);
            if (sColor.Length > 0)
            {
                Color = GaugeUtil.ParseColor(sColor);
            }
            else
            {
                ResetColor();
            }
            // The same local string is reused for the font and alignment attributes. The font
            // string is converted with the invariant culture, matching SaveAttributes, so the text
            // reads back the same under any current culture.
            sColor = XmlUtil.Read(node, "font", string.Empty);
            if (sColor.Length > 0)
            {
                TypeConverter converter = TypeDescriptor.GetConverter(typeof(Font));
                Font = (Font)converter.ConvertFromString(null, CultureInfo.InvariantCulture, sColor);
            }
            else
            {
                Font = null;
            }
            // NaN is the default for both sizes, so an absent fontSize or fontSize2 restores "no
            // explicit size".
            FontSize = XmlUtil.Read(node, "fontSize", double.NaN);
            FontSize2 = XmlUtil.Read(node, "fontSize2", double.NaN);
            Format = XmlUtil.Read(node, "format", string.Empty);
            TextAngle = XmlUtil.Read(node, "textAngle", 0.0);
            sColor = XmlUtil.Read(node, "orthogonalAlignment", string.Empty);
            if (sColor.Length > 0)
            {
                // Enum.Parse is case-sensitive here and throws on a name that is not a
                // C1GaugeAlignment member. A missing attribute falls back to Center.
                OrthogonalAlignment = (C1GaugeAlignment)Enum.Parse(typeof(C1GaugeAlignment), sColor);
            }
            else
            {
                OrthogonalAlignment = C1GaugeAlignment.Center;
            }
            OrthogonalOffset = XmlUtil.Read(node, "orthogonalOffset", 0.0);
            IsRotated = XmlUtil.Read(node, "isRotated", false);
            AllowFlip = XmlUtil.Read(node, "allowFlip", false);
        }
        /// <summary>
        /// Writes the label settings after the base attributes, passing each value together with
        /// its default to XmlUtil.Write. The other attributes are written only under explicit
        /// conditions that mirror the defaults LoadAttributes applies.
        /// </summary>
        internal override void SaveAttributes(XmlWriter writer)
        {
            base.SaveAttributes(writer);
            XmlUtil.Write(writer, "valueFactor", ValueFactor, 1.0);
            XmlUtil.Write(writer, "valueOffset", ValueOffset, 0.0);
            XmlUtil.Write(writer, "commonFontName", CommonFontName, string.Empty);
            // Color is written only when it is not Color.Empty; on load, its absence means Empty
            // again.
            if (ShouldSerializeColor())
            {
                writer.WriteAttributeString("color", GaugeUtil.FormatColor(Color));
            }
            // A null font writes nothing, and LoadAttributes turns the absent attribute back into
            // null.
            if (Font != null)
            {
                TypeConverter converter = TypeDescriptor.GetConverter(typeof(Font));
                string sFont = converter.ConvertToString(null, CultureInfo.InvariantCulture, Font);
                writer.WriteAttributeString("font", sFont);
            }
            XmlUtil.Write(writer, "fontSize", FontSize, double.NaN);
            XmlUtil.Write(writer, "fontSize2", FontSize2, double.NaN);
            XmlUtil.Write(writer, "format", Format, string.Empty);
            XmlUtil.Write(writer, "textAngle", TextAngle, 0.0);

            // Center is the load default, so it is the only value left out.
            if (OrthogonalAlignment != C1GaugeAlignment.Center)
            {
                writer.WriteAttributeString("orthogonalAlignment", OrthogonalAlignment.ToString());
            }
            XmlUtil.Write(writer, "orthogonalOffset", OrthogonalOffset, 0.0);
            // IsRotated and AllowFlip are written only when true and the owner is a radial gauge.
            // On any other owner they read back as false.
            if (ShouldSerializeIsRotated())
            {
                writer.WriteAttributeString("isRotated", IsRotated.ToString());
            }
            if (ShouldSerializeAllowFlip())
            {
                writer.WriteAttributeString("allowFlip", AllowFlip.ToString());
            }
        }
        /// <summary>
        /// Same reading as LoadAttributes, except ValueFactor and ValueOffset are not read, so a
        /// view load leaves them at their current values.
        /// </summary>
        internal override void LoadViewAttributes(XmlNode node)
        {
            base.LoadViewAttributes(node);

            CommonFontName = XmlUtil.Read(node, "commonFontName", string.Empty);
            string sColor = XmlUtil.Read(node, "color", string.Empty);
            if (sColor.Length > 0)
            {
                Color = GaugeUtil.ParseColor(sColor);
            }
            else
            {
                ResetColor();
            }
            sColor = XmlUtil.Read(node, "font", string.Empty);
            if (sColor.Length > 0)
            {
                TypeConverter converter = TypeDescriptor.GetConverter(typeof(Font));
                Font = (Font)converter.ConvertFromString(null, CultureInfo.InvariantCulture, sColor);
            }
            else
            {
                Font = null;
            }
            FontSize = XmlUtil.Read(node, "fontSize", double.NaN);
            FontSize2 = XmlUtil.Read(node, "fontSize2", double.NaN);
            Format = XmlUtil.Read(node, "format", string.Empty);
            TextAngle = XmlUtil.Read(node, "textAngle", 0.0);
            sColor = XmlUtil.Read(node, "orthogonalAlignment", string.Empty);
            if (sColor.Length > 0)
            {
                OrthogonalAlignment = (C1GaugeAlignment)Enum.Parse(typeof(C1GaugeAlignment), sColor);
            }
            else
            {
                OrthogonalAlignment = C1GaugeAlignment.Center;
            }
            OrthogonalOffset = XmlUtil.Read(node, "orthogonalOffset", 0.0);
            IsRotated = XmlUtil.Read(node, "isRotated", false);
            AllowFlip = XmlUtil.Read(node, "allowFlip", false);
        }

        /// <summary>
        /// Counterpart of LoadViewAttributes. It writes the same attributes as SaveAttributes minus
        /// valueFactor and valueOffset.
        /// </summary>
        internal override void SaveViewAttributes(XmlWriter writer)
        {
            base.SaveViewAttributes(writer);

            XmlUtil.Write(writer, "commonFontName", CommonFontName, string.Empty);
            if (ShouldSerializeColor())
            {
                writer.WriteAttributeString("color", GaugeUtil.FormatColor(Color));
            }
            if (Font != null)
            {
                TypeConverter converter = TypeDescriptor.GetConverter(typeof(Font));
                string sFont = converter.ConvertToString(null, CultureInfo.InvariantCulture, Font);
                writer.WriteAttributeString("font", sFont);
            }
            XmlUtil.Write(writer, "fontSize", FontSize, double.NaN);
            XmlUtil.Write(writer, "fontSize2", FontSize2, double.NaN);
            XmlUtil.Write(writer, "format", Format, string.Empty);
            XmlUtil.Write(writer, "textAngle", TextAngle, 0.0);

            if (OrthogonalAlignment != C1GaugeAlignment.Center)
            {
                writer.WriteAttributeString("orthogonalAlignment", OrthogonalAlignment.ToString());
            }
            XmlUtil.Write(writer, "orthogonalOffset", OrthogonalOffset, 0.0);
            if (ShouldSerializeIsRotated())
            {
                writer.WriteAttributeString("isRotated", IsRotated.ToString());
            }
            if (ShouldSerializeAllowFlip())
            {
                writer.WriteAttributeString("allowFlip", AllowFlip.ToString());
            }
        }

        /// <summary>
        /// Returns a fresh labels instance with default settings; the settings themselves are
        /// copied by CopySettingsFrom.
        /// </summary>
        internal override C1GaugeDecorator CreateInstance()
        {
            return new C1GaugeLabels();
        }
        /// <summary>
        /// The cast throws InvalidCastException if d is not a C1GaugeLabels. Fields are assigned
        /// directly, bypassing the setters, so no Redraw runs per field and none of the setters'
        /// checks apply. The Font reference is shared with the source, not duplicated.
        /// </summary>
        internal override void CopySettingsFrom(C1GaugeDecorator d)
        {
            base.CopySettingsFrom(d);
            C1GaugeLabels cls = (C1GaugeLabels)d;
            _valueFactor = cls._valueFactor;
            _valueOffset = cls._valueOffset;
            _commonFontName = cls._commonFontName;
            _color = cls._color;
            _font = cls._font;
            _fontSize = cls._fontSize;
            _fontSize2 = cls._fontSize2;
            _format = cls._format;
            _textAngle = cls._textAngle;
            _orthogonalAlignment = cls._orthogonalAlignment;
            _orthogonalOffset = cls._orthogonalOffset;
            _isRotated = cls._isRotated;
            _allowFlip = cls._allowFlip;
        }
        /// <summary>
        /// With a common font name set, Color, Font and FontSize are hidden, because rendering
        /// takes those from the common font. FontSize2 stays visible because rendering still reads
        /// it directly.
        /// </summary>
        internal override bool IsPropertyBrowsable(string name)
        {
            if (_commonFontName.Length > 0)
            {
                if (name == "Color" || name == "Font" || name == "FontSize")
                {
                    return false;
                }
            }
            // AllowFlip and IsRotated are hidden on linear gauges, whose rendering path never
            // reads them.
            if (name == "AllowFlip" || name == "IsRotated")
            {
                if (Owner is C1LinearGauge)
                {
                    return false;
                }
            }
            return base.IsPropertyBrowsable(name);
        }
        #endregion

        #region public properties
        /// <summary>
        /// NaN is rejected silently, so the factor keeps its last valid value; the same rule holds
        /// for ValueOffset, TextAngle and OrthogonalOffset.
        /// </summary>
        [DefaultValue(1.0)]
        public double ValueFactor
        {
            get { return _valueFactor; }
            set
            {
                if (_valueFactor != value && !double.IsNaN(value))
                {
                    _valueFactor = value;
                    Redraw();
                }
            }
        }
        [DefaultValue(0.0)]
        public double ValueOffset
        {
            get { return _valueOffset; }
            set
            {
                if (_valueOffset != value && !double.IsNaN(value))
                {
                    _valueOffset = value;
                    Redraw();
                }
            }
        }
        /// <summary>
        /// Null is stored as an empty string, so the Length checks in IsPropertyBrowsable and
        /// GetCommonFont never see null; Format follows the same rule.
        /// </summary>
        [DefaultValue("")]
        public string CommonFontName
        {
            get { return _commonFontName; }
            set
            {
                if (value == null)
                {
                    value = string.Empty;
                }
                if (_commonFontName != value)
                {
                    _commonFontName = value;
                    Redraw();
                }
            }
        }
        public Color Color
        {
            get { return _color; }
            set
            {
                if (_color != value)
                {
                    _color = value;
                    Redraw();
                }
            }
        }
        /// <summary>
        /// Designer and save hook: the color counts as set only when it is not Color.Empty.
        /// ResetColor restores that state.
        /// </summary>
        protected bool ShouldSerializeColor()
        {
            return (Color != Color.Empty);
        }
        protected void ResetColor()
        {
            Color = Color.Empty;
        }
        [DefaultValue(null)]
        [Localizable(true)]
        public Font Font
        {
            get { return _font; }
            set
            {
                if (_font != value)
                {
                    _font = value;
                    Redraw();
                }
            }
        }
        /// <summary>
        /// Accepts NaN (no explicit size) or a positive value; zero and negative values are ignored
        /// and the old size is kept.
        /// </summary>
        [DefaultValue(double.NaN)]
        public double FontSize
        {
            get { return _fontSize; }
            set
            {
                // Equals is used instead of != because NaN != NaN is always true. With != the
                // NaN-to-NaN case would redraw on every assignment.
                if (!_fontSize.Equals(value))
                {
                    if (double.IsNaN(value) || value > 0.0)
                    {
                        _fontSize = value;
                        Redraw();
                    }
                }
            }
        }
        /// <summary>
        /// Same rules as FontSize: NaN disables the size fade, and only positive values are
        /// accepted.
        /// </summary>
        [DefaultValue(double.NaN)]
        public double FontSize2
        {
            get { return _fontSize2; }
            set
            {
                if (!_fontSize2.Equals(value))
                {
                    if (double.IsNaN(value) || value > 0.0)
                    {
                        _fontSize2 = value;
                        Redraw();
                    }
                }
            }
        }
        [DefaultValue("")]
        [Localizable(true)]
        public string Format
        {
            get { return _format; }
            set
            {
                if (value == null)
                {
                    value = string.Empty;
                }
                if (_format != value)
                {
                    _format = value;
                    Redraw();
                }
            }
        }
        /// <summary>
        /// Angle in degrees; rendering reduces it with GaugeUtil.Mod360, so for example 450 behaves
        /// like 90.
        /// </summary>
        [DefaultValue(0.0)]
        public double TextAngle
        {
            get { return _textAngle; }
            set
            {
                if (_textAngle != value && !double.IsNaN(value))
                {
                    _textAngle = value;
                    Redraw();
                }
            }
        }
        [DefaultValue(C1GaugeAlignment.Center)]
        public C1GaugeAlignment OrthogonalAlignment
        {
            get { return _orthogonalAlignment; }
            set
            {
                if (_orthogonalAlignment != value)
                {
                    _orthogonalAlignment = value;
                    Redraw();
                }
            }
        }
        /// <summary>
        /// Stored unscaled; rendering multiplies it by the gauge's scale factor before use.
        /// </summary>
        [DefaultValue(0.0)]
        public double OrthogonalOffset
        {
            get { return _orthogonalOffset; }
            set
            {
                if (_orthogonalOffset != value && !double.IsNaN(value))
                {
                    _orthogonalOffset = value;
                    Redraw();
                }
            }
        }
        /// <summary>
        /// Read only by the radial rendering path. It switches labels from upright text to text
        /// turned with the scale.
        /// </summary>
        public bool IsRotated
        {
            get { return _isRotated; }
            set
            {
                if (_isRotated != value)
                {
                    _isRotated = value;
                    Redraw();
                }
            }
        }
        /// <summary>
        /// True only for a rotated label set owned by a radial gauge. It controls both the
        /// designer's serialization and the XML savers.
        /// </summary>
        protected bool ShouldSerializeIsRotated()
        {
            return (IsRotated && Owner is C1RadialGauge);
        }
        protected void ResetIsRotated()
        {
            IsRotated = false;
        }
        public bool AllowFlip
        {
            get { return _allowFlip; }
            set
            {
                if (_allowFlip != value)
                {
                    _allowFlip = value;
                    Redraw();
                }
            }
        }
        /// <summary>
        /// Like ShouldSerializeIsRotated, a set flag counts only on a radial gauge.
        /// </summary>
        protected bool ShouldSerializeAllowFlip()
        {
            return (AllowFlip && Owner is C1RadialGauge);
        }
        protected void ResetAllowFlip()
        {
            AllowFlip = false;
        }
        #endregion
    }
}
