/*
 * A ribbon toggle button that sets the vertical alignment of the selected table cells to Bottom
 * when checked and to Top when unchecked. On click, the base class passes CheckedValue or
 * UnCheckedValue, chosen by the new IsChecked, to ToggleButtonAction together with SetValue. On
 * Update, the base class first derives IsChecked through GetValue, and this class then recomputes
 * IsEnabled.
 */
using System.Linq;
using C1.WPF.RichTextBox.Documents;
using C1RichTextBoxRibbonStringTable = C1.WPF.RichTextBox.Ribbon.Resources.Resources;
using C1.WPF.Ribbon;

namespace C1.WPF.RichTextBox.Ribbon
{
    /// <summary>
    /// Represents a <see cref="C1ToggleButtonTool"/> that toggle the bottom alignment of a table cell.
    /// </summary>
    public class C1BottomAlignTool : RichTextBoxToggleButtonTool<C1VerticalAlignment?>
    {
        /// <summary>
        /// Instantiate a C1BottomAlignTool.
        /// </summary>
        public C1BottomAlignTool()
        {
            DefaultStyleKey = typeof(C1BottomAlignTool);
            UpdateLabel();
        }

        /// <inheritdoc/>
        public override void UpdateLabel()
        {
            Label = C1RichTextBoxRibbonStringTable.Tools_BottomAlign;
            Description = C1RichTextBoxRibbonStringTable.Tools_BottomAlign;
        }

        /// <inheritdoc/>
        public override void Update()
        {
            base.Update();
            // The button is enabled only when there is a box, at least one edit range contains
            // table cells, and the box is enabled and writable. A selection that lies wholly
            // outside tables disables it.
            IsEnabled = RichTextBox != null && RichTextBox.EditRanges.Any(r => r.Cells.Any()) && RichTextBox.IsEnabled && !RichTextBox.IsReadOnly;
        }

        /// <inheritdoc/>
        protected override C1VerticalAlignment? CheckedValue
        {
            get { return C1VerticalAlignment.Bottom; }
        }

        /// <inheritdoc/>
        protected override C1VerticalAlignment? UnCheckedValue
        {
            // Unchecking writes Top rather than null, so the cells end up top-aligned instead of
            // losing their alignment value.
            get { return C1VerticalAlignment.Top; }
        }

        /// <inheritdoc/>
        protected override void SetValue(C1TextRange range, C1VerticalAlignment? value)
        {
            range.VerticalAlignment = value;
        }

        /// <inheritdoc/>
        protected override C1VerticalAlignment? GetValue(C1TextRange range)
        {
            return range.VerticalAlignment;
        }
    }
}
