using C1.Framework;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using C1.Win.GaldaZo.Localization;

namespace C1.Win.GaldaZo
{
	/// <summary>
	/// A <see cref="ComboBoxStyle"/> specifies a collection of formatting information.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class ComboBoxStyle
	{
		/// <summary>
		/// Override for the default item style; stays null unless a default fore colour or font is
		/// set, so DropDownStyle falls back to the shared StyleSet entry.
		/// </summary>
		private ItemStyle _dropDownDefaultItemStyle;
		/// <summary>
		/// Override for the hot item style; non-null only while a hot colour, hot border or font is
		/// set.
		/// </summary>
		private ItemStyle _dropDownHotItemStyle;
		private Font _dropDownFont;
		/// <summary>
		/// While true, StyleChanged from the StyleSet does not wipe the user's overrides through
		/// Reset.
		/// </summary>
		private bool _isStyleChanging;
		private VisualStyle _visualStyle;
		private StyleSet _styles;

		/// <summary>
		/// Color.Empty means "not set here"; the getter then falls back to the StyleSet value.
		/// </summary>
		private Color _dropDownBackColor = Color.Empty;
		private Color _dropDownBorderColor = Color.Empty;

		private Color _hotItemBackColor = Color.Empty;
		private Color _dropDownForeColor = Color.Empty;
		private Color _hotItemForeColor = Color.Empty;

		private Color _hotItemBorderColor = Color.Empty;

		[
		C1Category("Appearance"),
		C1Description("ComboBoxStyle.WordWrap", "A value that whether text should be allowed to wrap within the combo box items."),
		DefaultValue(true),
		]
		public bool WordWrap { get; set; } = true;

		/// <summary>
		/// Defaults are assigned before the handler is attached, so building the object never
		/// raises a Reset.
		/// </summary>
		internal ComboBoxStyle()
		{
			// create the collection.
			_styles = new StyleSet();

			// set up default values:
			Padding = DropDownDefaultPadding;
			DropDownCorners = Corners.Empty;
			TextSpacing = DefaultTextSpacing;

			// use the custom visual style:
			this._visualStyle = VisualStyle.Custom;

			// track style changes
			_styles.StyleChanged += this.Style_StyleChanged;
		}

		/// <summary>
		/// Gets or sets the item's selection view.
		/// </summary>
		[
		C1Description("Style.SelectionView", "The item's selection view."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
		DefaultValue(SelectionView.Default),
		]
		public SelectionView SelectionView { get; set; }

		/// <summary>
		/// Gets or sets background color of the drop down form.
		/// </summary>
		/// <value>Background color of the drop down form.</value>
		[
		C1Category("Appearance"),
		C1Description("ComboBoxStyle.DropDownBackColor", "Background color of the drop down form."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)
		]
		public Color DropDownBackColor
		{
			get
			{
				// An unset colour returns the theme or visual style colour from the StyleSet.
				if (_dropDownBackColor == DefaultColor)
					return _styles.DropDownBackColor;
				return _dropDownBackColor;
			}
			set
			{
				_dropDownBackColor = value;
			}
		}

		/// <summary>
		/// This method returns a value indicating if the <see cref="DropDownBackColor"/> property should be serialized.
		/// </summary>
		protected internal virtual bool ShouldSerializeDropDownBackColor()
		{
			// Only an explicitly set colour is serialized; inherited colours are left out of the
			// designer code.
			return _dropDownBackColor != DefaultColor;
		}

		/// <summary>
		/// Restores the <see cref="DropDownBackColor"/> property to its default Color value.
		/// </summary>
		protected virtual void ResetDropDownBackColor()
		{
			_dropDownBackColor = DefaultColor;
		}

		/// <summary>
		/// Gets or sets color of border of the drop down form.
		/// </summary>
		/// <value>Color of border of the drop down form.</value>
		[
		C1Category("Appearance"),
		C1Description("ComboBoxStyle.DropDownBorderColor", "Color of border of the drop down form."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)
		]
		public Color DropDownBorderColor
		{
			get
			{
				if (_dropDownBorderColor == DefaultColor)
					return _styles.DropDownBorderColor;
				return _dropDownBorderColor;
			}
			set
			{
				_dropDownBorderColor = value;
			}
		}

		/// <summary>
		/// This method returns a value indicating if the <see cref="DropDownBorderColor"/> property should be serialized.
		/// </summary>
		protected internal virtual bool ShouldSerializeDropDownBorderColor()
		{
			return _dropDownBorderColor != DefaultColor;
		}

		/// <summary>
		/// Restores the <see cref="DropDownBorderColor"/> property to its default Color value.
		/// </summary>
		protected virtual void ResetDropDownBorderColor()
		{
			_dropDownBorderColor = DefaultColor;
		}

		/// <summary>
		/// Gets or sets padding within the drop down form.
		/// </summary>
		/// <value>Padding within the drop down form.</value>
		[
		C1Category("Appearance"),
		C1Description("ComboBoxStyle.Padding", "Gets or sets padding within the drop down form."),
		DefaultValue(2),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)
		]
		public int Padding { get; set; }

		/// <summary>
		/// Gets or sets the radii of the form corners.
		/// </summary>
		/// <value>
		/// The <see cref="C1.Framework.Corners"/> value that defines the radii of the drop down form corners.
		/// </value>
		/// <seealso cref="C1.Framework.Corners"/>
		[
		C1Category("Appearance"),
		C1Description("ComboBoxStyle.Corners", "The radii of the form corners."),
		DefaultValue(typeof(Corners), "0"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)
		]
		public Corners DropDownCorners { get; set; }

		/// <summary>
		/// Gets or sets default font of the combo box items.
		/// </summary>
		/// <value>A <see cref="System.Drawing.Font"/> object that represents a font of the combo box items.</value>
		[
		C1Category("Appearance"),
		C1Description("ComboBoxStyle.Font", "Default font of the combo box items."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)
		]
		public Font Font
		{
			get
			{
				// A null font means the StyleSet font is used and nothing is serialized.
				if (_dropDownFont == null)
					return _styles.DropDownStyle.Font;
				return _dropDownFont;
			}
			set
			{
				_dropDownFont = value;
				// Both derived styles carry the font, so both must be rebuilt after it changes.
				UpdateDropDownStyle();
				UpdateHotItemStyle();
			}
		}

		/// <summary>
		/// This method returns a value indicating if the <see cref="Font"/> property should be serialized.
		/// </summary>
		protected virtual bool ShouldSerializeFont()
		{
			return (_dropDownFont != null);
		}

		/// <summary>
		/// Restores the <see cref="Font"/> property to its default value.
		/// </summary>
		protected virtual void ResetFont()
		{
			_dropDownFont = null;
			UpdateDropDownStyle();
			UpdateHotItemStyle();
		}

		/// <summary>
		/// Gets or sets space around the textual parts of the combo box items.
		/// </summary>
		/// <value>
		/// Space around the textual parts of the combo box items.
		/// </value>
		[
		C1Category("Appearance"),
		C1Description("ComboBoxStyle.TextSpacing", "Space around the textual parts of the combo box items."),
		DefaultValue(8),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)
		]
		public int TextSpacing { get; set; }

