/*
 * Menu button that widens the current selection to the whole table column it lies in.
 */
using C1.WPF.RichTextBox.Documents;
using System.Windows;

namespace C1.WPF.RichTextBox.Ribbon
{
    /// <summary>
    /// Represents column button for RichTextBoxRibbon.
    /// </summary>
    public class C1SelectColumnTool : RichTextBoxButtonTool
    {
        public C1SelectColumnTool() : base()
        {
            UpdateLabel();
        }

        /// <inheritdoc />
        public override void UpdateLabel()
        {
            Label = Ribbon.Resources.Resources.Tools_SelectTable_SelectColumn;
        }

        protected override void Do(C1TextRange range)
        {
            this.RichTextBox.Selection = this.RichTextBox.Selection.ColumnRange();
            // The new selection's Table is used directly, so the selection must lie in a table;
            // the table's IsSelected flag is cleared, unlike the whole-table button, which sets
            // it.
            this.RichTextBox.Selection.Table.IsSelected = false;
        }
    }
}
