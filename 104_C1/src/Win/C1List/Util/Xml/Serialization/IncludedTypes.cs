using System;

#region NameSpaces

namespace C1.Win.C1List.Util.Xml.Serialization
{
	#region IMemberTypeEncoder

	/// <summary>
	/// Provides methods that enable the class serializer 
	/// to write member type names to and get types from serialization fragment (actually to and from a string).
	/// </summary>
	public interface IMemberTypeEncoder
	{
		/// <summary>
		/// Encodes given member type to a string.
		/// </summary>
		/// <param name="member">Member descriptor that contains a type to encode.</param>
		/// <returns>The encoded type name.</returns>
		string TypeToString(object member);
		/// <summary>
		/// Decodes given string to a member type.
		/// </summary>
		/// <param name="memberType">The encoded type name.</param>
		/// <returns>The decoded type.</returns>
		Type StringToType(string memberType);
	}
	#endregion

	#region TypeSerialization

	/// <summary>
	/// Defines values that specify how serializer writes member type to serialization fragment and 
	/// reads it from fragment. 
	/// </summary>
	public enum TypeSerialization
	{
		/// <summary>
		/// Do not write and do not read any type information.
		/// </summary>
		None,
		/// <summary>
		/// Write and read type without assembly information.
		/// </summary>
		FullName,
		/// <summary>
		/// Write and read type with assembly information.
		/// </summary>
		AssemblyQualifiedName,
		/// <summary>
		/// Write and read type information using custom type encoder.
		/// </summary>
		Custom
	};
	#endregion

	#region LongOpInProgressArgs
	/// <summary>
	/// Represents the method that handles a long operation progress notification.
	/// </summary>
	public delegate void LongOpInProgressHandler(object sender, LongOpInProgressArgs e);
	#endregion

	#region IOnLongOpInProgressProvider
	/// <summary>
	/// Provides clients with the ability to handle long operation calls.
	/// </summary>
	public interface IOnLongOpInProgressProvider
	{
		/// <summary>
		/// Notifies that a long operation is in progress internal to the component
		/// and implementors can use this method to display a progress indicator if needed.
		/// Causes sorting or a data reassignment.
		/// </summary>
		void OnLongOpInProgress(out bool cancel);

		/// <summary>
		/// Notifies that a long operation is in progress internal to the component.
		/// </summary>
		void OnLongOpInProgress();
	}
	#endregion
}
#endregion