		/// <summary>
		/// Gets or sets default text color of the combo box items.
		/// </summary>
		/// <value>A <see cref="System.Drawing.Color"/> object that represents a text color of the combo box items.</value>
		[
		C1Category("Appearance"),
		C1Description("ComboBoxStyle.DefaultItemForeColor", "Default text color of the combo box items."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)
		]
		public Color DefaultItemForeColor
		{
			get
			{
				// Only Color.Empty counts as unset; any other value, Transparent included,
				// overrides the StyleSet.
				if (_dropDownForeColor == Color.Empty)
					return _styles.DropDownStyle.ForeColor;
				return _dropDownForeColor;
			}
			set
			{
				_dropDownForeColor = value;
				UpdateDropDownStyle();
			}
		}

		/// <summary>
		/// This method returns a value indicating if the <see cref="DefaultItemForeColor"/> property should be serialized.
		/// </summary>
		/// <returns>
		/// <b>true</b> if the property value has changed and requires
		/// serializing; otherwise, <b>false</b>.
		///</returns>
		protected virtual bool ShouldSerializeDefaultItemForeColor()
		{
			return _dropDownForeColor != Color.Empty;
		}

		/// <summary>
		/// Restores the <see cref="DefaultItemForeColor"/> property to its default Color value.
		/// </summary>
		protected virtual void ResetDefaultItemForeColor()
		{
			_dropDownForeColor = Color.Empty;
			UpdateDropDownStyle();
		}

