/*
 * Lets a caller read a bound control's visible row window and scroll it; ScrollToRow takes a first
 * row and a row count, matching the two getters.
 */
#region ================================================================================ Using directives

using System.ComponentModel;
using System.Runtime.CompilerServices;
using SmartAssembly.Attributes;

#endregion

namespace C1.Data
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public interface IC1ComplexBoundControl
	{
		int GetFirstVisibleRow();
		int GetVisibleRowCount();
		void ScrollToRow(int firstVisibleRow, int rowCount);
	}
}
