using C1.WPF.RichTextBox.Documents;
using C1RichTextBoxRibbonStringTable = C1.WPF.RichTextBox.Ribbon.Resources.Resources;
using C1.WPF.Ribbon;

namespace C1.WPF.RichTextBox.Ribbon
{
    /// <summary>
    /// Represents a <see cref="RichTextBoxButtonTool"/> that is used to delete the whole table.
    /// </summary>
    public class C1DeleteTableTool : RichTextBoxButtonTool
    {
        /// <summary>
        /// Instantiate a C1DeleteTableTool.
        /// </summary>
        public C1DeleteTableTool()
        {
            UpdateLabel();
        }

        /// <inheritdoc/>
        public override void UpdateLabel()
        {
            Label = C1RichTextBoxRibbonStringTable.Tools_DeleteTable_DeleteTable;
        }

        /// <inheritdoc/>
        protected override void Do(C1TextRange range)
        {
            // The delete runs inside one history group, so a single undo restores the table.
            using(var group = new DocumentHistoryGroup(RichTextBox.DocumentHistory))
            {
                // This acts on the editor's Selection, not on the range passed in.
                RichTextBox.Selection.DeleteTable();
            }
        }
    }
}