		/// <summary>
		/// Gets or sets text color of the combo box items in hot state.
		/// </summary>
		/// <value>A <see cref="System.Drawing.Color"/> object that represents a text color of the combo box items in hot state.</value>
		[
		C1Category("Appearance"),
		C1Description("ComboBoxStyle.HotItemForeColor", "Text color of the combo box items in hot state."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)
		]
		public Color HotItemForeColor
		{
			get
			{
				if (_hotItemForeColor == Color.Empty)
					return _styles.HotItemStyle.ForeColor;
				return _hotItemForeColor;
			}
			set
			{
				_hotItemForeColor = value;
				UpdateHotItemStyle();
			}
		}

		/// <summary>
		/// This method returns a value indicating if the <see cref="HotItemForeColor"/> property should be serialized.
		/// </summary>
		protected virtual bool ShouldSerializeHotItemForeColor()
		{
			return _hotItemForeColor != Color.Empty;
		}

		/// <summary>
		/// Restores the <see cref="HotItemForeColor"/> property to its default Color value.
		/// </summary>
		protected virtual void ResetHotItemForeColor()
		{
			_hotItemForeColor = Color.Empty;
			UpdateHotItemStyle();
		}

		/// <summary>
		/// Gets or sets border color of the combo box items in hot state.
		/// </summary>
		/// <value>Border color of the combo box items in hot state.</value>
		[
		C1Category("Appearance"),
		C1Description("ComboBoxStyle.DropDownBackColor", "Border color of the combo box items in hot state."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)
		]
		public Color HotItemBorderColor
		{
			get
			{
				if (_hotItemBorderColor == Color.Empty)
					return _styles.HotItemStyle.BorderColor;
				return _hotItemBorderColor;
			}
			set
			{
				_hotItemBorderColor = value;
				UpdateHotItemStyle();
			}
		}

		/// <summary>
		/// This method returns a value indicating if the <see cref="HotItemBorderColor"/> property should be serialized.
		/// </summary>
		protected virtual bool ShouldSerializeHotItemBorderColor()
		{
			return _hotItemBorderColor != Color.Empty;
		}

		/// <summary>
		/// Restores the <see cref="HotItemBorderColor"/> property to its default Color value.
		/// </summary>
		protected virtual void ResetHotItemBorderColor()
		{
			_hotItemBorderColor = Color.Empty;
			UpdateHotItemStyle();
		}

		/// <summary>
		/// Gets or sets background color of the combo box items in hot state.
		/// </summary>
		/// <value>A <see cref="System.Drawing.Color"/> object that represents a background color of the combo box items in hot state.</value>
		[
		C1Category("Appearance"),
		C1Description("ComboBoxStyle.HotItemBackColor", "Background color of the combo box items in hot state."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)
		]
		public Color HotItemBackColor
		{
			get
			{
				if (_hotItemBackColor == Color.Empty)
					return _styles.HotItemStyle.BackColor;
				return _hotItemBackColor;
			}
			set
			{
				_hotItemBackColor = value;
				UpdateHotItemStyle();
			}
		}

		/// <summary>
		/// This method returns a value indicating if the <see cref="HotItemBackColor"/> property should be serialized.
		/// </summary>
		protected bool ShouldSerializeHotItemBackColor()
		{
			return _hotItemBackColor != Color.Empty;
		}

		/// <summary>
		/// Restores the <see cref="HotItemBackColor"/> property to its default Color value.
		/// </summary>
		protected void ResetHotItemBackColor()
		{
			_hotItemBackColor = Color.Empty;
			UpdateHotItemStyle();
		}

		/// <summary>
		/// Stored only; setting it does not reapply any colours.
		/// </summary>
		internal VisualStyle ActiveVisualStyle
		{
			get { return _visualStyle; }
			set
			{
				_visualStyle = value;
			}
		}

		internal ItemStyle DropDownStyle
		{
			get
			{
				// The override is preferred whenever it exists, so every change to the override
				// fields must be followed by UpdateDropDownStyle.
				if (_dropDownDefaultItemStyle == null)
					return _styles.DropDownStyle;
				return _dropDownDefaultItemStyle;
			}
		}

