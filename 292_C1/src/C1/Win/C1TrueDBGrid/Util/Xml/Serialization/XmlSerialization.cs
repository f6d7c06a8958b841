// The grid's XML layout markers and split type names (C1.Win.C1TrueDBGrid.Util.Xml.Serialization), which stand
// in no part under the grid's namespace (the list's are internal to its assembly): written from their callers in
// Frame, ValueItems, C1TrueDBGrid and SplitCollection.
using System;

namespace C1.Win.C1TrueDBGrid.Util.Xml.Serialization
{
	/// <summary>How a member's type is written to the layout (the grid's <see cref="TypeSerialization"/>).</summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
	public class TypeSerializationAttribute : Attribute
	{
		private readonly TypeSerialization _type;

		public TypeSerializationAttribute(TypeSerialization ts)
		{
			_type = ts;
		}

		public TypeSerialization TypeSerialization
		{
			get { return _type; }
		}
	}

	/// <summary>The element type of a collection member in the layout.</summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
	public class CollectionElementTypeAttribute : Attribute
	{
		private readonly Type _type;

		public CollectionElementTypeAttribute(Type type)
		{
			_type = type;
		}

		public Type CollectionElementType
		{
			get { return _type; }
		}
	}

	/// <summary>Pairs types with the names they are written under; only the exact runtime type matches.</summary>
	internal class MemberTypeEncoderHelper
	{
		private readonly object[,] _namedTypes;

		public MemberTypeEncoderHelper(object[,] namedTypes)
		{
			_namedTypes = namedTypes;
		}

		public string TypeToString(object o)
		{
			for (int i = _namedTypes.GetLowerBound(0); i <= _namedTypes.GetUpperBound(0); i++)
				if ((Type)_namedTypes[i, 0] == o.GetType())
					return (string)_namedTypes[i, 1];
			return null;
		}

		public Type StringToType(string str)
		{
			for (int i = _namedTypes.GetLowerBound(0); i <= _namedTypes.GetUpperBound(0); i++)
				if ((string)_namedTypes[i, 1] == str)
					return (Type)_namedTypes[i, 0];
			return null;
		}
	}
}
