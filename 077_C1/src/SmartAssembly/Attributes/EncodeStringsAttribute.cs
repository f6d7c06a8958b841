/*
 * A sealed attribute with no members, which its AttributeUsage limits to constructors, methods,
 * classes and structs.
 */
using System;

namespace SmartAssembly.Attributes
{
	[AttributeUsage(System.AttributeTargets.Constructor | System.AttributeTargets.Method | System.AttributeTargets.Class | System.AttributeTargets.Struct)]
	internal sealed class EncodeStringsAttribute : Attribute {
	}
}
