using C1.Silverlight.RichTextBox.Resources;

namespace C1.Silverlight.RichTextBox
{
    /// <summary>
    /// Button that merges the selected table cells into one cell.
    /// </summary>
    public class C1MergeCellsTool : C1ButtonTool, IUpdateableTool
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public C1MergeCellsTool()
            : base()
        {
            DefaultStyleKey = typeof(C1MergeCellsTool);
            TrimRuns = false;
            this.SetToolTip(C1_Silverlight_RichTextBox_Toolbar.Tools_MergeCells);
        }

        /// <summary>
        /// Invalidates the state of the tool.
        /// </summary>
        public void Update()
        {
            IsEnabled = RichTextBox.Selection.CanMergeCells() && RichTextBox.IsEnabled && !RichTextBox.IsReadOnly;
        }

        /// <summary>
        /// Performs the action of the tool on the text range.
        /// </summary>
        /// <param name="range">Range on which the changes are performed.</param>
        protected override void Do(Documents.C1TextRange range)
        {
            // A null result means nothing was merged, and the selection is then kept as it was.
            var cell = range.MergeCells();
            if (cell != null)
            {
                this.RichTextBox.Selection = cell.ContentRange;
            }
        }
    }
}
