using System;

namespace C1.Win.DorviRoBase
{
	/// <summary>
	/// Used when type serialization is set to Custom, to persist types by the caller's own scheme.
	/// </summary>
	public interface IMemberTypeEncoder
	{
		/// <summary>
		/// Encodes the type of the member into a string. For example,
		/// from an object instance, or a type that cannot be created
		/// by the serializing process.
		/// </summary>
		/// <param name="member">The object that holds the type to be encoded.</param>
		/// <returns>The type as a string.</returns>
		string TypeToString(object member);

		/// <summary>
		/// Decodes the string that represents a type into the actual Type object.
		/// </summary>
		/// <param name="memberType">A string representing the member type.</param>
		/// <returns>The system.Type designated by the encoded string.</returns>
		Type StringToType(string memberType);
	}
}
