/*
 * A ribbon button that inserts table rows above the selected rows and then selects the new rows.
 * Update enables it only while the selection allows inserting rows or columns and the box is
 * enabled and writable.
 */
using System.Collections.Generic;
using System.Linq;
using C1.WPF.RichTextBox.Documents;
using C1RichTextBoxRibbonStringTable = C1.WPF.RichTextBox.Ribbon.Resources.Resources;
using C1.WPF.Ribbon;

namespace C1.WPF.RichTextBox.Ribbon
{
    /// <summary>
    /// Represents a <see cref="RichTextBoxButtonTool"/> that is used to insert new rows above the selected row.
    /// </summary>
    public class C1InsertRowsAboveTool : RichTextBoxButtonTool
    {
        /// <summary>
        /// Instantiate a C1InsertRowsAboveTool.
        /// </summary>
        public C1InsertRowsAboveTool()
        {
            DefaultStyleKey = typeof(C1InsertRowsAboveTool);
            TrimRuns = false;
            UpdateLabel();
        }

        /// <inheritdoc/>
        public override void UpdateLabel()
        {
            Label = C1RichTextBoxRibbonStringTable.Tools_InsertAbove;
            Description = C1RichTextBoxRibbonStringTable.Tools_InsertRowsAbove;
        }

        /// <inheritdoc/>
        public void Update()
        {
            IsEnabled = RichTextBox.Selection.CanInsertColumnsOrRows() && RichTextBox.IsEnabled && !RichTextBox.IsReadOnly;
        }

        /// <inheritdoc/>
        protected override void Do(C1TextRange range)
        {
            // The result is materialized once, so Count, First and Last all read the same rows.
            List<C1TableRow> rows = range.InsertRowsAbove().ToList();

            if (rows.Count > 0)
            {
                // The span runs from the first cell of the first new row to the last cell of the
                // last new row. For two new rows of three cells each, it goes from row one, cell
                // one, to row two, cell three.
                C1TextPointer start = rows.First().Cells.Count > 0 ? rows.First().Cells.First().ContentStart : null;
                C1TextPointer end = rows.Last().Cells.Count > 0 ? rows.Last().Cells.Last().ContentEnd : null;

                // A new row with no cells yields null above, and in that case the selection is
                // left as it was.
                if (start != null && end != null)
                {
                    RichTextBox.Selection = new C1TextRange(start, end).RowRange();
                }
            }
        }
    }
}
