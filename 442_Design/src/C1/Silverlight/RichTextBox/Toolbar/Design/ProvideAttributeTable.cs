/*
 * Lists the rich text box toolbar's types for the designer by overriding a hook of
 * ProvideAttributeTableBase and calling that base class's helpers once per type.
 * C1RichTextBoxToolbar goes through Main, most tool and menu item classes through Part, the two
 * open generic tool types through PartGeneric, and three picker and dialog classes through
 * NoBrowsable.
 */
using Microsoft.Windows.Design.Features;
using Microsoft.Windows.Design.Metadata;
using Microsoft.Windows.Design.PropertyEditing;
using C1.Silverlight;
using C1.Silverlight.RichTextBox;
using System.Windows;

namespace C1.Silverlight.RichTextBox.Toolbar.Design
{
    /// <summary>
    /// Define Design time interaction metadata relationships
    /// between core toolbar tools.
    /// </summary>
    public class ProvideAttributeTable : ProvideAttributeTableBase
    {
        /// <summary>
        /// Registers the toolbar as the main control and its tools,
        /// menu items and dialogs as parts.
        /// </summary>
        protected override void AttributeTableHook()
        {
            this.Main<C1RichTextBoxToolbar>();
            this.Part<C1ButtonTool>();
            this.Part<C1ChangeCaseTool>();
            this.Part<C1ColorTool>();
            // C1ComboTool<> is an open generic type with no type argument, so it can't be a
            // generic argument of Part and is passed as a Type object to PartGeneric instead.
            this.PartGeneric(typeof(C1ComboTool<>));
            // C1FindAndReplace goes to NoBrowsable while its tool, C1FindAndReplaceTool, goes to
            // Part on the next line; C1ThicknessPicker and C1ThicknessTool are paired the same
            // way.
            this.NoBrowsable<C1FindAndReplace>();
            this.Part<C1FindAndReplaceTool>();
            this.NoBrowsable<C1HyperlinkDialog>();
            this.Part<C1InsertSymbolTool>();
            this.NoBrowsable<C1ThicknessPicker>();
            this.Part<C1ThicknessTool>();
            // Passed as a Type for the same reason as C1ComboTool<>, since the open generic can't
            // be a type argument.
            this.PartGeneric(typeof(C1ToggleButtonTool<>));
            this.Part<C1ZoomComboTool>();
            this.Part<C1ZoomSliderTool>();
            this.Part<C1InsertTableGridPanel>();
            this.Part<C1InsertTableGrid>();
            this.Part<C1LengthTool>();
            this.Part<C1ColorPickerMenuItem>();
            this.Part<C1InsertTableTool>();
            this.Part<C1BorderTool>();
            this.Part<C1ThicknessMenuItem>();
            this.Part<C1SelectTableTool>();
            this.Part<C1DeleteTableTool>();
            this.Part<C1BoldTool>();
            this.Part<C1BottomAlignTool>();
            this.Part<C1BulletsTool>();
            this.Part<C1CenterAlignTool>();
            this.Part<C1DraftViewTool>();
            this.Part<C1FontFamilyTool>();
            this.Part<C1FontSizeTool>();
            this.Part<C1FormatPainterTool>();
            // Unlike C1HyperlinkDialog, which goes to NoBrowsable, this dialog goes to Part.
            this.Part<C1ImageDialog>();
            this.Part<C1ItalicTool>();
            this.Part<C1JustifyTool>();
            this.Part<C1LeftAlignTool>();
            this.Part<C1ListTool>();
            this.Part<C1NumberingTool>();
            this.Part<C1PrintViewTool>();
            this.Part<C1RightAlignTool>();
            this.Part<C1ShowGridlinesTool>();
            this.Part<C1SubscriptTool>();
            this.Part<C1SuperscriptTool>();
            this.Part<C1TextWrappingTool>();
            this.Part<C1TopAlignTool>();
            this.Part<C1UnderlineTool>();
            this.Part<C1VerticalCenterAlignTool>();
            this.Part<C1DraftViewLargeTool>();
            this.Part<C1PrintViewLargeTool>();
            this.Part<C1OnePageTool>();
            this.Part<C1TwoPagesTool>();
            this.Part<C1FitWidthTool>();
            this.Part<C1ZoomInTool>();
            this.Part<C1ZoomOutTool>();
            this.Part<C1Zoom100PercentTool>();
            // No type is registered twice in this list.
            this.Part<C1StrikethroughTool>();
        }
    }
}
