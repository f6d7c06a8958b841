using System;

namespace C1.Win.DorviRoBase
{
	/// <summary>
	/// This is an internal interface and should never be exposed to the programmer.
	/// </summary>
	public interface IMemberTypeEncoder
	{
		/// <summary>
		/// Converts typeof(member) into string. 
		/// </summary>
		string TypeToString(object member);
		
		/// <summary>
		/// Converts string back into a type. This is the opposite of TypeToString().
		/// </summary>
		Type StringToType(string memberType);
	}
}
