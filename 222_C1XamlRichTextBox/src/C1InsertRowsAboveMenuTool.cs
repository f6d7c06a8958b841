using System.Collections.Generic;
using System.Linq;
using C1.Xaml.RichTextBox.Documents;

namespace C1.Xaml.RichTextBox
{
	/// <summary>
	/// Implements a C1InsertRowsAboveMenuTool menu tool.
	/// </summary>
	public class C1InsertRowsAboveMenuTool : C1MenuTool, IUpdateableTool
	{
		/// <summary>
		/// Initializes a new instance of C1InsertRowsAboveMenuTool class.
		/// </summary>
		public C1InsertRowsAboveMenuTool()
		{
			DefaultStyleKey = typeof(C1InsertRowsAboveMenuTool);
			TrimRuns = false;
		}

		/// <summary>
		/// Updates the C1InsertRowsAboveMenuTool.
		/// </summary>
		public void Update()
		{
			IsEnabled = EditExtensions.CanInsertColumnsOrRows(RichTextBox.Selection) && RichTextBox.IsEnabled && !RichTextBox.IsReadOnly;
		}



		/// <summary>
		/// Carries out an action according to the logic of the derived class using the text range.
		/// </summary>
		/// <param name="range">Text range.</param>
		protected override void Do(C1.Xaml.RichTextBox.Documents.C1TextRange range)
		{
			// Each inserted row is returned; an empty result leaves the selection where it was.
			List<C1.Xaml.RichTextBox.Documents.C1TableRow> rows = EditExtensions.InsertRowsAbove(range).ToList();

			if (rows.Count > 0)
			{
				// The new block runs from the first cell of the first row to the last cell of the
				// last row; a row with no cells gives null and skips the reselect.
				C1TextPointer cs = rows.First().Cells.Count > 0 ? rows.First().Cells.First().ContentStart : null;
				C1TextPointer ce = rows.Last().Cells.Count > 0 ? rows.Last().Cells.Last().ContentEnd : null;

				if (cs != null && ce != null)
				{
					// RowRange widens the span to whole rows, so the inserted rows end up
					// selected.
					this.RichTextBox.Selection = new C1TextRange(cs, ce).RowRange();
				}
			}
		}
	}
}
