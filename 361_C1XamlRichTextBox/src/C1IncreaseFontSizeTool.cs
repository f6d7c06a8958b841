/*
 * App-bar button with the font-increase symbol; its click work is C1IncreaseFontSizeAction.Do,
 * which raises run and list item sizes by 2.
 */
using C1.Xaml.RichTextBox.Documents;
using Windows.UI.Xaml.Controls;

namespace C1.Xaml.RichTextBox
{
    public class C1IncreaseFontSizeTool : C1ButtonTool
    {
        public C1IncreaseFontSizeTool()
            : base()
        {
            this.Icon = new SymbolIcon() { Symbol = Symbol.FontIncrease};
            this.Label = Silverlight.RichTextBox.Resources.C1_Silverlight_RichTextBox_Toolbar.Tools_IncreaseFontSize_Header;
        }

        protected override void Do(C1TextRange range)
        {
            C1IncreaseFontSizeAction.Do(range);
        }
    }
}
