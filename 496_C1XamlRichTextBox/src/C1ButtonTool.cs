using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using C1.Xaml.RichTextBox.Documents;


namespace C1.Xaml.RichTextBox
{
    /// <summary>
    /// Base class for buttons to be used in AppBar as commands for <see cref="C1RichTextBox"/>.
    /// </summary>
    public abstract class C1ButtonTool : Button
    {
        #region public

        /// <summary>
        /// Gets or sets a <see cref="C1RichTextBox"/> this tool is associated with.
        /// </summary>
        public C1RichTextBox RichTextBox
        {
            get
            {
                return _rtb;
            }
            set
            {
                // Unlike the toggle button, this setter subscribes to no editor events; refreshing
                // comes from Update callers such as C1RichTextTool.
                if (_rtb != value)
                {
                    _rtb = value;
                }
            }
        }

        /// <summary>
        /// Performs an action.
        /// </summary>
        /// <param name="range">A selection this tool should operate with.</param>
        protected abstract void Do(C1TextRange range);

        /// <summary>
        /// Without an editor the click does nothing, while the toggle button throws in that case.
        /// </summary>
        protected virtual void OnClick()
        {
            if (RichTextBox != null)
            {
                // Grouping history turns the trim and the action into one undo step.
                using (DocumentHistoryGroup g = new DocumentHistoryGroup(this.RichTextBox.DocumentHistory))
                {
                    var selection = RichTextBox.Selection;
                    // Trimming is skipped for tools that do not act on the selection, such as
                    // redo.
                    if (TrimRuns)
                    {
                        selection.TrimRuns();
                        RichTextBox.Selection = selection;
                    }
                    Do(selection);                    
                    RichTextBox.Focus();
                }
            }
        }

        /// <summary>
        /// Defaults to false; subclasses that edit text set it to true.
        /// </summary>
        protected bool TrimRuns { get; set; }
        #endregion

        #region private

        private C1RichTextBox _rtb;

        private void Tool_Click(object sender, RoutedEventArgs e)
        {
            OnClick();
        }

        #endregion
    }
}
