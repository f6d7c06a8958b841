/*
 * Five line styles, None as 0 through Inset as 4, hidden from editor member lists.
 */
using System.ComponentModel;

namespace C1.Win.C1Themes
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public enum LineStyle
	{
		None,
		Single,
		Double,
		Raised,
		Inset
	}
}
