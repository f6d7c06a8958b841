/*
 * Left-align toggle: checked when the selection or selected table is left aligned, using
 * C1LeftAlignAction for access.
 */
using C1.Xaml.RichTextBox.Documents;
using Windows.UI.Xaml.Controls;

namespace C1.Xaml.RichTextBox
{
    public class C1LeftAlignTool : C1ApplicationBarToggleButton<C1TextAlignment?>
    {
        public C1LeftAlignTool()
          : base()
        {
            this.Icon = new SymbolIcon() { Symbol = Symbol.AlignLeft };
            this.Label = Silverlight.RichTextBox.Resources.C1_Silverlight_RichTextBox_Toolbar.Tools_LeftAlign_Header;
            // Makes Update and OnToggle treat a selected table as one target instead of one target
            // per edit range.
            this.IsAlignTool = true;
        }

        protected override void SetValue(C1TextRange range, C1TextAlignment? value)
        {
            C1LeftAlignAction.SetValue(range, value);
        }

        protected override C1TextAlignment? GetValue(C1TextRange range)
        {
            return C1LeftAlignAction.GetValue(range);
        }

        protected override C1TextAlignment? CheckedValue
        {
            get { return C1TextAlignment.Left; }
        }

        protected override C1TextAlignment? UnCheckedValue
        {
            // Toggling off writes Center, so a left-aligned paragraph becomes centered.
            get { return C1TextAlignment.Center; }
        }
    }
}
