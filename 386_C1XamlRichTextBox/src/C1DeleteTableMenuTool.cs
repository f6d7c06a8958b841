using C1.Xaml.RichTextBox.Documents;
using Windows.UI.Xaml;

namespace C1.Xaml.RichTextBox
{
    /// <summary>
    /// Specifies the Delete tool inside the Table Items tool.
    /// </summary>
    public class C1DeleteTableMenuTool : C1MenuTool, IUpdateableTool
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="C1DeleteTableMenuTool"/> class.
        /// </summary>
        public C1DeleteTableMenuTool()
        {
            // The default style key points at this type, so the control takes the template defined
            // for it.
            this.DefaultStyleKey = typeof(C1DeleteTableMenuTool);
        }

        /// <summary>
        /// Identifies the <see cref="TargetType"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TargetTypeProperty =
            DependencyProperty.Register("TargetType", typeof(TableTargetType), typeof(C1DeleteTableMenuTool), new PropertyMetadata(TableTargetType.Table));

        /// <summary>
        /// Gets or sets the target object for deleting in Table.
        /// </summary>
        /// <value>
        /// The target to be deleted.
        /// </value>
        public TableTargetType TargetType
        {
            get { return (TableTargetType)GetValue(TargetTypeProperty); }
            set { SetValue(TargetTypeProperty, value); }
        }

        /// <summary>
        /// performs the command action.
        /// </summary>
        /// <param name="range">The range.</param>
        protected override void Do(C1TextRange range)
        {
            // The default branch is reached only by a value outside the four named targets; it
            // deletes the selected content and collapses the selection to its start.
            switch (TargetType)
            {
                case TableTargetType.Row:
                    range.DeleteRows();
                    break;
                case TableTargetType.Column:
                    range.DeleteColumns();
                    break;
                case TableTargetType.Cell:
                    range.DeleteCells();
                    break;
                case TableTargetType.Table:
                    range.DeleteTable();
                    break;
                default:
                    range.Delete(true, false);
                    // The selection is rebuilt from range.Start so it does not span content that
                    // has just been removed.
                    RichTextBox.Selection = new C1TextRange(range.Start);
                    break;
            }
        }

        /// <summary>
        /// Updates the specified instance.
        /// </summary>
        public void Update()
        {
            // The tool follows the same enabling rule as the Select tool: a selection that allows
            // deleting cells, an enabled control, and one that is not read-only.
            this.IsEnabled = this.RichTextBox.Selection.CanDeleteCells() && this.RichTextBox.IsEnabled && !this.RichTextBox.IsReadOnly;
        }
    }
}
