using System;
using System.ComponentModel;
using System.Drawing;
using C1.Framework;
using C1.Win.GaldaZo.Localization;

namespace C1.Win.GaldaZo
{
	/// <summary>
	/// This class is used to determine the drop down appearance of the 
	/// <see cref="C1ComboBox"/> object.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class ComboBoxStyle
	{
		#region Private Fields

		private ComboBoxItemStyle _defaultItem;
		private ComboBoxItemStyle _hotItem;
		private Font _font;
		private bool _initialization;
		/// <summary>
		/// Color.Empty marks a colour as unset, so the getter falls back to the predefined style; a
		/// user cannot store Color.Empty as a real value.
		/// </summary>
		private Color _dropDownBackColor = DefaultColor;
		private Color _dropDownBorderColor = DefaultColor;
		private Color _hotItemBackColor = DefaultColor;
		private Color _defaultItemForeColor = DefaultColor;
		private Color _hotItemForeColor = DefaultColor;
		private Color _hotItemBorderColor = DefaultColor;

		#endregion

		#region Public Properties

		/// <summary>
		/// Gets or sets a value that whether text should be allowed
		/// to wrap within the combo box items. 
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("ComboBoxStyle.WordWrap", "A value that whether text should be allowed to wrap within the combo box items.")]
		[DefaultValue(true)]
		public bool WordWrap { get; set; } = true;

		#endregion

		#region Ctor

