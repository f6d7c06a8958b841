using C1.Xaml.RichTextBox.Documents;
using Windows.UI.Xaml;

namespace C1.Xaml.RichTextBox
{

    /// <summary>
    /// Specifies the Select tool inside the Table Items tool.
    /// </summary>
    public class C1SelectTableMenuTool : C1MenuTool, IUpdateableTool
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="C1SelectTableMenuTool"/> class.
        /// </summary>
        public C1SelectTableMenuTool()
        {
            this.DefaultStyleKey = typeof(C1SelectTableMenuTool);
            this.TrimRuns = false;
        }

        /// <summary>
        /// Identifies the <see cref="TargetType"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TargetTypeProperty =
            DependencyProperty.Register("TargetType", typeof(TableTargetType), typeof(C1SelectTableMenuTool), new PropertyMetadata(TableTargetType.Table));

        /// <summary>
        /// Gets or sets the target object type for selecting.
        /// </summary>
        /// <value>
        /// The target to be selected.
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
            switch (TargetType)
            {
                case TableTargetType.Row:
                    RichTextBox.Selection = range.RowRange();
                    // Row, column and cell selections clear the table's IsSelected flag; only the
                    // whole-table branch sets it.
                    if (RichTextBox.Selection.Table != null)
                    {
                        RichTextBox.Selection.Table.IsSelected = false;
                    }
                    break;
                case TableTargetType.Column:
                    RichTextBox.Selection = range.ColumnRange();
                    if (RichTextBox.Selection.Table != null)
                    {
                        RichTextBox.Selection.Table.IsSelected = false;
                    }
                    break;
                case TableTargetType.Cell:
                    RichTextBox.Selection = range.CellRange();
                    if (RichTextBox.Selection.Table != null)
                    {
                        RichTextBox.Selection.Table.IsSelected = false;
                    }
                    break;
                default:
                    // Table, and any value not matched above, selects the whole table and marks it
                    // as selected.
                    RichTextBox.Selection = range.TableRange();
                    if (RichTextBox.Selection.Table != null)
                    {
                        // The Vertical Align toggles read IsSelected to apply alignment to the
                        // whole selected table in one call.
                        RichTextBox.Selection.Table.IsSelected = true;
                    }
                    break;
            }
        }

        /// <summary>
        /// Updates the specified instance.
        /// </summary>
        public void Update()
        {
            // The tool is enabled by the same delete-cells check used by the Delete tool.
            this.IsEnabled = this.RichTextBox.Selection.CanDeleteCells() && this.RichTextBox.IsEnabled && !this.RichTextBox.IsReadOnly;
        }
    }
}
