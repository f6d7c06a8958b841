/*
 * Converts an object to and from one string, with a Serializer passed in both directions.
 */
using System.ComponentModel;

namespace C1.Win.C1Themes.Serialization
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public interface ISerializableAsString
	{
		string ToString(Serializer serializer);
		void FromString(Serializer serializer, string value);
	}
}
