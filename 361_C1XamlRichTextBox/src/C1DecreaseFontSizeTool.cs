/*
 * App-bar button with the font-decrease symbol; its click work is C1DecreaseFontSizeAction.Do,
 * which lowers run and list item sizes by 2.
 */
using C1.Xaml.RichTextBox.Documents;
using Windows.UI.Xaml.Controls;

namespace C1.Xaml.RichTextBox
{
    public class C1DecreaseFontSizeTool : C1ButtonTool
    {
        public C1DecreaseFontSizeTool()
          : base()
        {
            this.Icon = new SymbolIcon() { Symbol = Symbol.FontDecrease};
            this.Label = Silverlight.RichTextBox.Resources.C1_Silverlight_RichTextBox_Toolbar.Tools_DecreaseFontSize_Header;
        }

        protected override void Do(C1TextRange range)
        {
            C1DecreaseFontSizeAction.Do(range);
        }
    }
}
