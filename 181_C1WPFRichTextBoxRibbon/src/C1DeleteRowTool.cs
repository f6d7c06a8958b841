using C1.WPF.RichTextBox.Documents;
using C1RichTextBoxRibbonStringTable = C1.WPF.RichTextBox.Ribbon.Resources.Resources;
using C1.WPF.Ribbon;

namespace C1.WPF.RichTextBox.Ribbon
{
    /// <summary>
    /// Represents a <see cref="RichTextBoxButtonTool"/> that is used to delete rows.
    /// </summary>
    public class C1DeleteRowTool : RichTextBoxButtonTool
    {
        /// <summary>
        /// Instantiate a C1DeleteRowTool.
        /// </summary>
        public C1DeleteRowTool()
        {
            UpdateLabel();
        }

        /// <inheritdoc/>
        public override void UpdateLabel()
        {
            Label = C1RichTextBoxRibbonStringTable.Tools_DeleteTable_DeleteRows;
        }

        /// <inheritdoc/>
        protected override void Do(C1TextRange range)
        {
            // The delete runs inside one history group, so a single undo restores what was
            // deleted.
            using(var group = new DocumentHistoryGroup(RichTextBox.DocumentHistory))
            {
                // This acts on the editor's Selection, not on the range passed in.
                RichTextBox.Selection.DeleteRows();
            }
        }
    }
}
