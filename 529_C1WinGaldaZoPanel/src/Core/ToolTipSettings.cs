using System;
using System.ComponentModel;
using System.Drawing;
using System.Xml;
using C1.Win.SuperTooltip;

namespace C1.Win.GaldaZoPanel
{
    /// <summary>
    /// The settings of the panel's built-in tooltip. Each look setting has a default that the panel's visual
    /// style gives (GaldaZoPanel.UpdateToolTipSettings sets the Default* values) and may be set by the user; the
    /// tooltip shows the user's value, else the default. The user's values are saved with the panel's layout.
    /// Written from its callers (GaldaZoPanel and the tooltip editor).
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class ToolTipSettings
    {
        private readonly C1SuperTooltipBase _tooltip;

        private Font _defaultFont;
        private Color _defaultBackColor = SystemColors.Info;
        private Color _defaultForeColor = SystemColors.InfoText;
        private Color _defaultBorderColor = SystemColors.WindowFrame;
        private bool _defaultBorder = true;
        private bool _defaultShadow = true;
        private bool _defaultRoundedCorners;
        private bool _defaultUseFading;
        private ToolTipGradient _defaultGradient = ToolTipGradient.None;

        private Font _font;
        private Color _backColor = Color.Empty;
        private Color _foreColor = Color.Empty;
        private Color _borderColor = Color.Empty;
        private bool? _border, _shadow, _roundedCorners, _useFading;
        private ToolTipGradient? _gradient;

        internal ToolTipSettings(C1SuperTooltipBase tooltip, Font font)
        {
            _tooltip = tooltip;
            _defaultFont = font;
            Apply();
        }

        #region the user's values

        /// <summary>Gets or sets the tooltip's font (null: the style's).</summary>
        [DefaultValue(null)]
        public Font Font
        {
            get { return _font ?? _defaultFont; }
            set { _font = value; Apply(); }
        }

        /// <summary>Gets or sets the tooltip's background colour (Empty: the style's).</summary>
        public Color BackColor
        {
            get { return _backColor.IsEmpty ? _defaultBackColor : _backColor; }
            set { _backColor = value; Apply(); }
        }

        /// <summary>Gets or sets the tooltip's text colour (Empty: the style's).</summary>
        public Color ForeColor
        {
            get { return _foreColor.IsEmpty ? _defaultForeColor : _foreColor; }
            set { _foreColor = value; Apply(); }
        }

        /// <summary>Gets or sets the tooltip's border colour (Empty: the style's).</summary>
        public Color BorderColor
        {
            get { return _borderColor.IsEmpty ? _defaultBorderColor : _borderColor; }
            set { _borderColor = value; Apply(); }
        }

        /// <summary>Gets or sets whether the tooltip has a border.</summary>
        public bool Border
        {
            get { return _border ?? _defaultBorder; }
            set { _border = value; Apply(); }
        }

        /// <summary>Gets or sets whether the tooltip casts a shadow.</summary>
        public bool Shadow
        {
            get { return _shadow ?? _defaultShadow; }
            set { _shadow = value; Apply(); }
        }

        /// <summary>Gets or sets whether the tooltip has rounded corners.</summary>
        public bool RoundedCorners
        {
            get { return _roundedCorners ?? _defaultRoundedCorners; }
            set { _roundedCorners = value; Apply(); }
        }

        /// <summary>Gets or sets whether the tooltip fades in and out.</summary>
        public bool UseFading
        {
            get { return _useFading ?? _defaultUseFading; }
            set { _useFading = value; Apply(); }
        }

        /// <summary>Gets or sets the tooltip's maximum width in pixels (0: no limit).</summary>
        [DefaultValue(0)]
        public int MaximumWidth
        {
            get { return _tooltip.MaximumWidth; }
            set { _tooltip.MaximumWidth = value; }
        }

        /// <summary>Gets the images the tooltips' HTML can show.</summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ImageCollection Images
        {
            get { return _tooltip.Images; }
        }

        #endregion

        #region the style's defaults

        internal Font DefaultFont
        {
            get { return _defaultFont; }
            set { _defaultFont = value; Apply(); }
        }

        internal Color DefaultBackColor
        {
            get { return _defaultBackColor; }
            set { _defaultBackColor = value; Apply(); }
        }

        internal Color DefaultForeColor
        {
            get { return _defaultForeColor; }
            set { _defaultForeColor = value; Apply(); }
        }

        internal Color DefaultBorderColor
        {
            get { return _defaultBorderColor; }
            set { _defaultBorderColor = value; Apply(); }
        }

        internal bool DefaultBorder
        {
            get { return _defaultBorder; }
            set { _defaultBorder = value; Apply(); }
        }

        internal bool DefaultShadow
        {
            get { return _defaultShadow; }
            set { _defaultShadow = value; Apply(); }
        }

        internal bool DefaultRoundedCorners
        {
            get { return _defaultRoundedCorners; }
            set { _defaultRoundedCorners = value; Apply(); }
        }

        internal bool DefaultUseFading
        {
            get { return _defaultUseFading; }
            set { _defaultUseFading = value; Apply(); }
        }

        internal ToolTipGradient DefaultGradient
        {
            get { return _defaultGradient; }
            set { _defaultGradient = value; Apply(); }
        }

        internal void ResetDefaultBackColor() { DefaultBackColor = SystemColors.Info; }
        internal void ResetDefaultForeColor() { DefaultForeColor = SystemColors.InfoText; }
        internal void ResetDefaultBorderColor() { DefaultBorderColor = SystemColors.WindowFrame; }
        internal void ResetDefaultBorder() { DefaultBorder = true; }
        internal void ResetDefaultShadow() { DefaultShadow = true; }
        internal void ResetDefaultRoundedCorners() { DefaultRoundedCorners = false; }
        internal void ResetDefaultUseFading() { DefaultUseFading = false; }

        #endregion

        // the tooltip shows the effective values
        private void Apply()
        {
            if (_tooltip == null)
                return;
            if (Font != null)
                _tooltip.Font = Font;
            _tooltip.BackColor = BackColor;
            _tooltip.ForeColor = ForeColor;
            _tooltip.BorderColor = BorderColor;
            _tooltip.Border = Border;
            _tooltip.Shadow = Shadow;
            _tooltip.RoundedCorners = RoundedCorners;
            _tooltip.UseFading = UseFading;
            _tooltip.BackgroundGradient = ToBackgroundGradient(_gradient ?? _defaultGradient);
        }

        private static BackgroundGradient ToBackgroundGradient(ToolTipGradient g)
        {
            switch (g)
            {
                case ToolTipGradient.Silver: return BackgroundGradient.Silver;
                case ToolTipGradient.Blue: return BackgroundGradient.Blue;
                case ToolTipGradient.Vista: return BackgroundGradient.Vista;
                default: return BackgroundGradient.None;
            }
        }

        #region XML

        /// <summary>Writes the values the user set, as the panel's "toolTipSettings" element.</summary>
        internal void Save(XmlWriter writer)
        {
            writer.WriteStartElement("toolTipSettings");
            if (_font != null)
                XmlUtil.Write(writer, "font", (object)_font, string.Empty);
            XmlUtil.Write(writer, "backColor", _backColor, Color.Empty);
            XmlUtil.Write(writer, "foreColor", _foreColor, Color.Empty);
            XmlUtil.Write(writer, "borderColor", _borderColor, Color.Empty);
            if (_border.HasValue) XmlUtil.Write(writer, "border", (object)_border.Value, string.Empty);
            if (_shadow.HasValue) XmlUtil.Write(writer, "shadow", (object)_shadow.Value, string.Empty);
            if (_roundedCorners.HasValue) XmlUtil.Write(writer, "roundedCorners", (object)_roundedCorners.Value, string.Empty);
            if (_useFading.HasValue) XmlUtil.Write(writer, "useFading", (object)_useFading.Value, string.Empty);
            XmlUtil.Write(writer, "maximumWidth", MaximumWidth, 0);
            writer.WriteEndElement();
        }

        /// <summary>Reads the values <see cref="Save"/> wrote; the others follow the style.</summary>
        internal void Load(XmlNode node)
        {
            string font = XmlUtil.Read(node, "font", string.Empty);
            _font = font.Length > 0 ? (Font)TypeDescriptor.GetConverter(typeof(Font)).ConvertFromInvariantString(font) : null;
            _backColor = XmlUtil.Read(node, "backColor", Color.Empty);
            _foreColor = XmlUtil.Read(node, "foreColor", Color.Empty);
            _borderColor = XmlUtil.Read(node, "borderColor", Color.Empty);
            _border = ReadFlag(node, "border");
            _shadow = ReadFlag(node, "shadow");
            _roundedCorners = ReadFlag(node, "roundedCorners");
            _useFading = ReadFlag(node, "useFading");
            MaximumWidth = XmlUtil.Read(node, "maximumWidth", 0);
            Apply();
        }

        private static bool? ReadFlag(XmlNode node, string name)
        {
            string text = XmlUtil.Read(node, name, string.Empty);
            return text.Length > 0 ? (bool?)bool.Parse(text) : null;
        }

        #endregion
    }
}
