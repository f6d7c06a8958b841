using System;
using System.Drawing;
using System.Drawing.Design;

using C1.Win.GaldaZo.Design;
using C1.Win.GaldaZo.Localization;
using System.ComponentModel;

namespace C1.Win.GaldaZo
{
    /// <summary>
    /// Provides visual properties for the <see cref="T:C1.Win.GaldaZo.C1ComboBox"/> class and its drop down form.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class ComboBoxStyle
    {
        private VisualStyle _visual_style;
        private ComboBoxPredifinedStyle _predifined_style;

        internal ComboBoxStyle()
        {
            PredifinedStyle = new ComboBoxPredifinedStyle();
            this.Padding = DefaultPadding;
            this.TextSpacing = DefaultTextSpacing;
            this.VisualStyle = VisualStyle.Custom;
            // A change to the preset style discards all custom values unless initialisation is in
            // progress.
            PredifinedStyle.StyleChanged += new EventHandler(PredifinedStyle_StyleChanged);
        }

        #region public members ------------------------------------------------------

        /// <summary>
        /// Gets or sets the background color of the drop down form.
        /// </summary>
        [C1Category("Appearance"), C1Description("ComboBoxStyle.DropDownBackColor", "Background color of the drop down form.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Color DropDownBackColor
        {
            get
            {
                // An explicitly assigned Color.Empty cannot be told apart from "not set", so it
                // reads back as the preset colour.
                if (_drop_down_bg == DefaultColor) return PredifinedStyle.DropDownBackColor;
                return _drop_down_bg;
            }
            set
            {
                _drop_down_bg = value;
            }
        }

        /// <summary>
        /// Determines if the property should be serialized.
        /// </summary>
        /// <returns>True if the property should be serialized, false otherwise.</returns>
        protected virtual bool ShouldSerializeDropDownBackColor()
        {
            return _drop_down_bg != DefaultColor;
        }

        /// <summary>
        /// Resets the property.
        /// </summary>
        protected virtual void ResetDropDownBackColor()
        {
            _drop_down_bg = DefaultColor;
        }

        /// <summary>
        /// Gets or sets the border color of the drop down form.
        /// </summary>
        [C1Category("Appearance"), C1Description("ComboBoxStyle.DropDownBorderColor", "Color of border of the drop down form.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Color DropDownBorderColor
        {
            get
            {
                if (_drop_down_border == DefaultColor) return PredifinedStyle.DropDownBorderColor;
                return _drop_down_border;
            }
            set
            {
                _drop_down_border = value;
            }
        }

        /// <summary>
        /// Determines if the property should be serialized.
        /// </summary>
        /// <returns>True if the property should be serialized, false otherwise.</returns>
        protected virtual bool ShouldSerializeDropDownBorderColor()
        {
            return _drop_down_border != DefaultColor;
        }

        /// <summary>
        /// Resets the property.
        /// </summary>
        protected virtual void ResetDropDownBorderColor()
        {
            _drop_down_border = DefaultColor;
        }

        /// <summary>
        /// Gets or sets padding within the drop down form.
        /// </summary>
        /// <value>The padding value in pixels.</value>
        [C1Category("Appearance"), C1Description("ComboBoxStyle.Padding", "Gets or sets padding within the drop down form.")]
        [DefaultValue(2)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public int Padding
        {
            get
            {
                return _padding;
            }
            set
            {
                _padding = value;
            }
        }

        /// <summary>
        /// Gets or sets font of the combo box items.
        /// </summary>
        [C1Category("Appearance"), C1Description("ComboBoxStyle.Font", "Default font of the combo box items.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Font Font
        {
            get
            {
                if (_font == null) return PredifinedStyle.DefaultItem.Font;
                return _font;
            }
            set
            {
                _font = value;
                // The font takes part in both the normal and the hot item styles, so both are
                // rebuilt when it is set.
                UpdateDefaultItemStyle();
                UpdateHotItemStyle();
            }
        }

        /// <summary>
        /// Determines if the property should be serialized.
        /// </summary>
        /// <returns>True if the property should be serialized, false otherwise.</returns>
        protected virtual bool ShouldSerializeFont()
        {
            return _font != null;
        }

        /// <summary>
        /// Resets the property.
        /// </summary>
        protected virtual void ResetFont()
        {
            _font = null;
            // Both the normal and the hot item styles embed the font, so both are rebuilt.
            UpdateDefaultItemStyle();
            UpdateHotItemStyle();
        }

        /// <summary>
        /// Gets or sets the space around the textual parts of the combo box items.
        /// </summary>
        [C1Category("Appearance"), C1Description("ComboBoxStyle.TextSpacing", "Space around the textual parts of the combo box items.")]
        [DefaultValue(8)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public int TextSpacing
        {
            get
            {
                return _textSpacing;
            }
            set
            {
                _textSpacing = value;
            }
        }

        /// <summary>
        /// Gets or sets the text color of the combo box items.
        /// </summary>
        [C1Category("Appearance"), C1Description("ComboBoxStyle.DefaultItemForeColor", "Default text color of the combo box items.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Color DefaultItemForeColor
        {
            get
            {
                if (_fg_color == DefaultColor) return PredifinedStyle.DefaultItem.ForeColor;
                return _fg_color;
            }
            set
            {
                _fg_color = value;
                UpdateDefaultItemStyle();
            }
        }

        /// <summary>
        /// Determines if the property should be serialized.
        /// </summary>
        /// <returns>True if the property should be serialized, false otherwise.</returns>
        protected virtual bool ShouldSerializeDefaultItemForeColor()
        {
            return _fg_color != DefaultColor;
        }

        /// <summary>
        /// Resets the property.
        /// </summary>
        protected virtual void ResetDefaultItemForeColor()
        {
            _fg_color = DefaultColor;
            UpdateDefaultItemStyle();
        }

        /// <summary>
        /// Gets or sets the text color of the combo box items in hot state.
        /// </summary>
        [C1Category("Appearance"), C1Description("ComboBoxStyle.HotItemForeColor", "Text color of the combo box items in hot state.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Color HotItemForeColor
        {
            get
            {
                if (_hfg_color == DefaultColor) return PredifinedStyle.HotItem.ForeColor;
                return _hfg_color;
            }
            set
            {
                _hfg_color = value;
                UpdateHotItemStyle();
            }
        }

        /// <summary>
        /// Determines if the property should be serialized.
        /// </summary>
        /// <returns>True if the property should be serialized, false otherwise.</returns>
        protected virtual bool ShouldSerializeHotItemForeColor()
        {
            return _hfg_color != DefaultColor;
        }

        /// <summary>
        /// Resets the property.
        /// </summary>
        protected virtual void ResetHotItemForeColor()
        {
            _hfg_color = DefaultColor;
            UpdateHotItemStyle();
        }

        /// <summary>
        /// Gets or sets the border color of the combo box items in hot state.
        /// </summary>
        [C1Category("Appearance"), C1Description("ComboBoxStyle.DropDownBackColor", "Border color of the combo box items in hot state.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Color HotItemBorderColor
        {
            get
            {
                if (_border_color == DefaultColor) return PredifinedStyle.HotItem.BorderColor;
                return _border_color;
            }
            set
            {
                _border_color = value;
                UpdateHotItemStyle();
            }
        }

        /// <summary>
        /// Determines if the property should be serialized.
        /// </summary>
        /// <returns>True if the property should be serialized, false otherwise.</returns>
        protected virtual bool ShouldSerializeHotItemBorderColor()
        {
            return _border_color != DefaultColor;
        }

        /// <summary>
        /// Resets the property.
        /// </summary>
        protected virtual void ResetHotItemBorderColor()
        {
            _border_color = DefaultColor;
            UpdateHotItemStyle();
        }

        /// <summary>
        /// Gets or sets the background color of the combo box items in hot state.
        /// </summary>
        [C1Category("Appearance"), C1Description("ComboBoxStyle.HotItemBackColor", "Background color of the combo box items in hot state.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Color HotItemBackColor
        {
            get
            {
                if (_fill_color == DefaultColor) return PredifinedStyle.HotItem.BackColor;
                return _fill_color;
            }
            set
            {
                _fill_color = value;
                UpdateHotItemStyle();
            }
        }

        /// <summary>
        /// Determines if the property should be serialized.
        /// </summary>
        /// <returns>True if the property should be serialized, false otherwise.</returns>
        protected bool ShouldSerializeHotItemBackColor()
        {
            return _fill_color != DefaultColor;
        }

        /// <summary>
        /// Resets the property.
        /// </summary>
        protected void ResetHotItemBackColor()
        {
            _fill_color = DefaultColor;
            UpdateHotItemStyle();
        }


        #endregion

        #region internal members ------------------------------------------------------

        internal VisualStyle VisualStyle
        {
            get { return _visual_style; }
            set { _visual_style = value; }
        }

        /// <summary>
        /// Returns the custom style only when at least one normal-item property is set; otherwise
        /// it returns the preset's own instance, which callers should clone before changing.
        /// </summary>
        internal ComboBoxItemStyle DefaultItem
        {
            get
            {
                if (_item_style == null) return PredifinedStyle.DefaultItem;
                return _item_style;
            }
        }

        internal ComboBoxItemStyle HotItem
        {
            get
            {
                if (_item_hot_style != null) return _item_hot_style;
                return PredifinedStyle.HotItem;
            }
        }

        internal void BeginInit()
        {
            _is_initializing = true;
        }

        internal void EndInit()
        {
            _is_initializing = false;
            _item_style = null;
            _item_hot_style = null;
            UpdateDefaultItemStyle();
            UpdateHotItemStyle();
        }

        /// <summary>
        /// Preset changes made between BeginInit and EndInit, such as during deserialisation, keep
        /// the custom values already loaded.
        /// </summary>
        private void PredifinedStyle_StyleChanged(object sender, EventArgs e)
        {
            if (!_is_initializing) Reset();
        }

        /// <summary>
        /// Keeps an override style only while a custom fore colour or font exists, copying unset
        /// values from the preset so it tracks the current theme.
        /// </summary>
        private void UpdateDefaultItemStyle()
        {
            if (ShouldSerializeDefaultItemForeColor() || ShouldSerializeFont())
            {
                // Clones the preset's style on first use so later assignments never change the
                // shared preset style.
                if (_item_style == null) _item_style = PredifinedStyle.DefaultItem.Clone();
                if (ShouldSerializeDefaultItemForeColor()) _item_style.ForeColor = _fg_color;
                else _item_style.ForeColor = PredifinedStyle.DefaultItem.ForeColor;
                if (ShouldSerializeFont()) _item_style.Font = _font;
                else _item_style.Font = PredifinedStyle.DefaultItem.Font;

                return;
            }
            _item_style = null;
        }

        private void UpdateHotItemStyle()
        {
            if (ShouldSerializeHotItemBackColor() || ShouldSerializeHotItemBorderColor()
                || ShouldSerializeHotItemForeColor() || ShouldSerializeFont())
            {
                if (_item_hot_style == null) _item_hot_style = PredifinedStyle.HotItem.Clone();

                if (ShouldSerializeHotItemBackColor())
                {
                    _item_hot_style.BackColor = _fill_color;
                    // A custom back colour turns off the preset gradient so the plain colour is
                    // the one shown.
                    _item_hot_style.GradientMode = C1.Framework.GradientMode.None;
                }
                else
                {
                    _item_hot_style.BackColor = PredifinedStyle.HotItem.BackColor;
                    _item_hot_style.GradientMode = PredifinedStyle.HotItem.GradientMode;
                }
                if (ShouldSerializeHotItemBorderColor())
                {
                    _item_hot_style.BorderColor = _border_color;
                    // A custom border colour also forces a one-pixel border, so the colour shows
                    // even when the preset has no border.
                    _item_hot_style.Border = new C1.Framework.Thickness(1);
                }
                else
                {
                    _item_hot_style.BorderColor = PredifinedStyle.HotItem.BorderColor;
                    _item_hot_style.Border = PredifinedStyle.HotItem.Border;
                }
                if (ShouldSerializeHotItemForeColor()) _item_hot_style.ForeColor = _hfg_color;
                else _item_hot_style.ForeColor = PredifinedStyle.HotItem.ForeColor;
                if (ShouldSerializeFont()) _item_hot_style.Font = _font;
                else _item_hot_style.Font = PredifinedStyle.HotItem.Font;
                return;
            }
            // With no hot item overrides the cached style is dropped, and HotItem returns the
            // preset's style again.
            _item_hot_style = null;
        }

        internal ComboBoxPredifinedStyle PredifinedStyle
        {
            get { return _predifined_style; }
            set { _predifined_style = value; }
        }

        #endregion

        #region private members ------------------------------------------------------

        private static int DefaultPadding
        {
            get { return 2; }
        }

        private static int DefaultTextSpacing
        {
            get { return 8; }
        }

        private static Color DefaultColor
        {
            get { return Color.Empty; }
        }

        /// <summary>
        /// Resets ComboBox style to default.
        /// </summary>
        public void Reset()
        {
            // Each reset helper rebuilds the item styles; the caches are cleared afterwards anyway
            // so nothing set earlier survives.
            ResetDropDownBackColor();
            ResetDropDownBorderColor();
            ResetDefaultItemForeColor();
            ResetFont();
            ResetHotItemBackColor();
            ResetHotItemBorderColor();
            ResetHotItemForeColor();
            _item_style = null;
            _item_hot_style = null;
            // These are the same values that DefaultPadding, DefaultTextSpacing and the
            // DefaultValue attributes give.
            this.Padding = 2;
            this.TextSpacing = 8;
        }

        private Color _drop_down_bg = DefaultColor;
        private Color _drop_down_border = DefaultColor;
        private int _padding;
        private ComboBoxItemStyle _item_style;
        private ComboBoxItemStyle _item_hot_style;
        private Color _fg_color = DefaultColor;
        private Color _hfg_color = DefaultColor;
        private Color _border_color = DefaultColor;
        private Color _fill_color = DefaultColor;
        private Font _font;
        private bool _is_initializing;
        private int _textSpacing;

        #endregion
    }
}
