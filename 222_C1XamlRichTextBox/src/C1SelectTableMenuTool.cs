using Windows.UI.Xaml;
using C1.Xaml.RichTextBox.Documents;

namespace C1.Xaml.RichTextBox
{
	/// <summary>
	/// Implements a C1SelectTableMenuTool menu tool.
	/// </summary>
	public class C1SelectTableMenuTool : C1MenuTool, IUpdateableTool
	{
		#region public

		/// <summary>
		/// Identifies the <see cref="C1SelectTableMenuTool.TargetTypeProperty"/>.
		/// </summary>
		public static readonly DependencyProperty TargetTypeProperty =
			DependencyProperty.Register("TargetType", typeof(TableTargetType), typeof(C1SelectTableMenuTool), new PropertyMetadata(TableTargetType.Table));

		/// <summary>
		/// Initializes a new instance of C1SelectTableMenuTool class.
		/// </summary>
		public C1SelectTableMenuTool()
		{
			DefaultStyleKey = typeof(C1SelectTableMenuTool);
			TrimRuns = false;
		}

		/// <summary>
		/// Gets or sets a value that identifies a target type.
		/// </summary>
		public TableTargetType TargetType
		{
			get { return (TableTargetType)GetValue(TargetTypeProperty); }
			set { SetValue(TargetTypeProperty, value); }
		}
		#endregion

		#region protected

		/// <summary>
		/// Carries out an action according to the logic of the derived class using the text range.
		/// </summary>
		/// <param name="range">Text range.</param>
		protected override void Do(C1.Xaml.RichTextBox.Documents.C1TextRange range)
		{
			// Any value other than Row, Column or Cell selects the whole table.
			switch (TargetType)
			{
				case TableTargetType.Row:
					this.RichTextBox.Selection = range.RowRange();
					break;
				case TableTargetType.Column:
					this.RichTextBox.Selection = range.ColumnRange();
					break;
				case TableTargetType.Cell:
					this.RichTextBox.Selection = range.CellRange();
					break;
				default:
					this.RichTextBox.Selection = range.TableRange();
					break;
			}
		}

		/// <summary>
		/// Updates the C1SelectTableMenuTool.
		/// </summary>
		public void Update()
		{
			// Enabling follows the same check as deleting cells, so the tool is active only when
			// the selection is inside a table.
			IsEnabled = EditExtensions.CanDeleteCells(RichTextBox.Selection) && RichTextBox.IsEnabled && !RichTextBox.IsReadOnly;
		}
		#endregion
	}
}
