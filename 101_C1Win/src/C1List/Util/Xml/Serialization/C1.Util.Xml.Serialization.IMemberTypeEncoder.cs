using System;
namespace C1.Win.C1List.Util.Xml.Serialization {
	/// <summary>
	/// Typespecs member types in serialization streams. 
	/// </summary>
	public interface IMemberTypeEncoder {
		/// <summary>
		/// Returns a string that names the type of the given property.
		/// </summary>
		string TypeToString(object member);
		/// <summary>
		/// Returns the type for the given type name.
		/// </summary>
		Type StringToType(string memberType);
	}
}
