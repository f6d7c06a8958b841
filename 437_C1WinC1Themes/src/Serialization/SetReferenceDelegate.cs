/*
 * Void callback receiving the Serializer and a reference passed untyped as object.
 */
using System.ComponentModel;

namespace C1.Win.C1Themes.Serialization
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public delegate void SetReferenceDelegate(Serializer serializer, object reference);
}
