using C1.Xaml.RichTextBox.Documents;

namespace C1.Xaml.RichTextBox
{
    internal class C1MergeCellsAction {
        /// <summary>
        /// The tool is enabled only when the selection allows merging and the editor is enabled and
        /// writable.
        /// </summary>
        internal static bool CanMerge(C1RichTextBox rtb) => rtb.Selection.CanMergeCells() && rtb.IsEnabled && !rtb.IsReadOnly;

        internal static void Merge(C1RichTextBox rtb, C1TextRange range) {
            var cell = range.MergeCells();
            // When MergeCells returns a cell, the selection moves to that cell's content; when it
            // returns null, the selection is left as it was.
            if (cell != null)
            {
                rtb.Selection = cell.ContentRange;
            }
        }
    }
    /// <summary>
    /// Specifies the Merge Cells tool inside the Table Items tool.
    /// </summary>
    public class C1MergeCellsMenuTool : C1MenuTool, IUpdateableTool
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="C1MergeCellsMenuTool"/> class.
        /// </summary>
        public C1MergeCellsMenuTool()
        {
            this.DefaultStyleKey = typeof(C1MergeCellsMenuTool);
            // TrimRuns is turned off so the range reaches Do with its exact bounds.
            this.TrimRuns = false;
        }

        /// <summary>
        /// Updates the corresponding IsEnabled properties.
        /// </summary>
        public void Update()
        {
            this.IsEnabled = C1MergeCellsAction.CanMerge(RichTextBox);
        }

        /// <summary>
        /// performs the command action.
        /// </summary>
        /// <param name="range">The range.</param>
        protected override void Do(C1TextRange range)
        {
            C1MergeCellsAction.Merge(RichTextBox,range);
        }
    }
}
