/*
 * Center-align toggle: checked when the selection or selected table is centered, using
 * C1CenterAlignAction for access.
 */
using C1.Xaml.RichTextBox.Documents;
using Windows.UI.Xaml.Controls;

namespace C1.Xaml.RichTextBox
{
    public class C1CenterAlignTool : C1ApplicationBarToggleButton<C1TextAlignment?>
    {
        public C1CenterAlignTool()
            : base()
        {
            this.Icon = new SymbolIcon() { Symbol = Symbol.AlignCenter };
            this.Label = Silverlight.RichTextBox.Resources.C1_Silverlight_RichTextBox_Toolbar.Tools_CenterAlign_Header;
            // Makes Update and OnToggle treat a selected table as one target instead of one target
            // per edit range.
            this.IsAlignTool = true;
        }

        protected override void SetValue(C1TextRange range, C1TextAlignment? value)
        {
            C1CenterAlignAction.SetValue(range, value);
        }

        protected override C1TextAlignment? GetValue(C1TextRange range)
        {
            return C1CenterAlignAction.GetValue(range);
        }

        protected override C1TextAlignment? CheckedValue
        {
            get { return C1TextAlignment.Center;  }
        }
        protected override C1TextAlignment? UnCheckedValue
        {
            // Toggling off writes Left, so a centered paragraph becomes left aligned.
            get { return C1TextAlignment.Left; }
        }
    }
}
