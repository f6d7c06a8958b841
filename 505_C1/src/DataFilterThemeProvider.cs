/*
 * Builds the default look of the DataFilter control. CreateEmptyTheme first constructs a
 * DataFilterTheme, whose constructor creates every sub-style (Common, Header, FilterCaption,
 * Filter, Editor, Button, CheckBox, ScrollBar, RangeSlider) and turns the focus border off. It
 * then fills those sub-styles with brushes, colors, borders, margins and padding read from the
 * shared ThemeDefinitions palette. Each part of the control takes its values from one of five
 * palette definitions. Its hot, pressed and selected variants take theirs from that definition's
 * Highlight, Selected or SelectedHighlight entries, and a few colors and paddings are fixed
 * literals instead.
 */
#pragma warning disable 1591

using C1.Win.C1Themes;
using C1.Win.DataFilter;
using C1.Win.DataFilter.Styles;
using System.Drawing;
using System.Windows.Forms;
using Framework = C1.Framework;

/// <summary>
/// Theme provider bound to a single owner control; its one job shown here is to build the default
/// theme through the overridden factory method.
/// </summary>
internal class DataFilterThemeProvider : BaseThemeProvider
{
	/// <summary>
	/// Passes the owner straight to the base provider; nothing else is stored here.
	/// </summary>
	public DataFilterThemeProvider(Control owner) : base(owner) {}

