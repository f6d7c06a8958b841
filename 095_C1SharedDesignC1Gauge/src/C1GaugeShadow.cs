/*
 * Holds a gauge element's drop-shadow settings, saves them as XML attributes and works out the
 * values actually used for painting. The class has two modes. A root instance always keeps
 * concrete values, seeded from the static Default. A non-root instance uses NaN, Color.Empty and a
 * false Visible to mean "not set". Property setters ask the owner to redraw. UpdateIntValues later
 * takes either a named common shadow or the local settings, fills unset values from the
 * container's Shadow, scales the offsets and folds opacity into the colour alpha. It stores the
 * results in the fields read by the *Int properties.
 */
using System;
using System.Xml;
using System.Drawing;
using System.Globalization;
using System.ComponentModel;
using System.Windows.Forms;

namespace C1.Shared.Design.C1Gauge
{
    internal class C1GaugeShadow
    {
        /// <summary>
        /// Default is built as a non-root instance with no owner, so its fields start as NaN or
        /// Empty and are then overwritten directly. A root copies these values in its constructor,
        /// and Load, the ShouldSerialize* methods and the Reset* methods compare against them.
        /// </summary>
        static C1GaugeShadow()
        {
            Default = new C1GaugeShadow(null, false);
            Default._opacity = 0.2;
            Default._color = Color.Black;
            Default._offsetX = 1;
            Default._offsetY = 1;
            Default._visible = true;
        }

        /// <summary>
        /// May be null, as it is for Default. Redraw and RedrawIfVisible check for null, but
        /// UpdateIntValues dereferences it, so an owner must be attached before that call.
        /// </summary>
        private IGaugeElementOwner _owner;
        /// <summary>
        /// For non-root instances, NaN here and in both offsets, and Color.Empty in _color, mean
        /// "take the container shadow's value"; UpdateIntValues performs that substitution.
        /// </summary>
        private double _opacity = double.NaN;
        private double _offsetX = double.NaN;
        private double _offsetY = double.NaN;
        private string _commonShadowName = String.Empty;
        private Color _color = Color.Empty;
        /// <summary>
        /// Resolved values written only by UpdateIntValues; after a property change they keep their
        /// old contents until it runs again.
        /// </summary>
        private double _opacityInt;
        private double _offsetXInt;
        private double _offsetYInt;
        private Color _colorInt;
        private bool _visible;
        private bool _isRoot;

        private static C1GaugeShadow Default;

        /// <summary>
        /// Leaves the instance non-root with no owner, so all values start unset and changes
        /// request no redraw.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public C1GaugeShadow()
        {
        }

        internal C1GaugeShadow(IGaugeElementOwner owner, bool isRoot)
        {
            _owner = owner;

            // Only root instances start with concrete values; a non-root one keeps the unset
            // markers from the field initialisers.
            if (isRoot)
            {
                _opacity = Default._opacity;
                _color = Default._color;
                _offsetX = Default._offsetX;
                _offsetY = Default._offsetY;
                _visible = Default._visible;
                _isRoot = true;
            }
        }

        /// <summary>
        /// Every value goes through its setter, so an opacity outside 0..1, or a NaN offset on a
        /// root, is ignored and the previous value stays, and each accepted change may request a
        /// redraw. The fallbacks passed to XmlUtil.Read are Default's values for a root and the
        /// unset markers otherwise.
        /// </summary>
        internal void Load(XmlNode node)
        {
            CommonShadowName = XmlUtil.Read(node, "commonShadowName", String.Empty);
            Opacity = XmlUtil.Read(node, "opacity", _isRoot ? Default._opacity : double.NaN);

            // An absent or empty colour attribute resets the colour instead of keeping the current
            // one, giving Black on a root and Empty otherwise.
            string color = XmlUtil.Read(node, "color", String.Empty);
            if (color.Length > 0)
            {
                Color = GaugeUtil.ParseColor(color);
            }
            else
            {
                ResetColor();
            }

            OffsetX = XmlUtil.Read(node, "offsetX", _isRoot ? Default._offsetX : double.NaN);
            OffsetY = XmlUtil.Read(node, "offsetY", _isRoot ? Default._offsetY : double.NaN);
            Visible = XmlUtil.Read(node, "visible", _isRoot ? Default._visible : false);
        }

