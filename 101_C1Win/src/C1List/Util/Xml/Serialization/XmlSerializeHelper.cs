using System;
using System.Xml;
using System.Xml.Serialization;
using System.Globalization;
using System.Security.Permissions;

namespace C1.Win.C1List.Util.Xml.Serialization
{
	/// <summary>
	/// The MemberTypeEncoderHelper class implements a generic 
	/// mechanism for specifying types to be used during serialization and 
	/// deserialization of an object. 
	/// </summary>
	public class MemberTypeEncoderHelper : IMemberTypeEncoder
	{
		/// <summary>
		/// Each row holds a Type at index 0 and its name at index 1.
		/// </summary>
		private object[,] _namedTypes;
		
		/// <summary>
		/// Creates a new instance and associates it with the specified names and types. Null
		/// as the first member of a name-type pair implies that names can contain duplicates.
		/// </summary>
		/// <param name="namedTypes">An array of name-type pairs</param>
		public MemberTypeEncoderHelper(object[,] namedTypes)
		{
			_namedTypes = namedTypes;
			// This loop has no body.
			for (int n = _namedTypes.GetLowerBound(0); n < _namedTypes.GetUpperBound(0); n++)
			{
			}
		}

		/// <summary>
		/// Converts the type of the specified object to its string represntation.
		/// </summary>
		/// <param name="o">Object whose type is converted.</param>
		/// <returns>A string which is name of the specified type.</returns>
		public string TypeToString(object o)
		{
			Type type = o.GetType();
			// Matches the exact runtime type only; subclasses give null, and the first matching
			// row wins.
			for (int n = _namedTypes.GetLowerBound(0); n <= _namedTypes.GetUpperBound(0); n++)
			{
				if ((Type)_namedTypes[n, 0] == type)
				{
					return (string)_namedTypes[n, 1];
				}
			}
			return null;
		}

		/// <summary>
		/// Converts the specified string to its corresponding type.
		/// </summary>
		/// <param name="str">String to convert.</param>
		/// <returns>A type which the specified string is its name.</returns>
		public Type StringToType(string str)
		{
			// The first row with this name wins when names repeat.
			for (int n = _namedTypes.GetLowerBound(0); n <= _namedTypes.GetUpperBound(0); n++)
			{
				if ((string)_namedTypes[n, 1] == str)
				{
					return (Type)_namedTypes[n, 0];
				}
			}
			return null;
		}
	} 


	//custom serialization attribute
	[System.AttributeUsage(AttributeTargets.Property
		| AttributeTargets.Field,
		AllowMultiple = false)] // Multiple attributes cannot be specified.
	public class TypeSerializationAttribute : Attribute
	{
		private TypeSerialization _type;

		/// <summary>
		/// Creates a TypeSerializationAttribute attribute with the specified mode of serialization.
		/// </summary>
		public TypeSerializationAttribute(TypeSerialization ts)
		{
			_type = ts;
		}

		/// <summary>
		/// Gets the mode of serialization represented by this attribute.
		/// </summary>
		public TypeSerialization TypeSerialization
		{
			get
			{
				return _type;
			}
		}

		/// <summary>
		/// Returns the string represenation of this attribute's mode of serialization
		/// </summary>
		public override string ToString()
		{
			return _type.ToString(CultureInfo.InvariantCulture);
		}
	}

	//Used to determine the type of the collection elements during serialization/
	//deserialization of collections
	[System.AttributeUsage(AttributeTargets.Property
		| AttributeTargets.Field,
		AllowMultiple = false)] // Multiple attributes cannot be specified.
	public class CollectionElementTypeAttribute : Attribute
	{
		private Type _type = null;

		/// <summary>
		/// Initializes a new CollectionElementTypeAttribute
		/// </summary>
		public CollectionElementTypeAttribute(Type type)
		{
			_type = type;
		}

		/// <summary>
		/// Gets a type that represents the collection elements' type.
		/// </summary>
		public Type CollectionElementType
		{
			get
			{
				return _type;
			}
		}
	}
}
