/*
 * Holds the settings of a reusable gauge fill and moves them to and from a "commonFilling" XML
 * element. The settings are a brush type, two colors each with its own opacity, a swap flag, a
 * hatch style, a texture image and a wrap mode. Load assigns every property through its setter and
 * falls back to the same defaults that Save compares against, so the enum and color attributes are
 * written only when they differ from those defaults. Each property that owns a field stores a new
 * value only when it differs from the current one, and then calls Redraw. CopySettingsFrom writes
 * the fields directly, so it neither validates nor redraws.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Xml;
using C1.Web.UI;

namespace C1.Shared.Design.C1Gauge
{
	/// <summary>
	/// The defaults are a solid brush, empty colors at full opacity, backward-diagonal hatching and
	/// tiling. The field initializers, the DefaultValue attributes, the Load fallbacks and the Save
	/// checks all repeat these values, so a change to one needs the same change in all four places.
	/// </summary>
	internal class CommonFilling : CommonItem
	{
        private Color _color = Color.Empty;
        private double _opacity = 1.0;
        private double _opacity2 = 1.0;
        private Color _color2 = Color.Empty;
        private C1GaugeBrushType _brushType = C1GaugeBrushType.SolidColor;
        private C1GaugeHatchStyle _hatchStyle = C1GaugeHatchStyle.BackwardDiagonal;
        private Image _textureImage;
        /// <summary>
        /// This field has no initializer, so it starts at the WrapMode member with value 0. That
        /// member is Tile, which matches the DefaultValue attribute and the Load fallback.
        /// </summary>
        private WrapMode _wrapMode;
        private bool _swapColors;

        internal override void Load(XmlNode node)
        {
            this.Name = XmlUtil.Read(node, "name", string.Empty);

            // load brush type
            string str = XmlUtil.Read(node, "brushType", string.Empty);
            if (str.Length > 0)
            {
                // Enum.Parse is case-sensitive and throws ArgumentException for a name that is not
                // a C1GaugeBrushType member, which stops the rest of Load. Save writes the same
                // ToString name, so saved files parse back.
                this.BrushType = (C1GaugeBrushType)Enum.Parse(typeof(C1GaugeBrushType), str);
            }
            else
            {
                this.BrushType = C1GaugeBrushType.SolidColor;
            }

            // load color
            str = XmlUtil.Read(node, "color", string.Empty);
            if (str.Length > 0)
            {
                this.Color = GaugeUtil.ParseColor(str);
            }
            else
            {
                // A missing or empty color attribute resets the color to Color.Empty instead of
                // keeping the previous one, so loading onto a used instance does not keep an old
                // color.
                this.ResetColor();
            }

            // load opacity
            this.Opacity = XmlUtil.Read(node, "opacity", 1.0);

            // load color2
            str = XmlUtil.Read(node, "color2", string.Empty);
            if (str.Length > 0)
            {
                this.Color2 = GaugeUtil.ParseColor(str);
            }
            else
            {
                this.ResetColor2();
            }

            // load opacity2
            this.Opacity2 = XmlUtil.Read(node, "opacity2", 1.0);

            // load swap colors flag
            this.SwapColors = XmlUtil.Read(node, "swapColors", false);

            // load hatch style
            str = XmlUtil.Read(node, "hatchStyle", string.Empty);
            if (str.Length > 0)
            {
                this.HatchStyle = (C1GaugeHatchStyle)Enum.Parse(typeof(C1GaugeHatchStyle), str);
            }
            else
            {
                this.HatchStyle = C1GaugeHatchStyle.BackwardDiagonal;
            }

            // load wrap mode
            str = XmlUtil.Read(node, "wrapMode", string.Empty);
            if (str.Length > 0)
            {
                this.WrapMode = (WrapMode)Enum.Parse(typeof(WrapMode), str);
            }
            else
            {
                this.WrapMode = WrapMode.Tile;
            }

            // load texture image
            this.TextureImage = XmlUtil.ReadImage(node, "textureImage");
        }

        internal override void Save(XmlWriter writer)
        {
            // This opens the element that the matching WriteEndElement closes. The attribute names
            // written below are the same ones Load reads back.
            writer.WriteStartElement("commonFilling");

            // save name
            XmlUtil.Write(writer, "name", this.Name, string.Empty);
            
            // save brush type
            if (this.BrushType != C1GaugeBrushType.SolidColor)
            {
                // The attribute is omitted for SolidColor because Load treats a missing brushType
                // as SolidColor.
                writer.WriteAttributeString("brushType", this.BrushType.ToString());
            }

            // save color
            if (this.ShouldSerializeColor())
            {
                // Color.Empty is never written; on Load, ResetColor turns the missing attribute
                // back into Color.Empty.
                writer.WriteAttributeString("color", GaugeUtil.FormatColor(this.Color));
            }

            // save opacity
            XmlUtil.Write(writer, "opacity", this.Opacity, 1.0);

            // save color2
            if (this.ShouldSerializeColor2())
            {
                writer.WriteAttributeString("color2", GaugeUtil.FormatColor(this.Color2));
            }

            // save opacity2
            XmlUtil.Write(writer, "opacity2", this.Opacity2, 1.0);

            // save swap colors flag
            XmlUtil.Write(writer, "swapColors", this.SwapColors, false);

            // save hatch style
            if (this.HatchStyle != C1GaugeHatchStyle.BackwardDiagonal)
            {
                // HatchStyle and WrapMode follow the same rule as BrushType: each is written only
                // when it differs from the value Load uses for a missing attribute.
                writer.WriteAttributeString("hatchStyle", this.HatchStyle.ToString());
            }

            // save wrap mode
            if (this.WrapMode != WrapMode.Tile)
            {
                writer.WriteAttributeString("wrapMode", this.WrapMode.ToString());
            }

            // save texture image
            XmlUtil.WriteImage(writer, "textureImage", this.TextureImage);

            writer.WriteEndElement();
        }

        internal override CommonItem CreateInstance()
        {
            // A new instance starts from the field initializers above, not from this instance's
            // values.
            return new CommonFilling();
        }

        internal override void CopySettingsFrom(CommonItem cbi)
        {
            // The cast throws InvalidCastException unless cbi is a CommonFilling. The fields are
            // assigned directly, bypassing the setters, so no range checks run and Redraw is not
            // called. Name is not copied, and the texture Image object is shared with the source,
            // not duplicated.
            CommonFilling ci = (CommonFilling)cbi;
            this._brushType = ci._brushType;
            this._color = ci._color;
            this._opacity = ci._opacity;
            this._color2 = ci._color2;
            this._opacity2 = ci._opacity2;
            this._swapColors = ci._swapColors;
            this._hatchStyle = ci._hatchStyle;
            this._wrapMode = ci._wrapMode;
            this._textureImage = ci._textureImage;
        }

        [DefaultValue(C1GaugeBrushType.SolidColor)]
        public C1GaugeBrushType BrushType
        {
            get
            {
                return this._brushType;
            }

            set
            {
                // Assigning the current value does nothing, so Redraw runs only on a real change;
                // every setter below repeats this guard.
                if (this._brushType != value)
                {
                    this._brushType = value;
                    this.Redraw();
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

        /// <summary>
        /// ShouldSerializeColor and ResetColor follow the component-model ShouldSerializeX/ResetX
        /// naming pattern that design-time tools look up in place of a DefaultValue attribute. Save
        /// also calls ShouldSerializeColor directly to decide whether to write the color attribute.
        /// </summary>
        protected bool ShouldSerializeColor()
        {
            return (this.Color != Color.Empty);
        }

        protected void ResetColor()
        {
            this.Color = Color.Empty;
        }

        [DefaultValue(1.0)]
        public double Opacity
        {
            get
            {
                return this._opacity;
            }

            set
            {
                // Values outside 0..1 are ignored without error and the old opacity stays; NaN
                // fails both comparisons and is dropped too. For example, setting 1.5 leaves 1.0
                // in place with no redraw, and an out-of-range opacity attribute in Load does the
                // same.
                if ((this._opacity != value) &&
                    (value >= 0.0) && 
                    (value <= 1.0))
                {
                    this._opacity = value;
                    this.Redraw();
                }
            }
        }

        public Color Color2
        {
            get
            {
                return this._color2;
            }

            set
            {
                if (this._color2 != value)
                {
                    this._color2 = value;
                    this.Redraw();
                }
            }
        }

        /// <summary>
        /// This is the same pair as ShouldSerializeColor and ResetColor, applied to the second
        /// color.
        /// </summary>
        protected bool ShouldSerializeColor2()
        {
            return (this.Color2 != Color.Empty);
        }

        protected void ResetColor2()
        {
            this.Color2 = Color.Empty;
        }

        [DefaultValue(1.0)]
        public double Opacity2
        {
            get
            {
                return this._opacity2;
            }

            set
            {
                // This uses the same inclusive 0..1 rule as Opacity, checked separately for the
                // second color's opacity.
                if ((this._opacity2 != value) &&
                    (value >= 0.0) &&
                    (value <= 1.0))
                {
                    this._opacity2 = value;
                    this.Redraw();
                }
            }
        }

        [DefaultValue(false)]
        public bool SwapColors
        {
            get
            {
                return this._swapColors;
            }

            set
            {
                if (this._swapColors != value)
                {
                    this._swapColors = value;
                    this.Redraw();
                }
            }
        }

        [DefaultValue(C1GaugeHatchStyle.BackwardDiagonal)]
        public C1GaugeHatchStyle HatchStyle
        {
            get
            {
                return this._hatchStyle;
            }

            set
            {
                if (this._hatchStyle != value)
                {
                    this._hatchStyle = value;
                    this.Redraw();
                }
            }
        }

        [DefaultValue(null)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Image TextureImage
        {
            get
            {
                return this._textureImage;
            }

            set
            {
                // This compares references, so assigning a different Image object with identical
                // pixels still counts as a change and redraws.
                if (this._textureImage != value)
                {
                    this._textureImage = value;
                    this.Redraw();
                }
            }
        }

        [DefaultValue("")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public string TextureImageBase64
        {
            get
            {
                // The image is encoded again on every read from the current TextureImage; nothing
                // is cached.
                return GaugeUtil.ImageToString(this.TextureImage);
            }

            set
            {
                // Assigning through the TextureImage setter means a decoded image goes through its
                // change check and redraw.
                this.TextureImage = GaugeUtil.ImageFromString(value);
            }
        }

        [DefaultValue(WrapMode.Tile)]
        public WrapMode WrapMode
        {
            get
            {
                return this._wrapMode;
            }

            set
            {
                if (this._wrapMode != value)
                {
                    this._wrapMode = value;
                    this.Redraw();
                }
            }
        }
    }
}
