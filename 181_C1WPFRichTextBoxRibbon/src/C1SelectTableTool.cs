/*
 * Menu button that selects the whole table around the current selection.
 */
using System.Windows;

namespace C1.WPF.RichTextBox.Ribbon
{
    /// <summary>
    /// Represents Table tool for RichTextBoxRibbon.
    /// </summary>
    public class C1SelectTableTool : RichTextBoxButtonTool
    {
        public C1SelectTableTool() : base()
        {
            UpdateLabel();
        }

        /// <inheritdoc />
        public override void UpdateLabel()
        {
            Label = Ribbon.Resources.Resources.Tools_SelectTable_SelectTable;
        }

        protected override void Do(C1.WPF.RichTextBox.Documents.C1TextRange range)
        {
            this.RichTextBox.Selection = this.RichTextBox.Selection.TableRange();
            // Unlike the cell, row and column buttons, this one marks the table itself as
            // selected; the selection must lie in a table because Table is used directly.
            this.RichTextBox.Selection.Table.IsSelected = true;
        }
    }
}
