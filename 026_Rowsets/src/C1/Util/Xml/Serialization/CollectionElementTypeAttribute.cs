using System;

namespace C1.Util.Xml.Serialization
{
	/// <summary>
	/// This attribute is used to annotate collection member which contains items of the same type.
	/// </summary>
	[AttributeUsage (AttributeTargets.Property | AttributeTargets.Field, AllowMultiple=false)]
	public sealed class CollectionElementTypeAttribute : Attribute
	{
		/// <summary>
		/// Stored as given; a null type is accepted here.
		/// </summary>
		private Type _type;

		/// <summary>
		/// Create CollectionElementTypeAttribute.
		/// </summary>
		/// <param name="type">Type all elements are of.</param>
		public CollectionElementTypeAttribute(Type type)
		{
			_type = type;
		}

		/// <summary>
		/// The type attributes all elements are of.
		/// </summary>
		public Type CollectionElementType 
		{ get { return _type; } }
	}
}
