/*
 * Menu button that widens the current selection to the whole table row it lies in.
 */
using C1.WPF.RichTextBox.Documents;
using System.Windows;

namespace C1.WPF.RichTextBox.Ribbon
{
    /// <summary>
    /// Represents Row button for RichTextBoxRibbon.
    /// </summary>
    public class C1SelectRowTool : RichTextBoxButtonTool
    {
        public C1SelectRowTool() : base()
        {
            UpdateLabel();
        }

        /// <inheritdoc />
        public override void UpdateLabel()
        {
            Label = Ribbon.Resources.Resources.Tools_SelectTable_SelectRow;
        }

        protected override void Do(C1TextRange range)
        {
            this.RichTextBox.Selection = this.RichTextBox.Selection.RowRange();
            // The new selection's Table is used directly, so the selection must lie in a table;
            // IsSelected is cleared, unlike the whole-table button, which sets it.
            this.RichTextBox.Selection.Table.IsSelected = false;
        }
    }
}
