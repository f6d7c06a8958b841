/*
 * Builds the starting look of the filter editor control from the Default theme definitions. It
 * covers the shared background and tree lines, combination and operation nodes, value editors and
 * check boxes. CreateEmptyTheme reads five style definitions (Normal, Selected, Pressed, White and
 * Hot), fills the common style itself, and passes two definitions to each of four static helpers.
 * Each helper then fills one part of the new FilterEditorTheme. The helpers' parameter names do
 * not always match the definitions passed in, so each helper notes what its parameters actually
 * hold.
 */
using C1.Win.C1Themes;
using C1.Win.DataFilter;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.DataFilter.Styles;

internal class FilterEditorThemeProvider : BaseThemeProvider
{
  /// <summary>
  /// The owner control is only passed on to the base provider.
  /// </summary>
  public FilterEditorThemeProvider(Control owner) : base(owner) { }

  #region Empty Theme template
  /// <summary>
  /// Creates initial theme values.
  /// </summary>
  protected override BaseStyle CreateEmptyTheme()
  {
    // create new empty theme
    FilterEditorTheme theme = new FilterEditorTheme(this);

    // create color schemes
    StyleDefinition sColors = ThemeDefinitions.Default.Normal;
    // Selected supplies most node and glyph colors; its Hot, Pressed, HotSelected and Disabled
    // sub-definitions are read by the helpers for state styles.
    StyleDefinition sSelectedColors = ThemeDefinitions.Default.Selected;
    // Pressed is passed only to InitEditor, where it colors the drop-down arrow.
    StyleDefinition sPressedColors = ThemeDefinitions.Default.Pressed;
    // White is passed to the combination and operation node helpers, where it colors hovered
    // drop-down items.
    StyleDefinition sWhiteColors = ThemeDefinitions.Default.White;
    // Hot is passed only to InitCheckBox, where it colors the box itself.
    StyleDefinition sHotColors = ThemeDefinitions.Default.Hot;

    #region Common Colors
    FilterEditorCommonStyle commonStyle = theme.Common;
    // Dotted black tree lines of width 1 are configured, even though ShowLines is set to false
    // just after.
    commonStyle.LinesColor = Color.Black;
    commonStyle.LinesWidth = 1;
    commonStyle.LinesStyle = System.Drawing.Drawing2D.DashStyle.Dot;
    commonStyle.ShowLines = false;
    // The Normal definition is used only here, for the control's overall background brush and
    // color.
    commonStyle.CopyBackBrushProvider(sColors.BackBrush);
    commonStyle.BackColor = sColors.Background;
    #endregion

    #region CustomFilterEditor control
    // Combination node
    InitCombinationNode(theme, sSelectedColors, sWhiteColors);

    // Operation node
    InitOperationNode(theme, sSelectedColors, sWhiteColors);

    // Editor
    InitEditor(theme, sSelectedColors, sPressedColors);

    // CheckBox
    InitCheckBox(theme, sSelectedColors, sHotColors);
    #endregion

    // assign theme
    return theme;
  }