	/// <summary>
	/// Overrides the base provider's theme factory. Despite the name, the returned theme is fully
	/// populated: the theme object starts with only its focus-border settings and empty sub-styles,
	/// and every assignment below gives them their values.
	/// </summary>
	protected override BaseStyle CreateEmptyTheme()
	{
		// create empty theme
		var theme = new DataFilterTheme(this);

		// set style default properties
		ThemeDefinitions palette = ThemeDefinitions.Instance;
		// Five palette definitions are read once and shared by all parts: container for the outer
		// surface and scroll bar track, frames for header, caption and scroll buttons, items for
		// buttons, arrows and thumbs, listItems for check boxes and filters, glyphs for editors
		// and glyph marks.
		StyleDefinition container = palette.Container;
		StyleDefinition items = palette.Items;
		StyleDefinition listItems = palette.ListItems;
		StyleDefinition glyphs = palette.Glyph;
		StyleDefinition frames = palette.Frame;

		// common properties
		theme.FocusBorderColor = items.BorderColor;

		// common style
		DataFilterCommonStyle commonStyle = theme.Common;
		// The back brush provider is copied before BackColor is set, matching the brush-then-color
		// order used for every styled part below.
		commonStyle.CopyBackBrushProvider(container.Normal);
		commonStyle.BackColor = container.Normal.BackColor;
		// The outer control gets a one-unit border, while the header, check boxes, filters and
		// caption below get Border 0, so only the frame of the whole control and interactive parts
		// show an outline.
		commonStyle.Border = 1;
		commonStyle.BorderColor = container.BorderColor;
		commonStyle.Margins = (Framework.Thickness)container.Margins;
		commonStyle.Padding = (Framework.Thickness)container.Padding;

		// Header uses the frame palette entry and disables word wrap, so long header text stays on
		// one line.
		DataFilterHeaderStyle headerStyle = theme.Header;
		headerStyle.CopyBackBrushProvider(frames.Normal);
		headerStyle.BackColor = frames.BackColor;
		headerStyle.Border = 0;
		headerStyle.BorderColor = frames.BorderColor;
		headerStyle.Margins = (Framework.Thickness)frames.Margins;
		headerStyle.Padding = (Framework.Thickness)frames.Padding;
		headerStyle.ForeColor = frames.ForeColor;
		headerStyle.WordWrap = false;


		// Buttons map to the items palette; their padding is a fixed Thickness(4, 2) instead of
		// the palette's item padding.
		DataFilterButtonStyle buttonStyle = theme.Button;
		buttonStyle.CopyBackBrushProvider(items.Normal);
		buttonStyle.BackColor = items.BackColor;
		buttonStyle.Border = 1;
		buttonStyle.BorderColor = items.BorderColor;
		buttonStyle.Margins = (Framework.Thickness)items.Margins;
		buttonStyle.Padding = new Framework.Thickness(4, 2);
		buttonStyle.ForeColor = items.ForeColor;

		// Hot (mouse-over) button state copies the items Highlight entry; border width and margins
		// are not set here.
		DataFilterButtonHotStyle buttonHotStyle = buttonStyle.Hot;
		buttonHotStyle.CopyBackBrushProvider(items.Highlight.Normal);
		buttonHotStyle.BackColor = items.Highlight.BackColor;
		buttonHotStyle.BorderColor = items.Highlight.BorderColor;
		buttonHotStyle.ForeColor = items.Highlight.ForeColor;

		// Pressed button state copies the items Selected entry in the same four steps as the hot
		// state.
		DataFilterButtonPressedStyle buttonPressesStyle = buttonStyle.Pressed;
		buttonPressesStyle.CopyBackBrushProvider(items.Selected.Normal);
		buttonPressesStyle.BackColor = items.Selected.BackColor;
		buttonPressesStyle.BorderColor = items.Selected.BorderColor;
		buttonPressesStyle.ForeColor = items.Selected.ForeColor;


		// range slider
		theme.RangeSlider.BarColor = items.BorderColor;

		// range slider thumb
		DataFilterButtonStyle rangeSliderThumbStyle = theme.RangeSlider.Thumb;
		// The range slider thumb is a DataFilterButtonStyle and is filled with the very same
		// values as the regular button above, so the thumb matches buttons unless one of them is
		// changed separately.
		rangeSliderThumbStyle.CopyBackBrushProvider(items.Normal);
		rangeSliderThumbStyle.BackColor = items.BackColor;
		rangeSliderThumbStyle.Border = 1;
		rangeSliderThumbStyle.BorderColor = items.BorderColor;
		rangeSliderThumbStyle.Margins = (Framework.Thickness)items.Margins;
		rangeSliderThumbStyle.Padding = new Framework.Thickness(4, 2);
		rangeSliderThumbStyle.ForeColor = items.ForeColor;

		// Thumb hot state mirrors the button hot state from the items Highlight entry.
		DataFilterButtonHotStyle rangeSliderThumbHotStyle = rangeSliderThumbStyle.Hot;
		rangeSliderThumbHotStyle.CopyBackBrushProvider(items.Highlight.Normal);
		rangeSliderThumbHotStyle.BackColor = items.Highlight.BackColor;
		rangeSliderThumbHotStyle.BorderColor = items.Highlight.BorderColor;
		rangeSliderThumbHotStyle.ForeColor = items.Highlight.ForeColor;

		// Thumb pressed state mirrors the button pressed state from the items Selected entry.
		DataFilterButtonPressedStyle rangeSliderThumbPressesStyle = rangeSliderThumbStyle.Pressed;
		rangeSliderThumbPressesStyle.CopyBackBrushProvider(items.Selected.Normal);
		rangeSliderThumbPressesStyle.BackColor = items.Selected.BackColor;
		rangeSliderThumbPressesStyle.BorderColor = items.Selected.BorderColor;
		rangeSliderThumbPressesStyle.ForeColor = items.Selected.ForeColor;


		// checkbox
		DataFilterCheckBoxStyle checkBoxStyle = theme.CheckBox;
		// Check boxes use the list-item palette entry, with no border and the same fixed
		// Thickness(4, 2) padding as buttons.
		checkBoxStyle.CopyBackBrushProvider(listItems.Normal);
		checkBoxStyle.BackColor = listItems.BackColor;
		checkBoxStyle.Border = 0;
		checkBoxStyle.BorderColor = listItems.BorderColor;
		checkBoxStyle.Margins = (Framework.Thickness)listItems.Margins;
		checkBoxStyle.Padding = new Framework.Thickness(4, 2);
		checkBoxStyle.ForeColor = listItems.ForeColor;

		// The glyph container only gets margins and padding from the glyph palette entry; the
		// colors live on its per-state children below.
		DataFilterCheckBoxGlyphStyle checkBoxGlyph = checkBoxStyle.Glyph;
		checkBoxGlyph.Margins = (Framework.Thickness)glyphs.Margins;
		checkBoxGlyph.Padding = (Framework.Thickness)glyphs.Padding;

		// Checked, Unchecked and Indeterminate glyphs each receive identical glyph palette values,
		// and each has Hot and Pressed children filled from Highlight and Selected.
		DataFilterCheckedGlyphStyle checkBoxCheckedGlyph = checkBoxGlyph.Checked;
		checkBoxCheckedGlyph.CopyBackBrushProvider(glyphs.Normal);
		checkBoxCheckedGlyph.BackColor = glyphs.BackColor;
		checkBoxCheckedGlyph.BorderColor = glyphs.BorderColor;
		checkBoxCheckedGlyph.Margins = (Framework.Thickness)glyphs.Margins;
		checkBoxCheckedGlyph.Padding = (Framework.Thickness)glyphs.Padding;
		checkBoxCheckedGlyph.ForeColor = glyphs.ForeColor;

		// Hot is typed as BaseSubItemStyle here, so only the base brush and color members are set
		// on it.
		BaseSubItemStyle checkBoxCheckedGlyphHot = checkBoxCheckedGlyph.Hot;
		checkBoxCheckedGlyphHot.CopyBackBrushProvider(glyphs.Highlight.Normal);
		checkBoxCheckedGlyphHot.BackColor = glyphs.Highlight.BackColor;
		checkBoxCheckedGlyphHot.BorderColor = glyphs.Highlight.BorderColor;
		checkBoxCheckedGlyphHot.ForeColor = glyphs.Highlight.ForeColor;

		// Pressed state of the checked glyph takes the glyph Selected entry.
		BaseSubItemStyle checkBoxCheckedGlyphPressed = checkBoxCheckedGlyph.Pressed;
		checkBoxCheckedGlyphPressed.CopyBackBrushProvider(glyphs.Selected.Normal);
		checkBoxCheckedGlyphPressed.BackColor = glyphs.Selected.BackColor;
		checkBoxCheckedGlyphPressed.BorderColor = glyphs.Selected.BorderColor;
		checkBoxCheckedGlyphPressed.ForeColor = glyphs.Selected.ForeColor;

		// Unchecked glyph repeats the checked glyph's values, so the states look alike until a
		// theme changes them.
		DataFilterUncheckedGlyphStyle checkBoxUncheckedGlyph = checkBoxGlyph.Unchecked;
		checkBoxUncheckedGlyph.CopyBackBrushProvider(glyphs.Normal);
		checkBoxUncheckedGlyph.BackColor = glyphs.BackColor;
		checkBoxUncheckedGlyph.BorderColor = glyphs.BorderColor;
		checkBoxUncheckedGlyph.Margins = (Framework.Thickness)glyphs.Margins;
		checkBoxUncheckedGlyph.Padding = (Framework.Thickness)glyphs.Padding;
		checkBoxUncheckedGlyph.ForeColor = glyphs.ForeColor;

		BaseSubItemStyle checkBoxUncheckedGlyphHot = checkBoxUncheckedGlyph.Hot;
		checkBoxUncheckedGlyphHot.CopyBackBrushProvider(glyphs.Highlight.Normal);
		checkBoxUncheckedGlyphHot.BackColor = glyphs.Highlight.BackColor;
		checkBoxUncheckedGlyphHot.BorderColor = glyphs.Highlight.BorderColor;
		checkBoxUncheckedGlyphHot.ForeColor = glyphs.Highlight.ForeColor;

		BaseSubItemStyle checkBoxUncheckedGlyphPressed = checkBoxUncheckedGlyph.Pressed;
		checkBoxUncheckedGlyphPressed.CopyBackBrushProvider(glyphs.Selected.Normal);
		checkBoxUncheckedGlyphPressed.BackColor = glyphs.Selected.BackColor;
		checkBoxUncheckedGlyphPressed.BorderColor = glyphs.Selected.BorderColor;
		checkBoxUncheckedGlyphPressed.ForeColor = glyphs.Selected.ForeColor;

		// Indeterminate glyph repeats the same glyph palette values as the checked and unchecked
		// glyphs.
		DataFilterIndeterminateGlyphStyle checkBoxIndeterminateGlyph = checkBoxGlyph.Indeterminate;
		checkBoxIndeterminateGlyph.CopyBackBrushProvider(glyphs.Normal);
		checkBoxIndeterminateGlyph.BackColor = glyphs.BackColor;
		checkBoxIndeterminateGlyph.BorderColor = glyphs.BorderColor;
		checkBoxIndeterminateGlyph.Margins = (Framework.Thickness)glyphs.Margins;
		checkBoxIndeterminateGlyph.Padding = (Framework.Thickness)glyphs.Padding;
		checkBoxIndeterminateGlyph.ForeColor = glyphs.ForeColor;

		BaseSubItemStyle checkBoxIndeterminateGlyphHot = checkBoxIndeterminateGlyph.Hot;
		checkBoxIndeterminateGlyphHot.CopyBackBrushProvider(glyphs.Highlight.Normal);
		checkBoxIndeterminateGlyphHot.BackColor = glyphs.Highlight.BackColor;
		checkBoxIndeterminateGlyphHot.BorderColor = glyphs.Highlight.BorderColor;
		checkBoxIndeterminateGlyphHot.ForeColor = glyphs.Highlight.ForeColor;

		BaseSubItemStyle checkBoxIndeterminateGlyphPressed = checkBoxIndeterminateGlyph.Pressed;
		checkBoxIndeterminateGlyphPressed.CopyBackBrushProvider(glyphs.Selected.Normal);
		checkBoxIndeterminateGlyphPressed.BackColor = glyphs.Selected.BackColor;
		checkBoxIndeterminateGlyphPressed.BorderColor = glyphs.Selected.BorderColor;
		checkBoxIndeterminateGlyphPressed.ForeColor = glyphs.Selected.ForeColor;


		// Filters share the list-item palette entry with check boxes but use a uniform fixed
		// padding of 4.
		DataFilterFilterStyle filterStyle = theme.Filter;
		filterStyle.CopyBackBrushProvider(listItems.Normal);
		filterStyle.BackColor = listItems.BackColor;
		filterStyle.Border = 0;
		filterStyle.BorderColor = listItems.BorderColor;
		filterStyle.Margins = (Framework.Thickness)listItems.Margins;
		filterStyle.Padding = new Framework.Thickness(4);
		filterStyle.ForeColor = listItems.ForeColor;

		// editor 
		DataFilterEditorStyle editorStyle = theme.Editor;
		// The editor maps to the glyph palette entry rather than items, with a one-unit border and
		// fixed padding of 2.
		editorStyle.CopyBackBrushProvider(glyphs.Normal);
		editorStyle.BackColor = glyphs.BackColor;
		editorStyle.Border = 1;
		editorStyle.BorderColor = glyphs.BorderColor;
		editorStyle.Margins = (Framework.Thickness)glyphs.Margins;
		editorStyle.Padding = new Framework.Thickness(2);
		editorStyle.ForeColor = glyphs.ForeColor;

		// Editor hot state uses the glyph Highlight entry.
		DataFilterEditorHotStyle editorHotStyle = editorStyle.Hot;
		editorHotStyle.CopyBackBrushProvider(glyphs.Highlight.Normal);
		editorHotStyle.BackColor = glyphs.Highlight.BackColor;
		editorHotStyle.BorderColor = glyphs.Highlight.BorderColor;
		editorHotStyle.ForeColor = glyphs.Highlight.ForeColor;

		// Editor selected state uses the glyph Selected entry.
		DataFilterEditorSelectedStyle editorSelectedStyle = editorStyle.Selected;
		editorSelectedStyle.CopyBackBrushProvider(glyphs.Selected.Normal);
		editorSelectedStyle.BackColor = glyphs.Selected.BackColor;
		editorSelectedStyle.BorderColor = glyphs.Selected.BorderColor;
		editorSelectedStyle.ForeColor = glyphs.Selected.ForeColor;

		// The combined hot-and-selected state is the only place that reads the SelectedHighlight
		// palette entry.
		DataFilterEditorHotSelectedStyle editorHotSelectedStyle = editorStyle.HotSelected;
		editorHotSelectedStyle.CopyBackBrushProvider(glyphs.SelectedHighlight.Normal);
		editorHotSelectedStyle.BackColor = glyphs.SelectedHighlight.BackColor;
		editorHotSelectedStyle.BorderColor = glyphs.SelectedHighlight.BorderColor;
		editorHotSelectedStyle.ForeColor = glyphs.SelectedHighlight.ForeColor;


		// The editor's drop-down arrow switches back to the items palette entry for brush, colors
		// and spacing.
		DataFilterArrowStyle arrowStyle = editorStyle.Arrow;
		arrowStyle.CopyBackBrushProvider(items.Normal);
		arrowStyle.BackColor = items.BackColor;
		arrowStyle.BorderColor = items.BorderColor;
		arrowStyle.Margins = (Framework.Thickness)items.Margins;
		arrowStyle.Padding = (Framework.Thickness)items.Padding;
		// Arrow foreground is a fixed RGB color instead of items.ForeColor, so palette changes do
		// not recolor the arrow glyph.
		arrowStyle.ForeColor = Color.FromArgb(68, 68, 68);

		BaseSubItemStyle arrowHotStyle = arrowStyle.Hot;
		arrowHotStyle.CopyBackBrushProvider(items.Highlight.Normal);
		arrowHotStyle.BackColor = items.Highlight.BackColor;
		arrowHotStyle.BorderColor = items.Highlight.BorderColor;
		// Hot and pressed arrow states both use fixed black foreground while their backgrounds
		// follow the items Highlight and Selected entries.
		arrowHotStyle.ForeColor = Color.Black;

		BaseSubItemStyle arrowPressesStyle = arrowStyle.Pressed;
		arrowPressesStyle.CopyBackBrushProvider(items.Selected.Normal);
		arrowPressesStyle.BackColor = items.Selected.BackColor;
		arrowPressesStyle.BorderColor = items.Selected.BorderColor;
		arrowPressesStyle.ForeColor = Color.Black;

		// caption
		DataFilterCaptionStyle filterCapionStyle = theme.FilterCaption;
		// Caption uses the frame palette entry like the header, with no border and word wrap off.
		filterCapionStyle.CopyBackBrushProvider(frames.Normal);
		filterCapionStyle.BackColor = frames.BackColor;
		filterCapionStyle.Border = 0;
		filterCapionStyle.BorderColor = frames.BorderColor;
		filterCapionStyle.Margins = (Framework.Thickness)frames.Margins;
		// Fixed four-value padding; the last value (6) differs from the other three (3).
		filterCapionStyle.Padding = new Framework.Thickness(3, 3, 3, 6);
		filterCapionStyle.ForeColor = frames.ForeColor;
		// Caption content is aligned Near vertically and Spread horizontally.
		filterCapionStyle.VerticalAlignment = Framework.Alignment.Near;
		filterCapionStyle.HorizontalAlignment = Framework.Alignment.Spread;
		filterCapionStyle.WordWrap = false;

		// The caption glyph container gets glyph-palette spacing and a Small glyph size; its
		// Expanded and Collapsed children carry the colors.
		var captionGlyph = filterCapionStyle.Glyph;
		captionGlyph.Margins = (Framework.Thickness)glyphs.Margins;
		captionGlyph.Padding = (Framework.Thickness)glyphs.Padding;
		captionGlyph.GlyphSize = GlyphSize.Small;

		// Expanded glyph and its Hot and Pressed children follow the same glyph, Highlight and
		// Selected mapping as the check box glyphs.
		DataFilterExpandedGlyphStyle captionExpandedGlyph = captionGlyph.Expanded;
		captionExpandedGlyph.CopyBackBrushProvider(glyphs.Normal);
		captionExpandedGlyph.BackColor = glyphs.BackColor;
		captionExpandedGlyph.BorderColor = glyphs.BorderColor;
		captionExpandedGlyph.Margins = (Framework.Thickness)glyphs.Margins;
		captionExpandedGlyph.Padding = (Framework.Thickness)glyphs.Padding;
		captionExpandedGlyph.ForeColor = glyphs.ForeColor;

		BaseSubItemStyle captionExpandedGlyphHot = captionExpandedGlyph.Hot;
		captionExpandedGlyphHot.CopyBackBrushProvider(glyphs.Highlight.Normal);
		captionExpandedGlyphHot.BackColor = glyphs.Highlight.BackColor;
		captionExpandedGlyphHot.BorderColor = glyphs.Highlight.BorderColor;
		captionExpandedGlyphHot.ForeColor = glyphs.Highlight.ForeColor;

		BaseSubItemStyle captionExpandedGlyphPressed = captionExpandedGlyph.Pressed;
		captionExpandedGlyphPressed.CopyBackBrushProvider(glyphs.Selected.Normal);
		captionExpandedGlyphPressed.BackColor = glyphs.Selected.BackColor;
		captionExpandedGlyphPressed.BorderColor = glyphs.Selected.BorderColor;
		captionExpandedGlyphPressed.ForeColor = glyphs.Selected.ForeColor;


		// Collapsed glyph is filled with the same values as the expanded glyph.
		DataFilterCollapsedGlyphStyle captionCollapsedGlyph = captionGlyph.Collapsed;
		captionCollapsedGlyph.CopyBackBrushProvider(glyphs.Normal);
		captionCollapsedGlyph.BackColor = glyphs.BackColor;
		captionCollapsedGlyph.BorderColor = glyphs.BorderColor;
		captionCollapsedGlyph.Margins = (Framework.Thickness)glyphs.Margins;
		captionCollapsedGlyph.Padding = (Framework.Thickness)glyphs.Padding;
		captionCollapsedGlyph.ForeColor = glyphs.ForeColor;

		BaseSubItemStyle captionCollapsedGlyphHot = captionCollapsedGlyph.Hot;
		captionCollapsedGlyphHot.CopyBackBrushProvider(glyphs.Highlight.Normal);
		captionCollapsedGlyphHot.BackColor = glyphs.Highlight.BackColor;
		captionCollapsedGlyphHot.BorderColor = glyphs.Highlight.BorderColor;
		captionCollapsedGlyphHot.ForeColor = glyphs.Highlight.ForeColor;

		BaseSubItemStyle captionCollapsedGlyphPressed = captionCollapsedGlyph.Pressed;
		captionCollapsedGlyphPressed.CopyBackBrushProvider(glyphs.Selected.Normal);
		captionCollapsedGlyphPressed.BackColor = glyphs.Selected.BackColor;
		captionCollapsedGlyphPressed.BorderColor = glyphs.Selected.BorderColor;
		captionCollapsedGlyphPressed.ForeColor = glyphs.Selected.ForeColor;


		// The clear-filter glyph hangs directly off the caption style, not off its Glyph
		// container.
		DataFilterClearGlyphStyle captionClearGlyph = filterCapionStyle.FilterClearGlyph;
		captionClearGlyph.CopyBackBrushProvider(glyphs.Normal);
		captionClearGlyph.BackColor = glyphs.BackColor;
		// In its normal state this glyph's border takes the glyph Highlight border color, where
		// the other glyphs use the plain glyph border color.
		captionClearGlyph.BorderColor = glyphs.Highlight.BorderColor;
		captionClearGlyph.Margins = (Framework.Thickness)glyphs.Margins;
		captionClearGlyph.Padding = (Framework.Thickness)glyphs.Padding;
		// The same fixed RGB foreground is used in normal, hot and pressed states, so the clear
		// glyph keeps one color regardless of palette.
		captionClearGlyph.ForeColor = Color.FromArgb(237, 61, 59);

		BaseSubItemStyle captionClearGlyphHot = captionClearGlyph.Hot;
		captionClearGlyphHot.CopyBackBrushProvider(glyphs.Highlight.Normal);
		captionClearGlyphHot.BackColor = glyphs.Highlight.BackColor;
		captionClearGlyphHot.BorderColor = glyphs.Highlight.BorderColor;
		captionClearGlyphHot.ForeColor = Color.FromArgb(237, 61, 59);

		BaseSubItemStyle captionClearGlyphPressed = captionClearGlyph.Pressed;
		captionClearGlyphPressed.CopyBackBrushProvider(glyphs.Selected.Normal);
		captionClearGlyphPressed.BackColor = glyphs.Selected.BackColor;
		captionClearGlyphPressed.BorderColor = glyphs.Selected.BorderColor;
		captionClearGlyphPressed.ForeColor = Color.FromArgb(237, 61, 59);

		// The scroll bar track copies only color and border from the container entry; no back
		// brush provider is copied for it.
		DataFilterScrollBarStyle scrollBarStyle = theme.ScrollBar;
		scrollBarStyle.BackColor = container.Normal.BackColor;
		scrollBarStyle.BorderColor = container.BorderColor;
		scrollBarStyle.Border = 1;

		// Scroll buttons take brush and colors from the frame palette entry.
		DataFilterScrollButtonsStyle scrollButtons = scrollBarStyle.Buttons;
		scrollButtons.CopyBackBrushProvider(frames.Normal);
		scrollButtons.BackColor = frames.BackColor;
		scrollButtons.BorderColor = frames.BorderColor;
		scrollButtons.ForeColor = frames.ForeColor;

		// Hot scroll buttons use a fixed RGB background and copy no brush provider; border and
		// foreground stay on the frame entry.
		DataFilterScrollButtonsHotStyle scrollButtonsHot = scrollButtons.Hot;
		scrollButtonsHot.BackColor = Color.FromArgb(166, 166, 166);
		scrollButtonsHot.BorderColor = frames.BorderColor;
		scrollButtonsHot.ForeColor = frames.ForeColor;

		// BorderColor must be assigned before the next line, because the pressed BackColor is read
		// back from it; swapping the two lines would copy whatever border color the style held
		// before.
		DataFilterScrollButtonsPressedStyle scrollButtonsPressed = scrollButtons.Pressed;
		scrollButtonsPressed.BorderColor = frames.BorderColor;
		scrollButtonsPressed.BackColor = scrollButtonsPressed.BorderColor;
		scrollButtonsPressed.ForeColor = frames.ForeColor;

		// The scroll thumb uses the items entry for its normal brush, back color and border color.
		DataFilterScrollThumbStyle scrollThumb = scrollBarStyle.Thumb;
		scrollThumb.CopyBackBrushProvider(items.Normal);
		scrollThumb.BackColor = items.BackColor;
		scrollThumb.BorderColor = items.BorderColor;

		// Hot thumb shares the fixed gray-value background used by the hot scroll buttons and
		// takes the frame border color.
		DataFilterScrollThumbHotStyle scrollThumbHot = scrollThumb.Hot;
		scrollThumbHot.BackColor = Color.FromArgb(166, 166, 166);
		scrollThumbHot.BorderColor = frames.BorderColor;

		// As with the pressed scroll buttons, the border color is set first and then reused as the
		// background, so the pressed thumb is one solid color.
		DataFilterScrollThumbPressedStyle scrollThumbPressed = scrollThumb.Pressed;
		scrollThumbPressed.BorderColor = frames.BorderColor;
		scrollThumbPressed.BackColor = scrollThumbPressed.BorderColor;

		// The populated theme is handed back to the base provider; this method keeps no reference
		// to it.
		return theme;
	}
}

#pragma warning restore 1591
