/*
 * Builds the default look of the data filter and declares the style classes of the filter editor's
 * check boxes, combination nodes and drop-down lists. DataFilterThemeProvider.CreateEmptyTheme
 * takes five shared template styles from BaseThemeProperties.Instance, copies their brushes,
 * colors, margins and padding into each sub-style of a new DataFilterTheme, and only then
 * publishes that theme as EmptyTheme. The public style classes form a tree: each parent builds its
 * child styles in its constructor and stores them in the base property store under a string key.
 * Each child has a ShouldSerialize/Reset pair, so only changed children are written out. The
 * drop-down list styles also give each node a backslash-separated Root path. Warning 1591 (missing
 * XML comments on visible members) is turned off here for the whole file and turned back on at its
 * end.
 */
#pragma warning disable 1591

namespace C1.Win.DataFilter.Styles
{
    using C1.Win.C1Themes;
    using C1.Framework;
    using System.Windows.Forms;
	using System.Drawing;
	using System.ComponentModel;
	using System.Xml.Serialization;
	using C1.Win.DataFilter.Localization;

/// <summary>
/// Theme provider for a data filter control. Its only work is supplying the default theme through
/// CreateEmptyTheme.
/// </summary>
internal class DataFilterThemeProvider : BaseThemeProvider
{
	/// <summary>
	/// Hands the control to the base provider and keeps no state of its own.
	/// </summary>
	public DataFilterThemeProvider(Control control) : base(control)
	{ }

