/*
 * Ribbon button that merges the selected table cells and then selects the merged cell's content.
 * Update enables it only when the selection can be merged and the editor is enabled and writable.
 */
using System.Windows;

using C1.WPF.RichTextBox.Documents;

namespace C1.WPF.RichTextBox.Ribbon
{
    /// <summary>
    /// The merge cells tool for RichTextBoxRibbon.
    /// </summary>
    public class C1MergeCellsTool : RichTextBoxButtonTool, IUpdateableTool
    {
        public C1MergeCellsTool() : base()
        {
            DefaultStyleKey = typeof(C1MergeCellsTool);

            TrimRuns = false;

            UpdateLabel();
        }

        /// <inheritdoc />
        public override void UpdateLabel()
        {
            Label = Ribbon.Resources.Resources.Merge_Title;
            Description = Ribbon.Resources.Resources.Tools_MergeCells;
        }

        #region IUpdateableTool

        public void Update()
        {
            // This is recomputed on each Update call, so enablement follows the current selection.
            IsEnabled = RichTextBox.Selection.CanMergeCells() && RichTextBox.IsEnabled && !RichTextBox.IsReadOnly;
        }

        #endregion

        protected override void Do(C1TextRange range)
        {
            var cell = range.MergeCells();
            // When MergeCells returns no cell, the selection is left unchanged.
            if (cell != null)
            {
                RichTextBox.Selection = cell.ContentRange;
            }
        }
    }
}
