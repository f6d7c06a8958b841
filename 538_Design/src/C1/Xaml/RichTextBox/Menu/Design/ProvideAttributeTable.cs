/*
 * Registers the rich text box menu's types with the designer attribute table by overriding a hook
 * from its base class. It calls three generic helpers from that base class, each taking one type.
 * Main takes the menu control itself. NoBrowsable takes the pickers, dialogs and toggle tool. Part
 * takes each individual menu tool.
 */
#pragma warning disable 1591
namespace C1.Xaml.RichTextBox.Menu.Design
{
	public class ProvideAttributeTable : ProvideAttributeTableBase
	{
		protected override void AttributeTableHook()
		{
			Main<C1RichTextBoxMenu>();

            // The font family picker, the three dialogs and the toggle tool are the types passed
            // to NoBrowsable rather than Part.
            NoBrowsable<C1FontFamilyPicker>();
            NoBrowsable<C1HyperlinkDialog>();
            NoBrowsable<C1ImageDialog>();
            NoBrowsable<C1TableDialog>();
            NoBrowsable<C1ToggleMenuTool>();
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
            // From here on, the Part calls cover table and cell tools: alignment, insertion,
            // merging, selection and deletion.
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
