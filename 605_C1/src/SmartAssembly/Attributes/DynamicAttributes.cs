/*
 * Declares four sealed marker attributes with no members and constructors that do nothing, so only
 * their presence on a target can matter. One may be placed only on methods; the other three allow
 * classes, structs, constructors and methods. Each is itself tagged with the namespace's
 * type-level attribute.
 */
using System;

namespace SmartAssembly.Attributes
{
	[AttributeUsage(AttributeTargets.Method)]
	[DoNotObfuscateType]
	sealed class ReportExceptionAttribute : Attribute
	{
		public ReportExceptionAttribute ()
		{
			
		}
	}
}
namespace SmartAssembly.Attributes
{
	[AttributeUsage(AttributeTargets.Class
		|AttributeTargets.Struct
		|AttributeTargets.Constructor
		|AttributeTargets.Method
	)]
	[DoNotObfuscateType]
	sealed class ObfuscateControlFlowAttribute : Attribute
	{
		public ObfuscateControlFlowAttribute ()
		{
			
		}
	}
}
namespace SmartAssembly.Attributes
{
	[AttributeUsage(AttributeTargets.Class
		|AttributeTargets.Struct
		|AttributeTargets.Constructor
		|AttributeTargets.Method
	)]
	[DoNotObfuscateType]
	sealed class DoNotObfuscateControlFlowAttribute : Attribute
	{
		public DoNotObfuscateControlFlowAttribute ()
		{
			
		}
	}
}
namespace SmartAssembly.Attributes
{
	[AttributeUsage(AttributeTargets.Class
		|AttributeTargets.Struct
		|AttributeTargets.Constructor
		|AttributeTargets.Method
	)]
	[DoNotObfuscateType]
	sealed class EncodeStringsAttribute : Attribute
	{
		public EncodeStringsAttribute ()
		{
			
		}
	}
}