	/// <summary>
	/// Fills a new theme one element at a time and then assigns it to EmptyTheme. Template use:
	/// Control feeds Common and the scroll bar; Header feeds Header, FilterCaption and the scroll
	/// buttons; Clickable feeds Button, the editor Arrow and the scroll thumb; Label feeds CheckBox
	/// and Filter; Content feeds the glyphs and the Editor. Changing one template therefore
	/// restyles every element listed under it.
	/// </summary>
	protected override void CreateEmptyTheme()
	{
		// The theme is built with this provider as its argument. Every sub-style filled below is
		// reached through this instance's properties.
		DataFilterTheme theme = new DataFilterTheme(this);
		StyleTemplate commonStyle = BaseThemeProperties.Instance.Control;
		StyleTemplate headerStyle = BaseThemeProperties.Instance.Header;
		StyleTemplate clickableStyle = BaseThemeProperties.Instance.Clickable;
		StyleTemplate labelStyle = BaseThemeProperties.Instance.Label;
		StyleTemplate contentStyle = BaseThemeProperties.Instance.Content;

		// Common     
		DataFilterCommonStyle common = theme.Common;
		// The brush is set from the template's whole Background, and the flat BackColor is set
		// separately. For Common the color comes from Background.BackColor, while the other
		// elements use the template's own BackColor property.
		common.SetBackBrush(commonStyle.Background);
		common.BackColor = commonStyle.Background.BackColor;
		// Border widths are fixed here and not taken from any template: 1 for Common, Button and
		// Editor, and 0 for Header, CheckBox, Filter and FilterCaption.
		common.Border = 1;
		common.BorderColor = commonStyle.BorderColor;
		common.Margins = commonStyle.Margins;
		common.Padding = commonStyle.Padding;

		// Header
		DataFilterHeaderStyle header = theme.Header;
		header.SetBackBrush(headerStyle.Background);
		header.BackColor = headerStyle.BackColor;
		header.Border = 0;
		header.BorderColor = headerStyle.BorderColor;
		header.Margins = headerStyle.Margins;
		header.Padding = headerStyle.Padding;
		header.ForeColor = headerStyle.ForeColor;
		// Header text stays on one line. FilterCaption below sets the same flag.
		header.WordWrap = false;

		// Button
		DataFilterButtonStyle button = theme.Button;
		button.SetBackBrush(clickableStyle.Background);
		button.BackColor = clickableStyle.BackColor;
		button.Border = 1;
		button.BorderColor = clickableStyle.BorderColor;
		button.Margins = clickableStyle.Margins;
		// Button padding is a fixed Thickness(4, 2) and ignores the Clickable template's padding.
		// CheckBox below uses the same value.
		button.Padding = new Thickness(4, 2);
		button.ForeColor = clickableStyle.ForeColor;

		// The Hot and Pressed states of the button take only the brush and three colors from the
		// matching template states. Margins, padding and border stay as their own defaults.
		DataFilterButtonHotStyle buttonHot = button.Hot;
		buttonHot.SetBackBrush(clickableStyle.Hot.Background);
		buttonHot.BackColor = clickableStyle.Hot.BackColor;
		buttonHot.BorderColor = clickableStyle.Hot.BorderColor;
		buttonHot.ForeColor = clickableStyle.Hot.ForeColor;

		DataFilterButtonPressedStyle buttonPressed = button.Pressed;
		buttonPressed.SetBackBrush(clickableStyle.Pressed.Background);
		buttonPressed.BackColor = clickableStyle.Pressed.BackColor;
		buttonPressed.BorderColor = clickableStyle.Pressed.BorderColor;
		buttonPressed.ForeColor = clickableStyle.Pressed.ForeColor;

		// CheckBox
		DataFilterCheckBoxStyle checkBox = theme.CheckBox;
		checkBox.SetBackBrush(labelStyle.Background);
		checkBox.BackColor = labelStyle.BackColor;
		checkBox.Border = 0;
		checkBox.BorderColor = labelStyle.BorderColor;
		checkBox.Margins = labelStyle.Margins;
		checkBox.Padding = new Thickness(4, 2);
		checkBox.ForeColor = labelStyle.ForeColor;

		// The glyph container takes only spacing from the Content template. Its Checked, Unchecked
		// and Indeterminate states below each get the same Content values, with Hot from
		// Content.Hot and Pressed from Content.Pressed.
		DataFilterCheckBoxGlyphStyle checkBoxGlyph = checkBox.Glyph;
		checkBoxGlyph.Margins = contentStyle.Margins;
		checkBoxGlyph.Padding = contentStyle.Padding;

		// Checked
		DataFilterCheckedGlyphStyle checkBoxGlyphChecked = checkBoxGlyph.Checked;
		checkBoxGlyphChecked.SetBackBrush(contentStyle.Background);
		checkBoxGlyphChecked.BackColor = contentStyle.BackColor;
		checkBoxGlyphChecked.BorderColor = contentStyle.BorderColor;
		checkBoxGlyphChecked.Margins = contentStyle.Margins;
		checkBoxGlyphChecked.Padding = contentStyle.Padding;
		checkBoxGlyphChecked.ForeColor = contentStyle.ForeColor;

		BaseSubItemStyle checkBoxGlyphCheckedHot = checkBoxGlyphChecked.Hot;
		checkBoxGlyphCheckedHot.SetBackBrush(contentStyle.Hot.Background);
		checkBoxGlyphCheckedHot.BackColor = contentStyle.Hot.BackColor;
		checkBoxGlyphCheckedHot.BorderColor = contentStyle.Hot.BorderColor;
		checkBoxGlyphCheckedHot.ForeColor = contentStyle.Hot.ForeColor;

		BaseSubItemStyle checkBoxGlyphCheckedPressed = checkBoxGlyphChecked.Pressed;
		checkBoxGlyphCheckedPressed.SetBackBrush(contentStyle.Pressed.Background);
		checkBoxGlyphCheckedPressed.BackColor = contentStyle.Pressed.BackColor;
		checkBoxGlyphCheckedPressed.BorderColor = contentStyle.Pressed.BorderColor;
		checkBoxGlyphCheckedPressed.ForeColor = contentStyle.Pressed.ForeColor;

		// Unchecked
		DataFilterUncheckedGlyphStyle checkBoxGlyphUnchecked = checkBoxGlyph.Unchecked;
		checkBoxGlyphUnchecked.SetBackBrush(contentStyle.Background);
		checkBoxGlyphUnchecked.BackColor = contentStyle.BackColor;
		checkBoxGlyphUnchecked.BorderColor = contentStyle.BorderColor;
		checkBoxGlyphUnchecked.Margins = contentStyle.Margins;
		checkBoxGlyphUnchecked.Padding = contentStyle.Padding;
		checkBoxGlyphUnchecked.ForeColor = contentStyle.ForeColor;

		BaseSubItemStyle checkBoxGlyphUncheckedHot = checkBoxGlyphUnchecked.Hot;
		checkBoxGlyphUncheckedHot.SetBackBrush(contentStyle.Hot.Background);
		checkBoxGlyphUncheckedHot.BackColor = contentStyle.Hot.BackColor;
		checkBoxGlyphUncheckedHot.BorderColor = contentStyle.Hot.BorderColor;
		checkBoxGlyphUncheckedHot.ForeColor = contentStyle.Hot.ForeColor;

		BaseSubItemStyle checkBoxGlyphUncheckedPressed = checkBoxGlyphUnchecked.Pressed;
		checkBoxGlyphUncheckedPressed.SetBackBrush(contentStyle.Pressed.Background);
		checkBoxGlyphUncheckedPressed.BackColor = contentStyle.Pressed.BackColor;
		checkBoxGlyphUncheckedPressed.BorderColor = contentStyle.Pressed.BorderColor;
		checkBoxGlyphUncheckedPressed.ForeColor = contentStyle.Pressed.ForeColor;

		// Indeterminate
		DataFilterIndeterminateGlyphStyle checkBoxGlyphIndeterminate = checkBoxGlyph.Indeterminate;
		checkBoxGlyphIndeterminate.SetBackBrush(contentStyle.Background);
		checkBoxGlyphIndeterminate.BackColor = contentStyle.BackColor;
		checkBoxGlyphIndeterminate.BorderColor = contentStyle.BorderColor;
		checkBoxGlyphIndeterminate.Margins = contentStyle.Margins;
		checkBoxGlyphIndeterminate.Padding = contentStyle.Padding;
		checkBoxGlyphIndeterminate.ForeColor = contentStyle.ForeColor;

		BaseSubItemStyle checkBoxGlyphIndeterminateHot = checkBoxGlyphIndeterminate.Hot;
		checkBoxGlyphIndeterminateHot.SetBackBrush(contentStyle.Hot.Background);
		checkBoxGlyphIndeterminateHot.BackColor = contentStyle.Hot.BackColor;
		checkBoxGlyphIndeterminateHot.BorderColor = contentStyle.Hot.BorderColor;
		checkBoxGlyphIndeterminateHot.ForeColor = contentStyle.Hot.ForeColor;

		BaseSubItemStyle checkBoxGlyphIndeterminatePressed = checkBoxGlyphIndeterminate.Pressed;
		checkBoxGlyphIndeterminatePressed.SetBackBrush(contentStyle.Pressed.Background);
		checkBoxGlyphIndeterminatePressed.BackColor = contentStyle.Pressed.BackColor;
		checkBoxGlyphIndeterminatePressed.BorderColor = contentStyle.Pressed.BorderColor;
		checkBoxGlyphIndeterminatePressed.ForeColor = contentStyle.Pressed.ForeColor;

		// Filter
		DataFilterFilterStyle filter = theme.Filter;
		filter.SetBackBrush(labelStyle.Background);
		filter.BackColor = labelStyle.BackColor;
		filter.Border = 0;
		filter.BorderColor = labelStyle.BorderColor;
		filter.Margins = labelStyle.Margins;
		filter.Padding = new Thickness(4);
		filter.ForeColor = labelStyle.ForeColor;

		// Editor
		DataFilterEditorStyle editor = theme.Editor;
		editor.SetBackBrush(contentStyle.Background);
		editor.BackColor = contentStyle.BackColor;
		editor.Border = 1;
		editor.BorderColor = contentStyle.BorderColor;
		editor.Margins = contentStyle.Margins;
		editor.Padding = new Thickness(2);
		editor.ForeColor = contentStyle.ForeColor;

		DataFilterEditorHotStyle editorHot = editor.Hot;
		editorHot.SetBackBrush(contentStyle.Hot.Background);
		editorHot.BackColor = contentStyle.Hot.BackColor;
		editorHot.BorderColor = contentStyle.Hot.BorderColor;
		editorHot.ForeColor = contentStyle.Hot.ForeColor;

		// Selected maps to the template's Pressed state, and HotSelected, below, maps to
		// HotPressed. Example: an editor that is both hovered and selected draws with
		// Content.HotPressed colors.
		DataFilterEditorSelectedStyle editorSelected = editor.Selected;
		editorSelected.SetBackBrush(contentStyle.Pressed.Background);
		editorSelected.BackColor = contentStyle.Pressed.BackColor;
		editorSelected.BorderColor = contentStyle.Pressed.BorderColor;
		editorSelected.ForeColor = contentStyle.Pressed.ForeColor;

		DataFilterEditorHotSelectedStyle editorHotSelected = editor.HotSelected;
		editorHotSelected.SetBackBrush(contentStyle.HotPressed.Background);
		editorHotSelected.BackColor = contentStyle.HotPressed.BackColor;
		editorHotSelected.BorderColor = contentStyle.HotPressed.BorderColor;
		editorHotSelected.ForeColor = contentStyle.HotPressed.ForeColor;

		// Arrow    
		DataFilterArrowStyle arrow = editor.Arrow;
		arrow.SetBackBrush(clickableStyle.Background);
		arrow.BackColor = clickableStyle.BackColor;
		arrow.BorderColor = clickableStyle.BorderColor;
		arrow.Margins = clickableStyle.Margins;
		arrow.Padding = clickableStyle.Padding;
		arrow.ForeColor = Color.FromArgb(68, 68, 68);

		BaseSubItemStyle arrowHot = arrow.Hot;
		arrowHot.SetBackBrush(clickableStyle.Hot.Background);
		arrowHot.BackColor = clickableStyle.Hot.BackColor;
		arrowHot.BorderColor = clickableStyle.Hot.BorderColor;
		// In the hot and pressed states the arrow foreground is fixed to Color.Black, so theme
		// templates do not affect it.
		arrowHot.ForeColor = Color.Black;

		BaseSubItemStyle arrowPressed = arrow.Pressed;
		arrowPressed.SetBackBrush(clickableStyle.Pressed.Background);
		arrowPressed.BackColor = clickableStyle.Pressed.BackColor;
		arrowPressed.BorderColor = clickableStyle.Pressed.BorderColor;
		arrowPressed.ForeColor = Color.Black;

		// FilterCaption
		DataFilterCaptionStyle caption = theme.FilterCaption;
		caption.SetBackBrush(headerStyle.Background);
		caption.BackColor = headerStyle.BackColor;
		caption.Border = 0;
		caption.BorderColor = headerStyle.BorderColor;
		caption.Margins = headerStyle.Margins;
		caption.Padding = new Thickness(3, 3, 3, 6);
		caption.ForeColor = headerStyle.ForeColor;
		caption.VerticalAlignment = Alignment.Bottom;
		caption.HorizontalAlignment = Alignment.Left;
		caption.WordWrap = false;

		DataFilterCaptionGlyphStyle captionGlyph = caption.Glyph;
		captionGlyph.Margins = contentStyle.Margins;
		captionGlyph.Padding = contentStyle.Padding;
		// The expand and collapse glyphs in the caption are set to GlyphSize.Small. The Expanded
		// and Collapsed states below copy Content values in the same way as the check box glyph
		// states.
		captionGlyph.GlyphSize = GlyphSize.Small;

		// Expanded      
		DataFilterExpandedGlyphStyle captionGlyphExpanded = captionGlyph.Expanded;
		captionGlyphExpanded.SetBackBrush(contentStyle.Background);
		captionGlyphExpanded.BackColor = contentStyle.BackColor;
		captionGlyphExpanded.BorderColor = contentStyle.BorderColor;
		captionGlyphExpanded.Margins = contentStyle.Margins;
		captionGlyphExpanded.Padding = contentStyle.Padding;
		captionGlyphExpanded.ForeColor = contentStyle.ForeColor;

		BaseSubItemStyle captionGlyphExpandedHot = captionGlyphExpanded.Hot;
		captionGlyphExpandedHot.SetBackBrush(contentStyle.Hot.Background);
		captionGlyphExpandedHot.BackColor = contentStyle.Hot.BackColor;
		captionGlyphExpandedHot.BorderColor = contentStyle.Hot.BorderColor;
		captionGlyphExpandedHot.ForeColor = contentStyle.Hot.ForeColor;

		BaseSubItemStyle captionGlyphExpandedPressed = captionGlyphExpanded.Pressed;
		captionGlyphExpandedPressed.SetBackBrush(contentStyle.Pressed.Background);
		captionGlyphExpandedPressed.BackColor = contentStyle.Pressed.BackColor;
		captionGlyphExpandedPressed.BorderColor = contentStyle.Pressed.BorderColor;
		captionGlyphExpandedPressed.ForeColor = contentStyle.Pressed.ForeColor;

		// Collapsed
		DataFilterCollapsedGlyphStyle captionGlyphCollapsed = captionGlyph.Collapsed;
		captionGlyphCollapsed.SetBackBrush(contentStyle.Background);
		captionGlyphCollapsed.BackColor = contentStyle.BackColor;
		captionGlyphCollapsed.BorderColor = contentStyle.BorderColor;
		captionGlyphCollapsed.Margins = contentStyle.Margins;
		captionGlyphCollapsed.Padding = contentStyle.Padding;
		captionGlyphCollapsed.ForeColor = contentStyle.ForeColor;

		BaseSubItemStyle captionGlyphCollapsedHot = captionGlyphCollapsed.Hot;
		captionGlyphCollapsedHot.SetBackBrush(contentStyle.Hot.Background);
		captionGlyphCollapsedHot.BackColor = contentStyle.Hot.BackColor;
		captionGlyphCollapsedHot.BorderColor = contentStyle.Hot.BorderColor;
		captionGlyphCollapsedHot.ForeColor = contentStyle.Hot.ForeColor;

		BaseSubItemStyle captionGlyphCollapsedPressed = captionGlyphCollapsed.Pressed;
		captionGlyphCollapsedPressed.SetBackBrush(contentStyle.Pressed.Background);
		captionGlyphCollapsedPressed.BackColor = contentStyle.Pressed.BackColor;
		captionGlyphCollapsedPressed.BorderColor = contentStyle.Pressed.BorderColor;
		captionGlyphCollapsedPressed.ForeColor = contentStyle.Pressed.ForeColor;

		// FilterClearGlyph
		DataFilterClearGlyphStyle filterClearGlyph = caption.FilterClearGlyph;
		filterClearGlyph.SetBackBrush(contentStyle.Background);
		filterClearGlyph.BackColor = contentStyle.BackColor;
		filterClearGlyph.BorderColor = contentStyle.Hot.BorderColor;
		filterClearGlyph.Margins = contentStyle.Margins;
		filterClearGlyph.Padding = contentStyle.Padding;
		// The clear glyph's ForeColor is the fixed Color.FromArgb(237, 61, 59) in all three
		// states, so hovering or pressing changes only its background and border.
		filterClearGlyph.ForeColor = Color.FromArgb(237, 61, 59);

		BaseSubItemStyle filterClearGlyphHot = filterClearGlyph.Hot;
		filterClearGlyphHot.SetBackBrush(contentStyle.Hot.Background);
		filterClearGlyphHot.BackColor = contentStyle.Hot.BackColor;
		filterClearGlyphHot.BorderColor = contentStyle.Hot.BorderColor;
		filterClearGlyphHot.ForeColor = Color.FromArgb(237, 61, 59);

		BaseSubItemStyle filterClearGlyphPressed = filterClearGlyph.Pressed;
		filterClearGlyphPressed.SetBackBrush(contentStyle.Pressed.Background);
		filterClearGlyphPressed.BackColor = contentStyle.Pressed.BackColor;
		filterClearGlyphPressed.BorderColor = contentStyle.Pressed.BorderColor;
		filterClearGlyphPressed.ForeColor = Color.FromArgb(237, 61, 59);

		// ScrollBar
		DataFilterScrollBarStyle scrollBar = theme.ScrollBar;
		// The scroll bar reads the Control template again from BaseThemeProperties.Instance rather
		// than through commonStyle. The bar itself gets no brush, only a back color and a border
		// color.
		scrollBar.BackColor = BaseThemeProperties.Instance.Control.Background.BackColor;
		scrollBar.BorderColor = BaseThemeProperties.Instance.Control.BorderColor;

		// Buttons
		DataFilterScrollButtonsStyle scrollButtons = scrollBar.Buttons;
		scrollButtons.SetBackBrush(headerStyle.Background);
		scrollButtons.BackColor = headerStyle.BackColor;
		scrollButtons.BorderColor = headerStyle.BorderColor;
		scrollButtons.ForeColor = headerStyle.ForeColor;

		DataFilterScrollButtonsHotStyle scrollButtonsHot = scrollButtons.Hot;
		// The hot scroll button gets a fixed back color of Color.FromArgb(166, 166, 166) and no
		// brush. The hot thumb below uses the same value.
		scrollButtonsHot.BackColor = Color.FromArgb(166, 166, 166);
		scrollButtonsHot.BorderColor = headerStyle.BorderColor;
		scrollButtonsHot.ForeColor = headerStyle.ForeColor;

		DataFilterScrollButtonsPressedStyle scrollButtonsPressed = scrollButtons.Pressed;
		scrollButtonsPressed.BorderColor = headerStyle.BorderColor;
		// The pressed back color is copied from the BorderColor assigned on the previous line.
		// Swapping these two lines would copy the border color the style had before this
		// assignment.
		scrollButtonsPressed.BackColor = scrollButtonsPressed.BorderColor;
		scrollButtonsPressed.ForeColor = headerStyle.ForeColor;

		// Thumb
		DataFilterScrollThumbStyle scrollThumb = scrollBar.Thumb;
		scrollThumb.SetBackBrush(clickableStyle.Background);
		scrollThumb.BackColor = clickableStyle.BackColor;
		scrollThumb.BorderColor = clickableStyle.BorderColor;

		DataFilterScrollThumbHotStyle scrollThumbHot = scrollThumb.Hot;
		scrollThumbHot.BackColor = Color.FromArgb(166, 166, 166);
		scrollThumbHot.BorderColor = headerStyle.BorderColor;

		DataFilterScrollThumbPressedStyle scrollThumbPressed = scrollThumb.Pressed;
		scrollThumbPressed.BorderColor = headerStyle.BorderColor;
		// As with the pressed scroll buttons, BackColor copies the border color just set, so this
		// assignment must stay after it.
		scrollThumbPressed.BackColor = scrollThumbPressed.BorderColor;

		// The theme is assigned only after every sub-style is filled, so EmptyTheme never holds a
		// half-built theme.
		EmptyTheme = theme;
	}
}

/// <summary>
/// Style of the check box element.
/// </summary>
public class FilterEditorCheckBoxStyle : BaseTextElementStyle
{
    /// <summary>
    /// The glyph style is created here, so the Glyph getter has a stored value right after
    /// construction.
    /// </summary>
    internal FilterEditorCheckBoxStyle()
    {
        Glyph = new FilterEditorCheckBoxGlyphStyle();
    }

