/*
 * Menu button that replaces the selection with the range of the cell it lies in.
 */
using C1.WPF.RichTextBox.Documents;
using System.Windows;

namespace C1.WPF.RichTextBox.Ribbon
{
    public class C1SelectCellTool : RichTextBoxButtonTool
    {
        public C1SelectCellTool() : base()
        {
            UpdateLabel();
        }

        /// <inheritdoc />
        public override void UpdateLabel()
        {
            Label = Ribbon.Resources.Resources.Tools_SelectTable_SelectCell;
        }

        protected override void Do(C1TextRange range)
        {
            this.RichTextBox.Selection = this.RichTextBox.Selection.CellRange();
            // The new selection's Table is used directly, so the selection must lie in a table;
            // IsSelected is cleared here, while C1SelectTableTool sets it.
            this.RichTextBox.Selection.Table.IsSelected = false;
        }
    }
}
