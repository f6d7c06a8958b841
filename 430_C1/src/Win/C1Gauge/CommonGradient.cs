/*
 * Stores the settings of a reusable gradient: direction, falloff type, a radial center point, a
 * focus and two focus scales, and a translation and scale applied to the gradient area. Each
 * setter checks its own range, silently ignores values outside it, and notifies the owner only on
 * a real change. Load reads a commonGradient element through those setters, using the same
 * defaults that Save passes when writing. CopySettingsFrom copies the raw fields for cloning
 * through the CommonItem base.
 */
using System;
using System.Xml;
using C1.Win.C1Gauge.Localization;
using System.ComponentModel;

namespace C1.Win.C1Gauge
{
    /// <summary>
    /// Specifies the common gradient used in filling operations.
    /// </summary>
    public class CommonGradient : CommonItem
    {
        /// <summary>
        /// ForwardDiagonal is also the value that Load uses and Save leaves out for the direction
        /// attribute.
        /// </summary>
        private C1GaugeGradientDirection _gradDirection = C1GaugeGradientDirection.ForwardDiagonal;
        private C1GaugeGradientFalloff _gradFalloff = C1GaugeGradientFalloff.Plain;
        /// <summary>
        /// The center coordinates are fractions, but the setters accept any non-NaN value, so 1.5
        /// is stored as given.
        /// </summary>
        private double _centerPointX = 0.5;
        private double _centerPointY = 0.5;
        /// <summary>
        /// Focus and both focus scales must lie in 0 to 1; the setters drop other values.
        /// </summary>
        private double _focus = 0.5;
        /// <summary>
        /// Starts at 0.0 as an uninitialized double, which matches the 0.0 default that Load and
        /// Save use.
        /// </summary>
        private double _focusScaleX;
        private double _focusScaleY;
        /// <summary>
        /// Translation accepts any non-NaN value, while scale must be greater than zero, so 0 or -1
        /// is rejected.
        /// </summary>
        private double _translateX;
        private double _translateY;
        private double _scaleX = 1;
        private double _scaleY = 1;

        #region Constructor

        /// <summary>
        /// Creates new instance of <see cref="CommonGradient"/> class.
        /// </summary>
        public CommonGradient()
        {
        }

        #endregion

        #region Persistence

        /// <summary>
        /// An out-of-range numeric attribute keeps the current value instead of failing; for
        /// example, focus="1.5" leaves Focus unchanged. An unknown direction or falloff name makes
        /// Enum.Parse throw before any numeric attribute is read.
        /// </summary>
        internal override void Load(XmlNode node)
        {
            this.Name = GaugeXmlHelper.ReadStringAttribute(node, "name", string.Empty);
            string direction = GaugeXmlHelper.ReadStringAttribute(node, "direction", string.Empty);
            if (direction.Length > 0)
                this.Direction = (C1GaugeGradientDirection)Enum.Parse(typeof(C1GaugeGradientDirection), direction);
            else
                this.Direction = C1GaugeGradientDirection.ForwardDiagonal;
            string falloff = GaugeXmlHelper.ReadStringAttribute(node, "falloff", string.Empty);
            if (falloff.Length > 0)
                this.Falloff = (C1GaugeGradientFalloff)Enum.Parse(typeof(C1GaugeGradientFalloff), falloff);
            else
                this.Falloff = C1GaugeGradientFalloff.Plain;
            // The numeric defaults here are the same ones Save passes to WriteDoubleAttribute for
            // each attribute.
            this.CenterPointX = GaugeXmlHelper.ReadDoubleAttribute(node, "centerPointX", 0.5);
            this.CenterPointY = GaugeXmlHelper.ReadDoubleAttribute(node, "centerPointY", 0.5);
            this.Focus = GaugeXmlHelper.ReadDoubleAttribute(node, "focus", 0.5);
            this.FocusScaleX = GaugeXmlHelper.ReadDoubleAttribute(node, "focusScaleX", 0.0);
            this.FocusScaleY = GaugeXmlHelper.ReadDoubleAttribute(node, "focusScaleY", 0.0);
            this.TranslateX = GaugeXmlHelper.ReadDoubleAttribute(node, "translateX", 0.0);
            this.TranslateY = GaugeXmlHelper.ReadDoubleAttribute(node, "translateY", 0.0);
            // A scaleX of 0 in the XML is rejected by the setter, so the previous scale stays,
            // which is 1.0 on a new instance.
            this.ScaleX = GaugeXmlHelper.ReadDoubleAttribute(node, "scaleX", 1.0);
            this.ScaleY = GaugeXmlHelper.ReadDoubleAttribute(node, "scaleY", 1.0);
        }

