namespace C1.Win.DorviRoBase
{
	/// <summary>
	/// TypeSerialization determines how a type in the object hierarchy will be
	/// serialized. 
	/// </summary>
	public enum TypeSerialization{
		/// <summary>
		/// No type information will be persisted with the type.
		/// </summary>
		None,

		/// <summary>
		///  Namespace and assembly name will be persisted with the type.
		/// </summary>
		FullName, 
		
		/// <summary>
		///  The whole Assembly qualified name will be persisted with the type.
		/// </summary>
		AssemblyQualifiedName,
		
		/// <summary>
		/// You can supply a custom type encoder that will determine how the 
		/// type is persisted and deserialized.
		/// </summary>
		Custom
	}
}
