/*
 * Holds a named label font: a text color, an optional Font object and a scalable size in logical
 * units, saved as a commonFont element and cloned through CommonItem. The Font is written and read
 * as a string through the Font TypeConverter with the invariant culture, so a saved file parses
 * the same way under different regional settings. Load sets each value through its property
 * setter, so the setter rules also apply to XML input. FontSize uses NaN as its default and
 * accepts only NaN or a positive value.
 */
using System.Drawing;
using System.Xml;
using System.ComponentModel;
using C1.Win.C1Gauge.Localization;

namespace C1.Win.C1Gauge
{
    /// <summary>
    /// Specifies the common font used for various labels.
    /// </summary>
    public class CommonFont : CommonItem
    {
        /// <summary>
        /// NaN is the default, and it is the only non-positive value the FontSize setter accepts.
        /// </summary>
        private double _fontSize = double.NaN;
        private Color _color = Color.Empty;
        /// <summary>
        /// Null means no font is set. Save then writes no font attribute, and Load sets null again
        /// when the attribute is missing.
        /// </summary>
        private Font _font;

        /// <summary>
        /// Creates new instance of <see cref="CommonFont"/> class.
        /// </summary>
        public CommonFont()
        {
        }

        #region Persistence

        /// <summary>
        /// A missing color resets to Color.Empty and a missing font sets null, so loading into a
        /// reused instance clears earlier values instead of keeping them.
        /// </summary>
        internal override void Load(XmlNode node)
        {
            this.Name = GaugeXmlHelper.ReadStringAttribute(node, "name", string.Empty);
            string color = GaugeXmlHelper.ReadStringAttribute(node, "color", string.Empty);
            if (color.Length > 0)
                this.Color = GaugeUtils.StringToColor(color);
            else
                this.ResetColor();
            string font = GaugeXmlHelper.ReadStringAttribute(node, "font", string.Empty);
            if (font.Length > 0)
            {
                TypeConverter convert = TypeDescriptor.GetConverter(typeof(Font));
                // The invariant culture keeps number formatting, such as the decimal separator in
                // the size, the same as Save writes it.
                this.Font = (Font)convert.ConvertFromString(null, System.Globalization.CultureInfo.InvariantCulture, font);
            }
            else
                this.Font = null;
            // A fontSize of 0 or below in the XML is dropped by the setter, leaving the current
            // size.
            this.FontSize = GaugeXmlHelper.ReadDoubleAttribute(node, "fontSize", double.NaN);
        }

        internal override void Save(XmlWriter writer)
        {
            writer.WriteStartElement("commonFont");
            
            GaugeXmlHelper.WriteStringAttribute(writer, "name", this.Name, string.Empty);
            if (this.ShouldSerializeColor())
                writer.WriteAttributeString("color", GaugeUtils.ColorToString(this.Color));
            if (this.Font != null)
            {
                // Uses the same converter and culture as Load, so the string read back parses to
                // an equivalent Font.
                string fontString = TypeDescriptor.GetConverter(
                    typeof(Font)).ConvertToString(null, System.Globalization.CultureInfo.InvariantCulture, this.Font);
                writer.WriteAttributeString("font", fontString);
            }
            GaugeXmlHelper.WriteDoubleAttribute(writer, "fontSize", this.FontSize, double.NaN);
            
            writer.WriteEndElement();
        }

        #endregion

        internal override CommonItem CreateInstance()
        {
            return new CommonFont();
        }

        /// <summary>
        /// Fields are assigned directly, with no notification. The Font is copied by reference, so
        /// the copy and the source share one Font object. Name is not copied.
        /// </summary>
        internal override void CopySettingsFrom(CommonItem cbi)
        {
            CommonFont cf = (CommonFont)cbi;
            this._color = cf._color;
            this._font = cf._font;
            this._fontSize = cf._fontSize;
        }

        #region Public Properties

        /// <summary>
        /// Specifies the Color used to display text labels.
        /// </summary>
        [C1Category("Font")]
        [C1Description("CommonFont.Color", "Specifies the Color used to display text labels.")]
        public Color Color
        {
            get
            {
                return this._color;
            }
            set
            {
                if (this._color != value)
                {
                    this._color = value;
                    NotifyOwner();
                }
            }
        }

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


        /// <summary>
        /// Specifies the font used to display text labels.
        /// </summary>
        [C1Category("Font")]
        [DefaultValue(null)]
        [Localizable(true)]
        [C1Description("CommonFont.Font", "Specifies the font used to display text labels.")]
        public Font Font
        {
            get
            {
                return this._font;
            }
            set
            {
                // Compares references, so an equal but separate Font instance, such as one just
                // parsed by Load, still counts as a change.
                if (!object.ReferenceEquals(this._font, value))
                {
                    this._font = value;
                    NotifyOwner();
                }
            }
        }

        /// <summary>
        /// Represents the scalable font size in logical units.
        /// </summary>
        [C1Category("Font")]
        [DefaultValue(double.NaN)]
        [C1Description("CommonFont.FontSize", "Logical value representing the scalable font size.")]
        public double FontSize
        {
            get
            {
                return this._fontSize;
            }
            set
            {
                if (this._fontSize != value)
                {
                    // Accepts NaN or a positive size. A value such as 0 or -3 is ignored and the
                    // old size stays.
                    if (double.IsNaN(value) || value > 0)
                    {
                        this._fontSize = value;
                        NotifyOwner();
                    }
                }
            }
        }
        #endregion
    }
}
