/*
 * Holds two serialization attributes that each carry a single value, and a helper that maps types
 * to string names and back through a fixed two-column table.
 */
using System;
using System.ComponentModel.Design.Serialization;
using C1.Win.DorviRoBase;
#pragma warning disable 1591
namespace C1.Win.DorviRoBase
{
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
	public class TypeSerializationAttribute : System.Attribute
	{
		TypeSerialization ser;
		public TypeSerializationAttribute(TypeSerialization ts)
		{
			this.ser = ts;
		}
		public TypeSerialization TypeSerialization
		{
			get { return ser; }
		}
		public override string ToString()
		{
			return ser.ToString();
		}

	}

	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
	public class CollectionElementTypeAttribute : System.Attribute
	{
		private Type type;
		public CollectionElementTypeAttribute(Type type)
		{
			this.type = type;
		}
		public Type CollectionElementType
		{
			get { return type; }
		}
	}

	/// <summary>
	/// Each table row pairs a Type in column 0 with its name in column 1. Both lookups scan the
	/// rows in order and return the first match.
	/// </summary>
	public class MemberTypeEncoderHelper : IMemberTypeEncoder
	{
		private object[,] entries=null;
		public MemberTypeEncoderHelper(object[,] namedTypes)
		{
			entries = namedTypes;
		}

		#region IMemberTypeEncoder Members

		/// <summary>
		/// Matches only the exact runtime type, so a subclass of a listed type yields null; a null
		/// argument throws.
		/// </summary>
		public string TypeToString(object o)
		{
			for (int i = entries.GetLowerBound(0); i <= entries.GetUpperBound(0); ++i)
			{
				if (((Type)entries[i, 0]).Equals(o.GetType()))
					return (string)entries[i, 1];
			}
			return null;
		}

		/// <summary>
		/// Returns null for an unknown name; string == compares ordinally and is case-sensitive.
		/// </summary>
		public Type StringToType(string str)
		{
			for (int i = entries.GetLowerBound(0); i <= entries.GetUpperBound(0); ++i)
			{
				if (((string)entries[i, 1]) == str)
					return (Type)entries[i, 0];
			}
			return null;
		}
		#endregion
	}
}
#pragma warning restore 1591
