/*
 * Serializer-driven contract: reset state, read one property given its name, Type and object name,
 * write itself, and finish after deserialization.
 */
using System;
using System.ComponentModel;

namespace C1.Win.C1Themes.Serialization
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public interface ISerializable
	{
		void Reset();
		void ReadProp(Serializer serializer, string propName, Type type, string objectName);
		void Write(Serializer serializer);
		void AfterDeserialization(Serializer serializer);
	}
}
