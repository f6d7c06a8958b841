// Written from its callers (no part holds it): the page's undo stack, C1OlapPage's _undo (made with the page and its
// undo and redo buttons, cleared after the page's EndInit; Silverlight's page 229 makes one the same way). 338's
// ViewDefinitionToolbarBinding, its older form, does the work: it keeps the page's ViewDefinition before each change
// and enables the buttons to match.
using System.Windows.Forms;

namespace C1.Win.Olap
{
	/// <summary>
	/// The undo/redo history of a <see cref="C1OlapPage"/>'s view definition, bound to its undo and redo buttons.
	/// </summary>
	internal class OlapPageUndoStack : ViewDefinitionToolbarBinding
	{
		public OlapPageUndoStack(C1OlapPage page, ToolStripButton undoButton, ToolStripButton redoButton)
			: base(page, undoButton, redoButton)
		{
		}

		/// <summary>Drops the history (nothing to undo or redo) and disables the buttons.</summary>
		public void Clear()
		{
			Refresh();
		}
	}
}
