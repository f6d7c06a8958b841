/*
 * Six value sources, None as 0 through DifferentSources as 5, hidden from editor member lists.
 */
using System.ComponentModel;

namespace C1.Win.C1Themes
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public enum ValueSource
	{
		None,
		Const,
		Ref,
		ParentRef,
		Default,
		DifferentSources
	}
}
