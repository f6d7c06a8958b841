/*
 * Ribbon button that splits a merged cell at the selection. It is enabled only when CanUnmergeCell
 * holds and the editor is enabled and writable.
 */
using System.Windows;
using System.Windows.Threading;

using C1.WPF.RichTextBox.Documents;

namespace C1.WPF.RichTextBox.Ribbon
{
    public class C1UnmergeCellTool : RichTextBoxButtonTool, IUpdateableTool
    {
        public C1UnmergeCellTool() : base()
        {
            DefaultStyleKey = typeof(C1UnmergeCellTool);

            TrimRuns = false;

            UpdateLabel();
        }

        /// <inheritdoc />
        public override void UpdateLabel()
        {
            Label = Ribbon.Resources.Resources.Tools_Unmerge;
            Description = Ribbon.Resources.Resources.Tools_UnmergeCell;
        }

        #region IUpdateableTool

        public void Update()
        {
            // This is evaluated on every Update, so the button follows selection changes.
            IsEnabled = RichTextBox.Selection.CanUnmergeCell() && RichTextBox.IsEnabled && !RichTextBox.IsReadOnly;
        }

        #endregion

        protected override void Do(C1TextRange range)
        {
            // Unlike the merge tool, this one does not move the selection after unmerging.
            range.UnmergeCell();
        }
    }
}
