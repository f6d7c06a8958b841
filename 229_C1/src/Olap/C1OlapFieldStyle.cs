using System;
using System.ComponentModel;
using System.Globalization;
#if SILVERLIGHT
using System.Windows.Media;
#else
using System.Drawing;
#endif
using System.Xml;

namespace C1.Olap
{
    #region C1OlapFieldStyle

    /// <summary>
    /// Represents the style to apply to the values or labels of a <see cref="C1OlapField"/>.
    /// </summary>
    public class C1OlapFieldStyle
    {
        // ** ctor

        // members
        C1OlapField _field;
        /// <summary>
        /// Null means the property is unset, which lets IsEmpty tell styles that were never
        /// configured from ones that were.
        /// </summary>
        Color? _back, _fore;
        bool? _bold;

        internal C1OlapFieldStyle(C1OlapField field)
        {
            _field = field;
        }

        /// <summary>
        /// Gets or sets the background color for a field.
        /// </summary>
        public Color? BackColor
        {
            get { return _back; }
            set
            {
                if (value != _back)
                {
                    _back = value;
                    OnPropertyChanged();
                }
            }
        }
        /// <summary>
        /// Gets or sets the fore color for a field.
        /// </summary>
        public Color? ForeColor
        {
            get { return _fore; }
            set
            {
                if (value != _fore)
                {
                    _fore = value;
                    OnPropertyChanged();
                }
            }
        }
        /// <summary>
        /// Gets or sets a value indicated whether the field has bold font.
        /// </summary>
        public bool? FontBold
        {
            get { return _bold; }
            set
            {
                if (value != _bold)
                {
                    _bold = value;
                    OnPropertyChanged();
                }
            }
        }
        /// <summary>
        /// Gets the underlying <see cref="C1OlapField"/>.
        /// </summary>
        [Browsable(false)]
        public C1OlapField Field
        {
            get { return _field; }
        }
        /// <summary>
        /// Gets a value indicating whether the style is empty.
        /// </summary>
        /// <remarks>
        /// If the style has only <see cref="BackColor"/>, <see cref="ForeColor"/> and <see cref="FontBold"/> properties equal to 
        /// <c>null</c>, it is empty.
        /// </remarks>
        [Browsable(false)]
        public virtual bool IsEmpty
        {
            get
            {
                return _back == null && _fore == null && _bold == null;
            }
        }
        /// <summary>
        /// Resets the style to default values.
        /// </summary>
        /// <remarks>
        /// Sets <see cref="BackColor"/>, <see cref="ForeColor"/> and <see cref="FontBold"/> properties equal to 
        /// <c>null</c>.
        /// </remarks>
        public void Clear()
        {
            _back = _fore = null;
            _bold = null;
            // Clear resets all three values but raises one Style notification rather than one per
            // property.
            _field.OnPropertyChanged("Style");
        }
        /// <summary>
        /// Writes an XML fragment representing this <see cref="C1OlapFieldStyle"/>.
        /// </summary>
        /// <param name="xw">XmlWriter</param>
        /// <param name="styleName">Name of style.</param>
        public void WriteXml(XmlWriter xw, string styleName)
        {
            // Empty styles write no element at all, so reading them back leaves the current style
            // values untouched.
            if (!IsEmpty)
            {
                xw.WriteStartElement(styleName);
                SaveAttributes(xw);
                xw.WriteEndElement();
            }
        }
        /// <summary>
        /// Reads a <see cref="C1OlapFieldStyle"/> from an <see cref="XmlReader"/>.
        /// </summary>
        public void ReadXml(XmlReader xr)
        {
            LoadAttributes(xr);
        }
        /// <summary>
        /// Called when one of the properties changes.
        /// </summary>
        protected void OnPropertyChanged()
        {
            // Style changes are reported through the owning field as a "Style" property change.
            if (_field != null)
            {
                _field.OnPropertyChanged("Style");
            }
        }