  /// <summary>
  /// Called with the Selected and Hot definitions, so inside this method sWhiteColors holds the Hot
  /// definition and colors the box itself, while sSelectedColors colors every glyph state.
  /// </summary>
  private static void InitCheckBox(FilterEditorTheme theme, StyleDefinition sSelectedColors, StyleDefinition sWhiteColors)
  {
    FilterEditorCheckBoxStyle checkBoxStyle = theme.CheckBox;
    checkBoxStyle.CopyBackBrushProvider(sWhiteColors.BackBrush);
    checkBoxStyle.BackColor = sWhiteColors.Background;
    // The border thickness is zero even though a border color is assigned on the next line.
    checkBoxStyle.Border = new C1.Framework.Thickness(0);
    checkBoxStyle.BorderColor = sWhiteColors.Border;
    // The margins reuse the definition's Radius value through a single-value Thickness; the glyph
    // padding below reuses BorderWidth the same way.
    checkBoxStyle.Margins = new C1.Framework.Thickness(sWhiteColors.Radius);
    checkBoxStyle.Padding = new C1.Framework.Thickness(4, 2);
    checkBoxStyle.ForeColor = sWhiteColors.Foreground;

    FilterEditorCheckBoxGlyphStyle glyphStyle = checkBoxStyle.Glyph;
    glyphStyle.Margins = new C1.Framework.Thickness(sSelectedColors.Radius);
    glyphStyle.Padding = new C1.Framework.Thickness(sSelectedColors.BorderWidth);

    // Checked, Unchecked and Indeterminate glyphs receive identical values from Selected, so this
    // theme does not tell the three states apart by color.
    FilterEditorCheckedGlyphStyle checkedGlyphStyle = glyphStyle.Checked;
    checkedGlyphStyle.CopyBackBrushProvider(sSelectedColors.BackBrush);
    checkedGlyphStyle.BackColor = sSelectedColors.Background;
    checkedGlyphStyle.BorderColor = sSelectedColors.Border;
    checkedGlyphStyle.Margins = new C1.Framework.Thickness(sSelectedColors.Radius);
    checkedGlyphStyle.Padding = new C1.Framework.Thickness(sSelectedColors.BorderWidth);
    checkedGlyphStyle.ForeColor = sSelectedColors.Foreground;

    // The hover and press sub-states take Selected.Hot and Selected.Pressed; the hotStyle and
    // pressedStyle locals are reused for each glyph state.
    BaseSubItemStyle hotStyle = checkedGlyphStyle.Hot;
    hotStyle.CopyBackBrushProvider(sSelectedColors.Hot.BackBrush);
    hotStyle.BackColor = sSelectedColors.Hot.Background;
    hotStyle.BorderColor = sSelectedColors.Hot.Border;
    hotStyle.ForeColor = sSelectedColors.Hot.Foreground;

    BaseSubItemStyle pressedStyle = checkedGlyphStyle.Pressed;
    pressedStyle.CopyBackBrushProvider(sSelectedColors.Pressed.BackBrush);
    pressedStyle.BackColor = sSelectedColors.Pressed.Background;
    pressedStyle.BorderColor = sSelectedColors.Pressed.Border;
    pressedStyle.ForeColor = sSelectedColors.Pressed.Foreground;

    // Same values as the checked glyph, including its hover and press sub-states.
    FilterEditorUncheckedGlyphStyle uncheckedGlyphStyle = glyphStyle.Unchecked;
    uncheckedGlyphStyle.CopyBackBrushProvider(sSelectedColors.BackBrush);
    uncheckedGlyphStyle.BackColor = sSelectedColors.Background;
    uncheckedGlyphStyle.BorderColor = sSelectedColors.Border;
    uncheckedGlyphStyle.Margins = new C1.Framework.Thickness(sSelectedColors.Radius);
    uncheckedGlyphStyle.Padding = new C1.Framework.Thickness(sSelectedColors.BorderWidth);
    uncheckedGlyphStyle.ForeColor = sSelectedColors.Foreground;

    hotStyle = uncheckedGlyphStyle.Hot;
    hotStyle.CopyBackBrushProvider(sSelectedColors.Hot.BackBrush);
    hotStyle.BackColor = sSelectedColors.Hot.Background;
    hotStyle.BorderColor = sSelectedColors.Hot.Border;
    hotStyle.ForeColor = sSelectedColors.Hot.Foreground;

    pressedStyle = uncheckedGlyphStyle.Pressed;
    pressedStyle.CopyBackBrushProvider(sSelectedColors.Pressed.BackBrush);
    pressedStyle.BackColor = sSelectedColors.Pressed.Background;
    pressedStyle.BorderColor = sSelectedColors.Pressed.Border;
    pressedStyle.ForeColor = sSelectedColors.Pressed.Foreground;

    // Same values again for the indeterminate glyph.
    FilterEditorIndeterminateGlyphStyle indeterminateGlyphStyle = glyphStyle.Indeterminate;
    indeterminateGlyphStyle.CopyBackBrushProvider(sSelectedColors.BackBrush);
    indeterminateGlyphStyle.BackColor = sSelectedColors.Background;
    indeterminateGlyphStyle.BorderColor = sSelectedColors.Border;
    indeterminateGlyphStyle.Margins = new C1.Framework.Thickness(sSelectedColors.Radius);
    indeterminateGlyphStyle.Padding = new C1.Framework.Thickness(sSelectedColors.BorderWidth);
    indeterminateGlyphStyle.ForeColor = sSelectedColors.Foreground;

    hotStyle = indeterminateGlyphStyle.Hot;
    hotStyle.CopyBackBrushProvider(sSelectedColors.Hot.BackBrush);
    hotStyle.BackColor = sSelectedColors.Hot.Background;
    hotStyle.BorderColor = sSelectedColors.Hot.Border;
    hotStyle.ForeColor = sSelectedColors.Hot.Foreground;

    pressedStyle = indeterminateGlyphStyle.Pressed;
    pressedStyle.CopyBackBrushProvider(sSelectedColors.Pressed.BackBrush);
    pressedStyle.BackColor = sSelectedColors.Pressed.Background;
    pressedStyle.BorderColor = sSelectedColors.Pressed.Border;
    pressedStyle.ForeColor = sSelectedColors.Pressed.Foreground;
  }

