/*
 * Holds the geometry of a reusable gauge gradient and reads and writes it as a "commonGradient"
 * XML element. The geometry is a direction, a falloff, a center point, a focus with X and Y focus
 * scales, and a translate pair and a scale pair. Load assigns every property through its setter
 * using the same fallback values that Save passes as defaults; the two enum attributes are written
 * only when they differ from ForwardDiagonal and Plain. Each setter accepts a value only when it
 * changes and passes that property's range check, then redraws. Out-of-range input, including
 * input from XML, is dropped and the previous value stays, whereas CopySettingsFrom copies fields
 * directly and skips both the checks and the redraw.
 */
using System;
using System.ComponentModel;
using System.Xml;
using C1.Web.UI;

namespace C1.Shared.Design.C1Gauge
{
	internal class CommonGradient : CommonItem
	{
        private double _centerPointX = 0.5;
        private double _centerPointY = 0.5;
        private double _focus = 0.5;
        private double _focusScaleX = 0.0;
        private double _focusScaleY = 0.0;
        private double _translateX = 0.0;
        private double _translateY = 0.0;
        private double _scaleX = 1.0;
        private double _scaleY = 1.0;
        private C1GaugeGradientDirection _direction = C1GaugeGradientDirection.ForwardDiagonal;
        /// <summary>
        /// This field has no initializer, so it starts at the enum member with value 0. Load and
        /// the DefaultValue attribute both use Plain.
        /// </summary>
        private C1GaugeGradientFalloff _falloff;

        internal override void Load(XmlNode node)
        {
            this.Name = XmlUtil.Read(node, "name", string.Empty);

            // load gradient direction
            string str = XmlUtil.Read(node, "direction", string.Empty);
            if (str.Length > 0)
            {
                // An unknown direction name makes Enum.Parse throw ArgumentException, so this
                // property and every later one are left unloaded.
                this.Direction = (C1GaugeGradientDirection)Enum.Parse(typeof(C1GaugeGradientDirection), str);
            }
            else
            {
                this.Direction = C1GaugeGradientDirection.ForwardDiagonal;
            }

            // load gradient falloff
            str = XmlUtil.Read(node, "falloff", string.Empty);
            if (str.Length > 0)
            {
                this.Falloff = (C1GaugeGradientFalloff)Enum.Parse(typeof(C1GaugeGradientFalloff), str);
            }
            else
            {
                this.Falloff = C1GaugeGradientFalloff.Plain;
            }

            // load centerPointX
            this.CenterPointX = XmlUtil.Read(node, "centerPointX", 0.5);

            // load centerPointY
            this.CenterPointY = XmlUtil.Read(node, "centerPointY", 0.5);

            // load focus
            this.Focus = XmlUtil.Read(node, "focus", 0.5);

            // load focusScaleX
            this.FocusScaleX = XmlUtil.Read(node, "focusScaleX", 0.0);

            // load focusScaleY
            this.FocusScaleY = XmlUtil.Read(node, "focusScaleY", 0.0);

            // load translateX
            this.TranslateX = XmlUtil.Read(node, "translateX", 0.0);

            // load translateY
            this.TranslateY = XmlUtil.Read(node, "translateY", 0.0);

            // load scaleX
            this.ScaleX = XmlUtil.Read(node, "scaleX", 1.0);

            // load scaleY
            this.ScaleY = XmlUtil.Read(node, "scaleY", 1.0);
        }

        internal override void Save(XmlWriter writer)
        {
            // The attribute names and defaults here mirror Load one for one, so a change on one
            // side needs the same change on the other.
            writer.WriteStartElement("commonGradient");

            // save name
            XmlUtil.Write(writer, "name", this.Name, string.Empty);

            // save gradient direction
            if (this.Direction != C1GaugeGradientDirection.ForwardDiagonal)
            {
                writer.WriteAttributeString("direction", this.Direction.ToString());
            }
            
            // save gradient falloff
            if (this.Falloff != C1GaugeGradientFalloff.Plain)
            {
                writer.WriteAttributeString("falloff", this.Falloff.ToString());
            }

            // save centerPointX
            XmlUtil.Write(writer, "centerPointX", this.CenterPointX, 0.5);

            // save centerPointY
            XmlUtil.Write(writer, "centerPointY", this.CenterPointY, 0.5);

            // save focus
            XmlUtil.Write(writer, "focus", this.Focus, 0.5);

            // save focusScaleX
            XmlUtil.Write(writer, "focusScaleX", this.FocusScaleX, 0.0);

            // save focusScaleY
            XmlUtil.Write(writer, "focusScaleY", this.FocusScaleY, 0.0);

            // save translateX
            XmlUtil.Write(writer, "translateX", this.TranslateX, 0.0);

            // save translateY
            XmlUtil.Write(writer, "translateY", this.TranslateY, 0.0);

            // save scaleX
            XmlUtil.Write(writer, "scaleX", this.ScaleX, 1.0);

            // save scaleY
            XmlUtil.Write(writer, "scaleY", this.ScaleY, 1.0);

            writer.WriteEndElement();
        }