        // ** implementation
        // save attributes used by WriteXml
        protected virtual void SaveAttributes(XmlWriter xw)
        {
            if (BackColor != null)
            {
                xw.WriteAttributeString("back", EncodeColor(BackColor.Value));
            }
            if (ForeColor != null)
            {
                xw.WriteAttributeString("fore", EncodeColor(ForeColor.Value));
            }
            if (FontBold != null)
            {
                // Invariant culture keeps the saved text as True or False regardless of locale.
                xw.WriteAttributeString("bold", FontBold.Value.ToString(CultureInfo.InvariantCulture));
            }
        }
        // load attributes used by ReadXml
        protected virtual void LoadAttributes(XmlReader xr)
        {
            if (xr.MoveToAttribute("back"))
            {
                BackColor = DecodeColor(xr.Value);
            }
            if (xr.MoveToAttribute("fore"))
            {
                ForeColor = DecodeColor(xr.Value);
            }
            if (xr.MoveToAttribute("bold")) 
            {
                // A value other than true or false in any letter case makes bool.Parse throw.
                FontBold = bool.Parse(xr.Value);
            }
        }
        // encode/decode colors
        static string EncodeColor(Color clr)
        {
            // Colours are saved as #AARRGGBB in lowercase hex; for example opaque red becomes
            // #ffff0000.
            return string.Format("#{0:x2}{1:x2}{2:x2}{3:x2}", clr.A, clr.R, clr.G, clr.B);
        }       
        /// <summary>
        /// Accepts #AARRGGBB or #RRGGBB, the latter made fully opaque; any other text yields null,
        /// which clears the colour on load.
        /// </summary>
        static Color? DecodeColor(string s)
        {
            if (s.StartsWith("#"))
            {
                if (s.Length == 9)
                {
                    byte a = Byte.Parse(s.Substring(1, 2), NumberStyles.AllowLeadingWhite|NumberStyles.AllowTrailingWhite|NumberStyles.HexNumber);
                    byte r = Byte.Parse(s.Substring(3, 2), NumberStyles.AllowLeadingWhite|NumberStyles.AllowTrailingWhite|NumberStyles.HexNumber);
                    byte g = Byte.Parse(s.Substring(5, 2), NumberStyles.AllowLeadingWhite|NumberStyles.AllowTrailingWhite|NumberStyles.HexNumber);
                    byte b = Byte.Parse(s.Substring(7, 2), NumberStyles.AllowLeadingWhite|NumberStyles.AllowTrailingWhite|NumberStyles.HexNumber);
                    return Color.FromArgb(a, r, g, b);
                }
                if (s.Length == 7)
                {
                    byte r = Byte.Parse(s.Substring(1, 2), NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.HexNumber);
                    byte g = Byte.Parse(s.Substring(3, 2), NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.HexNumber);
                    byte b = Byte.Parse(s.Substring(5, 2), NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.HexNumber);
                    return Color.FromArgb(255, r, g, b);
                }
            }
            return null;
        }
    }
    #endregion

    #region C1OlapConditionalFieldStyle
    /// <summary>
    /// Represents the style to apply to values or labels if they meet the criteria defined by ConditionType field.
    /// </summary>
    /// <remarks>
    /// The style applies only if the cell values or labels meet the conditions set by ConditionType
    /// and Value properties.
    /// </remarks>
    public class C1OlapConditionalFieldStyle : C1OlapFieldStyle
    {
        // ** ctor
        bool _high;
        /// <summary>
        /// Threshold; an absolute value or, for Percentage, a fraction of the min-to-max range.
        /// </summary>
        double _value;
        ConditionType _type;

        /// <summary>
        /// high selects the comparison direction in AppliesTo: above the threshold for high, below
        /// it for low.
        /// </summary>
        internal C1OlapConditionalFieldStyle(C1OlapField field, bool high)
            : base(field)
        {
            _high = high;
        }

