/*
 * Extends ISerializable with a readable and writable Name string property.
 */
using System.ComponentModel;

namespace C1.Win.C1Themes.Serialization
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public interface INamedSerializable : ISerializable
	{
		string Name { get; set; }
	}
}