    /// <summary>
    /// The value is kept in the base property store under the key "Glyph". The getter casts
    /// whatever is stored there, so the getter, the setter and any other use must use the same key
    /// and type. Only code inside the assembly can replace the glyph.
    /// </summary>
    [C1Description("Style.Glyph", "Gets style containing display attributes that determine the general appearance of the glyph on the screen.")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public FilterEditorCheckBoxGlyphStyle Glyph
    {
        get { return (FilterEditorCheckBoxGlyphStyle)GetProperty("Glyph"); }
        internal set { SetProperty(value, "Glyph"); }
    }

    /// <summary>
    /// ShouldSerializeGlyph and ResetGlyph follow the ShouldSerializeX/ResetX naming that the
    /// Windows Forms designer finds by reflection. The glyph is written out only when it differs
    /// from its defaults.
    /// </summary>
    protected bool ShouldSerializeGlyph()
    {
        return !Glyph.IsDefault;
    }

    /// <summary>
    /// Resets the existing glyph object in place instead of assigning a new one.
    /// </summary>
    protected void ResetGlyph()
    {
        Glyph.Reset();
    }
}

/// <summary>
/// Style of the glyph that is displayed in FilterEditorCheckBoxStyle.
/// </summary>
public class FilterEditorCheckBoxGlyphStyle : BaseC1FrameworkStyle
{
    /// <summary>
    /// Padding and margins start as Thickness.Empty. ResetPadding and ResetMargins restore the same
    /// value, so a new default must be set in both places.
    /// </summary>
    internal FilterEditorCheckBoxGlyphStyle()
    {
        Padding = Thickness.Empty;
        Margins = Thickness.Empty;

        // Each of the three state styles is created once here and then exposed through its own
        // property.
        Checked = new FilterEditorCheckedGlyphStyle();
        Unchecked = new FilterEditorUncheckedGlyphStyle();
        Indeterminate = new FilterEditorIndeterminateGlyphStyle();
    }

