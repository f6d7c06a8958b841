using System;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Resources;

namespace C1.Util.Xml.Serialization
{
	/// <summary>
	/// Specifies how property "Type" of field/parameter/property should be serialized
	/// </summary>
	public enum TypeSerialization
	{
		/// <summary>
		/// No "Type" property is serialized, it is inferred from field value
		/// </summary>
		None = 0,
		/// <summary>
		/// Serialize full type name System.String
		/// </summary>
		FullName = 1,
		/// <summary>
		/// Serialize assembly qualified type name System.String, mscorlib, etc
		/// </summary>
		AssemblyQualifiedName =2,
		/// <summary>
		/// Use custom type to string (and back) conversion, use <see cref="IMemberTypeEncoder" />
		/// </summary>
		Custom = 3,
		/// <summary>
		/// No attribute given: the same as <see cref="None"/>; a collection names its items through its own encoder
		/// </summary>
		Default = None
	}
	/// <summary>
	/// Interface wich defines custom rules for Parameter/Property types encoding
	/// </summary>
    public interface IMemberTypeEncoder
	{
		/// <summary>
		/// Convert member type to string representation
		/// </summary>
		string TypeToString(object member);
		/// <summary>
		/// Create a type from string representation
		/// </summary>
		Type StringToType(string memberType);
	}
}