  /// <summary>
  /// Called with the Selected and Pressed definitions, so sColors here is the Selected definition,
  /// not the Normal one that the common style uses.
  /// </summary>
  private static void InitEditor(FilterEditorTheme theme, StyleDefinition sColors, StyleDefinition sPressedColors)
  {
    FilterEditorEditorStyle editor = theme.Editor;
    editor.CopyBackBrushProvider(sColors.BackBrush);
    editor.BackColor = sColors.Background;
    // The editor gets a border thickness of 1 and padding of 2, while its margins come from the
    // definition's Radius.
    editor.Border = new C1.Framework.Thickness(1);
    editor.BorderColor = sColors.Border;
    editor.Margins = new C1.Framework.Thickness(sColors.Radius);
    editor.Padding = new C1.Framework.Thickness(2);
    editor.ForeColor = sColors.Foreground;

    FilterEditorEditorHotStyle hotStyle = editor.Hot;
    hotStyle.CopyBackBrushProvider(sColors.Hot.BackBrush);
    hotStyle.BackColor = sColors.Hot.Background;
    hotStyle.BorderColor = sColors.Hot.Border;
    hotStyle.ForeColor = sColors.Hot.Foreground;

    // The selected state takes Selected.Pressed, while hovering over a selected editor uses
    // Selected.HotSelected.
    FilterEditorEditorSelectedStyle selectedStyle = editor.Selected;
    selectedStyle.CopyBackBrushProvider(sColors.Pressed.BackBrush);
    selectedStyle.BackColor = sColors.Pressed.Background;
    selectedStyle.BorderColor = sColors.Pressed.Border;
    selectedStyle.ForeColor = sColors.Pressed.Foreground;

    FilterEditorEditorHotSelectedStyle hotSelectedStyle = editor.HotSelected;
    hotSelectedStyle.CopyBackBrushProvider(sColors.HotSelected.BackBrush);
    hotSelectedStyle.BackColor = sColors.HotSelected.Background;
    hotSelectedStyle.BorderColor = sColors.HotSelected.Border;
    hotSelectedStyle.ForeColor = sColors.HotSelected.Foreground;

    // The disabled state takes Selected.Disabled.
    FilterEditorEditorDisabledStyle disabledStyle = editor.Disabled;
    disabledStyle.CopyBackBrushProvider(sColors.Disabled.BackBrush);
    disabledStyle.BackColor = sColors.Disabled.Background;
    disabledStyle.BorderColor = sColors.Disabled.Border;
    disabledStyle.ForeColor = sColors.Disabled.Foreground;


    // The drop-down arrow is the only part colored from the Pressed definition; its own Hot and
    // Pressed sub-definitions cover hover and press.
    FilterEditorArrowStyle arrowStyle = editor.Arrow;
    arrowStyle.CopyBackBrushProvider(sPressedColors.BackBrush);
    arrowStyle.BackColor = sPressedColors.Background;
    arrowStyle.BorderColor = sPressedColors.Border;
    arrowStyle.Margins = new C1.Framework.Thickness(sPressedColors.Radius);
    arrowStyle.Padding = new C1.Framework.Thickness(sPressedColors.BorderWidth);
    // The arrow text uses a fixed grey from Color.FromArgb instead of a definition color, and it
    // turns black on hover and press below.
    arrowStyle.ForeColor = Color.FromArgb(68, 68, 68);

    BaseSubItemStyle subItemStyle = arrowStyle.Hot;
    subItemStyle.CopyBackBrushProvider(sPressedColors.Hot.BackBrush);
    subItemStyle.BackColor = sPressedColors.Hot.Background;
    subItemStyle.BorderColor = sPressedColors.Hot.Border;
    subItemStyle.ForeColor = Color.Black;

    subItemStyle = arrowStyle.Pressed;
    subItemStyle.CopyBackBrushProvider(sPressedColors.Pressed.BackBrush);
    subItemStyle.BackColor = sPressedColors.Pressed.Background;
    subItemStyle.BorderColor = sPressedColors.Pressed.Border;
    subItemStyle.ForeColor = Color.Black;
  }

