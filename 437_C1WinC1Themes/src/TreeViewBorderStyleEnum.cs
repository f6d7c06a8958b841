/*
 * Four tree view border styles; ColumnsHeaderOnly, not None, is 0 and so the type's default.
 */
using System.ComponentModel;

namespace C1.Win.C1Themes
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public enum TreeViewBorderStyleEnum
	{
		ColumnsHeaderOnly = 0,
		None = 1,
		ColumnsLineOnly = 2,
		Full = 3,
	}
}
