/*
 * Holds a reusable shadow setting and reads and writes it as a "commonShadow" XML element. The
 * setting is an opacity, a color, an X and a Y offset, and a visibility flag. The numbers default
 * to NaN and the color to Color.Empty; Load falls back to these values for missing attributes, and
 * Save passes them as defaults. Setters compare with double.Equals, under which NaN equals NaN, so
 * assigning NaN to a value that is already NaN counts as no change and does not redraw.
 * CopySettingsFrom copies the fields directly, with no checks and no redraw.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Xml;
using C1.Web.UI;

namespace C1.Shared.Design.C1Gauge
{
	internal class CommonShadow : CommonItem
	{
        private double _opacity = double.NaN;
        private Color _color = Color.Empty;
        private double _offsetX = double.NaN;
        private double _offsetY = double.NaN;
        /// <summary>
        /// The flag starts false, matching the DefaultValue and the Load fallback, so a shadow is
        /// not visible until set.
        /// </summary>
        private bool _visible;

        internal override void Load(XmlNode node)
        {
            this.Name = XmlUtil.Read(node, "name", string.Empty);

            // load opacity
            this.Opacity = XmlUtil.Read(node, "opacity", double.NaN);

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

            // load offsetX
            this.OffsetX = XmlUtil.Read(node, "offsetX", double.NaN);

            // load offsetY
            this.OffsetY = XmlUtil.Read(node, "offsetY", double.NaN);

            // load visible
            this.Visible = XmlUtil.Read(node, "visible", false);
        }

        internal override void Save(XmlWriter writer)
        {
            writer.WriteStartElement("commonShadow");

            // save name
            XmlUtil.Write(writer, "name", this.Name, string.Empty);

            // save opacity
            XmlUtil.Write(writer, "opacity", this.Opacity, double.NaN);

            // save color
            if (this.ShouldSerializeColor())
            {
                writer.WriteAttributeString("color", GaugeUtil.FormatColor(this.Color));
            }

            // save offsetX
            XmlUtil.Write(writer, "offsetX", this.OffsetX, double.NaN);

            // save offsetY
            XmlUtil.Write(writer, "offsetY", this.OffsetY, double.NaN);

            // save visible
            XmlUtil.Write(writer, "visible", this.Visible, false);

            writer.WriteEndElement();
        }

        internal override CommonItem CreateInstance()
        {
            return new CommonShadow();
        }

        internal override void CopySettingsFrom(CommonItem cbi)
        {
            // The cast throws InvalidCastException for other item types. Name is not copied, and
            // assigning straight to the fields skips the opacity range check and Redraw.
            CommonShadow ci = (CommonShadow)cbi;
            this._opacity = ci._opacity;
            this._color = ci._color;
            this._offsetX = ci._offsetX;
            this._offsetY = ci._offsetY;
            this._visible = ci._visible;
        }

        [DefaultValue(double.NaN)]
        public double Opacity
        {
            get
            {
                return this._opacity;
            }

            set
            {
                if (!this._opacity.Equals(value))
                {
                    // Opacity accepts 0..1 inclusive or NaN. For example, if the current value is
                    // NaN, setting NaN again stops at the Equals check, while 1.2 passes that
                    // check but fails this one and is dropped.
                    if (((value >= 0.0) && (value <= 1.0)) || (double.IsNaN(value)))
                    {
                        this._opacity = value;
                        this.Redraw();
                    }
                }
            }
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
            // This reads the field rather than the Color property; both return the same value.
            return (this._color != Color.Empty);
        }

        protected void ResetColor()
        {
            this.Color = Color.Empty;
        }

        [DefaultValue(double.NaN)]
        public double OffsetX
        {
            get
            {
                return this._offsetX;
            }

            set
            {
                // Offsets have no range check, so negatives, infinities and NaN are all stored
                // when they differ from the current value.
                if (!this._offsetX.Equals(value))
                {
                    this._offsetX = value;
                    this.Redraw();
                }
            }
        }

        [DefaultValue(double.NaN)]
        public double OffsetY
        {
            get
            {
                return this._offsetY;
            }

            set
            {
                if (!this._offsetY.Equals(value))
                {
                    this._offsetY = value;
                    this.Redraw();
                }
            }
        }

        [DefaultValue(false)]
        public bool Visible
        {
            get
            {
                return this._visible;
            }

            set
            {
                if (this._visible != value)
                {
                    this._visible = value;
                    this.Redraw();
                }
            }
        }
    }
}
