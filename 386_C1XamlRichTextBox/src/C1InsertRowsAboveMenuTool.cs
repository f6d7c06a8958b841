using C1.Xaml.RichTextBox.Documents;
using System.Collections.Generic;
using System.Linq;

namespace C1.Xaml.RichTextBox
{
    internal class C1InsertRowsAboveAction {
        internal static bool CanInsert(C1RichTextBox rtb) => rtb.Selection.CanInsertColumnsOrRows() && rtb.IsEnabled && !rtb.IsReadOnly;

        internal static void Insert(C1RichTextBox rtb, C1TextRange range) {
            // The new rows are materialised once, so First and Last read the same set of rows.
            List<C1TableRow> rows = range.InsertRowsAbove().ToList();
            if (rows.Count > 0)
            {
                // Each end falls back to null when a row has no cells, and the selection is then
                // left unchanged.
                C1TextPointer start = rows.First().Cells.Count > 0 ? rows.First().Cells.First().ContentStart : null;
                C1TextPointer end = rows.Last().Cells.Count > 0 ? rows.Last().Cells.Last().ContentEnd : null;
                if (start != null && end != null)
                {
                    // The new selection runs from the first cell of the first new row to the last
                    // cell of the last new row, widened to whole rows.
                    rtb.Selection = new C1TextRange(start, end).RowRange();
                }
            }
        }
    }
    /// <summary>
    /// Specifies the Insert Rows Above tool inside the Table Items tool. 
    /// </summary>
    public class C1InsertRowsAboveMenuTool : C1MenuTool, IUpdateableTool
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="C1InsertRowsAboveMenuTool"/> class.
        /// </summary>
        public C1InsertRowsAboveMenuTool()
        {
            DefaultStyleKey = typeof(C1InsertRowsAboveMenuTool);
            TrimRuns = false;
        }

        /// <summary>
        /// Updates the corresponding IsEnabled properties.
        /// </summary>
        public void Update()
        {
            IsEnabled = C1InsertRowsAboveAction.CanInsert(RichTextBox);
        }

        /// <summary>
        /// performs the command action.
        /// </summary>
        /// <param name="range">The range.</param>
        protected override void Do(C1TextRange range)
        {
            C1InsertRowsAboveAction.Insert(RichTextBox,range);
        }
    }
}
