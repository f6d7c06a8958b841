/*
 * Holds a named border setting (line style, thickness and color) that can be shared as a common
 * item. It reads and writes these settings as attributes of a "commonBorder" XML element and asks
 * for a redraw whenever a property actually changes. Load and Save treat Solid, 0.1 and
 * Color.Empty as defaults: Save leaves out the style and color attributes at those values, and
 * Load restores them when the attributes are missing.
 */
namespace C1.Shared.Design.C1Gauge
{
    using System;
    using System.Xml;
    using System.Drawing;
    using System.ComponentModel;
    using C1.Win.C1Gauge;

    internal class CommonBorder : CommonItem
    {
        /// <summary>
        /// Default thickness. The same 0.1 is the fallback in Load, the default passed in Save and
        /// the DefaultValue attribute, so all four must change together.
        /// </summary>
        private double _thickness = 0.1;
        private C1GaugeBorderStyle _lineStyle = C1GaugeBorderStyle.Solid;
        /// <summary>
        /// Color.Empty means "no color set"; ShouldSerializeColor and ResetColor rely on it.
        /// </summary>
        private Color _color = Color.Empty;

        public CommonBorder()
        { }

        internal override void Load(XmlNode node)
        {
            Name = XmlUtil.Read(node, "name", string.Empty);
            string value = XmlUtil.Read(node, "lineStyle", string.Empty);
            if (value.Length > 0)
            {
                // Enum.Parse throws on a name that is not a C1GaugeBorderStyle member, so a bad
                // attribute stops the load after Name has already been set.
                LineStyle = (C1GaugeBorderStyle)Enum.Parse(typeof(C1GaugeBorderStyle), value);
            }
            else
            {
                LineStyle = C1GaugeBorderStyle.Solid;
            }
            // A stored thickness of 0 is ignored by the setter, which leaves the previous
            // thickness in place.
            Thickness = XmlUtil.Read(node, "thickness", 0.1);
            value = XmlUtil.Read(node, "color", string.Empty);
            if (value.Length > 0)
            {
                Color = GaugeUtil.ParseColor(value);
            }
            else
            {
                ResetColor();
            }
        }

        internal override void Save(XmlWriter writer)
        {
            writer.WriteStartElement("commonBorder");
            XmlUtil.Write(writer, "name", Name, string.Empty);
            if (LineStyle != C1GaugeBorderStyle.Solid)
            {
                writer.WriteAttributeString("lineStyle", LineStyle.ToString());
            }
            XmlUtil.Write(writer, "thickness", Thickness, 0.1);
            if (ShouldSerializeColor())
            {
                writer.WriteAttributeString("color", GaugeUtil.FormatColor(Color));
            }
            writer.WriteEndElement();
        }

        internal override CommonItem CreateInstance()
        {
            return new CommonBorder();
        }

        /// <summary>
        /// Copies the three settings straight into the fields, so no Redraw is raised and Name
        /// stays unchanged. The cast throws InvalidCastException if the source is another
        /// CommonItem type.
        /// </summary>
        internal override void CopySettingsFrom(CommonItem cbi)
        {
            CommonBorder commonBorder = (CommonBorder)cbi;
            _lineStyle = commonBorder._lineStyle;
            _thickness = commonBorder._thickness;
            _color = commonBorder._color;
        }

        [DefaultValue(C1GaugeBorderStyle.Solid)]
        public C1GaugeBorderStyle LineStyle
        {
            get
            {
                return _lineStyle;
            }

            set
            {
                if (_lineStyle != value)
                {
                    _lineStyle = value;
                    Redraw();
                }
            }
        }

        [DefaultValue(0.1)]
        public double Thickness
        {
            get
            {
                return _thickness;
            }

            set
            {
                // Zero is rejected silently and an equal value skips the redraw; negative values
                // are accepted.
                if (_thickness != value && value != 0)
                {
                    _thickness = value;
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

        /// <summary>
        /// Follows the designer ShouldSerialize/Reset naming pattern for Color, which has no
        /// DefaultValue attribute. Save uses the same check to decide whether to write the color
        /// attribute.
        /// </summary>
        protected bool ShouldSerializeColor()
        {
            return Color != Color.Empty;
        }

        protected void ResetColor()
        {
            Color = Color.Empty;
        }
    }
}
