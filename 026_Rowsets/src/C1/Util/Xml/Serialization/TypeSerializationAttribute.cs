using System;

namespace C1.Util.Xml.Serialization
{
	/// <summary>
	/// Attribute to customize the attribute how objects of type get serialized skipping their type information.
	/// </summary>
	[AttributeUsage (AttributeTargets.Property | AttributeTargets.Field, AllowMultiple=false)]
	public sealed class TypeSerializationAttribute : Attribute
	{
		/// <summary>
		/// The value is fixed at construction; the attribute can't be changed afterwards.
		/// </summary>
		private TypeSerialization _ts;

		/// <summary>
		/// Create TypeSerializationAttribute.
		/// </summary>
		/// <param name="ts">TypeSerialization to be annotated with this attribute.</param>
		public TypeSerializationAttribute(TypeSerialization ts)
		{
			_ts = ts;
		}

		/// <summary>
		/// The type serialization annonation.
		/// </summary>
		public TypeSerialization TypeSerialization
		{
			get
			{
				return _ts;
			}
		}

		/// <summary>
		/// Gets the string value for the attribute.
		/// </summary>
		/// <returns>String value associated with TypeSerialization member.</returns>
		public override string ToString()
		{
			// Gives the enum member name, or the number when the value matches no member.
			return _ts.ToString();
		}
	}
}
