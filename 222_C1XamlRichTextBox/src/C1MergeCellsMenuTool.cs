using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Input;
using C1.Xaml.RichTextBox.Documents;
using Windows.UI.Xaml.Documents;

namespace C1.Xaml.RichTextBox
{
	/// <summary>
	/// Implements a C1MergeCellsMenuTool menu tool.
	/// </summary>
	public class C1MergeCellsMenuTool : C1MenuTool, IUpdateableTool
	{
		/// <summary>
		/// Initializes a new instance of C1MergeCellsMenuTool class.
		/// </summary>
		public C1MergeCellsMenuTool()
		{
			DefaultStyleKey = typeof(C1MergeCellsMenuTool);
			TrimRuns = false;
		}

		/// <summary>
		/// Updates the C1MergeCellsMenuTool.
		/// </summary>
		public void Update()
		{
			IsEnabled = EditExtensions.CanMergeCells(RichTextBox.Selection) && RichTextBox.IsEnabled && !RichTextBox.IsReadOnly;
		}



		/// <summary>
		/// Carries out an action according to the logic of the derived class using the text range.
		/// </summary>
		/// <param name="range">Text range.</param>
		protected override void Do(C1.Xaml.RichTextBox.Documents.C1TextRange range)
		{
			// A null cell means nothing was merged, so the selection is kept.
			C1TableCell cell = EditExtensions.MergeCells(range);
			if (cell != null)
			{ 
				// Selecting the merged cell's content shows the result and lets the next Update
				// re-check unmerge.
				RichTextBox.Selection = cell.ContentRange;
			}
		}
	}
}
