using C1.Xaml.RichTextBox.Documents;

namespace C1.Xaml.RichTextBox
{
	/// <summary>
	/// Implements a C1UnmergeCellMenuTool menu tool.
	/// </summary>
	public class C1UnmergeCellMenuTool : C1MenuTool, IUpdateableTool
	{
		/// <summary>
		/// Initializes a new instance of C1UnmergeCellMenuTool class.
		/// </summary>
		public C1UnmergeCellMenuTool()
		{
			DefaultStyleKey = typeof(C1UnmergeCellMenuTool);
			TrimRuns = false;
		}

		/// <summary>
		/// Updates the C1UnmergeCellMenuTool.
		/// </summary>
		public void Update()
		{
			// The tool is enabled only when the selection is in a cell that can be unmerged and
			// the editor accepts edits.
			IsEnabled = EditExtensions.CanUnmergeCell(RichTextBox.Selection) && RichTextBox.IsEnabled && !RichTextBox.IsReadOnly;
		}

		/// <summary>
		/// Carries out an action according to the logic of the derived class using the text range.
		/// </summary>
		/// <param name="range">Text range.</param>
		protected override void Do(C1.Xaml.RichTextBox.Documents.C1TextRange range)
		{
			// The selection is not reset here, so it stays as the unmerge leaves it.
			EditExtensions.UnmergeCell(range);
		}
	}
}
