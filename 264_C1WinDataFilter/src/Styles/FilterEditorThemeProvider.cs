/*
 * Builds the default look of the filter editor from the shared base style templates.
 * CreateEmptyTheme reads the control, content, clickable, highlight and label templates from
 * BaseThemeProperties.Instance and sets the common line and background settings. It then fills the
 * combination-node, operation-node, editor and check-box parts of one FilterEditorTheme through
 * four static helpers and stores the result as EmptyTheme. Each helper copies template values into
 * normal, hot, pressed, selected or disabled sub-styles, and uses fixed system or plain colors
 * where no template is used.
 */
using C1.Win.C1Themes;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace C1.Win.DataFilter.Styles
{
    internal class FilterEditorThemeProvider : BaseThemeProvider
    {
        /// <summary>
        /// Only passes the control to the base provider; all theme content is produced in
        /// CreateEmptyTheme.
        /// </summary>
        public FilterEditorThemeProvider(Control control) : base(control)
        {
        }

        protected override void CreateEmptyTheme()
        {
            // The theme is filled completely before it is assigned to EmptyTheme at the end.
            var theme = new FilterEditorTheme(this);

            // These five templates feed everything below; the control template is used only for
            // the common background.
            var controlTemplate = BaseThemeProperties.Instance.Control;
            var contentTemplate = BaseThemeProperties.Instance.Content;
            var clickTemplate = BaseThemeProperties.Instance.Clickable;
            var hightLightTemplate = BaseThemeProperties.Instance.Highlight;
            var labelTemplate = BaseThemeProperties.Instance.Label;

            var commonStyle = theme.Common;
            // Lines get a black dotted style of width 1, but ShowLines is false, so they stay
            // hidden unless a theme turns them on.
            commonStyle.LinesColor = Color.Black;
            commonStyle.LinesWidth = 1;
            commonStyle.LinesStyle = DashStyle.Dot;
            commonStyle.ShowLines = false;
            // The common background takes both the control template's brush and its plain back
            // color.
            commonStyle.SetBackBrush(controlTemplate.Background);
            commonStyle.BackColor = controlTemplate.BackColor;

            // Each helper writes only the part of the theme named by its property: combination
            // node, operation node, editor and check box.
            InitCombinationStyle(theme, contentTemplate, hightLightTemplate);
            InitOperationStyle(theme, contentTemplate, hightLightTemplate);
            InitEditorStyle(theme, contentTemplate, clickTemplate);
            InitCheckBoxStyle(theme, contentTemplate, labelTemplate);

            EmptyTheme = theme;
        }

        private static void InitCheckBoxStyle(
            FilterEditorTheme theme,
            StyleTemplate contentTemplate,
            StyleTemplate labelTemplate)
        {
            // The check box frame and text come from the label template, with no border and
            // padding of 4 and 2, while the glyph states below come from the content template.
            var style = theme.CheckBox;

            style.SetBackBrush(labelTemplate.Background);
            style.BackColor = labelTemplate.BackColor;
            style.Border = 0;
            style.BorderColor = labelTemplate.BorderColor;
            style.Margins = labelTemplate.Margins;
            style.Padding = new C1.Framework.Thickness(4, 2);
            style.ForeColor = labelTemplate.ForeColor;

            // The glyph itself reuses the content template's margins and padding.
            var checkGlyphStyle = style.Glyph;
            checkGlyphStyle.Margins = contentTemplate.Margins;
            checkGlyphStyle.Padding = contentTemplate.Padding;

            // Checked, unchecked and indeterminate states receive identical values, each with hot
            // and pressed variants mapped to the content template's Hot and Pressed states, so
            // giving one state its own look means editing its own block.
            var checkedStyle = checkGlyphStyle.Checked;

            checkedStyle.SetBackBrush(contentTemplate.Background);
            checkedStyle.BackColor = contentTemplate.BackColor;
            checkedStyle.BorderColor = contentTemplate.BorderColor;
            checkedStyle.Margins = contentTemplate.Margins;
            checkedStyle.Padding = contentTemplate.Padding;
            checkedStyle.ForeColor = contentTemplate.ForeColor;

            // Hot and pressed variants set only brush and colors, not margins or padding.
            var checkedHotStyle = checkedStyle.Hot;

            checkedHotStyle.SetBackBrush(contentTemplate.Hot.Background);
            checkedHotStyle.BackColor = contentTemplate.Hot.BackColor;
            checkedHotStyle.BorderColor = contentTemplate.Hot.BorderColor;
            checkedHotStyle.ForeColor = contentTemplate.Hot.ForeColor;

            var checkedPressedStyle = checkedStyle.Pressed;

            checkedPressedStyle.SetBackBrush(contentTemplate.Pressed.Background);
            checkedPressedStyle.BackColor = contentTemplate.Pressed.BackColor;
            checkedPressedStyle.BorderColor = contentTemplate.Pressed.BorderColor;
            checkedPressedStyle.ForeColor = contentTemplate.Pressed.ForeColor;

            // Same values as the checked state above.
            var uncheckedStyle = checkGlyphStyle.Unchecked;

            uncheckedStyle.SetBackBrush(contentTemplate.Background);
            uncheckedStyle.BackColor = contentTemplate.BackColor;
            uncheckedStyle.BorderColor = contentTemplate.BorderColor;
            uncheckedStyle.Margins = contentTemplate.Margins;
            uncheckedStyle.Padding = contentTemplate.Padding;
            uncheckedStyle.ForeColor = contentTemplate.ForeColor;

            var uncheckedHotStyle = uncheckedStyle.Hot;

            uncheckedHotStyle.SetBackBrush(contentTemplate.Hot.Background);
            uncheckedHotStyle.BackColor = contentTemplate.Hot.BackColor;
            uncheckedHotStyle.BorderColor = contentTemplate.Hot.BorderColor;
            uncheckedHotStyle.ForeColor = contentTemplate.Hot.ForeColor;

            var uncheckedPressedStyle = uncheckedStyle.Pressed;

            uncheckedPressedStyle.SetBackBrush(contentTemplate.Pressed.Background);
            uncheckedPressedStyle.BackColor = contentTemplate.Pressed.BackColor;
            uncheckedPressedStyle.BorderColor = contentTemplate.Pressed.BorderColor;
            uncheckedPressedStyle.ForeColor = contentTemplate.Pressed.ForeColor;

            // Same values again, for the indeterminate state.
            var indeterminateStyle = checkGlyphStyle.Indeterminate;

            indeterminateStyle.SetBackBrush(contentTemplate.Background);
            indeterminateStyle.BackColor = contentTemplate.BackColor;
            indeterminateStyle.BorderColor = contentTemplate.BorderColor;
            indeterminateStyle.Margins = contentTemplate.Margins;
            indeterminateStyle.Padding = contentTemplate.Padding;
            indeterminateStyle.ForeColor = contentTemplate.ForeColor;

            var indeterminateHotStyle = indeterminateStyle.Hot;

            indeterminateHotStyle.SetBackBrush(contentTemplate.Hot.Background);
            indeterminateHotStyle.BackColor = contentTemplate.Hot.BackColor;
            indeterminateHotStyle.BorderColor = contentTemplate.Hot.BorderColor;
            indeterminateHotStyle.ForeColor = contentTemplate.Hot.ForeColor;

            var indeterminatePressedStyle = indeterminateStyle.Pressed;

            indeterminatePressedStyle.SetBackBrush(contentTemplate.Pressed.Background);
            indeterminatePressedStyle.BackColor = contentTemplate.Pressed.BackColor;
            indeterminatePressedStyle.BorderColor = contentTemplate.Pressed.BorderColor;
            indeterminatePressedStyle.ForeColor = contentTemplate.Pressed.ForeColor;
        }

        private static void InitOperationStyle(
            FilterEditorTheme theme,
            StyleTemplate contentTemplate,
            StyleTemplate hightLightTemplate)
        {
            // Operation rows get a Thickness(0, 1) margin, the same as combination nodes.
            var style = theme.OperationNode;
            style.Margins = new C1.Framework.Thickness(0, 1);

            // The property picker: its drop-down and items use the content template, and hovered
            // items switch to the highlight template.
            var propertyList = style.PropertyList;
            propertyList.DropDownBackColor = contentTemplate.BackColor;
            propertyList.DropDownBorderColor = contentTemplate.BorderColor;

            var propertyListItems = propertyList.Items;
            propertyListItems.SetBackBrush(contentTemplate.Background);
            propertyListItems.BackColor = contentTemplate.BackColor;
            propertyListItems.ForeColor = contentTemplate.ForeColor;

            var propertyListItemsHot = propertyListItems.Hot;

            propertyListItemsHot.SetBackBrush(hightLightTemplate.Background);
            propertyListItemsHot.BackColor = hightLightTemplate.BackColor;
            propertyListItemsHot.ForeColor = hightLightTemplate.ForeColor;

            // The picker button itself is transparent with content-colored text, which turns
            // SystemColors.Highlight when hot.
            propertyList.BackColor = Color.Transparent;
            propertyList.BorderColor = Color.Transparent;
            propertyList.ForeColor = contentTemplate.ForeColor;

            var propertyListHot = propertyList.Hot;

            propertyListHot.BackColor = Color.Transparent;
            propertyListHot.BorderColor = Color.Transparent;
            propertyListHot.ForeColor = SystemColors.Highlight;

            // The operation picker repeats the property picker's drop-down and item settings.
            var operationList = style.OperationList;

            operationList.DropDownBackColor = contentTemplate.BackColor;
            operationList.DropDownBorderColor = contentTemplate.BorderColor;

            var operationListItems = operationList.Items;
            operationListItems.SetBackBrush(contentTemplate.Background);
            operationListItems.BackColor = contentTemplate.BackColor;
            operationListItems.ForeColor = contentTemplate.ForeColor;

            var operationListItemsHot = operationListItems.Hot;
            operationListItemsHot.SetBackBrush(hightLightTemplate.Background);
            operationListItemsHot.BackColor = hightLightTemplate.BackColor;
            operationListItemsHot.ForeColor = hightLightTemplate.ForeColor;

            operationList.BackColor = Color.Transparent;

            operationList.BorderColor = Color.Transparent;
            operationList.ForeColor = contentTemplate.ForeColor;

            var operationListHot = operationList.Hot;

            operationListHot.BackColor = Color.Transparent;
            operationListHot.BorderColor = Color.Transparent;
            // Unlike the property picker, the hot text color here is the highlight template's
            // BackColor rather than SystemColors.Highlight.
            operationListHot.ForeColor = hightLightTemplate.BackColor;

            // Remove and drag glyphs are black with transparent borders and switch to
            // SystemColors.Highlight when hot or pressed.
            var removeGlyph = style.RemoveGlyph;

            removeGlyph.ForeColor = Color.Black;
            removeGlyph.BorderColor = Color.Transparent;

            var removeGlyphHot = removeGlyph.Hot;

            removeGlyphHot.ForeColor = SystemColors.Highlight;
            removeGlyphHot.BorderColor = Color.Transparent;

            var removeGlyphPressed = removeGlyph.Pressed;

            removeGlyphPressed.ForeColor = SystemColors.Highlight;
            removeGlyphPressed.BorderColor = Color.Transparent;

            var dragGlyph = style.DragGlyph;

            dragGlyph.ForeColor = Color.Black;
            dragGlyph.BorderColor = Color.Transparent;

            var dragGlyphHot = dragGlyph.Hot;

            dragGlyphHot.ForeColor = SystemColors.Highlight;
            dragGlyphHot.BorderColor = Color.Transparent;

            var dragGlyphPressed = dragGlyph.Pressed;

            dragGlyphPressed.ForeColor = SystemColors.Highlight;
            dragGlyphPressed.BorderColor = Color.Transparent;
        }

        private static void InitEditorStyle(
            FilterEditorTheme theme,
            StyleTemplate contentTemplate,
            StyleTemplate clickableTemplate)
        {
            // The value editor takes its normal look from the content template, with a border of 1
            // and padding of 2.
            var style = theme.Editor;

            style.SetBackBrush(contentTemplate.Background);
            style.BackColor = contentTemplate.BackColor;
            style.Border = 1;
            style.BorderColor = contentTemplate.BorderColor;
            style.Margins = contentTemplate.Margins;
            style.Padding = new C1.Framework.Thickness(2);
            style.ForeColor = contentTemplate.ForeColor;

            // State mapping: Hot uses the template's Hot, Selected uses Pressed, HotSelected uses
            // HotPressed and Disabled uses Disabled.
            var hotStyle = style.Hot;

            hotStyle.SetBackBrush(contentTemplate.Hot.Background);
            hotStyle.BackColor = contentTemplate.Hot.BackColor;
            hotStyle.BorderColor = contentTemplate.Hot.BorderColor;
            hotStyle.ForeColor = contentTemplate.Hot.ForeColor;

            var selectedStyle = style.Selected;

            selectedStyle.SetBackBrush(contentTemplate.Pressed.Background);
            selectedStyle.BackColor = contentTemplate.Pressed.BackColor;
            selectedStyle.BorderColor = contentTemplate.Pressed.BorderColor;
            selectedStyle.ForeColor = contentTemplate.Pressed.ForeColor;

            var hotSelectedStyle = style.HotSelected;

            hotSelectedStyle.SetBackBrush(contentTemplate.HotPressed.Background);
            hotSelectedStyle.BackColor = contentTemplate.HotPressed.BackColor;
            hotSelectedStyle.BorderColor = contentTemplate.HotPressed.BorderColor;
            hotSelectedStyle.ForeColor = contentTemplate.HotPressed.ForeColor;

            var disabledStyle = style.Disabled;

            disabledStyle.SetBackBrush(contentTemplate.Disabled.Background);
            disabledStyle.BackColor = contentTemplate.Disabled.BackColor;
            disabledStyle.BorderColor = contentTemplate.Disabled.BorderColor;
            disabledStyle.ForeColor = contentTemplate.Disabled.ForeColor;

            // The drop-down arrow takes background, border, margins and padding from the clickable
            // template but uses fixed text colors: gray 68,68,68 normally and black when hot or
            // pressed.
            var arrowStyle = style.Arrow;

            arrowStyle.SetBackBrush(clickableTemplate.Background);
            arrowStyle.BackColor = clickableTemplate.BackColor;
            arrowStyle.BorderColor = clickableTemplate.BorderColor;
            arrowStyle.Margins = clickableTemplate.Margins;
            arrowStyle.Padding = clickableTemplate.Padding;
            arrowStyle.ForeColor = System.Drawing.Color.FromArgb(68, 68, 68);

            var arrowHotStyle = arrowStyle.Hot;

            arrowHotStyle.SetBackBrush(clickableTemplate.Hot.Background);
            arrowHotStyle.BackColor = clickableTemplate.Hot.BackColor;
            arrowHotStyle.BorderColor = clickableTemplate.Hot.BorderColor;
            arrowHotStyle.ForeColor = Color.Black;

            var arrowPressed = arrowStyle.Pressed;

            arrowPressed.SetBackBrush(clickableTemplate.Pressed.Background);
            arrowPressed.BackColor = clickableTemplate.Pressed.BackColor;
            arrowPressed.BorderColor = clickableTemplate.Pressed.BorderColor;
            arrowPressed.ForeColor = Color.Black;
        }

        private static void InitCombinationStyle(
            FilterEditorTheme theme,
            StyleTemplate contentTemplate,
            StyleTemplate hightLightTemplate)
        {
            // Combination nodes get SystemColors.GradientInactiveCaption as back color; operation
            // nodes get no back color here.
            var style = theme.CombinationNode;
            style.Margins = new C1.Framework.Thickness(0, 1);
            style.BackColor = SystemColors.GradientInactiveCaption;

            // The combination picker follows the property picker's pattern: content template for
            // drop-down and items, highlight template for hovered items, a transparent button, and
            // SystemColors.Highlight text when hot.
            var combinationList = style.CombinationList;
            combinationList.DropDownBackColor = contentTemplate.BackColor;
            combinationList.DropDownBorderColor = contentTemplate.BorderColor;

            var combinationListItems = combinationList.Items;
            combinationListItems.SetBackBrush(contentTemplate.Background);
            combinationListItems.BackColor = contentTemplate.BackColor;
            combinationListItems.ForeColor = contentTemplate.ForeColor;

            var combinationListItemsHot = combinationListItems.Hot;

            combinationListItemsHot.SetBackBrush(hightLightTemplate.Background);
            combinationListItemsHot.BackColor = hightLightTemplate.BackColor;
            combinationListItemsHot.ForeColor = hightLightTemplate.ForeColor;

            combinationList.BackColor = Color.Transparent;
            combinationList.BorderColor = Color.Transparent;
            combinationList.ForeColor = contentTemplate.ForeColor;

            var combinationListHot = combinationList.Hot;

            combinationListHot.BackColor = Color.Transparent;
            combinationListHot.BorderColor = Color.Transparent;
            combinationListHot.ForeColor = SystemColors.Highlight;

            // The new-expression picker differs only in its normal text color, which is plain
            // black rather than the content template's fore color.
            var newExpressionList = style.NewExpressionList;

            newExpressionList.DropDownBackColor = contentTemplate.BackColor;
            newExpressionList.DropDownBorderColor = contentTemplate.BorderColor;

            var newExpressionListItems = newExpressionList.Items;

            // Its items use the same content and highlight colors as the other pickers.
            newExpressionListItems.SetBackBrush(contentTemplate.Background);
            newExpressionListItems.BackColor = contentTemplate.BackColor;
            newExpressionListItems.ForeColor = contentTemplate.ForeColor;

            var newExpressionListItemsHot = newExpressionListItems.Hot;

            newExpressionListItemsHot.SetBackBrush(hightLightTemplate.Background);
            newExpressionListItemsHot.BackColor = hightLightTemplate.BackColor;
            newExpressionListItemsHot.ForeColor = hightLightTemplate.ForeColor;

            newExpressionList.BackColor = Color.Transparent;
            newExpressionList.BorderColor = Color.Transparent;
            newExpressionList.ForeColor = Color.Black;

            var newExpressionListHot = newExpressionList.Hot;

            newExpressionListHot.BackColor = Color.Transparent;
            newExpressionListHot.BorderColor = Color.Transparent;
            newExpressionListHot.ForeColor = SystemColors.Highlight;

            // Remove and drag glyphs match those set for operation nodes.
            var removeGlyph = style.RemoveGlyph;
            removeGlyph.ForeColor = Color.Black;
            removeGlyph.BorderColor = Color.Transparent;

            var removeGlyphHot = removeGlyph.Hot;

            removeGlyphHot.ForeColor = SystemColors.Highlight;
            removeGlyphHot.BorderColor = Color.Transparent;

            var removeGlyphPressed = removeGlyph.Pressed;

            removeGlyphPressed.ForeColor = SystemColors.Highlight;
            removeGlyphPressed.BorderColor = Color.Transparent;

            var dragGlyph = style.DragGlyph;

            dragGlyph.ForeColor = Color.Black;
            dragGlyph.BorderColor = Color.Transparent;

            var dragGlyphHot = dragGlyph.Hot;

            dragGlyphHot.ForeColor = SystemColors.Highlight;
            dragGlyphHot.BorderColor = Color.Transparent;

            var dragGlyphPressed = dragGlyph.Pressed;

            dragGlyphPressed.ForeColor = SystemColors.Highlight;
            dragGlyphPressed.BorderColor = Color.Transparent;
        }
    }
}