		internal ItemStyle HotItemStyle
		{
			get
			{
				if (_dropDownHotItemStyle != null)
					return _dropDownHotItemStyle;
				return _styles.HotItemStyle;
			}
		}

		internal void SuspendReset()
		{
			this._isStyleChanging = true;
		}

		internal void ResumeReset()
		{
			this._isStyleChanging = false;
		}

		/// <summary>
		/// A visual style switch clears all user overrides unless SuspendReset was called first.
		/// </summary>
		void Style_StyleChanged(object sender, EventArgs e)
		{
			if (!this._isStyleChanging)
				Reset();
		}

		/// <summary>
		/// A colour that equals the current StyleSet value is treated as inherited and cleared, so
		/// a later theme change is not masked by a stale copy of the old theme's colour.
		/// </summary>
		internal void ClearInheritedColors()
		{
			if (_dropDownBackColor == this._styles.DropDownBackColor)
				_dropDownBackColor = Color.Empty;

			if (_dropDownBorderColor == this._styles.DropDownBorderColor)
				_dropDownBorderColor = Color.Empty;
		}

		/// <summary>
		/// Rebuilds the override from the StyleSet and then applies the fore colour and font
		/// overrides; with neither set, the override is dropped and the StyleSet style is used
		/// directly.
		/// </summary>
		internal void UpdateDropDownStyle()
		{
			if (ShouldSerializeDefaultItemForeColor() || ShouldSerializeFont())
			{
				if (_dropDownDefaultItemStyle == null)
					_dropDownDefaultItemStyle = _styles.DropDownStyle.Copy();
				else
				{
					// When the override already exists, the non-overridden properties are
					// refreshed here so a changed StyleSet is still shown.
					_dropDownDefaultItemStyle.BackColor = _styles.DropDownStyle.BackColor;
					_dropDownDefaultItemStyle.GradientMode = _styles.DropDownStyle.GradientMode;
					_dropDownDefaultItemStyle.Border = _styles.DropDownStyle.Border;
					_dropDownDefaultItemStyle.BorderColor = _styles.DropDownStyle.BorderColor;
					_dropDownDefaultItemStyle.Padding = _styles.DropDownStyle.Padding;
					_dropDownDefaultItemStyle.Corners = _styles.DropDownStyle.Corners;
					_dropDownDefaultItemStyle.Margins = _styles.DropDownStyle.Margins;
				}

				if (ShouldSerializeDefaultItemForeColor())
					_dropDownDefaultItemStyle.ForeColor = _dropDownForeColor;
				else
					_dropDownDefaultItemStyle.ForeColor = _styles.DropDownStyle.ForeColor;

				if (ShouldSerializeFont())
					_dropDownDefaultItemStyle.Font = _dropDownFont;
				else
					_dropDownDefaultItemStyle.Font = _styles.DropDownStyle.Font;
			}
			else
				_dropDownDefaultItemStyle = null;
		}