        internal override CommonItem CreateInstance()
        {
            return new CommonGradient();
        }

        internal override void CopySettingsFrom(CommonItem cbi)
        {
            // The cast throws InvalidCastException for other item types. The fields are copied
            // directly, so there is no redraw and no range check, and Name is not copied.
            CommonGradient ci = (CommonGradient)cbi;
            this._direction = ci._direction;
            this._falloff = ci._falloff;
            this._centerPointX = ci._centerPointX;
            this._centerPointY = ci._centerPointY;
            this._focus = ci._focus;
            this._focusScaleX = ci._focusScaleX;
            this._focusScaleY = ci._focusScaleY;
            this._translateX = ci._translateX;
            this._translateY = ci._translateY;
            this._scaleX = ci._scaleX;
            this._scaleY = ci._scaleY;
        }

        [DefaultValue(C1GaugeGradientDirection.ForwardDiagonal)]
        public C1GaugeGradientDirection Direction
        {
            get
            {
                return this._direction;
            }

            set
            {
                if (this._direction != value)
                {
                    this._direction = value;
                    this.Redraw();
                }
            }
        }

        [DefaultValue(C1GaugeGradientFalloff.Plain)]
        public C1GaugeGradientFalloff Falloff
        {
            get
            {
                return this._falloff;
            }

            set
            {
                if (this._falloff != value)
                {
                    this._falloff = value;
                    this.Redraw();
                }
            }
        }

        [DefaultValue(0.5)]
        public double CenterPointX
        {
            get
            {
                return this._centerPointX;
            }

            set
            {
                // Any value except NaN is accepted, including negatives and infinities. For
                // example, -0.25 is stored as given, while NaN leaves the current center
                // unchanged.
                if ((this._centerPointX != value) &&
                    (!double.IsNaN(value)))
                {
                    this._centerPointX = value;
                    this.Redraw();
                }
            }
        }

        [DefaultValue(0.5)]
        public double CenterPointY
        {
            get
            {
                return this._centerPointY;
            }

            set
            {
                if ((this._centerPointY != value) &&
                    (!double.IsNaN(value)))
                {
                    this._centerPointY = value;
                    this.Redraw();
                }
            }
        }

        [DefaultValue(0.5)]
        public double Focus
        {
            get
            {
                return this._focus;
            }

            set
            {
                // Focus must lie in 0..1 inclusive. A value such as 1.2, or NaN, is ignored
                // without error, so a bad focus attribute in Load leaves the earlier value.
                if ((this._focus != value) &&
                    (value >= 0.0) &&
                    (value <= 1.0))
                {
                    this._focus = value;
                    this.Redraw();
                }
            }
        }

        [DefaultValue(0.0)]
        public double FocusScaleX
        {
            get
            {
                return this._focusScaleX;
            }

            set
            {
                // This uses the same inclusive 0..1 range as Focus, and FocusScaleY repeats the
                // check.
                if ((this._focusScaleX != value) &&
                    (value >= 0.0) &&
                    (value <= 1.0))
                {
                    this._focusScaleX = value;
                    this.Redraw();
                }
            }
        }

        [DefaultValue(0.0)]
        public double FocusScaleY
        {
            get
            {
                return this._focusScaleY;
            }

            set
            {
                if ((this._focusScaleY != value) &&
                    (value >= 0.0) &&
                    (value <= 1.0))
                {
                    this._focusScaleY = value;
                    this.Redraw();
                }
            }
        }

        [DefaultValue(0.0)]
        public double TranslateX
        {
            get
            {
                return this._translateX;
            }

            set
            {
                // Translation, like the center point, accepts any value except NaN, negatives
                // included.
                if ((this._translateX != value) &&
                    (!double.IsNaN(value)))
                {
                    this._translateX = value;
                    this.Redraw();
                }
            }
        }

        [DefaultValue(0.0)]
        public double TranslateY
        {
            get
            {
                return this._translateY;
            }

            set
            {
                if ((this._translateY != value) &&
                    (!double.IsNaN(value)))
                {
                    this._translateY = value;
                    this.Redraw();
                }
            }
        }

        [DefaultValue(1.0)]
        public double ScaleX
        {
            get
            {
                return this._scaleX;
            }

            set
            {
                // There is only a lower bound here: 0 and any positive value, even infinity, are
                // stored. Negatives are ignored, and so is NaN, which fails the comparison. For
                // example, ScaleX = -1 keeps the current scale.
                if ((this._scaleX != value) &&
                    (value >= 0.0))
                {
                    this._scaleX = value;
                    this.Redraw();
                }
            }
        }

        [DefaultValue(1.0)]
        public double ScaleY
        {
            get
            {
                return this._scaleY;
            }

            set
            {
                // This uses the same non-negative rule as ScaleX.
                if ((this._scaleY != value) &&
                    (value >= 0.0))
                {
                    this._scaleY = value;
                    this.Redraw();
                }
            }
        }
    }
}
