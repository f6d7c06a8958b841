/*
 * Draws one text label on a radial or linear gauge and saves and restores its settings as XML
 * attributes. The label shows either fixed Text or a number taken from Value or from a pointer.
 * Render picks the radial or linear path by the owner's type. Each path resolves the value, builds
 * the text, finds where on the scale the value falls, picks a brush, places and rotates the text
 * box, and records that box as a hit-test spot. The load and save methods share attribute names
 * and defaults.
 */
namespace C1.Shared.Design.C1Gauge
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Globalization;
    using System.Xml;

    using System.ComponentModel;

    internal class C1GaugeSingleLabel : C1GaugeDecorator
    {
        #region Private fields

        /// <summary>
        /// Fixed radial angle in degrees, with 270 added at render time; NaN means the angle
        /// follows the value instead.
        /// </summary>
        private double _angle = Double.NaN;
        /// <summary>
        /// Fixed fraction of the linear axis length; NaN means the place along the axis follows the
        /// value.
        /// </summary>
        private double _position = Double.NaN;
        /// <summary>
        /// Fixed value to show; NaN lets PointerIndex supply the value from a pointer at render
        /// time.
        /// </summary>
        private double _value = Double.NaN;
        /// <summary>
        /// Index of the pointer read when Value is NaN; any negative index turns the pointer lookup
        /// off.
        /// </summary>
        private int _pointerIndex = -1;
        /// <summary>
        /// Passed to GetPointerValue when reading the pointer, and returned as is by
        /// ShouldIgnoreSweepTime.
        /// </summary>
        private bool _immediateUpdate;
        /// <summary>
        /// Factor and offset are applied as value * factor + offset before formatting; both setters
        /// ignore NaN.
        /// </summary>
        private double _valueFactor = 1.0;
        private double _valueOffset;
        /// <summary>
        /// Index of the label list passed to CheckValue; -1 keeps the label out of any sequence,
        /// and the setter rejects anything below -1.
        /// </summary>
        private int _sequenceNo = -1;

        /// <summary>
        /// Used only when Text is empty; a non-empty Text is drawn as given, and FormatLabel is not
        /// raised.
        /// </summary>
        private string _format = string.Empty;
        private string _text = string.Empty;

        /// <summary>
        /// When this is non-empty and GetCommonFont finds a match, that shared font's color, size
        /// and font replace the three fields below.
        /// </summary>
        private string _commonFontName = string.Empty;
        /// <summary>
        /// Color.Empty falls back to the container's ForeColor at draw time, unless a value color
        /// applies.
        /// </summary>
        private Color _color = Color.Empty;
        /// <summary>
        /// Null falls back to the container's Font at draw time.
        /// </summary>
        private Font _font;
        /// <summary>
        /// Size in pixels before scaling by the gauge factor; NaN keeps the chosen font's own size,
        /// and the setter accepts only NaN or values above zero.
        /// </summary>
        private double _fontSize = Double.NaN;

        /// <summary>
        /// Text rotation in degrees; the render methods reduce it with Mod360 and treat 0, 90, 180
        /// and 270 as separate layout cases.
        /// </summary>
        private double _textAngle;
        private C1GaugeAlignment _orthogonalAlignment = C1GaugeAlignment.Center;
        private double _orthogonalOffset;
        /// <summary>
        /// On a radial gauge, makes the text turn with the radius instead of keeping TextAngle
        /// relative to the screen.
        /// </summary>
        private bool _isRotated;
        /// <summary>
        /// Lets the rotated radial layouts turn the text a further 180 degrees in the half of the
        /// dial where it would read upside down.
        /// </summary>
        private bool _allowFlip;

        #endregion

        /// <summary>
        /// Element name under which this decorator is written to and read from XML.
        /// </summary>
        internal override string GetXmlNodeName()
        {
            return "singleLabel";
        }

        /// <summary>
        /// Every attribute falls back to the same default that SaveAttributes leaves out, so a
        /// missing attribute restores the default rather than keeping the current setting. Base
        /// attributes are read first, then this label's own.
        /// </summary>
        internal override void LoadAttributes(XmlNode node)
        {
            base.LoadAttributes(node);

            // Angle and Position are both read whatever the owner type, although save writes only
            // the one that fits the owner.
            Angle = XmlUtil.Read(node, "angle", Double.NaN);
            Position = XmlUtil.Read(node, "position", Double.NaN);
            Value = XmlUtil.Read(node, "value", Double.NaN);
            PointerIndex = XmlUtil.Read(node, "pointerIndex", -1);
            ImmediateUpdate = XmlUtil.Read(node, "immediateUpdate", false);
            ValueFactor = XmlUtil.Read(node, "valueFactor", 1.0);
            ValueOffset = XmlUtil.Read(node, "valueOffset", 0.0);
            SequenceNo = XmlUtil.Read(node, "sequenceNo", -1);

            Format = XmlUtil.Read(node, "format", string.Empty);
            Text = XmlUtil.Read(node, "text", string.Empty);

            CommonFontName = XmlUtil.Read(node, "commonFontName", string.Empty);
            // A missing color calls ResetColor, which sets Color.Empty, so a node without this
            // attribute clears any earlier color.
            string s = XmlUtil.Read(node, "color", string.Empty);
            if (s.Length > 0)
            {
                Color = GaugeUtil.ParseColor(s);
            }
            else
            {
                ResetColor();
            }
            s = XmlUtil.Read(node, "font", string.Empty);
            if (s.Length > 0)
            {
                // The Font TypeConverter with the invariant culture matches the save side, so the
                // font string reads back the same whatever the current culture is.
                TypeConverter fontConverter = System.ComponentModel.TypeDescriptor.GetConverter(typeof(Font));
                Font = (Font)fontConverter.ConvertFromString(null, CultureInfo.InvariantCulture, s);
            }
            else
            {
                // Without a font attribute the label falls back to the container font at render
                // time.
                Font = null;
            }
            FontSize = XmlUtil.Read(node, "fontSize", Double.NaN);

            TextAngle = XmlUtil.Read(node, "textAngle", 0.0);
            s = XmlUtil.Read(node, "orthogonalAlignment", string.Empty);
            if (s.Length > 0)
            {
                // Enum.Parse matches member names case-sensitively and throws ArgumentException
                // for a name that is not a C1GaugeAlignment member.
                OrthogonalAlignment = (C1GaugeAlignment)Enum.Parse(typeof(C1GaugeAlignment), s);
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
        /// Writes only settings that differ from their defaults. Angle, IsRotated and AllowFlip are
        /// written only for a radial owner and Position only for a linear one, so loading the
        /// output restores the defaults for the rest.
        /// </summary>
        internal override void SaveAttributes(XmlWriter writer)
        {
            base.SaveAttributes(writer);

            if (ShouldSerializeAngle())
            {
                writer.WriteAttributeString("angle", Angle.ToString());
            }
            if (ShouldSerializePosition())
            {
                writer.WriteAttributeString("position", Position.ToString());
            }
            XmlUtil.Write(writer, "value", Value, Double.NaN);
            XmlUtil.Write(writer, "pointerIndex", PointerIndex, -1);
            XmlUtil.Write(writer, "immediateUpdate", ImmediateUpdate, false);
            XmlUtil.Write(writer, "valueFactor", ValueFactor, 1.0);
            XmlUtil.Write(writer, "valueOffset", ValueOffset, 0.0);
            XmlUtil.Write(writer, "sequenceNo", SequenceNo, -1);

            XmlUtil.Write(writer, "format", Format, string.Empty);
            XmlUtil.Write(writer, "text", Text, string.Empty);

            XmlUtil.Write(writer, "commonFontName", CommonFontName, string.Empty);
            if (ShouldSerializeColor())
            {
                writer.WriteAttributeString("color", GaugeUtil.FormatColor(Color));
            }

            // Only a font set on this label is written; a null font writes nothing and loads back
            // as null.
            if (Font != null)
            {
                TypeConverter fontConverter = System.ComponentModel.TypeDescriptor.GetConverter(typeof(Font));
                string s = fontConverter.ConvertToString(null, CultureInfo.InvariantCulture, Font);
                writer.WriteAttributeString("font", s);
            }
            XmlUtil.Write(writer, "fontSize", FontSize, Double.NaN);

            XmlUtil.Write(writer, "textAngle", TextAngle, 0.0);
            // Center is the load default, so it is left out.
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
        /// Reads only the look and placement settings. Value, PointerIndex, ImmediateUpdate,
        /// ValueFactor, ValueOffset and SequenceNo are not read and keep their current values.
        /// </summary>
        internal override void LoadViewAttributes(XmlNode node)
        {
            base.LoadViewAttributes(node);

            Angle = XmlUtil.Read(node, "angle", Double.NaN);
            Position = XmlUtil.Read(node, "position", Double.NaN);

            Format = XmlUtil.Read(node, "format", string.Empty);
            Text = XmlUtil.Read(node, "text", string.Empty);

            CommonFontName = XmlUtil.Read(node, "commonFontName", string.Empty);
            string s = XmlUtil.Read(node, "color", string.Empty);
            if (s.Length > 0)
            {
                Color = GaugeUtil.ParseColor(s);
            }
            else
            {
                ResetColor();
            }
            s = XmlUtil.Read(node, "font", string.Empty);
            if (s.Length > 0)
            {
                TypeConverter fontConverter = System.ComponentModel.TypeDescriptor.GetConverter(typeof(Font));
                Font = (Font)fontConverter.ConvertFromString(null, CultureInfo.InvariantCulture, s);
            }
            else
            {
                Font = null;
            }
            FontSize = XmlUtil.Read(node, "fontSize", Double.NaN);

            TextAngle = XmlUtil.Read(node, "textAngle", 0.0);
            s = XmlUtil.Read(node, "orthogonalAlignment", string.Empty);
            if (s.Length > 0)
            {
                OrthogonalAlignment = (C1GaugeAlignment)Enum.Parse(typeof(C1GaugeAlignment), s);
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
        /// Writes the same subset that LoadViewAttributes reads, with the same owner-type and
        /// default checks as SaveAttributes.
        /// </summary>
        internal override void SaveViewAttributes(XmlWriter writer)
        {
            base.SaveViewAttributes(writer);

            if (ShouldSerializeAngle())
            {
                writer.WriteAttributeString("angle", Angle.ToString());
            }
            if (ShouldSerializePosition())
            {
                writer.WriteAttributeString("position", Position.ToString());
            }

            XmlUtil.Write(writer, "format", Format, string.Empty);
            XmlUtil.Write(writer, "text", Text, string.Empty);

            XmlUtil.Write(writer, "commonFontName", CommonFontName, string.Empty);
            if (ShouldSerializeColor())
            {
                writer.WriteAttributeString("color", GaugeUtil.FormatColor(Color));
            }

            if (Font != null)
            {
                TypeConverter fontConverter = System.ComponentModel.TypeDescriptor.GetConverter(typeof(Font));
                string s = fontConverter.ConvertToString(null, CultureInfo.InvariantCulture, Font);
                writer.WriteAttributeString("font", s);
            }
            XmlUtil.Write(writer, "fontSize", FontSize, Double.NaN);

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
        /// Returns a fresh label with every setting at its field default.
        /// </summary>
        internal override C1GaugeDecorator CreateInstance()
        {
            return new C1GaugeSingleLabel();
        }

        /// <summary>
        /// Assigns the fields directly, so no setter checks run and no Redraw is called per field.
        /// The cast throws InvalidCastException when d is another decorator type. _font is a
        /// reference, so both labels then share the same Font object.
        /// </summary>
        internal override void CopySettingsFrom(C1GaugeDecorator d)
        {
            base.CopySettingsFrom(d);

            var d2 = (C1GaugeSingleLabel)d;
            _angle = d2._angle;
            _position = d2._position;
            _value = d2._value;
            _pointerIndex = d2._pointerIndex;
            _immediateUpdate = d2._immediateUpdate;
            _valueFactor = d2._valueFactor;
            _valueOffset = d2._valueOffset;
            _sequenceNo = d2._sequenceNo;
            _format = d2._format;
            _text = d2._text;
            _commonFontName = d2._commonFontName;
            _color = d2._color;
            _font = d2._font;
            _fontSize = d2._fontSize;
            _textAngle = d2._textAngle;
            _orthogonalAlignment = d2._orthogonalAlignment;
            _orthogonalOffset = d2._orthogonalOffset;
            _isRotated = d2._isRotated;
            _allowFlip = d2._allowFlip;
        }

        internal override bool IsPropertyBrowsable(string name)
        {
            // With a common font in use, the shared font's color and sizes are drawn, so the
            // label's own font settings are hidden.
            if (_commonFontName.Length > 0)
            {
                if ((name == "Color") || (name == "Font") || (name == "FontSize")) return false;
            }
            // Angle and the rotated-layout flags are used only by the radial render path, so a
            // linear owner hides them.
            if ((name == "Angle") || (name == "AllowFlip") || (name == "IsRotated"))
            {
                if (Owner is C1LinearGauge) return false;
            }
            // Position is used only by the linear render path.
            if ((name == "Position") && Owner is C1RadialGauge) return false;

            return base.IsPropertyBrowsable(name);
        }

        #region Properties

        /// <summary>
        /// The != test is always true when both sides are NaN, so setting NaN over NaN still calls
        /// Redraw.
        /// </summary>
        public double Angle
        {
            get { return _angle; }
            set
            {
                if (_angle != value)
                {
                    _angle = value;
                    Redraw();
                }
            }
        }

        /// <summary>
        /// True only for a set angle on a radial owner; a linear owner never writes it.
        /// </summary>
        protected bool ShouldSerializeAngle() // used by serializer
        {
            return (!Double.IsNaN(Angle)) && Owner is C1RadialGauge;
        }

        protected void ResetAngle() // used by designer
        {
            Angle = double.NaN;
        }

        public double Position
        {
            get { return _position; }
            set
            {
                if (_position != value)
                {
                    _position = value;
                    Redraw();
                }
            }
        }

        /// <summary>
        /// True only for a set position on a linear owner.
        /// </summary>
        protected bool ShouldSerializePosition() // used by serializer
        {
            return (!Double.IsNaN(Position)) && Owner is C1LinearGauge;
        }

        protected void ResetPosition() // used by designer
        {
            Position = double.NaN;
        }

        [DefaultValue(Double.NaN)]
        public double Value
        {
            get { return _value; }
            set
            {
                if (_value != value)
                {
                    _value = value;
                    Redraw();
                }
            }
        }

        [DefaultValue(-1)]
        public int PointerIndex
        {
            get { return _pointerIndex; }
            set
            {
                if (_pointerIndex != value)
                {
                    _pointerIndex = value;
                    Redraw();
                }
            }
        }

        [DefaultValue(false)]
        public bool ImmediateUpdate
        {
            get { return _immediateUpdate; }
            set
            {
                if (_immediateUpdate != value)
                {
                    _immediateUpdate = value;
                    Redraw();
                }
            }
        }

        [DefaultValue(1.0)]
        public double ValueFactor
        {
            get { return _valueFactor; }
            set
            {
                // NaN is ignored; a redraw is requested only when Value holds a number.
                if ((_valueFactor != value) && (!Double.IsNaN(value)))
                {
                    _valueFactor = value;
                    if (!Double.IsNaN(_value))
                    {
                        Redraw();
                    }
                }
            }
        }

        [DefaultValue(0.0)]
        public double ValueOffset
        {
            get { return _valueOffset; }
            set
            {
                // Same rule as ValueFactor: NaN is ignored, and a redraw happens only when Value
                // holds a number.
                if ((_valueOffset != value) && (!Double.IsNaN(value)))
                {
                    _valueOffset = value;
                    if (!Double.IsNaN(_value))
                    {
                        Redraw();
                    }
                }
            }
        }

        [DefaultValue(-1)]
        public int SequenceNo
        {
            get { return _sequenceNo; }
            set
            {
                // Values below -1 are ignored and the old number is kept.
                if ((_sequenceNo != value) && (value >= -1))
                {
                    _sequenceNo = value;
                    Redraw();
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
                // Null is stored as an empty string, so the render code can test Length without a
                // null check.
                if (value == null) value = string.Empty;
                if (_format != value)
                {
                    _format = value;
                    // Format affects only the formatted number, so the redraw is skipped while
                    // Value is NaN.
                    if (!Double.IsNaN(_value))
                    {
                        Redraw();
                    }
                }
            }
        }

        [Localizable(true)]
        [Editor("System.ComponentModel.Design.MultilineStringEditor, System.Design", typeof(System.Drawing.Design.UITypeEditor))]
        [DefaultValue("")]
        public string Text
        {
            get { return _text; }
            set
            {
                // Null becomes empty; an empty Text makes the render methods build the text from
                // the value instead.
                if (value == null) value = string.Empty;
                if (_text != value)
                {
                    _text = value;
                    Redraw();
                }
            }
        }

        [DefaultValue("")]
        public string CommonFontName
        {
            get { return _commonFontName; }
            set
            {
                if (value == null) value = string.Empty;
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
        /// Color.Empty is the unset state; ResetColor returns to it.
        /// </summary>
        protected bool ShouldSerializeColor() // used by serializer
        {
            return (Color != Color.Empty);
        }

        protected void ResetColor() // used by designer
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

        [DefaultValue(Double.NaN)]
        public double FontSize
        {
            get { return _fontSize; }
            set
            {
                if (_fontSize != value)
                {
                    // Zero, negative and infinite-negative sizes are ignored; NaN is accepted and
                    // means the font's own size.
                    if (double.IsNaN(value) || value > 0.0)
                    {
                        _fontSize = value;
                        Redraw();
                    }
                }
            }
        }

        [DefaultValue(0.0)]
        public double TextAngle
        {
            get { return _textAngle; }
            set
            {
                // NaN is ignored so the Mod360 reduction in the render methods always gets a
                // number.
                if ((_textAngle != value) && (!Double.IsNaN(value)))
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

        [DefaultValue(0.0)]
        public double OrthogonalOffset
        {
            get { return _orthogonalOffset; }
            set
            {
                if ((_orthogonalOffset != value) && (!Double.IsNaN(value)))
                {
                    _orthogonalOffset = value;
                    Redraw();
                }
            }
        }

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
        /// Written only when true and only for a radial owner, the only owner whose render path
        /// reads it.
        /// </summary>
        protected bool ShouldSerializeIsRotated() // used by serializer
        {
            return IsRotated && Owner is C1RadialGauge;
        }

        protected void ResetIsRotated() // used by designer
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

        protected bool ShouldSerializeAllowFlip() // used by serializer
        {
            return AllowFlip && Owner is C1RadialGauge;
        }

        protected void ResetAllowFlip() // used by designer
        {
            AllowFlip = false;
        }

        #endregion

        #region Internal

        /// <summary>
        /// Default for Location; on a radial gauge the radius used for the text is Location * K
        /// plus AlignmentOffset.
        /// </summary>
        internal override double DefaultLocation
        {
            get { return 65.0; }
        }

        /// <summary>
        /// Sets the owner's clipping, draws through the path matching the owner type, and restores
        /// the clipping afterwards. Owners that are neither radial nor linear draw nothing and add
        /// no spot.
        /// </summary>
        internal override void Render(Graphics g, bool shadow)
        {
            var c = Owner.GaugeContainer;
            c.UpdateClipping(g, Owner, null, Clippings);

            HitTestSpot spot = null;
            if (Owner is C1RadialGauge)
            {
                RenderOnRadialGauge(g, (RadialGaugePaintInfo)Owner.PaintInfo, shadow, ref spot);
            }
            else if (Owner is C1LinearGauge)
            {
                RenderOnLinearGauge(g, (LinearGaugePaintInfo)Owner.PaintInfo, shadow, ref spot);
            }
            // Only a non-shadow pass creates a spot; it is clipped to the current clip region
            // before being added to the container's hot-spot list.
            if (spot != null)
            {
                spot.UpdateClipping(g.Clip);
                c.HotSpotList.Add(spot);
            }

            c.ResetClipping(g);
        }

        internal override bool IsBound()
        {
            // A label counts as bound only when it reads a pointer, that is, when PointerIndex is
            // set and no fixed Value overrides it.
            if ((PointerIndex >= 0) && Double.IsNaN(Value)) return true;
            return base.IsBound();
        }

        internal override bool ShouldIgnoreSweepTime()
        {
            return ImmediateUpdate;
        }

        internal override bool IsInSequence()
        {
            // The label takes part in a sequence only when it has a sequence number and some
            // source for a value, either fixed or from a pointer.
            return (SequenceNo >= 0) && ((!Double.IsNaN(Value)) || (PointerIndex >= 0));
        }

        /// <summary>
        /// Resolves the value the same way the render methods do, so both pass CheckValue the same
        /// number for this label's list. A NaN value is not counted.
        /// </summary>
        internal override void CountValues()
        {
            if (SequenceNo >= 0)
            {
                double value = Value;
                if ((PointerIndex >= 0) && Double.IsNaN(value))
                {
                    value = Owner.GetPointerValue(PointerIndex, ImmediateUpdate);
                }
                if (!Double.IsNaN(value))
                {
                    CheckValue(Owner.PaintInfo.GetLabels(SequenceNo), value);
                }
            }
        }

        #endregion

        #region Private

        /// <summary>
        /// Draws the label around the dial center. The text comes from Text or the formatted value,
        /// and the angle from Angle, the value or OffAngle. The brush comes from value colors or
        /// the label color. The text box is then placed by one of four layouts: screen-aligned when
        /// IsRotated is false; tangential for TextAngle 0 or 180; radial for 90 or 270; otherwise
        /// free-angle.
        /// </summary>
        private void RenderOnRadialGauge(Graphics g, RadialGaugePaintInfo rgi, bool shadow, ref HitTestSpot spot)
        {
            double value = Value;
            if ((PointerIndex >= 0) && Double.IsNaN(value))
            {
                // A fixed Value wins; the pointer is read only while Value is NaN.
                value = Owner.GetPointerValue(PointerIndex, ImmediateUpdate);
            }
            // When CheckValue refuses the value for this sequence, the label is not drawn at all
            // on this pass.
            if ((SequenceNo >= 0) && !Double.IsNaN(value) && !CheckValue(Owner.PaintInfo.GetLabels(SequenceNo), value)) return;

            string str = Text;
            // Fixed Text skips formatting and the FormatLabel event entirely.
            if (str.Length == 0)
            {
                double dval;
                if (!Double.IsNaN(value))
                {
                    // For value 0.5 with ValueFactor 100 and ValueOffset 0, dval is 50, which is
                    // then formatted with Format or, when that is empty,
                    // GaugeConst.Label_DefaultFormat, in the current culture.
                    dval = value * ValueFactor + ValueOffset;
                    string fmt = Format;
                    if (fmt.Length == 0) fmt = GaugeConst.Label_DefaultFormat;
                    str = dval.ToString(fmt, CultureInfo.CurrentCulture);
                }
                else
                {
                    // With no value, str stays empty and dval is NaN, yet the event is still
                    // raised so a handler can supply text.
                    dval = value;
                }
                var e = new FormatLabelEventArgs(this);
                e.Update(value, dval, str);
                Owner.RaiseFormatLabel(e);
                // The handler's text replaces the formatted one; an empty result means nothing is
                // drawn.
                str = e.Text;
                if (str.Length == 0) return;
            }

            double ang = Angle;
            if (!Double.IsNaN(ang))
            {
                // Adding 270 makes Angle 0 point straight up in screen coordinates, where angles
                // grow clockwise; Angle 90 gives 360, to the right of the center.
                ang += 270.0;
            }
            else
            {
                if (!Double.IsNaN(value))
                {
                    // If ValueToAlpha returns 0.5 on a dial with StartAngle 135 and SweepAngle
                    // 270, the angle is 0.5 * 270 + 135 = 270, straight up.
                    ang = Owner.ValueToAlpha(value) * rgi.SweepAngle + rgi.StartAngle;
                }
                else
                {
                    // With neither a fixed angle nor a value, the label is drawn at OffAngle, or
                    // not at all when that is NaN.
                    ang = rgi.OffAngle;
                    if (Double.IsNaN(ang)) return;
                }
            }

            // Distance from the dial center in pixels, scaled by the dial factor K.
            double radX = Location * rgi.K + AlignmentOffset;

            Color c;
            double fsize;
            Font font;
            // A found common font supplies color, size and font together; otherwise the label's
            // own three settings are used.
            CommonFont cf = GetCommonFont();
            if (cf != null)
            {
                c = cf.Color;
                fsize = cf.FontSize;
                font = cf.Font;
            }
            else
            {
                c = Color;
                fsize = FontSize;
                font = Font;
            }
            if (font == null) font = Owner.GaugeContainer.Font;

            SolidBrush brush = null;
            if (shadow)
            {
                // The shadow pass draws in the shadow color and never uses value colors.
                brush = new SolidBrush(Shadow.ColorInt);
            }
            else
            {
                if (!Double.IsNaN(value))
                {
                    ValueColorCollection colln;
                    // The value colors are scanned in list order, and each entry's InnerValue
                    // marks where its color starts.
                    var method = GetInnerValueColors(out colln);
                    List<C1GaugeValueColor> colist = colln.GetItemList(this);
                    if (colist.Count > 0)
                    {
                        // The loop leaves vcprv at the last entry whose InnerValue is at or below
                        // the value and vc at the next one. For InnerValues 0, 50, 100 and value
                        // 75, vcprv is 50 and vc is 100, so ir is 1/50. Past the last entry, the
                        // break leaves vc equal to vcprv, so ir becomes 0.
                        int idx = 0;
                        var vcprv = colist[0];
                        var vc = vcprv;
                        var cdprv = new ColorData(vcprv.ColorIntFore, 0);
                        var cd = cdprv;
                        double ir = 0.0;
                        // A value below the first entry keeps ir at 0, so the first entry's color
                        // is used unblended.
                        if (value >= vc.InnerValue)
                        {
                            do
                            {
                                idx++;
                                vcprv = vc;
                                cdprv = cd;
                                if (idx >= colist.Count) break;
                                vc = colist[idx];
                                cd = new ColorData(vc.ColorIntFore, 0);
                            } while (value >= vc.InnerValue);
                            ir = vc.InnerValue - vcprv.InnerValue;
                            if (ir != 0.0) ir = 1.0 / ir;
                        }
                        // No falloff, a value outside the list, or two entries with equal
                        // InnerValue all give the solid color of vcprv.
                        if (method == C1GaugeValueColorFalloff.None || ir == 0)
                        {
                            brush = new SolidBrush(vcprv.ColorIntFore);
                        }
                        else
                        {
                            // The fraction runs from 0 at vcprv to 1 at vc; in the 75 example it
                            // is (75 - 50) / 50 = 0.5. idx is reused to hold the blended ARGB
                            // value.
                            idx = cdprv.BlendRich((float)((value - vcprv.InnerValue) * ir), cd, method);
                            brush = new SolidBrush(Color.FromArgb(idx));
                        }
                    }
                }
                if (brush == null)
                {
                    // Without a value, or without value colors, the label or common-font color is
                    // used, and an empty one becomes the container's ForeColor.
                    if (c.IsEmpty) c = Owner.GaugeContainer.ForeColor;
                    brush = new SolidBrush(c);
                }
            }

            if (!Double.IsNaN(fsize))
            {
                // A new pixel-sized font is made from the chosen one and disposed at the end of
                // the method; a font taken without resizing belongs to its owner and is not
                // disposed.
                font = new Font(font.FontFamily, (float)(fsize * rgi.K), font.Style, GraphicsUnit.Pixel, font.GdiCharSet, font.GdiVerticalFont);
            }

            var al = Alignment;
            var oa = OrthogonalAlignment;
            double ooffset = OrthogonalOffset * rgi.K;
            bool cwsw = false;
            // A negative sweep runs the scale the other way, so the sideways offset is negated and
            // cwsw swaps the In and Out choices for the horizontal placement below.
            if (rgi.SweepAngle < 0.0)
            {
                ooffset = -ooffset;
                cwsw = true;
            }
            double tang = GaugeUtil.Mod360(TextAngle);

            var sz = g.MeasureString(str, font);
            // By default the text box is centered on the anchor point.
            float xoffs = -sz.Width * 0.5f;
            float yoffs = -sz.Height * 0.5f;
            double x, y;
            double cx = rgi.PX;
            double cy = rgi.PY;
            if (shadow)
            {
                // The shadow copy is drawn around a shifted center, so every layout below moves
                // with it.
                cx += Shadow.OffsetXInt;
                cy += Shadow.OffsetYInt;
            }
            // Screen-aligned layout: the anchor is found on the dial, and the box keeps TextAngle
            // relative to the screen.
            if (!IsRotated)
            {
                ang *= Math.PI / 180.0;
                if (ooffset != 0.0)
                {
                    // The offset is applied across the radius: for radX 100 and ooffset 10, the
                    // angle grows by atan2(10, 100), about 0.0997 radians, and the radius becomes
                    // sqrt(10100), about 100.5. The point therefore moves 10 pixels sideways from
                    // the radius.
                    ang += Math.Atan2(ooffset, radX);
                    radX = Math.Sqrt(radX * radX + ooffset * ooffset);
                }
                x = Math.Cos(ang) * radX + cx;
                y = Math.Sin(ang) * radX + cy;
                // Orthogonal alignment moves the box sideways so its left or right edge, rather
                // than its middle, sits at the anchor.
                if (oa == C1GaugeAlignment.Out)
                {
                    xoffs = cwsw ? -sz.Width : 0.0f;
                }
                else if (oa == C1GaugeAlignment.In)
                {
                    xoffs = cwsw ? 0.0f : -sz.Width;
                }
                // Out puts the box above the anchor and In below it, in screen terms whatever the
                // angle.
                if (al == C1GaugeAlignment.Out)
                {
                    yoffs = -sz.Height;
                }
                else if (al == C1GaugeAlignment.In)
                {
                    yoffs = 0.0f;
                }
                if (tang == 0.0)
                {
                    g.DrawString(str, font, brush, (float)(x + xoffs), (float)(y + yoffs));
                }
                else
                {
                    // ResetTransform sets g back to the identity transform rather than to any
                    // transform it held before.
                    g.TranslateTransform((float)x, (float)y);
                    g.RotateTransform((float)tang);
                    g.DrawString(str, font, brush, xoffs, yoffs);
                    g.ResetTransform();
                }
                if (!shadow)
                {
                    // The hit region is the same text box under the same translate-and-rotate as
                    // the drawing; the region is disposed here after being appended to the spot.
                    Matrix matrix = new Matrix();
                    matrix.Translate((float)x, (float)y);
                    matrix.Rotate((float)tang);
                    Region reg = new Region(new RectangleF(xoffs, yoffs, sz.Width, sz.Height));
                    reg.Transform(matrix);
                    matrix.Dispose();
                    spot = new HitTestSpot(this);
                    spot.AppendRegion(reg);
                    reg.Dispose();
                }
            }
            else if ((tang == 0.0) || (tang == 180.0))
            {
                x = xoffs;
                // Turning the frame by ang + 90 makes local (0, -radX) land at distance radX in
                // direction ang, so y = -radX puts the text on the dial's circle.
                ang = GaugeUtil.Mod360(ang + 90.0);
                // A TextAngle of 0 flips only with AllowFlip on the half where ang + 90 lies
                // strictly between 90 and 270. A TextAngle of 180 flips whenever AllowFlip is off,
                // and otherwise on the same half with its bounds included.
                if (((tang == 0.0) && AllowFlip && (ang > 90.0) && (ang < 270.0)) ||
                    ((tang == 180.0) && ((!AllowFlip) || (ang >= 90.0) && (ang <= 270.0))))
                {
                    // After the extra 180 degrees, local (0, +radX) lands in direction ang. For a
                    // label at the bottom, ang 90 becomes 180 and then 0, and with y = radX the
                    // text is drawn upright below the center.
                    ang = GaugeUtil.Mod360(ang - 180.0);
                    if (al == C1GaugeAlignment.Out)
                    {
                        y = radX;
                    }
                    else if (al == C1GaugeAlignment.In)
                    {
                        y = radX - sz.Height;
                    }
                    else
                    {
                        y = radX + yoffs;
                    }
                    if (oa == C1GaugeAlignment.Out)
                    {
                        x = cwsw ? 0.0 : -sz.Width;
                    }
                    else if (oa == C1GaugeAlignment.In)
                    {
                        x = cwsw ? -sz.Width : 0.0;
                    }
                    // In the flipped frame the x axis points the other way, so the offset is
                    // subtracted instead of added.
                    x -= ooffset;
                }
                else
                {
                    if (al == C1GaugeAlignment.Out)
                    {
                        y = -radX - sz.Height;
                    }
                    else if (al == C1GaugeAlignment.In)
                    {
                        y = -radX;
                    }
                    else
                    {
                        y = -radX + yoffs;
                    }
                    if (oa == C1GaugeAlignment.Out)
                    {
                        x = cwsw ? -sz.Width : 0.0;
                    }
                    else if (oa == C1GaugeAlignment.In)
                    {
                        x = cwsw ? 0.0 : -sz.Width;
                    }
                    // Tangential offset in the unflipped frame moves the text along the circle in
                    // the direction of increasing x.
                    x += ooffset;
                }

                // The frame turns about the dial center, not about the anchor, so x and y here are
                // in that turned frame.
                g.TranslateTransform((float)cx, (float)cy);
                g.RotateTransform((float)ang);
                g.DrawString(str, font, brush, (float)x, (float)y);
                g.ResetTransform();
                if (!shadow)
                {
                    Matrix matrix = new Matrix();
                    matrix.Translate((float)cx, (float)cy);
                    matrix.Rotate((float)ang);
                    Region reg = new Region(new RectangleF((float)x, (float)y, sz.Width, sz.Height));
                    reg.Transform(matrix);
                    matrix.Dispose();
                    spot = new HitTestSpot(this);
                    spot.AppendRegion(reg);
                    reg.Dispose();
                }
            }
            else if ((tang == 90.0) || (tang == 270.0))
            {
                // Text runs along local x here, so only the across-text position starts centered.
                y = yoffs;
                // Turning by ang + 180 makes local (-radX, 0) land in direction ang, so the text
                // sits on the circle and reads toward the center.
                ang = GaugeUtil.Mod360(ang + 180.0);
                if (((tang == 90.0) && AllowFlip && (ang > 90.0) && (ang < 270.0)) ||
                    ((tang == 270.0) && ((!AllowFlip) || (ang >= 90.0) && (ang <= 270.0))))
                {
                    // The flipped frame is turned by ang itself, so x = radX lands on the circle
                    // and the text reads outward. For ang 0, the text sits right of the center,
                    // reading left to right.
                    ang = GaugeUtil.Mod360(ang - 180.0);
                    if (al == C1GaugeAlignment.Out)
                    {
                        x = radX;
                    }
                    else if (al == C1GaugeAlignment.In)
                    {
                        x = radX - sz.Width;
                    }
                    else
                    {
                        x = radX + xoffs;
                    }
                    if (oa == C1GaugeAlignment.Out)
                    {
                        y = cwsw ? -sz.Height : 0.0;
                    }
                    else if (oa == C1GaugeAlignment.In)
                    {
                        y = cwsw ? 0.0 : -sz.Height;
                    }
                    y += ooffset;
                }
                else
                {
                    if (al == C1GaugeAlignment.Out)
                    {
                        x = -radX - sz.Width;
                    }
                    else if (al == C1GaugeAlignment.In)
                    {
                        x = -radX;
                    }
                    else
                    {
                        x = -radX + xoffs;
                    }
                    if (oa == C1GaugeAlignment.Out)
                    {
                        y = cwsw ? 0.0 : -sz.Height;
                    }
                    else if (oa == C1GaugeAlignment.In)
                    {
                        y = cwsw ? -sz.Height : 0.0;
                    }
                    y -= ooffset;
                }

                g.TranslateTransform((float)cx, (float)cy);
                g.RotateTransform((float)ang);
                g.DrawString(str, font, brush, (float)x, (float)y);
                g.ResetTransform();
                if (!shadow)
                {
                    Matrix matrix = new Matrix();
                    matrix.Translate((float)cx, (float)cy);
                    matrix.Rotate((float)ang);
                    Region reg = new Region(new RectangleF((float)x, (float)y, sz.Width, sz.Height));
                    reg.Transform(matrix);
                    matrix.Dispose();
                    spot = new HitTestSpot(this);
                    spot.AppendRegion(reg);
                    reg.Dispose();
                }
            }
            else
            {
                // Free-angle layout: the anchor is found as in the screen-aligned case, and the
                // box is turned by ang + TextAngle + 90, so TextAngle is relative to the tangent.
                double tang2 = GaugeUtil.Mod360(ang + tang + 90.0);
                if (AllowFlip && (tang2 > 90.0) && (tang2 < 270.0))
                {
                    // Turning the box by 180 puts its edges on the opposite sides, so Out and In
                    // are swapped for both alignments to keep the box on the same side of the
                    // anchor.
                    tang2 = GaugeUtil.Mod360(tang2 + 180.0);
                    if (al == C1GaugeAlignment.Out)
                    {
                        al = C1GaugeAlignment.In;
                    }
                    else if (al == C1GaugeAlignment.In)
                    {
                        al = C1GaugeAlignment.Out;
                    }
                    if (oa == C1GaugeAlignment.Out)
                    {
                        oa = C1GaugeAlignment.In;
                    }
                    else if (oa == C1GaugeAlignment.In)
                    {
                        oa = C1GaugeAlignment.Out;
                    }
                }
                ang *= Math.PI / 180.0;
                if (ooffset != 0.0)
                {
                    ang += Math.Atan2(ooffset, radX);
                    radX = Math.Sqrt(radX * radX + ooffset * ooffset);
                }
                x = Math.Cos(ang) * radX + cx;
                y = Math.Sin(ang) * radX + cy;
                if (oa == C1GaugeAlignment.Out)
                {
                    xoffs = cwsw ? -sz.Width : 0.0f;
                }
                else if (oa == C1GaugeAlignment.In)
                {
                    xoffs = cwsw ? 0.0f : -sz.Width;
                }
                if (al == C1GaugeAlignment.Out)
                {
                    yoffs = -sz.Height;
                }
                else if (al == C1GaugeAlignment.In)
                {
                    yoffs = 0.0f;
                }

                g.TranslateTransform((float)x, (float)y);
                g.RotateTransform((float)tang2);
                g.DrawString(str, font, brush, xoffs, yoffs);
                g.ResetTransform();
                if (!shadow)
                {
                    Matrix matrix = new Matrix();
                    matrix.Translate((float)x, (float)y);
                    matrix.Rotate((float)tang2);
                    Region reg = new Region(new RectangleF(xoffs, yoffs, sz.Width, sz.Height));
                    reg.Transform(matrix);
                    matrix.Dispose();
                    spot = new HitTestSpot(this);
                    spot.AppendRegion(reg);
                    reg.Dispose();
                }
            }

            // The brush is always created above, so it is always disposed; the font only when it
            // was created here.
            brush.Dispose();
            if (!Double.IsNaN(fsize))
            {
                font.Dispose();
            }
        }

        /// <summary>
        /// Draws the label beside a straight axis. The text and brush are built as on a radial
        /// gauge. The place along the axis comes from Position, the value or OffPosition. The place
        /// across the axis comes from Location and AlignmentOffset. TextAngle 0 and 180 and
        /// TextAngle 90 and 270 move the anchor, while other angles move the box corner around the
        /// anchor.
        /// </summary>
        private void RenderOnLinearGauge(Graphics g, LinearGaugePaintInfo lgi, bool shadow, ref HitTestSpot spot)
        {
            double value = Value;
            if ((PointerIndex >= 0) && Double.IsNaN(value))
            {
                value = Owner.GetPointerValue(PointerIndex, ImmediateUpdate);
            }
            if ((SequenceNo >= 0) && !Double.IsNaN(value) && !CheckValue(Owner.PaintInfo.GetLabels(SequenceNo), value)) return;

            string str = Text;
            if (str.Length == 0)
            {
                double dval;
                if (!Double.IsNaN(value))
                {
                    dval = value * ValueFactor + ValueOffset;
                    string fmt = Format;
                    if (fmt.Length == 0) fmt = GaugeConst.Label_DefaultFormat;
                    str = dval.ToString(fmt, CultureInfo.CurrentCulture);
                }
                else
                {
                    dval = value;
                }
                var e = new FormatLabelEventArgs(this);
                e.Update(value, dval, str);
                Owner.RaiseFormatLabel(e);
                str = e.Text;
                if (str.Length == 0) return;
            }

            double pos = Position;
            if (!Double.IsNaN(pos))
            {
                // Position is a fraction of the axis: 0.5 on an axis with AxisLength 200 and
                // AxisStart 20 gives 120.
                pos = pos * lgi.AxisLength + lgi.AxisStart;
            }
            else
            {
                if (!Double.IsNaN(value))
                {
                    // Same mapping for a value, with ValueToAlpha giving the fraction.
                    pos = Owner.ValueToAlpha(value) * lgi.AxisLength + lgi.AxisStart;
                }
                else
                {
                    // With neither a fixed position nor a value, the gauge's OffPosition is used,
                    // or nothing is drawn when it is NaN.
                    pos = lgi.Gauge.OffPosition;
                    if (Double.IsNaN(pos)) return;
                }
            }
            // Here the orthogonal offset moves the text along the axis, scaled by Kabs; an
            // inverted x axis negates it and sets rev so the In and Out choices along the axis
            // swap.
            double offs = OrthogonalOffset * lgi.Kabs;
            bool rev = false;
            if (lgi.XAxisInverted)
            {
                offs = -offs;
                rev = true;
            }
            pos += offs;

            Color c;
            double fsize;
            Font font;
            CommonFont cf = GetCommonFont();
            if (cf != null)
            {
                c = cf.Color;
                fsize = cf.FontSize;
                font = cf.Font;
            }
            else
            {
                c = Color;
                fsize = FontSize;
                font = Font;
            }
            if (font == null) font = Owner.GaugeContainer.Font;

            SolidBrush brush = null;
            if (shadow)
            {
                // As on a radial gauge, the shadow pass uses only the shadow color.
                brush = new SolidBrush(Shadow.ColorInt);
            }
            else
            {
                if (!Double.IsNaN(value))
                {
                    ValueColorCollection colln;
                    var method = GetInnerValueColors(out colln);
                    List<C1GaugeValueColor> colist = colln.GetItemList(this);
                    // Same value-color search and blend as the radial path, with the same results
                    // below, between and above the entries.
                    if (colist.Count > 0)
                    {
                        int idx = 0;
                        var vcprv = colist[0];
                        var vc = vcprv;
                        var cdprv = new ColorData(vcprv.ColorIntFore, 0);
                        var cd = cdprv;
                        double ir = 0.0;
                        if (value >= vc.InnerValue)
                        {
                            do
                            {
                                idx++;
                                vcprv = vc;
                                cdprv = cd;
                                if (idx >= colist.Count) break;
                                vc = colist[idx];
                                cd = new ColorData(vc.ColorIntFore, 0);
                            } while (value >= vc.InnerValue);
                            ir = vc.InnerValue - vcprv.InnerValue;
                            if (ir != 0.0) ir = 1.0 / ir;
                        }
                        if (method == C1GaugeValueColorFalloff.None || ir == 0)
                        {
                            brush = new SolidBrush(vcprv.ColorIntFore);
                        }
                        else
                        {
                            idx = cdprv.BlendRich((float)((value - vcprv.InnerValue) * ir), cd, method);
                            brush = new SolidBrush(Color.FromArgb(idx));
                        }
                    }
                }
                if (brush == null)
                {
                    if (c.IsEmpty) c = Owner.GaugeContainer.ForeColor;
                    brush = new SolidBrush(c);
                }
            }

            if (!Double.IsNaN(fsize))
            {
                // Linear gauges scale the size by Kabs.
                font = new Font(font.FontFamily, (float)(fsize * lgi.Kabs), font.Style, GraphicsUnit.Pixel, font.GdiCharSet, font.GdiVerticalFont);
            }

            double tang = GaugeUtil.Mod360(TextAngle);
            bool cwsw = false;
            // Across-axis place: AlignmentOffset, negated with cwsw set when the y axis is
            // inverted, plus Location * K + Base. For AlignmentOffset 4, Location 65, K 1 and Base
            // 10 this is 79.
            double xoffs = AlignmentOffset;
            if (lgi.YAxisInverted)
            {
                xoffs = -xoffs;
                cwsw = true;
            }
            xoffs += Location * lgi.K + lgi.Base;

            var al = Alignment;
            var oa = OrthogonalAlignment;
            double x = 0, y = 0;
            // The shadow copy is shifted by the shadow offsets, added to the anchor below.
            if (shadow)
            {
                x = Shadow.OffsetXInt;
                y = Shadow.OffsetYInt;
            }
            double x2, y2;
            // On a vertical gauge the axis runs along y, so the along-axis and across-axis values
            // swap roles.
            if (lgi.IsVertical)
            {
                y2 = pos;
                x2 = xoffs;
            }
            else
            {
                x2 = pos;
                y2 = xoffs;
            }

            var sz = g.MeasureString(str, font);
            // xo and yo start as the offsets that center the box on the anchor; they are half
            // sizes and negative.
            float xo = -sz.Width * 0.5f;
            float yo = -sz.Height * 0.5f;
            // For 0 and 180 degrees the box stays centered on a moved anchor, so the same code
            // serves both angles.
            if ((tang == 0.0) || (tang == 180.0))
            {
                if (lgi.IsVertical)
                {
                    if (oa == C1GaugeAlignment.Out)
                    {
                        // Subtracting the negative yo moves the anchor half a box height; which
                        // way depends on rev.
                        y2 = rev ? (y2 + yo) : (y2 - yo);
                    }
                    else if (oa == C1GaugeAlignment.In)
                    {
                        y2 = rev ? (y2 - yo) : (y2 + yo);
                    }
                    if (al == C1GaugeAlignment.Out)
                    {
                        // Across the axis, Out and In move the anchor half a box width, with the
                        // direction swapped by cwsw.
                        x2 = cwsw ? (x2 + xo) : (x2 - xo);
                    }
                    else if (al == C1GaugeAlignment.In)
                    {
                        x2 = cwsw ? (x2 - xo) : (x2 + xo);
                    }
                }
                else
                {
                    if (oa == C1GaugeAlignment.Out)
                    {
                        x2 = rev ? (x2 + xo) : (x2 - xo);
                    }
                    else if (oa == C1GaugeAlignment.In)
                    {
                        x2 = rev ? (x2 - xo) : (x2 + xo);
                    }
                    if (al == C1GaugeAlignment.Out)
                    {
                        y2 = cwsw ? (y2 + yo) : (y2 - yo);
                    }
                    else if (al == C1GaugeAlignment.In)
                    {
                        y2 = cwsw ? (y2 - yo) : (y2 + yo);
                    }
                }

                float xx = (float)(x + x2);
                float yy = (float)(y + y2);
                if (tang == 0.0)
                {
                    g.DrawString(str, font, brush, xx + xo, yy + yo);
                }
                else // 180
                {
                    // At 180 degrees the box is turned about its own center, so it covers the same
                    // area as the unturned box.
                    g.TranslateTransform(xx, yy);
                    g.RotateTransform(180.0f);
                    g.DrawString(str, font, brush, xo, yo);
                    g.ResetTransform();
                }
                if (!shadow)
                {
                    Matrix matrix = new Matrix();
                    matrix.Translate(xx, yy);
                    matrix.Rotate((float)tang);
                    var reg = new Region(new RectangleF(xo, yo, sz.Width, sz.Height));
                    reg.Transform(matrix);
                    matrix.Dispose();
                    spot = new HitTestSpot(this);
                    spot.AppendRegion(reg);
                    reg.Dispose();
                }
            }
            else
            {
                // At 90 or 270 degrees the box's width and height swap on screen, so xo is used
                // along y and yo along x.
                if ((tang == 90.0) || (tang == 270.0))
                {
                    if (lgi.IsVertical)
                    {
                        if (oa == C1GaugeAlignment.Out)
                        {
                            y2 = rev ? (y2 + xo) : (y2 - xo);
                        }
                        else if (oa == C1GaugeAlignment.In)
                        {
                            y2 = rev ? (y2 - xo) : (y2 + xo);
                        }
                        if (al == C1GaugeAlignment.Out)
                        {
                            x2 = cwsw ? (x2 + yo) : (x2 - yo);
                        }
                        else if (al == C1GaugeAlignment.In)
                        {
                            x2 = cwsw ? (x2 - yo) : (x2 + yo);
                        }
                    }
                    else
                    {
                        if (oa == C1GaugeAlignment.Out)
                        {
                            x2 = rev ? (x2 + yo) : (x2 - yo);
                        }
                        else if (oa == C1GaugeAlignment.In)
                        {
                            x2 = rev ? (x2 - yo) : (x2 + yo);
                        }
                        if (al == C1GaugeAlignment.Out)
                        {
                            y2 = cwsw ? (y2 + xo) : (y2 - xo);
                        }
                        else if (al == C1GaugeAlignment.In)
                        {
                            y2 = cwsw ? (y2 - xo) : (y2 + xo);
                        }
                    }
                }
                else
                {
                    // For other angles the anchor stays put; instead xo and yo pick which corner
                    // or edge of the box sits on it before turning.
                    if (lgi.IsVertical)
                    {
                        if (oa == C1GaugeAlignment.Out)
                        {
                            yo = rev ? -sz.Height : 0.0f;
                        }
                        else if (oa == C1GaugeAlignment.In)
                        {
                            yo = rev ? 0.0f : -sz.Height;
                        }
                        if (al == C1GaugeAlignment.Out)
                        {
                            xo = cwsw ? -sz.Width : 0.0f;
                        }
                        else if (al == C1GaugeAlignment.In)
                        {
                            xo = cwsw ? 0.0f : -sz.Width;
                        }
                    }
                    else
                    {
                        if (oa == C1GaugeAlignment.Out)
                        {
                            xo = rev ? -sz.Width : 0.0f;
                        }
                        else if (oa == C1GaugeAlignment.In)
                        {
                            xo = rev ? 0.0f : -sz.Width;
                        }
                        if (al == C1GaugeAlignment.Out)
                        {
                            yo = cwsw ? -sz.Height : 0.0f;
                        }
                        else if (al == C1GaugeAlignment.In)
                        {
                            yo = cwsw ? 0.0f : -sz.Height;
                        }
                    }
                }

                // The anchor plus shadow shift is the turning point for both the drawing and the
                // hit region.
                float xx = (float)(x + x2);
                float yy = (float)(y + y2);
                g.TranslateTransform(xx, yy);
                g.RotateTransform((float)tang);
                g.DrawString(str, font, brush, xo, yo);
                g.ResetTransform();
                if (!shadow)
                {
                    Matrix matrix = new Matrix();
                    matrix.Translate(xx, yy);
                    matrix.Rotate((float)tang);
                    var reg = new Region(new RectangleF(xo, yo, sz.Width, sz.Height));
                    reg.Transform(matrix);
                    matrix.Dispose();
                    spot = new HitTestSpot(this);
                    spot.AppendRegion(reg);
                    reg.Dispose();
                }
            }

            // Disposal follows the same rule as on a radial gauge: the brush always, the font only
            // when created here.
            brush.Dispose();
            if (!Double.IsNaN(fsize))
            {
                font.Dispose();
            }
        }

        /// <summary>
        /// Looks the name up first in the owner's shared fonts and then in the container's. Returns
        /// null when the name is empty or found in neither.
        /// </summary>
        private CommonFont GetCommonFont()
        {
            CommonFont cf = null;
            string s = CommonFontName;
            if (s.Length > 0)
            {
                cf = Owner.CommonFonts[s];
                if (cf == null)
                {
                    cf = Owner.GaugeContainer.CommonFonts[s];
                }
            }

            return cf;
        }

        #endregion
    }
}
