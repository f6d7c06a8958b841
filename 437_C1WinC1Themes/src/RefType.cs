/*
 * Three reference kinds: None as 0, Ref as 1 and ParentRef as 2.
 */
using System.ComponentModel;

namespace C1.Win.C1Themes
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public enum RefType
	{
		None,
		Ref,
		ParentRef
	}
}
