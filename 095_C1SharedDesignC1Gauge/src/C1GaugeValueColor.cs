/*
 * Pairs a colour and opacity with either a gauge value or a pointer index. Load and Save carry the
 * full state as a valueColor element. LoadView and SaveView carry only the appearance, written
 * under the ViewTag that each instance gets at construction. Setters ask the owner, if any, to
 * redraw. ColorIntFore and ColorIntBack turn the stored colour into a paint colour: when no colour
 * is set they use the container's fore or back colour, and they apply opacity as alpha.
 */
using System;
using System.Xml;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace C1.Shared.Design.C1Gauge
{
    internal class C1GaugeValueColor : ICloneable
    {
        /// <summary>
        /// Defaults are a NaN value and pointer index -1, so the item is bound to neither, plus an
        /// empty colour and full opacity.
        /// </summary>
        public C1GaugeValueColor()
            : this(double.NaN, -1, Color.Empty, 1)
        {
        }
        public C1GaugeValueColor(double value, Color color, double opacity)
            : this(value, -1, color, opacity)
        {
        }

        private IGaugeElementOwner _owner;
        private long _viewTag;
        private double _value = double.NaN;
        private double _innerValue;
        private int _pointerIndex = -1;
        private double _opacity = 1.0;
        private Color _color = Color.Empty;

        private int _position;

        /// <summary>
        /// Each instance built here gets a freshly generated ViewTag; the overload below keeps the
        /// tag it is given.
        /// </summary>
        public C1GaugeValueColor(double value, int pointerIndex, Color color, double opacity)
        {
            _viewTag = GaugeUtil.GenerateViewTag();
            _value = value;
            _pointerIndex = pointerIndex;
            _color = color;
            _opacity = opacity;
        }

        public C1GaugeValueColor(double value, int pointerIndex, Color color, double opacity, long viewTag)
        {
            _viewTag = viewTag;
            _value = value;
            _pointerIndex = pointerIndex;
            _color = color;
            _opacity = opacity;
        }

        /// <summary>
        /// An opacity outside 0..1 in the XML is ignored by the setter and the current value is
        /// kept; value and pointer index are taken as read.
        /// </summary>
        internal void Load(XmlNode node)
        {
            ViewTag = XmlUtil.ReadViewTag(node);
            Value = XmlUtil.Read(node, "value", double.NaN);
            PointerIndex = XmlUtil.Read(node, "pointerIndex", -1);

            string color = XmlUtil.Read(node, "color", String.Empty);
            if (color.Length > 0)
            {
                Color = GaugeUtil.ParseColor(color);
            }
            else
            {
                ResetColor();
            }

            Opacity = XmlUtil.Read(node, "opacity", 1.0);
        }

        internal void Save(XmlWriter writer)
        {
            writer.WriteStartElement("valueColor");

            XmlUtil.WriteViewTag(writer, ViewTag);
            XmlUtil.Write(writer, "value", Value, double.NaN);
            XmlUtil.Write(writer, "pointerIndex", PointerIndex, -1);
            if (ShouldSerializeColor())
            {
                writer.WriteAttributeString("color", GaugeUtil.FormatColor(Color));
            }
            XmlUtil.Write(writer, "opacity", Opacity, 1.0);

            writer.WriteEndElement();
        }

        /// <summary>
        /// Reads only the appearance. The view tag is not read here, and value and pointer index
        /// are left unchanged.
        /// </summary>
        internal void LoadView(XmlNode node)
        {
            string color = XmlUtil.Read(node, "color", String.Empty);
            if (color.Length > 0)
            {
                Color = GaugeUtil.ParseColor(color);
            }
            else
            {
                ResetColor();
            }

            Opacity = XmlUtil.Read(node, "opacity", 1.0);
        }

        internal void SaveView(XmlWriter writer)
        {
            writer.WriteStartElement("valueColorView");

            XmlUtil.WriteViewTag(writer, ViewTag);
            if (ShouldSerializeColor())
            {
                writer.WriteAttributeString("color", GaugeUtil.FormatColor(Color));
            }
            XmlUtil.Write(writer, "opacity", Opacity, 1.0);

            writer.WriteEndElement();
        }

        /// <summary>
        /// The clone receives a new ViewTag and no owner, so it requests no redraw until OwnerInner
        /// is assigned.
        /// </summary>
        object ICloneable.Clone()
        {
            return new C1GaugeValueColor(_value, _pointerIndex, _color, _opacity);
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public object Owner
        {
            get
            {
                return _owner;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public long ViewTag
        {
            get
            {
                return _viewTag;
            }
            set
            {
                _viewTag = value;
            }
        }

        [DefaultValue(double.NaN)]
        public double Value
        {
            get
            {
                return _value;
            }
            set
            {
                // Equals treats NaN as equal to NaN, so assigning NaN to a NaN value does not
                // redraw.
                if (!_value.Equals(value))
                {
                    _value = value;
                    Redraw();
                }
            }
        }

        [DefaultValue(-1)]
        public int PointerIndex
        {
            get
            {
                return _pointerIndex;
            }
            set
            {
                if (_pointerIndex != value)
                {
                    _pointerIndex = value;
                    Redraw();
                }
            }
        }

        public Color Color
        {
            get
            {
                return _color;
            }
            set
            {
                if (_color != value)
                {
                    _color = value;
                    Redraw();
                }
            }
        }
        protected bool ShouldSerializeColor()
        {
            return Color != Color.Empty;
        }
        protected void ResetColor()
        {
            Color = Color.Empty;
        }

        [TypeConverter(typeof(OpacityConverter))]
        [DefaultValue(1.0)]
        public double Opacity
        {
            get
            {
                return _opacity;
            }
            set
            {
                if (_opacity != value)
                {
                    if (value >= 0.0 && value <= 1.0)
                    {
                        _opacity = value;
                        Redraw();
                    }
                }
            }
        }

        /// <summary>
        /// Produces, for example, "[25]: c" for a value binding or "&lt;2&gt;: c" for a pointer
        /// binding, where c is FormatColor's text, and "[NaN]: c" when bound to neither. A value
        /// takes precedence over a pointer index, and an opacity of 0.5 appends " (*0.5)". Numbers
        /// are formatted with the current culture.
        /// </summary>
        public override string ToString()
        {
            string s = GaugeUtil.FormatColor(_color);
            if (!double.IsNaN(_value))
            {
                s = String.Format("[{0}]: {1}", _value, s);
            }
            else if (_pointerIndex >= 0)
            {
                s = String.Format("<{0}>: {1}", _pointerIndex, s);
            }
            else
            {
                s = String.Format("[NaN]: {0}", s);
            }
            if (_opacity != 1.0)
            {
                s = String.Format("{0} (*{1})", s, _opacity);
            }
            return s;
        }

        /// <summary>
        /// Plain storage that requests no redraw; this class itself never reads InnerValue or
        /// Position.
        /// </summary>
        internal double InnerValue
        {
            get
            {
                return _innerValue;
            }
            set
            {
                _innerValue = value;
            }
        }

        internal int Position
        {
            get
            {
                return _position;
            }
            set
            {
                _position = value;
            }
        }

        /// <summary>
        /// Needs an owner when the colour is empty. An opacity of 0.5 sets the alpha to (int)(127.5
        /// + 0.5) = 128; at 1.0 the colour keeps its own alpha.
        /// </summary>
        internal Color ColorIntFore
        {
            get
            {
                Color color = _color;
                if (color.IsEmpty)
                {
                    color = _owner.GaugeContainer.ForeColor;
                }
                if (_opacity < 1.0)
                {
                    color = Color.FromArgb(
                        (int)(_opacity * 255.0 + 0.5),
                        color);
                }
                return color;
            }
        }
        /// <summary>
        /// Works like ColorIntFore but falls back to the container's BackColor.
        /// </summary>
        internal Color ColorIntBack
        {
            get
            {
                Color color = _color;
                if (color.IsEmpty)
                {
                    color = _owner.GaugeContainer.BackColor;
                }
                if (_opacity < 1.0)
                {
                    color = Color.FromArgb(
                        (int)(_opacity * 255.0 + 0.5),
                        color);
                }
                return color;
            }
        }

        /// <summary>
        /// While null, the setters make no redraw requests.
        /// </summary>
        internal IGaugeElementOwner OwnerInner
        {
            get
            {
                return _owner;
            }
            set
            {
                _owner = value;
            }
        }

        internal void Redraw()
        {
            if (_owner != null)
            {
                _owner.Redraw(true);
            }
        }
    }
}
