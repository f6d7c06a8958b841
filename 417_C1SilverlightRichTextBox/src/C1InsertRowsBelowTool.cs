using System.Linq;
using C1.Silverlight.RichTextBox.Documents;
using C1.Silverlight.RichTextBox.Resources;

namespace C1.Silverlight.RichTextBox
{
    /// <summary>
    /// Button that adds table rows below the selection and then selects the added rows, so the user
    /// sees what was inserted.
    /// </summary>
    public class C1InsertRowsBelowTool : C1ButtonTool, IUpdateableTool
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public C1InsertRowsBelowTool()
            : base()
        {
            DefaultStyleKey = typeof(C1InsertRowsBelowTool);
            TrimRuns = false;
            this.SetToolTip(C1_Silverlight_RichTextBox_Toolbar.Tools_InsertRowsBelow);
        }

        /// <summary>
        /// Invalidates the state of the tool.
        /// </summary>
        public void Update()
        {
            // Enabled only while the selection allows row insertion and the editor is enabled and
            // writable.
            IsEnabled = RichTextBox.Selection.CanInsertColumnsOrRows() && RichTextBox.IsEnabled && !RichTextBox.IsReadOnly;
        }

        /// <summary>
        /// Performs the action of the tool on the text range.
        /// </summary>
        /// <param name="range">Range on which the changes are performed.</param>
        protected override void Do(Documents.C1TextRange range)
        {
            // Materialized once because the rows are read several times below.
            var rows = range.InsertRowsBelow().ToList();
            if (rows.Count > 0)
            {
                // A row with no cells yields a null pointer, and then the selection is left
                // unchanged.
                var start = rows.First().Cells.Count > 0 ? rows.First().Cells.First().ContentStart : null;
                var end = rows.Last().Cells.Count > 0 ? rows.Last().Cells.Last().ContentEnd : null;
                if (start != null && end != null)
                {
                    // RowRange widens the range from the first cell to the last cell so that it
                    // covers whole rows.
                    this.RichTextBox.Selection = new C1TextRange(start, end).RowRange();
                }
            }
        }
    }
}
