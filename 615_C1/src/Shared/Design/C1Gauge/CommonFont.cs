/*
 * Holds a reusable gauge font setting and reads and writes it as a "commonFont" XML element. The
 * setting is a color, a Font and a separate numeric size. Load sets every property and falls back
 * to Color.Empty, no Font and a NaN size when attributes are missing. Save writes the color and
 * font only when they are set. Setters store a value and redraw only on a change, while
 * CopySettingsFrom copies the fields directly without redrawing.
 */
using System.Drawing;
using System.ComponentModel;
using System.Xml;
using System.Globalization;
using C1.Web.UI;

namespace C1.Shared.Design.C1Gauge
{
    internal class CommonFont : CommonItem
    {
        private Color _color = Color.Empty;
        private Font _font;
        /// <summary>
        /// NaN is the default size: it is the field initializer, the Load fallback, the default
        /// passed to Save and the DefaultValue. The setter accepts NaN alongside positive numbers.
        /// </summary>
        private double _fontSize = double.NaN;

        internal override void Load(XmlNode node)
        {
            this.Name = XmlUtil.Read(node, "name", string.Empty);

            // load color
            string str = XmlUtil.Read(node, "color", string.Empty);
            if (str.Length > 0)
            {
                this.Color = GaugeUtil.ParseColor(str);
            }
            else
            {
                this.ResetColor();
            }

            // load font
            str = XmlUtil.Read(node, "font", string.Empty);
            if (str.Length > 0)
            {
                TypeConverter c = TypeDescriptor.GetConverter(typeof(Font));
                // This uses the Font TypeConverter with InvariantCulture, the same converter and
                // culture Save uses. The stored string therefore does not depend on the current
                // thread's culture, for example the decimal separator in a point size.
                this.Font = (Font)c.ConvertFromString(null, CultureInfo.InvariantCulture, str);
            }
            else
            {
                // A missing font attribute clears Font to null instead of keeping an earlier font.
                this.Font = null;
            }

            // load fontSize
            this.FontSize = XmlUtil.Read(node, "fontSize", double.NaN);
        }

        internal override void Save(XmlWriter writer)
        {
            writer.WriteStartElement("commonFont");

            // save name
            XmlUtil.Write(writer, "name", this.Name, string.Empty);

            // save color
            if (this.ShouldSerializeColor())
            {
                writer.WriteAttributeString("color", GaugeUtil.FormatColor(this.Color));
            }

            // save font
            if (this.Font != null)
            {
                TypeConverter c = TypeDescriptor.GetConverter(typeof(Font));
                string str = c.ConvertToString(null, CultureInfo.InvariantCulture, this.Font);
                writer.WriteAttributeString("font", str);
            }

            // save fontSize
            XmlUtil.Write(writer, "fontSize", this.FontSize, double.NaN);

            writer.WriteEndElement();
        }

        internal override CommonItem CreateInstance()
        {
            return new CommonFont();
        }

        internal override void CopySettingsFrom(CommonItem cbi)
        {
            // The cast fails with InvalidCastException for other item types. The Font object is
            // shared with the source rather than cloned, and Name is not copied.
            CommonFont ci = (CommonFont)cbi;
            this._color = ci._color;
            this._font = ci._font;
            this._fontSize = ci._fontSize;
        }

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
                    this.Redraw();
                }
            }
        }

        protected bool ShouldSerializeColor()
        {
            return (this.Color != Color.Empty);
        }

        protected void ResetColor()
        {
            this.Color = Color.Empty;
        }


        [DefaultValue(null)]
        [Localizable(true)]
        public Font Font
        {
            get
            {
                return this._font;
            }

            set
            {
                if (this._font != value)
                {
                    this._font = value;
                    this.Redraw();
                }
            }
        }

        [DefaultValue(double.NaN)]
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
                    // Zero and negative sizes are ignored, leaving the previous size, while NaN or
                    // any positive value is stored. For example, FontSize = 0 keeps 12 in place,
                    // and FontSize = double.NaN returns the size to its default.
                    if ((double.IsNaN(value)) || (value > 0))
                    {
                        this._fontSize = value;
                        this.Redraw();
                    }
                }
            }
        }
    }
}
