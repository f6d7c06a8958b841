using C1.Xaml.RichTextBox.Documents;
using Windows.UI.Xaml;

namespace C1.Xaml.RichTextBox
{
    /// <summary>
	/// Specifies the target type of delete operation.
	/// </summary>
    public enum TableTargetType
    {
        /// <summary>
        /// Deletes all tables in the selection.
        /// </summary>
        Table,
        /// <summary>
        /// Deletes every row that contains at least one selected cell.
        /// </summary>
        Row,
        /// <summary>
        /// Deletes every column that contains at least one selected cell.
        /// </summary>
        Column,
        /// <summary>
        /// Deletes selected cells.
        /// </summary>
        Cell,
    }

	/// <summary>
	/// Delete Table.
	/// </summary>
	public class C1DeleteTableMenuTool : C1MenuTool, IUpdateableTool
	{

        /// <summary>
        /// Defaults to Table, so a tool without TargetType deletes whole tables.
        /// </summary>
        public static readonly DependencyProperty TargetTypeProperty = DependencyProperty.Register("TargetType",
            typeof(TableTargetType), typeof(C1DeleteTableMenuTool), new PropertyMetadata(TableTargetType.Table));



		public C1DeleteTableMenuTool()
		{
			DefaultStyleKey = typeof(C1DeleteTableMenuTool);
		}

        #region Properties

        public TableTargetType TargetType
        {
            get { return (TableTargetType)GetValue(TargetTypeProperty); }
            set { SetValue(TargetTypeProperty, value); }
        }

        #endregion

		#region Logic


        /// <summary>
        /// Each target maps to its own range operation on the range the base class passes in.
        /// </summary>
        protected override void Do(C1TextRange range)
        {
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
                // Reached only by a value outside the enum; it deletes the range content and
                // collapses the selection to its start.
                default:
                    range.Delete(true, false);
                    RichTextBox.Selection = new C1TextRange(range.Start);
                    break;
            }
        }

		/// <summary>
		/// Updates IsEnabled.
		/// </summary>
		public void Update()
		{
			// All targets share one check, CanDeleteCells, so Row, Column and Table are enabled
			// under the same condition as Cell.
			IsEnabled = RichTextBox.Selection.CanDeleteCells() && RichTextBox.IsEnabled == true && RichTextBox.IsReadOnly == false;
		}

		#endregion
	}
}