  /// <summary>
  /// Called with the Selected and White definitions, so sHotColors here holds the White definition,
  /// which colors hovered drop-down items.
  /// </summary>
  private static void InitOperationNode(FilterEditorTheme theme, StyleDefinition sSelectedColors, StyleDefinition sHotColors)
  {
    FilterEditorOperationNodeStyle operationNode = theme.OperationNode;
    // Uses the same two-value margin as combination nodes.
    operationNode.Margins = new C1.Framework.Thickness(0, 1);

    #region connected with theme
    // In the property list, the open drop-down and its items use Selected, while the closed list
    // is transparent with text that turns to the system highlight color on hover.
    operationNode.PropertyList.DropDownBackColor = sSelectedColors.Background;
    operationNode.PropertyList.DropDownBorderColor = sSelectedColors.Border;

    operationNode.PropertyList.Items.CopyBackBrushProvider(sSelectedColors.BackBrush);
    operationNode.PropertyList.Items.BackColor = sSelectedColors.Background;
    operationNode.PropertyList.Items.ForeColor = sSelectedColors.Foreground;
    // Only property list items have their margins and padding set, to zero; operation list items
    // get neither here.
    operationNode.PropertyList.Items.Margins = new C1.Framework.Thickness(0);
    operationNode.PropertyList.Items.Padding = new C1.Framework.Thickness(0);

    operationNode.PropertyList.Items.Hot.CopyBackBrushProvider(sHotColors.BackBrush);
    operationNode.PropertyList.Items.Hot.BackColor = sHotColors.Background;
    operationNode.PropertyList.Items.Hot.ForeColor = sHotColors.Foreground;

    operationNode.PropertyList.BackColor = Color.Transparent;
    operationNode.PropertyList.BorderColor = Color.Transparent;

    operationNode.PropertyList.ForeColor = sSelectedColors.Foreground;
    operationNode.PropertyList.Hot.BackColor = Color.Transparent;
    operationNode.PropertyList.Hot.BorderColor = Color.Transparent;
    operationNode.PropertyList.Hot.ForeColor = SystemColors.Highlight;


    // The operation list repeats the property list's colors.
    operationNode.OperationList.DropDownBackColor = sSelectedColors.Background;
    operationNode.OperationList.DropDownBorderColor = sSelectedColors.Border;

    operationNode.OperationList.Items.CopyBackBrushProvider(sSelectedColors.BackBrush);
    operationNode.OperationList.Items.BackColor = sSelectedColors.Background;
    operationNode.OperationList.Items.ForeColor = sSelectedColors.Foreground;

    operationNode.OperationList.Items.Hot.CopyBackBrushProvider(sHotColors.BackBrush);
    operationNode.OperationList.Items.Hot.BackColor = sHotColors.Background;
    operationNode.OperationList.Items.Hot.ForeColor = sHotColors.Foreground;

    operationNode.OperationList.BackColor = Color.Transparent;
    operationNode.OperationList.BorderColor = Color.Transparent;

    operationNode.OperationList.ForeColor = sSelectedColors.Foreground;
    operationNode.OperationList.Hot.BackColor = Color.Transparent;
    operationNode.OperationList.Hot.BorderColor = Color.Transparent;
    // The hovered operation list text uses the system highlight color, like the property list.
    operationNode.OperationList.Hot.ForeColor = SystemColors.Highlight;
    #endregion


    // The remove and drag glyphs are black with transparent borders and switch to the system
    // highlight color when hovered or pressed; combination nodes use the same values.
    operationNode.RemoveGlyph.ForeColor = Color.Black;
    operationNode.RemoveGlyph.BorderColor = Color.Transparent;

    operationNode.RemoveGlyph.Hot.ForeColor = SystemColors.Highlight;
    operationNode.RemoveGlyph.Hot.BorderColor = Color.Transparent;

    operationNode.RemoveGlyph.Pressed.ForeColor = SystemColors.Highlight;
    operationNode.RemoveGlyph.Pressed.BorderColor = Color.Transparent;

    operationNode.DragGlyph.ForeColor = Color.Black;
    operationNode.DragGlyph.BorderColor = Color.Transparent;

    operationNode.DragGlyph.Hot.ForeColor = SystemColors.Highlight;
    operationNode.DragGlyph.Hot.BorderColor = Color.Transparent;

    operationNode.DragGlyph.Pressed.ForeColor = SystemColors.Highlight;
    operationNode.DragGlyph.Pressed.BorderColor = Color.Transparent;
  }

