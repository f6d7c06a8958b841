using C1.WPF.RichTextBox.Documents;
using C1RichTextBoxRibbonStringTable = C1.WPF.RichTextBox.Ribbon.Resources.Resources;
using C1.WPF.Ribbon;

namespace C1.WPF.RichTextBox.Ribbon
{
    /// <summary>
    /// Represents a <see cref="RichTextBoxButtonTool"/> that is used to delete cells.
    /// </summary>
    public class C1DeleteCellTool : RichTextBoxButtonTool
    {
        /// <summary>
        /// Instantiate a C1DeleteCellTool.
        /// </summary>
        public C1DeleteCellTool()
        {
            UpdateLabel();
        }

        /// <inheritdoc/>
        public override void UpdateLabel()
        {
            Label = C1RichTextBoxRibbonStringTable.Tools_DeleteTable_DeleteCells;
        }

        /// <inheritdoc/>
        protected override void Do(C1TextRange range)
        {
            // The delete runs inside one history group, so a single undo restores what was
            // deleted.
            using(var group = new DocumentHistoryGroup(RichTextBox.DocumentHistory))
            {
                // This acts on the editor's Selection, not on the range passed in.
                RichTextBox.Selection.DeleteCells();
            }
        }
    }
}
