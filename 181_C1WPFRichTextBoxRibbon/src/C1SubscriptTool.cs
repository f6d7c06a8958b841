/*
 * A ribbon toggle that switches selected text between subscript and baseline by reading and
 * writing each range's InlineAlignment. The generic toggle base drives it through GetValue and
 * SetValue and the CheckedValue and UnCheckedValue pair.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using C1.WPF.RichTextBox.Documents;

namespace C1.WPF.RichTextBox.Ribbon
{
    public class C1SubscriptTool : RichTextBoxToggleButtonTool<C1VerticalAlignment?>
    {
        public C1SubscriptTool()
        {
            this.DefaultStyleKey = typeof(C1SubscriptTool);
            // Label and Description get the same localized string, and the constructor fills both
            // at creation.
            this.UpdateLabel();
        }

        public override void UpdateLabel()
        {
			Label = C1.WPF.RichTextBox.Ribbon.Resources.Resources.Font_Subscript;
			Description = C1.WPF.RichTextBox.Ribbon.Resources.Resources.Font_Subscript;
        }

        protected override void SetValue(C1TextRange range, C1VerticalAlignment? value)
        {
            range.InlineAlignment = value;
        }

        protected override C1VerticalAlignment? GetValue(C1TextRange range)
        {
            return range.InlineAlignment;
        }

        protected override C1VerticalAlignment? CheckedValue
        {
            get { return C1VerticalAlignment.Sub; }
        }

        protected override C1VerticalAlignment? UnCheckedValue
        {
            // Unchecking writes Baseline explicitly rather than null.
            get { return C1VerticalAlignment.Baseline; }
        }
    }
}
