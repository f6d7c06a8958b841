/*
 * Declares four sealed marker attributes that have parameterless constructors and no members. Each
 * of them is itself tagged with another attribute.
 */
using System;

namespace SmartAssembly.Attributes
{
	/// <summary>
	/// This one may be applied only to methods.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method)]
	[DoNotObfuscateType]
	sealed class ReportExceptionAttribute : global::System.Attribute
	{
		// Constructor
		public ReportExceptionAttribute() {
		}
	}
	/// <summary>
	/// Applies to classes, structs, constructors and methods. AttributeUsage leaves AllowMultiple
	/// false and Inherited true.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class|AttributeTargets.Struct|AttributeTargets.Constructor|AttributeTargets.Method)]
	[DoNotObfuscateType]
	sealed class ObfuscateControlFlowAttribute : global::System.Attribute
	{
		// Constructor
		public ObfuscateControlFlowAttribute() {
		}
	}
	[AttributeUsage(AttributeTargets.Class|AttributeTargets.Struct|AttributeTargets.Constructor|AttributeTargets.Method)]
	[DoNotObfuscateType]
	sealed class DoNotObfuscateControlFlowAttribute : global::System.Attribute
	{
		// Constructor
		public DoNotObfuscateControlFlowAttribute() {
		}
	}
	[AttributeUsage(AttributeTargets.Class|AttributeTargets.Struct|AttributeTargets.Constructor|AttributeTargets.Method)]
	[DoNotObfuscateType]
	sealed class EncodeStringsAttribute : global::System.Attribute
	{
		// Constructor
		public EncodeStringsAttribute() {
		}
	}
}
