using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Xml.Serialization;

namespace C1.FenleVel.Serialization
{
	/// <summary>
	/// Indicates that the content of a field or property should be serialized.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple=false), EditorBrowsable(EditorBrowsableState.Never)]
	public sealed class C1SerializeContentAttribute : Attribute
	{
		/// <summary>
		/// Initializes a new instance of the C1SerializeContentAttribute attribute.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public C1SerializeContentAttribute()
		{
		}
	}
}