		/// <summary>
		/// Same scheme as UpdateDropDownStyle for the hot item, with back colour, border colour,
		/// fore colour and font as the possible overrides.
		/// </summary>
		internal void UpdateHotItemStyle()
		{
			if (ShouldSerializeHotItemBackColor() ||
                ShouldSerializeHotItemBorderColor() ||
                ShouldSerializeHotItemForeColor() ||
                ShouldSerializeFont())
			{
				if (_dropDownHotItemStyle == null)
					_dropDownHotItemStyle = _styles.HotItemStyle.Copy();
				else
				{
					// Only layout is refreshed here; the colours, gradient and border are set
					// below in both branches.
					_dropDownHotItemStyle.Padding = _styles.HotItemStyle.Padding;
					_dropDownHotItemStyle.Corners = _styles.HotItemStyle.Corners;
					_dropDownHotItemStyle.Margins = _styles.HotItemStyle.Margins;
				}

				if (ShouldSerializeHotItemBackColor())
				{
					_dropDownHotItemStyle.BackColor = _hotItemBackColor;
					// A plain back colour must replace the theme gradient, otherwise the gradient
					// would still be painted over it.
					_dropDownHotItemStyle.GradientMode = GradientMode.None;
				}
				else
				{
					_dropDownHotItemStyle.BackColor = _styles.HotItemStyle.BackColor;
					_dropDownHotItemStyle.GradientMode = _styles.HotItemStyle.GradientMode;
				}

				if (ShouldSerializeHotItemBorderColor())
				{
					_dropDownHotItemStyle.BorderColor = _hotItemBorderColor;
					// A border colour alone would not show if the inherited border were zero, so a
					// 1-pixel border is forced.
					_dropDownHotItemStyle.Border = new C1.Framework.Thickness(1);
				}
				else
				{
					_dropDownHotItemStyle.BorderColor = _styles.HotItemStyle.BorderColor;
					_dropDownHotItemStyle.Border = _styles.HotItemStyle.Border;
				}

				if (ShouldSerializeHotItemForeColor())
					_dropDownHotItemStyle.ForeColor = _hotItemForeColor;
				else
					_dropDownHotItemStyle.ForeColor = _styles.HotItemStyle.ForeColor;

				if (ShouldSerializeFont())
					_dropDownHotItemStyle.Font = _dropDownFont;
				else
					_dropDownHotItemStyle.Font = _styles.HotItemStyle.Font;
			}
			else
				_dropDownHotItemStyle = null;
		}

		internal StyleSet Styles
		{
			get { return _styles; }
			set { _styles = value; }
		}

		static int DropDownDefaultPadding
		{
			get { return 2; }
		}

		static int DefaultTextSpacing
		{
			get { return 8; }
		}

		static Color DefaultColor
		{
			get { return Color.Empty; }
		}

		/// <summary>
		/// Restores the style properties to their default values.
		/// </summary>
		public void Reset()
		{
			// Each Reset call rebuilds the derived styles; the two fields are nulled afterwards
			// anyway, so the end state does not depend on this order.
			ResetDropDownBackColor();
			ResetDropDownBorderColor();
			ResetDefaultItemForeColor();
			ResetFont();
			ResetHotItemBackColor();
			ResetHotItemBorderColor();
			ResetHotItemForeColor();
			_dropDownDefaultItemStyle = null;
			_dropDownHotItemStyle = null;
			Padding = DropDownDefaultPadding;
			TextSpacing = DefaultTextSpacing;
			DropDownCorners = Corners.Empty;
			SelectionView = SelectionView.Default;
		}
	}
}

/// <summary>
/// Shared base values from a visual style or theme; ComboBoxStyle falls back to these whenever its
/// own value is unset.
/// </summary>
internal class StyleSet
{
	ItemStyle _dropDownStyle;
	ItemStyle _hotItemStyle;
	Color _dropDownBackColor;
	Color _dropDownBorderColor;
	C1.Win.GaldaZo.VisualStyle _visualStyle;

	public event EventHandler StyleChanged;

	internal StyleSet()
	{
		_dropDownStyle = new ItemStyle();
		_hotItemStyle = new ItemStyle();
		this.Defaults = C1.Win.GaldaZo.VisualStyle.Custom;
	}

	public Color DropDownBackColor
	{
		get { return _dropDownBackColor; }
		set { _dropDownBackColor = value; }
	}

	public Color DropDownBorderColor
	{
		get { return _dropDownBorderColor; }
		set { _dropDownBorderColor = value; }
	}

	public C1.Win.GaldaZo.VisualStyle Defaults
	{
		get { return _visualStyle; }
		set { _visualStyle = value; }
	}

	public ItemStyle DropDownStyle
	{
		get { return _dropDownStyle; }
	}

	public ItemStyle HotItemStyle
	{
		get { return _hotItemStyle; }
	}

	/// <summary>
	/// Raises StyleChanged, which resets a ComboBoxStyle unless it has suspended resetting.
	/// </summary>
	internal void CallStyleChanged()
	{
		if (StyleChanged != null)
			StyleChanged(this, new EventArgs());
	}
}

internal class ItemStyle : C1.Framework.Style
{
	/// <summary>
	/// Returns a separate instance, so changes to the override do not touch the StyleSet style.
	/// </summary>
	public ItemStyle Copy()
	{
		ItemStyle style = new ItemStyle();
		style.Copy(this);
		return style;
	}
}
