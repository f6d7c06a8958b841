using System.ComponentModel;
using C1.Win.C1Themes;
using C1.Win.DataFilter.Localization;

namespace C1.Win.DataFilter.Styles
{
	/// <summary>
	/// Defines the visual appearance of the checkbox with the various kinds of glyph (check mark).
	/// </summary>
	public class FilterEditorCheckBoxStyle : BaseTextElementStyle
	{
		/// <summary>
		/// Only code in this library creates the style; the glyph sub-style is built here so Glyph
		/// is never null when read.
		/// </summary>
		internal FilterEditorCheckBoxStyle()
		{
			// ShouldSerializeGlyph and ResetGlyph dereference Glyph directly, so this instance
			// must exist before either runs.
			Glyph = new FilterEditorCheckBoxGlyphStyle();
		}

		/// <summary>
		/// Gets style containing display attributes that determine the general appearance of the glyph on the screen.
		/// </summary>
		[C1Description("Style.Glyph", "Gets style containing display attributes that determine the general appearance of the glyph on the screen.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public FilterEditorCheckBoxGlyphStyle Glyph
		{
			// Returns the stored sub-style object; callers edit its members in place rather than
			// replacing it.
			get { return (FilterEditorCheckBoxGlyphStyle)GetProperty("Glyph"); }
			// The setter is internal so outside code can change the glyph's members but cannot
			// swap the object.
			internal set { SetProperty(value, "Glyph"); }
		}

		#region ** serialization
		/// <summary>
		/// Indicates whether the <see cref="Glyph"/> property should be persisted.
		/// </summary>
		/// <returns>True if any of the property values differ from default ones.</returns>
		protected bool ShouldSerializeGlyph()
		{
			// Saved only when some value inside the glyph differs from its default, so an
			// untouched glyph adds nothing to designer output.
			return !Glyph.IsDefault;
		}
		/// <summary>
		/// Resets the <see cref="Glyph"/> property to its default value.
		/// </summary>
		protected void ResetGlyph()
		{
			// Resets the existing glyph in place, so any references to it stay valid.
			Glyph.Reset();
		}
		#endregion
	}

	/// <summary>
	/// Defines the visual appearance of the checkbox with the various kinds of glyph (check mark).
	/// </summary>
	public class FilterEditorCheckBoxGlyphStyle : BaseC1FrameworkStyle
	{
		/// <summary>
		/// The defaults assigned here must stay equal to the values passed in the Reset methods
		/// below, or a reset would give a different look than a new style.
		/// </summary>
		internal FilterEditorCheckBoxGlyphStyle()
		{
			Padding = Framework.Thickness.Empty;
			Margins = Framework.Thickness.Empty;
			// Small is the starting size; ResetGlyphSize restores the same value.
			GlyphSize = GlyphSize.Small;
			// Each state style is created up front so the ShouldSerialize and Reset methods for
			// Checked, Unchecked and Indeterminate can use them without a null check.
			Checked = new FilterEditorCheckedGlyphStyle();
			Unchecked = new FilterEditorUncheckedGlyphStyle();
			Indeterminate = new FilterEditorIndeterminateGlyphStyle();
		}

		/// <summary>
		/// Gets or sets the size of the glyph.
		/// </summary>
		[C1Description("Style.GlyphSize", "The size of the glyph.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public GlyphSize GlyphSize
		{
			get { return (GlyphSize)GetProperty("GlyphSize"); }
			set { SetProperty(value, "GlyphSize"); }
		}
		/// <summary>
		/// Indicates whether the <see cref="GlyphSize"/> property should be persisted.
		/// </summary>
		/// <returns>True if any of the property values differ from default ones.</returns>
		protected bool ShouldSerializeGlyphSize()
		{
			// The property name string must match the property name exactly, because it is the key
			// for the stored value.
			return !IsDefaultProperty("GlyphSize");
		}
		/// <summary>
		/// Resets the <see cref="GlyphSize"/> property to its default value.
		/// </summary>
		protected void ResetGlyphSize()
		{
			// This value has to match the constructor's GlyphSize default.
			ResetProperty("GlyphSize", GlyphSize.Small);
		}

		/// <summary>
		/// Gets or sets the thickness of the padding between the element edges and its content.
		/// </summary>
		[C1Description("Style.Padding", "Gets or sets the thickness of the padding between the element edges and its content.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Framework.Thickness Padding
		{
			get { return (Framework.Thickness)GetProperty("Padding"); }
			// Unlike Margins, Padding can be changed only from within this library.
			internal set { SetProperty(value, "Padding"); }
		}
		/// <summary>
		/// Indicates whether the <see cref="Padding"/> property should be persisted.
		/// </summary>
		/// <returns>True if any of the property values differ from default ones.</returns>
		protected bool ShouldSerializePadding()
		{
			// The name string is the storage key and must equal the property name.
			return !IsDefaultProperty("Padding");
		}
		/// <summary>
		/// Resets the <see cref="Padding"/> property to its default value.
		/// </summary>
		protected void ResetPadding()
		{
			// Thickness.Empty matches the constructor default, so a reset brings back the look of
			// a new style.
			ResetProperty("Padding", Framework.Thickness.Empty);
		}

		/// <summary>
		/// Gets or sets the thickness of the margins around the element.
		/// </summary>
		[C1Description("Style.Margins", "Gets or sets the thickness of the margins around the element.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Framework.Thickness Margins
		{
			get { return (Framework.Thickness)GetProperty("Margins"); }
			set { SetProperty(value, "Margins"); }
		}
		/// <summary>
		/// Indicates whether the <see cref="Margins"/> property should be persisted.
		/// </summary>
		/// <returns>True if any of the property values differ from default ones.</returns>
		protected bool ShouldSerializeMargins()
		{
			return !IsDefaultProperty("Margins");
		}
		/// <summary>
		/// Resets the <see cref="Margins"/> property to its default value.
		/// </summary>
		protected void ResetMargins()
		{
			// Thickness.Empty matches the constructor default for Margins.
			ResetProperty("Margins", Framework.Thickness.Empty);
		}

		/// <summary>
		/// Gets style containing display attributes that determine the general appearance of check box on the screen in checked state.
		/// </summary>
		[C1Description("FilterEditorCheckBoxGlyphStyle.Checked", "Gets style containing display attributes that determine the general appearance of check box on the screen in checked state.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public FilterEditorCheckedGlyphStyle Checked
		{
			get { return (FilterEditorCheckedGlyphStyle)GetProperty("Checked"); }
			internal set { SetProperty(value, "Checked"); }
		}
		/// <summary>
		/// Indicates whether the <see cref="Checked"/> property should be persisted.
		/// </summary>
		/// <returns>True if any of the property values differ from default ones.</returns>
		protected bool ShouldSerializeChecked()
		{
			// Saved only when some part of the checked-state style differs from its defaults.
			return !Checked.IsDefault;
		}
		/// <summary>
		/// Resets the <see cref="Checked"/> property to its default value.
		/// </summary>
		protected void ResetChecked()
		{
			// Resets in place; the state object and its Hot and Pressed sub-styles stay the same
			// instances.
			Checked.Reset();
		}

		/// <summary>
		/// Gets style containing display attributes that determine the general appearance of check box on the screen in unchecked state.
		/// </summary>
		[C1Description("FilterEditorCheckBoxGlyphStyle.Unchecked", "Gets style containing display attributes that determine the general appearance of check box on the screen in unchecked state.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public FilterEditorUncheckedGlyphStyle Unchecked
		{
			get { return (FilterEditorUncheckedGlyphStyle)GetProperty("Unchecked"); }
			internal set { SetProperty(value, "Unchecked"); }
		}
		/// <summary>
		/// Indicates whether the <see cref="Unchecked"/> property should be persisted.
		/// </summary>
		/// <returns>True if any of the property values differ from default ones.</returns>
		protected bool ShouldSerializeUnchecked()
		{
			return !Unchecked.IsDefault;
		}
		/// <summary>
		/// Resets the <see cref="Unchecked"/> property to its default value.
		/// </summary>
		protected void ResetUnchecked()
		{
			Unchecked.Reset();
		}

		/// <summary>
		/// Gets style containing display attributes that determine the general appearance of check box on the screen in Indeterminate state.
		/// </summary>
		[C1Description("FilterEditorCheckBoxGlyphStyle.Indeterminate", "Gets style containing display attributes that determine the general appearance of check box on the screen in Indeterminate state.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public FilterEditorIndeterminateGlyphStyle Indeterminate
		{
			get { return (FilterEditorIndeterminateGlyphStyle)GetProperty("Indeterminate"); }
			internal set { SetProperty(value, "Indeterminate"); }
		}
		/// <summary>
		/// Indicates whether the <see cref="Indeterminate"/> property should be persisted.
		/// </summary>
		/// <returns>True if any of the property values differ from default ones.</returns>
		protected bool ShouldSerializeIndeterminate()
		{
			return !Indeterminate.IsDefault;
		}
		/// <summary>
		/// Resets the <see cref="Indeterminate"/> property to its default value.
		/// </summary>
		protected void ResetIndeterminate()
		{
			Indeterminate.Reset();
		}
	}

	/// <summary>
	/// Defines the visual appearance of the checkbox with the various kinds of glyph (check mark) that is in checked state.
	/// </summary>
	public class FilterEditorCheckedGlyphStyle : BaseItemStyle
	{
		/// <summary>
		/// Hot and Pressed are filled in here so the checked glyph always has a style for each
		/// interaction state.
		/// </summary>
		internal FilterEditorCheckedGlyphStyle()
		{
			Hot = new FilterEditorCheckedGlyphHotStyle();
			Pressed = new FilterEditorCheckedGlyphPressedStyle();
		}
	}

	/// <summary>
	/// Defines the visual appearance of the checkbox with the various kinds of glyph (check mark) that is in checked state and hot.
	/// </summary>
	public class FilterEditorCheckedGlyphHotStyle : BaseSubItemStyle
	{
		/// <summary>
		/// Creates a new instance of the <see cref="FilterEditorCheckedGlyphHotStyle"/> style class.
		/// </summary>
		public FilterEditorCheckedGlyphHotStyle() { }
	}

	/// <summary>
	/// Defines the visual appearance of the checkbox with the various kinds of glyph (check mark) that is in checked state and pressed.
	/// </summary>
	public class FilterEditorCheckedGlyphPressedStyle : BaseSubItemStyle
	{
		/// <summary>
		/// Creates a new instance of the <see cref="FilterEditorCheckedGlyphPressedStyle"/> style class.
		/// </summary>
		public FilterEditorCheckedGlyphPressedStyle() { }
	}

	/// <summary>
	/// Defines the visual appearance of the checkbox with the various kinds of glyph (check mark) that is in unchecked state.
	/// </summary>
	public class FilterEditorUncheckedGlyphStyle : BaseItemStyle
	{
		/// <summary>
		/// Same layout as the checked glyph: one sub-style for hot and one for pressed.
		/// </summary>
		internal FilterEditorUncheckedGlyphStyle()
		{
			Hot = new FilterEditorUncheckedGlyphHotStyle();
			Pressed = new FilterEditorUncheckedGlyphPressedStyle();
		}
	}

	/// <summary>
	/// Defines the visual appearance of the checkbox with the various kinds of glyph (check mark) that is in unchecked state and hot.
	/// </summary>
	public class FilterEditorUncheckedGlyphHotStyle : BaseSubItemStyle
	{
		/// <summary>
		/// Creates a new instance of the <see cref="FilterEditorUncheckedGlyphHotStyle"/> style class.
		/// </summary>
		public FilterEditorUncheckedGlyphHotStyle() { }
	}

	/// <summary>
	/// Defines the visual appearance of the checkbox with the various kinds of glyph (check mark) that is in unchecked state and pressed.
	/// </summary>
	public class FilterEditorUncheckedGlyphPressedStyle : BaseSubItemStyle
	{
		/// <summary>
		/// Creates a new instance of the <see cref="FilterEditorUncheckedGlyphPressedStyle"/> style class.
		/// </summary>
		public FilterEditorUncheckedGlyphPressedStyle() { }
	}
}
