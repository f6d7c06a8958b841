/*
 * Toggle that sets the vertical alignment of the selected table cells to Top when checked and to
 * Baseline when unchecked, reading the current state from the range's VerticalAlignment.
 */
using C1.WPF.RichTextBox.Documents;
using System.Linq;
using System.Windows;

namespace C1.WPF.RichTextBox.Ribbon
{
    /// <summary>
    /// The alignment tool for RichTextBoxRibbon.
    /// </summary>
    public class C1TopAlignTool : RichTextBoxToggleButtonTool<C1VerticalAlignment?>
    {
        public C1TopAlignTool() : base()
        {
            DefaultStyleKey = typeof(C1TopAlignTool);
            UpdateLabel();
        }

        /// <inheritdoc />
        public override void UpdateLabel()
        {
            Label = Ribbon.Resources.Resources.Tools_TopAlign;
            Description = Ribbon.Resources.Resources.Tools_TopAlign;
        }

        public override void Update()
        {
            base.Update();

            // This replaces whatever base.Update set: the button is enabled only if some edit
            // range contains cells and the editor is enabled and writable.
            IsEnabled = RichTextBox != null && RichTextBox.EditRanges.Any(r => r.Cells.Any()) && RichTextBox.IsEnabled && !RichTextBox.IsReadOnly;
        }

        protected override void SetValue(C1TextRange range, C1VerticalAlignment? value)
        {
            range.VerticalAlignment = value;
        }
        protected override C1VerticalAlignment? GetValue(C1TextRange range)
        {
            return range.VerticalAlignment;
        }

        protected override C1VerticalAlignment? CheckedValue => C1VerticalAlignment.Top;
        /// <summary>
        /// Unchecking writes Baseline rather than clearing the value to null.
        /// </summary>
        protected override C1VerticalAlignment? UnCheckedValue => C1VerticalAlignment.Baseline;
    }
}
