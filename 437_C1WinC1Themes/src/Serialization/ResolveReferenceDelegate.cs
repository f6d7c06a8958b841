/*
 * Void callback receiving the Serializer and ResolveReferenceEventArgs for resolving a reference.
 */
using System.ComponentModel;

namespace C1.Win.C1Themes.Serialization
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public delegate void ResolveReferenceDelegate(Serializer serializer, ResolveReferenceEventArgs e);
}
