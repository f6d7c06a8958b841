using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using C1.Win.GaldaZo.Localization;
using C1.Framework;

namespace C1.Win.GaldaZo
{
	/// <summary>
	/// Summary description for ComboBoxStyle.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class ComboBoxStyle
	{
		/// <summary>
		/// Each colour field holds Color.Empty until set; Empty means "take the colour from the
		/// current theme" rather than a real colour choice.
		/// </summary>
		private const SelectionView DEFAULT_SelectionView = SelectionView.Default;
        private const int DEFAULT_Padding = 2;
		private const int DEFAULT_TextSpacing = 8;
        private readonly Color DEFAULT_DropDownBackColor = Color.Empty;
        private readonly Color DEFAULT_DropDownBorderColor = Color.Empty;
        /// <summary>
        /// Theme values act as the fallback for every property left at its default, so replacing
        /// this set changes what the getters return without touching the fields.
        /// </summary>
        private StyleSet _themes;
        private ItemStyle _defaultItemStyles;
		private ItemStyle _hotItemStyles;
		private Color _dropDownBackColor;
		private Color _dropDownBorderColor;
		private Color _defaultItemForeColor;
		private Color _hotItemBackColor;
		private Color _hotItemForeColor;
		private Color _hotItemBorderColor;
		private Font _font;
        private bool _initializing;
        private VisualStyle _visualStyle;
		/// <summary>
		/// Initializes a new instance of the <see cref="ComboBoxStyle" /> class.
		/// </summary>
		internal ComboBoxStyle()
		{
            // The theme set must exist before any property getter runs, since the getters fall
            // back to it.
            _themes = new StyleSet();
			Padding = DEFAULT_Padding;
			DropDownCorners = Corners.Empty;
			TextSpacing = DEFAULT_TextSpacing;
            _visualStyle = VisualStyle.Custom;
            // Any theme change raises this event and wipes every user override through Reset,
            // unless SuppressReset is in effect.
            _themes.StyleChanged2 += new EventHandler(Theme_StyleChanged);
		}

        /// <summary>
        /// The item`s selection view.
        /// </summary>
        [C1Description("Style.SelectionView", "The item's selection view.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [DefaultValue(DEFAULT_SelectionView)]
        public SelectionView SelectionView { get; set; }

        /// <summary>
        /// Background color of the drop down form.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("ComboBoxStyle.DropDownBackColor", "Background color of the drop down form.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Color DropDownBackColor
        {
            get
            {
                // An unset colour reads through to the theme, so the getter can return a different
                // value after a theme switch even though the field is unchanged.
                if(_dropDownBackColor == DEFAULT_DropDownBackColor)
                {
                    return _themes.BackColor;
                }
                return _dropDownBackColor;
            }
            set
            {
                _dropDownBackColor = value;
            }
        }

        /// <summary>
        /// A value indicating whether the DropDownBackColor property should be serialized.
        /// </summary>
        /// <returns></returns>
        protected internal virtual bool ShouldSerializeDropDownBackColor()
        {
            // Only an explicit colour is written by the designer; a theme-derived value is not, so
            // it follows the theme on reload.
            return _dropDownBackColor != DEFAULT_DropDownBackColor;
        }

        /// <summary>
        /// Resets the DropDownBackColor property to its default value.
        /// </summary>
        protected virtual void ResetDropDownBackColor()
        {
            _dropDownBackColor = DEFAULT_DropDownBackColor;
        }

        /// <summary>
        /// Color of border of the drop down form.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("ComboBoxStyle.DropDownBorderColor", "Color of border of the drop down form.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Color DropDownBorderColor
        {
            get
            {
                if(_dropDownBorderColor == DEFAULT_DropDownBorderColor)
                {
                    return _themes.BorderColor;
                }
                return _dropDownBorderColor;
            }
            set
            {
                _dropDownBorderColor = value;
            }
        }

        /// <summary>
        /// A value indicating whether the DropDownBorderColor property should be serialized.
        /// </summary>
        /// <returns></returns>
        protected internal virtual bool ShouldSerializeDropDownBorderColor()
        {
            return _dropDownBorderColor != DEFAULT_DropDownBorderColor;
        }

        /// <summary>
        /// Resets the DropDownBorderColor property to its default value.
        /// </summary>
        protected virtual void ResetDropDownBorderColor()
        {
            _dropDownBorderColor = DEFAULT_DropDownBorderColor;
        }

        /// <summary>
        /// Gets or sets padding within the drop down form.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("ComboBoxStyle.Padding", "Gets or sets padding within the drop down form.")]
        [DefaultValue(DEFAULT_Padding)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public int Padding { get; set; }

        /// <summary>
        /// The radii of the form corners.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("ComboBoxStyle.Corners", "The radii of the form corners.")]
        [DefaultValue(typeof(C1.Framework.Corners), "0")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Corners DropDownCorners { get; set; }

        /// <summary>
        /// Default font of the combo box items.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("ComboBoxStyle.Font", "Default font of the combo box items.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Font Font
        {
			get
            {
			    // A null font means "use the theme's default item font"; the hot item font is
			    // taken from its own theme entry in UpdateHotItemStyle.
			    if(_font == null)
                {
                    return _themes.DefaultItem.Font; 
                }
                return _font;
            }
			set
            {
                _font = value;
                // Font feeds both item styles, so both cached overrides are rebuilt or dropped.
                UpdateDefaultItemStyle();
                UpdateHotItemStyle();
            }
		}

		/// <summary>
		/// A value indicating whether the Font property should be serialized.
		/// </summary>
		/// <returns></returns>
		protected virtual bool ShouldSerializeFont()
		{
			return _font != null;
		}

		/// <summary>
		/// Resets the Font property to its default value.
		/// </summary>
		protected virtual void ResetFont()
		{
			_font = null;
            UpdateDefaultItemStyle();
            UpdateHotItemStyle();
		}

		/// <summary>
		/// Space around the textual parts of the combo box items.
		/// </summary>
		[C1Category("Appearance")]
        [C1Description("ComboBoxStyle.TextSpacing", "Space around the textual parts of the combo box items.")]
		[DefaultValue(DEFAULT_TextSpacing)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public int TextSpacing { get; set; }

		/// <summary>
        /// A value that whether text should be allowed to wrap within the combo box items. 
		/// </summary>
		[C1Category("Appearance")]
        [C1Description("ComboBoxStyle.WordWrap", "A value that whether text should be allowed to wrap within the combo box items.")]
        [DefaultValue(true)]
        public bool WordWrap { get; set; } = true;

		/// <summary>
		/// Default text color of the combo box items.
		/// </summary>
        [C1Category("Appearance")]
        [C1Description("ComboBoxStyle.DefaultItemForeColor", "Default text color of the combo box items.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Color DefaultItemForeColor
        {
			get
            {
				// Compares with the drop-down back colour default only because both defaults are
				// Color.Empty.
				if(_defaultItemForeColor == DEFAULT_DropDownBackColor)
				{
					return _themes.DefaultItem.ForeColor;
				}
                return _defaultItemForeColor;
            }
			set 
            {
				_defaultItemForeColor = value;
				// Rebuilds the cached default item style so the new colour reaches rendering.
				UpdateDefaultItemStyle();
			}
		}


        /// <summary>
        /// A value indicating whether the DefaultItemForeColor property should be serialized.
        /// </summary>
        /// <returns></returns>
        protected virtual bool ShouldSerializeDefaultItemForeColor()
        {
            return _defaultItemForeColor != DEFAULT_DropDownBackColor;
        }

        /// <summary>
        /// Resets the DefaultItemForeColor property to its default value.
        /// </summary>
        protected virtual void ResetDefaultItemForeColor()
        {
            _defaultItemForeColor = DEFAULT_DropDownBackColor;
            UpdateDefaultItemStyle();
        }

		/// <summary>
		/// Text color of the combo box items in hot state.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("ComboBoxStyle.HotItemForeColor", "Text color of the combo box items in hot state.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Color HotItemForeColor
        {
            get
            {
				if(_hotItemForeColor == DEFAULT_DropDownBackColor)
				{
					return _themes.HotItem.ForeColor;
				}
				return _hotItemForeColor;
			}
			set 
            {
				_hotItemForeColor = value;
				UpdateHotItemStyle();
			}
		}


        /// <summary>
        /// A value indicating whether the HotItemForeColor property should be serialized.
        /// </summary>
        /// <returns></returns>
        protected virtual bool ShouldSerializeHotItemForeColor()
        {
            return _hotItemForeColor != DEFAULT_DropDownBackColor;
        }

        /// <summary>
        /// Resets the HotItemForeColor property to its default value.
        /// </summary>
        protected virtual void ResetHotItemForeColor()
        {
            _hotItemForeColor = DEFAULT_DropDownBackColor;
            UpdateHotItemStyle();
        }

		

		/// <summary>
		/// Border color of the combo box items in hot state.
		/// </summary>
		[C1Category("Appearance")]
        [C1Description("ComboBoxStyle.DropDownBackColor", "Border color of the combo box items in hot state.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Color HotItemBorderColor
        {
			get 
            {
                if(_hotItemBorderColor == DEFAULT_DropDownBackColor)
                {
					return _themes.HotItem.BorderColor;
                }
                return _hotItemBorderColor;
			}
			set 
            {
				_hotItemBorderColor = value;
				UpdateHotItemStyle();
			}
		}


        /// <summary>
        /// A value indicating whether the HotItemBorderColor property should be serialized.
        /// </summary>
        /// <returns></returns>
        protected virtual bool ShouldSerializeHotItemBorderColor()
        {
            return _hotItemBorderColor != DEFAULT_DropDownBackColor;
        }

        /// <summary>
        /// Resets the HotItemBorderColor property to its default value.
        /// </summary>
        protected virtual void ResetHotItemBorderColor()
        {
            _hotItemBorderColor = DEFAULT_DropDownBackColor;
            UpdateHotItemStyle();
        }

		/// <summary>
		/// Background color of the combo box items in hot state.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("ComboBoxStyle.HotItemBackColor", "Background color of the combo box items in hot state.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Color HotItemBackColor
        {
			get 
            {
                if(_hotItemBackColor == DEFAULT_DropDownBackColor)
                {
					return _themes.HotItem.BackColor;
                }
                return _hotItemBackColor;
			}
			set 
            {
				_hotItemBackColor = value;
				UpdateHotItemStyle();
			}
		}

        /// <summary>
        /// A value indicating whether the HotItemBackColor property should be serialized.
        /// </summary>
        /// <returns></returns>
        protected bool ShouldSerializeHotItemBackColor()
        {
            return _hotItemBackColor != DEFAULT_DropDownBackColor;
        }

        /// <summary>
        /// Resets the HotItemBackColor property to its default value.
        /// </summary>
        protected void ResetHotItemBackColor()
        {
            _hotItemBackColor = DEFAULT_DropDownBackColor;
            UpdateHotItemStyle();
        }

        internal VisualStyle Theme
        {
            get { return _visualStyle; }
            set { _visualStyle = value; }
        }

		/// <summary>
		/// Returns the theme style itself when nothing is overridden, so writes through this
		/// property change the shared theme style.
		/// </summary>
		internal ItemStyle DefaultItemStyle
		{
			get
			{
				if(_defaultItemStyles == null)
				{
						return _themes.DefaultItem;
				}
				return _defaultItemStyles;
			}
		}


		/// <summary>
		/// Same fallback as DefaultItemStyle: null override means the theme's hot item style is
		/// returned directly.
		/// </summary>
		internal ItemStyle HotItemStyle
		{
			get
			{
				if(_hotItemStyles != null)
				{
					return _hotItemStyles;
				}
				return _themes.HotItem;
			}
		}

		/// <summary>
		/// Brackets a stretch where theme changes must not clear user overrides; ResumeReset must
		/// follow or later theme changes never reset.
		/// </summary>
		internal void SuppressReset()
		{
			_initializing = true;
		}

		internal void ResumeReset()
		{
			_initializing = false;
		}

		private void Theme_StyleChanged(object sender, EventArgs e)
		{
			if(!_initializing)
                Reset();
		}
        internal void ClearDefaultColors()
        {
            // A colour equal to the theme's value is treated as unset, so it keeps tracking the
            // theme instead of being frozen as an override.
            if(_dropDownBackColor == _themes.BackColor)
                _dropDownBackColor = Color.Empty;
            if(_dropDownBorderColor == _themes.BorderColor)
                _dropDownBorderColor = Color.Empty;
        }
		/// <summary>
		/// Keeps an override copy only while the fore colour or font is customised; otherwise it is
		/// dropped so the theme style is used directly.
		/// </summary>
		internal void UpdateDefaultItemStyle()
		{
            if(ShouldSerializeDefaultItemForeColor() || ShouldSerializeFont())
            {
                if(_defaultItemStyles == null)
                {
                    // First override clones the theme style so unrelated settings start from the
                    // theme.
                    _defaultItemStyles = _themes.DefaultItem.Clone();
                }
                else
                {
                    // Re-syncs the non-overridable parts from the theme so a theme change since
                    // the clone is picked up.
                    _defaultItemStyles.BackColor = _themes.DefaultItem.BackColor;
                    _defaultItemStyles.GradientMode = _themes.DefaultItem.GradientMode;
                    _defaultItemStyles.Border = _themes.DefaultItem.Border;
                    _defaultItemStyles.BorderColor = _themes.DefaultItem.BorderColor;
                    _defaultItemStyles.Padding = _themes.DefaultItem.Padding;
                    _defaultItemStyles.Corners = _themes.DefaultItem.Corners;
                    _defaultItemStyles.Margins = _themes.DefaultItem.Margins;
                }
                if(ShouldSerializeDefaultItemForeColor())
                {
                    _defaultItemStyles.ForeColor = this._defaultItemForeColor;
                }
                else
                {
                    _defaultItemStyles.ForeColor = _themes.DefaultItem.ForeColor;
                }
                if(ShouldSerializeFont())
                {
                    _defaultItemStyles.Font = this._font;
                }
                else
                {
                    _defaultItemStyles.Font = _themes.DefaultItem.Font;
                }
            }
            else
                _defaultItemStyles = null;
		}

		internal void UpdateHotItemStyle()
		{
            // Style for the item which mouse cursor is at
            if(ShouldSerializeHotItemBackColor() || ShouldSerializeHotItemBorderColor() ||
                ShouldSerializeHotItemForeColor() || ShouldSerializeFont())
            {
                // Same scheme as the default item: override copy only while some hot item value is
                // customised.
                if(_hotItemStyles == null)
                {
                    _hotItemStyles = _themes.HotItem.Clone();
                }
                else
                {
                    _hotItemStyles.Padding = _themes.HotItem.Padding;
                    _hotItemStyles.Corners = _themes.HotItem.Corners;
                    _hotItemStyles.Margins = _themes.HotItem.Margins;
                }
                if(ShouldSerializeHotItemBackColor())
                {
                    _hotItemStyles.BackColor = this._hotItemBackColor;
                    // A custom hot back colour disables the theme gradient, which would otherwise
                    // paint over the solid colour.
                    _hotItemStyles.GradientMode = GradientMode.None;
                }
                else
                {
                    _hotItemStyles.BackColor = _themes.HotItem.BackColor;
                    _hotItemStyles.GradientMode = _themes.HotItem.GradientMode;
                }
                if(ShouldSerializeHotItemBorderColor())
                {
                    _hotItemStyles.BorderColor = this._hotItemBorderColor;
                    // A custom border colour forces a 1-pixel border so it is visible even if the
                    // theme has none.
                    _hotItemStyles.Border = new Thickness(1);
                }
                else
                {
                    _hotItemStyles.BorderColor = _themes.HotItem.BorderColor;
                    _hotItemStyles.Border = _themes.HotItem.Border;
                }
                if(ShouldSerializeHotItemForeColor())
                {
                    _hotItemStyles.ForeColor = this._hotItemForeColor;
                }
                else
                {
                    _hotItemStyles.ForeColor = _themes.HotItem.ForeColor;
                }
                if(ShouldSerializeFont())
                {
                    _hotItemStyles.Font = this._font;
                }
                else
                {
                    _hotItemStyles.Font = _themes.HotItem.Font;
                }
            }
            else
               _hotItemStyles = null;
		}

		internal StyleSet Styles
		{
			get { return _themes; }
			set { _themes = value; }
		}

        /// <summary>
        /// Resets the combo box style.
        /// </summary>
        public void Reset()
        {
            ResetDropDownBackColor();
            ResetDropDownBorderColor();
            ResetDefaultItemForeColor();
            ResetFont();
            ResetHotItemBackColor();
            ResetHotItemBorderColor();
            ResetHotItemForeColor();

            // Drops cached overrides after the resets so rendering goes back to the theme styles.
            _defaultItemStyles = null;
            _hotItemStyles = null;
            // Literals match DEFAULT_Padding and DEFAULT_TextSpacing and must be kept in step with
            // them.
            Padding = 2;
            TextSpacing = 8;
            DropDownCorners = 0;
            SelectionView = SelectionView.Default;
        }
	}


	
}
