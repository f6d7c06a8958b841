using System;

namespace C1.Win.C1List.Util.Xml.Serialization
{
	/*
	 * Attribute for enum TypeSerialization
	 */
	/// <summary>
	/// Represents the method used to serialize
	/// the type associated with an object.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
	public class TypeSerializationAttribute : System.Attribute
	{
		private TypeSerialization _type;

		public TypeSerializationAttribute(TypeSerialization ts)
		{
			_type = ts;
		}

		public TypeSerialization TypeSerialization
		{
			get {return _type;}
		}

		public override string ToString()
		{
			// Uses the invariant culture, so the text does not depend on the current locale.
			return _type.ToString(System.Globalization.CultureInfo.InvariantCulture);
		}
	}

	/// <summary>
	/// Specifies the type of elements in a collection
	/// to be serialized.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
	public class CollectionElementTypeAttribute : System.Attribute
	{
		private Type _type;

		public CollectionElementTypeAttribute(Type type)
		{
			_type = type;
		}

		/// <summary>
		/// Gets the type serialized for each object in a collection.
		/// </summary>
		public Type CollectionElementType
		{
			get { return _type; }
		}
	}
}