        /// <summary>
        /// Writes only the values that differ from the mode's baseline, using the ShouldSerialize*
        /// checks, so a Load in the same mode restores them. Numbers use the invariant culture so
        /// the XML reads back the same under any locale.
        /// </summary>
        internal void Save(XmlWriter writer, string elementName)
        {
            writer.WriteStartElement(elementName);

            XmlUtil.Write(writer, "commonShadowName", CommonShadowName, string.Empty);

            if (ShouldSerializeOpacity())
            {
                writer.WriteAttributeString("opacity", Opacity.ToString(CultureInfo.InvariantCulture));
            }
            if (ShouldSerializeColor())
            {
                writer.WriteAttributeString("color", GaugeUtil.FormatColor(Color));
            }
            if (ShouldSerializeOffsetX())
            {
                writer.WriteAttributeString("offsetX", OffsetX.ToString(CultureInfo.InvariantCulture));
            }
            if (ShouldSerializeOffsetY())
            {
                writer.WriteAttributeString("offsetY", OffsetY.ToString(CultureInfo.InvariantCulture));
            }
            if (ShouldSerializeVisible())
            {
                writer.WriteAttributeString("visible", Visible.ToString());
            }

            writer.WriteEndElement();
        }

        /// <summary>
        /// Copies raw fields without going through the setters: there is no range check and no
        /// redraw, and this instance keeps its own owner and root flag.
        /// </summary>
        internal void CopySettingsFrom(C1GaugeShadow shadow)
        {
            _commonShadowName = shadow._commonShadowName;
            _opacity = shadow._opacity;
            _color = shadow._color;
            _offsetX = shadow._offsetX;
            _offsetY = shadow._offsetY;
            _visible = shadow._visible;
        }

        [Browsable(false)]
        [DefaultValue("")]
        public string CommonShadowName
        {
            get
            {
                return _commonShadowName;
            }
            set
            {
                // Null is normalised to empty, so the Length test in UpdateIntValues and the
                // empty-string default used by Save both hold.
                if (value == null)
                {
                    value = string.Empty;
                }
                if (_commonShadowName != value)
                {
                    _commonShadowName = value;
                    Redraw();
                }
            }
        }

