using C1.Xaml.RichTextBox.Documents;

namespace C1.Xaml.RichTextBox
{
    internal class C1InsertColumnsLeftAction {
        /// <summary>
        /// The tool is enabled only when the selection allows inserting columns or rows and the
        /// editor is enabled and writable.
        /// </summary>
        internal static bool CanInsert(C1RichTextBox rtb)=> rtb.Selection.CanInsertColumnsOrRows() && rtb.IsEnabled && !rtb.IsReadOnly;

        internal static void Insert(C1TextRange range) {
            range.InsertColumnsLeft();
        }
    }
    /// <summary>
    /// Specifies the Insert Columns Left tool inside the Table Items tool.
    /// </summary>
    public class C1InsertColumnsLeftMenuTool : C1MenuTool, IUpdateableTool
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="C1InsertColumnsLeftMenuTool"/> class.
        /// </summary>
        public C1InsertColumnsLeftMenuTool()
        {
            this.DefaultStyleKey = typeof(C1InsertColumnsLeftMenuTool);
            // TrimRuns is turned off so the range reaches Do exactly as it was selected.
            this.TrimRuns = false;
        }

        /// <summary>
        /// Updates the corresponding IsEnabled properties.
        /// </summary>
        public void Update()
        {
            this.IsEnabled = C1InsertColumnsLeftAction.CanInsert(RichTextBox);
        }

        /// <summary>
        /// performs the command action.
        /// </summary>
        /// <param name="range">The range.</param>
        protected override void Do(C1TextRange range)
        {
            // Columns are added on the left of the range; the selection is not moved afterwards.
            C1InsertColumnsLeftAction.Insert(range);
        }
    }
}
