/*
 * None is 0, Default 1 and Content 2; the type and every member carry EditorBrowsable Never, which
 * hides them from editors.
 */
using System.ComponentModel;

namespace C1.FenleVel.Serialization
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public enum C1TypeSerializationEnum
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		None,
		[EditorBrowsable(EditorBrowsableState.Never)]
		Default,
		[EditorBrowsable(EditorBrowsableState.Never)]
		Content
	}
}
