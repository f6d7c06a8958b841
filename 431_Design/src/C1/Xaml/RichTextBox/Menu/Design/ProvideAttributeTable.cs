/*
 * Lists the rich text box menu control and its tool, dialog and picker types for design-time
 * metadata by overriding a hook of ProvideAttributeTableBase. Each type is passed as a generic
 * argument to one of three base-class methods: Main, NoBrowsable or Part. The category a type
 * falls into is set only by which call names it. No state is kept here; the hook only makes these
 * calls in sequence.
 */
using Microsoft.Windows.Design.Features;
using Microsoft.Windows.Design.Metadata;

namespace C1.Xaml.RichTextBox.Menu.Design
{
    /// <summary>
    /// Class used by Blend to affect the design-time behavior and appearance of the WPF controls.
    /// </summary>
    public class ProvideAttributeTable : ProvideAttributeTableBase
    {
        /// <summary>
        /// Giving another menu type design-time metadata means adding one more call here, and the
        /// call chosen sets its category.
        /// </summary>
        protected override void AttributeTableHook()
        {
            // C1RichTextBoxMenu is the only type passed to Main; every other type below is a
            // dialog, picker or tool.
            Main<C1RichTextBoxMenu>();
            // The font family picker, the three dialogs and C1ToggleMenuTool go to NoBrowsable,
            // while the other tool types go to Part.
            NoBrowsable<C1FontFamilyPicker>();
            NoBrowsable<C1HyperlinkDialog>();
            NoBrowsable<C1ImageDialog>();
            NoBrowsable<C1TableDialog>();
            NoBrowsable<C1ToggleMenuTool>();
            // Formatting, color, clipboard, undo, alignment and list tools are registered first.
            Part<C1BoldMenuTool>();
            Part<C1BulletsMenuTool>();
            Part<C1ApplyColorMenuTool>();
            Part<C1MenuTool>();
            Part<C1CenterAlignMenuTool>();
            Part<C1ClearFormattingMenuTool>();
            Part<C1ColorMenuTool>();
            Part<C1CopyMenuTool>();
            Part<C1CutMenuTool>();
            Part<C1DecreaseFontSizeMenuTool>();
            Part<C1FontColorMenuTool>();
            Part<C1FontFamilyMenuTool>();
            Part<C1IncreaseFontSizeMenuTool>();
            Part<C1InsertHyperlinkMenuTool>();
            Part<C1InsertImageMenuTool>();
            Part<C1ItalicMenuTool>();
            Part<C1JustifyMenuTool>();
            Part<C1LeftAlignMenuTool>();
            Part<C1ListMenuTool>();
            Part<C1NumberingMenuTool>();
            Part<C1PasteMenuTool>();
            Part<C1RedoMenuTool>();
            Part<C1RightAlignMenuTool>();
            Part<C1SelectAllMenuTool>();
            Part<C1StrikethroughMenuTool>();
            Part<C1SubscriptMenuTool>();
            Part<C1SuperscriptMenuTool>();
            Part<C1TextHighlightMenuTool>();
            Part<C1UnderlineMenuTool>();
            Part<C1UndoMenuTool>();
            // From here on the tools act on tables: rows, columns, cell merging and vertical
            // alignment within cells.
            Part<C1BottomAlignMenuTool>();
            Part<C1DeleteTableMenuTool>();
            Part<C1InsertColumnsLeftMenuTool>();
            Part<C1InsertColumnsRightMenuTool>();
            Part<C1InsertRowsAboveMenuTool>();
            Part<C1InsertRowsBelowMenuTool>();
            Part<C1InsertTableMenuTool>();
            Part<C1MergeCellsMenuTool>();
            Part<C1SelectTableMenuTool>();
            Part<C1TopAlignMenuTool>();
            Part<C1UnmergeCellMenuTool>();
            Part<C1VerticalCenterAlignMenuTool>();
        }
    }
}