        /// <summary>
        /// Writes direction and falloff only when they differ from ForwardDiagonal and Plain. Each
        /// numeric attribute is passed with the same default that Load uses for it.
        /// </summary>
        internal override void Save(XmlWriter writer)
        {
            writer.WriteStartElement("commonGradient");
            
            GaugeXmlHelper.WriteStringAttribute(writer, "name", this.Name, string.Empty);
            if (this.Direction != C1GaugeGradientDirection.ForwardDiagonal)
                writer.WriteAttributeString("direction", this.Direction.ToString());
            if (this.Falloff != C1GaugeGradientFalloff.Plain)
                writer.WriteAttributeString("falloff", this.Falloff.ToString());
            GaugeXmlHelper.WriteDoubleAttribute(writer, "centerPointX", this.CenterPointX, 0.5);
            GaugeXmlHelper.WriteDoubleAttribute(writer, "centerPointY", this.CenterPointY, 0.5);
            GaugeXmlHelper.WriteDoubleAttribute(writer, "focus", this.Focus, 0.5);
            GaugeXmlHelper.WriteDoubleAttribute(writer, "focusScaleX", this.FocusScaleX, 0.0);
            GaugeXmlHelper.WriteDoubleAttribute(writer, "focusScaleY", this.FocusScaleY, 0.0);
            GaugeXmlHelper.WriteDoubleAttribute(writer, "translateX", this.TranslateX, 0.0);
            GaugeXmlHelper.WriteDoubleAttribute(writer, "translateY", this.TranslateY, 0.0);
            GaugeXmlHelper.WriteDoubleAttribute(writer, "scaleX", this.ScaleX, 1.0);
            GaugeXmlHelper.WriteDoubleAttribute(writer, "scaleY", this.ScaleY, 1.0);

            writer.WriteEndElement();
        }

        #endregion

        internal override CommonItem CreateInstance()
        {
            return new CommonGradient();
        }

        /// <summary>
        /// Copies all eleven gradient fields directly, skipping range checks and notifications.
        /// Name is not copied.
        /// </summary>
        internal override void CopySettingsFrom(CommonItem cbi)
        {
            CommonGradient g = (CommonGradient)cbi;
            this._gradDirection = g._gradDirection;
            this._gradFalloff = g._gradFalloff;
            this._centerPointX = g._centerPointX;
            this._centerPointY = g._centerPointY;
            this._focusScaleX = g._focusScaleX;
            this._focusScaleY = g._focusScaleY;
            this._focus = g._focus;
            this._translateX = g._translateX;
            this._translateY = g._translateY;
            this._scaleX = g._scaleX;
            this._scaleY = g._scaleY;
        }

        #region Public Properties

        /// <summary>
        /// Specifies the direction of a gradient brush.
        /// </summary>
        [C1Category("Gradient")]
        [DefaultValue(C1GaugeGradientDirection.ForwardDiagonal)]
        [C1Description("CommonGradient.Direction", "Specifies the direction of a gradient brush.")]
        public C1GaugeGradientDirection Direction
        {
            get
            {
                return this._gradDirection;
            }
            set
            {
                // Assigning the current direction again does nothing, so the owner is notified
                // only on a real change.
                if (this._gradDirection != value)
                {
                    this._gradDirection = value;
                    NotifyOwner();
                }
            }
        }

        /// <summary>
        /// Specifies the type of a gradient falloff.
        /// </summary>
        [C1Category("Gradient")]
        [DefaultValue(C1GaugeGradientFalloff.Plain)]
        [C1Description("CommonGradient.Falloff", "Specifies the type of a gradient falloff.")]
        public C1GaugeGradientFalloff Falloff
        {
            get
            {
                return this._gradFalloff;
            }
            set
            {
                if (this._gradFalloff != value)
                {
                    this._gradFalloff = value;
                    NotifyOwner();
                }
            }
        }

        /// <summary>
        /// Gets or sets fraction-based X coordinate of the radial gradient center.
        /// </summary>
        [C1Category("Gradient")]
        [DefaultValue(0.5)]
        [C1Description("CommonGradient.CenterPointX", "Fraction-based X coordinate of the radial gradient center.")]
        public double CenterPointX
        {
            get
            {
                return this._centerPointX;
            }
            set
            {
                // Only NaN is rejected; any other value, including infinity, is stored.
                if (this._centerPointX != value && !double.IsNaN(value))
                {
                    this._centerPointX = value;
                    NotifyOwner();
                }
            }
        }

        /// <summary>
        /// Gets or sets fraction-based Y coordinate of the radial gradient center.
        /// </summary>
        [C1Category("Gradient")]
        [DefaultValue(0.5)]
        [C1Description("CommonGradient.CenterPointY", "Fraction-based Y coordinate of the radial gradient center.")]
        public double CenterPointY
        {
            get
            {
                return this._centerPointY;
            }
            set
            {
                if (this._centerPointY != value && !double.IsNaN(value))
                {
                    this._centerPointY = value;
                    NotifyOwner();
                }
            }
        }