  /// <summary>
  /// Called with the Selected and White definitions, so sColors here is the White definition, which
  /// colors hovered drop-down items.
  /// </summary>
  private static void InitCombinationNode(FilterEditorTheme theme, StyleDefinition sSelectedColors, StyleDefinition sColors)
  {
    FilterEditorCombinationNodeStyle combinationNode = theme.CombinationNode;
    combinationNode.Margins = new C1.Framework.Thickness(0, 1);
    // Only combination nodes get a background color, the system GradientInactiveCaption; operation
    // nodes set none.
    combinationNode.BackColor = SystemColors.GradientInactiveCaption;

    #region connected with theme
    // The combination list follows the operation node lists: Selected for the drop-down and items,
    // and a transparent closed list with highlighted text on hover.
    combinationNode.CombinationList.DropDownBackColor = sSelectedColors.Background;
    combinationNode.CombinationList.DropDownBorderColor = sSelectedColors.Border;

    combinationNode.CombinationList.Items.CopyBackBrushProvider(sSelectedColors.BackBrush);
    combinationNode.CombinationList.Items.BackColor = sSelectedColors.Background;
    combinationNode.CombinationList.Items.ForeColor = sSelectedColors.Foreground;

    combinationNode.CombinationList.Items.Hot.CopyBackBrushProvider(sColors.BackBrush);
    combinationNode.CombinationList.Items.Hot.BackColor = sColors.Background;
    combinationNode.CombinationList.Items.Hot.ForeColor = sColors.Foreground;

    combinationNode.CombinationList.BackColor = Color.Transparent;
    combinationNode.CombinationList.BorderColor = Color.Transparent;

    combinationNode.CombinationList.ForeColor = sSelectedColors.Foreground;
    combinationNode.CombinationList.Hot.BackColor = Color.Transparent;
    combinationNode.CombinationList.Hot.BorderColor = Color.Transparent;
    combinationNode.CombinationList.Hot.ForeColor = SystemColors.Highlight;


    // The new-expression list uses the same drop-down and item colors as the combination list.
    combinationNode.NewExpressionList.DropDownBackColor = sSelectedColors.Background;
    combinationNode.NewExpressionList.DropDownBorderColor = sSelectedColors.Border;

    combinationNode.NewExpressionList.Items.CopyBackBrushProvider(sSelectedColors.BackBrush);
    combinationNode.NewExpressionList.Items.BackColor = sSelectedColors.Background;
    combinationNode.NewExpressionList.Items.ForeColor = sSelectedColors.Foreground;

    combinationNode.NewExpressionList.Items.Hot.CopyBackBrushProvider(sColors.BackBrush);
    combinationNode.NewExpressionList.Items.Hot.BackColor = sColors.Background;
    combinationNode.NewExpressionList.Items.Hot.ForeColor = sColors.Foreground;

    combinationNode.NewExpressionList.BackColor = Color.Transparent;
    combinationNode.NewExpressionList.BorderColor = Color.Transparent;
    // Unlike the combination list, its closed text is fixed black instead of Selected.Foreground,
    // and it gets a margin of 6 in only the first slot of a four-value Thickness.
    combinationNode.NewExpressionList.ForeColor = Color.Black;
    combinationNode.NewExpressionList.Margins = new C1.Framework.Thickness(6, 0, 0, 0);

    combinationNode.NewExpressionList.Hot.BackColor = Color.Transparent;
    combinationNode.NewExpressionList.Hot.BorderColor = Color.Transparent;
    combinationNode.NewExpressionList.Hot.ForeColor = SystemColors.Highlight;
    #endregion


    // Remove and drag glyphs repeat the operation node values: black, with the system highlight
    // color on hover and press.
    combinationNode.RemoveGlyph.ForeColor = Color.Black;
    combinationNode.RemoveGlyph.BorderColor = Color.Transparent;

    combinationNode.RemoveGlyph.Hot.ForeColor = SystemColors.Highlight;
    combinationNode.RemoveGlyph.Hot.BorderColor = Color.Transparent;

    combinationNode.RemoveGlyph.Pressed.ForeColor = SystemColors.Highlight;
    combinationNode.RemoveGlyph.Pressed.BorderColor = Color.Transparent;

    combinationNode.DragGlyph.ForeColor = Color.Black;
    combinationNode.DragGlyph.BorderColor = Color.Transparent;

    combinationNode.DragGlyph.Hot.ForeColor = SystemColors.Highlight;
    combinationNode.DragGlyph.Hot.BorderColor = Color.Transparent;

    combinationNode.DragGlyph.Pressed.ForeColor = SystemColors.Highlight;
    combinationNode.DragGlyph.Pressed.BorderColor = Color.Transparent;
  }
  #endregion
}