        /// <summary>
        /// Gets or sets a value indicating how high values are defined.
        /// </summary>
        public ConditionType ConditionType
        {
            get { return _type; }
            set
            {
                if (value != _type)
                {
                    _type = value;
                    OnPropertyChanged();
                }
            }
        }
        /// <summary>
        /// Gets or sets a value indicating which values should be considered high.
        /// </summary>
        /// <remarks>
        /// <para>The interpretation of the value depends on the <see cref="ConditionType"/>:</para>
        /// <list type="bullet">
        /// <item>If <see cref="ConditionType" /> is set to ConditionType.Percentage, the property represents a percentage of the 
        ///    maximum value in the dataset.</item>
        /// <item>If <see cref="ConditionType" /> is set to ConditionType.Absolute, the property represents an absolute value, 
        ///    and values greater than this are considered high.</item>
        /// </list>
        /// </remarks> 
        public double Value
        {
            get { return _value; }
            set
            {
                if (value != _value)
                {
                    _value = value;
                    OnPropertyChanged();
                }
            }
        }
        /// <summary>
        /// Gets a value indicating whether the style is empty.
        /// </summary>
        /// <value>
        /// <c>True</c> when the style is empty.  Return <c>True</c> when <see cref="ConditionType"/> is equal to ConditionType.NotSet,
        /// <see cref="C1OlapFieldStyle.BackColor"/>, <see cref="C1OlapFieldStyle.ForeColor"/> and <see cref="C1OlapFieldStyle.FontBold"/> properties are 
        /// equal to <c>null</c>.
        /// </value>
        /// <seealso cref="C1OlapFieldStyle.IsEmpty"/>
        [Browsable(false)]
        public override bool IsEmpty
        {
            get
            {
                // A style with a condition but no colours or bold counts as empty, as does one
                // with colours but no condition.
                return ConditionType == ConditionType.NotSet || base.IsEmpty;
            }
        }
        /// <summary>
        /// Determines whether some value is high or low based on this style definition.
        /// </summary>
        /// <param name="value">Value to test.</param>
        /// <param name="min">The minimum value in the data set.</param>
        /// <param name="max">The maximum value in the data set.</param>
        /// <returns><b>True</b> if the value meets the criteria defined by the <see cref="ConditionType"/> property.</returns>
        public bool AppliesTo(double value, double min, double max)
        {
            if (!IsEmpty)
            {
                switch (ConditionType)
                {
                    case ConditionType.Absolute:
                        // Absolute comparisons are strict, so a value equal to the threshold
                        // matches neither the high nor the low style.
                        return _high ? value > Value : value < Value;
                    case ConditionType.Percentage:
                        // When max equals min the range is zero and no percentage can be computed,
                        // so nothing matches.
                        if (max > min)
                        {
                            // The value is scaled to 0 through 1 across the range; for min 10, max
                            // 50 and value 40 this gives 0.75, which is high when Value is 0.75 or
                            // less. Percentage comparisons include the threshold.
                            double v = (value - min) / (max - min);
                            return _high ? v >= Value : v <= Value;
                        }
                        break;
                }
            }
            return false;
        }

        // ** implementation

        // save attributes used by WriteXml
        protected override void SaveAttributes(XmlWriter xw)
        {
            base.SaveAttributes(xw);
            // The type and value are written only when the style is not empty, since WriteXml
            // skips empty styles.
            xw.WriteAttributeString("type", ConditionType.ToString());
            xw.WriteAttributeString("value", Value.ToString(CultureInfo.InvariantCulture));
        }
        // load attributes used by ReadXml
        protected override void LoadAttributes(XmlReader xr)
        {
            base.LoadAttributes(xr);

            if (xr.MoveToAttribute("type"))
            {
                // Condition names are parsed case-insensitively; an unknown name makes Enum.Parse
                // throw.
                ConditionType = (ConditionType)Enum.Parse(typeof(ConditionType), xr.Value, true);
            }
            if (xr.MoveToAttribute("value"))
            {
                // Invariant culture matches the format used when saving, so files read the same in
                // any locale.
                Value = double.Parse(xr.Value, CultureInfo.InvariantCulture);
            }
        }
    }
    #endregion
}
