/*
 * Contract for a serializable object: SetParent takes an untyped parent, AfterDeserialization
 * receives the SerializerBase, and Text is read-write; every member is hidden from editors.
 */
using System.ComponentModel;

namespace C1.FenleVel.Serialization
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public interface IC1SerializableObject
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		void SetParent(object parent);
		[EditorBrowsable(EditorBrowsableState.Never)]
		void AfterDeserialization(SerializerBase serializer);
		[EditorBrowsable(EditorBrowsableState.Never)]
		string Text { get; set; }
	}
}
