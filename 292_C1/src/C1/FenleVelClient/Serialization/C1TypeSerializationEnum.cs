/*
 * Lists three serialization modes; the type and each member are hidden from editor member lists
 * through EditorBrowsable Never.
 */
using System.ComponentModel;

namespace C1.FenleVelClient.Serialization
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	internal enum C1TypeSerializationEnum
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		None = 0, 
		[EditorBrowsable(EditorBrowsableState.Never)]
		Default = 1, 
		[EditorBrowsable(EditorBrowsableState.Never)]
		Content = 2
	}
}
