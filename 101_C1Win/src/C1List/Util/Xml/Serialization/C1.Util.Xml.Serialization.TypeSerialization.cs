namespace C1.Win.C1List.Util.Xml.Serialization {
	/// <summary>
	/// Specifies how member types are written in serialization streams.
	/// </summary>
	public enum TypeSerialization {
		/// <summary>
		/// None is 0, so a default value writes no member types.
		/// </summary>
		None = 0,
		FullName = 1,
		AssemblyQualifiedName = 2,
		Custom = 3
	}
}
