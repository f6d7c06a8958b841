using C1.Xaml.RichTextBox.Documents;

namespace C1.Xaml.RichTextBox
{
    internal class C1UnmergeCellAction {
        /// <summary>
        /// The tool is enabled only when the selection allows unmerging and the editor is enabled
        /// and writable.
        /// </summary>
        internal static bool CanUnmerge(C1RichTextBox rtb) => rtb.Selection.CanUnmergeCell() && rtb.IsEnabled && !rtb.IsReadOnly;
        internal static void Unmerge(C1TextRange range) {
            range.UnmergeCell();
        }
    }
    /// <summary>
    /// Specifies the Unmerge Cell tool inside the Table Items tool.
    /// </summary>
    public class C1UnmergeCellMenuTool : C1MenuTool, IUpdateableTool
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="C1UnmergeCellMenuTool"/> class.
        /// </summary>
        public C1UnmergeCellMenuTool()
        {
            this.DefaultStyleKey = typeof(C1UnmergeCellMenuTool);
            // TrimRuns is turned off so the range reaches Do with its exact bounds.
            this.TrimRuns = false;
        }

        /// <summary>
        /// Updates the corresponding IsEnabled properties.
        /// </summary>
        public void Update()
        {
            this.IsEnabled = C1UnmergeCellAction.CanUnmerge(RichTextBox);
        }

        /// <summary>
        /// performs the command action.
        /// </summary>
        /// <param name="range">The range.</param>
        protected override void Do(C1TextRange range)
        {
            // The selection is not moved after the cell is unmerged.
            C1UnmergeCellAction.Unmerge(range);
        }
    }
}
