using C1.Xaml.RichTextBox.Documents;
using System.Collections.Generic;
using System.Linq;

namespace C1.Xaml.RichTextBox
{
    internal class C1InsertRowsBelowAction {
        internal static bool CanInsert(C1RichTextBox rtb) => (rtb.Selection.CanInsertColumnsOrRows()) && rtb.IsEnabled && !rtb.IsReadOnly; 
        internal static void Insert(C1RichTextBox rtb, C1TextRange range) {
            // The new rows are materialised once, so First and Last read the same set of rows.
            List<C1TableRow> rows = range.InsertRowsBelow().ToList();
            if (rows.Count > 0)
            {
                C1TextPointer start = rows.First().Cells.Count > 0 ? rows.First().Cells.First().ContentStart : null;
                // For example, with two new rows of three cells, the selection runs from cell 1 of
                // row 1 to cell 3 of row 2.
                C1TextPointer end = rows.Last().Cells.Count > 0 ? rows.Last().Cells.Last().ContentEnd : null;
                // When no rows were inserted, or an end row has no cells, the selection stays
                // where it was.
                if (start != null && end != null)
                    rtb.Selection = new C1TextRange(start, end).RowRange();
            }    
        }

    }
    /// <summary>
    /// Specifies the Insert Rows Below tool inside the Table Items tool.
    /// </summary>
    public class C1InsertRowsBelowMenuTool : C1MenuTool, IUpdateableTool
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="C1InsertRowsBelowMenuTool"/> class.
        /// </summary>
        public C1InsertRowsBelowMenuTool()
        {
            DefaultStyleKey = typeof(C1InsertRowsBelowMenuTool);
            TrimRuns = false;
        }

        /// <summary>
        /// Updates the corresponding IsEnabled properties.
        /// </summary>
        public void Update()
        {
            IsEnabled = C1InsertRowsBelowAction.CanInsert(RichTextBox);
        }

        /// <summary>
        /// performs the command action.
        /// </summary>
        /// <param name="range">The range.</param>
        protected override void Do(C1TextRange range)
        {
            C1InsertRowsBelowAction.Insert(RichTextBox, range);
        }
    }
}
