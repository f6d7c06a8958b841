using System.ComponentModel;
using System.Drawing;
using C1.Win.DataFilter.Localization;
using C1.Win.GaldaZo;
using C1.Win.C1Themes;

namespace C1.Win.DataFilter.Styles
{
	/// <summary>
	/// Class containing the style information of PriteVel.
	/// </summary>
	public class DataFilterTheme : BaseTheme
	{
		#region ** constructors
		/// <summary>
		/// Created only by the theme provider, which then fills in the defaults taken from the
		/// shared theme definitions.
		/// </summary>
		internal DataFilterTheme(DataFilterThemeProvider provider)
			: base(provider, null)
		{
			// Root names the place where this theme's styles sit among the shared theme data;
			// changing it changes which stored theme values apply.
			Root = "PriteVel\\PriteVel";
			// Every section style is created here, before anything can read it; the
			// ShouldSerialize and Reset methods below dereference these without a null check.
			Common = new DataFilterCommonStyle();
			Header = new DataFilterHeaderStyle();
			FilterCaption = new DataFilterCaptionStyle();
			Filter = new DataFilterFilterStyle();
			Editor = new DataFilterEditorStyle();
			Button = new DataFilterButtonStyle();
			CheckBox = new DataFilterCheckBoxStyle();
			ScrollBar = new DataFilterScrollBarStyle();
			RangeSlider = new DataFilterRangeSliderStyle();

			// Until a provider assigns the focus border values, no focus rectangle is shown and
			// its colour is transparent.
			ShowFocusBorder = false;
			FocusBorderColor = Color.Transparent;
		}
		#endregion

		/// <summary>
		/// The base class keeps the provider under its base type; this cast works because the
		/// constructor only accepts a DataFilterThemeProvider.
		/// </summary>
		internal DataFilterThemeProvider GetThemeProvider()
		{
			return (DataFilterThemeProvider)ThemeProvider;
		}

		#region ** properties