		/// <summary>
		/// The predefined style must exist before the colour getters run, since each unset value
		/// reads through it.
		/// </summary>
		internal ComboBoxStyle()
		{
			this.PredifinedStyle = new ComboBoxPredifinedStyle();
			this.Padding = DefaultPadding;
			this.TextSpacing = DefaultTextSpacing;
			this.VisualStyle = GaldaZo.VisualStyle.Custom;
			// Any change to the predefined style wipes every user override, except while
			// BeginInit/EndInit is in effect.
			this.PredifinedStyle.StyleChanged += new EventHandler(this.PredifinedStyleChanged);
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// Gets or sets the drop down background color.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("ComboBoxStyle.DropDownBackColor", "Background color of the drop down form.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Color DropDownBackColor
		{
			get
			{
				// Unset (Color.Empty) falls back to the theme or predefined colour, so the getter
				// never returns Empty unless the predefined colour itself is Empty.
				if (_dropDownBackColor == DefaultColor)
				{
					return PredifinedStyle.DropDownBackColor;
				}
				return _dropDownBackColor;
			}
			set
			{
				this._dropDownBackColor = value;
			}
		}

		/// <summary>
		/// Determines whether the <see cref="ComboBoxStyle"/> object should
		/// be serialized.
		/// </summary>
		/// <returns>
		/// Returns true if the <see cref="ComboBoxStyle"/> object should be serialized; otherwise, returns false.
		/// </returns>
		protected internal virtual bool ShouldSerializeDropDownBackColor()
		{
			// Only explicit user values are serialized; a value inherited from the predefined
			// style is not written out.
			return this._dropDownBackColor != DefaultColor;
		}

		/// <summary>
		/// Resets the value of the <see cref="DropDownBackColor"/> color to default.
		/// </summary>
		protected virtual void ResetDropDownBackColor()
		{
			this._dropDownBackColor = DefaultColor;
		}

		/// <summary>
		/// Gets or sets the color used for drawing the drop down border.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("ComboBoxStyle.DropDownBorderColor", "Color of border of the drop down form.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Color DropDownBorderColor
		{
			get
			{
				if (this._dropDownBorderColor == DefaultColor)
				{
					return PredifinedStyle.DropDownBorderColor;
				}
				return this._dropDownBorderColor;
			}
			set
			{
				this._dropDownBorderColor = value;
			}
		}

		/// <summary>
		/// Determines whether the <see cref="ComboBoxStyle"/> object should
		/// be serialized.
		/// </summary>
		/// <returns>
		/// Returns true if the <see cref="ComboBoxStyle"/> object should be serialized; otherwise, returns false.
		/// </returns>
		protected internal virtual bool ShouldSerializeDropDownBorderColor()
		{
			return this._dropDownBorderColor != DefaultColor;
		}

		/// <summary>
		/// Resets the value of the <see cref="DropDownBorderColor"/> color to default.
		/// </summary>
		protected virtual void ResetDropDownBorderColor()
		{
			this._dropDownBorderColor = DefaultColor;
		}

		/// <summary>
		/// Gets or sets padding within the drop down form.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("ComboBoxStyle.Padding", "Gets or sets padding within the drop down form.")]
		[DefaultValue(2)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public int Padding { get; set; }

		/// <summary>
		/// Gets or sets the default font of the combo box items.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("ComboBoxStyle.Font", "Default font of the combo box items.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Font Font
		{
			get
			{
				if (_font == null)
				{
					// With no user font the predefined default item font is used for display, even
					// though the hot item keeps its own predefined font.
					return PredifinedStyle.DefaultItem.Font;
				}
				return _font;
			}
			set
			{
				this._font = value;
				// Both cached item styles embed the font, so both must be rebuilt or they keep
				// showing the old one.
				this.UpdateDefaultItemStyle();
				this.UpdateHotItemStyle();
			}
		}

		/// <summary>
		/// Determines whether the <see cref="ComboBoxStyle"/> object should
		/// be serialized.
		/// </summary>
		/// <returns>
		/// Returns true if the <see cref="ComboBoxStyle"/> object should be serialized; otherwise, returns false.
		/// </returns>
		protected virtual bool ShouldSerializeFont()
		{
			return this._font != null;
		}

		/// <summary>
		/// Resets the value of the <see cref="Font"/> to default.
		/// </summary>
		protected virtual void ResetFont()
		{
			this._font = null;
			// Both cached item styles embed the font, so both are rebuilt.
			this.UpdateDefaultItemStyle();
			this.UpdateHotItemStyle();
		}

		#endregion

		#region Appearance Properties

		/// <summary>
		/// Gets or sets space around the textual parts of the combo box items.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("ComboBoxStyle.TextSpacing", "Space around the textual parts of the combo box items.")]
		[DefaultValue(8)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public int TextSpacing { get; set; }

		/// <summary>
		/// Gets or sets the default text color of the combo box items.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("ComboBoxStyle.DefaultItemForeColor", "Default text color of the combo box items.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Color DefaultItemForeColor
		{
			get
			{
				if (_defaultItemForeColor == DefaultColor)
				{
					return PredifinedStyle.DefaultItem.ForeColor;
				}
				return _defaultItemForeColor;
			}
			set
			{
				this._defaultItemForeColor = value;
				// Rebuilds the cached default item style so the drawn colour matches the property.
				this.UpdateDefaultItemStyle();
			}
		}

		/// <summary>
		/// Determines whether the <see cref="ComboBoxStyle"/> object should
		/// be serialized.
		/// </summary>
		/// <returns>
		/// Returns true if the <see cref="ComboBoxStyle"/> object should be serialized; otherwise, returns false.
		/// </returns>
		protected virtual bool ShouldSerializeDefaultItemForeColor()
		{
			return this._defaultItemForeColor != DefaultColor;
		}

		/// <summary>
		/// Resets the value of the <see cref="DefaultItemForeColor"/> color to default.
		/// </summary>
		protected virtual void ResetDefaultItemForeColor()
		{
			this._defaultItemForeColor = DefaultColor;
			this.UpdateDefaultItemStyle();
		}

		/// <summary>
		/// Gets or sets the item text color in the hot state.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("ComboBoxStyle.HotItemForeColor", "Text color of the combo box items in hot state.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Color HotItemForeColor
		{
			get
			{
				if (this._hotItemForeColor == DefaultColor)
				{
					return PredifinedStyle.HotItem.ForeColor;
				}
				return this._hotItemForeColor;
			}
			set
			{
				this._hotItemForeColor = value;
				this.UpdateHotItemStyle();
			}
		}

		/// <summary>
		/// Determines whether the <see cref="ComboBoxStyle"/> object should
		/// be serialized.
		/// </summary>
		/// <returns>
		/// Returns true if the <see cref="ComboBoxStyle"/> object should be serialized; otherwise, returns false.
		/// </returns>
		protected virtual bool ShouldSerializeHotItemForeColor()
		{
			return this._hotItemForeColor != DefaultColor;
		}

		/// <summary>
		/// Resets the value of the <see cref="HotItemForeColor"/> color to default.
		/// </summary>
		protected virtual void ResetHotItemForeColor()
		{
			this._hotItemForeColor = DefaultColor;
			this.UpdateHotItemStyle();
		}

		/// <summary>
		/// Gets or sets the item border color in the hot state.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("ComboBoxStyle.DropDownBackColor", "Border color of the combo box items in hot state.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Color HotItemBorderColor
		{
			get
			{
				if (this._hotItemBorderColor == DefaultColor)
				{
					return PredifinedStyle.HotItem.BorderColor;
				}
				return this._hotItemBorderColor;
			}
			set
			{
				this._hotItemBorderColor = value;
				this.UpdateHotItemStyle();
			}
		}

		/// <summary>
		/// Determines whether the <see cref="ComboBoxStyle"/> object should
		/// be serialized.
		/// </summary>
		/// <returns>
		/// Returns true if the <see cref="ComboBoxStyle"/> object should be serialized; otherwise, returns false.
		/// </returns>
		protected virtual bool ShouldSerializeHotItemBorderColor()
		{
			return this._hotItemBorderColor != DefaultColor;
		}

		/// <summary>
		/// Resets the value of the <see cref="HotItemBorderColor"/> color to default.
		/// </summary>
		protected virtual void ResetHotItemBorderColor()
		{
			this._hotItemBorderColor = DefaultColor;
			this.UpdateHotItemStyle();
		}

		/// <summary>
		/// Gets or sets the item background color in the hot state.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("ComboBoxStyle.HotItemBackColor", "Background color of the combo box items in hot state.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Color HotItemBackColor
		{
			get
			{
				if (this._hotItemBackColor == DefaultColor)
				{
					return PredifinedStyle.HotItem.BackColor;
				}
				return this._hotItemBackColor;
			}
			set
			{
				this._hotItemBackColor = value;
				this.UpdateHotItemStyle();
			}
		}

		/// <summary>
		/// Determines whether the <see cref="ComboBoxStyle"/> object should
		/// be serialized.
		/// </summary>
		/// <returns>
		/// Returns true if the <see cref="ComboBoxStyle"/> object should be serialized; otherwise, returns false.
		/// </returns>
		protected bool ShouldSerializeHotItemBackColor()
		{
			return this._hotItemBackColor != DefaultColor;
		}

		/// <summary>
		/// Resets the value of the <see cref="HotItemBackColor"/> color to default.
		/// </summary>
		protected void ResetHotItemBackColor()
		{
			this._hotItemBackColor = DefaultColor;
			this.UpdateHotItemStyle();
		}

		#endregion

		#region Internal Properties

		/// <summary>
		/// Gets or sets the visual style of the combo box.
		/// </summary>
		internal VisualStyle VisualStyle { get; set; }

		/// <summary>
		/// Gets the default item style of the combo box.
		/// </summary>
		internal ComboBoxItemStyle DefaultItem
		{
			// Returns the user-modified copy when one exists, otherwise the shared predefined
			// instance itself, so callers that write to the result may change the predefined
			// style.
			get
			{
				if (this._defaultItem == null)
				{
					return this.PredifinedStyle.DefaultItem;
				}
				return this._defaultItem;
			}
		}

		/// <summary>
		/// Gets the hot item style of the combo box.
		/// </summary>
		internal ComboBoxItemStyle HotItem
		{
			get
			{
				// Same fallback as DefaultItem: the cached copy exists only while at least one hot
				// item property or the font is set.
				if (this._hotItem != null)
				{
					return this._hotItem;
				}
				return this.PredifinedStyle.HotItem;
			}
		}

		#endregion

		#region Serialize

		internal void BeginInit()
		{
			this._initialization = true;
		}

		internal void EndInit()
		{
			this._initialization = false;
			this._defaultItem = null;
			this._hotItem = null;
			this.UpdateDefaultItemStyle();
			this.UpdateHotItemStyle();
		}

		private void PredifinedStyleChanged(object sender, EventArgs e)
		{
			// During initialization serialized values are being restored, and a predefined style
			// change must not reset them.
			if (this._initialization != true)
			{
				this.Reset();
			}
		}

		#endregion

		#region Commom Methods

		/// <summary>
		/// Clears drop-down colours that only duplicate the current predefined values, so later
		/// theme colours show through and such values are not serialized.
		/// </summary>
		internal void ResetProperties()
		{
			if (this._dropDownBackColor == this.PredifinedStyle.DropDownBackColor)
			{
				this._dropDownBackColor = DefaultColor;
			}

			if (this._dropDownBorderColor == this.PredifinedStyle.DropDownBorderColor)
			{
				this._dropDownBorderColor = DefaultColor;
			}
		}

		/// <summary>
		/// Keeps _defaultItem as a predefined clone plus user overrides. It is null when nothing is
		/// overridden, so the DefaultItem getter then tracks the predefined style live.
		/// </summary>
		internal void UpdateDefaultItemStyle()
		{
			if (this.ShouldSerializeDefaultItemForeColor() || this.ShouldSerializeFont())
			{
				if (this._defaultItem == null)
				{
					this._defaultItem = this.PredifinedStyle.DefaultItem.Clone();
				}
				else
				{
					// An existing copy is refreshed from the predefined style so that theme
					// changes to back colour, border and padding still reach it.
					this._defaultItem.BackColor = this.PredifinedStyle.DefaultItem.BackColor;
					this._defaultItem.GradientMode = this.PredifinedStyle.DefaultItem.GradientMode;
					this._defaultItem.Border = this.PredifinedStyle.DefaultItem.Border;
					this._defaultItem.BorderColor = this.PredifinedStyle.DefaultItem.BorderColor;
					this._defaultItem.Padding = this.PredifinedStyle.DefaultItem.Padding;
				}

				if (this.ShouldSerializeDefaultItemForeColor() != false)
				{
					// Overrides are applied after the refresh so they win over the predefined
					// values.
					this._defaultItem.ForeColor = this._defaultItemForeColor;
				}
				else
				{
					this._defaultItem.ForeColor = this.PredifinedStyle.DefaultItem.ForeColor;
				}

				if (this.ShouldSerializeFont() != false)
				{
					this._defaultItem.Font = this._font;
				}
				else
				{
					this._defaultItem.Font = this.PredifinedStyle.DefaultItem.Font;
				}
			}
			else
			{
				this._defaultItem = null;
			}
		}

		/// <summary>
		/// Builds the hot item as a predefined clone plus overrides. Unlike the default item, an
		/// existing copy is not refreshed for padding, which stays as it was when first cloned.
		/// </summary>
		internal void UpdateHotItemStyle()
		{
			if (this.ShouldSerializeHotItemBackColor() || this.ShouldSerializeHotItemBorderColor() || this.ShouldSerializeHotItemForeColor() || this.ShouldSerializeFont())
			{
				if (this._hotItem == null)
				{
					this._hotItem = this.PredifinedStyle.HotItem.Clone();
				}

				if (this.ShouldSerializeHotItemBackColor() != false)
				{
					this._hotItem.BackColor = this._hotItemBackColor;
					// A plain user back colour would be hidden under a predefined gradient, so the
					// gradient is switched off.
					this._hotItem.GradientMode = GradientMode.None;
				}
				else
				{
					this._hotItem.BackColor = this.PredifinedStyle.HotItem.BackColor;
					this._hotItem.GradientMode = this.PredifinedStyle.HotItem.GradientMode;
				}

				if (this.ShouldSerializeHotItemBorderColor() != false)
				{
					this._hotItem.BorderColor = this._hotItemBorderColor;
					// A 1 px border is forced so that a user border colour is always visible, even
					// if the predefined border is zero.
					this._hotItem.Border = new Thickness(1);
				}
				else
				{
					this._hotItem.BorderColor = this.PredifinedStyle.HotItem.BorderColor;
					this._hotItem.Border = this.PredifinedStyle.HotItem.Border;
				}

				if (this.ShouldSerializeHotItemForeColor() != false)
				{
					this._hotItem.ForeColor = this._hotItemForeColor;
				}
				else
				{
					this._hotItem.ForeColor = this.PredifinedStyle.HotItem.ForeColor;
				}

				if (this.ShouldSerializeFont() != false)
				{
					this._hotItem.Font = this._font;
				}
				else
				{
					this._hotItem.Font = this.PredifinedStyle.HotItem.Font;
				}
			}
			else
			{
				this._hotItem = null;
			}
		}

		#endregion

		#region Private Properties

		internal ComboBoxPredifinedStyle PredifinedStyle { get; set; }

		private static int DefaultPadding
		{
			get
			{
				return 2;
			}
		}

		private static int DefaultTextSpacing
		{
			get
			{
				return 8;
			}
		}

		private static Color DefaultColor
		{
			get
			{
				return System.Drawing.Color.Empty;
			}
		}

		#endregion

		#region Operations

		/// <summary>
		/// Resets all the properties to default.
		/// </summary>
		public void Reset()
		{
			// The individual resets also rebuild the cached item styles. The explicit nulls below
			// then drop any copy those rebuilds left behind.
			this.ResetDropDownBackColor();
			this.ResetDropDownBorderColor();
			this.ResetDefaultItemForeColor();
			this.ResetFont();
			this.ResetHotItemBackColor();
			this.ResetHotItemBorderColor();
			this.ResetHotItemForeColor();

			this._defaultItem = null;
			this._hotItem = null;
			// The literals match DefaultPadding (2) and DefaultTextSpacing (8) and the
			// DefaultValue attributes, and must change together with them.
			this.Padding = 2;
			this.TextSpacing = 8;
		}

		#endregion
	}
}