        /// <summary>
        /// Value from 0 through 1 that specifies the point where the gradient is composed of only the ending color.
        /// </summary>
        [C1Category("Gradient")]
        [DefaultValue(0.5)]
        [C1Description("CommonGradient.Focus", "A value from 0 through 1 that specifies the point where the gradient is composed of only the ending color.")]
        public double Focus
        {
            get
            {
                return this._focus;
            }
            set
            {
                // Values outside 0 to 1, and NaN, fail the range test; for example, Focus = -0.2
                // keeps the old focus.
                if (this._focus != value && value >= 0 && value <= 1)
                {
                    this._focus = value;
                    NotifyOwner();
                }
            }
        }

        /// <summary>
        /// Specifies the focus point X coordinate (between 0 and 1) for the radial gradient falloff.
        /// </summary>
        [C1Category("Gradient")]
        [DefaultValue(0.0)]
        [C1Description("CommonGradient.FocusScaleX", "Specifies the focus point X coordinate (between 0 and 1) for the radial gradient falloff.")]
        public double FocusScaleX
        {
            get
            {
                return this._focusScaleX;
            }
            set
            {
                // Same 0 to 1 rule as Focus; the default 0.0 sits at the low end of that range.
                if (this._focusScaleX != value && value >= 0 && value <= 1)
                {
                    this._focusScaleX = value;
                    NotifyOwner();
                }
            }
        }

        /// <summary>
        /// Specifies the focus point Y coordinate (between 0 and 1) for the radial gradient falloff.
        /// </summary>
        [C1Category("Gradient")]
        [DefaultValue(0.0)]
        [C1Description("CommonGradient.FocusScaleY", "Specifies the focus point Y coordinate (between 0 and 1) for the radial gradient falloff.")]
        public double FocusScaleY
        {
            get
            {
                return this._focusScaleY;
            }
            set
            {
                // Same 0 to 1 rule as FocusScaleX.
                if (this._focusScaleY != value && value >= 0 && value <= 1)
                {
                    this._focusScaleY = value;
                    NotifyOwner();
                }
            }
        }

        /// <summary>
        /// Moves the gradient area by the specified relative amount along the X-axis (before scaling).
        /// </summary>
        [C1Category("Gradient")]
        [DefaultValue(0.0)]
        [C1Description("CommonGradient.TranslateX", "Moves the gradient area by the specified relative amount along the X-axis (before scaling).")]
        public double TranslateX
        {
            get
            {
                return this._translateX;
            }
            set
            {
                // Only NaN is rejected, so negative shifts such as -0.25 are kept.
                if (this._translateX != value && !double.IsNaN(value))
                {
                    this._translateX = value;
                    NotifyOwner();
                }
            }
        }

        /// <summary>
        /// Moves the gradient area by the specified relative amount along the Y-axis (before scaling).
        /// </summary>
        [C1Category("Gradient")]
        [DefaultValue(0.0)]
        [C1Description("CommonGradient.TranslateY", "Moves the gradient area by the specified relative amount along the Y-axis (before scaling).")]
        public double TranslateY
        {
            get
            {
                return this._translateY;
            }
            set
            {
                if (this._translateY != value && !double.IsNaN(value))
                {
                    this._translateY = value;
                    NotifyOwner();
                }
            }
        }

        /// <summary>
        /// Scales the width of the gradient area by the specified amount (after translation).
        /// </summary>
        [C1Category("Gradient")]
        [DefaultValue(1.0)]
        [C1Description("CommonGradient.ScaleX", "Scales the width of the gradient area by the specified amount (after translation).")]
        public double ScaleX
        {
            get
            {
                return this._scaleX;
            }
            set
            {
                // Scale must be strictly positive. Zero, negative values and NaN are ignored, so
                // ScaleX = 0 leaves 1.0 on a new instance.
                if (this._scaleX != value && value > 0)
                {
                    this._scaleX = value;
                    NotifyOwner();
                }
            }
        }

        /// <summary>
        /// Scales the height of the gradient area by the specified amount (after translation).
        /// </summary>
        [C1Category("Gradient")]
        [DefaultValue(1.0)]
        [C1Description("CommonGradient.ScaleY", "Scales the height of the gradient area by the specified amount (after translation).")]
        public double ScaleY
        {
            get
            {
                return this._scaleY;
            }
            set
            {
                // Same strictly positive rule as ScaleX.
                if (this._scaleY != value && value > 0)
                {
                    this._scaleY = value;
                    NotifyOwner();
                }
            }
        }
        #endregion
    }
}
