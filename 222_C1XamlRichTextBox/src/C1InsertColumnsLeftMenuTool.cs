using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Shapes;
using C1.Xaml.RichTextBox.Documents;

namespace C1.Xaml.RichTextBox
{
	/// <summary>
	/// Inserts column into the left side of the selected table's cell.
	/// </summary>
	public class C1InsertColumnsLeftMenuTool : C1MenuTool, IUpdateableTool
	{
		/// <summary>
		/// TrimRuns is off so run regrouping after the insert does not reset the selection and
		/// break redo history.
		/// </summary>
		public C1InsertColumnsLeftMenuTool()
		{
			DefaultStyleKey = typeof(C1InsertColumnsLeftMenuTool);

			// Strict disabing of regrouping shich is done to rtb.Selection
			// after formatting by InsertColumnsLeftMenuTool because Selection setting 
			// breaks Redo history
			TrimRuns = false;
		}

		#region Logic

		/// <summary>
		/// Updates IsEnabled.
		/// </summary>
		public void Update()
		{
			// Needs a selection where columns or rows can be inserted, plus an enabled, editable
			// editor; a null editor throws here.
			IsEnabled = RichTextBox.Selection.CanInsertColumnsOrRows() && RichTextBox.IsEnabled == true && RichTextBox.IsReadOnly == false;
		}

		protected override void Do(C1TextRange range)
		{
			range.InsertColumnsLeft();
		}

		#endregion
	}
}
