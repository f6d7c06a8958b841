using C1.Xaml.RichTextBox.Documents;

namespace C1.Xaml.RichTextBox
{   
    internal class C1InsertColumnsRightAction {
        /// <summary>
        /// This uses the same check as Insert Columns Left, because one selection test covers
        /// inserting both columns and rows.
        /// </summary>
        internal static bool CanInsert(C1RichTextBox rtb) => rtb.Selection.CanInsertColumnsOrRows() && rtb.IsEnabled && !rtb.IsReadOnly;

        internal static void Insert(C1TextRange range) {
            range.InsertColumnsRight();
        }
    }
    /// <summary>
    /// Specifies the Insert Columns Right tool inside the Table Items tool.
    /// </summary>
    public class C1InsertColumnsRightMenuTool : C1MenuTool, IUpdateableTool
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="C1InsertColumnsRightMenuTool"/> class.
        /// </summary>
        public C1InsertColumnsRightMenuTool()
        {
            this.DefaultStyleKey = typeof(C1InsertColumnsRightMenuTool);
            // TrimRuns is turned off so the range reaches Do exactly as it was selected.
            this.TrimRuns = false;
        }

        /// <summary>
        /// Updates the corresponding IsEnabled properties.
        /// </summary>
        public void Update()
        {
            this.IsEnabled = C1InsertColumnsRightAction.CanInsert(RichTextBox);
        }

        /// <summary>
        /// performs the command action.
        /// </summary>
        /// <param name="range">The range.</param>
        protected override void Do(C1TextRange range)
        {
            // Columns are added on the right of the range; the selection is not moved afterwards.
            C1InsertColumnsRightAction.Insert(range);
        }
    }
}
