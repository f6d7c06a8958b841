/*
 * Describes a reusable fill: a brush type, two colors with separate opacities, a flag that swaps
 * the colors, a hatch style, and a texture image with its wrap mode. The property descriptions tie
 * Color2 to gradient and hatch brushes and the image to texture brushes. This class only stores
 * the settings and reports changes through NotifyOwner. Load reads a commonFilling element through
 * the property setters, so out-of-range values are dropped. Save writes enum and color attributes
 * only when they differ from the defaults that Load falls back to. CopySettingsFrom supports
 * cloning through the CommonItem base.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Xml;
using C1.Win.C1Gauge.Localization;
using System.ComponentModel;

namespace C1.Win.C1Gauge
{
    /// <include file='C1.Win.C1Gauge.doc.xml' path='Doc/Types[@name="CommonFilling"]'/>
    public class CommonFilling : CommonItem
    {
        /// <summary>
        /// Both opacities stay within 0 to 1, because the setters reject anything else.
        /// </summary>
        private double _opacity = 1;
        private double _opacity2 = 1;
        /// <summary>
        /// Color.Empty marks an unset color for both colors; ShouldSerializeColor and
        /// ShouldSerializeColor2 skip it when saving.
        /// </summary>
        private Color _color = Color.Empty;
        private Color _color2 = Color.Empty;
        private C1GaugeBrushType _type = C1GaugeBrushType.SolidColor;
        private C1GaugeHatchStyle _hatchStyle = C1GaugeHatchStyle.BackwardDiagonal;
        /// <summary>
        /// Null means no texture. The reference is stored as assigned, and cloning shares the same
        /// Image object.
        /// </summary>
        private Image _textureImage;
        /// <summary>
        /// Left at the enum's zero value, WrapMode.Tile, which is the same default that Load and
        /// Save use.
        /// </summary>
        private WrapMode _wrapMode;
        private bool _swapColors;

        #region Constructor

        /// <summary>
        /// Creates new instance of <see cref="CommonFilling"/> class.
        /// </summary>
        public CommonFilling()
        {
        }

        #endregion

        #region Persistence

        /// <summary>
        /// Each missing attribute falls back to a fixed default; for example, no opacity attribute
        /// gives 1.0. An out-of-range opacity such as 1.5 is ignored by the setter, so the previous
        /// opacity stays. An unknown brushType, hatchStyle or wrapMode name makes Enum.Parse throw,
        /// and the attributes after it are not read.
        /// </summary>
        internal override void Load(XmlNode node)
        {
            this.Name = GaugeXmlHelper.ReadStringAttribute(node, "name", string.Empty);
            string brushType = GaugeXmlHelper.ReadStringAttribute(node, "brushType", string.Empty);
            if (brushType.Length > 0)
                this.BrushType = (C1GaugeBrushType)Enum.Parse(typeof(C1GaugeBrushType), brushType);
            else
                this.BrushType = C1GaugeBrushType.SolidColor;
            string color = GaugeXmlHelper.ReadStringAttribute(node, "color", string.Empty);
            if (color.Length > 0)
                this.Color = GaugeUtils.StringToColor(color);
            else
                this.ResetColor();
            this.Opacity = GaugeXmlHelper.ReadDoubleAttribute(node, "opacity", 1.0);
            string color2 = GaugeXmlHelper.ReadStringAttribute(node, "color2", string.Empty);
            if (color2.Length > 0)
                this.Color2 = GaugeUtils.StringToColor(color2);
            else
                this.ResetColor2();
            this.Opacity2 = GaugeXmlHelper.ReadDoubleAttribute(node, "opacity2", 1.0);
            // A missing swapColors attribute means false.
            this.SwapColors = GaugeXmlHelper.ReadBoolAttribute(node, "swapColors", false);
            string hatchStyle = GaugeXmlHelper.ReadStringAttribute(node, "hatchStyle", string.Empty);
            if (hatchStyle.Length > 0)
                this.HatchStyle = (C1GaugeHatchStyle)Enum.Parse(typeof(C1GaugeHatchStyle), hatchStyle);
            else
                this.HatchStyle = C1GaugeHatchStyle.BackwardDiagonal;
            string wrapMode = GaugeXmlHelper.ReadStringAttribute(node, "wrapMode", string.Empty);
            // The name must match a System.Drawing.Drawing2D.WrapMode member exactly, for example
            // TileFlipX; a missing attribute gives Tile.
            if (wrapMode.Length > 0)
                this.WrapMode = (WrapMode)Enum.Parse(typeof(WrapMode), wrapMode);
            else
                this.WrapMode = WrapMode.Tile;
            // Assigned last, through a setter that compares by reference, so any newly read Image
            // object counts as a change.
            this.TextureImage = GaugeXmlHelper.ReadImageAttribute(node, "textureImage");
        }

        /// <summary>
        /// Writes one commonFilling element. Brush type, colors, hatch style and wrap mode appear
        /// only when they differ from their defaults, which matches the fallbacks in Load.
        /// </summary>
        internal override void Save(XmlWriter writer)
        {
            writer.WriteStartElement("commonFilling");
            
            GaugeXmlHelper.WriteStringAttribute(writer, "name", this.Name, string.Empty);
            if (this.BrushType != C1GaugeBrushType.SolidColor)
                writer.WriteAttributeString("brushType", this.BrushType.ToString());
            if (this.ShouldSerializeColor())
                writer.WriteAttributeString("color", GaugeUtils.ColorToString(this.Color));
            // Passes the same 1.0 default that Load uses for a missing opacity.
            GaugeXmlHelper.WriteDoubleAttribute(writer, "opacity", this.Opacity, 1.0);

            if (this.ShouldSerializeColor2())
                writer.WriteAttributeString("color2", GaugeUtils.ColorToString(this.Color2));
            GaugeXmlHelper.WriteDoubleAttribute(writer, "opacity2", this.Opacity2, 1.0);
            GaugeXmlHelper.WriteBoolAttribute(writer, "swapColors", this.SwapColors, false);

            if (this.HatchStyle != C1GaugeHatchStyle.BackwardDiagonal)
                writer.WriteAttributeString("hatchStyle", this.HatchStyle.ToString());
            if (this.WrapMode != WrapMode.Tile)
                writer.WriteAttributeString("wrapMode", this.WrapMode.ToString());
            GaugeXmlHelper.WriteImageAttribute(writer, "textureImage", this.TextureImage);
            
            writer.WriteEndElement();
        }

        #endregion

        internal override CommonItem CreateInstance()
        {
            return new CommonFilling();
        }

        /// <summary>
        /// Copies every fill field directly, with no range checks and no notification. TextureImage
        /// is copied by reference, so the copy and the source share one Image. Name is not copied.
        /// </summary>
        internal override void CopySettingsFrom(CommonItem cbi)
        {
            CommonFilling f = (CommonFilling)cbi;
            this._type = f._type;
            this._color = f._color;
            this._opacity = f._opacity;
            this._color2 = f._color2;
            this._opacity2 = f._opacity2;
            this._swapColors = f._swapColors;
            this._hatchStyle = f._hatchStyle;
            this._wrapMode = f._wrapMode;
            this._textureImage = f._textureImage;
        }

        #region Public Properties

        /// <summary>
        /// Specifies the type of brush that is used to fill the element.
        /// </summary>
        [C1Category("Filling")]
        [DefaultValue(C1GaugeBrushType.SolidColor)]
        [C1Description("CommonFilling.BrushType", "Specifies the type of brush that is used to fill the element.")]
        public C1GaugeBrushType BrushType
        {
            get
            {
                return this._type;
            }
            set
            {
                // Assigning the current brush type again does nothing, so the owner is notified
                // only on a real change.
                if (this._type != value)
                {
                    this._type = value;
                    NotifyOwner();
                }
            }
        }

        /// <summary>
        /// Specifies the Color used to fill the element.
        /// </summary>
        [C1Category("Filling")]
        [C1Description("CommonFilling.Color", "Specifies the Color used to fill the element.")]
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
        /// Specifies the opacity of the first color between 0.0 (completely transparent) and 1.0 (opaque).
        /// </summary>
        [DefaultValue(1.0)]
        [C1Category("Filling")]
        [TypeConverter(typeof(System.Windows.Forms.OpacityConverter))]
        [C1Description("CommonFilling.Opacity", "Specifies the opacity of the first color between 0.0 (completely transparent) and 1.0 (opaque).")]
        public double Opacity
        {
            get
            {
                return this._opacity;
            }
            set
            {
                // A value outside 0 to 1 is ignored, so Opacity = 1.2 keeps the previous opacity.
                // NaN fails both range comparisons and is ignored too.
                if (this._opacity != value && value >= 0 && value <= 1)
                {
                    this._opacity = value;
                    NotifyOwner();
                }
            }
        }

        /// <summary>
        /// Specifies the second Color that can be used in a gradient or hatch brush.
        /// </summary>
        [C1Category("Filling")]
        [C1Description("CommonFilling.Color2", "Specifies the second Color that can be used in a gradient or hatch brush.")]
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
                    NotifyOwner();
                }
            }
        }

        /// <summary>
        /// Indicates whether Color2 property should be serialized.
        /// </summary>
        protected bool ShouldSerializeColor2()
        {
            return this.Color2 != Color.Empty;
        }

        /// <summary>
        /// Resets Color2 property to its default value.
        /// </summary>
        protected void ResetColor2()
        {
            this.Color2 = Color.Empty;
        }

        /// <summary>
        /// Specifies the opacity of the second color between 0.0 (completely transparent) and 1.0 (opaque).
        /// </summary>
        [DefaultValue(1.0)]
        [C1Category("Filling")]
        [TypeConverter(typeof(System.Windows.Forms.OpacityConverter))]
        [C1Description("CommonFilling.Opacity2", "Specifies the opacity of the second color between 0.0 (completely transparent) and 1.0 (opaque).")]
        public double Opacity2
        {
            get
            {
                return this._opacity2;
            }
            set
            {
                // Same rule as Opacity: only values from 0 to 1 that differ from the current one
                // are stored and notified.
                if (this._opacity2 != value && value >= 0 && value <= 1)
                {
                    this._opacity2 = value;
                    NotifyOwner();
                }
            }
        }

        /// <summary>
        /// Specifies whether the colors should be swapped. In such a case Color is used instead of Color2 and vice versa.
        /// </summary>
        [C1Category("Filling")]
        [DefaultValue(false)]
        [C1Description("CommonFilling.SwapColors", "Indicates if the Color should be used instead of Color2 and vice versa.")]
        public bool SwapColors
        {
            get
            {
                return this._swapColors;
            }
            set
            {
                // Only the flag changes. The stored Color and Color2 values are not exchanged.
                if (this._swapColors != value)
                {
                    this._swapColors = value;
                    NotifyOwner();
                }
            }
        }

        /// <summary>
        /// Specifies the style of a hatch brush.
        /// </summary>
        [Editor(typeof(C1.Win.C1Gauge.Design.HatchStyleEditor),
            typeof(System.Drawing.Design.UITypeEditor))]
        [C1Category("Filling")]
        [DefaultValue(C1GaugeHatchStyle.BackwardDiagonal)]
        [C1Description("CommonFilling.HatchStyle", "Specifies the style of a hatch brush.")]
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
                    NotifyOwner();
                }
            }
        }

        /// <summary>
        /// The Image in texture brush.
        /// </summary>
        [C1Category("Filling")]
        [DefaultValue(null)]
        [C1Description("CommonFilling.TextureImage", "The Image in texture brush.")]
        public Image TextureImage
        {
            get
            {
                return this._textureImage;
            }
            set
            {
                // Compares references, not image contents, so a different Image object with the
                // same pixels still counts as a change and notifies the owner.
                if (!object.ReferenceEquals(this._textureImage, value))
                {
                    this._textureImage = value;
                    NotifyOwner();
                }
            }
        }

        /// <summary>
        /// Specifies the wrap mode for texture brush.
        /// </summary>
        [C1Category("Filling")]
        [DefaultValue(WrapMode.Tile)]
        [C1Description("CommonFilling.WrapMode", "Specifies the wrap mode for the texture brush.")]
        public WrapMode WrapMode
        {
            get
            {
                return this._wrapMode;
            }
            set
            {
                // Notifies only when the wrap mode actually changes.
                if (this._wrapMode != value)
                {
                    this._wrapMode = value;
                    this.NotifyOwner();
                }
            }
        }

        #endregion
    }
}