        [TypeConverter(typeof(OpacityWithNaNConverter))]
        [NotifyParentProperty(true)]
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
                    // Accepts 0 to 1 inclusive, and a non-root also accepts NaN to mean unset.
                    // Anything else, such as 1.5, or NaN on a root, is dropped silently.
                    if ((value >= 0.0 && value <= 1.0) || (!_isRoot && double.IsNaN(value)))
                    {
                        _opacity = value;
                        RedrawIfVisible();
                    }
                }
            }
        }
        /// <summary>
        /// For a root the baseline is Default's 0.2; for a non-root any value that has been set is
        /// written.
        /// </summary>
        protected bool ShouldSerializeOpacity()
        {
            if (_isRoot)
            {
                return _opacity != Default._opacity;
            }
            else
            {
                return !double.IsNaN(_opacity);
            }
        }
        protected void ResetOpacity()
        {
            if (_isRoot)
            {
                Opacity = Default._opacity;
            }
            else
            {
                Opacity = double.NaN;
            }
        }

        [NotifyParentProperty(true)]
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
                    // A root refuses Color.Empty, so it always has a concrete colour for non-root
                    // shadows to fall back on.
                    if (!_isRoot || !value.IsEmpty)
                    {
                        _color = value;
                        RedrawIfVisible();
                    }
                }
            }
        }
        protected bool ShouldSerializeColor()
        {
            if (_isRoot)
            {
                return _color != Default._color;
            }
            else
            {
                return _color != Color.Empty;
            }
        }
        protected void ResetColor()
        {
            if (_isRoot)
            {
                Color = Default._color;
            }
            else
            {
                Color = Color.Empty;
            }
        }

        [NotifyParentProperty(true)]
        public double OffsetX
        {
            get
            {
                return _offsetX;
            }
            set
            {
                if (_offsetX != value)
                {
                    // A root refuses NaN; any other value, infinities included, is accepted.
                    if (!_isRoot || !double.IsNaN(value))
                    {
                        _offsetX = value;
                        RedrawIfVisible();
                    }
                }
            }
        }
        protected bool ShouldSerializeOffsetX()
        {
            if (_isRoot)
            {
                return _offsetX != Default._offsetX;
            }
            else
            {
                return !double.IsNaN(_offsetX);
            }
        }
        protected void ResetOffsetX()
        {
            if (_isRoot)
            {
                OffsetX = Default._offsetX;
            }
            else
            {
                OffsetX = double.NaN;
            }
        }

        [NotifyParentProperty(true)]
        public double OffsetY
        {
            get
            {
                return _offsetY;
            }
            set
            {
                if (_offsetY != value)
                {
                    if (!_isRoot || !double.IsNaN(value))
                    {
                        _offsetY = value;
                        RedrawIfVisible();
                    }
                }
            }
        }
        protected bool ShouldSerializeOffsetY()
        {
            if (_isRoot)
            {
                return _offsetY != Default._offsetY;
            }
            else
            {
                return !double.IsNaN(_offsetY);
            }
        }
        protected void ResetOffsetY()
        {
            if (_isRoot)
            {
                OffsetY = Default._offsetY;
            }
            else
            {
                OffsetY = double.NaN;
            }
        }

        [NotifyParentProperty(true)]
        public bool Visible
        {
            get
            {
                return _visible;
            }
            set
            {
                if (_visible != value)
                {
                    _visible = value;
                    Redraw();
                }
            }
        }
        /// <summary>
        /// A non-root saves Visible only when it is true, because false is what Load uses when the
        /// attribute is absent.
        /// </summary>
        protected bool ShouldSerializeVisible()
        {
            if (_isRoot)
            {
                return _visible != Default._visible;
            }
            else
            {
                return _visible == true;
            }
        }
        protected void ResetVisible()
        {
            if (_isRoot)
            {
                Visible = Default._visible;
            }
            else
            {
                Visible = false;
            }
        }

        internal IGaugeElementOwner OwnerInner
        {
            get
            {
                return _owner;
            }
        }

        /// <summary>
        /// Visible and CommonShadowName changes always redraw, since they switch the shadow on or
        /// off or replace where its values come from.
        /// </summary>
        private void Redraw()
        {
            if (_owner != null)
            {
                _owner.Redraw(true);
            }
        }

        /// <summary>
        /// Colour, opacity and offset edits cannot change the picture while the local shadow is
        /// hidden, so the redraw is skipped then. The check uses the local Visible flag, not the
        /// one UpdateIntValues may take from a common shadow.
        /// </summary>
        private void RedrawIfVisible()
        {
            if (_owner != null && Visible)
            {
                _owner.Redraw(true);
            }
        }

        internal double OffsetXInt
        {
            get
            {
                return _offsetXInt;
            }
        }
        internal double OffsetYInt
        {
            get
            {
                return _offsetYInt;
            }
        }
        internal double OpacityInt
        {
            get
            {
                return _opacityInt;
            }
        }
        internal Color ColorInt
        {
            get
            {
                return _colorInt;
            }
        }

        /// <summary>
        /// Computes the values to paint with and returns whether the shadow should be drawn.
        /// </summary>
        internal bool UpdateIntValues()
        {
            CommonShadow cs = null;
            string csName = CommonShadowName;
            bool visible;
            // A named common shadow is looked up first in the element's gauge and then in the
            // container. If one is found it supplies all values, Visible included; otherwise the
            // local values are used.
            if (csName.Length > 0)
            {
                C1GaugeBase gauge = _owner.Gauge;
                if (gauge != null)
                {
                    cs = gauge.CommonShadows[csName];
                }
                if (cs == null)
                {
                    cs = _owner.GaugeContainer.CommonShadows[csName];
                }
            }
            if (cs != null)
            {
                _offsetXInt = cs.OffsetX;
                _offsetYInt = cs.OffsetY;
                _opacityInt = cs.Opacity;
                _colorInt = cs.Color;
                visible = cs.Visible;
            }
            else
            {
                _offsetXInt = OffsetX;
                _offsetYInt = OffsetY;
                _opacityInt = Opacity;
                _colorInt = Color;
                visible = Visible;
            }

            // Values still NaN or Empty come from the container's Shadow. The offsets are then
            // scaled by ContainerInfo.K; for example, an inherited offset of 1 with K of 2.5
            // becomes 2.5.
            GaugeContainer gc = _owner.GaugeContainer;
            if (double.IsNaN(_offsetXInt))
            {
                _offsetXInt = gc.Shadow.OffsetX;
            }
            _offsetXInt *= gc.ContainerInfo.K;

            if (double.IsNaN(_offsetYInt))
            {
                _offsetYInt = gc.Shadow.OffsetY;
            }
            _offsetYInt *= gc.ContainerInfo.K;

            if (_colorInt.IsEmpty)
            {
                _colorInt = gc.Shadow.Color;
            }
            if (double.IsNaN(_opacityInt))
            {
                _opacityInt = gc.Shadow.Opacity;
            }
            
            // Opacity replaces the colour's own alpha, with rounding: 0.2 gives (int)(51 + 0.5) =
            // 51, and 0.5 gives (int)(127.5 + 0.5) = 128. At 1.0 the colour keeps its own alpha.
            if (_opacityInt < 1.0)
            {
                _colorInt = Color.FromArgb(
                    (int)(_opacityInt * 255.0 + 0.5),
                    _colorInt);
            }

            return visible;
        }
    }
}
