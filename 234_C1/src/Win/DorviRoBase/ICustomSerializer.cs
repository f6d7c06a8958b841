// Written from its callers (stood in no part): ObjectXmlSerializer asks an object that implements it for the name it
// writes for a member's type and for the type a name read back stands for; TypeNameMap and Chart3DData implement it.
using System;

namespace C1.Win.DorviRoBase
{
	/// <summary>Names the types of an object's members for the XML serializer and finds them back by name.</summary>
	public interface ICustomSerializer
	{
		/// <summary>Returns the name written for the type of the given member.</summary>
		string GetTypeName(object obj);

		/// <summary>Returns the type that the given name stands for, or null.</summary>
		Type GetTypeByName(string name);
	}
}