		#region ** owner's setting
		/// <summary>
		/// The value indicating whether a control should show the focus rectangle or not.
		/// </summary>
		[C1Description("DataFilterTheme.ShowFocusBorder", "The value indicating whether a control should show the focus rectangle or not.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public virtual bool ShowFocusBorder
		{
			// The value is held in the base property store under this property's name, which is
			// also what IsDefaultProperty and ResetProperty look up.
			get { return (bool)GetProperty("ShowFocusBorder"); }
			set { SetProperty(value, "ShowFocusBorder"); }
		}

		/// <summary>
		/// Indicates whether the <see cref="ShowFocusBorder"/> property should be persisted.
		/// </summary>
		/// <returns>True if the value is changed from default one.</returns>
		protected bool ShouldSerializeShowFocusBorder()
		{
			// Only a value that differs from the stored default is written by the designer.
			return !IsDefaultProperty("ShowFocusBorder");
		}

		/// <summary>
		/// Resets the <see cref="ShowFocusBorder"/> property to its default value.
		/// </summary>
		protected void ResetShowFocusBorder()
		{
			// With no value given, the reset relies on the default the base store keeps for this
			// name, unlike the glyph style, which passes its default explicitly.
			ResetProperty("ShowFocusBorder");
		}

		/// <summary>
		/// The color of the focus rectangle.
		/// </summary>
		[C1Description("DataFilterTheme.FocusBorderColor", "The color of the focus rectangle.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public virtual Color FocusBorderColor
		{
			// Stored under the name "FocusBorderColor"; the string used in the serialization
			// methods must stay identical.
			get { return (Color)GetProperty("FocusBorderColor"); }
			set { SetProperty(value, "FocusBorderColor"); }
		}

		/// <summary>
		/// Indicates whether the <see cref="FocusBorderColor"/> property should be persisted.
		/// </summary>
		/// <returns>True if the value is changed from default one.</returns>
		protected bool ShouldSerializeFocusBorderColor()
		{
			// Written only after it is changed from the default the provider set.
			return !IsDefaultProperty("FocusBorderColor");
		}

		/// <summary>
		/// Resets the <see cref="FocusBorderColor"/> property to its default value.
		/// </summary>
		protected void ResetFocusBorderColor()
		{
			// Returns to the stored default rather than to the Transparent set in the constructor,
			// because the provider overwrites it.
			ResetProperty("FocusBorderColor");
		}
		#endregion

		#region ** general settings
		/// <summary>
		/// Gets DataFilterCommonStyle containing display attributes that determine the general appearance of the control on the screen.
		/// </summary>
		[C1Description("DataFilterTheme.Common", "Gets DataFilterCommonStyle containing display attributes that determine the general appearance of the control on the screen.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public DataFilterCommonStyle Common
		{
			// The section object is created once in the constructor; the private setter means
			// outside code only edits its members.
			get { return (DataFilterCommonStyle)GetProperty("Common"); }
			private set { SetProperty(value, "Common"); }
		}

		/// <summary>
		/// Indicates whether the <see cref="Common"/> property should be persisted.
		/// </summary>
		/// <returns>True if any of the property values differ from default ones.</returns>
		protected bool ShouldSerializeCommon()
		{
			// Persisted as content only when some nested value differs from its default, which
			// keeps designer code short for an untouched theme.
			return !Common.IsDefault;
		}

		/// <summary>
		/// Resets the Common property to its default value.
		/// </summary>
		protected void ResetCommon()
		{
			// Resets the existing Common style in place, so the control's references to it stay
			// valid.
			Common.Reset();
		}

		/// <summary>
		/// Gets DataFilterHeaderStyle containing display attributes that determine the general appearance of the control header on the screen.
		/// </summary>
		[C1Description("DataFilterTheme.Header", "Gets DataFilterHeaderStyle containing display attributes that determine the general appearance of the control header on the screen.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public DataFilterHeaderStyle Header
		{
			get { return (DataFilterHeaderStyle)GetProperty("Header"); }
			// Private setter: the header style object is fixed for the life of the theme.
			private set { SetProperty(value, "Header"); }
		}
		/// <summary>
		/// Indicates whether the <see cref="Header"/> property should be persisted.
		/// </summary>
		/// <returns>True if any of the property values differ from default ones.</returns>
		protected bool ShouldSerializeHeader()
		{
			// Follows the same rule as Common: serialized only when a nested value differs.
			return !Header.IsDefault;
		}
		/// <summary>
		/// Resets the <see cref="Header"/> property to its default value.
		/// </summary>
		protected void ResetHeader()
		{
			Header.Reset();
		}

		/// <summary>
		/// Gets DataFilterCaptionStyle containing display attributes that determine the general appearance of the filter captions on the screen.
		/// </summary>
		[C1Description("DataFilterTheme.FilterCaption", "Gets DataFilterCaptionStyle containing display attributes that determine the general appearance of the filter captions on the screen.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public DataFilterCaptionStyle FilterCaption
		{
			get { return (DataFilterCaptionStyle)GetProperty("FilterCaption"); }
			// Private setter: the caption style object, including its glyphs, is never replaced.
			private set { SetProperty(value, "FilterCaption"); }
		}
		/// <summary>
		/// Indicates whether the <see cref="FilterCaption"/> property should be persisted.
		/// </summary>
		/// <returns>True if any of the property values differ from default ones.</returns>
		protected bool ShouldSerializeFilterCaption()
		{
			return !FilterCaption.IsDefault;
		}
		/// <summary>
		/// Resets the <see cref="FilterCaption"/> property to its default value.
		/// </summary>
		protected void ResetFilterCaption()
		{
			FilterCaption.Reset();
		}

		/// <summary>
		/// Gets DataFilterFilterStyle containing display attributes that determine the general appearance of the filters on the screen.
		/// </summary>
		[C1Description("DataFilterTheme.Filter", "Gets DataFilterFilterStyle containing display attributes that determine the general appearance of the filters on the screen.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public DataFilterFilterStyle Filter
		{
			get { return (DataFilterFilterStyle)GetProperty("Filter"); }
			// Private setter keeps the filter style object fixed.
			private set { SetProperty(value, "Filter"); }
		}
		/// <summary>
		/// Indicates whether the <see cref="Filter"/> property should be persisted.
		/// </summary>
		/// <returns>True if any of the property values differ from default ones.</returns>
		protected bool ShouldSerializeFilter()
		{
			return !Filter.IsDefault;
		}
		/// <summary>
		/// Resets the <see cref="Filter"/> property to its default value.
		/// </summary>
		protected void ResetFilter()
		{
			Filter.Reset();
		}

		/// <summary>
		/// Gets DataFilterEditorStyle containing display attributes that determine the general appearance of the editors on the screen.
		/// </summary>
		[C1Description("DataFilterTheme.Editor", "Gets DataFilterEditorStyle containing display attributes that determine the general appearance of the editors on the screen.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public DataFilterEditorStyle Editor
		{
			get { return (DataFilterEditorStyle)GetProperty("Editor"); }
			// Private setter keeps the editor style object and its Hot, Selected, HotSelected and
			// Arrow parts fixed.
			private set { SetProperty(value, "Editor"); }
		}
		/// <summary>
		/// Indicates whether the <see cref="Editor"/> property should be persisted.
		/// </summary>
		/// <returns>True if any of the property values differ from default ones.</returns>
		protected bool ShouldSerializeEditor()
		{
			return !Editor.IsDefault;
		}
		/// <summary>
		/// Resets the <see cref="Editor"/> property to its default value.
		/// </summary>
		protected void ResetEditor()
		{
			Editor.Reset();
		}

		/// <summary>
		/// Gets or sets DataFilterButtonStyle containing display attributes that determine the general appearance of buttons on the screen.
		/// </summary>
		[C1Description("DataFilterTheme.Button", "Gets or sets DataFilterButtonStyle containing display attributes that determine the general appearance of buttons on the screen.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public DataFilterButtonStyle Button
		{
			get { return (DataFilterButtonStyle)GetProperty("Button"); }
			// Although described as settable, the setter is private; only the members of the
			// button style can be changed.
			private set { SetProperty(value, "Button"); }
		}
		/// <summary>
		/// Indicates whether the <see cref="Button"/> property should be persisted.
		/// </summary>
		/// <returns>True if any of the property values differ from default ones.</returns>
		protected bool ShouldSerializeButton()
		{
			return !Button.IsDefault;
		}
		/// <summary>
		/// Resets the <see cref="Button"/> property to its default value.
		/// </summary>
		protected void ResetButton()
		{
			Button.Reset();
		}

		/// <summary>
		/// The DataFilterRangeSliderStyle that contains display attributes that define the appearance of the range sliders.
		/// </summary>
		[C1Description("DataFilterTheme.RangeSlider", "The DataFilterRangeSliderStyle that contains display attributes that define the appearance of the range sliders.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public DataFilterRangeSliderStyle RangeSlider
		{
			get { return (DataFilterRangeSliderStyle)GetProperty("RangeSlider"); }
			// Private setter keeps the range slider style, including its thumb, fixed.
			private set { SetProperty(value, "RangeSlider"); }
		}
		/// <summary>
		/// Indicates whether the <see cref="RangeSlider"/> property should be persisted.
		/// </summary>
		/// <returns>True if any of the property values differ from default ones.</returns>
		protected bool ShouldSerializeRangeSlider()
		{
			return !RangeSlider.IsDefault;
		}
		/// <summary>
		/// Resets the <see cref="RangeSlider"/> property to its default value.
		/// </summary>
		protected void ResetRangeSlider()
		{
			RangeSlider.Reset();
		}

		/// <summary>
		/// Gets or sets DataFilterCheckBoxStyle containing display attributes that determine the general appearance of the 
		/// check boxes on the screen.
		/// </summary>
		[C1Description("DataFilterTheme.CheckBox", "Gets or sets DataFilterCheckBoxStyle containing display attributes that determine the general appearance of the " +
			" check boxes on the screen.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public DataFilterCheckBoxStyle CheckBox
		{
			get { return (DataFilterCheckBoxStyle)GetProperty("CheckBox"); }
			// Private setter keeps the check box style and its glyph styles fixed.
			private set { SetProperty(value, "CheckBox"); }
		}
		/// <summary>
		/// Indicates whether the <see cref="CheckBox"/> property should be persisted. 
		/// </summary>
		/// <returns>True if any of the property values differ from default ones.</returns>
		protected bool ShouldSerializeCheckBox()
		{
			return !CheckBox.IsDefault;
		}
		/// <summary>
		/// Resets the <see cref="CheckBox"/> property to its default value.
		/// </summary>
		protected void ResetCheckBox()
		{
			CheckBox.Reset();
		}

		/// <summary>
		/// Gets or sets DataFilterScrollBarStyle containing display attributes that determine the general appearance of
		/// the scroll bars on the screen.
		/// </summary>
		[C1Description("DataFilterTheme.ScrollBar", "Gets or sets DataFilterScrollBarStyle containing display attributes that determine the general appearance of " +
			"the scroll bars on the screen.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public DataFilterScrollBarStyle ScrollBar
		{
			get { return (DataFilterScrollBarStyle)GetProperty("ScrollBar"); }
			// Private setter keeps the scroll bar style, its buttons and thumb fixed.
			private set { SetProperty(value, "ScrollBar"); }
		}
		/// <summary>
		/// Indicates whether the <see cref="ScrollBar"/> property should be persisted.
		/// </summary>
		/// <returns>True if any of the property values differ from default ones.</returns>
		protected bool ShouldSerializeScrollBar()
		{
			// Persisted only when some scroll bar value differs from its default.
			return !ScrollBar.IsDefault;
		}
		/// <summary>
		/// Resets the <see cref="ScrollBar"/> property to its default value.
		/// </summary>
		protected void ResetScrollbar()
		{
			ScrollBar.Reset();
		}
		#endregion
		#endregion
	}
}
