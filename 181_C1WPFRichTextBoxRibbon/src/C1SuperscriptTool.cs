/*
 * A ribbon toggle that switches selected text between superscript and baseline through each
 * range's InlineAlignment. It mirrors the subscript tool except for the checked value.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using C1.WPF.RichTextBox.Documents;

namespace C1.WPF.RichTextBox.Ribbon
{
    public class C1SuperscriptTool : RichTextBoxToggleButtonTool<C1VerticalAlignment?>
    {
        public C1SuperscriptTool()
        {
            this.DefaultStyleKey = typeof(C1SuperscriptTool);
            // Fills Label and Description from the localized resources as soon as the style key is
            // set.
            this.UpdateLabel();
        }

        public override void UpdateLabel()
        {
			Label = C1.WPF.RichTextBox.Ribbon.Resources.Resources.Font_Superscript;
			Description = C1.WPF.RichTextBox.Ribbon.Resources.Resources.Font_Superscript;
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
            // Sub and Super share the InlineAlignment property, so applying this value replaces
            // any subscript on the range.
            get { return C1VerticalAlignment.Super; }
        }

        protected override C1VerticalAlignment? UnCheckedValue
        {
            get { return C1VerticalAlignment.Baseline; }
        }
    }
}
