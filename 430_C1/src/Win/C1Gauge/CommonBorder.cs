/*
 * Holds a named, reusable border definition made of a line style, a thickness and a color, which
 * can be written to and read from a commonBorder XML element and cloned through the CommonItem
 * base. Each property setter stores a changed value and then calls NotifyOwner, so the owning node
 * is asked to refresh. Load assigns through those same setters, so one load can raise several
 * notifications, and the setter checks also apply to values read from XML. Save leaves out line
 * style and color when they hold Solid and Color.Empty, and Load puts those defaults back when the
 * attribute is missing.
 */
using System;
using System.Drawing;
using System.Xml;
using C1.Win.C1Gauge.Localization;
using System.ComponentModel;

namespace C1.Win.C1Gauge
{
    /// <include file='C1.Win.C1Gauge.doc.xml' path='Doc/Types[@name="CommonBorder"]'/>
    public class CommonBorder : CommonItem
    {
        /// <summary>
        /// Zero is never stored here: the Thickness setter ignores 0, so this field keeps 0.1 or
        /// the last non-zero value assigned.
        /// </summary>
        private double _thickness = 0.1; // In logical units; negative value indicates pixel width
        private C1GaugeBorderStyle _lineStyle = C1GaugeBorderStyle.Solid;
        /// <summary>
        /// Color.Empty is the unset state. ShouldSerializeColor treats it as nothing to write, and
        /// ResetColor returns the border to it.
        /// </summary>
        private Color _color = Color.Empty;

        /// <summary>
        /// Creates new instance of <see cref="CommonBorder"/> class.
        /// </summary>
        public CommonBorder()
        {
        }

        #region Persistence

        /// <summary>
        /// Attributes are read in order, and a value that a setter rejects leaves the current value
        /// in place. For example, thickness="0" keeps the thickness the instance already had. An
        /// unknown lineStyle name makes Enum.Parse throw, and then thickness and color are not
        /// read.
        /// </summary>
        internal override void Load(XmlNode node)
        {
            Name = GaugeXmlHelper.ReadStringAttribute(node, "name", string.Empty);
            // An empty or missing lineStyle means Solid, which is the value Save leaves out.
            string lineStyle = GaugeXmlHelper.ReadStringAttribute(node, "lineStyle", string.Empty);
            if (lineStyle.Length > 0)
                this.LineStyle = (C1GaugeBorderStyle)Enum.Parse(typeof(C1GaugeBorderStyle), lineStyle);
            else
                this.LineStyle = C1GaugeBorderStyle.Solid;
            this.Thickness = GaugeXmlHelper.ReadDoubleAttribute(node,
                "thickness", 0.1);
            // A missing color resets the border to Color.Empty instead of keeping the earlier
            // color, so loading into a reused instance clears it.
            string color = GaugeXmlHelper.ReadStringAttribute(node, "color", string.Empty);
            if (color.Length > 0)
                this.Color = GaugeUtils.StringToColor(color);
            else
                this.ResetColor();
        }

        /// <summary>
        /// Writes one commonBorder element whose attribute names and defaults are the ones Load
        /// reads back.
        /// </summary>
        internal override void Save(XmlWriter writer)
        {
            writer.WriteStartElement("commonBorder");
            
            GaugeXmlHelper.WriteStringAttribute(writer, "name", this.Name, string.Empty);
            // Solid is left out here; Load turns a missing lineStyle back into Solid.
            if (this.LineStyle != C1GaugeBorderStyle.Solid)
                writer.WriteAttributeString("lineStyle", this.LineStyle.ToString());
            GaugeXmlHelper.WriteDoubleAttribute(writer, "thickness", this.Thickness, 0.1);
            if (this.ShouldSerializeColor())
                writer.WriteAttributeString("color", GaugeUtils.ColorToString(this.Color));
            
            writer.WriteEndElement();
        }

        #endregion

        internal override CommonItem CreateInstance()
        {
            return new CommonBorder();
        }

        /// <summary>
        /// Copies the fields directly, skipping the setters, so there is no validation and no owner
        /// notification. Name is not copied. The cast throws InvalidCastException if the item
        /// passed in is not a CommonBorder.
        /// </summary>
        internal override void CopySettingsFrom(CommonItem cbi)
        {
            CommonBorder b = (CommonBorder)cbi;
            this._lineStyle = b._lineStyle;
            this._thickness = b._thickness;
            this._color = b._color;
        }

        #region Public Properties

        /// <summary>
        /// Specifies the style of lines drawn with border.
        /// </summary>
        [DefaultValue(C1GaugeBorderStyle.Solid)]
        [
        C1Category("Border"),
        C1Description("CommonBorder.LineStyle", "Specifies the style of lines drawn with a border."),
        ]
        public C1GaugeBorderStyle LineStyle
        {
            get
            {
                return _lineStyle;
            }
            set
            {
                // Assigning the current style again does nothing, so the owner is notified only on
                // a real change.
                if (_lineStyle != value)
                {
                    _lineStyle = value;
                    NotifyOwner();
                }
            }
        }

        /// <summary>
        /// Gets or sets Thickness of Border.
        /// </summary>
        [C1Category("Border")]
        [DefaultValue(0.1)]
        [C1Description("CommonBorder.Thickness", "Specifies the logical thickness of the border. Negative value specifies the border width in pixels.")]
        public double Thickness
        {
            get
            {
                return _thickness;
            }
            set
            {
                // Zero is ignored, so Thickness = 0 keeps 0.1 on a new instance. Negative values
                // such as -2 are stored exactly as given.
                if (_thickness != value && value != 0)
                {
                    _thickness = value;
                    NotifyOwner();
                }
            }
        }

        /// <summary>
        /// Specifies the Color of Border.
        /// </summary>
        [
        C1Category("Border"),
        C1Description("CommonBorder.Color", "Specifies the Color of the border."),
        ]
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
                    NotifyOwner();
                }
            }
        }
        
        #endregion

        #region Designer Serialization

        /// <summary>
        /// Indicates whether Color property should be serialized.
        /// </summary>
        protected bool ShouldSerializeColor()
        {
            return this.Color != Color.Empty;
        }

        /// <summary>
        /// Resets Color property to its default value.
        /// </summary>
        protected void ResetColor()
        {
            this.Color = Color.Empty;
        }

        #endregion
    }
}