    [C1Description("Style.Padding", "Gets or sets the thickness of the padding between the element edges and its content.")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    public Thickness Padding { get => (Thickness)GetProperty("Padding"); internal set => SetProperty(value, "Padding"); }

    /// <summary>
    /// Scalar properties are checked with IsDefaultProperty by key. The child-style properties
    /// below check the child's own IsDefault instead.
    /// </summary>
    protected bool ShouldSerializePadding() { return !IsDefaultProperty("Padding"); }

    protected void ResetPadding() { ResetProperty("Padding", Thickness.Empty); }

    [C1Description("Style.Margins", "Gets or sets the thickness of the margins around the element.")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    public Thickness Margins { get => (Thickness)GetProperty("Margins"); set => SetProperty(value, "Margins"); }

    protected bool ShouldSerializeMargins() { return !IsDefaultProperty("Margins"); }

    protected void ResetMargins() { ResetProperty("Margins", Thickness.Empty); }

    /// <summary>
    /// Each state style uses the same property-store pattern as Glyph, under the key "Checked",
    /// "Unchecked" or "Indeterminate".
    /// </summary>
    [C1Description("FilterEditorCheckBoxGlyphStyle.Checked", "Gets style containing display attributes that determine the general appearance of check box on the screen in checked state.")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public FilterEditorCheckedGlyphStyle Checked
    {
        get { return (FilterEditorCheckedGlyphStyle)GetProperty("Checked"); }
        internal set { SetProperty(value, "Checked"); }
    }

    /// <summary>
    /// The Checked state is serialized only if any of its values, including its Hot and Pressed
    /// children, differs from the default.
    /// </summary>
    protected bool ShouldSerializeChecked()
    {
        return !Checked.IsDefault;
    }

    protected void ResetChecked()
    {
        Checked.Reset();
    }

    [C1Description("FilterEditorCheckBoxGlyphStyle.Unchecked", "Gets style containing display attributes that determine the general appearance of check box on the screen in unchecked state.")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public FilterEditorUncheckedGlyphStyle Unchecked
    {
        get { return (FilterEditorUncheckedGlyphStyle)GetProperty("Unchecked"); }
        internal set { SetProperty(value, "Unchecked"); }
    }

    protected bool ShouldSerializeUnchecked()
    {
        return !Unchecked.IsDefault;
    }

    protected void ResetUnchecked()
    {
        Unchecked.Reset();
    }

    [C1Description("FilterEditorCheckBoxGlyphStyle.Indeterminate", "Gets style containing display attributes that determine the general appearance of check box on the screen in Indeterminate state.")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public FilterEditorIndeterminateGlyphStyle Indeterminate
    {
        get { return (FilterEditorIndeterminateGlyphStyle)GetProperty("Indeterminate"); }
        internal set { SetProperty(value, "Indeterminate"); }
    }
    /// <summary>
    /// Indeterminate follows the same serialize and reset pattern as Checked and Unchecked.
    /// </summary>
    protected bool ShouldSerializeIndeterminate()
    {
        return !Indeterminate.IsDefault;
    }

    protected void ResetIndeterminate()
    {
        Indeterminate.Reset();
    }
}

/// <summary>
/// Style of the check box glyph element in checked state.
/// </summary>
public class FilterEditorCheckedGlyphStyle : BaseItemStyle
{
    /// <summary>
    /// Installs separate Hot and Pressed child styles. The Unchecked, Indeterminate, Remove and
    /// Drag styles below follow the same two-child pattern.
    /// </summary>
    internal FilterEditorCheckedGlyphStyle()
    {
        Hot = new FilterEditorCheckedGlyphHotStyle();
        Pressed = new FilterEditorCheckedGlyphPressedStyle();
    }
}

/// <summary>
/// Style of the check box glyph element in checked and hot state.
/// </summary>
public class FilterEditorCheckedGlyphHotStyle : BaseSubItemStyle
{
	/// <summary>
	/// Leaf state styles have public parameterless constructors, while their parent styles keep
	/// internal ones.
	/// </summary>
	public FilterEditorCheckedGlyphHotStyle()
	{ }
}

/// <summary>
/// Style of the check box glyph element in checked and pressed state.
/// </summary>
public class FilterEditorCheckedGlyphPressedStyle : BaseSubItemStyle
{
	public FilterEditorCheckedGlyphPressedStyle()
	{ }
}

/// <summary>
/// Style of the check box glyph element in unchecked state.
/// </summary>
public class FilterEditorUncheckedGlyphStyle : BaseItemStyle
{
	internal FilterEditorUncheckedGlyphStyle()
	{
		Hot = new FilterEditorUncheckedGlyphHotStyle();
		Pressed = new FilterEditorUncheckedGlyphPressedStyle();
	}
}

/// <summary>
/// Style of the check box glyph element in unchecked and hot state.
/// </summary>
public class FilterEditorUncheckedGlyphHotStyle : BaseSubItemStyle
{
	public FilterEditorUncheckedGlyphHotStyle()
	{ }
}

/// <summary>
/// Style of the check box glyph element in unchecked and pressed state.
/// </summary>
public class FilterEditorUncheckedGlyphPressedStyle : BaseSubItemStyle
{
	public FilterEditorUncheckedGlyphPressedStyle()
	{ }
}

/// <summary>
/// Style of the check box glyph element in indeterminate state.
/// </summary>
public class FilterEditorIndeterminateGlyphStyle : BaseItemStyle
{
	internal FilterEditorIndeterminateGlyphStyle()
	{
		Hot = new FilterEditorIndeterminateGlyphHotStyle();
		Pressed = new FilterEditorIndeterminateGlyphPressedStyle();
	}
}

/// <summary>
/// Style of the check box glyph element in indeterminate and hot state.
/// </summary>
public class FilterEditorIndeterminateGlyphHotStyle : BaseSubItemStyle
{
	public FilterEditorIndeterminateGlyphHotStyle()
	{ }
}

/// <summary>
/// Style of the check box glyph element in indeterminate and pressed state.
/// </summary>
public class FilterEditorIndeterminateGlyphPressedStyle : BaseSubItemStyle
{
	public FilterEditorIndeterminateGlyphPressedStyle()
	{ }
}

/// <summary>
/// Style of the filter editor expression combination element.
/// </summary>
public class FilterEditorCombinationNodeStyle : BaseNodeStyle
{
    /// <summary>
    /// Creates the node's four child styles: two drop-down lists and two button glyphs. Each is
    /// then exposed through a keyed property with its own ShouldSerialize/Reset pair.
    /// </summary>
    internal FilterEditorCombinationNodeStyle()
    {
        CombinationList = new CombinationDropDownListStyle();
		NewExpressionList = new NewExpressionDropDownListStyle();
        RemoveGlyph = new FilterEditorCombinationRemoveGlyphStyle();
		DragGlyph = new FilterEditorCombinationDragGlyphStyle();
    }

    /// <summary>
    /// Style of the logical operator list. It is stored under the key "CombinationList", which must
    /// match between the getter and the setter.
    /// </summary>
    [C1Description("Style.CombinationList", "Gets a style of the logical operators drop-down list.")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public CombinationDropDownListStyle CombinationList
    {
        get { return (CombinationDropDownListStyle)GetProperty("CombinationList"); }
        internal set { SetProperty(value, "CombinationList"); }
    }

    /// <summary>
    /// The operator list is written out by the designer only when it differs from its defaults.
    /// </summary>
    protected bool ShouldSerializeCombinationList()
    {
        return !CombinationList.IsDefault;
    }

    protected void ResetCombinationList()
    {
        CombinationList.Reset();
    }

    /// <summary>
    /// Style of the list used to add expressions. It is stored under the key "NewExpressionList".
    /// </summary>
    [C1Description("Style.NewExpressionList", "Gets a style of the expression types drop-down list.")]
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public NewExpressionDropDownListStyle NewExpressionList
	{
		get { return (NewExpressionDropDownListStyle)GetProperty("NewExpressionList"); }
		internal set { SetProperty(value, "NewExpressionList"); }
	}

	protected bool ShouldSerializeNewExpressionList()
	{
		return !NewExpressionList.IsDefault;
	}

	protected void ResetNewExpressionList()
	{
		NewExpressionList.Reset();
	}

	/// <summary>
	/// Style of the remove button glyph. It is stored under the key "RemoveGlyph".
	/// </summary>
	[C1Description("Style.RemoveGlyph", "Gets style containing display attributes that determine the general appearance of the remove expression button glyph on the screen.")]
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public FilterEditorCombinationRemoveGlyphStyle RemoveGlyph
	{
		get { return (FilterEditorCombinationRemoveGlyphStyle)GetProperty("RemoveGlyph"); }
		internal set { SetProperty(value, "RemoveGlyph"); }
	}

	protected bool ShouldSerializeRemoveGlyph()
	{
		return !RemoveGlyph.IsDefault;
	}

	protected void ResetRemoveGlyph()
	{
		RemoveGlyph.Reset();
	}

	/// <summary>
	/// Style of the drag button glyph. It is stored under the key "DragGlyph".
	/// </summary>
	[C1Description("Style.DragGlyph", "Gets style containing display attributes that determine the general appearance of the drag expression button glyph on the screen.")]
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
	public FilterEditorCombinationDragGlyphStyle DragGlyph
	{
		get { return (FilterEditorCombinationDragGlyphStyle)GetProperty("DragGlyph"); }
		internal set { SetProperty(value, "DragGlyph"); }
	}

	/// <summary>
	/// The drag glyph is serialized only when it differs from its defaults. ResetDragGlyph below
	/// resets it in place.
	/// </summary>
	protected bool ShouldSerializeDragGlyph()
	{
		return !DragGlyph.IsDefault;
	}

	protected void ResetDragGlyph()
	{
		DragGlyph.Reset();
	}
}

/// <summary>
/// Style of the remove expression button element in default state.
/// </summary>
public class FilterEditorCombinationRemoveGlyphStyle : BaseItemStyle
{
	/// <summary>
	/// Provides the remove glyph's Hot and Pressed state styles.
	/// </summary>
	internal FilterEditorCombinationRemoveGlyphStyle()
	{
		Hot = new FilterEditorCombinationRemoveGlyphHotStyle();
		Pressed = new FilterEditorCombinationRemoveGlyphPressedStyle();
	}
}

/// <summary>
/// Style of the remove expression button element in hot state.
/// </summary>
public class FilterEditorCombinationRemoveGlyphHotStyle : BaseSubItemStyle
{
	public FilterEditorCombinationRemoveGlyphHotStyle()
	{ }
}

/// <summary>
/// Style of the remove expression button element in pressed state.
/// </summary>
public class FilterEditorCombinationRemoveGlyphPressedStyle : BaseSubItemStyle
{
	public FilterEditorCombinationRemoveGlyphPressedStyle()
	{ }
}

/// <summary>
/// Style of the drag expression button element in default state.
/// </summary>
public class FilterEditorCombinationDragGlyphStyle : BaseItemStyle
{
	/// <summary>
	/// Provides the drag glyph's Hot and Pressed state styles.
	/// </summary>
	internal FilterEditorCombinationDragGlyphStyle()
	{
		Hot = new FilterEditorCombinationDragGlyphHotStyle();
		Pressed = new FilterEditorCombinationDragGlyphPressedStyle();
	}
}

/// <summary>
/// Style of the drag expression button element in hot state.
/// </summary>
public class FilterEditorCombinationDragGlyphHotStyle : BaseSubItemStyle
{
	public FilterEditorCombinationDragGlyphHotStyle()
	{ }
}

/// <summary>
/// Style of the drag expression button element in pressed state.
/// </summary>
public class FilterEditorCombinationDragGlyphPressedStyle : BaseSubItemStyle
{
	public FilterEditorCombinationDragGlyphPressedStyle()
	{ }
}

#region Combination list
/// <summary>
/// Style of the drop-down list of the logical operators in hot state, which appears in the drop-down list in default state.
/// </summary>
public class CombinationDropDownListHotStyle : BaseSubItemStyle
{
	/// <summary>
	/// Root is set to a path that ends in CombinationList\Hot. The sibling styles in this region
	/// differ only in their last path segments, so each node gets its own path.
	/// </summary>
	internal CombinationDropDownListHotStyle() : base()
	{
		Root = "PriteVel\\C1FilterEditor\\CombinationNode\\CombinationList\\Hot";
	}
}

/// <summary>
/// Style of the drop-down list item of the logical operators in hot state, which appears in the drop-down list in default state.
/// </summary>
public class CombinationDropDownItemHotStyle : BaseDropDownSubItemStyle
{
	/// <summary>
	/// The hot item path adds an Items segment under CombinationList.
	/// </summary>
	internal CombinationDropDownItemHotStyle() : base()
	{
		Root = "PriteVel\\C1FilterEditor\\CombinationNode\\CombinationList\\Items\\Hot";
	}
}

/// <summary>
/// Style of the drop-down list item of the logical operators in default state.
/// </summary>
public class CombinationDropDownItemStyle : BaseDropDownItemStyle
{
	/// <summary>
	/// The default item style sets its own Root and then creates its hot style. This gives the
	/// chain list, then items, then hot item.
	/// </summary>
	internal CombinationDropDownItemStyle() : base()
	{
		Root = "PriteVel\\C1FilterEditor\\CombinationNode\\CombinationList\\Items\\Default";
		Hot = new CombinationDropDownItemHotStyle();
	}
}

/// <summary>
/// Style of the drop-down list of the logical operators in default state.
/// </summary>
public class CombinationDropDownListStyle : BaseDropDownListStyle
{
	/// <summary>
	/// The list style builds its whole subtree here: its Root path, a Hot list style, and an item
	/// style that in turn creates its own Hot style.
	/// </summary>
	internal CombinationDropDownListStyle() : base()
	{
		Root = "PriteVel\\C1FilterEditor\\CombinationNode\\CombinationList\\Default";
		Hot = new CombinationDropDownListHotStyle();
		Items = new CombinationDropDownItemStyle();
	}
}

#endregion

#region Expression list
/// <summary>
/// Style of the drop-down list of the expression types in hot state, which appears in the drop-down list in default state.
/// </summary>
public class NewExpressionDropDownListHotStyle : BaseSubItemStyle
{
	internal NewExpressionDropDownListHotStyle() : base()
	{
		// These expression list styles use an AddList path segment under CombinationNode, in place
		// of CombinationList.
		Root = "PriteVel\\C1FilterEditor\\CombinationNode\\AddList\\Hot";
	}
}

/// <summary>
/// Style of the drop-down list item of the expression types in hot state, which appears in the drop-down list in default state.
/// </summary>
public class NewExpressionDropDownItemHotStyle : BaseDropDownSubItemStyle
{
	internal NewExpressionDropDownItemHotStyle() : base()
	{
		Root = "PriteVel\\C1FilterEditor\\CombinationNode\\AddList\\Items\\Hot";
	}
}

/// <summary>
/// Style of the drop-down list item of the expression types in default state.
/// </summary>
public class NewExpressionDropDownItemStyle : BaseDropDownItemStyle
{
	internal NewExpressionDropDownItemStyle() : base()
	{
		// Mirrors CombinationDropDownItemStyle with the AddList path and a NewExpression hot item
		// style.
		Root = "PriteVel\\C1FilterEditor\\CombinationNode\\AddList\\Items\\Default";
		Hot = new NewExpressionDropDownItemHotStyle();
	}
}

/// <summary>
/// Style of the drop-down list of the expression types in default state.
/// </summary>
public class NewExpressionDropDownListStyle : BaseDropDownListStyle
{
	/// <summary>
	/// Mirrors CombinationDropDownListStyle: a Root path under AddList, a Hot list style and an
	/// item style.
	/// </summary>
	internal NewExpressionDropDownListStyle() : base()
	{
		Root = "PriteVel\\C1FilterEditor\\CombinationNode\\AddList\\Default";
		Hot = new NewExpressionDropDownListHotStyle();
		Items = new NewExpressionDropDownItemStyle();
	}
}

#endregion
}
#pragma warning restore 1591
